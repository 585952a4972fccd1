/*
 * Holds the tile position, range and seconds left for one timed revealer.
 */
using System;
namespace Meridian___New_World.Engine.Elements
{
    public class Revealer
    {
        public int PosX;
        public int PosZ;
        public int Range;
        public float TimeRemaining;
        public Revealer()
        {
        }
    }
}
