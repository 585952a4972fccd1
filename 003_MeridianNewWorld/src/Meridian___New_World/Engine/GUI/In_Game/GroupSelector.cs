/*
 * Keeps ten numbered unit groups for the current player and draws each active group as a button in
 * a row along the top of the screen. Holding either Control key with a digit stores the current
 * player's selected non-neutral units in that group. Pressing the digit alone, or clicking the
 * group's button, either selects the group or, when it is already the exact selection, moves the
 * camera to its primary unit. Update sets PointedAt, and Render reads it to pick the button
 * texture, so Update's result for a frame feeds that frame's drawing. Initialize has to run before
 * ClearGroups, SetGroups(null) or Update, because those use the SelectedGroup objects that it
 * creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Meridian___New_World.Engine;
using Meridian___New_World.Engine.Elements;
using Microsoft.Xna.Framework.Input;

namespace Meridian___New_World.Engine.GUI.In_Game
{
    /// <summary>
    /// One numbered group. The IDs in it are indices into aMain.Units, not the units' UnitID
    /// values.
    /// </summary>
    public class SelectedGroup
    {
        /// <summary>
        /// Index of the unit whose portrait the button shows and where the camera goes. Assignment
        /// sets it to the lowest selected index, and Update moves it to the first list entry once
        /// that unit is gone.
        /// </summary>
        public int IDOfPrimary;
        /// <summary>
        /// Filled in ascending aMain.Units index order when a group is assigned. Entries can point
        /// at units that have since been removed, so each use checks the bounds and null first.
        /// </summary>
        public List<int> ListOfUnitIDs = new List<int>();
        /// <summary>
        /// Only active groups get a button, react to hotkeys or clicks, and are searched by
        /// RemoveUnitIfInGroup.
        /// </summary>
        public bool IsActive;
        public bool WasJustSelected;
        /// <summary>
        /// Update recomputes this each frame for active groups only, so an inactive group keeps
        /// whatever value it had last.
        /// </summary>
        public bool PointedAt;
    }

    public class GroupSelector : DrawableGameComponent
    {
        #region Things
        /// <summary>
        /// Slot i is tied to Hotkeys[i] and to the button at horizontal position i.
        /// </summary>
        public SelectedGroup[] Groups = new SelectedGroup[10];
        /// <summary>
        /// D0..D9, so slot i is recalled by digit i and assigned by Control plus digit i.
        /// </summary>
        public Keys[] Hotkeys = new Keys[] { Keys.D0, Keys.D1, Keys.D2, Keys.D3, Keys.D4, Keys.D5, Keys.D6, Keys.D7, Keys.D8, Keys.D9 };

        /// <summary>
        /// These three arrays are indexed by CurrentPlayer - 1, in the order Blue, Green, Red,
        /// Yellow set up by LoadTexturesForPlayers.
        /// </summary>
        Texture2D[] Btn;
        Texture2D[] Btn_Lit;
        Texture2D[] Btn_Press;

        Main aMain;
        GameGUI aGUI;

        SpriteFont Font_t;

        /// <summary>
        /// Together with leftBtn, this holds last frame's input so that Update reacts only to the
        /// frame a key or button goes down.
        /// </summary>
        KeyboardState oldKeyState;
        ButtonState leftBtn;
        #endregion

        public GroupSelector(Game game, Main OurMain, GameGUI TheGUI)
            : base(game)
        {
            aMain = OurMain;
            aGUI = TheGUI;
        }

        public override void Initialize()
        {
            for (int i = 0; i < 10; i++)
            {
                Groups[i] = new SelectedGroup();
                Groups[i].ListOfUnitIDs = new List<int>();
                Groups[i].IsActive = false;
            }

            // This can only run after the loop above, because ClearGroups dereferences every slot.
            ClearGroups();
            base.Initialize();
        }

        void LoadTexturesForPlayers()
        {
            Btn = new Texture2D[4];
            Btn_Lit = new Texture2D[4];
            Btn_Press = new Texture2D[4];
            for (int i = 0; i < 4; i++)
            {
                string StrToUse = "Blue";
                if (i == 1)
                {
                    StrToUse = "Green";
                }

                if (i == 2)
                {
                    StrToUse = "Red";
                }

                if (i == 3)
                {
                    StrToUse = "Yellow";
                }
                Btn[i] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\" + StrToUse + "\\SqrButton");
                Btn_Lit[i] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\" + StrToUse + "\\SqrButton_Lit");
                Btn_Press[i] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\" + StrToUse + "\\SqrButton_Press");
            }
        }

        /// <summary>
        /// Returns a new array, but its elements are the same SelectedGroup objects, so later
        /// changes to a group show up in both arrays.
        /// </summary>
        public SelectedGroup[] GetGroups()
        {
            SelectedGroup[] temp = new SelectedGroup[10];
            for (int i = 0; i < 10; i++)
            {
                temp[i] = Groups[i];
            }
            return temp;
        }

        public void SetGroups(SelectedGroup[] s)
        {
            // With null this clears the current group objects, and any array still holding them
            // (for example from GetGroups) sees them cleared too.
            if (s != null)
            {
                for (int i = 0; i < 10; i++)
                {
                    Groups[i] = s[i];
                }
            }
            else
            {
                ClearGroups();
            }
        }

        /// <summary>
        /// Resets all ten slots in place. It leaves IDOfPrimary and PointedAt unchanged.
        /// </summary>
        public void ClearGroups()
        {
            for (int i = 0; i < 10; i++)
            {
                Groups[i].IsActive = false;
                Groups[i].ListOfUnitIDs.Clear();
            }
        }

        protected override void LoadContent()
        {
            LoadTexturesForPlayers();
            Font_t = Game.Content.Load<SpriteFont>("Fonts\\Font_t");
            base.LoadContent();
        }

        public void RemoveUnitIfInGroup(int ID)
        {
            for (int i = 0; i < 10; i++)
            {
                if (Groups[i].IsActive)
                {
                    if (Groups[i].ListOfUnitIDs.Count > 0)
                    {
                        if (Groups[i].ListOfUnitIDs.Contains(ID))
                        {
                            // Removes only the first occurrence of ID and does nothing when the ID
                            // is not present.
                            Groups[i].ListOfUnitIDs.RemoveAt(Groups[i].ListOfUnitIDs.IndexOf(ID));
                        }
                    }
                }
            }
        }

        public override void Update(GameTime gameTime)
        {
            int Width = GraphicsDevice.Viewport.Width;
            int Height = GraphicsDevice.Viewport.Height;

            // This return also skips the update of oldKeyState and leftBtn at the end of the
            // method, so those keep their values from before selection was turned off.
            if (aMain.TerrainHnd.DisableSelection)
            {
                return;
            }
            
            // Despite the name, this flag is true when either Control key is down. It switches
            // Update from recalling groups to assigning them.
            bool Shift = Keyboard.GetState().IsKeyDown(Keys.LeftControl);
            if (!Shift)
            {
                if (Keyboard.GetState().IsKeyDown(Keys.RightControl))
                {
                    Shift = true;
                }
            }
            
            for (int i = 0; i < 10; i++)
            {
                if (Groups[i].IsActive)
                {
                    // Buttons are 48 pixels square at 50-pixel spacing, centred about half the
                    // screen width. At width 1280, slot 0 starts at x = 640 - 224 = 416 and slot 9
                    // at 866.
                    Rectangle SqrPos = new Rectangle(Width / 2 - 24 - 200 + (i * 50), 0, 48, 48);
                    Groups[i].PointedAt = false;
                    // The tests are strict, so the edge pixels don't count. For slot 0 at x = 416,
                    // only mouse x values 417 to 463 are inside.
                    if (SqrPos.X < aMain.MX && SqrPos.X + SqrPos.Width > aMain.MX)
                    {
                        if (SqrPos.Y < aMain.MY && SqrPos.Y + SqrPos.Height > aMain.MY)
                        {
                            Groups[i].PointedAt = true;
                        }
                    }
                }
            }
            
            if (!Shift && !aGUI.HideGroupSel && !aMain.TerrainHnd.DisableSelection)
            {
                for (int i = 0; i < 10; i++)
                {
                    if (Groups[i].IsActive)
                    {
                        // The primary unit is gone. An empty group is switched off, otherwise the
                        // first listed ID is promoted; if that unit is missing as well, the check
                        // below skips the group for this frame.
                        if (Groups[i].IDOfPrimary > aMain.Units.Length || aMain.Units[Groups[i].IDOfPrimary] == null)
                        {
                            if (Groups[i].ListOfUnitIDs.Count == 0)
                            {
                                Groups[i].IsActive = false;
                            }

                            if (Groups[i].ListOfUnitIDs.Count > 0)
                            {
                                Groups[i].IDOfPrimary = Groups[i].ListOfUnitIDs[0];
                            }
                        }

                        if (Groups[i].IDOfPrimary < aMain.Units.Length && aMain.Units[Groups[i].IDOfPrimary] != null)
                        {
                            KeyboardState newState = Keyboard.GetState();
                            // Edge detection: the key has to be down now and up in the previous
                            // Update, so holding a digit fires only once.
                            bool HotkeyPressed = newState.IsKeyDown(Hotkeys[i]) == true && oldKeyState.IsKeyUp(Hotkeys[i]) == true;
                            if (HotkeyPressed || Groups[i].PointedAt)
                            {
                                MouseState mEvent = Mouse.GetState();
                                // Since && binds tighter than ||, this reads as hotkey OR (button
                                // pressed now AND released last frame), so a held mouse button
                                // over the button fires only once.
                                if (HotkeyPressed || mEvent.LeftButton == ButtonState.Pressed && leftBtn == ButtonState.Released)
                                {
                                    // This starts true and is cleared if any of the current
                                    // player's units in the group is unselected, or if any other
                                    // own non-neutral unit is selected. It stays true only when
                                    // the selection already equals the group.
                                    bool IsScreenFocusedOnGroup = true;
                                    foreach (int GroupID in Groups[i].ListOfUnitIDs)
                                    {
                                        if (GroupID < aMain.Units.Length && aMain.Units[GroupID] != null)
                                        {
                                            if (aMain.Units[GroupID].Player == aMain.CurrentPlayer)
                                            {
                                                if (!aMain.Units[GroupID].Selected)
                                                {
                                                    IsScreenFocusedOnGroup = false;
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    // Neutral units are ignored here, so a selected neutral unit
                                    // doesn't stop the group from counting as already selected.
                                    for (int HideID = 0; HideID < aMain.Units.Length; HideID++)
                                    {
                                        if (aMain.Units[HideID] != null)
                                        {
                                            if (aMain.Units[HideID].Player == aMain.CurrentPlayer)
                                            {
                                                if (aMain.Units[HideID].UnitData.Behavior != UnitBehavior.Neutral)
                                                {
                                                    bool ShouldBeSelected = false;
                                                    foreach (int GroupID in Groups[i].ListOfUnitIDs)
                                                    {
                                                        if (GroupID == HideID)
                                                        {
                                                            ShouldBeSelected = true;
                                                            break;
                                                        }
                                                    }

                                                    if (!ShouldBeSelected && aMain.Units[HideID].Selected)
                                                    {
                                                        IsScreenFocusedOnGroup = false;
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // Second press of the same group: for group {3, 7}, the first
                                    // press selects units 3 and 7, and the next one finds exactly
                                    // those selected and moves the camera to the primary unit
                                    // instead.
                                    if (IsScreenFocusedOnGroup)
                                    {
                                        aMain.CanStillClick = false;
                                        aMain.GameCam.Position.X = aMain.Units[Groups[i].IDOfPrimary].RealPos.X;
                                        // The camera's X matches the primary unit and its Z is
                                        // offset by +500 from the unit. Y is left unchanged.
                                        aMain.GameCam.Position.Z = aMain.Units[Groups[i].IDOfPrimary].RealPos.Z + 500;
                                        aMain.GameCam.Moved = true;
                                    }

                                    if (!IsScreenFocusedOnGroup)
                                    {
                                        aMain.CanStillClick = false;
                                        aMain.GUI.Placement.HideAllPlaceable();
                                        // Deselects every unit of the current player, neutral ones
                                        // included, before the group is selected.
                                        for (int ii = 0; ii < aMain.Units.Length; ii++)
                                        {
                                            if (aMain.Units[ii] != null)
                                            {
                                                if (aMain.Units[ii].Player == aMain.CurrentPlayer)
                                                {
                                                    aMain.Units[ii].Selected = false;
                                                }
                                            }
                                        }

                                        // The loop above cleared every own unit, so the !Selected
                                        // test only filters out IDs that appear twice. Units of
                                        // other players in the list are skipped.
                                        foreach (int GroupID in Groups[i].ListOfUnitIDs)
                                        {
                                            if (GroupID < aMain.Units.Length && aMain.Units[GroupID] != null)
                                            {
                                                if (aMain.Units[GroupID].Player == aMain.CurrentPlayer)
                                                {
                                                    if (!aMain.Units[GroupID].Selected)
                                                    {
                                                        aMain.Units[GroupID].Selected = true;
                                                        // Only the primary unit is passed to the GUI and
                                                        // plays a sound. Non-building, non-neutral units
                                                        // play unit audio only when SoundAmount > 0, and
                                                        // buildings always play building audio.
                                                        if (GroupID == Groups[i].IDOfPrimary)
                                                        {
                                                            aMain.GUI.SelectUnit(GroupID);
                                                            if (aMain.Units[GroupID].UnitData.Behavior != UnitBehavior.Building && aMain.Units[GroupID].UnitData.Behavior != UnitBehavior.Neutral)
                                                            {
                                                                if (aMain.Units[GroupID].Player == aMain.CurrentPlayer)
                                                                {
                                                                    if (aMain.Units[GroupID].UnitData.SoundAmount > 0)
                                                                    {
                                                                        aMain.Audio.PlaySelAudioForUnit(aMain.Units[GroupID].UnitData.Unit_Name);
                                                                    }
                                                                }
                                                            }

                                                            if (aMain.Units[GroupID].UnitData.Behavior == UnitBehavior.Building && aMain.Units[GroupID].Player == aMain.CurrentPlayer)
                                                            {
                                                                aMain.Audio.PlaySelAudioForBuilding(aMain.Units[GroupID].UnitData.Unit_Name);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Assignment checks IsKeyDown with no edge test, so the group is rebuilt on every
            // frame the keys are held. Each rebuild gives the same result as long as the selection
            // doesn't change.
            if (Shift && !aGUI.HideGroupSel)
            {
                for (int i = 0; i < 10; i++)
                {
                    if (Keyboard.GetState().IsKeyDown(Hotkeys[i]))
                    {
                        Groups[i].ListOfUnitIDs.Clear();
                        // Scanning in ascending index order keeps the list sorted, so the primary
                        // set below is the lowest selected index.
                        for (int ii = 0; ii < aMain.Units.Length; ii++)
                        {
                            if (aMain.Units[ii] != null)
                            {
                                if (aMain.Units[ii].Selected && aMain.Units[ii].Player == aMain.CurrentPlayer)
                                {
                                    if (aMain.Units[ii].UnitData.Behavior != UnitBehavior.Neutral)
                                    {
                                        Groups[i].ListOfUnitIDs.Add(ii);
                                    }
                                }
                            }
                        }

                        // When nothing suitable is selected, the slot becomes inactive, which
                        // erases the group.
                        if (Groups[i].ListOfUnitIDs.Count > 0)
                        {
                            Groups[i].IsActive = true;
                            Groups[i].IDOfPrimary = Groups[i].ListOfUnitIDs[0];
                        }

                        if (Groups[i].ListOfUnitIDs.Count == 0)
                        {
                            Groups[i].IsActive = false;
                        }
                    }
                }
            }

            // Saved last so that the next Update compares its input against this frame's.
            oldKeyState = Keyboard.GetState();
            leftBtn = Mouse.GetState().LeftButton;
            base.Update(gameTime);
        }

        /// <summary>
        /// Called directly rather than through Draw. It opens and closes its own sprite batch and
        /// uses the PointedAt values from the latest Update.
        /// </summary>
        public void Render(GameTime gameTime)
        {
            int Width = GraphicsDevice.Viewport.Width;
            int Height = GraphicsDevice.Viewport.Height;

            aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            
            for (int i = 0; i < 10; i++)
            {
                if (Groups[i].IsActive)
                {
                    if (Groups[i].IDOfPrimary < aMain.Units.Length && aMain.Units[Groups[i].IDOfPrimary] != null)
                    {
                        int ID = aMain.Units[Groups[i].IDOfPrimary].UnitID;

                        Rectangle SqrPos = new Rectangle(Width / 2 - 24 - 200 + (i * 50), 0, 48, 48);
                        if (!Groups[i].PointedAt)
                        {
                            // Both the texture arrays and the portraits below depend on
                            // CurrentPlayer being in the range 1 to 4.
                            aMain.spriteBatch.Draw(Btn[aMain.CurrentPlayer - 1], SqrPos, Color.White);
                        }
                        else
                        {
                            // When the button is pointed at, the lit texture shows only while the
                            // mouse button is up and the pressed texture only while it is down, so
                            // one of the two is drawn each frame.
                            MouseState mEvent = Mouse.GetState();
                            if (mEvent.LeftButton == ButtonState.Released)
                            {
                                aMain.spriteBatch.Draw(Btn_Lit[aMain.CurrentPlayer - 1], SqrPos, Color.White);
                            }
                        }
                        if (Groups[i].PointedAt)
                        {
                            if (Mouse.GetState().LeftButton == ButtonState.Pressed)
                            {
                                aMain.spriteBatch.Draw(Btn_Press[aMain.CurrentPlayer - 1], SqrPos, Color.White);
                            }
                        }
                        // The portrait is looked up by the primary unit's UnitID in the current
                        // player's colour set and drawn over the button background.
                        if (aMain.CurrentPlayer == 1)
                        {
                            aMain.spriteBatch.Draw(aGUI.SelImg_B[ID], SqrPos, Color.White);
                        }

                        if (aMain.CurrentPlayer == 2)
                        {
                            aMain.spriteBatch.Draw(aGUI.SelImg_G[ID], SqrPos, Color.White);
                        }

                        if (aMain.CurrentPlayer == 3)
                        {
                            aMain.spriteBatch.Draw(aGUI.SelImg_R[ID], SqrPos, Color.White);
                        }

                        if (aMain.CurrentPlayer == 4)
                        {
                            aMain.spriteBatch.Draw(aGUI.SelImg_Y[ID], SqrPos, Color.White);
                        }

                        // The digit is drawn in black one pixel lower and to the right, then again
                        // in white, which gives it a drop shadow. Its x is the button's left edge
                        // plus 31.
                        aMain.spriteBatch.DrawString(Font_t, i.ToString(), new Vector2((Width / 2) - 24 - 200 + (i * 50) + 31 + 1, 30), Color.Black);
                        aMain.spriteBatch.DrawString(Font_t, i.ToString(), new Vector2((Width / 2) - 24 - 200 + (i * 50) + 31, 29), Color.White);
                    }
                }
            }

            aMain.spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
