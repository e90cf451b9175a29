#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Cubicule.Managers;
#endregion

namespace Cubicule.Screens
{
    /// <summary>
    /// A popup shown when a puzzle is solved. Confirming or cancelling both leave it and rebuild
    /// the menu stack down to difficulty selection.
    /// </summary>
    class PuzzleCompleteBoxScreen : GameScreen
    {
        #region Fields

        string message;

        Texture2D puzzleCompletedTexture;
        ContentManager content;

        SoundEffect victorySoundEffect;
        #endregion

        #region Events

        public event EventHandler<PlayerIndexEventArgs> Accepted;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor with the given message.
        /// </summary>
        public PuzzleCompleteBoxScreen(string message)
            : this(message, true)
        {
            // This repeats what the two-argument constructor already did, so an empty message ends
            // up null either way.
            this.message = message;

            if (this.message == "")
            {
                this.message = null;
            }
        }


        /// <summary>
        /// Constructor with the given message; the second parameter is not used.
        /// </summary>
        public PuzzleCompleteBoxScreen(string message, bool includeUsageText)
        {
            this.message = message;

            if (this.message == "")
            {
                this.message = null;
            }

            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }


        /// <summary>
        /// Loads graphics content for this screen. This uses the shared ContentManager
        /// provided by the Game class, so the content will remain loaded forever.
        /// Whenever a subsequent screen tries to load this same content,
        /// it will just get back another reference to the already loaded data.
        /// </summary>
        public override void LoadContent()
        {
            content = ScreenManager.Game.Content;

            // These load from the shared Game content, so they stay cached and are not unloaded
            // with this screen.
            puzzleCompletedTexture = content.Load<Texture2D>("Menus/PuzzleCompleted_360");
            victorySoundEffect = content.Load<SoundEffect>("SFX/Victory");
            try
            {
                // A failure to play the victory sound is ignored so that the popup still opens.
                victorySoundEffect.Play();
            }
            catch { }
        }

        #endregion

        #region Handle Input


        /// <summary>
        /// Responds to user input, accepting or cancelling the message box.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;

            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                // The Accepted event is raised before the screen exits, so handlers still see the
                // popup as active.
                if (Accepted != null)
                    Accepted(this, new PlayerIndexEventArgs(playerIndex));

                ExitScreen();
                MediaPlayer.Stop();
                MediaPlayer.Play(content.Load<Song>("Music/MenuMusic"));
                // The screens are added in drawing order: background first, then main menu, then
                // difficulty selection on top.
                ScreenManager.AddScreen(new BackgroundScreenBuyGame("Menus/TitleScreen"), playerIndex);
                ScreenManager.AddScreen(new MainMenuScreen(), playerIndex);
                ScreenManager.AddScreen(new DifficultySelectionScreen(), playerIndex);
            }
            else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                ExitScreen();
                MediaPlayer.Stop();
                MediaPlayer.Play(content.Load<Song>("Music/MenuMusic"));
                ScreenManager.AddScreen(new BackgroundScreenBuyGame("Menus/TitleScreen"), playerIndex);
                ScreenManager.AddScreen(new MainMenuScreen(), playerIndex);
                ScreenManager.AddScreen(new DifficultySelectionScreen(), playerIndex);
            }
        }

        #endregion

        #region Draw

        /// <summary>
        /// Draws the message box.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            // Darken down any other screens that were drawn beneath the popup.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            // The texture is drawn at its own size at the top-left corner and is not centered in
            // the viewport.
            Rectangle destinationRect = new Rectangle(0, 0, puzzleCompletedTexture.Width, puzzleCompletedTexture.Height);

            Color color = Color.White * TransitionAlpha;

            // Draw the background rectangle.        
            spriteBatch.Begin();

            spriteBatch.Draw(puzzleCompletedTexture, destinationRect, color);

            spriteBatch.End();
        }

        #endregion
    }
}
