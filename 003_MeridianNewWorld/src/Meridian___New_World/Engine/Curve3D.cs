using Microsoft.Xna.Framework;

namespace Meridian___New_World.Engine
{
    /// <summary>
    /// A path through 3D points keyed by time: one Curve per axis. Callers add points with
    /// rising times, call SetTangents, then read positions with GetPointOnCurve. Before the first
    /// and after the last key the curve holds the end point.
    /// </summary>
    public class Curve3D
    {
        private Curve curveX;
        private Curve curveY;
        private Curve curveZ;

        public void InitCurves()
        {
            curveX = new Curve();
            curveY = new Curve();
            curveZ = new Curve();
            curveX.PreLoop = curveY.PreLoop = curveZ.PreLoop = CurveLoopType.Constant;
            curveX.PostLoop = curveY.PostLoop = curveZ.PostLoop = CurveLoopType.Constant;
        }

        public void AddPoint(Vector3 point, float time)
        {
            curveX.Keys.Add(new CurveKey(time, point.X));
            curveY.Keys.Add(new CurveKey(time, point.Y));
            curveZ.Keys.Add(new CurveKey(time, point.Z));
        }

        /// <summary>
        /// Smooth tangents: each key's slope follows its neighbours, so the path passes through
        /// every point without corners. With two keys the motion is a straight line.
        /// </summary>
        public void SetTangents()
        {
            curveX.ComputeTangents(CurveTangent.Smooth);
            curveY.ComputeTangents(CurveTangent.Smooth);
            curveZ.ComputeTangents(CurveTangent.Smooth);
        }

        public Vector3 GetPointOnCurve(float time)
        {
            return new Vector3(curveX.Evaluate(time), curveY.Evaluate(time), curveZ.Evaluate(time));
        }

        public void ClearCurves()
        {
            curveX.Keys.Clear();
            curveY.Keys.Clear();
            curveZ.Keys.Clear();
        }
    }
}
