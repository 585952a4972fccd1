/*
 * A string paired with a 3D position and a world matrix.
 */
using Microsoft.Xna.Framework;

namespace Meridian___New_World.Engine.GUI.In_Game
{
    public struct PosText
    {
        public string aText;
        public Vector3 aPos;
        public Matrix World;
    }
}
