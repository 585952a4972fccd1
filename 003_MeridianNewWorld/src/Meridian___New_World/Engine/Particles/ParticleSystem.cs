/*
 * Describes a 36-byte vertex format for particles, and an emitter that produces particles at a
 * steady rate along the path an object moves each frame. The emitter spreads spawn times evenly
 * between its previous and current position, gives every particle the frame's average velocity and
 * passes each one to ParticleSystem.AddParticle. It carries leftover time between frames, so the
 * rate stays steady even when frame times vary.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Engine;


namespace Meridian___New_World.Engine.Particles
{
    /// <summary>
    /// Field offsets are 0 (Short2, 4 bytes), 4 and 16 (Vector3, 12 bytes each), 28 (Color, 4) and
    /// 32 (float, 4), which adds up to SizeInBytes = 36. The two Position elements are told apart
    /// by usage index 0 and 1.
    /// </summary>
    struct ParticleVertex
    {
        public const int SizeInBytes = 36;
        public Short2 Corner;
        public Vector3 Position;
        public Vector3 Velocity;
        public Color Random;
        public float Time;
        public static readonly VertexDeclaration VertexDeclaration = new VertexDeclaration
            (
                new VertexElement(0, VertexElementFormat.Short2, VertexElementUsage.Position, 0),
                new VertexElement(4, VertexElementFormat.Vector3, VertexElementUsage.Position, 1),
                new VertexElement(16, VertexElementFormat.Vector3, VertexElementUsage.Normal, 0),
                new VertexElement(28, VertexElementFormat.Color, VertexElementUsage.Color, 0),
                new VertexElement(32, VertexElementFormat.Single, VertexElementUsage.TextureCoordinate, 0)
            );
    }

    public class ParticleEmitter 
    {
        ParticleSystem particleSystem;

        float timeBetweenParticles;
        float timeLeftOver;

        Vector3 previousPosition;

        public ParticleEmitter(ParticleSystem particleSystem,
                               float particlesPerSecond,
                               Vector3 initialPosition)
        {
            this.particleSystem = particleSystem;

            // For example, 20 per second gives 0.05 s. A rate of 0 gives float infinity, so the
            // spawn loop never runs.
            this.timeBetweenParticles = 1 / particlesPerSecond;

            this.previousPosition = initialPosition;
        }

        public void Update(GameTime gameTime, Vector3 newPosition)
        {
            if (gameTime == null)
            {
                throw new ArgumentNullException("gameTime");
            }

            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // A zero-length frame is skipped so velocity never divides by zero. previousPosition
            // is still updated after it.
            if (elapsedTime > 0)
            {

                Vector3 velocity = (newPosition - this.previousPosition) / elapsedTime;
                float timeToSpend = this.timeLeftOver + elapsedTime;
                // Starting at minus the leftover places the first spawn exactly one interval after
                // the last spawn of the previous frame. With an interval of 0.05, a leftover of
                // 0.02 and a frame of 0.1, spawns land at 0.03 and 0.08 (mu 0.3 and 0.8), and 0.02
                // carries over.
                float currentTime = -this.timeLeftOver;

                while (timeToSpend > this.timeBetweenParticles)
                {
                    currentTime += this.timeBetweenParticles;
                    timeToSpend -= this.timeBetweenParticles;
                    float mu = currentTime / elapsedTime;

                    Vector3 position = Vector3.Lerp(this.previousPosition,
                                                    newPosition, mu);

                    this.particleSystem.AddParticle(position, velocity);
                }

                this.timeLeftOver = timeToSpend;
            }

            this.previousPosition = newPosition;
        }
    }
}
