/*
 * Drives the game's front-end screens: a splash screen, the main, play and options lists, the
 * time-trial and challenge lists, the garage with its colour picker, and the post-race summary.
 * Update and Draw each branch on the CurrentMenu string, or on ShowingSummaryScrren and
 * ShowingBike, and most screen changes clear the shared Menus list and add the new screen's
 * buttons, so Menus.Current_Option is read against whichever list was built last. Level and score
 * keys are DifStages plus the stage index, such as "hard2", and that one key links AddSpeedRun or
 * AddGameSpeedRun, GetTop50 and the drawn Top50 table. Medal and personal-best tables are indexed
 * by difficulty times five plus stage. OnCompleteLevel records a finished run and opens the
 * summary, whose keys retry, return to the list or open the garage; the OpacicTimer pulse field is
 * shared by the splash, garage and summary drawers.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Audio;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    /// <summary>
    /// Holds the menu state for the player: the current screen name, the shared button list, the
    /// medal, token and personal-best tables, and the garage selection. Input states, the sprite
    /// batch, fonts and sound are all read through the game object passed to the constructor.
    /// </summary>
    public class MenuClass
    {
        /// <summary>
        /// Page size of the high-score table: DrawTimeTrialLevels shows this many rows, and X and Y
        /// in UpdateTimeTrialLevels move ScoresShowing by this amount.
        /// </summary>
        private const Int32 MaxButtons = 10;
        public Texture2D ColourPicker, ColourPicker_Selection;
        /// <summary>
        /// Screen selector compared as a string in Update, Draw and OnCompleteLevel. A value
        /// matching no branch leaves Update running only Menus.Update and Draw showing only the
        /// background and the button list.
        /// </summary>
        public string CurrentMenu = "splashscreen";
        /// <summary>
        /// Layers of the garage bike picture: DrawGarage draws index 0 untinted, then 1 and 2
        /// tinted with the bike's second and main colours. The constructor loads indices 0 to 3.
        /// </summary>
        public Texture2D[] BikeIcons = new Texture2D[10];
        /// <summary>
        /// Background slideshow pictures. The constructor fills slots 0 to 3, OnCompleteLevel
        /// writes race screenshots into later slots, and Draw jumps back to slot 0 when it reaches
        /// an empty slot.
        /// </summary>
        public Texture2D[] Screens = new Texture2D[10];
        private Texture2D Gui_Main_Menu;
        private Texture2D Gui_Press_A_To_Start;
        Game1 Parent;
        public MenuHanderClass Menus;
        /// <summary>
        /// Milliseconds into the current slideshow picture's six-second cycle; Draw advances it by
        /// the frame's elapsed time.
        /// </summary>
        float _Bg_Scr_Timer = 0;
        Int32 _Current_Bg_Scr = 0;
        /// <summary>
        /// Next Screens slot that OnCompleteLevel writes; it starts at 4, just past the loaded
        /// pictures, and wraps from 9 to 0.
        /// </summary>
        public Int32 _Next_Bg_To_Add_To = 4;
        Texture2D TutorialInfo;
        Texture2D TutorialInfo2;
        Texture2D behindtext;
        Texture2D RightArrow;
        Texture2D Credits;
        /// <summary>
        /// While true, the options screen shows the credits picture, and Update and Draw both skip
        /// the shared button list.
        /// </summary>
        Boolean DrawCredits;
        /// <summary>
        /// Medal thresholds in whole seconds, indexed difficulty * 5 + stage: 0 to 4 easy, 5 to 9
        /// normal, 10 to 14 hard, 15 to 19 wacky. DrawSummaryScreen turns them into TimeSpan values
        /// and awards a medal only when the run is strictly faster.
        /// </summary>
        public float[] Gold_Times = new float[20];
        public float[] Silver_Times = new float[20];
        public float[] bronze_Times = new float[20];
        /// <summary>
        /// Medal flags with the same indexing as the thresholds; DrawTimeTrialLevels shows only the
        /// best medal held for each stage.
        /// </summary>
        public bool[] Golds = new bool[20];
        public bool[] Silvers = new bool[20];
        public bool[] bronze = new bool[20];
        /// <summary>
        /// One token map per difficulty, in the order easy, normal, hard, wacky; the challenges
        /// have no map.
        /// </summary>
        public MapClass[] Maps = new MapClass[4];
        /// <summary>
        /// Personal bests indexed like the medal tables, with slots 20 to 24 for the challenges.
        /// Timed entries hold TimeSpan ticks, where 0 means no run yet; challenge entries hold the
        /// highest score.
        /// </summary>
        public float[] _Personal_Best = new float[25];
        /// <summary>
        /// Count of rows in Parent.Top50 after GetTop50 filters it; it bounds every loop over that
        /// table.
        /// </summary>
        int numberoftimeruns;
        /// <summary>
        /// Folder and key prefixes chosen by position in the difficulty list, so
        /// Menus.Current_Option 0 to 4 there picks easy through games.
        /// </summary>
        public string[] difficutlystages = { "easy", "normal", "hard", "wacky", "games" };
        /// <summary>
        /// Prefix of the chosen difficulty. It names the level folder and file, and with the stage
        /// index appended it forms the score key, for example "wacky3".
        /// </summary>
        public string DifStages;
        /// <summary>
        /// Index of the first high-score row on screen; it is always a multiple of MaxButtons.
        /// </summary>
        Byte ScoresShowing = 0;
        Int32 _CurrentDiffInt = 0;
        /// <summary>
        /// Bike count recorded as unlocked. DrawSummaryScreen and OnCompleteLevel compare the
        /// affordable count against it to announce new bikes, and UpdateGarage raises it when it
        /// recounts.
        /// </summary>
        public Byte NumberOfBikesUnlocked = 1;
        /// <summary>
        /// Bike whose stats were last copied to Player1 by the garage.
        /// </summary>
        public Byte CurrentBike = 0;
        /// <summary>
        /// While true, UpdateGarage hands all input to UpdateCustomize and DrawGarage draws the
        /// colour picker on top.
        /// </summary>
        Boolean CustomizeMode = false;
        /// <summary>
        /// Index into Colours for the main colour row, kept between 0 and 7.
        /// </summary>
        Int32 CustomizeSelecotn = 0;
        /// <summary>
        /// Index into Colours for the second colour row, kept between 0 and 7.
        /// </summary>
        Int32 CustomizeSelecotn2 = 0;
        /// <summary>
        /// Bike the garage cursor is on; it can rest on a locked bike so that bike's requirement
        /// can be read.
        /// </summary>
        public Byte CurrentBikeSelected = 0;
        /// <summary>
        /// Token total recomputed by Tokens_Collected, which also refills _Max_Tokens with the sum
        /// of every stage's token count.
        /// </summary>
        Int32 _Total_Tokens_Collected = 0;
        Int32 _Max_Tokens = 0;
        /// <summary>
        /// Garage tutorial page: 0 opens the welcome message, 1 to 5 are overlay pages, and any
        /// higher value ends the tutorial.
        /// </summary>
        public Byte GarageTutorailPointer = 0;
        /// <summary>
        /// Guards Back on the main menu. While true, the first Back press only clears it, so
        /// leaving for the splash screen takes a second press; UpdateMainMenu clears it on every
        /// frame a gamer is signed in on the chosen controller.
        /// </summary>
        Boolean waitone = true;
        public bool ShowGarageTutorial = true;
        /// <summary>
        /// Colour-picker row being edited: 1 is the main colour and 2 the second colour.
        /// </summary>
        private Byte customeizeCurentColour = 1;
        /// <summary>
        /// Set when the exit confirmation opens; UpdateMainMenu exits once the box has closed
        /// without a cancel.
        /// </summary>
        Boolean Exitreq = false;
        /// <summary>
        /// Pulse value shared by DrawSplashScreen, DrawGarage and DrawSummaryScreen, which step it
        /// by different amounts, so its value on entering a screen depends on the screen drawn
        /// before it.
        /// </summary>
        Byte OpacicTimer = 0;
        Boolean IncressOpacity = false;
        /// <summary>
        /// While true, Update and Draw show the race summary, or the garage when ShowingBike is
        /// set, instead of the CurrentMenu screen.
        /// </summary>
        public Boolean ShowingSummaryScrren = false;
        /// <summary>
        /// Eight swatches, indexed 0 to 7 to match the clamp in UpdateCustomize and the 64-pixel
        /// spacing of the selection marks in DrawCustomize.
        /// </summary>
        public Color[] Colours = new Color[]{
                                            new Color(255, 0, 0),
                                            new Color(255, 216, 0),
                                            new Color(0, 255, 33),
                                            new Color(0, 255, 255),
                                            new Color(0, 38, 255),
                                            new Color(178, 0, 255),
                                            new Color(255, 43, 209),
                                            new Color(0, 0, 0),
                 };

        /// <summary>
        /// Set by X on the summary screen to open the garage there; selecting a bike or pressing
        /// Back in the garage clears it and returns to the summary.
        /// </summary>
        public bool ShowingBike = false;
        public Boolean firstload = false;
        /// <summary>
        /// Copy of the last race's final frame, drawn darkened behind the summary; OnCompleteLevel
        /// disposes the previous copy before it makes a new one.
        /// </summary>
        public Texture2D SummaryScreenshot;
        /// <summary>
        /// Frames since the summary last refreshed the rank.
        /// </summary>
        Byte cyclecount = 0;
        /// <summary>
        /// Player's 1-based position in the filtered score table; 50 or more means the player was
        /// not found.
        /// </summary>
        Byte rank = 50;

        /// <summary>
        /// Loads the menu textures, builds the main button list, and fills in the token counts and
        /// medal thresholds that the rest of the class indexes. The Purchase button is added only
        /// in trial mode, so the main list has three or four entries.
        /// </summary>
        public MenuClass(Game1 theparent)
        {
            //Construtor loads all the required menu textures and also fills up some variables with default variables.
            Credits = theparent.Content.Load<Texture2D>("imgs\\gui\\creditsmenu");
            RightArrow = theparent.Content.Load<Texture2D>("imgs\\gui\\rightarrow");
            ColourPicker = theparent.Content.Load<Texture2D>("imgs\\gui\\colourpicker");
            ColourPicker_Selection = theparent.Content.Load<Texture2D>("imgs\\gui\\colourpickerselection");
            TutorialInfo = theparent.Content.Load<Texture2D>("imgs\\gui\\Gui_Exs");
            TutorialInfo2 = theparent.Content.Load<Texture2D>("imgs\\gui\\Gui_Exs2");
            behindtext = theparent.Content.Load<Texture2D>("imgs\\gui\\behindtext");
            Screens[0] = theparent.Content.Load<Texture2D>("imgs\\gui\\ss1");
            Screens[1] = theparent.Content.Load<Texture2D>("imgs\\gui\\ss2");
            Screens[2] = theparent.Content.Load<Texture2D>("imgs\\gui\\ss3");
            Screens[3] = theparent.Content.Load<Texture2D>("imgs\\gui\\ss4");
            BikeIcons[0] = theparent.Content.Load<Texture2D>("imgs\\gui\\bikeicon0");
            BikeIcons[1] = theparent.Content.Load<Texture2D>("imgs\\gui\\bikeicon1");
            BikeIcons[2] = theparent.Content.Load<Texture2D>("imgs\\gui\\bikeicon2");
            BikeIcons[3] = theparent.Content.Load<Texture2D>("imgs\\gui\\bikeicon3");

            // Slots 0 to 24 cover the four difficulties plus the challenge slots 20 to 24.
            for (Int32 i1 = 0; i1 < 25; i1++)
            {
                _Personal_Best[i1] = 0;
            }

            Gui_Main_Menu = theparent.Content.Load<Texture2D>("imgs\\gui\\Gui_Menu_Tiles");
            Gui_Press_A_To_Start = theparent.Content.Load<Texture2D>("imgs\\gui\\Gui_PressAToPlay");
            Parent = theparent;
            // The single button list, drawn from (480, 200); every screen's buttons are rebuilt in
            // this one object.
            Menus = new MenuHanderClass(Parent, new Vector2(480, 200));
            Menus.Add_Button("Play");
            Menus.Add_Button("Options");
            Menus.Add_Button("Exit");

            // Trial mode can end while the game runs; UpdateMainMenu removes this button once
            // IsTrialMode turns false.
            if (Guide.IsTrialMode)
            {
                Menus.Add_Button("Purchase");
            }

            // All four maps share the same textures; they differ only in the token counts set
            // below.
            Maps[0] = new MapClass(Parent.Content.Load<Texture2D>("imgs\\gui\\maps\\easylevels"), Parent.Content.Load<Texture2D>("imgs\\gui\\maps\\dot"), Parent);
            Maps[1] = new MapClass(Parent.Content.Load<Texture2D>("imgs\\gui\\maps\\easylevels"), Parent.Content.Load<Texture2D>("imgs\\gui\\maps\\dot"), Parent);
            Maps[2] = new MapClass(Parent.Content.Load<Texture2D>("imgs\\gui\\maps\\easylevels"), Parent.Content.Load<Texture2D>("imgs\\gui\\maps\\dot"), Parent);
            Maps[3] = new MapClass(Parent.Content.Load<Texture2D>("imgs\\gui\\maps\\easylevels"), Parent.Content.Load<Texture2D>("imgs\\gui\\maps\\dot"), Parent);
            // Each stage's token count must stay at 10 or below, because the reset loop in
            // UpdateSplashScreen clears only 10 slots per stage in TokensCollected.
            Maps[0]._Number_Of_Stages = 5;
            // Token totals per difficulty: easy 9+9+10+8+8 = 44, normal 33, hard 30 and wacky 27,
            // so Tokens_Collected reports a maximum of 134.
            Maps[0].NumberOfTokens[0] = 9;
            Maps[0].NumberOfTokens[1] = 9;
            Maps[0].NumberOfTokens[2] = 10;
            Maps[0].NumberOfTokens[3] = 8;
            Maps[0].NumberOfTokens[4] = 8;
            Maps[1]._Number_Of_Stages = 5;
            Maps[1].NumberOfTokens[0] = 4;
            Maps[1].NumberOfTokens[1] = 10;
            Maps[1].NumberOfTokens[2] = 4;
            Maps[1].NumberOfTokens[3] = 5;
            Maps[1].NumberOfTokens[4] = 10;
            Maps[2]._Number_Of_Stages = 5;
            Maps[2].NumberOfTokens[0] = 6;
            Maps[2].NumberOfTokens[1] = 6;
            Maps[2].NumberOfTokens[2] = 7;
            Maps[2].NumberOfTokens[3] = 5;
            Maps[2].NumberOfTokens[4] = 6;
            Maps[3]._Number_Of_Stages = 5;
            Maps[3].NumberOfTokens[0] = 7;
            Maps[3].NumberOfTokens[1] = 5;
            Maps[3].NumberOfTokens[2] = 4;
            Maps[3].NumberOfTokens[3] = 5;
            Maps[3].NumberOfTokens[4] = 6;
            // Easy stage 1 example: a 22-second run beats silver (23) but not gold (20), so silver
            // is awarded; a 31-second run misses even bronze (30).
            Gold_Times[0] = 20;
            Gold_Times[1] = 15;
            Gold_Times[2] = 23;
            Gold_Times[3] = 17;
            Gold_Times[4] = 26;
            Silver_Times[0] = 23;
            Silver_Times[1] = 16;
            Silver_Times[2] = 25;
            Silver_Times[3] = 21;
            Silver_Times[4] = 33;
            bronze_Times[0] = 30;
            bronze_Times[1] = 25;
            bronze_Times[2] = 33;
            bronze_Times[3] = 25;
            bronze_Times[4] = 40;
            // Slots 5 to 9 are the normal stages.
            Gold_Times[5] = 26;
            Gold_Times[6] = 27;
            Gold_Times[7] = 37;
            Gold_Times[8] = 17;
            Gold_Times[9] = 24;
            Silver_Times[5] = 28;
            Silver_Times[6] = 32;
            Silver_Times[7] = 41;
            Silver_Times[8] = 25;
            Silver_Times[9] = 28;
            bronze_Times[5] = 37;
            bronze_Times[6] = 35;
            bronze_Times[7] = 47;
            bronze_Times[8] = 30;
            bronze_Times[9] = 35;
            // Slots 10 to 14 are the hard stages; hard stage 3 (index 12) has thresholds of 38, 40
            // and 58 seconds.
            Gold_Times[10] = 15;
            Gold_Times[11] = 26;
            Gold_Times[12] = 38;
            Gold_Times[13] = 24;
            Gold_Times[14] = 33;
            Silver_Times[10] = 17;
            Silver_Times[11] = 38;
            Silver_Times[12] = 40;
            Silver_Times[13] = 28;
            Silver_Times[14] = 52;
            bronze_Times[10] = 24;
            bronze_Times[11] = 58;
            bronze_Times[12] = 58;
            bronze_Times[13] = 48;
            bronze_Times[14] = 70;
            // Slots 15 to 19 are the wacky stages.
            Gold_Times[15] = 17;
            Gold_Times[16] = 22;
            Gold_Times[17] = 24;
            Gold_Times[18] = 24;
            Gold_Times[19] = 28;
            Silver_Times[15] = 20;
            Silver_Times[16] = 25;
            Silver_Times[17] = 30;
            Silver_Times[18] = 35;
            Silver_Times[19] = 30;
            bronze_Times[15] = 24;
            bronze_Times[16] = 35;
            bronze_Times[17] = 35;
            bronze_Times[18] = 55;
            bronze_Times[19] = 38;
            // Every medal starts unearned; UpdateSplashScreen clears them again for each new
            // session.
            for (Int32 i = 0; i < 20; i++)
            {
                Golds[i] = false;
                Silvers[i] = false;
                bronze[i] = false;
            }
        }

        /// <summary>
        /// Runs one frame of menu logic. The summary flag is tested before CurrentMenu, so while a
        /// summary is up the menu screens get no input even though CurrentMenu still names the
        /// level list.
        /// </summary>
        public void Update(ref GameTime time)
        {
            //Switches out to the main update functions below
            if (!ShowingSummaryScrren)
            {
                if (CurrentMenu == "splashscreen")
                {
                    UpdateSplashScreen();
                }
                else if (CurrentMenu == "mainmenu")
                {
                    UpdateMainMenu();
                }
                else if (CurrentMenu == "play")
                {
                    UpdatePlayMenu();
                }
                else if (CurrentMenu == "arcade")
                {
                    UpdateArcade();
                }
                else if (CurrentMenu == "arcadestages")
                {
                    UpdateArcadeStages();
                }
                else if (CurrentMenu == "timetrial")
                {
                    UpdateTimeTrialDifSelect();
                }
                else if (CurrentMenu == "timetriallevelselect")
                {
                    UpdateTimeTrialLevels();
                }
                else if (CurrentMenu == "garage")
                {
                    UpdateGarage();
                }
                else if (CurrentMenu == "options")
                {
                    UpdateOptions();
                }

                // Tested after the handler has run, so a handler that switches to the garage or
                // the splash screen, or opens the credits, stops the button list from taking this
                // frame's input. The handlers above read Menus.Current_Option before Menus.Update
                // runs this frame.
                if (CurrentMenu != "splashscreen" && !ShowingSummaryScrren && CurrentMenu != "garage" && !DrawCredits)
                {
                    Menus.Update(Parent.kb, Parent.lastkb);
                }
            }
            else
            {
                // ShowingBike turns the summary into the garage without changing CurrentMenu, so
                // leaving the garage lands back on the summary.
                if (!ShowingBike)
                {
                    UpdateSummaryScreen();
                }
                else
                {
                    UpdateGarage();
                }
            }
        }

        /// <summary>
        /// Draws the slideshow background, the menu frame and then the active screen. Every sprite
        /// goes through Parent.guiBatch, which must be between Begin and End when this runs.
        /// </summary>
        public void Draw()
        {
            Parent.GraphicsDevice.Clear(Color.Black);
            //Draws the background screenshow
            _Bg_Scr_Timer += (float)Parent.GloableTimeSpan.ElapsedGameTime.TotalMilliseconds;
            // During the first second the picture fades in with alpha = timer / 5: 500 ms gives
            // 100, rising to just under 200.
            if (_Bg_Scr_Timer < 1000)
            {
                Parent.guiBatch.Draw(Screens[_Current_Bg_Scr], Vector2.Zero, new Color(255, 255, 255, (int)(Byte)(_Bg_Scr_Timer / 5)));
            }
            else if (_Bg_Scr_Timer > 5000)
            {
                // From 5 to 6 seconds the picture fades out with alpha (6000 - timer) / 5, so 5500
                // ms gives 100. Past 6 seconds the timer resets and the next picture is chosen,
                // and no picture is drawn on that frame.
                if (_Bg_Scr_Timer > 6000)
                {
                    _Bg_Scr_Timer = 0;
                    _Current_Bg_Scr++;
                    if (_Current_Bg_Scr > 9)
                    {
                        _Current_Bg_Scr = 0;
                    }
                    // Slots 4 to 9 stay empty until OnCompleteLevel fills them, so with no race
                    // screenshots the show cycles through 0, 1, 2 and 3 and jumps back to 0 at the
                    // empty slot 4.
                    if (Screens[_Current_Bg_Scr] == null)
                    {
                        _Current_Bg_Scr = 0;
                    }
                }
                else
                {
                    Parent.guiBatch.Draw(Screens[_Current_Bg_Scr], Vector2.Zero, new Color(255, 255, 255, (int)(Byte)((6000 - _Bg_Scr_Timer) / 5)));
                }
            }
            else
            {
                // Between 1 and 5 seconds the picture holds at alpha 200.
                Parent.guiBatch.Draw(Screens[_Current_Bg_Scr], Vector2.Zero, new Color(255, 255, 255, 200));
            }

            // The menu frame is drawn over the slideshow on every screen.
            Parent.guiBatch.Draw(Gui_Main_Menu, Vector2.Zero, Color.White);

            if (CurrentMenu == "splashscreen")
            {
                DrawSplashScreen();
            }
            else
            {
                if (!ShowingSummaryScrren)
                {
                    // The garage and the credits draw their own layouts, so the shared buttons are
                    // hidden there.
                    if (CurrentMenu != "garage" && !DrawCredits)
                    {
                        Menus.Draw(ref Parent.guiBatch);
                    }

                    if (CurrentMenu == "mainmenu")
                    {
                        DrawMainMenu();
                    }
                    else if (CurrentMenu == "play")
                    {
                        DrawPlayMenu();
                    }
                    else if (CurrentMenu == "arcade")
                    {
                        DrawArcade();
                    }
                    else if (CurrentMenu == "arcadestages")
                    {
                        DrawArcadeStages();
                    }
                    else if (CurrentMenu == "timetrial")
                    {
                        DrawTimeTrialDifSelect();
                    }
                    else if (CurrentMenu == "timetriallevelselect")
                    {
                        DrawTimeTrialLevels();
                    }
                    else if (CurrentMenu == "garage")
                    {
                        DrawGarage();
                    }
                    else if (CurrentMenu == "options")
                    {
                        DrawOptions();
                    }
                }
                else
                {
                    if (!ShowingBike)
                    {
                        DrawSummaryScreen();
                    }
                    else
                    {
                        DrawGarage();
                    }
                }
            }

        }

        /// <summary>
        /// Handles the options list. Rows 0, 1 and 2 are music, effects and feedback: left and
        /// right change the highlighted value within 0 to 10 and play an error sound at either
        /// limit. Rows 3 and 4 are Credits and Return, matching the list that UpdateMainMenu
        /// builds.
        /// </summary>
        private void UpdateOptions()
        {
            //The main option screen
            if (!DrawCredits)
            {
                // Called on every frame the list is up; DrawOptions shows the value bars only once
                // Menus.DrawPos.X is below 110.
                Menus.MoveLeft();

                //Back
                if (Parent.kb.IsKeyDown(Keys.Back) && Parent.lastkb.IsKeyUp(Keys.Back) || Parent.Pad1.Buttons.B == ButtonState.Pressed && Parent.LastPad1.Buttons.B == ButtonState.Released)
                {
                    Parent.Soundsystem.EffectSystem.MenuForward.Play();
                    CurrentMenu = "mainmenu";
                    Menus.Clear_Buttons();
                    Menus.Add_Button("Play");
                    Menus.Add_Button("Options");
                    Menus.Add_Button("Exit");

                    if (Guide.IsTrialMode)
                    {
                        Menus.Add_Button("Purchase");
                    }

                    // Highlights Options (index 1), so the player lands back on the entry they
                    // came from.
                    Menus.Current_Option = 1;
                }

                if ((Parent.kb.IsKeyDown(Keys.Right) && Parent.lastkb.IsKeyUp(Keys.Right) || Parent.Pad1.IsButtonDown(Buttons.LeftThumbstickRight) && Parent.LastPad1.IsButtonUp(Buttons.LeftThumbstickRight)
                || Parent.Pad1.DPad.Right == ButtonState.Pressed && Parent.LastPad1.DPad.Right == ButtonState.Released))
                {
                    if (Menus.Current_Option == 0)
                    {
                        // Each step of the music level is passed on through UpdateVolume.
                        if (Parent.Soundsystem.MusicVolume < 10)
                        {
                            Parent.Soundsystem.MusicVolume++;
                            Parent.Soundsystem.UpdateVolume();
                            Parent.Soundsystem.EffectSystem.Ui_Move.Play();
                        }
                        else { Parent.Soundsystem.EffectSystem.Ui_Error.Play(); }
                    }

                    if (Menus.Current_Option == 1)
                    {
                        if (Parent.Soundsystem.EffectSystem.EffectVolume < 10)
                        {
                            Parent.Soundsystem.EffectSystem.EffectVolume++;
                            // Effect loudness goes through the framework's global sound-effect
                            // master volume on a 0 to 1 scale, so level 7 gives 0.7.
                            SoundEffect.MasterVolume = (float)Parent.Soundsystem.EffectSystem.EffectVolume / 10;
                            Parent.Soundsystem.EffectSystem.Ui_Move.Play();
                        }
                        else { Parent.Soundsystem.EffectSystem.Ui_Error.Play(); }
                    }
                    if (Menus.Current_Option == 2)
                    {
                        // RumbleLevel is stored on the game object, and DrawOptions draws it as
                        // the third bar.
                        if (Parent.RumbleLevel < 10)
                        {
                            Parent.RumbleLevel++;
                            Parent.Soundsystem.EffectSystem.Ui_Move.Play();
                        }
                        else { Parent.Soundsystem.EffectSystem.Ui_Error.Play(); }
                    }
                }
                if ((Parent.kb.IsKeyDown(Keys.Left) && Parent.lastkb.IsKeyUp(Keys.Left) || Parent.Pad1.IsButtonDown(Buttons.LeftThumbstickLeft) && Parent.LastPad1.IsButtonUp(Buttons.LeftThumbstickLeft)
                || Parent.Pad1.DPad.Left == ButtonState.Pressed && Parent.LastPad1.DPad.Left == ButtonState.Released))
                {
                    if (Menus.Current_Option == 0)
                    {
                        if (Parent.Soundsystem.MusicVolume > 0)
                        {
                            Parent.Soundsystem.MusicVolume--;
                            Parent.Soundsystem.UpdateVolume();
                            Parent.Soundsystem.EffectSystem.Ui_Move.Play();
                        }
                        else { Parent.Soundsystem.EffectSystem.Ui_Error.Play(); }
                    }
                    if (Menus.Current_Option == 1)
                    {
                        if (Parent.Soundsystem.EffectSystem.EffectVolume > 0)
                        {
                            Parent.Soundsystem.EffectSystem.EffectVolume--;
                            SoundEffect.MasterVolume = (float)Parent.Soundsystem.EffectSystem.EffectVolume / 10;
                            Parent.Soundsystem.EffectSystem.Ui_Move.Play();
                        }
                        else { Parent.Soundsystem.EffectSystem.Ui_Error.Play(); }
                    }
                    if (Menus.Current_Option == 2)
                    {
                        if (Parent.RumbleLevel > 0)
                        {
                            Parent.RumbleLevel--;
                            Parent.Soundsystem.EffectSystem.Ui_Move.Play();
                        }
                        else { Parent.Soundsystem.EffectSystem.Ui_Error.Play(); }
                    }
                }

                if (Parent.kb.IsKeyDown(Keys.Enter) && Parent.lastkb.IsKeyUp(Keys.Enter) || Parent.Pad1.Buttons.A == ButtonState.Pressed && Parent.LastPad1.Buttons.A == ButtonState.Released)
                {
                    Parent.Soundsystem.EffectSystem.MenuForward.Play();

                    // While the credits are open, the branch below is the only options input read,
                    // until B closes them.
                    if (Menus.Current_Option == 3)
                    {
                        //Credits
                        DrawCredits = true;
                    }

                    // Return does the same as Back above.
                    if (Menus.Current_Option == 4)
                    {
                        CurrentMenu = "mainmenu";
                        Menus.Clear_Buttons();
                        Menus.Add_Button("Play");
                        Menus.Add_Button("Options");
                        Menus.Add_Button("Exit");

                        if (Guide.IsTrialMode)
                        {
                            Menus.Add_Button("Purchase");
                        }

                        Menus.Current_Option = 1;
                    }
                }
            }
            else
            {
                //If credits is open then watch out for a cancel to close back down
                if (Parent.kb.IsKeyDown(Keys.B) && Parent.lastkb.IsKeyUp(Keys.B) || Parent.Pad1.Buttons.B == ButtonState.Pressed && Parent.LastPad1.Buttons.B == ButtonState.Released)
                {
                    // Closing only clears the flag; the options list and its highlight are
                    // unchanged.
                    DrawCredits = false;
                }
            }
        }

        /// <summary>
        /// Draws the three settings as bars beside their rows, or the credits picture with a Back
        /// hint.
        /// </summary>
        private void DrawOptions()
        {
            //This draws the options behind the main drawFunction above
            if (!DrawCredits)
            {
                if (Menus.DrawPos.X < 110)
                {
                    Int32 barWidth = 0;
                    // The width is level / 10 of the 212-pixel bar: level 6 gives 127 pixels, and
                    // level 0 draws nothing over the black track.
                    barWidth = (int)(((float)(Parent.Soundsystem.MusicVolume) / 10) * 212);
                    // The whole bar is drawn black first as the empty track, then the filled part
                    // is drawn in white, cropped from the same texture.
                    Parent.guiBatch.Draw(Parent.TexturePack.Stats_Bar, new Vector2(500, 200), Color.Black);
                    Parent.guiBatch.Draw(Parent.TexturePack.Stats_Bar, new Rectangle(500, 200, barWidth, 53), new Rectangle(0, 0, barWidth, 53), Color.White);

                    // The rows sit 70 pixels apart (200, 270, 340), in line with options 0 to 2.
                    barWidth = (int)(((float)(Parent.Soundsystem.EffectSystem.EffectVolume) / 10) * 212);
                    Parent.guiBatch.Draw(Parent.TexturePack.Stats_Bar, new Vector2(500, 270), Color.Black);
                    Parent.guiBatch.Draw(Parent.TexturePack.Stats_Bar, new Rectangle(500, 270, barWidth, Parent.TexturePack.Stats_Bar.Height), new Rectangle(0, 0, barWidth, 53), Color.White);

                    barWidth = (int)(((float)(Parent.RumbleLevel) / 10) * 212);
                    Parent.guiBatch.Draw(Parent.TexturePack.Stats_Bar, new Vector2(500, 340), Color.Black);
                    Parent.guiBatch.Draw(Parent.TexturePack.Stats_Bar, new Rectangle(500, 340, barWidth, Parent.TexturePack.Stats_Bar.Height), new Rectangle(0, 0, barWidth, 53), Color.White);
                }
            }
            else
            {
                Parent.guiBatch.Draw(Credits, new Vector2(0, -10), Color.White);
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "Back", new Vector2(552, 602), Color.Black);
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "Back", new Vector2(550, 600), Color.White);
                Parent.guiBatch.Draw(Parent.buttonB, new Vector2(670, 600), Color.White);
            }
        }

        /// <summary>
        /// Loads the chosen stage of DifStages or goes back to the difficulty list; options 0 to 4
        /// are stages and 5 is Return.
        /// </summary>
        public void UpdateArcadeStages()
        {
            //Loading arcade levels. Check to see if the user selects return.
            if (Parent.kb.IsKeyDown(Keys.Enter) && Parent.lastkb.IsKeyUp(Keys.Enter) || Parent.Pad1.Buttons.A == ButtonState.Pressed && Parent.LastPad1.Buttons.A == ButtonState.Released)
            {
                Parent.Soundsystem.EffectSystem.MenuForward.Play();
                if (Menus.Current_Option < 5)
                {
                    // The path is RootDirectory\levels\<DifStages>\<DifStages>level0<stage +
                    // 1>.map, so easy stage index 2 loads levels\easy\easylevel03.map.
                    Parent.LevelSavingLoading.Load(Parent.Content.RootDirectory + "\\levels\\" + DifStages + "\\" + DifStages + "level0" + (Menus.Current_Option + 1) + ".map", false, false);
                }
                else
                {
                    // Return rebuilds the six-entry difficulty list that UpdateTimeTrialDifSelect
                    // handles.
                    CurrentMenu = "timetrial";
                    Menus.Clear_Buttons();
                    Menus.Add_Button("Easy Levels");
                    Menus.Add_Button("Normal Levels");
                    Menus.Add_Button("Hard Levels");
                    Menus.Add_Button("Wacky Levels");
                    Menus.Add_Button("Challenges");
                    Menus.Add_Button("Return");
                }
            }
            //Back
            if (Parent.kb.IsKeyDown(Keys.Back) || Parent.Pad1.Buttons.B == ButtonState.Pressed && Parent.LastPad1.Buttons.B == ButtonState.Released)
            {
                Parent.Soundsystem.EffectSystem.MenuForward.Play();
                CurrentMenu = "timetrial";
                Menus.Clear_Buttons();
                Menus.Add_Button("Easy Levels");
                Menus.Add_Button("Normal Levels");
                Menus.Add_Button("Hard Levels");
                Menus.Add_Button("Wacky Levels");
                Menus.Add_Button("Challenges");
                Menus.Add_Button("Return");
            }
        }

        /// <summary>
        /// Shows Maps[0]'s stats for the highlighted stage; nothing is drawn while Return is
        /// highlighted.
        /// </summary>
        public void DrawArcadeStages()
        {
            //The stage info for the arcade mode
            if (Menus.Current_Option < 5)
            {
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "Stage Stats", new Vector2(900, 240), Color.Black);
                Maps[0].DrawStageStats(ref Parent.guiBatch, (Byte)Menus.Current_Option, ref Parent.GloableTimeSpan, ref Parent.FontPack.DebugFontLarge, new Vector2(980, 380));
            }
        }

        /// <summary>
        /// Refills Parent.Top50 with only the scores whose Message equals the key, such as "easy0",
        /// in the order GetHighscores returned them, and sets numberoftimeruns to the number that
        /// matched. For example, 30 fetched scores of which 7 match leave Top50[0..6] filled and
        /// numberoftimeruns at 7. The rank on the summary screen is a position in this filtered
        /// order.
        /// </summary>
        public void GetTop50(string thecurrentlevel)
        {
            //Gets the top 50 scores of the current level
            numberoftimeruns = Parent.GloableScores.GetHighscores(Parent.SpeedRunScores);
            Int32 kept = 0;
            // A fresh array on each call, so entries past the new count hold default values rather
            // than rows from the previous key.
            Parent.Top50 = new Highscores.Highscore[Game1.MaxRecordedTimes];

            for (Int32 i = 0; i < numberoftimeruns; i++)
            {
                if (Parent.SpeedRunScores[i].Message == thecurrentlevel)
                {
                    Parent.Top50[kept] = Parent.SpeedRunScores[i];
                    kept++;
                }
            }
            numberoftimeruns = kept;
        }

        /// <summary>
        /// Records a finished timed run, in ticks, for the gamer signed in on the chosen
        /// controller: it keeps the lowest time as the personal best and posts the run to the
        /// global scores. Menus.Current_Option must still be the stage index, because it picks the
        /// personal-best slot.
        /// </summary>
        public void AddSpeedRun(string thecurrentlevel, Int64 score)
        {
            //Adding a new speed run score
            if (Gamer.SignedInGamers.Count > 0)
            {
                if (Gamer.SignedInGamers[Parent.ProfileOne.Controler] != null)
                {
                    byte bestGroup = 0;

                    // The key's first letter picks the five-slot group: 'e' stays at 0, 'n' gives
                    // 5, 'h' 10, 'w' 15 and 'g' 20. A run keyed "hard1" therefore lands in slot
                    // 11.
                    if (thecurrentlevel[0] == ('n'))
                    {
                        bestGroup = 5;
                    }
                    if (thecurrentlevel[0] == ('h'))
                    {
                        bestGroup = 10;
                    }
                    if (thecurrentlevel[0] == ('w'))
                    {
                        bestGroup = 15;
                    }
                    if (thecurrentlevel[0] == ('g'))
                    {
                        bestGroup = 20;
                    }

                    // A stored 0 means no run yet, so the first run is kept. After that only a
                    // smaller tick count replaces it: a best of 300,000,000 ticks (30 s) gives way
                    // to 250,000,000 (25 s).
                    if (_Personal_Best[bestGroup + Menus.Current_Option] == 0)
                    {
                        _Personal_Best[bestGroup + Menus.Current_Option] = score;
                    }
                    else if (_Personal_Best[bestGroup + Menus.Current_Option] > score)
                    {
                        _Personal_Best[bestGroup + Menus.Current_Option] = score;
                    }

                    // Posted negated, so a shorter time is the larger value; DrawTimeTrialLevels
                    // negates Top50 scores back before showing them as times.
                    Parent.GloableScores.SetNewScore(Parent.ProfileOne.Controler, -score, thecurrentlevel);
                }
            }
        }

        /// <summary>
        /// Records a challenge score, where higher is better: slot 20 + option keeps the largest
        /// score, and the score goes to the global table without negation.
        /// </summary>
        public void AddGameSpeedRun(string thecurrentlevel, Int64 score)
        {
            //Adding a new game play score
            if (Gamer.SignedInGamers.Count > 0)
            {
                if (Gamer.SignedInGamers[Parent.ProfileOne.Controler] != null)
                {
                    // A stored 0 is beaten by any positive score, while a score of 0 or less never
                    // changes the slot.
                    if (_Personal_Best[20 + Menus.Current_Option] < score)
                    {
                        _Personal_Best[20 + Menus.Current_Option] = score;
                    }

                    Parent.GloableScores.SetNewScore(Parent.ProfileOne.Controler, score, thecurrentlevel);
                }
            }
        }

        /// <summary>
        /// Handles the stage or challenge list of the chosen difficulty: starting a level,
        /// returning to the difficulty list and paging the score table. Each return path rebuilds
        /// the difficulty list and highlights the difficulty just left.
        /// </summary>
        public void UpdateTimeTrialLevels()
        {
            /*
             * This is the main update function for the time trail levels
             * selecting
             */

            Menus.MoveLeft();

            // Rebuilds the score table for the highlighted entry whenever this test holds, so the
            // table follows Menus.Current_Option as the cursor moves.
            if (Parent.kb.IsKeyDown(Keys.Down) | Parent.kb.IsKeyDown(Keys.Up) | Parent.Pad1.ThumbSticks.Left.Y < -0.2 | Parent.Pad1.ThumbSticks.Left.Y < 0.2)
            {
                GetTop50(DifStages + Menus.Current_Option.ToString());
            }

            if (Parent.kb.IsKeyDown(Keys.Enter) && Parent.lastkb.IsKeyUp(Keys.Enter) || Parent.Pad1.Buttons.A == ButtonState.Pressed && Parent.LastPad1.Buttons.A == ButtonState.Released)
            {
                if (Menus.Current_Option < 5)
                {
                    //Selects the game mode
                    if (DifStages[0] == 'g')
                    {
                        if (Menus.Current_Option == 0)
                        {
                            Parent.MessageBoxHander.NewMsg("Long Jump", "Rotate the Right Thumbstick as fast", "as possible to accelerate your bike", "to the ramp.");
                            Parent.GameMode_Distance = 0;
                            Parent.GameMode_LongJump = true;
                            Parent.GameMode_LongJump_Count = 0;
                        }
                        else if (Menus.Current_Option == 1)
                        {
                            Parent.MessageBoxHander.NewMsg("Wheely", "Try to stay on one wheel as", "long as possible while you", "complete the level.");
                            Parent.GameMode_Wheely = true;
                            Parent.GameMode_Distance = 0;
                        }
                        else if (Menus.Current_Option == 2)
                        {
                            Parent.MessageBoxHander.NewMsg("Back Flips", "Try to get as may back flips", "as you can before the", "end of the level.");
                            Parent.GameMode_Flip = true;
                        }

                        // Options 0 to 3 load levels\game\gamelevel0<option + 1>.map, and Ball
                        // (option 3) sets no mode flag here. Return (option 4) falls through to
                        // the block further down.
                        if (DifStages[0] == 'g' && Menus.Current_Option < 4)
                        {
                            Parent.LevelSavingLoading.Load(Parent.Content.RootDirectory + "\\levels\\game\\gamelevel0" + (Menus.Current_Option + 1) + ".map", false, false);
                            Parent.Soundsystem.EffectSystem.Start_Sound.Play(.4f, 0, 0);
                        }
                    }
                    else
                    {
                        // Uses the same path rule as UpdateArcadeStages, then plays the start
                        // sound at 0.4 volume.
                        Parent.LevelSavingLoading.Load(Parent.Content.RootDirectory + "\\levels\\" + DifStages + "\\" + DifStages + "level0" + (Menus.Current_Option + 1) + ".map", false, false);
                        Parent.Soundsystem.EffectSystem.Start_Sound.Play(.4f, 0, 0);
                    }
                }
                else
                {
                    //Change back selecting the time trial mode
                    CurrentMenu = "timetrial";
                    // Reached for Return (option 5) in a stage list; challenge lists have no
                    // option 5.
                    Menus.Clear_Buttons();
                    Menus.Add_Button("Easy Levels");
                    Menus.Add_Button("Normal Levels");
                    Menus.Add_Button("Hard Levels");
                    Menus.Add_Button("Wacky Levels");
                    Menus.Add_Button("Challenges");
                    Menus.Add_Button("Return");

                    // Puts the cursor back on the difficulty just left; for easy nothing is set
                    // here.
                    if (DifStages == "normal")
                    {
                        Menus.Current_Option = 1;
                    }
                    if (DifStages == "hard")
                    {
                        Menus.Current_Option = 2;
                    }
                    if (DifStages == "wacky")
                    {
                        Menus.Current_Option = 3;
                    }
                    if (DifStages == "games")
                    {
                        Menus.Current_Option = 4;
                    }
                }
                // Handles Return in the challenge list (option 4), which the Current_Option < 5
                // branch above lets through without acting on it.
                if (DifStages[0] == 'g' && Menus.Current_Option == 4)
                {
                    //Selecting on the games mode.
                    CurrentMenu = "timetrial";
                    Menus.Clear_Buttons();
                    Menus.Add_Button("Easy Levels");
                    Menus.Add_Button("Normal Levels");
                    Menus.Add_Button("Hard Levels");
                    Menus.Add_Button("Wacky Levels");
                    Menus.Add_Button("Challenges");
                    Menus.Add_Button("Return");

                    if (DifStages == "normal")
                    {
                        Menus.Current_Option = 1;
                    }
                    if (DifStages == "hard")
                    {
                        Menus.Current_Option = 2;
                    }
                    if (DifStages == "wacky")
                    {
                        Menus.Current_Option = 3;
                    }
                    if (DifStages == "games")
                    {
                        Menus.Current_Option = 4;
                    }
                }
            }

            //Back
            if (Parent.kb.IsKeyDown(Keys.Back) || Parent.Pad1.Buttons.B == ButtonState.Pressed && Parent.LastPad1.Buttons.B == ButtonState.Released)
            {
                // Back leaves for the difficulty list in the same way as Return.
                Parent.Soundsystem.EffectSystem.MenuForward.Play();
                CurrentMenu = "timetrial";
                Menus.Clear_Buttons();
                Menus.Add_Button("Easy Levels");
                Menus.Add_Button("Normal Levels");
                Menus.Add_Button("Hard Levels");
                Menus.Add_Button("Wacky Levels");
                Menus.Add_Button("Challenges");
                Menus.Add_Button("Return");

                if (DifStages == "normal")
                {
                    Menus.Current_Option = 1;
                }
                if (DifStages == "hard")
                {
                    Menus.Current_Option = 2;
                }
                if (DifStages == "wacky")
                {
                    Menus.Current_Option = 3;
                }
                if (DifStages == "games")
                {
                    Menus.Current_Option = 4;
                }
            }
            //Scrolling the top 50
            if (numberoftimeruns > ScoresShowing + MaxButtons)
            {
                // Moves to the next page only while rows remain past this one. With 23 runs, pages
                // start at 0, 10 and 20, and at 20 the test 23 > 30 fails.
                if (Parent.kb.IsKeyDown(Keys.X) && Parent.lastkb.IsKeyUp(Keys.X) || Parent.Pad1.Buttons.X == ButtonState.Pressed && Parent.LastPad1.Buttons.X == ButtonState.Released)
                {
                    ScoresShowing += MaxButtons;
                }
            }

            if (ScoresShowing != 0)
            {
                if (Parent.kb.IsKeyDown(Keys.Y) && Parent.lastkb.IsKeyUp(Keys.Y) || Parent.Pad1.Buttons.Y == ButtonState.Pressed && Parent.LastPad1.Buttons.Y == ButtonState.Released)
                {
                    // Moves back one page; on the first page (ScoresShowing 0) the key does
                    // nothing.
                    ScoresShowing -= MaxButtons;
                }
            }
        }

        /// <summary>
        /// Draws the score panel for the highlighted entry, faded by the button list's horizontal
        /// position. Medals, the personal best and a page of scores are drawn only when the panel
        /// is fully opaque.
        /// </summary>
        public void DrawTimeTrialLevels()
        {
            Int32 difficulty = 0;

            //Drawing the top 50
            Int32 Opacity = 255 - ((Int32)Menus.DrawPos.X - 100);

            if (Opacity < 0)
            {
                Opacity = 0;
            }

            Parent.guiBatch.Draw(Parent.TexturePack.Gui_Speed_Run_Backdrop, new Vector2(500, 200), new Color(255, 255, 255, (int)(Byte)Opacity));

            if (DifStages != "games")
            {
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "Tokens", new Vector2(522, 202), new Color(0, 0, 0, (int)(Byte)Opacity));
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "Tokens", new Vector2(520, 200), new Color(255, 255, 255, (int)(Byte)Opacity));
            }
            // Turns DifStages into the table base used below: easy stays 0 and games is 4.
            if (DifStages == "normal") { difficulty = 1; }
            if (DifStages == "hard") { difficulty = 2; }
            if (DifStages == "wacky") { difficulty = 3; }
            if (DifStages == "games") { difficulty = 4; }

            // Challenges have no token map, so their stage stats are skipped.
            if (DifStages != "games" && Menus.Current_Option < 5 && Opacity == 255)
            {
                Maps[difficulty].DrawStageStats(ref Parent.guiBatch, (Byte)Menus.Current_Option, ref Parent.GloableTimeSpan, ref Parent.FontPack.DebugFontLarge, new Vector2(600, 330));
            }
            // Ball (option 3) is the only challenge scored as a time, so it gets the Best Times
            // heading; the other challenges show Best Score.
            if (DifStages != "games" || Menus.Current_Option == 3)
            {
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "Name", new Vector2(702, 202), new Color(0, 0, 0, (int)(Byte)Opacity));
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "Best Times", new Vector2(992, 202), new Color(0, 0, 0, (int)(Byte)Opacity));
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "Name", new Vector2(700, 200), new Color(255, 255, 255, (int)(Byte)Opacity));
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "Best Times", new Vector2(990, 200), new Color(255, 255, 255, (int)(Byte)Opacity));
            }
            else
            {
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "Name", new Vector2(702, 202), new Color(0, 0, 0, (int)(Byte)Opacity));
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "Best Score", new Vector2(992, 202), new Color(0, 0, 0, (int)(Byte)Opacity));
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "Name", new Vector2(700, 200), new Color(255, 255, 255, (int)(Byte)Opacity));
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "Best Score", new Vector2(990, 200), new Color(255, 255, 255, (int)(Byte)Opacity));
            }

            if (Opacity == 255)
            {
                if (DifStages != "games")
                {
                    // One medal per stage row, 73 pixels apart from y 204, showing the best one
                    // held: gold, otherwise silver, otherwise bronze.
                    for (Int32 i = 0; i < 5; i++)
                    {
                        if (Golds[i + difficulty * 5])
                        {
                            Parent.guiBatch.Draw(Parent.TexturePack.GoldMedal, new Vector2(430, 204 + (i * 73)), new Color(255, 255, 255, (float)Opacity));
                        }
                        else
                        {
                            if (Silvers[i + difficulty * 5])
                            {
                                Parent.guiBatch.Draw(Parent.TexturePack.SilverMedal, new Vector2(430, 204 + (i * 73)), new Color(255, 255, 255, (float)Opacity));
                            }
                            else
                            {
                                if (bronze[i + difficulty * 5])
                                {
                                    Parent.guiBatch.Draw(Parent.TexturePack.bronzeMedal, new Vector2(430, 204 + (i * 73)), new Color(255, 255, 255, (float)Opacity));
                                }
                            }

                        }
                    }
                }

                // The personal-best row is hidden while Return, the last option, is highlighted.
                if (Menus.Current_Option != Menus.Number_Of_Options - 1)
                {
                    Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "Personal Best", new Vector2(702, 262), Color.Black);
                    Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "Personal Best", new Vector2(700, 260), Color.Red);

                    if (DifStages[0] != 'g' || Menus.Current_Option == 3)
                    {
                        // Stored personal bests are ticks, and challenge bests sit at 20 + stage
                        // because difficulty is 4 there.
                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, RsLib.Timespan_To_String(new TimeSpan((Int64)_Personal_Best[(difficulty * 5) + Menus.Current_Option])), new Vector2(992, 262), Color.Black);
                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, RsLib.Timespan_To_String(new TimeSpan((Int64)_Personal_Best[(difficulty * 5) + Menus.Current_Option])), new Vector2(990, 260), Color.Red);
                    }
                    else
                    {
                        // Challenges other than Ball show the stored score as a plain number.
                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, _Personal_Best[(difficulty * 5) + Menus.Current_Option].ToString(), new Vector2(992, 262), Color.Black);
                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, _Personal_Best[(difficulty * 5) + Menus.Current_Option].ToString(), new Vector2(990, 260), Color.Red);
                    }
                }

                // Draws at most MaxButtons rows starting at ScoresShowing, numbered from 1 across
                // pages, so the second page starts at "11:". Rows are 30 pixels apart, placed
                // relative to the start of the page.
                for (Int32 i = ScoresShowing; i < numberoftimeruns && i < ScoresShowing + MaxButtons; i++)
                {
                    // Skips default entries that have no gamer name.
                    if (Parent.Top50[i].Gamer != null)
                    {
                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, ((i + 1).ToString() + ": " + Parent.Top50[i].Gamer), new Vector2(702, 302 + ((i - ScoresShowing) * 30)), Color.Black);
                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, ((i + 1).ToString() + ": " + Parent.Top50[i].Gamer), new Vector2(700, 300 + ((i - ScoresShowing) * 30)), Color.White);

                        if (DifStages[0] != 'g' || Menus.Current_Option == 3)
                        {
                            // AddSpeedRun posts times negated, so they are negated again here to
                            // get positive ticks.
                            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, RsLib.Timespan_To_String(new TimeSpan(-Parent.Top50[i].Score)), new Vector2(992, 302 + ((i - ScoresShowing) * 30)), Color.Black);
                            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, RsLib.Timespan_To_String(new TimeSpan(-Parent.Top50[i].Score)), new Vector2(990, 300 + ((i - ScoresShowing) * 30)), Color.White);
                        }
                        else
                        {
                            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, Parent.Top50[i].Score.ToString(), new Vector2(992, 302 + ((i - ScoresShowing) * 30)), Color.Black);
                            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, Parent.Top50[i].Score.ToString(), new Vector2(990, 300 + ((i - ScoresShowing) * 30)), Color.White);
                        }
                    }
                }

                // The X and Y hints use the same tests as the paging in UpdateTimeTrialLevels, so
                // a hint appears only when its key would work.
                if (numberoftimeruns > ScoresShowing + MaxButtons)
                {
                    Parent.guiBatch.Draw(Parent.buttonX, new Vector2(500, 610), Color.White);
                    Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "Next Scores", new Vector2(572, 612), Color.Black);
                    Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "Next Scores", new Vector2(570, 610), Color.White);
                }

                if (ScoresShowing != 0)
                {
                    Parent.guiBatch.Draw(Parent.buttonY, new Vector2(820, 610), Color.White);
                    Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "Prev Scores", new Vector2(892, 612), Color.Black);
                    Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "Prev Scores", new Vector2(890, 610), Color.White);
                }
            }

        }

        /// <summary>
        /// Handles the difficulty list: Easy to Challenges are options 0 to 4 and Return is 5. In
        /// trial mode only Easy opens; the others show an error message.
        /// </summary>
        public void UpdateTimeTrialDifSelect()
        {
            //Select  time trail mode
            if (Parent.kb.IsKeyDown(Keys.Enter) && Parent.lastkb.IsKeyUp(Keys.Enter) || Parent.Pad1.Buttons.A == ButtonState.Pressed && Parent.LastPad1.Buttons.A == ButtonState.Released)
            {
                Parent.Soundsystem.EffectSystem.MenuForward.Play();
                if (Menus.Current_Option <= 4)
                {
                    if (Menus.Current_Option > 0 && Guide.IsTrialMode)
                    {
                        Parent.MessageBoxHander.NewMsg("Error", "These Levels are not available in the", "Demo.");
                        Parent.Soundsystem.EffectSystem.Ui_Error.Play();

                    }
                    else
                    {
                        // Stores the prefix used for level paths and score keys.
                        DifStages = difficutlystages[Menus.Current_Option];

                        CurrentMenu = "timetriallevelselect";

                        // A difficulty gets five stages plus Return, while Challenges get four
                        // modes plus Return, so Return sits at index 5 or 4 in the next list.
                        if (Menus.Current_Option < 4)
                        {
                            Menus.Clear_Buttons();
                            Menus.Add_Button("Stage 1");
                            Menus.Add_Button("Stage 2");
                            Menus.Add_Button("Stage 3");
                            Menus.Add_Button("Stage 4");
                            Menus.Add_Button("Stage 5");
                            Menus.Add_Button("Return");
                        }
                        else
                        {
                            Menus.Clear_Buttons();
                            Menus.Add_Button("Long Jump");
                            Menus.Add_Button("Wheely");
                            Menus.Add_Button("Flip");
                            Menus.Add_Button("Ball");
                            Menus.Add_Button("Return");
                        }
                        // The cursor starts on the first entry and its scores are fetched at once,
                        // for example under the key "normal0".
                        Menus.Current_Option = 0;
                        GetTop50(DifStages + Menus.Current_Option.ToString());
                    }
                }

                // The branch above resets Current_Option to 0, so this fires only when Return
                // itself was chosen.
                if (Menus.Current_Option == 5)
                {
                    CurrentMenu = "play";
                    Menus.Clear_Buttons();
                    Menus.Add_Button("Race");
                    Menus.Add_Button("Garage");
                    Menus.Add_Button("Return");
                }
            }

            //Back
            if (Parent.kb.IsKeyDown(Keys.Back) && Parent.lastkb.IsKeyUp(Keys.Back) || Parent.Pad1.Buttons.B == ButtonState.Pressed && Parent.LastPad1.Buttons.B == ButtonState.Released)
            {
                Parent.Soundsystem.EffectSystem.MenuForward.Play();
                CurrentMenu = "play";
                Menus.Clear_Buttons();
                Menus.Add_Button("Race");
                Menus.Add_Button("Garage");
                Menus.Add_Button("Return");
            }
        }

        /// <summary>
        /// In trial mode, once DrawPos.X passes 470, draws padlocks on both sides of the rows from
        /// y 270 to 480. Those rows step by 70, the spacing DrawOptions uses from y 200, which puts
        /// them beside options 1 to 4, the entries UpdateTimeTrialDifSelect refuses in trial mode.
        /// </summary>
        public void DrawTimeTrialDifSelect()
        {
            if (Guide.IsTrialMode && Menus.DrawPos.X > 470)
            {
                Parent.guiBatch.Draw(Parent.PadLockIcon, new Vector2(400, 270), Color.White);
                Parent.guiBatch.Draw(Parent.PadLockIcon, new Vector2(400, 340), Color.White);
                Parent.guiBatch.Draw(Parent.PadLockIcon, new Vector2(400, 410), Color.White);
                Parent.guiBatch.Draw(Parent.PadLockIcon, new Vector2(400, 480), Color.White);

                Parent.guiBatch.Draw(Parent.PadLockIcon, new Vector2(820, 270), Color.White);
                Parent.guiBatch.Draw(Parent.PadLockIcon, new Vector2(820, 340), Color.White);
                Parent.guiBatch.Draw(Parent.PadLockIcon, new Vector2(820, 410), Color.White);
                Parent.guiBatch.Draw(Parent.PadLockIcon, new Vector2(820, 480), Color.White);
            }
        }

        /// <summary>
        /// Only option 0 (easy) opens a stage list and option 4 returns to the play list; the other
        /// options do nothing.
        /// </summary>
        public void UpdateArcade()
        {
            //Select arcade
            if (Parent.kb.IsKeyDown(Keys.Enter) && Parent.lastkb.IsKeyUp(Keys.Enter) || Parent.Pad1.Buttons.A == ButtonState.Pressed && Parent.LastPad1.Buttons.A == ButtonState.Released)
            {
                Parent.Soundsystem.EffectSystem.MenuForward.Play();
                if (Menus.Current_Option == 0)
                {
                    CurrentMenu = "arcadestages";
                    DifStages = difficutlystages[Menus.Current_Option];
                    _CurrentDiffInt = Menus.Current_Option;
                    Menus.Clear_Buttons();
                    Menus.Add_Button("Stage 1");
                    Menus.Add_Button("Stage 2");
                    Menus.Add_Button("Stage 3");
                    Menus.Add_Button("Stage 4");
                    Menus.Add_Button("Stage 5");
                    Menus.Add_Button("Return");
                }
                if (Menus.Current_Option == 4)
                {
                    CurrentMenu = "play";
                    Menus.Clear_Buttons();
                    Menus.Add_Button("Race");
                    Menus.Add_Button("Garage");
                    Menus.Add_Button("Return");
                }
            }
        }

        public void DrawArcade()
        {
        }

        /// <summary>
        /// Edits the two bike colours. Up and down pick row 1 or 2, and left and right move that
        /// row's swatch within 0 to 7. A applies both colours to the bike under the garage cursor
        /// and closes; B closes without applying, and the picker keeps its positions for next time.
        /// </summary>
        public void UpdateCustomize()
        {
            if (Parent.kb.IsKeyDown(Keys.Down) && Parent.lastkb.IsKeyUp(Keys.Down) || Parent.Pad1.IsButtonDown(Buttons.LeftThumbstickDown) && Parent.LastPad1.IsButtonUp(Buttons.LeftThumbstickDown)
                || Parent.Pad1.DPad.Down == ButtonState.Pressed && Parent.LastPad1.DPad.Down == ButtonState.Released)
            {
                if (customeizeCurentColour < 2)
                {
                    customeizeCurentColour++;
                }
            }
            if (Parent.kb.IsKeyDown(Keys.Up) && Parent.lastkb.IsKeyUp(Keys.Up) || Parent.Pad1.IsButtonDown(Buttons.LeftThumbstickUp) && Parent.LastPad1.IsButtonUp(Buttons.LeftThumbstickUp)
                || Parent.Pad1.DPad.Up == ButtonState.Pressed && Parent.LastPad1.DPad.Up == ButtonState.Released)
            {
                if (customeizeCurentColour > 1)
                {
                    customeizeCurentColour--;
                }
            }

            if (Parent.kb.IsKeyDown(Keys.Left) && Parent.lastkb.IsKeyUp(Keys.Left) || Parent.Pad1.IsButtonDown(Buttons.LeftThumbstickLeft) && Parent.LastPad1.IsButtonUp(Buttons.LeftThumbstickLeft)
                || Parent.Pad1.DPad.Left == ButtonState.Pressed && Parent.LastPad1.DPad.Left == ButtonState.Released)
            {
                if (customeizeCurentColour == 1)
                {
                    if (CustomizeSelecotn > 0)
                    {
                        CustomizeSelecotn--;
                    }
                }
                else
                {
                    if (CustomizeSelecotn2 > 0)
                    {
                        CustomizeSelecotn2--;
                    }
                }
            }
            if (Parent.kb.IsKeyDown(Keys.Right) && Parent.lastkb.IsKeyUp(Keys.Right) || Parent.Pad1.IsButtonDown(Buttons.LeftThumbstickRight) && Parent.LastPad1.IsButtonUp(Buttons.LeftThumbstickRight)
                || Parent.Pad1.DPad.Right == ButtonState.Pressed && Parent.LastPad1.DPad.Right == ButtonState.Released)
            {
                if (customeizeCurentColour == 1)
                {
                    if (CustomizeSelecotn < 7)
                    {
                        CustomizeSelecotn++;
                    }
                }
                else
                {
                    if (CustomizeSelecotn2 < 7)
                    {
                        CustomizeSelecotn2++;
                    }
                }
            }

            if (Parent.kb.IsKeyDown(Keys.A) && Parent.lastkb.IsKeyUp(Keys.A) || Parent.Pad1.Buttons.A == ButtonState.Pressed && Parent.LastPad1.Buttons.A == ButtonState.Released)
            {
                // Both colours go to the bike under the cursor, which may be a locked bike.
                Parent._BikeSet[CurrentBikeSelected]._Main_Color = Colours[CustomizeSelecotn];
                Parent._BikeSet[CurrentBikeSelected]._Second_Color = Colours[CustomizeSelecotn2];
                CustomizeMode = false;
            }

            if (Parent.kb.IsKeyDown(Keys.B) && Parent.lastkb.IsKeyUp(Keys.B) || Parent.Pad1.Buttons.B == ButtonState.Pressed && Parent.LastPad1.Buttons.B == ButtonState.Released)
            {
                CustomizeMode = false;
            }
        }

        /// <summary>
        /// Draws the picker with a mark on each row's chosen swatch and arrows beside the active
        /// row.
        /// </summary>
        public void DrawCustomize()
        {
            Parent.guiBatch.Draw(ColourPicker, new Vector2(120, 200), Color.White);
            // Swatches are 64 pixels apart from x 388, so index 3 puts the mark at 580. Row 1
            // marks sit at y 303 and row 2 marks at y 458.
            Parent.guiBatch.Draw(ColourPicker_Selection, new Vector2(CustomizeSelecotn * (64) + 388, 303), Color.White);
            Parent.guiBatch.Draw(ColourPicker_Selection, new Vector2(CustomizeSelecotn * (64) + 388, 303), Color.White);
            Parent.guiBatch.Draw(ColourPicker_Selection, new Vector2(CustomizeSelecotn2 * (64) + 388, 458), Color.White);
            Parent.guiBatch.Draw(ColourPicker_Selection, new Vector2(CustomizeSelecotn2 * (64) + 388, 458), Color.White);

            if (customeizeCurentColour == 1)
            {
                Parent.guiBatch.Draw(RightArrow, new Vector2(300, 310), Color.White);
                // The same arrow texture, flipped horizontally, serves as the left arrow.
                Parent.guiBatch.Draw(RightArrow, new Vector2(920, 310), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);
            }
            if (customeizeCurentColour == 2)
            {
                Parent.guiBatch.Draw(RightArrow, new Vector2(300, 465), Color.White);
                Parent.guiBatch.Draw(RightArrow, new Vector2(920, 465), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);
            }

            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "Confirm", new Vector2(402, 532), Color.Black);
            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "Confirm", new Vector2(400, 530), Color.White);
            Parent.guiBatch.Draw(Parent.buttonA, new Vector2(450, 580), Color.White);

            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "Cancel", new Vector2(762, 532), Color.Black);
            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "Cancel", new Vector2(760, 530), Color.White);
            Parent.guiBatch.Draw(Parent.buttonB, new Vector2(800, 580), Color.White);
        }

        /// <summary>
        /// Garage input: the colour picker, tutorial paging, bike browsing, unlocking and
        /// selecting. It runs both from the play menu and from the summary screen through
        /// ShowingBike, and in the latter case leaving returns to the summary instead of the play
        /// menu.
        /// </summary>
        public void UpdateGarage()
        {
            if (CustomizeMode)
            {
                UpdateCustomize();
            }
            else
            {
                //Garage screen. Select a bike and if its locked than inform the player
                Int32 i;

                if (Parent.Pad1.Buttons.Y == ButtonState.Pressed && Parent.LastPad1.Buttons.Y == ButtonState.Released ||
                    Parent.kb.IsKeyDown(Keys.Y) && Parent.lastkb.IsKeyDown(Keys.Y))
                {
                    // The pad's Y opens the picker at any point in the garage, even while the
                    // tutorial runs.
                    CustomizeMode = true;
                }

                // While the tutorial runs, A only turns its page (DrawGarage reads the pointer),
                // and browsing, selecting and Back are all blocked.
                if (ShowGarageTutorial)
                {
                    if (Parent.kb.IsKeyDown(Keys.Enter) && Parent.lastkb.IsKeyUp(Keys.Enter) || Parent.Pad1.Buttons.A == ButtonState.Pressed && Parent.LastPad1.Buttons.A == ButtonState.Released)
                    {
                        GarageTutorailPointer++;
                    }
                }
                else
                {
                    // The stick counts once as it crosses 0.3 outward, giving one step per push
                    // like the keys and the D-pad.
                    if (Parent.kb.IsKeyDown(Keys.Right) && Parent.lastkb.IsKeyUp(Keys.Right) || Parent.Pad1.ThumbSticks.Left.X > .3 && Parent.LastPad1.ThumbSticks.Left.X < .3 ||
                    Parent.Pad1.DPad.Right == ButtonState.Pressed && Parent.LastPad1.DPad.Right == ButtonState.Released)
                    {
                        // The cursor stays within 0 to _Get_Max_Bikes - 1.
                        if (CurrentBikeSelected < Parent._Get_Max_Bikes - 1)
                        {
                            CurrentBikeSelected++;
                        }
                    }
                    if (Parent.kb.IsKeyDown(Keys.Left) && Parent.lastkb.IsKeyUp(Keys.Left) || Parent.Pad1.ThumbSticks.Left.X < -.3 && Parent.LastPad1.ThumbSticks.Left.X > -.3 ||
                    Parent.Pad1.DPad.Left == ButtonState.Pressed && Parent.LastPad1.DPad.Left == ButtonState.Released)
                    {
                        if (CurrentBikeSelected > 0)
                        {
                            CurrentBikeSelected--;
                        }
                    }

                    // Bikes count as owned up to the highest index whose token requirement is met:
                    // with requirements 0, 20 and 50 and 30 tokens, ownership becomes 2. If no
                    // requirement is met, the count is left alone.
                    for (i = 0; i < Parent._Get_Max_Bikes; i++)
                    {
                        if (_Total_Tokens_Collected >= Parent._BikeSet[i]._Tokens_Req)
                        {
                            Parent._Number_Of_Bikes_Own = (Byte)(i + 1);
                            NumberOfBikesUnlocked = Parent._Number_Of_Bikes_Own;
                        }
                    }

                    //if the player wishes to button they can reselect the bike
                    if (Parent.kb.IsKeyDown(Keys.Enter) && Parent.lastkb.IsKeyUp(Keys.Enter) || Parent.Pad1.Buttons.A == ButtonState.Pressed && Parent.LastPad1.Buttons.A == ButtonState.Released)
                    {
                        // Indices at or above the owned count are locked. The message gives the
                        // shortfall: 50 required with 30 held reads "20 more tokens".
                        if (CurrentBikeSelected > Parent._Number_Of_Bikes_Own - 1)
                        {
                            //If the bike is locked tell the player how many tokens they require to unlock it.
                            if (_Total_Tokens_Collected < Parent._BikeSet[CurrentBikeSelected]._Tokens_Req)
                            {
                                Parent.MessageBoxHander.NewMsg("Not Enough Tokens", "You require " + (Parent._BikeSet[CurrentBikeSelected]._Tokens_Req - _Total_Tokens_Collected).ToString() + " more tokens to unlock", "this bike!");
                                Parent.Soundsystem.EffectSystem.Ui_Error.Play();
                            }
                        }
                        else
                        {
                            Parent.Soundsystem.EffectSystem.Buy_Sound.Play();
                            // Selecting copies acceleration, boost length and boost power into
                            // Player1, so the bike takes effect with no further step.
                            CurrentBike = CurrentBikeSelected;
                            Parent.Player1._Max_Accelaration = Parent._BikeSet[CurrentBikeSelected]._Acceleration;
                            Parent.Player1._Max_Boosting_Time = Parent._BikeSet[CurrentBikeSelected]._Boost_Length;
                            Parent.Player1.Max_Boost_Power = Parent._BikeSet[CurrentBikeSelected]._Boost_Power;

                            if (ShowingBike)
                            {
                                ShowingBike = false;
                            }
                            else
                            {
                                // The play list needs no rebuild here, because UpdatePlayMenu
                                // entered the garage without clearing its buttons.
                                CurrentMenu = "play";
                            }
                        }
                    }

                    //Back
                    if (Parent.kb.IsKeyDown(Keys.Back) && Parent.lastkb.IsKeyUp(Keys.Back) || Parent.Pad1.Buttons.B == ButtonState.Pressed && Parent.LastPad1.Buttons.B == ButtonState.Released)
                    {
                        // Back leaves the same way as a selection, but keeps the bike in use and
                        // copies no stats.
                        Parent.Soundsystem.EffectSystem.MenuForward.Play();
                        if (ShowingBike)
                        {
                            ShowingBike = false;
                        }
                        else
                        {
                            CurrentMenu = "play";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recounts the collected tokens across all four maps and five stages, reading only as many
        /// slots per stage as that stage's NumberOfTokens, and totals the possible count in
        /// _Max_Tokens (134 with the constructor's values). It runs again on every frame the garage
        /// or the summary is drawn.
        /// </summary>
        public void Tokens_Collected()
        {
            _Total_Tokens_Collected = 0;
            _Max_Tokens = 0;
            for (Int32 i1 = 0; i1 < 4; i1++)
            {
                for (Int32 i = 0; i < 5; i++)
                {
                    for (Int32 i2 = 0; i2 < Maps[i1].NumberOfTokens[i]; i2++)
                    {
                        if (Maps[i1].TokensCollected[i, i2])
                        {
                            _Total_Tokens_Collected++;
                        }
                    }
                    _Max_Tokens += Maps[i1].NumberOfTokens[i];
                }
            }
        }

        /// <summary>
        /// Draws the garage panel: pulsing browse arrows, the tinted bike for owned bikes, three
        /// stat bars, the token count, button hints, the tutorial overlays and, in picker mode, the
        /// colour picker on top.
        /// </summary>
        public void DrawGarage()
        {
            //Draws bike window and all its stats
            if (IncressOpacity)
            {
                // The arrow pulse rises in steps of 10 until it reaches 250 or more, then falls
                // until it is exactly 0.
                OpacicTimer += 10;
            }
            else
            {
                OpacicTimer -= 10;
            }

            if (OpacicTimer >= 250)
            {
                IncressOpacity = false;
            }
            if (OpacicTimer == 0)
            {
                IncressOpacity = true;
            }

            Parent.guiBatch.Draw(Parent.TexturePack.Garage_texture, new Vector2(0, 200), Color.White);
            Parent.guiBatch.Draw(Parent.buttonY, new Vector2(780, 200), Color.White);
            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "Customize Bike", new Vector2(442, 202), Color.Black);
            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "Customize Bike", new Vector2(440, 200), Color.White);

            // The right arrow shows at cursor positions below 12 and the left arrow above 0.
            if (CurrentBikeSelected < 12)
            {
                Parent.guiBatch.Draw(RightArrow, new Vector2(950, 450), new Color(255, 255, 255, (int)OpacicTimer));
            }
            if (CurrentBikeSelected > 0)
            {
                Parent.guiBatch.Draw(RightArrow, new Vector2(270, 450), null, new Color(255, 255, 255, (int)OpacicTimer), 0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0f);
            }

            // Locked bikes show no picture; owned bikes are built from three layers: the untinted
            // base, then the second colour, then the main colour.
            if (CurrentBikeSelected < Parent._Number_Of_Bikes_Own)
            {
                Parent.guiBatch.Draw(BikeIcons[0], new Vector2(134, 263), Color.White);
                Parent.guiBatch.Draw(BikeIcons[1], new Vector2(134, 263), Parent._BikeSet[CurrentBikeSelected]._Second_Color);
                Parent.guiBatch.Draw(BikeIcons[2], new Vector2(134, 263), Parent._BikeSet[CurrentBikeSelected]._Main_Color);
            }

            //Drawing the bikes bar graphs for acceleration, boost length and boost speed
            Parent.guiBatch.Draw(Parent.TexturePack.Stats_Bar, new Vector2(630, 380), new Rectangle(0, 0, (Int32)(190 * (Parent._BikeSet[CurrentBikeSelected]._Acceleration / 1200000.0f)), 60), Color.White);
            Parent.guiBatch.Draw(Parent.TexturePack.Stats_Bar, new Vector2(630, 420), new Rectangle(0, 0, (Int32)(190 * (Parent._BikeSet[CurrentBikeSelected]._Boost_Length / 3000.0f)) + 10, 60), Color.White);
            // Boost power is shown as its excess over 1 across a span of 0.5, plus 10 pixels, so
            // 1.25 gives 95 + 10 = 105; powers below 1 keep the 10-pixel stub.
            if (190 * (Parent._BikeSet[CurrentBikeSelected]._Boost_Power - 1) < 0)
            {
                Parent.guiBatch.Draw(Parent.TexturePack.Stats_Bar, new Vector2(630, 460), new Rectangle(0, 0, 10, 60), Color.White);
            }
            else
            {
                Parent.guiBatch.Draw(Parent.TexturePack.Stats_Bar, new Vector2(630, 460), new Rectangle(0, 0, (Int32)(190 * ((Parent._BikeSet[CurrentBikeSelected]._Boost_Power - 1) / .5f)) + 10, 60), Color.White);
            }

            //Drawing the tokens collected
            Tokens_Collected();

            // Shows the total tokens against the selected bike's requirement, such as "30 / 50".
            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, _Total_Tokens_Collected.ToString() + " / " + Parent._BikeSet[CurrentBikeSelected]._Tokens_Req.ToString(), new Vector2(990, 360), Color.White);

            // The token icon animates from the game's time span, using Maps[0]'s token texture.
            Maps[0]._Token_Tex.Draw(Parent.GloableTimeSpan, Parent.guiBatch, new Vector2(1020, 280), Color.White);

            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "Select", new Vector2(162, 502), Color.Black);
            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "Select", new Vector2(160, 500), Color.White);
            Parent.guiBatch.Draw(Parent.buttonA, new Vector2(190, 550), Color.White);

            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "Return", new Vector2(1002, 502), Color.Black);
            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "Return", new Vector2(1000, 500), Color.White);
            Parent.guiBatch.Draw(Parent.buttonB, new Vector2(1030, 550), Color.White);

            if (ShowGarageTutorial)
            {
                // Page 0 queues the welcome message once, if no other message is up, and moves
                // straight to page 1.
                if (GarageTutorailPointer == 0)
                {
                    if (!Parent.MessageBoxHander.Is_Showing_Msg)
                    {
                        Parent.MessageBoxHander.NewMsg("Garage", "Here is where you can", "select and customize your bikes.");
                    }
                    GarageTutorailPointer = 1;
                }
                else if (GarageTutorailPointer == 1)
                {
                    // Page 1 waits until the message box has closed before it draws its overlay,
                    // so the two never overlap.
                    if (!Parent.MessageBoxHander.Is_Showing_Msg)
                    {
                        Parent.guiBatch.Draw(TutorialInfo, new Vector2(430, 280), Color.White);
                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "This is the total number of ", new Vector2(450, 300), Color.White);
                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "tokens you have collected", new Vector2(450, 340), Color.White);
                        Parent.guiBatch.Draw(Parent.buttonA, new Vector2(630, 400), Color.White);
                    }
                }
                else if (GarageTutorailPointer == 2)
                {
                    Parent.guiBatch.Draw(TutorialInfo, new Vector2(490, 280), Color.White);
                    Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "How many tokens are", new Vector2(560, 300), Color.White);
                    Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "required to unlock the ", new Vector2(558, 340), Color.White);
                    Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "selected bike", new Vector2(552, 380), Color.White);
                    Parent.guiBatch.Draw(Parent.buttonA, new Vector2(680, 420), Color.White);
                }
                else if (GarageTutorailPointer == 3)
                {
                    Parent.guiBatch.Draw(TutorialInfo2, new Vector2(400, 80), Color.White);
                    Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "How fast the bike can", new Vector2(460, 100), Color.White);
                    Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "accelerate to top speed ", new Vector2(458, 140), Color.White);
                    Parent.guiBatch.Draw(Parent.buttonA, new Vector2(600, 220), Color.White);
                }
                else if (GarageTutorailPointer == 4)
                {
                    Parent.guiBatch.Draw(TutorialInfo2, new Vector2(400, 130), Color.White);
                    Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "How long the bike can", new Vector2(460, 150), Color.White);
                    Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "boost, before the engine", new Vector2(458, 190), Color.White);
                    Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "overloads.", new Vector2(458, 230), Color.White);
                    Parent.guiBatch.Draw(Parent.buttonA, new Vector2(600, 270), Color.White);
                }
                else if (GarageTutorailPointer == 5)
                {
                    Parent.guiBatch.Draw(TutorialInfo2, new Vector2(400, 180), Color.White);
                    Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "This is how powerfull the", new Vector2(440, 200), Color.White);
                    Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "boost is.", new Vector2(438, 240), Color.White);
                    Parent.guiBatch.Draw(Parent.buttonA, new Vector2(600, 320), Color.White);
                }
                else
                {
                    // After page 5, the next A press in UpdateGarage moves the pointer to 6, and
                    // this ends the tutorial and frees the garage's browsing input.
                    ShowGarageTutorial = false;
                }
            }
            // Drawn last, so the picker sits above everything else.
            if (CustomizeMode) { DrawCustomize(); }
        }

        /// <summary>
        /// Play list: Race (0) opens the difficulty list, Garage (1) opens the garage, and Return
        /// (2) or Back goes to the main list.
        /// </summary>
        public void UpdatePlayMenu()
        {
            //Selecting the play menu
            if (Parent.kb.IsKeyDown(Keys.Back) && Parent.lastkb.IsKeyUp(Keys.Back) || Parent.Pad1.Buttons.B == ButtonState.Pressed && Parent.LastPad1.Buttons.B == ButtonState.Released)
            {
                Parent.Soundsystem.EffectSystem.MenuForward.Play();
                CurrentMenu = "mainmenu";
                Menus.Clear_Buttons();
                Menus.Add_Button("Play");
                Menus.Add_Button("Options");
                Menus.Add_Button("Exit");
                if (Guide.IsTrialMode)
                {
                    Menus.Add_Button("Purchase");
                }
            }

            if (Parent.kb.IsKeyDown(Keys.Enter) && Parent.lastkb.IsKeyUp(Keys.Enter) || Parent.Pad1.Buttons.A == ButtonState.Pressed && Parent.LastPad1.Buttons.A == ButtonState.Released)
            {
                Parent.Soundsystem.EffectSystem.MenuForward.Play();
                if (Menus.Current_Option == 0)
                {
                    CurrentMenu = "timetrial";
                    Menus.Clear_Buttons();
                    Menus.Add_Button("Easy Levels");
                    Menus.Add_Button("Normal Levels");
                    Menus.Add_Button("Hard Levels");
                    Menus.Add_Button("Wacky Levels");
                    Menus.Add_Button("Challenges");
                    Menus.Add_Button("Return");
                }

                if (Menus.Current_Option == 1)
                {
                    // The garage cursor starts on the bike in use.
                    CurrentBikeSelected = CurrentBike;
                    CurrentMenu = "garage";
                }
                if (Menus.Current_Option == 2)
                {
                    CurrentMenu = "mainmenu";
                    Menus.Clear_Buttons();
                    Menus.Add_Button("Play");
                    Menus.Add_Button("Options");
                    Menus.Add_Button("Exit");
                    if (Guide.IsTrialMode)
                    {
                        Menus.Add_Button("Purchase");
                    }
                }
            }
        }

        public void DrawPlayMenu()
        {
        }

        /// <summary>
        /// Main list: Play, Options, Exit and, in trial mode, Purchase. It also handles Back to the
        /// splash screen, the exit confirmation, the editor shortcut and dropping Purchase once the
        /// game is no longer a trial.
        /// </summary>
        public void UpdateMainMenu()
        {
            //Selecting on the main menu
            if (Gamer.SignedInGamers.Count > 0)
            {
                // With a gamer signed in on the chosen controller, waitone is cleared on every
                // frame, so one Back returns to the splash screen; without one, Back must be
                // pressed twice.
                if (Gamer.SignedInGamers[Parent.ProfileOne.Controler] != null)
                {
                    waitone = false;
                }
            }

            if (Parent.kb.IsKeyDown(Keys.Back) && Parent.lastkb.IsKeyUp(Keys.Back) || Parent.Pad1.Buttons.B == ButtonState.Pressed && Parent.LastPad1.Buttons.B == ButtonState.Released)
            {
                if (waitone)
                {
                    waitone = false;
                }
                else
                {
                    waitone = true;
                    // Resets the message box's cancel flag before returning to the splash screen.
                    Parent.MessageBoxHander.Cancel = false;
                    CurrentMenu = "splashscreen";
                    Parent.Soundsystem.EffectSystem.MenuForward.Play();
                }
            }

            if (Parent.kb.IsKeyDown(Keys.Enter) && Parent.lastkb.IsKeyUp(Keys.Enter) || Parent.Pad1.Buttons.A == ButtonState.Pressed && Parent.LastPad1.Buttons.A == ButtonState.Released)
            {
                Parent.Soundsystem.EffectSystem.MenuForward.Play();
                if (Menus.Current_Option == 0)
                {
                    CurrentMenu = "play";
                    Menus.Clear_Buttons();
                    Menus.Add_Button("Race");
                    Menus.Add_Button("Garage");
                    Menus.Add_Button("Return");
                }

                if (Menus.Current_Option == 1)
                {
                    CurrentMenu = "options";
                    Menus.Clear_Buttons();
                    Menus.Add_Button("Music ");
                    Menus.Add_Button("Sound Effect");
                    Menus.Add_Button("Feedback Level");
                    Menus.Add_Button("Credits");
                    Menus.Add_Button("Return");
                }

                if (Menus.Current_Option == 2)
                {
                    // Opens a yes/no box; the checks at the end of this method act on its outcome
                    // on later frames.
                    Parent.MessageBoxHander.NewMsgConfirm("Are You Sure?", "Are you sure you wish to exit?");
                    Exitreq = true;
                }

                if (Menus.Current_Option == 3)
                {
                    // Each check that fails shows why the purchase can't start, and all of them
                    // must pass before the marketplace opens for that controller.
                    if (Guide.IsTrialMode)
                    {
                        if (Gamer.SignedInGamers.Count > 0)
                        {
                            if (Gamer.SignedInGamers[Parent.ProfileOne.Controler] != null)
                            {
                                if (Gamer.SignedInGamers[Parent.ProfileOne.Controler].IsSignedInToLive)
                                {
                                    if (Gamer.SignedInGamers[Parent.ProfileOne.Controler].Privileges.AllowPurchaseContent)
                                    {
                                        Guide.ShowMarketplace(Parent.ProfileOne.Controler);
                                    }
                                    else { Parent.MessageBoxHander.NewMsg("Error", "You must have permission", "to purchase this game!"); }
                                }
                                else { Parent.MessageBoxHander.NewMsg("Error", "You must have a xbox live", "account to purchase this game!"); }
                            }
                            else { Parent.MessageBoxHander.NewMsg("Error", "You must be signed in", "to purchase this game!"); }
                        }
                        else { Parent.MessageBoxHander.NewMsg("Error", "You must be signed in", "to purchase this game!"); }
                    }
                    else
                    {

                        // Reached when Purchase is chosen after trial mode has ended; it rebuilds
                        // the list without that entry.
                        CurrentMenu = "mainmenu";
                        Menus.Clear_Buttons();
                        Menus.Add_Button("Play");
                        Menus.Add_Button("Options");
                        Menus.Add_Button("Exit");
                    }
                }
            }
            // E opens the level editor on a new, empty level, as the editor menu's Clear Level does,
            // with the saved platform presets.
            if (Parent.kb.IsKeyDown(Keys.E) && Parent.lastkb.IsKeyUp(Keys.E))
            {
                Parent.LevelEditorMode = true;
                Parent.LevelSavingLoading.Load("", false, false);
                Parent.Platform_Presents_File_Handler.Load("presents.dat", Parent.DeviceHander.MainDevice);
            }
            // Once trial mode ends, a four-entry main list still holds Purchase, so it is rebuilt
            // with three entries.
            if (CurrentMenu == "mainmenu" && Menus.Number_Of_Options == 4 && !Guide.IsTrialMode)
            {
                CurrentMenu = "mainmenu";
                Menus.Clear_Buttons();
                Menus.Add_Button("Play");
                Menus.Add_Button("Options");
                Menus.Add_Button("Exit");
            }

            // Checked before the exit test, so a cancelled confirmation clears the request and
            // rearms the Back guard instead of quitting.
            if (Exitreq && Parent.MessageBoxHander.Cancel)
            {
                Exitreq = false;
                waitone = true;
            }

            // The game exits when the request is still pending and the box has closed without a
            // cancel.
            if (Exitreq && !Parent.MessageBoxHander.Is_Showing_Msg)
            {
                Parent.Exit();
            }

            // While a message box is up, the current and previous pad states are made equal, so no
            // Pressed-against-Released test later this frame can see a new press.
            if (Parent.MessageBoxHander.Is_Showing_Msg)
            {
                Parent.Pad1 = GamePad.GetState(Parent.ProfileOne.Controler);
                Parent.LastPad1 = Parent.Pad1;
            }
        }

        public void DrawMainMenu()
        {
        }

        /// <summary>
        /// Pulses the start prompt: OpacicTimer moves by 4 per frame and turns around when it falls
        /// below 4 or reaches 251.
        /// </summary>
        public void DrawSplashScreen()
        {
            //Drawing Press a to continue
            if (!IncressOpacity)
            {
                OpacicTimer -= 4;
                if (OpacicTimer < 4) { IncressOpacity = !IncressOpacity; }
            }
            else
            {
                OpacicTimer += 4;
                if (OpacicTimer >= (255 - 4)) { IncressOpacity = !IncressOpacity; }
            }

            // The alpha is clamped to 251 and snapped to 0 below 4, so the prompt vanishes fully
            // at the bottom of each pulse; a timer of 128 gives alpha 128.
            Int32 _Opacity = OpacicTimer;

            if (_Opacity > 255 - 4)
            {
                _Opacity = 255 - 4;
            }
            if (_Opacity < 4)
            {
                _Opacity = 0;
            }

            Parent.guiBatch.Draw(Gui_Press_A_To_Start, new Vector2(300, 400), new Color(255, 255, 255, (int)(Byte)_Opacity));
        }

        /// <summary>
        /// Enter or A starts a fresh session: it signs the player in, resets the bike, clears every
        /// map's token slots, the medals and the game's PersonalBestTimes, turns the tutorial on,
        /// makes a new device handler and requests a profile load, then opens the main menu.
        /// </summary>
        public void UpdateSplashScreen()
        {
            //Pressing Enter or A resets the game
            if (Parent.kb.IsKeyDown(Keys.Enter) || Parent.Pad1.Buttons.A == ButtonState.Pressed)
            {
                Parent.Soundsystem.EffectSystem.EngineStarting.Play();
                // The main list starts on Play.
                Menus.Current_Option = 0;

                Parent.ProfileOne.SignPlayerIn();
                CurrentBike = 0;
                CurrentBikeSelected = 0;

                for (Int32 i = 0; i < 5; i++)
                {
                    // Clears 10 token slots per stage; this is also
                    // the upper limit on tokens per stage.
                    for (Int32 i1 = 0; i1 < 10; i1++)
                    {
                        Maps[0].TokensCollected[i, i1] = false;
                        Maps[1].TokensCollected[i, i1] = false;
                        Maps[2].TokensCollected[i, i1] = false;
                        Maps[3].TokensCollected[i, i1] = false;
                    }
                }

                for (Int32 i = 0; i < 20; i++)
                {
                    Golds[i] = false;
                    Silvers[i] = false;
                    bronze[i] = false;
                    Parent.PersonalBestTimes[i] = 0;
                }

                Parent._Showing_Tutorial = true;
                Parent._Showing_Tutorial_Number = 1;
                // A new GetDeviceClass is built for each session.
                Parent.DeviceHander = new Level_Saving_And_Loading.GetDeviceClass(Parent.Content, null, Parent);

                CurrentMenu = "mainmenu";
                Parent.GloableScores.userWantsToLoad_ = true;
                Parent.loadreq = true;
            }

            //Select with of the 4 gamepad connected. use that gamepad in the game.
            for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
            {
                // Every pad is polled on each frame, and the last one in the order One to Four
                // that holds A becomes the controller: with Two and Four both holding A, Four
                // wins.
                if (GamePad.GetState(i).Buttons.A == ButtonState.Pressed) { Parent.ProfileOne.Controler = i; }
            }
        }

        /// <summary>
        /// Finishes a race. In editor mode it only leaves game mode. Otherwise it keeps the final
        /// frame for the summary and the slideshow, then either records a timed run with its
        /// tokens, scores and summary screen, or records a challenge score and saves the profile.
        /// Game mode ends in every case.
        /// </summary>
        public void OnCompleteLevel()
        {
            //Summary screen showing and getting new top 50 and uploading scores. Also adding bike selects depending on tokens collected.
            if (Parent.LevelEditorMode)
            {
                Parent.GameMode = false;
            }
            else
            {
                // Copies the post-processed frame into textures of their own, so the summary and
                // slideshow keep this image after the next frame is rendered. The previous race's
                // summary image is released first.
                if (SummaryScreenshot != null) SummaryScreenshot.Dispose();
                // Made with the same size, mip setting and format as the post-processing target,
                // so the raw pixels can be copied across unchanged.
                SummaryScreenshot = new Texture2D(Parent.GraphicsDevice, Parent.Post_Proccessing_Texture.Width, Parent.Post_Proccessing_Texture.Height, Parent.Post_Proccessing_Texture.LevelCount > 1, Parent.Post_Proccessing_Texture.Format);
                // One uint per pixel, which assumes four bytes per pixel in the source format.
                uint[] _imageIntArray = new uint[Parent.Post_Proccessing_Texture.Width * Parent.Post_Proccessing_Texture.Height];
                Parent.Post_Proccessing_Texture.GetData(_imageIntArray);
                SummaryScreenshot.SetData(_imageIntArray);
                // The same pixels also go into slideshow slot _Next_Bg_To_Add_To; after slot 9 it
                // wraps to 0 and starts replacing the loaded pictures.
                Screens[_Next_Bg_To_Add_To] = new Texture2D(Parent.GraphicsDevice, Parent.Post_Proccessing_Texture.Width, Parent.Post_Proccessing_Texture.Height, Parent.Post_Proccessing_Texture.LevelCount > 1, Parent.Post_Proccessing_Texture.Format);
                Screens[_Next_Bg_To_Add_To].SetData(_imageIntArray);

                _Next_Bg_To_Add_To++;
                if (_Next_Bg_To_Add_To > 9)
                {
                    _Next_Bg_To_Add_To = 0;
                }
            }

            // Stage runs and the Ball challenge (option 3) take the timed path; the other
            // challenges take the score path below.
            if ((DifStages != null && DifStages[0] != 'g') || Menus.Current_Option == 3)
            {
                // Only runs started from the stage list are recorded here.
                if (CurrentMenu == "timetriallevelselect")
                {
                    Byte difficulty = 0;
                    if (DifStages == "normal") { difficulty = 1; }
                    if (DifStages == "hard") { difficulty = 2; }
                    if (DifStages == "wacky") { difficulty = 3; }

                    // Each collected token marks its Id in the stage's row of the map, so a token
                    // marked in an earlier run is not counted twice.
                    for (Int32 i = 0; i < Parent.tokenpointer; i++)
                    {
                        if (Parent.GameTokens[i] != null)
                        {
                            if (Parent.GameTokens[i].Collected)
                            {
                                Maps[difficulty].TokensCollected[Menus.Current_Option, Parent.GameTokens[i].Id] = true;
                            }
                        }
                    }

                    Tokens_Collected();

                    Int32 bikesAffordable = 0;
                    for (Int32 i1 = 0; i1 < Parent._Get_Max_Bikes; i1++)
                    {
                        // A bike is affordable when the total meets its requirement; unlike the
                        // garage loop, this counts every such bike rather than taking the highest
                        // index.
                        if (_Total_Tokens_Collected >= Parent._BikeSet[i1]._Tokens_Req) { bikesAffordable++; }
                    }

                    // Announces bikes only when the affordable count exceeds the count last
                    // recorded as unlocked.
                    if (bikesAffordable > NumberOfBikesUnlocked)
                    {
                        Parent.MessageBoxHander.NewMsg("New Bikes", "New bikes are available to use,", "you can select them at the", "garage!");
                    }

                    // AddSpeedRun takes Menus.Current_Option as the stage, so the list must still
                    // highlight the stage that was played.
                    AddSpeedRun(DifStages + Menus.Current_Option.ToString(), Parent.Game_Time_Trial_Mode_Timer.Ticks);
                    GetTop50(DifStages + Menus.Current_Option.ToString());
                    ShowingSummaryScrren = true;
                }
            }
            else
            {
                // Challenge scores: Long Jump stores the distance, Wheely the player's score and
                // Flip the flip count, each converted to Int64.
                if (Menus.Current_Option == 0)
                {
                    AddGameSpeedRun(DifStages + Menus.Current_Option.ToString(), (Int64)Parent.GameMode_Distance);
                }
                else if (Menus.Current_Option == 1)
                {
                    AddGameSpeedRun(DifStages + Menus.Current_Option.ToString(), (Int64)Parent.Player1.Score);
                }
                else if (Menus.Current_Option == 2)
                {
                    AddGameSpeedRun(DifStages + Menus.Current_Option.ToString(), (Int64)Parent.Player1.Flip_Counter);
                }

                GetTop50(DifStages + Menus.Current_Option.ToString());
                if (Parent.ProfileOne.IsSigedIn)
                {
                    // Saves as <gamertag>.sav on the main device; challenges open no summary
                    // screen.
                    Parent.ProflieSaving.Save(Gamer.SignedInGamers[Parent.ProfileOne.Controler].Gamertag.ToString() + ".sav", true, Parent.DeviceHander.MainDevice);
                }
            }

            Parent.GameMode = false;
        }

        /// <summary>
        /// Draws the summary over a darkened copy of the race's last frame: the time, tokens, rank,
        /// new-bike notice, button hints and, for stages, the medal result and thresholds. It also
        /// sets medal flags as it draws, so awards are recorded here rather than in
        /// OnCompleteLevel.
        /// </summary>
        public void DrawSummaryScreen()
        {
            // Tinting with 150 grey darkens the frame to about 59 percent, so the text stands out.
            Parent.guiBatch.Draw(SummaryScreenshot, Vector2.Zero, new Color(150, 150, 150, 255));
            Parent.guiBatch.Draw(Gui_Main_Menu, Vector2.Zero, Color.White);

            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "Last Attempt:", new Vector2(412, 242), Color.Black);
            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, RsLib.Timespan_To_String(Parent.Game_Time_Trial_Mode_Timer), new Vector2(702, 242), Color.Black);
            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "Last Attempt:", new Vector2(410, 240), Color.White);
            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, RsLib.Timespan_To_String(Parent.Game_Time_Trial_Mode_Timer), new Vector2(700, 240), Color.White);

            Byte difficulty = 0;
            if (DifStages == "normal")
            {
                difficulty = 1;
            }
            if (DifStages == "hard")
            {
                difficulty = 2;
            }
            if (DifStages == "wacky")
            {
                difficulty = 3;
            }
            if (DifStages == "games")
            {
                difficulty = 4;
            }

            // Challenges (difficulty 4) have no token map or medal table.
            if (difficulty < 4)
            {
                Maps[difficulty].DrawStageStats(ref Parent.guiBatch, (Byte)Menus.Current_Option, ref Parent.GloableTimeSpan, ref Parent.FontPack.DebugFontLarge, new Vector2(790, 360));
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "Tokens Collected:", new Vector2(432, 302), Color.Black);
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "Tokens Collected:", new Vector2(430, 300), Color.White);
            }

            // The counts are recomputed on each frame; any bike that has become affordable but is
            // not yet recorded as unlocked brings up the notice and the pulsing X hint.
            Tokens_Collected();
            Int32 bikesAffordable = 0;
            for (Int32 i1 = 0; i1 < Parent._Get_Max_Bikes; i1++)
            {
                if (_Total_Tokens_Collected >= Parent._BikeSet[i1]._Tokens_Req)
                {
                    bikesAffordable++;
                }
            }

            if (bikesAffordable > NumberOfBikesUnlocked)
            {
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "Congratulations you have unlocked new bikes.", new Vector2(312, 482), Color.Black);
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "Congratulations you have unlocked new bikes.", new Vector2(310, 480), Color.White);
            }

            Parent.guiBatch.Draw(Parent.buttonA, new Vector2(600, 550), Color.White);
            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "Level Select", new Vector2(562, 602), Color.Black);
            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "Level Select", new Vector2(560, 600), Color.White);

            Parent.guiBatch.Draw(Parent.buttonY, new Vector2(300, 550), Color.White);
            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "Re-Try", new Vector2(282, 602), Color.Black);
            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "Re-Try", new Vector2(280, 600), Color.White);

            // The X hint pulses in scale: OpacicTimer swings between about 50 and 150 in steps of
            // 6, giving 50/255 + 0.4 ≈ 0.60 up to 150/255 + 0.4 ≈ 0.99, scaled about the button's
            // centre.
            if (bikesAffordable > NumberOfBikesUnlocked)
            {
                if (IncressOpacity)
                {
                    OpacicTimer += 6;
                    if (OpacicTimer >= 150) { IncressOpacity = false; }
                }
                else
                {
                    OpacicTimer -= 6;
                    if (OpacicTimer <= 50) { IncressOpacity = true; }
                }

                Parent.guiBatch.Draw(Parent.buttonX, new Vector2(970, 580), null, Color.White, 0, new Vector2(Parent.buttonX.Width / 2f, Parent.buttonX.Height / 2f), (float)OpacicTimer / 255 + .4f, SpriteEffects.None, 0);
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "Go to Garage", new Vector2(877, 602), Color.Black);
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "Go to Garage", new Vector2(875, 600), Color.White);
            }
            else
            {
                Parent.guiBatch.Draw(Parent.buttonX, new Vector2(940, 550), Color.White);
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "Go to Garage", new Vector2(877, 602), Color.Black);
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "Go to Garage", new Vector2(875, 600), Color.White);
            }

            if (Gamer.SignedInGamers.Count > 0)
            {
                if (Gamer.SignedInGamers[Parent.ProfileOne.Controler] != null)
                {
                    // rank keeps its last value until UpdateSummaryScreen's next refresh; 50 or
                    // more shows the failure line.
                    if (rank > 49)
                    {
                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "Unfortunately you failed to reach to top 50.", new Vector2(362, 402), Color.Black);
                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "Unfortunately you failed to reach to top 50.", new Vector2(360, 400), Color.White);
                    }
                    else
                    {
                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "Congratulations you are ranked #" + rank.ToString(), new Vector2(392, 402), Color.Black);
                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "Congratulations you are ranked #" + rank.ToString(), new Vector2(390, 400), Color.White);
                    }
                }
            }
            if (difficulty < 4)
            {
                // Medals are strict, so the run must be shorter than the threshold. Silver and
                // bronze are awarded only when the next better medal is not already held: easy
                // stage 1 at 22 seconds misses gold (20) and earns silver (23).
                if (new TimeSpan(0, 0, (Int32)Gold_Times[Menus.Current_Option + (difficulty * 5)]) > Parent.Game_Time_Trial_Mode_Timer)
                {
                    Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "Congratulations you have won a Gold Medal", new Vector2(322, 352), Color.Black);
                    Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "Congratulations you have won a Gold Medal", new Vector2(320, 350), Color.White);
                    Golds[Menus.Current_Option + (difficulty * 5)] = true;
                }
                else
                    if (new TimeSpan(0, 0, (Int32)Silver_Times[Menus.Current_Option + (difficulty * 5)]) > Parent.Game_Time_Trial_Mode_Timer && Golds[Menus.Current_Option + (difficulty * 5)] != true)
                    {
                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "Congratulations you have won a Silver Medal", new Vector2(322, 352), Color.Black);
                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "Congratulations you have won a Silver Medal", new Vector2(320, 350), Color.White);
                        Silvers[Menus.Current_Option + (difficulty * 5)] = true;
                    }
                    else
                        if (new TimeSpan(0, 0, (Int32)bronze_Times[Menus.Current_Option + (difficulty * 5)]) > Parent.Game_Time_Trial_Mode_Timer && Silvers[Menus.Current_Option + (difficulty * 5)] != true)
                        {
                            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "Congratulations you have won a bronze Medal", new Vector2(302, 352), Color.Black);
                            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "Congratulations you have won a bronze Medal", new Vector2(300, 350), Color.White);
                            bronze[Menus.Current_Option + (difficulty * 5)] = true;
                        }
                // The thresholds are drawn as half-size medals with their times, 300 pixels apart.
                Parent.guiBatch.Draw(Parent.TexturePack.GoldMedal, new Vector2(300, 204), null, Color.White, 0, Vector2.Zero, .5f, SpriteEffects.None, 0);
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, RsLib.Timespan_To_String(new TimeSpan(0, 0, (Int32)Gold_Times[Menus.Current_Option + (difficulty * 5)])), new Vector2(352, 202), Color.Black);
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, RsLib.Timespan_To_String(new TimeSpan(0, 0, (Int32)Gold_Times[Menus.Current_Option + (difficulty * 5)])), new Vector2(350, 200), Color.White);

                Parent.guiBatch.Draw(Parent.TexturePack.SilverMedal, new Vector2(600, 204), null, Color.White, 0, Vector2.Zero, .5f, SpriteEffects.None, 0);
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, RsLib.Timespan_To_String(new TimeSpan(0, 0, (Int32)Silver_Times[Menus.Current_Option + (difficulty * 5)])), new Vector2(652, 202), Color.Black);
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, RsLib.Timespan_To_String(new TimeSpan(0, 0, (Int32)Silver_Times[Menus.Current_Option + (difficulty * 5)])), new Vector2(650, 200), Color.White);

                Parent.guiBatch.Draw(Parent.TexturePack.bronzeMedal, new Vector2(900, 204), null, Color.White, 0, Vector2.Zero, .5f, SpriteEffects.None, 0);
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, RsLib.Timespan_To_String(new TimeSpan(0, 0, (Int32)bronze_Times[Menus.Current_Option + (difficulty * 5)])), new Vector2(952, 202), Color.Black);
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, RsLib.Timespan_To_String(new TimeSpan(0, 0, (Int32)bronze_Times[Menus.Current_Option + (difficulty * 5)])), new Vector2(950, 200), Color.White);
            }
        }

        /// <summary>
        /// Summary input and rank refresh. A returns to the stage list and saves, Y saves and
        /// restarts the same level with reset timers, and X opens the garage over the summary.
        /// </summary>
        public void UpdateSummaryScreen()
        {
            //Updates the rank of the player in the top 50
            if (Gamer.SignedInGamers.Count > 0)
            {
                if (Gamer.SignedInGamers[Parent.ProfileOne.Controler] != null)
                {
                    // On every 11th frame the filtered scores are fetched again and the signed-in
                    // gamertag is looked up; its 1-based position becomes rank, or 50 if it is
                    // absent.
                    cyclecount++;
                    if (cyclecount > 10)
                    {
                        rank = 50;
                        GetTop50(DifStages + Menus.Current_Option.ToString());
                        for (Byte i = 0; i < numberoftimeruns; i++)
                        {
                            if (Parent.Top50[i].Gamer != null)
                            {
                                if (Parent.Top50[i].Gamer == Gamer.SignedInGamers[Parent.ProfileOne.Controler].Gamertag)
                                {
                                    rank = (Byte)(i + 1);
                                    break;
                                }
                            }
                        }

                        cyclecount = 0;
                    }
                }
            }

            if (Parent.kb.IsKeyDown(Keys.Enter) && Parent.lastkb.IsKeyUp(Keys.Enter) || Parent.Pad1.Buttons.A == ButtonState.Pressed && Parent.LastPad1.Buttons.A == ButtonState.Released)
            {
                Parent.Soundsystem.EffectSystem.MenuForward.Play();
                ShowingSummaryScrren = false;
                // Restarting the count makes the next summary wait 11 frames before its first rank
                // refresh.
                cyclecount = 0;
                // Refreshes the table for the stage list the player returns to.
                GetTop50(DifStages + Menus.Current_Option.ToString()); 

                // Saving needs GotDevice equal to 2, a device, a connection and a signed-in
                // profile; if any of these is missing, the summary still closes without saving.
                if (Parent.DeviceHander.GotDevice == 2)
                {
                    if (Parent.DeviceHander.MainDevice != null)
                    {
                        if (Parent.DeviceHander.MainDevice.IsConnected && Parent.ProfileOne.IsSigedIn)
                        {
                            Parent.ProflieSaving.Save(Gamer.SignedInGamers[Parent.ProfileOne.Controler].Gamertag.ToString() + ".sav", true, Parent.DeviceHander.MainDevice);
                        }
                    }
                }

            }
            if (Parent.kb.IsKeyDown(Keys.Y) && Parent.lastkb.IsKeyUp(Keys.Y) || Parent.Pad1.Buttons.Y == ButtonState.Pressed && Parent.LastPad1.Buttons.Y == ButtonState.Released)
            {
                //Saving the game
                if (Parent.DeviceHander.GotDevice == 2)
                {
                    if (Parent.DeviceHander.MainDevice != null)
                    {
                        if (Parent.DeviceHander.MainDevice.IsConnected && Parent.ProfileOne.IsSigedIn)
                        {
                            Parent.ProflieSaving.Save(Gamer.SignedInGamers[Parent.ProfileOne.Controler].Gamertag.ToString() + ".sav", true, Parent.DeviceHander.MainDevice);
                        }
                    }
                }
                // Y restarts the level: the summary closes, game mode is set, the level reloads
                // and both race timers go back to zero.
                ShowingSummaryScrren = false;
                Parent.GameMode = true;
                Parent.LoadLevelStart(false);
                Parent.CurrentTimeRun = new TimeSpan(0);
                Parent.Game_Time_Trial_Mode_Timer = new TimeSpan(0);
                Parent.GameMode = true;
                cyclecount = 0;
            }
            if (Parent.kb.IsKeyDown(Keys.X) && Parent.lastkb.IsKeyUp(Keys.X) || Parent.Pad1.Buttons.X == ButtonState.Pressed && Parent.LastPad1.Buttons.X == ButtonState.Released)
            {
                // ShowingBike makes Update and Draw route to the garage while the summary flag
                // stays set.
                ShowingBike = true;
                cyclecount = 0;
            }
        }
    }
}
