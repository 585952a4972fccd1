using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

/// <summary>
/// The editor's map view: it holds the terrain, follows the mouse with the map cursor and hands
/// the editor's overview texture to the terrain. The terrain itself is drawn by TerrainComponent.
/// </summary>
public sealed class MapRenderer : DrawableGameComponent
{
    public Terrain Terrain;
    public MapCursor Cursor;
    // Set while the right-hand column of command buttons is open; the cursor then stays put while
    // the mouse is over that column (its buttons sit 215 pixels from the right edge).
    public bool MenuOpen;
    // The grid, brush or blocked-cell overview laid over the terrain (MapEditor.OverviewTarget).
    public Texture2D GridOverlay;
    private CameraController camera;
    private MapEditor editor;

    public MapRenderer(Game game, GraphicsDevice device, CameraController camera, MapEditor editor)
        : base(game)
    {
        this.camera = camera;
        this.editor = editor;
        Terrain = new Terrain(device);
        Terrain.Sun = editor.SunLight;
        Cursor = new MapCursor();
    }

    public void UpdateOverlay()
    {
        GridOverlay = editor.OverviewTarget;
    }

    public void SetTexturePack(string pack)
    {
        Terrain.Texture = Game.Content.Load<Texture2D>(pack);
    }

    /// <summary>
    /// Puts the cursor where the mouse ray meets the terrain: the ray is walked in steps of a
    /// quarter cell until it is under the surface, then halved down to the crossing point.
    /// </summary>
    public override void Update(GameTime gameTime)
    {
        MouseState mouse = Mouse.GetState();
        Viewport viewport = GraphicsDevice.Viewport;
        if (!(MenuOpen && mouse.X > viewport.Width - 215))
        {
            Vector3 near = viewport.Unproject(new Vector3(mouse.X, mouse.Y, 0f), camera.Projection, camera.View, Matrix.Identity);
            Vector3 far = viewport.Unproject(new Vector3(mouse.X, mouse.Y, 1f), camera.Projection, camera.View, Matrix.Identity);
            Vector3 direction = Vector3.Normalize(far - near);
            float length = Vector3.Distance(near, far);
            float step = Terrain.GetCellSize() / 4f;
            HeightMap heights = Terrain.GetHeightMap();
            for (float t = step; t < length; t += step)
            {
                Vector3 point = near + direction * t;
                if (point.X < 0f || point.Z < 0f || point.X >= Terrain.GetWorldSize() || point.Z >= Terrain.GetWorldSize())
                {
                    continue;
                }
                if (point.Y <= heights.Sample(point.X, point.Z))
                {
                    float above = t - step;
                    float below = t;
                    for (int i = 0; i < 8; i++)
                    {
                        float middle = (above + below) / 2f;
                        Vector3 probe = near + direction * middle;
                        if (probe.Y <= heights.Sample(probe.X, probe.Z))
                        {
                            below = middle;
                        }
                        else
                        {
                            above = middle;
                        }
                    }
                    point = near + direction * below;
                    point.Y = heights.Sample(point.X, point.Z);
                    Cursor.Position = point;
                    break;
                }
            }
        }
        base.Update(gameTime);
    }
}

/// <summary>
/// The point of the terrain under the mouse, in world units.
/// </summary>
public sealed class MapCursor
{
    public Vector3 Position;
}

/// <summary>
/// The editor's terrain: a 128 x 128 height map with 64 world units per cell (the editor's grids,
/// overlays and map files are 128 x 128, and it converts cells to world units at 64), kept as a lit
/// mesh. Heights run from 0 to 4096; a flat new map stands at 2048, the height the editor treats as
/// free ground.
/// </summary>
public sealed class Terrain
{
    private const int Cells = 128;
    private const int TileSize = 64;
    private GraphicsDevice device;
    private HeightMap heightMap;
    private VertexBuffer vertices;
    private VertexBuffer overlayVertices;
    private IndexBuffer indices;
    private BasicEffect effect;
    // The ground texture (TerrainComponent's, or the texture pack's once one is chosen).
    public Texture2D Texture;
    // One pixel per cell: the cell types painted red, green and blue (MapEditor.RenderTerrainMap).
    public Texture2D OverlayTexture;
    public DirectionalLight Sun;

    public Terrain(GraphicsDevice device)
    {
        this.device = device;
        heightMap = new HeightMap(Cells, TileSize, 0f, 4096f);
        heightMap.Reset();
        effect = new BasicEffect(device);
        short[] list = new short[(Cells - 1) * (Cells - 1) * 6];
        int n = 0;
        for (int z = 0; z < Cells - 1; z++)
        {
            for (int x = 0; x < Cells - 1; x++)
            {
                list[n++] = (short)(z * Cells + x);
                list[n++] = (short)(z * Cells + x + 1);
                list[n++] = (short)((z + 1) * Cells + x);
                list[n++] = (short)(z * Cells + x + 1);
                list[n++] = (short)((z + 1) * Cells + x + 1);
                list[n++] = (short)((z + 1) * Cells + x);
            }
        }
        indices = new IndexBuffer(device, IndexElementSize.SixteenBits, list.Length, BufferUsage.WriteOnly);
        indices.SetData(list);
        RebuildMesh();
    }

