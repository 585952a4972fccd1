/*
 * Holds the game's fixed data tables as static arrays built by object initializers: research
 * options, weapons, unit types, the six ability hotkeys and button textures, and the builder's
 * command card, plus small lookup helpers. The tables are linked by position rather than by keys:
 * a Unit_ID value is the index of its UnitTypes entry, a Research_ID value minus 100 is the index
 * of its ResearchTypes entry, and an Ability_ID value indexes AbilityHotkeys and AbilityTextures.
 * Command cards are arrays of CommandCardElement whose ElementType says which of these id spaces
 * its ElementIndex belongs to, and the Equals helpers test one element against one id. Reordering
 * an array or an enum without doing the same to its partner breaks every one of these lookups.
 */
#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Meridian___New_World.Engine.Particles;
using Engine.Audio;
#endregion

namespace Meridian___New_World.Engine.Elements
{
#pragma warning disable 0162

    /// <summary>
    /// Provides static read-only data about units and research options, and methods to retrieve the data.
    /// </summary>
    public static class TypeCollections
    {
        #region ENUMS
        /// <summary>
        /// Members take implicit values from 0 upward in declaration order, and each value is the
        /// index of the matching entry in UnitTypes, which has the same 46 entries in the same
        /// order; SetDataFromUnitID and GetBehavior rely on this directly. A new unit therefore has
        /// to be added both here and at the same position in UnitTypes. Adding it at the end is
        /// simplest, because inserting in the middle shifts every later value. Command cards store
        /// these values, cast to int, in ElementIndex with ElementType Unit.
        /// </summary>
        public enum Unit_ID
        {
            /// <summary>
            /// Value 0, the first UnitTypes entry: a Building costing 850 with PowerReq 5, 1350 HP,
            /// Armor 2 and ProductionTime 75. It is the only entry that sets SupplyShardium (1) and
            /// SupplyFood (15), and it also sets StorageAmount 500, the same as Storage. Its
            /// command card holds only Self_Destruct. In MinerCommandCard it is the first slot and
            /// carries no Requires flag. Its experience rewards of 8, 10 and 14 in Easy_XP,
            /// Normal_XP and Hard_XP are the highest of any Building entry.
            /// </summary>
            Shardium_Mine,
            /// <summary>
            /// Value 1: a Building with PowerReq 0 and the only entry that sets SupplyPower, at 10.
            /// It has Cost 250, 450 HP, Armor 0 and ProductionTime 20, hotkey W. For scale, one
            /// plant's 10 equals the PowerReq of a Shardium_Mine plus a Light_Factory (5 + 5),
            /// while a Landing_Pad or Heavy_Factory asks for 8 on its own. Its explosion uses
            /// p_mPowerPlantExplosion. Its staged models Compl_0 to Compl_2 are also reused by the
            /// Jamming_Node and Invisible_Unit entries.
            /// </summary>
            Power_Plant,
            /// <summary>
            /// Value 2: a Building whose only economic field is StorageAmount 500; it sets no
            /// Supply field. Its Cost of 150 is the lowest of all the entries in MinerCommandCard,
            /// where it takes the third slot with no Requires flag. It has PowerReq 3, 550 HP,
            /// Armor 1, ProductionTime 30 and hotkey S. It is the only entry using the
            /// p_mStorageExplosion effect.
            /// </summary>
            Storage,
            /// <summary>
            /// Value 3: a Building with CanProduce set. Its card is Self_Destruct, an Empty
            /// element, Rally_Point, Trooper and Heavy_Trooper, and only the last of these is
            /// flagged RequiresLab. The Empty element takes up a slot, so the elements after it sit
            /// one position further along. In MinerCommandCard it has no Requires flag, and the
            /// Light_Factory slot that follows it carries RequiresBarracks. Its stats are Cost 250,
            /// PowerReq 3, 575 HP, Armor 1 and ProductionTime 25, with hotkey C.
            /// </summary>
            Infantry_Barracks,
            /// <summary>
            /// Value 4: a Building with CanProduce set. Its card starts with the same
            /// Self_Destruct, Empty, Rally_Point lead as the other producing buildings and then
            /// lists Scout, Chimera, Light_Tank and Manticore, with only Manticore flagged
            /// RequiresLab. In MinerCommandCard its slot carries RequiresBarracks, and the
            /// Turret_Center and Lab slots there carry RequiresLFactory. Its stats are Cost 350,
            /// PowerReq 5, 575 HP, Armor 1 and ProductionTime 35, with hotkey D.
            /// </summary>
            Light_Factory,
            /// <summary>
            /// Value 5: a Building without CanProduce whose card is the longest in the table at 17
            /// elements: Self_Destruct, Empty, seven Research elements, another Empty, then seven
            /// more. Those Research elements store Research_ID values from 100 to 113 in
            /// ElementIndex, not ResearchTypes positions, so EqualsResearch matches them directly.
            /// Its ViewRange of 15 is the lowest of any Building entry, and it sets a Transform of
            /// (-20, 0, -20). In MinerCommandCard it carries RequiresLFactory, and the
            /// Heavy_Factory and Landing_Pad slots there carry RequiresLab.
            /// </summary>
            Lab,
            /// <summary>
            /// Value 6, yet it is the last slot of MinerCommandCard, after Heavy_Factory (value 7).
            /// Card order is set by the array literal, not by Unit_ID order. It is a producing
            /// Building whose card offers Fighter, Heavy_Fighter and Bomber after the
            /// Self_Destruct, Empty, Rally_Point lead, and none of these is flagged. Its stats are
            /// Cost 650, PowerReq 8, 900 HP, Armor 1 and ProductionTime 55, with hotkey Y, and its
            /// builder slot carries RequiresLab.
            /// </summary>
            Landing_Pad,
            /// <summary>
            /// Value 7: a producing Building whose card offers Heavy_Chimera and Vanguard after the
            /// usual Self_Destruct, Empty, Rally_Point lead. Its Cost of 650 and PowerReq of 8
            /// match Landing_Pad. Its 1300 HP and Armor 2 come close to Shardium_Mine's 1350 and 2.
            /// It sets a Transform of (0, 0, 20), and its ModelScale of 2.9 is the smallest
            /// non-zero scale among the Building entries. Its builder slot carries RequiresLab.
            /// </summary>
            Heavy_Factory,
            /// <summary>
            /// Value 8: a Building whose card lists three Unit elements after Self_Destruct and
            /// Empty: A_Infantry_Turret, A_Vehicle_Turret and A_Air_Turret, in that order (values
            /// 14, 13, 22). It leaves CanProduce unset, unlike the barracks and the three
            /// factories. Its stats are Cost 350, PowerReq 2, 550 HP, Armor 0 and ProductionTime
            /// 30, with hotkey T. Its MinerCommandCard slot carries RequiresLFactory. The
            /// Jamming_Node and Invisible_Unit entries reuse its ShadowName.
            /// </summary>
            Turret_Center,
            /// <summary>
            /// Value 9, the first mobile entry: a Vehicle with Cost 125, 90 HP, Armor 1,
            /// ProductionTime 25, MovementSpeed 500 and FoodReq 1. It has two WeaponSlots and
            /// leaves NoEquip unset, with EquipScale 260, and it uses the same animated mech model
            /// for ModelName and EquipModelName. Its card is the Stop, Hold_Position, Attack trio
            /// that the combat units share, and Light_Factory offers it. The entry at value 43
            /// copies most of these fields.
            /// </summary>
            Chimera,
            /// <summary>
            /// Value 10, a heavier form of the value-9 layout: Cost 265, PowerReq 2, 150 HP, Armor
            /// 2, ProductionTime 45, FoodReq 2, ModelScale 290 and WalkAnimSpeed 2.55. Apart from
            /// this entry and value 11, every mobile entry sets PowerReq 0. It adds a WepTransform
            /// of (0, 0, 0.5) and keeps two WeaponSlots with NoEquip unset. Heavy_Factory offers
            /// it. The Heavy_Chimera_AA research, which requires LTank_Shield, carries its name.
            /// </summary>
            Heavy_Chimera,
            /// <summary>
            /// Value 11: a Vehicle with the highest Cost of any mobile entry (600), the highest
            /// FoodReq (5) and the highest MovementSpeed (600), along with 350 HP and PowerReq 5.
            /// It declares two WeaponSlots but also sets NoEquip. It leaves Animated and
            /// SoundAmount unset and points ModelName and EquipModelName at the Mech_HeavyChimera
            /// path outside the Animated folder. It borrows Chimera's button texture.
            /// </summary>
            Liberator,
            /// <summary>
            /// Value 12, the only entry with Behavior Neutral. It has 2000 HP and zero for Cost,
            /// PowerReq, Armor, ProductionTime, ViewRange and FoodReq. It sets no CommandCard,
            /// Hotkey, experience values, description or explosion effect, only its decor model
            /// paths and texture type. GetBehavior(12) returns Neutral, which sets it apart from
            /// the Building, Vehicle, Infantry and Airborne entries.
            /// </summary>
            Shardium,
            /// <summary>
            /// Value 13, one of three IsTurret entries. All three are Buildings with Cost 300,
            /// PowerReq 1, 260 HP, Armor 1, ProductionTime 20, one WeaponSlot, RotateSpeed 3.25,
            /// RotateModifier 180 and a card holding only Self_Destruct. This one uses ModelScale
            /// 35, hotkey W and its own texture type, and it is the second element on the
            /// Turret_Center card. Unlike the other Building entries, the turrets carry a
            /// WeaponSlot and rotation values.
            /// </summary>
            A_Vehicle_Turret,
            /// <summary>
            /// Value 14: the same turret stats as value 13, but with ModelScale 50, hotkey F and
            /// its own texture type. It is the first element on the Turret_Center card. Its
            /// experience rewards of 1, 2 and 4 are shared by all three turrets.
            /// </summary>
            A_Infantry_Turret,
            /// <summary>
            /// Value 15, the basic Infantry entry: Cost 65, 68 HP, Armor 0, ProductionTime 15,
            /// MovementSpeed 400, FoodReq 1, and one WeaponSlot with NoEquip set. It uses
            /// ModelScale 1100, RotateSpeed 7.25, RotateModifier 180, IdleToResetTo 1,
            /// AnimatedDeath and the p_mBlood effect. The barracks offers it with no Requires flag.
            /// The entries at values 38 and 44 reuse its model with their own texture types and
            /// somewhat different stats.
            /// </summary>
            Trooper,
            /// <summary>
            /// Value 16: a Vehicle built from three models (body, tire and head) with IsTankModel
            /// set, TankHeadRotSpeed 3.25 and FixedTurretY 15. Its EquipModelName points to a
            /// separate Scout_Equip model, with EquipScale 2 and NoEquip unset. Its ViewRange of 55
            /// is the largest in the table, and it is cheap at Cost 70, 90 HP and ProductionTime
            /// 18. Light_Factory offers it, and the Scout_Sight and Scout_Heal research entries
            /// carry its name.
            /// </summary>
            Scout,
            /// <summary>
            /// Value 17. Its Unit_Name is "LTank" rather than the enum member's name, so
            /// GetUnitIDFromName("LTank") returns 17 and GetUnitIDFromName("Light_Tank") returns
            /// -1. It follows the three-model tank layout of value 16 with FixedTurretY 23,
            /// EquipScale 1.5 and a WepTransform of (0, 6, -12). Its Armor of 3 is the highest of
            /// any entry apart from Invisible_Unit. Its other stats are Cost 125, 100 HP and
            /// ProductionTime 25.
            /// </summary>
            Light_Tank,
            /// <summary>
            /// Value 18: an Airborne entry with two WeaponSlots whose mount points WepTransform and
            /// WepTransform2 mirror each other on X (100 and -100, both at -48, 60). It is the only
            /// entry with ThrusterPos, two points mirrored at X = -44 and 44. Its stats are Cost
            /// 125, 110 HP, Armor 0, MovementSpeed 320, FoodReq 2 and ModelScale 0.2. Landing_Pad
            /// offers it, and its explosion effect p_mAirStartExplo is the one the Rocket_Launcher
            /// and AA_Rocket weapons use as TargetParticleEffect.
            /// </summary>
            Fighter,
            /// <summary>
            /// Value 19: an Airborne entry with Cost 195, 175 HP, Armor 1, ProductionTime 40 and
            /// MovementSpeed 420. It has one WeaponSlot with NoEquip set, yet it keeps the same two
            /// mirrored mount points as value 18, and it has no ThrusterPos. Landing_Pad lists it
            /// last, after Heavy_Fighter, even though its value is one lower.
            /// </summary>
            Bomber,
            /// <summary>
            /// Value 20: an Airborne entry with Cost 200, 130 HP, Armor 1, ProductionTime 25,
            /// MovementSpeed 320 and ModelScale 0.18. Like value 18 it has two WeaponSlots, NoEquip
            /// unset and mirrored mount points, but it has no ThrusterPos. The Heavy_Fighter_Armor
            /// research, which requires LTank_Shield, carries its name.
            /// </summary>
            Heavy_Fighter,
            /// <summary>
            /// Value 21: a three-model tank Vehicle (IsTankModel) with NoEquip set, Cost 375, 175
            /// HP, Armor 2, ViewRange 30 and a WepTransform of (0, 10, 0). It is the only entry
            /// that sets ShotDelay (55), and the only combat unit whose card holds just Stop,
            /// without Hold_Position or Attack. It leaves WalkAnimSpeed unset and uses its body
            /// model as EquipModelName. Heavy_Factory offers it, and the VanguardGun weapon, with
            /// WDamage 250, carries its name.
            /// </summary>
            Vanguard,
            /// <summary>
            /// Value 22, the third turret. It has the shared turret stats described at value 13,
            /// with ModelScale 35, hotkey A and its own texture type. It is the last element on the
            /// Turret_Center card. The three turret values (13, 14, 22) are not contiguous, so code
            /// cannot treat turrets as one range of Unit_ID.
            /// </summary>
            A_Air_Turret,
            /// <summary>
            /// Value 23, the first of the special-character Infantry entries: IsSpecialCharacter
            /// set, Cost 300, 275 HP and the Crew_Girl_No_Gun model. Its ModelScale is non-uniform
            /// (1800, 1300, 1300). It is shifted by a Transform of (0, -30, 0) and sets
            /// RotateModifier 0, SoundAmount 6 and IdleToResetTo 1. It has the Stop, Hold_Position,
            /// Attack card with hotkey J. The entries at values 28 and 39 reuse this layout.
            /// </summary>
            Jenny_Reed,
            /// <summary>
            /// Value 24, the template for the Crew_Man_No_Gun entries: Infantry, Cost 300, 275 HP,
            /// MovementSpeed 550, ModelScale (0.025, 0.022, 0.022), RotationY 225, SoundAmount 0,
            /// IdleToResetTo 2, NoEquip and IsSpecialCharacter. It sets no CommandCard, so unlike
            /// the Trooper it gets no Stop or Attack buttons from this table. Its hotkey is D.
            /// Several later entries copy it with small changes.
            /// </summary>
            Daniel_Hanson,
            /// <summary>
            /// Value 25: identical to value 24 except for its texture type and the absence of a
            /// Hotkey. It even shares value 24's description key.
            /// </summary>
            Crew_0,
            /// <summary>
            /// Value 26: the value-24 layout turned to RotationY 90 and drawn with the
            /// Crew_Man_Sitting model, with its own texture type and no Hotkey. The entries at
            /// values 27, 32, 35 and 40 share its texture type.
            /// </summary>
            Crew_1,
            /// <summary>
            /// Value 27: the value-24 layout with RotationY 90, the standing No_Gun model, hotkey J
            /// and the same texture type as value 26. Of the entries from value 23 to 35, it is the
            /// only one that does not set IdleToResetTo, so that field keeps UnitType's default.
            /// </summary>
            Crew_2,
            /// <summary>
            /// Value 28: a copy of the value-23 layout, with the Crew_Girl_No_Gun model,
            /// non-uniform scale and a (0, -30, 0) Transform. It has no CommandCard or Hotkey and
            /// uses its own texture type.
            /// </summary>
            Crew_3,
            /// <summary>
            /// Value 29: the value-24 layout turned to RotationY 180, with the ModelScale X
            /// component narrowed to 0.024, hotkey O and its own texture type.
            /// </summary>
            Jeffrey_Donovan,
            /// <summary>
            /// Value 30: the value-24 layout with RotationY 90, a ModelScale X of 0.023 and no
            /// Hotkey. It uses the texture type it shares with value 33.
            /// </summary>
            Crew_4,
            /// <summary>
            /// Value 31: the value-24 layout with RotationY 180 and hotkey O, but with only 50 HP
            /// instead of 275, the same low figure as value 39.
            /// </summary>
            Cole_Madsen,
            /// <summary>
            /// Value 32, the first of five entries using the Crew_Man_Chair model with ModelScale
            /// (0.023, 0.020, 0.020), RotationY 90, hotkey O and no CommandCard. This one is offset
            /// by a Transform of (55, 0, 0) and uses value 26's texture type. The other four chair
            /// entries sit at values 33, 34, 35 and 40, and they differ mainly in Transform and
            /// texture type.
            /// </summary>
            Sitting_Guy,
            /// <summary>
            /// Value 33: the chair layout of value 32 with the same (55, 0, 0) Transform but with
            /// the texture type it shares with value 30, so the two chair entries at this offset
            /// differ only in texture.
            /// </summary>
            Sitting_Guy_2,
            /// <summary>
            /// Value 34: the chair layout moved further along X, with Transform (95, 0, 0) and the
            /// texture type it shares with value 25.
            /// </summary>
            Sitting_Guy_3,
            /// <summary>
            /// Value 35: the chair layout with Transform (66, 0, -2) and value 26's texture type.
            /// It is the first chair entry with a non-zero Z component.
            /// </summary>
            Sitting_Guy_4,
            /// <summary>
            /// Value 36: a Building with PowerReq 0, Cost 250, 450 HP, Armor 1, ProductionTime 20
            /// and a card holding only Self_Destruct. Its staged construction models Compl_0 to
            /// Compl_2 point at the Power_Plant paths, while its finished ModelName is its own, and
            /// its ShadowName is the one Turret_Center uses. The entry at value 41 reuses its
            /// button texture, description key and model paths. Its hotkey is J.
            /// </summary>
            Jamming_Node,
            /// <summary>
            /// Value 37: an Infantry entry with IsSpecialCharacter set, Cost 275, 125 HP, Armor 1,
            /// ModelScale 15, SoundAmount 4, NoEquip and the standard three-button card. Its
            /// experience rewards of 4, 8 and 12 tie with value 11 as the highest among mobile
            /// entries. Its explosion uses p_mSentinelExplosion, the same effect the SentinelGun
            /// weapon uses as its TargetParticleEffect.
            /// </summary>
            Sentinel,
            /// <summary>
            /// Value 38: the Trooper model and card with its own texture type and a face image path
            /// for the button. It is tougher than value 15: 100 HP and Armor 1 instead of 68 and 0,
            /// ModelScale 1150 instead of 1100, and experience 2, 4 and 6 instead of 1, 2 and 3.
            /// Its Cost of 65 and ProductionTime of 15 are unchanged.
            /// </summary>
            Daniel_Hanson_Trooper,
            /// <summary>
            /// Value 39: the value-23 layout (Crew_Girl_No_Gun, non-uniform scale, Transform (0,
            /// -30, 0), hotkey J, standard three-button card) with only 50 HP and its own texture
            /// type. It also reuses value 23's description key.
            /// </summary>
            Catherine_Morgan,
            /// <summary>
            /// Value 40: the chair layout of value 32 with Transform (60, 0, -14), the largest Z
            /// offset of the chair entries, and value 26's texture type. It sits after value 39
            /// rather than beside the other chair entries, so the chair entries are not contiguous
            /// in Unit_ID.
            /// </summary>
            Sitting_Guy_5,
            /// <summary>
            /// Value 41: a Building with HP_Maximum 900000, Armor 1000 and ModelScale Vector3.Zero,
            /// which is a scale of zero on every axis. Its HP is 450 times Shardium's 2000. It
            /// costs 10 and has no CommandCard. It reuses Jamming_Node's button texture,
            /// description key, ModelName and staged Power_Plant models, along with the
            /// Turret_Center shadow and the generic p_mExplosion effect.
            /// </summary>
            Invisible_Unit,
            /// <summary>
            /// Value 42: an Infantry entry that the barracks card lists with RequiresLab, with Cost
            /// 115, 75 HP, Armor 1, ProductionTime 25, ModelScale 900 and hotkey E. Its other
            /// fields mirror the Trooper's: NoEquip, one WeaponSlot, RotateModifier 180,
            /// IdleToResetTo 1, AnimatedDeath and p_mBlood, with experience 2, 4 and 6.
            /// </summary>
            Heavy_Trooper,
            /// <summary>
            /// Value 43: a copy of the value-9 entry with the same model, scale, speed, card,
            /// hotkey C, button texture and description key. It differs in having 200 HP, Armor 2,
            /// experience 2, 4 and 6, IsSpecialCharacter set and its own texture type.
            /// </summary>
            Catherine_Morgan_Chimera,
            /// <summary>
            /// Value 44: like value 38, the Trooper model with a face image path on the button and
            /// its own texture type. Here the HP is 75 and Armor 0, with ModelScale 1150, hotkey J
            /// and experience 2, 4 and 6.
            /// </summary>
            Jenny_Reed_Trooper,
            /// <summary>
            /// Value 45, the last member, so UnitTypes has to hold 46 entries. It is a Vehicle that
            /// Light_Factory lists with RequiresLab: Cost 215, 125 HP, Armor 1, ProductionTime 45
            /// and ModelScale 0.13. It has two WeaponSlots with mount points mirrored at X = 150
            /// and -150, and it is not animated. It is the only entry whose Description holds
            /// readable English text instead of a key ending in _Descript.
            /// </summary>
            Manticore,
        }

