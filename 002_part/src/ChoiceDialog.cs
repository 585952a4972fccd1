/*
 * Two-button modal dialog. LoadContent creates a confirm Button and a cancel Button and adds them
 * as separate game components. ShowDialog clears their click flags and shows the dialog, and each
 * Update copies the dialog's visibility to both buttons and turns a click into SelectedOption
 * before hiding. Draw adds header and footer strips and a centred title over the base image.
 * LoadContent must run before ShowDialog or Update, since both use the buttons.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

/// <summary>
/// Defines a simple modal dialog ui component;
/// </summary>
public sealed class ChoiceDialog : ImageButton {
    private Button confirmButton;

    private Button cancelButton;

    private string title;

    private Texture2D headerTexture;

    private Texture2D footerTexture;
    
    public string SelectedOption;

    public ChoiceDialog(Game game, MapEditor world, Vector2 position) : base(game, world, position) {
        title = StringResolver.ResolveString(647240163);

        // The header and footer in Draw are hard-coded at 600 wide, matching this width.
        Size = new  Vector2(600,   100);
    }

    public void SetTitle(string text) {
        title = text;
    }

    protected override void LoadContent() {
        LoadTextures(StringResolver.ResolveString(647253689),   StringResolver.ResolveString(647253689));
        headerTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647253632));
        footerTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647253860));

        // With a Button width of 210, confirm spans from centre minus 224 to centre minus 14, and
        // cancel spans from centre plus 32 to centre plus 242. Both sit 52 to 90 below the top of
        // a dialog 100 tall.
        confirmButton = new Button(Game, World, new Vector2(Position.X + Size.X / 2f - 192f - 32f,
                                               Position.Y + Size.Y - 48f));

        confirmButton.Initialize();
        // The buttons are drawn after the dialog so they appear on top. They update before it, so
        // a click flagged in a frame is read by this Update in that same frame.
        confirmButton.DrawOrder = DrawOrder + 1;
        confirmButton.UpdateOrder = UpdateOrder - 1;
        Game.Components.Add(confirmButton);
        confirmButton.Text = StringResolver.ResolveString(647235076);

        cancelButton = new Button(Game, World, new Vector2(Position.X + Size.X / 2f + 32f,
                                               Position.Y + Size.Y - 48f));

        cancelButton.Initialize();
        cancelButton.DrawOrder = DrawOrder + 1;
        cancelButton.UpdateOrder = UpdateOrder - 1;
        Game.Components.Add(cancelButton);
        cancelButton.Text = StringResolver.ResolveString(647235281);

        base.LoadContent();
    }

    public void ShowDialog() {
        confirmButton.WasClicked = false;
        cancelButton.WasClicked = false;

        Visible = true;
    }

    public override void Update(GameTime gameTime) {
        confirmButton.Visible = Visible;
        cancelButton.Visible = Visible;

        if (Visible) {
            if (confirmButton.WasClicked) {
                confirmButton.WasClicked = false;
                // SelectedOption takes the same resolved strings as the button labels. If both
                // buttons report a click in one frame, the cancel check runs second and its value
                // wins.
                SelectedOption = StringResolver.ResolveString(647235076);
                Visible = false;
            }

            if (cancelButton.WasClicked) {
                cancelButton.WasClicked = false;
                SelectedOption = StringResolver.ResolveString(647235281);
                Visible = false;
            }
        }

        base.Update(gameTime);
    }

    public override void Draw(GameTime gameTime) {
        base.Draw(gameTime);

        SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

        SpriteBatch.Draw(headerTexture,
                       new Rectangle((int)Position.X, (int)Position.Y - 30,   600,   30),
                       Color.White);

        SpriteBatch.Draw(footerTexture,
                       new Rectangle((int)Position.X, (int)Position.Y + 80,   600,   30),
                       Color.White);

        Vector2 titleSize = World.LabelFont.MeasureString(title);

        SpriteBatch.DrawString(World.LabelFont,
                         title,
                         new Vector2(Position.X + Size.X / 2 - titleSize.X / 2,   Position.Y + 16),
                         Color.White);

        SpriteBatch.End();
    }
}
