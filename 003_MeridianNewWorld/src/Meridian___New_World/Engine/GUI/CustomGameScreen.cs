/*
 * Runs the skirmish setup window: it lists the map files in the Maps folder, shows a minimap
 * preview of the clicked map and lets the user give each start slot a human, computer or disabled
 * role before the game starts. LoadContent builds four drop-down lists, a minimap renderer, an
 * opening and closing animation and an OK dialog, and adds them all to Game.Components. Update
 * places the window, keeps at most one slot set to Player and renders the preview once per clicked
 * map. Render draws the window and also handles every click, comparing the mouse button with
 * LeftBtn, which is stored at its end. The window becomes active through DisplayCustomGameScrn and
 * stops through DisableCustomGameScrn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Meridian___New_World.Engine.GUI.Transitions;
using Meridian___New_World.Engine.Screens;
using Meridian___New_World.Engine.Elements;
using System.IO;

namespace Meridian___New_World.Engine.GUI
{
    /// <summary>
    /// A drawable component that stays disabled after LoadContent until DisplayCustomGameScrn
    /// enables it, and disables itself again once its closing slide has moved off the bottom of the
    /// screen.
    /// </summary>
    public class CustomGameScreen : DrawableGameComponent
    {
        #region Declarations
        /// <summary>
        /// Map names with no folder and no extension, in the order Directory.GetFiles returns them;
        /// each visible row reads the entry at its row index plus ScrollDownY.
        /// </summary>
        List<string> MapList;

        Texture2D CustomGameWnd;
        Texture2D Btn_Idle;
        Texture2D Btn_PointAt;
        Texture2D SD_Idle;
        Texture2D SD_PointAt;
        Texture2D SU_Idle;
        Texture2D SU_PointAt;
        Texture2D Ball;
        Texture2D BallSel;
        Texture2D Frame;
        Texture2D ScrollFrame;
        Texture2D TeamLine;
        /// <summary>
        /// Start-slot rings in the order blue, green, red, yellow; the same index selects the
        /// matching team name in teams and tint in Colors.
        /// </summary>
        Texture2D[] Circle;
        /// <summary>
        /// One drop-down per shown start slot, used row by row. The selected index follows the
        /// option lists: 0 Easy, 1 Normal, 2 Hard, 3 Player, 4 Disabled.
        /// </summary>
        GUI_DropDown[] DLists;

        Anim_CustomGame Anim;
        /// <summary>
        /// Rotation in degrees for the start-slot rings; it rises by one on each Render call and
        /// wraps at 360.
        /// </summary>
        float Rot;
        SpriteFont Font, smallFont;
        Color[] Colors;

        string[] teams;

        /// <summary>
        /// Chosen option per color slot (0 to 3), not per row; the start button reads it by color
        /// when it sets up the players.
        /// </summary>
        int[] PlayerTypes;
        /// <summary>
        /// Maps row index to color slot; for example a map with only slots 0 and 2 gives rows [0,
        /// 2], so the second row is Red.
        /// </summary>
        int[] PlayerColors;

        /// <summary>
        /// Number of start slots the clicked map defines, from 0 to 4; only this many drop-downs
        /// and team rows are used.
        /// </summary>
        int PlayerCount;
        /// <summary>
        /// Update calls left before the drop-downs can be enabled again after one of them was open;
        /// set to 40 while a list is dropped.
        /// </summary>
        int Delay;


        List<string> TwoPlayerOptions, MorePlayerOptions;

        /// <summary>
        /// Set when a map row is clicked; the title, preview and buttons on the right are drawn
        /// only while it is set.
        /// </summary>
        bool MapSelected;
        /// <summary>
        /// Set by the Choose Map button; it swaps the map list for the team rows and the Start and
        /// Back buttons.
        /// </summary>
        bool MapChosen;

        /// <summary>
        /// Absolute index into MapList of the clicked map, so row index plus ScrollDownY at click
        /// time.
        /// </summary>
        int SelMapID;
        public MiniMapRenderer S_MRender;

        GUI_OKWindow OKWnd;

        string SelMapName;
        /// <summary>
        /// PosX and PosY are the origin of the window content: PosX is the window left edge plus
        /// 50, and Render sets PosY to the window top plus 38 on each call.
        /// </summary>
        int PosX;
        int PosY;

        /// <summary>
        /// Top-left corner of the 1000 by 466 window on screen; WndPosY starts at the viewport
        /// height so the window begins below the screen.
        /// </summary>
        int WndPosX;
        int WndPosY;

        /// <summary>
        /// True between DisplayCustomGameScrn and DisableCustomGameScrn; hover and click handling
        /// in Render need it, and Update uses it to choose between placing the window and sliding
        /// it away.
        /// </summary>
        bool IsActivated;
        /// <summary>
        /// False while the minimap for the clicked map still has to be rendered; Update renders it
        /// once and sets this back to true.
        /// </summary>
        bool RenderDone;
        bool CurrentIsSkirmish;

        /// <summary>
        /// Index of the first map shown in the list; kept between 0 and MapList.Count minus 10, so
        /// ten rows always have names when the list is long enough.
        /// </summary>
        int ScrollDownY;

        /// <summary>
        /// Left button state saved at the end of the last Render; a click only counts when this was
        /// Released and the button is now Pressed, so a held button fires once.
        /// </summary>
        ButtonState LeftBtn;
        
        /// <summary>
        /// Row of the drop-down changed most recently; when two rows are set to Player, this row
        /// keeps Player and the other is reset to Normal.
        /// </summary>
        int LastModified;
        bool HasPlayer;
        bool HasEnemy;

        public Texture2D MapTex;
        public bool AnimationFinished;

        public RenderTarget2D AnimRender;
        string ResultTxt;
        bool DisplayResult;
        int DisplayDelay;

        string BackToMaps;
        string ChooseMap;
        string StartMis;
        string Syncing;
        Main aMain;
        /// <summary>
        /// Scroll wheel value from the last Update, used to spot wheel movement between frames.
        /// </summary>
        int LastWheel;

        bool GotFiles;
        bool CheckingFile;
        bool FinishedCheck;
        int FileCntr;
        #endregion
        #region Set

        /// <summary>
        /// Keeps the Main instance, which supplies strings, the sprite batch, mouse position, map
        /// loading and player data to every method below.
        /// </summary>
        public CustomGameScreen(Game game, Main OurMain)
            : base(game)
        {
            aMain = OurMain;
        }

        /// <summary>
        /// Adds the given number of seconds to the Unix epoch in UTC and converts the result to
        /// local time; for example 86400 gives one day past the epoch, shown in the local zone.
        /// </summary>
        public static DateTime UnixTimeStampToDateTime(double unixTimeStamp)
        {
            // Unix timestamp is seconds past epoch
            DateTime dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
            dtDateTime = dtDateTime.AddSeconds(unixTimeStamp).ToLocalTime();
            return dtDateTime;
        }

        #endregion

        /// <summary>
        /// Opens the window: it enables Update, marks it active, rescans the Maps folder so added
        /// or removed files show up, and starts the opening animation. Until that animation sets
        /// AnimationFinished, Update does not place the window and Render does not draw it.
        /// </summary>
        public void DisplayCustomGameScrn()
        {
            Enabled = true;
            IsActivated = true;

            GotFiles = false;
            CheckingFile = false;
            FinishedCheck = false;
            
            DisplayResult = false;
            ResultTxt = " ";
            GetMapList();
            Anim.PlayOpenAnim();
        }

        /// <summary>
        /// Closes the window: it clears the map selection and starts the closing animation. Update
        /// then slides the window down and disables the component once it is fully off screen. The
        /// drop-downs are switched off here because Update stops managing them while IsActivated is
        /// false.
        /// </summary>
        public void DisableCustomGameScrn()
        {
            IsActivated = false;
            MapSelected = false;
            MapChosen = false;
            // The selected name is reset to a single space, not an empty string; only the next map
            // click sets a real name again.
            SelMapName = " ";
            Anim.PlayClosedAnim();
            for (int i = 0; i < DLists.Length; i++)
            {
                DLists[i].Enabled = false;
                DLists[i].Visible = false;
            }
        }

        /// <summary>
        /// Centers the 1000 pixel wide window horizontally and puts it just below the screen. With
        /// a 1280 pixel viewport, WndPosX is 140 and PosX is 190.
        /// </summary>
        public void ModifyPos()
        {
            WndPosX = (GraphicsDevice.Viewport.Width / 2) - (1000 / 2);
            PosX = WndPosX + 50;
            WndPosY = GraphicsDevice.Viewport.Height;
        }

        /// <summary>
        /// Creates a target the size of the window for RenderCustomGameToTarget. Clearing
        /// RenderDone makes Update render the minimap again for the selected map on its next pass.
        /// </summary>
        public void CreateRT()
        {
            AnimRender = new RenderTarget2D(GraphicsDevice, 1000, 466);
            RenderDone = false;
        }

        /// <summary>
        /// Releases the render target; calling it twice is harmless because the field is set to
        /// null after the first dispose.
        /// </summary>
        public void DisposeOfRT()
        {
            if (AnimRender != null)
            {
                AnimRender.Dispose();
                AnimRender = null;
            }
        }

        /// <summary>
        /// Loads textures, fonts and localized strings, and creates the child components. ModifyPos
        /// has to run first because the drop-downs are built at (PosX, PosY); PosY is still 0 here
        /// and is only set by Render. Update moves every drop-down to its row anyway.
        /// </summary>
        protected override void LoadContent()
        {
            ModifyPos();

            PlayerTypes = new int[4];
            PlayerColors = new int[4];
            teams = new string[4];

            Colors = new Color[4];

            DLists = new GUI_DropDown[4];

            // The render target is created here, so DisposeOfRT followed by CreateRT can replace
            // it later without reloading content.
            CreateRT();

            CustomGameWnd = Game.Content.Load<Texture2D>("Textures\\GUI\\Skirmish\\Window");
            Font = Game.Content.Load<SpriteFont>("Fonts\\Font_s");
            smallFont = Game.Content.Load<SpriteFont>("Fonts\\Font_t");

            Frame = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\Tooltip");
            ScrollFrame = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\Tooltip_Vert");
            TeamLine = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\PanelPaint");

            Btn_Idle = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\Button");
            Btn_PointAt = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\Button_Lit");

            SD_Idle = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\ScrollDown_Idle");
            SD_PointAt = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\ScrollDown_PointedAt");

            SU_Idle = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\ScrollUp_Idle");
            SU_PointAt = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\ScrollUp_PointedAt");

            Ball = Game.Content.Load<Texture2D>("Textures\\GUI\\Skirmish\\GlassBall");
            BallSel = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\EqButton_B_Lit");
            
            MapTex = Game.Content.Load<Texture2D>("Textures\\MLogoPlanet");

            Circle = new Texture2D[4];
            Circle[0] = Game.Content.Load<Texture2D>("Textures\\GUI\\MovementInd_B");
            Circle[1] = Game.Content.Load<Texture2D>("Textures\\GUI\\MovementInd_G");
            Circle[2] = Game.Content.Load<Texture2D>("Textures\\GUI\\MovementInd_R");
            Circle[3] = Game.Content.Load<Texture2D>("Textures\\GUI\\MovementInd_Y");

            teams[0] = aMain.Strings.GetString("Blue");
            teams[1] = aMain.Strings.GetString("Green");
            teams[2] = aMain.Strings.GetString("Red");
            teams[3] = aMain.Strings.GetString("Yellow");

            // Opaque team tints; index 0 uses the same blue as the unselected map names in the
            // list.
            Colors[0] = new Color((int)96, (int)159, (int)198, (int)255);
            Colors[1] = new Color((int)96, (int)198, (int)96, (int)255);
            Colors[2] = new Color((int)198, (int)96, (int)96, (int)255);
            Colors[3] = new Color((int)198, (int)198, (int)96, (int)255);

            // Every drop-down is built, registered as a game component and hidden. Row 0 starts as
            // Player and the others start as Normal, so a fresh setup has one human and computer
            // opponents.
            for (int i = 0; i < DLists.Length; i++)
            {
                DLists[i] = new GUI_DropDown(Game, aMain, new Vector2(PosX, PosY));
                DLists[i].Initialize();
                Game.Components.Add(DLists[i]);
                DLists[i].Hide();
                if (i == 0)
                {
                    DLists[i].ListSelID = 3;
                    DLists[i].DisplayText = aMain.Strings.GetString("Player");
                }
                if (i > 0)
                {
                    DLists[i].ListSelID = 1;
                    DLists[i].DisplayText = aMain.Strings.GetString("Normal");
                }
            }

            // Maps with two or fewer slots get no Disabled option, so both slots must be either a
            // computer or a human.
            TwoPlayerOptions = new List<string>();
            TwoPlayerOptions.Add(aMain.Strings.GetString("Easy"));
            TwoPlayerOptions.Add(aMain.Strings.GetString("Normal"));
            TwoPlayerOptions.Add(aMain.Strings.GetString("Hard"));
            TwoPlayerOptions.Add(aMain.Strings.GetString("Player"));

            // The list order matters: Update copies the selected index straight into PlayerTypes,
            // and the start button reads 0 to 2 as computer difficulty, 3 as human and 4 as
            // disabled.
            MorePlayerOptions = new List<string>();
            MorePlayerOptions.Add(aMain.Strings.GetString("Easy"));
            MorePlayerOptions.Add(aMain.Strings.GetString("Normal"));
            MorePlayerOptions.Add(aMain.Strings.GetString("Hard"));
            MorePlayerOptions.Add(aMain.Strings.GetString("Player"));
            MorePlayerOptions.Add(aMain.Strings.GetString("Disabled"));

            // The minimap renderer supplies the 255 by 255 preview drawn in Render after Update
            // has called its render methods.
            S_MRender = new MiniMapRenderer(Game, aMain);
            S_MRender.Initialize();
            Game.Components.Add(S_MRender);

            MapList = new List<string>();
            StartMis = aMain.Strings.GetString("StartMap");
            BackToMaps = aMain.Strings.GetString("BackToMaps");
            ChooseMap = aMain.Strings.GetString("ChooseMap");
            Syncing = aMain.Strings.GetString("Syncing");
            // Keeps Update from running until DisplayCustomGameScrn enables the screen.
            this.Enabled = false;

            Anim = new Anim_CustomGame(Game, aMain);
            Anim.Initialize();
            Game.Components.Add(Anim);

            OKWnd = new GUI_OKWindow(Game, aMain, Vector2.Zero);
            OKWnd.Initialize();
            Game.Components.Add(OKWnd);
            // The OK dialog starts hidden; while it is shown, Update forwards to it alone and all
            // clicks in Render are ignored.
            OKWnd.Visible = false;
            OKWnd.Enabled = false;

            base.LoadContent();
        }

        /// <summary>
        /// Rebuilds MapList from the *.mnwmap files in the Maps folder next to the program. Each
        /// path starts with the folder string passed to GetFiles, so cutting that prefix and the
        /// last seven characters (".mnwmap") leaves only the name, for example
        /// "Maps/Islands.mnwmap" becomes "Islands".
        /// </summary>
        private void GetMapList()
        {
            string p_lokstring = AppContext.BaseDirectory + @"Maps/";
            string[] p_maps = Directory.GetFiles(p_lokstring, "*.mnwmap");
            // The list is cleared after the file query, so a failing query leaves the old list in
            // place.
            MapList.Clear();

            for (int p_cntr = 0; p_cntr < p_maps.Length; p_cntr++)
            {
                p_maps[p_cntr] = p_maps[p_cntr].Remove(0, p_lokstring.Length);
                p_maps[p_cntr] = p_maps[p_cntr].Remove(p_maps[p_cntr].Length - 7, 7);

                MapList.Add(p_maps[p_cntr]);
            }
        }

        /// <summary>
        /// Runs each frame while enabled. A visible OK dialog takes all input. Otherwise, once the
        /// opening animation is done, Update centers the window, shows the drop-downs for the
        /// chosen map and renders the minimap once. While closing, it slides the window away. After
        /// that it counts down the delays, enforces a single human slot and applies wheel
        /// scrolling.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // Nothing else updates while the dialog is up, so the lists and scroll state stay
            // frozen until it is dismissed.
            if (OKWnd.Visible)
            {
                OKWnd.Update(gameTime);
                return;
            }
            // This point is reached only when the dialog is hidden, so its OK button is kept
            // hidden as well.
            if (!OKWnd.Visible)
            {
                OKWnd.Btn_OK.Visible = false;
            }

            if (IsActivated)
            {
                if (AnimationFinished)
                {
                    #region Set Positions
                    // Centers the 466 pixel high window vertically; on a 720 pixel viewport that
                    // is 127.
                    WndPosY = (GraphicsDevice.Viewport.Height / 2) - ((466 / 2));

                    // All four drop-downs are hidden first, then only the first PlayerCount are
                    // shown. Rows left over from a map with more slots therefore disappear.
                    for (int i = 0; i < DLists.Length; i++)
                    {
                        DLists[i].Enabled = false;
                        DLists[i].Visible = false;
                    }

                    if (MapChosen)
                    {
                        for (int i = 0; i < PlayerCount; i++)
                        {
                            // Rows become visible at once but only accept input after Delay has
                            // run out, so a click that closes one list cannot act on another list
                            // underneath.
                            if (Delay <= 0)
                            {
                                DLists[i].Enabled = true;
                            }
                            DLists[i].Visible = true;
                        }
                    }
                    #endregion
                    #region Render Maps

                    // The preview is rendered only once per clicked map: the map click clears
                    // RenderDone and this block sets it again, so the terrain work does not repeat
                    // every frame.
                    if (MapSelected == true && RenderDone == false)
                    {
                        aMain.UpdateBlendMap();
                        aMain.TerrainHnd.UpdateTerrainParameters();
                        aMain.TerrainHnd.WaterEnabled = false;
                        aMain.DrawWaterAlphaMap(-10000);
                        S_MRender.RenderStaticMiniMap(gameTime);
                        S_MRender.RenderDynamicMiniMap(gameTime);
                        // Once the minimap is rendered, the terrain is hidden from the lighting
                        // system so it does not show behind the menu.
                        aMain.TerrainHnd.TerrainObj.Visibility = SynapseGaming.LightingSystem.Core.ObjectVisibility.None;
                        // Forces a collection right after the heavy preview render; RenderDone
                        // keeps this from repeating until another map is clicked.
                        GC.Collect(10, GCCollectionMode.Forced);
                        RenderDone = true;

                    }
                    #endregion
                }
            }
            else
            {
                // Closing slide: the window moves down 3 pixels per elapsed millisecond, at least
                // 3 per frame. Once it reaches the bottom edge it is clamped there and the
                // component disables itself, which stops further updates.
                if (WndPosY < GraphicsDevice.Viewport.Height)
                {
                    int t_time = (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                    if (t_time < 1)
                        t_time = 1;
                    WndPosY += t_time * 3;
                    if (WndPosY >= GraphicsDevice.Viewport.Height)
                    {
                        WndPosY = GraphicsDevice.Viewport.Height;
                        this.Enabled = false;
                    }
                }
            }

            // Both counters count Update calls, not time, so their real length depends on the
            // frame rate.
            if (DisplayDelay > 0)
                DisplayDelay--;
            if (Delay > 0)
                Delay--;

            #region Mod drop-down lists
            // Drop-downs sit 292 pixels right of the content origin, one row every 33 pixels
            // starting 26 below PosY.
            int X = PosX + 292;
            bool HasSelPlayer = false;
            int SelPlayerID = -1;
            bool OtherSelected = false;

            // First pass: it remembers the last closed row set to Player. If a list is open, every
            // drop-down is disabled except that one, and Delay is reset to 40 so the others stay
            // locked for 40 updates after it closes.
            for (int i = 0; i < PlayerCount; i++)
            {
                if (DLists[i].ListSelID == 3 && DLists[i].DisplayDrop == false)
                {
                    HasSelPlayer = true;
                    SelPlayerID = i;
                }
                if (DLists[i].DisplayDrop == true)
                {
                    for (int j = 0; j < DLists.Length; j++)
                    {

                        DLists[j].Enabled = false;
                    }
                    DLists[i].Enabled = true;
                    Delay = 40;
                }
            }

            for (int i = 0; i < PlayerCount; i++)
            {
                int Y = PosY + 26 + (i * 33);
                DLists[i].Pos.X = X;
                DLists[i].Pos.Y = Y;
                // The option list is set again every frame from the current slot count; two or
                // fewer slots give four options, more slots give five.
                if (PlayerCount <= 2)
                    DLists[i].SetListContent(TwoPlayerOptions);

                if (PlayerCount > 2)
                    DLists[i].SetListContent(MorePlayerOptions);

                // Copies each row's choice into the slot of that row's color. With rows mapped to
                // slots [0, 2], row 1's choice goes to PlayerTypes[2].
                if (MapChosen == true)
                {

                    PlayerTypes[PlayerColors[i]] = DLists[i].ListSelID;
                }
                // The modified flag is consumed here, so LastModified always names the row changed
                // most recently.
                if (DLists[i].Modified)
                {
                    LastModified = i;
                    DLists[i].Modified = false;
                }

                // OtherSelected becomes true when a second closed row, other than the remembered
                // one, is also set to Player.
                if (HasSelPlayer)
                {
                    if (DLists[i].ListSelID == 3 && i != SelPlayerID && DLists[i].DisplayDrop == false)
                    {
                        OtherSelected = true;
                    }
                }
            }
            // Keeps only one human slot. For example, if row 0 is Player and the user sets row 2
            // to Player, LastModified is 2, so row 0 goes back to Normal and its text is updated.
            if (HasSelPlayer)
            {
                if (OtherSelected)
                {
                    for (int i = 0; i < PlayerCount; i++)
                    {
                        if (DLists[i].ListSelID == 3 && LastModified != i)
                        {
                            DLists[i].ListSelID = 1;
                            DLists[i].DisplayText = aMain.Strings.GetString("Normal");
                        }
                    }
                }
            }
            #endregion

            // Wheel moved down by more than one unit shows the next map. The limit ScrollDownY +
            // 10 < Count keeps a full page of ten rows, so 15 maps allow a first index of at most
            // 5.
            MouseState mouse_state = Mouse.GetState();
            if (mouse_state.ScrollWheelValue < LastWheel - 1)
            {
                if (9 + (ScrollDownY+1) < MapList.Count)
                    ScrollDownY ++;
            }

            // Wheel moved up shows the previous map, stopping at index 0.
            mouse_state = Mouse.GetState();
            if (mouse_state.ScrollWheelValue > LastWheel + 1)
            {
                if (ScrollDownY - 1 >= 0)
                    ScrollDownY--;
            }

            // The wheel value is stored on every Update, even when no scroll step was taken, so
            // one wheel notch moves the list by at most one row.
            LastWheel = Mouse.GetState().ScrollWheelValue;

            base.Update(gameTime);
        }

        /// <summary>
        /// Draws a copy of the map list view, with window, frames, up to ten names and scroll bar,
        /// into AnimRender at the target's own origin instead of screen position. It does not
        /// handle input. It switches back to the back buffer at the end, so it must not be called
        /// between another Begin and End on the same sprite batch.
        /// </summary>
        public void RenderCustomGameToTarget(GameTime gameTime)
        {
            GraphicsDevice.SetRenderTarget(AnimRender);
            GraphicsDevice.Clear(Color.Transparent);

            // At most ten rows are drawn, starting at ScrollDownY, so the scroll limits elsewhere
            // keep MapList[i + ScrollDownY] inside the list.
            int MapsToRender = MapList.Count;
            if (MapsToRender > 10)
                MapsToRender = 10;
            #region Draw Sprites
            aMain.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
            aMain.spriteBatch.Draw(CustomGameWnd, new Rectangle(0,0,1000,466), Color.White);

            aMain.spriteBatch.Draw(Frame, new Rectangle(87, 56, 522, 352), Color.White);
            aMain.spriteBatch.Draw(Frame, new Rectangle(87 + 564, 56 + 3, 263, 263), Color.White);

            aMain.spriteBatch.Draw(ScrollFrame, new Rectangle(87 + 528, 56 + 3, 24, 345), Color.White);
            
            for (int i = 0; i < MapsToRender; i++)
            {
                int x = 64;
                int y = 56 + 7 + (i * 33);

                #region Render Filtered Maps

                string text = MapList[i + ScrollDownY];

                // Names longer than 30 characters keep their first 30 characters followed by
                // "...", so a 35-character name loses its last five.
                int Max_Chars = 30;

                if (text.Length > Max_Chars)
                {
                    int cut_chars = text.Length - Max_Chars;
                    text = text.Remove(text.Length - cut_chars, cut_chars);
                    text += "...";
                }
                #endregion
                Color color = new Color((int)96, (int)159, (int)198, (int)255);

                    // Each name is drawn twice: black one pixel down and right as a shadow, then
                    // in the list color on top.
                    aMain.spriteBatch.DrawString(Font, text, new Vector2(x + 48 + 1, y + 8 + 1), Color.Black);
                    aMain.spriteBatch.DrawString(Font, text, new Vector2(x + 48, y + 8), color);
                }

                #region Draw Scroll Bar
                int Scroll_X = 87 + 530;
                int Scroll_Y1 = 56 + 1 + 5;
                int Scroll_Y2 = 56 + 1 + 314;

                aMain.spriteBatch.Draw(SU_Idle, new Rectangle(Scroll_X, Scroll_Y1, 20, 30), Color.White);
                aMain.spriteBatch.Draw(SD_Idle, new Rectangle(Scroll_X, Scroll_Y2, 20, 30), Color.White);

                // Scales the scroll position to the 253 pixel track: ScrollDownY divided by (Count
                // - 10) gives a fraction from 0 to 1. With 15 maps and ScrollDownY 5 the ball sits
                // 253 pixels down; with ten maps or fewer the index stays 0 and so does the ball.
                float ballpos = ScrollDownY * 100;
                if (MapList.Count > 10)
                    ballpos = ballpos / (MapList.Count - 10);
                ballpos = ballpos / 100;
                int BP = (int)(ballpos * 253);

                aMain.spriteBatch.Draw(Ball, new Rectangle(Scroll_X, Scroll_Y1 + 30 + BP + 4, 20, 20), Color.White);
                #endregion
                aMain.spriteBatch.End();
                #endregion

            // Restores the back buffer so the next draws go to the screen again.
            GraphicsDevice.SetRenderTarget(null);
        }

        /// <summary>
        /// Draws the window and handles all of its mouse input. The opening animation draws itself
        /// until it finishes. After that, while enabled and not in game, this draws the map list or
        /// the team rows, the preview and the buttons, and acts on clicks. LeftBtn is stored at the
        /// end, so a click is seen only when the previous call ended with the button released.
        /// </summary>
        public void Render(GameTime gameTime)
        {
            if (AnimationFinished == false)
            {
                Anim.Render();
            }
            if (Enabled == true)
            {
                if (AnimationFinished && aMain.InGame == false)
                {
                    #region Set Variables
                    // Turns the start-slot rings by one degree per call, giving one full turn
                    // every 360 frames.
                    if (Rot < 360)
                        Rot++;

                    if (Rot >= 360)
                        Rot = 0;

                    int mouseX = aMain.MX;
                    int mouseY = aMain.MY;

                    // PosY follows WndPosY here, which Update sets; Update uses this value on its
                    // next pass to place the drop-downs.
                    PosY = WndPosY + 38;
                    #endregion
                    aMain.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
                    aMain.spriteBatch.Draw(CustomGameWnd, new Rectangle(WndPosX, WndPosY, 1000, 466), Color.White);
                    aMain.spriteBatch.Draw(Frame, new Rectangle(PosX + 37, PosY + 18, 522, 352), Color.White);
                    aMain.spriteBatch.Draw(Frame, new Rectangle((PosX + 605) - 4, PosY + 21, 263, 263), Color.White);
                    // The scroll frame and the map list are drawn only before Choose Map is
                    // pressed; afterwards the team rows take their place.
                    if (MapChosen == false)
                    {
                        aMain.spriteBatch.Draw(ScrollFrame, new Rectangle((PosX + 568) - 3, (PosY + 24) - 3, 24, 345), Color.White);
                    }

                    int MapsToRender = MapList.Count;
                    if (MapsToRender > 10)
                        MapsToRender = 10;
                    if (MapChosen == false)
                    {
                    for (int i = 0; i < MapsToRender; i++)
                    {
                        bool IsSelected = false;

                        int posX = PosX + 14;
                        int posY = PosY + 25 + (i * 33);

                        // Hit box for a row: 535 pixels wide and 33 high, starting 14 pixels right
                        // of the content origin; a hovered row is drawn in white.
                        if (mouseX > posX && mouseX < posX + 535 && mouseY > posY && mouseY < posY + 33 && IsActivated)
                        {
                            IsSelected = true;
                            if (LeftBtn == ButtonState.Released)
                            {
                                MouseState state = Mouse.GetState();
                                if (state.LeftButton == ButtonState.Pressed)
                                {
                                    if (OKWnd.Visible == false)
                                    {

                                        #region Load Map
                                        // Loading a map: all four start positions are reset to -1
                                        // first, so any slot the loader does not set stays empty.
                                        // The map is then loaded by name, and RenderDone is
                                        // cleared so Update renders its preview.
                                        SelMapID = i + ScrollDownY;
                                        SelMapName = MapList[SelMapID];
                                        MapSelected = true;
                                        for (int j = 0; j < 4; j ++)
                                        {
                                            aMain.MapLoad.SkirmishPosX[j] = -1;
                                            aMain.MapLoad.SkirmishPosZ[j] = -1;
                                        }
                                        CurrentIsSkirmish = aMain.MapLoad.LoadSkirmishDataFromMap(SelMapName, false);
                                        RenderDone = false;

                                        PlayerCount = 0;
                                       
                                        // Slots with a start position are packed into rows in
                                        // color order and counted into PlayerCount. For example,
                                        // slots 1 and 3 give PlayerColors [1, 3] and two rows,
                                        // Green and Yellow.
                                        int PlayerCntr = 0;
                                        for (int j = 0; j < 4; j++)
                                        {
                                            if (aMain.MapLoad.SkirmishPosX[j] != -1)
                                            {
                                                PlayerColors[PlayerCntr] = j;
                                                PlayerCntr++;
                                                PlayerCount++;

                                                
                                            }
                                        }
                                        // Resets the first PlayerCount entries to 0 (Easy); Update
                                        // overwrites the entries of the used color slots from the
                                        // drop-downs once Choose Map has been pressed.
                                        for (int j = 0; j < PlayerCount; j++)
                                        {
                                            PlayerTypes[j] = 0;
                                        }




                                        #endregion
                                    }
                                }
                            }
                        }

                        #region Render Filtered Maps

                        // Long names are shortened the same way as in RenderCustomGameToTarget:
                        // the first 30 characters followed by "...".
                        string text = MapList[i + ScrollDownY];

                        int Max_Chars = 30;

                        if (text.Length > Max_Chars)
                        {
                            int cut_chars = text.Length - Max_Chars;
                            text = text.Remove(text.Length - cut_chars, cut_chars);
                            text += "...";
                        }
                        #endregion

                        Color color = Color.White;
                        if (IsSelected == false)
                            color = new Color((int)96, (int)159, (int)198, (int)255);

                            aMain.spriteBatch.DrawString(Font, text, new Vector2(posX + 48 + 1, posY + 8 + 1), Color.Black);
                            aMain.spriteBatch.DrawString(Font, text, new Vector2(posX + 48, posY + 8), color);
                        }
                    }
                        
                    
                    if (!MapChosen)
                    {
                        #region Draw Scroll Bar
                        // Scroll controls sit to the right of the list: up arrow at the top, down
                        // arrow 333 pixels below the content top, and the ball track between them.
                        int Scroll_X = PosX + 567;
                        int Scroll_Y1 = PosY + 24;
                        int Scroll_Y2 = PosY + 25 + 300 + 8;

                        #region Scroll Up Button
                        aMain.spriteBatch.Draw(SU_Idle, new Rectangle(Scroll_X, Scroll_Y1, 20, 30), Color.White);
                        // The up arrow moves the list one row per click, not while held, and stops
                        // at index 0.
                        if (mouseX > Scroll_X && mouseX < Scroll_X + 20)
                        {
                            if (mouseY > Scroll_Y1 && mouseY < Scroll_Y1 + 30)
                            {
                                if (IsActivated)
                                {
                                    aMain.spriteBatch.Draw(SU_PointAt, new Rectangle(Scroll_X, Scroll_Y1, 20, 30), Color.White);
                                    if (LeftBtn == ButtonState.Released)
                                    {
                                        if (OKWnd.Visible == false)
                                        {
                                            MouseState state = Mouse.GetState();
                                            if (state.LeftButton == ButtonState.Pressed)
                                            {
                                                if (ScrollDownY - 1 >= 0)
                                                    ScrollDownY--;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        #endregion
                        #region Scroll Down Button
                        aMain.spriteBatch.Draw(SD_Idle, new Rectangle(Scroll_X, Scroll_Y2, 20, 30), Color.White);
                        // The down arrow moves one row per click and keeps the same full-page
                        // limit as the wheel, ScrollDownY + 10 < Count.
                        if (mouseX > Scroll_X && mouseX < Scroll_X + 20)
                        {
                            if (mouseY > Scroll_Y2 && mouseY < Scroll_Y2 + 30)
                            {
                                if (IsActivated)
                                {
                                    aMain.spriteBatch.Draw(SD_PointAt, new Rectangle(Scroll_X, Scroll_Y2, 20, 30), Color.White);
                                    if (LeftBtn == ButtonState.Released)
                                    {
                                        if (OKWnd.Visible == false)
                                        {
                                            MouseState state = Mouse.GetState();
                                            if (state.LeftButton == ButtonState.Pressed)
                                            {
                                                if (9 + (ScrollDownY + 1) < MapList.Count)
                                                    ScrollDownY++;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        #endregion
                        #region Recognize Clicking on ball bar
                        bool SelectedScroll = false;

                        int SBPos1X = Scroll_X;
                        int SBPos1Y = Scroll_Y1 + 30;
                        int SBPos2X = Scroll_X;
                        int SBPos2Y = Scroll_Y2 - 2;

                        // Pressing anywhere in the track, from 14 pixels left of the bar to 40
                        // pixels right of it, jumps the list. There is no LeftBtn check, so
                        // holding the button drags the list continuously.
                        if (mouseX > SBPos1X - 14 && mouseX < SBPos2X + 20 + 20)
                        {
                            if (mouseY > SBPos1Y + 2 && mouseY < SBPos2Y)
                            {
                                if (IsActivated)
                                {
                                    MouseState state = Mouse.GetState();
                                    if (state.LeftButton == ButtonState.Pressed)
                                    {
                                        if (OKWnd.Visible == false)
                                        {
                                            SelectedScroll = true;

                                            // Turns the mouse height into a list index: distance
                                            // below the track top, divided by 253, times (Count -
                                            // 10), truncated. With 30 maps and the mouse 126
                                            // pixels down, 126 / 253 times 20 is about 9.96, so
                                            // index 9. The loop then pulls the index back until
                                            // ten rows fit, and the last check raises a negative
                                            // result to 0, which covers lists of ten maps or
                                            // fewer.
                                            int Distance = mouseY - (Scroll_Y1 + 32);
                                            float Dist = (float)(((float)Distance) / (float)253);

                                            float Offset = (float)((float)(MapList.Count - 10));

                                            float Total = (float)(Dist * Offset);
                                            ScrollDownY = (int)(Total);

                                            while (9 + (ScrollDownY + 1) > MapList.Count)
                                                ScrollDownY--;

                                            if (ScrollDownY < 0)
                                                ScrollDownY = 0;
                                        }
                                    }
                                }
                            }
                        }
                        #endregion


                        // The ball position is computed after a possible jump, so the ball follows
                        // the new index in the same frame; while the track is pressed, the lit
                        // ball texture is used.
                        float ballpos = ScrollDownY * 100;
                        if (MapList.Count > 10)
                            ballpos = ballpos / (MapList.Count - 10);
                        ballpos = ballpos / 100;
                        int BP = (int)(ballpos * 253);

                        if (SelectedScroll == false)
                            aMain.spriteBatch.Draw(Ball, new Rectangle(Scroll_X, Scroll_Y1 + 30 + BP + 4, 20, 20), Color.White);
                        if (SelectedScroll == true)
                            aMain.spriteBatch.Draw(BallSel, new Rectangle(Scroll_X, Scroll_Y1 + 30 + BP + 4, 20, 20), Color.White);
                        #endregion

                    }

                    // The right-hand column appears once a map row has been clicked: title,
                    // preview, and either Choose Map or Start and Back.
                    if (MapSelected)
                    {
                        #region Draw Map Title
                        string text = MapList[SelMapID];

                        // The title under the preview keeps at most 17 characters plus "...", then
                        // is centered on PosX + 733, about the middle of the 255 pixel preview
                        // that starts at PosX + 605.
                        int Max_Chars = 17;

                        if (text.Length > Max_Chars)
                        {
                            int cut_chars = text.Length - Max_Chars;
                            text = text.Remove(text.Length - cut_chars, cut_chars);
                            text += "...";
                        }

                        Vector2 rSize = Font.MeasureString(text);
                        int X = (int)(PosX + 733 - (rSize.X / 2));

                        aMain.spriteBatch.DrawString(Font, text, new Vector2(X + 1,
                                                                             PosY + 25 + 265 + 4 + 1), Color.Black);
                        aMain.spriteBatch.DrawString(Font, text, new Vector2(X,
                                                                             PosY + 25 + 265 + 4), Color.White);
                        #endregion
                        // Nothing is shown in the preview box until Update has rendered the
                        // minimap.
                        if (RenderDone == true)
                        {
                            // Maps without a script show the rendered minimap with a turning ring
                            // on each start slot. Map coordinates are doubled to fit the 255 pixel
                            // box, and the ring turns around the center of its 128 pixel source
                            // image, which is also where it is placed.
                            if (aMain.MapLoad.PreLoadHasScript == false)
                            {
                                #region Draw MiniMap
                                aMain.spriteBatch.Draw(S_MRender.Minimap, new Rectangle((PosX + 605), (PosY + 25), 255, 255), Color.White);
                                #endregion
                                #region Render MiniMap Circles
                                for (int i = 0; i < 4; i++)
                                {
                                    if (aMain.MapLoad.SkirmishPosX[i] != -1 && aMain.MapLoad.SkirmishPosZ[i] != -1)
                                    {
                                        aMain.spriteBatch.Draw(Circle[i], new Rectangle((PosX + 605) + (aMain.MapLoad.SkirmishPosX[i] * 2), (PosY + 25) + (aMain.MapLoad.SkirmishPosZ[i] * 2), 32, 32), new Rectangle(0, 0, 128, 128), Color.White, MathHelper.ToRadians(Rot), new Vector2(64), SpriteEffects.None, 1f);

                                    }
                                }

                                #endregion
                            }
                            // Scripted maps show the fixed MapTex image instead of a minimap.
                            if (aMain.MapLoad.PreLoadHasScript == true)
                            {
                                aMain.spriteBatch.Draw(MapTex, new Rectangle((PosX + 605), (PosY + 25), 255, 255), Color.White);
                            }
                        }
                        // Shared by the Start and Choose Map blocks, so the idle button is drawn
                        // only when neither hover branch drew the lit one.
                        bool ButtonPointedAt = false;

                        int ButtonPosX = PosX + 605;
                        int ButtonPosY = PosY + 324 + 6;

                        if (MapChosen == true)
                        {
                            // Draws one colored bar per start slot, with the slot's ring and team
                            // name; the drop-downs are placed over these rows by Update.
                            for (int i = 0; i < PlayerCount; i++)
                            {
                                int posX = PosX + 14;
                                int posY = PosY + 25 + (i * 33);

                                aMain.spriteBatch.Draw(TeamLine, new Rectangle(posX + 38, posY + 2, 490, 29), Colors[PlayerColors[i]]);
                                aMain.spriteBatch.Draw(Circle[PlayerColors[i]], new Rectangle(posX + 38, posY + 2, 29, 29), Color.White);
                                aMain.spriteBatch.Draw(Circle[PlayerColors[i]], new Rectangle(posX + 42, posY + 6, 21, 21), Color.White);

                                aMain.spriteBatch.DrawString(smallFont, teams[PlayerColors[i]], new Vector2(posX + 68 + 1, posY + 8 + 1), Color.Black);
                                aMain.spriteBatch.DrawString(smallFont, teams[PlayerColors[i]], new Vector2(posX + 68, posY + 8), Colors[PlayerColors[i]]);
                               
                            }
                            #region StartMapButton

                            // Start button. While hovered, it checks the visible drop-downs:
                            // HasPlayer means some row is set to Player, and HasEnemy means some
                            // row is a computer (index below 3). A Disabled row counts as neither.
                            // The four click checks below each match one combination of these
                            // flags: three show a warning, and the last starts the game.
                            if (mouseX > ButtonPosX && mouseX < ButtonPosX + 254)
                            {
                                if (mouseY > ButtonPosY && mouseY < ButtonPosY + 34)
                                {
                                    if (IsActivated && OKWnd.Visible == false)
                                    {
                                        HasPlayer = false;
                                        for (int i = 0; i < DLists.Length; i++)
                                        {
                                            if (DLists[i].ListSelID == 3 && DLists[i].Visible == true)
                                            {
                                                HasPlayer = true;
                                            }
                                        }
                                        HasEnemy = false;
                                        for (int i = 0; i < DLists.Length; i++)
                                        {
                                            if (DLists[i].ListSelID < 3 && DLists[i].Visible == true)
                                            {
                                                HasEnemy = true;
                                            }
                                        }

                                        ButtonPointedAt = true;
                                        aMain.spriteBatch.Draw(Btn_PointAt, new Rectangle(ButtonPosX, ButtonPosY, 254, 34), Color.White);

                                        if (LeftBtn == ButtonState.Released)
                                        {
                                            MouseState state = Mouse.GetState();
                                            if (state.LeftButton == ButtonState.Pressed)
                                            {

                                                if (HasEnemy == false && HasPlayer == true)
                                                {
                                                    OKWnd.ChangeText(aMain.Strings.GetString("Warning_NoEnemy"));
                                                    OKWnd.Display();

                                                }
                                            }
                                        }
                                        if (LeftBtn == ButtonState.Released)
                                        {
                                            MouseState state = Mouse.GetState();
                                            if (state.LeftButton == ButtonState.Pressed)
                                            {

                                                if (HasEnemy == true && HasPlayer == false)
                                                {
                                                    OKWnd.ChangeText(aMain.Strings.GetString("Warning_NoPlayer"));
                                                    OKWnd.Display();

                                                }
                                            }
                                        }
                                        if (LeftBtn == ButtonState.Released)
                                        {
                                            MouseState state = Mouse.GetState();
                                            if (state.LeftButton == ButtonState.Pressed)
                                            {

                                                if (HasEnemy == false && HasPlayer == false)
                                                {
                                                    OKWnd.ChangeText(aMain.Strings.GetString("Warning_NoNothing"));
                                                    OKWnd.Display();

                                                }
                                            }
                                        }
                                        if (LeftBtn == ButtonState.Released)
                                        {
                                            MouseState state = Mouse.GetState();
                                            if (state.LeftButton == ButtonState.Pressed)
                                            {

                                                // Starting the game: the menu is hidden, disabled
                                                // and its scene removed before the map is loaded.
                                                // After loading, each used slot's role is applied to
                                                // the players.
                                                if (HasPlayer == true && HasEnemy == true)
                                                {
                                                    aMain.Menu.SinglePlayer_ButtonSet[5].Hide();
                                                    aMain.Menu.Enabled = false;
                                                    
                                                    aMain.Menu.Visible = false;
                                                    aMain.sceneInterface.Remove(aMain.Menu.scene);
                                                    aMain.Menu.scene = null;
                                                    
                                                    MainMenu.LoadMap(aMain, SelMapName, SelMapName);

                                                    #region Set Player Settings

                                                    for (int i = 0; i < PlayerCount; i++)
                                                    {
                                                        // Players are 1-based by color slot, so slot 0
                                                        // (Blue) is player 1. Values 0 to 2 make a computer
                                                        // with a start delay of 6000, 3000 or 0 for Easy,
                                                        // Normal and Hard; 3 makes this slot the current
                                                        // human player; 4 disables it.
                                                        int CurrentPlayerInt = PlayerColors[i]+1;
                                                        if (PlayerTypes[CurrentPlayerInt - 1] < 3)
                                                        {
                                                            aMain.Players[CurrentPlayerInt].Control = ControlType.ct_Computer;

                                                            if (PlayerTypes[CurrentPlayerInt - 1] == 0)
                                                            {
                                                                aMain.Players[CurrentPlayerInt].Difficulty = ComputerDifficulty.cd_Easy;
                                                                aMain.Players[CurrentPlayerInt].InitialDelay = 6000;
                                                            }
                                                            if (PlayerTypes[CurrentPlayerInt - 1] == 1)
                                                            {
                                                                aMain.Players[CurrentPlayerInt].Difficulty = ComputerDifficulty.cd_Normal;
                                                                aMain.Players[CurrentPlayerInt].InitialDelay = 3000;
                                                            }
                                                            if (PlayerTypes[CurrentPlayerInt - 1] == 2)
                                                            {
                                                                aMain.Players[CurrentPlayerInt].Difficulty = ComputerDifficulty.cd_Hard;
                                                                aMain.Players[CurrentPlayerInt].InitialDelay = 0;
                                                            }
                                                        }
                                                        if (PlayerTypes[CurrentPlayerInt - 1] == 3)
                                                        {
                                                            aMain.CurrentPlayer = CurrentPlayerInt;
                                                            aMain.Players[aMain.CurrentPlayer].Control = ControlType.ct_Player;
                                                        }
                                                        if (PlayerTypes[CurrentPlayerInt - 1] == 4)
                                                        {
                                                            aMain.Players[CurrentPlayerInt].Control = ControlType.ct_Disabled;
                                                        }

                                                    }
                                                    #endregion

                                                    // After loading, any player that owns no non-neutral
                                                    // unit is disabled, whatever was chosen. The camera
                                                    // is placed over the current player's Shardium mine,
                                                    // 600 units further along Z; if there are several,
                                                    // the last one found wins.
                                                    bool[] Players = new bool[4];

                                                    for (int i = 0; i < 4; i++)
                                                    {
                                                        Players[i] = false;
                                                    }

                                                    for (int i = 0; i < aMain.Units.Length; i++)
                                                    {
                                                        if (aMain.Units[i] != null)
                                                        {
                                                            if (aMain.Units[i].UnitData.Behavior != UnitBehavior.Neutral)
                                                            {
                                                                if (aMain.Units[i].Player == aMain.CurrentPlayer)
                                                                {
                                                                    if (aMain.Units[i].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Shardium_Mine)
                                                                    {
                                                                        aMain.GameCam.Position.X = aMain.Units[i].RealPos.X;
                                                                        aMain.GameCam.Position.Z = aMain.Units[i].RealPos.Z + 600;
                                                                    }
                                                                }
                                                                // Player is 1-based here too, so player 1 marks
                                                                // entry 0.
                                                                Players[aMain.Units[i].Player - 1] = true;
                                                            }
                                                        }
                                                    }

                                                    for (int i = 0; i < 4; i++)
                                                    {
                                                        if (Players[i] == false)
                                                        {
                                                            aMain.Players[i + 1].Control = ControlType.ct_Disabled;
                                                        }
                                                    }

                                                    // The screen closes and hides the drop-downs once
                                                    // the game is set up; the commander button is then
                                                    // loaded for the chosen human player.
                                                    DisableCustomGameScrn();
                                                    for (int i = 0; i < DLists.Length; i++)
                                                    {
                                                        DLists[i].Hide();
                                                    }

                                                    aMain.CommanderButton.LoadTextureForPlayer(aMain.CurrentPlayer);

                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            if (ButtonPointedAt == false)
                            {
                                aMain.spriteBatch.Draw(Btn_Idle, new Rectangle(ButtonPosX, ButtonPosY, 254, 34), Color.White);
                            }
                            Vector2 CentreText = Font.MeasureString(StartMis);
                            int CenteredX = (int)(ButtonPosX + (127) - (CentreText.X / 2));
                            aMain.spriteBatch.DrawString(Font, StartMis, new Vector2(CenteredX + 1, ButtonPosY + 6 + 1), Color.Black);
                            aMain.spriteBatch.DrawString(Font, StartMis, new Vector2(CenteredX, ButtonPosY + 6), Color.White);
                            #endregion
                            #region Go Back Button
                            // The Back button reuses ButtonPosX and ButtonPosY, moved to the lower
                            // left of the content area.
                            ButtonPosY = PosY + 350 - 25;

                            ButtonPosX = PosX + 50;
                            bool ButtonPointed = false;

                            if (mouseX > ButtonPosX && mouseX < ButtonPosX + 254)
                            {
                                if (mouseY > ButtonPosY && mouseY < ButtonPosY + 34)
                                {
                                    if (IsActivated)
                                    {
                                        ButtonPointed = true;

                                        if (LeftBtn == ButtonState.Released)
                                        {
                                            MouseState state = Mouse.GetState();
                                            if (state.LeftButton == ButtonState.Pressed)
                                            {
                                                if (OKWnd.Visible == false)
                                                {
                                                    // Back to the map list. LeftBtn is set to Pressed so
                                                    // the remaining click checks in this call fail.
                                                    // Without this, the Choose Map block below, which
                                                    // runs in this same call now that MapChosen is false
                                                    // and reads the moved button position, could take
                                                    // the same click.
                                                    MapChosen = false;
                                                    LeftBtn = ButtonState.Pressed;
                                                    for (int i = 0; i < DLists.Length; i++)
                                                    {
                                                        DLists[i].Hide();
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            if (ButtonPointed == false)
                            {
                                aMain.spriteBatch.Draw(Btn_Idle, new Rectangle(ButtonPosX, ButtonPosY, 254, 34), Color.White);
                            }
                            if (ButtonPointed == true)
                            {
                                aMain.spriteBatch.Draw(Btn_PointAt, new Rectangle(ButtonPosX, ButtonPosY, 254, 34), Color.White);
                            }

                            CentreText = Font.MeasureString(BackToMaps);
                            CenteredX = (int)(ButtonPosX + (127) - (CentreText.X / 2));
                            aMain.spriteBatch.DrawString(Font, BackToMaps, new Vector2(CenteredX + 1, ButtonPosY + 6 + 1), Color.Black);
                            aMain.spriteBatch.DrawString(Font, BackToMaps, new Vector2(CenteredX, ButtonPosY + 6), Color.White);
                            #endregion
                        }
                        // Choose Map is offered only before the team setup, outside a game, and
                        // while both the loader result CurrentIsSkirmish and CheckedWasCampaign
                        // are false.
                        if (MapChosen == false && aMain.InGame == false && CurrentIsSkirmish == false && aMain.MapLoad.CheckedWasCampaign == false)
                        {
                            #region Choose Map Button
                            if (mouseX > ButtonPosX && mouseX < ButtonPosX + 254)
                            {
                                if (mouseY > ButtonPosY && mouseY < ButtonPosY + 34)
                                {
                                    // For maps without a script, Choose Map switches to the team
                                    // rows, and Update then shows the drop-downs.
                                    if (IsActivated && aMain.MapLoad.PreLoadHasScript == false)
                                    {
                                        ButtonPointedAt = true;
                                        aMain.spriteBatch.Draw(Btn_PointAt, new Rectangle(ButtonPosX, ButtonPosY, 254, 34), Color.White);

                                        if (LeftBtn == ButtonState.Released)
                                        {
                                            MouseState state = Mouse.GetState();
                                            if (state.LeftButton == ButtonState.Pressed)
                                            {
                                                if (OKWnd.Visible == false)
                                                {
                                                    MapChosen = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            if (mouseX > ButtonPosX && mouseX < ButtonPosX + 254)
                            {
                                if (mouseY > ButtonPosY && mouseY < ButtonPosY + 34)
                                {
                                    // For scripted maps the same button skips team setup and loads
                                    // the map straight away, hiding the menu as the Start button
                                    // does.
                                    if (IsActivated && aMain.MapLoad.PreLoadHasScript == true)
                                    {
                                        ButtonPointedAt = true;
                                        aMain.spriteBatch.Draw(Btn_PointAt, new Rectangle(ButtonPosX, ButtonPosY, 254, 34), Color.White);

                                        if (LeftBtn == ButtonState.Released)
                                        {
                                            MouseState state = Mouse.GetState();
                                            if (state.LeftButton == ButtonState.Pressed)
                                            {

                                                aMain.Menu.SinglePlayer_ButtonSet[5].Hide();
                                                aMain.Menu.Enabled = false;

                                                aMain.Menu.Visible = false;
                                                aMain.sceneInterface.Remove(aMain.Menu.scene);
                                                aMain.Menu.scene = null;

                                                MainMenu.LoadMap(aMain, SelMapName, SelMapName);
                                                DisableCustomGameScrn();
                                                for (int i = 0; i < DLists.Length; i++)
                                                {
                                                    DLists[i].Hide();
                                                }
                                            }
                                        }


                                    }
                                }
                            }
                            if (ButtonPointedAt == false)
                            {
                                aMain.spriteBatch.Draw(Btn_Idle, new Rectangle(ButtonPosX, ButtonPosY, 254, 34), Color.White);
                            }
                            Vector2 CentreText = Font.MeasureString(ChooseMap);
                            int CenteredX = (int)(ButtonPosX + (127) - (CentreText.X / 2));
                            aMain.spriteBatch.DrawString(Font, ChooseMap, new Vector2(CenteredX + 1, ButtonPosY + 6 + 1), Color.Black);
                            aMain.spriteBatch.DrawString(Font, ChooseMap, new Vector2(CenteredX, ButtonPosY + 6), Color.White);
                            #endregion

                        }
                    }
                    // The sprite batch is ended before the drop-downs and the dialog draw, since
                    // they are drawn through their own Draw calls.
                    aMain.spriteBatch.End();

                    #region Draw DropDowns
                    // Drop-downs are drawn from last to first, so row 0 is drawn last; a list
                    // opened on an upper row therefore covers the rows below it.
                    for (int i = DLists.Length - 1; i >= 0; i--)
                    {
                        if (DLists[i].Visible == true)
                        {
                            DLists[i].Draw(gameTime);

                        }
                    }
                    #endregion

                    // The dialog is drawn last so it sits above the window and the drop-downs.
                    if (OKWnd.Visible)
                    {
                        OKWnd.Draw(gameTime);
                    }
                    // Stores this frame's button state for the next call's click checks; it is
                    // updated only while this drawing branch runs.
                    LeftBtn = Mouse.GetState().LeftButton;
                }
            }
        }
    }
}
