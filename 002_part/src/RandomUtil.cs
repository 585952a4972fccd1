using System;
using Microsoft.Xna.Framework;

/// <summary>
/// Distance and random helpers used by the editor's placement and scatter code.
/// </summary>
public static class RandomUtil
{
    private static Random random = new Random();

    public static float Distance(Vector3 a, Vector3 b)
    {
        return Vector3.Distance(a, b);
    }

    // A value from min up to, but not including, max.
    public static float Range(float min, float max)
    {
        return min + (float)random.NextDouble() * (max - min);
    }
}
