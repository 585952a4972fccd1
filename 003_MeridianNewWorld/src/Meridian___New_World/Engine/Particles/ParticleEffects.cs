/*
 * Turns gameplay effect requests into particle spawns or sprite-sheet effects, and keeps the
 * particle systems stepped and pointed at the right camera. LoadContent fills a fixed 35-slot
 * array of particle systems by index and leaves some slots empty. UpdateEffect maps each
 * Particle_Module value to hard-coded slots in that array, or to aMain.SheetHandler, after
 * shifting the position. Update advances the trails, gives every system the menu or game camera
 * and steps it, and Render draws the systems. Update also stores the frame's GameTime in gTime,
 * which UpdateEffect uses to step new particles by hand while aMain.PauseParticleBehavior is set,
 * so Update should run before such spawns.
 */
namespace Meridian___New_World.Engine.Particles
{
    using Microsoft.Xna.Framework;
    using System.Collections.Generic;

    public class ParticleEffects : DrawableGameComponent
    {
        /// <summary>
        /// Shared game object read for the pause flag, the InGame state, the menu and game cameras,
        /// and SheetHandler.
        /// </summary>
        private Main aMain;
        /// <summary>
        /// Last GameTime passed to Update; it stays null until Update has run once, and the paused
        /// stepping in UpdateEffect passes it on as is.
        /// </summary>
        private GameTime gTime;
        /// <summary>
        /// Slot numbers are hard-coded in UpdateEffect and Update. LoadContent never fills slots 8
        /// to 12, 19 to 24 or 28, so those stay null and the loops over the whole array skip nulls.
        /// </summary>
        public ParticleSystem[] ParticleSystems;
        /// <summary>
        /// Created in LoadContent alongside the systems, so Update, which walks this list, needs
        /// LoadContent to have run first.
        /// </summary>
        public List<ParticleTrail> Trails;
        public ParticleEffects(Game game, Main OurMain)
            : base(game)
        {
            this.aMain = OurMain;
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            // Because of this check the systems are built only once, so a second LoadContent keeps
            // the existing systems and trails.
            if (this.ParticleSystems == null)
            {
                // num is the highest slot index, so the array gets num + 1 = 35 slots, 0 through
                // 34.
                int num = 34;
                this.ParticleSystems = new ParticleSystem[(int)(num + 1)];
                this.Trails = new List<ParticleTrail>();
                // Each index is tested against every asset slot; an index with no match, such as 8
                // or 28, leaves a null entry.
                for (int i = 0; i <= num; i++)
                {
                    if (i == 0)
                    {
                        this.ParticleSystems[i] = new ParticleSystem(base.Game, base.Game.Content, "Particles\\Building_Fire\\Effect_Flames");
                    }
                    if (i == 1)
                    {
                        this.ParticleSystems[i] = new ParticleSystem(base.Game, base.Game.Content, "Particles\\Building_Fire\\Effect_Smoke");
                    }
                    if (i == 2)
                    {
                        this.ParticleSystems[i] = new ParticleSystem(base.Game, base.Game.Content, "Particles\\Factory_Smoke\\Effect_Smoke");
                    }
                    if (i == 3)
                    {
                        this.ParticleSystems[i] = new ParticleSystem(base.Game, base.Game.Content, "Particles\\Shardium_Smoke\\Effect_Smoke");
                    }
                    if (i == 4)
                    {
                        this.ParticleSystems[i] = new ParticleSystem(base.Game, base.Game.Content, "Particles\\Laser_Start\\Effect_Flames");
                    }
                    if (i == 5)
                    {
                        this.ParticleSystems[i] = new ParticleSystem(base.Game, base.Game.Content, "Particles\\Mining\\Effect_Flames");
                    }
                    if (i == 6)
                    {
                        this.ParticleSystems[i] = new ParticleSystem(base.Game, base.Game.Content, "Particles\\Mining_Start\\Effect_Flames");
                    }
                    if (i == 7)
                    {
                        this.ParticleSystems[i] = new ParticleSystem(base.Game, base.Game.Content, "Particles\\Small_Explosion\\Effect_Flames");
                    }
                    // Slots 8 to 12 are skipped, which is why UpdateEffect checks slot 12 for null
                    // before using it.
                    if (i == 13)
                    {
                        this.ParticleSystems[i] = new ParticleSystem(base.Game, base.Game.Content, "Particles\\Water_Splash\\Effect_Splash");
                    }
                    if (i == 14)
                    {
                        this.ParticleSystems[i] = new ParticleSystem(base.Game, base.Game.Content, "Particles\\Water_Splash\\Effect_Splash_2");
                    }
                    if (i == 15)
                    {
                        this.ParticleSystems[i] = new ParticleSystem(base.Game, base.Game.Content, "Particles\\AV_Turret\\Effect_Flames");
                    }
                    if (i == 16)
                    {
                        this.ParticleSystems[i] = new ParticleSystem(base.Game, base.Game.Content, "Particles\\AV_Turret_Hit\\Effect_Flames");
                    }
                    if (i == 17)
                    {
                        this.ParticleSystems[i] = new ParticleSystem(base.Game, base.Game.Content, "Particles\\Shardium_Explosion\\Effect_Flames");
                    }
                    if (i == 18)
                    {
                        this.ParticleSystems[i] = new ParticleSystem(base.Game, base.Game.Content, "Particles\\Shardium_Explosion\\Effect_Smoke");
                    }
                    // Slots 19 to 24 are skipped; 25 and 26 are the auto-cannon and
                    // factory-produce flames.
                    if (i == 25)
                    {
                        this.ParticleSystems[i] = new ParticleSystem(base.Game, base.Game.Content, "Particles\\Auto_Cannon_Start\\Effect_Flames");
                    }
                    if (i == 26)
                    {
                        this.ParticleSystems[i] = new ParticleSystem(base.Game, base.Game.Content, "Particles\\Factory_Produce\\Effect_Flames");
                    }
                    // 0x1b is slot 27. Slot 28 is skipped, and 0x1d through 0x22 fill slots 29 to
                    // 34.
                    if (i == 0x1b)
                    {
                        this.ParticleSystems[i] = new ParticleSystem(base.Game, base.Game.Content, "Particles\\Repair\\Effect_Flames");
                    }
                    if (i == 0x1d)
                    {
                        this.ParticleSystems[i] = new ParticleSystem(base.Game, base.Game.Content, "Particles\\Boost\\Effect_Flames");
                    }
                    if (i == 30)
                    {
                        this.ParticleSystems[i] = new ParticleSystem(base.Game, base.Game.Content, "Particles\\Plasma_Turret\\Effect_Flames");
                    }
                    if (i == 0x1f)
                    {
                        this.ParticleSystems[i] = new ParticleSystem(base.Game, base.Game.Content, "Particles\\Ion_Start\\Effect_Flames");
                    }
                    if (i == 0x20)
                    {
                        this.ParticleSystems[i] = new ParticleSystem(base.Game, base.Game.Content, "Particles\\Blood\\Effect");
                    }
                    if (i == 0x21)
                    {
                        // Slot 33 (0x21), the big mining-start flame, is also where the
                        // heavy-laser start effect spawns.
                        this.ParticleSystems[i] = new ParticleSystem(base.Game, base.Game.Content, "Particles\\Mining_Start\\Effect_Flames_Big");
                    }
                    if (i == 0x22)
                    {
                        this.ParticleSystems[i] = new ParticleSystem(base.Game, base.Game.Content, "Particles\\Vent_Smoke\\Effect_Smoke");
                    }
                    // Only the filled slots are initialized; the gaps stay null.
                    if (this.ParticleSystems[i] != null)
                    {
                        this.ParticleSystems[i].Initialize();
                    }
                }
            }
            base.LoadContent();
        }

