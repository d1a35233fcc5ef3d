extern alias GameAssembly;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using The_Gravity_Effect_2_The_Rise_Of_The;
using Pad = GameAssembly::Microsoft.Xna.Framework.Input.GamePad;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Runs the real Game1 frame by frame, with its saves in a fresh folder and input from the
    /// pad stand-in.
    /// </summary>
    public sealed class GameDriver : IDisposable
    {
        // MonoGame's own loop runs the work other threads queue for the UI thread (the physics
        // thread loads levels and makes their textures); RunOneFrame does not, so Frames does.
        static readonly Type threading = typeof(Microsoft.Xna.Framework.Game).Assembly.GetType("Microsoft.Xna.Framework.Threading");
        static readonly MethodInfo runQueued = threading.GetMethod("Run", BindingFlags.NonPublic | BindingFlags.Static);
        static readonly MethodInfo setKeys = typeof(Keys).Assembly.GetType("Microsoft.Xna.Framework.Input.Keyboard").GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static);

        public readonly Game1 Game;
        public readonly string SaveDir;

        public GameDriver(string saveDir = null)
        {
            SaveDir = saveDir ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("GAME_SAVE_DIR", SaveDir);
            // As in a fresh process, nobody is signed in when the game starts.
            Microsoft.Xna.Framework.GamerServices.SignedInGamer.SignOut();
            Release();
            Keys();
            threading.GetField("_mainThreadId", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Environment.CurrentManagedThreadId);
            Game = new Game1();
            Frames(2);
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Game.RunOneFrame();
                // The game's update runs only after its physics thread has ended the last pass;
                // waiting for that keeps each frame's input from being passed over.
                var clock = System.Diagnostics.Stopwatch.StartNew();
                runQueued.Invoke(null, null);
                while (Game._Can_Load && clock.ElapsedMilliseconds < 5000)
                {
                    System.Threading.Thread.Sleep(1);
                    runQueued.Invoke(null, null);
                }
            }
        }

        /// <summary>Steps frames until the condition holds, failing after a minute. The limit is
        /// in time, not frames: the game's physics thread takes its turn between frames.</summary>
        public void Until(Func<bool> condition)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.Elapsed.TotalSeconds > 60)
                {
                    throw new TimeoutException("condition not reached in a minute; " + $"menu {Game.Menus.CurrentMenu} {Game.Menus.Menus.Current_Option} canload {Game._Can_Load} mode {Game.GameMode} menu {Game.InGameMenu} msg {Game.MessageBoxHander.Is_Showing_Msg} tut {Game._Showing_Tutorial_Number} {Game._Showing_Tutorial} req {Game._Thread_Physics_LoadMapRequest} load {Game._Thread_Phyiscs_Prossesing_Load} thread {Game.PhysicsWorkerThread.ThreadState}");
                }
                Frames(1);
            }
        }

        /// <summary>Steps frames until the condition holds, failing after that many frames.</summary>
        public void Until(Func<bool> condition, int frames)
        {
            for (int i = 0; !condition(); i++)
            {
                if (i == frames)
                {
                    throw new TimeoutException("condition not reached in " + frames + " frames");
                }
                Frames(1);
            }
        }

        public static void Hold(Buttons buttons, Vector2 leftStick = default, float rightTrigger = 0, float leftTrigger = 0)
        {
            Pad.SetState(PlayerIndex.One, new GamePadState(new GamePadThumbSticks(leftStick, Vector2.Zero), new GamePadTriggers(leftTrigger, rightTrigger), new GamePadButtons(buttons), new GamePadDPad(
                (buttons & Buttons.DPadUp) != 0 ? ButtonState.Pressed : ButtonState.Released,
                (buttons & Buttons.DPadDown) != 0 ? ButtonState.Pressed : ButtonState.Released,
                (buttons & Buttons.DPadLeft) != 0 ? ButtonState.Pressed : ButtonState.Released,
                (buttons & Buttons.DPadRight) != 0 ? ButtonState.Pressed : ButtonState.Released)));
        }

        /// <summary>From the title screen to the main menu, signed in and with the storage device.</summary>
        public void MainMenu()
        {
            Until(() => Game.Menus.CurrentMenu == "splashscreen");
            TapUntil(Microsoft.Xna.Framework.Input.Keys.Enter, () => Game.Menus.CurrentMenu == "mainmenu");
            // The profile handler reports the sign-in (Game1.OnSignIn, which clears any race or
            // load under way) only after the first second of game time.
            Until(() => Game.Menus.CurrentMenu == "mainmenu" && Game.DeviceHander.GotDevice == 2 && !Game.loadreq && !Microsoft.Xna.Framework.GamerServices.Guide.IsVisible
                && Game.GloableTimeSpan.TotalGameTime.TotalSeconds > 1.5);
        }

        /// <summary>From the main menu through Play, Race and Easy Levels to Stage n, until the race runs.</summary>
        public void RaceEasyStage(int n)
        {
            foreach (string menu in new[] { "play", "timetrial", "timetriallevelselect" })
            {
                TapUntil(Microsoft.Xna.Framework.Input.Keys.Enter, () => Game.Menus.CurrentMenu == menu);
            }
            TapUntil(Microsoft.Xna.Framework.Input.Keys.Down, () => Game.Menus.Menus.Current_Option == n - 1);
            TapUntil(Microsoft.Xna.Framework.Input.Keys.Enter, () => Game.GameMode || Game._Thread_Physics_LoadMapRequest);
            Until(() => Game.GameMode && !Game._Thread_Physics_LoadMapRequest && !Game._Thread_Phyiscs_Prossesing_Load);
        }

        /// <summary>Taps the key until the condition holds, checking before each tap.</summary>
        public void TapUntil(Microsoft.Xna.Framework.Input.Keys key, Func<bool> condition)
        {
            Until(() =>
            {
                if (condition())
                {
                    return true;
                }
                Tap(key);
                return false;
            });
        }

        /// <summary>Steps through the controls tutorial with A until it closes.</summary>
        public void SkipTutorial()
        {
            TapUntil(Microsoft.Xna.Framework.Input.Keys.A, () => !Game._Showing_Tutorial);
        }

        /// <summary>The keys held from now on, as the keyboard reports them to the game.</summary>
        public static void Keys(params Keys[] keys)
        {
            setKeys.Invoke(null, new object[] { new List<Keys>(keys) });
        }

        /// <summary>Taps keys together for one frame, then lets go for one.</summary>
        public void Tap(params Keys[] keys)
        {
            Keys(keys);
            Frames(1);
            Keys();
            Frames(1);
        }

        public static void Release()
        {
            Hold(0);
        }

        /// <summary>Presses and releases, a frame each, as a player taps a button.</summary>
        public void Press(Buttons buttons)
        {
            Hold(buttons);
            Frames(1);
            Release();
            Frames(1);
        }

        // The game is not disposed: MonoGame closes OpenAL for good when a game is disposed, and
        // every test starts a game of its own in this one process.
        public void Dispose()
        {
            Release();
            Keys();
        }
    }
}
