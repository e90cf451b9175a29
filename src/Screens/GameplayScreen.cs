/*
 * Runs one puzzle round on a grid of pieces played with a gamepad. LoadContent loads the assets,
 * starts a random song and copies the pieces into listePieceTableau in board-position order, so it
 * must run before the other methods touch that list. HandleInput turns new button presses into
 * cursor moves over four rows of six cells, rotations, pick-up, drop, cancel and song changes.
 * Update keeps the highlight flags in step with the cursor and animates the background figures, a
 * pulsing tint and a song label. Draw renders everything and sets lapieceChoisi, the held piece's
 * index, which Update and HandleInput then read. After drops and some rotations the piece codes
 * are checked against the solution, and a match saves progress.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Cubicule.Managers;
using System.Diagnostics;
using Microsoft.Xna.Framework.GamerServices;
using EasyStorage;
using Microsoft.Xna.Framework.Media;
using System.IO;
using System.Threading;

namespace Cubicule.Screens
{
    /// <summary>
    /// This screen implements the actual game logic.
    /// </summary>
    class GameplayScreen : GameScreen
    {
        #region Fields

        /// <summary>
        /// Created on the first LoadContent and kept; every asset this screen loads comes from it,
        /// including the menu song loaded in Update when the player is gone, and UnloadContent
        /// releases them together.
        /// </summary>
        ContentManager content;
        SpriteFont hudFontTitre;
        SpriteFont hudFontContenu;
        Texture2D background;
        Texture2D hint;
        Texture2D voiture;
        Texture2D bonhomme;
        Texture2D bonhomme2;
        Texture2D bonhomme3;
        Texture2D bonhomme4;

        /// <summary>
        /// Background figure positions in pixels. Draw anchors the figures at their top-left
        /// corner, and Update moves each one a fixed fraction of a pixel per update and wraps it
        /// once it passes a viewport edge.
        /// </summary>
        double xBonhomme = -5;
        double yBonhomme = 648;

        double yBonhomme2 = 650;
        double xBonhomme2;

        double xBonhomme3 = -6;
        double yBonhomme3 = 20;
        /// <summary>
        /// True while the third figure walks down instead of right; Update sets it once xBonhomme3
        /// reaches 1200 and clears it when the figure leaves the bottom.
        /// </summary>
        bool bonhomme3IsTurned;

        double xBonhomme4 = -9;
        double yBonhomme4 = 20;

        double xBonhomme5 = 1200;
        double yBonhomme5 = -10;

        double xBonhomme6 = -20;
        double yBonhomme6 = 650;

        /// <summary>
        /// Car position; Draw centers the car texture on this point, unlike the figures.
        /// </summary>
        int xVoiture = -10;
        int yVoiture = 10;

        /// <summary>
        /// Red, green and blue of the tint pulsed onto the held piece; green stays 255 while Update
        /// swings red and blue.
        /// </summary>
        int transitionSelection_R = 255;
        int transitionSelection_G = 255;
        int transitionSelection_B = 255;

        /// <summary>
        /// Horizontal position of the song title label; at -600 it rests far to the left, and after
        /// a song change Update slides it in to 60 and back out.
        /// </summary>
        int xBoiteChanson = -600;

        Color transitionSelection;
        /// <summary>
        /// Direction of the pulse: true while red and blue climb, false while they fall.
        /// </summary>
        bool isGoingUpColorTranslation;

        SoundEffect sfxDeposerPiece;
        SoundEffect sfxPrendrePiece;
        SoundEffect sfxRotationPiece;
        SoundEffect sfxAnnulerPrendrePiece;

        /// <summary>
        /// Six songs, picked by musiquePlaying values 1 to 6 through the if-chain in LoadContent
        /// and the switches in the track methods.
        /// </summary>
        Song musique1;
        Song musique2;
        Song musique3;
        Song musique4;
        Song musique5;
        Song musique6;
        /// <summary>
        /// Number of the song now playing, 1 to 6; LoadContent, PlayNextTrack and PlayPreviousTrack
        /// keep it in that range, and Draw maps it to the title shown.
        /// </summary>
        int musiquePlaying;
        /// <summary>
        /// Set by a song change to start the label animation; Update clears it once the label is
        /// back at -600.
        /// </summary>
        bool musicChanged;
        /// <summary>
        /// Counts updates while the label slides in and holds; at 500, with the label at 60,
        /// counterIsDone switches it to sliding out.
        /// </summary>
        int counter;
        bool counterIsDone;
        Puzzle puzzle;

        /// <summary>
        /// Cursor cell, 1-based, so its list index is piece_selectionne - 1. HandleInput keeps it
        /// on a grid whose rows are cells 1–6, 7–12, 13–18 and 19–24.
        /// </summary>
        int piece_selectionne = 1;
        /// <summary>
        /// Cell the cursor just left; with nothing held, Update clears the highlight there and sets
        /// it on the new cell.
        /// </summary>
        int piece_selectionne_avant = 1;
        /// <summary>
        /// Solution string taken from the puzzle; isPuzzleCompleted compares the concatenated piece
        /// codes against it.
        /// </summary>
        string numeroVerification;
        /// <summary>
        /// Pieces in the puzzle's own order; used only in LoadContent to load textures and build
        /// listePieceTableau.
        /// </summary>
        ListePiece listePiece;
        /// <summary>
        /// The same pieces with index i holding board position i + 1 after LoadContent; drops swap
        /// list entries along with their board positions, and the completion check reads codes in
        /// list order.
        /// </summary>
        ListePiece listePieceTableau;

        /// <summary>
        /// List index of the cell where the piece was picked up; while a piece is held, Update
        /// rewrites that entry's board position every frame.
        /// </summary>
        int position_choisi;
        /// <summary>
        /// Direction of the piece at pick-up, put back on cancel.
        /// </summary>
        double rotation_choisi;
        /// <summary>
        /// Index of the piece flagged isChosen, written by Draw; Update and HandleInput read it, so
        /// it reflects the last drawn frame and keeps its old value when nothing is held.
        /// </summary>
        int lapieceChoisi;
        bool unePieceEstChoisi;
        /// <summary>
        /// Board position and reference of the held piece at pick-up; a drop gives that position to
        /// the piece it lands on and puts the reference into the cursor's slot.
        /// </summary>
        int positionLorsqueChoisi;
        Piece pieceLorsqueChoisi;
        /// <summary>
        /// Scratch rotation in radians; after the wrap step in HandleInput it is always one of 0,
        /// π/2, π or 3π/2.
        /// </summary>
        double direction;
        /// <summary>
        /// Pad state from the last handled input, so each button acts once per press rather than on
        /// every frame it is held.
        /// </summary>
        GamePadState oldGamePadState;
        /// <summary>
        /// Darkening while another screen covers this one, from 0 to 1, stepped by 1/32 per update.
        /// </summary>
        float pauseAlpha;
        /// <summary>
        /// Times the round; started in LoadContent, stopped when the puzzle is solved, and shown by
        /// Draw as minutes and seconds.
        /// </summary>
        Stopwatch stopwatch;

        #endregion

        #region Initialization


        /// <summary>
        /// Sets only the transition times; puzzle stays null, and LoadContent reads
        /// puzzle.Difficulty before anything else, so a round needs the constructor that takes a
        /// puzzle.
        /// </summary>
        public GameplayScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public GameplayScreen(Puzzle puzzle)
        {
            this.puzzle = puzzle;
            // Copies the solution string once here; isPuzzleCompleted compares against this copy.
            numeroVerification = puzzle.Solution;

            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        public override void LoadContent()
        {
            if (content == null)
            {
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            }
            hudFontTitre = content.Load<SpriteFont>("Fonts/HUD");
            hudFontContenu = content.Load<SpriteFont>("Fonts/HUD_joystixmonospace");
            // Equals is case-sensitive, so any difficulty other than exactly Easy or Medium falls
            // through to Background2.
            if (puzzle.Difficulty.Equals("Easy")){
                background = content.Load<Texture2D>("Background/Background3");
            }
            else if (puzzle.Difficulty.Equals("Medium"))
            {
                background = content.Load<Texture2D>("Background/Background");
            }
            else
            {
                background = content.Load<Texture2D>("Background/Background2");
            }
            // The hint picture is the asset named after the puzzle, so each puzzle name needs a
            // matching texture under Hints.
            hint = content.Load<Texture2D>("Hints/"+puzzle.Name);
            voiture = content.Load<Texture2D>("Objets/Voiture");
            bonhomme = content.Load<Texture2D>("Objets/Perso1");
            bonhomme2 = content.Load<Texture2D>("Objets/Perso2");
            bonhomme3 = content.Load<Texture2D>("Objets/Perso3");
            bonhomme4 = content.Load<Texture2D>("Objets/Perso4");

            // Load les sons et les musiques du jeu
            sfxDeposerPiece = content.Load<SoundEffect>("SFX/DeposerPiece");
            sfxPrendrePiece = content.Load<SoundEffect>("SFX/PrendrePiece");
            sfxRotationPiece = content.Load<SoundEffect>("SFX/RotationPiece");
            sfxAnnulerPrendrePiece = content.Load<SoundEffect>("SFX/AnnulerPrendrePiece");

            musique1 = content.Load<Song>("Music/BackgroundMusic1");
            musique2 = content.Load<Song>("Music/BackgroundMusic2");
            musique3 = content.Load<Song>("Music/BackgroundMusic3");
            musique4 = content.Load<Song>("Music/BackgroundMusic4");
            musique5 = content.Load<Song>("Music/BackgroundMusic5");
            musique6 = content.Load<Song>("Music/BackgroundMusic6");

            Random random = new Random();
            // Next(1, 7) excludes its upper bound, giving 1 to 6, one value per loaded song.
            musiquePlaying = random.Next(1,7);
            if (musiquePlaying.Equals(1))
            {
                MediaPlayer.Play(musique1);
            }
            else if (musiquePlaying.Equals(2))
            {
                MediaPlayer.Play(musique2);
            }
            else if (musiquePlaying.Equals(3))
            {
                MediaPlayer.Play(musique3);
            }
            else if (musiquePlaying.Equals(4))
            {
                MediaPlayer.Play(musique4);
            }
            else if (musiquePlaying.Equals(5))
            {
                MediaPlayer.Play(musique5);
            }
            else
            {
                MediaPlayer.Play(musique6);
            }

            // IsRepeating is a MediaPlayer-wide setting, so songs started later by the track
            // methods loop as well.
            MediaPlayer.IsRepeating = true;

            // Charge les textures des pieces du puzzle
            puzzle.Liste.ContentManager = content;
            listePiece = puzzle.Liste;

            // Each piece loads its own texture from this screen's content manager, so the textures
            // are released with it in UnloadContent.
            for (int i = 0; i <= listePiece.PieceList.Count - 1; i++)
            {
                listePiece.PieceList[i].LoadTexture(content);
            }

            // Trie les pieces dans un tableau selon leur position
            listePieceTableau = new ListePiece(listePiece.PieceList.Capacity);
            // Builds the board order: for each position i from 1 to the piece count, the first
            // piece whose PositionTableau is i is appended, so index i - 1 holds position i.
            // Setting j to Count ends the inner search at that first match; a duplicated position
            // adds only one piece, and a position held by no piece adds nothing and shifts later
            // pieces down one index. Example: pieces at positions 3, 1, 2 in puzzle order end up
            // listed as the pieces at 1, 2, 3.
            for (int i = 1; i <= listePiece.PieceList.Count; i++)
            {
                for (int j = 0; j <= listePiece.PieceList.Count - 1; j++)
                {
                    if (listePiece.PieceList[j].PositionTableau == i)
                    {
                        listePieceTableau.PieceList.Add(listePiece.PieceList[j]);
                        j = listePiece.PieceList.Count;
                    }
                }
            }
            
            // Initialisation des parametres pour le joueur courant
            // Parametres
            stopwatch = new Stopwatch();
            // The clock starts before the one-second pause below, so it already reads about a
            // second when play begins.
            stopwatch.Start();


            // Parametres pour indiquer sur le profil sur quel puzzle le joueur joue et quelle est la difficulté de ce puzzle
            SignedInGamer currentGamer = Gamer.SignedInGamers[LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One)];
            // Presence follows the same three-way split as the background: anything not Easy or
            // Medium shows as hard.
            if (puzzle.Difficulty == "Easy")
            {
                currentGamer.Presence.PresenceMode = GamerPresenceMode.DifficultyEasy;
            }
            else if (puzzle.Difficulty == "Medium")
            {
                currentGamer.Presence.PresenceMode = GamerPresenceMode.DifficultyMedium;
            }
            else
            {
                currentGamer.Presence.PresenceMode = GamerPresenceMode.DifficultyHard;
            }
            // Blocks the game thread for one second; ResetElapsedTime then tells the game loop not
            // to treat that pause as time to catch up with extra updates.
            Thread.Sleep(1000);
            ScreenManager.Game.ResetElapsedTime();
        }



        /// <summary>
        /// Unload graphics content used by the game.
        /// </summary>
        public override void UnloadContent()
        {
            content.Unload();
        }


        #endregion

        #region Update and Draw

        /// <summary>
        /// Updates the state of the game. This method checks the GameScreen.IsActive
        /// property, so the game will stop updating when the pause menu is active,
        /// or if you tab away to a different application.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {

            // Passes false for coveredByOtherScreen to the base update; the real value is still
            // used below to drive pauseAlpha.
            base.Update(gameTime, otherScreenHasFocus, false);
            // A null entry for logical player one is taken to mean that player is no longer signed
            // in: every screen is removed, the menu song starts, and the title background and main
            // menu are pushed. The rest of this Update still runs after that block.
            SignedInGamer currentGamer = Gamer.SignedInGamers[LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One)];
            if (currentGamer == null)
            {
                foreach (GameScreen screen in ScreenManager.GetScreens())
                {
                    ScreenManager.RemoveScreen(screen);
                }
                MediaPlayer.Stop();
                MediaPlayer.Play(content.Load<Song>("Music/MenuMusic"));

                ScreenManager.AddScreen(new BackgroundScreenBuyGame("Menus/TitleScreen"), LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One));
                ScreenManager.AddScreen(new MainMenuScreen(), LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One));

            }

            // Gere le temps de transition entre executions
            if (coveredByOtherScreen)
                pauseAlpha = Math.Min(pauseAlpha + 1f / 32, 1);
            else
                pauseAlpha = Math.Max(pauseAlpha - 1f / 32, 0);



            // pauseAlpha above moves 1/32 per update, so a full fade in or out takes 32 updates.
            // Everything below is skipped when IsActive is false, so the figures, the pulse and
            // the song label all freeze meanwhile.
            if (IsActive)
            {
                // Logiques de sélection des pièces
                if (unePieceEstChoisi)
                {
                    // While a piece is held, the entry at the pick-up index takes the board
                    // position of the cell under the cursor on every frame, so its PositionTableau
                    // tracks the cursor.
                    listePieceTableau.PieceList[position_choisi].PositionTableau = listePieceTableau.PieceList[piece_selectionne - 1].PositionTableau;
                    // When the position just copied equals piece_selectionne_avant, the piece at
                    // lapieceChoisi gets back its pick-up position, and both it and the cursor
                    // piece are flagged selected and chosen; unePieceEstChoisi stays true.
                    if (listePieceTableau.PieceList[position_choisi].PositionTableau == piece_selectionne_avant)
                    {
                        listePieceTableau.PieceList[lapieceChoisi].PositionTableau = positionLorsqueChoisi;
                        listePieceTableau.PieceList[lapieceChoisi].isSelected = true;
                        listePieceTableau.PieceList[lapieceChoisi].isChosen = true;
                        listePieceTableau.PieceList[piece_selectionne - 1].isChosen = true;
                        listePieceTableau.PieceList[piece_selectionne - 1].isSelected = true;
                        unePieceEstChoisi = true;
                    }
                }
                else
                {
                    // With nothing held, the highlight moves with the cursor. When the cursor has
                    // not moved, both indices name the same cell and the set wins because it runs
                    // second.
                    listePieceTableau.PieceList[piece_selectionne_avant - 1].isSelected = false;
                    listePieceTableau.PieceList[piece_selectionne - 1].isSelected = true;
                }

                // Logiques des objets en arrière plan
                if (xVoiture == 1200 && yBonhomme < yVoiture + 55 || xVoiture == 1200 && yBonhomme2 < yVoiture + 55 || xVoiture == 1200 && yBonhomme3 < yVoiture + 55 || xVoiture == 1200 && yBonhomme4 < yVoiture + 55 || xVoiture == 1200 && yBonhomme5 < yVoiture + 55 || xVoiture == 1200 && yBonhomme6 < yVoiture + 55 ) 
                {
                    // The car stays where it is while a figure is in its row.
                }
                else
                {
                    // The car moves 2 pixels left per update unless it stands exactly at x 1200
                    // while some figure's y is below yVoiture + 55, that is 65, in which case it
                    // waits. From its start at -10 it first drops below -35 after 13 updates, at
                    // -36, and then jumps to the viewport width plus 35.
                    xVoiture = xVoiture - 2;
                }
                if(xVoiture < -35)
                {
                    xVoiture = ScreenManager.GraphicsDevice.Viewport.Width + 35;
                }

                // The first figure drifts right half a pixel per update; on a 1280-wide viewport
                // it needs about 2,570 updates to pass width + 5 and wrap back to -2.
                xBonhomme += 0.5;
                if(xBonhomme > ScreenManager.GraphicsDevice.Viewport.Width + 5)
                {
                    xBonhomme = -2;
                }

                // The second figure moves left and, once past -8, reappears 20 pixels beyond the
                // right edge.
                xBonhomme2 -= 0.5;
                if (xBonhomme2 < -8)
                {
                    xBonhomme2 = ScreenManager.GraphicsDevice.Viewport.Width + 20;
                }

                // The third figure walks right at 0.7 per update until x reaches 1200, then walks
                // down until it is 20 pixels below the bottom and restarts at (-4, 20). On a
                // viewport narrower than 1180 pixels the wrap at width + 20 comes first, so it
                // never turns.
                if(bonhomme3IsTurned)
                {
                    yBonhomme3 += 0.7;
                    if (yBonhomme3 > ScreenManager.GraphicsDevice.Viewport.Height + 20)
                    {
                        bonhomme3IsTurned = false;
                        xBonhomme3 = -4;
                        yBonhomme3 = 20;
                    }
                }
                else
                {
                    xBonhomme3 += 0.7;
                    if (xBonhomme3 > ScreenManager.GraphicsDevice.Viewport.Width + 20)
                    {
                        xBonhomme3 = -4;
                    }

                    if (xBonhomme3 >= 1200)
                    {
                        bonhomme3IsTurned = true;
                    }
                }
                
                // Moves right at 0.4 per update and restarts at -9 once past the right edge.
                xBonhomme4 += 0.4;
                if (xBonhomme4 > ScreenManager.GraphicsDevice.Viewport.Width + 5)
                {
                    xBonhomme4 = -9;
                }

                // Falls 0.6 per update and restarts at -10 after passing 20 pixels below the
                // bottom.
                yBonhomme5 += 0.6;
                if (yBonhomme5 > ScreenManager.GraphicsDevice.Viewport.Height + 20)
                {
                    yBonhomme5 = -10;
                }

                // Moves left at 0.6 per update; the wrap test uses -20, its starting x, so the
                // very first update, at -20.6, already sends it 20 pixels past the right edge.
                xBonhomme6 -= 0.6;
                if (xBonhomme6 < -20)
                {
                    xBonhomme6 = ScreenManager.GraphicsDevice.Viewport.Width + 20;
                }

                 

                // Logiques de changement de couleur de la pièce sélectionnée
                if (isGoingUpColorTranslation)
                {
                    // Pulse trace: falling from 255, red drops 12 and blue 8 per update. Red
                    // reaches 75 after 15 steps, but the turn waits for blue, which first reaches
                    // -1 at step 32, when red is -129. Rising from there, both return to exactly
                    // 255 after another 32 steps, so a full cycle takes 64 updates.
                    transitionSelection_B += 8;
                    transitionSelection_R += 12;
                    if (transitionSelection_B >= 255 && transitionSelection_R >= 255)
                    {
                        isGoingUpColorTranslation = false;
                    }
                }
                else
                {
                    transitionSelection_B -= 8;
                    transitionSelection_R -= 12;
                    if (transitionSelection_B <= 0 && transitionSelection_R <= 75)
                    {
                        isGoingUpColorTranslation = true;
                    }
                }
                
                // The tint is rebuilt from the channel values on every active update; Draw applies
                // it only to the held piece.
                transitionSelection = new Color(transitionSelection_R, transitionSelection_G, transitionSelection_B);

                // Logiques de changement de chansons
                if (musicChanged)
                {
                    // Song label: while counterIsDone is false, the label moves 8 right and
                    // counter counts up. From -600 it passes 60 on update 83, reaching 64, and is
                    // held at 60; when counter reaches 500 the slide-out starts at 16 per update,
                    // and 42 updates bring it to -600, where both flags reset.
                    if (!counterIsDone)
                    {
                        xBoiteChanson += 8;
                        counter++;
                    }
                    if (xBoiteChanson >= 60)
                    {
                        xBoiteChanson = 60;
                        if (counter >= 500)
                        {
                            counterIsDone = true;
                            counter = 0;
                        }
                    }
                    if (counterIsDone)
                    {
                        xBoiteChanson -= 16;
                        if (xBoiteChanson <= -600)
                        {
                            xBoiteChanson = -600;
                            musicChanged = false;
                            counterIsDone = false;
                        }
                    }
                    
                }
            }
            
        }

        /// <summary>
        /// Handle user input
        /// </summary>
        public override void HandleInput(InputState input)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            // Reading Value on a null ControllingPlayer throws, so this screen needs a controlling
            // player; the index selects this player's pad in the input state.
            int playerIndex = (int)ControllingPlayer.Value;
            GamePadState gamePadState = input.CurrentGamePadStates[playerIndex];
            // True only on the update where the pad goes from connected to disconnected.
            bool gamePadDisconnected = !gamePadState.IsConnected &&
                                       input.GamePadWasConnected[playerIndex];

            // Options du menu pause
            if (input.IsPauseGame(ControllingPlayer) || gamePadDisconnected)
            {
                // A pause request or a pad that has just been unplugged pushes the pause menu, and
                // no game input is handled in that call.
                ScreenManager.AddScreen(new PauseMenuScreen(), ControllingPlayer);
            }
            else
            {
                // Game input is read only when the top screen is not the pause menu, compared by
                // its full type name. Buttons come straight from GamePad.GetState and act on the
                // update they go from up to down; oldGamePadState is stored only inside this
                // block, so after the menu closes the first comparison is against the state from
                // before the pause.
                if (!ScreenManager.GetScreens()[ScreenManager.GetScreens().Length - 1].ToString().Equals("Cubicule.Screens.PauseMenuScreen"))
                {
                    // Query les options de la manette
                    GamePadState newGamePadState = GamePad.GetState(ControllingPlayer.Value);
                    // Change la piece selectionnée vers la gauche
                    if ((oldGamePadState.IsButtonUp(Buttons.LeftShoulder) && newGamePadState.IsButtonDown(Buttons.LeftShoulder))
                        || (oldGamePadState.IsButtonUp(Buttons.DPadLeft) && newGamePadState.IsButtonDown(Buttons.DPadLeft)))
                    {
                        // Logique pour la selection des pieces, deux logiques pour gerer les cotés lorsque c'est bloquer
                        int piecesActives = piece_selectionne;
                        // Left: the cursor steps back one cell; landing on 0, 6, 12 or 18 means it
                        // crossed a row's left edge, so it is put back. After the check,
                        // piece_selectionne_avant is the cell to the cursor's right; for example 3
                        // to 2 leaves avant at 3, which Update then unhighlights.
                        piece_selectionne--;
                        if (piece_selectionne == 0 || piece_selectionne == 6 || piece_selectionne == 12 || piece_selectionne == 18)
                        {
                            piece_selectionne = piecesActives;
                            piece_selectionne_avant = piecesActives;
                        }
                        piece_selectionne_avant = piece_selectionne + 1;
                        
                    }
                    // Change la piece selectionnée vers la droite
                    else if ((oldGamePadState.IsButtonUp(Buttons.RightShoulder) && newGamePadState.IsButtonDown(Buttons.RightShoulder))
                            || (oldGamePadState.IsButtonUp(Buttons.DPadRight) && newGamePadState.IsButtonDown(Buttons.DPadRight)))
                    {
                        // Logique pour la selection des pieces, deux logiques pour gerer les cotés lorsque c'est bloquer
                        int piecesActives = piece_selectionne;
                        // Right: one cell forward; 7, 13, 19 or 25 would leave the row, so the
                        // cursor stays. Example: from 6 it tries 7, is put back to 6, and avant is
                        // then set to 5.
                        piece_selectionne++;
                        if (piece_selectionne == 7 || piece_selectionne == 13 || piece_selectionne == 19 || piece_selectionne == 25)
                        {
                            piece_selectionne = piecesActives;
                            piece_selectionne_avant = piecesActives;
                        }
                        piece_selectionne_avant = piece_selectionne - 1;
                        
                    }
                    // Change la piece selectionnée vers le haut
                    else if ((oldGamePadState.IsButtonUp(Buttons.X) && newGamePadState.IsButtonDown(Buttons.X))
                            || (oldGamePadState.IsButtonUp(Buttons.DPadUp) && newGamePadState.IsButtonDown(Buttons.DPadUp)))
                    {
                        // Logique deselection pièces desactivées
                        int piecesActives = piece_selectionne;
                        // Up: a row is six cells, so the cursor drops by 6; a result of 0 or less
                        // means it was already on the top row, so 4 gives -2 and is put back to 4.
                        piece_selectionne -= 6;
                        if (piece_selectionne <= 0)
                        {
                            piece_selectionne = piecesActives;
                            piece_selectionne_avant = piecesActives;
                        }
                        piece_selectionne_avant = piece_selectionne + 6;
                        
                    }
                    // Change la piece selectionnée vers le bas
                    else if ((oldGamePadState.IsButtonUp(Buttons.B) && newGamePadState.IsButtonDown(Buttons.B))
                            || (oldGamePadState.IsButtonUp(Buttons.DPadDown) && newGamePadState.IsButtonDown(Buttons.DPadDown)))
                    {
                        // Logique deselection pièces desactivées
                        int piecesActives = piece_selectionne;
                        // Down: plus 6; 25 or more is past the bottom row, so 20 gives 26 and is
                        // put back to 20.
                        piece_selectionne += 6;
                        if (piece_selectionne >= 25)
                        {
                            piece_selectionne = piecesActives;
                            piece_selectionne_avant = piecesActives;
                        }
                        piece_selectionne_avant = piece_selectionne - 6;
                        
                    }
                    // Rotation vers la droite ou la gauche selon le bouton enfoncé
                    else if ((oldGamePadState.IsButtonUp(Buttons.LeftTrigger) && newGamePadState.IsButtonDown(Buttons.LeftTrigger))
                            || (oldGamePadState.IsButtonUp(Buttons.RightTrigger) && newGamePadState.IsButtonDown(Buttons.RightTrigger)))
                    {
                        // A trigger rotates the held piece if there is one, otherwise the piece
                        // under the cursor; the left trigger subtracts a quarter turn from the
                        // stored Direction and the right trigger adds one.
                        if (unePieceEstChoisi)
                        {
                            // Si le bouton left trigger est presse, on fait la rotation à gauche avec la piece chosie, si non on fait la rotation à droite
                            if (oldGamePadState.IsButtonUp(Buttons.LeftTrigger) && newGamePadState.IsButtonDown(Buttons.LeftTrigger))
                            {
                                direction = listePieceTableau.PieceList[lapieceChoisi].Direction - (Math.PI / 2);
                            }
                            else
                            {
                                direction = listePieceTableau.PieceList[lapieceChoisi].Direction + (Math.PI / 2);
                            }

                            // Logique pour le retour à 0 (arriere du jeu)
                            if (direction > 5)
                            {
                                // A full turn reaches 2π, about 6.28, the only possible result
                                // above 5, and becomes 0; a turn below 0 becomes 3π/2, about 4.71.
                                // So 3π/2 plus π/2 gives 0 and 0 minus π/2 gives 3π/2, keeping
                                // direction among the four quarter turns.
                                direction = 0d;
                            }
                            else if (direction < 0)
                            {
                                direction = (3 * Math.PI) / 2;
                            }

                            // Logique pour les pieces qui ne peuvent pas tourner
                            string type = listePieceTableau.PieceList[lapieceChoisi].Type;
                            // Because && binds tighter than ||, the test reads: first character
                            // '0', or first character '1' followed by '_'; such names are held at
                            // direction 0 by the else branch. The name is indexed directly, so it
                            // needs at least one character, and two when it starts with '1'.
                            if (!((listePieceTableau.PieceList[lapieceChoisi].getTextureName(type))[0].ToString() == "0" || (listePieceTableau.PieceList[lapieceChoisi].getTextureName(type))[0].ToString() == "1"
                                && (listePieceTableau.PieceList[lapieceChoisi].getTextureName(type))[1].ToString() == "_"))
                            {
                                // Logique pour les pieces lignes
                                if ((listePieceTableau.PieceList[lapieceChoisi].getTextureName(type))[0].ToString() == "3" && listePieceTableau.PieceList[lapieceChoisi].getTextureName(type).Length == 4)
                                {
                                    // For this group and the next, equal third and fourth
                                    // characters fold four directions into two: 3π/2 becomes π/2
                                    // and π becomes 0. Either trigger then toggles between 0 and
                                    // π/2; for example from π/2 the right trigger gives π, folded
                                    // to 0.
                                    if ((listePieceTableau.PieceList[lapieceChoisi].getTextureName(type))[2].ToString() == (listePieceTableau.PieceList[lapieceChoisi].getTextureName(type))[3].ToString())
                                    {
                                        if (direction == (3 * Math.PI) / 2)
                                        {
                                            direction = Math.PI / 2;
                                        }
                                        else if (direction == Math.PI)
                                        {
                                            direction = 0;
                                        }
                                    }
                                }
                                // Logiques pour les pieces multiples
                                else if ((listePieceTableau.PieceList[lapieceChoisi].getTextureName(type))[0].ToString() == "4" && (listePieceTableau.PieceList[lapieceChoisi].getTextureName(type))[1].ToString() != "0"
                                    && listePieceTableau.PieceList[lapieceChoisi].getTextureName(type).Length == 4)
                                {
                                    if ((listePieceTableau.PieceList[lapieceChoisi].getTextureName(type))[2].ToString() == (listePieceTableau.PieceList[lapieceChoisi].getTextureName(type))[3].ToString())
                                    {
                                        if (direction == (3 * Math.PI) / 2)
                                        {
                                            direction = Math.PI / 2;
                                        }
                                        else if (direction == Math.PI)
                                        {
                                            direction = 0;
                                        }
                                    }
                                }
                                // Logique pour les pieces simples
                                else if ((listePieceTableau.PieceList[lapieceChoisi].getTextureName(type))[0].ToString() == "9" && listePieceTableau.PieceList[lapieceChoisi].getTextureName(type).Length == 3)
                                {
                                    // Three-character names starting with '9' fold the same way,
                                    // with no test on later characters.
                                    if (direction == (3 * Math.PI) / 2)
                                    {
                                        direction = Math.PI / 2;
                                    }
                                    else if (direction == Math.PI)
                                    {
                                        direction = 0;
                                    }
                                }
                                // Ajout de condition pour pieces 4 non-manettes
                                else if ((listePieceTableau.PieceList[lapieceChoisi].getTextureName(type))[0].ToString() == "4" && (listePieceTableau.PieceList[lapieceChoisi].getTextureName(type))[1].ToString() == "0")
                                {
                                    // Names starting with '4' then '0' fold the same way whatever
                                    // their length, since the earlier '4' branch excluded a second
                                    // character of '0'. Names matching none of these branches keep
                                    // all four directions.
                                    if (direction == (3 * Math.PI) / 2)
                                    {
                                        direction = Math.PI / 2;
                                    }
                                    else if (direction == Math.PI)
                                    {
                                        direction = 0;
                                    }
                                }
                            }
                            else
                            {
                                // Rotation-locked pieces are set back to 0 even if they were
                                // stored at another direction.
                                direction = 0;
                            }
                            // Mise à jour de la dircetion de la piece choisi
                            listePieceTableau.PieceList[lapieceChoisi].Direction = direction;
                        }
                        else
                        {
                            // Same steps for the piece under the cursor, at index
                            // piece_selectionne - 1; unlike the held-piece branch, this one ends
                            // with a completion check.
                            if (oldGamePadState.IsButtonUp(Buttons.LeftTrigger) && newGamePadState.IsButtonDown(Buttons.LeftTrigger))
                            {
                                direction = listePieceTableau.PieceList[piece_selectionne - 1].Direction - (Math.PI / 2);
                            }
                            else
                            {
                                direction = listePieceTableau.PieceList[piece_selectionne - 1].Direction + (Math.PI / 2);
                            }

                            if (direction > 5)
                            {
                                direction = 0;
                            }
                            else if (direction < 0)
                            {
                                direction = (3 * Math.PI) / 2;
                            }

                            // Logique pour les pieces qui ne peuvent pas tourner
                            string type = listePieceTableau.PieceList[piece_selectionne - 1].Type;
                            if (!((listePieceTableau.PieceList[piece_selectionne - 1].getTextureName(type))[0].ToString() == "0" || (listePieceTableau.PieceList[piece_selectionne - 1].getTextureName(type))[0].ToString() == "1"
                                && (listePieceTableau.PieceList[piece_selectionne - 1].getTextureName(type))[1].ToString() == "_"))
                            {
                                // Logique pour les pieces lignes
                                if ((listePieceTableau.PieceList[piece_selectionne - 1].getTextureName(type))[0].ToString() == "3" && listePieceTableau.PieceList[piece_selectionne - 1].getTextureName(type).Length == 4)
                                {
                                    if ((listePieceTableau.PieceList[piece_selectionne - 1].getTextureName(type))[2].ToString() == (listePieceTableau.PieceList[piece_selectionne - 1].getTextureName(type))[3].ToString())
                                    {
                                        if (direction == (3 * Math.PI) / 2)
                                        {
                                            direction = Math.PI / 2;
                                        }
                                        else if (direction == Math.PI)
                                        {
                                            direction = 0;
                                        }
                                    }
                                }
                                // Logiques pour les pieces multiples
                                else if ((listePieceTableau.PieceList[piece_selectionne - 1].getTextureName(type))[0].ToString() == "4" && (listePieceTableau.PieceList[piece_selectionne - 1].getTextureName(type))[1].ToString() != "0"
                                    && listePieceTableau.PieceList[piece_selectionne - 1].getTextureName(type).Length == 4)
                                {
                                    if ((listePieceTableau.PieceList[piece_selectionne - 1].getTextureName(type))[2].ToString() == (listePieceTableau.PieceList[piece_selectionne - 1].getTextureName(type))[3].ToString())
                                    {
                                        if (direction == (3 * Math.PI) / 2)
                                        {
                                            direction = Math.PI / 2;
                                        }
                                        else if (direction == Math.PI)
                                        {
                                            direction = 0;
                                        }
                                    }
                                }
                                // Logique pour les pieces simples
                                else if ((listePieceTableau.PieceList[piece_selectionne - 1].getTextureName(type))[0].ToString() == "9" && listePieceTableau.PieceList[piece_selectionne - 1].getTextureName(type).Length == 3)
                                {
                                    if (direction == (3 * Math.PI) / 2)
                                    {
                                        direction = Math.PI / 2;
                                    }
                                    else if (direction == Math.PI)
                                    {
                                        direction = 0;
                                    }
                                }
                                // Ajout de condition pour pieces 4 non-manettes
                                else if ((listePieceTableau.PieceList[lapieceChoisi].getTextureName(type))[0].ToString() == "4")
                                {
                                    if ((listePieceTableau.PieceList[lapieceChoisi].getTextureName(type))[1].ToString() == "0")
                                    {
                                        if (direction == (3 * Math.PI) / 2)
                                        {
                                            direction = Math.PI / 2;
                                        }
                                        else if (direction == Math.PI)
                                        {
                                            direction = 0;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                direction = 0;
                            }

                            // Mise à jour de la dircetion de la piece choisi
                            listePieceTableau.PieceList[piece_selectionne - 1].Direction = direction;
                            // Checked right after the new direction is stored, so a rotation on
                            // its own can finish the puzzle.
                            verificationPuzzleCompleted();
                        }

                        // The rotation sound plays on every trigger press, including for locked
                        // pieces whose direction stays 0.
                        sfxRotationPiece.Play();
                    }
                    // Prendre/deposer une piece
                    else if ((oldGamePadState.IsButtonUp(Buttons.Y) && newGamePadState.IsButtonDown(Buttons.Y)))
                    {
                        // Picking up records where and how the piece sat, its position, reference,
                        // list index and direction, so a drop can swap it and a cancel can restore
                        // it; only isChosen is set on the piece itself, and Draw then skips it in
                        // the normal pass and stores its index in lapieceChoisi.
                        if (!unePieceEstChoisi)
                        {
                            positionLorsqueChoisi = listePieceTableau.PieceList[piece_selectionne - 1].PositionTableau;
                            pieceLorsqueChoisi = listePieceTableau.PieceList[piece_selectionne - 1];
                            listePieceTableau.PieceList[piece_selectionne - 1].isChosen = true;

                            position_choisi = piece_selectionne - 1;
                            rotation_choisi = listePieceTableau.PieceList[piece_selectionne - 1].Direction;

                            unePieceEstChoisi = true;
                            
                            sfxPrendrePiece.Play();
                        }
                        else
                        {
                            // Dropping swaps two pieces: the held piece, at index lapieceChoisi,
                            // takes the board position of the cursor cell, the cursor piece takes
                            // the pick-up position, and the two list entries swap so list order
                            // again matches board position. Example: picked at cell 2, dropped on
                            // 5: the held piece gets 5, the other gets 2, index 4 holds the held
                            // piece and index 1 the other.
                            listePieceTableau.PieceList[lapieceChoisi].PositionTableau = listePieceTableau.PieceList[piece_selectionne - 1].PositionTableau;
                            listePieceTableau.PieceList[piece_selectionne - 1].PositionTableau = positionLorsqueChoisi;

                            listePieceTableau.PieceList[lapieceChoisi] = listePieceTableau.PieceList[piece_selectionne - 1];

                            listePieceTableau.PieceList[piece_selectionne - 1] = pieceLorsqueChoisi;

                            // isChosen is cleared in both slots and isSelected in the cursor slot;
                            // since nothing is held afterwards, the next Update highlights the
                            // cursor cell again.
                            listePieceTableau.PieceList[lapieceChoisi].isChosen = false;
                            listePieceTableau.PieceList[piece_selectionne - 1].isChosen = false;
                            listePieceTableau.PieceList[piece_selectionne - 1].isSelected = false;
                            unePieceEstChoisi = false;

                            sfxDeposerPiece.Play();
                        }
                        // Runs after a pick-up as well as after a drop, so the check follows every
                        // Y press.
                        verificationPuzzleCompleted();
                    }
                    // Logique d'annulation de déplacement d'une piece
                    else if ((oldGamePadState.IsButtonUp(Buttons.LeftStick) && newGamePadState.IsButtonDown(Buttons.LeftStick) && unePieceEstChoisi))
                    {
                        // Cancel, on a left-stick click while a piece is held: the held piece gets
                        // back its pick-up position and direction, flags are cleared on it and on
                        // the cursor piece, and the list entries are left as they are, so no swap
                        // takes place.
                        listePieceTableau.PieceList[lapieceChoisi].PositionTableau = positionLorsqueChoisi;
                        listePieceTableau.PieceList[lapieceChoisi].isSelected = false;
                        listePieceTableau.PieceList[lapieceChoisi].isChosen = false;
                        listePieceTableau.PieceList[piece_selectionne - 1].isChosen = false;
                        listePieceTableau.PieceList[piece_selectionne - 1].isSelected = false;
                        listePieceTableau.PieceList[lapieceChoisi].Direction = rotation_choisi;
                        unePieceEstChoisi = false;

                        sfxAnnulerPrendrePiece.Play();
                    }

                    // Jouer la chanson suivante et la précédente
                    if (oldGamePadState.IsButtonUp(Buttons.Start) && newGamePadState.IsButtonDown(Buttons.Start))
                    {
                        // Start and Back are tested outside the chain above, so a song change can
                        // happen in the same update as a move, rotation or pick-up.
                        PlayNextTrack();
                    }
                    else if (oldGamePadState.IsButtonUp(Buttons.Back) && newGamePadState.IsButtonDown(Buttons.Back))
                    {
                        PlayPreviousTrack();
                    }

                    // Mise à jour pour détection de la prochaine mise à jour
                    oldGamePadState = newGamePadState;
                }
            }
        }

        /// <summary>
        /// Draws the gameplay screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Clear the back buffer
            ScreenManager.GraphicsDevice.Clear(ClearOptions.Target, Color.CornflowerBlue, 0, 0);
            // Drawing order is background, board, held piece, figures and car, HUD, hint, then
            // song label; with a plain Begin, later calls appear on top of earlier ones.
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            // Iniatilisation d'un sprite batch
            spriteBatch.Begin();
            
            // Draw de l'arriere plan
            spriteBatch.Draw(background, new Rectangle(0, 0, ScreenManager.GraphicsDevice.Viewport.Width, ScreenManager.GraphicsDevice.Viewport.Height), Color.White);
            
            // Draw les pièces du jeu
            bool laPieceChoisiDansTableau = false;
            // Each piece recomputes its Position every frame and is drawn centered on it, with its
            // texture's middle as origin so it rotates in place; the int casts cut coordinates to
            // whole pixels.
            for (int i = 0; i <= listePieceTableau.PieceList.Count - 1; i++)
            {
                listePieceTableau.PieceList[i].setPositionDansTableau();
                int positionPiecesX = (int)listePieceTableau.PieceList[i].Position.X;
                int positionPiecesY = (int)listePieceTableau.PieceList[i].Position.Y;
                Vector2 position = new Vector2(positionPiecesX, positionPiecesY); 
                var sourceRectangle = new Rectangle(0, 0, listePieceTableau.PieceList[i].Texture.Width, listePieceTableau.PieceList[i].Texture.Height);
                float rotation = (float)listePieceTableau.PieceList[i].Direction;
                var origin = new Vector2(listePieceTableau.PieceList[i].Texture.Width / 2, listePieceTableau.PieceList[i].Texture.Height / 2);

                // Test validation piece selectionne
                if (listePieceTableau.PieceList[i].isChosen)
                {
                    // A held piece is skipped in this pass and its index kept; on the last
                    // iteration it is drawn with the pulsing tint after every other piece, so it
                    // lies on top. If several pieces carry isChosen, lapieceChoisi ends on the
                    // highest index.
                    lapieceChoisi = i;
                    laPieceChoisiDansTableau = true;
                }
                else if (listePieceTableau.PieceList[i].isSelected && !unePieceEstChoisi)
                {
                    // The cursor piece is tinted yellow only when nothing is held.
                    spriteBatch.Draw(listePieceTableau.PieceList[i].Texture, position, sourceRectangle, Color.Yellow, rotation, origin, 1.0f, SpriteEffects.None, 1);
                }
                else
                {
                    spriteBatch.Draw(listePieceTableau.PieceList[i].Texture, position, sourceRectangle, Color.White, rotation, origin, 1.0f, SpriteEffects.None, 1);
                }
                
                if (laPieceChoisiDansTableau && i == listePieceTableau.PieceList.Count - 1)
                {
                    spriteBatch.Draw(listePieceTableau.PieceList[lapieceChoisi].Texture, new Vector2((int)listePieceTableau.PieceList[lapieceChoisi].Position.X, (int)listePieceTableau.PieceList[lapieceChoisi].Position.Y), new Rectangle(0, 0, listePieceTableau.PieceList[lapieceChoisi].Texture.Width, listePieceTableau.PieceList[lapieceChoisi].Texture.Height), transitionSelection, (float)listePieceTableau.PieceList[lapieceChoisi].Direction, new Vector2(listePieceTableau.PieceList[lapieceChoisi].Texture.Width / 2, listePieceTableau.PieceList[lapieceChoisi].Texture.Height / 2), 1.0f, SpriteEffects.None, 1);
                    laPieceChoisiDansTableau = false;
                }

            }
            
            // Draw objets de l'arriere plan
            spriteBatch.Draw(voiture, new Vector2(xVoiture, yVoiture), new Rectangle(0, 0, voiture.Width, voiture.Height), Color.White, 0f, new Vector2(voiture.Width / 2, voiture.Height / 2), 1.0f, SpriteEffects.None, 1f);
            // The figures and car are drawn after the board, so they pass over the pieces; the car
            // is centered on its point while the figures hang from their top-left corner.
            spriteBatch.Draw(bonhomme3, new Vector2((float)xBonhomme, (float)yBonhomme), new Rectangle(0, 0, bonhomme.Width, bonhomme.Height), Color.White, 0f, new Vector2(0, 0), 1.0f, SpriteEffects.None, 1f);
            spriteBatch.Draw(bonhomme2, new Vector2((float)xBonhomme2, (float)yBonhomme2), new Rectangle(0, 0, bonhomme2.Width, bonhomme2.Height), Color.White, 0f, new Vector2(0, 0), 1.0f, SpriteEffects.None, 1f);
            spriteBatch.Draw(bonhomme2, new Vector2((float)xBonhomme3, (float)yBonhomme3), new Rectangle(0, 0, bonhomme3.Width, bonhomme3.Height), Color.White, 0f, new Vector2(0, 0), 1.0f, SpriteEffects.None, 1f);
            spriteBatch.Draw(bonhomme4, new Vector2((float)xBonhomme4, (float)yBonhomme4), new Rectangle(0, 0, bonhomme4.Width, bonhomme4.Height), Color.White, 0f, new Vector2(0, 0), 1.0f, SpriteEffects.None, 1f);
            spriteBatch.Draw(bonhomme4, new Vector2((float)xBonhomme5, (float)yBonhomme5), new Rectangle(0, 0, bonhomme4.Width, bonhomme4.Height), Color.White, 0f, new Vector2(0, 0), 1.0f, SpriteEffects.None, 1f);
            spriteBatch.Draw(bonhomme, new Vector2((float)xBonhomme6, (float)yBonhomme6), new Rectangle(0, 0, bonhomme4.Width, bonhomme4.Height), Color.White, 0f, new Vector2(0, 0), 1.0f, SpriteEffects.None, 1f);

            // Draw de l'interface
            double position_texteX = ScreenManager.GraphicsDevice.Viewport.Width * 0.070;
            // HUD positions are fractions of the viewport cut to whole pixels; on a 1280 by 720
            // viewport the title sits at (89, 239) and the timer at (89, 396).
            double position_texteY = ScreenManager.GraphicsDevice.Viewport.Height * 0.333;
            double position_numeroX = ScreenManager.GraphicsDevice.Viewport.Width * 0.070;
            double position_numeroY = ScreenManager.GraphicsDevice.Viewport.Height * 0.380;
            double position_texte2X = ScreenManager.GraphicsDevice.Viewport.Width * 0.070;
            double position_texte2Y = ScreenManager.GraphicsDevice.Viewport.Height * 0.49;
            double position_minuterieX = ScreenManager.GraphicsDevice.Viewport.Width * 0.070; 
            double position_minuterieY = ScreenManager.GraphicsDevice.Viewport.Height * 0.55;
            spriteBatch.DrawString(hudFontTitre, "PuzzLe", new Vector2((int)position_texteX, (int)position_texteY), Color.White);
            
            spriteBatch.DrawString(hudFontContenu, puzzle.Id.ToString(), new Vector2((int)position_numeroX, (int)position_numeroY), Color.Black);
            spriteBatch.DrawString(hudFontTitre, "Time", new Vector2((int)position_texte2X, (int)position_texte2Y), Color.White);
            // Padding by hand: a leading 0 goes before minutes under 10 and before seconds under
            // 10, so 3 min 7 s reads 03:07 and 12 min 45 s reads 12:45. Minutes is the TimeSpan's
            // 0–59 component, so whole hours are not shown.
            if(stopwatch.Elapsed.Minutes >= 10)
            {
                if(stopwatch.Elapsed.Seconds <= 9)
                {
                    spriteBatch.DrawString(hudFontContenu, stopwatch.Elapsed.Minutes + ":" + "0" + stopwatch.Elapsed.Seconds, new Vector2((int)position_minuterieX, (int)position_minuterieY), Color.Black);

                }
                else
                {
                    spriteBatch.DrawString(hudFontContenu, stopwatch.Elapsed.Minutes + ":" + stopwatch.Elapsed.Seconds, new Vector2((int)position_minuterieX, (int)position_minuterieY), Color.Black);
                }
            }
            else
            {
                if (stopwatch.Elapsed.Seconds <= 9)
                {
                    spriteBatch.DrawString(hudFontContenu, "0" + stopwatch.Elapsed.Minutes + ":" + "0" + stopwatch.Elapsed.Seconds, new Vector2((int)position_minuterieX, (int)position_minuterieY), Color.Black);

                }
                else
                {
                    spriteBatch.DrawString(hudFontContenu, "0" + stopwatch.Elapsed.Minutes + ":" + stopwatch.Elapsed.Seconds, new Vector2((int)position_minuterieX, (int)position_minuterieY), Color.Black);
                }
            }
            // The hint is drawn into a fixed 215 by 144 rectangle at (76, 450), whatever the
            // viewport size.
            spriteBatch.Draw(hint, new Rectangle(76, 450, 215, 144), Color.White);

            // Draw du nom des pistes audio
            string piste = "";
            // Maps musiquePlaying to the title on the sliding label; any value other than 1 to 5
            // shows the sixth title.
            if (musiquePlaying == 1)
            {
                piste = "Zen Garden";
            }
            else if (musiquePlaying == 2)
            {
                piste = "It's Worth Trying";
            }
            else if (musiquePlaying == 3)
            {
                piste = "Virtual Reality";
            }
            else if (musiquePlaying == 4)
            {
                piste = "Eclipse";
            }
            else if (musiquePlaying == 5)
            {
                piste = "A Cyberpunk Future";
            }
            else
            {
                piste = "Ascension";
            }
            // Drawn at xBoiteChanson every frame; at its resting x of -600 it sits far left of the
            // screen, so it shows only while Update slides it.
            spriteBatch.DrawString(hudFontContenu, piste, new Vector2(xBoiteChanson, 70), Color.White);
            spriteBatch.End();

            // Du rendu sur toute la fenêtre
            if (TransitionPosition > 0 || pauseAlpha > 0)
            {
                // Blends transition and pause darkening: a Lerp from 1 - TransitionAlpha toward 1
                // by half of pauseAlpha. With 1 - TransitionAlpha at 0 and pauseAlpha at 1 this
                // gives Lerp(0, 1, 0.5) = 0.5, so a pause darkens the screen at most halfway.
                float alpha = MathHelper.Lerp(1f - TransitionAlpha, 1f, pauseAlpha / 2);

                ScreenManager.FadeBackBufferToBlack(alpha);
            }
        }

        #endregion


        #region Business Logic
        /// <summary>
        /// Fonction qui vérifier si le puzzle est complété et qui sauvegarde les changements
        /// dans la sauvegarde du jeu.
        /// </summary>
        private void verificationPuzzleCompleted()
        {
            // Called after drops, pick-ups and cursor rotations. On a match the timer stops, the
            // completion box opens over this screen, the puzzle is marked complete, and its save
            // entry is set; Id is 1-based, so puzzle 1 writes ListBool[0].
            if (isPuzzleCompleted())
            {
                stopwatch.Stop();
                PuzzleCompleteBoxScreen puzzleCompleteScreen = new PuzzleCompleteBoxScreen("");
                ScreenManager.AddScreen(puzzleCompleteScreen, ControllingPlayer);

                // Valider le puzzle et l'enregistrer dans les sauvegardes
                puzzle.IsCompleted = true;
                // The current save is loaded first and only this puzzle's entry changes, so the
                // other puzzles' results are written back as they were read.
                SaveGame savegame = LoadGameX360(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One));
                savegame.ListBool[puzzle.Id - 1] = true;
                saveGameX360(savegame);
            }
        }

        /// <summary>
        /// Check si le puzzle est complété
        /// </summary>
        private bool isPuzzleCompleted()
        {
            // Builds one string from each piece's NumeroVerification in list order, which is board
            // order, so codes a, b and c at indices 0, 1 and 2 give abc. The string Equals is
            // ordinal and case-sensitive, so any difference in length or in any character fails
            // the match.
            string numero = "";
            for (int i = 0; i <= listePieceTableau.PieceList.Count - 1; i++)
            {
                numero += listePieceTableau.PieceList[i].NumeroVerification;
            }
            if (numero.Equals(numeroVerification))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Joue la prochaine piste audio
        /// </summary>
        private void PlayNextTrack()
        {
            // musicChanged starts the label animation and counter restarts its 500-update hold.
            // The number wraps from 6 to 1, so 6 becomes 7 and then 1, and the switch starts that
            // song.
            musicChanged = true;
            counter = 0;
            musiquePlaying++;
            if (musiquePlaying > 6)
            {
                musiquePlaying = 1;
            }

            switch (musiquePlaying)
            {
                case 1:
                    MediaPlayer.Play(musique1);
                    break;
                case 2:
                    MediaPlayer.Play(musique2);
                    break;
                case 3:
                    MediaPlayer.Play(musique3);
                    break;
                case 4:
                    MediaPlayer.Play(musique4);
                    break;
                case 5:
                    MediaPlayer.Play(musique5);
                    break;
                case 6:
                    MediaPlayer.Play(musique6);
                    break;
            }
        }

        /// <summary>
        /// Joue la piste audio précédente
        /// </summary>
        private void PlayPreviousTrack()
        {
            // Same as PlayNextTrack going backwards: 1 becomes 0 and wraps to 6.
            musicChanged = true;
            counter = 0;
            musiquePlaying = musiquePlaying - 1;
            if (musiquePlaying == 0)
            {
                musiquePlaying = 6;
            }

            switch (musiquePlaying)
            {
                case 1:
                    MediaPlayer.Play(musique1);
                    break;
                case 2:
                    MediaPlayer.Play(musique2);
                    break;
                case 3:
                    MediaPlayer.Play(musique3);
                    break;
                case 4:
                    MediaPlayer.Play(musique4);
                    break;
                case 5:
                    MediaPlayer.Play(musique5);
                    break;
                case 6:
                    MediaPlayer.Play(musique6);
                    break;
            }
        }

        /// <summary>
        /// Charge la sauvegarde du jeu du joueur de la console
        /// </summary>
        private SaveGame LoadGameX360(PlayerIndex playerIndex)
        {
            // Cette instance de la sauvegarde du jeu
            SaveGame mySavedGame = new SaveGame();

            // Vérifier s'il existe une sauvegarde
            if (Global.SaveDevice.FileExists(Global.containerName, Global.fileName_options))
            {
                // On va lire le fichier
                Global.SaveDevice.Load(Global.containerName, Global.fileName_options, (stream) =>
                {
                    // When no save file exists, the SaveGame is returned as its constructor built
                    // it. Otherwise only the first line is read and handed to setSaveGame,
                    // matching the single line that saveGameX360 writes.
                    using (StreamReader sr = new StreamReader(stream))
                    {
                        string saveGame = sr.ReadLine();
                        mySavedGame.setSaveGame(saveGame);
                    }
                });
            }

            // Repondre l'information sur la sauvegarde du jeu
            return mySavedGame;
        }

        /// <summary>
        /// Sauvegarde la sauvegarde du jeu du joueur de la console
        /// </summary>
        public void saveGameX360(SaveGame savegame)
        {
            // The save is turned into text before the write, and the lambda captures that string.
            // When the save device is not ready the method returns without writing, so the
            // completion is not stored.
            string saveGamestring = savegame.toNumbers();

            if (Global.SaveDevice.IsReady)
            {
                // SaveAsync queues the write, so the file may be written after this method
                // returns; disposing the StreamWriter at the end of the using also disposes the
                // stream.
                Global.SaveDevice.SaveAsync(Global.containerName, Global.fileName_options, (stream) =>
                {
                    using (StreamWriter sw = new StreamWriter(stream))
                        sw.WriteLine(saveGamestring);
                });
            }
        }
        #endregion
    }
}
