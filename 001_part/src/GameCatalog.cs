/*
 * Holds the game's fixed data tables and a few lookups over them: enum IDs for units, abilities
 * and research, hot keys and labels for commands, a table of KeyBinding entries, prerequisite
 * Effects, Actor templates and one UnitDefinition per position in UnitDefinitions. Every display
 * string comes from StringDecoder.LookupString with a numeric key, evaluated once when the static
 * class is initialized. Effect values tie the tables together: each holds a RequirementKind plus
 * an int Id that is read as a Unit_ID, Research_ID or Ability_ID depending on that kind. The three
 * Is...RequirementMet methods compare one Effect against one enum value. GetUnit and GetUnitClass
 * index UnitDefinitions by position, while FindUnitIndex searches it by Name and returns a
 * position in the form those two expect.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
/// <summary>
/// As a static class it has no instances; all of its data lives in static fields that are built
/// once, in the order they appear, when the type is initialized. If any StringDecoder.LookupString
/// call throws during that step, the runtime wraps the error in a TypeInitializationException, and
/// every later use of GameCatalog fails as well. The readonly arrays fix only the array references:
/// any code can still overwrite their elements, and since every caller reads the same arrays, such
/// a change is seen program-wide.
/// </summary>
public static class GameCatalog
{
/// <summary>
/// Members take the implicit values 0 through 42 in declaration order, so inserting or moving a
/// member renumbers every member after it. Effect Ids in the tables are built with (int) casts and
/// follow such a change. GetUnit, however, indexes UnitDefinitions by position, and only the first
/// 25 entries of that array, Shardium_Mine at 0 through position 24, sit at the position equal to
/// their UnitId.
/// </summary>
public enum Unit_ID
{
/// <summary>
/// Value 0, which is also what default(Unit_ID) and any unassigned Unit_ID field hold. It is entry
/// 0 of both UnitDefinitions and Prerequisites.
/// </summary>
Shardium_Mine,
/// <summary>
/// Value 1, the same number as Ability_ID.Stop. Its entry is the only one in UnitDefinitions that
/// sets Cost, at 10.
/// </summary>
Power_Plant,
Storage,
/// <summary>
/// Value 3. Its UnitDefinitions entry lists, after Self_Destruct, a None Effect, Rally_Point and
/// then Trooper as its only unit Effect. IsUnitRequirementMet(Unit_ID.Trooper, e) is therefore true
/// for that last Effect and false for the other three.
/// </summary>
Infantry_Barracks,
/// <summary>
/// Value 4. Its Effects list Scout, Chimera and Light_Tank after the Rally_Point entry. In
/// Prerequisites it is the one entry marked IsBasic.
/// </summary>
Light_Factory,
/// <summary>
/// Value 5. Its UnitDefinitions entry carries 17 Effects: Self_Destruct, a None entry, seven
/// Research Effects, another None entry and seven more. Together these name each of the 14
/// Research_ID members exactly once. In Prerequisites it is marked IsTechnical, alongside
/// Turret_Center.
/// </summary>
Lab,
/// <summary>
/// Value 6. Its Effects list Fighter, Heavy_Fighter and Bomber after Rally_Point. In Prerequisites
/// it sits last, at position 8, marked IsAdvanced, after Heavy_Factory even though its own value is
/// lower.
/// </summary>
Landing_Pad,
/// <summary>
/// Value 7. Its Effects hold a single unit, Heavy_Chimera, after Rally_Point. It lies at position 7
/// of Prerequisites, marked IsAdvanced.
/// </summary>
Heavy_Factory,
/// <summary>
/// Value 8. Its Effects offer A_Infantry_Turret, A_Vehicle_Turret and A_Air_Turret straight after
/// the None entry, with no Rally_Point among them. In Prerequisites it sits at position 5, not 8.
/// </summary>
Turret_Center,
/// <summary>
/// Value 9, the first member whose UnitDefinitions entry is not on TeamKind.Building. Chimera,
/// Heavy_Chimera and Liberator all use Behavior.Tracked and the same Multiplier of 260.
/// </summary>
Chimera,
Heavy_Chimera,
Liberator,
/// <summary>
/// Value 12. Its entry is the only one on TeamKind.Resource: Sight, Attack, Mana and MaxMana are 0
/// and MaxHp is 2000. It sets no Effects, Shortcut or Visual, so code reading those fields gets
/// whatever UnitDefinition holds by default.
/// </summary>
Shardium,
/// <summary>
/// Values 13, 14 and 22 belong to the three turret units. Each of their UnitDefinitions entries
/// sets IsRanged, sits on TeamKind.Building and has Self_Destruct as its only Effect.
/// </summary>
A_Vehicle_Turret,
A_Infantry_Turret,
/// <summary>
/// Value 15. Its entry and Heavy_Trooper's share Team, Mass, Drag, Friction, Offset and Slot. They
/// differ in Attack (65 against 115), MaxHp (68 against 75), Spawn (1100 against 900) and the
/// Turns, Stock and Rank values (1, 2, 3 against 2, 4, 6).
/// </summary>
Trooper,
/// <summary>
/// Value 16. Scout, Light_Tank and Vanguard are the three entries with IsUnique set, and only they
/// also fill Portrait and Badge besides Skin and Emblem.
/// </summary>
Scout,
Light_Tank,
/// <summary>
/// Value 18. Its entry is the only one with a Waypoints array: two points mirrored across x, at
/// (-44, -2, 150) and (44, -2, 150). Bomber and Heavy_Fighter share its Offset and Target but set
/// no Waypoints.
/// </summary>
Fighter,
Bomber,
Heavy_Fighter,
/// <summary>
/// Value 21. Unlike the other mobile units, its Effects stop after Stop and Hold_Position, so
/// IsAbilityRequirementMet(Ability_ID.Attack, e) is false for every one of its Effects.
/// </summary>
Vanguard,
/// <summary>
/// Value 22. Its entry sits at position 22, directly after Vanguard and apart from the other two
/// turrets at 13 and 14.
/// </summary>
A_Air_Turret,
Jenny_Reed,
Daniel_Hanson,
Cole_Madsen,
Jeffrey_Donovan,
/// <summary>
/// The Crew_0 through Crew_4 entries all set IsSummoned, IsLocked and IsPaused with Acceleration 0.
/// Their Bounty is 0 except for Crew_3, whose Bounty is 6.
/// </summary>
Crew_0,
Crew_1,
Crew_2,
Crew_3,
Crew_4,
/// <summary>
/// Value 32. Four UnitDefinitions entries carry this same UnitId and differ only in Name, Goal and
/// Brain. A lookup that matches on UnitId cannot tell them apart, while FindUnitIndex matches on
/// Name and can.
/// </summary>
Sitting_Guy,
Sitting_Guy_2,
Sitting_Guy_3,
Sitting_Guy_4,
/// <summary>
/// Value 36, and its entry is also at position 36 of UnitDefinitions. That entry reuses the
/// Caption, Subtitle and Footnote lookup keys of Power_Plant and the Notes key of Turret_Center, so
/// changing the string behind one of those keys changes the text of both units.
/// </summary>
Jamming_Node,
Sentinel,
Daniel_Hanson_Trooper,
Catherine_Morgan,
Sitting_Guy_5,
Invisible_Unit,
/// <summary>
/// Value 42, the highest member. Its UnitDefinitions entry is the last one, at position 37.
/// </summary>
Heavy_Trooper,
}
/// <summary>
/// Values 0 through 5 in declaration order. UnitDefinitions stores them in Effects with
/// RequirementKind.Ability, and IsAbilityRequirementMet compares those Ids against a member cast to
/// int. Because both sides are built from this enum, the tables follow any renumbering.
/// </summary>
public enum Ability_ID
{
/// <summary>
/// Appears in the Effects of Infantry_Barracks, Light_Factory, Landing_Pad and Heavy_Factory, each
/// time directly after a None entry and before the units that building lists.
/// </summary>
Rally_Point,
/// <summary>
/// Stop and then Hold_Position open the Effects of every non-building entry that sets Effects at
/// all.
/// </summary>
Stop,
Hold_Position,
/// <summary>
/// Value 3. It is the third Effect of every mobile unit that has Effects, except Vanguard.
/// </summary>
Attack,
Cancel,
/// <summary>
/// Value 5. It is the first Effect of every TeamKind.Building entry in UnitDefinitions. It is the
/// only Effect for buildings that offer nothing else, such as Shardium_Mine, Power_Plant, Storage,
/// Jamming_Node and the turrets.
/// </summary>
Self_Destruct,
}
/// <summary>
/// Explicit values 100 through 113, each used exactly once and declared out of numeric order. Every
/// value lies above the highest Unit_ID (42) and Ability_ID (5). IsResearchRequirementMet compares
/// plain ints, so two members sharing a number would each match the other's Effects, and (int)
/// casts could not tell them apart.
/// </summary>
public enum Research_ID //Research NEEDS a unique number for this to work.
{
/// <summary>
/// 100, the lowest research value. Lab's second group of research Effects begins with it.
/// </summary>
Auto_Cannon = 100,
/// <summary>
/// Declared second but numbered 111. The member order here, the numeric order and the order in
/// Lab's Effects are all independent of each other; only the number is compared.
/// </summary>
Sniper_Laser = 111,
Scout_Sight = 101,
LTank_Shield = 102,
Ion_Cannon = 103,
Rocket_Launcher = 104,
Rail_Gun = 112,
/// <summary>
/// 113 is the highest value in use. Since every value from 100 to 113 is taken, a new member needs
/// a value outside that range to stay distinct.
/// </summary>
Charger_Cannon = 113,
Plasma_Cannon = 105,
/// <summary>
/// 106. It is the first Research Effect in Lab's list, right after its first None separator.
/// </summary>
Trooper_Armor = 106,
Trooper_Regen = 107,
Scout_Healing = 108,
Heavy_Fighter_Armor = 109,
Heavy_Chimera_AA_Missiles = 110,
}
/// <summary>
/// A plain public static int, neither const nor readonly, so any code can change it at run time and
/// every reader sees the new value. It starts at 6.
/// </summary>
public static int SelectionLimit = 6;
/// <summary>
/// Six keys, the same count as CommandLabels and as the members of Ability_ID. Keys.Delete fills
/// both of the last two positions, so a key press alone cannot tell positions 4 and 5 apart.
/// </summary>
public static readonly Keys[] CommandHotKeys = new Keys[] { Keys.Space, Keys.Q, Keys.E, Keys.A, Keys.Delete, Keys.Delete };
/// <summary>
/// Six labels fetched by key during type initialization. Nothing ties this array to CommandHotKeys
/// except equal length, so adding or removing an entry in one without the other shifts every later
/// pairing by index.
/// </summary>
public static readonly string[] CommandLabels = new string[] { StringDecoder.LookupString(1473107937), StringDecoder.LookupString(1473107915), StringDecoder.LookupString(1473107863), StringDecoder.LookupString(1473107838), StringDecoder.LookupString(1473107783), StringDecoder.LookupString(1473107757) };
/// <summary>
/// Thirteen KeyBinding entries whose Key values are all distinct. The seven entries that set
/// Priority carry no Prompt, and each one's Title key equals the Prompt key, or in one case the
/// Tooltip key, of an entry without Priority. For example, the first entry's Prompt key 1473103122
/// is the Title key of the Priority 0 entry on Keys.N. Priority 2 is used twice, on Keys.F and
/// Keys.C. Group takes only the values 20, 40, 45, 55 and 60, and Index only 50, 125, 175, 200, 220
/// and 250.
/// </summary>
public static readonly KeyBinding[] CommandButtons = new KeyBinding[]
{
new KeyBinding(){Title = StringDecoder.LookupString(1473103136), Group = 55, Index = 175, Key = Keys.A, Hint = StringDecoder.LookupString(1473107185), Category = StringDecoder.LookupString(1473107145), Prompt = StringDecoder.LookupString(1473103122)},
new KeyBinding(){Title = StringDecoder.LookupString(1473104556), Group = 20, Index = 50, Key = Keys.S, Hint = StringDecoder.LookupString(1473107116), Category = StringDecoder.LookupString(1473107059), Prompt = StringDecoder.LookupString(1473104465)},
new KeyBinding(){Title = StringDecoder.LookupString(1473104542), Group = 45, Index = 200, Key = Keys.T, Hint = StringDecoder.LookupString(1473107030), Category = StringDecoder.LookupString(1473106982), Prompt = StringDecoder.LookupString(1473104450), Tooltip = StringDecoder.LookupString(1473104420)},
new KeyBinding(){Title = StringDecoder.LookupString(1473103117), Group = 55, Index = 175, Key = Keys.E, Hint = StringDecoder.LookupString(1473106970), Category = StringDecoder.LookupString(1473107409), Prompt = StringDecoder.LookupString(1473104638)},
new KeyBinding(){Title = StringDecoder.LookupString(1473104618), Group = 55, Index = 175, Key = Keys.R, Hint = StringDecoder.LookupString(1473107403), Category = StringDecoder.LookupString(1473107335), Prompt = StringDecoder.LookupString(1473104576)},
new KeyBinding(){Title = StringDecoder.LookupString(1473104638), Group = 60, Index = 220, Key = Keys.M, Hint = StringDecoder.LookupString(1473107302), Category = StringDecoder.LookupString(1473107256), Priority = 3},
new KeyBinding(){Title = StringDecoder.LookupString(1473104521), Group = 40, Index = 125, Key = Keys.Q, Hint = StringDecoder.LookupString(1473107229), Category = StringDecoder.LookupString(1473108718), Prompt = StringDecoder.LookupString(1473104485)},
new KeyBinding(){Title = StringDecoder.LookupString(1473104485), Group = 40, Index = 250, Key = Keys.W, Hint = StringDecoder.LookupString(1473108675), Category = StringDecoder.LookupString(1473108636), Priority = 6},
new KeyBinding(){Title = StringDecoder.LookupString(1473104465), Group = 55, Index = 250, Key = Keys.H, Hint = StringDecoder.LookupString(1473108593), Category = StringDecoder.LookupString(1473108551), Priority = 1},
new KeyBinding(){Title = StringDecoder.LookupString(1473104450), Group = 60, Index = 220, Key = Keys.F, Hint = StringDecoder.LookupString(1473108537), Category = StringDecoder.LookupString(1473108976), Priority = 2},
new KeyBinding(){Title = StringDecoder.LookupString(1473104420), Group = 60, Index = 220, Key = Keys.C, Hint = StringDecoder.LookupString(1473108947), Category = StringDecoder.LookupString(1473108911), Priority = 2},
new KeyBinding(){Title = StringDecoder.LookupString(1473103122), Group = 60, Index = 220, Key = Keys.N, Hint = StringDecoder.LookupString(1473108879), Category = StringDecoder.LookupString(1473108804), Priority = 0},
new KeyBinding(){Title = StringDecoder.LookupString(1473104576), Group = 60, Index = 220, Key = Keys.G, Hint = StringDecoder.LookupString(1473108792), Category = StringDecoder.LookupString(1473108213), Priority = 4},
};
/// <summary>
/// Nine Unit Effects naming each building with a value from 0 to 8 exactly once. Position equals
/// the Unit_ID value only for the first five entries. After them come Turret_Center and Lab, the
/// IsTechnical pair, then Heavy_Factory and Landing_Pad, the IsAdvanced pair. To find a building
/// here, compare Id, not position. The first four entries set no flag.
/// </summary>
public static readonly Effect[] Prerequisites = new Effect[]
{
new Effect(){Kind = RequirementKind.Unit, Id = (int)Unit_ID.Shardium_Mine},
new Effect(){Kind = RequirementKind.Unit, Id = (int)Unit_ID.Power_Plant},
new Effect(){Kind = RequirementKind.Unit, Id = (int)Unit_ID.Storage},
new Effect(){Kind = RequirementKind.Unit, Id = (int)Unit_ID.Infantry_Barracks},
new Effect(){Kind = RequirementKind.Unit, Id = (int)Unit_ID.Light_Factory, IsBasic = true},
new Effect(){Kind = RequirementKind.Unit, Id = (int)Unit_ID.Turret_Center, IsTechnical = true},
new Effect(){Kind = RequirementKind.Unit, Id = (int)Unit_ID.Lab, IsTechnical = true},
new Effect(){Kind = RequirementKind.Unit, Id = (int)Unit_ID.Heavy_Factory, IsAdvanced = true},
new Effect(){Kind = RequirementKind.Unit, Id = (int)Unit_ID.Landing_Pad, IsAdvanced = true},
};
/// <summary>
/// Fifteen Actor templates. The first eight set Cost and HotKey and have IsFlying true; the last
/// seven set neither and have IsFlying false. Six of the first eight reuse both the label lookup
/// key and the key of a CommandButtons entry; for example, the third one shares key 1473103136 and
/// Keys.A with the first binding. Fields left out of an initializer keep whatever Actor's
/// constructor or field defaults give them.
/// </summary>
public static readonly Actor[] ResearchDefinitions = new Actor[]
{
new Actor(){Label = StringDecoder.LookupString(1473108205), Experience = 30, Range = 1f, Armor = 3, Speed = 1.5f, Cost = 20, Role = ActorRole.Offense, Tier = SpeedTier.Fast, HotKey = Keys.Q, IsFlying = true},
new Actor(){Label = StringDecoder.LookupString(1473108191), Armor = 5, Range = 1f, Health = 4, Model = Model.Laser, Icon = Model.None, Controller = Category.Kinetic, Description = StringDecoder.LookupString(1473108170), Weapon = IconIndex.Shot, Speed = 8f, Cost = 20, Role = ActorRole.Support, Tier = SpeedTier.Fast, HotKey = Keys.W, IsFlying = true},
new Actor(){Label = StringDecoder.LookupString(1473103136), Armor = 1, Level = 3, Range = 0.4f, Health = 3, MaxHealth = 6, Model = Model.Grenade, Icon = Model.None, Controller = Category.Explosive, Weapon = IconIndex.Grenade, Description = StringDecoder.LookupString(1473108117), CanAttack = true, Opacity = 5f, Speed = 8f, Cost = 35, Role = ActorRole.Offense, Tier = SpeedTier.VeryFast, IsVisible = true, Team = TeamKind.Infantry, HotKey = Keys.A, IsFlying = true},
new Actor(){Label = StringDecoder.LookupString(1473103117), Armor = 4, Level = 8, Range = 0.25f, Health = 2, MaxHealth = 6, Model = Model.Rocket, Icon = Model.None, Controller = Category.Explosive, Description = StringDecoder.LookupString(1473108090), Weapon = IconIndex.Rocket, CanAttack = true, Speed = 8f, Cost = 35, Role = ActorRole.Support, Tier = SpeedTier.Normal, IsVisible = true, Team = TeamKind.Vehicle, HotKey = Keys.E, IsFlying = true},
new Actor(){Label = StringDecoder.LookupString(1473104618), Armor = 4, Level = 4, Range = 0.25f, Radius = 250, Health = 2, MaxHealth = 4, Model = Model.Beam, Icon = Model.Aircraft, Controller = Category.Kinetic, Description = StringDecoder.LookupString(1473108032), Weapon = IconIndex.Beam, Mode = Capacity.High, IsSelected = true, IsEnabled = true, Scale = 0.6f, IsHidden = true, Speed = 8f, Cost = 45, Role = ActorRole.Support, Tier = SpeedTier.Slow, IsVisible = true, Team = TeamKind.Aircraft, HotKey = Keys.R, IsFlying = true},
new Actor(){Label = StringDecoder.LookupString(1473104638), Armor = 3, Level = 2, Range = 0.75f, IsBoss = true, Radius = 250, Health = 3, MaxHealth = 5, Model = Model.Orb, Icon = Model.Orb, Controller = Category.Kinetic, Description = StringDecoder.LookupString(1473108013), Weapon = IconIndex.Orb, Mode = Capacity.Low, Speed = 8f, Cost = 55, Role = ActorRole.Offense, Tier = SpeedTier.Fast, IsVisible = true, Team = TeamKind.Vehicle, HotKey = Keys.M, IsFlying = true},
new Actor(){Label = StringDecoder.LookupString(1473103122), Armor = 5, Range = 0.25f, IsBoss = true, Health = 3, Model = Model.Plasma, Icon = Model.Plasma, Controller = Category.Explosive, Description = StringDecoder.LookupString(1473107978), Weapon = IconIndex.Plasma, CanAttack = false, Speed = 12f, Cost = 55, Role = ActorRole.Support, Tier = SpeedTier.Normal, IsVisible = false, HotKey = Keys.N, IsFlying = true},
new Actor(){Label = StringDecoder.LookupString(1473104576), Armor = 4, Range = 0.5f, IsBoss = false, Health = 4, Model = Model.Rocket, Icon = Model.Rocket, Controller = Category.Explosive, Description = StringDecoder.LookupString(1473108441), Weapon = IconIndex.Missile, CanAttack = true, Speed = 8f, Cost = 55, Role = ActorRole.Support, Tier = SpeedTier.Fast, IsVisible = false, HotKey = Keys.G, IsFlying = true},
new Actor(){Label = StringDecoder.LookupString(1473108384), Armor = 5, Level = 20, Range = 1f, Health = 2, MaxHealth = 12, Model = Model.Beam, Icon = Model.Shell, Controller = Category.Artillery, Position = new Vector3(0f, 1.36f, 1.82f), Weapon = IconIndex.Shell, Speed = 10f, Role = ActorRole.Support, Tier = SpeedTier.Normal, IsVisible = true, Team = TeamKind.Vehicle, IsFlying = false},
new Actor(){Label = StringDecoder.LookupString(1473108380), Armor = 5, Level = 35, Range = 1f, Health = 2, MaxHealth = 20, Model = Model.HeavyShell, Icon = Model.HeavyShell, Controller = Category.Artillery, Position = new Vector3(0f, 1.36f, 1.12f), Weapon = IconIndex.HeavyShell, Speed = 10f, Role = ActorRole.Support, Tier = SpeedTier.Normal, IsVisible = true, Team = TeamKind.Infantry, IsFlying = false},
new Actor(){Label = StringDecoder.LookupString(1473108361), Armor = 4, Range = 0.25f, Health = 4, Model = Model.Spark, Icon = Model.None, Controller = Category.Energy, Description = StringDecoder.LookupString(1473108351), Weapon = IconIndex.Spark, Position = new Vector3(-0.01f, 0.03f, 0.03f), Speed = 8f, Role = ActorRole.Support, Tier = SpeedTier.Fast, IsFlying = false},
new Actor(){Label = StringDecoder.LookupString(1473108294), Armor = 10, Level = 20, Range = 1f, Radius = 500, IsAlive = true, IsSelected = true, Scale = 0.3f, Health = 3, MaxHealth = 10, Model = Model.Laser, Icon = Model.MineField, Controller = Category.Deployable, Description = StringDecoder.LookupString(1473108297), Weapon = IconIndex.Mine, Mode = Capacity.Medium, IsEnabled = true, Speed = 2f, Role = ActorRole.Offense, Tier = SpeedTier.Normal, IsVisible = true, Team = TeamKind.Building, IsFlying = false},
new Actor(){Label = StringDecoder.LookupString(1473108266), Armor = 15, Range = 0.25f, Radius = 250, Health = 7, Model = Model.Beam, Icon = Model.Aircraft, Controller = Category.Deployable, Description = StringDecoder.LookupString(1473108250), Weapon = IconIndex.Beam, Mode = Capacity.High, IsSelected = true, IsEnabled = true, Scale = 0.6f, IsHidden = true, Speed = 10f, Role = ActorRole.Defense, Tier = SpeedTier.Normal, IsFlying = false},
new Actor(){Label = StringDecoder.LookupString(1473109730), Armor = 8, Range = 0f, Health = 8, Model = Model.None, Icon = Model.Drone, Controller = Category.Deployable, Description = StringDecoder.LookupString(1473109724), Weapon = IconIndex.Drone, Mode = Capacity.Full, Position = new Vector3(-0.5f, 3f, -3.5f), IsSelected = true, Speed = 8f, Role = ActorRole.Support, Tier = SpeedTier.Fast, IsFlying = false},
new Actor(){Label = StringDecoder.LookupString(1473109664), Armor = 6, Range = 0.25f, Health = 6, Model = Model.Laser, Icon = Model.Laser, Controller = Category.Energy, Description = StringDecoder.LookupString(1473109648), Weapon = IconIndex.Pulse, Position = new Vector3(-0.01f, 0.03f, 0.03f), Speed = 8f, Role = ActorRole.Support, Tier = SpeedTier.Fast, IsFlying = false},
};
/// <summary>
/// Thirty-eight definitions, read by position through GetUnit and GetUnitClass and by Name through
/// FindUnitIndex. Effects lists follow a common layout. Buildings start with Self_Destruct, and
/// producers then add a None separator followed by what they offer. Mobile units list Stop,
/// Hold_Position and usually Attack. Several entries, including Shardium and all crew and
/// Sitting_Guy entries except the one using Behavior.Scientist, never assign Effects, and a loop
/// over Effects meets those entries too. Skin and Emblem share one lookup key in every entry except
/// Scout and Light_Tank.
/// </summary>
public static readonly UnitDefinition[] UnitDefinitions = new UnitDefinition[]
{
new UnitDefinition(){Name = StringDecoder.LookupString(1473103707), Team = TeamKind.Building, UnitId = Unit_ID.Shardium_Mine, Attack = 850, Defense = 5, MaxHp = 1350, Mana = 2, MaxMana = 75, Gold = 1, Supply = 500, Tier = 15, Sight = 35, Stacks = 5, Spawn = new Vector3(3.75f), Height = 225f, Shortcut = Keys.A, Sound = StringDecoder.LookupString(1473109625), Art = StringDecoder.LookupString(1473109571), Turns = 8, Stock = 10, Rank = 14, Effects = new Effect[]{new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Self_Destruct}}, Visual = Model.Factory, Brain = Behavior.Collector, Caption = StringDecoder.LookupString(1473109565), Subtitle = StringDecoder.LookupString(1473109508), Footnote = StringDecoder.LookupString(1473109987), Skin = StringDecoder.LookupString(1473109962), Emblem = StringDecoder.LookupString(1473109962), Notes = StringDecoder.LookupString(1473109913)},
new UnitDefinition(){Name = StringDecoder.LookupString(1473103671), Team = TeamKind.Building, UnitId = Unit_ID.Power_Plant, Attack = 250, Defense = 0, MaxHp = 450, Mana = 0, MaxMana = 20, Cost = 10, Sight = 25, Stacks = 3, Spawn = new Vector3(5.25f), Height = 225f, Shortcut = Keys.W, Sound = StringDecoder.LookupString(1473109878), Art = StringDecoder.LookupString(1473109854), Turns = 2, Stock = 4, Rank = 8, Effects = new Effect[]{new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Self_Destruct}}, Visual = Model.Generator, Brain = Behavior.Producer, Caption = StringDecoder.LookupString(1473109832), Subtitle = StringDecoder.LookupString(1473109781), Footnote = StringDecoder.LookupString(1473109234), Skin = StringDecoder.LookupString(1473109215), Emblem = StringDecoder.LookupString(1473109215), Notes = StringDecoder.LookupString(1473109164)},
new UnitDefinition(){Name = StringDecoder.LookupString(1473103649), Team = TeamKind.Building, UnitId = Unit_ID.Storage, Attack = 150, Defense = 3, MaxHp = 550, Mana = 1, MaxMana = 30, Supply = 500, Sight = 25, Stacks = 3, Spawn = new Vector3(4.25f), Height = 225f, Shortcut = Keys.S, Sound = StringDecoder.LookupString(1473109151), Art = StringDecoder.LookupString(1473109092), Turns = 2, Stock = 3, Rank = 4, Effects = new Effect[]{new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Self_Destruct}}, Visual = Model.Depot, Brain = Behavior.Collector, Caption = StringDecoder.LookupString(1473109077), Subtitle = StringDecoder.LookupString(1473109046), Footnote = StringDecoder.LookupString(1473109015), Skin = StringDecoder.LookupString(1473109488), Emblem = StringDecoder.LookupString(1473109488), Notes = StringDecoder.LookupString(1473109465)},
new UnitDefinition(){Name = StringDecoder.LookupString(1473103639), Team = TeamKind.Building, UnitId = Unit_ID.Infantry_Barracks, Attack = 250, Defense = 3, MaxHp = 575, Mana = 1, MaxMana = 25, Sight = 35, Stacks = 5, Spawn = new Vector3(4.25f), Height = 225f, CanRepair = true, Shortcut = Keys.C, Sound = StringDecoder.LookupString(1473109429), Art = StringDecoder.LookupString(1473109403), Turns = 2, Stock = 3, Rank = 4, Effects = new Effect[]{new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Self_Destruct}, new Effect(){Kind = RequirementKind.None}, new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Rally_Point}, new Effect(){Kind = RequirementKind.Unit, Id = (int)Unit_ID.Trooper}}, Visual = Model.Factory, Brain = Behavior.Producer, Caption = StringDecoder.LookupString(1473109365), Subtitle = StringDecoder.LookupString(1473109336), Footnote = StringDecoder.LookupString(1473109283), Skin = StringDecoder.LookupString(1473110774), Emblem = StringDecoder.LookupString(1473110774), Notes = StringDecoder.LookupString(1473110721)},
new UnitDefinition(){Name = StringDecoder.LookupString(1473103631), Team = TeamKind.Building, UnitId = Unit_ID.Light_Factory, Attack = 350, Defense = 5, MaxHp = 575, Mana = 1, MaxMana = 35, Sight = 35, Stacks = 5, Spawn = new Vector3(4.5f), Height = 225f, CanRepair = true, Shortcut = Keys.D, Sound = StringDecoder.LookupString(1473110718), Art = StringDecoder.LookupString(1473110656), Turns = 2, Stock = 3, Rank = 4, Effects = new Effect[]{new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Self_Destruct}, new Effect(){Kind = RequirementKind.None}, new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Rally_Point}, new Effect(){Kind = RequirementKind.Unit, Id = (int)Unit_ID.Scout}, new Effect(){Kind = RequirementKind.Unit, Id = (int)Unit_ID.Chimera}, new Effect(){Kind = RequirementKind.Unit, Id = (int)Unit_ID.Light_Tank}}, Visual = Model.Factory, Brain = Behavior.Static, Caption = StringDecoder.LookupString(1473110642), Subtitle = StringDecoder.LookupString(1473110617), Footnote = StringDecoder.LookupString(1473110560), Skin = StringDecoder.LookupString(1473110543), Emblem = StringDecoder.LookupString(1473110543), Notes = StringDecoder.LookupString(1473111006)},
new UnitDefinition(){Name = StringDecoder.LookupString(1473103099), Team = TeamKind.Building, UnitId = Unit_ID.Lab, Attack = 200, Defense = 6, MaxHp = 600, Mana = 1, MaxMana = 40, Sight = 15, Stacks = 3, Spawn = new Vector3(4.5f), Goal = new Vector3(-20f, 0f, -20f), Height = 225f, Shortcut = Keys.F, Sound = StringDecoder.LookupString(1473110985), Art = StringDecoder.LookupString(1473110929), Turns = 2, Stock = 4, Rank = 8, Effects = new Effect[]{new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Self_Destruct}, new Effect(){Kind = RequirementKind.None}, new Effect(){Kind = RequirementKind.Research, Id = (int)Research_ID.Trooper_Armor}, new Effect(){Kind = RequirementKind.Research, Id = (int)Research_ID.Trooper_Regen}, new Effect(){Kind = RequirementKind.Research, Id = (int)Research_ID.LTank_Shield}, new Effect(){Kind = RequirementKind.Research, Id = (int)Research_ID.Heavy_Fighter_Armor}, new Effect(){Kind = RequirementKind.Research, Id = (int)Research_ID.Heavy_Chimera_AA_Missiles}, new Effect(){Kind = RequirementKind.Research, Id = (int)Research_ID.Scout_Sight}, new Effect(){Kind = RequirementKind.Research, Id = (int)Research_ID.Scout_Healing}, new Effect(){Kind = RequirementKind.None}, new Effect(){Kind = RequirementKind.Research, Id = (int)Research_ID.Auto_Cannon}, new Effect(){Kind = RequirementKind.Research, Id = (int)Research_ID.Sniper_Laser}, new Effect(){Kind = RequirementKind.Research, Id = (int)Research_ID.Ion_Cannon}, new Effect(){Kind = RequirementKind.Research, Id = (int)Research_ID.Plasma_Cannon}, new Effect(){Kind = RequirementKind.Research, Id = (int)Research_ID.Rocket_Launcher}, new Effect(){Kind = RequirementKind.Research, Id = (int)Research_ID.Rail_Gun}, new Effect(){Kind = RequirementKind.Research, Id = (int)Research_ID.Charger_Cannon}}, Visual = Model.Tower, Brain = Behavior.Producer, Caption = StringDecoder.LookupString(1473110914), Subtitle = StringDecoder.LookupString(1473110894), Footnote = StringDecoder.LookupString(1473110858), Skin = StringDecoder.LookupString(1473110806), Emblem = StringDecoder.LookupString(1473110806), Notes = StringDecoder.LookupString(1473110266)},
new UnitDefinition(){Name = StringDecoder.LookupString(1473103085), Team = TeamKind.Building, UnitId = Unit_ID.Landing_Pad, Attack = 700, Defense = 8, MaxHp = 900, Mana = 1, MaxMana = 55, Sight = 35, Stacks = 5, Spawn = new Vector3(3.5f), Height = 225f, CanRepair = true, Shortcut = Keys.Y, Sound = StringDecoder.LookupString(1473110250), Art = StringDecoder.LookupString(1473110194), Turns = 2, Stock = 4, Rank = 8, Effects = new Effect[]{new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Self_Destruct}, new Effect(){Kind = RequirementKind.None}, new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Rally_Point}, new Effect(){Kind = RequirementKind.Unit, Id = (int)Unit_ID.Fighter}, new Effect(){Kind = RequirementKind.Unit, Id = (int)Unit_ID.Heavy_Fighter}, new Effect(){Kind = RequirementKind.Unit, Id = (int)Unit_ID.Bomber}}, Visual = Model.Factory, Brain = Behavior.Collector, Caption = StringDecoder.LookupString(1473110188), Subtitle = StringDecoder.LookupString(1473110153), Footnote = StringDecoder.LookupString(1473110102), Skin = StringDecoder.LookupString(1473110067), Emblem = StringDecoder.LookupString(1473110067), Notes = StringDecoder.LookupString(1473110016)},
new UnitDefinition(){Name = StringDecoder.LookupString(1473103071), Team = TeamKind.Building, UnitId = Unit_ID.Heavy_Factory, Attack = 700, Defense = 8, MaxHp = 1300, Mana = 2, MaxMana = 55, Sight = 35, Stacks = 5, Spawn = new Vector3(2.9f), Goal = new Vector3(0f, 0f, 20f), Height = 225f, CanRepair = true, Shortcut = Keys.X, Sound = StringDecoder.LookupString(1473110513), Art = StringDecoder.LookupString(1473110491), Turns = 2, Stock = 4, Rank = 8, Effects = new Effect[]{new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Self_Destruct}, new Effect(){Kind = RequirementKind.None}, new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Rally_Point}, new Effect(){Kind = RequirementKind.Unit, Id = (int)Unit_ID.Heavy_Chimera}}, Visual = Model.Factory, Brain = Behavior.Producer, Caption = StringDecoder.LookupString(1473110453), Subtitle = StringDecoder.LookupString(1473110428), Footnote = StringDecoder.LookupString(1473110395), Skin = StringDecoder.LookupString(1473110338), Emblem = StringDecoder.LookupString(1473110338), Notes = StringDecoder.LookupString(1473110289)},
new UnitDefinition(){Name = StringDecoder.LookupString(1473103051), Team = TeamKind.Building, UnitId = Unit_ID.Turret_Center, Attack = 350, Defense = 2, MaxHp = 550, Mana = 0, MaxMana = 30, Sight = 35, Stacks = 3, Spawn = new Vector3(4.5f), Height = 225f, Shortcut = Keys.T, Sound = StringDecoder.LookupString(1473110284), Art = StringDecoder.LookupString(1473111766), Turns = 2, Stock = 3, Rank = 4, Effects = new Effect[]{new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Self_Destruct}, new Effect(){Kind = RequirementKind.None}, new Effect(){Kind = RequirementKind.Unit, Id = (int)Unit_ID.A_Infantry_Turret}, new Effect(){Kind = RequirementKind.Unit, Id = (int)Unit_ID.A_Vehicle_Turret}, new Effect(){Kind = RequirementKind.Unit, Id = (int)Unit_ID.A_Air_Turret}}, Visual = Model.Tower, Brain = Behavior.Static, Caption = StringDecoder.LookupString(1473111744), Subtitle = StringDecoder.LookupString(1473111727), Footnote = StringDecoder.LookupString(1473111670), Skin = StringDecoder.LookupString(1473111645), Emblem = StringDecoder.LookupString(1473111645), Notes = StringDecoder.LookupString(1473111596)},
new UnitDefinition(){Name = StringDecoder.LookupString(1473103380), Team = TeamKind.Vehicle, UnitId = Unit_ID.Chimera, Attack = 125, Defense = 0, MaxHp = 90, Mana = 1, MaxMana = 25, Sight = 35, Stacks = 1, Mass = 500f, Spawn = new Vector3(230f), Friction = 2.75f, Drag = 3.25f, Height = 225f, Upkeep = 2, Hp = 1, Slot = 2, Bounty = 12, IsGround = true, Shortcut = Keys.C, Sound = StringDecoder.LookupString(1473111576), Art = StringDecoder.LookupString(1473112056), Turns = 1, Stock = 2, Rank = 3, Effects = new Effect[]{new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Stop}, new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Hold_Position}, new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Attack}}, Visual = Model.Vehicle, Brain = Behavior.Tracked, Multiplier = 260f, Skin = StringDecoder.LookupString(1473112023), Emblem = StringDecoder.LookupString(1473112023)},
new UnitDefinition(){Name = StringDecoder.LookupString(1473103374), Team = TeamKind.Vehicle, UnitId = Unit_ID.Heavy_Chimera, Attack = 265, Defense = 2, MaxHp = 150, Mana = 2, MaxMana = 45, Sight = 35, Stacks = 1, Mass = 500f, Spawn = new Vector3(290f), Friction = 2.55f, Drag = 3.25f, Height = 225f, Upkeep = 2, Hp = 2, Slot = 2, Bounty = 12, IsGround = true, Offset = new Vector3(0f, 0f, 0.5f), Shortcut = Keys.D, Sound = StringDecoder.LookupString(1473111999), Art = StringDecoder.LookupString(1473111940), Turns = 3, Stock = 6, Rank = 9, Effects = new Effect[]{new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Stop}, new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Hold_Position}, new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Attack}}, Visual = Model.Vehicle, Brain = Behavior.Tracked, Multiplier = 260f, Skin = StringDecoder.LookupString(1473111932), Emblem = StringDecoder.LookupString(1473111932)},
new UnitDefinition(){Name = StringDecoder.LookupString(1473111873), Team = TeamKind.Vehicle, UnitId = Unit_ID.Liberator, Attack = 600, Defense = 5, MaxHp = 350, Mana = 2, MaxMana = 50, Sight = 35, Stacks = 1, Mass = 600f, Spawn = new Vector3(290f), Friction = 1.55f, Drag = 3.25f, Height = 225f, Upkeep = 2, IsLocked = true, Hp = 5, Slot = 2, Shortcut = Keys.E, Sound = StringDecoder.LookupString(1473111576), Art = StringDecoder.LookupString(1473111846), Turns = 4, Stock = 8, Rank = 12, Effects = new Effect[]{new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Stop}, new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Hold_Position}, new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Attack}}, Visual = Model.Vehicle, Brain = Behavior.Tracked, Multiplier = 260f, Skin = StringDecoder.LookupString(1473111839), Emblem = StringDecoder.LookupString(1473111839)},
new UnitDefinition(){Name = StringDecoder.LookupString(1473111291), Team = TeamKind.Resource, UnitId = Unit_ID.Shardium, Attack = 0, Defense = 0, MaxHp = 2000, Mana = 0, MaxMana = 0, Sight = 0, Stacks = 1, Spawn = new Vector3(5f), Height = 225f, Hp = 0, Brain = Behavior.Resource, Skin = StringDecoder.LookupString(1473111274), Emblem = StringDecoder.LookupString(1473111274)},
new UnitDefinition(){Name = StringDecoder.LookupString(1473103015), Team = TeamKind.Building, UnitId = Unit_ID.A_Vehicle_Turret, IsRanged = true, Attack = 300, Defense = 1, MaxHp = 300, Mana = 1, MaxMana = 20, Sight = 35, Stacks = 1, Spawn = new Vector3(35f), Height = 225f, Drag = 3.25f, Upkeep = 1, Acceleration = 180f, Shortcut = Keys.W, Sound = StringDecoder.LookupString(1473111246), Art = StringDecoder.LookupString(1473111196), Turns = 1, Stock = 2, Rank = 4, Effects = new Effect[]{new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Self_Destruct}}, Visual = Model.Vehicle, Brain = Behavior.VehicleTurret, Caption = StringDecoder.LookupString(1473111176), Subtitle = StringDecoder.LookupString(1473111122), Footnote = StringDecoder.LookupString(1473111076), Skin = StringDecoder.LookupString(1473111054), Emblem = StringDecoder.LookupString(1473111054)},
new UnitDefinition(){Name = StringDecoder.LookupString(1473103006), Team = TeamKind.Building, UnitId = Unit_ID.A_Infantry_Turret, IsRanged = true, Attack = 300, Defense = 1, MaxHp = 300, Mana = 1, MaxMana = 20, Sight = 35, Stacks = 1, Spawn = new Vector3(50f), Height = 225f, Drag = 3.25f, Upkeep = 1, Acceleration = 180f, Shortcut = Keys.F, Sound = StringDecoder.LookupString(1473111512), Art = StringDecoder.LookupString(1473111471), Turns = 1, Stock = 2, Rank = 4, Effects = new Effect[]{new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Self_Destruct}}, Visual = Model.Vehicle, Brain = Behavior.InfantryTurret, Caption = StringDecoder.LookupString(1473111451), Subtitle = StringDecoder.LookupString(1473111406), Footnote = StringDecoder.LookupString(1473111345), Skin = StringDecoder.LookupString(1473111300), Emblem = StringDecoder.LookupString(1473111300)},
new UnitDefinition(){Name = StringDecoder.LookupString(1473103430), Team = TeamKind.Infantry, UnitId = Unit_ID.Trooper, Attack = 65, Defense = 0, MaxHp = 68, Mana = 0, MaxMana = 15, Sight = 35, Stacks = 1, Mass = 400f, Spawn = new Vector3(1100f), Drag = 7.25f, Friction = 1.95f, Height = 225f, Acceleration = 180f, Upkeep = 1, Hp = 1, Bounty = 12, IsGround = true, IsLocked = true, Offset = new Vector3(0f, 0f, 0.5f), Slot = 1, Shortcut = Keys.D, Sound = StringDecoder.LookupString(1473112791), Art = StringDecoder.LookupString(1473112759), Turns = 1, Stock = 2, Rank = 3, Effects = new Effect[]{new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Stop}, new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Hold_Position}, new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Attack}}, IsPaused = true, Visual = Model.Soldier, Brain = Behavior.Trooper, Skin = StringDecoder.LookupString(1473112750), Emblem = StringDecoder.LookupString(1473112750)},
new UnitDefinition(){Name = StringDecoder.LookupString(1473103392), Team = TeamKind.Vehicle, UnitId = Unit_ID.Scout, Attack = 70, Defense = 0, MaxHp = 90, Mana = 1, MaxMana = 18, Sight = 55, Stacks = 1, Mass = 300f, Spawn = new Vector3(2.8f), Drag = 8.25f, Turn = 3.25f, Friction = 1.95f, Height = 225f, Acceleration = 180f, Upkeep = 1, Hp = 1, Bounty = 12, IsGround = false, Offset = new Vector3(0f, 9f, -4f), Shortcut = Keys.S, Sound = StringDecoder.LookupString(1473112713), Art = StringDecoder.LookupString(1473112687), Turns = 1, Stock = 2, Rank = 3, Effects = new Effect[]{new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Stop}, new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Hold_Position}, new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Attack}}, Brain = Behavior.Hover, Visual = Model.Vehicle, IsUnique = true, Multiplier = 2f, Rotation = 15f, Skin = StringDecoder.LookupString(1473112644), Portrait = StringDecoder.LookupString(1473112615), Badge = StringDecoder.LookupString(1473112578), Emblem = StringDecoder.LookupString(1473113069)},
new UnitDefinition(){Name = StringDecoder.LookupString(1473103386), Team = TeamKind.Vehicle, UnitId = Unit_ID.Light_Tank, Attack = 125, Defense = 0, MaxHp = 100, Mana = 3, MaxMana = 25, Sight = 35, Stacks = 1, Mass = 400f, Spawn = new Vector3(1.7f), Drag = 8.25f, Turn = 3.25f, Friction = 1.95f, Height = 225f, Acceleration = 180f, Upkeep = 1, Hp = 1, Bounty = 12, IsGround = false, Offset = new Vector3(0f, 6f, -12f), Shortcut = Keys.T, Sound = StringDecoder.LookupString(1473113027), Art = StringDecoder.LookupString(1473112993), Turns = 1, Stock = 2, Rank = 3, Effects = new Effect[]{new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Stop}, new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Hold_Position}, new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Attack}}, Brain = Behavior.Hover, Visual = Model.Vehicle, IsUnique = true, Multiplier = 1.5f, Rotation = 23f, Skin = StringDecoder.LookupString(1473112990), Portrait = StringDecoder.LookupString(1473112953), Badge = StringDecoder.LookupString(1473112900), Emblem = StringDecoder.LookupString(1473112871)},
new UnitDefinition(){Name = StringDecoder.LookupString(1473103849), Team = TeamKind.Aircraft, UnitId = Unit_ID.Fighter, Attack = 125, Defense = 0, MaxHp = 110, Mana = 0, MaxMana = 25, Sight = 35, Stacks = 1, Mass = 320f, Spawn = new Vector3(0.2f), Drag = 5.25f, Turn = 3.25f, Friction = 1.95f, Height = 225f, Upkeep = 2, Hp = 2, Bounty = 12, IsGround = false, Offset = new Vector3(100f, -48f, 60f), Target = new Vector3(-100f, -48f, 60f), Shortcut = Keys.F, Sound = StringDecoder.LookupString(1473112837), Art = StringDecoder.LookupString(1473112293), Turns = 1, Stock = 2, Rank = 3, Effects = new Effect[]{new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Stop}, new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Hold_Position}, new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Attack}}, Waypoints = new Vector3[]{new Vector3(-44f, -2f, 150f), new Vector3(44f, -2f, 150f)}, Brain = Behavior.Fighter, Visual = Model.Aircraft, Multiplier = 0.35f, Rotation = 10f, Skin = StringDecoder.LookupString(1473112284), Emblem = StringDecoder.LookupString(1473112284)},
new UnitDefinition(){Name = StringDecoder.LookupString(1473103839), Team = TeamKind.Aircraft, UnitId = Unit_ID.Bomber, Attack = 195, Defense = 0, MaxHp = 175, Mana = 1, MaxMana = 40, Sight = 35, Stacks = 1, Mass = 420f, Spawn = new Vector3(0.2f), Drag = 5.25f, Turn = 3.25f, Friction = 1.95f, Height = 225f, Upkeep = 1, Hp = 2, Bounty = 12, IsGround = false, IsLocked = true, Offset = new Vector3(100f, -48f, 60f), Target = new Vector3(-100f, -48f, 60f), Shortcut = Keys.B, Sound = StringDecoder.LookupString(1473112255), Art = StringDecoder.LookupString(1473112222), Turns = 2, Stock = 4, Rank = 6, Effects = new Effect[]{new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Stop}, new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Hold_Position}, new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Attack}}, Brain = Behavior.Bomber, Visual = Model.Aircraft, Multiplier = 0.35f, Rotation = 10f, Skin = StringDecoder.LookupString(1473112180), Emblem = StringDecoder.LookupString(1473112180)},
new UnitDefinition(){Name = StringDecoder.LookupString(1473103820), Team = TeamKind.Aircraft, UnitId = Unit_ID.Heavy_Fighter, Attack = 200, Defense = 0, MaxHp = 130, Mana = 1, MaxMana = 25, Sight = 35, Stacks = 1, Mass = 320f, Spawn = new Vector3(0.18f), Drag = 5.25f, Turn = 3.25f, Friction = 1.95f, Height = 225f, Upkeep = 2, Hp = 2, Bounty = 12, IsGround = false, Offset = new Vector3(100f, -48f, 60f), Target = new Vector3(-100f, -48f, 60f), Shortcut = Keys.F, Sound = StringDecoder.LookupString(1473112150), Art = StringDecoder.LookupString(1473112115), Turns = 2, Stock = 4, Rank = 6, Effects = new Effect[]{new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Stop}, new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Hold_Position}, new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Attack}}, Brain = Behavior.HeavyFighter, Visual = Model.Aircraft, Multiplier = 0.35f, Rotation = 10f, Skin = StringDecoder.LookupString(1473112080), Emblem = StringDecoder.LookupString(1473112080)},
new UnitDefinition(){Name = StringDecoder.LookupString(1473103866), Team = TeamKind.Vehicle, UnitId = Unit_ID.Vanguard, Attack = 325, Defense = 2, MaxHp = 175, Mana = 1, MaxMana = 25, Sight = 30, Stacks = 1, Mass = 500f, Spawn = new Vector3(2.8f), Drag = 8.25f, Turn = 3.25f, Height = 225f, Upkeep = 1, Acceleration = 180f, IsLocked = true, Hp = 1, Bounty = 12, IsGround = false, Offset = new Vector3(0f, 10f, 0f), Shortcut = Keys.T, Sound = StringDecoder.LookupString(1473112568), Art = StringDecoder.LookupString(1473112537), Turns = 3, Stock = 6, Rank = 9, Effects = new Effect[]{new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Stop}, new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Hold_Position}}, Brain = Behavior.Vanguard, Visual = Model.Vehicle, IsUnique = true, Rotation = 23f, Skin = StringDecoder.LookupString(1473112497), Portrait = StringDecoder.LookupString(1473112474), Badge = StringDecoder.LookupString(1473112419), Emblem = StringDecoder.LookupString(1473112497)},
new UnitDefinition(){Name = StringDecoder.LookupString(1473102966), Team = TeamKind.Building, UnitId = Unit_ID.A_Air_Turret, IsRanged = true, Attack = 300, Defense = 1, MaxHp = 300, Mana = 1, MaxMana = 20, Sight = 35, Stacks = 1, Spawn = new Vector3(35f), Height = 225f, Drag = 3.25f, Upkeep = 1, Acceleration = 180f, Shortcut = Keys.A, Sound = StringDecoder.LookupString(1473112372), Art = StringDecoder.LookupString(1473112350), Turns = 1, Stock = 2, Rank = 4, Effects = new Effect[]{new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Self_Destruct}}, Visual = Model.Vehicle, Brain = Behavior.AirTurret, Caption = StringDecoder.LookupString(1473112330), Subtitle = StringDecoder.LookupString(1473113808), Footnote = StringDecoder.LookupString(1473113790), Skin = StringDecoder.LookupString(1473113732), Emblem = StringDecoder.LookupString(1473113732)},
new UnitDefinition(){Name = StringDecoder.LookupString(1473113706), Team = TeamKind.Infantry, UnitId = Unit_ID.Jenny_Reed, Attack = 300, Defense = 0, MaxHp = 275, Mana = 0, MaxMana = 15, Sight = 35, Stacks = 1, Mass = 400f, Spawn = new Vector3(1800f, 1300f, 1300f), Drag = 7.25f, Friction = 1.95f, Height = 225f, Acceleration = 0f, Upkeep = 1, Hp = 1, Bounty = 6, IsGround = true, IsLocked = true, IsSummoned = true, Offset = new Vector3(0f, 0f, 0.5f), Slot = 1, Shortcut = Keys.J, Sound = StringDecoder.LookupString(1473112791), Art = StringDecoder.LookupString(1473113691), Turns = 3, Stock = 6, Rank = 9, Goal = new Vector3(0f, -30f, 0f), Effects = new Effect[]{new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Stop}, new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Hold_Position}, new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Attack}}, IsPaused = true, Visual = Model.Soldier, Brain = Behavior.Scientist, Skin = StringDecoder.LookupString(1473113648), Emblem = StringDecoder.LookupString(1473113648)},
new UnitDefinition(){Name = StringDecoder.LookupString(1473113604), Team = TeamKind.Infantry, UnitId = Unit_ID.Daniel_Hanson, Attack = 300, Defense = 0, MaxHp = 275, Mana = 0, MaxMana = 15, Sight = 35, Stacks = 1, Mass = 550f, Spawn = new Vector3(0.025f, 0.022f, 0.022f), Drag = 7.25f, Friction = 1.95f, Height = 225f, Acceleration = 0f, Upkeep = 1, Hp = 1, Bounty = 0, IsGround = true, IsLocked = true, IsSummoned = true, Offset = new Vector3(0f, 0f, 0.5f), Slot = 2, Shortcut = Keys.D, Sound = StringDecoder.LookupString(1473112791), Art = StringDecoder.LookupString(1473114096), Turns = 3, Stock = 6, Rank = 9, Goal = new Vector3(0f, 0f, 0f), IsPaused = true, Visual = Model.Soldier, Brain = Behavior.Hero, Skin = StringDecoder.LookupString(1473114094), Emblem = StringDecoder.LookupString(1473114094)},
new UnitDefinition(){Name = StringDecoder.LookupString(1473114033), Team = TeamKind.Infantry, UnitId = Unit_ID.Crew_0, Attack = 300, Defense = 0, MaxHp = 275, Mana = 0, MaxMana = 15, Sight = 35, Stacks = 1, Mass = 550f, Spawn = new Vector3(0.025f, 0.022f, 0.022f), Drag = 7.25f, Friction = 1.95f, Height = 225f, Acceleration = 0f, Upkeep = 1, Hp = 1, Bounty = 0, IsGround = true, IsLocked = true, IsSummoned = true, Offset = new Vector3(0f, 0f, 0.5f), Slot = 2, Sound = StringDecoder.LookupString(1473112791), Art = StringDecoder.LookupString(1473114096), Turns = 3, Stock = 6, Rank = 9, Goal = new Vector3(0f, 0f, 0f), IsPaused = true, Visual = Model.Soldier, Brain = Behavior.CrewWorker, Skin = StringDecoder.LookupString(1473114094), Emblem = StringDecoder.LookupString(1473114094)},
new UnitDefinition(){Name = StringDecoder.LookupString(1473114022), Team = TeamKind.Infantry, UnitId = Unit_ID.Crew_1, Attack = 300, Defense = 0, MaxHp = 275, Mana = 0, MaxMana = 15, Sight = 35, Stacks = 1, Mass = 550f, Spawn = new Vector3(0.025f, 0.022f, 0.022f), Drag = 7.25f, Friction = 1.95f, Height = 90f, Acceleration = 0f, Upkeep = 1, Hp = 1, Bounty = 0, IsGround = true, IsLocked = true, IsSummoned = true, Offset = new Vector3(0f, 0f, 0.5f), Slot = 2, Sound = StringDecoder.LookupString(1473112791), Art = StringDecoder.LookupString(1473114096), Turns = 3, Stock = 6, Rank = 9, Goal = new Vector3(0f, 0f, 0f), IsPaused = true, Visual = Model.Soldier, Brain = Behavior.CrewIdle, Skin = StringDecoder.LookupString(1473114027), Emblem = StringDecoder.LookupString(1473114027)},
new UnitDefinition(){Name = StringDecoder.LookupString(1473113983), Team = TeamKind.Infantry, UnitId = Unit_ID.Crew_2, Attack = 300, Defense = 0, MaxHp = 275, Mana = 0, MaxMana = 15, Sight = 35, Stacks = 1, Mass = 550f, Spawn = new Vector3(0.025f, 0.022f, 0.022f), Drag = 7.25f, Friction = 1.95f, Height = 90f, Acceleration = 0f, Upkeep = 1, Hp = 1, Bounty = 0, IsGround = true, IsLocked = true, IsSummoned = true, Offset = new Vector3(0f, 0f, 0.5f), Shortcut = Keys.J, Sound = StringDecoder.LookupString(1473112791), Art = StringDecoder.LookupString(1473114096), Turns = 3, Stock = 6, Rank = 9, Goal = new Vector3(0f, 0f, 0f), IsPaused = true, Visual = Model.Soldier, Brain = Behavior.CrewIdle, Skin = StringDecoder.LookupString(1473114094), Emblem = StringDecoder.LookupString(1473114094)},
new UnitDefinition(){Name = StringDecoder.LookupString(1473113964), Team = TeamKind.Infantry, UnitId = Unit_ID.Crew_3, Attack = 300, Defense = 0, MaxHp = 275, Mana = 0, MaxMana = 15, Sight = 35, Stacks = 1, Mass = 400f, Spawn = new Vector3(1800f, 1300f, 1300f), Drag = 7.25f, Friction = 1.95f, Height = 225f, Acceleration = 0f, Upkeep = 1, Hp = 1, Bounty = 6, IsGround = true, IsLocked = true, IsSummoned = true, Offset = new Vector3(0f, 0f, 0.5f), Slot = 1, Sound = StringDecoder.LookupString(1473112791), Art = StringDecoder.LookupString(1473113691), Turns = 3, Stock = 6, Rank = 9, Goal = new Vector3(0f, -30f, 0f), IsPaused = true, Visual = Model.Soldier, Brain = Behavior.CrewMedic, Skin = StringDecoder.LookupString(1473113648), Emblem = StringDecoder.LookupString(1473113648)},
new UnitDefinition(){Name = StringDecoder.LookupString(1473113937), Team = TeamKind.Infantry, UnitId = Unit_ID.Jeffrey_Donovan, Attack = 300, Defense = 0, MaxHp = 275, Mana = 0, MaxMana = 15, Sight = 35, Stacks = 1, Mass = 550f, Spawn = new Vector3(0.024f, 0.022f, 0.022f), Drag = 7.25f, Friction = 1.95f, Height = 180f, Acceleration = 0f, Upkeep = 1, Hp = 1, Bounty = 0, IsGround = true, IsLocked = true, IsSummoned = true, Offset = new Vector3(0f, 0f, 0.5f), Slot = 2, Shortcut = Keys.O, Sound = StringDecoder.LookupString(1473112791), Art = StringDecoder.LookupString(1473114096), Turns = 3, Stock = 6, Rank = 9, Goal = new Vector3(0f, 0f, 0f), IsPaused = true, Visual = Model.Soldier, Brain = Behavior.Commander, Skin = StringDecoder.LookupString(1473114094), Emblem = StringDecoder.LookupString(1473114094)},
new UnitDefinition(){Name = StringDecoder.LookupString(1473113935), Team = TeamKind.Infantry, UnitId = Unit_ID.Crew_4, Attack = 300, Defense = 0, MaxHp = 275, Mana = 0, MaxMana = 15, Sight = 35, Stacks = 1, Mass = 550f, Spawn = new Vector3(0.023f, 0.022f, 0.022f), Drag = 7.25f, Friction = 1.95f, Height = 90f, Acceleration = 0f, Upkeep = 1, Hp = 1, Bounty = 0, IsGround = true, IsLocked = true, IsSummoned = true, Offset = new Vector3(0f, 0f, 0.5f), Slot = 2, Sound = StringDecoder.LookupString(1473112791), Art = StringDecoder.LookupString(1473114096), Turns = 3, Stock = 6, Rank = 9, Goal = new Vector3(0f, 0f, 0f), IsPaused = true, Visual = Model.Soldier, Brain = Behavior.CrewGuard, Skin = StringDecoder.LookupString(1473114094), Emblem = StringDecoder.LookupString(1473114094)},
new UnitDefinition(){Name = StringDecoder.LookupString(1473113916), Team = TeamKind.Infantry, UnitId = Unit_ID.Cole_Madsen, Attack = 300, Defense = 0, MaxHp = 275, Mana = 0, MaxMana = 15, Sight = 35, Stacks = 1, Mass = 550f, Spawn = new Vector3(0.025f, 0.022f, 0.022f), Drag = 7.25f, Friction = 1.95f, Height = 180f, Acceleration = 0f, Upkeep = 1, Hp = 1, Bounty = 0, IsGround = true, IsLocked = true, IsSummoned = true, Offset = new Vector3(0f, 0f, 0.5f), Slot = 2, Shortcut = Keys.O, Sound = StringDecoder.LookupString(1473112791), Art = StringDecoder.LookupString(1473114096), Turns = 3, Stock = 6, Rank = 9, Goal = new Vector3(0f, 0f, 0f), IsPaused = true, Visual = Model.Soldier, Brain = Behavior.Officer, Skin = StringDecoder.LookupString(1473114094), Emblem = StringDecoder.LookupString(1473114094)},
new UnitDefinition(){Name = StringDecoder.LookupString(1473113902), Team = TeamKind.Infantry, UnitId = Unit_ID.Sitting_Guy, Attack = 300, Defense = 0, MaxHp = 275, Mana = 0, MaxMana = 15, Sight = 35, Stacks = 1, Mass = 550f, Spawn = new Vector3(0.023f, 0.02f, 0.02f), Goal = new Vector3(55f, 0f, 0f), Drag = 7.25f, Friction = 1.95f, Height = 90f, Acceleration = 0f, Upkeep = 1, Hp = 1, Bounty = 0, IsGround = true, IsLocked = true, IsSummoned = true, Offset = new Vector3(0f, 0f, 0.5f), Slot = 2, Shortcut = Keys.O, Sound = StringDecoder.LookupString(1473112791), Art = StringDecoder.LookupString(1473114096), Turns = 3, Stock = 6, Rank = 9, IsPaused = true, Visual = Model.Soldier, Brain = Behavior.CrewIdle, Skin = StringDecoder.LookupString(1473113880), Emblem = StringDecoder.LookupString(1473113880)},
new UnitDefinition(){Name = StringDecoder.LookupString(1473113314), Team = TeamKind.Infantry, UnitId = Unit_ID.Sitting_Guy, Attack = 300, Defense = 0, MaxHp = 275, Mana = 0, MaxMana = 15, Sight = 35, Stacks = 1, Mass = 550f, Spawn = new Vector3(0.023f, 0.02f, 0.02f), Goal = new Vector3(55f, 0f, 0f), Drag = 7.25f, Friction = 1.95f, Height = 90f, Acceleration = 0f, Upkeep = 1, Hp = 1, Bounty = 0, IsGround = true, IsLocked = true, IsSummoned = true, Offset = new Vector3(0f, 0f, 0.5f), Slot = 2, Shortcut = Keys.O, Sound = StringDecoder.LookupString(1473112791), Art = StringDecoder.LookupString(1473114096), Turns = 3, Stock = 6, Rank = 9, IsPaused = true, Visual = Model.Soldier, Brain = Behavior.CrewGuard, Skin = StringDecoder.LookupString(1473113880), Emblem = StringDecoder.LookupString(1473113880)},
new UnitDefinition(){Name = StringDecoder.LookupString(1473113310), Team = TeamKind.Infantry, UnitId = Unit_ID.Sitting_Guy, Attack = 300, Defense = 0, MaxHp = 275, Mana = 0, MaxMana = 15, Sight = 35, Stacks = 1, Mass = 550f, Spawn = new Vector3(0.023f, 0.02f, 0.02f), Goal = new Vector3(95f, 0f, 0f), Drag = 7.25f, Friction = 1.95f, Height = 90f, Acceleration = 0f, Upkeep = 1, Hp = 1, Bounty = 0, IsGround = true, IsLocked = true, IsSummoned = true, Offset = new Vector3(0f, 0f, 0.5f), Slot = 2, Shortcut = Keys.O, Sound = StringDecoder.LookupString(1473112791), Art = StringDecoder.LookupString(1473114096), Turns = 3, Stock = 6, Rank = 9, IsPaused = true, Visual = Model.Soldier, Brain = Behavior.CrewWorker, Skin = StringDecoder.LookupString(1473113880), Emblem = StringDecoder.LookupString(1473113880)},
new UnitDefinition(){Name = StringDecoder.LookupString(1473113290), Team = TeamKind.Infantry, UnitId = Unit_ID.Sitting_Guy, Attack = 300, Defense = 0, MaxHp = 275, Mana = 0, MaxMana = 15, Sight = 35, Stacks = 1, Mass = 550f, Spawn = new Vector3(0.023f, 0.02f, 0.02f), Goal = new Vector3(66f, 0f, -2f), Drag = 7.25f, Friction = 1.95f, Height = 90f, Acceleration = 0f, Upkeep = 1, Hp = 1, Bounty = 0, IsGround = true, IsLocked = true, IsSummoned = true, Offset = new Vector3(0f, 0f, 0.5f), Slot = 2, Shortcut = Keys.O, Sound = StringDecoder.LookupString(1473112791), Art = StringDecoder.LookupString(1473114096), Turns = 3, Stock = 6, Rank = 9, IsPaused = true, Visual = Model.Soldier, Brain = Behavior.CrewIdle, Skin = StringDecoder.LookupString(1473113880), Emblem = StringDecoder.LookupString(1473113880)},
new UnitDefinition(){Name = StringDecoder.LookupString(1473113254), Team = TeamKind.Building, UnitId = Unit_ID.Jamming_Node, Attack = 250, Defense = 0, MaxHp = 450, Mana = 1, MaxMana = 20, Sight = 25, Stacks = 3, Spawn = new Vector3(3.5f), Height = 225f, Shortcut = Keys.W, Sound = StringDecoder.LookupString(1473113233), Art = StringDecoder.LookupString(1473113211), Turns = 2, Stock = 4, Rank = 8, Effects = new Effect[]{new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Self_Destruct}}, Visual = Model.Tower, Brain = Behavior.Static, Caption = StringDecoder.LookupString(1473109832), Subtitle = StringDecoder.LookupString(1473109781), Footnote = StringDecoder.LookupString(1473109234), Skin = StringDecoder.LookupString(1473113173), Emblem = StringDecoder.LookupString(1473113173), Notes = StringDecoder.LookupString(1473111596)},
new UnitDefinition(){Name = StringDecoder.LookupString(1473103412), Team = TeamKind.Infantry, UnitId = Unit_ID.Heavy_Trooper, Attack = 115, Defense = 0, MaxHp = 75, Mana = 1, MaxMana = 25, Sight = 35, Stacks = 1, Mass = 400f, Spawn = new Vector3(900f), Drag = 7.25f, Friction = 1.95f, Height = 225f, Acceleration = 180f, Upkeep = 1, Hp = 1, Bounty = 12, IsGround = true, IsLocked = true, Offset = new Vector3(0f, 0f, 0.5f), Slot = 1, Shortcut = Keys.E, Sound = StringDecoder.LookupString(1473113137), Art = StringDecoder.LookupString(1473113119), Turns = 2, Stock = 4, Rank = 6, Effects = new Effect[]{new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Stop}, new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Hold_Position}, new Effect(){Kind = RequirementKind.Ability, Id = (int)Ability_ID.Attack}}, IsPaused = true, Visual = Model.Soldier, Brain = Behavior.HeavyTrooper, Skin = StringDecoder.LookupString(1473113584), Emblem = StringDecoder.LookupString(1473113584)},
};
/// <summary>
/// Returns the entry at position ID with no check that its UnitId equals ID. The array has 38
/// entries, so an ID below 0 or above 37 throws IndexOutOfRangeException. That includes -1 from
/// FindUnitIndex, so test for it first. The result is the shared table element that every other
/// caller also sees.
/// </summary>
public static UnitDefinition GetUnit(int ID)
{
return UnitDefinitions[ID];
}
/// <summary>
/// Same indexing and range rule as GetUnit, returning only the entry's Team. For example, ID 0
/// gives TeamKind.Building, ID 12 gives TeamKind.Resource and ID 15 gives TeamKind.Infantry.
/// </summary>
public static TeamKind GetUnitClass(int ID)
{
return UnitDefinitions[ID].Team;
}
/// <summary>
/// Tests whether one Effect names the given unit, true only when its Kind is RequirementKind.Unit
/// and its Id equals the unit's numeric value. It reads no game state, so it says nothing about
/// whether such a unit exists or is owned. To ask whether a list such as a building's Effects or
/// Prerequisites names a unit, call it for each element.
/// </summary>
public static bool IsUnitRequirementMet(Unit_ID Unit, Effect Requirement)
{
if (Requirement.Kind == RequirementKind.Unit && Requirement.Id == (int)Unit)
{
return true;
}
return false;
}
/// <summary>
/// Same test for research: Kind must be RequirementKind.Research and Id the member's number. For
/// example, Lab's third Effect is Research with Id 106, so passing Research_ID.Trooper_Armor (106)
/// returns true and passing Trooper_Regen (107) returns false.
/// </summary>
public static bool IsResearchRequirementMet(Research_ID Research, Effect Requirement)
{
// Research numbers start at 100 and so never equal a unit or ability value, but the Kind test
// makes the result independent of those ranges.
if (Requirement.Kind == RequirementKind.Research && Requirement.Id == (int)Research)
{
return true;
}
return false;
}
/// <summary>
/// Same test for abilities. The first Effect of every building is an Ability Effect with Id 5, so
/// Ability_ID.Self_Destruct returns true for it. Ability_ID.Cancel returns false because its value
/// is 4.
/// </summary>
public static bool IsAbilityRequirementMet(Ability_ID Ability, Effect Requirement)
{
// An Effect built for Unit_ID.Storage has Id 2, the same number as Ability_ID.Hold_Position, and
// is rejected here only by its Kind.
if (Requirement.Kind == RequirementKind.Ability && Requirement.Id == (int)Ability)
{
return true;
}
return false;
}
/// <summary>
/// Searches UnitDefinitions by Name with the string == operator, which compares contents ordinally
/// and case-sensitively. It returns the first matching position, or -1 when nothing matches. The
/// result is a position in UnitDefinitions, the form GetUnit expects. Passing null finds the first
/// entry whose Name is null, if any, since == treats two nulls as equal and does not throw.
/// </summary>
public static int FindUnitIndex(string Name)
{
// Each call walks up to all 38 entries in order. Every Name was resolved during initialization, so
// each step costs one string comparison and no StringDecoder call.
for (int i = 0; i < UnitDefinitions.Length; i++)
{
// Because == compares contents rather than references, a name assembled at run time still matches
// the stored one when its characters are identical.
if (UnitDefinitions[i].Name == Name)
{
// Returning from inside the loop makes the lowest matching position win, so if two entries ever
// shared a Name, the later one could not be found this way.
return i;
}
}
// -1 is out of range for GetUnit and GetUnitClass, so callers test for it before indexing.
return -1;
}
}
