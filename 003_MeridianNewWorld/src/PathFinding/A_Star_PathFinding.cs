/*
 * Finds a path on a square grid between two cells, given an occupancy grid. FindPath and
 * FindPathIgnoreEnd turn the int grid into a bool obstruction map, differing in how they treat the
 * target cell, then pass it to FindEndPath with goal and start swapped. FindEndPath expands cells
 * from a binary min-heap ordered by accumulated cost alone and returns the reached cell, whose
 * next links lead back to where the search began. Because the search runs from the goal, following
 * those links walks from the caller's start toward the goal, which is the order of the returned
 * list.
 */
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PathFinding
{
    public class A_Star_PathFinding
    {
        /// <summary>
        /// One search node per grid cell. cost stays Int32.MaxValue until the cell is reached, next
        /// points to the node it was reached from, and the two flags mark list membership so a cell
        /// is never queued twice. Equality and hashing use position only, and CompareTo orders by
        /// cost.
        /// </summary>
        public class PathItem : IComparable<PathItem>
        {
            public Point2D position;
            public Int32 cost = Int32.MaxValue;
            public PathItem next;
            public Boolean onClosedList = false;
            public Boolean onOpenList = false;

            public PathItem(Int32 positionX, Int32 positionY)
            {
                var tmp = new Point2D(positionX, positionY);
                position = tmp;
            }

            public PathItem(Int32 positionX, Int32 positionY, PathItem parent)
            {
                var tmp = new Point2D(positionX, positionY);
                position = tmp;
                next = parent;
            }

            public override Boolean Equals(Object obj)
            {
                return obj is PathItem && position == ((PathItem)obj).position;
            }

            public Boolean Equals(PathItem PathItem)
            {
                return (PathItem.position == position);
            }

            public override Int32 GetHashCode()
            {
                return position.GetHashCode();
            }

            public Int32 CompareTo(PathItem other)
            {
                return cost.CompareTo(other.cost);
            }
        }

        /// <summary>
        /// Neighbour offsets: the four straight moves first, then the four diagonals.
        /// </summary>
        private static Point2D[] surrounding = new Point2D[] { new Point2D(1, 0), new Point2D(0, 1), new Point2D(0, -1), new Point2D(-1, 0), new Point2D(-1, 1), new Point2D(-1, -1), new Point2D(1, 1), new Point2D(1, -1) };

        public A_Star_PathFinding()
        {
        }

        /// <summary>
        /// Grid coordinate with value equality: Equals compares X and Y, == and != forward to
        /// Equals, and the hash comes from the "X Y" text, so equal points hash alike.
        /// </summary>
        public class Point2D
        {
            public static Point2D Zero = new Point2D(0, 0);
            public Int32 X;
            public Int32 Y;

            public Point2D(Int32 X, Int32 Y)
            {
                this.X = X;
                this.Y = Y;
            }

            /// <summary>
            /// Squared Euclidean distance; for example, (0,0) to (3,4) gives 25.
            /// </summary>
            public Int32 GetDistanceSquared(Point2D point)
            {
                Int32 deltaX = X - point.X;
                Int32 deltaY = Y - point.Y;
                return (deltaX * deltaX) + (deltaY * deltaY);
            }

            public override Boolean Equals(Object obj)
            {
                if (obj is Point2D)
                {
                    Point2D aPoint = (Point2D)obj;
                    return (aPoint.X == X && aPoint.Y == Y);
                }
                return false;
            }

            public override Int32 GetHashCode()
            {
                return (X + " " + Y).GetHashCode();
            }

            public override String ToString()
            {
                return X + ", " + Y;
            }

            public static Boolean operator ==(Point2D one, Point2D two)
            {
                return one.Equals(two);
            }

            public static Boolean operator !=(Point2D one, Point2D two)
            {
                return !one.Equals(two);
            }

            public static Point2D operator +(Point2D one, Point2D two)
            {
                return new Point2D(one.X + two.X, one.Y + two.Y);
            }

            public static Point2D operator -(Point2D one, Point2D two)
            {
                return new Point2D(one.X - two.X, one.Y - two.Y);
            }
        }

        /// <summary>
        /// Positions are truncated to whole cells (3.7 becomes 3) and must lie inside the LevelSize
        /// square, as must every index into Objects_Path. Returns the cells after the start in
        /// walking order, ending at the goal. An empty list means no path, or that start and goal
        /// are the same cell.
        /// </summary>
        public static List<Position> FindPath(Vector2 Pos, Vector2 TPos, int[,] Objects_Path, int LevelSize)
        {
            List<Position> Result = new List<Position>();

            Point2D aStart  = new Point2D((Int32)Pos.X, (Int32)Pos.Y);
            Point2D aGoal = new Point2D((Int32)TPos.X, (Int32)TPos.Y);

            bool[,] Obstruction = new bool[LevelSize, LevelSize];

            float Best = 10000.0f;

            for (Int32 x = 0; x < LevelSize; x++)
            {
                for (Int32 y = 0; y < LevelSize; y++)
                {
                    Obstruction[x, y] = false;

                    // When the target cell is non-zero, the goal moves to the nearest cell holding
                    // exactly 0 by straight-line distance; the strict < keeps the first such cell
                    // found in x-then-y order on ties. With a zero target this never fires and the
                    // goal stays put.
                    if (Objects_Path[(Int32)TPos.X, (Int32)TPos.Y] != 0 && Objects_Path[x, y] == 0)
                    {
                        float d = Vector2.Distance(new Vector2(x,y),TPos);
                        if (d < Best)
                        {
                            aGoal = new Point2D(x, y);
                            Best = d;
                        }
                    }

                    // Only positive values block, and the start cell never does, so a path can
                    // begin from an occupied start cell.
                    if (Objects_Path[x, y] > 0)
                    {
                        if (aStart.X != x || aStart.Y != y)
                        {
                            Obstruction[x, y] = true;
                        }
                    }
                }
            }

            // Goal and start are passed swapped: the search begins at the goal, so the returned
            // node is the start cell and its next chain runs toward the goal.
            PathItem aGoalPathItem = FindEndPath(Obstruction, aGoal, aStart);
            for (PathItem i = aGoalPathItem; i != null; i = i.next)
            {
                // The start cell itself is left out, and duplicates are dropped by the Contains
                // check.
                if (i.position.X != aStart.X || i.position.Y != aStart.Y)
                {
                    Position ThePos;
                    ThePos.PosX = i.position.X;
                    ThePos.PosZ = i.position.Y;
                    if (Result.Contains(ThePos) == false)
                    {
                        Result.Add(ThePos);
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// Same as FindPath, but the target is never moved: the goal cell stays unblocked even when
        /// occupied, so the path may end on an occupied cell.
        /// </summary>
        public static List<Position> FindPathIgnoreEnd(Vector2 Pos, Vector2 TPos, int[,] Objects_Path, int LevelSize)
        {
            List<Position> Result = new List<Position>();

            Point2D aStart = new Point2D((Int32)Pos.X, (Int32)Pos.Y);
            Point2D aGoal = new Point2D((Int32)TPos.X, (Int32)TPos.Y);

            bool[,] Obstruction = new bool[LevelSize, LevelSize];

            for (Int32 y = 0; y < LevelSize; y++)
            {
                for (Int32 x = 0; x < LevelSize; x++)
                {
                    Obstruction[x, y] = false;

                    if (Objects_Path[x, y] > 0)
                    {
                        if (aStart.X != x || aStart.Y != y)
                        {
                            if (aGoal.X != x || aGoal.Y != y)
                            {
                                Obstruction[x, y] = true;
                            }
                        }
                    }
                }
            }

            PathItem aGoalPathItem = FindEndPath(Obstruction, aGoal, aStart);
            for (PathItem i = aGoalPathItem; i != null; i = i.next)
            {
                if (i.position.X != aStart.X || i.position.Y != aStart.Y)
                {
                    Position ThePos;
                    ThePos.PosX = i.position.X;
                    ThePos.PosZ = i.position.Y;
                    if (Result.Contains(ThePos) == false)
                    {
                        Result.Add(ThePos);
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// start and end here are swapped relative to the callers. A step costs the number of axes
        /// it changes, so a straight step costs 1 and a diagonal 2, making a diagonal no cheaper
        /// than two straight steps; no distance estimate is added. Returns null when end is
        /// unreachable, and also when end equals start, because the goal test runs only on newly
        /// queued neighbours and the start cell is already closed.
        /// </summary>
        private static PathItem FindEndPath(bool[,] worldBlocked, Point2D start, Point2D end)
        {
            List<PathItem> openList = new List<PathItem>(256);
            // One node per grid cell, created on first visit, so cost and flags persist between
            // expansions.
            PathItem[,] processingList = new PathItem[worldBlocked.GetLength(0), worldBlocked.GetLength(1)];
            PathItem check;
            Int32 worldWidth = worldBlocked.GetLength(0);
            Int32 worldHeight = worldBlocked.GetLength(1);

            PathItem current = new PathItem(start.X, start.Y);
            current.cost = 0;
            PathItem goal = new PathItem(end.X, end.Y);

            processingList[current.position.X, current.position.Y] = current;
            openList.Add(current);

            while (openList.Count > 0)
            {
                // Pops the heap root. The last item moves into the root slot and the sift-down
                // below restores the heap order.
                current = openList[0];
                openList[0] = openList[openList.Count - 1];
                openList.RemoveAt(openList.Count - 1);

                Int32 index = 0;
                Int32 size = openList.Count;
                while (true)
                {
                    // The children of heap slot index are 2*index+1 and 2*index+2. f becomes the
                    // cheapest of the three, and the loop stops once the parent costs no more than
                    // both children.
                    Int32 l = (index << 1) + 1;
                    Int32 r = l + 1;
                    Int32 f;

                    if (l < size && openList[l].cost < openList[index].cost) { 
                        f = l;
                    }
                    else f = index;

                    if (r < size && openList[r].cost < openList[f].cost) { 
                        f = r;
                    }

                    if (f == index) { 
                        break; 
                    }

                    check = openList[index];
                    openList[index] = openList[f];
                    openList[f] = check;
                    index = f;
                }
                
                // Closed cells are skipped when they are later seen as neighbours.
                current.onClosedList = true;

                for (Int32 i = 0; i < 8; i++)
                {
                    Int32 posX = current.position.X + surrounding[i].X;
                    Int32 posY = current.position.Y + surrounding[i].Y;
                    // Neighbours outside the grid or marked blocked are ignored.
                    if (posX >= 0 && posX < worldWidth && posY >= 0 && posY < worldHeight && (!worldBlocked[posX, posY]))
                    {
                        if (processingList[posX, posY] == null)
                            processingList[posX, posY] = check = new PathItem(posX, posY);
                        else
                            check = processingList[posX, posY];

                        if (!check.onClosedList)
                        {
                            Int32 addedCost = 0;
                            if (current.position.X != check.position.X)
                                addedCost++;
                            if (current.position.Y != check.position.Y)
                                addedCost++;

                            Int32 cost = (Int32)(current.cost + addedCost);
                            // A cheaper route rewires next to the current node.
                            if (cost < check.cost)
                            {
                                check.cost = cost;
                                check.next = current;
                            }

                            if (!check.onOpenList)
                            {
                                // The end cell is returned as soon as it is first queued rather
                                // than when it would be popped, so its route is the first one
                                // found to it.
                                if (check.position.X == goal.position.X && check.position.Y == goal.position.Y)
                                {
                                    check.next = current;
                                    return check;
                                }
                                check.onOpenList = true;
                                openList.Add(check);
                                // Sift-up: k = (j-1)>>1 is the parent slot (j = 5 gives k = 2),
                                // and the new node swaps upward while its parent costs more.
                                var j = openList.Count - 1;
                                for (int k = (j - 1) >> 1; j > 0 && openList[k].cost > openList[j].cost; j = k, k = (j - 1) >> 1)
                                {
                                    check = openList[j];
                                    openList[j] = openList[k];
                                    openList[k] = check;
                                }
                            }
                        }
                    }
                }
            }
            // The open list is exhausted without the end cell being reached.
            return null;
        }
    }
}
