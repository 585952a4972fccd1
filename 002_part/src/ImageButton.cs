/*
 * Draws a textured button that shows its hover texture while the pointer is strictly inside
 * Position to Position + Size, and latches WasClicked on a left press. A click needs the editor's
 * isInputActive flag and clears it, so one press is consumed by one button. While ClickCooldown is
 * above zero, hover and click are suppressed and isInputActive is cleared each frame. LoadTextures
 * and Size must be set before Draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

public class ImageButton : DrawableGameComponent {

	public Texture2D NormalTexture;
	public Texture2D HoverTexture;
	public MapEditor World;
	public Vector2 Position;
	public Vector2 Size;
	public SpriteBatch SpriteBatch;
	public bool IsHovered;
	/// <summary>
	/// Update sets this but never clears it.
	/// </summary>
	public bool WasClicked;
	public int ClickCooldown;
	public SpriteFont Font;

	public ImageButton(Game game, MapEditor editor, Vector2 position) : base(game) {
		World = editor;
		Position = position;
		SpriteBatch = editor.Painter;
	}

	public override void Initialize() {
		base.Initialize();
	}

	protected override void LoadContent() {
		Font = base.Game.Content.Load<SpriteFont>(StringResolver.ResolveString(647253835));
		base.LoadContent();
	}

	public void LoadTextures(string normalAsset, string hoverAsset) {
		NormalTexture = base.Game.Content.Load<Texture2D>(normalAsset);
		HoverTexture = base.Game.Content.Load<Texture2D>(hoverAsset);
	}

	public override void Update(GameTime gameTime) {
		IsHovered = false;
		if (ClickCooldown > 0) {
			ClickCooldown--;
			World.isInputActive = false;
		}
		if (base.Visible && ClickCooldown == 0) {
			MouseState state = Mouse.GetState();
			Vector2 vector = Position;
			// The comparisons are strict, so the edge pixels of the rectangle do not count as
			// hover.
			if ((float)state.X > vector.X && (float)Mouse.GetState().X < vector.X + Size.X) {
				MouseState state2 = Mouse.GetState();
				Vector2 vector2 = Position;
				if ((float)state2.Y > vector2.Y && (float)Mouse.GetState().Y < vector2.Y + Size.Y) {
					IsHovered = true;
				}
			}
			if (IsHovered && Mouse.GetState().LeftButton == ButtonState.Pressed && World.isInputActive) {
				WasClicked = true;
				World.isInputActive = false;
			}
		}
		base.Update(gameTime);
	}

	public override void Draw(GameTime gameTime) {
		SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
		if (!IsHovered) {
			SpriteBatch.Draw(NormalTexture, new Rectangle((int)Position.X, (int)Position.Y, (int)Size.X, (int)Size.Y), Color.White);
		}
		if (IsHovered) {
			SpriteBatch.Draw(HoverTexture, new Rectangle((int)Position.X, (int)Position.Y, (int)Size.X, (int)Size.Y), Color.White);
		}
		SpriteBatch.End();
		base.Draw(gameTime);
	}
}