        /// <summary>
        /// Explicit values from 100 to 113, declared out of numeric order. Subtracting 100 gives
        /// the entry's position in ResearchTypes: for example, Trooper_Regen 107 maps to position
        /// 7, whose Requires of 6 points at Trooper_Armor. The Lab card stores the raw values, not
        /// the positions, so turning an ElementIndex into a ResearchTypes entry takes the 100
        /// offset into account. The offset also keeps these numbers apart from the 0 to 45 Unit_ID
        /// range and the 0 to 5 Ability_ID range.
        /// </summary>
        public enum Research_ID
        {
            /// <summary>
            /// Value 100, position 0: Cost 175, ResearchTime 55, hotkey A. Its Unlocks1Name
            /// "Sniper_Laser" names position 11, whose Requires of 0 points back here. The link is
            /// therefore kept from both sides: a name forward and a position backward. Its
            /// Tech_Name and hotkey match the Auto_Cannon weapon entry.
            /// </summary>
            Auto_Cannon = 100,
            /// <summary>
            /// Value 111, position 11, although it is declared second; it is also the second of the
            /// Lab's weapon research elements. It has Cost 220, ResearchTime 60, hotkey N and
            /// Requires 0 (Auto_Cannon). Because lookups use the numeric value, reordering
            /// declarations in this enum changes nothing, while changing a number breaks the
            /// mapping to ResearchTypes.
            /// </summary>
            Sniper_Laser = 111,
            /// <summary>
            /// Value 101, position 1: the cheapest and quickest research, with Cost 50 and
            /// ResearchTime 20, and hotkey S. Its Unlocks1Name is "Scout_Heal", the Tech_Name of
            /// position 8, not the enum member name Scout_Healing, so unlock names have to be
            /// matched against Tech_Name.
            /// </summary>
            Scout_Sight = 101,
            /// <summary>
            /// Value 102, position 2, the only research with an Unlocks2Name. It unlocks
            /// Heavy_Fighter_Armor and Heavy_Chimera_AA, and both of those set Requires 2. It has
            /// Cost 200, ResearchTime 45 and hotkey T.
            /// </summary>
            LTank_Shield = 102,
            /// <summary>
            /// Value 103, position 3: Cost 175 and ResearchTime 55, the same as Auto_Cannon and
            /// Rocket_Launcher, with hotkey E. It unlocks Plasma_Cannon, whose Requires is 3.
            /// </summary>
            Ion_Cannon = 103,
            /// <summary>
            /// Value 104, position 4: Cost 175, ResearchTime 55, hotkey R. It unlocks Rail_Gun,
            /// whose Requires is 4. Each of the three base weapon researches (100, 103, 104) leads
            /// to one follow-up costing 220 with ResearchTime 60.
            /// </summary>
            Rocket_Launcher = 104,
            /// <summary>
            /// Value 112, position 12: Cost 220, ResearchTime 60, hotkey G, Requires 4
            /// (Rocket_Launcher). Its Tech_Name matches the Rail_Gun weapon entry, whose hotkey is
            /// also G.
            /// </summary>
            Rail_Gun = 112,
            /// <summary>
            /// Value 113, position 13, the last entry. It sets neither Requires nor any Unlocks
            /// name, so no unlock name in this table leads to it and it leads to nothing. It has
            /// Cost 220, ResearchTime 40 and hotkey H, which matches the Charger_Cannon weapon's
            /// key.
            /// </summary>
            Charger_Cannon = 113,
            /// <summary>
            /// Value 105, position 5: Cost 220, ResearchTime 60, hotkey M, Requires 3 (Ion_Cannon).
            /// The weapon entry with the same name sets ArmorPiercing.
            /// </summary>
            Plasma_Cannon = 105,
            /// <summary>
            /// Value 106, position 6: Cost 125, ResearchTime 40, hotkey Q. Its Unlocks1Name comes
            /// from Research_ID.Trooper_Regen.ToString(), which yields the member name
            /// "Trooper_Regen" and so equals position 7's Tech_Name. Renaming that enum member
            /// would change the string along with it.
            /// </summary>
            Trooper_Armor = 106,
            /// <summary>
            /// Value 107, position 7: Cost 250, ResearchTime 40, hotkey W, Requires 6
            /// (Trooper_Armor). On the Lab card it directly follows Trooper_Armor.
            /// </summary>
            Trooper_Regen = 107,
            /// <summary>
            /// Value 108, position 8. Its Tech_Name, button texture and description key all use
            /// Scout_Heal instead of the member name. It has Cost 250, ResearchTime 55, hotkey U
            /// and Requires 1 (Scout_Sight).
            /// </summary>
            Scout_Healing = 108,
            /// <summary>
            /// Value 109, position 9: Cost 220, ResearchTime 60, hotkey F, Requires 2
            /// (LTank_Shield).
            /// </summary>
            Heavy_Fighter_Armor = 109,
            /// <summary>
            /// Value 110, position 10. Its Tech_Name is the shorter Heavy_Chimera_AA, which is the
            /// string LTank_Shield names in Unlocks2Name. It has Cost 220, ResearchTime 60, hotkey
            /// C and Requires 2.
            /// </summary>
            Heavy_Chimera_AA_Missiles = 110,
        }

        /// <summary>
        /// Values 0 to 5 in declaration order, used as direct indexes into AbilityHotkeys and
        /// AbilityTextures. The enum, both arrays and AbilityLength must therefore list the
        /// abilities in the same order and the same count. AbilityLength is a separate static int
        /// set to 6, not a length taken from the arrays, so adding an ability means changing it
        /// too.
        /// </summary>
        public enum Ability_ID
        {
            /// <summary>
            /// Value 0, so AbilityHotkeys[0] is Space and AbilityTextures[0] is the RallyPoint
            /// button. It appears only on the cards of the four producing buildings (barracks,
            /// Light_Factory, Landing_Pad and Heavy_Factory), each time third, after Self_Destruct
            /// and an Empty element.
            /// </summary>
            Rally_Point,
            /// <summary>
            /// Value 1, hotkey Q. It leads the card of every mobile entry that has a CommandCard,
            /// and on value 21's card it is the only element.
            /// </summary>
            Stop,
            /// <summary>
            /// Value 2, hotkey E. It is the second element on every mobile card that has more than
            /// one element.
            /// </summary>
            Hold_Position,
            /// <summary>
            /// Value 3, hotkey A. It is the third and last element on the same cards as
            /// Hold_Position.
            /// </summary>
            Attack,
            /// <summary>
            /// Value 4, hotkey Delete (the same key as Self_Destruct), with the Cancel button
            /// texture. None of the command cards built in this table contain it.
            /// </summary>
            Cancel,
            /// <summary>
            /// Value 5, the last ability, so AbilityHotkeys, AbilityTextures and AbilityLength all
            /// have to stay at six together. Its element is first on the card of every Building
            /// entry that has a card; Invisible_Unit has none. Its ElementIndex of 5 equals
            /// Unit_ID.Lab, which is why the Equals helpers check ElementType too.
            /// </summary>
            Self_Destruct,
        }
        #endregion

        /// <summary>
        /// Length of the Ability Hotkey array.
        /// </summary>
        public static int AbilityLength = 6;
        /// <summary>
        ///  Retrieves the hotkey associated with the given index.
        /// </summary>
        public static readonly Keys[] AbilityHotkeys = { Keys.Space, Keys.Q, Keys.E, Keys.A, Keys.Delete, Keys.Delete };

        /// <summary>
        ///  Retrieves the texture filepath associated with the given index.
        /// </summary>
        public static readonly string[] AbilityTextures = {"Textures\\GUI\\CommandCard\\RallyPoint", 
            "Textures\\GUI\\CommandCard\\Stop",
            "Textures\\GUI\\CommandCard\\HoldPos",
            "Textures\\GUI\\CommandCard\\AttackPos",
            "Textures\\GUI\\CommandCard\\Cancel",
            "Textures\\GUI\\CommandCard\\SelfDestruct"};

        /// <summary>
        /// Research unit information
        /// </summary>
        public static readonly Research[] ResearchTypes = 
        {   
            #region Research            
            #region Technology_Auto_Cannon
            new Research(){ 
                // These entries must stay in Research_ID-minus-100 order, because Requires holds a
                // position in this array while Unlocks1Name and Unlocks2Name hold Tech_Name
                // strings; moving an entry breaks the Requires links even if the names still
                // match. Fields an initializer leaves out keep the Research type's defaults, as
                // happens with Requires on entries that have no prerequisite and with Unlocks on
                // entries that unlock nothing. Every Tech_Name matches a Research_ID member name
                // except Scout_Heal and Heavy_Chimera_AA.
                Tech_Name = "Auto_Cannon",
                ResearchTime = 55,
                Cost = 175,
                Hotkey = Keys.A,
                CardBtnTexture = "Textures\\GUI\\Window\\Production\\Weapons\\AutoCannon",
                DescriptionName = "Auto_Cannon_Descript",
                Unlocks1Name = "Sniper_Laser",
            },
            #endregion
            #region Technology_Scout_Sight
                        new Research(){ 
                Tech_Name = "Scout_Sight",
                ResearchTime = 20,
                Cost = 50,
                Hotkey = Keys.S,
                CardBtnTexture = "Textures\\GUI\\Window\\Research\\Scout_Sight",
                DescriptionName = "Scout_Sight_Descript",
                Unlocks1Name = "Scout_Heal",
            },
            #endregion
            #region Technology_LTank_Shield
            new Research(){ 
                Tech_Name = "LTank_Shield",
                ResearchTime = 45,
                Cost = 200,
                Hotkey = Keys.T,
                CardBtnTexture = "Textures\\GUI\\Window\\Research\\LTank_Shield",
                DescriptionName = "LTank_Shield_Descript",
                Unlocks1Name = "Heavy_Fighter_Armor",
                Unlocks2Name = "Heavy_Chimera_AA",
            },
            #endregion
            #region Technology_Ion_Cannon
                        new Research(){ 
                Tech_Name = "Ion_Cannon",
                ResearchTime = 55,
                Cost = 175,
                Hotkey = Keys.E,
                CardBtnTexture = "Textures\\GUI\\Window\\Production\\Weapons\\IonCannon",
                DescriptionName = "Ion_Cannon_Descript",
                Unlocks1Name = "Plasma_Cannon",
                
            },
            #endregion
            #region Technology_Rocket_Launcher
            new Research(){ 
                Tech_Name = "Rocket_Launcher",
                ResearchTime = 55,
                Cost = 175,
                Hotkey = Keys.R,
                CardBtnTexture = "Textures\\GUI\\Window\\Production\\Weapons\\Rocket",
                DescriptionName = "Rocket_Launcher_Descript",
                Unlocks1Name = "Rail_Gun",
            },
            #endregion
            #region Technology_Plasma_Cannon
                        new Research(){ 
                Tech_Name = "Plasma_Cannon",
                ResearchTime = 60,
                Cost = 220,
                Hotkey = Keys.M,
                CardBtnTexture = "Textures\\GUI\\Window\\Production\\Weapons\\PlasmaCannon",
                DescriptionName = "Plasma_Cannon_Descript",
                Requires = 3,
            },
            #endregion
            #region Technology_Trooper_Armor
                        new Research(){ 
                Tech_Name = "Trooper_Armor",
                ResearchTime = 40,
                Cost = 125,
                Hotkey = Keys.Q,
                CardBtnTexture = "Textures\\GUI\\Window\\Research\\Trooper_Armor",
                DescriptionName = "Trooper_Armor_Descript",
                Unlocks1Name = (TypeCollections.Research_ID.Trooper_Regen).ToString(),
            },
            #endregion
            #region Technology_Trooper_Regen
                        new Research(){ 
                Tech_Name = "Trooper_Regen",
                ResearchTime = 40,
                Cost = 250,
                Hotkey = Keys.W,
                CardBtnTexture = "Textures\\GUI\\Window\\Research\\Trooper_Regen",
                DescriptionName = "Trooper_Regen_Descript",
                Requires = 6,
            },
            #endregion
            #region Technology_Scout_Healing
                        new Research(){ 
                Tech_Name = "Scout_Heal",
                ResearchTime = 55,
                Cost = 250,
                Hotkey = Keys.U,
                CardBtnTexture = "Textures\\GUI\\Window\\Research\\Scout_Heal",
                DescriptionName = "Scout_Heal_Descript",
                Requires = 1,
            },
            #endregion
            #region Technology_Heavy_Fighter_Armor
                        new Research(){ 
                Tech_Name = "Heavy_Fighter_Armor",
                ResearchTime = 60,
                Cost = 220,
                Hotkey = Keys.F,
                CardBtnTexture = "Textures\\GUI\\Window\\Research\\Heavy_Fighter_Armor",
                DescriptionName = "Heavy_Fighter_Armor_Descript",
                Requires = 2,
            },
            #endregion
            #region Technology_Heavy_Chimera_AA_Missiles
            new Research(){ 
                Tech_Name = "Heavy_Chimera_AA",
                ResearchTime = 60,
                Cost = 220,
                Hotkey = Keys.C,
                CardBtnTexture = "Textures\\GUI\\Window\\Research\\Heavy_Chimera_AA",
                DescriptionName = "Heavy_Chimera_AA_Descript",
                Requires = 2,
            },
            #endregion
            #region Technology_Sniper_Laser
            new Research(){
                Tech_Name = "Sniper_Laser",
                ResearchTime = 60,
                Cost = 220,
                Hotkey = Keys.N,
                CardBtnTexture = "Textures\\GUI\\Window\\Production\\Weapons\\SniperL",
                DescriptionName = "Sniper_Laser_Descript",
                Requires = 0,
            },
            #endregion
            #region Technology_Railgun
            new Research(){
                Tech_Name = "Rail_Gun",
                ResearchTime = 60,
                Cost = 220,
                Hotkey = Keys.G,
                CardBtnTexture = "Textures\\GUI\\Window\\Production\\Weapons\\RailGun",
                DescriptionName = "Rail_Gun_Descript",
                Requires = 4,
            },
            #endregion
            #region Technology_Charger_Cannon
            new Research(){
                Tech_Name = "Charger_Cannon",
                ResearchTime = 40,
                Cost = 220,
                Hotkey = Keys.H,
                CardBtnTexture = "Textures\\GUI\\Window\\Production\\Weapons\\Charger",
                DescriptionName = "Charger_Cannon_Descript",
            },
            #endregion
#endregion
        };

