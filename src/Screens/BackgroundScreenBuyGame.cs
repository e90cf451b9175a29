#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Cubicule.Managers;
#endregion

namespace Cubicule.Screens
{
    /// <summary>
    /// The background screen sits behind all the other menu screens.
    /// It draws a background image that remains fixed in place regardless
    /// of whatever transitions the screens on top of it may be doing.
    /// In trial mode, the puzzle selection background also shows a notice
    /// that more puzzles are available in the full version.
    /// </summary>
    class BackgroundScreenBuyGame : GameScreen
    {
        #region Fields

        ContentManager content;
        Texture2D backgroundTexture;
        string backgroundPath;
        SpriteFont font;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor.
        /// </summary>
        public BackgroundScreenBuyGame()
        {
            // The parameterless constructor leaves backgroundPath null, so LoadContent throws.
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public BackgroundScreenBuyGame(string backgroundPath)
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

            this.backgroundPath = backgroundPath;
        }


        /// <summary>
        /// Load graphics content for the screen.
        /// </summary>
        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            // A missing asset throws here, with its name, rather than later in Draw.
            backgroundTexture = content.Load<Texture2D>(backgroundPath);
            font = content.Load<SpriteFont>("Fonts/HUD_joystixmonospace");
        }


        /// <summary>
        /// Unload graphics content used by the screen.
        /// </summary>
        public override void UnloadContent()
        {
            // This screen owns its ContentManager, so unloading it frees only this screen's
            // assets.
            content.Unload();
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Updates the background screen. Unlike most screens, this should not
        /// transition off even if it has been covered by another screen: it is
        /// supposed to be covered, after all! This overload forces the
        /// coveredByOtherScreen parameter to false in order to stop the base
        /// Update method wanting to transition off.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Forcing the covered flag to false keeps the background from transitioning off under
            // the menus.
            base.Update(gameTime, otherScreenHasFocus, false);
        }


        /// <summary>
        /// Draws the background screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            Rectangle fullscreen = new Rectangle(0, 0, viewport.Width, viewport.Height);

            float fade = TransitionAlpha;

            spriteBatch.Begin();

            spriteBatch.Draw(backgroundTexture, fullscreen,
                             new Color(fade, fade, fade));

            // The trial notice is tied to this exact asset path; renaming the asset hides it.
            if (Guide.IsTrialMode && backgroundPath == "Menus/PuzzleSelect_360")
            {
                spriteBatch.DrawString(font, "More puzzles available\nin the full version", new Vector2(500, 450), Color.White);
            }

            spriteBatch.End();
        }

        #endregion
    }
}
