using System;
using Microsoft.Xna.Framework;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    /// <summary>
    /// A pressure switch: a static plate that anything moving presses. Each change of Activated
    /// turns its linked gravity field (gravityfieldid) on or off. Unless StayOn, it lets go timer
    /// milliseconds after the last press; with Pan the camera glides to the field when it changes.
    /// </summary>
    public class SwitchesClass
    {
        public Body body;
        public Geom Col;
        public Vector2 center;
        public Vector2 point1, point2, point3;
        public bool Activated;
        public bool LastState;
        public bool Selected;
        public bool StayOn;
        public bool Pan;
        public int gravityfieldid = -1;
        public float timer = 1000;
        float _Time_Since_Press;
        bool _Pressed;
        Game1 parent;

        public SwitchesClass(Game1 theparent, Vector2 pos, float rotation)
        {
            parent = theparent;
            int width = parent.SwitchTexture.Width;
            int height = parent.SwitchTexture.Height;
            center = new Vector2(width / 2, height / 2);
            body = BodyFactory.Instance.CreateRectangleBody(parent.physicsSimulator, width, height, 1);
            body.IsStatic = true;
            body.Position = pos;
            body.Rotation = rotation;
            Col = GeomFactory.Instance.CreateRectangleGeom(parent.physicsSimulator, body, width, height, 0);
            Col.Tag = "switch";
            Col.OnCollision += new CollisionEventHandler(OnCol);
            // The plate's top left, top middle and top right, in the level.
            Matrix turn = Matrix.CreateRotationZ(rotation);
            point1 = pos + Vector2.Transform(new Vector2(-center.X, -center.Y), turn);
            point2 = pos + Vector2.Transform(new Vector2(0, -center.Y), turn);
            point3 = pos + Vector2.Transform(new Vector2(center.X, -center.Y), turn);
        }

        public bool OnCol(Geom geom1, Geom geom2, ContactList contact)
        {
            Geom other = geom1 == Col ? geom2 : geom1;
            if (!other.Body.IsStatic)
            {
                _Pressed = true;
            }
            return true;
        }

        /// <summary>
        /// Forgets any press and countdown, keeping Activated and LastState as they were set.
        /// </summary>
        public void Reset()
        {
            _Pressed = false;
            _Time_Since_Press = 0;
        }

        public void Update(ref GameTime time, ref GameObjectsClass[] objects, ref GravityFieldClass[] fields)
        {
            if (_Pressed)
            {
                _Pressed = false;
                Activated = true;
                _Time_Since_Press = 0;
            }
            else if (Activated && !StayOn)
            {
                _Time_Since_Press += (float)time.ElapsedGameTime.TotalMilliseconds;
                if (_Time_Since_Press >= timer)
                {
                    Activated = false;
                }
            }
            if (Activated != LastState)
            {
                LastState = Activated;
                if (gravityfieldid >= 0 && gravityfieldid < parent.gravityfieldpointer && fields[gravityfieldid] != null)
                {
                    fields[gravityfieldid].on = !fields[gravityfieldid].on;
                    if (Pan)
                    {
                        Rectangle field = fields[gravityfieldid].rect;
                        parent.camera.PanTo(new Vector2(field.Center.X - parent.camera.ViewPort.Width / 2, field.Center.Y - parent.camera.ViewPort.Height / 2));
                    }
                }
            }
        }
    }
}
