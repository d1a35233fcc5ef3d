/*
 * Holds per-stage token progress, a 10 by 10 table of collected flags plus a token count per
 * stage, and draws one stage's tally as an animated token icon with "collected/total" text.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    public class MapClass
    {
        const byte _Max_Stages = 10;
        public byte _Number_Of_Stages;
        public byte _StagesCompleated;
        //                     Stage   Token
        public bool[,] TokensCollected = new bool[_Max_Stages,10];
        public byte[] NumberOfTokens = new byte[_Max_Stages];
        public AnimatedTexture2D _Token_Tex;
        public MapClass(Texture2D maptex, Texture2D dottex, Game1 parent)
        {
            _Token_Tex = new AnimatedTexture2D(parent.Content.Load<Texture2D>("imgs\\gui\\token"), 18, 80f);
            for (int x = 0; x < _Max_Stages; x++)
            { 
                for (int y = 0; y < _Max_Stages; y++)
                {
                    TokensCollected[x, y] = false;
                }
            }
        }
        public void DrawStageStats(ref SpriteBatch sb, byte currentstage, ref GameTime time,ref SpriteFont ft, Vector2 pos)
        {
            byte collectedCount = 0;
            collectedCount = 0;
             
                // Only the first NumberOfTokens[currentstage] flags are counted, so that count
                // must stay at most 10 and currentstage below 10, or the array access throws.
                for (byte x = 0; x < NumberOfTokens[currentstage]; x++)
                {
            if(TokensCollected[currentstage,x])
                collectedCount++;
                }
            _Token_Tex.Draw(time, sb, pos-new Vector2(70, 70), Color.White);

            // The tally is drawn twice, black two pixels up and left, then white, giving a drop
            // shadow; 3 of 5 tokens shows "3/5".
            sb.DrawString(ft, collectedCount.ToString() + "/" + NumberOfTokens[currentstage].ToString(), pos  + new Vector2(-2, -62), Color.Black);
            sb.DrawString(ft, collectedCount.ToString() + "/" + NumberOfTokens[currentstage].ToString(), pos + new Vector2(0, -60), Color.White);
        }

    }
}
