#region Using Statements
using System;
using System.Collections.Generic;
#endregion
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

/// <summary>
/// Horizontal paged strip of icon buttons
/// </summary>
public sealed class HorizontalPager : ImageButton
{
    // Icon buttons
    public List<TooltipButton> Items = new List<TooltipButton>();
    public List<String> Titles = new List<string>();
    public List<string> Paths = new List<string>();
    public List<string> Subtitles = new List<string>();
    public int PageIndex;
    public int PageCount;
    public int SelectedIndex = -1;
    public int ItemsPerPage;
    // Scroll left texture
    public Texture2D LeftArrow;
    // Scroll right texture
    public Texture2D RightArrow;
    // Arrow background texture
    public Texture2D ButtonBackground;
    private bool Loaded;
    // Hover Check Variables
    private bool HoveringRight;
    private bool HoveringLeft;
    // Hover delay for buttons (So they're not hovered, like, every frame)
    private int HoverDelay;
    // Height the pager slides up to when visible
    private float RestingY;
    /// <summary>
    /// Constructor
    /// </summary>
    public HorizontalPager(Game Game, MapEditor World, Vector2 Position) : base(Game, World, Position)
    {
        UpdateOrder = 1;
        // The position passed in is where the strip rests; while hidden it is parked below the
        // screen and slides back up to here.
        RestingY = Position.Y;
    }
    /// <summary>
    /// Adds a button to the list if there is space available
    /// </summary>
    private bool AddButton()
    {
        // Verticality variable
        var Height = GraphicsDevice.Viewport.Height;
        // If there's space to store the data...
        if (Position.X + 16f + 40f + (70*Items.Count) < Position.X + Size.X - 16f - 80f)
        {
            // Create a new button
            TooltipButton Button;
            Items.Add(Button = new TooltipButton(Game, World,
                new Vector2(Position.X + 16f + 40f + (70*Items.Count), Position.Y + 10f),
                StringResolver.ResolveString(647253917)));
            // Initialize it
            Button.Initialize();
            // Set it's update order, draw order and visibility, add it as a game component
            Button.UpdateOrder = UpdateOrder - 1;
            Button.DrawOrder = DrawOrder + 1;
            // Buttons update before the strip and draw after it, so they appear above its
            // background.
            Button.AnimateBounce = true;
            Button.Visible = false;
            Game.Components.Add(Button);
            // Update all totals
            ItemsPerPage++;
            // Continue the 'loop'
            return true;
        }
        // If not, stop
        return false;
    }
    /// <summary>
    /// Updates the button page given our modified scroll value
    /// </summary>
    public void RefreshEntries()
    {
        // Scroll is equal to the current scroll index * how many buttons we allow per page
        var Scroll = PageIndex*ItemsPerPage;
        // Loop through the buttons...
        foreach (var B in Items)
        {
            // As long as we don't go out of bounds on the arrays...
            if (Scroll < Titles.Count)
            {
                // Set everything off that button's array value
                B.LoadIcon(Titles[Scroll]);
                // Paths is indexed the same as Titles, so every entry shown needs a path at the
                // same index.
                B.TooltipText = Paths[Scroll];
            }
            // Otherwise...
            if (Scroll >= Titles.Count)
            {
                // Hide them
                B.Visible = false;
                // Clearing HasIcon keeps Update from showing the button again, because only
                // buttons with an icon are made visible.
                B.HasIcon = false;
                // Set their texts to be nothing
                B.TooltipText = StringResolver.ResolveString(647253917);
            }
            // Increment the scroll
            Scroll++;
        }
        // Once loaded, if there are more entries than buttons...
        if (Loaded && (Titles.Count > ItemsPerPage))
        {
            // Set the page count to the amount / total per page
            PageCount = Titles.Count/ItemsPerPage;
        }
    }
    #region Button Setup
    /// <summary>
    /// Adds an entry with a given title and path
    /// </summary>
    public void AddEntry(string Title, string Path)
    {
        Titles.Add(Title);
        Paths.Add(Path);
        RefreshEntries();
    }
    /// <summary>
    /// Adds an entry with a given title and subtitle
    /// </summary>
    public void AddSubtitledEntry(string Title, string Subtitle)
    {
        Titles.Add(Title);
        // Paths grows with Titles so both stay indexed alike; the subtitle serves as the tooltip.
        Paths.Add(Subtitle);
        Subtitles.Add(Subtitle);
        RefreshEntries();
    }
    /// <summary>
    /// Removes the title at a given index
    /// </summary>
    public void RemoveEntryAt(int I)
    {
        Titles.RemoveAt(I);
        Paths.RemoveAt(I);
        RefreshEntries();
    }
    #endregion
    #region Main Methods
    public override void Initialize()
    {
        base.Initialize();
    }
    protected override void LoadContent()
    {
        ButtonBackground = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647253896));
        LeftArrow = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647250028));
        RightArrow = Game.Content.Load<Texture2D>(StringResolver.ResolveString(647249995));
        LoadTextures(StringResolver.ResolveString(647253689), StringResolver.ResolveString(647253689));
        // Set the size of the strip
        Size.X = GraphicsDevice.Viewport.Width;
        Size.Y = 80f;
        base.LoadContent();
    }
    protected override void UnloadContent()
    {
        // Unload all buttons
        for (var I = 0; I < Items.Count; I++)
        {
            // Dispose of them
            Items[I].Dispose();
        }
        // Clear button list
        Items.Clear();
        base.UnloadContent();
    }
    public override void Update(GameTime GameTime)
    {
        // If this is not loaded, load it
        if (!Loaded)
        {
            // Buttons are made on the first Update, after LoadContent has set the strip's width.
            while (AddButton())
            {
                RefreshEntries();
            }
        }
        if (!Loaded)
        {
            Loaded = true;
            // One last refresh after Loaded is set lets PageCount use the final ItemsPerPage.
            RefreshEntries();
        }
        // While hidden, keep the strip below the screen
        if (!Visible)
        {
            // While hidden, the strip and its buttons sit at the viewport's bottom edge, so
            // showing them again makes them slide up.
            Position.Y = GraphicsDevice.Viewport.Height;
        }
        // Reset the selection
        SelectedIndex = -1;
        for (var I = 0; I < Items.Count; I++)
        {
            if (Items[I].HasIcon)
            {
                Items[I].Visible = Visible;
            }
            if (!Visible)
            {
                Items[I].Position.Y = GraphicsDevice.Viewport.Height;
            }
            if (Items[I].WasClicked)
            {
                // SelectedIndex is the button slot clicked this frame, not the entry index; add
                // PageIndex times ItemsPerPage to find the entry.
                SelectedIndex = I;
                Items[I].WasClicked = false;
            }
        }
        if (Visible)
        {
            // Slide up until the resting height is reached
            if (Position.Y > RestingY)
            {
                // The strip rises 4 pixels per Update and may step past RestingY by up to 3 pixels
                // when the distance isn't a multiple of 4.
                Position.Y -= 4f;
                for (var I = 0; I < Items.Count; I++)
                {
                    // Buttons are held 10 pixels below the strip's top, so they rise with it and
                    // never sit lower.
                    if (Items[I].Position.Y > Position.Y + 10f)
                    {
                        Items[I].Position.Y = Position.Y + 10f;
                    }
                }
            }
            // If we are still able to hover before hitting the hover delay...
            if (HoverDelay > 0)
            {
                // Decrement it
                HoverDelay--;
            }
            // Reset hovering and say that we are not hovering over the right button
            HoveringRight = false;
            // If we're hovering over that button...
            if (HoverDelay == 0 &&
                Mouse.GetState().X > Position.X + Size.X - 35f &&
                Mouse.GetState().X < Position.X + Size.X - 35f + 32f &&
                Mouse.GetState().Y > Position.Y + 10f &&
                Mouse.GetState().Y < Position.Y + 10f + Size.Y - 32f)
            {
                HoveringRight = true;
            }
            // Reset hovering and say that we are not hovering over the left button
            HoveringLeft = false;
            // If we're hovering over that button...
            if (HoverDelay == 0 &&
                Mouse.GetState().X > Position.X + 16f &&
                Mouse.GetState().X < Position.X + 16f + 32f &&
                Mouse.GetState().Y > Position.Y + 10f &&
                Mouse.GetState().Y < Position.Y + 10f + Size.Y - 32f)
            {
                HoveringLeft = true;
            }
            // If the scroll is within range of the arrays and we're hovering over it...
            if ((PageIndex + 1 <= PageCount) && HoveringRight)
            {
                // If we are not hover delaying and we are clicking on that button...
                if (Mouse.GetState().LeftButton == ButtonState.Pressed && HoverDelay == 0)
                {
                    // Increment the scroll
                    PageIndex++;
                    // Reset the hover delay
                    HoverDelay = 30;
                    // Deselect the buttons
                    foreach (var B in Items)
                    {
                        B.IsSelected = false;
                    }
                    // Update the buttons
                    RefreshEntries();
                }
            }
            // If the scroll is within range of the arrays and we're hovering over it...
            if (PageIndex > 0 && HoveringLeft)
            {
                // If we are not hover delaying and we are clicking it...
                if (Mouse.GetState().LeftButton == ButtonState.Pressed && HoverDelay == 0)
                {
                    // Decrement scroll
                    PageIndex--;
                    // Add some hover delay for spam prevention
                    HoverDelay = 30;
                    // Deselect the buttons
                    foreach (var B in Items)
                    {
                        B.IsSelected = false;
                    }
                    // Update the buttons
                    RefreshEntries();
                }
            }
        }
        base.Update(GameTime);
    }
    /// <summary>
    /// Draws the tooltips of all buttons
    /// </summary>
    public void ApplyEntries()
    {
        // Tooltips are drawn in a separate call so callers can draw them after everything else and
        // keep them on top.
        foreach (var B in Items)
        {
            B.DrawTooltip();
        }
    }
    public override void Draw(GameTime GameTime)
    {
        base.Draw(GameTime);
        // Arrows are drawn only when there is more than one page.
        if (PageCount > 0)
        {
            SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            // If we're not hovering on the right button...
            if (!HoveringRight)
            {
                SpriteBatch.Draw(ButtonBackground,
                    new Rectangle((int)Position.X + (int)Size.X - 35, (int)Position.Y + 16, 32, (int)Size.Y - 32),
                    new Color(255, 255, 255, 125));
                SpriteBatch.Draw(RightArrow,
                    new Rectangle((int)Position.X + (int)Size.X - 35 + 4, (int)Position.Y + 27, 24, 24),
                    new Color(255, 255, 255, 125));
            }
            if (HoveringRight)
            {
                SpriteBatch.Draw(ButtonBackground,
                    new Rectangle((int)Position.X + (int)Size.X - 35, (int)Position.Y + 16, 32, (int)Size.Y - 32),
                    Color.White);
                SpriteBatch.Draw(RightArrow,
                    new Rectangle((int)Position.X + (int)Size.X - 35 + 4, (int)Position.Y + 27, 24, 24),
                    Color.White);
            }
            // If we're not hovering on the left button...
            if (!HoveringLeft)
            {
                SpriteBatch.Draw(ButtonBackground,
                    new Rectangle((int)Position.X + 25, (int)Position.Y + 16, 32, (int)Size.Y - 32),
                    new Color(255, 255, 255, 125));
                SpriteBatch.Draw(LeftArrow,
                    new Rectangle((int)Position.X + 25 + 4, (int)Position.Y + 27, 24, 24),
                    new Color(255, 255, 255, 125));
            }
            if (HoveringLeft)
            {
                SpriteBatch.Draw(ButtonBackground,
                    new Rectangle((int)Position.X + 25, (int)Position.Y + 16, 32, (int)Size.Y - 32),
                    Color.White);
                SpriteBatch.Draw(LeftArrow,
                    new Rectangle((int)Position.X + 25 + 4, (int)Position.Y + 27, 24, 24),
                    Color.White);
            }
            SpriteBatch.End();
        }
    }
    #endregion
}
