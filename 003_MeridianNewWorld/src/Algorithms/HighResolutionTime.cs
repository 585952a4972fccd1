/*
 * Times intervals in seconds with the Windows performance counter: the static constructor reads
 * ticks per second once, Start stores a tick count, and GetTime divides the ticks elapsed since
 * that count by the frequency.
 */
using System.Runtime.InteropServices;

namespace Algorithms
{
    public static class HighResolutionTime
    {
        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceCounter(out long perfcount);

        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceFrequency(out long freq);

        private static long mStartCounter;
        private static long mFrequency;

        static HighResolutionTime()
        {
            QueryPerformanceFrequency(out mFrequency);
        }

        public static void Start()
        {
            QueryPerformanceCounter(out mStartCounter);
        }

        public static double GetTime()
        {
            long lEndCounter;
            QueryPerformanceCounter(out lEndCounter);

            // Without a prior Start the start count is zero.
            long lCounterDiff = lEndCounter - mStartCounter;
            return (double)lCounterDiff / (double)mFrequency;
        }
    }
}
