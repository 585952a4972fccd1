/*
 * Which targets can be attacked. The zero default is at_Ground, not at_NoAttack.
 */
namespace Meridian___New_World.Engine.Elements
{
    public enum AttackType
    {
        at_Ground,
        at_Air,
        at_GroundAndAir,
        at_NoAttack
    }
}
