/*
 * Turns unit weapon fire and unit state into game effects: it plays positional weapon sounds,
 * spawns particle effects, works out damage against the target unit, and hands projectiles to the
 * projectile systems. All of it runs through the shared Main object, whose Units array is indexed
 * by the uID and TargetID values passed in, so each method reads and writes the same unit records
 * that other systems use. Shoot takes at most one effect-type branch per call, computes damage
 * from weapon, armor and target behavior, and calls PlayWeaponSnd when the shooter is near the
 * camera. DoDamageEffect and HandleParticles share the EffectDelay countdown: DoDamageEffect sets
 * it and HandleParticles decrements it. Initialize must load the sound table before any shot is
 * fired, because PlayWeaponSnd indexes that table directly.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using SynapseGaming.LightingSystem.Rendering;
using Meridian___New_World.Engine.Particles;
using SynapseGaming.LightingSystem.Core;
using Engine.Audio;

namespace Meridian___New_World.Engine.Elements
{
    /// <summary>
    /// Game component that owns the weapon sound table and holds a reference to Main. Its Update
    /// adds nothing to the base class, so all work happens when other code calls Shoot, Construct,
    /// PlayWeaponSnd, DoDamageEffect or HandleParticles directly.
    /// </summary>
    public class UnitEffects : GameComponent
    {
        /// <summary>
        /// Shared game state. Units, players, the particle manager, the projectile systems, the
        /// camera, audio and the attack-sound counter are all reached through this reference, and
        /// every method here assumes it is non-null.
        /// </summary>
        Main aMain;
        /// <summary>
        /// Weapon sound table indexed by slot number; PlayWeaponSnd maps each WeaponSoundID to a
        /// contiguous range of these slots. It is null until Initialize runs and is set back to
        /// null on Dispose.
        /// </summary>
        SoundEffect[] Sounds;

        /// <summary>
        /// Stores only the Main reference. The sound table is not loaded until the component is
        /// initialized, so nothing that plays a weapon sound may run before Initialize.
        /// </summary>
        public UnitEffects(Game game, Main OurMain)
            : base(game)
        {
            aMain = OurMain;
        }

        public override void Initialize()
        {
            // Thirty-two slots are allocated, but only 0 through 29 are filled below. Slots 30 and
            // 31 stay null, and no branch in PlayWeaponSnd can select them. Variants of one weapon
            // sit next to each other so that PlayWeaponSnd can pick one at random from a range,
            // for example 0–2 for the three laser files and 3–5 for the three AutoC files.
            Sounds = new SoundEffect[32];
            Sounds[0] = Game.Content.Load<SoundEffect>("Audio\\Weapons\\Laser\\Laser0");
            Sounds[1] = Game.Content.Load<SoundEffect>("Audio\\Weapons\\Laser\\Laser1");
            Sounds[2] = Game.Content.Load<SoundEffect>("Audio\\Weapons\\Laser\\Laser2");

            Sounds[3] = Game.Content.Load<SoundEffect>("Audio\\Weapons\\AutoC\\AutoC0");
            Sounds[4] = Game.Content.Load<SoundEffect>("Audio\\Weapons\\AutoC\\AutoC1");
            Sounds[5] = Game.Content.Load<SoundEffect>("Audio\\Weapons\\AutoC\\AutoC2");

            // Single-variant weapons take one slot each. PlayWeaponSnd gives them equal min and
            // max, so the random draw always lands on that one index.
            Sounds[6] = Game.Content.Load<SoundEffect>("Audio\\Weapons\\Turrets\\AV_Turret");
            Sounds[7] = Game.Content.Load<SoundEffect>("Audio\\Weapons\\Turrets\\AI_Turret");

            Sounds[8] = Game.Content.Load<SoundEffect>("Audio\\Weapons\\HandGun\\HandGun");

            Sounds[9] = Game.Content.Load<SoundEffect>("Audio\\Weapons\\IonCannon\\IonCannon0");
            Sounds[10] = Game.Content.Load<SoundEffect>("Audio\\Weapons\\IonCannon\\IonCannon1");
            Sounds[11] = Game.Content.Load<SoundEffect>("Audio\\Weapons\\IonCannon\\IonCannon2");

            Sounds[12] = Game.Content.Load<SoundEffect>("Audio\\Weapons\\Bomb\\BombAttack");

            Sounds[13] = Game.Content.Load<SoundEffect>("Audio\\Weapons\\Rocket\\Rocket_0");
            Sounds[14] = Game.Content.Load<SoundEffect>("Audio\\Weapons\\Rocket\\Rocket_1");
            Sounds[15] = Game.Content.Load<SoundEffect>("Audio\\Weapons\\Rocket\\Rocket_2");

            Sounds[16] = Game.Content.Load<SoundEffect>("Audio\\Weapons\\Plasma\\Plasma_0");
            Sounds[17] = Game.Content.Load<SoundEffect>("Audio\\Weapons\\Plasma\\Plasma_1");
            Sounds[18] = Game.Content.Load<SoundEffect>("Audio\\Weapons\\Plasma\\Plasma_2");

            Sounds[19] = Game.Content.Load<SoundEffect>("Audio\\Weapons\\SniperL\\SniperL");

            Sounds[20] = Game.Content.Load<SoundEffect>("Audio\\Weapons\\RailG\\Railgun");

            Sounds[21] = Game.Content.Load<SoundEffect>("Audio\\Weapons\\SentinelG\\SentinelG0");
            Sounds[22] = Game.Content.Load<SoundEffect>("Audio\\Weapons\\SentinelG\\SentinelG1");
            Sounds[23] = Game.Content.Load<SoundEffect>("Audio\\Weapons\\SentinelG\\SentinelG2");

            // Slot 24 is loaded from the HandGun folder but is reached through its own
            // WeaponSoundID branch; slots 25–27 are the three ParticleGun variants, which are
            // picked at random.
            Sounds[24] = Game.Content.Load<SoundEffect>("Audio\\Weapons\\HandGun\\ZenlebexGun");
            Sounds[25] = Game.Content.Load<SoundEffect>("Audio\\Weapons\\HandGun\\ParticleGun0");
            Sounds[26] = Game.Content.Load<SoundEffect>("Audio\\Weapons\\HandGun\\ParticleGun1");
            Sounds[27] = Game.Content.Load<SoundEffect>("Audio\\Weapons\\HandGun\\ParticleGun2");
            Sounds[28] = Game.Content.Load<SoundEffect>("Audio\\Weapons\\Vanguard\\Vanguard");
            Sounds[29] = Game.Content.Load<SoundEffect>("Audio\\Weapons\\Charger\\Charger");

            base.Initialize();
        }

        protected override void Dispose(bool disposing)
        {
            // Guarded because Dispose can run more than once, or before Initialize ever loaded the
            // table.
            if (Sounds != null)
            {
                // Only the references are cleared. The sounds were loaded through Game.Content,
                // whose ContentManager caches and disposes loaded assets itself, so the
                // SoundEffect objects are left to it.
                Array.Clear(Sounds, 0, Sounds.Length);
                Sounds = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Plays one variant of a weapon's sound, with volume and stereo pan chosen from the
        /// source's X position relative to the listener. Pos1 is the source and Pos2 the listener;
        /// every caller in this file has already flattened both to Y = 0. Each call also bumps the
        /// shared attack-sound counter, and once that counter is past ten the volume is lowered.
        /// </summary>
        public void PlayWeaponSnd(WeaponSoundID ID, Vector3 Pos1, Vector3 Pos2)
        {
            // Incremented before the threshold test below, so the call that takes the counter from
            // 10 to 11 is the first one forced down to 0.1 volume.
            aMain.AmountOfAttackSnd++;

            // These defaults apply to any ID that matches none of the branches below: slots 0–2 at
            // 0.2 volume. Each ranged max is the last index plus 0.4, so the int cast on the
            // random draw can still reach the last slot. For example, bounds 0 and 2.4 allow a
            // draw of 2.3, which truncates to 2, so the result stays within slots 0, 1 and 2.
            float SndNumMin = 0f;
            float SndNumMax = 2.4f;
            float volume = .2f;
            // These are independent ifs rather than else-ifs, but each tests a different ID, so at
            // most one of them changes the defaults. AutoC keeps the default 0.2 volume and only
            // moves the slot range to 3–5.
            if (ID == WeaponSoundID.AutoC)
            {
                SndNumMin = 3f;
                SndNumMax = 5.4f;
            }

            // The turrets, handgun, bomb, sniper, railgun, vanguard, charger and the slot-24
            // weapon set min equal to max, so the draw yields exactly that index. Their volumes
            // vary per weapon, from 0.1 for the bomb to 1.0 for the vanguard gun.
            if (ID == WeaponSoundID.T_Anti_Vehicle)
            {
                SndNumMin = 6f;
                SndNumMax = 6f;
                volume = .8f;
            }

            if (ID == WeaponSoundID.T_Anti_Infantry)
            {
                SndNumMin = 7f;
                SndNumMax = 7f;
                volume = .8f;
            }

            if (ID == WeaponSoundID.HandGun)
            {
                SndNumMin = 8f;
                SndNumMax = 8f;
                volume = .5f;
            }

            // Ion cannon: draws from 9.0 up to 11.4 truncate to slot 9, 10 or 11, played at 0.3.
            if (ID == WeaponSoundID.IonC)
            {
                SndNumMin = 9f;
                SndNumMax = 11.4f;
                volume = .3f;
            }

            if (ID == WeaponSoundID.Bomb)
            {
                SndNumMin = 12f;
                SndNumMax = 12f;
                volume = .1f;
            }

            if (ID == WeaponSoundID.Rocket)
            {
                SndNumMin = 13f;
                SndNumMax = 15.4f;
                volume = .4f;
            }

            if (ID == WeaponSoundID.Plasma)
            {
                SndNumMin = 16f;
                SndNumMax = 18.4f;
                volume = .2f;
            }

            if (ID == WeaponSoundID.SniperL)
            {
                SndNumMin = 19f;
                SndNumMax = 19f;
                volume = .5f;
            }

            if (ID == WeaponSoundID.RailG)
            {
                SndNumMin = 20f;
                SndNumMax = 20f;
                volume = .5f;
            }

            if (ID == WeaponSoundID.SentinelG)
            {
                SndNumMin = 21f;
                SndNumMax = 23.4f;
                volume = .8f;
            }

            if (ID == WeaponSoundID.DanielGun)
            {
                SndNumMin = 24f;
                SndNumMax = 24f;
                volume = .7f;
            }

            if (ID == WeaponSoundID.ParticleGun)
            {
                SndNumMin = 25f;
                SndNumMax = 27.4f;
                volume = .4f;
            }

            if (ID == WeaponSoundID.VanguardGun)
            {
                SndNumMin = 28f;
                SndNumMax = 28f;
                volume = 1f;
            }

            if (ID == WeaponSoundID.Charger)
            {
                SndNumMin = 29f;
                SndNumMax = 29f;
                volume = .7f;
            }

            // Once the shared counter exceeds ten, this replaces every per-weapon volume chosen
            // above, including the vanguard's 1.0. This caps each shot at 0.1 while heavy firing
            // is counted.
            if (aMain.AmountOfAttackSnd > 10)
            {
                volume = .1f;
            }

            // The int cast truncates toward zero. With min 13 and max 15.4, a draw of 14.9 becomes
            // slot 14. Single-slot weapons pass identical bounds and so land on their one slot.
            int RandomSnd = (int)Utility.RandomBetween(SndNumMin, SndNumMax);

            // Records whether a left or right pan was applied. When neither side test matches, the
            // sound plays centred instead.
            bool FoundSpot = false;

            // Slot 2 always plays at 0.1. This test comes after the counter check, so it applies
            // whatever the counter reads.
            if (RandomSnd == 2)
            {
                volume = .1f;
            }

            // Pan is chosen with a 200-unit dead zone on X only. A source more than 200 left of
            // the listener pans -0.7, and one more than 200 right of it pans 0.7. For example,
            // Pos1.X = 100 and Pos2.X = 400 gives 100 < 200, so the sound pans left. The pitch
            // argument of SoundEffect.Play is always 0.
            if (Pos1.X < Pos2.X - 200)
            {
                Sounds[RandomSnd].Play(volume, 0f, -.7f);

                FoundSpot = true;
            }

            // This cannot match when the previous test did, because X cannot be both below Pos2.X
            // - 200 and above Pos2.X + 200.
            if (Pos1.X > Pos2.X + 200)
            {
                Sounds[RandomSnd].Play(volume, 0f, .7f);
                FoundSpot = true;
            }

            // Within ±200 on X, the sound plays with zero pan.
            if (!FoundSpot)
            {
                Sounds[RandomSnd].Play(volume, 0f, 0f);
            }
        }

        /// <summary>
        /// Spawns construction visuals for a unit's weapon aimed at its current target: a start
        /// effect at the weapon tip and a burst at a jittered point above the target. It changes no
        /// unit state. TargetID must index a non-null unit, because the target's position is read
        /// directly.
        /// </summary>
        public void Construct(int WeaponID, int uID)
        {
            // Construct bolts

            Vector3 PPos = Vector3.Transform(new Vector3(0f, 0f, -3.5f), aMain.Units[uID].WepObj[WeaponID].World);

            // Particles are skipped while the building unit is in fog; the target point below is
            // still computed either way.
            if (!aMain.Units[uID].IsInFog)
            {
                aMain.PEffects.UpdateEffect(Particle_Module.p_mMiningStart, PPos);
            }

            // The aim point is 30 above the target, with X and Z each shifted by -50 plus a draw
            // from 0 to 100, so it lands within ±50 of the target centre. A draw of 80 gives an
            // offset of +30.
            Vector3 TPos = aMain.Units[aMain.Units[uID].TargetID].RealPos;
            TPos.Y += 30;
            TPos.X = TPos.X - 50 + Utility.RandomBetween(0, 100);
            TPos.Z = TPos.Z - 50 + Utility.RandomBetween(0, 100);

            if (!aMain.Units[uID].IsInFog)
            {
                // Ten UpdateEffect calls at the same point in one call stack the mining particles
                // into a denser burst than a single call would give.
                for (int i = 0; i < 10; ++i)
                {
                    aMain.PEffects.UpdateEffect(Particle_Module.p_mMining, TPos);
                }
            }
        }

        /// <summary>
        /// Fires one shot of weapon WeaponID from unit uID at that unit's TargetID. Mining-tool
        /// bookkeeping runs first. Then at most one effect-type branch runs: it plays sound, spawns
        /// particles, and either applies damage immediately or passes it to a projectile system.
        /// Both uID and the TargetID it holds must index non-null entries in Units, and WeaponID
        /// must be valid for both Weapons and WepObj.
        /// </summary>
        public void Shoot(int WeaponID, int uID)
        {
            // Vector3.Zero means "no head position". Only tank models replace it, and the
            // TransformBased branches below compare against Zero to decide whether to use it
            // instead of the weapon's EffectTransform.
            Vector3 HeadPos = Vector3.Zero;

            // This local shares its name with the enum type. C# still resolves
            // WeaponEffectType.Projectile and the like to enum members, so comparisons read the
            // enum while assignments change the local. It starts as the weapon's configured type
            // and changes only for tank models.
            WeaponEffectType WeaponEffectType = aMain.Units[uID].Weapons[WeaponID].EffectType;
            // Tank models swap each of the three base effect types for its TransformBased
            // counterpart, which starts from HeadPos or EffectTransform instead of the weapon
            // object's tip. For example, a tank with a Projectile weapon goes through the
            // TransformBased_Projectile branch and ShootDirectTransform. The tests read the
            // weapon's original EffectType, so one swap cannot trigger another.
            if (aMain.Units[uID].UnitData.IsTankModel)
            {
                if (aMain.Units[uID].Weapons[WeaponID].EffectType == WeaponEffectType.Projectile)
                {
                    WeaponEffectType = WeaponEffectType.TransformBased_Projectile;
                }

                if (aMain.Units[uID].Weapons[WeaponID].EffectType == WeaponEffectType.LineProjectile)
                {
                    WeaponEffectType = WeaponEffectType.TransformBased_LineProjectile;
                }

                if (aMain.Units[uID].Weapons[WeaponID].EffectType == WeaponEffectType.Instant)
                {
                    WeaponEffectType = WeaponEffectType.TransformBased;
                }

                // Equipped tanks take the head position from the weapon object: 4 along its
                // negative Z and 0.75 down. NoEquip tanks use the TankHead transform with +4 on Z
                // instead. Exactly one of the two assignments runs.
                if (!aMain.Units[uID].UnitData.NoEquip)
                {
                    HeadPos = Vector3.Transform(new Vector3(0f, -.75f, -4f), aMain.Units[uID].WepObj[WeaponID].World);
                }

                if (aMain.Units[uID].UnitData.NoEquip)
                {
                    HeadPos = Vector3.Transform(new Vector3(0f, -.75f, 4f), aMain.Units[uID].TankHead.World);
                }

                // For a tank in fog, the start point falls back to the unit's own position rather
                // than either model transform.
                if (aMain.Units[uID].IsInFog)
                {
                    HeadPos = aMain.Units[uID].RealPos;
                }
            }

            // Mining step, taken only while the unit's Mined total is below the weapon's Mining
            // capacity. It spawns a start effect at the tool tip and damages the target only if
            // the target belongs to another player or is Neutral. When the target is Shardium, it
            // records the target as the unit's mine, adds WDamage to Mined, sets animation 3 and
            // flags the unit as mining. This step is separate from the effect-type branch below,
            // which still runs for the same weapon.
            if (aMain.Units[uID].Weapons[WeaponID].WeaponName == "Mining_Tool" && aMain.Units[uID].Mined < aMain.Units[uID].Weapons[WeaponID].Mining)
            {

                // Mining bolts
                Vector3 MiningPPos = Vector3.Transform(new Vector3(0f, 0f, -3.5f), aMain.Units[uID].WepObj[WeaponID].World);

                // The effect is also skipped when currentContainmentType is Disjoint, which in
                // XNA's ContainmentType means no overlap with the volume it was tested against.
                // The same pair of fog and containment tests guards most particle spawns in this
                // file.
                if (!aMain.Units[uID].IsInFog && aMain.Units[uID].currentContainmentType != ContainmentType.Disjoint)
                {
                    aMain.PEffects.UpdateEffect(Particle_Module.p_mMiningStart, MiningPPos);
                }

                Vector3 MiningTPos = aMain.Units[aMain.Units[uID].TargetID].RealPos;
                MiningTPos.Y += 30;

                if (aMain.Units[aMain.Units[uID].TargetID].Player != aMain.Units[uID].Player || aMain.Units[aMain.Units[uID].TargetID].UnitData.Behavior == UnitBehavior.Neutral)
                {
                    // Raw WDamage goes straight to HP here, with no armor or extra-damage
                    // adjustment. An own, non-Neutral target loses nothing at this step.
                    aMain.Units[aMain.Units[uID].TargetID].HP_Current -= aMain.Units[uID].Weapons[WeaponID].WDamage;
                }

                // Mining a shardium essence
                if (aMain.Units[aMain.Units[uID].TargetID].UnitData.Unit_Name == "Shardium")
                {
                    aMain.Units[uID].MineID = aMain.Units[uID].TargetID;
                    // Progress adds WDamage per shot. With WDamage 5 and Mining 20, the fourth
                    // shot brings Mined to 20; the return check below then fires in the same call,
                    // and the capacity test at the top of this step blocks further mining.
                    aMain.Units[uID].Mined += aMain.Units[uID].Weapons[WeaponID].WDamage;
                    aMain.Units[uID].SetAnim(3);
                    // Only Shardium targets set Mining and MineID; any other target just takes the
                    // HP loss above.
                    aMain.Units[uID].Mining = true;
                }
            }

            // Return check. It runs after the mining step, so a shot that fills the load triggers
            // the return at once. It needs a recorded MineID whose unit still exists, and it fires
            // when the load is full or that unit's HP has dropped to zero or below.
            if (aMain.Units[uID].Weapons[WeaponID].WeaponName == "Mining_Tool" && aMain.Units[uID].MineID > -1 && aMain.Units[aMain.Units[uID].MineID] != null)
            {
                if (aMain.Units[uID].Mined >= aMain.Units[uID].Weapons[WeaponID].Mining
                    || aMain.Units[aMain.Units[uID].MineID].HP_Current <= 0)
                {
                    // ReturnToClosestMine is the only reaction here; Mined is not reset in this
                    // method.
                    aMain.Units[uID].ReturnToClosestMine();

                }
            }

            // Projectile branch. No HP changes in this branch: it computes damage and passes it to
            // Projectiles.Shoot together with the weapon object's world matrix.
            if (WeaponEffectType == WeaponEffectType.Projectile)
            {
                // Sndoooo
                Vector3 WPos = aMain.Units[uID].WepObj[WeaponID].World.Translation;
                // Source and camera are flattened to Y = 0, so the 2000-unit hearing range and
                // PlayWeaponSnd's left/right test ignore camera height. This branch uses the
                // weapon object's translation as the source; every other branch uses the unit's
                // position.
                WPos.Y = 0;
                Vector3 CPos = aMain.GameCam.Position;
                CPos.Y = 0;

                // Sound needs the shooter out of fog and within 2000 flat units of the camera. A
                // shooter 2500 away fires silently and does not bump the attack-sound counter.
                if (!aMain.Units[uID].IsInFog && Utility.Distance(WPos, CPos) < 2000)
                {
                    PlayWeaponSnd(aMain.Units[uID].Weapons[WeaponID].SoundID, WPos, CPos);
                }

                // Projectile bolts
                Vector3 RealPos = aMain.Units[uID].RealPos;

                // The fallback RealPos is replaced by the point 3.5 ahead of the weapon only when
                // the start effect will actually be drawn.
                if (!aMain.Units[uID].IsInFog && aMain.Units[uID].currentContainmentType != ContainmentType.Disjoint)
                {
                    RealPos = Vector3.Transform(new Vector3(0f, 0f, -3.5f), aMain.Units[uID].WepObj[WeaponID].World);
                    aMain.PEffects.UpdateEffect(aMain.Units[uID].Weapons[WeaponID].InitialParticleEffect, RealPos);
                }

                // Damage steps shared by every branch: start from WDamage; add WExtraDamage when
                // the weapon uses the extra model and the target's Behavior equals ExtraDmgTarget;
                // subtract the target's Armor unless the weapon is ArmorPiercing; floor the result
                // at 1. For example, WDamage 12 plus extra 6 against armor 20 gives 18 - 20 = -2,
                // which becomes 1.
                int Damage = aMain.Units[uID].Weapons[WeaponID].WDamage;

                if (aMain.Units[uID].Weapons[WeaponID].UseExtraDamageModel)
                {
                    if (aMain.Units[aMain.Units[uID].TargetID].UnitData.Behavior == aMain.Units[uID].Weapons[WeaponID].ExtraDmgTarget)
                    {
                        Damage += aMain.Units[uID].Weapons[WeaponID].WExtraDamage;
                    }
                }

                // Plasma_Cannon on a Manticore gains +3 before armor is subtracted. This bonus
                // appears only in this Projectile branch.
                if (aMain.Units[uID].Weapons[WeaponID].WeaponName == "Plasma_Cannon" && aMain.Units[uID].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Manticore)
                {
                    Damage += 3;
                }

                if (!aMain.Units[uID].Weapons[WeaponID].ArmorPiercing)
                {
                    Damage -= aMain.Units[aMain.Units[uID].TargetID].Armor;
                }
                // Every hit deals at least 1 damage, however high the armor.
                if (Damage <= 0)
                    Damage = 1;

                // Ends true when either the shooter or the target is out of fog, and stays false
                // only when both are in fog.
                bool BothNotInFog = false;

                if (!aMain.Units[uID].IsInFog)
                {
                    BothNotInFog = true;
                }

                if (!aMain.Units[aMain.Units[uID].TargetID].IsInFog)
                {
                    BothNotInFog = true;
                }

                aMain.Projectiles.Shoot(uID, Damage, aMain.Units[uID].Weapons[WeaponID].ProjectileTexture, WeaponID, BothNotInFog, aMain.Units[uID].WepObj[WeaponID].World);
            }

            // Hitscan from a transform. The origin is EffectTransform taken through the unit's
            // World matrix, or HeadPos when a tank set one. The target effect sits 40 above the
            // target with no jitter, and damage comes off the target's HP immediately.
            if (WeaponEffectType == WeaponEffectType.TransformBased)
            {
                // Sndoooo
                Vector3 WPos = aMain.Units[uID].RealPos;
                WPos.Y = 0;
                Vector3 CPos = aMain.GameCam.Position;
                CPos.Y = 0;

                if (!aMain.Units[uID].IsInFog && Utility.Distance(WPos, CPos) < 2000)
                {
                    PlayWeaponSnd(aMain.Units[uID].Weapons[WeaponID].SoundID, WPos, CPos);
                }

                // EffectTransform is a local offset, placed through the unit's World matrix rather
                // than the weapon object's.
                Vector3 RealPos = Vector3.Transform(aMain.Units[uID].Weapons[WeaponID].EffectTransform, aMain.Units[uID].World);

                // HeadPos is still Zero for any non-tank unit, so only tank models replace the
                // EffectTransform origin.
                if (HeadPos != Vector3.Zero)
                {
                    RealPos = HeadPos;
                }

                Vector3 TPos = aMain.Units[aMain.Units[uID].TargetID].RealPos;
                TPos.Y += 40;

                if (!aMain.Units[uID].IsInFog && aMain.Units[uID].currentContainmentType != ContainmentType.Disjoint)
                {
                    aMain.PEffects.UpdateEffect(aMain.Units[uID].Weapons[WeaponID].InitialParticleEffect, RealPos);
                }

                // The impact effect depends on the target's own fog and containment state, whether
                // or not the shooter is visible.
                if (!aMain.Units[aMain.Units[uID].TargetID].IsInFog && aMain.Units[aMain.Units[uID].TargetID].currentContainmentType != ContainmentType.Disjoint)
                {
                    aMain.PEffects.UpdateEffect(aMain.Units[uID].Weapons[WeaponID].TargetParticleEffect, TPos);
                }

                int Damage = aMain.Units[uID].Weapons[WeaponID].WDamage;

                if (aMain.Units[uID].Weapons[WeaponID].UseExtraDamageModel)
                {
                    if (aMain.Units[aMain.Units[uID].TargetID].UnitData.Behavior == aMain.Units[uID].Weapons[WeaponID].ExtraDmgTarget)
                    {
                        Damage += aMain.Units[uID].Weapons[WeaponID].WExtraDamage;
                    }
                }

                if (!aMain.Units[uID].Weapons[WeaponID].ArmorPiercing)
                {
                    Damage -= aMain.Units[aMain.Units[uID].TargetID].Armor;
                }
                if (Damage <= 0)
                    Damage = 1;

                aMain.Units[aMain.Units[uID].TargetID].HP_Current -= Damage;

                // The two tests cover every case, so each hit overwrites LastDamageWasFromPlayer:
                // true when the shooter belongs to CurrentPlayer, false otherwise.
                if (aMain.Units[uID].Player == aMain.CurrentPlayer)
                {
                    aMain.Units[aMain.Units[uID].TargetID].LastDamageWasFromPlayer = true;
                }

                if (aMain.Units[uID].Player != aMain.CurrentPlayer)
                {
                    aMain.Units[aMain.Units[uID].TargetID].LastDamageWasFromPlayer = false;
                }
            }

            // Instant branch. It works like TransformBased, but the origin is 3.5 ahead of the
            // weapon object and the target point is jittered on X and Z.
            if (WeaponEffectType == WeaponEffectType.Instant)
            {
                // Sndoooo
                Vector3 WPos = aMain.Units[uID].RealPos;
                WPos.Y = 0;
                Vector3 CPos = aMain.GameCam.Position;
                CPos.Y = 0;

                if (!aMain.Units[uID].IsInFog && Utility.Distance(WPos, CPos) < 2000)
                {
                    PlayWeaponSnd(aMain.Units[uID].Weapons[WeaponID].SoundID, WPos, CPos);
                }

                // The origin has no fog fallback here; only the drawing of the start effect
                // depends on the shooter being visible.
                Vector3 RealPos = Vector3.Transform(new Vector3(0f, 0f, -3.5f), aMain.Units[uID].WepObj[WeaponID].World);

                Vector3 TPos = aMain.Units[aMain.Units[uID].TargetID].RealPos;
                TPos.Y += 40;
                // X and Z each get -20 plus a draw from 0 to 40, so the impact lands within ±20 of
                // the target centre; a draw of 10 gives -10.
                TPos.X = TPos.X - 20;
                TPos.X = TPos.X + Utility.RandomBetween(0, 40);
                TPos.Z = TPos.Z - 20;
                TPos.Z = TPos.Z + Utility.RandomBetween(0, 40);

                if (!aMain.Units[uID].IsInFog && aMain.Units[uID].currentContainmentType != ContainmentType.Disjoint)
                {
                    aMain.PEffects.UpdateEffect(aMain.Units[uID].Weapons[WeaponID].InitialParticleEffect, RealPos);
                }

                if (!aMain.Units[aMain.Units[uID].TargetID].IsInFog && aMain.Units[aMain.Units[uID].TargetID].currentContainmentType != ContainmentType.Disjoint)
                {
                    aMain.PEffects.UpdateEffect(aMain.Units[uID].Weapons[WeaponID].TargetParticleEffect, TPos);
                }

                int Damage = aMain.Units[uID].Weapons[WeaponID].WDamage;

                if (aMain.Units[uID].Weapons[WeaponID].UseExtraDamageModel)
                {
                    if (aMain.Units[aMain.Units[uID].TargetID].UnitData.Behavior == aMain.Units[uID].Weapons[WeaponID].ExtraDmgTarget)
                    {
                        Damage += aMain.Units[uID].Weapons[WeaponID].WExtraDamage;
                    }
                }

                if (!aMain.Units[uID].Weapons[WeaponID].ArmorPiercing)
                {
                    Damage -= aMain.Units[aMain.Units[uID].TargetID].Armor;
                }
                if (Damage <= 0)
                    Damage = 1;

                aMain.Units[aMain.Units[uID].TargetID].HP_Current -= Damage;

                if (aMain.Units[uID].Player == aMain.CurrentPlayer)
                {
                    aMain.Units[aMain.Units[uID].TargetID].LastDamageWasFromPlayer = true;
                }

                if (aMain.Units[uID].Player != aMain.CurrentPlayer)
                {
                    aMain.Units[aMain.Units[uID].TargetID].LastDamageWasFromPlayer = false;
                }
            }

            // Beam branch. It plays sound, draws a line projectile from the weapon tip to a
            // jittered target point, applies damage at once, and handles the Rail_Gun ring damage
            // and the Charger_Cannon heal.
            if (WeaponEffectType == WeaponEffectType.LineProjectile)
            {
                // Sndoooo
                Vector3 WPos = aMain.Units[uID].RealPos;
                WPos.Y = 0;
                Vector3 CPos = aMain.GameCam.Position;
                CPos.Y = 0;

                if (!aMain.Units[uID].IsInFog && Utility.Distance(WPos, CPos) < 2000)
                {
                    PlayWeaponSnd(aMain.Units[uID].Weapons[WeaponID].SoundID, WPos, CPos);
                }

                // The origin is 4 ahead of the weapon object, a little further than the 3.5 used
                // by the other branches; in fog it falls back to the unit's position.
                Vector3 RealPos = Vector3.Transform(new Vector3(0f, 0f, -4f), aMain.Units[uID].WepObj[WeaponID].World);

                if (aMain.Units[uID].IsInFog)
                {
                    RealPos = aMain.Units[uID].RealPos;
                }

                Vector3 TPos = aMain.Units[aMain.Units[uID].TargetID].RealPos;
                TPos.Y += 40;
                // Target jitter scales with the target's UnitSize: an offset of -UnitSize*20 plus
                // a draw from 0 to UnitSize*40. For UnitSize 2, that spans -40 to +40 around the
                // centre on each of X and Z.
                TPos.X = TPos.X - aMain.Units[aMain.Units[uID].TargetID].UnitData.UnitSize * 20;
                TPos.X = TPos.X + Utility.RandomBetween(0, aMain.Units[aMain.Units[uID].TargetID].UnitData.UnitSize * 40);
                TPos.Z = TPos.Z - aMain.Units[aMain.Units[uID].TargetID].UnitData.UnitSize * 20;
                TPos.Z = TPos.Z + Utility.RandomBetween(0, aMain.Units[aMain.Units[uID].TargetID].UnitData.UnitSize * 40);

                // Set when either end of the beam is visible; the line graphic is drawn only in
                // that case.
                bool BeamGFX = false;

                if (!aMain.Units[uID].IsInFog && aMain.Units[uID].currentContainmentType != ContainmentType.Disjoint)
                {
                    aMain.PEffects.UpdateEffect(aMain.Units[uID].Weapons[WeaponID].InitialParticleEffect, RealPos);
                    BeamGFX = true;
                }

                if (!aMain.Units[aMain.Units[uID].TargetID].IsInFog && aMain.Units[aMain.Units[uID].TargetID].currentContainmentType != ContainmentType.Disjoint)
                {
                    aMain.PEffects.UpdateEffect(aMain.Units[uID].Weapons[WeaponID].TargetParticleEffect, TPos);
                    BeamGFX = true;
                }

                // The two Shoot calls differ only in their final flag: true for Rail_Gun, false
                // for every other weapon.
                if (BeamGFX && aMain.Units[uID].Weapons[WeaponID].WeaponName != "Rail_Gun")
                {
                    aMain.LineProjectiles.Shoot(RealPos, TPos, aMain.Units[uID].Weapons[WeaponID].ProjectileTexture, aMain.Units[uID].Weapons[WeaponID].RotatingProjectile, aMain.Units[uID].Weapons[WeaponID].DisappearSpeed, false, uID, false);
                }

                if (BeamGFX && aMain.Units[uID].Weapons[WeaponID].WeaponName == "Rail_Gun")
                {
                    aMain.LineProjectiles.Shoot(RealPos, TPos, aMain.Units[uID].Weapons[WeaponID].ProjectileTexture, aMain.Units[uID].Weapons[WeaponID].RotatingProjectile, aMain.Units[uID].Weapons[WeaponID].DisappearSpeed, false, uID, true);
                }

                // Rail_Gun ring damage on this path. A unit is hit when it is non-null, not
                // Neutral in behavior, owned by a different player whose Control is not
                // ct_Neutral, and inside a flat ring around the target point.
                if (!BeamGFX && aMain.Units[uID].Weapons[WeaponID].WeaponName == "Rail_Gun")
                {
                    Vector3 TargetLocation = TPos;

                    for (int i = 0; i < aMain.Units.Length; ++i)
                    {
                        if (aMain.Units[i] != null && aMain.Units[i].UnitData.Behavior != UnitBehavior.Neutral && aMain.Units[i].Player != aMain.Units[uID].Player && aMain.Players[aMain.Units[i].Player].Control != ControlType.ct_Neutral)
                        {
                            // Distances ignore height. The outer radius is 320 and the inner one
                            // is the unit's own UnitSize*32, so for UnitSize 2 the ring runs from
                            // 64 to 320.
                            if (Utility.Distance(new Vector3(TargetLocation.X, 0, TargetLocation.Z), new Vector3(aMain.Units[i].RealPos.X, 0, aMain.Units[i].RealPos.Z)) < 320 &&
                                Utility.Distance(new Vector3(TargetLocation.X, 0, TargetLocation.Z), new Vector3(aMain.Units[i].RealPos.X, 0, aMain.Units[i].RealPos.Z)) > aMain.Units[i].UnitData.UnitSize * 32)
                            {
                                // Ring damage is WDamage minus the unit's Armor when that is
                                // positive, otherwise 1, and HP is then clamped at 0. For example,
                                // 30 against Armor 10 removes 20 HP, and against Armor 40 it
                                // removes 1. Every unit hit is flagged LastDamageWasFromPlayer,
                                // whoever fired.
                                if (aMain.Units[i].Armor < aMain.Units[uID].Weapons[0].WDamage)
                                {
                                    aMain.Units[i].HP_Current = aMain.Units[i].HP_Current - (aMain.Units[uID].Weapons[0].WDamage - aMain.Units[i].Armor);
                                }

                                if (aMain.Units[i].Armor >= aMain.Units[uID].Weapons[0].WDamage)
                                {
                                    aMain.Units[i].HP_Current -= 1;
                                }

                                if (aMain.Units[i].HP_Current < 0)
                                {
                                    aMain.Units[i].HP_Current = 0;
                                }

                                aMain.Units[i].LastDamageWasFromPlayer = true;
                            }
                        }
                    }
                }

                // The main target's damage follows the ring loop and uses the same steps as every
                // other branch.
                int Damage = aMain.Units[uID].Weapons[WeaponID].WDamage;

                if (aMain.Units[uID].Weapons[WeaponID].UseExtraDamageModel)
                {
                    if (aMain.Units[aMain.Units[uID].TargetID].UnitData.Behavior == aMain.Units[uID].Weapons[WeaponID].ExtraDmgTarget)
                    {
                        Damage += aMain.Units[uID].Weapons[WeaponID].WExtraDamage;
                    }
                }

                if (!aMain.Units[uID].Weapons[WeaponID].ArmorPiercing)
                {
                    Damage -= aMain.Units[aMain.Units[uID].TargetID].Armor;
                }
                if (Damage <= 0)
                    Damage = 1;

                aMain.Units[aMain.Units[uID].TargetID].HP_Current -= Damage;

                // Charger_Cannon heals its own unit by the damage dealt, capped at HP_Max. At 90
                // of 100 HP, a 15-damage hit heals to 105, which is then clamped to 100.
                if (aMain.Units[uID].Weapons[WeaponID].WeaponName == "Charger_Cannon")
                {
                    aMain.Units[uID].HP_Current += Damage;

                    if (aMain.Units[uID].HP_Current > aMain.Units[uID].HP_Max)
                    {
                        aMain.Units[uID].HP_Current = aMain.Units[uID].HP_Max;
                    }
                }

                if (aMain.Units[uID].Player == aMain.CurrentPlayer)
                {
                    aMain.Units[aMain.Units[uID].TargetID].LastDamageWasFromPlayer = true;
                }

                if (aMain.Units[uID].Player != aMain.CurrentPlayer)
                {
                    aMain.Units[aMain.Units[uID].TargetID].LastDamageWasFromPlayer = false;
                }
            }

            // Tank projectile branch. Damage works as in Projectile but without the Manticore
            // bonus. The origin comes from EffectTransform or HeadPos, and ShootDirectTransform
            // receives that position instead of a world matrix.
            if (WeaponEffectType == WeaponEffectType.TransformBased_Projectile)
            {
                // Sndoooo
                Vector3 WPos = aMain.Units[uID].RealPos;
                WPos.Y = 0;
                Vector3 CPos = aMain.GameCam.Position;
                CPos.Y = 0;

                if (!aMain.Units[uID].IsInFog && Utility.Distance(WPos, CPos) < 2000)
                {
                    PlayWeaponSnd(aMain.Units[uID].Weapons[WeaponID].SoundID, WPos, CPos);
                }

                // Projectile bolts
                Vector3 RealPos = Vector3.Transform(aMain.Units[uID].Weapons[WeaponID].EffectTransform, aMain.Units[uID].World);

                if (HeadPos != Vector3.Zero)
                {
                    RealPos = HeadPos;
                }

                if (!aMain.Units[uID].IsInFog && aMain.Units[uID].currentContainmentType != ContainmentType.Disjoint)
                {
                    aMain.PEffects.UpdateEffect(aMain.Units[uID].Weapons[WeaponID].InitialParticleEffect, RealPos);
                }

                int Damage = aMain.Units[uID].Weapons[WeaponID].WDamage;

                if (aMain.Units[uID].Weapons[WeaponID].UseExtraDamageModel)
                {
                    if (aMain.Units[aMain.Units[uID].TargetID].UnitData.Behavior == aMain.Units[uID].Weapons[WeaponID].ExtraDmgTarget)
                    {
                        Damage += aMain.Units[uID].Weapons[WeaponID].WExtraDamage;
                    }
                }

                if (!aMain.Units[uID].Weapons[WeaponID].ArmorPiercing)
                {
                    Damage -= aMain.Units[aMain.Units[uID].TargetID].Armor;
                }
                if (Damage <= 0)
                    Damage = 1;

                // Same rule as in the Projectile branch: false only when the shooter and the
                // target are both in fog.
                bool BothNotInFog = false;

                if (!aMain.Units[uID].IsInFog)
                {
                    BothNotInFog = true;
                }

                if (!aMain.Units[aMain.Units[uID].TargetID].IsInFog)
                {
                    BothNotInFog = true;
                }

                aMain.Projectiles.ShootDirectTransform(uID, Damage, aMain.Units[uID].Weapons[WeaponID].ProjectileTexture, WeaponID, BothNotInFog, RealPos);
            }

            // Tank beam branch. It matches LineProjectile in targeting, beam drawing and damage,
            // but takes its origin from EffectTransform or HeadPos, and it has no Rail_Gun ring
            // damage and no Charger_Cannon heal.
            if (WeaponEffectType == WeaponEffectType.TransformBased_LineProjectile)
            {
                // Sndoooo
                Vector3 WPos = aMain.Units[uID].RealPos;
                WPos.Y = 0;
                Vector3 CPos = aMain.GameCam.Position;
                CPos.Y = 0;

                if (!aMain.Units[uID].IsInFog && Utility.Distance(WPos, CPos) < 2000)
                {
                    PlayWeaponSnd(aMain.Units[uID].Weapons[WeaponID].SoundID, WPos, CPos);
                }

                // This origin is replaced by the unit position in fog only when HeadPos already
                // holds it through the tank fog fallback above.
                Vector3 RealPos = Vector3.Transform(aMain.Units[uID].Weapons[WeaponID].EffectTransform, aMain.Units[uID].World);

                if (HeadPos != Vector3.Zero)
                {
                    RealPos = HeadPos;
                }

                Vector3 TPos = aMain.Units[aMain.Units[uID].TargetID].RealPos;
                TPos.Y += 40;
                TPos.X = TPos.X - aMain.Units[aMain.Units[uID].TargetID].UnitData.UnitSize * 20;
                TPos.X = TPos.X + Utility.RandomBetween(0, aMain.Units[aMain.Units[uID].TargetID].UnitData.UnitSize * 40);
                TPos.Z = TPos.Z - aMain.Units[aMain.Units[uID].TargetID].UnitData.UnitSize * 20;
                TPos.Z = TPos.Z + Utility.RandomBetween(0, aMain.Units[aMain.Units[uID].TargetID].UnitData.UnitSize * 40);

                bool BeamGFX = false;

                if (!aMain.Units[uID].IsInFog && aMain.Units[uID].currentContainmentType != ContainmentType.Disjoint)
                {
                    aMain.PEffects.UpdateEffect(aMain.Units[uID].Weapons[WeaponID].InitialParticleEffect, RealPos);
                    BeamGFX = true;
                }

                if (!aMain.Units[aMain.Units[uID].TargetID].IsInFog && aMain.Units[aMain.Units[uID].TargetID].currentContainmentType != ContainmentType.Disjoint)
                {
                    aMain.PEffects.UpdateEffect(aMain.Units[uID].Weapons[WeaponID].TargetParticleEffect, TPos);
                    BeamGFX = true;
                }

                if (BeamGFX && aMain.Units[uID].Weapons[WeaponID].WeaponName != "Rail_Gun")
                {
                    aMain.LineProjectiles.Shoot(RealPos, TPos, aMain.Units[uID].Weapons[WeaponID].ProjectileTexture, aMain.Units[uID].Weapons[WeaponID].RotatingProjectile, aMain.Units[uID].Weapons[WeaponID].DisappearSpeed, false, uID, false);
                }

                if (BeamGFX && aMain.Units[uID].Weapons[WeaponID].WeaponName == "Rail_Gun")
                {
                    aMain.LineProjectiles.Shoot(RealPos, TPos, aMain.Units[uID].Weapons[WeaponID].ProjectileTexture, aMain.Units[uID].Weapons[WeaponID].RotatingProjectile, aMain.Units[uID].Weapons[WeaponID].DisappearSpeed, false, uID, true);
                }

                int Damage = aMain.Units[uID].Weapons[WeaponID].WDamage;

                if (aMain.Units[uID].Weapons[WeaponID].UseExtraDamageModel)
                {
                    if (aMain.Units[aMain.Units[uID].TargetID].UnitData.Behavior == aMain.Units[uID].Weapons[WeaponID].ExtraDmgTarget)
                    {
                        Damage += aMain.Units[uID].Weapons[WeaponID].WExtraDamage;
                    }
                }

                if (!aMain.Units[uID].Weapons[WeaponID].ArmorPiercing)
                {
                    Damage -= aMain.Units[aMain.Units[uID].TargetID].Armor;
                }
                if (Damage <= 0)
                    Damage = 1;

                aMain.Units[aMain.Units[uID].TargetID].HP_Current -= Damage;

                if (aMain.Units[uID].Player == aMain.CurrentPlayer)
                {
                    aMain.Units[aMain.Units[uID].TargetID].LastDamageWasFromPlayer = true;
                }

                if (aMain.Units[uID].Player != aMain.CurrentPlayer)
                {
                    aMain.Units[aMain.Units[uID].TargetID].LastDamageWasFromPlayer = false;
                }
            }
        }

        /// <summary>
        /// Plays hit reactions for unit uID and can change its HP: a research-enabled energy
        /// shield, a plain shield flash, a full block every other call for advanced shields, and
        /// blood for badly hurt troopers. A drop of HP_Current below HP_Last counts as a hit. The
        /// method shares EffectDelay with HandleParticles, which counts it down.
        /// </summary>
        public void DoDamageEffect(UnitType UnitData, int uID)
        {
            // Out-of-range or empty slots return before anything is read, so an invalid index does
            // nothing.
            if (uID < 0 || uID >= aMain.Units.Length || aMain.Units[uID] == null)
                return;

            // Owning player's research slot 2 enables this. A Light_Tank whose HP fell below
            // HP_Last regains 1 HP whenever EffectDelay has run out, and the delay is reset to 25.
            if (aMain.Players[aMain.Units[uID].Player].ResearchTechs[2])
            {
                if (!aMain.Units[uID].IsInFog && aMain.Units[uID].currentContainmentType != ContainmentType.Disjoint && UnitData.Unit_Identifier == TypeCollections.Unit_ID.Light_Tank
                    && aMain.Units[uID].HP_Current < aMain.Units[uID].HP_Last && aMain.Units[uID].EffectDelay <= 0)
                {
                    aMain.PEffects.UpdateEffect(Particle_Module.p_mEnergyShield, aMain.Units[uID].RealPos);
                    // Setting EffectDelay here also blocks the plain shield flash and the
                    // advanced-shield flash later in this call, because both require the delay to
                    // be 0 or less.
                    aMain.Units[uID].EffectDelay = 25;

                    aMain.Units[uID].HP_Current++;
                }
            }

            // Plain shields show a flash and play a sound at most once per 25 countdown steps;
            // they never change HP.
            if (!aMain.Units[uID].IsInFog && aMain.Units[uID].currentContainmentType != ContainmentType.Disjoint
                && aMain.Units[uID].Shield && aMain.Units[uID].EffectDelay <= 0)
            {
                aMain.PEffects.UpdateEffect(Particle_Module.p_mShield, aMain.Units[uID].RealPos);

                aMain.Audio.PlaySound(SoundEffectName.ShieldHit, 0f);

                aMain.Units[uID].EffectDelay = 25;
            }

            // Advanced shields flip DoDamage on every call, so every other call restores HP to
            // HP_Last and cancels that hit. EffectDelay limits the flash and sound but not the HP
            // restore, and the flip happens even when no damage was taken.
            if (!aMain.Units[uID].IsInFog && aMain.Units[uID].currentContainmentType != ContainmentType.Disjoint && aMain.Units[uID].AdvShield)
            {
                aMain.Units[uID].DoDamage = !aMain.Units[uID].DoDamage;

                if (!aMain.Units[uID].DoDamage)
                {
                    if (aMain.Units[uID].EffectDelay <= 0)
                    {
                        aMain.PEffects.UpdateEffect(Particle_Module.p_mIonShield, aMain.Units[uID].RealPos);

                        aMain.Audio.PlaySound(SoundEffectName.ShieldHit, 0f);

                        aMain.Units[uID].EffectDelay = 25;
                    }

                    aMain.Units[uID].HP_Current = aMain.Units[uID].HP_Last;
                }
            }

            // Blood shows below a third of HP_Max using integer division. With HP_Max 100 the
            // limit is 33, so 32 HP bleeds and 33 does not.
            if (!aMain.Units[uID].IsInFog && aMain.Units[uID].currentContainmentType != ContainmentType.Disjoint &&
                aMain.Units[uID].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Trooper && aMain.Units[uID].HP_Current < aMain.Units[uID].HP_Max / 3)
            {
                aMain.PEffects.UpdateEffect(Particle_Module.p_mBlood, aMain.Units[uID].RealPos);
            }
        }

        /// <summary>
        /// Per-unit ambient effects. It counts down EffectDelay; for finished structures it plays
        /// low-health explosions, fire, smoke and production flashes chosen by Unit_Identifier;
        /// then it adds smoke for Shardium and a mining glow for units carrying a load. Production
        /// buildings keep their own timers in Delay, Delay2, Delay3 and FlashID, which advance one
        /// step per call. uID is not range-checked here, so it must index a non-null unit.
        /// </summary>
        public void HandleParticles(UnitType UnitData, int uID)
        {
            // This is the only countdown of EffectDelay in this file, so the 25 set by
            // DoDamageEffect lasts 25 calls of this method.
            if (aMain.Units[uID].EffectDelay > 0)
                aMain.Units[uID].EffectDelay--;

            // All structure effects wait for full completion and for EffectDelay to reach 0, so a
            // shield flash pauses them for 25 steps.
            if (UnitData.Behavior == UnitBehavior.Structure && aMain.Units[uID].CompletionPercent == 100 && aMain.Units[uID].EffectDelay == 0)
            {
                // Explosions apply only to structures larger than size 1, and only while they are
                // out of fog.
                if (aMain.Units[uID].UnitData.UnitSize > 1 && !aMain.Units[uID].IsInFog)
                {
                    // ExplosionDelay counts down to 0, and when it reads 2 the current HP is saved
                    // in HP_Store. The next explosion therefore needs HP below that saved value,
                    // so a damaged structure taking no new damage stops exploding.
                    if (aMain.Units[uID].ExplosionDelay > 0)
                        aMain.Units[uID].ExplosionDelay--;

                    if (aMain.Units[uID].ExplosionDelay == 2)
                        aMain.Units[uID].HP_Store = aMain.Units[uID].HP_Current;

                    // Explodes at a fifth of HP_Max or below (HP_Max 1000 gives 200), once the
                    // delay is done and new damage has landed since the snapshot; each explosion
                    // resets the delay to 125.
                    if (aMain.Units[uID].HP_Current <= aMain.Units[uID].HP_Max / 5
                        && aMain.Units[uID].ExplosionDelay == 0
                        && aMain.Units[uID].HP_Current < aMain.Units[uID].HP_Store)
                    {
                        aMain.Units[uID].ExplosionDelay = 125;

                        Vector3 Pos = aMain.Units[uID].RealPos;

                        // The explosion point gets -UnitSize*24 plus a draw up to UnitSize*48 on X
                        // and Z, so a size-3 building spreads explosions within ±72 of its centre,
                        // 10 above it.
                        Pos.X = Pos.X - aMain.Units[uID].UnitData.UnitSize * 24;
                        Pos.X = Pos.X + Utility.RandomBetween(0, aMain.Units[uID].UnitData.UnitSize * 48);

                        Pos.Z = Pos.Z - aMain.Units[uID].UnitData.UnitSize * 24;
                        Pos.Z = Pos.Z + Utility.RandomBetween(0, aMain.Units[uID].UnitData.UnitSize * 48);

                        Pos.Y += 10;
                        aMain.PEffects.UpdateEffect(Particle_Module.p_mExplosion, Pos);

                        // Play snd
                        Vector3 WPos = aMain.Units[uID].RealPos;
                        WPos.Y = 0;
                        Vector3 CPos = aMain.GameCam.Position;
                        CPos.Y = 0;

                        // The explosion sound also needs HasExplosionSound and the same 2000-unit
                        // flat range as weapon sounds. It passes -0.7, 0.7 or 0 to PlaySound using
                        // PlayWeaponSnd's ±200 X test. RandomSfx is drawn but does not affect
                        // which call is made.
                        if (aMain.Units[uID].HasExplosionSound && Utility.Distance(WPos, CPos) < 2000)
                        {
                            float RandomSfx = Utility.RandomBetween(0f, 2f);

                            bool FoundSpot = false;

                            if (WPos.X < CPos.X - 200)
                            {
                                aMain.Audio.PlaySound(SoundEffectName.Explosion, -.7f);
                                FoundSpot = true;
                            }

                            if (WPos.X > CPos.X + 200)
                            {
                                aMain.Audio.PlaySound(SoundEffectName.Explosion, .7f);
                                FoundSpot = true;
                            }

                            if (!FoundSpot)
                            {
                                aMain.Audio.PlaySound(SoundEffectName.Explosion, 0f);
                            }
                        }
                    }
                }

                // Shardium mine. While it is powered, above a third of HP, and rendering with
                // exactly the three listed visibility flags, it emits two smoke plumes. The
                // equality test fails if any other flag is set or one is missing. At a third of HP
                // or below, three fires replace the smoke.
                if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Shardium_Mine)
                {
                    if (aMain.Units[uID].obj.Visibility == (ObjectVisibility.LocalIlluminationReflections | ObjectVisibility.Illuminable | ObjectVisibility.RenderShadowmap) &&
                        aMain.Units[uID].HP_Current > aMain.Units[uID].HP_Max / 3 && !aMain.modelEffects.PlayerUnpowered[aMain.Units[uID].Player])
                    {
                        Vector3 Pos = aMain.Units[uID].RealPos;

                        Pos.X += 5;
                        Pos.Z -= 75;
                        Pos.Y += 160;

                        aMain.PEffects.UpdateEffect(Particle_Module.p_mFactorySmoke, Pos);

                        Pos = aMain.Units[uID].RealPos;

                        Pos.X += 65;
                        Pos.Z -= 16;
                        Pos.Y += 160;

                        aMain.PEffects.UpdateEffect(Particle_Module.p_mFactorySmoke, Pos);
                    }

                    if (aMain.Units[uID].HP_Current <= aMain.Units[uID].HP_Max / 3)
                    {
                        Vector3 Pos = aMain.Units[uID].RealPos;

                        Pos.Y += 75;

                        aMain.PEffects.UpdateEffect(Particle_Module.p_mBuildingOnFire, Pos);

                        Pos = aMain.Units[uID].RealPos;

                        Pos.X = Pos.X - 60;
                        Pos.Z += 20;
                        Pos.Y += 40;
                        aMain.PEffects.UpdateEffect(Particle_Module.p_mBuildingOnFire, Pos);

                        Pos = aMain.Units[uID].RealPos;

                        Pos.X += 25;
                        Pos.Z -= 75;
                        Pos.Y += 80;
                        aMain.PEffects.UpdateEffect(Particle_Module.p_mBuildingOnFire, Pos);
                    }
                }

                // Fire offsets in this and the following building blocks are fixed positions
                // relative to RealPos for each model, all using the same threshold of one third of
                // HP_Max or below.
                if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Power_Plant && aMain.Units[uID].HP_Current <= aMain.Units[uID].HP_Max / 3)
                {
                    Vector3 Pos = aMain.Units[uID].RealPos;

                    Pos.X += 30;
                    Pos.Z += 15;
                    Pos.Y += 40;

                    aMain.PEffects.UpdateEffect(Particle_Module.p_mBuildingOnFire, Pos);

                    Pos = aMain.Units[uID].RealPos;

                    Pos.X -= 20;
                    Pos.Z -= 5;
                    Pos.Y += 40;
                    aMain.PEffects.UpdateEffect(Particle_Module.p_mBuildingOnFire, Pos);
                }

                // Storage reuses Pos for the second fire, so it sits 70 above the first, 100 above
                // the unit in total.
                if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Storage && aMain.Units[uID].HP_Current <= aMain.Units[uID].HP_Max / 3)
                {
                    Vector3 Pos = aMain.Units[uID].RealPos;

                    Pos.Y += 30;

                    aMain.PEffects.UpdateEffect(Particle_Module.p_mBuildingOnFire, Pos);
                    
                    Pos.Y += 70;

                    aMain.PEffects.UpdateEffect(Particle_Module.p_mBuildingOnFire, Pos);
                }

                if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Infantry_Barracks)
                {
                    if (aMain.Units[uID].HP_Current <= aMain.Units[uID].HP_Max / 3)
                    {
                        Vector3 Pos = aMain.Units[uID].RealPos;

                        Pos.X += 22;
                        Pos.Z -= 22;
                        Pos.Y += 80;
                        aMain.PEffects.UpdateEffect(Particle_Module.p_mBuildingOnFire, Pos);

                        Pos = aMain.Units[uID].RealPos;

                        Pos.X += 85;
                        Pos.Z += 15;
                        Pos.Y += 20;
                        aMain.PEffects.UpdateEffect(Particle_Module.p_mBuildingOnFire, Pos);

                        Pos = aMain.Units[uID].RealPos;

                        Pos.X += 55;
                        Pos.Z += 40;
                        Pos.Y += 20;
                        aMain.PEffects.UpdateEffect(Particle_Module.p_mBuildingOnFire, Pos);

                        Pos = aMain.Units[uID].RealPos;

                        Pos.X -= 55;
                        Pos.Z -= 40;
                        Pos.Y += 80;
                        aMain.PEffects.UpdateEffect(Particle_Module.p_mBuildingOnFire, Pos);
                    }

                    // Delay counts down by one each call. A production flash needs something in
                    // production, UsedPower not above MaxPower, and Delay at 0.
                    if (aMain.Units[uID].Delay > 0)
                    {
                        aMain.Units[uID].Delay -= 1;
                    }

                    if (aMain.Units[uID].ProductionPercent > 0 && aMain.Units[uID].ProducingID > -1
                        && aMain.Players[aMain.Units[uID].Player].UsedPower <= aMain.Players[aMain.Units[uID].Player].MaxPower
                        && aMain.Units[uID].Delay == 0)
                    {
                        // FlashID steps the flash across four fixed points on the barracks, one
                        // point per firing.
                        if (aMain.Units[uID].FlashID == 0)
                        {
                            Vector3 Pos = aMain.Units[uID].RealPos;

                            Pos.Y += 80;
                            Pos.Z -= 2;
                            Pos.X += 113;

                            // Players 1 to 4 each get their own particle type for the flash. Any
                            // other player number shows nothing, but the cycle still advances. The
                            // same mapping repeats at every flash point below.
                            if (aMain.Units[uID].Player == 1)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mIonStart, Pos);
                            }

                            if (aMain.Units[uID].Player == 2)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mPlasma_Turret, Pos);
                            }

                            if (aMain.Units[uID].Player == 3)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mHeavyLaserStart, Pos);
                            }

                            if (aMain.Units[uID].Player == 4)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mAV_Turret, Pos);
                            }
                        }

                        if (aMain.Units[uID].FlashID == 1)
                        {
                            Vector3 Pos = aMain.Units[uID].RealPos;

                            Pos.Y += 80;
                            Pos.Z += 30;
                            Pos.X += 80;

                            if (aMain.Units[uID].Player == 1)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mIonStart, Pos);
                            }

                            if (aMain.Units[uID].Player == 2)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mPlasma_Turret, Pos);
                            }

                            if (aMain.Units[uID].Player == 3)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mHeavyLaserStart, Pos);
                            }

                            if (aMain.Units[uID].Player == 4)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mAV_Turret, Pos);
                            }
                        }

                        if (aMain.Units[uID].FlashID == 2)
                        {
                            Vector3 Pos = aMain.Units[uID].RealPos;

                            Pos.Y += 80;
                            Pos.Z += 75;
                            Pos.X += 35;

                            if (aMain.Units[uID].Player == 1)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mIonStart, Pos);
                            }

                            if (aMain.Units[uID].Player == 2)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mPlasma_Turret, Pos);
                            }

                            if (aMain.Units[uID].Player == 3)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mHeavyLaserStart, Pos);
                            }

                            if (aMain.Units[uID].Player == 4)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mAV_Turret, Pos);
                            }
                        }
                        if (aMain.Units[uID].FlashID == 3)
                        {
                            Vector3 Pos = aMain.Units[uID].RealPos;

                            Pos.Y += 80;
                            Pos.Z += 107;
                            Pos.X += 2;

                            if (aMain.Units[uID].Player == 1)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mIonStart, Pos);
                            }

                            if (aMain.Units[uID].Player == 2)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mPlasma_Turret, Pos);
                            }

                            if (aMain.Units[uID].Player == 3)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mHeavyLaserStart, Pos);
                            }

                            if (aMain.Units[uID].Player == 4)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mAV_Turret, Pos);
                            }
                        }

                        // Each flash waits 20 calls for the next, so a full four-point sweep takes
                        // 80 calls.
                        aMain.Units[uID].Delay = 20;

                        aMain.Units[uID].FlashID += 1;

                        // Wraps after 3, giving the sequence 0, 1, 2, 3, 0 and so on.
                        if (aMain.Units[uID].FlashID > 3)
                        {
                            aMain.Units[uID].FlashID = 0;
                        }
                    }
                }

                if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Light_Factory)
                {
                    if (aMain.Units[uID].HP_Current <= aMain.Units[uID].HP_Max / 3)
                    {
                        Vector3 Pos = aMain.Units[uID].RealPos;

                        Pos.Y += 30;
                        Pos.Z += 90;
                        Pos.X += 70;
                        aMain.PEffects.UpdateEffect(Particle_Module.p_mBuildingOnFire, Pos);

                        Pos = aMain.Units[uID].RealPos;

                        Pos.X += 70;
                        Pos.Z -= 30;
                        Pos.Y += 40;
                        aMain.PEffects.UpdateEffect(Particle_Module.p_mBuildingOnFire, Pos);

                        Pos = aMain.Units[uID].RealPos;

                        Pos.X -= 60;
                        Pos.Z -= 10;
                        Pos.Y += 40;
                        aMain.PEffects.UpdateEffect(Particle_Module.p_mBuildingOnFire, Pos);
                    }

                    if (aMain.Units[uID].Delay > 0)
                    {
                        aMain.Units[uID].Delay -= 1;
                    }

                    // The light factory shows a single production puff instead of a flash cycle.
                    // The wait before the next puff is a draw between 8 and 12 truncated by the
                    // int cast, so a draw of 11.7 waits 11 calls.
                    if (aMain.Units[uID].ProductionPercent > 0 && aMain.Units[uID].ProducingID > -1
                        && aMain.Players[aMain.Units[uID].Player].UsedPower <= aMain.Players[aMain.Units[uID].Player].MaxPower
                        && aMain.Units[uID].Delay == 0)
                    {
                        Vector3 Pos = aMain.Units[uID].RealPos;

                        Pos.Y += 40;
                        Pos.Z += 55;
                        Pos.X += -45;
                        aMain.PEffects.UpdateEffect(Particle_Module.p_mFactory_Produce, Pos);

                        aMain.Units[uID].Delay = (int)Utility.RandomBetween(8, 12);
                    }
                }

                // Lab Effect
                if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Lab)
                {
                    if (aMain.Units[uID].HP_Current <= aMain.Units[uID].HP_Max / 3)
                    {
                        Vector3 Pos = aMain.Units[uID].RealPos;

                        Pos.Y += 30;
                        Pos.Z += 15;
                        Pos.X += 15;
                        aMain.PEffects.UpdateEffect(Particle_Module.p_mBuildingOnFire, Pos);

                        // Pos is not reset here, so the second fire is placed from the first: it
                        // ends 100 above the unit, 20 back on both X and Z from its centre.
                        Pos.Y += 70;
                        Pos.Z -= 35;
                        Pos.X -= 35;
                        aMain.PEffects.UpdateEffect(Particle_Module.p_mBuildingOnFire, Pos);
                    }

                    if (aMain.Units[uID].Delay > 0)
                    {
                        aMain.Units[uID].Delay -= 1;
                    }

                    if (aMain.Units[uID].ProductionPercent > 0 && aMain.Units[uID].ProducingID > -1
                        && aMain.Players[aMain.Units[uID].Player].UsedPower <= aMain.Players[aMain.Units[uID].Player].MaxPower
                        && aMain.Units[uID].Delay == 0)
                    {
                        // The lab flashes at points near the top of its model, in FlashID order
                        // and 15 calls apart, with the same player-to-particle mapping as the
                        // barracks.
                        if (aMain.Units[uID].FlashID == 0)
                        {
                            Vector3 Pos = aMain.Units[uID].RealPos;

                            Pos.Y += 140;
                            Pos.Z += 10;
                            Pos.X += 3;

                            if (aMain.Units[uID].Player == 1)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mIonStart, Pos);
                            }

                            if (aMain.Units[uID].Player == 2)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mPlasma_Turret, Pos);
                            }

                            if (aMain.Units[uID].Player == 3)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mHeavyLaserStart, Pos);
                            }

                            if (aMain.Units[uID].Player == 4)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mAV_Turret, Pos);
                            }
                        }

                        if (aMain.Units[uID].FlashID == 1)
                        {
                            Vector3 Pos = aMain.Units[uID].RealPos;

                            Pos.Y += 140;
                            Pos.Z += -20;
                            Pos.X += -27;

                            if (aMain.Units[uID].Player == 1)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mIonStart, Pos);
                            }

                            if (aMain.Units[uID].Player == 2)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mPlasma_Turret, Pos);
                            }

                            if (aMain.Units[uID].Player == 3)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mHeavyLaserStart, Pos);
                            }

                            if (aMain.Units[uID].Player == 4)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mAV_Turret, Pos);
                            }
                        }

                        if (aMain.Units[uID].FlashID == 2)
                        {
                            Vector3 Pos = aMain.Units[uID].RealPos;

                            Pos.Y += 165;
                            Pos.Z += -25;
                            Pos.X += -14;

                            if (aMain.Units[uID].Player == 1)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mIonStart, Pos);
                            }

                            if (aMain.Units[uID].Player == 2)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mPlasma_Turret, Pos);
                            }

                            if (aMain.Units[uID].Player == 3)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mHeavyLaserStart, Pos);
                            }

                            if (aMain.Units[uID].Player == 4)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mAV_Turret, Pos);
                            }
                        }

                        aMain.Units[uID].Delay = 15;

                        aMain.Units[uID].FlashID += 1;

                        if (aMain.Units[uID].FlashID > 3)
                        {
                            aMain.Units[uID].FlashID = 0;
                        }
                    }
                }


                if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Heavy_Factory)
                {
                    if (aMain.Units[uID].HP_Current <= aMain.Units[uID].HP_Max / 3)
                    {
                        Vector3 Pos = aMain.Units[uID].RealPos;

                        Pos.X += 85;
                        Pos.Z += 90;
                        Pos.Y += 50;
                        aMain.PEffects.UpdateEffect(Particle_Module.p_mBuildingOnFire, Pos);

                        Pos = aMain.Units[uID].RealPos;

                        Pos.X += -112;
                        Pos.Z += -5;
                        Pos.Y += 20;
                        aMain.PEffects.UpdateEffect(Particle_Module.p_mBuildingOnFire, Pos);

                        Pos = aMain.Units[uID].RealPos;

                        Pos.X += -55;
                        Pos.Z += -40;
                        Pos.Y += 20;
                        aMain.PEffects.UpdateEffect(Particle_Module.p_mBuildingOnFire, Pos);

                        Pos = aMain.Units[uID].RealPos;

                        Pos.X += 30;
                        Pos.Z += 30;
                        Pos.Y += 108;
                        aMain.PEffects.UpdateEffect(Particle_Module.p_mBuildingOnFire, Pos);
                    }

                    if (aMain.Units[uID].Delay > 0)
                    {
                        aMain.Units[uID].Delay -= 1;
                    }

                    // The heavy factory flashes at points along one side of its model, in FlashID
                    // order and 10 calls apart.
                    if (aMain.Units[uID].ProductionPercent > 0 && aMain.Units[uID].ProducingID > -1
                        && aMain.Players[aMain.Units[uID].Player].UsedPower <= aMain.Players[aMain.Units[uID].Player].MaxPower
                        && aMain.Units[uID].Delay == 0)
                    {
                        if (aMain.Units[uID].FlashID == 0)
                        {
                            Vector3 Pos = aMain.Units[uID].RealPos;

                            Pos.Y += 60;
                            Pos.Z += 30;
                            Pos.X += -70;

                            if (aMain.Units[uID].Player == 1)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mIonStart, Pos);
                            }

                            if (aMain.Units[uID].Player == 2)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mPlasma_Turret, Pos);
                            }

                            if (aMain.Units[uID].Player == 3)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mHeavyLaserStart, Pos);
                            }

                            if (aMain.Units[uID].Player == 4)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mAV_Turret, Pos);
                            }
                        }

                        if (aMain.Units[uID].FlashID == 1)
                        {
                            Vector3 Pos = aMain.Units[uID].RealPos;

                            Pos.Y += 60;
                            Pos.Z += 73;
                            Pos.X += -33;

                            if (aMain.Units[uID].Player == 1)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mIonStart, Pos);
                            }

                            if (aMain.Units[uID].Player == 2)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mPlasma_Turret, Pos);
                            }

                            if (aMain.Units[uID].Player == 3)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mHeavyLaserStart, Pos);
                            }

                            if (aMain.Units[uID].Player == 4)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mAV_Turret, Pos);
                            }
                        }
                        if (aMain.Units[uID].FlashID == 2)
                        {
                            Vector3 Pos = aMain.Units[uID].RealPos;

                            Pos.Y += 60;
                            Pos.Z += 107;
                            Pos.X += 3;

                            if (aMain.Units[uID].Player == 1)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mIonStart, Pos);
                            }

                            if (aMain.Units[uID].Player == 2)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mPlasma_Turret, Pos);
                            }

                            if (aMain.Units[uID].Player == 3)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mHeavyLaserStart, Pos);
                            }

                            if (aMain.Units[uID].Player == 4)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mAV_Turret, Pos);
                            }
                        }

                        aMain.Units[uID].Delay = 10;

                        aMain.Units[uID].FlashID += 1;

                        if (aMain.Units[uID].FlashID > 4)
                        {
                            aMain.Units[uID].FlashID = 0;
                        }
                    }
                }

                // Effects for landing pad
                if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Landing_Pad)
                {
                    if (aMain.Units[uID].HP_Current <= aMain.Units[uID].HP_Max / 3)
                    {
                        Vector3 Pos = aMain.Units[uID].RealPos;

                        Pos.X += -10;
                        Pos.Z += -65;
                        Pos.Y += 225;
                        aMain.PEffects.UpdateEffect(Particle_Module.p_mBuildingOnFire, Pos);

                        Pos = aMain.Units[uID].RealPos;

                        Pos.X += -10;
                        Pos.Z += 40;
                        Pos.Y += 175;
                        aMain.PEffects.UpdateEffect(Particle_Module.p_mBuildingOnFire, Pos);

                        Pos = aMain.Units[uID].RealPos;

                        Pos.X += -60;
                        Pos.Y += 80;
                        aMain.PEffects.UpdateEffect(Particle_Module.p_mBuildingOnFire, Pos);
                    }

                    // The landing pad runs three independent timers, each counted down on every
                    // call even when nothing is in production: Delay for sparks, Delay2 for a
                    // vertical column of flashes and Delay3 for the FlashID sweep.
                    if (aMain.Units[uID].Delay > 0)
                    {
                        aMain.Units[uID].Delay -= 1;
                    }

                    if (aMain.Units[uID].Delay2 > 0)
                    {
                        aMain.Units[uID].Delay2--;
                    }

                    if (aMain.Units[uID].Delay3 > 0)
                    {
                        aMain.Units[uID].Delay3--;
                    }

                    // The outer test has no Delay check here; each timer below gates its own
                    // effect, so several can fire in the same call.
                    if (aMain.Units[uID].ProductionPercent > 0 && aMain.Units[uID].ProducingID > -1
                        && aMain.Players[aMain.Units[uID].Player].UsedPower <= aMain.Players[aMain.Units[uID].Player].MaxPower)
                    {
                        if (aMain.Units[uID].Delay == 0)
                        {
                            Vector3 Pos = aMain.Units[uID].RealPos;

                            Pos.X += 85;
                            Pos.Z += 90;
                            Pos.Y += 120;
                            aMain.PEffects.UpdateEffect(Particle_Module.p_mSparks, Pos);

                            // Adds a second spark burst at the same point whenever the draw from 0
                            // to 100 exceeds 50.
                            if (Utility.RandomBetween(0, 100) > 50)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mSparks, Pos);
                            }

                            // The next sparks wait a random 100 to 300 calls after truncation.
                            aMain.Units[uID].Delay = (int)Utility.RandomBetween(100, 300);
                        }

                        // A column of three flashes at heights 122, 150 and 178 above the pad, at
                        // the same X and Z, repeated every 80 calls.
                        if (aMain.Units[uID].Delay2 == 0)
                        {
                            Vector3 Pos = aMain.Units[uID].RealPos;

                            Pos.Y += 122;
                            Pos.Z += -16;
                            Pos.X += -70;

                            if (aMain.Units[uID].Player == 1)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mIonStart, Pos);
                            }

                            if (aMain.Units[uID].Player == 2)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mPlasma_Turret, Pos);
                            }

                            if (aMain.Units[uID].Player == 3)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mHeavyLaserStart, Pos);
                            }

                            if (aMain.Units[uID].Player == 4)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mAV_Turret, Pos);
                            }

                            Pos = aMain.Units[uID].RealPos;

                            Pos.Y += 150;
                            Pos.Z += -16;
                            Pos.X += -70;

                            if (aMain.Units[uID].Player == 1)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mIonStart, Pos);
                            }

                            if (aMain.Units[uID].Player == 2)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mPlasma_Turret, Pos);
                            }

                            if (aMain.Units[uID].Player == 3)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mHeavyLaserStart, Pos);
                            }

                            if (aMain.Units[uID].Player == 4)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mAV_Turret, Pos);
                            }

                            Pos = aMain.Units[uID].RealPos;

                            Pos.Y += 178;
                            Pos.Z += -16;
                            Pos.X += -70;

                            if (aMain.Units[uID].Player == 1)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mIonStart, Pos);
                            }

                            if (aMain.Units[uID].Player == 2)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mPlasma_Turret, Pos);
                            }

                            if (aMain.Units[uID].Player == 3)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mHeavyLaserStart, Pos);
                            }

                            if (aMain.Units[uID].Player == 4)
                            {
                                aMain.PEffects.UpdateEffect(Particle_Module.p_mAV_Turret, Pos);
                            }

                            aMain.Units[uID].Delay2 = 80;
                        }

                        // Top sweep at height 230, 10 calls apart: FlashID 0 and 1 each light two
                        // points, and FlashID 2 lights one.
                        if (aMain.Units[uID].Delay3 == 0)
                        {
                            if (aMain.Units[uID].FlashID == 0)
                            {
                                Vector3 Pos = aMain.Units[uID].RealPos;

                                Pos.Y += 230;
                                Pos.Z += 84;
                                Pos.X += 48;

                                if (aMain.Units[uID].Player == 1)
                                {
                                    aMain.PEffects.UpdateEffect(Particle_Module.p_mIonStart, Pos);
                                }

                                if (aMain.Units[uID].Player == 2)
                                {
                                    aMain.PEffects.UpdateEffect(Particle_Module.p_mPlasma_Turret, Pos);
                                }

                                if (aMain.Units[uID].Player == 3)
                                {
                                    aMain.PEffects.UpdateEffect(Particle_Module.p_mHeavyLaserStart, Pos);
                                }

                                if (aMain.Units[uID].Player == 4)
                                {
                                    aMain.PEffects.UpdateEffect(Particle_Module.p_mAV_Turret, Pos);
                                }

                                Pos = aMain.Units[uID].RealPos;

                                Pos.Y += 230;
                                Pos.Z += 47;
                                Pos.X += 80;

                                if (aMain.Units[uID].Player == 1)
                                {
                                    aMain.PEffects.UpdateEffect(Particle_Module.p_mIonStart, Pos);
                                }

                                if (aMain.Units[uID].Player == 2)
                                {
                                    aMain.PEffects.UpdateEffect(Particle_Module.p_mPlasma_Turret, Pos);
                                }

                                if (aMain.Units[uID].Player == 3)
                                {
                                    aMain.PEffects.UpdateEffect(Particle_Module.p_mHeavyLaserStart, Pos);
                                }

                                if (aMain.Units[uID].Player == 4)
                                {
                                    aMain.PEffects.UpdateEffect(Particle_Module.p_mAV_Turret, Pos);
                                }
                            }

                            if (aMain.Units[uID].FlashID == 1)
                            {
                                Vector3 Pos = aMain.Units[uID].RealPos;

                                Pos.Y += 230;
                                Pos.Z += 118;
                                Pos.X += 72;

                                if (aMain.Units[uID].Player == 1)
                                {
                                    aMain.PEffects.UpdateEffect(Particle_Module.p_mIonStart, Pos);
                                }

                                if (aMain.Units[uID].Player == 2)
                                {
                                    aMain.PEffects.UpdateEffect(Particle_Module.p_mPlasma_Turret, Pos);
                                }

                                if (aMain.Units[uID].Player == 3)
                                {
                                    aMain.PEffects.UpdateEffect(Particle_Module.p_mHeavyLaserStart, Pos);
                                }

                                if (aMain.Units[uID].Player == 4)
                                {
                                    aMain.PEffects.UpdateEffect(Particle_Module.p_mAV_Turret, Pos);
                                }

                                Pos = aMain.Units[uID].RealPos;

                                Pos.Y += 230;
                                Pos.Z += 83;
                                Pos.X += 107;

                                if (aMain.Units[uID].Player == 1)
                                {
                                    aMain.PEffects.UpdateEffect(Particle_Module.p_mIonStart, Pos);
                                }

                                if (aMain.Units[uID].Player == 2)
                                {
                                    aMain.PEffects.UpdateEffect(Particle_Module.p_mPlasma_Turret, Pos);
                                }

                                if (aMain.Units[uID].Player == 3)
                                {
                                    aMain.PEffects.UpdateEffect(Particle_Module.p_mHeavyLaserStart, Pos);
                                }

                                if (aMain.Units[uID].Player == 4)
                                {
                                    aMain.PEffects.UpdateEffect(Particle_Module.p_mAV_Turret, Pos);
                                }
                            }

                            if (aMain.Units[uID].FlashID == 2)
                            {
                                Vector3 Pos = aMain.Units[uID].RealPos;

                                Pos.Y += 230;
                                Pos.Z += 117;
                                Pos.X += 108;

                                if (aMain.Units[uID].Player == 1)
                                {
                                    aMain.PEffects.UpdateEffect(Particle_Module.p_mIonStart, Pos);
                                }

                                if (aMain.Units[uID].Player == 2)
                                {
                                    aMain.PEffects.UpdateEffect(Particle_Module.p_mPlasma_Turret, Pos);
                                }

                                if (aMain.Units[uID].Player == 3)
                                {
                                    aMain.PEffects.UpdateEffect(Particle_Module.p_mHeavyLaserStart, Pos);
                                }

                                if (aMain.Units[uID].Player == 4)
                                {
                                    aMain.PEffects.UpdateEffect(Particle_Module.p_mAV_Turret, Pos);
                                }
                            }

                            aMain.Units[uID].Delay3 = 10;

                            aMain.Units[uID].FlashID += 1;

                            if (aMain.Units[uID].FlashID > 4)
                            {
                                aMain.Units[uID].FlashID = 0;
                            }
                        }
                    }
                }

                // The turret center and the jamming node share one two-fire layout, with fires 30
                // and 100 above the centre.
                if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Turret_Center || 
                    UnitData.Unit_Identifier == TypeCollections.Unit_ID.Jamming_Node)
                {
                    if (aMain.Units[uID].HP_Current <= aMain.Units[uID].HP_Max / 3)
                    {
                        Vector3 Pos = aMain.Units[uID].RealPos;

                        Pos.Y += 30;
                        aMain.PEffects.UpdateEffect(Particle_Module.p_mBuildingOnFire, Pos);
                        
                        Pos.Y += 70;
                        aMain.PEffects.UpdateEffect(Particle_Module.p_mBuildingOnFire, Pos);
                    }
                }

                // Each of the three turret types places a single fire at its own position, with no
                // offset.
                if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.A_Vehicle_Turret)
                {
                    if (aMain.Units[uID].HP_Current <= aMain.Units[uID].HP_Max / 3)
                    {
                        Vector3 Pos = aMain.Units[uID].RealPos;

                        aMain.PEffects.UpdateEffect(Particle_Module.p_mBuildingOnFire, Pos);
                    }
                }

                if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.A_Infantry_Turret)
                {
                    if (aMain.Units[uID].HP_Current <= aMain.Units[uID].HP_Max / 3)
                    {
                        Vector3 Pos = aMain.Units[uID].RealPos;

                        aMain.PEffects.UpdateEffect(Particle_Module.p_mBuildingOnFire, Pos);
                    }
                }

                if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.A_Air_Turret)
                {
                    if (aMain.Units[uID].HP_Current <= aMain.Units[uID].HP_Max / 3)
                    {
                        Vector3 Pos = aMain.Units[uID].RealPos;

                        aMain.PEffects.UpdateEffect(Particle_Module.p_mBuildingOnFire, Pos);
                    }
                }
            }

            // Shardium smoke runs for every Shardium unit outside the structure block, so
            // completion, fog and EffectDelay do not affect it.
            if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Shardium)
            {
                Vector3 Pos = aMain.Units[uID].RealPos;

                aMain.PEffects.UpdateEffect(Particle_Module.p_mShardiumSmoke, Pos);
            }

            // Units carrying a load show a mining-start glow at the tool. Two-weapon models offset
            // it 2.5 sideways from the first weapon object; one-weapon models place it 4.5
            // straight ahead.
            if (UnitData.Behavior != UnitBehavior.Structure && UnitData.Behavior != UnitBehavior.Neutral && aMain.Units[uID].Mined > 0)
            {
                Vector3 Pos = Vector3.Zero;

                if (aMain.Units[uID].WepObj.Length == 2)
                {
                    Pos = Vector3.Transform(new Vector3(2.5f, 0f, -4.5f), aMain.Units[uID].WepObj[0].World);
                }

                if (aMain.Units[uID].WepObj.Length == 1)
                {
                    Pos = Vector3.Transform(new Vector3(0f, 0f, -4.5f), aMain.Units[uID].WepObj[0].World);
                }

                aMain.PEffects.UpdateEffect(Particle_Module.p_mMiningStart, Pos);
            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }
    }
}
