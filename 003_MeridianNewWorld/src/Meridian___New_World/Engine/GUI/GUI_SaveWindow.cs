#region File Description
//-----------------------------------------------------------------------------
// GUI_SaveWindow.cs
//-----------------------------------------------------------------------------
#endregion
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Meridian___New_World.Engine.GUI;
using Meridian___New_World.Engine.Map;
using Meridian___New_World.Engine.GUI.Transitions;
#endregion
namespace Meridian___New_World.Engine.GUI
{
    //A window to handle saving of games.
    public class GUI_SaveWindow : GUI_Element
    {
        /// <summary>
        /// Each of the three buttons is created in LoadContent, then placed by LoadContent and
        /// ModifyPos along the bottom of the window, and also updated and drawn explicitly by
        /// Update and Draw.
        /// </summary>
        public GUI_Button Btn_Ok;
        public GUI_Button Btn_Delete;
        public GUI_Button Btn_Cancel;

        /// <summary>
        /// Capped at 25 characters by the text input in Update. It is both the name a save is
        /// written under and the name a delete removes, so a typed name that matches no listed save
        /// can still be deleted if such a file exists.
        /// </summary>
        public string DisplayText;				//Text typed in
        /// <summary>
        /// Update resets this to "None" on every frame that accepts input. It then holds
        /// "PressedOK" or "PressedCancel" only for the frame in which the window closes, so a
        /// reader must check it in that frame.
        /// </summary>
        public string ReturnVal;

        /// <summary>
        /// Resources used in the window, so they're easily accessible.
        /// </summary>
        private KeyboardState OldKeyState;
        /// <summary>
        /// The textures below are loaded in Display, not in LoadContent, because their folder
        /// depends on the current player's colour.
        /// </summary>
        private Texture2D TypeLine;
        private Texture2D SU_Idle, SD_Idle, SD_PointAt, SU_PointAt, Ball, BallSel, ScrollFrame;

        /// <summary>
        /// SaveSel stores the typed name here, and the overwrite branch of Update reads it again
        /// when the question is answered. The name saved is therefore the one typed when OK was
        /// pressed, even if DisplayText has changed since.
        /// </summary>
        private string SelSaveName;
        /// <summary>
        /// The left mouse button as it was at the end of the previous Update. A click is detected
        /// only on the edge where this is Released and the current state is Pressed, so holding the
        /// button does not repeat the action.
        /// </summary>
        private ButtonState LeftBtn;
        private List<SaveProperties> SaveList;  //Holds all saved games
        private int SelSaveID;					//The selected Save ID in the SaveList.
        private int ScrollDownY;				//Used as an offset when drawing the save game list
        /// <summary>
        /// The visible row (0 to 9) under the mouse, or -1. Update sets it, and Draw reads it to
        /// leave the hovered row white.
        /// </summary>
        private int PointedAt;
        /// <summary>
        /// Counts down once per input frame and sets the pace of repeated backspace deletes.
        /// </summary>
        private int WaitTime;
        /// <summary>
        /// Counts Draw calls down from 30; each time it reaches zero the text cursor toggles.
        /// </summary>
        private int CursorSwitch;
        private bool DrawCharCur;
        /// <summary>
        /// Nothing in this class assigns this flag, so it is set from outside. While it is false,
        /// Update only advances Anim, and Draw only renders Anim.
        /// </summary>
        public bool AnimationFinished;
        private Anim_SaveWindow Anim;
        /// <summary>
        /// Sized to the whole window by CreateRT; RenderSaveWnd draws the window into it at local
        /// coordinates.
        /// </summary>
        public RenderTarget2D AnimRender;

        /// <summary> Used for detecting double-clicks </summary>
        float DoubleClickDelay;

        //Decision dialogs used in the window - one for confirming game overwrites, one for confirming deletion
        private GUI_DecisionWindow DecisionWnd;
        /// <summary>
        /// When either question is active, the list, the buttons and the text input are all ignored
        /// until the question is answered.
        /// </summary>
        private bool DeleteQActive;
        private bool OverwriteQActive;

        /// <summary>
        /// The scroll wheel value from the previous Update, compared against the current value to
        /// detect wheel movement.
        /// </summary>
        private int LastWheel;

        /// <summary> Set to true when a decision has just been finished so we can't accidentally click something else. </summary>
        private bool WaitThisFrameOut;

        /// <summary>
        /// The layout constants throughout the class (the 254-pixel buttons, the 33-pixel rows, the
        /// 263-pixel scroll track) assume this 800x458 size.
        /// </summary>
        public GUI_SaveWindow(Game game, Main aMain, Vector2 aPos) : base (game, aMain, aPos)
        {
            DisplayText = "";
            Size = new Vector2(800, 458);
        }

