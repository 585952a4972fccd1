/*
 * Interpolation choice, linear or cubic, with Linear as the default.
 */
using Microsoft.Xna.Framework;

namespace Meridian___New_World.Engine.Screens.Menu
{
    public enum InterpolationType
    {
        Linear,
        Cubic
    }
}
