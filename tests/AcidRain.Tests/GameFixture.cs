using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace AcidRain.Tests
{
    /// <summary>
    /// Game tests share one collection: MonoGame allows one Game at a time, so they never run in parallel.
    /// </summary>
    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }

    /// <summary>
    /// Runs the real Engine (under Xvfb, with ALSOFT_DRIVERS=null where there is no sound card), frame by frame.
    /// Saves go to a temporary folder.
    /// </summary>
    public class GameFixture : IDisposable
    {
        public Engine Game { get; private set; }
        public ScreenManager ScreenManager { get; private set; }
        public string SaveFolder { get; private set; }

        public GameFixture()
        {
            SaveFolder = Path.Combine(Path.GetTempPath(), "acidrain-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XNA_STORAGE_ROOT", SaveFolder);
        }

        /// <summary>
        /// Starts the game as Main does, run up to its first screen. OpenAL does not come back after a Game is
        /// disposed, so the one Engine is kept: a later start removes every screen (each unloads) and adds the
        /// first screen again, as the Engine's constructor does.
        /// </summary>
        public void Start()
        {
            Engine.SaveDevice = null;
            if (Game == null)
            {
                Game = new Engine();
                RunFrames(1);
                ScreenManager = Game.Components.OfType<ScreenManager>().Single();
                return;
            }
            foreach (GameScreen screen in Screens)
                ScreenManager.RemoveScreen(screen);
            ScreenManager.AddScreen(new AcidRainTitleScreen(), null);
            RunFrames(1);
        }

        /// <summary>
        /// Starts the game and puts a GameplayScreen for player one in place of the menus, as Play does.
        /// </summary>
        public GameplayScreen StartGameplay()
        {
            Start();
            foreach (GameScreen screen in Screens)
                ScreenManager.RemoveScreen(screen);
            GameplayScreen gameplay = new GameplayScreen();
            ScreenManager.AddScreen(gameplay, PlayerIndex.One);
            RunFrames(1);
            return gameplay;
        }

        public void RunFrames(int count)
        {
            for (int i = 0; i < count; i++)
                Game.RunOneFrame();
        }

        /// <summary>
        /// Runs frames until the condition holds; fails after the limit.
        /// </summary>
        public void RunUntil(Func<bool> condition, int maxFrames = 600)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition())
                    return;
                Game.RunOneFrame();
            }
            Assert.True(condition(), "condition not reached in " + maxFrames + " frames");
        }

        public GameScreen[] Screens
        {
            get { return ScreenManager.GetScreens(); }
        }

        public T Screen<T>() where T : GameScreen
        {
            return Screens.OfType<T>().LastOrDefault();
        }

        /// <summary>
        /// The screen the ScreenManager hands input to: the topmost one that is transitioning on or active.
        /// </summary>
        public GameScreen InputScreen
        {
            get
            {
                return Screens.Reverse().FirstOrDefault(s =>
                    s.ScreenState == ScreenState.TransitionOn || s.ScreenState == ScreenState.Active);
            }
        }

        /// <summary>
        /// An input state in which these keys went down this frame (held by every player's keyboard).
        /// </summary>
        public static InputState KeysPressed(params Keys[] keys)
        {
            InputState input = new InputState();
            for (int i = 0; i < InputState.MaxInputs; i++)
                input.CurrentKeyboardStates[i] = new KeyboardState(keys);
            return input;
        }

        /// <summary>
        /// Presses the keys on the screen that has the input, then runs a frame.
        /// </summary>
        public void Press(params Keys[] keys)
        {
            InputScreen.HandleInput(KeysPressed(keys));
            RunFrames(1);
        }

        /// <summary>
        /// Holds these keys down on the keyboard MonoGame reads (its desktop platform keeps the
        /// keys that are down in one list), and lets go of all others.
        /// </summary>
        public static void Hold(params Keys[] keys)
        {
            FieldInfo field = typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static);
            List<Keys> down = (List<Keys>)field.GetValue(null);
            down.Clear();
            down.AddRange(keys);
        }

        public void Dispose()
        {
            if (Game != null)
                Game.Dispose();
            if (Directory.Exists(SaveFolder))
                Directory.Delete(SaveFolder, true);
        }
    }
}