        /// <summary>
        /// Miner CommandCard
        /// </summary>
        public static readonly CommandCardElement[] MinerCommandCard =
        {
            new CommandCardElement() { ElementType = CommandCardElementType.Unit, ElementIndex = (int)TypeCollections.Unit_ID.Shardium_Mine },
            new CommandCardElement() { ElementType = CommandCardElementType.Unit, ElementIndex = (int)TypeCollections.Unit_ID.Power_Plant },
            new CommandCardElement() { ElementType = CommandCardElementType.Unit, ElementIndex = (int)TypeCollections.Unit_ID.Storage },
            new CommandCardElement() { ElementType = CommandCardElementType.Unit, ElementIndex = (int)TypeCollections.Unit_ID.Infantry_Barracks },
            new CommandCardElement() { ElementType = CommandCardElementType.Unit, ElementIndex = (int)TypeCollections.Unit_ID.Light_Factory, RequiresBarracks = true },
            new CommandCardElement() { ElementType = CommandCardElementType.Unit, ElementIndex = (int)TypeCollections.Unit_ID.Turret_Center, RequiresLFactory = true },
            new CommandCardElement() { ElementType = CommandCardElementType.Unit, ElementIndex = (int)TypeCollections.Unit_ID.Lab, RequiresLFactory = true },
            new CommandCardElement() { ElementType = CommandCardElementType.Unit, ElementIndex = (int)TypeCollections.Unit_ID.Heavy_Factory, RequiresLab = true },
            new CommandCardElement() { ElementType = CommandCardElementType.Unit, ElementIndex = (int)TypeCollections.Unit_ID.Landing_Pad, RequiresLab = true },
        };

        /// <summary>
        /// Weapon information storage
        /// </summary>
        public static readonly Weapon[] WeaponTypes =
        {
            #region Mining Tool
            new Weapon()
            {
                // Weapon entries have no id enum, so their positions from 0 to 17 are the only
                // index. The first nine, Mining_Tool through Charger_Cannon, set
                // ManuallyEquippable, an EquipCost and a hotkey; the other nine set
                // ManuallyEquippable false and no EquipCost or hotkey. Mining_Tool is the only
                // entry with a Mining value (30). Entries with UseExtraDamageModel pair
                // WExtraDamage and DPSBonus with an ExtraDmgTarget behavior: Auto_Cannon, for
                // example, has WDamage 1 plus WExtraDamage 3 against Infantry.
                WeaponName = "Mining_Tool",
                Mining = 30,
                RandomFactor = 1,
                WDamage = 3,
                AttackRange = 1.5f,
                EquipCost = 20,
                attackType = AttackType.at_Ground,
                FiringRate = AttackRate.ar_Quick,
                Hotkey = Keys.Q,
                
                ManuallyEquippable = true,
            },
            #endregion
            #region Laser Cannon
            new Weapon()
            {
                WeaponName = "Laser_Cannon",
                WDamage = 5,
                RandomFactor = 1,
                DPS = 4,
                InitialParticleEffect = Meridian___New_World.Engine.Particles.Particle_Module.p_mLaserStart,
                TargetParticleEffect = Meridian___New_World.Engine.Particles.Particle_Module.p_mSmallExplosion,
                EffectType = WeaponEffectType.Projectile,
                ProjectileTexture = "Particles\\Weapon_Laser\\"+"Laser",
                SoundID = WeaponSoundID.Laser,                
                AttackRange = 8f,
                EquipCost = 20,
                attackType = AttackType.at_GroundAndAir,
                FiringRate = AttackRate.ar_Quick,
                Hotkey = Keys.W,
                ManuallyEquippable = true,
            },
            #endregion
            #region Auto Cannon
            new Weapon()
            {
                WeaponName = "Auto_Cannon",
                WDamage = 1,
                WExtraDamage = 3,
                RandomFactor = 0.4f,
                DPS = 3,
                DPSBonus = 6,
                InitialParticleEffect = Meridian___New_World.Engine.Particles.Particle_Module.p_mAutoCannonStart,
                TargetParticleEffect = Meridian___New_World.Engine.Particles.Particle_Module.p_mSmallExplosion,
                EffectType = WeaponEffectType.LineProjectile,
                SoundID = WeaponSoundID.AutoC,
                ProjectileTexture = "Particles\\Weapon_AutoCannon\\"+"AutoCannon",
                RotatingProjectile = true,
                DisappearSpeed = 5,                
                AttackRange = 8f,
                EquipCost = 35,
                attackType = AttackType.at_Ground,
                FiringRate = AttackRate.ar_Continuous,
                UseExtraDamageModel = true,
                ExtraDmgTarget = UnitBehavior.Infantry,
                Hotkey = Keys.A,
                ManuallyEquippable = true,
            },
            #endregion
            #region Ion Cannon
            new Weapon()
            {
                WeaponName = "Ion_Cannon",
                WDamage = 4,
                WExtraDamage = 8,
                RandomFactor = 0.25f,
                DPS = 2,
                DPSBonus = 6,
                InitialParticleEffect = Meridian___New_World.Engine.Particles.Particle_Module.p_mIonStart,
                TargetParticleEffect = Meridian___New_World.Engine.Particles.Particle_Module.p_mSmallExplosion,
                EffectType = WeaponEffectType.LineProjectile,
                ProjectileTexture = "Particles\\Weapon_IonC\\"+"IonCannon",
                SoundID = WeaponSoundID.IonC,
                RotatingProjectile = true,
                AttackRange = 8f,
                EquipCost = 35,
                attackType = AttackType.at_GroundAndAir,
                FiringRate = AttackRate.ar_Medium,
                UseExtraDamageModel = true,
                ExtraDmgTarget = UnitBehavior.Vehicle,
                Hotkey = Keys.E,
                ManuallyEquippable = true,
            },
            #endregion
            #region Rocket Launcher
            new Weapon()
            {
                WeaponName = "Rocket_Launcher",
                WDamage = 4,
                WExtraDamage = 4,
                RandomFactor = 0.25f,
                AmmoDelay = 250,
                DPS = 2,
                DPSBonus = 4,
                InitialParticleEffect = Meridian___New_World.Engine.Particles.Particle_Module.p_mAV_Turret,
                TargetParticleEffect = Meridian___New_World.Engine.Particles.Particle_Module.p_mAirStartExplo,
                EffectType = WeaponEffectType.Projectile,
                ProjectileTexture = "Particles\\Weapon_Rocket\\"+"Rocket",
                SoundID = WeaponSoundID.Rocket,
                HitSnd = SoundEffectName.RocketHit,
                SplashDmg = true,
                AlphaBlend = true,
                ProjectileScale = 0.6f,
                IsRocket = true,
                
                AttackRange = 8f,
                EquipCost = 45,
                attackType = AttackType.at_GroundAndAir,
                FiringRate = AttackRate.ar_Slow,
                UseExtraDamageModel = true,
                ExtraDmgTarget = UnitBehavior.Airborne,
                Hotkey = Keys.R,
                ManuallyEquippable = true,
            },
            #endregion
            #region Plasma Cannon
            new Weapon()
            {
                WeaponName = "Plasma_Cannon",
                WDamage = 3,
                WExtraDamage = 2,
                RandomFactor = 0.75f,
                ArmorPiercing = true,
                AmmoDelay = 250,
                DPS = 3,
                DPSBonus = 5,
                InitialParticleEffect = Meridian___New_World.Engine.Particles.Particle_Module.p_mPlasma_Turret,
                TargetParticleEffect = Meridian___New_World.Engine.Particles.Particle_Module.p_mPlasma_Turret,
                EffectType = WeaponEffectType.Projectile,
                ProjectileTexture = "Particles\\Weapon_Plasma\\"+"Plasma",
                SoundID = WeaponSoundID.Plasma,
                HitSnd = SoundEffectName.Dmg,
                
                AttackRange = 8f,
                EquipCost = 55,
                attackType = AttackType.at_Ground,
                FiringRate = AttackRate.ar_Quick,
                UseExtraDamageModel = true,
                ExtraDmgTarget = UnitBehavior.Vehicle,
                Hotkey = Keys.M,
                ManuallyEquippable = true,
            },
            #endregion
            #region Sniper Laser
            new Weapon()
            {
                WeaponName = "Sniper_Laser",
                WDamage = 5,
                RandomFactor = 0.25f,
                ArmorPiercing = true,
                DPS = 3,
                InitialParticleEffect = Meridian___New_World.Engine.Particles.Particle_Module.p_mHeavyLaserStart,
                TargetParticleEffect = Meridian___New_World.Engine.Particles.Particle_Module.p_mHeavyLaserStart,
                EffectType = WeaponEffectType.LineProjectile,
                ProjectileTexture = "Particles\\Weapon_SniperLaser\\SniperLaser",
                SoundID = WeaponSoundID.SniperL,
                RotatingProjectile = false,
                
                AttackRange = 12,
                EquipCost = 55,
                attackType = AttackType.at_GroundAndAir,
                FiringRate = AttackRate.ar_Medium,
                UseExtraDamageModel = false,
                Hotkey = Keys.N,
                ManuallyEquippable = true,
            },
            #endregion
            #region Rail Gun
            new Weapon()
            {
                WeaponName = "Rail_Gun",
                WDamage = 4,                
                RandomFactor = 0.5f,
                ArmorPiercing = false,                
                DPS = 4,
                InitialParticleEffect = Meridian___New_World.Engine.Particles.Particle_Module.p_mIonStart,
                TargetParticleEffect = Meridian___New_World.Engine.Particles.Particle_Module.p_mIonStart,
                EffectType = WeaponEffectType.LineProjectile,
                ProjectileTexture = "Particles\\Weapon_Railgun\\RailGun",
                SoundID = WeaponSoundID.RailG,
                RotatingProjectile = true,
                
                AttackRange = 8f,
                EquipCost = 55,
                attackType = AttackType.at_GroundAndAir,
                FiringRate = AttackRate.ar_Quick,
                UseExtraDamageModel = false,
                Hotkey = Keys.G,
                ManuallyEquippable = true,
            },
            #endregion
            #region Charger
            new Weapon()
            {
                WeaponName = "Charger_Cannon",
                WDamage = 2,
                RandomFactor = 0.5f,
                ArmorPiercing = false,
                DPS = 2,
                InitialParticleEffect = Meridian___New_World.Engine.Particles.Particle_Module.p_mHeavyLaserStart,
                TargetParticleEffect = Meridian___New_World.Engine.Particles.Particle_Module.p_mHeavyLaserStart,
                EffectType = WeaponEffectType.LineProjectile,
                ProjectileTexture = "Particles\\Weapon_Charger\\Charger",
                SoundID = WeaponSoundID.Charger,
                RotatingProjectile = true,

                AttackRange = 8f,
                EquipCost = 35,
                attackType = AttackType.at_GroundAndAir,
                FiringRate = AttackRate.ar_Quick,
                UseExtraDamageModel = false,
                Hotkey = Keys.H,
                ManuallyEquippable = true,
            },
            #endregion
            #region Anti-Vehicle Turret Gun
            new Weapon()
            {
                WeaponName = "A_Vehicle_Gun",
                WDamage = 5,
                WExtraDamage = 20,
                RandomFactor = 1,
                DPS = 2,
                DPSBonus = 12,
                InitialParticleEffect = Meridian___New_World.Engine.Particles.Particle_Module.p_mAV_Turret,
                TargetParticleEffect = Meridian___New_World.Engine.Particles.Particle_Module.p_mAV_Turret_Hit,
                EffectType = WeaponEffectType.TransformBased,
                EffectTransform = new Vector3(0, 1.36f, 1.82f),
                SoundID = WeaponSoundID.T_Anti_Vehicle,
                
                AttackRange = 10f,
                attackType = AttackType.at_GroundAndAir,
                FiringRate = AttackRate.ar_Medium,
                UseExtraDamageModel = true,
                ExtraDmgTarget = UnitBehavior.Vehicle,
                ManuallyEquippable = false,
            },
            #endregion
            #region Anti-Infantry Turret Gun
            new Weapon()
            {
                WeaponName = "A_Infantry_Gun",
                WDamage = 5,
                WExtraDamage = 35,
                RandomFactor = 1,
                DPS = 2,
                DPSBonus = 20,
                InitialParticleEffect = Meridian___New_World.Engine.Particles.Particle_Module.p_mPlasma_Turret_Hit,
                TargetParticleEffect = Meridian___New_World.Engine.Particles.Particle_Module.p_mPlasma_Turret_Hit,
                EffectType = WeaponEffectType.TransformBased,
                EffectTransform = new Vector3(0, 1.36f, 1.12f),
                SoundID = WeaponSoundID.T_Anti_Infantry,

                AttackRange = 10f,
                attackType = AttackType.at_GroundAndAir,
                FiringRate = AttackRate.ar_Medium,
                UseExtraDamageModel = true,
                ExtraDmgTarget = UnitBehavior.Infantry,
                ManuallyEquippable = false,
            },
            #endregion
            #region Hand Gun
            new Weapon()
            {
                WeaponName = "HandGun",
                WDamage = 4,
                RandomFactor = 0.25f,
                DPS = 4,
                InitialParticleEffect = Meridian___New_World.Engine.Particles.Particle_Module.p_mMiningStart,
                TargetParticleEffect = Meridian___New_World.Engine.Particles.Particle_Module.p_mSmallExplosion,
                EffectType = WeaponEffectType.TransformBased_LineProjectile,
                ProjectileTexture = "Particles\\Weapon_HandGun\\HandGun",
                SoundID = WeaponSoundID.HandGun,
                EffectTransform = new Vector3(-0.01f, 0.03f, 0.03f),

                AttackRange = 8f,
                attackType = AttackType.at_GroundAndAir,
                FiringRate = AttackRate.ar_Quick,
                ManuallyEquippable = false,
            },
            #endregion
            #region Bomb
            new Weapon()
            {
                WeaponName = "Bomb",
                WDamage = 10,
                WExtraDamage = 20,
                RandomFactor = 1,
                AmmoDelay = 500,
                IsBomb = true,
                SplashDmg = true,
                ProjectileScale = 0.3f,
                DPS = 3,
                DPSBonus = 10,
                InitialParticleEffect = Meridian___New_World.Engine.Particles.Particle_Module.p_mLaserStart,
                TargetParticleEffect = Meridian___New_World.Engine.Particles.Particle_Module.p_mBombExplosion,
                EffectType = WeaponEffectType.TransformBased_Projectile,
                ProjectileTexture = "Particles\\Weapon_Bomb\\Bomb",
                SoundID = WeaponSoundID.Bomb,
                HitSnd = SoundEffectName.BombExplosion,
                AlphaBlend = true,

                AttackRange = 2f,
                attackType = AttackType.at_Ground,
                FiringRate = AttackRate.ar_Medium,
                UseExtraDamageModel = true,
                ExtraDmgTarget = UnitBehavior.Building,
                ManuallyEquippable = false,
            },
            #endregion
            #region AA Rocket Launcher
            new Weapon()
            {
                WeaponName = "AA_Rocket",
                WDamage = 15,
                RandomFactor = 0.25f,
                AmmoDelay = 250,
                DPS = 7,
                InitialParticleEffect = Meridian___New_World.Engine.Particles.Particle_Module.p_mAV_Turret,
                TargetParticleEffect = Meridian___New_World.Engine.Particles.Particle_Module.p_mAirStartExplo,
                EffectType = WeaponEffectType.TransformBased_Projectile,
                ProjectileTexture = "Particles\\Weapon_Rocket\\AA_Rocket",
                SoundID = WeaponSoundID.Rocket,
                HitSnd = SoundEffectName.RocketHit,
                SplashDmg = true,
                AlphaBlend = true,
                ProjectileScale = 0.6f,
                IsRocket = true,

                AttackRange = 10f,
                attackType = AttackType.at_Air,
                FiringRate = AttackRate.ar_Medium,
                ManuallyEquippable = false,
            },
            #endregion
            #region Sentinel
            new Weapon()
            {
                WeaponName = "SentinelGun",
                WDamage = 8,
                RandomFactor = 0.0f,
                DPS = 8,
                InitialParticleEffect = Meridian___New_World.Engine.Particles.Particle_Module.p_mSmallExplosion,
                TargetParticleEffect = Meridian___New_World.Engine.Particles.Particle_Module.p_mSentinelExplosion,
                EffectType = WeaponEffectType.TransformBased_Projectile,
                ProjectileTexture = "Particles\\Weapon_Sentinel\\SentinelGun",
                SoundID = WeaponSoundID.SentinelG,
                HitSnd = SoundEffectName.SentinelXPlo,
                EffectTransform = new Vector3(-0.5f, 3.0f, -3.5f),
                SplashDmg = true,

                AttackRange = 8f,
                attackType = AttackType.at_GroundAndAir,
                FiringRate = AttackRate.ar_Quick,
                ManuallyEquippable = false,
            },
            #endregion
            #region Daniel's Gun
            new Weapon()
            {
                WeaponName = "DanielGun",
                WDamage = 6,
                RandomFactor = 0.25f,
                DPS = 6,
                InitialParticleEffect = Meridian___New_World.Engine.Particles.Particle_Module.p_mLaserStart,
                TargetParticleEffect = Meridian___New_World.Engine.Particles.Particle_Module.p_mLaserStart,
                EffectType = WeaponEffectType.TransformBased_LineProjectile,
                ProjectileTexture = "Particles\\Weapon_HandGun\\DanielGun",
                SoundID = WeaponSoundID.DanielGun,
                EffectTransform = new Vector3(-0.01f, 0.03f, 0.03f),

                AttackRange = 8f,
                attackType = AttackType.at_GroundAndAir,
                FiringRate = AttackRate.ar_Quick,
                ManuallyEquippable = false,
            },
            #endregion
            #region Heavy Handgun
            new Weapon()
            {
                WeaponName = "HeavyHandGun",
                WDamage = 5,
                RandomFactor = 0.25f,
                DPS = 5,
                ArmorPiercing = true,
                InitialParticleEffect = Meridian___New_World.Engine.Particles.Particle_Module.p_mAV_Turret,
                TargetParticleEffect = Meridian___New_World.Engine.Particles.Particle_Module.p_mSmallExplosion,
                EffectType = WeaponEffectType.TransformBased_LineProjectile,
                ProjectileTexture = "Particles\\Weapon_HeavyHGun\\HeavyHGun",
                SoundID = WeaponSoundID.ParticleGun,
                EffectTransform = new Vector3(-0.01f, 0.03f, 0.05f),
                RotatingProjectile = true,

                AttackRange = 8f,
                attackType = AttackType.at_GroundAndAir,
                FiringRate = AttackRate.ar_Quick,
                ManuallyEquippable = false,
            },
            #endregion
            #region Vanguard Gun
            new Weapon()
            {
                WeaponName = "VanguardGun",
                WDamage = 250,
                RandomFactor = 0f,
                DPS = 250,
                InitialParticleEffect = Meridian___New_World.Engine.Particles.Particle_Module.p_mIonStart,
                TargetParticleEffect = Meridian___New_World.Engine.Particles.Particle_Module.p_mConflagration,
                EffectType = WeaponEffectType.TransformBased_Projectile,
                ProjectileTexture = "Particles\\Weapon_Vanguard\\VanguardGun",
                SoundID = WeaponSoundID.VanguardGun,
                HitSnd = SoundEffectName.Explosion,
                EffectTransform = new Vector3(-0.5f, 10.0f, 24.5f),
                SplashDmg = true,

                AttackRange = 8f,
                attackType = AttackType.at_GroundAndAir,
                FiringRate = AttackRate.ar_Quick,
                ManuallyEquippable = false,
            },
            #endregion
        };

