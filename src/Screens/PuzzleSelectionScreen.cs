/*
 * Builds the puzzle menu for one difficulty from the player-one save, then starts the chosen
 * puzzle behind a loading screen. The constructor reads the save through LoadGameX360, wraps it in
 * a ListePuzzle, and adds one MenuEntry per puzzle of that difficulty, tagged with its completion
 * flag and a number taken from its list position. Selecting an entry hands that number back to
 * listePuzzle to fetch the puzzle for GameplayScreen. In trial mode the list is cut to two Easy,
 * two Medium or one Hard entry, and cancelling rebuilds the title, main and difficulty menus.
 */
#region Using Statements
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using EasyStorage;
using Microsoft.Xna.Framework.Media;
using Cubicule.Managers;
#endregion

namespace Cubicule.Screens
{
    /// <summary>
    /// Menu listing the puzzles of the chosen difficulty.
    /// </summary>
    class PuzzleSelectionScreen : MenuScreen
    {
        #region Fields

        /// <summary>
        /// Kept after construction so the selection handler can turn an entry's number back into a
        /// puzzle.
        /// </summary>
        private ListePuzzle listePuzzle;
        /// <summary>
        /// Only holds the entry being built; each added entry keeps its own Selected handler.
        /// </summary>
        private MenuEntry puzzleMenuEntry;
        private string difficulty;

        #endregion

        #region Initialization


        /// <summary>
        /// Crée un objet de type PuzzleSelectionScreen.
        /// </summary>
        /// <param name="difficulty">La difficulté des puzzles affichés.</param>
        public PuzzleSelectionScreen(string difficulty)
            : base("")
        {
            // Compared with Equals against each puzzle's Difficulty, so spelling and case must
            // match exactly; in trial mode any value other than "Easy", "Medium" or "Hard" lists
            // nothing.
            this.difficulty = difficulty;
            // Create our menu entries.
            // The save of the player mapped to logical gamer one decides the completion marks.
            // With no save file the list is built from a blank SaveGame.
            SaveGame saveGame = LoadGameX360(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One));  // Joueur 1, pris dans le fichier de sauvegarde
            listePuzzle = new ListePuzzle(saveGame);

            int i;

            // entriesShown <= 1 admits counts 0 and 1, so two entries; == 0 admits one. Example:
            // Easy puzzles at list indexes 2, 5 and 9 give entries numbered 3 and 6 only.
            if (Guide.IsTrialMode)
            {
                i = 0;
                int entriesShown = 0;
                // Same as i < Count, so an empty list adds no entries.
                while (listePuzzle.PuzzleList.Count - 1 >= i)
                {

                    if (listePuzzle.PuzzleList[i].Difficulty.Equals(difficulty))
                    {
                        if (difficulty == "Easy" && entriesShown <= 1)
                        {
                            // The number stored is list index plus one, so index 0 becomes 1; the
                            // handler passes it unchanged to listePuzzle.getPuzzle.
                            puzzleMenuEntry = new MenuEntry(listePuzzle.PuzzleList[i].Id.ToString(), listePuzzle.PuzzleList[i].IsCompleted, i + 1);
                            puzzleMenuEntry.Selected += new EventHandler<PlayerIndexEventArgs>(PuzzleSelectionMenuEntrySelected);
                            this.MenuEntries.Add(puzzleMenuEntry);
                            entriesShown++;
                        }

                        else if (difficulty == "Medium" && entriesShown <= 1)
                        {
                            puzzleMenuEntry = new MenuEntry(listePuzzle.PuzzleList[i].Id.ToString(), listePuzzle.PuzzleList[i].IsCompleted, i + 1);
                            puzzleMenuEntry.Selected += new EventHandler<PlayerIndexEventArgs>(PuzzleSelectionMenuEntrySelected);
                            this.MenuEntries.Add(puzzleMenuEntry);
                            entriesShown++;
                        }

                        else if (difficulty == "Hard" && entriesShown == 0)
                        {
                            puzzleMenuEntry = new MenuEntry(listePuzzle.PuzzleList[i].Id.ToString(), listePuzzle.PuzzleList[i].IsCompleted, i + 1);
                            puzzleMenuEntry.Selected += new EventHandler<PlayerIndexEventArgs>(PuzzleSelectionMenuEntrySelected);
                            this.MenuEntries.Add(puzzleMenuEntry);
                            entriesShown++;
                        }

                    }
                    i++;
                }
            }
            else
            {
                // Full version: every matching puzzle is listed, in list order.
                i = 0;
                while (listePuzzle.PuzzleList.Count - 1 >= i)
                {

                    if (listePuzzle.PuzzleList[i].Difficulty.Equals(difficulty))
                    {
                        puzzleMenuEntry = new MenuEntry(listePuzzle.PuzzleList[i].Id.ToString(), listePuzzle.PuzzleList[i].IsCompleted, i + 1);
                        puzzleMenuEntry.Selected += new EventHandler<PlayerIndexEventArgs>(PuzzleSelectionMenuEntrySelected);
                        this.MenuEntries.Add(puzzleMenuEntry);
                    }
                    i++;
                }
            }
        }

        #endregion

        #region Handle Input


        /// <summary>
        /// Event handler for when a puzzle menu entry is selected.
        /// </summary>
        void PuzzleSelectionMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // The indexer gives null when no gamer is signed in at that index, which sends control
            // to the else branch.
            SignedInGamer signedInGamer = Gamer.SignedInGamers[LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One)];
            if (signedInGamer != null)
            {

                MediaPlayer.Stop();
                MenuEntry current_menu_entry = (MenuEntry)sender;
                int idPuzzleEntry = current_menu_entry.getMenuEntryId();
                // Passing true makes the loading screen draw its start message while the gameplay
                // screen loads; Load first tells every current screen to exit.
                LoadingScreen.Load(ScreenManager, true, e.PlayerIndex, new GameplayScreen(listePuzzle.getPuzzle(idPuzzleEntry)));
            }
            else
            {
                // Screens are removed at once, with no exit transition, before the title and main
                // menu are added again.
                foreach (GameScreen screen in ScreenManager.GetScreens())
                    ScreenManager.RemoveScreen(screen);
                ScreenManager.AddScreen(new BackgroundScreenBuyGame("Menus/TitleScreen"), LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One));
                ScreenManager.AddScreen(new MainMenuScreen(), LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One));
            }
        }
        
        /// <summary>
        /// Goes back to the difficulty menu, over the title background and the main menu.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            // False because the menus load quickly, so no loading message is drawn.
            LoadingScreen.Load(ScreenManager, false, playerIndex,
                               new BackgroundScreenBuyGame("Menus/TitleScreen"),
                               new MainMenuScreen(),
                               new DifficultySelectionScreen());
        }

        /// <summary>
        /// Only the first line of the options file is read and handed to setSaveGame; without the
        /// file, the blank SaveGame is returned.
        /// </summary>
        private SaveGame LoadGameX360(PlayerIndex playerIndex)
        {
            SaveGame mySavedGame = new SaveGame();
            if (Global.SaveDevice.FileExists(Global.containerName, Global.fileName_options))
            {
                // The callback gets the file stream and fills mySavedGame, which the lambda
                // captures.
                Global.SaveDevice.Load(Global.containerName, Global.fileName_options,
                    stream =>
                    {
                        using (StreamReader reader = new StreamReader(stream))
                        {
                            string line = reader.ReadLine();
                            mySavedGame.setSaveGame(line);
                        }
                    }
                );
            }
            return mySavedGame;
        }

        #endregion
    }
}
