/// This file includes a class wich handles the Victory Screen shown after completing a level successfully.

#region Using Statements
using System;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Meridian___New_World.Engine.Screens;
    #endregion

namespace Meridian___New_World.Engine.GUI.In_Game
{
    public class VictoryScreen : Microsoft.Xna.Framework.DrawableGameComponent
    {
        ////////// Variables ///////////////
        private Main aMain;

        // Textures (common).
        private Texture2D [] Basis;
        /// <summary>
        /// Four textures per colour, indexed by CurrentPlayer - 1 in Draw, so CurrentPlayer must be
        /// 1 to 4.
        /// </summary>
        private Texture2D [] BtnTex;
        private Texture2D [] BtnTex_Lit;
        private Texture2D Kill;
        private Texture2D Produced;
        private Texture2D Lost;
        private Texture2D ShardiumMined;
        private Texture2D ShardiumSpent;
        private Texture2D VictoryTxt;
        private Texture2D Fade;
        private RenderTarget2D VictoryRT;
        private SpriteFont spriteFont;

        // Other...
        public bool Display;
        public StringStorage Lng;
        /// <summary>
        /// Slide progress in screen pixels. Draw places the panel at SW - PosX, and Update resets
        /// the reveal state every frame while PosX is below the viewport height.
        /// </summary>
        public float PosX;
        /// <summary>
        /// Visible width of the victory caption. It grows to exactly 512 once the slide finishes;
        /// reaching 512 starts the stat reveal and flare effects, which compare against 512
        /// exactly.
        /// </summary>
        public float VictoryW;
        /// <summary>
        /// Brightness of the caption edge flares. It is reset to 255 during the slide and lowered
        /// in RenderVictoryScreen as the caption nears full width.
        /// </summary>
        private byte WA;
        /// <summary>
        /// Seconds accumulated since the caption reached full width, compared against
        /// NextStatDisplay to reveal rows one at a time.
        /// </summary>
        private float StatsDelay;
        private float NextStatDisplay;
        /// <summary>
        /// Number of stat rows currently visible, 0 to 8. It is also the index of the row whose
        /// highlight is brightening.
        /// </summary>
        private int StatsDisplayed;
        /// <summary>
        /// Gap in seconds between row reveals. With 8 rows the last one appears about 2 seconds
        /// after the caption opens.
        /// </summary>
        private float NextDelay = 0.25f;
        /// <summary>
        /// Per-row highlight brightness for the 8 stat rows, raised and lowered in
        /// RenderVictoryScreen.
        /// </summary>
        private byte[] Alphas;
        /// <summary>
        /// Hover flags and hit rectangles for the three buttons: 0 quit, 1 restart, 2 next level.
        /// </summary>
        private bool[] PointAts;
        private Rectangle[] BtnPos;
        private string[] BtnTxt;
        //////// End of Variables //////////

        /////////// Main Game Component Methods \\\\\\\\\\\
        public VictoryScreen(Game game, Main OurMain) : base(game)
	    {
            // Only the Main reference is stored here; arrays are created in Initialize and content
            // in LoadContent.
            aMain = OurMain;
	    }