        protected override void LoadContent()
        {
            // Only the decision window is positioned from the viewport here. The save window
            // itself keeps the position it was constructed with until ModifyPos is called.
            int ResolutionX, ResolutionY;
            ResolutionX = GraphicsDevice.Viewport.Width;
            ResolutionY = GraphicsDevice.Viewport.Height;

            //Button ok
            Btn_Ok = new GUI_Button(Game, aMain, new Vector2(Pos.X + 12, Pos.Y + Size.Y - 42));
            // Initialize runs before Size is changed, so the button's default height is known and
            // can be reduced by 4.
            Btn_Ok.Initialize();
            Btn_Ok.Size = new Vector2(254, Btn_Ok.Size.Y - 4);
            // The button is drawn above the window but updated before it. The button's Clicked
            // flag is therefore already current when the window's Update reads it.
            Btn_Ok.DrawOrder = DrawOrder + 1;
            Btn_Ok.UpdateOrder = UpdateOrder - 1;
            Game.Components.Add(Btn_Ok);

            //Button delete
            Btn_Delete = new GUI_Button(Game, aMain, new Vector2(Pos.X + Size.X / 2 - 127, Pos.Y + Size.Y - 42));
            Btn_Delete.Initialize();
            Btn_Delete.Size = new Vector2(254, Btn_Delete.Size.Y - 4);
            Btn_Delete.DrawOrder = DrawOrder + 1;
            Btn_Delete.UpdateOrder = UpdateOrder - 1;
            Game.Components.Add(Btn_Delete);

            //Button cancel
            Btn_Cancel = new GUI_Button(Game, aMain, new Vector2(Pos.X + Size.X - 12 - 254, Pos.Y + Size.Y - 42));
            Btn_Cancel.Initialize();
            Btn_Cancel.Size = new Vector2(254, Btn_Cancel.Size.Y - 4);
            Btn_Cancel.DrawOrder = DrawOrder + 1;
            Btn_Cancel.UpdateOrder = UpdateOrder - 1;
            Game.Components.Add(Btn_Cancel);

            SaveList = new List<SaveProperties>();

            Alpha = 255;

            // The animation component is registered with the game, but Update also calls
            // Anim.Update directly while the animation runs.
            Anim = new Anim_SaveWindow(Game, aMain);
            Anim.Initialize();
            Game.Components.Add(Anim);

            // The decision window is centred on the screen with an offset of 320 by 50. It is not
            // added to Game.Components, so it only updates and draws through the explicit calls in
            // Update and Draw.
            DecisionWnd = new GUI_DecisionWindow(Game, aMain, new Vector2((ResolutionX/2) - 320, (ResolutionY/2) - 50));
            DecisionWnd.Initialize();
            DecisionWnd.Visible = false;
            // The render target is created here, and DisposeOfRT releases it. CreateRT must be
            // called again after a dispose before RenderSaveWnd can draw into it.
            CreateRT();

            base.LoadContent();
        }

        /// <summary>
        /// We need ways to change the windows position without reinitializing the whole thing.
        /// </summary>
        public void ModifyPos()
        {
            // Centres the 800x458 window using integer division. For a 1280x720 viewport this
            // gives 640 - 400 = 240 and 360 - 229 = 131. The buttons are moved by the same offsets
            // as in LoadContent, but the decision window is not moved.
            int ResolutionX, ResolutionY;
            ResolutionX = GraphicsDevice.Viewport.Width;
            ResolutionY = GraphicsDevice.Viewport.Height;
            Pos.X = (float)(ResolutionX / 2 - 400);
            Pos.Y = (float)(ResolutionY / 2 - 229);
            Btn_Ok.Pos = new Vector2(Pos.X + 12, Pos.Y + Size.Y - 42);
            Btn_Delete.Pos = new Vector2(Pos.X + Size.X / 2 - 127, Pos.Y + Size.Y - 42);
            Btn_Cancel.Pos = new Vector2(Pos.X + Size.X - 12 - 254, Pos.Y + Size.Y - 42);
        }

        /// <summary>
        /// Finds all save files in MyDocuments\MeridianSaves\Save and adds them to the SaveList, newest first.
        /// </summary>
        public void GetSaveList()
        {
            // The list is rebuilt from scratch each time, so entries for deleted files disappear.
            SaveList.Clear();
            //Getting the directory
            string SavePath = aMain.Documents + @"/MeridianSaves/Save/";
            // The entries returned start with the SavePath string, which lets the loop below cut
            // it off by its length.
            string[] SearchRes = System.IO.Directory.GetFiles(SavePath, "*.mnwsave");

            //Parse the input list in each string, and remove the path string, so only the filenames remain
            for (int i = 0; i < SearchRes.Length; i++)
            {
                System.IO.FileInfo Info = new System.IO.FileInfo(SearchRes[i]);
                // Removes the directory prefix and then the last 8 characters, which is the length
                // of ".mnwsave". For example, ".../Save/Castle.mnwsave" becomes "Castle".
                SearchRes[i] = SearchRes[i].Remove(0, SavePath.Length);
                SearchRes[i] = SearchRes[i].Remove(SearchRes[i].Length - 8, 8);
                SaveProperties Save = new SaveProperties();
                Save.SaveName = SearchRes[i];
                // The file's last write time is used as the save date and is also formatted once
                // here as the text shown in the list.
                Save.Date = Info.LastWriteTime;
                Save.DateName = Info.LastWriteTime.ToString();
                SaveList.Add(Save);
            }

            // Comparing b to a rather than a to b reverses the order, so the most recently written
            // save comes first.
            SaveList.Sort(delegate(SaveProperties a, SaveProperties b)
            {
                return b.Date.CompareTo(a.Date);
            });
        }

