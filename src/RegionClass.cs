/*
 * Holds a trigger square whose Check method acts on the game object according to Type. It can
 * finish the level, reset the level after a death, toggle a gravity field or object chosen by
 * idnumber, or save a checkpoint. Activated limits the toggles to the first trigger, and the reset
 * path clears it on every region.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    public class RegionClass
    {
        public bool Selected;
        public bool Activated;
        public byte Type;
        public byte idnumber;
        public Rectangle Rect;
        private Game1 Parent;
        public delegate void ScriptType();
        public ScriptType Script;
        public RegionClass(byte thetype, Vector2 pos, Game1 theparent)
        {
            this.Parent = theparent;
            this.Type = thetype;
            // A 100x100 square centred on pos.
            this.Rect = new Rectangle((int)pos.X - 50, (int)pos.Y - 50, 100, 100);
        }
        public void Check(ref GameTime time)
        {
            // Every effect is skipped while teleporting, and Activated is left unchanged.
            if (!Parent.BeginTeleporting)
            {
                // The finish only counts if the player is alive and on the bike. It clears every
                // game mode flag, the teleport state and any fade, and stops the player's body.
                if (Type == 5 && Parent.Player1.Alive && !Parent.Player1._Off_Bike)
                {
                    Parent.Menus.OnCompleteLevel();
                    Parent.GameMode_Ball = false;
                    Parent.GameMode_Flip = false;
                    Parent.GameMode_LongJump = false;
                    Parent.GameMode_Wheely = false;
                    Parent.GameMode = false;
                    Parent.InGameMenu = false;
                    Parent.Player1.Frame_body.Rotation = 0;
                    Parent.BeginTeleporting = false;
                    Parent.TeleportingTimer = 0f;
                    Parent.Player1._Off_Bike = false;
                    // In editor mode, physics is switched off and the level is reloaded instead of
                    // only clearing messages.
                    if (Parent.LevelEditorMode)
                    {
                        Parent.physicsSimulator.Enabled = false;
                        Parent.LoadLevelStart(true);
                    }
                    else
                    {
                        Parent.OutputHandler.Clear();
                    }
                    // Copying current input into the last-frame slots means a comparison of the
                    // two sees no change on the next check.
                    Parent.lastkb = Parent.kb;
                    Parent.LastPad1 = Parent.Pad1;
                    
                    RsLib.ClearFade();
                    Parent.Player1.Frame_body.ClearForce();
                    Parent.Player1.Frame_body.ClearImpulse();
                    Parent.Player1.Frame_body.LinearVelocity = Vector2.Zero;
                }
                // On death, object bodies, switches and gravity fields go back to their stored
                // start states, and all regions are marked inactive.
                if (Type == 4)
                {
                    Parent.Player1.Alive = false;
                    this.Activated = false;
                    Parent.Player1._Off_Bike = false;
                    Parent.GameMode_Distance = 0;
                    Parent.Player1.Frame_body.Rotation = 0;
                    for (int i = 0; i < Parent.ObjectPointer; i++)
                    {
                        if (Parent.GameObjects[i] != null)
                        {
                            Parent.GameObjects[i].body.ResetDynamics();
                            Parent.GameObjects[i].body.Position = Parent.GameObjectPos[i];
                            Parent.GameObjects[i].body.Rotation = 0;
                            Parent.GameObjects[i].body.LinearVelocity = Vector2.Zero;
                            Parent.GameObjects[i].body.AngularVelocity = 0;
                        }

                    }
                    for (int i = 0; i < Parent.SwitchPointer; i++)
                    {
                        if (Parent.GameSwitchs[i] != null)
                        {
                            Parent.GameSwitchs[i].Activated = Parent.GameSwitchsActiveated[i];
                            Parent.GameSwitchs[i].LastState = Parent.GameSwitchs[i].Activated;
                            Parent.GameSwitchs[i].Reset();
                        }
                    }
                    for (int i = 0; i < Parent.gravityfieldpointer; i++)
                    {
                        if (Parent.GameGravityFields[i] != null)
                        {
                            Parent.GameGravityFields[i].on = Parent.GameGravityFieldsOn[i];
                        }
                    }
                    for (int i = 0; i < Parent.RegionPointer; i++)
                    {
                        if (Parent.GameRegions[i] != null)
                        {
                            Parent.GameRegions[i].Activated = false;
                        }
                    }
                    Parent.Player1._Off_Bike = false;
                    Parent.Player1.Alive = false;
                    Parent.InGameMenu = false;
                }
                // idnumber is an index into the gravity field array. It is checked against the
                // used count and for null, and the field is toggled only on the first trigger.
                if (Type == 3 && !Activated)
                {
                    if (this.idnumber < Parent.gravityfieldpointer)
                    {
                        if (Parent.GameGravityFields[this.idnumber] != null)
                        {
                            Parent.GameGravityFields[this.idnumber].on = !Parent.GameGravityFields[this.idnumber].on;
                        }
                    }

                }
                else if (Type == 2 && !Activated)
                {
                    if (this.idnumber < Parent.ObjectPointer)
                    {
                        if (Parent.GameObjects[this.idnumber] != null)
                        {
                            Parent.GameObjects[this.idnumber].body.Enabled = !Parent.GameObjects[this.idnumber].body.Enabled;
                        }
                    }
                }
                else if (Type == 0)
                {
                    Parent.CreateCheckPoint();
                    Parent.OutputHandler.WriteMsg("Checkpoint", ref time, Color.Yellow, true);
                }
                // Also reached after the type 4 reset, so this region ends up active even though
                // that reset cleared all regions.
                Activated = true;
            }
        }
    }
}
