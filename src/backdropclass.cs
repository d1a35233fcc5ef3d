/*
 * Holds one backdrop image placement: the draw layer, the world position, an image index,
 * rotation, per-axis lock flags and an editor selection flag.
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
    public class backdropclass
    {
        public float Layer;
        public Vector2 Pos = Vector2.Zero;
        public int imgid;
        public float Rotation;
        public bool Selected;
        public bool LockXAxis;
        public bool LockYAxis;

        public backdropclass(float layer, Vector2 possison, int img)
        {
            Layer = layer;
            Pos = possison;
            imgid = img;
        }
    }
}
