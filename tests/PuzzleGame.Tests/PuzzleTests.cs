/*
 * Plays puzzle 1 through the pad to check its board, hud and music, the moving highlight, the
 * turning of each kind of piece, carrying pieces, solving and saving, and the track controls.
 * Helpers find pieces by the slot they stand in (PositionTableau) and the highlight by isSelected,
 * and split solutions into one code per slot. Pictures are checked by sampling the captured back
 * buffer at fixed points.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Cubicule.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace Cubicule.Tests
{
    public class PuzzleTests
    {
        const double Quarter = Math.PI / 2;

        /// <summary>
        /// Builds a new puzzle list from a new SaveGame on each call, so each test gets its own
        /// Puzzle to watch.
        /// </summary>
        internal static Puzzle NewPuzzle(int id)
        {
            return new ListePuzzle(new SaveGame()).getPuzzle(id);
        }

        /// <summary>
        /// Single throws unless exactly one piece stands in the slot.
        /// </summary>
        static Piece At(Puzzle puzzle, int slot)
        {
            return puzzle.Liste.PieceList.Single(piece => piece.PositionTableau == slot);
        }

        static int Highlighted(Puzzle puzzle)
        {
            return puzzle.Liste.PieceList.Single(piece => piece.isSelected).PositionTableau;
        }

        internal static string[] Codes(string solution)
        {
            // Each code is digits, capital letters, then one digit, such as 2V3: the piece type
            // (2V), then its orientation digit.
            return Regex.Matches(solution, @"\d+[A-Z]+\d").Select(match => match.Value).ToArray();
        }

        internal static bool HasColor(Color[] picture, Rectangle area, Color color)
        {
            // Scans the area row by row as indexes into a picture 1280 pixels wide, and stops at
            // the first exact match. The area must lie inside the picture.
            for (int y = area.Top; y < area.Bottom; y++)
                for (int x = area.Left; x < area.Right; x++)
                    if (picture[y * 1280 + x] == color)
                        return true;
            return false;
        }

        [Fact]
        public void ChoosingAPuzzleLoadsItsBoardHudAndTrack()
        {
            Player.Play(player =>
            {
                player.WaitForTop<MainMenuScreen>();
                player.Press(Buttons.A);
                player.WaitForTop<DifficultySelectionScreen>();
                player.Press(Buttons.A);
                player.WaitForTop<PuzzleSelectionScreen>();
                player.Press(Buttons.A);

                player.WaitForTop<LoadingScreen>();
                // While the loading screen is on top, its text area holds white pixels.
                Assert.True(HasColor(player.Capture(), new Rectangle(540, 345, 200, 30), Color.White));
                player.WaitForTop<GameplayScreen>();
                Assert.StartsWith("BackgroundMusic", MediaPlayer.Queue.ActiveSong.Name);

                Color[] picture = player.Capture();
                // The Easy background, right of the board; the hint of puzzle 1 at the left.
                Assert.Equal(new Color(0x5A, 0x8C, 0x7A), picture[400 * 1280 + 1250]);
                Assert.Equal(new Color(0x80, 0x80, 0x80), picture[520 * 1280 + 180]);
                // The pieces at the centres of their slots: puzzle 1 starts with 1C in slot 1,
                // highlighted in yellow, 3LL in slot 2 and 2V in slot 9.
                Assert.Equal(new Color(0xE6, 0xE6, 0), picture[142 * 1280 + 408]);
                Assert.Equal(new Color(0x40, 0x70, 0xC0), picture[142 * 1280 + 552]);
                Assert.Equal(new Color(0xC0, 0x80, 0x40), picture[286 * 1280 + 696]);
            });
        }

        [Fact]
        public void TheHighlightMovesOverTheBoardAndStopsAtItsEdges()
        {
            Puzzle puzzle = NewPuzzle(1);
            Player.Play(player =>
            {
                player.StartPuzzle(puzzle);
                // Each press and the slot highlighted after it. The board is 6 slots wide and 4
                // high. The shoulders and DPadLeft/Right step within a row, B and DPadDown go down
                // a row (+6), and X and DPadUp go up a row (-6). A move past an edge leaves the
                // highlight where it is, as at 1, 21, 24 and 6.
                var moves = new (Buttons, int)[]
                {
                    (Buttons.LeftShoulder, 1), (Buttons.X, 1), (Buttons.RightShoulder, 2),
                    (Buttons.DPadRight, 3), (Buttons.B, 9), (Buttons.DPadDown, 15), (Buttons.B, 21),
                    (Buttons.DPadDown, 21), (Buttons.DPadRight, 22), (Buttons.RightShoulder, 23),
                    (Buttons.RightShoulder, 24), (Buttons.RightShoulder, 24), (Buttons.DPadUp, 18),
                    (Buttons.X, 12), (Buttons.X, 6), (Buttons.DPadUp, 6), (Buttons.DPadLeft, 5),
                };
                foreach ((Buttons button, int slot) in moves)
                {
                    player.Press(button);
                    Assert.Equal(slot, Highlighted(puzzle));
                }
            });
        }

        [Fact]
        public void TurningFollowsTheRulesOfEachKindOfPiece()
        {
            Puzzle puzzle = NewPuzzle(1);
            Player.Play(player =>
            {
                player.StartPuzzle(puzzle);
                // Slots 1, 2 and 9 hold a piece that never turns, one with two directions and one
                // with four.
                Piece never = At(puzzle, 1), two = At(puzzle, 2), four = At(puzzle, 9);

                player.Press(Buttons.RightTrigger);
                player.Press(Buttons.LeftTrigger);
                Assert.Equal(0, never.Direction);

                // RightShoulder moves to slot 2, whose piece flips between 0 and a quarter
                // whichever trigger is pressed.
                player.Press(Buttons.RightShoulder);
                var twoTurns = new (Buttons, double)[]
                {
                    (Buttons.RightTrigger, Quarter), (Buttons.RightTrigger, 0),
                    (Buttons.LeftTrigger, Quarter), (Buttons.LeftTrigger, 0),
                };
                foreach ((Buttons button, double direction) in twoTurns)
                {
                    player.Press(button);
                    Assert.Equal(direction, two.Direction);
                }

                // B, then RightShoulder, reach slot 9: 2 + 6 gives 8, then 9.
                player.Press(Buttons.B);
                player.Press(Buttons.RightShoulder);
                // RightTrigger steps a quarter at a time and wraps from three quarters to 0;
                // LeftTrigger steps back, so from 0 it gives three quarters. The last digit of
                // NumeroVerification goes 0, 1, 3, 4 for 0, one, two and three quarters.
                var fourTurns = new (Buttons, double, string)[]
                {
                    (Buttons.RightTrigger, Quarter, "2V1"), (Buttons.RightTrigger, Math.PI, "2V3"),
                    (Buttons.RightTrigger, 3 * Quarter, "2V4"), (Buttons.RightTrigger, 0, "2V0"),
                    (Buttons.LeftTrigger, 3 * Quarter, "2V4"),
                };
                foreach ((Buttons button, double direction, string code) in fourTurns)
                {
                    player.Press(button);
                    Assert.Equal(direction, four.Direction);
                    Assert.Equal(code, four.NumeroVerification);
                }
            });
        }

        [Fact]
        public void APieceIsPickedUpCarriedAndDroppedToSwapOrPutBackUnturned()
        {
            Puzzle puzzle = NewPuzzle(1);
            Player.Play(player =>
            {
                player.StartPuzzle(puzzle);
                Piece first = At(puzzle, 1), second = At(puzzle, 2);

                player.Press(Buttons.Y);
                player.Press(Buttons.RightShoulder);
                // Carried, the piece follows the highlight.
                Assert.Equal(2, first.PositionTableau);
                // Y again drops the piece on slot 2, and the piece there swaps into slot 1.
                player.Press(Buttons.Y);
                Assert.Equal(2, first.PositionTableau);
                Assert.Equal(1, second.PositionTableau);

                // B, then RightShoulder, reach slot 9, the piece with four directions.
                player.Press(Buttons.B);
                player.Press(Buttons.RightShoulder);
                Piece curve = At(puzzle, 9), below = At(puzzle, 15);
                player.Press(Buttons.Y);
                player.Press(Buttons.RightTrigger);
                Assert.Equal(Quarter, curve.Direction);
                player.Press(Buttons.B);
                Assert.Equal(15, curve.PositionTableau);

                // LeftStick puts the carried piece back in its starting slot 9 with its turn
                // undone, and the piece in slot 15 stays where it is.
                player.Press(Buttons.LeftStick);
                Assert.Equal(9, curve.PositionTableau);
                Assert.Equal(0, curve.Direction);
                Assert.Equal(15, below.PositionTableau);
            });
        }

        /// <summary>
        /// Swaps the right pieces into slots 1 to 24 in turn, and turns each as the solution says.
        /// </summary>
        static void Solve(Player player, Puzzle puzzle)
        {
            // One code per slot, in slot order; the loop below uses the first 24.
            string[] codes = Codes(puzzle.Solution);
            // cursor mirrors the highlighted slot. It starts at 1 because a started puzzle
            // highlights slot 1, as the highlight test shows.
            int cursor = 1;
            void MoveTo(int slot)
            {
                // Sets the column first with the shoulders, then the row in steps of 6 with B and
                // X, keeping cursor in step. From 1 to 15: column 0 to column 2 takes two
                // RightShoulder presses (cursor 3), then two B presses (9, then 15).
                for (; (cursor - 1) % 6 < (slot - 1) % 6; cursor++) player.Press(Buttons.RightShoulder);
                for (; (cursor - 1) % 6 > (slot - 1) % 6; cursor--) player.Press(Buttons.LeftShoulder);
                for (; cursor < slot; cursor += 6) player.Press(Buttons.B);
                for (; cursor > slot; cursor -= 6) player.Press(Buttons.X);
            }
            for (int slot = 1; slot <= 24; slot++)
            {
                // The type is the code without its last digit: 2V3 gives 2V.
                string type = codes[slot - 1].Substring(0, codes[slot - 1].Length - 1);
                if (At(puzzle, slot).Type != type)
                {
                    // Rather a piece that is out of place where it stands.
                    int from = Enumerable.Range(slot + 1, 24 - slot)
                        .Where(other => At(puzzle, other).Type == type)
                        .OrderBy(other => codes[other - 1].StartsWith(type)).First();
                    // Slots before this one are already solved, so only later slots are searched.
                    // Y at the found slot picks its piece up, and Y at this slot drops it,
                    // swapping the two pieces.
                    MoveTo(from);
                    player.Press(Buttons.Y);
                    MoveTo(slot);
                    player.Press(Buttons.Y);
                }
                // The last digit's place in "0134" is the number of RightTrigger quarter turns: 0,
                // 1, 3 and 4 give 0, 1, 2 and 3 turns, so 2V4 takes three. Any other digit gives
                // -1, and no turn.
                for (int turns = "0134".IndexOf(codes[slot - 1].Last()); turns > 0; turns--)
                {
                    // After a swap the highlight is already on this slot, so MoveTo presses
                    // nothing.
                    MoveTo(slot);
                    player.Press(Buttons.RightTrigger);
                }
            }
        }

        [Fact]
        public void ASolvedPuzzleIsSavedAndListedAsCompletedAlsoAfterARestart()
        {
            // Both games save in this folder, so the second one starts from what the first one
            // saved.
            string saveFolder = Player.NewSaveFolder();
            Rectangle firstEntry = new Rectangle(600, 240, 80, 40), secondEntry = new Rectangle(600, 290, 80, 40);
            Player.Play(player =>
            {
                Puzzle puzzle = NewPuzzle(1);
                GameplayScreen gameplay = player.StartPuzzle(puzzle);
                Solve(player, puzzle);

                player.WaitForTop<PuzzleCompleteBoxScreen>();
                // The completion box must stop the puzzle's timer; the private stopwatch field is
                // read by reflection.
                Stopwatch timer = (Stopwatch)typeof(GameplayScreen).GetField("stopwatch", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gameplay);
                Assert.False(timer.IsRunning);
                // The options file holds exactly this text once puzzle 1 is solved.
                Assert.Equal("10000000", File.ReadAllText(Path.Combine(saveFolder, Global.containerName, Global.fileName_options)).Trim());

                player.Press(Buttons.A);
                player.WaitForTop<DifficultySelectionScreen>();
                Assert.Equal("MenuMusic", MediaPlayer.Queue.ActiveSong.Name);
                player.Press(Buttons.A);
                player.WaitForTop<PuzzleSelectionScreen>();
                Assert.True(HasColor(player.Capture(), firstEntry, Color.LimeGreen));
            }, saveFolder);

            // A new game from the same folder: the LimeGreen completed mark must come from the
            // save, and puzzle 2 must not have it.
            Player.Play(player =>
            {
                player.Press(Buttons.A);
                player.WaitForTop<DifficultySelectionScreen>();
                player.Press(Buttons.A);
                player.WaitForTop<PuzzleSelectionScreen>();
                Color[] picture = player.Capture();
                Assert.True(HasColor(picture, firstEntry, Color.LimeGreen));
                Assert.False(HasColor(picture, secondEntry, Color.LimeGreen));
            }, saveFolder);
        }

        [Fact]
        public void StartAndBackChangeTheTrackAndItsNameSlidesIn()
        {
            Player.Play(player =>
            {
                player.StartPuzzle(NewPuzzle(1));
                int track = MediaPlayer.Queue.ActiveSong.Name.Last() - '0';
                Rectangle trackName = new Rectangle(60, 72, 400, 28);
                Assert.False(HasColor(player.Capture(), trackName, Color.White));

                player.Press(Buttons.Start);
                // The track number is the song name's last character, read as one digit. Start
                // goes to the next of six tracks and wraps: track 3 gives 4, and track 6 gives 1.
                Assert.Equal("BackgroundMusic" + (track % 6 + 1), MediaPlayer.Queue.ActiveSong.Name);
                // The name takes some frames to slide in; after 90 frames it is in its area.
                player.Frames(90);
                Assert.True(HasColor(player.Capture(), trackName, Color.White));

                player.Press(Buttons.Back);
                player.Press(Buttons.Back);
                // Each Back goes one track back, so after Start, two Backs land one before the
                // starting track. For example (3 + 4) % 6 + 1 gives 2, and track 1 gives 6.
                Assert.Equal("BackgroundMusic" + ((track + 4) % 6 + 1), MediaPlayer.Queue.ActiveSong.Name);
            });
        }
    }
}
