/*
 * Runs one frame of Game1's logic and handles the on-screen keyboard result used to name saved
 * levels. Update reads input unless a message box is up, and refreshes profile, music and storage
 * device state. It then sends the frame to gameplay, the level editor or the menus according to
 * the GameMode, LevelEditorMode and AdminMode flags, steps entities and physics, and rebuilds the
 * camera matrix. This frame's input snapshots are stored at the end so the next frame can detect
 * fresh key presses, and PhysicsStartThread is signalled every frame. GetKeyboardInput checks a
 * typed name, adds the level extension, and either saves the level or asks before overwriting an
 * existing file.
 */
#region Using Statements
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using FarseerGames.FarseerPhysics.Interfaces;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Mathematics;
using Highscores;
using ProjectMercury;
using ProjectMercury.Emitters;
using ProjectMercury.Modifiers;
using ProjectMercury.Particles;
using ProjectMercury.Renderers;
#endregion

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {

            if (!MessageBoxHander.Is_Showing_Msg)
            {
                // Input is read only while no message box is showing. While one is up, kb and Pad1
                // keep last frame's values, so the press checks below that compare against lastkb
                // see no new key going down.
                kb = Keyboard.GetState();
                Pad1 = GamePad.GetState(ProfileOne.Controler);
            }
            else
            {
                // The message box takes the controller's input itself, and in gameplay the camera
                // keeps following the player's frame body so the view stays on the player while
                // play is paused.
                MessageBoxHander.Update(ProfileOne.Controler);
                if (GameMode == true)
                {
                    camera.Update(Player1.Frame_body.Position);
                }
            }

            GloableTimeSpan = gameTime;

            // _Can_Operate is true while any of the level, checkpoint or physics load/save thread
            // flags is set, and false once all of them are clear.
            if (_Thread_CreateLevelStart || _Thread_CreateCheckPoint ||
               _Thread_LoadCheckPoint || _Thread_LoadLevelStart ||
               _Thread_Phyiscs_Prossesing_Load ||
               _Thread_Phyiscs_Prossesing_Save || _Thread_Physics_LoadMapRequest
               || _Thread_Physics_SaveMapRequest)
            {
                _Can_Operate = true;
            }
            else
            {
                _Can_Operate = false;
            }



            // This whole block runs only while _Can_Load is false, and it sets _Can_Load to true
            // at its end. Another part of Game1 must clear the flag before the block runs again.
            if (!_Can_Load)
            {



                ProfileOne.Update(ref gameTime);



                // The music mode follows the active screen: the editor track in the level editor,
                // a track from MusicGameModes during gameplay, and the menu track otherwise.
                if (LevelEditorMode && !GameMode)
                {
                    Soundsystem.setmode("leveleditor");
                }
                else if (GameMode == true)
                {
                    Soundsystem.setmode(MusicGameModes[Soundsystem.EffectSystem.randomNumber.Next(1)]);
                }
                else
                {
                    Soundsystem.setmode("menu");
                }

                Soundsystem.Update();




                // Storage work needs a signed-in gamer on the profile's controller. With nobody
                // signed in, device selection and profile loading are skipped this frame.
                if (Gamer.SignedInGamers[ProfileOne.Controler] != null)
                {



                    DeviceHander.getdevice(ref gameTime, ProfileOne.Controler);




                    if (Menus.CurrentMenu != "splashscreen")
                    {
                        DeviceHander.Update(ProfileOne.Controler, ref gameTime);
                    }



                    // A pending load request waits until DeviceHander.GotDevice reaches 2. Until
                    // then it is checked again each frame.
                    if (loadreq)
                    {
                        if (DeviceHander.GotDevice == 2)
                        {
                            try
                            {
                                // The profile save file is named after the gamertag plus ".sav"
                                // and is read from the selected storage device.
                                ProflieSaving.Load(Gamer.SignedInGamers[ProfileOne.Controler].Gamertag.ToString() + ".sav", DeviceHander.MainDevice);

                            }
                            catch
                            {

                                // On a failed load, the message depends on whether the device is
                                // still connected, so the player can tell a read error from a
                                // removed device.
                                if (DeviceHander.MainDevice.IsConnected)
                                {
                                    MessageBoxHander.NewMsg("Error",
                                        "There was an error loading data.",
                                        "Please ensure that the storage ", "device is connected properly.");

                                }
                                else
                                {
                                    MessageBoxHander.NewMsg("Error",
                                        "Storage Device is not connected!",
                                        "Saving and loading disabled.");
                                }
                            }



                            // The request is cleared whether or not the load threw, so a failure
                            // is reported once instead of being retried every frame.
                            loadreq = false;

                            GloableScores.userWantsToLoad_ = true;
                        }
                    }


                }

                // Debug mode toggles only on the frame P goes down while A and N are held. The
                // lastkb check stops the toggle from flipping back and forth while the keys stay
                // held.
                if (!Guide.IsVisible && kb.IsKeyDown(Keys.A) &&
                    kb.IsKeyDown(Keys.N) &&
                    kb.IsKeyDown(Keys.P) && lastkb.IsKeyUp(Keys.P))
                {
                    if (Gamer.SignedInGamers[ProfileOne.Controler] != null)
                    {
                        // Only a fixed set of gamertags, compared in lower case, can toggle debug
                        // mode.
                        if (Gamer.SignedInGamers[ProfileOne.Controler].Gamertag.ToLower() == "devuser1" ||
                            Gamer.SignedInGamers[ProfileOne.Controler].Gamertag.ToLower() == "devuser2" || Gamer.SignedInGamers[ProfileOne.Controler].Gamertag.ToLower() == "devuser3")
                        {
                            DebugMode = !DebugMode;
                        }
                    }
                }



                // During gameplay, opening the system guide or losing the controller forces the
                // in-game menu open.
                if (Guide.IsVisible || !Pad1.IsConnected)
                {
                    if (GameMode)
                    {
                        InGameMenu = true;
                    }
                }



                if ((kb.IsKeyDown(Keys.Q) == true) && DebugMode)
                {
                    this.Exit();
                }



                //////////////////////
                // ENGINE COMPONENT //
                //////////////////////


                if (!Guide.IsVisible)
                {
                    



                    if (GameMode)
                    {

                        // Gameplay and editor updates are skipped while the physics thread is
                        // saving or loading, so the world is not changed during that work.
                        if (!_Thread_Phyiscs_Prossesing_Save &&
                           !_Thread_Phyiscs_Prossesing_Load)
                        {
                            if (!CompletedLevel)
                            {
                                GameUpdate(ref gameTime);
                            }
                            else
                            {
                                // Once CompletedLevel is set, the level-complete sequence runs
                                // instead of normal gameplay updates.
                                UpdateCompleateLevel();
                            }

                            if (!Pad1.IsConnected)
                            {
                                InGameMenu = true;
                            }
                        }



                    }
                    else if (LevelEditorMode && !GameMode)
                    {
                        if (!_Thread_Phyiscs_Prossesing_Save &&
                           !_Thread_Phyiscs_Prossesing_Load)
                        {
                            LevelEditorUpdate(ref gameTime);

                            if (!Pad1.IsConnected)
                            {
                                InGameMenu = true;
                            }
                        }


                    }
                    else if (!GameMode && !LevelEditorMode && !AdminMode)
                    {

                        // Menus update only when neither game, editor nor admin mode is active.
                        Menus.Update(ref gameTime);

                    }


                }// END OF CHECKING GUIDE VISABLE


                if (GameMode || LevelEditorMode)
                {



                    // Physics is paused whenever the in-game menu, a teleport or a message box is
                    // active. The entity updates below depend on the same Enabled flag.
                    if (InGameMenu || BeginTeleporting || MessageBoxHander.Is_Showing_Msg)
                    {
                        physicsSimulator.Enabled = false;
                    }
                    else
                    {
                        physicsSimulator.Enabled = true;
                    }

                    if (physicsSimulator.Enabled == true)
                    {
                        if (GameMode && !BeginTeleporting)
                        {
                            // Only the first rollingstonepointer slots of the array are in use,
                            // and empty slots are skipped.
                            for (int RollingstonesLooper = 0; RollingstonesLooper
                                < rollingstonepointer; RollingstonesLooper++)
                            {
                                if (GameRollingStones[RollingstonesLooper] != null)
                                {
                                    GameRollingStones[RollingstonesLooper].Update();
                                }
                            }
                            if (!BeginTeleporting)
                            {
                                for (int TurretLooper = 0; TurretLooper
                                    < TurretPointer; TurretLooper++)
                                {
                                    if (GameTurrets[TurretLooper] != null)
                                    {
                                        GameTurrets[TurretLooper].Update();
                                    }
                                }
                            }
                        }
                        // In the editor only rolling stones are updated; turrets stay idle.
                        if (LevelEditorMode && !GameMode)
                        {
                            for (int RollingstonesLooper = 0; RollingstonesLooper
                                < rollingstonepointer; RollingstonesLooper++)
                            {
                                if (GameRollingStones[RollingstonesLooper] != null)
                                {
                                    GameRollingStones[RollingstonesLooper].Update();
                                }
                            }
                        }
                    }

                    if (GameMode)
                    {
                        // The simulator steps only in gameplay, even though the editor also sets
                        // Enabled. The first argument is elapsed milliseconds divided by 100, so a
                        // 16.67 ms frame gives about 0.1667, and the second is the raw
                        // milliseconds.
                        physicsSimulator.Update((float)(gameTime.ElapsedGameTime.TotalMilliseconds) / 100f,
                            (float)(gameTime.ElapsedGameTime.TotalMilliseconds));

                    }
                }


                //////////////////////////
                // END ENGINE COMPONENT //
                //////////////////////////



                MovementMatrix = Matrix.CreateTranslation(new Vector3(-ViewPort.Width / 2, -ViewPort.Height / 2, 0));
                // The camera matrix moves the screen centre to the origin, offsets by the camera
                // position, rotates, and moves back. Scaling is applied last, so the zoom is about
                // the screen's top-left corner rather than its centre.
                MovementMatrix *= Matrix.CreateTranslation(new Vector3(-camera.pos, 0));
                if (GameMode)
                {
                    // Camera rotation is applied only in gameplay; the editor and menus always use
                    // an unrotated view.
                    MovementMatrix *= Matrix.CreateRotationZ(-camera.Rotation);
                }
                else
                {
                    MovementMatrix *= Matrix.CreateRotationZ(0);
                }
                MovementMatrix *= Matrix.CreateTranslation(new Vector3(ViewPort.Width / 2, ViewPort.Height / 2, 0));
                MovementMatrix *= Matrix.CreateScale(new Vector3(Zoom, Zoom, 1));

                OutputHandler.Update(ref gameTime);
                _Can_Load = true;
            }




            if (DebugMode)
            {
                // Admin mode works like the debug toggle: it flips on the frame B goes down while
                // R and M are held, and only for a smaller set of gamertags.
                if (kb.IsKeyDown(Keys.R) &&
                    kb.IsKeyDown(Keys.M) &&
                    kb.IsKeyDown(Keys.B) && lastkb.IsKeyUp(Keys.B))
                {
                    if (Gamer.SignedInGamers[ProfileOne.Controler] != null)
                    {
                        if (Gamer.SignedInGamers[ProfileOne.Controler].Gamertag.ToLower() == "devuser1" ||
                            Gamer.SignedInGamers[ProfileOne.Controler].Gamertag.ToLower() == "devuser4")
                        {

                            AdminMode = !AdminMode;
                            if (AdminMode)
                            {
                                MessageBoxHander.NewMsg("Admin Mode",
                                    "Admin mode has been enabled", "Wellcome " +
                                    Gamer.SignedInGamers[ProfileOne.Controler].Gamertag);
                            }





                            // Input is read again after the toggle, so the snapshots stored in
                            // lastkb and LastPad1 below reflect the state after the message box
                            // was queued.
                            kb = Keyboard.GetState();
                            Pad1 = GamePad.GetState(ProfileOne.Controler);


                        }
                    }
                }
                

                if (AdminMode)
                {
                    UpdateAdminMode();
                }
            }





            // Storing this frame's states is what makes the lastkb.IsKeyUp checks above detect a
            // key that has only just been pressed.
            lastkb = kb;
            LastPad1 = Pad1;
            LastPad2 = Pad2;


            // The physics thread's start signal is set on every frame, including frames where the
            // main block above was skipped.
            PhysicsStartThread.Set();

            base.Update(gameTime);
        }

        /// <summary>
        /// Handles the result of the on-screen keyboard that asks for a level file name. It either
        /// saves the level, asks before overwriting an existing file, or shows an error.
        /// </summary>
        public void GetKeyboardInput(IAsyncResult result)
        {
            // Get the result string from the keyboard class
            string str = Guide.EndShowKeyboardInput(result);
            // The flag is cleared before any checks, so other code can open the keyboard again
            // whatever the outcome.
            IsGettingKeyboardInput = false;
            // Check if the string isn't null, and the string
            // is a valid length
            if ((str != null) && (str.Length > 4) && (str.Length < 30))
            {

                // Get the last 4 letters
                string temp = str.Substring(str.Length - 4);
                // See if its the correct extention
                if (temp == LevelExtention)
                {
                    // A name that already ends with LevelExtention is kept as typed. Otherwise the
                    // extension is appended: for example "caves" becomes "caves" followed by the
                    // extension.
                    temp = str;
                }
                else
                {
                    // if theres no extentions add it
                    temp = str + LevelExtention;
                }



                // Every character, extension included, must exist in the debug font's character
                // set. Each rejected character adds itself plus ", " to this string, which is
                // three characters per rejected character.
                string invalidtext = "";

                for (int looper = 0; looper < temp.Length; looper++)
                {

                    if (!FontPack.DebugFont.Characters.Contains(temp[looper]))
                    {
                        invalidtext += temp[looper] + ", ";

                    }
                }

                if (invalidtext.Length == 0)
                {


                    // The Levels container is opened only to build the full path and test whether
                    // the file exists. It is disposed on both branches before saving or asking.
                    StorageContainer container =
                       DeviceHander.MainDevice.OpenContainer("Levels");


                    string path = Path.Combine(container.Path, temp);

                    if (File.Exists(path))
                    {

                        container.Dispose();

                        MessageBoxHander.NewMsgConfirm("File Already Exists!",
                            "Do you wish to override?");

                        // The confirmation result is handled elsewhere. These fields hold the name
                        // with the extension for the save and the name as typed for later display.
                        WaitForUsrPathName = temp;
                        WaitForUsrConfermation = true;
                        UsrPathname = str;


                    }// END OF FILE EXISTS
                    else
                    {
                        container.Dispose();

                        // The level is saved under the name with the extension, while the editor's
                        // current file name keeps the name as typed.
                        LevelSavingLoading.Save(temp);
                        SaveCompleate = true;
                        leveleditorcurrentfilename = str;
                    }



                }
                else
                {

                    // The count divides the string length by three, since each rejected character
                    // added three characters. For example, "?, *, " has length 6 and reports 2.
                    MessageBoxHander.NewMsg("Erorr", "File name not valid",
                        (invalidtext.Length / 3).ToString() + " Illegal characters found");



                }

            } // END OF USER GAVE AN INCORACT STRING
            else
            {
                // A null result shows no message. Otherwise the length decides the error: 30 or
                // more characters is too long, and 4 or fewer is too short, so "cave" is rejected
                // as too short.
                if (str != null)
                {
                    if (str.Length >= 30)
                    {
                        MessageBoxHander.NewMsg("Error",
                            "You must enter a map name with less ",
                            "than 30 characters");
                    }
                    else
                    {
                        MessageBoxHander.NewMsg("Error", "You must enter a map name with more", "than 4 characters");
                    }
                }
            }

        }









        void GetInputs()
        {
        }//END OF FUNCTION: GETINPUTS()
    }
}
