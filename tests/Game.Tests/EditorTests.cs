/*
 * Drives Game1's level editor through keyboard, mouse and text prompt to check placing, selecting,
 * editing, linking, saving, loading and test play. The static constructor swaps MonoGame's SDL
 * global mouse query for a compiled delegate that reports the static pointer fields, and every
 * pointer action only changes those fields and then steps frames. Edit starts each test: it signs
 * in, plays to the main menu, presses E for the editor and waits with Idle until the physics
 * thread has no load or save pending. Click spreads a press over three frames and Place combines
 * clicks on a toolbar tool, the world and an empty toolbar spot.
 */
using System;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using The_Gravity_Effect_2_The_Rise_Of_The;
using Xunit;

namespace Game.Tests
{
    public class EditorTests
    {
        // MonoGame 3.8.3 reads the pointer and buttons from SDL_GetGlobalMouseState on every
        // Mouse.GetState, over the window's state, so SDL's function is replaced by one reporting
        // this pointer; the wheel is MonoGame's Mouse.ScrollY.
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
        /// <summary>
        /// Shared by all tests in the class and read on every frame by the delegate; Edit resets
        /// the pointer to (640, 360) and the wheel to 0 before each test.
        /// </summary>
        static int pointerX, pointerY, pointerButtons;
        static readonly Assembly monoGame = typeof(Microsoft.Xna.Framework.Game).Assembly;
        /// <summary>
        /// A private static field of MonoGame's Mouse, written directly to turn the wheel.
        /// </summary>
        static readonly FieldInfo scrollY = typeof(Microsoft.Xna.Framework.Input.Mouse).GetField("ScrollY", Any);

        static EditorTests()
        {
            // GetGlobalState is a static delegate field of the nested Sdl.Mouse class; its
            // delegate type tells which parameters and return type the replacement needs.
            FieldInfo sdl = monoGame.GetType("Sdl").GetNestedType("Mouse", Any).GetField("GetGlobalState");
            MethodInfo invoke = sdl.FieldType.GetMethod("Invoke");
            // One parameter expression per delegate parameter, in order; args[0] and args[1] are
            // the by-reference x and y, so the assignments below write straight into the caller's
            // variables.
            ParameterExpression[] args = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
            Func<string, Expression> field = name => Expression.Field(null, typeof(EditorTests).GetField(name, Any));
            // A block yields its last expression, so the lambda sets x and y and returns the
            // button bits as the delegate's return type. The static constructor runs once per
            // process, so the replacement stays for every later Mouse.GetState.
            sdl.SetValue(null, Expression.Lambda(sdl.FieldType, Expression.Block(Expression.Assign(args[0], field("pointerX")),
                Expression.Assign(args[1], field("pointerY")), Expression.Convert(field("pointerButtons"), invoke.ReturnType)), args).Compile());
        }

        static void Pointer(int x, int y, bool left = false, bool right = false)
        {
            pointerX = x;
            pointerY = y;
            // SDL's button mask, in which 1 is the left button and 4 the right one.
            pointerButtons = (left ? 1 : 0) | (right ? 4 : 0);
        }

        static void Step(GameDriver d, int frames = 1)
        {
            d.Frames(frames);
        }

        /// <summary>
        /// The key is held for one frame and released for one, so a repeated Press counts as a new
        /// press each time.
        /// </summary>
        static void Press(GameDriver d, params Keys[] keys)
        {
            GameDriver.Keys(keys);
            Step(d);
            GameDriver.Keys();
            Step(d);
        }

        /// <summary>
        /// The pointer arrives with no button down, then the button is held for a frame and then
        /// released, so the game sees the move, the press and the release in separate frames.
        /// </summary>
        static void Click(GameDriver d, int x, int y, bool right = false)
        {
            Pointer(x, y);
            Step(d);
            Pointer(x, y, !right, right);
            Step(d);
            Pointer(x, y);
            Step(d);
        }

        // Toolbar tool k (0 platform ... 11 token, x = 50 + 100k), the world, then a free toolbar
        // spot, which drops the tool and the selection.
        static void Place(GameDriver d, int tool, int x, int y, bool right = false)
        {
            // Tool k sits at x = 82 + 100k on the toolbar row at y = 42; tool 4 is at (482, 42).
            Click(d, 82 + tool * 100, 42);
            Click(d, x, y, right);
            Click(d, 130, 42);
        }

