/*
 * A modal text-entry window: Display shows it with an instruction line. Update appends typed
 * characters, up to a length of 10, to DisplayText, and deletes them with Backspace using a
 * key-repeat delay. Enter or the OK button hides the window and sets ReturnVal to "PressedOK" for
 * that one update. Callers poll ReturnVal each frame, because every update of the window resets it
 * to "None". Draw centres the instructions and the typed text and adds a blinking "|" cursor.
 */
using System.Collections.Generic;

using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Lights;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace Meridian___New_World.Engine.GUI
{
    public class GUI_TextWindow : GUI_Element
    {
        /// <summary>
        /// Created in LoadContent and added to Game.Components, so it is null until content is
        /// loaded; Display and Update both need it.
        /// </summary>
        public GUI_Button Btn_Ok;
        /// <summary>
        /// Starts as a single space, which counts toward the 10-character limit.
        /// </summary>
        public string DisplayText;

        Texture2D WindowTop;
        Texture2D WindowBottom;
        /// <summary>
        /// "PressedOK" only during the update in which the window closed, otherwise "None".
        /// </summary>
        public string ReturnVal;

        private KeyboardState OldKeyState;
        /// <summary>
        /// Set by Display and drawn above the typed text.
        /// </summary>
        private string DisplayInstructions;

        /// <summary>
        /// Countdown in updates before a held Backspace deletes again.
        /// </summary>
        private  int WaitTime;
        /// <summary>
        /// Countdown in draw calls before the cursor toggles.
        /// </summary>
        private int CursorSwitch;
        private bool DrawCharCur;

        public GUI_TextWindow(Game game, Main aMain, Vector2 aPos)
            : base(game, aMain, aPos)
        {
            DisplayText = " ";
            Size = new Vector2(600, 120);
        }

        protected override void LoadContent()
        {
            LoadTex("Textures\\GUI\\Window\\WindowCenter", "Textures\\GUI\\Window\\WindowCenter");
            WindowTop = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\WindowTop");
            WindowBottom = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\WindowBottom");
            int Width = (int)GraphicsDevice.Viewport.Width;
            int Height = (int)GraphicsDevice.Viewport.Height;

            // Horizontally offset from the viewport centre by 150, and placed 48 above the
            // window's bottom edge (72 below its top for the 120 height).
            Btn_Ok = new GUI_Button(Game, aMain, new Vector2(Width / 2 - 300/2, Pos.Y + Size.Y - 48));
            Btn_Ok.Initialize();
            Btn_Ok.DrawOrder = DrawOrder + 1;
            // A lower UpdateOrder makes XNA update the button before this window each frame, so
            // Clicked is already set when Update reads it.
            Btn_Ok.UpdateOrder = UpdateOrder -1;
            Game.Components.Add(Btn_Ok);
            Btn_Ok.DisplayText = "OK";







            base.LoadContent();
        }


        /// <summary>
        /// Clears any stale click so the window is not closed at once by a click from before it was
        /// shown. DisplayText is not reset here.
        /// </summary>
        public void Display(string DisplayInstruct)
        {
            Btn_Ok.Clicked = false;
            DisplayInstructions = DisplayInstruct;
            Visible = true;
        }

        public override void Update(GameTime gameTime)
        {




            // The button is shown and hidden together with the window.
            Btn_Ok.Visible = Visible;
            ReturnVal = "None";





            if (Visible == true)
            {


                if (WaitTime > 0)
                {
                    WaitTime--;
                }

                // Only a change in keyboard state since the last update is treated as input, so a
                // held letter key is not repeated.
                if (Keyboard.GetState() != OldKeyState)
                {
                    KeyboardState aK = Keyboard.GetState();
                    if (aK.IsKeyDown(Keys.Back) == false)
                    {
                        if (TInputHandler.GetKeyboardInput() != "")
                        {
                            if (DisplayText.Length < 10)
                            {
                                string Letter = " ";
                                TInputHandler.TryConvertKeyboardInput(Keyboard.GetState(), OldKeyState, out Letter);

                                DisplayText += Letter;
                            }
                        }
                    }

                }

                KeyboardState aK2 = Keyboard.GetState();
                // Initial Backspace press: deletes one character and waits 15 updates before
                // repeating.
                if (aK2.IsKeyDown(Keys.Back) != OldKeyState.IsKeyDown(Keys.Back))
                {
                    KeyboardState aK3 = Keyboard.GetState();
                    if (aK3.IsKeyDown(Keys.Back) == true)
                    {
                        if (DisplayText != null)
                        {
                            if (DisplayText.Length > 0)
                            {
                                DisplayText = DisplayText.Remove(DisplayText.Length - 1);
                                WaitTime = 15;
                            }
                        }
                    }
                }

                // Backspace held since last update. Once WaitTime counts down to 0, one character
                // is removed every 5 updates; for example, holding the key deletes at update 0,
                // then about 15 updates later, then every 5.
                if (OldKeyState.IsKeyDown(Keys.Back) == true)
                {
                    KeyboardState aK4 = Keyboard.GetState();
                    if (aK4.IsKeyDown(Keys.Back) == true)
                    {
                        if (WaitTime == 0)
                        {
                            if (DisplayText != null)
                            {
                                if (DisplayText.Length > 0)
                                {
                                    DisplayText = DisplayText.Remove(DisplayText.Length - 1);
                                    WaitTime = 5;
                                }
                            }
                        }
                    }
                }

                // Standaard
                ReturnVal = "None";

                // Enter is read as a level, not an edge, so it closes the window on any update in
                // which Enter is down.
                if (Btn_Ok.Clicked == true || Keyboard.GetState().IsKeyDown(Keys.Enter))
                {
                    Btn_Ok.Clicked = false;
                    ReturnVal = "PressedOK";
                    Visible = false;
                }









            }
            // Stored even while hidden so the first update after Display compares against a
            // current state.
            OldKeyState = Keyboard.GetState();
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            // The text's start X is centred on the width of nine "A" characters rather than on the
            // text itself, so typed characters grow to the right without the line shifting.
            Vector2 LongTestStr = Font.MeasureString("AAAAAAAAA");
            float PX = Pos.X + Size.X / 2 - LongTestStr.X / 2;
            float PY = Pos.Y + 36;
            if (CursorSwitch > 0)
            {
                CursorSwitch--;
            }

            // CursorSwitch starts at 0, so the first draw turns the cursor on; after that it flips
            // every 30 draw calls.
            if (CursorSwitch == 0)
            {
                DrawCharCur = !DrawCharCur;
                CursorSwitch = 30;
            }

            if (DisplayInstructions != null)
            {
                Vector2 TestStr = Font.MeasureString(DisplayInstructions);
                aMain.spriteBatch.DrawString(Font, DisplayInstructions, new Vector2(Pos.X + Size.X / 2 - TestStr.X / 2, Pos.Y + 16), Color.LightSkyBlue);
            }

            if (DisplayText != null)
            {
                if (DrawCharCur == false)
                {
                    aMain.spriteBatch.DrawString(Font, DisplayText, new Vector2(PX, PY), Color.White);
                }

                if (DrawCharCur == true)
                {
                    aMain.spriteBatch.DrawString(Font, DisplayText + "|", new Vector2(PX, PY), Color.White);
                }
            }
            aMain.spriteBatch.End();


            if (Btn_Ok.Visible == true)
            {
                Btn_Ok.Draw(gameTime);
            }
        }
    }
}
