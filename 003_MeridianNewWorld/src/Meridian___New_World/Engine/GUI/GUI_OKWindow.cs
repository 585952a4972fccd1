/*
 * Shows a one-line message in a fixed 850 by 124 window with a single OK button, and reports the
 * click through ReturnVal. ChangeText sets the message. Display centers the window, resets and
 * places the button, picks the player's window color and shows the window. Update ties the
 * button's visibility to the window and hides both once OK is clicked, while Draw centers the text
 * with a drop shadow. Display reads Btn_OK, which LoadContent creates, so content must be loaded
 * before Display is called.
 */
using Meridian___New_World;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Meridian___New_World.Engine.GUI
{
    public class GUI_OKWindow : GUI_Element
    {

        public GUI_Button Btn_OK;
        string DisplayText;
        /// <summary>
        /// Set to "OK" by Update when the button is clicked; Display does not reset it.
        /// </summary>
        public string ReturnVal;

        public GUI_OKWindow(Game game, Main aMain, Vector2 aPos)
            : base(game, aMain, aPos)
        {
            DisplayText = " ";

            Size = new Vector2(850, 124);
        }

        public void ChangeText(string aDisplayText)
        {
            DisplayText = aDisplayText;
        }

        protected override void LoadContent()
        {
            LoadTex("Textures\\GUI\\Window\\Blue\\Tooltip_Horiz", "Textures\\GUI\\Window\\Blue\\Tooltip_Horiz");

            Viewport gH = base.GraphicsDevice.Viewport;
            int WindowWidth = gH.Width;
            int WindowHeight = base.GraphicsDevice.Viewport.Height;


            Btn_OK = new GUI_Button(base.Game, aMain, new Vector2(Pos.X + Size.X / 2 - 275 - 32, Pos.Y + Size.Y - 48));
            Btn_OK.Initialize();
            Game.Components.Add(Btn_OK);
            Btn_OK.Visible = false;

            base.LoadContent();
        }

        public void Display()
        {
            Viewport gH = base.GraphicsDevice.Viewport;
            int WindowWidth = gH.Width;
            int WindowHeight = base.GraphicsDevice.Viewport.Height;

            // Centers the window using half its size, since 425 is half of 850 and 62 is half of
            // 124. On a 1280 by 720 viewport Pos becomes (215, 298) and the button lands at (490,
            // 374).
            Pos.X = (WindowWidth / 2) - 425;
            Pos.Y = (WindowHeight / 2) - 62;

            // Clearing a click left over from an earlier showing stops Update from closing the
            // window on its first frame.
            Btn_OK.Clicked = false;
            Btn_OK.Pos = new Vector2(Pos.X + Size.X / 2 - 150, Pos.Y + Size.Y - 48);
            Btn_OK.DisplayText = "OK";

            // Blue is loaded first so it stays in place outside a game or for any player other
            // than 2, 3 or 4.
            LoadTex("Textures\\GUI\\Window\\Blue\\Tooltip_Horiz", "Textures\\GUI\\Window\\Blue\\Tooltip_Horiz");
            if (aMain.InGame && aMain.CurrentPlayer == 2) {LoadTex("Textures\\GUI\\Window\\Green\\Tooltip_Horiz", "Textures\\GUI\\Window\\Green\\Tooltip_Horiz"); }
            if (aMain.InGame && aMain.CurrentPlayer == 3) { LoadTex("Textures\\GUI\\Window\\Red\\Tooltip_Horiz", "Textures\\GUI\\Window\\Red\\Tooltip_Horiz"); }
            if (aMain.InGame && aMain.CurrentPlayer == 4) { LoadTex("Textures\\GUI\\Window\\Yellow\\Tooltip_Horiz", "Textures\\GUI\\Window\\Yellow\\Tooltip_Horiz"); }

            Visible = true;
        }

        public override void Update(GameTime gameTime)
        {
            Btn_OK.Visible = Visible;

            // Clicks are ignored while the window is hidden, and the flag is cleared so the same
            // click is not handled twice.
            if (Visible && Btn_OK.Clicked == true)
            {
                Btn_OK.Clicked = false;

                ReturnVal = "OK";

                Visible = false;
            }

            Btn_OK.Update(gameTime);

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            Vector2 v1 = aMain.spriteFont.MeasureString(DisplayText);
            // The text is drawn twice, a black copy one pixel right and down and then white on
            // top, which gives a shadow; it is centered on the window's width, 16 pixels below its
            // top.
            aMain.spriteBatch.DrawString(aMain.spriteFont, DisplayText, new Vector2(Pos.X + (Size.X / 2) - (v1.X / 2) + 1, Pos.Y + 16 + 1), Color.Black);
            aMain.spriteBatch.DrawString(aMain.spriteFont, DisplayText, new Vector2(Pos.X + (Size.X / 2) - (v1.X / 2), Pos.Y + 16), Color.White);

            aMain.spriteBatch.End();

            Btn_OK.Draw(gameTime);
        }
    }
}
