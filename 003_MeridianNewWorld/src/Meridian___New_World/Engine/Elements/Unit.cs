/*
 * Declares the state half of the partial Unit game component as fields that the rest of the class
 * reads and changes. This state covers textures, scene objects and animation controllers for
 * drawing, hit points and stats, weapons and cooldowns, production, movement, patrol and AI data.
 * The constructor stores the game, the Main instance, the unit ID, the owning player and the grid
 * cell it is given. It then points the target and rally point at that cell, sets grid spacing to
 * 64 and completion to 100. Last, it draws three per-unit random values: RandomFloatingMultiplier,
 * RandomAnimSpeedModif and NMERotation.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using PathFinding;
using SynapseGaming.LightingSystem.Rendering;
using System.Xml.Serialization;
using System.Xml.Schema;
using SynapseGaming.LightingSystem.Lights;
using SynapseGaming.LightingSystem.Shadows;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Effects;
using SgMotion;
using SgMotion.Controllers;
#endregion
namespace Meridian___New_World.Engine.Elements
{
    public partial class Unit : DrawableGameComponent
    {
        private const int cVicinity = 5;
        
        public Texture2D SelTex, RallyPointTex, ShieldTex, AdvShieldTex, HealingTex, CharacterSelTex;

        //Effects for Object:
        public int CurrentEffect;
        //0=none, 1=shield breaking, 2=shield building, 3=destruction1, 4=shieldUnit, 5=advShieldUnit

        //weapon effects:
        //0=none, 1=plasma ball
        private int CurrentWeaponEffect;

        //For Landing Gear
        private float AnimRotation1, AnimRotation2;
        private bool AnimSwitch;

        //Storage Amount
        public int SupplyShard, SupplyPowa, SupplyFood, StorageAmount;

        //Weapons Setup
        private int[] WeaponIDs;
        public SceneObject[] WepObj;
        public SceneObject obj, objAnim1, objAnim2, TankHead, TankTire;
        public SceneObject[] objl;

        //Vanguard Charged Effect
        SkinnedModel VanguardCharged;
        SceneObject VanguardChargedObj;
        AnimationController VanguardAnimControl;
        string activeVanguardAnimationClip;
        bool ChargedMsg;
        
        //SceneObject - Element Animations
        AnimationController AnimControl;
        bool uEffectsEnabled;
        string activeAnimationClip;

        float SelRotation;
        public float Rotation;
        public float TargetRotation;
        public float TargetHeadRotation;
        bool ResetHeadRot;
        public float ShardiumDeathCounter;

       

        float AirborneFloat;
        float RandomFloatingMultiplier;
        float RandomAnimSpeedModif;

        //Explosion Delays
        public int ExplosionDelay;
        public int Delay, Delay2, Delay3;

        //ID for checking if the flash is already around
        public int FlashID;

        //for animations
        private byte AnimSetDelay;

        //transforms and effect
        private Matrix[] transforms, transforms2;
        public int EffectDelay;
        public Vector3 selPos;
        public int selCurrentFrame;
        public int RCFrame, selDelay;

        //thrusters
        public int[] Thrusters;

        //Has the unit finished rotating towards the enemie?
        private bool RotateDone;

        //ContainmentType - Camera View Culling
        public ContainmentType currentContainmentType; 

        public UnitType UnitData;
        public string UnitName;

        //Block Settings
        private int GridSpacing;

        //For Repairing:
        public int ThisID;
        
        //Unit ID
        public int UnitID;

        //Basic Stats:
        public int uID = -1, WP1 = -1, WP2 = -1, HP_Max;
        public int HP_Current, HP_Last, HP_Store;
        public int Player, PosX, PosZ, Armor;
        public int ViewRange;
        /// <summary>
        /// Starts true for each new unit, as do HasExplosionSound, PlayExplode and ResetEffect;
        /// every other bool field starts false.
        /// </summary>
        public bool NonAnimated = true;

        //Attack & Weapon Stuff
        public float[] Cooldown;

        //For Repairing Method:
        public bool Reacting;
        private bool Equipped;

        public int ExtraPowa;
        public bool IsInFog, Shield, AdvShield, IsMarked;

        //For Selection Purposes
        public bool Selected, PointedAt;

        //Model View Projection
        public Vector3 RealPos;
        public Matrix World, SelWorld;

        //Weapons:
        public Weapon[] Weapons;

        //CommandCardElementList
        public List<CommandCardElement> CommandCard;

        //For Buildings:
        private float HeadRotation, RallyDelay,TLDelay;
        /// <summary>
        /// CountDown and ConstructedBy start at -1 instead of 0, while PlasmaDelay and PlasmaActive
        /// start at 0.
        /// </summary>
        public float CountDown = -1, PlasmaDelay, PlasmaActive;
        public int ConstructedBy = -1;
        public bool Mining;
        public float FireDelay;
        public bool SubtractedMoneyForIt;

        public int CountDownInt, CoundDownLast;
        public bool ReportedStorageFull;

        //Production
        public int ProducingID = -1;

        public float NMERotation;

        public bool DoDamage;
        public int CompletionPercent;
        private float CompletionDelay;

        public float ProductionDelay;

        public List<ProductionItem> ProduceQueue;
        public int ProductionPercent;
        public float ProduceTime;

        public bool LastDamageWasFromPlayer;
        public List<int> LinkedTurrets;

        //Sound
        public bool HasExplosionSound = true;


        //Generation

        public float GiveMoneyRate;

        public int MineID = -1;

        //Infrantry
        public bool Miner;
        public float RegenRate;
        private float RegenTarget, aTime;
        
        public int NextID;

        //Pathfinding/Movement:
        public bool Moving, Moved, CanMove, HoldPos, ReallyHoldPos, JustStopped;
        public Position CurrentPos, TargetPos, QueuePos;
        public List<Position> NextPos;
        private Curve3D MovementCurve;
        
        //RallyPoint
        public Vector2 RallyPoint;
        public bool WaitTillItClearsUp;

        //Command Handling
        public bool ReturningToMine;
        public int TargX, TargZ;

        private int CheckCounter;
        public int Mined;

        //Setup for Weaponitems
        private float Shoot_RandomFactor;
        public float ChaseDelay;
        /// <summary>
        /// AttackRange starts at 0 and CooldownModifier at 1.
        /// </summary>
        public float AttackRange = 0, CooldownModifier = 1;
        private bool WaitForIt;
        public bool Attacking, UnderAttack;
        public float UnderAttackDelay;
        public int TargetID = -1;

        //Attack Left Click Command
        public bool AttackLeftClicking;
        public int ALCX, ALCZ;
        public float CooldownTime;

        //AI
        public AIObject AI;

        //Construction
        public bool MarkedForConstruction;
        public int OriginalX = -1, OriginalZ = -1, MarkID;

        //Start - Unit
        public bool IsInitialUnit;

        //Patrol Stuff
        public Position PatrolStart, PatrolEnd;
        public bool Patroling;
        private bool GoingToEnd;
        private int PatrolDelay;

        //Math Optimization
        private float RadianNinety;
        private float RadianTwoSeventy;
        private float RadianRotationX;
        public float RadianUnmodifiedRotationY;
        public float RadianRotationY;

        //AI Stuff
        public bool ForcedToShoot;//ignore the range of this unit
        private float TotalTime;
        private float ShootDelay;
        private int ReturnDelay;

        public bool PlayExplode = true;
        public Main OurMain;
        public bool ResetEffect = true;

        /// <summary>
        /// Only assigns fields. Textures, scene objects, Weapons, Cooldown and lists such as
        /// ProduceQueue, NextPos, CommandCard and LinkedTurrets are not created here, so they are
        /// still null when the constructor returns.
        /// </summary>
        public Unit(Game game, Main aMain, int aUnitID, int PlayerID, int aPosX, int aPosZ)
            : base(game)
        {            
            this.PosX = aPosX;
            this.PosZ = aPosZ;

            //Set Target
            this.TargX = PosX;
            this.TargZ = PosZ;

            //Set RallyPoint to current location

            RallyPoint.X = PosX;
            RallyPoint.Y = PosZ;

            this.Player = PlayerID;

            // Every unit gets 64 here; the constructor has no parameter for it.
            this.GridSpacing = 64;

            this.OurMain = aMain;

            UnitID = aUnitID;

            // Every unit starts at 100 here, whatever its type.
            CompletionPercent = 100;

            // The field is a float, so the division that follows keeps the fraction even if the
            // draw is a whole number. For example, a draw of 1650 becomes 0.00165, and the bounds
            // 1500 and 1800 map to 0.0015 and 0.0018.
            RandomFloatingMultiplier = Utility.RandomBetween(1500, 1800);
            RandomFloatingMultiplier /= 1000000;

            // Same pattern with a divisor of 10000: a draw of 750 becomes 0.075, and the bounds 0
            // and 1500 map to 0 and 0.15.
            RandomAnimSpeedModif = Utility.RandomBetween(0, 1500);
            RandomAnimSpeedModif /= 10000;
            // The random angle is drawn in degrees and converted with MathHelper.ToRadians. For
            // example, 90 becomes about 1.5708, and the bounds 0 and 360 map to 0 and 2π, one full
            // turn.
            NMERotation = MathHelper.ToRadians(Utility.RandomBetween(0, 360));
        }
    }
}
