/*
 * Shows a paged list of a folder's subfolders and of its files with one extension, starting at the
 * application base directory, and returns the file the user clicks. Entries sit in parallel lists:
 * TextList holds the shown text and ItemTags the real names. Buttons are made on the first Update
 * until they stop fitting the window height, and each shows one entry of the current page.
 * Clicking ".." or a folder switches folders, and clicking a file sets ReturnFile and
 * ReturnFileNameOnly and hides the browser; otherwise ReturnFile is "-". Bars at top and bottom
 * turn pages, at most once per 30 updates.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Meridian___New_World.Engine.GUI;
using Meridian___New_World;

namespace Meridian___New_World.Engine.GUI
{
    public class GUI_FolderBrowser : GUI_Element
    {
        /// <summary>
        /// Display names longer than this are cut to this many characters plus "...", while the tag
        /// keeps the full name.
        /// </summary>
        private const int MaxFileNameLen = 15;

        public List<GUI_Button> ListItems = new List<GUI_Button>();
        public List<string> TextList = new List<string>();
        public List<string> ItemTags = new List<string>();
        public int CurrentPage = 0;
        public int PageContains;
        public int MaxPage = 0;

        public Texture2D Up;
        public Texture2D Down;
        public Texture2D Button;
        bool DoneBtns = false;
        bool PointedAtDown;
        bool PointedAtUp;

        /// <summary>
        /// Index of the button clicked in the latest Update, or -1; it counts buttons on the page,
        /// not entries in TextList.
        /// </summary>
        public int ItemClicked = -1;
        private string aFormat;
        private string CurrentFolder;

        public string ReturnFile;
        public string ReturnFileNameOnly;

        /// <summary>
        /// Updates left before the page bars react again; set to 30 on each page turn.
        /// </summary>
        int WaitTime;
        
        /// <summary>
        /// The starting folder is listed here, before any buttons exist, so UpdateCurrentPage has
        /// no buttons to fill and skips the page count.
        /// </summary>
        public GUI_FolderBrowser(Game game, Main aMain, Vector2 aPos, string FileFormat) : base(game,aMain, aPos)
        {
            UpdateOrder = 1;
            aFormat = FileFormat;

            ReturnFile = "-";

            SwitchToFolder(AppContext.BaseDirectory);
        }

        /// <summary>
        /// With both sides reduced, a button is added while 50 × count &lt; Size.Y − 336; for a
        /// 720-pixel-high viewport that holds for counts 0 to 7, giving 8 buttons. Size.Y is set in
        /// LoadContent, so this must run after it.
        /// </summary>
        private bool AddButton()
        {
            int height = GraphicsDevice.Viewport.Height;

            // Makes a button only while its row clears the bottom margin; rows are placed 50 apart
            // and tested with the same step.
            if (Pos.Y + 16 + 40 + 50 * ListItems.Count < Pos.Y + Size.Y - 120 - 160)
            {
                GUI_Button aBtn; 
                aBtn = new GUI_Button(Game, aMain, new Vector2(Pos.X + 16, Pos.Y + 16 + 40 + 50 * ListItems.Count));
                aBtn.Initialize();
                // Lower UpdateOrder and higher DrawOrder than the browser; buttons start hidden
                // and are shown by Update once they carry text.
                aBtn.UpdateOrder = UpdateOrder - 1;
                aBtn.DrawOrder = DrawOrder + 1;
                aBtn.Visible = false;

                Game.Components.Add(aBtn);

                ListItems.Add(aBtn);

                PageContains++;

                return true;
            }

            return false;
        }
        private void SwitchToFolder(string Folder)
        {
            // Directories are listed before files are filtered by extension; an unreadable
            // folder is caught here, before the list is cleared, and the current one is kept.
            string[] tmpF;
            string[] tmpD;
            try
            {
                // tmpF receives the directories and tmpD the files matching the extension.
                tmpF = System.IO.Directory.GetDirectories(Folder);
                tmpD = System.IO.Directory.GetFiles(Folder,
                    string.Format("*.{0}", aFormat));
            }
            catch (UnauthorizedAccessException)
            {
                return;
            }
            catch (System.IO.IOException)
            {
                return;
            }

            ClearList();

            // ClearList leaves the page counters alone, so they are reset here; MaxPage grows
            // again only if the new folder needs more than one page.
            CurrentPage = 0;
            MaxPage = 0;

            CurrentFolder = Folder;

            try
            {
                // Directory.GetParent returns null at a root, so reading FullName throws and the
                // empty catch leaves out the ".." entry there.
                string parentfolder = System.IO.Directory.GetParent(CurrentFolder).FullName;
                AddTaggedItem("..", "..");
            }
            catch{}

            for (int i = 0; i < tmpF.Length; i++)
            {
                System.IO.DirectoryInfo info = new System.IO.DirectoryInfo(tmpF[i]);
                string name = info.Name;

                string Done = name;
                // Example: the 20-character name "environment_textures" keeps its first 15
                // characters and shows as "environment_tex...".
                if (Done.Length > MaxFileNameLen)
                {
                    Done = Done.Remove(MaxFileNameLen, Done.Length - MaxFileNameLen);
                    Done += "...";
                }

                // The brackets mark folders in the display only; the tag is the bare name that
                // Update appends to CurrentFolder.
                AddTaggedItem("[" + Done + "]", name);
            }
            for (int i = 0; i < tmpD.Length; i++)
            {
                System.IO.FileInfo info = new System.IO.FileInfo(tmpD[i]);
                string name = info.Name;

                string Done = name;
                if (Done.Length > MaxFileNameLen)
                {
                    Done = Done.Remove(MaxFileNameLen, Done.Length - MaxFileNameLen);
                    Done += "...";
                };

                AddTaggedItem(Done, name);
            }

        }

        /// <summary>
        /// Button k shows entry CurrentPage × PageContains + k; buttons past the end get a single
        /// space, which the length check in Update keeps hidden.
        /// </summary>
        private void UpdateCurrentPage()
        {
            int Cur = CurrentPage * PageContains;

            foreach (GUI_Button btn in ListItems)
            {
                if (Cur < TextList.Count)
                {
                    btn.DisplayText = TextList[Cur];
                    btn.Tag = ItemTags[Cur];
                }

                if (Cur >= TextList.Count)
                {
                    btn.Visible = false;
                    btn.DisplayText = " ";
                    btn.Tag = " ";
                }

                Cur++;
            }

            // Skipped until DoneBtns is set, so PageContains holds the final button count before
            // it divides. Example: 20 entries with 8 per page give MaxPage = 19 / 8 = 2, pages
            // showing entries 0–7, 8–15 and 16–19.
            if (DoneBtns && TextList.Count > PageContains)
            {
                MaxPage = (TextList.Count - 1) / PageContains;
            }
        }

        /// <summary>
        /// Adds the text to TextList and also uses it as the entry's tag, keeping the lists in step.
        /// </summary>
        public void AddItem (String aText)
        {
            TextList.Add(aText);
            ItemTags.Add(aText);
            UpdateCurrentPage();
        }
        /// <summary>
        /// Every add refreshes the page, so listing a folder reassigns the buttons once per entry.
        /// </summary>
        public void AddTaggedItem(String aText, String aTag)
        {
            TextList.Add(aText);
            ItemTags.Add(aTag);
            UpdateCurrentPage();
        }
        /// <summary>
        /// Removes the entry from both TextList and ItemTags.
        /// </summary>
        public void RemoveItem (int ID)
        {
            // ID indexes the lists, not the buttons.
            TextList.RemoveAt(ID);
            ItemTags.RemoveAt(ID);
            UpdateCurrentPage();
        }
        public void ClearList()
        {
            TextList.Clear();
            ItemTags.Clear();
            UpdateCurrentPage();
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            Button = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Button");
            Up = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Up");
            Down = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Down");

            LoadTex("Textures\\GUI\\Window\\Blue\\Tooltip", "Textures\\GUI\\Window\\Blue\\Tooltip");

            // Size.Y is the full viewport height; the number of buttons and the page-bar positions
            // are all derived from it.
            Size.X = 350;
            Size.Y = GraphicsDevice.Viewport.Height;

            base.LoadContent();
        }

        protected override void UnloadContent()
        {
            // Disposes each button created by AddButton.
            for (int i = 0; i < ListItems.Count; i++)
            {
                ListItems[i].Dispose();
            }
            ListItems.Clear();

            base.UnloadContent();
        }

        public override void Update(GameTime gameTime)
        {
            if (!DoneBtns)
            {
                // Each new button is given its entry right away; the second check then sets
                // DoneBtns and recomputes MaxPage with the final PageContains.
                while (AddButton())
                {
                    UpdateCurrentPage();
                }
            }
            if (!DoneBtns)
            {
                DoneBtns = true;
                UpdateCurrentPage();
            }

            ItemClicked = -1;

            for (int i = 0; i < ListItems.Count; i++)
            {
                ListItems[i].Update(gameTime);
                // Blank buttons hold a single space, so only those with real text follow the
                // browser's Visible.
                if (ListItems[i].DisplayText.Length>1)
                    ListItems[i].Visible = Visible;
                if (ListItems[i].Clicked)
                {
                    ItemClicked = i;
                    ListItems[i].Clicked = false;

                    ReturnFile = "-";

                    bool ThisOK = false;

                    // ThisOK stops the later checks once the folder has changed, since the
                    // button's Tag then already names an entry of the new folder.
                    if (ListItems[i].DisplayText == "..")
                    {
                        string aParent = System.IO.Directory.GetParent(CurrentFolder).FullName;
                        SwitchToFolder(aParent);

                        ThisOK = true;
                    }
                    // A folder is entered when the tag names a directory and not a file under
                    // CurrentFolder.
                    if (!System.IO.File.Exists(CurrentFolder + "/" + ListItems[i].Tag)
                         && System.IO.Directory.Exists(CurrentFolder + "/" + ListItems[i].Tag) && !ThisOK)
                    {
                                SwitchToFolder(CurrentFolder + "/" + ListItems[i].Tag);
                                ThisOK = true;
                    }
                    // A file ends the selection: ReturnFile holds the full path instead of "-",
                    // and the browser hides itself.
                    if (System.IO.File.Exists(CurrentFolder + "/" + ListItems[i].Tag) && !ThisOK)
                   {
                        ReturnFile = CurrentFolder + "/" + ListItems[i].Tag;
                        ReturnFileNameOnly = ListItems[i].Tag;
                        Visible = false;
                   }


                }

            }

            if (Visible)
            {
                // While WaitTime is above 0 neither bar counts as pointed at, so both draw dimmed
                // and no page turn can start.
                if (WaitTime > 0)
                    WaitTime--;
                PointedAtDown = false;
                if (WaitTime == 0)
                {
                    // The hit area matches the drawn bottom bar: x between Pos.X + 16 and Pos.X +
                    // Size.X − 16, y within 32 pixels below Pos.Y + Size.Y − 56.
                    if (aMain.MX > Pos.X + 16 && aMain.MX < Pos.X + 16 + Size.X - 32)
                    {
                        if (aMain.MY > Pos.Y + Size.Y - 16 - 40 && aMain.MY < Pos.Y + Size.Y - 16 - 40 + 32)
                        {
                            PointedAtDown = true;
                        }
                    }
                }

                PointedAtUp = false;
                if (WaitTime == 0)
                {
                    if (aMain.MX > Pos.X + 16 && aMain.MX < Pos.X + 16 + Size.X - 32)
                    {
                        if (aMain.MY > Pos.Y + 16 && aMain.MY < Pos.Y + 16 + 32)
                        {
                            PointedAtUp = true;
                        }
                    }
                }

                // Holding the button down turns one page, then WaitTime blocks the next turn for
                // 30 updates.
                if (CurrentPage + 1 <= MaxPage)
                {
                    if (PointedAtDown)
                    {
                        MouseState aState = Mouse.GetState();
                        if (aState.LeftButton == ButtonState.Pressed)
                        {
                            if (WaitTime == 0)
                            {
                                CurrentPage++;
                                WaitTime = 30;
                                UpdateCurrentPage();
                            }
                        }
                    }
                }
                // Mirrors the down bar and only moves back while a page before the current one
                // exists.
                if (CurrentPage > 0)
                {
                    if (PointedAtUp)
                    {
                        if (Mouse.GetState().LeftButton == ButtonState.Pressed)
                        {
                            if (WaitTime == 0)
                            {
                                CurrentPage--;
                                WaitTime = 30;
                                UpdateCurrentPage();
                            }
                        }
                    }
                }
            }
            base.Update(gameTime);
        }
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            // Bars are drawn only when there is more than one page, each with alpha 125 unless
            // pointed at, then in full white.
            if (MaxPage > 0)
            {
                aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

                if (!PointedAtDown)
                {
                    aMain.spriteBatch.Draw(Button, new Rectangle((int)Pos.X + 16, (int)Pos.Y + (int)Size.Y - 16 - 40, (int)Size.X - 32, 32), new Color(255, 255, 255, 125));
                    aMain.spriteBatch.Draw(Down, new Rectangle((int)Pos.X + 16 + ((int)Size.X - 32) / 2 - 8, (int)Pos.Y + (int)Size.Y - 16 - 40 + 4, 24, 24), new Color(255, 255, 255, 125));
                }
                if (PointedAtDown)
                {
                    aMain.spriteBatch.Draw(Button, new Rectangle((int)Pos.X + 16, (int)Pos.Y + (int)Size.Y - 16 - 40, (int)Size.X - 32, 32), Color.White);
                    aMain.spriteBatch.Draw(Down, new Rectangle((int)Pos.X + 16 + ((int)Size.X - 32) / 2 - 8, (int)Pos.Y + (int)Size.Y - 16 - 40 + 4, 24, 24), Color.White);
                }


                if (!PointedAtUp)
                {
                    aMain.spriteBatch.Draw(Button, new Rectangle((int)Pos.X + 16, (int)Pos.Y + 16, (int)Size.X - 32, 32), new Color(255, 255, 255, 125));
                    aMain.spriteBatch.Draw(Up, new Rectangle((int)Pos.X + 16 + ((int)Size.X - 32) / 2 - 8, (int)Pos.Y + 16 + 4, 24, 24), new Color(255, 255, 255, 125));
                }
                if (PointedAtUp)
                {
                    aMain.spriteBatch.Draw(Button, new Rectangle((int)Pos.X + 16, (int)Pos.Y + 16, (int)Size.X - 32, 32), Color.White);
                    aMain.spriteBatch.Draw(Up, new Rectangle((int)Pos.X + 16 + ((int)Size.X - 32) / 2 - 8, (int)Pos.Y + 16 + 4, 24, 24), Color.White);
                }

                aMain.spriteBatch.End();
            }
        }
    }
}
