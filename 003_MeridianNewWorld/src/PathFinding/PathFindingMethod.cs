/*
 * Pathfinding method choices with explicit values 0 to 3.
 */
namespace PathFinding
{
    public enum PathFindingMethod
    {
        Garsaza_PathFinding = 0,
        A_Star_PathFinding = 1,
        Pathfinder_PathFinding = 2,
        A_Star_PathFinding_IgnoreEnd = 3
    }
}
