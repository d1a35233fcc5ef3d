/*
 * Tracks the system mouse once per frame for the game's cursor. update saves the previous button
 * and wheel states, reads the new ones, turns wheel movement into one-update flags, works out the
 * cursor's world position from the camera offset, and scrolls the camera when the cursor is within
 * 10 pixels of a viewport edge. Clicked_Left and Click_Right compare current and previous button
 * states, so a press is reported only on the first update that sees it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    public class GameMouse
    {
        public Texture2D cursoricon;
        public Vector2 pos;
        public ButtonState Lbutton = ButtonState.Released;
        public ButtonState Rbutton = ButtonState.Released;
        public ButtonState MButton = ButtonState.Released;
        public ButtonState lastLbutton = ButtonState.Released;
        public ButtonState lastRbutton = ButtonState.Released;
        public ButtonState lastMButton = ButtonState.Released;
        public bool SWheelUp = false;
        public bool SWheelDown = false;
        MouseState mouse = new MouseState();
        public Vector2 RealGamePos;
        int SWheelState = 0, LastSWheelState = 0;
        Game1 Parent;
        float HeldDownTime = 0f;
        float wheelstate = 0f;
        public GameMouse(Game1 theparent)
        {
            Parent = theparent;
            cursoricon = Parent.Content.Load<Texture2D>("imgs\\gui\\mouseicon");
            // Starts the cursor mid-viewport, e.g. (400, 300) for an 800x600 viewport, until
            // update reads the real mouse.
            pos = new Vector2(Parent.ViewPort.Width / 2, Parent.ViewPort.Height / 2);
        }
        public void update(ref CameraClass Cam)
        {
            // Must run before the new state is read, so the last* fields hold the previous
            // update's values that the click checks compare against.
            GetLastState();
            mouse = Mouse.GetState();
            pos = new Vector2(mouse.X, mouse.Y);
            Lbutton = mouse.LeftButton;
            Rbutton = mouse.RightButton;
            MButton = mouse.MiddleButton;
            SWheelState = mouse.ScrollWheelValue;
            // Cleared first so a wheel notch shows for exactly one update; an unchanged value
            // leaves both false.
            SWheelUp = false; SWheelDown = false;
            if (SWheelState > LastSWheelState)
            {
                SWheelUp = true;
                SWheelDown = false;
            }
            else if (SWheelState < LastSWheelState)
            {
                SWheelDown = true;
                SWheelUp = false;
            }
            LastSWheelState = SWheelState;
            // Taken before the edge scroll below, so it uses the camera position from before this
            // update's shift.
            RealGamePos = pos + Parent.camera.pos;
            // Edges are tested on the unshifted position, so the gamepad nudges to pos cannot
            // change which edges fire.
            Vector2 startpos = pos;
            if (startpos.X < Parent.ViewPort.X + 10)
            {
                // With a gamepad connected the cursor is also pushed 10 pixels back inward; the
                // camera moves 10 pixels either way.
                if (Parent.Pad1.IsConnected)
                    pos.X += 10;
                Parent.camera.pos.X -= 10; 
            }
            if (startpos.X > Parent.ViewPort.Width - 10)
            { 
                if(Parent.Pad1.IsConnected)
                    pos.X -= 10;
                Parent.camera.pos.X += 10; 
            }
            if (startpos.Y < Parent.ViewPort.Y + 10)
            { if (Parent.Pad1.IsConnected) pos.Y += 10;
            Parent.camera.pos.Y -= 10; }
            if (startpos.Y > Parent.ViewPort.Height - 10)
            {
                if (Parent.Pad1.IsConnected)
                    pos.Y -= 10;
                Parent.camera.pos.Y += 10;
            }
        }
        public void GetLastState()
        {
            LastSWheelState = SWheelState;
            lastLbutton = Lbutton;
            lastRbutton = Rbutton;
            lastMButton = MButton;
        }
        public void Draw(ref SpriteBatch sb)
        {
            sb.Draw(cursoricon, pos - new Vector2(cursoricon.Width / 2, cursoricon.Height / 2), Color.White);
        }
        public bool Clicked_Left()
        {
            if (Lbutton == ButtonState.Pressed && lastLbutton == ButtonState.Released)
            {
                return true;
            }
            return false;
        }
        public bool Click_Right()
        {
            if (Rbutton == ButtonState.Pressed && lastRbutton == ButtonState.Released)
            {
                return true;
            }
            return false;
        }
    }
}
