#region Using Statements
using System;
using System.Collections.Generic;
#endregion
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using System.IO;

/// <summary>
/// File Explorer
/// </summary>
public sealed class FileBrowser : ImageButton
{
    public List<Button> FileEntries = new List<Button>();
    public List<string> Titles = new List<string>();
    public List<string> Targets = new List<string>();
    public int PageIndex;
    public int PageCount;
    public int SelectedIndex = -1;
    public int ItemsPerPage;
    public Texture2D UpArrow;
    public Texture2D DownArrow;
    public Texture2D ButtonBackground;
    private bool Loaded;
    private string Path;
    public string SelectedName;
    public string SelectedPath;
    private string SearchFor;
    // Hovering on the down arrow variable
    private bool HoveringDown;
    // Hovering on the up arrow variable
    private bool HoveringUp;
    // Delay for the scroll buttons, so you don't need to press next/prev 15 times if you need to scroll that many times
    private int HoverDelay;
    /// <summary>
    /// Constructor
    /// </summary>
    public FileBrowser(Game Game, MapEditor World, Vector2 Position, string SearchString) : base(Game, World, Position)
    {
        UpdateOrder = 1;
        SearchFor = SearchString;
        SelectedPath = StringResolver.ResolveString(647253822);
        Refresh(AppContext.BaseDirectory);
    }
    #region Buttons
    /// <summary>
    /// Adds a button to the 'buttons' list if there is space available
    /// </summary>
    private bool AddButton()
    {
        // Position.Y appears on both sides of the test, so the count depends only on Size.Y; each
        // row takes 50 pixels, as new buttons are placed 50 apart.
        var Height = GraphicsDevice.Viewport.Height;
        // Is there enough space to care about adding a button?
        if (Position.Y + 16f + 40f + (50*FileEntries.Count) < Position.Y + Size.Y - 120f - 160f)
        {
            // Add a button
            Button Button;
            // Each button sits 50 pixels below the last, starting 56 pixels under the panel's top
            // edge.
            FileEntries.Add(Button = new Button(Game, World,
                new Vector2(Position.X + 16f, Position.Y + 16f + 40f + (50*FileEntries.Count))));
            // Initialize it
            Button.Initialize();
            // Set it up on the update order (draw as well), set it invisible, and toss it on the update list
            Button.UpdateOrder = UpdateOrder - 1;
            Button.DrawOrder = DrawOrder + 1;
            Button.Visible = false;
            Game.Components.Add(Button);
            // Update the total amounts
            ItemsPerPage++;
            // Reloop
            return true;
        }
        // If not, we're done! Stop!
        return false;
    }
    #endregion
    #region Refresh Method and Button Updater
    /// <summary>
    /// Refreshes the data of the file explorer to the specified path
    /// </summary>
    private void Refresh(string Path)
    {
        // Clear the file buttons of data
        ClearEntries();
        // Reset antis
        PageIndex = 0;
        // PageCount is zeroed here but only recalculated when there are more titles than buttons,
        // so a short folder leaves the arrows hidden.
        PageCount = 0;
        this.Path = Path;
        // Add dirs and files; a folder that may not be read lists none, leaving the up-one entry
        var Directories = new string[0];
        var Files = new string[0];
        try
        {
            Directories = System.IO.Directory.GetDirectories(Path);
            // The file search pattern is a resolved prefix joined to SearchFor, so SearchFor only
            // needs the extension or suffix part.
            Files = System.IO.Directory.GetFiles(Path, StringResolver.ResolveString(647253798) + SearchFor);
        }
        catch (UnauthorizedAccessException)
        {
        }
        // GetParent returns null at a drive root, so reading FullName throws there and the catch
        // skips adding the up-one entry.
        try
        {
            // Is the current path not ROOT?
            // Discover the 'parent directory' by going up one
            var Parent = System.IO.Directory.GetParent(this.Path).FullName;
            // Add the up one button
            AddEntry(StringResolver.ResolveString(647253807), StringResolver.ResolveString(647253807));
        }
        catch
        {
            // ignored
        }
        for (var I = 0; I < Directories.Length; I++)
        {
            var Name = new DirectoryInfo(Directories[I]).Name;
            var ShortenedName = Name;
            if (ShortenedName.Length > 15)
            {
                // Names over 15 characters are cut to their first 15 and given a resolved suffix;
                // a 20-character name keeps 15 and drops 5.
                ShortenedName = ShortenedName.Remove(15, ShortenedName.Length - 15) + StringResolver.ResolveString(647253784);
            }
            // The button shows a decorated, shortened title while Targets keeps the full folder
            // name that navigation later joins to Path.
            AddEntry(StringResolver.ResolveString(647253762) + ShortenedName + StringResolver.ResolveString(647253770), Name);
        }
        for (var I = 0; I < Files.Length; I++)
        {
            var Name = new FileInfo(Files[I]).Name;
            var ShortenedName = Name;
            if (ShortenedName.Length > 15)
            {
                ShortenedName = ShortenedName.Remove(15, ShortenedName.Length - 15) + StringResolver.ResolveString(647253784);
            }
            AddEntry(ShortenedName, Name);
        }
    }
    /// <summary>
    /// Adds a title without an actual name
    /// </summary>
    public void AddTitle(string ButtonName)
    {
        // Targets takes an empty name, so both lists stay in step.
        Titles.Add(ButtonName);
        Targets.Add(string.Empty);
        // Update the file buttons
        Update_FileButtons();
    }
    /// <summary>
    /// Adds a button with a given name and actual name
    /// </summary>
    public void AddEntry(string ButtonName, string ActualName)
    {
        // Add the passed params to the matching lists
        Titles.Add(ButtonName);
        // Titles and Targets must stay the same length and in step, because Update_FileButtons
        // reads Targets at every index it reads from Titles.
        Targets.Add(ActualName);
        // Update the file buttons
        Update_FileButtons();
    }
    /// <summary>
    /// Removes the button name at a given index
    /// </summary>
    public void RemoveEntryAt(int I)
    {
        // Remove the Index! It's perfect for removing a single index!
        Titles.RemoveAt(I);
        Targets.RemoveAt(I);
        // Update the file buttons
        Update_FileButtons();
    }
    /// <summary>
    /// Clears all button data
    /// </summary>
    public void ClearEntries()
    {
        // Clear both lists of all data...
        Titles.Clear();
        Targets.Clear();
        // Update the file buttons
        Update_FileButtons();
    }
    /// <summary>
    /// Updates the file button data based on the current scrolling position
    /// </summary>
    private void Update_FileButtons()
    {
        // Scroll * Total = starting index
        var Scroll = PageIndex*ItemsPerPage;
        // Loop through all of the buttons...
        foreach (var B in FileEntries)
        {
            // As long as we don't go out of range in the array...
            if (Scroll < Titles.Count)
            {
                // Set the button names and real names
                B.Text = Titles[Scroll];
                B.Hint = Targets[Scroll];
            }
            // If we are going out of bounds with the array...
            if (Scroll >= Titles.Count)
            {
                // Hide the button
                B.Visible = false;
                // Set its text to nothing
                B.Text = StringResolver.ResolveString(647240163);
                B.Hint = StringResolver.ResolveString(647240163);
            }
            // Increment scrolling variable
            Scroll++;
        }
        // Once loaded, if the arrays are of size more than our buttons...
        if (Loaded && (Titles.Count > ItemsPerPage))
        {
            // Set the scroll size (how far we are allowed to scroll)
            PageCount = Titles.Count/ItemsPerPage;
        }
    }
    #endregion
    #region Main Methods
    public override void Initialize()
    {
        base.Initialize();
    }
    protected override void LoadContent()
    {
        ButtonBackground = Game.Content.Load<Texture2D>(@"Images\Variables\Views\BrightBox");
        UpArrow = Game.Content.Load<Texture2D>(@"Images\Variables\Views\UpArrow");
        DownArrow = Game.Content.Load<Texture2D>(@"Images\Variables\Views\DownArrow");
        LoadTextures(StringResolver.ResolveString(647253966), StringResolver.ResolveString(647253966));
        // Set the sizes of the viewer
        Size.X = 350;
        Size.Y = GraphicsDevice.Viewport.Height;
        base.LoadContent();
    }
    protected override void UnloadContent()
    {
        // Loop through and Dispose of all file buttons
        for (var I = 0; I < FileEntries.Count; I++)
        {
            FileEntries[I].Dispose();
        }
        FileEntries.Clear();
        base.UnloadContent();
    }
    public override void Update(GameTime GameTime)
    {
        // If this is not loaded, load it
        if (!Loaded)
        {
            // Buttons are created on the first Update rather than in LoadContent, after Size has
            // been set from the viewport.
            while (AddButton())
            {
                Update_FileButtons();
            }
        }
        if (!Loaded)
        {
            Loaded = true;
            // One last refresh after Loaded is set lets PageCount be calculated now that
            // ItemsPerPage is final.
            Update_FileButtons();
        }
        // Reset the selection
        SelectedIndex = -1;
        // Loop through and update all file buttons
        for (var I = 0; I < FileEntries.Count; I++)
        {
            FileEntries[I].Update(GameTime);
            if (FileEntries[I].Text.Length > 1)
            {
                FileEntries[I].Visible = Visible;
            }
            if (!FileEntries[I].WasClicked) continue;
            SelectedIndex = I;
            FileEntries[I].WasClicked = false;
            // Set the result back to default each time
            SelectedPath = StringResolver.ResolveString(647253822);
            // At most one action runs per click; the flag stops a folder change from being treated
            // as a file selection inside the new Path.
            var QueuedRefresh = false;
            // The up-one entry is recognised by its displayed text, so no folder may be shown with
            // that same text.
            if (FileEntries[I].Text == StringResolver.ResolveString(647253807))
            {
                // Get the parent from the directory path
                var Parent = System.IO.Directory.GetParent(Path).FullName;
                // Refresh to the parent dir
                Refresh(Parent);
                // Set refresh queue to true
                QueuedRefresh = true;
            }
            // If the file does not exist and the directory exists as required...
            if (!File.Exists(Path + "/" + FileEntries[I].Hint) &&
                Directory.Exists(Path + "/" + FileEntries[I].Hint) && !QueuedRefresh)
            {
                // ... get the button's name and refresh to that dir
                Refresh(Path + "/" + FileEntries[I].Hint);
                // set refresh queue to true
                QueuedRefresh = true;
            }
            // If the file _does_ exist and we have not queued a refresh...
            if (File.Exists(Path + "/" + FileEntries[I].Hint) && !QueuedRefresh)
            {
                // Set the result to the value of the clicked button
                SelectedPath = Path + "/" + FileEntries[I].Hint;
                SelectedName = FileEntries[I].Hint;
                // Choosing a file hides the panel; callers read SelectedPath and SelectedName once
                // Visible turns false.
                Visible = false;
            }
        }
        if (Visible)
        {
            // Decrement hover delay
            if (HoverDelay > 0)
            {
                // HoverDelay counts Update calls, so 30 is about half a second at 60 updates per
                // second.
                HoverDelay--;
            }
            // Reset hovering -- check if hovering on down button
            HoveringDown = false;
            // Both hover checks also require HoverDelay to be zero, so arrows stop highlighting
            // during the delay after a page turn.
            if (HoverDelay == 0 &&
                (World.MouseX > Position.X + 16f) &&
                (World.MouseX < Position.X + 16f + Size.X - 32f) && 
                (World.MouseY > (Position.Y + Size.Y) - 16f - 40f) &&
                World.MouseY < (Position.Y + Size.Y) - 16f - 40f + 32f)
            {
                HoveringDown = true;
            }
            // Reset hovering -- check if hovering on up button
            HoveringUp = false;
            if (HoverDelay == 0 &&
                (World.MouseX > Position.X + 16f) &&
                World.MouseX < Position.X + 16f + Size.X - 32f && 
                World.MouseY > Position.Y + 16f &&
                World.MouseY < Position.Y + 16f + 32f)
            {
                HoveringUp = true;
            }
            // If the scroll size is bigger than or equal to our scroll and we're hovering on it...
            if (PageIndex + 1 <= PageCount && HoveringDown)
            {
                // Get state -- Left button click and our hover timeout is 0?
                var State = Mouse.GetState();
                if (State.LeftButton == ButtonState.Pressed && HoverDelay == 0)
                { 
                    // Increment scroll
                    PageIndex++;
                    // Set the hover delay so it does not instantly scroll a lot
                    HoverDelay = 30;
                    // Update the file buttons
                    Update_FileButtons();
                }
            }
            // If we can scroll at least one page up and we're hovering on it...
            if (PageIndex > 0 && HoveringUp)
            {
                // Get state -- Left button click and our hover timeout is 0?
                if (Mouse.GetState().LeftButton == ButtonState.Pressed && HoverDelay == 0)
                {
                    // Decrement scroll
                    PageIndex--;
                    // Set hover delay to prevent spamming
                    HoverDelay = 30;
                    // Update file buttons
                    Update_FileButtons();
                }
            }
        }
        base.Update(GameTime);
    }
    public override void Draw(GameTime GameTime)
    {
        base.Draw(GameTime);
        // The arrows are drawn only when there is more than one page to show.
        if (PageCount > 0)
        {
            World.Painter.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            // If we're not hovering on the down button...
            if (!HoveringDown)
            {
                // Draw the dark arrow bits
                World.Painter.Draw(ButtonBackground,
                    new Rectangle((int)Position.X + 16, 
                                  ((int)Position.Y + (int)Size.Y) - 16 - 40, 
                                  (int)Size.X - 32, 32), new Color(255, 255, 255, 125));
                World.Painter.Draw(DownArrow,
                    new Rectangle((int)Position.X + 16 + ((int)Size.X - 32)/2 - 8, 
                                  (int)Position.Y + (int)Size.Y - 16 - 40 + 4,
                                  24, 24),
                    new Color(255, 255, 255, 125));
            }
            // Otherwise...
            else
            {
                // Draw the light arrow bits
                World.Painter.Draw(ButtonBackground,
                    new Rectangle((int)Position.X + 16,
                                  (int)Position.Y + (int)Size.Y - 16 - 40, 
                                  (int)Size.X - 32, 32),
                    Color.White);
                World.Painter.Draw(DownArrow,
                    new Rectangle((int)Position.X + 16 + ((int)Size.X - 32)/2 - 8,
                                  (int)Position.Y + (int)Size.Y - 16 - 40 + 4,
                                  24, 24),
                    Color.White);
            }
            // If we're not hovering on the up button...
            if (!HoveringUp)
            {
                // Draw the darker arrows
                World.Painter.Draw(ButtonBackground,
                    new Rectangle((int)Position.X + 16, (int)Position.Y + 16, (int)Size.X - 32, 32),
                    new Color(255, 255, 255, 125));
                World.Painter.Draw(UpArrow,
                    new Rectangle((int)Position.X + 16 + ((int)Size.X - 32)/2 - 8, (int)Position.Y + 16 + 4,
                                  24, 24),
                    new Color(255, 255, 255, 125));
            }
            // Otherwise...
            if (HoveringUp)
            {
                // Draw the lighter arow bits
                World.Painter.Draw(ButtonBackground,
                    new Rectangle((int)Position.X + 16, (int)Position.Y + 16, (int)Size.X - 32, 32),
                    Color.White);
                World.Painter.Draw(UpArrow,
                    new Rectangle((int)Position.X + 16 + ((int)Size.X - 32)/2 - 8, (int)Position.Y + 16 + 4,
                                  24, 24),
                    Color.White);
            }
            World.Painter.End();
        }
    }
    #endregion
}