        public void CreateRT()
        {
            AnimRender = new RenderTarget2D(
                GraphicsDevice,
                (int)Size.X,
                (int)Size.Y);
        }

        /// <summary>
        /// Safe to call repeatedly because the field is cleared after disposal.
        /// </summary>
        public void DisposeOfRT()
        {
            if (AnimRender != null)
            {
                AnimRender.Dispose();
                AnimRender = null;
            }
        }

        public void Display()
        {
            // Clears any click left over from a previous opening, so the window does not act on it
            // the moment it appears.
            Btn_Ok.Clicked = false;
            Btn_Delete.Clicked = false;
            Btn_Cancel.Clicked = false;

            Anim.PlayOpenAnim();

            Visible = true;
            Btn_Ok.DisplayText = aMain.Strings.GetString("Save");
            Btn_Delete.DisplayText = aMain.Strings.GetString("Delete");
            Btn_Cancel.DisplayText = aMain.Strings.GetString("Cancel");
            // The list and the typed text are reset on every opening.
            GetSaveList();
            DisplayText = "";

            // The texture folder and the ball suffix are chosen by CurrentPlayer: 2 is green, 3 is
            // red, 4 is yellow, and any other value keeps blue.
            string incolor = "Blue";
            string lowcolor = "B";
            if (aMain.CurrentPlayer == 2)
            {
                incolor = "Green";
                lowcolor = "G";
            }
            if (aMain.CurrentPlayer == 3)
            {
                incolor = "Red";
                lowcolor = "R";
            }
            if (aMain.CurrentPlayer == 4)
            {
                incolor = "Yellow";
                lowcolor = "Y";
            }
            LoadTex("Textures\\GUI\\Window\\" + incolor + "\\Tooltip", "Textures\\GUI\\Window\\" + incolor + "\\Tooltip");
            TypeLine = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\" + incolor + "\\Tooltip_Horiz");
            SD_Idle = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\" + incolor + "\\ScrollDown_Idle");
            SD_PointAt = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\" + incolor + "\\ScrollDown_PointedAt");
            SU_Idle = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\" + incolor + "\\ScrollUp_Idle");
            SU_PointAt = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\" + incolor + "\\ScrollUp_PointedAt");
            Ball = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\EqButton_" + lowcolor);
            BallSel = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\EqButton_" + lowcolor + "_Lit");
            ScrollFrame = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\" + incolor + "\\Tooltip_Vert");
        }

        /// <summary>
        /// Saves the game under the typed name and returns to the game, asking first if an existing save would be overwritten.
        /// </summary>
        public void SaveSel()
        {
            // Both File.Exists checks test the same path. When the file is present, only the first
            // branch runs and nothing is saved yet; the save then happens in Update once the
            // overwrite question is answered "Yes".
            SelSaveName = DisplayText;
            string SavePath = aMain.Documents + @"/MeridianSaves/Save/";
            if (System.IO.File.Exists(SavePath + SelSaveName + ".mnwsave"))
            {
                // Clears the hover flag so the OK button does not stay highlighted behind the
                // question.
                Btn_Ok.PointedAt = false;
                DecisionWnd.ChangeText(aMain.Strings.GetString("OverwriteQuestion"));
                DecisionWnd.Display();
                OverwriteQActive = true;
            }

            if (!System.IO.File.Exists(SavePath + SelSaveName + ".mnwsave"))
            {
                // The buttons are hidden but left enabled, matching the steps in the overwrite and
                // cancel paths.
                Btn_Ok.Hide();
                Btn_Delete.Hide();
                Btn_Cancel.Hide();

                Btn_Ok.Enabled = true;
                Btn_Delete.Enabled = true;
                Btn_Cancel.Enabled = true;

                // The save goes out immediately. Unlike Cancel, this path sets Visible to false
                // directly instead of playing the closing animation.
                SavedGame.SaveFile(aMain, SelSaveName + ".mnwsave");
                ReturnVal = "PressedOK";
                Visible = false;
                aMain.GUI.IGMenu.Visible = true;
                aMain.GUI.IGMenu.DisplayMenuBtns();

                //Prevent us from placing a building after closing the window with an OK button
                aMain.CanStillClick = false;
                aMain.TerrainHnd.SelDelay = 20;
                aMain.GUI.IGMenu.DeActivate();
                aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("SaveSuccess"), MessageType.mInformation, aMain.GameCam.Position);
            }
        }

