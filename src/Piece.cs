#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
#endregion

namespace Cubicule
{
    /// <summary>
    /// A game piece on the 4×6 board: its type string gives both the texture name and, with the
    /// direction, the verification code checked against the solution.
    /// </summary>
    public class Piece
    {
        #region Fields

        /// <summary>
        /// Le content manager.
        /// </summary>
        private ContentManager content;

        /// <summary>
        /// Le type de la pièce.
        /// </summary>
        private string type;

        /// <summary>
        /// Le nom de la texture associée à la pièce.
        /// </summary>
        private string texture_name;

        /// <summary>
        /// La texture associée à la pièce.
        /// </summary>
        private Texture2D texture;

        /// <summary>
        /// La position de la pièce.
        /// </summary>
        private Vector2 position;

        /// <summary>
        /// L'index affecté à la pièce pour son positionnement dans le tableau.
        /// </summary>
        private int position_tableau;

        /// <summary>
        /// La direction dans laquelle regarde la pièce.
        /// </summary>
        private double direction;

        /// <summary>
        /// Le numéro de validation de la pièce.
        /// </summary>
        private string numero_verification;

        /// <summary>
        /// Détermine si la pièce est sélectionnée.
        /// </summary>
        private bool is_selected;

        /// <summary>
        /// Détermine si la pièce a été changée.
        /// </summary>
        private bool is_chosen;

        #endregion


        #region Initialization

        /// <summary>
        /// Constructeur par défaut de la pièce.
        /// </summary>
        public Piece() { }


        /// <summary>
        /// Constructeur de la pièce.
        /// </summary>
        /// <param name="type">Le type de la pièce.</param>
        /// <param name="content">Le content manager.</param>
        /// <param name="position_depart">L'index affecté à la pièce.</param>
        public Piece(string type, ContentManager content, int position_depart)
        {
            this.type = type;
            // The texture name is the type's digits, an underscore, then its letters; the
            // underscore is dropped when the digits are exactly "0". For example, "3L" gives
            // "Pieces/3_L".
            this.texture_name = "Pieces/" + getTextureName(type);
            position_tableau = position_depart;

            this.is_selected = false;
            this.is_chosen = false;
            this.direction = 0;
            this.numero_verification = "";

            this.content = content;

            // The position must be set after position_tableau is assigned, because the screen
            // coordinates are read from it.
            setPositionDansTableau();
        }

        #endregion


        #region Get / Set

        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        public Texture2D Texture
        {
            get { return texture; }
            set { texture = value; }
        }

        public int PositionTableau
        {
            get { return position_tableau; }
            set { position_tableau = value; }
        }

        public string Name
        {
            get { return texture_name; }
            set { texture_name = value; }
        }

        public double Direction
        {
            get { return direction; }
            set { direction = value; }
        }

        public bool isSelected
        {
            get { return is_selected; }
            set { is_selected = value; }
        }

        public bool isChosen
        {
            get { return is_chosen; }
            set { is_chosen = value; }
        }

        public string NumeroVerification
        {
            get 
            {
                // The code is rebuilt on every read, so it always reflects the current Direction
                // without any separate update call.
                updateNumeroValidationDirection();
                return numero_verification; 
            }
        }

        #endregion


        #region Regular Expressions

        /// <summary>
        /// Supprime tous les nombres de la chaine.
        /// </summary>
        /// <param name="input">La chaine.</param>
        /// <returns>La chaine sans les nombres.</returns>
        string StripNumbers(string input)
        {
            // The input is tested one character at a time, so the "+" in the pattern has no
            // effect. Only ASCII digits are removed.
            Regex regex = new Regex(@"[0-9]+");
            StringBuilder theLetters = new StringBuilder();
            foreach (char c in input)
            {
                if (!regex.IsMatch(c.ToString()))
                {
                    theLetters.Append(c);
                }
            }


            return theLetters.ToString();
        }


