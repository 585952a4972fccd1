/*
 * Holds a named rectangular map area as integer position and size.
 */
namespace Meridian___New_World.Engine.Map
{
    public class Location
    {
        public int LocX;
        public int LocY;
        public int LocWidth;
        public int LocHeight;
        public string LocName;        
    }
}
