/*
 * Shows a full-width strip of picture buttons that pages through a list of texture paths. On the
 * first Update it creates as many square slot buttons as fit between the two arrow zones and fixes
 * that count as the page size. UpdateCurrentPage then loads the current page's slice of TextList
 * into the slots and hides the unused ones. Each Update slides the strip back up after it was
 * hidden, reports a clicked slot in ItemClicked, and turns pages from the arrow zones. Draw
 * renders those arrows only when there is more than one page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Meridian___New_World.Engine.GUI
{
    public class GUI_PictureList : GUI_Element
    {
        /// <summary>
        /// Slot buttons, one per visible position, created once and reused for every page, so an
        /// index here is a position on the page, not in TextList.
        /// </summary>
        public List<GUI_SqrButton> ListItems = new List<GUI_SqrButton>();
        /// <summary>
        /// Texture paths for all items; an item's index here is its index in the whole list.
        /// </summary>
        public List<string> TextList = new List<string>();
        /// <summary>
        /// Tooltips by item index; AddTaggedItem adds no entry here, so this list can be shorter
        /// than TextList.
        /// </summary>
        public List<string> TooltipList = new List<string>();
        /// <summary>
        /// Tags by item index, filled only by AddTaggedItem.
        /// </summary>
        public List<string> ItemTags = new List<string>();

        public int CurrentPage = 0;
        /// <summary>
        /// Number of slot buttons, which is the page size once DoneBtns is set.
        /// </summary>
        public int PageContains = 0;
        public int MaxPage = 0;

        /// <summary>
        /// Set after the first Update has created all slots; until then MaxPage is not computed.
        /// </summary>
        bool DoneBtns = false;

        public Texture2D Up, Down, Button;
        public int ItemClicked = -1;

        bool PointedAtDown = false;
        bool PointedAtUp = false;
        /// <summary>
        /// Frames left before another arrow click may turn the page.
        /// </summary>
        int WaitTime = 0;

        /// <summary>
        /// Home Y position the strip slides back to after being hidden.
        /// </summary>
        float OriginalPosY = 0;

        public GUI_PictureList(Game game, Main aMain, Vector2 aPos)
            : base(game, aMain, aPos)
        {
            this.UpdateOrder = 1;

            OriginalPosY = aPos.Y;
        }

        bool AddButton()
        {
            int Height = GraphicsDevice.Viewport.Height;

            // Adds a slot only while its left edge stays left of the right arrow zone. With Pos.X
            // 0 and an 800-pixel viewport, 56 + 70n < 744 holds for n up to 9, which gives 10
            // slots.
            if (Pos.X + 16 + 40 + (70 * ListItems.Count) < Pos.X + Size.X - 16 - 40)
            {
                GUI_SqrButton Button = new GUI_SqrButton(Game, aMain, new Vector2(Pos.X + 16 + 40 + (70 * ListItems.Count), Pos.Y + 10), "NONE");
                {
                    Button.Initialize();

                    // Lower UpdateOrder makes XNA update the slots before this list, so their
                    // Clicked flags are already set when Update reads them; the higher DrawOrder
                    // draws them on top.
                    Button.UpdateOrder = UpdateOrder - 1;
                    Button.DrawOrder = DrawOrder + 1;

                    Button.AllowedMovement = true;
                    // Starts hidden; Update shows only slots whose TextureIsOn is set.
                    Button.Visible = false;

                    Game.Components.Add(Button);
                };

                ListItems.Add(Button);

                PageContains++;

                return true;
            }
                      
            return false;
        }

        void UpdateCurrentPage()
        {
            // First item index on this page; page 1 with 10 slots starts at item 10.
            int Start = CurrentPage * PageContains;

            foreach (GUI_SqrButton btn in ListItems)
            {
                if (Start < TextList.Count)
                {
                    btn.LoadBtnTexture(TextList[Start]);
                    btn.ToolTip = Start < TooltipList.Count ? TooltipList[Start] : "NONE";
                }

                // Slots past the end of the list are cleared so Update keeps them hidden.
                if (Start >= TextList.Count)
                {
                    btn.Visible = false;
                    btn.TextureIsOn = false;
                    btn.ToolTip = "NONE";
                }

                Start++;
            }

            if (DoneBtns && PageContains > 0)
            {
                // Only computed once the slot count is final, so PageContains is never a partial
                // count here; with items not above one page MaxPage is 0.
                MaxPage = (TextList.Count - 1) / PageContains;
                // With 25 items and 10 slots MaxPage is 24 / 10 = 2; with no items, -1 / 10
                // truncates to 0. Removing items can leave CurrentPage past the last page, so it
                // is clamped and the page reloaded, and the recursive call stops because
                // CurrentPage then equals MaxPage.
                if (CurrentPage > MaxPage)
                {
                    CurrentPage = MaxPage;
                    UpdateCurrentPage();
                }
            }
        }

        public void AddItem(string aTexturePath, string aToolTip)
        {
            // Each add refreshes the slots, so a new item shows at once if it falls on the current
            // page.
            TextList.Add(aTexturePath);
            TooltipList.Add(aToolTip);

            UpdateCurrentPage();
        }

        public void AddTaggedItem(string aTexturePath, string aTag)
        {
            TextList.Add(aTexturePath);
            ItemTags.Add(aTag);

            UpdateCurrentPage();
        }

        /// <summary>
        /// ID is an index into the whole list; List.RemoveAt throws if it is out of range for
        /// TextList.
        /// </summary>
        public void RemoveItem(int ID)
        {
            // TooltipList and ItemTags can be shorter than TextList, so each drops the entry only
            // when it has one at this index.
            TextList.RemoveAt(ID);
            if (ID < TooltipList.Count)
                TooltipList.RemoveAt(ID);
            if (ID < ItemTags.Count)
                ItemTags.RemoveAt(ID);

            UpdateCurrentPage();
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            Button = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\SqrButton");

            Up = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Left");
            Down = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Right");

            LoadTex("Textures\\GUI\\Window\\WindowCenter", "Textures\\GUI\\Window\\WindowCenter");

            // This size decides how many slots the first Update creates, so content must be loaded
            // before that Update.
            Size.X = GraphicsDevice.Viewport.Width;
            Size.Y = 80;  

            base.LoadContent();
        }

        protected override void UnloadContent()
        {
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
                // Creates slots until none fit; DoneBtns is still false, so these refreshes fill
                // textures but leave MaxPage alone.
                while (AddButton())
                {
                    UpdateCurrentPage();
                }
            }

            if(!DoneBtns)
            {
                // Marks the slot count final and refreshes once more so MaxPage is computed from
                // it.
                DoneBtns = true;
                UpdateCurrentPage();
            }

            if (!Visible)
            {
                // While hidden, the strip and its slots are parked at the bottom edge of the
                // viewport, which is where the slide-in below starts from.
                Pos.Y = GraphicsDevice.Viewport.Height;        
            }

            // Reset every frame, so a click is reported for one Update only, as the slot index
            // rather than the item index.
            ItemClicked = -1;

            //Check if we clicked a item
            for (int i = 0; i < ListItems.Count; i++)
            {
                if (ListItems[i].TextureIsOn)
                {
                    ListItems[i].Visible = Visible;
                }

                if (!Visible)
                {
                    ListItems[i].Pos.Y = GraphicsDevice.Viewport.Height;
                }

                if(ListItems[i].Clicked)
                {
                    ItemClicked = i;
                    // Consumes the button's click so it is not reported again next frame.
                    ListItems[i].Clicked = false;
                }
            }

            if (Visible)
            {
                // Moves up 4 pixels per frame until back at its home Y, pulling along any slot
                // that sits lower than 10 pixels below the strip's top.
                if (Pos.Y > OriginalPosY)
                {
                    Pos.Y -= 4;

                    for (int i = 0; i < ListItems.Count; i++)
                    {
                        if (ListItems[i].Pos.Y > Pos.Y + 10)
                        {
                            ListItems[i].Pos.Y = Pos.Y + 10;
                        }
                    }
                }

                if (WaitTime > 0)
                    WaitTime--;

                PointedAtDown = false;
                // Right arrow hit zone is 32 pixels wide, starting 35 from the right edge, and
                // Size.Y - 32 tall (48 with the height of 80) from 10 below the top. Hover stays
                // off during the cooldown, so the arrow draws dimmed then.
                if (WaitTime == 0 && aMain.MX > Pos.X + Size.X - 35 && aMain.MX < (Pos.X + Size.X - 35) + 32 && aMain.MY > Pos.Y + 10 && aMain.MY < (Pos.Y + 10) + Size.Y - 32)
                {
                    PointedAtDown = true;
                }

                PointedAtUp = false;
                if (WaitTime == 0 && aMain.MX > Pos.X + 16 && aMain.MX < (Pos.X + 16) + 32 && aMain.MY > Pos.Y + 10 && aMain.MY < (Pos.Y + 10) + Size.Y - 32)
                {
                    PointedAtUp = true;
                }

                // A page turn needs the left button held over an arrow; WaitTime of 30 frames
                // spaces the repeats while it stays held.
                if (CurrentPage + 1 <= MaxPage)
                {
                    if (PointedAtDown)
                    {
                        MouseState mouse = Mouse.GetState();

                        if (mouse.LeftButton == ButtonState.Pressed && WaitTime == 0)
                        {
                            CurrentPage++;
                            WaitTime = 30;

                            UpdateCurrentPage();
                        }
                    }
                }

                if (CurrentPage > 0)
                {
                    if (PointedAtUp)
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
            }

            base.Update(gameTime);
        }
    
        public void DrawToolTips()
        {
            foreach (GUI_SqrButton btn in ListItems)
            {
                btn.DrawToolTip();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // Arrows are drawn only when more than one page exists; hovered arrows draw opaque,
            // the others at alpha 125.
            if (MaxPage > 0)
            {
                aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

                if (!PointedAtDown)
                {
                    aMain.spriteBatch.Draw(Button, new Rectangle((int)Pos.X + (int)Size.X - 35, (int)Pos.Y + 16, 32, (int)Size.Y - 32), new Color(255, 255, 255, 125));
                    aMain.spriteBatch.Draw(Down, new Rectangle((int)Pos.X + (int)Size.X - 35 + 4, (int)Pos.Y + 27, 24, 24), new Color(255, 255, 255, 125));
                }
                if (PointedAtDown)
                {
                    aMain.spriteBatch.Draw(Button, new Rectangle((int)Pos.X + (int)Size.X - 35, (int)Pos.Y + 16, 32, (int)Size.Y - 32), Color.White);
                    aMain.spriteBatch.Draw(Down, new Rectangle((int)Pos.X + (int)Size.X - 35 + 4, (int)Pos.Y + 27, 24, 24), Color.White);
                }

                if (!PointedAtUp)
                {
                    aMain.spriteBatch.Draw(Button, new Rectangle((int)Pos.X + 25, (int)Pos.Y + 16, 32, (int)Size.Y - 32), new Color(255, 255, 255, 125));
                    aMain.spriteBatch.Draw(Up, new Rectangle((int)Pos.X + 25 + 4, (int)Pos.Y + 27, 24, 24), new Color(255, 255, 255, 125));
                }
                if (PointedAtUp)
                {
                    aMain.spriteBatch.Draw(Button, new Rectangle((int)Pos.X + 25, (int)Pos.Y + 16, 32, (int)Size.Y - 32), Color.White);
                    aMain.spriteBatch.Draw(Up, new Rectangle((int)Pos.X + 25 + 4, (int)Pos.Y + 27, 24, 24), Color.White);
                }
            
                aMain.spriteBatch.End();
            }

            base.Draw(gameTime);
        }
    }
}
