/*
 * Shows a centred 800 by 458 window listing the player's saved games, newest first, and lets the
 * user load, delete or cancel. Display refreshes the list from the save folder, loads textures in
 * the current player's colour and starts the open animation; until AnimationFinished is true,
 * Update and Draw defer to that animation. Update handles row selection, double-click loading,
 * scrolling, the delete confirmation and the three buttons. Draw paints the rows, scroll bar and
 * selected name directly, while RenderLoadWnd paints the same layout into AnimRender at
 * window-local coordinates. The window updates and draws its buttons and confirmation window
 * itself.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Meridian___New_World.Engine.Map;
using Meridian___New_World.Engine.Screens;
using Meridian___New_World.Engine.GUI.Transitions;
#endregion

namespace Meridian___New_World.Engine.GUI
{
    public class GUI_LoadWindow : GUI_Element
    {
        /// <summary>
        /// Ok, Delete and Cancel sit in a row along the bottom edge; LoadContent creates them and
        /// ModifyPos repositions them.
        /// </summary>
        public GUI_Button Btn_Ok;
        public GUI_Button Btn_Delete;
        public GUI_Button Btn_Cancel;

        /// <summary>
        /// Name of the selected save, drawn in the text line; Ok and Delete act only while it is
        /// non-empty, and LoadSavedGame loads the file with this name.
        /// </summary>
        public String DisplayText;
        /// <summary>
        /// Set to "None" on each input-handling frame, then to "PressedOK" or "PressedCancel" when
        /// the window closes that way.
        /// </summary>
        public String ReturnVal;

        KeyboardState OldKeyState;

        Texture2D TypeLine;
        Texture2D SU_Idle, SD_Idle;
        Texture2D SD_PointAt, SU_PointAt;
        Texture2D Ball, BallSel;
        Texture2D ScrollFrame;

        /// <summary>
        /// Save name without folder or extension; LoadSavedGame adds ".mnwsave" back when loading.
        /// </summary>
        String SelSaveName = "";

        /// <summary>
        /// Left mouse button state from the previous Update, so a click registers only on the frame
        /// the button changes from released to pressed.
        /// </summary>
        ButtonState LeftBtn = ButtonState.Released;

        /// <summary>
        /// Filled by GetSaveList and sorted newest first; rows and the scroll bar read it by index.
        /// </summary>
        List<SaveProperties> SaveList;
        /// <summary>
        /// Index into SaveList of the last clicked save, compared on the next click to detect a
        /// double-click.
        /// </summary>
        int SelSaveID = -1;

        /// <summary>
        /// Index of the save in the top visible row; scrolling keeps it between 0 and
        /// SaveList.Count - 10 so ten rows stay filled.
        /// </summary>
        int ScrollDownY;

        /// <summary>
        /// Visible row (0 to 9) under the mouse, or -1; Draw shows that row in white.
        /// </summary>
        int PointedAt;

        //Animation
        public bool AnimationFinished = false;
        /// <summary>
        /// Opening and closing animation; while it runs Draw only calls its Render.
        /// </summary>
        Anim_LoadWindow Anim;
        /// <summary>
        /// Off-screen target the size of the window, filled by RenderLoadWnd.
        /// </summary>
        public RenderTarget2D AnimRender;

        /// <summary>
        /// Seconds left in which a second click on the same save loads it; set to 0.5 on each click
        /// and counted down in Update.
        /// </summary>
        float DoubleClickDelay;

        //Deletion
        GUI_DecisionWindow DecisionWnd;
        /// <summary>
        /// True while the delete confirmation is open; list and button input pause until it returns
        /// "Yes" or "No".
        /// </summary>
        bool DeleteQActive;

        /// <summary>
        /// Scroll wheel value from the previous Update; the wheel is read as a change against it.
        /// </summary>
        int LastWheel = 0;

        /// <summary>
        /// Set on the frame the confirmation closes so the click that answered it does not also
        /// reach the list or buttons; cleared at the end of that Update.
        /// </summary>
        bool WaitThisFrameOut;

        public GUI_LoadWindow(Game game, Main aMain, Vector2 aPos)
            : base(game, aMain, aPos)
        {
            DisplayText = "";
            // Fixed size; ModifyPos centres it with half of each dimension (400 and 229).
            Size = new Vector2(800, 458);
        }

        protected override void LoadContent()
        {
            // Viewport size, used only to centre the delete confirmation window.
            int x, y;
            x = GraphicsDevice.Viewport.Width;
            y = GraphicsDevice.Viewport.Height;

            // Ok sits 12 px in from the left edge and 42 px above the bottom, 254 px wide and 4 px
            // shorter than its default height.
            Btn_Ok = new GUI_Button(Game, aMain, new Vector2(Pos.X + 12, Pos.Y + Size.Y - 42));
            Btn_Ok.Initialize();
            Btn_Ok.Size = new Vector2(254, Btn_Ok.Size.Y - 4);
            // DrawOrder one above the window puts the buttons on top of it; UpdateOrder one below
            // lets them update first.
            Btn_Ok.DrawOrder = DrawOrder + 1;
            Btn_Ok.UpdateOrder = UpdateOrder - 1;
            Game.Components.Add(Btn_Ok);

            // Size.X / 2 - 127 centres the 254 px button, since 127 is half its width.
            Btn_Delete = new GUI_Button(Game, aMain, new Vector2(Pos.X + (Size.X / 2) - 127, Pos.Y + Size.Y - 42));
            Btn_Delete.Initialize();
            Btn_Delete.Size = new Vector2(254, Btn_Delete.Size.Y - 4);
            Btn_Delete.DrawOrder = DrawOrder + 1;
            Btn_Delete.UpdateOrder = UpdateOrder - 1;
            Game.Components.Add(Btn_Delete);

            // Right-aligned: 12 px margin plus the 254 px button width in from the right edge.
            Btn_Cancel = new GUI_Button(Game, aMain, new Vector2(
                Pos.X + Size.X - 12 - 254, Pos.Y + Size.Y - 42));
            Btn_Cancel.Initialize();
            Btn_Cancel.Size = new Vector2(254, Btn_Cancel.Size.Y - 4);
            Btn_Cancel.DrawOrder = DrawOrder + 1;
            Btn_Cancel.UpdateOrder = UpdateOrder - 1;
            Game.Components.Add(Btn_Cancel);

            SaveList = new List<SaveProperties>();

            Alpha = 255;

            Anim = new Anim_LoadWindow(Game, aMain);
            Anim.Initialize();
            Game.Components.Add(Anim);

            // Centred from the viewport rather than the window and left out of Game.Components;
            // Update and Draw drive it only while a delete is being confirmed.
            DecisionWnd = new GUI_DecisionWindow(Game, aMain, new Vector2(x / 2 - 320, y / 2 - 50));
            DecisionWnd.Initialize();
            DecisionWnd.Visible = false;

            // AnimRender must exist before RenderLoadWnd draws into it; DisposeOfRT and CreateRT
            // let callers release and rebuild it.
            CreateRT();

            base.LoadContent();
        }

        /// <summary>
        /// Re-centres the window in the current viewport and moves the three buttons to the same
        /// offsets LoadContent used, for example after a resolution change.
        /// </summary>
        public void ModifyPos()
        {
            int xs, ys;
            xs = GraphicsDevice.Viewport.Width;
            ys = GraphicsDevice.Viewport.Height;

            Pos.X = (xs / 2) - 400;
            Pos.Y = (ys / 2) - 229;
            Btn_Ok.Pos = new Vector2(Pos.X + 12, Pos.Y + Size.Y - 42);
            Btn_Delete.Pos = new Vector2(Pos.X + (Size.X / 2) - 127, Pos.Y + Size.Y - 42);
            Btn_Cancel.Pos = new Vector2(Pos.X + Size.X - 12 - 254, Pos.Y + Size.Y - 42);
        }

        /// <summary>
        /// Rebuilds SaveList from every ".mnwsave" file in the save folder under aMain.Documents.
        /// Each path loses its folder prefix and its 8-character ".mnwsave" extension, so only the
        /// bare save name is listed; for example, ".../Save/Fort.mnwsave" becomes "Fort".
        /// </summary>
        public void GetSaveList()
        {
            SaveList.Clear();
            String Dir = aMain.Documents + @"/MeridianSaves/Save/";
            String[] Files = System.IO.Directory.GetFiles(Dir, "*.mnwsave");

            for (int i = 0; i < Files.Length; i++)
            {
                // FileInfo is taken from the full path before the trimming below, because the
                // trimmed name no longer points to the file.
                FileInfo fInfo = new FileInfo(Files[i]);

                Files[i] = Files[i].Remove(0, Dir.Length);
                Files[i] = Files[i].Remove(Files[i].Length - 8, 8);

                SaveProperties sProp = new SaveProperties();
                sProp.SaveName = Files[i];
                sProp.Date = fInfo.LastWriteTime;
                sProp.DateName = fInfo.LastWriteTime.ToString();
                SaveList.Add(sProp);
            }

            // Comparing b to a sorts by last write time descending, so the most recently written
            // save is in the top row.
            SaveList.Sort(delegate(SaveProperties a, SaveProperties b)
            {
                return b.Date.CompareTo(a.Date);
            });
        }

        public void CreateRT()
        {
            AnimRender = new RenderTarget2D(GraphicsDevice, (int)Size.X, (int)Size.Y);
        }

        public void DisposeOfRT()
        {
            if (AnimRender != null) { AnimRender.Dispose(); AnimRender = null; }
        }

        /// <summary>
        /// Opens the window. Clicked flags are cleared first so a click left over from earlier
        /// cannot fire on the first frame.
        /// </summary>
        public void Display()
        {
            Btn_Ok.Clicked = false;
            Btn_Delete.Clicked = false;
            Btn_Cancel.Clicked = false;

            Anim.PlayOpenAnim(); Visible = true;

            Btn_Ok.DisplayText = aMain.Strings.GetString("Load");
            Btn_Delete.DisplayText = aMain.Strings.GetString("Delete");
            Btn_Cancel.DisplayText = aMain.Strings.GetString("Cancel");

            GetSaveList();
            DisplayText = "";

            // Blue is the default for HUMAN or any other player; the three computer players switch
            // the folder and the one-letter suffix used by the ball textures.
            String asset = "Blue";
            String st = "B";

            if (aMain.CurrentPlayer == (int)Players.COMPUTER)
            { asset = "Green"; st = "G"; }
            if (aMain.CurrentPlayer == (int)Players.COMPUTER2)
            { asset = "Red"; st = "R"; }
            if (aMain.CurrentPlayer == (int)Players.COMPUTER3)
            { asset = "Yellow"; st = "Y"; }

            LoadTex("Textures\\GUI\\Window\\" + asset + "\\Tooltip",
                       "Textures\\GUI\\Window\\" + asset + "\\Tooltip");
            TypeLine = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\" + asset + "\\Tooltip_Horiz");

            SD_Idle = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\" + asset + "\\ScrollDown_Idle");
            SD_PointAt = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\" + asset + "\\ScrollDown_PointedAt");

            SU_Idle = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\" + asset + "\\ScrollUp_Idle");
            SU_PointAt = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\" + asset + "\\ScrollUp_PointedAt");

            Ball = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\EqButton_" + st);
            BallSel = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\EqButton_" + st + "_Lit");

            ScrollFrame = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\" + asset + "\\Tooltip_Vert");
        }

        /// <summary>
        /// Loads the save named in DisplayText. Placement positions and stored scripts are cleared
        /// and scripts reset before SavedGame.LoadFile runs, so nothing from the current session
        /// carries into the loaded game.
        /// </summary>
        private void LoadSavedGame()
        {
            Btn_Ok.Clicked = false;

            Btn_Ok.Hide(); Btn_Delete.Hide(); Btn_Cancel.Hide();
            Btn_Ok.Enabled = true; Btn_Delete.Enabled = true; Btn_Cancel.Enabled = true;

            aMain.GUI.Placement.SpecPos.Clear();
            aMain.Scripts.StoredList.Clear();
            aMain.Scripts.ResetScriptsEntirely();

            SelSaveName = DisplayText;
            aMain.LOADED_GAME = true;

            // When loading from the main menu, the menu is disabled, hidden, and its scene is
            // removed from sceneInterface before being dropped.
            if (!aMain.InGame)
            {
                aMain.Menu.Enabled = false;
                aMain.Menu.Visible = false;
                aMain.sceneInterface.Remove(aMain.Menu.scene);
                aMain.Menu.scene = null;
            }

            // When called from the in-game menu, that menu is cleared and deactivated instead.
            if (aMain.GUI.IGMenu.MenuActive)
            {
                aMain.GUI.IGMenu.ClearInGame();
                aMain.GUI.IGMenu.Visible = true;
                aMain.GUI.IGMenu.DeActivate();
            }

            Visible = false;
            ReturnVal = "PressedOK";
            SavedGame.LoadFile(aMain, SelSaveName + ".mnwsave");
        }

        /// <summary>
        /// Order per frame: animation and close check, delete confirmation, then input while
        /// nothing blocks it, then the buttons, then the state stored for next frame's click and
        /// wheel detection.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // Keeps the buttons hidden during the opening animation and matches them to the window
            // once it is finished or hidden.
            if (AnimationFinished || !Visible)
            {
                Btn_Ok.Visible = Visible; Btn_Delete.Visible = Visible; Btn_Cancel.Visible = Visible;
            }

            if (!AnimationFinished)
                if (aMain.InGame)
                    Anim.Update(gameTime);

            // Once the closing animation ends the window hides itself and returns early, skipping
            // input and button updates.
            if (AnimationFinished && Anim.current == AnimType.Closing)
            {
                Visible = false;
                Btn_Ok.Visible = false; Btn_Delete.Visible = false; Btn_Cancel.Visible = false;
                return;
            }      
            
            if (DeleteQActive)
            {
                // The decision window's answer is polled each frame and reset to " " once handled,
                // so the same answer is not acted on again.
                if (DecisionWnd.ReturnVal == "Yes")
                {
                    DecisionWnd.ReturnVal = " ";
                    DecisionWnd.Hide();
                    DeleteQActive = false;

                    String Dir = aMain.Documents + @"/MeridianSaves/Save/"; 
                    File.Delete(Dir + SelSaveName + ".mnwsave");

                    GetSaveList();

                    // Keeps ten rows filled after a deletion. For example, with 15 saves scrolled
                    // to 5 (rows 5 to 14), deleting one leaves 14, and 10 + 5 >= 14 moves the
                    // offset to 4, showing rows 4 to 13.
                    if (9 + (ScrollDownY + 1) >= SaveList.Count &&
                        SaveList.Count >= 10)
                    { ScrollDownY = SaveList.Count - 10; }

                    DisplayText = "";

                    WaitThisFrameOut = true;
                }

                if (DecisionWnd.ReturnVal == "No")
                {
                    DecisionWnd.ReturnVal = " ";
                    DecisionWnd.Hide();
                    DeleteQActive = false;

                    WaitThisFrameOut = true;
                }
            }
            DecisionWnd.Update(gameTime);

            if (!DeleteQActive && Visible && !WaitThisFrameOut)
            {
                if (DoubleClickDelay > 0.0f)
                {
                    DoubleClickDelay -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                }

                ReturnVal = "None";
                if (Btn_Ok.Clicked)
                {
                    // Ok and Delete work only from the main menu or while the in-game menu is
                    // active.
                    if (aMain.GUI.IGMenu.MenuActive || !aMain.InGame)
                    {
                        if (DisplayText.Length > 0)
                        {
                            LoadSavedGame();
                        }
                    }
                }
                if (Btn_Delete.Clicked)
                {
                    if (aMain.GUI.IGMenu.MenuActive || !aMain.InGame)
                    {
                        if (DisplayText.Length > 0)
                        {
                            // The flags are cleared before the confirmation opens so the same
                            // click does not reopen it on the next frame.
                            Btn_Delete.Clicked = false;
                            Btn_Delete.PointedAt = false;
                            DecisionWnd.ChangeText(aMain.Strings.GetString("DeleteQuestion"));
                            DecisionWnd.Display();

                            DeleteQActive = true;
                        }

                    }
                }
                if (Btn_Cancel.Clicked)
                {
                    Btn_Cancel.Clicked = false;
                    Btn_Ok.Hide(); Btn_Delete.Hide(); Btn_Cancel.Hide();
                    Btn_Ok.Enabled = true; Btn_Delete.Enabled = true; Btn_Cancel.Enabled = true;
                    ReturnVal = "PressedCancel";

                    Anim.PlayClosedAnim();

                    // From the main menu the game mode returns to none and every main menu button
                    // is shown again.
                    if (!aMain.InGame)
                    {
                        aMain.Menu.GameMode = GameModeState.g_None;

                        for (int i = 0; i < aMain.Menu.cButtonCount; i++)
                        {
                            aMain.Menu.MainMenu_ButtonSet[i].Show();
                        }
                    }
                    // In game, the in-game menu buttons come back unless the game has reached
                    // victory or defeat.
                    if (aMain.GUI.IGMenu.MenuActive && !aMain.GUI.IGMenu.IsVictory() && !aMain.GUI.IGMenu.IsDefeat())
                    {
                        aMain.GUI.IGMenu.Visible = true;
                        aMain.GUI.IGMenu.DisplayMenuBtns();
                    }
                }

                //Mouse collision
                int mx = aMain.MX;
                int my = aMain.MY;

                //Players's save files
                int nrSaves = SaveList.Count;
                // At most ten rows are shown; row i stands for SaveList[i + ScrollDownY].
                if (nrSaves > 10) { nrSaves = 10; }
                PointedAt = -1;
                for (int i = 0; i < nrSaves; i++)
                {
                    int x = (int)Pos.X + 14;
                    // Each row is 33 px tall starting 18 px below the window top, and its hit area
                    // is 735 px wide from 14 px in.
                    int y = (int)Pos.Y + 18 + i * 33;

                    if (mx > x && mx < x + 735 && my > y && my < y + 33)
                    {
                        PointedAt = i;
                        // Double-click check: a fresh press on the save that is already selected,
                        // while DoubleClickDelay is still running, loads it. It must run before
                        // the block below, which reselects the save and restarts the delay on
                        // every press; with the order swapped, a single click would load.
                        if (LeftBtn == ButtonState.Released)
                        {
                            MouseState mouseS = Mouse.GetState();
                            if (mouseS.LeftButton == ButtonState.Pressed)
                            {
                                if (SelSaveID == i + ScrollDownY && DoubleClickDelay > 0.0f)
                                {
                                    SelSaveID = i + ScrollDownY;
                                    SelSaveName = SaveList[SelSaveID].SaveName;
                                    DisplayText = SelSaveName;
                                    LoadSavedGame();
                                }
                            }
                        }
                        // Any fresh press selects the row's save, shows its name and starts the
                        // 0.5 second double-click window.
                        if (LeftBtn == ButtonState.Released)
                        {
                            MouseState mouseS = Mouse.GetState();
                            if (mouseS.LeftButton == ButtonState.Pressed)
                            {
                                SelSaveID = i + ScrollDownY;
                                SelSaveName = SaveList[SelSaveID].SaveName;
                                DisplayText = SelSaveName;

                                DoubleClickDelay = 0.5f;
                            }
                        }
                    }
                }

                //ScrollUp pointed at
                int sdx = (int)Pos.X + 764;
                // Both scroll buttons share one column 764 px in; the up button is 14 px from the
                // top and sux is the down button's top at 333 px, each 20 by 30 px.
                int sdy = (int)Pos.Y + 14;
                int sux = (int)Pos.Y + 333;
                if (mx > sdx && mx < sdx + 20 && my > sdy && my < sdy + 30)
                {
                    if (LeftBtn == ButtonState.Released)
                    {
                        MouseState mouseS = Mouse.GetState();
                        if (mouseS.LeftButton == ButtonState.Pressed)
                        {
                            // One entry per click, never below zero.
                            if (ScrollDownY - 1 >= 0)
                            { ScrollDownY--; }
                        }
                    }
                }

                //ScrollDown pointed at
                if (mx > sdx && mx < sdx + 20 && my > sux && my < sux + 30)
                {
                    if (LeftBtn == ButtonState.Released)
                    {
                        MouseState mouseS = Mouse.GetState();
                        if (mouseS.LeftButton == ButtonState.Pressed)
                        {
                            // 9 + (ScrollDownY + 1) < Count means an entry lies below the ten
                            // visible rows. With 12 saves the offset can go 0, 1, 2 and stops at
                            // 2, that is Count - 10.
                            if (9 + (ScrollDownY + 1) < SaveList.Count)
                            { ScrollDownY++; }
                        }
                    }
                }
                {
                    MouseState ms = Mouse.GetState();

                    // Wheel values below the previous frame's scroll down one entry and values
                    // above scroll up; a change of 1 or less is ignored.
                    if (ms.ScrollWheelValue < LastWheel - 1)
                    {
                        if (9 + (ScrollDownY + 1) < SaveList.Count)
                        { ScrollDownY++; }
                    }
                    if (ms.ScrollWheelValue > LastWheel + 1)
                    {
                        if (ScrollDownY - 1 >= 0)
                        { ScrollDownY--; }
                    }
                }
            }

            Btn_Ok.Update(gameTime);
            Btn_Delete.Update(gameTime);
            Btn_Cancel.Update(gameTime);

            // Saved after input handling so the next frame compares against this frame's mouse
            // button and wheel.
            OldKeyState = Keyboard.GetState();
            LeftBtn = Mouse.GetState().LeftButton;
            LastWheel = Mouse.GetState().ScrollWheelValue;

            if (WaitThisFrameOut)
                WaitThisFrameOut = false;

            base.Update(gameTime);
        }

        /// <summary>
        /// Draws the window's layout into AnimRender at window-local coordinates: background, text
        /// line, scroll frame, up to ten rows in the player's colour and the scroll buttons and
        /// ball. Unlike Draw it has no hover highlights, no pressed ball and no selected name. It
        /// does nothing when aTexture is null and resets the render target to the back buffer
        /// afterwards.
        /// </summary>
        public void RenderLoadWnd()
        {
            if (aTexture != null)
            {
                GraphicsDevice.SetRenderTarget(AnimRender);

                // Cleared to transparent so areas outside the background texture stay see-through.
                GraphicsDevice.Clear(Color.Transparent);

                aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

                //Background
                aMain.spriteBatch.Draw(aTexture,
                    new Rectangle(0, 0, (int)Size.X, (int)Size.Y), Color.White);

                //Text Line
                int x = 12;
                // Text line sits 48 + 38 + 6 px above the bottom edge, just above the button row.
                int y = (int)Size.Y - 48 - 38 - 6;
                aMain.spriteBatch.Draw(TypeLine,
                    new Rectangle(x, y, 776, 38), Color.White);

                //Scroll frame
                aMain.spriteBatch.Draw(ScrollFrame,
                    new Rectangle(762, 11, 24, 355), Color.White);

                //Players's save files
                int nrSaves = SaveList.Count;
                if (nrSaves > 10) { nrSaves = 10; }
                for (int i = 0; i < nrSaves; i++)
                {
                    int sx = 14;
                    int sy = 18 + i * 33;

                    String SaveName = SaveList[i + ScrollDownY].SaveName;
                    int lengthNeeded = 30;
                    // Names over 30 characters are cut to 30 and given "..."; a 35-character name
                    // loses its last 5 characters and ends 33 characters long.
                    if (SaveName.Length > lengthNeeded)
                    {
                        int st = SaveName.Length - lengthNeeded;
                        SaveName = SaveName.Remove(SaveName.Length - st, st);
                        SaveName += "...";
                    }

                    Color pCol = Color.White;
                    if (aMain.CurrentPlayer == (int)Players.HUMAN)
                        pCol = new Color(96, 159, 198, 255);
                    if (aMain.CurrentPlayer == (int)Players.COMPUTER)
                        pCol = new Color(96, 198, 96, 255);
                    if (aMain.CurrentPlayer == (int)Players.COMPUTER2)
                        pCol = new Color(198, 96, 96, 255);
                    if (aMain.CurrentPlayer == (int)Players.COMPUTER3)
                        pCol = new Color(198, 198, 96, 255);
                    // Each string is drawn first in black 1 px down and right, then in colour on
                    // top, which gives a drop shadow.
                    aMain.spriteBatch.DrawString(Font, SaveName,
                        new Vector2(sx + 38 + 1, sy + 8 + 1), Color.Black);
                    aMain.spriteBatch.DrawString(Font, SaveName,
                        new Vector2(sx + 38, sy + 8), pCol);
                    // Dates are right-aligned: the measured text width is subtracted so each date
                    // ends 36 px before sx + 768.
                    Vector2 textSize = Font.MeasureString(SaveList[i + ScrollDownY].DateName);
                    aMain.spriteBatch.DrawString(Font, SaveList[i + ScrollDownY].DateName,
                        new Vector2(sx + 768 - textSize.X - 36 + 1, sy + 8 + 1), Color.Black);
                    aMain.spriteBatch.DrawString(Font, SaveList[i + ScrollDownY].DateName,
                        new Vector2(sx + 768 - textSize.X - 36, sy + 8), pCol);
                }

                //Scroll buttons
                int btn_X = 764;
                int upbtn_Y = 14;
                int downbtn_Y = 333;
                aMain.spriteBatch.Draw(SU_Idle,
                    new Rectangle(btn_X, upbtn_Y, 20, 30), Color.White);
                aMain.spriteBatch.Draw(SD_Idle,
                    new Rectangle(btn_X, downbtn_Y, 20, 30), Color.White);

                // Ball offset is the scroll fraction ScrollDownY / (Count - 10) times the 263 px
                // track; with 20 saves scrolled to 5, the fraction is 0.5 and the ball sits 131 px
                // down.
                float posDiff = (float)(ScrollDownY * 100);
                posDiff = posDiff / (float)(SaveList.Count - 10);
                posDiff /= 100;
                int ballY = (int)(posDiff * 263);
                aMain.spriteBatch.Draw(Ball,
                    new Rectangle(btn_X, upbtn_Y + 30 + ballY + 4,
                    20, 20), Color.White);

                aMain.spriteBatch.End();

                GraphicsDevice.SetRenderTarget(null);
            }
        }

        /// <summary>
        /// Draws the window directly on screen once the opening animation has finished; before that
        /// only the animation is rendered. It also handles dragging on the scroll track, so
        /// ScrollDownY can change here as well as in Update.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            if (!AnimationFinished)
            {
                Anim.Render(); return;
            }

            int mx = aMain.MX;
            int my = aMain.MY;
            
            base.Draw(gameTime);

            aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            //Text Line
            int x = (int)Pos.X + 12;
            int y = (int)(Pos.Y + Size.Y - 48 - 38 - 6);
            aMain.spriteBatch.Draw(TypeLine,
                new Rectangle(x, y, 776, 38), Color.White);

            //Scroll frame
            aMain.spriteBatch.Draw(ScrollFrame,
                new Rectangle((int)Pos.X + 768 - 6, (int)Pos.Y + 14 - 3, 24, 355), Color.White);

            //Players's save files
            int nrSaves = SaveList.Count;
            if (nrSaves > 10) { nrSaves = 10; }
            for (int i = 0; i < nrSaves; i++)
            {
                int sx = (int)Pos.X + 14;
                int sy = (int)Pos.Y + 18 + i * 33;

                String SaveName = SaveList[i + ScrollDownY].SaveName;
                int lengthNeeded = 30;
                if (SaveName.Length > lengthNeeded)
                {
                    int st = SaveName.Length - lengthNeeded;
                    SaveName = SaveName.Remove(SaveName.Length - st, st);
                    SaveName += "...";
                }
    
                Color pCol = Color.White;
                // The row under the mouse stays white; other rows take the current player's
                // colour.
                if (PointedAt != i)
                {
                    if (aMain.CurrentPlayer == (int)Players.HUMAN)
                        pCol = new Color(96, 159, 198, 255);
                    if (aMain.CurrentPlayer == (int)Players.COMPUTER)
                        pCol = new Color(96, 198, 96, 255);
                    if (aMain.CurrentPlayer == (int)Players.COMPUTER2)
                        pCol = new Color(198, 96, 96, 255);
                    if (aMain.CurrentPlayer == (int)Players.COMPUTER3)
                        pCol = new Color(198, 198, 96, 255);
                }
                aMain.spriteBatch.DrawString(Font, SaveName,
                    new Vector2(sx + 38 + 1, sy + 8 + 1), Color.Black);
                aMain.spriteBatch.DrawString(Font, SaveName,
                    new Vector2(sx + 38, sy + 8), pCol);

                Vector2 textSize = Font.MeasureString(SaveList[i + ScrollDownY].DateName);
                aMain.spriteBatch.DrawString(Font, SaveList[i + ScrollDownY].DateName,
                    new Vector2(sx + 768 - textSize.X - 36 + 1, sy + 8 + 1), Color.Black);
                aMain.spriteBatch.DrawString(Font, SaveList[i + ScrollDownY].DateName,
                    new Vector2(sx + 768 - textSize.X - 36, sy + 8), pCol);
            }

            //Scroll buttons
            int btn_X = (int)Pos.X + 764;
            int upbtn_Y = (int)Pos.Y + 14;
            int downbtn_Y = (int)Pos.Y + 333;
            aMain.spriteBatch.Draw(SU_Idle,
                new Rectangle(btn_X, upbtn_Y, 20, 30), Color.White);
            // The pointed-at texture is drawn over the idle one while the mouse is over that
            // button.
            if (mx > btn_X && mx < btn_X + 20 && my > upbtn_Y && my < upbtn_Y + 30)
            {
                aMain.spriteBatch.Draw(SU_PointAt,
                    new Rectangle(btn_X, upbtn_Y, 20, 30), Color.White);
            }
            aMain.spriteBatch.Draw(SD_Idle,
                new Rectangle(btn_X, downbtn_Y, 20, 30), Color.White);
            if (mx > btn_X && mx < btn_X + 20 && my > downbtn_Y && my < downbtn_Y + 30)
            {
                aMain.spriteBatch.Draw(SD_PointAt,
                    new Rectangle(btn_X, downbtn_Y, 20, 30), Color.White);
            }

            bool Active = false;
            // Track area spans from 2 px below the up button to 2 px above the down button and is
            // wider than the buttons; holding the left button there drags the list.
            if (mx > btn_X - 14 && mx < btn_X + 20 + 20 &&
                my > upbtn_Y + 32 && my < downbtn_Y - 2 &&
                Visible && !DeleteQActive)
            {
                if (Mouse.GetState().LeftButton == ButtonState.Pressed)
                {
                    Active = true;
                    // Mouse position along the 263 px track is turned into a fraction and scaled
                    // to the scroll range; with 20 saves, a cursor 131.5 px down gives 0.5 * 10 =
                    // 5.
                    float relativeY = my - (upbtn_Y + 32);
                    float relativeBall = relativeY / 263;

                    float kek = (SaveList.Count - 10);

                    float lol = relativeBall * kek;

                    ScrollDownY = (int)lol;
                    // Lowered until the last visible row exists, then floored at zero, so a drag
                    // past the end or a short list still gives a valid offset.
                    while (9 + (ScrollDownY + 1) > SaveList.Count)
                    { ScrollDownY--; }
                    if (ScrollDownY < 0)
                    { ScrollDownY = 0; }
                }
            }

            float posDiff = (float)(ScrollDownY * 100);
            posDiff = posDiff / (float)(SaveList.Count - 10);
            posDiff /= 100;
            int ballY = (int)(posDiff * 263);
            // BallSel marks the ball while it is being dragged; otherwise the normal Ball is
            // drawn.
            if (!Active)
            {
                aMain.spriteBatch.Draw(Ball,
                    new Rectangle(btn_X, upbtn_Y + 30 + ballY + 4, 20, 20), Color.White);
            }
            if (Active)
            {
                aMain.spriteBatch.Draw(BallSel,
                    new Rectangle(btn_X, upbtn_Y + 30 + ballY + 4, 20, 20), Color.White);
            }

            Vector2 save = Font.MeasureString("AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA");
            float disPosX = Pos.X + 24;
            float disPosY = Pos.Y + Size.Y - 48 - 30 - 6;
            // Selected save name appears inside the text line, 12 px in from its left edge.
            aMain.spriteBatch.DrawString(Font, DisplayText,
                new Vector2(disPosX, disPosY), Color.White);

            aMain.spriteBatch.End();

            // Buttons are drawn after spriteBatch.End because each Draw call uses the same sprite
            // batch.
            if (Btn_Ok.Visible)
                Btn_Ok.Draw(gameTime);
            if (Btn_Delete.Visible)
                Btn_Delete.Draw(gameTime);
            if (Btn_Cancel.Visible)
                Btn_Cancel.Draw(gameTime);

            // Drawn last so the confirmation appears above the list and buttons.
            if (DeleteQActive)
            {
                DecisionWnd.Draw(gameTime);
            }
        }
    }
}
