namespace Cubicule
{
    /// <summary>
    /// The player's save: which puzzles are completed.
    /// </summary>
    public class SaveGame
    {
        /// <summary>
        /// One flag per puzzle of ListePuzzle, by Id - 1; all false in a new save.
        /// </summary>
        public bool[] ListBool { get; private set; }

        public SaveGame()
        {
            ListBool = new bool[8];
        }

        /// <summary>
        /// The line written to the save file: one digit per puzzle, 1 where it is completed.
        /// </summary>
        public string toNumbers()
        {
            char[] numbers = new char[ListBool.Length];
            for (int i = 0; i < ListBool.Length; i++)
            {
                numbers[i] = ListBool[i] ? '1' : '0';
            }
            return new string(numbers);
        }

        /// <summary>
        /// Reads back a line written by toNumbers.
        /// </summary>
        public void setSaveGame(string line)
        {
            for (int i = 0; i < ListBool.Length && i < line.Length; i++)
            {
                ListBool[i] = line[i] == '1';
            }
        }
    }
}
