/*
 * Draws a 70-by-53 square button with a loaded icon texture. The button can rise while the mouse
 * is over it, pulses its icon while selected, and shows a tooltip beside the mouse. Update moves
 * the button up or down. Draw paints the base element, then either the icon or the selection frame
 * with a fading icon, and then calls DrawToolTip in its own sprite batch so the tooltip lands on
 * top. LoadBtnTexture must supply the icon before the first Draw.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Meridian___New_World.Engine.GUI
{
    public class GUI_SqrButton : GUI_Element
    {
        Texture2D ButtonTex;
        Texture2D SqrSelTex;
        public Texture2D ToolTipTex;
        float OriginalPosY;
        public bool TextureIsOn;
        float Counter;
        public bool AllowedMovement;
        public bool Selected;
        bool Flashing;
        /// <summary>
        /// Alpha of the selected icon, stepped by 5 each Draw between about 5 and 250; Flashing
        /// true means it is currently fading down.
        /// </summary>
        byte FlashAmount;
        public string ToolTip;

        public GUI_SqrButton(Game game, Main aMain, Vector2 aPos, string aToolTip)
            : base(game, aMain, aPos)
        {
            Size = new Vector2(70, 53);
            OriginalPosY = aPos.Y;

            AllowedMovement = false;
            this.ToolTip = aToolTip;
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public void LoadBtnTexture(string Path)
        {
            ButtonTex = Game.Content.Load<Texture2D>(Path);
            TextureIsOn = true;
        }

        protected override void LoadContent()
        {
            LoadTex("Textures\\GUI\\Window\\SqrButton", "Textures\\GUI\\Window\\SqrButton_Lit");
            SqrSelTex = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\SelSqr");
            ToolTipTex = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\ToolTip");
            Font = Game.Content.Load<SpriteFont>("Fonts\\Font");
            base.LoadContent();
        }
        public override void Update(GameTime gameTime)
        {
            if (AllowedMovement)
            {
                // Hovering lowers Counter by 0.1 per update, so sin(Counter)*10 goes negative and
                // the button rises. From Counter 0, ten updates give about -8.4, which passes the
                // -8 limit and stops the climb. Leaving raises Counter until Pos.Y is back at
                // rest.
                if (PointedAt && Pos.Y > (OriginalPosY - 8))
                {
                    Counter -= 0.1f;
                    Pos.Y = OriginalPosY + (float)Math.Sin(Counter) * 10;
                }
                if (!PointedAt && Pos.Y < OriginalPosY)
                {
                    Counter += 0.1f;
                    Pos.Y = OriginalPosY + (float)Math.Sin(Counter) * 10;
                }
            }

            base.Update(gameTime);
        }

        public void DrawToolTip()
        {
            // The literal "NONE" switches the tooltip off for this button.
            if (PointedAt && this.ToolTip != "NONE")
            {
                //SPRITEBATCH

                aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

                Vector2 TmpStringSize = Font.MeasureString(ToolTip);

                // The box starts 5 pixels right of and below the mouse and pads the measured text
                // by 24 by 12. A black copy of the text drawn one pixel right and down acts as a
                // shadow under the white one.
                aMain.spriteBatch.Draw(ToolTipTex, new Rectangle(aMain.MX + 5, aMain.MY + 5, (int)TmpStringSize.X + 24, (int)TmpStringSize.Y + 12), Color.White);

                //BLACK TEXTS
                aMain.spriteBatch.DrawString(Font, ToolTip, new Vector2(aMain.MX + 5 + 13, aMain.MY + 5 + 7), Color.Black);

                //WHITE TEXTS
                aMain.spriteBatch.DrawString(Font, ToolTip, new Vector2(aMain.MX + 5 + 12, aMain.MY + 5 + 6), Color.White);

                //SPRITEBATCH END
                aMain.spriteBatch.End();

            }

        }

        public override void Draw(GameTime gameTime)
        {
            //SPRITEBATCH
            base.Draw(gameTime);
            aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            if (!Selected)
            {
                // The icon is a square of side Size.Y - 10 = 43, centred horizontally: X offset 5
                // + (int)(35 - 26.5) = 13, Y offset 5.
                aMain.spriteBatch.Draw(ButtonTex, new Rectangle((int)Pos.X + 5 + (int)((Size.X / 2) - (Size.Y / 2)), (int)Pos.Y + 5, (int)Size.Y - 10, (int)Size.Y - 10), Color.White);
            }
            if (Selected)
            {
                aMain.spriteBatch.Draw(SqrSelTex, new Rectangle((int)Pos.X, (int)Pos.Y, (int)Size.X, (int)Size.Y), Color.White);

                // Alpha falls by 5 per frame while Flashing and rises by 5 otherwise, flipping
                // direction near 5 and 250.
                if (Flashing)
                {
                    FlashAmount -= 5;
                    if (FlashAmount <= 5)
                    {
                        Flashing = false;
                    }
                }
                if (!Flashing)
                {
                    FlashAmount += 5;
                    if (FlashAmount >= 250)
                    {
                        Flashing = true;
                    }
                }
                aMain.spriteBatch.Draw(ButtonTex, new Rectangle((int)Pos.X + 5 + (int)((Size.X / 2) - (Size.Y / 2)), (int)Pos.Y + 5, (int)Size.Y - 10, (int)Size.Y - 10), new Color(255, 255, 255, (int)FlashAmount));
            }
            //SPRITEBATCH END
            aMain.spriteBatch.End();
            // Called after End, so the tooltip gets its own batch and appears over the button.
            DrawToolTip();
        }
    }
}