        /// <summary>
        /// Supprime toutes les lettres de la chaine.
        /// </summary>
        /// <param name="input">La chaine.</param>
        /// <returns>La chaine sans les lettres.</returns>
        string StripLetters(string input)
        {
            // Only uppercase ASCII letters are removed. Lowercase letters and other characters are
            // kept in the result.
            Regex regex = new Regex(@"[A-Z]+");
            StringBuilder theNumbers = new StringBuilder();
            foreach (char c in input)
            {
                if (!regex.IsMatch(c.ToString()))
                {
                    theNumbers.Append(c);
                }
            }


            return theNumbers.ToString();
        }

        #endregion


        #region Methods

        /// <summary>
        /// Génère le nom de la texture à partir du type de la pièce.
        /// </summary>
        /// <param name="type">Le type de la piece.</param>
        /// <returns>Le nom de la texture.</returns>
        public string getTextureName(string type)
        {
            string name = "";
            name += StripLetters(type);
            // Only StripLetters output equal to "0" skips the separator. An empty result, from a
            // type with no digits, still gets the underscore, giving "_L".
            if (name != "0")
            {
                name += "_";
            }
            name += StripNumbers(type);

            return name;
        }

        
        /// <summary>
        /// Génère le numéro de vérification à partir de la direction de la pièce.
        /// </summary>
        private void updateNumeroValidationDirection()
        {
            string direction_string;
            // The angles are compared with exact floating-point equality. Direction must be set to
            // exactly 0, 3π/6 or 6π/6 for these branches to match, and any other value falls
            // through to "4". Note that "2" is never produced: π gives "3".
            if (this.direction == 0)
            {
                direction_string = "0";
            }
            else if (this.direction == 3 * Math.PI / 6)
            {
                direction_string = "1";
            }
            else if (this.direction == 6 * Math.PI / 6)
            {
                direction_string = "3";
            }
            else
            {
                direction_string = "4";
            }
            // The code is the type followed by one direction digit. For example, type "3L" at 3π/6
            // gives "3L1".
            numero_verification = this.type + direction_string;
        }


        /// <summary>
        /// Charge la texture.
        /// </summary>
        /// <param name="content">The content.</param>
        public void LoadTexture(ContentManager content)
        {
            this.content = content;
            // The texture is not loaded in the constructor; this call must happen before the piece
            // is drawn.
            this.texture = this.content.Load<Texture2D>(this.texture_name);
        }

        
        /// <summary>
        /// Mets la pièce au bon endroit sur le tableau.
        /// </summary>
        public void setPositionDansTableau()
        {
            // Slots 1–24 fill the board row by row, six per row, on a 144-pixel grid starting at
            // (408, 142). For example, slot 8 is row 2, column 2, giving (552, 286). Any other
            // index leaves Position unchanged.
            switch(position_tableau)
            {
                case 1: this.Position = new Vector2(408, 142); break;
                case 2: this.Position = new Vector2(552, 142); break;
                case 3: this.Position = new Vector2(696, 142); break;
                case 4: this.Position = new Vector2(840, 142); break;
                case 5: this.Position = new Vector2(984, 142); break;
                case 6: this.Position = new Vector2(1128, 142); break;
                case 7: this.Position = new Vector2(408, 286); break;
                case 8: this.Position = new Vector2(552, 286); break;
                case 9: this.Position = new Vector2(696, 286); break;
                case 10: this.Position = new Vector2(840, 286); break;
                case 11: this.Position = new Vector2(984, 286); break;
                case 12: this.Position = new Vector2(1128, 286); break;
                case 13: this.Position = new Vector2(408, 430); break;
                case 14: this.Position = new Vector2(552, 430); break;
                case 15: this.Position = new Vector2(696, 430); break;
                case 16: this.Position = new Vector2(840, 430); break;
                case 17: this.Position = new Vector2(984, 430); break;
                case 18: this.Position = new Vector2(1128, 430); break;
                case 19: this.Position = new Vector2(408, 574); break;
                case 20: this.Position = new Vector2(552, 574); break;
                case 21: this.Position = new Vector2(696, 574); break;
                case 22: this.Position = new Vector2(840, 574); break;
                case 23: this.Position = new Vector2(984, 574); break;
                case 24: this.Position = new Vector2(1128, 574); break;
                default: break;
            }
        }

        #endregion

    }
}
