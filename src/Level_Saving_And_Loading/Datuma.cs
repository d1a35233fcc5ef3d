/*
 * Takes a snapshot of a running level from a Game1 instance and stores it as flat, serializable
 * fields. The constructor copies the player start, camera bounds and day setting, then walks each
 * entity collection of the parent from slot 0 up to that collection's pointer count. Each entity
 * kind gets a group of parallel arrays of that length, all indexed by the same slot number. An
 * empty (null) slot keeps its index and is marked by a sentinel value in one field of its group,
 * so a reader must test that field before using the rest of the slot.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using The_Gravity_Effect_2_The_Rise_Of_The;
namespace Level_Saving_And_Loading
{
    [Serializable]
    /// <summary>
    /// The structure is basically the game's level, you fill it with the level's information, then 
    /// somehow serialize it into an xml file, in that way the level is saved, taking up little space on the hard drive!
    /// </summary>
    public struct Datuma
    {

        public Vector2 StartLocPlayerOne;
        public Point Camera_Min;
        public Point Camera_Max;
        public byte Day_System; //Determines the Day time of the map
        /// <summary>
        /// Each Number field is copied from the parent's pointer for that collection and sets the
        /// length of its group's arrays. Null slots below the pointer are still stored, so these
        /// are slot counts, not counts of live entities.
        /// </summary>
        public int NumberOfObjects; //how many objects total
        public int NumberOfGravityFields; //how many gravity field spots total
        public int NumberOfSwtichs; //how many switchs
        public int NumberOfTeleporters;
        public int NumberOfRegions;
        public int NumberOfBackdrops;
        public int NumberOfTurrets;
        public int NumberOfRollingStones;
        public int NumberOfSolders;
        public int NumberOfLights;
        public int NumberOfTokens;

        /// <summary>
        /// Indexed by token slot. An empty slot has position (-Infinity, -Infinity) and its Id left
        /// at 0.
        /// </summary>
        public Vector2[] Token_Pos;
        public byte[] Token_Id;

        /// <summary>
        /// Indexed by light slot. An empty slot has brightness -1, with IsPointLight false and
        /// position zero.
        /// </summary>
        public Boolean[] light_IsPointLight;
        public Vector2[] light_Pos;
        public float[] lightBrightness;

        /// <summary>
        /// Indexed by rolling stone slot. An empty slot has position (-9993, -9993) and zero
        /// rotation and velocity.
        /// </summary>
        public float[] RollingStonesRotation; //rolling stone rotations
        public Vector2[] RollingStonesPos; //rolling stone positions
        public Vector2[] RollingStonesVel; //rolling stone velocities

        /// <summary>
        /// firerate, targetarea and turretpos share the turret slot index; a firerate of -1 marks
        /// an empty slot.
        /// </summary>
        public float[] firerate;
        public int[] targetarea;
        public Vector2[] turretpos; //the turret gun's positions

        /// <summary>
        /// The six backdrop arrays share a slot index; a layer of -1 marks an empty slot.
        /// backdroprotation is written as 0 for every slot.
        /// </summary>
        public float[] layer;
        public Vector2[] backdroppos;
        public int[] backdropimgid;
        public float[] backdroprotation;
        public Boolean[] LockTheXAxis;
        public Boolean[] LockTheYAxis;

        /// <summary>
        /// Indexed by teleporter slot. linkto holds the teleporter's LinkToTeliporter value, or -3
        /// for an empty slot.
        /// </summary>
        public Rectangle[] teleporterspos;
        public int[] linkto;

        /// <summary>
        /// The eight switch arrays share a slot index; gravlinkto holds the switch's
        /// gravityfieldid, or -2 for an empty slot.
        /// </summary>
        public Vector2[] switchpos;
        public int[] gravlinkto;
        public float[] switchrotation;
        public Boolean[] switchstayon;
        public Boolean[] pan;
        public float[] switchtimer;
        public Boolean[] Activated;
        public Boolean[] LastState;

        /// <summary>
        /// The six gravity field arrays share a slot index; a strenth of -1 marks an empty slot.
        /// </summary>
        public Rectangle[] gravpos;
        public Vector2[] gravity;
        public Boolean[] recttype;
        public Boolean[] on;
        public float[] strenth;
        public Boolean[] rotatecam;

        /// <summary>
        /// The object arrays share a slot index; a position of (-999999, -999999) marks an empty
        /// slot, and there type and obj_Points stay null.
        /// </summary>
        public Vector2[] objectpos; //object's positions
        public float[] rotation; //object's rotations
        public Vector2[] vel; //object's velocities
        public Boolean[] Static;
        public float[] mass;
        public int[] imgid;
        public string[] type;
        public float[] friction;

        /// <summary>
        /// obj_Points[i] packs the object's outline vertices together with its Tiles and
        /// Tiles_Layer data. obj_Points_Pointer[i] repeats that vertex count.
        /// </summary>
        public pointd[] obj_Points;
        public int[] obj_Points_Pointer;
        public Boolean[] obj_Enabled;
        public Boolean[] obj_OneWay;
        public Boolean[] obj_Hurt;
        public Vector2[] obj_startpoint;
        public Vector2[] obj_endpoint;

        /// <summary>
        /// Indexed by region slot; Rectangle.Empty marks an empty slot. region_width and
        /// region_height repeat the rectangle's own Width and Height.
        /// </summary>
        public Rectangle[] regionpos;
        public byte[] thetype;
        public byte[] idnumber;
        public int[] region_width;
        public int[] region_height;

        /// <summary>
        /// Indexed by solder slot. An empty slot has position (-9993, -9993).
        /// </summary>
        public Vector2[] solderpos;



        /// <summary>
        /// The constructor always writes 1.
        /// </summary>
        public float FileVersion; //the file version, this is used to determine whether the file loaded is compatible with the system

        /// <summary>
        /// this constructor takes all the level's current information and fills the structure with it to be saved.
        /// </summary>
        /// <param name="parent">Takes in a game class where all the level information is located</param>
        public Datuma(Game1 parent) //The constructor, all the information is extracted from the parent game class. Generically all the level information is extracted into this class
        {
            // Every field of the struct is assigned below, either directly or as an array element
            // default.
            StartLocPlayerOne = parent.Player1StartLoc;

            // The minimum corner comes from the left and up camera boundaries and the maximum
            // corner from the right and down ones. For example, bounds Left 0, Up -200, Right
            // 3000, Down 800 give Camera_Min (0, -200) and Camera_Max (3000, 800).
            Camera_Min = new Point();
            Camera_Min.X = parent.camera.CamaraBoundryLeft;
            Camera_Min.Y = parent.camera.CamaraBoundryUp;

            Camera_Max = new Point();
            Camera_Max.X = parent.camera.CamaraBoundryRight;
            Camera_Max.Y = parent.camera.CamaraBoundryDown;

            Day_System = parent.Day_System;


            FileVersion = 1;
            // The loops below index the parent's collections from 0 up to these counts, so each
            // parent array must be at least as long as its pointer.
            NumberOfObjects = parent.ObjectPointer;
            NumberOfGravityFields = parent.gravityfieldpointer;
            NumberOfSwtichs = parent.SwitchPointer;
            NumberOfRegions = parent.RegionPointer;
            NumberOfTeleporters = parent.TeleporterPointer;
            NumberOfBackdrops = parent.BackdropPointer;
            NumberOfTurrets = parent.TurretPointer;
            NumberOfRollingStones = parent.rollingstonepointer;
            NumberOfSolders = parent.SolderPointer;
            NumberOfLights = parent.LightPointer;
            NumberOfTokens = parent.tokenpointer;


            Token_Pos = new Vector2[NumberOfTokens];
            Token_Id = new byte[NumberOfTokens];

            // A null token slot gets only the position sentinel; its Id keeps the array default 0.
            for (int p = 0; p < NumberOfTokens; p++)
            {
                if (parent.GameTokens[p] != null)
                {
                    Token_Pos[p] = parent.GameTokens[p].body.Position;
                    Token_Id[p] = parent.GameTokens[p].Id;
                }
                else
                {
                    Token_Pos[p] = new Vector2(float.NegativeInfinity, float.NegativeInfinity);
                }
            }

            regionpos = new Rectangle[NumberOfRegions];
            thetype = new byte[NumberOfRegions];
            idnumber = new byte[NumberOfRegions];
            region_width = new int[NumberOfRegions];
            region_height = new int[NumberOfRegions];

            // A null region slot stays at the array defaults except for the empty rectangle set
            // below.
            for (int p = 0; p < NumberOfRegions; p++)
            {
                if (parent.GameRegions[p] != null)
                {
                    regionpos[p] = parent.GameRegions[p].Rect;
                    thetype[p] = parent.GameRegions[p].Type;
                    idnumber[p] = parent.GameRegions[p].idnumber;
                    region_width[p] = parent.GameRegions[p].Rect.Width;
                    region_height[p] = parent.GameRegions[p].Rect.Height;
                }
                else
                {

                    regionpos[p] = Rectangle.Empty; //a null region has an empty rectangle
                }

            }


            light_IsPointLight = new bool[NumberOfLights];
            light_Pos = new Vector2[NumberOfLights];
            lightBrightness = new float[NumberOfLights];

            // A null light slot is marked only through its brightness.
            for (int p = 0; p < NumberOfLights; p++)
            {
                if (parent.GameLights[p] != null)
                {
                    light_IsPointLight[p] = parent.GameLights[p].IsPointLight;
                    light_Pos[p] = parent.GameLights[p].Pos;
                    lightBrightness[p] = parent.GameLights[p].Brightness;
                }
                else
                {

                    lightBrightness[p] = -1; //a null light has -1 brightness
                }

            }



            objectpos = new Vector2[NumberOfObjects];
            rotation = new float[NumberOfObjects];
            vel = new Vector2[NumberOfObjects];
            Static = new bool[NumberOfObjects];
            imgid = new int[NumberOfObjects];
            mass = new float[NumberOfObjects];
            type = new string[NumberOfObjects];
            friction = new float[NumberOfObjects];
            obj_Points_Pointer = new int[NumberOfObjects];
            obj_Points = new pointd[NumberOfObjects];
            obj_Enabled = new bool[NumberOfObjects];
            obj_OneWay = new bool[NumberOfObjects];
            obj_Hurt = new bool[NumberOfObjects];
            obj_startpoint = new Vector2[NumberOfObjects];
            obj_endpoint = new Vector2[NumberOfObjects];

            // Copies the body state, flags, material and shape of each live object.
            for (int gw = 0; gw < NumberOfObjects; gw++)
            {
                if (parent.GameObjects[gw] != null)
                {
                    obj_Hurt[gw] = parent.GameObjects[gw].Hurt;
                    obj_OneWay[gw] = parent.GameObjects[gw].IsOneWay;
                    obj_Enabled[gw] = parent.GameObjects[gw].body.Enabled;
                    objectpos[gw] = parent.GameObjects[gw].body.Position;
                    rotation[gw] = parent.GameObjects[gw].body.Rotation;
                    vel[gw] = parent.GameObjects[gw].body.LinearVelocity;
                    Static[gw] = parent.GameObjects[gw].body.IsStatic;
                    // A body with infinite mass is stored as the finite value 9999999; any other
                    // mass is copied unchanged.
                    if (parent.GameObjects[gw].body.Mass == float.PositiveInfinity)
                    {
                        mass[gw] = 9999999;
                    }
                    else
                    {
                        mass[gw] = parent.GameObjects[gw].body.Mass;
                    }
                    imgid[gw] = parent.GameObjects[gw].imgid;
                    type[gw] = parent.GameObjects[gw].type;
                    friction[gw] = parent.GameObjects[gw].Col.FrictionCoefficient;
                    // The vertex count comes from WorldVertices, but the coordinates below are
                    // read from LocalVertices. LocalVertices must therefore hold at least that
                    // many entries.
                    obj_Points_Pointer[gw] = parent.GameObjects[gw].Col.WorldVertices.Count;
                    var points = new Vector2[obj_Points_Pointer[gw]];
                    for (var a = 0; a < parent.GameObjects[gw].Col.WorldVertices.Count; a++)
                    {
                        // Each stored vertex is the local shape vertex offset by the object's
                        // center, without applying the body's rotation. For example, local vertex
                        // (-10, 5) with center (50, 50) is stored as (40, 55).
                        points[a].X = parent.GameObjects[gw].Col.LocalVertices[a].X + parent.GameObjects[gw].center.X;
                        points[a].Y = parent.GameObjects[gw].Col.LocalVertices[a].Y + parent.GameObjects[gw].center.Y;
                    }
                    // The packed points use the vertex array just built, its count, and the
                    // object's tile data.
                    obj_Points[gw] = new pointd(points, obj_Points_Pointer[gw], parent.GameObjects[gw].Tiles, parent.GameObjects[gw].Tiles_Layer);
                    // The two moving positions are copied as they are, whether or not the object
                    // actually moves.
                    obj_startpoint[gw] = parent.GameObjects[gw]._Moving_Pos_One;
                    obj_endpoint[gw] = parent.GameObjects[gw]._Moving_Pos_Two;

                }
                else
                {
                    // Only the position marks this slot as empty; every other object field keeps
                    // its array default.
                    objectpos[gw] = new Vector2(-999999, -999999);
                }

            }

            gravpos = new Rectangle[NumberOfGravityFields];
            gravity = new Vector2[NumberOfGravityFields];
            recttype = new bool[NumberOfGravityFields];
            on = new bool[NumberOfGravityFields];
            strenth = new float[NumberOfGravityFields];
            rotatecam = new bool[NumberOfGravityFields];
            // Copies each gravity field's rectangle, direction, shape flag, on state, strength and
            // camera-rotation flag.
            for (int gw = 0; (gw < NumberOfGravityFields); gw++)
            {
                if (parent.GameGravityFields[gw] != null)
                {
                    gravpos[gw] = parent.GameGravityFields[gw].rect;
                    gravity[gw] = parent.GameGravityFields[gw].gravity;
                    recttype[gw] = parent.GameGravityFields[gw].RectField;
                    on[gw] = parent.GameGravityFields[gw].on;
                    strenth[gw] = parent.GameGravityFields[gw].Strength;
                    rotatecam[gw] = parent.GameGravityFields[gw].RotateCam;
                }
                else
                {
                    // An empty gravity slot is marked by -1 strength; its other fields stay
                    // default.
                    strenth[gw] = -1;
                }
            }

            switchpos = new Vector2[NumberOfSwtichs];
            gravlinkto = new int[NumberOfSwtichs];
            switchrotation = new float[NumberOfSwtichs];
            switchstayon = new bool[NumberOfSwtichs];
            pan = new bool[NumberOfSwtichs];
            switchtimer = new float[NumberOfSwtichs];
            Activated = new bool[NumberOfSwtichs];
            LastState = new bool[NumberOfSwtichs];
            // Copies each switch's body position and rotation, its linked gravity field id and its
            // timing and state flags.
            for (int sw = 0; (sw < NumberOfSwtichs); sw++)
            {
                if (parent.GameSwitchs[sw] != null)
                {
                    switchpos[sw] = parent.GameSwitchs[sw].body.Position;
                    gravlinkto[sw] = parent.GameSwitchs[sw].gravityfieldid;
                    switchrotation[sw] = parent.GameSwitchs[sw].body.Rotation;
                    switchstayon[sw] = parent.GameSwitchs[sw].StayOn;
                    pan[sw] = parent.GameSwitchs[sw].Pan;
                    switchtimer[sw] = parent.GameSwitchs[sw].timer;
                    Activated[sw] = parent.GameSwitchs[sw].Activated;
                    LastState[sw] = parent.GameSwitchs[sw].LastState;
                }
                else
                {
                    // An empty switch slot is marked by -2 in gravlinkto; its other fields stay
                    // default.
                    gravlinkto[sw] = -2;
                }
            }


            teleporterspos = new Rectangle[NumberOfTeleporters];
            linkto = new int[NumberOfTeleporters];
            // Copies each teleporter's rectangle and link value.
            for (int sw = 0; (sw < NumberOfTeleporters); sw++)
            {
                if (parent.GameTeleporters[sw] != null)
                {
                    teleporterspos[sw] = parent.GameTeleporters[sw].Rect;
                    linkto[sw] = parent.GameTeleporters[sw].LinkToTeliporter;
                }
                else
                {
                    // An empty teleporter slot is marked by -3 in linkto; its rectangle stays
                    // default.
                    linkto[sw] = -3;
                }


            }

            layer = new float[NumberOfBackdrops];
            backdroppos = new Vector2[NumberOfBackdrops];
            backdropimgid = new int[NumberOfBackdrops];
            backdroprotation = new float[NumberOfBackdrops];
            LockTheXAxis = new bool[NumberOfBackdrops];
            LockTheYAxis = new bool[NumberOfBackdrops];

            // Copies each backdrop's layer, position, image id and axis locks.
            for (int sw = 0; (sw < NumberOfBackdrops); sw++)
            {
                if (parent.GameBackDrops[sw] != null)
                {
                    layer[sw] = parent.GameBackDrops[sw].Layer;
                    backdroppos[sw] = parent.GameBackDrops[sw].Pos;
                    backdropimgid[sw] = parent.GameBackDrops[sw].imgid;
                    backdroprotation[sw] = 0; //not used anymore
                    LockTheXAxis[sw] = parent.GameBackDrops[sw].LockXAxis;
                    LockTheYAxis[sw] = parent.GameBackDrops[sw].LockYAxis;
                }
                else
                {
                    // An empty backdrop slot is marked by a layer of -1.
                    layer[sw] = -1;
                }


            }


            firerate = new float[NumberOfTurrets];
            targetarea = new int[NumberOfTurrets];
            turretpos = new Vector2[NumberOfTurrets];

            // The stored turret position is the position of its gun body.
            for (int em = 0; (em < NumberOfTurrets); em++)
            {
                if (parent.GameTurrets[em] != null)
                {
                    firerate[em] = parent.GameTurrets[em].FireRate;
                    targetarea[em] = parent.GameTurrets[em].TargetArea;
                    turretpos[em] = parent.GameTurrets[em].TurretGunBody.Position;
                }
                else
                {
                    // An empty turret slot is marked by a fire rate of -1.
                    firerate[em] = -1;
                }

            }



            RollingStonesPos = new Vector2[NumberOfRollingStones];
            RollingStonesVel = new Vector2[NumberOfRollingStones];
            RollingStonesRotation = new float[NumberOfRollingStones];

            // The bound is read straight from the parent's pointer, the same value already stored
            // in NumberOfRollingStones, so the loop stays within the array.
            for (int r = 0; r < parent.rollingstonepointer; r++)
            {

                if (parent.GameRollingStones[r] != null)
                {
                    RollingStonesPos[r] = parent.GameRollingStones[r].body.Position;
                    RollingStonesRotation[r] = parent.GameRollingStones[r].body.Rotation;
                    RollingStonesVel[r] = parent.GameRollingStones[r].body.LinearVelocity;
                }
                else
                {
                    // An empty rolling stone slot is marked by this position; its rotation and
                    // velocity stay 0.
                    RollingStonesPos[r] = new Vector2(-9993, -9993);
                }

            }

            solderpos = new Vector2[NumberOfSolders];
            // The bound is read straight from SolderPointer, which matches NumberOfSolders.
            for (int r = 0; r < parent.SolderPointer; r++)
            {

                if (parent.GameSolders[r] != null)
                {
                    solderpos[r] = parent.GameSolders[r].Pos;
                }
                else
                {
                    // An empty solder slot gets the same sentinel position as an empty rolling
                    // stone slot.
                    solderpos[r] = new Vector2(-9993, -9993);
                }
            }





        }


    }
}
