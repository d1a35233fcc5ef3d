/*
 * Renders each frame in two stages: the scene is drawn into an off-screen render target, then that
 * texture is copied to the back buffer through a pixel shader picked from the player's state, and
 * a screen-space HUD is drawn over it. Which scene is drawn depends on the GameMode,
 * LevelEditorMode and load/save thread flags it shares with the update code. While a level loads,
 * a loading screen with a progress percentage takes the place of the world. Drawing also changes
 * some game state: it steps the tutorial blink timer and the time-trial tick timer, and it can end
 * a time-trial run. Level_Editor_Save_A_Preset copies the selected editor platform into the preset
 * table and writes that table to storage.
 */
using System;
using Level_Saving_And_Loading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using ProjectMercury;
using ProjectMercury.Emitters;
using ProjectMercury.Renderers;
using ProjectMercury.Modifiers;
using ProjectMercury.Controllers;
using System.Xml.Serialization;
using System.IO.IsolatedStorage;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        #region Code(Draw)
        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // Everything up to the shader stage is drawn into Post_Proccessing_Render_Target
            // instead of the back buffer, so the finished frame can later be read back as one
            // texture and run through an effect.
            GraphicsDevice.SetRenderTarget(0, Post_Proccessing_Render_Target); 
            // The clear happens only when no level load is running. The loading-screen branch
            // further down does its own black clear.
            if (_Thread_Phyiscs_Prossesing_Load == false)
            {
                if (LevelEditorMode == true && PrintScreenMode == false && GameMode == false)
                {
                    GraphicsDevice.Clear(Color.CornflowerBlue);
                }
                else if (LevelEditorMode == true && GameMode == true)
                {
                    GraphicsDevice.Clear(Color.CornflowerBlue);
                }
                else
                {
                    GraphicsDevice.Clear(Color.CornflowerBlue);
                }
            }

            #region Updating Bacelayers
            // While the load thread is working, the world, editor and menus are skipped, because
            // their data may be half built. If loading is set while GameMode or LevelEditorMode is
            // also set, neither this branch nor the loading branch runs, and the target is not
            // cleared this frame.
            if (_Thread_Phyiscs_Prossesing_Load == false)
            {
                // guiBatch uses only the zoom scale and no camera rotation, so fades, flashes,
                // message boxes and debug text stay level on screen.
                ScalingMatrix = Matrix.CreateScale(Zoom, Zoom, 1f);
                // guiBatch stays open while gameBatch is begun and ended inside it. Because both
                // are Deferred, guiBatch's sprites are sent at its own End, after gameBatch.End,
                // so GUI content ends up on top of the world sprites.
                guiBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None, ScalingMatrix);

                RsLib.DrawFade(ref guiBatch, ref ViewPort);
                RsLib.DrawFlash(ref guiBatch, ref ViewPort);



                //Camera Matrix!
                ScalingMatrix = Matrix.CreateTranslation(new Vector3(-ViewPort.Width / 2, -ViewPort.Height / 2, 0));

                // Rotation about the screen centre is built as three steps: translate the centre
                // to the origin, rotate, then translate back. For a 1280x720 viewport the centre
                // (640,360) goes to (0,0), is unchanged by the rotation, and returns to (640,360).
                // Only game mode follows the camera rotation. The editor and menus stay upright.
                if (GameMode == true)
                {
                    ScalingMatrix *= Matrix.CreateRotationZ(-camera.Rotation);
                }
                else
                {
                    ScalingMatrix *= Matrix.CreateRotationZ(0);
                }

                ScalingMatrix *= Matrix.CreateTranslation(new Vector3(ViewPort.Width / 2, ViewPort.Height / 2, 0));
                // The zoom is applied after the rotation, so it scales away from the screen origin
                // and not from the centre. With Zoom 2, the centre (640,360) is drawn at
                // (1280,720).
                ScalingMatrix *= Matrix.CreateScale(Zoom, Zoom, 1f);



                gameBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred,SaveStateMode.None, ScalingMatrix);
                // OutputHandler draws into guiBatch, not gameBatch, even though gameBatch is open,
                // so its output is not rotated with the camera.
                if (InGameMenu == false)
                {
                    if (GameMode == true || LevelEditorMode == true)
                    {
                        OutputHandler.Draw(ref guiBatch, ref gameTime);
                    }
                }


                if (GameMode == true)
                {
                    // The world and the editor are drawn only when neither the load thread nor the
                    // save thread is busy, because both of those threads work on the level data
                    // that these draw methods read.
                    if (_Thread_Phyiscs_Prossesing_Load == false && _Thread_Phyiscs_Prossesing_Save == false)
                    {
                        // Once CompletedLevel is set, the level-complete screen is drawn in place
                        // of the level.
                        if (CompletedLevel == false)
                        {
                            GameDraw(ref gameTime);
                        }
                        else
                        {
                            DrawCompleateLevel();
                        }
                    }
                }
                else if (LevelEditorMode == true && GameMode == false)
                {
                    if (_Thread_Phyiscs_Prossesing_Load == false && _Thread_Phyiscs_Prossesing_Save == false)
                    {
                        LevelEditorDraw(ref gameTime);
                    }
                }
                else if (GameMode == false && LevelEditorMode == false)
                {
                    // Menus are drawn only when the game is in neither play mode nor editor mode.
                    Menus.Draw();
                }

                gameBatch.End();


                // The message box is drawn into guiBatch after the world batch has closed, and
                // before guiBatch ends.
                MessageBoxHander.Draw(ref guiBatch, FontPack.DebugFontLarge, FontPack.DebugFont);
            
            #endregion

        #region Debug Hud
            // The debug HUD shows the frame rate and the difficulty value at fixed screen
            // positions. The admin overlay is hidden while a message box is open so the two do not
            // overlap.
            if (DebugMode == true)
            {
                guiBatch.DrawString(FontPack.DebugFontLarge, RsLib.CalFps(ref gameTime), new Vector2(300, 300), Color.Red);
                if (AdminMode == true && MessageBoxHander.Is_Showing_Msg==false)
                {
                    DrawAdminMode();
                }
                guiBatch.DrawString(FontPack.DebugFontLarge, Difficulty.ToString(), new Vector2(300,450), Color.White);
            #endregion
             }
        #region Draw Button GUI User CheckPoints
                // This End sends all of the queued fade, flash, output, message box and debug
                // sprites in one go, on top of the world.
                guiBatch.End();
        #endregion
        #region HUD Particles
                // Particle emitters are rendered through SpriteBatchRender with MovementMatrix, so
                // they use a different transform from ScalingMatrix.
                if(GameMode==false && LevelEditorMode==true) SpriteBatchRender.RenderEmitter(TurretParticalRing, ref MovementMatrix);

                SpriteBatchRender.RenderEmitter(ForceEmitter, ref MovementMatrix);
        #endregion
        #region Game Particles
                // Gravity-field emitters are rendered only up to their pointer counts, so array
                // slots at or beyond a pointer are never touched. The effect emitters are rendered
                // only during play with the in-game menu closed.
                if (GameMode == true && InGameMenu == false)
                {
                    for (int i = 0; i < gravityfieldemitterpointer; i++)
                    {
                            SpriteBatchRender.RenderEmitter(BuildEmiters.GravityFieldEmiters[i], ref MovementMatrix);
                    }
                    for (int i = 0; i < circulorGravityFieldEmitterPointer; i++)
                    {
                        SpriteBatchRender.RenderEmitter(BuildEmiters.CircleGravityFieldEmitters[i], ref MovementMatrix);
                    }
                    SpriteBatchRender.RenderEffect(BuildEmiters.ExsplotionEmitter, ref MovementMatrix);
                    SpriteBatchRender.RenderEffect(BuildEmiters.FlameEmitter);
                    SpriteBatchRender.RenderEffect(BuildEmiters.DustCloudEmitter, ref MovementMatrix);
                    SpriteBatchRender.RenderEffect(BuildEmiters.FireEmitter, ref MovementMatrix);
                    SpriteBatchRender.RenderEffect(BuildEmiters.DustEmitter, ref MovementMatrix);
                    SpriteBatchRender.RenderEffect(BuildEmiters.LavaEmitter, ref MovementMatrix);
                    SpriteBatchRender.RenderEffect(BuildEmiters.LaveFall, ref MovementMatrix);
                    SpriteBatchRender.RenderEffect(BuildEmiters.RockEmitter, ref MovementMatrix);
                }

            #endregion
        #region Loading Thread Screen

            }
            else if (LevelEditorMode == false && GameMode == false)
            {
                // The loading screen clears to black and then draws text with a plain
                // gameBatch.Begin(), so the camera matrix built just above does not affect it.
                GraphicsDevice.Clear(Color.Black);
                ScalingMatrix *= Matrix.CreateTranslation(new Vector3(-ViewPort.Width / 2, -ViewPort.Height / 2, 0));

                if (GameMode == true)
                {
                    ScalingMatrix *= Matrix.CreateRotationZ(-camera.Rotation);
                }
                else
                {
                    ScalingMatrix *= Matrix.CreateRotationZ(0);
                }

                ScalingMatrix *= Matrix.CreateTranslation(new Vector3(ViewPort.Width / 2, ViewPort.Height / 2, 0));
                ScalingMatrix *= Matrix.CreateScale(Zoom, Zoom, 1f);
                gameBatch.Begin();
                // The cast truncates toward zero, so a progress of 99.9 shows as "Loading 99%".
                int percent = (int)LevelSavingLoading.PercentCompleate;
                gameBatch.DrawString(FontPack.DebugFont, "For Hints and Tips Check Out www.hintsandtips.example", new Vector2(340, 200), Color.White);
                gameBatch.DrawString(FontPack.DebugFontLarge, "Loading " + percent.ToString() + "%", new Vector2(570, 350), Color.White);
                gameBatch.End();
            }
            #endregion

            // The checkpoint and token emitters are rendered after every branch, so they still go
            // into the render target during loading frames.
            SpriteBatchRender.RenderEmitter(CheckPointEmitter, ref MovementMatrix);
            SpriteBatchRender.RenderEmitter(Emitter_Get_Token, ref MovementMatrix);
            #region Pixel Shaders
            // The render target is unbound before GetTexture is called, because its contents can
            // only be read as a texture once it is no longer the active target. Drawing after this
            // line goes to the back buffer.
            GraphicsDevice.SetRenderTarget(0, null);
            Post_Proccessing_Texture = Post_Proccessing_Render_Target.GetTexture();


            // Immediate sort mode makes each Draw go straight to the device, so the effect pass
            // started after Begin applies to the full-screen sprite. Each branch below calls
            // spriteBatch.End itself, before the pass ends.
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None);
            if (GameMode == true)
            {
                // Once the player is off the bike, and the in-game menu is closed, the frame goes
                // through Post_Proccessing_Effect. In every other game-mode case it goes through
                // the engine overload shader.
                if (Player1._Off_Bike == true&&InGameMenu==false)
                {
                    Post_Proccessing_Effect.Begin();
                    Post_Proccessing_Effect.CurrentTechnique.Passes[0].Begin();
                    spriteBatch.Draw(Post_Proccessing_Texture, Vector2.Zero, Color.White);
                    spriteBatch.End();
                    Post_Proccessing_Effect.CurrentTechnique.Passes[0].End();
                    Post_Proccessing_Effect.End();
                }
                else
                {
                    // The redshift is 1 when no boost time is set, 1.3 while flip boosting, and
                    // otherwise 1 plus the fraction of boost used. For example, a timer of 2
                    // against a maximum of 4 gives 1.5. The division only runs when the maximum is
                    // above zero.
                    if (Player1._Max_Boosting_Time > 0)
                    {
                        if (Player1._Flip_Is_Boosting == true)
                        {
                            Shaders._Engine_Overload_Shader.Parameters["redshift"].SetValue(1.3f);
                        }
                        else
                        {
                            Shaders._Engine_Overload_Shader.Parameters["redshift"].SetValue((Player1._Is_Boosting_Timer / Player1._Max_Boosting_Time) + 1);
                        }
                    }
                    else
                    {
                        Shaders._Engine_Overload_Shader.Parameters["redshift"].SetValue(1f);
                    }
                    // The effect has to be begun, and its first pass begun, before the draw and
                    // the spriteBatch.End that flushes it, so the pixels are shaded by this pass.
                    Shaders._Engine_Overload_Shader.Begin();
                    Shaders._Engine_Overload_Shader.CurrentTechnique.Passes[0].Begin();
                    spriteBatch.Draw(Post_Proccessing_Texture, Vector2.Zero, Color.White);
                    spriteBatch.End();
                    Shaders._Engine_Overload_Shader.CurrentTechnique.Passes[0].End();
                    Shaders._Engine_Overload_Shader.End();
                }
            }
            else
            {
                // Outside game mode the frame is copied to the screen without any shader.
                spriteBatch.Draw(Post_Proccessing_Texture, Vector2.Zero, Color.White);
                spriteBatch.End();
            }
            


            #endregion
            // This second guiBatch pass runs with no transform, so the tutorials, counters and
            // prompts use raw screen coordinates over the shaded frame.
            guiBatch.Begin();
            
           // Drawing some Tuts
            if (GameMode == true)
            {
                // Each tutorial number picks one image at the same spot. Number 7 and any number
                // not listed draw no image, but the blinking button still runs.
                if (_Showing_Tutorial)
                {
                    if (_Showing_Tutorial_Number == 1)
                    {
                        guiBatch.Draw(TexturePack.TutorialAccelerate, new Vector2(390, 100), Color.White);
                    }
                    else if (_Showing_Tutorial_Number == 2)
                    {
                        guiBatch.Draw(TexturePack.TutorialBreak, new Vector2(390, 100), Color.White);
                    }
                    else if (_Showing_Tutorial_Number == 3)
                    {
                        guiBatch.Draw(TexturePack.TutorialFlipLeft, new Vector2(390, 100), Color.White);
                    }
                    else if (_Showing_Tutorial_Number == 4)
                    {
                        guiBatch.Draw(TexturePack.TutorialFlipRight, new Vector2(390, 100), Color.White);
                    }
                    else if (_Showing_Tutorial_Number == 5)
                    {
                        guiBatch.Draw(TexturePack.TutorialReverse, new Vector2(390, 100), Color.White);
                    }
                    else if (_Showing_Tutorial_Number == 6)
                    {
                        guiBatch.Draw(TexturePack.TutorialReset, new Vector2(390, 100), Color.White);
                    }
                    else if (_Showing_Tutorial_Number == 8)
                    {
                        guiBatch.Draw(TexturePack.TutorialBoost, new Vector2(390, 100), Color.White);
                    }
                    else if (_Showing_Tutorial_Number == 9)
                    {
                        guiBatch.Draw(TexturePack.TutorialBoostTwo, new Vector2(390, 100), Color.White);
                    }
                    // _Tutorial_Timer goes up by one per Draw call. From 1 to 30 the button is
                    // hidden; from 31 to 60 it is drawn. At 61 the timer goes back to 0 and the
                    // button is still drawn that frame, so it shows for 31 frames out of every 61.
                    _Tutorial_Timer += 1;
                    if (_Tutorial_Timer > 30)
                    {
                        if (_Tutorial_Timer > 60)
                        {
                            _Tutorial_Timer = 0;
                        }
                        guiBatch.Draw(buttonA,new Vector2(600,530), Color.White);
                    }
                }
            }

            #region Menu Managment
                // The token totals are worked out on every game-mode frame, even when the timer
                // view below is shown instead of the counter.
                if (GameMode == true)
                {
                    int collected = 0;
                    int total = 0;
                    // Empty slots below tokenpointer are skipped, so total counts only tokens that
                    // exist. The "collected/total" display therefore reads 0/0 when a level has no tokens.
                    for (int i = 0; i < tokenpointer; i++)
                    {
                        if (GameTokens[i] != null)
                        {
                            total += 1;
                            if (GameTokens[i].Collected == true)
                            {
                                collected += 1;
                            }
                        }
                    }

                    
                    if (InGameMenu == false)
                    {
                        // The timer HUD is used in the editor, and in time-trial mode when the
                        // current menu is the time-trial level select. Every other game-mode case
                        // shows the token counter.
                        if (LevelEditorMode == true || (Game_In_Time_Trial_Mode == true && Menus.CurrentMenu == "timetriallevelselect"))
                        {
                            if (GameMode_Wheely == true)
                            {
                                // Wheely and flip runs have a 30-second limit. Once the timer
                                // passes it, GameMode and the sub-mode flag are cleared and a
                                // message box reports the timeout, so the next frame leaves the
                                // game branches.
                                if (Game_Time_Trial_Mode_Timer.TotalSeconds > 30)
                                {
                                    GameMode = false;
                                    GameMode_Wheely = false;
                                    MessageBoxHander.NewMsg("Out Of Time!", "Unfortunately you ran out of time");
                                }
                                else
                                {
                                    // In the last five seconds the countdown turns red, and a tick
                                    // sound plays each time at least 500 ms of frame time has
                                    // built up in timesincetick. For example, at 16 ms per frame
                                    // it ticks about every 32 frames.
                                    if (Game_Time_Trial_Mode_Timer.TotalSeconds > 25)
                                    {
                                        timesincetick += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                                        if (timesincetick > 500)
                                        {
                                            timesincetick = 0;
                                            Soundsystem.EffectSystem.TickSound.Play();
                                        }

                                        // The remaining time shown is 30 seconds minus the elapsed
                                        // timer. Every HUD string is drawn twice: first in black
                                        // offset by 2 pixels, then in colour on top, which gives a
                                        // drop shadow.
                                        guiBatch.DrawString(FontPack.DebugFontExtraLarge, "Time: " + RsLib.Timespan_To_String(new TimeSpan(0, 0, 30) - Game_Time_Trial_Mode_Timer), new Vector2(902, 102), Color.Black);
                                        guiBatch.DrawString(FontPack.DebugFontExtraLarge, "Time: " + RsLib.Timespan_To_String(new TimeSpan(0, 0, 30) - Game_Time_Trial_Mode_Timer), new Vector2(900, 100), Color.Red);
                                    }
                                    else
                                    {
                                        guiBatch.DrawString(FontPack.DebugFontExtraLarge, "Time: " + RsLib.Timespan_To_String(new TimeSpan(0, 0, 30) - Game_Time_Trial_Mode_Timer), new Vector2(902, 102), Color.Black);
                                        guiBatch.DrawString(FontPack.DebugFontExtraLarge, "Time: " + RsLib.Timespan_To_String(new TimeSpan(0, 0, 30) - Game_Time_Trial_Mode_Timer), new Vector2(900, 100), Color.White);
                                    }

                                    guiBatch.DrawString(FontPack.DebugFontExtraLarge, "Score: " + ((int)Player1.Score).ToString(), new Vector2(902, 202), Color.Black);
                                    guiBatch.DrawString(FontPack.DebugFontExtraLarge, "Score: " + ((int)Player1.Score).ToString(), new Vector2(900, 200), Color.White);
                                }
                            }
                            else if (GameMode_Flip == true)
                            {
                                if (Game_Time_Trial_Mode_Timer.TotalSeconds > 30)
                                {
                                    GameMode = false;
                                    GameMode_Flip = false;
                                    MessageBoxHander.NewMsg("Out Of Time!", "Unfortunately you ran out of time");
                                }
                                else
                                {
                                    if (Game_Time_Trial_Mode_Timer.TotalSeconds > 25)
                                    {
                                        timesincetick += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
                                        if (timesincetick > 500)
                                        {
                                            timesincetick = 0;
                                            Soundsystem.EffectSystem.TickSound.Play();
                                        }
                                        guiBatch.DrawString(FontPack.DebugFontExtraLarge, "Time: " + RsLib.Timespan_To_String(new TimeSpan(0, 0, 30) - Game_Time_Trial_Mode_Timer), new Vector2(902, 102), Color.Black);
                                        guiBatch.DrawString(FontPack.DebugFontExtraLarge, "Time: " + RsLib.Timespan_To_String(new TimeSpan(0, 0, 30) - Game_Time_Trial_Mode_Timer), new Vector2(900, 100), Color.Red);
                                    }
                                    else
                                    {
                                        guiBatch.DrawString(FontPack.DebugFontExtraLarge, "Time: " + RsLib.Timespan_To_String(new TimeSpan(0, 0, 30) - Game_Time_Trial_Mode_Timer), new Vector2(902, 102), Color.Black);
                                        guiBatch.DrawString(FontPack.DebugFontExtraLarge, "Time: " + RsLib.Timespan_To_String(new TimeSpan(0, 0, 30) - Game_Time_Trial_Mode_Timer), new Vector2(900, 100), Color.White);
                                    }
                                    guiBatch.DrawString(FontPack.DebugFontExtraLarge, "Flips: " + ((int)Player1.Flip_Counter).ToString(), new Vector2(902, 202), Color.Black);
                                    guiBatch.DrawString(FontPack.DebugFontExtraLarge, "Flips: " + ((int)Player1.Flip_Counter).ToString(), new Vector2(900, 200), Color.White);
                                }
                            }
                            else if (GameMode_LongJump == true)
                            {
                                // The distance is the bike frame's X position minus the fixed
                                // value 3494, clamped at zero, so any position left of that point
                                // reads 0.
                                GameMode_Distance = Player1.Frame_body.Position.X - 3494;
                                if (GameMode_Distance < 0) GameMode_Distance = 0;

                                guiBatch.DrawString(FontPack.DebugFontExtraLarge, "Distance: " + ((int)GameMode_Distance).ToString(), new Vector2(902, 102), Color.Black);
                                guiBatch.DrawString(FontPack.DebugFontExtraLarge, "Distance: " + ((int)GameMode_Distance).ToString(), new Vector2(900, 100), Color.White);
                            }
                            else
                            {
                                // In a time trial that has no sub-mode, the elapsed time counts up
                                // with no limit.
                                guiBatch.DrawString(FontPack.DebugFontExtraLarge, "Time: " + RsLib.Timespan_To_String(Game_Time_Trial_Mode_Timer), new Vector2(902, 102), Color.Black);
                                guiBatch.DrawString(FontPack.DebugFontExtraLarge, "Time: " + RsLib.Timespan_To_String(Game_Time_Trial_Mode_Timer), new Vector2(900, 100), Color.White);
                            }
                        }
                        else
                        {

                            // The animated token icon sits beside a collected/total count taken
                            // from the loop above.
                            TexturePack.Game_Token.Draw(gameTime, guiBatch, new Vector2(1000, 100), Color.White);
                            guiBatch.DrawString(FontPack.DebugFontExtraLarge, collected.ToString() + "/" + total.ToString(), new Vector2(1102, 102), Color.Black);
                            guiBatch.DrawString(FontPack.DebugFontExtraLarge, collected.ToString() + "/" + total.ToString(), new Vector2(1100, 100), Color.White);
                        }
                    }

                    // While the player is off the bike, Continue and Restart prompts appear with
                    // the A and Y button images.
                    if (Player1._Off_Bike == true)
                    {
                        guiBatch.DrawString(FontPack.DebugFontExtraLarge, "Continue", new Vector2(802, 602), Color.Black);
                        guiBatch.DrawString(FontPack.DebugFontExtraLarge, "Continue", new Vector2(800, 600), Color.White);
                        guiBatch.Draw(buttonA, new Vector2(1000, 600), Color.White);

                        guiBatch.DrawString(FontPack.DebugFontExtraLarge, "Restart", new Vector2(202, 602), Color.Black);
                        guiBatch.DrawString(FontPack.DebugFontExtraLarge, "Restart", new Vector2(200, 600), Color.White);
                        guiBatch.Draw(buttonY, new Vector2(350, 600), Color.White);
                    }
                    if (drawStats == true)
                    {
                        DrawStats();
                    }
                }
                // The in-game menu is drawn last in this batch, so it sits over all the other HUD
                // elements.
                if (InGameMenu==true && GameMode == true)
                {
                    DrawGameMenu();
                }
                guiBatch.End();
            #endregion
            // The base call is made after all custom drawing and after every batch has ended.
            base.Draw(gameTime);
        }