        /// <summary>
        /// Sizes the arrays before LoadContent and Update use them: 8 rows for the highlight
        /// alphas, 3 slots for the buttons.
        /// </summary>
        public override void Initialize()
	    {
            // Particles.
            Alphas = new byte[8];
            // The hover flags and rectangles are filled by Update during the slide, so until the
            // first displayed frame all rectangles are empty.
            PointAts = new bool[3];
            BtnPos = new Rectangle[3];  
          
      	    // The base call follows the array setup because, in XNA, it triggers LoadContent.
      	    base.Initialize();
        }
        /// <summary>
        /// Loads the language table, button labels, font and textures, then creates the off-screen
        /// target; CreateRT needs GraphicsDevice, which is ready at this point.
        /// </summary>
        protected override void LoadContent()
	    {
            // Load current language.
            Lng = new StringStorage();
            // The Stats table of the selected language must be loaded before the button labels are
            // read from it.
            Lng.Initialize();
            Lng.LoadLanguage("Language\\" + aMain.Selected_Lng + "\\Stats");

            // Load strings.
            BtnTxt = new string[3];
            // Label order matches the button indices used by Update and Draw.
            BtnTxt[0] = Lng.GetString("QuitToMenu");
            BtnTxt[1] = Lng.GetString("Restart");
            BtnTxt[2] = Lng.GetString("NextLvl");

            // Load Our Font
            spriteFont = this.Game.Content.Load<SpriteFont>("Fonts\\Font_m");

            // Load Textures.
            Basis = new Texture2D[4];
            // Colour order Blue, Green, Red, Yellow matches the PlayerColor choice in
            // RenderVictoryScreen for players 1 to 4.
            Basis[0] = this.Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\Stats_B");
            Basis[1] = this.Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Green\\Stats_G");
            Basis[2] = this.Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Red\\Stats_R");
            Basis[3] = this.Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Yellow\\Stats_Y");

            VictoryTxt = this.Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\VictoryText");
            Fade = this.Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Fade");

            BtnTex = new Texture2D[4];
            BtnTex[0] = this.Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\Button");
            BtnTex[1] = this.Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Green\\Button");
            BtnTex[2] = this.Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Red\\Button");
            BtnTex[3] = this.Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Yellow\\Button");

            BtnTex_Lit = new Texture2D[4];
            BtnTex_Lit[0] = this.Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\Button_Lit");
            BtnTex_Lit[1] = this.Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Green\\Button_Lit");
            BtnTex_Lit[2] = this.Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Red\\Button_Lit");
            BtnTex_Lit[3] = this.Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Yellow\\Button_Lit");

            Kill = this.Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Commander\\Skills\\12_Sacrifice");
            Produced = this.Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Commander\\Skills\\4_BoostProduction");
            Lost = this.Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Commander\\Skills\\Army");
            ShardiumMined = this.Game.Content.Load<Texture2D>("Textures\\GUI\\Shardium");
            ShardiumSpent = this.Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Commander\\Skills\\14_CreateShardium");

            // Create render target.
            CreateRT();

            base.LoadContent();
        }
        /////////// End of Main Game Component Methods \\\\\\\\\\\

        /////////////////////// Video Methods \\\\\\\\\\\\\\\\\\\\\\\\\
        public void DisposeOfRT()
        {
            // Null-checked and nulled afterwards, so calling it twice or before CreateRT does
            // nothing.
            if (VictoryRT != null)
            {
                VictoryRT.Dispose();
                VictoryRT = null;
            }
        }

        public void CreateRT()
        {
            // Fixed 1024x1024 canvas, scaled to a viewport-high square in Draw. This overwrites
            // the field without disposing the old target, so call DisposeOfRT first when
            // recreating.
            VictoryRT = new RenderTarget2D(GraphicsDevice, 1024, 1024);
        }
        /////////////////////// End Of Video Methods \\\\\\\\\\\\\\\\\\\\\\\\\

