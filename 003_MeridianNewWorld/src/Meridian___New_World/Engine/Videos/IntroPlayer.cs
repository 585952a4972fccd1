/*
 * Plays the opening sequence: StartAnim hides the mouse and GUI and loads the campaign text. For
 * about 5 seconds a fading-in "presents" title is drawn, and then Update starts the intro video on
 * the shared cut-scene player. Draw letterboxes each video frame through the Video effect and
 * overlays subtitles chosen by playback position. When the video reaches Stopped or Space, Escape
 * or Enter is pressed, Update stops the player, restores the mouse and loads the first campaign
 * map. Update and Draw share the Started, Ended, Played and WasStoried flags, and both do nothing
 * unless Started is true and Ended is false.
 */
using System.Text;

using Microsoft.Xna.Framework; // Main functions
using Microsoft.Xna.Framework.Audio; // sounds.
using Microsoft.Xna.Framework.Content; // Loading resources.
using Microsoft.Xna.Framework.Graphics; // Drawing images and 2d stuff.
using Microsoft.Xna.Framework.Input; // Keyboard and mouse support





using Microsoft.Xna.Framework.Media;

using Keys = Microsoft.Xna.Framework.Input.Keys;



// Sunburn Imports.
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Lights;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Effects;


namespace Meridian___New_World.Engine.Videos
{
    public class IntroPlayer : DrawableGameComponent
    {
        Texture2D FadeOut;
        SpriteFont Font;
        /// <summary>
        /// Language strings for the title and the "Intro_00" to "Intro_09" subtitles, filled by
        /// StartAnim.
        /// </summary>
        StringStorage IntroTxt;

        bool Started;
        /// <summary>
        /// Set when the intro finishes; together with Started it gates both Update and Draw.
        /// </summary>
        public bool Ended;
        /// <summary>
        /// True while the video has been started on the cut-scene player; false during the title
        /// phase.
        /// </summary>
        public bool Played;

        public bool PlayedVoice;
        public bool PlayedFlyBy;

        Main OurMain;

        /// <summary>
        /// Both accumulate elapsed seconds from StartAnim onward. StoryDelay decides when the title
        /// phase ends.
        /// </summary>
        float Timer;
        float StoryDelay;

        /// <summary>
        /// Title brightness used for all four colour channels; raised by 5 per draw up to 255,
        /// which takes 51 draws from 0.
        /// </summary>
        byte Fade;

        /// <summary>
        /// Becomes true once the 5-second title phase is over; the video is only started after
        /// that.
        /// </summary>
        bool WasStoried;


        Effect VideoFX;

        /// <summary>
        /// Number of draws with an available frame to skip before the first video frame is shown.
        /// </summary>
        int MinDelay;
        public IntroPlayer(Game game, Main aMain)
            : base(game)
        {
            OurMain = aMain;
        }

        /// <summary>
        /// Allows the game component to perform any initialization it needs to before starting
        /// to run.  This is where it can query for any required services and load content.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            IntroTxt = new StringStorage();
            IntroTxt.Initialize();

            FadeOut = Game.Content.Load<Texture2D>("Materials\\BorderFadeout");
            Font = Game.Content.Load<SpriteFont>("Fonts\\Font_s");

            VideoFX = Game.Content.Load<Effect>("Materials\\Video");
            base.LoadContent();
        }

        protected override void UnloadContent()
        {

            base.UnloadContent();
        }

        /// <summary>
        /// Stops the player and releases its interfaces without changing Started, Ended or Played.
        /// </summary>
        public void Interrupt()
        {
            OurMain.CutScenePlayer.Stop();
            OurMain.CutScenePlayer.CloseInterfaces();
        }

        /// <summary>
        /// Must be called before the intro runs; it resets every phase flag so the sequence can be
        /// replayed from the title. Fade is not reset here.
        /// </summary>
        public void StartAnim()
        {
            Timer = 0;
            StoryDelay = 0;
            Started = true;
            Ended = false;
            Played = false;
            WasStoried = false;
            // Language folder comes from the selected language, so the subtitles follow the
            // current language setting.
            IntroTxt.LoadLanguage("Language\\" + OurMain.Selected_Lng + "\\Campaign\\Campaign1");
            MinDelay = 10;

            OurMain.IsMouseVisible = false;

            OurMain.Scripts.GUI_HideAll(true);
        }

