namespace Meridian___New_World.Engine.Elements
{
    /// <summary>
    /// A default-initialised UnitBehavior is Building, the zero value.
    /// </summary>
    public enum UnitBehavior
    {
        Building,
        Infantry,
        Vehicle,
        Airborne,
        Neutral
    }
}