    public int GetTileSize() { return TileSize; }
    public int GetCellSize() { return heightMap.GetCellSize(); }
    public int GetChunkSize() { return TileSize; }
    public float GetWorldSize() { return Cells * TileSize; }
    public HeightMap GetHeightMap() { return heightMap; }

    // The sphere around the whole map; the camera's far plane is twice its radius.
    public BoundingSphere yg()
    {
        float half = GetWorldSize() / 2f;
        return new BoundingSphere(new Vector3(half, heightMap.GetMaxHeight() / 2f, half), half * (float)Math.Sqrt(2.0));
    }

    /// <summary>
    /// Builds the mesh from the current heights: one vertex per cell, with the ground texture
    /// repeated once per cell and the overlay spread once over the map.
    /// </summary>
    public void RebuildMesh()
    {
        VertexPositionNormalTexture[] ground = new VertexPositionNormalTexture[Cells * Cells];
        VertexPositionNormalTexture[] overlay = new VertexPositionNormalTexture[Cells * Cells];
        for (int z = 0; z < Cells; z++)
        {
            for (int x = 0; x < Cells; x++)
            {
                Vector3 normal;
                heightMap.ComputeNormal(x, z, out normal);
                Vector3 position = new Vector3(x * TileSize, heightMap.GetHeight(x, z), z * TileSize);
                ground[z * Cells + x] = new VertexPositionNormalTexture(position, normal, new Vector2(x, z));
                overlay[z * Cells + x] = new VertexPositionNormalTexture(position, normal, new Vector2(x / (float)Cells, z / (float)Cells));
            }
        }
        if (vertices == null)
        {
            vertices = new VertexBuffer(device, typeof(VertexPositionNormalTexture), ground.Length, BufferUsage.WriteOnly);
            overlayVertices = new VertexBuffer(device, typeof(VertexPositionNormalTexture), overlay.Length, BufferUsage.WriteOnly);
        }
        vertices.SetData(ground);
        overlayVertices.SetData(overlay);
    }

    // The heights changed (generated or brushed): the same rebuild.
    public void Rebuild()
    {
        RebuildMesh();
    }

    // Back to a flat map at half the height range.
    public void Reset()
    {
        heightMap.Reset();
        RebuildMesh();
    }

    public void ScaleHeights(float factor)
    {
        float[] heights = heightMap.GetHeights();
        for (int i = 0; i < heights.Length; i++)
        {
            heights[i] *= factor;
        }
        RebuildMesh();
    }

    /// <summary>
    /// Draws the ground lit by the sun, then the cell-type overlay and the given overview (grid,
    /// brush or blocked cells) blended over it.
    /// </summary>
    public void DrawTerrain(Matrix world, Matrix view, Matrix projection, Texture2D overview)
    {
        device.Indices = indices;
        device.DepthStencilState = DepthStencilState.Default;
        device.RasterizerState = RasterizerState.CullNone;
        effect.World = world;
        effect.View = view;
        effect.Projection = projection;
        effect.TextureEnabled = true;
        effect.Alpha = 1f;

        effect.LightingEnabled = Sun != null;
        if (Sun != null)
        {
            effect.AmbientLightColor = new Vector3(0.5f);
            effect.DirectionalLight0.Enabled = true;
            effect.DirectionalLight0.Direction = Vector3.Normalize(Sun.Direction);
            effect.DirectionalLight0.DiffuseColor = Sun.DiffuseColor * Sun.Intensity / 4f;
        }
        device.BlendState = BlendState.Opaque;
        device.SamplerStates[0] = SamplerState.LinearWrap;
        DrawPass(vertices, Texture);

        effect.LightingEnabled = false;
        device.DepthStencilState = DepthStencilState.DepthRead;
        device.SamplerStates[0] = SamplerState.PointClamp;
        device.BlendState = BlendState.AlphaBlend;
        effect.Alpha = 0.35f;
        DrawPass(overlayVertices, OverlayTexture);

        effect.Alpha = 0.3f;
        DrawPass(overlayVertices, overview);

        device.BlendState = BlendState.Opaque;
        device.DepthStencilState = DepthStencilState.Default;
    }

    private void DrawPass(VertexBuffer buffer, Texture2D texture)
    {
        if (texture == null)
        {
            return;
        }
        effect.Texture = texture;
        device.SetVertexBuffer(buffer);
        foreach (EffectPass pass in effect.CurrentTechnique.Passes)
        {
            pass.Apply();
            device.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, indices.IndexCount / 3);
        }
    }
}
