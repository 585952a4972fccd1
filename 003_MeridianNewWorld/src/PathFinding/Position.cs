/*
 * Integer X and Z coordinate pair.
 */
namespace PathFinding
{
    public struct Position
    {
        public int PosX;
        public int PosZ;
    }
}
