#region Using Statements
using System;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace Meridian___New_World.Engine.GUI.In_Game
{
    public class DefeatScreen : DrawableGameComponent
    {
        Main aMain;
        Texture2D[] Basis;
        Texture2D[] BtnTex, BtnTex_Lit;
        Texture2D Kill, Produced, Lost, ShardiumMined, ShardiumSpent;
        Texture2D DefeatTxt, Fade;
        /// <summary>
        /// Seconds between one stat row appearing and the next.
        /// </summary>
        float NextDelay = 0.25f;
        RenderTarget2D DefeatRT;
        SpriteFont spriteFont;
        public bool Display;
        public StringStorage Lng;
        public float PosX, DefeatW;
        byte WA;
        float StatsDelay, NextStatDisplay;
        int StatsDisplayed;
        byte[] Alphas;
        bool[] PointAts;
        Rectangle[] BtnPos;
        string[] BtnTxt;

        public DefeatScreen(Game game, Main OurMain) : base(game) { aMain = OurMain; }

        public override void Initialize()
        {
            // One fade level per stat row (8 rows), and one hover flag and one rectangle per
            // button (3 buttons).
            Alphas = new byte[8];
            PointAts = new bool[3];
            BtnPos = new Rectangle[3];
            base.Initialize();
        }

        protected override void LoadContent()
        {
            Lng = new StringStorage();
            Lng.Initialize();
            Lng.LoadLanguage("Language\\" + aMain.Selected_Lng + "\\Stats");

            BtnTxt = new string[3];
            BtnTxt[0] = Lng.GetString("QuitToMenu");
            BtnTxt[1] = Lng.GetString("Restart");
            BtnTxt[2] = Lng.GetString("LoadGame");
            spriteFont = Game.Content.Load<SpriteFont>("Fonts\\Font_m");
            Basis = new Texture2D[4];
            Basis[0] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\Stats_B");
            Basis[1] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Green\\Stats_G");
            Basis[2] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Red\\Stats_R");
            Basis[3] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Yellow\\Stats_Y");
            DefeatTxt = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\DefeatText");
            Fade = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Fade");
            
            BtnTex = new Texture2D[4];
            BtnTex[0] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\Button");
            BtnTex[1] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Green\\Button");
            BtnTex[2] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Red\\Button");
            BtnTex[3] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Yellow\\Button");
            BtnTex_Lit = new Texture2D[4];
            BtnTex_Lit[0] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\Button_Lit");
            BtnTex_Lit[1] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Green\\Button_Lit");
            BtnTex_Lit[2] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Red\\Button_Lit");
            BtnTex_Lit[3] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Yellow\\Button_Lit");

            Kill = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Commander\\Skills\\12_Sacrifice");
            Produced = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Commander\\Skills\\4_BoostProduction");
            Lost = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Commander\\Skills\\Army");
            ShardiumMined = Game.Content.Load<Texture2D>("Textures\\GUI\\Shardium");
            ShardiumSpent = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Commander\\Skills\\14_CreateShardium");
            CreateRT();
            base.LoadContent();
        }

        /// <summary>
        /// Drops the render target so it can be rebuilt later with CreateRT. DefeatRT is null in
        /// between, and rendering or drawing the screen in that time would use a null target.
        /// </summary>
        public void DisposeOfRT()
        {
            if (DefeatRT != null)
            {
                DefeatRT.Dispose();
                DefeatRT = null;
            }
        }

        /// <summary>
        /// The fixed 1024x1024 size is the coordinate space that every position in
        /// RenderDefeatScreen relies on.
        /// </summary>
        public void CreateRT() { DefeatRT = new RenderTarget2D(GraphicsDevice, 1024, 1024); }

        public override void Update(GameTime gameTime)
        {
            // if we have requested to display, do so.
            if (Display)
            {
                // grab the width and height of the new device
                int VPW = GraphicsDevice.Viewport.Width;
                int VPH = GraphicsDevice.Viewport.Height;

                // compute each button's placement and whether it is being pointed at
                for (int i = 0; i < 3; i++)
                {
                    // flag false to start us off
                    PointAts[i] = false;

                    // if the button is being pointed at
                    if (aMain.MX > BtnPos[i].X && aMain.MX < BtnPos[i].X + BtnPos[i].Width &&
                        aMain.MY > BtnPos[i].Y && aMain.MY < BtnPos[i].Y + BtnPos[i].Height)
                    {
                        // flag as pointed at
                        PointAts[i] = true;

                        // if it was left clicked
                        if (Mouse.GetState().LeftButton == Microsoft.Xna.Framework.Input.ButtonState.Pressed)
                        {
                            // it is the quit to menu button
                            if (i == 0)
                            {
                                // if we are in quick test mode (and hence, don't intend to end up in a menu)
                                if (aMain.QUICK_TESTING) { Environment.Exit(0); }

                                // else, do not display
                                Display = false;

                                // and deactivate the IGMenu
                                aMain.GUI.IGMenu.DeActivate();

                                // and quit towards the main menu
                                aMain.GUI.IGMenu.QuitToMainMenu();
                                return;
                            }
                            // or, it is the restart button
                            if (i == 1)
                            {
                                // no longer display this window
                                Display = false;

                                // restart the current level
                                aMain.GUI.IGMenu.RestartLevel();
                                return;
                            }
                            // or it is the load game button
                            if (i == 2)
                            {
                                // display the load window
                                aMain.GUI.IGMenu.LoadWnd.Display();
                                return;
                            }
                        }
                    }
                }

                // if the slider isn't shown already
                if (PosX < VPH)
                {
                    // increase it
                    PosX += (float)gameTime.ElapsedGameTime.TotalSeconds * 2400;

                    // make the win flare strong
                    WA = 255;

                    // reset the stats timers
                    StatsDelay = 0;
                    StatsDisplayed = 0;
                    NextStatDisplay = NextDelay;

                    // ready the button alphas
                    for (int i = 0; i < 8; i++) { Alphas[i] = 0; }

                    // compute button size and placement
                    BtnPos[0] = new Rectangle(VPW - 392, VPH - 80, 325, 42);
                    BtnPos[1] = new Rectangle(VPW - 722, VPH - 80, 325, 42);
                    BtnPos[2] = new Rectangle(VPW - 1052, VPH - 80, 325, 42);
                }

                // if it has gone over the bounds
                if (PosX > VPH)
                {
                    // fix it to the height of the display
                    PosX = VPH;
                }

                // if we are displayed
                if (PosX == VPH)
                {
                    // if we need to display the defeat text
                    if (DefeatW < 512)
                    {
                        // display it
                        DefeatW += (float)gameTime.ElapsedGameTime.TotalSeconds * 800;
                    }
                    // or don't due to overshooting
                    if (DefeatW > 512)
                    {
                        // max it out
                        DefeatW = 512;
                    }
                }

                // if we are fully displayed
                if (DefeatW == 512 && StatsDisplayed < 8)
                {
                    // increase showing the mission stats timer
                    StatsDelay += (float)gameTime.ElapsedGameTime.TotalSeconds;

                    // if it's past the delay
                    if (StatsDelay >= NextStatDisplay)
                    {
                        // reset the wait
                        NextStatDisplay += NextDelay;

                        // increase the number of stats being displayed by one
                        StatsDisplayed++;
                    }
                }
            }
            base.Update(gameTime);
        }

        public void RenderDefeatScreen()
        {
            // return the cursor to normal
            Mouse.SetCursor(aMain.c_[0]);

            // Set the render target
            GraphicsDevice.SetRenderTarget(DefeatRT);
            GraphicsDevice.Clear(Color.Transparent);

            // draw the basis
            aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            // CurrentPlayer is used 1-based as an index into the four colour sets (blue, green,
            // red, yellow), so it must be 1..4.
            aMain.spriteBatch.Draw(Basis[aMain.CurrentPlayer - 1], new Rectangle(0, 0, 1024, 1024), Color.White);
            // The title is revealed from its centre outward. The source window is centred on
            // column 256 of the 512-wide DefeatTxt and the target is centred on x = 764, both
            // DefeatW wide. With DefeatW 200, source x 156..356 is drawn at 664..864.
            Rectangle VictoryTextpos = new Rectangle(764 - (int)DefeatW / 2, 16, (int)DefeatW, 256);
            Rectangle VictoryTextpos_Orig = new Rectangle(256 - (int)DefeatW / 2, 0, (int)DefeatW, 256);
            aMain.spriteBatch.Draw(DefeatTxt, VictoryTextpos, VictoryTextpos_Orig, Color.White);
            aMain.spriteBatch.End();

            // next, the flares
            aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
            // The two flares ride the left and right edges of the opening title. WA stays 255
            // until DefeatW passes 362, then drops 2 per unit. It is down to about 1 at 489, and
            // the flares stop being drawn from 490 on.
            if (DefeatW < 490)
            {
                if (DefeatW > 362)
                {
                    WA = (byte)(255 - (DefeatW - 362) * 2);
                }
                // Each flare is drawn twice on purpose. With additive blending, repeated draws at
                // the same place stack up to a brighter glow.
                aMain.spriteBatch.Draw(aMain.GUI.Flares[aMain.CurrentPlayer - 1], new Rectangle(764 - (int)DefeatW / 2 - 82, -84, 164, 420), new Color(WA, WA, WA, WA));
                aMain.spriteBatch.Draw(aMain.GUI.Flares[aMain.CurrentPlayer - 1], new Rectangle(764 + (int)DefeatW / 2 - 82, -84, 164, 420), new Color(WA, WA, WA, WA));
                aMain.spriteBatch.Draw(aMain.GUI.Flares[aMain.CurrentPlayer - 1], new Rectangle(764 - (int)DefeatW / 2 - 82, -84, 164, 420), new Color(WA, WA, WA, WA));
                aMain.spriteBatch.Draw(aMain.GUI.Flares[aMain.CurrentPlayer - 1], new Rectangle(764 + (int)DefeatW / 2 - 82, -84, 164, 420), new Color(WA, WA, WA, WA));
            }
            aMain.spriteBatch.End();

            // draw the stats that show
            aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            // if we are shownsomething
            if (DefeatW == 512 && StatsDisplayed > 0)
            {
                // using the counter
                for (int z = 0; z < StatsDisplayed; z++)
                {
                    // if this is the mission complete and there aren't any objectives
                    if (z == 7 && aMain.GUI.Mission.ObjectivesCount() == 0) { break; }
                    // for each stats thing that is shown, compute its placement
                    int AddIt = 0;
                    // Rows are 64 units apart starting at 255. From row 5 an extra 64 is added,
                    // leaving a blank row between the five count stats and the time and objectives
                    // rows. For example, row 5 sits at 255 + 64 + 320 = 639.
                    if (z >= 5) { AddIt = 64; }

                    // display it
                    aMain.spriteBatch.Draw(Fade, new Rectangle(448, 255 + AddIt + (z * 64), 512, 48), Color.White);
                }

                // compute the display text color to match the players color scheme
                Color TxtC = Color.LightSkyBlue;
                if (aMain.CurrentPlayer == 2) { TxtC = Color.LightGreen; }
                if (aMain.CurrentPlayer == 3) { TxtC = Color.LightPink; }
                if (aMain.CurrentPlayer == 4) { TxtC = Color.LightYellow; }

                // if this is the first stat to show
                if (StatsDisplayed > 0)
                {
                    // The text is right-aligned against the icon at x = 912. The width is measured
                    // with the brackets included. The white text is drawn with spaces in their
                    // place, and the coloured "[" and "]" are drawn over those gaps. "]" is fixed
                    // at 896, just left of the icon.
                    string str = Lng.GetString("EnemiesKilled") + ": [ " + aMain.GUI.IGMenu.EnemiesKilled.ToString() + " ]";
                    string str2 = "[ " + aMain.GUI.IGMenu.EnemiesKilled.ToString() + " ]";
                    Vector2 fontPos = spriteFont.MeasureString(str);
                    Vector2 fontPos2 = spriteFont.MeasureString(str2);
                    aMain.spriteBatch.Draw(Kill, new Rectangle(912, 256, 46, 46), Color.White);
                    aMain.spriteBatch.DrawString(spriteFont, Lng.GetString("EnemiesKilled") + ":   " + aMain.GUI.IGMenu.EnemiesKilled.ToString(),
                        new Vector2(912 - fontPos.X - 8, 259), Color.White);
                    aMain.spriteBatch.DrawString(spriteFont, "[", new Vector2(912 - fontPos2.X - 8, 259), TxtC);
                    aMain.spriteBatch.DrawString(spriteFont, "]", new Vector2(896, 259), TxtC);
                }
                // if this is the second
                if (StatsDisplayed > 1)
                {
                    string str = Lng.GetString("UnitsProduced") + ": [ " + aMain.GUI.IGMenu.UnitsProduced.ToString() + " ]";
                    string str2 = "[ " + aMain.GUI.IGMenu.UnitsProduced.ToString() + " ]";
                    Vector2 fontPos = spriteFont.MeasureString(str);
                    Vector2 fontPos2 = spriteFont.MeasureString(str2);
                    aMain.spriteBatch.Draw(Produced, new Rectangle(912, 320, 46, 46), Color.White);
                    aMain.spriteBatch.DrawString(spriteFont, Lng.GetString("UnitsProduced") + ":   " + aMain.GUI.IGMenu.UnitsProduced.ToString(),
                        new Vector2(912 - fontPos.X - 8, 323), Color.White);
                    aMain.spriteBatch.DrawString(spriteFont, "[", new Vector2(912 - fontPos2.X - 8, 323), TxtC);
                    aMain.spriteBatch.DrawString(spriteFont, "]", new Vector2(896, 323), TxtC);
                }
                // if this is the third
                if (StatsDisplayed > 2)
                {
                    string str = Lng.GetString("UnitsLost") + ": [ " + aMain.GUI.IGMenu.UnitsLost.ToString() + " ]";
                    string str2 = "[ " + aMain.GUI.IGMenu.UnitsLost.ToString() + " ]";
                    Vector2 fontPos = spriteFont.MeasureString(str);
                    Vector2 fontPos2 = spriteFont.MeasureString(str2);
                    aMain.spriteBatch.Draw(Lost, new Rectangle(912, 384, 46, 46), Color.White);
                    aMain.spriteBatch.DrawString(spriteFont, Lng.GetString("UnitsLost") + ":   " + aMain.GUI.IGMenu.UnitsLost.ToString(),
                        new Vector2(912 - fontPos.X - 8, 387), Color.White);
                    aMain.spriteBatch.DrawString(spriteFont, "[", new Vector2(912 - fontPos2.X - 8, 387), TxtC);
                    aMain.spriteBatch.DrawString(spriteFont, "]", new Vector2(896, 387), TxtC);
                }
                // if this is the fourth
                if (StatsDisplayed > 3)
                {
                    string str = Lng.GetString("TotalMined") + ": [ " + aMain.GUI.IGMenu.ShardiumMined.ToString() + " ]";
                    string str2 = "[ " + aMain.GUI.IGMenu.ShardiumMined.ToString() + " ]";
                    Vector2 fontPos = spriteFont.MeasureString(str);
                    Vector2 fontPos2 = spriteFont.MeasureString(str2);
                    aMain.spriteBatch.Draw(ShardiumMined, new Rectangle(912, 448, 46, 46), Color.White);
                    aMain.spriteBatch.DrawString(spriteFont, Lng.GetString("TotalMined") + ":   " + aMain.GUI.IGMenu.ShardiumMined.ToString(),
                        new Vector2(912 - fontPos.X - 8, 451), Color.White);
                    aMain.spriteBatch.DrawString(spriteFont, "[", new Vector2(912 - fontPos2.X - 8, 451), TxtC);
                    aMain.spriteBatch.DrawString(spriteFont, "]", new Vector2(896, 451), TxtC);
                }
                // if this is the fifth
                if (StatsDisplayed > 4)
                {
                    string str = Lng.GetString("TotalSpent") + ": [ " + aMain.GUI.IGMenu.ShardiumSpent.ToString() + " ]";
                    string str2 = "[ " + aMain.GUI.IGMenu.ShardiumSpent.ToString() + " ]";
                    Vector2 fontPos = spriteFont.MeasureString(str);
                    Vector2 fontPos2 = spriteFont.MeasureString(str2);
                    aMain.spriteBatch.Draw(ShardiumSpent, new Rectangle(912, 512, 46, 46), Color.White);
                    aMain.spriteBatch.DrawString(spriteFont, Lng.GetString("TotalSpent") + ":   " + aMain.GUI.IGMenu.ShardiumSpent.ToString(),
                        new Vector2(912 - fontPos.X - 8, 515), Color.White);
                    aMain.spriteBatch.DrawString(spriteFont, "[", new Vector2(912 - fontPos2.X - 8, 515), TxtC);
                    aMain.spriteBatch.DrawString(spriteFont, "]", new Vector2(896, 515), TxtC);
                }
                // if this is the sixth
                if (StatsDisplayed > 5)
                {
                    string str = Lng.GetString("TotalXP") + ": [ " + aMain.GUI.IGMenu.XPGained.ToString() + " ]";
                    string str2 = "[ " + aMain.GUI.IGMenu.XPGained.ToString() + " ]";
                    Vector2 fontPos = spriteFont.MeasureString(str);
                    Vector2 fontPos2 = spriteFont.MeasureString(str2);
                    // The time and objectives rows have no icon, so they are right-aligned against
                    // 960 instead of 912.
                    aMain.spriteBatch.DrawString(spriteFont, Lng.GetString("TotalXP") + ":   " + aMain.GUI.IGMenu.XPGained.ToString(),
                        new Vector2(960 - fontPos.X - 8, 643), Color.White);
                    aMain.spriteBatch.DrawString(spriteFont, "[", new Vector2(960 - fontPos2.X - 8, 643), TxtC);
                    aMain.spriteBatch.DrawString(spriteFont, "]", new Vector2(944, 643), TxtC);
                }
                // if this is the seventh
                if (StatsDisplayed > 6)
                {
                    // the game timer
                    float Hours = 0;

                    // once again, compute the minutes and seconds
                    float Minutes = (float)Math.Floor(aMain.GUI.IGMenu.MissionTime / 60);

                    // if the minutes goes over hours, compute the hours and remove minutes computed above
                    if (Minutes >= 60) { Hours = (float)Math.Floor(Minutes / 60); }

                    // compute the seconds based on the minutes
                    float Seconds = aMain.GUI.IGMenu.MissionTime - (Minutes * 60);

                    // compute the remaining minutes over the hours
                    int FakeHours = (int)Hours;
                    int FakeMinutes = (int)Minutes;
                    int FakeSeconds = (int)Seconds;

                    // Hours stays 0 below 60 minutes, so the hours are only taken off when they
                    // were counted.
                    if (FakeMinutes >= 60)
                    {
                        FakeMinutes -= (FakeHours * 60);
                    }

                    // create the displayed string based on wether time passed hours or not
                    string str = FakeHours.ToString() + ":" + FakeMinutes.ToString() + ":" + FakeSeconds.ToString();
                    // Minutes and seconds are zero-padded to two digits only when hours are shown.
                    // Without hours only the seconds are padded.
                    if (FakeHours > 0)
                    {
                        // add extra 0 for clarity
                        if (FakeMinutes.ToString().Length == 1 && FakeSeconds.ToString().Length > 1) { str = FakeHours.ToString() + ":0" + FakeMinutes.ToString() + ":" + FakeSeconds.ToString(); }
                        if (FakeMinutes.ToString().Length > 1 && FakeSeconds.ToString().Length == 1) { str = FakeHours.ToString() + ":" + FakeMinutes.ToString() + ":0" + FakeSeconds.ToString(); }
                        if (FakeMinutes.ToString().Length == 1 && FakeSeconds.ToString().Length == 1) { str = FakeHours.ToString() + ":0" + FakeMinutes.ToString() + ":0" + FakeSeconds.ToString(); }
                    }
                    if (FakeHours <= 0)
                    {
                        str = FakeMinutes.ToString() + ":" + FakeSeconds.ToString();
                        if (FakeSeconds.ToString().Length == 1) { str = FakeMinutes.ToString() + ":0" + FakeSeconds.ToString(); }
                    }

                    // and display it
                    string str2 = Lng.GetString("MissionTime") + ": [ " + str.ToString() + " ]";
                    string str3 = "[ " + str.ToString() + " ]";
                    Vector2 fontPos2 = spriteFont.MeasureString(str2);
                    Vector2 fontPos3 = spriteFont.MeasureString(str3);
                    aMain.spriteBatch.DrawString(spriteFont, Lng.GetString("MissionTime") + ":   " + str.ToString(),
                        new Vector2(960 - fontPos2.X - 8, 707), Color.White);
                    aMain.spriteBatch.DrawString(spriteFont, "[", new Vector2(960 - fontPos3.X - 8, 707), TxtC);
                    aMain.spriteBatch.DrawString(spriteFont, "]", new Vector2(944, 707), TxtC);
                }
                // and eighth if available
                if (StatsDisplayed > 7 && aMain.GUI.Mission.ObjectivesCount() > 0)
                {
                    // display the number of completed objectives
                    int CompletedMissions = aMain.GUI.Mission.ObjectivesCompletedCount();
                    int MissionsCount = aMain.GUI.Mission.ObjectivesCount();
                    string str = Lng.GetString("MissionsComplete") + ": [ " + CompletedMissions.ToString() + " / " + MissionsCount.ToString() + " ]";
                    string str2 = "[ " + CompletedMissions.ToString() + " / " + MissionsCount.ToString() + " ]";
                    Vector2 fontPos2 = spriteFont.MeasureString(str);
                    Vector2 fontPos3 = spriteFont.MeasureString(str2);
                    aMain.spriteBatch.DrawString(spriteFont, Lng.GetString("MissionsComplete") + ":   " + CompletedMissions.ToString() + " / " + MissionsCount.ToString(),
                        new Vector2(960 - fontPos2.X - 8, 771), Color.White);
                    aMain.spriteBatch.DrawString(spriteFont, "[", new Vector2(960 - fontPos3.X - 8, 771), TxtC);
                    aMain.spriteBatch.DrawString(spriteFont, "]", new Vector2(944, 771), TxtC);
                }
            }

            // if we can now draw the flares
            if (DefeatW == 512 && StatsDisplayed <= 7)
            {
                // if this is the eighth stat to show and we don't have missions, don't draw it
                if (StatsDisplayed == 7 && aMain.GUI.Mission.ObjectivesCount() <= 0) { /*don't draw */ }
                else
                {
                    // make sure we still have alpha room for this item
                    if (Alphas[StatsDisplayed] + 10 <= 255) { Alphas[StatsDisplayed] += 10; }
                }
            }

            // next, the stat flares
            aMain.spriteBatch.End();
            aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
            if (DefeatW == 512)
            {
                // using the counter, fade out the stat flares
                for (int z = 0; z < 8; z++)
                {
                    // if this is the mission complete and there aren't any objectives
                    if (z == 7 && aMain.GUI.Mission.ObjectivesCount() == 0) { break; }

                    // for each stats thing that is shown, compute its placement
                    int AddIt = 0;
                    if (z >= 5) { AddIt = 64; }

                    // if we aren't animating this object and have alpha available, fade it out
                    if (StatsDisplayed != z && Alphas[z] - 5 >= 0) { Alphas[z] -= 5; }
                    if (StatsDisplayed != z && Alphas[z] - 5 <= 0) { Alphas[z] = 0; }

                    // display it
                    aMain.spriteBatch.Draw(aMain.GUI.Flares[aMain.CurrentPlayer - 1], new Rectangle(-512, 255 + AddIt + (z * 64) - 70, 2500, 188), new Color(Alphas[z], Alphas[z], Alphas[z], Alphas[z]));
                    aMain.spriteBatch.Draw(aMain.GUI.Flares[aMain.CurrentPlayer - 1], new Rectangle(-512, 255 + AddIt + (z * 64) - 70, 2500, 188), new Color(Alphas[z], Alphas[z], Alphas[z], Alphas[z]));
                    aMain.spriteBatch.Draw(aMain.GUI.Flares[aMain.CurrentPlayer - 1], new Rectangle(-512, 255 + AddIt + (z * 64) - 70, 2500, 188), new Color(Alphas[z], Alphas[z], Alphas[z], Alphas[z]));
                    aMain.spriteBatch.Draw(aMain.GUI.Flares[aMain.CurrentPlayer - 1], new Rectangle(-512, 255 + AddIt + (z * 64) - 70, 2500, 188), new Color(Alphas[z], Alphas[z], Alphas[z], Alphas[z]));
                }
            }
            aMain.spriteBatch.End();

            // Drop the render target
            GraphicsDevice.SetRenderTarget(null);
        }

        public override void Draw(GameTime gameTime)
        {
            // if the window was requested to be displayed
            if (Display)
            {
                // grab the width and height of the new device
                int VPW = GraphicsDevice.Viewport.Width;
                int VPH = GraphicsDevice.Viewport.Height;

                // buffer and vector measurement layers
                Rectangle Buffer;
                Vector2 fontPos;
                float posX, posY;

                // draw the new rendering target to the screen at the calculated position for animation
                aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                // The 1024-unit render target is squeezed into a VPH x VPH square whose left edge
                // is VPW - PosX, so it slides in from the right and ends flush with the right
                // edge. All coordinates inside RenderDefeatScreen are in 1024 units, not screen
                // pixels.
                aMain.spriteBatch.Draw(DefeatRT, new Rectangle(VPW - (int)PosX, 0, VPH, VPH), Color.White);

                // draw the buttons
                for (int i = 0; i < 3; i++)
                {
                    // compute its position on screen in a copy of its position
                    Buffer = BtnPos[i];
                    // BtnPos holds the final on-screen place, so hit tests in Update already use
                    // it during the slide. The offset VPH - PosX shrinks to 0 as PosX reaches VPH.
                    // With VPH 768 and PosX 384, a button drawn 384 px right of its resting place
                    // still reacts only at its resting place.
                    Buffer.X = VPH - (int)PosX + Buffer.X;

                    // if it isn't pointed at, draw the normal texture
                    if (!PointAts[i]) { aMain.spriteBatch.Draw(BtnTex[aMain.CurrentPlayer - 1], Buffer, Color.White); }

                    // if it is pointed at, draw the lit texture
                    if (PointAts[i]) { aMain.spriteBatch.Draw(BtnTex_Lit[aMain.CurrentPlayer - 1], Buffer, Color.White); }

                    // calculate the string for the button too
                    fontPos = aMain.spriteFont.MeasureString(BtnTxt[i]);
                    // Same slide offset as the button rectangle, so the label stays centred on it.
                    // Y needs no offset because the slide is horizontal only.
                    posX = VPH - PosX + BtnPos[i].X + (BtnPos[i].Width / 2) - (fontPos.X / 2);
                    posY = BtnPos[i].Y + (BtnPos[i].Height / 2) - (fontPos.Y / 2) + 1;

                    // draw its string, twice for a black outline
                    aMain.spriteBatch.DrawString(aMain.spriteFont, BtnTxt[i], new Vector2(posX + 2, posY + 2), Color.Black);
                    aMain.spriteBatch.DrawString(aMain.spriteFont, BtnTxt[i], new Vector2(posX, posY), Color.White);
                }

                aMain.spriteBatch.End();
                base.Draw(gameTime);
            }
        }
    }
}