        // Escape opens the editor menu; Down picks the option, Enter takes it.
        static void Menu(GameDriver d, int option)
        {
            Press(d, Keys.Escape);
            // option counts Down presses from the first entry: the tests use 1 to clear the level,
            // 4 for the tutorial and 5 to go back to the main menu.
            for (int i = 0; i < option; i++)
                Press(d, Keys.Down);
            Press(d, Keys.Enter);
        }

        static void Type(GameDriver d, string text)
        {
            // Every character, the closing '\r' included, goes in at once with no key state or
            // frames in between, unlike the keyboard typing in DebugAdminTests.
            foreach (char c in text + "\r")
                Guide.OnTextInput(c, Keys.None);
            // A typed name can start a save or a load, so the frames are followed by Idle.
            Step(d, 2);
            Idle(d);
        }

        static void Idle(GameDriver d)
        {
            Game1 g = d.Game;
            // Waits until none of the five load and save flags of the physics thread is set; two
            // more frames follow so the game takes in the finished work.
            d.Until(() => !g._Thread_Physics_LoadMapRequest && !g._Thread_Phyiscs_Prossesing_Load && !g._Thread_LoadLevelStart && !g._Thread_Physics_SaveMapRequest && !g._Thread_Phyiscs_Prossesing_Save);
            Step(d, 2);
        }

