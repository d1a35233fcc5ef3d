/*
 * Loads and saves game levels as XML through an XmlSerializer for Datuma, rebuilding the level
 * entity arrays held on the shared Game1 instance. Load and Save do no file work: they only raise
 * a request flag and store a path on the parent, and LoadLevel and SaveLevel clear those same
 * flags before doing the work. LoadLevel picks the file from a storage container or the title
 * location and falls back to the blank level. It then empties the physics simulator and rebuilds
 * tokens, lights, regions, objects, gravity fields, switches, teleporters, backdrops, turrets,
 * rolling stones and GameSolders in that order, raising PercentCompleate toward 100. Last, it
 * marks tokens already recorded as collected in the menu's per-map data.
 */
using System;
using System.Xml.Serialization ;
using The_Gravity_Effect_2_The_Rise_Of_The ;
using Microsoft.Xna.Framework.Storage ;
using Microsoft.Xna.Framework ;
using System.IO;
namespace Level_Saving_And_Loading
{
    [Serializable]
    public class LevelData
    {
        /// <summary>
        /// Level file used, under the title location, whenever the requested file does not exist;
        /// its backslashes are turned into forward slashes before the path is built.
        /// </summary>
        public string Default_File_Loc = "";
        /// <summary>
        /// Loading progress from 0 to 100, raised in steps by LoadLevel as each entity group is
        /// rebuilt and reset to 0 at the start of every LoadLevel call.
        /// </summary>
        public float PercentCompleate = 0;
          /// <summary>
          /// Holds the Datuma last read by LoadLevel or last built from the running game by
          /// SaveLevel.
          /// </summary>
          public Datuma Level;
        public Game1 parent;
        bool viewmode = false;
        /// <summary>
        /// Set by Load and read by LoadLevel to choose between the device's "Levels" container and
        /// the title location, so Load must run before LoadLevel for that choice to take effect.
        /// </summary>
        bool loadFromDevice = false;
        public LevelData(Game1 TheParent, string BlankLevelLoc)
        {

            parent = TheParent;
            Default_File_Loc = BlankLevelLoc;
        }
        /// <summary>
        /// Raises the parent's load-map request flag and records the path and both mode flags;
        /// LoadLevel clears the same flag. The path goes into _Thread_Physics_SavePath, the same
        /// field that Save writes to.
        /// </summary>
        public void Load(string file, bool loadfromstoragedevice, bool ViewMode)
        {
            parent._Thread_Physics_LoadMapRequest = true;
            viewmode = ViewMode;
            loadFromDevice = loadfromstoragedevice;
            parent._Thread_Physics_SavePath = file;
        }
        /// <summary>
        /// Clears the load request and resets progress before anything else, so a finished value of
        /// 100 from an earlier load is not reported again. A null file stops right after the null
        /// path is recorded on parent. A null device sends the read to the title location.
        /// </summary>
        public void LoadLevel(string file, StorageDevice device)
        {
            parent._Thread_Physics_LoadMapRequest = false;
            PercentCompleate = 0;
            
            parent._currentfilepath = file;
            if (file != null)
            {

                string filePath;
                StorageContainer container = null;
                
                if (device != null && loadFromDevice == true)
                {
                    // The container is opened only when loading from the device, and it is
                    // disposed after reading under the same condition.
                    container = device.OpenContainer("Levels");
                }
                // When loadFromDevice is true but device is null, there is no container and the file is looked
                // for under the title location.
                if (loadFromDevice == true && container != null)
                {
                    filePath = Path.Combine(container.Path, file);
                }
                else
                {
                    // Title-location paths have their backslashes replaced by forward slashes
                    // before being combined.
                    filePath = Path.Combine(StorageContainer.TitleLocation, file.Replace('\\', '/'));
                }
                // The simulator is emptied and given a fresh InactivityController, with a
                // MaxIdleTime of 1000, before any entity is built, so bodies from the previous
                // level do not stay beside the new ones.
                parent.physicsSimulator.Clear();
                parent.InactivControler = new FarseerGames.FarseerPhysics.Controllers.InactivityController(parent.physicsSimulator);
                parent.InactivControler.MaxIdleTime = 1000f;
                parent.InactivControler.Enabled = true;
                // A missing requested file falls back to the blank level. If that file is missing
                // too, File.Open throws, and no entity array below is touched.
                if (!File.Exists(filePath))
                {
                    filePath = Path.Combine(StorageContainer.TitleLocation, Default_File_Loc.Replace('\\', '/'));
                }
                // storageloc is set to the title location even when the level was read from a
                // device container.
                parent.storageloc = StorageContainer.TitleLocation;

                using (FileStream fileStream = File.Open(filePath, FileMode.Open, FileAccess.Read))
                {
                    try
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(Datuma));
                       
                        Level = new Datuma();
                        // Deserialization replaces the empty Datuma created on the line above.
                        Level= (Datuma)serializer.Deserialize(fileStream); 
                        parent.Player1StartLoc = Level.StartLocPlayerOne;
                        parent.Player1.Reset(Level.StartLocPlayerOne);
                        // Player1 is reset to the stored start even when it is Vector2.Zero, but a
                        // zero start leaves HaveStartLocPlayer1 as it was.
                        if (Level.StartLocPlayerOne != Vector2.Zero)
                            parent.HaveStartLocPlayer1 = true;
                        parent.camera.CamaraBoundryLeft = Level.Camera_Min.X;
                        parent.camera.CamaraBoundryUp = Level.Camera_Min.Y;
                        parent.camera.CamaraBoundryRight = Level.Camera_Max.X;
                        parent.camera.CamaraBoundryDown = Level.Camera_Max.Y;
                        parent.Day_System = Level.Day_System;
                        // Each count read from the file becomes a parent pointer, and the matching
                        // loop below runs up to it.
                        parent.BackdropPointer = Level.NumberOfBackdrops;
                        parent.TeleporterPointer = Level.NumberOfTeleporters;
                        parent.TurretPointer = Level.NumberOfTurrets;
                        parent.SwitchPointer = Level.NumberOfSwtichs;
                        parent.RegionPointer = Level.NumberOfRegions;
                        parent.gravityfieldpointer = Level.NumberOfGravityFields;
                        parent.rollingstonepointer = Level.NumberOfRollingStones;
                        parent.SolderPointer = Level.NumberOfSolders;
                        parent.LightPointer = Level.NumberOfLights;
                        parent.tokenpointer = Level.NumberOfTokens;
                        for (int i = 0; i < parent.tokenpointer; i++)
                        {
                            // A token slot is empty when either coordinate is negative infinity,
                            // and such a slot is set to null.
                            if (Level.Token_Pos[i].X != float.NegativeInfinity && Level.Token_Pos[i].Y != float.NegativeInfinity)
                            {
                                parent.GameTokens[i] = new TokenClass(Level.Token_Pos[i], parent);
                                // Files without Token_Id give each token its slot index as its Id;
                                // for example, slot 3 gets Id 3.
                                if (Level.Token_Id != null)
                                {
                                    parent.GameTokens[i].Id = Level.Token_Id[i];
                                }
                                else
                                {
                                    parent.GameTokens[i].Id = (byte)i;
                                }
                            }
                            else
                            {
                                parent.GameTokens[i] = null;
                            }
                        }
                        for (int i = 0; i < Level.NumberOfLights; i++)
                        {
                            // A brightness of 0 or below marks an empty light slot.
                            if (Level.lightBrightness[i] > 0)
                            {
                                parent.GameLights[i] = new LightClass(parent , Level.light_Pos[i], Level.lightBrightness[i]);
                                parent.GameLights[i].IsPointLight = Level.light_IsPointLight[i];
                            }
                            else
                            {
                                parent.GameLights[i] = null;
                            }
                        }
                        // Progress reaches 10 after tokens and lights. The region loop then
                        // reports i / RegionPointer * 30, so i = 2 of 4 gives 15.
                        PercentCompleate = 10;
                        for (int i = 0; i < parent.RegionPointer; i++)
                        {
                            if (Level.regionpos[i] != Rectangle.Empty && Level.regionpos[i] != Rectangle.Empty && i < parent.RegionPointer)
                            {
                                // The region is placed at the stored rectangle's corner shifted by
                                // 50 on both axes. Its size comes from region_height and
                                // region_width, or is 100 by 100 when the file has neither.
                                parent.GameRegions[i] = new RegionClass(Level.thetype[i], new Vector2(Level.regionpos[i].X + 50, Level.regionpos[i].Y + 50),parent );
                                parent.GameRegions[i].idnumber = Level.idnumber[i];
                                if (Level.region_height != null)
                                {
                                    parent.GameRegions[i].Rect.Height = Level.region_height[i];
                                    parent.GameRegions[i].Rect.Width = Level.region_width[i];
                                }
                                else
                                {
                                    parent.GameRegions[i].Rect.Height = 100 ;
                                    
                                    parent.GameRegions[i].Rect.Width = 100;
                                }
                                PercentCompleate =  ((float)i / (float)parent.RegionPointer) * 30f;
                            }
                            else
                            {
                                parent.GameRegions[i] = null;
                            }
                        }
                        PercentCompleate = 30f;
                        PercentCompleate = 30f;
                        // Every slot used by the previous level, up to the old ObjectPointer, is
                        // cleared before the pointer takes the new count, so a smaller level
                        // leaves no old objects above its own count.
                        for (int i = 0; i < parent.ObjectPointer; i++)
                        {
                            parent.GameObjects[i] = null;
                           
                        }
                        parent.ObjectPointer = Level.NumberOfObjects;
                        for (int i = 0; i < Level.NumberOfObjects; i++)
                        {
                            
                            // An entry without point data leaves its slot null, but ObjectPointer
                            // still counts it.
                            if ( Level.obj_Points[i].pointdata != null)
                            {
                                // The button handler's selection, current image and rotation are
                                // set to this object's values before the object is constructed;
                                // buttonSelect goes back to -1 at the end of LoadLevel.
                                parent.ButtonHandler.buttonSelect = 0;
                                parent.ButtonHandler.Buttons[0].cursel = Level.imgid[i];
                                parent.ButtonHandler.Rotation = 0;
                                // A stored mass equal to 9.999999E+06 becomes positive infinity,
                                // and infinite mass marks the object as a moving platform.
                                if (Level.mass[i] == 9.999999E+06f)
                                {
                                    Level.mass[i] = float.PositiveInfinity; 
                                }
                                parent.GameObjects[i] = new GameObjectsClass(Level.obj_Points[i].pointdata, Level.obj_Points_Pointer[i], Level.mass[i], (byte)Level.imgid[i] , parent );
                            
                               if (Level.mass[i] == float.PositiveInfinity)
                                   parent.GameObjects[i]._Is_Moving_Platform = true;
                                int pointer = 0;
                                // ImgTiles is read as 48 bytes in order ix then j, so Tiles[ix, j]
                                // takes index ix * 6 + j; for example, Tiles[2, 4] takes
                                // ImgTiles[16]. An array shorter than 48 throws.
                                for (int ix = 0; ix < 8; ix++)
                                {
                                    for (int j = 0; j < 6; j++)
                                    {
                                        parent.GameObjects[i].Tiles[ix, j] = Level.obj_Points[i].ImgTiles[pointer];
                                        pointer++;
                                    }
                                }
                                // Files without ImgLayer give the object a layer of all zeros.
                                if (Level.obj_Points[i].ImgLayer != null)
                                {
                                    pointer = 0;
                                    for (int ix = 0; ix < 8; ix++)
                                    {
                                        for (int j = 0; j < 6; j++)
                                        {
                                            parent.GameObjects[i].Tiles_Layer[ix, j] = Level.obj_Points[i].ImgLayer[pointer];
                                            pointer++;
                                        }
                                    }
                                }
                                else
                                {
                                    for (int ix = 0; ix < 8; ix++)
                                    {
                                        for (int j = 0; j < 6; j++)
                                        {
                                            parent.GameObjects[i].Tiles_Layer[ix, j] = 0;
                                           
                                        }
                                    }
                                }
                              
                                // Body state from the file is applied after construction. For
                                // moving platforms, IsStatic is overridden further down.
                                parent.GameObjects[i].body.Rotation = Level.rotation[i];
                                    parent.GameObjects[i].body.LinearVelocity = Level.vel[i];
                                    parent.GameObjects[i].body.Position = Level.objectpos[i];
                                    parent.GameObjects[i].body.IsStatic = Level.Static[i];
                                if (Level.mass[i] == 0)
                                {
                                    Level.mass[i] = 10;
                                }
                                    
                                    // friction, obj_Enabled, obj_OneWay and obj_Hurt may each be
                                    // absent. Without them, the friction stays as GameObjectsClass
                                    // set it, and the body is enabled, not one-way and not
                                    // hurting.
                                    if (Level.friction != null)
                                    {
                                        parent.GameObjects[i].Col.FrictionCoefficient = Level.friction[i];
                                    }
                                    if (Level.obj_Enabled == null)
                                        parent.GameObjects[i].body.Enabled = true;
                                    else
                                        parent.GameObjects[i].body.Enabled = Level.obj_Enabled[i];
                                    if (Level.obj_OneWay == null)
                                        parent.GameObjects[i].IsOneWay = false;
                                    else
                                        parent.GameObjects[i].IsOneWay = Level.obj_OneWay[i];
                                    if (Level.obj_Hurt == null)
                                        parent.GameObjects[i].Hurt = false;
                                    else
                                        parent.GameObjects[i].Hurt = Level.obj_Hurt[i];
                                    
                                
                                // Object progress covers 30 to 40; for example, i = 50 of 100
                                // gives 35.
                                PercentCompleate = (((float)i / (float)Level.NumberOfObjects) * 10f) + 30f;
                                if (parent.GameObjects[i].Hurt)
                                {
                                    parent.GameObjects[i].Col.Tag = "hurt";
                                }
                                
                                // Moving platforms ignore gravity and are forced non-static, which
                                // overrides the Static value applied above. Their two end
                                // positions come from obj_startpoint and obj_endpoint, or are zero
                                // when the file has none.
                                if (Level.mass[i] == float.PositiveInfinity)
                                {
                                    parent.GameObjects[i]._Is_Moving_Platform = true;
                                    parent.GameObjects[i].body.IgnoreGravity = true;
                                    parent.GameObjects[i].body.IsStatic = false;
                               

                                if (Level.obj_startpoint != null)
                                {
                                    parent.GameObjects[i]._Moving_Pos_One = Level.obj_startpoint[i];
                                    parent.GameObjects[i]._Moving_Pos_Two = Level.obj_endpoint[i];
                                }
                                else
                                {
                                    parent.GameObjects[i]._Moving_Pos_One = Vector2.Zero;
                                    parent.GameObjects[i]._Moving_Pos_Two = Vector2.Zero;
                                }
                            }
                            else
                            {
                                // Objects of finite mass get zero for both moving positions.
                                parent.GameObjects[i]._Moving_Pos_One = Vector2.Zero;
                                parent.GameObjects[i]._Moving_Pos_Two = Vector2.Zero;
                            }
                            }
                        }


                        // Gravity fields, switches, teleporters, backdrops, turrets and rolling
                        // stones share one pattern. If the marker array is shorter than the count,
                        // every slot is null. Otherwise a slot is null when its marker holds the
                        // empty value: strength -1, link -2, link -3, layer -1, fire rate -1, or
                        // position (-9993, -9993).
                        PercentCompleate = 40f;
                        for (int i = 0; i < parent.gravityfieldpointer; i++)
                        {
                            // For example, a gravityfieldpointer of 5 with a strenth array of
                            // length 3 leaves all five fields null.
                            if ((Level.strenth.Length >= parent.gravityfieldpointer) && Level.strenth[i] != -1 && i < parent.gravityfieldpointer)
                            {
                                parent.GameGravityFields[i] = new GravityFieldClass(Level.gravpos[i], Level.gravity[i], Level.on[i]);
                                parent.GameGravityFields[i].RectField = Level.recttype[i];
                                parent.GameGravityFields[i].Strength = Level.strenth[i];
                                // rotatecam is optional; without it, RotateCam keeps the value
                                // GravityFieldClass gives it.
                                if (Level.rotatecam != null)
                                {
                                    parent.GameGravityFields[i].RotateCam = Level.rotatecam[i];
                                }
                                PercentCompleate = (((float)i / (float)parent.gravityfieldpointer) * 10f) + 40f;
                            }
                            else
                            {
                                parent.GameGravityFields[i] = null;
                            }

                        }
                        PercentCompleate = 50;
                        for (int i = 0; i < parent.SwitchPointer; i++)
                        {
                            if ((Level.gravlinkto.Length >= parent.SwitchPointer) && Level.gravlinkto[i] != (-2) && i < parent.SwitchPointer)
                            {
                                // The switch keeps the id of the gravity field it links to.
                                // StayOn, Pan, timer, Activated and LastState are each applied
                                // only when the file holds them.
                                parent.GameSwitchs[i] = new SwitchesClass(parent,Level.switchpos[i], Level.switchrotation[i]);
                                parent.GameSwitchs[i].gravityfieldid = Level.gravlinkto[i];
                                if (Level.switchstayon != null)
                                    parent.GameSwitchs[i].StayOn = Level.switchstayon[i];
                                if (Level.pan != null)
                                    parent.GameSwitchs[i].Pan = Level.pan[i];
                                if (Level.switchtimer != null)
                                    parent.GameSwitchs[i].timer = Level.switchtimer[i];
                                if (Level.Activated != null)
                                    parent.GameSwitchs[i].Activated = Level.Activated[i];
                                if (Level.LastState != null)
                                    parent.GameSwitchs[i].LastState = Level.LastState[i];
                                PercentCompleate = (((float)i / (float)parent.SwitchPointer) * 10f) + 50f;
                            }
                            else
                            {
                                parent.GameSwitchs[i] = null;
                            }
                        }
                     
                        PercentCompleate = 60;
                        for (int i = 0; i < parent.TeleporterPointer; i++)
                        {
                            if ((Level.linkto.Length >= parent.TeleporterPointer) && Level.linkto[i] != (-3) && i < parent.TeleporterPointer)
                            {
                                // The teleporter keeps the stored link value in LinkToTeliporter;
                                // progress covers 60 to 70.
                                parent.GameTeleporters[i] = new TeliporterClass(Level.teleporterspos[i], parent);
                                parent.GameTeleporters[i].LinkToTeliporter = Level.linkto[i];
                                PercentCompleate = (((float)i / (float) parent.TeleporterPointer) * 10f) + 60f ;
                               
                            }
                            else
                            {
                                parent.GameTeleporters[i] = null;
                            }

                        }
                        PercentCompleate = 70;
                        for (int i = 0; i < parent.BackdropPointer; i++)
                        {
                            if ((Level.layer.Length >= parent.BackdropPointer) && (Level.layer[i] != -1) && i < parent.BackdropPointer)
                            {
                            
                                    parent.GameBackDrops[i] = new backdropclass(Level.layer[i], Level.backdroppos[i], Level.backdropimgid[i]);
                                // The backdrop axis locks are optional and are left as constructed
                                // when absent.
                                if(Level.LockTheXAxis != null)
                                parent.GameBackDrops[i].LockXAxis = Level.LockTheXAxis[i];
                                    
                                if(Level.LockTheYAxis != null)
                                    parent.GameBackDrops[i].LockYAxis = Level.LockTheYAxis[i];
                                    
                                PercentCompleate = (((float)i / (float)parent.BackdropPointer) * 10f) + 70;
                                
                            
                            }
                            else
                            {
                                parent.GameBackDrops[i] = null;
                            }
                        }
                        
                        PercentCompleate = 80;
                        for (int i = 0; i < parent.TurretPointer; i++)
                        {
                            if ((Level.firerate.Length >= parent.TurretPointer) && (Level.firerate[i] != (-1) && i < parent.TurretPointer))
                            {
                                // Each present turret takes its fire rate and target area from the
                                // file; progress covers 80 to 90.
                                parent.GameTurrets[i] = new Turretclass(parent,Level.turretpos[i] );
                                parent.GameTurrets[i].FireRate = Level.firerate[i];
                                parent.GameTurrets[i].TargetArea = Level.targetarea[i];
                                PercentCompleate = (((float)i / (float)parent.TurretPointer) * 10f) + 80;
                            }
                            else
                                parent.GameTurrets[i] = null;
                        }
                        PercentCompleate = 90;
                        for (int i = 0; i < parent.rollingstonepointer; i++)
                        {
                            if ((Level.RollingStonesPos.Length >= parent.rollingstonepointer) && (Level.RollingStonesPos[i] != new Vector2(-9993, -9993)) && i < parent.rollingstonepointer)
                            {
                                // Each rolling stone gets its stored velocity and rotation;
                                // progress covers 90 to 95.
                                parent.GameRollingStones[i] = new RollingStoneClass(parent , Level.RollingStonesPos[i]);
                                parent.GameRollingStones[i].body.LinearVelocity = Level.RollingStonesVel[i];
                                parent.GameRollingStones[i].body.Rotation  = Level.RollingStonesRotation [i];


                                PercentCompleate = (((float)i / (float)parent.rollingstonepointer) * 5f) + 90;
                            }
                            else
                            {
                                parent.GameRollingStones[i] = null;
                            }
                        }
                        // Unlike the loops above, there is no length check here, so solderpos must
                        // hold at least SolderPointer entries; progress covers 95 to 100.
                        for (int i = 0; i < parent.SolderPointer; i++)
                        {
                            if ((Level.solderpos[i] != new Vector2(-9993, -9993)) && i < parent.SolderPointer)
                            {
                                parent.GameSolders[i] = new EnimyPlayerClass(parent , Level.solderpos[i]);
                                PercentCompleate = (((float)i / (float)parent.SolderPointer) * 5f) + 95;
                            }
                            else
                            {
                                parent.GameSolders[i] = null;
                            }
                        }
                        PercentCompleate = 100f;
                        
                        // Marks tokens collected. For each of the four difficulty stages equal to
                        // the menu's DifStages, a non-null token becomes Collected when
                        // TokensCollected for the current option is true at the index matching its
                        // Id, so only Ids 0 to 9 can match. For example, Id 3 is collected when
                        // TokensCollected[option, 3] is true.
                        for (int i = 0; i < 4; i++)
                        {
                            if (parent.Menus.DifStages == parent.Menus.difficutlystages[i])
                            {
                                for (int j = 0; j < parent.tokenpointer; j++)
                                {
                                    if (parent.GameTokens[j] != null)
                                    {
                                        for (int k = 0; k < 10; k++)
                                        {
                                            if (parent.Menus.Maps[i].TokensCollected[parent.Menus.Menus.Current_Option, k] == true)
                                            {
                                                if (k == parent.GameTokens[j].Id)
                                                {
                                                    parent.GameTokens[j].Collected = true;

                                                }
                                            }
                                        }


                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Close in finally runs in addition to the disposal at the end of the
                        // using block.
                        fileStream.Close();
                    }
                }
                // Same condition as the opening above, so the container is disposed only when it
                // was opened.
                if (device != null && loadFromDevice == true)
                {
                    container.Dispose();
                }
                parent.ButtonHandler.buttonSelect = -1;
            }
        }
        /// <summary>
        /// Like Load, this only records the path and raises the save request flag; SaveLevel clears
        /// that flag.
        /// </summary>
        public void Save(string file)
        {
            parent._Thread_Physics_SavePath = file;
            parent._Thread_Physics_SaveMapRequest = true;

        }
        /// <summary>
        /// Clears the save request and opens the device's "Levels" container, which the using
        /// declaration disposes when the method ends; device must not be null. The file is written
        /// only when more than 204800 bytes are free. Otherwise an error message is shown and
        /// nothing is written.
        /// </summary>
        public void SaveLevel(string file , StorageDevice device)
        {
            parent._Thread_Physics_SaveMapRequest  = false;
            using StorageContainer container = device.OpenContainer("Levels");
            string filepath = Path.Combine(container.Path, file);
            if (container.StorageDevice.FreeSpace > 204800)
            {
                // FileMode.Create replaces any existing file of the same name.
                using (FileStream filestream = File.Open(filepath, FileMode.Create))
                {
                    try
                    {
                        // A Datuma built from parent captures the current level state, and it is
                        // also kept in Level.
                        Level = new Datuma(this.parent);
                        XmlSerializer serializer = new XmlSerializer(typeof(Datuma));
                        serializer.Serialize(filestream, Level);


                    }
                    finally
                    {
                        filestream.Close();
                    }
                }


            }
           
            else
            {
                parent.MessageBoxHander.NewMsg("Error", "There is not enough free space", "to save the file");
            }
        }
    }
}
