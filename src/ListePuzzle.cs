/*
 * Holds the eight puzzles of the game, built from literal data in id order, and marks each one
 * completed from a SaveGame. Each Puzzle gets a solution string of 24 verification codes and a
 * string of 24 starting piece types; Puzzle strips the spaces from the solution and hands the
 * types to ListePiece. A puzzle's position in the list is its Id - 1, and both the save lookup and
 * getPuzzle depend on that.
 */
using System.Collections.Generic;

namespace Cubicule
{
    /// <summary>
    /// Every puzzle of the game, in id order, with its completion read from the save.
    /// </summary>
    public class ListePuzzle
    {
        public List<Puzzle> PuzzleList { get; private set; }

        /// <summary>
        /// Needs a SaveGame whose ListBool has at least eight flags, one per Id. SaveGame makes
        /// exactly eight, so a ninth puzzle would need a longer array there, or the loop below
        /// throws IndexOutOfRangeException. Each solution and pieces string holds 24 entries,
        /// written as four literals of six. In puzzle 1, for example, both strings hold twelve 3LL,
        /// eight 1C and four 2V, with the starting pieces in other slots than the solution's.
        /// </summary>
        public ListePuzzle(SaveGame saveGame)
        {
            // The pieces' types: 1C never turns, 3LL takes two positions and 2V four. A code is
            // the type followed by the direction digit of Piece.NumeroVerification.
            PuzzleList = new List<Puzzle>
            {
                new Puzzle(1, "Easy", "Puzzle1",
                    "3LL0 3LL0 3LL0 3LL0 3LL0 3LL0 " +
                    "1C0 1C0 2V0 2V1 1C0 1C0 " +
                    "1C0 1C0 2V4 2V3 1C0 1C0 " +
                    "3LL0 3LL0 3LL0 3LL0 3LL0 3LL0",
                    "1C 3LL 3LL 3LL 3LL 3LL " +
                    "3LL 1C 2V 2V 1C 1C " +
                    "1C 1C 2V 2V 1C 1C " +
                    "3LL 3LL 3LL 3LL 3LL 3LL"),
                new Puzzle(2, "Easy", "Puzzle2",
                    "1C0 1C0 1C0 1C0 1C0 1C0 " +
                    "3LL0 3LL0 2V0 2V1 3LL0 3LL0 " +
                    "3LL0 3LL0 2V4 2V3 3LL0 3LL0 " +
                    "1C0 1C0 1C0 1C0 1C0 1C0",
                    "1C 1C 2V 1C 1C 1C " +
                    "3LL 3LL 1C 2V 3LL 3LL " +
                    "3LL 3LL 2V 1C 3LL 3LL " +
                    "1C 1C 1C 2V 1C 1C"),
                new Puzzle(3, "Easy", "Puzzle3",
                    "2V0 3LL0 3LL0 3LL0 3LL0 2V1 " +
                    "3LL1 1C0 1C0 1C0 1C0 3LL1 " +
                    "3LL1 1C0 1C0 1C0 1C0 3LL1 " +
                    "2V4 3LL0 3LL0 3LL0 3LL0 2V3",
                    "2V 1C 3LL 3LL 3LL 2V " +
                    "3LL 3LL 1C 1C 1C 3LL " +
                    "3LL 1C 1C 1C 1C 3LL " +
                    "2V 3LL 3LL 3LL 3LL 2V"),
                new Puzzle(4, "Medium", "Puzzle4",
                    "2V0 3LL0 2V1 2V0 3LL0 2V1 " +
                    "3LL1 1C0 3LL1 3LL1 1C0 3LL1 " +
                    "3LL1 1C0 3LL1 3LL1 1C0 3LL1 " +
                    "2V4 3LL0 2V3 2V4 3LL0 2V3",
                    "1C 3LL 2V 2V 3LL 1C " +
                    "3LL 2V 3LL 3LL 2V 3LL " +
                    "3LL 2V 2V 3LL 1C 3LL " +
                    "2V 3LL 3LL 1C 3LL 2V"),
                new Puzzle(5, "Medium", "Puzzle5",
                    "3LL0 2V0 3LL0 3LL0 2V1 3LL0 " +
                    "1C0 3LL1 2V0 2V1 3LL1 1C0 " +
                    "1C0 3LL1 2V4 2V3 3LL1 1C0 " +
                    "3LL0 2V4 3LL0 3LL0 2V3 3LL0",
                    "2V 3LL 3LL 3LL 2V 3LL " +
                    "3LL 1C 2V 2V 1C 3LL " +
                    "3LL 1C 2V 2V 3LL 1C " +
                    "2V 3LL 3LL 3LL 2V 3LL"),
                new Puzzle(6, "Medium", "Puzzle6",
                    "1C0 2V0 3LL0 3LL0 2V1 1C0 " +
                    "2V0 2V3 1C0 1C0 2V4 2V1 " +
                    "2V4 2V1 1C0 1C0 2V0 2V3 " +
                    "1C0 2V4 3LL0 3LL0 2V3 1C0",
                    "2V 1C 1C 3LL 1C 2V " +
                    "2V 2V 3LL 1C 2V 2V " +
                    "1C 2V 2V 1C 2V 2V " +
                    "1C 2V 3LL 3LL 1C 2V"),
                new Puzzle(7, "Hard", "Puzzle7",
                    "2V0 3LL0 2V1 2V0 3LL0 2V1 " +
                    "3LL1 1C0 2V3 2V4 1C0 3LL1 " +
                    "3LL1 1C0 2V1 2V0 1C0 3LL1 " +
                    "2V4 3LL0 2V3 2V4 3LL0 2V3",
                    "3LL 2V 1C 2V 3LL 3LL " +
                    "2V 2V 3LL 2V 1C 2V " +
                    "3LL 2V 1C 3LL 1C 3LL " +
                    "3LL 2V 2V 2V 2V 2V"),
                new Puzzle(8, "Hard", "Puzzle8",
                    "1C0 2V0 3LL0 3LL0 2V1 1C0 " +
                    "2V0 2V3 2V0 2V1 2V4 2V1 " +
                    "2V4 2V1 2V4 2V3 2V0 2V3 " +
                    "1C0 2V4 3LL0 3LL0 2V3 1C0",
                    "2V 1C 2V 2V 2V 2V " +
                    "2V 2V 3LL 3LL 2V 1C " +
                    "2V 1C 3LL 3LL 2V 1C " +
                    "2V 2V 2V 2V 2V 2V")
            };

            // Runs after the list is built, so every puzzle starts with the saved state; a new
            // SaveGame leaves all eight incomplete.
            foreach (Puzzle puzzle in PuzzleList)
            {
                // Id is 1-based and the flags are 0-based: puzzle 3 reads ListBool[2].
                puzzle.IsCompleted = saveGame.ListBool[puzzle.Id - 1];
            }
        }

        /// <summary>
        /// The n-th puzzle of the list, counting from 1.
        /// </summary>
        public Puzzle getPuzzle(int numero)
        {
            // numero runs from 1 to 8: getPuzzle(1) gives PuzzleList[0], while 0 or 9 throws
            // ArgumentOutOfRangeException.
            return PuzzleList[numero - 1];
        }
    }
}
