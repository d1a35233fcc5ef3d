/*
 * Races easy stage 1 to check the bike at rest and under Accelerate. It reuses the stage file with
 * a raised start to drop the bike from height and see whether leaning in the air throws the rider.
 * Drop rewrites the level text and loads it into the running race; both tests watch the bike that
 * Player1 holds.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Game.Tests
{
    /// <summary>The bike that PlayerClass builds, on the physics stand-in, in a race.</summary>
    public class PhysicsTests
    {
        [Fact]
        public void BikeRestsOnThePlatformAndRollsForwardUnderAccelerate()
        {
            using (var driver = new GameDriver())
            {
                var bike = driver.Game.Player1;
                driver.MainMenu();
                driver.RaceEasyStage(1);
                driver.SkipTutorial();
                driver.Tap(Keys.Up);
                // Holding Down for a second, then 30 idle frames, lets the bike settle before its
                // rest position is taken.
                GameDriver.Keys(Keys.Down);
                driver.Frames(60);
                GameDriver.Keys();
                driver.Frames(30);
                Vector2 rest = bike.Frame_body.Position;
                driver.Frames(30);
                // Over half a second the frame moves at most 3 px and sits between y 500 and 600,
                // on the ground at 600.
                Assert.InRange(Vector2.Distance(rest, bike.Frame_body.Position), 0, 3);
                Assert.InRange(rest.Y, 500, 600);

                GameDriver.Keys(Keys.Up);
                driver.Frames(40);
                // Forty frames of Up must carry it more than 200 px forward with the rider still
                // on.
                Assert.True(bike.Frame_body.Position.X - rest.X > 200);
                Assert.False(bike._Off_Bike);
            }
        }

        [Fact]
        public void LeaningInTheAirFlipsTheBikeAndLandingOnTheHeadThrowsTheRider()
        {
            using (var driver = new GameDriver())
            {
                var bike = driver.Game.Player1;
                driver.MainMenu();
                driver.RaceEasyStage(1);
                Drop(driver, lean: false);
                Assert.False(bike._Off_Bike);

                Drop(driver, lean: true);
                // Total rotation below -2.5 radians, about 143 degrees backward, shows the bike
                // flipped.
                Assert.True(bike.Frame_body.TotalRotation < -2.5f);
                Assert.True(bike._Off_Bike);
            }
        }

        // Loads stage 1 with the start raised 760 px above the ground, releases the bike, and lets
        // it fall for 90 frames, leaning back (Left) all the way or not at all.
        static void Drop(GameDriver driver, bool lean)
        {
            var game = driver.Game;
            string map = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Content", "levels", "easy", "easylevel01.map"));
            string file = Path.Combine(driver.SaveDir, "drop.map");
            // A plain text replace in the XML moves the start's y from 542 to -220, 762 px higher.
            File.WriteAllText(file, map.Replace("<X>100</X><Y>542</Y>", "<X>100</X><Y>-220</Y>"));
            game.LevelSavingLoading.Load(file, false, false);
            driver.Until(() => !game._Thread_Physics_LoadMapRequest && !game._Thread_Phyiscs_Prossesing_Load);
            driver.SkipTutorial();
            driver.Tap(Keys.Up);
            GameDriver.Keys(lean ? new[] { Keys.Left } : new Keys[0]);
            // Stops early once the rider is thrown, so the caller checks the pose at that moment.
            for (int i = 0; i < 90 && !game.Player1._Off_Bike; i++)
            {
                driver.Frames(1);
            }
            GameDriver.Keys();
        }
    }
}
