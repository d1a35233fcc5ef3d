/*
 * Checks that a finished stage run enters the stage's leaderboard in time order and that the
 * ranking is still there after the game restarts. A fresh temporary directory is seeded with a
 * highscores.xml of three entries, and two GameDriver sessions run on that same directory: the
 * first races the stage and dismisses the summary screen, the second only opens the time-trial
 * level select and reads Top50.
 */
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Game.Tests
{
    /// <summary>The stage leaderboard, on the highscores stand-in.</summary>
    public class HighscoreTests
    {
        [Fact]
        public void AFinishedStageIsRankedInItsTop50AndStaysThereAfterARestart()
        {
            // A new directory per run, so entries from earlier runs never reach this leaderboard.
            string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "Old School Racer"));
            // Times are kept negated (higher is better): one run a second, one a minute, and a
            // run of another stage.
            File.WriteAllText(Path.Combine(dir, "Old School Racer", "highscores.xml"),
                "<ArrayOfHighscore>" + Entry("fast", -10000000, "easy0") + Entry("slow", -600000000, "easy0") + Entry("other", -1, "easy1") + "</ArrayOfHighscore>");
            string tag;
            using (var driver = new GameDriver(dir))
            {
                var game = driver.Game;
                driver.MainMenu();
                // The new entry is filed under this gamertag, which the assertions then look for.
                tag = Gamer.SignedInGamers[game.ProfileOne.Controler].Gamertag;
                driver.RaceEasyStage(1);
                driver.SkipTutorial();
                driver.Tap(Keys.Up);
                // Up is kept held until the summary screen appears, then released before Enter.
                GameDriver.Keys(Keys.Up);
                driver.Until(() => game.Menus.ShowingSummaryScrren);
                GameDriver.Keys();
                driver.TapUntil(Keys.Enter, () => !game.Menus.ShowingSummaryScrren);
                // Negated times rank higher when closer to zero: fast at -10000000 is first, slow
                // at -600000000 comes after the new run, and the easy1 entry is not listed.
                // TakeWhile stops at the first empty slot.
                Assert.Equal(new[] { "fast", tag, "slow" }, game.Top50.TakeWhile(s => s != null).Select(s => s.Gamer));
            }
            // A second game on the same directory, so Top50 has to come from the saved file.
            using (var driver = new GameDriver(dir))
            {
                var game = driver.Game;
                driver.MainMenu();
                foreach (string menu in new[] { "play", "timetrial", "timetriallevelselect" })
                {
                    driver.TapUntil(Keys.Enter, () => game.Menus.CurrentMenu == menu);
                }
                // Waits until the board is loaded and has at least two entries before index 1 is
                // read.
                driver.Until(() => game.Top50 != null && game.Top50[1] != null);
                Assert.Equal(tag, game.Top50[1].Gamer);
            }
        }

        static string Entry(string gamer, long score, string level)
        {
            // The score is written by long's ToString, for example -10000000.
            return "<Highscore><Gamer>" + gamer + "</Gamer><Score>" + score + "</Score><Message>" + level + "</Message></Highscore>";
        }
    }
}
