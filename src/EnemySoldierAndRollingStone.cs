/*
 * Runs two level hazards that both rely on the shared Game1 instance for the player's position,
 * difficulty, camera, sound and physics. The soldier turns toward the player and shoots bolts from
 * a fixed pool of ten when the player is in range. Each Update moves the bolts and removes the
 * ones that are out of range or have hit something. The soldier also keeps an infection level that
 * Give_Damage drains. While drained or levitating it stops acting, and a millisecond timer
 * restores it after a delay that depends on difficulty. Reset only raises a flag that the next
 * Update acts on, and Draw also advances the levitation animation. The rolling stone is a circle
 * physics body driven by torque that turns back when it stalls.
 */
using System;

using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Mathematics;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using ProjectMercury;
using ProjectMercury.Emitters;
using ProjectMercury.Modifiers;
using ProjectMercury.Renderers;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    /// <summary>
    /// Value type for one pooled bolt: alive marks a slot in use, and pos and vel are in world
    /// pixels, with vel scaled by elapsed time in Update.
    /// </summary>
    public struct Lazerstrut
    {
        public Vector2 pos;
        public bool alive;
        public Vector2 vel;
        public Lazerstrut(Vector2 thepos, Vector2 thevel)
        {
            pos = thepos;
            // A new bolt starts dead, so its slot is free for Fire to claim.
            alive = false;
            vel = thevel;
        }
    }
    public class EnimyPlayerClass
    {
        public bool Selected = false;

        public Vector2 center;
        Vector2 size;
        Game1 parent;

        public Texture2D Sprite;
        Texture2D LazerSprite;
        Texture2D InfectionMetterOutline;
        Texture2D InfectionMetter;

        public Vector2 Pos;
        /// <summary>
        /// Fixed pool: Fire claims the first dead slot and does nothing if all ten are alive, so no
        /// more than ten bolts are ever in flight.
        /// </summary>
        Lazerstrut[] Lazers = new Lazerstrut[10];
        /// <summary>
        /// Update sets this again from Difficulty before it calls Fire, so the value set here and
        /// scaled in the constructor is replaced before any shot.
        /// </summary>
        Vector2 FireDir = new Vector2(-10, 0);
        /// <summary>
        /// Counts active Updates, not milliseconds; Fire needs more than 120, so a soldier shoots
        /// at most once every 121 active Updates.
        /// </summary>
        float firetime = 0;
        bool hasfired = false;
        /// <summary>
        /// Milliseconds spent drained or levitating; every active Update sets it back to zero, so
        /// the recovery delay must pass without a break.
        /// </summary>
        float uncontionstime = 0;
        /// <summary>
        /// Set by Reset and cleared at the end of the next Update, after that Update has killed
        /// every live bolt.
        /// </summary>
        bool reset = false;

        public bool IsInfected = true;
        public float MaxInfectionlevel = 100;
        public float InfectionLevel = 100;

        public bool IsLevitating = false;
        /// <summary>
        /// Advanced by Update while active and by Draw while levitating; Draw wraps it at 240 to
        /// drive the bob animation.
        /// </summary>
        int levitatingtimer = 0;

        Texture2D[] LevitateTexture = new Texture2D[2];

        SpriteEffects facing;

        public EnimyPlayerClass(Game1 theparent, Vector2 pos)
        {
            parent = theparent;
            Sprite = parent.Content.Load<Texture2D>("imgs\\enemys\\soldiers");
            LevitateTexture[0] = parent.Content.Load<Texture2D>("imgs\\enemys\\Soldiers_levitate");
            LevitateTexture[1] = parent.Content.Load<Texture2D>("imgs\\enemys\\Soldiers_levitateright");
            LazerSprite = parent.Content.Load<Texture2D>("imgs\\enemys\\lazer");
            CreateRectangleObj(pos, Sprite);
            InfectionMetterOutline = parent.Content.Load<Texture2D>("imgs\\gui\\infectionbarout");
            InfectionMetter = parent.Content.Load<Texture2D>("imgs\\gui\\infectionbar");

            // e.g. Difficulty 2 turns (-10, 0) into (-20, 0).
            FireDir = FireDir * parent.Difficulty;
        }
        private void CreateRectangleObj(Vector2 thePos, Texture2D sprite)
        {
            // center is half the sprite size and serves as the draw origin, so Draw places the
            // middle of the sprite at Pos.
            size = new Vector2(sprite.Width, sprite.Height);
            center = size / 2;
            Pos = thePos;
        }
        /// <summary>
        /// Here Pos is the top-left corner, with the sprite's width and height.
        /// </summary>
        public Rectangle rect { get { return new Rectangle((int)Pos.X, (int)Pos.Y, Sprite.Width, Sprite.Height); } }

        void Fire()
        {
            // The counter is zeroed only when a free slot is found, so with every slot busy the
            // soldier fires as soon as one frees up.
            if (firetime > 120)
            {
                for (int i = 0; i < Lazers.Length; i++)
                {
                    if (!Lazers[i].alive)
                    {
                        if (facing == SpriteEffects.None)
                        {
                            // The muzzle is 40 pixels ahead of the soldier on the side it faces.
                            // facing None means it faces left.
                            Lazers[i].pos = Pos - new Vector2(40, 0f);
                        }
                        else
                        {
                            Lazers[i].pos = Pos + new Vector2(40, 0f);
                        }
                        Lazers[i].vel = FireDir;
                        Lazers[i].alive = true;
                        firetime = 0;

                        // Pan is the bolt's horizontal offset from the player divided by 2000, and
                        // the volume drops by the same fraction. Fire runs only within 1000 px, so
                        // with the 40 px muzzle offset, |pan| stays at or below 0.52; e.g. a bolt
                        // 1000 px right of the player gives pan 0.5 and half the base volume.
                        float pan = ((Lazers[i].pos.X) - parent.Player1.Frame_body.Position.X) / 2000;

                        parent.Soundsystem.EffectSystem.SolderFire.Play(0.4f * (parent.Soundsystem.EffectSystem.EffectVolume / 10) * (1 - Math.Abs(pan)), 0, pan);
                        // Stops after one bolt, so each call launches at most one.
                        break;
                    }
                }
            }
        }
        public void Reset()
        {
            // Deferred: the next Update kills every live bolt instead of moving it.
            reset = true;
        }
        public void Update(ref GameTime time)
        {
            // Recomputed every Update, e.g. 120 at Difficulty 1 and 140 at Difficulty 2.
            MaxInfectionlevel = 100 + 20 * parent.Difficulty;

            for (int i = 0; i < Lazers.Length; i++)
            {
                if (Lazers[i].alive)
                {
                    if (reset == true)
                        Lazers[i].alive = false;
                    else
                    {
                        // Culls bolts more than 2000 px from the player horizontally. Neither this
                        // cull nor the wall test skips the player test below, so a bolt killed
                        // here can still hit the player in the same Update.
                        if (MathHelper.Distance(parent.Player1.Frame_body.Position.X, Lazers[i].pos.X) > 2000)
                            Lazers[i].alive = false;
                        // Only slots below ObjectPointer are scanned, and null slots are skipped.
                        for (int e = 0; e < parent.ObjectPointer; e++)
                        {
                            if (parent.GameObjects[e] != null)
                                if (parent.GameObjects[e].Col.Collide(Lazers[i].pos))
                                    Lazers[i].alive = false;
                        }

                        // While BeginTeleporting is set, bolts neither hit the player nor move,
                        // though the cull and wall hits still apply.
                        if (!parent.BeginTeleporting)
                        {
                            // A hit kills the bolt and deals 30 damage. Otherwise the bolt moves
                            // by vel times elapsed ms over (32 - 3 * Difficulty); e.g. at
                            // Difficulty 2, vel -20 and a 16 ms frame give 16 / 26 * -20, about
                            // -12.3 px.
                            if (parent.Player1.Frame_Collision_Detector.Collide(Lazers[i].pos))
                            {
                                Lazers[i].alive = false;
                                parent.Player1.Give_Damage(30f, false);
                            }
                            else
                                Lazers[i].pos = Lazers[i].pos + (Lazers[i].vel * ((float)time.ElapsedGameTime.TotalMilliseconds / (32 - parent.Difficulty * 3)));
                        }
                    }
                }
            }

            // Cleared only after the loop, so every slot sees the flag in the same Update.
            if (reset == true)
                reset = false;

            // Only an infected soldier that is not levitating turns, shoots and regains infection;
            // otherwise the recovery timer below runs.
            if (IsInfected && !IsLevitating)
            {
                // Faces the player and aims 10 * Difficulty px per step toward them.
                if (parent.Player1.Frame_body.Position.X < Pos.X)
                {
                    FireDir = new Vector2(-10 * parent.Difficulty, 0f);
                    facing = SpriteEffects.None;
                }
                else
                {
                    FireDir = new Vector2(10 * parent.Difficulty, 0f);
                    facing = SpriteEffects.FlipHorizontally;
                }

                // Fires only when the player is within 1000 px horizontally and 150 px vertically.
                if (MathHelper.Distance(parent.Player1.Frame_body.Position.X, Pos.X) < 1000f && MathHelper.Distance(parent.Player1.Frame_body.Position.Y, Pos.Y) < 150)
                {
                    Fire();
                }

                if (parent.GameMode == false)
                    IsLevitating = false;

                firetime++;
                levitatingtimer++;
                uncontionstime = 0;

                // Regains 0.1 per active Update up to the maximum, e.g. going from 60 to 120 takes
                // 600 Updates.
                if (InfectionLevel < MaxInfectionlevel)
                    InfectionLevel += 0.1f;
                else
                    InfectionLevel = MaxInfectionlevel;
            }
            else
            {
                // The delay is 80000 - 10000 * Difficulty ms, e.g. 60000 ms at Difficulty 2, after
                // which the soldier is infected again at full level; this also runs while
                // levitating.
                uncontionstime += (float)time.ElapsedGameTime.TotalMilliseconds;
                if (uncontionstime > (80000 - parent.Difficulty * 10000))
                {
                    IsInfected = true;
                    InfectionLevel = MaxInfectionlevel;
                }
            }
        }

        public void Give_Damage(float amount)
        {
            // Only a drop below zero clamps to 0 and clears IsInfected; a hit landing exactly on 0
            // leaves IsInfected true while Draw already shows the downed sprite.
            InfectionLevel -= amount;
            if (InfectionLevel < 0)
            {
                InfectionLevel = 0;
                IsInfected = false;
            }
        }

        public void Draw(ref SpriteBatch sb)
        {
            // Bolts take the soldier's current facing for their flip, so bolts already in flight
            // flip when the soldier turns.
            for (int i = 0; i < Lazers.Length; i++)
            {
                if (Lazers[i].alive)
                {
                    sb.Draw(LazerSprite, Lazers[i].pos - parent.camera.pos - new Vector2(40, 7), null, Color.White, 0, Vector2.Zero, 1, facing, 0f);
                }
            }
            
            // A drained soldier is drawn with the downed texture flipped vertically and 30 px
            // lower, which takes precedence over levitation.
            if (InfectionLevel <= 0)
            {
                sb.Draw(parent.TexturePack.SolderLevitat, Pos - parent.camera.pos + new Vector2(0, 30), null, Color.White, 0, center, 1f, SpriteEffects.FlipVertically, 0f);
            }
            else if(!IsLevitating)
            {
                // When Selected and GameMode is false, the sprite is tinted red and the meter is
                // not drawn.
                if (Selected && parent.GameMode == false)
                {
                    sb.Draw(Sprite, Pos - parent.camera.pos, null, Color.Red, 0, center, 1f, facing, 0f);
                }
                else
                {
                    sb.Draw(Sprite, Pos - parent.camera.pos, null, Color.White, 0, center, 1f, facing, 0f);
                    // Draw the "Infection Meter"
                    if (InfectionLevel != MaxInfectionlevel && InfectionLevel != 0.0f)
                    {
                        // The meter shows only when the level is partly drained, and the fill is
                        // cropped to the fraction left, e.g. 60 of 120 draws half the bar's width.
                        sb.Draw(InfectionMetterOutline, Pos - center - parent.camera.pos - new Vector2(0, 10), Color.White);
                        float fInfection = InfectionLevel / MaxInfectionlevel;
                        sb.Draw(InfectionMetter, Pos - center - parent.camera.pos - new Vector2(0, 10), new Rectangle(0, 0, (int)(InfectionMetter.Width * fInfection), InfectionMetter.Height), Color.White);
                    }
                }
            }
            else
            {
                // Advances once per Draw and loops over 240 ticks: ticks 0-119 use the first
                // texture and ticks 120-239 the second.
                levitatingtimer++;
                if (levitatingtimer > 239)
                    levitatingtimer = 0;

                // Integer division makes the sprite bob. Up to tick 119, -60 - t / -4 goes from
                // -60 to -31, and from tick 120, -t / 4 goes from -30 to -59, so the sprite sinks,
                // then rises, and the loop joins without a jump.
                if (levitatingtimer > 119)
                    sb.Draw(LevitateTexture[levitatingtimer / 120], Pos - center - parent.camera.pos - new Vector2(0, levitatingtimer / 4), Color.White);
                else
                    sb.Draw(LevitateTexture[levitatingtimer / 120], Pos - center - parent.camera.pos + new Vector2(0, -60 - levitatingtimer / -4), Color.White);
            }
        }
    }

    /// <summary>
    /// Circle physics body driven by torque that keeps rolling one way and turns back after it
    /// stalls.
    /// </summary>
    public class RollingStoneClass
    {
        public bool Selected = false;
        public bool direction = true;

        public Body body;
        public Geom Col;
        Vector2 gravity;
        /// <summary>
        /// Counts consecutive Updates with a speed below 2.
        /// </summary>
        int timer;
        public Vector2 center;
        Game1 parent;

        public RollingStoneClass(Game1 theparent, Vector2 thepos)
        {
            parent = theparent;

            CreateCircleObj(thepos);
            gravity = Vector2.Zero;

            // Collisions are routed to the parent's RollingStondColEvent handler.
            Col.OnCollision += new CollisionEventHandler(parent.RollingStondColEvent);

            body.Tag = "rollingstone";
        }

        private void CreateCircleObj(Vector2 Pos)
        {
            Vector2 size = new Vector2(parent.TexturePack.RollingStonesTexture.Width, parent.TexturePack.RollingStonesTexture.Height);
            center = size / 2;

            // The radius is half the texture width; the body gets mass 20 and the geometry a
            // 16-edge circle.
            body = BodyFactory.Instance.CreateCircleBody(parent.physicsSimulator, (parent.TexturePack.RollingStonesTexture.Width / 2), 20);
            Col = GeomFactory.Instance.CreateCircleGeom(parent.physicsSimulator, body, (parent.TexturePack.RollingStonesTexture.Width / 2), 16);

            body.Position = Pos;
            body.IsStatic = false;
            Col.FrictionCoefficient = 1f;
            Col.RestitutionCoefficient = 0.2f;
        }

        public void Update()
        {
            // A speed of 2 or more resets the stall counter.
            if (body.LinearVelocity.Length() < 2)
                timer += 1;
            else
                timer = 0;

            // While moving, direction follows the X velocity: above 1 gives positive torque, below
            // 1 negative torque, and exactly 1 keeps the current direction.
            if (timer == 0)
            {
                if (body.LinearVelocity.X > 1)
                    direction = true;
                else if (body.LinearVelocity.X < 1)
                    direction = false;
            }

            // After 11 slow Updates in a row the direction flips. The next slow Update sets the
            // counter to 1, so velocity does not reset the new direction until the stone speeds up
            // again.
            if (timer > 10)
            {
                direction = !direction;
                timer = 0;
            }

            // Torque is scaled by mass, so how fast the stone spins up does not depend on its
            // mass.
            if (direction)
                body.ApplyTorque(100 * body.Mass);
            else
                body.ApplyTorque(-100 * body.Mass);
        }
    }
}
