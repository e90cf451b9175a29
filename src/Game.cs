#region Using Statements
using System;
using System.IO;
using Cubicule.Managers;
using Cubicule.Screens;
using EasyStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
#endregion

namespace Cubicule
{
    /// <summary>
    /// The game: a 1280×720 window, the screen manager and the first screens, the title
    /// background with the main menu on top, to the menu music.
    /// </summary>
    public class Game : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;

        public Game()
        {
            graphics = new GraphicsDeviceManager(this);
            // The board, the HUD and the moving figures are laid out for this size.
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;

            Content.RootDirectory = "Content";

            Global.SaveDevice = new SaveDevice(Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PuzzleGame"));

            ScreenManager screenManager = new ScreenManager(this);
            Components.Add(screenManager);

            screenManager.AddScreen(new BackgroundScreenBuyGame("Menus/TitleScreen"), null);
            screenManager.AddScreen(new MainMenuScreen(), null);
        }

        protected override void LoadContent()
        {
            MediaPlayer.IsRepeating = true;
            MediaPlayer.Play(Content.Load<Song>("Music/MenuMusic"));
        }
    }
}
