/*
 * Holds script-built on-screen widgets (buttons, images, text labels, horizontal and vertical
 * progress bars) plus a countdown timer, and runs their input and drawing each frame. The Add
 * methods load a texture into the private Tex list, store its index on a new element and append
 * the element to one of aMain's lists. The Apply, Set, Remove and Clear methods find elements in
 * those lists by ObjName. Update advances the shared blink pulse and the timer, hit-tests buttons,
 * and passes a click or matching hotkey to aMain.Scripts.CallLuaMethod with the button's name.
 * Draw renders three sprite batches: alpha-blended elements and the timer, then an additive blink
 * overlay, then tooltips on top.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Meridian___New_World.Engine.GUI;
using Engine.Audio;


namespace Meridian___New_World.Engine.GUI
{
    /// <summary>
    /// The element lists live on aMain rather than here; this class keeps only the textures, input
    /// history from the previous frame, the blink state and the timer.
    /// </summary>
    public class CustomGUIHnd : DrawableGameComponent
    {
        Main aMain;
        /// <summary>
        /// Left mouse button state from the previous Update, compared with the current state so
        /// that holding the button down fires a click only once.
        /// </summary>
        ButtonState LeftBtn;
        /// <summary>
        /// Keyboard state from the previous Update, passed together with the current state to
        /// TInputHandler.TryConvertKeyboardInput.
        /// </summary>
        KeyboardState OldKeyState;
        public int Screen_Width;
        public int Screen_Height;
        /// <summary>
        /// Textures for images, bars and icon buttons. Elements refer to them by the index stored
        /// in TexID, so entries must not be removed or reordered while elements still use them.
        /// </summary>
        List<Texture2D> Tex;
        public bool Clicked;
        public bool RightClicked;

        public bool Hidden;

        /// <summary>
        /// Shared blink brightness, stepped by 5 each Update between 0 and 255. Every blinking
        /// element uses it as its colour in the additive pass.
        /// </summary>
        byte BlinkAlpha;
        /// <summary>
        /// True while BlinkAlpha is falling, false while it is rising.
        /// </summary>
        bool SwapBlink;

        //Sprites
        SpriteFont Font_sm;

        //Hidden GUI Things
        public int Timer;
        /// <summary>
        /// Timer holds the remaining milliseconds, and TimerActive only controls whether it is
        /// shown. Update clears TimerActive whenever Timer is 0 or below, so Timer must be set
        /// above 0 for the display to stay on.
        /// </summary>
        public bool TimerActive;

        /// <summary>
        /// Top-left corner and width of the timer box; Draw fixes its height at 24 pixels.
        /// </summary>
        public int TimerX;
        public int TimerY;
        public int TimerW;

        
        
        

        /// <summary>
        /// Only stores the Main reference and creates the texture list; the font and screen size
        /// are filled in LoadContent.
        /// </summary>
        public CustomGUIHnd(Game game, Main OurMain) : base(game)
        {
            aMain = OurMain;
            Tex = new List<Texture2D>();
        }

        protected override void LoadContent()
        {
            // Font_sm is used only for tooltips; all other text is drawn with aMain.spriteFont.
            Font_sm = Game.Content.Load<SpriteFont>(@"Fonts\Font_t");
            // Initial viewport size; Update refreshes these values every frame.
            Screen_Width = GraphicsDevice.Viewport.Width;
            Screen_Height = GraphicsDevice.Viewport.Height;


            base.LoadContent();
        }

        /// <summary>
        /// AnType 1 starts the element at Alpha 0 so it fades in; any other value starts it fully
        /// visible at 255. Draw then steps Alpha by 5 per drawn frame, up for 1 and down for 2, so
        /// a full fade takes 51 frames.
        /// </summary>
        void SetGUIElementVariables(CustomGUIElement e, int AnType)
        {
            e.animType = AnType;
            //Animated In
            e.Alpha = 255;
            if (AnType == 1)
            {
                e.Alpha = 0;
            }
        }

        /// <summary>
        /// Creates a button centred on PosX, PosY. If the texture loads, the button draws the skill
        /// frame with that texture inset inside it. If loading throws, TexPath is replaced by what
        /// aMain.Scripts.GetStringFromMapLng returns for it, and the button becomes a text button
        /// with that caption.
        /// </summary>
        public void AddButton(int PosX, int PosY, int Width, int Height, string ObjName, string TexturePath, int AnType)
        {
            Btn a = new Btn();
            a.PosX = PosX;
            a.PosY = PosY;
            a.Width = Width;
            a.Height = Height;
            a.ObjName = ObjName;
            a.TexPath = TexturePath;
            // TexPathID keeps the argument unchanged, because TexPath may be overwritten with
            // caption text below.
            a.TexPathID = TexturePath;
            try
            {
                Texture2D ta = Game.Content.Load<Texture2D>(@"Textures\" + TexturePath);
                Tex.Add(ta);
                // IndexOf finds the first entry that is this same texture object, so if it was
                // added earlier, that earlier index is the one stored.
                a.TexID = Tex.IndexOf(ta);
            }
            catch
            {
                a.TexPath = aMain.Scripts.GetStringFromMapLng(TexturePath);
                // Draw and the blink pass compare TexID with this exact value to take the
                // text-button path instead of indexing Tex.
                a.TexID = -20051;
            }

            

            aMain.CustomBtn.Add(a);
            a.AnType = AnType;
            SetGUIElementVariables(a, AnType);
        }

        /// <summary>
        /// Sets the hotkey on every button with this name. Update fires the button when the input
        /// handler reports this exact string, and Draw prints it on the button unless it is the
        /// text "null".
        /// </summary>
        public void ApplyHotkeyToButton(string BtnName, string Hotkey)
        {
            for (int i = 0; i < aMain.CustomBtn.Count; i++)
            {
                if (aMain.CustomBtn[i].ObjName == BtnName)
                {
                    aMain.CustomBtn[i].Hotkey = Hotkey;
                }
            }
        }

        /// <summary>
        /// Looks up both texts through GetStringFromMapLng and wraps the body to 34 characters per
        /// line before storing them on every button with this name.
        /// </summary>
        public void ApplyTooltipToButton(string BtnName, string TooltipTitle, string ToolTipTxt)
        {
            for (int i = 0; i < aMain.CustomBtn.Count; i++)
            {
                if (aMain.CustomBtn[i].ObjName == BtnName)
                {
                    aMain.CustomBtn[i].TooltipTitle = aMain.Scripts.GetStringFromMapLng(TooltipTitle);
                    aMain.CustomBtn[i].Tooltip = Utility.WordWrap(aMain.Scripts.GetStringFromMapLng(ToolTipTxt), 34);
                }
            }
        }

        /// <summary>
        /// Stores the title and body exactly as given, skipping the lookup and the 34-character
        /// wrap that ApplyTooltipToButton does.
        /// </summary>
        public void ApplyTooltipToButtonLoaded(string BtnName, string TooltipTitle, string ToolTipTxt)
        {
            for (int i = 0; i < aMain.CustomBtn.Count; i++)
            {
                if (aMain.CustomBtn[i].ObjName == BtnName)
                {
                    aMain.CustomBtn[i].TooltipTitle = TooltipTitle;
                    aMain.CustomBtn[i].Tooltip = ToolTipTxt;
                }
            }
        }

        /// <summary>
        /// Adds a centred image. Unlike AddButton, a texture that fails to load is not caught, so
        /// the exception reaches the caller before the image is added to aMain.CustomImg.
        /// </summary>
        public void AddImage(int PosX, int PosY, int Width, int Height, string ObjName, string TexturePath, int AnType)
        {
            CustomImage a = new CustomImage();
            a.PosX = PosX;
            a.PosY = PosY;
            a.Width = Width;
            a.Height = Height;
            a.ObjName = ObjName;
            a.TexPath = TexturePath;
            Texture2D ta = Game.Content.Load<Texture2D>(@"Textures\" + TexturePath);
            Tex.Add(ta);
            a.TexID = Tex.IndexOf(ta);
          
            aMain.CustomImg.Add(a);
            a.AnType = AnType;
            SetGUIElementVariables(a, AnType);
        }

        /// <summary>
        /// Adds a bar that fills from the left. It starts full, at Value 50 of MaxValue 50, until
        /// SetProgressBarValue changes it. Draw uses the same texture darkened as the track and
        /// cropped as the fill.
        /// </summary>
        public void AddHorizontalProgressBar(int PosX, int PosY, int Width, int Height, string ObjName, string TexturePath, int AnType)
        {
            CustomProgressBarHorz a = new CustomProgressBarHorz();
            a.PosX = PosX;
            a.PosY = PosY;
            a.Width = Width;
            a.Height = Height;
            a.ObjName = ObjName;
            a.TexPath = TexturePath;
            a.Value = 50;
            a.MaxValue = 50;
            Texture2D ta = Game.Content.Load<Texture2D>(@"Textures\" + TexturePath);
            Tex.Add(ta);
            a.TexID = Tex.IndexOf(ta);
            aMain.CustomHorzBar.Add(a);
            a.AnType = AnType;
            SetGUIElementVariables(a, AnType);
        }

        /// <summary>
        /// Vertical counterpart that fills upward from the bottom edge, with the same starting
        /// values and the same texture use as the horizontal bar.
        /// </summary>
        public void AddVerticalProgressBar(int PosX, int PosY, int Width, int Height, string ObjName, string TexturePath, int AnType)
        {
            CustomProgressBarVert a = new CustomProgressBarVert();
            a.PosX = PosX;
            a.PosY = PosY;
            a.Width = Width;
            a.Height = Height;
            a.ObjName = ObjName;
            a.TexPath = TexturePath;
            a.Value = 50;
            a.MaxValue = 50;
            Texture2D ta = Game.Content.Load<Texture2D>(@"Textures\" + TexturePath);
            Tex.Add(ta);
            a.TexID = Tex.IndexOf(ta);
            aMain.CustomVertBar.Add(a);
            a.AnType = AnType;
            SetGUIElementVariables(a, AnType);
        }

        /// <summary>
        /// Updates the first bar with this name, searching horizontal bars before vertical ones; a
        /// name that matches no bar changes nothing. Values are stored as given, so a Value above
        /// MaxValue draws a fill wider or taller than the bar.
        /// </summary>
        public void SetProgressBarValue(string ObjName, int Value, int MaxValue)
        {
            for (int i = 0; i < aMain.CustomHorzBar.Count; i++)
            {
                if (aMain.CustomHorzBar[i].ObjName == ObjName)
                {
                    aMain.CustomHorzBar[i].Value = Value;
                    aMain.CustomHorzBar[i].MaxValue = MaxValue;
                    return;
                }
            }
            for (int i = 0; i < aMain.CustomVertBar.Count; i++)
            {
                if (aMain.CustomVertBar[i].ObjName == ObjName)
                {
                    aMain.CustomVertBar[i].Value = Value;
                    aMain.CustomVertBar[i].MaxValue = MaxValue;
                    return;
                }
            }
        }

        /// <summary>
        /// Adds a label whose PosX, PosY is the top-left corner of the text, unlike the centred
        /// widgets. The text comes from GetStringFromMapLng. Only when it is longer than LineLength
        /// characters is it wrapped at LineLength and justified to PxWidth pixels with
        /// aMain.spriteFont. Width holds LineLength, not a pixel size.
        /// </summary>
        public void Add2DLabel(int PosX, int PosY, string ObjName, string aText, int AnType, int LineLength, int PxWidth)
        {
            CustomLabel a = new CustomLabel();
            a.PosX = PosX;
            a.PosY = PosY;
            a.Width = LineLength;
            a.ObjName = ObjName;
            a.TexPath = aMain.Scripts.GetStringFromMapLng(aText);
            if (a.TexPath.Length > LineLength)
            {
                a.TexPath = Utility.WordWrap(a.TexPath, LineLength);
                a.TexPath = Utility.Justify(a.TexPath, PxWidth ,aMain.spriteFont);
            }
            // Draw renders TexPath; DisplayText receives the same processed string.
            a.DisplayText = a.TexPath;
            aMain.CustomText.Add(a);
            a.AnType = AnType;
            a.LineLength = LineLength;
            a.PxWidth = PxWidth;
            SetGUIElementVariables(a, AnType);
        }

        //Hidden GUI Things
        public void DisplayTimerTo(int PosX, int PosY, int Width)
        {
            // Only positions and shows the box. The countdown value must already be in Timer, or
            // the next Update turns TimerActive off again.
            TimerX = PosX;
            TimerY = PosY;
            TimerW = Width;
            TimerActive = true;
        }
        /// <summary>
        /// Hides the box without resetting Timer, which keeps counting down in Update.
        /// </summary>
        public void HideTimer()
        {
            TimerActive = false;
        }

        /// <summary>
        /// Turns the additive blink overlay on or off for every button, image and bar with this
        /// name. Labels have no blink pass and are not searched.
        /// </summary>
        public void ApplyBlinking(string ObjName, bool ApplyIt)
        {
            for (int i = 0; i < aMain.CustomBtn.Count; i++)
            {
                if (aMain.CustomBtn[i].ObjName == ObjName)
                {
                    aMain.CustomBtn[i].DoBlink = ApplyIt;
                }
            }
            for (int i = 0; i < aMain.CustomImg.Count; i++)
            {
                if (aMain.CustomImg[i].ObjName == ObjName)
                {
                    aMain.CustomImg[i].DoBlink = ApplyIt;
                }
            }
            for (int i = 0; i < aMain.CustomHorzBar.Count; i++)
            {
                if (aMain.CustomHorzBar[i].ObjName == ObjName)
                {
                    aMain.CustomHorzBar[i].DoBlink = ApplyIt;
                }
            }
            for (int i = 0; i < aMain.CustomVertBar.Count; i++)
            {
                if (aMain.CustomVertBar[i].ObjName == ObjName)
                {
                    aMain.CustomVertBar[i].DoBlink = ApplyIt;
                }
            }
        }

        /// <summary>
        /// Searches all five element lists for ObjName, so a name shared by elements of different
        /// kinds is removed from each list it appears in. The element's texture stays in Tex, so
        /// the TexID indexes of other elements are unchanged.
        /// </summary>
        public void RemoveObject(string ObjName)
        {
            //Remove From Buttons
            for (int i = 0; i < aMain.CustomBtn.Count; i++)
            {
                if (aMain.CustomBtn[i].ObjName == ObjName)
                {
                    aMain.CustomBtn[i] = null;
                    aMain.CustomBtn.RemoveAt(i);
                }
            }
            for (int i = 0; i < aMain.CustomImg.Count; i++)
            {
                if (aMain.CustomImg[i].ObjName == ObjName)
                {
                    aMain.CustomImg[i] = null;
                    aMain.CustomImg.RemoveAt(i);
                }
            }
            for (int i = 0; i < aMain.CustomText.Count; i++)
            {
                if (aMain.CustomText[i].ObjName == ObjName)
                {
                    aMain.CustomText[i] = null;
                    aMain.CustomText.RemoveAt(i);
                }
            }
            for (int i = 0; i < aMain.CustomHorzBar.Count; i++)
            {
                if (aMain.CustomHorzBar[i].ObjName == ObjName)
                {
                    aMain.CustomHorzBar[i] = null;
                    aMain.CustomHorzBar.RemoveAt(i);
                }
            }
            for (int i = 0; i < aMain.CustomVertBar.Count; i++)
            {
                if (aMain.CustomVertBar[i].ObjName == ObjName)
                {
                    aMain.CustomVertBar[i] = null;
                    aMain.CustomVertBar.RemoveAt(i);
                }
            }
        }

        public void ClearButtons()
        {
            aMain.CustomBtn.Clear();
        }

        public void ClearImages()
        {
            aMain.CustomImg.Clear();
        }

        public void ClearText()
        {
            aMain.CustomText.Clear();
        }

        public void ClearProgressBars()
        {
            aMain.CustomHorzBar.Clear();
            aMain.CustomVertBar.Clear();
        }

        /// <summary>
        /// Empties every element list on aMain but leaves Tex, the timer and the blink state as
        /// they are.
        /// </summary>
        public void ClearObjects()
        {
            ClearButtons();
            ClearImages();
            ClearText();
            ClearProgressBars();
        }

        /// <summary>
        /// Update makes none of the Hidden, InGame or PausedGame checks that Draw makes, so the
        /// timer, the blink pulse and button clicks and hotkeys keep running while nothing is
        /// drawn.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            int MX = aMain.MX;
            int MY = aMain.MY;

            //Timer Things
            if (Timer > 0)
            {
                // Milliseconds is only the millisecond part of the elapsed TimeSpan; it equals the
                // whole frame time for frames shorter than one second.
                Timer -= gameTime.ElapsedGameTime.Milliseconds;
            }
            // Clamps any overshoot to 0 and hides the display, so a timer that reaches zero hides
            // itself. This also runs every frame while Timer was never set.
            if (Timer <= 0)
            {
                Timer = 0;
                TimerActive = false;
            }

            
            Screen_Width = GraphicsDevice.Viewport.Width;
            Screen_Height = GraphicsDevice.Viewport.Height;

            // The pulse moves 5 per Update rather than per unit of time, so its speed follows the
            // frame rate. Because 0 and 255 are multiples of 5, the byte lands exactly on each
            // end. When it reaches 0, the rising branch below runs in the same frame, so Draw sees
            // 5 as the lowest value, twice in a row, while it sees 255 once.
            if (SwapBlink)
            {
                if (BlinkAlpha > 0)
                {
                    BlinkAlpha -= 5;
                    if (BlinkAlpha <= 0)
                    { SwapBlink = false; }
                }
            }
            if (!SwapBlink)
            {
                if (BlinkAlpha < 255)
                {
                    BlinkAlpha += 5;
                    if (BlinkAlpha >= 255)
                    { SwapBlink = true; }
                }
            }


            string pressedKey = " ";
            // TryConvertKeyboardInput receives the current and previous keyboard states. Its out
            // value replaces the initial text and is compared with each button's Hotkey below.
            TInputHandler.TryConvertKeyboardInput(Keyboard.GetState(), OldKeyState, out pressedKey);

            foreach (Btn w in aMain.CustomBtn)
            {
                // The hit box is centred on PosX, PosY, with strict edges and integer half sizes.
                // For example, PosX 100 and Width 41 give a half of 20, so MX from 81 to 119
                // counts as inside.
                w.PointedAt = false;
                if (MX > w.PosX - w.Width / 2 && MX < w.PosX + (w.Width / 2) && MY > w.PosY - w.Height / 2 && MY < w.PosY + (w.Height / 2))
                {
                    w.PointedAt = true;
                }
                if (w.PointedAt && w.Alpha > 0)
                {
                    // Any visible button under the cursor sets CanStillClick to false, whether or
                    // not it is clicked.
                    aMain.CanStillClick = false;
                    MouseState aMouseState = Mouse.GetState();
                    // A click fires only on the frame the left button changes from released (as
                    // stored in LeftBtn) to pressed.
                    if (aMouseState.LeftButton == ButtonState.Pressed && LeftBtn == ButtonState.Released)
                    {
                        aMain.Audio.PlaySound(SoundEffectName.PressBtn, 0f);
                        // The button's ObjName is the name of the script method called. Breaking
                        // after one call means at most one button fires per frame. It also stops
                        // the foreach from moving on through aMain.CustomBtn after script code has
                        // run, which would throw for a List the script had changed.
                        aMain.Scripts.CallLuaMethod(w.ObjName);
                        break;
                    }
                }
                // Hotkeys are checked even when the button has faded to Alpha 0 and is not under
                // the cursor.
                if (pressedKey == w.Hotkey)
                {
                    aMain.Audio.PlaySound(SoundEffectName.PressBtn, 0f);
                    aMain.CanStillClick = false;
                    aMain.Scripts.CallLuaMethod(w.ObjName);
                    break;
                }
            }

            // The previous-frame states are saved after the loop, including when the loop ends by
            // break.
            LeftBtn = Mouse.GetState().LeftButton;
            OldKeyState = Keyboard.GetState();

            base.Update(gameTime);
        }
        

        public override void Draw(GameTime gameTime)
        {
            // Skipping Draw also pauses fades, because Alpha is stepped here rather than in
            // Update.
            if (Hidden || !aMain.InGame || aMain.PausedGame)
            { return; }
            int MX = aMain.MX;
            int MY = aMain.MY;

            // Tooltip body colour by player: players 2, 3 and 4 each have their own colour, and
            // any other value keeps light sky blue.
            Color AverageColor = Color.LightSkyBlue;
            if (aMain.CurrentPlayer == 2)
            { AverageColor = Color.LightGreen; }
            if (aMain.CurrentPlayer == 3)
            { AverageColor = Color.LightPink; }
            if (aMain.CurrentPlayer == 4)
            { AverageColor = Color.LightYellow; }

            // First batch, alpha blended and deferred: images, buttons, labels, horizontal bars,
            // vertical bars and then the timer, in that order, so later kinds appear over earlier
            // ones.
            aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            //Images
            foreach (CustomImage w in aMain.CustomImg)
            {
                // Fade stepping for animType 1 and 2, repeated for each element kind; any other
                // animType leaves Alpha unchanged.
                if (w.animType == 1 && w.Alpha < 255)
                { w.Alpha += 5; }
                if (w.animType == 2 && w.Alpha > 0)
                { w.Alpha -= 5; }

                if (w.Alpha > 0)
                {
                    Rectangle aRect = new Rectangle(w.PosX - w.Width / 2, w.PosY - w.Height / 2, w.Width, w.Height);
                    // A colour with all four channels equal to Alpha scales the texture evenly,
                    // which under AlphaBlend's premultiplied blending fades it out.
                    aMain.spriteBatch.Draw(Tex[w.TexID], aRect, new Color((int)w.Alpha, (int)w.Alpha, (int)w.Alpha, (int)w.Alpha));
                }
            }
            //Buttons
            foreach (Btn w in aMain.CustomBtn)
            {
                if (w.animType == 1 && w.Alpha < 255)
                { w.Alpha += 5; }
                if (w.animType == 2 && w.Alpha > 0)
                { w.Alpha -= 5; }

                if (w.Alpha > 0)
                {
                    //Images
                    if (w.TexID != -20051)
                    {
                        // Icon button: the skill frame fills the whole box, lit while the cursor
                        // is over it, and the icon is drawn inset by 2 pixels on each side.
                        if (!w.PointedAt)
                        { aMain.spriteBatch.Draw(aMain.CommanderButton.SkillBtn, new Rectangle(w.PosX - w.Width / 2, w.PosY - w.Height / 2, w.Width, w.Height), new Color((int)w.Alpha, (int)w.Alpha, (int)w.Alpha, (int)w.Alpha)); }
                        if (w.PointedAt)
                        { aMain.spriteBatch.Draw(aMain.CommanderButton.SkillBtn_Lit, new Rectangle(w.PosX - w.Width / 2, w.PosY - w.Height / 2, w.Width, w.Height), new Color((int)w.Alpha, (int)w.Alpha, (int)w.Alpha, (int)w.Alpha)); }
                        aMain.spriteBatch.Draw(Tex[w.TexID], new Rectangle(w.PosX - w.Width / 2 + 2, w.PosY - w.Height / 2 + 2, w.Width - 4, w.Height - 4), new Color((int)w.Alpha, (int)w.Alpha, (int)w.Alpha, (int)w.Alpha));
                        // The hotkey is drawn twice, black one pixel down and right and then
                        // white, as a drop shadow. This text is not faded with Alpha.
                        if (w.Hotkey != "null")
                        {
                            aMain.spriteBatch.DrawString(aMain.spriteFont, w.Hotkey, new Vector2(w.PosX - w.Width / 2 + 6, w.PosY - w.Height / 2 + 6), Color.Black);
                            aMain.spriteBatch.DrawString(aMain.spriteFont, w.Hotkey, new Vector2(w.PosX - w.Width / 2 + 5, w.PosY - w.Height / 2 + 5), Color.White);
                        }
                    }
                    // Text button: the load-button texture (its pointed-at version while hovered),
                    // with the TexPath caption centred using its measured size.
                    if (w.TexID == -20051)
                    {
                        Rectangle aRect = new Rectangle(w.PosX - w.Width / 2, w.PosY - w.Height / 2, w.Width, w.Height);

                        if (!w.PointedAt)
                        { aMain.spriteBatch.Draw(aMain.GUI.IGMenu.LoadBtn.aTexture, aRect, new Color((int)w.Alpha, (int)w.Alpha, (int)w.Alpha, (int)w.Alpha)); }
                        if (w.PointedAt)
                        { aMain.spriteBatch.Draw(aMain.GUI.IGMenu.LoadBtn.aTexture_PA, aRect, new Color((int)w.Alpha, (int)w.Alpha, (int)w.Alpha, (int)w.Alpha)); }

                        Vector2 Measure = aMain.spriteFont.MeasureString(w.TexPath);

                        aMain.spriteBatch.DrawString(aMain.spriteFont, w.TexPath, new Vector2(w.PosX - Measure.X / 2, w.PosY - Measure.Y / 2), new Color((int)w.Alpha, (int)w.Alpha, (int)w.Alpha, (int)w.Alpha));
                    }
                }
            }
            //Text
            foreach (CustomLabel w in aMain.CustomText)
            {
                if (w.animType == 1 && w.Alpha < 255)
                { w.Alpha += 5; }
                if (w.animType == 2 && w.Alpha > 0)
                { w.Alpha -= 5; }

                if (w.Alpha > 0)
                {
                    // The black copy offset by one pixel is a shadow. Only its alpha carries
                    // Alpha, so it fades together with the label.
                    aMain.spriteBatch.DrawString(aMain.spriteFont, w.TexPath, new Vector2(w.PosX + 1, w.PosY + 1), new Color(0, 0, 0, (int)w.Alpha));
                    aMain.spriteBatch.DrawString(aMain.spriteFont, w.TexPath, new Vector2(w.PosX, w.PosY), new Color((int)w.Alpha, (int)w.Alpha, (int)w.Alpha, (int)w.Alpha));
                }
            }

            #region Horz Progress Bar
            //Horizontal Progress Bar
            foreach (CustomProgressBarHorz w in aMain.CustomHorzBar)
            {
                // Fill width = Value × Width ÷ MaxValue in float, where the × 1000 and ÷ 1000
                // cancel out. Example: Value 30, MaxValue 50, Width 200 gives 30,000 × 200 =
                // 6,000,000, ÷ 50 = 120,000, ÷ 1000 = 120 pixels. A MaxValue of 0 makes the
                // division infinite or NaN, so the int cast gives no usable width.
                float Value = w.Value;
                float MaxValue = w.MaxValue;
                float ExactWidth = Value * 1000f;
                ExactWidth = ExactWidth * w.Width;
                ExactWidth = ExactWidth / MaxValue;
                ExactWidth = ExactWidth / 1000f;
                int EndWidth = (int)ExactWidth;

                // The same ratio applied to the texture's own width gives the source rectangle, so
                // the fill shows the left part of the texture instead of squeezing the whole
                // texture.
                float Texwid = Tex[w.TexID].Width;
                float ExactWidth2 = Value * 1000f;
                ExactWidth2 = ExactWidth2 * Texwid;
                ExactWidth2 = ExactWidth2 / MaxValue;
                ExactWidth2 = ExactWidth2 / 1000f;
                int EndWidth2 = (int)ExactWidth2;

                if (w.animType == 1 && w.Alpha < 255)
                { w.Alpha += 5; }
                if (w.animType == 2 && w.Alpha > 0)
                { w.Alpha -= 5; }

                if (w.Alpha > 0)
                {
                    Rectangle aRect = new Rectangle(w.PosX - w.Width / 2, w.PosY - w.Height / 2, w.Width, w.Height);
                    Rectangle aRect2 = new Rectangle(w.PosX - w.Width / 2, w.PosY - w.Height / 2, EndWidth, w.Height);
                    Rectangle aRect3 = new Rectangle(0, 0, EndWidth2, Tex[w.TexID].Height);
                    // The track is the whole texture tinted to grey 75; the fill is drawn on top
                    // at full brightness from the bar's left edge.
                    aMain.spriteBatch.Draw(Tex[w.TexID], aRect, new Color(75, 75, 75, (int)w.Alpha));
                    aMain.spriteBatch.Draw(Tex[w.TexID], aRect2, aRect3, new Color((int)w.Alpha, (int)w.Alpha, (int)w.Alpha, (int)w.Alpha));
                }
            }
            #endregion
            #region Vert Progress Bar

            //Vertical Progress Bar
            foreach (CustomProgressBarVert w in aMain.CustomVertBar)
            {
                float Value = w.Value;
                float MaxValue = w.MaxValue;
                float ExactHeight = Value * 1000f;
                ExactHeight = ExactHeight * w.Height;
                ExactHeight = ExactHeight / MaxValue;
                ExactHeight = ExactHeight / 1000f;
                int EndHeight = (int)ExactHeight;

                float Texhei = Tex[w.TexID].Height;
                float ExactHeight2 = Value * 1000f;
                ExactHeight2 = ExactHeight2 * Texhei;
                ExactHeight2 = ExactHeight2 / MaxValue;
                ExactHeight2 = ExactHeight2 / 1000f;
                int EndHeight2 = (int)ExactHeight2;

                if (w.animType == 1 && w.Alpha < 255)
                { w.Alpha += 5; }
                if (w.animType == 2 && w.Alpha > 0)
                { w.Alpha -= 5; }

                if (w.Alpha > 0)
                {
                    Rectangle aRect = new Rectangle(w.PosX - w.Width / 2, w.PosY - w.Height / 2, w.Width, w.Height);
                    // The vertical fill is anchored at the bottom: its top is the bottom edge
                    // minus EndHeight, and the source strip is cut from the bottom of the texture
                    // using the same ratio.
                    Rectangle aRect2 = new Rectangle(w.PosX - w.Width / 2, w.PosY + w.Height / 2 - EndHeight, w.Width, EndHeight);
                    Rectangle aRect3 = new Rectangle(0, Tex[w.TexID].Height - EndHeight2, Tex[w.TexID].Width, EndHeight2);

                    aMain.spriteBatch.Draw(Tex[w.TexID], aRect, new Color(75, 75, 75, (int)w.Alpha));
                    aMain.spriteBatch.Draw(Tex[w.TexID], aRect2, aRect3, new Color((int)w.Alpha, (int)w.Alpha, (int)w.Alpha, (int)w.Alpha));
                }
            }
            #endregion

            //Timer
            if (TimerActive)
            {
                // Timer / 1000 is integer division, so partial seconds are dropped before the
                // float conversion. For example, 125,400 ms gives 125 s, which is 2 minutes and 5
                // seconds, shown as "2:05" after the zero pad below.
                float TotalSeconds = Timer / 1000;

                float Mins = (float)Math.Floor(TotalSeconds / 60);
                float FloatSecs = TotalSeconds - (Mins * 60);
                int Secs = (int)FloatSecs;
                int Minutes = (int)Mins;

                string theTextHere = Minutes.ToString() + ":" + Secs.ToString();

                if (Secs.ToString().Length == 1)
                {
                    theTextHere = Minutes.ToString() + ":0"+Secs.ToString();
                }


                // The box uses the tooltip texture at a fixed height of 24 pixels, and the text
                // has a black shadow offset by one pixel.
                aMain.spriteBatch.Draw(aMain.CommanderButton.Tooltip, new Rectangle(TimerX, TimerY, TimerW, 24), Color.White);
                aMain.spriteBatch.DrawString(aMain.spriteFont, theTextHere, new Vector2(TimerX + 5 + 1, TimerY + 2 + 1), Color.Black);
                aMain.spriteBatch.DrawString(aMain.spriteFont, theTextHere, new Vector2(TimerX + 5, TimerY + 2), Color.White);


            }

            aMain.spriteBatch.End();


            // Second batch with additive blending, so the blink overlay brightens what the first
            // batch drew. Its colour is the shared BlinkAlpha, independent of each element's own
            // fade.
            aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);


            //Images
            foreach (CustomImage w in aMain.CustomImg)
            {
                if (w.Alpha > 0 && w.DoBlink)
                {
                    Rectangle aRect = new Rectangle(w.PosX - w.Width / 2, w.PosY - w.Height / 2, w.Width, w.Height);
                    aMain.spriteBatch.Draw(Tex[w.TexID], aRect, new Color((int)BlinkAlpha, (int)BlinkAlpha, (int)BlinkAlpha, (int)BlinkAlpha));
                }
            }
            //Buttons
            foreach (Btn w in aMain.CustomBtn)
            {
                // Text buttons blink with the pointed-at load-button texture inset by 2 pixels;
                // the caption is not redrawn.
                if (w.Alpha > 0 && w.TexID == -20051 && w.DoBlink)
                {
                    Rectangle aRect = new Rectangle(w.PosX - w.Width / 2 + 2, w.PosY - w.Height / 2 + 2, w.Width-4, w.Height-4);

                    aMain.spriteBatch.Draw(aMain.GUI.IGMenu.LoadBtn.aTexture_PA, aRect, new Color((int)BlinkAlpha, (int)BlinkAlpha, (int)BlinkAlpha, (int)BlinkAlpha));
                }
                //Images
                if (w.Alpha > 0 && w.TexID != -20051 && w.DoBlink)
                {
                    // Icon buttons blink both the frame and the icon, but here the icon fills the
                    // full box instead of the 2-pixel inset used in the first pass.
                    Rectangle aRect = new Rectangle(w.PosX - w.Width / 2, w.PosY - w.Height / 2, w.Width, w.Height);
                    if (!w.PointedAt)
                    { aMain.spriteBatch.Draw(aMain.CommanderButton.SkillBtn, new Rectangle(w.PosX - w.Width / 2, w.PosY - w.Height / 2, w.Width, w.Height), new Color((int)BlinkAlpha, (int)BlinkAlpha, (int)BlinkAlpha, (int)BlinkAlpha)); }
                    if (w.PointedAt)
                    { aMain.spriteBatch.Draw(aMain.CommanderButton.SkillBtn_Lit, new Rectangle(w.PosX - w.Width / 2, w.PosY - w.Height / 2, w.Width, w.Height), new Color((int)BlinkAlpha, (int)BlinkAlpha, (int)BlinkAlpha, (int)BlinkAlpha)); }
                    aMain.spriteBatch.Draw(Tex[w.TexID], aRect, new Color((int)BlinkAlpha, (int)BlinkAlpha, (int)BlinkAlpha, (int)BlinkAlpha));
                }
            }
            #region Blinking HORZ Bars
            // Blinking bars repeat the fill calculation and brighten only the filled part, not the
            // track.
            foreach (CustomProgressBarHorz w in aMain.CustomHorzBar)
            {
                if (w.Alpha > 0 && w.DoBlink)
                {
                    float Value = w.Value;
                    float MaxValue = w.MaxValue;
                    float ExactWidth = Value * 1000f;
                    ExactWidth = ExactWidth * w.Width;
                    ExactWidth = ExactWidth / MaxValue;
                    ExactWidth = ExactWidth / 1000f;
                    int EndWidth = (int)ExactWidth;

                    float Texwid = Tex[w.TexID].Width;
                    float ExactWidth2 = Value * 1000f;
                    ExactWidth2 = ExactWidth2 * Texwid;
                    ExactWidth2 = ExactWidth2 / MaxValue;
                    ExactWidth2 = ExactWidth2 / 1000f;
                    int EndWidth2 = (int)ExactWidth2;

                    Rectangle aRect = new Rectangle(w.PosX - w.Width / 2, w.PosY - w.Height / 2, EndWidth, w.Height);
                    Rectangle aRect3 = new Rectangle(0, 0, EndWidth2, Tex[w.TexID].Height);
                    aMain.spriteBatch.Draw(Tex[w.TexID], aRect, aRect3, new Color((int)BlinkAlpha, (int)BlinkAlpha, (int)BlinkAlpha, (int)BlinkAlpha));
                }
            }
            #endregion
            #region Blinking VERT Bars
            // Same as the horizontal blink pass, using the bottom-anchored strip and source.
            foreach (CustomProgressBarVert w in aMain.CustomVertBar)
            {
                if (w.Alpha > 0 && w.DoBlink)
                {
                    float Value = w.Value;
                    float MaxValue = w.MaxValue;
                    float ExactHeight = Value * 1000f;
                    ExactHeight = ExactHeight * w.Height;
                    ExactHeight = ExactHeight / MaxValue;
                    ExactHeight = ExactHeight / 1000f;
                    int EndHeight = (int)ExactHeight;

                    float Texhei = Tex[w.TexID].Height;
                    float ExactHeight2 = Value * 1000f;
                    ExactHeight2 = ExactHeight2 * Texhei;
                    ExactHeight2 = ExactHeight2 / MaxValue;
                    ExactHeight2 = ExactHeight2 / 1000f;
                    int EndHeight2 = (int)ExactHeight2;

                    Rectangle aRect2 = new Rectangle(w.PosX - w.Width / 2, w.PosY + w.Height / 2 - EndHeight, w.Width, EndHeight);
                    Rectangle aRect3 = new Rectangle(0, Tex[w.TexID].Height - EndHeight2, Tex[w.TexID].Width, EndHeight2);

                    aMain.spriteBatch.Draw(Tex[w.TexID], aRect2, aRect3, new Color((int)BlinkAlpha, (int)BlinkAlpha, (int)BlinkAlpha, (int)BlinkAlpha));
                }
            }
            #endregion

            aMain.spriteBatch.End();

            // Third batch draws tooltips last, so they appear above every other GUI element.
            aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            #region Tooltip
            foreach (Btn w in aMain.CustomBtn)
            {
                if (w.Alpha > 0 && w.PointedAt && w.TooltipTitle != "null" && w.Tooltip != "null")
                {
                    string TheText = w.TooltipTitle + "\n\n" + w.Tooltip;
                    Vector2 Measure = Font_sm.MeasureString(TheText);

                    // The tooltip sits right of the button at its centre height. If it would reach
                    // the right or bottom edge of the viewport, it flips to the button's left or
                    // above it. Example: viewport 1280 wide, PosX 1200, Width 64, tooltip 200
                    // wide: 1232 + 200 ≥ 1280, so drawX = 1168 − 200 = 968.
                    int drawX = w.PosX + w.Width / 2;
                    int drawY = w.PosY;

                    if (drawX + Measure.X >= GraphicsDevice.Viewport.Width)
                    {
                        drawX = w.PosX - w.Width / 2 - (int)Measure.X;
                    }

                    if (drawY + Measure.Y >= GraphicsDevice.Viewport.Height)
                    {
                        drawY = w.PosY - w.Height / 2 - (int)Measure.Y;
                    }
                    // The background is 32 pixels wider and 8 pixels taller than the text, and the
                    // text starts 16 pixels in and 4 pixels down.
                    aMain.spriteBatch.Draw(aMain.CommanderButton.Tooltip, new Rectangle(drawX, drawY, (int)Measure.X + 32, (int)Measure.Y + 8), Color.White);
                    aMain.spriteBatch.DrawString(Font_sm, w.TooltipTitle, new Vector2(drawX + 16, drawY + 4), Color.White);
                    // The body is drawn from the same origin with two leading newlines, so it
                    // lands below the title, in the player colour.
                    aMain.spriteBatch.DrawString(Font_sm, "\n\n"+w.Tooltip, new Vector2(drawX + 16, drawY + 4), AverageColor);
                }
            }
            #endregion

            aMain.spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