        /// <summary>
        /// Draws every non-null system in slot order. It is a plain public method rather than a
        /// Draw override, so it runs only when the owner calls it.
        /// </summary>
        public void Render(GameTime gameTime)
        {
            foreach (ParticleSystem system in this.ParticleSystems)
            {
                if (system != null)
                {
                    system.Draw(gameTime);
                }
            }
        }

        /// <summary>
        /// Position is a Vector3 passed by value, so each branch's offsets change only this call's
        /// copy. Particle branches call AddParticle with a velocity, and sheet branches pass the
        /// shifted point to SheetHandler.AddEffect.
        /// </summary>
        public void UpdateEffect(Particle_Module p_m, Vector3 Position)
        {
            if (p_m == Particle_Module.p_mVentSmoke)
            {
                // Vent smoke sits 32 units lower in Z. Five puffs are each jittered up to 7 units
                // on every axis; for example, an input of (100, 0, 50) puts each puff between (93,
                // -7, 11) and (107, 7, 25).
                Position.Z -= 32;
                for (int i = 0; i < 5; i++)
                {
                    Vector3 position = Position;
                    position.Y += Utility.RandomBetween(-7f, 7f);
                    position.X += Utility.RandomBetween(-7f, 7f);
                    position.Z += Utility.RandomBetween(-7f, 7f);
                    // Velocity (0, 3, 15) moves the puffs mostly along +Z with a slight rise.
                    this.ParticleSystems[34].AddParticle(position, new Vector3(0f, 3f, 15f));
                }
            }
            if (p_m == Particle_Module.p_mBuildingOnFire)
            {
                this.ParticleSystems[0].AddParticle(Position, Vector3.UnitY);
                // The smoke puff goes 110 units above the flame and 20 units back in Z.
                Position.Y += 110f;
                Position.Z -= 20f;
                this.ParticleSystems[1].AddParticle(Position, Vector3.UnitY);
            }
            if (p_m == Particle_Module.p_mFactorySmoke)
            {
                this.ParticleSystems[2].AddParticle(Position, new Vector3(20f, 5f, 0f));
            }
            if (p_m == Particle_Module.p_mShardiumSmoke)
            {
                // X and Z velocity are each drawn between -10 and 10 with a fixed upward 10, so
                // for example (4, 10, -7) spreads the puffs sideways as they rise.
                this.ParticleSystems[3].AddParticle(Position, new Vector3(Utility.RandomBetween(-10f, 10f), 10f, Utility.RandomBetween(-10f, 10f)));
            }
            if (p_m == Particle_Module.p_mLaserStart)
            {
                this.ParticleSystems[4].AddParticle(Position, Vector3.Zero);
                // While PauseParticleBehavior is set, Update does not step this system, so it is
                // stepped five times here with the previous frame's gTime. The other launch and
                // turret branches below repeat this pattern.
                if (this.aMain.PauseParticleBehavior)
                {
                    for (int k = 0; k < 5; k++)
                    {
                        this.ParticleSystems[4].Update(this.gTime);
                    }
                }
            }
            if (p_m == Particle_Module.p_mMining)
            {
                this.ParticleSystems[5].AddParticle(Position, Vector3.Zero);
                if (this.aMain.PauseParticleBehavior)
                {
                    for (int j = 0; j < 5; j++)
                    {
                        this.ParticleSystems[5].Update(this.gTime);
                    }
                }
            }
            if (p_m == Particle_Module.p_mMiningStart)
            {
                this.ParticleSystems[6].AddParticle(Position, Vector3.Zero);
                if (this.aMain.PauseParticleBehavior)
                {
                    for (int m = 0; m < 5; m++)
                    {
                        this.ParticleSystems[6].Update(this.gTime);
                    }
                }
            }
            if (p_m == Particle_Module.p_mHeavyLaserStart)
            {
                // The heavy laser start uses slot 33, the big mining-start flame, rather than its
                // own asset.
                this.ParticleSystems[33].AddParticle(Position, Vector3.Zero);
                if (this.aMain.PauseParticleBehavior)
                {
                    for (int l = 0; l < 5; l++)
                    {
                        this.ParticleSystems[33].Update(this.gTime);
                    }
                }
            }
            if (p_m == Particle_Module.p_mSmallExplosion)
            {
                // Five particles at the same point with zero velocity form one burst; the five
                // extra steps below run only while paused.
                for (int n = 0; n < 5; n++)
                {
                    this.ParticleSystems[7].AddParticle(Position, Vector3.Zero);
                }
                if (this.aMain.PauseParticleBehavior)
                {
                    for (int num4 = 0; num4 < 5; num4++)
                    {
                        this.ParticleSystems[7].Update(this.gTime);
                    }
                }
            }
            if (p_m == Particle_Module.p_mExplosion)
            {
                // Unit explosions are a sprite-sheet effect raised 80 units in Y, not a particle
                // system.
                Position.Y += 80f;
                this.aMain.SheetHandler.AddEffect(SheetEffectType.UnitExplosion, Position);
            }
            if (p_m == Particle_Module.p_mExplosionProjectile)
            {
                // Slot 12 is not filled by LoadContent, and this guard stops a null dereference.
                if (this.ParticleSystems[12] != null)
                {
                    this.ParticleSystems[12].AddParticle(Position, Vector3.Zero);
                }
            }
            if (p_m == Particle_Module.p_mWaterSplash)
            {
                // A random number from 0 to 10 splits splashes between the two assets: 3.2 goes to
                // slot 13 and 7.5 to slot 14, and both get an upward velocity of 100.
                float num5 = Utility.RandomBetween((float)0f, (float)10f);
                if (num5 <= 5f)
                {
                    this.ParticleSystems[13].AddParticle(Position, new Vector3(0f, 100f, 0f));
                }
                if (num5 > 5f)
                {
                    this.ParticleSystems[14].AddParticle(Position, new Vector3(0f, 100f, 0f));
                }
            }
            if (p_m == Particle_Module.p_mAV_Turret)
            {
                this.ParticleSystems[15].AddParticle(Position, Vector3.Zero);
                if (this.aMain.PauseParticleBehavior)
                {
                    for (int num6 = 0; num6 < 5; num6++)
                    {
                        this.ParticleSystems[15].Update(this.gTime);
                    }
                }
            }
            if (p_m == Particle_Module.p_mAV_Turret_Hit)
            {
                // A hit adds 6 muzzle particles to slot 15 and 12 hit particles to slot 16. While
                // paused, both systems are stepped together five times.
                for (int num7 = 0; num7 < 6; num7++)
                {
                    this.ParticleSystems[15].AddParticle(Position, Vector3.Zero);
                }
                for (int num8 = 0; num8 < 12; num8++)
                {
                    this.ParticleSystems[16].AddParticle(Position, Vector3.Zero);
                }
                if (this.aMain.PauseParticleBehavior)
                {
                    for (int num9 = 0; num9 < 5; num9++)
                    {
                        this.ParticleSystems[15].Update(this.gTime);
                        this.ParticleSystems[16].Update(this.gTime);
                    }
                }
            }
            if (p_m == Particle_Module.p_mShardiumExplosion)
            {
                // 0x11 and 0x12 are slots 17 and 18, the flame and smoke parts of one explosion;
                // they get no extra stepping while paused.
                this.ParticleSystems[0x11].AddParticle(Position, Vector3.Zero);
                this.ParticleSystems[0x12].AddParticle(Position, Vector3.Zero);
            }
            if (p_m == Particle_Module.p_mBuildingExplosion)
            {
                // The offsets add up: BuildingExplosion_1 sits at +60 Y and +60 Z, then
                // BuildingExplosion_0 at +80 Y and +70 Z from the input point.
                Position.Y += 60f;
                Position.Z += 60f;
                this.aMain.SheetHandler.AddEffect(SheetEffectType.BuildingExplosion_1, Position);
                Position.Y += 20f;
                Position.Z += 10f;
                this.aMain.SheetHandler.AddEffect(SheetEffectType.BuildingExplosion_0, Position);
            }
            if (p_m == Particle_Module.p_mBuildingExplosionSm)
            {
                // Only one sheet effect is used here, at +40 Y and +50 Z.
                Position.Z += 50f;
                Position.Y += 40f;
                this.aMain.SheetHandler.AddEffect(SheetEffectType.BuildingExplosion_Sm_1, Position);
            }
            if (p_m == Particle_Module.p_mAutoCannonStart)
            {
                // 0x19 is slot 25, the auto-cannon start flame.
                this.ParticleSystems[0x19].AddParticle(Position, Vector3.Zero);
                if (this.aMain.PauseParticleBehavior)
                {
                    for (int num10 = 0; num10 < 5; num10++)
                    {
                        this.ParticleSystems[0x19].Update(this.gTime);
                    }
                }
            }
            if (p_m == Particle_Module.p_mFactory_Produce)
            {
                // 0x1a is slot 26. Update keeps stepping this slot while paused, so no extra
                // stepping is done here.
                this.ParticleSystems[0x1a].AddParticle(Position, Vector3.Zero);
            }
            if (p_m == Particle_Module.p_mRepair)
            {
                // Five particles added at once give a denser repair burst from slot 27.
                for (int num11 = 0; num11 < 5; num11++)
                {
                    this.ParticleSystems[0x1b].AddParticle(Position, Vector3.Zero);
                }
            }
            if (p_m == Particle_Module.p_mShockDmg)
            {
                Position.Y += 40f;
                this.aMain.SheetHandler.AddEffect(SheetEffectType.Overload, Position);
            }
            if (p_m == Particle_Module.p_mBoost)
            {
                // The boost burst is raised 40 units in Y, then five particles are added to slot
                // 29 (0x1d).
                Position.Y += 40f;
                for (int num12 = 0; num12 < 5; num12++)
                {
                    this.ParticleSystems[0x1d].AddParticle(Position, Vector3.Zero);
                }
            }
            if (p_m == Particle_Module.p_mPlasma_Turret)
            {
                this.ParticleSystems[30].AddParticle(Position, Vector3.Zero);
                if (this.aMain.PauseParticleBehavior)
                {
                    for (int num13 = 0; num13 < 5; num13++)
                    {
                        this.ParticleSystems[30].Update(this.gTime);
                    }
                }
            }
            if (p_m == Particle_Module.p_mPlasma_Turret_Hit)
            {
                // A plasma hit reuses the plasma turret flame in slot 30 and the AV-turret hit
                // flame in slot 16, with no paused stepping.
                for (int num14 = 0; num14 < 6; num14++)
                {
                    this.ParticleSystems[30].AddParticle(Position, Vector3.Zero);
                }
                for (int num15 = 0; num15 < 12; num15++)
                {
                    this.ParticleSystems[16].AddParticle(Position, Vector3.Zero);
                }
            }
            if (p_m == Particle_Module.p_mIonStart)
            {
                // 0x1f is slot 31, the ion start flame.
                this.ParticleSystems[0x1f].AddParticle(Position, Vector3.Zero);
                if (this.aMain.PauseParticleBehavior)
                {
                    for (int num16 = 0; num16 < 5; num16++)
                    {
                        this.ParticleSystems[0x1f].Update(this.gTime);
                    }
                }
            }
            if (p_m == Particle_Module.p_mStorageExplosion)
            {
                // As with the building explosion, the offsets add up: BuildingExplosion_Sm_1 at
                // +40 Y and +50 Z, then StorageExplosion at +60 Y and +60 Z.
                Position.Y += 40f;
                Position.Z += 50f;
                this.aMain.SheetHandler.AddEffect(SheetEffectType.BuildingExplosion_Sm_1, Position);
                Position.Y += 20f;
                Position.Z += 10f;
                this.aMain.SheetHandler.AddEffect(SheetEffectType.StorageExplosion, Position);
            }
            if (p_m == Particle_Module.p_mPowerPlantExplosion)
            {
                // Same two-stage layout as the storage explosion, with PowerPlantExplosion as the
                // second sheet at +60 Y and +60 Z.
                Position.Y += 40f;
                Position.Z += 50f;
                this.aMain.SheetHandler.AddEffect(SheetEffectType.BuildingExplosion_Sm_1, Position);
                Position.Y += 20f;
                Position.Z += 10f;
                this.aMain.SheetHandler.AddEffect(SheetEffectType.PowerPlantExplosion, Position);
            }
            if (p_m == Particle_Module.p_Null)
            {
                // p_Null adds the two EnergyShield sheets at one point, lifted 1 unit in Y.
                Position.Y += 1f;
                this.aMain.SheetHandler.AddEffect(SheetEffectType.EnergyShield, Position);
                this.aMain.SheetHandler.AddEffect(SheetEffectType.EnergyShield_2, Position);
            }
            if (p_m == Particle_Module.p_mReveal)
            {
                Position.Y += 40f;
                Position.Z += 50f;
                this.aMain.SheetHandler.AddEffect(SheetEffectType.Reveal, Position);
            }
            if (p_m == Particle_Module.p_mElectroDmg)
            {
                Position.Y += 40f;
                this.aMain.SheetHandler.AddEffect(SheetEffectType.ElectricShock, Position);
            }
            if (p_m == Particle_Module.p_mExploShock)
            {
                Position.Y += 40f;
                this.aMain.SheetHandler.AddEffect(SheetEffectType.Explosion, Position);
            }
            if (p_m == Particle_Module.p_mShield)
            {
                Position.Y += 1f;
                this.aMain.SheetHandler.AddEffect(SheetEffectType.Shield, Position);
                this.aMain.SheetHandler.AddEffect(SheetEffectType.Shield_2, Position);
            }
            if (p_m == Particle_Module.p_mBlood)
            {
                // The Blood sheet sits 1 unit up, and the blood particle then goes 40 higher, 41
                // units above the input.
                Position.Y += 1f;
                this.aMain.SheetHandler.AddEffect(SheetEffectType.Blood, Position);
                Position.Y += 40f;
                this.ParticleSystems[0x20].AddParticle(Position, Vector3.Zero);
            }
            if (p_m == Particle_Module.p_mConflagration)
            {
                Position.Y += 40f;
                this.aMain.SheetHandler.AddEffect(SheetEffectType.Conflagration, Position);
            }
            if (p_m == Particle_Module.p_mExtraPower)
            {
                Position.Y += 1f;
                this.aMain.SheetHandler.AddEffect(SheetEffectType.ExtraPower, Position);
            }
            if (p_m == Particle_Module.p_mSacrifice)
            {
                Position.Y += 40f;
                this.aMain.SheetHandler.AddEffect(SheetEffectType.Sacrifice, Position);
            }
            if (p_m == Particle_Module.p_mCreateShardium)
            {
                Position.Y += 40f;
                this.aMain.SheetHandler.AddEffect(SheetEffectType.CreateShardium, Position);
            }
            if (p_m == Particle_Module.p_mIonShield)
            {
                Position.Y += 1f;
                this.aMain.SheetHandler.AddEffect(SheetEffectType.IonShield, Position);
                this.aMain.SheetHandler.AddEffect(SheetEffectType.IonShield_2, Position);
            }
            // The sparks, bomb, air-explosion, air-start and plasma-damage sheets use the position
            // unchanged.
            if (p_m == Particle_Module.p_mSparks)
            {
                this.aMain.SheetHandler.AddEffect(SheetEffectType.Sparks, Position);
            }
            if (p_m == Particle_Module.p_mBombExplosion)
            {
                this.aMain.SheetHandler.AddEffect(SheetEffectType.BombExplosion, Position);
            }
            if (p_m == Particle_Module.p_mAirExplosion)
            {
                this.aMain.SheetHandler.AddEffect(SheetEffectType.AirExplosion, Position);
            }
            if (p_m == Particle_Module.p_mAirStartExplo)
            {
                this.aMain.SheetHandler.AddEffect(SheetEffectType.Air_ExploStart, Position);
            }
            if (p_m == Particle_Module.p_mPlasmaDmg)
            {
                this.aMain.SheetHandler.AddEffect(SheetEffectType.Plasma_Dmg, Position);
            }
            if (p_m == Particle_Module.p_mSentinelExplosion)
            {
                // The sentinel explosion reuses the BombExplosion sheet, raised 40 units in Y.
                Position.Y += 40f;
                this.aMain.SheetHandler.AddEffect(SheetEffectType.BombExplosion, Position);
            }
        }

