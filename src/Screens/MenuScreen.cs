/*
 * A base for menus that keep a list of entries and a selected index. HandleInput runs only while
 * the screen is the topmost active one; it moves the index with wraparound and raises the selected
 * entry's Selected event. Draw lays out the title and the entries in a column that slides with the
 * transition position.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Cubicule.Managers;
#endregion

namespace Cubicule.Screens
{
    /// <summary>
    /// A screen of menu entries: up and down move the selection, select chooses the selected
    /// entry and cancel runs OnCancel.
    /// </summary>
    abstract class MenuScreen : GameScreen
    {
        #region Fields

        readonly List<MenuEntry> menuEntries = new List<MenuEntry>();
        int selectedEntry;
        string menuTitle;

        #endregion

        #region Properties

        public IList<MenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }

        #endregion

        #region Initialization

        public MenuScreen(string menuTitle)
        {
            this.menuTitle = menuTitle;

            // A non-zero off time makes ExitScreen fade the menu out over half a second instead of
            // removing it at once.
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        #endregion

        #region Handle Input

        public override void HandleInput(InputState input)
        {
            if (input.IsMenuUp(ControllingPlayer))
            {
                // Adding Count keeps the value from going negative: with two entries and entry 0
                // selected, (0 + 2 - 1) % 2 = 1 wraps to the last one. The menu needs at least one
                // entry, or the modulo divides by zero.
                selectedEntry = (selectedEntry + menuEntries.Count - 1) % menuEntries.Count;
            }

            if (input.IsMenuDown(ControllingPlayer))
            {
                selectedEntry = (selectedEntry + 1) % menuEntries.Count;
            }

            PlayerIndex playerIndex;

            // Select wins over cancel when both go down in the same frame; playerIndex says who
            // pressed, which matters when ControllingPlayer is null.
            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                menuEntries[selectedEntry].OnSelectEntry(playerIndex);
            }
            else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                OnCancel(playerIndex);
            }
        }

        /// <summary>
        /// Leaves the menu.
        /// </summary>
        protected virtual void OnCancel(PlayerIndex playerIndex)
        {
            ExitScreen();
        }

        #endregion

        #region Draw

        /// <summary>
        /// Draws the title and, below it, the entries, sliding in and out with the transitions.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;

            // Squaring eases the slide: at TransitionPosition 0.5 the entries sit 0.25 * 256 = 64
            // pixels from centre, at 1 they sit 256 pixels away, and at 0 they are centred.
            float offset = TransitionPosition * TransitionPosition * 256;
            if (ScreenState == ScreenState.TransitionOff)
            {
                // Entries arrive from the right and leave towards the left.
                offset = -offset;
            }
            Vector2 position = new Vector2(viewport.Width / 2 + offset, 260);

            spriteBatch.Begin();

            spriteBatch.DrawString(font, menuTitle, new Vector2(viewport.Width / 2, 160), Color.White * TransitionAlpha,
                                   0, font.MeasureString(menuTitle) / 2, 1.5f, SpriteEffects.None, 0);

            for (int i = 0; i < menuEntries.Count; i++)
            {
                // The highlight shows only while the menu is active, so a covered or unfocused
                // menu draws no selected entry.
                menuEntries[i].Draw(spriteBatch, font, position, IsActive && i == selectedEntry, TransitionAlpha);
                position.Y += font.LineSpacing * 1.5f;
            }

            spriteBatch.End();
        }

        #endregion
    }
}
