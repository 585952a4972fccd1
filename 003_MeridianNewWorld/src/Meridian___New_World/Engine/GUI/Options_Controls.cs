/*
 * Control-options menu panel with a mouse-sensitivity slider and a camera-slide checkbox, both
 * read from and written to the shared Main object. LoadContent loads textures and creates the
 * 806-by-512 offscreen target and the transition animation. DisplayScrn then enables the component
 * and starts the open animation. Once the animation has finished, Update hit-tests the mouse in
 * screen coordinates, changes the settings and records hover flags. RenderControlOptionsToTarget
 * draws the panel into the target using those flags, and Render draws the target centred on
 * screen, leaving drawing to Anim while the animation runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Meridian___New_World.Engine.GUI
{
    /// <summary>
    /// This is a game component that implements IUpdateable.
    /// </summary>
    public class Options_Controls : Microsoft.Xna.Framework.DrawableGameComponent
    {
        
        /// <summary>
        /// Keeps the shared Main object; mouse position, settings, strings and the sprite batch all
        /// come from it.
        /// </summary>
        public Options_Controls(Game game, Main OurMain)
            : base(game)
        {
            aMain = OurMain;
        }
        /// <summary>
        /// Anim exists only after LoadContent, so this must run after content is loaded. Enabled
        /// lets the framework call Update, and IsActivated then lets Update read input.
        /// </summary>
        public void DisplayScrn()
        {
            base.Enabled = true;
            IsActivated = true;
            Anim.PlayOpenAnim();


        }
        /// <summary>
        /// Clears IsActivated so Update stops reading the mouse, but leaves Enabled set, so Render
        /// keeps running while the closing animation plays.
        /// </summary>
        public void DisableScrn()
        {
            IsActivated = false;
            Anim.PlayClosedAnim();

        }
        /// <summary>
        /// Releases the offscreen target and nulls the field, so a second call does nothing;
        /// CreateRT must run again before either render method uses it.
        /// </summary>
        public void DisposeOfRT()
        {
            if (ControlRender != null)
            {
                ControlRender.Dispose();
                ControlRender = null;
            }
        }
        /// <summary>
        /// Allocates a new target without disposing one that already exists, so DisposeOfRT should
        /// come first when replacing it.
        /// </summary>
        public void CreateRT()
        {
            ControlRender = new RenderTarget2D(GraphicsDevice, 806, 512);
        }
        public void ModifyPos()
        {
            int ScrnWidth = GraphicsDevice.Viewport.Width;
            int ScrnHeight = GraphicsDevice.Viewport.Height;
        }
        protected override void LoadContent()
        {
            ModifyPos();
            CreateRT();

            OptionsWnd = Game.Content.Load<Texture2D>("Textures\\GUI\\Skirmish\\Window");
            Btn_Idle = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\Button");
            Btn_PointAt = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\Button_Lit");

            ProgressEmpty = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\Tooltip_Horiz");
            ProgressFill = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\Tooltip_Horiz_Full");

            Orb = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\EqButton_B");
            OrbPoint = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\EqButton_B_Lit");

            EmptySquare = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\SqrButton_Off");
            TickedSquare = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\SqrButton_Tick");

            Empty_Lit = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\SqrButton_Off_Lit");
            Ticked_Lit = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\SqrButton_Tick_Lit");


            Font = Game.Content.Load<SpriteFont>("Fonts\\Font_s");



            // Starts disabled, so the framework skips Update until DisplayScrn turns it on.
            base.Enabled = false;

            // Anim is created, initialized and registered here, after the textures, so DisplayScrn
            // and Render can use it from now on.
            Anim = new Transitions.Anim_ControlOptions(Game, aMain);
            Anim.Initialize();

            Game.Components.Add(Anim);
            base.LoadContent();
        }

        /// <summary>
        /// Allows the game component to update itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override void Update(GameTime gameTime)
        {
            // Input is read only while the panel is active and its open animation has finished;
            // otherwise the hover flags keep their last values.
            if (IsActivated && AnimationFinished)
            {
                int ScrnWidth = GraphicsDevice.Viewport.Width;
                int ScrnHeight = GraphicsDevice.Viewport.Height;

                // Screen position of the panel's content origin. It equals Render's target
                // position plus the target's inner origin: W/2 - 403 + 107 = W/2 - 296 and H/2 -
                // 201 + 31 = H/2 - 170. On 1280x720 that is (344, 190). If the draw offsets
                // change, these must change with them.
                int Base_X = ScrnWidth / 2 - 296;
                int Base_Y = ScrnHeight / 2 - 170;

                #region Sensivity

                PointAtSensi = false;

                // Same 523-by-30 rectangle the bar is drawn at; the bounds are strict, so edge
                // pixels don't count.
                if (aMain.MX > Base_X + 32 && aMain.MX < Base_X + 32 + 523
                    && aMain.MY > Base_Y + 62 && aMain.MY < Base_Y + 62 + 30)
                {
                    PointAtSensi = true;
                    MouseState MS = Mouse.GetState();
                    // There is no edge check here, so holding the button and dragging updates the
                    // value every frame.
                    if (MS.LeftButton == ButtonState.Pressed)
                    {
                        float PosBasis = aMain.MX - (Base_X + 32);
                        // The part of the bar left of the cursor is scaled to 0–20 and truncated:
                        // 261 px in gives 261/523*20 = 9.98, stored as 9.
                        aMain.MouseSensivity = (int)(((float)PosBasis / 523.0f) * 20.0f);

                        if ((PosBasis / 523.0f) > 0.9999f)
                        {
                            aMain.MouseSensivity = 20;
                        }

                        // Main is told of the value on every frame the button is held, even when
                        // it did not change.
                        aMain.MouseSensivityChanged(aMain.MouseSensivity);
                    }
                }

                #endregion

                #region Cam_Slide

                PointAtCamSlide = false;

                // The 32-by-32 checkbox, with the same strict bounds as the slider.
                if (aMain.MX > Base_X + 32 && aMain.MX < Base_X + 32 + 32
                    && aMain.MY > Base_Y + 198 && aMain.MY < Base_Y + 198 + 32)
                {
                    PointAtCamSlide = true;
                    MouseState MS = Mouse.GetState();
                    // Toggles only on the press edge, comparing with OldMS from the previous
                    // active frame, so holding the button flips it once.
                    if (MS.LeftButton == ButtonState.Pressed && OldMS == ButtonState.Released)
                    {
                        aMain.CamSlide = !aMain.CamSlide;
                    }
                }


                #endregion

                // Updated only while input is handled, so after the panel reopens the first
                // comparison uses the state from when input last ran.
                OldMS = Mouse.GetState().LeftButton;
            }
            base.Update(gameTime);
        }

        /// <summary>
        /// Draws the panel in the target's own coordinates. Render shows whatever this last drew,
        /// so it must run before Render for the panel to show current values.
        /// </summary>
        public void RenderControlOptionsToTarget(GameTime gameTime)
        {
            GraphicsDevice.SetRenderTarget(ControlRender);
            // A transparent clear leaves the strip below the 403-high window see-through in the
            // 512-high target.
            GraphicsDevice.Clear(Color.Transparent);



            // Content origin inside the target; Update's hit tests add the target's screen offset
            // to these same values.
            int Base_X = 107;
            int Base_Y = 31;

            aMain.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);

            aMain.spriteBatch.Draw(OptionsWnd, new Rectangle(0, 0, 806, 403), Color.White);
            

            #region Sensivity

            // Each label is drawn twice: a black copy one pixel down and right as a shadow, then
            // white on top.
            aMain.spriteBatch.DrawString(Font, aMain.Strings.GetString("CO_Mouse") + ":",
                    new Vector2(Base_X + 32 + 1, Base_Y + 32 + 1), Color.Black);
            aMain.spriteBatch.DrawString(Font, aMain.Strings.GetString("CO_Mouse") + ":",
                new Vector2(Base_X + 32, Base_Y + 32), Color.White);

            aMain.spriteBatch.Draw(ProgressEmpty, new Rectangle(Base_X + 32, Base_Y + 62, 523, 30), Color.White);

            float Base2 = (float)aMain.MouseSensivity;
            // A value of 19 is drawn as a full bar, the same as 20.
            if (aMain.MouseSensivity == 19)
                Base2 = 20.0f;

            Base2 = (float)Base2 / 20.0f;
            Base2 = (Base2 * 523f);
            // Fill width in pixels: value 10 gives 10/20*523 = 261.5, truncated to 261.
            int WD = (int)Base2;

            float Base3 = (float)aMain.MouseSensivity;
            if (aMain.MouseSensivity == 19)
                Base3 = 20.0f;

            Base3 = (float)Base3 / 20.0f;
            Base3 = (Base3 * (float)1024);
            // The source width takes the same fraction of a 1024-wide region, so the fill image is
            // cropped in step with the bar rather than squeezed; value 10 reads 512 columns.
            int OW = (int)Base3;

            aMain.spriteBatch.Draw(ProgressFill, new Rectangle(Base_X + 32, Base_Y + 62, WD, 30), new Rectangle(0, 0, OW, 128), Color.White);

            int MSize = 26;
            // The 26-pixel knob is centred on the fill's end and sits 2 px in from top and bottom,
            // since (30-26)/2 = 2. It is hidden at 0 and at 19 or more.
            if (aMain.MouseSensivity > 0 && aMain.MouseSensivity < 19)
            {

                // PointAtSensi comes from Update, so the lit knob shows while the cursor is over
                // the bar.
                if (PointAtSensi == false)
                    aMain.spriteBatch.Draw(Orb, new Rectangle(Base_X + 32 + (int)WD - MSize / 2, Base_Y + 62 + (30 - MSize) / 2, MSize, MSize), Color.White);
                if (PointAtSensi)
                    aMain.spriteBatch.Draw(OrbPoint, new Rectangle(Base_X + 32 + (int)WD - MSize / 2, Base_Y + 62 + (30 - MSize) / 2, MSize, MSize), Color.White);
            }

            #endregion

            #region Cam_Slide

            // Exactly one of these four branches draws: lit or plain by hover, ticked or empty by
            // CamSlide.
            if (PointAtCamSlide == false && aMain.CamSlide == false)
            {
                aMain.spriteBatch.Draw(EmptySquare, new Rectangle(Base_X + 32, Base_Y + 198, 32, 32), Color.White);
            }
            if (PointAtCamSlide == false && aMain.CamSlide == true)
            {
                aMain.spriteBatch.Draw(TickedSquare, new Rectangle(Base_X + 32, Base_Y + 198, 32, 32), Color.White);
            }

            if (PointAtCamSlide == true && aMain.CamSlide == false)
            {
                aMain.spriteBatch.Draw(Empty_Lit, new Rectangle(Base_X + 32, Base_Y + 198, 32, 32), Color.White);
            }
            if (PointAtCamSlide == true && aMain.CamSlide == true)
            {
                aMain.spriteBatch.Draw(Ticked_Lit, new Rectangle(Base_X + 32, Base_Y + 198, 32, 32), Color.White);
            }

            int StrYOfs = 5;
            aMain.spriteBatch.DrawString(Font, aMain.Strings.GetString("CO_CamSlide"),
                    new Vector2(Base_X + 74 + 1, Base_Y + 198 + StrYOfs + 1), Color.Black);
            aMain.spriteBatch.DrawString(Font, aMain.Strings.GetString("CO_CamSlide"),
                new Vector2(Base_X + 74, Base_Y + 198 + StrYOfs), Color.White);

            #endregion


            aMain.spriteBatch.End();

            // Restores the back buffer so later draws in the frame don't land in ControlRender,
            // and so the target can be drawn as a texture.
            GraphicsDevice.SetRenderTarget(null);





        }
        /// <summary>
        /// Draws nothing in game or while disabled. Once the open animation has finished the
        /// prepared target is drawn; before that only Anim draws.
        /// </summary>
        public void Render(GameTime gameTime)
        {
            if (Enabled == true && aMain.InGame == false)
            {
                int MouseX = aMain.MX;
                int MouseY = aMain.MY;

                int ScrnWidth = GraphicsDevice.Viewport.Width;
                int ScrnHeight = GraphicsDevice.Viewport.Height;


                if (AnimationFinished)
                {

                    aMain.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
                    // Offset by half the 403-pixel window height (201), not half of 512, so the
                    // visible window is centred; on 1280x720 it lands at (237, 159).
                    aMain.spriteBatch.Draw(ControlRender, new Rectangle(ScrnWidth / 2 - 403, ScrnHeight / 2 - 201, 806, 512), Color.White);
                    aMain.spriteBatch.End();

                }

                if (AnimationFinished == false)
                {
                    Anim.Render();
                    return;
                }


                LeftBtn = Mouse.GetState().LeftButton;
            }
        }

        #region Vars

        Texture2D Btn_Idle;
        Texture2D Btn_PointAt;

        Texture2D ProgressEmpty;
        Texture2D ProgressFill;

        Texture2D Orb;
        Texture2D OrbPoint;

        Texture2D EmptySquare;
        Texture2D Empty_Lit;
        Texture2D TickedSquare;
        Texture2D Ticked_Lit;

        SpriteFont Font;

        public Texture2D OptionsWnd;


        /// <summary>
        /// Opening and closing animation; it is null until LoadContent creates it.
        /// </summary>
        Transitions.Anim_ControlOptions Anim;
        /// <summary>
        /// Set by DisplayScrn and cleared by DisableScrn; it gates input in Update separately from
        /// Enabled.
        /// </summary>
        bool IsActivated;

        /// <summary>
        /// Not set in this class; while it is false, Update ignores input and Render hands drawing
        /// to Anim.
        /// </summary>
        public bool AnimationFinished;

        ButtonState LeftBtn;

        Main aMain;



        /// <summary>
        /// Hover flags written by Update and read when drawing into the target.
        /// </summary>
        bool PointAtSensi;


        bool PointAtCamSlide;

        GUI_DropDown WepDisplay_DropDown;


        /// <summary>
        /// Both render methods need it allocated; it is null after DisposeOfRT until CreateRT runs.
        /// </summary>
        public RenderTarget2D ControlRender;



        /// <summary>
        /// Left-button state from the previous active Update, used for the checkbox's press edge.
        /// </summary>
        ButtonState OldMS;
        #endregion
    }
}
