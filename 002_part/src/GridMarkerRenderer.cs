/*
 * Draws a block of pillar models, one per grid cell from (StartX, StartZ) across CountX by CountZ
 * cells, plus a label over the block's centre. Update rebuilds the label from this marker's index
 * in the editor's Waypoints list. Draw places each pillar at its cell index times the terrain cell
 * size and renders it through the editor camera. It then projects the block centre to screen space
 * and draws the label in white over a one-pixel black shadow.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;

public sealed class GridMarkerRenderer : DrawableGameComponent
{
    
    /// <summary>
    /// After Draw, holds the unscaled position of the last pillar drawn; it keeps its old value
    /// when CountX or CountZ is zero or less.
    /// </summary>
    public Vector3 LastPosition;
    private Model _mdl;
    private Texture2D _texture;
    private MapEditor _ui;
    public string Label;
    public int StartX;
    public int StartZ;
    public int Height;
    public int CountX;
    public int CountZ;


    public GridMarkerRenderer(Game game, MapEditor ui)
        : base(game)
    {
        _ui = ui;
    }

    public override void Initialize()
    {
        base.Initialize();
    }

    protected override void LoadContent()
    {
        _mdl = Game.Content.Load<Model>("pillar");
        _texture = Game.Content.Load<Texture2D>("pillar_t");
        base.LoadContent();
    }

    public override void Update(GameTime gameTime)
    {
        Label = "Obj" + Convert.ToString(_ui.Waypoints.IndexOf(this));

        base.Update(gameTime);
    }

    public override void Draw(GameTime gameTime)
    {
        GraphicsDevice.BlendState = BlendState.Additive;

        int bs = _ui.MapView.Terrain.GetCellSize();
        // Reset to 2048 on every draw, so any value stored in Height beforehand has no effect on
        // placement.
        Height = 2048;

        for (int i = StartX; i < StartX + CountX; ++i)
        {
            for (int j = StartZ; j < StartZ + CountZ; ++j)
            {
                foreach (var mesh in _mdl.Meshes)
                {
                    foreach (BasicEffect effect in mesh.Effects)
                    {
                        var pos = new Vector3(i * bs, Height, j * bs);
                        LastPosition = pos;
                        // Scale the model, turn it 90 degrees about X, then move it; the position
                        // is multiplied by worldScale too, so spacing shrinks with the model.
                        // Example: cell 3, cell size 16, worldScale 0.5 gives X = 24.
                        effect.World = Matrix.CreateScale(_ui.worldScale) * Matrix.CreateRotationX(MathHelper.ToRadians(90)) * Matrix.CreateTranslation(pos*_ui.worldScale);
                        effect.TextureEnabled = true;
                        effect.Texture = _texture;
                        effect.View = _ui.Camera.View;
                        effect.Projection = _ui.Camera.Projection;

                    }

                    mesh.Draw();

                }
            }
        }

        {
            // CountX / 2 is integer division: StartX 4 with CountX 3 puts the label over column 5.
            var tp = GraphicsDevice.Viewport.Project(new Vector3((StartX + CountX / 2) * bs, Height, (StartZ + CountZ / 2) * bs), _ui.Camera.Projection, _ui.Camera.View, Matrix.Identity);

            _ui.Painter.Begin();

            var size = _ui.LabelFont.MeasureString(Label);
            _ui.Painter.DrawString(_ui.LabelFont, Label, new Vector2(tp.X - size.X / 2 + 1, tp.Y - size.Y / 2 + 1), Color.Black);
            _ui.Painter.DrawString(_ui.LabelFont, Label, new Vector2(tp.X - size.X / 2, tp.Y - size.Y / 2), Color.White);

            _ui.Painter.End();

            base.Draw(gameTime);
        }
    }

}
