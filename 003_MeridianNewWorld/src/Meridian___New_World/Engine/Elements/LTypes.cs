namespace Meridian___New_World.Engine.Elements
{
    /// <summary>
    /// ModelEffectPool.LEffects slots used by name: the green and the red building placement
    /// indicator (Buildings_Incomplete_Green and _Red).
    /// </summary>
    public enum LTypes
    {
        SimplePlacementIndicator = 97,
        SimplePlacementIndicatorR = 98
    }
}