        /// <summary>
        /// Allows the game component to update itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override void Update(GameTime gameTime)
        {

            // Nothing runs before StartAnim or after the intro has ended.
            if (Started == true && Ended == false)
            {
                // The player is only advanced while it reports Playing.
                if (Played == true)
                {
                    if (OurMain.CutScenePlayer.currentState == Meridian.Video.VideoState.Playing)
                    {
                        OurMain.CutScenePlayer.Update();
                    }
                }

                Timer += (float)gameTime.ElapsedGameTime.TotalSeconds;
                StoryDelay += (float)gameTime.ElapsedGameTime.TotalSeconds;


                // During the title phase (WasStoried false) none of the video logic runs.
                if(WasStoried == true)
                {
                    // The video ran to Stopped: finish the intro. Ended and Started are set before
                    // LoadMap, so the later blocks in this update skip.
                    if (Played == true && OurMain.CutScenePlayer != null && OurMain.CutScenePlayer.currentState == Meridian.Video.VideoState.Stopped)
                    {
                        OurMain.CutScenePlayer.Stop();
                        OurMain.CutScenePlayer.CloseInterfaces();

                        OurMain.IsMouseVisible = true;

                        OurMain.SetCurInt = 0;
                        Ended = true;
                        Started = false;
                        Meridian___New_World.Engine.Screens.MainMenu.LoadMap(OurMain, "Campaign/Campaign1", "Campaign1");
                        Microsoft.Xna.Framework.Input.Mouse.SetPosition(this.GraphicsDevice.Viewport.Width / 2, this.GraphicsDevice.Viewport.Height / 2);
                        OurMain.IsMouseVisible = true;
                        OurMain.DisplayBlackDelay = 20;
                        Played = false;
                    }

                    // First update after the title phase: starts the video once, since Played then
                    // stays true.
                    if (Started == true && Ended == false)
                    {
                        if (Played == false)
                        {
                            if (WasStoried == true)
                            {
                                string dir = System.AppContext.BaseDirectory;
                                // Path is built from the application base directory, not from the
                                // content manager.
                                OurMain.CutScenePlayer.ChangeVideo(dir + "Content/CutScenes/Video/Intro.avi");
                                OurMain.CutScenePlayer.Play();
                                Played = true;
                            }
                        }
                    }

                    // While the video plays, any one of Space, Escape or Enter ends it early with
                    // the same steps as a finished video.
                    if (Played == true && OurMain.CutScenePlayer != null)
                    {
                        if (OurMain.CutScenePlayer.currentState == Meridian.Video.VideoState.Playing)
                        {
                            if (Keyboard.GetState().IsKeyDown(Keys.Space) == false &&
                                Keyboard.GetState().IsKeyDown(Keys.Escape) == false &&
                                Keyboard.GetState().IsKeyDown(Keys.Enter) == false)
                            {
                                // Play Video.
                            }

                            else
                            {
                                // Stop Video.
                                OurMain.CutScenePlayer.Stop();
                                OurMain.CutScenePlayer.CloseInterfaces();
                                
                                OurMain.IsMouseVisible = true;

                                OurMain.SetCurInt = 0;
                                Ended = true;
                                Started = false;
                                Meridian___New_World.Engine.Screens.MainMenu.LoadMap(OurMain, "Campaign/Campaign1", "Campaign1");
                                Microsoft.Xna.Framework.Input.Mouse.SetPosition(this.GraphicsDevice.Viewport.Width / 2, this.GraphicsDevice.Viewport.Height / 2);
                                OurMain.IsMouseVisible = true;
                                OurMain.DisplayBlackDelay = 20;
                                Played = false;
                            }
                        }
                    }
                }




                // Checked after the video logic, so the video starts on the update after
                // StoryDelay passes 5 seconds, not the same one.
                if(WasStoried == false)
                {
                    if (StoryDelay > 5)
                    {
                        WasStoried = true;
                        // Restarts the title fade from black.
                        Fade = 0;
                    }
                }

            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Renders the game component.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Clears to black each draw while the intro is active.
            if (Started == true && Ended == false)
            {
                int Width = (int)GraphicsDevice.Viewport.Width;
                int Height = (int)GraphicsDevice.Viewport.Height;

                GraphicsDevice.Clear(Color.Black);

                // Letterbox height for the video. 72000 / 1280 is integer division giving 56, so
                // HeightCutOff is 56 × Width / 100. For Width 1280 that is 716.8, and with Height
                // 1024 the video starts at y = 512 − 358.4 = 153.
                int Width_16By9 = 72000;
                 float HeightCutOff = Width_16By9 / 1280;
                 HeightCutOff *= Width;
                 HeightCutOff /= 100;
                 int StartY = (int)(Height / 2 - HeightCutOff / 2);
                

                // Title phase: text at a fixed x of 128, vertically centred, fading in with Fade.
                if (Played == false)
                {
		    if(Fade < 255)
		    {
		        Fade += 5;
		    }
                    OurMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                    OurMain.spriteBatch.DrawString(Font, "Bluefield Studio " + IntroTxt.GetString("presents"), new Vector2(128, Height / 2 - 12), new Color(Fade, Fade, Fade, Fade));
                    OurMain.spriteBatch.End();
                }

                if (Played == true)
                {
                    if (OurMain.CutScenePlayer != null && OurMain.CutScenePlayer.outputFrame != null)
                    {


                        // Holds back drawing for the first 10 draws with a frame available.
                        if (MinDelay > 0)
                        {
                            MinDelay--;
                        }
                        if (MinDelay == 0)
                        {


                            // Drawn through the Video effect and flipped vertically, with the full
                            // source frame scaled into the letterbox rectangle.
                            OurMain.spriteBatch.Begin(SpriteSortMode.Deferred, null, null, null, null, VideoFX);
                            OurMain.spriteBatch.Draw(OurMain.CutScenePlayer.outputFrame, new Rectangle(0, StartY, Width, (int)HeightCutOff), new Rectangle(0, 0, OurMain.CutScenePlayer.VideoWidth, OurMain.CutScenePlayer.VideoHeight), Color.White, 0f, Vector2.Zero, SpriteEffects.FlipVertically, 0f);
                            OurMain.spriteBatch.End();

                            // Write text.
                            string DisplayText = " ";

                            // Each subtitle shows only inside its open position window. Between
                            // windows, such as 38 to 40, and after 44, the text stays a single
                            // space.
                            if (OurMain.CutScenePlayer.CurrentPosition > 1.0d && OurMain.CutScenePlayer.CurrentPosition < 6.789999961853027)
                            {
                                DisplayText = IntroTxt.GetString("Intro_00");
                            }

                            if (OurMain.CutScenePlayer.CurrentPosition > 6.800000190734863 && OurMain.CutScenePlayer.CurrentPosition < 9.1899995803833)
                            {
                                DisplayText = IntroTxt.GetString("Intro_01");
                            }


                            if (OurMain.CutScenePlayer.CurrentPosition > 9.199999809265137 && OurMain.CutScenePlayer.CurrentPosition < 13.189999580383301)
                            {
                                DisplayText = IntroTxt.GetString("Intro_02");
                            }


                            if (OurMain.CutScenePlayer.CurrentPosition > 13.199999809265137 && OurMain.CutScenePlayer.CurrentPosition < 17.190000534057617)
                            {
                                DisplayText = IntroTxt.GetString("Intro_03");
                            }


                            if (OurMain.CutScenePlayer.CurrentPosition > 17.200000762939453 && OurMain.CutScenePlayer.CurrentPosition < 22.190000534057617)
                            {
                                DisplayText = IntroTxt.GetString("Intro_04");
                            }


                            if (OurMain.CutScenePlayer.CurrentPosition > 22.200000762939453 && OurMain.CutScenePlayer.CurrentPosition < 27.190000534057617)
                            {
                                DisplayText = IntroTxt.GetString("Intro_05");
                            }


                            if (OurMain.CutScenePlayer.CurrentPosition > 27.200000762939453 && OurMain.CutScenePlayer.CurrentPosition < 29.790000915527344)
                            {
                                DisplayText = IntroTxt.GetString("Intro_06");
                            }


                            if (OurMain.CutScenePlayer.CurrentPosition > 29.799999237060547 && OurMain.CutScenePlayer.CurrentPosition < 33.790000915527344)
                            {
                                DisplayText = IntroTxt.GetString("Intro_07");
                            }


                            if (OurMain.CutScenePlayer.CurrentPosition > 33.79999923706055 && OurMain.CutScenePlayer.CurrentPosition < 38)
                            {
                                DisplayText = IntroTxt.GetString("Intro_08");
                            }


                            if (OurMain.CutScenePlayer.CurrentPosition > 40 && OurMain.CutScenePlayer.CurrentPosition < 44)
                            {
                                DisplayText = IntroTxt.GetString("Intro_09");
                            }

                            // Measured so the subtitle is centred horizontally about 32 pixels
                            // above the bottom edge.
                            Vector2 TextSize = Font.MeasureString(DisplayText);

                            OurMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                            // Black copy offset by 2 pixels drawn first as a drop shadow under the
                            // white text.
                            OurMain.spriteBatch.DrawString(Font, DisplayText, new Vector2(Width / 2 - TextSize.X / 2 + 2, Height - 32 - TextSize.Y / 2 + 2), Color.Black);
                            OurMain.spriteBatch.DrawString(Font, DisplayText, new Vector2(Width / 2 - TextSize.X / 2, Height - 32 - TextSize.Y / 2), Color.White);

                            OurMain.spriteBatch.End();
                        }

                    }
                }

                base.Draw(gameTime);

            }

        }
    }
}
