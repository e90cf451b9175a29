/*
 * Checks how the game follows the trial flag and the sign-in of player one, by changing the static
 * GamerServices state from the test between frames. Both tests put that state back in a finally
 * block, since it outlives each game and would change the tests that run after them.
 */
using System.Linq;
using Cubicule.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace Cubicule.Tests
{
    public class LiveServicesTests
    {
        /// <summary>
        /// Opens the puzzle list for a difficulty and returns its entry ids: 0 is Easy, 1 Medium, 2
        /// Hard, counted in DPadDown presses from Easy. It starts and ends on the difficulty
        /// selection, so calls can follow one another.
        /// </summary>
        static int[] ListPuzzles(Player player, int difficulty, out bool noticeShown)
        {
            player.WaitForTop<DifficultySelectionScreen>();
            for (int i = 0; i < difficulty; i++)
                player.Press(Buttons.DPadDown);
            player.Press(Buttons.A);
            PuzzleSelectionScreen puzzles = player.WaitForTop<PuzzleSelectionScreen>();

            // The notice is white text at (500, 450) on the puzzle list's background.
            Color[] picture = player.Capture();
            // noticeShown is true when any white pixel lies in that area.
            noticeShown = PuzzleTests.HasColor(picture, new Rectangle(500, 450, 300, 50), Color.White);

            int[] ids = puzzles.MenuEntries.Select(entry => entry.getMenuEntryId()).ToArray();
            // B goes back to the difficulty selection for the next call.
            player.Press(Buttons.B);
            return ids;
        }

        [Fact]
        public void TheTrialListsTwoEasyTwoMediumAndOneHardPuzzleWithTheNoticeAndTheFullGameListsThemAll()
        {
            try
            {
                Player.Play(player =>
                {
                    bool noticeShown;
                    player.WaitForTop<MainMenuScreen>();
                    player.Press(Buttons.A);
                    Assert.Equal(new[] { 1, 2 }, ListPuzzles(player, 0, out noticeShown));
                    Assert.True(noticeShown);
                    // The trial leaves out Easy puzzle 3 and Hard puzzle 8, as the full lists
                    // below show.
                    Assert.Equal(new[] { 4, 5 }, ListPuzzles(player, 1, out noticeShown));
                    Assert.Equal(new[] { 7 }, ListPuzzles(player, 2, out noticeShown));

                    // The game reads the flag again when a list is next opened, so no restart is
                    // needed.
                    Guide.IsTrialMode = false;
                    Assert.Equal(new[] { 1, 2, 3 }, ListPuzzles(player, 0, out noticeShown));
                    Assert.False(noticeShown);
                    Assert.Equal(new[] { 7, 8 }, ListPuzzles(player, 2, out noticeShown));
                });
            }
            finally
            {
                Guide.IsTrialMode = true;
            }
        }

        [Fact]
        public void SigningOutEndsThePuzzleAndKeepsTheNextOneFromStarting()
        {
            try
            {
                Player.Play(player =>
                {
                    player.StartPuzzle(PuzzleTests.NewPuzzle(1));
                    // Signing player one out in the middle of the puzzle must send the game back
                    // to the main menu with the menu music.
                    Gamer.SignedInGamers[PlayerIndex.One] = null;

                    player.WaitForTop<MainMenuScreen>();
                    Assert.Equal(new[] { typeof(BackgroundScreenBuyGame), typeof(MainMenuScreen) },
                                 player.Screens.GetScreens().Select(screen => screen.GetType()));
                    Assert.Equal("MenuMusic", MediaPlayer.Queue.ActiveSong.Name);

                    player.Press(Keys.Enter);
                    player.WaitForTop<DifficultySelectionScreen>();
                    player.Press(Keys.Enter);
                    player.WaitForTop<PuzzleSelectionScreen>();
                    // Enter on the puzzle list, still signed out, must return to the main menu
                    // rather than start a puzzle.
                    player.Press(Keys.Enter);
                    player.WaitForTop<MainMenuScreen>();
                    Assert.Equal(new[] { typeof(BackgroundScreenBuyGame), typeof(MainMenuScreen) },
                                 player.Screens.GetScreens().Select(screen => screen.GetType()));
                });
            }
            finally
            {
                Gamer.SignedInGamers[PlayerIndex.One] = new SignedInGamer();
            }
        }
    }
}
