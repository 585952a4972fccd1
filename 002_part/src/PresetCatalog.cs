/*
 * Builds two fixed lookup tables the first time the class is used: a two-entry LevelRule array and
 * a 24-entry UnitData array. GetCameraPreset reads the second table by position. Every display
 * string in both tables comes from a StringResolver.ResolveString call with a numeric id, so all
 * of those calls run during type initialization, before either field or the accessor can be read.
 * Nothing in this class changes the tables afterwards. readonly only stops the fields from being
 * reassigned; assigning into either array is still allowed by the language, and every later reader
 * would see that change.
 */
using Microsoft.Xna.Framework;

/// <summary>
/// Because the class is static, it has no instances and its field initializers run exactly once. If
/// any ResolveString call throws during that run, the runtime wraps the error in a
/// TypeInitializationException, and every later access to this class throws again. A single failing
/// id therefore makes both tables and GetCameraPreset unusable at once, not just the entry that
/// carries that id.
/// </summary>
public static class PresetCatalog
{
    /// <summary>
    /// Holds two rules in a fixed order; nothing in this class looks them up, so their position
    /// matters only to code that indexes the array directly. Both set Index 20 and
    /// Category.General. The first sets Priority 30, MaxCount 3, Weight 1.5 and Tier Elite, with no
    /// MinCount. The second sets MinCount 1, MaxCount 6, Weight 6 and Tier Boss, with no Priority.
    /// A member that an initializer leaves out keeps whatever value LevelRule gives it when it is
    /// not set. The second weight is four times the first (6 / 1.5 = 4).
    /// </summary>
    public static readonly LevelRule[] EffectProfiles = new LevelRule[]
    {
        new LevelRule
        {
            // Each Name here, and every other string member in this file, is the result of one
            // ResolveString call with a literal id, evaluated once during type initialization. The
            // field then holds that resulting string for the rest of the process, so it never
            // calls the resolver again. Changing an id swaps the text an entry carries without
            // moving the entry. Two entries given the same id would carry the same text.
            Name = StringResolver.ResolveString(647255201),
            Priority = 30,
            MaxCount = 3,
            Weight = 1.5f,
            Index = 20,
            Category = Category.General,
            Tier = ProfileKind.Elite
        },
        new LevelRule
        {
            Name = StringResolver.ResolveString(647255187),
            MaxCount = 6,
            MinCount = 1,
            Weight = 6f,
            Index = 20,
            Category = Category.General,
            Tier = ProfileKind.Boss
        }
    };

