/*
 * Places, deletes, selects and drags level-editor items kept in Game1's fixed-size item arrays,
 * each paired with a pointer field that marks the highest slot used so far. Each Add method first
 * reuses a null slot below that pointer, otherwise appends at the pointer while it is below the
 * matching maximum, and otherwise adds nothing. DeleteObject nulls selected slots without lowering
 * any pointer, which leaves the holes the Add methods refill; items with physics also have their
 * body and geometry removed from physicsSimulator. SelectionHandler compares each mouse button's
 * current and last state, so it acts on the frame a button goes down or while it stays held: it
 * clears selection from the top strip, picks one item per fresh left click, moves selected items
 * by the mouse delta while the right button is held, and box-selects platforms through dragarea.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Mathematics;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Places the backdrop picked in ButtonHandler.Buttons[5], whose cursel indexes
        /// TexturePack.BackDropTextures, so that its texture is centred on the cursor in game
        /// coordinates. Slots below BackdropPointer are checked first for a null left by
        /// DeleteObject; only if none is free does it append, and once BackdropPointer reaches
        /// MaxBackDrops further calls add nothing and report nothing.
        /// </summary>
        public void AddBackdrop()
        {
            bool foundfreebackdrop = false;

            for (int i = 0; i < BackdropPointer; i++)
            {
                if (GameBackDrops[i] == null)
                {
                    foundfreebackdrop = true;
                    // Width / 2 and Height / 2 are integer divisions done before the vector
                    // subtraction: a 300x151 texture with the cursor at (500, 400) gives a
                    // top-left corner of (350, 325).
                    GameBackDrops[i] = new backdropclass(1, gameMouse.RealGamePos - new Vector2(TexturePack.BackDropTextures[ButtonHandler.Buttons[5].cursel].Width / 2, TexturePack.BackDropTextures[ButtonHandler.Buttons[5].cursel].Height / 2), ButtonHandler.Buttons[5].cursel);
                    break;
                }
            }

            if (!foundfreebackdrop)
            {

                // BackdropPointer only grows here, so it counts slots ever used, not live
                // backdrops.
                if (BackdropPointer < MaxBackDrops)
                {
                    GameBackDrops[BackdropPointer] = new backdropclass(1, gameMouse.RealGamePos - new Vector2(TexturePack.BackDropTextures[ButtonHandler.Buttons[5].cursel].Width / 2, TexturePack.BackDropTextures[ButtonHandler.Buttons[5].cursel].Height / 2), ButtonHandler.Buttons[5].cursel);
                    BackdropPointer++;
                }
            }
        }

        /// <summary>
        /// Removes the selected items in each of the eleven item arrays walked below by nulling
        /// their slots, one pass per array up to that array's pointer. Pointers are left unchanged,
        /// so the nulls become holes that the Add methods refill before appending, and every loop
        /// over these arrays has to keep its null check.
        /// </summary>
        public void DeleteObject()
        {
            // Lights, gravity fields, teleporters, backdrops, regions and soldiers are only nulled
            // in this method; no simulator objects are removed for them here.
            for (int i = 0; i < LightPointer; i++)
            {
                if (GameLights[i] != null)
                {
                    if (GameLights[i].Selected)
                    {
                        GameLights[i] = null;
                    }
                }
            }

            for (int i = 0; i < ObjectPointer; i++)
            {
                if (GameObjects[i] != null)
                {
                    if (GameObjects[i].Selected)
                    {
                        // The body and its geometry are taken out of physicsSimulator before the
                        // slot is nulled, because once the slot is null this method has no
                        // reference left to remove them with.
                        physicsSimulator.Remove(GameObjects[i].body);
                        physicsSimulator.Remove(GameObjects[i].Col);
                        GameObjects[i] = null;
                    }
                }
            }

            for (int i = 0; i < gravityfieldpointer; i++)
            {
                if (GameGravityFields[i] != null)
                {
                    if (GameGravityFields[i].Selected)
                    {
                        GameGravityFields[i] = null;
                    }
                }
            }

            for (int i = 0; i < SwitchPointer; i++)
            {
                if (GameSwitchs[i] != null)
                {
                    if (GameSwitchs[i].Selected)
                    {
                        physicsSimulator.Remove(GameSwitchs[i].body);
                        physicsSimulator.Remove(GameSwitchs[i].Col);
                        GameSwitchs[i] = null;
                    }
                }
            }

            for (int i = 0; i < TeleporterPointer; i++)
            {
                if (GameTeleporters[i] != null)
                {
                    if (GameTeleporters[i].Selected)
                    {
                        GameTeleporters[i] = null;
                    }
                }
            }

            for (int i = 0; i < BackdropPointer; i++)
            {
                if (GameBackDrops[i] != null)
                {
                    if (GameBackDrops[i].Selected)
                    {
                        GameBackDrops[i] = null;
                    }
                }
            }

            for (int i = 0; i < TurretPointer; i++)
            {
                if (GameTurrets[i] != null)
                {
                    if (GameTurrets[i].Selected)
                    {
                        // For turrets only TurretGunBody and TurretGunCol are removed from the
                        // simulator.
                        physicsSimulator.Remove(GameTurrets[i].TurretGunBody);
                        physicsSimulator.Remove(GameTurrets[i].TurretGunCol);
                        GameTurrets[i] = null;
                    }
                }
            }

            for (int i = 0; i < rollingstonepointer; i++)
            {
                if (GameRollingStones[i] != null)
                {
                    if (GameRollingStones[i].Selected)
                    {
                        physicsSimulator.Remove(GameRollingStones[i].body);
                        physicsSimulator.Remove(GameRollingStones[i].Col);
                        GameRollingStones[i] = null;
                    }
                }
            }

            for (int i = 0; i < tokenpointer; i++)
            {
                if (GameTokens[i] != null)
                {
                    if (GameTokens[i].Selected)
                    {
                        physicsSimulator.Remove(GameTokens[i].body);
                        physicsSimulator.Remove(GameTokens[i].col);
                        GameTokens[i] = null;
                    }
                }
            }

            for (int i = 0; i < RegionPointer; i++)
            {
                if (GameRegions[i] != null)
                {
                    if (GameRegions[i].Selected)
                    {
                        GameRegions[i] = null;
                    }
                }
            }

            for (int i = 0; i < SolderPointer; i++)
            {
                if (GameSolders[i] != null)
                {
                    if (GameSolders[i].Selected)
                    {
                        GameSolders[i] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a gravity field centred on the cursor whose rectangle takes its width and height
        /// from ButtonHandler.TaskBar, with a field vector of (0, -9.81) and true as the last
        /// constructor argument. Slot reuse and the MaxGravityFields cap follow the same scheme as
        /// AddBackdrop.
        /// </summary>
        public void AddGravityField()
        {
            bool foudfreespace = false;
            for (int i = 0; i < gravityfieldpointer; i++)
            {
                if (GameGravityFields[i] == null)
                {
                    // X and Y come from truncating the cursor position to int and subtracting half
                    // the TaskBar size: a cursor at (120.7, 80.2) with a 200x50 TaskBar gives the
                    // rectangle (20, 55, 200, 50).
                    GameGravityFields[i] = new GravityFieldClass(new Rectangle((int)gameMouse.RealGamePos.X - ButtonHandler.TaskBar.Width / 2, (int)gameMouse.RealGamePos.Y - ButtonHandler.TaskBar.Height / 2, ButtonHandler.TaskBar.Width, ButtonHandler.TaskBar.Height), new Vector2(0, -9.81f), true);
                    foudfreespace = true;
                    break;
                }
            }
            if (!foudfreespace)
            {
                if (gravityfieldpointer < MaxGravityFields)
                {
                    GameGravityFields[gravityfieldpointer] = new GravityFieldClass(new Rectangle((int)gameMouse.RealGamePos.X - ButtonHandler.TaskBar.Width / 2, (int)gameMouse.RealGamePos.Y - ButtonHandler.TaskBar.Height / 2, ButtonHandler.TaskBar.Width, ButtonHandler.TaskBar.Height), new Vector2(0, -9.81f), true);
                    gravityfieldpointer++;
                }
            }
        }

        /// <summary>
        /// Adds a switch at the cursor, passing this game instance and ButtonHandler.Rotation to
        /// the constructor. Unlike backdrops and teleporters, no half-size offset is applied, so
        /// the cursor position itself is handed over; once SwitchPointer reaches MaxSwitches with
        /// no null slot, the call has no effect.
        /// </summary>
        public void AddSwitch()
        {
            bool foudfreespace = false;
            for (int i = 0; i < SwitchPointer; i++)
            {
                if (GameSwitchs[i] == null)
                {
                    GameSwitchs[i] = new SwitchesClass(this, new Vector2(gameMouse.RealGamePos.X, gameMouse.RealGamePos.Y), ButtonHandler.Rotation);
                    foudfreespace = true;
                    break;
                }
            }
            if (!foudfreespace)
            {
                if (SwitchPointer < MaxSwitches)
                {
                    GameSwitchs[SwitchPointer] = new SwitchesClass(this, new Vector2(gameMouse.RealGamePos.X, gameMouse.RealGamePos.Y), ButtonHandler.Rotation);
                    SwitchPointer++;
                }
            }
        }

        /// <summary>
        /// Adds a teleporter whose rectangle, sized from TeleporterTexture, is centred on the
        /// cursor, reusing a null slot before appending up to MaxTeleporters.
        /// </summary>
        public void AddTeleporters()
        {
            bool foudfreespace = false;

            for (int i = 0; i < TeleporterPointer; i++)
            {
                if (GameTeleporters[i] == null)
                {
                    // Half sizes are integer-divided, subtracted from the float cursor, then
                    // truncated toward zero: a cursor at (100.9, 50.4) with a 64x32 texture gives
                    // (68, 34, 64, 32).
                    GameTeleporters[i] = new TeliporterClass(new Rectangle((int)(gameMouse.RealGamePos.X - TeleporterTexture.Width / 2), (int)(gameMouse.RealGamePos.Y - TeleporterTexture.Height / 2), TeleporterTexture.Width, TeleporterTexture.Height), this);
                    foudfreespace = true;
                    break;
                }
            }
            if (!foudfreespace)
            {
                if (TeleporterPointer < MaxTeleporters)
                {
                    GameTeleporters[TeleporterPointer] = new TeliporterClass(new Rectangle((int)(gameMouse.RealGamePos.X - TeleporterTexture.Width / 2), (int)(gameMouse.RealGamePos.Y - TeleporterTexture.Height / 2), TeleporterTexture.Width, TeleporterTexture.Height), this);
                    TeleporterPointer++;
                }
            }
        }

        /// <summary>
        /// Stores the start location for player 1 or player 2 as a top-left corner that puts
        /// Player1StartLocTexture's centre on the cursor, and sets the matching HaveStartLoc flag;
        /// any other Playerid changes nothing. There is one field per player, so calling it again
        /// for the same player overwrites the earlier location.
        /// </summary>
        public void AddStartLoc(byte Playerid)
        {
            if (Playerid == 1)
            {
                Player1StartLoc = new Vector2(gameMouse.RealGamePos.X - Player1StartLocTexture.Width / 2, gameMouse.RealGamePos.Y - Player1StartLocTexture.Height / 2);
                HaveStartLocPlayer1 = true;
            }
            if (Playerid == 2)
            {
                Player2StartLoc = new Vector2(gameMouse.RealGamePos.X - Player1StartLocTexture.Width / 2, gameMouse.RealGamePos.Y - Player1StartLocTexture.Height / 2);
                HaveStartLocPlayer2 = true;
            }
        }

        /// <summary>
        /// Adds a turret at the unshifted cursor position, with the same null-slot reuse and
        /// MaxTurrets cap as the other Add methods.
        /// </summary>
        public void AddTurret()
        {
            bool foudfreespace = false;
            for (int i = 0; i < TurretPointer; i++)
            {
                if (GameTurrets[i] == null)
                {
                    GameTurrets[i] = new Turretclass(this, gameMouse.RealGamePos);
                    foudfreespace = true;
                    break;
                }
            }
            if (!foudfreespace)
            {
                if (TurretPointer < MaxTurrets)
                {
                    GameTurrets[TurretPointer] = new Turretclass(this, gameMouse.RealGamePos);
                    TurretPointer++;
                }
            }
        }

        /// <summary>
        /// Adds a region at the cursor, passing 0 as the first constructor argument, reusing a null
        /// slot below RegionPointer or appending while RegionPointer is below MaxRegions.
        /// </summary>
        public void AddRegion()
        {
            bool foundfreespace = false;
            for (int i = 0; i < RegionPointer; i++)
            {
                if (GameRegions[i] == null)
                {
                    GameRegions[i] = new RegionClass(0, gameMouse.RealGamePos, this);
                    foundfreespace = true;
                    break;
                }
            }
            if (!foundfreespace)
            {
                if (RegionPointer < MaxRegions)
                {
                    GameRegions[RegionPointer] = new RegionClass(0, gameMouse.RealGamePos, this);
                    RegionPointer++;
                }
            }
        }

        /// <summary>
        /// Builds a rectangle whose corner is pos truncated toward zero and whose size is the
        /// texture's: pos (10.8, -3.6) with a 32x16 texture gives (10, -3, 32, 16).
        /// </summary>
        private Rectangle GetRect(Vector2 pos, Texture2D tx)
        {
            return new Rectangle((int)pos.X, (int)pos.Y, tx.Width, tx.Height);
        }

        /// <summary>
        /// Editor selection and movement. An if/else-if picks between the top-strip clear and the
        /// no-tool branch; a separate check at the end clears platform and gravity-field selection
        /// whenever ButtonHandler has a tool chosen. The Selected flags set here are what
        /// DeleteObject and the move code act on.
        /// </summary>
        public void SelectionHandler()
        {
            // gameMouse.pos is used here without any camera offset, unlike RealGamePos. Because
            // lastLbutton must be Released for this branch, a left button held over the strip
            // falls through to the else-if below, where right-drag moving can still run.
            if (gameMouse.pos.Y < 80 && gameMouse.lastLbutton == ButtonState.Released)
            {
                if (gameMouse.Lbutton == ButtonState.Pressed && gameMouse.lastLbutton == ButtonState.Released)
                {
                    // A fresh left click in the strip clears both editor mode flags and the
                    // Selected flag in ten item arrays; lights are not in this list and keep their
                    // selection.
                    Level_Editor_Platform_Selected = false;
                    Level_Editor_PoligonMode = false;
                    for (int i = 0; i < ObjectPointer; i++)
                    {
                        if (GameObjects[i] != null)
                            GameObjects[i].Selected = false;
                    }
                    for (int i = 0; i < SwitchPointer; i++)
                    {
                        if (GameSwitchs[i] != null)
                            GameSwitchs[i].Selected = false;
                    }
                    for (int i = 0; i < BackdropPointer; i++)
                    {
                        if (GameBackDrops[i] != null)
                            GameBackDrops[i].Selected = false;
                    }
                    for (int i = 0; i < TeleporterPointer; i++)
                    {
                        if (GameTeleporters[i] != null)
                            GameTeleporters[i].Selected = false;
                    }
                    for (int i = 0; i < TurretPointer; i++)
                    {
                        if (GameTurrets[i] != null)
                            GameTurrets[i].Selected = false;
                    }
                    for (int i = 0; i < RegionPointer; i++)
                    {
                        if (GameRegions[i] != null)
                            GameRegions[i].Selected = false;
                    }
                    for (int i = 0; i < rollingstonepointer; i++)
                    {
                        if (GameRollingStones[i] != null)
                            GameRollingStones[i].Selected = false;
                    }
                    for (int i = 0; i < tokenpointer; i++)
                    {
                        if (GameTokens[i] != null)
                            GameTokens[i].Selected = false;
                    }
                    for (int i = 0; i < gravityfieldpointer; i++)
                    {
                        if (GameGravityFields[i] != null)
                            GameGravityFields[i].Selected = false;
                    }
                    for (int i = 0; i < SolderPointer; i++)
                    {
                        if (GameSolders[i] != null)
                            GameSolders[i].Selected = false;
                    }
                }
            }
            else if (ButtonHandler.buttonSelect == -1)
            {
                // Clicking and moving run only while dragarea is empty; a non-empty dragarea means
                // a box selection is in progress, which is handled further down.
                if (dragarea == Rectangle.Empty)
                {

                    // Picks happen only on the frame the left button goes down and only below row
                    // 150 of gameMouse.pos, so the strip and the band under it never select items.
                    if (gameMouse.Lbutton == ButtonState.Pressed && gameMouse.lastLbutton == ButtonState.Released && gameMouse.pos.Y > 150)
                    {
                        // foundobj lets at most one item be picked per click. The order of the
                        // loops below is the priority when items of different types overlap:
                        // lights, switches, turrets, teleporters, tokens, platforms, gravity
                        // fields, rolling stones, regions, backdrops, then soldiers.
                        bool foundobj = false;

                        //Light Selection
                        for (int i = 0; i < MaxLights; i++)
                        {
                            // This loop walks all MaxLights slots instead of stopping at
                            // LightPointer; empty slots are passed over by this null check.
                            if (GameLights[i] != null)
                            {
                                // Unless LeftShift or the pad's left shoulder is held, each item
                                // is deselected as it is scanned, even after another item was hit,
                                // so a plain click replaces the selection and a shifted click adds
                                // to it.
                                if (kb.IsKeyUp(Keys.LeftShift) && Pad1.Buttons.LeftShoulder == ButtonState.Released)
                                    GameLights[i].Selected = false;

                                if (!foundobj)
                                {

                                    // Lights have no geometry, so a fixed 60x60 box from the
                                    // light's Pos is used: a light at (200, 100) is hit by cursors
                                    // from (200, 100) up to but not including (260, 160).
                                    Rectangle Temprect = new Rectangle((int)GameLights[i].Pos.X, (int)GameLights[i].Pos.Y, 60, 60);
                                    if (Temprect.Contains((int)gameMouse.RealGamePos.X, (int)gameMouse.RealGamePos.Y))
                                    {
                                        GameLights[i].Selected = true;
                                        foundobj = true;
                                    }
                                }
                            }
                        }

                        //Switch Selection
                        // Some types are scanned from the highest index down, so the most
                        // recently added item, which is likely drawn on top, wins when items
                        // overlap.
                        for (int i = SwitchPointer - 1; i >= 0; i--)
                        {
                            if (GameSwitchs[i] != null)
                            {
                                if (kb.IsKeyUp(Keys.LeftShift) && Pad1.Buttons.LeftShoulder == ButtonState.Released)
                                    GameSwitchs[i].Selected = false;

                                // Switches, turrets, tokens, platforms and rolling stones are
                                // hit-tested with their Farseer geometry at the cursor's game
                                // position, so the test follows the geometry's shape rather than a
                                // texture box.
                                if (!foundobj && GameSwitchs[i].Col.Collide(gameMouse.RealGamePos))
                                {
                                    GameSwitchs[i].Selected = true;
                                    foundobj = true;
                                }
                            }
                        }

                        //Turret Selection
                        for (int i = 0; i < TurretPointer; i++)
                        {
                            if (GameTurrets[i] != null)
                            {
                                if (kb.IsKeyUp(Keys.LeftShift) && Pad1.Buttons.LeftShoulder == ButtonState.Released)
                                    GameTurrets[i].Selected = false;

                                if (!foundobj && GameTurrets[i].TurretGunCol.Collide(gameMouse.RealGamePos))
                                {
                                    GameTurrets[i].Selected = true;
                                    foundobj = true;
                                }
                            }

                        }

                        //Teleporters Selection
                        for (int i = TeleporterPointer - 1; i >= 0; i--)
                        {
                            if (GameTeleporters[i] != null)
                            {
                                if (kb.IsKeyUp(Keys.LeftShift) && Pad1.Buttons.LeftShoulder == ButtonState.Released)
                                    GameTeleporters[i].Selected = false;

                                // Teleporters, gravity fields and regions are tested against their
                                // stored rectangles, with the cursor truncated to whole units
                                // first.
                                if (!foundobj && GameTeleporters[i].Rect.Contains(new Point((int)gameMouse.RealGamePos.X, (int)gameMouse.RealGamePos.Y)))
                                {
                                    GameTeleporters[i].Selected = true;
                                    foundobj = true;
                                }
                            }
                        }

                        //Tokens Selection
                        for (int i = 0; i < tokenpointer; i++)
                        {
                            if (GameTokens[i] != null)
                            {
                                if (kb.IsKeyUp(Keys.LeftShift) && Pad1.Buttons.LeftShoulder == ButtonState.Released)
                                    GameTokens[i].Selected = false;

                                if (!foundobj && GameTokens[i].col.Collide(gameMouse.RealGamePos))
                                {
                                    foundobj = true;
                                    GameTokens[i].Selected = true;
                                }
                            }
                        }

                        //Platforms Selection
                        for (int i = ObjectPointer - 1; i >= 0; i--)
                        {
                            if (GameObjects[i] != null)
                            {

                                if (kb.IsKeyUp(Keys.LeftShift) && Pad1.Buttons.LeftShoulder == ButtonState.Released)
                                    GameObjects[i].Selected = false;
                                Rectangle temprect1 = GetRect(GameObjects[i].body.Position - GameObjects[i].center - camera.pos, TexturePack.Textures[GameObjects[i].imgid]);

                                if (!foundobj && GameObjects[i].Col.Collide(gameMouse.RealGamePos))
                                {
                                    GameObjects[i].Selected = true;
                                    foundobj = true;
                                }
                            }
                        }

                        //Gravity Fields Selection
                        for (int i = gravityfieldpointer - 1; i >= 0; i--)
                        {
                            if (GameGravityFields[i] != null)
                            {
                                if (kb.IsKeyUp(Keys.LeftShift) && Pad1.Buttons.LeftShoulder == ButtonState.Released)
                                    GameGravityFields[i].Selected = false;

                                if (!foundobj && GameGravityFields[i].rect.Contains((int)gameMouse.RealGamePos.X, (int)gameMouse.RealGamePos.Y))
                                {
                                    foundobj = true;
                                    GameGravityFields[i].Selected = true;
                                }
                            }
                        }

                        //Rolling Stone Selection
                        for (int i = rollingstonepointer - 1; i >= 0; i--)
                        {
                            if (GameRollingStones[i] != null)
                            {
                                if (kb.IsKeyUp(Keys.LeftShift) && Pad1.Buttons.LeftShoulder == ButtonState.Released)
                                    GameRollingStones[i].Selected = false;

                                if (!foundobj && GameRollingStones[i].Col.Collide(gameMouse.RealGamePos))
                                {
                                    GameRollingStones[i].Selected = true;
                                    foundobj = true;
                                }
                            }
                        }
                        //Region Selection

                        for (int i = 0; i < RegionPointer; i++)
                        {
                            if (GameRegions[i] != null)
                            {
                                if (kb.IsKeyUp(Keys.LeftShift) && Pad1.Buttons.LeftShoulder == ButtonState.Released)
                                    GameRegions[i].Selected = false;

                                // Regions are scanned in ascending order, so where regions overlap
                                // the one with the lowest index is picked.
                                if (!foundobj && GameRegions[i].Rect.Contains((int)gameMouse.RealGamePos.X, (int)gameMouse.RealGamePos.Y))
                                {
                                    foundobj = true;
                                    GameRegions[i].Selected = true;
                                }
                            }
                        }
                        //Backdrop Selection
                        Vector2 Layer = Vector2.Zero;
                        for (int i = BackdropPointer - 1; i >= 0; i--)
                        {
                            if (GameBackDrops[i] != null)
                            {
                                if (kb.IsKeyUp(Keys.LeftShift) && Pad1.Buttons.LeftShoulder == ButtonState.Released)
                                    GameBackDrops[i].Selected = false;
                                if (!foundobj)
                                {
                                    // Backdrops are tested with their Pos and texture size against
                                    // the screen cursor plus the camera offset scaled by the
                                    // backdrop's layer factor, not against RealGamePos.
                                    Rectangle backdropRect = new Rectangle((int)GameBackDrops[i].Pos.X, (int)GameBackDrops[i].Pos.Y, TexturePack.BackDropTextures[GameBackDrops[i].imgid].Width, TexturePack.BackDropTextures[GameBackDrops[i].imgid].Height);

                                    Layer.X = GameBackDrops[i].Layer;
                                    Layer.Y = GameBackDrops[i].Layer;
                                    // Each lock flag sets the factor on the other axis to 1; with
                                    // both set, both factors are 1 and the backdrop's Layer value
                                    // is not used.
                                    if (GameBackDrops[i].LockYAxis == true)
                                        Layer.X = 1;
                                    if (GameBackDrops[i].LockXAxis == true)
                                        Layer.Y = 1;

                                    // With a factor of 0.5, camera.pos.X of 400 and a screen
                                    // cursor X of 300, the tested X is 300 + 200 = 500; a factor
                                    // of 1 adds the full camera offset.
                                    if (backdropRect.Contains((int)gameMouse.pos.X + (int)(camera.pos.X * Layer.X), (int)(gameMouse.pos.Y) + (int)(camera.pos.Y * Layer.Y)))
                                    {
                                        GameBackDrops[i].Selected = true;
                                        foundobj = true;
                                    }
                                }
                            }
                        }
                        //Selects Solder/Zombie Player
                        for (int i = SolderPointer - 1; i >= 0; i--)
                        {
                            if (GameSolders[i] != null)
                            {
                                if (kb.IsKeyUp(Keys.LeftShift) && Pad1.Buttons.LeftShoulder == ButtonState.Released)
                                    GameSolders[i].Selected = false;

                                if (!foundobj)
                                {
                                    Rectangle soldierRect = new Rectangle((int)GameSolders[i].Pos.X, (int)GameSolders[i].Pos.Y, GameSolders[i].Sprite.Width, GameSolders[i].Sprite.Height);


                                    // Instead of moving the rectangle, the cursor is shifted by
                                    // the soldier's center, so the hit area spans Pos - center to
                                    // Pos - center + sprite size: Pos (100, 100), a 40x60 sprite
                                    // and center (20, 30) accept a cursor at (90, 80), which is
                                    // tested as (110, 110).
                                    if (soldierRect.Contains((int)(gameMouse.RealGamePos.X + GameSolders[i].center.X), (int)(gameMouse.RealGamePos.Y + GameSolders[i].center.Y)))
                                    {
                                        GameSolders[i].Selected = true;
                                        foundobj = true;
                                    }
                                }
                            }
                        }

                        //This is the mouse clik
                        clickLoc = gameMouse.RealGamePos;
                    }


                    // When Click_Right reports true, clickLoc is reset to the cursor, giving the
                    // held-button branch below its starting point.
                    if (gameMouse.Click_Right())
                    {
                        clickLoc = gameMouse.RealGamePos;

                    }

                    // While the right button stays down, every selected item is moved by the
                    // cursor's travel since clickLoc, and clickLoc is then reset, so motion is
                    // applied one frame's delta at a time: moving the cursor from (50, 50) to (53,
                    // 48) in one frame shifts a selected light by (3, -2).
                    if (gameMouse.lastRbutton == ButtonState.Pressed && gameMouse.Rbutton == ButtonState.Pressed)
                    {
                        //Assign new Location to Platforms
                        for (int i = 0; i < ObjectPointer; i++)
                        {
                            if (GameObjects[i] != null && GameObjects[i].Selected == true)
                            {
                                // The offset is the mouse movement since clickLoc, which is set on
                                // the right click and then reset every frame while the button is
                                // held. Without LeftShift it is the change of the mouse's 4-unit
                                // grid cell, so slow drags of under 2 units a frame still add up.
                                GameObjects[i].body.Position += kb.IsKeyUp(Keys.LeftShift) ? new Vector2(Convert.ToInt32(gameMouse.RealGamePos.X / 4) - Convert.ToInt32(clickLoc.X / 4), Convert.ToInt32(gameMouse.RealGamePos.Y / 4) - Convert.ToInt32(clickLoc.Y / 4)) * 4 : gameMouse.RealGamePos - clickLoc;
                                // Without LeftShift the position is divided by 4, rounded and
                                // multiplied back, which snaps it to multiples of 4. A body at
                                // (101, 40) dragged from cursor X 5 to 11 gets a cell change of 3
                                // - 1 = 2, so 101 + 8 = 109; then 27.25 rounds to 27, giving 108.
                                if (kb.IsKeyUp(Keys.LeftShift))
                                {
                                    GameObjects[i].body.Position /= 4;
                                }
                                // Convert.ToInt32 rounds to the nearest whole number, with halves
                                // going to the even neighbour, so with LeftShift held the body
                                // still ends on whole units, just without the 4-unit grid.
                                GameObjects[i].body.Position = new Vector2(Convert.ToInt32(GameObjects[i].body.Position.X), Convert.ToInt32(GameObjects[i].body.Position.Y));
                                if (kb.IsKeyUp(Keys.LeftShift))
                                {
                                    GameObjects[i].body.Position *= 4;
                                }

                                // Velocity is cleared so the body does not keep any speed it had
                                // when its position was set directly.
                                GameObjects[i].body.LinearVelocity = Vector2.Zero;
                            }
                        }
                        //Assign new Location to Gravity Fields
                        for (int i = 0; i < gravityfieldpointer; i++)
                        {
                            if (GameGravityFields[i] != null && GameGravityFields[i].Selected == true)
                            {
                                // Rectangle positions are ints, so each frame's delta is truncated
                                // toward zero before it is added; since clickLoc is reset every
                                // frame, the fractional remainder is not carried over, and a drag
                                // of 0.6 units per frame leaves the field where it is.
                                GameGravityFields[i].rect.X += (int)(gameMouse.RealGamePos.X - clickLoc.X);
                                GameGravityFields[i].rect.Y += (int)(gameMouse.RealGamePos.Y - clickLoc.Y);
                            }
                        }
                        //Assign new Location to Switches
                        for (int i = 0; i < SwitchPointer; i++)
                        {
                            if (GameSwitchs[i] != null && GameSwitchs[i].Selected == true)
                            {
                                // The switch's three stored points get the same delta as its body,
                                // so they keep their place relative to it.
                                GameSwitchs[i].body.Position += gameMouse.RealGamePos - clickLoc;
                                GameSwitchs[i].point1 += gameMouse.RealGamePos - clickLoc;
                                GameSwitchs[i].point2 += gameMouse.RealGamePos - clickLoc;
                                GameSwitchs[i].point3 += gameMouse.RealGamePos - clickLoc;
                            }
                        }
                        //Assign new Location to Turret
                        for (int i = 0; i < TurretPointer; i++)
                        {
                            if (GameTurrets[i] != null && GameTurrets[i].Selected == true)
                            {
                                GameTurrets[i].TurretGunBody.Position += gameMouse.RealGamePos - clickLoc;
                            }
                        }
                        //Assign new Location to Teleporters
                        for (int i = 0; i < TeleporterPointer; i++)
                        {
                            if (GameTeleporters[i] != null && GameTeleporters[i].Selected == true)
                            {
                                GameTeleporters[i].Rect.X += (int)(gameMouse.RealGamePos.X - clickLoc.X);
                                GameTeleporters[i].Rect.Y += (int)(gameMouse.RealGamePos.Y - clickLoc.Y);
                            }
                        }
                        //Assign new Location to Lights
                        for (int i = 0; i < LightPointer; i++)
                        {
                            if (GameLights[i] != null && GameLights[i].Selected == true)
                            {
                                GameLights[i].Pos += gameMouse.RealGamePos - clickLoc;
                            }
                        }
                        //Assign new Location to Background
                        for (int i = 0; i < BackdropPointer; i++)
                        {
                            if (GameBackDrops[i] != null && GameBackDrops[i].Selected == true)
                            {
                                GameBackDrops[i].Pos += gameMouse.RealGamePos - clickLoc;
                            }
                        }
                        //Assign new Location to Regions
                        for (int i = 0; i < RegionPointer; i++)
                        {
                            if (GameRegions[i] != null && GameRegions[i].Selected == true)
                            {
                                GameRegions[i].Rect.X += (int)(gameMouse.RealGamePos.X - clickLoc.X);
                                GameRegions[i].Rect.Y += (int)(gameMouse.RealGamePos.Y - clickLoc.Y);
                            }
                        }
                        //Assign new Location to Rolling Stone
                        for (int i = 0; i < rollingstonepointer; i++)
                        {
                            if (GameRollingStones[i] != null && GameRollingStones[i].Selected == true)
                            {
                                // Velocity is cleared first so a dragged rolling stone does not
                                // keep the speed it was moving with.
                                GameRollingStones[i].body.LinearVelocity = Vector2.Zero;

                                GameRollingStones[i].body.Position += gameMouse.RealGamePos - clickLoc;
                            }
                        }
                        //Assign new Location to Solders
                        for (int i = 0; i < SolderPointer; i++)
                        {
                            if (GameSolders[i] != null && GameSolders[i].Selected == true)
                            {
                                GameSolders[i].Pos += gameMouse.RealGamePos - clickLoc;
                            }
                        }
                        //Assign new Location to tokens
                        for (int i = 0; i < tokenpointer; i++)
                        {
                            if (GameTokens[i] != null && GameTokens[i].Selected == true)
                            {
                                GameTokens[i].body.Position += gameMouse.RealGamePos - clickLoc;
                            }
                        }
                        // clickLoc is reset only after every type has moved; resetting it earlier
                        // would give the later loops a zero delta.
                        if (dragarea == Rectangle.Empty)
                        {
                            clickLoc = gameMouse.RealGamePos;
                        }
                    }
                }

                //Drag and selection of items
                if (gameMouse.lastRbutton == ButtonState.Pressed && gameMouse.Rbutton == ButtonState.Pressed && dragarea == Rectangle.Empty)
                {
                    for (int i = 0; i < ObjectPointer; i++)
                    {
                        if (GameObjects[i] != null)
                        {
                            if (GameObjects[i].Selected == true)
                            {
                                break;
                            }
                        }
                    }
                }
                // Box selection: while the right button is held and dragarea is set, each platform
                // whose texture rectangle, offset by -center and -camera.pos, lies inside dragarea
                // is selected. Only platforms are covered, and nothing here deselects, so items
                // stay selected after the box moves off them.
                if (gameMouse.Rbutton == ButtonState.Pressed && gameMouse.lastRbutton == ButtonState.Pressed && dragarea != Rectangle.Empty)
                {
                    for (int i = 0; i < ObjectPointer; i++)
                    {
                        if (GameObjects[i] != null)
                        {
                            Rectangle temprect = GetRect(GameObjects[i].body.Position - GameObjects[i].center - camera.pos, TexturePack.Textures[GameObjects[i].imgid]);
                            // Rectangle.Contains(Rectangle) needs the whole rectangle inside, so a
                            // platform that only overlaps the edge of the box is not picked.
                            if (dragarea.Contains(temprect))
                            {
                                GameObjects[i].Selected = true;
                            }
                        }
                    }
                }
                // Releasing the right button clears dragarea, which lets the click and move code
                // above run again on later calls.
                if (gameMouse.Rbutton == ButtonState.Released)
                {
                    dragarea = Rectangle.Empty;
                }
            }
            // While ButtonHandler has a tool chosen, platform and gravity-field selections are
            // cleared on every call; other item types keep their Selected flags.
            if (ButtonHandler.buttonSelect != -1)
            {
                for (int i = 0; i < ObjectPointer; i++)
                {
                    if (GameObjects[i] != null)
                        GameObjects[i].Selected = false;
                }
                for (int i = 0; i < gravityfieldpointer; i++)
                {
                    if (GameGravityFields[i] != null)
                        GameGravityFields[i].Selected = false;
                }

            }
        }
    }
}
