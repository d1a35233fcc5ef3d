// Stand-in for Microsoft.Xna.Framework.Input.GamePad (the Xbox 360 pad, which these machines may
// lack): a connected pad's real state is passed on from MonoGame; otherwise each index reads as a
// connected, idle pad whose state a test can set. The motor speeds last set are kept for a test to read.
extern alias MonoGame;

using Microsoft.Xna.Framework;

namespace Microsoft.Xna.Framework.Input
{
    public static class GamePad
    {
        static readonly GamePadState[] standIn =
        {
            Idle(), Idle(), Idle(), Idle()
        };
        // The motor speeds last sent to each index, left (large) in X and right (small) in Y.
        static readonly Vector2[] vibration = new Vector2[4];

        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            GamePadState real = MonoGame::Microsoft.Xna.Framework.Input.GamePad.GetState(playerIndex);
            if (real.IsConnected)
            {
                return real;
            }
            return standIn[(int)playerIndex];
        }

        public static bool SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
        {
            vibration[(int)playerIndex] = new Vector2(leftMotor, rightMotor);
            return MonoGame::Microsoft.Xna.Framework.Input.GamePad.SetVibration(playerIndex, leftMotor, rightMotor);
        }

        internal static void SetState(PlayerIndex playerIndex, GamePadState state)
        {
            standIn[(int)playerIndex] = state;
        }

        internal static Vector2 Vibration(PlayerIndex playerIndex)
        {
            return vibration[(int)playerIndex];
        }

        static GamePadState Idle()
        {
            return new GamePadState(new GamePadThumbSticks(), new GamePadTriggers(), new GamePadButtons(), new GamePadDPad());
        }
    }
}
