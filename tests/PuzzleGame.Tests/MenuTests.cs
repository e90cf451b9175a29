/*
 * Drives the menus with the pad and with the keyboard, pauses and quits a puzzle, unplugs the pad,
 * and checks how the screen manager shares input, drawing and removal among stacked screens. Each
 * test runs a real game through Player and waits for screens by type and state. Screen changes
 * take several frames of transition, so the tests wait them out rather than time them.
 */
using System;
using System.Linq;
using Cubicule.Managers;
using Cubicule.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace Cubicule.Tests
{
    public class MenuTests
    {
        [Fact]
        public void ThePadGoesThroughTheMenusAndBackAndExitEndsTheGame()
        {
            Player.Play(player =>
            {
                player.WaitForTop<MainMenuScreen>();
                player.Press(Buttons.A);
                player.WaitForTop<DifficultySelectionScreen>();
                // One DPadDown from Easy picks Medium.
                player.Press(Buttons.DPadDown);
                player.Press(Buttons.A);

                // The Medium puzzles, over the puzzle list's background.
                PuzzleSelectionScreen puzzles = player.WaitForTop<PuzzleSelectionScreen>();
                Assert.Equal(new[] { 4, 5 }, puzzles.MenuEntries.Select(entry => entry.getMenuEntryId()));
                Assert.IsType<BackgroundScreenBuyGame>(player.Screens.GetScreens()[0]);

                player.Press(Buttons.B);
                player.WaitForTop<DifficultySelectionScreen>();
                // B pops only the puzzle list, leaving the menus below it as they were.
                Assert.Equal(new[] { typeof(BackgroundScreenBuyGame), typeof(MainMenuScreen), typeof(DifficultySelectionScreen) },
                             player.Screens.GetScreens().Select(screen => screen.GetType()));

                player.Press(Buttons.B);
                player.WaitForTop<MainMenuScreen>();
                // The entry below the first one on the main menu ends the game. Player.Exited
                // turns true once the game's thread leaves Run.
                player.Press(Buttons.DPadDown);
                player.Press(Buttons.A);
                player.WaitUntil(() => player.Exited);
            });
        }

        [Fact]
        public void TheKeyboardGoesThroughTheMenusAndBackAndExitEndsTheGame()
        {
            Player.Play(player =>
            {
                player.WaitForTop<MainMenuScreen>();
                player.Press(Keys.Enter);
                player.WaitForTop<DifficultySelectionScreen>();
                player.Press(Keys.Up);
                player.Press(Keys.Enter);

                // Up from Easy comes round to Hard.
                PuzzleSelectionScreen puzzles = player.WaitForTop<PuzzleSelectionScreen>();
                Assert.Equal(new[] { 7 }, puzzles.MenuEntries.Select(entry => entry.getMenuEntryId()));

                player.Press(Keys.Escape);
                player.WaitForTop<DifficultySelectionScreen>();
                player.Press(Keys.Escape);
                player.WaitForTop<MainMenuScreen>();
                // Escape on the main menu also ends the game.
                player.Press(Keys.Escape);
                player.WaitUntil(() => player.Exited);
            });
        }

        [Fact]
        public void APuzzlePausesResumesAndQuitsToTheMainMenu()
        {
            Player.Play(player =>
            {
                GameplayScreen gameplay = player.StartPuzzle(PuzzleTests.NewPuzzle(1));

                // A pauses the puzzle; Escape does the same further down.
                player.Press(Buttons.A);
                player.WaitForTop<PauseMenuScreen>();
                // The pause menu is a popup: the puzzle stays shown below it, but stands still.
                Assert.Equal(ScreenState.Active, gameplay.ScreenState);
                Assert.False(gameplay.IsActive);

                // B cancels the pause menu and gives the input back to the puzzle.
                player.Press(Buttons.B);
                player.WaitForTop<GameplayScreen>();
                Assert.True(gameplay.IsActive);

                player.Press(Keys.Escape);
                player.WaitForTop<PauseMenuScreen>();
                // DPadDown moves to Quit, the second pause entry.
                player.Press(Buttons.DPadDown);
                player.Press(Buttons.A);

                player.WaitForTop<MainMenuScreen>();
                Assert.Equal(new[] { typeof(BackgroundScreenBuyGame), typeof(MainMenuScreen) },
                             player.Screens.GetScreens().Select(screen => screen.GetType()));
                Assert.Equal("MenuMusic", MediaPlayer.Queue.ActiveSong.Name);
            });
        }

        [Fact]
        public void UnpluggingThePadPausesThePuzzleOnce()
        {
            Player.Play(player =>
            {
                player.StartPuzzle(PuzzleTests.NewPuzzle(1));
                // Unplugging must pause the puzzle. The ten frames after it show that no second
                // pause menu opens while the pad stays away.
                player.Unplug();
                player.WaitForTop<PauseMenuScreen>();
                player.Frames(10);
                Assert.Single(player.Screens.GetScreens().OfType<PauseMenuScreen>());
            });
        }

        /// <summary>
        /// A screen that counts what the screen manager does with it.
        /// </summary>
        class Probe : GameScreen
        {
            public int Inputs, Draws;
            public bool Unloaded;

            /// <summary>
            /// Both transitions last a tenth of a second, so a probe takes some frames to come on
            /// or go off, which WaitUntil waits out.
            /// </summary>
            public Probe(bool isPopup)
            {
                IsPopup = isPopup;
                TransitionOnTime = TransitionOffTime = TimeSpan.FromSeconds(0.1);
            }

            public override void HandleInput(InputState input) { Inputs++; }
            public override void Draw(GameTime gameTime) { Draws++; }
            public override void UnloadContent() { Unloaded = true; }
        }

        [Fact]
        public void TheScreenManagerGivesInputToTheTopScreenShowsWhatPopupsCoverAndRemovesExitedScreens()
        {
            Player.Play(player =>
            {
                MainMenuScreen menu = player.WaitForTop<MainMenuScreen>();
                Probe below = new Probe(false), popup = new Probe(true);
                // Screens are added on the game's thread, inside a frame.
                player.OnGameThread(() =>
                {
                    player.Screens.AddScreen(below, null);
                    player.Screens.AddScreen(popup, null);
                });
                // The probe that is not a popup covers the main menu and hides it; the popup on
                // top does not hide the probe below.
                player.WaitUntil(() => popup.ScreenState == ScreenState.Active && menu.ScreenState == ScreenState.Hidden);

                int draws = below.Draws;
                player.Frames(5);
                // Only the top screen gets input: the probe below gets none, and the popup gets at
                // least one call a frame.
                Assert.Equal(0, below.Inputs);
                Assert.True(popup.Inputs >= 5);
                Assert.Equal(ScreenState.Active, below.ScreenState);
                // A screen under a popup stays Active and is drawn exactly once a frame, since the
                // game runs one update and one draw per frame.
                Assert.Equal(draws + 5, below.Draws);

                Probe cover = new Probe(false);
                player.OnGameThread(() => player.Screens.AddScreen(cover, null));
                // A screen that is not a popup hides everything below it, popups included, and
                // hidden screens are not drawn.
                player.WaitUntil(() => popup.ScreenState == ScreenState.Hidden && below.ScreenState == ScreenState.Hidden);
                draws = below.Draws;
                player.Frames(5);
                Assert.Equal(draws, below.Draws);

                cover.ExitScreen();
                // ExitScreen plays the transition off first; only then is the screen taken off the
                // stack and its content unloaded.
                player.WaitUntil(() => !player.Screens.GetScreens().Contains(cover));
                Assert.True(cover.Unloaded);
                // With the cover gone, both screens below come back to Active.
                player.WaitUntil(() => popup.ScreenState == ScreenState.Active && below.ScreenState == ScreenState.Active);
            });
        }
    }
}
