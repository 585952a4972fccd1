/*
 * Runs the skirmish setup window. It lists the .mnwmap files under Maps/Skirmish, lets the user
 * click one to preview its minimap with spinning start markers, and then shows one drop-down per
 * start position offering Easy, Normal, Hard, Player or Disabled before the map is loaded. Update
 * places the window, renders the minimap once per selection, manages drop-down input, enforces a
 * single Player and handles wheel scrolling, while Render both draws the window and reacts to
 * clicks. A click counts only on a press edge, because LeftBtn holds the button state saved at the
 * end of the previous Render. DisplaySkirmishScrn and DisableSkirmishScrn start the open and close
 * animations, and the public AnimationFinished flag, which this class only reads, gates drawing
 * and input.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;
using System.IO;
using Meridian___New_World.Engine.Elements;
using Meridian___New_World.Engine.GUI.Transitions;
using Meridian___New_World.Engine.Screens;

namespace Meridian___New_World.Engine.GUI
{
    /// <summary>
    /// Setup moves through two flags: MapSelected is set once a map row is clicked and keeps the
    /// preview shown, and MapChosen swaps the map list for the player drop-downs. Back to Maps
    /// clears only MapChosen.
    /// </summary>
    public class SkirmishScreen : Microsoft.Xna.Framework.DrawableGameComponent
    {
        //// Textures ////
        Texture2D SkirmishWnd;
        Texture2D Btn_Idle, Btn_PointAt;
        Texture2D SD_Idle, SD_PointAt;
        Texture2D SU_Idle, SU_PointAt;
        Texture2D Ball, BallSel;
        Texture2D Frame;
        Texture2D ScrollFrame;
        Texture2D TeamLine;
        Texture2D[] Circle;
        ////           ////

        //// GUI-Stuff ////
        GUI_DropDown[] DLists;
        Anim_Skirmish Anim;
        GUI_OKWindow OKWnd;
        ////            ////

        //// Text ////
        float Rot;
        SpriteFont Font;
        SpriteFont smallFont;
        /// <summary>
        /// Map names without folder or extension, in the order Directory.GetFiles returned them;
        /// visible rows, ScrollDownY and SelMapID all index into this list.
        /// </summary>
        List<string> MapList;
        Color[] Colors;
        string[] teams;
        //// Parameters for Skirmish ////
        int[] PlayerTypes;
        /// <summary>
        /// Maps each shown player row to a colour index 0..3, the order used by teams, Colors and
        /// Circle, packed in slot order from the map's start positions. PlayerTypes is indexed by
        /// that colour index and holds drop-down choices 0 Easy, 1 Normal, 2 Hard, 3 Player, 4
        /// Disabled.
        /// </summary>
        int[] PlayerColors;
        int PlayerCount;
        /// <summary>
        /// Number of Update calls during which no drop-down accepts input; set to 40 while any list
        /// is open and decremented once per Update.
        /// </summary>
        int Delay;
        List<string> TwoPlayerOptions;
        List<string> MorePlayerOptions;

        //// Activation ////
        bool MapSelected;
        /// <summary>
        /// When true, the left panel shows the player drop-downs instead of the map list.
        /// </summary>
        bool MapChosen;
        /// <summary>
        /// Index into MapList of the clicked map, computed as visible row plus ScrollDownY.
        /// </summary>
        int SelMapID;
        public MiniMapRenderer S_MRender;
        string SelMapName;

        //// Position ////
        int PosX, PosY;
        /// <summary>
        /// Top-left of the 1000x466 window. WndPosY starts at the viewport height, just below the
        /// screen, and Update either centres it or slides it down. PosX sits 50 px to the right of
        /// WndPosX, and PosY, set in each Render, sits 38 px below WndPosY.
        /// </summary>
        int WndPosX, WndPosY;

        //// bools ////
        bool IsActivated;
        /// <summary>
        /// Set after the selected map's minimap has been rendered, so that costly step runs once
        /// per selection; it is cleared on each map click and by CreateRT.
        /// </summary>
        bool RenderDone;
        /// <summary>
        /// Result of LoadSkirmishDataFromMap for the clicked map; the Choose Map button appears
        /// only when it is true.
        /// </summary>
        bool CurrentIsSkirmish;

        /// <summary>
        /// Index of the first map row shown. Every scroll path keeps it within 0..MapList.Count -
        /// 10; for example, 15 maps allow 0..5.
        /// </summary>
        int ScrollDownY;
        ButtonState LeftBtn;

        /// <summary>
        /// Index of the drop-down whose Modified flag was seen most recently; when two lists show
        /// Player, this one keeps it.
        /// </summary>
        int LastModified;
        bool HasPlayer;
        bool HasEnemy;

        //// In and Out ////
        public bool AnimationFinished;

        //// Render-Target ////
        public RenderTarget2D AnimRender;

        //// Text ////
        string BackToMaps;
        string ChooseMap;
        string StartMis;
        Main aMain;
        /// <summary>
        /// Scroll wheel value from the previous Update; a change of more than 1 in either direction
        /// counts as wheel movement.
        /// </summary>
        int LastWheel;

        /// <summary>
        /// Stores only the Main reference. The drop-downs, animation, OK window and option lists
        /// are created in LoadContent, so the other methods need content loaded first.
        /// </summary>
        public SkirmishScreen(Game game, Main OurMain)
            : base(game)
        {
            aMain = OurMain;
        }

        /// <summary>
        /// Enabling the component lets Update run again, and IsActivated makes clicks count. The
        /// window is centred only once AnimationFinished becomes true.
        /// </summary>
        public void DisplaySkirmishScrn()
        {
            Enabled = true;
            IsActivated = true;
            Anim.PlayOpenAnim();
        }

        /// <summary>
        /// Clears both selection stages and hides every drop-down. Update then slides the window
        /// down until it leaves the viewport and sets Enabled to false.
        /// </summary>
        public void DisableSkirmishScrn()
        {
            IsActivated = false;
            MapSelected = false;
            MapChosen = false;
            SelMapName = " ";
            Anim.PlayClosedAnim();
            for (int i = 0; i < DLists.Length; i++)
            {
                DLists[i].Enabled = false;
                DLists[i].Visible = false;
            }
        }

        /// <summary>
        /// Centres the 1000 px wide window horizontally and parks it just below the visible area.
        /// For example, a 1920 wide viewport gives WndPosX 460 and PosX 510.
        /// </summary>
        public void ModifyPos()
        {
            WndPosX = GraphicsDevice.Viewport.Width / 2 - 500;
            PosX = WndPosX + 50;
            WndPosY = GraphicsDevice.Viewport.Height;
        }
        /// <summary>
        /// The 1000x466 target matches the window size, so RenderSkirmishToTarget can draw at
        /// window-local coordinates. Clearing RenderDone makes the minimap render again on the next
        /// Update that has a selected map.
        /// </summary>
        public void CreateRT()
        {
            AnimRender = new RenderTarget2D(GraphicsDevice, 1000, 466);
            RenderDone = false;
        }
        /// <summary>
        /// The null check makes a second call do nothing. CreateRT has to run again before
        /// RenderSkirmishToTarget uses AnimRender.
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
        /// Re-reads the localized strings and also resets the drop-downs to their defaults: slot 0
        /// to Player (index 3) and the others to Normal (index 1), so earlier choices are lost. The
        /// option lists are cleared and refilled, keeping the same list objects that Update passes
        /// to SetListContent every frame.
        /// </summary>
        public void ApplyLng()
        {
            teams[0] = aMain.Strings.GetString("Blue");
            teams[1] = aMain.Strings.GetString("Green");
            teams[2] = aMain.Strings.GetString("Red");
            teams[3] = aMain.Strings.GetString("Yellow");
            for (int i = 0; i < DLists.Length; i++)
            {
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
            // The two-player set has no Disabled entry; indexes 0..3 mean the same thing in both
            // sets.
            TwoPlayerOptions.Clear();
            TwoPlayerOptions.Add(aMain.Strings.GetString("Easy"));
            TwoPlayerOptions.Add(aMain.Strings.GetString("Normal"));
            TwoPlayerOptions.Add(aMain.Strings.GetString("Hard"));
            TwoPlayerOptions.Add(aMain.Strings.GetString("Player"));
            MorePlayerOptions.Clear();
            MorePlayerOptions.Add(aMain.Strings.GetString("Easy"));
            MorePlayerOptions.Add(aMain.Strings.GetString("Normal"));
            MorePlayerOptions.Add(aMain.Strings.GetString("Hard"));
            MorePlayerOptions.Add(aMain.Strings.GetString("Player"));
            MorePlayerOptions.Add(aMain.Strings.GetString("Disabled"));
            StartMis = aMain.Strings.GetString("StartMap");
            BackToMaps = aMain.Strings.GetString("BackToMaps");
            ChooseMap = aMain.Strings.GetString("ChooseMap");
        }

        /// <summary>
        /// Builds everything the screen uses. ModifyPos runs first so PosX is set before the
        /// drop-downs are placed, and the component ends disabled until DisplaySkirmishScrn is
        /// called.
        /// </summary>
        protected override void LoadContent()
        {
            ModifyPos();
            PlayerTypes = new int[4];
            PlayerColors = new int[4];
            teams = new string[4];
            Colors = new Color[4];
            DLists = new GUI_DropDown[4];
            CreateRT();
            SkirmishWnd = Game.Content.Load<Texture2D>(@"Textures\GUI\Skirmish\Window");
            Font = Game.Content.Load<SpriteFont>(@"Fonts\Font_s");
            smallFont = Game.Content.Load<SpriteFont>(@"Fonts\Font_t");
            Frame = Game.Content.Load<Texture2D>(@"Textures\GUI\Window\Blue\Tooltip");
            ScrollFrame = Game.Content.Load<Texture2D>(@"Textures\GUI\Window\Blue\Tooltip_Vert");
            TeamLine = Game.Content.Load<Texture2D>(@"Textures\GUI\Window\PanelPaint");
            Btn_Idle = Game.Content.Load<Texture2D>(@"Textures\GUI\Window\Blue\Button");
            Btn_PointAt = Game.Content.Load<Texture2D>(@"Textures\GUI\Window\Blue\Button_Lit");
            SD_Idle = Game.Content.Load<Texture2D>(@"Textures\GUI\Window\Blue\ScrollDown_Idle");
            SD_PointAt = Game.Content.Load<Texture2D>(@"Textures\GUI\Window\Blue\ScrollDown_PointedAt");
            SU_Idle = Game.Content.Load<Texture2D>(@"Textures\GUI\Window\Blue\ScrollUp_Idle");
            SU_PointAt = Game.Content.Load<Texture2D>(@"Textures\GUI\Window\Blue\ScrollUp_PointedAt");
            Ball = Game.Content.Load<Texture2D>(@"Textures\GUI\Skirmish\GlassBall");
            BallSel = Game.Content.Load<Texture2D>(@"Textures\GUI\Window\Production\EqButton_B_Lit");
            Circle = new Texture2D[4];
            Circle[0] = Game.Content.Load<Texture2D>(@"Textures\GUI\MovementInd_B");
            Circle[1] = Game.Content.Load<Texture2D>(@"Textures\GUI\MovementInd_G");
            Circle[2] = Game.Content.Load<Texture2D>(@"Textures\GUI\MovementInd_R");
            Circle[3] = Game.Content.Load<Texture2D>(@"Textures\GUI\MovementInd_Y");
            teams[0] = aMain.Strings.GetString("Blue");
            teams[1] = aMain.Strings.GetString("Green");
            teams[2] = aMain.Strings.GetString("Red");
            teams[3] = aMain.Strings.GetString("Yellow");
            Colors[0] = new Color(96, 159, 198); //Blau
            Colors[1] = new Color(96, 198, 96); //Grün
            Colors[2] = new Color(198, 96, 96); //Rot
            Colors[3] = new Color(198, 198, 96); //Gelb
            // Four drop-downs, one per possible start position, are registered as game components
            // but hidden; Update and Render decide which ones are enabled and visible.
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
            TwoPlayerOptions = new List<string>();
            TwoPlayerOptions.Add(aMain.Strings.GetString("Easy"));
            TwoPlayerOptions.Add(aMain.Strings.GetString("Normal"));
            TwoPlayerOptions.Add(aMain.Strings.GetString("Hard"));
            TwoPlayerOptions.Add(aMain.Strings.GetString("Player"));
            MorePlayerOptions = new List<string>();
            MorePlayerOptions.Add(aMain.Strings.GetString("Easy"));
            MorePlayerOptions.Add(aMain.Strings.GetString("Normal"));
            MorePlayerOptions.Add(aMain.Strings.GetString("Hard"));
            MorePlayerOptions.Add(aMain.Strings.GetString("Player"));
            MorePlayerOptions.Add(aMain.Strings.GetString("Disabled"));
            StartMis = aMain.Strings.GetString("StartMap");
            BackToMaps = aMain.Strings.GetString("BackToMaps");
            ChooseMap = aMain.Strings.GetString("ChooseMap");
            S_MRender = new MiniMapRenderer(Game, aMain);
            S_MRender.Initialize();
            Game.Components.Add(S_MRender);

            MapList = new List<string>();
            // Directory.GetFiles throws if this folder does not exist. Each full path loses the
            // folder prefix and the 7-character .mnwmap extension, so Path + Island.mnwmap becomes
            // Island.
            string Path = AppContext.BaseDirectory + @"Maps/Skirmish/";
            string[] FoundMaps = Directory.GetFiles(Path, "*.mnwmap");
            for (int i = 0; i < FoundMaps.Length; i++)
            {
                FoundMaps[i] = FoundMaps[i].Remove(0, Path.Length);
                FoundMaps[i] = FoundMaps[i].Remove(FoundMaps[i].Length - 7, 7);
                MapList.Add(FoundMaps[i]);
            }
            // Stays disabled, so Update does nothing until DisplaySkirmishScrn is called.
            Enabled = false;

            Anim = new Anim_Skirmish(Game, aMain);
            Anim.Initialize();
            Game.Components.Add(Anim);

            // The warning window starts hidden and disabled; while it is visible, Update and
            // Render call its Update and Draw directly.
            OKWnd = new GUI_OKWindow(Game, aMain, Vector2.Zero);
            OKWnd.Initialize();
            Game.Components.Add(OKWnd);
            OKWnd.Visible = false;
            OKWnd.Enabled = false;
            base.LoadContent();
        }
        public override void Update(GameTime gameTime)
        {
            // While the warning is visible it is modal: only it is updated, and the rest of
            // Update, including wheel scrolling and the Delay countdown, is skipped.
            if (OKWnd.Visible)
            {
                OKWnd.Update(gameTime);
                return;
            }
            if (!OKWnd.Visible) OKWnd.Btn_OK.Visible = false;
            // Once opened, the window sits at the vertical centre, since 233 is half the 466 px
            // height. All lists are first disabled and hidden and then shown again for the current
            // player count, so lists for slots beyond PlayerCount stay hidden.
            if (IsActivated && AnimationFinished)
            {
                WndPosY = GraphicsDevice.Viewport.Height / 2 - 233;
                for (int i = 0; i < DLists.Length; i++)
                {
                    DLists[i].Enabled = false;
                    DLists[i].Visible = false;
                }
                if (MapChosen)
                {
                    for (int i = 0; i < PlayerCount; i++)
                    {
                        // While Delay is counting down, the lists are visible but take no input.
                        if (Delay <= 0)
                        {
                            DLists[i].Enabled = true;
                        }
                        DLists[i].Visible = true;
                    }
                }
                // Renders the minimap for the map loaded by the click in Render, once per
                // selection. It updates terrain blending, turns water off, renders the static and
                // dynamic minimap layers, hides the terrain object again and forces a full garbage
                // collection.
                if (MapSelected && !RenderDone)
                {
                    aMain.UpdateBlendMap();
                    aMain.TerrainHnd.UpdateTerrainParameters();
                    aMain.TerrainHnd.WaterEnabled = false;
                    aMain.DrawWaterAlphaMap(-10000);
                    S_MRender.RenderStaticMiniMap(gameTime);
                    S_MRender.RenderDynamicMiniMap(gameTime);
                    aMain.TerrainHnd.TerrainObj.Visibility = SynapseGaming.LightingSystem.Core.ObjectVisibility.None;
                    GC.Collect(10, GCCollectionMode.Forced);
                    RenderDone = true;
                }
            }
            // After DisableSkirmishScrn the window slides down 3 px per elapsed millisecond,
            // counting at least 1 ms per frame; a 16 ms frame moves it 48 px. On reaching the
            // viewport height it is clamped there and the component disables itself.
            if (!IsActivated)
            {
                if (WndPosY < GraphicsDevice.Viewport.Height)
                {
                    int x = (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                    if (x < 1)
                        x = 1;
                    WndPosY += x * 3;
                    if (WndPosY >= GraphicsDevice.Viewport.Height)
                    {
                        WndPosY = GraphicsDevice.Viewport.Height;
                        Enabled = false;
                    }
                }
            }
            if (Delay > 0)
                Delay--;
            // Column of the drop-downs. Rows start 26 px below PosY and are 33 px apart, matching
            // the map rows drawn in Render, and PosY comes from the most recent Render call.
            int X = PosX + 292;
            bool CheckForPlayer = false;
            int playerintList = -1;
            bool MultiPlayersModified = false;

            // First pass: finds a closed list showing Player, where the last such index wins. If
            // any list is open, all the others are disabled and held off for 40 updates.
            for (int i = 0; i < PlayerCount; i++)
            {
                if (DLists[i].ListSelID == 3 && !DLists[i].DisplayDrop)
                {
                    CheckForPlayer = true;
                    playerintList = i;
                }
                if (DLists[i].DisplayDrop)
                {
                    for (int a = 0; a < DLists.Length; a++)
                        DLists[a].Enabled = false;
                    DLists[i].Enabled = true;
                    Delay = 40;
                }
            }
            // Second pass: positions each list, gives it the option set for the player count,
            // copies its choice into PlayerTypes by colour index and notes whether a second closed
            // list shows Player.
            for (int i = 0; i < PlayerCount; i++)
            {

                int Y = PosY + 26 + (i * 33);
                DLists[i].Pos.X = X;
                DLists[i].Pos.Y = Y;
                // With two or fewer starts, the Disabled entry (index 4) is not offered.
                if (PlayerCount <= 2)
                {
                    DLists[i].SetListContent(TwoPlayerOptions);
                }
                if (PlayerCount > 2)
                {
                    DLists[i].SetListContent(MorePlayerOptions);
                }
                if (MapChosen)
                {
                    // Keyed by colour rather than row, because the Start handler looks entries up
                    // through PlayerColors[i].
                    PlayerTypes[PlayerColors[i]] = DLists[i].ListSelID;
                }
                // Modified is cleared after it is read, so LastModified ends on the last list
                // changed since the previous Update.
                if (DLists[i].Modified)
                {
                    LastModified = i;
                    DLists[i].Modified = false;
                }
                if (CheckForPlayer && DLists[i].ListSelID == 3 && i != playerintList && !DLists[i].DisplayDrop)
                {
                    MultiPlayersModified = true;
                }
            }
            // Only one Player is allowed. When two closed lists show Player, every one except
            // LastModified falls back to Normal; for example, if slot 0 is Player and the user
            // sets slot 2 to Player, slot 0 becomes Normal.
            if (CheckForPlayer)
            {
                if (MultiPlayersModified)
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
            // Each wheel movement scrolls one row per Update, whatever the size of the delta.
            // Scrolling down stops once the last map is in the tenth row, because 9 + (ScrollDownY
            // + 1) < Count means ScrollDownY + 10 < Count.
            MouseState NewWheel = Mouse.GetState();
            if (NewWheel.ScrollWheelValue < (LastWheel - 1))
            {
                if (9 + (ScrollDownY + 1) < MapList.Count)
                    ScrollDownY++;
            }
            NewWheel = Mouse.GetState();
            if (NewWheel.ScrollWheelValue > (LastWheel + 1))
                if (ScrollDownY - 1 >= 0)
                    ScrollDownY--;
            // Saved after both checks, so the next Update compares against this frame's wheel
            // value.
            LastWheel = Mouse.GetState().ScrollWheelValue;
            base.Update(gameTime);
        }

        /// <summary>
        /// Draws a static copy of the window, map list and scroll bar into AnimRender. It uses the
        /// same layout as Render minus the window offset: Render's PosX + 37 equals WndPosX + 87,
        /// which is 87 here. No hover, buttons, minimap or drop-downs are drawn, and the render
        /// target is unset at the end so later drawing goes to the back buffer.
        /// </summary>
        public void RenderSkirmishToTarget(GameTime gameTime)
        {
            GraphicsDevice.SetRenderTarget(AnimRender);
            GraphicsDevice.Clear(Color.Transparent);
            // At most 10 rows are drawn, fewer with fewer maps. MapList[i + ScrollDownY] stays in
            // range only while ScrollDownY is within 0..Count - 10.
            int MapCount = MapList.Count;
            if (MapCount > 10)
                MapCount = 10;
            aMain.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
            aMain.spriteBatch.Draw(SkirmishWnd, new Rectangle(0, 0, 1000, 466), Color.White);
            aMain.spriteBatch.Draw(Frame, new Rectangle(87, 56, 522, 352), Color.White);

            aMain.spriteBatch.Draw(Frame, new Rectangle(651, 59, 263, 263), Color.White);
            aMain.spriteBatch.Draw(ScrollFrame, new Rectangle(615, 59, 24, 345), Color.White);
            for (int i = 0; i < MapCount; i++)
            {
                int rowOffsetX = 64;
                int rowOffsetY = 63;

                rowOffsetY += (i * 33);
                string CurrentMap = MapList[i + ScrollDownY];
                int MaxLood = 30;
                // Names longer than 30 characters keep their first 30 and get "..." appended; a
                // 35-character name loses its last 5.
                if (CurrentMap.Length > MaxLood)
                {
                    int DefLenght = CurrentMap.Length - MaxLood;
                    CurrentMap = CurrentMap.Remove(CurrentMap.Length - DefLenght, DefLenght);
                    CurrentMap += "...";
                }
                Color Col = new Color(96, 159, 198, 255);
                // Each string is drawn twice: a black copy 1 px down and right as a shadow, then
                // the coloured text on top.
                aMain.spriteBatch.DrawString(Font, CurrentMap, new Vector2(rowOffsetX + 48 + 1, rowOffsetY + 8 + 1), Color.Black);
                aMain.spriteBatch.DrawString(Font, CurrentMap, new Vector2(rowOffsetX + 48, rowOffsetY + 8), Col);

            }
            int BarPosX = 617;
            int BarPosY = 62;
            int DownPos = 371;
            aMain.spriteBatch.Draw(SU_Idle, new Rectangle(BarPosX, BarPosY, 20, 30), Color.White);
            aMain.spriteBatch.Draw(SD_Idle, new Rectangle(BarPosX, DownPos, 20, 30), Color.White);
            // The thumb offset is the scrolled fraction of the 253 px track: ScrollDownY / (Count
            // - 10), with the divisor floored at 1. With 15 maps and ScrollDownY 3 this gives 3/5
            // = 0.6 and 151 px; multiplying and dividing by 100 cancels out.
            float Amount = ScrollDownY * 100;
            Amount /= Math.Max(MapList.Count - 10, 1);
            Amount /= 100;
            int MovePos = (int)(Amount * 253);
            aMain.spriteBatch.Draw(Ball, new Rectangle(BarPosX, BarPosY + 30 + MovePos + 4, 20, 20), Color.White);
            aMain.spriteBatch.End();
            GraphicsDevice.SetRenderTarget(null);

        }


        /// <summary>
        /// Draws the live window and also processes its clicks, so input is read only while the
        /// window is enabled, finished opening and not in game. Until AnimationFinished is true, it
        /// draws the animation instead.
        /// </summary>
        public void Render(GameTime gameTime)
        {
            if (!AnimationFinished)
                Anim.Render();
            if (Enabled && AnimationFinished && !aMain.InGame)
            {
                // Start-marker rotation in degrees, one step per call, wrapping from 359 back to
                // 0.
                if (Rot < 360)
                    Rot += 1;
                if (Rot >= 360)
                    Rot = 0;
                int MX = aMain.MX;
                int MY = aMain.MY;
                // PosY is recalculated here every frame; Update uses the value from the last call.
                PosY = WndPosY + 38;
                aMain.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
                aMain.spriteBatch.Draw(SkirmishWnd, new Rectangle(WndPosX, WndPosY, 1000, 466), Color.White);
                aMain.spriteBatch.Draw(Frame, new Rectangle(PosX + 37, PosY + 18, 522, 352), Color.White);

                aMain.spriteBatch.Draw(Frame, new Rectangle(PosX + 605 - 4, PosY + 21, 263, 263), Color.White);
                if (!MapChosen)
                {
                    aMain.spriteBatch.Draw(ScrollFrame, new Rectangle(PosX + 568 - 3, PosY + 24 - 3, 24, 345), Color.White);
                }
                int MapCount = MapList.Count;
                if (MapCount > 10)
                    MapCount = 10;

                if (!MapChosen)
                {
                    for (int i = 0; i < MapCount; i++)
                    {
                        bool MouseOnLink = false;
                        int rowOffsetX = PosX + 14;
                        int rowOffsetY = PosY + 25 + (i * 33);

                        // A row is 535x33 px, and hovering turns its text white. A click acts only
                        // when LeftBtn, the state saved at the end of the last Render, was
                        // Released and the button is now Pressed, which gives one action per
                        // press.
                        if (MX > rowOffsetX && MX < rowOffsetX + 535 && MY > rowOffsetY && MY < rowOffsetY + 33 && IsActivated)
                        {
                            MouseOnLink = true;
                            if (LeftBtn == ButtonState.Released)
                            {
                                MouseState NewState = Mouse.GetState();
                                if (NewState.LeftButton == ButtonState.Pressed && !OKWnd.Visible)
                                {
                                    SelMapID = i + ScrollDownY;
                                    SelMapName = MapList[SelMapID];
                                    MapSelected = true;
                                    // Start positions are reset to -1 before loading, so any slot
                                    // the map does not set reads as absent.
                                    for (int y = 0; y < 4; y++)
                                    {
                                        aMain.MapLoad.SkirmishPosX[y] = -1;
                                        aMain.MapLoad.SkirmishPosZ[y] = -1;
                                    }
                                    CurrentIsSkirmish = aMain.MapLoad.LoadSkirmishDataFromMap(SelMapName, true);
                                    RenderDone = false;
                                    PlayerCount = 0;
                                    int s = 0;
                                    // Present slots are packed into PlayerColors in colour order;
                                    // starts at colours 0 and 2 give PlayerColors [0, 2] and
                                    // PlayerCount 2.
                                    for (int y = 0; y < 4; y++)
                                    {
                                        if (aMain.MapLoad.SkirmishPosX[y] != -1)
                                        {
                                            PlayerColors[s] = y;
                                            s++;
                                            PlayerCount++;
                                        }
                                    }
                                    // Sets PlayerTypes entries 0..PlayerCount - 1 to 0; once
                                    // MapChosen is set, Update overwrites entries per colour from
                                    // the drop-downs.
                                    for (int y = 0; y < PlayerCount; y++)
                                    {
                                        PlayerTypes[y] = 0;
                                    }
                                }
                            }
                        }
                        string CurrentMap = MapList[i + ScrollDownY];
                        int MaxLood = 30;
                        if (CurrentMap.Length > MaxLood)
                        {
                            int DefLenght = CurrentMap.Length - MaxLood;
                            CurrentMap = CurrentMap.Remove(CurrentMap.Length - DefLenght, DefLenght);
                            CurrentMap += "...";
                        }
                        Color Col = Color.White;
                        if (!MouseOnLink)
                        {
                            Col = new Color(96, 159, 198, 255);
                        }
                        aMain.spriteBatch.DrawString(Font, CurrentMap, new Vector2(rowOffsetX + 48 + 1, rowOffsetY + 8 + 1), Color.Black);
                        aMain.spriteBatch.DrawString(Font, CurrentMap, new Vector2(rowOffsetX + 48, rowOffsetY + 8), Col);

                    }
                }
                // The up and down arrows move one row per click, using the same bounds as the
                // wheel.
                if (!MapChosen)
                {
                    int BarPosX = PosX + 567;
                    int BarPosY = PosY + 24;
                    int DownPos = PosY + 333;
                    aMain.spriteBatch.Draw(SU_Idle, new Rectangle(BarPosX, BarPosY, 20, 30), Color.White);
                    if (MX > BarPosX && MX < BarPosX + 20 && MY > BarPosY && MY < BarPosY + 30 && IsActivated)
                    {
                        aMain.spriteBatch.Draw(SU_PointAt, new Rectangle(BarPosX, BarPosY, 20, 30), Color.White);
                        if (LeftBtn == ButtonState.Released && !OKWnd.Visible)
                        {
                            MouseState NewState = Mouse.GetState();
                            if (NewState.LeftButton == ButtonState.Pressed)
                                if (ScrollDownY - 1 >= 0)
                                    ScrollDownY--;
                        }
                    }
                    aMain.spriteBatch.Draw(SD_Idle, new Rectangle(BarPosX, DownPos, 20, 30), Color.White);
                    if (MX > BarPosX && MX < BarPosX + 20 && MY > DownPos && MY < DownPos + 30 && IsActivated)
                    {
                        aMain.spriteBatch.Draw(SD_PointAt, new Rectangle(BarPosX, DownPos, 20, 30), Color.White);
                        if (LeftBtn == ButtonState.Released && !OKWnd.Visible)
                        {
                            MouseState NewState = Mouse.GetState();
                            if (NewState.LeftButton == ButtonState.Pressed)
                                if (9 + (ScrollDownY + 1) < MapList.Count)
                                    ScrollDownY++;
                        }
                    }
                    bool IsMouseMove = false;
                    // Pressing anywhere in the track, a little wider than the bar, moves the list
                    // for as long as the button is held, with no press-edge check. The cursor's
                    // offset from the track top, divided by 253 px, gives a fraction of Count - 10
                    // that is then truncated; with 15 maps, an offset of 126 px gives 0.498 * 5 =
                    // 2. The while loop and the zero clamp keep ScrollDownY within 0..Count - 10,
                    // including when there are 10 or fewer maps and the result is negative.
                    if (MX > BarPosX - 14 && MX < BarPosX + 20 + 20 && MY > BarPosY + 32 && MY < DownPos - 2 && IsActivated)
                    {
                        if (Mouse.GetState().LeftButton == ButtonState.Pressed && !OKWnd.Visible)
                        {
                            IsMouseMove = true;
                            float Rem = MY - (BarPosY + 32);
                            float Full = Rem / 253;
                            float Cap = MapList.Count - 10;
                            float Pos = Full * Cap;
                            ScrollDownY = (int)Pos;
                            while ((9 + (ScrollDownY + 1)) > MapList.Count)
                                ScrollDownY--;
                            if (ScrollDownY < 0) ScrollDownY = 0;
                        }
                    }
                    float Amount = ScrollDownY * 100;
                    Amount /= Math.Max(MapList.Count - 10, 1);
                    Amount /= 100;
                    int MovePos = (int)(Amount * 253);
                    // While dragging, the thumb is drawn with the lit texture.
                    if (!IsMouseMove)
                        aMain.spriteBatch.Draw(Ball, new Rectangle(BarPosX, BarPosY + 30 + MovePos + 4, 20, 20), Color.White);
                    if (IsMouseMove)
                        aMain.spriteBatch.Draw(BallSel, new Rectangle(BarPosX, BarPosY + 30 + MovePos + 4, 20, 20), Color.White);
                }
                // The title is cut to 17 characters plus "..." and centred on x = PosX + 733,
                // below the minimap.
                if (MapSelected)
                {
                    string MapTitle = MapList[SelMapID];
                    int MaxLood = 17;
                    if (MapTitle.Length > MaxLood)
                    {
                        int DefLenght = MapTitle.Length - MaxLood;
                        MapTitle = MapTitle.Remove(MapTitle.Length - DefLenght, DefLenght);
                        MapTitle += "...";
                    }
                    Vector2 txtSize = Font.MeasureString(MapTitle);
                    int X = (int)(PosX + 733 - txtSize.X / 2);
                    aMain.spriteBatch.DrawString(Font, MapTitle, new Vector2(X + 1, PosY + 294 + 1), Color.Black);
                    aMain.spriteBatch.DrawString(Font, MapTitle, new Vector2(X, PosY + 294), Color.White);
                    // The minimap appears only after Update has rendered it, and not when the
                    // preload reports a script. Each marker sits at the map position times 2 over
                    // the 255 px minimap, drawn 32 px wide and spun around the centre (64, 64) of
                    // its 128 px source.
                    if (RenderDone && !aMain.MapLoad.PreLoadHasScript)
                    {
                        aMain.spriteBatch.Draw(S_MRender.Minimap, new Rectangle(PosX + 605, PosY + 25, 255, 255), Color.White);
                        for (int i = 0; i < 4; i++)
                        {
                            if (aMain.MapLoad.SkirmishPosX[i] != -1 && aMain.MapLoad.SkirmishPosZ[i] != -1)
                            {
                                aMain.spriteBatch.Draw(Circle[i], new Rectangle(PosX + 605 + aMain.MapLoad.SkirmishPosX[i] * 2, PosY + 25 + aMain.MapLoad.SkirmishPosZ[i] * 2, 32, 32), new Rectangle(0, 0, 128, 128), Color.White, MathHelper.ToRadians(Rot), new Vector2(64, 64), SpriteEffects.None, 1f);
                            }
                        }
                    }
                    bool StartButOver = false;
                    int Butx = PosX + 605;
                    int Buty = PosY + 330;
                    // After Choose Map, each start gets a coloured team row, and the Start and
                    // Back to Maps buttons replace the list.
                    if (MapChosen)
                    {
                        for (int i = 0; i < PlayerCount; i++)
                        {
                            int rowOffsetX = PosX + 14;
                            int rowOffsetY = PosY + 25 + (i * 33);
                            aMain.spriteBatch.Draw(TeamLine, new Rectangle(rowOffsetX + 38, rowOffsetY + 2, 490, 29), Colors[PlayerColors[i]]);
                            aMain.spriteBatch.Draw(Circle[PlayerColors[i]], new Rectangle(rowOffsetX + 38, rowOffsetY + 2, 29, 29), Color.White);
                            aMain.spriteBatch.Draw(Circle[PlayerColors[i]], new Rectangle(rowOffsetX + 38 + 4, rowOffsetY + 2 + 4, 29 - 8, 29 - 8), Color.White);
                            aMain.spriteBatch.DrawString(smallFont, teams[PlayerColors[i]], new Vector2(rowOffsetX + 68 + 1, rowOffsetY + 8 + 1), Color.Black);
                            aMain.spriteBatch.DrawString(smallFont, teams[PlayerColors[i]], new Vector2(rowOffsetX + 68, rowOffsetY + 8), Colors[PlayerColors[i]]);
                        }
                        // Hovering the Start button recomputes the checks: a visible list on
                        // Player means a human, and a visible list below 3 means a computer enemy;
                        // Disabled counts as neither.
                        if (MX > Butx && MX < Butx + 254 && MY > Buty && MY < Buty + 34 && IsActivated && !OKWnd.Visible)
                        {
                            HasPlayer = false;
                            for (int i = 0; i < DLists.Length; i++)
                                if (DLists[i].ListSelID == 3 && DLists[i].Visible == true)
                                    HasPlayer = true;
                            HasEnemy = false;
                            for (int i = 0; i < DLists.Length; i++)
                                if (DLists[i].ListSelID < 3 && DLists[i].Visible == true)
                                    HasEnemy = true;

                            StartButOver = true;
                            aMain.spriteBatch.Draw(Btn_PointAt, new Rectangle(Butx, Buty, 254, 34), Color.White);
                            if (LeftBtn == ButtonState.Released)
                            {
                                MouseState NewState = Mouse.GetState();
                                // Each of the three failing combinations opens its own warning,
                                // and only one can be true at a time.
                                if (NewState.LeftButton == ButtonState.Pressed && HasEnemy == false && HasPlayer == true)
                                {
                                    OKWnd.ChangeText(aMain.Strings.GetString("Warning_NoEnemy"));
                                    OKWnd.Display();
                                }
                            }
                            if (LeftBtn == ButtonState.Released)
                            {
                                MouseState NewState = Mouse.GetState();
                                if (NewState.LeftButton == ButtonState.Pressed && HasEnemy == true && HasPlayer == false)
                                {
                                    OKWnd.ChangeText(aMain.Strings.GetString("Warning_NoPlayer"));
                                    OKWnd.Display();
                                }
                            }
                            if (LeftBtn == ButtonState.Released)
                            {
                                MouseState NewState = Mouse.GetState();
                                if (NewState.LeftButton == ButtonState.Pressed && HasEnemy == false && HasPlayer == false)
                                {
                                    OKWnd.ChangeText(aMain.Strings.GetString("Warning_NoNothing"));
                                    OKWnd.Display();
                                }
                            }
                            if (LeftBtn == ButtonState.Released)
                            {
                                MouseState NewState = Mouse.GetState();
                                if (NewState.LeftButton == ButtonState.Pressed && HasPlayer == true && HasEnemy == true)
                                {
                                    // Hides the menu and removes its scene before loading the map
                                    // by its Skirmish-relative path.
                                    aMain.Menu.SinglePlayer_ButtonSet[5].Hide();
                                    aMain.Menu.Enabled = false;
                                    aMain.Menu.Visible = false;
                                    aMain.sceneInterface.Remove(aMain.Menu.scene);
                                    aMain.Menu.scene = null;
                                    MainMenu.LoadMap(aMain, @"/Skirmish/" + SelMapName, SelMapName);
                                    // aMain.Players is numbered 1..4, so colour index c maps to
                                    // player c + 1. Choices 0..2 make a computer player with an
                                    // initial delay of 6000, 3000 or 0, choice 3 makes that player
                                    // CurrentPlayer, and choice 4 disables it.
                                    for (int i = 0; i < PlayerCount; i++)
                                    {
                                        int Pla = PlayerColors[i] + 1;
                                        if (PlayerTypes[Pla - 1] < 3)
                                        {
                                            aMain.Players[Pla].Control = ControlType.ct_Computer;
                                            if (PlayerTypes[Pla - 1] == 0)
                                            {
                                                aMain.Players[Pla].Difficulty = ComputerDifficulty.cd_Easy;
                                                aMain.Players[Pla].InitialDelay = 6000;
                                            }
                                            if (PlayerTypes[Pla - 1] == 1)
                                            {
                                                aMain.Players[Pla].Difficulty = ComputerDifficulty.cd_Normal;
                                                aMain.Players[Pla].InitialDelay = 3000;
                                            }
                                            if (PlayerTypes[Pla - 1] == 2)
                                            {
                                                aMain.Players[Pla].Difficulty = ComputerDifficulty.cd_Hard;
                                                aMain.Players[Pla].InitialDelay = 0;
                                            }
                                        }
                                        if (PlayerTypes[Pla - 1] == 3)
                                        {
                                            aMain.CurrentPlayer = Pla;
                                            aMain.Players[aMain.CurrentPlayer].Control = ControlType.ct_Player;
                                        }
                                        if (PlayerTypes[Pla - 1] == 4)
                                        {
                                            aMain.Players[Pla].Control = ControlType.ct_Disabled;
                                        }
                                    }
                                    // After loading, any player without a non-neutral unit is
                                    // disabled, whatever was chosen. The camera is placed over the
                                    // current player's unit with Unit_Identifier 0, shifted 600
                                    // along Z.
                                    bool[] Players = new bool[4];
                                    for (int b = 0; b < 4; b++)
                                        Players[b] = false;
                                    for (int i = 0; i < aMain.Units.Length; i++)
                                    {
                                        if (aMain.Units[i] != null && aMain.Units[i].UnitData.Behavior != UnitBehavior.Neutral)
                                        {
                                            if (aMain.Units[i].Player == aMain.CurrentPlayer && aMain.Units[i].UnitData.Unit_Identifier == 0)
                                            {
                                                aMain.GameCam.Position.X = aMain.Units[i].RealPos.X;
                                                aMain.GameCam.Position.Z = aMain.Units[i].RealPos.Z + 600;
                                            }
                                            // Unit.Player is 1-based, hence the - 1.
                                            Players[aMain.Units[i].Player - 1] = true;
                                        }
                                    }
                                    for (int i = 0; i < 4; i++)
                                    {
                                        if (!Players[i])
                                        {
                                            aMain.Players[i + 1].Control = ControlType.ct_Disabled;
                                        }
                                    }
                                    // Closing the screen clears the selection and starts the close
                                    // animation; the commander button then loads the chosen
                                    // player's textures.
                                    DisableSkirmishScrn();
                                    for (int i = 0; i < DLists.Length; i++) DLists[i].Hide();
                                    aMain.CommanderButton.LoadTextureForPlayer(aMain.CurrentPlayer);
                                }
                            }
                        }
                        if (!StartButOver) aMain.spriteBatch.Draw(Btn_Idle, new Rectangle(Butx, Buty, 254, 34), Color.White);
                        Vector2 Start = Font.MeasureString(StartMis);
                        int TxtPos = (int)(Butx + 127 - Start.X / 2);
                        aMain.spriteBatch.DrawString(Font, StartMis, new Vector2(TxtPos + 1, Buty + 6 + 1), Color.Black);
                        aMain.spriteBatch.DrawString(Font, StartMis, new Vector2(TxtPos, Buty + 6), Color.White);
                        //******Back to Maps******
                        int bucketx = PosX + 50;
                        // Back to Maps clears only MapChosen, so the map list returns while the
                        // selected map's title and minimap stay shown.
                        int buckety = PosY + 325;
                        bool BackButOver = false;
                        if (MX > bucketx && MX < bucketx + 254 && MY > buckety && MY < buckety + 34 && IsActivated)
                        {
                            BackButOver = true;
                            if (LeftBtn == ButtonState.Released)
                            {
                                MouseState NewState = Mouse.GetState();
                                if (NewState.LeftButton == ButtonState.Pressed && !OKWnd.Visible)
                                {
                                    MapChosen = false;
                                    for (int i = 0; i < DLists.Length; i++) DLists[i].Hide();
                                }
                            }
                        }
                        if (!BackButOver) aMain.spriteBatch.Draw(Btn_Idle, new Rectangle(bucketx, buckety, 254, 34), Color.White);
                        if (BackButOver) aMain.spriteBatch.Draw(Btn_PointAt, new Rectangle(bucketx, buckety, 254, 34), Color.White);
                        Vector2 Busize = Font.MeasureString(BackToMaps);
                        int TxtPos1 = (int)(bucketx + 127 - Busize.X / 2);
                        aMain.spriteBatch.DrawString(Font, BackToMaps, new Vector2(TxtPos1 + 1, buckety + 6 + 1), Color.Black);
                        aMain.spriteBatch.DrawString(Font, BackToMaps, new Vector2(TxtPos1, buckety + 6), Color.White);
                    }
                    // Before Choose Map is pressed, the same button slot offers Choose Map, but
                    // only when LoadSkirmishDataFromMap returned true.
                    if (!MapChosen && !aMain.InGame && CurrentIsSkirmish)
                    {
                        if (MX > Butx && MX < Butx + 254 && MY > Buty && MY < Buty + 34 && IsActivated)
                        {
                            StartButOver = true;
                            aMain.spriteBatch.Draw(Btn_PointAt, new Rectangle(Butx, Buty, 254, 34), Color.White);
                            if (LeftBtn == ButtonState.Released)
                            {
                                MouseState NewState = Mouse.GetState();
                                if (NewState.LeftButton == ButtonState.Pressed && !OKWnd.Visible)
                                {
                                    MapChosen = true;
                                }
                            }
                        }
                        if (!StartButOver) aMain.spriteBatch.Draw(Btn_Idle, new Rectangle(Butx, Buty, 254, 34), Color.White);
                        Vector2 Start = Font.MeasureString(ChooseMap);
                        int TxtPos = (int)(Butx + 127 - Start.X / 2);
                        aMain.spriteBatch.DrawString(Font, ChooseMap, new Vector2(TxtPos + 1, Buty + 6 + 1), Color.Black);
                        aMain.spriteBatch.DrawString(Font, ChooseMap, new Vector2(TxtPos, Buty + 6), Color.White);
                    }
                }
                aMain.spriteBatch.End();
                // Lists are drawn after the sprite batch ends and in reverse order, so lower rows
                // are drawn first and an upper list's open drop-down ends up on top of them.
                for (int i = DLists.Length - 1; i >= 0; i--)
                {
                    if (DLists[i].Visible)
                        DLists[i].Draw(gameTime);
                }
                // The warning is drawn last, above everything else.
                if (OKWnd.Visible)
                    OKWnd.Draw(gameTime);
                // Saved for the press-edge checks in the next call.
                LeftBtn = Mouse.GetState().LeftButton;
            }
        }
    }
}
