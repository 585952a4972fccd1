/*
 * Plays a full-screen cut-scene through the video player held by Main, with a fading black overlay
 * and timed subtitles, and restores menu or game state when the clip ends. StartAnim only records
 * the clip and sets flags; the next Draw loads and starts the video and sets Played. Update then
 * pumps the player and watches for the natural end or a Space, Escape or Enter skip. Update and
 * Draw do their work only while Started is true and Ended false. Ending has two branches, one for
 * the menu and one for in-game play, and each restores different state.
 */
using System;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Meridian.Video;
using Meridian___New_World.Engine.Screens;

namespace Meridian___New_World.Engine.Videos
{
    public class CutScenePlayer : Microsoft.Xna.Framework.DrawableGameComponent
    {
        private Texture2D Black;
        private SpriteFont Font;

        /// <summary>
        /// Subtitle strings for the selected language; only the Complex and Flagship clips read
        /// from it.
        /// </summary>
        private StringStorage IntroTxt;

        public bool Started;
        public bool Ended;
        public bool Played;

        public bool PlayedVoice;
        public bool PlayedFlyBy;

        private Main OurMain;

        string ID;

        private Effect VideoFX;
        /// <summary>
        /// Opacity of the black overlay drawn over everything; StartAnim sets it to 255 and it
        /// drops as frames arrive.
        /// </summary>
        private Byte Alpha = 0;

        /// <summary>
        /// Holds the application base directory from LoadContent. Video paths are built from it, so
        /// LoadContent must run before the first Draw of a started clip.
        /// </summary>
        string q;
        bool StopMusic = false;

        /// <summary>
        /// Counts down once per Draw while the player reports Stopped or Playing with a frame;
        /// frames are shown only at zero, and the in-game natural end waits for it too.
        /// </summary>
        int MinDelay = 0;

        public CutScenePlayer(Game game, Main aMain)
            : base(game)
        {
            OurMain = aMain;
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            IntroTxt = new StringStorage();
            IntroTxt.Initialize();
            IntroTxt.LoadLanguage("Language\\" + OurMain.Selected_Lng + "\\Campaign\\Campaign9");

            VideoFX = Game.Content.Load<Effect>("Materials\\Video");
            Black = Game.Content.Load<Texture2D>("Textures\\BlackSquare");
            Font = Game.Content.Load<SpriteFont>("Fonts\\Font_s");

            q = AppContext.BaseDirectory;

            base.LoadContent();
        }

        protected override void UnloadContent()
        {
            base.UnloadContent();
        }

        /// <summary>
        /// Arms playback without touching the video player: Played set to false makes the next Draw
        /// load and start the clip named AnimName. Alpha 255 and MinDelay 10 keep the first frames
        /// hidden. In game, the movement indicator is hidden until the clip ends, and aStopMusic
        /// later suppresses the ambient music restart.
        /// </summary>
        public void StartAnim(String AnimName, bool aStopMusic)
        {
            Started = true;
            Ended = false;
            Played = false;

            StopMusic = aStopMusic;

            ID = AnimName;

            OurMain.CreditsOn = false;

            OurMain.IsMouseVisible = false;
            if (OurMain.InGame == true)
            {
                OurMain.SetCurInt = 20;
            }

            MinDelay = 10;

            Alpha = 255;

            if (OurMain.TerrainHnd != null && OurMain.TerrainHnd.MovementIndicator != null)
            {
                OurMain.TerrainHnd.MovementIndicator.Visible = false;
            }
        }

