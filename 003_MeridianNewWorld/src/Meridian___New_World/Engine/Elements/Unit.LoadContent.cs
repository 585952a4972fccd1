/*
 * Sets up one unit when XNA calls LoadContent, driven by the type record that
 * TypeCollections.SetDataFromUnitID returns for UnitID. It copies stats, names, weapon slots and
 * behaviour flags from that record, builds the World matrix from the grid position, and submits
 * one or more SceneObjects to OurMain.sceneInterface. It then takes the next value from the shared
 * OurMain.UnitCounter as ThisID and writes it into the shared WalkableTiles or FlyTiles grids,
 * marking the unit's footprint. AddThrusters registers engine trails for some airborne types, and
 * AddProductionItemToQueue appends unit or research orders to ProduceQueue.
 */
#region Using Statements

using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using SynapseGaming.LightingSystem.Rendering;

using SgMotion;
using SgMotion.Controllers;
using Engine;
using Engine.Audio;

#endregion

#region Namespace and Unit class
namespace Meridian___New_World.Engine.Elements
{
    public partial class Unit : DrawableGameComponent
    {
        #region LoadContent
        /// <summary>
        /// UnitData is fetched first because every later step reads it. Scene object names are
        /// built from OurMain.UnitCounter before this method increments it, so they carry the
        /// counter value from before this unit's ThisID is assigned.
        /// </summary>
        protected override void LoadContent()
        {
            UnitData = TypeCollections.SetDataFromUnitID(UnitID);
            ProduceTime = UnitData.ProductionTime;
            ViewRange = UnitData.ViewRange;
            IsInitialUnit = true;
            //load models and rallypoint
            RadianNinety = MathHelper.ToRadians(90);
            RadianTwoSeventy = MathHelper.ToRadians(270);
            // Only the X tilt comes straight from UnitData here; the Y angle is set further down,
            // after neutral units may have been given a random rotation.
            RadianRotationX = MathHelper.ToRadians(UnitData.RotationX);
            
            RallyPointTex = Game.Content.Load<Texture2D>("Textures\\GUI\\Rally");

            ShieldTex = Game.Content.Load<Texture2D>("Particles\\Shield\\Shield_Loop");
            AdvShieldTex = Game.Content.Load<Texture2D>("Particles\\Shield\\IonShieldLoop");

            HealingTex = Game.Content.Load<Texture2D>("Particles\\Healing\\Healing");

            //VANGUARD ANIMATION/////////////////////////////////
            if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Vanguard)
            {//Animated models
                // Only Vanguards get this second skinned model, a looping "charged" clip at normal
                // speed, submitted as its own scene object with a "VCharged" name suffix.
                VanguardCharged = Game.Content.Load<SkinnedModel>("Particles\\Vanguard_Charged\\Vanguard_ChargedAnim");

                VanguardAnimControl = new AnimationController(VanguardCharged.SkeletonBones);
                VanguardAnimControl.TranslationInterpolation = InterpolationMode.CatmullRom;
                VanguardAnimControl.OrientationInterpolation = InterpolationMode.Quaternion;
                VanguardAnimControl.ScaleInterpolation = InterpolationMode.CatmullRom;

                VanguardAnimControl.LoopEnabled = true;
                VanguardAnimControl.Speed = 1f;

                activeVanguardAnimationClip = "charged";
                VanguardAnimControl.StartClip(VanguardCharged.AnimationClips[activeVanguardAnimationClip]);

                VanguardChargedObj = new SceneObject(VanguardCharged.Model, OurMain.modelEffects.LEffects[168], UnitData.Unit_Name + Convert.ToString(OurMain.UnitCounter) + "VCharged");
                VanguardChargedObj.UpdateType = SynapseGaming.LightingSystem.Core.UpdateType.Automatic;
                VanguardChargedObj.Visibility = SynapseGaming.LightingSystem.Core.ObjectVisibility.RenderedAndCastShadows;
                OurMain.sceneInterface.ObjectManager.Submit(VanguardChargedObj);
            }
            ////////////////////////////