        /// <summary>
        /// Unit information storage
        /// </summary>
        public static readonly UnitType[] UnitTypes =
        {
            #region Shardium Mine
            new UnitType()
        {
            // These entries must stay in Unit_ID order, because SetDataFromUnitID and GetBehavior
            // index this array by the id value and GetUnitIDFromName returns the array position as
            // the id. Unit_Name is the string GetUnitIDFromName compares against, and it is not
            // always the enum member's name (value 17 is "LTank"). Buildings with construction
            // stages list Compl_0 to Compl_2 alongside the finished ModelName. Fields an
            // initializer leaves out, such as CommandCard on Shardium, keep UnitType's defaults.
            Unit_Name = "Shardium_Mine",
            Behavior = UnitBehavior.Building,
            Unit_Identifier =   TypeCollections.Unit_ID.Shardium_Mine,
            Cost = 850,
            PowerReq = 5,
            HP_Maximum = 1350,
            Armor =     2,
            ProductionTime = 75,
            SupplyShardium = 1,
            StorageAmount = 500,
            SupplyFood = 15,
            ViewRange = 35,
            UnitSize = 5,
            ModelScale = new Vector3(3.75f),
            RotationY = 225,
            CommandCard = new CommandCardElement[]{ new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Self_Destruct } },
            Hotkey = Keys.A,
            CardBtnTexture = "Textures\\GUI\\Buildings\\ShardiumMine",
            Description = "SM_Descript",

            Easy_XP = 8,
            Normal_XP = 10,
            Hard_XP = 14,

            ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mBuildingExplosion,

            texType = TextureType.tt_Building3,
            Compl_0 = "Models\\Buildings\\Shardium_Mine\\0",
            Compl_1 = "Models\\Buildings\\Shardium_Mine\\1",
            Compl_2 = "Models\\Buildings\\Shardium_Mine\\2",
            ModelName = "Models\\Buildings\\Shardium_Mine\\Completed",
            EquipModelName = "Models\\Buildings\\Shardium_Mine\\Completed",
            ShadowName = "ShardiumShadow",
        },
            #endregion
            #region Power Plant
            new UnitType()
        {
            Unit_Name = "Power_Plant",
            Behavior = UnitBehavior.Building,
            Unit_Identifier = TypeCollections.Unit_ID.Power_Plant,
            Cost = 250,
            PowerReq = 0,
            HP_Maximum = 450,
            Armor =     0,
            ProductionTime = 20,
            SupplyPower = 10,
            ViewRange = 25,
            UnitSize = 3,
            ModelScale = new Vector3(5.25f),
            RotationY = 225,
            CommandCard = new CommandCardElement[]{ new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Self_Destruct } },
            Hotkey = Keys.W,
            CardBtnTexture = "Textures\\GUI\\Buildings\\PowerPlant",
            Description = "PP_Descript",

            Easy_XP = 2,
            Normal_XP = 4,
            Hard_XP = 8,

            ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mPowerPlantExplosion,

            texType = TextureType.tt_Building2,
            Compl_0 = "Models\\Buildings\\Power_Plant\\0",
            Compl_1 = "Models\\Buildings\\Power_Plant\\1",
            Compl_2 = "Models\\Buildings\\Power_Plant\\2",
            ModelName = "Models\\Buildings\\Power_Plant\\Completed",
            EquipModelName = "Models\\Buildings\\Power_Plant\\Completed",
            ShadowName = "PPlantShadow",
        },
            #endregion
            #region Storage
            new UnitType()
            {
                Unit_Name = "Storage",
                Behavior = UnitBehavior.Building,
                Unit_Identifier = TypeCollections.Unit_ID.Storage,
                Cost = 150,
                PowerReq = 3,
                HP_Maximum = 550,
                Armor = 1,
                ProductionTime = 30,
                StorageAmount = 500,
                ViewRange = 25,
                UnitSize = 3,
                ModelScale = new Vector3(4.25f),
                RotationY = 225,
                CommandCard = new CommandCardElement[] { new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Self_Destruct } },
                Hotkey = Keys.S,
                CardBtnTexture = "Textures\\GUI\\Buildings\\Storage",
                Description = "S_Descript",

                Easy_XP = 2,
                Normal_XP = 3,
                Hard_XP = 4,

                ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mStorageExplosion,

