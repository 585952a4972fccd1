/*
 * Keeps a square grid of float heights, m_dim cells per side, stored row by row so cell (x, y)
 * lives at y * m_dim + x. Generate fills the grid with a diamond-square variant whose neighbour
 * lookups wrap across the edges. It then runs Smooth and remaps the values into a band set by the
 * minimum and 60 percent of the maximum height. Sample and GetNormal read the grid at world
 * coordinates by dividing by the cell size and blending the four surrounding cells bilinearly.
 * GetHeights hands out the array itself, so changes made through it show up in every later read.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

public sealed class HeightMap
{
    /// <summary>
    /// Side length in cells; Generate halves its step starting from this value, so midpoints land
    /// exactly on cells only when it is a power of two.
    /// </summary>
    private int m_dim;
    private int m_coordScale;
    private float m_minZ;
    private float m_maxZ;
    private float[] m_heightmap;
    /// <summary>
    /// Created without a seed, so repeated Generate calls give different terrain.
    /// </summary>
    private Random random;

    public HeightMap(int newSize, int newCoordScale, float newMinZ, float newMaxZ)
    {
        m_dim = newSize;
        m_coordScale = newCoordScale;
        m_maxZ = newMaxZ;
        m_minZ = newMinZ;
        m_heightmap = null;

        // Set up the mesh array and initialize it.
        m_heightmap = new float[newSize * newSize];
        random = new Random();
    }

    public int GetSize() { return m_dim; }
    public int GetCellSize() { return m_coordScale; }
    public float[] GetHeights() { return m_heightmap; }
    
    public float GetMaxHeight() { return m_maxZ; }
    public float GetMinHeight() { return m_minZ; }

    public void Reset()
    {
        // Every cell becomes half the maximum height, whatever the minimum: with min 20 and max
        // 100 each cell becomes 50.
        for (int i = 0; i < m_dim * m_dim; ++i)
            m_heightmap[i] = m_maxZ / 2;
    }

    // Implement the diamond square algorithm (source: Wikipedia)
    public void Generate(float roughness)
    {
        // Starts from all zeros, so the first diamond step averages four zero corners and the
        // centre gets pure noise.
        Array.Clear(m_heightmap, 0, m_heightmap.Length);

        int TL, TR, BL, BR, ctr;
        // Noise amplitude for the first level; with m_dim 256 each offset is an integer from -128
        // to 127, since Random.Next excludes its upper bound.
        float random_range = m_dim * 0.5f;
        // Shrink factor per level: roughness 1 halves the range each level, roughness 0 keeps it
        // constant.
        float delta = (float)Math.Pow(2, -roughness);
        // Both extremes start at zero, so the range used for normalising always includes zero even
        // when every generated value is positive.
        float cell_min = 0.0f;
        float cell_max = 0.0f;

        // Note: This algorithm assumes a square buffer
        for (int s = m_dim; s > 0; s /= 2)
        {
            // first do the 'diamond' step (modification of original algorithm)
            for (int v = 0; v < m_dim; v += s)
            {
                for (int u = 0; u < m_dim; u += s)
                {
                    // WrapIndex maps u + s equal to m_dim back to 0, so a cell's right and bottom
                    // corners come from the opposite edge and the result tiles.
                    TL = WrapIndex(u, v);
                    TR = WrapIndex(u + s, v);
                    BR = WrapIndex(u + s, v + s);
                    BL = WrapIndex(u, v + s);
                    // At s = 1 the half step is 0, so ctr is the TL cell itself and each cell gets
                    // fresh noise plus the average of itself and three neighbours.
                    ctr = WrapIndex(u + s/2, v + s/2);

                    m_heightmap[ctr] = random.Next((int)-random_range, (int)random_range)
                        + ((m_heightmap[TL]) + (m_heightmap[TR]) + (m_heightmap[BR]) + (m_heightmap[BL])) * 0.25f;

                    // Every write is followed by this tracking, and every cell is written at s =
                    // 1, so all final values lie between cell_min and cell_max.
                    cell_min = Math.Min(cell_min, m_heightmap[ctr]);
                    cell_max = Math.Max(cell_max, m_heightmap[ctr]);
                }
            }

            // do the 'square' step (original algorithm)
            for (int v = 0; v < m_dim; v += s)
            {
                for (int u = 0; u < m_dim; u += s)
                {
                    TL = WrapIndex(u, v);
                    TR = WrapIndex(u + s, v);
                    // Here BR and BL are the points half a step above and below the top edge's
                    // midpoint, so that midpoint averages its two edge corners with the centres of
                    // the cell above and of this cell.
                    BR = WrapIndex(u + s/2, v - s/2);
                    BL = WrapIndex(u + s/2, v + s/2);
                    ctr = WrapIndex(u + s/2, v);

                    m_heightmap[ctr] = random.Next((int)-random_range, (int)random_range) 
                        + ((m_heightmap[TL]) + (m_heightmap[TR]) + (m_heightmap[BR]) + (m_heightmap[BL])) * 0.25f;

                    cell_min = Math.Min(cell_min, m_heightmap[ctr]);
                    cell_max = Math.Max(cell_max, m_heightmap[ctr]);



                    // since we don't wrap around to check this point too, we'll add everything together here
                    TL = WrapIndex(u, v);
                    TR = WrapIndex(u, v + s);
                    BR = WrapIndex(u-s/2, v + s/2);
                    BL = WrapIndex(u+s/2, v + s/2);
                    // The left edge midpoint averages that edge's two corners with the centre of
                    // the cell to the left and this cell's centre.
                    ctr = WrapIndex(u, v + s/2);

                    m_heightmap[ctr] =  random.Next((int)-random_range, (int)random_range) 
                        + ((m_heightmap[TL]) + (m_heightmap[TR]) + (m_heightmap[BR]) + (m_heightmap[BL])) * 0.25f;

                    cell_min = Math.Min(cell_min, m_heightmap[ctr]);
                    cell_max = Math.Max(cell_max, m_heightmap[ctr]);

                }
            }

            // decrease the possible range of randomness
            random_range *= delta;
        }

        Smooth();

        // normalize data to the range of the map
        float unified_property;
        float enforced_min = m_maxZ * 0.6f;
        for (int i = 0; i < m_dim * m_dim; ++i)
        {
            // unified_property runs from 0.25 to 1.25. Example: min 0 and max 1000 give
            // enforced_min 600, so heights land between 150 and 750; the top can exceed 60 percent
            // of the maximum.
            unified_property = (m_heightmap[i] - cell_min) / (cell_max - cell_min) + 0.25f;
            m_heightmap[i] = m_minZ + (enforced_min - m_minZ) * unified_property;
        }
    }

    // bilinear height interpolation
    public float Sample(float x, float y)
    {
        // Example: cell size 16 and x = 40 give x = 2.5, fx = 2 and u = 0.5, so the left and right
        // cells weigh equally. The int cast truncates toward zero, so negative coordinates give
        // negative u or v.
        x /= m_coordScale;
        y /= m_coordScale;

        int fx = (int)x;
        int fy = (int)y;

        float tl = m_heightmap[WrapIndex(fx, fy)];
        float tr = m_heightmap[WrapIndex(fx + 1, fy)];
        float bl = m_heightmap[WrapIndex(fx, fy + 1)];
        float br = m_heightmap[WrapIndex(fx + 1, fy + 1)];

        float u = x - fx;
        float v = y - fy;

        return tl * ((1 - u) * (1 - v)) + tr * (u * (1 - v)) + bl * (v * (1 - u)) + br * (u * v);
    }

    public int IndexOf(int x, int y) { return y * m_dim + x; }
    /// <summary>
    /// Indexes the array with no wrapping, so x and y must lie in 0 to m_dim - 1; an x past the row
    /// end reads into the next row.
    /// </summary>
    public float GetHeight(int x, int y) { return m_heightmap[y * m_dim + x]; }

    public void GetNormal(float x, float y, out Vector3 normal)
    {
        x /= m_coordScale;
        y /= m_coordScale;

        int fx = (int)x;
        int fy = (int)y;

        float u = x - fx;
        float v = y - fy;

        Vector3 tln, trn, bln, brn;

        // The double modulo keeps x0 and y0 in range for any negative cell index; x1 and y1 wrap
        // the last column and row to 0, so ComputeNormal never receives m_dim.
        int x0 = ((fx % m_dim) + m_dim) % m_dim;
        int y0 = ((fy % m_dim) + m_dim) % m_dim;
        int x1 = (x0 + 1) % m_dim;
        int y1 = (y0 + 1) % m_dim;

        ComputeNormal(x0, y0, out tln);
        ComputeNormal(x1, y0, out trn);
        ComputeNormal(x0, y1, out bln);
        ComputeNormal(x1, y1, out brn);

        // A weighted sum of unit vectors is shorter than one, so the blend is renormalised.
        normal = tln * ((1 - u) * (1 - v)) + trn * (u * (1 - v)) + bln * (v * (1 - u)) + brn * (u * v);

        normal.Normalize();
    }

    /// <summary>
    /// Inside the grid X and Z use the difference across two cells; at an edge the one-sided
    /// difference is doubled to span the same run. Y is twice the cell size, the horizontal length
    /// of that run, so the vector is proportional to (-dh/dx, 1, -dh/dz).
    /// </summary>
    public void ComputeNormal(int x, int y, out Vector3 normal)
    {
        // find x coordinate of normal vector
        if (x > 0 && x < m_dim - 1)
        {
            normal.X = GetHeight(x - 1, y) - GetHeight(x + 1, y);
        }
        else if (x > 0)
        {
            normal.X = 2 * (GetHeight(x - 1, y) - GetHeight(x, y));
        }
        else
        {
            normal.X = 2 * (GetHeight(x, y) - GetHeight(x + 1, y));
        }

        // find y coordinate of normal vector
        if (y > 0 && y < m_dim - 1)
        {
            normal.Z = GetHeight(x, y - 1) - GetHeight(x, y + 1);
        }
        else if (y > 0)
        {
            normal.Z = 2 * (GetHeight(x, y - 1) - GetHeight(x, y));
        }
        else
        {
            normal.Z = 2 * (GetHeight(x, y) - GetHeight(x, y + 1));
        }

        // find z coordinate of normal vector (attempting to use a good scale)
        normal.Y = 2 * m_coordScale;

        normal.Normalize();
    }

    public int WrapIndex(int x, int y)
    {
        // Adds m_dim once before the modulo, so with m_dim 256, -1 gives 255 and 256 gives 0;
        // below -m_dim the C# remainder stays negative.
        return ((x + m_dim) % m_dim) + ((y + m_dim) % m_dim) * m_dim;
    }

    // smooth a given section of the mesh
    public void SmoothRegion(int xmin, int ymin, int xmax, int ymax)
    {
        // create temporary smoothmap and make copy of data
        float[] smoothmap = new float[m_heightmap.Length];
        float height;
        int indexAdjustment;
        int mapSize = m_dim * m_dim;
        float divide;

        // Averages come from this copy, so each cell's 3 by 3 box uses the values from before this
        // pass, not neighbours already smoothed.
        Array.Copy(m_heightmap, smoothmap, m_heightmap.Length);

        // smooth current values
        for (int j = ymin; j < ymax; j++)
        {
            for (int i = xmin; i < xmax; i++)
            {
                height = 0.0f;
                divide = 0;

                // determine averages (check bounds to make sure we aren't outside the overall heightmap)
                indexAdjustment = (j - 1) * m_dim + (i - 1);
                // Bounds are checked on the flat index only: the top and bottom rows lose their
                // out-of-array neighbours, while at the left and right edges the i - 1 or i + 1
                // neighbour is a cell from the adjacent row.
                if (indexAdjustment >= 0 && indexAdjustment < mapSize)
                {
                    height += smoothmap[indexAdjustment];
                    ++divide;
                }

                indexAdjustment = (j - 1) * m_dim + i;
                if (indexAdjustment >= 0 && indexAdjustment < mapSize)
                {
                    height += smoothmap[indexAdjustment];
                    ++divide;
                }

                indexAdjustment = (j - 1) * m_dim + (i + 1);
                if (indexAdjustment >= 0 && indexAdjustment < mapSize)
                {
                    height += smoothmap[indexAdjustment];
                    ++divide;
                }

                indexAdjustment = j * m_dim + (i - 1);
                if (indexAdjustment >= 0 && indexAdjustment < mapSize)
                {
                    height += smoothmap[indexAdjustment];
                    ++divide;
                }

                indexAdjustment = j * m_dim + i;
                if (indexAdjustment >= 0 && indexAdjustment < mapSize)
                {
                    height += smoothmap[indexAdjustment];
                    ++divide;
                }

                indexAdjustment = j * m_dim + (i + 1);
                if (indexAdjustment >= 0 && indexAdjustment < mapSize)
                {
                    height += smoothmap[indexAdjustment];
                    ++divide;
                }

                indexAdjustment = (j + 1) * m_dim + (i - 1);
                if (indexAdjustment >= 0 && indexAdjustment < mapSize)
                {
                    height += smoothmap[indexAdjustment];
                    ++divide;
                }

                indexAdjustment = (j + 1) * m_dim + i;
                if (indexAdjustment >= 0 && indexAdjustment < mapSize)
                {
                    height += smoothmap[indexAdjustment];
                    ++divide;
                }

                indexAdjustment = (j + 1) * m_dim + (i + 1);
                if (indexAdjustment >= 0 && indexAdjustment < mapSize)
                {
                    height += smoothmap[indexAdjustment];
                    ++divide;
                }

                // A flat index outside the array makes this write throw, and the empty catch skips
                // that cell and carries on.
                try
                {
                    m_heightmap[j * m_dim + i] = height / divide;
                }
                catch
                {
                }

            }
        }
    }

    public void Smooth()
    {
        // create temporary smoothmap and make copy of data
        float[] smoothmap = new float[m_heightmap.Length];
        float height;
        int indexAdjustment;
        int mapSize = m_dim * m_dim;
        float divide;

        Array.Copy(m_heightmap, smoothmap, m_heightmap.Length);

        // smooth current values
        for (int j = 0; j < m_dim; j++)
        {
            // The centre is always in range here, so divide is at least 1; at cell (0, 0) five
            // cells count, one of them the last cell of row 1.
            for (int i = 0; i < m_dim; i++)
            {
                height = 0.0f;
                divide = 0;

                // determine averages (check bounds to make sure we aren't outside the overall heightmap)
                indexAdjustment = (j - 1) * m_dim + (i - 1);
                if (indexAdjustment >= 0 && indexAdjustment < mapSize)
                {
                    height += smoothmap[indexAdjustment];
                    ++divide;
                }

                indexAdjustment = (j - 1) * m_dim + i;
                if (indexAdjustment >= 0 && indexAdjustment < mapSize)
                {
                    height += smoothmap[indexAdjustment];
                    ++divide;
                }

                indexAdjustment = (j - 1) * m_dim + (i + 1);
                if (indexAdjustment >= 0 && indexAdjustment < mapSize)
                {
                    height += smoothmap[indexAdjustment];
                    ++divide;
                }

                indexAdjustment = j * m_dim + (i - 1);
                if (indexAdjustment >= 0 && indexAdjustment < mapSize)
                {
                    height += smoothmap[indexAdjustment];
                    ++divide;
                }

                indexAdjustment = j * m_dim + i;
                if (indexAdjustment >= 0 && indexAdjustment < mapSize)
                {
                    height += smoothmap[indexAdjustment];
                    ++divide;
                }

                indexAdjustment = j * m_dim + (i + 1);
                if (indexAdjustment >= 0 && indexAdjustment < mapSize)
                {
                    height += smoothmap[indexAdjustment];
                    ++divide;
                }

                indexAdjustment = (j + 1) * m_dim + (i - 1);
                if (indexAdjustment >= 0 && indexAdjustment < mapSize)
                {
                    height += smoothmap[indexAdjustment];
                    ++divide;
                }

                indexAdjustment = (j + 1) * m_dim + i;
                if (indexAdjustment >= 0 && indexAdjustment < mapSize)
                {
                    height += smoothmap[indexAdjustment];
                    ++divide;
                }

                indexAdjustment = (j + 1) * m_dim + (i + 1);
                if (indexAdjustment >= 0 && indexAdjustment < mapSize)
                {
                    height += smoothmap[indexAdjustment];
                    ++divide;
                }

                m_heightmap[j * m_dim + i] = height / divide;

            }
        }
    }
    
}