            //Stats
            HP_Max = UnitData.HP_Maximum;
            // Current and last HP both start at the maximum, so a new unit begins at full health
            // with no change pending.
            HP_Current = HP_Max;
            HP_Last = HP_Current;
            Rotation = UnitData.RotationY;
            Armor = UnitData.Armor;
            HP_Store = UnitData.HP_Maximum;
            SupplyShard = UnitData.SupplyShardium;
            SupplyPowa = UnitData.SupplyPower;
            SupplyFood = UnitData.SupplyFood;
            StorageAmount = UnitData.StorageAmount;
            // A new list is built so that adding or removing entries later leaves the array in
            // UnitData untouched; a null card in the type data leaves the list empty.
            CommandCard = new List<CommandCardElement>();
            if(UnitData.CommandCard != null)
                for (int i = 0; i < UnitData.CommandCard.Length; i++)
                    CommandCard.Add(UnitData.CommandCard[i]);
            IsInFog = true;
            // The checks run in order, so the three named characters end up with their own
            // localized name even though the first check already set a name for them; a Manticore
            // keeps its raw Unit_Name without a lookup.
            if (UnitData.Unit_Identifier != TypeCollections.Unit_ID.Manticore)
                UnitName = OurMain.Strings.GetString(UnitData.Unit_Name);
            if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Manticore)
                UnitName = UnitData.Unit_Name;
            if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Catherine_Morgan_Chimera)
                UnitName = OurMain.Strings.GetString("Catherine_Morgan");
            if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Jenny_Reed_Trooper)
                UnitName = OurMain.Strings.GetString("Jenny_Reed");
            if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Daniel_Hanson_Trooper)
                UnitName = OurMain.Strings.GetString("Daniel_Hanson");
            //Behaviors
            if (UnitData.Behavior != UnitBehavior.Static && UnitData.Behavior != UnitBehavior.Neutral)
                CanMove = true;
            // Only Static units get a production queue here, and only units that are neither
            // Static nor Neutral get CanMove and a movement curve.
            if (UnitData.Behavior == UnitBehavior.Static)
                ProduceQueue = new List<ProductionItem>();

            if (CanMove)
            {
                MovementCurve = new Curve3D();
                MovementCurve.InitCurves();
            }

            //Thrusters
            if (UnitData.Behavior == UnitBehavior.Airborne)
            {
                // Two slots are made for every airborne unit, but AddThrusters fills them only for
                // Fighter, Bomber and Heavy_Fighter; other airborne types keep zeros.
                Thrusters = new int[2];
                AddThrusters();
            }

            //Linked Turrets
            LinkedTurrets = new List<int>();

            // NextPos and LinkedTurrets start empty for every unit.
            NextPos = new List<PathFinding.Position>();

            //Weapons
            if (UnitData.WeaponSlots > 0)
            {
                // All four weapon arrays share the same length, one entry per slot; when
                // WeaponSlots is zero they are left as they were.
                Cooldown = new float[UnitData.WeaponSlots];
                Weapons = new Weapon[UnitData.WeaponSlots];
                WeaponIDs = new int[UnitData.WeaponSlots];
                WepObj = new SceneObject[UnitData.WeaponSlots];
            }

            //Ownership
            if (UnitData.Behavior != UnitBehavior.Neutral)
                ChangeOwnership(Player, true);
            
            //Getting neutral recource textures and stuff
            if (UnitData.Behavior == UnitBehavior.Neutral)
            {
                // Neutral units with the Shardium texture type switch to effect index 12, which
                // every later SceneObject of this unit uses; they also get the neutral selection
                // texture.
                if(UnitData.texType == TextureType.tt_Shardium)
                    CurrentEffect = 12;
                SelTex = Game.Content.Load<Texture2D>("Textures\\GUI\\Sel_N");
            }
            
            //Position
            Vector3 boundCenter = Vector3.Zero;
            // The grid position is scaled to world units, e.g. PosX 10 with a GridSpacing of 32
            // gives X 320, and the ground height is read from the height map at that tile.
            boundCenter.X = PosX * GridSpacing;
            boundCenter.Z = PosZ* GridSpacing;
            boundCenter.Y = OurMain.TerrainHnd.MapTerrain.TerrainHeightMap.HeightAtPixel(PosX, PosZ);
            RealPos = boundCenter;
            // Airborne units ignore the terrain height and sit at a fixed height of 2048 plus
            // OurMain.FlyHeight.
            if (UnitData.Behavior == UnitBehavior.Airborne)
                RealPos.Y = 2048 + OurMain.FlyHeight;
            

            //Additional steps
            if (UnitData.Behavior == UnitBehavior.Neutral)
                Rotation = Utility.RandomBetween(0, 360);
            // A positive RotateModifier is added to the facing before conversion, e.g. Rotation 90
            // with modifier 180 gives 270 degrees; zero or negative modifiers are ignored.
            RadianRotationY = MathHelper.ToRadians(Rotation);
            if (UnitData.RotateModifier > 0)
                RadianRotationY = MathHelper.ToRadians(Rotation + UnitData.RotateModifier);
            // With XNA's row vectors the factors apply left to right: scale by UnitSize times
            // ModelScale, tilt about X, turn about Y, move to RealPos, then shift by the per-type
            // Transform offset.
            World = Matrix.CreateScale(UnitData.UnitSize * UnitData.ModelScale)
                  * Matrix.CreateRotationX(RadianRotationX)
                  * Matrix.CreateRotationY(RadianRotationY)
                  * Matrix.CreateTranslation(RealPos)
                  * Matrix.CreateTranslation(UnitData.Transform); //Create the world
            // ApplySpecialConditions runs after World is built and before any model objects exist,
            // and only for units that can move.
            AI = new AIObject();
            IsInFog = true;
            if (UnitData.Behavior != UnitBehavior.Static && UnitData.Behavior != UnitBehavior.Neutral)
                ApplySpecialConditions(); // This is for more complicated super weapon mods.
            
            //Models
            if (!UnitData.Animated)
            {//Non Animated models
                // Non-animated units use the static model for their UnitID; neutral units get
                // UpdateType.None, while all others are updated automatically.
                obj = new SceneObject(OurMain.modelEffects.UnitModel[UnitID], OurMain.modelEffects.LEffects[CurrentEffect], UnitData.Unit_Name + Convert.ToString(OurMain.UnitCounter));
                obj.UpdateType = SynapseGaming.LightingSystem.Core.UpdateType.Automatic;
                if (UnitData.Behavior == UnitBehavior.Neutral)
                    obj.UpdateType = SynapseGaming.LightingSystem.Core.UpdateType.None;
                obj.Visibility = SynapseGaming.LightingSystem.Core.ObjectVisibility.RenderedAndCastShadows;
                obj.World = World;
                OurMain.sceneInterface.ObjectManager.Submit(obj);

                // Tank models add a head and a tire object placed at the same World, the head
                // loaded from UnitData.HeadModelName and the tire from TireModelName with the
                // shared static tire effect.
                if (UnitData.IsTankModel)//Load Tire and Head
                {
                    Model head = Game.Content.Load<Model>(UnitData.HeadModelName);
                    TankHead = new SceneObject(head, OurMain.modelEffects.LEffects[CurrentEffect], UnitData.Unit_Name + Convert.ToString(OurMain.UnitCounter) + "Head");
                    TankHead.UpdateType = SynapseGaming.LightingSystem.Core.UpdateType.Automatic;
                    TankHead.Visibility = SynapseGaming.LightingSystem.Core.ObjectVisibility.RenderedAndCastShadows;
                    TankHead.World = World;
                    OurMain.sceneInterface.ObjectManager.Submit(TankHead);

                    Model tire = Game.Content.Load<Model>(UnitData.TireModelName);
                    TankTire = new SceneObject(tire, OurMain.modelEffects.StaticTireEffect, UnitData.Unit_Name + Convert.ToString(OurMain.UnitCounter) + "Tire");
                    TankTire.UpdateType = SynapseGaming.LightingSystem.Core.UpdateType.Automatic;
                    TankTire.Visibility = SynapseGaming.LightingSystem.Core.ObjectVisibility.RenderedAndCastShadows;
                    TankTire.World = World;
                    OurMain.sceneInterface.ObjectManager.Submit(TankTire);
                }

                // For Static units the main body is pushed 100 units below World, Moved is set,
                // and three extra layer objects are added: the first at World, the other two at
                // the lowered World2.
                if (UnitData.Behavior == UnitBehavior.Static)
                {
                    Matrix World2 = World;
                    World2.Translation = new Vector3(World2.Translation.X, World2.Translation.Y - 100, World2.Translation.Z);
                    obj.World = World2;

                    Moved = true;
                    objl = new SceneObject[3];
                    for (int i = 0; i < 3; i++)
                    {
                        if (i == 0)
                            objl[i] = new SceneObject(OurMain.modelEffects.Ul_0[UnitID], OurMain.modelEffects.LEffects[CurrentEffect], UnitData.Unit_Name + "l0" + Convert.ToString(OurMain.UnitCounter));
                        if (i == 1)
                            objl[i] = new SceneObject(OurMain.modelEffects.Ul_1[UnitID], OurMain.modelEffects.LEffects[CurrentEffect], UnitData.Unit_Name + "l0" + Convert.ToString(OurMain.UnitCounter));
                        if (i == 2)
                            objl[i] = new SceneObject(OurMain.modelEffects.Ul_2[UnitID], OurMain.modelEffects.LEffects[CurrentEffect], UnitData.Unit_Name + "l0" + Convert.ToString(OurMain.UnitCounter));

                        objl[i].UpdateType = SynapseGaming.LightingSystem.Core.UpdateType.Automatic;
                        objl[i].Visibility = SynapseGaming.LightingSystem.Core.ObjectVisibility.RenderedAndCastShadows;
                        if (i > 0)
                            objl[i].World = World2;
                        if (i == 0)
                            objl[i].World = World;

                        OurMain.sceneInterface.ObjectManager.Submit(objl[i]);
                    }
                }
            }

            //Weapons
            int matcher = 8;
            // Each listed type calls SetDamageOnly with both arguments equal to 8 plus an offset,
            // e.g. A_Vehicle_Turret gets 9 and Vanguard gets 17; the two named troopers share 15.
            // Types not listed skip this call.
            if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.A_Vehicle_Turret)
                SetDamageOnly(matcher + 1, matcher + 1);
            if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.A_Infantry_Turret)
                SetDamageOnly(matcher + 2, matcher + 2);
            if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Trooper)
                SetDamageOnly(matcher + 3, matcher + 3);
            if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Bomber)
                SetDamageOnly(matcher + 4, matcher + 4);
            if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.A_Air_Turret)
                SetDamageOnly(matcher + 5, matcher + 5);
            if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Sentinel)
                SetDamageOnly(matcher + 6, matcher + 6);
            if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Daniel_Hanson_Trooper || UnitData.Unit_Identifier == TypeCollections.Unit_ID.Jenny_Reed_Trooper)
                SetDamageOnly(matcher + 7, matcher + 7);
            if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Heavy_Trooper)
                SetDamageOnly(matcher + 8, matcher + 8);
            if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Vanguard)
                SetDamageOnly(matcher + 9, matcher + 9);

            //Characters
            if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Catherine_Morgan_Chimera)
                Equip(5, 5);
            
            // FireDelay is set after the weapon calls above, straight from the type's ShotDelay.
            FireDelay = UnitData.ShotDelay;

            //Animated models
            if (UnitData.Animated)//Animated models
            {
                // Animated units build their controller from the shared skinned model for UnitID,
                // so bone data comes from OurMain.modelEffects rather than a per-unit load.
                AnimControl = new AnimationController(OurMain.modelEffects.AnimUnitModel[UnitID].SkeletonBones);
                AnimControl.TranslationInterpolation = InterpolationMode.CatmullRom;
                AnimControl.OrientationInterpolation = InterpolationMode.Quaternion;
                AnimControl.ScaleInterpolation = InterpolationMode.CatmullRom;

                AnimControl.LoopEnabled = true;
                // RandomAnimSpeedModif is added to the base 0.4 speed so units of the same type do
                // not animate in lockstep.
                AnimControl.Speed = 0.4f + RandomAnimSpeedModif;

                // The random value is truncated to an int and appended to "idle", e.g. 2 selects
                // "idle2"; special characters always play "idle1".
                int animType = (int)Utility.RandomBetween(1, 2.4f);
                if (UnitData.IsSpecialCharacter)
                    animType = 1;

                activeAnimationClip = "idle" + animType.ToString();
                AnimControl.StartClip(OurMain.modelEffects.AnimUnitModel[UnitID].AnimationClips[activeAnimationClip]);

                obj = new SceneObject(OurMain.modelEffects.AnimUnitModel[UnitID].Model, OurMain.modelEffects.LEffects[CurrentEffect], UnitData.Unit_Name + Convert.ToString(OurMain.UnitCounter));
                obj.UpdateType = SynapseGaming.LightingSystem.Core.UpdateType.Automatic;
                obj.Visibility = SynapseGaming.LightingSystem.Core.ObjectVisibility.RenderedAndCastShadows;
                obj.World = World;
                OurMain.sceneInterface.ObjectManager.Submit(obj);
            }

            // Shardium_Mine, Light_Factory and Turret_Center add separately animated parts at
            // World. The absolute bone transforms of those parts are copied once here into
            // transforms and transforms2; the Light_Factory uses only the first.
            if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Shardium_Mine)
            {

                //Animated Sections
                objAnim1 = new SceneObject(OurMain.modelEffects.UnitAnim1[UnitID], OurMain.modelEffects.LEffects[CurrentEffect], UnitData.Unit_Name + "a1" + Convert.ToString(OurMain.UnitCounter));
                objAnim1.UpdateType = SynapseGaming.LightingSystem.Core.UpdateType.Automatic;
                objAnim1.Visibility = SynapseGaming.LightingSystem.Core.ObjectVisibility.RenderedAndCastShadows;
                objAnim1.World = World;
                OurMain.sceneInterface.ObjectManager.Submit(objAnim1);

                objAnim2 = new SceneObject(OurMain.modelEffects.UnitAnim2[UnitID], OurMain.modelEffects.LEffects[CurrentEffect], UnitData.Unit_Name + "a2" + Convert.ToString(OurMain.UnitCounter));
                objAnim2.UpdateType = SynapseGaming.LightingSystem.Core.UpdateType.Automatic;
                objAnim2.Visibility = SynapseGaming.LightingSystem.Core.ObjectVisibility.RenderedAndCastShadows;
                objAnim2.World = World;
                OurMain.sceneInterface.ObjectManager.Submit(objAnim2);

                transforms = new Matrix[OurMain.modelEffects.UnitAnim1[UnitID].Bones.Count];
                transforms2 = new Matrix[OurMain.modelEffects.UnitAnim2[UnitID].Bones.Count];
                OurMain.modelEffects.UnitAnim1[UnitID].CopyAbsoluteBoneTransformsTo(transforms);
                OurMain.modelEffects.UnitAnim2[UnitID].CopyAbsoluteBoneTransformsTo(transforms2);
            }
            if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Light_Factory)
            {
                objAnim1 = new SceneObject(OurMain.modelEffects.UnitAnim1[UnitID], OurMain.modelEffects.LEffects[CurrentEffect], UnitData.Unit_Name + "a1" + Convert.ToString(OurMain.UnitCounter));
                objAnim1.UpdateType = SynapseGaming.LightingSystem.Core.UpdateType.Automatic;
                objAnim1.Visibility = SynapseGaming.LightingSystem.Core.ObjectVisibility.RenderedAndCastShadows;
                objAnim1.World = World;
                OurMain.sceneInterface.ObjectManager.Submit(objAnim1);

                transforms = new Matrix[OurMain.modelEffects.UnitAnim1[UnitID].Bones.Count];
                OurMain.modelEffects.UnitAnim1[UnitID].CopyAbsoluteBoneTransformsTo(transforms);
            }
            if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Turret_Center)
            {
                objAnim1 = new SceneObject(OurMain.modelEffects.UnitAnim1[UnitID], OurMain.modelEffects.LEffects[CurrentEffect], UnitData.Unit_Name + "a1" + Convert.ToString(OurMain.UnitCounter));
                objAnim1.UpdateType = SynapseGaming.LightingSystem.Core.UpdateType.Automatic;
                objAnim1.Visibility = SynapseGaming.LightingSystem.Core.ObjectVisibility.RenderedAndCastShadows;
                objAnim1.World = World;
                OurMain.sceneInterface.ObjectManager.Submit(objAnim1);

                objAnim2 = new SceneObject(OurMain.modelEffects.UnitAnim2[UnitID], OurMain.modelEffects.LEffects[CurrentEffect], UnitData.Unit_Name + "a2" + Convert.ToString(OurMain.UnitCounter));
                objAnim2.UpdateType = SynapseGaming.LightingSystem.Core.UpdateType.Automatic;
                objAnim2.Visibility = SynapseGaming.LightingSystem.Core.ObjectVisibility.RenderedAndCastShadows;
                objAnim2.World = World;
                OurMain.sceneInterface.ObjectManager.Submit(objAnim2);

                // Turret_Center starts its first animated part at a rotation of 195.
                AnimRotation1 = 195;

                transforms = new Matrix[OurMain.modelEffects.UnitAnim1[UnitID].Bones.Count];
                transforms2 = new Matrix[OurMain.modelEffects.UnitAnim2[UnitID].Bones.Count];
                OurMain.modelEffects.UnitAnim1[UnitID].CopyAbsoluteBoneTransformsTo(transforms);
                OurMain.modelEffects.UnitAnim2[UnitID].CopyAbsoluteBoneTransformsTo(transforms2);
            }

            // The counter is raised to at least 5 before incrementing, so the first unit gets
            // ThisID 6 and every later unit gets the next value.
            if (OurMain.UnitCounter < 5)
                OurMain.UnitCounter = 5;
            OurMain.UnitCounter++;
            ThisID = OurMain.UnitCounter;

            // Skipping 988 moves the counter one step further, so the shared counter never hands
            // this value to a normal unit.
            if (ThisID == 988) //Don't put Units on a frequency occupied by a bullet
            {
                OurMain.UnitCounter++;
                ThisID = OurMain.UnitCounter;
            }
            // Invisible_Unit is forced to 988 after the counter has already advanced, so it still
            // uses up one counter value.
            if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Invisible_Unit)//Don't put Units on a frequency occupied by the nothing source
            {
                ThisID = 988;
            }
            
            // Only the unit's centre tile is marked here, in FlyTiles for airborne units and
            // WalkableTiles for all others; the footprint fill below always writes WalkableTiles.
            if (UnitData.Behavior != UnitBehavior.Airborne)
                OurMain.WalkableTiles[PosX, PosZ] = ThisID;
            if (UnitData.Behavior == UnitBehavior.Airborne)
                OurMain.FlyTiles[PosX, PosZ] = ThisID;

            if (UnitData.UnitSize > 1)
            {
                Rectangle RectOfTiles = new Rectangle();
                // Integer division places the footprint around the centre tile: size 5 at PosX 10
                // gives X 8 and covers columns 8 to 12, while size 4 gives X 9 and covers 9 to 12,
                // one column more past the centre than before it.
                RectOfTiles.X = (PosX - ((UnitData.UnitSize - 1) / 2));
                RectOfTiles.Y = (PosZ - ((UnitData.UnitSize - 1) / 2));
                RectOfTiles.Width = UnitData.UnitSize;
                RectOfTiles.Height = UnitData.UnitSize;

                // The four corner values are read before the fill so a size 5 footprint can hand
                // its corners back afterwards. These reads use the same range as the fill loop
                // below.
                int topLeft = IsFillTile(RectOfTiles.X, RectOfTiles.Y) ? OurMain.WalkableTiles[RectOfTiles.X, RectOfTiles.Y] : 0;
                int topRight = IsFillTile(RectOfTiles.X + RectOfTiles.Width - 1, RectOfTiles.Y) ? OurMain.WalkableTiles[RectOfTiles.X + RectOfTiles.Width - 1, RectOfTiles.Y] : 0;
                int bottomLeft = IsFillTile(RectOfTiles.X, RectOfTiles.Y + RectOfTiles.Height - 1) ? OurMain.WalkableTiles[RectOfTiles.X, RectOfTiles.Y + RectOfTiles.Height - 1] : 0;
                int bottomRight = IsFillTile(RectOfTiles.X + RectOfTiles.Width - 1, RectOfTiles.Y + RectOfTiles.Height - 1) ? OurMain.WalkableTiles[RectOfTiles.X + RectOfTiles.Width - 1, RectOfTiles.Y + RectOfTiles.Height - 1] : 0;
                // Tiles in row or column 0 or at 128 and above are skipped, so a footprint near
                // the map edge is marked only where it falls inside that range.
                for (int x = RectOfTiles.X; x < RectOfTiles.X + RectOfTiles.Width; x++)
                {
                    for (int y = RectOfTiles.Y; y < RectOfTiles.Y + RectOfTiles.Height; y++)
                    {
                        if (x > 0 && x < 128 && y > 0 && y < 128)
                            OurMain.WalkableTiles[x, y] = ThisID;
                    }
                }
                // Size 5 footprints give the four corner tiles back their earlier values, leaving
                // a 5 by 5 square with its corners cut.
                if (UnitData.UnitSize == 5)
                {
                    if (IsFillTile(RectOfTiles.X, RectOfTiles.Y))
                        OurMain.WalkableTiles[RectOfTiles.X, RectOfTiles.Y] = topLeft;
                    if (IsFillTile(RectOfTiles.X + RectOfTiles.Width - 1, RectOfTiles.Y))
                        OurMain.WalkableTiles[RectOfTiles.X + RectOfTiles.Width - 1, RectOfTiles.Y] = topRight;
                    if (IsFillTile(RectOfTiles.X, RectOfTiles.Y + RectOfTiles.Height - 1))
                        OurMain.WalkableTiles[RectOfTiles.X, RectOfTiles.Y + RectOfTiles.Height - 1] = bottomLeft;
                    if (IsFillTile(RectOfTiles.X + RectOfTiles.Width - 1, RectOfTiles.Y + RectOfTiles.Height - 1))
                        OurMain.WalkableTiles[RectOfTiles.X + RectOfTiles.Width - 1, RectOfTiles.Y + RectOfTiles.Height - 1] = bottomRight;
                }

                // Landing pads also claim the two fly tiles just below the centre on Z, at PosX
                // and at PosX minus one.
                if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Landing_Pad)
                {
                    OurMain.FlyTiles[PosX, PosZ - 1] = ThisID; 
                    OurMain.FlyTiles[PosX - 1, PosZ - 1] = ThisID;
                }
            }
            
            CurrentPos.PosX = PosX;
            CurrentPos.PosZ = PosZ;
            // QueuePos starts at (-1, -1), outside the grid index range, while CurrentPos holds
            // the spawn tile.
            QueuePos.PosX = -1;
            QueuePos.PosZ = -1;

            // Special characters get a second ChangeOwnership call for the same player, this time
            // with false, after all tiles and IDs are set.
            if (UnitData.IsSpecialCharacter)
                ChangeOwnership(Player, false);

            // The override runs after all values from UnitData are assigned, so anything it sets
            // is not replaced later in this method; base.LoadContent follows last.
            OurMain.Override.ApplyOverride(UnitData.Unit_Name, this);

            base.LoadContent();
        }

        // Same tile range as the footprint fill loop.
        private static bool IsFillTile(int x, int y)
        {
            // Accepts 1 to 127 on both axes, matching the fill loop test, so the corner reads and
            // writes stay on tiles the fill itself may touch.
            return x > 0 && x < 128 && y > 0 && y < 128;
        }
        #endregion
        #region Thrusters
        //Add thrusters
        public void AddThrusters()
        {
            // The null check lets this be called on units whose Thrusters array was never created.
            if (Thrusters != null)
            {
                // Each supported type registers two thrusters of the same kind index (0, 1 or 2),
                // the first with false and the second with true, storing the handles the handler
                // returns.
                if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Fighter)
                {
                    Thrusters[0] = OurMain.ThrusterHandler.AddNewThruster(0, false);
                    Thrusters[1] = OurMain.ThrusterHandler.AddNewThruster(0, true);
                }
                if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Bomber)
                {
                    Thrusters[0] = OurMain.ThrusterHandler.AddNewThruster(1, false);
                    Thrusters[1] = OurMain.ThrusterHandler.AddNewThruster(1, true);
                }
                if (UnitData.Unit_Identifier == TypeCollections.Unit_ID.Heavy_Fighter)
                {
                    Thrusters[0] = OurMain.ThrusterHandler.AddNewThruster(2, false);
                    Thrusters[1] = OurMain.ThrusterHandler.AddNewThruster(2, true);
                }
            }
        }
        #endregion

        #region Production Queue

        /// <summary>
        /// IDs below 100 are unit orders and 100 or more are research, e.g. 103 reads
        /// ResearchTypes[3]. Weapons are kept only for unit orders. The item is appended to
        /// ProduceQueue, which LoadContent creates only for Static units.
        /// </summary>
        public void AddProductionItemToQueue(int ProduceID, int[] Weapons)
        {
            ProductionItem i = new ProductionItem();

            if (ProduceID < 100)
            {
                i.ProducingID = ProduceID;
                i.ProducingWeapons = Weapons;
                i.ProduceTime = TypeCollections.UnitTypes[ProduceID].ProductionTime;
                string unitname = TypeCollections.UnitTypes[ProduceID].Unit_Name;
                // A unit order's production time is replaced by the override value when its type
                // name is overridden; research times are never overridden here.
                if (OurMain.Override.IsOverriding(unitname))
                    i.ProduceTime = OurMain.Override.GetOverrideProperty(unitname, Meridian___New_World.Engine.Map.OverrideProp.ProduceTime);
                
                // Only the local player's orders get the 2x animation scale and the add sound, so
                // other players' queues change without feedback.
                if (this.Player == OurMain.CurrentPlayer)
                {
                    i.AnimScale = 2f;
                    OurMain.Audio.PlaySound(SoundEffectName.AddProduction, 0f);
                }
            }
            if (ProduceID >= 100)
            {
                i.ProducingID = ProduceID;
                i.ProducingWeapons = null;
                i.ProduceTime = TypeCollections.ResearchTypes[ProduceID - 100].ResearchTime;
                if (this.Player == OurMain.CurrentPlayer)
                {
                    i.AnimScale = 2f;
                    OurMain.Audio.PlaySound(SoundEffectName.AddProduction, 0f);
                }
            }
            ProduceQueue.Add(i);
        }
        #endregion
    }
#endregion
}
