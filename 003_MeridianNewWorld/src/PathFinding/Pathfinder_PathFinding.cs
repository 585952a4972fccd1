/*
 * Converts the game's occupancy grid into a walkability map for PathFinderFast and turns the
 * returned nodes into Position tiles. An occupied target is first replaced by the nearest free
 * tile, the start tile is forced walkable, and the search runs with diagonals allowed and a
 * Manhattan estimate.
 */
using System.Collections.Generic;
using System.Drawing;
using Algorithms;
using Microsoft.Xna.Framework;
using Point = System.Drawing.Point;

namespace PathFinding
{
    //// <summary>
    //// Pathfind class which simply uses the pathfinderfast.cs class file
    //// </summary>
    public class Pathfinder_PathFinding
    {
        /// <summary>
        /// Returns grid tiles from the search, or an empty list when the start and target are the
        /// same tile or no route comes back.
        /// </summary>
        public static List<Position> FindPath(Vector2 Pos, Vector2 TPos, int [,] Objects_Path , int LevelSize)
        {
            List<Position> positions = new List<Position>();
            if (Pos.X != TPos.X || Pos.Y != TPos.Y)
            {
                Point Start = new Point((int)Pos.X, (int)Pos.Y);
                Point End = new Point((int)TPos.X, (int)TPos.Y);
                // When the target tile is occupied, End becomes the free tile nearest TPos by
                // straight-line distance; on a tie the first in x-then-z order is kept, e.g. for
                // an occupied (5,5) with free (4,5) and (5,4), (4,5) wins.
                if (Objects_Path[(int)TPos.X, (int)TPos.Y] > 0)
                {
                    float Distance = 10000;
                    for (int x = 0; x < LevelSize; x++)
                    {
                        for (int z = 0; z < LevelSize; z++)
                        {
                            if (Objects_Path[x, z] == 0)
                            {
                                float d = Vector2.Distance(new Vector2(x, z), TPos);
                                if (d < Distance)
                                {
                                    End = new Point(x, z);
                                    Distance = d;
                                }
                            }
                        }
                    }
                }

                // The map is a fixed 128 by 128: 1 where Objects_Path is 0, 0 where it is
                // positive, and a negative value matches neither test and keeps the array's
                // default 0.
                byte[,] array = new byte[128, 128];
                for (int x = 0; x < 128; x++)
                {
                    for (int z = 0; z < 128; z++)
                    {
                        if (Objects_Path[x, z] == 0)
                            array[x, z] = 1;
                        if (Objects_Path[x, z] > 0)
                            array[x, z] = 0;

                        // The start tile is made walkable even when occupied, so a unit standing
                        // on it can still get a route out.
                        if (x == Pos.X && z == Pos.Y)
                            array[x, z] = 1;
                    }
                }


                IPathFinder pathfinder = new PathFinderFast(array);
                pathfinder.Formula = HeuristicFormula.Manhattan;
                pathfinder.Diagonals = true;
                pathfinder.HeavyDiagonals = true;
                pathfinder.HeuristicEstimate = 2;
                pathfinder.PunishChangeDirection = false;
                pathfinder.TieBreaker = false;
                pathfinder.SearchLimit = 50000;
                pathfinder.DebugProgress = false;
                pathfinder.DebugFoundPath = false;

                // The search runs from End to Start, the reverse of the caller's direction.
                List<PathFinderNode> path = pathfinder.FindPath(End, Start);
                if (path != null)
                {
                    // Each node's PX and PY become PosX and PosZ, kept in the order the search
                    // returns them.
                    foreach (PathFinderNode node in path)
                    {
                        Position p = new Position();
                        p.PosX = node.PX;
                        p.PosZ = node.PY;
                        positions.Add(p);
                    }
                }
            }
            return positions;
        }
    }
}