        ////////////////////// Mathod Calls \\\\\\\\\\\\\\\\\\\\\\\
        public override void Update(GameTime gameTime)
        {
            // Only if it's active.
            if (Display == true)
            {
                // Viewport size read each frame, so button positions and slide distance follow the
                // current resolution.
                int SW = GraphicsDevice.Viewport.Width;
                int SH = GraphicsDevice.Viewport.Height;

                // The hit test uses the final button rectangles from BtnPos; Draw shifts buttons
                // by SH - PosX, which is zero once the slide is done. Strict comparisons exclude
                // the border pixels.
                for (int n = 0; n < 3; n++)
                {
                    PointAts[n] = false;
                    if (aMain.MX > BtnPos[n].X && aMain.MX < BtnPos[n].X + BtnPos[n].Width && aMain.MY > BtnPos[n].Y && aMain.MY < BtnPos[n].Y + BtnPos[n].Height)
                    {
                        PointAts[n] = true;
                        // This checks whether the button is held, not a fresh click. The return
                        // after each action stops the loop and the rest of Update from running
                        // that frame.
                        if (Mouse.GetState().LeftButton == ButtonState.Pressed)
                        {
                            if (n == 0)
                            {
                                // Close the Game if it's running for perfomance test. Otherwise - just go back to Main Menu.
                                if (aMain.QUICK_TESTING == true)
                                {
                                    // With QUICK_TESTING set the process ends here, so the lines
                                    // below only run in normal play.
                                    Environment.Exit(0);
                                }
                                Display = false;
                                // Scripts are reset and the stored list emptied before the in-game
                                // menu is deactivated and control returns to the main menu.
                                aMain.Scripts.ResetScriptsEntirely();
                                aMain.Scripts.StoredList.Clear();
                                aMain.GUI.IGMenu.DeActivate();
                                aMain.GUI.IGMenu.QuitToMainMenu();
                                return;
                            }
                            if (n == 1)
                            {
                                Display = false;
                                aMain.GUI.IGMenu.RestartLevel();
                                return;
                            }
                            // Same NextLvl length test Draw uses to decide whether the third
                            // button is drawn, so a hidden button cannot trigger a load.
                            if (n == 2 && aMain.GUI.IGMenu.NextLvl.Length > 1)
                            {
                                Display = false;
                                // Both values are read into locals before ClearInGame runs, so
                                // LoadMap receives what they held beforehand.
                                string TempNextPath = aMain.GUI.IGMenu.NextLvl;
                                string TempNextStrip = aMain.GUI.IGMenu.NextLvlStripped;
                                aMain.GUI.IGMenu.ClearInGame();
                                MainMenu.LoadMap(aMain, TempNextPath, TempNextStrip);
                                return;
                            }
                        }
                    }
                }

                // Slide phase at 2400 px/s, e.g. SH = 768 takes 0.32 s. Every frame of it resets
                // the flare brightness, reveal timer, row count, highlights and button layout, so
                // the reveal always starts fresh.
                if (PosX < SH)
                {
                    PosX += (float)gameTime.ElapsedGameTime.TotalSeconds * 2400;
                    WA = 255;
                    StatsDelay = 0;
                    StatsDisplayed = 0;
                    NextStatDisplay = NextDelay;

                    for (int n = 0; n < 8; n++)
                    {
                        Alphas[n] = 0;
                    }

                    // Buttons are 325 wide with a 330 step, right to left from SW - 392, 80 px
                    // above the bottom; e.g. SW = 1280 gives X = 888, 558 and 228.
                    BtnPos[0] = new Rectangle(SW - 392, SH - 80, 325, 42);
                    BtnPos[1] = new Rectangle(SW - 722, SH - 80, 325, 42);
                    BtnPos[2] = new Rectangle(SW - 1052, SH - 80, 325, 42);
                }
                // Clamping to exactly SH lets the equality test below detect the end of the slide.
                if (PosX > SH)
                {
                    PosX = SH;
                }
                if (PosX == SH)
                {
                    // Caption opening at 800 px/s, about 0.64 s from 0 to 512; clamping to exactly
                    // 512 makes the later == 512 tests reliable.
                    if (VictoryW < 512)
                    {
                        VictoryW += (float)gameTime.ElapsedGameTime.TotalSeconds * 800;
                    }
                    if (VictoryW > 512)
                    {
                        VictoryW = 512;
                    }
                }
                // Reveal phase: once StatsDelay passes 0.25, 0.5, 0.75 s and so on, one more row
                // becomes visible. At most one row is added per frame.
                if ((VictoryW == 512) && (StatsDisplayed < 8))
                {
                    StatsDelay += (float)gameTime.ElapsedGameTime.TotalSeconds;
                    if (StatsDelay >= NextStatDisplay)
                    {
                        NextStatDisplay += NextDelay;
                        StatsDisplayed += 1;
                    }
                }
            }
            base.Update(gameTime);
        }

