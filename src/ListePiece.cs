using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;

namespace Cubicule
{
    /// <summary>
    /// The pieces of a puzzle.
    /// </summary>
    public class ListePiece
    {
        public List<Piece> PieceList { get; private set; }

        /// <summary>
        /// The content manager that the pieces' textures load from, set by the gameplay screen.
        /// </summary>
        public ContentManager ContentManager { get; set; }

        public ListePiece(int capacity)
        {
            PieceList = new List<Piece>(capacity);
        }

        /// <summary>
        /// The pieces of the puzzle data: their types separated by spaces, the first piece
        /// starting in slot 1, the next in slot 2, and so on.
        /// </summary>
        public ListePiece(string types)
            : this(24)
        {
            string[] typeList = types.Split(' ');
            for (int i = 0; i < typeList.Length; i++)
            {
                PieceList.Add(new Piece(typeList[i], ContentManager, i + 1));
            }
        }
    }
}
