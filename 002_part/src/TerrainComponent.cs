using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// Draws the map view's terrain from the editor's camera each frame, with its own ground texture
/// until a texture pack is chosen, and the map view's overview laid over it.
/// </summary>
public sealed class TerrainComponent : DrawableGameComponent
{
    private string asset;
    private Texture2D texture;
    private MapEditor editor;

    public TerrainComponent(Game game, string asset)
        : base(game)
    {
        this.asset = asset;
        editor = (MapEditor)game;
    }

    protected override void LoadContent()
    {
        texture = Game.Content.Load<Texture2D>(asset);
        base.LoadContent();
    }

    public void DrawTerrain()
    {
        // The frame's drawing starts here, so the view is cleared first.
        GraphicsDevice.Clear(Color.Black);
        Terrain terrain = editor.MapView.Terrain;
        if (terrain.Texture == null)
        {
            terrain.Texture = texture;
        }
        terrain.DrawTerrain(Matrix.CreateScale(editor.worldScale), editor.Camera.View, editor.Camera.Projection, editor.MapView.GridOverlay);
    }
}
