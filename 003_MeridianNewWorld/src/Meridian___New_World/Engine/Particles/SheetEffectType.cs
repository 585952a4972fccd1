/*
 * Sheet effect kinds, some in variant pairs such as EnergyShield and EnergyShield_2. Values are
 * implicit and run from 0 for EnergyShield to 26 for IonShield_2.
 */
namespace Meridian___New_World.Engine.Particles
{
    public enum SheetEffectType
    {
        EnergyShield,
        EnergyShield_2,
        Blood,
        Sparks,
        Plasma_Dmg,
        UnitExplosion,
        BuildingExplosion_0,
        BuildingExplosion_1,
        BuildingExplosion_Sm_0,
        BuildingExplosion_Sm_1,
        StorageExplosion,
        PowerPlantExplosion,
        BombExplosion,
        AirExplosion,
        Air_ExploStart,
        Overload,
        Reveal,
        ElectricShock,
        Explosion,
        Shield,
        Shield_2,
        Conflagration,
        ExtraPower,
        Sacrifice,
        CreateShardium,
        IonShield,
        IonShield_2
    }
}
