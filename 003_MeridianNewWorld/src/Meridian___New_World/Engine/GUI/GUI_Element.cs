using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Meridian___New_World.Engine.GUI
{
    /// <summary>
    /// Base of every window and button: a rectangle at Pos of Size that draws its idle texture,
    /// or its pointed-at texture while the mouse is over it. Update computes PointedAt from
    /// aMain.MX/MY and sets Clicked on a left press over the element. Clicked stays set until
    /// the owner clears it; while Delay counts down no new click is taken.
    /// </summary>
    public class GUI_Element : DrawableGameComponent
    {
        public Main aMain;
        public Vector2 Pos;
        public Vector2 Size;
        public SpriteFont Font;
        public byte Alpha = 255;
        public bool Clicked;
        public bool PointedAt;
        public int Delay;
        public Texture2D aTexture;
        public Texture2D aTexture_PA;

        public GUI_Element(Game game, Main aMain, Vector2 aPos)
            : base(game)
        {
            this.aMain = aMain;
            Pos = aPos;
        }

        protected override void LoadContent()
        {
            Font = Game.Content.Load<SpriteFont>("Fonts\\Font");
            base.LoadContent();
        }

        /// <summary>
        /// Loads the idle texture and the texture shown while pointed at.
        /// </summary>
        public void LoadTex(string idleTexture, string pointedAtTexture)
        {
            aTexture = Game.Content.Load<Texture2D>(idleTexture);
            aTexture_PA = Game.Content.Load<Texture2D>(pointedAtTexture);
        }

        public void Hide()
        {
            Enabled = false;
            Visible = false;
        }

        public void Show()
        {
            Enabled = true;
            Visible = true;
            Alpha = 255;
        }

        public override void Update(GameTime gameTime)
        {
            if (Delay > 0)
            {
                Delay--;
            }

            // Hidden elements (a list row without text, a closed window's button) take no hover
            // and no click.
            PointedAt = Visible
                && aMain.MX >= Pos.X && aMain.MX <= Pos.X + Size.X
                && aMain.MY >= Pos.Y && aMain.MY <= Pos.Y + Size.Y;

            if (PointedAt && Delay <= 0 && Mouse.GetState().LeftButton == ButtonState.Pressed)
            {
                Clicked = true;
            }

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            Texture2D Tex = PointedAt && aTexture_PA != null ? aTexture_PA : aTexture;
            if (Tex != null)
            {
                aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                aMain.spriteBatch.Draw(Tex, new Rectangle((int)Pos.X, (int)Pos.Y, (int)Size.X, (int)Size.Y),
                    new Color((int)Alpha, (int)Alpha, (int)Alpha, (int)Alpha));
                aMain.spriteBatch.End();
            }

            base.Draw(gameTime);
        }
    }
}
