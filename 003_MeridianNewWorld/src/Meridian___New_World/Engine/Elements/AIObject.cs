using System;
using System.Collections.Generic;
using System.Linq;
using Meridian___New_World.Engine;
using Microsoft.Xna.Framework;
using Meridian___New_World.Engine.Particles;
using Meridian___New_World.Engine.GUI;
using Engine.Audio;

namespace Meridian___New_World.Engine.Elements
{
    /// <summary>
    /// Holds per-instance timers and the building counts from the planner's recount. Counts are
    /// rebuilt only when AIDelay expires, so between recounts they describe the player as it was at
    /// the last recount.
    /// </summary>
    public class AIObject
    {
        /// <summary>
        /// Countdown for the construction planner. It is decremented only on calls for a miner that
        /// is marked for construction, once RetryDelay and the player's InitialDelay are both
        /// spent. When it reaches 0 the recount and planning run, and it is set back to 100, or
        /// 1400 on Easy.
        /// </summary>
        private int AIDelay = 0;
        /// <summary>
        /// Own light factories seen at the last recount. The recount stops counting at 4, so any
        /// value of 4 means "4 or more".
        /// </summary>
        private int LightFactoryCounter = 0;
        /// <summary>
        /// Own labs seen at the last recount. It has no cap, and the recount uses it to mirror lab
        /// presence into AIEvents[6].
        /// </summary>
        private int LabCounter = 0;
        /// <summary>
        /// Own A_Air_Turret units, capped at 8. The recount resets it only while it is below 8, so
        /// once it reaches 8 it stays there and turret counting is skipped from then on.
        /// </summary>
        private int TurretCounter = 0;
        /// <summary>
        /// Own Turret_Center units seen at the last recount. Turret building only starts when this
        /// is above 0.
        /// </summary>
        private int TCCounter = 0;

        /// <summary>
        /// Pause after a failed placement. AI_PlaceConstruction sets it to 1000 when no spot is
        /// found, and every ProgressAI call lowers it by 1. The planner does not run while it is
        /// above 0.
        /// </summary>
        private int RetryDelay = 0;
        /// <summary>
        /// Own units that are not buildings, not neutral, not miners and not moving at recount
        /// time. It measures the idle army that triggers CommenceAttacking, so units already on the
        /// march do not count toward the next wave.
        /// </summary>
        private int MilitaryUnitCount = 0;
        /// <summary>
        /// Own Storage buildings. The power-plant step runs only while this is below 2.
        /// </summary>
        private int Storages = 0;
        /// <summary>
        /// Own Infantry_Barracks at 100% completion. Later planner steps and the Advanced Shield
        /// skill need it above 0.
        /// </summary>
        private int Barracks = 0;
        /// <summary>
        /// Own Infantry_Barracks at any completion. The barracks step runs only while this is below
        /// 1, so an unfinished barracks still blocks a second one.
        /// </summary>
        private int TotalBarracks = 0;
        /// <summary>
        /// Sum of own Landing_Pad and Heavy_Factory buildings. The step that builds either kind
        /// stops once the combined total reaches 2.
        /// </summary>
        private int LandingPadCounter = 0;

        /// <summary>
        /// Cleared by the recount when any own unit other than an air or vehicle turret is below
        /// 100% completion, and cleared by AI_PlaceConstruction after a placement. It gates the
        /// main planner branch and whether the builder may go back to mining.
        /// </summary>
        private bool CanConstruct = false;
        /// <summary>
        /// Cleared by the recount when any own turret, Turret_Center or Shardium_Mine is still
        /// unfinished, so only one of these is under construction at a time.
        /// </summary>
        private bool CanConstructTurret = false;
        /// <summary>
        /// True when the last recount found any own Shardium_Mine. Attacks, the planner and the
        /// first light-factory batch all need it.
        /// </summary>
        private bool HasShardiumMine = false;

        /// <summary>
        /// Cooldown shared by Power Shock and EMP. Their Cmd_level ranges do not overlap, so only
        /// one of them lowers it per call. A hit sets it to 2000 calls.
        /// </summary>
        private int ShockDelay = 0;
        /// <summary>
        /// Cooldown for Advanced Shield. It is lowered only on calls where the skill's conditions
        /// hold, and it is set to 1000 after a unit is shielded.
        /// </summary>
        private int ShieldDelay = 0;

