/*
 * Attack speed levels, declared from very slow to continuous, with implicit values 0 to 4.
 */
namespace Meridian___New_World.Engine.Elements
{
    public enum AttackRate
    {
        ar_VerySlow,
        ar_Slow,
        ar_Medium,
        ar_Quick,
        ar_Continuous
    }
}
