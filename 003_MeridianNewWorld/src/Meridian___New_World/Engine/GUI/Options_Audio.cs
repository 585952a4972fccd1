/*
 * Runs the audio options window, with music and sound sliders, three toggle boxes for unit
 * responses, ambient sound and interface sound, and a language drop-down. Update hit-tests the
 * mouse against a layout centred on the viewport and writes the results straight into the shared
 * Main object and its Audio settings. RenderAudioOptionsToTarget paints the window into an
 * off-screen target using the same offsets from a fixed local origin. Render then blits that
 * target to the centre of the screen, or hands drawing to the open/close animation until
 * AnimationFinished is set. LoadContent must run before DisplayScrn or DisableScrn, because it
 * creates both the animation and the drop-down.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Meridian___New_World.Engine.GUI.Transitions;
using System.Collections.Generic;

namespace Meridian___New_World.Engine.GUI
{
    public class Options_Audio : Microsoft.Xna.Framework.DrawableGameComponent
    {
        /// <summary>
        /// Each control has a plain and a lit texture; the hover flags set in Update pick which one
        /// is drawn.
        /// </summary>
        Texture2D Btn_Idle;
        Texture2D Btn_PointAt;
        
        Texture2D ProgressEmpty, ProgressFill;
        Texture2D Orb, OrbPoint;
        Texture2D EmptySquare, Empty_Lit;
        Texture2D TickedSquare, Ticked_Lit;

        private SpriteFont Font;
        
        public Texture2D OptionsWnd;

        /// <summary>
        /// Created in LoadContent and added to the game's components; until AnimationFinished is
        /// true, Render defers all drawing to it.
        /// </summary>
        Anim_AudioOptions Anim;

        public GUI_DropDown Lang_DropDown;

        bool IsActivated;

        /// <summary>
        /// Public flag that gates both input handling in Update and the direct blit in Render.
        /// </summary>
        public bool AnimationFinished;

        ButtonState LeftBtn;

        Main aMain;

        /// <summary>
        /// Hover flags are cleared and recomputed on every active Update, then read by the
        /// render-target pass to choose lit or plain art.
        /// </summary>
        bool PointAtMus;
        bool PointAtSnd;

        bool PointAtUnitV;
        bool PointAtAmb;
        bool PointAtInterf;

        /// <summary>
        /// Set while the sound slider is being dragged, so a sample can be played once at the new
        /// volume after the button is let go.
        /// </summary>
        bool SndChanged;

        /// <summary>
        /// Off-screen image of the whole window, 806 by 512; the window texture fills only the top
        /// 403 rows and the rest stays transparent from the clear.
        /// </summary>
        public RenderTarget2D GraphRender;

        /// <summary>
        /// Left button state from the previous active Update; the toggle boxes flip only on a
        /// Released-to-Pressed edge. It is refreshed only while the screen is active and its
        /// animation has finished.
        /// </summary>
        ButtonState OldMS;

        public Options_Audio(Game game, Main OurMain)
            : base(game)
        {
            this.aMain = OurMain;
        }

        /// <summary>
        /// Enables the component, so Render draws it, and starts the open animation; input stays
        /// ignored until AnimationFinished is true.
        /// </summary>
        public void DisplayScrn()
        {
            base.Enabled = true;

            IsActivated = true;

            Lang_DropDown.Visible = true;

            Anim.PlayOpenAnim();
        }

        /// <summary>
        /// Stops input handling and hides the drop-down, but leaves Enabled on so Render can still
        /// show the closing animation.
        /// </summary>
        public void DisableScrn()
        {
            IsActivated = false;

            Lang_DropDown.Visible = false;

            Anim.PlayClosedAnim();
        }

        /// <summary>
        /// The null check makes repeated calls harmless.
        /// </summary>
        public void DisposeOfRT()
        {
            if (GraphRender != null)
            {
                GraphRender.Dispose();
                GraphRender = null;
            }
        }

        /// <summary>
        /// Overwrites the field without releasing an existing target, so DisposeOfRT should come
        /// first when the target is rebuilt.
        /// </summary>
        public void CreateRT()
        {
            this.GraphRender = new RenderTarget2D(base.GraphicsDevice, 806, 512);
        }

        /// <summary>
        /// Puts the drop-down back at screen coordinates; the render-target pass moves it to local
        /// coordinates, so this must run before it is drawn on screen.
        /// </summary>
        public void ModifyPos()
        {
            int ScrnX, ScrnY;

            ScrnX = GraphicsDevice.Viewport.Width / 2 - 296;
            ScrnY = GraphicsDevice.Viewport.Height / 2 - 170;

            if (Lang_DropDown != null)
            {
                Lang_DropDown.Pos = new Vector2(ScrnX + 318, ScrnY + 266);
            }
        }

        protected override void LoadContent()
        {
            // The drop-down does not exist yet on this call, so the null check turns it into a
            // no-op here; the drop-down is placed explicitly further down.
            ModifyPos();
            CreateRT();

            OptionsWnd = Game.Content.Load<Texture2D>(@"Textures\GUI\Skirmish\Window");

            //Load the Button Textures
            Btn_Idle = Game.Content.Load<Texture2D>(@"Textures\GUI\Window\Blue\Button");
            Btn_PointAt = Game.Content.Load<Texture2D>(@"Textures\GUI\Window\Blue\Button_Lit");
            ProgressEmpty = Game.Content.Load<Texture2D>(@"Textures\GUI\Window\Blue\Tooltip_Horiz");
            ProgressFill = Game.Content.Load<Texture2D>(@"Textures\GUI\Window\Blue\Tooltip_Horiz_Full");
            Orb = base.Game.Content.Load<Texture2D>(@"Textures\GUI\Window\Production\EqButton_B");
            OrbPoint = base.Game.Content.Load<Texture2D>(@"Textures\GUI\Window\Production\EqButton_B_Lit");

            EmptySquare = base.Game.Content.Load<Texture2D>(@"Textures\GUI\Window\Blue\SqrButton_Off");
            TickedSquare = base.Game.Content.Load<Texture2D>(@"Textures\GUI\Window\Blue\SqrButton_Tick");
            Empty_Lit = base.Game.Content.Load<Texture2D>(@"Textures\GUI\Window\Blue\SqrButton_Off_Lit");
            Ticked_Lit = base.Game.Content.Load<Texture2D>(@"Textures\GUI\Window\Blue\SqrButton_Tick_Lit");

            this.Font = Game.Content.Load<SpriteFont>(@"Fonts\Font_s");


            // The component starts disabled and stays hidden until DisplayScrn.
            base.Enabled = false;

            
            Anim = new Anim_AudioOptions(Game, aMain);
            Anim.Initialize();
            Game.Components.Add(Anim);

            int ScrnX, ScrnY;

            ScrnX = GraphicsDevice.Viewport.Width / 2 - 296;
            ScrnY = GraphicsDevice.Viewport.Height / 2 - 170;
            // Same offsets as ModifyPos: the box sits 318 right and 266 down from the window
            // origin, below the sub-language label.
            Lang_DropDown = new GUI_DropDown(Game, this.aMain, new Vector2(ScrnX + 318, ScrnY + 266));
            Lang_DropDown.YModif = 266;
            Lang_DropDown.Initialize();
            Game.Components.Add(Lang_DropDown);

            List<string> ListContent = new List<string>();
            ListContent.Add("English");
            ListContent.Add("German");
            ListContent.Add("French");
            ListContent.Add("Russian");
            ListContent.Add("Hungarian");
            ListContent.Add("Czech");
            ListContent.Add("Portugese");
            ListContent.Add("Polish");
            Lang_DropDown.SetListContent(ListContent);
            // The shown text comes from the saved Language option, while the selection index
            // starts at the first list entry.
            Lang_DropDown.DisplayText = aMain.Options.GetString("Language");
            Lang_DropDown.ListSelID = 0;
            Lang_DropDown.Visible = false;

            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            if (IsActivated && AnimationFinished)
            {
                int ScrnX, ScrnY;
                float PosF, Modif;

                // The window origin is the viewport centre minus (296, 170); for a 1280x720
                // viewport that gives (344, 190). The render pass uses the local origin (107, 31)
                // and blits at centre minus (403, 201), which lands on the same screen point.
                ScrnX = GraphicsDevice.Viewport.Width / 2 - 296;
                ScrnY = GraphicsDevice.Viewport.Height / 2 - 170;

                PointAtMus = false;

                // The bounds are strict, so the music bar responds to 522 columns and 29 rows
                // inside a 523 by 30 box.
                if (aMain.MX > ScrnX + 32 && aMain.MX < ScrnX + 32 + 523 && aMain.MY > ScrnY + 62 && aMain.MY < ScrnY + 62 + 30)
                {
                    PointAtMus = true;

                    MouseState MS = Mouse.GetState();

                    if (MS.LeftButton == ButtonState.Pressed)
                    {
                        // Adjust the music volume
                        PosF = aMain.MX - (ScrnX + 32);
                        // There is no press edge test, so holding the button drags the level every
                        // frame. Example: a mouse 300 pixels into the bar gives 300 / 523 ≈ 0.574.
                        aMain.MusicVolume = PosF / 523;
                        // Values within 0.05 of either end snap to exactly 0 or 1, so the ends are
                        // reachable despite the strict bounds: 20 pixels gives 0.038, which
                        // becomes 0.
                        if (aMain.MusicVolume <= 0.05f) { aMain.MusicVolume = 0.0f; }
                        if (aMain.MusicVolume >= 0.95f) { aMain.MusicVolume = 1.0f; }

                        // Now adjust the ambient volume
                        aMain.AmbientVolume = aMain.MusicVolume;

                        //Start the menu music if it isn't playing and the volume isn't zero
                        aMain.Audio.UnMuteAudio(aMain.MusicVolume);
                        // UnMuteAudio is called on every frame the button is held. The menu track
                        // restarts only when the volume is above zero and it is not already
                        // playing.
                        if (aMain.MusicVolume > 0.0f && !aMain.Audio.IsMusicPlaying("Music_Menu"))
                        {
                            aMain.Audio.PlayMusic("Music_Menu");
                        }
                    }
                }



                PointAtSnd = false;

                // Same slider logic as the music bar, 68 pixels lower; it sets only the sound
                // volume and leaves ambient alone.
                if (aMain.MX > ScrnX + 32 && aMain.MX < ScrnX + 32 + 523 && aMain.MY > ScrnY + 130 && aMain.MY < ScrnY + 130 + 30)
                {
                    PointAtSnd = true;

                    MouseState MS = Mouse.GetState();

                    if (MS.LeftButton == ButtonState.Pressed)
                    {
                        // Adjust the sound volume
                        PosF = aMain.MX - (ScrnX + 32);
                        aMain.SoundVolume = PosF / 523;
                        if (aMain.SoundVolume <= 0.05f) { aMain.SoundVolume = 0.0f; }
                        if (aMain.SoundVolume >= 0.95f) { aMain.SoundVolume = 1.0f; }

                        aMain.Audio.SetVolume(aMain.SoundVolume);

                        // The preview sound is not played here, because the button is still down
                        // on this frame.
                        SndChanged = true;
                    }
                }

                PointAtUnitV = false;

                // The three toggle boxes are 32 by 32, with no scaling or drag behaviour.
                if (aMain.MX > ScrnX + 32 && aMain.MX < ScrnX + 32 + 32 && aMain.MY > ScrnY + 198 && aMain.MY < ScrnY + 198 + 32)
                {
                    PointAtUnitV = true;

                    MouseState MS = Mouse.GetState();

                    // Requiring the previous state to be Released makes a held click flip the
                    // setting once rather than on every frame.
                    if (MS.LeftButton == ButtonState.Pressed && OldMS == ButtonState.Released)
                    {
                        aMain.Audio.UnitResponseOn = !aMain.Audio.UnitResponseOn;
                    }
                }

                PointAtAmb = false;

                if (aMain.MX > ScrnX + 32 && aMain.MX < ScrnX + 32 + 32 && aMain.MY > ScrnY + 266 && aMain.MY < ScrnY + 266 + 32)
                {
                    PointAtAmb = true;

                    MouseState MS = Mouse.GetState();

                    if (MS.LeftButton == ButtonState.Pressed && OldMS == ButtonState.Released)
                    {
                        aMain.Audio.AmbientOn = !aMain.Audio.AmbientOn;
                    }
                }

                PointAtInterf = false;

                if (aMain.MX > ScrnX + 318 && aMain.MX < ScrnX + 318 + 32 && aMain.MY > ScrnY + 198 && aMain.MY < ScrnY + 198 + 32)
                {
                    PointAtInterf = true;

                    MouseState MS = Mouse.GetState();

                    if (MS.LeftButton == ButtonState.Pressed && OldMS == ButtonState.Released)
                    {
                        aMain.Audio.InterfaceOn = !aMain.Audio.InterfaceOn;
                    }
                }


                // The button may be released anywhere, not only over the bar; one ShieldHit sample
                // then plays as an audible check of the new sound volume.
                if (SndChanged)
                {
                    MouseState MS = Mouse.GetState();

                    if (MS.LeftButton == ButtonState.Released)
                    {
                        SndChanged = false;
                        aMain.Audio.PlaySound(global::Engine.Audio.SoundEffectName.ShieldHit, 0);
                    }

                }

                // Stored last so the edge tests above compare against the previous frame.
                OldMS = Mouse.GetState().LeftButton;
            }

            base.Update(gameTime);
        }

        public void RenderAudioOptionsToTarget(GameTime gameTime)
        {
            // Everything until SetRenderTarget(null) draws into GraphRender, not the back buffer.
            GraphicsDevice.SetRenderTarget(GraphRender);
            GraphicsDevice.Clear(Color.Transparent);

            int ScrnX, ScrnY;

            // Local origin inside the target; Update's hit boxes use the same offsets from the
            // screen origin.
            ScrnX = 107;
            ScrnY = 31;

            aMain.spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend);

            aMain.spriteBatch.Draw(OptionsWnd, new Rectangle(0, 0, 806, 403), Color.White);
            // Each label is drawn twice, first in black one pixel down and right as a shadow, then
            // in white.
            aMain.spriteBatch.DrawString(Font, aMain.Strings.GetString("AO_Mus") + ":", new Vector2(ScrnX + 32 + 1, ScrnY + 32 + 1), Color.Black);
            aMain.spriteBatch.DrawString(Font, aMain.Strings.GetString("AO_Mus") + ":", new Vector2(ScrnX + 32, ScrnY + 32), Color.White);

            aMain.spriteBatch.DrawString(Font, aMain.Strings.GetString("AO_Snd") + ":", new Vector2(ScrnX + 32 + 1, ScrnY + 100 + 1), Color.Black);
            aMain.spriteBatch.DrawString(Font, aMain.Strings.GetString("AO_Snd") + ":", new Vector2(ScrnX + 32, ScrnY + 100), Color.White);

            aMain.spriteBatch.Draw(ProgressEmpty, new Rectangle(ScrnX + 32, ScrnY + 62, 523, 30), Color.White);
            aMain.spriteBatch.Draw(ProgressEmpty, new Rectangle(ScrnX + 32, ScrnY + 130, 523, 30), Color.White);

            // The on-screen fill width scales the volume by the bar's 523 pixels, while the source
            // rectangle scales by 1024 texture columns. At 0.5 this gives 261 screen pixels
            // showing 512 texture columns, so the texture is cropped rather than squashed.
            float Perc = aMain.MusicVolume;
            Perc *= 523;
            int Amount = (int)Perc;
            float TexPerc = aMain.MusicVolume;
            TexPerc *= 1024;
            int TexAmount = (int)TexPerc;
            aMain.spriteBatch.Draw(ProgressFill, new Rectangle(ScrnX + 32, ScrnY + 62, Amount, 30), new Rectangle(0, 0, TexAmount, 128), Color.White);

            // The 26-pixel orb is centred on the fill end and inset (30 - 26) / 2 = 2 pixels
            // vertically.
            int OrbSize = 26;
            // After snapping, a volume is exactly 0 or 1 at the ends, so this range hides the orb
            // there and shows it for every level in between.
            if (aMain.MusicVolume >= 0.02f && aMain.MusicVolume <= 0.98f)
            {
                if (!PointAtMus)
                {
                    aMain.spriteBatch.Draw(Orb, new Rectangle(ScrnX + 32 + Amount - (OrbSize / 2), ScrnY + 62 + ((30 - OrbSize) / 2), OrbSize, OrbSize), Color.White);
                }
                if (PointAtMus)
                {
                    aMain.spriteBatch.Draw(OrbPoint, new Rectangle(ScrnX + 32 + Amount - (OrbSize / 2), ScrnY + 62 + ((30 - OrbSize) / 2), OrbSize, OrbSize), Color.White);
                }
            }


            Perc = aMain.SoundVolume;
            Perc *= 523;
            Amount = (int)Perc;
            TexPerc = aMain.SoundVolume;
            TexPerc *= 1024;
            TexAmount = (int)TexPerc;
            aMain.spriteBatch.Draw(ProgressFill, new Rectangle(ScrnX + 32, ScrnY + 130, Amount, 30), new Rectangle(0, 0, TexAmount, 128), Color.White);

            // Same fill and orb drawing as the music bar, 68 pixels lower and driven by the sound
            // volume.
            if (aMain.SoundVolume >= 0.02f && aMain.SoundVolume <= 0.98f)
            {
                if (!PointAtSnd)
                {
                    aMain.spriteBatch.Draw(Orb, new Rectangle(ScrnX + 32 + Amount - (OrbSize / 2), ScrnY + 130 + ((30 - OrbSize) / 2), OrbSize, OrbSize), Color.White);
                }
                if (PointAtSnd)
                {
                    aMain.spriteBatch.Draw(OrbPoint, new Rectangle(ScrnX + 32 + Amount - (OrbSize / 2), ScrnY + 130 + ((30 - OrbSize) / 2), OrbSize, OrbSize), Color.White);
                }
            }

            // The four conditions cover hover and on/off exclusively, so exactly one texture is
            // drawn per box; the two groups below repeat this for ambient and interface.
            if (!PointAtUnitV && !aMain.Audio.UnitResponseOn) { aMain.spriteBatch.Draw(EmptySquare, new Rectangle(ScrnX + 32, ScrnY + 198, 32, 32), Color.White); }
            if (!PointAtUnitV && aMain.Audio.UnitResponseOn) { aMain.spriteBatch.Draw(TickedSquare, new Rectangle(ScrnX + 32, ScrnY + 198, 32, 32), Color.White); }
            if (PointAtUnitV && !aMain.Audio.UnitResponseOn) { aMain.spriteBatch.Draw(Empty_Lit, new Rectangle(ScrnX + 32, ScrnY + 198, 32, 32), Color.White); }
            if (PointAtUnitV && aMain.Audio.UnitResponseOn) { aMain.spriteBatch.Draw(Ticked_Lit, new Rectangle(ScrnX + 32, ScrnY + 198, 32, 32), Color.White); }

            if (!PointAtAmb && !aMain.Audio.AmbientOn) { aMain.spriteBatch.Draw(EmptySquare, new Rectangle(ScrnX + 32, ScrnY + 266, 32, 32), Color.White); }
            if (!PointAtAmb && aMain.Audio.AmbientOn) { aMain.spriteBatch.Draw(TickedSquare, new Rectangle(ScrnX + 32, ScrnY + 266, 32, 32), Color.White); }
            if (PointAtAmb && !aMain.Audio.AmbientOn) { aMain.spriteBatch.Draw(Empty_Lit, new Rectangle(ScrnX + 32, ScrnY + 266, 32, 32), Color.White); }
            if (PointAtAmb && aMain.Audio.AmbientOn) { aMain.spriteBatch.Draw(Ticked_Lit, new Rectangle(ScrnX + 32, ScrnY + 266, 32, 32), Color.White); }

            if (!PointAtInterf && !aMain.Audio.InterfaceOn) { aMain.spriteBatch.Draw(EmptySquare, new Rectangle(ScrnX + 318, ScrnY + 198, 32, 32), Color.White); }
            if (!PointAtInterf && aMain.Audio.InterfaceOn) { aMain.spriteBatch.Draw(TickedSquare, new Rectangle(ScrnX + 318, ScrnY + 198, 32, 32), Color.White); }
            if (PointAtInterf && !aMain.Audio.InterfaceOn) { aMain.spriteBatch.Draw(Empty_Lit, new Rectangle(ScrnX + 318, ScrnY + 198, 32, 32), Color.White); }
            if (PointAtInterf && aMain.Audio.InterfaceOn) { aMain.spriteBatch.Draw(Ticked_Lit, new Rectangle(ScrnX + 318, ScrnY + 198, 32, 32), Color.White); }

            // Labels start 42 pixels right of their box, which is 32 wide plus a 10-pixel gap, and
            // 5 pixels down to line up with the box.
            int TextYMod = 5;
            aMain.spriteBatch.DrawString(Font, aMain.Strings.GetString("UnitResp"), new Vector2(ScrnX + 32 + 42 + 1, ScrnY + 198 + TextYMod + 1), Color.Black);
            aMain.spriteBatch.DrawString(Font, aMain.Strings.GetString("UnitResp"), new Vector2(ScrnX + 32 + 42, ScrnY + 198 + TextYMod), Color.White);

            aMain.spriteBatch.DrawString(Font, aMain.Strings.GetString("Ambient"), new Vector2(ScrnX + 32 + 42 + 1, ScrnY + 266 + TextYMod + 1), Color.Black);
            aMain.spriteBatch.DrawString(Font, aMain.Strings.GetString("Ambient"), new Vector2(ScrnX + 32 + 42, ScrnY + 266 + TextYMod), Color.White);

            aMain.spriteBatch.DrawString(Font, aMain.Strings.GetString("InterfaceSnd"), new Vector2(ScrnX + 318 + 42 + 1, ScrnY + 198 + TextYMod + 1), Color.Black);
            aMain.spriteBatch.DrawString(Font, aMain.Strings.GetString("InterfaceSnd"), new Vector2(ScrnX + 318 + 42, ScrnY + 198 + TextYMod), Color.White);

            aMain.spriteBatch.DrawString(Font, aMain.Strings.GetString("SubLng") + ":", new Vector2(ScrnX + 318 + 1, ScrnY + 240 + 1), Color.Black);
            aMain.spriteBatch.DrawString(Font, aMain.Strings.GetString("SubLng") + ":", new Vector2(ScrnX + 318, ScrnY + 240), Color.White);

            aMain.spriteBatch.End();

            //Draw drop down last on the render target so that it doesn't appear behind window
            if (!AnimationFinished)
            {
                // While the animation runs, the drop-down is moved to target-local coordinates and
                // baked into the image, after the window so it draws on top. Its position is left
                // local until ModifyPos restores screen coordinates.
                Lang_DropDown.Pos = new Vector2(ScrnX + 318, ScrnY + 266);
                Lang_DropDown.Draw(gameTime);
            }

            // Restoring the back buffer is required before Render or anything else draws to the
            // screen.
            GraphicsDevice.SetRenderTarget(null);
        }

        public void Render(GameTime gameTime)
        {
            // Draws nothing while disabled or during gameplay.
            if (base.Enabled && !aMain.InGame)
            {
                int MX = aMain.MX;
                int MY = aMain.MY;

                int ScrnWidth, ScrnHeight;
                ScrnWidth = GraphicsDevice.Viewport.Width;
                ScrnHeight = GraphicsDevice.Viewport.Height;

                if (AnimationFinished)
                {
                    aMain.spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend);

                    // The target is centred by subtracting half its width, 403, and 201 of its
                    // height. This keeps it aligned with the hit boxes computed in Update.
                    aMain.spriteBatch.Draw(GraphRender, new Rectangle(ScrnWidth / 2 - 403, ScrnHeight / 2 - 201, 806, 512), Color.White);

                    aMain.spriteBatch.End();

                    // Undoes the local position the render-target pass may have set, so the live
                    // drop-down draws over the blit at its on-screen place.
                    ModifyPos();

                    Lang_DropDown.Draw(gameTime);
                }
                else
                {
                    // Returns early, so the mouse state below is not sampled while the animation
                    // is drawing.
                    Anim.Render();
                    return;
                }

                LeftBtn = Mouse.GetState().LeftButton;
            }

        }
    }
}
