/*
 * Builds a grid route greedily: from the current tile it steps to the neighbouring tile with
 * Objects_Path 0, not stepped on before, that lies closest to the target, and repeats until the
 * target is reached. Each step scans the whole LevelSize by LevelSize grid, and the loop stops
 * after at most 30 steps, returning tiles in visiting order.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Meridian___New_World.Engine;

namespace PathFinding
{
    public class Garsaza_PathFinding
    {
        public static List<Position> FindPath(Vector2 Pos, Vector2 TPos, int[,] Objects_Path, int LevelSize)
        {
            float distance = 100000;
            List<Position> rPositions = new List<Position>();
            List<Position> positions = new List<Position>();
            int counter_Max = 30;
            
            Vector2 curPos = Pos;

            // Ends on an exact match, so a TPos with fractional coordinates is never reached and
            // only the step counter stops the loop.
            while(curPos != TPos)
            {
                distance = 100000.0f;

                Vector2 cPos = curPos; // cache

                for (int x = 0; x < LevelSize; x++)
                {
                    for (int z = 0; z < LevelSize; z++)
                    {
                        Position p = new Position();
                        p.PosX = x;
                        p.PosZ = z;
                        
                        // Distance below 1.5 covers all eight neighbours, because a diagonal is
                        // about 1.41. Tiles in positions were stepped on before and are skipped.
                        if (new Vector2(x, z) != curPos)
                            if (!positions.Contains(p))
                                if (Objects_Path[x, z] == 0)
                                    if (Utility.Distance(new Vector3(cPos.X, 0, cPos.Y), new Vector3(x, 0, z)) < 1.5f)
                                        if (Utility.Distance(new Vector3(x, 0, z), new Vector3(TPos.X, 0, TPos.Y)) < distance)
                                        {
                                            // The strict < keeps the first tile in x-then-z order
                                            // when two neighbours are equally close to the target.
                                            distance = Utility.Distance(new Vector3(x, 0, z), new Vector3(TPos.X, 0, TPos.Y));
                                            curPos = new Vector2(x, z);
                                        }
                    }
                }

                // If no neighbour qualifies, curPos is unchanged and the same tile is recorded
                // again.
                Position pos = new Position();
                pos.PosX = (int)curPos.X;
                pos.PosZ = (int)curPos.Y;
                positions.Add(pos);

                if (!rPositions.Contains(pos))
                    rPositions.Add(pos);

                // pos is in rPositions by this point, so the counter drops on every pass, capping
                // the loop at 30 passes.
                if (rPositions.Contains(pos))
                {
                    counter_Max--;
                }

                if (counter_Max <= 0)
                    break;                
            }
            return rPositions;

        }
    }
}
