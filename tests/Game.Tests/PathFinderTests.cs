/*
 * Checks the path searches on a 128 by 128 tile grid: each test sets blocked tiles, calls FindPath
 * with start, target and grid size, and checks the returned steps or an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using PathFinding;
using Xunit;

namespace Game.Tests
{
    public class PathFinderTests
    {
        [Fact]
        public void PathGoesAroundBlockedTilesToTheTarget()
        {
            int[,] tiles = new int[128, 128];
            // A wall along x = 5 from z = 0 to 9, so the path must pass it at z 10 or beyond, as
            // the last assertion checks.
            for (int z = 0; z < 10; z++)
                tiles[5, z] = 1;

            List<Position> path = Pathfinder_PathFinding.FindPath(new Vector2(2, 2), new Vector2(8, 3), tiles, 128);

            Assert.NotEmpty(path);
            Position last = path[path.Count - 1];
            Assert.Equal((8, 3), (last.PosX, last.PosZ));
            Position prev = new Position { PosX = 2, PosZ = 2 };
            foreach (Position p in path)
            {
                Assert.Equal(0, tiles[p.PosX, p.PosZ]);
                // Steps move at most one tile per axis, diagonals included; prev starts on the
                // start tile, so the first step is checked too.
                Assert.True(Math.Max(Math.Abs(p.PosX - prev.PosX), Math.Abs(p.PosZ - prev.PosZ)) <= 1);
                prev = p;
            }
            Assert.Contains(path, p => p.PosX == 5 && p.PosZ >= 10);
        }

        // A_Star_PathFinding is the search that units' move orders use. A unit between tiles
        // stands on its own occupied tile: the path leads from there along the free row, without it.
        [Fact]
        public void UnitsPathLeadsFromItsOwnOccupiedTileAndLeavesItOut()
        {
            int[,] tiles = new int[128, 128];
            tiles[10, 12] = 7;

            List<Position> path = A_Star_PathFinding.FindPath(new Vector2(10.5f, 12.5f), new Vector2(30, 12), tiles, 128);

            // Range(11, 20) is x = 11 to 30: the target ends the path and the start tile is left
            // out.
            Assert.Equal(Enumerable.Range(11, 20).Select(x => (x, 12)), path.Select(p => (p.PosX, p.PosZ)));
        }

        [Fact]
        public void NoPathWhenTheTargetIsWalledIn()
        {
            int[,] tiles = new int[128, 128];
            // The target (20,20) stays free but its eight neighbours are blocked.
            for (int x = 19; x <= 21; x++)
                for (int z = 19; z <= 21; z++)
                    tiles[x, z] = x == 20 && z == 20 ? 0 : 1;

            Assert.Empty(Pathfinder_PathFinding.FindPath(new Vector2(2, 2), new Vector2(20, 20), tiles, 128));
        }
    }
}
