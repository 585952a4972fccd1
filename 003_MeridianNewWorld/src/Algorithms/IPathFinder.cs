using System.Collections.Generic;
using System.Drawing;

namespace Algorithms
{
    /// <summary>
    /// A grid path finder and the settings Pathfinder_PathFinding gives it before a search.
    /// </summary>
    public interface IPathFinder
    {
        HeuristicFormula Formula { get; set; }
        bool Diagonals { get; set; }
        bool HeavyDiagonals { get; set; }
        int HeuristicEstimate { get; set; }
        bool PunishChangeDirection { get; set; }
        bool TieBreaker { get; set; }
        int SearchLimit { get; set; }
        bool DebugProgress { get; set; }
        bool DebugFoundPath { get; set; }

        List<PathFinderNode> FindPath(Point start, Point end);
    }
}
