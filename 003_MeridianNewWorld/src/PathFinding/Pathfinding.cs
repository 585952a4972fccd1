/*
 * Sends a path request to the grid pathfinding implementation that Method selects. Both Position
 * values are first turned into Vector2 from X and Z, so height is dropped. The obstacle grid and
 * LevelSize pass through unchanged.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace PathFinding
{
    public static class Pathfinding
    {
        public static List<Position> FindPath(PathFindingMethod Method, Position Pos, Position TPos, int[,] Objects_Path, int LevelSize)
        {
            if (Method == PathFindingMethod.Garsaza_PathFinding)
            {
                Vector2 Pos_V2 = new Vector2(Pos.PosX, Pos.PosZ);
                Vector2 TPos_V2 = new Vector2(TPos.PosX, TPos.PosZ);

                return Garsaza_PathFinding.FindPath(Pos_V2, TPos_V2, Objects_Path, LevelSize);
            }
            else
                if (Method == PathFindingMethod.A_Star_PathFinding)
                {
                    Vector2 Pos_V2 = new Vector2(Pos.PosX, Pos.PosZ);
                    Vector2 TPos_V2 = new Vector2(TPos.PosX, TPos.PosZ);

                    return A_Star_PathFinding.FindPath(Pos_V2, TPos_V2, Objects_Path, LevelSize);
                }
            else
                    if (Method == PathFindingMethod.Pathfinder_PathFinding)
                    {
                        Vector2 Pos_V2 = new Vector2(Pos.PosX, Pos.PosZ);
                        Vector2 TPos_V2 = new Vector2(TPos.PosX, TPos.PosZ);

                        return Pathfinder_PathFinding.FindPath(Pos_V2, TPos_V2, Objects_Path,LevelSize);
                    }
            else
                        if (Method == PathFindingMethod.A_Star_PathFinding_IgnoreEnd)
                    {
                        Vector2 Pos_V2 = new Vector2(Pos.PosX, Pos.PosZ);
                        Vector2 TPos_V2 = new Vector2(TPos.PosX, TPos.PosZ);

                        return A_Star_PathFinding.FindPathIgnoreEnd(Pos_V2, TPos_V2, Objects_Path, LevelSize);
                    }
            else
            return new List<Position>();
        }
    }
}
