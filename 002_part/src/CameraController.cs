/*
 * Drives a tilted top-down editor camera over the terrain. PlaceCamera centres Focus on the map at
 * heightOffset above the sampled ground and sets Projection. Each Update then turns held arrow or
 * WASD keys into velocity with inertia, moves Focus in X and Z, rebuilds View and derives the tile
 * under Focus.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

public sealed class CameraController : DrawableGameComponent {

	public Matrix View;
	public Matrix Projection;
	/// <summary>
	/// World units added to Focus on each Update; they are not scaled by elapsed time when applied.
	/// </summary>
	private float velocityX;
	private float velocityZ;
	public int TileX;
	public int TileZ;
	public Vector3 Focus;
	private int heightOffset;
	private MapEditor editor;

	public CameraController(Game game, MapEditor mapEditor, int offset) : base(game) {
		heightOffset = offset;
		editor = mapEditor;
	}

	public void SetLookAt(Vector3 eye, Vector3 lookTarget, Vector3 upVector) {
		View = Matrix.CreateLookAt(eye, lookTarget, upVector);
	}

	public void ResetVelocity() {
		velocityX = 0f;
		velocityZ = 0f;
	}

	public void PlaceCamera() {
		base.Initialize();
		Focus.X = (editor.MapView.Terrain.GetWorldSize() / 2f);
		Focus.Z = (editor.MapView.Terrain.GetWorldSize() / 2f);
		Focus.Y = editor.MapView.Terrain.GetHeightMap().Sample(Focus.X, Focus.Z) + (float)heightOffset;
		Projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(55f), base.GraphicsDevice.Viewport.AspectRatio, 1f, editor.MapView.Terrain.yg().Radius * 2f);
		SetLookAt(Focus, new Vector3(Focus.X, Focus.Y - 700f, Focus.Z - 500f), Vector3.Up);
	}

	public override void Update(GameTime gameTime) {
		KeyboardState state = Keyboard.GetState();
		float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
		// While editor.Tools.NameBoxOpen is set, keys are ignored but existing velocity still decays.
		if (!editor.Tools.NameBoxOpen) {
			if (state.IsKeyDown(Keys.Right) || state.IsKeyDown(Keys.D)) {
				// The cap is checked before adding, so at 60 fps, where each step is 2, a velocity
				// of 19 ends at 21.
				if (velocityX < 20f) {
					velocityX += 2f * elapsed * 60f;
				}
			}
			if (state.IsKeyDown(Keys.Left) || state.IsKeyDown(Keys.A)) {
				if (velocityX > -20f) {
					velocityX -= 2f * elapsed * 60f;
				}
			}
			if (state.IsKeyDown(Keys.Up) || state.IsKeyDown(Keys.W)) {
				if (velocityZ > -20f) {
					velocityZ -= 2f * elapsed * 60f;
				}
			}
			if (state.IsKeyDown(Keys.Down) || state.IsKeyDown(Keys.S)) {
				if (velocityZ < 20f) {
					velocityZ += 2f * elapsed * 60f;
				}
			}
		}
		// Decay of 0.75 per 60 fps frame runs even while a key is held, so net acceleration is
		// 1.25 per frame; each clamp stops the value at zero rather than flipping its sign.
		if (velocityX > 0f) {
			velocityX -= 0.75f * elapsed * 60f;
			if (velocityX < 0f) {
				velocityX = 0f;
			}
		}
		if (velocityX < 0f) {
			velocityX += 0.75f * elapsed * 60f;
			if (velocityX > 0f) {
				velocityX = 0f;
			}
		}
		if (velocityZ > 0f) {
			velocityZ -= 0.75f * elapsed * 60f;
			if (velocityZ < 0f) {
				velocityZ = 0f;
			}
		}
		if (velocityZ < 0f) {
			velocityZ += 0.75f * elapsed * 60f;
			if (velocityZ > 0f) {
				velocityZ = 0f;
			}
		}
		Focus.X += velocityX;
		Focus.Z += velocityZ;
		if (Focus.Y < 5000f) {
			View = Matrix.CreateLookAt(Focus, new Vector3(Focus.X, Focus.Y - 700f, Focus.Z - 500f), Vector3.Up);
		}
		// Above 5000 the look target sits only 1 unit toward -Z, giving an almost straight-down
		// view.
		if (Focus.Y > 5000f) {
			View = Matrix.CreateLookAt(Focus, new Vector3(Focus.X, Focus.Y - 700f, Focus.Z - 1f), Vector3.Up);
		}
		// Truncation toward zero: Focus.X 130 with tile size 64 gives tile 2.
		TileX = (int)(Focus.X / (float)editor.MapView.Terrain.GetTileSize());
		TileZ = (int)(Focus.Z / (float)editor.MapView.Terrain.GetTileSize());
		base.Update(gameTime);
	}
}
