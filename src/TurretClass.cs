/*
 * Runs enemy turrets: each Turretclass owns a physics body shaped from a texture's outline and a
 * pool of up to ten BulletClass shots in the shared physics simulator. Update aims the gun at
 * Player1 and calls Fire when the player is within TargetArea. It then ages each bullet and
 * removes it from the simulator when it leaves the view, lives too long or slows down. Collision
 * categories keep new bullets from hitting turrets: bullets are Cat2 and skip Cat3, while the gun
 * is Cat3 and skips Cat2, until a bullet lives more than 60 updates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
 using Microsoft.Xna;
 using Microsoft.Xna.Framework;
 using Microsoft.Xna.Framework.Graphics;
 using Microsoft.Xna.Framework.Input;
 using Microsoft.Xna.Framework.Audio;
 using FarseerGames.FarseerPhysics;
 using FarseerGames.FarseerPhysics.Dynamics;
 using FarseerGames.FarseerPhysics.Mathematics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Dynamics.Joints;
using FarseerGames.FarseerPhysics.Controllers;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{ 
    public class BulletClass
    {
        public Body body;
        public Geom Col;
        public Vector2 center;
        private Vector2 size;
        private Game1 parent;
        /// <summary>
        /// Counts the Turretclass.Update calls since the bullet was made.
        /// </summary>
        public float Lifetime = 0;
        public bool Alive = true;
        public BulletClass(Game1 theparent , Vector2 Pos , Vector2 Vel , Texture2D sprite)
        {
            parent = theparent;
            size = new Vector2(sprite.Width , sprite.Height);
            center = size / 2f;
            // Circle body with radius half the sprite width and mass 1; the geometry uses 16
            // edges.
            body = BodyFactory.Instance.CreateCircleBody(parent.physicsSimulator, sprite.Width / 2, 1);
            Col = GeomFactory.Instance.CreateCircleGeom(parent.physicsSimulator , body , sprite.Width/2 , 16);
            body.Position = Pos;
            body.Enabled = true;
            body.IsStatic = false;
            Col.FrictionCoefficient = 0.2f;
            body.RotationalDragCoefficient = 0.1f;
            Col.CollisionCategories = CollisionCategory.Cat2;
            Col.CollidesWith = CollisionCategory.All & ~CollisionCategory.Cat3;
            body.LinearVelocity = Vel;
            Col.Tag = "bullet";
            // Restitution 1 together with IgnoreGravity keeps the shot bouncing and travelling in
            // a line until it slows below the removal speed.
            Col.RestitutionCoefficient = 1;
            body.IgnoreGravity = true;
            
        }
    }
    public class Turretclass
    {
        public bool Selected = false;
        public Vector2 ForceLocation;
        public Vector2 ForceSize;
        public Body TurretGunBody;
        public Vector2 TurretGunCenter;
        public Geom TurretGunCol;
        
        /// <summary>
        /// Counts Update calls; Fire needs more than 100 of them between shots.
        /// </summary>
        private float TimeSinceFire = 0;
        private float LockRotation;
        
        /// <summary>
        /// Fixed pool of ten bullets, where a null slot is free.
        /// </summary>
        public BulletClass[] Bullets = new BulletClass[10];
       
        public float FireRate = 0;
        /// <summary>
        /// Distance from the player within which the gun aims and fires.
        /// </summary>
        public int TargetArea = 100;
        private Game1 parent;
        private bool reset = false;
        public Turretclass(Game1 theparent , Vector2 pos)
        {
            parent = theparent;
            CreateTurretGun(pos , 0);
            TurretGunCol.CollisionCategories = CollisionCategory.Cat3;
            TurretGunCol.CollidesWith = CollisionCategory.All & ~CollisionCategory.Cat2;
    
        }
        /// <summary>
        /// Fills the first free slot with a bullet whose velocity is (75, 0) rotated by the gun's
        /// angle; a rotation of pi/2 gives (0, 75). If all ten slots are busy, nothing fires and
        /// TimeSinceFire keeps growing, so the next freed slot fires at once. The sound plays at
        /// 0.8 * EffectVolume / 10 with a random pitch between 0 and 1.
        /// </summary>
        public void Fire()
        {
            if (TimeSinceFire > 100)
            {
                for (int i = 0; i < Bullets.Length; i++)
                {
                    if (Bullets[i] == null)
                    {
                        Bullets[i] = new BulletClass(parent, TurretGunBody.Position, Vector2.Transform(new Vector2(5, 0) * 15, Matrix.CreateRotationZ(TurretGunBody.Rotation)), parent.TexturePack.BulletTexture);
                        TimeSinceFire = 0;
                        parent.Soundsystem.EffectSystem.TurretFire.Play(0.8f * parent.Soundsystem.EffectSystem.EffectVolume / 10, (float)parent.Soundsystem.EffectSystem.randomNumber.NextDouble(), 0);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Only sets a flag. The next Update removes every bullet from the simulator, skips aiming
        /// for that tick and then clears the flag.
        /// </summary>
        public void Reset()
        {
            reset = true;
        }
        public void Update()
        {
            TimeSinceFire++;
            // Worked angle: a player directly to the right gives fromPlayer (-d, 0), so Atan2(d,
            // 0) - pi/2 = 0, and the shot travels along +X. A player directly below gives Atan2(0,
            // -d) - pi/2 = pi/2, so the shot travels along +Y.
            Vector2 fromPlayer = TurretGunBody.Position - parent.Player1.Frame_body.Position;
            LockRotation = (float)Math.Atan2(-fromPlayer.X, fromPlayer.Y);
            LockRotation -= MathHelper.PiOver2;
            if (!reset)
            {
                if (fromPlayer.Length() < TargetArea)
                {
                    TurretGunBody.Rotation = LockRotation;
                    TurretGunBody.AngularVelocity = 0;
                    Fire();
                }
            }
            for (int i = 0; i < Bullets.Length; i++)
            {
                if (Bullets[i] != null)
                {
                    if (reset)
                    {
                        parent.physicsSimulator.Remove(Bullets[i].body);
                        parent.physicsSimulator.Remove(Bullets[i].Col);
                        Bullets[i] = null;

                    }
                    else
                    {
                        Bullets[i].Lifetime++;
                       
                        // After 60 updates, a bullet can also hit turrets.
                        if (Bullets[i].Lifetime > 60)
                        {
                            Bullets[i].Col.CollidesWith = CollisionCategory.All;
                        }
                        // The view test subtracts the camera position, so it checks the bullet's
                        // screen position against ViewPort.
                        if ((!parent.ViewPort.Contains((int)(Bullets[i].body.Position.X - parent.camera.pos.X), (int)(Bullets[i].body.Position.Y - parent.camera.pos.Y))) || Bullets[i].Lifetime > 400 ||
                            Bullets[i].body.LinearVelocity.Length() < 10)
                        {
                            parent.physicsSimulator.Remove(Bullets[i].body);
                            parent.physicsSimulator.Remove(Bullets[i].Col);
                            Bullets[i] = null;
                        }
                    }
                }
            }
            if (reset)
            {
                reset = false;
            }
        }



        /// <summary>
        /// Reads the pixels of TurretData to trace a polygon outline, subdivides its edges to 40
        /// and stores the centroid. It then builds a body of mass 15 and its geometry at Pos. The
        /// constructor sets the collision categories only after this call, because this is where
        /// TurretGunCol is assigned.
        /// </summary>
        private void CreateTurretGun(Vector2 Pos, float inRotation)
        {
            uint[] textureData = new uint [parent.TexturePack.TurretData.Width*parent.TexturePack.TurretData.Height];
            parent.TexturePack.TurretData.GetData<uint>(textureData);
            Vertices verts = FarseerGames.FarseerPhysics.Collisions.Vertices.CreatePolygon(textureData,parent.TexturePack.TurretData.Width,parent.TexturePack.TurretData.Height);
            verts.SubDivideEdges(40);
            TurretGunCenter = verts.GetCentroid();
            TurretGunBody = BodyFactory.Instance.CreatePolygonBody(parent.physicsSimulator,verts, 15f);
            TurretGunCol = GeomFactory.Instance.CreatePolygonGeom(parent.physicsSimulator, TurretGunBody, verts, 0);
            TurretGunBody.Position = Pos;
            TurretGunBody.IsStatic = false;
            TurretGunBody.Rotation = inRotation;
            TurretGunBody.IgnoreGravity = true;
           

        }
    }
}
