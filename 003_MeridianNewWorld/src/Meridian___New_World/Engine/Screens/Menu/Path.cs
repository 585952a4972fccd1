/*
 * Builds a camera fly-through from a list of keyframe cameras and plays it back. Keyframes are
 * added one at a time or loaded from XML. BuildPath then samples either straight lines or
 * per-component cubic splines between consecutive keyframes into mCameraPath, at 1000 cameras per
 * segment, and gives each camera the stored lens settings. Update picks the active camera: the
 * main camera in free mode, or the path camera at mPathIndex, which Play, Rewind and Pause move or
 * hold. Save and Load handle only the keyframes, so BuildPath must run after keyframe changes
 * before playback sees them; Load runs it itself with cubic interpolation.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Meridian___New_World.Engine.Screens.Menu
{
    #region Interpolation Types
    public enum InterpolationType
    {
        Linear,     // basic, boring linear interpolation
        Cubic       // beautiful cubic splines
    };
    #endregion

    public class Path
    {
        #region Fields

        // used as the local master camera model
        private Camera mMainCamera;

        // used to decide what is viewed in the scene.
        private Camera mActiveCamera;

        // handles to the camera keyframes
        private List<Camera> mKeyFrames;

        // created from KeyFrames
        public List<Camera> mCameraPath;

        // used along with CameraState to iterate the path
        public int mPathIndex;

        // steps between keys
        private int mPathSteps;

        // milliseconds of Play time not yet turned into path steps
        private int mPlayRemainder;

        // Lens Projection Variables
        private float mAspect;
        private float mFOV;
        private float mNearZ;
        private float mFarZ;

        #endregion

        #region Properties

        // return active camera.
        public Camera ActiveCamera { get { return mActiveCamera; } }

        // set the main camera of the paths view etc.
        public Camera MainCamera { get { return mMainCamera; } set { mMainCamera = value; } }

        #endregion

        #region Methods

        #region Constructor (and its genln associates)
        /// <summary>
        /// The lens values are kept and applied to every camera that BuildPath and Load create.
        /// mPathSteps fixes 1000 samples per keyframe segment, so three keyframes give a path of
        /// 2000 cameras.
        /// </summary>
        public Path(float aspect, float fov, float near, float far)
        {
            mKeyFrames = new List<Camera>();
            mCameraPath = new List<Camera>();
            mPathSteps = 1000;

            mAspect = aspect;
            mFOV = fov;
            mNearZ = near;
            mFarZ = far;

            mPathIndex = 0;
        }

        /// <summary>
        /// Keyframes become path cameras only when BuildPath or Load next runs.
        /// </summary>
        public void AddKeyFrame(Camera camera)
        {
            // note we make a copy of the given camera
            mKeyFrames.Add(new Camera(camera));
        }

        /// <summary>
        /// The built path is left as it is until BuildPath is called again.
        /// </summary>
        public void ClearKeyFrames()
        {
            mKeyFrames.Clear();
        }
        #endregion

        #region Build Method - Creates Camera Keyframes

        /// <summary>
        /// Playback is reset to the start, leftover Play time included, because the old index could
        /// lie past the end of the new path. With fewer than two keyframes the linear branch leaves
        /// the path empty. The cubic branch needs at least two, since calculateCubicSpline indexes
        /// v[1] and gamma[n - 1].
        /// </summary>
        public void BuildPath(InterpolationType type)
        {
            // clear existing camera path
            mCameraPath.Clear();
            mPathIndex = 0;
            mPlayRemainder = 0;

            #region Linear Build Method
            if (type == InterpolationType.Linear)
            {
                // perform standard linear interpolation
                for (int i = 0; i < mKeyFrames.Count - 1; i++)
                {
                    // interpolate camera positions
                    for (int t = 0; t < mPathSteps; t++)
                    {
                        // interpolate camera position
                        Vector3 dist;
                        dist = mKeyFrames[i + 1].Position - mKeyFrames[i].Position;
                        // t runs from 0 to 999 and is divided by 999, so each segment includes
                        // both of its keyframes and t = 999 lands exactly on the next keyframe.
                        // The last sample of one segment therefore repeats as the first sample of
                        // the next.
                        dist = Vector3.Multiply(dist, (float)t / (float)(mPathSteps - 1));
                        Vector3 newPos = mKeyFrames[i].Position + dist;

                        // interpolate camera viewing direction
                        dist = mKeyFrames[i + 1].Look - mKeyFrames[i].Look;
                        dist = Vector3.Multiply(dist, (float)t / (float)(mPathSteps - 1));
                        Vector3 newLook = mKeyFrames[i].Look + dist;

                        // interpolate camera up vector
                        dist = mKeyFrames[i + 1].Up - mKeyFrames[i].Up;
                        dist = Vector3.Multiply(dist, (float)t / (float)(mPathSteps - 1));
                        Vector3 newUp = mKeyFrames[i].Up + dist;

                        // create new camera 'on' the fly :)
                        Vector3 mRight = Vector3.Cross(newUp, newLook);
                        // The up vector is re-derived through these cross products so it is
                        // perpendicular to the interpolated look direction, which a straight blend
                        // of two up vectors need not be.
                        Vector3 mUp = Vector3.Cross(newLook, mRight * -1);

                        Camera newCam = new Camera();
                        newCam.SetLens(mFOV, mAspect, mNearZ, mFarZ);

                        newCam.Place(newPos, newLook, mUp);
                        newCam.BuildView();
                        mCameraPath.Add(newCam);
                    }
                }
            }
            #endregion

            #region Cubic Build Method
            else if (type == InterpolationType.Cubic)
            {
                // extricate camera parameters into seperate vectors
                Vector3[] l = new Vector3[mKeyFrames.Count];
                Vector3[] p = new Vector3[mKeyFrames.Count];
                Vector3[] u = new Vector3[mKeyFrames.Count];
                for (int i = 0; i < mKeyFrames.Count; i++)
                {
                    l[i] = mKeyFrames[i].Look;
                    p[i] = mKeyFrames[i].Position;
                    u[i] = mKeyFrames[i].Up;
                }

                // Each call returns Count - 1 segments for one vector. Segment i runs from
                // keyframe i at s = 0 to keyframe i + 1 at s = 1.
                Cubic[] posSpline = calculateCubicSpline(mKeyFrames.Count - 1, p);
                Cubic[] lookSpline = calculateCubicSpline(mKeyFrames.Count - 1, l);
                Cubic[] upSpline = calculateCubicSpline(mKeyFrames.Count - 1, u);

                // perform cubic spline interpolation
                for (int i = 0; i < mKeyFrames.Count - 1; i++)
                {
                    // interpolate camera positions
                    for (int t = 0; t < mPathSteps; t++)
                    {
                        // get time on spline
                        float time = (float)t / (float)(mPathSteps - 1);

                        // interpolate camera position
                        Vector3 newPos = posSpline[i].GetPointOnSpline(time);

                        // interpolate camera viewing direction
                        Vector3 newLook = upSpline[i].GetPointOnSpline(time);

                        // interpolate camera up vector
                        Vector3 newUp = lookSpline[i].GetPointOnSpline(time);

                        // create new camera 'on' the fly :)
                        Vector3 mRight = Vector3.Cross(newLook, newUp);
                        Vector3 mUp = Vector3.Cross(newUp, mRight * -1);

                        Camera newCam = new Camera();
                        newCam.SetLens(mFOV, mAspect, mNearZ, mFarZ);

                        // newUp holds the look spline value and newLook holds the up spline value.
                        // The direction passed to Place therefore comes from lookSpline, and the
                        // cross products above work out the same as in the linear branch.
                        newCam.Place(newPos, newUp, mUp);
                        newCam.BuildView();
                        mCameraPath.Add(newCam);
                    }
                }
            }
            #endregion
        }
        #endregion Creates Camera Keyframes

        #region Update Method - Updates Camera Keyframes

        /// <summary>
        /// Called with the elapsed time since the last call. In Play and Rewind the camera at the
        /// current index is shown before the index moves, so each move appears on the next call.
        /// When the path is empty and the state is not Free, the active camera keeps whatever it
        /// held before.
        /// </summary>
        public void Update(CameraState state, int milliseconds)
        {
            // update active camera
            if (state == CameraState.Free)
                mActiveCamera = mMainCamera;

            if (mCameraPath.Count > 0)
            {
                if (state == CameraState.Play)
                {
                    mActiveCamera = mCameraPath[mPathIndex];
                    // Advances one path step per 20 ms. For example, 45 ms advances 2 steps and
                    // the leftover milliseconds carry over to the next update.
                    mPlayRemainder += milliseconds;
                    mPathIndex += mPlayRemainder / 20;
                    mPlayRemainder %= 20;
                    // Clamping holds playback on the last camera instead of wrapping. At 20 ms per
                    // step, one 1000-step segment takes 20 seconds.
                    mPathIndex = (int)Math.Min(mPathIndex, mCameraPath.Count - 1);
                }
                else if (state == CameraState.Rewind)
                {
                    mActiveCamera = mCameraPath[mPathIndex];
                    // Rewind moves back one step per millisecond, so a 16 ms update goes back 16
                    // steps. It does not use mPlayRemainder, and the index stops at 0.
                    mPathIndex -= milliseconds;
                    mPathIndex = (int)Math.Max(mPathIndex, 0);
                }
                else if (state == CameraState.Pause)
                {
                    mActiveCamera = mCameraPath[mPathIndex];
                }
            }

            mActiveCamera.BuildView();
        }
        #endregion Updates Camera Keyframes

        #region Save Method - Saves Keyframes as XML Camera Path

        /// <summary>
        /// Only the keyframes are written, not the sampled path, as elements named KeyFrame0,
        /// KeyFrame1 and so on under Path/KeyFrames. Each vector is stored as three space-separated
        /// numbers formatted with the current culture.
        /// </summary>
        public void Save(string filename)
        {
            try
            {
                // Create new Xml document
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();

                // Create root element
                System.Xml.XmlElement root = doc.CreateElement("Path");
                doc.AppendChild(root);

                // Create elements for camera KeyFrames
                System.Xml.XmlElement kfnode = doc.CreateElement("KeyFrames");
                root.AppendChild(kfnode);

                // Save all keyframes
                int count = 0;
                foreach (Camera cam in mKeyFrames)
                {
                    // create keyframe element
                    System.Xml.XmlElement keyNode = doc.CreateElement("KeyFrame" + count++);
                    kfnode.AppendChild(keyNode);

                    // save look
                    System.Xml.XmlAttribute attrib = doc.CreateAttribute("Look");
                    attrib.Value = string.Format("{0} {1} {2}", cam.Look.X, cam.Look.Y, cam.Look.Z);
                    keyNode.Attributes.Append(attrib);

                    //// save right
                    attrib = doc.CreateAttribute("Right");
                    attrib.Value = string.Format("{0} {1} {2}", cam.Right.X, cam.Right.Y, cam.Right.Z);
                    keyNode.Attributes.Append(attrib);

                    //// save up
                    attrib = doc.CreateAttribute("Up");
                    attrib.Value = string.Format("{0} {1} {2}", cam.Up.X, cam.Up.Y, cam.Up.Z);
                    keyNode.Attributes.Append(attrib);

                    //// save position
                    attrib = doc.CreateAttribute("Position");
                    attrib.Value = string.Format("{0} {1} {2}", cam.Position.X, cam.Position.Y, cam.Position.Z);
                    keyNode.Attributes.Append(attrib);
                }

                // store file to xml
                doc.Save(filename);
            }
            catch (Exception ex)
            {
                string message = string.Format("An unexpcted exception occured while saving the path.\nDetails: {0}", ex.Message);
                // Errors are written to the console rather than thrown, so callers cannot tell that
                // saving failed.
                Console.WriteLine("Error Saving Path! " + message);
            }
        }

        #endregion Saves the Camera Path as XML

        #region Load Method - Load and Sets XML Camera Path

        /// <summary>
        /// Every child of Path/KeyFrames is read whatever its name, and numbers are parsed with the
        /// current culture, which matches Save on the same machine. Failures are printed, not
        /// thrown. Keyframes are cleared only after the file parses as XML, so an unreadable file
        /// keeps the old keyframes, while a missing node or bad attribute leaves only the keyframes
        /// read so far.
        /// </summary>
        public void Load(string filename)
        {
            try
            {
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                // With no resolver, external references in the file, such as a named DTD, are not
                // fetched while loading.
                doc.XmlResolver = null;
                doc.Load(filename);
                mKeyFrames.Clear();

                System.Xml.XmlElement kfnode = (System.Xml.XmlElement)doc.SelectSingleNode("Path/KeyFrames");

                foreach (System.Xml.XmlNode keyFrames in kfnode.ChildNodes)
                {
                    Camera cam = new Camera();

                    string[] split = keyFrames.Attributes["Right"].Value.Split(new char[] { ' ' });
                    cam.Right = new Vector3(float.Parse(split[0]), float.Parse(split[1]), float.Parse(split[2]));

                    split = keyFrames.Attributes["Up"].Value.Split(new char[] { ' ' });
                    cam.Up = new Vector3(float.Parse(split[0]), float.Parse(split[1]), float.Parse(split[2]));

                    split = keyFrames.Attributes["Look"].Value.Split(new char[] { ' ' });
                    cam.Look = new Vector3(float.Parse(split[0]), float.Parse(split[1]), float.Parse(split[2]));

                    split = keyFrames.Attributes["Position"].Value.Split(new char[] { ' ' });
                    cam.Position = new Vector3(float.Parse(split[0]), float.Parse(split[1]), float.Parse(split[2]));

                    // Only vectors are stored in the file, so each loaded keyframe gets this
                    // path's lens.
                    cam.SetLens(mFOV, mAspect, mNearZ, mFarZ);
                    cam.BuildView();
                    mKeyFrames.Add(cam);
                }

                // build path with new keyframes :)
                BuildPath(InterpolationType.Cubic);
            }
            catch (Exception ex)
            {
                string message = string.Format("An unexpcted exception occured while loading the path.\nDetails: {0}", ex.Message);
                Console.WriteLine("Error Loading Path! " + message);
            }
        }
        #endregion

        #endregion

        #region Inputs and Cubic Methods - Method Used to Calculate Cubic Splines for Key Frames

        # region Structure - Cubic

        /// <summary>
        /// Holds one spline segment with its four coefficient vectors, applied per component.
        /// </summary>
        internal class Cubic
        {
            private Vector3 a;
            private Vector3 b;
            private Vector3 c;
            private Vector3 d;

            public Cubic(Vector3 a, Vector3 b, Vector3 c, Vector3 d)
            {
                this.a = a;
                this.b = b;
                this.c = c;
                this.d = d;
            }

            public Vector3 GetPointOnSpline(float s)
            {
                // Horner form of a + b*s + c*s^2 + d*s^3; s = 0 gives a, the segment's start
                // point.
                return (((d * s + c) * s + b) * s + a);
            }
        }
        # endregion

        # region Method- CalculateCubicSpline
        /// <summary>
        /// Computes a natural cubic spline through the n + 1 points in v. It solves the tridiagonal
        /// system for the slope d at each point by forward elimination and back substitution, then
        /// builds one Cubic per segment. Vector3 arithmetic works per component, so X, Y and Z are
        /// solved independently.
        /// </summary>
        private Cubic[] calculateCubicSpline(int n, Vector3[] v)
        {
            Vector3[] gamma = new Vector3[n + 1];
            Vector3[] delta = new Vector3[n + 1];
            Vector3[] d = new Vector3[n + 1];

            gamma[0] = Vector3.Zero;
            // gamma[0] is 1/2 from the first row, 2 d0 + d1 = 3(v1 - v0). The natural end
            // conditions put 2 on the diagonal at both ends and 4 on the inner rows.
            gamma[0].X = .5f;
            gamma[0].Y = .5f;
            gamma[0].Z = .5f;

            for (int i = 1; i < n; i++)
                gamma[i] = Vector3.One / (4 * Vector3.One - gamma[i - 1]);

            // The last row has 2 on the diagonal, like the first, which gives zero second
            // derivative at the final point.
            gamma[n] = Vector3.One / (2 * Vector3.One - gamma[n - 1]);

            delta[0] = 3 * (v[1] - v[0]) * gamma[0];
            for (int i = 1; i < n; i++)
                delta[i] = (3 * (v[i + 1] - v[i - 1]) - delta[i - 1]) * gamma[i];
            delta[n] = (3 * (v[n] - v[n - 1]) - delta[n - 1]) * gamma[n];

            d[n] = delta[n];
            for (int i = n - 1; i >= 0; i--)
                d[i] = delta[i] - gamma[i] * d[i + 1];

            Cubic[] splines = new Cubic[n];
            for (int i = 0; i < n; i++)
            {
                // These coefficients make the segment pass through v[i] at s = 0 and v[i + 1] at s
                // = 1, with slopes d[i] and d[i + 1] there. For example, at s = 1 the sum of all
                // four coefficients reduces to v[i + 1].
                splines[i] = new Cubic(v[i],
                                        d[i],
                                        3 * (v[i + 1] - v[i]) - 2 * d[i] - d[i + 1],
                                        2 * (v[i] - v[i + 1]) + d[i] + d[i + 1]);
            }
            return splines;
        }
        #endregion

        #endregion
    }
}