        public override void Update(GameTime gameTime)
        {
            // Nothing runs before StartAnim, or after an end branch sets Ended.
            if (Started == true && Ended == false)
            {
                // The player is pumped only after Draw has started it; both end checks below
                // depend on its state moving to Stopped.
                if (Played == true && OurMain.CutScenePlayer != null && OurMain.CutScenePlayer.currentState == VideoState.Playing)
                {
                    OurMain.CutScenePlayer.Update();
                }

                // Menu branch, taken outside a game when the logo is not skipped. The natural end
                // and a key skip run the same restore.
                if (OurMain.SKIP_LOGO == false && OurMain.InGame == false)
                {
                    if (Played == true)
                    {
                        if (OurMain.CutScenePlayer != null && OurMain.CutScenePlayer.currentState == VideoState.Stopped)
                        {
                            OurMain.CutScenePlayer.Stop();
                            OurMain.CutScenePlayer.CloseInterfaces();
                            OurMain.DisplayBlackDelay = 20;
                            OurMain.SetCurInt = 0;
                            Ended = true;
                            Started = false;
                            Played = false;
                            // After the Credits clip, the main-menu buttons are shown again,
                            // except those whose text is "none", and the menu returns to its main
                            // state.
                            if (ID == "Credits")
                            {
                                for (Int32 i = 0; i < OurMain.Menu.cButtonCount; i++)
                                {
                                    if (OurMain.Menu.MainMenu_ButtonSet[i].DisplayText != "none")
                                    {
                                        OurMain.Menu.MainMenu_ButtonSet[i].Show();
                                    }
                                }
                                OurMain.Menu.menuState = MenuState.m_Main;
                            }
                            // Menu music and the mouse cursor come back only when CommanderButton
                            // exists.
                            if (OurMain.CommanderButton != null)
                            {
                                OurMain.CommanderButton.Show();
                                OurMain.Audio.PlayMusic("Music_Menu");
                                OurMain.IsMouseVisible = true;
                            }
                        }
                    }

                    // Here any of the three keys skips at once, while the in-game branch also
                    // requires playback to be past position 2.0.
                    if (OurMain.CutScenePlayer != null && Played == true && OurMain.CutScenePlayer.currentState == VideoState.Playing)
                    {
                        KeyboardState keyState = Keyboard.GetState();
                        KeyboardState blah = Keyboard.GetState();
                        KeyboardState kjh = Keyboard.GetState();
                        if (keyState.IsKeyDown(Keys.Space) || blah.IsKeyDown(Keys.Escape) || kjh.IsKeyDown(Keys.Enter))
                        {
                            OurMain.CutScenePlayer.Stop();
                            OurMain.CutScenePlayer.CloseInterfaces();
                            OurMain.DisplayBlackDelay = 20;
                            OurMain.SetCurInt = 0;
                            Ended = true;
                            Started = false;
                            Played = false;
                            if (ID == "Credits")
                            {
                                for (Int32 i = 0; i < OurMain.Menu.cButtonCount; i++)
                                {
                                    if (OurMain.Menu.MainMenu_ButtonSet[i].DisplayText != "none")
                                    {
                                        OurMain.Menu.MainMenu_ButtonSet[i].Show();
                                    }
                                }
                                OurMain.Menu.menuState = MenuState.m_Main;
                            }
                            if (OurMain.CommanderButton != null)
                            {
                                OurMain.CommanderButton.Show();
                                OurMain.Audio.PlayMusic("Music_Menu");
                                OurMain.IsMouseVisible = true;
                            }
                        }
                    }
                }

                // In-game branch: the natural end also needs MinDelay at zero, so it cannot fire
                // within the first ten counted Draw calls after StartAnim.
                if (OurMain.InGame == true)
                {
                    if (Played == true)
                    {
                        if (OurMain.CutScenePlayer != null && OurMain.CutScenePlayer.currentState == VideoState.Stopped && MinDelay <= 0)
                        {
                            OurMain.CutScenePlayer.Stop();
                            OurMain.CutScenePlayer.CloseInterfaces();

                            OurMain.IsMouseVisible = true;

                            OurMain.SetCurInt = 0;

                            Ended = true;
                            Started = false;

                            // Restores the movement indicator that StartAnim hid.
                            if (OurMain.TerrainHnd != null && OurMain.TerrainHnd.MovementIndicator != null)
                            {
                                OurMain.TerrainHnd.MovementIndicator.Visible = true;
                            }

                            // Recentres the cursor before it is shown again.
                            Mouse.SetPosition(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2);
                            OurMain.IsMouseVisible = true;

                            // Ambient music restarts unless music is forced or StartAnim was told
                            // to stop it. The tile set's ambience is restarted in either case, so
                            // TerrainHnd must be non-null here.
                            if (OurMain.ForcedMus == false && StopMusic == false)
                            {
                                OurMain.Audio.PlayMusic("Ambient");
                            }
                            OurMain.Audio.PlayAmbience(OurMain.TerrainHnd.TileSet);

                            OurMain.DisplayBlackDelay = 20;

                            // Bloom is switched on, then off again when the PostProcessing option
                            // is "Disabled", so the option decides its final state.
                            OurMain.bloomPostProcessor.Visible = true;
                            if (OurMain.Options.GetString("PostProcessing") == "Disabled")
                            {
                                if (OurMain.bloomPostProcessor != null)
                                {
                                    OurMain.bloomPostProcessor.Visible = false;
                                }
                            }

                            // Returning here skips base.Update for this frame.
                            Played = false;
                            return;
                        }
                    }
                    // A skip in game is ignored until the player's CurrentPosition passes 2.0, and
                    // unlike the natural end it does not wait for MinDelay.
                    if (OurMain.CutScenePlayer != null && Played == true && OurMain.CutScenePlayer.currentState == VideoState.Playing && OurMain.CutScenePlayer.CurrentPosition > 2.0)
                    {
                        KeyboardState keyState = Keyboard.GetState();
                        KeyboardState blah = Keyboard.GetState();
                        KeyboardState kjh = Keyboard.GetState();
                        if (keyState.IsKeyDown(Keys.Space) || blah.IsKeyDown(Keys.Escape) || kjh.IsKeyDown(Keys.Enter))
                        {
                            if (OurMain.TerrainHnd != null && OurMain.TerrainHnd.MovementIndicator != null)
                            {
                                OurMain.TerrainHnd.MovementIndicator.Visible = true;
                            }

                            OurMain.CutScenePlayer.Stop();
                            OurMain.CutScenePlayer.CloseInterfaces();

                            OurMain.IsMouseVisible = true;

                            OurMain.SetCurInt = 0;
                            Mouse.SetPosition(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2);
                            OurMain.IsMouseVisible = true;

                            Ended = true;

                            if (OurMain.ForcedMus == false && StopMusic == false)
                            {
                                OurMain.Audio.PlayMusic("Ambient");
                            }
                            OurMain.Audio.PlayAmbience(OurMain.TerrainHnd.TileSet);

                            OurMain.DisplayBlackDelay = 20;

                            OurMain.bloomPostProcessor.Visible = true;
                            if (OurMain.Options.GetString("PostProcessing") == "Disabled")
                            {
                                if (OurMain.bloomPostProcessor != null)
                                {
                                    OurMain.bloomPostProcessor.Visible = false;
                                }
                            }

                            Played = false;
                            return;
                        }
                    }
                }
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Draw also starts playback. It works only between StartAnim and the end: it loads the
        /// clip on its first call, then draws the frame, the subtitle and the black overlay, in
        /// that order.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            if (Started == true && Ended == false)
            {
                Int32 Width = GraphicsDevice.Viewport.Width;
                Int32 Height = GraphicsDevice.Viewport.Height;

                // Picture height: 72000 / 1280 is integer division giving 56, which is then scaled
                // by Width / 100. A 1280-wide viewport gets a 716.8 px band; with height 720, PosY
                // = (Int32)(360 − 358.4) = 1, centring the band.
                Int32 VideoHeight = 72000;

                float dVHeight = VideoHeight / 1280;
                dVHeight *= Width;
                dVHeight /= (100);

                Int32 PosY = (Int32)(Height / 2 - (dVHeight / 2));

                // The first Draw after StartAnim builds the path from the base directory and clip
                // ID, starts the player and sets Played, so this runs once per clip.
                if (Started == true && Ended == false && Played == false)
                {
                    OurMain.CutScenePlayer.ChangeVideo(q + "Content/CutScenes/Video/" + ID + ".avi");
                    OurMain.CutScenePlayer.Play();
                    Played = true;
                }
                if (Played == true)
                {
                    // A video that sits in Stopped still uses up the delay, so the in-game end
                    // check can be reached.
                    if (OurMain.CutScenePlayer != null && OurMain.CutScenePlayer.currentState == VideoState.Stopped && MinDelay > 0)
                    {
                        MinDelay -= 1;
                    }
                    if (OurMain.CutScenePlayer != null && OurMain.CutScenePlayer.currentState == VideoState.Playing && OurMain.CutScenePlayer.outputFrame != null)
                    {
                        // The overlay loses 5 per Draw once frames arrive. 255 is a multiple of 5,
                        // so Alpha reaches exactly 0 after 51 calls and the byte never wraps.
                        if (Alpha > 0)
                        {
                            Alpha -= 5;
                        }

                        if (MinDelay > 0)
                        {
                            MinDelay -= 1;
                        }

                        // Until MinDelay runs out, only the black overlay is drawn.
                        if (MinDelay <= 0)
                        {
                            // The frame goes through the Video effect, is flipped vertically and
                            // is stretched from its VideoWidth by VideoHeight source into the
                            // full-width band.
                            OurMain.spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, VideoFX);

                            OurMain.spriteBatch.Draw(OurMain.CutScenePlayer.outputFrame, new Rectangle(0, PosY, Width, (Int32)dVHeight), new Rectangle(0, 0, OurMain.CutScenePlayer.VideoWidth, OurMain.CutScenePlayer.VideoHeight), Color.White, 0, Vector2.Zero, SpriteEffects.FlipVertically, 0);
                            OurMain.spriteBatch.End();

                            // A single space is the default, so outside all timed windows nothing
                            // visible is drawn while MeasureString still gets a valid string.
                            String Text = " ";

                            // Each window tests CurrentPosition; where windows overlap, the later
                            // test wins because it overwrites Text.
                            if (ID == "Complex")
                            {
                                if (OurMain.CutScenePlayer.CurrentPosition > 25.94f && OurMain.CutScenePlayer.CurrentPosition < 28)
                                {
                                    Text = IntroTxt.GetString("MapIntro_0");
                                }
                                if (OurMain.CutScenePlayer.CurrentPosition > 65 && OurMain.CutScenePlayer.CurrentPosition < 68.26f)
                                {
                                    Text = IntroTxt.GetString("MapIntro_1");
                                }
                                if (OurMain.CutScenePlayer.CurrentPosition > 68.5 && OurMain.CutScenePlayer.CurrentPosition < 73.5)
                                {
                                    Text = IntroTxt.GetString("MapIntro_2");
                                }
                                if (OurMain.CutScenePlayer.CurrentPosition > 75.2f && OurMain.CutScenePlayer.CurrentPosition < 78.8f)
                                {
                                    Text = IntroTxt.GetString("MapIntro_3");
                                }
                            }
                            if (ID == "Flagship")
                            {
                                if (OurMain.CutScenePlayer.CurrentPosition > 2.96f && OurMain.CutScenePlayer.CurrentPosition < 10.73f)
                                {
                                    // Two strings joined with a newline form a two-line subtitle.
                                    Text = IntroTxt.GetString("Flship_0") + "\n" + IntroTxt.GetString("Flship_1");
                                }
                                if (OurMain.CutScenePlayer.CurrentPosition > 10.74f && OurMain.CutScenePlayer.CurrentPosition < 16.600000381469727)
                                {
                                    Text = IntroTxt.GetString("Flship_2a") + "\n" + IntroTxt.GetString("Flship_2b");
                                }
                                if (OurMain.CutScenePlayer.CurrentPosition > 16.610000610351562 && OurMain.CutScenePlayer.CurrentPosition < 19.43000030517578)
                                {
                                    Text = IntroTxt.GetString("Flship_3");
                                }
                                if (OurMain.CutScenePlayer.CurrentPosition > 19.530000686645508 && OurMain.CutScenePlayer.CurrentPosition < 25.15999984741211)
                                {
                                    Text = IntroTxt.GetString("Flship_4a") + "\n" + IntroTxt.GetString("Flship_4b");
                                }
                                if (OurMain.CutScenePlayer.CurrentPosition > 25.170000076293945 && OurMain.CutScenePlayer.CurrentPosition < 29.829999923706055)
                                {
                                    Text = IntroTxt.GetString("Flship_5");
                                }
                                if (OurMain.CutScenePlayer.CurrentPosition > 29.84000015258789 && OurMain.CutScenePlayer.CurrentPosition < 33.959999084472656)
                                {
                                    Text = IntroTxt.GetString("Flship_6");
                                }
                            }

                            Vector2 TextSize = Font.MeasureString(Text);

                            OurMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                            OurMain.spriteBatch.DrawString(Font, Text, new Vector2(Width / 2 - TextSize.X / 2 + 2, Height - 32 - TextSize.Y / 2 + 2), Color.Black);
                            OurMain.spriteBatch.DrawString(Font, Text, new Vector2(Width / 2 - TextSize.X / 2, Height - 32 - TextSize.Y / 2), Color.White);
                            OurMain.spriteBatch.End();
                        }
                    }
                }

                // The overlay is drawn after the frame on every active Draw, so it fades the
                // picture in from black until Alpha reaches 0. Alpha in every channel gives
                // premultiplied black.
                OurMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                OurMain.spriteBatch.Draw(Black, new Rectangle(0, 0, Width, Height), new Color(Alpha, Alpha, Alpha, Alpha));
                OurMain.spriteBatch.End();

                base.Draw(gameTime);
            }
        }
    }
}
