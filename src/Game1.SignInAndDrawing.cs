/*
 * Resets game state when a controller signs in or out, draws the pause, admin and level editor
 * panels onto guiBatch, and draws one whole level frame onto gameBatch. GameDraw draws in a fixed
 * order: sky and sun, rear backdrops, platform tiles, switches, turret bullets and guns, rolling
 * stones, tokens, checkpoint and gravity-field particles, the player, teleporters, soldiers, front
 * backdrops, and finally the night shader. Each object array is walked up to its matching pointer
 * count, with null slots skipped. When the day system is on, GameDraw ends both sprite batches and
 * begins them again, so both must already be begun when it is called and are left begun on return.
 * The three Get callbacks receive Guide keyboard input and store the text in fields that
 * DrawAdminMode shows.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ProjectMercury;
using ProjectMercury.Emitters;
using ProjectMercury.Modifiers;
using ProjectMercury.Renderers;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        #region On-Controler-Change Methods.
        /// <summary>
        /// Clears play and editor mode and every checkpoint, level-start and physics load/save
        /// flag. Unlike OnSignOut, it keeps the profile data, best times, menus and screen effects.
        /// </summary>
        public void OnSignIn() 
        {
            GameMode = false;
            LevelEditorMode = false;
            _Thread_CreateCheckPoint = false;
            _Thread_CreateLevelStart = false;
            _Thread_LoadCheckPoint = false;
            _Thread_LoadLevelStart = false;
            _Thread_Phyiscs_Prossesing_Load = false;
            _Thread_Phyiscs_Prossesing_Save = false;
            _Thread_Physics_LoadMapRequest = false;
            _Thread_Physics_SaveMapRequest = false;
        }

        /// <summary>
        /// Does everything OnSignIn does, and also drops all per-profile data. Profile saving, the
        /// 40-slot best-time and last-attempt arrays and the menus are rebuilt, and any fade or
        /// flash effect is cleared.
        /// </summary>
        public void OnSignOut()
        {
            GameMode = false;
            ProflieSaving = new ProfileData(this);
            PersonalBestTimes = new long[40];
            LastAttempt = new long[40];
            for (int i = 0; i < 40; i++)
            {
                PersonalBestTimes[i] = 0;
                LastAttempt[i] = 0;
            }
            // A new MenuClass means menu state from the previous profile is not carried over.
            Menus = new MenuClass(this);
            LevelEditorMode = false;
            _Thread_CreateCheckPoint = false;
            _Thread_CreateLevelStart = false;
            _Thread_LoadCheckPoint = false;
            _Thread_LoadLevelStart = false;
            _Thread_Phyiscs_Prossesing_Load = false;
            _Thread_Phyiscs_Prossesing_Save = false;
            _Thread_Physics_LoadMapRequest = false;
            _Thread_Physics_SaveMapRequest = false;
            // Fade and flash effects are cleared so none is still running when the signed-out
            // state is shown.
            RsLib.ClearFade();
            RsLib.ClearFlash();
        }

        #endregion //End if On-Controler-Change Methods.

        #region Methods For Showing Pannels

        /// <summary>
        /// Draws the pause screen. The frozen post-processed frame goes behind, then the title and
        /// three prompts with button icons for resume (A), retry (Y) and exit (X).
        /// </summary>
        public void DrawGameMenu()
        {
            // A tint of 128 on each colour channel draws the frame at about half brightness, with
            // full alpha.
            guiBatch.Draw(Post_Proccessing_Texture, Vector2.Zero, new Color((byte)128, (byte)128, (byte)128, (byte)255));
            guiBatch.DrawString(FontPack.DebugFontExtraLarge, "Game Paused!", new Vector2(500, 200), Color.White);
            guiBatch.DrawString(FontPack.DebugFontExtraLarge, "Press       To Resume", new Vector2(440, 350), Color.White);
            guiBatch.DrawString(FontPack.DebugFontExtraLarge, "Press       To Retry", new Vector2(470, 420), Color.White);
            guiBatch.DrawString(FontPack.DebugFontExtraLarge, "Press       To Exit", new Vector2(480, 490), Color.White);
            // Each icon's X position falls in the run of spaces in its "Press ... To" string.
            // Changing the text, font or string position means moving the icon to match.
            guiBatch.Draw(buttonA, new Vector2(555, 350), Color.White);
            guiBatch.Draw(buttonY, new Vector2(585, 420), Color.White);
            guiBatch.Draw(buttonX, new Vector2(595, 490), Color.White);
        }

        /// <summary>
        /// Draws the admin panel. It greets the gamer signed in on ProfileOne.Controler and shows
        /// three boxes holding the gamertag, score and level id typed in through the Get callbacks.
        /// The box whose index equals adminmodecounter (0, 1 or 2) is green and the others are
        /// white.
        /// </summary>
        public void DrawAdminMode()
        {
            guiBatch.Draw(ButtonHandler.TaskBar, new Rectangle(200, 100, 880, 520), Color.Black);
            guiBatch.Draw(ButtonHandler.TaskBar, new Rectangle(200, 100, 880, 520), Color.Black);
            guiBatch.DrawString(FontPack.DebugFontLarge, "Hello " + Gamer.SignedInGamers[ProfileOne.Controler].Gamertag, new Vector2(250, 150), Color.White);
            if (adminmodecounter == 0)
            {
                guiBatch.Draw(ButtonHandler.TaskBar, new Rectangle(250, 300, 200, 40), Color.Green);
            }
            else
            {
                guiBatch.Draw(ButtonHandler.TaskBar, new Rectangle(250, 300, 200, 40), Color.White);
            }
            if (adminmodecounter == 1)
            {
                guiBatch.Draw(ButtonHandler.TaskBar, new Rectangle(500, 300, 200, 40), Color.Green);
            }
            else
            {
                guiBatch.Draw(ButtonHandler.TaskBar, new Rectangle(500, 300, 200, 40), Color.White);
            }
            if (adminmodecounter == 2)
            {
                guiBatch.Draw(ButtonHandler.TaskBar, new Rectangle(750, 300, 200, 40), Color.Green);
            }
            else
            {
                guiBatch.Draw(ButtonHandler.TaskBar, new Rectangle(750, 300, 200, 40), Color.White);
            }
            // Each value is drawn 5 px right of and below its box's top-left corner, in black so
            // it shows on the white or green fill.
            guiBatch.DrawString(FontPack.DebugFont, GamerTagToRemove, new Vector2(255, 305), Color.Black);
            guiBatch.DrawString(FontPack.DebugFont, ScoreToRemover.ToString(), new Vector2(505, 305), Color.Black);
            guiBatch.DrawString(FontPack.DebugFont, LevelToRemove, new Vector2(755, 305), Color.Black);
        }

        /// <summary>
        /// Draws the level editor menu: three black bands, a title, and six options spaced 50 px
        /// apart from y = 250. The option matching InGameMenuOpt (0 to 5) is drawn white and the
        /// rest yellow. The help image is drawn over everything when it is shown.
        /// </summary>
        public void LevelEditorMenuDraw()
        {
            guiBatch.Draw(ButtonHandler.TaskBar, new Rectangle(0, 0, 1280, 110), Color.Black);
            guiBatch.Draw(ButtonHandler.TaskBar, new Rectangle(0, 150, 1280, 450), Color.Black);
            guiBatch.Draw(ButtonHandler.TaskBar, new Rectangle(0, 650, 1280, 150), Color.Black);
            guiBatch.DrawString(FontPack.DebugFontExtraLarge, "Level Editor", new Vector2(150, 50), Color.White);
            if (InGameMenuOpt == 0)
            {
                guiBatch.DrawString(FontPack.DebugFontLarge, "Resume", new Vector2(400, 250), Color.White);
                // While Resume is selected, the selection emitter fires every frame this menu is
                // drawn.
                SelectionEmitter.Trigger(new Vector2(455, 325));
            }
            else
            {
                guiBatch.DrawString(FontPack.DebugFontLarge, "Resume", new Vector2(400, 250), Color.Yellow);
            }
            if (InGameMenuOpt == 1)
            {
                guiBatch.DrawString(FontPack.DebugFontLarge, "Clear Level", new Vector2(400, 300), Color.White);
            }
            else
            {
                guiBatch.DrawString(FontPack.DebugFontLarge, "Clear Level", new Vector2(400, 300), Color.Yellow);
            }
            // The GotDevice test comes before the selection test. Save and Load stay gray when
            // GotDevice is 1, even when InGameMenuOpt points at them.
            if (DeviceHander.GotDevice == 1)
            {
                guiBatch.DrawString(FontPack.DebugFontLarge, "Save Level", new Vector2(400, 350), Color.Gray);
            }
            else if (InGameMenuOpt == 2)
            {
                guiBatch.DrawString(FontPack.DebugFontLarge, "Save Level", new Vector2(400, 350), Color.White);
            }
            else
            {
                guiBatch.DrawString(FontPack.DebugFontLarge, "Save Level", new Vector2(400, 350), Color.Yellow);
            }
            if (DeviceHander.GotDevice == 1)
            {
                guiBatch.DrawString(FontPack.DebugFontLarge, "Load Level", new Vector2(400, 400), Color.Gray);
            }
            else if (InGameMenuOpt == 3)
            {
                guiBatch.DrawString(FontPack.DebugFontLarge, "Load Level", new Vector2(400, 400), Color.White);
            }
            else
            {
                guiBatch.DrawString(FontPack.DebugFontLarge, "Load Level", new Vector2(400, 400), Color.Yellow);
            }
            if (InGameMenuOpt == 4)
            {
                guiBatch.DrawString(FontPack.DebugFontLarge, "Tutorial", new Vector2(400, 450), Color.White);
            }
            else
            {
                guiBatch.DrawString(FontPack.DebugFontLarge, "Tutorial", new Vector2(400, 450), Color.Yellow);
            }
            if (InGameMenuOpt == 5)
            {
                guiBatch.DrawString(FontPack.DebugFontLarge, "Main Menu", new Vector2(400, 500), Color.White);
            }
            else
            {
                guiBatch.DrawString(FontPack.DebugFontLarge, "Main Menu", new Vector2(400, 500), Color.Yellow);
            }
            // The tutorial image fills the screen from the origin and is chosen by casting
            // Current_Level_Editor_Help to an int index. It is drawn last so it covers the menu.
            if (Showing_Level_Editor_Help)
            {
                guiBatch.Draw(TexturePack.LevelEditorTutorials[(int)Current_Level_Editor_Help], Vector2.Zero, Color.White);
            }
        }

        #endregion //End of Methods For Showing Pannels

        #region Level_Draw_Method
        /// <summary>
        /// Draws one level frame. World positions become screen positions by subtracting
        /// camera.pos, except for backdrops, which also scale by their parallax layer.
        /// </summary>
        public void GameDraw(ref GameTime time)
        {
            if (Day_System > 0)
            {
                // Night sky opacity is the sun's Y divided by 4, clamped to 0..255. For example,
                // sun Y 600 gives alpha 150, Y 1200 gives 300 clamped to 255, and a negative Y
                // gives 0.
                _night_amout = (int)(Game_Sun_Pos.Y / 4);
                if (_night_amout < 0) _night_amout = 0;
                if (_night_amout > 255) _night_amout = 255;
                gameBatch.Draw(TexturePack.Night_Sky, Vector2.Zero, new Color((byte)255, (byte)255, (byte)255, (byte)_night_amout));
                gameBatch.Draw(Game_Sun_Texture, Game_Sun_Pos, Color.White);
            }
            // parallax is reused by both backdrop passes and is fully reset for each backdrop
            // before use.
            Vector2 parallax = Vector2.Zero;
            // Rear pass: draws backdrops with Layer up to 1, skipping image ids 10 and 12. The
            // parallax factor is Layer on both axes, so Layer 0 stays fixed on screen and Layer 1
            // moves with the world.
            for (ushort u = 0; u < BackdropPointer; u++)
            {
                //Locks both x and y
                if (GameBackDrops[u] != null && GameBackDrops[u].imgid != 10 && GameBackDrops[u].imgid != 12)
                {
                    // Image id 40 is drawn with the fan centre texture, 1 px higher, instead of
                    // its own backdrop texture.
                    if (GameBackDrops[u].imgid != 40)
                    {
                        if (GameBackDrops[u].Layer <= 1)
                        {
                            parallax.X = GameBackDrops[u].Layer;
                            parallax.Y = GameBackDrops[u].Layer;
                            
                            // LockYAxis forces the X factor to 1 and LockXAxis forces the Y factor
                            // to 1, so that axis scrolls at full world speed.
                            if (GameBackDrops[u].LockYAxis) parallax.X = 1;
                            if (GameBackDrops[u].LockXAxis) parallax.Y = 1;
                            
                            // Example: Pos (1000, 200), camera (400, 100) and Layer 0.5 give a
                            // screen position of (1000 - 200, 200 - 50) = (800, 150).
                            gameBatch.Draw(TexturePack.BackDropTextures[GameBackDrops[u].imgid], GameBackDrops[u].Pos - (camera.pos * parallax), Color.White);
                            // Image id 11 also gets the animated flag drawn over it, 1 px higher.
                            if (GameBackDrops[u].imgid == 11)
                            {
                                TexturePack.Game_Flag_Animations.Draw(time, gameBatch, GameBackDrops[u].Pos - (camera.pos * parallax) + new Vector2(0f, -1f), Color.White);
                            }
                        }
                    }
                    else
                    {
                        if (GameBackDrops[u].Layer <= 1)
                        {
                            parallax.X = GameBackDrops[u].Layer;
                            parallax.Y = GameBackDrops[u].Layer;
                            
                            if (GameBackDrops[u].LockYAxis) parallax.X = 1;
                            if (GameBackDrops[u].LockXAxis) parallax.Y = 1;
                            
                            gameBatch.Draw(TexturePack.Fan_Center_Texture, GameBackDrops[u].Pos - (camera.pos * parallax) + new Vector2(0f, -1f), Color.White);
                        }
                    }
                }
            }
            // Culling uses the point 640, 400 px from the camera position. Each object must be
            // near it on both X and Y separately: 1000 px for platforms, 700 px for switches and
            // stones.
            Vector2 viewCentre = camera.pos;
            viewCentre += new Vector2(640, 400); //View point in Center of screen
            for (ushort i = 0; i < ObjectPointer; i++)
            {
                if (GameObjects[i] != null && MathHelper.Distance(viewCentre.X, GameObjects[i].body.Position.X) < 1000f && MathHelper.Distance(viewCentre.Y, GameObjects[i].body.Position.Y) < 1000f)
                {
                    // A platform is a grid of _Tiles_X by _Tiles_Y tiles, each 64 px. Each tile's
                    // offset (64k, 64l) is rotated by the body's rotation before being added to
                    // the body position, so the grid turns as one piece. Example: tile (2, 1) on
                    // an unrotated body at (300, 500) with the camera at zero lands at (428, 564).
                    for (byte k = 0; k < GameObjects[i]._Tiles_X; k++)
                    {
                        for (byte l = 0; l < GameObjects[i]._Tiles_Y; l++)
                        {
                            Game_Draw_Temp = GameObjects[i].body.Position - camera.pos +
                                Vector2.Transform(new Vector2(64 * k, 64 * l), Matrix.CreateRotationZ(GameObjects[i].body.Rotation));
                            // Convert.ToInt32 rounds to the nearest integer instead of truncating,
                            // so tiles snap to the closest pixel.
                            Game_Draw_Platform_Buffer.X = Convert.ToInt32(Game_Draw_Temp.X);
                            Game_Draw_Platform_Buffer.Y = Convert.ToInt32(Game_Draw_Temp.Y);
                            Game_Draw_Platform_Buffer.Width = 64;
                            Game_Draw_Platform_Buffer.Height = 64;
                            // Tiles_Layer[k, l] picks the tile sheet, and Tiles[k, l] picks the 64
                            // px column in it. For example, a value of 3 reads source X 192.
                            gameBatch.Draw(TexturePack.Tiles_Platforms[GameObjects[i].Tiles_Layer[k, l]], Game_Draw_Platform_Buffer, new Rectangle(GameObjects[i].Tiles[k, l] * 64, 0, 64, 64), Color.White, GameObjects[i].body.Rotation, GameObjects[i].center, SpriteEffects.None, 0);
                        }
                    }
                }
            }



            for (ushort j3 = 0; j3 < SwitchPointer; j3++)
            {
                if (GameSwitchs[j3] != null && MathHelper.Distance(viewCentre.X, GameSwitchs[j3].body.Position.X) < 700f && MathHelper.Distance(viewCentre.Y, GameSwitchs[j3].body.Position.Y) < 700f)
                {
                    // Activated switches use the "on" texture. Both versions rotate about the
                    // switch's center.
                    if (GameSwitchs[j3].Activated == true) gameBatch.Draw(SwitchTextureOn, GameSwitchs[j3].body.Position - camera.pos, null, Color.White, GameSwitchs[j3].body.Rotation, GameSwitchs[j3].center, 1, SpriteEffects.None, 1);
                    else gameBatch.Draw(SwitchTexture, GameSwitchs[j3].body.Position - camera.pos, null, Color.White, GameSwitchs[j3].body.Rotation, GameSwitchs[j3].center, 1, SpriteEffects.None, 1);
                }
            }
            // Turrets are not distance-culled. Each has 10 bullet slots, and empty slots are
            // skipped.
            for (ushort j4 = 0; j4 < TurretPointer; j4++)
            {
                if (GameTurrets[j4] != null)
                {
                    for (byte i2 = 0; i2 < 10; i2++)
                    {
                        if (GameTurrets[j4].Bullets[i2] != null)
                        {
                            // After Lifetime 160, a bullet's alpha is 400 minus its Lifetime, so
                            // it fades as Lifetime grows. For example, Lifetime 200 gives alpha
                            // 200 and Lifetime 300 gives alpha 100.
                            if (GameTurrets[j4].Bullets[i2].Lifetime > 160)
                                gameBatch.Draw(TexturePack.BulletTexture, GameTurrets[j4].Bullets[i2].body.Position - camera.pos, null, new Color((byte)255, (byte)255, (byte)255, (byte)(400 - GameTurrets[j4].Bullets[i2].Lifetime)), 0, new Vector2(1, 1), 1, SpriteEffects.None, 0);
                            else
                                gameBatch.Draw(TexturePack.BulletTexture, GameTurrets[j4].Bullets[i2].body.Position - camera.pos, null, Color.White, 0, new Vector2(1, 1), 1, SpriteEffects.None, 0);
                        }
                    }
                    // Once the gun's rotation reaches PI/2, the animated sprite is also flipped
                    // vertically.
                    if (GameTurrets[j4].TurretGunBody.Rotation < MathHelper.PiOver2)
                        TexturePack.TurretGun.Draw(time, gameBatch, GameTurrets[j4].TurretGunBody.Position - camera.pos, Color.White, 1, GameTurrets[j4].TurretGunBody.Rotation, SpriteEffects.None);
                    else
                        TexturePack.TurretGun.Draw(time, gameBatch, GameTurrets[j4].TurretGunBody.Position - camera.pos, Color.White, 1, GameTurrets[j4].TurretGunBody.Rotation, SpriteEffects.FlipVertically);
                }
            }


            for (ushort h = 0; h < rollingstonepointer; h++)
            {
                if (GameRollingStones[h] != null && MathHelper.Distance(viewCentre.X, GameRollingStones[h].body.Position.X) < 700f && MathHelper.Distance(viewCentre.Y, GameRollingStones[h].body.Position.Y) < 700f)
                {
                    gameBatch.Draw(TexturePack.RollingStonesTexture, GameRollingStones[h].body.Position - camera.pos, null, Color.White, GameRollingStones[h].body.Rotation, GameRollingStones[h].center, 1, SpriteEffects.None, 0);
                    // Within 300 px on both axes the stone's eye is animated; farther out a static
                    // eye is drawn. Both are offset 3 px up and left of the body position.
                    if (MathHelper.Distance(viewCentre.X, GameRollingStones[h].body.Position.X) < 300f && MathHelper.Distance(viewCentre.Y, GameRollingStones[h].body.Position.Y) < 300f)
                    {
                        TexturePack.RsEyeAnimated.Draw(time , gameBatch, GameRollingStones[h].body.Position - camera.pos - new Vector2(3, 3), Color.White);
                    }
                    else
                    {
                        gameBatch.Draw(TexturePack.RsEye, GameRollingStones[h].body.Position - camera.pos - new Vector2(3, 3), Color.White);
                    }
                }
            }
            for (int i = 0; i < tokenpointer; i++)
            {
                if (GameTokens[i] != null )
                {
                    // Tokens draw themselves and are passed the camera position to offset by.
                    GameTokens[i].Draw(ref gameBatch, ref time, ref camera.pos);
                }
            }
            for (ushort g = 0; g < RegionPointer; g++)
            {
                if (GameRegions[g] != null)
                {
                    // A region of Type 0 that is not yet activated fires checkpoint particles
                    // every frame, 50 px right of and below its rectangle's top-left corner.
                    if (GameRegions[g].Type == 0 && !GameRegions[g].Activated)
                    {
                        CheckPointEmitter.Trigger(new Vector2(GameRegions[g].Rect.X, GameRegions[g].Rect.Y) + new Vector2(50f, 50f));
                    }
                }
            }
            // Both emitter counters restart at 0 each frame, so emitter slots are handed out again
            // from the first one every draw.
            gravityfieldemitterpointer = 0;
            circulorGravityFieldEmitterPointer = 0;
            for (ushort f = 0; f < gravityfieldpointer; f++)
            {
                if (GameGravityFields[f] != null && GameGravityFields[f].on)
                {
                        // A rectangular field is moved into screen space and tested against
                        // ViewPort. Only fields that overlap the screen use an emitter slot, up to
                        // MaxGravityFieldEmitters. Fields past that limit are skipped, but the
                        // loop goes on.
                        if (GameGravityFields[f].RectField)
                        {
                            Rectangle fieldOnScreen = new Rectangle(GameGravityFields[f].rect.X - (int)camera.pos.X, GameGravityFields[f].rect.Y - (int)camera.pos.Y
                                , GameGravityFields[f].rect.Width, GameGravityFields[f].rect.Height);
                            if (ViewPort.Intersects(fieldOnScreen))
                            {
                                if (gravityfieldemitterpointer < MaxGravityFieldEmitters)
                                {
                                    // The particle gravity is the field's gravity plus
                                    // NormalGravity, scaled by 5. The release rotation is that
                                    // vector's angle plus PI/2. For example, a gravity of (0, 10)
                                    // gives atan2 = PI/2 and a rotation of PI.
                                    GravMod[gravityfieldemitterpointer].Gravity = (GameGravityFields[f].gravity + NormalGravity)*5f;
                                    BuildEmiters.GravityFieldEmiters[gravityfieldemitterpointer].Modifiers[0] = GravMod[gravityfieldemitterpointer];
                                    BuildEmiters.GravityFieldEmiters[gravityfieldemitterpointer].ReleaseRotation =
                                        (float)Math.Atan2(GravMod[gravityfieldemitterpointer].Gravity.Y, GravMod[gravityfieldemitterpointer].Gravity.X) + MathHelper.PiOver2;
                                    // The emitter's area matches the field's width and height, and
                                    // it is triggered at the field's top-left corner plus half its
                                    // size.
                                    BuildEmiters.GravityFieldEmiters[gravityfieldemitterpointer].Width = fieldOnScreen.Width;
                                    BuildEmiters.GravityFieldEmiters[gravityfieldemitterpointer].Height = fieldOnScreen.Height;
                                    BuildEmiters.GravityFieldEmiters[gravityfieldemitterpointer].Trigger(new Vector2(GameGravityFields[f].rect.X + (fieldOnScreen.Width / 2), GameGravityFields[f].rect.Y + (fieldOnScreen.Height / 2)));
                                    gravityfieldemitterpointer++;
                                }
                            }
                        }
                        else
                        {
                            // A circular field's on-screen box is centred on CirPos minus the
                            // camera, using rect.Width as the diameter.
                            Rectangle circleOnScreen = new Rectangle(
                                (int)(GameGravityFields[f].CirPos.X - camera.pos.X) - GameGravityFields[f].rect.Width / 2,
                                (int)(GameGravityFields[f].CirPos.Y - camera.pos.Y) - GameGravityFields[f].rect.Width / 2,
                                GameGravityFields[f].rect.Width , GameGravityFields[f].rect.Width);
                            if (ViewPort.Intersects(circleOnScreen))
                            {
                                // The radius is half of rect.Width, and the emitter is triggered
                                // at rect.X, rect.Y.
                                BuildEmiters.CircleGravityFieldEmitters[circulorGravityFieldEmitterPointer].Radius = GameGravityFields[f].rect.Width / 2;
                                BuildEmiters.CircleGravityFieldEmitters[circulorGravityFieldEmitterPointer].Trigger(new Vector2(GameGravityFields[f].rect.X, GameGravityFields[f].rect.Y));
                                circulorGravityFieldEmitterPointer++;
                                // When circle emitters reach the cap, this break leaves the whole
                                // field loop. Any later fields of either kind get no particles
                                // that frame.
                                if (circulorGravityFieldEmitterPointer >= MaxGravityFieldEmitters) break;
                            }
                        }
                }
            }
            

            // The player is drawn after the particles and before teleporters, soldiers and front
            // backdrops, which all appear over it.
            Player1.Draw(ref gameBatch);

            for (ushort i7 = 0; i7 < TeleporterPointer; i7++)
            {
                if (GameTeleporters[i7] != null)
                {
                    // A teleporter uses the "on" texture only when it is linked to another
                    // teleporter. A link of -1 (none) or to its own index uses the "off" texture.
                    if (GameTeleporters[i7].LinkToTeliporter != -1 && GameTeleporters[i7].LinkToTeliporter != i7)
                        gameBatch.Draw(TeleporterTexture, new Rectangle(GameTeleporters[i7].Rect.X - (int)camera.pos.X, GameTeleporters[i7].Rect.Y - (int)camera.pos.Y, GameTeleporters[i7].Rect.Width, GameTeleporters[i7].Rect.Height), Color.White);
                    else
                        gameBatch.Draw(TeleporterOffTexture, new Rectangle(GameTeleporters[i7].Rect.X - (int)camera.pos.X, GameTeleporters[i7].Rect.Y - (int)camera.pos.Y, GameTeleporters[i7].Rect.Width, GameTeleporters[i7].Rect.Height), Color.White);
                    // While the player's frame body is inside a working teleporter, an X-button
                    // prompt is drawn on guiBatch, 15 px left of and 60 px below the player.
                    if (GameTeleporters[i7].Rect.Contains((int)Player1.Frame_body.Position.X, (int)Player1.Frame_body.Position.Y) && GameTeleporters[i7].LinkToTeliporter != -1 && GameTeleporters[i7].LinkToTeliporter != i7)
                    {
                        guiBatch.Draw(buttonX, Player1.Frame_body.Position + new Vector2(-15, 60) - camera.pos, Color.White);
                    }
                }
            }
            for (byte i8 = 0; i8 < SolderPointer; i8++)
            {
                if (GameSolders[i8] != null)
                {
                    // Soldiers draw themselves, and null slots are skipped.
                    GameSolders[i8].Draw(ref gameBatch);
                }
            }
            // Front pass: draws backdrops with Layer above 1, plus image ids 29 to 33 at any
            // layer. Here the screen offset (Pos - camera) is scaled as a whole. For example,
            // Layer 2 with an offset of (100, 50) lands at (200, 100).
            for (ushort i9 = 0; i9 < BackdropPointer; i9++)
            {
                if (GameBackDrops[i9] != null)
                {
                    //way of locking one axis
                    if (GameBackDrops[i9].Layer > 1 || (GameBackDrops[i9].imgid >= 29 && GameBackDrops[i9].imgid < 34))
                    {
                        parallax.X = GameBackDrops[i9].Layer;
                        parallax.Y = GameBackDrops[i9].Layer;
                        
                        if (GameBackDrops[i9].LockYAxis) parallax.X = 1;
                        if (GameBackDrops[i9].LockXAxis) parallax.Y = 1;
                        
                        gameBatch.Draw(TexturePack.BackDropTextures[GameBackDrops[i9].imgid], (GameBackDrops[i9].Pos - camera.pos) * parallax, Color.White);
                    }
                }
            }
            // Night pass: both batches are ended, lights near the screen are gathered, and the
            // night texture is drawn through the shader. Both batches are then begun again in
            // Immediate mode with ScalingMatrix, so they are open again when this method returns.
            if (Day_System > 0)
            {
                guiBatch.End();
                gameBatch.End();
                RenderLightPointer = 0;
                Point position = Point.Zero;
                // This rectangle is the 1280 by 720 screen plus a 300 px margin on every side: X
                // from -300 to 1580 and Y from -300 to 1020.
                Rectangle screen = new Rectangle(-300, -300, 1880, 1320);
                for (int light = 0; light < LightPointer; light++)
                {
                    if (GameLights[light] != null)
                    {
                        position = new Point((int)(GameLights[light].Pos.X - camera.pos.X), (int)(GameLights[light].Pos.Y - camera.pos.Y));
                        if (screen.Contains(position))
                        {
                            // A new LightClass is built each frame for each light whose screen
                            // position is inside that margin. RenderLightPointer counts how many
                            // were built.
                            RenderLights[RenderLightPointer]  = new LightClass(this,
                                GameLights[light].Pos, GameLights[light].Brightness);
                            RenderLights[RenderLightPointer].IsPointLight = GameLights[light].IsPointLight;
                            RenderLightPointer++;
                        }
                    }
                }
                // guiBatch is begun in Immediate mode before the effect and its pass begin, so the
                // night shader applies to the texture drawn next. guiBatch.End then flushes it
                // before the pass and effect end.
                guiBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None, ScalingMatrix);
                Game_NightShader.Begin();
                Game_NightShader.CurrentTechnique.Passes[0].Begin();
                // Positions are passed to the shader as fractions of the 1280 by 720 screen. For
                // example, a sun at (640, 360) becomes (0.5, 0.5).
                Game_NightShader.Parameters["Sun_Pos"].SetValue(new Vector2(Game_Sun_Pos.X / 1280f, Game_Sun_Pos.Y / 720f));
                if (RenderLightPointer > 0)
                {
                    // Only the first gathered light is uploaded to the shader, as light1, with its
                    // brightness and point-light flag.
                    Game_NightShader.Parameters["light1"].SetValue(new Vector2((RenderLights[0].Pos.X - camera.pos.X) / 1280f, (RenderLights[0].Pos.Y - camera.pos.Y) / 720f));
                    Game_NightShader.Parameters["lightpower1"].SetValue(RenderLights[0].Brightness);
                    Game_NightShader.Parameters["pointlight1"].SetValue(RenderLights[0].IsPointLight);
                }
                guiBatch.Draw(Game_Night_Shader_Texture, Vector2.Zero, Color.White);
                guiBatch.End();
                Game_NightShader.CurrentTechnique.Passes[0].End();
                Game_NightShader.End();
                guiBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None, ScalingMatrix);
                gameBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.None, ScalingMatrix);
            }
        }
        #endregion // End of Level_Draw_Method
        #region Gamer Tag Get Methods

        /// <summary>
        /// Keyboard input callback: stores the typed gamertag as entered, for the admin panel's
        /// first box.
        /// </summary>
        public void GetGamerTag(IAsyncResult result)
        {
            GamerTagToRemove = Guide.EndShowKeyboardInput(result);
        }

        public void GetScore(IAsyncResult result)
        {
            // Input is parsed as a double and then cast, so "12.9" is stored as 12; text that is
            // not a number gives 0, the unset score.
            double score;
            double.TryParse(Guide.EndShowKeyboardInput(result), out score);
            ScoreToRemover = (long)score;
        }

        /// <summary>
        /// Keyboard input callback: stores the typed level id as text, with no parsing, for the
        /// admin panel's third box.
        /// </summary>
        public void GetLevelid(IAsyncResult result)
        {
            LevelToRemove = Guide.EndShowKeyboardInput(result);
        }
        #endregion
    }
}
