/*
 * Runs a background loop that, on each signal, advances the particle emitters, triggers fire and
 * lava effects for backdrops near the camera, and pans and sets the volume of the fire sound. When
 * _Can_Load is set, the same pass then handles pending level load or save requests and checkpoint
 * or level-start capture and restore. Capture methods copy live object state into parallel cache
 * arrays, and the matching load methods write those arrays back into the objects. The public
 * trigger methods mostly just set a flag, so the real work happens later on this loop. The Add
 * methods used by the editor fill the first null slot below a pointer, or else append at the
 * pointer while it is under its maximum.
 */
#region Using Statements

using System;
using System.IO.Compression;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SpriteBatch = Microsoft.Xna.Framework.Graphics.SpriteBatch;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Mathematics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics.Contacts.Solver;
using FarseerGames.FarseerPhysics.Common;
using System.Xml.Serialization;
using Vector2 = Microsoft.Xna.Framework.Vector2;
using System.Threading;
using ProjectMercury.Emitters;
#endregion

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    /// <summary>
    /// This is the main game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {

        #region Game Thread Methods

        /// <summary>
        /// This method is the physics thread to update all physics aspects of the game
        /// </summary>
        public void PhysicsThread()
        {
            // The loop never exits. Each pass blocks on PhysicsStartThread.WaitOne until another
            // thread signals the handle, then runs emitters, effects and any pending requests in
            // order.
            while (true)
            {
                //wait for the start thread to be triggerd
                PhysicsStartThread.WaitOne();


                #region Emiter Updates
                ForceEmitter.Update((float)GloableTimeSpan.TotalGameTime.TotalSeconds, (float)GloableTimeSpan.ElapsedGameTime.TotalSeconds);
                BuildEmiters.ExsplotionEmitter.Update((float)GloableTimeSpan.TotalGameTime.TotalSeconds, (float)GloableTimeSpan.ElapsedGameTime.TotalSeconds);
                BuildEmiters.FlameEmitter.Update((float)GloableTimeSpan.TotalGameTime.TotalSeconds, (float)GloableTimeSpan.ElapsedGameTime.TotalSeconds);
                BuildEmiters.DustCloudEmitter.Update((float)GloableTimeSpan.TotalGameTime.TotalSeconds, (float)GloableTimeSpan.ElapsedGameTime.TotalSeconds);
                BuildEmiters.DustEmitter.Update((float)GloableTimeSpan.ElapsedGameTime.TotalSeconds);
                BuildEmiters.LaveFall.Update((float)GloableTimeSpan.ElapsedGameTime.TotalSeconds);
                BuildEmiters.LavaEmitter.Update((float)GloableTimeSpan.ElapsedGameTime.TotalSeconds);
                BuildEmiters.RockEmitter.Update((float)GloableTimeSpan.ElapsedGameTime.TotalSeconds);
                


                #region Fire Effects
                // Set by the first fire backdrop found in view. Only that fire sets the sound's
                // pan and volume, and if no fire sets it, the sound is paused after the scan.
                bool hasbeenfire = false;
                if (GameMode)
                {
                    // Scans slots 0 to BackdropPointer-1. Null slots are left-over holes and are
                    // skipped.
                    for (int i = 0; i < BackdropPointer; i++)
                    {
                        if (GameBackDrops[i] != null)
                        {
                            if (GameBackDrops[i].imgid == 13)
                            {
                                // Converts the backdrop's world position to camera-relative
                                // coordinates and truncates them to whole pixels.
                                Point FirePosition = new Point((int)(GameBackDrops[i].Pos.X - camera.pos.X), (int)(GameBackDrops[i].Pos.Y - camera.pos.Y));
                                // Contains accepts x from -100 to 1379 and y from -100 to 819, so
                                // fires slightly outside the 0-based view still count.
                                if (new Rectangle(-100, -100, 1480, 920).Contains(FirePosition))
                                {
                                    // The emitter is triggered at the world position, not the
                                    // camera-relative one.
                                    BuildEmiters.FireEmitter.Trigger(GameBackDrops[i].Pos);

                                    if (!hasbeenfire)
                                    {
                                        float panposition = (740f - FirePosition.X) / 840f;
                                        // Play is only called when the sound isn't already
                                        // playing, so a fire staying in view doesn't call Play
                                        // again every pass.
                                        if (Soundsystem.EffectSystem.Fire.State != SoundState.Playing)
                                        {
                                            Soundsystem.EffectSystem.Fire.Play();
                                        }
                                        Soundsystem.EffectSystem.Fire.Pan = -panposition;
                                        // Loudest where the pan factor is 0 and silent where it
                                        // reaches 1, at the left edge of the padded area.
                                        Soundsystem.EffectSystem.Fire.Volume = (1 - Math.Abs(panposition)) / 2f;
                                        hasbeenfire = true;
                                    }
                                }
                            }
                        }
                    }
                }
                // Reached with hasbeenfire false when no imgid 13 backdrop is in view or GameMode
                // is off. Pause is skipped when the sound is already paused.
                if (!hasbeenfire)
                {
                    if (Soundsystem.EffectSystem.Fire.State != SoundState.Paused)
                    {
                        Soundsystem.EffectSystem.Fire.Pause();
                    }
                }
                #endregion


                #region lava smoke
                // Same scan and same visibility rectangle as the fire pass. Here imgid 12 triggers
                // LavaEmitter and imgid 10 triggers LaveFall, without any sound.
                if (GameMode)
                {
                    for (int i = 0; i < BackdropPointer; i++)
                    {
                        if (GameBackDrops[i] != null)
                        {
                            if (GameBackDrops[i].imgid == 12)
                            {
                                Point LavaPosition = new Point((int)(GameBackDrops[i].Pos.X - camera.pos.X), (int)(GameBackDrops[i].Pos.Y - camera.pos.Y));
                                if (new Rectangle(-100, -100, 1480, 920).Contains(LavaPosition))
                                {
                                    BuildEmiters.LavaEmitter.Trigger(GameBackDrops[i].Pos);
                                }
                            }
                            else if (GameBackDrops[i].imgid == 10)
                            {
                                Point LavaPosition = new Point((int)(GameBackDrops[i].Pos.X - camera.pos.X), (int)(GameBackDrops[i].Pos.Y - camera.pos.Y));
                                if (new Rectangle(-100, -100, 1480, 920).Contains(LavaPosition))
                                {
                                    BuildEmiters.LaveFall.Trigger(GameBackDrops[i].Pos);
                                }
                            }
                        }
                    }
                }
                #endregion

                BuildEmiters.FireEmitter.Update((float)GloableTimeSpan.TotalGameTime.TotalSeconds, (float)GloableTimeSpan.ElapsedGameTime.TotalSeconds);


                 #region Checkpoint emmiter
                // Checkpoint and token emitters update every pass, whether or not GameMode is on.
                CheckPointEmitter.Update((float)GloableTimeSpan.TotalGameTime.TotalSeconds, (float)GloableTimeSpan.ElapsedGameTime.TotalSeconds);                
                #endregion
                    

                #region Token emmiter
                Emitter_Get_Token.Update((float)GloableTimeSpan.TotalGameTime.TotalSeconds, (float)GloableTimeSpan.ElapsedGameTime.TotalSeconds);                
                #endregion

                #region GravityField emmiters
                // Updates the first MaxGravityFieldEmitters entries with no null check, so each of
                // those slots must already hold an emitter.
                for (int i = 0; i < MaxGravityFieldEmitters; i++)
                {
                    BuildEmiters.GravityFieldEmiters[i].Update((float)GloableTimeSpan.TotalGameTime.TotalSeconds, (float)GloableTimeSpan.ElapsedGameTime.TotalSeconds);
                }
                #endregion
                #endregion

                #region Thread Loading and Saveing
                // All request handling waits for _Can_Load. Within one pass the requests run in
                // this fixed order: map load, map save, checkpoint capture, level-start capture,
                // checkpoint restore, level-start restore.
                if (_Can_Load)
                {
                    #region LoadingMap
                    if (_Thread_Physics_LoadMapRequest)
                    {
                        _Thread_Phyiscs_Prossesing_Load = true;
                        LevelSavingLoading.LoadLevel(_Thread_Physics_SavePath, DeviceHander.MainDevice);
                        // Non-short-circuit OR: true when outside the level editor or when already
                        // in game mode. In that case the loaded level starts play with the player
                        // enabled and upright, the start state captured and the run timer at zero.
                        if (!LevelEditorMode | GameMode)
                        {
                            GameMode = true;
                            Player1.Frame_body.Enabled = true;
                            Player1.Frame_body.Rotation = 0f;
                            // Capturing right after the load makes the freshly loaded positions
                            // the state that LoadLevelStartData later restores.
                            CreateLevelStartData();
                            CurrentTimeRun = TimeSpan.Zero;
                        }
                        _Thread_Phyiscs_Prossesing_Load = false;
                    }
                    #endregion

                    #region SaveingMap
                    if (_Thread_Physics_SaveMapRequest)
                    {
                        try
                        {
                            _Thread_Phyiscs_Prossesing_Save = true;
                            LevelSavingLoading.SaveLevel(_Thread_Physics_SavePath, DeviceHander.MainDevice);
                        }
                        catch
                        {
                            MessageBoxHander.NewMsg("Error", "There was an error saving data.", "Please ensure that the storage ", "device is connected properly.");
                        }
                        _Thread_Phyiscs_Prossesing_Save = false;
                    }
                    #endregion

                    #region CreateCheckpoint
                    // CreateCheckPointData clears _Thread_CreateCheckPoint itself, so each capture
                    // request is handled once.
                    if (_Thread_CreateCheckPoint)
                    {
                        CreateCheckPointData();
                    }
                    #endregion

                    #region CreateLevelStart
                    if (_Thread_CreateLevelStart)
                    {
                        CreateLevelStartData();
                    }
                    #endregion

                    #region LoadCheckpoint
                    // LoadCheckPointData clears its flag at its start, while LoadLevelStartData
                    // clears its flag at its end.
                    if (_Thread_LoadCheckPoint)
                    {
                        LoadCheckPointData();
                    }
                    #endregion

                    #region LoadLevelStart
                    if (_Thread_LoadLevelStart)
                    {
                        LoadLevelStartData();
                    }
                    #endregion

                    // Clearing the gate makes every later pass skip requests until something sets
                    // _Can_Load again. Flags set after this point wait for that.
                    _Can_Load = false;
                }

                #endregion
            }
        }

        #region Level Loading/saveing/start/checkpoints

        #region Load LevelStart
        /// <summary>
        /// This loads the level start locations from the caches.
        /// </summary>
        private void LoadLevelStartData()
        {
            // Restores the state saved by CreateLevelStartData. It clears the trial timer and
            // output and drops the checkpoint, then puts the player back at Player1StartLoc with
            // no velocity.
            Game_Time_Trial_Mode_Timer = TimeSpan.Zero;
            OutputHandler.Clear();
            GotCheckPoint = false;
            Player1.Reset(Player1StartLoc);
            Player1.Frame_body.LinearVelocity = Vector2.Zero;

            // Each object goes back to its captured start position. Rotation and both velocities
            // are forced to zero rather than read from the cache.
            for (int i = 0; i < ObjectPointer; i++)
            {
                if (GameObjects[i] != null)
                {
                    GameObjects[i].body.ResetDynamics();
                    GameObjects[i].body.Position = GameObjectPos[i];
                    GameObjects[i].body.Rotation = 0f;
                    GameObjects[i].body.LinearVelocity = Vector2.Zero;
                    GameObjects[i].body.AngularVelocity = 0f;
                }
            }
            // The activated state is restored, and LastState is set to the same value so the two
            // agree before Reset runs.
            for (int i = 0; i < SwitchPointer; i++)
            {
                if (GameSwitchs[i] != null)
                {
                    GameSwitchs[i].Activated = GameSwitchsActiveated[i];
                    GameSwitchs[i].LastState = GameSwitchs[i].Activated;
                    GameSwitchs[i].Reset();
                }
            }
            for (int i = 0; i < gravityfieldpointer; i++)
            {
                if (GameGravityFields[i] != null)
                {
                    GameGravityFields[i].on = GameGravityFieldsOn[i];
                }
            }
            // Stones get back the velocity captured at level start, not zero, so a stone that was
            // moving at capture moves again.
            for (int i = 0; i < rollingstonepointer; i++)
            {
                if (GameRollingStones[i] != null)
                {
                    GameRollingStones[i].body.Position = RollingStonesPos[i];
                    GameRollingStones[i].body.LinearVelocity = RollingStonesVel[i];
                }
            }
            for (int i = 0; i < TurretPointer; i++)
            {
                if (GameTurrets[i] != null)
                {
                    GameTurrets[i].TurretGunBody.Position = TurretPos[i];
                    GameTurrets[i].TurretGunBody.LinearVelocity = Vector2.Zero;
                    GameTurrets[i].TurretGunBody.Rotation = 0f;
                    GameTurrets[i].TurretGunBody.AngularVelocity = 0f;
                    GameTurrets[i].Reset();
                }
            }
            // After Reset, IsInfected is derived from the restored level: for example level 0
            // gives false and level 3 gives true.
            for (int i = 0; i < SolderPointer; i++)
            {
                if (GameSolders[i] != null)
                {
                    GameSolders[i].InfectionLevel = SolderInfection[i];
                    GameSolders[i].Reset();

                    if (GameSolders[i].InfectionLevel > 0)
                    {
                        GameSolders[i].IsInfected = true;
                    }
                    else
                    {
                        GameSolders[i].IsInfected = false;
                    }
                }
            }
            // Token collection is only rolled back when _Thread_Load_CheckPoints is set. Otherwise
            // collected tokens stay collected.
            if (_Thread_Load_CheckPoints)
            {
                for (int i = 0; i < tokenpointer; i++)
                {
                    if (GameTokens[i] != null)
                    {
                        GameTokens[i].Collected = GameTokensColledted[i];
                    }
                }
            }

            // The run timer is zeroed only in game mode. In the editor it keeps its value.
            if (GameMode)
            {
                CurrentTimeRun = TimeSpan.Zero;
            }

            Player1.Frame_body.LinearVelocity = Vector2.Zero;
            Player1.Frame_body.Enabled = true;
            // Level start always leaves every region deactivated, matching the regions
            // CreateLevelStartData switches off.
            for (int i = 0; i < RegionPointer; i++)
            {
                if (GameRegions[i] != null)
                {
                    GameRegions[i].Activated = false;
                }
            }
            if (_Thread_Load_CheckPoints)
            {
                CreateLevelStart();
            }
            _Thread_LoadLevelStart = false;
        }

        /// <summary>
        /// This triggers the check point load thread.
        /// </summary>
        public void LoadCheckPointLoc()
        {
            // Only raises the request. PhysicsThread calls LoadCheckPointData on its next pass
            // with _Can_Load set.
            _Thread_LoadCheckPoint = true;
        }
        #endregion

        #region Load CheckPoint
        /// <summary>
        /// This loads the check point data from the caches
        /// </summary>
        private void LoadCheckPointData()
        {
            // Cleared first so the request counts as handled even before the restore below has
            // finished.
            _Thread_LoadCheckPoint = false;
            // After Player1.Reset, the body's dynamics are cleared and its position is set again
            // explicitly to the checkpoint location.
            Player1.Reset(CheckPointPlayer1StartLoc);
            Player1.Frame_body.ResetDynamics();
            Player1.Frame_body.Position = CheckPointPlayer1StartLoc;
            Player1.Frame_body.LinearVelocity = Vector2.Zero;

            // Unlike the level-start restore, objects get back the rotation and spin they had at
            // the checkpoint. Linear velocity is left as ResetDynamics leaves it.
            for (int i = 0; i < ObjectPointer; i++)
            {
                if (GameObjects[i] != null)
                {
                    GameObjects[i].body.ResetDynamics();
                    GameObjects[i].body.Position = CheckPointGameObjectPos[i];
                    GameObjects[i].body.Rotation = CheckPointGameObjectRotatin[i];
                    GameObjects[i].body.AngularVelocity = CheckPointGameObjectRotatinspeed[i];
                }
            }
            for (int i = 0; i < SwitchPointer; i++)
            {
                if (GameSwitchs[i] != null)
                {
                    GameSwitchs[i].Activated = CheckPointGameSwitchsActiveated[i];
                    GameSwitchs[i].LastState = CheckPointGameSwitchsActiveated[i];
                    GameSwitchs[i].Reset();
                }
            }
            for (int i = 0; i < gravityfieldpointer; i++)
            {
                if (GameGravityFields[i] != null)
                {
                    GameGravityFields[i].on = CheckPointGameGravityFieldsOn[i];
                }
            }
            // Regions get back their checkpoint activation instead of all being switched off.
            // Token collection isn't touched by this restore.
            for (int i = 0; i < RegionPointer; i++)
            {
                if (GameRegions[i] != null)
                {
                    GameRegions[i].Activated = CheckPointRegionsActivated[i];
                }
            }
            for (int i = 0; i < rollingstonepointer; i++)
            {
                if (GameRollingStones[i] != null)
                {
                    GameRollingStones[i].body.Position = CheckPointRollingStonesPos[i];
                    GameRollingStones[i].body.LinearVelocity = CheckPointRollingStonesVel[i];
                }
            }
            for (int i = 0; i < TurretPointer; i++)
            {
                if (GameTurrets[i] != null)
                {
                    GameTurrets[i].TurretGunBody.Position = CheckPointTurretPos[i];
                    GameTurrets[i].TurretGunBody.LinearVelocity = Vector2.Zero;
                    GameTurrets[i].TurretGunBody.Rotation = 0f;
                    GameTurrets[i].TurretGunBody.AngularVelocity = 0f;
                    GameTurrets[i].Reset();
                }
            }
            for (int i = 0; i < SolderPointer; i++)
            {
                if (GameSolders[i] != null)
                {
                    GameSolders[i].InfectionLevel = CheckPointSolderInfection[i];
                    GameSolders[i].Reset();

                    if (GameSolders[i].InfectionLevel > 0)
                    {
                        GameSolders[i].IsInfected = true;
                    }
                    else
                    {
                        GameSolders[i].IsInfected = false;
                    }
                }
            }
            // Restores the run time saved at capture, so a run continues from the checkpoint's
            // time instead of zero.
            CurrentTimeRun = MemCurrentTimeRun;
            Player1.Frame_body.LinearVelocity = Vector2.Zero;
        }
        
        /// <summary>
        /// This triggers the level start location thread.
        /// </summary>
        public void CreateLevelStart()
        {
            // GotCheckPoint is cleared at once on the calling thread, while the snapshot itself is
            // taken later by PhysicsThread.
            _Thread_CreateLevelStart = true;
            GotCheckPoint = false;
        }

        /// <summary>
        /// This creates the locations of the level start to the cahces
        /// </summary>
        public void CreateLevelStartData()
        {
            // Closes the in-game menu and clears the player's boost timer before the snapshot is
            // taken.
            InGameMenu = false;
            Player1._Is_Boosting_Timer = 0;

            _Thread_CreateLevelStart = false;
            // A new level start drops the checkpoint too, also when a level load captures it.
            GotCheckPoint = false;
            Game_Time_Trial_Mode_Timer = TimeSpan.Zero;
                    // Live objects are stopped and their current position saved, with rotation
                    // always stored as 0. Empty slots store zero values so stale data from a
                    // removed object isn't restored later.
                    for (int i = 0; i < ObjectPointer; i++)
                    {
                        if (GameObjects[i] != null)
                        {
                            GameObjects[i].body.LinearVelocity = Vector2.Zero;
                            GameObjectPos[i] = GameObjects[i].body.Position;
                            GameObjectRotatin[i] = 0;
                        }
                        else
                        {
                            GameObjectPos[i] = Vector2.Zero;
                            GameObjectRotatin[i] = 0;
                        }
                    }
                    for (int i = 0; i < SwitchPointer; i++)
                    {
                        if (GameSwitchs[i] != null)
                        {
                            GameSwitchsActiveated[i] = GameSwitchs[i].Activated;
                        }
                        else
                        {
                            GameSwitchsActiveated[i] = false;
                        }
                    }
                    for (int i = 0; i < gravityfieldpointer; i++)
                    {
                        if (GameGravityFields[i] != null)
                        {
                            GameGravityFieldsOn[i] = GameGravityFields[i].on;
                        }
                        else
                        {
                            GameGravityFieldsOn[i] = false;
                        }
                    }
                    // Stones, turrets and soldiers in null slots keep their old cached values.
                    // Only objects, switches and gravity fields write defaults for empty slots.
                    for (int i = 0; i < rollingstonepointer; i++)
                    {
                        if (GameRollingStones[i] != null)
                        {
                            RollingStonesPos[i] = GameRollingStones[i].body.Position;
                            RollingStonesVel[i] = GameRollingStones[i].body.LinearVelocity;
                        }
                    }
                    for (int i = 0; i < TurretPointer; i++)
                    {
                        if (GameTurrets[i] != null)
                        {
                            TurretPos[i] = GameTurrets[i].TurretGunBody.Position;
                        }
                    }
                    for (int i = 0; i < SolderPointer; i++)
                    {
                        if (GameSolders[i] != null)
                        {
                            SolderInfection[i] = GameSolders[i].InfectionLevel;
                        }
                    }
                    // This changes the live regions rather than caching them, so every region
                    // starts the level deactivated.
                    for (int i = 0; i < RegionPointer; i++)
                    {
                        if (GameRegions[i] != null)
                        {
                            GameRegions[i].Activated = false;
                        }
                    }
                    // The token snapshot is what LoadLevelStartData restores when
                    // _Thread_Load_CheckPoints is set.
                    for (int i = 0; i < tokenpointer; i++)
                    {
                        if (GameTokens[i] != null)
                        {
                            GameTokensColledted[i] = GameTokens[i].Collected;
                        }
                    }
            CurrentTimeRun = TimeSpan.Zero;
        }

        /// <summary>
        /// This triggers the checkpoint thread.
        /// </summary>
        public void CreateCheckPoint()
        {
            // Only raises the request. The snapshot is taken by CreateCheckPointData on
            // PhysicsThread.
            _Thread_CreateCheckPoint = true;
        }

        /// <summary>
        /// This creates the locations of the check point to the caches
        /// </summary>
        public void CreateCheckPointData()
        {
            _Thread_CreateCheckPoint = false;
            MemCurrentTimeRun = CurrentTimeRun;
            GotCheckPoint = true;

                    // This is the position LoadCheckPointData gives to Player1.Reset and to the
                    // body.
                    CheckPointPlayer1StartLoc = Player1.Frame_body.Position;

                    // Saves position, rotation and spin for each live object. Null slots get zero
                    // position and rotation, but their stored spin keeps its old value.
                    for (int i = 0; i < ObjectPointer; i++)
                    {
                        if (GameObjects[i] != null)
                        {
                            CheckPointGameObjectPos[i] =  GameObjects[i].body.Position;
                            CheckPointGameObjectRotatin[i] = GameObjects[i].body.Rotation;
                            CheckPointGameObjectRotatinspeed[i] = GameObjects[i].body.AngularVelocity;
                        }
                        else
                        {
                            CheckPointGameObjectPos[i] = Vector2.Zero;
                            CheckPointGameObjectRotatin[i] = 0;
                        }
                    }
                    for (int i = 0; i < SwitchPointer; i++)
                    {
                        if (GameSwitchs[i] != null)
                        {
                            CheckPointGameSwitchsActiveated[i] = GameSwitchs[i].Activated;
                        }
                        else
                        {
                            CheckPointGameSwitchsActiveated[i] = false;
                        }
                    }
                    for (int i = 0; i < gravityfieldpointer; i++)
                    {
                        if (GameGravityFields[i] != null)
                        {
                            CheckPointGameGravityFieldsOn[i] = GameGravityFields[i].on;
                        }
                        else
                        {
                            CheckPointGameGravityFieldsOn[i] = false;
                        }
                    }
                    for (int i = 0; i < RegionPointer; i++)
                    {
                        if (GameRegions[i] != null)
                        {
                            CheckPointRegionsActivated[i] = GameRegions[i].Activated;
                        }
                        else
                        {
                            CheckPointRegionsActivated[i] = false;
                        }
                    }
                    for (int i = 0; i < rollingstonepointer; i++)
                    {
                        if (GameRollingStones[i] != null)
                        {
                            CheckPointRollingStonesPos[i] = GameRollingStones[i].body.Position;
                            CheckPointRollingStonesVel[i] = GameRollingStones[i].body.LinearVelocity;
                        }
                    }
                    // Only the turret gun position is cached. On restore its rotation and
                    // velocities are zeroed.
                    for (int i = 0; i < TurretPointer; i++)
                    {
                        if (GameTurrets[i] != null)
                        {
                            CheckPointTurretPos[i] = GameTurrets[i].TurretGunBody.Position;
                        }
                    }
                    for (int i = 0; i < SolderPointer; i++)
                    {
                        if (GameSolders[i] != null)
                        {
                            CheckPointSolderInfection[i] = GameSolders[i].InfectionLevel;
                        }
                    }
        }
        #endregion
        #endregion
        #endregion
        #region Special Methods
        /// <summary>
        /// Reuses the first null slot below LightPointer. Otherwise it appends at LightPointer and
        /// advances it while under MaxLights, and when full nothing is added. The light is placed
        /// at the mouse's game position.
        /// </summary>
        public void AddLight()
        {
            bool foundspace = false;
            for (int x = 0; x < LightPointer; x++)
            {
                if (GameLights[x] == null)
                {
                    GameLights[x] = new LightClass(this, gameMouse.RealGamePos, 0.1f);
                    foundspace = true;
                    break;
                }
            }
            if (!foundspace && LightPointer < MaxLights)
            {
                GameLights[LightPointer] = new LightClass(this, gameMouse.RealGamePos, 0.1f);
                LightPointer++;
            }
        }
        /// <summary>
        /// Same slot rule as AddLight for tokens, limited by MaxTokens and placed at the mouse's
        /// game position.
        /// </summary>
        public void AddToken()
        {
            bool foundspace = false;
            for (int x = 0; x < tokenpointer; x++)
            {
                if (GameTokens[x] == null)
                {
                    foundspace = true;
                    GameTokens[x] = new TokenClass(gameMouse.RealGamePos, this);
                    break;
                }
            }
            if (!foundspace && tokenpointer < MaxTokens)
            {
                GameTokens[tokenpointer] = new TokenClass(gameMouse.RealGamePos, this);
                tokenpointer++;
            }
        }
        
        /// <summary>
        /// This adds a new game object to the game
        /// </summary>
        /// <param name="isstatic">If the object is static or not</param>
        /// <param name="pos">The position of the object</param>
        public void AddObject(bool isstatic, Vector2 pos)
        {
            // Snaps the position to the nearest multiple of 4. Convert.ToInt32 rounds ties to
            // even, so (10, 13) becomes (2.5, 3.25), then (2, 3), then (8, 12).
            bool foundspace = false;
            pos /= 4;
            pos.X = Convert.ToInt32(pos.X);
            pos.Y = Convert.ToInt32(pos.Y);
            pos *= 4;
            for (int i = 0; i < ObjectPointer; i++)
            {
                if (GameObjects[i] == null)
                {
                    // The shape and joint depend on Buttons[0].cursel, while the texture and id
                    // passed in come from the button at buttonSelect. Values 8 and 12 make
                    // circles, 10 and 11 make vector shapes, and the rest make rectangles.
                    if (ButtonHandler.Buttons[0].cursel == 8)
                    {
                        GameObjects[i] = new GameObjectsClass(pos, 10, ButtonHandler.Rotation, isstatic, TexturePack.Textures[ButtonHandler.Buttons[ButtonHandler.buttonSelect].cursel], true, ButtonHandler.Buttons[ButtonHandler.buttonSelect].cursel, "circle", this);
                    }
                    else if (ButtonHandler.Buttons[0].cursel == 9)
                    {
                        GameObjects[i] = new GameObjectsClass(pos, 10, ButtonHandler.Rotation, isstatic, TexturePack.Textures[ButtonHandler.Buttons[ButtonHandler.buttonSelect].cursel], true, ButtonHandler.Buttons[ButtonHandler.buttonSelect].cursel, "rectangle", this);
                        if (!isstatic)
                        {
                            // A fixed revolute joint ties the dynamic body to the world at its own
                            // position, so it can rotate there but can't travel.
                            JointFactory.Instance.CreateFixedRevoluteJoint(physicsSimulator, GameObjects[i].body, GameObjects[i].body.Position);
                        }
                    }
                    else if (ButtonHandler.Buttons[0].cursel == 10)
                    {
                        GameObjects[i] = new GameObjectsClass(pos, 10, ButtonHandler.Rotation, isstatic, TexturePack.Textures[ButtonHandler.Buttons[ButtonHandler.buttonSelect].cursel], true, ButtonHandler.Buttons[ButtonHandler.buttonSelect].cursel, "vector", this);
                        if (!isstatic)
                        {
                            // For value 10 the pivot is the position minus (72, -36), that is 72
                            // to the left and 36 further along y.
                            JointFactory.Instance.CreateFixedRevoluteJoint(physicsSimulator, GameObjects[i].body, GameObjects[i].body.Position - new Vector2(72,-36));
                        }

                    }
                    else if (ButtonHandler.Buttons[0].cursel == 11)
                    {
                        GameObjects[i] = new GameObjectsClass(pos, 10, ButtonHandler.Rotation, isstatic, TexturePack.Textures[ButtonHandler.Buttons[ButtonHandler.buttonSelect].cursel], true, ButtonHandler.Buttons[ButtonHandler.buttonSelect].cursel, "vector", this);
                        if (!isstatic)
                        {
                            JointFactory.Instance.CreateFixedRevoluteJoint(physicsSimulator, GameObjects[i].body, GameObjects[i].body.Position);
                        }
                    }
                    else if (ButtonHandler.Buttons[0].cursel == 12)
                    {
                        GameObjects[i] = new GameObjectsClass(pos, 10, ButtonHandler.Rotation, isstatic, TexturePack.Textures[ButtonHandler.Buttons[ButtonHandler.buttonSelect].cursel], true, ButtonHandler.Buttons[ButtonHandler.buttonSelect].cursel, "circle", this);
                    }
                    else if (ButtonHandler.Buttons[0].cursel == 14)
                    {
                        GameObjects[i] = new GameObjectsClass(pos, 10, ButtonHandler.Rotation, isstatic, TexturePack.Textures[ButtonHandler.Buttons[ButtonHandler.buttonSelect].cursel], true, ButtonHandler.Buttons[ButtonHandler.buttonSelect].cursel, "rectangle", this);
                        if (!isstatic)
                        {
                            JointFactory.Instance.CreateFixedRevoluteJoint(physicsSimulator, GameObjects[i].body, GameObjects[i].body.Position);
                        }
                    }

                    else
                    {
                        GameObjects[i] = new GameObjectsClass(pos, 10, ButtonHandler.Rotation, isstatic, TexturePack.Textures[ButtonHandler.Buttons[ButtonHandler.buttonSelect].cursel], true, ButtonHandler.Buttons[ButtonHandler.buttonSelect].cursel, "rectangle", this);
                    }
                    // Default drag and friction for every placed object. Some selections then
                    // override these through the tags below.
                    GameObjects[i].body.LinearDragCoefficient = 0.1f;
                    GameObjects[i].body.RotationalDragCoefficient = 1f;
                    GameObjects[i].Col.FrictionCoefficient = 0.4f;
                    // Selections 13 to 15 are tagged "spicks" and get friction 1. The
                    // non-short-circuit OR gives the same result as ||.
                    if (ButtonHandler.Buttons[0].cursel == 13 | ButtonHandler.Buttons[0].cursel == 14 | ButtonHandler.Buttons[0].cursel == 15)
                    {
                        GameObjects[i].Col.Tag = "spicks";
                        GameObjects[i].Col.FrictionCoefficient = 1f;
                    }
                    if (ButtonHandler.Buttons[0].cursel == 16 || ButtonHandler.Buttons[0].cursel==21 || ButtonHandler.Buttons[0].cursel==19)
                    {
                        GameObjects[i].Col.Tag = "mettlebox";
                    }
                    if (ButtonHandler.Buttons[0].cursel == 17 || ButtonHandler.Buttons[0].cursel==18)
                    {
                        GameObjects[i].Col.Tag = "woodbox";
                    }
                    // Mass is the rounded area over 150: a 30 by 50 object gives 1500 / 150 = 10,
                    // and any area of 75 or less rounds to 0. The inertia is m(w² + h²) / 12, so
                    // 10 * 3400 / 12 ≈ 2833.
                    GameObjects[i].body.Mass = (float)Math.Round(GameObjects[i].size.X * GameObjects[i].size.Y / 150f);
                    GameObjects[i].body.MomentOfInertia = ((GameObjects[i].body.Mass) * (GameObjects[i].size.X * GameObjects[i].size.X + GameObjects[i].size.Y * GameObjects[i].size.Y) / 12);
                    foundspace = true;
                    break;
                }
            }
            // Append path used when no hole below ObjectPointer is free. It repeats the setup
            // above at index ObjectPointer, then advances the pointer, and when MaxObjects is
            // reached nothing is added.
            if (!foundspace && ObjectPointer < MaxObjects)
            {
                if (ButtonHandler.Buttons[0].cursel == 8)
                {
                    GameObjects[ObjectPointer] = new GameObjectsClass(pos, 10, ButtonHandler.Rotation, isstatic, TexturePack.Textures[ButtonHandler.Buttons[ButtonHandler.buttonSelect].cursel], true, ButtonHandler.Buttons[ButtonHandler.buttonSelect].cursel, "circle", this);
                }
                else if (ButtonHandler.Buttons[0].cursel == 9)
                {
                    GameObjects[ObjectPointer] = new GameObjectsClass(pos, 10, ButtonHandler.Rotation, isstatic, TexturePack.Textures[ButtonHandler.Buttons[ButtonHandler.buttonSelect].cursel], true, ButtonHandler.Buttons[ButtonHandler.buttonSelect].cursel, "rectangle", this);
                    if (!isstatic)
                    {
                        JointFactory.Instance.CreateFixedRevoluteJoint(physicsSimulator, GameObjects[ObjectPointer].body, GameObjects[ObjectPointer].body.Position);
                    }
                }
                else if (ButtonHandler.Buttons[0].cursel == 10)
                {
                    GameObjects[ObjectPointer] = new GameObjectsClass(pos, 10, ButtonHandler.Rotation, isstatic, TexturePack.Textures[ButtonHandler.Buttons[ButtonHandler.buttonSelect].cursel], true, ButtonHandler.Buttons[ButtonHandler.buttonSelect].cursel, "vector", this);
                    if (!isstatic)
                    {
                        JointFactory.Instance.CreateFixedRevoluteJoint(physicsSimulator, GameObjects[ObjectPointer].body, GameObjects[ObjectPointer].body.Position - new Vector2(72, -36));
                    }

                }
                else if (ButtonHandler.Buttons[0].cursel == 11)
                {
                    GameObjects[ObjectPointer] = new GameObjectsClass(pos, 10, ButtonHandler.Rotation, isstatic, TexturePack.Textures[ButtonHandler.Buttons[ButtonHandler.buttonSelect].cursel], true, ButtonHandler.Buttons[ButtonHandler.buttonSelect].cursel, "vector", this);
                    if (!isstatic)
                    {
                        JointFactory.Instance.CreateFixedRevoluteJoint(physicsSimulator, GameObjects[ObjectPointer].body, GameObjects[ObjectPointer].body.Position);
                    }
                }
                else if (ButtonHandler.Buttons[0].cursel == 12)
                {
                    GameObjects[ObjectPointer] = new GameObjectsClass(pos, 10, ButtonHandler.Rotation, isstatic, TexturePack.Textures[ButtonHandler.Buttons[ButtonHandler.buttonSelect].cursel], true, ButtonHandler.Buttons[ButtonHandler.buttonSelect].cursel, "circle", this);
                }
                else if (ButtonHandler.Buttons[0].cursel == 14)
                {
                    GameObjects[ObjectPointer] = new GameObjectsClass(pos, 10, ButtonHandler.Rotation, isstatic, TexturePack.Textures[ButtonHandler.Buttons[ButtonHandler.buttonSelect].cursel], true, ButtonHandler.Buttons[ButtonHandler.buttonSelect].cursel, "rectangle", this);
                    if (!isstatic)
                    {
                        JointFactory.Instance.CreateFixedRevoluteJoint(physicsSimulator, GameObjects[ObjectPointer].body, GameObjects[ObjectPointer].body.Position);
                    }
                }

                else
                {
                    GameObjects[ObjectPointer] = new GameObjectsClass(pos, 10, ButtonHandler.Rotation, isstatic, TexturePack.Textures[ButtonHandler.Buttons[ButtonHandler.buttonSelect].cursel], true, ButtonHandler.Buttons[ButtonHandler.buttonSelect].cursel, "rectangle", this);
                }
                GameObjects[ObjectPointer].body.LinearDragCoefficient = 0.1f;
                GameObjects[ObjectPointer].body.RotationalDragCoefficient = 1f;
                GameObjects[ObjectPointer].Col.FrictionCoefficient = 0.4f;
                if (ButtonHandler.Buttons[0].cursel == 13 | ButtonHandler.Buttons[0].cursel == 14 | ButtonHandler.Buttons[0].cursel == 15)
                {
                    GameObjects[ObjectPointer].Col.Tag = "spicks";
                    GameObjects[ObjectPointer].Col.FrictionCoefficient = 1f;
                }
                if (ButtonHandler.Buttons[0].cursel == 16 || ButtonHandler.Buttons[0].cursel==21 || ButtonHandler.Buttons[0].cursel==19)
                {
                    GameObjects[ObjectPointer].Col.Tag = "mettlebox";
                }
                if (ButtonHandler.Buttons[0].cursel == 17 || ButtonHandler.Buttons[0].cursel==18)
                {
                    GameObjects[ObjectPointer].Col.Tag = "woodbox";
                }
                GameObjects[ObjectPointer].body.Mass = (float)Math.Round(GameObjects[ObjectPointer].size.X * GameObjects[ObjectPointer].size.Y / 150f);
                GameObjects[ObjectPointer].body.MomentOfInertia = ((GameObjects[ObjectPointer].body.Mass) * (GameObjects[ObjectPointer].size.X*GameObjects[ObjectPointer].size.X + GameObjects[ObjectPointer].size.Y*GameObjects[ObjectPointer].size.Y)/12);
                ObjectPointer++;
            }
        }

        /// <summary>
        /// This adds a new rolling stone to the level
        /// </summary>
        public void AddRollingStone()
        {
            // Same slot rule as AddLight: the first null slot below rollingstonepointer, otherwise
            // append while under MaxRollingStones.
            bool foundspace = false;
            for (int x = 0; x < rollingstonepointer; x++)
            {
                if (GameRollingStones[x] == null)
                {
                    GameRollingStones[x] = new RollingStoneClass(this, gameMouse.RealGamePos);
                    foundspace = true;
                    break;
                }
            }
            if (!foundspace && rollingstonepointer < MaxRollingStones)
            {
                GameRollingStones[rollingstonepointer] = new RollingStoneClass(this, gameMouse.RealGamePos);
                rollingstonepointer++;
            }
        }
        /// <summary>
        /// Adds an EnimyPlayerClass at the mouse's game position with the same slot rule, limited
        /// by MaxSolders.
        /// </summary>
        public void AddSolder()
        {
            bool foundspace = false;
            for (int x = 0; x < SolderPointer; x++)
            {
                if (GameSolders[x] == null)
                {
                    GameSolders[x] = new EnimyPlayerClass(this, gameMouse.RealGamePos);
                    foundspace = true;
                    break;
                }
            }
            if (!foundspace && SolderPointer < MaxSolders)
            {
                GameSolders[SolderPointer] = new EnimyPlayerClass(this, gameMouse.RealGamePos);
                SolderPointer++;
            }
        }
        #endregion
    }
}
