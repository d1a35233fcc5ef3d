/*
 * Drives the menu system with keyboard taps and checks what each menu does: garage bike and colour
 * choices, options that set sound and rumble levels, credits, trial-mode purchase and padlocks,
 * and leaving through Back and Exit. MainMenu brings a signed-in driver to the main menu. Pick,
 * Tap and Taps turn cursor moves into key frames, each followed by a release frame. Private menu
 * state is read through Field, message boxes through Message, and drawn output by sampling pixels
 * of the post-processing render target. Tests that change process-wide settings put them back in a
 * finally block.
 */
extern alias GameAssembly;
using System;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;
using Pad = GameAssembly::Microsoft.Xna.Framework.Input.GamePad;

namespace Game.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// Instance fields only, public or not; static fields are not found with these flags.
        /// </summary>
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        static object Field(object o, string name, Type type = null)
        {
            // type names the declaring class, for fields inherited from a base class. GetField
            // returns null for a missing name, so a wrong name fails with a
            // NullReferenceException.
            return (type ?? o.GetType()).GetField(name, Private).GetValue(o);
        }

        static string Message(GameDriver d)
        {
            var box = d.Game.MessageBoxHander;
            // A showing box becomes title, colon, then both description lines joined by a space,
            // the form the tests' expected strings use; null when no box shows.
            return box.Is_Showing_Msg ? box.Title + ": " + Field(box, "Description") + " " + Field(box, "Description1") : null;
        }

        // Title -> main menu, signed in, with the profile loaded.
        static GameDriver MainMenu()
        {
            var d = new GameDriver();
            Tap(d, Keys.Enter);
            // Also waits for the guide to close, so sign-in has finished before the first key goes
            // in.
            d.Until(() => d.Game.Menus.CurrentMenu == "mainmenu" && d.Game.DeviceHander.GotDevice == 2 && !d.Game.loadreq && !Guide.IsVisible);
            return d;
        }

        // Moves the cursor down n rows and presses Enter.
        static void Pick(GameDriver d, int n)
        {
            Taps(d, Keys.Down, n);
            Tap(d, Keys.Enter);
        }

        static void Step(GameDriver d, params Keys[] keys)
        {
            GameDriver.Keys(keys);
            // The keys stay held for exactly one frame.
            d.Frames(1);
        }

        static void Tap(GameDriver d, Keys key)
        {
            Step(d, key);
            // A frame with nothing held follows, so the next tap is a fresh press.
            Step(d);
        }

        static void Taps(GameDriver d, Keys key, int n)
        {
            for (int i = 0; i < n; i++)
            {
                Tap(d, key);
            }
        }

        // Main menu -> Play -> Garage, paging through the first-visit tutorial.
        static void Garage(GameDriver d)
        {
            // Row 0 of the main menu opens Play; row 1 of Play is the garage.
            Pick(d, 0);
            Pick(d, 1);
            Assert.Equal("garage", d.Game.Menus.CurrentMenu);
            if (d.Game.Menus.ShowGarageTutorial)
            {
                Assert.Equal("Garage: Here is where you can select and customize your bikes.", Message(d));
                // Enter is tapped until both the tutorial flag and its box are gone.
                d.TapUntil(Keys.Enter, () => !d.Game.Menus.ShowGarageTutorial && !d.Game.MessageBoxHander.Is_Showing_Msg);
            }
        }

        static void HoldY(GameDriver d)
        {
            Step(d, Keys.Y);
            // Y is down for two frames and then released.
            Tap(d, Keys.Y);
        }

        static void FiveTokens(GameDriver d)
        {
            for (int i = 0; i < 5; i++)
            {
                // Marks five tokens of the first map as collected, for tests that need a token
                // count.
                d.Game.Menus.Maps[0].TokensCollected[0, i] = true;
            }
        }

        [Fact]
        public void GarageTutorialShowsOnTheFirstVisitOnly()
        {
            using (var d = MainMenu())
            {
                // A new profile starts with the garage tutorial pending.
                Assert.True(d.Game.Menus.ShowGarageTutorial);
                Garage(d);
                Tap(d, Keys.Back);
                // Enter again from Play with no cursor move; this time no message is expected.
                Pick(d, 0);
                d.Frames(2);
                Assert.Null(Message(d));
            }
        }

        [Fact]
        public void GarageSelectsUnlockedBikesAndNamesTheTokensALockedOneNeeds()
        {
            using (var d = MainMenu())
            {
                FiveTokens(d);
                Garage(d);
                // Fourteen Right presses end on index 12.
                Taps(d, Keys.Right, 14);
                Assert.Equal(12, d.Game.Menus.CurrentBikeSelected);
                Tap(d, Keys.Enter);
                // With the five tokens marked, bike 12 is still 129 short, and the box says so.
                Assert.Equal("Not Enough Tokens: You require 129 more tokens to unlock this bike!", Message(d));
                Tap(d, Keys.Enter);
                // The refused bike is not taken, so the current bike stays 0.
                Assert.Equal(0, d.Game.Menus.CurrentBike);
                // Ten Left presses from 12 reach index 2, which the marked tokens unlock.
                Taps(d, Keys.Left, 10);
                Tap(d, Keys.Enter);
                Assert.Equal("play", d.Game.Menus.CurrentMenu);
                Assert.Equal(2, d.Game.Menus.CurrentBike);
                // Choosing a bike copies its acceleration to the player.
                Assert.Equal(d.Game._BikeSet[2]._Acceleration, d.Game.Player1._Max_Accelaration);
            }
        }

        [Fact]
        public void ColourPickerAppliesOnAAndLeavesOnB()
        {
            using (var d = MainMenu())
            {
                Garage(d);
                var bike = d.Game._BikeSet[0];
                // Holding Y opens the colour picker. Three Rights set the main colour to index 3,
                // Down moves to the second-colour row, five Rights reach index 5, and A applies
                // both.
                HoldY(d);
                Taps(d, Keys.Right, 3);
                Tap(d, Keys.Down);
                Taps(d, Keys.Right, 5);
                Tap(d, Keys.A);
                Assert.Equal(d.Game.Menus.Colours[3], bike._Main_Color);
                Assert.Equal(d.Game.Menus.Colours[5], bike._Second_Color);
                HoldY(d);
                Tap(d, Keys.Right);
                // B leaves the picker without applying the new main colour, so it stays at index
                // 3.
                Tap(d, Keys.B);
                Assert.Equal(d.Game.Menus.Colours[3], bike._Main_Color);
                Tap(d, Keys.Right);
                // Right now moves the bike selection to 1, showing the picker has closed.
                Assert.Equal(1, d.Game.Menus.CurrentBikeSelected);
            }
        }

        [Fact]
        public void GarageChoicesAreKeptInTheSavedProfile()
        {
            string dir;
            using (var d = MainMenu())
            {
                FiveTokens(d);
                Garage(d);
                // Bike 1 is chosen; the picker then gives it colour 4.
                Tap(d, Keys.Right);
                HoldY(d);
                Taps(d, Keys.Right, 4);
                Tap(d, Keys.A);
                Tap(d, Keys.Enter);
                Assert.Equal(1, d.Game.Menus.CurrentBike);
                // Saved under the signed-in gamer's tag on the main storage device.
                d.Game.ProflieSaving.Save(Gamer.SignedInGamers[PlayerIndex.One].Gamertag + ".sav", true, d.Game.DeviceHander.MainDevice);
                dir = d.SaveDir;
                // With no storage device there is nothing to read.
                d.Game.ProflieSaving.Load(Gamer.SignedInGamers[PlayerIndex.One].Gamertag + ".sav", null);
                // The failed load leaves the in-memory choice unchanged.
                Assert.Equal(1, d.Game.Menus.CurrentBike);
            }
            // A new game on the same save folder reads the profile back at sign-in.
            using (var d = new GameDriver(dir))
            {
                Tap(d, Keys.Enter);
                d.Until(() => d.Game.DeviceHander.GotDevice == 2 && !d.Game.loadreq);
                Assert.Equal(1, d.Game.Menus.CurrentBike);
                Assert.Equal(d.Game.Menus.Colours[4], d.Game._BikeSet[1]._Main_Color);
                // The earlier visit is remembered, so the tutorial does not return.
                Assert.False(d.Game.Menus.ShowGarageTutorial);
            }
        }

        [Fact]
        public void MusicVolumeSetsTheXactMusicCategory()
        {
            using (var d = MainMenu())
            {
                // Row 1 of the main menu is Options; its first row is music volume.
                Pick(d, 1);
                Assert.Equal("options", d.Game.Menus.CurrentMenu);
                Tap(d, Keys.Right);
                // One Right followed by three Lefts ends at 7.
                Taps(d, Keys.Left, 3);
                Assert.Equal(7, d.Game.Soundsystem.MusicVolume);
                var music = d.Game.Soundsystem.engine.GetCategory("Music");
                // The category volume is the menu value over ten, so 7 gives 0.7. It is waited for
                // rather than read at once.
                d.Until(() => ((float[])Field(music, "_volume"))[0] == 0.7f);
            }
        }

        [Fact]
        public void SoundEffectVolumeSetsTheMasterVolumeWithinZeroToTen()
        {
            // MasterVolume is static and shared by every test in the process, so it is restored in
            // finally.
            float before = SoundEffect.MasterVolume;
            try
            {
                using (var d = MainMenu())
                {
                    Pick(d, 1);
                    Tap(d, Keys.Down);
                    // Three Rights reach the top value of 10 and eleven Lefts stop at 0, so the
                    // value stays within 0 to 10 and maps to master volume 1 and 0.
                    Taps(d, Keys.Right, 3);
                    Assert.Equal(10, d.Game.Soundsystem.EffectSystem.EffectVolume);
                    Assert.Equal(1f, SoundEffect.MasterVolume);
                    Taps(d, Keys.Left, 11);
                    Assert.Equal(0, d.Game.Soundsystem.EffectSystem.EffectVolume);
                    Assert.Equal(0f, SoundEffect.MasterVolume);
                }
            }
            finally
            {
                SoundEffect.MasterVolume = before;
            }
        }

        [Fact]
        public void FeedbackLevelScalesThePadRumble()
        {
            using (var d = MainMenu())
            {
                Pick(d, 1);
                Taps(d, Keys.Down, 2);
                // Options row 2 is feedback; two Lefts take it to 4.
                Taps(d, Keys.Left, 2);
                Assert.Equal(4, d.Game.RumbleLevel);
                d.Until(() => d.Game.GloableTimeSpan.TotalGameTime.TotalMilliseconds > 1100);
                d.Game.ProfileOne.SetLRumble(0.5f, 500);
                // The large amount is the requested 0.5 scaled by the level over ten: 0.5 * 4 / 10
                // = 0.2, checked to four decimal places.
                Assert.Equal(0.2f, (float)Field(d.Game.ProfileOne, "Rumble_Large_Amount"), 4);
                // The large motor is the pad's left one.
                Assert.Equal(new Vector2(0.2f, 0), Pad.Vibration(PlayerIndex.One));
            }
        }

        [Fact]
        public void CreditsOpenOnEnterCloseOnBAndReturnGoesBack()
        {
            using (var d = MainMenu())
            {
                Pick(d, 1);
                // Options row 3 opens the credits.
                Pick(d, 3);
                Assert.True((bool)Field(d.Game.Menus, "DrawCredits"));
                Tap(d, Keys.Back);
                Tap(d, Keys.Down);
                // While credits show, Back and Down leave both the menu and its cursor, still on
                // row 3.
                Assert.Equal("options", d.Game.Menus.CurrentMenu);
                Assert.Equal(3, d.Game.Menus.Menus.Current_Option);
                // B is what closes the credits.
                Tap(d, Keys.B);
                Assert.False((bool)Field(d.Game.Menus, "DrawCredits"));
                // From row 3, one Down reaches the return row, which goes back to the main menu.
                Pick(d, 1);
                Assert.Equal("mainmenu", d.Game.Menus.CurrentMenu);
            }
        }

        [Fact]
        public void PurchaseOfflineSaysALiveAccountIsNeededAndStaysADemo()
        {
            using (var d = MainMenu())
            {
                // Main menu row 3 is purchase, present while the game is a trial.
                Pick(d, 3);
                Assert.Equal("Error: You must have a xbox live account to purchase this game!", Message(d));
                Tap(d, Keys.Enter);
                Assert.True(Guide.IsTrialMode);
                // Still a demo, the main menu keeps four rows; the full game has three.
                Assert.Equal(4, d.Game.Menus.Menus.Number_Of_Options);
            }
        }

        [Fact]
        public void DemoLocksEveryDifficultyButEasyWithPadlocks()
        {
            using (var d = MainMenu())
            {
                Pick(d, 0);
                Pick(d, 0);
                Assert.Equal("timetrial", d.Game.Menus.CurrentMenu);
                // The whole frame is drawn into this private render target, so its pixels show
                // what the screen shows.
                var frame = (RenderTarget2D)Field(d.Game, "Post_Proccessing_Render_Target");
                var shown = new Color[1];
                var padlock = new Color[1];
                // One pixel of the padlock icon, at (24,24), is the colour to look for.
                d.Game.PadLockIcon.GetData(0, new Rectangle(24, 24, 1, 1), padlock, 0, 1);
                for (int row = 1; row <= 4; row++)
                {
                    // Rows sit 70 px apart, so rows 1 to 4 are sampled at x 424 and y 294, 364,
                    // 434 and 504.
                    frame.GetData(0, new Rectangle(424, 224 + 70 * row, 1, 1), shown, 0, 1);
                    Assert.Equal(padlock[0], shown[0]);
                    // Each Pick moves one row further down from where the cursor was left, so the
                    // four passes visit rows 1 to 4 in turn.
                    Pick(d, 1);
                    Assert.Equal("Error: These Levels are not available in the Demo.", Message(d));
                    Tap(d, Keys.Enter);
                    Assert.Equal("timetrial", d.Game.Menus.CurrentMenu);
                }
            }
        }

        [Fact]
        public void FullGameHasNoPurchaseAndOpensNormalLevels()
        {
            // IsTrialMode is process-wide and is set back to the demo setting in finally.
            Guide.IsTrialMode = false;
            try
            {
                using (var d = MainMenu())
                {
                    Assert.Equal(3, d.Game.Menus.Menus.Number_Of_Options);
                    Pick(d, 0);
                    Pick(d, 0);
                    // Play, then time trial, then row 1, which in the full game opens the
                    // normal-difficulty level select.
                    Pick(d, 1);
                    Assert.Equal("timetriallevelselect", d.Game.Menus.CurrentMenu);
                    Assert.Equal("normal", d.Game.Menus.DifStages);
                }
            }
            finally
            {
                Guide.IsTrialMode = true;
            }
        }

        [Fact]
        public void BackReturnsThroughTheMenusToTheTitle()
        {
            using (var d = MainMenu())
            {
                Garage(d);
                // Each Back goes up one level: garage to play, play to main menu, main menu to
                // title.
                foreach (string menu in new[] { "play", "mainmenu", "splashscreen" })
                {
                    Tap(d, Keys.Back);
                    Assert.Equal(menu, d.Game.Menus.CurrentMenu);
                }
            }
        }

        [Fact]
        public void ExitAsksThenStaysOnBAndClosesOnEnter()
        {
            using (var d = MainMenu())
            {
                // The SDL platform ends its run loop once Game.Exit has raised this count.
                object platform = Field(d.Game, "Platform", typeof(Microsoft.Xna.Framework.Game));
                // Main menu row 2 is exit, and it asks before leaving.
                Pick(d, 2);
                Assert.Equal("Are You Sure?: Are you sure you wish to exit? ", Message(d));
                // A yes/no question is drawn in the confirm border.
                var frame = (RenderTarget2D)Field(d.Game, "Post_Proccessing_Render_Target");
                var shown = new Color[1];
                var border = new Color[1];
                d.Game.MessageBoxHander.ConfirmIcon.GetData(0, new Rectangle(10, 250, 1, 1), border, 0, 1);
                // Pixel (10,250) of the confirm icon should appear at (410,450) of the frame,
                // which puts the icon at (400,200).
                frame.GetData(0, new Rectangle(410, 450, 1, 1), shown, 0, 1);
                Assert.Equal(border[0], shown[0]);
                Tap(d, Keys.B);
                Assert.Null(Message(d));
                // B closes the question with the exit count still 0.
                Assert.Equal(0, (int)Field(platform, "_isExiting"));
                Tap(d, Keys.Enter);
                Tap(d, Keys.Enter);
                // After two Enter taps the count is above 0, so the game has asked to exit.
                Assert.True((int)Field(platform, "_isExiting") > 0);
            }
        }
    }
}
