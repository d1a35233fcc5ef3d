/*
 * Builds and drives a physics motorbike with a jointed rider inside the game's Farseer simulator.
 * The constructor picks the frame texture and creates the rider. BuildBike then creates the wheel,
 * shock and frame bodies and joins them to each other and to the rider. Reset removes those bodies
 * and joints and rebuilds them at a new position. Each frame the input methods (Accelerate, Break,
 * Boost, Flip and the like) set per-frame flags and apply torques or impulses; update then reads
 * those flags, runs boost, flip, scoring, crash and respawn logic, and clears the flags at its
 * end, so inputs must come before update. Collision callbacks on the wheels and the rider's head
 * set the grounded state and detach the rider, and Draw renders the bike, blinking for a while
 * after a respawn.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Dynamics.Springs;using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Dynamics.Joints;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;
using ProjectMercury;
using ProjectMercury.Emitters;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{




    /// <summary>
    /// Owns every physics body, geometry and joint of one bike-and-rider, and the per-frame state
    /// that links input calls, collision callbacks, update and Draw.
    /// </summary>
    public class PlayerClass
    {
        /// <summary>
        /// Frame position and rotation, recorded in update only when both wheels reported real
        /// contact since the previous update.
        /// </summary>
        Vector2 LastGroundPos;
        float LastRot;

        /// <summary>
        /// Torque scale for the driven wheel. Reset overwrites it from the selected bike's stats,
        /// so this initial value only holds until the first Reset.
        /// </summary>
        public float _Max_Accelaration = 1000000;


        /// <summary>
        /// Set by Boost and cleared at the end of every update, so a boost lasts only while Boost
        /// is called each frame.
        /// </summary>
        bool _Is_Boosting;
        /// <summary>
        /// Milliseconds of plain boosting, added in Accelerate. When it exceeds _Max_Boosting_Time
        /// the bike explodes; when not boosting it drains at _Max_Boosting_Time/3000 per ms, so a
        /// full bar of 2000 empties in 3000 ms.
        /// </summary>
        public float _Is_Boosting_Timer;
        public float _Max_Boosting_Time;
        /// <summary>
        /// Bonus boost granted on landing a flip; it stays on until _Flip_Boosting_Timer runs down
        /// to zero in update.
        /// </summary>
        public bool _Flip_Is_Boosting;
        /// <summary>
        /// Milliseconds of flip boost left; update subtracts elapsed time and adds time on each
        /// landed flip.
        /// </summary>
        public float _Flip_Boosting_Timer;
        /// <summary>
        /// Multiplier on throttle input and on wheel top speed while boosting; flip boosts use this
        /// value plus 0.1.
        /// </summary>
        public float Max_Boost_Power;

        /// <summary>
        /// Owning game: physics simulator, content, menus, level data, camera, sound and controller
        /// profile all come through this reference.
        /// </summary>
        Game1 Parent;

        public Body Frame_body;
        public Geom Frame_Collision_Detector;
        Vector2 startLoc = Vector2.Zero;

        LinearSpring sp1, sp2;

        /// <summary>
        /// Frame_Center is the centroid of the collision polygon, used as the sprite origin so the
        /// drawn frame lines up with the body.
        /// </summary>
        Vector2 Frame_Size;
        Vector2 Frame_Center;

        /// <summary>
        /// Ragdoll rider; its torso is pinned to the frame while riding and released on a crash.
        /// </summary>
        public PlayerBody Rider;

        /// <summary>
        /// The shocks are circle bodies with collision switched off; they only carry mass and act
        /// as pivots between the frame and the wheels.
        /// </summary>
        Body RearShock_body;
        Geom RearShock_Collision_Detector;
        Vector2 RearShock_Size;
        Vector2 RearShock_Center;

        Body FrontShock_body;
        Geom FrontShock_Collision_Detector;
        Vector2 FrontShock_Size;
        Vector2 FrontShock_Center;

        /// <summary>
        /// Wheel1 is the driven wheel that takes throttle, reverse and most grounded checks; it
        /// sits nearer the rear shock.
        /// </summary>
        public Body Wheel1_body;
        Geom Wheel1_Collision_Detector;
        Vector2 Wheel1_Size;
        Vector2 Wheel1_Center;

        public Body Wheel2_body;
        Geom Wheel2_Collision_Detector;
        Vector2 Wheel2_Size;
        Vector2 Wheel2_Center;

        /// <summary>
        /// Extra circle created by CreateDeathCheck; touching any response-enabled geometry throws
        /// the rider off.
        /// </summary>
        Body Death_Body;
        Geom Death_Col;
        Vector2 Death_Center;
        /// <summary>
        /// Set to false to request a respawn; the next update handles it.
        /// </summary>
        public bool Alive = true;
        /// <summary>
        /// Furthest frame X reached while riding, used to pick the respawn checkpoint. int.MinValue
        /// means nothing has been reached yet.
        /// </summary>
        public int LastPosX = int.MinValue;
        Texture2D Frame_Texture;

        /// <summary>
        /// Angle limits between a wheel and the shocks, built with infinite bounds so they limit
        /// nothing as created.
        /// </summary>
        AngleLimitJoint DiskBreak1, DiskBreak2;
        /// <summary>
        /// FlashingTimer counts down the post-respawn blinking in ms; Flasher cycles from 0 to 250
        /// ms and the bike is drawn only during the first 125 ms of each cycle.
        /// </summary>
        float FlashingTimer;
        float Flasher;

        /// <summary>
        /// Running total of landed rotations; each landing adds the measured turns plus 0.35.
        /// </summary>
        public float Flip_Counter;

        RevoluteJoint rj1, rj2, rj3, rj4, rj5;
        AngleLimitJoint alj1, alj2, alj3;
        AngleJoint aj1, aj2, aj3, aj4, aj5, aj6, aj7, aj8, aj9, aj10;
        RevoluteJoint Rider_To_Bike_J1, Rider_To_Bike_J2, Rider_To_Bike_J3, Rider_To_Bike_J4, Rider_To_Bike_J5;
        /// <summary>
        /// Snapshot of which level tokens were collected, so dying again at the same checkpoint
        /// restores that state.
        /// </summary>
        bool[] CheckPointTokens = new bool[10];

        bool _Is_Flipping_Left;
        bool _Is_Flipping_Right;

        /// <summary>
        /// Contact points and normal angles, kept in radians within [0, 2π).
        /// </summary>
        Vector2 Wheel1_Partical_Contact;
        public float Wheel1_Normal_Contact;
        Vector2 Wheel2_Partical_Contact;
        float Wheel2_Normal_Contact;

        /// <summary>
        /// Per-frame input flags, cleared at the end of update.
        /// </summary>
        bool _Is_Acclelerating;
        bool Breaking;
        int timer;

        /// <summary>
        /// Wheel grounded flags are set by collisions and stay true for up to 300 ms after the last
        /// contact, which smooths over brief bounces.
        /// </summary>
        public bool Wheel1_Grounded, Wheel2_Grounded;
        float Wheel1_Grounded_Time, Wheel2_Grounded_Time;

        bool Is_Doing_Rear_Wheely;
        float Rear_Wheely_Timer;
        float Front_Wheely_Timer;
        bool Is_Doing_Front_Wheely;
        /// <summary>
        /// Height gained above the last ground Y, tracked during air time and cleared whenever a
        /// wheel is grounded.
        /// </summary>
        float Rear_Score;
        float Front_Score;
        float Hight_Score;
        /// <summary>
        /// Y of the last ground contact; a smaller Y means higher on screen.
        /// </summary>
        float Last_Ground_Loc;
        public float Score;

        /// <summary>
        /// Set by a rear-wheel ground contact and cleared once that contact is more than 100 ms
        /// old.
        /// </summary>
        bool Break_Wheel_Grounded;
        /// <summary>
        /// True only if a wheel reported contact since the last update; unlike Wheel*_Grounded
        /// these have no grace period.
        /// </summary>
        bool _Acutual_Wheel1_Ground;
        bool _Acutual_Wheel2_Ground;

        /// <summary>
        /// Set by the boost explosion; 150 ms later update copies the post-processing frame into
        /// the menu screenshot ring.
        /// </summary>
        bool CaptureScreen;
        float CaptureScreenTimer;
        /// <summary>
        /// TotalRotation of the frame at takeoff, used to measure how far the bike turned in the
        /// air.
        /// </summary>
        float Last_Ground_Angle;
        bool Got_Last_Angle;
        /// <summary>
        /// Region index of the checkpoint used at the last respawn, or -1.
        /// </summary>
        int Last_Check_Point = -1;


        /// <summary>
        /// True only when both wheels count as grounded after the timeouts in update.
        /// </summary>
        public bool Grounded;

        /// <summary>
        /// False until the first Reset; once true, OnWheelCollison shifts the front-wheel contact
        /// angle by π.
        /// </summary>
        bool HaveRest = false;
        /// <summary>
        /// Recent wheel Y samples with running totals, fed and trimmed in Draw.
        /// </summary>
        Queue<float> wheel1queue = new Queue<float>();
        Queue<float> wheel2queue = new Queue<float>();

        /// <summary>
        /// Rider detached from the bike. After 30000 ms off the bike, update marks the player dead.
        /// </summary>
        public bool _Off_Bike;
        float _Off_Bike_Timer;

        /// <summary>
        /// The frame texture is chosen from CurrentBikeSelected 0 to 3; any other value leaves
        /// Frame_Texture null. The rider must exist before BuildBike, which rebuilds it and joints
        /// its torso to the frame. Boost and acceleration stats are loaded only by Reset.
        /// </summary>
        public PlayerClass(Game1 theparent, Vector2 pos)
        {
            HaveRest = false;
            Parent = theparent;

            if (Parent.Menus.CurrentBikeSelected == 0)
            { Frame_Texture = Parent.Content.Load<Texture2D>("Imgs\\Bikes\\frame"); }
            if (Parent.Menus.CurrentBikeSelected == 1)
            { Frame_Texture = Parent.Content.Load<Texture2D>("Imgs\\Bikes\\fram1"); }
            if (Parent.Menus.CurrentBikeSelected == 2)
            { Frame_Texture = Parent.Content.Load<Texture2D>("Imgs\\Bikes\\fram2"); }
            if (Parent.Menus.CurrentBikeSelected == 3)
            { Frame_Texture = Parent.Content.Load<Texture2D>("Imgs\\Bikes\\frame"); }
            // The rider gets a reference to the shared simulator so its parts live in the same
            // world as the bike.
            Rider = new PlayerBody(ref Parent.physicsSimulator, Parent);
           
            BuildBike(pos);
        }

        /// <summary>
        /// Tears the whole bike down and rebuilds it at pos. It snapshots token state, reloads
        /// stats from Parent._BikeSet[CurrentBike], removes every body, geometry and non-null joint
        /// from the simulator, then calls BuildBike. The bodies are removed without null checks
        /// because the constructor always ran BuildBike first.
        /// </summary>
        public void Reset(Vector2 pos)
        {
            // Exactly 10 token slots are snapshotted. A level with more tokens than this would not
            // fit the CheckPointTokens array.
            for (int w = 0; w < 10; w++)
            {
                if (Parent.GameTokens[w] != null)
                {
                    CheckPointTokens[w] = Parent.GameTokens[w].Collected;
                }
                else
                {
                    CheckPointTokens[w] = false;
                }
            }
            Last_Check_Point = -1;
            _Flip_Is_Boosting = false;

            Last_Ground_Angle = 0;
            Got_Last_Angle = false;

            Flip_Counter = 0;
            // Stats come from CurrentBike, while the constructor's texture choice uses
            // CurrentBikeSelected.
            _Max_Accelaration = Parent._BikeSet[Parent.Menus.CurrentBike]._Acceleration;

            _Max_Boosting_Time = Parent._BikeSet[Parent.Menus.CurrentBike]._Boost_Length;
            Max_Boost_Power = Parent._BikeSet[Parent.Menus.CurrentBike]._Boost_Power;

           
            // From now on the front-wheel contact angle is shifted by π in OnWheelCollison.
            HaveRest = true;
            Alive = true;
                Parent.physicsSimulator.Remove(Wheel1_body);
                Parent.physicsSimulator.Remove(Wheel2_body);
                Parent.physicsSimulator.Remove(Wheel1_Collision_Detector);
                Parent.physicsSimulator.Remove(Wheel2_Collision_Detector);
                Parent.physicsSimulator.Remove(Frame_body);
                Parent.physicsSimulator.Remove(Frame_Collision_Detector);
                Parent.physicsSimulator.Remove(RearShock_body);
                Parent.physicsSimulator.Remove(RearShock_Collision_Detector);
                Parent.physicsSimulator.Remove(FrontShock_body);
                Parent.physicsSimulator.Remove(FrontShock_Collision_Detector);

                // Joints are removed only when they exist; some may already have been removed by a
                // crash, or never created.
                if (rj1 != null)
                {
                    Parent.physicsSimulator.Remove(rj1);
                }


                if (rj2 != null)
                {
                    Parent.physicsSimulator.Remove(rj2);
                }

                if (rj3 != null)
                {
                    Parent.physicsSimulator.Remove(rj3);
                }
                
                if (rj4 != null)
                {
                    Parent.physicsSimulator.Remove(rj4);
                }
                if (rj5 != null) { Parent.physicsSimulator.Remove(rj5); }
                if (Rider_To_Bike_J1 != null) { Parent.physicsSimulator.Remove(Rider_To_Bike_J1); }
                if (sp1 != null)
                {
                    Parent.physicsSimulator.Remove(sp1);
                }

                if (sp2 != null)
                {
                    Parent.physicsSimulator.Remove(sp2);
                }

                if (alj1 != null)
                {
                    Parent.physicsSimulator.Remove(alj1);
                }

                if (alj2 != null)
                {
                    Parent.physicsSimulator.Remove(alj2);
                }

                if (alj3 != null)
                {
                    Parent.physicsSimulator.Remove(alj3);
                }

                if (aj1 != null)
                {
                    Parent.physicsSimulator.Remove(aj1);
                }

                if (aj2 != null)
                {
                    Parent.physicsSimulator.Remove(aj2);
                }

                if (aj3 != null)
                {
                    Parent.physicsSimulator.Remove(aj3);
                }

                if (aj4 != null)
                {
                    Parent.physicsSimulator.Remove(aj4);
                }

                if (aj5 != null)
                {
                    Parent.physicsSimulator.Remove(aj5);
                }

                if (aj6 != null)
                {
                    Parent.physicsSimulator.Remove(aj6);
                }

                if (aj7 != null)
                {
                    Parent.physicsSimulator.Remove(aj7);
                }
                if (aj8 != null)
                {
                    Parent.physicsSimulator.Remove(aj8);
                }
                if (aj9 != null)
                {
                    Parent.physicsSimulator.Remove(aj9);
                }
                if (aj10 != null)
                {
                    Parent.physicsSimulator.Remove(aj10);
                }

                if (DiskBreak1 != null)
                {
                    Parent.physicsSimulator.Remove(DiskBreak1);
                }

                if (DiskBreak2 != null)
                {
                    Parent.physicsSimulator.Remove(DiskBreak2);
                }

            // BuildBike zeroes Score and the wheely scores, so a caller that wants to keep the
            // score must save it first, as update does in wheely mode.
            BuildBike(pos);
            _Is_Boosting = false;
            _Is_Boosting_Timer = 0;

        }

        /// <summary>
        /// Adds a circle body whose radius is half the sprite width. Its geometry is in Cat10 and
        /// collides with everything except Cat1 and Cat10, so it ignores the bike's own parts,
        /// which are all Cat10. Contact calls OnDeathCheck.
        /// </summary>
        public void CreateDeathCheck(Vector2 Pos, int mass, float inRotation, Texture2D sprite)
        {
            Vector2 Size = new Vector2(sprite.Width, sprite.Height);
            Death_Center = Size / 2;

            Death_Body = BodyFactory.Instance.CreateCircleBody(Parent.physicsSimulator, sprite.Width / 2, mass);
            Death_Col = GeomFactory.Instance.CreateCircleGeom(Parent.physicsSimulator, Death_Body, sprite.Width / 2, 16);
            Death_Body.Position = Pos;
            Death_Body.Rotation = inRotation;
            Death_Col.FrictionCoefficient = 0.2f;
            Parent.physicsSimulator.Add(Death_Body);
            Parent.physicsSimulator.Add(Death_Col);
            Death_Body.RotationalDragCoefficient = 0.1f;

            Death_Col.CollidesWith = CollisionCategory.All & ~CollisionCategory.Cat1 & ~CollisionCategory.Cat10;
            Death_Col.CollisionCategories = CollisionCategory.Cat10;
            Death_Col.OnCollision += new CollisionEventHandler(OnDeathCheck);
        }
        /// <summary>
        /// Creates bike parts at fixed offsets from pos and wires them together. The rider is
        /// rebuilt first at pos-(50,130); then come the shocks, wheels and frame, because every
        /// joint after that needs all bodies to exist. The frame starts static, holding the bike
        /// frozen at the spawn point, and update keeps all grounded flags false while it stays
        /// static.
        /// </summary>
        public void BuildBike(Vector2 pos)
        {
            LastPosX = int.MinValue;
            Rider.Remove();
            Rider.Build(pos - new Vector2(50, 130));
            Score = 0;
            Rear_Score = 0;
            Front_Score = 0;
            // Running wheel-height totals must reset together with their queues, or the averages
            // in Draw would drift.
            wheel1tot = 0;
            wheel2tot = 0;
            wheel1queue.Clear();
            wheel2queue.Clear();
            CreateRearShock(new Vector2(35, 30) + pos, 250, Parent.Texture_Shock);
            CreateFrontShock(new Vector2(110, 40) + pos, 250, Parent.Texture_Shock);
            CreateWheels(new Vector2(22, 30) + pos, new Vector2(127, 31) + pos, 100, Parent.Texture_Wheel);
            CreateFrame(new Vector2(75, 0) + pos, 500, Parent.Texture_Bike_Frame);
            Frame_body.IsStatic = true;

            // Revolute joints pin each shock to the frame at a pivot, so the shocks swing like
            // swing-arms.
            rj1 = JointFactory.Instance.CreateRevoluteJoint(Parent.physicsSimulator, Frame_body, RearShock_body, new Vector2(41, 30) + pos);
            rj2 = JointFactory.Instance.CreateRevoluteJoint(Parent.physicsSimulator, Frame_body, FrontShock_body, new Vector2(100, 25) + pos);

            // Swing ranges relative to the frame: rear shock from -0.4 to 0.3 rad, front shock
            // from -0.6 to -0.2 rad. CreateFrontShock starts the front shock at -0.3, inside its
            // range.
            alj1 = JointFactory.Instance.CreateAngleLimitJoint(Parent.physicsSimulator, Frame_body, RearShock_body, -0.4f, 0.3f);
            alj2 = JointFactory.Instance.CreateAngleLimitJoint(Parent.physicsSimulator, Frame_body, FrontShock_body, -0.6f, -0.2f);

            DiskBreak1 = JointFactory.Instance.CreateAngleLimitJoint(Parent.physicsSimulator, Wheel1_body, RearShock_body, float.NegativeInfinity, float.PositiveInfinity);

            DiskBreak2 = JointFactory.Instance.CreateAngleLimitJoint(Parent.physicsSimulator, Wheel1_body, FrontShock_body, float.NegativeInfinity, float.PositiveInfinity);


            // Each wheel is pinned to its shock at its own centre, so it spins freely on the
            // shock.
            rj4 = JointFactory.Instance.CreateRevoluteJoint(Parent.physicsSimulator, RearShock_body, Wheel1_body, Wheel1_body.Position);
            rj5 = JointFactory.Instance.CreateRevoluteJoint(Parent.physicsSimulator, FrontShock_body, Wheel2_body, Wheel2_body.Position);

            // Very high friction gives the tyres grip for the wheel torque; zero restitution stops
            // the wheels bouncing.
            Wheel1_Collision_Detector.FrictionCoefficient = 400;
            Wheel1_Collision_Detector.RestitutionCoefficient = 0;
            Wheel2_Collision_Detector.FrictionCoefficient = 400;
            Wheel2_Collision_Detector.RestitutionCoefficient = 0;

            // OnWheelCollison reads these tags on geom1 to tell the wheels apart. Rear-wheel
            // ground contact also needs an untagged geom2.
            Wheel1_Collision_Detector.Tag = "wheel1";
            Wheel2_Collision_Detector.Tag = "wheel2";
            Frame_Collision_Detector.Tag = "bike";
            RearShock_Collision_Detector.Tag = "shock";
            FrontShock_Collision_Detector.Tag = "shock";
            Wheel1_Collision_Detector.OnCollision += new CollisionEventHandler(OnWheelCollison);
            Wheel2_Collision_Detector.OnCollision += new CollisionEventHandler(OnWheelCollison);

            // Pins the rider's torso to the frame at the torso's current position; Softness 0
            // makes the pin rigid.
            Rider_To_Bike_J1 = JointFactory.Instance.CreateRevoluteJoint(Parent.physicsSimulator, Rider._Torso_Body, Frame_body, Rider._Torso_Body.Position);
            Rider_To_Bike_J1.Softness = 0.0f;




            // Equal minimum and maximum lock the torso at -0.4 rad relative to the frame.
            // BiasFactor sets how hard the joint corrects drift.
            alj3 = JointFactory.Instance.CreateAngleLimitJoint(Parent.physicsSimulator, Rider._Torso_Body, Frame_body, -0.4f, -0.4f);
            alj3.Softness = 0f;
            alj3.BiasFactor = 0.3f;


            // Angle joints hold the ragdoll in a riding pose: legs bent, head level, forearms at
            // 2.5 rad. Crashes remove them so the body goes limp.
            aj2 = JointFactory.Instance.CreateAngleJoint(Parent.physicsSimulator, Rider._Torso_Body, Rider._Left_Leg_Top);
            aj2.TargetAngle = -2;
            aj3 = JointFactory.Instance.CreateAngleJoint(Parent.physicsSimulator, Rider._Left_Leg_Top, Rider._Left_Leg_Bottom);
            aj3.TargetAngle = 1;
            aj4 = JointFactory.Instance.CreateAngleJoint(Parent.physicsSimulator, Rider._Torso_Body, Rider._Right_Leg_Top);
            aj4.TargetAngle = -2;
            aj5 = JointFactory.Instance.CreateAngleJoint(Parent.physicsSimulator, Rider._Right_Leg_Top, Rider._Right_Leg_Bottom);
            aj5.TargetAngle = 1;
            aj6 = JointFactory.Instance.CreateAngleJoint(Parent.physicsSimulator, Rider._Torso_Body, Rider._Head);
            aj6.TargetAngle = 0;
            aj7 = JointFactory.Instance.CreateAngleJoint(Parent.physicsSimulator, Rider._Torso_Body, Rider._Left_Arm_Top);
            aj7.TargetAngle = 0;
            aj8 = JointFactory.Instance.CreateAngleJoint(Parent.physicsSimulator, Rider._Torso_Body, Rider._Left_Arm_Bottom);
            aj8.TargetAngle = 2.5f;
            aj9 = JointFactory.Instance.CreateAngleJoint(Parent.physicsSimulator, Rider._Torso_Body, Rider._Right_Arm_Top);
            aj9.TargetAngle = 0;
            aj10 = JointFactory.Instance.CreateAngleJoint(Parent.physicsSimulator, Rider._Torso_Body, Rider._Right_Arm_Bottom);
            aj10.TargetAngle = 2.5f;


            // Leg collision stays off while riding so the legs do not catch on the frame; every
            // crash path turns it back on.
            Rider._Left_Leg_Bottom_Col.CollisionEnabled = false;
            Rider._Left_Leg_Top_Col.CollisionEnabled = false;
            Rider._Right_Leg_Bottom_Col.CollisionEnabled = false;
            Rider._Right_Leg_Top_Col.CollisionEnabled = false;
            // A head hit anywhere counts as a crash through OnDeathCheck.
            Rider._Head_Col.OnCollision += new CollisionEventHandler(OnDeathCheck);


            _Off_Bike = false;
            _Off_Bike_Timer = 0;
        }

        /// <summary>
        /// Leans and rotates the bike anticlockwise. The lean animation steps toward frame 0 at
        /// most once per 25 ms. With the rear wheel grounded it applies a constant -20000 impulse.
        /// In the air, an existing anticlockwise spin slower than 2 gets 50000*(ω-1), so ω=-1 gives
        /// -100000. Spin at -2 or faster gets nothing, which caps it; a still or clockwise-spinning
        /// frame gets -50000.
        /// </summary>
        public void FlipLeft()
        {
            _Is_Flipping_Left = true;

            if (frameTimer > 25 && curframe > 0)
            {
                curframe--;
                frameTimer = 0;
            }

            if (Wheel1_Grounded)
            {
                Frame_body.ApplyAngularImpulse(-20000);
            }
            else
            {


                if (Frame_body.AngularVelocity < 0)
                {
                    if (Frame_body.AngularVelocity > -2)
                    {
                        Frame_body.ApplyAngularImpulse(50000 * (Frame_body.AngularVelocity - 1));
                    }
                }
                else
                {
                    Frame_body.ApplyAngularImpulse(-50000);
                }
            }
        }
        /// <summary>
        /// Mirror of FlipLeft without a grounded case: the animation steps toward frame 7, a
        /// clockwise spin below 2 gets 50000*(ω+1), and no impulse is added at 2 or more.
        /// </summary>
        public void FlipRight()
        {
            _Is_Flipping_Right = true;

            if (frameTimer > 25 && curframe < 7)
            {
                curframe++;
                frameTimer = 0;
            }

            if (Frame_body.AngularVelocity > 0)
            {
                if (Frame_body.AngularVelocity < 2)
                {
                    Frame_body.ApplyAngularImpulse(50000 * (Frame_body.AngularVelocity + 1));
                }
            }
            else
            {
                Frame_body.ApplyAngularImpulse(50000);
            }
        }

        /// <summary>
        /// Analog flip from a signed stick value. Cubing keeps the sign and softens small inputs:
        /// 0.5 becomes 0.125. Positive values rotate clockwise. Zero or negative values take the
        /// left branch, so zero still sets _Is_Flipping_Left and may step the animation, but
        /// applies zero impulse.
        /// </summary>
        public void Flip(float amount)
        {
            amount *= amount * amount;
            if (amount > 0)
            {
                _Is_Flipping_Right = true;
                if (frameTimer > 25 && curframe < 7)
                {
                    curframe++;
                    frameTimer = 0;
                }

                // Near the ground the push is gentler and stops once ω reaches 1: with ω=0 and
                // amount 1 the impulse is 25000.
                if (Grounded || Wheel2_Grounded)
                {
                    if (Frame_body.AngularVelocity < 1)
                    {
                        Frame_body.ApplyAngularImpulse(25000 * (Frame_body.AngularVelocity + 1) * amount);
                    }
                }
                else
                {
                    if (Frame_body.AngularVelocity > 0)
                    {
                        if (Frame_body.AngularVelocity < 2)
                        {
                            Frame_body.ApplyAngularImpulse(50000 * (Frame_body.AngularVelocity + 1) * amount);
                        }
                    }
                    else
                    {
                        Frame_body.ApplyAngularImpulse(50000 * amount);
                    }
                }
            }
            else
            {
                _Is_Flipping_Left = true;

                // The left branch steps the animation only once per 50 ms, half the rate of the
                // right branch.
                if(frameTimer >50) {
                    if (curframe > 0) {
                        curframe--;
                    }
                    frameTimer = 0;
                }

                // The cube is negative here; negating it gives a positive magnitude, so the signs
                // below match FlipLeft scaled by the stick amount.
                amount *= -1;
                if (Wheel1_Grounded)
                {
                    Frame_body.ApplyAngularImpulse(-50000 * amount);
                }
                else
                {


                    if (Frame_body.AngularVelocity < 0)
                    {
                        if (Frame_body.AngularVelocity > -2)
                        {
                            Frame_body.ApplyAngularImpulse(50000 * (Frame_body.AngularVelocity - 1) * amount);
                        }
                    }
                    else
                    {
                        Frame_body.ApplyAngularImpulse(-50000 * amount);
                    }
                }

            }
        }

        /// <summary>
        /// The circle radius is half the sprite width. The geometry is Cat10, collides with nothing
        /// and is disabled, so the shock only carries mass and joint pivots.
        /// </summary>
        private void CreateRearShock(Vector2 Pos1, int mass, Texture2D sprite)
        {
            RearShock_Size = new Vector2(sprite.Width, sprite.Height);
            RearShock_Center = RearShock_Size / 2;

            // rear shock 
            RearShock_body = BodyFactory.Instance.CreateCircleBody(sprite.Width / 2, mass);
            RearShock_Collision_Detector = GeomFactory.Instance.CreateCircleGeom(RearShock_body, sprite.Width / 2, 64);
            RearShock_body.Position = Pos1;
            RearShock_body.IsStatic = false;
            Parent.physicsSimulator.Add(RearShock_body);
            Parent.physicsSimulator.Add(RearShock_Collision_Detector);
            RearShock_Collision_Detector.CollisionCategories = CollisionCategory.Cat10;
            RearShock_Collision_Detector.CollidesWith = CollisionCategory.None;
            RearShock_Collision_Detector.CollisionEnabled = false;

        }
        private void CreateFrontShock(Vector2 Pos1, int mass, Texture2D sprite)
        {


            FrontShock_Size = new Vector2(sprite.Width, sprite.Height);
            FrontShock_Center = FrontShock_Size / 2;
            FrontShock_body = BodyFactory.Instance.CreateCircleBody(sprite.Width / 2, mass);
            FrontShock_Collision_Detector = GeomFactory.Instance.CreateCircleGeom(FrontShock_body, sprite.Width / 2, 64);
            FrontShock_body.Position = Pos1;
            FrontShock_body.IsStatic = false;
            // The starting tilt lies inside the front shock's -0.6 to -0.2 limit set in BuildBike.
            FrontShock_body.Rotation = -0.3f;
            Parent.physicsSimulator.Add(FrontShock_body);
            Parent.physicsSimulator.Add(FrontShock_Collision_Detector);

            FrontShock_Collision_Detector.CollisionCategories = CollisionCategory.Cat10;
            FrontShock_Collision_Detector.CollidesWith = CollisionCategory.None;

            FrontShock_Collision_Detector.CollisionEnabled = false;
        }
        /// <summary>
        /// Both wheels share the sprite, mass and radius. CollidesWith is All with the Cat1 and
        /// Cat10 bits toggled off, so the wheels hit the level but not each other, the frame or
        /// other Cat10 bodies.
        /// </summary>
        private void CreateWheels(Vector2 Pos1, Vector2 Pos2, int mass, Texture2D sprite)
        {
            Wheel1_Size = new Vector2(sprite.Width, sprite.Height);
            Wheel1_Center = Wheel1_Size / 2;
            Wheel1_body = BodyFactory.Instance.CreateCircleBody(sprite.Width / 2, mass);
            Wheel1_Collision_Detector = GeomFactory.Instance.CreateCircleGeom(Wheel1_body, sprite.Width / 2, 64);
            Wheel1_body.Position = Pos1;
            Wheel1_body.IsStatic = false;
            Wheel2_Size = new Vector2(sprite.Width, sprite.Height);
            Wheel2_Center = Wheel2_Size / 2;
            Wheel2_body = BodyFactory.Instance.CreateCircleBody(sprite.Width / 2, mass);
            Wheel2_Collision_Detector = GeomFactory.Instance.CreateCircleGeom(Wheel2_body, sprite.Width / 2, 64);
            Wheel2_body.Position = Pos2;
            Wheel2_body.IsStatic = false;
            // wheel 1
            Parent.physicsSimulator.Add(Wheel1_body);
            Parent.physicsSimulator.Add(Wheel1_Collision_Detector);

            // wheel 2
            Parent.physicsSimulator.Add(Wheel2_body);
            Parent.physicsSimulator.Add(Wheel2_Collision_Detector);
            Wheel1_Collision_Detector.CollisionCategories = CollisionCategory.Cat10;
            Wheel1_Collision_Detector.CollidesWith = CollisionCategory.All ^ CollisionCategory.Cat1 ^ CollisionCategory.Cat10;
            Wheel2_Collision_Detector.CollisionCategories = CollisionCategory.Cat10;
            Wheel2_Collision_Detector.CollidesWith = CollisionCategory.All ^ CollisionCategory.Cat1 ^ CollisionCategory.Cat10;


        }
        /// <summary>
        /// Traces a collision polygon from the frame texture's pixel data and subdivides its edges
        /// with 40 as the limit. The shape always comes from Parent.Texture_Bike_Frame, whatever
        /// frame texture was chosen for drawing. Inertia and drag are then overridden: with mass
        /// 500, inertia is 500*29044/6 ≈ 2,420,333 and rotational drag is 0.1*500*10 = 500.
        /// </summary>
        private void CreateFrame(Vector2 Pos, int mass, Texture2D sprite)
        {
            Frame_Size = new Vector2(sprite.Width, sprite.Height);

            uint[] textureData = new uint[sprite.Width * sprite.Height];

            sprite.GetData<uint>(textureData);

            Vertices verts = Vertices.CreatePolygon(textureData, sprite.Width, sprite.Height);

            verts.SubDivideEdges(40);



            Frame_Center = verts.GetCentroid();

            // frame 
            Frame_body = BodyFactory.Instance.CreatePolygonBody(verts, mass);
            Frame_Collision_Detector = GeomFactory.Instance.CreatePolygonGeom(Frame_body, verts, 0);
            Frame_body.Position = Pos;
            Parent.physicsSimulator.Add(Frame_body);
            Parent.physicsSimulator.Add(Frame_Collision_Detector);
            Frame_Collision_Detector.CollisionCategories = CollisionCategory.Cat10;
            Frame_Collision_Detector.CollidesWith = CollisionCategory.All ^ CollisionCategory.Cat1 ^ CollisionCategory.Cat10;

            Frame_body.MomentOfInertia = (Frame_body.Mass * 29044) / 6;
            Frame_body.RotationalDragCoefficient = 0.1f * Frame_body.Mass * 10;
        }


        /// <summary>
        /// Drives the rear wheel. It does nothing if Break already ran this frame. Ground particles
        /// need real contact since the last update. Torque needs only the lingering grounded flag,
        /// and it tapers linearly to zero at the wheel top speed.
        /// </summary>
        public void Accelerate(float amount)
        {
            if (!Breaking)
            {

                if (_Acutual_Wheel1_Ground)
                {
                    // & binds tighter than ||, so rocks are used when the stage is "wacky" and the
                    // option is above 0, or the option is 0 and the wheel is past x 1700;
                    // everything else gets dust.
                    if (Parent.Menus.DifStages == "wacky" & Parent.Menus.Menus.Current_Option > 0 || Parent.Menus.DifStages == "wacky" && Parent.Menus.Menus.Current_Option == 0 && Wheel1_body.Position.X > 1700)
                    {
                        if (_Is_Boosting || _Flip_Is_Boosting)
                        {
                            BuildEmiters.RockEmitter[0].ReleaseQuantity = 6;
                        }
                        else
                        {
                            BuildEmiters.RockEmitter[0].ReleaseQuantity = 2;
                        }
                        BuildEmiters.RockEmitter.Trigger(Wheel1_body.Position + new Vector2(0, 30));
                    }
                    else
                    {
                        if (_Is_Boosting || _Flip_Is_Boosting)
                        {
                            BuildEmiters.DustCloudEmitter[0].ReleaseQuantity = 6;
                            BuildEmiters.DustCloudEmitter[1].ReleaseQuantity = 6;
                            BuildEmiters.DustCloudEmitter[2].ReleaseQuantity = 6;
                        }
                        else
                        {
                            BuildEmiters.DustCloudEmitter[0].ReleaseQuantity = 2;
                            BuildEmiters.DustCloudEmitter[1].ReleaseQuantity = 2;
                            BuildEmiters.DustCloudEmitter[2].ReleaseQuantity = 2;
                        }
                        BuildEmiters.DustCloudEmitter.Trigger(Wheel1_body.Position + new Vector2(0, 30));
                    }
                }

                float toadd;
                toadd = amount;
                if (_Is_Boosting || _Flip_Is_Boosting)
                {
                    // Flames spawn at (45,5) in frame space, rotated with the frame, behind its
                    // centre and in screen coordinates. They point opposite the frame's heading.
                    BuildEmiters.FlameEmitter.Trigger(Frame_body.Position - Parent.camera.pos - Vector2.Transform(new Vector2(45, 5), Matrix.CreateRotationZ(Frame_body.Rotation)));
                    ((ConeEmitter)BuildEmiters.FlameEmitter[0]).Direction = Frame_body.Rotation + MathHelper.Pi;
                    ((ConeEmitter)BuildEmiters.FlameEmitter[1]).Direction = Frame_body.Rotation + MathHelper.Pi;


                    // Flip boost multiplies throttle by Max_Boost_Power+0.1, or 1.1 when the power
                    // is 0. Plain boost uses Max_Boost_Power itself, so a bike with 0 power gets
                    // no throttle from a plain boost.
                    if (_Flip_Is_Boosting)
                    {
                        if (Max_Boost_Power == 0)
                        {
                            toadd = amount * 1.1f;
                        }
                        else
                        {
                            toadd = amount * (Max_Boost_Power + 0.1f);
                        }
                    }
                    else
                    {
                        toadd = amount * Max_Boost_Power;
                    }
                    // Only plain boosting heats the overheat timer; flip boosts are free.
                    if (!_Flip_Is_Boosting)
                    {
                        _Is_Boosting_Timer += (float)Parent.GloableTimeSpan.ElapsedGameTime.TotalMilliseconds;
                    }
                }

                // Top speed in units of wheel ω*10 is 80, scaled by the boost multiplier and
                // capped at 100. Power 1.5 gives 120, capped to 100; a flip boost with power 0
                // gives 88.
                float WheelTopSpeed = 80;
                if (_Is_Boosting || _Flip_Is_Boosting)
                {
                    if (_Flip_Is_Boosting)
                    {
                        if (Max_Boost_Power == 0)
                        {
                            WheelTopSpeed *= 1.1f;
                        }
                        else
                        {
                            WheelTopSpeed *= (Max_Boost_Power + 0.1f);
                        }
                    }
                    else
                    {
                        WheelTopSpeed *= Max_Boost_Power;
                    }
                    if (WheelTopSpeed > 100)
                    {
                        WheelTopSpeed = 100f;
                    }
                }
                float SpeedInWheelsTPS = Wheel1_body.AngularVelocity * 10;
                if (Wheel1_Grounded)
                {
                    if (SpeedInWheelsTPS < WheelTopSpeed)
                    {
                        {
                            // Torque falls off as speed nears the top: at ω=4 the speed is 40, so
                            // with top 80 the factor is (80-40)/80 = 0.5.
                            Wheel1_body.ApplyTorque(_Max_Accelaration * toadd * ((WheelTopSpeed - SpeedInWheelsTPS) / WheelTopSpeed));
                        }
                    }
                }
                else
                {
                    // In the air the wheel may only spin up to 30% of top speed, and with a tenth
                    // of the scale. With top 80 the limit is 24, and from rest the torque is
                    // 2*0.1*24/80 = 0.06 of the full scale times toadd.
                    if (SpeedInWheelsTPS < WheelTopSpeed * 0.3f)
                    {
                        {
                            Wheel1_body.ApplyTorque(_Max_Accelaration * 2 * toadd * ((WheelTopSpeed * 0.3f - SpeedInWheelsTPS) / (WheelTopSpeed) * 0.1f));
                        }
                    }
                }

                _Is_Acclelerating = true;
            }
        }

        /// <summary>
        /// Applies a fixed backward torque until the rear wheel spins at -12 rad/s, which caps
        /// reverse speed.
        /// </summary>
        public void Reverse()
        {
            if (Wheel1_body.AngularVelocity > -12f)
            {
                Wheel1_body.ApplyTorque(-350000);
            }
        }




        /// <summary>
        /// Damps both wheels' spin directly instead of using torque. Amount 1 keeps 75% of rear and
        /// 55% of front spin per call. When both wheels are slower than amount, the factors become
        /// 0.4 and 0.6; when both are below 0.1*amount, both keep 90%. Clearing torque first
        /// cancels any throttle torque already applied this frame.
        /// </summary>
        public void Break(float amount)
        {
             float rearFactor = 1f - 0.25f * amount;
             float frontFactor = 1f - 0.45f * amount;
             Wheel1_body.ClearTorque();
             Wheel2_body.ClearTorque();
             if (Math.Abs(Wheel1_body.AngularVelocity) < 1f * amount && Math.Abs(Wheel2_body.AngularVelocity) < 1f * amount)
             {
                 rearFactor = 1f - 0.6f * amount;
                 frontFactor = 1f - 0.4f * amount;
             }
             if (Math.Abs(Wheel1_body.AngularVelocity) < 0.1 * amount && Math.Abs(Wheel2_body.AngularVelocity) < 0.1 * amount)
             {
                 rearFactor = 1f - 0.1f *amount;
                 frontFactor = 1f - 0.1f * amount;
             }
             Wheel1_body.AngularVelocity *= rearFactor;
             Wheel2_body.AngularVelocity *= frontFactor;

             // update uses this flag to lock slow grounded wheels through their moment of inertia,
             // and Accelerate ignores input while it is set.
             Breaking = true;
        }

        
        /// <summary>
        /// Requests boosting for this frame only. It is refused while the rider is off the bike or
        /// when the bike has no boost time.
        /// </summary>
        public void Boost()
        {
            if (!_Off_Bike)
            {
                if (_Max_Boosting_Time > 0)
                {  
                    _Is_Boosting = true;
                    return;
                }
            }

        }

        /// <summary>
        /// Per-frame step, run after this frame's input calls. Its order matters: landing and flip
        /// bonus, screenshot, rider mass, crash timeout and respawn, sound and progress, overheat
        /// explosion, boost decay, wheely scoring, damping, grounded timeouts, brake lock, and
        /// finally clearing the per-frame flags.
        /// </summary>
        public void update(ref GameTime time)
        {
            if (_Flip_Boosting_Timer > 0)
            {
                // The flip boost counts down from Parent.GloableTimeSpan rather than the time
                // argument.
                _Flip_Boosting_Timer -= (float)Parent.GloableTimeSpan.ElapsedGameTime.TotalMilliseconds;
            }
            else
            {
                _Flip_Is_Boosting = false;
            }
            // Grounded here is the value set at the end of the previous update. Takeoff records
            // the frame's TotalRotation once, and landing measures the turn.
            if (!Grounded)
            {
                if (!Got_Last_Angle)
                {
                    Got_Last_Angle = true;
                    Last_Ground_Angle = Frame_body.TotalRotation;
                }
            }
            else
            {
                if (Got_Last_Angle)
                {
                    Got_Last_Angle = false;
                    // Turns are |Δangle|/2π + 0.35, so a landing counts as a flip after about 0.65
                    // of a revolution. A full 2π spin gives 1.35: the counter gains 1.35 and the
                    // flip boost gains 1.35*623 ≈ 841 ms.
                    if (MathHelper.Distance(Last_Ground_Angle, Frame_body.TotalRotation) / (MathHelper.Pi * 2) + 0.35f > 1)
                    {
                        Flip_Counter += MathHelper.Distance(Last_Ground_Angle, Frame_body.TotalRotation) / (MathHelper.Pi * 2) + 0.35f;
                        // A negative leftover timer is zeroed first so it does not eat into the
                        // new bonus.
                        if (_Flip_Boosting_Timer < 0)
                        {
                            _Flip_Boosting_Timer = 0;
                        }
                        _Flip_Is_Boosting = true;
                        _Flip_Boosting_Timer += ((MathHelper.Distance(Last_Ground_Angle, Frame_body.TotalRotation) / (MathHelper.Pi * 2) + 0.35f) * 623);

                    }
                }
            }

            if (CaptureScreen)
            {
                CaptureScreenTimer += (float)time.ElapsedGameTime.TotalMilliseconds;
                // The 150 ms delay comes after the explosion. The capture copies the
                // post-processing target into a new texture in a ten-slot ring in Menus.Screens,
                // wrapping from 9 back to 0.
                if (CaptureScreenTimer > 150)
                {
                    uint[] pixels = new uint[Parent.Post_Proccessing_Texture.Width * Parent.Post_Proccessing_Texture.Height];
                    Parent.Post_Proccessing_Texture.GetData<uint>(pixels);
                    Parent.Menus.Screens[Parent.Menus._Next_Bg_To_Add_To] = new Texture2D(Parent.GraphicsDevice, Parent.Post_Proccessing_Texture.Width, Parent.Post_Proccessing_Texture.Height, Parent.Post_Proccessing_Texture.LevelCount > 1, Parent.Post_Proccessing_Texture.Format);
                    Parent.Menus.Screens[Parent.Menus._Next_Bg_To_Add_To].SetData<uint>(pixels);
                    Parent.Menus._Next_Bg_To_Add_To++;
                    if (Parent.Menus._Next_Bg_To_Add_To > 9)
                    {
                        Parent.Menus._Next_Bg_To_Add_To = 0;
                    }
                    CaptureScreen = false;
                    CaptureScreenTimer = 0;
                }
            }
            // The rider's parts are heavier while detached and light while riding, so they barely
            // load the bike. The masses are reapplied every frame.
            if (_Off_Bike)
            {
                Rider._Head.Mass = 10;
                Rider._Torso_Body.Mass = 10;
                Rider._Right_Arm_Top.Mass = 10;
                Rider._Right_Arm_Bottom.Mass = 10;
                Rider._Left_Arm_Top.Mass = 10;
                Rider._Left_Arm_Bottom.Mass = 10;
                Rider._Right_Leg_Top.Mass = 10;
                Rider._Right_Leg_Bottom.Mass = 10;
                Rider._Left_Leg_Bottom.Mass = 10;
                Rider._Left_Leg_Top.Mass = 10;
            }
            else
            {
                Rider._Head.Mass = 3;
                Rider._Torso_Body.Mass = 3;
                Rider._Right_Arm_Top.Mass = 3;
                Rider._Right_Arm_Bottom.Mass = 3;
                Rider._Left_Arm_Top.Mass = 3;
                Rider._Left_Arm_Bottom.Mass = 3;
                Rider._Right_Leg_Top.Mass = 3;
                Rider._Right_Leg_Bottom.Mass = 3;
                Rider._Left_Leg_Bottom.Mass = 3;
                Rider._Left_Leg_Top.Mass = 3;
            }
            // While the frame is frozen at a spawn point, nothing counts as grounded, so no flip
            // or wheely logic runs.
            if (Frame_body.IsStatic == true)
            {
                Grounded = false;
                Wheel1_Grounded = false;
                Wheel2_Grounded = false;
            }

            // With no flip input, the lean animation eases back toward neutral frame 3, one step
            // per 25 ms.
            if (!_Is_Flipping_Left && !_Is_Flipping_Right && frameTimer > 25)
            {
                if (curframe < 3)
                {
                    curframe++;
                    frameTimer = 0;
                }
                else if (curframe > 3)
                {
                    curframe--;
                    frameTimer = 0;
                }
            }
            frameTimer += (float)time.ElapsedGameTime.TotalMilliseconds;

            if (_Off_Bike)
            {
                _Off_Bike_Timer += (float)time.ElapsedGameTime.TotalMilliseconds;
                // After 30 s off the bike the player is marked dead, and the respawn block below
                // runs in this same update.
                if (_Off_Bike_Timer > 30000)
                {
                    _Off_Bike = false;
                    Alive = false;
                }
            }
            // Picks the respawn point from type-6 regions, which are expected in ascending X
            // order. The scan deactivates each region it passes and stops at the first checkpoint
            // starting at or beyond LastPosX. The respawn X is the smaller of that region's right
            // edge and LastPosX: for a region at X 1000 and width 200, LastPosX 1100 gives 1100
            // and LastPosX 1500 gives 1200. The Y is the region's top.
            if (!Alive)
            {
                Vector2 RespawnPos = Vector2.Zero;
                int CheckPoint = -1;
                for (int r = 0; r < Parent.RegionPointer; r++)
                {
                    if (Parent.GameRegions[r] != null)
                    {
                        Parent.GameRegions[r].Activated = false;
                        if (Parent.GameRegions[r].Type == 6)
                        {
                            if (Parent.GameRegions[r].Rect.X >= LastPosX)
                            {
                                break;
                            }
                            RespawnPos.X = Parent.GameRegions[r].Rect.X + Parent.GameRegions[r].Rect.Width;
                            if (LastPosX < Parent.GameRegions[r].Rect.X + Parent.GameRegions[r].Rect.Width)
                            {
                                RespawnPos.X = LastPosX;
                            }
                            RespawnPos.Y = Parent.GameRegions[r].Rect.Y;
                            CheckPoint = r;
                        }
                    }
                }

                // If no checkpoint was passed, RespawnPos stays at zero: the rider goes back to the
                // last type-0 checkpoint snapshot if one was taken, else the whole level restarts.
                if (RespawnPos != Vector2.Zero)
                {
                    // Dying again at the same checkpoint restores the token snapshot. A new
                    // checkpoint instead resets tokens beyond the respawn X to the level's saved
                    // collected state and takes a new snapshot.
                    if (Last_Check_Point == CheckPoint && Last_Check_Point != -1)
                    {
                        for (int t = 0; t < Parent.tokenpointer; t++)
                        {
                            if (Parent.GameTokens[t] != null)
                            {
                                Parent.GameTokens[t].Collected = CheckPointTokens[t];
                            }
                        }
                    }
                    else
                    {
                        for (int t = 0; t < Parent.tokenpointer; t++)
                        {
                            if (Parent.GameTokens[t] != null && Parent.GameTokens[t].body.Position.X > RespawnPos.X)
                            {
                                Parent.GameTokens[t].Collected = Parent.GameTokensColledted[t];
                            }
                        }
                        for (int t = 0; t < Parent.tokenpointer; t++)
                        {
                            if (Parent.GameTokens[t] != null)
                            {
                                CheckPointTokens[t] = Parent.GameTokens[t].Collected;
                            }
                        }
                    }

                    // Wheely mode keeps the score through the rebuild, minus 50 per death: 120
                    // becomes 70.
                    float KeptScore = 0;
                    if (Parent.GameMode_Wheely)
                    {
                        KeptScore = Score - 50;
                    }
                    Reset(RespawnPos);
                    if (Parent.GameMode_Wheely)
                    {
                        Score = KeptScore;
                    }
                    // The bike respawns upright and frozen, blinking for 3 s.
                    FlashingTimer = 3000;
                    Flasher = 0;
                    Frame_body.Rotation = 0;
                    Frame_body.IsStatic = true;
                    Last_Check_Point = CheckPoint;
                }
                else if (Parent.GotCheckPoint)
                {
                    Parent.LoadCheckPointLoc();
                }
                else
                {
                    Parent.LoadLevelStart(true);
                    Last_Check_Point = -1;
                }
            }
            else
            {
                if (!_Off_Bike)
                {
                    // Engine pitch and large rumble follow rear-wheel spin, tripled while boosting
                    // and halved in the air. Rumble is set only when no large rumble is already
                    // running.
                    if (_Is_Boosting || _Flip_Is_Boosting)
                    {
                        Parent.Soundsystem.EffectSystem.PlayBikeEnign(Wheel1_body.AngularVelocity * 3);
                        if (Parent.ProfileOne.Rumble_Large_Time <= 0)
                        {
                            if (Grounded)
                            {
                                Parent.ProfileOne.SetLRumble((Math.Abs(Wheel1_body.AngularVelocity * 3)) / 40f, 33);
                            }
                            else
                            {
                                Parent.ProfileOne.SetLRumble((Math.Abs(Wheel1_body.AngularVelocity * 3)) / 80f, 33);
                            }
                        }
                       
                    }
                    else
                    {
                        Parent.Soundsystem.EffectSystem.PlayBikeEnign(Wheel1_body.AngularVelocity);
                        if (Parent.ProfileOne.Rumble_Large_Time <= 0)
                        {


                            if (Grounded)
                            {
                                Parent.ProfileOne.SetLRumble((Math.Abs(Wheel1_body.AngularVelocity / 20)), 33);
                            }
                            else
                            {
                                Parent.ProfileOne.SetLRumble((Math.Abs(Wheel1_body.AngularVelocity / 40)), 33);
                            }
                        }
                    }
                    
                }


                if (!_Off_Bike)
                {
                    // Progress is recorded only while riding and moving, so the frozen spawn and a
                    // crashed bike's tumble do not advance the checkpoint.
                    if (!Frame_body.IsStatic && LastPosX < Frame_body.Position.X)
                    {
                        LastPosX = (int)Frame_body.Position.X;
                    }
                }
            }

            // The real-contact flags are consumed here; collision callbacks set them again before
            // the next update.
            if (_Acutual_Wheel1_Ground && _Acutual_Wheel2_Ground)
            {
                LastGroundPos = Frame_body.Position;
                LastRot = Frame_body.Rotation;
            }
            _Acutual_Wheel2_Ground = false;
            _Acutual_Wheel1_Ground = false;

            // Overheat: boosting past the maximum time explodes the bike. All rider and bike
            // joints are removed so it falls apart, the legs collide again, and the frame and
            // torso are kicked upward, which also starts the screenshot.
            if (_Is_Boosting && _Max_Boosting_Time > 0 && _Is_Boosting_Timer > _Max_Boosting_Time)
            {
                BuildEmiters.ExsplotionEmitter.Trigger(Frame_body.Position);
                Parent.ProfileOne.SetSRumble(1f, 1000, false);
                Parent.ProfileOne.SetLRumble(0.3f, 1000, false);

                _Off_Bike = true;
                _Off_Bike_Timer = 0;
                Parent.Soundsystem.EffectSystem.PlayExplotion(3);
                Parent.camera.ShakeCam(20);
                CaptureScreen = true;
                if (Rider_To_Bike_J1 != null) { Parent.physicsSimulator.Remove(Rider_To_Bike_J1); }
                if (alj3 != null) { Parent.physicsSimulator.Remove(alj3); }
                if (aj1 != null) { Parent.physicsSimulator.Remove(aj1); }
                if (aj2 != null) { Parent.physicsSimulator.Remove(aj2); }
                if (aj3 != null) { Parent.physicsSimulator.Remove(aj3); }
                if (aj4 != null) { Parent.physicsSimulator.Remove(aj4); }
                if (aj5 != null) { Parent.physicsSimulator.Remove(aj5); }
                if (aj6 != null) { Parent.physicsSimulator.Remove(aj6); }
                if (aj7 != null) { Parent.physicsSimulator.Remove(aj7); }
                if (aj8 != null) { Parent.physicsSimulator.Remove(aj8); }
                if (aj9 != null) { Parent.physicsSimulator.Remove(aj9); }
                if (aj10 != null) { Parent.physicsSimulator.Remove(aj10); }


                if (rj1 != null) { Parent.physicsSimulator.Remove(rj1); }
                if (rj2 != null) { Parent.physicsSimulator.Remove(rj2); }
                if (rj3 != null) { Parent.physicsSimulator.Remove(rj3); }
                if (rj4 != null) { Parent.physicsSimulator.Remove(rj4); }
                if (rj5 != null) { Parent.physicsSimulator.Remove(rj5); }


                if (sp1 != null) { Parent.physicsSimulator.Remove(sp1); }
                if (sp2 != null) { Parent.physicsSimulator.Remove(sp2); }
                Rider._Left_Leg_Bottom_Col.CollisionEnabled = true;
                Rider._Left_Leg_Top_Col.CollisionEnabled = true;
                Rider._Right_Leg_Bottom_Col.CollisionEnabled = true;
                Rider._Right_Leg_Top_Col.CollisionEnabled = true;
                Frame_body.ApplyForceAtLocalPoint(new Vector2(100, -300) * Frame_body.Mass, new Vector2(-150, 0));
                Rider._Torso_Body.ApplyForce(new Vector2(1150, -3600) * Rider._Torso_Body.Mass);
            }
            // While not boosting, the overheat timer drains and stops at 0.
            if (!_Is_Boosting && _Max_Boosting_Time > 0)
            {
                _Is_Boosting_Timer -= (float)time.ElapsedGameTime.TotalMilliseconds * (_Max_Boosting_Time / 3000);
                if (_Is_Boosting_Timer < 0)
                {
                    _Is_Boosting_Timer = 0;
                }
            }
            // The boost must be requested again next frame.
            _Is_Boosting = false;



            // Records the peak height above the last ground Y once it exceeds 100 units. Y grows
            // downward, so a smaller frame Y means higher.
            if (MathHelper.Distance(Last_Ground_Loc, Frame_body.Position.Y) > 100f)
            {
                if (Last_Ground_Loc > Frame_body.Position.Y)
                {
                    if (MathHelper.Distance(Last_Ground_Loc, Frame_body.Position.Y) > Hight_Score)
                    {
                        Hight_Score = MathHelper.Distance(Last_Ground_Loc, Frame_body.Position.Y);
                    }
                }
            }

            // A rear-wheel wheely scores |vx| points per second: 500 ms at vx 20 adds 10.
            if (Wheel1_Grounded == true && Wheel2_Grounded == false && !_Off_Bike)
            {
                Rear_Wheely_Timer += (float)time.ElapsedGameTime.TotalMilliseconds;
                Score += (float)time.ElapsedGameTime.TotalMilliseconds*Math.Abs(Frame_body.LinearVelocity.X)/1000f;
            }

            // Coasting in the air without throttle slows the rear wheel by 5% each update.
            if (Wheel1_Grounded == false && !_Off_Bike && !_Is_Acclelerating)
            {
                Wheel1_body.AngularVelocity *= 0.95f;
            }

            if (Wheel1_Grounded == false && Wheel2_Grounded == true && !_Off_Bike)
            {
                Front_Wheely_Timer += (float)time.ElapsedGameTime.TotalMilliseconds;
                Score += (float)time.ElapsedGameTime.TotalMilliseconds * Math.Abs(Frame_body.LinearVelocity.X) / 1000f;
            }

            if (Wheel1_Grounded && Wheel2_Grounded)
            {
                Rear_Wheely_Timer = 0;
                Front_Wheely_Timer = 0;
                Rear_Score = 0;
                Front_Score = 0;
                Hight_Score = 0;
            }
            // Constant opposite torques push the shocks against their angle limits, acting as
            // suspension springs.
            FrontShock_body.ApplyTorque(120000);
            RearShock_body.ApplyTorque(-120000);

               // The frame's spin is damped 5% each update, so flips need continuous input.
               Frame_body.AngularVelocity *= 0.95f;

            // The grounded flag lapses 300 ms after the last contact, because OnWheelCollison
            // zeroes this clock on every hit. The rear wheel also sets the ground Y, and the front
            // wheel may raise it.
            if (Wheel1_Grounded)
            {
                Wheel1_Grounded_Time += (float)time.ElapsedGameTime.TotalMilliseconds;
                if (Wheel1_Grounded_Time > 300)
                {
                    Wheel1_Grounded = false;
                }

                if (Wheel1_Grounded_Time > 100)
                {
                    Break_Wheel_Grounded = false;
                }

                Last_Ground_Loc = Wheel1_body.Position.Y;
                Hight_Score = 0;
            }

            if (Wheel2_Grounded)
            {
                Wheel2_Grounded_Time += (float)time.ElapsedGameTime.TotalMilliseconds;
                if (Wheel2_Grounded_Time > 300)
                {
                    Wheel2_Grounded = false;
                }

                if (Last_Ground_Loc > Wheel2_body.Position.Y)
                {
                    Last_Ground_Loc = Wheel2_body.Position.Y;
                }

                Hight_Score = 0;
            }

            // While grounded and pushing right on keyboard or stick, a force of 20*mass along the
            // frame's local +Y presses the bike into the slope. Both inputs can add together.
            if (!Frame_body.IsStatic && Grounded && Parent.kb.IsKeyDown(Keys.Right))
            {
                Frame_body.ApplyForce(Vector2.Transform(new Vector2(0,20 * Frame_body.Mass), Matrix.CreateRotationZ(Frame_body.Rotation)));
            }
            if (!Frame_body.IsStatic && Grounded && Parent.Pad1.ThumbSticks.Left.X > 0.1f)
            {
                Frame_body.ApplyForce(Vector2.Transform(new Vector2(0, 20 * Frame_body.Mass), Matrix.CreateRotationZ(Frame_body.Rotation)));
            }
            // A braked, nearly stopped grounded wheel gets a huge moment of inertia so it barely
            // turns, which locks it. Otherwise the normal values return.
            if (Breaking && !_Off_Bike)
            {
                if(Wheel1_body.AngularVelocity < 0.3f && Wheel1_Grounded) {
                    Wheel1_body.MomentOfInertia = 999999;
                }
                else
                {
                    Wheel1_body.MomentOfInertia = 31250;
                }
                if (Wheel2_body.AngularVelocity < 0.3f && Wheel2_Grounded)
                {
                    Wheel2_body.MomentOfInertia = 999999;
                }
                else
                {
                    Wheel2_body.MomentOfInertia = 32250;
                }
            }
            else
            {
                Wheel1_body.MomentOfInertia = 31250;
                Wheel2_body.MomentOfInertia = 32250;
            }

                // Counts updates since the last wheel collision, which zeroes it.
                timer += 1;
           
            
            if (Wheel1_Grounded && Wheel2_Grounded)
            {
                Grounded = true;
            }
            else
            {
                Grounded = false;
            }

            // Per-frame flags reset; the input methods must be called again before the next
            // update.
            _Is_Acclelerating = false;
            Breaking = false;
            _Is_Flipping_Left = false;
            _Is_Flipping_Right = false;
        }


        /// <summary>
        /// Collision handler for both wheels. Rumble depends on the first contact's penetration:
        /// above 5 gives 0.3 and above 3 gives 0.2. The contact list is read from index 0, so at
        /// least one contact is required.
        /// </summary>
        bool OnWheelCollison(Geom geom1, Geom geom2, ContactList list)
        {
            if (Math.Abs(list[0].Separation) > 5)
            {
                Parent.ProfileOne.SetSRumble(0.3f, 200);
            }
            else if (Math.Abs(list[0].Separation) > 3)
            {
                Parent.ProfileOne.SetSRumble(0.2f, 200);
            }
            // A loose wheel hitting something faster than 25 throws dust, grey on the rock stage
            // and orange and yellow elsewhere.
            if (_Off_Bike && geom1.Body.LinearVelocity.Length() > 25)
            {
                if (Parent.Menus.DifStages == "wacky" & Parent.Menus.Menus.Current_Option > 0 || Parent.Menus.DifStages == "wacky" && Parent.Menus.Menus.Current_Option == 0 && Wheel1_body.Position.X > 1700)
                {
                    BuildEmiters.DustEmitter[0].ReleaseColour = new Vector3(0.5f, 0.5f, 0.5f);
                    BuildEmiters.DustEmitter[1].ReleaseColour = new Vector3(0.6f, 0.6f, 0.6f);
                }
                else
                {
                    BuildEmiters.DustEmitter[0].ReleaseColour = new Vector3(1f, 128f / 255f, 0f);
                    BuildEmiters.DustEmitter[1].ReleaseColour = new Vector3(192f / 255f, 192f / 255f, 0f);
                }
                BuildEmiters.DustEmitter.Trigger(geom1.Body.Position + new Vector2(0, 25));
            }


            // A "hurt" geometry throws the rider off by removing the rider's joints. Unlike the
            // overheat explosion, the bike's own joints stay.
            if (geom2.Tag != null && geom2.Tag == "hurt")
            {
                if (Rider_To_Bike_J1 != null) { Parent.physicsSimulator.Remove(Rider_To_Bike_J1); }
                if (alj3 != null) { Parent.physicsSimulator.Remove(alj3); }
                if (aj1 != null) { Parent.physicsSimulator.Remove(aj1); }
                if (aj2 != null) { Parent.physicsSimulator.Remove(aj2); }
                if (aj3 != null) { Parent.physicsSimulator.Remove(aj3); }
                if (aj4 != null) { Parent.physicsSimulator.Remove(aj4); }
                if (aj5 != null) { Parent.physicsSimulator.Remove(aj5); }
                if (aj6 != null) { Parent.physicsSimulator.Remove(aj6); }
                if (aj7 != null) { Parent.physicsSimulator.Remove(aj7); }
                if (aj8 != null) { Parent.physicsSimulator.Remove(aj8); }
                if (aj9 != null) { Parent.physicsSimulator.Remove(aj9); }
                if (aj10 != null) { Parent.physicsSimulator.Remove(aj10); }
                Rider._Left_Leg_Bottom_Col.CollisionEnabled = true;
                Rider._Left_Leg_Top_Col.CollisionEnabled = true;
                Rider._Right_Leg_Bottom_Col.CollisionEnabled = true;
                Rider._Right_Leg_Top_Col.CollisionEnabled = true;
                _Off_Bike = true;
                _Off_Bike_Timer = 0;
            }

            timer = 0;
            // Rear-wheel ground contact requires an untagged other geometry. The normal angle is
            // moved into [0, 2π): a normal of (0,-1) gives -π/2, stored as 3π/2.
            if (geom1.Tag == "wheel1" && geom2.Tag == null)
            {

                _Acutual_Wheel1_Ground = true;
                Wheel1_Grounded = true;
                Break_Wheel_Grounded = true;
                Wheel1_Partical_Contact = list[0].Position;
                Vector2 Normal = list[0].Normal;
                Wheel1_Normal_Contact = ((float)Math.Atan2(Normal.Y, Normal.X));

                Wheel1_Grounded_Time = 0;
                if (Wheel1_Normal_Contact < 0)
                {
                    Wheel1_Normal_Contact += (float)Math.PI * 2;
                }


            }

            // The front wheel counts any geometry as ground. After the first Reset its angle is
            // also turned by π.
            if (geom1.Tag == "wheel2")
            {
                _Acutual_Wheel2_Ground = true;
                Wheel2_Grounded_Time = 0;
                Wheel2_Grounded = true;
                Vector2 Normal = list[0].Normal;
                Wheel2_Normal_Contact = ((float)Math.Atan2(Normal.Y, Normal.X));
                if (HaveRest)
                {
                    Wheel2_Normal_Contact += MathHelper.Pi;
                }

                if (Wheel2_Normal_Contact < 0)
                {
                    Wheel2_Normal_Contact += (float)Math.PI * 2;
                }
            }


            // Returning true keeps the normal collision response.
            return true;
        }

        /// <summary>
        /// Throws the rider off on the first qualifying hit while alive and riding: only geometries
        /// with collision response count. The rider's joints go and the legs regain collision, but
        /// the bike stays assembled.
        /// </summary>
        bool OnDeathCheck(Geom geom1, Geom geom2, ContactList list)
        {
            if (geom2.CollisionResponseEnabled && Alive && !_Off_Bike)
            {
                if (Rider_To_Bike_J1 != null) { Parent.physicsSimulator.Remove(Rider_To_Bike_J1); }
                    if (alj3 != null) { Parent.physicsSimulator.Remove(alj3); }
                    if (aj1 != null) { Parent.physicsSimulator.Remove(aj1); }
                    if (aj2 != null) { Parent.physicsSimulator.Remove(aj2); }
                    if (aj3 != null) { Parent.physicsSimulator.Remove(aj3); }
                    if (aj4 != null) { Parent.physicsSimulator.Remove(aj4); }
                    if (aj5 != null) { Parent.physicsSimulator.Remove(aj5); }
                    if (aj6 != null) { Parent.physicsSimulator.Remove(aj6); }
                    if (aj7 != null) { Parent.physicsSimulator.Remove(aj7); }
                    if (aj8 != null) { Parent.physicsSimulator.Remove(aj8); }
                    if (aj9 != null) { Parent.physicsSimulator.Remove(aj9); }
                    if (aj10 != null) { Parent.physicsSimulator.Remove(aj10); }
                Rider._Left_Leg_Bottom_Col.CollisionEnabled = true;
                Rider._Left_Leg_Top_Col.CollisionEnabled = true;
                Rider._Right_Leg_Bottom_Col.CollisionEnabled = true;
                Rider._Right_Leg_Top_Col.CollisionEnabled = true;
                _Off_Bike = true;
                _Off_Bike_Timer = 0;
                Parent.Soundsystem.EffectSystem.PlayStallEngine();
            }

            return true;
        }

        /// <summary>
        /// The wheel totals match the sums of the Y samples held in the wheel queues.
        /// </summary>
        float wheel1tot = 0;
        float wheel2tot = 0;
        float avg;
        /// <summary>
        /// curframe indexes the 8-frame lean animation, with 3 as neutral; frameTimer holds the ms
        /// since the last step.
        /// </summary>
        int curframe = 0;
        float frameTimer;
        /// <summary>
        /// Besides drawing, this advances the post-respawn blink clock, so FlashingTimer runs down
        /// only while Draw is called. All positions are converted to screen space by subtracting
        /// the camera position.
        /// </summary>
        public void Draw(ref SpriteBatch sb)
        {
            wheel1queue.Enqueue(Wheel1_body.Position.Y);
            wheel2queue.Enqueue(Wheel2_body.Position.Y);
            wheel1tot += Wheel1_body.Position.Y;
            wheel2tot += Wheel2_body.Position.Y;
            if (FlashingTimer > 0)
            {
                FlashingTimer -= (float)Parent.GloableTimeSpan.ElapsedGameTime.TotalMilliseconds;
                Flasher += (float)Parent.GloableTimeSpan.ElapsedGameTime.TotalMilliseconds;
            }
            else
            {
                FlashingTimer = 0;
                Flasher = 0;
            }
            // Flasher wraps every 250 ms, and the bike is drawn only below 125, giving an even
            // blink while FlashingTimer runs.
            if (Flasher > 250)
            {
               
                Flasher = 0;
            }
            if (Flasher < 125)
            {
                avg = wheel1tot / wheel1queue.Count;
                sb.Draw(Parent.Texture_Wheel, Wheel1_body.Position - Parent.camera.pos, null, Color.White, Wheel1_body.Rotation, Wheel1_Center, 1, SpriteEffects.None, 0);
                 avg = wheel2tot / wheel2queue.Count;
                sb.Draw(Parent.Texture_Wheel, Wheel2_body.Position - Parent.camera.pos, null, Color.White, Wheel2_body.Rotation, Wheel2_Center, 1, SpriteEffects.None, 0);
                sb.Draw(Parent.Texture_Shock, RearShock_body.Position - Parent.camera.pos, null, Color.White, RearShock_body.Rotation, RearShock_Center, 1, SpriteEffects.None, 0);
                sb.Draw(Frame_Texture, Frame_body.Position - Parent.camera.pos, null, Color.White, Frame_body.Rotation, Frame_Center, 1, SpriteEffects.None, 0);
                // Two overlays are drawn over the frame, tinted with the bike's main and second
                // colours.
                sb.Draw(Parent.TexturePack.BikeOverLay1, Frame_body.Position - Parent.camera.pos, null, Parent._BikeSet[Parent.Menus.CurrentBike]._Main_Color, Frame_body.Rotation, Frame_Center, 1, SpriteEffects.None, 0);
                sb.Draw(Parent.TexturePack.BikeOverLay2, Frame_body.Position - Parent.camera.pos, null, Parent._BikeSet[Parent.Menus.CurrentBike]._Second_Color, Frame_body.Rotation, Frame_Center, 1, SpriteEffects.None, 0);
                
                // A detached rider is drawn as the ragdoll; a seated rider is drawn as the lean
                // animation frame, placed at (10,30) behind the frame centre and rotated with it,
                // in three layers tinted white, main and second colour.
                if (_Off_Bike) {
                    Rider.Draw(ref sb, ref Parent.camera.pos);
                }
                else
                {
                    if (curframe >= 0 && curframe < 8)
                    {
                        Parent.TexturePack.Player_Lean_Back_Animation.DrawFrame((byte)curframe, ref sb, Frame_body.Position - Parent.camera.pos - Vector2.Transform(new Vector2(10, 30), Matrix.CreateRotationZ(Frame_body.Rotation)), Color.White, new Vector2(Parent.TexturePack.Texture_Rider.Width / 2, Parent.TexturePack.Texture_Rider.Height / 2), Frame_body.Rotation);
                        Parent.TexturePack.Player_Lean_Back_AnimationPrimary.DrawFrame((byte)curframe, ref sb, Frame_body.Position - Parent.camera.pos - Vector2.Transform(new Vector2(10, 30), Matrix.CreateRotationZ(Frame_body.Rotation)), Parent._BikeSet[Parent.Menus.CurrentBike]._Main_Color, new Vector2(Parent.TexturePack.Texture_Rider.Width / 2, Parent.TexturePack.Texture_Rider.Height / 2), Frame_body.Rotation);
                        Parent.TexturePack.Player_Lean_Back_AnimationSecondry.DrawFrame((byte)curframe, ref sb, Frame_body.Position - Parent.camera.pos - Vector2.Transform(new Vector2(10, 30), Matrix.CreateRotationZ(Frame_body.Rotation)), Parent._BikeSet[Parent.Menus.CurrentBike]._Second_Color, new Vector2(Parent.TexturePack.Texture_Rider.Width / 2, Parent.TexturePack.Texture_Rider.Height / 2), Frame_body.Rotation);
                    }
                }
                
                // Once more than two samples are queued, the oldest is dropped and subtracted,
                // keeping the running totals over a short window.
                if (wheel1queue.Count > 2) {
                    wheel1tot -= wheel1queue.Dequeue();
                    wheel2tot -= wheel2queue.Dequeue();
                }
            }
        }


        /// <summary>
        /// Any damage kills outright: the next update respawns the player.
        /// </summary>
        public void Give_Damage(float amount, bool slowdonw)
        {
            Alive = false;
        }

    }
}
