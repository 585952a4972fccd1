namespace Algorithms
{
    /// <summary>
    /// Types of search nodes used during debugging.
    /// </summary>
    public enum PathFinderNodeType
    {
        /// <summary>
        /// Values are powers of two, so types can be combined as bit flags.
        /// </summary>
        Start = 1,
        End = 2,
        Open = 4,
        Close = 8,
        Current = 16,
        Path = 32
    }
}
