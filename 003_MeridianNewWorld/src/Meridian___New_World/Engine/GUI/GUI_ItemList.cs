/*
 * Shows a list of strings one page at a time on a fixed column of GUI_Button rows, with up and
 * down arrow strips to change page. AddItem, AddTaggedItem and RemoveItem edit TextList and then
 * call UpdateCurrentPage. That method copies the current page's strings onto the buttons and
 * recomputes MaxPage. The buttons are built on the first Update, as many as fit the height that
 * LoadContent sets. Each Update reports the clicked row in ItemClicked and turns pages when an
 * arrow is clicked, then waits 30 updates before it accepts another arrow click.
 */
#region

using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

#endregion

namespace Meridian___New_World.Engine.GUI
{
    public class GUI_ItemList : GUI_Element
    {
        public List<GUI_Button> ListItems;
        /// <summary>
        /// Row index on the current page of the button clicked in the last Update, or -1; add
        /// CurrentPage * PageContains to get the TextList index.
        /// </summary>
        public int ItemClicked = -1;
        public List<string> TextList;
        /// <summary>
        /// AddItem adds no tag, so ItemTags can be shorter than TextList.
        /// </summary>
        public List<string> ItemTags;
        public int CurrentPage;
        /// <summary>
        /// Counted up by AddButton, so it ends equal to ListItems.Count.
        /// </summary>
        public int PageContains;

        public int MaxPage;

        public GUI_ItemList(Game game, Main aMain, Vector2 aPos)
            : base(game, aMain, aPos)
        {
            ListItems = new List<GUI_Button>();
            TextList = new List<string>();
            ItemTags = new List<string>();
            CurrentPage = 0;
            MaxPage = 0;
            UpdateOrder = 1;
        }

        /// <summary>
        /// Update calls this in a loop until it returns false.
        /// </summary>
        bool AddButton()
        {
            // A row fits while its top, plus 40 pixels, stays above the bottom margin, which
            // reserves 160 pixels for the page-down button. The check steps 50 pixels per row, as
            // buttons are placed 50 pixels apart.
            if (Pos.Y + 16 + 40 + (50 * ListItems.Count) < Pos.Y + Size.Y - 16 - 160)
            {
                // With a viewport 768 high, Size.Y is 640 and the test is 56 + 50n < 464, so rows
                // n = 0 to 8 fit: nine buttons.
                var NewButton = new GUI_Button(Game, aMain, new Vector2(Pos.X + 16, Pos.Y + 16 + 40 + (50 * ListItems.Count)));
                NewButton.Initialize();
                // A lower UpdateOrder has the Game update each button before this list, and a
                // higher DrawOrder draws it over the list.
                NewButton.UpdateOrder = UpdateOrder - 1;
                NewButton.DrawOrder = DrawOrder + 1;
                NewButton.Visible = false;
                Game.Components.Add(NewButton);
                ListItems.Add(NewButton);

                PageContains++;

                return true;
            }
            else
            {
                return false;
            }
        }

        void UpdateCurrentPage()
        {
            // First string on this page: page 2 with 9 rows starts at 18.
            int Location = CurrentPage*PageContains;

            foreach (GUI_Button Item in ListItems)
            {
                if (Location < TextList.Count)
                {
                    Item.DisplayText = TextList[Location];
                }
                if (Location >= TextList.Count)
                {
                    Item.Visible = false;
                    // A single space marks an empty row; Update only copies Visible to rows whose
                    // text is longer than one character, so these rows stay hidden.
                    Item.DisplayText = " ";
                }

                Location++;
            }

            // PageContains is 0 until the buttons exist, so MaxPage is not computed before then.
            if (DoneBtns && PageContains > 0)
            {
                // With 9 rows and 23 strings, MaxPage is 22 / 9 = 2; an empty list gives -1 / 9,
                // which C# truncates to 0.
                MaxPage = (TextList.Count - 1) / PageContains;
                // When a removal empties the last page, the page is pulled back and refilled by
                // one more call, which cannot recurse again because CurrentPage now equals
                // MaxPage.
                if (CurrentPage > MaxPage)
                {
                    CurrentPage = MaxPage;
                    UpdateCurrentPage();
                }
            }
        }

        public void AddItem(string aText)
        {
            TextList.Add(aText);
            UpdateCurrentPage();
        }

