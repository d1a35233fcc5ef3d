/*
 * Supports an XNA game built on Farseer physics. GameObjectsClass wraps a physics body and
 * geometry, plays impact sounds from its collision callback and moves platforms back and forth.
 * MessageBoxClass shows a continue box or a yes/no box, reads keyboard and gamepad presses across
 * frames and reports Confirm and Cancel. TeliporterClass shifts a position to a linked teleporter
 * or uses negative link codes to trigger level and menu changes on the Game1 parent.
 * GetDeviceClass runs a storage device request through the Guide selector over several Update
 * calls. Most classes hold a Game1 reference and read or write its shared state, such as the
 * physics simulator, sound system, player body and teleporter array.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Dynamics.Joints;
using FarseerGames.FarseerPhysics.Factories;
using The_Gravity_Effect_2_The_Rise_Of_The;
using Level_Saving_And_Loading;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    /// <summary>
    /// Pairs a Farseer Body with its Geom (Col) and adds tile grids, one-way behaviour and
    /// moving-platform behaviour. Both constructors attach ObjectColEvent to the geometry, and
    /// ChangeVerts rebuilds both physics objects in place.
    /// </summary>
    public class GameObjectsClass
    {
        public string type;

        public Vector2 size;
        public Vector2 center;
        private Game1 parent;        
        public Body body;
        public Geom Col;
        /// <summary>
        /// imgid selects the tile dimensions: 0 gives 4x3, 1 gives 6x5 and 2 gives 8x6. Any other
        /// value leaves _Tiles_X and _Tiles_Y at zero.
        /// </summary>
        public int imgid;
        public bool Selected;

        /// <summary>
        /// When true, ObjectColEvent ignores a contact whenever the other geometry's HighVertices
        /// plus its Y position lies more than 5 units past this geometry's LowVertices plus its Y
        /// position.
        /// </summary>
        public bool IsOneWay;


        public bool Hurt;

        /// <summary>
        /// ObjectColEvent reads this flag to let the body pass through static bodies. Update moves
        /// the body whenever both end points are non-zero, whatever this flag holds.
        /// </summary>
        public bool _Is_Moving_Platform;

        /// <summary>
        /// These are the end points of a moving platform's path. Update treats Vector2.Zero as
        /// unset, so placing either end exactly at the origin stops all movement.
        /// </summary>
        public Vector2 _Moving_Pos_One;

        public Vector2 _Moving_Pos_Two;

        public byte _Tiles_X;

        public byte _Tiles_Y;

        /// <summary>
        /// Tiles and Tiles_Layer are always allocated at 8x6, the largest layout. _Tiles_X and
        /// _Tiles_Y give how much of that grid an object of the given imgid uses.
        /// </summary>
        public byte[,] Tiles;

        public byte[,] Tiles_Layer;

        /// <summary>
        /// Adds up the milliseconds spent paused at a path end. _Is_Moving_To_End picks which end
        /// Update heads for, and the first trip goes toward _Moving_Pos_Two.
        /// </summary>
        private float _Moving_Wait_Timer;
        private bool _Is_Moving_To_End = true;

        /// <summary>
        /// Builds a polygon object from the first numberofpoints entries of points. Its size comes
        /// from imgid, not from the vertices. This constructor sets neither type nor Col.Tag.
        /// </summary>
        public GameObjectsClass(Vector2[] points, int numberofpoints, float mass, byte idnumer, Game1 theparent)
        {
            this._Is_Moving_Platform = false;
            _Moving_Pos_One = Vector2.Zero;
            _Moving_Pos_Two = Vector2.Zero;
            _Is_Moving_To_End = true;
            Tiles = new byte[8, 6];
            Tiles_Layer = new byte[8, 6];
            parent = theparent;
            imgid = idnumer;
            if (imgid == 0)
            {
                size.X = 256;
                size.Y = 192;
                _Tiles_X = 4; 
                _Tiles_Y = 3; 
            }
            else if (imgid == 1)
            {
                size.X = 384;
                size.Y = 320;
                _Tiles_X = 6;
                _Tiles_Y = 5;
            }
            else if (imgid == 2)
            {
                
                size.X = 512;
                size.Y = 384;

                _Tiles_X = 8; 
                _Tiles_Y = 6; 
            }
            //convert points to Vectors2
            Vertices verts = new Vertices();
            for (int i = 0; i < numberofpoints; i++)
            {

                verts.Add(points[i]);
            }
            // Adds vertices so that no edge is longer than 60 units. This gives the polygon
            // geometry extra points along long sides.
            verts.SubDivideEdges(60);

            // The centroid is rounded to whole units. Convert.ToInt64 rounds halves to even, so
            // 12.5 becomes 12 and 13.5 becomes 14.
            center = verts.GetCentroid();
            center.X = Convert.ToInt64(center.X);
            center.Y = Convert.ToInt64(center.Y);
            body = BodyFactory.Instance.CreatePolygonBody(parent.physicsSimulator, verts, mass );
            Col = GeomFactory.Instance.CreatePolygonGeom(parent.physicsSimulator, body, verts, 0);
            Col.OnCollision += ObjectColEvent;
            body.Rotation = 0;
            body.RotationalDragCoefficient = 1;

        }
        /// <summary>
        /// Builds an object whose rectangle is the sprite's pixel size. gtype must be "rectangle"
        /// in any letter case, because only that path creates Col, which the following lines use.
        /// Col.Tag is then set to "platform" or "object" according to IsStatic.
        /// </summary>
        public GameObjectsClass(Vector2 Pos, int mass, float inRotation, bool IsStatic, Texture2D sprite, bool on, int inimgid, string gtype, Game1 theparent)
        {
            this._Is_Moving_Platform = false;
            _Moving_Pos_One = Vector2.Zero;
            _Moving_Pos_Two = Vector2.Zero;
            Tiles = new byte[8, 6];
            Tiles_Layer = new byte[8, 6];
            parent = theparent;
            type = gtype;
                // Tiles is zeroed explicitly here. Tiles_Layer keeps the zeros it received when
                // allocated.
                for (byte x = 0; x < 8; x++)
                {
                    for (byte y = 0; y < 6; y++)
                    {
                        Tiles[x, y] = 0;
                    }
                }
            if (gtype.ToLower() == "rectangle")
            {
                CreateRectangleObj(Pos, mass, inRotation, IsStatic, sprite, on);
            }
            Col.OnCollision += ObjectColEvent;
            
            imgid = inimgid;
            if (IsStatic)
            {
                Col.Tag = "platform";
            }
            else
            {
                Col.Tag = "object";
            }
            if (imgid == 0) { _Tiles_X = 4; _Tiles_Y = 3; }
            if (imgid == 1) { _Tiles_X = 6; _Tiles_Y = 5; }
            if (imgid == 2) { _Tiles_X = 8; _Tiles_Y = 6; }

        }
        /// <summary>
        /// size is the sprite's pixel size and center is half of it, so a 64x32 sprite gives a
        /// center of (32,16). The body then takes the given position, enabled flag, static flag and
        /// rotation, and the geometry gets a friction of 0.2.
        /// </summary>
        public void CreateRectangleObj(Vector2 Pos, int mass, float inRotation, bool IsStatic, Texture2D sprite, bool on)
        {
            size = new Vector2(sprite.Width, sprite.Height);
            
            center = size / 2.0f;
            body = BodyFactory.Instance.CreateRectangleBody(parent.physicsSimulator, sprite.Width, sprite.Height, mass);
            Col = GeomFactory.Instance.CreateRectangleGeom(parent.physicsSimulator, body, sprite.Width, sprite.Height, 0);
            body.Position = Pos;
            body.Enabled = on;
            body.IsStatic = IsStatic;
            body.Rotation = inRotation;
            Col.FrictionCoefficient = 0.2f;
            body.RotationalDragCoefficient = 1;
        
        }
        /// <summary>
        /// Swaps in new vertices and keeps the old body's position, mass, enabled flag, collision
        /// response and static flag, but resets rotation to 0. The old body and geom are removed
        /// from the simulator before the replacements are created, so only one pair stays
        /// registered. The collision handler is then attached to the new Col. Afterwards Col
        /// belongs to category 11 and collides with every category except 12.
        /// </summary>
        public void ChangeVerts(Vector2[] points, int numberofpoints)
        {
            Vector2 oldpos = body.Position;
            float mass = body.Mass;
            bool on = body.Enabled;
            bool responseEnabled = Col.CollisionResponseEnabled;
            bool IsStatic = body.IsStatic;
            
            Vertices verts = new Vertices();
            for (int i = 0; i < numberofpoints; i++)
            {

                verts.Add(points[i]);
            }
            verts.SubDivideEdges(60);
            parent.physicsSimulator.Remove(body);
            parent.physicsSimulator.Remove(Col);
            center = verts.GetCentroid();
            // At this point body still refers to the old body, so its static flag decides the
            // rounding. Convert.ToInt32 rounds halves to even.
            if (body.IsStatic)
            {
                center.X = Convert.ToInt32(center.X);
                center.Y = Convert.ToInt32(center.Y);
            }
            body = BodyFactory.Instance.CreatePolygonBody(parent.physicsSimulator, verts, mass);
            Col = GeomFactory.Instance.CreatePolygonGeom(parent.physicsSimulator, body, verts, 0);
            body.Position = oldpos;
            body.Enabled = on;
            Col.CollisionResponseEnabled = responseEnabled;
            body.IsStatic = IsStatic;


            body.Rotation = 0;
            body.RotationalDragCoefficient = 1;
            Col.CollisionCategories = CollisionCategory.Cat11;
            Col.CollidesWith = CollisionCategory.All & ~CollisionCategory.Cat12;
            Col.OnCollision += ObjectColEvent;
        }
        private Rectangle GetRect(Vector2 inpos, Texture2D sprite)
        {
            return new Rectangle((int)inpos.X, (int)inpos.Y, sprite.Width, sprite.Height);
        }
        /// <summary>
        /// Serves as Farseer's collision callback for Col. Returning false makes the simulator
        /// ignore this contact, and returning true lets it respond. In game or editor mode, it also
        /// plays a hit sound when a dynamic body strikes hard enough.
        /// </summary>
        public bool ObjectColEvent(Geom geom1, Geom geom2, ContactList list)
        {
            // Lets a moving platform pass through static bodies, so walls along its path do not
            // stop it.
            if (this._Is_Moving_Platform && geom2.Body.IsStatic)
            {
                return false;
            }
            // When this object is static, it ignores any body whose Mass is positive infinity.
            if (this.body.IsStatic && geom2.Body.Mass == float.PositiveInfinity)
            {
                return false;
            }
            if (IsOneWay)
            {
                // 5 is put there instead of a zero so that the player can't clip on to the edge of the platform
                if (geom2.HighVertices + geom2.Body.Position.Y > geom1.LowVertices + 5 + geom1.Body.Position.Y)
                {

                    // The disabled response stays in effect for this geometry until a later
                    // callback passes the one-way test and reaches the line that sets it back to
                    // true.
                    geom1.CollisionResponseEnabled = false;

                    return false;
                }


            }
            // Turns response back on every time a contact gets past the one-way test, undoing any
            // earlier disable.
            geom1.CollisionResponseEnabled = true;
            if (parent.GameMode || parent.LevelEditorMode)
            {

                if (geom1.Body.IsStatic == false)
                {

                    // Only the first contact's normal and separation are used. The angle is the
                    // normal's direction in radians, between −π and π.
                    Vector2 normal = list[0].Normal;
                    float angle = (float)Math.Atan2(normal.Y, normal.X);

                    // When the Geom comparison operator ranks geom1 above geom2, the angle is
                    // negated. A value exactly equal to 2π becomes 0 instead.
                    if (geom1 > geom2)
                    {
                        if (angle == 6.2831853f)
                        {
                            angle = 0;
                        }
                        else
                        {
                            angle *= -1;
                        }
                    }
                    // Scales the body's X speed by cos(angle) and its Y speed by sin(angle). For
                    // example, a normal of (0,1) gives angle π/2, so a velocity of (8,20) becomes
                    // about (0,20). Any component below 0.1, negative ones included, is then set
                    // to 0.
                    Vector2 Velocity = Vector2.Zero;
                    Velocity = new Vector2((float)(Math.Cos(angle) * geom1.Body.LinearVelocity.X), (float)Math.Sin(angle) * geom1.Body.LinearVelocity.Y);

                    if (Velocity.X < 0.1f)
                    {
                        Velocity.X = 0;
                    }
                    if (Velocity.Y < 0.1f)
                    {
                        Velocity.Y = 0;
                    }


                    // A sound plays only when the first contact has penetrated deeper than 0.15
                    // units and the projected speed is above 15. The example above, with a length
                    // of 20, passes the speed test.
                    if (list[0].Separation < -0.05f && Velocity.Length() > 15 && list[0].Separation < -0.15f)
                    {
                        // Volume is speed / 100, so a speed of 40 gives 0.4. Pitch is mass / 100 −
                        // 0.1, clamped to [−1,1] and negated when played, so heavier bodies sound
                        // lower: a mass of 50 gives 0.4 and plays at −0.4.
                        float vol = geom1.Body.LinearVelocity.Length() / (100);
                        float pitch = ((geom1.Body.Mass) / 100) - 0.1f;
                        if (pitch < -1) pitch = -1;
                        if (pitch > 1) pitch = 1;
                        // Distance falloff: a body 400 units from the player gives falloff = 1 - 0.4 =
                        // 0.6; at 1000 units or more it is silent.
                        float falloff = (parent.Player1.Frame_body.Position - geom1.Body.Position).Length() / (1000);
                        falloff = 1 - falloff;
                        if (falloff < 0) falloff = 0;
                        if (falloff > 1) falloff = 1;
                        // Pan is the horizontal offset from the player divided by 1000 and clamped
                        // to [−1,1]. A body 500 units to the player's right pans 0.5 right.
                        float hpan = geom1.Body.Position.X - parent.Player1.Frame_body.Position.X;
                        hpan /= 1000;
                        if (hpan < -1) hpan = -1;
                        if (hpan > 1) hpan = 1;
                        // Caps the product at 1 because Play rejects volumes above 1. For example,
                        // speed 250 gives vol 2.5, and with falloff 0.6 the product is 1.5, so both
                        // factors are forced to 1.
                        if (vol*falloff > 1) { vol = 1; falloff = 1; }
                        // A "mettlebox" tag picks MettleHit1 and a "woodbox" tag picks WoodHit1.
                        // Any other body plays BoxBang only against a geometry that has a tag
                        // other than "player". An impact against a geometry tagged "player" stays
                        // silent in all three cases. Every volume is also scaled by EffectVolume /
                        // 10.
                        if (geom1.Tag != null && geom1.Tag.ToString() == "mettlebox" && (geom2.Tag == null || geom2.Tag.ToString() != "player"))
                        {
                            parent.Soundsystem.EffectSystem.MettleHit1.Play(vol * falloff * (parent.Soundsystem.EffectSystem.EffectVolume / 10), pitch * -1, hpan);
                        }
                        else
                            if (geom1.Tag != null && geom1.Tag.ToString() == "woodbox" && (geom2.Tag == null || geom2.Tag.ToString() != "player"))
                            {
                                parent.Soundsystem.EffectSystem.WoodHit1.Play(vol * falloff * (parent.Soundsystem.EffectSystem.EffectVolume / 10), pitch * -1, hpan);
                            }
                            else
                            {

                                if (geom2.Tag != null && geom2.Tag.ToString() != "player")
                                {
                                    parent.Soundsystem.EffectSystem.BoxBang.Play(vol * falloff * (parent.Soundsystem.EffectSystem.EffectVolume / 10), pitch * -1, hpan);
                                }

                            }
                    }
                }
            }

            return true;
        }
        /// <summary>
        /// Moves the body between the two end points at speed 15 along the line between them. For
        /// example, from (100,100) to (100,400) the velocity is (0,15) outbound and (0,−15) on the
        /// way back.
        /// </summary>
        public void Update(ref GameTime time)
        {

            if (_Moving_Pos_One != Vector2.Zero && _Moving_Pos_Two != Vector2.Zero)
            {
                Vector2 MoveVector = _Moving_Pos_Two - _Moving_Pos_One;
                MoveVector.Normalize();
                MoveVector *= 15;
                if (_Is_Moving_To_End)
                {
                    // Col.Collide tests whether the end point lies inside the geometry. On arrival
                    // the body stops and the wait timer runs. Once the timer passes 2000 ms, the
                    // direction flips and the timer resets to 0.
                    if (Col.Collide(_Moving_Pos_Two))
                    {
                        this.body.LinearVelocity = Vector2.Zero;
                        _Moving_Wait_Timer += (float)time.ElapsedGameTime.TotalMilliseconds;
                        if (_Moving_Wait_Timer > 2000)
                        {
                            _Is_Moving_To_End = false;
                            _Moving_Wait_Timer = 0;
                        }
                    }
                    else
                    {
                        this.body.LinearVelocity = MoveVector;
                    }
                }
                else
                {
                    if (Col.Collide(_Moving_Pos_One))
                    {
                        this.body.LinearVelocity = Vector2.Zero;
                        _Moving_Wait_Timer += (float)time.ElapsedGameTime.TotalMilliseconds;
                        if (_Moving_Wait_Timer > 2000)
                        {
                            _Is_Moving_To_End = true;
                            _Moving_Wait_Timer = 0;
                        }
                    }
                    else
                    {
                        this.body.LinearVelocity = -MoveVector;
                    }
                }
            }
            return;
        }
    }
    /// <summary>
    /// Manages a single modal box. The caller opens it with NewMsg or NewMsgConfirm, then calls
    /// Update and Draw each frame while Is_Showing_Msg is true, and reads Confirm or Cancel after
    /// it closes.
    /// </summary>
    public class MessageBoxClass
    {
        public bool Is_Showing_Msg;
        Rectangle Location; //the screen location
        Texture2D Icon;//the border of the msg
        public Texture2D ConfirmIcon; //the border of the confim msg
        public Texture2D ContinuIcon; //the border of the continue msg
        KeyboardState kb; //keyboard state
        KeyboardState lastkb; //last state
        GamePadState pad; //gamepad state
        GamePadState lastpad; //last state
        public string Title;//title of msg
        string Description; //description of msg
        string Description1; //description of msg line 1
        string Description2; //description of msg line 2
        bool ConfirmBox; //a y/n box is true 
        bool firstupdate;//so the player dosent press A onc when it spwans then turns continue true before the A is reesed
        public bool Confirm; //was it confirmed
        public bool Cancel;  //was it cancelled
        bool ReadyForInput; //the messagebox is ready to recive something

        bool Waiting_to_close_box; //this is so that the player will have to let A go before they can close it

        /// <summary>
        /// The box always covers a 480x320 area at (400,200). Icon is loaded here, but Draw uses
        /// only ConfirmIcon or ContinuIcon.
        /// </summary>
        public MessageBoxClass(ContentManager Content)
        {
            Location = new Rectangle(400, 200, 480, 320); //screen location
            Icon = Content.Load<Texture2D>("imgs\\gui\\continuebox"); //Load border images
            ConfirmIcon = Content.Load<Texture2D>("imgs\\gui\\ConfirmBox");
            ContinuIcon = Content.Load<Texture2D>("imgs\\gui\\ContinueBox");

            ConfirmBox = false; //sets continue box for updating
            firstupdate = true; //only updates when true
            Cancel = false;
            Confirm = false;
        }
        /// <summary>
        /// Every NewMsg and NewMsgConfirm overload resets the same state. Each replaces all text
        /// lines, leaving unused lines null so Draw skips them, shows the box, clears Confirm and
        /// Cancel, and sets firstupdate so the next Update ignores input. NewMsgConfirm also
        /// selects the yes/no layout.
        /// </summary>
        public void NewMsg(string title, string description) //just the title and description
        {
            Title = title;
            Description = description;
            Description1 = null;
            Description2 = null;
            Is_Showing_Msg = true; //display the msg box
            ConfirmBox = false; //show continue border
            firstupdate = true; //tell the update
            Cancel = false;
            Confirm = false;
        }
        public void NewMsg(string title, string description, string description1) //just the title and description and line1
        {
            Title = title;
            Description = description;
            Description1 = description1;
            Description2 = null;
            Is_Showing_Msg = true;
            ConfirmBox = false;
            firstupdate = true;
            Cancel = false;
            Confirm = false;
        }
        public void NewMsg(string title, string description, string description1, string description2) //just the title and description and lines 1 and 2
        {
            Title = title;
            Description = description;
            Description1 = description1;
            Description2 = description2;
            Is_Showing_Msg = true;
            ConfirmBox = false;
            firstupdate = true;
            Cancel = false;
            Confirm = false;
        }
        public void NewMsgConfirm(string title, string description) //just the title with confirm border
        {
            Title = title;
            Description = description;
            Description1 = null;
            Description2 = null;
            Is_Showing_Msg = true;
            ConfirmBox = true;
            firstupdate = true;
            Cancel = false;
            Confirm = false;
        }
        public void NewMsgConfirm(string title, string description, string description1) //just the title and desciption and line 1 with confirm border
        {
            Title = title;
            Description = description;
            Description1 = description1;
            Description2 = null;
            Is_Showing_Msg = true;
            ConfirmBox = true;
            firstupdate = true;
            Cancel = false;
            Confirm = false;
        }
        public void NewMsgConfirm(string title, string description, string description1, string description2) //just the title and desciption and lines 1 and 2 with confirm border
        {
            Cancel = false;
            Confirm = false;
            Title = title;
            Description = description;
            Description1 = description1;
            Description2 = description2;
            Is_Showing_Msg = true;
            ConfirmBox = true;
            firstupdate = true;
        }

        /// <summary>
        /// While the box is showing, Confirm and Cancel are cleared at the start of every call.
        /// Once the box closes, Update stops touching them, so the result stays readable until the
        /// next NewMsg. A continue box closes only after Enter or A is pressed and then both are
        /// released. A confirm box closes on the press itself.
        /// </summary>
        public void Update(PlayerIndex Contorler)
        {
            if (Is_Showing_Msg) //only if the msg box is showing
            {
                ReadyForInput = false; //do not listen to buttons yet
                Confirm = false; //not even going to ask
                Cancel = false;

                kb = Keyboard.GetState(); //listen for keybord
                pad = GamePad.GetState(Contorler); //listen for gamepad

                // In the first frame after NewMsg, only firstupdate is cleared and the input state
                // recorded. From the second frame on, a press counts only if the previous frame
                // had both Enter and A up.
                if (firstupdate == false) //so you cant press any botton on the firts update (like the one that showed the msg box needs to be released first)
                {
                    if (Waiting_to_close_box) //wait for the button the be releosed
                    {
                             
                        // Both the Enter key and the A button must be up before the continue box
                        // hides.
                        if (kb.IsKeyUp(Keys.Enter))
                        {
                            if (pad.Buttons.A == ButtonState.Released)
                            {

                                Waiting_to_close_box = false;
                                Is_Showing_Msg = false;
                            }
                        } 

                    }
                    else //no wait so lets read inout from the buttons
                    {
                        //make sure states are up if they were down when the msg box poped up
                        if (lastkb.IsKeyUp(Keys.Enter))
                        {
                            if (lastpad.Buttons.A == ButtonState.Released)
                            {
                                ReadyForInput = true;
                            }
                        }
                             
                        if (ReadyForInput)
                        {
                            if (ConfirmBox)
                            {

                                //keyboard "Enter" or Gamepad A
                                if ((kb.IsKeyDown(Keys.Enter) & lastkb.IsKeyUp(Keys.Enter)) || (pad.Buttons.A == ButtonState.Pressed && lastpad.Buttons.A == ButtonState.Released))
                                {
                                    Confirm = true;
                                    Is_Showing_Msg = false;
                                    ReadyForInput = false;
                                }

                                //keyboards "b" or Gamepad B
                                if ((kb.IsKeyDown(Keys.B) & lastkb.IsKeyUp(Keys.B)) || (pad.Buttons.B == ButtonState.Pressed && lastpad.Buttons.B == ButtonState.Released))
                                {
                                    Cancel = true;
                                    Is_Showing_Msg = false;
                                }

                            }
                            else
                            {
                                //keyboard "Enter" or Gamepad A
                                if ((kb.IsKeyDown(Keys.Enter) & lastkb.IsKeyUp(Keys.Enter)) || (pad.Buttons.A == ButtonState.Pressed && lastpad.Buttons.A == ButtonState.Released))
                                {
                                    ReadyForInput = false;
                                    Waiting_to_close_box = true;
                                }
                            }
                        }
                    }
                    
                }
                else
                {
                    firstupdate = false;
                }
            

                // The previous states update only while the box shows. The first frame of a new
                // box records fresh states before any input is read.
                lastkb = kb; //set the last state
                lastpad = pad; //set last state
            }
        }
        /// <summary>
        /// Both layouts differ only in the border texture. The title goes at (440,220) in font, and
        /// the text lines go at y 300, 340 and 380 in font2.
        /// </summary>
        public void Draw(ref SpriteBatch sb, SpriteFont font, SpriteFont font2) //draw the messagebox
        {
            if (Is_Showing_Msg)
            {
                if (!ConfirmBox)
                {
                    sb.Draw(ContinuIcon, Location, Color.White); //just draw the continue border
                    sb.DrawString(font, Title, new Vector2(440, 220), Color.White); //draw the title inside the new border (the border is also drawn smaller)
                    if (Description != null) //the description
                    {
                        sb.DrawString(font2, Description, new Vector2(440, 300), Color.White);
                    }
                    if (Description1 != null) //the first line of description
                    {
                        sb.DrawString(font2, Description1, new Vector2(440, 340), Color.White);
                    }
                    if (Description2 != null) //the second line of description
                    {
                        sb.DrawString(font2, Description2, new Vector2(440, 380), Color.White);
                    }
                }
                else
                {
                    sb.Draw(this.ConfirmIcon, Location, Color.White); //draw the confirm border
                    sb.DrawString(font, Title, new Vector2(440, 220), Color.White); //draw the title inside the new border (the border is also drawn smaller)
                    if (Description != null) //draw description
                    {
                        sb.DrawString(font2, Description, new Vector2(440, 300), Color.White);
                    }
                    if (Description1 != null) //the first line of the description
                    {
                        sb.DrawString(font2, Description1, new Vector2(440, 340), Color.White);
                    }
                    if (Description2 != null) //the second line of description
                    {
                        sb.DrawString(font2, Description2, new Vector2(440, 380), Color.White);
                    }
                }

            }
        }
    }
    /// <summary>
    /// Loads the engine effect through the game's content manager when constructed.
    /// </summary>
    public class ShaderSetClass
    {
        public Effect _Engine_Overload_Shader;

        public ShaderSetClass(Game1 game)
        {
            _Engine_Overload_Shader = game.Content.Load<Effect>("Shaders\\engineshader");
        }
    }
    class ScoreNetwork { }

    /// <summary>
    /// Stores hint text as one row per tutorial. Column 0 holds the heading in upper case, and
    /// later columns hold lines. The constructor builds seven tutorials, with rows 0 to 6, and
    /// leaves TutorialNumber at 6.
    /// </summary>
    public class TutorialClass
    {
        byte LineNumber = 0;
        public byte TutorialNumber = 0;

        /// <summary>
        /// MaxTutorials is a const, so this initializer can use it even though it is declared
        /// below. This gives 10 tutorials of 10 entries each.
        /// </summary>
        public string[,] Text = new string[MaxTutorials, 10];

        private const int MaxTutorials = 10;

        public TutorialClass()
        {

            NewTutorial("");
            AddLine("Hint");
            AddLine("Try changing gravity around the soldiers");
            AddLine("to stun them!");

            NewTutorial("");
            AddLine("[Dr Rove] Ahead of you is a Gravity Field. ");
            AddLine("[Dr Rove] That is why there is a box on the ceiling.");
            AddLine("[Dr Rove] You have the abilty to see the Gravitron particles.");
            AddLine("[Dr Rove] Just Press the B button and the direction the particles.");
            AddLine("flow in is the direction of the gravity field.");

            
            NewTutorial("");
            AddLine("[Dr Rove] Do you see that glowing token? ");
            AddLine("[Dr Rove] Collect enough of these to upgrade your abiltiys.");

            NewTutorial("");
            AddLine("[Dr Rove] Can't get past? ");
            AddLine("[Dr Rove] Try using your gravity bending to lift");
            AddLine("it up out of the way.");


            NewTutorial("");
            AddLine("Due to quarantine protocols, Teleporters");
            AddLine("with bio filters will be used throughout");
            AddLine("this facility.");


            NewTutorial("");
            AddLine("[Dr Rove] If you get stuck try using your");
            AddLine("abilities to pull the box down.");
            AddLine("You will then be able to get to the next ledge");
            NewTutorial("");
            AddLine("Get as high as you can in 20 seconds");
        }
        void NewTutorial(string heading)
        {
            // The first call leaves TutorialNumber at 0 because both counters are zero. Each later
            // call moves to the next row. For example, after three AddLine calls LineNumber is 4,
            // so the next NewTutorial moves to row 1.
            if (TutorialNumber != 0 | LineNumber != 0)
            {
                TutorialNumber += 1;
            }
                 LineNumber = 0;
                Text[TutorialNumber, LineNumber] = heading.ToUpper();
                LineNumber += 1;
        }
        void AddLine(string line)
        {
            // LineNumber must stay below 10, so a tutorial holds a heading plus at most nine
            // lines.
            Text[TutorialNumber, LineNumber] = line;
            LineNumber +=1;
        } 
    }
    /// <summary>
    /// Represents a teleporter area. LinkToTeliporter is either an index into
    /// parent.GameTeleporters or a negative code that the comments mark as level editor (−3), game
    /// mode (−2), exit (−4) or load menu (−5).
    /// </summary>
    public class TeliporterClass
    {
        public bool Selected;
        public Rectangle Rect;
        Game1 parent; //parent game
        /// <summary>
        /// −1 means unlinked, and neither Teleport method acts on it.
        /// </summary>
        public int LinkToTeliporter = -1;
        public TeliporterClass(Rectangle inrectangle, Game1 theparent)
        {
            parent = theparent;
            Rect = inrectangle;
        }
        public void SetLinkTo(int id)
        {
            LinkToTeliporter = id;
        }
        /// <summary>
        /// For an index link, shifts pos by the gap between the two rectangles' top-left corners,
        /// so the position relative to the teleporter is kept. A source at (100,200) and a target
        /// at (500,50) give an offset of (400,−150). The index must be below
        /// parent.TeleporterPointer and refer to a non-null entry.
        /// </summary>
        public void Teleport(ref Vector2 pos)
        {
            if (LinkToTeliporter == -3) //level editor
            {
               // Appends "a" to the current file path before loading.
               parent.LevelSavingLoading.Load(parent._currentfilepath + "a", false,false);
            }
            else
                if (LinkToTeliporter == -2) //game mode
                {
                    parent.GameMode = false;
                    parent.LoadLevelStart(true);
                }
            else
            if ((LinkToTeliporter >= 0) && (LinkToTeliporter < parent.TeleporterPointer) && parent.GameTeleporters[LinkToTeliporter] != null)
            {               
                Vector2 offset = Vector2.Zero; 
                offset.X = parent.GameTeleporters[LinkToTeliporter].Rect.X - Rect.X;
                offset.Y = parent.GameTeleporters[LinkToTeliporter].Rect.Y - Rect.Y;
                pos += offset;
            }
        }

        /// <summary>
        /// For an index link, this overload moves nothing. It sets parent.BeginTeleporting, resets
        /// parent.TeleportingTimer and plays the teleport sound at 0.7 of EffectVolume / 10. The
        /// −5, −4 and −2 codes all leave game mode, reload the level start and change the music.
        /// </summary>
        public void Teleport()
        {
            if (LinkToTeliporter == -5) //load menu
            {
                parent.GameMode = false;
                parent.LoadLevelStart(true);
                parent.Soundsystem.SkipTrack();
                parent.Soundsystem.Update();
                // Random.Next(1) always returns 0, so MusicGameModes[0] is the mode chosen.
                parent.Soundsystem.setmode(parent.MusicGameModes[parent.Soundsystem.EffectSystem.randomNumber.Next(1)]);
            }
            else
                if (LinkToTeliporter == -4) //exit
                {
                    parent.GameMode = false;
                    parent.LoadLevelStart(true);
                    parent.Soundsystem.SkipTrack();
                    parent.Soundsystem.Update();
                    parent.Soundsystem.setmode(parent.MusicGameModes[parent.Soundsystem.EffectSystem.randomNumber.Next(1)]);
                }
            if (LinkToTeliporter == -3) //level editor
            {
                parent.LevelSavingLoading.Load(parent._currentfilepath + "a", false,false);
            }
            else
                if (LinkToTeliporter == -2) //game mode
                {
                    parent.GameMode = false;
                    parent.LoadLevelStart(true);
                    parent.Soundsystem.SkipTrack();
                    parent.Soundsystem.Update();
                    parent.Soundsystem.setmode(parent.MusicGameModes[parent.Soundsystem.EffectSystem.randomNumber.Next(1)]);
                }
            else
                if ((LinkToTeliporter >= 0) && (LinkToTeliporter < parent.TeleporterPointer) && parent.GameTeleporters[LinkToTeliporter] != null)
                {
                    parent.BeginTeleporting = true;
                    parent.TeleportingTimer = 0;
                    parent.Soundsystem.EffectSystem.Teleport.Play(parent.Soundsystem.EffectSystem.EffectVolume / 10 * 0.7f, 0, 0);

                }
        }
    }
    /// <summary>
    /// Main creates the game inside a using block, so it is disposed once Run returns.
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            using (Game1 game = new Game1())
            {
                game.Run();
            }
        }
    }
    /// <summary>
    /// Holds the data for a light: its position, whether it is a point light, its brightness (1 by
    /// default) and its angle.
    /// </summary>
    public class LightClass
    {
        public Vector2 Pos;
        Game1 Parent;
        public bool Selected;
        public bool IsPointLight = true;
        public float Brightness = 1f;
        public float Angle = 0f;

        public LightClass(Game1 theparent, Vector2 pos,float thebrightness)
        {
            Parent = theparent;
            Pos = pos;
            Brightness = thebrightness;

        }
    }
}

namespace Level_Saving_And_Loading
{
    /// <summary>
    /// Gets a storage device in steps. getdevice records a request, Update waits and then opens the
    /// Guide selector, findstoragedevice stores the result, and Draw shows a warning flag if no
    /// device was chosen.
    /// </summary>
    public class GetDeviceClass
    {
        public StorageDevice MainDevice; //the storage device
        public byte GotDevice; //0=no device||is trying to get, 1=false (only trys once) or user selected no storage device, 2= success
        bool GetDeviceRequest; //the requrest
        Texture2D DeviceFlag; //the device label
        bool SelectingDevice; //waiting for user to choice
        TimeSpan devicetime = TimeSpan.Zero; //time
        bool firsttry; //is it the first try or just trying again | for a long bug with not enough storage space
        Game1 parent;
        public GetDeviceClass(ContentManager Content, string path, Game1 theparent) //constructor
        {
            if (DeviceFlag == null && path != null)
            {
                DeviceFlag = Content.Load<Texture2D>(path);
            }
            parent = theparent;
        }
        /// <summary>
        /// When GotDevice is 0 and a request is pending, this waits at least 100 ms after the first
        /// attempt and then opens the selector, unless the Guide is already visible. When GotDevice
        /// is 2 and the device has been disconnected, it clears the request and calls getdevice,
        /// which drops GotDevice back to 0 so the selector opens again.
        /// </summary>
        public void Update(PlayerIndex curindex, ref GameTime time)
        {
            if (GotDevice == 0)//not got device, not sure why its if ontained once tho
            {
                if ((GetDeviceRequest == true) & (SelectingDevice == false)) //if a request has been recived and user is not selecting a device
                {

                    if (firsttry == false) //firt try to get device
                    {
                        devicetime = time.TotalGameTime; //set time
                        firsttry = true;
                    }
                    // The indexer returns null when no gamer is signed in on that controller. In
                    // that case any stored device is dropped, so a new one is requested.
                    if (Gamer.SignedInGamers[curindex] == null) //if user is not signed in
                    {
                        if (MainDevice != null) //if user has loged of and they had a device
                        {
                            MainDevice = null;
                        }
                    }
                    if ((MainDevice == null || MainDevice.IsConnected == false)) //if no device exists yet
                    {
                        if (devicetime.TotalMilliseconds + 100 < time.TotalGameTime.TotalMilliseconds) //100ms for no know reason severs as a cool down
                        {
                            if (Guide.IsVisible == true) //the guid is apparently still busy from the inital load (fixes a few bugs)
                            {
                                // Clearing firsttry makes the next Update record a new start time,
                                // so the 100 ms wait restarts after the Guide closes.
                                firsttry = false;
                                return;
                            }
                            SelectingDevice = true;
                            Guide.BeginShowStorageDeviceSelector(new AsyncCallback(findstoragedevice), "getdevice"); //show the menu
                        }
                    }
                }
            }
            else
            {
                // Any exception raised in this branch is swallowed, and the request state is left
                // as it was.
                try //sometimes it crashes when callin this, no known reason
                {
                    if (GotDevice == 2) //got the device
                    {
                        if (!MainDevice.IsConnected)
                        {
                            GetDeviceRequest = false;
                            getdevice(ref time, curindex);
                        }
                    }
                }
                catch { }
            }
        }
        /// <summary>
        /// Handles the completion of BeginShowStorageDeviceSelector. A null device means the player
        /// picked none: GotDevice becomes 1 and a warning box opens. Update then stops acting, and
        /// getdevice cannot reset the state because GetDeviceRequest stays true after the first
        /// request.
        /// </summary>
        private void findstoragedevice(IAsyncResult result) //same for all deviest select
        {
            MainDevice = Guide.EndShowStorageDeviceSelector(result);
            
            SelectingDevice = false;
            if (MainDevice == null) //they selected not to user a storage device, give them warning message
            {GotDevice = 1; //False
            parent.MessageBoxHander.NewMsg("No Storage Device Selected", "Saving requires a Storage Device. If", "you wish to select a Device return to", "title screen and start the game again.");
            }
            else
            {
                GotDevice = 2; //success
            }
        }
        /// <summary>
        /// Acts only while no request is pending. It clears the device, sets GotDevice to 0 and
        /// marks the next Update as a first try.
        /// </summary>
        public void getdevice(ref GameTime time, PlayerIndex curindex)
        {
            if (GetDeviceRequest == false) //send request to game and set up for a device
            {
                GetDeviceRequest = true;
                MainDevice = null;
                GotDevice = 0; //not got yet
                firsttry = false; //firt time requesting
            }
        }
        //draw
        public void Draw(ref SpriteBatch sb) //draw wrning messga
        {
            if (GotDevice == 1)
            {
                sb.Draw(DeviceFlag, Vector2.Zero, Color.White);
            }
        }
    }

}