        /// <summary>
        /// Advances the AI for the unit at index aUID. The unit must be non-null and its Player
        /// must index aMain.Players. The stages run one after another, and only the construction
        /// planner returns early, so a single call can heal, zap, retarget, queue production and
        /// move the builder together. Loops scan the whole Units array, and null slots are skipped
        /// everywhere.
        /// </summary>
        public void ProgressAI(Main aMain, int aUID)
        {
            // Rally for players flagged DistantAttacker on Normal or Hard. When a miner or
            // building is under attack, each idle, mobile, non-mining, armed unit of the same
            // player gets an attack-move order to the threatened unit's tile.
            if (aMain.Players[aMain.Units[aUID].Player].DistantAttacker)
            {
                if (aMain.Players[aMain.Units[aUID].Player].Difficulty != ComputerDifficulty.cd_Easy)
                {
                    if (aMain.Units[aUID].Miner || aMain.Units[aUID].UnitData.Behavior == UnitBehavior.Building)
                    {
                        if (aMain.Units[aUID].UnderAttack)
                        {
                            for (int p = 0; p < aMain.Units.Length; p++)
                            {
                                if (aMain.Units[p] != null)
                                {
                                    if (aMain.Units[p].Player == aMain.Units[aUID].Player)
                                    {
                                        if (aMain.Units[p].CanMove && !aMain.Units[p].Miner && !aMain.Units[p].Moving)
                                        {
                                            bool aJoin = true;

                                            // Units whose first weapon is at_NoAttack are excluded
                                            // from the rally. Units with no weapon array still
                                            // join.
                                            if (aMain.Units[p].Weapons != null && aMain.Units[p].Weapons.Length > 0 && aMain.Units[p].Weapons[0] != null)
                                            {
                                                if (aMain.Units[p].Weapons[0].attackType == AttackType.at_NoAttack)
                                                {
                                                    aJoin = false;
                                                }
                                            }

                                            // The distance zeroes Y, so only ground-plane
                                            // separation counts. Units already within 8 world
                                            // units of the threatened unit keep their current
                                            // orders.
                                            if (aJoin && Utility.Distance(new Vector3(aMain.Units[p].RealPos.X, 0.0f, aMain.Units[p].RealPos.Z), new Vector3(aMain.Units[aUID].RealPos.X, 0.0f, aMain.Units[aUID].RealPos.Z)) > 8.0f)
                                            {
                                                // The attack-move target is the threatened unit's
                                                // tile coordinates (PosX/PosZ), not its world
                                                // position.
                                                aMain.Units[p].AttackLeftClicking = true;
                                                aMain.Units[p].ALCX = aMain.Units[aUID].PosX;
                                                aMain.Units[p].ALCZ = aMain.Units[aUID].PosZ;
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
            }

            //Repairs 25% of HP
            if ((aMain.CommanderButton.Cmd_level <= 10 && aMain.Units[aUID].UnitData.Behavior != UnitBehavior.Neutral) && aMain.Units[aUID].UnitData.Behavior != UnitBehavior.Building && aMain.Units[aUID].HP_Current < (aMain.Units[aUID].HP_Max / 2) && aMain.Players[aMain.Units[aUID].Player].AIEnergy >= SkillList.SkillTypes[0].EnergyCost)
            {
                // The single-target repair runs while Cmd_level is at most 10, on this unit alone,
                // when it is mobile and below half its HP_Max (integer half, so 301 gives 150).
                // Energy is paid up front. With a DefaultAmount of 25 and HP_Max 400, the unit
                // gains 100 HP. This branch does not cap HP_Current at HP_Max.
                aMain.Players[aMain.Units[aUID].Player].AIEnergy -= SkillList.SkillTypes[0].EnergyCost;
                float RepairAmount = SkillList.SkillTypes[0].DefaultAmount;
                RepairAmount /= 100.0f;
                aMain.Units[aUID].HP_Current += Convert.ToInt32(aMain.Units[aUID].HP_Max * RepairAmount);
                // HP_Last is moved to the new value together with HP_Current, as every heal and
                // placement here does.
                aMain.Units[aUID].HP_Last = aMain.Units[aUID].HP_Current;

                // The particle effect needs the unit to be outside fog. The sound additionally
                // needs its containment to be other than Disjoint.
                if (!aMain.Units[aUID].IsInFog)
                {
                    aMain.PEffects.UpdateEffect(Particle_Module.p_mRepair, aMain.Units[aUID].RealPos);
                    if (aMain.Units[aUID].currentContainmentType != ContainmentType.Disjoint)
                    {
                        aMain.Audio.PlaySound(SoundEffectName.Repair, 0.0f);
                    }
                }
            }

            //Allrounded Repairs 25-50%
            if ((aMain.CommanderButton.Cmd_level > 10 && aMain.Units[aUID].UnitData.Behavior != UnitBehavior.Neutral) && aMain.Units[aUID].UnitData.Behavior != UnitBehavior.Building && aMain.Units[aUID].HP_Current < (aMain.Units[aUID].HP_Max / 2) && aMain.Players[aMain.Units[aUID].Player].AIEnergy >= SkillList.SkillTypes[1].EnergyCost)
            {
                // The group repair runs when Cmd_level is above 10 and the calling unit is below
                // half HP. It heals every own damaged unit that is not in fog and is not a
                // building or neutral, within range of the caller's position. The amount is
                // DefaultAmount plus three LevelBonus, as a percent of each target's own HP_Max.
                // For example, 25 + 3×5 = 40%, so a 400 HP unit gains 160, capped at HP_Max.
                Vector3 InitialPos = aMain.Units[aUID].RealPos;
                bool Healed = false;
                //Search for units near
                for (int p = 0; p < aMain.Units.Length; p++)
                {
                    if (aMain.Units[p] != null)
                    {
                        if (!aMain.Units[p].IsInFog)
                        {
                            if (aMain.Units[p].Player == aMain.Units[aUID].Player)
                            {
                                if (aMain.Units[p].HP_Current < aMain.Units[p].HP_Max && aMain.Units[p].UnitData.Behavior != UnitBehavior.Building && aMain.Units[p].UnitData.Behavior != UnitBehavior.Neutral)
                                {
                                    // The radius scales with the healed unit's UnitSize, not the
                                    // caster's. A UnitSize of 2 gives 192 world units on the
                                    // ground plane.
                                    if (Utility.Distance(new Vector3(aMain.Units[p].RealPos.X, 0.0f, aMain.Units[p].RealPos.Z), new Vector3(InitialPos.X, 0.0f, InitialPos.Z)) < 96 * aMain.Units[p].UnitData.UnitSize)
                                    {
                                        Healed = true;
                                        float RepairAmount = SkillList.SkillTypes[1].DefaultAmount + (SkillList.SkillTypes[1].LevelBonus * 3);
                                        RepairAmount /= 100.0f;
                                        aMain.Units[p].HP_Current += Convert.ToInt32(aMain.Units[p].HP_Max * RepairAmount);
                                        if (aMain.Units[p].HP_Current > aMain.Units[p].HP_Max)
                                        {
                                            aMain.Units[p].HP_Current = aMain.Units[p].HP_Max;
                                        }

                                        aMain.Units[p].HP_Last = aMain.Units[p].HP_Current;

                                        if (aMain.Units[p].currentContainmentType != ContainmentType.Disjoint)
                                        {
                                            aMain.PEffects.UpdateEffect(Particle_Module.p_mRepair, aMain.Units[p].RealPos);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Energy is charged only if something was healed. The sound plays only when the
                // caster is not Disjoint from the view.
                if (Healed)
                {
                    // One EnergyCost covers the whole group, however many units were healed.
                    aMain.Players[aMain.Units[aUID].Player].AIEnergy -= SkillList.SkillTypes[1].EnergyCost;
                }
                if (Healed && aMain.Units[aUID].currentContainmentType != ContainmentType.Disjoint)
                {
                    aMain.Audio.PlaySound(SoundEffectName.Repair, 0.0f);
                }
            }

            //Gets Combat Commander See Energy Deprivation Artifact
            if (aMain.CommanderButton.Cmd_level > 5 && aMain.Players[aMain.Units[aUID].Player].PowerIssue && aMain.Units[aUID].MarkedForConstruction && aMain.Players[aMain.Units[aUID].Player].AIEnergy >= SkillList.SkillTypes[10].EnergyCost)
            {
                // Energy boost for the builder during a power shortage (Cmd_level above 5). The
                // first own Power_Plant with ExtraPowa 0 that is in fog or Disjoint gets +4
                // ExtraPowa, for half the skill's cost. The break limits it to one plant per call.
                // Plants that are visible on screen and outside fog are passed over.
                for (int im = 0; im < aMain.Units.Length; im++)
                {
                    if (aMain.Units[im] != null)
                    {
                        if (aMain.Units[im].Player == aMain.Units[aUID].Player && aMain.Units[im].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Power_Plant && aMain.Units[im].ExtraPowa == 0) 
                        {
                            if (aMain.Units[im].IsInFog || aMain.Units[im].currentContainmentType == ContainmentType.Disjoint)
                            {
                                //Found
                                aMain.Units[im].ExtraPowa += 4;
                                aMain.Players[aMain.Units[aUID].Player].AIEnergy -= SkillList.SkillTypes[10].EnergyCost / 2;
                                break;
                            }
                        }
                    }
                }
            }

            //Gets Power Shock, Disrupt Power
            if (aMain.CommanderButton.Cmd_level > 2 && aMain.CommanderButton.Cmd_level <= 8 && aMain.Units[aUID].MarkedForConstruction && aMain.Players[aMain.Units[aUID].Player].AIEnergy >= SkillList.SkillTypes[5].EnergyCost)
            {
                // Power Shock for Cmd_level 3–8, cast from the builder. The cooldown counts only
                // calls where these outer conditions hold, so 2000 means 2000 such calls.
                ShockDelay--;
                if (ShockDelay <= 0)
                {
                    // The victim is the first enemy vehicle (owner's Control is not ct_Neutral,
                    // unit is not a miner) whose current target is a non-neutral unit of this AI's
                    // player, within attack reach of it. Reach is AttackRange × 64 + 128 world
                    // units, so AttackRange 3 gives 320.
                    for (int s =0; s < aMain.Units.Length; s++)
                    {
                        if (aMain.Units[s] != null)
                        {
                            if (aMain.Units[s].Player != aMain.Units[aUID].Player && aMain.Players[aMain.Units[s].Player].Control != ControlType.ct_Neutral && aMain.Units[s].UnitData.Behavior == UnitBehavior.Vehicle)
                            {
                                // TargetID is range-checked and its slot tested for null before it
                                // indexes Units, because it can hold -1 or a stale index.
                                if (aMain.Units[s].TargetID > -1 && !aMain.Units[s].Miner && aMain.Units[s].TargetID < aMain.Units.Length && aMain.Units[aMain.Units[s].TargetID] != null)
                                {
                                    if (aMain.Units[aMain.Units[s].TargetID].UnitData.Behavior != UnitBehavior.Neutral && aMain.Units[aMain.Units[s].TargetID].Player == aMain.Units[aUID].Player)
                                    {
                                        if (Utility.Distance(aMain.Units[aMain.Units[s].TargetID].RealPos, aMain.Units[s].RealPos) < ((aMain.Units[s].AttackRange * 64.0f) + 128.0f))
                                        {
                                            //Zappity do
                                            ShockDelay = 2000;
                                            aMain.Players[aMain.Units[aUID].Player].AIEnergy -= SkillList.SkillTypes[5].EnergyCost;

                                            // Damage is a percent of the victim's own HP_Max,
                                            // where the percent is DefaultAmount plus two
                                            // LevelBonus. For example, 10 + 2×5 = 20%, so 100
                                            // damage against 500 HP_Max.
                                            float OmegaDMG = SkillList.SkillTypes[5].DefaultAmount + SkillList.SkillTypes[5].LevelBonus * 2;
                                            OmegaDMG /= 100.0f;

                                            int ShockDMG = Convert.ToInt32(aMain.Units[s].HP_Max * OmegaDMG);

                                            aMain.Units[s].HP_Current -= ShockDMG; 
                                            
                                            // HP is clamped at 0 here. Removing the unit is left
                                            // to whatever code reads HP_Current.
                                            if (aMain.Units[s].HP_Current < 0)
                                            {
                                                aMain.Units[s].HP_Current = 0;
                                            }

                                            if (!aMain.Units[s].IsInFog)
                                            {

                                                aMain.PEffects.UpdateEffect(Particle_Module.p_mShockDmg, aMain.Units[s].RealPos);
                                                if (aMain.Units[s].currentContainmentType != ContainmentType.Disjoint)
                                                {
                                                    aMain.Audio.PlaySound(SoundEffectName.Damage, 0.0f);
                                                }

                                            }

                                            // One victim per cooldown: the cooldown was already
                                            // reset above, so leaving the scan ends this cast.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            //Gets EMP
            if (aMain.CommanderButton.Cmd_level > 8 && aMain.Units[aUID].MarkedForConstruction && aMain.Players[aMain.Units[aUID].Player].AIEnergy >= SkillList.SkillTypes[9].EnergyCost)
            {
                // EMP for Cmd_level above 8. It uses the same victim search and the same
                // ShockDelay as Power Shock, with SkillTypes[9] for cost and percent, and it adds
                // splash damage.
                ShockDelay--;
                if (ShockDelay <= 0)
                {
                    for (int s = 0; s < aMain.Units.Length; s++)
                    {
                        if (aMain.Units[s] != null)
                        {
                            if (aMain.Units[s].Player != aMain.Units[aUID].Player && aMain.Players[aMain.Units[s].Player].Control != ControlType.ct_Neutral && aMain.Units[s].UnitData.Behavior == UnitBehavior.Vehicle)
                            {
                                if (aMain.Units[s].TargetID > -1 && !aMain.Units[s].Miner && aMain.Units[s].TargetID < aMain.Units.Length && aMain.Units[aMain.Units[s].TargetID] != null)
                                {
                                    if (aMain.Units[aMain.Units[s].TargetID].UnitData.Behavior != UnitBehavior.Neutral && aMain.Units[aMain.Units[s].TargetID].Player == aMain.Units[aUID].Player)
                                    {
                                        if (Utility.Distance(aMain.Units[aMain.Units[s].TargetID].RealPos, aMain.Units[s].RealPos) < ((aMain.Units[s].AttackRange * 64.0f) + 128.0f))
                                        {
                                            //Zappity do
                                            ShockDelay = 2000;
                                            aMain.Players[aMain.Units[aUID].Player].AIEnergy -= SkillList.SkillTypes[9].EnergyCost;

                                            float OmegaDMG = SkillList.SkillTypes[9].DefaultAmount + SkillList.SkillTypes[9].LevelBonus * 2;
                                            OmegaDMG /= 100.0f;

                                            int ShockDMG = Convert.ToInt32(aMain.Units[s].HP_Max * OmegaDMG);

                                            aMain.Units[s].HP_Current -= ShockDMG;

                                            if (aMain.Units[s].HP_Current < 0)
                                            {
                                                aMain.Units[s].HP_Current = 0;
                                            }

                                            if (!aMain.Units[s].IsInFog)
                                            {

                                                aMain.PEffects.UpdateEffect(Particle_Module.p_mExploShock, aMain.Units[s].RealPos);
                                                if (aMain.Units[s].currentContainmentType != ContainmentType.Disjoint)
                                                {
                                                    aMain.Audio.PlaySound(SoundEffectName.ExploSkill, 0.0f);
                                                }

                                            }

                                            //Look if theres nearby enemy and deal damage on them
                                            for (int p = 0; p < aMain.Units.Length; p++)
                                            {
                                                if (p != s && aMain.Units[p] != null && aMain.Units[p].UnitData.Behavior == UnitBehavior.Vehicle)
                                                {
                                                    if (aMain.Units[p].Player != aMain.Units[aUID].Player && aMain.Players[aMain.Units[p].Player].Control != ControlType.ct_Neutral)
                                                    {
                                                        if (Utility.Distance(new Vector3(aMain.Units[s].RealPos.X, 0.0f, aMain.Units[s].RealPos.Z), new Vector3(aMain.Units[p].RealPos.X, 0.0f, aMain.Units[p].RealPos.Z)) < 160.0f)
                                                        {
                                                            aMain.Units[p].HP_Current -= Convert.ToInt32(aMain.Units[p].HP_Max * OmegaDMG);

                                                            if (aMain.Units[p].HP_Current < 0)
                                                            {
                                                                aMain.Units[p].HP_Current = 0;
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            //Advanced Shield
            if (aMain.CommanderButton.Cmd_level > 10 && !aMain.BattleMus && aMain.Players[aMain.Units[aUID].Player].Difficulty != ComputerDifficulty.cd_Easy && aMain.Units[aUID].MarkedForConstruction && aMain.Players[aMain.Units[aUID].Player].AIEnergy >= SkillList.SkillTypes[11].EnergyCost && Barracks > 0)
            {
                // Advanced Shield needs Cmd_level above 10, BattleMus off, a difficulty other than
                // Easy, the builder as caller, enough energy and a completed barracks at the last
                // recount. Each time the cooldown runs out, the first own vehicle or aircraft
                // without Shield or AdvShield gets Shield and base Armor + 2. When no unit
                // qualifies, ShieldDelay stays at or below 0 and the scan repeats on the next
                // eligible call.
                ShieldDelay--;
                if (ShieldDelay <= 0)
                {

                    for (int q = 0; q < aMain.Units.Length; q++)
                    {
                        if (aMain.Units[q] != null)
                        {
                            if (aMain.Units[q].Player == aMain.Units[aUID].Player && !aMain.Units[q].Shield && !aMain.Units[q].AdvShield)
                            {
                                if (aMain.Units[q].UnitData.Behavior == UnitBehavior.Vehicle || aMain.Units[q].UnitData.Behavior == UnitBehavior.Airborne)
                                {
                                    aMain.Units[q].Shield = true;
                                    aMain.Units[q].Armor = aMain.Units[q].UnitData.Armor + 2;
                                    ShieldDelay = 1000;
                                    aMain.Players[aMain.Units[aUID].Player].AIEnergy -= SkillList.SkillTypes[11].EnergyCost;

                                    if (!aMain.Units[q].IsInFog)
                                    {

                                        aMain.PEffects.UpdateEffect(Particle_Module.p_mShield, aMain.Units[q].RealPos);
                                        if (aMain.Units[q].currentContainmentType != ContainmentType.Disjoint)
                                        {
                                            aMain.Audio.PlaySound(SoundEffectName.ShieldHit, 0.0f);
                                        }

                                    }

                                    break;
                                }
                            }
                        }
                    }

                }
            }

            // Lowered on every call for every unit type, so with many AI units the 1000-call retry
            // pause runs out quickly.
            if (RetryDelay > 0)
            {
                RetryDelay--;
            }

            // Plr is used for reads and some writes below. Other writes go through
            // aMain.Players[...] directly.
            Player Plr = aMain.Players[aMain.Units[aUID].Player];

            // One-time ordering of reachable Shardium fields, run by the first of the player's
            // Shardium_Mines processed while NearbyShardiumFields is null. The new list is
            // assigned first, so later mines skip this block even if it finds no fields.
            if (aMain.Units[aUID].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Shardium_Mine && Plr.NearbyShardiumFields == null)
            {
                aMain.Players[aMain.Units[aUID].Player].NearbyShardiumFields = new List<int>();
                //Calculate nearby Fields
                int This = aMain.Units[aUID].ThisID;
                // The grid is a fixed 128×128. Cells holding this mine's ThisID are set to 0, the
                // value the placement checks treat as free, before the path searches start from
                // the mine.
                for (int x = 0; x < 128; x++)
                {
                    for (int y = 0; y < 128; y++)
                    {
                        if (aMain.WalkableTiles[x, y] == This)
                        {
                            aMain.WalkableTiles[x, y] = 0;
                        }
                    }
                }

                List<int> Sorter = new List<int>();
                List<int> SorterIDs = new List<int>();
                int FieldsCount = 0;

                for (int f = 0; f < aMain.Units.Length; f++)
                {
                    if (aMain.Units[f] != null)
                    {
                        if (aMain.Units[f].UnitData.Unit_Name == "Shardium")
                        {
                            // Every unit named "Shardium" is tried, whoever owns it. The path
                            // length in steps is the distance measure, and a count of 0 marks the
                            // field unreachable, so it is left out.
                            int Count = PathFinding.Pathfinding.FindPath(PathFinding.PathFindingMethod.A_Star_PathFinding_IgnoreEnd, aMain.Units[aUID].CurrentPos, aMain.Units[f].CurrentPos, aMain.WalkableTiles, 128).Count;

                            if (Count > 0)
                            {
                                FieldsCount++;
                                Sorter.Add(Count);
                                SorterIDs.Add(f);
                                // MarkID records this field's index into Sorter and SorterIDs, so
                                // the ordering pass can find its path length without searching
                                // again.
                                aMain.Units[f].MarkID = Sorter.Count - 1;
                            }
                        }
                    }
                }

                // Selection sort: each pass appends the unlisted field with the smallest positive
                // path length below 10000. For example, lengths 30, 12 and 45 end up in the order
                // 12, 30, 45. The loop ends when the list holds FieldsCount entries.
                while (Plr.NearbyShardiumFields.Count < FieldsCount)
                {
                    int Current = 10000;
                    int ChosenID = -1;

                    for (int f = 0; f < aMain.Units.Length; f++)
                    {
                        if (aMain.Units[f] != null)
                        {
                            if (aMain.Units[f].UnitData.Unit_Name == "Shardium")
                            {
                                bool Valid = true;
                                foreach (int Added in aMain.Players[aMain.Units[aUID].Player].NearbyShardiumFields)
                                {
                                    if (Added == f)
                                    {
                                        Valid = false;
                                        break;
                                    }
                                }

                                if (Valid)
                                {
                                    // MarkID is only valid for fields that got a positive path
                                    // above. A field with no path may keep an older MarkID, so it
                                    // is used only when SorterIDs confirms it belongs to this field.
                                    int Mark = aMain.Units[f].MarkID;
                                    int Count = (Mark >= 0 && Mark < SorterIDs.Count && SorterIDs[Mark] == f) ? Sorter[Mark] : 0;

                                    if (Count > 0 && Count < Current)
                                    {
                                        //Closest
                                        Current = Count;
                                        ChosenID = f;
                                    }
                                }
                            }
                        }
                    }

                    if (ChosenID != -1)
                    {
                        aMain.Players[aMain.Units[aUID].Player].NearbyShardiumFields.Add(ChosenID);
                    }
                }

                // Called once after the ordering, following the edits made to WalkableTiles above.
                aMain.UpdateTiles();
            }

            // Target pick for an idle, mobile, non-miner unit with no target. The first pass takes
            // the first enemy (owner's Control not neutral) within ViewRange / 2.75 tiles, using
            // tile coordinates, that is not a building, with Turret_Center counted as a valid
            // target. For example, ViewRange 11 gives 4 tiles.
            if (!aMain.Units[aUID].Moving && aMain.Units[aUID].UnitData.Behavior != UnitBehavior.Building && aMain.Units[aUID].UnitData.Behavior != UnitBehavior.Neutral && !aMain.Units[aUID].Miner && aMain.Units[aUID].TargetID == -1)
            {
                bool Join = true;
                // Unarmed units (first weapon at_NoAttack) avoid air targets but still target
                // ground units.
                if (aMain.Units[aUID].Weapons != null && aMain.Units[aUID].Weapons.Length > 0 && aMain.Units[aUID].Weapons[0] != null)
                {
                    if (aMain.Units[aUID].Weapons[0].attackType == AttackType.at_NoAttack)
                    {
                        Join = false;
                    }
                }

                for (int u = 0; u < aMain.Units.Length; u++)
                {
                    //Look for enemy units and attack them
                    if (aMain.Units[u] != null && aMain.Units[u].Player != aMain.Units[aUID].Player && aMain.Players[aMain.Units[u].Player].Control != ControlType.ct_Neutral && Vector2.Distance(new Vector2(aMain.Units[aUID].PosX, aMain.Units[aUID].PosZ), new Vector2(aMain.Units[u].PosX, aMain.Units[u].PosZ)) <= aMain.Units[aUID].ViewRange / 2.75f && aMain.Units[u].UnitData.Behavior != UnitBehavior.Neutral)
                    {
                        // Turret_Center is the only building type the first pass accepts.
                        if (aMain.Units[u].UnitData.Behavior != UnitBehavior.Building || aMain.Units[u].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Turret_Center)
                        {
                            
                            //Coward Behavior
                            if ((Join && aMain.Units[u].UnitData.Behavior == UnitBehavior.Airborne) || aMain.Units[u].UnitData.Behavior != UnitBehavior.Airborne)
                            {
                                // Movement stops before TargetID is set, so the unit engages from
                                // where it stands.
                                aMain.Units[aUID].StopMovement();
                                aMain.Units[aUID].TargetID = u;
                                break;
                            }
                                
                        }
                    }
                }

                // The second pass runs only if the first found nothing, and it considers enemy
                // buildings of any type in the same radius. Buildings are never airborne, so the
                // unarmed check below passes for every candidate.
                if (aMain.Units[aUID].TargetID == -1)
                {
                    for (int u = 0; u < aMain.Units.Length; u++)
                    {
                        //Look for enemy units and attack them
                        if (aMain.Units[u] != null && aMain.Units[u].Player != aMain.Units[aUID].Player && aMain.Players[aMain.Units[u].Player].Control != ControlType.ct_Neutral && Vector2.Distance(new Vector2(aMain.Units[aUID].PosX, aMain.Units[aUID].PosZ), new Vector2(aMain.Units[u].PosX, aMain.Units[u].PosZ)) <= aMain.Units[aUID].ViewRange / 2.75f && aMain.Units[u].UnitData.Behavior == UnitBehavior.Building)
                        {
                            if ((Join && aMain.Units[u].UnitData.Behavior == UnitBehavior.Airborne) || aMain.Units[u].UnitData.Behavior != UnitBehavior.Airborne)
                            {
                                aMain.Units[aUID].StopMovement();
                                aMain.Units[aUID].TargetID = u;
                                break;
                            }
                            
                        }
                    }
                }
            }

            // Barracks refill, for finished barracks with fewer than 5 queued items. A call can
            // add up to three items (15, then 42 twice), so a queue of 4 can reach 7 before the
            // next call skips it.
            if (aMain.Units[aUID].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Infantry_Barracks && aMain.Units[aUID].CompletionPercent == 100 && aMain.Units[aUID].ProduceQueue.Count < 5)
                {
                    //Construct Heavy Infantry if lab exists
                    if (Plr.AIEvents[6] && !aMain.Players[aMain.Units[aUID].Player].Restricted.Contains("Heavy_Trooper"))
                    {
                        //Only Add if not presente on queue
                        bool Exists = false;
                        for (int s = 0; s < aMain.Units[aUID].ProduceQueue.Count; s++)
                        {
                            if (aMain.Units[aUID].ProduceQueue[s].ProducingID == TypeCollections.GetUnitIDFromName("Heavy_Trooper"))
                            {
                                Exists = true;
                                break;
                            }
                        }

                        if (!Exists)
                        {
                            // When labs exist but no Heavy_Trooper is queued, the whole queue is
                            // emptied, so the batch added below is all that remains, in the order
                            // 15, 42, 42.
                            aMain.Units[aUID].ProduceQueue.Clear();
                        }
                    }
                    
                    // Barracks items are queued with both arguments 0.
                    int[] Args = new int[2];

                    if (!aMain.Players[aMain.Units[aUID].Player].Restricted.Contains("Trooper"))
                    {
                        aMain.Units[aUID].AddProductionItemToQueue(15, Args);
                    }

                    if (!aMain.Players[aMain.Units[aUID].Player].Restricted.Contains("Heavy_Trooper"))
                    {
                        if (Plr.AIEvents[6])
                        {
                            aMain.Units[aUID].AddProductionItemToQueue(42, Args);
                            aMain.Units[aUID].AddProductionItemToQueue(42, Args);
                        }
                    }
                }

                // Landing-pad refill, for finished pads with fewer than 5 queued items. Item 19 is
                // added unless Bomber is restricted. A fighter item follows when Fighter is
                // allowed and ResearchTechs[3] is set.
                if (aMain.Units[aUID].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Landing_Pad && aMain.Units[aUID].CompletionPercent == 100 && aMain.Units[aUID].ProduceQueue.Count < 5)
                {
                    int[] Args = new int[2];
                    if (!aMain.Players[aMain.Units[aUID].Player].Restricted.Contains("Bomber"))
                    {
                        aMain.Units[aUID].AddProductionItemToQueue(19, Args);
                    }

                    if (!aMain.Players[aMain.Units[aUID].Player].Restricted.Contains("Fighter") && aMain.Players[aMain.Units[aUID].Player].ResearchTechs[3])
                    {
                        int[] Args2 = new int[2];
                        // Weapon roll: up to 40 gives t_AAGuns, above 40 gives t_AutoC, and above
                        // 80 gives t_MissileLauncher when ResearchTechs[5] is set. A roll of 40 or
                        // less becomes t_AnitAir when that tech is researched and the enemy has
                        // air. For example, 85 with tech 5 gives the missile launcher, and 30 with
                        // anti-air and enemy air gives t_AnitAir.
                        float Percent = Utility.RandomBetween(0.0f, 100.0f);
                        int AirWeapon = (int)Players.Technologies.t_AAGuns;
                        if (Percent > 40.0f)
                        {
                            AirWeapon = (int)Players.Technologies.t_AutoC;
                        }
                        if (aMain.Players[aMain.Units[aUID].Player].ResearchTechs[5] && Percent > 80.0f)
                        {
                            AirWeapon = (int)Players.Technologies.t_MissileLauncher;
                        }
                        if (aMain.Players[aMain.Units[aUID].Player].ResearchTechs[(int)Players.Technologies.t_AnitAir] && aMain.Players[aMain.Units[aUID].Player].EnemyHasAir && Percent <= 40.0f)
                        {
                            AirWeapon = (int)Players.Technologies.t_AnitAir;
                        }
                        Args2[0] = AirWeapon;
                        Args2[1] = AirWeapon;

                        //Adding heavy fighter after researching
                        if (!aMain.Players[aMain.Units[aUID].Player].IsResearched("Heavy_Fighter_Armor"))
                        {
                            aMain.Units[aUID].AddProductionItemToQueue(18, Args2);
                        }
                        if (aMain.Players[aMain.Units[aUID].Player].IsResearched("Heavy_Fighter_Armor"))
                        {
                            aMain.Units[aUID].AddProductionItemToQueue(20, Args2);
                        }
                    }
                }

                // Light-factory refill, for finished factories with fewer than 10 queued items.
                // AIEvents[10] is cleared on every such call.
                if (aMain.Units[aUID].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Light_Factory && aMain.Units[aUID].CompletionPercent == 100 && aMain.Units[aUID].ProduceQueue.Count < 10)
                {
                    Plr.AIEvents[10] = false;
                    //Construct Light Units
                    if (aMain.Units[aUID].ProduceQueue.Count < 10 && !Plr.AIEvents[8] && HasShardiumMine)
                    {
                        int[] Args = new int[2];
                        Args[0] = 0;
                        Args[1] = 0;

                        if (!aMain.Players[aMain.Units[aUID].Player].Restricted.Contains("Chimera"))
                        {
                            aMain.Units[aUID].AddProductionItemToQueue(9, Args);
                        }

                        if (aMain.Players[aMain.Units[aUID].Player].Restricted.Contains("Chimera") && !aMain.Players[aMain.Units[aUID].Player].Restricted.Contains("Scout"))
                        {
                            aMain.Units[aUID].AddProductionItemToQueue(16, Args);
                        }

                        if (aMain.Players[aMain.Units[aUID].Player].Restricted.Contains("Chimera") && aMain.Players[aMain.Units[aUID].Player].Restricted.Contains("Scout") && !aMain.Players[aMain.Units[aUID].Player].Restricted.Contains("LTank"))
                        {
                            aMain.Units[aUID].AddProductionItemToQueue(17, Args);
                        }

                        
                        aMain.Players[aMain.Units[aUID].Player].AIEvents[8] = true;
                    }

                    // Five refill rounds. Args stays {0,0} when ResearchTechs[0] is set but
                    // ResearchTechs[3] is not, and the check below then queues nothing.
                    for (int u = 0; u < 5; u++)
                    {
                        int[] Args = new int[2];

                        // Before ResearchTechs[0], items use arguments 1 and 1.
                        if (!aMain.Players[aMain.Units[aUID].Player].ResearchTechs[0])
                        {
                            Args[0] = 1;
                            Args[1] = 1;
                        }

                        int Weapon = (int)Players.Technologies.t_AAGuns;

                        if (aMain.Players[aMain.Units[aUID].Player].ResearchTechs[3])
                        {
                            // With ResearchTechs[3], the weapon comes from GetWSet, and it is
                            // rolled separately each round.
                            Weapon = GetWSet(aMain, aUID);
                            // AllAI stays true only when none of player slots 1–4, other than this
                            // unit's owner, is ct_Computer.
                            bool AllAI = true;
                            for (int h = 1; h < 5; h++)
                            {
                                if (h != aMain.Units[aUID].Player)
                                {
                                    if (aMain.Players[h].Control == ControlType.ct_Computer)
                                    {
                                        AllAI = false;
                                    }
                                }
                            }

                            if (AllAI)
                            {
                                // These checks count units of aMain.CurrentPlayer, not of this AI.
                                // Infantry at or above half its MaxFood sets Weapon 2, and
                                // aircraft at or above a third sets Weapon 4, which wins when both
                                // apply. Each one clears this factory's queue. For example,
                                // MaxFood 30 gives thresholds of 15 and 10.
                                if (aMain.Scripts.Player_GetAmountOfUnit("Trooper", aMain.CurrentPlayer) + aMain.Scripts.Player_GetAmountOfUnit("Heavy_Trooper", aMain.CurrentPlayer) >= aMain.Players[aMain.CurrentPlayer].MaxFood / 2)
                                {
                                    // The clear runs inside the round loop, so while a threshold
                                    // holds, each round wipes the items the previous round queued.
                                    aMain.Units[aUID].ProduceQueue.Clear();
                                    Weapon = 2;
                                }

                                if (aMain.Scripts.Player_GetAmountOfUnit("Fighter", aMain.CurrentPlayer) + aMain.Scripts.Player_GetAmountOfUnit("Heavy_Fighter", aMain.CurrentPlayer) + aMain.Scripts.Player_GetAmountOfUnit("Bomber", aMain.CurrentPlayer) >= aMain.Players[aMain.CurrentPlayer].MaxFood / 3)
                                {
                                    aMain.Units[aUID].ProduceQueue.Clear();
                                    Weapon = 4;
                                }
                            }

                            Args[0] = Weapon;
                            Args[1] = Weapon;
                        }

                        // The queue limit is checked once per round, before that round adds up to
                        // five items, so a queue of 9 can reach 13 or 14.
                        if (aMain.Units[aUID].ProduceQueue.Count < 10 && Args[0] != 0 && Args[1] != 0)
                        {
                            if (!aMain.Players[aMain.Units[aUID].Player].Restricted.Contains("Scout"))
                            {
                                // First time per player, on Normal or Hard only, a random number
                                // of scout items (16) is queued: the roll between 0 and 6,
                                // truncated. AIEvents[18] then blocks it.
                                if (!Plr.AIEvents[18] && aMain.Players[aMain.Units[aUID].Player].Difficulty != ComputerDifficulty.cd_Easy)
                                {
                                    //First Time! Randomize!
                                    int Prod = (int)Utility.RandomBetween(0.0f, 6.0f);

                                    for (int i = 0; i < Prod; i++)
                                    {
                                        aMain.Units[aUID].AddProductionItemToQueue(16, Args);
                                    }

                                    Plr.AIEvents[18] = true;
                                }

                                // ResearchTechs[8] adds one extra item 16 every round.
                                if (aMain.Players[aMain.Units[aUID].Player].ResearchTechs[8])
                                {
                                    //Ion-Scouts are very effective, produce more of them
                                    aMain.Units[aUID].AddProductionItemToQueue(16, Args);
                                }
                            }

                            if (!aMain.Players[aMain.Units[aUID].Player].Restricted.Contains("Chimera"))
                            {
                                aMain.Units[aUID].AddProductionItemToQueue(9, Args);
                            }
                            if (!aMain.Players[aMain.Units[aUID].Player].Restricted.Contains("LTank"))
                            {
                                aMain.Units[aUID].AddProductionItemToQueue(17, Args);
                            }

                            // Item 45 needs a lab and a map loaded without a script.
                            if (aMain.MapLoad.HasNoScript && Plr.AIEvents[6])
                            {
                                aMain.Units[aUID].AddProductionItemToQueue(45, Args);
                            }
                        }
                    }

                }

                // Heavy-factory refill, for finished factories with fewer than 5 queued items. One
                // GetWSet roll arms the whole batch: item 10 once and item 21 four times, so a
                // queue of 4 can reach 9.
                if (aMain.Units[aUID].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Heavy_Factory && aMain.Units[aUID].CompletionPercent == 100 && aMain.Units[aUID].ProduceQueue.Count < 5)
                {
                    //Construct Heavy Units
                    int WeaponType = GetWSet(aMain, aUID);

                    int[] Args = new int[2];
                    Args[0] = WeaponType;
                    Args[1] = WeaponType;

                    if (!aMain.Players[aMain.Units[aUID].Player].Restricted.Contains("Heavy_Chimera"))
                    {
                        aMain.Units[aUID].AddProductionItemToQueue(10, Args);
                    }

                    if (!aMain.Players[aMain.Units[aUID].Player].Restricted.Contains("Vanguard"))
                    {
                        aMain.Units[aUID].AddProductionItemToQueue(21, Args);
                        aMain.Units[aUID].AddProductionItemToQueue(21, Args);
                        aMain.Units[aUID].AddProductionItemToQueue(21, Args);
                        aMain.Units[aUID].AddProductionItemToQueue(21, Args);
                    }
                }

                // Lab setup runs once, when a lab was seen at recount (AIEvents[6]) and
                // AIEvents[7] is unset. It queues research items with null arguments, grants
                // Trooper_Armor and Auto_Cannon outright, then empties every own light factory's
                // queue so their next refill runs under the new state.
                if (aMain.Units[aUID].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Lab && aMain.Units[aUID].CompletionPercent == 100)
                {
                    if (Plr.AIEvents[6] && !Plr.AIEvents[7])
                    {
                        aMain.Players[aMain.Units[aUID].Player].AIEvents[7] = true;

                        //Add upgrades!
                        //Trooper Regen
                        if (!aMain.Players[aMain.Units[aUID].Player].Restricted.Contains("Trooper_Regen"))
                        {
                            aMain.Units[aUID].AddProductionItemToQueue(107, null);
                        }

                        //Ion Cannon
                        if (!aMain.Players[aMain.Units[aUID].Player].Restricted.Contains("Ion_Cannon"))
                        {
                            aMain.Units[aUID].AddProductionItemToQueue(103, null);
                        }

                        //Plasma Cannon
                        if (!aMain.Players[aMain.Units[aUID].Player].Restricted.Contains("Plasma_Cannon"))
                        {
                            aMain.Units[aUID].AddProductionItemToQueue(105, null);
                        }

                        //Sniper Laser
                        if (!aMain.Players[aMain.Units[aUID].Player].Restricted.Contains("Sniper_Laser"))
                        {
                            aMain.Units[aUID].AddProductionItemToQueue(111, null);
                        }

                        //Rocket Launcher
                        if (!aMain.Players[aMain.Units[aUID].Player].Restricted.Contains("Rocket_Launcher"))
                        {
                            aMain.Units[aUID].AddProductionItemToQueue(104, null);
                        }

                        //Rail Gun
                        if (!aMain.Players[aMain.Units[aUID].Player].Restricted.Contains("Rail_Gun"))
                        {
                            aMain.Units[aUID].AddProductionItemToQueue(112, null);
                        }

                        //LTank Shield
                        if (!aMain.Players[aMain.Units[aUID].Player].Restricted.Contains("LTank_Shield"))
                        {
                            aMain.Units[aUID].AddProductionItemToQueue(102, null);
                        }

                        //Scout heal
                        if (!aMain.Players[aMain.Units[aUID].Player].Restricted.Contains("Scout_Heal"))
                        {
                            aMain.Units[aUID].AddProductionItemToQueue(108, null);
                        }

                        //Vanguard armor
                        if (!aMain.Players[aMain.Units[aUID].Player].Restricted.Contains("Heavy_Fighter_Armor"))
                        {
                            aMain.Units[aUID].AddProductionItemToQueue(109, null);
                        }

                        //Trooper Armor
                        if (!aMain.Players[aMain.Units[aUID].Player].Restricted.Contains("Trooper_Armor"))
                        {
                            // These two are marked researched directly through SetResearched
                            // instead of being queued.
                            aMain.Players[aMain.Units[aUID].Player].SetResearched("Trooper_Armor", true);
                        }

                        //Auto Cannon
                        if (!aMain.Players[aMain.Units[aUID].Player].Restricted.Contains("Auto_Cannon"))
                        {
                            aMain.Players[aMain.Units[aUID].Player].SetResearched("Auto_Cannon", true);
                        }
                        
                        //Lastly
                        for (int s = 0; s < aMain.Units.Length; s++)
                        {
                            //Allows production to progress further
                            if (aMain.Units[s] != null)
                            {
                                if (aMain.Units[s].Player == aMain.Units[aUID].Player && aMain.Units[s].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Light_Factory)
                                {
                                    aMain.Units[s].ProduceQueue.Clear();
                                }
                            }
                        }
                    }

                    // The first time t_AnitAir is found researched, all own light-factory queues
                    // are emptied once, so the next refill can roll t_AnitAir weapons.
                    // AIEvents[21] prevents repeats.
                    if (!aMain.Players[aMain.Units[aUID].Player].AIEvents[21] && aMain.Players[aMain.Units[aUID].Player].ResearchTechs[(int)Players.Technologies.t_AnitAir])
                    {
                        for (int s = 0; s < aMain.Units.Length; s++)
                        {
                            //Allows production to progress further
                            if (aMain.Units[s] != null)
                            {
                                if (aMain.Units[s].Player == aMain.Units[aUID].Player && aMain.Units[s].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Light_Factory)
                                {
                                    aMain.Units[s].ProduceQueue.Clear();
                                }
                            }
                        }
                        aMain.Players[aMain.Units[aUID].Player].AIEvents[21] = true;
                    }

                }

                // Drops the builder when BuilderID is -1 or points at an empty slot, so another
                // miner can be elected. A BuilderID at or beyond Units.Length is left untouched.
                if (aMain.Players[aMain.Units[aUID].Player].BuilderID < aMain.Units.Length)
                {
                    if (aMain.Players[aMain.Units[aUID].Player].BuilderID == -1 || aMain.Units[aMain.Players[aMain.Units[aUID].Player].BuilderID] == null)
                    {
                        aMain.Players[aMain.Units[aUID].Player].SelectedBuilder = false;
                    }
                }

                // The first miner processed while no builder is selected becomes the builder.
                // BuilderID stores its uID and is later used as an index into Units.
                if (!aMain.Players[aMain.Units[aUID].Player].SelectedBuilder && aMain.Units[aUID].Miner)
                {
                    // Without this the AI would not construct anything in the first turn
                    aMain.Units[aUID].MarkedForConstruction = true;

                    aMain.Players[aMain.Units[aUID].Player].SelectedBuilder = true;
                    aMain.Players[aMain.Units[aUID].Player].BuilderID = aMain.Units[aUID].uID;

                    // The new builder claims the first own unfinished unit with no ConstructedBy
                    // that it can reach by path, and heads to its tile.
                    for (int c = 0; c < aMain.Units.Length; c++)
                    {
                        if (aMain.Units[c] != null)
                        {
                            if (aMain.Units[c].Player == aMain.Units[aUID].Player && aMain.Units[c].CompletionPercent < 100 && aMain.Units[c].ConstructedBy == -1)
                            {
                                //Is it walkable? Else, dont bother
                                if (PathFinding.Pathfinding.FindPath(PathFinding.PathFindingMethod.A_Star_PathFinding_IgnoreEnd, aMain.Units[aUID].CurrentPos, aMain.Units[c].CurrentPos, aMain.WalkableTiles, 128).Count > 0)
                                {
                                    aMain.Units[c].ConstructedBy = aMain.Units[aUID].uID;
                                    aMain.Units[aUID].TargetID = c;
                                    // MineID -1 takes the builder off mining, which the
                                    // field-picking block below requires before it can send it
                                    // back to mine.
                                    aMain.Units[aUID].MineID = -1;


                                    aMain.Units[aUID].InitiateMovement(aMain.Units[c].PosX, aMain.Units[c].PosZ, aMain.WalkableTiles, 128, false);
                                    break;
                                }
                            }
                        }
                    }


                }

                // Miner-only stages: a rally, field assignment, and the timers and planner that
                // only the marked builder drives.
                if (aMain.Units[aUID].Miner)
            {
                // Same rally as the first block, but it needs only DistantAttacker and being a
                // miner under attack. It has no difficulty check and no minimum distance, so even
                // units already nearby are re-ordered.
                if (aMain.Units[aUID].UnderAttack && aMain.Players[aMain.Units[aUID].Player].DistantAttacker)
                {
                    for (int u = 0; u < aMain.Units.Length; u++)
                    {
                        if (aMain.Units[u] != null && aMain.Units[u].Player == aMain.Units[aUID].Player)
                        {
                            if (aMain.Units[u].CanMove && !aMain.Units[u].Miner && !aMain.Units[u].Moving)
                            {
                                bool aJoin = true;

                                if (aMain.Units[u].Weapons != null && aMain.Units[u].Weapons.Length > 0 && aMain.Units[u].Weapons[0] != null)
                                {
                                    if (aMain.Units[u].Weapons[0].attackType == AttackType.at_NoAttack)
                                    {
                                        aJoin = false;
                                    }
                                }

                                if (aJoin)
                                {
                                    aMain.Units[u].AttackLeftClicking = true;
                                    aMain.Units[u].ALCX = aMain.Units[aUID].PosX;
                                    aMain.Units[u].ALCZ = aMain.Units[aUID].PosZ;
                                }
                            }
                        }
                    }
                }

                //Mark For Attack!
                if (aMain.Players[aMain.Units[aUID].Player].NearbyShardiumFields != null && aMain.Units[aUID].MineID == -1)
                {
                    // An ordinary miner without a field always picks one. The builder picks one
                    // only when it is idle, has no target and CanConstruct holds, so it does not
                    // leave an unfinished building.
                    if (!aMain.Units[aUID].MarkedForConstruction || (aMain.Units[aUID].MarkedForConstruction && aMain.Units[aUID].TargetID == -1 && !aMain.Units[aUID].Moving && CanConstruct))
                    {
                        // Index 0 is the shortest-path field. If InitiateMovement produces no path
                        // steps (NextPos is empty) and a second field exists, the miner switches
                        // to index 1.
                        if (aMain.Players[aMain.Units[aUID].Player].NearbyShardiumFields.Count > 0)
                        {
                            //Pick nearest
                            aMain.Units[aUID].TargetID = aMain.Players[aMain.Units[aUID].Player].NearbyShardiumFields[0];
                            aMain.Units[aUID].MineID = aMain.Players[aMain.Units[aUID].Player].NearbyShardiumFields[0];

                            Unit Cu = aMain.Units[aMain.Players[aMain.Units[aUID].Player].NearbyShardiumFields[0]];
                            aMain.Units[aUID].InitiateMovement(Cu.PosX, Cu.PosZ, aMain.WalkableTiles, 128, false);

                            if (aMain.Units[aUID].NextPos.Count == 0 && aMain.Players[aMain.Units[aUID].Player].NearbyShardiumFields.Count > 1)
                            {
                                //Pick second
                                aMain.Units[aUID].TargetID = aMain.Players[aMain.Units[aUID].Player].NearbyShardiumFields[1];
                                aMain.Units[aUID].MineID = aMain.Players[aMain.Units[aUID].Player].NearbyShardiumFields[1];

                                Cu = aMain.Units[aMain.Players[aMain.Units[aUID].Player].NearbyShardiumFields[1]];
                                aMain.Units[aUID].InitiateMovement(Cu.PosX, Cu.PosZ, aMain.WalkableTiles, 128, false);
                            }
                        }
                    }
                }
                
                // The player's InitialDelay counts down only on builder calls, and the planner
                // waits until it reaches 0.
                if (aMain.Units[aUID].MarkedForConstruction && aMain.Players[aMain.Units[aUID].Player].InitialDelay > 0)
                {
                    aMain.Players[aMain.Units[aUID].Player].InitialDelay--;
                }

                if (aMain.Units[aUID].MarkedForConstruction && RetryDelay <= 0 && aMain.Players[aMain.Units[aUID].Player].InitialDelay <= 0)
                {
                    // The planner runs on the call where AIDelay reaches 0, then waits a full
                    // AIDelay before the next recount.
                    if (AIDelay > 0)
                    {
                        AIDelay--;
                    }

                    if (AIDelay <= 0)
                    {
                        // Recount start: CanConstruct and CanConstructTurret default to true, and
                        // the scan below can clear them. The other counters restart at 0, except
                        // TurretCounter once it has reached 8.
                        CanConstruct = true;
                        CanConstructTurret = true;

                        LightFactoryCounter = 0;
                        LabCounter = 0;

                        //Cap turrets at 8, so we dont need to recalculate this every time
                        if (TurretCounter < 8)
                        {
                            TurretCounter = 0;
                        }

                        TCCounter = 0;
                        MilitaryUnitCount = 0;
                        Storages = 0;
                        Barracks = 0;
                        TotalBarracks = 0;
                        LandingPadCounter = 0;
                        HasShardiumMine = false;
                        // The ai_Air_Turret flag is cleared on every recount.
                        aMain.Players[aMain.Units[aUID].Player].AIEvents[(int)Players.AI_Actions.ai_Air_Turret] = false;

                        for (int u = 0; u < aMain.Units.Length; u++)
                        {
                            if (aMain.Units[u] != null)
                            {
                                // EnemyHasAir latches to true when any other player, neutral
                                // included, owns an airborne unit. This scan never sets it back to
                                // false.
                                if (aMain.Units[u].Player != aMain.Units[aUID].Player && !aMain.Players[aMain.Units[aUID].Player].EnemyHasAir && aMain.Units[u].UnitData.Behavior == UnitBehavior.Airborne)
                                {
                                    //Enemy has air.
                                    aMain.Players[aMain.Units[aUID].Player].EnemyHasAir = true;
                                }
                                if (aMain.Units[u].Player == aMain.Units[aUID].Player)
                                {
                                    if (aMain.Units[u].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Shardium_Mine)
                                    {
                                        HasShardiumMine = true;
                                    }
                                    // Counting stops at 4 light factories, matching the 4-factory
                                    // limit of the build step.
                                    if (LightFactoryCounter < 4 && aMain.Units[u].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Light_Factory)
                                    {
                                        LightFactoryCounter++;
                                    }
                                    if (aMain.Units[u].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Infantry_Barracks)
                                    {
                                        if (aMain.Units[u].CompletionPercent == 100)
                                        {
                                            Barracks++;
                                        }
                                        TotalBarracks++;
                                    }
                                    if (aMain.Units[u].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Lab)
                                    {
                                        LabCounter++;
                                    }
                                    if (aMain.Units[u].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Landing_Pad)
                                    {
                                        LandingPadCounter++;
                                    }
                                    if (aMain.Units[u].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Heavy_Factory)
                                    {
                                        // Heavy factories are added to LandingPadCounter as well.
                                        LandingPadCounter++;
                                    }
                                    if (aMain.Units[u].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Storage)
                                    {
                                        Storages++;
                                    }
                                    if (TurretCounter < 8 && aMain.Units[u].UnitData.Unit_Identifier == TypeCollections.Unit_ID.A_Air_Turret)
                                    {
                                        TurretCounter++;
                                    }
                                    if (aMain.Units[u].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Turret_Center)
                                    {
                                        TCCounter++;
                                    }

                                    if (aMain.Units[u].UnitData.Behavior != UnitBehavior.Building && aMain.Units[u].UnitData.Behavior != UnitBehavior.Neutral && !aMain.Units[u].Miner && !aMain.Units[u].Moving)
                                    {
                                        MilitaryUnitCount++;
                                    }
                                    if (aMain.Units[u].CompletionPercent < 100)
                                    {
                                        // An unfinished non-turret blocks general construction. An
                                        // unfinished turret, Turret_Center or Shardium_Mine blocks
                                        // turret construction, so an unfinished mine blocks both.
                                        if (aMain.Units[u].UnitData.Unit_Identifier != TypeCollections.Unit_ID.A_Air_Turret && aMain.Units[u].UnitData.Unit_Identifier != TypeCollections.Unit_ID.A_Vehicle_Turret)
                                        {
                                            CanConstruct = false;
                                        }
                                        if (aMain.Units[u].UnitData.Unit_Identifier == TypeCollections.Unit_ID.A_Air_Turret || aMain.Units[u].UnitData.Unit_Identifier == TypeCollections.Unit_ID.A_Vehicle_Turret || aMain.Units[u].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Turret_Center || aMain.Units[u].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Shardium_Mine)
                                        {
                                            CanConstructTurret = false;
                                        }

                                        // C# binds && before ||, so this reads: the builder's
                                        // target is some other unit, or it targets this one but is
                                        // idle and farther than (UnitSize + 1) × 64. A UnitSize of
                                        // 2 gives 192. Only unclaimed non-turret buildings are
                                        // then taken over.
                                        if (aMain.Units[aUID].TargetID != u || Utility.Distance(aMain.Units[aUID].RealPos, aMain.Units[u].RealPos) > (aMain.Units[u].UnitData.UnitSize + 1) * 64 && !aMain.Units[aUID].Moving)
                                        {
                                            if (!aMain.Units[u].UnitData.IsTurret && aMain.Units[u].ConstructedBy == -1)
                                            {
                                                // Here ConstructedBy gets the array index aUID,
                                                // while the other claim sites store uID.
                                                aMain.Units[u].ConstructedBy = aUID;
                                                aMain.Units[aUID].TargetID = u;
                                                aMain.Units[aUID].MineID = -1;

                                                // The four sides of the building, +X, −X, +Z and −Z,
                                                // are tried at half its size from the building tile.
                                                // Each is tried only while the builder is not yet
                                                // moving and only if a path exists. For example, a
                                                // building at X 40 with UnitSize 4 is first
                                                // approached at X 42.
                                                PathFinding.Position Osaka = new PathFinding.Position();
                                                Osaka.PosX = aMain.Units[u].PosX + aMain.Units[u].UnitData.UnitSize / 2;
                                                Osaka.PosZ = aMain.Units[u].PosZ;

                                                if (PathFinding.Pathfinding.FindPath(PathFinding.PathFindingMethod.A_Star_PathFinding, aMain.Units[aUID].CurrentPos, Osaka, aMain.WalkableTiles, 128).Count > 0)
                                                {
                                                    aMain.Units[aUID].InitiateMovement(aMain.Units[u].PosX + (aMain.Units[u].UnitData.UnitSize / 2), aMain.Units[u].PosZ, aMain.WalkableTiles, 128, false);
                                                }

                                                if (!aMain.Units[aUID].Moving)
                                                {
                                                    PathFinding.Position Osaka2 = new PathFinding.Position();
                                                    Osaka2.PosX = aMain.Units[u].PosX - aMain.Units[u].UnitData.UnitSize / 2;
                                                    Osaka2.PosZ = aMain.Units[u].PosZ;

                                                    if (PathFinding.Pathfinding.FindPath(PathFinding.PathFindingMethod.A_Star_PathFinding, aMain.Units[aUID].CurrentPos, Osaka2, aMain.WalkableTiles, 128).Count > 0)
                                                    {
                                                        aMain.Units[aUID].InitiateMovement(aMain.Units[u].PosX - (aMain.Units[u].UnitData.UnitSize / 2), aMain.Units[u].PosZ, aMain.WalkableTiles, 128, false);
                                                    }
                                                }

                                                if (!aMain.Units[aUID].Moving)
                                                {
                                                    PathFinding.Position Osaka3 = new PathFinding.Position();
                                                    Osaka3.PosX = aMain.Units[u].PosX;
                                                    Osaka3.PosZ = aMain.Units[u].PosZ + aMain.Units[u].UnitData.UnitSize / 2;

                                                    if (PathFinding.Pathfinding.FindPath(PathFinding.PathFindingMethod.A_Star_PathFinding, aMain.Units[aUID].CurrentPos, Osaka3, aMain.WalkableTiles, 128).Count > 0)
                                                    {
                                                        aMain.Units[aUID].InitiateMovement(aMain.Units[u].PosX, aMain.Units[u].PosZ + (aMain.Units[u].UnitData.UnitSize / 2), aMain.WalkableTiles, 128, false);
                                                    }
                                                }

                                                if (!aMain.Units[aUID].Moving)
                                                {
                                                    PathFinding.Position Osaka4 = new PathFinding.Position();
                                                    Osaka4.PosX = aMain.Units[u].PosX;
                                                    Osaka4.PosZ = aMain.Units[u].PosZ - aMain.Units[u].UnitData.UnitSize / 2;

                                                    if (PathFinding.Pathfinding.FindPath(PathFinding.PathFindingMethod.A_Star_PathFinding, aMain.Units[aUID].CurrentPos, Osaka4, aMain.WalkableTiles, 128).Count > 0)
                                                    {
                                                        aMain.Units[aUID].InitiateMovement(aMain.Units[u].PosX, aMain.Units[u].PosZ - (aMain.Units[u].UnitData.UnitSize / 2), aMain.WalkableTiles, 128, false);
                                                    }
                                                }
                                            }

                                        }

                                    }
                                }
                            }
                        }

                        // AIEvents[6] follows lab presence: cleared with no lab, set when one
                        // exists.
                        if (LabCounter == 0)
                        {
                            Plr.AIEvents[6] = false;
                        }
                        if (!Plr.AIEvents[6] && LabCounter > 0)
                        {
                            Plr.AIEvents[6] = true;
                        }

                        //If intercepted by enemies with 5 military units, attack!
                        if (!aMain.Players[aMain.Units[aUID].Player].ResearchTechs[0] && HasShardiumMine)
                        {
                            if (MilitaryUnitCount >= 5 || (Plr.Difficulty == ComputerDifficulty.cd_Easy && MilitaryUnitCount >= 2))
                            {
                                CommenceAttacking(aMain, aMain.Units[aUID].Player, aMain.Units[aUID].uID);
                            }
                        }

                        //10 Unit Limit
                        if (aMain.Players[aMain.Units[aUID].Player].ResearchTechs[0] && HasShardiumMine)
                        {
                            if (MilitaryUnitCount >= 10 || (Plr.Difficulty == ComputerDifficulty.cd_Easy && MilitaryUnitCount >= 4))
                            {
                                CommenceAttacking(aMain, aMain.Units[aUID].Player, aMain.Units[aUID].uID);
                            }
                        }

                        // A near-full population also triggers an attack: for example, MaxFood 20
                        // and UsedFood 18 passes because 18 ≤ 18. Several triggers can fire in the
                        // same recount.
                        if (Plr.MaxFood - 2 <= Plr.UsedFood && HasShardiumMine)
                        {
                            CommenceAttacking(aMain, aMain.Units[aUID].Player, aMain.Units[aUID].uID);
                        }

                        // Build flags are set by AI_PlaceConstruction after a placement and block
                        // that step until this recount clears them, which happens only while the
                        // structure's count is below its cap.
                        if (LightFactoryCounter < 4)
                        {
                            aMain.Players[aMain.Units[aUID].Player].AIEvents[(int)Players.AI_Actions.ai_AddLight] = false;
                        }

                        if (TurretCounter < 8)
                        {
                            aMain.Players[aMain.Units[aUID].Player].AIEvents[(int)Players.AI_Actions.ai_CTurret] = false;
                        }

                        if (LandingPadCounter < 2)
                        {
                            aMain.Players[aMain.Units[aUID].Player].AIEvents[(int)Players.AI_Actions.ai_Air_Landing] = false;
                        }

                        // Sets the wait before the next recount, which starts counting down on the
                        // next eligible builder call.
                        AIDelay = 100;
                        if (Plr.Difficulty == ComputerDifficulty.cd_Easy)
                        {
                            AIDelay = 1400;
                        }

                        // Planner priority, highest first. During a power shortage: build type 1.
                        // Without a shortage: power plant, barracks, lab, light factories, build
                        // type 8, expansion mine, landing pad or heavy factory. Turrets come after
                        // all of these. Each step that tries a placement returns, so at most one
                        // step runs per recount, except the expansion step, which falls through.
                        if (HasShardiumMine)
                        {
                            if (CanConstruct)
                            {
                                //Build population first
                                if (!Plr.AIEvents[(int)Players.AI_Actions.ai_Shardium] && Plr.PowerIssue)
                                {
                                    // The first attempt anchors on own non-initial Shardium_Mines.
                                    // The second has PreferUnitType false, so it accepts any own
                                    // non-Storage building and ignores the type argument. The same
                                    // two-try pattern is used in the steps below.
                                    AI_PlaceConstruction(aMain, aUID, 1, (int)Players.AI_Actions.ai_Shardium, 0, true, TypeCollections.Unit_ID.Shardium_Mine);

                                    if (!Plr.AIEvents[(int)Players.AI_Actions.ai_Shardium])
                                    {
                                        AI_PlaceConstruction(aMain, aUID, 1, (int)Players.AI_Actions.ai_Shardium, 0, false, TypeCollections.Unit_ID.Shardium_Mine);
                                    }

                                    // On Hard, a successful placement is partly refunded. The
                                    // difficulty-tied Shardium gains below follow the same idea
                                    // with other amounts.
                                    if (Plr.AIEvents[(int)Players.AI_Actions.ai_Shardium] && Plr.Difficulty == ComputerDifficulty.cd_Hard)
                                    {
                                        //On Hard, give 50% more to construct next.
                                        aMain.Players[aMain.Units[aUID].Player].Shardium += 200;
                                    }
                                    // Returns even when both attempts fail. AI_PlaceConstruction
                                    // has then set RetryDelay, or stopped early on power, funds or
                                    // a restriction.
                                    return;
                                }

                                if (!Plr.PowerIssue)
                                {
                                    //Build "Advanced" populations
                                    aMain.Players[aMain.Units[aUID].Player].AIEvents[(int)Players.AI_Actions.ai_Shardium] = false;

                                    // The power plant (build type 2) is built when at least one
                                    // light factory and one finished barracks exist, Shardium is
                                    // within 50 of MaxShardiumStorage, and fewer than 2 storages
                                    // exist.
                                    if (!Plr.AIEvents[(int)Players.AI_Actions.ai_Power_Plant] && LightFactoryCounter > 0 && Barracks > 0 && Plr.MaxShardiumStorage <= Plr.Shardium + 50 && Storages < 2)
                                    {
                                        AI_PlaceConstruction(aMain, aUID, 2, (int)Players.AI_Actions.ai_Power_Plant, 0, true, TypeCollections.Unit_ID.Power_Plant);

                                        if (!Plr.AIEvents[(int)Players.AI_Actions.ai_Power_Plant])
                                        {
                                            AI_PlaceConstruction(aMain, aUID, 2, (int)Players.AI_Actions.ai_Power_Plant, 0, false, TypeCollections.Unit_ID.Shardium_Mine);
                                        }
                                        return;
                                    }

                                    // Reached when the power-plant step is skipped, so the flag is
                                    // cleared for later recounts.
                                    aMain.Players[aMain.Units[aUID].Player].AIEvents[(int)Players.AI_Actions.ai_Power_Plant] = false;

                                    if (!Plr.AIEvents[(int)Players.AI_Actions.ai_AddLight] && TotalBarracks < 1)
                                    {
                                        // Event index 17 is set on success. The Hard bonus here
                                        // checks the ai_Lab flag rather than this step's event.
                                        AI_PlaceConstruction(aMain, aUID, (int)UnitTypeEnum.u_Infantry_Barracks, 17, 5, false, TypeCollections.Unit_ID.Shardium_Mine);

                                        //On Hard, reduce production by 50%
                                        if (Plr.AIEvents[(int)Players.AI_Actions.ai_Lab] && Plr.Difficulty == ComputerDifficulty.cd_Hard)
                                        {
                                            aMain.Players[aMain.Units[aUID].Player].Shardium += 100;
                                        }
                                        return;
                                    }

                                    if (Barracks > 0)
                                    {
                                        // The lab needs a light factory, ai_CurApRes already set,
                                        // and no lab placed yet. It is refunded 100 Shardium on
                                        // Normal and 150 on Hard.
                                        if (LightFactoryCounter > 0 && Plr.AIEvents[(int)Players.AI_Actions.ai_CurApRes] && !Plr.AIEvents[(int)Players.AI_Actions.ai_Lab])
                                        {
                                            AI_PlaceConstruction(aMain, aUID, (int)UnitTypeEnum.u_Lab, (int)Players.AI_Actions.ai_Lab, 5, true, TypeCollections.Unit_ID.Shardium_Mine);

                                            if (!Plr.AIEvents[(int)Players.AI_Actions.ai_Lab])
                                            {
                                                AI_PlaceConstruction(aMain, aUID, (int)UnitTypeEnum.u_Lab, (int)Players.AI_Actions.ai_Lab, 5, false, TypeCollections.Unit_ID.Shardium_Mine);
                                            }

                                            if (Plr.AIEvents[(int)Players.AI_Actions.ai_Lab] && Plr.Difficulty == ComputerDifficulty.cd_Normal)
                                            {
                                                aMain.Players[aMain.Units[aUID].Player].Shardium += 100;
                                            }
                                            if (Plr.AIEvents[(int)Players.AI_Actions.ai_Lab] && Plr.Difficulty == ComputerDifficulty.cd_Hard)
                                            {
                                                aMain.Players[aMain.Units[aUID].Player].Shardium += 150;
                                            }

                                            return;
                                        }

                                        if (!Plr.AIEvents[(int)Players.AI_Actions.ai_AddLight] && LightFactoryCounter < 4)
                                        {
                                            // Light factories beyond 2 are only built after
                                            // ResearchTechs[0]. The cap is 4.
                                            if (aMain.Players[aMain.Units[aUID].Player].ResearchTechs[0] || LightFactoryCounter < 2)
                                            {
                                                AI_PlaceConstruction(aMain, aUID, (int)UnitTypeEnum.u_Light_Factory, (int)Players.AI_Actions.ai_AddLight, 5, true, TypeCollections.Unit_ID.Shardium_Mine);

                                                if (!Plr.AIEvents[(int)Players.AI_Actions.ai_AddLight])
                                                {
                                                    AI_PlaceConstruction(aMain, aUID, (int)UnitTypeEnum.u_Light_Factory, (int)Players.AI_Actions.ai_AddLight, 5, false, TypeCollections.Unit_ID.Shardium_Mine);
                                                }

                                                if (Plr.AIEvents[(int)Players.AI_Actions.ai_AddLight] && Plr.Difficulty == ComputerDifficulty.cd_Hard)
                                                {
                                                    aMain.Players[aMain.Units[aUID].Player].Shardium += 200;
                                                }

                                                return;
                                            }
                                        }

                                        // Build type 8 anchors first on a Power_Plant and is
                                        // skipped on Easy. The inner difficulty check repeats the
                                        // outer one.
                                        if (Plr.Difficulty != ComputerDifficulty.cd_Easy && !Plr.AIEvents[(int)Players.AI_Actions.ai_CurApRes] && LightFactoryCounter > 0)
                                        {
                                            AI_PlaceConstruction(aMain, aUID, 8, (int)Players.AI_Actions.ai_CurApRes, 5, true, TypeCollections.Unit_ID.Power_Plant);
                                            if (!Plr.AIEvents[(int)Players.AI_Actions.ai_CurApRes])
                                            {
                                                AI_PlaceConstruction(aMain, aUID, 8, (int)Players.AI_Actions.ai_CurApRes, 5, false, TypeCollections.Unit_ID.Shardium_Mine);
                                            }

                                            if (Plr.AIEvents[(int)Players.AI_Actions.ai_CurApRes] && Plr.Difficulty != ComputerDifficulty.cd_Easy)
                                            {
                                                aMain.Players[aMain.Units[aUID].Player].Shardium += 300;
                                            }
                                            return;
                                        }
                                    }


                                    //Build MIDGAME stuff

                                    if (!Plr.AIEvents[(int)Players.AI_Actions.ai_CurTurret] || !Plr.AIEvents[(int)Players.AI_Actions.ai_Air_Capital])
                                    {

                                        // The expansion mine is placed directly at a free Shardium
                                        // field, not through AI_PlaceConstruction. It needs either
                                        // of ai_CurTurret and ai_Air_Capital unset, remaining
                                        // fields, Shardium_Mine not restricted, and no unfinished
                                        // Landing_Pad or Heavy_Factory.
                                        if (aMain.SFields.FieldPos.Count > 0 && !aMain.Players[aMain.Units[aUID].Player].Restricted.Contains("Shardium_Mine") && aMain.Scripts.Player_GetAmountOfIncomplete("Landing_Pad", aMain.Units[aUID].Player) == 0 && aMain.Scripts.Player_GetAmountOfIncomplete("Heavy_Factory", aMain.Units[aUID].Player) == 0)
                                        {
                                            float BestFit = 10000.0f;
                                            int BestPos = -1;
                                            Vector3 StartPos = new Vector3(-1.0f, 0.0f, 0.0f);

                                            //Get Origin
                                            for (int s = 0; s < aMain.Units.Length; s++)
                                            {
                                                // The origin is the player's starting Shardium_Mine.
                                                // Without one, StartPos keeps its X of -1 and no
                                                // field is chosen.
                                                if (aMain.Units[s] != null && aMain.Units[s].Player == aMain.Units[aUID].Player && aMain.Units[s].IsInitialUnit && aMain.Units[s].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Shardium_Mine)
                                                {
                                                    StartPos = aMain.Units[s].RealPos;
                                                    break;
                                                }
                                            }
                                            
                                            if (StartPos.X > -1.0f)
                                            {
                                                //Look for best spot
                                                for (int p = 0; p < aMain.SFields.FieldPos.Count; p++)
                                                {
                                                    float Dist = Utility.Distance(new Vector3(StartPos.X, 0.0f, StartPos.Z), new Vector3(aMain.SFields.FieldPos[p].X, 0.0f, aMain.SFields.FieldPos[p].Y));
                                                    // Fields are tried nearest first, in world units,
                                                    // starting from a best distance of 10000. FieldPos.Y
                                                    // holds the world Z coordinate.
                                                    if (Dist < BestFit)
                                                    {
                                                        //Candidate spot
                                                        bool Binag = true;
                                                        // The field becomes a tile index, at 64 world units
                                                        // per tile. For example, (3200, 1920) maps to tile
                                                        // (50, 30), and the 5×5 check covers x 48–52, y
                                                        // 28–32.
                                                        int Contax = (int)aMain.SFields.FieldPos[p].X / 64;
                                                        int Hilax = (int)aMain.SFields.FieldPos[p].Y / 64;

                                                        for (int x = Contax - 2; x <= Contax + 2; x++)
                                                        {
                                                            for (int y = Hilax - 2; y <= Hilax + 2; y++)
                                                            {
                                                                // Cells on row or column 0 or beyond 127 are
                                                                // skipped. Every other cell must be free (0) and lie
                                                                // within 45 tiles of the origin for the field to
                                                                // qualify.
                                                                if (x > 0 && x < 128 && y > 0 && y < 128)
                                                                {
                                                                    if (aMain.WalkableTiles[x, y] > 0 || (Utility.Distance(new Vector3(x, 0.0f, y), new Vector3(StartPos.X / 64.0f, 0.0f, StartPos.Z / 64.0f)) >= 45.0f))
                                                                    {
                                                                        Binag = false;
                                                                    }
                                                                }
                                                            }
                                                        }

                                                        if (Binag)
                                                        {
                                                            BestFit = Dist;
                                                            BestPos = p;
                                                        }
                                                    }
                                                }

                                            }
                                            

                                            if (BestPos > -1)
                                            {
                                                // Half of UnitTypes[0].Cost is charged, floored at
                                                // 0, before a free slot is looked for. If no slot
                                                // exists, the charge stands but nothing is built.
                                                aMain.Players[aMain.Units[aUID].Player].Shardium -= TypeCollections.UnitTypes[0].Cost / 2;
                                                if (aMain.Players[aMain.Units[aUID].Player].Shardium < 0 )
                                                {
                                                    aMain.Players[aMain.Units[aUID].Player].Shardium = 0;
                                                }

                                                // A new unit takes the first null slot in Units.
                                                int ProdSlot = -1;
                                                for (int r = 0; r < aMain.Units.Length; r++)
                                                {
                                                    if (aMain.Units[r] == null)
                                                    {
                                                        ProdSlot = r;
                                                        break;
                                                    }
                                                }

                                                if (ProdSlot > -1)
                                                {

                                                    // Created at the field's tile with 0% completion and
                                                    // a quarter of its starting HP. ProduceTime is
                                                    // halved when it starts in fog while grey fog is
                                                    // enabled.
                                                    aMain.Units[ProdSlot] = new Unit(aMain, aMain, 0, aMain.Units[aUID].Player, (int)aMain.SFields.FieldPos[BestPos].X / 64, (int)aMain.SFields.FieldPos[BestPos].Y / 64);
                                                    aMain.Units[ProdSlot].Initialize();
                                                    aMain.Units[ProdSlot].CompletionPercent = 0;

                                                    aMain.Units[ProdSlot].NonAnimated = false;
                                                    if (aMain.Units[ProdSlot].IsInFog && aMain.EnableGreyFog)
                                                    {
                                                        aMain.Units[ProdSlot].ProduceTime /= 2.0f;
                                                    }
                                                    aMain.Components.Add(aMain.Units[ProdSlot]);
                                                    aMain.Units[ProdSlot].HP_Current /= 4;
                                                    aMain.Units[ProdSlot].HP_Last = aMain.Units[ProdSlot].HP_Current;

                                                    // The field position is consumed so no later
                                                    // expansion or attack order can pick it again.
                                                    aMain.SFields.FieldPos.RemoveAt(BestPos);

                                                    // The first expansion sets ai_CurTurret, and the
                                                    // second sets ai_Air_Capital as well, which closes
                                                    // this step for good.
                                                    if (Plr.AIEvents[(int)Players.AI_Actions.ai_CurTurret])
                                                    {
                                                        aMain.Players[aMain.Units[aUID].Player].AIEvents[(int)Players.AI_Actions.ai_Air_Capital] = true;
                                                    }

                                                    if (!Plr.AIEvents[(int)Players.AI_Actions.ai_CurTurret])
                                                    {
                                                        aMain.Players[aMain.Units[aUID].Player].AIEvents[(int)Players.AI_Actions.ai_CurTurret] = true;
                                                    }

                                                    // The builder leaves mining and walks to the new
                                                    // site as its constructor.
                                                    aMain.Units[aUID].MineID = -1;
                                                    aMain.Units[ProdSlot].ConstructedBy = aMain.Units[aUID].uID;
                                                    aMain.Units[aUID].ReturningToMine = false;
                                                    aMain.Units[aUID].TargetID = ProdSlot;
                                                    aMain.Units[aUID].InitiateMovement(aMain.Units[ProdSlot].PosX, aMain.Units[ProdSlot].PosZ, aMain.WalkableTiles, 128, false);

                                                }
                                            }
                                        }
                                    }

                                    // Needs no pending ai_Air_Landing, fewer than 2 pads and heavy
                                    // factories combined, a lab, and at least 2 Shardium_Mines. A
                                    // 50/50 roll picks a landing pad or a heavy factory.
                                    // PreferUnitType is false, so any own non-Storage building
                                    // serves as the anchor.
                                    if (!Plr.AIEvents[(int)Players.AI_Actions.ai_Air_Landing] && LandingPadCounter < 2 && LabCounter > 0 &&  aMain.Scripts.Player_GetAmountOfUnit("Shardium_Mine", aMain.Units[aUID].Player) >= 2)
                                    {
                                        float Random = Utility.RandomBetween(0.0f, 100.0f);
                                        if (Random >= 50.0f)
                                        {
                                            AI_PlaceConstruction(aMain, aUID, (int)UnitTypeEnum.u_Landing_Pad, (int)Players.AI_Actions.ai_Air_Landing, 5, false, TypeCollections.Unit_ID.Infantry_Barracks);
                                        }

                                        if (Random < 50.0f)
                                        {
                                            AI_PlaceConstruction(aMain, aUID, (int)UnitTypeEnum.u_Heavy_Factory, (int)Players.AI_Actions.ai_Air_Landing, 5, false, TypeCollections.Unit_ID.Infantry_Barracks);
                                        }
                                        
                                        // The Hard refund here depends on ai_AddLight, not on
                                        // whether this step placed anything.
                                        if (Plr.AIEvents[(int)Players.AI_Actions.ai_AddLight] && Plr.Difficulty == ComputerDifficulty.cd_Hard)
                                        {
                                            aMain.Players[aMain.Units[aUID].Player].Shardium += 400;
                                        }
                                        return;
                                    }
                                }
                            }

                            // Turret work runs when no earlier step returned and no shortage
                            // exists. It is also reached when CanConstruct is false, as long as no
                            // turret-type building is unfinished.
                            if (CanConstructTurret && !Plr.PowerIssue)
                            {
                                // With a Turret_Center present and fewer than 4 air turrets,
                                // another Turret_Center is placed, first near an existing center,
                                // then near any non-Storage building. A success refunds 100.
                                if (Plr.Difficulty != ComputerDifficulty.cd_Easy && TCCounter > 0 && !Plr.AIEvents[(int)Players.AI_Actions.ai_CTurret] && TurretCounter < 4)
                                {
                                    //Build turrets
                                    AI_PlaceConstruction(aMain, aUID, (int)UnitTypeEnum.o_Turret_Center, (int)Players.AI_Actions.ai_CTurret, 0, true, TypeCollections.Unit_ID.Turret_Center);

                                    if (!Plr.AIEvents[(int)Players.AI_Actions.ai_CTurret])
                                    {
                                        AI_PlaceConstruction(aMain, aUID, (int)UnitTypeEnum.o_Turret_Center, (int)Players.AI_Actions.ai_CTurret, 0, false, TypeCollections.Unit_ID.Light_Factory);
                                    }

                                    if (Plr.AIEvents[(int)Players.AI_Actions.ai_CTurret])
                                    {
                                        aMain.Players[aMain.Units[aUID].Player].Shardium += 100;
                                    }
                                    return;
                                }
                                // With 4 or more air turrets, only the first own Turret_Center in
                                // array order is checked. If it has fewer than 8 linked turrets,
                                // Abort stays true and an air turret is placed. At 8 or more,
                                // nothing is built.
                                if (Plr.Difficulty != ComputerDifficulty.cd_Easy && TCCounter > 0 && !Plr.AIEvents[(int)Players.AI_Actions.ai_CTurret] && TurretCounter >= 4)
                                {
                                    //4 or more turrets. Build turret add-ons now.
                                    bool Abort = true;
                                    for (int u = 0; u < aMain.Units.Length; u++)
                                    {
                                        if (aMain.Units[u] != null)
                                        {
                                            if (aMain.Units[u].Player == aMain.Units[aUID].Player && aMain.Units[u].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Turret_Center)
                                            {
                                                if (aMain.Units[u].LinkedTurrets.Count < 8)
                                                {
                                                    break;
                                                }
                                                Abort = false;
                                                break;
                                            }
                                        }
                                    }

                                    if (Abort)
                                    {
                                        // On Hard, the 350 is granted before the placement
                                        // attempt, whether or not it succeeds.
                                        if ( Plr.Difficulty == ComputerDifficulty.cd_Hard)
                                        {
                                            aMain.Players[aMain.Units[aUID].Player].Shardium += 350;
                                        }
                                        AI_PlaceConstruction(aMain, aUID, (int)UnitTypeEnum.o_A_Air_Turret, (int)Players.AI_Actions.ai_CTurret, 0, true, TypeCollections.Unit_ID.Turret_Center);

                                        if (!Plr.AIEvents[(int)Players.AI_Actions.ai_CTurret])
                                        {
                                            AI_PlaceConstruction(aMain, aUID, (int)UnitTypeEnum.o_A_Air_Turret, (int)Players.AI_Actions.ai_CTurret, 0, false, TypeCollections.Unit_ID.Shardium_Mine);
                                        }
                                        if (Plr.AIEvents[(int)Players.AI_Actions.ai_CTurret])
                                        {
                                            aMain.Players[aMain.Units[aUID].Player].Shardium += 100;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rolls a weapon value from 0–100, where later checks override earlier ones. Up to 40
        /// gives t_AAGuns (t_AnitAir with that tech and enemy air). 40–50 gives t_AutoC. 50–75
        /// gives 6 with ResearchTechs[11]. 75–90 gives 7 with ResearchTechs[12]. Above 80 gives
        /// t_MissileLauncher with ResearchTechs[5]. Otherwise the result stays t_AAGuns. For
        /// example, 85 with techs 12 and 5 first gets 7, then the missile launcher.
        /// </summary>
        private int GetWSet(Main aMain, int aUID)
        {
            float Random = Utility.RandomBetween(0.0f, 100.0f);

            int W = (int)Players.Technologies.t_AAGuns;

            if (Random > 40.0f && Random <= 50.0f)
            {
                W = (int)Players.Technologies.t_AutoC;
            }
            if (Random > 50.0f && Random <= 75.0f && aMain.Players[aMain.Units[aUID].Player].ResearchTechs[11])
            {
                W = 6;
            }
            if (Random > 75.0f && Random <= 90.0f && aMain.Players[aMain.Units[aUID].Player].ResearchTechs[12])
            {
                W = 7;
            }
            if (aMain.Players[aMain.Units[aUID].Player].ResearchTechs[5] && Random > 80.0f)
            {
                W = (int)Players.Technologies.t_MissileLauncher;
            }
            if (aMain.Players[aMain.Units[aUID].Player].ResearchTechs[(int)Players.Technologies.t_AnitAir] && aMain.Players[aMain.Units[aUID].Player].EnemyHasAir && Random <= 40.0f)
            {
                W = (int)Players.Technologies.t_AnitAir;
            }

            return W;
        }

        /// <summary>
        /// Sends aPlayer's idle combat units at a random active enemy. The enemy's base, its first
        /// miner or a random Shardium field is chosen by a roll. aUID is the path-search start, and
        /// callers pass a uID. Player numbers are assumed to be 1–4.
        /// </summary>
        public void CommenceAttacking(Main aMain, int aPlayer, int aUID)
        {
            int AmountOfEnemies = 0;

            //Determine amount of enemies
            bool[] Active = new bool[] {false, false, false, false};
            for (int p = 0; p < aMain.Units.Length; p++)
            {
                if (aMain.Units[p] != null && aMain.Units[p].UnitData.Behavior != UnitBehavior.Neutral && aMain.Players[aMain.Units[p].Player].Control != ControlType.ct_Neutral)
                {
                    // A player counts as active if it owns any non-neutral unit and is not
                    // ct_Neutral. The index Player - 1 needs Player in 1–4.
                    Active[aMain.Units[p].Player - 1] = true;
                }
            }
            

            for (int p = 1; p < 5; p++)
            {
                if (aMain.Players[p] != null && Active[p-1] && p != aPlayer)
                {
                    AmountOfEnemies++;
                }
            }

            // The array has one slot per active enemy. Each such player is written once, in player
            // order, via its first qualifying unit.
            int[] EnemyPlayerTypeID = new int[AmountOfEnemies];
            int CachingIndex = 0;

            //Determine if current AI plays further
            for (int p = 0; p < 4; p++)
            {
                if (p + 1 != aPlayer && aMain.Players[p + 1] != null && Active[p])
                {
                    //Determine if player is already registered
                    bool CanCache = true;
                    for (int z = 0; z < EnemyPlayerTypeID.Length; z++)
                    {
                        if (EnemyPlayerTypeID[z] == p + 1)
                        {
                            CanCache = false;
                        }
                    }

                    if (CanCache)
                    {
                        for (int k = 0; k < aMain.Units.Length; k++)
                        {
                            if (aMain.Units[k] != null && aMain.Units[k].Player == p + 1 && aMain.Units[k].UnitData.Behavior != UnitBehavior.Neutral && Active[aMain.Units[k].Player - 1])
                            {
                                EnemyPlayerTypeID[CachingIndex] = aMain.Units[k].Player;
                                CachingIndex++;
                                break;
                            }
                        }
                    }
                }
            }

            // With no active enemy there is nothing to attack.
            if (EnemyPlayerTypeID.Length == 0) return;
            //Determine redirect
            int Caching0 = EnemyPlayerTypeID[(int)Utility.RandomBetween(0.0f, EnemyPlayerTypeID.Length - 1)];
            float RandomPlayerSwitch = Utility.RandomBetween(0.0f, 100.0f);
            if (RandomPlayerSwitch > 90.0f) // 10% chance to redirect the attack
            {
                Caching0 = aMain.CurrentPlayer;
            }

            // A roll above 55 attacks the base or miner, and 55 or below attacks a field. With no
            // fields left, the roll is forced to 100, so the base is the target.
            float Chance = Utility.RandomBetween(0.0f, 100.0f);
            if (aMain.SFields.FieldPos.Count == 0)
            {
                Chance = 100.0f;
            }

            // The field index is clamped to the last entry. With no fields it becomes -1, which
            // the field order below rules out.
            int ShardiumFieldChoice = (int)Utility.RandomBetween(0.0f, aMain.SFields.FieldPos.Count);
            if (ShardiumFieldChoice >= aMain.SFields.FieldPos.Count)
            {
                ShardiumFieldChoice = aMain.SFields.FieldPos.Count - 1;
            }

            int Caching1 = 0, Caching2 = 0;

            int Caching3 = 0, Caching4 = 0, Caching5 = 0;

            // The base target is the tile of the target player's first non-neutral unit reachable
            // by A* from aUID. If none is reachable, it stays (0, 0).
            for (int p = 0; p < aMain.Units.Length; p++)
            {
                if (aMain.Units[p] != null && aMain.Units[p].Player == Caching0 && aMain.Units[p].UnitData.Behavior != UnitBehavior.Neutral)
                {
                    //Jump to this player
                    PathFinding.Position Osaka1 = new PathFinding.Position();
                    Osaka1.PosX = aMain.Units[p].PosX;
                    Osaka1.PosZ = aMain.Units[p].PosZ;

                    if (PathFinding.Pathfinding.FindPath(PathFinding.PathFindingMethod.A_Star_PathFinding, aMain.Units[aUID].CurrentPos, Osaka1, aMain.WalkableTiles, 128).Count > 0)
                    {
                        Caching1 = aMain.Units[p].PosX;
                        Caching2 = aMain.Units[p].PosZ;
                        break;
                    }
                }
            }

            // The target player's first miner, by array order. If there is none, the coordinates
            // and index stay 0.
            for (int p = 0; p < aMain.Units.Length; p++)
            {
                if (aMain.Units[p] != null && aMain.Units[p].Player == Caching0 && aMain.Units[p].UnitData.Behavior != UnitBehavior.Neutral && aMain.Units[p].Miner)
                {
                    Caching3 = aMain.Units[p].PosX;
                    Caching4 = aMain.Units[p].PosZ;
                    Caching5 = p;
                    break;
                }
            }


            for (int p = 0; p < aMain.Units.Length; p++)
            {
                // Only idle units are ordered: own, mobile, not miners, not moving, and without a
                // target.
                if (aMain.Units[p] != null && aMain.Units[p].Player == aPlayer && aMain.Units[p].UnitData.Behavior != UnitBehavior.Neutral && aMain.Units[p].UnitData.Behavior != UnitBehavior.Building && !aMain.Units[p].Miner && !aMain.Units[p].Moving && aMain.Units[p].TargetID == -1)
                {
                    if (Chance > 55.0f)
                    {
                        //Attack Base

                        bool Kappa = false;
                        // Scouts without ResearchTechs[8] attack-move onto the enemy miner and
                        // lock TargetID on it. Kappa keeps them from also taking the base order.
                        if (aMain.Units[p].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Scout && !aMain.Players[aMain.Units[p].Player].ResearchTechs[8])
                        {
                            //Attack builders
                            aMain.Units[p].AttackLeftClicking = true;
                            aMain.Units[p].ALCX = Caching3;
                            aMain.Units[p].ALCZ = Caching4;
                            aMain.Units[p].TargetID = Caching5;
                            Kappa = true;
                        }

                        if (!Kappa)
                        {
                            aMain.Units[p].AttackLeftClicking = true;
                            aMain.Units[p].ALCX = Caching1;
                            aMain.Units[p].ALCZ = Caching2;
                            Kappa = true;
                        }

                    }

                    if (Chance <= 55.0f && aMain.SFields.FieldPos.Count > 0 && ShardiumFieldChoice >= 0)
                    {
                        //Kill them at shardium field
                        aMain.Units[p].AttackLeftClicking = true;
                        // The field position is converted from world units to a tile at 64 per
                        // tile.
                        aMain.Units[p].ALCX = (int)aMain.SFields.FieldPos[ShardiumFieldChoice].X / 64;
                        aMain.Units[p].ALCZ = (int)aMain.SFields.FieldPos[ShardiumFieldChoice].Y / 64;
                    }

                }
            }
        }

        /// <summary>
        /// Places one building of BuildType near an existing own building and sends the builder
        /// aUID to it. It may set PowerIssue. It returns without effect when the type is
        /// restricted, power is short (unless BuildType is 1), or Shardium is below cost (unless on
        /// Hard, where the balance can go negative). On success it sets AIEvents[EventToSet]. When
        /// funded but no tile fits, it sets RetryDelay to 1000.
        /// </summary>
        public void AI_PlaceConstruction(Main aMain, int aUID, int BuildType, int EventToSet, int MinDistance, bool PreferUnitType, TypeCollections.Unit_ID UnitTypeToPrefer)
        {
            int Plr = aMain.Units[aUID].Player;

            // PowerIssue is only ever raised here, when the building's power requirement would
            // reach or exceed MaxPower.
            if (aMain.Players[Plr].MaxPower <= aMain.Players[Plr].UsedPower + TypeCollections.UnitTypes[BuildType].PowerReq)
            {
                aMain.Players[Plr].PowerIssue = true;
            }

            if (aMain.Players[Plr].Restricted.Contains(TypeCollections.UnitTypes[BuildType].Unit_Name))
            {
                return;
            }

            if (!aMain.Players[Plr].PowerIssue || BuildType == 1)
            {
                if (aMain.Players[Plr].Shardium >= TypeCollections.UnitTypes[BuildType].Cost || aMain.Players[Plr].Difficulty == ComputerDifficulty.cd_Hard)
                {
                    // Silly is the footprint checked for free tiles. Outside the Interior tileset
                    // it is padded: size 2 becomes 3, and size 4 becomes 6.
                    int Silly = TypeCollections.UnitTypes[BuildType].UnitSize;
                    //It adds space for non-interior tilesets
                    if (aMain.TerrainHnd.TileSet != "Interior")
                    {
                        if (Silly > 3)
                        {
                            Silly += 2;
                        }
                        if (Silly <= 3)
                        {
                            Silly++;
                        }
                    }
                    bool Done = false;
                    // Anchors are own buildings in array order. PreferUnitType limits them to
                    // UnitTypeToPrefer, and a preferred Shardium_Mine must not be the starting
                    // one. Without a preference, any type except Storage serves.
                    for (int p = 0; p < aMain.Units.Length; p++)
                    {
                        if (aMain.Units[p] != null)
                        {
                            if (aMain.Units[p].Player == Plr && aMain.Units[p].UnitData.Behavior == UnitBehavior.Building)
                            {
                                if ((PreferUnitType && aMain.Units[p].UnitData.Unit_Identifier == UnitTypeToPrefer) || !PreferUnitType)
                                {
                                    if ((PreferUnitType && UnitTypeToPrefer == TypeCollections.Unit_ID.Shardium_Mine && !aMain.Units[p].IsInitialUnit) || ((!PreferUnitType && aMain.Units[p].UnitData.Unit_Identifier != TypeCollections.Unit_ID.Storage) || (PreferUnitType && UnitTypeToPrefer != TypeCollections.Unit_ID.Shardium_Mine)))
                                    {
                                        // Scans a square around the anchor, keeping tiles whose
                                        // distance lies strictly between MinDistance and 11 +
                                        // MinDistance, inside rows and columns 4–124. For example,
                                        // an anchor at X 50 with MinDistance 5 scans x 34–65 and
                                        // keeps distances from 5 to 16.
                                        for (int x = aMain.Units[p].PosX - (11 + MinDistance); x < aMain.Units[p].PosX + (11 + MinDistance); x++)
                                        {
                                            for (int y = aMain.Units[p].PosZ - (11 + MinDistance); y < aMain.Units[p].PosZ + (11 + MinDistance); y++)
                                            {
                                                if (!Done)
                                                {
                                                    if (x > 3 && x<125 && y>3 && y < 125)
                                                    {
                                                        Vector2 Test1 = new Vector2(aMain.Units[p].PosX, aMain.Units[p].PosZ);
                                                        Vector2 Test2 = new Vector2(x, y);
                                                        if (Utility.Distance(new Vector3(Test1.X, 0.0f, Test1.Y), new Vector3(Test2.X, 0.0f, Test2.Y)) < 11 + MinDistance && Utility.Distance(new Vector3(Test1.X, 0.0f, Test1.Y), new Vector3(Test2.X, 0.0f, Test2.Y)) > MinDistance)
                                                        {
                                                            bool Walkable = true;
                                                            //Check if nearby shardium field
                                                            if (aMain.SFields.IsShardiumFieldNearPos(new Vector3(x * 64, 0.0f, y * 64), 4 + (float)Silly) != -1)
                                                            {
                                                                Walkable = false;
                                                            }

                                                            //Axles
                                                            for (int z = -Silly / 2; z <= Silly / 2; z++)
                                                            {
                                                                if (Walkable)
                                                                {
                                                                    for (int w = -Silly / 2; w <= Silly / 2; w++)
                                                                    {
                                                                        if (Walkable && x + z > 3 && y + w > 3 && x + z < 125 && y + w < 125 && aMain.WalkableTiles[x + z, y + w] > 0)
                                                                        {
                                                                            Walkable = false;
                                                                        }
                                                                    }
                                                                }
                                                            }


                                                            if (Walkable)
                                                            {
                                                                //Check if the new position is reacheable from the actual position
                                                                PathFinding.Position Osaka1 = new PathFinding.Position();
                                                                Osaka1.PosX = x;
                                                                Osaka1.PosZ = y;

                                                                // A tile the builder cannot reach by A* is rejected,
                                                                // even if it is free.
                                                                int Count = PathFinding.Pathfinding.FindPath(PathFinding.PathFindingMethod.A_Star_PathFinding, aMain.Units[aUID].CurrentPos, Osaka1, aMain.WalkableTiles, 128).Count;
                                                                if (Count == 0)
                                                                {
                                                                    Walkable = false;
                                                                }
                                                            }

                                                            if (Walkable)
                                                            {
                                                                // The cost is paid before a slot is looked for. With
                                                                // a full Units array, the money is spent, no
                                                                // building appears, and Done still stops the search.
                                                                aMain.Players[Plr].Shardium -= TypeCollections.UnitTypes[BuildType].Cost;

                                                                //Build here
                                                                int ProdSlot = -1;
                                                                for (int k = 0; k < aMain.Units.Length; k++)
                                                                {
                                                                    if (aMain.Units[k] == null)
                                                                    {
                                                                        ProdSlot = k;
                                                                        break;
                                                                    }
                                                                }

                                                                if (ProdSlot > -1)
                                                                {
                                                                    aMain.Units[ProdSlot] = new Unit(aMain, aMain, BuildType, Plr, x, y);
                                                                    aMain.Units[ProdSlot].Initialize();
                                                                    aMain.Units[ProdSlot].CompletionPercent = 0;

                                                                    // Clearing CanConstruct until the next recount keeps
                                                                    // the builder from returning to a field while it has
                                                                    // a site to build.
                                                                    CanConstruct = false;

                                                                    aMain.Units[ProdSlot].NonAnimated = false;
                                                                    // Barracks build in half the time and cost 70
                                                                    // AIEnergy, floored at 0. The boost effect follows
                                                                    // the builder's fog and containment, not the new
                                                                    // building's.
                                                                    if (aMain.Units[ProdSlot].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Infantry_Barracks)
                                                                    {
                                                                        aMain.Units[ProdSlot].ProduceTime /= 2.0f;

                                                                        aMain.Players[aMain.Units[ProdSlot].Player].AIEnergy -= 70;
                                                                        if (aMain.Players[aMain.Units[ProdSlot].Player].AIEnergy < 0)
                                                                        {
                                                                            aMain.Players[aMain.Units[ProdSlot].Player].AIEnergy = 0;
                                                                        }

                                                                        if (!aMain.Units[aUID].IsInFog)
                                                                        {
                                                                            aMain.PEffects.UpdateEffect(Particle_Module.p_mBoost, aMain.Units[ProdSlot].RealPos);
                                                                            if (aMain.Units[aUID].currentContainmentType != ContainmentType.Disjoint)
                                                                            {
                                                                                aMain.Audio.PlaySound(SoundEffectName.Boost, 0.0f);
                                                                            }
                                                                        }
                                                                    }
                                                                    aMain.Components.Add(aMain.Units[ProdSlot]);
                                                                    aMain.Units[ProdSlot].HP_Current /= 4;
                                                                    aMain.Units[ProdSlot].HP_Last = aMain.Units[ProdSlot].HP_Current;
                                                                    // Turret-type buildings are added to the first own
                                                                    // Turret_Center in array order. That can be the new
                                                                    // center itself when no earlier one exists.
                                                                    if (BuildType == (int)UnitTypeEnum.o_A_Air_Turret || BuildType == (int)UnitTypeEnum.o_A_Vehicle_Turret || BuildType == (int)UnitTypeEnum.o_Turret_Center)
                                                                    {
                                                                        for (int r = 0; r < aMain.Units.Length; r++)
                                                                        {
                                                                            if (aMain.Units[r] != null)
                                                                            {
                                                                                if (aMain.Units[r].Player == Plr && aMain.Units[r].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Turret_Center)
                                                                                {
                                                                                    aMain.Units[r].LinkedTurrets.Add(ProdSlot);
                                                                                    break;
                                                                                }
                                                                            }
                                                                        }
                                                                    }

                                                                    // Only non-turret buildings get the builder, which
                                                                    // tries the four sides in the same order as the
                                                                    // recount's reassignment.
                                                                    if (BuildType != (int)UnitTypeEnum.o_A_Air_Turret && BuildType != (int)UnitTypeEnum.o_A_Vehicle_Turret && BuildType != (int)UnitTypeEnum.o_Turret_Center)
                                                                    {
                                                                        aMain.Units[aUID].MineID = -1;
                                                                        aMain.Units[ProdSlot].ConstructedBy = aMain.Units[aUID].uID;
                                                                        aMain.Units[aUID].TargetID = ProdSlot;
                                                                        aMain.Units[aUID].InitiateMovement(aMain.Units[ProdSlot].PosX + ((int)aMain.Units[ProdSlot].UnitData.UnitSize / 2), aMain.Units[ProdSlot].PosZ, aMain.WalkableTiles, 128, false);

                                                                        if (!aMain.Units[aUID].Moving)
                                                                        {
                                                                            aMain.Units[aUID].InitiateMovement(aMain.Units[ProdSlot].PosX - ((int)aMain.Units[ProdSlot].UnitData.UnitSize / 2), aMain.Units[ProdSlot].PosZ, aMain.WalkableTiles, 128, false);
                                                                        }

                                                                        if (!aMain.Units[aUID].Moving)
                                                                        {
                                                                            aMain.Units[aUID].InitiateMovement(aMain.Units[ProdSlot].PosX, aMain.Units[ProdSlot].PosZ + ((int)aMain.Units[ProdSlot].UnitData.UnitSize / 2), aMain.WalkableTiles, 128, false);
                                                                        }

                                                                        if (!aMain.Units[aUID].Moving)
                                                                        {
                                                                            aMain.Units[aUID].InitiateMovement(aMain.Units[ProdSlot].PosX, aMain.Units[ProdSlot].PosZ - ((int)aMain.Units[ProdSlot].UnitData.UnitSize / 2), aMain.WalkableTiles, 128, false);
                                                                        }
                                                                    }
                                                                    // The event flag is set only when a unit was
                                                                    // actually created. It blocks the calling step until
                                                                    // the recount clears it.
                                                                    aMain.Players[Plr].AIEvents[EventToSet] = true;
                                                                }

                                                                Done = true;
                                                            }

                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        // After a placement, the anchor loop stops. The remaining
                                        // tile loops for the current anchor already did nothing
                                        // once Done was set.
                                        if (Done)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The retry pause applies only after a funded search that found no tile.
                    if (!Done)
                    {
                        RetryDelay = 1000;
                    }
                }
            }
        }
    }
}
