/*
 * Groups data for one unit as public fields, covering stats, costs, movement values, art and text
 * strings, positions and a waypoint array. The class has no methods, so callers read and write the
 * fields directly.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
public sealed class UnitDefinition
{
    public string Name;
    public int Hp;
    public int MaxHp;
    public int Mana;
    public int MaxMana;
    public int Gold;
    public int Cost;
    public int Tier;
    public int Upkeep;
    public int Supply;
    public float Mass;
    public int Sight;
    public int Bounty;
    public bool IsGround;
    public GameCatalog.Unit_ID UnitId;
    public TeamKind Team;
    public int Attack;
    public int Defense;
    /// <summary>
    /// Stacks defaults to 1 rather than zero like the other integer fields.
    /// </summary>
    public int Stacks = 1;
    public float Drag;
    public float Turn;
    public float Acceleration;
    public float Friction;
    /// <summary>
    /// Multiplier defaults to 1f, while the other float fields start at zero.
    /// </summary>
    public float Multiplier = 1f;
    public bool IsRanged;
    public bool IsSummoned;
    public Keys Shortcut;
    public int Slot;
    public Vector3 Offset;
    public Vector3 Target;
    /// <summary>
    /// Effects and Waypoints are arrays that stay null until assigned.
    /// </summary>
    public Effect[] Effects;
    public string Art;
    public string Sound;
    public bool CanRepair;
    public int Turns;
    public int Stock;
    public int Rank;
    public bool IsLocked;
    public Behavior Brain;
    public string Caption;
    public string Subtitle;
    public string Footnote;
    public bool IsUnique;
    public string Skin;
    public string Portrait;
    public string Badge;
    public string Emblem;
    public Vector3 Spawn;
    public Vector3 Goal;
    public float Weight;
    public float Height;
    public string Notes;
    public Model Visual;
    public bool IsPaused;
    public float Rotation;
    public Vector3[] Waypoints;
}
