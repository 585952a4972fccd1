namespace Algorithms
{
    /// <summary>
    /// Represents a single cell in the grid/world-map and all the values used by
    /// the PathFinder class to calculate routes.
    /// </summary>
    public struct PathFinderNode
    {
        /// <summary>
        /// F is the total, G plus H, per the note below.
        /// </summary>
        public int F;
        public int G;
        public int H;  // f = gone + heuristic
        public int X;
        public int Y;
        /// <summary>
        /// PX and PY give the parent cell.
        /// </summary>
        public int PX; // Parent
        public int PY;
    }
}
