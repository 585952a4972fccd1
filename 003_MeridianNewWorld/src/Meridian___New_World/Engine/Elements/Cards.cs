/*
 * Holds three plain data records that the game fills in as definitions: weapon stats, research
 * entries and unit types. Almost everything is public fields, some with default values, and other
 * code reads and writes them directly. The only behaviour is Weapon.SetFireRate, which derives
 * FireRate from the FiringRate enum. It has to run after FiringRate is assigned, because FireRate
 * is never recalculated on its own. UnitType refers to shared types such as CommandCardElement,
 * Particle_Module and TypeCollections.Unit_ID, so those records are linked only through field
 * references.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Meridian___New_World.Engine.Elements
{
    //-------------------------WEAPON------------------------//

    public class Weapon
    {
        public string WeaponName;
        public int DPS;
        public int DPSBonus;
        public int WDamage;
        public int WExtraDamage;
        public int Mining;

        public float AttackRange;
        public float FireRate;

        public int EquipCost;

        public AttackRate FiringRate;
        public AttackType attackType;

        public bool UseExtraDamageModel;
        public UnitBehavior ExtraDmgTarget;

        //Accuracy:
        public float RandomFactor;

        //Special:
        public bool ManuallyEquippable;

        public bool ArmorPiercing;

        public string ProjectileTexture;

        //Effects
        public Meridian___New_World.Engine.Particles.Particle_Module InitialParticleEffect;
        public Meridian___New_World.Engine.Particles.Particle_Module TargetParticleEffect;
        public WeaponEffectType EffectType;
        public Vector3 EffectTransform;
        
        //sound effect:
        public WeaponSoundID SoundID;
        
        //Measured in milliseconds
        public int AmmoProjectileSpeed = 965;    //how fast the projectile travels.
        /// <summary>
        /// Projectile defaults: speed 965, scale 2.08, delay 150 and disappear speed 1. A Weapon
        /// keeps these values unless whoever builds it overwrites them.
        /// </summary>
        public float ProjectileScale = 2.08f;
        public int AmmoDelay = 150;
        public float DisappearSpeed = 1f;

        //Type:
        public bool IsBomb;
        public bool SplashDmg;
        public bool AlphaBlend;
        public bool IsRocket;
        public bool RotatingProjectile;
        /// <summary>
        /// Defaults to the Dmg sound effect, so a weapon with no hit sound set still plays that
        /// one.
        /// </summary>
        public global::Engine.Audio.SoundEffectName HitSnd = global::Engine.Audio.SoundEffectName.Dmg;
        //Equip and Use the Weapon:
        public Keys Hotkey;
        /// <summary>
        /// Turns FiringRate into a FireRate value with a chain of independent ifs, so the last
        /// matching check wins. The values fall as the rate speeds up: Slow gives 2.5, Medium 2,
        /// Quick 1 and Continuous 0. An enum value that none of the checks covers leaves FireRate
        /// as it was.
        /// </summary>
        public void SetFireRate()
        {
            // Treats the enum's underlying value 0 on its own and gives it 3.5. If one of the
            // named members below also has the value 0, its check runs later and replaces the 3.5.
            if((int)FiringRate == 0) FireRate = 3.5f;
            if (FiringRate == AttackRate.ar_Slow) FireRate = 2.5f;
            if (FiringRate == AttackRate.ar_Medium) FireRate = 2;
            if (FiringRate == AttackRate.ar_Quick) FireRate = 1;
            if (FiringRate == AttackRate.ar_Continuous) FireRate = 0;
        }
    }

    //--------------------RESEARCH-------------------//

    public class Research
    {
        public string Tech_Name;
        /// <summary>
        /// -1 and the two "None" strings are the values a Research entry keeps when its definition
        /// never sets them.
        /// </summary>
        public int Requires = -1;
        public string Unlocks1Name = "None";
        public string Unlocks2Name = "None";

        public int Cost;
        public int ResearchTime;

        public Keys Hotkey;

        public string CardBtnTexture;

        public string DescriptionName;
    }

    //-------------------UNIT TYPES------------------//

    public class UnitType
    {
        //Base:
        public string Unit_Name;
        public TypeCollections.Unit_ID Unit_Identifier;

        //Behavior:
        public UnitBehavior Behavior;

        //Units Cost:
        public int Cost;
        public int PowerReq;
        public int FoodReq;

        //Attributes:
        public int HP_Maximum;
        public int Armor;
        public int ProductionTime;

        public int SupplyShardium;
        public int SupplyPower;
        public int SupplyFood;

        //Utilities:
        public int WeaponSlots;
        public int StorageAmount;

        public float MovementSpeed;
        public int ViewRange;

        //Sound:
        public int SoundAmount;

        //Animations:
        public bool Animated;

        public float RotateSpeed;
        public float TankHeadRotSpeed;
        public float RotateModifier;
        public float WalkAnimSpeed;
        public bool IsTurret;
        public bool IsSpecialCharacter;
        public float ShotDelay;

        //Hotkey & Shortcuts
        public Keys Hotkey;
        public int IdleToResetTo;
        public Vector3 WepTransform;
        public Vector3 WepTransform2;

        //Context Menus & Buildings, and Special GUI stuff:
        public int UnitSize = 1; //default 1, building sizes can be 2,3,4, etc...
        public CommandCardElement[] CommandCard;
        public string Description;
        public string CardBtnTexture;

        public bool CanProduce;

        public int Easy_XP;
        public int Normal_XP;
        public int Hard_XP;

        public bool NoEquip;

        public TextureType texType;

        //Upgrade Textures:
        public string Compl_0;
        public string Compl_1;
        public string Compl_2;

        //Model Types:
        public bool IsTankModel;

        public string ModelName;
        public string TireModelName;
        public string HeadModelName;
        public string EquipModelName;
        public float EquipScale=1;
        public Vector3 ModelScale;
        public Vector3 Transform;
        public float RotationX;
        public float RotationY;

        //Shadow:
        public string ShadowName;

        //Explosion Texture:
        public Meridian___New_World.Engine.Particles.Particle_Module ExplosionParticleFX;

        //EXPERIMENTAL:
        public bool AnimatedDeath;
        public float FixedTurretY;

        //Thrusters for Aircraft:
        public Vector3[] ThrusterPos;
    }
}
