/*
 * How a weapon effect is delivered. None is 0 and is the default.
 */
namespace Meridian___New_World.Engine.Elements
{
    public enum WeaponEffectType
    {
        None,
        Projectile,
        TransformBased,
        Instant,
        LineProjectile,
        TransformBased_Projectile,
        TransformBased_LineProjectile
    }
}
