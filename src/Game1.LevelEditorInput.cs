/*
 * Turns one frame of keyboard, gamepad and mouse state into level-editor actions: saving, loading,
 * starting a new level, test-playing, deleting, linking and tuning whatever items are selected.
 * Most edits loop over the shared item arrays (lights, tokens, objects, gravity fields, switches,
 * backdrops, turrets, regions, teleporters), using each matching pointer field as the count of
 * slots to scan and skipping null slots. Presses meant to act once compare kb with lastkb and Pad1
 * with LastPad1, while held inputs act every frame. Saving and loading are split across frames:
 * flags such as leveleditosavereq, LoadFromFile, LoadAMapFile and SaveCompleate carry each request
 * between steps. A rolling-stone collision callback, a completed-level key check and a thread loop
 * that waits on RenderStartThread sit alongside.
 */
#region

using System;
using System.IO;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Dynamics.Springs;
using FarseerGames.FarseerPhysics.Mathematics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Object = FarseerGames.FarseerPhysics.Dynamics.Body;
using ProjectMercury;
using ProjectMercury.Renderers;
using ProjectMercury.Emitters;

#endregion

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Edge checks need kb and lastkb, and Pad1 and LastPad1, to hold this frame's and the
        /// previous frame's input when this runs. The method only reads and writes shared game
        /// state and returns nothing.
        /// </summary>
        public void LevelEditorInputHandler(ref GameTime time)
        {
            // Clearing the flag before writing means each completed save posts "Save Complete"
            // only once.
            if (SaveCompleate)
            {
                SaveCompleate = false;
                OutputHandler.WriteMsg("Save Complete", ref time, Color.White, true);
            }
            // A save starts on a fresh Ctrl+S or when leveleditosavereq is set. Clearing the flag
            // first means one request gives at most one prompt, even if no prompt can be shown.
            if ((kb.IsKeyDown(Keys.LeftControl) && kb.IsKeyDown(Keys.S) && lastkb.IsKeyUp(Keys.S)) || leveleditosavereq)
            {
                leveleditosavereq = false;
                // With no storage device, or with the Guide already open, the request is dropped
                // because its flag is already cleared.
                if ((DeviceHander.MainDevice != null) && (Guide.IsVisible == false))
                {
                    // The default name is built only when no level name is held yet, e.g. a
                    // signed-in gamertag "ABC" gives "ABClevel". If no gamer is signed in on that
                    // controller, the default is "newlevel".
                    if (leveleditorcurrentfilename == null)
                    {
                        if (Gamer.SignedInGamers[ProfileOne.Controler] != null)
                            leveleditorcurrentfilename = Gamer.SignedInGamers[ProfileOne.Controler].Gamertag + "level";
                        else
                            leveleditorcurrentfilename = "newlevel";
                    }
                    // The keyboard prompt is asynchronous: the name the user types reaches
                    // GetKeyboardInput later, and this frame carries on at once.
                    Guide.BeginShowKeyboardInput(ProfileOne.Controler, "Level Name", "Please enter the name for your level", leveleditorcurrentfilename, GetKeyboardInput, null);
                }
            }
            // A load runs on a fresh Ctrl+L or a pending leveleditorloadreq. It only collects the
            // file list here; the chosen file is opened in the LoadAMapFile step below.
            if ((kb.IsKeyDown(Keys.LeftControl) && kb.IsKeyDown(Keys.L) && lastkb.IsKeyUp(Keys.L)) || leveleditorloadreq)
            {
                leveleditorloadreq = false;
                try
                {
                    // Listing only happens when GotDevice equals 2 and a main device exists. Any
                    // other state leaves the request cleared with no message.
                    if (DeviceHander.GotDevice == 2)
                        if (DeviceHander.MainDevice != null)
                        {
                            StorageContainer container = DeviceHander.MainDevice.OpenContainer("Levels");
                            // Directory.GetFiles returns full paths, so each entry is cut down to
                            // its bare file name. These bare names are what is later passed to
                            // LevelSavingLoading.Load and kept as leveleditorcurrentfilename.
                            filenames = Directory.GetFiles(container.Path, "*.map");
                            for (int i = 0; i < filenames.Length; i++)
                                filenames[i] = Path.GetFileName(filenames[i]);
                            // The container is disposed as soon as the names are read, so it is
                            // not held open while the user picks a file.
                            container.Dispose();
                            // LoadFromFile is only raised when at least one .map file exists; an
                            // empty folder shows an error instead.
                            if (filenames.Length > 0)
                                LoadFromFile = true;
                            else
                                MessageBoxHander.NewMsg("Error", "There are no levels to load");
                        }
                }
                catch
                {
                    // Any exception from opening or listing the container gives the same "no
                    // levels" message.
                    MessageBoxHander.NewMsg("Error", "There are no levels to load");
                }
            }
            // Consumes a pending map choice. filenumberselected indexes the filenames array filled
            // by the Ctrl+L step, and a negative value means no file was picked.
            if (LoadAMapFile)
            {
                LoadAMapFile = false;
                InGameMenu = false;
                // With a negative index nothing loads, but the in-game menu still closes and the
                // input states below are still synced.
                if (filenumberselected >= 0)
                {
                    LevelSavingLoading.Load(filenames[filenumberselected], true, false);
                }
                // Copying this frame's input into the previous-frame fields makes every "pressed
                // now, up before" check later in this frame fail. The input that ended the
                // selection therefore cannot also fire an editor action.
                lastkb = kb;
                LastPad1 = Pad1;
                if (filenumberselected >= 0)
                {
                    // Keeping the loaded file's name makes the next Ctrl+S prompt offer the same
                    // name.
                    leveleditorcurrentfilename = filenames[filenumberselected];
                }
            }
            // Ctrl+N loads an empty name and needs a storage device. Clearing the file name means
            // the next save offers the gamertag or "newlevel" default again.
            if (((kb.IsKeyDown(Keys.LeftControl) && kb.IsKeyDown(Keys.N) && lastkb.IsKeyUp(Keys.N)) && (DeviceHander.MainDevice != null)))
            {
                LevelSavingLoading.Load("", true, false);
                leveleditorcurrentfilename = null;
            }
            // Single-key edits only run while Left Ctrl is up, so Ctrl+S, Ctrl+L and Ctrl+N do not
            // also change friction, toggle a light or the like.
            if (kb.IsKeyUp(Keys.LeftControl))
            {
                // Vector2.Zero is treated as "no start location", so a start placed exactly at the
                // origin also blocks testing.
                if ((kb.IsKeyDown(Keys.T) && lastkb.IsKeyUp(Keys.T)) || (Pad1.IsButtonDown(Buttons.Back) && LastPad1.IsButtonUp(Buttons.Back)))
                {
                    if (Player1StartLoc == Vector2.Zero)
                        MessageBoxHander.NewMsg("Error", "You must have a start location", "to test the level");
                    else
                    {
                        // The player's body is enabled, placed at the start and set upright before
                        // Reset. Only then are CreateLevelStart and LoadLevelStart(true) called to
                        // switch into play.
                        GameMode = true;
                        Player1.Frame_body.Enabled = true;
                        Player1.Frame_body.Position = Player1StartLoc;
                        Player1.Frame_body.Rotation = 0;
                        Player1.Reset(Player1StartLoc);

                        CreateLevelStart();
                        LoadLevelStart(true);
                    }
                }
                if (kb.IsKeyDown(Keys.P) && lastkb.IsKeyUp(Keys.P))
                {
                    PrintScreenMode = !PrintScreenMode;
                }
                // deleteobj is raised by Delete or pad Y further down, so the confirm step first
                // runs on a later frame. Keyboard A confirms by its held state alone, while pad A
                // needs a fresh press. Keyboard A also drives the gravity-X step further down.
                if (deleteobj)
                {
                    if (kb.IsKeyDown(Keys.A) || (Pad1.IsButtonDown(Buttons.A) && LastPad1.IsButtonUp(Buttons.A)))
                    {
                        deleteobj = false;
                        DeleteObject();
                    }
                    if (kb.IsKeyDown(Keys.B) || (Pad1.IsButtonDown(Buttons.B) && LastPad1.IsButtonUp(Buttons.B)))
                    {
                        deleteobj = false;
                    }
                }
                // A fresh right click links selected items to whatever is under the cursor, but
                // only when no on-screen button is selected. The targets are tried in order:
                // teleporters first, then gravity fields for switches, then fields or objects for
                // regions.
                if ((gameMouse.Rbutton == ButtonState.Pressed) && (gameMouse.lastRbutton == ButtonState.Released) && (ButtonHandler.buttonSelect == -1))
                {
                    // linkTarget keeps the index of the first teleporter whose rectangle holds the
                    // cursor, or -1 if there is none.
                    int linkTarget = -1;
                    for (int x = 0; x < TeleporterPointer; x++)
                        if ((GameTeleporters[x] != null) && GameTeleporters[x].Rect.Contains((int)gameMouse.RealGamePos.X, (int)gameMouse.RealGamePos.Y))
                        {
                            linkTarget = x;
                            break;
                        }
                    if (linkTarget != -1)
                    {

                        // Every selected teleporter gets the same target index, including the
                        // target itself if it is selected.
                        for (int x = 0; x < TeleporterPointer; x++)
                            if ((GameTeleporters[x] != null) && GameTeleporters[x].Selected)
                                GameTeleporters[x].LinkToTeliporter = linkTarget;
                    }
                    if (linkTarget == -1)
                    {
                        // Each selected switch takes the gravity field under the cursor. The loop
                        // does not stop at a match, so when fields overlap the highest index wins.
                        for (int x = 0; x < SwitchPointer; x++)
                            if ((GameSwitchs[x] != null) && GameSwitchs[x].Selected)
                            {
                                for (int y = 0; y < gravityfieldpointer; y++)
                                    if (GameGravityFields[y] != null && GameGravityFields[y].rect.Contains((int)gameMouse.RealGamePos.X, (int)gameMouse.RealGamePos.Y))
                                    {
                                        GameSwitchs[x].gravityfieldid = y;
                                        linkTarget = 0; //done this way cause we dont want the thing thinking it not been comtrolled too above
                                    }

                            }
                    }
                    if (linkTarget == -1)
                    {
                        // Regions are only linked when no teleporter or switch link happened. A
                        // field under the cursor sets Type 3 and an object sets Type 2. Objects
                        // are scanned after fields, so an object under the cursor overrides a
                        // field.
                        for (int x = 0; x < RegionPointer; x++)
                            if ((GameRegions[x] != null) && GameRegions[x].Selected)
                            {
                                for (int y = 0; y < gravityfieldpointer; y++)
                                    if (GameGravityFields[y] != null && GameGravityFields[y].rect.Contains((int)gameMouse.RealGamePos.X, (int)gameMouse.RealGamePos.Y))
                                    {
                                        GameRegions[x].Type = 3;
                                        // The byte cast wraps large indexes, e.g. field index 300
                                        // is stored as 44.
                                        GameRegions[x].idnumber = (byte)y;
                                        linkTarget = 0; //done this way cause we dont want the thing thinking it not been comtrolled too above
                                    }
                                for (int y = 0; y < ObjectPointer; y++)
                                    if (GameObjects[y] != null && GameObjects[y].Col.Collide(gameMouse.RealGamePos))
                                    {
                                        GameRegions[x].Type = 2;
                                        GameRegions[x].idnumber = (byte)y;
                                        linkTarget = 0; //done this way cause we dont want the thing thinking it not been comtrolled too above
                                    }
                            }

                    }
                }
                // Delete and pad Y are checked by held state, so deleteobj stays raised while they
                // are held. It only clears through the A or B choice above.
                if ((kb.IsKeyDown(Keys.Delete)) || (Pad1.Buttons.Y == ButtonState.Pressed))
                {
                    deleteobj = true;
                }
                // Pad DPad Up also fires the E teleporter step and the C camera step below in the
                // same frame.
                if ((kb.IsKeyDown(Keys.Space) && lastkb.IsKeyUp(Keys.Space)) || (Pad1.DPad.Up == ButtonState.Pressed && LastPad1.DPad.Up == ButtonState.Released))
                {
                    for (int i = 0; i < SwitchPointer; i++)
                        if ((GameSwitchs[i] != null) && GameSwitchs[i].Selected)
                            GameSwitchs[i].Pan = !GameSwitchs[i].Pan;
                    for (int i = 0; i < LightPointer; i++)
                        if ((GameLights[i] != null) && GameLights[i].Selected)
                            GameLights[i].IsPointLight = !GameLights[i].IsPointLight;
                }
                // The Up, Down, Left and Right groups adjust only the first item type in the
                // listed order that has anything selected; noneFound stays true until a type is found.
                // Right stick input only counts with the right trigger under half pressed, because
                // trigger plus stick is used for the W/A/S/D group.
                if ((kb.IsKeyDown(Keys.Up)) || ((Pad1.ThumbSticks.Right.Y >= 0.2f) && (Pad1.Triggers.Right < 0.5f)))
                {
                    bool noneFound = true;
                    // Brightness rises 0.01 per frame and is capped at 2, e.g. 1.995 becomes 2.
                    for (int i = 0; i < LightPointer; i++)
                        if ((GameLights[i] != null) && GameLights[i].Selected)
                        {
                            noneFound = false;
                            GameLights[i].Brightness += 0.01f;
                            if (GameLights[i].Brightness > 2)
                                GameLights[i].Brightness = 2f;
                        }
                    if (noneFound)
                        for (int i = 0; i < tokenpointer; i++)
                            if ((GameTokens[i] != null) && (GameTokens[i].Selected) && lastkb.IsKeyUp(Keys.Up))
                            {
                                noneFound = false;
                                GameTokens[i].Id++;
                            }
                    if (noneFound)
                        for (int i = 0; i < ObjectPointer; i++)
                            if ((GameObjects[i] != null) && GameObjects[i].Selected)
                            {
                                noneFound = false;
                                // Restitution is kept within 0 to 1 between Up and Down.
                                GameObjects[i].Col.RestitutionCoefficient += 0.01f;
                                if (GameObjects[i].Col.RestitutionCoefficient > 1)
                                    GameObjects[i].Col.RestitutionCoefficient = 1;
                            }
                    if (noneFound)
                        for (int i = 0; i < gravityfieldpointer; i++)
                            if ((GameGravityFields[i] != null) && (GameGravityFields[i].Selected) && (GameGravityFields[i].RectField))
                            {
                                noneFound = false;
                                // Height shrinks 10 per frame only while above 10, so it can end
                                // below 10, e.g. 25 → 15 → 5.
                                if (GameGravityFields[i].rect.Height > 10)
                                    GameGravityFields[i].rect.Height -= 10;
                            }
                    if (noneFound)
                        for (int i = 0; i < SwitchPointer; i++)
                            if ((GameSwitchs[i] != null) && GameSwitchs[i].Selected)
                            {
                                noneFound = false;
                                // The switch timer grows 10 per frame with no upper bound.
                                GameSwitchs[i].timer += 10;
                            }
                    // A backdrop's layer moves once per fresh press or fresh stick tilt, not every
                    // frame. It is only reached if nothing before it in the group is selected.
                    if (lastkb.IsKeyUp(Keys.Up) && LastPad1.ThumbSticks.Right.Y < 0.2f)
                    {
                        if (noneFound)
                            for (int i = 0; i < BackdropPointer; i++)
                                if ((GameBackDrops[i] != null) && GameBackDrops[i].Selected)
                                {
                                    noneFound = false;
                                    // Below layer 1 each step adds 0.1 (e.g. 0.5 → 0.6). From 1 up
                                    // to 1.5 each step adds 0.0001. Each step also shifts Pos by a
                                    // tenth of the camera position, and the Down step reverses
                                    // that shift.
                                    if (GameBackDrops[i].Layer < 1.5f)
                                    {
                                        GameBackDrops[i].Pos += camera.pos * 0.1f;
                                        if (GameBackDrops[i].Layer >= 1)
                                            GameBackDrops[i].Layer += 0.0001f;
                                        else
                                            GameBackDrops[i].Layer += 0.1f;
                                    }
                                }
                    }
                    if (noneFound)
                        for (int i = 0; i < TurretPointer; i++)
                            if ((GameTurrets[i] != null) && GameTurrets[i].Selected)
                            {
                                noneFound = false;
                                // TargetArea grows one per frame up to 1000; Down lowers it to no
                                // less than 10.
                                if (GameTurrets[i].TargetArea < 1000)
                                    GameTurrets[i].TargetArea++;
                            }
                    if (noneFound)
                        for (int i = 0; i < RegionPointer; i++)
                            if ((GameRegions[i] != null) && GameRegions[i].Selected)
                            {
                                noneFound = false;
                                // Up shrinks region height by one per frame down to 100; Down
                                // grows it up to 1000.
                                if (GameRegions[i].Rect.Height > 100)
                                    GameRegions[i].Rect.Height--;
                            }
                }
                // This group checks item types in a different order from Up: objects and fields
                // come before tokens. With a token and an object both selected, Up changes the
                // token but Down changes the object.
                if ((kb.IsKeyDown(Keys.Down)) || ((Pad1.ThumbSticks.Right.Y <= -0.2f) && (Pad1.Triggers.Right < 0.5f)))
                {
                    bool noneFound = true;
                    for (int i = 0; i < LightPointer; i++)
                        if ((GameLights[i] != null) && GameLights[i].Selected)
                        {
                            noneFound = false;
                            GameLights[i].Brightness -= 0.01f;
                            // Brightness does not fall below 0.05.
                            if (GameLights[i].Brightness < 0.05f)
                                GameLights[i].Brightness = 0.05f;
                        }
                    if (noneFound)
                        for (int i = 0; i < ObjectPointer; i++)
                            if ((GameObjects[i] != null) && GameObjects[i].Selected)
                            {
                                noneFound = false;
                                GameObjects[i].Col.RestitutionCoefficient -= 0.01f;
                                if (GameObjects[i].Col.RestitutionCoefficient < 0)
                                    GameObjects[i].Col.RestitutionCoefficient = 0;
                            }
                    if (noneFound)
                        for (int i = 0; i < gravityfieldpointer; i++)
                            if ((GameGravityFields[i] != null) && (GameGravityFields[i].Selected) && (GameGravityFields[i].RectField))
                            {
                                noneFound = false;
                                // Height grows while under 3000, so 2995 steps to 3005.
                                if (GameGravityFields[i].rect.Height < 3000)
                                    GameGravityFields[i].rect.Height += 10;
                            }
                    if (noneFound)
                        for (int i = 0; i < tokenpointer; i++)
                            if ((GameTokens[i] != null) && (GameTokens[i].Selected) && (lastkb.IsKeyUp(Keys.Down)))
                            {
                                noneFound = false;
                                // Token Id stops at 0 and, like Up, steps once per key press but
                                // every frame on the stick.
                                if (GameTokens[i].Id > 0)
                                    GameTokens[i].Id--;
                            }
                    if (noneFound)
                        for (int i = 0; i < SwitchPointer; i++)
                            if ((GameSwitchs[i] != null) && GameSwitchs[i].Selected)
                            {
                                noneFound = false;
                                // The timer only drops while positive, so 5 steps to -5.
                                if (GameSwitchs[i].timer > 0)
                                    GameSwitchs[i].timer -= 10;
                            }
                    if (lastkb.IsKeyUp(Keys.Down) && LastPad1.ThumbSticks.Right.Y > -0.2f)
                    {
                        if (noneFound)
                            for (int i = 0; i < BackdropPointer; i++)
                                if ((GameBackDrops[i] != null) && GameBackDrops[i].Selected)
                                {
                                    noneFound = false;
                                    // Layers at or below 0.1 are left as they are; each step
                                    // removes 0.1 and moves Pos back by a tenth of the camera
                                    // position.
                                    if (GameBackDrops[i].Layer > 0.1)
                                    {
                                        GameBackDrops[i].Pos -= camera.pos * 0.1f;
                                        GameBackDrops[i].Layer -= 0.1f;
                                    }
                                }
                    }
                    if (noneFound)
                        for (int i = 0; i < TurretPointer; i++)
                            if ((GameTurrets[i] != null) && GameTurrets[i].Selected)
                            {
                                noneFound = false;
                                if (GameTurrets[i].TargetArea > 10)
                                    GameTurrets[i].TargetArea--;
                            }
                    if (noneFound)
                        for (int i = 0; i < RegionPointer; i++)
                            if ((GameRegions[i] != null) && GameRegions[i].Selected)
                            {
                                noneFound = false;
                                if (GameRegions[i].Rect.Height < 1000)
                                    GameRegions[i].Rect.Height++;
                            }
                }
                if ((kb.IsKeyDown(Keys.Right)) || ((Pad1.ThumbSticks.Right.X >= 0.2f) && (Pad1.Triggers.Right < 0.5f)))
                {
                    bool noneFound = true;
                    for (int i = 0; i < ObjectPointer; i++)
                        if ((GameObjects[i] != null) && GameObjects[i].Selected)
                        {
                            noneFound = false;
                            // With the key held, Shift gives coarse mass steps. Otherwise the
                            // step scales with stick tilt, e.g. 0.5 × 0.6 = 0.3 per frame.
                            if (kb.IsKeyDown(Keys.Right))
                            {
                                if (kb.IsKeyDown(Keys.LeftShift))
                                    GameObjects[i].body.Mass += 50;
                                else
                                    GameObjects[i].body.Mass += 0.5f;
                            }
                            else
                                GameObjects[i].body.Mass += 0.5f * Pad1.ThumbSticks.Right.X;
                            // Moment of inertia is recomputed from the new mass with the
                            // solid-rectangle formula m(w²+h²)/12, e.g. mass 2 with size 3×3 gives
                            // 2×18/12 = 3.
                            GameObjects[i].body.MomentOfInertia = GameObjects[i].body.Mass * ((GameObjects[i].size.X * GameObjects[i].size.X) + (GameObjects[i].size.Y * GameObjects[i].size.Y)) / 12.0f;
                        }
                    // Widths only grow while under 8000. The stick step is truncated to an int,
                    // e.g. tilt 0.35 adds 3 and tilt below 0.1 adds nothing.
                    if (noneFound)
                        for (int i = 0; i < gravityfieldpointer; i++)
                            if ((GameGravityFields[i] != null) && (GameGravityFields[i].Selected))
                            {
                                noneFound = false;
                                if (kb.IsKeyDown(Keys.Right))
                                {
                                    if (GameGravityFields[i].rect.Width < 8000)
                                        GameGravityFields[i].rect.Width += 10;
                                }
                                else
                                    if (GameGravityFields[i].rect.Width < 8000)
                                        GameGravityFields[i].rect.Width += (int)(10f * Pad1.ThumbSticks.Right.X);
                            }
                    // Right Ctrl+Right and Right Ctrl+Left change a selected region's idnumber by
                    // one per press instead of resizing it (Left Ctrl skips this whole block). This
                    // is only reachable if nothing earlier in the group is selected.
                    if (noneFound && kb.IsKeyDown(Keys.RightControl))
                        for (int i = 0; i < RegionPointer; i++)
                            if ((GameRegions[i] != null) && GameRegions[i].Selected)
                            {
                                noneFound = false;
                                if (lastkb.IsKeyUp(Keys.Right))
                                    if (LastPad1.ThumbSticks.Right.X < 0.2f)
                                        GameRegions[i].idnumber++;
                            }
                    // Region width grows one per frame up to 1000; Left shrinks it to no less than
                    // 100.
                    if (noneFound)
                        for (int i = 0; i < RegionPointer; i++)
                            if ((GameRegions[i] != null) && GameRegions[i].Selected)
                            {
                                noneFound = false;
                                if (GameRegions[i].Rect.Width < 1000)
                                    GameRegions[i].Rect.Width++;
                            }
                }
                if ((kb.IsKeyDown(Keys.Left)) || ((Pad1.ThumbSticks.Right.X <= -0.2f) && (Pad1.Triggers.Right < 0.5f)))
                {
                    bool noneFound = true;
                    for (int i = 0; i < ObjectPointer; i++)
                        if ((GameObjects[i] != null) && GameObjects[i].Selected)
                        {
                            noneFound = false;
                            // Mass is only lowered while above 1, and a Shift step of 5 stops at
                            // 1.
                            if (GameObjects[i].body.Mass > 1)
                            {
                                if (kb.IsKeyDown(Keys.Left))
                                {
                                    if (kb.IsKeyDown(Keys.LeftShift))
                                        GameObjects[i].body.Mass = Math.Max(1, GameObjects[i].body.Mass - 5);
                                    else
                                        GameObjects[i].body.Mass -= 0.5f;
                                }
                                else
                                    GameObjects[i].body.Mass -= 0.5f * -Pad1.ThumbSticks.Right.X;
                                GameObjects[i].body.MomentOfInertia = GameObjects[i].body.Mass * ((GameObjects[i].size.X * GameObjects[i].size.X) + (GameObjects[i].size.Y * GameObjects[i].size.Y)) / 12.0f;
                            }
                        }
                    if (noneFound)
                        for (int i = 0; i < gravityfieldpointer; i++)
                            if ((GameGravityFields[i] != null) && (GameGravityFields[i].Selected))
                            {
                                noneFound = false;
                                // The stick step is truncated, e.g. tilt -0.5 removes 5. The width
                                // must exceed 10 to shrink, so it can end below 10.
                                if (GameGravityFields[i].rect.Width > 10)
                                {
                                    if (kb.IsKeyDown(Keys.Left))
                                        GameGravityFields[i].rect.Width -= 10;
                                    else
                                        GameGravityFields[i].rect.Width -= (int)(10f * -Pad1.ThumbSticks.Right.X);
                                }
                            }
                    if (noneFound && kb.IsKeyDown(Keys.RightControl))
                        for (int i = 0; i < RegionPointer; i++)
                            if ((GameRegions[i] != null) && GameRegions[i].Selected)
                            {
                                noneFound = false;
                                // idnumber drops once per fresh press or tilt and is held at 0 or
                                // above.
                                if (lastkb.IsKeyUp(Keys.Left))
                                    if (LastPad1.ThumbSticks.Right.X > -0.2f)
                                        GameRegions[i].idnumber--;
                                if (GameRegions[i].idnumber < 0)
                                    GameRegions[i].idnumber = 0;
                            }
                    if (noneFound)
                        for (int i = 0; i < RegionPointer; i++)
                            if ((GameRegions[i] != null) && GameRegions[i].Selected)
                            {
                                noneFound = false;
                                if (GameRegions[i].Rect.Width > 100)
                                    GameRegions[i].Rect.Width--;
                            }
                }
                // W raises object friction 0.01 per frame, capped at 1. For selected rectangular
                // fields it lowers gravity.Y by 0.1. For other fields it lowers Strength, and a
                // value that dips below 0 is set to 0 on the next frame.
                if ((kb.IsKeyDown(Keys.W)) || (Pad1.Triggers.Right > 0.5f && Pad1.ThumbSticks.Right.Y > 0.2f))
                {
                    bool noneFound = true;
                    for (int i = 0; i < ObjectPointer; i++)
                        if ((GameObjects[i] != null) && GameObjects[i].Selected)
                        {
                            if (GameObjects[i].Col.FrictionCoefficient < 1) GameObjects[i].Col.FrictionCoefficient += 0.01f;
                            if (GameObjects[i].Col.FrictionCoefficient > 1) GameObjects[i].Col.FrictionCoefficient = 1;
                            noneFound = false;
                        }
                    if (noneFound)
                        for (int i = 0; i < gravityfieldpointer; i++)
                            if ((GameGravityFields[i] != null) && (GameGravityFields[i].Selected))
                            {

                                if (GameGravityFields[i].RectField)
                                {
                                    GameGravityFields[i].gravity.Y -= 0.1f;
                                    noneFound = false;
                                }
                                else
                                    if (GameGravityFields[i].Strength > 0)
                                        GameGravityFields[i].Strength -= 0.1f;
                                    else
                                        GameGravityFields[i].Strength = 0;
                            }
                }
                // S lowers object friction to a floor of 0. For fields it raises gravity.Y
                // (rectangular) or Strength (others) by 0.1 per frame, with no upper bound.
                if ((kb.IsKeyDown(Keys.S)) || (Pad1.Triggers.Right > 0.5f && Pad1.ThumbSticks.Right.Y < -0.2f))
                {
                    bool noneFound = true;
                    for (int i = 0; i < ObjectPointer; i++)
                        if ((GameObjects[i] != null) && GameObjects[i].Selected)
                        {
                            if (GameObjects[i].Col.FrictionCoefficient > 0) GameObjects[i].Col.FrictionCoefficient -= 0.01f;
                            if (GameObjects[i].Col.FrictionCoefficient < 0) GameObjects[i].Col.FrictionCoefficient = 0;
                            noneFound = false;
                        }
                    if (noneFound)
                        for (int i = 0; i < gravityfieldpointer; i++)
                            if ((GameGravityFields[i] != null) && (GameGravityFields[i].Selected))
                            {
                                if (GameGravityFields[i].RectField)
                                    GameGravityFields[i].gravity.Y += 0.1f;
                                else
                                    GameGravityFields[i].Strength += 0.1f;
                            }
                }
                // A and D shift gravity.X of selected rectangular fields by 0.1 per frame,
                // whatever else is selected.
                if ((kb.IsKeyDown(Keys.A)) || (Pad1.Triggers.Right > 0.5f && Pad1.ThumbSticks.Right.X < -0.2f))
                {
                    for (int i = 0; i < gravityfieldpointer; i++)
                        if ((GameGravityFields[i] != null) && (GameGravityFields[i].Selected) && (GameGravityFields[i].RectField))
                            GameGravityFields[i].gravity.X -= 0.1f;
                }
                if ((kb.IsKeyDown(Keys.D)) || (Pad1.Triggers.Right > 0.5f && Pad1.ThumbSticks.Right.X > 0.2f))
                {
                    for (int i = 0; i < gravityfieldpointer; i++)
                        if ((GameGravityFields[i] != null) && (GameGravityFields[i].Selected) && (GameGravityFields[i].RectField))
                            GameGravityFields[i].gravity.X += 0.1f;
                }
                // The LastPad1 X-released test covers both sides, so a fresh Enter only counts if
                // pad X was not held last frame. Held pad X does not repeat.
                if (((kb.IsKeyDown(Keys.Enter) && lastkb.IsKeyUp(Keys.Enter)) || Pad1.Buttons.X == ButtonState.Pressed) && LastPad1.Buttons.X == ButtonState.Released)
                {
                    for (int i = 0; i < gravityfieldpointer; i++)
                        if ((GameGravityFields[i] != null) && GameGravityFields[i].Selected)
                            GameGravityFields[i].on = !GameGravityFields[i].on;
                    for (int i = 0; i < SwitchPointer; i++)
                        if ((GameSwitchs[i] != null) && GameSwitchs[i].Selected)
                            GameSwitchs[i].StayOn = !GameSwitchs[i].StayOn;
                }
                // E, R, 4 and 5 store fixed negative link values of -2, -3, -4 and -5. Right-click
                // linking stores non-negative teleporter indexes.
                if ((kb.IsKeyDown(Keys.E) && lastkb.IsKeyUp(Keys.E)) || (Pad1.DPad.Up == ButtonState.Pressed && LastPad1.DPad.Up == ButtonState.Released))
                {
                    for (int i = 0; i < TeleporterPointer; i++)
                        if ((GameTeleporters[i] != null) && GameTeleporters[i].Selected)
                            GameTeleporters[i].LinkToTeliporter = -2;
                }
                // The 4 key also selects tile layer 3 below in the same frame.
                if (kb.IsKeyDown(Keys.D4) && lastkb.IsKeyUp(Keys.D4))
                {
                    for (int i = 0; i < TeleporterPointer; i++)
                        if ((GameTeleporters[i] != null) && GameTeleporters[i].Selected)
                            GameTeleporters[i].LinkToTeliporter = -4;
                }
                if (kb.IsKeyDown(Keys.D5) && lastkb.IsKeyUp(Keys.D5))
                {
                    for (int i = 0; i < TeleporterPointer; i++)
                        if ((GameTeleporters[i] != null) && GameTeleporters[i].Selected)
                            GameTeleporters[i].LinkToTeliporter = -5;
                }
                if (kb.IsKeyDown(Keys.R) && lastkb.IsKeyUp(Keys.R))
                {
                    for (int i = 0; i < TeleporterPointer; i++)
                        if ((GameTeleporters[i] != null) && GameTeleporters[i].Selected)
                            GameTeleporters[i].LinkToTeliporter = -3;
                }
                if ((kb.IsKeyDown(Keys.C) && lastkb.IsKeyUp(Keys.C)) || (Pad1.DPad.Up == ButtonState.Pressed && LastPad1.DPad.Up == ButtonState.Released))
                {
                    for (int i = 0; i < gravityfieldpointer; i++)
                        if ((GameGravityFields[i] != null) && GameGravityFields[i].Selected)
                            GameGravityFields[i].RotateCam = !GameGravityFields[i].RotateCam;
                }
                // Tile layer keys are read by held state and set layers 0 to 3.
                if (kb.IsKeyDown(Keys.D1))
                    Level_Editor_Current_Tile_Layer_Selected = 0;
                if (kb.IsKeyDown(Keys.D2))
                    Level_Editor_Current_Tile_Layer_Selected = 1;
                if (kb.IsKeyDown(Keys.D3))
                    Level_Editor_Current_Tile_Layer_Selected = 2;
                if (kb.IsKeyDown(Keys.D4))
                    Level_Editor_Current_Tile_Layer_Selected = 3;
                // X and Y toggle a selected backdrop's axis locks once per press.
                if (kb.IsKeyDown(Keys.X) && lastkb.IsKeyUp(Keys.X))
                    for (int i = 0; i < BackdropPointer; i++)
                        if ((GameBackDrops[i] != null) && GameBackDrops[i].Selected)
                            GameBackDrops[i].LockXAxis = !GameBackDrops[i].LockXAxis;
                if (kb.IsKeyDown(Keys.Y) && lastkb.IsKeyUp(Keys.Y))
                    for (int i = 0; i < BackdropPointer; i++)
                        if ((GameBackDrops[i] != null) && GameBackDrops[i].Selected)
                            GameBackDrops[i].LockYAxis = !GameBackDrops[i].LockYAxis;
            }
        }
        /// <summary>
        /// Loops forever, blocking on RenderStartThread each pass, so it never returns and only
        /// makes sense on a thread of its own.
        /// </summary>
        public void _PartialThread()
        {
            while (true)
            {
                RenderStartThread.WaitOne();
            }
        }
        /// <summary>
        /// Collision callback for a rolling stone. Hitting a geom tagged "rider" costs 5 ×
        /// Difficulty damage. Returning true lets the physics engine resolve the contact as usual.
        /// </summary>
        public bool RollingStondColEvent(Geom geom1, Geom geom2, ContactList list)
        {
            // Only geom2's tag is checked, so damage applies when the rider is the second geom in
            // the pair. Since the method returns true, damage is dealt on each call of the
            // callback.
            if (geom2.Tag == "rider")
            {
                Player1.Give_Damage(5 * Difficulty, false);
            }

            return true;
        }
        /// <summary>
        /// Enter is read by held state, so any frame with it down clears GameMode and
        /// CompletedLevel.
        /// </summary>
        public void UpdateCompleateLevel()
        {
            if (kb.IsKeyDown(Keys.Enter))
            {
                GameMode = false;
                CompletedLevel = false;
            }
        }
    }
}
