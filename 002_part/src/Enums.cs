/// <summary>
/// Kind of a catalog entry. SceneModelComponent tests (ObjectCategory)4, which is Neutral, the kind
/// of the Shardium entry.
/// </summary>
public enum ObjectCategory
{
    Unit,
    Structure,
    Naval,
    Air,
    Neutral
}

public enum Ability
{
    None,
    Build,
    Repair,
    Cloak,
    Heal,
    Shield,
    Deploy
}

/// <summary>
/// Team family of a catalog entry; SceneModelComponent.SetVariant picks the material slots by its
/// number (0 to 14). Passive must be 6: a Neutral entry with team 6 gets the Shardium material.
/// </summary>
public enum AttackPattern
{
    Splash,
    Ranged,
    Melee,
    Artillery,
    Bomber,
    Broadside,
    Passive,
    Flak,
    Missile,
    Mortar,
    Sniper,
    Strafe,
    Support,
    Torpedo,
    Turret
}

public enum ProfileKind
{
    ArtificialWater,
    Extremity,
    Huge,
    Medium,
    Small,
    Elite,
    Boss
}

public enum Category
{
    General
}
