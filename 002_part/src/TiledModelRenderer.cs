/*
 * Draws copies of one textured model, one per terrain tile, around Origin to show the brush
 * footprint, using the editor camera's View and Projection. Without placement the grid is a square
 * brushWidth wide. With placement it is brushWidth by brushHeight, and an even side gets one more
 * tile on the negative side of Origin than on the positive side.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

public sealed class TiledModelRenderer : DrawableGameComponent {

	public Vector3 Origin;
	private Model model;
	private Texture2D texture;
	private MapEditor editor;

	public TiledModelRenderer(Game game, MapEditor mapEditor) : base(game) {
		editor = mapEditor;
	}

	public override void Initialize() {
		base.Initialize();
	}

	protected override void LoadContent() {
		model = base.Game.Content.Load<Model>(StringResolver.ResolveString(647250966));
		texture = base.Game.Content.Load<Texture2D>(StringResolver.ResolveString(647251089));
		base.LoadContent();
	}

	public override void Update(GameTime gameTime) {
		base.Update(gameTime);
	}

	private void DrawTile(int column, int row) {
		foreach (ModelMesh mesh in model.Meshes) {
			foreach (BasicEffect effect in mesh.Effects) {
				Vector3 vector = Origin;
				vector.X += (float)column * editor.MapView.Terrain.GetTileSize();
				vector.Z += (float)row * editor.MapView.Terrain.GetTileSize();
				// Each copy is turned 90° about X, then moved by tile index × tile size in X and
				// Z; the foreach casts every mesh effect to BasicEffect.
				effect.World = Matrix.CreateRotationX(MathHelper.ToRadians(90f)) * Matrix.CreateTranslation(vector);
				effect.TextureEnabled = true;
				effect.Texture = texture;
				effect.View = editor.Camera.View;
				effect.Projection = editor.Camera.Projection;
			}
			mesh.Draw();
		}
	}

	public override void Draw(GameTime gameTime) {
		// The blend state is set on the device and stays in force after Draw returns.
		base.GraphicsDevice.BlendState = BlendState.AlphaBlend;
		if (!editor.PlacementEnabled) {
			// Indices run from -w/2 to w/2 inclusive, so width 3 draws tiles -1..1 in both
			// directions.
			for (int i = -editor.brushWidth / 2; i <= editor.brushWidth / 2; i++) {
				for (int j = -editor.brushWidth / 2; j <= editor.brushWidth / 2; j++) {
					foreach (ModelMesh mesh in model.Meshes) {
						foreach (BasicEffect effect in mesh.Effects) {
							Vector3 vector = Origin;
							vector.X += (float)i * editor.MapView.Terrain.GetTileSize();
							vector.Z += (float)j * editor.MapView.Terrain.GetTileSize();
							effect.World = Matrix.CreateRotationX(MathHelper.ToRadians(90f)) * Matrix.CreateTranslation(vector);
							effect.TextureEnabled = true;
							effect.Texture = texture;
							effect.View = editor.Camera.View;
							effect.Projection = editor.Camera.Projection;
						}
						mesh.Draw();
					}
				}
			}
		}
		if (editor.PlacementEnabled) {
			// Each count ends as the odd side minus one or as the even side itself: width 5 gives
			// columns 4 and x from -2 to 2, while width 4 gives columns 4 and x from -2 to 1, four
			// tiles.
			int columns = editor.brushWidth - 1;
			int rows = editor.brushHeight - 1;
			bool evenColumns = false;
			bool evenRows = false;
			if (editor.IsEven(editor.brushWidth)) {
				columns++;
				evenColumns = true;
			}
			if (editor.IsEven(editor.brushHeight)) {
				rows++;
				evenRows = true;
			}
			// The four parity branches are mutually exclusive, so exactly one grid is drawn.
			if (!evenColumns && !evenRows) {
				for (int x = -columns / 2; x <= columns / 2; x++) {
					for (int z = -rows / 2; z <= rows / 2; z++) {
						this.DrawTile(x, z);
					}
				}
			}
			if (evenColumns) {
				if (evenRows) {
					for (int x = -columns / 2; x < columns / 2; x++) {
						for (int z = -rows / 2; z < rows / 2; z++) {
							this.DrawTile(x, z);
						}
					}
				}
			}
			if (!evenColumns) {
				if (evenRows) {
					for (int x = -columns / 2; x <= columns / 2; x++) {
						for (int z = -rows / 2; z < rows / 2; z++) {
							this.DrawTile(x, z);
						}
					}
				}
			}
			if (evenColumns && !evenRows) {
				for (int x = -columns / 2; x < columns / 2; x++) {
					for (int z = -rows / 2; z <= rows / 2; z++) {
						this.DrawTile(x, z);
					}
				}
			}
		}
		base.Draw(gameTime);
	}
}
