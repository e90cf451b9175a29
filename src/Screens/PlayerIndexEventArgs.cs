#region Using Statements
using System;
using Microsoft.Xna.Framework;
#endregion

namespace Cubicule.Screens
{
    /// <summary>
    /// The player who chose a menu entry or answered a popup.
    /// </summary>
    class PlayerIndexEventArgs : EventArgs
    {
        public PlayerIndexEventArgs(PlayerIndex playerIndex)
        {
            PlayerIndex = playerIndex;
        }

        public PlayerIndex PlayerIndex { get; private set; }
    }
}