                texType = TextureType.tt_Building3,
                Compl_0 = "Models\\Buildings\\Storage\\0",
                Compl_1 = "Models\\Buildings\\Storage\\1",
                Compl_2 = "Models\\Buildings\\Storage\\2",
                ModelName = "Models\\Buildings\\Storage\\Completed",
                EquipModelName = "Models\\Buildings\\Storage\\Completed",
                ShadowName = "StorageShadow",
            },
            #endregion
            #region Infantry Barracks
            new UnitType()
            {
                Unit_Name = "Infantry_Barracks",
                Behavior = UnitBehavior.Building,
                Unit_Identifier = TypeCollections.Unit_ID.Infantry_Barracks,
                Cost = 250,
                PowerReq = 3,
                HP_Maximum = 575,
                Armor = 1,
                ProductionTime = 25,
                ViewRange = 35,
                UnitSize = 5,
                ModelScale = new Vector3(4.25f),
                RotationY = 225,
                CanProduce = true,
                CommandCard = new CommandCardElement[] { new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Self_Destruct },
                    new CommandCardElement() { ElementType = CommandCardElementType.Empty },
                    new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Rally_Point },
                    new CommandCardElement() { ElementType = CommandCardElementType.Unit, ElementIndex = (int)TypeCollections.Unit_ID.Trooper },
                    new CommandCardElement() { ElementType = CommandCardElementType.Unit, ElementIndex = (int)TypeCollections.Unit_ID.Heavy_Trooper, RequiresLab = true } },
                Hotkey = Keys.C,
                CardBtnTexture = "Textures\\GUI\\Buildings\\InfantryBarracks",
                Description = "IB_Descript",

                Easy_XP = 2,
                Normal_XP = 3,
                Hard_XP = 4,

                ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mBuildingExplosion,

                texType = TextureType.tt_Building2,
                Compl_0 = "Models\\Buildings\\Infantry_Barracks\\0",
                Compl_1 = "Models\\Buildings\\Infantry_Barracks\\1",
                Compl_2 = "Models\\Buildings\\Infantry_Barracks\\2",
                ModelName = "Models\\Buildings\\Infantry_Barracks\\Completed",
                EquipModelName = "Models\\Buildings\\Infantry_Barracks\\Completed",
                ShadowName = "BarracksShadow",
            },
            #endregion
            #region Light Factory
            new UnitType()
            {
                Unit_Name = "Light_Factory",
                Behavior = UnitBehavior.Building,
                Unit_Identifier = TypeCollections.Unit_ID.Light_Factory,
                Cost = 350,
                PowerReq = 5,
                HP_Maximum = 575,
                Armor = 1,
                ProductionTime = 35,
                ViewRange = 35,
                UnitSize = 5,
                ModelScale = new Vector3(4.5f),
                RotationY = 225,
                CanProduce = true,
                CommandCard = new CommandCardElement[] { new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Self_Destruct },
                    new CommandCardElement() { ElementType = CommandCardElementType.Empty },
                    new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Rally_Point },
                    new CommandCardElement() { ElementType = CommandCardElementType.Unit, ElementIndex = (int)TypeCollections.Unit_ID.Scout },
                    new CommandCardElement() { ElementType = CommandCardElementType.Unit, ElementIndex = (int)TypeCollections.Unit_ID.Chimera },
                    new CommandCardElement() { ElementType = CommandCardElementType.Unit, ElementIndex = (int)TypeCollections.Unit_ID.Light_Tank },
                    new CommandCardElement() { ElementType = CommandCardElementType.Unit, ElementIndex = (int)TypeCollections.Unit_ID.Manticore, RequiresLab = true } },
                Hotkey = Keys.D,
                CardBtnTexture = "Textures\\GUI\\Buildings\\LightFactory",
                Description = "LF_Descript",

                Easy_XP = 2,
                Normal_XP = 3,
                Hard_XP = 4,

                ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mBuildingExplosion,

                texType = TextureType.tt_Building1,
                Compl_0 = "Models\\Buildings\\Light_Factory\\0",
                Compl_1 = "Models\\Buildings\\Light_Factory\\1",
                Compl_2 = "Models\\Buildings\\Light_Factory\\2",
                ModelName = "Models\\Buildings\\Light_Factory\\Completed",
                EquipModelName = "Models\\Buildings\\Light_Factory\\Completed",
                ShadowName = "LightFShadow",
            },
            #endregion
            #region Laboratory
            new UnitType()
            {
                Unit_Name = "Lab",
                Behavior = UnitBehavior.Building,
                Unit_Identifier = TypeCollections.Unit_ID.Lab,
                Cost = 200,
                PowerReq = 6,
                HP_Maximum = 600,
                Armor = 1,
                ProductionTime = 40,
                ViewRange = 15,
                UnitSize = 3,
                ModelScale = new Vector3(4.5f),
                Transform = new Vector3(-20, 0, -20),
                RotationY = 225,
                CommandCard = new CommandCardElement[] { new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Self_Destruct },
                    new CommandCardElement() { ElementType = CommandCardElementType.Empty },
                    new CommandCardElement() { ElementType = CommandCardElementType.Research, ElementIndex = (int)Research_ID.Trooper_Armor },
                    new CommandCardElement() { ElementType = CommandCardElementType.Research, ElementIndex = (int)Research_ID.Trooper_Regen },
                    new CommandCardElement() { ElementType = CommandCardElementType.Research, ElementIndex = (int)Research_ID.LTank_Shield },
                    new CommandCardElement() { ElementType = CommandCardElementType.Research, ElementIndex = (int)Research_ID.Heavy_Fighter_Armor },
                    new CommandCardElement() { ElementType = CommandCardElementType.Research, ElementIndex = (int)Research_ID.Heavy_Chimera_AA_Missiles },
                    new CommandCardElement() { ElementType = CommandCardElementType.Research, ElementIndex = (int)Research_ID.Scout_Sight },
                    new CommandCardElement() { ElementType = CommandCardElementType.Research, ElementIndex = (int)Research_ID.Scout_Healing },
                    new CommandCardElement() { ElementType = CommandCardElementType.Empty },
                    new CommandCardElement() { ElementType = CommandCardElementType.Research, ElementIndex = (int)Research_ID.Auto_Cannon },
                    new CommandCardElement() { ElementType = CommandCardElementType.Research, ElementIndex = (int)Research_ID.Sniper_Laser },
                    new CommandCardElement() { ElementType = CommandCardElementType.Research, ElementIndex = (int)Research_ID.Ion_Cannon },
                    new CommandCardElement() { ElementType = CommandCardElementType.Research, ElementIndex = (int)Research_ID.Plasma_Cannon },
                    new CommandCardElement() { ElementType = CommandCardElementType.Research, ElementIndex = (int)Research_ID.Rocket_Launcher },
                    new CommandCardElement() { ElementType = CommandCardElementType.Research, ElementIndex = (int)Research_ID.Rail_Gun },
                    new CommandCardElement() { ElementType = CommandCardElementType.Research, ElementIndex = (int)Research_ID.Charger_Cannon } },
                Hotkey = Keys.F,
                CardBtnTexture = "Textures\\GUI\\Buildings\\Laboratory",
                Description = "L_Descript",

                Easy_XP = 2,
                Normal_XP = 4,
                Hard_XP = 8,

                ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mBuildingExplosionSm,

                texType = TextureType.tt_Building2,
                Compl_0 = "Models\\Buildings\\Laboratory\\0",
                Compl_1 = "Models\\Buildings\\Laboratory\\1",
                Compl_2 = "Models\\Buildings\\Laboratory\\2",
                ModelName = "Models\\Buildings\\Laboratory\\Completed",
                EquipModelName = "Models\\Buildings\\Laboratory\\Completed",
                ShadowName = "LabShadow",
            },
            #endregion
            #region Landing Pad
            new UnitType()
            {
                Unit_Name = "Landing_Pad",
                Behavior = UnitBehavior.Building,
                Unit_Identifier = TypeCollections.Unit_ID.Landing_Pad,
                Cost = 650,
                PowerReq = 8,
                HP_Maximum = 900,
                Armor = 1,
                ProductionTime = 55,
                ViewRange = 35,
                UnitSize = 5,
                ModelScale = new Vector3(3.5f),
                RotationY = 225,
                CanProduce = true,
                CommandCard = new CommandCardElement[] { new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Self_Destruct },
                    new CommandCardElement() { ElementType = CommandCardElementType.Empty },
                    new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Rally_Point },
                    new CommandCardElement() { ElementType = CommandCardElementType.Unit, ElementIndex = (int)TypeCollections.Unit_ID.Fighter },
                    new CommandCardElement() { ElementType = CommandCardElementType.Unit, ElementIndex = (int)TypeCollections.Unit_ID.Heavy_Fighter },
                    new CommandCardElement() { ElementType = CommandCardElementType.Unit, ElementIndex = (int)TypeCollections.Unit_ID.Bomber } },
                Hotkey = Keys.Y,
                CardBtnTexture = "Textures\\GUI\\Buildings\\LandingPad",
                Description = "LP_Descript",

                Easy_XP = 2,
                Normal_XP = 4,
                Hard_XP = 8,

                ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mBuildingExplosion,

                texType = TextureType.tt_Building3,
                Compl_0 = "Models\\Buildings\\Landing_Pad\\0",
                Compl_1 = "Models\\Buildings\\Landing_Pad\\1",
                Compl_2 = "Models\\Buildings\\Landing_Pad\\2",
                ModelName = "Models\\Buildings\\Landing_Pad\\Completed",
                EquipModelName = "Models\\Buildings\\Landing_Pad\\Completed",
                ShadowName = "LPadShadow",
            },
            #endregion
            #region Heavy Factory
            new UnitType()
            {
                Unit_Name = "Heavy_Factory",
                Behavior = UnitBehavior.Building,
                Unit_Identifier = TypeCollections.Unit_ID.Heavy_Factory,
                Cost = 650,
                PowerReq = 8,
                HP_Maximum = 1300,
                Armor = 2,
                ProductionTime = 55,
                ViewRange = 35,
                UnitSize = 5,
                ModelScale = new Vector3(2.9f),
                Transform = new Vector3(0,0,20),
                RotationY = 225,
                CanProduce = true,
                CommandCard = new CommandCardElement[] { new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Self_Destruct },
                    new CommandCardElement() { ElementType = CommandCardElementType.Empty },
                    new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Rally_Point },
                    new CommandCardElement() { ElementType = CommandCardElementType.Unit, ElementIndex = (int)TypeCollections.Unit_ID.Heavy_Chimera },
                    new CommandCardElement() { ElementType = CommandCardElementType.Unit, ElementIndex = (int)TypeCollections.Unit_ID.Vanguard } },
                Hotkey = Keys.X,
                CardBtnTexture = "Textures\\GUI\\Buildings\\HeavyFactory",
                Description = "HF_Descript",

                Easy_XP = 2,
                Normal_XP = 4,
                Hard_XP = 8,

                ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mBuildingExplosion,

                texType = TextureType.tt_Building2,
                Compl_0 = "Models\\Buildings\\Heavy_Factory\\0",
                Compl_1 = "Models\\Buildings\\Heavy_Factory\\1",
                Compl_2 = "Models\\Buildings\\Heavy_Factory\\2",
                ModelName = "Models\\Buildings\\Heavy_Factory\\Completed",
                EquipModelName = "Models\\Buildings\\Heavy_Factory\\Completed",
                ShadowName = "HeavyFShadow",
            },
            #endregion
            #region Turret Center
            new UnitType()
            {
                Unit_Name = "Turret_Center",
                Behavior = UnitBehavior.Building,
                Unit_Identifier = TypeCollections.Unit_ID.Turret_Center,
                Cost = 350,
                PowerReq = 2,
                HP_Maximum = 550,
                Armor = 0,
                ProductionTime = 30,
                ViewRange = 35,
                UnitSize = 3,
                ModelScale = new Vector3(4.5f),
                RotationY = 225,
                CommandCard = new CommandCardElement[] { new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Self_Destruct },
                    new CommandCardElement() { ElementType = CommandCardElementType.Empty },
                    new CommandCardElement() { ElementType = CommandCardElementType.Unit, ElementIndex = (int)TypeCollections.Unit_ID.A_Infantry_Turret },
                    new CommandCardElement() { ElementType = CommandCardElementType.Unit, ElementIndex = (int)TypeCollections.Unit_ID.A_Vehicle_Turret },
                    new CommandCardElement() { ElementType = CommandCardElementType.Unit, ElementIndex = (int)TypeCollections.Unit_ID.A_Air_Turret } },
                Hotkey = Keys.T,
                CardBtnTexture = "Textures\\GUI\\Buildings\\TurretCenter",
                Description = "TC_Descript",

                Easy_XP = 2,
                Normal_XP = 3,
                Hard_XP = 4,

                ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mBuildingExplosionSm,

                texType = TextureType.tt_Building1,
                Compl_0 = "Models\\Buildings\\Turret_Center\\0",
                Compl_1 = "Models\\Buildings\\Turret_Center\\1",
                Compl_2 = "Models\\Buildings\\Turret_Center\\2",
                ModelName = "Models\\Buildings\\Turret_Center\\Completed",
                EquipModelName = "Models\\Buildings\\Turret_Center\\Completed",
                ShadowName = "TCenterShadow",
            },
            #endregion
            #region Chimera
            new UnitType()
            {
                Unit_Name = "Chimera",
                Behavior = UnitBehavior.Vehicle,
                Unit_Identifier = TypeCollections.Unit_ID.Chimera,
                Cost = 125,
                PowerReq = 0,
                HP_Maximum = 90,
                Armor = 1,
                ProductionTime = 25,
                ViewRange = 35,
                UnitSize = 1,
                MovementSpeed = 500.0f,
                
                ModelScale = new Vector3(230),
                WalkAnimSpeed = 2.75f,
                RotateSpeed = 3.25f,
                RotationY = 225,
                WeaponSlots = 2,
                FoodReq = 1,
                IdleToResetTo = 2,
                SoundAmount = 12,
                Animated = true,

                CommandCard = new CommandCardElement[] { new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Stop },
                    new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Hold_Position },
                    new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Attack } },
                Hotkey = Keys.C,
                CardBtnTexture = "Textures\\GUI\\Army\\Chimera",
                Description = "Chimera_Descript",

                Easy_XP = 1,
                Normal_XP = 2,
                Hard_XP = 3,

                ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mExplosion,

                texType = TextureType.tt_Mech,
                EquipScale = 260,
                ModelName = "Models\\Army\\Animated\\Mech_Chimera",
                EquipModelName = "Models\\Army\\Animated\\Mech_Chimera",
            },
            #endregion
            #region Heavy Chimera
            new UnitType()
            {
                Unit_Name = "Heavy_Chimera",
                Behavior = UnitBehavior.Vehicle,
                Unit_Identifier = TypeCollections.Unit_ID.Heavy_Chimera,
                Cost = 265,
                PowerReq = 2,
                HP_Maximum = 150,
                Armor = 2,
                ProductionTime = 45,
                ViewRange = 35,
                UnitSize = 1,
                MovementSpeed = 500.0f,

                ModelScale = new Vector3(290),
                WalkAnimSpeed = 2.55f,
                RotateSpeed = 3.25f,
                RotationY = 225,
                WeaponSlots = 2,
                FoodReq = 2,
                IdleToResetTo = 2,
                SoundAmount = 12,
                Animated = true,
                WepTransform = new Vector3(0, 0, 0.5f),

                CommandCard = new CommandCardElement[] { new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Stop },
                    new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Hold_Position },
                    new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Attack } },
                Hotkey = Keys.D,
                CardBtnTexture = "Textures\\GUI\\Army\\HeavyChimera",
                Description = "HChimera_Descript",

                Easy_XP = 3,
                Normal_XP = 6,
                Hard_XP = 9,

                ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mExplosion,
                texType = TextureType.tt_Mech,
                EquipScale = 260,
                ModelName = "Models\\Army\\Animated\\Mech_HeavyChimera",
                EquipModelName = "Models\\Army\\Animated\\Mech_HeavyChimera",
            },
            #endregion
            #region Liberator
            new UnitType()
            {
                Unit_Name = "Liberator",
                Behavior = UnitBehavior.Vehicle,
                Unit_Identifier = TypeCollections.Unit_ID.Liberator,
                Cost = 600,
                PowerReq = 5,
                HP_Maximum = 350,
                Armor = 2,
                ProductionTime = 50,
                ViewRange = 35,
                UnitSize = 1,
                MovementSpeed = 600.0f,

                ModelScale = new Vector3(290),
                WalkAnimSpeed = 1.55f,
                RotateSpeed = 3.25f,
                RotationY = 225,
                WeaponSlots = 2,
                NoEquip = true,
                FoodReq = 5,
                IdleToResetTo = 2,

                CommandCard = new CommandCardElement[] { new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Stop },
                    new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Hold_Position },
                    new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Attack } },
                Hotkey = Keys.E,
                CardBtnTexture = "Textures\\GUI\\Army\\Chimera",
                Description = "Liberator_Descript",

                Easy_XP = 4,
                Normal_XP = 8,
                Hard_XP = 12,

                ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mExplosion,
                texType = TextureType.tt_Mech,
                EquipScale = 260,
                ModelName = "Models\\Army\\Mech_HeavyChimera",
                EquipModelName = "Models\\Army\\Mech_HeavyChimera",
            },
            #endregion
            #region Shardium
            new UnitType()
            {
                Unit_Name = "Shardium",
                Behavior = UnitBehavior.Neutral,
                Unit_Identifier = TypeCollections.Unit_ID.Shardium,

                #region Typical Stats
                Cost = 0,
                PowerReq = 0,
                HP_Maximum = 2000,
                Armor = 0,
                ProductionTime = 0,
                ViewRange = 0,
                UnitSize = 1,
                ModelScale = new Vector3(5.0f),
                RotationY = 225,
                FoodReq = 0,
                #endregion

                texType = TextureType.tt_Shardium,
                ModelName = "Models\\Decor\\Shardium",
                EquipModelName = "Models\\Decor\\Shardium",
            },
            #endregion
            #region A_Vehicle_Turret
            new UnitType()
            {
                Unit_Name = "A_Vehicle_Turret",
                Behavior = UnitBehavior.Building,
                Unit_Identifier = TypeCollections.Unit_ID.A_Vehicle_Turret,
                IsTurret = true,
                Cost = 300,
                PowerReq = 1,
                HP_Maximum = 260,
                Armor = 1,
                ProductionTime = 20,
                ViewRange = 35,
                UnitSize = 1,
                ModelScale = new Vector3(35),
                RotationY = 225,
                RotateSpeed = 3.25f,
                WeaponSlots = 1,
                RotateModifier = 180,
                CommandCard = new CommandCardElement[] { new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Self_Destruct } },
                Hotkey = Keys.W,
                CardBtnTexture = "Textures\\GUI\\Buildings\\A_Vehicle_Turret",
                Description = "T_AV_Descript",

                Easy_XP = 1,
                Normal_XP = 2,
                Hard_XP = 4,

                ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mExplosion,

                texType = TextureType.tt_AV_Turret,
                Compl_0 = "Models\\Buildings\\A_Vehicle_Turret\\0",
                Compl_1 = "Models\\Buildings\\A_Vehicle_Turret\\1",
                Compl_2 = "Models\\Buildings\\A_Vehicle_Turret\\2",
                ModelName = "Models\\Buildings\\A_Vehicle_Turret\\Completed",
                EquipModelName = "Models\\Buildings\\A_Vehicle_Turret\\Completed",
            },
            #endregion
            #region A_Infantry_Turret
            new UnitType()
            {
                Unit_Name = "A_Infantry_Turret",
                Behavior = UnitBehavior.Building,
                Unit_Identifier = TypeCollections.Unit_ID.A_Infantry_Turret,
                IsTurret = true,
                Cost = 300,
                PowerReq = 1,
                HP_Maximum = 260,
                Armor = 1,
                ProductionTime = 20,
                ViewRange = 35,
                UnitSize = 1,
                ModelScale = new Vector3(50),
                RotationY = 225,
                RotateSpeed = 3.25f,
                WeaponSlots = 1,
                RotateModifier = 180,
                CommandCard = new CommandCardElement[] { new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Self_Destruct } },
                Hotkey = Keys.F,
                CardBtnTexture = "Textures\\GUI\\Buildings\\A_Infantry_Turret",
                Description = "T_AI_Descript",

                Easy_XP = 1,
                Normal_XP = 2,
                Hard_XP = 4,

                ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mExplosion,

                texType = TextureType.tt_AI_Turret,
                Compl_0 = "Models\\Buildings\\A_Infantry_Turret\\0",
                Compl_1 = "Models\\Buildings\\A_Infantry_Turret\\1",
                Compl_2 = "Models\\Buildings\\A_Infantry_Turret\\2",
                ModelName = "Models\\Buildings\\A_Infantry_Turret\\Completed",
                EquipModelName = "Models\\Buildings\\A_Infantry_Turret\\Completed",
            },
            #endregion
            #region Trooper
            new UnitType()
            {
                Unit_Name = "Trooper",
                Behavior = UnitBehavior.Infantry,
                Unit_Identifier = TypeCollections.Unit_ID.Trooper,
                Cost = 65,
                PowerReq = 0,
                HP_Maximum = 68,
                Armor = 0,
                ProductionTime = 15,
                ViewRange = 35,
                UnitSize = 1,
                MovementSpeed = 400.0f,

                ModelScale = new Vector3(1100),
                RotateSpeed = 7.25f,
                WalkAnimSpeed = 1.95f,
                RotationY = 225,
                RotateModifier = 180,
                WeaponSlots = 1,
                FoodReq = 1,
                SoundAmount = 12,
                Animated = true,
                NoEquip = true,
                
                WepTransform = new Vector3(0,0,0.5f), //gun placement on model.
                IdleToResetTo = 1,
                CommandCard = new CommandCardElement[] { new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Stop },
                    new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Hold_Position },
                    new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Attack } },
                Hotkey = Keys.D,
                CardBtnTexture = "Textures\\GUI\\Army\\Trooper",
                Description = "Trooper_Descript",

                Easy_XP = 1,
                Normal_XP = 2,
                Hard_XP = 3,

                AnimatedDeath = true,
                ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mBlood,

                texType = TextureType.tt_Trooper,
                ModelName = "Models\\Army\\Animated\\Trooper",
                EquipModelName = "Models\\Army\\Animated\\Trooper",
            },
            #endregion
            #region Scout
            new UnitType()
            {
                Unit_Name = "Scout",
                Behavior = UnitBehavior.Vehicle,
                Unit_Identifier = TypeCollections.Unit_ID.Scout,
                Cost = 70,
                PowerReq = 0,
                HP_Maximum = 90,
                Armor = 1,
                ProductionTime = 18,
                ViewRange = 55,
                UnitSize = 1,
                MovementSpeed = 300.0f,

                ModelScale = new Vector3(2.8f),
                RotateSpeed = 8.25f,
                TankHeadRotSpeed = 3.25f,
                WalkAnimSpeed = 1.95f,
                RotationY = 225,
                RotateModifier = 180,
                WeaponSlots = 1,
                FoodReq = 1,
                SoundAmount = 12,
                Animated = false,

                //Tank model priorities:
                texType = TextureType.tt_Tank,
                ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mExplosion,
                IsTankModel = true,
                EquipScale = 2,
                FixedTurretY = 15,
                
                WepTransform = new Vector3(0, 9.0f, -4f), //gun placement on model.

                CommandCard = new CommandCardElement[] { new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Stop },
                    new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Hold_Position },
                    new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Attack } },
                Hotkey = Keys.S,
                CardBtnTexture = "Textures\\GUI\\Army\\Scout",
                Description = "Scout_Descript",

                Easy_XP = 1,
                Normal_XP = 2,
                Hard_XP = 3,

                ModelName = "Models\\Army\\Scout\\Scout_Body",
                TireModelName = "Models\\Army\\Scout\\Scout_Tire",
                HeadModelName = "Models\\Army\\Scout\\Scout_Head",
                EquipModelName = "Models\\Army\\Scout_Equip", //For equip purposes
            },
            #endregion
            #region LightTank
            new UnitType()
            {
                Unit_Name = "LTank",
                Behavior = UnitBehavior.Vehicle,
                Unit_Identifier = TypeCollections.Unit_ID.Light_Tank,
                Cost = 125,
                PowerReq = 0,
                HP_Maximum = 100,
                Armor = 3,
                ProductionTime = 25,
                ViewRange = 35,
                UnitSize = 1,
                MovementSpeed = 400.0f,

                ModelScale = new Vector3(1.7f),
                RotateSpeed = 8.25f,
                TankHeadRotSpeed = 3.25f,
                WalkAnimSpeed = 1.95f,
                RotationY = 225,
                RotateModifier = 180,
                WeaponSlots = 1,
                FoodReq = 1,
                SoundAmount = 12,
                Animated = false,

                //Tank model priorities:
                texType = TextureType.tt_Tank,
                ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mExplosion,
                IsTankModel = true,
                EquipScale = 1.5f,
                FixedTurretY = 23,

                WepTransform = new Vector3(0, 6.0f, -12), //gun placement on model.

                CommandCard = new CommandCardElement[] { new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Stop },
                    new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Hold_Position },
                    new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Attack } },
                Hotkey = Keys.T,
                CardBtnTexture = "Textures\\GUI\\Army\\LTank",
                Description = "LTank_Descript",

                Easy_XP = 1,
                Normal_XP = 2,
                Hard_XP = 3,

                ModelName = "Models\\Army\\LTank\\LTank_Body",
                TireModelName = "Models\\Army\\LTank\\LTank_Tire",
                HeadModelName = "Models\\Army\\LTank\\LTank_Head",
                EquipModelName = "Models\\Army\\LTank_Equip", //For equip purposes
            },
            #endregion
            #region Fighter
            new UnitType()
            {
                Unit_Name = "Fighter",
                Behavior = UnitBehavior.Airborne,
                Unit_Identifier = TypeCollections.Unit_ID.Fighter,
                Cost = 125,
                PowerReq = 0,
                HP_Maximum = 110,
                Armor = 0,
                ProductionTime = 25,
                ViewRange = 35,
                UnitSize = 1,
                MovementSpeed = 320.0f,

                ModelScale = new Vector3(0.2f),
                RotateSpeed = 5.25f,
                TankHeadRotSpeed = 3.25f,
                WalkAnimSpeed = 1.95f,
                RotationY = 225,
                WeaponSlots = 2,
                FoodReq = 2,
                SoundAmount = 12,
                Animated = false,

                WepTransform = new Vector3(100,-48,60), //gun placement on model.
                WepTransform2 = new Vector3(-100, -48, 60),

                CommandCard = new CommandCardElement[] { new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Stop },
                    new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Hold_Position },
                    new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Attack } },
                Hotkey = Keys.F,
                CardBtnTexture = "Textures\\GUI\\Army\\Fighter",
                Description = "Fighter_Descript",

                Easy_XP = 1,
                Normal_XP = 2,
                Hard_XP = 3,

                //Fighter model priorities:
                ThrusterPos = new Vector3[]{ new Vector3(-44,-2,150), new Vector3(44,-2,150)},
                texType = TextureType.tt_Fighter,
                
                ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mAirStartExplo,
                EquipScale = 0.35f,
                FixedTurretY = 10,

                ModelName = "Models\\Army\\Airborne\\Fighter",
                EquipModelName = "Models\\Army\\Airborne\\Fighter", //For equip purposes
            },
            #endregion
            #region Bomber
            new UnitType()
            {
                Unit_Name = "Bomber",
                Behavior = UnitBehavior.Airborne,
                Unit_Identifier = TypeCollections.Unit_ID.Bomber,
                Cost = 195,
                PowerReq = 0,
                HP_Maximum = 175,
                Armor = 1,
                ProductionTime = 40,
                ViewRange = 35,
                UnitSize = 1,
                MovementSpeed = 420.0f,

                ModelScale = new Vector3(0.2f),
                RotateSpeed = 5.25f,
                TankHeadRotSpeed = 3.25f,
                WalkAnimSpeed = 1.95f,
                RotationY = 225,
                WeaponSlots = 1,
                FoodReq = 2,
                SoundAmount = 12,
                Animated = false,
                NoEquip = true,

                WepTransform = new Vector3(100, -48, 60), //gun placement on model.
                WepTransform2 = new Vector3(-100, -48, 60),

                CommandCard = new CommandCardElement[] { new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Stop },
                    new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Hold_Position },
                    new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Attack } },
                Hotkey = Keys.B,
                CardBtnTexture = "Textures\\GUI\\Army\\Bomber",
                Description = "Bomber_Descript",

                Easy_XP = 2,
                Normal_XP = 4,
                Hard_XP = 6,

                texType = TextureType.tt_Bomber,

                ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mAirStartExplo,
                EquipScale = 0.35f,
                FixedTurretY = 10,

                ModelName = "Models\\Army\\Airborne\\Bomber",
                EquipModelName = "Models\\Army\\Airborne\\Bomber", //For equip purposes
            },
            #endregion
            #region Heavy_Fighter
            new UnitType()
            {
                Unit_Name = "Heavy_Fighter",
                Behavior = UnitBehavior.Airborne,
                Unit_Identifier = TypeCollections.Unit_ID.Heavy_Fighter,
                Cost = 200,
                PowerReq = 0,
                HP_Maximum = 130,
                Armor = 1,
                ProductionTime = 25,
                ViewRange = 35,
                UnitSize = 1,
                MovementSpeed = 320.0f,

                ModelScale = new Vector3(0.18f),
                RotateSpeed = 5.25f,
                TankHeadRotSpeed = 3.25f,
                WalkAnimSpeed = 1.95f,
                RotationY = 225,
                WeaponSlots = 2,
                FoodReq = 2,
                SoundAmount = 12,
                Animated = false,

                WepTransform = new Vector3(100, -48, 60), //gun placement on model.
                WepTransform2 = new Vector3(-100, -48, 60),

                CommandCard = new CommandCardElement[] { new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Stop },
                    new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Hold_Position },
                    new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Attack } },
                Hotkey = Keys.F,
                CardBtnTexture = "Textures\\GUI\\Army\\HeavyFighter",
                Description = "Heavy_Fighter_Descript",

                Easy_XP = 2,
                Normal_XP = 4,
                Hard_XP = 6,

                //Fighter model priorities:

                texType = TextureType.tt_HeavyFighter,

                ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mAirStartExplo,
                EquipScale = 0.35f,
                FixedTurretY = 10,

                ModelName = "Models\\Army\\Airborne\\HeavyFighter",
                EquipModelName = "Models\\Army\\Airborne\\HeavyFighter", //For equip purposes
            },
            #endregion
            #region Vanguard
            new UnitType()
            {
                Unit_Name = "Vanguard",
                Behavior = UnitBehavior.Vehicle,
                Unit_Identifier = TypeCollections.Unit_ID.Vanguard,
                Cost = 375,
                PowerReq = 0,
                HP_Maximum = 175,
                Armor = 2,
                ProductionTime = 35,
                ViewRange = 30,
                UnitSize = 1,
                MovementSpeed = 500.0f,

                ModelScale = new Vector3(2.8f),
                RotateSpeed = 8.25f,
                TankHeadRotSpeed = 3.25f,
                RotationY = 225,
                WeaponSlots = 1,
                RotateModifier = 180,
                NoEquip = true,
                FoodReq = 2,
                SoundAmount = 12,
                Animated = false,

                //Tank model priorities:
                texType = TextureType.tt_Vanguard,
                ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mExplosion,
                IsTankModel = true,
                
                WepTransform = new Vector3(0, 10.0f, 0f), //gun placement on model.

                CommandCard = new CommandCardElement[] { new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Stop } },
                Hotkey = Keys.V,
                CardBtnTexture = "Textures\\GUI\\Army\\Vanguard",
                Description = "Vanguard_Descript",

                ShotDelay = 55,

                Easy_XP = 3,
                Normal_XP = 6,
                Hard_XP = 9,

                ModelName = "Models\\Army\\Vanguard\\Vanguard_Body",
                TireModelName = "Models\\Army\\Vanguard\\Vanguard_Tire",
                HeadModelName = "Models\\Army\\Vanguard\\Vanguard_Head",
                EquipModelName = "Models\\Army\\Vanguard\\Vanguard_Body", //For equip purposes
            },
            #endregion
            #region Air Turret Center
            new UnitType()
            {
                Unit_Name = "A_Air_Turret",
                Behavior = UnitBehavior.Building,
                Unit_Identifier = TypeCollections.Unit_ID.A_Air_Turret,
                IsTurret = true,
                Cost = 300,
                PowerReq = 1,
                HP_Maximum = 260,
                Armor = 1,
                ProductionTime = 20,
                ViewRange = 35,
                UnitSize = 1,
                ModelScale = new Vector3(35),
                RotationY = 225,
                RotateSpeed = 3.25f,
                WeaponSlots = 1,
                RotateModifier = 180,
                CommandCard = new CommandCardElement[] { new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Self_Destruct } },
                Hotkey = Keys.A,
                CardBtnTexture = "Textures\\GUI\\Buildings\\A_Air_Turret",
                Description = "T_AA_Descript",

                Easy_XP = 1,
                Normal_XP = 2,
                Hard_XP = 4,

                ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mExplosion,

                texType = TextureType.tt_AA_Turret,
                Compl_0 = "Models\\Buildings\\A_Air_Turret\\0",
                Compl_1 = "Models\\Buildings\\A_Air_Turret\\1",
                Compl_2 = "Models\\Buildings\\A_Air_Turret\\2",
                ModelName = "Models\\Buildings\\A_Air_Turret\\Completed",
                EquipModelName = "Models\\Buildings\\A_Air_Turret\\Completed",
            },
            #endregion
            #region Jenny_Reed
            new UnitType()
            {
                Unit_Name = "Jenny_Reed",
                Behavior = UnitBehavior.Infantry,
                Unit_Identifier = TypeCollections.Unit_ID.Jenny_Reed,
                Cost = 300,
                PowerReq = 0,
                HP_Maximum = 275,
                Armor = 0,
                ProductionTime = 15,
                ViewRange = 35,
                UnitSize = 1,
                MovementSpeed = 400.0f,

                ModelScale = new Vector3(1800f,1300,1300),
                RotateSpeed = 7.25f,
                WalkAnimSpeed = 1.95f,
                RotationY = 225,
                RotateModifier = 0,
                WeaponSlots = 1,
                FoodReq = 1,
                SoundAmount = 6,
                Animated = true,
                NoEquip = true,
                IsSpecialCharacter = true,

                WepTransform = new Vector3(0,0,0.5f), //gun placement on model.
                IdleToResetTo = 1,
                CommandCard = new CommandCardElement[] { new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Stop },
                    new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Hold_Position },
                    new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Attack } },
                Hotkey = Keys.J,
                CardBtnTexture = "Textures\\GUI\\Army\\Trooper",
                Description = "Jenny_Descript",

                Easy_XP = 3,
                Normal_XP = 6,
                Hard_XP = 9,

                Transform = new Vector3(0,-30,0),

                AnimatedDeath = true,
                ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mBlood,

                texType = TextureType.tt_Jenny,
                ModelName = "Models\\Army\\Animated\\Crew_Girl_No_Gun",
                EquipModelName = "Models\\Army\\Animated\\Crew_Girl_No_Gun",
            },
            #endregion
            #region Daniel_Hanson
            new UnitType()
            {
                Unit_Name = "Daniel_Hanson",
                Behavior = UnitBehavior.Infantry,
                Unit_Identifier = TypeCollections.Unit_ID.Daniel_Hanson,
                Cost = 300,
                PowerReq = 0,
                HP_Maximum = 275,
                Armor = 0,
                ProductionTime = 15,
                ViewRange = 35,
                UnitSize = 1,
                MovementSpeed = 550.0f,

                ModelScale = new Vector3(0.025f, 0.022f, 0.022f),
                RotateSpeed = 7.25f,
                WalkAnimSpeed = 1.95f,
                RotationY = 225,
                RotateModifier = 0,
                WeaponSlots = 1,
                FoodReq = 1,
                SoundAmount = 0,
                Animated = true,
                NoEquip = true,
                IsSpecialCharacter = true,

                WepTransform = new Vector3(0, 0, 0.5f), //gun placement on model.
                IdleToResetTo = 2,
                Hotkey = Keys.D,
                CardBtnTexture = "Textures\\GUI\\Army\\Trooper",
                Description = "Daniel_Descript",

                Easy_XP = 3,
                Normal_XP = 6,
                Hard_XP = 9,

                Transform = new Vector3(0, 0, 0),

                AnimatedDeath = true,
                ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mBlood,

                texType = TextureType.tt_Daniel,
                ModelName = "Models\\Army\\Animated\\Crew_Man_No_Gun",
                EquipModelName = "Models\\Army\\Animated\\Crew_Man_No_Gun",
            },
            #endregion
            #region Crew_0
            new UnitType()
            {
                Unit_Name = "Crew_0",
                Behavior = UnitBehavior.Infantry,
                Unit_Identifier = TypeCollections.Unit_ID.Crew_0,
                Cost = 300,
                PowerReq = 0,
                HP_Maximum = 275,
                Armor = 0,
                ProductionTime = 15,
                ViewRange = 35,
                UnitSize = 1,
                MovementSpeed = 550.0f,

                ModelScale = new Vector3(0.025f, 0.022f, 0.022f),
                RotateSpeed = 7.25f,
                WalkAnimSpeed = 1.95f,
                RotationY = 225,
                RotateModifier = 0,
                WeaponSlots = 1,
                FoodReq = 1,
                SoundAmount = 0,
                Animated = true,
                NoEquip = true,
                IsSpecialCharacter = true,

                WepTransform = new Vector3(0, 0, 0.5f), //gun placement on model.
                IdleToResetTo = 2,
                CardBtnTexture = "Textures\\GUI\\Army\\Trooper",
                Description = "Daniel_Descript",

                Easy_XP = 3,
                Normal_XP = 6,
                Hard_XP = 9,

                Transform = new Vector3(0, 0, 0),

                AnimatedDeath = true,
                ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mBlood,

                texType = TextureType.tt_Crew0,
                ModelName = "Models\\Army\\Animated\\Crew_Man_No_Gun",
                EquipModelName = "Models\\Army\\Animated\\Crew_Man_No_Gun",
            },
            #endregion
            #region Crew_1
            new UnitType()
            {
                Unit_Name = "Crew_1",
                Behavior = UnitBehavior.Infantry,
                Unit_Identifier = TypeCollections.Unit_ID.Crew_1,
                Cost = 300,
                PowerReq = 0,
                HP_Maximum = 275,
                Armor = 0,
                ProductionTime = 15,
                ViewRange = 35,
                UnitSize = 1,
                MovementSpeed = 550.0f,

                ModelScale = new Vector3(0.025f, 0.022f, 0.022f),
                RotateSpeed = 7.25f,
                WalkAnimSpeed = 1.95f,
                RotationY = 90,
                RotateModifier = 0,
                WeaponSlots = 1,
                FoodReq = 1,
                SoundAmount = 0,
                Animated = true,
                NoEquip = true,
                IsSpecialCharacter = true,

                WepTransform = new Vector3(0, 0, 0.5f), //gun placement on model.
                IdleToResetTo = 2,
                CardBtnTexture = "Textures\\GUI\\Army\\Trooper",
                Description = "Daniel_Descript",

                Easy_XP = 3,
                Normal_XP = 6,
                Hard_XP = 9,

                Transform = new Vector3(0, 0, 0),

                AnimatedDeath = true,
                ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mBlood,

                texType = TextureType.tt_Crew1,
                ModelName = "Models\\Army\\Animated\\Crew_Man_Sitting",
                EquipModelName = "Models\\Army\\Animated\\Crew_Man_Sitting",
            },
            #endregion
            #region Crew_2
            new UnitType()
            {
                Unit_Name = "Crew_2",
                Behavior = UnitBehavior.Infantry,
                Unit_Identifier = TypeCollections.Unit_ID.Crew_2,
                Cost = 300,
                PowerReq = 0,
                HP_Maximum = 275,
                Armor = 0,
                ProductionTime = 15,
                ViewRange = 35,
                UnitSize = 1,
                MovementSpeed = 550.0f,

                ModelScale = new Vector3(0.025f, 0.022f, 0.022f),
                RotateSpeed = 7.25f,
                WalkAnimSpeed = 1.95f,
                RotationY = 90,
                RotateModifier = 0,
                WeaponSlots = 1,
                FoodReq = 1,
                SoundAmount = 0,
                Animated = true,
                NoEquip = true,
                IsSpecialCharacter = true,

                WepTransform = new Vector3(0, 0, 0.5f), //gun placement on model.
                Hotkey = Keys.J,
                CardBtnTexture = "Textures\\GUI\\Army\\Trooper",
                Description = "Daniel_Descript",

                Easy_XP = 3,
                Normal_XP = 6,
                Hard_XP = 9,

                Transform = new Vector3(0, 0, 0),

                AnimatedDeath = true,
                ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mBlood,

                texType = TextureType.tt_Crew1,
                ModelName = "Models\\Army\\Animated\\Crew_Man_No_Gun",
                EquipModelName = "Models\\Army\\Animated\\Crew_Man_No_Gun",
            },
            #endregion
            #region Crew_3
            new UnitType()
            {
                Unit_Name = "Crew_3",
                Behavior = UnitBehavior.Infantry,
                Unit_Identifier = TypeCollections.Unit_ID.Crew_3,
                Cost = 300,
                PowerReq = 0,
                HP_Maximum = 275,
                Armor = 0,
                ProductionTime = 15,
                ViewRange = 35,
                UnitSize = 1,
                MovementSpeed = 400.0f,

                ModelScale = new Vector3(1800f, 1300, 1300),
                RotateSpeed = 7.25f,
                WalkAnimSpeed = 1.95f,
                RotationY = 225,
                RotateModifier = 0,
                WeaponSlots = 1,
                FoodReq = 1,
                SoundAmount = 6,
                Animated = true,
                NoEquip = true,
                IsSpecialCharacter = true,

                WepTransform = new Vector3(0, 0, 0.5f), //gun placement on model.
                IdleToResetTo = 1,
                CardBtnTexture = "Textures\\GUI\\Army\\Trooper",
                Description = "Jenny_Descript",

                Easy_XP = 3,
                Normal_XP = 6,
                Hard_XP = 9,

                Transform = new Vector3(0, -30, 0),

                AnimatedDeath = true,
                ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mBlood,

                texType = TextureType.tt_Crew2,
                ModelName = "Models\\Army\\Animated\\Crew_Girl_No_Gun",
                EquipModelName = "Models\\Army\\Animated\\Crew_Girl_No_Gun",
            },
            #endregion
            #region Jeffrey Donovan
            new UnitType()
            {
                Unit_Name = "Jeffrey_Donovan",
                Behavior = UnitBehavior.Infantry,
                Unit_Identifier = TypeCollections.Unit_ID.Jeffrey_Donovan,
                Cost = 300,
                PowerReq = 0,
                HP_Maximum = 275,
                Armor = 0,
                ProductionTime = 15,
                ViewRange = 35,
                UnitSize = 1,
                MovementSpeed = 550.0f,

                ModelScale = new Vector3(0.024f, 0.022f, 0.022f),
                RotateSpeed = 7.25f,
                WalkAnimSpeed = 1.95f,
                RotationY = 180,
                RotateModifier = 0,
                WeaponSlots = 1,
                FoodReq = 1,
                SoundAmount = 0,
                Animated = true,
                NoEquip = true,
                IsSpecialCharacter = true,

                WepTransform = new Vector3(0, 0, 0.5f), //gun placement on model.
                IdleToResetTo = 2,
                Hotkey = Keys.O,
                CardBtnTexture = "Textures\\GUI\\Army\\Trooper",
                Description = "Daniel_Descript",

                Easy_XP = 3,
                Normal_XP = 6,
                Hard_XP = 9,

                Transform = new Vector3(0, 0, 0),

                AnimatedDeath = true,
                ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mBlood,

                texType = TextureType.tt_Donovan,
                ModelName = "Models\\Army\\Animated\\Crew_Man_No_Gun",
                EquipModelName = "Models\\Army\\Animated\\Crew_Man_No_Gun",
            },
            #endregion
            #region Crew_4
            new UnitType()
            {
                Unit_Name = "Crew_4",
                Behavior = UnitBehavior.Infantry,
                Unit_Identifier = TypeCollections.Unit_ID.Crew_4,
                Cost = 300,
                PowerReq = 0,
                HP_Maximum = 275,
                Armor = 0,
                ProductionTime = 15,
                ViewRange = 35,
                UnitSize = 1,
                MovementSpeed = 550.0f,

                ModelScale = new Vector3(0.023f, 0.022f, 0.022f),
                RotateSpeed = 7.25f,
                WalkAnimSpeed = 1.95f,
                RotationY = 90,
                RotateModifier = 0,
                WeaponSlots = 1,
                FoodReq = 1,
                SoundAmount = 0,
                Animated = true,
                NoEquip = true,
                IsSpecialCharacter = true,

                WepTransform = new Vector3(0, 0, 0.5f), //gun placement on model.
                IdleToResetTo = 2,
                CardBtnTexture = "Textures\\GUI\\Army\\Trooper",
                Description = "Daniel_Descript",

                Easy_XP = 3,
                Normal_XP = 6,
                Hard_XP = 9,

                Transform = new Vector3(0,0,0),


                AnimatedDeath = true,
                ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mBlood,

                texType = TextureType.tt_Crew3,
                ModelName = "Models\\Army\\Animated\\Crew_Man_No_Gun",
                EquipModelName = "Models\\Army\\Animated\\Crew_Man_No_Gun",
            },
            #endregion
            #region Cole Madsen
            new UnitType()
            {
                Unit_Name = "Cole_Madsen",
                Behavior = UnitBehavior.Infantry,
                Unit_Identifier = TypeCollections.Unit_ID.Cole_Madsen,
                Cost = 300,
                PowerReq = 0,
                HP_Maximum = 50,
                Armor = 0,
                ProductionTime = 15,
                ViewRange = 35,
                UnitSize = 1,
                MovementSpeed = 550.0f,

                ModelScale = new Vector3(0.025f, 0.022f, 0.022f),
                RotateSpeed = 7.25f,
                WalkAnimSpeed = 1.95f,
                RotationY = 180,
                RotateModifier = 0,
                WeaponSlots = 1,
                FoodReq = 1,
                SoundAmount = 0,
                Animated = true,
                NoEquip = true,
                IsSpecialCharacter = true,

                WepTransform = new Vector3(0, 0, 0.5f), //gun placement on model.
                IdleToResetTo = 2,
                Hotkey = Keys.O,
                CardBtnTexture = "Textures\\GUI\\Army\\Trooper",
                Description = "Daniel_Descript",

                Easy_XP = 3,
                Normal_XP = 6,
                Hard_XP = 9,

                Transform = new Vector3(0, 0, 0),

                AnimatedDeath = true,
                ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mBlood,

                texType = TextureType.tt_Cole,
                ModelName = "Models\\Army\\Animated\\Crew_Man_No_Gun",
                EquipModelName = "Models\\Army\\Animated\\Crew_Man_No_Gun",
            },
            #endregion
            #region Sitting_Guy
            new UnitType()
            {
                Unit_Name = "Sitting_Guy",
                Behavior = UnitBehavior.Infantry,
                Unit_Identifier = TypeCollections.Unit_ID.Sitting_Guy,
                Cost = 300,
                PowerReq = 0,
                HP_Maximum = 275,
                Armor = 0,
                ProductionTime = 15,
                ViewRange = 35,
                UnitSize = 1,
                MovementSpeed = 550.0f,

                ModelScale = new Vector3(0.023f, 0.020f, 0.020f),
                Transform = new Vector3(55,0,0),
                RotateSpeed = 7.25f,
                WalkAnimSpeed = 1.95f,
                RotationY = 90,
                RotateModifier = 0,
                WeaponSlots = 1,
                FoodReq = 1,
                SoundAmount = 0,
                Animated = true,
                NoEquip = true,
                IsSpecialCharacter = true,

                WepTransform = new Vector3(0, 0, 0.5f), //gun placement on model.
                IdleToResetTo = 2,
                Hotkey = Keys.O,
                CardBtnTexture = "Textures\\GUI\\Army\\Trooper",
                Description = "Daniel_Descript",

                Easy_XP = 3,
                Normal_XP = 6,
                Hard_XP = 9,

                AnimatedDeath = true,
                ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mBlood,

                texType = TextureType.tt_Crew1,
                ModelName = "Models\\Army\\Animated\\Crew_Man_Chair",
                EquipModelName = "Models\\Army\\Animated\\Crew_Man_Chair",
            },
            #endregion
            #region Sitting_Guy_2
            new UnitType()
            {
                Unit_Name = "Sitting_Guy_2",
                Behavior = UnitBehavior.Infantry,
                Unit_Identifier = TypeCollections.Unit_ID.Sitting_Guy,
                Cost = 300,
                PowerReq = 0,
                HP_Maximum = 275,
                Armor = 0,
                ProductionTime = 15,
                ViewRange = 35,
                UnitSize = 1,
                MovementSpeed = 550.0f,

                ModelScale = new Vector3(0.023f, 0.020f, 0.020f),
                Transform = new Vector3(55, 0, 0),
                RotateSpeed = 7.25f,
                WalkAnimSpeed = 1.95f,
                RotationY = 90,
                RotateModifier = 0,
                WeaponSlots = 1,
                FoodReq = 1,
                SoundAmount = 0,
                Animated = true,
                NoEquip = true,
                IsSpecialCharacter = true,

                WepTransform = new Vector3(0, 0, 0.5f), //gun placement on model.
                IdleToResetTo = 2,
                Hotkey = Keys.O,
                CardBtnTexture = "Textures\\GUI\\Army\\Trooper",
                Description = "Daniel_Descript",

                Easy_XP = 3,
                Normal_XP = 6,
                Hard_XP = 9,

                AnimatedDeath = true,
                ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mBlood,

                texType = TextureType.tt_Crew3,
                ModelName = "Models\\Army\\Animated\\Crew_Man_Chair",
                EquipModelName = "Models\\Army\\Animated\\Crew_Man_Chair",
            },
            #endregion
            #region Sitting_Guy_3
            new UnitType()
            {
                Unit_Name = "Sitting_Guy_3",
                Behavior = UnitBehavior.Infantry,
                Unit_Identifier = TypeCollections.Unit_ID.Sitting_Guy,
                Cost = 300,
                PowerReq = 0,
                HP_Maximum = 275,
                Armor = 0,
                ProductionTime = 15,
                ViewRange = 35,
                UnitSize = 1,
                MovementSpeed = 550.0f,

                ModelScale = new Vector3(0.023f, 0.020f, 0.020f),
                Transform = new Vector3(95, 0, 0),
                RotateSpeed = 7.25f,
                WalkAnimSpeed = 1.95f,
                RotationY = 90,
                RotateModifier = 0,
                WeaponSlots = 1,
                FoodReq = 1,
                SoundAmount = 0,
                Animated = true,
                NoEquip = true,
                IsSpecialCharacter = true,

                WepTransform = new Vector3(0, 0, 0.5f), //gun placement on model.
                IdleToResetTo = 2,
                Hotkey = Keys.O,
                CardBtnTexture = "Textures\\GUI\\Army\\Trooper",
                Description = "Daniel_Descript",

                Easy_XP = 3,
                Normal_XP = 6,
                Hard_XP = 9,

                AnimatedDeath = true,
                ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mBlood,

                texType = TextureType.tt_Crew0,
                ModelName = "Models\\Army\\Animated\\Crew_Man_Chair",
                EquipModelName = "Models\\Army\\Animated\\Crew_Man_Chair",
            },
            #endregion
            #region Sitting_Guy_4
            new UnitType()
            {
                Unit_Name = "Sitting_Guy_4",
                Behavior = UnitBehavior.Infantry,
                Unit_Identifier = TypeCollections.Unit_ID.Sitting_Guy,
                Cost = 300,
                PowerReq = 0,
                HP_Maximum = 275,
                Armor = 0,
                ProductionTime = 15,
                ViewRange = 35,
                UnitSize = 1,
                MovementSpeed = 550.0f,

                ModelScale = new Vector3(0.023f, 0.020f, 0.020f),
                Transform = new Vector3(66, 0, -2),
                RotateSpeed = 7.25f,
                WalkAnimSpeed = 1.95f,
                RotationY = 90,
                RotateModifier = 0,
                WeaponSlots = 1,
                FoodReq = 1,
                SoundAmount = 0,
                Animated = true,
                NoEquip = true,
                IsSpecialCharacter = true,

                WepTransform = new Vector3(0, 0, 0.5f), //gun placement on model.
                IdleToResetTo = 2,
                Hotkey = Keys.O,
                CardBtnTexture = "Textures\\GUI\\Army\\Trooper",
                Description = "Daniel_Descript",

                Easy_XP = 3,
                Normal_XP = 6,
                Hard_XP = 9,

                AnimatedDeath = true,
                ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mBlood,

                texType = TextureType.tt_Crew1,
                ModelName = "Models\\Army\\Animated\\Crew_Man_Chair",
                EquipModelName = "Models\\Army\\Animated\\Crew_Man_Chair",
            },
            #endregion
            #region Jamming_Node
            new UnitType()
        {
            Unit_Name = "Jamming_Node",
            Behavior = UnitBehavior.Building,
            Unit_Identifier = TypeCollections.Unit_ID.Jamming_Node,
            Cost = 250,
            PowerReq = 0,
            HP_Maximum = 450,
            Armor = 1,
            ProductionTime = 20,
            ViewRange = 25,
            UnitSize = 3,
            ModelScale = new Vector3(3.5f),
            RotationY = 225,
            CommandCard = new CommandCardElement[] { new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Self_Destruct } },
            Hotkey = Keys.J,
            CardBtnTexture = "Textures\\GUI\\Buildings\\Jamming_Node",
            Description = "JM_Descript",

            Easy_XP = 2,
            Normal_XP = 4,
            Hard_XP = 8,

            ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mBuildingExplosionSm,

            texType = TextureType.tt_Building1,
            Compl_0 = "Models\\Buildings\\Power_Plant\\0",
            Compl_1 = "Models\\Buildings\\Power_Plant\\1",
            Compl_2 = "Models\\Buildings\\Power_Plant\\2",
            ModelName = "Models\\Buildings\\Jamming_Node",
            EquipModelName = "Models\\Buildings\\Jamming_Node",
            ShadowName = "TCenterShadow",
        },
            #endregion
            #region Sentinel
            new UnitType()
            {
                Unit_Name = "Sentinel",
                Behavior = UnitBehavior.Infantry,
                Unit_Identifier = TypeCollections.Unit_ID.Sentinel,
                Cost = 275,
                PowerReq = 0,
                HP_Maximum = 125,
                Armor = 1,
                ProductionTime = 15,
                ViewRange = 35,
                UnitSize = 1,
                MovementSpeed = 400.0f,

                ModelScale = new Vector3(15),
                RotateSpeed = 7.25f,
                WalkAnimSpeed = 1.95f,
                RotationY = 225,
                WeaponSlots = 1,
                FoodReq = 1,
                SoundAmount = 4,
                Animated = true,
                NoEquip = true,

                WepTransform = new Vector3(0, 0, 0.5f), //gun placement on model.
                IdleToResetTo = 1,
                CommandCard = new CommandCardElement[] { new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Stop },
                    new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Hold_Position },
                    new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Attack } },
                Hotkey = Keys.D,
                CardBtnTexture = "Textures\\GUI\\Army\\Sentinel",
                Description = "Sentinel_Descript",

                Easy_XP = 4,
                Normal_XP = 8,
                Hard_XP = 12,
                IsSpecialCharacter = true,

                AnimatedDeath = true,
                ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mSentinelExplosion,

                texType = TextureType.tt_Sentinel,
                ModelName = "Models\\Army\\Animated\\Sentinel",
                EquipModelName = "Models\\Army\\Animated\\Sentinel",
            },
            #endregion
            #region Daniel_Hanson_Trooper
            new UnitType()
            {
                Unit_Name = "Daniel_Hanson_Trooper",
                Behavior = UnitBehavior.Infantry,
                Unit_Identifier = TypeCollections.Unit_ID.Daniel_Hanson_Trooper,
                Cost = 65,
                PowerReq = 0,
                HP_Maximum = 100,
                Armor = 1,
                ProductionTime = 15,
                ViewRange = 35,
                UnitSize = 1,
                MovementSpeed = 400.0f,

                ModelScale = new Vector3(1150),
                RotateSpeed = 7.25f,
                WalkAnimSpeed = 1.95f,
                RotationY = 225,
                RotateModifier = 180,
                WeaponSlots = 1,
                FoodReq = 1,
                SoundAmount = 12,
                Animated = true,
                NoEquip = true,

                WepTransform = new Vector3(0, 0, 0.5f), //gun placement on model.
                IdleToResetTo = 1,
                CommandCard = new CommandCardElement[] { new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Stop },
                    new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Hold_Position },
                    new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Attack } },
                Hotkey = Keys.D,
                CardBtnTexture = "Textures\\GUI\\Faces\\Daniel",
                Description = "Daniel_Descript",

                Easy_XP = 2,
                Normal_XP = 4,
                Hard_XP = 6,

                AnimatedDeath = true,
                ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mBlood,

                texType = TextureType.tt_Daniel_Trooper,
                ModelName = "Models\\Army\\Animated\\Trooper",
                EquipModelName = "Models\\Army\\Animated\\Trooper",
            },
            #endregion
            #region Catherine_Morgan
            new UnitType()
            {
                Unit_Name = "Catherine_Morgan",
                Behavior = UnitBehavior.Infantry,
                Unit_Identifier = TypeCollections.Unit_ID.Catherine_Morgan,
                Cost = 300,
                PowerReq = 0,
                HP_Maximum = 50,
                Armor = 0,
                ProductionTime = 15,
                ViewRange = 35,
                UnitSize = 1,
                MovementSpeed = 400.0f,

                ModelScale = new Vector3(1800f, 1300, 1300),
                RotateSpeed = 7.25f,
                WalkAnimSpeed = 1.95f,
                RotationY = 225,
                RotateModifier = 0,
                WeaponSlots = 1,
                FoodReq = 1,
                SoundAmount = 6,
                Animated = true,
                NoEquip = true,
                IsSpecialCharacter = true,

                WepTransform = new Vector3(0, 0, 0.5f), //gun placement on model.
                IdleToResetTo = 1,
                CommandCard = new CommandCardElement[] { new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Stop },
                    new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Hold_Position },
                    new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Attack } },
                Hotkey = Keys.J,
                CardBtnTexture = "Textures\\GUI\\Army\\Trooper",
                Description = "Jenny_Descript",

                Easy_XP = 3,
                Normal_XP = 6,
                Hard_XP = 9,

                Transform = new Vector3(0, -30, 0),

                AnimatedDeath = true,
                ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mBlood,

                texType = TextureType.tt_Catherine,
                ModelName = "Models\\Army\\Animated\\Crew_Girl_No_Gun",
                EquipModelName = "Models\\Army\\Animated\\Crew_Girl_No_Gun",
            },
            #endregion
            #region Sitting_Guy_5
            new UnitType()
            {
                Unit_Name = "Sitting_Guy_5",
                Behavior = UnitBehavior.Infantry,
                Unit_Identifier = TypeCollections.Unit_ID.Sitting_Guy,
                Cost = 300,
                PowerReq = 0,
                HP_Maximum = 275,
                Armor = 0,
                ProductionTime = 15,
                ViewRange = 35,
                UnitSize = 1,
                MovementSpeed = 550.0f,

                ModelScale = new Vector3(0.023f, 0.020f, 0.020f),
                Transform = new Vector3(60, 0, -14),
                RotateSpeed = 7.25f,
                WalkAnimSpeed = 1.95f,
                RotationY = 90,
                RotateModifier = 0,
                WeaponSlots = 1,
                FoodReq = 1,
                SoundAmount = 0,
                Animated = true,
                NoEquip = true,
                IsSpecialCharacter = true,

                WepTransform = new Vector3(0, 0, 0.5f), //gun placement on model.
                IdleToResetTo = 2,
                Hotkey = Keys.O,
                CardBtnTexture = "Textures\\GUI\\Army\\Trooper",
                Description = "Daniel_Descript",

                Easy_XP = 3,
                Normal_XP = 6,
                Hard_XP = 9,

                AnimatedDeath = true,
                ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mBlood,

                texType = TextureType.tt_Crew1,
                ModelName = "Models\\Army\\Animated\\Crew_Man_Chair",
                EquipModelName = "Models\\Army\\Animated\\Crew_Man_Chair",
            },
            #endregion
            #region Invisible_Unit
            new UnitType()
        {
            Unit_Name = "Invisible_Unit",
            Behavior = UnitBehavior.Building,
            Unit_Identifier = TypeCollections.Unit_ID.Invisible_Unit,
            Cost = 10,
            PowerReq = 0,
            HP_Maximum = 900000,
            Armor = 1000,
            ProductionTime = 20,
            ViewRange = 25,
            UnitSize = 1,
            ModelScale = Vector3.Zero,
            RotationY = 225,
            Hotkey = Keys.W,
            CardBtnTexture = "Textures\\GUI\\Buildings\\Jamming_Node",
            Description = "JM_Descript",

            Easy_XP = 2,
            Normal_XP = 4,
            Hard_XP = 8,

            ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mExplosion,
            texType = TextureType.tt_Building1,
            Compl_0 = "Models\\Buildings\\Power_Plant\\0",
            Compl_1 = "Models\\Buildings\\Power_Plant\\1",
            Compl_2 = "Models\\Buildings\\Power_Plant\\2",
            ModelName = "Models\\Buildings\\Jamming_Node",
            EquipModelName = "Models\\Buildings\\Jamming_Node",
            ShadowName = "TCenterShadow",
        },
            #endregion
            #region Heavy_Trooper
            new UnitType()
            {
                Unit_Name = "Heavy_Trooper",
                Behavior = UnitBehavior.Infantry,
                Unit_Identifier = TypeCollections.Unit_ID.Heavy_Trooper,
                Cost = 115,
                PowerReq = 0,
                HP_Maximum = 75,
                Armor = 1,
                ProductionTime = 25,
                ViewRange = 35,
                UnitSize = 1,
                MovementSpeed = 400.0f,

                ModelScale = new Vector3(900),
                RotateSpeed = 7.25f,
                WalkAnimSpeed = 1.95f,
                RotationY = 225,
                RotateModifier = 180,
                WeaponSlots = 1,
                FoodReq = 1,
                SoundAmount = 12,
                Animated = true,
                NoEquip = true,

                WepTransform = new Vector3(0, 0, 0.5f), //gun placement on model.
                IdleToResetTo = 1,
                CommandCard = new CommandCardElement[] { new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Stop },
                    new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Hold_Position },
                    new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Attack } },
                Hotkey = Keys.E,
                CardBtnTexture = "Textures\\GUI\\Army\\Heavy_Trooper",
                Description = "H_Trooper_Descript",

                Easy_XP = 2,
                Normal_XP = 4,
                Hard_XP = 6,

                AnimatedDeath = true,
                ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mBlood,

                texType = TextureType.tt_Heavy_Trooper,
                ModelName = "Models\\Army\\Animated\\Heavy_Trooper",
                EquipModelName = "Models\\Army\\Animated\\Heavy_Trooper",
            },
            #endregion
            #region Catherine_Morgan_Chimera
            new UnitType()
            {
                Unit_Name = "Catherine_Morgan_Chimera",
                Behavior = UnitBehavior.Vehicle,
                Unit_Identifier = TypeCollections.Unit_ID.Catherine_Morgan_Chimera,
                Cost = 125,
                PowerReq = 0,
                HP_Maximum = 200,
                Armor = 2,
                ProductionTime = 25,
                ViewRange = 35,
                UnitSize = 1,
                MovementSpeed = 500.0f,

                ModelScale = new Vector3(230),
                WalkAnimSpeed = 2.75f,
                RotateSpeed = 3.25f,
                RotationY = 225,
                WeaponSlots = 2,
                FoodReq = 1,
                IdleToResetTo = 2,
                SoundAmount = 12,
                Animated = true,

                CommandCard = new CommandCardElement[] { new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Stop },
                    new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Hold_Position },
                    new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Attack } },
                Hotkey = Keys.C,
                CardBtnTexture = "Textures\\GUI\\Army\\Chimera",
                Description = "Chimera_Descript",

                Easy_XP = 2,
                Normal_XP = 4,
                Hard_XP = 6,
                IsSpecialCharacter = true,

                ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mExplosion,

                texType = TextureType.tt_Mech_Catherine,
                EquipScale = 260,
                ModelName = "Models\\Army\\Animated\\Mech_Chimera",
                EquipModelName = "Models\\Army\\Animated\\Mech_Chimera",
            },
            #endregion
            #region Jenny_Reed_Trooper
            new UnitType()
            {
                Unit_Name = "Jenny_Reed_Trooper",
                Behavior = UnitBehavior.Infantry,
                Unit_Identifier = TypeCollections.Unit_ID.Jenny_Reed_Trooper,
                Cost = 65,
                PowerReq = 0,
                HP_Maximum = 75,
                Armor = 0,
                ProductionTime = 15,
                ViewRange = 35,
                UnitSize = 1,
                MovementSpeed = 400.0f,

                ModelScale = new Vector3(1150),
                RotateSpeed = 7.25f,
                WalkAnimSpeed = 1.95f,
                RotationY = 225,
                RotateModifier = 180,
                WeaponSlots = 1,
                FoodReq = 1,
                SoundAmount = 12,
                Animated = true,
                NoEquip = true,

                WepTransform = new Vector3(0, 0, 0.5f), //gun placement on model.
                IdleToResetTo = 1,
                CommandCard = new CommandCardElement[] { new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Stop },
                    new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Hold_Position },
                    new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Attack } },
                Hotkey = Keys.J,
                CardBtnTexture = "Textures\\GUI\\Faces\\Jenny",
                Description = "Jenny_Descript",

                Easy_XP = 2,
                Normal_XP = 4,
                Hard_XP = 6,

                AnimatedDeath = true,
                ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mBlood,

                texType = TextureType.tt_Jenny_Trooper,
                ModelName = "Models\\Army\\Animated\\Trooper",
                EquipModelName = "Models\\Army\\Animated\\Trooper",
            },
            #endregion
            #region Manticore
            new UnitType()
            {
                Unit_Name = "Manticore",
                Behavior = UnitBehavior.Vehicle,
                Unit_Identifier = TypeCollections.Unit_ID.Manticore,
                Cost = 215,
                PowerReq = 0,
                HP_Maximum = 125,
                Armor = 1,
                ProductionTime = 45,
                ViewRange = 35,
                UnitSize = 1,
                MovementSpeed = 400.0f,

                ModelScale = new Vector3(0.13f),
                RotateModifier = 180,
                RotateSpeed = 8.25f,
                WepTransform = new Vector3(150f,150f,-150), //gun placement on model.
                WepTransform2 = new Vector3(-150f, 150f, -150),
                RotationY = 225,
                WeaponSlots = 2,
                FoodReq = 2,
                SoundAmount = 12,
                Animated = false,

                CommandCard = new CommandCardElement[] { new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Stop },
                    new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Hold_Position },
                    new CommandCardElement() { ElementType = CommandCardElementType.Ability, ElementIndex = (int)Ability_ID.Attack } },
                Hotkey = Keys.M,
                CardBtnTexture = "Textures\\GUI\\Army\\Manticore",
                Description = "Armored attacker. Has 2 weapon slots. Equip with Plasma Cannon to deal bonus damage.",

                Easy_XP = 3,
                Normal_XP = 6,
                Hard_XP = 9,

                ExplosionParticleFX = Meridian___New_World.Engine.Particles.Particle_Module.p_mExplosion,

                texType = TextureType.tt_Manticore,
                EquipScale = 0.1f,
                ModelName = "Models\\Army\\Manticore",
                EquipModelName = "Models\\Army\\Manticore",
            },
            #endregion
        };
        
        /// <summary>
        /// Returns UnitType data
        /// </summary>
        /// <param name="UnitID">Retrieves a UnitType based on the data in the list.</param>
        /// <returns>A UnitType for that UnitID</returns>
        public static UnitType SetDataFromUnitID(int UnitID)
        {
            // Indexes UnitTypes directly with no range check, so the argument must be a Unit_ID
            // value from 0 to 45. For example, (int)Unit_ID.Trooper, which is 15, returns the
            // Trooper entry. A -1 from a failed GetUnitIDFromName, or 46, throws
            // IndexOutOfRangeException.
            return TypeCollections.UnitTypes[UnitID];
        }

        /// <summary>
        /// Returns a UnitTypes UnitBehavior
        /// </summary>
        /// <param name="Unt">Index for the UnitType custom data structure in UnitTypes, get with TypeCollections.Unit_ID.</param>
        public static UnitBehavior GetBehavior(int Unt)
        {
            // Reads Behavior from the entry at the given position, with the same 0 to 45 range as
            // SetDataFromUnitID and an IndexOutOfRangeException outside it. For example, 12 gives
            // Neutral, 22 gives Building (turrets are Building entries here) and 37 gives
            // Infantry.
            return UnitTypes[Unt].Behavior;
        }

        /// <summary>
        /// Checks to see if the id of the given unit is equal to the given command's index.
        /// </summary>
        /// <param name="Unt">The unit to check.</param>
        /// <param name="c">The command card command.</param>
        /// <returns>True / false depending on whether or not it is equal.</returns>
        public static bool EqualsUnit(Unit_ID Unt, CommandCardElement c)
        {
            // Both tests are needed because the three id spaces reuse small numbers: a
            // Self_Destruct ability element has ElementIndex 5, the same as Unit_ID.Lab, so
            // EqualsUnit(Unit_ID.Lab, thatElement) has to fail on ElementType. Empty elements
            // never match, whatever their ElementIndex holds. On the barracks card, the fourth
            // element is type Unit with index 15, so it matches Unit_ID.Trooper.
            if (c.ElementType == CommandCardElementType.Unit && c.ElementIndex == (int)Unt)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Compares against the Research_ID value itself (100 to 113), which is what the Lab card
        /// stores. For example, the Lab's third element has ElementIndex 106 and matches
        /// Research_ID.Trooper_Armor.
        /// </summary>
        public static bool EqualsResearch(Research_ID Res, CommandCardElement c)
        {
            // A ResearchTypes position such as 6 would not match here, because the comparison uses
            // the raw enum value rather than the value minus 100. Code holding a position has to
            // add 100 before it builds a Research_ID to test with.
            if (c.ElementType == CommandCardElementType.Research && c.ElementIndex == (int)Res)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Matches an Ability element whose ElementIndex is the Ability_ID value, the same number
        /// that indexes AbilityHotkeys and AbilityTextures. For example, the third element of every
        /// producing building's card matches Ability_ID.Rally_Point (0).
        /// </summary>
        public static bool EqualsAbility(Ability_ID Aby, CommandCardElement c)
        {
            // The ElementType test matters for small ability values: Attack is 3 and
            // Unit_ID.Infantry_Barracks is also 3, so the barracks slot in MinerCommandCard, whose
            // type is Unit, must not be read as Attack.
            if (c.ElementType == CommandCardElementType.Ability && c.ElementIndex == (int)Aby)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Retrieves the Unit_ID of the given unit name.
        /// </summary>
        /// <param name="UnitName">The name of the unit.</param>
        /// <returns>Unit_ID from the unit type data strucuture.</returns>
        public static int GetUnitIDFromName(string UnitName)
        {
            // A linear scan in array order, so the result is the first entry whose Unit_Name
            // matches, and that position is also the Unit_ID value. With 46 entries, each call
            // makes at most 46 string comparisons.
            for (int a = 0; a < TypeCollections.UnitTypes.Length; a++)
            {
                // The string == operator compares ordinally and is case-sensitive, so "trooper"
                // does not find "Trooper", and the match is made against Unit_Name, for example
                // "LTank" rather than "Light_Tank". Every entry sets Unit_Name, so a null argument
                // matches none of them and ends in -1.
                if (TypeCollections.UnitTypes[a].Unit_Name == UnitName)
                    return a;
            }
            // -1 means no entry matched. Passing it to SetDataFromUnitID or GetBehavior would
            // throw, so it has to be checked before either call.
            return -1;
        }

    }
}
#pragma warning restore
