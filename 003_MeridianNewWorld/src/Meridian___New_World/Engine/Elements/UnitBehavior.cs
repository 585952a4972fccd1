/*
 * Unit and object categories. Building is 0 and is also the zero default.
 */
namespace Meridian___New_World.Engine.Elements
{
    public enum UnitBehavior
    {
        Building,
        Infantry,
        Vehicle,
        Airborne,
        Neutral,
        Bullet,
        Resource,
        // Other names the code uses for Building.
        Structure = Building,
        /// <summary>
        /// None equals Building, so any test for None also matches every Building value, and every
        /// alias here.
        /// </summary>
        None = Building,
        Static = Building,
        Stationary = Building,
        Buildable = Building,
        u_Building = Building
    }
}
