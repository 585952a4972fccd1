/*
 * Advances one game unit by a single frame. The Update override of this partial Unit component
 * reads and writes state that OurMain shares with every unit: the Units array (indexed by uID,
 * TargetID, ConstructedBy and MineID), the per-player records, and the 128×128 WalkableTiles and
 * FlyTiles grids in which units reserve tiles by writing their ThisID. After clamping the frame
 * time, the self-destruct timer, the charge effect, healing and forced-fire steps run in every
 * state. When PauseUnitBehavior is set, only rotation, culling, animation and thrusters follow
 * before an early return. Otherwise the unit runs, in order, status timers, patrolling, guide
 * lines, construction, the production and research queue, mining trips, enemy detection, target
 * acquisition, firing, waypoint movement with path repair, and match rules; targets are chosen
 * before the combat block reads them, and Moved is read before the movement step clears and
 * recomputes it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Effects;
using SynapseGaming.LightingSystem.Rendering;
using SgMotion;
using SgMotion.Controllers;
using PathFinding;
using System.Xml.Serialization;
using SynapseGaming.LightingSystem.Lights;
using SynapseGaming.LightingSystem.Shadows;
using Engine.Audio;
using Meridian___New_World.Engine.GUI;

namespace Meridian___New_World.Engine.Elements
{
    public partial class Unit : DrawableGameComponent
    {
        /// <summary>
        /// The game calls this once per frame for each unit registered in its Components
        /// collection; produced units are added to that collection when they spawn further down.
        /// The method can return early in two places: when the self-destruct countdown expires and
        /// at the end of the paused-behavior path. Both returns skip every later step, including
        /// base.Update and the NMERotation increment.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // uID is this unit's slot in OurMain.Units, and shots, target links and construction
            // links all refer to units by that slot. It is resolved lazily by reference, and
            // Array.IndexOf returns -1 while the unit is not yet stored in the array, so the
            // lookup simply repeats on later frames until it succeeds.
            if (uID == -1)
            {
                uID = Array.IndexOf(OurMain.Units, this);
            }

            // AnimSetDelay counts frames rather than seconds and stops at zero; it drops by one on
            // every call, whatever the frame time.
            if (AnimSetDelay > 0)
            {
                AnimSetDelay--;
            }

            #region Update Timings

            // Every timer below uses this clamped value, so a long stall cannot make timers jump.
            // For example, a 0.5 s hitch is treated as 0.1 s, and cooldowns, regeneration and
            // countdowns then advance by at most 0.1 s per frame. Skeletal animation controllers
            // are the exception: they are updated with the raw gameTime.ElapsedGameTime.
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (elapsed > 0.1f)
                elapsed = 0.1f;

            // TotalTime holds the absolute game clock in seconds, not the clamped step.
            TotalTime = (float)gameTime.TotalGameTime.TotalSeconds;

            #endregion

            #region Update Self-Destruct Timer

            // The countdown runs at 0.7 of real time, so a CountDown of 5 takes about 7.1 s of
            // play to expire.
            if (CountDown > 0)
            {
                CountDown -= elapsed * .7f;

                // CoundDownLast keeps the previous frame's truncated whole value. Comparing it
                // with the new truncated value detects each whole-number boundary crossed.
                CoundDownLast = CountDownInt;

                CountDownInt = (int)CountDown;

                // The alarm sounds once per whole step, and only for the local player's selected
                // unit. For example, CountDown 3.05 minus 0.07 gives 2.98, so CountDownInt falls
                // from 3 to 2 and the alarm plays.
                if (CoundDownLast > CountDownInt && Player == OurMain.CurrentPlayer && Selected)
                {
                    OurMain.Audio.PlaySound(SoundEffectName.Alarm, 0f);
                }

                // At expiry both HP fields are forced to zero and the method returns at once. No
                // further behavior, movement or base update happens for this frame, and whatever
                // code watches HP_Current handles the destruction.
                if (CountDown <= 0)
                {
                    HP_Current = 0;
                    HP_Last = 0;

                    return;
                }
            }

            #endregion

            #region Update Vanguard's Charged Effect

            // Only the Vanguard type has the charged overlay model, and the overlay is hidden by
            // default on every frame. It is shown only while the weapon is ready (FireDelay at or
            // below zero) and the unit is out of fog, so it disappears as soon as a shot resets
            // FireDelay.
            if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Vanguard)
            {
                // Hide as default.
                VanguardChargedObj.Visibility = ObjectVisibility.None;

                // FireDelay is set to ShotDelay after each Vanguard shot and counts down in the
                // fire-charge section, so this condition marks the interval during which the
                // Vanguard may fire again.
                if (FireDelay <= 0 && !IsInFog)
                {
                    // Reset visibility.
                    VanguardChargedObj.Visibility = ObjectVisibility.Rendered;

                    // Override world matrix.

                    // Setup world position.

                    Vector3 wepOffset = UnitData.WepTransform;

                    // The weapon mount offset is lowered by 8 model units before World converts it
                    // to a world position, so the glow sits below the mount point defined in
                    // UnitData.
                    wepOffset.Y -= 8;

                    Vector3 loc = Vector3.Transform(wepOffset, World);

                    // .. Then create rotation.

                    float cRotation = MathHelper.ToRadians(HeadRotation + 90);

                    // The overlay is positioned from the absolute transform of the charged model's
                    // first skeleton bone, looked up by that bone's name.
                    string vanguardBoneIdx = VanguardCharged.SkeletonBones[0].Name;

                    // With XNA row-vector matrices the factors apply left to right: the bone pose,
                    // then a uniform scale of UnitSize × ModelScale × 0.1, then a Y rotation that
                    // follows the head angle plus 90 degrees, then the translation to the mount
                    // point. The overlay therefore turns with the turret head, not the body.
                    Matrix vanguardPrize = VanguardAnimControl.GetBoneAbsoluteTransform(vanguardBoneIdx) * Matrix.CreateScale(UnitData.UnitSize * UnitData.ModelScale * 0.1f) *
                        Matrix.CreateRotationY(cRotation) * Matrix.CreateTranslation(loc);

                    VanguardChargedObj.World = vanguardPrize;

                    // The skin bones are handed to the render object before the controller
                    // advances by this frame's unclamped elapsed time.
                    VanguardChargedObj.SkinBones = VanguardAnimControl.SkinnedBoneTransforms;

                    VanguardAnimControl.Update(gameTime.ElapsedGameTime, Matrix.Identity);
                }
            }

            #endregion

            #region Update Trooper Regen

            // Healing applies to Troopers once their owner holds research tech 7, and always to
            // the two named trooper variants. Each unit type enters at most one of the three
            // regeneration blocks, so sharing the RegenRate accumulator does not mix their timers.
            if ((UnitData.Unit_Identifier == TypeCollections.Unit_ID.Trooper && OurMain.Players[Player].ResearchTechs[7]) ||
                UnitData.Unit_Identifier == TypeCollections.Unit_ID.Daniel_Hanson_Trooper ||
                UnitData.Unit_Identifier == TypeCollections.Unit_ID.Jenny_Reed_Trooper)
            {
                RegenRate += elapsed;

                // Once the accumulator reaches 1 s it resets to zero rather than subtracting 1, so
                // the excess is dropped. For example, 1.05 s becomes 0, not 0.05.
                if (RegenRate >= 1.0f)
                {
                    RegenRate = 0f;

                    // Self-healing adds 1 HP per second and stops at HP_Max. HP_Last is kept equal
                    // to HP_Current whenever HP changes here.
                    if (HP_Current < HP_Max)
                    {
                        HP_Current++;

                        HP_Last = HP_Current;
                    }

                    // The Jenny Reed variant also heals allies on each 1 s tick. This inner loop
                    // scans the whole Units array.
                    if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Jenny_Reed_Trooper)
                        for (int i = 0; i < OurMain.Units.Length; i++)
                        {
                            // Allies qualify when they have the same owner, are neither structures
                            // nor neutral objects, are not this unit (compared by ThisID), are
                            // hurt, and lie within 2.5 grid spacings measured on the ground plane
                            // with heights ignored.
                            if (OurMain.Units[i] != null && OurMain.Units[i].Player == Player && OurMain.Units[i].UnitData.Behavior != UnitBehavior.Structure &&
                                OurMain.Units[i].UnitData.Behavior != UnitBehavior.Neutral && OurMain.Units[i].ThisID != ThisID &&
                                Utility.Distance(new Vector3(RealPos.X, 0, RealPos.Z), new Vector3(OurMain.Units[i].RealPos.X, 0, OurMain.Units[i].RealPos.Z)) < GridSpacing * 2.5f &&
                                OurMain.Units[i].HP_Current < OurMain.Units[i].HP_Max)
                            {
                                // Allies gain 3 HP per tick, and the result is clamped to HP_Max.
                                // For example, an ally at 98 of 100 would reach 101 and is set
                                // back to 100.
                                OurMain.Units[i].HP_Current += 3;

                                if (OurMain.Units[i].HP_Current > OurMain.Units[i].HP_Max)
                                {
                                    OurMain.Units[i].HP_Current = OurMain.Units[i].HP_Max;
                                }

                                OurMain.Units[i].HP_Last = OurMain.Units[i].HP_Current;
                            }
                        }
                }
            }

            #endregion

            #region Update Scout Regen

            // Scouts heal only when their owner holds research tech 8, which is set when research
            // item 108 completes. Unlike troopers, the scout never heals itself.
            if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Scout && OurMain.Players[Player].ResearchTechs[8])
            {
                RegenRate += elapsed;

                if (RegenRate >= 2.0f)
                {
                    RegenRate = 0f;

                    // Every 2 s, each hurt, non-structure, non-neutral ally of the same owner
                    // within 2.5 grid spacings on the ground plane gains 1 HP. Allies already at
                    // full health are skipped by the HP_Current < HP_Max test.
                    for (int i = 0; i < OurMain.Units.Length; i++)
                    {
                        if (OurMain.Units[i] != null && OurMain.Units[i].Player == Player && OurMain.Units[i].UnitData.Behavior != UnitBehavior.Structure &&
                            OurMain.Units[i].UnitData.Behavior != UnitBehavior.Neutral && OurMain.Units[i].ThisID != ThisID &&
                            Utility.Distance(new Vector3(RealPos.X, 0, RealPos.Z), new Vector3(OurMain.Units[i].RealPos.X, 0, OurMain.Units[i].RealPos.Z)) < GridSpacing * 2.5f &&
                            OurMain.Units[i].HP_Current < OurMain.Units[i].HP_Max)
                        {
                            OurMain.Units[i].HP_Current += 1;

                            OurMain.Units[i].HP_Last = OurMain.Units[i].HP_Current;
                        }
                    }
                }
            }

            #endregion

            #region Update Heavy-Chimera Regen

            // Heavy Chimeras with research tech 10 use RegenRate as a volley timer for anti-air
            // rockets, not for healing.
            if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Heavy_Chimera && OurMain.Players[Player].ResearchTechs[10])
            {
                RegenRate += elapsed;

                // The wait before the next volley is redrawn from 2.5–3.5 s after each firing, so
                // volleys are irregular. The timer resets even when no target is found.
                if (RegenRate >= RegenTarget)
                {
                    RegenRate = 0;

                    RegenTarget = Utility.RandomBetween(2.5f, 3.5f);

                    for (int i = 0; i < OurMain.Units.Length; i++)
                    {
                        // The first airborne unit in array order that is hostile, owned by a
                        // non-neutral player and within 8 grid spacings on the ground plane is
                        // chosen; it need not be the nearest such unit.
                        if (OurMain.Units[i] != null && OurMain.Units[i].Player != Player && OurMain.Units[i].UnitData.Behavior == UnitBehavior.Airborne &&
                            OurMain.Players[OurMain.Units[i].Player].Control != ControlType.ct_Neutral &&
                            Utility.Distance(new Vector3(RealPos.X, 0, RealPos.Z), new Vector3(OurMain.Units[i].RealPos.X, 0, OurMain.Units[i].RealPos.Z)) < (GridSpacing * 8))
                        {
                            // Both the source and the listener positions are flattened to height 0
                            // before the rocket sound is played, so height does not affect the
                            // distance between them.
                            Vector3 loc1 = RealPos;

                            loc1.Y = 0;

                            Vector3 loc2 = OurMain.GameCam.Position;

                            loc2.Y = 0;

                            OurMain.uEffects.PlayWeaponSnd(WeaponSoundID.Rocket, loc1, loc2);

                            // Two rockets are launched from mirrored offsets of ±0.1 on the unit's
                            // local X axis, converted to world space through World. The target is
                            // passed as the loop index i.
                            Vector3 shootPos = Vector3.Transform(new Vector3(0.1f, 0.2f, 0.1f), World);

                            OurMain.Projectiles.ShootWeaponType(uID, 3, @"Particles\Weapon_Rocket\" + "AA_Rocket", 4, true, shootPos, i);

                            shootPos = Vector3.Transform(new Vector3(-0.1f, 0.2f, 0.1f), World);

                            OurMain.Projectiles.ShootWeaponType(uID, 3, @"Particles\Weapon_Rocket\" + "AA_Rocket", 4, true, shootPos, i);

                            // The break limits each volley to a single target.
                            break;
                        }
                    }
                }
            }

            #endregion

            #region Check Forced To Shoot

            // A forced shot needs a target index inside the array that still holds a unit.
            // Movement and behavior state are ignored, so this block also runs while
            // PauseUnitBehavior is set.
            if (ForcedToShoot && TargetID > -1 && TargetID < OurMain.Units.Length && OurMain.Units[TargetID] != null)
            {
                TargetRotation = GetRotation(new Vector2(PosX, PosZ), new Vector2(OurMain.Units[TargetID].PosX, OurMain.Units[TargetID].PosZ));

                TargetHeadRotation = TargetRotation;

                // Non-tank models turn the whole body toward the target. Tank models turn the
                // head; if the head is more than 10 degrees off, the body also turns, at a third
                // of the head speed.
                if (!UnitData.IsTankModel)
                {
                    RotateModelForAttack(UnitData.RotateSpeed, elapsed);
                }

                if (UnitData.IsTankModel)
                {
                    RotateModelForAttack(UnitData.TankHeadRotSpeed, elapsed);

                    if (Vector2.Distance(new Vector2(HeadRotation, 0), new Vector2(TargetHeadRotation, 0)) > 10f)
                    {
                        RotateModel(UnitData.TankHeadRotSpeed / 3, elapsed);
                    }
                }

                // The angles are compared as the absolute difference of two scalar degree values.
                // Firing waits until the gap is at most 10: for example, a head at 80 aiming at 95
                // is 15 off and holds fire.
                bool makeShot = true;

                if (UnitData.IsTankModel && Vector2.Distance(new Vector2(HeadRotation, 0), new Vector2(TargetHeadRotation, 0)) > 10f)
                {
                    makeShot = false;
                }

                if (!UnitData.IsTankModel && Vector2.Distance(new Vector2(Rotation, 0), new Vector2(TargetRotation, 0)) > 10f)
                {
                    makeShot = false;
                }

                // Animated units switch to clip 3 unless they are already in their idle reset clip
                // or "shooting1". This keeps an ongoing shooting animation from restarting on
                // every frame.
                if (UnitData.Animated && activeAnimationClip != ("idle" + UnitData.IdleToResetTo) && activeAnimationClip != "shooting1")
                {
                    SetAnim(3);
                }

                if (makeShot)
                {
                    // Each weapon slot has its own cooldown accumulator. A slot fires once its
                    // accumulated time exceeds FireRate × CooldownModifier plus the current random
                    // jitter. For example, FireRate 1.2, modifier 0.5 and jitter 0.1 fire after
                    // 0.7 s.
                    for (int i = 0; i < Weapons.Length; i++)
                    {
                        if (Weapons[i] != null)
                        {
                            Cooldown[i] += elapsed;

                            if (Cooldown[i] > (Weapons[i].FireRate * CooldownModifier) + Shoot_RandomFactor)
                            {
                                // The jitter for the next shot is redrawn between 0 and this
                                // weapon's RandomFactor before the shot is made.
                                Shoot_RandomFactor = Utility.RandomBetween(0.0f, Weapons[i].RandomFactor);

                                SetAnim(2);

                                OurMain.uEffects.Shoot(i, uID);

                                Cooldown[i] = 0;

                                // The forced order is cleared after the first slot fires, but the
                                // loop still goes on to later slots in the same frame, so any of
                                // them that are ready fire as well.
                                ForcedToShoot = false;
                            }
                        }
                    }
                }
            }

            #endregion

            // With PauseUnitBehavior set, the unit keeps only its visual upkeep: facing its move
            // target, culling, animation and thrusters. It then returns without running behavior,
            // production, combat or movement, and base.Update is skipped.
            if (OurMain.PauseUnitBehavior)
            {
                #region Update: Rotation.

                // The unit turns toward TargX/TargZ while a move is pending, but its position does
                // not change on this path.
                if (!ForcedToShoot && Moving)
                {
                    TargetRotation = GetRotation(new Vector2(PosX, PosZ), new Vector2(TargX, TargZ));

                    RotateModel(UnitData.RotateSpeed, elapsed);
                }

                #endregion

                // The view frustum is built from the camera's view × projection matrix. The unit
                // is tested as a sphere of radius 64 × UnitSize around RealPos.
                BoundingFrustum frustum = new BoundingFrustum(OurMain.GameCam.ViewMatrix * OurMain.GameCam.ProjectionMatrix);
                BoundingSphere sphere = new BoundingSphere(RealPos, 64 * UnitData.UnitSize);

                currentContainmentType = ContainmentType.Contains;
                // The frustum test returns Disjoint, Intersects or Contains. Later steps hide a
                // finished unit on Disjoint and play movement sounds only on Contains.
                currentContainmentType = frustum.Contains(sphere);

                UpdateParameters(gameTime, elapsed);

                if (UnitData.Animated)
                {
                    // Apply Animation.
                    obj.SkinBones = AnimControl.SkinnedBoneTransforms;

                    // The bone array is handed over before the controller advances by the
                    // unclamped frame time, the same order used in the charged-overlay step.
                    AnimControl.Update(gameTime.ElapsedGameTime, Matrix.Identity);
                }

                // Thruster 0 shows the moving exhaust and thruster 1 the idle one. The inactive
                // one is only ticked, so it keeps its own timing while only the other receives
                // this frame's UpdateThruster call with the owner's Player.
                if (UnitData.Behavior == UnitBehavior.Airborne)
                {
                    if (Moving)
                    {
                        OurMain.ThrusterHandler.UpdateThruster(Thrusters[0], Player, World, gameTime);
                        OurMain.ThrusterHandler.JustTick(Thrusters[1], World, gameTime);
                    }
                    if (!Moving)
                    {
                        OurMain.ThrusterHandler.UpdateThruster(Thrusters[1], Player, World, gameTime);
                        OurMain.ThrusterHandler.JustTick(Thrusters[0], World, gameTime);
                    }
                }

                // This return is what makes the paused path skip everything in the else branch and
                // the shared tail of the method.
                return;
            }
            else
            {
                // Don't allow airborne miners.
                if (UnitData.Behavior == UnitBehavior.Airborne)
                {
                    // Airborne units are never allowed to keep the Miner flag, so the mining,
                    // return-trip and construction-helper logic below cannot pick them.
                    Miner = false;
                }

                // Check for initial things
                if (CompletionPercent < 100 && IsInitialUnit)
                {
                    // A unit that is still under construction can no longer count as a pre-placed
                    // initial unit.
                    IsInitialUnit = false;
                }

                // Check if it's under attack
                if (UnderAttackDelay > 0)
                {
                    // UnderAttackDelay counts frames, not seconds. UnderAttack stays true until
                    // the count reaches zero, and the patrol logic reads that flag.
                    UnderAttackDelay--;

                    if (UnderAttackDelay <= 0)
                        UnderAttack = false;
                }

                #region Update Airborne's Thrusters Stuff

                // Update thrusters
                if (UnitData.Behavior == UnitBehavior.Airborne && !IsInFog)
                {
                    // The moving exhaust needs both an active path and Moved. At this point Moved
                    // still holds the previous frame's value, because the movement step clears and
                    // recomputes it later in this frame. A unit waiting for a blocked tile shows
                    // the idle exhaust instead.
                    if (Moving && Moved && !WaitTillItClearsUp)
                    {
                        OurMain.ThrusterHandler.UpdateThruster(Thrusters[0], Player, World, gameTime);
                        OurMain.ThrusterHandler.JustTick(Thrusters[1], World, gameTime);
                    }
                    if (!Moving || WaitTillItClearsUp)
                    {
                        OurMain.ThrusterHandler.UpdateThruster(Thrusters[1], Player, World, gameTime);
                        OurMain.ThrusterHandler.JustTick(Thrusters[0], World, gameTime);
                    }
                }

                #endregion

                #region Update Plasma.

                // Update Plasma.
                if (PlasmaActive > 0f)
                {
                    // PlasmaActive is the remaining burn time and PlasmaDelay the time until the
                    // next damage tick. When PlasmaDelay is 0 (it is zeroed when a burn ends), the
                    // first tick lands on the first frame of a new burn and later ticks follow
                    // about 1 s apart.
                    PlasmaActive -= elapsed;
                    PlasmaDelay -= elapsed;

                    if (PlasmaDelay <= 0)
                    {
                        PlasmaDelay = 1f;

                        // Each tick deals the base damage of weapon type 5. Vehicles also take
                        // that weapon's extra damage.
                        HP_Current -= TypeCollections.WeaponTypes[5].WDamage;

                        if (UnitData.Behavior == UnitBehavior.Vehicle)
                        {
                            HP_Current -= TypeCollections.WeaponTypes[5].WExtraDamage;
                        }

                        HP_Last = HP_Current;

                        // Display Damage Effect.
                        if (!IsInFog)
                        {
                            OurMain.PEffects.UpdateEffect(Particles.Particle_Module.p_mPlasmaDmg, RealPos);
                        }
                    }

                    // When the burn ends, both timers are zeroed, so this block is skipped until
                    // some other code sets PlasmaActive again.
                    if (PlasmaActive <= 0)
                    {
                        PlasmaActive = 0f;
                        PlasmaDelay = 0f;
                    }
                }

                #endregion

                #region Update: Patrolling Routine.

                // Check Patrol
                if (Patroling && !Moving)
                {
                    // PatrolDelay counts frames and only falls while the unit is standing still,
                    // so the random 300–500 pause starts only after the unit has arrived.
                    PatrolDelay--;

                    if (PatrolDelay <= 0)
                    {
                        // setDelay keeps the second branch from running in the same frame. Without
                        // it, a switch from "going to end" to "going to start" would immediately
                        // flip GoingToEnd back and re-route the unit to the end.
                        bool setDelay = false;

                        if (GoingToEnd)
                        {
                            PatrolDelay = (int)Utility.RandomBetween(300, 500);

                            setDelay = true;

                            GoingToEnd = false;

                            if (UnitData.Behavior != UnitBehavior.Airborne)
                            {
                                // Ground units path on WalkableTiles and airborne units on
                                // FlyTiles, on the 128-tile map. This split recurs for every move
                                // order in the method.
                                InitiateMovement(PatrolStart.PosX, PatrolStart.PosZ, OurMain.WalkableTiles, 128, true);
                            }
                            if (UnitData.Behavior == UnitBehavior.Airborne)
                            {
                                InitiateMovement(PatrolStart.PosX, PatrolStart.PosZ, OurMain.FlyTiles, 128, true);
                            }
                        }

                        // Reached only when the unit was heading to the start. It then leaves for
                        // PatrolEnd after choosing a new frame-based pause.
                        if (!GoingToEnd && !setDelay)
                        {
                            PatrolDelay = (int)Utility.RandomBetween(300, 500);

                            GoingToEnd = true;

                            if (UnitData.Behavior != UnitBehavior.Airborne)
                            {
                                InitiateMovement(PatrolEnd.PosX, PatrolEnd.PosZ, OurMain.WalkableTiles, 128, true);
                            }
                            if (UnitData.Behavior == UnitBehavior.Airborne)
                            {
                                InitiateMovement(PatrolEnd.PosX, PatrolEnd.PosZ, OurMain.FlyTiles, 128, true);
                            }
                        }
                    }
                }

                // Is it attacked while patroling?
                if (Patroling && UnderAttack)
                {
                    // Stop moving
                    StopMovement();

                    // Quit patroling
                    Patroling = false;
                }

                // Are there enemy units coming nearby?
                if (Patroling && OurMain.Players[Player].Control != ControlType.ct_Neutral)
                {
                    // Patrolling ends as soon as any hostile, non-neutral, non-structure unit is
                    // within UnitData.ViewRange / 3.8 tiles. For example, a range of 38 gives 10
                    // tiles. This uses the type's base range, not the per-unit ViewRange field
                    // that research raises, and there is no break, so StopMovement may run once
                    // for each unit found.
                    for (int i = 0; i < OurMain.Units.Length; i++)
                    {
                        if (OurMain.Units[i] != null && OurMain.Units[i].Player != Player &&
                            OurMain.Players[OurMain.Units[i].Player].Control != ControlType.ct_Neutral &&
                            OurMain.Units[i].UnitData.Behavior != UnitBehavior.Neutral &&
                            OurMain.Units[i].UnitData.Behavior != UnitBehavior.Structure &&
                            Vector2.Distance(new Vector2(PosX, PosZ), new Vector2(OurMain.Units[i].PosX, OurMain.Units[i].PosZ)) <= UnitData.ViewRange / 3.8f)
                        {
                            StopMovement();

                            Patroling = false;
                        }
                    }
                }

                #endregion

                #region Update Line To Rally Point.

                if (UnitData.CanProduce && Selected && Player == OurMain.CurrentPlayer)
                {
                    // The rally line is drawn only for the local player's selected production
                    // building, and only when the rally point lies outside the building's
                    // footprint.
                    bool continueOn = true;

                    // Check if one of the rally points is in one of this buildings grid spaces.
                    for (int x = -((UnitData.UnitSize - 1) / 2); x <= ((UnitData.UnitSize - 1) / 2); x++)
                    {
                        // The footprint spans offsets from −(UnitSize−1)/2 to +(UnitSize−1)/2
                        // using integer division. Size 3 gives −1..1 (a 3×3 area) and size 1 gives
                        // only the building's own tile; size 4 also gives −1..1.
                        for (int z = -((UnitData.UnitSize - 1) / 2); z <= ((UnitData.UnitSize - 1) / 2); z++)
                        {
                            // Tiles on the map edge (index 0) and tiles at 128 or beyond are left
                            // out of the footprint test.
                            if (PosX + x > 0 && PosX + x < 128 && PosZ + z > 0 && PosZ + z < 128)
                            {
                                if (RallyPoint.X == (PosX + x) && RallyPoint.Y == (PosZ + z))
                                {
                                    continueOn = false;
                                }
                            }
                        }
                    }

                    if (continueOn)
                    {
                        // A new line segment is fired every 0.4 s, 10 units above both ends. The
                        // rally point is converted from tile coordinates to world space by
                        // multiplying by GridSpacing.
                        RallyDelay -= elapsed;

                        if (RallyDelay <= 0f)
                        {
                            RallyDelay = 0.4f;

                            Vector3 vector1 = new Vector3(RealPos.X, RealPos.Y + 10, RealPos.Z);

                            Vector3 vector2 = new Vector3(RallyPoint.X * GridSpacing, RealPos.Y + 10, RallyPoint.Y * GridSpacing);

                            OurMain.LineProjectiles.Shoot(vector1, vector2, @"Particles\Rally_Line\" + "Rallyne", false, 1.0f, false, uID, false);
                        }
                    }
                }

                #endregion

                #region Update Unit Effects

                // Particle effects defined by the unit type are updated only while effects are
                // enabled and the unit is out of fog. uEffectsEnabled is turned off later in this
                // method while a finished unit is off-screen.
                if (uEffectsEnabled && !IsInFog) { OurMain.uEffects.HandleParticles(UnitData, uID); }

                #endregion

                #region Update Turret Line.

                // A selected local-player structure with linked turrets draws a link line to each
                // turret every 0.1 s. Entries whose slot is now empty are skipped here; the
                // self-correct step removes them from the list later.
                if (LinkedTurrets.Count > 0 && Selected && Player == OurMain.CurrentPlayer)
                {
                    TLDelay -= elapsed;

                    if (TLDelay <= 0)
                    {
                        TLDelay = 0.1f;

                        for (int i = 0; i < LinkedTurrets.Count; i++)
                        {
                            if (LinkedTurrets[i] < OurMain.Units.Length && OurMain.Units[LinkedTurrets[i]] != null)
                            {
                                Vector3 vector1 = new Vector3(RealPos.X, RealPos.Y + 10, RealPos.Z);

                                Vector3 vector2 = new Vector3(OurMain.Units[LinkedTurrets[i]].RealPos.X, OurMain.Units[LinkedTurrets[i]].RealPos.Y + 10, OurMain.Units[LinkedTurrets[i]].RealPos.Z);

                                OurMain.LineProjectiles.Shoot(vector1, vector2, @"Particles\Turret_Line\" + "TurretLine", false, 1.0f, false, uID, false);
                            }
                        }
                    }
                }

                #endregion

                #region Update Selection Circle's Rotation.

                if (SelRotation < 360f)
                {
                    // The selection ring advances in whole degrees: (int)(elapsed × 60), with a
                    // minimum of 1. At 60 fps, 0.0167 × 60 truncates to 0, so it adds 1; a 0.05 s
                    // frame adds 3. Either way it turns about 60 degrees per second.
                    if ((int)(elapsed * 60f) > 0)
                    {
                        SelRotation += (int)(elapsed * 60f);
                    }

                    if ((int)(elapsed * 60f) <= 0)
                    {
                        SelRotation += 1;
                    }

                    // Wrapping to 0 at 360 keeps the angle inside the range of the outer check, so
                    // the ring keeps turning.
                    if (SelRotation >= 360f)
                    {
                        SelRotation = 0f;
                    }
                }

                #endregion

                #region Update Cooldown Time.

                if (CooldownTime > 0)
                {
                    // CooldownTime is how long a temporary fire-rate modifier lasts. When it runs
                    // out, CooldownModifier returns to 1 and weapon cooldowns go back to their
                    // plain FireRate.
                    CooldownTime -= elapsed;

                    if (CooldownTime <= 0)
                    {
                        CooldownTime = 0;

                        CooldownModifier = 1;
                    }
                }

                #endregion

                #region Update Attack Move.

                // Attack-move applies to mobile, non-structure, non-neutral units that are not
                // miners. They look for enemies along the way and resume the march when they have
                // none.
                if (AttackLeftClicking && CanMove && UnitData.Behavior != UnitBehavior.Structure && UnitData.Behavior != UnitBehavior.Neutral && !Miner)
                {
                    // A new search runs when the unit has no target or is aimed at a structure, so
                    // units are preferred over buildings whenever one comes into range.
                    if (TargetID == -1 || (TargetID > 0 && TargetID < OurMain.Units.Length && OurMain.Units[TargetID] != null && OurMain.Units[TargetID].UnitData.Behavior == UnitBehavior.Structure))
                    {
                        // Look for targets at least 'view range' / 2.75.
                        float rng = 10000f;
                        // rng begins far above any tile distance, so the first qualifying enemy
                        // always replaces it. objID stays −1 when nothing qualifies.
                        int objID = -1;
                        bool ok1 = true;

                        // Ignore airborne ADUnits.
                        if (Weapons != null && Weapons.Length > 0 && Weapons[0] != null && Weapons[0].attackType == AttackType.at_Ground)
                        {
                            // Units whose first weapon hits only ground targets set ok1 to false,
                            // which makes every airborne candidate fail the filter below.
                            ok1 = false;
                        }

                        for (int i = 0; i < OurMain.Units.Length; i++)
                        {
                            if (OurMain.Units[i] != null && OurMain.Units[i].Player != Player && OurMain.Players[OurMain.Units[i].Player].Control != ControlType.ct_Neutral
                                && OurMain.Units[i].UnitData.Behavior != UnitBehavior.Neutral)
                            {
                                // Mobile units and turrets are candidates; other structures are
                                // left to the fallback search. The range is ViewRange / 2.75 in
                                // tiles: a ViewRange of 22 reaches 8 tiles.
                                if (OurMain.Units[i].UnitData.Behavior != UnitBehavior.Structure || OurMain.Units[i].UnitData.IsTurret)
                                {
                                    if ((Vector2.Distance(new Vector2(PosX, PosZ), new Vector2(OurMain.Units[i].PosX, OurMain.Units[i].PosZ)) <= ViewRange / 2.75f))
                                    {
                                        if ((ok1 && OurMain.Units[i].UnitData.Behavior == UnitBehavior.Airborne) || OurMain.Units[i].UnitData.Behavior != UnitBehavior.Airborne)
                                        {
                                            float dist = Vector2.Distance(new Vector2(PosX, PosZ), new Vector2(OurMain.Units[i].PosX, OurMain.Units[i].PosZ));
                                            
                                            if (dist < rng)
                                            {
                                                rng = dist;

                                                objID = i;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // objID is written only when a unit was found, so an existing structure
                        // target is kept when no better unit is in range.
                        if (objID > -1)
                        {
                            TargetID = objID;
                        }

                        if (TargetID == -1)
                        {
                            // The structure fallback takes the first hostile structure in array
                            // order that is in range, not the nearest, and halts the march so the
                            // attack can begin.
                            for (int i = 0; i < OurMain.Units.Length; i++)
                            {
                                if (OurMain.Units[i] != null && OurMain.Units[i].Player != Player && OurMain.Players[OurMain.Units[i].Player].Control != ControlType.ct_Neutral &&
                                    OurMain.Units[i].UnitData.Behavior == UnitBehavior.Structure)
                                {
                                    if ((Vector2.Distance(new Vector2(PosX, PosZ), new Vector2(OurMain.Units[i].PosX, OurMain.Units[i].PosZ)) <= ViewRange / 2.75f))
                                    {
                                        StopMovement();

                                        TargetID = i;

                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // With nothing to fight and no active path, the march to ALCX/ALCZ is
                    // re-issued and attack-move stays on. This resumes the march after a fight
                    // ends.
                    if (TargetID == -1 && !Moving)
                    {
                        if (UnitData.Behavior != UnitBehavior.Airborne)
                        {
                            InitiateMovement(ALCX, ALCZ, OurMain.WalkableTiles, 128, false);
                        }
                        if (UnitData.Behavior == UnitBehavior.Airborne)
                        {
                            InitiateMovement(ALCX, ALCZ, OurMain.FlyTiles, 128, false);
                        }

                        AttackLeftClicking = true;
                    }

                    // The attack-move ends once the unit is within 4 tiles of its destination;
                    // Reacting is cleared and the unit stops there.
                    if (Vector2.Distance(new Vector2(PosX, PosZ), new Vector2(ALCX, ALCZ)) < 4)
                    {
                        AttackLeftClicking = false;
                        Reacting = false;
                        StopMovement();
                    }
                }

                #endregion

                #region Self-Correct Turrets.

                // Fix linked turret array size.
                for (int i = 0; i < LinkedTurrets.Count; i++)
                {
                    // At most one stale turret link is removed per frame because of the break, so
                    // k stale links take k frames to clear. Indexes at or past the array end are
                    // left untouched.
                    if (LinkedTurrets[i] < OurMain.Units.Length && OurMain.Units[LinkedTurrets[i]] == null)
                    {
                        LinkedTurrets.RemoveAt(i);
                        break;
                    }
                }

                #endregion

                #region Culling

                // The culling test is repeated here for the active path, and the construction step
                // below reads its result.
                BoundingFrustum frustum = new BoundingFrustum(OurMain.GameCam.ViewMatrix * OurMain.GameCam.ProjectionMatrix);
                BoundingSphere sphere = new BoundingSphere(RealPos, 64 * UnitData.UnitSize);

                currentContainmentType = ContainmentType.Contains;
                currentContainmentType = frustum.Contains(sphere);

                #endregion

                // UpdateParameters receives the clamped elapsed value and runs after culling on
                // both paths.
                UpdateParameters(gameTime, elapsed);

                #region Update: Actual Construction Items.

                // Since we are at 100%.
                if (CompletionPercent == 100)
                {
                    // A finished unit re-enables its effects on every frame; the off-screen test
                    // just below may turn them off again in the same frame.
                    uEffectsEnabled = true;

                    // A finished building releases its builder: the builder's target is cleared,
                    // it returns to animation 1, and the link is broken, so this happens only
                    // once.
                    if (ConstructedBy > -1 && ConstructedBy < OurMain.Units.Length && OurMain.Units[ConstructedBy] != null)
                    {
                        OurMain.Units[ConstructedBy].TargetID = -1;

                        OurMain.Units[ConstructedBy].SetAnim(1);

                        ConstructedBy = -1;
                    }

                    // Off-screen ground units and their weapon models are hidden. Off-screen
                    // airborne units out of fog keep only shadow casting, so their shadows can
                    // still appear inside the view even though the body is outside it.
                    if (currentContainmentType == ContainmentType.Disjoint)
                    {
                        uEffectsEnabled = false;

                        if (UnitData.Behavior != UnitBehavior.Airborne)
                        {
                            obj.Visibility = ObjectVisibility.None;

                            if (Weapons != null && Weapons.Length > 0)
                            {
                                for (int i = 0; i < Weapons.Length; i++)
                                {
                                    if (Weapons[i] != null && WepObj != null && WepObj[i] != null)
                                    {
                                        WepObj[i].Visibility = ObjectVisibility.None;
                                    }
                                }
                            }
                        }

                        if (UnitData.Behavior == UnitBehavior.Airborne && !IsInFog)
                        {
                            obj.Visibility = ObjectVisibility.CastShadows;

                            if (Weapons != null && Weapons.Length > 0)
                            {
                                for (int i = 0; i < Weapons.Length; i++)
                                {
                                    if (Weapons[i] != null && WepObj != null && WepObj[i] != null)
                                    {
                                        WepObj[i].Visibility = ObjectVisibility.CastShadows;
                                    }
                                }
                            }
                        }
                    }
                }
                // Just beginning.
                if (CompletionPercent < 100 && UnitData.IsTurret)
                {
                    // Turrets build themselves: CompletionDelay falls every frame without needing
                    // a builder, and EffectDelay is held at 50 throughout construction.
                    EffectDelay = 50;

                    CompletionDelay -= elapsed;

                    // Part 1.
                    if (objl[1].Visibility == ObjectVisibility.RenderedAndCastShadows)
                    {
                        // The middle build stage rises at 60 world units per second until its Y
                        // reaches RealPos.Y. Reaching that height hides the first stage.
                        if (objl[1].World.Translation.Y < RealPos.Y)
                        {
                            Matrix transmat = objl[1].World;

                            transmat.Translation = new Vector3(transmat.Translation.X, transmat.Translation.Y + (elapsed * 60.0f),
                                transmat.Translation.Z);

                            objl[1].World = transmat;

                            if (transmat.Translation.Y >= RealPos.Y)
                            {
                                objl[0].Visibility = ObjectVisibility.None;
                            }
                        }
                    }

                    // Part 2.
                    if (objl[2].Visibility == ObjectVisibility.RenderedAndCastShadows)
                    {
                        // When the top stage reaches RealPos.Y, it hides the middle stage and
                        // drops the main model 100 units below the unit's World position. From
                        // there the final-position step raises it back up.
                        if (objl[2].World.Translation.Y < RealPos.Y)
                        {
                            Matrix transmat = objl[2].World;

                            transmat.Translation = new Vector3(transmat.Translation.X, transmat.Translation.Y + (elapsed * 60.0f),
                                transmat.Translation.Z);

                            objl[2].World = transmat;

                            if (transmat.Translation.Y >= RealPos.Y)
                            {
                                objl[1].Visibility = ObjectVisibility.None;

                                Matrix transmat2 = World;

                                transmat2.Translation = new Vector3(transmat2.Translation.X, transmat2.Translation.Y - 100.0f,
                                    transmat2.Translation.Z);

                                obj.World = transmat2;
                            }
                        }
                    }
                }
                // Just beginning for something else.
                if (CompletionPercent < 100 && !UnitData.IsTurret)
                {
                    // Other structures progress only while a builder works on them;
                    // CompletionDelay falls in this block only inside the builder check further
                    // down.
                    EffectDelay = 50;

                    // The builder link is checked only when the linked unit is a miner that has
                    // stopped moving. While it is still walking over, the link is left unchanged.
                    if (ConstructedBy > -1 && ConstructedBy < OurMain.Units.Length && OurMain.Units[ConstructedBy] != null && OurMain.Units[ConstructedBy].Miner &&
                        !OurMain.Units[ConstructedBy].Moving)
                    {
                        Vector2 unitPos = new Vector2(OurMain.Units[ConstructedBy].PosX, OurMain.Units[ConstructedBy].PosZ);
                        Vector2 myPos = new Vector2(PosX, PosZ);

                        // A builder is released when it wanders too far or switches target. The
                        // limit is UnitSize + 1 tiles for multi-tile buildings (4 tiles for size
                        // 3) and 3 tiles for single-tile ones.
                        if (UnitData.UnitSize > 1)
                        {
                            if (Vector2.Distance(unitPos, myPos) >= UnitData.UnitSize + 1 || OurMain.Units[ConstructedBy].TargetID != uID)
                            {
                                ConstructedBy = -1;
                            }
                        }

                        if (UnitData.UnitSize == 1)
                        {
                            if (Vector2.Distance(unitPos, myPos) >= UnitData.UnitSize + 2 || OurMain.Units[ConstructedBy].TargetID != uID)
                            {
                                ConstructedBy = -1;
                            }
                        }

                        if (ConstructedBy > -1)
                        {
                            // A builder still linked after the check above is always close enough
                            // to pass here, since the limit here is UnitSize + 2, or UnitSize + 3
                            // for computer players. It is then turned to face the site and its
                            // target is set back to this structure.
                            if (Vector2.Distance(unitPos, myPos) < UnitData.UnitSize + 2 ||
                                (OurMain.Players[Player].Control == ControlType.ct_Computer && Vector2.Distance(unitPos, myPos) < UnitData.UnitSize + 3))
                            {
                                OurMain.Units[ConstructedBy].TargetRotation = GetRotation(unitPos, myPos);

                                // The idle clip name tested belongs to this structure's type, not
                                // the builder's. Any other clip is replaced with clip 3 before the
                                // build shots start.
                                if (OurMain.Units[ConstructedBy].activeAnimationClip != ("idle" + UnitData.IdleToResetTo))
                                {
                                    OurMain.Units[ConstructedBy].SetAnim(3);
                                }

                                OurMain.Units[ConstructedBy].RotateModel(OurMain.Units[ConstructedBy].UnitData.RotateSpeed, elapsed);

                                OurMain.Units[ConstructedBy].ResetHeadRot = true;

                                OurMain.Units[ConstructedBy].TargetID = uID;

                                // The builder's weapon slots act as construction tools. The jitter
                                // is redrawn every frame, between 0 and 1, and a slot fires once
                                // its cooldown exceeds FireRate plus that jitter.
                                for (int i = 0; i < OurMain.Units[ConstructedBy].Weapons.Length; i++)
                                {
                                    OurMain.Units[ConstructedBy].Cooldown[i] += elapsed;

                                    OurMain.Units[ConstructedBy].Shoot_RandomFactor = Utility.RandomBetween(0f, 1f);

                                    if (OurMain.Units[ConstructedBy].Cooldown[i] > (OurMain.Units[ConstructedBy].Weapons[i].FireRate +
                                        OurMain.Units[ConstructedBy].Shoot_RandomFactor))
                                    {
                                        OurMain.uEffects.Construct(i, ConstructedBy);

                                        OurMain.Units[ConstructedBy].SetAnim(2);

                                        OurMain.Units[ConstructedBy].Cooldown[i] = 0;
                                    }
                                }

                                // This is the only place a non-turret structure's build timer
                                // advances, so building pauses whenever no builder is working on
                                // it.
                                CompletionDelay -= elapsed;
                            }
                        }
                    }

                    // A builder slot that was emptied, for example by the unit's destruction, is
                    // unlinked so that a replacement can be found below.
                    if (ConstructedBy > -1 && ConstructedBy < OurMain.Units.Length && OurMain.Units[ConstructedBy] == null)
                    {
                        ConstructedBy = -1;
                    }

                    if (ConstructedBy == -1 && !UnitData.IsTurret)
                    {
                        // Search radius: only miners within 640 world units on the ground plane
                        // can be recruited.
                        float dist = 640f;
                        int buildID = -1;


                        for (int i = 0; i < OurMain.Units.Length; i++)
                        {
                            // A recruit must be an idle miner of the same owner: not moving, not
                            // attacking, with no target, carrying nothing and not on hard hold.
                            if (OurMain.Units[i] != null && OurMain.Units[i].Player == Player && OurMain.Units[i].Miner && !OurMain.Units[i].Moving &&
                                !OurMain.Units[i].Attacking && OurMain.Units[i].TargetID == -1 && OurMain.Units[i].Mined == 0 && !OurMain.Units[i].ReallyHoldPos)
                            {
                                float dd = Utility.Distance(new Vector3(RealPos.X, 0, RealPos.Z), new Vector3(OurMain.Units[i].RealPos.X, 0, OurMain.Units[i].RealPos.Z));

                                if (dd < dist)
                                {
                                    dist = dd;

                                    buildID = i;
                                }
                            }
                        }

                        // The nearest such miner is linked both ways, through its TargetID and
                        // this ConstructedBy, and its soft hold is cleared so it can walk over.
                        if (buildID > -1)
                        {
                            OurMain.Units[buildID].TargetID = uID;

                            ConstructedBy = buildID;

                            OurMain.Units[buildID].HoldPos = false;

                            // Move.
                            OurMain.Units[buildID].InitiateMovement(PosX + (UnitData.UnitSize / 2), PosZ, OurMain.WalkableTiles, 128, false);

                            // If a move fails to start, the next side is tried: +X, −X, +Z, then
                            // −Z, at half the footprint width (integer division). A size-3
                            // building uses offset 1; a size-1 building uses offset 0, which
                            // targets its own tile.
                            if (!OurMain.Units[buildID].Moving)
                            {
                                OurMain.Units[buildID].InitiateMovement(PosX - (UnitData.UnitSize / 2), PosZ, OurMain.WalkableTiles, 128, false);
                            }
                            if (!OurMain.Units[buildID].Moving)
                            {
                                OurMain.Units[buildID].InitiateMovement(PosX, PosZ + (UnitData.UnitSize / 2), OurMain.WalkableTiles, 128, false);
                            }
                            if (!OurMain.Units[buildID].Moving)
                            {
                                OurMain.Units[buildID].InitiateMovement(PosX, PosZ - (UnitData.UnitSize / 2), OurMain.WalkableTiles, 128, false);
                            }
                        }
                    }

                    // Part 1.
                    if (objl[1].Visibility == ObjectVisibility.RenderedAndCastShadows)
                    {
                        if (objl[1].World.Translation.Y < RealPos.Y)
                        {
                            Matrix transmat = objl[1].World;

                            transmat.Translation = new Vector3(transmat.Translation.X, transmat.Translation.Y + (elapsed * 60.0f),
                                transmat.Translation.Z);

                            objl[1].World = transmat;

                            // As with turrets, the middle stage hides the first stage when it
                            // reaches RealPos.Y while rising at 60 units per second.
                            if (transmat.Translation.Y >= RealPos.Y)
                            {
                                objl[0].Visibility = ObjectVisibility.None;
                            }

                            if (transmat.Translation.Y > RealPos.Y)
                            {
                                transmat.Translation = new Vector3(transmat.Translation.X, RealPos.Y, transmat.Translation.Z);
                            }
                        }
                    }

                    // Part 2.
                    if (objl[2].Visibility == ObjectVisibility.RenderedAndCastShadows)
                    {
                        if (objl[2].World.Translation.Y < RealPos.Y)
                        {
                            Matrix transmat = objl[2].World;

                            transmat.Translation = new Vector3(transmat.Translation.X, transmat.Translation.Y + (elapsed * 60.0f),
                                transmat.Translation.Z);

                            objl[2].World = transmat;

                            // Completing the top stage hides the middle one and places the main
                            // model 100 units below World so it can rise.
                            if (transmat.Translation.Y >= RealPos.Y)
                            {
                                objl[1].Visibility = ObjectVisibility.None;

                                Matrix transmat2 = World;

                                transmat2.Translation = new Vector3(transmat2.Translation.X, transmat2.Translation.Y - 100.0f,
                                    transmat2.Translation.Z);

                                if (transmat2.Translation.Y > RealPos.Y)
                                {
                                    transmat2.Translation = new Vector3(transmat2.Translation.X, RealPos.Y, transmat2.Translation.Z);
                                }

                                obj.World = transmat2;
                            }
                        }
                    }
                }

                // Finally set the base position.
                if (CompletionPercent == 100 && UnitData.Behavior == UnitBehavior.Structure)
                {
                    // This block runs on every frame while a finished structure's model is still
                    // below RealPos.Y, so the builder release, power flag, full HP and achievement
                    // message are applied again on each frame of the rise.
                    if (obj.World.Translation.Y < RealPos.Y)
                    {
                        if (ConstructedBy > -1 && ConstructedBy < OurMain.Units.Length && OurMain.Units[ConstructedBy] != null)
                        {
                            OurMain.Units[ConstructedBy].TargetID = -1;

                            ConstructedBy = -1;
                        }
                        
                        // Clearing the owner's PowerIssue flag, and setting HP to the maximum,
                        // leaves the new structure at full health whatever damage it took during
                        // construction.
                        OurMain.Players[Player].PowerIssue = false;
                        HP_Current = HP_Max;
                        HP_Last = HP_Current;

                        if (Player == OurMain.CurrentPlayer && UnitData.Unit_Identifier == TypeCollections.Unit_ID.Shardium_Mine)
                        {
                            OurMain.GUI.Log.AddLogMessage(OurMain.Strings.GetString("AchiUnlocked"), "Expand");
                        }

                        // The model rises at 60 units per second. From 100 units below, the rise
                        // takes about 1.7 s.
                        Matrix transmat = obj.World;

                        transmat.Translation = new Vector3(transmat.Translation.X, transmat.Translation.Y + (elapsed * 60.0f),
                            transmat.Translation.Z);

                        obj.World = transmat;

                        // On arrival the top construction stage is hidden and NonAnimated is set.
                        // The combat block also waits for this height before a structure may fire.
                        if (transmat.Translation.Y >= RealPos.Y)
                        {
                            if (objl != null && objl.Length > 2 && objl[2] != null)
                            {
                                objl[2].Visibility = ObjectVisibility.None;

                                NonAnimated = true;
                            }
                        }
                    }
                }

                #endregion

                #region Update: Production

                // Update Production.
                if (ProductionDelay > 0 && !OurMain.modelEffects.PlayerUnpowered[Player])
                {
                    // The production timer stops while the owner is unpowered, so power loss
                    // pauses unit and research progress without resetting it.
                    ProductionDelay -= elapsed;
                }
                // Progress rises by at most one percent per frame, each step waiting ProduceTime /
                // 100 seconds. A 20 s item takes 100 steps of 0.2 s; an item whose step is shorter
                // than one frame still needs 100 frames.
                if (ProducingID > -1 && ProduceQueue.Count > 0 && !OurMain.modelEffects.PlayerUnpowered[Player] && ProductionDelay <= 0 && ProductionPercent < 100)
                {
                    // Increment by 1%.
                    ProductionPercent++;

                    // Display delay of 100th of the production time.
                    ProductionDelay = ProduceQueue[0].ProduceTime;

                    // Completion is handled only inside this block, in the frame where the percent
                    // reaches 100. IDs below 100 are units and IDs of 100 and above are research.
                    ProductionDelay /= 100.0f;

                    // Production is complete.
                    if (ProducingID < 100 && ProductionPercent == 100)
                    {
                        // Produce Unit.
                        int unitID = -1;

                        // The new unit takes the first empty slot in Units. Its index becomes its
                        // uID, and other units use it for targeting.
                        for (int i = 0; i < OurMain.Units.Length; i++)
                        {
                            if (OurMain.Units[i] == null)
                            {
                                unitID = i;

                                break;
                            }
                        }

                        if (unitID > -1)
                        {
                            float dist = 10000;
                            int fX = 0, fZ = 0;

                            // The spawn tile is the free tile, in the 7×7 square around the
                            // building, that lies closest to the rally point. "Free" means 0 in
                            // the grid that matches the produced type's movement.
                            for (int x = PosX - 3; x <= PosX + 3; x++)
                            {
                                for (int z = PosZ - 3; z <= PosZ + 3; z++)
                                {
                                    bool ok1 = true;

                                    if (OurMain.WalkableTiles[x, z] > 0 && TypeCollections.UnitTypes[ProducingID].Behavior != UnitBehavior.Airborne)
                                    {
                                        ok1 = false;
                                    }

                                    if (OurMain.FlyTiles[x, z] > 0 && TypeCollections.UnitTypes[ProducingID].Behavior == UnitBehavior.Airborne)
                                    {
                                        ok1 = false;
                                    }

                                    // Distances are measured in tiles, because RallyPoint is
                                    // stored in tile coordinates.
                                    float dd = Vector2.Distance(new Vector2(x, z), RallyPoint);

                                    if (ok1 && dd < dist)
                                    {
                                        dist = dd;
                                        fX = x;
                                        fZ = z;
                                    }
                                }
                            }

                            // The unit is created from the type ID, the owner and the chosen tile,
                            // initialized, and registered as a game component so the game starts
                            // calling its Update.
                            OurMain.Units[unitID] = new Unit(OurMain, OurMain, ProducingID, Player, fX, fZ);

                            OurMain.Units[unitID].Initialize();

                            OurMain.Components.Add(OurMain.Units[unitID]);

                            if (OurMain.GUI.SelID == uID)
                            {
                                OurMain.GUI.ProduceIconPosX = 34f;
                            }

                            // The new unit is equipped with the first two weapon IDs stored on the
                            // queue item; the queue entry is removed further down.
                            OurMain.Units[unitID].Equip(ProduceQueue[0].ProducingWeapons[0], ProduceQueue[0].ProducingWeapons[1]);

                            if (Player == OurMain.CurrentPlayer)
                            {
                                OurMain.Audio.PlayReadyAudioForUnit(OurMain.Units[unitID].UnitData.Unit_Name);

                                // XP comes from this building type's Normal_XP, not from the unit
                                // produced.
                                OurMain.CommanderButton.AddXP(UnitData.Normal_XP);

                                if (TypeCollections.UnitTypes[ProducingID].Unit_Identifier != TypeCollections.Unit_ID.Manticore)
                                {
                                    OurMain.GUI.Log.AddLogMessage(OurMain.Strings.GetString("ProduceComplete") + ": " +
                                        OurMain.Strings.GetString(TypeCollections.UnitTypes[ProducingID].Unit_Name), MessageType.mInformation, RealPos);
                                }

                                // For the Manticore the log shows the raw Unit_Name instead of
                                // looking it up in the string table.
                                if (TypeCollections.UnitTypes[ProducingID].Unit_Identifier == TypeCollections.Unit_ID.Manticore)
                                {
                                    OurMain.GUI.Log.AddLogMessage(OurMain.Strings.GetString("ProduceComplete") + ": " +
                                        TypeCollections.UnitTypes[ProducingID].Unit_Name, MessageType.mInformation, RealPos);
                                }

                                OurMain.GUI.IGMenu.UnitsProduced++;
                            }

                            // Resetting the production state and removing the queue head lets the
                            // queue step below start the next item.
                            ProducingID = -1;

                            ProductionPercent = 0;

                            SubtractedMoneyForIt = false;

                            ProduceQueue.RemoveAt(0);

                            // Units walk to the rally point unless it is the building's own tile.
                            if (RallyPoint.X != PosX || RallyPoint.Y != PosZ)
                            {
                                // Move to rally point.
                                if (OurMain.Units[unitID].UnitData.Behavior != UnitBehavior.Airborne)
                                {
                                    OurMain.Units[unitID].InitiateMovement((int)RallyPoint.X, (int)RallyPoint.Y, OurMain.WalkableTiles, 128, true);
                                }
                                if (OurMain.Units[unitID].UnitData.Behavior == UnitBehavior.Airborne)
                                {
                                    OurMain.Units[unitID].InitiateMovement((int)RallyPoint.X, (int)RallyPoint.Y, OurMain.FlyTiles, 128, true);
                                }

                                // A produced miner whose rally tile holds a neutral object is
                                // ordered to mine it at once, through both TargetID and MineID.
                                if (OurMain.Units[unitID].Miner)
                                {
                                    for (int i = 0; i < OurMain.Units.Length; i++)
                                    {
                                        if (OurMain.Units[i] != null && OurMain.Units[i].UnitData.Behavior == UnitBehavior.Neutral && OurMain.Units[i].PosX == RallyPoint.X &&
                                            OurMain.Units[i].PosZ == RallyPoint.Y)
                                        {
                                            OurMain.Units[unitID].TargetID = i;

                                            OurMain.Units[unitID].MineID = i;

                                            break;
                                        }
                                    }
                                }
                            }

                            // OurMain.Moved is raised here for any owner; the movement step raises
                            // it only for the local player.
                            OurMain.Moved = true;

                            if (Player == OurMain.CurrentPlayer && OurMain.Units[unitID].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Scout &&
                                OurMain.Players[Player].ResearchTechs[8])
                            {
                                OurMain.GUI.Log.AddLogMessage(OurMain.Strings.GetString("AchiUnlocked"), @"Healing");
                            }
                        }
                    }
                    // Research is complete, so process it.
                    if (ProducingID >= 100 && ProductionPercent == 100)
                    {
                        // Play message.
                        if (Player == OurMain.CurrentPlayer)
                        {
                            // Research grants XP equal to one tenth of its cost, for example 20 XP
                            // for a cost of 200.
                            OurMain.CommanderButton.AddXP(TypeCollections.ResearchTypes[ProducingID - 100].Cost / 10);

                            OurMain.Audio.PlaySound(SoundEffectName.ResearchComplete, 0f);

                            OurMain.GUI.Log.AddLogMessage(OurMain.Strings.GetString("ResearchComplete") + ": " +
                                OurMain.Strings.GetString(TypeCollections.ResearchTypes[ProducingID - 100].Tech_Name), MessageType.mInformation, RealPos);
                        }

                        // Revamp all internal units to include advancements.
                        if (ProducingID == 101)
                        {
                            // Scout view range.
                            for (int i = 0; i < OurMain.Units.Length; i++)
                            {
                                // Research 101 raises the per-unit ViewRange of existing Scouts by
                                // 10. Later checks read this field, except the patrol check, which
                                // reads UnitData.ViewRange.
                                if (OurMain.Units[i] != null && OurMain.Units[i].Player == Player && OurMain.Units[i].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Scout)
                                {
                                    OurMain.Units[i].ViewRange += 10;
                                }
                            }
                        }
                        if (ProducingID == 106)
                        {
                            // Trooper armor.
                            for (int i = 0; i < OurMain.Units.Length; i++)
                            {
                                // Research 106 adds 2 armor to each existing Trooper of this
                                // owner.
                                if (OurMain.Units[i] != null && OurMain.Units[i].Player == Player && OurMain.Units[i].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Trooper)
                                {
                                    OurMain.Units[i].Armor += 2;
                                }
                            }
                        }
                        if (ProducingID == 109)
                        {
                            // Change produce-ability of units to Fighters due to aircraft tier technology.
                            for (int i = 0; i < OurMain.Units.Length; i++)
                            {
                                // Research 109 changes each of this owner's Landing Pads to
                                // produce unit type 20 instead of 18, and replaces every existing
                                // Fighter.
                                if (OurMain.Units[i] != null && OurMain.Units[i].Player == Player)
                                {
                                    if (OurMain.Units[i].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Landing_Pad)
                                    {
                                        if (OurMain.Units[i].ProducingID == 18)
                                        {
                                            OurMain.Units[i].ProducingID = 20;
                                        }

                                        if (OurMain.Units[i].ProduceQueue.Count > 0)
                                        {
                                            for (int x = 0; x < OurMain.Units[i].ProduceQueue.Count; x++)
                                            {
                                                // Queued type-18 entries are rebuilt as new items
                                                // with type 20, keeping the time, weapons and
                                                // animation scale, and written back into the same
                                                // queue position.
                                                if (OurMain.Units[i].ProduceQueue[x].ProducingID == 18)
                                                {
                                                    ProductionItem pItem = new ProductionItem();

                                                    pItem.ProduceTime = OurMain.Units[i].ProduceQueue[x].ProduceTime;
                                                    pItem.ProducingID = 20;
                                                    pItem.ProducingWeapons = OurMain.Units[i].ProduceQueue[x].ProducingWeapons;
                                                    pItem.AnimScale = OurMain.Units[i].ProduceQueue[x].AnimScale;

                                                    OurMain.Units[i].ProduceQueue[x] = pItem;
                                                }
                                            }
                                        }

                                        // An open equip window showing type 18 is refreshed to
                                        // show type 20.
                                        if (OurMain.GUI.EquipWnd.Displaying && OurMain.GUI.EquipWnd.CurrentlyDisplayed == 18)
                                        {
                                            OurMain.GUI.EquipWnd.DisplayProduceableUnit(20);
                                        }
                                    }

                                    if (OurMain.Units[i].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Fighter)
                                    {
                                        // The Fighter's tile is marked free first, so the script
                                        // can create the Heavy_Fighter on that same tile.
                                        OurMain.WalkableTiles[OurMain.Units[i].PosX, OurMain.Units[i].PosZ] = 0;

                                        OurMain.Scripts.Player_CreateUnitAtTile(@"Heavy_Fighter", Player, OurMain.Units[i].PosX, OurMain.Units[i].PosZ);

                                        int wepID = 0;

                                        // The Fighter's first weapon is found by reference in the
                                        // WeaponTypes table. That index equips every Heavy_Fighter
                                        // of the owner in both slots, so each replaced Fighter
                                        // re-equips all of them.
                                        wepID = Array.IndexOf(TypeCollections.WeaponTypes, OurMain.Units[i].Weapons[0]);

                                        OurMain.Scripts.Equip_All_Units_Of_Type(@"Heavy_Fighter", Player, wepID, wepID);

                                        // The old Fighter is unregistered, disposed and removed
                                        // from its slot, so later scans see an empty entry.
                                        Game.Components.Remove(OurMain.Units[i]);

                                        OurMain.Units[i].Dispose();

                                        OurMain.Units[i] = null;
                                    }
                                }
                            }
                        }

                        // The tech flag index is ProducingID − 100. Research 107, 108 and 110
                        // therefore unlock the trooper, scout and heavy-chimera checks at the top
                        // of this method.
                        OurMain.Players[Player].ResearchTechs[ProducingID - 100] = true;

                        ProducingID = -1;

                        ProductionPercent = 0;

                        if (OurMain.GUI.SelID == uID)
                        {
                            OurMain.GUI.ProduceIconPosX = 34f;
                        }

                        // Needed for Research Items.
                        SubtractedMoneyForIt = false;

                        // The research item leaves the queue here, after its effects have been
                        // applied.
                        ProduceQueue.RemoveAt(0);
                    }
                }

                // Process Queue. (Alt. Delegate).
                Player currentPlayer = OurMain.Players[Player];

                // A new queue item starts only on a structure that is idle, while the game window
                // is active and OurMain.Delayed is zero. An unaffordable head item blocks the
                // queue and is retried on each frame.
                if (UnitData.Behavior == UnitBehavior.Structure && OurMain.IsActive && OurMain.Delayed == 0 && ProducingID == -1 && ProduceQueue.Count > 0)
                {
                    if (ProduceQueue[0].ProducingID < 100)
                    {
                        // Pre-calculate costs.
                        int extraCost = 0;
                        // extraCost is the first weapon's equip cost. extraCost2 is added only
                        // when the first weapon ID is above 0 and the unit type has exactly two
                        // weapon slots; otherwise it stays 0.
                        int extraCost2 = 0;

                        if (ProduceQueue[0].ProducingWeapons.Length > 0)
                        {
                            extraCost = TypeCollections.WeaponTypes[ProduceQueue[0].ProducingWeapons[0]].EquipCost;

                            if (ProduceQueue[0].ProducingWeapons[0] > 0 && TypeCollections.UnitTypes[ProduceQueue[0].ProducingID].WeaponSlots == 2)
                            {
                                extraCost2 = TypeCollections.WeaponTypes[ProduceQueue[0].ProducingWeapons[1]].EquipCost;
                            }
                        }

                        // Check for enough funds.
                        bool rvdq = false;

                        // Starting needs enough Shardium for the unit plus weapons, enough spare
                        // power, and enough food unless the player ignores food.
                        if (currentPlayer.Shardium >= TypeCollections.UnitTypes[ProduceQueue[0].ProducingID].Cost + extraCost + extraCost2 &&
                            currentPlayer.MaxPower >= currentPlayer.UsedPower + TypeCollections.UnitTypes[ProduceQueue[0].ProducingID].PowerReq)
                        {
                            if (currentPlayer.MaxFood >= currentPlayer.UsedFood + TypeCollections.UnitTypes[ProduceQueue[0].ProducingID].FoodReq
                                || currentPlayer.IgnoreFood)
                            {
                                rvdq = true;
                            }
                        }

                        // When funds are missing nothing is charged, ProducingID stays −1, and the
                        // percent is reset.
                        if (!rvdq)
                        {
                            ProductionPercent = 0;
                        }

                        if (rvdq)
                        {
                            ProducingID = ProduceQueue[0].ProducingID;

                            ProductionPercent = 0;

                            // SubtractedMoneyForIt records that this item has been paid for.
                            SubtractedMoneyForIt = true;

                            // Process factory charge rates.
                            if (currentPlayer.Control == ControlType.ct_Computer && currentPlayer.Shardium >= TypeCollections.UnitTypes[ProduceQueue[0].ProducingID].Cost / 1.5f)
                            {
                                // Computer players are charged only the base cost divided by 1.5,
                                // truncated, with no weapon costs. For example, a cost of 300
                                // charges 200.
                                OurMain.Players[Player].Shardium -= (int)(TypeCollections.UnitTypes[ProduceQueue[0].ProducingID].Cost / 1.5f);
                            }

                            // Other players pay the full base cost and weapon costs, and these are
                            // added to the ShardiumSpent statistic.
                            if (currentPlayer.Control != ControlType.ct_Computer)
                            {
                                OurMain.Players[Player].Shardium -= TypeCollections.UnitTypes[ProduceQueue[0].ProducingID].Cost;

                                OurMain.GUI.IGMenu.ShardiumSpent += TypeCollections.UnitTypes[ProduceQueue[0].ProducingID].Cost;

                                if (ProduceQueue[0].ProducingWeapons.Length > 0)
                                {
                                    OurMain.Players[Player].Shardium -= extraCost;

                                    OurMain.GUI.IGMenu.ShardiumSpent += extraCost;
                                }

                                // extraCost2 is zero unless the precheck found a two-slot type, so
                                // this charge is zero for single-slot units.
                                if (ProduceQueue[0].ProducingWeapons[0] > 0 && ProduceQueue[0].ProducingWeapons.Length > 1)
                                {
                                    OurMain.Players[Player].Shardium -= extraCost2;

                                    OurMain.GUI.IGMenu.ShardiumSpent += extraCost2;
                                }
                            }
                        }
                    }
                    // A research item starts once the owner can pay its full cost. Computer
                    // players get no discount here, and only the local player's spending is
                    // recorded.
                    if (ProduceQueue[0].ProducingID >= 100 && currentPlayer.Shardium >= TypeCollections.ResearchTypes[ProduceQueue[0].ProducingID - 100].Cost)
                    {
                        ProducingID = ProduceQueue[0].ProducingID;

                        ProductionPercent = 0;

                        SubtractedMoneyForIt = true;

                        OurMain.Players[Player].Shardium -= TypeCollections.ResearchTypes[ProduceQueue[0].ProducingID - 100].Cost;

                        if (Player == OurMain.CurrentPlayer)
                        {
                            OurMain.GUI.IGMenu.ShardiumSpent += TypeCollections.ResearchTypes[ProduceQueue[0].ProducingID - 100].Cost;
                        }
                    }
                }

                #endregion

                #region Update: Structure Parts

                // Structures show their build stages by thirds of completion. From 1–32 percent
                // only the first stage is shown, from 33–65 the middle stage appears, and from
                // 66–99 the first stage is hidden and the top stage is shown. At exactly 0 this
                // block changes nothing.
                if (UnitData.Behavior == UnitBehavior.Structure && CompletionPercent > 0 && CompletionPercent < 33 && !IsInFog)
                {
                    objl[0].Visibility = ObjectVisibility.RenderedAndCastShadows;
                    objl[1].Visibility = ObjectVisibility.None;
                    objl[2].Visibility = ObjectVisibility.None;
                }
                if (UnitData.Behavior == UnitBehavior.Structure && CompletionPercent >= 33 && CompletionPercent < 66 && !IsInFog)
                {
                    objl[1].Visibility = ObjectVisibility.RenderedAndCastShadows;
                    objl[2].Visibility = ObjectVisibility.None;
                }
                if (UnitData.Behavior == UnitBehavior.Structure && CompletionPercent >= 66 && CompletionPercent < 100 && !IsInFog)
                {
                    objl[0].Visibility = ObjectVisibility.None;
                    objl[2].Visibility = ObjectVisibility.RenderedAndCastShadows;
                }

                // Each time CompletionDelay runs out, completion rises by one percent and the
                // delay resets to ProduceTime / 100. A 30 s build takes 100 steps of 0.3 s.
                if (UnitData.Behavior == UnitBehavior.Structure && CompletionDelay <= 0 && CompletionPercent < 100)
                {
                    // Increment CompletionPercent and set a new delay.
                    CompletionPercent++;

                    CompletionDelay = ProduceTime;

                    CompletionDelay /= 100.0f;

                    // When the last step lands outside fog, the local player gets a message and
                    // sound, the stage models hide, and the main model becomes visible. Its height
                    // is then handled by the rise logic.
                    if (CompletionPercent == 100 && !IsInFog)
                    {
                        if (Player == OurMain.CurrentPlayer)
                        {
                            OurMain.GUI.Log.AddLogMessage(OurMain.Strings.GetString("ConstrCompl") + " " + UnitName, MessageType.mInformation, RealPos);

                            OurMain.Audio.PlaySelAudioForBuilding(UnitData.Unit_Name);
                        }

                        objl[0].Visibility = ObjectVisibility.None;
                        objl[1].Visibility = ObjectVisibility.None;
                        obj.Visibility = ObjectVisibility.RenderedAndCastShadows;
                    }
                }

                #endregion

                #region Update: Animations

                // Power effects below apply only to animated units. Units whose type needs power
                // freeze when their owner is unpowered: they stop, drop their mine and target, and
                // have CanMove cleared.
                if (UnitData.Animated)
                {
                    // Apply Animation.
                    obj.SkinBones = AnimControl.SkinnedBoneTransforms;

                    AnimControl.Update(gameTime.ElapsedGameTime, Matrix.Identity);

                    if (UnitData.PowerReq > 0 && OurMain.modelEffects.PlayerUnpowered[Player] && CanMove)
                    {
                        StopMovement();

                        MineID = -1;

                        TargetID = -1;

                        CanMove = false;
                    }
                    // The power-off clip (4) is requested on each unpowered frame until it is the
                    // active clip.
                    if (UnitData.PowerReq > 0 && OurMain.modelEffects.PlayerUnpowered[Player] && activeAnimationClip != "power_off")
                    {
                        SetAnim(4);
                    }
                    // When power returns, clip 5 plays and movement is re-enabled. The CanMove
                    // test makes this happen once per outage.
                    if (UnitData.PowerReq > 0 && !OurMain.modelEffects.PlayerUnpowered[Player] && !CanMove)
                    {
                        SetAnim(5);

                        CanMove = true;
                    }
                    // Units on soft hold that are standing still switch to idle clip 1. Sentinels
                    // do so only when on hard hold (ReallyHoldPos).
                    if (HoldPos && !Moving && !activeAnimationClip.Contains("idle"))
                    {
                        if (UnitData.Unit_Identifier != TypeCollections.Unit_ID.Sentinel || ReallyHoldPos)
                        {
                            SetAnim(1);
                        }
                    }
                }

                #endregion

                // Check if it stopped moving or due to power issues or similar circumstances.
                if (JustStopped && !Moving)
                {
                    // After a stop, a soft hold is released unless the unit is on hard hold.
                    JustStopped = false;

                    if (!ReallyHoldPos)
                    {
                        HoldPos = false;
                    }
                }

                // CheckCounter.
                if (CheckCounter > 0)
                {
                    // CheckCounter counts frames and throttles the unload check below to every
                    // tenth frame.
                    CheckCounter--;
                }

                #region When Placing Units Ingame, Init AI.

                // Computer-controlled non-neutral units run their AI each frame when scripting
                // enables AI for their owner. The AIEnabled array is indexed with Player − 1.
                if (UnitData.Behavior != UnitBehavior.Neutral && OurMain.Scripts.AIEnabled[Player - 1] && OurMain.Players[Player].Control == ControlType.ct_Computer)
                {
                    AI.ProgressAI(OurMain, uID);
                }

                #endregion

                #region Update Mining Resources.

                // Fix MineID if needed.
                if (MineID > -1 && MineID < OurMain.Units.Length)
                {
                    // MineID is repaired only when the unit has no target, or its target is a
                    // finished structure, so a miner on its way to build is not disturbed.
                    if (TargetID == -1 || (TargetID > -1 && TargetID < OurMain.Units.Length && OurMain.Units[TargetID] != null && OurMain.Units[TargetID].CompletionPercent == 100))
                    {
                        // A mine slot that is empty or out of HP counts as depleted.
                        if (OurMain.Units[MineID] == null || OurMain.Units[MineID].HP_Current <= 0)
                        {
                            bool teg = false;

                            // A miner that is still carrying Shardium always drops its mine link.
                            // Only human-controlled owners search for another deposit within 960
                            // world units, taking the first found in array order, not the nearest.
                            // teg stops the second branch from also running.
                            if (Mined > 0)
                            {
                                MineID = -1;

                                // Find nearby resource area.
                                if (OurMain.Players[Player].Control == ControlType.ct_Player)
                                {
                                    for (int i = 0; i < OurMain.Units.Length; i++)
                                    {
                                        if (OurMain.Units[i] != null && OurMain.Units[i].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Shardium &&
                                            Utility.Distance(new Vector3(RealPos.X, 0, RealPos.Z), new Vector3(OurMain.Units[i].RealPos.X, 0, OurMain.Units[i].RealPos.Z)) < 960)
                                        {
                                            MineID = i;

                                            TargetID = i;

                                            break;
                                        }
                                    }
                                }

                                teg = true;
                            }
                            // An empty-handed miner drops its target and mine, and only the local
                            // player's miners search for a new deposit.
                            if (Mined == 0 && !teg)
                            {
                                TargetID = -1;

                                MineID = -1;

                                // Find nearby resource area.
                                if (Player == OurMain.CurrentPlayer)
                                {
                                    for (int i = 0; i < OurMain.Units.Length; i++)
                                    {
                                        if (OurMain.Units[i] != null && OurMain.Units[i].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Shardium &&
                                            Utility.Distance(new Vector3(RealPos.X, 0, RealPos.Z), new Vector3(OurMain.Units[i].RealPos.X, 0, OurMain.Units[i].RealPos.Z)) < 960)
                                        {
                                            MineID = i;

                                            TargetID = i;

                                            break;
                                        }
                                    }
                                }
                            }

                            // The depletion message and voice play only when the same text is not
                            // already in the log, so several miners on one deposit produce one
                            // message.
                            if (Player == OurMain.CurrentPlayer && !OurMain.GUI.Log.IsElementInLog(OurMain.Strings.GetString("DepositDeplete")))
                            {
                                OurMain.Audio.PlayMiningAudioForUnit(UnitData.Unit_Name);
                                OurMain.GUI.Log.AddLogMessage(OurMain.Strings.GetString("DepositDeplete"), MessageType.mInformation, RealPos);
                            }
                        }
                    }
                }

                // Controls return to mine code.
                if (Mined > 0)
                {
                    // canReturn is cleared when a computer miner is targeting anything other than
                    // a deposit, for example a building site, so that work is not interrupted by a
                    // return trip.
                    bool canReturn = true;

                    // Is it mining?
                    if (OurMain.Players[Player].Control == ControlType.ct_Computer && TargetID > -1 && TargetID < OurMain.Units.Length &&
                        OurMain.Units[TargetID] != null && OurMain.Units[TargetID].UnitData.Unit_Identifier != TypeCollections.Unit_ID.Shardium)
                    {
                        canReturn = false;
                    }

                    if (!Moving || WaitTillItClearsUp)
                    {
                        // A computer miner holding exactly 30 Shardium that stands idle at a live
                        // deposit is sent back after ReturnDelay frames run out, and the counter
                        // is reset to 1000 frames.
                        if (Mined == 30 && OurMain.Players[Player].Control == ControlType.ct_Computer && MineID >= 0 && MineID < OurMain.Units.Length && OurMain.Units[MineID] != null &&
                            OurMain.Units[MineID].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Shardium)
                        {
                            ReturnDelay--;

                            if (ReturnDelay <= 0)
                            {
                                ReturnDelay = 1000;

                                ReturnToClosestMine();
                            }
                        }
                    }

                    // Check for returnable condition.
                    if (OurMain.Players[Player].MaxShardiumStorage >= OurMain.Players[Player].Shardium + Mined && Player == OurMain.CurrentPlayer)
                    {
                        // Return trips for the local player start only when the load fits in
                        // storage and the miner is idle or waiting.
                        if (!Moving || WaitTillItClearsUp)
                        {
                            if (ReturningToMine)
                            {
                                if (canReturn)
                                {
                                    ReturnToClosestMine();

                                    // If no path started, the miner gives up the return: it stops,
                                    // clears its target and ReturningToMine.
                                    if (!Moving && OurMain.Players[Player].MaxShardiumStorage >= OurMain.Players[Player].Shardium + Mined)
                                    {
                                        StopMovement();

                                        TargetID = -1;

                                        ReturningToMine = false;
                                    }
                                }
                            }
                        }
                    }

                    bool canReturn2 = true;

                    // A target under construction blocks the automatic drop-off below, so builders
                    // finish their job first.
                    if (TargetID >= 0 && TargetID < OurMain.Units.Length && OurMain.Units[TargetID] != null && OurMain.Units[TargetID].CompletionPercent < 100)
                    {
                        canReturn2 = false;
                    }

                    if (Player == OurMain.CurrentPlayer && !ReturningToMine && !Mining)
                    {
                        // A local-player miner with a live deposit that stands idle goes to a
                        // finished Shardium_Mine of its own within 5 tiles, if one exists and the
                        // load fits.
                        if (canReturn2 && MineID >= 0 && MineID < OurMain.Units.Length && OurMain.Units[MineID] != null && OurMain.Units[MineID].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Shardium)
                        {
                            // Make sure it's not moving.
                            if (!Moving || WaitTillItClearsUp)
                            {
                                // Check to see if we have too many commodities to store, if so, find a colony.
                                if (OurMain.Players[Player].MaxShardiumStorage >= OurMain.Players[Player].Shardium + Mined)
                                {
                                    for (int i = 0; i < OurMain.Units.Length; i++)
                                    {
                                        if (OurMain.Units[i] != null && OurMain.Units[i].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Shardium_Mine && OurMain.Units[i].Player == Player &&
                                            OurMain.Units[i].CompletionPercent == 100 && Vector2.Distance(new Vector2(PosX, PosZ), new Vector2(OurMain.Units[i].PosX, OurMain.Units[i].PosZ)) < 5)
                                        {
                                            ReturnToSpecifiedMine(i);

                                            ReportedStorageFull = false;

                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (CheckCounter <= 0 && !Attacking && ReturningToMine)
                    {
                        // The unload check runs every 10 frames while a miner is heading back and
                        // not attacking.
                        CheckCounter = 10;

                        // Non-human owners unload even when the load exceeds storage; human
                        // players unload only when it fits.
                        if (OurMain.Players[Player].MaxShardiumStorage >= OurMain.Players[Player].Shardium + Mined || OurMain.Players[Player].Control != ControlType.ct_Player)
                        {
                            // Check to see if it's not idling near a colony.
                            for (int i = 0; i < OurMain.Units.Length; i++)
                            {
                                // The miner unloads at the first finished, owned Shardium_Mine
                                // within 4.5 tiles, found in array order.
                                if (OurMain.Units[i] != null && OurMain.Units[i].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Shardium_Mine && OurMain.Units[i].Player == Player &&
                                    OurMain.Units[i].CompletionPercent == 100 && Vector2.Distance(new Vector2(OurMain.Units[i].PosX, OurMain.Units[i].PosZ), new Vector2(PosX, PosZ)) < 4.5f)
                                {
                                    // Unload opcom.
                                    OurMain.Players[Player].Shardium += Mined;

                                    // Process Time.
                                    if (Player == OurMain.CurrentPlayer)
                                    {
                                        OurMain.GUI.IGMenu.ShardiumMined += Mined;
                                    }
                                    // Hard computer players get a bonus of a third of the load,
                                    // for example 10 extra for a load of 30.
                                    if (OurMain.Players[Player].Control == ControlType.ct_Computer && OurMain.Players[Player].Difficulty == ComputerDifficulty.cd_Hard)
                                    {
                                        OurMain.Players[Player].Shardium += Mined / 3;
                                    }

                                    Mined = 0;

                                    ReturningToMine = false;

                                    // After unloading, the miner targets its deposit again if it
                                    // still exists, which restarts the mining cycle; otherwise
                                    // MineID is cleared.
                                    if (MineID > -1 && MineID < OurMain.Units.Length)
                                    {
                                        if (OurMain.Units[MineID] != null)
                                        {
                                            // Return to mine.
                                            TargetID = MineID;
                                        }

                                        if (OurMain.Units[MineID] == null)
                                        {
                                            MineID = -1;
                                        }
                                    }

                                    StopMovement();

                                    break;
                                }
                            }
                        }

                        // Check for storage-full event.
                        if (OurMain.Players[Player].MaxShardiumStorage < OurMain.Players[Player].Shardium + Mined && OurMain.AfterLoadDelay == 0)
                        {
                            // The storage-full warning is shown once per miner
                            // (ReportedStorageFull), skipped while the log already holds it, and
                            // muted when voice messages are suppressed. It is not raised while
                            // AfterLoadDelay is nonzero.
                            if (Player == OurMain.CurrentPlayer && !ReportedStorageFull && !OurMain.GUI.Log.IsElementInLog(OurMain.Strings.GetString("StorageFull")))
                            {
                                if (!OurMain.SupressVoiceMsg)
                                {
                                    OurMain.Audio.PlayStorageFullAudioForUnit(UnitData.Unit_Name);
                                    OurMain.GUI.Log.AddLogMessage(OurMain.Strings.GetString("StorageFull"), MessageType.mInformation, RealPos);
                                }
                                ReportedStorageFull = true;
                            }

                            // A full miner already near one of its drop-off points stops there
                            // instead of waiting.
                            for (int i = 0; i < OurMain.Units.Length; i++)
                            {
                                if (OurMain.Units[i] != null && OurMain.Units[i].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Shardium_Mine && OurMain.Units[i].Player == Player &&
                                    OurMain.Units[i].CompletionPercent == 100 && Vector2.Distance(new Vector2(OurMain.Units[i].PosX, OurMain.Units[i].PosZ), new Vector2(PosX, PosZ)) < 4.5f)
                                {
                                    StopMovement();

                                    break;
                                }
                            }
                        }
                    }
                }

                #endregion

                #region Update Detection Sweeps (Player)

                for (int i = 0; i < OurMain.Units.Length; i++)
                {
                    // Mobile units and turrets other than A_Air_Turret reveal enemy players. An
                    // enemy unit within ViewRange / 2.45 grid spacings marks its owner in this
                    // player's Detected array, indexed by the enemy player number − 1.
                    if (OurMain.Units[i] != null && UnitData.Behavior != UnitBehavior.Neutral && (UnitData.Behavior != UnitBehavior.Structure ||
                        (UnitData.IsTurret && UnitData.Unit_Identifier != TypeCollections.Unit_ID.A_Air_Turret)))
                    {
                        if (OurMain.Units[i].Player != Player && OurMain.Units[i].UnitData.Behavior != UnitBehavior.Neutral && !OurMain.Players[Player].Detected[OurMain.Units[i].Player - 1])
                        {
                            float dist = Utility.Distance(new Vector3(OurMain.Units[i].RealPos.X, 0, OurMain.Units[i].RealPos.Z), new Vector3(RealPos.X, 0, RealPos.Z));

                            // With ViewRange 49 the sweep reaches 20 grid spacings of world
                            // distance.
                            if (dist < ViewRange / 2.45f * GridSpacing)
                            {
                                OurMain.Players[Player].Detected[OurMain.Units[i].Player - 1] = true;
                            }
                        }
                    }
                }

                #endregion

                // Is it a combat unit
                if (!Miner && !ReallyHoldPos && OurMain.Players[Player].Control != ControlType.ct_Neutral && OurMain.Scripts.Timer_GetElapsed() > 2.0f && UnitData.Behavior != UnitBehavior.Structure &&
                    UnitData.Behavior != UnitBehavior.Neutral)
                {
                    // Automatic target acquisition for mobile combat units starts only after 2 s
                    // of script time. Miners, units on hard hold and neutral-controlled units are
                    // left out.
                    bool ok1 = true;

                    // Ignore airborne ADUnits.
                    if (Weapons != null && Weapons.Length > 0 && Weapons[0] != null && Weapons[0].attackType == AttackType.at_Ground)
                    {
                        ok1 = false;
                    }

                    // distance holds the best candidate so far and fID its slot. fIn records that
                    // the attack-move/reacting rule has fired; once set it stays set for the rest
                    // of the loop.
                    float distance = 100000f;

                    int fID = -1;

                    bool fIn = false;

                    // Check for an enemy near us.
                    for (int i = 0; i < OurMain.Units.Length; i++)
                    {
                        // Only mobile units are candidates in this loop; structures and neutral
                        // objects never are.
                        if (OurMain.Units[i] != null && OurMain.Units[i].UnitData.Behavior != UnitBehavior.Structure && OurMain.Units[i].UnitData.Behavior != UnitBehavior.Neutral)
                        {
                            // Target Basic Units.
                            if (UnitData.Behavior != UnitBehavior.Airborne && UnitData.Unit_Identifier != TypeCollections.Unit_ID.Vanguard && Player == OurMain.CurrentPlayer)
                            {
                                // Local-player ground units, except the Vanguard, respond only
                                // when they have no valid target and are idle or waiting. They
                                // then pick the nearest non-miner enemy that is itself attacking
                                // one of this owner's units.
                                if ((TargetID == -1 || TargetID > OurMain.Units.Length || OurMain.Units[TargetID] == null) && (!Moving || WaitTillItClearsUp))
                                {
                                    if (OurMain.Units[i].Player != Player && OurMain.Players[OurMain.Units[i].Player].Control != ControlType.ct_Neutral && !OurMain.Units[i].Miner &&
                                        OurMain.Units[i].TargetID != -1 && OurMain.Units[i].TargetID < OurMain.Units.Length && OurMain.Units[OurMain.Units[i].TargetID] != null &&
                                        OurMain.Units[OurMain.Units[i].TargetID].Player == Player && OurMain.Units[OurMain.Units[i].TargetID].UnitData.Behavior != UnitBehavior.Neutral)
                                    {
                                        if ((ok1 && OurMain.Units[i].UnitData.Behavior == UnitBehavior.Airborne) || OurMain.Units[i].UnitData.Behavior != UnitBehavior.Airborne)
                                        {
                                            // I'm already attacking something else.
                                            float dd = Utility.Distance(new Vector3(OurMain.Units[i].RealPos.X, 0, OurMain.Units[i].RealPos.Z),
                                                new Vector3(RealPos.X, 0, RealPos.Z));

                                            // The candidate must be within view (ViewRange / 2.45
                                            // grid spacings) and nearer than the best found so
                                            // far.
                                            if (dd < ViewRange / 2.45f * GridSpacing && dd < distance)
                                            {
                                                distance = dd;

                                                fID = i;
                                            }
                                        }
                                    }
                                }
                            }

                            // Target the unit it has attacked before. (Player).
                            if (AttackLeftClicking || Reacting)
                            {
                                // A unit that is attack-moving or reacting against a structure or
                                // a miner switches to a nearer enemy combatant attacking its side,
                                // but only within AttackRange grid spacings.
                                if (TargetID > -1 && TargetID < OurMain.Units.Length && OurMain.Units[TargetID] != null && (OurMain.Units[TargetID].UnitData.Behavior == UnitBehavior.Structure || OurMain.Units[TargetID].Miner))
                                {
                                    if (OurMain.Units[i].Player != Player && OurMain.Players[OurMain.Units[i].Player].Control != ControlType.ct_Neutral && !OurMain.Units[i].Miner &&
                                        OurMain.Units[i].TargetID != -1 && OurMain.Units[i].TargetID < OurMain.Units.Length && OurMain.Units[OurMain.Units[i].TargetID] != null &&
                                        OurMain.Units[OurMain.Units[i].TargetID].Player == Player && OurMain.Units[OurMain.Units[i].TargetID].UnitData.Behavior != UnitBehavior.Neutral)
                                    {
                                        if ((ok1 && OurMain.Units[i].UnitData.Behavior == UnitBehavior.Airborne) || OurMain.Units[i].UnitData.Behavior != UnitBehavior.Airborne)
                                        {
                                            fIn = true;

                                            // I'm already attacking something else.
                                            float dd = Utility.Distance(new Vector3(OurMain.Units[i].RealPos.X, 0, OurMain.Units[i].RealPos.Z),
                                            new Vector3(RealPos.X, 0, RealPos.Z));

                                            if (dd < AttackRange * GridSpacing && dd < distance)
                                            {
                                                distance = dd;

                                                fID = i;
                                            }
                                        }
                                    }
                                }
                            }

                            // Target Basic Units - Computer.
                            if (Player != OurMain.CurrentPlayer && !fIn)
                            {
                                // Computer units with no valid target take the nearest visible
                                // hostile mobile unit. This rule is skipped once the attack-move
                                // rule has matched.
                                if ((TargetID == -1 || TargetID > OurMain.Units.Length || OurMain.Units[TargetID] == null) && (!Moving || WaitTillItClearsUp))
                                {
                                    if (OurMain.Units[i].Player != Player && OurMain.Players[OurMain.Units[i].Player].Control != ControlType.ct_Neutral)
                                    {
                                        if ((ok1 && OurMain.Units[i].UnitData.Behavior == UnitBehavior.Airborne) || OurMain.Units[i].UnitData.Behavior != UnitBehavior.Airborne)
                                        {
                                            // I'm already attacking something else.
                                            float dd = Utility.Distance(new Vector3(OurMain.Units[i].RealPos.X, 0, OurMain.Units[i].RealPos.Z),
                                                new Vector3(RealPos.X, 0, RealPos.Z));

                                            if (dd < ViewRange / 2.45f * GridSpacing && dd < distance)
                                            {
                                                distance = dd;

                                                fID = i;
                                            }
                                        }
                                    }
                                }
                            }

                            // Last Resort.
                            if (!fIn && OurMain.Players[Player].Control == ControlType.ct_Computer && fID == -1 && OurMain.Players[Player].DistantAttacker && OurMain.Scripts.Timer_GetElapsed() > 2.0f)
                            {
                                // As a last resort for computer owners marked DistantAttacker, the
                                // unit copies the target of the first allied unit in array order
                                // that is reacting and within view.
                                if ((TargetID == -1 || TargetID > OurMain.Units.Length || OurMain.Units[TargetID] == null) && (!Moving || WaitTillItClearsUp))
                                {
                                    // Check for even the squad-leader to target another unit.
                                    if (OurMain.Units[i].Player == Player && OurMain.Units[i].Reacting && OurMain.Units[i].TargetID > -1 && OurMain.Units[i].TargetID < OurMain.Units.Length &&
                                        OurMain.Units[OurMain.Units[i].TargetID] != null && OurMain.Units[OurMain.Units[i].TargetID].UnitData.Behavior != UnitBehavior.Neutral)
                                    {
                                        if ((ok1 && OurMain.Units[OurMain.Units[i].TargetID].UnitData.Behavior == UnitBehavior.Airborne) || OurMain.Units[OurMain.Units[i].TargetID].UnitData.Behavior != UnitBehavior.Airborne)
                                        {
                                            // I'm already attacking something else
                                            float dd = Utility.Distance(new Vector3(OurMain.Units[i].RealPos.X, 0, OurMain.Units[i].RealPos.Z),
                                                new Vector3(RealPos.X, 0, RealPos.Z));

                                            // Only try to match attack if in view.
                                            if (dd < ViewRange / 2.45f * GridSpacing)
                                            {
                                                fID = OurMain.Units[i].TargetID;

                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            
                            // Last Resort 2.
                            if (Player == OurMain.CurrentPlayer && fID == -1 && OurMain.Players[Player].DistantAttacker && UnitData.Unit_Identifier != TypeCollections.Unit_ID.Vanguard)
                            {
                                // The local-player version also needs the ally's target within
                                // twice the view distance and never applies to Vanguards.
                                if ((TargetID == -1 || TargetID > OurMain.Units.Length || OurMain.Units[TargetID] == null) && (!Moving || WaitTillItClearsUp))
                                {
                                    // Check for even the squad-leader to target another unit.
                                    if (OurMain.Units[i].Player == Player && OurMain.Units[i].Reacting && OurMain.Units[i].TargetID > -1 && OurMain.Units[i].TargetID < OurMain.Units.Length &&
                                        OurMain.Units[OurMain.Units[i].TargetID] != null && OurMain.Units[OurMain.Units[i].TargetID].UnitData.Behavior != UnitBehavior.Neutral)
                                    {
                                        if ((ok1 && OurMain.Units[OurMain.Units[i].TargetID].UnitData.Behavior == UnitBehavior.Airborne) || OurMain.Units[OurMain.Units[i].TargetID].UnitData.Behavior != UnitBehavior.Airborne)
                                        {
                                            // I'm already attacking something else.
                                            float dd = Utility.Distance(new Vector3(OurMain.Units[i].RealPos.X, 0, OurMain.Units[i].RealPos.Z),
                                                new Vector3(RealPos.X, 0, RealPos.Z));

                                            // I'm already attacking something else.
                                            float dd2 = Utility.Distance(new Vector3(OurMain.Units[OurMain.Units[i].TargetID].RealPos.X, 0,
                                                OurMain.Units[OurMain.Units[i].TargetID].RealPos.Z), new Vector3(RealPos.X, 0, RealPos.Z));

                                            // Only try to match attack if in view.
                                            if (dd < ViewRange / 2.45f * GridSpacing && dd2 < ViewRange / 2.45f * GridSpacing * 2.0f)
                                            {
                                                fID = OurMain.Units[i].TargetID;

                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // A chosen target also sets Reacting. Where the unit stood is recorded only if
                    // no spot is already stored, so chained reactions keep the first spot, and the
                    // return-to-duty step uses it.
                    if (fID > -1)
                    {
                        TargetID = fID;

                        Reacting = true;

                        if (OriginalX == -1 && OriginalZ == -1)
                        {
                            OriginalX = PosX;

                            OriginalZ = PosZ;
                        }
                    }
                }

                #region Check Range.

                // Check distance and see if it's out of range.
                if (CompletionPercent == 100 && Weapons != null && Weapons.Length > 0 && Weapons[0] != null && UnitData.Behavior == UnitBehavior.Structure && TargetID > -1 && TargetID < OurMain.Units.Length && OurMain.Units[TargetID] != null &&
                            Utility.Distance(new Vector3(RealPos.X, 0, RealPos.Z), new Vector3(OurMain.Units[TargetID].RealPos.X, 0,
                            OurMain.Units[TargetID].RealPos.Z)) > AttackRange * GridSpacing)
                {
                    // Armed finished structures drop targets beyond AttackRange grid spacings,
                    // since they cannot move to follow them.
                    TargetID = -1;
                }

                // Non-miners drop targets owned by their own player, unless those are neutral.
                // Miners keep them because they target their own buildings in order to construct
                // them.
                if (TargetID > -1 && TargetID < OurMain.Units.Length && OurMain.Units[TargetID] != null && !Miner && OurMain.Units[TargetID].Player == Player &&
                    OurMain.Units[TargetID].UnitData.Behavior != UnitBehavior.Neutral)
                {
                    TargetID = -1;
                }

                #endregion

                #region Combat Unit Processing

                // Target Aerial attack.
                if (!OurMain.modelEffects.PlayerUnpowered[Player] && CompletionPercent == 100 && Weapons != null && Weapons.Length > 0 && Weapons[0] != null && UnitData.Behavior == UnitBehavior.Structure && 
                    OurMain.Players[Player].Control != ControlType.ct_Neutral)
                {
                    // Powered, finished, armed structures of non-neutral owners choose targets
                    // every frame. ok2 false hides airborne enemies from ground-only weapons.
                    bool ok2 = true;

                    // Ignore airborne ADUnits.
                    if (Weapons[0].attackType == AttackType.at_Ground)
                    {
                        ok2 = false;
                    }

                    // Most turrets re-pick each frame while they have no target, or while the
                    // current target is not their weapon's extra-damage type, or whenever their
                    // weapon has no extra-damage model.
                    if (UnitData.Unit_Identifier != TypeCollections.Unit_ID.A_Air_Turret)
                    {
                        for (int i = 0; i < OurMain.Units.Length; i++)
                        {
                            if (OurMain.Units[i] != null && OurMain.Units[i].Player != Player && OurMain.Players[OurMain.Units[i].Player].Control != ControlType.ct_Neutral
                                 && OurMain.Units[i].UnitData.Behavior != UnitBehavior.Neutral && OurMain.Players[OurMain.Units[i].Player].Control != ControlType.ct_Disabled &&
                                 Utility.Distance(new Vector3(RealPos.X, 0, RealPos.Z), new Vector3(OurMain.Units[i].RealPos.X, 0,
                                 OurMain.Units[i].RealPos.Z)) <= AttackRange * GridSpacing)
                            {
                                if (TargetID == -1 || (TargetID > -1 && TargetID < OurMain.Units.Length && OurMain.Units[TargetID] != null &&
                                   OurMain.Units[TargetID].UnitData.Behavior != Weapons[0].ExtraDmgTarget || !Weapons[0].UseExtraDamageModel))
                                {
                                    if ((ok2 && OurMain.Units[i].UnitData.Behavior == UnitBehavior.Airborne) || OurMain.Units[i].UnitData.Behavior != UnitBehavior.Airborne)
                                    {
                                        // The first enemy in array order that is in range and
                                        // matches ExtraDmgTarget is taken. Without an extra-damage
                                        // model, any enemy in range matches.
                                        if (OurMain.Units[i].UnitData.Behavior == Weapons[0].ExtraDmgTarget || !Weapons[0].UseExtraDamageModel)
                                        {
                                            TargetID = i;

                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        // If nothing was found, any enemy in range is taken, again the first in
                        // array order.
                        if (TargetID == -1)
                        {
                            for (int i = 0; i < OurMain.Units.Length; i++)
                            {
                                if (OurMain.Units[i] != null && OurMain.Units[i].Player != Player && OurMain.Players[OurMain.Units[i].Player].Control != ControlType.ct_Neutral
                                    && OurMain.Units[i].UnitData.Behavior != UnitBehavior.Neutral && OurMain.Players[OurMain.Units[i].Player].Control != ControlType.ct_Disabled &&
                                    Utility.Distance(new Vector3(RealPos.X, 0, RealPos.Z), new Vector3(OurMain.Units[i].RealPos.X, 0,
                                    OurMain.Units[i].RealPos.Z)) <= AttackRange * GridSpacing)
                                {
                                    if ((ok2 && OurMain.Units[i].UnitData.Behavior == UnitBehavior.Airborne) || OurMain.Units[i].UnitData.Behavior != UnitBehavior.Airborne)
                                    {
                                        TargetID = i;

                                        break;
                                    }
                                }
                            }
                        }                        
                    }

                    // The A_Air_Turret considers only airborne enemies and re-picks on every
                    // frame, taking the first one in range.
                    if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.A_Air_Turret)
                    {
                        for (int i = 0; i < OurMain.Units.Length; i++)
                        {
                            if (OurMain.Units[i] != null && OurMain.Units[i].Player != Player && OurMain.Players[OurMain.Units[i].Player].Control != ControlType.ct_Neutral
                                 && OurMain.Players[OurMain.Units[i].Player].Control != ControlType.ct_Disabled && OurMain.Units[i].UnitData.Behavior != UnitBehavior.Neutral 
                                 && OurMain.Units[i].UnitData.Behavior == UnitBehavior.Airborne &&
                                 Utility.Distance(new Vector3(RealPos.X, 0, RealPos.Z), new Vector3(OurMain.Units[i].RealPos.X, 0,
                                 OurMain.Units[i].RealPos.Z)) <= AttackRange * GridSpacing)
                            {
                                TargetID = i;

                                break;
                            }
                        }
                    }
                }

                // Armed structures of an unpowered owner lose their target and so cannot fire.
                if (OurMain.modelEffects.PlayerUnpowered[Player] && Weapons != null && Weapons.Length > 0 && UnitData.Behavior == UnitBehavior.Structure)
                {
                    TargetID = -1;
                }

                // Colonies supply shardium.
                if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Shardium_Mine && CompletionPercent == 100 && !OurMain.modelEffects.PlayerUnpowered[Player])
                {
                    // A finished, powered Shardium_Mine adds SupplyShard to its owner every 4 s.
                    GiveMoneyRate += elapsed;

                    if (GiveMoneyRate > 4.0f)
                    {
                        // An income tick is skipped when it would exceed storage, but the timer
                        // still resets, so the amount is not carried over.
                        if (OurMain.Players[Player].MaxShardiumStorage >= OurMain.Players[Player].Shardium + SupplyShard)
                        {
                            OurMain.Players[Player].Shardium += SupplyShard;

                            if (Player == OurMain.CurrentPlayer)
                            {
                                OurMain.GUI.IGMenu.ShardiumMined += SupplyShard;
                            }
                        }

                        GiveMoneyRate = 0;
                    }
                }
                // Targets that are gone or have no HP left are cleared before combat.
                if (TargetID > -1 && TargetID < OurMain.Units.Length)
                {
                    if (OurMain.Units[TargetID] == null || OurMain.Units[TargetID].HP_Current <= 0)
                    {
                        TargetID = -1;
                    }
                }

                // Assume we aren't attacking.
                Attacking = false;

                // Stop when there is no target focused.
                if (TargetID == -1)
                {
                    // ChaseDelay throttles re-pathing toward a target and is cleared when there is
                    // no target.
                    ChaseDelay = 0f;
                }

                #region Check Fire Charge.

                if (FireDelay > -1)
                {
                    // FireDelay counts down until it reaches −1 and then stays there until the
                    // next shot. The ready message below therefore plays 1 s after the Vanguard
                    // becomes able to fire: with ShotDelay 5, firing is possible after 5 s and the
                    // message comes at about 6 s.
                    FireDelay -= elapsed;

                    if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Vanguard && FireDelay <= -1 && !ChargedMsg && Player == OurMain.CurrentPlayer)
                    {
                        ChargedMsg = true;
                        OurMain.Audio.PlaySound(SoundEffectName.VCharged,0f);
                        OurMain.GUI.Log.AddLogMessage(OurMain.Strings.GetString("VCharged"),MessageType.mInformation,RealPos);
                    }
                }

                #endregion

                // Other units may always fight. The Vanguard may fight only once FireDelay has
                // reached zero.
                if (UnitData.Unit_Identifier != TypeCollections.Unit_ID.Vanguard || (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Vanguard && FireDelay <= 0))
                {
                    // Structures fight only when finished and fully risen. Mobile units must be
                    // finished and able to move, so power-frozen units hold fire.
                    if (CompletionPercent == 100 && (obj.World.Translation.Y >= RealPos.Y || UnitData.Behavior != UnitBehavior.Structure))
                    {
                        if (CanMove || UnitData.Behavior == UnitBehavior.Structure)
                        {
                            if (TargetID > -1 && TargetID < OurMain.Units.Length && OurMain.Units[TargetID] != null && OurMain.Units[TargetID].HP_Current > 0)
                            {
                                // Attack.
                                Attacking = true;

                                // WaitForIt marks that the unit is still getting into position,
                                // and it suppresses turning and firing for this frame.
                                WaitForIt = false;

                                // The range check is skipped on the frame a unit has just stopped.
                                if (!JustStopped)
                                {
                                    // The unit is treated as out of position while the target is
                                    // beyond AttackRange grid spacings or the unit is still
                                    // moving.
                                    if (Utility.Distance(new Vector3(OurMain.Units[TargetID].RealPos.X, 0, OurMain.Units[TargetID].RealPos.Z), new Vector3(RealPos.X, 0,
                                    RealPos.Z)) > AttackRange * GridSpacing || Moving)
                                    {
                                        // Haven't found a target yet.
                                        bool isFound = true;

                                        // Units on hard hold never chase; they drop the target
                                        // instead.
                                        if (ReallyHoldPos)
                                        {
                                            TargetID = -1;

                                            isFound = false;
                                        }

                                        if (ChaseDelay > 0f)
                                        {
                                            ChaseDelay -= elapsed;
                                        }

                                        bool ok1 = true;

                                        // Ignore airborne ADUnits.
                                        if (Weapons != null && Weapons.Length > 0 && Weapons[0] != null && Weapons[0].attackType == AttackType.at_Ground)
                                        {
                                            ok1 = false;
                                        }

                                        // Check for available targets.
                                        if (!Miner && Player != OurMain.CurrentPlayer)
                                        {
                                            // Computer non-miners re-scan for an enemy mobile unit
                                            // or turret already within AttackRange. Without a
                                            // break, the last match in array order wins, and
                                            // isFound is cleared so no chase is started.
                                            for (int i = 0; i < OurMain.Units.Length; i++)
                                            {
                                                if (OurMain.Units[i] != null && OurMain.Units[i].Player != Player && OurMain.Units[i].UnitData.Behavior != UnitBehavior.Neutral &&
                                                (OurMain.Units[i].UnitData.Behavior != UnitBehavior.Structure || OurMain.Units[i].UnitData.IsTurret))
                                                {
                                                    if (OurMain.Players[OurMain.Units[i].Player].Control != ControlType.ct_Neutral)
                                                    {
                                                        if ((ok1 && OurMain.Units[i].UnitData.Behavior == UnitBehavior.Airborne) || OurMain.Units[i].UnitData.Behavior != UnitBehavior.Airborne)
                                                        {
                                                            if (Vector2.Distance(new Vector2(RealPos.X, RealPos.Z), new Vector2(OurMain.Units[i].RealPos.X,
                                                            OurMain.Units[i].RealPos.Z)) <= AttackRange * GridSpacing)
                                                            {
                                                                TargetID = i;

                                                                isFound = false;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        if (!Miner && TargetID > -1 && TargetID < OurMain.Units.Length && OurMain.Units[TargetID] != null && OurMain.Units[TargetID].HP_Current > 0)
                                        {
                                            // Non-miners drop targets outside the camera bounds,
                                            // with an AttackRange margin on X that applies only
                                            // away from the map edges. TargX/TargZ are set to the
                                            // current tile so the hold-position step does not send
                                            // the unit back to an old destination.
                                            if ((OurMain.Units[TargetID].CurrentPos.PosX < OurMain.GameCam.BoundMinX - AttackRange && OurMain.GameCam.BoundMinX > AttackRange) ||
                                                OurMain.Units[TargetID].CurrentPos.PosX > OurMain.GameCam.BoundMaxX + AttackRange && OurMain.GameCam.BoundMaxX < 128f - AttackRange ||
                                                OurMain.Units[TargetID].CurrentPos.PosZ < OurMain.GameCam.BoundMinZ || OurMain.Units[TargetID].CurrentPos.PosZ > OurMain.GameCam.BoundMaxZ)
                                            {
                                                TargetID = -1;

                                                TargX = CurrentPos.PosX;
                                                TargZ = CurrentPos.PosZ;
                                                
                                                isFound = false;
                                            }
                                        }
                                        // A chase starts only when the unit is idle, not on hard
                                        // hold, past its 1 s chase throttle, and still has a live
                                        // target.
                                        if (isFound && !Moving && !ReallyHoldPos && ChaseDelay <= 0f && TargetID > -1 && TargetID < OurMain.Units.Length && OurMain.Units[TargetID] != null && OurMain.Units[TargetID].HP_Current > 0)
                                        {
                                            // Look for closest space in weapon fire range, then move to it.
                                            float bestRange = 10000f; int bestX = -1, bestZ = -1;

                                            // The whole 128×128 grid is scanned for free tiles (0
                                            // in the grid for the unit's movement) within
                                            // AttackRange tiles of the target, and the one nearest
                                            // this unit is kept. That is 16,384 checks per chase
                                            // attempt, which is why chases are throttled.
                                            for (int x = 0; x < 128; x++)
                                            {
                                                for (int z = 0; z < 128; z++)
                                                {
                                                    if ((float)Vector2.Distance(new Vector2(OurMain.Units[TargetID].CurrentPos.PosX, OurMain.Units[TargetID].CurrentPos.PosZ),
                                                        new Vector2(x, z)) < AttackRange)
                                                    {
                                                        bool ok3 = false;

                                                        if (OurMain.WalkableTiles[x, z] == 0 && UnitData.Behavior != UnitBehavior.Airborne)
                                                        {
                                                            ok3 = true;
                                                        }

                                                        if (OurMain.FlyTiles[x, z] == 0 && UnitData.Behavior == UnitBehavior.Airborne)
                                                        {
                                                            ok3 = true;
                                                        }

                                                        if ((float)Vector2.Distance(new Vector2((float)CurrentPos.PosX, (float)CurrentPos.PosZ),
                                                            new Vector2(x, z)) < bestRange)
                                                        {
                                                            if (ok3)
                                                            {
                                                                bestRange = Vector2.Distance(new Vector2((float)CurrentPos.PosX, (float)CurrentPos.PosZ), new Vector2(x, z));

                                                                bestX = x;

                                                                bestZ = z;
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            if (bestX > -1 && bestZ > -1)
                                            {
                                                // The unit moves only when the chosen tile lies
                                                // inside the camera bounds, with the same
                                                // conditional X margin. ChaseDelay then blocks
                                                // another chase for 1 s.
                                                if ((bestX > OurMain.GameCam.BoundMinX - AttackRange || OurMain.GameCam.BoundMaxX < AttackRange) &&
                                                    (bestX < OurMain.GameCam.BoundMaxX + AttackRange || OurMain.GameCam.BoundMaxX > 128f - AttackRange) &&
                                                    bestZ > OurMain.GameCam.BoundMinZ && bestZ < OurMain.GameCam.BoundMaxZ)
                                                {
                                                    if (UnitData.Behavior != UnitBehavior.Airborne)
                                                    {
                                                        InitiateMovement(bestX, bestZ, OurMain.WalkableTiles, 128, false);
                                                    }
                                                    if (UnitData.Behavior == UnitBehavior.Airborne)
                                                    {
                                                        InitiateMovement(bestX, bestZ, OurMain.FlyTiles, 128, false);
                                                    }

                                                    ChaseDelay = 1f;
                                                }
                                            }

                                        }

                                        // The unit is marked as still approaching, so the block
                                        // below will not turn or fire this frame.
                                        WaitForIt = true;
                                    }
                                }

                                if (TargetID > -1 && TargetID < OurMain.Units.Length)
                                {
                                    // Ground-only weapons skip airborne targets here, so such a
                                    // unit keeps the target without attacking it.
                                    bool ok1 = true;

                                    // Ignore airborne ADUnits.
                                    if (Weapons != null && Weapons.Length > 0 && Weapons[0] != null && Weapons[0].attackType == AttackType.at_Ground &&
                                        OurMain.Units[TargetID].UnitData.Behavior == UnitBehavior.Airborne)
                                    {
                                        ok1 = false;
                                    }

                                    if (ok1)
                                    {
                                        // A non-miner in range halts at once, so the unit does not
                                        // walk past its firing position.
                                        if (Utility.Distance(new Vector3(OurMain.Units[TargetID].RealPos.X, 0, OurMain.Units[TargetID].RealPos.Z), new Vector3(RealPos.X, 0,
                                            RealPos.Z)) <= AttackRange * GridSpacing && !Miner)
                                        {
                                            StopMovement();
                                        }

                                        // Rotate turret.
                                        if (!WaitForIt && !Moved)
                                        {
                                            // Turning waits until the unit is in position and did
                                            // not move last frame (Moved still holds last frame's
                                            // value here).
                                            TargetRotation = GetRotation(new Vector2(PosX, PosZ), new Vector2(OurMain.Units[TargetID].PosX, OurMain.Units[TargetID].PosZ));

                                            TargetHeadRotation = TargetRotation;

                                            if (!UnitData.IsTankModel)
                                            {
                                                RotateModelForAttack(UnitData.RotateSpeed, elapsed);
                                            }

                                            if (UnitData.IsTankModel)
                                            {
                                                RotateModelForAttack(UnitData.TankHeadRotSpeed, elapsed);
                                            }

                                            // Firing tolerance is 10 degrees for a tank head and
                                            // 20 degrees for a non-tank body, compared as plain
                                            // differences of the angle values.
                                            bool canShoot = true;

                                            if (UnitData.IsTankModel && Vector2.Distance(new Vector2(HeadRotation, 0), new Vector2(TargetHeadRotation, 0)) > 10f)
                                            {
                                                canShoot = false;
                                            }

                                            if (!UnitData.IsTankModel && Vector2.Distance(new Vector2(Rotation, 0), new Vector2(TargetRotation, 0)) > 20f)
                                            {
                                                canShoot = false;
                                            }

                                            if (UnitData.Animated && activeAnimationClip != "idle" + UnitData.IdleToResetTo && activeAnimationClip != "shooting1")
                                            {
                                                SetAnim(3);
                                            }

                                            // A Sentinel cannot start a new shot while its
                                            // shooting1 clip is still active; its actual shot is
                                            // released by the Sentinel step after this block.
                                            if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Sentinel && activeAnimationClip == "shooting1")
                                            {
                                                canShoot = false;
                                            }

                                            if (canShoot)
                                            {
                                                // Find Weapons from each slot.
                                                for (int i = 0; i < Weapons.Length; i++)
                                                {
                                                    if (Weapons[i] != null)
                                                    {
                                                        Cooldown[i] += elapsed;

                                                        // The per-slot cooldown rule matches the forced-shot
                                                        // step: FireRate × CooldownModifier plus the current
                                                        // jitter.
                                                        if (TargetID > -1 && TargetID < OurMain.Units.Length && Cooldown[i] > (Weapons[i].FireRate * CooldownModifier + Shoot_RandomFactor))
                                                        {
                                                            Shoot_RandomFactor = Utility.RandomBetween(0.0f, Weapons[i].RandomFactor);

                                                            SetAnim(2);

                                                            // An idle, unengaged mobile target that is not a
                                                            // miner is made to fire back at this unit. The
                                                            // exception is a target whose first weapon is
                                                            // ground-only when this unit is airborne, because it
                                                            // could not hit back.
                                                            if (!OurMain.Units[TargetID].Moving && !OurMain.Units[TargetID].Miner && OurMain.Units[TargetID].TargetID == -1 &&
                                                                OurMain.Units[TargetID].UnitData.Behavior != UnitBehavior.Neutral && OurMain.Units[TargetID].UnitData.Behavior != UnitBehavior.Structure)
                                                            {
                                                                bool ok2 = true;

                                                                // Ignore airborne ADUnits.
                                                                if (OurMain.Units[TargetID].Weapons != null && OurMain.Units[TargetID].Weapons.Length > 0 && OurMain.Units[TargetID].Weapons[0] != null &&
                                                                    OurMain.Units[TargetID].Weapons[0].attackType == AttackType.at_Ground)
                                                                {
                                                                    ok2 = false;
                                                                }

                                                                if (ok2 || UnitData.Behavior != UnitBehavior.Airborne)
                                                                {
                                                                    OurMain.Units[TargetID].TargetID = uID;  // Enables auto-attack between enemy units.
                                                                }
                                                            }

                                                            if (UnitData.Unit_Identifier != TypeCollections.Unit_ID.Sentinel)
                                                            {
                                                                OurMain.uEffects.Shoot(i, uID);

                                                                // Each shot restarts FireDelay from ShotDelay, and
                                                                // re-arms the charged message and the Vanguard
                                                                // overlay.
                                                                FireDelay = UnitData.ShotDelay;

                                                                ChargedMsg = false;
                                                            }

                                                            if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Sentinel)
                                                            {
                                                                // A Sentinel only starts its 1.82 s wind-up here;
                                                                // the shot itself happens in the Sentinel step
                                                                // below.
                                                                ShootDelay = 1.82f;
                                                            }

                                                            // The slot's cooldown restarts from zero for
                                                            // Sentinels as well, although their shot is delayed.
                                                            Cooldown[i] = 0;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                #endregion

                #region Update Sentinel Shooting.

                // ShootDelay is the Sentinel's wind-up timer and counts down every frame.
                if (ShootDelay > 0)
                {
                    ShootDelay -= elapsed;
                }

                // The shot fires when the wind-up has run out while shooting1 is still playing.
                // Clip 3 is then requested, which also ends the block on firing that clip.
                if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Sentinel && activeAnimationClip == "shooting1" && ShootDelay <= 0)
                {
                    if (TargetID > -1 && TargetID < OurMain.Units.Length && OurMain.Units[TargetID] != null)
                    {
                        // Sentinels fire only slot 0, and only when the target still exists.
                        OurMain.uEffects.Shoot(0, uID);
                    }

                    SetAnim(3);
                }

                #endregion

                // Here's a way of reverting back to previous duty.
                if (!AttackLeftClicking && !ReallyHoldPos && !Miner && Player == OurMain.CurrentPlayer &&
                    OriginalX != -1 && OriginalZ != -1 && TargetID == -1)
                {
                    // Local-player units that reacted to an enemy walk back to the spot stored
                    // when they first reacted, once they have no target and are elsewhere.
                    if (PosX != OriginalX || PosZ != OriginalZ)
                    {
                        bool moveBack = true;
                        // Check for enemies near us again.
                        for (int i = 0; i < OurMain.Units.Length; i++)
                        {
                            // The walk back is delayed while any hostile mobile unit with the same
                            // Miner flag as this unit (so, non-miners) is within view.
                            if (OurMain.Units[i] != null && OurMain.Units[i].Player != Player && OurMain.Players[OurMain.Units[i].Player].Control != ControlType.ct_Neutral
                                && OurMain.Units[i].UnitData.Behavior != UnitBehavior.Neutral && OurMain.Units[i].UnitData.Behavior != UnitBehavior.Structure && OurMain.Units[i].Miner == Miner &&
                                 Utility.Distance(new Vector3(OurMain.Units[i].RealPos.X, 0, OurMain.Units[i].RealPos.Z), new Vector3(RealPos.X, 0,
                                 RealPos.Z)) < ViewRange / 2.45f * GridSpacing)
                            {
                                moveBack = false;

                                break;
                            }
                        }

                        // Move back to original position.
                        if (moveBack)
                        {
                            if (UnitData.Behavior != UnitBehavior.Airborne)
                            {
                                InitiateMovement(OriginalX, OriginalZ, OurMain.WalkableTiles, 128, true);
                            }
                            if (UnitData.Behavior == UnitBehavior.Airborne)
                            {
                                InitiateMovement(OriginalX, OriginalZ, OurMain.FlyTiles, 128, true);
                            }

                            // The stored spot is cleared after the order, so the next reaction
                            // records a new one.
                            OriginalX = -1;

                            OriginalZ = -1;
                        }
                    }
                }

                #region Update Automatic Defense System.

                // Moved is recomputed from here. Only the movement block below sets it to true for
                // this frame.
                Moved = false;

                // Is it in the WaitTillItClearsUp section? If so, 
                // just check to see if it is safe to continue moving.
                if (WaitTillItClearsUp)
                {
                    if (UnitData.Behavior != UnitBehavior.Airborne && NextID < NextPos.Count && OurMain.WalkableTiles[NextPos[NextID].PosX, NextPos[NextID].PosZ] == 0)
                    {
                        // A waiting ground unit resumes when its next tile is free and so is the
                        // one after, or when the next tile is the last on the path. It then marks
                        // the next tile with 1 rather than its ThisID.
                        if (NextID + 1 < NextPos.Count && OurMain.WalkableTiles[NextPos[NextID + 1].PosX, NextPos[NextID + 1].PosZ] == 0 || NextID + 1 == NextPos.Count)
                        {
                            WaitTillItClearsUp = false;

                            OurMain.WalkableTiles[NextPos[NextID].PosX, NextPos[NextID].PosZ] = 1;
                        }
                    }

                    // Airborne units use the same rule on FlyTiles.
                    if (UnitData.Behavior == UnitBehavior.Airborne && NextID < NextPos.Count && OurMain.FlyTiles[NextPos[NextID].PosX, NextPos[NextID].PosZ] == 0)
                    {
                        if (NextID + 1 < NextPos.Count && OurMain.FlyTiles[NextPos[NextID + 1].PosX, NextPos[NextID + 1].PosZ] == 0 || NextID + 1 == NextPos.Count)
                        {
                            WaitTillItClearsUp = false;

                            OurMain.FlyTiles[NextPos[NextID].PosX, NextPos[NextID].PosZ] = 1;
                        }
                    }
                }

                // Alright, we're allowed to move.
                if (NextID < NextPos.Count && Moving && !WaitTillItClearsUp)
                {
                    // The global Moved flag is raised only for the local player's movers.
                    if (Player == OurMain.CurrentPlayer)
                    {
                        OurMain.Moved = true;
                    }

                    // This frame's Moved marks real progress along the path. The thruster and
                    // turning steps read it on the next frame.
                    Moved = true;

                    // Clip 0 is requested on every moving frame.
                    SetAnim(0);

                    // First calculate speed required to cover the unit's movement speed var.
                    Vector3 loc = new Vector3(RealPos.X, 0, RealPos.Z);

                    // The waypoint is converted to world space by multiplying tile coordinates by
                    // GridSpacing. Both points are flattened, so only horizontal distance counts.
                    Vector3 temp3 = new Vector3(NextPos[NextID].PosX * GridSpacing, 0, NextPos[NextID].PosZ * GridSpacing);

                    // Update rotation.
                    if (NextID == 0 && !RotateDone)
                    {
                        // On the first waypoint of a new path, the target facing is set only once;
                        // RotateDone is reset whenever a path is replaced.
                        TargetRotation = GetRotation(new Vector2(CurrentPos.PosX, CurrentPos.PosZ),
                        new Vector2(NextPos[NextID].PosX, NextPos[NextID].PosZ));

                        RotateDone = true;
                    }
                    
                    // move is 90 world units per second of clamped time, and the waypoint counts
                    // as reached within twice that. At 60 fps: move 1.5, threshold 3. At the 0.1 s
                    // cap: move 9, threshold 18.
                    float move = (1.5f * elapsed * 60.0f);

                    // If close, then go on to next waypoint.
                    if (Utility.Distance(loc, temp3) < move * 2f)
                    {
                        // Update blocks.
                        if (UnitData.Behavior != UnitBehavior.Airborne)
                        {
                            // On arrival the old tile is released in the grid for this unit's
                            // movement...
                            OurMain.WalkableTiles[CurrentPos.PosX, CurrentPos.PosZ] = 0;
                        }
                        if (UnitData.Behavior == UnitBehavior.Airborne)
                        {
                            OurMain.FlyTiles[CurrentPos.PosX, CurrentPos.PosZ] = 0;
                        }

                        loc = new Vector3(temp3.X, temp3.Y, temp3.Z);

                        CurrentPos.PosX = NextPos[NextID].PosX;

                        CurrentPos.PosZ = NextPos[NextID].PosZ;

                        if (UnitData.Behavior != UnitBehavior.Airborne)
                        {
                            // ...and the reached tile is claimed with ThisID, so each unit
                            // occupies the tile it stands on.
                            OurMain.WalkableTiles[CurrentPos.PosX, CurrentPos.PosZ] = ThisID;
                        }
                        if (UnitData.Behavior == UnitBehavior.Airborne)
                        {
                            OurMain.FlyTiles[CurrentPos.PosX, CurrentPos.PosZ] = ThisID;
                        }

                        NextID += 1;

                        if (NextID < NextPos.Count)
                        {
                            // The movement curve is rebuilt for each leg: from the current tile at
                            // time 0 to the next waypoint at time MovementSpeed, at the current
                            // height. aTime restarts, so GetCurveMovement starts the leg from its
                            // start.
                            MovementCurve.ClearCurves();

                            aTime = 0;

                            float dtime = 0;

                            MovementCurve.AddPoint(new Vector3(CurrentPos.PosX * GridSpacing,
                                RealPos.Y, CurrentPos.PosZ * GridSpacing), dtime);

                            dtime += UnitData.MovementSpeed;

                            MovementCurve.AddPoint(new Vector3(NextPos[NextID].PosX * GridSpacing, RealPos.Y,
                                NextPos[NextID].PosZ * GridSpacing), dtime);

                            MovementCurve.SetTangents();

                            // Re-verify the correct location.
                            bool ok1 = true;

                            // Check for player-queued movement.
                            if (QueuePos.PosX == -1)
                            {
                                // Re-check when no queued destination is pending: if the next
                                // ground tile is occupied while the target is more than 3 grid
                                // spacings away, a fresh A* path is computed from the current tile
                                // to TargetPos.
                                if (OurMain.WalkableTiles[NextPos[NextID].PosX, NextPos[NextID].PosZ] > 0 && UnitData.Behavior != UnitBehavior.Airborne)
                                {
                                    if (Utility.Distance(RealPos, new Vector3(TargetPos.PosX * GridSpacing, RealPos.Y, TargetPos.PosZ * GridSpacing)) > GridSpacing * 3)
                                    {
                                        List<PathFinding.Position> paths1 = PathFinding.Pathfinding.FindPath(PathFindingMethod.A_Star_PathFinding, CurrentPos, TargetPos,
                                            OurMain.WalkableTiles, 128);

                                        // Check for miner.
                                        bool ok2 = false;

                                        // ok2 lets a computer miner heading to an unfinished
                                        // building accept any non-empty detour, so building sites
                                        // are not abandoned.
                                        if (OurMain.Players[Player].Control == ControlType.ct_Computer && Miner && TargetID > -1 && TargetID < OurMain.Units.Length && 
                                            OurMain.Units[TargetID] != null && OurMain.Units[TargetID].CompletionPercent < 100)
                                        {
                                            ok2 = true;
                                        }

                                        if (!ok2 && !Reacting)
                                        {
                                            // Ordinary units wait when the detour is empty or
                                            // longer than the current path's length plus 2. For
                                            // example, a 12-tile path rejects a 15-tile detour.
                                            if (paths1.Count > NextPos.Count + 2 || paths1.Count == 0)
                                            {
                                                WaitTillItClearsUp = true;

                                                TargetRotation = GetRotation(new Vector2(CurrentPos.PosX, CurrentPos.PosZ), new
                                                    Vector2(NextPos[NextID].PosX, NextPos[NextID].PosZ));

                                                SetAnim(1);
                                            }
                                        }

                                        bool ok3 = false;

                                        // The detour is adopted when it is at most 2 tiles longer,
                                        // or at most 10 longer for reacting units, or non-empty
                                        // for ok2, and only if its first tile is free.
                                        if (paths1.Count <= NextPos.Count + 2 && paths1.Count > 0 || Reacting && paths1.Count > 0 && paths1.Count <= NextPos.Count + 10 || ok2 && paths1.Count > 0)
                                        {
                                            if (OurMain.WalkableTiles[paths1[0].PosX, paths1[0].PosZ] == 0)
                                            {
                                                NextPos.Clear();

                                                NextPos = paths1;

                                                // SetUpMovement re-prepares movement for the new
                                                // path, and NextID and RotateDone restart.
                                                SetUpMovement();

                                                NextID = 0;

                                                RotateDone = false;

                                                ok3 = true;
                                            }
                                        }

                                        // A reacting unit that could not adopt a detour waits and
                                        // faces the blocked tile.
                                        if (!ok3 && Reacting)
                                        {
                                            WaitTillItClearsUp = true;

                                            TargetRotation = GetRotation(new Vector2(CurrentPos.PosX, CurrentPos.PosZ), new
                                                Vector2(NextPos[NextID].PosX, NextPos[NextID].PosZ));

                                            SetAnim(1);
                                        }
                                    }

                                    // Within 3 grid spacings of the target, the unit simply stops
                                    // instead of queuing for a blocked tile.
                                    if (Utility.Distance(RealPos, new Vector3(TargetPos.PosX * GridSpacing, RealPos.Y,
                                    TargetPos.PosZ * GridSpacing)) <= GridSpacing * 3)
                                    {
                                        SetAnim(1);

                                        Moving = false;

                                        NextID = 0;

                                        NextPos.Clear();

                                        WaitTillItClearsUp = false;
                                    }
                                }

                                // Airborne units follow the same repair rule on FlyTiles, with the
                                // fixed 2-tile allowance and no reacting or miner exceptions.
                                if (Moving && NextID < NextPos.Count && OurMain.FlyTiles[NextPos[NextID].PosX, NextPos[NextID].PosZ] > 0 && UnitData.Behavior == UnitBehavior.Airborne)
                                {
                                    // Is it obstructed AND still far from the target?
                                    if (Utility.Distance(RealPos, new Vector3(TargetPos.PosX * GridSpacing, RealPos.Y,
                                    TargetPos.PosZ * GridSpacing)) > GridSpacing * 3)
                                    {

                                        // Recalculate route.
                                        List<PathFinding.Position> paths1 = PathFinding.Pathfinding.FindPath(PathFindingMethod.A_Star_PathFinding, CurrentPos, TargetPos,
                                            OurMain.FlyTiles, 128);

                                        if (paths1.Count > NextPos.Count + 2 || paths1.Count == 0)
                                        {
                                            WaitTillItClearsUp = true;

                                            TargetRotation = GetRotation(new Vector2(CurrentPos.PosX, CurrentPos.PosZ), new
                                                Vector2(NextPos[NextID].PosX, NextPos[NextID].PosZ));

                                            SetAnim(1);
                                        }

                                        if (paths1.Count <= NextPos.Count + 2 && paths1.Count > 0)
                                        {
                                            NextPos.Clear();

                                            NextPos = paths1;

                                            SetUpMovement();

                                            NextID = 0;

                                            RotateDone = false;
                                        }
                                    }

                                    if (Utility.Distance(RealPos, new Vector3(TargetPos.PosX * GridSpacing, RealPos.Y,
                                    TargetPos.PosZ * GridSpacing)) <= GridSpacing * 3)
                                    {
                                        Moving = false;

                                        NextID = 0;

                                        NextPos.Clear();

                                        WaitTillItClearsUp = false;
                                    }
                                }
                            }

                            // Check for queueable destination.
                            if (QueuePos.PosX != -1)
                            {
                                // When a queued destination exists, the current move ends and
                                // InitiateQueueMovement takes over. ok1 is cleared so the next
                                // tile of the old path is not reserved.
                                Moving = false;

                                // This manages queue movement; where if two get desired paths with move on key-down,
                                // it will work them out seeming to move them side by side instead of clustering.
                                InitiateQueueMovement();

                                ok1 = false;
                            }

                            // All things checks out, block the space with our ID.
                            if (Moving && !WaitTillItClearsUp && NextID < NextPos.Count)
                            {
                                // While still moving, the unit faces the next tile and reserves it
                                // with ThisID if it is free, so it holds both its current and its
                                // next tile.
                                if (UnitData.Behavior != UnitBehavior.Airborne)
                                {
                                    if (ok1 && OurMain.WalkableTiles[NextPos[NextID].PosX, NextPos[NextID].PosZ] == 0)
                                    {
                                        TargetRotation = GetRotation(new Vector2(CurrentPos.PosX, CurrentPos.PosZ),
                                            new Vector2(NextPos[NextID].PosX, NextPos[NextID].PosZ));

                                        OurMain.WalkableTiles[NextPos[NextID].PosX, NextPos[NextID].PosZ] = ThisID;
                                    }
                                }

                                if (UnitData.Behavior == UnitBehavior.Airborne)
                                {
                                    if (ok1 && OurMain.FlyTiles[NextPos[NextID].PosX, NextPos[NextID].PosZ] == 0)
                                    {
                                        TargetRotation = GetRotation(new Vector2(CurrentPos.PosX, CurrentPos.PosZ),
                                            new Vector2(NextPos[NextID].PosX, NextPos[NextID].PosZ));

                                        OurMain.FlyTiles[NextPos[NextID].PosX, NextPos[NextID].PosZ] = ThisID;
                                    }
                                }
                            }
                        }
                    }

                    // Rotate Ingame Model
                    RotateModel(UnitData.RotateSpeed, elapsed);

                    #region Find Movement Part.

                    // Translate
                    Vector3 temp4 = GetCurveMovement(gameTime);

                    // Only X and Z come from the movement curve; the height stays as it is.
                    RealPos.X = temp4.X;

                    RealPos.Z = temp4.Z;

                    // End Movement.
                    if (NextID >= NextPos.Count)
                    {
                        // At the end of the path the unit idles, clears the path and hands over to
                        // InitiateQueueMovement, which can continue to a queued destination.
                        SetAnim(1);

                        Moving = false;

                        NextID = 0;

                        NextPos.Clear();

                        InitiateQueueMovement();

                        WaitTillItClearsUp = false;
                    }

                    #endregion
                }

                #endregion

                #region Update Holding Position

                // Hold position is activated by moving onto an occupied spaced.
                if (!Moving && !ReallyHoldPos && Vector2.Distance(new Vector2(PosX, PosZ), new Vector2(TargX, TargZ)) > 4)
                {
                    // A soft-holding unit more than 4 tiles from TargX/TargZ re-paths there. This
                    // is why the out-of-bounds step resets TargX/TargZ to the current tile.
                    if (UnitData.Behavior != UnitBehavior.Airborne)
                    {
                        InitiateMovement(TargX, TargZ, OurMain.WalkableTiles, 128, false);
                    }
                    if (UnitData.Behavior == UnitBehavior.Airborne)
                    {
                        InitiateMovement(TargX, TargZ, OurMain.FlyTiles, 128, false);
                    }
                }

                #endregion

                #region Update Deathmatch Rules.

                // In a deathmatch, units of a disabled player are zeroed every frame, and their
                // explosion sound is suppressed.
                if (OurMain.IsDeathMatch && OurMain.Players[Player].Control == ControlType.ct_Disabled && UnitData.Behavior != UnitBehavior.Neutral)
                {
                    HP_Current = 0;

                    HasExplosionSound = false;
                }

                #endregion

                // The on-screen audio flags are only set to true here. A tank or mech counts only
                // when fully inside the view, out of fog, and actually advancing. The NMERotation
                // step that follows adds 0.12 per frame, not per second, and like base.Update it
                // runs only when no early return happened.
                if (UnitData.IsTankModel && Moving && currentContainmentType == ContainmentType.Contains && !IsInFog && !WaitTillItClearsUp)
                {
                    OurMain.Audio.IsTankMovingOnScreen = true;
                }

                // check specific mech sounds.
                if (Moving && currentContainmentType == ContainmentType.Contains && !IsInFog && !WaitTillItClearsUp)
                {
                    if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Chimera || UnitData.Unit_Identifier == TypeCollections.Unit_ID.Heavy_Chimera ||
                        UnitData.Unit_Identifier == TypeCollections.Unit_ID.Liberator)
                    {
                        // Chimera, Heavy Chimera and Liberator share the mech walking flag.
                        OurMain.Audio.IsMechWalkingOnScreen = true;
                    }
                }
            }

            // Control Noname's rotation.
            NMERotation += 0.12f;

            // Update Children.
            base.Update(gameTime);
        }
    }
}
