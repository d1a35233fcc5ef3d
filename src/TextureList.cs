/*
 * Loads a fixed set of textures once, in the constructor, through the parent game's
 * ContentManager, and exposes them as public fields and arrays for other code to read. Single
 * images are stored as Texture2D, while strips are wrapped in AnimatedTexture2D with two numbers
 * passed through to its constructor. Arrays hold sets chosen by index, so each entry's slot is
 * part of its meaning and each array's size must match the loads that fill it. The parent's
 * Content must be ready to load, and a missing asset makes Load throw, which stops construction.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    public class TextureList
    {
        public Texture2D StaminerTexture;
        public Texture2D StaminerOutlineTexture;
        public Texture2D HelthBarTexture;
        /// <summary>
        /// Size of Textures. The constructor fills exactly indices 0 to 2, so adding a grid image
        /// means raising this first, or the new assignment throws IndexOutOfRangeException.
        /// </summary>
        const int MaxTextures = 3;
        /// <summary>
        /// Size of BackDropTextures. Every slot from 0 to 43 is filled in the constructor, so the
        /// next backdrop goes at index 44 after this is raised to 45.
        /// </summary>
        const int MaxBackdropTextures = 44;


        /// <summary>
        /// Unlike the other arrays, this one is created inside the constructor with five slots
        /// rather than by a field initializer, so it is null until construction reaches that point.
        /// </summary>
        public Texture2D[] LevelEditorTutorials;

        /// <summary>
        /// Built in the constructor from the turretGun strip; a separate plain Texture2D,
        /// TurretData, loads the turret asset.
        /// </summary>
        public AnimatedTexture2D TurretGun;
        public Texture2D TurretData;
        public Texture2D RollingStonesTexture;
        public Texture2D BulletTexture;



        public Texture2D[] LevelTextures;
        /// <summary>
        /// Created with MaxTextures slots by the field initializer, which runs before the
        /// constructor body fills it.
        /// </summary>
        public Texture2D[] Textures = new Texture2D[MaxTextures];
        public Texture2D[] BackDropTextures = new Texture2D[MaxBackdropTextures];


        public Texture2D TokenTexture;

        public Texture2D SolderLevitat;
        public Texture2D RsEye;
        public AnimatedTexture2D RsEyeAnimated;
        public Texture2D Fan_Center_Texture;

        public Texture2D Licensetexture;

        //upgrades
        public Texture2D[] UpgradeTextures = new Texture2D[6];

        #region level editor
        public Texture2D Level_Editor_Tile_Selected;
        public Texture2D Level_Editor_Tile_Grid;
        public Texture2D Gui_Point_Mode;
        public Texture2D Level_Editor_Gui_Solid;
        public Texture2D Level_Editor_Gui_OneWay;
        public Texture2D Level_Editor_Gui_Platform;
        public Texture2D Camera_Bonds_Ver;
        public Texture2D Camera_Bonds_Hor;
        public Texture2D Camera_bb;
        public Texture2D Camera_lb;
        public Texture2D Camera_rb;
        /// <summary>
        /// Camera_ub is loaded from the asset named tb, while Camera_bb, Camera_lb and Camera_rb
        /// load assets whose names match their suffixes.
        /// </summary>
        public Texture2D Camera_ub;
        public Texture2D Level_Editor_Gui_Hurt;
        #endregion

        //day cycle
        public Texture2D Day_System_Full;
        public Texture2D Day_System_Day;
        public Texture2D Day_System_Night;
        public Texture2D Night_Sky;


        //tiles
        public Texture2D[] Tiles_Platforms = new Texture2D[4];

        /// <summary>
        /// Wrapped in AnimatedTexture2D from the gui token strip with 18 and 80, which differ from
        /// the 8 and 100 used by the lean-back and flag strips.
        /// </summary>
        public AnimatedTexture2D Game_Token;

        public Texture2D Texture_Rider;

        public Texture2D Texture_Level_Editor_Delete_Presets;
        public Texture2D Texture_Level_Editor_Save_Presets;
        public Texture2D Texture_Level_Editor_Arrow;

        public Texture2D Texture_level_Editor_Is_One_Way;
        public Texture2D Texture_level_Editor_Is_Start;
        public Texture2D Texture_level_Editor_Is_End;

        public Texture2D Gui_Speed_Run_Backdrop;

        public AnimatedTexture2D Game_Flag_Animations;

        public Texture2D Shader_Texture_Night_Mask;

        public Texture2D Stats_Bar;

        public Texture2D Garage_texture;


        public AnimatedTexture2D Player_Lean_Back_Animation;
        public AnimatedTexture2D Player_Lean_Back_AnimationPrimary;
        public AnimatedTexture2D Player_Lean_Back_AnimationSecondry;


        public Texture2D GoldMedal;
        public Texture2D SilverMedal;
        public Texture2D bronzeMedal;

        public Texture2D TutorialAccelerate;
        public Texture2D TutorialBreak;
        public Texture2D TutorialFlipLeft;
        public Texture2D TutorialFlipRight;
        public Texture2D TutorialReset;
        public Texture2D TutorialReverse;
        public Texture2D TutorialBoost;
        public Texture2D TutorialBoostTwo;

        public Texture2D BikeOverLay1;
        public Texture2D BikeOverLay2;


        /// <summary>
        /// Each Load takes an asset name relative to the content root, written with backslashes and
        /// no file extension. ContentManager caches by name, so a repeated name returns the object
        /// already loaded, and every field given it shares one Texture2D. Unloading that
        /// ContentManager disposes the shared texture for all holders.
        /// </summary>
        public TextureList(Game1 parent)
        {
            BikeOverLay1 = parent.Content.Load<Texture2D>("imgs\\bikes\\frame1");
            BikeOverLay2 = parent.Content.Load<Texture2D>("imgs\\bikes\\frame2");


            // The eight tutorial images go into separate fields rather than an array, so each is
            // reached by name, not by index.
            TutorialAccelerate = parent.Content.Load<Texture2D>("imgs\\gui\\accelerate");
            TutorialBreak = parent.Content.Load<Texture2D>("imgs\\gui\\break");
            TutorialFlipLeft = parent.Content.Load<Texture2D>("imgs\\gui\\flipleft");
            TutorialFlipRight = parent.Content.Load<Texture2D>("imgs\\gui\\flipright");
            TutorialReset = parent.Content.Load<Texture2D>("imgs\\gui\\reset");
            TutorialReverse = parent.Content.Load<Texture2D>("imgs\\gui\\reverse");
            TutorialBoost = parent.Content.Load<Texture2D>("imgs\\gui\\boostone");
            TutorialBoostTwo = parent.Content.Load<Texture2D>("imgs\\gui\\boosttwo");


            GoldMedal = parent.Content.Load<Texture2D>("imgs\\gui\\goldmedal");
            SilverMedal = parent.Content.Load<Texture2D>("imgs\\gui\\silvermedal");
            bronzeMedal = parent.Content.Load<Texture2D>("imgs\\gui\\bronzemedal");

            #region animations used in a diffrent way

            // The three lean-back strips are built with identical arguments after the texture and
            // differ only in asset name. Each field still gets its own AnimatedTexture2D object.
            Player_Lean_Back_Animation = new AnimatedTexture2D(parent.Content.Load<Texture2D>("imgs\\bikes\\person\\playerleanbackanini"), 8, 100);
            Player_Lean_Back_AnimationPrimary = new AnimatedTexture2D(parent.Content.Load<Texture2D>("imgs\\bikes\\person\\playerleanbackaniniprimary"), 8, 100);
            Player_Lean_Back_AnimationSecondry = new AnimatedTexture2D(parent.Content.Load<Texture2D>("imgs\\bikes\\person\\playerleanbackaninisecondry"), 8, 100);
            #endregion

            #region visual randums

            Shader_Texture_Night_Mask = parent.Content.Load<Texture2D>("imgs\\gui\\lightimagemask");
            Stats_Bar = parent.Content.Load<Texture2D>("imgs\\gui\\stats");
            Garage_texture = parent.Content.Load<Texture2D>("imgs\\gui\\garagestats");
            // The flag strip loads from the backdrops folder but is kept in its own field, not in
            // BackDropTextures.
            Game_Flag_Animations = new AnimatedTexture2D(parent.Content.Load<Texture2D>("imgs\\backdrops\\flaganimation"), 8, 100);

            // These three fields load the ismovingplatform, moveingplatformstartloc and
            // moveingplatformendloc assets. The field names and asset names differ, so search by
            // asset name when replacing art.
            Texture_level_Editor_Is_One_Way = parent.Content.Load<Texture2D>("imgs\\gui\\ismovingplatform");
            Texture_level_Editor_Is_Start = parent.Content.Load<Texture2D>("imgs\\gui\\moveingplatformstartloc");
            Texture_level_Editor_Is_End = parent.Content.Load<Texture2D>("imgs\\gui\\moveingplatformendloc");
            Gui_Speed_Run_Backdrop = parent.Content.Load<Texture2D>("imgs\\gui\\Gui_Time_Runs_Backdrop");

            Texture_Rider = parent.Content.Load<Texture2D>("imgs\\bikes\\person\\player");

            Texture_Level_Editor_Delete_Presets = parent.Content.Load<Texture2D>("imgs\\gui\\deletepresets");
            Texture_Level_Editor_Save_Presets = parent.Content.Load<Texture2D>("imgs\\gui\\saveprest");

            Texture_Level_Editor_Arrow = parent.Content.Load<Texture2D>("imgs\\gui\\arrow");

            Game_Token = new AnimatedTexture2D(parent.Content.Load<Texture2D>("imgs\\gui\\token"), 18, 80);
            #endregion

            #region leveleditor

            Level_Editor_Gui_Hurt = parent.Content.Load<Texture2D>("imgs\\gui\\buttonhurt");
            Camera_bb = parent.Content.Load<Texture2D>("imgs\\gui\\bb");
            Camera_ub = parent.Content.Load<Texture2D>("imgs\\gui\\tb");
            Camera_lb = parent.Content.Load<Texture2D>("imgs\\gui\\lb");
            Camera_rb = parent.Content.Load<Texture2D>("imgs\\gui\\rb");

            Day_System_Full = parent.Content.Load<Texture2D>("imgs\\gui\\daycycle");
            Day_System_Day = parent.Content.Load<Texture2D>("imgs\\gui\\day");
            Day_System_Night = parent.Content.Load<Texture2D>("imgs\\gui\\night");
            Night_Sky = parent.Content.Load<Texture2D>("imgs\\gui\\nightsky");

            Camera_Bonds_Hor = parent.Content.Load<Texture2D>("imgs\\gui\\cameraboundhor");
            Camera_Bonds_Ver = parent.Content.Load<Texture2D>("imgs\\gui\\cameraboundver");
            Gui_Point_Mode = parent.Content.Load<Texture2D>("imgs\\gui\\pointbutton");
            Level_Editor_Gui_Solid = parent.Content.Load<Texture2D>("imgs\\gui\\isenabled");
            Level_Editor_Gui_OneWay = parent.Content.Load<Texture2D>("imgs\\gui\\isonewayplatform");
            Level_Editor_Gui_Platform = parent.Content.Load<Texture2D>("imgs\\gui\\isplatform");
            Level_Editor_Tile_Selected = parent.Content.Load<Texture2D>("imgs\\gui\\selectedTile");
            Level_Editor_Tile_Grid = parent.Content.Load<Texture2D>("imgs\\gui\\tilesgrid");

            // Fills all four slots of the array created by its field initializer. Slot 0 loads
            // tiles, and slots 1 to 3 load tiles followed by the slot number.
            Tiles_Platforms[0] = parent.Content.Load<Texture2D>("imgs\\platforms\\tiles");
            Tiles_Platforms[1] = parent.Content.Load<Texture2D>("imgs\\platforms\\tiles1");
            Tiles_Platforms[2] = parent.Content.Load<Texture2D>("imgs\\platforms\\tiles2");
            Tiles_Platforms[3] = parent.Content.Load<Texture2D>("imgs\\platforms\\tiles3");

            Licensetexture = parent.Content.Load<Texture2D>("imgs\\gui\\farseerandmercury");




            #endregion

            #region Tutorial Starts

            // Sized to exactly the five loads below. A sixth tutorial image needs this size raised
            // as well, or its assignment throws IndexOutOfRangeException.
            LevelEditorTutorials = new Texture2D[5];

            LevelEditorTutorials[0] = parent.Content.Load<Texture2D>("imgs\\gui\\leveleditortutorial");
            LevelEditorTutorials[1] = parent.Content.Load<Texture2D>("imgs\\gui\\leveleditortutorial2");
            LevelEditorTutorials[2] = parent.Content.Load<Texture2D>("imgs\\gui\\leveleditortutorial3");
            LevelEditorTutorials[3] = parent.Content.Load<Texture2D>("imgs\\gui\\leveleditortutorial4");
            LevelEditorTutorials[4] = parent.Content.Load<Texture2D>("imgs\\gui\\leveleditortutorial5");

            #endregion

            #region enemys

            SolderLevitat = parent.Content.Load<Texture2D>("imgs\\enemys\\Soldiers_levitate");
            #endregion

            // Fills the MaxTextures slots in the order of the sizes written in the asset names,
            // from grid 256x192 up to grid 512x402; the spaces are part of those names.
            Textures[0] = parent.Content.Load<Texture2D>("imgs\\platforms\\grid 256x192");
            Textures[1] = parent.Content.Load<Texture2D>("imgs\\platforms\\grid 384x320");
            Textures[2] = parent.Content.Load<Texture2D>("imgs\\platforms\\grid 512x402");


            #region backdrop Texutres


            // Filled in slot order 0 to 43. Any code holding a number for a backdrop depends on
            // this order, so a new image should be appended at the end; inserting one in the
            // middle shifts every later slot by one.
            BackDropTextures[0] = parent.Content.Load<Texture2D>("imgs\\backdrops\\blue1");
            BackDropTextures[1] = parent.Content.Load<Texture2D>("imgs\\backdrops\\white1");
            BackDropTextures[2] = parent.Content.Load<Texture2D>("imgs\\backdrops\\platformbackdrop");
            BackDropTextures[3] = parent.Content.Load<Texture2D>("imgs\\backdrops\\bran2");
            BackDropTextures[4] = parent.Content.Load<Texture2D>("imgs\\backdrops\\beam");
            BackDropTextures[5] = parent.Content.Load<Texture2D>("imgs\\backdrops\\signpostright");
            BackDropTextures[6] = parent.Content.Load<Texture2D>("imgs\\backdrops\\signpostleft");
            BackDropTextures[7] = parent.Content.Load<Texture2D>("imgs\\backdrops\\signpostup");
            BackDropTextures[8] = parent.Content.Load<Texture2D>("imgs\\backdrops\\signpostdown");
            BackDropTextures[9] = parent.Content.Load<Texture2D>("imgs\\backdrops\\dangerpost");
            BackDropTextures[10] = parent.Content.Load<Texture2D>("imgs\\backdrops\\exit");
            BackDropTextures[11] = parent.Content.Load<Texture2D>("imgs\\backdrops\\run");
            BackDropTextures[12] = parent.Content.Load<Texture2D>("imgs\\backdrops\\norealyrun");
            BackDropTextures[13] = parent.Content.Load<Texture2D>("imgs\\backdrops\\ahhh");
            BackDropTextures[14] = parent.Content.Load<Texture2D>("imgs\\backdrops\\sharp");
            BackDropTextures[15] = parent.Content.Load<Texture2D>("imgs\\backdrops\\backgroundnight");
            BackDropTextures[16] = parent.Content.Load<Texture2D>("imgs\\backdrops\\sapin1");
            BackDropTextures[17] = parent.Content.Load<Texture2D>("imgs\\backdrops\\sapin2");
            BackDropTextures[18] = parent.Content.Load<Texture2D>("imgs\\backdrops\\outdoorlamp");
            BackDropTextures[19] = parent.Content.Load<Texture2D>("imgs\\backdrops\\outdoorlamphalo");
            BackDropTextures[20] = parent.Content.Load<Texture2D>("imgs\\backdrops\\light");
            BackDropTextures[21] = parent.Content.Load<Texture2D>("imgs\\backdrops\\lighthalo");
            BackDropTextures[22] = parent.Content.Load<Texture2D>("imgs\\backdrops\\bush1");
            BackDropTextures[23] = parent.Content.Load<Texture2D>("imgs\\backdrops\\bush2");
            BackDropTextures[24] = parent.Content.Load<Texture2D>("imgs\\backdrops\\bush3faraway");
            BackDropTextures[25] = parent.Content.Load<Texture2D>("imgs\\backdrops\\cloud_png24");
            BackDropTextures[26] = parent.Content.Load<Texture2D>("imgs\\backdrops\\cloud_png24B");
            BackDropTextures[27] = parent.Content.Load<Texture2D>("imgs\\backdrops\\cloud_png24c");
            // This slot loads drrovehurt from the mobs folder rather than backdrops, while slot 37
            // loads drrove from backdrops; the array takes any texture regardless of its folder.
            BackDropTextures[28] = parent.Content.Load<Texture2D>("imgs\\mobs\\drrovehurt");
            BackDropTextures[29] = parent.Content.Load<Texture2D>("imgs\\backdrops\\grass_anim1");
            BackDropTextures[30] = parent.Content.Load<Texture2D>("imgs\\backdrops\\grass_anim2");
            BackDropTextures[31] = parent.Content.Load<Texture2D>("imgs\\backdrops\\grass_anim3");
            BackDropTextures[32] = parent.Content.Load<Texture2D>("imgs\\backdrops\\grass_anim4");
            BackDropTextures[33] = parent.Content.Load<Texture2D>("imgs\\backdrops\\groundtextur");
            BackDropTextures[34] = parent.Content.Load<Texture2D>("imgs\\backdrops\\blood");
            BackDropTextures[35] = parent.Content.Load<Texture2D>("imgs\\backdrops\\switche");
            BackDropTextures[36] = parent.Content.Load<Texture2D>("imgs\\backdrops\\switcheOFF");
            BackDropTextures[37] = parent.Content.Load<Texture2D>("imgs\\backdrops\\drrove");
            BackDropTextures[38] = parent.Content.Load<Texture2D>("imgs\\backdrops\\air-vents");
            BackDropTextures[39] = parent.Content.Load<Texture2D>("imgs\\backdrops\\air-vents2-hole");
            BackDropTextures[40] = parent.Content.Load<Texture2D>("imgs\\backdrops\\air-vents2-rotate-helix");
            BackDropTextures[41] = parent.Content.Load<Texture2D>("imgs\\backdrops\\crack1");
            BackDropTextures[42] = parent.Content.Load<Texture2D>("imgs\\backdrops\\crack2");
            BackDropTextures[43] = parent.Content.Load<Texture2D>("imgs\\backdrops\\crack3");


            // Kept in its own field, so it does not count toward MaxBackdropTextures and adding it
            // needs no size change.
            Fan_Center_Texture = parent.Content.Load<Texture2D>("imgs\\backdrops\\fancenter");
            #endregion

            // The turretGun strip is animated, while the turret and bullet assets load as plain
            // textures, all from the enemys folder.
            TurretGun = new AnimatedTexture2D(parent.Content.Load<Texture2D>("imgs\\enemys\\turretGun"), 2, 100);
            TurretData = parent.Content.Load<Texture2D>("imgs\\enemys\\turret");
            BulletTexture = parent.Content.Load<Texture2D>("imgs\\enemys\\bullet");


            RollingStonesTexture = parent.Content.Load<Texture2D>("imgs\\objs\\Rollingstone");
            // RsEye and RsEyeAnimated load two separate assets, Rseye and Rseyeani. The animated
            // one passes 2 and 200, the only use of 200 in these loads.
            RsEye = parent.Content.Load<Texture2D>("imgs\\objs\\Rseye");
            RsEyeAnimated = new AnimatedTexture2D(parent.Content.Load<Texture2D>("imgs\\objs\\Rseyeani"), 2, 200);


            #region uograde tree textures
            // Slots 3 to 5 load the same asset name as slot 0, so through the ContentManager cache
            // all four slots hold one Texture2D object. Changing one of those names gives that
            // slot its own texture.
            UpgradeTextures[0] = parent.Content.Load<Texture2D>("imgs\\gui\\Upgrade\\level5");
            UpgradeTextures[1] = parent.Content.Load<Texture2D>("imgs\\gui\\Upgrade\\level10");
            UpgradeTextures[2] = parent.Content.Load<Texture2D>("imgs\\gui\\Upgrade\\levelulmt");
            UpgradeTextures[3] = parent.Content.Load<Texture2D>("imgs\\gui\\Upgrade\\level5");
            UpgradeTextures[4] = parent.Content.Load<Texture2D>("imgs\\gui\\Upgrade\\level5");
            UpgradeTextures[5] = parent.Content.Load<Texture2D>("imgs\\gui\\Upgrade\\level5");
            #endregion

            // These run last, so if any earlier Load throws, construction fails before they are
            // assigned and no TextureList reaches the caller.
            StaminerOutlineTexture = parent.Content.Load<Texture2D>("imgs\\gui\\stamineroutline");
            StaminerTexture = parent.Content.Load<Texture2D>("imgs\\gui\\staminerbar");
            HelthBarTexture = parent.Content.Load<Texture2D>("imgs\\gui\\healt");
        }

    }
}
