namespace Cubicule
{
    /// <summary>
    /// A puzzle: its pieces as they start and the board that solves it.
    /// </summary>
    public class Puzzle
    {
        public int Id { get; private set; }

        /// <summary>
        /// "Easy", "Medium" or "Hard".
        /// </summary>
        public string Difficulty { get; private set; }

        /// <summary>
        /// The name of the puzzle, and of its hint picture.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// The verification codes of slots 1 to 24 in order, one after the other.
        /// </summary>
        public string Solution { get; private set; }

        public bool IsCompleted { get; set; }

        public ListePiece Liste { get; private set; }

        /// <param name="solution">The codes of slots 1 to 24 (type and direction digit), separated by spaces.</param>
        /// <param name="pieces">The piece types of slots 1 to 24 at the start, separated by spaces.</param>
        public Puzzle(int id, string difficulty, string name, string solution, string pieces)
        {
            Id = id;
            Difficulty = difficulty;
            Name = name;
            Solution = solution.Replace(" ", "");
            Liste = new ListePiece(pieces);
        }
    }
}