        public void AddTaggedItem(string aText, string aTag)
        {
            TextList.Add(aText);
            ItemTags.Add(aTag);
            UpdateCurrentPage();
        }

        public void RemoveItem(int ID)
        {
            // ID is an index into TextList, and RemoveAt throws if it is out of range. The matching
            // tag is removed when ItemTags has one.
            TextList.RemoveAt(ID);
            if (ID < ItemTags.Count)
            {
                ItemTags.RemoveAt(ID);
            }
            UpdateCurrentPage();
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        public Texture2D Up;
        public Texture2D Down;
        public Texture2D Button;

        protected override void LoadContent()
        {
            Button = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Button");
            Up = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Up");
            Down = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Down");

            LoadTex("Textures\\GUI\\Window\\WindowCenter", "Textures\\GUI\\Window\\WindowCenter");

            // Update lays out the rows from Size, so these values must be in place before the
            // first Update.
            Size.X = 240;
            Size.Y = GraphicsDevice.Viewport.Height - 128;

            base.LoadContent();
        }

        protected override void UnloadContent()
        {
            for (int I = 0; I < ListItems.Count; I++)
            {
                ListItems[I].Dispose();
            }
            ListItems.Clear();

            base.UnloadContent();
        }

        private bool DoneBtns = false;
        public override void Update(GameTime gameTime)
        {
            if (!DoneBtns)
            {
                // Filling after each new row shows any items added before the rows existed.
                while (AddButton())
                {
                    UpdateCurrentPage();
                }
            }

            if (!DoneBtns)
            {
                // DoneBtns is set before this call so that it can compute MaxPage.
                DoneBtns = true;
                UpdateCurrentPage();
            }
            // Reset every update, so a click is reported for one update only; each flag is
            // cleared, and if several rows report a click the last one wins.
            ItemClicked = -1;
            for (int I = 0; I < ListItems.Count; I++)
            {
                if (ListItems[I].DisplayText.Length > 1)
                {
                    ListItems[I].Visible = Visible;
                }
                if (ListItems[I].Clicked)
                {
                    ItemClicked = I;
                    ListItems[I].Clicked = false;
                }
            }

            if (Visible)
            {
                // While WaitTime is above 0, neither arrow highlights or reacts, so a held mouse
                // button turns at most one page every 30 updates.
                if (WaitTime > 0)
                {
                    WaitTime--;
                }

                PointedAtDown = false;
                // The band from 56 to 24 pixels above the bottom edge, inset 16 on each side,
                // where Draw places the down arrow.
                if (WaitTime == 0 && aMain.MX > Pos.X + 16 && aMain.MX < Pos.X + 16 + Size.X - 32 && aMain.MY > Pos.Y + Size.Y - 16 - 40 && aMain.MY < Pos.Y + Size.Y - 16 - 40 + 32)
                {
                    PointedAtDown = true;
                }

                PointedAtUp = false;
                // The band from 16 to 48 pixels below the top edge, just above the first row at
                // 56.
                if (WaitTime == 0 && aMain.MX > Pos.X + 16 && aMain.MX < Pos.X + 16 + Size.X - 32 && aMain.MY > Pos.Y + 16 && aMain.MY < Pos.Y + 16 + 32)
                {
                    PointedAtUp = true;
                }

                if (CurrentPage + 1 <= MaxPage && PointedAtDown)
                {
                    MouseState mouse = Mouse.GetState();
                    if (mouse.LeftButton == ButtonState.Pressed && WaitTime == 0)
                    {
                        CurrentPage++;
                        WaitTime = 30;
                        UpdateCurrentPage();
                    }
                }

                if (CurrentPage > 0 && PointedAtUp)
                {
                    MouseState mouse = Mouse.GetState();
                    if (mouse.LeftButton == ButtonState.Pressed && WaitTime == 0)
                    {
                        CurrentPage--;
                        WaitTime = 30;
                        UpdateCurrentPage();
                    }
                }
            }

            base.Update(gameTime);
        }

        private bool PointedAtDown = false;
        private bool PointedAtUp = false;
        private int WaitTime = 0;

        public override void Draw(GameTime gameTime)
        {
            // Arrows are drawn only when there is more than one page.
            if (MaxPage > 0)
            {
                aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                if (!PointedAtDown)
                {
                    // An arrow not under the pointer is drawn at alpha 125; the one under the
                    // pointer is drawn at full white.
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

            base.Draw(gameTime);
        }
    }
}
