/*
 * Shows a list of strings one page at a time on Button components that it creates itself, with
 * arrow strips at the panel's top and bottom. On the first Update it adds as many buttons to
 * Game.Components as fit its height, and RefreshButtons copies the current page of Lines into
 * their Text. Lines added before that are stored and reach the buttons once they exist. Each
 * Update reports a clicked slot through SelectedIndex. While visible, it also handles arrow hover
 * and paging with a 30-update delay.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

public sealed class PagedListPanel : ImageButton
{
    public List<Button> Items = new List<Button>();
    public List<string> Lines = new List<string>();
    public List<string> Descriptions = new List<string>();

    /// <summary>
    /// Slot i shows Lines[PageIndex * VisibleSlots + i].
    /// </summary>
    public int PageIndex = 0;
    /// <summary>
    /// Counts the buttons created, one per successful CreateNextButton call.
    /// </summary>
    public int VisibleSlots = 0;
    public int PageCount = 0;

    public Texture2D UpArrowTexture;
    public Texture2D DownArrowTexture;
    public Texture2D ButtonBackgroundTexture;

    private bool _mInitialCreation = false;
    private bool _mDownArrowHovered = false;
    private bool _mUpArrowHovered = false;

    /// <summary>
    /// Delay after which to continue scrolling, set after button is presed;
    /// </summary>
    private int _mScrollingDelay = 0;

    /// <summary>
    /// This is the slot's position within Items, not within Lines.
    /// </summary>
    public int SelectedIndex = -1;

    public PagedListPanel(Game game, MapEditor Parent, Vector2 POS)
        : base(game, Parent, POS)
    {
        PageIndex = 0;
        PageCount = 0;

        UpdateOrder = 1;
    }

    private bool CreateNextButton()
    {
        // Position.Y cancels, so a button is added while 40 * Items.Count < Size.Y - 272. With
        // Size.Y 592 (a 720-pixel viewport) that allows 8 buttons, placed 50 pixels apart starting
        // 56 pixels below the top.
        if (Position.Y + 16 + 40 + 40 * Items.Count < Position.Y + Size.Y - 16 - 200)
        {
            Button bl;
            bl = new Button(Game, World, new Vector2(Position.X + 16, Position.Y + 16 + 40 + 50 * Items.Count));
            bl.Initialize();
            // A lower UpdateOrder makes XNA update the buttons before this panel, so a click's
            // WasClicked is already set when the panel's Update reads it that frame. The higher
            // DrawOrder draws the buttons over the panel.
            bl.UpdateOrder = UpdateOrder - 1;
            bl.DrawOrder = DrawOrder + 1;
            // Stays hidden until Update finds text longer than one character in it.
            bl.Visible = false;

            Game.Components.Add(bl);

            Items.Add(bl);
            VisibleSlots++;

            return true;
        }

        return false;
    }

    /// <summary>
    /// This method updates the buttons to represent the strings in the list of this button pager.
    /// </summary>
    private void RefreshButtons()
    {
        // Starts at the first line of the current page; for example, page 2 with 8 slots begins at
        // Lines[16].
        int i = PageIndex * VisibleSlots;

        foreach (Button bl in Items)
        {
            if (i < Lines.Count)
            {
                bl.Text = Lines[i];
            }

            // Slots past the end of Lines are hidden and reset, so a shorter last page shows only
            // its own lines.
            if (i >= Lines.Count)
            {
                bl.Visible = false;
                bl.Text = StringResolver.ResolveString(647240163);
            }

            i++;
        }

        if (_mInitialCreation)
        {
            if (Lines.Count > VisibleSlots)
            {
                PageCount = Lines.Count / VisibleSlots;
            }
        }
    }

    //--Public methods

    public void AddLine(string str)
    {
        Lines.Add(str);

        RefreshButtons();
    }

    public void AddLinePair(string str, string toolTipText)
    {
        Lines.Add(str);
        Descriptions.Add(toolTipText);

        RefreshButtons();
    }

    public void RemoveLine(int index)
    {
        Lines.RemoveAt(index);

        RefreshButtons();
    }

    //--Overridden methods

    public override void Initialize()
    {
        base.Initialize();
    }

    protected override void LoadContent()
    {
        ButtonBackgroundTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647253543));

        UpArrowTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647254002));
        DownArrowTexture = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647253999));

        LoadTextures(StringResolver.ResolveString(647253966), StringResolver.ResolveString(647253966));

        // CreateNextButton, the arrow hit areas and the Draw rectangles are all computed from this
        // size.
        Size.X = 240;
        Size.Y = GraphicsDevice.Viewport.Height - 128;

        base.LoadContent();
    }

    protected override void UnloadContent()
    {
        int i = 0;
        for (i = 0; i < Items.Count; i++)
        {
            Items[i].Dispose();
        }

        Items.Clear();

        base.UnloadContent();
    }

    public override void Update(GameTime gameTime)
    {
        //---Initial Creation
        if (!_mInitialCreation)
        {
            // Refreshing after each new button gives that button its text at once.
            while (CreateNextButton())
            {
                RefreshButtons();
            }
        }

        if (!_mInitialCreation)
        {
            // The flag is set before this refresh so that RefreshButtons computes PageCount.
            _mInitialCreation = true;
            RefreshButtons();
        }

        //---Update selection

        SelectedIndex = -1;

        // SelectedIndex was reset to -1 above, so a click is reported only in the Update that sees
        // it. Clearing WasClicked stops it repeating, and if several buttons report a click, the
        // highest index wins.
        int i = 0;
        for (i = 0; i < Items.Count; i++)
        {
            // Only slots whose text is longer than one character follow the panel's Visible flag;
            // the others stay as RefreshButtons left them.
            if (Items[i].Text.Length > 1)
            {
                Items[i].Visible = Visible;
            }

            if (Items[i].WasClicked == true)
            {
                SelectedIndex = i;
                Items[i].WasClicked = false;
            }
        }

        if (Visible)
        {
            //--We have a little wait before allowing another scroll after scrolling
            if (_mScrollingDelay > 0)
            {
                _mScrollingDelay--;
            }

            //--Update mouse-over
            _mDownArrowHovered = false;
            // Hover is tested only when no delay is pending, so both flags stay false and both
            // arrows draw dimmed during the wait. The down strip spans X from Position.X+16 to
            // Position.X+Size.X-16, and Y from 56 to 24 pixels above the bottom edge, matching its
            // rectangle in Draw.
            if (_mScrollingDelay == 0)
            {
                MouseState ms1 = Mouse.GetState();
                if (ms1.X > Position.X + 16)
                {
                    MouseState ms2 = Mouse.GetState();
                    if (ms2.X < Position.X + 16 + Size.X - 32)
                    {
                        MouseState ms3 = Mouse.GetState();
                        if (ms3.Y > Position.Y + Size.Y - 16 - 40)
                        {
                            MouseState ms4 = Mouse.GetState();
                            if (ms4.Y < Position.Y + Size.Y - 16 - 40 + 32)
                            {
                                _mDownArrowHovered = true;
                            }
                        }
                    }
                }
            }
            //--Update mouse-over
            _mUpArrowHovered = false;
            // The up strip uses the same X range, with Y from 16 to 48 pixels below the top.
            if (_mScrollingDelay == 0)
            {
                MouseState ms1 = Mouse.GetState();
                if (ms1.X > Position.X + 16)
                {
                    MouseState ms2 = Mouse.GetState();
                    if (ms2.X < Position.X + 16 + Size.X - 32)
                    {
                        MouseState ms3 = Mouse.GetState();
                        if (ms3.Y > Position.Y + 16)
                        {
                            MouseState ms4 = Mouse.GetState();
                            if (ms4.Y < Position.Y + 16 + 32)
                            {
                                _mUpArrowHovered = true;
                            }
                        }
                    }
                }
            }


            //--Down arrow

            if (PageIndex + 1 <= PageCount)
            {
                // Paging down is allowed while PageIndex is below PageCount. Holding the button
                // pages once, then again each time the 30-update delay counts back to 0.
                if (_mDownArrowHovered == true)
                {
                    MouseState ms4 = Mouse.GetState();
                    if (ms4.LeftButton == ButtonState.Pressed)
                    {
                        if (_mScrollingDelay == 0)
                        {
                            PageIndex++;

                            _mScrollingDelay = 30;

                            RefreshButtons();
                        }
                    }
                }
            }

            //--Up arrow

            if (PageIndex > 0)
            {
                // Paging up stops at page 0.
                if (_mUpArrowHovered == true)
                {
                    MouseState ms4 = Mouse.GetState();
                    if (ms4.LeftButton == ButtonState.Pressed)
                    {
                        if (_mScrollingDelay == 0)
                        {
                            PageIndex--;

                            _mScrollingDelay = 30;

                            RefreshButtons();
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

        // With PageCount 0 no arrows are drawn, though Update still tracks hover.
        if (PageCount > 0)
        {
            SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            //--Down arrow

            if (_mDownArrowHovered == false)
            {
                // Unhovered strips use alpha 125 and hovered ones full white. The 24 by 24 arrow
                // sits 4 pixels below the top of its 32-pixel strip.
                SpriteBatch.Draw(ButtonBackgroundTexture, new Rectangle((int)Position.X + 16, (int)Position.Y + (int)Size.Y - 16 - 40, (int)Size.X - 32, 32), new Color(255, 255, 255, 125));
                SpriteBatch.Draw(DownArrowTexture, new Rectangle((int)Position.X + 16 + ((int)Size.X - 32) / 2 - 8, (int)Position.Y + (int)Size.Y - 16 - 40 + 4, 24, 24), new Color(255, 255, 255, 125));
            }

            if (_mDownArrowHovered == true)
            {
                SpriteBatch.Draw(ButtonBackgroundTexture, new Rectangle((int)Position.X + 16, (int)Position.Y + (int)Size.Y - 16 - 40, (int)Size.X - 32, 32), Color.White);
                SpriteBatch.Draw(DownArrowTexture, new Rectangle((int)Position.X + 16 + ((int)Size.X - 32) / 2 - 8, (int)Position.Y + (int)Size.Y - 16 - 40 + 4, 24, 24), Color.White);
            }

            //--Up arrow

            if (_mUpArrowHovered == false)
            {
                SpriteBatch.Draw(ButtonBackgroundTexture, new Rectangle((int)Position.X + 16, (int)Position.Y + 16, (int)Size.X - 32, 32), new Color(255, 255, 255, 125));
                SpriteBatch.Draw(UpArrowTexture, new Rectangle((int)Position.X + 16 + ((int)Size.X - 32) / 2 - 8, (int)Position.Y + 16 + 4, 24, 24), new Color(255, 255, 255, 125));
            }

            if (_mUpArrowHovered == true)
            {
                SpriteBatch.Draw(ButtonBackgroundTexture, new Rectangle((int)Position.X + 16, (int)Position.Y + 16, (int)Size.X - 32, 32), Color.White);
                SpriteBatch.Draw(UpArrowTexture, new Rectangle((int)Position.X + 16 + ((int)Size.X - 32) / 2 - 8, (int)Position.Y + 16 + 4, 24, 24), Color.White);
            }

            SpriteBatch.End();
        }
    }
}
