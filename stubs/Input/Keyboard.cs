// Stand-in for Microsoft.Xna.Framework.Input.Keyboard: MonoGame's keyboard, except that the keys
// typed into the Guide's keyboard prompt (stubs/GamerServices) do not reach the game, as on the
// Xbox, where the Guide took them: while it is open, and until the keys held then are let go.
extern alias MonoGame;

using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Input
{
    public static class Keyboard
    {
        static bool heldForGuide;

        public static KeyboardState GetState()
        {
            KeyboardState real = MonoGame::Microsoft.Xna.Framework.Input.Keyboard.GetState();
            heldForGuide = Guide.IsVisible || (heldForGuide && real.GetPressedKeyCount() > 0);
            return heldForGuide ? new KeyboardState() : real;
        }
    }
}