        /// <summary>
        /// Draws the whole panel into VictoryRT and then restores the back buffer. It switches
        /// render targets, so it has to run outside any open SpriteBatch pass and before Draw uses
        /// VictoryRT in the same frame.
        /// </summary>
        public void RenderVictoryScreen()
        {
            Mouse.SetCursor(aMain.c_[0]);
            GraphicsDevice.SetRenderTarget(VictoryRT);
            GraphicsDevice.Clear(Color.Transparent);
            aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            {
                // Background in the current player's colour, indexed by CurrentPlayer - 1 like
                // every per-player texture here.
                aMain.spriteBatch.Draw(Basis[aMain.CurrentPlayer - 1], new Rectangle(0, 0, 1024, 1024), Color.White);

                // Draw Victory String.
                Rectangle _pos = new Rectangle(772 - (int)VictoryW / 2, 16, (int)VictoryW, 256);
                // Destination and source are both centred, at x 772 on the canvas and 256 in the
                // texture, so the caption opens from the middle; e.g. VictoryW = 200 draws texture
                // columns 156 to 356 at canvas x 672 to 872.
                Rectangle _tex = new Rectangle(256 - (int)VictoryW / 2, 0, (int)VictoryW, 256);
                aMain.spriteBatch.Draw(VictoryTxt, _pos, _tex, Color.White);
            }
            aMain.spriteBatch.End();

            // Draw Flares...
            aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
            {
                // The edge flares only show while the caption is still opening. From width 362
                // they dim by 2 per pixel, e.g. VictoryW = 400 gives WA = 255 - 76 = 179.
                if (VictoryW < 490)
                {
                    if (VictoryW > 362)
                    {
                        WA = (byte)(255 - ((VictoryW - 362) * 2)); 
                    }

                    // Each flare is 164 wide, centred on one edge of the visible caption. The pair
                    // is drawn twice under additive blending to brighten it.
                    aMain.spriteBatch.Draw(aMain.GUI.Flares[aMain.CurrentPlayer - 1], new Rectangle(772 - (int)VictoryW / 2 - 82, -84, 164, 420), new Color(WA, WA, WA, WA));
                    aMain.spriteBatch.Draw(aMain.GUI.Flares[aMain.CurrentPlayer - 1], new Rectangle(772 + (int)VictoryW / 2 - 82, -84, 164, 420), new Color(WA, WA, WA, WA));

                    aMain.spriteBatch.Draw(aMain.GUI.Flares[aMain.CurrentPlayer - 1], new Rectangle(772 - (int)VictoryW / 2 - 82, -84, 164, 420), new Color(WA, WA, WA, WA));
                    aMain.spriteBatch.Draw(aMain.GUI.Flares[aMain.CurrentPlayer - 1], new Rectangle(772 + (int)VictoryW / 2 - 82, -84, 164, 420), new Color(WA, WA, WA, WA));
                }
            }
            aMain.spriteBatch.End();

            // Draw Gathered Stats.
            aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            {
                // Draw Stuff.
                if ((VictoryW == 512) && (StatsDisplayed > 0))
                {
                    // Dark bar behind each visible row, 64 px apart from y 255. Rows 5 and up are
                    // pushed down a further 64, e.g. row 5 sits at 255 + 64 + 320 = 639.
                    for (int n = 0; n < StatsDisplayed; n++)
                    {
                        // Row 7 is the objectives row and is skipped when the mission has no
                        // objectives.
                        if (n == 7 && aMain.GUI.Mission.ObjectivesCount() == 0)
                        {
                            break;
                        }

                        int _offset = 0;
                        if (n >= 5)
                        {
                            _offset = 64;
                        }

                        aMain.spriteBatch.Draw(Fade, new Rectangle(448, 255 + _offset + (n * 64), 512, 48), Color.White);
                    }

                    // Bracket colour: player 1 and any other value use LightSkyBlue, and 2, 3 and
                    // 4 use the green, pink and yellow that match the texture order.
                    Color PlayerColor = Color.LightSkyBlue;
                    if (aMain.CurrentPlayer == 2)
                    {
                        PlayerColor = Color.LightGreen;
                    }
                    if (aMain.CurrentPlayer == 3)
                    {
                        PlayerColor = Color.LightPink;
                    }
                    if (aMain.CurrentPlayer == 4)
                    {
                        PlayerColor = Color.LightYellow;
                    }

                    if (StatsDisplayed > 0)
                    {
                        // Each line is right-aligned by measuring the full bracketed text and
                        // starting it so it ends at 904, 8 px left of the icon at 912.
                        string _string1 = Lng.GetString("EnemiesKilled") + ": [ " + aMain.GUI.IGMenu.EnemiesKilled.ToString() + " ]";
                        string _string2 = "[ " + aMain.GUI.IGMenu.EnemiesKilled.ToString() + " ]";
                        
                        Vector2 _size1 = spriteFont.MeasureString(_string1);
                        Vector2 _size2 = spriteFont.MeasureString(_string2);
                        aMain.spriteBatch.Draw(Kill, new Rectangle(912, 256, 46, 46), Color.White);
                        // The white text has three spaces where "[ " goes; the brackets are drawn
                        // separately in the player colour, "[" from the measured bracketed value
                        // and "]" at a fixed x of 896.
                        aMain.spriteBatch.DrawString(spriteFont, Lng.GetString("EnemiesKilled") + ":   " + aMain.GUI.IGMenu.EnemiesKilled.ToString(), new Vector2(912 - _size1.X - 8, 259), Color.White);

                        aMain.spriteBatch.DrawString(spriteFont, "[", new Vector2(912 - _size2.X - 8, 259), PlayerColor);
                        aMain.spriteBatch.DrawString(spriteFont, "]", new Vector2(896, 259), PlayerColor);
                    }

                    if (StatsDisplayed > 1)
                    {
                        string _string1 = Lng.GetString("UnitsProduced") + ": [ " + aMain.GUI.IGMenu.UnitsProduced.ToString() + " ]";
                        string _string2 = "[ " + aMain.GUI.IGMenu.UnitsProduced.ToString() + " ]";

                        Vector2 _size1 = spriteFont.MeasureString(_string1);
                        Vector2 _size2 = spriteFont.MeasureString(_string2);
                        aMain.spriteBatch.Draw(Produced, new Rectangle(912, 320, 46, 46), Color.White);
                        aMain.spriteBatch.DrawString(spriteFont, Lng.GetString("UnitsProduced") + ":   " + aMain.GUI.IGMenu.UnitsProduced.ToString(), new Vector2(912 - _size1.X - 8, 323), Color.White);

                        aMain.spriteBatch.DrawString(spriteFont, "[", new Vector2(912 - _size2.X - 8, 323), PlayerColor);
                        aMain.spriteBatch.DrawString(spriteFont, "]", new Vector2(896, 323), PlayerColor);
                    }

                    if (StatsDisplayed > 2)
                    {
                        string _string1 = Lng.GetString("UnitsLost") + ": [ " + aMain.GUI.IGMenu.UnitsLost.ToString() + " ]";
                        string _string2 = "[ " + aMain.GUI.IGMenu.UnitsLost.ToString() + " ]";

                        Vector2 _size1 = spriteFont.MeasureString(_string1);
                        Vector2 _size2 = spriteFont.MeasureString(_string2);
                        aMain.spriteBatch.Draw(Lost, new Rectangle(912, 384, 46, 46), Color.White);
                        aMain.spriteBatch.DrawString(spriteFont, Lng.GetString("UnitsLost") + ":   " + aMain.GUI.IGMenu.UnitsLost.ToString(), new Vector2(912 - _size1.X - 8, 387), Color.White);

                        aMain.spriteBatch.DrawString(spriteFont, "[", new Vector2(912 - _size2.X - 8, 387), PlayerColor);
                        aMain.spriteBatch.DrawString(spriteFont, "]", new Vector2(896, 387), PlayerColor);
                    }
                    if (StatsDisplayed > 3)
                    {
                        string _string1 = Lng.GetString("TotalMined") + ": [ " + aMain.GUI.IGMenu.ShardiumMined.ToString() + " ]";
                        string _string2 = "[ " + aMain.GUI.IGMenu.ShardiumMined.ToString() + " ]";

                        Vector2 _size1 = spriteFont.MeasureString(_string1);
                        Vector2 _size2 = spriteFont.MeasureString(_string2);
                        aMain.spriteBatch.Draw(ShardiumMined, new Rectangle(912, 448, 46, 46), Color.White);
                        aMain.spriteBatch.DrawString(spriteFont, Lng.GetString("TotalMined") + ":   " + aMain.GUI.IGMenu.ShardiumMined.ToString(), new Vector2(912 - _size1.X - 8, 451), Color.White);

                        aMain.spriteBatch.DrawString(spriteFont, "[", new Vector2(912 - _size2.X - 8, 451), PlayerColor);
                        aMain.spriteBatch.DrawString(spriteFont, "]", new Vector2(896, 451), PlayerColor);
                    }
                    if (StatsDisplayed > 4)
                    {
                        string _string1 = Lng.GetString("TotalSpent") + ": [ " + aMain.GUI.IGMenu.ShardiumSpent.ToString() + " ]";
                        string _string2 = "[ " + aMain.GUI.IGMenu.ShardiumSpent.ToString() + " ]";

                        Vector2 _size1 = spriteFont.MeasureString(_string1);
                        Vector2 _size2 = spriteFont.MeasureString(_string2);
                        aMain.spriteBatch.Draw(ShardiumSpent, new Rectangle(912, 512, 46, 46), Color.White);
                        aMain.spriteBatch.DrawString(spriteFont, Lng.GetString("TotalSpent") + ":   " + aMain.GUI.IGMenu.ShardiumSpent.ToString(), new Vector2(912 - _size1.X - 8, 515), Color.White);

                        aMain.spriteBatch.DrawString(spriteFont, "[", new Vector2(912 - _size2.X - 8, 515), PlayerColor);
                        aMain.spriteBatch.DrawString(spriteFont, "]", new Vector2(896, 515), PlayerColor);
                    }

                    // Draw Experience.
                    if (StatsDisplayed > 5)
                    {
                        // Rows from XP on have no icon and right-align to 960 instead of 912, with
                        // y matching the shifted bar of rows 5 to 7.
                        string _string1 = Lng.GetString("TotalXP") + ": [ " + aMain.GUI.IGMenu.XPGained.ToString() + " ]";
                        string _string2 = "[ " + aMain.GUI.IGMenu.XPGained.ToString() + " ]";

                        Vector2 _size1 = spriteFont.MeasureString(_string1);
                        Vector2 _size2 = spriteFont.MeasureString(_string2);
                        aMain.spriteBatch.DrawString(spriteFont, Lng.GetString("TotalXP") + ":   " + aMain.GUI.IGMenu.XPGained.ToString(), new Vector2(960 - _size1.X - 8, 643), Color.White);

                        aMain.spriteBatch.DrawString(spriteFont, "[", new Vector2(960 - _size2.X - 8, 643), PlayerColor);
                        aMain.spriteBatch.DrawString(spriteFont, "]", new Vector2(944, 643), PlayerColor);
                    }

                    // Draw Mission Time.
                    if (StatsDisplayed > 6)
                    {
                        float _hours = 0;
                        // MissionTime is split into whole minutes, hours and leftover seconds;
                        // e.g. 3725 gives 62 minutes, 1 hour and 5 seconds, and the 62 is reduced
                        // to 2 below.
                        float _minutes = (float)Math.Floor(aMain.GUI.IGMenu.MissionTime / 60);
                        if (_minutes >= 60)
                        {
                            _hours = (float)Math.Floor(_minutes / 60);
                        }

                        float _seconds = aMain.GUI.IGMenu.MissionTime - (_minutes * 60);
                        int _hrs = (int)_hours;
                        int _mis = (int)_minutes;
                        int _sec = (int)_seconds;
                        if (_mis >= 60)
                        {
                            _mis -= (_hrs * 60);
                        }

                        string _cs = (_hrs.ToString() + ":" + _mis.ToString() + ":" + _sec.ToString());

                        // With hours, minutes and seconds are zero-padded to two digits, e.g.
                        // 1:2:5 becomes 1:02:05. Without hours only the seconds are padded, e.g.
                        // 125 gives 2:05.
                        if (_hrs > 0)
                        {
                            if (_mis.ToString().Length == 1 && _sec.ToString().Length > 1)
                            {
                                _cs = (_hrs.ToString() + ":0" + _mis.ToString() + ":" + _sec.ToString());
                            }
                            if (_mis.ToString().Length > 1 && _sec.ToString().Length == 1)
                            {
                                _cs = (_hrs.ToString() + ":" + _mis.ToString() + ":0" + _sec.ToString());
                            }
                            if (_mis.ToString().Length == 1 && _sec.ToString().Length == 1)
                            {
                                _cs = (_hrs.ToString() + ":0" + _mis.ToString() + ":0" + _sec.ToString());
                            }
                        }
                        if (_hrs <= 0)
                        {
                            _cs = (_mis.ToString() + ":" + _sec.ToString());

                            if (_sec.ToString().Length == 1)
                            {
                                _cs = (_mis.ToString() + ":0" + _sec.ToString());
                            }
                        }

                        string _string1 = Lng.GetString("MissionTime") + ": [ " + _cs + " ]";
                        string _string2 = "[ " + _cs + " ]";

                        Vector2 _size1 = spriteFont.MeasureString(_string1);
                        Vector2 _size2 = spriteFont.MeasureString(_string2);
                        aMain.spriteBatch.DrawString(spriteFont, Lng.GetString("MissionTime") + ":   " + _cs, new Vector2(960 - _size1.X - 8, 707), Color.White);

                        aMain.spriteBatch.DrawString(spriteFont, "[", new Vector2(960 - _size2.X - 8, 707), PlayerColor);
                        aMain.spriteBatch.DrawString(spriteFont, "]", new Vector2(944, 707), PlayerColor);
                    }

                    // Draw Objectives (if any).
                    if (StatsDisplayed > 7 && aMain.GUI.Mission.ObjectivesCount() > 0)
                    {
                        // Shown as completed / total, only when the mission has at least one
                        // objective.
                        int _complete = aMain.GUI.Mission.ObjectivesCompletedCount();
                        int _total = aMain.GUI.Mission.ObjectivesCount();
                        string _string1 = Lng.GetString("MissionsComplete") + ": [ " + _complete.ToString() + " / " + _total.ToString() + " ]";
                        string _string2 = "[ " + _complete.ToString() + " / " + _total.ToString() + " ]";

                        Vector2 _size1 = spriteFont.MeasureString(_string1);
                        Vector2 _size2 = spriteFont.MeasureString(_string2);
                        aMain.spriteBatch.DrawString(spriteFont, Lng.GetString("MissionsComplete") + ":   " + _complete.ToString() + " / " + _total.ToString(), new Vector2(960 - _size1.X - 8, 771), Color.White);
                        
                        aMain.spriteBatch.DrawString(spriteFont, "[", new Vector2(960 - _size2.X - 8, 771), PlayerColor);
                        aMain.spriteBatch.DrawString(spriteFont, "]", new Vector2(944, 771), PlayerColor);
                    }
                }

                // Particle Effect.
                int LIT = StatsDisplayed;
                // The row about to appear next, at index StatsDisplayed, brightens by 10 per call
                // up to 250. The <= 7 check keeps the index inside Alphas, and row 7 is skipped
                // without objectives. The step is per call, not per second.
                if ((VictoryW == 512) && (StatsDisplayed <= 7))
                {
                    if ((LIT != 7) || (aMain.GUI.Mission.ObjectivesCount() > 0))
                    {
                        // The test is done in int arithmetic, so the byte never wraps past 255.
                        if (Alphas[LIT] + 10 <= 255)
                        {
                            Alphas[LIT] += 10;
                        }
                    }
                }
            }
            aMain.spriteBatch.End();

            // Draw shiny flare...
            aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
            {
                if (VictoryW == 512)
                {
                    // Every row other than the next one fades by 5 per call; any value of 10 or
                    // less drops straight to 0, e.g. 250 becomes 245 and 10 becomes 0.
                    for (byte n = 0; n < 8; n++)
                    {
                        if (n == 7 && aMain.GUI.Mission.ObjectivesCount() == 0)
                        {
                            break;
                        }

                        int _offset = 0;
                        if (n >= 5)
                        {
                            _offset = 64;
                        }

                        if (StatsDisplayed != n)
                        {
                            if (Alphas[n] - 5 >= 0)
                            {
                                Alphas[n] -= 5;
                            }
                            if (Alphas[n] - 5 <= 0)
                            {
                                Alphas[n] = 0;
                            }
                        }

                        // A 2500-wide strip starting off the canvas edge, 188 high and starting 70
                        // above the row, so its centre matches the 48-high bar's centre. It is
                        // drawn four times to strengthen the additive glow.
                        aMain.spriteBatch.Draw(aMain.GUI.Flares[aMain.CurrentPlayer - 1], new Rectangle(-512, 255 + _offset + (n * 64) - 70, 2500, 188), new Color(Alphas[n], Alphas[n], Alphas[n], Alphas[n]));
                        aMain.spriteBatch.Draw(aMain.GUI.Flares[aMain.CurrentPlayer - 1], new Rectangle(-512, 255 + _offset + (n * 64) - 70, 2500, 188), new Color(Alphas[n], Alphas[n], Alphas[n], Alphas[n]));
                        aMain.spriteBatch.Draw(aMain.GUI.Flares[aMain.CurrentPlayer - 1], new Rectangle(-512, 255 + _offset + (n * 64) - 70, 2500, 188), new Color(Alphas[n], Alphas[n], Alphas[n], Alphas[n]));
                        aMain.spriteBatch.Draw(aMain.GUI.Flares[aMain.CurrentPlayer - 1], new Rectangle(-512, 255 + _offset + (n * 64) - 70, 2500, 188), new Color(Alphas[n], Alphas[n], Alphas[n], Alphas[n]));
                    }
                }
            }
            aMain.spriteBatch.End();

            // Restores the back buffer so the later passes in Draw reach the screen.
            GraphicsDevice.SetRenderTarget(null);
        }

