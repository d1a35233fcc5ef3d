extern alias GameAssembly;
using System;
using System.IO;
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
        public readonly Game1 Game;
        public readonly string SaveDir;

        public GameDriver(string saveDir = null)
        {
            SaveDir = saveDir ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("GAME_SAVE_DIR", SaveDir);
            Release();
            Game = new Game1();
            Frames(2);
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Game.RunOneFrame();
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
                Game.RunOneFrame();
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
        }
    }
}
