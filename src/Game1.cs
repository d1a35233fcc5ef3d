/*
 * Sets up the shared state of the game object: fixed-size tables of level pieces with their
 * checkpoint twins, gameplay and level editor flags, and the textures, effects and emitters the
 * rest of the game draws with. The constructor creates the graphics manager, content manager,
 * gamer services and highscore components and the level data handler. The framework then runs
 * Initialize, which builds the bike table, the physics simulator and the view size, and whose base
 * call leads into LoadContent. LoadContent loads assets, builds render targets and the player, and
 * only then starts the background physics thread. LoadLevelStart loads nothing itself; it only
 * raises request flags declared beside the thread signalling events.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Threading;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Controllers;
using ProjectMercury;
using ProjectMercury.Emitters;
using ProjectMercury.Renderers;
using ProjectMercury.Modifiers;
using System.IO;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Fixed size of the bike table. _BikeSet is allocated with this many slots and Initialize
        /// fills indices 0 to 12. Adding a bike means raising this value, or the new assignment
        /// throws IndexOutOfRangeException.
        /// </summary>
        private const byte _Max_Bikes = 13;

        /// <summary>
        /// Read-only access to the bike limit for code outside the class, since the constant itself
        /// is private.
        /// </summary>
        public byte _Get_Max_Bikes
        {
            get { return _Max_Bikes; }
        }

        public bool GameMode_LongJump = false;
        public bool GameMode_Wheely = false;
        public bool GameMode_Flip = false;
        public bool GameMode_Ball = false;
        public float GameMode_Distance = 0;

        public int GameMode_LongJump_Count = 0;
        
        /// <summary>
        /// Tutorial display starts switched on at step 1. _Tutorial_Timer has no initializer, so it
        /// starts at the byte default of zero.
        /// </summary>
        public bool _Showing_Tutorial = true;

        public byte _Showing_Tutorial_Number = 1;

        public bool _Showing_Boost_Tutorials = false;
        public byte _Tutorial_Timer;

        public System.TimeSpan Game_Time_Trial_Mode_Timer;
        /// <summary>
        /// Time trial mode is on by default. The trial timer is a TimeSpan struct, so without an
        /// initializer it starts at TimeSpan.Zero.
        /// </summary>
        public bool Game_In_Time_Trial_Mode = true;

        /// <summary>
        /// Campaign level count, returned as a literal. It is separate from TotalNumberOfLevels
        /// (30), which sizes the time arrays.
        /// </summary>
        public int TotalNumberOfCampaignLevels
        {
            get
            {
                return 15;
            }
        }
	
        /// <summary>
        /// One slot per bike; the slots stay at their default values until Initialize fills every
        /// one.
        /// </summary>
        public BikeSetClasses[] _BikeSet = new BikeSetClasses[_Max_Bikes];



        public Texture2D Texture_Bike_Frame;
        public Texture2D Texture_Wheel;
        public Texture2D Texture_Hub;
        public Texture2D Texture_Shock;
        

        /// <summary>
        /// Sizes PersonalBestTimes and LastAttempt in the constructor, which adds 10 spare slots to
        /// it.
        /// </summary>
        private const int TotalNumberOfLevels = 30;

        /// <summary>
        /// Starts at 1, so one bike counts as owned from the outset. As a byte it can reach 255,
        /// while _BikeSet has only 13 slots.
        /// </summary>
        public byte _Number_Of_Bikes_Own = 1;

        public MessageBoxClass MessageBoxHander;
        public int RumbleLevel = 6;

        public bool DebugMode = false;


        public string storageloc;

        /// <summary>
        /// Extension used for level files; the blank level passed to LevelData in the constructor
        /// has the same .map suffix.
        /// </summary>
        private const string LevelExtention = ".map"; // extaision of the levels

        public bool BeginTeleporting = false;
        public float TeleportingTimer = 0;
        public VideoPlayer videoPlayer = new VideoPlayer();
        public Vector2 NewTeleportingPos = Vector2.Zero;

        /// <summary>
        /// Capacity limits for the fixed-size tables below. Each table of level pieces, its
        /// checkpoint twin and each emitter or modifier array is allocated once with one of these
        /// sizes and is not grown here.
        /// </summary>
        private const int MaxGravityFieldEmitters = 10;
        /// <summary>
        /// Public so other classes can read the length of Top50.
        /// </summary>
        public const int MaxRecordedTimes = 50;
        private const int MaxGravityFields = 50;
        private const int MaxSwitches = 20;
        private const int MaxTeleporters = 50;
        private const int MaxObjects = 300;
        private const int MaxBackDrops = 250;
        private const int MaxTurrets = 10;
        private const int MaxRegions = 20;
        private const int MaxRollingStones = 20;
        private const int MaxLights = 30;
        /// <summary>
        /// RenderLights gets this many entries (6), against 30 in GameLights.
        /// </summary>
        private const int Max_Lights_Rendered = 6;
        private const int MaxSolders = 20;
        private const int MaxTokens = 20;
        private const int MaxEnginePlatformPresets = 150;
        /// <summary>
        /// Capacity of Level_Editor_Points; a byte is wide enough for 40.
        /// </summary>
        private const byte Level_Editor_Max_Points = 40;

        public float checkpointhelth;
        public float checkpointstaminer;

        public long[] PersonalBestTimes;
        public long[] LastAttempt;

        public Effect Game_NightShader;
        public Effect Post_Proccessing_Effect;
        private ShaderSetClass Shaders;
        public Texture2D Game_Night_Shader_Texture;
        public Texture2D Game_Sun_Texture;
        public Vector2 Game_Sun_Pos;
        public float Game_Sun_Angle = 3f;
        public byte Day_System;

        public Texture2D ControlerTexture;
        public int LevelPart;
        public string _currentfilepath;
        public Texture2D PadLockIcon;
        public Texture2D TickIcon;
        public string Storage_Loc;
        public Thread PhysicsWorkerThread;
        public float viewtimer;
        public Texture2D Gui_Game_Menu;
        public byte TheCurrentCampaignLevel;
        public Viewport RenderViewport;
        public SoundSystem Soundsystem;
        public string[] MusicGameModes = new string[] { "game1", "game2" };
        public string[] AlphList = new string[] { "a", "b", "c", "d", "e", "f" };
        private bool PrintScreenMode;
        public bool drawStats = true;
        public float Difficulty = 1f;

        public ProfileHandlerClass ProfileOne;
        public ProfileData ProflieSaving;
        public float viewoffset;
        public int NumberOfSaves;
        private string SaveFileName = "Level";

        public OutputMSGClass OutputHandler;
        public MenuClass Menus;
        public Level_Saving_And_Loading.GetDeviceClass DeviceHander;
        public Level_Saving_And_Loading.LevelData LevelSavingLoading;

        /// <summary>
        /// One LinearGravityModifier per gravity field emitter slot; Initialize fills all 10 slots,
        /// so none stays null after it runs.
        /// </summary>
        private LinearGravityModifier[] GravMod = new LinearGravityModifier[MaxGravityFieldEmitters];
        private int circulorGravityFieldEmitterPointer;
        public RectEmitter TeleporterEmitter;
        public ConeEmitter CheckPointEmitter;
        public CircleEmitter Emitter_Get_Token;
        public LineEmitter SelectionEmitter;
        private int gravityfieldemitterpointer;
        private CircleEmitter TurretParticalRing;
        private Texture2D GravityFieldCirclueTexture;
        public RectEmitter ForceEmitter;
        private Vector2 CheckPointPlayer1StartLoc;
        public SpriteBatchRenderer SpriteBatchRender;
        private Matrix MovementMatrix;

        public TimeSpan CurrentTimeRun = TimeSpan.Zero;
        public TimeSpan MemCurrentTimeRun = TimeSpan.Zero;
        public Highscores.HighscoreComponent GloableScores;
        /// <summary>
        /// 25,000 score slots, against Top50, which holds MaxRecordedTimes (50) entries; both
        /// arrays are allocated once, when the object is built.
        /// </summary>
        public Highscores.Highscore[] SpeedRunScores = new Highscores.Highscore[25000];
        public Highscores.Highscore[] Top50 = new Highscores.Highscore[MaxRecordedTimes];

        public TutorialClass Tutorials = new TutorialClass();

        public bool InGameMenu;
        public int InGameMenuOpt;
        public bool LevelEditorMode;
        public bool GameMode;

        /// <summary>
        /// Gravity handed to the physics simulator in Initialize: 9.81 along positive Y, which
        /// points down the screen in XNA coordinates.
        /// </summary>
        public Vector2 NormalGravity = new Vector2(0f, 9.81f);

        private Texture2D dottexture;
        public Texture2D TeleporterTexture;
        public Texture2D TeleporterOffTexture;
        public Texture2D SwitchTexture;
        public Texture2D SwitchTextureOn;
        private Texture2D tilesafearea;
        public Texture2D Player1StartLocTexture;
        public Texture2D Player2StartLocTexture;
        public Texture2D buttonA;
        public Texture2D buttonB;
        public Texture2D buttonX;
        public Texture2D buttonY;

        public bool GotCheckPoint;

        /// <summary>
        /// Each live array here has a CheckPoint-prefixed twin declared with the same size
        /// constant. For example, GameObjectPos and CheckPointGameObjectPos both hold MaxObjects
        /// (300) entries.
        /// </summary>
        public Vector2[] TurretPos = new Vector2[MaxTurrets];
        public Vector2[] CheckPointTurretPos = new Vector2[MaxTurrets];
        public Vector2[] GameObjectPos = new Vector2[MaxObjects];
        public float[] GameObjectRotatin = new float[MaxObjects];
        public float[] GameObjectRotatinspeed = new float[MaxObjects];
        public bool[] GameSwitchsActiveated = new bool[MaxSwitches];
        public bool[] GameGravityFieldsOn = new bool[MaxGravityFields];
        public bool[] GameTokensColledted = new bool[MaxTokens];

        public Vector2[] CheckPointGameObjectPos = new Vector2[MaxObjects];
        public float[] CheckPointGameObjectRotatin = new float[MaxObjects];
        public float[] CheckPointGameObjectRotatinspeed = new float[MaxObjects];
        public bool[] CheckPointGameSwitchsActiveated = new bool[MaxSwitches];
        public bool[] CheckPointGameGravityFieldsOn = new bool[MaxGravityFields];
        public bool[] CheckPointRegionsActivated = new bool[MaxRegions];
        public Vector2[] CheckPointRollingStonesPos = new Vector2[MaxRollingStones];
        public Vector2[] CheckPointRollingStonesVel = new Vector2[MaxRollingStones];
        public Vector2[] RollingStonesPos = new Vector2[MaxRollingStones];
        public Vector2[] RollingStonesVel = new Vector2[MaxRollingStones];
        public float[] CheckPointSolderInfection = new float[MaxSolders];
        public float[] SolderInfection = new float[MaxSolders];

        /// <summary>
        /// Each table of level pieces is a fixed array with an int pointer field declared right
        /// after it. The pointers start at zero and the arrays hold default values until filled.
        /// </summary>
        public TokenClass[] GameTokens = new TokenClass[MaxTokens];
        public int tokenpointer;
        public SwitchesClass[] GameSwitchs = new SwitchesClass[MaxSwitches];
        public int SwitchPointer;
        public TeliporterClass[] GameTeleporters = new TeliporterClass[MaxTeleporters];
        public int TeleporterPointer;
        /// <summary>
        /// Both start locations default to Vector2.Zero, and both HaveStartLoc flags start false.
        /// </summary>
        public Vector2 Player1StartLoc = Vector2.Zero;
        public Vector2 Player2StartLoc = Vector2.Zero;
        public bool HaveStartLocPlayer1;
        public bool HaveStartLocPlayer2;
        public RollingStoneClass[] GameRollingStones = new RollingStoneClass[MaxRollingStones];
        public int rollingstonepointer;
        public GravityFieldClass[] GameGravityFields = new GravityFieldClass[MaxGravityFields];
        public int gravityfieldpointer;
        public backdropclass[] GameBackDrops = new backdropclass[MaxBackDrops];
        public int BackdropPointer;
        public GameObjectsClass[] GameObjects = new GameObjectsClass[MaxObjects];
        public int ObjectPointer;
        public LightClass[] GameLights = new LightClass[MaxLights];
        public int LightPointer;
        public LightClass[] RenderLights = new LightClass[Max_Lights_Rendered];
        public int RenderLightPointer;
        public Turretclass[] GameTurrets = new Turretclass[MaxTurrets];
        public int TurretPointer;
        public RegionClass[] GameRegions = new RegionClass[MaxRegions];
        public int RegionPointer;
        public EnimyPlayerClass[] GameSolders = new EnimyPlayerClass[MaxSolders];
        public int SolderPointer;
        public EnginPlatformPresetClass[] Platform_Presents = new EnginPlatformPresetClass[MaxEnginePlatformPresets];
        public int Platform_Presents_Pointer;
        public Presets_Saving_Loading_Class Platform_Presents_File_Handler;

        public FontClass FontPack;
        public CameraClass camera;
        public PlayerClass Player1;
        private PlayerIndex PlayerTwo = PlayerIndex.Two;
        public GameMouse gameMouse;
        public Rectangle ViewPort;

        private GraphicsDeviceManager graphics;
        private SpriteBatch spriteBatch;
        public SpriteBatch gameBatch;
        public SpriteBatch guiBatch;
        public ButtonHandlerClass ButtonHandler;
        public TextureList TexturePack;

        public PhysicsSimulator physicsSimulator;
        public InactivityController InactivControler;

        public GamePadState Pad1;
        public GamePadState Pad2;
        public GamePadState LastPad1;
        public GamePadState LastPad2;
        public KeyboardState kb;
        public KeyboardState lastkb;

        /// <summary>
        /// Back buffer width as a ratio of 1280, set in Initialize.
        /// </summary>
        public float Zoom;
        private Matrix ScalingMatrix;

        /// <summary>
        /// The post-processing and night render targets are created in LoadContent at back buffer
        /// size; until then they are null.
        /// </summary>
        public Texture2D Post_Proccessing_Texture;
        private RenderTarget2D Post_Proccessing_Render_Target;
        private RenderTarget2D Night_Proccessing_Render_Target;

        /// <summary>
        /// Creates the objects that must exist before the framework calls Initialize. The graphics
        /// device does not exist yet at this point, so nothing here touches GraphicsDevice.
        /// </summary>
        public Game1()
        {

            // (TotalNumberOfLevels + 5) + 5 = (30 + 5) + 5 = 40 slots, so valid indices run from 0
            // to 39. The loop then sets every slot of both arrays to zero.
            PersonalBestTimes = new long[(TotalNumberOfLevels + 5) + 5];
            LastAttempt = new long[(TotalNumberOfLevels + 5) + 5];

            for (int i = 0; i < (TotalNumberOfLevels + 5) + 5; i++)
            {
                PersonalBestTimes[i] = 0;
                LastAttempt[i] = 0;
            }

           
            graphics = new GraphicsDeviceManager(this);
            // Preferred back buffer of 1280 by 720. Initialize derives Zoom from this width, and
            // ViewPort uses the same size.
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;


            // A new ContentManager on the game's services replaces the default one. Every
            // Content.Load path in LoadContent is relative to the "Content" root set next.
            Content = new ContentManager(Services);
            Content.RootDirectory = "Content";

            // Registered in Components so the framework initializes and updates it along with the
            // game.
            Components.Add(new Microsoft.Xna.Framework.GamerServices.GamerServicesComponent(this));



            // The highscore component gets this game both as its owner and as its last argument,
            // and is then registered in Components like the gamer services component.
            GloableScores = new Highscores.HighscoreComponent(this, null, "Old School Racer", this);
            Components.Add(GloableScores);



            // The level data handler is pointed at the blank map under Content\\levels from the
            // start.
            LevelSavingLoading = new Level_Saving_And_Loading.LevelData(this, "Content\\levels\\blank.map");
            DeviceHander = new Level_Saving_And_Loading.GetDeviceClass(Content,null,this);

            
        }


        /// <summary>
        /// Runs after the constructor, once the graphics device exists. Everything set here is in
        /// place before LoadContent, which the base call at the end triggers.
        /// </summary>
        protected override void Initialize()
        {


            // Fills all 13 slots of _BikeSet, indices 0 to 12, each with four numbers and two
            // colors. The fourth argument never falls as the index rises: 0, 5, 5, 15, 15, 50, 50,
            // 70, 70, 100, 100, 134, 134.
            _BikeSet[0] = new BikeSetClasses(0, 1000000, 0, 0,Color.Red,Color.Yellow);
            _BikeSet[1] = new BikeSetClasses(1800, 1030000, 1.05f, 5, Color.Blue, Color.Black);
            _BikeSet[2] = new BikeSetClasses(1500, 950000, 1.1f, 5,Color.Green,Color.Black);
            _BikeSet[3] = new BikeSetClasses(2050, 1030000, 1.08f, 15, Color.Yellow,Color.Black);
            _BikeSet[4] = new BikeSetClasses(1800, 950000, 1.15f, 15,Color.Black,Color.Black);
            _BikeSet[5] = new BikeSetClasses(2200, 1000000, 1.16f, 50,Color.Black,Color.Red);
            _BikeSet[6] = new BikeSetClasses(2000, 1040000, 1.19f, 50,Color.Black,Color.Yellow);
            _BikeSet[7] = new BikeSetClasses(2300, 1050000, 1.2f, 70,Color.Black,Color.Blue);
            _BikeSet[8] = new BikeSetClasses(2200, 1060000, 1.23f, 70,Color.Black,Color.Green);
            _BikeSet[9] = new BikeSetClasses(2400, 1040000, 1.25f, 100,Color.White,Color.Black);
            _BikeSet[10] = new BikeSetClasses(2300, 1060000, 1.3f, 100,Color.Black,Color.White);
            _BikeSet[11] = new BikeSetClasses(2700, 1060000, 1.40f, 134,Color.Green,Color.Blue);
            _BikeSet[12] = new BikeSetClasses(2200, 1070000, 1.50f, 134,Color.Orange,Color.Pink);

            // Each GravMod slot gets its own modifier instance, so no two slots share one.
            for (int i = 0; i < MaxGravityFieldEmitters; i++)
            {
                GravMod[i] = new LinearGravityModifier();
            }


            // The simulator is built with NormalGravity. The inactivity controller is attached to
            // that same simulator, and its distance and idle time are set before it is enabled.
            physicsSimulator = new PhysicsSimulator(NormalGravity);
            InactivControler = new InactivityController(physicsSimulator);
            InactivControler.ActivationDistance = 780000;
            InactivControler.MaxIdleTime = 1000;
            InactivControler.Enabled = true;




            
            // Logical view rectangle fixed at 1280 by 720, independent of the real back buffer;
            // the camera created in LoadContent is built from it.
            ViewPort = new Rectangle(0, 0, 1280, 720);

            // With the 1280 width set in the constructor, this gives 1280 / 1280f = 1.0, and a
            // 1920 width would give 1.5. The f suffix forces float division; integer division
            // would give 1 in both cases.
            Zoom = (graphics.PreferredBackBufferWidth / 1280f);


            // Copies the device's current viewport, which is available here because the graphics
            // device exists by the time Initialize runs.
            RenderViewport = GraphicsDevice.Viewport;



            // base.Initialize initializes the registered components and then calls LoadContent, so
            // it must stay the last step.
            base.Initialize();
        }

        /// <summary>
        /// Loads assets and builds the objects that need the graphics device and the state set up
        /// in Initialize. It ends by starting the physics thread and attaching the profile sign-in
        /// and sign-out handlers.
        /// </summary>
        protected override void LoadContent()
        {

             // The shader set is built first, before any other asset in this method.
             Shaders = new ShaderSetClass(this);

            Gui_Game_Menu = Content.Load<Texture2D>("imgs\\gui\\gui_game_menu");


            guiBatch = new SpriteBatch(GraphicsDevice);


            Texture_Bike_Frame = Content.Load<Texture2D>("Imgs\\Bikes\\frame");
            Texture_Wheel = Content.Load<Texture2D>("Imgs\\Bikes\\wheel");
            Texture_Hub = Content.Load<Texture2D>("Imgs\\Bikes\\hub");
            Texture_Shock = Content.Load<Texture2D>("imgs\\bikes\\Shock");



            Game_Sun_Texture = Content.Load<Texture2D>("imgs\\backdrops\\sun");

            Game_NightShader = Content.Load<Effect>("nightpixleshader");
            Game_Night_Shader_Texture = Content.Load<Texture2D>("imgs\\gui\\nightshader");
            Post_Proccessing_Effect = Content.Load<Effect>("shaders\\postshader");

            MessageBoxHander = new MessageBoxClass(this.Content);

            
            


           PadLockIcon = Content.Load<Texture2D>("imgs\\gui\\padlock");
           TickIcon = Content.Load<Texture2D>("imgs\\gui\\tick");

           ControlerTexture = Content.Load<Texture2D>("imgs\\gui\\controles");

           Soundsystem = new SoundSystem(Content,this);

           ProfileOne = new ProfileHandlerClass(this);
           ProflieSaving = new ProfileData(this);

            spriteBatch = new SpriteBatch(GraphicsDevice);
            gameBatch = new SpriteBatch(GraphicsDevice);
            guiBatch = new SpriteBatch(GraphicsDevice);


            // Built from the ViewPort rectangle set in Initialize, which is one reason LoadContent
            // must run after Initialize.
            camera = new CameraClass(Vector2.Zero, ViewPort);




            // Emitters taken from BuildEmiters get their particle texture before Initialise is
            // called. Every emitter below follows the same order.
            TurretParticalRing = BuildEmiters.TurretEmitter;
            TurretParticalRing.ParticleTexture = Content.Load<Texture2D>("particals\\flowerburst");
            TurretParticalRing.Initialise();






            LinearGravityModifier g = new LinearGravityModifier();
            g.Gravity = new Vector2(300, 300);


            SelectionEmitter = BuildEmiters.lineemitter;
            SelectionEmitter.ParticleTexture = Content.Load<Texture2D>("particals\\flowerburst");
            SelectionEmitter.Initialise();
            

            ForceEmitter = BuildEmiters.forceemitter;
            ForceEmitter.ParticleTexture = Content.Load<Texture2D>("particals\\flowerburst");
            ForceEmitter.Initialise();
            


            // The checkpoint and token emitters are read from the content pipeline as emitter
            // assets, not taken from BuildEmiters, then textured and initialised in the same way.
            CheckPointEmitter = Content.Load<ConeEmitter>("particals\\checkpoint");
            CheckPointEmitter.ParticleTexture = Content.Load<Texture2D>("particals\\flowerburst");
            CheckPointEmitter.Initialise();



            Emitter_Get_Token = Content.Load<CircleEmitter>("particals\\getcoinemitter");
            Emitter_Get_Token.ParticleTexture = Content.Load<Texture2D>("particals\\flowerburst01");
            Emitter_Get_Token.Initialise();

            
            // Runs before the two loops below, which read its GravityFieldEmiters and
            // CircleGravityFieldEmitters arrays. Both loops index 0 to MaxGravityFieldEmitters -
            // 1, so each array needs at least 10 entries.
            BuildEmiters.Create(this);


            for (int i = 0; i < MaxGravityFieldEmitters; i++)
            {
                BuildEmiters.GravityFieldEmiters[i].ParticleTexture = Content.Load<Texture2D>("particals\\flowerburst");
                BuildEmiters.GravityFieldEmiters[i].Initialise();
            }


            for (int i = 0; i < MaxGravityFieldEmitters; i++)
            {
                BuildEmiters.CircleGravityFieldEmitters[i].ParticleTexture = Content.Load<Texture2D>("particals\\flowerburst");
                BuildEmiters.CircleGravityFieldEmitters[i].Initialise();
            }

            gameMouse = new GameMouse(this);

            TexturePack = new TextureList(this);


            ButtonHandler = new ButtonHandlerClass(this);

            // FontPack must exist before OutputHandler is built, because OutputHandler takes
            // FontPack.DebugFont.
            FontPack = new FontClass(Content);


            tilesafearea = Content.Load<Texture2D>("imgs\\gui\\tilesafearea");

            buttonA = Content.Load<Texture2D>("imgs\\buttons\\buttona");
            buttonB = Content.Load<Texture2D>("imgs\\buttons\\buttonb");
            buttonX = Content.Load<Texture2D>("imgs\\buttons\\buttonX");
            buttonY = Content.Load<Texture2D>("imgs\\buttons\\buttonY");


            SwitchTexture = Content.Load<Texture2D>("imgs\\objs\\switch");
            SwitchTextureOn = Content.Load<Texture2D>("imgs\\objs\\switchon");

            TeleporterTexture = Content.Load<Texture2D>("imgs\\objs\\teleporter");
            TeleporterOffTexture = Content.Load<Texture2D>("imgs\\objs\\teleporteroff");

            Player1StartLocTexture = Content.Load<Texture2D>("imgs\\gui\\player1start");
            Player2StartLocTexture = Content.Load<Texture2D>("imgs\\gui\\player2start");

            dottexture  =  Content.Load<Texture2D>("imgs\\gui\\dot");
            GravityFieldCirclueTexture = Content.Load<Texture2D>("imgs\\gui\\circulorfield");


            Menus = new MenuClass(this);

            OutputHandler = new OutputMSGClass(FontPack.DebugFont, new Vector2(100, 300));

            // GraphicsDeviceManager implements IGraphicsDeviceService, so the manager itself is
            // handed to the renderer before the renderer loads its content.
            SpriteBatchRender = new SpriteBatchRenderer();
            SpriteBatchRender.GraphicsDeviceService = graphics;
            SpriteBatchRender.LoadContent(Content);




            // The sound system is put into its "menu" mode once, near the end of asset loading.
            Soundsystem.setmode("menu");

            #region Post Proccessing

            RsLib.FadeText = Content.Load<Texture2D>("imgs\\gui\\black");
            
            // Both targets take their width and height from the presentation parameters as they
            // are at this moment. They use the display mode format and no depth buffer, and are
            // sized only here.
            PresentationParameters pp = GraphicsDevice.PresentationParameters;
            Post_Proccessing_Render_Target = new RenderTarget2D(
                GraphicsDevice,
                pp.BackBufferWidth, pp.BackBufferHeight, false, GraphicsDevice.DisplayMode.Format, DepthFormat.None);

            Night_Proccessing_Render_Target = new RenderTarget2D(
               GraphicsDevice,
               pp.BackBufferWidth, pp.BackBufferHeight, false, GraphicsDevice.DisplayMode.Format, DepthFormat.None);

            #endregion

            // Player1 is placed at Vector2.Zero; no level start location is applied at this point.
            Player1 = new PlayerClass(this, Vector2.Zero);




            // The physics thread starts only after every resource and the player exist, since it
            // may read them straight away.
            // A background thread, so it ends with the game.
            PhysicsWorkerThread = new Thread(PhysicsThread);
            PhysicsWorkerThread.IsBackground = true;
            PhysicsWorkerThread.Start();


            // The sign-in and sign-out handlers are attached only after the player, the other
            // objects and the physics thread exist, so OnSignIn and OnSignOut run against a fully
            // loaded game.
            ProfileOne.SignedIn += new ProfileHandlerClass.SignIn(OnSignIn);


            ProfileOne.SignedOut += new ProfileHandlerClass.SignOut(OnSignOut);

            Platform_Presents_File_Handler = new Presets_Saving_Loading_Class(this);



            base.LoadContent();
        }

        /// <summary>
        /// Request flags, all false at start. LoadLevelStart is the only method here that sets any
        /// of them; it raises _Thread_LoadLevelStart and copies its argument into the private
        /// _Thread_Load_CheckPoints.
        /// </summary>
        private bool _Thread_Load_CheckPoints = false;
        public bool _Thread_CreateLevelStart = false;
        public bool _Thread_CreateCheckPoint = false;
        public bool _Thread_LoadCheckPoint = false;
        public bool _Thread_LoadLevelStart = false;

        public bool _Thread_Physics_LoadMapRequest = false;
        public bool _Thread_Physics_SaveMapRequest = false;
        /// <summary>
        /// Save path paired with _Thread_Physics_SaveMapRequest; it is null until assigned.
        /// </summary>
        public string _Thread_Physics_SavePath;


        public bool _Thread_Phyiscs_Prossesing_Load = false;
        public bool _Thread_Phyiscs_Prossesing_Save = false;


        /// <summary>
        /// AutoResetEvent: each Set releases one waiting thread and the event returns to
        /// unsignalled by itself, so one Set hands over exactly one wait. Both events start
        /// unsignalled (false).
        /// </summary>
        AutoResetEvent PhysicsStartThread = new AutoResetEvent(false);

        AutoResetEvent RenderStartThread = new AutoResetEvent(false);


        public bool _Can_Operate = false;
        public bool _Can_Load = false;

        private Vector2 clickLoc;
        /// <summary>
        /// Starts as Rectangle.Empty, with all four values zero.
        /// </summary>
        private Rectangle dragarea = Rectangle.Empty;
        public bool loadreq;
        public GameTime GloableTimeSpan;
        private bool deleteobj;
        private byte TypeSelected;
        private float damage;

        private bool IsGettingKeyboardInput;
        private bool SaveCompleate;
        private bool WaitForUsrConfermation;
        private string UsrPathname;
        private string WaitForUsrPathName;
        public bool LoadFromFile;
        public bool DeleteFile;
        private string[] filenames;
        private bool LoadAMapFile;
        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        private string xboxsubstring = "";
        private bool leveleditorloadreq;
        private bool leveleditosavereq;
        private string leveleditorcurrentfilename;
        public bool CompletedLevel;

        private int Level_Editor_Presets_Offset;
        private bool Level_Editor_Is_Selecting_Moving_Start;
        private bool Level_Editor_Is_Selecting_Moving_End;
        private bool Showing_Level_Editor_Help;
        private byte Current_Level_Editor_Help;

        public bool isdieing;
        private bool Movingview;
        private bool retry;
        private bool restart;
        private bool exitgame;
        private float timesincetick;

        public bool Level_Editor_Platform_Selected;
        /// <summary>
        /// Holds up to Level_Editor_Max_Points (40) points; Level_editor_Points_Poiner starts at
        /// zero.
        /// </summary>
        private Vector2[] Level_Editor_Points = new Vector2[Level_Editor_Max_Points];
        private int Level_editor_Points_Poiner;
        private bool Level_Editor_PoligonMode;
        private byte Level_Editor_Number_Of_Tiles = 40;
        private byte Level_Editor_Tile_Selected;
        private byte Level_Editor_Tile_Layer_Selected;
        private byte Level_Editor_Current_Tile_Layer_Selected;
        private int Level_Editor_Curren_Platform_Selected;
        private int filenumberselected;
        private int filenameoffset;
        public byte Level_Editor_Setting_Camera_Bounds;

        /// <summary>
        /// All six editor selection filters start as true.
        /// </summary>
        private bool Level_Editor_Can_Select_Objects = true;
        private bool Level_Editor_Can_Select_Gravity_Fields = true;
        private bool Level_Editor_Can_Select_Regions = true;
        private bool Level_Editor_Can_Select_Teleporters = true;
        private bool Level_Editor_Can_Select_Switchs = true;
        private bool Level_Editor_Can_Select_RollingStones = true;

        private Rectangle Game_Draw_Platform_Buffer;
        private Vector2 Game_Draw_Temp = Vector2.Zero;
        private int _night_amout;

        public bool AdminMode;
        private byte adminmodecounter;
        private string GamerTagToRemove = "";
        private string LevelToRemove = "";
        private long ScoreToRemover;


        protected override void UnloadContent()
        {
        }
        
        
        /// <summary>
        /// Records a request to load the level start and returns at once; nothing is loaded inside
        /// this call. The argument is copied into _Thread_Load_CheckPoints, and GotCheckPoint is
        /// cleared on every call, so it reads false straight after either LoadLevelStart(true) or
        /// LoadLevelStart(false).
        /// </summary>
        public void LoadLevelStart(bool _LoadCheckpoint)
        {
            _Thread_LoadLevelStart = true;
            _Thread_Load_CheckPoints = _LoadCheckpoint;
            GotCheckPoint = false;
            



        }
    }
}
