/*
 * Shows a yes/no prompt window. LoadContent creates the two buttons, so it must run before
 * Display. Display clears earlier clicks, places the buttons, sets their localized captions, picks
 * a window texture by current player and shows the window. Update keeps the buttons' visibility in
 * step with the window, and on a click it stores "Yes" or "No" in ReturnVal and hides the window.
 * A caller can therefore wait for Visible to turn false and then read ReturnVal.
 */
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;



namespace Meridian___New_World.Engine.GUI
{
    public class GUI_DecisionWindow : GUI_Element
    {
        GUI_Button Btn_Yes;
        GUI_Button Btn_No;

        string DisplayText;

        /// <summary>
        /// Display does not reset this, so it holds the previous answer until one of the buttons is
        /// clicked again.
        /// </summary>
        public string ReturnVal;

        public GUI_DecisionWindow(Game game, Main aMain, Vector2 aPos)
            : base(game, aMain, aPos)
        {
            DisplayText = " ";
            // The button positions in LoadContent and Display are computed from this fixed size.
            Size = new Vector2(650, 100);
        }

        public void ChangeText(string aDisplayText)
        {
            DisplayText = aDisplayText;

        }

        protected override void LoadContent()
        {
            LoadTex("Textures\\GUI\\Window\\Blue\\Tooltip_Horiz",
                    "Textures\\GUI\\Window\\Blue\\Tooltip_Horiz");


            Viewport v = GraphicsDevice.Viewport;
            int width = v.Width;
            int height = v.Height;

                        

            // With Size 650x100, Yes sits at Pos + (325 - 307, 52) = Pos + (18, 52) and No at Pos
            // + (334, 52). Both stay hidden until Display shows the window.
            Btn_Yes = new GUI_Button(Game, aMain, new Vector2(Pos.X + Size.X / 2 - 275f - 32, Pos.Y + Size.Y - 48f));
            Btn_Yes.Initialize();
            Game.Components.Add(Btn_Yes);
            Btn_Yes.Visible = false;


            Btn_No = new GUI_Button(Game, aMain, new Vector2(Pos.X + Size.X / 2 + 9f, Pos.Y + Size.Y - 48f));
            Btn_No.Initialize();
            Game.Components.Add(Btn_No);
            Btn_No.Visible = false;

            


            
            

            base.LoadContent();
        }

        public void Display()
        {
            // Stale clicks are cleared so that a click from an earlier prompt cannot answer this
            // one at once.
            Btn_Yes.Clicked = false;
            Btn_No.Clicked = false;
                        
            // Positions are recomputed on each Display so that changes to Pos after loading are
            // followed.
            Btn_Yes.Pos = new Vector2(Pos.X + Size.X / 2 - 275f - 32, Pos.Y + Size.Y - 48f);
            Btn_No.Pos = new Vector2(Pos.X + Size.X / 2 + 9f, Pos.Y + Size.Y - 48f);           

            Btn_Yes.DisplayText = aMain.Strings.GetString("Yes");
            Btn_No.DisplayText = aMain.Strings.GetString("No");

            // Blue is the default. In game, players 2, 3 and 4 replace it with green, red and
            // yellow, and any other player keeps blue.
            LoadTex("Textures\\GUI\\Window\\Blue\\Tooltip_Horiz",
                    "Textures\\GUI\\Window\\Blue\\Tooltip_Horiz");

            if (aMain.InGame && aMain.CurrentPlayer == 2)
            {
                LoadTex("Textures\\GUI\\Window\\Green\\Tooltip_Horiz",
                        "Textures\\GUI\\Window\\Green\\Tooltip_Horiz");
            }

            if (aMain.InGame && aMain.CurrentPlayer == 3)
            {
                LoadTex("Textures\\GUI\\Window\\Red\\Tooltip_Horiz",
                        "Textures\\GUI\\Window\\Red\\Tooltip_Horiz");
            }

            if (aMain.InGame && aMain.CurrentPlayer == 4)
            {
                LoadTex("Textures\\GUI\\Window\\Yellow\\Tooltip_Horiz",
                        "Textures\\GUI\\Window\\Yellow\\Tooltip_Horiz");
            }

            Visible = true;


        }

        public override void Update(GameTime gameTime)
        {
            // Hiding the window here also hides the buttons on the next frame.
            Btn_Yes.Visible = Visible;
            Btn_No.Visible = Visible;


            if (Visible)
            {
                // If both buttons report a click in the same frame, No is checked last, so
                // ReturnVal ends up "No".
                if (Btn_Yes.Clicked)
                {
                    Btn_Yes.Clicked = false;
                    ReturnVal = "Yes";
                    Visible = false;
                    
                }
                if (Btn_No.Clicked)
                {
                    Btn_No.Clicked = false;
                    ReturnVal = "No";
                    Visible = false;
                }
            }

            Btn_Yes.Update(gameTime);
            Btn_No.Update(gameTime);
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            
            // The text is centred horizontally and placed 16 px below the top. A black copy one
            // pixel down and right acts as a shadow under the white text.
            aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            Vector2 LabelSize = aMain.spriteFont.MeasureString(DisplayText);
            aMain.spriteBatch.DrawString(aMain.spriteFont, DisplayText, new Vector2(Pos.X + (Size.X / 2) - (LabelSize.X / 2) + 1, Pos.Y + 16 + 1), Color.Black);
            aMain.spriteBatch.DrawString(aMain.spriteFont, DisplayText, new Vector2(Pos.X + (Size.X / 2) - (LabelSize.X / 2), Pos.Y + 16), Color.White);  
            aMain.spriteBatch.End();
            
            Btn_Yes.Draw(gameTime);
            Btn_No.Draw(gameTime);
        }

    }
}
