/*
 * Three tangent kinds: Position, Look and Up.
 */
using Microsoft.Xna.Framework;

namespace Meridian___New_World.Engine.Screens.Menu
{
    public enum TangentType
    {
        Position,
        Look,
        Up
    }
}
