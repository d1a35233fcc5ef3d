/*
 * Builds small variants of the first easy stage and races each one to check a single level item.
 * Each test hands Race an edit that adds teleporters, platforms, regions, stones, lights,
 * switches, turrets or soldiers to the deserialized Datuma. Race brings the game from the title to
 * a signed-in main menu and applies the edit. It then passes the level to Load, which serializes
 * it into the driver's save folder and has the game load that file like any level. Platform,
 * Region and Stone keep the level's parallel arrays as long as their counts, and Died snapshots
 * the bike so a later respawn can be seen.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Level_Saving_And_Loading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Items a level holds, each raced on a level file that has it.
    /// </summary>
    public class LevelItemTests
    {
        /// <summary>
        /// Takes the level by ref, so lambdas can assign whole arrays and raise counts on the very
        /// level Race goes on to save.
        /// </summary>
        delegate void Edit(ref Datuma level);

        // Easy stage 1 (start (100,542): frame centre (175,542), wheels on the ground at y 600)
        // plus the items the edit adds, written as a level file and raced from the main menu.
        static GameDriver Race(Edit edit)
        {
            var driver = new GameDriver();
            driver.Tap(Keys.Enter);
            // The profile handler signs in (which drops pending loads) only after a second of game
            // time; a gamer left signed in by an earlier game gets the device and profile before that.
            driver.Until(() => driver.Game.Menus.CurrentMenu == "mainmenu" && driver.Game.DeviceHander.GotDevice == 2 && !driver.Game.loadreq && driver.Game.GloableTimeSpan.TotalGameTime.TotalSeconds > 1.2);
            Datuma level;
            using (var file = File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Content", "levels", "easy", "easylevel01.map")))
            {
                // Stage 1 is read from the built content folder, so every test starts from the
                // shipped layout before its edit.
                level = (Datuma)new XmlSerializer(typeof(Datuma)).Deserialize(file);
            }
            // Whatever the edit assigns through the ref is what gets written and raced.
            edit(ref level);
            Load(driver, level);
            // The first race's tutorial steps on with A and holds the riding controls until it closes.
            for (int i = 0; i < 10; i++)
            {
                driver.Tap(Keys.A);
            }
            // Fails here, before any race steps, if ten taps were not enough to close the
            // tutorial.
            Assert.False(driver.Game._Showing_Tutorial);
            return driver;
        }

        // Writes the level as a level file and races it.
        static void Load(GameDriver driver, Datuma level)
        {
            // Every test writes the same file name, but into its own driver's save folder.
            string path = Path.Combine(driver.SaveDir, "items.map");
            // Created first because File.Create throws when the folder does not exist.
            Directory.CreateDirectory(driver.SaveDir);
            using (var file = File.Create(path))
            {
                // Written with the same XmlSerializer type that reads the stages, so the file is
                // in the shipped level format.
                new XmlSerializer(typeof(Datuma)).Serialize(file, level);
            }
            driver.Game.LevelSavingLoading.Load(path, false, false);
            // Returns only once the game is racing and both physics-thread load flags are clear,
            // so the new bodies exist before a test looks them up.
            driver.Until(() => driver.Game.GameMode && !driver.Game._Thread_Physics_LoadMapRequest && !driver.Game._Thread_Phyiscs_Prossesing_Load);
        }

        /// <summary>
        /// Sizes items to exactly count + 1 and stores item in the last slot. Because count is the
        /// level's old count, a longer array is cut back, and a null one is created by
        /// Array.Resize. For example, count 6 gives a seven-element array with item at index 6.
        /// </summary>
        static T[] Add<T>(T[] items, int count, T item)
        {
            Array.Resize(ref items, count + 1);
            items[count] = item;
            return items;
        }

        // A 512x32 platform centred on centre; mass 9999999 makes it a moving platform.
        static void Platform(ref Datuma l, Vector2 centre, float mass = 10, bool oneWay = false, Vector2 from = default, Vector2 to = default)
        {
            // Post-increment: n is the old count and becomes the new object's index. On stage 1
            // that is 6, which is why tests read GameObjects[6].
            int n = l.NumberOfObjects++;
            l.objectpos = Add(l.objectpos, n, centre);
            l.rotation = Add(l.rotation, n, 0f);
            l.vel = Add(l.vel, n, Vector2.Zero);
            l.Static = Add(l.Static, n, true);
            l.mass = Add(l.mass, n, mass);
            l.imgid = Add(l.imgid, n, 2);
            l.friction = Add(l.friction, n, 0.2f);
            // Four corners of a 512 by 32 box, clockwise from its origin, with a fresh 48-byte
            // tile array.
            l.obj_Points = Add(l.obj_Points, n, new pointd { pointdata = new[] { Vector2.Zero, new Vector2(512, 0), new Vector2(512, 32), new Vector2(0, 32) }, ImgTiles = new byte[48] });
            // The point count, matching the four corners above.
            l.obj_Points_Pointer = Add(l.obj_Points_Pointer, n, 4);
            l.obj_OneWay = Add(l.obj_OneWay, n, oneWay);
            // from and to are the zero vector when the caller gives none.
            l.obj_startpoint = Add(l.obj_startpoint, n, from);
            l.obj_endpoint = Add(l.obj_endpoint, n, to);
        }

        /// <summary>
        /// Appends one region; its size is stored twice, in the rectangle and in the width and
        /// height arrays, and both are kept in step.
        /// </summary>
        static void Region(ref Datuma l, Rectangle rect, byte type, byte id)
        {
            int n = l.NumberOfRegions++;
            l.regionpos = Add(l.regionpos, n, rect);
            l.thetype = Add(l.thetype, n, type);
            l.idnumber = Add(l.idnumber, n, id);
            l.region_width = Add(l.region_width, n, rect.Width);
            l.region_height = Add(l.region_height, n, rect.Height);
        }

        /// <summary>
        /// Replaces any stones the stage had with exactly one at pos, at rest and unrotated, so
        /// GameRollingStones[0] is always this stone.
        /// </summary>
        static void Stone(ref Datuma l, Vector2 pos)
        {
            l.NumberOfRollingStones = 1;
            l.RollingStonesPos = new[] { pos };
            l.RollingStonesVel = new[] { Vector2.Zero };
            l.RollingStonesRotation = new[] { 0f };
        }

        // True once the bike has been rebuilt at the start, as a death does.
        static Func<bool> Died(GameDriver driver)
        {
            var frame = driver.Game.Player1.Frame_body;
            // Compares by reference with the body held when Died is called, so the check must be
            // built before the death it waits for.
            return () => driver.Game.Player1.Frame_body != frame;
        }

        [Fact]
        public void XInALinkedTeleporterTakesTheWholeBikeToTheLinkedOne()
        {
            using (var driver = Race((ref Datuma l) =>
            {
                l.NumberOfTeleporters = 2;
                // The first box spans x 500 to 628, ahead of the frame's start at 175; the second
                // sits 1000 px further right and 100 px higher.
                l.teleporterspos = new[] { new Rectangle(500, 480, 128, 128), new Rectangle(1500, 380, 128, 128) };
                // Each teleporter links to the other: index 0 goes to 1, and 1 back to 0.
                l.linkto = new[] { 1, 0 };
            }))
            {
                var bike = driver.Game.Player1;
                GameDriver.Keys(Keys.Up);
                // Accelerates until the frame is inside the first box.
                driver.Until(() => bike.Frame_body.Position.X > 520);
                float x = bike.Frame_body.Position.X;
                // X is held for a single frame while Up stays down.
                GameDriver.Keys(Keys.Up, Keys.X);
                driver.Frames(1);
                GameDriver.Keys(Keys.Up);
                Assert.True(driver.Game.BeginTeleporting);
                // The target is the frame shifted by the offset between the boxes: (1500,380) -
                // (500,480) = (1000,-100).
                Assert.True(Vector2.Distance(new Vector2(1000, -100), driver.Game.NewTeleportingPos - bike.Frame_body.Position) < 0.01f);
                driver.Until(() => !driver.Game.BeginTeleporting);
                GameDriver.Keys();
                driver.Frames(60);
                // Arrived whole in the linked teleporter and landed, the rider still on.
                Assert.InRange(bike.Frame_body.Position.X, x + 950, x + 1050);
                Assert.InRange(bike.Frame_body.Position.Y, 500, 560);
                // A wheel still 50 to 80 px from the frame shows the bike moved as one piece.
                Assert.InRange(Vector2.Distance(bike.Frame_body.Position, bike.Wheel1_body.Position), 50, 80);
                Assert.False(bike._Off_Bike);
            }
        }

        [Theory]
        [InlineData(-2)]
        [InlineData(-4)]
        [InlineData(-5)]
        public void TeleporterModeCodesLeaveTheRace(int code)
        {
            using (var driver = Race((ref Datuma l) =>
            {
                l.NumberOfTeleporters = 1;
                // The box spans x 110 to 238 and y 480 to 608, covering the frame's start, so X
                // works without moving.
                l.teleporterspos = new[] { new Rectangle(110, 480, 128, 128) };
                // A negative linkto value points at no teleporter index; each of these codes is
                // expected to end the race.
                l.linkto = new[] { code };
            }))
            {
                driver.Tap(Keys.X);
                Assert.False(driver.Game.GameMode);
                Assert.False(driver.Game.BeginTeleporting);
                // Ending on the main menu rather than mid-teleport shows the code was taken as a
                // way out.
                Assert.Equal("mainmenu", driver.Game.Menus.CurrentMenu);
            }
        }

        [Fact]
        public void AStoneOnTheTokenLeavesItForTheBike()
        {
            // The stage's token is at (400, 550); the bike reverses away from it.
            using (var driver = Race((ref Datuma l) => Stone(ref l, new Vector2(400, 380))))
            {
                var stone = driver.Game.GameRollingStones[0].body;
                GameDriver.Keys(Keys.Back);
                // Waits until the stone is within 20 px of the token's y of 550.
                driver.Until(() => stone.Position.Y > 530, 200);
                driver.Frames(10);
                GameDriver.Keys();
                Assert.False(driver.Game.Player1._Off_Bike);
                // The token stays uncollected, so a stone touching it does not take it.
                Assert.False(driver.Game.GameTokens[0].Collected);
            }
        }

        [Fact]
        public void FireSoundIsLoudestInTheMiddleOfTheScreen()
        {
            using (var driver = Race((ref Datuma l) =>
            {
                l.NumberOfBackdrops = 1;
                l.layer = new[] { 1f };
                l.backdroppos = new[] { new Vector2(700, 400) };
                l.backdropimgid = new[] { 13 };
                l.backdroprotation = new[] { 0f };
            }))
            {
                var game = driver.Game;
                Func<float, float> volumeAt = x =>
                {
                    // Places the backdrop relative to the camera at y 360, halfway down a 720-high
                    // view.
                    game.GameBackDrops[0].Pos = game.camera.pos + new Vector2(x, 360);
                    // Two frames let the sound system see the new position before the volume is
                    // read.
                    driver.Frames(2);
                    return game.Soundsystem.EffectSystem.Fire.Volume;
                };
                // x 740 is near the middle of the 1280-wide view and -90 is just off its left
                // edge; the nearer one must be louder by more than 0.4.
                Assert.True(volumeAt(740) > volumeAt(-90) + 0.4f);
            }
        }

        [Fact]
        public void ScriptRegionSwitchesItsObjectOnceOnEntry()
        {
            using (var driver = Race((ref Datuma l) =>
            {
                Platform(ref l, new Vector2(3000, 300));
                // The region covers x 0 to 1000 and y 300 to 600 around the start; id 6 is the
                // index the platform above receives.
                Region(ref l, new Rectangle(0, 300, 1000, 300), 2, 6);
            }))
            {
                var platform = driver.Game.GameObjects[6].body;
                Assert.True(platform.Enabled);
                GameDriver.Keys(Keys.Up);
                driver.Until(() => !platform.Enabled, 60);
                // Five more frames inside the region must leave the platform disabled, so the
                // switch happens once on entry and does not toggle back each frame.
                for (int i = 0; i < 5; i++)
                {
                    driver.Frames(1);
                    Assert.False(platform.Enabled);
                }
            }
        }

        [Fact]
        public void EmptyTokenAndLightSlotsOfTheNextLevelStayEmpty()
        {
            Datuma next = default;
            using (var driver = Race((ref Datuma l) =>
            {
                l.NumberOfLights = 1;
                l.light_Pos = new[] { new Vector2(300, 400) };
                l.lightBrightness = new[] { 0.8f };
                l.light_IsPointLight = new[] { true };
                // Keeps the edited level so it can be loaded again with two slots changed.
                next = l;
            }))
            {
                var game = driver.Game;
                Assert.NotNull(game.GameTokens[0]);
                Assert.NotNull(game.GameLights[0]);
                // A token at negative infinity and a light of zero brightness are the values the
                // test expects the loader to treat as empty slots.
                next.Token_Pos[0] = new Vector2(float.NegativeInfinity, float.NegativeInfinity);
                next.lightBrightness[0] = 0;
                Load(driver, next);
                // After the second load, the first token and light slots are null rather than
                // carried over from the level before.
                Assert.Null(game.GameTokens[0]);
                Assert.Null(game.GameLights[0]);
            }
        }

        [Fact]
        public void RollingStoneKillsTheRider()
        {
            // The stone drops from y 380 at x 150, onto the bike whose frame starts at x 175.
            using (var driver = Race((ref Datuma l) => Stone(ref l, new Vector2(150, 380))))
            {
                driver.Until(Died(driver), 300);
            }
        }

        [Fact]
        public void SwitchTurnsItsFieldOnAndOffAndTheFieldLiftsTheBike()
        {
            using (var driver = Race((ref Datuma l) =>
            {
                l.NumberOfSwtichs = 1;
                // The switch sits 14 px below the ground line at y 600, between the start point
                // and the frame centre.
                l.switchpos = new[] { new Vector2(122, 614) };
                // Ties switch 0 to gravity field 0.
                l.gravlinkto = new[] { 0 };
                l.switchrotation = new[] { 0f };
                l.switchtimer = new[] { 300f };
                l.NumberOfGravityFields = 1;
                // The field spans x -100 to 500 and y 200 to 700, taking in the whole start area.
                l.gravpos = new[] { new Rectangle(-100, 200, 600, 500) };
                // (0,-40) pulls upward; the field starts off, so only the switch can turn it on.
                l.gravity = new[] { new Vector2(0, -40) };
                l.recttype = new[] { true };
                l.on = new[] { false };
                l.strenth = new[] { 1f };
            }))
            {
                var field = driver.Game.GameGravityFields[0];
                var bike = driver.Game.Player1;
                // The field is expected to come on while the bike sits at the start with no input.
                driver.Until(() => field.on, 60);
                driver.Tap(Keys.Up);
                // The frame rising from 542 to above 480 shows the field lifting the bike.
                driver.Until(() => bike.Frame_body.Position.Y < 480, 120);
                // The switch then turns the field off again with no further input.
                driver.Until(() => !field.on, 120);
            }
        }

        [Fact]
        public void TurretAimsAndFiresAtTheBike()
        {
            using (var driver = Race((ref Datuma l) =>
            {
                l.NumberOfTurrets = 1;
                // The turret sits 225 px ahead of and 92 px above the frame's start.
                l.turretpos = new[] { new Vector2(400, 450) };
                l.firerate = new[] { 1f };
                l.targetarea = new[] { 400 };
            }))
            {
                var turret = driver.Game.GameTurrets[0];
                // Unused slots in Bullets are null, so the first non-null one is the first shot.
                driver.Until(() => turret.Bullets.Any(b => b != null), 200);
                var bullet = turret.Bullets.First(b => b != null);
                Vector2 toBike = driver.Game.Player1.Frame_body.Position - turret.TurretGunBody.Position;
                // A dot product of unit vectors above 0.9 puts the bullet's heading within about
                // 26 degrees of the line to the bike.
                Assert.True(Vector2.Dot(Vector2.Normalize(bullet.body.LinearVelocity), Vector2.Normalize(toBike)) > 0.9f);
            }
        }

        [Fact]
        public void SoldierLaserKillsTheBike()
        {
            using (var driver = Race((ref Datuma l) =>
            {
                l.NumberOfSolders = 1;
                // The soldier stands at the frame's start height, 425 px ahead.
                l.solderpos = new[] { new Vector2(600, 542) };
            }))
            {
                driver.Until(Died(driver), 400);
            }
        }

        [Fact]
        public void MovingPlatformShuttlesBetweenItsPoints()
        {
            // The platform starts at x 800, halfway between its points at 500 and 1100.
            using (var driver = Race((ref Datuma l) => Platform(ref l, new Vector2(800, 300), 9999999, false, new Vector2(500, 300), new Vector2(1100, 300))))
            {
                var platform = driver.Game.GameObjects[6].body;
                // Passing 840 and then falling back below 760 shows it moves both ways rather than
                // drifting one way.
                driver.Until(() => platform.Position.X > 840, 200);
                driver.Until(() => platform.Position.X < 760, 400);
            }
        }

        [Fact]
        public void OneWayPlatformHoldsFromAboveOnly()
        {
            using (var driver = Race((ref Datuma l) =>
            {
                // Start lifted to y 150, so the bike begins above the platform.
                l.StartLocPlayerOne = new Vector2(100, 150);
                // Centred at (256,306), the 512 by 32 box has its top at y 290.
                Platform(ref l, new Vector2(256, 306), oneWay: true);
                Stone(ref l, new Vector2(400, 290));
            }))
            {
                // The stone starts below the platform's top and falls through it to the ground.
                driver.Until(() => driver.Game.GameRollingStones[0].body.Position.Y > 500, 200);
                driver.Tap(Keys.Up);
                driver.Frames(90);
                // At the start the frame sits about 58 px above the wheels (542 against ground
                // 600), so a frame at 200 to 290 means the bike rests on the top at 290, held from
                // above.
                Assert.InRange(driver.Game.Player1.Frame_body.Position.Y, 200, 290);
            }
        }

        [Fact]
        public void HurtPlatformThrowsTheRider()
        {
            // obj_Hurt has one entry per stage object; only the second is set, and touching it is
            // expected to throw the rider.
            using (var driver = Race((ref Datuma l) => l.obj_Hurt = new[] { false, true, false, false, false, false }))
            {
                driver.Until(() => driver.Game.Player1._Off_Bike, 60);
            }
        }

        [Fact]
        public void DeathRegionKillsAndFinishRegionEndsTheRace()
        {
            // The region spans x -400 to -100 and y 300 to 600, behind the start, so reversing
            // drives into it.
            using (var driver = Race((ref Datuma l) => Region(ref l, new Rectangle(-400, 300, 300, 300), 4, 0)))
            {
                GameDriver.Keys(Keys.Back);
                driver.Until(Died(driver), 400);
                GameDriver.Keys();
                driver.Frames(2);
                GameDriver.Keys(Keys.Up);
                // Riding forward from the respawn to the stage's own finish ends GameMode.
                driver.Until(() => !driver.Game.GameMode, 400);
            }
        }

        [Fact]
        public void NightLevelMovesTheSunAndLightsTheNightShader()
        {
            using (var driver = Race((ref Datuma l) =>
            {
                l.Day_System = 1;
                l.NumberOfLights = 1;
                l.light_Pos = new[] { new Vector2(300, 400) };
                l.lightBrightness = new[] { 0.8f };
                l.light_IsPointLight = new[] { true };
            }))
            {
                var game = driver.Game;
                Vector2 sun = game.Game_Sun_Pos;
                driver.Frames(30);
                // Thirty frames must move the sun.
                Assert.NotEqual(sun, game.Game_Sun_Pos);
                // The light's screen position as a fraction of a 1280 by 720 view: world position
                // minus camera position, divided per axis.
                Vector2 light = (new Vector2(300, 400) - game.camera.pos) / new Vector2(1280, 720);
                Assert.True(Vector2.Distance(light, game.Game_NightShader.Parameters["light1"].GetValueVector2()) < 0.01f);
                // The brightness reaches the shader unchanged.
                Assert.Equal(0.8f, game.Game_NightShader.Parameters["lightpower1"].GetValueSingle());
            }
        }
    }
}