        static T Get<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, Any).GetValue(o);
        }

        static string[] Levels(GameDriver d)
        {
            // Every file in the Levels folder of this session's save directory; Directory.GetFiles
            // throws if that folder does not exist.
            return Directory.GetFiles(Path.Combine(d.SaveDir, "Levels"));
        }

        static void Edit(Action<GameDriver, Game1> test, string saveDir = null)
        {
            // Signed in beforehand, the title's sign-in is taken up by the game's own update rather
            // than within the sign-in pane's two frames, which the game can miss.
            SignedInGamer.SignIn();
            // The pointer and the wheel are static, so they are reset here rather than carried
            // over from the previous test.
            Pointer(640, 360);
            scrollY.SetValue(null, 0);
            // A null saveDir is passed straight to GameDriver;
            // SavedPresetComesBackInTheNextSession passes the SaveDir of an earlier session so the
            // second one reads its saves.
            using (var d = new GameDriver(saveDir))
            {
                Press(d, Keys.Enter);
                d.Until(() => d.Game.Menus.CurrentMenu == "mainmenu" && d.Game.DeviceHander.GotDevice == 2 && Get<bool>(d.Game.ProfileOne, "havesignedin"));
                // E from the main menu opens the editor, which is checked before the test body
                // runs.
                Press(d, Keys.E);
                Assert.True(d.Game.LevelEditorMode);
                Idle(d);
                test(d, d.Game);
            }
        }

        [Fact]
        public void MainMenuEOpensAnEmptyLevelWithALivePointer() => Edit((d, g) =>
        {
            Assert.False(g.GameMode);
            Assert.Equal(0, g.ObjectPointer);
            Pointer(321, 456);
            Step(d);
            // The game's pointer matches the one the replaced SDL function reports.
            Assert.Equal(new Vector2(321, 456), g.gameMouse.pos);
        });

        [Fact]
        public void ToolbarPlacesEveryKindOfItem() => Edit((d, g) =>
        {
            // Tool k goes to (200 + 70k, 300 + 120·(k mod 3)): tool 4 lands at (480, 420) and tool
            // 11 at (970, 300).
            for (int k = 0; k < 12; k++)
                Place(d, k, 200 + k * 70, 300 + k % 3 * 120);
            // Eleven kinds are counted here; the start location checked next accounts for the
            // twelfth tool.
            Assert.All(new[] { g.ObjectPointer, g.LightPointer, g.gravityfieldpointer, g.SwitchPointer, g.TeleporterPointer, g.BackdropPointer, g.TurretPointer, g.RegionPointer, g.rollingstonepointer, g.SolderPointer, g.tokenpointer }, n => Assert.Equal(1, n));
            Assert.NotEqual(Vector2.Zero, g.Player1StartLoc);
            Click(d, 82, 42);
            // Picking the platform tool first, then moving the wheel by 120, makes the next
            // platform take image 1 and a body that is not static.
            scrollY.SetValue(null, 120);
            Place(d, 0, 600, 600, true);
            Assert.Equal(1, g.GameObjects[1].imgid);
            Assert.False(g.GameObjects[1].body.IsStatic);
        });

        [Fact]
        public void ClickSelectsShiftAddsAndRightDragMovesTheSelection() => Edit((d, g) =>
        {
            Place(d, 0, 400, 400);
            Place(d, 0, 800, 500);
            Click(d, 400, 400);
            GameDriver.Keys(Keys.LeftShift);
            Click(d, 800, 500);
            GameDriver.Keys();
            // The right button goes down at (800, 500) and is let go at (840, 520), an offset of
            // (40, 20): the first platform moves from (400, 400) to (440, 420) and the second from
            // (800, 500) to (840, 520).
            foreach (var (x, y, held) in new[] { (800, 500, true), (840, 520, true), (840, 520, false) })
            {
                Pointer(x, y, false, held);
                Step(d);
            }
            Assert.Equal(new Vector2(440, 420), g.GameObjects[0].body.Position);
            Assert.Equal(new Vector2(840, 520), g.GameObjects[1].body.Position);
            // A slow drag, a unit a frame, moves the selection as far as the mouse.
            for (int x = 840; x <= 848; x++)
            {
                Pointer(x, 520, false, true);
                Step(d);
            }
            Pointer(848, 520);
            Step(d);
            Assert.Equal(new Vector2(848, 520), g.GameObjects[1].body.Position);
        });

        [Fact]
        public void DeleteThenADeletesTheSelection() => Edit((d, g) =>
        {
            Place(d, 9, 500, 400);
            Place(d, 11, 800, 400);
            // The token's geometry is kept before deletion, to check afterwards that it has left
            // the physics simulator.
            var token = g.GameTokens[0].col;
            Click(d, 500, 400);
            GameDriver.Keys(Keys.LeftShift);
            Click(d, 800, 400);
            GameDriver.Keys();
            Press(d, Keys.Delete);
            Press(d, Keys.A);
            // Deleted slots become null; the arrays keep their length.
            Assert.Null(g.GameRollingStones[0]);
            Assert.Null(g.GameTokens[0]);
            Assert.DoesNotContain(token, g.physicsSimulator.GeomList);
        });

        [Fact]
        public void KeysEditMassFieldWidthAndRightCtrlRegionId() => Edit((d, g) =>
        {
            Place(d, 0, 400, 400);
            Place(d, 2, 900, 300);
            Place(d, 8, 900, 600);
            float mass = g.GameObjects[0].body.Mass;
            Click(d, 400, 400);
            // Right raises the mass of a selected platform, and for the gravity field next it
            // widens the rectangle.
            Press(d, Keys.Right);
            Click(d, 900, 300);
            Press(d, Keys.Right);
            Click(d, 900, 600);
            // With RightControl held, Right raises the region's id number instead.
            Press(d, Keys.RightControl, Keys.Right);
            Assert.True(g.GameObjects[0].body.Mass > mass);
            Assert.True(g.GameGravityFields[0].rect.Width > 100);
            Assert.Equal(1, g.GameRegions[0].idnumber);
            // Shift+Left takes the mass down in steps of 5 and stops at 1.
            Click(d, 400, 400);
            // The loop presses ceil((mass + 10) / 5) times, counted from the mass before Right was
            // pressed: a starting mass of 20 gives 6 presses, 30 units of reduction.
            for (int i = 0; i * 5 < mass + 10; i++)
                Press(d, Keys.LeftShift, Keys.Left);
            Assert.Equal(1f, g.GameObjects[0].body.Mass);
        });

        [Fact]
        public void RightClickLinksTeleportersAndSwitchToField() => Edit((d, g) =>
        {
            Place(d, 4, 300, 300);
            Place(d, 4, 600, 300);
            Place(d, 2, 900, 300);
            Place(d, 3, 900, 600);
            Click(d, 300, 300);
            // A right-click on the second teleporter while the first is selected links the first
            // to index 1.
            Click(d, 600, 300, true);
            Click(d, 900, 600);
            // The same with the switch selected links it to gravity field 0.
            Click(d, 900, 300, true);
            Assert.Equal(1, g.GameTeleporters[0].LinkToTeliporter);
            Assert.Equal(0, g.GameSwitchs[0].gravityfieldid);
        });

        [Fact]
        public void PlatformButtonsSetFlagsAndMovingPath() => Edit((d, g) =>
        {
            Place(d, 0, 400, 400);
            Click(d, 400, 400);
            // Six of a row of buttons 40 apart at y = 96; 226, left out here, saves a preset in
            // SavedPresetComesBackInTheNextSession.
            foreach (int x in new[] { 66, 106, 146, 186, 266, 306 })
                Click(d, x, 96);
            // With the moving-platform flag on, a right-click sets the platform's first moving
            // position to the pointer.
            Click(d, 700, 300, true);
            var o = g.GameObjects[0];
            Assert.False(o.body.Enabled);
            Assert.True(o.IsOneWay && o.Hurt && o._Is_Moving_Platform && (string)o.Col.Tag == "hurt");
            Assert.Equal(new Vector2(700, 300), o._Moving_Pos_One);
        });

        [Fact]
        public void PolygonModeReshapesThePlatform() => Edit((d, g) =>
        {
            Place(d, 0, 400, 400);
            Click(d, 400, 400);
            // The same button at (66, 131) turns polygon mode on here and off again after the
            // points are clicked.
            Click(d, 66, 131);
            foreach (var (x, y) in new[] { (350, 350), (450, 350), (450, 450), (300, 600) })
                Click(d, x, y);
            // Right-clicking takes back the last point, (300, 600), and leaves the triangle of the
            // first three.
            Click(d, 300, 600, true);
            Click(d, 66, 131);
            // The triangle left after the undo spans 96 units (8-unit snap) each way.
            var v = g.GameObjects[0].Col.LocalVertices;
            // Rounded to the nearest multiple of 8, 350 becomes 352 and 450 becomes 448, so each
            // side spans 448 - 352 = 96; the comparison allows one decimal place.
            Assert.Equal(96, v.Max(p => p.Y) - v.Min(p => p.Y), 1);
            Assert.Equal(96, v.Max(p => p.X) - v.Min(p => p.X), 1);
        });

        [Fact]
        public void CtrlClickPaintsTheChosenTileOnTheChosenLayer() => Edit((d, g) =>
        {
            Place(d, 0, 400, 400);
            Click(d, 400, 400);
            // x = 100 + 5·32 + 16 = 276, the middle of the sixth 32-pixel cell, which picks tile
            // 5.
            Click(d, 100 + 5 * 32 + 16, 131);
            // D3 picks the layer stored as 2.
            Press(d, Keys.D3);
            GameDriver.Keys(Keys.LeftControl);
            Click(d, 410, 410);
            var o = g.GameObjects[0];
            // Covers all 48 cells of the 8 by 6 tile grid (i / 6 is the row, i mod 6 the column),
            // since only some cell needs to hold tile 5 on layer 2.
            Assert.Contains(Enumerable.Range(0, 48).Select(i => (o.Tiles[i / 6, i % 6], o.Tiles_Layer[i / 6, i % 6])), t => t == (5, 2));
        });

        [Fact]
        public void SavedPresetComesBackInTheNextSession()
        {
            string dir = null;
            Edit((d, g) =>
            {
                // Kept so that the second Edit runs in the same save directory.
                dir = d.SaveDir;
                Place(d, 0, 400, 400);
                Click(d, 400, 400);
                Click(d, 226, 96);
            });
            Edit((d, g) => Assert.True(g.Platform_Presents_Pointer == 1 && g.Platform_Presents[0].Number_Of_Points > 2), dir);
        }

        [Fact]
        public void BoundButtonsSetCameraBoundsAndDayCycles() => Edit((d, g) =>
        {
            byte day = g.Day_System;
            Click(d, 66, 116);
            Click(d, 300, 500);
            Click(d, 226, 116);
            // The left bound is the clicked screen x plus the camera's x: 300 + camera.pos.X.
            Assert.Equal(300 + (int)g.camera.pos.X, g.camera.CamaraBoundryLeft);
            // Day_System counts modulo 4, so a value of 3 goes to 0.
            Assert.Equal((day + 1) % 4, g.Day_System);
        });

        [Fact]
        public void TTestPlaysFromTheStartAndPauseXReturnsToTheEditor() => Edit((d, g) =>
        {
            Press(d, Keys.T);
            // T on an empty level shows a message and does not start play; Enter closes that
            // message.
            Assert.True(g.MessageBoxHander.Is_Showing_Msg && !g.GameMode);
            Press(d, Keys.Enter);
            Step(d, 2);
            Place(d, 0, 500, 548);
            Place(d, 5, 500, 300);
            Press(d, Keys.T);
            Idle(d);
            Assert.True(g.GameMode);
            Press(d, Keys.Escape);
            Press(d, Keys.X);
            Idle(d);
            Assert.True(g.LevelEditorMode && !g.GameMode && !g.InGameMenu);
            // Back in the editor, the platform stands where it was placed, whatever moved during
            // play.
            Assert.Equal(new Vector2(500, 548), g.GameObjects[0].body.Position);
        });

        [Fact]
        public void CtrlSSavesUnderTheTypedNameAndAsksBeforeOverwriting() => Edit((d, g) =>
        {
            Press(d, Keys.LeftControl, Keys.S);
            Type(d, "x");
            string file = Assert.Single(Levels(d));
            // The typed "x" is saved as levelx.map.
            Assert.EndsWith("levelx.map", file);
            long empty = new FileInfo(file).Length;
            Place(d, 0, 400, 400);
            Press(d, Keys.LeftControl, Keys.S);
            // An empty name saves under the current file name again, which brings up the overwrite
            // question.
            Type(d, "");
            Assert.Equal("File Already Exists!", g.MessageBoxHander.Title);
            Press(d, Keys.Enter);
            Idle(d);
            // After Enter confirms, the file now holds the platform and is longer than the empty
            // level.
            Assert.True(new FileInfo(file).Length > empty);
        });

        [Fact]
        public void CtrlLListsAndLoadsASavedLevel() => Edit((d, g) =>
        {
            Place(d, 0, 400, 400);
            Press(d, Keys.LeftControl, Keys.S);
            Type(d, "x");
            Press(d, Keys.LeftControl, Keys.N);
            Idle(d);
            Assert.Equal(0, g.ObjectPointer);
            Press(d, Keys.LeftControl, Keys.L);
            // Enter loads the highlighted entry, the only saved level here.
            Press(d, Keys.Enter);
            Idle(d);
            Assert.Equal(1, g.ObjectPointer);
            Assert.Equal(Path.GetFileName(Levels(d).Single()), Get<string>(g, "leveleditorcurrentfilename"));
            // With no storage device the level falls back to the empty one.
            g.LevelSavingLoading.Load("levelx.map", true, false);
            g.LevelSavingLoading.LoadLevel("levelx.map", null);
            // With no storage device no load request is queued, and the level stays empty.
            Assert.False(g._Thread_Physics_LoadMapRequest);
            Assert.Equal(0, g.ObjectPointer);
        });

        [Fact]
        public void YInTheListDeletesTheLevelAndACancelledOverwriteStaysCancelled() => Edit((d, g) =>
        {
            Press(d, Keys.LeftControl, Keys.S);
            Type(d, "x");
            Press(d, Keys.LeftControl, Keys.S);
            Type(d, "");
            // B declines the overwrite; the assertions below show that nothing is left pending
            // from that cancelled save.
            Press(d, Keys.B);
            Press(d, Keys.LeftControl, Keys.L);
            // Y in the level list deletes the highlighted level, which empties the Levels folder.
            Press(d, Keys.Y);
            Press(d, Keys.Enter);
            Step(d, 5);
            Idle(d);
            Assert.False(g.LoadFromFile);
            Assert.Empty(Levels(d));
        });

        [Fact]
        public void CtrlNAndClearLevelStartAnEmptyLevel() => Edit((d, g) =>
        {
            Place(d, 0, 400, 400);
            Press(d, Keys.LeftControl, Keys.N);
            Idle(d);
            Assert.Equal(0, g.ObjectPointer);
            Place(d, 0, 400, 400);
            // Menu option 1 clears the level in the same way as Ctrl+N.
            Menu(d, 1);
            Idle(d);
            Assert.Equal(0, g.ObjectPointer);
        });

        [Fact]
        public void TutorialPagesTheHelpAndEnterClosesIt() => Edit((d, g) =>
        {
            Menu(d, 4);
            Press(d, Keys.Right);
            // The tutorial opens on help page 0, and Right turns it to page 1.
            Assert.Equal(1, Get<byte>(g, "Current_Level_Editor_Help"));
            Press(d, Keys.Enter);
            Assert.False(Get<bool>(g, "Showing_Level_Editor_Help"));
        });

        [Fact]
        public void MainMenuLeavesTheEditor() => Edit((d, g) =>
        {
            Menu(d, 5);
            Assert.False(g.LevelEditorMode);
            Assert.Equal("mainmenu", g.Menus.CurrentMenu);
        });

        [Fact]
        public void PTogglesScreenshotMode() => Edit((d, g) =>
        {
            Press(d, Keys.P);
            Assert.True(Get<bool>(g, "PrintScreenMode"));
        });
    }
}