        /// <summary>
        /// Draws the prepared canvas as an SH by SH square whose left edge starts at SW - PosX and
        /// comes to rest at SW - SH, right-aligned, e.g. X = 560 on 1280x720. Then it draws the
        /// buttons on top.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Draw the Victory Screen if it should be displayed.
            if (Display == true)
            {
                int SW = GraphicsDevice.Viewport.Width;
                int SH = GraphicsDevice.Viewport.Height;

                aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                {
                    aMain.spriteBatch.Draw(VictoryRT, new Rectangle(SW - (int)PosX, 0, SH, SH), Color.White);

                    // Draw buttons.
                    int _count = 2;
                    // The next-level button is drawn only when NextLvl is longer than one
                    // character.
                    if (aMain.GUI.IGMenu.NextLvl.Length > 1)
                    {
                        _count = 3;
                    }

                    for (int n = 0; n < _count; n++)
                    {
                        Rectangle RB = BtnPos[n];
                        // Buttons slide with the panel: the offset SH - PosX starts at SH and
                        // reaches 0 when the slide ends.
                        RB.X = SH - (int)PosX + RB.X;

                        if (PointAts[n] == false)
                        {
                            // The lit texture is used for the button Update marked as hovered.
                            aMain.spriteBatch.Draw(BtnTex[aMain.CurrentPlayer - 1], RB, Color.White);
                        }
                        if (PointAts[n] == true)
                        {
                            aMain.spriteBatch.Draw(BtnTex_Lit[aMain.CurrentPlayer - 1], RB, Color.White);
                        }

                        Vector2 Siz1 = aMain.spriteFont.MeasureString(BtnTxt[n]);
                        // The label is centred in the shifted button using the game-wide font. It
                        // is drawn first in black 2 px down-right as a shadow, then in white.
                        float Xpos1 = SH - PosX + BtnPos[n].X + (BtnPos[n].Width / 2) - (Siz1.X / 2);
                        float Ypos1 = BtnPos[n].Y + (BtnPos[n].Height / 2) - (Siz1.Y / 2) + 1;
                        aMain.spriteBatch.DrawString(aMain.spriteFont, BtnTxt[n], new Vector2(Xpos1 + 2, Ypos1 + 2), Color.Black);
                        aMain.spriteBatch.DrawString(aMain.spriteFont, BtnTxt[n], new Vector2(Xpos1, Ypos1), Color.White);
                    }
                }
                aMain.spriteBatch.End();

                base.Draw(gameTime);
            }
        }
        ////////////////////// End of Method Calls \\\\\\\\\\\\\\\\\\\\\\\
    }
}