        /// <summary>
        /// Handles mouse clicks + buttons.
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Update(GameTime gameTime)
        {
            // Once the animation is done, or the window is hidden, the buttons follow the window's
            // visibility. During an animation their state is left as it is.
            if (AnimationFinished || !Visible)
            {
                Btn_Ok.Visible = Visible;
                Btn_Delete.Visible = Visible;
                Btn_Cancel.Visible = Visible;
            }

            if (!AnimationFinished)
            {
                // The check right after this call sees whether the call finished the animation. If
                // a finished animation was the closing one, the window hides itself.
                Anim.Update(gameTime);

                if (AnimationFinished)
                {
                    if (Anim.current == AnimType.Closing)
                    {
                        Visible = false;
                    }
                }
                return;
            }
            
            #region Decision queries

            // DecisionWnd.Update is called only after these checks, so an answer given this frame
            // is read on the next frame.
            if (DeleteQActive)
            {
                if (DecisionWnd.ReturnVal == "Yes")
                {
                    // Resetting the answer to " " stops the same "Yes" from being acted on again
                    // in a later frame.
                    DecisionWnd.ReturnVal = " ";
                    DecisionWnd.Hide();
                    DeleteQActive = false;

                    //DELETE from file system!
                    string SavePath = aMain.Documents + @"/MeridianSaves/Save/";
                    // Deletes the file named by the text line, which holds the last clicked row or
                    // whatever was typed.
                    System.IO.File.Delete(SavePath + DisplayText + ".mnwsave");

                    //Reset
                    GetSaveList();
                    // The condition is equivalent to ScrollDownY + 10 >= Count; with at least 10
                    // saves left, the offset is pulled back so the last row is filled. For
                    // example, with 15 saves scrolled to 5 (rows 5 to 14), deleting one leaves 14
                    // and sets the offset to 4.
                    if ((9 + (ScrollDownY + 1)) >= SaveList.Count && SaveList.Count >= 10)
                    {
                        ScrollDownY = SaveList.Count - 10;
                    }
                    DisplayText = "";

                    // Blocks the input section below for the rest of this frame, so the click that
                    // answered the question cannot also hit a list row or a button.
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
            
            if (OverwriteQActive)
            {
                if (DecisionWnd.ReturnVal == "Yes")
                {
                    DecisionWnd.ReturnVal = " ";
                    DecisionWnd.Hide();
                    OverwriteQActive = false;

                    Btn_Ok.Hide();
                    Btn_Delete.Hide();
                    Btn_Cancel.Hide();

                    Btn_Ok.Enabled = true;
                    Btn_Delete.Enabled = true;
                    Btn_Cancel.Enabled = true;

                    // Uses SelSaveName stored by SaveSel, not the current text line.
                    SavedGame.SaveFile(aMain, SelSaveName + ".mnwsave");
                    ReturnVal = "PressedOK";
                    Visible = false;
                    aMain.GUI.IGMenu.Visible = true;
                    aMain.GUI.IGMenu.DisplayMenuBtns();
                    WaitThisFrameOut = true;

                    //Prevent us from placing a building after closing the window with an OK button
                    aMain.CanStillClick = false;
                    aMain.TerrainHnd.SelDelay = 20;
                    aMain.GUI.IGMenu.DeActivate();
                    aMain.GUI.Log.AddLogMessage(aMain.Strings.GetString("SaveSuccess"), MessageType.mInformation, aMain.GameCam.Position);
                }

                if (DecisionWnd.ReturnVal == "No")
                {
                    DecisionWnd.ReturnVal = " ";
                    DecisionWnd.Hide();
                    OverwriteQActive = false;

                    WaitThisFrameOut = true;
                }
            }

            DecisionWnd.Update(gameTime);

            #endregion
            
            // Input is handled only when no question is open, the window is visible, the in-game
            // menu is active, and no decision was just closed this frame.
            if (!OverwriteQActive && !DeleteQActive && Visible == true && aMain.GUI.IGMenu.MenuActive == true && !WaitThisFrameOut)
            {
                if (DoubleClickDelay > 0)
                {
                    // DoubleClickDelay is measured in seconds of game time. A click on a row sets
                    // it to 0.5, and a second click on the same row before it reaches zero counts
                    // as a double click.
                    DoubleClickDelay -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                }
                if (WaitTime > 0)
                {
                    WaitTime--;
                }

                //Text input
                if (Keyboard.GetState() != OldKeyState)
                {
                    if (Keyboard.GetState().IsKeyDown(Keys.Back) == false && TInputHandler.GetKeyboardInput() != "" && DisplayText.Length < 25)
                    {
                        string newchar = " ";
                        // The initial " " is overwritten because out parameters must be assigned.
                        // The text is limited to 25 characters, and nothing is appended while
                        // backspace is down.
                        TInputHandler.TryConvertKeyboardInput(Keyboard.GetState(), OldKeyState, out newchar);
                        DisplayText += newchar;
                    }
                }
                //Backspace functionality
                if (Keyboard.GetState().IsKeyDown(Keys.Back) != OldKeyState.IsKeyDown(Keys.Back))
                {
                    // The first backspace press deletes one character and waits 15 input frames.
                    if (Keyboard.GetState().IsKeyDown(Keys.Back) == true)
                    {
                        if (DisplayText != null && DisplayText.Length > 0)
                        {
                            DisplayText = DisplayText.Remove(DisplayText.Length - 1);
                            WaitTime = 15;
                        }
                    }
                }
                // While backspace stays held, a further character is deleted each time WaitTime
                // has counted down to zero, and then the wait is reset to 5 frames. Deletes
                // therefore come 15 frames after the press and every 5 frames after that. On the
                // press frame the old state is up, so only the branch above runs.
                if (OldKeyState.IsKeyDown(Keys.Back) == true)
                {
                    if (Keyboard.GetState().IsKeyDown(Keys.Back) == true)
                    {
                        if (WaitTime == 0)
                        {
                            if (DisplayText != null && DisplayText.Length > 0)
                            {
                                DisplayText = DisplayText.Remove(DisplayText.Length - 1);
                                WaitTime = 5;
                            }
                        }
                    }
                }
                
                //Returnvalues - Should always be "None" unless the save window has returned something
                ReturnVal = "None";

                //Button clicks
                #region Buttonclick-stuff
                if (Btn_Ok.Clicked == true && aMain.GUI.IGMenu.MenuActive == true)
                {
                    // A name that is empty or a single space is ignored, and the click is left
                    // set.
                    if (DisplayText.Length > 0 && DisplayText != " ")
                    {
                        Btn_Ok.Clicked = false;
                        SaveSel();
                    }
                }

                if (Btn_Delete.Clicked == true)
                {
                    if (aMain.GUI.IGMenu.MenuActive == true || aMain.InGame == false)
                    {
                        // Delete needs a name in the text line; it only opens the question, and
                        // the file is removed in the decision section above.
                        if (DisplayText.Length > 0)
                        {
                            Btn_Delete.Clicked = false;
                            Btn_Delete.PointedAt = false;
                            DecisionWnd.ChangeText(aMain.Strings.GetString("DeleteQuestion"));
                            DecisionWnd.Display();
                            DeleteQActive = true;
                        }
                    }
                }

                if (Btn_Cancel.Clicked == true && aMain.GUI.IGMenu.MenuActive == true)
                {
                    Btn_Cancel.Clicked = false;
                    Btn_Ok.Hide();
                    Btn_Delete.Hide();
                    Btn_Cancel.Hide();

                    Btn_Ok.Enabled = true;
                    Btn_Delete.Enabled = true;
                    Btn_Cancel.Enabled = true;

                    // Cancel plays the closing animation instead of hiding at once. Update then
                    // hides the window when that animation finishes.
                    ReturnVal = "PressedCancel";
                    Anim.PlayClosedAnim();
                    aMain.GUI.IGMenu.Visible = true;
                    aMain.GUI.IGMenu.DisplayMenuBtns();
                }
                #endregion

                //Savelist scroll down
                int MX = aMain.MX;
                int MY = aMain.MY;

                #region Savelist-scroll-down-fun

                /// <summary>
                /// Handle the clicking on the listed saves.
                /// </summary>
                int Num;
                {
                    // At most 10 rows are visible. Row exp shows SaveList[exp + ScrollDownY].
                    Num = SaveList.Count;
                    if (Num > 10)
                    {
                        Num = 10;
                    }
                }
                PointedAt = -1;
                for (int exp = 0; exp < Num; exp++)
                {
                    int PosX = (int)this.Pos.X + 14;
                    // Rows are 33 pixels tall and start 18 pixels below the window top; the hit
                    // area is 735 pixels wide, starting 14 pixels in. For a window at Y = 131, row
                    // 2 covers Y 215 to 248.
                    int PosY = (int)this.Pos.Y + 18 + exp * 33;

                    if (MX > PosX && MX < PosX + 735 && MY > PosY && MY < PosY + 33)
                    {
                        //Set pointed at var
                        PointedAt = exp;

                        if (LeftBtn == ButtonState.Released)
                        {
                            MouseState mouse = Mouse.GetState();
                            // This double-click check runs before the single-click branch below.
                            // The first click on a row only starts the 0.5-second window, and a
                            // second click on the same list entry inside it saves under that name.
                            // The single-click branch then also runs and restarts the window.
                            if (mouse.LeftButton == ButtonState.Pressed && SelSaveID == exp + ScrollDownY && DoubleClickDelay > 0)
                            {
                                SelSaveID = exp + ScrollDownY;
                                SelSaveName = SaveList[SelSaveID].SaveName;
                                DisplayText = SelSaveName;
                                SaveSel();
                            }
                        }

                        if (LeftBtn == ButtonState.Released)
                        {
                            MouseState mouse = Mouse.GetState();
                            if (mouse.LeftButton == ButtonState.Pressed)
                            {
                                // A single click copies the row's save name into the text line, so
                                // OK or Delete act on it.
                                SelSaveID = exp + ScrollDownY;
                                SelSaveName = SaveList[SelSaveID].SaveName;
                                DisplayText = SelSaveName;

                                DoubleClickDelay = 0.5f;
                            }
                        }
                    }
                }

                //Scroll up/down
                int PosSUX = (int)this.Pos.X + 768 - 4;
                // The up arrow is 30 pixels tall at 14 below the window top. The down arrow starts
                // at 333, and both are 20 pixels wide at 764 from the window's left edge.
                int PosSUY = (int)this.Pos.Y + 14;
                int PosSDY = (int)this.Pos.Y + 315 + 18;
                if (MX > PosSUX && MX < PosSUX + 20 && MY > PosSUY && MY < PosSUY + 30 && LeftBtn == ButtonState.Released)
                {
                    MouseState mouse = Mouse.GetState();
                    if (mouse.LeftButton == ButtonState.Pressed)
                    {
                        if (ScrollDownY - 1 >= 0)
                        {
                            ScrollDownY--;
                        }
                    }
                }
                if (MX > PosSUX && MX < PosSUX + 20 && MY > PosSDY && MY < PosSDY + 30 && LeftBtn == ButtonState.Released)
                {
                    MouseState mouse = Mouse.GetState();
                    if (mouse.LeftButton == ButtonState.Pressed)
                    {
                        // Equivalent to ScrollDownY + 10 < Count, so the largest offset is Count -
                        // 10. With 14 saves the offset stops at 4, showing rows 4 to 13.
                        if ((9) + (ScrollDownY + 1) < SaveList.Count)
                        {
                            ScrollDownY++;
                        }
                    }
                }

                #endregion

                MouseState mouse2 = Mouse.GetState();
                // Any wheel change of more than 1 since the last frame moves the list by exactly
                // one row. Wheel down scrolls down and wheel up scrolls up, with the same limits
                // as the arrows.
                if (mouse2.ScrollWheelValue < LastWheel - 1)
                {
                    if ((9) + (ScrollDownY + 1) < SaveList.Count)
                    {
                        ScrollDownY++;
                    }
                }

                mouse2 = Mouse.GetState();
                if (mouse2.ScrollWheelValue > LastWheel + 1)
                {
                    if (ScrollDownY - 1 >= 0)
                    {
                        ScrollDownY--;
                    }
                }
            }

            #region Update buttons

            // The buttons are updated on every frame, even when input is blocked, so their hover
            // and click state stays current.
            Btn_Ok.Update(gameTime);
            Btn_Delete.Update(gameTime);
            Btn_Cancel.Update(gameTime);

            #endregion

            //Update various variables for us to use in the next frame
            OldKeyState = Keyboard.GetState();
            LeftBtn = Mouse.GetState().LeftButton;
            LastWheel = Mouse.GetState().ScrollWheelValue;
            if (WaitThisFrameOut == true)
            {
                // The block flag lasts only the frame in which it was set.
                WaitThisFrameOut = false;
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Renders the static part of the save game window to a RenderTarget.
        /// </summary>
        public void RenderSaveWnd()
        {
            // Does nothing until the window texture is present. Coordinates here are relative to
            // the render target, so they match the ones in Draw minus the window position. There
            // is no hover highlight and no typed text in this version.
            if (aTexture != null)
            {
                GraphicsDevice.SetRenderTarget(AnimRender);
                GraphicsDevice.Clear(Color.Transparent);
                aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                //Static part
                aMain.spriteBatch.Draw(aTexture, new Rectangle(0, 0, (int)Size.X, (int)Size.Y), Color.White);
                //Savelist selected text
                {
                    int PosX = 12;
                    // The text line sits 92 pixels above the window bottom: 458 - 92 = 366.
                    int PosY = (int)Size.Y - 48 - 38 - 6;
                    aMain.spriteBatch.Draw(TypeLine, new Rectangle(PosX, PosY, 776, 38), Color.White);
                }

                //Scroll bar frame
                {
                    aMain.spriteBatch.Draw(ScrollFrame, new Rectangle(762, 11, 24, 355), Color.White);
                }

                //Savelist
                int Num;
                {
                    Num = SaveList.Count;
                    if (Num > 10)
                    {
                        Num = 10;
                    }
                }
                for (int exp = 0; exp < Num; exp++)
                {
                    int PosX = 14;
                    int PosY = 18 + exp * 33;
                    string SaveName;
                    // The same ScrollDownY offset as in Update maps visible rows to list entries.
                    SaveName = SaveList[exp + ScrollDownY].SaveName;
                    int Lim = 30;
                    if (SaveName.Length > Lim)
                    {
                        // Names longer than 30 characters are cut to their first 30 and given
                        // "...". A 35-character name loses 5 characters.
                        int RM = SaveName.Length - Lim;
                        SaveName = SaveName.Remove(SaveName.Length - RM, RM);
                        SaveName += "...";
                    }

                    Color Base;
                    Base = Color.White;
                    if (aMain.CurrentPlayer == 1)
                    {
                        // The row colour follows CurrentPlayer 1 to 4; any other value stays
                        // white.
                        Base = new Color(96, 159, 198, 255);
                    }
                    if (aMain.CurrentPlayer == 2)
                    {
                        Base = new Color(96, 198, 96, 255);
                    }
                    if (aMain.CurrentPlayer == 3)
                    {
                        Base = new Color(198, 96, 96, 255);
                    }
                    if (aMain.CurrentPlayer == 4)
                    {
                        Base = new Color(198, 198, 96, 255);
                    }
                    // Each string is drawn twice, first in black one pixel down and right as a
                    // shadow, then in the row colour.
                    aMain.spriteBatch.DrawString(Font, SaveName, new Vector2(PosX + 38 + 1, PosY + 8 + 1), Color.Black);
                    aMain.spriteBatch.DrawString(Font, SaveName, new Vector2(PosX + 38, PosY + 8), Base);
                    // The date is right-aligned: its left edge is 768 - width - 36 from the row's
                    // start.
                    Vector2 Dims = Font.MeasureString(SaveList[exp + ScrollDownY].DateName);
                    aMain.spriteBatch.DrawString(Font, SaveList[exp + ScrollDownY].DateName, new Vector2(PosX + 768 - Dims.X - 36 + 1, PosY + 8 + 1), Color.Black);
                    aMain.spriteBatch.DrawString(Font, SaveList[exp + ScrollDownY].DateName, new Vector2(PosX + 768 - Dims.X - 36, PosY + 8), Base);
                }

                //Scroll down
                {
                    int PosX = 764;
                    int PosY = 14;
                    int PosY2 = 315 + 18;
                    aMain.spriteBatch.Draw(SU_Idle, new Rectangle(PosX, PosY, 20, 30), Color.White);
                    aMain.spriteBatch.Draw(SD_Idle, new Rectangle(PosX, PosY2, 20, 30), Color.White);

                    // The multiply by 100 and the divide by 100 cancel, so this is ScrollDownY /
                    // (Count - 10), scaled to the 263-pixel track. With 20 saves and an offset of
                    // 5, the ball sits 131 pixels down the track.
                    float Procentage = ((float)ScrollDownY * 100);
                    Procentage /= ((float)SaveList.Count - 10);
                    Procentage /= 100;
                    int Pos = (int)(Procentage * 263);
                    aMain.spriteBatch.Draw(Ball, new Rectangle(PosX, PosY + 30 + Pos + 4, 20, 20), Color.White);
                }
                aMain.spriteBatch.End();
                //Revert to the back buffer
                GraphicsDevice.SetRenderTarget(null);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // While opening or closing, only the animation is rendered.
            if (!AnimationFinished)
            {
                Anim.Render();
                return;
            }

            int MX = aMain.MX;
            int MY = aMain.MY;

            base.Draw(gameTime);

            aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            //Savelist selected text
            {
                int PosX = (int)Pos.X + 12;
                int PosY = (int)(Pos.Y + Size.Y - 48 - 38 - 6);
                aMain.spriteBatch.Draw(TypeLine, new Rectangle(PosX, PosY, 776, 38), Color.White);
            }

            //Scroll bar frame
            {
                // Same placement as in RenderSaveWnd: 768 - 6 = 762 and 14 - 3 = 11.
                aMain.spriteBatch.Draw(ScrollFrame, new Rectangle((int)Pos.X + 768 - 6, (int)Pos.Y + 14 - 3, 24, 355), Color.White);
            }

            int Num;
            {
                Num = SaveList.Count;
                if (Num > 10)
                {
                    Num = 10;
                }
            }
            for (int exp = 0; exp < Num; exp++)
            {
                int PosX = (int)this.Pos.X + 14;
                int PosY = (int)this.Pos.Y + 18 + exp * 33;
                string SaveName;
                SaveName = SaveList[exp + ScrollDownY].SaveName;
                int Lim = 30;
                if (SaveName.Length > Lim)
                {
                    int RM = SaveName.Length - Lim;
                    SaveName = SaveName.Remove(SaveName.Length - RM, RM);
                    SaveName += "...";
                }

                Color Base;
                Base = Color.White;
                // The row under the mouse, as found by the last Update, is drawn in white instead
                // of the player colour.
                if (PointedAt != exp)
                {
                    if (aMain.CurrentPlayer == 1)
                    {
                        Base = new Color(96, 159, 198, 255);
                    }
                    if (aMain.CurrentPlayer == 2)
                    {
                        Base = new Color(96, 198, 96, 255);
                    }
                    if (aMain.CurrentPlayer == 3)
                    {
                        Base = new Color(198, 96, 96, 255);
                    }
                    if (aMain.CurrentPlayer == 4)
                    {
                        Base = new Color(198, 198, 96, 255);
                    }
                }
                aMain.spriteBatch.DrawString(Font, SaveName, new Vector2(PosX + 38 + 1, PosY + 8 + 1), Color.Black);
                aMain.spriteBatch.DrawString(Font, SaveName, new Vector2(PosX + 38, PosY + 8), Base);
                Vector2 Dims = Font.MeasureString(SaveList[exp + ScrollDownY].DateName);
                aMain.spriteBatch.DrawString(Font, SaveList[exp + ScrollDownY].DateName, new Vector2(PosX + 768 - Dims.X - 36 + 1, PosY + 8 + 1), Color.Black);
                aMain.spriteBatch.DrawString(Font, SaveList[exp + ScrollDownY].DateName, new Vector2(PosX + 768 - Dims.X - 36, PosY + 8), Base);
            }

            //Scroll down
            {
                int PosX = (int)this.Pos.X + 768 - 4;
                int PosY = (int)this.Pos.Y + 14;
                int PosY2 = (int)this.Pos.Y + 315 + 18;
                aMain.spriteBatch.Draw(SU_Idle, new Rectangle(PosX, PosY, 20, 30), Color.White);
                // The hover textures are drawn on top of the idle arrows.
                if (MX > PosX && MX < PosX + 20 && MY > PosY && MY < PosY + 30)
                {
                    aMain.spriteBatch.Draw(SU_PointAt, new Rectangle(PosX, PosY, 20, 30), Color.White);
                }
                aMain.spriteBatch.Draw(SD_Idle, new Rectangle(PosX, PosY2, 20, 30), Color.White);
                if (MX > PosX && MX < PosX + 20 && MY > PosY2 && MY < PosY2 + 30)
                {
                    aMain.spriteBatch.Draw(SD_PointAt, new Rectangle(PosX, PosY2, 20, 30), Color.White);
                }

                /// <summary>
                /// If the scroller is being dragged, we need to check whether this can be done by detecting to which position
                /// we want to move it (with the left mouse button).
                /// </summary>
                {
                    bool Possessed = false;
                    // Dragging is handled here in Draw and changes ScrollDownY directly. The drag
                    // area reaches 14 pixels left and 20 pixels right of the track, spans from 32
                    // pixels below the up arrow's top to 2 pixels above the down arrow, and is
                    // disabled while a question is open.
                    if (MX > PosX - 14 && MX < PosX + 20 + 20 && MY > PosY + 32 && MY < PosY2 - 2 && Visible == true && !DeleteQActive && !OverwriteQActive)
                    {
                        if (Mouse.GetState().LeftButton == ButtonState.Pressed)
                        {
                            Possessed = true;
                            // The mouse offset down the 263-pixel track becomes a fraction of the
                            // scrollable range, and the result is truncated. With 30 saves and the
                            // mouse 131.5 pixels down, the offset is 0.5 * 20 = 10.
                            float res = (float)(MY - (PosY + 32));
                            float percent = res / 263.0f;
                            float sizen = ((float)SaveList.Count - 10.0f);
                            float num = (float)(sizen * percent);
                            ScrollDownY = (int)num;
                            // Steps back until ScrollDownY + 10 fits within Count, then floors at
                            // 0. With fewer than 10 saves the offset ends at 0.
                            while (9 + (ScrollDownY + 1) > SaveList.Count)
                            {
                                ScrollDownY--;
                            }
                            if (ScrollDownY < 0)
                            {
                                ScrollDownY = 0;
                            }
                        }
                    }

                    float Procentage = ((float)ScrollDownY * 100);
                    Procentage /= ((float)SaveList.Count - 10);
                    Procentage /= 100;
                    int Pos = (int)(Procentage * 263);
                    if (Possessed == false)
                    {
                        // The lit ball texture is used only while it is being dragged.
                        aMain.spriteBatch.Draw(Ball, new Rectangle(PosX, PosY + 30 + Pos + 4, 20, 20), Color.White);
                    }
                    if (Possessed == true)
                    {
                        aMain.spriteBatch.Draw(BallSel, new Rectangle(PosX, PosY + 30 + Pos + 4, 20, 20), Color.White);
                    }
                }
            }

            //Typed text with a blinking cursor
            Vector2 CharLim = Font.MeasureString("AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA");
            float PX, PY;
            PX = Pos.X + 24;
            PY = Pos.Y + Size.Y - 48 - 30 - 6;
            // CursorSwitch starts at zero, so the first Draw turns the cursor on. After that the
            // cursor toggles every 30 Draw calls.
            if (CursorSwitch > 0)
            {
                CursorSwitch--;
            }
            if (CursorSwitch == 0)
            {
                DrawCharCur = !DrawCharCur;
                CursorSwitch = 30;
            }

            if (DisplayText != null && DisplayText.Length > 0)
            {
                // While a question is open, the text is drawn without the cursor.
                if (DrawCharCur == false || DeleteQActive == true || OverwriteQActive == true)
                {
                    aMain.spriteBatch.DrawString(Font, DisplayText, new Vector2(PX, PY), Color.White);
                }
                if (DrawCharCur == true && DeleteQActive == false && OverwriteQActive == false)
                {
                    aMain.spriteBatch.DrawString(Font, DisplayText + "|", new Vector2(PX, PY), Color.White);
                }
            }
            // With empty text only the blinking cursor is drawn, and nothing at all while a
            // question is open.
            if (DisplayText == null || DisplayText.Length == 0)
            {
                if (DrawCharCur == true && DeleteQActive == false && OverwriteQActive == false)
                {
                    aMain.spriteBatch.DrawString(Font, "|", new Vector2(PX, PY), Color.White);
                }
            }

            aMain.spriteBatch.End();

            // The buttons and the decision window are drawn after the batch ends, so they appear
            // above the window contents.
            if (Btn_Ok.Visible)
            {
                Btn_Ok.Draw(gameTime);
            }
            if (Btn_Delete.Visible)
            {
                Btn_Delete.Draw(gameTime);
            }
            if (Btn_Cancel.Visible)
            {
                Btn_Cancel.Draw(gameTime);
            }
            if (DeleteQActive == true || OverwriteQActive == true)
            {
                DecisionWnd.Draw(gameTime);
            }
        }
    }
}
