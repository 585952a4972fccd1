/*
 * Checks three engine pieces with no running game: a Curve3D sampled by key time, a HeightMap of
 * 128 by 128 samples read per sample and blended between them, and a DecorSet whose elements keep
 * their tile through a save and load. The curve is used in the order init, add points, set
 * tangents, then sample.
 */
using Meridian___New_World.Engine;
using Meridian___New_World.Engine.Elements;
using Microsoft.Xna.Framework;
using Xunit;

namespace Game.Tests
{
    public class TerrainAndCurveTests
    {
        [Fact]
        public void Curve3DPassesThroughItsPointsAndInterpolatesBetween()
        {
            Curve3D curve = new Curve3D();
            curve.InitCurves();
            curve.AddPoint(new Vector3(0, 0, 0), 0);
            curve.AddPoint(new Vector3(64, 10, 128), 100);
            curve.SetTangents();
            Assert.Equal(new Vector3(0, 0, 0), curve.GetPointOnCurve(0));
            Assert.Equal(new Vector3(64, 10, 128), curve.GetPointOnCurve(100));
            Vector3 mid = curve.GetPointOnCurve(50);
            // Y is not asserted, so only X and Z are held to the halfway values: 64 / 2 = 32 and
            // 128 / 2 = 64.
            Assert.Equal(32f, mid.X, 3);
            Assert.Equal(64f, mid.Z, 3);
            // Past the last key the curve holds the end point.
            Assert.Equal(new Vector3(64, 10, 128), curve.GetPointOnCurve(250));

            // After clearing, a single key is enough, and a sample at time 10 returns that point.
            curve.ClearCurves();
            curve.AddPoint(new Vector3(5, 5, 5), 0);
            curve.SetTangents();
            Assert.Equal(new Vector3(5, 5, 5), curve.GetPointOnCurve(10));
        }

        [Fact]
        public void HeightMapBlendsBetweenSamplesAndClampsAtTheEdge()
        {
            HeightMap map = new HeightMap();
            // Samples are 64 world units apart, stored z * 128 + x.
            map.Heights[0] = 0;
            map.Heights[1] = 100;
            map.Heights[128] = 200;
            map.Heights[129] = 300;
            Assert.Equal(100f, map.HeightAtPixel(1, 0));
            Assert.Equal(200f, map.HeightAtPixel(0, 1));
            // x = 32 is half of the 64-unit spacing between Heights[0] = 0 and Heights[1] = 100,
            // giving 50.
            Assert.Equal(50f, map.HeightAt(32, 0), 3);
            // (32, 32) lies midway between four samples: (0 + 100 + 200 + 300) / 4 = 150.
            Assert.Equal(150f, map.HeightAt(32, 32), 3);
            Assert.Equal(0f, map.HeightAt(-500, -500), 3);

            // Index 16383 is the sample at (127, 127), and world 8192 = 128 * 64 lies past it, so
            // both reads clamp to it.
            map.Heights[128 * 128 - 1] = 7;
            Assert.Equal(7f, map.HeightAt(8192, 8192), 3);
            Assert.Equal(7f, map.HeightAtPixel(200, 200));
        }

        [Fact]
        public void DecorElementsKeepTheirTileForTheSavedGame()
        {
            DecorSet decor = new DecorSet(null, null);
            decor.NewTree(new Vector3(640, 2048, 1300), 3, 90, 1);
            decor.GetDecorElements(out Vector3[] pos, out int[] type, out int[] tileX, out int[] tileY);
            Assert.Equal(new Vector3(640, 2048, 1300), pos[0]);
            Assert.Equal(3, type[0]);
            // The tile is the position over 64: 640 / 64 = 10 and 1300 / 64 = 20.3, truncated to
            // 20, with Y ignored.
            Assert.Equal(10, tileX[0]);
            Assert.Equal(20, tileY[0]);

            DecorSet loaded = new DecorSet(null, null);
            loaded.LoadDecorElements(pos, type, tileX, tileY);
            loaded.GetDecorElements(out Vector3[] pos2, out int[] type2, out int[] tileX2, out int[] tileY2);
            Assert.Equal(pos, pos2);
            Assert.Equal(tileY, tileY2);
        }
    }
}
