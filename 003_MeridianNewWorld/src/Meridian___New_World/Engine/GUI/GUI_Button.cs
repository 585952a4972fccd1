using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Meridian___New_World.Engine.GUI
{
    /// <summary>
    /// A 300 by 38 text button: the element's texture with DisplayText centred on it, drawn with
    /// a one-pixel black shadow and faded by Alpha. Tag carries a caller's value (a folder name in
    /// GUI_FolderBrowser).
    /// </summary>
    public class GUI_Button : GUI_Element
    {
        public string DisplayText = "";
        public string Tag;

        public GUI_Button(Game game, Main aMain, Vector2 aPos)
            : base(game, aMain, aPos)
        {
            // Callers centre the button on 150 (GUI_OKWindow, GUI_TextWindow) and shrink it to
            // 254 by Size.Y - 4 = 34 (GUI_SaveWindow), the 254x34 of the screens' own buttons.
            Size = new Vector2(300, 38);
        }

        protected override void LoadContent()
        {
            LoadTex("Textures\\GUI\\Window\\Blue\\Button", "Textures\\GUI\\Window\\Blue\\Button_Lit");
            base.LoadContent();
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            Vector2 TextSize = Font.MeasureString(DisplayText);
            Vector2 TextPos = new Vector2((int)(Pos.X + Size.X / 2 - TextSize.X / 2), (int)(Pos.Y + Size.Y / 2 - TextSize.Y / 2));
            aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            aMain.spriteBatch.DrawString(Font, DisplayText, TextPos + Vector2.One, new Color(0, 0, 0, (int)Alpha));
            aMain.spriteBatch.DrawString(Font, DisplayText, TextPos, new Color((int)Alpha, (int)Alpha, (int)Alpha, (int)Alpha));
            aMain.spriteBatch.End();
        }
    }
}
