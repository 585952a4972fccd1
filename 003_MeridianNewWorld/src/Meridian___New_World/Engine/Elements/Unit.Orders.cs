/*
 * Tears down a unit and carries out its orders: stopping, equipping weapons, patrolling, sending
 * miners back to a mining point, and stepping along a path. Every movement order ends in
 * InitiateMovement, which checks that the unit may move and that the target lies inside the 128 by
 * 128 grid. If the unit is boxed in, or already moving, it only stores the target; otherwise it
 * runs A* over WalkableTiles or FlyTiles and passes any non-empty path to SetUpMovement. Both
 * grids hold the ID of the unit on each tile, with 0 meaning free, so UnloadContent gives this
 * unit's tiles back. Equip and SetDamageOnly share the Equipped flag, so whichever runs first
 * decides the weapons and any later call does nothing.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;
using SgMotion;
using SgMotion.Controllers;
namespace Meridian___New_World.Engine.Elements
{
    /// <summary>
    /// This is a game component that implements IUpdateable.
    /// </summary>
    public partial class Unit : Microsoft.Xna.Framework.DrawableGameComponent
    {
        #region Logic
        protected override void UnloadContent()
        {
            // The unit leaves its selection group first, so the GUI never keeps an ID whose unit
            // is being torn down.
            OurMain.GUI.GroupSel.RemoveUnitIfInGroup(uID);
            // When an airborne unit is unloaded, thrusters are added again on the dropship and on
            // every airborne unit still in OurMain.Units; null slots are skipped.
            if (UnitData.Behavior == UnitBehavior.Airborne)
            {
                OurMain.dropship.AddThrustersForAll();
                for (int i = 0; i < OurMain.Units.Length; i++)
                {
                    if (OurMain.Units[i] != null && OurMain.Units[i].UnitData.Behavior == UnitBehavior.Airborne)
                    {
                        OurMain.Units[i].AddThrusters();
                    }
                }
            }
            if (MovementCurve != null)
            {
                MovementCurve.ClearCurves();
            }
            // A unit whose Unit_Identifier is 0 leaves a Shardium field at its world position. The
            // same identifier marks the units that ReturnToClosestMine looks for as mining
            // destinations.
            if (UnitData.Unit_Identifier == 0)
            {
                OurMain.SFields.AddShardiumField(RealPos);
            }
            // Linked turrets are stored as indices into OurMain.Units. Each one still in range and
            // present is killed by setting its HP to 0, with its explosion sound turned off. The
            // list is then cleared and set to null so nothing reaches those turrets through this
            // unit.
            if (LinkedTurrets.Count > 0)
            {
                for (int i = 0; i < LinkedTurrets.Count; i++)
                {
                    if (LinkedTurrets[i] < OurMain.Units.Length && OurMain.Units[LinkedTurrets[i]] != null)
                    {
                        OurMain.Units[LinkedTurrets[i]].HP_Current = 0;
                        OurMain.Units[LinkedTurrets[i]].HasExplosionSound = false;
                    }
                }
                LinkedTurrets.Clear();
                LinkedTurrets = null;
            }
            // Each extra scene object is removed from the scene's object manager before its slot
            // is nulled; null slots are skipped.
            if (objl != null)
            {
                for (int i = 0; i < objl.Length; i++)
                {
                    if (objl[i] != null)
                    {
                        OurMain.sceneInterface.ObjectManager.Remove(objl[i]);
                        for (int j = 0; j < objl[i].RenderableMeshes.Count; j++)
                        {
                            RenderableMesh mesh = objl[i].RenderableMeshes[j];
                        }
                        objl[i] = null;
                    }
                }
                objl = null;
            }
            // With Enabled false, the game stops calling this component's Update, so no movement
            // or combat logic runs on a half-freed unit.
            Enabled = false;
            // Every tile that still holds ThisID is set back to 0, so pathfinding for other units
            // treats it as free. The whole 128 by 128 grid is scanned, whatever the unit's size.
            for (int X = 0; X < 128; X++)
            {
                for (int Z = 0; Z < 128; Z++)
                {
                    if (OurMain.WalkableTiles[X, Z] == ThisID)
                    {
                        OurMain.WalkableTiles[X, Z] = 0;
                    }
                }
            }
            // The same release runs on the flying grid, because a unit's ID may sit in either grid
            // depending on its behavior.
            for (int X = 0; X < 128; X++)
            {
                for (int Z = 0; Z < 128; Z++)
                {
                    if (OurMain.FlyTiles[X, Z] == ThisID)
                    {
                        OurMain.FlyTiles[X, Z] = 0;
                    }
                }
            }
            // obj is used here without a null check, so the main scene object must still exist
            // when UnloadContent runs.
            OurMain.sceneInterface.ObjectManager.Remove(obj);
            for (int i = 0; i < obj.RenderableMeshes.Count; i++)
            {
                RenderableMesh mesh = obj.RenderableMeshes[i];
            }
            obj = null;
            if (VanguardChargedObj != null)
            {
                OurMain.sceneInterface.ObjectManager.Remove(VanguardChargedObj);
                for (int i = 0; i < VanguardChargedObj.RenderableMeshes.Count; i++)
                {
                    RenderableMesh mesh = VanguardChargedObj.RenderableMeshes[i];
                }
                VanguardChargedObj = null;
            }
            // Tank models have a separate head and tire object. Both are removed without a null
            // check whenever IsTankModel is set.
            if (UnitData.IsTankModel)
            {
                OurMain.sceneInterface.ObjectManager.Remove(TankHead);
                for (int i = 0; i < TankHead.RenderableMeshes.Count; i++)
                {
                    RenderableMesh mesh = TankHead.RenderableMeshes[i];
                }
                TankHead = null;
                OurMain.sceneInterface.ObjectManager.Remove(TankTire);
                for (int i = 0; i < TankTire.RenderableMeshes.Count; i++)
                {
                    RenderableMesh mesh = TankTire.RenderableMeshes[i];
                }
                TankTire = null;
            }
            // The two animation objects are optional, so each is removed only if present.
            if (objAnim1 != null)
            {
                OurMain.sceneInterface.ObjectManager.Remove(objAnim1);
                
                for (int i = 0; i < objAnim1.RenderableMeshes.Count; i++)
                {
                    RenderableMesh mesh = objAnim1.RenderableMeshes[i];
                }
                objAnim1 = null;   
            }
            if (objAnim2 != null)
            {
                OurMain.sceneInterface.ObjectManager.Remove(objAnim2);

                for (int i = 0; i < objAnim2.RenderableMeshes.Count; i++)
                {
                    RenderableMesh mesh = objAnim2.RenderableMeshes[i];
                }
                objAnim2 = null;
            }
            // Weapon scene objects are taken out of the scene here. The array itself is cleared
            // and dropped further down, together with the other per-unit arrays.
            if (WepObj != null)
            {
                for (int i = 0; i < WepObj.Length; i++)
                {
                    if (WepObj[i] != null)
                    {
                        OurMain.sceneInterface.ObjectManager.Remove(WepObj[i]);
                        for (int j = 0; j < WepObj[i].RenderableMeshes.Count; j++)
                        {
                            RenderableMesh mesh = WepObj[i].RenderableMeshes[j];
                        }
                        WepObj[i] = null;
                    }
                }
            }
            // The weapon, cooldown and thruster arrays are emptied before being set to null, so
            // their slots no longer reference their contents.
            if (Weapons != null)
            {
                Array.Clear(Weapons, 0, Weapons.Length);
                Weapons = null;
            }
            if (WepObj != null)
            {
                Array.Clear(WepObj, 0, WepObj.Length);
                WepObj = null;
            }
            if (Cooldown != null)
            {
                Array.Clear(Cooldown, 0, Cooldown.Length);
                Cooldown = null;
            }
            if (Thrusters != null)
            {
                Array.Clear(Thrusters, 0, Thrusters.Length);
                Thrusters = null;
            }
            // The command card, production queue, path steps and movement curve are emptied and
            // set to null. After this the unit cannot be given orders again.
            if (CommandCard != null)
            {
                CommandCard.Clear();
                CommandCard = null;
            }
            if (ProduceQueue != null)
            {
                ProduceQueue.Clear();
                ProduceQueue = null;
            }
            if (NextPos != null)
            {
                NextPos.Clear();
                NextPos = null;
            }
            if (MovementCurve != null)
            {
                MovementCurve.ClearCurves();
                MovementCurve = null;
            }
            // The animation controller and AI are released last, just before the base class
            // unloads its own content.
            AnimControl = null;
            AI = null;
            base.UnloadContent();
        }
        /// <summary>
        /// This stop movement.
        /// </summary>
        public void StopMovement()
        {
            // The re-path toward the unit's own tile has to run before HoldPos is set below,
            // because InitiateMovement returns at once while HoldPos is true. Mid-path,
            // InitiateMovement either searches a fresh path to the current tile or records that
            // tile in QueuePos.
            if (Moving)
            {
                ReallyHoldPos = false;
                if (UnitData.Behavior != UnitBehavior.Airborne)
                {
                    InitiateMovement(PosX, PosZ, OurMain.WalkableTiles, 128, false);
                }
                if (UnitData.Behavior == UnitBehavior.Airborne)
                {
                    InitiateMovement(PosX, PosZ, OurMain.FlyTiles, 128, false);
                }
            }
            // The unit's target is set to the tile it stands on, and HoldPos then blocks every
            // later InitiateMovement until something clears it.
            WaitTillItClearsUp = false;
            JustStopped = true;
            HoldPos = true;
            TargetPos.PosX = PosX;
            TargetPos.PosZ = PosZ;
            TargX = PosX;
            TargZ = PosZ;
        }
        /// <summary>
        /// This is responsible for applying weapons to the unit.
        /// </summary>
        public void Equip(int Wep1ID, int Wep2ID)
        {
            // Negative weapon IDs return without equipping. Any other ID is used directly as an
            // index into TypeCollections.WeaponTypes and the model arrays.
            if (Wep1ID < 0 || Wep2ID < 0)
            {
                return;
            }
            // Equipped makes the setup run only once per unit; a second call, or a call after
            // SetDamageOnly, changes nothing.
            if (!Equipped)
            {
                Equipped = true;
                WP1 = Wep1ID;
                WP2 = Wep2ID;
                if (WP1 == 6 && ViewRange < 40)
                {
                    ViewRange = 40;
                }
                Miner = false;
                // Slot 0 takes Wep1ID and slot 1 takes Wep2ID. Index only changes when i is 1, so
                // any further slot would take Wep1ID again.
                for (int i = 0; i < Weapons.Length; i++)
                {
                    int Index = Wep1ID;
                    if (i == 1) { Index = Wep2ID; }
                    Weapons[i] = TypeCollections.WeaponTypes[Index];
                    // A mining tool turns the unit into a miner. The command card is rebuilt as
                    // one Ability element with index 1, followed by every MinerCommandCard entry.
                    // If both slots hold the tool, the card is rebuilt twice with the same result.
                    if (Weapons[i].WeaponName == "Mining_Tool")
                    {
                        Miner = true;
                        CommandCard.Clear();
                        CommandCardElement element;
                        element = new CommandCardElement();
                        element.ElementType = CommandCardElementType.Ability;
                        element.ElementIndex = 1;
                        CommandCard.Add(element);
                        int j;
                        for (j = 0; j < TypeCollections.MinerCommandCard.Length; j++)
                        {
                            CommandCard.Add(TypeCollections.MinerCommandCard[j]);
                        }                      
                    }
                    WeaponIDs[i] = Index;
                    Weapons[i].SetFireRate();
                    // Each weapon gets its own scene object. It is named from the unit name,
                    // "_Sel" and the current UnitCounter, starts hidden, and is scaled to 1.4
                    // times UnitSize at the unit's position before being submitted to the scene.
                    WepObj[i] = new SceneObject(OurMain.modelEffects.WepModel[Index], OurMain.modelEffects.LEffects[CurrentWeaponEffect], UnitData.Unit_Name + "_Sel" + Convert.ToString(OurMain.UnitCounter));
                    WepObj[i].UpdateType = UpdateType.Automatic;
                    WepObj[i].Visibility = ObjectVisibility.None;
                    World.Translation = RealPos;
                    WepObj[i].World = Matrix.CreateScale(1.4f * UnitData.UnitSize) * Matrix.CreateTranslation(RealPos);
                    OurMain.sceneInterface.ObjectManager.Submit(WepObj[i]);
                }
                // AttackRange becomes the shorter of the two weapons' ranges. For example, ranges
                // 10 and 6 give 6, and ranges 6 and 10 also give 6.
                if (Weapons[0] != null)
                {
                    AttackRange = Weapons[0].AttackRange;
                }
                if (Weapons.Length > 1)
                {
                    if (Weapons[1] != null)
                    {
                        if (Weapons[1].AttackRange < Weapons[0].AttackRange)
                        {
                            AttackRange = Weapons[1].AttackRange;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// This is responsible for equipping the unit logically, without hooking up 3D components.
        /// </summary>
        public void SetDamageOnly(int Wep1ID, int Wep2ID)
        {
            // Sets the same weapons, fire rates and AttackRange as Equip, but without the
            // negative-ID check, scene objects, WeaponIDs, WP1, WP2 or command card changes. Miner
            // is always left false, even for a mining tool.
            if (!Equipped)
            {
                Equipped = true;
                Miner = false;
                for (int i = 0; i < Weapons.Length; i++)
                {
                    int Index = Wep1ID;
                    if (i == 1) { Index = Wep2ID; }
                    Weapons[i] = TypeCollections.WeaponTypes[Index];
                    Weapons[i].SetFireRate();
                }
                if (Weapons[0] != null)
                {
                    AttackRange = Weapons[0].AttackRange;
                }
                if (Weapons.Length > 1)
                {
                    if (Weapons[1] != null)
                    {
                        if (Weapons[1].AttackRange < Weapons[0].AttackRange)
                        {
                            AttackRange = Weapons[1].AttackRange;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// This is responsible for marching units to the nearest Shardium mining spot.
        /// </summary>
        public void ReturnToClosestMine()
        {
            // Ignored while ReallyHoldPos is set. Otherwise ReturnDelay is set to 500 and the
            // nearest destination is searched for.
            if (!ReallyHoldPos)
            {
                ReturnDelay = 500;
                float LowestNum = 10000;
                int BestID = -1;
                // Only this player's units with Unit_Identifier 0 and CompletionPercent 100 count
                // as destinations. They are compared by straight-line tile distance, and the
                // starting value of 10000 is larger than any distance on a 128 tile grid.
                for (int i = 0; i < OurMain.Units.Length; i++)
                {
                    if (OurMain.Units[i] != null && OurMain.Units[i].UnitData.Unit_Identifier == 0 && OurMain.Units[i].Player == Player && OurMain.Units[i].CompletionPercent == 100)
                    {
                        float TDist = Vector2.Distance(new Vector2(PosX, PosZ), new Vector2(OurMain.Units[i].PosX, OurMain.Units[i].PosZ));
                        if (TDist < LowestNum)
                        {
                            LowestNum = TDist;
                            BestID = i;
                        }
                    }
                }
                // ReturningToMine is set even when no destination exists; with BestID still -1 the
                // unit then gets no movement order.
                ReturningToMine = true;
                if (BestID != -1)
                {
                    // Every free tile in the 7 by 7 square around the destination gets its own A*
                    // path from the unit. The tile with the fewest steps wins, and ties keep the
                    // first tile found. For example, paths of 12 and 9 steps pick the 9. An empty
                    // result, meaning no route, counts as 250, which is above the starting 200. If
                    // no tile beats 200, the unit heads for the destination's own tile.
                    int ClosestPathLength = 200;
                    int ClosestX = OurMain.Units[BestID].PosX;
                    int ClosestZ = OurMain.Units[BestID].PosZ;
                    for (int XO = OurMain.Units[BestID].PosX - 3; XO <= OurMain.Units[BestID].PosX + 3; XO++)
                    {
                        for (int ZO = OurMain.Units[BestID].PosZ - 3; ZO <= OurMain.Units[BestID].PosZ + 3; ZO++)
                        {
                            // Coordinates 0 and 128 or above are excluded, so a destination near
                            // the map edge has fewer than 49 candidate tiles.
                            if (XO > 0 && XO < 128 && ZO > 0 && ZO < 128)
                            {
                                if (OurMain.WalkableTiles[XO, ZO] == 0)
                                {
                                    PathFinding.Position Pos1 = new PathFinding.Position();
                                    Pos1.PosX = PosX;
                                    Pos1.PosZ = PosZ;
                                    PathFinding.Position Pos2 = new PathFinding.Position();
                                    Pos2.PosX = XO;
                                    Pos2.PosZ = ZO;
                                    int Ps = 0;
                                    Ps = PathFinding.Pathfinding.FindPath(PathFinding.PathFindingMethod.A_Star_PathFinding, Pos1, Pos2, OurMain.WalkableTiles, 128).Count;
                                    if (Ps == 0)
                                    {
                                        Ps = 250;
                                    }
                                    if (Ps < ClosestPathLength)
                                    {
                                        ClosestPathLength = Ps;
                                        ClosestX = XO;
                                        ClosestZ = ZO;
                                    }
                                }
                            }
                        }
                    }
                    // ResetTarget is true, so walking back to the mine drops any attack target.
                    InitiateMovement(ClosestX, ClosestZ, OurMain.WalkableTiles, 128, true);
                }
            }
        }
        /// <summary>
        /// This is responsible for marching units to a specifically defined Shardium mining spot.
        /// </summary>
        public void ReturnToSpecifiedMine(int BestID)
        {
            // Same tile search as ReturnToClosestMine, but for a destination chosen by the caller.
            // BestID is not range-checked, and ReturnDelay is left as it is.
            if (!ReallyHoldPos)
            {
                int ClosestPathLength = 200;
                int ClosestX = OurMain.Units[BestID].PosX;
                int ClosestZ = OurMain.Units[BestID].PosZ;
                for (int XO = OurMain.Units[BestID].PosX - 3; XO <= OurMain.Units[BestID].PosX + 3; XO++)
                {
                    for (int ZO = OurMain.Units[BestID].PosZ - 3; ZO <= OurMain.Units[BestID].PosZ + 3; ZO++)
                    {
                        if (XO > 0 && XO < 128 && ZO > 0 && ZO < 128)
                        {
                            if (OurMain.WalkableTiles[XO, ZO] == 0)
                            {
                                PathFinding.Position Pos1 = new PathFinding.Position();
                                Pos1.PosX = PosX;
                                Pos1.PosZ = PosZ;
                                PathFinding.Position Pos2 = new PathFinding.Position();
                                Pos2.PosX = XO;
                                Pos2.PosZ = ZO;
                                int Ps = 0;
                                Ps = PathFinding.Pathfinding.FindPath(PathFinding.PathFindingMethod.A_Star_PathFinding, Pos1, Pos2, OurMain.WalkableTiles, 128).Count;
                                if (Ps == 0)
                                {
                                    Ps = 250;
                                }
                                if (Ps < ClosestPathLength)
                                {
                                    ClosestPathLength = Ps;
                                    ClosestX = XO;
                                    ClosestZ = ZO;
                                }
                            }
                        }
                    }
                }
                InitiateMovement(ClosestX, ClosestZ, OurMain.WalkableTiles, 128, true);
                // ReturningToMine is set after the movement order, and only when ReallyHoldPos is
                // off.
                ReturningToMine = true;
            }
        }
        /// <summary>
        /// Loads the patrol for a unit.
        /// </summary>
        public void LoadPatrol(int StartPosX, int StartPosZ, int DestPosX, int DestPosZ)
        {
            // A patrol runs between two given points and starts toward the end point, as
            // GoingToEnd shows. The grid used for pathing follows the unit's behavior.
            Patroling = true;
            GoingToEnd = true;
            PatrolStart = new PathFinding.Position();
            PatrolStart.PosX = StartPosX;
            PatrolStart.PosZ = StartPosZ;
            PatrolEnd = new PathFinding.Position();
            PatrolEnd.PosX = DestPosX;
            PatrolEnd.PosZ = DestPosZ;
            if (UnitData.Behavior != UnitBehavior.Airborne)
            {
                InitiateMovement(DestPosX, DestPosZ, OurMain.WalkableTiles, 128, true);
            }
            if (UnitData.Behavior == UnitBehavior.Airborne)
            {
                InitiateMovement(DestPosX, DestPosZ, OurMain.FlyTiles, 128, true);
            }
            // PatrolDelay is a random value from 300 to 500, truncated to an integer.
            PatrolDelay = (int)Utility.RandomBetween(300, 500);
        }
        /// <summary>
        /// Begins the patrol for a unit.
        /// </summary>
        public void StartPatrol(int DestPosX, int DestPosZ)
        {
            // Same as LoadPatrol, except that the patrol's start point is the tile the unit stands
            // on.
            Patroling = true;
            GoingToEnd = true;
            PatrolStart = new PathFinding.Position();
            PatrolStart.PosX = PosX;
            PatrolStart.PosZ = PosZ;
            PatrolEnd = new PathFinding.Position();
            PatrolEnd.PosX = DestPosX;
            PatrolEnd.PosZ = DestPosZ;
            if (UnitData.Behavior != UnitBehavior.Airborne)
            {
                InitiateMovement(DestPosX, DestPosZ, OurMain.WalkableTiles, 128, true);
            }
            if (UnitData.Behavior == UnitBehavior.Airborne)
            {
                InitiateMovement(DestPosX, DestPosZ, OurMain.FlyTiles, 128, true);
            }
            PatrolDelay = (int)Utility.RandomBetween(300, 500);
        }
        /// <summary>
        /// This is it! This is the matter of great complexity!
        /// </summary>
        public void InitiateMovement(int x, int z, int[,] Objects_Path, int LevelSize, bool ResetTarget)
        {
            // Does nothing when the unit cannot move or is holding position. The target must lie
            // from 1 to 127 on both axes; LevelSize goes only to FindPath, while the bounds here
            // stay fixed at 128.
            if (CanMove && !HoldPos)
            {
                if (x > 0 && x < 128 && z > 0 && z < 128)
                {
                    // ResetTarget drops the current attack target and reaction, so a plain move
                    // order is not overridden by combat.
                    if (ResetTarget)
                    {
                        TargetID = -1;
                        Reacting = false;
                    }
                    // A unit marked Moving but with no path steps left is reset to idle, so the
                    // code below searches a new path instead of queueing.
                    if (Moving && NextID == 0 && NextPos.Count == 0)
                    {
                        Moving = false;
                        WaitTillItClearsUp = false;
                    }
                    // If all eight neighbouring tiles are off the grid or occupied, the target is
                    // only stored in QueuePos, TargetPos and TargX/TargZ, and the method returns
                    // without pathfinding. One free neighbour is enough to go on. This check reads
                    // WalkableTiles or FlyTiles by behavior, not Objects_Path.
                    if (UnitData.Behavior != UnitBehavior.Airborne)
                    {
                        if (PosX - 1 < 0 || PosZ - 1 < 0 || OurMain.WalkableTiles[PosX - 1, PosZ - 1] > 0)
                        {
                            if (PosZ - 1 < 0 || OurMain.WalkableTiles[PosX, PosZ - 1] > 0)
                            {
                                if (PosX + 1 > 127 || PosZ - 1 < 0 || OurMain.WalkableTiles[PosX + 1, PosZ - 1] > 0)
                                {
                                    if (PosX - 1 < 0 || OurMain.WalkableTiles[PosX - 1, PosZ] > 0)
                                    {
                                        if (PosX + 1 > 127 || OurMain.WalkableTiles[PosX + 1, PosZ] > 0)
                                        {
                                            if (PosX - 1 < 0 || PosZ + 1 > 127 || OurMain.WalkableTiles[PosX - 1, PosZ + 1] > 0)
                                            {
                                                if (PosZ + 1 > 127 || OurMain.WalkableTiles[PosX, PosZ + 1] > 0)
                                                {
                                                    if (PosX + 1 > 127 || PosZ + 1 > 127 || OurMain.WalkableTiles[PosX + 1, PosZ + 1] > 0)
                                                    {
                                                        QueuePos.PosX = x;
                                                        QueuePos.PosZ = z;
                                                        TargetPos.PosX = x;
                                                        TargetPos.PosZ = z;
                                                        TargX = x; TargZ = z;
                                                        return;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Same boxed-in check for airborne units, against the flying grid.
                    if (UnitData.Behavior == UnitBehavior.Airborne)
                    {
                        if (PosX - 1 < 0 || PosZ - 1 < 0 || OurMain.FlyTiles[PosX - 1, PosZ - 1] > 0)
                        {
                            if (PosZ - 1 < 0 || OurMain.FlyTiles[PosX, PosZ - 1] > 0)
                            {
                                if (PosX + 1 > 127 || PosZ - 1 < 0 || OurMain.FlyTiles[PosX + 1, PosZ - 1] > 0)
                                {
                                    if (PosX - 1 < 0 || OurMain.FlyTiles[PosX - 1, PosZ] > 0)
                                    {
                                        if (PosX + 1 > 127 || OurMain.FlyTiles[PosX + 1, PosZ] > 0)
                                        {
                                            if (PosX - 1 < 0 || PosZ + 1 > 127 || OurMain.FlyTiles[PosX - 1, PosZ + 1] > 0)
                                            {
                                                if (PosZ + 1 > 127 || OurMain.FlyTiles[PosX, PosZ + 1] > 0)
                                                {
                                                    if (PosX + 1 > 127 || PosZ + 1 > 127 || OurMain.FlyTiles[PosX + 1, PosZ + 1] > 0)
                                                    {
                                                        QueuePos.PosX = x;
                                                        QueuePos.PosZ = z;
                                                        TargetPos.PosX = x;
                                                        TargetPos.PosZ = z;
                                                        TargX = x; TargZ = z;
                                                        return;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Mid-path, the new target only replaces QueuePos and the current path
                    // continues. Being paused or waiting for a blocked tile forces the full
                    // re-path below instead.
                    if (Moving && !WaitTillItClearsUp && !OurMain.PauseUnitBehavior) // We were already moving! Queue this up for later.
                    {
                        QueuePos.PosX = x;
                        QueuePos.PosZ = z;
                    }
                    if (!Moving || WaitTillItClearsUp || OurMain.PauseUnitBehavior) // Otherwise, let's find a path.
                    {
                        // The old path, rotation state and mining are reset before the search, so
                        // a failed search leaves the unit with no steps.
                        NextID = 0;
                        NextPos.Clear();
                        RotateDone = false;
                        Mining = false;
                        TargetPos.PosX = x;
                        TargetPos.PosZ = z;
                        TargX = x;
                        TargZ = z;
                        WaitTillItClearsUp = false;
                        NextPos = PathFinding.Pathfinding.FindPath(PathFinding.PathFindingMethod.A_Star_PathFinding, CurrentPos, TargetPos, Objects_Path, LevelSize);
                        // For the current player's units inside the camera bounds (X with an 8
                        // tile margin), the whole path is thrown away if any step leaves those
                        // bounds. By operator precedence the X checks apply only when BoundMinX is
                        // above 8, while the Z and grid-limit checks always apply. For example,
                        // with BoundMinZ at 20, a step at Z 20 clears the path and the unit does
                        // not move.
                        if (Player == OurMain.CurrentPlayer && PosX > OurMain.GameCam.BoundMinX + 8 && PosX < OurMain.GameCam.BoundMaxX - 8 && PosZ > OurMain.GameCam.BoundMinZ && PosZ < OurMain.GameCam.BoundMaxZ)
                        {
                            for (int i = 0; i < NextPos.Count; i++)
                            {
                                if ( OurMain.GameCam.BoundMinX > 8 && NextPos[i].PosX <= OurMain.GameCam.BoundMinX - 8 || OurMain.GameCam.BoundMinX > 8 && NextPos[i].PosX >= OurMain.GameCam.BoundMaxX + 8 || NextPos[i].PosZ <= OurMain.GameCam.BoundMinZ || NextPos[i].PosZ >= OurMain.GameCam.BoundMaxZ || NextPos[i].PosX < 0 || NextPos[i].PosZ < 0 || NextPos[i].PosX > 127 || NextPos[i].PosZ > 127)
                                {
                                    NextPos.Clear();
                                    break;
                                }                  
                            }
                        }
                        // SetUpMovement is called only for a non-empty path while behavior is not
                        // paused. While paused, the unit is marked Moving with the path left in
                        // NextPos.
                        if (NextPos.Count > 0 && !OurMain.PauseUnitBehavior)
                        {
                            SetUpMovement();
                        }
                        if (OurMain.PauseUnitBehavior)
                        {
                            Moving = true;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// This is what it sounds like. It gets the next movement.
        /// </summary>
        public Vector3 GetLinearMovement(Vector3 CurrP, Vector3 NextP, GameTime gameTime)
        {
            // Each axis moves 1.78 world units per 60th of a second toward NextP. Elapsed is
            // capped at 0.1 s, so one call moves at most 10.68 units per axis. The step is not
            // clamped to NextP, so a long frame can overshoot it.
            float MoveSpeed = 1.78f;
            float Elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (Elapsed > 0.1f) { Elapsed = 0.1f; } // Ensures that the Elapsed time is still great, even on a small hiccup.
            Vector3 TempPos = CurrP;
            // An axis moves only while both the world position and the tile position are short of
            // the next step. NextID must therefore be a valid index into NextPos. When both axes
            // move, diagonal speed is about 1.41 times straight speed.
            if (CurrP.X < NextP.X && CurrentPos.PosX < NextPos[NextID].PosX) { TempPos.X += MoveSpeed * Elapsed * 60f; }
            if (CurrP.Z < NextP.Z && CurrentPos.PosZ < NextPos[NextID].PosZ) { TempPos.Z += MoveSpeed * Elapsed * 60f; }
            if (CurrP.X > NextP.X && CurrentPos.PosX > NextPos[NextID].PosX) { TempPos.X -= MoveSpeed * Elapsed * 60f; }
            if (CurrP.Z > NextP.Z && CurrentPos.PosZ > NextPos[NextID].PosZ) { TempPos.Z -= MoveSpeed * Elapsed * 60f; }
            return TempPos;
        }
        /// <summary>
        /// This is the same as before. It gets the next movement.
        /// </summary>
        public Vector3 GetCurveMovement(GameTime gameTime)
        {
            // aTime adds up the milliseconds spent on the curve, with each frame capped at 100 ms,
            // and the curve is sampled at that total.
            float Elapsed = (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            if (Elapsed > 100) { Elapsed = 100; }
            aTime += Elapsed;
            return (Vector3)MovementCurve.GetPointOnCurve(aTime);
        }
        /// <summary>
        /// Strange bits of stuff, these are.
        /// </summary>
        public float GetRotation(Vector2 Pos, Vector2 TPos)
        {
            // Returns the angle in degrees, from -180 to 180, of Pos minus TPos, with X as the
            // first Atan2 argument. For example, Pos (0,0) and TPos (-1,0) give Atan2(1,0), which
            // is 90; Pos (0,0) and TPos (0,-1) give 0.
            return (float)(Math.Atan2((Pos.X - TPos.X), (Pos.Y - TPos.Y)) * 180.0 / Math.PI);
        }
        #endregion
    }
}
