/*
 * Runs a 600 by 80 text-entry dialog that owns an OK button and a CANCEL button, both created and
 * registered with Game.Components in LoadContent. While visible, Update edits EnteredText from
 * keyboard changes, limits it to 32 characters and spaces edits with a short countdown. A button
 * click sets StatusText and hides the dialog. Draw renders framing strips and the text with a
 * blinking bar. ResetButtons clears stale clicks and shows the dialog again for the next use.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

public sealed class TextEntryScreen : ImageButton
{
    Texture2D box;
    Texture2D box2;

    private Button okButton;
    private Button noButton;

    public string EnteredText = "";
    public string StatusText;

    // Text input
    private KeyboardState normKeyboard;
    /// <summary>
    /// Edit cooldown in Update calls. Each edit sets it to 3, and it drops by one per visible
    /// Update, so the next edit can happen no sooner than the third Update after.
    /// </summary>
    private int power;

    // Cursor blink
    private int letterWait;
    /// <summary>
    /// Paired with letterWait, this toggles once every 30 Draw calls, so the blink rate follows the
    /// draw rate rather than elapsed time.
    /// </summary>
    private bool cursor;

    public TextEntryScreen(Game game, MapEditor menu, Vector2 position)
        : base(game, menu, position)
    {
        Size = new Vector2(600, 80);
    }

    protected override void LoadContent()
    {
        // The box is the editor's dialog body, as ChoiceDialog draws it; an empty asset name cannot load.
        LoadTextures(StringResolver.ResolveString(647253689), StringResolver.ResolveString(647253689));

        box = Game.Content.Load<Texture2D>("CommandInfo");
        box2 = Game.Content.Load<Texture2D>("CommandBox");

        Viewport viewport = GraphicsDevice.Viewport;
        int screenWidth = viewport.Width;
        int screenHeight = GraphicsDevice.Viewport.Height;

        // As an example, with Position.X = 100 the OK button sits at x = 100 + 300 - 192 - 32 =
        // 176 and CANCEL at x = 100 + 300 + 32 = 432; both sit at Position.Y + 48. The lower
        // UpdateOrder makes the buttons update before this dialog, so WasClicked is already set
        // when Update checks it.
        okButton = new Button(Game, World, new Vector2((Position.X + (Size.X / 2)) - 192 - 32, Position.Y + Size.Y - 32));
        okButton.Initialize();
        okButton.DrawOrder = DrawOrder + 1;
        okButton.UpdateOrder = UpdateOrder - 1;
        Game.Components.Add(okButton);
        okButton.Text = "OK";

        noButton = new Button(Game, World, new Vector2((Position.X + (Size.X / 2)) + 32, Position.Y + Size.Y - 32));
        noButton.Initialize();
        noButton.DrawOrder = DrawOrder + 1;
        noButton.UpdateOrder = UpdateOrder - 1;
        Game.Components.Add(noButton);
        noButton.Text = "CANCEL";

        base.LoadContent();
    }

    public void ResetButtons()
    {
        okButton.WasClicked = false;
        noButton.WasClicked = false;
        Visible = true;
    }

    public override void Update(GameTime gameTime)
    {
        okButton.Visible = Visible;
        noButton.Visible = Visible;

        if (Visible)
        {
            if (power > 0)
                power--;

            // Typing is considered only on a frame whose keyboard state differs from the previous
            // one. Holding a key therefore adds its text once, not every frame.
            if (Keyboard.GetState() != normKeyboard)
            {
                KeyboardState State = Keyboard.GetState();

                if (!State.IsKeyDown(Keys.Back))
                {
                    if (KeyboardTextMapper.GetHeldKeyText() != string.Empty && EnteredText.Length < 32 && power == 0)
                    {
                        string addChar = "";
                        KeyboardTextMapper.TryGetShiftedKeyText(Keyboard.GetState(), normKeyboard, out addChar);

                        EnteredText += addChar;
                        power = 3;
                    }
                }
            }

            KeyboardState newKeyboardState = Keyboard.GetState();
            // Backspace acts only on the frame it goes from up to down, and only when the cooldown
            // is zero. Holding it removes one character, and empty text is left alone.
            if (newKeyboardState.IsKeyDown(Keys.Back) != normKeyboard.IsKeyDown(Keys.Back))
            {
                if (Keyboard.GetState().IsKeyDown(Keys.Back))
                {
                    if (power == 0)
                    {
                        if (EnteredText != null && EnteredText.Length > 0)
                        {
                            EnteredText = EnteredText.Remove(EnteredText.Length - 1);
                            power = 3;
                        }
                    }
                }
            }
            // This is reset on every visible Update. A click's value survives only because the
            // click also hides the dialog, and it stays readable until the dialog is shown again.
            StatusText = "nothing";

            if (okButton.WasClicked)
            {
                okButton.WasClicked = false;
                StatusText = StringResolver.ResolveString(647235290);
                Visible = false;
            }

            if (noButton.WasClicked)
            {
                noButton.WasClicked = false;
                StatusText = StringResolver.ResolveString(647235274);
                Visible = false;
            }
        }

        // This is stored even while the dialog is hidden, so keys pressed before the dialog is
        // shown do not count as a change on its first visible frame.
        normKeyboard = Keyboard.GetState();

        base.Update(gameTime);
    }

    public override void Draw(GameTime gameTime)
    {
        base.Draw(gameTime);

        SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
        SpriteBatch.Draw(box, new Rectangle((int)Position.X, (int)Position.Y - 30, 600, 30), Color.White);
        SpriteBatch.Draw(box2, new Rectangle((int)Position.X, (int)Position.Y + 80, 600, 30), Color.White);
        // The measured "Key Editor" width, not the entered text, fixes where the text starts and
        // how wide the strips above and below it are.
        Vector2 size = Font.MeasureString("Key Editor");
        float x = (Position.X + (Size.X / 2)) - (size.X / 2);
        float y = (Position.Y + 16);
        SpriteBatch.Draw(box, new Rectangle((int)x, (int)y - 10, (int)size.X, 10), Color.White);
        SpriteBatch.Draw(box2, new Rectangle((int)x, (int)y + (int)size.Y, (int)size.X, 10), Color.White);

        // Cursor Characters
        if (letterWait > 0)
        {
            letterWait -= 1;
        }

        // On the first Draw, letterWait is already 0, so the bar turns on immediately. It then
        // stays in each state for 30 draws.
        if (letterWait == 0)
        {
            cursor = !cursor;
            letterWait = 30;
        }

        if (EnteredText != null)
        {
            if (cursor == false)
            {
                SpriteBatch.DrawString(Font, EnteredText, new Vector2(x, y), Color.White);
            }
            else if (cursor == true)
            {
                SpriteBatch.DrawString(Font, EnteredText + "|", new Vector2(x, y), Color.White);
            }
        }
        SpriteBatch.End();
    }
}
