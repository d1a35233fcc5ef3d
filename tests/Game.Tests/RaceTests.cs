/*
 * Drives the game through GameDriver with simulated keyboard and gamepad input to check the race
 * flow end to end: menu navigation, the tutorial, finishing a stage and saving the profile,
 * crashes, restarts and checkpoints, the pause menu, message expiry and the modes locked in the
 * demo. The helpers follow one pattern: set input, advance frames, then wait on game state with
 * Until. Any action that queues a load, restart or checkpoint must be followed by Settle, because
 * the physics thread does that work on later frames. The tests assert directly on the game's
 * internal fields and menu names.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using The_Gravity_Effect_2_The_Rise_Of_The;
using Xunit;

namespace Game.Tests
{
    public class RaceTests
    {
        // The placeholder stages start the bike frame at x 175, hold a token at x 400 and a
        // checkpoint (type-0 region) over x 500..700; stage 2 finishes at x 2400.
        const float StartX = 175;

        static void Hit(GameDriver d, params Keys[] keys)
        {
            d.Tap(keys);
        }

        /// <summary>
        /// A gamepad press holds the buttons, stick and triggers for one frame and then releases
        /// for one frame, so the game sees both the press and the release. Passing 0 for the
        /// buttons with a trigger or stick argument presses only that trigger or stick.
        /// </summary>
        static void Hit(GameDriver d, Buttons buttons, Vector2 stick = default, float rightTrigger = 0, float leftTrigger = 0)
        {
            GameDriver.Hold(buttons, stick, rightTrigger, leftTrigger);
            d.Frames(1);
            GameDriver.Release();
            d.Frames(1);
        }

        // Holds keys from now on, from an update that runs the game's logic.
        static void Ride(GameDriver d, params Keys[] keys)
        {
            // The keys are set statically on GameDriver and stay held over every later frame until
            // GameDriver.Keys() is called with no keys.
            GameDriver.Keys(keys);
        }

        // With the gamer still signed in from an earlier test, the profile loads at once; the
        // sign-in is reported after the game's first second and would leave a race begun before.
        static void ToMainMenu(GameDriver d, Action press)
        {
            press();
            // All four conditions must hold in the same frame. GotDevice reaching 2 is the same
            // device state that StartTests waits for after the title screen.
            d.Until(() => d.Game.Menus.CurrentMenu == "mainmenu" && d.Game.DeviceHander.GotDevice == 2 && !d.Game.loadreq && d.Game.GloableTimeSpan.TotalGameTime.TotalSeconds > 1.1);
        }

        // Main menu > Play > Race > Easy Levels.
        static void ToStageList(GameDriver d)
        {
            ToMainMenu(d, () => Hit(d, Keys.Enter));
            // Each Enter picks the option highlighted by default, so no Down presses are needed to
            // reach Easy Levels.
            Hit(d, Keys.Enter);
            Hit(d, Keys.Enter);
            Hit(d, Keys.Enter);
            Assert.Equal("timetriallevelselect", d.Game.Menus.CurrentMenu);
        }

        // Waits until the physics thread has done the queued load, restart or checkpoint.
        static void Settle(GameDriver d)
        {
            var g = d.Game;
            // The stage is ready only once GameMode is on and every queued physics-thread request
            // flag has been cleared.
            d.Until(() => g.GameMode && !g._Can_Load && !g._Thread_Physics_LoadMapRequest && !g._Thread_LoadLevelStart && !g._Thread_LoadCheckPoint && !g._Thread_CreateLevelStart);
        }

        // Enter on the highlighted stage; the tutorial is stepped on with KB A.
        static void Race(GameDriver d)
        {
            Hit(d, Keys.Enter);
            Settle(d);
            // This allows at most 12 A taps and stops as soon as the tutorial closes. The assert
            // after the loop fails if 12 taps were not enough.
            for (int i = 0; i < 12 && d.Game._Showing_Tutorial; i++)
            {
                Hit(d, Keys.A);
            }
            Assert.False(d.Game._Showing_Tutorial);
        }

        static float X(GameDriver d)
        {
            return d.Game.Player1.Frame_body.Position.X;
        }

        [Fact]
        public void PadRaceFinishesAndTheProfileIsReadBackAfterARestart()
        {
            using (var d = new GameDriver())
            {
                var g = d.Game;
                // On the pad, A leaves the title screen. Four more A presses pick Play, Race, Easy
                // Levels and the first stage, and Settle then waits for that stage to load.
                ToMainMenu(d, () => Hit(d, Buttons.A));
                Hit(d, Buttons.A);
                Hit(d, Buttons.A);
                Hit(d, Buttons.A);
                Hit(d, Buttons.A);
                Settle(d);

                // The tutorial steps on with RT, LT, the stick left and right, B and Back.
                Assert.True(g._Showing_Tutorial);
                Hit(d, 0, rightTrigger: 1);
                Hit(d, 0, leftTrigger: 1);
                Hit(d, 0, new Vector2(-1, 0));
                Hit(d, 0, new Vector2(1, 0));
                Hit(d, Buttons.B);
                Hit(d, Buttons.Back);
                Assert.False(g._Showing_Tutorial);

                    // RT is held as throttle through the whole stage until GameMode turns off at
                    // the finish. The 12 frames after the release give the summary screen and the
                    // records time to be set.
                    GameDriver.Hold(0, rightTrigger: 1);
                d.Until(() => !g.GameMode);
                GameDriver.Release();
                d.Frames(12);
                var time = g.Game_Time_Trial_Mode_Timer;
                Assert.True(g.Menus.ShowingSummaryScrren);
                Assert.True(time > TimeSpan.Zero);
                Assert.True(g.Menus.Maps[0].TokensCollected[0, 0]);
                Assert.True(g.Menus.Golds[0]);
                // The personal best is stored as the tick count in a float. The leaderboard score
                // is the negated tick count, so a shorter time gives a larger score.
                Assert.Equal((float)time.Ticks, g.Menus._Personal_Best[0]);
                Assert.Equal(-time.Ticks, g.Top50[0].Score);

                // The bike is changed before leaving the summary, and the second driver then reads
                // 2 back. This shows the bike choice is written into the single .sav file.
                g.Menus.CurrentBike = 2;
                Hit(d, Buttons.A);
                Assert.False(g.Menus.ShowingSummaryScrren);
                Assert.Equal("timetriallevelselect", g.Menus.CurrentMenu);
                Assert.Single(Directory.GetFiles(d.SaveDir, "*.sav", SearchOption.AllDirectories));

                // A second driver on the same save directory starts a fresh game that must read
                // the profile from disk.
                using (var again = new GameDriver(d.SaveDir))
                {
                    ToMainMenu(again, () => Hit(again, Buttons.A));
                    var m = again.Game.Menus;
                    Assert.Equal((float)time.Ticks, m._Personal_Best[0]);
                    Assert.True(m.Golds[0]);
                    Assert.True(m.Maps[0].TokensCollected[0, 0]);
                    Assert.Equal(2, m.CurrentBike);
                }
            }
        }

        [Fact]
        public void CrashThrowsTheRiderYRestartsAContinuesFromTheCheckpoint()
        {
            using (var d = new GameDriver())
            {
                var g = d.Game;
                ToStageList(d);
                // Bike 1 boosts; held boost past its length overheats and throws the rider.
                g.Menus.CurrentBike = 1;
                Hit(d, Keys.Down);
                Race(d);
                // The rider is thrown twice. After the first crash, Y restarts from the stage
                // start; after the second, A continues from the checkpoint passed on the way.
                for (int run = 0; run < 2; run++)
                {
                    Ride(d, Keys.Up, Keys.LeftShift);
                    d.Until(() => g.Player1._Off_Bike);
                    GameDriver.Keys();
                    var time = g.Game_Time_Trial_Mode_Timer;
                    d.Frames(5);
                    // Keys are released once the rider is off the bike, and the timer must not
                    // move over the next 5 frames.
                    Assert.Equal(time, g.Game_Time_Trial_Mode_Timer);
                    Assert.True(g.GotCheckPoint);
                    Assert.True(g.GameTokens[0].Collected);

                    Hit(d, run == 0 ? Keys.Y : Keys.A);
                    Settle(d);
                    // After the load the bike frame is static and the rider is back on it.
                    Assert.True(g.Player1.Frame_body.IsStatic);
                    Assert.False(g.Player1._Off_Bike);
                    if (run == 0)
                    {
                        Assert.Equal(StartX, X(d));
                        Assert.Equal(TimeSpan.Zero, g.Game_Time_Trial_Mode_Timer);
                        Assert.False(g.GameTokens[0].Collected);
                    }
                    else
                    {
                        // The checkpoint region spans x 500..700, so a respawn there lands between
                        // 500 and 800.
                        Assert.InRange(X(d), 500, 800);
                        Assert.Equal(time, g.Game_Time_Trial_Mode_Timer);
                        Assert.True(g.GameTokens[0].Collected);
                    }
                }

                // R while riding returns to the checkpoint too.
                Ride(d, Keys.Up);
                // Riding past x 1000 puts the bike beyond the checkpoint, so landing back in
                // 500..800 shows that R went back to it.
                d.Until(() => X(d) > 1000);
                Hit(d, Keys.R);
                Settle(d);
                Assert.InRange(X(d), 500, 800);
            }
        }

        [Fact]
        public void PauseMenuResumesRetriesAndExitsAndANewStageForgetsTheCheckpoint()
        {
            using (var d = new GameDriver())
            {
                var g = d.Game;
                ToStageList(d);
                Race(d);
                Ride(d, Keys.Up);
                d.Until(() => X(d) > 800);
                GameDriver.Keys();

                // Escape opens the pause menu, and the timer stays fixed over 5 frames while it is
                // open. Enter then resumes the race.
                Hit(d, Keys.Escape);
                Assert.True(g.InGameMenu);
                var time = g.Game_Time_Trial_Mode_Timer;
                d.Frames(5);
                Assert.Equal(time, g.Game_Time_Trial_Mode_Timer);
                Hit(d, Keys.Enter);
                Assert.False(g.InGameMenu);

                Hit(d, Keys.Escape);
                // From the pause menu, Y retries the stage: the bike goes back to StartX and the
                // timer returns to zero.
                Hit(d, Keys.Y);
                Settle(d);
                Assert.False(g.InGameMenu);
                Assert.Equal(StartX, X(d));
                Assert.Equal(TimeSpan.Zero, g.Game_Time_Trial_Mode_Timer);

                Ride(d, Keys.Up);
                d.Until(() => X(d) > 800);
                GameDriver.Keys();
                // Riding past x 800 crossed the checkpoint. Escape then X leaves the race for the
                // stage list.
                Assert.True(g.GotCheckPoint);
                Hit(d, Keys.Escape);
                Hit(d, Keys.X);
                Assert.False(g.GameMode);
                Assert.Equal("timetriallevelselect", g.Menus.CurrentMenu);

                // On stage 2, R before its checkpoint goes back to its start, not to stage 1's.
                Hit(d, Keys.Down);
                Race(d);
                Ride(d, Keys.Up);
                // Only 5 frames of riding keeps the bike well short of stage 2's checkpoint.
                d.Frames(5);
                Hit(d, Keys.R);
                Settle(d);
                Assert.Equal(StartX, X(d));
            }
        }

        [Fact]
        public void AnExpiredMessageLeavesAndTheMessagesBeforeItStay()
        {
            // All three messages are written at game time zero. The first never expires, the
            // second is given 10000, and the third uses the default lifetime.
            var output = new OutputMSGClass(null, Vector2.Zero);
            var time = new GameTime(TimeSpan.Zero, TimeSpan.Zero);
            output.WriteMsg("kept", ref time, Color.White, float.PositiveInfinity);
            output.WriteMsg("older", ref time, Color.White, 10000f);
            output.WriteMsg("expires", ref time, Color.White);
            // Three updates run at time zero before the clock jumps to 16 seconds. After the jump
            // only the default-lifetime message is gone, while the 10000 one stays.
            for (int i = 0; i < 3; i++)
            {
                output.Update(ref time);
            }
            time = new GameTime(TimeSpan.FromSeconds(16), TimeSpan.Zero);
            output.Update(ref time);
            // The private Msgs collection is read by reflection, along with each entry's public
            // Msg field, to list the text still shown in order.
            var shown = (IEnumerable)typeof(OutputMSGClass).GetField("Msgs", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(output);
            Assert.Equal(new[] { "kept", "older" }, shown.Cast<object>().Select(m => (string)m.GetType().GetField("Msg").GetValue(m)));
        }

        [Fact]
        public void NormalHardWackyAndChallengesAreNotAvailableInTheDemo()
        {
            using (var d = new GameDriver())
            {
                var g = d.Game;
                ToMainMenu(d, () => Hit(d, Keys.Enter));
                Hit(d, Keys.Enter);
                Hit(d, Keys.Enter);
                // The four options below Easy Levels are tried in turn. Each one must raise an
                // "Error" message box, and after Enter dismisses it the menu must still be
                // "timetrial".
                for (int option = 1; option <= 4; option++)
                {
                    Hit(d, Keys.Down);
                    Hit(d, Keys.Enter);
                    Assert.True(g.MessageBoxHander.Is_Showing_Msg);
                    Assert.Equal("Error", g.MessageBoxHander.Title);
                    Hit(d, Keys.Enter);
                    Assert.False(g.MessageBoxHander.Is_Showing_Msg);
                    Assert.Equal("timetrial", g.Menus.CurrentMenu);
                }
            }
        }
    }
}
