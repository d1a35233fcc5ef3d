using System;
using System.Linq;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ProjectMercury;
using ProjectMercury.Renderers;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Storage;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
     #region"Admin"
        /// <summary>
        /// Handles the admin screen that picks a gamertag, score and level to clear from the online
        /// high score table; fields 0 to 2 open the keyboard prompts and D checks the entry.
        /// </summary>
        public void UpdateAdminMode()
        {
            // Backspace leaves admin and debug mode and blanks all three fields, so the next visit
            // to the screen starts empty.
            if (kb.IsKeyDown(Keys.Back))
            {
                AdminMode = false;
                DebugMode = false;
                // Copying the keyboard state here stops the same Backspace press from being read
                // again as a fresh press on the next check.
                lastkb = kb;
                GamerTagToRemove = "";
                ScoreToRemover = 0;
                LevelToRemove = "";
            }
            // Each arrow key acts only on the frame it goes down, so holding it moves the
            // selection by one field and not one per frame.
            if (kb.IsKeyDown(Keys.Left) && lastkb.IsKeyUp(Keys.Left) && adminmodecounter > 0)
            {
                adminmodecounter--;
            }
            // The counter can reach 3, but only values 0 to 2 open a prompt, so Enter does nothing
            // on the fourth position.
            if (kb.IsKeyDown(Keys.Right) && lastkb.IsKeyUp(Keys.Right) && adminmodecounter < 3)
            {
                adminmodecounter++;
            }
            // The prompts are never opened in trial mode; the input comes back through the
            // GetGamerTag, GetScore and GetLevelid callbacks.
            if (kb.IsKeyDown(Keys.Enter) && lastkb.IsKeyUp(Keys.Enter) && !Guide.IsTrialMode)
            {
                if (adminmodecounter == 0)
                {
                    Guide.BeginShowKeyboardInput(ProfileOne.Controler, "Enter Gamertag", "Please enter the gamertag that you wish to remove", null, GetGamerTag, GamerTagToRemove);
                }
                if (adminmodecounter == 1)
                {
                    Guide.BeginShowKeyboardInput(ProfileOne.Controler, "Enter Score", "Please enter the score that you wish to remove", null, GetScore, ScoreToRemover);
                }
                if (adminmodecounter == 2)
                {
                    Guide.BeginShowKeyboardInput(ProfileOne.Controler, "Enter Level", "Please enter the level that contains the data you wish to remove", null, GetLevelid, LevelToRemove);
                }
            }
            // D checks the three fields against the player's entries on the global table; a
            // matching entry only blanks the fields here.
            if(kb.IsKeyDown(Keys.D) && lastkb.IsKeyUp(Keys.D))
            {
                bool NoScoreExist = true;
                bool NoLevelExist = true;
                // A score of 0 counts as not set, so a real score of zero can never be picked for
                // clearing.
                if (GamerTagToRemove != "" && ScoreToRemover != 0 && LevelToRemove != "")
                {
                    // At most 50 entries are read back for the player; unused slots stay null and
                    // are skipped in the loop.
                    Highscores.Highscore[] Scores = new Highscores.Highscore[50];
                    int Returned = GloableScores.GetHighscores(Scores, GamerTagToRemove);
                    if(Returned > 0)
                    {
                        foreach(Highscores.Highscore Score in Scores)
                        {
                            if (Score != null)
                            {
                                // The score is matched on its absolute value as well as its exact
                                // value, so a stored -120 matches an entered 120.
                                if ((Math.Abs(Score.Score) == ScoreToRemover && Score.Message == LevelToRemove) || (Score.Score == ScoreToRemover && Score.Message == LevelToRemove))
                                {
                                    // Once the fields are blanked, later entries in the loop are
                                    // compared against the empty values and can no longer match.
                                    GamerTagToRemove = "";
                                    ScoreToRemover = 0;
                                    LevelToRemove = "";
                                    NoScoreExist = false;
                                    NoLevelExist = false;
                                }
                                else
                                {
                                    // These flags are only cleared by entries that did not match
                                    // fully, so they can report which part of the entry was wrong.
                                    if (Score.Score == ScoreToRemover || Math.Abs(Score.Score) == ScoreToRemover)
                                    {
                                        NoScoreExist = false;
                                    }
                                    if (Score.Message == LevelToRemove)
                                    {
                                        NoLevelExist = false;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // The "player does not exist" message is not shown while another message
                        // is already up.
                        if(!MessageBoxHander.Is_Showing_Msg){ MessageBoxHander.NewMsg("Error", "Player does not exist"); }
                    }
                }
                else
                {
                    MessageBoxHander.NewMsg("Error", "Some fields are blank.", "Please fill in all blank fields.");
                }
                // Only one error shows at a time: the blank-fields or missing-player message comes
                // first, then score, then level. A matched entry shows none.
                if (!MessageBoxHander.Is_Showing_Msg)
                {
                    if (NoScoreExist)
                    {
                        MessageBoxHander.NewMsg("Error", "Score does not exist for the player");
                    }
                    if (!MessageBoxHander.Is_Showing_Msg)
                    {
                        if (NoLevelExist)
                        {
                            MessageBoxHander.NewMsg("Error", "Level does not exist for the player");
                        }
                    }
                }
            }
        }
        #endregion;
        #region"Bike Classes"
        /// <summary>
        /// Holds the settings and colours for one bike: boost length, acceleration, boost power,
        /// the tokens needed to unlock it, and its two colours.
        /// </summary>
        public class BikeSetClasses
        {
            public float _Boost_Length;
            public float _Acceleration;
            public float _Boost_Power;
            public Color _Main_Color;
            public Color _Second_Color;
            public byte _Tokens_Req;
            /// <summary>
            /// The third argument is stored as boost power.
            /// </summary>
            public BikeSetClasses(float BoostLength, float Acc, float BoostPower, byte TokesRequried, Color PrimaryColor, Color SecondryColor)
            {
                _Boost_Length = BoostLength;
                _Acceleration = Acc;
                _Boost_Power = BoostPower;
                _Tokens_Req = TokesRequried;
                _Main_Color = PrimaryColor;
                _Second_Color = SecondryColor;
            }

        }
        #endregion
    }
    #region"Profile"
    /// <summary>
    /// The saved profile written as XML. Its array sizes must match the fixed loops in the
    /// constructor and in ProfileData.Load: 25 personal bests, 4 stages of 5 levels with 10 tokens
    /// each, and 20 entries per medal set.
    /// </summary>
    [Serializable]
    public struct Datuma
    {
        public SavingTokenStur[] EasyStages;
        public byte Number_Of_Bikes_Own;
        public byte current_Bike_Selected;
        public bool[] Golds, Silvers, bronze;
        public byte Tutorial_Pos;
        public bool ShowenGarage;
        public byte _Music_Volume, _Effect_Volume, _Rumble_Level;
        public float[] _Personal_Bests;
        public Color[] Bike_Primary_Colours;
        public Color[] Bike_Secondry_Colours;
        /// <summary>
        /// Copies the current game state into a new snapshot, just before it is saved.
        /// </summary>
        public Datuma(Game1 parent)
        {
            Bike_Primary_Colours = new Color[parent._Get_Max_Bikes];
            Bike_Secondry_Colours = new Color[parent._Get_Max_Bikes];
            for (int i = 0; i < parent._Get_Max_Bikes; i++)
            {
                Bike_Primary_Colours[i] = parent._BikeSet[i]._Main_Color;
                Bike_Secondry_Colours[i] = parent._BikeSet[i]._Second_Color;
            }
            _Personal_Bests = new float[25];
            for (int i = 0; i < 25; i++)
            {
                this._Personal_Bests[i] = parent.Menus._Personal_Best[i];
            }
            // The volumes and rumble level are cut down to bytes here, so any fractional part is
            // lost when saved.
            this._Music_Volume = (byte)parent.Soundsystem.MusicVolume;
            this._Effect_Volume = (byte)parent.Soundsystem.EffectSystem.EffectVolume;
            this._Rumble_Level = (byte)parent.RumbleLevel;
            this.ShowenGarage = parent.Menus.ShowGarageTutorial;
            #region "Easy Stages"
            // The elements are structs, so each stage's Levels array must be created before its
            // token arrays can be filled in.
            EasyStages = new SavingTokenStur[4];
            EasyStages[0].Levels = new SavingTokenStur.SavingLevelStur[5];
            EasyStages[1].Levels = new SavingTokenStur.SavingLevelStur[5];
            EasyStages[2].Levels = new SavingTokenStur.SavingLevelStur[5];
            EasyStages[3].Levels = new SavingTokenStur.SavingLevelStur[5];
            for (int i = 0; i < 4; i++)
            {
                for (int y = 0; y < 5; y++)
                {
                    this.EasyStages[i].Levels[y].Tokens = new bool[10];
                    // The 2D token grid [level, token] for each map is flattened into one bool
                    // array per level, because XmlSerializer cannot write multidimensional arrays.
                    for (byte T = 0; T < 10; T++) { this.EasyStages[i].Levels[y].Tokens[T] = parent.Menus.Maps[i].TokensCollected[y, T]; }
                }
            }
            #endregion
            this.Number_Of_Bikes_Own = parent._Number_Of_Bikes_Own;
            this.current_Bike_Selected = parent.Menus.CurrentBike;
            Golds = new bool[20];
            Silvers = new bool[20];
            bronze = new bool[20];
            for (int i = 0; i < 20; i++)
            {
                Golds[i] = parent.Menus.Golds[i];
                Silvers[i] = parent.Menus.Silvers[i];
                bronze[i] = parent.Menus.bronze[i];
            }
            this.Tutorial_Pos = parent._Showing_Tutorial_Number;
        }
    }
    /// <summary>
    /// The tokens of one map in the profile: a level per stage, each with its token flags.
    /// </summary>
    [Serializable]
    public struct SavingTokenStur
    {
        public SavingLevelStur[] Levels;
        [Serializable]
        public struct SavingLevelStur
        {
            public bool[] Tokens;
        }
    }
    /// <summary>
    /// class for saving the profile data
    /// </summary>
    [Serializable]
    public class ProfileData
    {
        /// <summary>
        /// the profile read by Load or written by Save
        /// </summary>
        public Datuma Profile;
        public Game1 parent;
        /// <summary>
        /// Keeps the game so that loading can write values straight into its menus, sound system
        /// and bike set.
        /// </summary>
        public ProfileData(Game1 TheParent)
        {
            parent = TheParent;
        }
        /// <summary>
        /// load a level from the file and storage device
        /// </summary>
        /// <param name="file">the files name</param>
        /// <param name="device">the selected storage device</param>
        public void Load(string file, StorageDevice device)
        {
            // Without a storage device there is nothing to read.
            if (file != null && device != null)
            {
                // Combine paths to the given file.
                StorageContainer container = null;
                string filename;
                // The container opened here also gives the path to Storage_Loc; the using block
                // disposes it once loading ends.
                if (device != null)
                {
                    container = device.OpenContainer("Old School Racer");
                    parent.Storage_Loc = container.Path;
                }
                using (container)
                {

                    filename = Path.Combine(container.Path, file);

                    //clear the profile
                    Profile = new Datuma();

                    //check it exists
                    if (File.Exists(filename))
                    {
                        //load the file and deal with it
                        using (FileStream stream = File.Open(filename, FileMode.Open, FileAccess.Read))
                        {
                            XmlSerializer serializer = new XmlSerializer(typeof(Datuma));
                            // Older or partial saves can leave arrays out; these deserialize as
                            // null, so each block below checks for null before copying.
                            Profile = (Datuma)serializer.Deserialize(stream);
                            int i;
                            // The colour arrays are read by bike index, so a save holding fewer
                            // bikes than _Get_Max_Bikes would fail here.
                            for (i = 0; i < parent._Get_Max_Bikes; i++)
                            {
                                if (Profile.Bike_Primary_Colours != null)
                                {
                                    parent._BikeSet[i]._Main_Color = Profile.Bike_Primary_Colours[i];
                                    parent._BikeSet[i]._Second_Color = Profile.Bike_Secondry_Colours[i];
                                }

                            }
                            for (i = 0; i < 25; i++)
                            {
                                if (Profile._Personal_Bests != null)
                                { parent.Menus._Personal_Best[i] = Profile._Personal_Bests[i]; }
                            }
                            parent.Soundsystem.MusicVolume = Profile._Music_Volume;
                            parent.Soundsystem.EffectSystem.EffectVolume = Profile._Effect_Volume;
                            parent.RumbleLevel = Profile._Rumble_Level;
                            parent.Menus.ShowGarageTutorial = Profile.ShowenGarage;
                            byte y;
                            int T;
                            for (i = 0; i < 4; i++)
                            {
                                for (y = 0; y < 5; y++)
                                {
                                    for (T = 0; T < 10; T++)
                                    {
                                        if (Profile.EasyStages != null)
                                        {
                                            if (Profile.EasyStages[i].Levels != null)
                                            {
                                                parent.Menus.Maps[i].TokensCollected[y, T] = Profile.EasyStages[i].Levels[y].Tokens[T];
                                            }
                                        }
                                    }
                                }
                            }
                            // A bike count of 0 is raised to 1, so the player always has at least
                            // the first bike.
                            parent._Number_Of_Bikes_Own = Profile.Number_Of_Bikes_Own;
                            parent.Menus.CurrentBike = Profile.current_Bike_Selected;

                            if (parent._Number_Of_Bikes_Own == 0) { parent._Number_Of_Bikes_Own = 1; }
                            parent.Menus.NumberOfBikesUnlocked = parent._Number_Of_Bikes_Own;
                            if (Profile.Golds != null && Profile.Silvers != null && Profile.bronze != null)
                            {
                                for (i = 0; i < 20; i++)
                                {
                                    parent.Menus.Golds[i] = Profile.Golds[i];
                                    parent.Menus.Silvers[i] = Profile.Silvers[i];
                                    parent.Menus.bronze[i] = Profile.bronze[i];
                                }
                            }
                            // Tutorial position 0 counts as not started and becomes step 1; the
                            // tutorial stays on until the position reaches 9.
                            parent._Showing_Tutorial_Number = Profile.Tutorial_Pos;
                            parent._Showing_Tutorial = false;
                            if (parent._Showing_Tutorial_Number == 0) { parent._Showing_Tutorial_Number = 1; }
                            if (parent._Showing_Tutorial_Number < 9) { parent._Showing_Tutorial = true; }
                            parent.Soundsystem.UpdateVolume();
                            // The master effect volume is the saved 0–10 byte divided by 10; for
                            // example, 7 gives 0.7.
                            SoundEffect.MasterVolume = Profile._Effect_Volume / 10.0f;

                        }

                    }
                }


            }
        }
        /// <summary>
        /// save the profile to the file and the storage device
        /// </summary>
        /// <param name="file">the file to save to</param>
        /// <param name="device">the selected storage device</param>
        public void Save(string file, bool loadfromstoragedevice, StorageDevice device)
        {
            using (StorageContainer container = device.OpenContainer("Old School Racer"))
            {
                if (container != null)
                {
                    parent.Storage_Loc = container.Path;

                }
                string filename;
                // Combine paths to the given file.
                filename = Path.Combine(container.Path, file);
                // The save is only written when more than 153600 bytes (150 KB) are free;
                // otherwise the player sees a message and the old file stays.
                if (container.StorageDevice.FreeSpace > 153600)
                {
                    // Create the file.
                    using (FileStream stream = File.Open(filename, FileMode.Create))
                    {
                        Profile = new Datuma(parent);
                        XmlSerializer serializer = new XmlSerializer(typeof(Datuma));
                        serializer.Serialize(stream, Profile);
                    }
                }
                else
                {
                    parent.MessageBoxHander.NewMsg("Error", "Not enough free space to save progress.", "Please free up some space in order", "to save your progress");

                }
            }
        }
    }
    #endregion
    #region"Animated Texture"
    /// <summary>
    /// A sprite sheet with frames laid out side by side in one row. Each frame is the texture width
    /// divided by the frame count, and the full texture height.
    /// </summary>
    public class AnimatedTexture2D
    {
        public bool animate = true;
        private const int maxframes = 30;
        private int numberofframes;
        private Texture2D sprite;
        private int width;
        private int curframe;
        private double lasttime;
        private float delay;
        /// <summary>
        /// get the width of each animation frame
        /// </summary>
        public int FrameWidth { get { return this.width; } }
        /// <summary>
        /// get the texture width
        /// </summary>
        public int Width { get { return this.sprite.Width; } }
        /// <summary>
        /// get the texture height
        /// </summary>
        public int Height { get { return this.sprite.Height; } }
        /// <summary>
        /// the current frame of the animation
        /// </summary>
        public int getframe { get { return this.curframe; } }
        /// <summary>
        /// how fast we go from one frame to the next
        /// </summary>
        public float getdelay { get { return this.delay; } }
        /// <summary>
        /// inialise the animated texture
        /// </summary>
        /// <param name="loadtexture">the texture we are loading</param>
        /// <param name="numofframes">number of frames in the sprite sheet</param>
        /// <param name="framedelay">how fast it runs from one frame to the next</param>
        public AnimatedTexture2D(Texture2D loadtexture, int numofframes, float framedelay)
        {
            sprite = loadtexture;
            // The frame width comes from the full requested count before it is capped; for
            // example, 640 px with 8 frames gives 80 px frames.
            width = loadtexture.Width / numofframes;
            numberofframes = numofframes;
            // At most 30 frames are played, even if the sheet holds more.
            if (numberofframes > maxframes) { numberofframes = maxframes; }
            delay = framedelay;
        }
        /// <summary>
        /// resume or pause the animation
        /// </summary>
        public void Pause()
        {
            // Toggles instead of setting, so calling it twice resumes the animation.
            animate = !animate;
        }
        /// <summary>
        /// change the delay of the animation
        /// </summary>
        /// <param name="newdelay">the new delay to use</param>
        public void ChangeDelay(float newdelay)
        {
            this.delay = newdelay;
            // The delay is kept at 80 ms or more here, but the constructor stores any value it is
            // given.
            if (this.delay < 80) { this.delay = 80; }
        }
        /// <summary>
        /// set the current frame of the animation to a new windows
        /// </summary>
        /// <param name="theframenum">the new frame to use</param>
        public void SetFrame(int theframenum)
        {
            // The frame is clamped to the range 0 to numberofframes - 1.
            this.curframe = theframenum;
            if (curframe >= numberofframes)
            {
                curframe = numberofframes - 1;
            }
            if (curframe < 0) { curframe = 0; }
        }
        /// <summary>
        /// draw the animated sprite
        /// sprite gets drawn at position pos.x - pos.x + frame width. height and
        /// color uses color provided
        /// this method animates the sprite
        /// </summary>
        /// <param name="time">the game time for animation purposes</param>
        /// <param name="spritebatch">the currently running sprite batch</param>
        /// <param name="pos">where to draw the sprite</param>
        /// <param name="col">the color to draw it with</param>
        public void Draw(GameTime time, SpriteBatch spritebatch, Vector2 pos, Color col)
        {
            if (animate)
            {
                // Advances at most one frame per call, however much time has passed; the frame
                // wraps back to 0 after the last one.
                if (lasttime + delay <= time.TotalGameTime.TotalMilliseconds)
                {
                    lasttime = time.TotalGameTime.TotalMilliseconds;
                    curframe++;
                    if (curframe >= numberofframes)
                    {
                        curframe = 0;
                    }
                }
            }
            spritebatch.Draw(sprite, new Rectangle(Convert.ToInt32(pos.X),Convert.ToInt32(pos.Y),width,sprite.Height), new Rectangle(curframe * width, 0, width,
               sprite.Height), col);

        }
        /// <summary>
        /// Draws the given frame without moving the animation on; the frame number is not
        /// range-checked.
        /// </summary>
        public void DrawFrame(byte renderframe, ref SpriteBatch spritebatch, Vector2 pos, Color col)
        {
            spritebatch.Draw(sprite, new Rectangle(Convert.ToInt32(pos.X), Convert.ToInt32(pos.Y), width, sprite.Height), new Rectangle(renderframe * width, 0, width,
               sprite.Height), col);
        }
        public void DrawFrame(byte renderframe, ref SpriteBatch spritebatch, Vector2 pos, Color col,Vector2 center,float rotation)
        {
            spritebatch.Draw(sprite, new Rectangle(Convert.ToInt32(pos.X), Convert.ToInt32(pos.Y), width, sprite.Height), new Rectangle(renderframe * width, 0, width,
               sprite.Height), col,rotation,center,SpriteEffects.None,0.0f);
        }
        public void DrawFrame(byte renderframe, ref SpriteBatch spritebatch, Vector2 pos, Color col,float scale)
        {
            spritebatch.Draw(sprite, pos, new Rectangle(renderframe * width, 0, width,
               sprite.Height), col,0.0f,Vector2.Zero,scale,SpriteEffects.None,0.0f);
        }
        /// <summary>
        /// draw the animated sprite
        /// sprite gets drawn at position pos.x - pos.x + frame width. height and
        /// color uses color provided
        /// this method animates the sprite
        /// </summary>
        /// <param name="time">the game time for animation purposes</param>
        /// <param name="spritebatch">the currently running sprite batch</param>
        /// <param name="pos">where to draw the sprite</param>
        /// <param name="col">the color to draw it with</param>
        /// <param name="Scale">the scale to draw at (1.0f is default)</param>
        public void Draw(GameTime time, SpriteBatch spritebatch, Vector2 pos, Color col,Vector2 Scale)
        {
            if (animate)
            {
                if (lasttime + delay <= time.TotalGameTime.TotalMilliseconds)
                {
                    lasttime = time.TotalGameTime.TotalMilliseconds;
                    curframe++;
                    if (curframe >= numberofframes)
                    {
                        curframe = 0;
                    }
                }
            }
            spritebatch.Draw(sprite, new Rectangle(Convert.ToInt32(pos.X), Convert.ToInt32(pos.Y), Convert.ToInt32(width * Scale.X), Convert.ToInt32(sprite.Height * Scale.Y)), new Rectangle(curframe * width, 0, width,
               sprite.Height), col);
        }
        public void Draw(GameTime time, SpriteBatch spritebatch, Rectangle pos, Color col)
        {
            if (animate)
            {
                if (lasttime + delay <= time.TotalGameTime.TotalMilliseconds)
                {
                    lasttime = time.TotalGameTime.TotalMilliseconds;
                    curframe++;
                    if (curframe >= numberofframes)
                    {
                        curframe = 0;
                    }
                }
            }
            spritebatch.Draw(sprite, pos, new Rectangle(curframe * width, 0, width,
                sprite.Height), col);
        }
        /// <summary>
        /// draw the animated sprite
        /// sprite gets drawn at position pos.x - pos.x + frame width. height and
        /// color uses color provided
        /// this method animates the sprite
        /// </summary>
        /// <param name="time">the game time for animation purposes</param>
        /// <param name="spritebatch">the currently running sprite batch</param>
        /// <param name="pos">where to draw the sprite</param>
        /// <param name="col">the color to draw it with</param>
        /// <param name="Scale">the scale to draw at (1.0f is default)</param>
        /// <param name="rotation">the ammount to rotate the animation</param>
        /// <param name="se">the sprite effects</param>
        public void Draw(GameTime time, SpriteBatch spritebatch, Vector2 pos, Color col,Vector2 Scale,float rotation,SpriteEffects se)
        {
            if (animate)
            {
                if (lasttime + delay <= time.TotalGameTime.TotalMilliseconds)
                {
                    lasttime = time.TotalGameTime.TotalMilliseconds;
                    curframe++;
                    if (curframe >= numberofframes)
                    {
                        curframe = 0;
                    }
                }
            }
            // The position is multiplied by the scale too, and the origin is the centre of one
            // frame, found from the texture width divided by twice the frame count.
            spritebatch.Draw(sprite,new Rectangle(Convert.ToInt32(pos.X * Scale.X),Convert.ToInt32(pos.Y * Scale.Y),Convert.ToInt32(width * Scale.X),Convert.ToInt32(sprite.Height*Scale.Y)), new Rectangle(curframe * width, 0, width,
               sprite.Height), col,rotation,new Vector2((sprite.Width/(numberofframes*2)),(sprite.Height/2)),se,0.0f);
        }
        public void Draw(GameTime time, SpriteBatch spritebatch, Vector2 pos, Color col, float Scale, float rotation, SpriteEffects se)
        {
            if (animate)
            {
                if (lasttime + delay <= time.TotalGameTime.TotalMilliseconds)
                {
                    lasttime = time.TotalGameTime.TotalMilliseconds;
                    curframe++;
                    if (curframe >= numberofframes)
                    {
                        curframe = 0;
                    }
                }
            }
            // Same as the overload above, with one scale for both axes.
            spritebatch.Draw(sprite, new Rectangle(Convert.ToInt32(pos.X * Scale), Convert.ToInt32(pos.Y * Scale), Convert.ToInt32(this.FrameWidth * Scale), Convert.ToInt32(sprite.Height * Scale)), new Rectangle(curframe * width, 0, width,
               sprite.Height), col, rotation, new Vector2((sprite.Width / (numberofframes * 2)), (sprite.Height / 2)), se, 0.0f);
        }
        /// <summary>
        /// draw the animated sprite
        /// sprite gets drawn at position pos.x - pos.x + frame width. height and
        /// color uses color provided
        /// this method animates the sprite
        /// </summary>
        /// <param name="time">the game time for animation purposes</param>
        /// <param name="spritebatch">the currently running sprite batch</param>
        /// <param name="pos">where to draw the sprite</param>
        /// <param name="col">the color to draw it with</param>
        /// <param name="Scale">the scale to draw at (1.0f is default)</param>
        /// <param name="rotation">the ammount to rotate the animation</param>
        /// <param name="se">the sprite effects</param>
        public void Draw(GameTime time, SpriteBatch spritebatch, Vector2 pos, Color col, float Scale,Vector2 Pivot, float rotation, SpriteEffects se)
        {
            if (animate)
            {
                if (lasttime + delay <= time.TotalGameTime.TotalMilliseconds)
                {
                    lasttime = time.TotalGameTime.TotalMilliseconds;
                    curframe++;
                    if (curframe >= numberofframes)
                    {
                        curframe = 0;
                    }
                }
            }
            // The position is scaled and the pivot is used as the rotation origin as it is given.
            spritebatch.Draw(sprite, new Rectangle(Convert.ToInt32(pos.X * Scale), Convert.ToInt32(pos.Y * Scale), Convert.ToInt32(width * Scale), Convert.ToInt32(this.Height * Scale)), new Rectangle(curframe * width, 0, width,
               sprite.Height), col, rotation, Pivot, se, 0.0f);
        }
    }
    #endregion
}
