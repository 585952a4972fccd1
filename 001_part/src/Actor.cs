/*
 * Holds the mutable state of one in-game actor as public fields, from stats and team to model,
 * position and selection flags. Its single method derives MoveSpeed from Tier.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
public sealed class Actor
{
    public string Label;
    public int Cooldown = 965;
    public int Health;
    public int MaxHealth;
    public int Armor;
    public int Level;
    public int Experience;
    public float Speed;
    public float MoveSpeed;
    public int Cost;
    public SpeedTier Tier;
    public ActorRole Role;
    public bool IsVisible;
    public TeamKind Team;
    public float Range;
    public float Scale = 2.08f;
    public bool IsFlying;
    public bool IsBoss;
    public string Description;
    public int Radius = 150;
    public Model Model;
    public Model Icon;
    public Category Controller;
    public Vector3 Position;
    public IconIndex Weapon;
    public bool IsAlive;
    public bool IsSelected;
    public bool IsEnabled;
    public bool IsHidden;
    public float Opacity = 1f;
    public bool CanAttack;
    public Capacity Mode = Capacity.Medium;
    public Keys HotKey;
    /// <summary>
    /// Maps Tier to MoveSpeed through separate checks, so Slow gives 1 and Immobile gives 0. A tier
    /// outside these five leaves MoveSpeed as it was, and Speed is never changed here.
    /// </summary>
    public void SetSpeedByTier()
    {
        if (Tier == SpeedTier.VeryFast)
        {
            MoveSpeed = 3.5f;
        }
        if (Tier == SpeedTier.Fast)
        {
            MoveSpeed = 2.5f;
        }
        if (Tier == SpeedTier.Normal)
        {
            MoveSpeed = 2f;
        }
        if (Tier == SpeedTier.Slow)
        {
            MoveSpeed = 1f;
        }
        if (Tier == SpeedTier.Immobile)
        {
            MoveSpeed = 0f;
        }
    }
}
