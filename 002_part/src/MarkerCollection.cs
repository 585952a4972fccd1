using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// The players' start markers. Positions holds each marker's world x and z (Y is z); the map
/// file keeps them as cells, x / 64 and y / 64 rounded (MapEditor.ExportLines).
/// </summary>
public sealed class MarkerCollection : DrawableGameComponent
{
    public List<Vector2> Positions = new List<Vector2>();
    private MapEditor editor;

    public MarkerCollection(Game game, MapEditor editor)
        : base(game)
    {
        this.editor = editor;
    }

    public void AddPlacement(Vector3 position)
    {
        Positions.Add(new Vector2(position.X, position.Z));
    }

    /// <summary>
    /// Returns the first marker that stands on the same cell as the position, rounding both to
    /// cells as the map file does, or -1 for none.
    /// </summary>
    public int PlacementTouch(Vector3 position)
    {
        float tile = editor.MapView.Terrain.GetTileSize();
        for (int i = 0; i < Positions.Count; i++)
        {
            if (Convert.ToInt32(Positions[i].X / tile) == Convert.ToInt32(position.X / tile) && Convert.ToInt32(Positions[i].Y / tile) == Convert.ToInt32(position.Z / tile))
            {
                return i;
            }
        }
        return -1;
    }

    public void Clear()
    {
        Positions.Clear();
    }

    /// <summary>
    /// Writes each marker's number (1 for the first) where it stands on the terrain.
    /// </summary>
    public override void Draw(GameTime gameTime)
    {
        editor.Painter.Begin();
        for (int i = 0; i < Positions.Count; i++)
        {
            Vector3 ground = new Vector3(Positions[i].X, editor.MapView.Terrain.GetHeightMap().Sample(Positions[i].X, Positions[i].Y), Positions[i].Y);
            Vector3 screen = GraphicsDevice.Viewport.Project(ground * editor.worldScale, editor.Camera.Projection, editor.Camera.View, Matrix.Identity);
            if (screen.Z > 0f && screen.Z < 1f)
            {
                string label = Convert.ToString(i + 1);
                Vector2 size = editor.LabelFont.MeasureString(label);
                editor.Painter.DrawString(editor.LabelFont, label, new Vector2(screen.X - size.X / 2f, screen.Y - size.Y / 2f), Color.Yellow);
            }
        }
        editor.Painter.End();
        base.Draw(gameTime);
    }
}
