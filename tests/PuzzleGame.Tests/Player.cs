using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Cubicule.Managers;
using Cubicule.Screens;
using EasyStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Cubicule.Tests
{
    /// <summary>
    /// Plays the real game as a player would: the game runs on one thread, always the same, and
    /// hands each frame to the test, which presses the buttons of SDL's virtual pad and the keys of
    /// the keyboard in between.
    /// </summary>
    sealed class Player : DrawableGameComponent
    {
        const string Sdl = "libSDL2-2.0.so.0";
        [DllImport(Sdl)] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport(Sdl)] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);
        [DllImport(Sdl)] static extern int SDL_JoystickDetachVirtual(int deviceIndex);
        [DllImport(Sdl)] static extern int SDL_PushEvent(byte[] sdlEvent);

        static readonly Dictionary<Buttons, int> padButtons = new Dictionary<Buttons, int>
        {
            { Buttons.A, 0 }, { Buttons.B, 1 }, { Buttons.X, 2 }, { Buttons.Y, 3 }, { Buttons.Back, 4 },
            { Buttons.Start, 6 }, { Buttons.LeftStick, 7 }, { Buttons.LeftShoulder, 9 },
            { Buttons.RightShoulder, 10 }, { Buttons.DPadUp, 11 }, { Buttons.DPadDown, 12 },
            { Buttons.DPadLeft, 13 }, { Buttons.DPadRight, 14 },
        };

        static readonly Dictionary<Keys, int[]> sdlKeys = new Dictionary<Keys, int[]>
        {
            // The SDL scancode and key code of each key.
            { Keys.Enter, new[] { 40, 13 } }, { Keys.Escape, new[] { 41, 27 } },
            { Keys.Down, new[] { 81, 0x40000051 } }, { Keys.Up, new[] { 82, 0x40000052 } },
        };

        static readonly BlockingCollection<Action> gameThreadWork = new BlockingCollection<Action>();

        // The games that have ended stay referenced: their window and graphics device must not be
        // finalized behind the next game's back.
        static readonly List<Game> endedGames = new List<Game>();

        static Player()
        {
            new Thread(() =>
            {
                foreach (Action work in gameThreadWork.GetConsumingEnumerable())
                    work();
            }) { IsBackground = true }.Start();
        }

        readonly SemaphoreSlim toGame = new SemaphoreSlim(0);
        readonly SemaphoreSlim toTest = new SemaphoreSlim(0);
        volatile bool scriptDone;
        Exception failure;
        int padIndex = -1;
        IntPtr pad;
        Action onGameThread;
        bool captureWanted;
        Color[] capture;

        Player(Game game) : base(game)
        {
            DrawOrder = int.MaxValue;
        }

        public bool Exited { get; private set; }

        public ScreenManager Screens
        {
            get { return Game.Components.OfType<ScreenManager>().Single(); }
        }

        public GameScreen Top
        {
            get { return Screens.GetScreens().Last(); }
        }

        /// <summary>
        /// A new folder for the saves of one test.
        /// </summary>
        public static string NewSaveFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "puzzle-tests", Guid.NewGuid().ToString())).FullName;
        }

        /// <summary>
        /// Starts the game, saving in the given folder, runs the script against it, then ends it.
        /// </summary>
        public static void Play(Action<Player> script, string saveFolder = null)
        {
            Player player = null;
            ManualResetEventSlim ended = new ManualResetEventSlim();
            gameThreadWork.Add(() =>
            {
                try
                {
                    Game game = new Game();
                    Global.SaveDevice = new SaveDevice(saveFolder ?? NewSaveFolder());
                    // One update, then one draw, a frame at a time, as on a machine that keeps up.
                    game.IsFixedTimeStep = false;
                    player = new Player(game);
                    game.Components.Add(player);
                    endedGames.Add(game);
                    game.Run();
                }
                catch (Exception e)
                {
                    player.failure = e;
                }
                finally
                {
                    if (player.padIndex >= 0)
                        SDL_JoystickDetachVirtual(player.padIndex);
                    player.Exited = true;
                    player.toTest.Release();
                    ended.Set();
                }
            });

            Assert.True(SpinWait.SpinUntil(() => player != null, 60000));
            try
            {
                player.Wait();
                // The pad shows as connected from the frame after it is attached.
                player.Frames(2);
                script(player);
            }
            finally
            {
                player.scriptDone = true;
                player.Game.Exit();
                player.toGame.Release();
                ended.Wait(60000);
            }
            if (player.failure != null)
                throw new Exception("The game failed.", player.failure);
        }

        public override void Update(GameTime gameTime)
        {
            if (padIndex == -1)
            {
                padIndex = SDL_JoystickAttachVirtual(1, 6, 15, 0);
                pad = SDL_JoystickOpen(padIndex);
            }
            if (!scriptDone)
            {
                toTest.Release();
                toGame.Wait();
                onGameThread?.Invoke();
                onGameThread = null;
            }
        }

        public override void Draw(GameTime gameTime)
        {
            if (captureWanted)
            {
                capture = new Color[GraphicsDevice.PresentationParameters.BackBufferWidth * GraphicsDevice.PresentationParameters.BackBufferHeight];
                GraphicsDevice.GetBackBufferData(capture);
                captureWanted = false;
            }
        }

        void Wait()
        {
            if (!toTest.Wait(TimeSpan.FromSeconds(60)))
                throw new TimeoutException("The game gave no frame in 60 seconds.");
            if (failure != null)
                throw new Exception("The game failed.", failure);
        }

        /// <summary>
        /// Lets the game draw this frame and update the next one.
        /// </summary>
        public void Frames(int count = 1)
        {
            for (int i = 0; i < count; i++)
            {
                Assert.False(Exited, "The game has ended.");
                toGame.Release();
                Wait();
            }
        }

        public void WaitUntil(Func<bool> condition, int maxFrames = 1000)
        {
            for (int i = 0; !condition(); i++)
            {
                Assert.True(i < maxFrames, "What the test waited for did not come.");
                Frames();
            }
        }

        /// <summary>
        /// Waits until the top screen is of the given type and fully on.
        /// </summary>
        public T WaitForTop<T>() where T : GameScreen
        {
            WaitUntil(() => Top is T && Top.ScreenState == ScreenState.Active);
            return (T)Top;
        }

        /// <summary>
        /// Holds the button down for a frame, then lets it go for a frame.
        /// </summary>
        public void Press(Buttons button)
        {
            SetButton(button, true);
            Frames();
            SetButton(button, false);
            Frames();
        }

        void SetButton(Buttons button, bool down)
        {
            if (button == Buttons.LeftTrigger || button == Buttons.RightTrigger)
                SDL_JoystickSetVirtualAxis(pad, button == Buttons.LeftTrigger ? 4 : 5, down ? short.MaxValue : short.MinValue);
            else
                SDL_JoystickSetVirtualButton(pad, padButtons[button], (byte)(down ? 1 : 0));
        }

        public void Press(Keys key)
        {
            PushKey(key, true);
            Frames();
            PushKey(key, false);
            Frames();
        }

        void PushKey(Keys key, bool down)
        {
            // An SDL_KeyboardEvent: type, timestamp, window, state, repeat, then the scancode and
            // the key code of its keysym.
            byte[] sdlEvent = new byte[56];
            BitConverter.GetBytes(down ? 0x300 : 0x301).CopyTo(sdlEvent, 0);
            sdlEvent[12] = (byte)(down ? 1 : 0);
            BitConverter.GetBytes(sdlKeys[key][0]).CopyTo(sdlEvent, 16);
            BitConverter.GetBytes(sdlKeys[key][1]).CopyTo(sdlEvent, 20);
            SDL_PushEvent(sdlEvent);
        }

        /// <summary>
        /// Unplugs the virtual pad.
        /// </summary>
        public void Unplug()
        {
            SDL_JoystickDetachVirtual(padIndex);
            padIndex = -2;
        }

        /// <summary>
        /// The picture of the next frame, row by row.
        /// </summary>
        public Color[] Capture()
        {
            captureWanted = true;
            Frames();
            return capture;
        }

        /// <summary>
        /// Runs the action in this frame on the game's thread, where graphics resources are made.
        /// </summary>
        public void OnGameThread(Action action)
        {
            onGameThread = action;
            Frames();
        }

        /// <summary>
        /// Starts the puzzle as the puzzle list does, and waits until it is played.
        /// </summary>
        public GameplayScreen StartPuzzle(Puzzle puzzle)
        {
            OnGameThread(() => LoadingScreen.Load(Screens, true, PlayerIndex.One, new GameplayScreen(puzzle)));
            return WaitForTop<GameplayScreen>();
        }
    }
}
