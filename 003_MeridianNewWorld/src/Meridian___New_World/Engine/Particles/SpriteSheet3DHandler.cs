/*
 * Plays animated sprite-sheet effects such as explosions, shields, sparks and blood as textured
 * quads placed in the 3D scene. LoadContent creates a fixed pool of 32 effect slots and loads the
 * sheet textures, so it must run before AddEffect, Render or ClearFX touch those arrays. AddEffect
 * claims the first inactive slot and fills in that effect type's sheet index, frame count, size,
 * timing, depth and blend settings and world matrix. Render draws every active slot through the
 * main SpriteBatch with a shared SunBurn basic effect, using the slot's world matrix and the game
 * camera. It also advances each slot's animation and frees the slot once its last frame has
 * passed.
 */
#region Using Statements

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Effects;
#endregion

namespace Meridian___New_World.Engine.Particles
    {
    /// <summary>
    /// Game component whose drawing happens in the public Render method; Draw is not overridden,
    /// and Render ends by calling base.Draw itself.
    /// </summary>
    public class SpriteSheet3DHandler : Microsoft.Xna.Framework.DrawableGameComponent
        {

        /// <summary>
        /// One shared effect for all slots; Render overwrites its World, View and Projection before
        /// each slot's SpriteBatch pass, so values never carry between effects.
        /// </summary>
        public SunBurnBasicEffect basicEffect;

        /// <summary>
        /// Sheet textures indexed by a slot's EffectType; only the indices assigned in LoadContent
        /// hold a texture, so every EffectType set in AddEffect must be one of those.
        /// </summary>
        Texture2D[] Sheets;
        /// <summary>
        /// Fixed pool of effect slots; IsActive marks a slot in use, and inactive slots are reused
        /// rather than reallocated.
        /// </summary>
        SheetEffect[] SheetEffects;
        /// <summary>
        /// Tilt angles in radians, filled in LoadContent: -45° for the default angled view and -90°
        /// for effects laid in the XZ plane.
        /// </summary>
        float MinusFortyFive, MinusNinety;

        /// <summary>
        /// Supplies the camera matrices, the SpriteBatch, the pause flag and the victory/defeat
        /// checks used by Render.
        /// </summary>
        Main aMain;

        /// <summary>
        /// Only keeps the Main reference; nothing is allocated or loaded until LoadContent.
        /// </summary>
        public SpriteSheet3DHandler(Game game, Main main)
            : base(game)
            {
            aMain = main; }

        public override void Initialize() { base.Initialize(); }

        /// <summary>
        /// Starts an effect of the given type at a world position by configuring a free slot; when
        /// all 32 slots are active the request is dropped with no error.
        /// </summary>
        public void AddEffect(SheetEffectType anEffectType, Vector3 AtPos)
            {
            int index = -1;
            // Takes the lowest-numbered inactive slot.
            for (int i = 0; i < SheetEffects.Length; i++) { if (!SheetEffects[i].IsActive) { index = i; break; } }

            if (index == -1) { return; }

            // Defaults shared by all types, which the branches below override as needed: 256-pixel
            // frame cells, frame 0, depth test without depth writes, alpha blending.
            SheetEffects[index].FXSourceSize = 256;
            SheetEffects[index].CurrentFrame = 0;
            SheetEffects[index].EffectPos = AtPos;
            SheetEffects[index].Depth = DepthStencilState.DepthRead;
            SheetEffects[index].blend = BlendState.AlphaBlend;
            // The negative Y scale mirrors SpriteBatch's downward-growing Y axis. The X rotation
            // then tilts the quad by -45°, and the translation moves it to the requested position.
            SheetEffects[index].World = Matrix.CreateScale(1.0f, -1.0f, 1.0f) * Matrix.CreateRotationX(MinusFortyFive) * Matrix.CreateTranslation(AtPos);

            if (anEffectType == SheetEffectType.UnitExplosion)
                {
                // The cast truncates, so a result from 0 up to 5.4 becomes 0–5, and each pair of
                // values picks one of three unit-explosion sheets. Values from 5.0 to 5.4 are the
                // only ones that give 5, so that pair covers a narrower span than the others.
                int rand = (int)Utility.RandomBetween(0.0f, 5.4f);
                if (rand == 0 || rand == 1) { SheetEffects[index].EffectType = 0; }
                if (rand == 2 || rand == 3) { SheetEffects[index].EffectType = 4; }
                if (rand == 4 || rand == 5) { SheetEffects[index].EffectType = 5; }
                // 64 frames fill a full 8×8 grid of cells on the sheet.
                SheetEffects[index].MaxFrames = 64;
                SheetEffects[index].Size = 320;
                SheetEffects[index].DelayTarget = 2.0f;
                }
            if (anEffectType == SheetEffectType.BuildingExplosion_0)
                {
                SheetEffects[index].MaxFrames = 48;
                SheetEffects[index].EffectType = 1;
                SheetEffects[index].Size = 400;
                SheetEffects[index].DelayTarget = 3.0f;
                }
            if (anEffectType == SheetEffectType.BuildingExplosion_1)
                {
                SheetEffects[index].MaxFrames = 64;
                SheetEffects[index].EffectType = 2;
                SheetEffects[index].Size = 512;
                SheetEffects[index].DelayTarget = 3.0f;
                // This sheet uses 128-pixel cells, so the same 8-column layout spans a smaller
                // texture region per frame.
                SheetEffects[index].FXSourceSize = 128;
                }
            if (anEffectType == SheetEffectType.BuildingExplosion_Sm_0)
                {
                SheetEffects[index].MaxFrames = 48;
                SheetEffects[index].EffectType = 1;
                SheetEffects[index].Size = 240;
                SheetEffects[index].DelayTarget = 3.0f;
                }
            if (anEffectType == SheetEffectType.BuildingExplosion_Sm_1)
                {
                SheetEffects[index].MaxFrames = 64;
                SheetEffects[index].EffectType = 2;
                SheetEffects[index].Size = 310;
                SheetEffects[index].DelayTarget = 3.0f;
                SheetEffects[index].FXSourceSize = 128;
                }
            if (anEffectType == SheetEffectType.Overload)
                {
                SheetEffects[index].MaxFrames = 32;
                SheetEffects[index].EffectType = 3;
                SheetEffects[index].Size = 200;
                SheetEffects[index].DelayTarget = 2.0f;
                // With no depth test, the effect draws over any scene geometry in front of it.
                SheetEffects[index].Depth = DepthStencilState.None;
                }
            if (anEffectType == SheetEffectType.StorageExplosion)
                {
                SheetEffects[index].MaxFrames = 64;
                SheetEffects[index].EffectType = 8;
                SheetEffects[index].Size = 360;
                SheetEffects[index].DelayTarget = 2.0f;
                }
            if (anEffectType == SheetEffectType.PowerPlantExplosion)
                {
                SheetEffects[index].MaxFrames = 64;
                SheetEffects[index].EffectType = 9;
                SheetEffects[index].Size = 360;
                SheetEffects[index].FXSourceSize = 128;
                SheetEffects[index].DelayTarget = 2.0f;
                }
            if (anEffectType == SheetEffectType.EnergyShield)
                {
                SheetEffects[index].MaxFrames = 32;
                SheetEffects[index].EffectType = 10;
                SheetEffects[index].Size = 100;
                SheetEffects[index].DelayTarget = 2.0f;
                SheetEffects[index].FXSourceSize = 64;
                // Rotating -90° about X instead of -45° turns the sprite's XY plane into the XZ
                // plane.
                SheetEffects[index].World = Matrix.CreateScale(1.0f, -1.0f, 1.0f) * Matrix.CreateRotationX(MinusNinety) * Matrix.CreateTranslation(AtPos);
                }
            if (anEffectType == SheetEffectType.EnergyShield_2)
                {
                SheetEffects[index].MaxFrames = 32;
                // Same sheet and timing as EnergyShield, but keeps the default -45° matrix built
                // above.
                SheetEffects[index].EffectType = 10;
                SheetEffects[index].Size = 100;
                SheetEffects[index].DelayTarget = 2.0f;
                SheetEffects[index].FXSourceSize = 64;
                }
            if (anEffectType == SheetEffectType.Reveal)
                {
                SheetEffects[index].MaxFrames = 64;
                SheetEffects[index].EffectType = 11;
                SheetEffects[index].Size = 360;
                SheetEffects[index].DelayTarget = 2.0f;
                SheetEffects[index].FXSourceSize = 128;
                SheetEffects[index].Depth = DepthStencilState.None;
                }

            if (anEffectType == SheetEffectType.ElectricShock)
                {
                SheetEffects[index].MaxFrames = 48;
                SheetEffects[index].EffectType = 12;
                SheetEffects[index].Size = 200;
                SheetEffects[index].DelayTarget = 2.0f;
                SheetEffects[index].Depth = DepthStencilState.None;
                }
            if (anEffectType == SheetEffectType.Explosion)
                {
                SheetEffects[index].MaxFrames = 64;
                SheetEffects[index].EffectType = 13;
                SheetEffects[index].Size = 420;
                SheetEffects[index].DelayTarget = 2.0f;
                SheetEffects[index].FXSourceSize = 128;
                SheetEffects[index].Depth = DepthStencilState.None;
                }

            if (anEffectType == SheetEffectType.Shield)
                {
                SheetEffects[index].MaxFrames = 32;
                SheetEffects[index].EffectType = 14;
                SheetEffects[index].Size = 180;
                SheetEffects[index].DelayTarget = 2.0f;
                SheetEffects[index].FXSourceSize = 64;
                // Shield shares sheet 14 with ExtraPower, which differs only in its larger 240
                // size.
                SheetEffects[index].World = Matrix.CreateScale(1.0f, -1.0f, 1.0f) * Matrix.CreateRotationX(MinusNinety) * Matrix.CreateTranslation(AtPos);
                }
            if (anEffectType == SheetEffectType.Shield_2)
                {
                SheetEffects[index].MaxFrames = 32;
                SheetEffects[index].EffectType = 14;
                SheetEffects[index].Size = 180;
                SheetEffects[index].DelayTarget = 2.0f;
                SheetEffects[index].FXSourceSize = 64;
                }

            if (anEffectType == SheetEffectType.Blood)
                {
                SheetEffects[index].MaxFrames = 32;
                SheetEffects[index].EffectType = 15;
                SheetEffects[index].Size = 110;
                SheetEffects[index].DelayTarget = 2.0f;
                SheetEffects[index].FXSourceSize = 64;
                SheetEffects[index].World = Matrix.CreateScale(1.0f, -1.0f, 1.0f) * Matrix.CreateRotationX(MinusNinety) * Matrix.CreateTranslation(AtPos);
                }

            if (anEffectType == SheetEffectType.Conflagration)
                {
                SheetEffects[index].MaxFrames = 64;
                SheetEffects[index].EffectType = 16;
                SheetEffects[index].Size = 420;
                SheetEffects[index].DelayTarget = 2.0f;
                SheetEffects[index].FXSourceSize = 128;
                SheetEffects[index].Depth = DepthStencilState.None;
                }

            if (anEffectType == SheetEffectType.ExtraPower)
                {
                SheetEffects[index].MaxFrames = 32;
                SheetEffects[index].EffectType = 14;
                SheetEffects[index].Size = 240;
                SheetEffects[index].DelayTarget = 2.0f;
                SheetEffects[index].FXSourceSize = 64;
                SheetEffects[index].World = Matrix.CreateScale(1.0f, -1.0f, 1.0f) * Matrix.CreateRotationX(MinusNinety) * Matrix.CreateTranslation(AtPos);
                }

            if (anEffectType == SheetEffectType.Sacrifice)
                {
                SheetEffects[index].MaxFrames = 32;
                SheetEffects[index].EffectType = 17;
                SheetEffects[index].Size = 300;
                SheetEffects[index].DelayTarget = 2.0f;
                SheetEffects[index].FXSourceSize = 128;
                SheetEffects[index].Depth = DepthStencilState.None;
                }

            if (anEffectType == SheetEffectType.CreateShardium)
                {
                SheetEffects[index].MaxFrames = 64;
                SheetEffects[index].EffectType = 18;
                SheetEffects[index].Size = 256;
                SheetEffects[index].DelayTarget = 2.0f;
                SheetEffects[index].FXSourceSize = 128;
                SheetEffects[index].Depth = DepthStencilState.None;
                }
            if (anEffectType == SheetEffectType.IonShield)
                {
                SheetEffects[index].MaxFrames = 32;
                SheetEffects[index].EffectType = 19;
                SheetEffects[index].Size = 120;
                SheetEffects[index].DelayTarget = 2.0f;
                SheetEffects[index].FXSourceSize = 64;
                SheetEffects[index].World = Matrix.CreateScale(1.0f, -1.0f, 1.0f) * Matrix.CreateRotationX(MinusNinety) * Matrix.CreateTranslation(AtPos);
                }
            if (anEffectType == SheetEffectType.IonShield_2)
                {
                SheetEffects[index].MaxFrames = 32;
                SheetEffects[index].EffectType = 19;
                SheetEffects[index].Size = 120;
                SheetEffects[index].DelayTarget = 2.0f;
                SheetEffects[index].FXSourceSize = 64;
                }

            if (anEffectType == SheetEffectType.Sparks)
                {
                SheetEffects[index].MaxFrames = 28;
                float rand = Utility.RandomBetween(0, 100);
                // Starts on sheet 20 and switches to sheet 21 when the roll exceeds 50, giving two
                // interchangeable spark animations.
                SheetEffects[index].EffectType = 20; if (rand > 50) { SheetEffects[index].EffectType = 21; }
                SheetEffects[index].Size = 200;
                SheetEffects[index].DelayTarget = 2.0f;
                SheetEffects[index].FXSourceSize = 128;
                // Additive blending brightens what lies behind the sparks instead of covering it.
                SheetEffects[index].blend = BlendState.Additive;
                }

            if (anEffectType == SheetEffectType.BombExplosion)
                {
                SheetEffects[index].MaxFrames = 32;
                SheetEffects[index].EffectType = 22;
                SheetEffects[index].Size = 250;
                SheetEffects[index].FXSourceSize = 128;
                SheetEffects[index].DelayTarget = 2.0f;
                }

            if (anEffectType == SheetEffectType.AirExplosion)
                {
                SheetEffects[index].MaxFrames = 64;
                SheetEffects[index].EffectType = 23;
                SheetEffects[index].Size = 320;
                SheetEffects[index].DelayTarget = 2.0f;
                }

            if (anEffectType == SheetEffectType.Air_ExploStart)
                {
                SheetEffects[index].MaxFrames = 16;
                SheetEffects[index].EffectType = 24;
                SheetEffects[index].Size = 190;
                SheetEffects[index].FXSourceSize = 64;
                SheetEffects[index].DelayTarget = 2.0f;
                }

            if (anEffectType == SheetEffectType.Plasma_Dmg)
                {
                SheetEffects[index].MaxFrames = 32;
                SheetEffects[index].EffectType = 25;
                SheetEffects[index].Size = 100;
                SheetEffects[index].DelayTarget = 2.0f;
                SheetEffects[index].FXSourceSize = 64;
                // Raises the effect one unit on Y before the matrix is built. EffectPos was stored
                // earlier and still holds the unraised position.
                AtPos.Y = AtPos.Y + 1.0f;
                SheetEffects[index].World = Matrix.CreateScale(1.0f, -1.0f, 1.0f) * Matrix.CreateRotationX(MinusNinety) * Matrix.CreateTranslation(AtPos);
                }

            // Picks the frame where the animation may hold while particles are paused. For 64
            // frames the bounds are 15 and 54, and truncation gives a whole frame in that range.
            SheetEffects[index].RandomStopNum = (int)Utility.RandomBetween(15.0f, (SheetEffects[index].MaxFrames - 10));
            // Set last so the slot is fully configured before Render can draw it.
            SheetEffects[index].IsActive = true;
            }

        protected override void LoadContent()
            {
            // XNA matrix rotations take radians, so the angles are converted once here rather than
            // in every AddEffect call.
            MinusFortyFive = MathHelper.ToRadians(-45.0f);
            MinusNinety = MathHelper.ToRadians(-90.0f);

            SheetEffects = new SheetEffect[32];
            // Every slot starts inactive, so AddEffect's first scan finds slot 0.
            for (int i = 0; i < SheetEffects.Length; i++) { SheetEffects[i] = new SheetEffect(); SheetEffects[i].IsActive = false; }

            // TextureEnabled makes the effect sample the sheet; VertexColorEnabled lets the
            // Color.White tint passed by SpriteBatch reach the pixels.
            basicEffect = new SunBurnBasicEffect(GraphicsDevice);
            basicEffect.TextureEnabled = true;
            basicEffect.VertexColorEnabled = true;

            // Indices match the EffectType values AddEffect assigns; indices not loaded below stay
            // null.
            Sheets = new Texture2D[32];
            Sheets[0] = Game.Content.Load<Texture2D>("Particles\\Explosion\\UnitExplo_0");
            Sheets[1] = Game.Content.Load<Texture2D>("Particles\\Building_Explosion\\BuildingExplo_0");
            Sheets[2] = Game.Content.Load<Texture2D>("Particles\\Building_Explosion\\BuildingExplo_1");
            Sheets[3] = Game.Content.Load<Texture2D>("Particles\\Shock\\Overload");
            Sheets[4] = Game.Content.Load<Texture2D>("Particles\\Explosion\\UnitExplo_1");
            Sheets[5] = Game.Content.Load<Texture2D>("Particles\\Explosion\\UnitExplo_2");

            Sheets[8] = Game.Content.Load<Texture2D>("Particles\\Storage_Explosion\\StorageExplo");
            Sheets[9] = Game.Content.Load<Texture2D>("Particles\\PowerPlant_Explosion\\PowerPlantExplo");

            Sheets[10] = Game.Content.Load<Texture2D>("Particles\\Energy_Shield\\Shield");
            Sheets[11] = Game.Content.Load<Texture2D>("Particles\\Reveal\\Reveal");

            Sheets[12] = Game.Content.Load<Texture2D>("Particles\\Shock\\ElectricShock");
            Sheets[13] = Game.Content.Load<Texture2D>("Particles\\Shock\\Explo");

            Sheets[14] = Game.Content.Load<Texture2D>("Particles\\Shield\\Shield");

            Sheets[15] = Game.Content.Load<Texture2D>("Particles\\Blood\\GroundBlood");

            Sheets[16] = Game.Content.Load<Texture2D>("Particles\\Shock\\Conflagration");

            Sheets[17] = Game.Content.Load<Texture2D>("Particles\\Shock\\Sacrifice");

            Sheets[18] = Game.Content.Load<Texture2D>("Particles\\CreateShardium\\CreateShardium");

            Sheets[19] = Game.Content.Load<Texture2D>("Particles\\Shield\\IonShield");

            Sheets[20] = Game.Content.Load<Texture2D>("Particles\\Sparks\\Sparks_0");
            Sheets[21] = Game.Content.Load<Texture2D>("Particles\\Sparks\\Sparks_1");

            Sheets[22] = Game.Content.Load<Texture2D>("Particles\\Bomb_Explosion\\BombExplode");

            Sheets[23] = Game.Content.Load<Texture2D>("Particles\\Air_Explosion\\AirUnitExplo");

            Sheets[24] = Game.Content.Load<Texture2D>("Particles\\Air_Explosion\\AirExploBegin");

            Sheets[25] = Game.Content.Load<Texture2D>("Particles\\Weapon_Plasma\\Plasma_Dmg");

            base.LoadContent();
            }

        public override void Update(GameTime gameTime) { base.Update(gameTime); }

        /// <summary>
        /// Deactivates every slot at once; the other slot fields remain but are rewritten by the
        /// next AddEffect on that slot.
        /// </summary>
        public void ClearFX() { for (int i = 0; i < SheetEffects.Length; i++) { SheetEffects[i].IsActive = false; } }

        public void Render(GameTime gameTime)
            {
            // Elapsed time is capped at 0.4 s. Because Delay resets after each step, a slot still
            // advances at most one frame per Render call.
            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (dt > 0.4f) { dt = 0.4f; }

            for (int i = 0; i < SheetEffects.Length; i++)
                {
                if (SheetEffects[i].IsActive)
                    {

                    basicEffect.World = SheetEffects[i].World;
                    basicEffect.View = aMain.GameCam.ViewMatrix;
                    basicEffect.Projection = aMain.GameCam.ProjectionMatrix;

                    // Frames run left to right in rows of 8 cells. For example, frame 19 with
                    // 128-pixel cells is row 2, column 3, giving a source corner of (384, 256).
                    int tempRow = SheetEffects[i].CurrentFrame / 8;
                    int tempCoulmn = SheetEffects[i].CurrentFrame - tempRow * 8;
                    tempCoulmn = tempCoulmn * SheetEffects[i].FXSourceSize;
                    tempRow = tempRow * SheetEffects[i].FXSourceSize;

                    // A separate Begin/End per slot lets each effect use its own blend and depth
                    // states. Passing basicEffect applies the slot's world matrix and the camera
                    // instead of a screen-space projection.
                    aMain.spriteBatch.Begin(SpriteSortMode.Deferred, SheetEffects[i].blend, null, SheetEffects[i].Depth, null, basicEffect);
                    // The destination square is Size units wide at the local origin. The origin of
                    // half a source cell centres the sprite on the world matrix's translation.
                    aMain.spriteBatch.Draw(Sheets[SheetEffects[i].EffectType], new Rectangle(0, 0, SheetEffects[i].Size, SheetEffects[i].Size),
                        new Rectangle(tempCoulmn, tempRow, SheetEffects[i].FXSourceSize, SheetEffects[i].FXSourceSize), Color.White, 0.0f, new Vector2(SheetEffects[i].FXSourceSize / 2, SheetEffects[i].FXSourceSize / 2),
                        SpriteEffects.None, 0.0f);
                    aMain.spriteBatch.End();

                    // Delay grows by 80 units per second. At 60 updates per second that is about
                    // 1.33 per call, so a DelayTarget of 2 advances a frame roughly every second
                    // call, and 3 every third.
                    SheetEffects[i].Delay = SheetEffects[i].Delay + (dt * 80.0f);

                    if (SheetEffects[i].Delay >= SheetEffects[i].DelayTarget)
                        {
                        SheetEffects[i].CurrentFrame++;
                        // Once past RandomStopNum, while particles are paused or the match shows
                        // victory or defeat, the frame is pinned at RandomStopNum. The effect then
                        // holds that frame and stays active until behaviour resumes or ClearFX
                        // runs.
                        if (SheetEffects[i].CurrentFrame > SheetEffects[i].RandomStopNum) { if (aMain.PauseParticleBehavior || aMain.GUI.IGMenu.IsVictory() || aMain.GUI.IGMenu.IsDefeat()) { SheetEffects[i].CurrentFrame = SheetEffects[i].RandomStopNum; } }
                        // Resetting to zero rather than subtracting DelayTarget drops any surplus
                        // time, which is why at most one frame advances per call.
                        SheetEffects[i].Delay = 0;
                        }
                    // The slot is freed when CurrentFrame reaches MaxFrames, so frame MaxFrames -
                    // 1 is the last one drawn.
                    if (SheetEffects[i].CurrentFrame >= SheetEffects[i].MaxFrames) { SheetEffects[i].IsActive = false; }
                    }
                }
            base.Draw(gameTime);
            }
        }
    }
