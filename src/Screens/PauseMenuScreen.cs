/*
 * Shows the pause popup over a running puzzle with a Resume and a Quit entry. Resume takes the
 * cancel path. Quit starts the menu music and has the loading screen leave only the title
 * background and a new main menu.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
#endregion

namespace Cubicule.Screens
{
    /// <summary>
    /// The popup over a paused puzzle: resume it, or quit it for the main menu.
    /// </summary>
    class PauseMenuScreen : MenuScreen
    {
        public PauseMenuScreen()
            : base("Paused")
        {
            // As a popup, it leaves the puzzle drawn below it, while the puzzle gets no input.
            IsPopup = true;

            MenuEntry resumeMenuEntry = new MenuEntry("Resume", false, 1);
            MenuEntry quitMenuEntry = new MenuEntry("Quit", false, 2);

            // Choosing Resume acts exactly as the cancel button does.
            resumeMenuEntry.Selected += (sender, e) => OnCancel(e.PlayerIndex);
            quitMenuEntry.Selected += QuitMenuEntrySelected;

            MenuEntries.Add(resumeMenuEntry);
            MenuEntries.Add(quitMenuEntry);
        }

        void QuitMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            MediaPlayer.Play(ScreenManager.Game.Content.Load<Song>("Music/MenuMusic"));
            LoadingScreen.Load(ScreenManager, false, null,
                               new BackgroundScreenBuyGame("Menus/TitleScreen"),
                               new MainMenuScreen());
        }

        public override void Draw(GameTime gameTime)
        {
            // Darkens the puzzle below.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            base.Draw(gameTime);
        }
    }
}