#endregion

        public void DrawStats()
        {
        }




        #region(Level Editor Save a Preset)
        /// <summary>
        /// Fills the first empty slot below Platform_Presents_Pointer, and appends at the pointer
        /// only if there is none. For example, with the pointer at 3 and slot 1 null, slot 1 is
        /// filled and the pointer stays 3. With no null slot, slot 3 is filled and the pointer
        /// becomes 4.
        /// </summary>
        public void Level_Editor_Save_A_Preset()
        {
            bool finded = false;
            for (int i = 0; i < Platform_Presents_Pointer; i++)
            {
                if (Platform_Presents[i] == null)
                {
                    finded = true;
                    // The stored vertices are the collision shape's local vertices plus the
                    // object's center, so the preset keeps them offset by the center and not
                    // relative to the origin.
                    Vector2[] verts = new Vector2[GameObjects[Level_Editor_Curren_Platform_Selected].Col.LocalVertices.Count];
                    for (int j = 0; j < GameObjects[Level_Editor_Curren_Platform_Selected].Col.LocalVertices.Count; j++)
                    {
                        verts[j] = GameObjects[Level_Editor_Curren_Platform_Selected].Col.LocalVertices[j] + GameObjects[Level_Editor_Curren_Platform_Selected].center;
                    }
                    // The image id is cast to byte as it is stored. The tiles, tile layer, Hurt
                    // and IsOneWay settings are copied across so the preset rebuilds the same kind
                    // of platform.
                    Platform_Presents[i] = new EnginPlatformPresetClass(verts, GameObjects[Level_Editor_Curren_Platform_Selected].Col.LocalVertices.Count,
                        (byte)GameObjects[Level_Editor_Curren_Platform_Selected].imgid, GameObjects[Level_Editor_Curren_Platform_Selected].Tiles, GameObjects[Level_Editor_Curren_Platform_Selected].Tiles_Layer);
                    Platform_Presents[i].Hurt = GameObjects[Level_Editor_Curren_Platform_Selected].Hurt;
                    Platform_Presents[i].IsOneWay = GameObjects[Level_Editor_Curren_Platform_Selected].IsOneWay;
                    // The loop stops at the first free slot, so only one copy of the preset is
                    // stored.
                    break;
                }
            }
            if (!finded)
            {
                Vector2[] verts = new Vector2[GameObjects[Level_Editor_Curren_Platform_Selected].Col.LocalVertices.Count];
                for (int j = 0; j < GameObjects[Level_Editor_Curren_Platform_Selected].Col.LocalVertices.Count; j++)
                {
                    verts[j] = GameObjects[Level_Editor_Curren_Platform_Selected].Col.LocalVertices[j] + GameObjects[Level_Editor_Curren_Platform_Selected].center;
                }
                Platform_Presents[Platform_Presents_Pointer] = new EnginPlatformPresetClass(verts, GameObjects[Level_Editor_Curren_Platform_Selected].Col.LocalVertices.Count,
                        (byte)GameObjects[Level_Editor_Curren_Platform_Selected].imgid, GameObjects[Level_Editor_Curren_Platform_Selected].Tiles, GameObjects[Level_Editor_Curren_Platform_Selected].Tiles_Layer);
                Platform_Presents[Platform_Presents_Pointer].Hurt = GameObjects[Level_Editor_Curren_Platform_Selected].Hurt;
                Platform_Presents[Platform_Presents_Pointer].IsOneWay = GameObjects[Level_Editor_Curren_Platform_Selected].IsOneWay;
                // The pointer is only advanced on this append path. Filling a reused slot leaves
                // the count unchanged.
                Platform_Presents_Pointer += 1;
            }
            // The whole preset table is written to "presents.dat" after every save, whichever path
            // stored the preset.
            Platform_Presents_File_Handler.Save("presents.dat", DeviceHander.MainDevice);
        }
        #endregion

    }
}
