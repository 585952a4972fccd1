using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Meridian___New_World.Engine
{
    /// <summary>
    /// Terrain heights: one sample per tile corner of the 128 x 128 tile map, CellSize (64) world
    /// units apart, stored row by row (index z * Size + x, the map editor's layout). Tile (x, z)
    /// stands at world (x * 64, z * 64), the conversion MapLoader, Dropship and the units use.
    /// </summary>
    public class HeightMap
    {
        public const int Size = 128;
        public const float CellSize = 64f;

        public float[] Heights = new float[Size * Size];

        /// <summary>
        /// The stored height of sample (x, z); indices outside the map take the nearest edge.
        /// </summary>
        public float HeightAtPixel(int x, int z)
        {
            x = MathHelper.Clamp(x, 0, Size - 1);
            z = MathHelper.Clamp(z, 0, Size - 1);
            return Heights[z * Size + x];
        }

        /// <summary>
        /// The height at world position (x, z), blended bilinearly from the four samples around
        /// it. For example, halfway between samples of 0 and 100 gives 50.
        /// </summary>
        public float HeightAt(float x, float z)
        {
            float fx = MathHelper.Clamp(x / CellSize, 0, Size - 1);
            float fz = MathHelper.Clamp(z / CellSize, 0, Size - 1);
            int ix = Math.Min((int)fx, Size - 2);
            int iz = Math.Min((int)fz, Size - 2);
            float u = fx - ix;
            float v = fz - iz;

            float top = MathHelper.Lerp(Heights[iz * Size + ix], Heights[iz * Size + ix + 1], u);
            float bottom = MathHelper.Lerp(Heights[(iz + 1) * Size + ix], Heights[(iz + 1) * Size + ix + 1], u);
            return MathHelper.Lerp(top, bottom, v);
        }
    }

    /// <summary>
    /// The map's ground: a mesh through the height samples, coloured by tileset and by the
    /// terrain layer of each tile (Main.Colors) and shaded by slope. There are no terrain
    /// textures or terrain shaders in the game's content, so it is drawn plainly with a
    /// BasicEffect, darkened by the fog texture passed to Draw (one texel per tile).
    /// </summary>
    public class Terrain
    {
        public HeightMap TerrainHeightMap = new HeightMap();
        public float TerrainSize = HeightMap.Size * HeightMap.CellSize;
        public BoundingSphere TerrainBoundingSphere;

        // Four layer colours per tileset: Nature, Desert, Winter, Interior, Complex.
        static readonly Color[][] Palettes =
        {
            new[] { new Color(86, 120, 58), new Color(110, 95, 70), new Color(128, 128, 120), new Color(70, 100, 50) },
            new[] { new Color(200, 170, 110), new Color(180, 140, 90), new Color(150, 130, 110), new Color(210, 190, 140) },
            new[] { new Color(230, 235, 240), new Color(190, 200, 210), new Color(140, 140, 150), new Color(210, 220, 230) },
            new[] { new Color(110, 110, 115), new Color(90, 90, 95), new Color(130, 125, 120), new Color(70, 70, 75) },
            new[] { new Color(80, 85, 90), new Color(60, 65, 70), new Color(100, 100, 105), new Color(120, 110, 90) },
        };

        Game game;
        Main aMain;
        public int PaletteID;
        VertexBuffer vertexBuffer;
        IndexBuffer indexBuffer;
        BasicEffect effect;

        public Terrain(Game game, Main aMain)
        {
            this.game = game;
            this.aMain = aMain;
        }

        /// <summary>
        /// Rebuilds the mesh from the current heights and terrain layers.
        /// </summary>
        public void GenerateVertices()
        {
            const int S = HeightMap.Size;
            HeightMap h = TerrainHeightMap;
            Vector3 light = Vector3.Normalize(new Vector3(-1f, 2f, -1f));
            VertexPositionColorTexture[] vertices = new VertexPositionColorTexture[S * S];
            float sum = 0;

            for (int z = 0; z < S; z++)
            {
                for (int x = 0; x < S; x++)
                {
                    float y = h.HeightAtPixel(x, z);
                    sum += y;
                    Vector3 normal = Vector3.Normalize(new Vector3(
                        h.HeightAtPixel(x - 1, z) - h.HeightAtPixel(x + 1, z),
                        2 * HeightMap.CellSize,
                        h.HeightAtPixel(x, z - 1) - h.HeightAtPixel(x, z + 1)));
                    float shade = 0.45f + 0.55f * Math.Max(0f, Vector3.Dot(normal, light));
                    Color layer = Palettes[PaletteID][aMain.Colors[x, z] % 4];
                    vertices[z * S + x] = new VertexPositionColorTexture(
                        new Vector3(x * HeightMap.CellSize, y, z * HeightMap.CellSize),
                        new Color(layer.ToVector3() * shade), new Vector2((x + 0.5f) / S, (z + 0.5f) / S));
                }
            }

            int[] indices = new int[(S - 1) * (S - 1) * 6];
            int n = 0;
            for (int z = 0; z < S - 1; z++)
            {
                for (int x = 0; x < S - 1; x++)
                {
                    int i = z * S + x;
                    indices[n++] = i;
                    indices[n++] = i + 1;
                    indices[n++] = i + S;
                    indices[n++] = i + 1;
                    indices[n++] = i + S + 1;
                    indices[n++] = i + S;
                }
            }

            GraphicsDevice device = game.GraphicsDevice;
            if (vertexBuffer == null)
            {
                vertexBuffer = new VertexBuffer(device, VertexPositionColorTexture.VertexDeclaration, vertices.Length, BufferUsage.WriteOnly);
                indexBuffer = new IndexBuffer(device, IndexElementSize.ThirtyTwoBits, indices.Length, BufferUsage.WriteOnly);
                indexBuffer.SetData(indices);
                effect = new BasicEffect(device);
                effect.VertexColorEnabled = true;
                effect.TextureEnabled = true;
            }
            vertexBuffer.SetData(vertices);

            TerrainBoundingSphere = new BoundingSphere(
                new Vector3(TerrainSize / 2, sum / (S * S), TerrainSize / 2),
                TerrainSize / 2 * (float)Math.Sqrt(2));
        }

        public void Draw(Matrix world, Matrix view, Matrix projection, Texture2D fog)
        {
            if (vertexBuffer == null)
            {
                return;
            }

            GraphicsDevice device = game.GraphicsDevice;
            BlendState oldBlend = device.BlendState;
            DepthStencilState oldDepth = device.DepthStencilState;
            RasterizerState oldRasterizer = device.RasterizerState;
            device.BlendState = BlendState.Opaque;
            device.DepthStencilState = DepthStencilState.Default;
            device.RasterizerState = RasterizerState.CullNone;

            effect.World = world;
            effect.View = view;
            effect.Projection = projection;
            effect.Texture = fog;
            device.SamplerStates[0] = SamplerState.LinearClamp;
            device.SetVertexBuffer(vertexBuffer);
            device.Indices = indexBuffer;
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Apply();
                device.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, indexBuffer.IndexCount / 3);
            }

            device.BlendState = oldBlend;
            device.DepthStencilState = oldDepth;
            device.RasterizerState = oldRasterizer;
        }
    }
}