        /// <summary>
        /// Steps trails with a clamped time, sets each system's camera for the current screen,
        /// steps the systems unless paused, and records gameTime for UpdateEffect.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // Trail time is capped at 0.4 seconds, so a 1.0-second hitch advances trails by only
            // 0.4; the systems still get the raw gameTime.
            float totalSeconds = (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (totalSeconds > 0.4f)
            {
                totalSeconds = 0.4f;
            }
            // Null entries are skipped, and each live trail is stepped and checked for Ended.
            for (int i = 0; i < this.Trails.Count; i++)
            {
                if (this.Trails[i] != null)
                {
                    this.Trails[i].Update(totalSeconds);
                    if (this.Trails[i].Ended)
                    {
                        this.Trails[i] = null;
                        this.Trails.Remove(this.Trails[i]);
                        // The break ends the loop after the first ended trail, so at most one
                        // trail is dropped per frame and the trails after it are not stepped this
                        // frame.
                        break;
                    }
                }
            }
            // The menu camera is used only outside the game and only when a menu exists; with
            // neither, no camera is set and nothing is stepped.
            if (!this.aMain.InGame && (this.aMain.Menu != null))
            {
                foreach (ParticleSystem system in this.ParticleSystems)
                {
                    if (system != null)
                    {
                        // The camera is set every frame, even while paused, so the views used by
                        // Render keep up while the particles themselves are not stepped.
                        system.SetCamera(this.aMain.Menu.mView, this.aMain.Menu.mProj);
                        if (!this.aMain.PauseParticleBehavior)
                        {
                            system.Update(gameTime);
                        }
                    }
                }
            }
            if (this.aMain.InGame)
            {
                foreach (ParticleSystem system2 in this.ParticleSystems)
                {
                    if (system2 != null)
                    {
                        // In game, every system follows the game camera's view and projection.
                        system2.SetCamera(this.aMain.GameCam.ViewMatrix, this.aMain.GameCam.ProjectionMatrix);
                        if (!this.aMain.PauseParticleBehavior)
                        {
                            system2.Update(gameTime);
                        }
                    }
                }
                // While paused, slots 1, 2, 3, 13, 14 and 26 (building smoke, factory smoke,
                // shardium smoke, both water splashes and factory produce) are still stepped; all
                // other slots freeze.
                if (this.aMain.PauseParticleBehavior)
                {
                    this.ParticleSystems[1].Update(gameTime);
                    this.ParticleSystems[2].Update(gameTime);
                    this.ParticleSystems[3].Update(gameTime);
                    this.ParticleSystems[13].Update(gameTime);
                    this.ParticleSystems[14].Update(gameTime);
                    this.ParticleSystems[0x1a].Update(gameTime);
                }
            }
            // Stored last, so UpdateEffect's paused stepping uses the time of the most recent
            // frame.
            this.gTime = gameTime;
            base.Update(gameTime);
        }
    }
}
