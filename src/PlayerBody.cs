/*
 * Builds a jointed rider figure from textures and keeps it in a physics simulator that other code
 * also uses. The constructor only loads textures. Build must run before Draw, because Draw reads
 * every body's position. Build traces a polygon for each part from its sprite's pixels and places
 * the part at a fixed point relative to pos. It then pins neighbouring parts together with
 * revolute joints and, on most of them, an angle limit. Draw paints each sprite at its body's
 * position and rotation. Collisions on any part go to OnCol for rumble and dust, and Remove takes
 * the parts and joints back out of the simulator.
 */
#region
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Dynamics.Joints;
using FarseerGames.FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    public class PlayerBody
    {
        #region properties
        #region head

        private Texture2D _Head_Texture;

        public Body _Head;

        public Geom _Head_Col;

        /// <summary>
        /// Centroid of the head polygon, used in Draw as the sprite origin so the texture turns
        /// about the same point as the body; the other _Center fields do the same for their parts.
        /// </summary>
        private Vector2 _Head_Center;

        #endregion

        #region left arm

        private Texture2D _Arm_Top_Texture;

        public Body _Left_Arm_Top;

        public Geom _Left_Arm_Top_Col;

        private Vector2 _Left_Arm_Top_Center;

        private Texture2D _Arm_Bottom_Texture;

        public Body _Left_Arm_Bottom;

        public Geom _Left_Arm_Bottom_Col;

        private Vector2 _Left_Arm_Bottom_Center;

        #endregion

        #region right arm

        public Body _Right_Arm_Top;

        public Geom _Right_Arm_Top_Col;

        private Vector2 _Right_Arm_Top_Center;

        public Body _Right_Arm_Bottom;

        public Geom _Right_Arm_Bottom_Col;

        private Vector2 _Right_Arm_Bottom_Center;

        #endregion

        #region left leg

        public Body _Left_Leg_Top;

        public Geom _Left_Leg_Top_Col;

        private Vector2 _Left_leg_Top_Center;

        private Texture2D _Leg_Bottom_Texture;

        public Body _Left_Leg_Bottom;

        public Geom _Left_Leg_Bottom_Col;

        private Vector2 _Left_Leg_Bottom_Center;

        private Texture2D _Leg_Top_Texture;

        #endregion

        #region right

        public Body _Right_Leg_Top;

        public Geom _Right_Leg_Top_Col;

        private Vector2 _Right_Leg_Top_Center;

        public Body _Right_Leg_Bottom;

        public Geom _Right_Leg_Bottom_Col;

        private Vector2 _Right_Leg_Bottom_Center;

        #endregion

        #region torso

        private Texture2D _Torso_Body_Texture;

        public Body _Torso_Body;

        public Geom _Torso_Body_Geom;

        private Vector2 _Torso_Body_Center;

        #endregion

        #region joints

        /// <summary>
        /// Public so other code can read or change the limits. Build never assigns alj2 or alj6,
        /// because the shoulders get only a revolute joint and the upper arms swing freely.
        /// </summary>
        public AngleLimitJoint alj1, alj2, alj3, alj4, alj5, alj6, alj7, alj8, alj9;

        /// <summary>
        /// rj1 is the neck, rj2/rj6 the shoulders, rj3/rj7 the elbows, rj4/rj8 the hips and rj5/rj9
        /// the knees, as wired in Build.
        /// </summary>
        private RevoluteJoint rj1, rj2, rj3, rj4, rj5, rj6, rj7, rj8, rj9;

        /// <summary>
        /// Shared simulator passed in by the constructor; BuildPart adds to it and Remove takes
        /// from it.
        /// </summary>
        private PhysicsSimulator sim;

        #endregion

        /// <summary>
        /// X holds the lower and Y the upper hip limit, in radians, as set in Build; it is written
        /// only for the left side.
        /// </summary>
        public Vector2 _Top_Leg_Angle;

        public Vector2 _Botom_Leg_Angle;

        /// <summary>
        /// Elbow limits from 1.1415927 to Pi, a range exactly 2 radians wide.
        /// </summary>
        public Vector2 _Botom_Arm_Angle;

        #endregion

        /// <summary>
        /// Needed for content loading, the selected bike's colours, controller rumble and menu
        /// state in OnCol.
        /// </summary>
        private Game1 Parent;

        /// <summary>
        /// Overlay textures that Draw tints with the current bike's main and second colours over
        /// the plain head and upper-leg sprites.
        /// </summary>
        private Texture2D Leg_Primary_Color, Leg_Secondry_Color, Head_Primary_Color, Head_Secondry_Color;

        /// <summary>
        /// Turns one sprite into a physics part and writes the centroid, body and geom back through
        /// the ref parameters into the caller's fields. It returns the vertices, though Build
        /// ignores them.
        /// </summary>
        private Vertices BuildPart(Texture2D sprite, ref Vector2 Center, ref Body body, ref Geom col, Vector2 pos)
        {
            var data = new uint[sprite.Width * sprite.Height];
            // Copies the texture's pixels so that CreatePolygon can trace an outline from them; a
            // texture without readable data would fail here.
            sprite.GetData(data);

            var verts = Vertices.CreatePolygon(data, sprite.Width, sprite.Height);
            // Adds vertices so that no edge is longer than 40 units, which gives the collision
            // test points along long straight sides.
            verts.SubDivideEdges(40);

            Center = verts.GetCentroid();

            // Mass 3 for every part, whatever its size.
            body = BodyFactory.Instance.CreatePolygonBody(verts, 3);
            col = GeomFactory.Instance.CreatePolygonGeom(body, verts, 0);

            body.Position = pos;

            // Every part is in Cat10 and lists only Cat11 in CollidesWith. Cat10 is not in that
            // list, so the rider's own limbs do not push against each other.
            col.CollisionCategories = CollisionCategory.Cat10;
            col.CollidesWith = CollisionCategory.Cat11;

            sim.Add(body);
            sim.Add(col);

            col.FrictionCoefficient = .1f;

            // All parts share one handler, and OnCol tells them apart from other geoms only by
            // this Tag string.
            col.OnCollision += OnCol;
            col.Tag = "rider";
            return verts;
        }

        /// <summary>
        /// Places the figure with pos as its offset; every position and anchor below is a fixed
        /// point plus pos, in world coordinates. With pos (50,20), the torso goes to (150,120), the
        /// head to (150,80) and the neck pivot to (150,98). Each part is built before the joint
        /// that names it, because the joint factory needs the body to exist. Calling Build twice
        /// without Remove adds a second set of parts and leaves the first in the simulator.
        /// </summary>
        public void Build(Vector2 pos)
        {
            BuildPart(_Torso_Body_Texture, ref _Torso_Body_Center, ref _Torso_Body, ref _Torso_Body_Geom,
                new Vector2(100, 100) + pos);
            BuildPart(_Head_Texture, ref _Head_Center, ref _Head, ref _Head_Col, new Vector2(100, 60) + pos);
            rj1 = JointFactory.Instance.CreateRevoluteJoint(sim, _Torso_Body, _Head, new Vector2(100, 78) + pos);


            // Head may tilt between 0 and 1 radian relative to the torso.
            alj1 = JointFactory.Instance.CreateAngleLimitJoint(sim, _Torso_Body, _Head, 0, 1);

            BuildPart(_Arm_Top_Texture, ref _Left_Arm_Top_Center, ref _Left_Arm_Top, ref _Left_Arm_Top_Col,
                new Vector2(109, 82) + pos);
            rj2 = JointFactory.Instance.CreateRevoluteJoint(sim, _Torso_Body, _Left_Arm_Top, new Vector2(100, 82) + pos);


            // Both arm pieces start at the same point and are pulled apart by the elbow joint at
            // x+120 once the simulator steps.
            BuildPart(_Arm_Bottom_Texture, ref _Left_Arm_Bottom_Center, ref _Left_Arm_Bottom, ref _Left_Arm_Bottom_Col,
                new Vector2(109, 82) + pos);


            rj3 = JointFactory.Instance.CreateRevoluteJoint(sim, _Left_Arm_Top, _Left_Arm_Bottom,
                new Vector2(120, 82) + pos);

            alj3 = JointFactory.Instance.CreateAngleLimitJoint(sim, _Left_Arm_Top, _Left_Arm_Bottom,
                1.1415927f, MathHelper.Pi);


            _Botom_Arm_Angle = new Vector2(1.1415927f, MathHelper.Pi);

            BuildPart(_Leg_Top_Texture, ref _Left_leg_Top_Center, ref _Left_Leg_Top, ref _Left_Leg_Top_Col,
                new Vector2(100, 136) + pos);


            rj4 = JointFactory.Instance.CreateRevoluteJoint(sim, _Torso_Body, _Left_Leg_Top,
                new Vector2(100, 118) + pos);
            // Hip range −2 to 1 radian; the knee below allows 0 to 2.4.
            alj4 = JointFactory.Instance.CreateAngleLimitJoint(sim, _Torso_Body, _Left_Leg_Top,
                -2f, 1f);

            _Top_Leg_Angle = new Vector2(-2f, 1f);

            BuildPart(_Leg_Bottom_Texture, ref _Left_Leg_Bottom_Center, ref _Left_Leg_Bottom, ref _Left_Leg_Bottom_Col,
                new Vector2(100, 172) + pos);

            rj5 = JointFactory.Instance.CreateRevoluteJoint(sim, _Left_Leg_Top, _Left_Leg_Bottom,
                new Vector2(100, 154) + pos);

            alj5 = JointFactory.Instance.CreateAngleLimitJoint(sim, _Left_Leg_Top, _Left_Leg_Bottom,
                0f, 2.4f);

            _Botom_Leg_Angle = new Vector2(0f, 2.4f);


            // The right side repeats the left side's positions exactly, so both arms and both legs
            // start overlapping and differ only in which joints hold them.
            BuildPart(_Arm_Top_Texture, ref _Right_Arm_Top_Center, ref _Right_Arm_Top, ref _Right_Arm_Top_Col,
                new Vector2(109, 82) + pos);
            rj6 = JointFactory.Instance.CreateRevoluteJoint(sim, _Torso_Body, _Right_Arm_Top,
                new Vector2(100, 82) + pos);


            BuildPart(_Arm_Bottom_Texture, ref _Right_Arm_Bottom_Center, ref _Right_Arm_Bottom, ref _Right_Arm_Bottom_Col,
                new Vector2(109, 82) + pos);


            rj7 = JointFactory.Instance.CreateRevoluteJoint(sim, _Right_Arm_Top, _Right_Arm_Bottom,
                new Vector2(120, 82) + pos);

            alj7 = JointFactory.Instance.CreateAngleLimitJoint(sim, _Right_Arm_Top, _Right_Arm_Bottom,
                1.1415927f, MathHelper.Pi);

            BuildPart(_Leg_Top_Texture, ref _Right_Leg_Top_Center, ref _Right_Leg_Top, ref _Right_Leg_Top_Col,
                new Vector2(100, 136) + pos);
            rj8 = JointFactory.Instance.CreateRevoluteJoint(sim, _Torso_Body, _Right_Leg_Top,
                new Vector2(100, 118) + pos);
            alj8 = JointFactory.Instance.CreateAngleLimitJoint(sim, _Torso_Body, _Right_Leg_Top,
                -2f, 1f);


            BuildPart(_Leg_Bottom_Texture, ref _Right_Leg_Bottom_Center, ref _Right_Leg_Bottom, ref _Right_Leg_Bottom_Col,
                new Vector2(100, 172) + pos);
            rj9 = JointFactory.Instance.CreateRevoluteJoint(sim, _Right_Leg_Top, _Right_Leg_Bottom,
                new Vector2(100, 154) + pos);
            alj9 = JointFactory.Instance.CreateAngleLimitJoint(sim, _Right_Leg_Top, _Right_Leg_Bottom,
                0f, 2.4f);
        }

        /// <summary>
        /// Each block runs only if its body was built, so calling Remove before Build does nothing.
        /// A part's joints leave together with the part lower in the chain, so the torso removes no
        /// joint of its own. The fields keep their references afterwards, so the null checks do not
        /// stop a second call from removing again.
        /// </summary>
        public void Remove()
        {
            if (_Torso_Body != null)
            {
                sim.Remove(_Torso_Body);
                sim.Remove(_Torso_Body_Geom);
            }

            if (_Head != null)
            {
                sim.Remove(_Head);
                sim.Remove(_Head_Col);
                sim.Remove(rj1);
                sim.Remove(alj1);
            }
           
            if (_Left_Arm_Top != null)
            {
                sim.Remove(_Left_Arm_Top);
                sim.Remove(_Left_Arm_Top_Col);
                sim.Remove(rj2);
            }
            if (_Left_Arm_Bottom != null)
            {
                sim.Remove(_Left_Arm_Bottom);
                sim.Remove(_Left_Arm_Bottom_Col);
                sim.Remove(rj3);
                sim.Remove(alj3);
            }
            if (_Left_Leg_Top != null)
            {
                sim.Remove(_Left_Leg_Top);
                sim.Remove(_Left_Leg_Top_Col);
                sim.Remove(rj4);
                sim.Remove(alj4);
            }
            if (_Left_Leg_Bottom != null)
            {
                sim.Remove(_Left_Leg_Bottom);
                sim.Remove(_Left_Leg_Bottom_Col);
                sim.Remove(rj5);
                sim.Remove(alj5);
            }
            if (_Right_Arm_Top != null)
            {
                sim.Remove(_Right_Arm_Top);
                sim.Remove(_Right_Arm_Top_Col);
                sim.Remove(rj6);
            }
            if (_Right_Arm_Bottom != null)
            {
                sim.Remove(_Right_Arm_Bottom);
                sim.Remove(_Right_Arm_Bottom_Col);
                sim.Remove(rj7);
                sim.Remove(alj7);
            }
            if (_Right_Leg_Top != null)
            {
                sim.Remove(_Right_Leg_Top);
                sim.Remove(_Right_Leg_Top_Col);
                sim.Remove(rj8);
                sim.Remove(alj8);
            }
            if (_Right_Leg_Bottom != null)
            {
                sim.Remove(_Right_Leg_Bottom);
                sim.Remove(_Right_Leg_Bottom_Col);
                sim.Remove(rj9);
                sim.Remove(alj9);
            }
        }

        /// <summary>
        /// Loads only textures; no bodies exist until Build is called.
        /// </summary>
        public PlayerBody(ref PhysicsSimulator thesim, Game1 parent)
        {
            Leg_Primary_Color = parent.Content.Load<Texture2D>("imgs\\bikes\\person\\legtopprimary");
            Leg_Secondry_Color = parent.Content.Load<Texture2D>("imgs\\bikes\\person\\legtopsecondry");
            Head_Primary_Color = parent.Content.Load<Texture2D>("imgs\\bikes\\person\\headtextureprimary");
            Head_Secondry_Color = parent.Content.Load<Texture2D>("imgs\\bikes\\person\\headtexturesecondry");

            _Torso_Body_Texture = parent.Content.Load<Texture2D>("imgs\\bikes\\person\\torsotexture");

            _Head_Texture = parent.Content.Load<Texture2D>("imgs\\bikes\\person\\headtexture");

            _Arm_Top_Texture = parent.Content.Load<Texture2D>("imgs\\bikes\\person\\armtop");
            _Arm_Bottom_Texture = parent.Content.Load<Texture2D>("imgs\\bikes\\person\\armbottem");

            _Leg_Bottom_Texture = parent.Content.Load<Texture2D>("imgs\\bikes\\person\\legbottem");
            _Leg_Top_Texture = parent.Content.Load<Texture2D>("imgs\\bikes\\person\\legtop");

            sim = thesim;
            Parent = parent;
        }

        /// <summary>
        /// Draws every part at its body position minus offset, so offset works as the camera's
        /// scroll. Parts are drawn in this order: head, left arm, left leg, torso, right arm, right
        /// leg. When the batch keeps call order, the torso covers the left limbs and the right
        /// limbs cover the torso.
        /// </summary>
        public void Draw(ref SpriteBatch sb, ref Vector2 offset)
        {
            //head
            sb.Draw(_Head_Texture, _Head.Position - offset, null, Color.White, _Head.Rotation, _Head_Center, 1f,
                SpriteEffects.None, 0f);
            // The overlay uses the same position, rotation and origin as the base head, so it
            // lines up exactly and only the tint changes with the current bike.
            sb.Draw(Head_Primary_Color, _Head.Position - offset, null,
                Parent._BikeSet[Parent.Menus.CurrentBike]._Main_Color, _Head.Rotation, _Head_Center, 1f,
                SpriteEffects.None, 0f);
            sb.Draw(Head_Secondry_Color, _Head.Position - offset, null,
                Parent._BikeSet[Parent.Menus.CurrentBike]._Second_Color, _Head.Rotation, _Head_Center, 1f,
                SpriteEffects.None, 0f);


            //left arm
            sb.Draw(_Arm_Top_Texture, _Left_Arm_Top.Position - offset, null, Color.White, _Left_Arm_Top.Rotation,
                _Left_Arm_Top_Center, 1f, SpriteEffects.None, 0f);
            sb.Draw(_Arm_Bottom_Texture, _Left_Arm_Bottom.Position - offset, null, Color.White,
                _Left_Arm_Bottom.Rotation, _Left_Arm_Bottom_Center, 1f, SpriteEffects.None, 0f);


            //left leg 
            sb.Draw(_Leg_Top_Texture, _Left_Leg_Top.Position - offset, null, Color.White, _Left_Leg_Top.Rotation,
                _Left_leg_Top_Center, 1f, SpriteEffects.None, 0f);
            sb.Draw(Leg_Primary_Color, _Left_Leg_Top.Position - offset, null,
                Parent._BikeSet[Parent.Menus.CurrentBike]._Main_Color, _Left_Leg_Top.Rotation, _Left_leg_Top_Center, 1f,
                SpriteEffects.None, 0f);
            sb.Draw(Leg_Secondry_Color, _Left_Leg_Top.Position - offset, null,
                Parent._BikeSet[Parent.Menus.CurrentBike]._Second_Color, _Left_Leg_Top.Rotation, _Left_leg_Top_Center, 1f,
                SpriteEffects.None, 0f);

            sb.Draw(_Leg_Bottom_Texture, _Left_Leg_Bottom.Position - offset, null, Color.White, _Left_Leg_Bottom.Rotation,
                _Left_Leg_Bottom_Center, 1f, SpriteEffects.None, 0f);
            //torso
            sb.Draw(_Torso_Body_Texture, _Torso_Body.Position - offset, null, Color.White, _Torso_Body.Rotation,
                _Torso_Body_Center, 1f, SpriteEffects.None, 0f);

            //right arm
            sb.Draw(_Arm_Top_Texture, _Right_Arm_Top.Position - offset, null, Color.White, _Right_Arm_Top.Rotation,
                _Right_Arm_Top_Center, 1f, SpriteEffects.None, 0f);
            sb.Draw(_Arm_Bottom_Texture, _Right_Arm_Bottom.Position - offset, null, Color.White,
                _Right_Arm_Bottom.Rotation, _Right_Arm_Bottom_Center, 1f, SpriteEffects.None, 0f);

            //right leg
            sb.Draw(_Leg_Top_Texture, _Right_Leg_Top.Position - offset, null, Color.White, _Right_Leg_Top.Rotation,
                _Right_Leg_Top_Center, 1f, SpriteEffects.None, 0f);
            sb.Draw(Leg_Primary_Color, _Right_Leg_Top.Position - offset, null,
                Parent._BikeSet[Parent.Menus.CurrentBike]._Main_Color, _Right_Leg_Top.Rotation, _Right_Leg_Top_Center, 1f,
                SpriteEffects.None, 0f);
            sb.Draw(Leg_Secondry_Color, _Right_Leg_Top.Position - offset, null,
                Parent._BikeSet[Parent.Menus.CurrentBike]._Second_Color, _Right_Leg_Top.Rotation, _Right_Leg_Top_Center, 1f,
                SpriteEffects.None, 0f);
            sb.Draw(_Leg_Bottom_Texture, _Right_Leg_Bottom.Position - offset, null, Color.White, _Right_Leg_Bottom.Rotation,
                _Right_Leg_Bottom_Center, 1f, SpriteEffects.None, 0f);
        }

        /// <summary>
        /// Runs for any geom tagged "rider", but acts only when geom1 is tagged and geom2 has no
        /// Tag. The else binds to the nearest if, so it chooses by speed. Above 25 there is only a
        /// short rumble. Above 15 up to 25 there is a long rumble plus dust. At 15 or less nothing
        /// happens. For example, speed 30 gives rumble only, and speed 20 gives rumble and dust.
        /// </summary>
        private bool OnCol(Geom geom1, Geom geom2, ContactList list)
        {
            if (geom1.Tag != null && geom2.Tag == null)
                if (geom1.Tag.ToString() == "rider")
                    if (geom1.Body.LinearVelocity.Length() > 25)
                    {
                        Parent.ProfileOne.SetSRumble(.4f, 200);
                    }
                    else if (geom1.Body.LinearVelocity.Length() > 15)
                    {
                        Parent.ProfileOne.SetLRumble(.2f, 200);
                        // && binds tighter than ||, so grey dust is used on the "wacky" stage when
                        // the option is above 0, or when the option is 0 and the first wheel is
                        // past x 1700; every other case gets orange and yellow.
                        if (Parent.Menus.DifStages == "wacky" && Parent.Menus.Menus.Current_Option > 0 ||
                            (Parent.Menus.DifStages == "wacky" && Parent.Menus.Menus.Current_Option == 0 &&
                             Parent.Player1.Wheel1_body.Position.X > 1700))
                        {
                            BuildEmiters.DustEmitter[0].ReleaseColour = new Vector3(.5f, .5f, .5f);
                            BuildEmiters.DustEmitter[1].ReleaseColour = new Vector3(.6f, .6f, .6f);
                        }
                        else
                        {
                            BuildEmiters.DustEmitter[0].ReleaseColour = new Vector3(255f/255f, 128f/255f, 0f);
                            BuildEmiters.DustEmitter[1].ReleaseColour = new Vector3(192f/255f, 192f/255f, 0f);
                        }
                        // Dust comes from the touching part's body position, not from the contact
                        // point.
                        BuildEmiters.DustEmitter.Trigger(geom1.Body.Position);
                    }

            // Always true, so the collision is never cancelled by this handler.
            return true;
        }
    }
}
