/*
 * Holds what is needed to create or restore one unit: its ID, owner and position, plus state such
 * as health, weapons, production, movement, mining, patrol and rotation. CreateThis is false in a
 * zeroed struct. As a struct it is copied on assignment, but ProduceQueue and LinkedTurrets are
 * arrays and stay shared between copies.
 */
using Meridian___New_World.Engine.Elements;
using Microsoft.Xna.Framework;
using System.Xml.Serialization;
using PathFinding;

namespace Meridian___New_World.Engine.Map
{
    public struct UnitCreationData
    {
        public bool CreateThis;
        //Main Properties
        public int aUnitID;
        public int PlayerID;
        public int aPosX;
        public int aPosZ;
        //Extra Properties
        public Vector3 RealPos;
        public int Wep1ID;
        public int Wep2ID;
        public int HP_Max;
        public int HP_Current;
        public int HP_Last;
        public int Armor;
        public int ExtraPowa;
        public int ViewRange;
        public bool Reacting;
        public bool Shield;
        public bool AdvShield;
        public bool IsMarked;
        public float PlasmaActive;
        public float ProductionDelay;
        public float ProduceTime;
        public int ConstructedBy;
        public int CompletionPercent;
        public int ProductionPercent;
        public int ProducingID;
        /// <summary>
        /// Each queued ProductionItem carries its own produce time, producing ID, weapon list and
        /// animation scale.
        /// </summary>
        public ProductionItem[] ProduceQueue;
        public bool SubtractedMoneyForIt;
        public bool CanMove;
        public bool HoldPos;
        public bool ReallyHoldPos;
        public bool JustStopped;
        public bool Moving;
        public int TargX;
        public int TargZ;
        public Vector2 RallyPoint;
        public bool ReturningToMine;
        public int Mined;
        public int MineID;
        public int TargetID;
        public bool MarkedForConstruction;
        public bool IsInitialUnit;
        public int OriginalX;
        public int OriginalZ;
        /// <summary>
        /// Position is a struct, so both patrol ends are copied along with this struct.
        /// </summary>
        public Position PatrolStart;
        public Position PatrolEnd;
        public bool Patroling;
        public int[] LinkedTurrets;
        public float Rotation;
        public bool AttackLeftClicking;
        public float RegenRate;
        public float FireDelay;
    }
}
