/*
 * Shows a 256 by 256 minimap in the screen's bottom-right corner, built from two render targets.
 * RenderTerrain draws the terrain from a distant camera into a 720 by 720 target and sets
 * _firstDraw. DrawMinimap paints map objects as coloured circles and the camera as an arrow into a
 * transparent overlay. Draw stretches both into the corner, overlay on top, and Update turns a
 * left click there into a new camera focus; both wait until RenderTerrain has run once.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

public sealed class MinimapRenderer : DrawableGameComponent
{
    RenderTarget2D _minimapTexture;
    RenderTarget2D _minimapHorzTexture;
    MapEditor _ui;
    Texture2D _arrowTexture;
    Texture2D _circleTexture;
    /// <summary>
    /// False until RenderTerrain has filled the terrain target; nothing here sets it back to false.
    /// </summary>
    bool _firstDraw;
    SpriteBatch _batch;

    public MinimapRenderer(Game game, MapEditor ui)
        : base(game)
    {
        // Store reference to editor object
        _ui = ui;
    }

    protected override void LoadContent()
    {
        // Create the render targets and a SpriteBatch, which can be used to draw textures.
        _minimapTexture = new RenderTarget2D(GraphicsDevice, 720, 720);
        _minimapHorzTexture = new RenderTarget2D(GraphicsDevice, 256, 256);
        _batch = new SpriteBatch(GraphicsDevice);
        _arrowTexture = Game.Content.Load<Texture2D>("point");

        _circleTexture = Game.Content.Load<Texture2D>("filled_circle");

        base.LoadContent();
    }

    public override void Update(GameTime gameTime)
    {
        var vp = GraphicsDevice.Viewport;
        int w = vp.Width;
        int h = GraphicsDevice.Viewport.Height;

        // move camera based on mouse input
        if (_firstDraw)
        {
            if (Mouse.GetState().LeftButton == ButtonState.Pressed)
            {
                // Together these checks require the cursor strictly inside the corner square from
                // (w - 256, h - 256) to (w, h).
                if (Mouse.GetState().X > (w - 256))
                {
                    if (Mouse.GetState().Y > (h - 256))
                    {
                        if (Mouse.GetState().X < (w))
                        {
                            if (Mouse.GetState().Y < (h))
                            {
                                _ui.Camera.ResetVelocity();
                                // Objects are drawn at two pixels per cell, so a pixel offset
                                // times half the cell size is a world distance: with cell size 16,
                                // a click 100 pixels in gives 800. GetCellSize() / 2 is integer
                                // division, so a cell size of 1 gives 0.
                                _ui.Camera.Focus.X = Mouse.GetState().X - (w - 256);
                                _ui.Camera.Focus.Z = Mouse.GetState().Y - (h - 256) + 15;

                                _ui.Camera.Focus.X *= _ui.MapView.Terrain.GetCellSize() / 2;
                                _ui.Camera.Focus.Z *= _ui.MapView.Terrain.GetCellSize() / 2;
                            }
                        }
                    }
                }
            }
        }

        base.Update(gameTime);
    }

    public void SaveMinimapPng()
    {
        // retrieve the path where minimap texture will be saved
        string path = System.AppContext.BaseDirectory;
        using (System.IO.Stream file = System.IO.File.Create(path + "minimap.png"))
        {
            // Scales the 720 by 720 terrain target down to a 256 by 256 PNG; the object overlay is
            // not included.
            _minimapTexture.SaveAsPng(file,256,256);
        }
    }

    public void DrawMinimap()
    {
        // Set the render target
        GraphicsDevice.SetRenderTarget(_minimapHorzTexture);

        // Transparent, so the terrain shows wherever no circle or arrow is drawn.
        GraphicsDevice.Clear(Color.Transparent);

        // Draw the sprite
        _batch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

        Color objColor = new Color(65, 65, 128);
        foreach (SceneModelComponent obj in _ui.MapObjects)
        {
            if (obj != null)
            {
                objColor = new Color(65, 65, 128);
                if (obj.Level == 2)
                    objColor = new Color(65, 128, 65);
                if (obj.Level == 3)
                    objColor = new Color(128, 65, 65);
                if (obj.Level == 4)
                    objColor = new Color(128, 128, 65);

                // Circle centred on the object's cell at two pixels per cell, with a diameter of
                // three times Scale2: GridX 50 with Scale2 4 gives left 94 and width 12.
                _batch.Draw(_circleTexture, new Rectangle(obj.GridX*2-(int)(obj.Template.Scale2*1.5f),
                    obj.GridZ*2-(int)(obj.Template.Scale2*1.5f), obj.Template.Scale2*3, obj.Template.Scale2*3), objColor);
            }
        }

        // The arrow is centred horizontally on the camera tile, 96 pixels wide in wide view and 80
        // otherwise, with its top 57 pixels above the tile.
        if (_ui.IsWideView)
            _batch.Draw(_arrowTexture, new Rectangle(_ui.Camera.TileX*2 - 48, _ui.Camera.TileZ*2 - 32-25, 96, 64), Color.White);
        if (!_ui.IsWideView)
            _batch.Draw(_arrowTexture, new Rectangle(_ui.Camera.TileX * 2 - 40, _ui.Camera.TileZ * 2 - 32 - 25, 80, 64), Color.White);

        _batch.End();

        // Drop the render target
        GraphicsDevice.SetRenderTarget(null);
    }

    public void RenderTerrain()
    {
        // A 1 degree field of view from 460000 units up gives a nearly parallel top-down view; the
        // target 1 unit toward -Z keeps the look direction from being exactly parallel to the up
        // vector.
        Matrix proj = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(1), 1.0f, 1, 4000000);
        Vector3 up = Vector3.Zero;
        up.X = _ui.MapView.Terrain.GetWorldSize() / 2f - 30f;
        up.Z = _ui.MapView.Terrain.GetWorldSize() / 2f + 630f;


        up.Y = _ui.MapView.Terrain.GetHeightMap().Sample(up.X, up.Z) + 460000f;
        Matrix view = Matrix.CreateLookAt(up, new Vector3(up.X, up.Y-700, up.Z - 1), Vector3.Up);

        // RenderOverview runs before the terrain target is bound, and its OverviewTarget is then
        // handed to DrawTerrain.
        _ui.RenderOverview();

        GraphicsDevice.SetRenderTarget(_minimapTexture);
        GraphicsDevice.Clear(Color.Black);

        _ui.MapView.Terrain.DrawTerrain(Matrix.Identity, view, proj, _ui.OverviewTarget);

        GraphicsDevice.SetRenderTarget(null);
        _firstDraw = true;
    }

    public override void Draw(GameTime gameTime)
    {
        if (_firstDraw)
        {
            var vp = GraphicsDevice.Viewport;
            int w = vp.Width;
            int h = GraphicsDevice.Viewport.Height;

            _batch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            _batch.Draw(_minimapTexture, new Rectangle(w - 256, h - 256, 256, 256), Color.White);
            _batch.Draw(_minimapHorzTexture, new Rectangle(w - 256, h - 256, 256, 256), Color.White);
            _batch.End();
        }

        base.Draw(gameTime);
    }

}
