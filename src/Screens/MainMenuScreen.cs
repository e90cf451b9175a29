/*
 * The title menu: Play opens the difficulty menu on top of it, and both the Exit entry and cancel
 * close the whole game instead of only leaving this screen.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
#endregion

namespace Cubicule.Screens
{
    /// <summary>
    /// The first menu: play, or leave the game.
    /// </summary>
    class MainMenuScreen : MenuScreen
    {
        public MainMenuScreen()
            : base("Main Menu")
        {
            MenuEntry playMenuEntry = new MenuEntry("Play", false, 1);
            MenuEntry exitMenuEntry = new MenuEntry("Exit", false, 2);

            playMenuEntry.Selected += PlayMenuEntrySelected;
            exitMenuEntry.Selected += (sender, e) => OnCancel(e.PlayerIndex);

            MenuEntries.Add(playMenuEntry);
            MenuEntries.Add(exitMenuEntry);
        }

        void PlayMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Added, not swapped in: this menu stays below, covered, and comes back when the
            // difficulty menu exits. The player who chose becomes that menu's controlling player.
            ScreenManager.AddScreen(new DifficultySelectionScreen(), e.PlayerIndex);
        }

        /// <summary>
        /// Leaving the main menu ends the game.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            ScreenManager.Game.Exit();
        }
    }
}
