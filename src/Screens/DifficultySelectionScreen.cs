#region Using Statements
using Microsoft.Xna.Framework;
#endregion

namespace Cubicule.Screens
{
    /// <summary>
    /// Chooses the difficulty whose puzzles are listed next.
    /// </summary>
    class DifficultySelectionScreen : MenuScreen
    {
        public DifficultySelectionScreen()
            : base("Difficulty")
        {
            foreach (string difficulty in new[] { "Easy", "Medium", "Hard" })
            {
                MenuEntry menuEntry = new MenuEntry(difficulty, false, MenuEntries.Count + 1);
                menuEntry.Selected += (sender, e) => ShowPuzzles(difficulty, e.PlayerIndex);
                MenuEntries.Add(menuEntry);
            }
        }

        /// <summary>
        /// Replaces the menus with the puzzles of the difficulty, over the background that
        /// tells of the full version in trial mode.
        /// </summary>
        void ShowPuzzles(string difficulty, PlayerIndex playerIndex)
        {
            LoadingScreen.Load(ScreenManager, false, playerIndex,
                               new BackgroundScreenBuyGame("Menus/PuzzleSelect_360"),
                               new PuzzleSelectionScreen(difficulty));
        }
    }
}
