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
        static readonly MethodInfo setKeys = typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static);
        static readonly FieldInfo windowMouse = typeof(GameWindow).GetField("MouseState", BindingFlags.NonPublic | BindingFlags.Instance);

        public readonly Game1 Game;
        public readonly string SaveDir;

        public GameDriver(string saveDir = null)
        {
            SaveDir = saveDir ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("GAME_SAVE_DIR", SaveDir);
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
                // The game skips its logic for a frame while its physics thread is still on the
                // last frame's pass (_Can_Load), which a busy machine makes common; the pass may
                // wait on work it queued for this thread.
                System.Threading.SpinWait.SpinUntil(() => runQueued.Invoke(null, null) == null && !Game._Can_Load, 1000);
                Game.RunOneFrame();
                runQueued.Invoke(null, null);
            }
        }

        /// <summary>Steps frames until the condition holds, failing after the limit.</summary>
        public void Until(Func<bool> condition, int limit = 600)
        {
            for (int i = 0; i < limit; i++)
            {
                if (condition())
                {
                    return;
                }
                Frames(1);
            }
            throw new TimeoutException("condition not reached in " + limit + " frames");
        }

        public static void Hold(Buttons buttons, Vector2 leftStick = default, float rightTrigger = 0, float leftTrigger = 0)
        {
            Pad.SetState(PlayerIndex.One, new GamePadState(new GamePadThumbSticks(leftStick, Vector2.Zero), new GamePadTriggers(leftTrigger, rightTrigger), new GamePadButtons(buttons), new GamePadDPad(
                (buttons & Buttons.DPadUp) != 0 ? ButtonState.Pressed : ButtonState.Released,
                (buttons & Buttons.DPadDown) != 0 ? ButtonState.Pressed : ButtonState.Released,
                (buttons & Buttons.DPadLeft) != 0 ? ButtonState.Pressed : ButtonState.Released,
                (buttons & Buttons.DPadRight) != 0 ? ButtonState.Pressed : ButtonState.Released)));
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

        /// <summary>The mouse as the game window reports it from now on.</summary>
        public void Mouse(int x, int y, ButtonState left = ButtonState.Released, ButtonState right = ButtonState.Released, int wheel = 0)
        {
            windowMouse.SetValue(Game.Window, new MouseState(x, y, wheel, left, ButtonState.Released, right, ButtonState.Released, ButtonState.Released));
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
