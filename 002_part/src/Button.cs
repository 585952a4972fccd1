/*
 * Command button that draws a centred label on top of the base drawing, plus a pressed overlay
 * while the left mouse button is held over it. Update decides the pressed state that Draw then
 * reads, and loads the textures if LoadContent has not yet run.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

/// <summary>
/// Defines a generic command button element;
/// </summary>
public sealed class Button : ImageButton {
    
    public string Text;
    
    public string Hint;

    private Texture2D pressedTexture;

    public bool IsActive;

    private bool isPressed;

    private int loadedVersion;

    public Button(Game game, MapEditor world, Vector2 position) : base(game, world, position) {
        Size = new Vector2(210, 38);
    }

    public override void Initialize() {
        Text = StringResolver.ResolveString(647240163);
        base.Initialize();
    }

    private void LoadButtonTextures() {
        LoadTextures(StringResolver.ResolveString(647253543), StringResolver.ResolveString(647253512));
        pressedTexture = this.Game.Content.Load<Texture2D>(StringResolver.ResolveString(647253741));
    }

    protected override void LoadContent() {
        loadedVersion = 1;
        LoadButtonTextures();
        base.LoadContent();
    }

    public override void Update(GameTime gameTime) {
        // Reset every frame, so the overlay shows only while the pointer hovers and the left
        // button is still held.
        isPressed = false;
        if (IsHovered) {
            if (Mouse.GetState().LeftButton == ButtonState.Pressed) {
                isPressed = true;
            }
        }

        // loadedVersion stays 0 until LoadContent sets it to 1, so an Update that comes before
        // LoadContent loads the textures here instead.
        if (loadedVersion != 1) {
            loadedVersion = 1;
            LoadButtonTextures();
        }

        base.Update(gameTime);
    }

    public override void Draw(GameTime gameTime) {
        Vector2 textSize = World.LabelFont.MeasureString(Text);
        
        // Centres the label: with the default width of 210 and a text 100 wide, textX is
        // Position.X + 105 - 50 = Position.X + 55.
        float textX = Position.X + Size.X / 2 - textSize.X / 2;
        
        float textY = Position.Y + Size.Y / 2 - textSize.Y / 2 + 1;

        // Base drawing comes first so the overlay and label land on top, and the label follows the
        // overlay so it stays visible.
        base.Draw(gameTime);

        World.Painter.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

        if (isPressed) {
            World.Painter.Draw(pressedTexture,
                           new Rectangle((int)Position.X, (int)Position.Y,   (int)Size.X,   (int)Size.Y),
                           Color.White);
        }

        World.Painter.DrawString(World.LabelFont, Text, new Vector2(textX,   textY), Color.White);

        World.Painter.End();
    }
}
