/*
 * Particle effect modules, from shields and blood to explosions, muzzle starts, damage, mining and
 * smoke. Values are implicit and run from 0 for p_mEnergyShield to 43 for p_mSentinelExplosion.
 */
namespace Meridian___New_World.Engine.Particles
{
    public enum Particle_Module {
        p_mEnergyShield,
        p_mBlood,
        p_mBuildingOnFire,
        p_mFactorySmoke,
        p_mFactory_Produce,
        p_mSparks,
        p_mExplosion,
        p_mBuildingExplosion,
        p_mBuildingExplosionSm,
        p_mSmallExplosion,
        p_mExplosionProjectile,
        p_mShardiumExplosion,
        p_mStorageExplosion,
        p_mPowerPlantExplosion,
        p_mBombExplosion,
        p_mAirExplosion,
        p_mAirStartExplo,
        p_mRepair,
        p_mShockDmg,
        p_mBoost,
        p_mReveal,
        p_mElectroDmg,
        p_mExploShock,
        p_mShield,
        p_mConflagration,
        p_mExtraPower,
        p_mSacrifice,
        p_mCreateShardium,
        p_mIonShield,
        p_mShardiumSmoke,
        p_mWaterSplash,
        p_mVentSmoke,
        p_mLaserStart,
        p_mAutoCannonStart,
        p_mIonStart,
        p_mHeavyLaserStart,
        p_mAV_Turret,
        p_mAV_Turret_Hit,
        p_mPlasma_Turret,
        p_mPlasma_Turret_Hit,
        p_mPlasmaDmg,
        p_mMining,
        p_mMiningStart,
        p_mSentinelExplosion,
        /// <summary>
        /// p_Null shares value 0 with p_mEnergyShield, so a check for p_Null also matches energy
        /// shields, and a zeroed field reads as both.
        /// </summary>
        p_Null = p_mEnergyShield
    }
}
