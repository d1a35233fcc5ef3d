/*
 * Runs one frame of play for the bike game, or the pause menu instead while InGameMenu is set.
 * Play logic runs only while no message box is showing. It steps the tutorial, applies the wheely
 * and long jump mode rules, advances the trial timer, the sun and any teleport glide, and pushes
 * bodies inside active gravity fields. Unless the tutorial is showing, it then turns keyboard and
 * pad input into bike actions and level resets. Afterwards it updates the camera, the player,
 * switches, moving platforms, region triggers and soldiers, in that order. Fresh presses are found
 * by comparing kb and Pad1 with lastkb and LastPad1.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime;
using System.Threading;
using System.Diagnostics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Graphics.PackedVector;
using Microsoft.Xna.Framework.Input.Touch;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Controllers;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Dynamics.Joints;
using FarseerGames.FarseerPhysics.Dynamics.Springs;
using ProjectMercury;
using ProjectMercury.Emitters;
using ProjectMercury.Modifiers;
using ProjectMercury.Renderers;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        #region Game Related Functions

        #region Game Update Functions

        /// <summary>
        /// Body Of Game Update Loop
        /// </summary>
        /// <param name="time"></param>
        public void GameUpdate(ref GameTime time)
        {

            // Only one of play or menu runs per call. Opening the menu at the Start check below
            // still lets the rest of this frame's play logic run, and the menu takes over from the
            // next call.
            if (!InGameMenu)
            {
                #region Game Logic Handling

                // While a message box is up nothing below runs, not even the camera, player or
                // soldier updates, so the whole world stands still until it closes.
                if (!MessageBoxHander.Is_Showing_Msg)
                {
                    // Determins If Tutorial Text Can Show
                    if (_Showing_Tutorial)
                    {
                        // A fresh A press advances the tutorial by one step before the step checks
                        // below. Those checks then run in order in the same frame, so held inputs
                        // can chain: at step 1 with both triggers past 0.5, the count goes from 1
                        // to 2 to 3 at once.
                        if ((kb.IsKeyDown(Keys.A) && lastkb.IsKeyUp(Keys.A)) || (Pad1.Buttons.A == ButtonState.Pressed && LastPad1.Buttons.A == ButtonState.Released))
                        {
                            _Showing_Tutorial_Number += 1;
                        }

                        // Steps 1 to 6 advance while the pad input they teach is held, not on a
                        // fresh press, and only the pad is read here; on keyboard, a fresh A is
                        // the only way through.
                        if (_Showing_Tutorial_Number == 1)
                        {
                            if (Pad1.Triggers.Right > 0.5f)
                            {
                                _Showing_Tutorial_Number += 1;
                            }
                        }
                        if (_Showing_Tutorial_Number == 2)
                        {
                            if (Pad1.Triggers.Left > 0.5f)
                            {
                                _Showing_Tutorial_Number += 1;
                            }
                        }

                        if (_Showing_Tutorial_Number == 3)
                        {
                            if (Pad1.IsButtonDown(Buttons.LeftThumbstickLeft))
                            {
                                _Showing_Tutorial_Number += 1;
                            }
                        }
                        if (_Showing_Tutorial_Number == 4)
                        {
                            if (Pad1.IsButtonDown(Buttons.LeftThumbstickRight))
                            {
                                _Showing_Tutorial_Number += 1;
                            }
                        }
                        if (_Showing_Tutorial_Number == 5)
                        {
                            if (Pad1.IsButtonDown(Buttons.B))
                            {
                                _Showing_Tutorial_Number += 1;
                            }
                        }
                        if (_Showing_Tutorial_Number == 6)
                        {
                            if (Pad1.IsButtonDown(Buttons.Back))
                            {
                                _Showing_Tutorial_Number += 1;
                            }
                        }

                        // Steps 8 and 9 each need a fresh X press, and the else keeps one press
                        // from taking both steps in the same frame.
                        if (_Showing_Tutorial_Number == 8)
                        {
                            if (Pad1.IsButtonDown(Buttons.X) && LastPad1.IsButtonUp(Buttons.X))
                            {
                                _Showing_Tutorial_Number += 1;
                            }
                        }
                        else if (_Showing_Tutorial_Number == 9)
                        {
                            if (Pad1.IsButtonDown(Buttons.X) && LastPad1.IsButtonUp(Buttons.X))
                            {
                                _Showing_Tutorial_Number += 1;
                            }
                        }

                        // Reaching step 7 closes the tutorial for now; the else branch below
                        // reopens it at step 8.
                        if (_Showing_Tutorial_Number == 7)
                        {
                            _Showing_Tutorial = false;
                        }

                        // After step 9 the count is pushed one further, so 10 becomes 11 and the
                        // tutorial closes. None of the checks in this method reopen it at 11.
                        if (_Showing_Tutorial_Number > 9)
                        {
                            _Showing_Tutorial_Number += 1;
                            _Showing_Tutorial = false;
                        }
                    }
                    else
                    {
                        // The second half of the tutorial waits at step 7 until the player has
                        // some boost time, then reopens at step 8 for the X prompts.
                        if (_Showing_Tutorial_Number == 7 && Player1._Max_Boosting_Time > 0)
                        {
                            _Showing_Tutorial_Number += 1;
                            _Showing_Tutorial = true;
                        }
                    }

                    

                    // Handling Wheely Mode
                    if (GameMode_Wheely && !Player1.Frame_body.IsStatic)
                    {
                        // In wheely mode the distance score is the frame's X position, clamped so
                        // that riding left of the origin scores 0 rather than a negative value.
                        GameMode_Distance = Player1.Frame_body.Position.X;

                        if (GameMode_Distance < 0)
                        {
                            GameMode_Distance = 0;
                        }

                        // While the rider is on the bike and alive, the frame geometry gets no
                        // collision response, so contacts do not push the frame itself. Once the
                        // rider is off or dead, the frame collides again.
                        if (!Player1._Off_Bike && Player1.Alive)
                        {
                            Player1.Frame_Collision_Detector.CollisionResponseEnabled = false;
                        }
                        else
                        {
                            Player1.Frame_Collision_Detector.CollisionResponseEnabled = true;
                        }
                    }

                    // Handling Long Jump
                    if (GameMode_LongJump)
                    {
                        // Any fresh flick of the right stick in one of four directions, or Space
                        // held down, frees the bike and spins wheel1 with a torque of 800000.
                        // Space repeats this every frame it is held, while the stick acts once per
                        // flick. Dust appears only when wheel1 is grounded, placed 30 units below
                        // its centre.
                        if ((Pad1.IsButtonDown(Buttons.RightThumbstickUp) && LastPad1.IsButtonUp(Buttons.RightThumbstickUp)) || (Pad1.IsButtonDown(Buttons.RightThumbstickDown) && LastPad1.IsButtonUp(Buttons.RightThumbstickDown)) || (Pad1.IsButtonDown(Buttons.RightThumbstickLeft) && LastPad1.IsButtonUp(Buttons.RightThumbstickLeft)) || (Pad1.IsButtonDown(Buttons.RightThumbstickRight) && LastPad1.IsButtonUp(Buttons.RightThumbstickRight)) || kb.IsKeyDown(Keys.Space))
                        {
                            Player1.Frame_body.IsStatic = false;
                            Player1.Wheel1_body.ApplyTorque(800000);
                            
                            if (Player1.Wheel1_Grounded)
                            {
                                BuildEmiters.DustCloudEmitter.Trigger(Player1.Wheel1_body.Position + new Vector2(0, 30));
                            }
                        }

                        // Landing ends the long jump: once either wheel is grounded and the
                        // recorded distance is above 0, the mode flags are cleared and the level
                        // is completed. At a distance of 0 the mode keeps running, so being on the
                        // ground before any distance is recorded does not finish it.
                        if (Player1.Wheel1_Grounded || Player1.Wheel2_Grounded)
                        {
                            if (GameMode_Distance > 0)
                            {
                                GameMode = false;
                                GameMode_LongJump = false;
                                Menus.OnCompleteLevel();
                            }
                        }
                    }

                    // Increasing Time Trial Mode Timer
                    if (!Player1.Frame_body.IsStatic && !Player1._Off_Bike)
                    {
                        // The trial timer counts only while the bike is free and the rider is on
                        // it. Time spent frozen at the start or lying off the bike is left out,
                        // and the timer runs in every mode.
                        Game_Time_Trial_Mode_Timer += time.ElapsedGameTime;
                    }

                    // Handling Day Sun
                    if (Day_System == 2)
                    {
                        // Day_System values 2 and 3 pin the sun at a fixed angle on a circle of
                        // radius 1000 around (600, 1000). Angle 3 gives about (459, 10), and angle
                        // 5.9 gives about (974, 1927).
                        Game_Sun_Angle = 3f;
                        Game_Sun_Pos = new Vector2(-(float)Math.Sin(Game_Sun_Angle), (float)Math.Cos(Game_Sun_Angle)) * 1000f + new Vector2(600, 1000);
                    }
                    else if (Day_System == 3)
                    {
                        Game_Sun_Angle = 5.9f;

                        Game_Sun_Pos = new Vector2(-(float)Math.Sin(Game_Sun_Angle), (float)Math.Cos(Game_Sun_Angle)) * 1000f + new Vector2(600, 1000);
                    }
                    else if (Day_System == 1)
                    {
                        // Day_System 1 turns the sun by elapsed seconds / 50 radians, so a full
                        // turn of 2π takes about 314 seconds of game time. Any other Day_System
                        // value leaves the sun where it is.
                        Game_Sun_Angle += (float)time.ElapsedGameTime.TotalSeconds / 50f;

                        Game_Sun_Pos = new Vector2(-(float)Math.Sin(Game_Sun_Angle), (float)Math.Cos(Game_Sun_Angle)) * 1000f + new Vector2(600, 1000);

                        // Once past 2π, the angle is wound back by 2π to keep it small. Sine and
                        // cosine give the same point either way, so the sun does not jump.
                        if (Game_Sun_Angle > 5f && Game_Sun_Angle > (float)Math.PI * 2)
                        {
                            Game_Sun_Angle -= (float)Math.PI * 2;
                        }
                    }

                    // Handling Teleporting
                    if (BeginTeleporting)
                    {
                        // The teleport timer counts milliseconds. For the first second the frame
                        // stays put; after that it closes 1/30 of the remaining gap each frame, so
                        // it slows as it nears the target. From 300 units away the gap after n
                        // frames is 300 × (29/30)^n, which falls to 4 after about 127 frames.
                        TeleportingTimer += (float)(time.ElapsedGameTime.TotalMilliseconds);

                        if (TeleportingTimer > 1000)
                        {
                            Player1.Frame_body.Position += ((NewTeleportingPos - Player1.Frame_body.Position) / 30f);

                            // Arrival means being within 4 units on both axes. The frame is then
                            // snapped exactly onto the target, switched back on and its motion
                            // cleared.
                            if (MathHelper.Distance(Player1.Frame_body.Position.X, NewTeleportingPos.X) <= 4 && MathHelper.Distance(Player1.Frame_body.Position.Y, NewTeleportingPos.Y) <= 4)
                            {
                                Player1.Frame_body.Enabled = true;
                                Player1.Frame_body.Position = NewTeleportingPos;
                                BeginTeleporting = false;
                                Player1.Frame_body.LinearVelocity = Vector2.Zero;
                                Player1.Frame_body.ClearForce();
                                Player1.Frame_body.ClearImpulse();
                                // The whole bike is stilled: the forces and torques its update kept
                                // adding while the physics was paused would throw it on arrival.
                                foreach (Geom geom in physicsSimulator.GeomList)
                                {
                                    if (geom.Tag == "bike" || geom.Tag == "wheel1" || geom.Tag == "wheel2" || geom.Tag == "shock" || geom.Tag == "rider")
                                    {
                                        geom.Body.ResetDynamics();
                                    }
                                }
                            }
                        }

                        // After 4 seconds the frame is forced onto the target as a fallback. The
                        // next frame's distance test then passes, and the arrival steps above
                        // clear BeginTeleporting.
                        if (TeleportingTimer > 4000)
                        {
                            Player1.Frame_body.Position = NewTeleportingPos;
                        }

                    }

                    // Updating Positions Of Physics Gravity Fields
                    if (!InGameMenu && !_Thread_CreateCheckPoint && !_Thread_CreateLevelStart && !_Thread_LoadCheckPoint && !_Thread_LoadLevelStart && !_Thread_Phyiscs_Prossesing_Load && !_Thread_Phyiscs_Prossesing_Save)
                    {
                        for (int i = 0; i < gravityfieldpointer; i++)
                        {
                            if (GameGravityFields[i] != null && GameGravityFields[i].on)
                            {
                                foreach (Geom geom in physicsSimulator.GeomList)
                                {
                                    // Static, disabled and gravity-ignoring bodies are left alone.
                                    if (!geom.Body.IsStatic && geom.Body.Enabled && !geom.Body.IgnoreGravity)
                                    {
                                        foreach (Vector2 v in geom.WorldVertices)
                                        {
                                            // Each world vertex is truncated to an integer point
                                            // to test against the field rectangle, and the force
                                            // is applied at that truncated point.
                                            Point p = new Point((int)v.X, (int)v.Y);

                                            if (GameGravityFields[i].rect.Contains(p))
                                            {
                                                // Each vertex inside the field gets gravity × mass /
                                                // (vertex count + 1). A body with 4 vertices all
                                                // inside receives 4/5 of gravity × mass in total,
                                                // and one with 2 of 4 inside gets 2/5. A partly
                                                // covered body is pushed off-centre, so the field
                                                // also turns it.
                                                geom.Body.ApplyForceAtWorldPoint(GameGravityFields[i].gravity * geom.Body.Mass / (geom.WorldVertices.Count + 1), new Vector2(p.X, p.Y));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    

                    // Escape needs a fresh press. A pressed Start passes the first test, but the
                    // inner check then requires Start to have been up last frame, so holding Start
                    // does not reopen the menu. Opening the menu sets its selection back to 0.
                    if ((kb.IsKeyDown(Keys.Escape) && lastkb.IsKeyUp(Keys.Escape)) || Pad1.Buttons.Start == ButtonState.Pressed)
                    {
                        if (LastPad1.Buttons.Start == ButtonState.Released)
                        {
                            InGameMenu = true;
                            InGameMenuOpt = 0;
                        }
                    }

                    // While the tutorial shows, none of the bike controls, resets or teleporter
                    // presses below are read. The bike's physics and the updates after this block
                    // still run.
                    if (!_Showing_Tutorial)
                    {
                        #region Game Controls

                        // Handling Start Of Movment
                        if ((kb.IsKeyDown(Keys.Up) && lastkb.IsKeyUp(Keys.Up)) || Pad1.Triggers.Right >= 0.2 || kb.IsKeyDown(Keys.Back) || Pad1.Buttons.B == ButtonState.Pressed)
                        {
                            if (!GameMode_LongJump)
                            {
                                Player1.Frame_body.IsStatic = false;
                            }
                        }

                        // Handling Reset After Falling Off
                        if (kb.IsKeyDown(Keys.A) || 
                            Pad1.Buttons.A == ButtonState.Pressed)
                        {
                            // A held A (not a fresh press) while the rider is off the bike puts
                            // the level state back to its stored values. Objects return to their
                            // GameObjectPos entries with their motion cleared. Switches get their
                            // stored activation, with LastState matched to it. Fields get their
                            // stored on flags, and every region is deactivated. The R/Back return
                            // below repeats these steps, so change both together.
                            if (Player1._Off_Bike)
                            {
                                GameMode_Distance = 0;
                                Player1.Frame_body.Rotation = 0;

                                // Alter Object Pointer Data
                                for (int i = 0; i < ObjectPointer; i++)
                                {
                                    if (GameObjects[i] != null)
                                    {
                                        GameObjects[i].body.ResetDynamics();
                                        // GameObjectPos must stay aligned with GameObjects index
                                        // for index, up to ObjectPointer.
                                        GameObjects[i].body.Position = GameObjectPos[i];
                                        GameObjects[i].body.Rotation = 0;
                                        GameObjects[i].body.LinearVelocity = Vector2.Zero;
                                        GameObjects[i].body.AngularVelocity = 0;
                                    }
                                }
                                // Alter Switch Pointer Data
                                for (int i = 0; i < SwitchPointer; i++)
                                {
                                    if (GameSwitchs[i] != null)
                                    {
                                        GameSwitchs[i].Activated = GameSwitchsActiveated[i];
                                        GameSwitchs[i].LastState = GameSwitchs[i].Activated;
                                        GameSwitchs[i].Reset();
                                    }
                                }
                                // Alter Gravity Field Pointer Data
                                for (int i = 0; i < gravityfieldpointer; i++)
                                {
                                    if (GameGravityFields[i] != null)
                                    {
                                        GameGravityFields[i].on = GameGravityFieldsOn[i];
                                    }
                                }
                                // Alter Region Pointer Data
                                for (int i = 0; i < RegionPointer; i++)
                                {
                                    if (GameRegions[i] != null)
                                    {
                                        GameRegions[i].Activated = false;
                                    }
                                }

                                Player1._Off_Bike = false;
                                Player1.Alive = false;

                                InGameMenu = false;
                            }
                        }
                        // Handling Resatart
                        if (kb.IsKeyDown(Keys.Y) || Pad1.Buttons.Y == ButtonState.Pressed)
                        {
                            // Restart needs a held Y with the rider off the bike, and reloads the
                            // level start with the distance set back to 0. The menu's Y below also
                            // clears the long jump count, the teleport, the fades and the output.
                            if (Player1._Off_Bike)
                            {
                                GameMode_Distance = 0;
                                LoadLevelStart(true);
                            }
                        }
                        // Handling Teleporters: a fresh X inside a linked teleporter (where the X
                        // prompt shows) glides the frame to the same place in the linked one, or
                        // runs the teleporter's mode code.
                        if (!BeginTeleporting && ((kb.IsKeyDown(Keys.X) && lastkb.IsKeyUp(Keys.X)) || (Pad1.Buttons.X == ButtonState.Pressed && LastPad1.Buttons.X == ButtonState.Released)))
                        {
                            // Every teleporter is scanned, so where rectangles overlap, each one
                            // holding the frame's integer position acts on the same press. A link
                            // of -1, or the teleporter's own index, is ignored. Other negative
                            // links skip the move but still call Teleport().
                            for (int i = 0; i < TeleporterPointer; i++)
                            {
                                if (GameTeleporters[i] != null && GameTeleporters[i].Rect.Contains((int)Player1.Frame_body.Position.X, (int)Player1.Frame_body.Position.Y) && GameTeleporters[i].LinkToTeliporter != -1 && GameTeleporters[i].LinkToTeliporter != i)
                                {
                                    // The target starts as the frame's own position and is moved
                                    // in place by Teleport(ref ...). The frame itself is not moved
                                    // here.
                                    NewTeleportingPos = Player1.Frame_body.Position;
                                    if (GameTeleporters[i].LinkToTeliporter >= 0)
                                    {
                                        GameTeleporters[i].Teleport(ref NewTeleportingPos);
                                        // Only the frame glides below; the other parts of the bike
                                        // go at once, so their joints do not fling them back.
                                        foreach (Geom geom in physicsSimulator.GeomList)
                                        {
                                            if (geom.Tag == "wheel1" || geom.Tag == "wheel2" || geom.Tag == "shock" || geom.Tag == "rider")
                                            {
                                                // Each offset is measured from the frame's unmoved
                                                // position, so every tagged part shifts by the same
                                                // amount.
                                                geom.Body.Position += NewTeleportingPos - Player1.Frame_body.Position;
                                            }
                                        }
                                    }
                                    GameTeleporters[i].Teleport();
                                }
                            }
                        }

                        // Handling Player Untill Player Is on The Bike
                        if (!Player1.Frame_body.IsStatic && !Player1._Off_Bike)
                        {
                            // Handling Brake Button
                            if (kb.IsKeyDown(Keys.Down))
                            {
                                // Keyboard Down brakes at full strength 1, and the left trigger
                                // brakes at its own value above 0.04. Both can call Break in the
                                // same frame.
                                Player1.Break(1);
                            }
                            if (Pad1.Triggers.Left > 0.04f)
                            {
                                Player1.Break(Pad1.Triggers.Left);
                            }
                            // Handling Boost Button
                            if (kb.IsKeyDown(Keys.RightShift) || Pad1.Buttons.X == ButtonState.Pressed || kb.IsKeyDown(Keys.LeftShift))
                            {
                                Player1.Boost();
                            }

                            // Handling Forwards Button
                            if (!GameMode_LongJump)
                            {
                                // Long jump mode gives no throttle; the bike moves only from the
                                // right-stick torque above.
                                if (kb.IsKeyDown(Keys.Up))
                                {
                                    Player1.Accelerate(1);
                                }
                            }
                            // Handling Auto Return System
                            if (kb.IsKeyDown(Keys.R) || Pad1.Buttons.Back == ButtonState.Pressed)
                            {
                                // Auto return with R or pad Back works only while the bike is
                                // being ridden, and repeats the fall-off reset above step for
                                // step.
                                GameMode_Distance = 0;
                                Player1.Frame_body.Rotation = 0;

                                // Alter Object Pointer Data
                                for (int i = 0; i < ObjectPointer; i++)
                                {
                                    if (GameObjects[i] != null)
                                    {
                                        GameObjects[i].body.ResetDynamics();
                                        GameObjects[i].body.Position = GameObjectPos[i];
                                        GameObjects[i].body.Rotation = 0;
                                        GameObjects[i].body.LinearVelocity = Vector2.Zero;
                                        GameObjects[i].body.AngularVelocity = 0;
                                    }
                                }
                                // Alter Switch Pointer Data
                                for (int i = 0; i < SwitchPointer; i++)
                                {
                                    if (GameSwitchs[i] != null)
                                    {
                                        GameSwitchs[i].Activated = GameSwitchsActiveated[i];
                                        GameSwitchs[i].LastState = GameSwitchs[i].Activated;
                                        GameSwitchs[i].Reset();
                                    }
                                }
                                // Alter Gravity Field Pointer Data
                                for (int i = 0; i < gravityfieldpointer; i++)
                                {
                                    if (GameGravityFields[i] != null)
                                    {
                                        GameGravityFields[i].on = GameGravityFieldsOn[i];
                                    }
                                }
                                // Alter Region Pointer Data
                                for (int i = 0; i < RegionPointer; i++)
                                {
                                    if (GameRegions[i] != null)
                                    {
                                        GameRegions[i].Activated = false;
                                    }
                                }

                                Player1._Off_Bike = false;
                                Player1.Alive = false;

                                InGameMenu = false;
                            }

                            // Handling Gamepad Forwards Button
                            if (!GameMode_LongJump)
                            {
                                // Trigger throttle needs a connected pad and more than 0.1 of
                                // trigger, and passes the trigger value on. With Up also held,
                                // Accelerate runs twice in one frame.
                                if (Pad1.IsConnected)
                                {
                                    if (Pad1.Triggers.Right > 0.1f)
                                    {
                                        Player1.Accelerate(Pad1.Triggers.Right);
                                    }
                                }
                            }

                            // Handling Reverse Button
                            if (kb.IsKeyDown(Keys.Back))
                            {
                                // Backspace and pad B both reverse here, and both also free a
                                // frozen bike above.
                                Player1.Reverse();
                            }

                            // Handling Left Flip Button
                            if (kb.IsKeyDown(Keys.Left) || Pad1.DPad.Left == ButtonState.Pressed)
                            {
                                Player1.FlipLeft();
                            }
                            // Handling Right Flip Button
                            if (kb.IsKeyDown(Keys.Right) || Pad1.DPad.Right == ButtonState.Pressed)
                            {
                                Player1.FlipRight();
                            }

                            // Handling Gamepad Controls
                            if (Pad1.IsConnected)
                            {
                                // Stick flips pass the signed stick X, so pushing left gives a
                                // negative value. The 0.1 dead zone keeps a resting stick from
                                // flipping the bike.
                                if (Math.Abs(Pad1.ThumbSticks.Left.X) > 0.1f)
                                {
                                    Player1.Flip(Pad1.ThumbSticks.Left.X);
                                }
                                if (Pad1.Buttons.B == ButtonState.Pressed)
                                {
                                    Player1.Reverse();
                                }
                            }
                        }

                        // While the bike is frozen, both wheels' spin is zeroed every frame, so
                        // the wheels stay still until the bike is freed.
                        if (Player1.Frame_body.IsStatic)
                        {
                            Player1.Wheel1_body.AngularVelocity = 0.0f;
                            Player1.Wheel2_body.AngularVelocity = 0.0f;
                        }
                        #endregion
                    }

                    

                    // Updating Camera Data
                    if (Player1._Off_Bike)
                    {
                        // The camera follows the rider's torso after a fall and the frame
                        // otherwise. The offset (0, viewoffset) is rotated by the camera rotation
                        // so it follows the view's own down direction: at a rotation of π/2 it
                        // becomes (−viewoffset, 0).
                        camera.Update(Player1.Rider._Torso_Body.Position + Vector2.Transform(new Vector2(0, viewoffset), Matrix.CreateRotationZ(camera.Rotation)));
                    }
                    else
                    {
                        camera.Update(Player1.Frame_body.Position + Vector2.Transform(new Vector2(0, viewoffset), Matrix.CreateRotationZ(camera.Rotation)));
                    }

                    // Updating Player1 Related Classes
                    Player1.update(ref time);

                    // Updating Switches
                    for (int i = 0; i < SwitchPointer; i++)
                    {
                        // Switches are handed the object and gravity field arrays, so they work on
                        // the same level state that the loops below and the resets above use.
                        if (GameSwitchs[i] != null)
                        {
                            GameSwitchs[i].Update(ref time, ref GameObjects, ref GameGravityFields);
                        }
                    }

                    // Updating Game Objects
                    for (int i = 0; i < ObjectPointer; i++)
                    {
                        // Only objects flagged as moving platforms that are non-static and enabled
                        // are updated here.
                        if (GameObjects[i] != null && GameObjects[i]._Is_Moving_Platform && !GameObjects[i].body.IsStatic)
                        {
                            if (GameObjects[i].body.Enabled)
                            {
                                GameObjects[i].Update(ref time);
                            }
                        }
                    }

                    // Updating Region Triggers
                    for (int i = 0; i < RegionPointer; i++)
                    {
                        if (GameRegions[i] != null && !Player1.Frame_body.IsStatic)
                        {
                            // A region is checked when either the frame or the rider's torso,
                            // truncated to integers, is inside it, and only after the bike has
                            // been freed.
                            if (GameRegions[i].Rect.Contains(new Point((int)Player1.Frame_body.Position.X, (int)Player1.Frame_body.Position.Y)) ||
                                GameRegions[i].Rect.Contains(new Point((int)Player1.Rider._Torso_Body.Position.X, (int)Player1.Rider._Torso_Body.Position.Y)))
                            {
                                GameRegions[i].Check(ref time);
                            }
                        }
                    }

                    // Updating Enimines Players
                    if (!BeginTeleporting)
                    {
                        // Soldiers are held still for the whole of a teleport glide.
                        for (int i = 0; i < SolderPointer; i++)
                        {
                            if (GameSolders[i] != null)
                            {
                                GameSolders[i].Update(ref time);
                            }
                        }
                    }

                }
                
                #endregion
            }
            else
            {
                UpdateGameMenu(ref time);
            }
        }

        /// <summary>
        /// Used To Handle The Game Menu.
        /// </summary>
        /// <param name="time"></param>
        public void UpdateGameMenu(ref GameTime time)
        {
            // Start needs a fresh press, but Enter only needs to be held; either one resumes play,
            // as does a fresh pad A.
            if ((Pad1.Buttons.Start == ButtonState.Pressed && LastPad1.Buttons.Start == ButtonState.Released) || kb.IsKeyDown(Keys.Enter))
            {
                InGameMenu = false;
            }
            if ((Pad1.Buttons.A == ButtonState.Pressed && LastPad1.Buttons.A == ButtonState.Released))
            {
                InGameMenu = false;
            }

            // Y restarts from the level start and also zeroes the long jump count. It cancels any
            // teleport, re-enables the frame body as a teleport arrival would, stops the camera
            // pan, and clears the fade and output.
            if (Pad1.Buttons.Y == ButtonState.Pressed || kb.IsKeyDown(Keys.Y))
            {
                GameMode_Distance = 0;
                GameMode_LongJump_Count = 0;
                LoadLevelStart(true);
                camera.BreakPan();
                BeginTeleporting = false;
                TeleportingTimer = 0;
                InGameMenu = false;
                Player1.Frame_body.Enabled = true;
                RsLib.ClearFade();
                OutputHandler.Clear();
            }

            // X leaves the current mode: every mode flag, the distance, the teleport and the
            // off-bike state are cleared. In level editor mode the physics is switched off and the
            // level start reloaded; otherwise only the output is cleared.
            if (Pad1.Buttons.X == ButtonState.Pressed || kb.IsKeyDown(Keys.X))
            {
                GameMode_LongJump = false;
                GameMode_Wheely = false;
                GameMode_Flip = false;
                GameMode_Distance = 0;
                GameMode_Ball = false;
                exitgame = false;
                GameMode = false;
                InGameMenu = false;
                Player1.Frame_body.Rotation = 0;
                BeginTeleporting = false;
                TeleportingTimer = 0;
                Player1._Off_Bike = false;
                if (LevelEditorMode == true)
                {
                    physicsSimulator.Enabled = false;
                    LoadLevelStart(true);
                }
                else
                {
                    OutputHandler.Clear();
                }
                // Copying the current input into lastkb and LastPad1 makes any edge test that
                // reads them see this X as already held, so the same press does not also count as
                // fresh at the teleporter or tutorial checks.
                lastkb = kb;
                LastPad1 = Pad1;
                RsLib.ClearFade();
                // The frame's force, impulse and velocity are cleared last, so the bike carries no
                // motion from before the menu.
                Player1.Frame_body.ClearForce();
                Player1.Frame_body.ClearImpulse();
                Player1.Frame_body.LinearVelocity = Vector2.Zero;
            }
        }

        #endregion

        #endregion
    }
}
