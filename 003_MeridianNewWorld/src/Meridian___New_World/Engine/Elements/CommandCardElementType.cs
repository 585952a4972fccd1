/*
 * Command-card slot kinds. NoCommand is another name for Empty, so both are 0.
 */
using Microsoft.Xna.Framework;

namespace Meridian___New_World.Engine.Elements
{
    public enum CommandCardElementType
    {
        Empty,
        Unit,
        Research,
        Ability,
        NoCommand = Empty
    }
}
