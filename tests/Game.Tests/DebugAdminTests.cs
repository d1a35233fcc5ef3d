/*
 * Drives the game by keyboard to check its debug and admin modes. A, N, P turns on debug mode for
 * some gamertags, R, M, B then opens admin mode, and admin prompts fill a gamertag, score and
 * level that D looks up on the leaderboard. Every test runs inside AsGamer, which plays through
 * the title screen signed in under the given tag and restores GAME_GAMERTAG, the sign-in and
 * Guide's trial flag afterwards, because all of these are process-wide and shared with later
 * tests. The game's private fields are read and written by reflection through FieldOf and Field.
 */
using System;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Game.Tests
{
    public class DebugAdminTests
    {
        // Signs the stand-in's profile out, then runs the test in a game signed in as tag through
        // its own title screen; the previous tag and sign-in come back afterwards.
        static void AsGamer(string tag, Action<GameDriver> test)
        {
            // When the variable was unset, oldTag is null, and setting null again in the finally
            // removes the variable rather than leaving an empty value.
            string oldTag = Environment.GetEnvironmentVariable("GAME_GAMERTAG");
            // Read before SignOut, which would otherwise always make this false.
            bool wasSignedIn = Gamer.SignedInGamers[PlayerIndex.One] != null;
            SignedInGamer.SignOut();
            Environment.SetEnvironmentVariable("GAME_GAMERTAG", tag);
            try
            {
                using (var driver = new GameDriver())
                {
                    driver.Tap(Keys.Enter);
                    driver.Until(() => driver.Game.Menus.CurrentMenu == "mainmenu" && driver.Game.DeviceHander.GotDevice == 2);
                    // Shows that the title screen's sign-in took the tag from GAME_GAMERTAG.
                    Assert.Equal(tag, Gamer.SignedInGamers[PlayerIndex.One].Gamertag);
                    test(driver);
                }
            }
            finally
            {
                // In finally, so a failing assertion in test still restores the state the next
                // test starts from.
                SignedInGamer.SignOut();
                Environment.SetEnvironmentVariable("GAME_GAMERTAG", oldTag);
                if (wasSignedIn)
                {
                    SignedInGamer.SignIn();
                }
            }
        }

        static FieldInfo FieldOf(object o, string name)
        {
            // GetType gives the runtime type, and private fields declared on a base class are not
            // found this way; an unknown name gives null, so Field then throws
            // NullReferenceException.
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        static T Field<T>(object o, string name)
        {
            // The cast unboxes, so T must match the field's type exactly: Field<long> on a long
            // field works, while Field<int> on the same field throws InvalidCastException.
            return (T)FieldOf(o, name).GetValue(o);
        }

        // Types into the open keyboard prompt as the game window would, each key also held in the
        // keyboard state for a frame, then Enter.
        static void Type(GameDriver driver, string text)
        {
            // Precondition: the prompt must already be open, or the characters would go to the
            // game itself.
            Assert.True(Guide.IsVisible);
            foreach (char c in text + "\r")
            {
                // Enter, Backspace, digits and letters each map to their key: '7' gives Keys.D0 +
                // 7, which is Keys.D7, and 'q' becomes 'Q', 16 past 'A', which is Keys.Q.
                Keys key = c == '\r' ? Keys.Enter : c == '\b' ? Keys.Back : char.IsDigit(c) ? Keys.D0 + (c - '0') : Keys.A + (char.ToUpper(c) - 'A');
                GameDriver.Keys(key);
                Guide.OnTextInput(c, key);
                driver.Frames(1);
                GameDriver.Keys();
                driver.Frames(1);
            }
            // The final '\r' is what closes the prompt.
            Assert.False(Guide.IsVisible);
        }

        // Red pixels where the debug HUD writes the frame rate.
        static int RedPixels(GameDriver driver)
        {
            // One Color for each pixel of the 100 by 30 region at (300, 300): 3000 entries.
            var pixels = new Color[100 * 30];
            driver.Game.GraphicsDevice.GetBackBufferData(new Rectangle(300, 300, 100, 30), pixels, 0, pixels.Length);
            // A pixel counts as red only when red is above 150 and green and blue are both below
            // 60.
            return Array.FindAll(pixels, p => p.R > 150 && p.G < 60 && p.B < 60).Length;
        }

        // One more frame after it closes, as a player's hand gives, so the game reads the keys
        // again before the next press.
        static void CloseMessage(GameDriver driver)
        {
            driver.Tap(Keys.Enter);
            driver.Until(() => !driver.Game.MessageBoxHander.Is_Showing_Msg);
            driver.Frames(1);
        }

        // Debug mode, then admin mode, with its welcome closed; devuser1 has a time of 4321 on easy1 on
        // the leaderboard, stored negated as the game stores times.
        static void OpenAdmin(GameDriver driver)
        {
            driver.Game.GloableScores.SetNewScore(PlayerIndex.One, -4321, "easy1");
            // Debug mode must be on before R, M, B is read; the theory below shows that a tag
            // without debug mode gets no admin mode.
            driver.Tap(Keys.A, Keys.N, Keys.P);
            driver.Tap(Keys.R, Keys.M, Keys.B);
            Assert.True(driver.Game.AdminMode);
            // Only the welcome title is checked here, before CloseMessage dismisses it.
            Assert.Equal("Admin Mode", driver.Game.MessageBoxHander.Title);
            CloseMessage(driver);
        }

        [Fact]
        public void DebugModeShowsHudAndQClosesTheGame()
        {
            AsGamer("devuser1", driver =>
            {
                // Before debug mode the HUD region holds no red at all, so the later count comes
                // from the HUD.
                Assert.Equal(0, RedPixels(driver));
                driver.Tap(Keys.A, Keys.N, Keys.P);
                Assert.True(driver.Game.DebugMode);
                driver.Frames(70);
                Assert.True(RedPixels(driver) > 20);
                bool exiting = false;
                // Subscribed before Q is tapped, so the flag records an exit caused by that key.
                driver.Game.Exiting += (s, e) => exiting = true;
                driver.Tap(Keys.Q);
                Assert.True(exiting);
            });
        }

        [Fact]
        public void AdminModeLooksUpAnEntryAndBackspaceLeaves()
        {
            AsGamer("devuser1", driver =>
            {
                var game = driver.Game;
                OpenAdmin(driver);
                bool exiting = false;
                game.Exiting += (s, e) => exiting = true;
                // While Guide.IsTrialMode is still set, Enter opens no prompt, as the next
                // assertion shows.
                driver.Tap(Keys.Enter);
                Assert.False(Guide.IsVisible);
                Guide.IsTrialMode = false;
                try
                {
                    // A slip put right with Backspace: the q and the Backspace belong to the prompt.
                    driver.Tap(Keys.Enter);
                    // The Backspace removes the q, so the prompt ends up holding "devuser1", as
                    // checked after the finally.
                    Type(driver, "devq\buser1");
                    // Right moves from the gamertag to the score; the second Right moves on to the
                    // level.
                    driver.Tap(Keys.Right);
                    // A score that is not a number is read as 0, the unset score.
                    driver.Tap(Keys.Enter);
                    Type(driver, "x");
                    Assert.Equal(0L, Field<long>(game, "ScoreToRemover"));
                    driver.Tap(Keys.Enter);
                    // Typing again into the same field replaces the 0 left by "x".
                    Type(driver, "4321");
                    driver.Tap(Keys.Right);
                    driver.Tap(Keys.Enter);
                    Type(driver, "easy1");
                }
                finally
                {
                    // Guide's trial flag is static, so it is set back even when an assertion fails
                    // in between.
                    Guide.IsTrialMode = true;
                }
                Assert.Equal("devuser1", Field<string>(game, "GamerTagToRemove"));
                Assert.Equal(4321L, Field<long>(game, "ScoreToRemover"));
                Assert.Equal("easy1", Field<string>(game, "LevelToRemove"));
                Assert.False(game.MessageBoxHander.Is_Showing_Msg);
                Assert.False(exiting);
                // The typed 4321 matches the -4321 stored in OpenAdmin, so this lookup finds the
                // entry and the gamertag field is cleared.
                driver.Tap(Keys.D);
                Assert.Equal("", Field<string>(game, "GamerTagToRemove"));
                CloseMessage(driver);
                // Backspace leaves admin mode and debug mode together.
                driver.Tap(Keys.Back);
                Assert.False(game.AdminMode);
                Assert.False(game.DebugMode);
            });
        }

        [Theory]
        [InlineData("DevUser2", true)]
        [InlineData("player", false)]
        public void OnlyDevGamertagsGetDebugAndOnlySomeAdmin(string tag, bool debug)
        {
            AsGamer(tag, driver =>
            {
                driver.Tap(Keys.A, Keys.N, Keys.P);
                Assert.Equal(debug, driver.Game.DebugMode);
                driver.Tap(Keys.R, Keys.M, Keys.B);
                // Neither tag gets admin mode or its welcome, not even DevUser2, which does get
                // debug mode; only devuser1 reaches it, through OpenAdmin.
                Assert.False(driver.Game.AdminMode);
                Assert.False(driver.Game.MessageBoxHander.Is_Showing_Msg);
            });
        }

        [Fact]
        public void LookupSaysWhichPartOfTheEntryIsWrong()
        {
            AsGamer("devuser1", driver =>
            {
                var game = driver.Game;
                OpenAdmin(driver);
                // Each case changes one part of the entry stored in OpenAdmin (devuser1, 4321,
                // easy1), so each message names the part that does not match.
                var cases = new (string Tag, long Score, string Level, string Says)[]
                {
                    ("", 0, "", "Some fields are blank."),
                    ("nobody", 4321, "easy1", "Player does not exist"),
                    ("devuser1", 4321, "easy2", "Level does not exist for the player"),
                    ("devuser1", 99, "easy1", "Score does not exist for the player"),
                };
                foreach (var c in cases)
                {
                    // The fields are written directly, skipping the prompts; the score is boxed as
                    // long, the type the game's field has.
                    FieldOf(game, "GamerTagToRemove").SetValue(game, c.Tag);
                    FieldOf(game, "ScoreToRemover").SetValue(game, c.Score);
                    FieldOf(game, "LevelToRemove").SetValue(game, c.Level);
                    driver.Tap(Keys.D);
                    // The message box keeps Description private, so it is read by reflection.
                    Assert.Equal(c.Says, Field<string>(game.MessageBoxHander, "Description"));
                    CloseMessage(driver);
                }
            });
        }
    }
}
