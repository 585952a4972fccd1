/*
 * Pairs a grid Position with a building name string.
 */
using PathFinding;

namespace Meridian___New_World.Engine.Elements
{
    public struct SpecPosition
    {
        public Position Pos;
        public string BldName;
    }
}
