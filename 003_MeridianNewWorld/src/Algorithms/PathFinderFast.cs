using System;
using System.Collections.Generic;
using System.Drawing;

namespace Algorithms
{
    /// <summary>
    /// A* over a byte grid indexed [x, y]. A cell's value is the cost of stepping onto it and 0
    /// means blocked. FindPath returns the nodes from end back to start, each with its parent in
    /// PX/PY (the start is its own parent), or null when no path is found within SearchLimit
    /// closed nodes.
    /// </summary>
    public class PathFinderFast : IPathFinder
    {
        private readonly byte[,] mGrid;

        public HeuristicFormula Formula { get; set; }
        public bool Diagonals { get; set; }
        /// <summary>
        /// Diagonal steps cost 2.41 times the cell cost instead of once.
        /// </summary>
        public bool HeavyDiagonals { get; set; }
        public int HeuristicEstimate { get; set; }
        /// <summary>
        /// A step that turns from the X axis to the Y axis or back costs the heuristic distance
        /// from the new cell to the end on top.
        /// </summary>
        public bool PunishChangeDirection { get; set; }
        /// <summary>
        /// Among cells of equal F, opens first the one nearer the straight line from start to end.
        /// </summary>
        public bool TieBreaker { get; set; }
        public int SearchLimit { get; set; }
        // Nothing in this program listens for debug output, so these only hold the setting.
        public bool DebugProgress { get; set; }
        public bool DebugFoundPath { get; set; }

        public PathFinderFast(byte[,] grid)
        {
            mGrid = grid;
        }

        public List<PathFinderNode> FindPath(Point start, Point end)
        {
            int width = mGrid.GetLength(0), height = mGrid.GetLength(1);
            PathFinderNode[,] nodes = new PathFinderNode[width, height];
            byte[,] state = new byte[width, height]; // 0 unseen, 1 open, 2 closed
            PriorityQueue<Point, (int, int)> open = new PriorityQueue<Point, (int, int)>();
            int[,] directions = Diagonals
                ? new int[,] { { 0, -1 }, { 1, 0 }, { 0, 1 }, { -1, 0 }, { 1, -1 }, { 1, 1 }, { -1, 1 }, { -1, -1 } }
                : new int[,] { { 0, -1 }, { 1, 0 }, { 0, 1 }, { -1, 0 } };

            int h0 = Heuristic(start.X, start.Y, end);
            nodes[start.X, start.Y] = new PathFinderNode { X = start.X, Y = start.Y, PX = start.X, PY = start.Y, H = h0, F = h0 };
            state[start.X, start.Y] = 1;
            open.Enqueue(start, (h0, 0));
            int closed = 0;

            while (open.Count > 0)
            {
                Point at = open.Dequeue();
                if (state[at.X, at.Y] == 2)
                    continue;
                state[at.X, at.Y] = 2;
                PathFinderNode node = nodes[at.X, at.Y];

                if (at == end)
                    return BuildPath(nodes, at);

                if (++closed > SearchLimit)
                    return null;

                for (int i = 0; i < directions.GetLength(0); i++)
                {
                    int nx = at.X + directions[i, 0], ny = at.Y + directions[i, 1];
                    if (nx < 0 || ny < 0 || nx >= width || ny >= height || mGrid[nx, ny] == 0 || state[nx, ny] == 2)
                        continue;

                    int g = node.G + (HeavyDiagonals && i > 3 ? (int)(mGrid[nx, ny] * 2.41) : mGrid[nx, ny]);
                    if (PunishChangeDirection && (node.PX != at.X || node.PY != at.Y))
                    {
                        bool wasHorizontal = node.PX != at.X;
                        bool isHorizontal = nx != at.X;
                        if (wasHorizontal != isHorizontal)
                            g += Math.Abs(nx - end.X) + Math.Abs(ny - end.Y);
                    }

                    if (state[nx, ny] == 1 && nodes[nx, ny].G <= g)
                        continue;

                    int h = Heuristic(nx, ny, end);
                    int cross = 0;
                    if (TieBreaker)
                        cross = Math.Abs((nx - end.X) * (start.Y - end.Y) - (start.X - end.X) * (ny - end.Y));

                    nodes[nx, ny] = new PathFinderNode { X = nx, Y = ny, PX = at.X, PY = at.Y, G = g, H = h, F = g + h };
                    state[nx, ny] = 1;
                    open.Enqueue(new Point(nx, ny), (g + h, cross));
                }
            }
            return null;
        }

        private int Heuristic(int x, int y, Point end)
        {
            int dx = Math.Abs(x - end.X), dy = Math.Abs(y - end.Y);
            switch (Formula)
            {
                case HeuristicFormula.MaxDXDY:
                    return HeuristicEstimate * Math.Max(dx, dy);
                case HeuristicFormula.DiagonalShortCut:
                    int diagonal = Math.Min(dx, dy);
                    return HeuristicEstimate * 2 * diagonal + HeuristicEstimate * (dx + dy - 2 * diagonal);
                case HeuristicFormula.Euclidean:
                    return (int)(HeuristicEstimate * Math.Sqrt(dx * dx + dy * dy));
                case HeuristicFormula.EuclideanNoSQR:
                    return HeuristicEstimate * (dx * dx + dy * dy);
                case HeuristicFormula.Custom1:
                    int orthogonal = Math.Abs(dx - dy);
                    int diagonalSteps = Math.Abs((dx + dy - orthogonal) / 2);
                    return HeuristicEstimate * (diagonalSteps + orthogonal + dx + dy);
                default:
                    return HeuristicEstimate * (dx + dy);
            }
        }

        private static List<PathFinderNode> BuildPath(PathFinderNode[,] nodes, Point end)
        {
            List<PathFinderNode> path = new List<PathFinderNode>();
            PathFinderNode node = nodes[end.X, end.Y];
            while (node.X != node.PX || node.Y != node.PY)
            {
                path.Add(node);
                node = nodes[node.PX, node.PY];
            }
            path.Add(node);
            return path;
        }
    }
}