    /// <summary>
    /// Holds twenty-four entries that callers read by zero-based position. Inserting, removing or
    /// reordering an entry shifts every index after it and changes what existing callers of
    /// GetCameraPreset receive. Indices 0 to 8 are all ObjectCategory.Unit and set Icon, Model,
    /// Sound, Description and Tag. Indices 9 to 23 set only Name and Description among the strings
    /// and leave the other string members unset. From index 9 on, the categories are Structure
    /// (9-11, 16, 17, 21), Neutral (12), Unit (13, 14, 22), Air (15, 23) and Naval (18-20).
    /// Duration is 225 in all 24 entries.
    /// </summary>
    public static readonly UnitData[] CameraPresets = new UnitData[]
    {
        new UnitData
        {
            // Index 0 stands apart from the rest. It has the highest Level (850), Speed (2000) and
            // Armor (75), and it is the only entry that sets Width (4) and Sight (15). Its
            // Abilities array holds four values, while the next largest holds two (indices 9 to
            // 11). Lives 500 appears only here and at index 2, Height only at index 1, and
            // Velocity only at indices 5 and 7. Scale2 is 3 or 5 in the first nine entries and 1
            // in every entry from index 9. Index 23 is the only entry with no Speed, so it keeps
            // the unset value.
            Name = StringResolver.ResolveString(647255174),
            Stats = ObjectCategory.Unit,
            Level = 850,
            Cost = 10,
            Speed = 2000,
            Damage = 2,
            Armor = 75,
            Width = 4,
            Lives = 500,
            Sight = 15,
            MinLevel = 35,
            Scale2 = 5,
            Weight = 3.75f,
            Duration = 225f,
            Abilities = new Ability[] { Ability.Build, Ability.Repair, Ability.Cloak, Ability.Heal },
            Team = AttackPattern.Splash,
            Icon = StringResolver.ResolveString(647255418),
            Model = StringResolver.ResolveString(647255361),
            Sound = StringResolver.ResolveString(647255336),
            Description = StringResolver.ResolveString(647255311),
            Tag = StringResolver.ResolveString(647255508)
        },
        new UnitData
        {
            Name = StringResolver.ResolveString(647255497),
            Stats = ObjectCategory.Unit,
            Level = 250,
            Cost = 0,
            Speed = 450,
            Damage = 0,
            Armor = 20,
            Height = 10,
            MinLevel = 25,
            Scale2 = 3,
            Weight = 5.25f,
            Duration = 225f,
            Team = AttackPattern.Ranged,
            Icon = StringResolver.ResolveString(647255483),
            Model = StringResolver.ResolveString(647255424),
            Sound = StringResolver.ResolveString(647255653),
            Description = StringResolver.ResolveString(647255626),
            Tag = StringResolver.ResolveString(647255597)
        },
        new UnitData
        {
            Name = StringResolver.ResolveString(647237677),
            Stats = ObjectCategory.Unit,
            Level = 300,
            Cost = 3,
            Speed = 550,
            Damage = 1,
            Armor = 30,
            Lives = 500,
            MinLevel = 25,
            Scale2 = 3,
            Weight = 4.25f,
            Duration = 225f,
            Team = AttackPattern.Splash,
            Icon = StringResolver.ResolveString(647255552),
            Model = StringResolver.ResolveString(647255777),
            Sound = StringResolver.ResolveString(647255746),
            Description = StringResolver.ResolveString(647255715),
            Tag = StringResolver.ResolveString(647255682)
        },
        new UnitData
        {
            Name = StringResolver.ResolveString(647255926),
            Stats = ObjectCategory.Unit,
            Level = 350,
            Cost = 3,
            Speed = 575,
            Damage = 1,
            Armor = 35,
            MinLevel = 35,
            Scale2 = 5,
            Weight = 4.25f,
            Duration = 225f,
            Team = AttackPattern.Ranged,
            Icon = StringResolver.ResolveString(647255918),
            Model = StringResolver.ResolveString(647255865),
            Sound = StringResolver.ResolveString(647255812),
            Description = StringResolver.ResolveString(647256047),
            Tag = StringResolver.ResolveString(647255992)
        },
        new UnitData
        {
            Name = StringResolver.ResolveString(647255981),
            Stats = ObjectCategory.Unit,
            Level = 350,
            Cost = 5,
            Speed = 575,
            Damage = 1,
            Armor = 35,
            MinLevel = 35,
            Scale2 = 5,
            Weight = 4.5f,
            Duration = 225f,
            Abilities = new Ability[] { Ability.Shield },
            Team = AttackPattern.Melee,
            Icon = StringResolver.ResolveString(647255937),
            Model = StringResolver.ResolveString(647252072),
            Sound = StringResolver.ResolveString(647252047),
            Description = StringResolver.ResolveString(647251990),
            Tag = StringResolver.ResolveString(647252219)
        },
        new UnitData
        {
            Name = StringResolver.ResolveString(647252206),
            Stats = ObjectCategory.Unit,
            Level = 450,
            Cost = 6,
            Speed = 600,
            Damage = 1,
            Armor = 35,
            MinLevel = 15,
            Scale2 = 3,
            Weight = 4.5f,
            Velocity = new Vector3(-20f, 0f, -20f),
            Duration = 225f,
            Team = AttackPattern.Ranged,
            Icon = StringResolver.ResolveString(647252184),
            Model = StringResolver.ResolveString(647252156),
            Sound = StringResolver.ResolveString(647252096),
            Description = StringResolver.ResolveString(647252324),
            Tag = StringResolver.ResolveString(647252294)
        },
        new UnitData
        {
            Name = StringResolver.ResolveString(647252278),
            Stats = ObjectCategory.Unit,
            Level = 700,
            Cost = 8,
            Speed = 900,
            Damage = 1,
            Armor = 55,
            MinLevel = 35,
            Scale2 = 5,
            Weight = 3.5f,
            Duration = 225f,
            Team = AttackPattern.Splash,
            Icon = StringResolver.ResolveString(647252264),
            Model = StringResolver.ResolveString(647252237),
            Sound = StringResolver.ResolveString(647252434),
            Description = StringResolver.ResolveString(647252407),
            Tag = StringResolver.ResolveString(647252378)
        },
        new UnitData
        {
            Name = StringResolver.ResolveString(647252363),
            Stats = ObjectCategory.Unit,
            Level = 700,
            Cost = 8,
            Speed = 1300,
            Damage = 2,
            Armor = 55,
            MinLevel = 35,
            Scale2 = 5,
            Weight = 2.9f,
            Velocity = new Vector3(0f, 0f, 20f),
            Duration = 225f,
            Team = AttackPattern.Ranged,
            Icon = StringResolver.ResolveString(647252607),
            Model = StringResolver.ResolveString(647252550),
            Sound = StringResolver.ResolveString(647252525),
            Description = StringResolver.ResolveString(647252724),
            Tag = StringResolver.ResolveString(647252697)
        },
        new UnitData
        {
            Name = StringResolver.ResolveString(647252684),
            Stats = ObjectCategory.Unit,
            Level = 350,
            Cost = 2,
            Speed = 550,
            Damage = 0,
            Armor = 30,
            MinLevel = 35,
            Scale2 = 3,
            Weight = 4.5f,
            Duration = 225f,
            Team = AttackPattern.Melee,
            Icon = StringResolver.ResolveString(647252640),
            Model = StringResolver.ResolveString(647252615),
            Sound = StringResolver.ResolveString(647252846),
            Description = StringResolver.ResolveString(647252789),
            Tag = StringResolver.ResolveString(647252762)
        },
        new UnitData
        {
            Name = StringResolver.ResolveString(647238298),
            Stats = ObjectCategory.Structure,
            Level = 125,
            Cost = 0,
            Speed = 130,
            Damage = 1,
            Armor = 35,
            MinLevel = 40,
            Scale2 = 1,
            Scale = 500f,
            Weight = 260f,
            Duration = 225f,
            Mana = 2,
            Range = 1,
            MaxLevel = 12,
            IsActive = true,
            Abilities = new Ability[] { Ability.None, Ability.Deploy },
            Team = AttackPattern.Turret,
            Description = StringResolver.ResolveString(647252750)
        },
        new UnitData
        {
            Name = StringResolver.ResolveString(647252973),
            Stats = ObjectCategory.Structure,
            Level = 265,
            Cost = 1,
            Speed = 290,
            Damage = 2,
            Armor = 50,
            MinLevel = 40,
            Scale2 = 1,
            Scale = 500f,
            Weight = 290f,
            Duration = 225f,
            Mana = 2,
            Range = 2,
            MaxLevel = 5,
            IsActive = true,
            Offset = new Vector3(0f, 0f, 0.5f),
            Abilities = new Ability[] { Ability.None, Ability.Deploy },
            Team = AttackPattern.Turret,
            Description = StringResolver.ResolveString(647252929)
        },
        new UnitData
        {
            Name = StringResolver.ResolveString(647252901),
            Stats = ObjectCategory.Structure,
            Level = 600,
            Cost = 5,
            Speed = 750,
            Damage = 3,
            Armor = 50,
            MinLevel = 50,
            Scale2 = 1,
            Scale = 500f,
            Weight = 300f,
            Duration = 225f,
            Mana = 2,
            Range = 5,
            Abilities = new Ability[] { Ability.None, Ability.Deploy },
            Team = AttackPattern.Turret,
            Description = StringResolver.ResolveString(647252885)
        },
        new UnitData
        {
            Name = StringResolver.ResolveString(647238812),
            Stats = ObjectCategory.Neutral,
            Level = 0,
            Cost = 0,
            Speed = 750,
            Damage = 0,
            Armor = 0,
            MinLevel = 0,
            Scale2 = 1,
            Weight = 5f,
            Duration = 225f,
            Range = 0,
            Team = AttackPattern.Passive,
            Description = StringResolver.ResolveString(647253110)
        },
        new UnitData
        {
            Name = StringResolver.ResolveString(647253074),
            Stats = ObjectCategory.Unit,
            Level = 150,
            Cost = 1,
            Speed = 550,
            Damage = 1,
            Armor = 20,
            MinLevel = 35,
            Scale2 = 1,
            Weight = 35f,
            Duration = 225f,
            Mana = 1,
            Team = AttackPattern.Sniper,
            Description = StringResolver.ResolveString(647253065)
        },
        new UnitData
        {
            Name = StringResolver.ResolveString(647253019),
            Stats = ObjectCategory.Unit,
            Level = 300,
            Cost = 2,
            Speed = 550,
            Damage = 1,
            Armor = 25,
            MinLevel = 35,
            Scale2 = 1,
            Weight = 50f,
            Duration = 225f,
            Mana = 1,
            Team = AttackPattern.Artillery,
            Description = StringResolver.ResolveString(647253235)
        },
        new UnitData
        {
            Name = StringResolver.ResolveString(647238651),
            Stats = ObjectCategory.Air,
            Level = 75,
            Cost = 0,
            Speed = 90,
            Damage = 0,
            Armor = 15,
            MinLevel = 40,
            Scale2 = 1,
            Scale = 400f,
            Weight = 1200f,
            Duration = 225f,
            Mana = 1,
            Range = 1,
            MaxLevel = 12,
            IsActive = true,
            Offset = new Vector3(0f, 0f, 0.5f),
            Team = AttackPattern.Bomber,
            Description = StringResolver.ResolveString(647253190)
        },
        new UnitData
        {
            Name = StringResolver.ResolveString(647238599),
            Stats = ObjectCategory.Structure,
            Level = 70,
            Cost = 0,
            Speed = 90,
            Damage = 0,
            Armor = 18,
            MinLevel = 55,
            Scale2 = 1,
            Scale = 300f,
            Weight = 2.8f,
            Duration = 225f,
            Mana = 1,
            Range = 1,
            MaxLevel = 12,
            IsActive = false,
            Offset = new Vector3(0f, 9f, -4f),
            Team = AttackPattern.Mortar,
            Description = StringResolver.ResolveString(647253152)
        },
        new UnitData
        {
            Name = StringResolver.ResolveString(647253150),
            Stats = ObjectCategory.Structure,
            Level = 110,
            Cost = 0,
            Speed = 170,
            Damage = 1,
            Armor = 25,
            MinLevel = 35,
            Scale2 = 1,
            Scale = 400f,
            Weight = 1.7f,
            Duration = 225f,
            Mana = 1,
            Range = 1,
            MaxLevel = 12,
            IsActive = false,
            Offset = new Vector3(0f, 6f, -12f),
            Team = AttackPattern.Mortar,
            Description = StringResolver.ResolveString(647253130)
        },
        new UnitData
        {
            Name = StringResolver.ResolveString(647238754),
            Stats = ObjectCategory.Naval,
            Level = 125,
            Cost = 0,
            Speed = 110,
            Damage = 1,
            Armor = 25,
            MinLevel = 35,
            Scale2 = 1,
            Scale = 320f,
            Weight = 0.2f,
            Duration = 225f,
            Mana = 2,
            Range = 1,
            MaxLevel = 12,
            IsActive = false,
            Offset = new Vector3(100f, -48f, 60f),
            Team = AttackPattern.Torpedo,
            Description = StringResolver.ResolveString(647253352)
        },
        new UnitData
        {
            Name = StringResolver.ResolveString(647238735),
            Stats = ObjectCategory.Naval,
            Level = 210,
            Cost = 0,
            Speed = 300,
            Damage = 1,
            Armor = 40,
            MinLevel = 35,
            Scale2 = 1,
            Scale = 420f,
            Weight = 0.2f,
            Duration = 225f,
            Mana = 2,
            Range = 1,
            MaxLevel = 12,
            IsActive = false,
            Offset = new Vector3(100f, -48f, 60f),
            Team = AttackPattern.Broadside,
            Description = StringResolver.ResolveString(647253323)
        },
        new UnitData
        {
            Name = StringResolver.ResolveString(647253293),
            Stats = ObjectCategory.Naval,
            Level = 150,
            Cost = 1,
            Speed = 160,
            Damage = 1,
            Armor = 45,
            MinLevel = 35,
            Scale2 = 1,
            Scale = 320f,
            Weight = 0.18f,
            Duration = 225f,
            Mana = 2,
            Range = 2,
            MaxLevel = 12,
            IsActive = false,
            Offset = new Vector3(100f, -48f, 60f),
            Team = AttackPattern.Missile,
            Description = StringResolver.ResolveString(647253249)
        },
        new UnitData
        {
            Name = StringResolver.ResolveString(647238870),
            Stats = ObjectCategory.Structure,
            Level = 325,
            Cost = 2,
            Speed = 175,
            Damage = 1,
            Armor = 25,
            MinLevel = 30,
            Scale2 = 1,
            Scale = 500f,
            Weight = 2.8f,
            Duration = 225f,
            Mana = 1,
            Range = 1,
            MaxLevel = 12,
            IsActive = false,
            Offset = new Vector3(0f, 10f, 0f),
            Team = AttackPattern.Flak,
            Description = StringResolver.ResolveString(647253481)
        },
        new UnitData
        {
            Name = StringResolver.ResolveString(647253426),
            Stats = ObjectCategory.Unit,
            Level = 300,
            Cost = 1,
            Speed = 300,
            Damage = 1,
            Armor = 20,
            MinLevel = 35,
            Scale2 = 1,
            Weight = 35f,
            Duration = 225f,
            Mana = 1,
            Team = AttackPattern.Support,
            Description = StringResolver.ResolveString(647253413)
        },
        new UnitData
        {
            Name = StringResolver.ResolveString(647234695),
            Stats = ObjectCategory.Air,
            Level = 115,
            Cost = 0,
            Damage = 1,
            Armor = 25,
            MinLevel = 35,
            Scale2 = 1,
            Scale = 400f,
            Weight = 900f,
            Duration = 225f,
            Mana = 1,
            Range = 1,
            MaxLevel = 12,
            IsActive = true,
            Offset = new Vector3(0f, 0f, 0.5f),
            Team = AttackPattern.Strafe,
            Description = StringResolver.ResolveString(647253619)
        }
    };

    /// <summary>
    /// Looks the entry up by position with no range check of its own, so the valid values are 0
    /// through 23. Any other index, negative ones included, makes the array access throw
    /// IndexOutOfRangeException. The method returns the element stored in CameraPresets and builds
    /// nothing new. For example, GetCameraPreset(9) yields the first Structure entry (Level 125,
    /// Range 1, MaxLevel 12). GetCameraPreset(12) yields the single Neutral entry, whose Level,
    /// Armor and Range are all 0. GetCameraPreset(24) throws.
    /// </summary>
    public static UnitData GetCameraPreset(int index)
    {
        // Because the lookup is plain array indexing, calling this method and reading
        // CameraPresets[index] directly give the same element. The result for a given index
        // depends only on the entry order above. Some entries share many values: indices 18 and 19
        // both have Offset (100, -48, 60), Mana 2 and Weight 0.2. Such entries are told apart only
        // by their position and their remaining members, so reordering them silently swaps what a
        // caller gets.
        return CameraPresets[index];
    }
}
