/*
 * Checks the game's rules by building pieces, saves and puzzle lists directly. One test follows a
 * save through its digit string into the completion flags of a puzzle list, and another checks
 * that each puzzle starts with a shuffled copy of the pieces in its solution.
 */
using System;
using System.Linq;
using Xunit;

namespace Cubicule.Tests
{
    /// <summary>
    /// The rules that play rests on: pieces, puzzles and saves, without the game running.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void APiecesTextureNameAndCodeComeFromItsTypeAndDirection()
        {
            Piece piece = new Piece("3LL", null, 8);
            Assert.Equal("Pieces/3_LL", piece.Name);
            Assert.Equal("0A", piece.getTextureName("0A"));

            // Each code is the piece type plus one direction digit; a half turn gives 3, not 2.
            var codes = new (double, string)[] { (0, "3LL0"), (Math.PI / 2, "3LL1"), (Math.PI, "3LL3"), (3 * Math.PI / 2, "3LL4") };
            foreach ((double direction, string code) in codes)
            {
                piece.Direction = direction;
                Assert.Equal(code, piece.NumeroVerification);
            }
        }

        [Fact]
        public void TheSaveKeepsEachPuzzlesCompletion()
        {
            SaveGame saved = new SaveGame();
            // One digit per puzzle, eight in all.
            Assert.Equal("00000000", saved.toNumbers());
            // The flags are zero-based, so flags 2 and 7 mark the puzzles with Id 3 and 8.
            saved.ListBool[2] = true;
            saved.ListBool[7] = true;

            SaveGame loaded = new SaveGame();
            loaded.setSaveGame(saved.toNumbers());
            ListePuzzle puzzles = new ListePuzzle(loaded);

            Assert.Equal(new[] { 3, 8 }, puzzles.PuzzleList.Where(puzzle => puzzle.IsCompleted).Select(puzzle => puzzle.Id));
            // getPuzzle(3) returns Id 3, so it takes the Id rather than the zero-based list index.
            Assert.Equal(3, puzzles.getPuzzle(3).Id);
        }

        [Fact]
        public void EveryPuzzleStartsUnsolvedWithThePiecesOfItsSolution()
        {
            ListePuzzle puzzles = new ListePuzzle(new SaveGame());
            Assert.Equal(Enumerable.Range(1, 8), puzzles.PuzzleList.Select(puzzle => puzzle.Id));
            Assert.Equal("Easy Easy Easy Medium Medium Medium Hard Hard",
                         string.Join(" ", puzzles.PuzzleList.Select(puzzle => puzzle.Difficulty)));

            foreach (Puzzle puzzle in puzzles.PuzzleList)
            {
                string[] codes = PuzzleTests.Codes(puzzle.Solution);
                // Joining the split codes back into the solution shows the split loses no
                // characters.
                Assert.Equal(puzzle.Solution, string.Concat(codes));
                Assert.Equal(Enumerable.Range(1, 24), puzzle.Liste.PieceList.Select(piece => piece.PositionTableau));
                // Dropping each code's last digit leaves the piece type. Both sides are sorted, so
                // the pieces need only the right types, not the right order.
                Assert.Equal(codes.Select(code => code.Substring(0, code.Length - 1)).OrderBy(type => type),
                             puzzle.Liste.PieceList.Select(piece => piece.Type).OrderBy(type => type));
                // The starting layout must differ from the solution, or the puzzle would begin
                // already solved.
                Assert.NotEqual(puzzle.Solution, string.Concat(puzzle.Liste.PieceList.Select(piece => piece.NumeroVerification)));
                // 1C never turns and 3LL takes two positions; 2V takes all four.
                Assert.All(codes, code => Assert.Matches(@"^(1C0|3LL[01]|2V[0134])$", code));
            }
        }
    }
}
