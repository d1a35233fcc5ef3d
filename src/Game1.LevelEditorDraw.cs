/*
 * Renders one frame of the level editor. World objects are drawn through gameBatch, with the
 * camera position subtracted to turn world coordinates into screen coordinates; editor overlays,
 * toolbars, the load list and the cursor go through guiBatch at fixed screen positions. Each
 * object kind lives in an array that is scanned up to its pointer field, with null slots skipped,
 * and a Selected flag switches on a red tint and a property panel built from the TaskBar texture.
 * Drawing also writes editor state: it resets the gravity field emitter counters, clears polygon
 * mode when no platform is selected, clamps the file selection and scrolls the file list offset.
 * Both sprite batches must be between Begin and End while this runs, since SpriteBatch refuses
 * draws outside that span.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    public partial class Game1 : Game
    {
        /// <summary>
        /// Draws one level editor frame. The order of the passes sets what stacks on top of what.
        /// Backdrops with Layer at most 1 come first, so they sit behind everything. Then come
        /// platforms, switches, turrets, enemies, teleporters, stones, tokens, lights and fields.
        /// Backdrops with Layer above 1 follow and are drawn over those. The editor GUI comes last,
        /// so toolbars, the load list and the cursor stay on top.
        /// </summary>
        public void LevelEditorDraw(ref GameTime time)
        {
            // One vector is reused by both backdrop passes. Each backdrop overwrites both
            // components before it is used, so no factor carries over from the previous backdrop.
            Microsoft.Xna.Framework.Vector2 parallax;
            parallax = Microsoft.Xna.Framework.Vector2.Zero;
            // Slots below BackdropPointer can be null, so every object pass here tests for null
            // rather than assuming the array is packed.
            for (var i = 0; i < BackdropPointer; i++)
            {
                // Layer <= 1 sends a backdrop to this back pass, and Layer above 1 sends it to the
                // front pass near the end. A backdrop with Layer exactly 1 moves with the camera
                // yet still stays behind the world.
                if (GameBackDrops[i] != null && GameBackDrops[i].Layer <= 1)
                {
                    // Layer is the factor applied to the camera offset, which gives parallax.
                    // Example: Layer 0.5 with the camera at (400, 200) shifts the backdrop by
                    // (200, 100), so it scrolls at half the camera speed. With Layer 0 it does not
                    // scroll at all.
                    parallax.X = GameBackDrops[i].Layer;
                    parallax.Y = GameBackDrops[i].Layer;
                    // LockYAxis forces the X factor to 1, and LockXAxis forces the Y factor to 1.
                    // On a locked backdrop that axis tracks the camera one to one.
                    if (GameBackDrops[i].LockYAxis) parallax.X = 1;
                    if (GameBackDrops[i].LockXAxis) parallax.Y = 1;
                    // The tint multiplies the texture colors, so Color.White draws a backdrop
                    // unchanged and Color.Red marks the selected one.
                    if (GameBackDrops[i].Selected)
                        gameBatch.Draw(TexturePack.BackDropTextures[GameBackDrops[i].imgid], GameBackDrops[i].Pos - camera.pos * parallax, Color.Red);
                    else
                        gameBatch.Draw(TexturePack.BackDropTextures[GameBackDrops[i].imgid], GameBackDrops[i].Pos - camera.pos * parallax, Color.White);
                }
            }
            // Platforms are drawn from GameObjects up to ObjectPointer. Each is a grid of 64 pixel
            // tiles plus a body texture, both placed from the physics body.
            for (var i = 0; i < ObjectPointer; i++)
            {
                if (GameObjects[i] != null)
                {
                    // Both branches draw the same tiles. They differ only in the body texture tint
                    // and in whether the collision vertex dots are drawn here; for a selected
                    // platform the dots come from the panel pass below.
                    if (GameObjects[i].Selected)
                    {
                        // _Tiles_X and _Tiles_Y give the grid size. When either is zero no tiles
                        // are drawn and only the body texture appears.
                        for (byte x = 0; x < GameObjects[i]._Tiles_X; x++)
                        {
                            for (byte y = 0; y < GameObjects[i]._Tiles_Y; y++)
                            {
                                // Tiles[x, y] picks a 64 pixel column in the layer's strip
                                // texture. Example: tile 3 gives a source rectangle starting at x
                                // = 192. The 64 * x, 64 * y offset is added in screen space and is
                                // not rotated with the body. Each tile rotates about the platform
                                // center as its own origin.
                                gameBatch.Draw(TexturePack.Tiles_Platforms[GameObjects[i].Tiles_Layer[x, y]], GameObjects[i].body.Position - camera.pos + new Microsoft.Xna.Framework.Vector2(64 * x, 64 * y),new Rectangle(GameObjects[i].Tiles[x,y]*64,0,64,64), Color.White, GameObjects[i].body.Rotation, GameObjects[i].center, 1, SpriteEffects.None, 0);                                
                            }
                        }
                    // The body texture is stretched to size, rotated by the body rotation about
                    // center, and tinted red. The position is cast to int, so this texture snaps
                    // to whole pixels while the tiles, placed with float vectors, do not.
                    gameBatch.Draw(TexturePack.Textures[GameObjects[i].imgid], new Microsoft.Xna.Framework.Rectangle((int)(GameObjects[i].body.Position.X - camera.pos.X), (int)(GameObjects[i].body.Position.Y - camera.pos.Y), (int)GameObjects[i].size.X, (int)GameObjects[i].size.Y), null, Color.Red, GameObjects[i].body.Rotation, GameObjects[i].center, SpriteEffects.None, 0);
                    }
                    else
                    {
                        // Same tile walk as in the selected branch, with the same source rectangle
                        // rule.
                        for (byte x = 0; x < GameObjects[i]._Tiles_X; x++)
                        {
                            for (byte y = 0; y < GameObjects[i]._Tiles_Y; y++)
                            {
                                gameBatch.Draw(TexturePack.Tiles_Platforms[GameObjects[i].Tiles_Layer[x, y]], GameObjects[i].body.Position - camera.pos + new Microsoft.Xna.Framework.Vector2(64 * x, 64 * y), new Rectangle(GameObjects[i].Tiles[x, y]*64, 0, 64, 64), Color.White, GameObjects[i].body.Rotation, GameObjects[i].center, 1, SpriteEffects.None, 0);
                            }
                        }
                    // The unselected body texture keeps its own colors.
                    gameBatch.Draw(TexturePack.Textures[GameObjects[i].imgid], new Microsoft.Xna.Framework.Rectangle((int)(GameObjects[i].body.Position.X - camera.pos.X), (int)(GameObjects[i].body.Position.Y - camera.pos.Y), (int)GameObjects[i].size.X, (int)GameObjects[i].size.Y), null, Color.White, GameObjects[i].body.Rotation, GameObjects[i].center, SpriteEffects.None, 0);
                    
                    // Collision vertices are stored in body-local space. Rotating them by the body
                    // rotation and adding the body position gives world space. Subtracting the
                    // camera then gives screen space. The origin (2, 2) centres the dot. The dots
                    // are hidden in polygon mode because the points being edited are drawn
                    // instead.
                    if(!Level_Editor_PoligonMode)
                        for (int p = 0; p < GameObjects[i].Col.LocalVertices.Count; p++)
                            gameBatch.Draw(dottexture, Microsoft.Xna.Framework.Vector2.Transform(new Microsoft.Xna.Framework.Vector2(GameObjects[i].Col.LocalVertices[p].X, GameObjects[i].Col.LocalVertices[p].Y), Matrix.CreateRotationZ(GameObjects[i].body.Rotation)) + GameObjects[i].body.Position - camera.pos, null, Color.White, 0,new Microsoft.Xna.Framework.Vector2(2,2),1, SpriteEffects.None, 0);
                    }
            }
                
        }

            // A separate pass draws the property panels after every platform, so no platform drawn
            // later can cover a panel.
            for (var i = 0; i < ObjectPointer; i++)
            {
                // Panels are drawn only for selected platforms. Several platforms can be selected
                // at once, and each gets its own panel.
                if (GameObjects[i] != null && GameObjects[i].Selected)
                {
                    // The 410 by 100 panel sits 100 pixels above the object's top-left corner.
                    // That corner is the body position minus center.
                    gameBatch.Draw(ButtonHandler.TaskBar, new Microsoft.Xna.Framework.Rectangle((int)(GameObjects[i].body.Position.X - camera.pos.X - GameObjects[i].center.X), (int)(GameObjects[i].body.Position.Y - 100 - camera.pos.Y - GameObjects[i].center.Y), 410, 100), Color.White);
                // The text rows sit 100, 70 and 40 pixels above the body position, shifted left
                // and up by center and 10 pixels right, so they fall inside the panel. Example:
                // body at (500, 400), center (32, 32), camera at zero puts the panel corner at
                // (468, 268) and the friction text at (478, 268).
                gameBatch.DrawString(FontPack.DebugFont, "Friction: " + GameObjects[i].Col.FrictionCoefficient, new Microsoft.Xna.Framework.Vector2(GameObjects[i].body.Position.X + 10, GameObjects[i].body.Position.Y - 100) - camera.pos - GameObjects[i].center, Color.White);
                    // Weight shows body.Mass and Bounce shows the restitution coefficient, the
                    // values the friction row's panel groups together.
                    gameBatch.DrawString(FontPack.DebugFont, "Weight: " + GameObjects[i].body.Mass, new Microsoft.Xna.Framework.Vector2(GameObjects[i].body.Position.X + 10, GameObjects[i].body.Position.Y - 70) - camera.pos - GameObjects[i].center, Color.White);
                    gameBatch.DrawString(FontPack.DebugFont, "Bounce: " + GameObjects[i].Col.RestitutionCoefficient, new Microsoft.Xna.Framework.Vector2(GameObjects[i].body.Position.X + 10, GameObjects[i].body.Position.Y - 40) - camera.pos - GameObjects[i].center, Color.White);
                    // Print screen mode hides the vertex dots so a capture shows the level without
                    // edit marks. Polygon mode hides them as well, since the points being edited
                    // are drawn in their place.
                    if (!PrintScreenMode)
                        if (!Level_Editor_PoligonMode)
                            for (int p = 0; p < GameObjects[i].Col.LocalVertices.Count; p++)
                                gameBatch.Draw(dottexture, Microsoft.Xna.Framework.Vector2.Transform(new Microsoft.Xna.Framework.Vector2(GameObjects[i].Col.LocalVertices[p].X, GameObjects[i].Col.LocalVertices[p].Y), Matrix.CreateRotationZ(GameObjects[i].body.Rotation)) + GameObjects[i].body.Position - camera.pos, null, Color.White, 0, new Microsoft.Xna.Framework.Vector2(2, 2), 1, SpriteEffects.None, 0);
            }
            }
        
            // Switches use one texture for off and SwitchTextureOn for an activated, unselected
            // switch.
            for (var i = 0; i < SwitchPointer; i++)
            {
                if (GameSwitchs[i] != null)
                {

                    if (GameSwitchs[i].Selected)
                    {
                        // A selected switch always uses SwitchTexture with a red tint, so its
                        // activated state is not shown while it is selected.
                        gameBatch.Draw(SwitchTexture, GameSwitchs[i].body.Position - camera.pos, null, Color.Red, GameSwitchs[i].body.Rotation, GameSwitchs[i].center, 1, SpriteEffects.None, 1);
                        // The panel sits 100 pixels above the switch's top-left corner, the body
                        // position minus center, as with platforms.
                        gameBatch.Draw(ButtonHandler.TaskBar, new Microsoft.Xna.Framework.Rectangle((int)(GameSwitchs[i].body.Position.X - camera.pos.X - GameSwitchs[i].center.X), (int)(GameSwitchs[i].body.Position.Y - 100 - camera.pos.Y - GameSwitchs[i].center.Y), 410, 100), Color.White);
                        // StayOn is shown under the label Stick, on the top row 100 pixels above
                        // the body.
                        if (GameSwitchs[i].StayOn)
                            gameBatch.DrawString(FontPack.DebugFont, "Stick: On", new Microsoft.Xna.Framework.Vector2(GameSwitchs[i].body.Position.X + 10, GameSwitchs[i].body.Position.Y - 100) - camera.pos - GameSwitchs[i].center, Color.White);
                        else
                            gameBatch.DrawString(FontPack.DebugFont, "Stick: Off", new Microsoft.Xna.Framework.Vector2(GameSwitchs[i].body.Position.X + 10, GameSwitchs[i].body.Position.Y - 100) - camera.pos - GameSwitchs[i].center, Color.White);
                        // Pan is shown 50 pixels above the body. The timer row follows at 70
                        // pixels above, between the Stick and Pan rows.
                        if (GameSwitchs[i].Pan)
                            gameBatch.DrawString(FontPack.DebugFont, "Pan: On", new Microsoft.Xna.Framework.Vector2(GameSwitchs[i].body.Position.X + 10, GameSwitchs[i].body.Position.Y - 50) - camera.pos - GameSwitchs[i].center, Color.White);
                        else
                            gameBatch.DrawString(FontPack.DebugFont, "Pan: Off", new Microsoft.Xna.Framework.Vector2(GameSwitchs[i].body.Position.X + 10, GameSwitchs[i].body.Position.Y - 50) - camera.pos - GameSwitchs[i].center, Color.White);                        gameBatch.DrawString(FontPack.DebugFont, "Time before Deactiveate: " + GameSwitchs[i].timer, new Microsoft.Xna.Framework.Vector2(GameSwitchs[i].body.Position.X + 10, GameSwitchs[i].body.Position.Y - 70) - camera.pos - GameSwitchs[i].center, Color.White);                        gameBatch.Draw(dottexture, GameSwitchs[i].point1, Color.White);
                        gameBatch.Draw(dottexture, GameSwitchs[i].point2, Color.White);
                    }
                    else
                    {
                        // An unselected switch shows its live Activated state by picking the
                        // texture.
                        if (GameSwitchs[i].Activated)
                        {
                            gameBatch.Draw(SwitchTextureOn, GameSwitchs[i].body.Position - camera.pos, null, Color.White, GameSwitchs[i].body.Rotation, GameSwitchs[i].center, 1, SpriteEffects.None, 1);
                        }
                        else
                        {
                            gameBatch.Draw(SwitchTexture, GameSwitchs[i].body.Position - camera.pos, null, Color.White, GameSwitchs[i].body.Rotation, GameSwitchs[i].center, 1, SpriteEffects.None, 1);
                        }
                    }
                }
            }
            // Turrets draw the gun and then all of that turret's live bullets, whether or not the
            // turret is selected.
            for (var i = 0; i < TurretPointer; i++)
            {
                if (GameTurrets[i] != null)
                {
                    if (GameTurrets[i].Selected)
                    {
                        // For a selected turret, the ring radius is set to TargetArea and the ring
                        // is triggered at the gun every frame. This shows the targeting range
                        // while the turret is selected.
                        TurretParticalRing.Radius = GameTurrets[i].TargetArea;
                        // Trigger receives the gun's world position, not a screen position, so the
                        // ring is placed in world space.
                        TurretParticalRing.Trigger(GameTurrets[i].TurretGunBody.Position);
                        // Update is passed the total game time in seconds since start, not the
                        // time since the last frame.
                        TurretParticalRing.Update((float)time.TotalGameTime.TotalSeconds);
                        // TexturePack.TurretGun is one shared sprite drawn for every turret. Each
                        // call gives it the GameTime, the screen position, a tint and the gun
                        // body's rotation.
                        TexturePack.TurretGun.Draw(time, gameBatch, GameTurrets[i].TurretGunBody.Position - camera.pos, Color.Red, 1, GameTurrets[i].TurretGunBody.Rotation, SpriteEffects.None);
                    }
                    else
                    {
                        // Unselected turrets draw the same gun sprite without the ring, in white.
                        TexturePack.TurretGun.Draw(time, gameBatch, GameTurrets[i].TurretGunBody.Position - camera.pos, Color.White, 1, GameTurrets[i].TurretGunBody.Rotation, SpriteEffects.None);
                    }
                    // Each turret holds 10 bullet slots, and unused slots are null.
                    for (var p = 0; p < 10; p++)
                    {
                        // The fade branch starts at Lifetime 551, which gives alpha 249, so a
                        // bullet begins fading from almost fully opaque. Bullets at 550 or below
                        // are drawn in plain white with the origin (1, 1).
                        if (GameTurrets[i].Bullets[p] != null)
                        {

                            // Bullets past Lifetime 550 fade out with alpha = 800 - Lifetime.
                            // Example: Lifetime 700 gives alpha 100, and the bullet reaches 0 at
                            // Lifetime 800.
                            if(GameTurrets[i].Bullets[p].Lifetime > 550)
                            gameBatch.Draw(TexturePack.BulletTexture, GameTurrets[i].Bullets[p].body.Position - camera.pos, null, new Color((byte)255, (byte)255, (byte)255, (byte)(800 - GameTurrets[i].Bullets[p].Lifetime)), 0, new Microsoft.Xna.Framework.Vector2(1, 1), 1, SpriteEffects.None, 0);
                            else
                            gameBatch.Draw(TexturePack.BulletTexture, GameTurrets[i].Bullets[p].body.Position - camera.pos, null, Color.White, 0, new Microsoft.Xna.Framework.Vector2(1, 1), 1, SpriteEffects.None, 0);
                        }
                    }
                }
            }

            // Soldiers draw themselves through their own Draw method. This pass adds no selection
            // tint or panel for them.
            for (var i = 0; i < SolderPointer; i++)
            {
                if (GameSolders[i] != null)
                {
                    GameSolders[i].Draw(ref gameBatch);
                }
            }
            
            // Teleporters are placed by an integer Rect in world space rather than by a physics
            // body.
            for (var i = 0; i < TeleporterPointer; i++)
            {
                if (GameTeleporters[i] != null)
                {
                    if (GameTeleporters[i].Selected)
                    {
                        // Only the camera offset is cast to int here, since Rect is already
                        // integer. Width and height pass through unchanged, so the texture is
                        // stretched to the teleporter's size.
                        gameBatch.Draw(TeleporterTexture, new Microsoft.Xna.Framework.Rectangle(GameTeleporters[i].Rect.X - (int)camera.pos.X, GameTeleporters[i].Rect.Y - (int)camera.pos.Y, GameTeleporters[i].Rect.Width, GameTeleporters[i].Rect.Height), Color.Red);
                        // The panel sits 100 pixels above the Rect's top-left corner; no center
                        // offset applies because Rect already names the corner.
                        gameBatch.Draw(ButtonHandler.TaskBar, new Microsoft.Xna.Framework.Rectangle((int)(GameTeleporters[i].Rect.X - camera.pos.X), (int)(GameTeleporters[i].Rect.Y - 100 - camera.pos.Y), 410, 100), Color.White);
                        // The id shown is the array index i of this teleporter.
                        gameBatch.DrawString(FontPack.DebugFont, "Teleporter Id Number " + i, new Microsoft.Xna.Framework.Vector2(GameTeleporters[i].Rect.X + 10, GameTeleporters[i].Rect.Y - 100) - camera.pos, Color.White);
                        // The link target is printed as stored in LinkToTeliporter, 30 pixels
                        // below the id row.
                        gameBatch.DrawString(FontPack.DebugFont, "Teleport To " + GameTeleporters[i].LinkToTeliporter, new Microsoft.Xna.Framework.Vector2(GameTeleporters[i].Rect.X + 10, GameTeleporters[i].Rect.Y - 70) - camera.pos, Color.White);
                    }
                    else
                    {
                        gameBatch.Draw(TeleporterTexture, new Microsoft.Xna.Framework.Rectangle(GameTeleporters[i].Rect.X - (int)camera.pos.X, GameTeleporters[i].Rect.Y - (int)camera.pos.Y, GameTeleporters[i].Rect.Width, GameTeleporters[i].Rect.Height), Color.White);
                    }
                }
            }

            // Rolling stones are drawn at the body position, rotated about center, and tinted red
            // when selected.
            for (var i = 0; i < rollingstonepointer; i++)
            {
                if (GameRollingStones[i] != null)
                {
                    if (GameRollingStones[i].Selected)
                    {
                        gameBatch.Draw(TexturePack.RollingStonesTexture, GameRollingStones[i].body.Position - camera.pos, null, Color.Red, GameRollingStones[i].body.Rotation, GameRollingStones[i].center, 1, SpriteEffects.None, 0);
                    }
                    else
                    {
                        gameBatch.Draw(TexturePack.RollingStonesTexture, GameRollingStones[i].body.Position - camera.pos, null, Color.White, GameRollingStones[i].body.Rotation, GameRollingStones[i].center, 1, SpriteEffects.None, 0);
                    }
                }
            }

            // Tokens draw themselves from the camera position passed by reference. The id label is
            // then drawn over them through guiBatch.
            for (var i = 0; i < tokenpointer; i++)
            {
                if (GameTokens[i] != null)
                {
                    // Time and camera.pos are passed by reference along with gameBatch.
                    GameTokens[i].Draw(ref gameBatch, ref time, ref camera.pos);
                    // The token id is drawn twice: black first, then white 2 pixels further up and
                    // left, which leaves a drop shadow.
                    guiBatch.DrawString(FontPack.DebugFontLarge, GameTokens[i].Id.ToString(), GameTokens[i].body.Position - camera.pos - new Microsoft.Xna.Framework.Vector2(20, 60), Color.Black);
                    guiBatch.DrawString(FontPack.DebugFontLarge, GameTokens[i].Id.ToString(), GameTokens[i].body.Position - camera.pos - new Microsoft.Xna.Framework.Vector2(22, 62), Color.White);

                }
            }

            // Lights are drawn as the icon of ButtonHandler.Buttons[10] at the light's position.
            // Selection adds a panel with brightness and type.
            for (var i = 0; i < LightPointer; i++)
            {
                if (GameLights[i] != null)
                {
                    if (GameLights[i].Selected)
                    {
                        // The light panel is 100 pixels above Pos. Both Pos and the camera are
                        // cast to int separately before subtracting.
                        gameBatch.Draw(ButtonHandler.TaskBar, new Microsoft.Xna.Framework.Rectangle((int)GameLights[i].Pos.X - (int)camera.pos.X, (int)GameLights[i].Pos.Y - 100 - (int)camera.pos.Y, 410, 100), Color.White);
                        // Brightness is on the row 90 pixels above Pos, and the type on the row 60
                        // pixels above.
                        gameBatch.DrawString(FontPack.DebugFont, "Light Brightness: " + GameLights[i].Brightness, new Microsoft.Xna.Framework.Vector2(GameLights[i].Pos.X + 10, GameLights[i].Pos.Y - 90) - camera.pos, Color.White);
                        // IsPointLight true reads as a point light; false reads as a spot light,
                        // with no third case.
                        if(GameLights[i].IsPointLight)
                        gameBatch.DrawString(FontPack.DebugFont, "Light type: Point Light", new Microsoft.Xna.Framework.Vector2(GameLights[i].Pos.X + 10, GameLights[i].Pos.Y - 60) - camera.pos, Color.White);
                        else
                        gameBatch.DrawString(FontPack.DebugFont, "Light type: Spot Light", new Microsoft.Xna.Framework.Vector2(GameLights[i].Pos.X + 10, GameLights[i].Pos.Y - 60) - camera.pos, Color.White);
                        // The selected light's icon is drawn after its panel, so the icon sits
                        // over the panel's lower edge where they meet.
                        gameBatch.Draw(ButtonHandler.Buttons[10].icon, GameLights[i].Pos - camera.pos, Color.Red);
                    }
                    else { gameBatch.Draw(ButtonHandler.Buttons[10].icon, GameLights[i].Pos - camera.pos, Color.White); }
                }
            }

            // fieldRect is declared outside the loop and is only assigned for selected rectangular
            // fields, just before its intersection test.
            Rectangle fieldRect;
            // In print screen mode this whole block is skipped, so gravity fields and regions are
            // not drawn and the two emitter counters keep whatever values they held before.
            if (!PrintScreenMode)
            {
                // The emitter counters are reset every frame before counting, so a count never
                // carries over from the previous frame.
                gravityfieldemitterpointer = 0;
                // circulorGravityFieldEmitterPointer is reset with the other counter but is not
                // incremented anywhere in this pass.
                circulorGravityFieldEmitterPointer = 0;

                // Gravity fields come in two shapes chosen by RectField: a rectangle given by
                // rect, or a circle centred at CirPos with diameter rect.Width.
                for (var i = 0; i < gravityfieldpointer; i++)
                {
                    if (GameGravityFields[i] != null)
                    {
                        if (GameGravityFields[i].Selected)
                        {
                            // Rectangular fields are drawn as the TaskBar texture stretched over
                            // the field, red when selected.
                            if (GameGravityFields[i].RectField)
                            {

                                // The field is moved into screen space before the test, so
                                // ViewPort is compared against screen coordinates.
                                fieldRect = new Rectangle(GameGravityFields[i].rect.X - (int)camera.pos.X, GameGravityFields[i].rect.Y - (int)camera.pos.Y, GameGravityFields[i].rect.Width, GameGravityFields[i].rect.Height);
                                // Only selected rectangular fields that intersect ViewPort are
                                // counted. When the count reaches 10 the loop breaks. Every later
                                // gravity field is then skipped for this frame, including its
                                // drawing.
                                if (ViewPort.Intersects(fieldRect))
                                {
                                    // Example: once nine fields have been counted, the tenth
                                    // selected field on screen raises the count to 10 and the loop
                                    // exits before its red rectangle is drawn.
                                    gravityfieldemitterpointer++;
                                    if (gravityfieldemitterpointer >= 10)
                                        break;
                                }
                                // A selected rectangular field lying off screen is still drawn
                                // here; it just isn't counted.
                                gameBatch.Draw(ButtonHandler.TaskBar, fieldRect, Color.Red);
                            }
                            else
                            {

                                // A circular field uses rect.Width as its diameter. Subtracting
                                // half the width centres the texture on CirPos. Example: width 200
                                // at CirPos (500, 300) covers 400 to 600 by 200 to 400, before the
                                // camera offset.
                                gameBatch.Draw(GravityFieldCirclueTexture, new Microsoft.Xna.Framework.Rectangle((int)(GameGravityFields[i].CirPos.X - camera.pos.X) - GameGravityFields[i].rect.Width / 2, (int)((GameGravityFields[i].CirPos.Y - camera.pos.Y)) - GameGravityFields[i].rect.Width / 2, GameGravityFields[i].rect.Width, GameGravityFields[i].rect.Width), Color.White);
                            }
                            
                            // The panel is placed from rect even for circular fields, so for a
                            // circle it sits 100 pixels above rect.X and rect.Y rather than above
                            // CirPos.
                            gameBatch.Draw(ButtonHandler.TaskBar, new Microsoft.Xna.Framework.Rectangle(GameGravityFields[i].rect.X - (int)camera.pos.X, GameGravityFields[i].rect.Y - 100 - (int)camera.pos.Y, 410, 100), Color.White);
                            // The label stays at 10 pixels in, while the value is drawn at 100
                            // pixels in and 80 above, to the right of and below the label.
                            gameBatch.DrawString(FontPack.DebugFont, "Gravity Field Strenth: ", new Microsoft.Xna.Framework.Vector2(GameGravityFields[i].rect.X + 10, GameGravityFields[i].rect.Y - 100) - camera.pos, Color.White);
                            // Rectangular fields show their gravity value, and circular fields
                            // show Strength.
                            if (GameGravityFields[i].RectField)
                                gameBatch.DrawString(FontPack.DebugFont, GameGravityFields[i].gravity.ToString(), new Microsoft.Xna.Framework.Vector2(GameGravityFields[i].rect.X + 100, GameGravityFields[i].rect.Y - 80) - camera.pos, Color.White);
                            else
                                gameBatch.DrawString(FontPack.DebugFont, GameGravityFields[i].Strength.ToString(), new Microsoft.Xna.Framework.Vector2(GameGravityFields[i].rect.X + 100, GameGravityFields[i].rect.Y - 80) - camera.pos, Color.White);
                            // The on state is shown 55 pixels above the field, and the camera
                            // rotation flag 30 pixels above.
                            if (GameGravityFields[i].on)
                                gameBatch.DrawString(FontPack.DebugFont, "Gravity Field On", new Microsoft.Xna.Framework.Vector2(GameGravityFields[i].rect.X + 10, GameGravityFields[i].rect.Y - 55) - camera.pos, Color.White);
                            else
                                gameBatch.DrawString(FontPack.DebugFont, "Gravity Field Off", new Microsoft.Xna.Framework.Vector2(GameGravityFields[i].rect.X + 10, GameGravityFields[i].rect.Y - 55) - camera.pos, Color.White);
                            // RotateCam only changes which caption is drawn here.
                            if (GameGravityFields[i].RotateCam)
                                gameBatch.DrawString(FontPack.DebugFont, "Rotate Camara", new Microsoft.Xna.Framework.Vector2(GameGravityFields[i].rect.X + 10, GameGravityFields[i].rect.Y - 30) - camera.pos, Color.White);
                            else
                                gameBatch.DrawString(FontPack.DebugFont, "Don't Rotate Camara", new Microsoft.Xna.Framework.Vector2(GameGravityFields[i].rect.X + 10, GameGravityFields[i].rect.Y - 30) - camera.pos, Color.White);
                        }
                        else
                        {
                            // Unselected rectangular fields are drawn with a translucent color
                            // tint so the level stays visible through them.
                            if (GameGravityFields[i].RectField)
                            {
                                gameBatch.Draw(ButtonHandler.TaskBar, new Microsoft.Xna.Framework.Rectangle(GameGravityFields[i].rect.X - (int)camera.pos.X, GameGravityFields[i].rect.Y - (int)camera.pos.Y, GameGravityFields[i].rect.Width, GameGravityFields[i].rect.Height), new Color((byte)127, (byte)100, (byte)100, (byte)150));
                            }
                            else
                            {
                                // Unselected circular fields use the same centring as selected
                                // ones, only without the panel, and in plain white.
                                gameBatch.Draw(GravityFieldCirclueTexture, new Microsoft.Xna.Framework.Rectangle((int)(GameGravityFields[i].CirPos.X - camera.pos.X) - GameGravityFields[i].rect.Width / 2, (int)(GameGravityFields[i].CirPos.Y - camera.pos.Y) - GameGravityFields[i].rect.Width / 2, GameGravityFields[i].rect.Width, GameGravityFields[i].rect.Width), Color.White);
                            }
                        }
                    }
                }
                    // Regions are drawn only outside print screen mode: red when selected, blue
                    // otherwise. The panel text comes from Type.
                    for (var i = 0; i < RegionPointer; i++)
                    {
                        // Regions are integer rectangles in world space, drawn with the stretched
                        // TaskBar texture like rectangular fields.
                        if (GameRegions[i] != null)
                        {
                            if (GameRegions[i].Selected)
                            {
                                // A selected region is drawn red over its full area, and its panel
                                // goes 100 pixels above its top-left corner.
                                gameBatch.Draw(ButtonHandler.TaskBar, new Microsoft.Xna.Framework.Rectangle(GameRegions[i].Rect.X - (int)camera.pos.X, GameRegions[i].Rect.Y - (int)camera.pos.Y, GameRegions[i].Rect.Width, GameRegions[i].Rect.Height), Color.Red);
                                gameBatch.Draw(ButtonHandler.TaskBar, new Microsoft.Xna.Framework.Rectangle(GameRegions[i].Rect.X - (int)camera.pos.X, GameRegions[i].Rect.Y - 100 - (int)camera.pos.Y, 410, 100), Color.White);
                                // Type values 0 to 6 each have a caption. Any other value leaves
                                // the panel without text.
                                if (GameRegions[i].Type == 0)
                                    gameBatch.DrawString(FontPack.DebugFont, "Region Type: Check Point", new Microsoft.Xna.Framework.Vector2(GameRegions[i].Rect.X + 10, GameRegions[i].Rect.Y - 100) - camera.pos, Color.White);
                                else if (GameRegions[i].Type == 1)
                                    gameBatch.DrawString(FontPack.DebugFont, "Region Type: Text", new Microsoft.Xna.Framework.Vector2(GameRegions[i].Rect.X + 10, GameRegions[i].Rect.Y - 100) - camera.pos, Color.White);
                                else if (GameRegions[i].Type == 2)
                                    gameBatch.DrawString(FontPack.DebugFont, "Region Type: Script", new Microsoft.Xna.Framework.Vector2(GameRegions[i].Rect.X + 10, GameRegions[i].Rect.Y - 100) - camera.pos, Color.White);
                                else if (GameRegions[i].Type == 3)
                                    gameBatch.DrawString(FontPack.DebugFont, "Region Type: Trigger", new Microsoft.Xna.Framework.Vector2(GameRegions[i].Rect.X + 10, GameRegions[i].Rect.Y - 100) - camera.pos, Color.White);
                                else if (GameRegions[i].Type == 4)
                                    gameBatch.DrawString(FontPack.DebugFont, "Region Type: Die", new Microsoft.Xna.Framework.Vector2(GameRegions[i].Rect.X + 10, GameRegions[i].Rect.Y - 100) - camera.pos, Color.White);
                                else if (GameRegions[i].Type == 5)
                                    gameBatch.DrawString(FontPack.DebugFont, "Region Type: Compleate Game", new Microsoft.Xna.Framework.Vector2(GameRegions[i].Rect.X + 10, GameRegions[i].Rect.Y - 100) - camera.pos, Color.White);
                                else if (GameRegions[i].Type == 6)
                                    gameBatch.DrawString(FontPack.DebugFont, "Region Type: RespornLoc", new Microsoft.Xna.Framework.Vector2(GameRegions[i].Rect.X + 10, GameRegions[i].Rect.Y - 100) - camera.pos, Color.White);
                            }
                            else
                            {
                                // Unselected regions are drawn blue over their full area.
                                gameBatch.Draw(ButtonHandler.TaskBar, new Microsoft.Xna.Framework.Rectangle(GameRegions[i].Rect.X - (int)camera.pos.X, GameRegions[i].Rect.Y - (int)camera.pos.Y, GameRegions[i].Rect.Width, GameRegions[i].Rect.Height), Color.Blue);
                            }
                        }
                    }
            }
           
            // Player start markers are editor-only and are hidden in print screen mode like the
            // other markers.
            if (!PrintScreenMode)
            {
                // Each marker appears only when its Have flag is set; the position vectors are not
                // checked.
                if (HaveStartLocPlayer1)
                {
                    gameBatch.Draw(Player1StartLocTexture, Player1StartLoc - camera.pos, Color.White);
                }

                // The second player's marker uses its own texture and flag, independent of the
                // first.
                if (HaveStartLocPlayer2)
                {
                    gameBatch.Draw(Player2StartLocTexture, Player2StartLoc - camera.pos, Color.White);
                }
            }

            

            // This second backdrop pass draws only Layer above 1 backdrops, which puts them in
            // front of the world objects. The property panel of a selected backdrop is drawn here
            // for any layer, so it also lands above the platforms.
            for (var i = 0; i < BackdropPointer; i++)
            {
                // Parallax is recomputed here for every backdrop, not only those drawn in this
                // pass, because the panel below needs it.
                if (GameBackDrops[i] != null)
                {
                    parallax.X = GameBackDrops[i].Layer;
                    parallax.Y = GameBackDrops[i].Layer;
                    if (GameBackDrops[i].LockYAxis) parallax.X = 1;
                    if (GameBackDrops[i].LockXAxis) parallax.Y = 1;
                    // This test covers only the tinted draw that follows it, so the panel block
                    // after it still runs for a selected backdrop on any layer.
                    if(GameBackDrops[i].Layer >1)
                    if (GameBackDrops[i].Selected)
                        gameBatch.Draw(TexturePack.BackDropTextures[GameBackDrops[i].imgid], GameBackDrops[i].Pos - camera.pos * parallax, Color.Red);
                    else
                        gameBatch.Draw(TexturePack.BackDropTextures[GameBackDrops[i].imgid], GameBackDrops[i].Pos - camera.pos * parallax, Color.White);

                    if (GameBackDrops[i].Selected)
                    {
                        // The panel uses the same parallax position as the backdrop, so it moves
                        // with it. Example: Layer 0.5, Pos (1000, 300), camera (400, 200) gives a
                        // backdrop at (800, 200) and a panel corner at (800, 100).
                        gameBatch.Draw(ButtonHandler.TaskBar, new Microsoft.Xna.Framework.Rectangle((int)(GameBackDrops[i].Pos.X - camera.pos.X * parallax.X), (int)(GameBackDrops[i].Pos.Y - camera.pos.Y * parallax.Y) - 100, 410, 100), Color.White);
                        // The Layer value is printed 10 pixels in and 90 pixels above the
                        // backdrop's drawn corner.
                        gameBatch.DrawString(FontPack.DebugFont, "Layer: " + GameBackDrops[i].Layer, GameBackDrops[i].Pos - camera.pos * parallax + new Microsoft.Xna.Framework.Vector2(10, -90), Color.White);
                    }
                }
            }

            // Everything from here on is editor GUI and is skipped entirely in print screen mode.
            if (!PrintScreenMode)
            {
                // With a platform selected the toolbar shows tile and platform toggles; otherwise
                // it shows camera bound and day system controls.
                if (Level_Editor_Platform_Selected)
                {
                    // The point mode icon is drawn whenever a platform is selected, regardless of
                    // polygon mode.
                    guiBatch.Draw(TexturePack.Gui_Point_Mode, new Microsoft.Xna.Framework.Vector2(50, 115), Color.White);
                    // The tile palette draws each tile at 32 pixels from 64 pixel source cells.
                    // Example: Level_Editor_Number_Of_Tiles 5 gives a strip 160 pixels wide at x
                    // 100. The selection marker sits at 100 + 32 * Level_Editor_Tile_Selected.
                    if (!Level_Editor_PoligonMode && GameObjects[Level_Editor_Curren_Platform_Selected] != null)
                    {
                            // The palette reads Level_Editor_Number_Of_Tiles cells from the
                            // selected layer's strip and halves them to 32 pixels.
                            guiBatch.Draw(TexturePack.Tiles_Platforms[Level_Editor_Current_Tile_Layer_Selected], new Rectangle(100, 115, Level_Editor_Number_Of_Tiles * 32, 32), new Rectangle(0, 0, Level_Editor_Number_Of_Tiles * 64, 64), Color.White);
                            // The grid overlay uses the same destination and source rectangles, so
                            // its cells line up with the palette.
                            guiBatch.Draw(TexturePack.Level_Editor_Tile_Grid, new Rectangle(100, 115, Level_Editor_Number_Of_Tiles * 32, 32), new Rectangle(0, 0, Level_Editor_Number_Of_Tiles * 64, 64), Color.White);
                            // The marker moves 32 pixels per tile. Example: tile 3 puts it at x
                            // 196.
                            guiBatch.Draw(TexturePack.Level_Editor_Tile_Selected, new Microsoft.Xna.Framework.Vector2(100 + 32 * Level_Editor_Tile_Selected, 115), Color.White);
                            // Each toggle icon is drawn in full white when its flag is on, and in
                            // half-alpha grey when it is off.
                            if (GameObjects[Level_Editor_Curren_Platform_Selected].body.Enabled)
                                guiBatch.Draw(TexturePack.Level_Editor_Gui_Solid, new Microsoft.Xna.Framework.Vector2(50, 80), Color.White);
                            else
                                guiBatch.Draw(TexturePack.Level_Editor_Gui_Solid, new Microsoft.Xna.Framework.Vector2(50, 80), new Color((byte)200, (byte)200, (byte)200, (byte)128));
                            // The toggle icons sit 40 pixels apart, from x 50 to x 170. Each reads
                            // the selected platform's own flag.
                            if (GameObjects[Level_Editor_Curren_Platform_Selected].body.IsStatic)
                                guiBatch.Draw(TexturePack.Level_Editor_Gui_Platform, new Microsoft.Xna.Framework.Vector2(90, 80), Color.White);
                            else
                                guiBatch.Draw(TexturePack.Level_Editor_Gui_Platform, new Microsoft.Xna.Framework.Vector2(90, 80), new Color((byte)200, (byte)200, (byte)200, (byte)128));
                            // IsOneWay is read from the platform itself, not from its body.
                            if (GameObjects[Level_Editor_Curren_Platform_Selected].IsOneWay)
                                guiBatch.Draw(TexturePack.Level_Editor_Gui_OneWay, new Microsoft.Xna.Framework.Vector2(130, 80), Color.White);
                            else
                                guiBatch.Draw(TexturePack.Level_Editor_Gui_OneWay, new Microsoft.Xna.Framework.Vector2(130, 80), new Color((byte)200, (byte)200, (byte)200, (byte)128));
                            // Hurt is the last of the four toggles, at x 170.
                            if (GameObjects[Level_Editor_Curren_Platform_Selected].Hurt)
                                guiBatch.Draw(TexturePack.Level_Editor_Gui_Hurt, new Microsoft.Xna.Framework.Vector2(170, 80), Color.White);
                            else
                                guiBatch.Draw(TexturePack.Level_Editor_Gui_Hurt, new Microsoft.Xna.Framework.Vector2(170, 80), new Color((byte)200, (byte)200, (byte)200, (byte)128));


                            // Moving platforms show a mode icon at x 250 plus start and end
                            // picking icons at x 290 and x 330.
                            if (GameObjects[Level_Editor_Curren_Platform_Selected]._Is_Moving_Platform)
                            {
                                guiBatch.Draw(TexturePack.Texture_level_Editor_Is_One_Way, new Microsoft.Xna.Framework.Vector2(250, 80), Color.White);
                                // The start and end icons are dimmed to half alpha unless that
                                // endpoint is being picked.
                                if (Level_Editor_Is_Selecting_Moving_Start)
                                    guiBatch.Draw(TexturePack.Texture_level_Editor_Is_Start, new Microsoft.Xna.Framework.Vector2(290, 80), Color.White);
                                else
                                    guiBatch.Draw(TexturePack.Texture_level_Editor_Is_Start, new Microsoft.Xna.Framework.Vector2(290, 80), new Color((byte)255, (byte)255, (byte)255, (byte)128));

                                // Start and end are independent flags, so both icons can be lit at
                                // once.
                                if (Level_Editor_Is_Selecting_Moving_End)
                                    guiBatch.Draw(TexturePack.Texture_level_Editor_Is_End, new Microsoft.Xna.Framework.Vector2(330, 80), Color.White);
                                else
                                    guiBatch.Draw(TexturePack.Texture_level_Editor_Is_End, new Microsoft.Xna.Framework.Vector2(330, 80), new Color((byte)255, (byte)255, (byte)255, (byte)128));

                                // A zero vector means the moving endpoint is not set. An endpoint
                                // placed exactly at the world origin is therefore not marked.
                                if (GameObjects[Level_Editor_Curren_Platform_Selected]._Moving_Pos_One != Microsoft.Xna.Framework.Vector2.Zero)
                                {
                                    // Three dots 2 pixels apart make a short vertical mark. Green
                                    // marks _Moving_Pos_One and red marks _Moving_Pos_Two.
                                    guiBatch.Draw(dottexture, GameObjects[Level_Editor_Curren_Platform_Selected]._Moving_Pos_One - camera.pos, Color.Green);
                                    guiBatch.Draw(dottexture, GameObjects[Level_Editor_Curren_Platform_Selected]._Moving_Pos_One - camera.pos + new Microsoft.Xna.Framework.Vector2(0, 2), Color.Green);
                                    guiBatch.Draw(dottexture, GameObjects[Level_Editor_Curren_Platform_Selected]._Moving_Pos_One - camera.pos + new Microsoft.Xna.Framework.Vector2(0, 4), Color.Green);
                                }


                                // Same mark in red for the second endpoint, under the same
                                // zero-vector rule.
                                if (GameObjects[Level_Editor_Curren_Platform_Selected]._Moving_Pos_Two != Microsoft.Xna.Framework.Vector2.Zero)
                                {
                                    // Drawn through guiBatch after subtracting the camera, so the
                                    // mark follows the world position like the objects.
                                    guiBatch.Draw(dottexture, GameObjects[Level_Editor_Curren_Platform_Selected]._Moving_Pos_Two - camera.pos, Color.Red);
                                    guiBatch.Draw(dottexture, GameObjects[Level_Editor_Curren_Platform_Selected]._Moving_Pos_Two - camera.pos + new Microsoft.Xna.Framework.Vector2(0, 2), Color.Red);
                                    guiBatch.Draw(dottexture, GameObjects[Level_Editor_Curren_Platform_Selected]._Moving_Pos_Two - camera.pos + new Microsoft.Xna.Framework.Vector2(0, 4), Color.Red);
                                }
                            }
                            else
                            {
                                // A platform that isn't moving shows only the greyed mode icon,
                                // without start or end icons.
                                guiBatch.Draw(TexturePack.Texture_level_Editor_Is_One_Way, new Microsoft.Xna.Framework.Vector2(250, 80), new Color((byte)200, (byte)200, (byte)200, (byte)128));
                            }
                    }
                    else
                    {
                        // In polygon mode, or when the selected slot is null, a black marker is
                        // drawn over the point mode icon at (50, 115) in place of the palette.
                        guiBatch.Draw(TexturePack.Level_Editor_Tile_Selected, new Microsoft.Xna.Framework.Vector2(50, 115), Color.Black);
                    }

                    // Polygon points being edited are rotated and placed the same way as the
                    // collision vertices, using the platform center as the origin.
                    if (Level_Editor_PoligonMode)
                    {
                        // Level_editor_Points_Poiner is the count of points in use. The loop reads
                        // the selected platform each time, so that slot must be filled while
                        // polygon mode is on.
                        for (byte p = 0; p < Level_editor_Points_Poiner; p++)
                        {
                            // These dots are red, unlike the white collision dots, so the edited
                            // shape stands apart.
                            guiBatch.Draw(dottexture, Microsoft.Xna.Framework.Vector2.Transform(Level_Editor_Points[p], Matrix.CreateRotationZ(GameObjects[Level_Editor_Curren_Platform_Selected].body.Rotation)) + GameObjects[Level_Editor_Curren_Platform_Selected].body.Position - camera.pos, null, Color.Red, 0, GameObjects[Level_Editor_Curren_Platform_Selected].center, 1, SpriteEffects.None, 0);
                        }
                    }

                }
                else
                {
                    // Polygon mode is cleared whenever no platform is selected, so it cannot carry
                    // over to the next selection.
                    Level_Editor_PoligonMode = false;
                    // Level_Editor_Setting_Camera_Bounds values 1 to 4 match the left, right, up
                    // and down bound icons. The one being set is tinted green.
                    if (Level_Editor_Setting_Camera_Bounds == 1)
                        guiBatch.Draw(TexturePack.Camera_lb, new Microsoft.Xna.Framework.Vector2(50, 100), Color.Green);
                    else
                        guiBatch.Draw(TexturePack.Camera_lb, new Microsoft.Xna.Framework.Vector2(50, 100), Color.White);
                    // A value of 0, or one above 4, leaves all four bound icons white.
                    if (Level_Editor_Setting_Camera_Bounds == 2)
                        guiBatch.Draw(TexturePack.Camera_rb, new Microsoft.Xna.Framework.Vector2(90, 100), Color.Green);
                    else
                        guiBatch.Draw(TexturePack.Camera_rb, new Microsoft.Xna.Framework.Vector2(90, 100), Color.White);
                    // Each bound icon sits 40 pixels right of the previous one, in the row at y
                    // 100.
                    if (Level_Editor_Setting_Camera_Bounds == 3)
                        guiBatch.Draw(TexturePack.Camera_ub, new Microsoft.Xna.Framework.Vector2(130, 100), Color.Green);
                    else
                        guiBatch.Draw(TexturePack.Camera_ub, new Microsoft.Xna.Framework.Vector2(130, 100), Color.White);
                    // The bottom bound icon is at x 170; the day system icon follows at x 210.
                    if (Level_Editor_Setting_Camera_Bounds == 4)
                        guiBatch.Draw(TexturePack.Camera_bb, new Microsoft.Xna.Framework.Vector2(170, 100), Color.Green);
                    else
                        guiBatch.Draw(TexturePack.Camera_bb, new Microsoft.Xna.Framework.Vector2(170, 100), Color.White);
                    // Day_System 0 shows the full icon greyed, 1 shows it lit, 2 shows day, and
                    // any other value shows night.
                    if (Day_System == 0)
                        guiBatch.Draw(TexturePack.Day_System_Full, new Microsoft.Xna.Framework.Vector2(210, 100), new Color((byte)200, (byte)200, (byte)200, (byte)128));
                    else if (Day_System == 1)
                        guiBatch.Draw(TexturePack.Day_System_Full, new Microsoft.Xna.Framework.Vector2(210, 100), Color.White);
                    else if (Day_System == 2)
                        guiBatch.Draw(TexturePack.Day_System_Day, new Microsoft.Xna.Framework.Vector2(210, 100), Color.White);
                    else
                        guiBatch.Draw(TexturePack.Day_System_Night, new Microsoft.Xna.Framework.Vector2(210, 100), Color.White);

                }

                // Camera bound lines are converted from world to screen space by subtracting the
                // camera position.
                guiBatch.Draw(TexturePack.Camera_Bonds_Ver, new Microsoft.Xna.Framework.Vector2(camera.CamaraBoundryLeft - camera.pos.X, 0), Color.White);
                // Vertical bound lines start at the top of the screen, y 0, and move only along x
                // with the camera.
                guiBatch.Draw(TexturePack.Camera_Bonds_Ver, new Microsoft.Xna.Framework.Vector2(camera.CamaraBoundryRight - camera.pos.X, 0), Color.White);


                // Horizontal bound lines start at the left edge, x 0, and move only along y with
                // the camera.
                guiBatch.Draw(TexturePack.Camera_Bonds_Hor, new Microsoft.Xna.Framework.Vector2(0, camera.CamaraBoundryUp - camera.pos.Y), Color.White);

                // All four bound lines are drawn on every GUI frame, whether or not a platform is
                // selected.
                guiBatch.Draw(TexturePack.Camera_Bonds_Hor, new Microsoft.Xna.Framework.Vector2(0, camera.CamaraBoundryDown - camera.pos.Y), Color.White);

                // Editor buttons are hidden while the in-game menu or the load list is open.
                if (!InGameMenu && !LoadFromFile)
                {
                    // The button bar draws into gameBatch and also receives the frame time.
                    ButtonHandler.Draw(ref gameBatch,ref time);
                }

                // dragarea is a world-space rectangle; an empty rectangle means no drag is in
                // progress. It is drawn as a faint white box with alpha 50.
                if (dragarea != Rectangle.Empty)
                {
                    gameBatch.Draw(ButtonHandler.TaskBar, new Microsoft.Xna.Framework.Rectangle((int)(dragarea.X - camera.pos.X), (int)(dragarea.Y - camera.pos.Y), dragarea.Width, dragarea.Height), new Color((byte)255, (byte)255, (byte)255, (byte)50));
                }
                // The load list overlays a panel at (200, 150), 880 by 500, with the file names,
                // the Load and Delete prompts and a title.
                if (LoadFromFile)
                {
                    guiBatch.Draw(ButtonHandler.TaskBar, new Microsoft.Xna.Framework.Rectangle(200, 150, 880, 500), Color.White);

                    // Clamps the selection to the last file. With an empty list it becomes -1, and
                    // no row is drawn.
                    if (filenumberselected >= filenames.Length)
                        filenumberselected = filenames.Length - 1;
                    // Rows start at filenameoffset and are 30 pixels apart. The selected row is
                    // white over a 1 pixel black shadow, and the other rows are black.
                    for (int i = filenameoffset; i < filenames.Length; i++)
                    {
                        // Only the selected row is drawn white on top; other rows use black for
                        // both draws, so they show no shadow.
                        if (i == filenumberselected)
                        {
                            guiBatch.DrawString(FontPack.DebugFontLarge, filenames[i], new Microsoft.Xna.Framework.Vector2(301, 201 + (i - filenameoffset) * 30), Color.Black);
                            guiBatch.DrawString(FontPack.DebugFontLarge, filenames[i], new Microsoft.Xna.Framework.Vector2(300, 200 + (i - filenameoffset) * 30), Color.White);
                        }
                        else
                        {
                            guiBatch.DrawString(FontPack.DebugFontLarge, filenames[i], new Microsoft.Xna.Framework.Vector2(301, 201 + (i - filenameoffset) * 30), Color.Black);
                            guiBatch.DrawString(FontPack.DebugFontLarge, filenames[i], new Microsoft.Xna.Framework.Vector2(300, 200 + (i - filenameoffset) * 30), Color.Black);
                        }
                        // Scrolling keeps the selection between offset + 2 and offset + 8. The
                        // offset moves by one per drawn row, so a far jump catches up over several
                        // rows or frames.
                        if (filenumberselected < filenameoffset + 2 && filenameoffset > 0)
                            filenameoffset--;
                        // Example: with the offset at 3 and file 12 selected, 12 is above 11, so
                        // the offset becomes 4 after this row. The list keeps moving down one step
                        // per row until the selection is back in range.
                        if (filenumberselected > filenameoffset + 8)
                            filenameoffset++;

                        // Stops once a row more than 10 past the offset has been drawn, so at most
                        // 12 rows appear.
                        if (i > filenameoffset + 10)
                            break;
                    }

                    // Each caption is drawn twice, black 2 pixels down and right first and then
                    // white on top, for a shadow. The A button icon sits beside Load.
                    guiBatch.DrawString(FontPack.DebugFontExtraLarge, "Load", new Microsoft.Xna.Framework.Vector2(302, 582), Color.Black);
                    guiBatch.DrawString(FontPack.DebugFontExtraLarge, "Load", new Microsoft.Xna.Framework.Vector2(300, 580), Color.White);
                    guiBatch.Draw(buttonA, new Microsoft.Xna.Framework.Vector2(420, 580), Color.White);

                    // The Y button icon sits beside Delete at x 850, in the same row at y 580 as
                    // Load.
                    guiBatch.DrawString(FontPack.DebugFontExtraLarge, "Delete", new Microsoft.Xna.Framework.Vector2(702, 582), Color.Black);
                    guiBatch.DrawString(FontPack.DebugFontExtraLarge, "Delete", new Microsoft.Xna.Framework.Vector2(700, 580), Color.White);
                    guiBatch.Draw(buttonY, new Microsoft.Xna.Framework.Vector2(850, 580), Color.White);
                    // The title is centred near the top edge of the load panel, at y 150.
                    guiBatch.DrawString(FontPack.DebugFontExtraLarge, "Load Level", new Microsoft.Xna.Framework.Vector2(522, 152), Color.Black);
                    guiBatch.DrawString(FontPack.DebugFontExtraLarge, "Load Level", new Microsoft.Xna.Framework.Vector2(520, 150), Color.White);
                }

                // With a platform selected, a 280 by 600 presets panel is drawn on the right, at x
                // 1000.
                if (Level_Editor_Platform_Selected)
                {
                    guiBatch.Draw(ButtonHandler.TaskBar, new Microsoft.Xna.Framework.Rectangle(1000, 150, 280, 600), Color.White);

                    guiBatch.DrawString(FontPack.DebugFontLarge, "Presets", new Microsoft.Xna.Framework.Vector2(1100, 140), Color.White);
                    // The save preset icon sits in the toolbar row at y 80, to the right of the
                    // four toggles.
                    guiBatch.Draw(TexturePack.Texture_Level_Editor_Save_Presets, new Microsoft.Xna.Framework.Vector2(210, 80), Color.White);
                    // Preset slots are read at i + Level_Editor_Presets_Offset, and empty slots
                    // are skipped.
                    for (int i = 0; i < Platform_Presents_Pointer; i++)
                    {
                        // The read at i plus Level_Editor_Presets_Offset requires the array to
                        // hold at least Platform_Presents_Pointer + Level_Editor_Presets_Offset
                        // slots.
                        if (Platform_Presents[i + Level_Editor_Presets_Offset] != null)
                        {
                            // Presets are listed 120 pixels apart, with a delete icon at the left.
                            // Example: i 2 puts the row at y 440.
                            guiBatch.Draw(TexturePack.Texture_Level_Editor_Delete_Presets, new Microsoft.Xna.Framework.Vector2(1010, 200 + i * 120), Color.White);
                            // Preset tiles are stored flat. The x-outer, y-inner walk means
                            // entries run column by column.
                            int offset = 0;
                            // The walk order has to match the order used when tiles are stored
                            // flat, or tiles land in the wrong cells.
                            for (byte x = 0; x < Platform_Presents[i + Level_Editor_Presets_Offset]._Tiles_X; x++)
                            {
                                for (byte y = 0; y < Platform_Presents[i + Level_Editor_Presets_Offset]._Tiles_Y; y++)
                                {
                                    // The 0.3 scale makes each 64 pixel tile 19.2 pixels wide,
                                    // which matches the 19.2 step.
                                    guiBatch.Draw(TexturePack.Tiles_Platforms[Platform_Presents[i + Level_Editor_Presets_Offset].Tiles_Layer[offset]], new Microsoft.Xna.Framework.Vector2(1100, 200 + i * 120) + new Microsoft.Xna.Framework.Vector2(19.2f * x, 19.2f * y), new Rectangle(Platform_Presents[i + Level_Editor_Presets_Offset].Tiles[offset] * 64, 0, 64, 64), Color.White, 0, Microsoft.Xna.Framework.Vector2.Zero, .3f, SpriteEffects.None, 0);
                                    // offset steps once per cell, so a 3 by 2 preset reads entries
                                    // 0 to 5.
                                    offset++;

                                }
                            }


                        }
                    }
                    // The up arrow sits above the list at y 178.
                    guiBatch.Draw(TexturePack.Texture_Level_Editor_Arrow, new Microsoft.Xna.Framework.Vector2(1140, 178), Color.White);
                    // The down arrow is the same texture flipped vertically, at y 680 near the
                    // panel's bottom edge.
                    guiBatch.Draw(TexturePack.Texture_Level_Editor_Arrow, new Microsoft.Xna.Framework.Vector2(1140, 680), null, Color.White, 0, Microsoft.Xna.Framework.Vector2.Zero, 1, SpriteEffects.FlipVertically, 0);
                }

                // The delete prompt is a near-opaque black box with Yes on the A button and No on
                // the B button.
                if (deleteobj)
                {
                    // Drawn through gameBatch at fixed screen coordinates, without a camera
                    // offset, centred as a dialog.
                    gameBatch.Draw(ButtonHandler.TaskBar, new Microsoft.Xna.Framework.Rectangle(365, 300, 550, 200), new Color((byte)0, (byte)0, (byte)0, (byte)250));
                    gameBatch.DrawString(FontPack.DebugFontLarge, "Do You Wish To Delete?", new Microsoft.Xna.Framework.Vector2(455, 340), Color.White);
                    gameBatch.DrawString(FontPack.DebugFontLarge, "Yes!", new Microsoft.Xna.Framework.Vector2(465, 400), Color.Green);
                    gameBatch.Draw(buttonA, new Microsoft.Xna.Framework.Vector2(545, 395), Color.White);
                    gameBatch.DrawString(FontPack.DebugFontLarge, "No!", new Microsoft.Xna.Framework.Vector2(665, 400), Color.Red);
                    gameBatch.Draw(buttonB, new Microsoft.Xna.Framework.Vector2(745, 395), Color.White);
                }

                // The world position of the mouse and its screen position are printed side by side
                // along y 650 for placing objects.
                guiBatch.DrawString(FontPack.DebugFont, "World Mouse {X: " + gameMouse.RealGamePos.X + ", Y: " + gameMouse.RealGamePos.Y + "}", new Microsoft.Xna.Framework.Vector2(100, 650), Color.White);
                // The screen position is gameMouse.pos, unlike RealGamePos on the line before.
                guiBatch.DrawString(FontPack.DebugFont, "Mouse {X: " + gameMouse.pos.X + ", Y: " + gameMouse.pos.Y + "}", new Microsoft.Xna.Framework.Vector2(800, 650), Color.White);
                // The menu or the mouse cursor is drawn last, so it sits above everything. The
                // cursor is not drawn while the menu is open.
                if (InGameMenu)
                {
                    // The menu draw is left to LevelEditorMenuDraw, which takes no arguments.
                    LevelEditorMenuDraw();
                }
                if (!InGameMenu)
                {
                    // The cursor is drawn through guiBatch by reference, only while the menu is
                    // closed.
                    gameMouse.Draw(ref guiBatch);
                }
            }
        }
    }
}
