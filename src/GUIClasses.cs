/*
 * Holds the shared fonts, the level editor's toolbar and the collectable tokens. The toolbar
 * stores the chosen tool's id in buttonSelect. Each frame, Update reads mouse, keyboard and pad
 * edges from Game1, changes the tool, steps the tool's sub-item or the preview rotation, and on a
 * fresh click calls the matching Game1 Add method. Draw paints the strip and a see-through preview
 * of the tool at the mouse. Each handled click copies the current mouse button state into the
 * last-state field, so a press is acted on once. Tokens are physics geometries that report contact
 * with the bike or rider without pushing back, and turn collected on the first touch.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Dynamics;
using ProjectMercury;
using ProjectMercury.Renderers;
using ProjectMercury.Emitters;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    /// <summary>
    /// Loads three sizes of one font in the constructor so drawing code can share them through a
    /// single instance.
    /// </summary>
    public class FontClass
    {
        public SpriteFont DebugFont;
        public SpriteFont DebugFontLarge;
        public SpriteFont DebugFontExtraLarge;

        public FontClass(ContentManager Content)
        {
            DebugFont = Content.Load<SpriteFont>(@"fonts\kootenay");
            DebugFontLarge = Content.Load<SpriteFont>(@"fonts\kootenaylarge");
            DebugFontExtraLarge = Content.Load<SpriteFont>(@"fonts\kootenayextralarge");
        }
    }

    public class ButtonHandlerClass
    {
        /// <summary>
        /// One toolbar button: its icon, its clickable rectangle, the tool id it selects, and a
        /// sub-item index cursel kept within MinIdNum..MaxIdNum.
        /// </summary>
        public class ButtonsClass
        {
            public int MinIdNum;
            public int MaxIdNum;
            public int id;
            /// <summary>
            /// Starts at MinIdNum and moves one step at a time through LeftItem and RightItem, so
            /// it stays in range. For the platform button it indexes TexturePack.Textures, and for
            /// the backdrop button it indexes BackDropTextures.
            /// </summary>
            public int cursel;
            public Rectangle area;
            public Texture2D icon;
            ButtonHandlerClass Parent;

            public ButtonsClass(ButtonHandlerClass theparent, Texture2D img, Vector2 pos, int inid, int minval, int maxval)
            {
                Parent = theparent;
                icon = img;
                // The hit area is the icon's own width and height placed at pos, so the clickable
                // region follows the texture size.
                area = new Rectangle((int)pos.X, (int)pos.Y, img.Width, img.Height);
                id = inid;

                MinIdNum = minval;
                MaxIdNum = maxval;
                cursel = MinIdNum;
            }

            /// <summary>
            /// Clamped at the lower bound; pressing past the end leaves cursel unchanged, for
            /// example staying at 0 for a 0..2 range.
            /// </summary>
            public void LeftItem()
            {
                if (cursel > MinIdNum)
                    cursel--;
            }

            public void RightItem()
            {
                if (cursel < MaxIdNum)
                    cursel++;
            }
        }

        /// <summary>
        /// Draw and Update loop over every slot up to this count, so the constructor must fill all
        /// twelve.
        /// </summary>
        const int maxbuttons = 12;
        public ButtonsClass[] Buttons = new ButtonsClass[maxbuttons];
        Game1 Parent;
        /// <summary>
        /// -1 means no tool. Otherwise it holds a button's id, not its array index; the two differ
        /// for the last three buttons (ids 10, 11, 12 in slots 9, 10, 11).
        /// </summary>
        public int buttonSelect = -1;
        public Texture2D TaskBar;
        /// <summary>
        /// Angle in radians for previews, changed in quarter turns and reset to zero whenever a
        /// button is picked.
        /// </summary>
        public float Rotation;
        Texture2D soldersprite;

        public ButtonHandlerClass(Game1 theparent)
        {
            Parent = theparent;
            // Icons sit 100 pixels apart at y 10, and the lights button fills x 150 between
            // platforms at 50 and gravity fields at 250. Id 9 is not given to any button.
            // Platforms range over sub-items 0..2, start positions over 1..2 and backdrops over
            // 0..43; the rest have the single item 0.
            Buttons[0] = new ButtonsClass(this, Parent.Content.Load<Texture2D>(@"imgs\gui\plticon"), new Vector2(50, 10), 0, 0, 2); //0 -> The Platforms
            Buttons[1] = new ButtonsClass(this, Parent.Content.Load<Texture2D>(@"imgs\gui\gicon"), new Vector2(250, 10), 1, 0, 0); //1 -> Gravity Fields
            Buttons[2] = new ButtonsClass(this, Parent.Content.Load<Texture2D>(@"imgs\gui\pressureswitch"), new Vector2(350, 10), 2, 0, 0); //2 -> Add Switches
            Buttons[3] = new ButtonsClass(this, Parent.Content.Load<Texture2D>(@"imgs\gui\teleportericon"), new Vector2(450, 10), 3, 0, 0); //3 -> Add Teleporters
            Buttons[4] = new ButtonsClass(this, Parent.Content.Load<Texture2D>(@"imgs\gui\levelstarticon"), new Vector2(550, 10), 4, 1, 2); //4 -> Add Start Positions
            Buttons[5] = new ButtonsClass(this, Parent.Content.Load<Texture2D>(@"imgs\gui\backdrops"), new Vector2(650, 10), 5, 0, 43); //5 -> Add Backdrops
            Buttons[6] = new ButtonsClass(this, Parent.Content.Load<Texture2D>(@"imgs\gui\Turreticon"), new Vector2(750, 10), 6, 0, 0); //6 -> Add Turrets
            Buttons[7] = new ButtonsClass(this, Parent.Content.Load<Texture2D>(@"imgs\gui\Cp"), new Vector2(850, 10), 7, 0, 0); //7 -> Add Checkpoint System
            Buttons[8] = new ButtonsClass(this, Parent.Content.Load<Texture2D>(@"imgs\gui\rsicon"), new Vector2(950, 10), 8, 0, 0); //8 -> Rolling Stones
            Buttons[9] = new ButtonsClass(this, Parent.Content.Load<Texture2D>(@"imgs\gui\soldericon"), new Vector2(1050, 10), 10, 0, 0); //10 -> Solders
            Buttons[10] = new ButtonsClass(this, Parent.Content.Load<Texture2D>(@"imgs\gui\Lighticon"), new Vector2(150, 10), 11, 0, 0); //11 -> Lights
            Buttons[11] = new ButtonsClass(this, Parent.Content.Load<Texture2D>(@"imgs\gui\tokenicon"), new Vector2(1150, 10), 12, 0, 0); //12 -> Tokens
            soldersprite = Parent.Content.Load<Texture2D>(@"imgs\enemys\soldiers");
            TaskBar = Parent.Content.Load<Texture2D>(@"imgs\gui\textback");
        }

        /// <summary>
        /// Draws the toolbar and then at most one preview, picked by comparing buttonSelect with
        /// ids. Ids 11 and 12 therefore show the icons in Buttons[10] and Buttons[11]. Backdrops
        /// use alpha 100 and no rotation, and soldiers are drawn 35 and 50 pixels up-left of the
        /// mouse. Nothing follows the mouse when buttonSelect is -1.
        /// </summary>
        public void Draw(ref SpriteBatch sb, ref GameTime time)
        {
            // A 150-pixel black band lies under an 80-pixel white band, both cut from the same
            // texture by tint. The 150 matches the height Update treats as the toolbar.
            sb.Draw(TaskBar, new Rectangle(0, 0, 1280, 150), Color.Black);
            sb.Draw(TaskBar, new Rectangle(0, 0, 1280, 80), Color.White);
            for (int i = 0; i < maxbuttons; i++)
            {
                sb.Draw(Buttons[i].icon, Buttons[i].area, Color.White);
                // While platforms are chosen, a 0.3-scale thumbnail of the current sub-item is
                // drawn 80 pixels below the first button.
                if (buttonSelect == 0)
                {
                    if (i == 0)
                        sb.Draw(Parent.TexturePack.Textures[Buttons[i].cursel], new Vector2(Buttons[i].area.X, Buttons[i].area.Y + 80), null, Color.White, 0.0f, Vector2.Zero, 0.3f, SpriteEffects.None, 0);
                }
            }
            // Previews follow the screen mouse position with alpha 128, about half, so the level
            // behind stays visible. Rotated previews pivot on the texture centre, so turning keeps
            // them centred on the cursor.
            if (buttonSelect == 0)
            {
                // For sub-item 10 the origin is moved 46 pixels left and 40 pixels down from the
                // centre; other sub-items pivot on their centre.
                if (Buttons[buttonSelect].cursel == 10)
                    sb.Draw(Parent.TexturePack.Textures[Buttons[buttonSelect].cursel], Parent.gameMouse.pos, null, new Color(255, 255, 255, 128), Rotation, new Vector2(Parent.TexturePack.Textures[Buttons[buttonSelect].cursel].Width / 2 - 46, Parent.TexturePack.Textures[Buttons[buttonSelect].cursel].Height / 2 + 40), 1.0f, SpriteEffects.None, 0);
                else
                    sb.Draw(Parent.TexturePack.Textures[Buttons[buttonSelect].cursel], Parent.gameMouse.pos, null, new Color(255, 255, 255, 128), Rotation, new Vector2(Parent.TexturePack.Textures[Buttons[buttonSelect].cursel].Width / 2, Parent.TexturePack.Textures[Buttons[buttonSelect].cursel].Height / 2), 1.0f, SpriteEffects.None, 0);
            }
            else if (buttonSelect == 1)
                sb.Draw(TaskBar, Parent.gameMouse.pos - new Vector2(TaskBar.Width / 2, TaskBar.Height / 2), new Color(255, 255, 255, 128));
            else if (buttonSelect == 2)
                sb.Draw(Parent.SwitchTexture, Parent.gameMouse.pos, null, new Color(255, 255, 255, 128), Rotation, new Vector2(Parent.SwitchTexture.Width / 2, Parent.SwitchTexture.Height / 2), 1.0f, SpriteEffects.None, 0);
            else if (buttonSelect == 3)
                sb.Draw(Parent.TeleporterTexture, Parent.gameMouse.pos, null, new Color(255, 255, 255, 128), Rotation, new Vector2(Parent.TeleporterTexture.Width / 2, Parent.TeleporterTexture.Height / 2), 1.0f, SpriteEffects.None, 0);
            else if (buttonSelect == 4)
            {
                // Sub-item 1 shows player 1's marker and 2 shows player 2's. Both branches take
                // the origin from player 1's texture size.
                if (Buttons[buttonSelect].cursel == 1)
                    sb.Draw(Parent.Player1StartLocTexture, Parent.gameMouse.pos, null, new Color(255, 255, 255, 128), Rotation, new Vector2(Parent.Player1StartLocTexture.Width / 2, Parent.Player1StartLocTexture.Height / 2), 1.0f, SpriteEffects.None, 0);
                else
                    sb.Draw(Parent.Player2StartLocTexture, Parent.gameMouse.pos, null, new Color(255, 255, 255, 128), Rotation, new Vector2(Parent.Player1StartLocTexture.Width / 2, Parent.Player1StartLocTexture.Height / 2), 1.0f, SpriteEffects.None, 0);
            }
            else if (buttonSelect == 5)
                sb.Draw(Parent.TexturePack.BackDropTextures[Buttons[buttonSelect].cursel], Parent.gameMouse.pos, null, new Color(255, 255, 255, 100), 0.0f, new Vector2(Parent.TexturePack.BackDropTextures[Buttons[buttonSelect].cursel].Width / 2, Parent.TexturePack.BackDropTextures[Buttons[buttonSelect].cursel].Height / 2), 1.0f, SpriteEffects.None, 0);
            else if (buttonSelect == 6)
                Parent.TexturePack.TurretGun.Draw(time, sb, Parent.gameMouse.pos, Color.White, 1.0f, 0.0f, SpriteEffects.None);
            else if (buttonSelect == 7)
                sb.Draw(TaskBar, Parent.gameMouse.pos - new Vector2(TaskBar.Width / 2, TaskBar.Height / 2), new Color(0, 38, 255, 128));
            else if (buttonSelect == 8)
                sb.Draw(Parent.TexturePack.RollingStonesTexture, Parent.gameMouse.pos - new Vector2(Parent.TexturePack.RollingStonesTexture.Width / 2, Parent.TexturePack.RollingStonesTexture.Height / 2), new Color(0, 38, 255, 128));
            else if (buttonSelect == 10)
                sb.Draw(soldersprite, Parent.gameMouse.pos - new Vector2(35, 50), Color.White);
            else if (buttonSelect == 11)
                sb.Draw(Buttons[10].icon, Parent.gameMouse.pos, Color.White);
            else if (buttonSelect == 12)
                sb.Draw(Buttons[11].icon, Parent.gameMouse.pos, Color.White);
        }

        /// <summary>
        /// Runs once per frame; the order of its blocks matters, because clearing, picking and
        /// placing all test the same mouse edge and each consumes it.
        /// </summary>
        public void Update()
        {
            // A fresh left or right press at y 150 or less, inside the toolbar, clears the tool
            // first. The hit test below may pick a new one in the same frame, so clicking an icon
            // switches tools, while clicking empty toolbar space leaves none picked.
            if (((Parent.gameMouse.Lbutton == ButtonState.Pressed && Parent.gameMouse.lastLbutton == ButtonState.Released)
                || (Parent.gameMouse.Rbutton == ButtonState.Pressed && Parent.gameMouse.lastRbutton == ButtonState.Released))
                && Parent.gameMouse.pos.Y <= 150)
            {
                buttonSelect = -1;
                Parent.Level_Editor_Setting_Camera_Bounds = 0;
            }
            // Arrows or the scroll wheel step Buttons[buttonSelect]. The index is the id, which
            // matches for ids 0..8. Ids 10 and 11 reach Buttons[10] and Buttons[11], whose range
            // is 0..0, and id 12 fails the bound, so for those three nothing moves.
            if (buttonSelect != -1 && buttonSelect < maxbuttons)
            {
                if ((Parent.kb.IsKeyDown(Keys.Left) && Parent.lastkb.IsKeyUp(Keys.Left) || Parent.gameMouse.SWheelDown))
                    Buttons[buttonSelect].LeftItem();
                if ((Parent.kb.IsKeyDown(Keys.Right) && Parent.lastkb.IsKeyUp(Keys.Right) || Parent.gameMouse.SWheelUp))
                    Buttons[buttonSelect].RightItem();
            }
            // Only platforms and switches turn. Pad 1's shoulder buttons or the up and down keys
            // rotate by a quarter turn, checked against the previous frame so a held key turns
            // once.
            if (buttonSelect == 0 || buttonSelect == 2)
            {
                if (Parent.Pad1.Buttons.LeftShoulder == ButtonState.Pressed && Parent.LastPad1.Buttons.LeftShoulder == ButtonState.Released || Parent.kb.IsKeyDown(Keys.Up) && Parent.lastkb.IsKeyUp(Keys.Up))
                    Rotation -= MathHelper.PiOver2;
                if (Parent.Pad1.Buttons.RightShoulder == ButtonState.Pressed && Parent.LastPad1.Buttons.RightShoulder == ButtonState.Released || Parent.kb.IsKeyDown(Keys.Down) && Parent.lastkb.IsKeyUp(Keys.Down))
                    Rotation += MathHelper.PiOver2;
            }
            for (int i = 0; i < maxbuttons; i++)
            {
                // Only a fresh left press picks a button, and the loop stops at the first
                // rectangle holding the mouse point.
                if (Parent.gameMouse.Lbutton == ButtonState.Pressed && Parent.gameMouse.lastLbutton == ButtonState.Released)
                    if (Buttons[i].area.Contains(new Point((int)Parent.gameMouse.pos.X, (int)Parent.gameMouse.pos.Y)))
                    {
                        // Picking resets rotation to zero and clears
                        // Level_Editor_Platform_Selected.
                        Rotation = 0;
                        Parent.Level_Editor_Platform_Selected = false;
                        // The id is stored rather than i, so every later check compares against
                        // ids: 10 for soldiers, 11 for lights, 12 for tokens.
                        buttonSelect = Buttons[i].id;
                        // Copying the state consumes the press, so the placement code below sees
                        // no fresh click and does not drop an object under the icon.
                        Parent.gameMouse.lastLbutton = Parent.gameMouse.Lbutton;
                        break;
                    }
            }
            // Platforms place on either button, passing RealGamePos rather than the screen pos
            // used for previews: true for a left press, false for a right press. Each call
            // consumes its own button's press.
            if (buttonSelect == 0)
            {
                if (Parent.gameMouse.Lbutton == ButtonState.Pressed && Parent.gameMouse.lastLbutton == ButtonState.Released)
                {
                    Parent.AddObject(true, Parent.gameMouse.RealGamePos);
                    Parent.gameMouse.lastLbutton = Parent.gameMouse.Lbutton;
                }
                if (Parent.gameMouse.Rbutton == ButtonState.Pressed && Parent.gameMouse.lastRbutton == ButtonState.Released)
                {
                    Parent.AddObject(false, Parent.gameMouse.RealGamePos);
                    Parent.gameMouse.lastRbutton = Parent.gameMouse.Rbutton;
                }
            }
            else
            {
                // Other tools place only on a left press. Only start positions pass an argument,
                // the current sub-item 1 or 2 as a byte. Every branch consumes the press so it
                // fires once.
                if (Parent.gameMouse.Lbutton == ButtonState.Pressed && Parent.gameMouse.lastLbutton == ButtonState.Released)
                {
                    if (buttonSelect == 1)
                    {
                        Parent.AddGravityField();
                        Parent.gameMouse.lastLbutton = Parent.gameMouse.Lbutton;
                    }
                    else if (buttonSelect == 2)
                    {
                        Parent.AddSwitch();
                        Parent.gameMouse.lastLbutton = Parent.gameMouse.Lbutton;
                    }
                    else if (buttonSelect == 3)
                    {
                        Parent.AddTeleporters();
                        Parent.gameMouse.lastLbutton = Parent.gameMouse.Lbutton;
                    }
                    else if (buttonSelect == 4)
                    {
                        Parent.AddStartLoc((byte)Buttons[buttonSelect].cursel);
                        Parent.gameMouse.lastLbutton = Parent.gameMouse.Lbutton;
                    }
                    else if (buttonSelect == 5)
                    {
                        Parent.AddBackdrop();
                        Parent.gameMouse.lastLbutton = Parent.gameMouse.Lbutton;
                    }
                    else if (buttonSelect == 6)
                    {
                        Parent.AddTurret();
                        Parent.gameMouse.lastLbutton = Parent.gameMouse.Lbutton;
                    }
                    else if (buttonSelect == 7)
                    {
                        Parent.AddRegion();
                        Parent.gameMouse.lastLbutton = Parent.gameMouse.Lbutton;
                    }
                    else if (buttonSelect == 8)
                    {
                        Parent.AddRollingStone();
                        Parent.gameMouse.lastLbutton = Parent.gameMouse.Lbutton;
                    }
                    else if (buttonSelect == 10)
                    {
                        Parent.AddSolder();
                        Parent.gameMouse.lastLbutton = Parent.gameMouse.Lbutton;
                    }
                    else if (buttonSelect == 11)
                    {
                        Parent.AddLight();
                        Parent.gameMouse.lastLbutton = Parent.gameMouse.Lbutton;
                    }
                    else if (buttonSelect == 12)
                    {
                        Parent.AddToken();
                        Parent.gameMouse.lastLbutton = Parent.gameMouse.Lbutton;
                    }
                }
            }
        }
    }

    /// <summary>
    /// A pickup made of a 64 by 64 physics rectangle that ignores gravity and has collision
    /// response turned off. Touches raise OnCol without shoving the bike.
    /// </summary>
    public class TokenClass
    {
        /// <summary>
        /// When set, Draw tints the token red regardless of whether it is collected.
        /// </summary>
        public bool Selected;
        AnimatedTexture2D Sprite;
        public Body body;
        public Geom col;
        Vector2 center;
        /// <summary>
        /// Set on the first qualifying touch and cleared only by Reset; it decides both the grey
        /// drawing and whether the pickup effect plays.
        /// </summary>
        public bool Collected;
        public byte Id;
        Game1 Parent;

        public TokenClass(Vector2 pos, Game1 parent)
        {
            Parent = parent;
            Sprite = new AnimatedTexture2D(parent.Content.Load<Texture2D>(@"imgs\gui\token"), 18, 80f);
            // The body and geometry are created in Game1's physicsSimulator, so a token takes part
            // in the simulation from construction onward.
            body = BodyFactory.Instance.CreateRectangleBody(parent.physicsSimulator, 64, 64, 1);
            col = GeomFactory.Instance.CreateRectangleGeom(parent.physicsSimulator, body, 64, 64, 0);
            body.Position = pos;
            body.IgnoreGravity = true;
            col.CollisionResponseEnabled = false;
            Collected = false;
            // The handler is attached once here. The tag lets other collision code recognise a
            // token.
            col.OnCollision += new CollisionEventHandler(OnCol);
            col.Tag = "token";
        }

        /// <summary>
        /// Clears only Collected; position, physics objects and Selected are kept, so a reset token
        /// can be picked up again.
        /// </summary>
        public void Reset()
        {
            Collected = false;
        }

        /// <summary>
        /// The offset is subtracted from the body position to draw in screen space. A collected
        /// token stays visible as a dim translucent grey with alpha 100.
        /// </summary>
        public void Draw(ref SpriteBatch sb, ref GameTime time, ref Vector2 offset)
        {
            if (Selected)
                Sprite.Draw(time, sb, body.Position - offset, Color.Red, Vector2.One, 0.0f, SpriteEffects.None);
            else if(!Collected)
                Sprite.Draw(time, sb, body.Position - offset, Color.White, Vector2.One, 0.0f, SpriteEffects.None);
            else
                Sprite.Draw(time, sb, body.Position - offset, new Color(50, 50, 50, 100), Vector2.One, 0.0f, SpriteEffects.None);
        }

        /// <summary>
        /// Always returns true, letting the engine keep the contact; because this geometry has
        /// response disabled, the contact causes no push.
        /// </summary>
        public bool OnCol(Geom geom1, Geom geom2, ContactList contact)
        {
            // Touching counts only when the other geometry is part of the bike or its rider, while
            // the player is on the bike and the frame body is not static.
            if (!Parent.Player1._Off_Bike && !Parent.Player1.Frame_body.IsStatic && (geom2.Tag == "bike" || geom2.Tag == "wheel1" || geom2.Tag == "wheel2" || geom2.Tag == "shock" || geom2.Tag == "rider"))
            {
                // The effect at the token's position and the pickup sound fire only on the first
                // touch; later contacts see Collected already true.
                if (!Collected)
                {
                    Parent.Emitter_Get_Token.Trigger(body.Position);
                    Parent.Soundsystem.EffectSystem.TokenPickup.Play();
                }
                Collected = true;
            }
            return true;
        }
    }
}
