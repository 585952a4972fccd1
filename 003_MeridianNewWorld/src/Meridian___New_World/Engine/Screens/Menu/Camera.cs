using Microsoft.Xna.Framework;

namespace Meridian___New_World.Engine.Screens.Menu
{
    /// <summary>
    /// A key-frame camera for Path: Position, a Look direction and an Up vector, with Right taken
    /// as Up x Look as Path builds it. BuildView makes View from them; SetLens makes Projection.
    /// </summary>
    public class Camera
    {
        public Vector3 Position;
        public Vector3 Look = Vector3.Forward;
        public Vector3 Up = Vector3.Up;
        public Vector3 Right = Vector3.Right;

        public float FOV, Aspect, NearZ, FarZ;

        public Matrix View = Matrix.Identity;
        public Matrix Projection = Matrix.Identity;

        public Camera()
        {
        }

        public Camera(Camera copy)
        {
            Position = copy.Position;
            Look = copy.Look;
            Up = copy.Up;
            Right = copy.Right;
            FOV = copy.FOV;
            Aspect = copy.Aspect;
            NearZ = copy.NearZ;
            FarZ = copy.FarZ;
            View = copy.View;
            Projection = copy.Projection;
        }

        public void SetLens(float fov, float aspect, float near, float far)
        {
            FOV = fov;
            Aspect = aspect;
            NearZ = near;
            FarZ = far;
            Projection = Matrix.CreatePerspectiveFieldOfView(fov, aspect, near, far);
        }

        /// <summary>
        /// Places the camera at pos looking towards target, with the world up as reference.
        /// </summary>
        public void LookAt(Vector3 pos, Vector3 target)
        {
            Place(pos, Vector3.Normalize(target - pos), Vector3.Up);
        }

        /// <summary>
        /// Places the camera at pos with the look direction look and the up vector up.
        /// </summary>
        public void Place(Vector3 pos, Vector3 look, Vector3 up)
        {
            Position = pos;
            Look = Vector3.Normalize(look);
            Right = Vector3.Normalize(Vector3.Cross(up, Look));
            Up = Vector3.Cross(Look, Right);
        }

        public void BuildView()
        {
            View = Matrix.CreateLookAt(Position, Position + Look, Up);
        }
    }
}
