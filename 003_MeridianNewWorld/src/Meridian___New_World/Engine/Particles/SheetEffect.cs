/*
 * Holds the state of one sprite-sheet effect as plain public fields with no behavior: frame
 * counters, a delay timer, position and world matrix, blend and depth states, and an active flag.
 */
namespace Meridian___New_World.Engine.Particles
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using System.Runtime.CompilerServices;

    public class SheetEffect
    {
        public BlendState blend;
        public int CurrentFrame;
        public float Delay;
        public float DelayTarget;
        public DepthStencilState Depth;
        public Vector3 EffectPos;
        public int EffectType;
        public int FXSourceSize;
        public bool IsActive;
        public int MaxFrames;
        public int RandomStopNum;
        public int Size;
        public Matrix World;
    }
}
