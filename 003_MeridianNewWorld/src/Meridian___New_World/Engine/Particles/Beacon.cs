/*
 * State for one animated beacon sprite: world position and matrix, sprite-sheet frame counters,
 * draw size and states, and the tile it marks.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Meridian___New_World.Engine.Particles
{
    public class Beacon
    {
        public Vector3 EffectPos;
        public int CurrentFrame;
        public int MaxFrames;
        public float Delay;
        public float DelayTarget;
        public int Size;

        /// <summary>
        /// Pixel side of one square frame in the beacon sprite sheet.
        /// </summary>
        public int FXSourceSize = 128;
        public Matrix World;

        // Not saved (a load re-creates each beacon with AddBeacon).
        [System.Xml.Serialization.XmlIgnore]
        public DepthStencilState Depth;
        [System.Xml.Serialization.XmlIgnore]
        public BlendState blend = BlendState.AlphaBlend;

        public int TileX;
        public int TileZ;
    }
}
