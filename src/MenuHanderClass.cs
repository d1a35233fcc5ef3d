/*
 * Keeps a vertical list of named buttons with one selected index, moves the selection from the
 * arrow keys, left thumbstick or D-pad, and draws every button with the selection fully opaque.
 * Callers fill it with Clear_Buttons and Add_Button, call Update once per frame with this and last
 * frame's keyboard state, and read Current_Option to act on the choice. MoveLeft only sets a
 * request that Update clears each time, so it must be repeated every frame to keep the menu
 * sliding left; otherwise the menu eases back to where it started.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Microsoft.Xna.Framework.Input;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    public class MenuHanderClass
    {


        public int Current_Option;
        public int Number_Of_Options;
        Texture2D ButtonTexture;
        List<string> Button_Texts = new List<string>();
        Game1 Parent;
        public Vector2 DrawPos;
        int ButtonSpacing;
        private Vector2 _Defaut_Draw_Pos;
        public MenuHanderClass(Game1 theparent, Vector2 drawpos)
        {
            Parent = theparent;
            ButtonTexture=Parent.Content.Load<Texture2D>("imgs\\gui\\buttonup");
            // Each button sits one texture height plus 10 pixels below the one above.
            ButtonSpacing = ButtonTexture.Height + 10;
            DrawPos = drawpos;
            _Defaut_Draw_Pos = drawpos;
        }
        public void Clear_Buttons()
        {
            Number_Of_Options = 0;
            Current_Option = 0;
            Button_Texts.Clear();
        }
        public void Add_Button(string button_name)
        {
            Button_Texts.Add(button_name);
            Number_Of_Options++;
            
        }
        void MoveUp()
        {
            // At the top the index stays put and the error sound plays instead.
            if (Current_Option > 0)
            {
                Parent.Soundsystem.EffectSystem.Ui_Move.Play();
                Current_Option--;
                // A successful move zeroes the parent's Game_Time_Trial_Mode_Timer; a blocked move
                // leaves it alone.
                Parent.Game_Time_Trial_Mode_Timer = TimeSpan.Zero;
            }
            else
            {
                Parent.Soundsystem.EffectSystem.Ui_Error.Play();
            }
        }
        void MoveDown()
        {
            // The limit is Number_Of_Options - 1; with no buttons that is -1, so down only plays
            // the error sound.
            if (Current_Option < Number_Of_Options-1)
            {
                Parent.Soundsystem.EffectSystem.Ui_Move.Play();
                Current_Option++;
                Parent.Game_Time_Trial_Mode_Timer = TimeSpan.Zero;
            }
            else
            {
                Parent.Soundsystem.EffectSystem.Ui_Error.Play();
            }
        }
        int NumberOfOptionsToDraw = 5;
        public void MoveLeft()
        {
            _Move_Buttons_Left = true;
        }
        public void Update(KeyboardState kb, KeyboardState lastkb)
        {

            if (_Move_Buttons_Left == true)
            {
                // Slides 5 pixels per update until X is 100 or less; from a start X of 400 that
                // takes 60 updates, and easing back takes as many.
                if (DrawPos.X > 100)
                {
                    DrawPos.X -= 5;
                }
            }
            else
            {
                if (DrawPos.X < _Defaut_Draw_Pos.X)
                {
                    DrawPos.X += 5;
                }
            }
            // Each input counts only on the update it goes from up to down, so holding a key or
            // stick moves the selection one step.
            if (kb.IsKeyDown(Keys.Up) && lastkb.IsKeyUp(Keys.Up) ||
                Parent.Pad1.IsButtonDown(Buttons.LeftThumbstickUp) && Parent.LastPad1.IsButtonUp(Buttons.LeftThumbstickUp) ||
                Parent.Pad1.DPad.Up == ButtonState.Pressed && Parent.LastPad1.DPad.Up == ButtonState.Released)
            {
                MoveUp();
            }
            if (kb.IsKeyDown(Keys.Down) && lastkb.IsKeyUp(Keys.Down) ||
                Parent.Pad1.IsButtonDown(Buttons.LeftThumbstickDown) && Parent.LastPad1.IsButtonUp(Buttons.LeftThumbstickDown) ||
                Parent.Pad1.DPad.Down == ButtonState.Pressed && Parent.LastPad1.DPad.Down == ButtonState.Released)
            {
                MoveDown();
            }
            // Clears the request, so MoveLeft must be called again before the next Update for the
            // slide to continue.
            _Move_Buttons_Left = false;
        }
        Color drawcol;
        bool _Move_Buttons_Left;
        public void Draw(ref SpriteBatch sb)
        {
            int PrintNumber=0, PrintEndPoint=NumberOfOptionsToDraw;
            if (Current_Option < NumberOfOptionsToDraw)
            {
                PrintNumber = Current_Option;
            }
            if (PrintNumber < 0)
            {
                PrintNumber = 0;
            }
            PrintEndPoint = Current_Option + NumberOfOptionsToDraw;
            if (PrintEndPoint > Number_Of_Options)
            {
                PrintEndPoint = Number_Of_Options;
            }
            if (MathHelper.Distance(PrintNumber, PrintEndPoint) < NumberOfOptionsToDraw)
            {
                PrintNumber = PrintEndPoint - NumberOfOptionsToDraw;
            }
            if (Current_Option >= NumberOfOptionsToDraw)
            {
                PrintNumber = PrintEndPoint - NumberOfOptionsToDraw;
            }
            // Every option is drawn, the one at index x ButtonSpacing*x below DrawPos with its
            // label 50 right and 10 down.
            for (int x = 0; x < Number_Of_Options; x++)
            {

                if (x < Button_Texts.Count)
                {
                    // The selected button draws at alpha 255 and the rest at 128, so only the
                    // selection looks solid.
                    if (x == Current_Option)
                    {
                        drawcol = new Color(255, 255, 255, 255);
                    }
                    else
                    {
                        drawcol = new Color(255, 255, 255, 128);
                    }
                    sb.Draw(ButtonTexture, DrawPos + new Vector2(0, ButtonSpacing*x), drawcol);
                    sb.DrawString(Parent.FontPack.DebugFontLarge, Button_Texts[x],
                        DrawPos + new Vector2(50, 10 + ButtonSpacing*x), drawcol);
               }
            }
                
        }
    }
}
