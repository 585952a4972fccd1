/*
 * Weapon sound identifiers with implicit values from 0 (Laser) to 15 (Charger). Inserting a member
 * mid-list shifts every later value.
 */
namespace Meridian___New_World.Engine.Elements
{
    public enum WeaponSoundID
    {
        Laser,
        AutoC,
        T_Anti_Vehicle,
        T_Anti_Infantry,
        HandGun,
        IonC,
        Bomb,
        Rocket,
        Plasma,
        SniperL,
        RailG,
        SentinelG,
        DanielGun,
        ParticleGun,
        VanguardGun,
        Charger
    }
}
