#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace Cubicule.Screens
{
    /// <summary>
    /// One line of a menu. A completed puzzle's entry is drawn in another colour.
    /// </summary>
    class MenuEntry
    {
        #region Fields

        string text;
        bool isCompleted;
        int id;

        #endregion

        #region Events

        /// <summary>
        /// Raised when the entry is chosen.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Selected;

        #endregion

        #region Initialization

        /// <param name="text">What the entry shows.</param>
        /// <param name="isCompleted">Whether the puzzle of the entry is completed.</param>
        /// <param name="id">What the entry stands for, read back with getMenuEntryId.</param>
        public MenuEntry(string text, bool isCompleted, int id)
        {
            this.text = text;
            this.isCompleted = isCompleted;
            this.id = id;
        }

        #endregion

        #region Methods

        public int getMenuEntryId()
        {
            return id;
        }

        public void OnSelectEntry(PlayerIndex playerIndex)
        {
            if (Selected != null)
                Selected(this, new PlayerIndexEventArgs(playerIndex));
        }

        /// <summary>
        /// Draws the entry centred on the given line, the selected one larger and yellow.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, SpriteFont font, Vector2 center, bool isSelected, float alpha)
        {
            Color color = isCompleted ? Color.LimeGreen : (isSelected ? Color.Yellow : Color.White);
            float scale = isSelected ? 1.25f : 1f;
            Vector2 origin = font.MeasureString(text) / 2;

            spriteBatch.DrawString(font, text, center, color * alpha, 0, origin, scale, SpriteEffects.None, 0);
        }

        #endregion
    }
}
