/*
 * Static helpers for per-frame game code: display formatting for a TimeSpan or bool, a
 * frames-per-second counter, and full-screen fade and flash overlays drawn over 1280 by 800 with
 * the shared FadeText texture. The counter, the fade and the flash each keep static state. A
 * trigger sets that state, and a method called once per frame advances it, so calling that method
 * more often speeds it up. A nested button latches an Enter press while its tab id is selected and
 * hands it out once through Clicked.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    public class RsLib
    {
        private static int frames = 0;
        private static string Fps = "";
        public static float FpsIntervel = 1000.0f;
        private static float sec;


        /// <summary>
        /// Seconds are padded to two digits but milliseconds are not: 1 min 5 s 30 ms gives
        /// "1:05:30" and 1 min 15 s 7 ms gives "1:15:7". Hours are dropped because Minutes is only
        /// the 0 to 59 component.
        /// </summary>
        public static string Timespan_To_String(TimeSpan time)
        {

            if (time.Seconds < 10)
            {
                return time.Minutes + ":0" + time.Seconds + ":" + time.Milliseconds;
            }
            else
            {
                return time.Minutes + ":" + time.Seconds + ":" + time.Milliseconds;
            }
        }
        public static string Timespan_To_String(ref TimeSpan time)
        {

            if (time.Seconds < 10)
            {
                return time.Minutes + ":0" + time.Seconds + ":" + time.Milliseconds;
            }
            else
            {
                return time.Minutes + ":" + time.Seconds + ":" + time.Milliseconds;
            }
        }

        public static string Bool_To_YesNo(bool input)
        {
            if (input == true)
            {
                return "Yes";
            }
            else
            {
                return "No";
            }
        }
        public static string Bool_To_YesNo(ref bool input)
        {
            if (input == true)
            {
                return "Yes";
            }
            else
            {
                return "No";
            }
        }
        /// <summary>
        /// Each call counts one frame and adds its elapsed milliseconds. Once the sum passes
        /// FpsIntervel, the interval is subtracted so the remainder carries over, and the count is
        /// scaled to one second. With an interval of 500 ms, 30 counted frames give "Fps: 60". The
        /// string stays empty until the first interval passes.
        /// </summary>
        public static string CalFps(ref GameTime Time)
        {
            frames++;
            sec += (float)Time.ElapsedGameTime.TotalMilliseconds;

            if (sec > FpsIntervel)
            {
                sec -= FpsIntervel;
                Fps = "Fps: " + (frames * (1000.0f / FpsIntervel));
                frames = 0;
            }
            return Fps;
        }


        /// <summary>
        /// Alpha of the fade overlay; DrawFade draws only while it is 1 to 255, so 0 means off.
        /// </summary>
        public static int FadeColor = 0;
        public static Texture2D FadeText;
        private static int Fade = 0;
        public static void FadeToColor()
        {
            FadeColor = 1;
            Fade = 1;
        }
        public static Color ColorFade = Color.Black;
        public static void FadeToColor(Color col)
        {
            FadeColor = 1;
            Fade = 1;
            ColorFade = col;

        }
        /// <summary>
        /// From 254 the alpha drops by 4 per draw (254, 250 and so on down to 2). The next step
        /// gives -2, which clamps to 0, and the overlay stops after 64 draws.
        /// </summary>
        public static void FadeFromColor()
        {
            FadeColor = 254;
            Fade = -1;
        }
        public static void ClearFade()
        {
            FadeColor = 0;
        }
        public static void DrawFade(ref SpriteBatch sb, ref Rectangle view)
        {
            if (FadeColor > 0 && FadeColor <= 255)
            {


                sb.Draw(FadeText, new Rectangle(0, 0, 1280, 800), new Color(ColorFade, (byte)FadeColor));

                // Rising from 1 by 4 reaches 253, then 257 clamps to 255 with Fade set to 0. The
                // overlay then stays fully opaque on every later call until ClearFade or
                // FadeFromColor.
                FadeColor += Fade * 4;

                if (FadeColor <= 0)
                {
                    Fade = 0;
                    FadeColor = 0;
                }
                if (FadeColor >= 255)
                {
                    FadeColor = 255;
                    Fade = 0;
                }
            }
        }



        /// <summary>
        /// Remaining flash draws: each DrawFlash draws once and decrements, so a length of 3 gives
        /// three frames. A new TriggerFlash replaces one still running.
        /// </summary>
        private static byte lenghtofflash = 0;
        private static Color flashcol;

        /// <summary>
        /// starts a flash of some length, and some color.
        /// </summary>
        /// <param name="length"></param>
        /// <param name="col"></param>
        public static void TriggerFlash(byte length, Color col)
        {
            lenghtofflash = length;
            flashcol = col;
        }
        public static void DrawFlash(ref SpriteBatch sb, ref Rectangle view)
        {
            if (lenghtofflash > 0)
            {
                lenghtofflash--;
                sb.Draw(FadeText, new Rectangle(0, 0, 1280, 800), flashcol);
            }
        }
        public static void ClearFlash()
        {
            lenghtofflash = 0;
        }

        public class ButtonClass
        {
            private bool _Clicked = false;
            public string _Text = "";
            private byte _Tab_Id = 0;
            private bool _Enabled = false;
            private int _Width = 0;
            private int _Height = 0;
            private Game1 _Parent;
            private Texture2D _Button_Texture;
            private Vector2 _Pos;


            public ButtonClass(string text, byte id, Vector2 thepos, int wth, int hght, Texture2D tex, Game1 theparent)
            {
                _Text = text;
                _Tab_Id = id;
                _Width = wth;
                _Height = hght;
                _Button_Texture = tex;
                _Parent = theparent;
                _Pos = thepos;

            }

            public void Update(byte id)
            {
                if (_Tab_Id == id)
                {
                    // Counts only the frame Enter goes down, by comparing the parent's current and
                    // previous keyboard states, so holding the key does not repeat.
                    if (_Parent.kb.IsKeyDown(Keys.Enter) && _Parent.lastkb.IsKeyUp(Keys.Enter))
                    {
                        _Clicked = true;
                    }
                }
            }
            public void Draw(ref SpriteBatch sb, byte id)
            {
                if (_Tab_Id == id)
                {
                    sb.Draw(_Button_Texture, _Pos, Color.White);
                    sb.DrawString(_Parent.FontPack.DebugFontExtraLarge, _Text, _Pos + new Vector2(40, 20), Color.White);
                }
                else
                {
                    sb.Draw(_Button_Texture, _Pos, new Color(255, 255, 255, 128));
                    sb.DrawString(_Parent.FontPack.DebugFontExtraLarge, _Text, _Pos + new Vector2(40, 20), new Color(255, 255, 255, 128));
                }

            }
            /// <summary>
            /// Read-once latch: a press returns true to the first caller and is then cleared, so
            /// later calls return false until Enter is pressed again.
            /// </summary>
            public bool Clicked()
            {
                if (_Clicked == true)
                {
                    _Clicked = false;
                    return true;
                }
                else
                {
                    return false;
                }
            }

        }

    }
}
