using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Meridian___New_World.Engine.Particles
{
    /// <summary>
    /// One kind of particle (flames, smoke, splash...). The game has no particle settings files
    /// or particle shaders, so the settings asset only names the kind: each particle lives for
    /// Duration seconds, moves with the velocity it was added with, grows and fades, and is drawn
    /// as a camera-facing quad in a plain colour (grey for smoke, otherwise a warm flame colour)
    /// with additive blending.
    /// </summary>
    public class ParticleSystem
    {
        const float Duration = 2f;
        const float StartSize = 24f;
        const float EndSize = 64f;

        static readonly Random random = new Random();

        Game game;
        string settingsName;
        List<ParticleVertex> particles;
        float currentTime;
        Matrix view = Matrix.Identity;
        Matrix projection = Matrix.Identity;
        BasicEffect effect;
        Color color;

        public ParticleSystem(Game game, ContentManager content, string settingsName)
        {
            this.game = game;
            this.settingsName = settingsName;
        }

        public void Initialize()
        {
            particles = new List<ParticleVertex>();
            effect = new BasicEffect(game.GraphicsDevice);
            effect.VertexColorEnabled = true;
            color = settingsName.Contains("Smoke") ? new Color(110, 110, 110) : new Color(255, 150, 60);
        }

        public void SetCamera(Matrix view, Matrix projection)
        {
            this.view = view;
            this.projection = projection;
        }

        public void AddParticle(Vector3 position, Vector3 velocity)
        {
            ParticleVertex p = new ParticleVertex();
            p.Position = position;
            p.Velocity = velocity;
            p.Random = new Color(random.Next(256), random.Next(256), random.Next(256), random.Next(256));
            p.Time = currentTime;
            particles.Add(p);
        }

        /// <summary>
        /// Advances the clock and drops the particles older than Duration. Particles are kept in
        /// the order they were added, so the expired ones are at the front.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            currentTime += (float)gameTime.ElapsedGameTime.TotalSeconds;

            int expired = 0;
            while (expired < particles.Count && currentTime - particles[expired].Time >= Duration)
            {
                expired++;
            }
            particles.RemoveRange(0, expired);
        }

        public void Draw(GameTime gameTime)
        {
            if (particles.Count == 0)
            {
                return;
            }

            GraphicsDevice device = game.GraphicsDevice;
            Matrix camera = Matrix.Invert(view);
            VertexPositionColor[] vertices = new VertexPositionColor[particles.Count * 6];

            for (int i = 0; i < particles.Count; i++)
            {
                ParticleVertex p = particles[i];
                float age = currentTime - p.Time;
                float normalizedAge = age / Duration;

                Vector3 center = p.Position + p.Velocity * age;
                // The random byte varies each particle's size between 75% and 125%.
                float size = MathHelper.Lerp(StartSize, EndSize, normalizedAge) * (0.75f + p.Random.R / 510f);
                Vector3 right = camera.Right * (size / 2);
                Vector3 up = camera.Up * (size / 2);
                Color c = color * (1f - normalizedAge);

                vertices[i * 6 + 0] = new VertexPositionColor(center - right + up, c);
                vertices[i * 6 + 1] = new VertexPositionColor(center + right + up, c);
                vertices[i * 6 + 2] = new VertexPositionColor(center - right - up, c);
                vertices[i * 6 + 3] = new VertexPositionColor(center + right + up, c);
                vertices[i * 6 + 4] = new VertexPositionColor(center + right - up, c);
                vertices[i * 6 + 5] = new VertexPositionColor(center - right - up, c);
            }

            BlendState oldBlend = device.BlendState;
            DepthStencilState oldDepth = device.DepthStencilState;
            RasterizerState oldRasterizer = device.RasterizerState;
            device.BlendState = BlendState.Additive;
            device.DepthStencilState = DepthStencilState.DepthRead;
            device.RasterizerState = RasterizerState.CullNone;

            effect.World = Matrix.Identity;
            effect.View = view;
            effect.Projection = projection;
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                device.DrawUserPrimitives(PrimitiveType.TriangleList, vertices, 0, particles.Count * 2);
            }

            device.BlendState = oldBlend;
            device.DepthStencilState = oldDepth;
            device.RasterizerState = oldRasterizer;
        }
    }
}
