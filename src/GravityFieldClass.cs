/*
 * Holds one gravity area: its rectangle, gravity vector, strength, on/off state, and flags for the
 * field's shape, camera rotation and selection.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    public class GravityFieldClass
    {
        public float Strength;
        public Rectangle rect;
        public Vector2 gravity;
        public bool on;
        public bool Selected;
        public bool RectField = true;
        public bool RotateCam = true;
        /// <summary>
        /// Gives the rectangle's top-left corner as a vector, with no centering.
        /// </summary>
        public Vector2 CirPos 
        {
            get {
                return new Vector2(rect.X, rect.Y);
            }
        }

        public GravityFieldClass(Rectangle inrec, Vector2 ingrav, bool inon)
        {
            this.rect = inrec;
            this.gravity = ingrav;
            this.on = inon;
        }
    }
}
