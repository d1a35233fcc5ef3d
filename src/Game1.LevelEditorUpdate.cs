/*
 * Runs one frame of the level editor and draws the level-complete text. LevelEditorUpdate branches
 * on InGameMenu. With the menu closed, it drives either normal editing (mouse, toolbar buttons,
 * selection, input handler, save confirmation, switches, particle ring) or, when LoadFromFile is
 * set, a file list where a level file can be picked or deleted. It then works out which single
 * platform is selected and applies the platform toolbar, polygon drawing, tile painting,
 * camera-bound tools and the preset panel. With the menu open it hands off to
 * LevelEditorMenuUpdate. All state is shared Game1 fields, and most inputs act only on a press
 * edge, found by comparing kb and Pad1 against lastkb and LastPad1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Mathematics;
using Microsoft.Xna.Framework.Storage;
using ProjectMercury.Renderers;
using ProjectMercury;
using System.IO;
using The_Gravity_Effect_2_The_Rise_Of_The;
using ProjectMercury.Emitters;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Writes the completion banner and the trial timer as text at fixed screen positions. It
        /// issues only DrawString calls on gameBatch and sets up no batch of its own.
        /// </summary>
        public void DrawCompleateLevel()
        {
            gameBatch.DrawString(FontPack.DebugFontLarge, "Level Complete", new Vector2(400, 300), Color.White);
            // The timer text comes from RsLib.Timespan_To_String applied to
            // Game_Time_Trial_Mode_Timer, drawn 100 pixels left of and below the banner.
            gameBatch.DrawString(FontPack.DebugFontLarge, "Time: " + RsLib.Timespan_To_String(Game_Time_Trial_Mode_Timer), new Vector2(300, 400), Color.White);
        }

        /// <summary>
        /// time is passed on by reference to LevelEditorInputHandler and to each switch's Update.
        /// Everything else the method reads or changes lives in Game1 fields.
        /// </summary>
        public void LevelEditorUpdate(ref GameTime time)
        {
            

            // Whenever no platform is selected, both moving-path pick modes are switched off, so a
            // newly selected platform always starts with neither mode active.
            if (Level_Editor_Platform_Selected == false)
            {
                Level_Editor_Is_Selecting_Moving_Start = false;
                Level_Editor_Is_Selecting_Moving_End = false;
            }

            

            // This flag picks the whole frame's work: editing and selection when false, or only
            // LevelEditorMenuUpdate in the final else when true.
            if (InGameMenu == false)
            {
                if (LoadFromFile == false)
                {
                    // The mouse is not updated while the system Guide overlay is visible, so its
                    // position and click state stay as they were until the overlay closes.
                    if (Guide.IsVisible == false)
                    {
                        gameMouse.update(ref camera);
                    }


                    // Toolbar buttons are not updated while polygon points are being placed.
                    if (Level_Editor_PoligonMode == false)
                    {
                        ButtonHandler.Update();
                    }


                    // With a platform selected, the cursor at x 1000 or more is over the preset
                    // panel, so selection and editor input are skipped there unless S or L is
                    // held. With nothing selected they always run.
                    if (gameMouse.pos.X < 1000 || Level_Editor_Platform_Selected == false || kb.IsKeyDown(Keys.S) == true ||  kb.IsKeyDown(Keys.L) == true )
                    {

                        // SelectionHandler is held back during deletion, polygon mode, while
                        // LeftControl is down (Control plus left button paints tiles further
                        // down), and while a camera-bound tool is active (nonzero), so world
                        // clicks for those tools don't change the selection.
                        if (deleteobj == false && Level_Editor_PoligonMode == false && kb.IsKeyUp(Keys.LeftControl) == true && Level_Editor_Setting_Camera_Bounds == 0)
                        {
                            SelectionHandler();
                        }


                        LevelEditorInputHandler(ref time);
                    }


                    // The player's frame body is disabled on every editing frame.
                    Player1.Frame_body.Enabled = false;

                   
                    
                    // Saving waits for the message box to confirm. WaitForUsrConfermation holds
                    // the request across frames until Confirm or Cancel is set.
                    if (WaitForUsrConfermation == true)
                    {
                        if (MessageBoxHander.Confirm == true)
                        {
                            LevelSavingLoading.Save(WaitForUsrPathName);
                            // SaveCompleate is raised only after Save has returned, and the
                            // request is then cleared so the save runs once per confirmation.
                            SaveCompleate = true;
                            leveleditorcurrentfilename = UsrPathname;


                            WaitForUsrConfermation = false;
                        }
                        if (MessageBoxHander.Cancel == true)
                            WaitForUsrConfermation = false;
                    }



                    // Escape or Start on its press edge opens the menu. From the next call, the
                    // final else runs LevelEditorMenuUpdate instead of this editing code.
                    if ((kb.IsKeyDown(Keys.Escape) & lastkb.IsKeyUp(Keys.Escape)) || (Pad1.Buttons.Start == ButtonState.Pressed & LastPad1.Buttons.Start == ButtonState.Released))
                    {
                        InGameMenu = true;
                    }

                    

                    // Switches are updated from slot 0 up to SwitchPointer, skipping null slots,
                    // and receive the object and gravity-field arrays by reference.
                    for (int i = 0; i < SwitchPointer; i++)
                    {
                        if (GameSwitchs[i] != null)
                        {
                            GameSwitchs[i].Update(ref time, ref GameObjects, ref GameGravityFields);
                        }
                    }

                    // Holding M centres the camera on object 0. camera.pos is offset by half the
                    // viewport, so a body at (1000,800) with a 1280x720 viewport gives camera.pos
                    // (360,440).
                    if (kb.IsKeyDown(Keys.M) == true)
                    {
                        if (GameObjects[0] != null)
                        {
                            camera.pos = GameObjects[0].body.Position - new Vector2(ViewPort.Width / 2, ViewPort.Height / 2);
                        }
                    }

                    
                    // The turret particle ring gets total and elapsed game time as float seconds.
                    TurretParticalRing.Update((float)time.TotalGameTime.TotalSeconds, (float)time.ElapsedGameTime.TotalSeconds);
                }
                else
                {



                    // The stick counts as one step only when it crosses -0.5 this frame, so
                    // holding it down does not scroll on its own. The choice stops at the last
                    // listed file.
                    if ((kb.IsKeyDown(Keys.Down) & lastkb.IsKeyUp(Keys.Down)) || (Pad1.ThumbSticks.Left.Y < -.5 && LastPad1.ThumbSticks.Left.Y > -.5))
                    {
                        // Bounded by the last index, so with an empty list (Length - 1 is -1) the
                        // choice never moves.
                        if (filenumberselected < filenames.Length - 1)
                        {
                            filenumberselected = filenumberselected + 1;
                        }
                    }

                    if ((kb.IsKeyDown(Keys.Up) & lastkb.IsKeyUp(Keys.Up)) || (Pad1.ThumbSticks.Left.Y > .5 && LastPad1.ThumbSticks.Left.Y < .5))
                    {
                        if (filenumberselected > 0)
                        {
                            filenumberselected = filenumberselected - 1;
                        }
                    }

                    // Enter or A sets LoadAMapFile and closes the list. This method does not load
                    // the file itself.
                    if ((kb.IsKeyDown(Keys.Enter) & lastkb.IsKeyUp(Keys.Enter)) || (Pad1.Buttons.A == ButtonState.Pressed & LastPad1.Buttons.A == ButtonState.Released))
                    {
                        LoadAMapFile = true;
                        LoadFromFile = false;
                    }

                    // Y asks for confirmation. DeleteFile then holds the request across frames
                    // until the message box reports Confirm or Cancel.
                    if ((kb.IsKeyDown(Keys.Y) & lastkb.IsKeyUp(Keys.Y)) || (Pad1.Buttons.Y == ButtonState.Pressed & LastPad1.Buttons.Y == ButtonState.Released))
                    {
                        DeleteFile = true;
                        MessageBoxHander.NewMsgConfirm("Delete File", "Are you sure you wish to delete", "the file?");
                    }


                    if (DeleteFile == true)
                    {

                        if (MessageBoxHander.Confirm == true)
                        {

                            // On confirm, the selected name is joined to the path of the "Levels"
                            // container. The file is deleted only if it exists, and deletion also
                            // closes the list.
                            StorageContainer container = null;

                            container = DeviceHander.MainDevice.OpenContainer("Levels");
                            string filename = Path.Combine(container.Path, filenames[filenumberselected]);

                            if (File.Exists(filename) == true)
                            {
                                File.Delete(filename);

                                LoadAMapFile = false;
                                LoadFromFile = false;
                            }
                            else
                            {
                                // When the file is not found, the list stays open and an error
                                // message is shown instead.
                                MessageBoxHander.NewMsg("Error", "Can not locate file.");
                            }

                            // The container is disposed whether or not the file was found, and the
                            // delete request is cleared either way.
                            container.Dispose();

                            DeleteFile = false;
                        }


                        if (MessageBoxHander.Cancel == true)
                        {
                            DeleteFile = false;
                        }
                    }



                    // Back or B leaves the list without setting LoadAMapFile.
                    if ((kb.IsKeyDown(Keys.Back) & lastkb.IsKeyUp(Keys.Back)) || (Pad1.Buttons.B == ButtonState.Pressed & LastPad1.Buttons.B == ButtonState.Released))
                    {
                        LoadFromFile = false;
                    }

                }

                #region selection and changing selection stuff


                // A left click below the toolbar (y > 150) without Control re-resolves the
                // selection. The flag ends true only if exactly one object is Selected. For
                // example, with objects 3 and 7 selected, index 3 is recorded, then object 7
                // clears the flag and ends the loop, so the index stays 3 but nothing counts as
                // selected.
                if (gameMouse.Clicked_Left() == true && gameMouse.pos.Y > 150 && kb.IsKeyUp(Keys.LeftControl))
                {
                    Level_Editor_Platform_Selected = false;
                    bool FoundSelectedObject = false;
                    for (int i = 0; i < ObjectPointer; i++)
                    {
                        if (GameObjects[i] != null)
                        {
                            if (GameObjects[i].Selected == true)
                            {
                                if (FoundSelectedObject == false)
                                {
                                    FoundSelectedObject = true;

                                    Level_Editor_Platform_Selected = true;
                                    Level_Editor_Curren_Platform_Selected = i;
                                }
                                else
                                {
                                    Level_Editor_Platform_Selected = false;
                                    break;
                                }
                            }
                        }
                    }
                }

                #endregion


                if (Level_Editor_Platform_Selected == true)
                {
                    #region Platfom selected?

                    #region platform buttons

                    // The platform toolbar is ignored while polygon mode is on.
                    if (Level_Editor_PoligonMode == false)
                    {
                        if (GameObjects[Level_Editor_Curren_Platform_Selected] != null)
                        {
                            // While a pick mode is on, each right click writes the cursor's world
                            // position (RealGamePos) into that path end. The toggle buttons below
                            // keep at most one pick mode active.
                            if (Level_Editor_Is_Selecting_Moving_Start == true && gameMouse.Click_Right() == true)
                            {
                                GameObjects[Level_Editor_Curren_Platform_Selected]._Moving_Pos_One = gameMouse.RealGamePos;
                            }

                            if (Level_Editor_Is_Selecting_Moving_End == true  && gameMouse.Click_Right() == true)
                            {
                                GameObjects[Level_Editor_Curren_Platform_Selected]._Moving_Pos_Two = gameMouse.RealGamePos;
                            }


                            if (gameMouse.Clicked_Left() == true)
                            {
                                // The toolbar icons are 32x32 on row y 80, 40 px apart: x 50
                                // enabled, 90 static, 130 one-way, 170 hurt, 210 save preset
                                // (handled further down), 250 moving, 290 path start, 330 path
                                // end. Here Convert.ToInt32 rounds the position, while the later
                                // hit tests truncate with a cast.
                                Point mp = new Point(Convert.ToInt32(gameMouse.pos.X), Convert.ToInt32(gameMouse.pos.Y));

                                if (new Rectangle(50, 80, 32, 32).Contains(mp))
                                {
                                    GameObjects[Level_Editor_Curren_Platform_Selected].body.Enabled =
                                        !GameObjects[Level_Editor_Curren_Platform_Selected].body.Enabled;
                                }//Is enabled

                                if (new Rectangle(90, 80, 32, 32).Contains(mp))
                                {
                                    GameObjects[Level_Editor_Curren_Platform_Selected].body.IsStatic =
                                        !GameObjects[Level_Editor_Curren_Platform_Selected].body.IsStatic;
                                }//Is Static

                                if (new Rectangle(130, 80, 32, 32).Contains(mp))
                                {
                                    GameObjects[Level_Editor_Curren_Platform_Selected].IsOneWay =
                                        !GameObjects[Level_Editor_Curren_Platform_Selected].IsOneWay;
                                }//Is OneWay

                                // Toggling moving mode also cancels both pick modes. A moving
                                // platform gets infinite mass and moment of inertia, ignores
                                // gravity and is made non-static, so collision impulses neither
                                // push nor spin it.
                                if (new Rectangle(250, 80, 32, 32).Contains(mp))
                                {
                                    GameObjects[Level_Editor_Curren_Platform_Selected]._Is_Moving_Platform =
                                        !GameObjects[Level_Editor_Curren_Platform_Selected]._Is_Moving_Platform;

                                    Level_Editor_Is_Selecting_Moving_End = false;
                                    Level_Editor_Is_Selecting_Moving_Start = false;


                                    if (GameObjects[Level_Editor_Curren_Platform_Selected]._Is_Moving_Platform == true)
                                    {
                                        GameObjects[Level_Editor_Curren_Platform_Selected].body.Mass =
                                        float.PositiveInfinity;

                                        GameObjects[Level_Editor_Curren_Platform_Selected].body.IgnoreGravity = true;
                                        GameObjects[Level_Editor_Curren_Platform_Selected].body.IsStatic = false;


                                        GameObjects[Level_Editor_Curren_Platform_Selected].body.MomentOfInertia =
                                        float.PositiveInfinity;

                                    }
                                    else
                                    {
                                        // Turning moving mode off sets mass and inertia to 10,
                                        // restores gravity and always leaves the body static,
                                        // whatever its static state was before.
                                        GameObjects[Level_Editor_Curren_Platform_Selected].body.Mass = 10;

                                        GameObjects[Level_Editor_Curren_Platform_Selected].body.IgnoreGravity = false;
                                        GameObjects[Level_Editor_Curren_Platform_Selected].body.IsStatic = true;


                                        GameObjects[Level_Editor_Curren_Platform_Selected].body.MomentOfInertia = 10;

                                    }

                                }//Moving Platform

                                if (new Rectangle(290, 80, 32, 32).Contains(mp))
                                {
                                    Level_Editor_Is_Selecting_Moving_Start = !Level_Editor_Is_Selecting_Moving_Start;

                                    Level_Editor_Is_Selecting_Moving_End = false;
                                }//Selecting Moveing tart Position

                                if (new Rectangle(330, 80, 32, 32).Contains(mp))
                                {
                                    Level_Editor_Is_Selecting_Moving_End = !Level_Editor_Is_Selecting_Moving_End;

                                    Level_Editor_Is_Selecting_Moving_Start = false;
                                }//Selecting Moveing End Position

                                if (new Rectangle(170, 80, 32, 32).Contains(mp))
                                {
                                    // The collision geometry's Tag is kept in step with Hurt:
                                    // "hurt" when on, null when off.
                                    GameObjects[Level_Editor_Curren_Platform_Selected].Hurt = !GameObjects[Level_Editor_Curren_Platform_Selected].Hurt;
                                    if (GameObjects[Level_Editor_Curren_Platform_Selected].Hurt)
                                        GameObjects[Level_Editor_Curren_Platform_Selected].Col.Tag = "hurt";
                                    else
                                        GameObjects[Level_Editor_Curren_Platform_Selected].Col.Tag = null;
                                }
                            }
                        }
                    }
                    #endregion


                    if (Level_Editor_PoligonMode == true)
                    {
                        if (gameMouse.Click_Right() == true)
                        {
                            // In polygon mode, a right click drops the last placed point by moving
                            // the pointer back, clamped at 0. The old entry stays in the array but
                            // is overwritten by the next point.
                            Level_editor_Points_Poiner--;

                            if (Level_editor_Points_Poiner < 0)
                            {
                                Level_editor_Points_Poiner = 0;
                            }
                        }
                    }

                    if (gameMouse.Clicked_Left() == true)
                    {
                        if (Level_Editor_PoligonMode == false)
                        {


                            Point mp = new Point((int)gameMouse.pos.X, (int)gameMouse.pos.Y);
                            // The tile palette starts at x 100 on row y 115, one 32 px cell per
                            // tile. The hit area is one cell wider than the palette, and a click
                            // in that extra cell matches no tile, so the selection is kept. For
                            // example, x 170 falls in cell 2 (164 to 195).
                            if (new Rectangle(100, 115, 32 + (32 * Level_Editor_Number_Of_Tiles), 32).Contains(mp))
                            {
                                for (byte i = 0; i < Level_Editor_Number_Of_Tiles; i++)
                                {
                                    if (new Rectangle(100 + (i * 32), 115, 32, 32).Contains(mp))
                                    {
                                        Level_Editor_Tile_Selected = i;
                                        break;
                                    }
                                }

                               
                            }

                        }

                        Point mp2 = new Point((int)gameMouse.pos.X, (int)gameMouse.pos.Y);

                        // The polygon button at (50,115) toggles the mode. Entering it starts an
                        // empty point array of Level_Editor_Max_Points entries with the count at
                        // 0.
                        if (new Rectangle(50, 115, 32, 32).Contains(mp2))
                        {
                            Level_Editor_PoligonMode = !Level_Editor_PoligonMode;

                            if (Level_Editor_PoligonMode == true)
                            {
                                Level_Editor_Points = new Vector2[Level_Editor_Max_Points];
                                Level_editor_Points_Poiner = 0;
                            }
                            else
                            {
                                // Leaving polygon mode applies the points only when at least three
                                // were placed. Col.Tag is set to "hurt" again after ChangeVerts
                                // when Hurt is on. The array and count are reset in every case, so
                                // fewer than three points are simply discarded.
                                if (Level_editor_Points_Poiner > 2)
                                {
                                    GameObjects[Level_Editor_Curren_Platform_Selected].ChangeVerts(Level_Editor_Points, Level_editor_Points_Poiner);
                                    if (GameObjects[Level_Editor_Curren_Platform_Selected].Hurt == true)
                                    {
                                        GameObjects[Level_Editor_Curren_Platform_Selected].Col.Tag = "hurt";
                                    }


                                }

                                Level_Editor_Points = new Vector2[Level_Editor_Max_Points];
                                Level_editor_Points_Poiner = 0;
                                Level_Editor_PoligonMode = false;
                            }


                        }

                        // The y > 150 test keeps the click on the polygon button itself, which has
                        // just turned the mode on, from being stored as a point.
                        if (Level_Editor_PoligonMode == true && gameMouse.pos.Y > 150)
                        {
                            float distance = 0;
                            float distanceleast = float.PositiveInfinity;


                            Vector2 curpos = new Vector2(0, 0);

                            // Points are stored in the object's own vertex space: world cursor
                            // minus body position, plus center. For example, cursor (520,300),
                            // body at (500,280) and center (64,32) give (84,52).
                            curpos = (gameMouse.RealGamePos - GameObjects[Level_Editor_Curren_Platform_Selected].body.Position) + GameObjects[Level_Editor_Curren_Platform_Selected].center;


                            


                            // A new point is taken only while the array has room. The nearest
                            // existing point is measured by summed absolute X and Y differences,
                            // and with no points yet, distanceleast stays infinite so the first
                            // click always adds one.
                            if (Level_editor_Points_Poiner < Level_Editor_Max_Points)
                            {
                                for (int i = 0; i < Level_editor_Points_Poiner; i++)
                                {

                                    distance = MathHelper.Distance(curpos.X, Level_Editor_Points[i].X) +
                                        MathHelper.Distance(curpos.Y, Level_Editor_Points[i].Y);

                                    if (distance < distanceleast)
                                    {
                                        distanceleast = distance;
                                    }
                                }


                                // Clicks within 10 units of an existing point are ignored. The
                                // test uses the unsnapped position.
                                if (distanceleast > 10)
                                {
                                    // Unless LeftShift is held, the point snaps to an 8-unit grid
                                    // by dividing, rounding with Convert.ToInt32 (halves go to the
                                    // even value) and multiplying back. For example, (84,52)
                                    // becomes (10.5,6.5), then (10,6), then (80,48).
                                    if (kb.IsKeyDown(Keys.LeftShift) == false)
                                    {
                                        curpos = curpos / 8;

                                        curpos.X = Convert.ToInt32(curpos.X);
                                        curpos.Y = Convert.ToInt32(curpos.Y);

                                        curpos = curpos * 8;
                                    }

                                    Level_Editor_Points[Level_editor_Points_Poiner] = curpos;
                                    Level_editor_Points_Poiner++;
                                }
                            }

                        }


                    }

                    // While gameMouse.lastLbutton reads Pressed with LeftControl down below the
                    // toolbar, the chosen tile and layer are painted. Every non-null object is
                    // tested, not only the selected one, using the same local transform as polygon
                    // points.
                    if (gameMouse.lastLbutton == ButtonState.Pressed && kb.IsKeyDown(Keys.LeftControl) == true && gameMouse.pos.Y > 150)
                    {
                        for (int i = 0; i < ObjectPointer; i++)
                        {

                            if (GameObjects[i] != null)
                            {

                                Point MousePoint = new Point((int)(gameMouse.RealGamePos.X - GameObjects[i].body.Position.X + GameObjects[i].center.X),
                                                             (int)(gameMouse.RealGamePos.Y - GameObjects[i].body.Position.Y + GameObjects[i].center.Y));


                                // Tiles are 64-unit cells indexed from the local origin, so local
                                // (130,70) lands in cell x 2, y 1. The break leaves only the inner
                                // loop.
                                for (byte x = 0; x < GameObjects[i]._Tiles_X; x++)
                                {
                                    for (byte y = 0; y < GameObjects[i]._Tiles_Y; y++)
                                    {
                                        if (new Rectangle(x * 64, y * 64, 64, 64).Contains(MousePoint) == true)
                                        {
                                            GameObjects[i].Tiles[x, y] = Level_Editor_Tile_Selected;
                                            GameObjects[i].Tiles_Layer[x, y] = Level_Editor_Current_Tile_Layer_Selected;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }


                    // If the selected slot has become null, the selection is dropped so the next
                    // frame does not index a missing object.
                    if (GameObjects[Level_Editor_Curren_Platform_Selected] == null)
                    {
                        Level_Editor_Platform_Selected = false;
                    }

                    #endregion
                }
                else
                {
                    #region Camera bound editor
                    // With nothing selected, polygon mode is forced off and clicks drive the
                    // camera-bound tools.
                    Level_Editor_PoligonMode = false;

                    if (gameMouse.Clicked_Left() == true)
                    {
                        Point mp = new Point((int)gameMouse.pos.X, (int)gameMouse.pos.Y);

                        // Any toolbar click first clears the tool to 0, then an icon hit on row y
                        // 100 sets it again. Clicking an icon picks a tool, and clicking elsewhere
                        // in the toolbar cancels it.
                        if (gameMouse.pos.Y <= 150)
                        {
                            Level_Editor_Setting_Camera_Bounds = 0;
                        }

                        if (new Rectangle(50, 100, 32, 32).Contains(mp))
                        {
                            Level_Editor_Setting_Camera_Bounds = 1;
                        }

                        if (new Rectangle(90, 100, 32, 32).Contains(mp))
                        {
                            Level_Editor_Setting_Camera_Bounds = 2;
                        }

                        if (new Rectangle(130, 100, 32, 32).Contains(mp))
                        {
                            Level_Editor_Setting_Camera_Bounds = 3;
                        }

                        if (new Rectangle(170, 100, 32, 32).Contains(mp))
                        {
                            Level_Editor_Setting_Camera_Bounds = 4;
                        }

                        if (new Rectangle(210, 100, 32, 32).Contains(mp))
                        {
                            // The icon at x 210 cycles Day_System through 0, 1, 2, 3 and back to
                            // 0.
                            Day_System++;

                            if (Day_System > 3)
                            {
                                Day_System = 0;
                            }
                        }


                        // Below the toolbar, the active tool sets its boundary from the cursor's
                        // truncated world X (1 left, 2 right) or Y (3 up, 4 down). The tool stays
                        // active, so each later world click moves the same boundary.
                        if (gameMouse.pos.Y > 150)
                        {
                            if (Level_Editor_Setting_Camera_Bounds == 1)
                            {
                                camera.CamaraBoundryLeft = (int)gameMouse.RealGamePos.X;
                            }

                            if (Level_Editor_Setting_Camera_Bounds == 2)
                            {
                                camera.CamaraBoundryRight = (int)gameMouse.RealGamePos.X;
                            }

                            if (Level_Editor_Setting_Camera_Bounds == 3)
                            {
                                camera.CamaraBoundryUp = (int)gameMouse.RealGamePos.Y;
                            }

                            if (Level_Editor_Setting_Camera_Bounds == 4)
                            {
                                camera.CamaraBoundryDown = (int)gameMouse.RealGamePos.Y;
                            }
                        }
                    }
                    #endregion
                }


                //platfrom presets

                if (Level_Editor_Platform_Selected == true)
                {

                    if (gameMouse.Clicked_Left() == true)
                    {
                        Point mp = new Point((int)gameMouse.pos.X, (int)gameMouse.pos.Y);

                        // The arrows at (1140,178) and (1140,680) scroll the preset list one row
                        // at a time, with the offset kept between 0 and 46.
                        if (new Rectangle(1140, 178, 40, 20).Contains(mp) == true && Level_Editor_Presets_Offset > 0)
                        {
                            Level_Editor_Presets_Offset--;
                        }

                        if (new Rectangle(1140, 680, 40, 20).Contains(mp) == true && Level_Editor_Presets_Offset < 46)
                        {
                            Level_Editor_Presets_Offset++;
                        }


                        for (int i = 0; i < Platform_Presents_Pointer; i++)
                        {
                            if (Platform_Presents[i] != null)
                            {
                                // Preset rows are 120 px apart from y 200, shifted by the offset:
                                // with offset 2, preset 3 sits at y 320. The 72x32 area at x 1010
                                // deletes that preset slot and stops the loop.
                                if (new Rectangle(1010, 200 + ((i - Level_Editor_Presets_Offset) * 120), 72, 32).Contains(mp) == true)
                                {
                                    Platform_Presents[i] = null;
                                    break;
                                }

                                // Only rows inside the visible strip (y 199 to 679) can be clicked
                                // to replace the selected platform.
                                if (mp.Y < 680 && mp.Y > 198)
                                {
                                    if (new Rectangle(1100, 200 + ((i - Level_Editor_Presets_Offset) * 120), 255, 115).Contains(mp) == true)
                                    {
                                        #region Platform replace stuff!

                                        // The old body and geometry are removed from the simulator
                                        // before the object is discarded. The replacement is built
                                        // from the preset's points and image id and then moved to
                                        // the old position.
                                        Vector2 cur_Object_Pos = GameObjects[Level_Editor_Curren_Platform_Selected].body.Position;

                                        physicsSimulator.Remove(GameObjects[Level_Editor_Curren_Platform_Selected].body);
                                        physicsSimulator.Remove(GameObjects[Level_Editor_Curren_Platform_Selected].Col);

                                        this.GameObjects[Level_Editor_Curren_Platform_Selected] = null;

                                        this.GameObjects[Level_Editor_Curren_Platform_Selected] = new GameObjectsClass(Platform_Presents[i].Points, Platform_Presents[i].Number_Of_Points, 10, (byte)Platform_Presents[i].imgid, this);

                                        this.GameObjects[Level_Editor_Curren_Platform_Selected].body.Position = cur_Object_Pos;

                                        // Preset tiles are a flat array read in x-major order,
                                        // index = x * _Tiles_Y + y. With _Tiles_Y 3, cell (1,2)
                                        // reads index 5.
                                        int tile_Offset = 0;

                                        for (int x = 0; x < this.GameObjects[Level_Editor_Curren_Platform_Selected]._Tiles_X; x++)
                                        {
                                            for (int y = 0; y < this.GameObjects[Level_Editor_Curren_Platform_Selected]._Tiles_Y; y++)
                                            {
                                                this.GameObjects[Level_Editor_Curren_Platform_Selected].Tiles[x, y] = Platform_Presents[i].Tiles[tile_Offset];
                                                this.GameObjects[Level_Editor_Curren_Platform_Selected].Tiles_Layer[x, y] = Platform_Presents[i].Tiles_Layer[tile_Offset];
                                                tile_Offset++;
                                            }
                                        }

                                        // The new object is made static and marked Selected, so
                                        // the next selection pass still finds it as the single
                                        // selection. One-way and hurt come from the preset, and
                                        // the hurt tag is set on the new geometry.
                                        this.GameObjects[Level_Editor_Curren_Platform_Selected].body.IsStatic = true;

                                        this.GameObjects[Level_Editor_Curren_Platform_Selected].Selected = true;

                                        this.GameObjects[Level_Editor_Curren_Platform_Selected].IsOneWay = Platform_Presents[i].IsOneWay;
                                        this.GameObjects[Level_Editor_Curren_Platform_Selected].Hurt = Platform_Presents[i].Hurt;
                                        if (this.GameObjects[Level_Editor_Curren_Platform_Selected].Hurt == true)
                                        {
                                            this.GameObjects[Level_Editor_Curren_Platform_Selected].Col.Tag = "hurt";
                                        }

                                        
                                        #endregion

                                        // Stops after one replacement so later rows are not tested
                                        // against the same click.
                                        break;
                                    }
                                }
                            }
                        }



                        

                        // The save-preset icon at (210,80) works only while a platform is
                        // selected, because this block is inside that check.
                        if (new Rectangle(210, 80, 32, 32).Contains(new Point((int)gameMouse.pos.X,(int)gameMouse.pos.Y)))
                        {
                            Level_Editor_Save_A_Preset();
                        }
                    }

                }


                
            }
            else
            {
                // While the menu is open, no editing, switches or particles are updated.
                LevelEditorMenuUpdate();
            }
        }
        /// <summary>
        /// Two modes share this method. With help hidden, the cursor moves over options 0 to 5.
        /// With help shown, pages 0 to 4 are paged. The confirm block at the end runs in both
        /// modes. Option 0 resumes, 1 calls Load with an empty name and clears the current file
        /// name, 2 and 3 raise save and load requests, 4 shows help, and 5 leaves the editor.
        /// </summary>
        public void LevelEditorMenuUpdate()
        {

            if (Showing_Level_Editor_Help == false)
            {

                // Start or Escape on its press edge closes the menu without acting on the option.
                if ((Pad1.Buttons.Start == ButtonState.Pressed & LastPad1.Buttons.Start == ButtonState.Released) | (kb.IsKeyDown(Keys.Escape) & lastkb.IsKeyUp(Keys.Escape)))
                {
                    InGameMenu = false;
                }

                // Down comes from a key edge, the stick crossing -0.8, or the D-pad. The inner
                // check that the D-pad was released last frame applies to all three, so a held
                // D-pad also blocks the key and the stick.
                if ((kb.IsKeyDown(Keys.Down) & lastkb.IsKeyUp(Keys.Down)) || (Pad1.ThumbSticks.Left.Y < -0.8 & LastPad1.ThumbSticks.Left.Y >= -0.8) || Pad1.DPad.Down == ButtonState.Pressed)
                {
                    if (LastPad1.DPad.Down == ButtonState.Released)
                    {
                        if (InGameMenuOpt < 5)
                        {
                            InGameMenuOpt = InGameMenuOpt + 1;
                        }


                        // When GotDevice is 1, options 2 and 3 are skipped. For example, Down from
                        // 1 goes to 2 and is moved on to 4, and Up from 4 reaches 3 and is moved
                        // to 1.
                        if (InGameMenuOpt == 2 & DeviceHander.GotDevice == 1)
                        {
                            InGameMenuOpt = 4;
                        }
                    }
                }

                if ((kb.IsKeyDown(Keys.Up) & lastkb.IsKeyUp(Keys.Up)) || (Pad1.ThumbSticks.Left.Y > 0.8 & LastPad1.ThumbSticks.Left.Y <= 0.8) || Pad1.DPad.Up == ButtonState.Pressed)
                {
                    if (LastPad1.DPad.Up == ButtonState.Released)
                    {
                        if (InGameMenuOpt > 0)
                        {
                            InGameMenuOpt = InGameMenuOpt - 1;
                        }


                        if (InGameMenuOpt == 3 & DeviceHander.GotDevice == 1)
                        {
                            InGameMenuOpt = 1;
                        }
                    }
                }
            }
            else
            {
                // Help pages change on arrow edges, stick crossings of 0.8, or a trigger at 0.5 or
                // more. The inner check requires that trigger to have been below 0.5 last frame,
                // so a held trigger turns only one page. Pages stay between 0 and 4.
                if ((kb.IsKeyDown(Keys.Left) & lastkb.IsKeyUp(Keys.Left)) || (Pad1.ThumbSticks.Left.X < -0.8 & LastPad1.ThumbSticks.Left.X >= -0.8) || Pad1.Triggers.Left >= 0.50)
                {
                    if (LastPad1.Triggers.Left < 0.50)
                    {
                        if (Current_Level_Editor_Help > 0)
                        {
                            Current_Level_Editor_Help = (byte)(Current_Level_Editor_Help - 1);
                        }
                    }
                }

                if ((kb.IsKeyDown(Keys.Right) & lastkb.IsKeyUp(Keys.Right)) || (Pad1.ThumbSticks.Left.X > 0.8 & LastPad1.ThumbSticks.Left.X <= 0.8) || Pad1.Triggers.Right >= 0.50)
                {
                    if (LastPad1.Triggers.Right < 0.50)
                    {
                        if (Current_Level_Editor_Help < 4)
                        {
                            Current_Level_Editor_Help = (byte)(Current_Level_Editor_Help + 1);
                        }
                    }
                }

                // Enter, A, B or Start closes help. Copying the current states into lastkb and
                // LastPad1 stops the confirm block below from seeing the same Enter or A as a new
                // press; without the copy, option 4 would reopen help at once.
                if ((kb.IsKeyDown(Keys.Enter) & lastkb.IsKeyUp(Keys.Enter)) || (Pad1.Buttons.A == ButtonState.Pressed & LastPad1.Buttons.A == ButtonState.Released )|| (Pad1.Buttons.B == ButtonState.Pressed & LastPad1.Buttons.B == ButtonState.Released)  || (Pad1.Buttons.Start == ButtonState.Pressed & LastPad1.Buttons.Start == ButtonState.Released))
                {
                    Showing_Level_Editor_Help = false;

                    lastkb = kb;
                    LastPad1 = Pad1;
                }
            }

            // LastPad1 is copied at once, and the options that close the menu also copy the
            // keyboard, so this press is not read as a new edge by checks that compare against
            // lastkb and LastPad1 before those are next refreshed.
            if ((kb.IsKeyDown(Keys.Enter) & lastkb.IsKeyUp(Keys.Enter)) || (Pad1.Buttons.A == ButtonState.Pressed & LastPad1.Buttons.A == ButtonState.Released))
            {
                LastPad1 = Pad1;

                if (InGameMenuOpt == 0)
                {
                    InGameMenu = false;
                    
                    
                    lastkb = kb;
                    LastPad1 = Pad1;

                    ButtonHandler.buttonSelect = -1;
                    
                }

                if (InGameMenuOpt == 1)
                {
                    LevelSavingLoading.Load("", false, false);
                    leveleditorcurrentfilename = null;

                    InGameMenu = false;
                    
                    lastkb = kb;
                    LastPad1 = Pad1;
                }

                // Save and load only raise request flags, and only when GotDevice is 2. The menu
                // closes so the requests can be handled outside the menu.
                if (InGameMenuOpt == 2 & DeviceHander.GotDevice == 2)
                {
                    leveleditosavereq = true;
                    InGameMenu = false;

                    lastkb = kb;
                    LastPad1 = Pad1;
                }

                if (InGameMenuOpt == 3 & DeviceHander.GotDevice == 2)
                {
                    leveleditorloadreq = true;
                    InGameMenu = false;

                    lastkb = kb;
                    LastPad1 = Pad1;
                }

                // Help opens without closing the menu, so paging is handled by this method from
                // the next call.
                if (InGameMenuOpt == 4)
                {
                    Showing_Level_Editor_Help = true;
                }

                if (InGameMenuOpt == 5)
                {
                    InGameMenu = false;
                    // Option 5 closes the menu and clears LevelEditorMode, ending the editor.
                    LevelEditorMode = false;

                    lastkb = kb;
                    LastPad1 = Pad1;
                }
            }
        }
    }
}
