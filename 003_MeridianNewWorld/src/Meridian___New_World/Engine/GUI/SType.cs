/*
 * Skill kinds, from boosts and damage to repair, shielding and creating shardium, with implicit
 * values 0 to 13.
 */
namespace Meridian___New_World.Engine.GUI
{
    public enum SType
    {
        BoostConstruct,
        BoostProduct,
        Damage,
        SplashDamage,
        Repair,
        Repair3x3Area,
        BoostFireRate,
        Spying,
        Reveal,
        ExtraPower,
        Shield,
        SacrificeDamage,
        CreateShardium,
        Repair5x5Area
    }
}
