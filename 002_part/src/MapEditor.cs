/*
 * Runs an XNA-framework game window that edits a 128 by 128 cell map rendered through the SunBurn
 * lighting system: terrain heights, a byte type per cell, placed models, entities, start markers
 * and rectangular waypoint regions. The constructor builds the renderer, scene interface and
 * camera, and LoadContent creates the remaining components, lights and grids. Update turns mouse
 * and keyboard input into edits. Before most edits it pushes a Tools.GetMapLines snapshot onto
 * UndoStack, and after them it calls RebuildBlockedGrid so later placement checks see the new
 * occupancy. Draw repaints two 128 by 128 render targets used as terrain overlay and overview,
 * renders the 3D frame, then draws menus, status text and cursor on top. The export methods turn
 * objects, markers and waypoint regions into count-prefixed line lists or text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Lights;
using SynapseGaming.LightingSystem.Shadows;

public sealed class MapEditor : Game
{
    //mouse cursor textures
    private Texture2D mouseback;
    private Texture2D mouseselect;
    private Texture2D mouseblank;

    //renders stuff
    public SunBurnCoreSystem CoreSystem;
    public FrameBuffers FrameBufferSet;
    public SplashScreenGameComponent SplashScreen;

    //the scene data wrapper
    public SceneState FrameState;

    //the scene manager provides foundation for display lists and management of rendered objects
    public SceneInterface SceneHost;

    //a content catalog which wraps a content manager
    public ContentRepository Repository;

    //environment data for handling post processing
    public SceneEnvironment Environment;

    //for the camera
    GraphicsDeviceManager graphics;

    private int backBufferWidth;
    private int backBufferHeight;
    /// <summary>
    /// Frame counter and seconds accumulator for UpdateFrameRate; FrameRate holds the count for the
    /// last whole second, which DisplayFrameRate shows.
    /// </summary>
    private int frames;
    private int FrameRate;
    private double elapsedSeconds;

    public MapRenderer MapView;
    public MapEditor2 Tools;
    public CameraController Camera;
    public bool isInputActive;
    public SpriteBatch Painter;
    public SpriteFont LabelFont;
    public Vector2 TextPosition;
    public MarkerCollection Markers;
    private TerrainComponent terrainComponent;
    /// <summary>
    /// In Update, a fresh click while this is set and DeleteMode is clear picks up a waypoint
    /// region instead of placing one; with DeleteMode it also switches the cursor texture in Draw.
    /// </summary>
    public bool selectMode;
    public int defaultIndex;
    public int brushWidth;
    public int brushHeight;
    /// <summary>
    /// Opened by OpenLog and closed by CloseLog; WriteLog needs OpenLog to have run first, or it
    /// has no writer to use.
    /// </summary>
    private StreamWriter swlog;
    /// <summary>
    /// The user's Personal folder; log files and the folder emptied by MyExceptionPublisher are
    /// built by appending resolved strings to it.
    /// </summary>
    public string AppDataPath;
    public int StatusCode;
    /// <summary>
    /// Turns on the click handling driven by ActiveToolId (markers, entities, single models) and
    /// forces brushWidth to 1 each frame.
    /// </summary>
    public bool SingleCellMode;
    public bool PrimaryPlacementEnabled;
    public bool SecondaryPlacementEnabled;
    /// <summary>
    /// Turns on cell-type painting with paintCellType, uses rectangleBrushSize as the brush width
    /// and makes the overview redraw every frame to show the brush square.
    /// </summary>
    public bool BrushPaintMode;
    /// <summary>
    /// Turns on waypoint-region editing on a fresh left click; while it is off, Update forces
    /// brushWidth to 3, 5 or 9 unless a later mode rule overrides it.
    /// </summary>
    public bool PlacementEnabled;
    /// <summary>
    /// Makes the next fresh click remove the waypoint region near the cursor; cleared again once
    /// one is removed.
    /// </summary>
    public bool DeleteMode;
    /// <summary>
    /// When set while ShowOverview is on, the next Draw renders the block map into OverviewTarget
    /// and clears it; edits set it again.
    /// </summary>
    public bool Dirty;
    /// <summary>
    /// Set by the P key and cleared by the O key; chooses between the block map and the plain grid
    /// overview.
    /// </summary>
    public bool ShowOverview;
    /// <summary>
    /// One type byte per cell, indexed [x, z]. LoadContent fills it with 1, brush painting and
    /// mirroring change it, and RenderTerrainMap colours 0, 1 and 2 as red, green and blue.
    /// </summary>
    public byte[,] CellTypes;
    public MaterialLibraryComponent Overview;
    /// <summary>
    /// True once the plain overview has been drawn; cleared when the window is inactive or after a
    /// block-map render so the plain overview is drawn again.
    /// </summary>
    private bool overviewDrawn;
    /// <summary>
    /// Height added above the sampled terrain when the camera follows the ground; also handed to
    /// CameraController.
    /// </summary>
    private int loadheader;
    /// <summary>
    /// Frames left before a full map refresh in Draw. It starts at 0, so the first Draw after the
    /// splash refreshes. It is set to 10 on activation and ends at -1, where no refresh runs.
    /// </summary>
    private int refreshDelay;
    private Texture2D minimapsold;
    private Texture2D overlaymousegrid;
    private Texture2D whiteredlines;
    /// <summary>
    /// Both targets are 128 by 128 pixels, one texel per map cell, matching the 128 loops that draw
    /// into them.
    /// </summary>
    public RenderTarget2D OverviewTarget;
    public RenderTarget2D TerrainTarget;
    public bool IsWideView;
    /// <summary>
    /// Placed models. Entries deleted one at a time are set to null rather than removed, so every
    /// loop over the list checks for null.
    /// </summary>
    public List<SceneModelComponent> MapObjects;
    /// <summary>
    /// 1 marks a cell taken by an entity, an object footprint or terrain whose height is not 2048;
    /// placement refuses marked cells. RebuildBlockedGrid recomputes it from scratch.
    /// </summary>
    public int[,] BlockedGrid;
    public EntityManager Entities;
    /// <summary>
    /// Waypoint region components, also registered in Components; heldWaypointIndex and the labels
    /// refer to positions in this list.
    /// </summary>
    public List<GridMarkerRenderer> Waypoints;
    /// <summary>
    /// Brush mode from the previous Draw, so the overview is redrawn on the frame the mode changes.
    /// </summary>
    private bool lastBrushPaintMode;
    /// <summary>
    /// Mouse state from the end of the last Update, used to act only on the frame the left button
    /// goes down.
    /// </summary>
    private MouseState previousMouse;
    public Scene RenderScene;
    /// <summary>
    /// Snapshots from Tools.GetMapLines, newest last; Ctrl+Z hands the last one to
    /// Tools.SetMapLines and pops it.
    /// </summary>
    public List<List<string>> UndoStack;
    /// <summary>
    /// True from the first pressed frame of a paint stroke until both mouse buttons are up;
    /// WasPainting holds last frame's value so the stroke start can be detected.
    /// </summary>
    public bool Painting;
    public bool WasPainting;
    /// <summary>
    /// Whether Z was down last frame; undo only fires when Z was up before, so holding the keys
    /// undoes once.
    /// </summary>
    private bool undoKeyDown;
    public int MouseX;
    public int MouseY;
    public bool Flag;

    /// <summary>
    /// Multiplies the far camera bound in SetCameraPositionOnTerrain.
    /// </summary>
    public float worldScale = 1f;

    //the main light for all of the geometry in our scene
    public DirectionalLight SunLight = new DirectionalLight();
    //an ambient light for all of the geometry in our scene
    public AmbientLight FillLight = new AmbientLight();

    /// <summary>
    /// When false, SetCameraPositionOnTerrain lifts the camera focus to the terrain height plus
    /// loadheader.
    /// </summary>
    public bool fixedCameraHeight = true;
    public float sentinelHeight = 2048f;
    /// <summary>
    /// Index into Waypoints of the region picked up by select mode, or -1 when none is held; the
    /// next click moves that region and releases it.
    /// </summary>
    public int heldWaypointIndex = -1;
    /// <summary>
    /// Chooses what a SingleCellMode click does: -2 places a model of template 12, -1 places a
    /// start marker, 0 to 999 places an entity of that type and 1000 removes entities and markers
    /// at the cursor.
    /// </summary>
    public int ActiveToolId = -1;
    /// <summary>
    /// 0 to 39 index PresetCatalog.CameraPresets for placement and brush size, 50 removes the
    /// object at the cursor, and -1 does nothing; SecondaryObjectType follows the same rules.
    /// </summary>
    public int PrimaryObjectType = -1;
    public int SecondaryObjectType = -1;
    /// <summary>
    /// Cast to byte when painted into CellTypes; RenderTerrainMap draws only 0, 1 and 2, so other
    /// values leave the cell uncoloured.
    /// </summary>
    public int paintCellType = -1;
    /// <summary>
    /// Brush width used while BrushPaintMode is on.
    /// </summary>
    public int rectangleBrushSize = 3;

    //main constructor
    public MapEditor()
        : base()
    {

        // Personal folder; both the crash log names and the temp folder are appended to this path
        // without a separator step of their own.
        AppDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);

        // The device manager has to exist before Initialize, which sets its back-buffer settings
        // and calls ApplyChanges.
        graphics = new GraphicsDeviceManager(this);


        //setup the content manager to point to the proper content project
        this.Content.RootDirectory = StringResolver.ResolveString(647251840);
        //set the window title
        this.Window.Title = StringResolver.ResolveString(647235086);

        //hide the mouse cursor
        this.IsMouseVisible = false;

        //add the SplashScreenComponent
        SplashScreen = new SplashScreenGameComponent(this);
        // Registered first; Draw shows only the base components until
        // SplashScreenGameComponent.DisplayComplete turns true.
        Components.Add(SplashScreen);

        //create the SunBurn rendering system
        CoreSystem = new SunBurnCoreSystem(Services, Content);

        //create the scene data wrapper
        FrameState = new SceneState();

        //create a scene interface to manage the 3d scene
        SceneHost = new SceneInterface();
        // Forward rendering managers; the render manager is then cast to BaseRenderManager to set
        // a memory option on it.
        SceneHost.CreateDefaultManagers(RenderingSystemType.Forward, true);

        BaseRenderManager brm = SceneHost.RenderManager as BaseRenderManager;

        brm.AvoidXNAGarbageCollectionMemoryLeak = true;

        //create frame buffers
        FrameBufferSet = new FrameBuffers(DetailPreference.High, DetailPreference.Medium);

        // The scene's resource manager takes ownership of the frame buffers, which Draw passes to
        // FrameState.BeginFrameRendering every frame.
        SceneHost.ResourceManager.AssignOwnership(FrameBufferSet);

        //create a container for all of the post processing settings for the scene
        Environment = new SceneEnvironment();
        // 750 units of camera height above the terrain, used both by the camera and by
        // SetCameraPositionOnTerrain.
        this.loadheader = 750;


        // The camera exists before LoadContent because MapRenderer takes it and LoadContent calls
        // PlaceCamera on it.
        this.Camera = new CameraController(this, this, this.loadheader);
        Components.Add(this.Camera);

        // Starting brush of 5 by 5; Update normalises the width on the first active frame
        // according to the active mode.
        this.brushWidth = 5;
        this.brushHeight = 5;
        this.defaultIndex = 0;
        // Starts dirty so the block map is drawn as soon as ShowOverview is turned on.
        this.Dirty = true;
    }

    [STAThread]
    private static void Main(string[] args)
    {
        // The using block disposes the game after Run returns, including after an exception has
        // been logged.
        using (MapEditor game = new MapEditor())
        {
            // An exception leaving Run is not rethrown: it is written to a new numbered log file
            // part by part, and the process then ends normally.
            try
            {
                game.Run();

            }
            catch (Exception ex)
            {

                game.OpenLog();
                string textline = StringResolver.ResolveString(647240163);
                // Each exception part is logged only when non-null, on its own line behind a
                // resolved prefix; two closing lines follow before the log is closed.
                if (ex.Message != null)
                {
                    textline = StringResolver.ResolveString(647234939) + ex.Message.ToString();
                    game.WriteLog(textline);
                }
                if (ex.TargetSite != null)
                {
                    textline = StringResolver.ResolveString(647234923) + ex.TargetSite;
                    game.WriteLog(textline);
                }
                if (ex.InnerException != null)
                {
                    textline = StringResolver.ResolveString(647234911) + ex.InnerException.ToString();
                    game.WriteLog(textline);
                }

                if (ex.Data != null)
                {
                    textline = StringResolver.ResolveString(647234871) + ex.Data.ToString();
                    game.WriteLog(textline);
                }
                if (ex.StackTrace != null)
                {
                    textline = StringResolver.ResolveString(647234852) + ex.StackTrace.ToString();
                    game.WriteLog(textline);
                }

                textline = StringResolver.ResolveString(647234839);
                game.WriteLog(textline);
                textline = StringResolver.ResolveString(647235057);
                game.WriteLog(textline);
                game.CloseLog();
            }


        }
    }

    /// <summary>
    /// Writes the same report as Main's handler, then deletes the files matching a resolved pattern
    /// in a folder under AppDataPath and ends the process. That folder must exist, or
    /// Directory.GetFiles throws before Exit is reached.
    /// </summary>
    private void MyExceptionPublisher(Exception ex)
    {
        this.OpenLog();

        string textline = StringResolver.ResolveString(647240163);
        if (ex.Message != null)
        {
            textline = StringResolver.ResolveString(647234939) + ex.Message.ToString();
            this.WriteLog(textline);
        }
        if (ex.TargetSite != null)
        {
            textline = StringResolver.ResolveString(647234923) + ex.TargetSite;
            this.WriteLog(textline);
        }
        if (ex.InnerException != null)
        {
            textline = StringResolver.ResolveString(647234911) + ex.InnerException.ToString();
            this.WriteLog(textline);
        }

        if (ex.Data != null)
        {
            textline = StringResolver.ResolveString(647234871) + ex.Data.ToString();
            this.WriteLog(textline);
        }
        if (ex.StackTrace != null)
        {
            textline = StringResolver.ResolveString(647234852) + ex.StackTrace.ToString();
            this.WriteLog(textline);
        }

        textline = StringResolver.ResolveString(647234839);
        this.WriteLog(textline);
        this.CloseLog();

        // Only files directly in the folder are matched and deleted; subfolders are left alone.
        string tempsave = this.AppDataPath + StringResolver.ResolveString(647234347);
        string[] backdirs = Directory.GetFiles(tempsave, StringResolver.ResolveString(647251854));
        if (backdirs.Length > 0)
        {
            for (int i = 0; i < backdirs.Length; i++)
            {
                File.Delete(backdirs[i]);
            }
        }

        // Ends the process with exit code 0 without returning to the caller or running the game
        // loop further.
        System.Environment.Exit(0);
    }

    //Drawing the status line and Frame rate
    void DisplayFrameRate()
    {
        // Builds one status line from the frame rate, a marker when Tools has pending messages,
        // and the tile coordinates of the camera focus and the cursor. With a tile size of 64, a
        // focus at X 3200 shows tile 50.
        var stringBuilder = new StringBuilder();

        var playerxy = this.Camera.Focus;
        // The cap writes back to FrameRate itself, so the field reads at most 60 until
        // UpdateFrameRate replaces it after the next full second.
        if (FrameRate > 60)
        {
            FrameRate = 60;
        }

        string divstr12 = StringResolver.ResolveString(647240163);
        if (this.Tools.messageCount > 0)
        {
            divstr12 = StringResolver.ResolveString(647264378);
        }
        // Each coordinate is cast to int before dividing by the tile size, so the division is
        // integer and truncates toward zero.
        stringBuilder.AppendLine(StringResolver.ResolveString(647264342) + this.FrameRate + StringResolver.ResolveString(647240163) + divstr12
            + StringResolver.ResolveString(647264322) + Convert.ToString((int)this.Camera.Focus.X / this.MapView.Terrain.GetTileSize())
            + StringResolver.ResolveString(647264310) + Convert.ToString((int)this.Camera.Focus.Z / this.MapView.Terrain.GetTileSize())
            + StringResolver.ResolveString(647264298) + Convert.ToString((int)this.MapView.Cursor.Position.X / this.MapView.Terrain.GetTileSize())
            + StringResolver.ResolveString(647264283) + Convert.ToString((int)this.MapView.Cursor.Position.Z / this.MapView.Terrain.GetTileSize()));

        // A batch of its own, begun and ended here, separate from the cursor batch that Draw opens
        // afterwards.
        Painter.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
        Painter.DrawString(LabelFont, stringBuilder.ToString(), TextPosition, Color.White);
        Painter.End();
    }

    public void WriteLog(string logline)
    {
        swlog.WriteLine(logline);
    }

    public void OpenLog()
    {
        //grab free file name
        int strcount = 0;
        // Counts up from 0 until a name is free, so each crash gets its own file: if files 0 and 1
        // exist, the log goes to file 2.
        while (File.Exists(AppDataPath + StringResolver.ResolveString(647264268) + Convert.ToString(strcount) + StringResolver.ResolveString(647264485)))
        {
            strcount += 1;
        }
        // Opened in append mode, though the loop above has already picked a name that does not
        // exist yet.
        swlog = new StreamWriter(AppDataPath + StringResolver.ResolveString(647264268) + Convert.ToString(strcount) + StringResolver.ResolveString(647264485), true);

    }

    public void CloseLog()
    {

        // Flushes and releases the log file; WriteLog cannot be used again until OpenLog opens a
        // new one.
        swlog.Close();
        swlog.Dispose();
    }

    //setup the graphics device with a requested backbuffer size
    protected override void Initialize()
    {

        //Check to see what resolution current display is
        backBufferWidth = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width - 120;
        // Leaves 120 pixels of the desktop free in each direction: a 1920 by 1080 display gives a
        // 1800 by 960 back buffer.
        backBufferHeight = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height - 120;

        graphics.SynchronizeWithVerticalRetrace = true;

        //disable the constraints on the timestep, and synchronize frame draws with monitor refresh 
        IsFixedTimeStep = false;
        graphics.IsFullScreen = false;

        // Hooked before ApplyChanges so the handler runs when the device settings are prepared.
        graphics.PreparingDeviceSettings += graphics_PreparingDeviceSettings;


        graphics.PreferredBackBufferWidth = backBufferWidth;
        graphics.PreferredBackBufferHeight = backBufferHeight;
        graphics.PreferMultiSampling = false;

        //8-bits for stencil operations (shadows) and no Anti-aliasing
        graphics.PreferredDepthStencilFormat = DepthFormat.Depth24Stencil8;

        //apply the new settings to the XNA framework
        graphics.ApplyChanges();

        TextPosition = new Vector2(1, 1);

        // base.Initialize runs LoadContent, so every component and grid that Update and Draw use
        // exists only after this call.
        base.Initialize();
    }


    /// <summary>
    /// Sets RenderTargetUsage.PlatformContents on the back buffer. RenderOverview, RenderTerrainMap
    /// and RenderBlockMap each switch to their own target and back to it during Draw.
    /// </summary>
    void graphics_PreparingDeviceSettings(object sender, PreparingDeviceSettingsEventArgs e)
    {
        e.GraphicsDeviceInformation.PresentationParameters.RenderTargetUsage = RenderTargetUsage.PlatformContents;
    }

    public float ComputeZoom()
    {
        int w;
        int h;
        float speed;

        // Reads the current viewport size; width and height feed both the wide-view test and the
        // returned ratio.
        Viewport gv = this.GraphicsDevice.Viewport;
        w = gv.Width;
        h = this.GraphicsDevice.Viewport.Height;

        //check for zoomed to far in
        if (((h * 2) - 500) < w)
        {
            // Only ever set to true here. With 1800 by 960, 2 * 960 - 500 = 1420 is less than
            // 1800, so the view counts as wide.
            this.IsWideView = true;
        }

        // Width times 100 divided by height in integer arithmetic keeps two decimals of the aspect
        // ratio: 180000 / 960 truncates to 187.
        int tempscalevalue = w * 100;
        float tempspeed = tempscalevalue / h;



        // Turns the hundredths back into a ratio and subtracts 0.25: 187 gives 1.87 - 0.25 = 1.62.
        speed = (((float)tempspeed) / 100f) - 0.25f;
        return speed;
    }


    /// <summary>
    /// Returns a count line followed by four lines per object (TemplateId, GridX, GridZ, Level) and
    /// four per start marker. Two objects and one marker give 1 + 8 + 4 = 13 lines, headed by 3.
    /// </summary>
    public List<string> ExportLines()
    {
        List<string> tempmapholder = new List<string>();

        int CountUnits = 0;
        for (int i = 0; i < this.MapObjects.Count; i++)
        {
            // Counts only the objects written below, so readers of the count stay in step.
            if (this.MapObjects[i] != null && this.MapObjects[i].GridX < 128 && this.MapObjects[i].GridZ < 128 && this.MapObjects[i].GridX > 0 && this.MapObjects[i].GridZ > 0)
            {
                CountUnits += 1;
            }
        }
        // Every marker is counted, matching the marker loop below, which writes them all without a
        // range test.
        for (int i = 0; i < this.Markers.Positions.Count; i++)
        {
            CountUnits += 1;
        }


        // The count comes first, before any record, so a reader knows how many four-line records
        // follow.
        tempmapholder.Add(CountUnits.ToString());
        //save all placed objects first
        for (int i = 0; i < this.MapObjects.Count; i++)
        {
            if (this.MapObjects[i] != null)
            {
                // Objects with GridX or GridZ outside 1 to 127 are skipped, as in the count above.
                if (this.MapObjects[i].GridX < 128 && this.MapObjects[i].GridZ < 128 && this.MapObjects[i].GridX > 0 && this.MapObjects[i].GridZ > 0)
                {
                    tempmapholder.Add(this.MapObjects[i].TemplateId.ToString());
                    tempmapholder.Add(this.MapObjects[i].GridX.ToString());
                    tempmapholder.Add(this.MapObjects[i].GridZ.ToString());
                    tempmapholder.Add(this.MapObjects[i].Level.ToString());
                }
            }


        }

        //then save start positions
        for (int i = 0; i < this.Markers.Positions.Count; i++)
        {
            tempmapholder.Add(StringResolver.ResolveString(647264464));
            // Marker positions are turned into cell numbers by dividing by 64; Convert.ToInt32
            // rounds to the nearest integer with ties to even, so 3232 / 64 = 50.5 gives 50.
            tempmapholder.Add(Convert.ToInt32(this.Markers.Positions[i].X / 64f).ToString());
            tempmapholder.Add(Convert.ToInt32(this.Markers.Positions[i].Y / 64f).ToString());
            tempmapholder.Add(StringResolver.ResolveString(647250278));
        }

        return tempmapholder;


    }

    /// <summary>
    /// Each region is taken out of Components before being disposed, and its slot is nulled, before
    /// the list is emptied.
    /// </summary>
    public void ClearWaypoints()
    {
        for (int i = 0; i < this.Waypoints.Count; i++)
        {
            // MonoGame's Dispose leaves a component in Game.Components (XNA's took it out).
            Components.Remove(this.Waypoints[i]);
            this.Waypoints[i].Dispose();
            this.Waypoints[i] = null;
        }
        // The list ends empty; heldWaypointIndex is left as it is.
        this.Waypoints.Clear();
    }

    /// <summary>
    /// Produces the same record layout as ExportLines as one newline-separated string. The one
    /// difference is that an object whose template name equals a resolved name is written with a
    /// resolved token in place of its TemplateId.
    /// </summary>
    public string ExportText()
    {
        StringBuilder tempmapholder = new StringBuilder();

        int CountUnits = 0;
        for (int i = 0; i < this.MapObjects.Count; i++)
        {
            // Counts only the objects written below, so readers of the count stay in step.
            if (this.MapObjects[i] != null && this.MapObjects[i].GridX < 128 && this.MapObjects[i].GridZ < 128 && this.MapObjects[i].GridX > 0 && this.MapObjects[i].GridZ > 0)
            {
                CountUnits += 1;
            }
        }
        for (int i = 0; i < this.Markers.Positions.Count; i++)
        {
            CountUnits += 1;
        }


        tempmapholder.AppendLine(CountUnits.ToString());
        //save all placed objects first

        string tempform;
        for (int i = 0; i < this.MapObjects.Count; i++)
        {
            if (this.MapObjects[i] != null)
            {
                if (this.MapObjects[i].GridX < 128 && this.MapObjects[i].GridZ < 128 && this.MapObjects[i].GridX > 0 && this.MapObjects[i].GridZ > 0)
                {
                    tempform = this.MapObjects[i].TemplateId.ToString();

                    // Reads Template.Name, so each object written here needs a Template.
                    if (this.MapObjects[i].Template.Name == StringResolver.ResolveString(647234695))
                    {
                        tempform = StringResolver.ResolveString(647264475);
                    }


                    tempmapholder.AppendLine(tempform);
                    tempmapholder.AppendLine(this.MapObjects[i].GridX.ToString());
                    tempmapholder.AppendLine(this.MapObjects[i].GridZ.ToString());
                    tempmapholder.AppendLine(this.MapObjects[i].Level.ToString());
                }
            }
        }

        //then save start positions
        for (int i = 0; i < this.Markers.Positions.Count; i++)
        {
            tempmapholder.AppendLine(StringResolver.ResolveString(647264464));
            tempmapholder.AppendLine(Convert.ToInt32(this.Markers.Positions[i].X / 64f).ToString());
            tempmapholder.AppendLine(Convert.ToInt32(this.Markers.Positions[i].Y / 64f).ToString());
            tempmapholder.AppendLine(StringResolver.ResolveString(647250278));
        }

        return tempmapholder.ToString();
    }

    /// <summary>
    /// Ten Draw calls later the refresh runs: Draw decrements 10 down to 0 and refreshes on the
    /// same call that reaches 0, then sets -1.
    /// </summary>
    protected override void OnActivated(object sender, EventArgs args)
    {
        //redraw the maps a few frames after the window comes back
        this.refreshDelay = 10;
        base.OnActivated(sender, args);
    }

    /// <summary>
    /// Returns a count line followed by five lines per waypoint region: StartX, StartZ, CountX,
    /// CountZ and Label. Regions whose start cell lies outside 1 to 127 are left out of both the
    /// count and the records.
    /// </summary>
    public List<string> BuildWaypointLines()
    {
        List<string> tempmapholder = new List<string>();

        int CountWaypoints = 0;
        for (int i = 0; i < this.Waypoints.Count; i++)
        {
            // Counts only the regions written below, so readers of the count stay in step.
            if (this.Waypoints[i] != null && this.Waypoints[i].StartX < 128 && this.Waypoints[i].StartZ < 128 && this.Waypoints[i].StartX > 0 && this.Waypoints[i].StartZ > 0)
            {
                CountWaypoints += 1;
            }
        }

        // Count first, so a reader knows how many five-line records follow.
        tempmapholder.Add(CountWaypoints.ToString());
        for (int i = 0; i < this.Waypoints.Count; i++)
        {
            if (this.Waypoints[i] != null && this.Waypoints[i].StartX < 128 && this.Waypoints[i].StartZ < 128 && this.Waypoints[i].StartX > 0 && this.Waypoints[i].StartZ > 0)
            {
                tempmapholder.Add(this.Waypoints[i].StartX.ToString());
                tempmapholder.Add(this.Waypoints[i].StartZ.ToString());
                tempmapholder.Add(this.Waypoints[i].CountX.ToString());
                tempmapholder.Add(this.Waypoints[i].CountZ.ToString());
                tempmapholder.Add(this.Waypoints[i].Label);
            }
        }

        return tempmapholder;
    }

    /// <summary>
    /// Same records as BuildWaypointLines, joined into one string with a line break after each
    /// value.
    /// </summary>
    public string ExportWaypointText()
    {
        StringBuilder tempmapholder = new StringBuilder();

        int CountWaypoints = 0;
        for (int i = 0; i < this.Waypoints.Count; i++)
        {
            // Counts only the regions written below, so readers of the count stay in step.
            if (this.Waypoints[i] != null && this.Waypoints[i].StartX < 128 && this.Waypoints[i].StartZ < 128 && this.Waypoints[i].StartX > 0 && this.Waypoints[i].StartZ > 0)
            {
                CountWaypoints += 1;
            }
        }

        tempmapholder.AppendLine(CountWaypoints.ToString());
        for (int i = 0; i < this.Waypoints.Count; i++)
        {
            if (this.Waypoints[i] != null && this.Waypoints[i].StartX < 128 && this.Waypoints[i].StartZ < 128 && this.Waypoints[i].StartX > 0 && this.Waypoints[i].StartZ > 0)
            {
                tempmapholder.AppendLine(this.Waypoints[i].StartX.ToString());
                tempmapholder.AppendLine(this.Waypoints[i].StartZ.ToString());
                tempmapholder.AppendLine(this.Waypoints[i].CountX.ToString());
                tempmapholder.AppendLine(this.Waypoints[i].CountZ.ToString());
                tempmapholder.AppendLine(this.Waypoints[i].Label);
            }
        }

        return tempmapholder.ToString();
    }

    //----- Game Loading and Unloading -----

    //load in every thing thats need for the editor
    protected override void LoadContent()
    {
        //load the content repository
        Repository = Content.Load<ContentRepository>(StringResolver.ResolveString(647251840));

        // One SpriteBatch is shared by every 2D pass: the overview, terrain and block maps, the
        // status line and the cursor.
        Painter = new SpriteBatch(GraphicsDevice);

        LabelFont = Content.Load<SpriteFont>(StringResolver.ResolveString(647253835));

        mouseback = Content.Load<Texture2D>(StringResolver.ResolveString(647264452));
        mouseselect = Content.Load<Texture2D>(StringResolver.ResolveString(647251089));
        mouseblank = Content.Load<Texture2D>(StringResolver.ResolveString(647264416));
        minimapsold = Content.Load<Texture2D>(StringResolver.ResolveString(647264409));
        overlaymousegrid = Content.Load<Texture2D>(StringResolver.ResolveString(647264397));
        whiteredlines = Content.Load<Texture2D>(StringResolver.ResolveString(647264611));

        // Each component below is initialised explicitly and then added to Components so the game
        // updates and draws it.
        this.Overview = new MaterialLibraryComponent(this);
        this.Overview.Initialize();
        Components.Add(this.Overview);

        // Created before any edit can run; every edit path in Update pushes snapshots onto it.
        UndoStack = new List<List<string>>();


        //-----------------SETUP GRID OVERLAY---------------------
        this.BrushPaintMode = false;
        // Both targets are 128 by 128, so one texel per cell; RenderOverview, RenderTerrainMap and
        // RenderBlockMap all draw one-pixel rectangles into them.
        OverviewTarget = new RenderTarget2D(GraphicsDevice, 128, 128);
        TerrainTarget = new RenderTarget2D(GraphicsDevice, 128, 128);
        // Every cell starts as type 1, which RenderTerrainMap draws green.
        CellTypes = new byte[128, 128];
        for (int i = 0; i < 128; i++)
        {
            for (int x = 0; x < 128; x++)
            {
                CellTypes[i, x] = 1;
            }
        }


        terrainComponent = new TerrainComponent(this, StringResolver.ResolveString(647239702));
        this.terrainComponent.Initialize();
        Components.Add(this.terrainComponent);

        //create the main directional light
        SunLight.DiffuseColor = new Vector3(1.0f, 1.0f, 1.0f); //Light is white!
        SunLight.Intensity = 2.2f;
        // Mostly sideways light from positive X with a slight downward slant.
        SunLight.Direction = new Vector3(-20, -10, 0.1f);

        SunLight.ShadowType = default(ShadowType);

        //add the light to the light manager
        SceneHost.LightManager.Submit(SunLight);

        //create the ambient light
        FillLight.DiffuseColor = new Vector3(1.0f, 1.0f, 1.0f); //Light is white!
        FillLight.Intensity = 0.50f;

        //add the light to the light manager
        SceneHost.LightManager.Submit(FillLight);

        //default configure post processing
        Environment.BloomAmount = .50f;
        Environment.BloomThreshold = .90f;
        Environment.DynamicRangeDarkenAmount = .15f;
        Environment.DynamicRangeSaturationAmount = .60f;
        Environment.ExposureAmount = .80f;
        // Shadows fade between 4500 and 4800 units, and 4800 is also the visible distance, so the
        // fade ends where drawing stops.
        Environment.ShadowFadeStartDistance = 4500f;
        Environment.ShadowCasterDistance = 4500f;
        Environment.ShadowFadeEndDistance = 4800f;
        Environment.FogColor = Vector3.Zero;
        Environment.FogEnabled = false;
        Environment.DynamicRangeCinematicAmount = 0.00f;
        Environment.VisibleDistance = 4800f;
        Environment.DynamicRangeTransitionMaxScale = 4.5f;
        Environment.DynamicRangeTransitionMinScale = .5f;

        //setup the map view component
        this.MapView = new MapRenderer(this, this.GraphicsDevice, this.Camera, this);
        this.MapView.Initialize();
        // UpdateOrder 1000 makes the map view update after Tools, which has order 2, since lower
        // values update first.
        this.MapView.UpdateOrder = 1000;
        Components.Add(this.MapView);

        // Needs MapView to exist, so it is called only after the map view is set up.
        this.Camera.PlaceCamera();

        this.Markers = new MarkerCollection(this, this);
        Markers.Initialize();
        Components.Add(Markers);

        // Hidden from base.Draw; Draw calls Markers.Draw itself inside the scene frame instead.
        this.Markers.Visible = false;


        this.Entities = new EntityManager(this, this);
        this.Entities.Initialize();
        // Like the markers, entities are drawn by Draw calling Entities.Render inside the scene
        // frame, and they update after Tools.
        this.Entities.UpdateOrder = 1000;
        Components.Add(Entities);



        this.MapObjects = new List<SceneModelComponent>();
        this.Waypoints = new List<GridMarkerRenderer>();
        this.ComputeZoom();

        //USED FOR TILE SELECT GRID 
        this.BlockedGrid = new int[128, 128];

        this.Tools = new MapEditor2(this, this);
        this.Tools.Initialize();
        // Order 2 makes Tools update before the map view and entities.
        this.Tools.UpdateOrder = 2;
        Components.Add(this.Tools);

        SystemPreferences preferences = new SystemPreferences();
        preferences.EffectDetail = DetailPreference.High;
        preferences.MaxAnisotropy = 16;
        preferences.PostProcessingDetail = DetailPreference.High;
        preferences.LightingDetail = DetailPreference.High;
        preferences.ShadowDetail = DetailPreference.High;
        preferences.ShadowQuality = 5f;
        // Point sampling keeps the one-texel-per-cell overlay textures sharp instead of blending
        // neighbouring cells.
        preferences.TextureSampling = SamplingPreference.Point;
        SceneHost.ApplyPreferences(preferences);
    }

    //unload the editor
    protected override void UnloadContent()
    {

        //take care of all of XNA's unmanged resources
        SceneHost.Unload();
        // The scene interface is unloaded before the core system it was built on.
        CoreSystem.Unload();
        base.UnloadContent();
    }

    /// <summary>
    /// Draws the plain overview into OverviewTarget: a white clear, the grid texture stretched over
    /// all 128 by 128 texels and, in brush mode, a light blue square for the brush.
    /// </summary>
    public void RenderOverview()
    {
        GraphicsDevice.SetRenderTarget(this.OverviewTarget);

        this.graphics.GraphicsDevice.Clear(Color.White);

        Painter.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);

        Painter.Draw(this.whiteredlines, new Rectangle(0, 0, 128, 128), Color.White);

        if (this.BrushPaintMode)
        {
            //draw brush position
            int tilesizes = this.MapView.Terrain.GetTileSize();
            // Centres the square on the cursor cell: with brushWidth 5 and the cursor on cell (40,
            // 30), it covers cells 38 to 42 by 28 to 42, starting at (38, 28).
            Painter.Draw(this.overlaymousegrid, new Rectangle((int)(this.MapView.Cursor.Position.X / tilesizes) - (brushWidth / 2), (int)(this.MapView.Cursor.Position.Z / tilesizes) - (brushWidth / 2), brushWidth, brushWidth), Color.LightBlue);
        }

        Painter.End();

        // Restores the back buffer, which the 3D pass later in Draw renders into.
        GraphicsDevice.SetRenderTarget(null);

    }

    /// <summary>
    /// Rebuilds occupancy from scratch in three passes: it clears every cell, then marks entity
    /// footprints, then object footprints, then every cell whose terrain height is not 2048.
    /// </summary>
    public void RebuildBlockedGrid()
    {
        for (int x = 0; x < 128; x++)
        {
            for (int y = 0; y < 128; y++)
            {
                this.BlockedGrid[x, y] = 0;

            }
        }

        for (int i = 0; i < this.Entities.Items.Length; i++)
        {

            if (this.Entities.Items[i] != null)
            {
                Rectangle tempblock2 = new Rectangle();
                // A footprint of side Size starts (Size - 1) / 2 cells before the grid cell: Size
                // 3 at cell 10 covers 9 to 11, and Size 4 covers 9 to 12, one extra cell on the
                // high side.
                tempblock2.X = this.Entities.Items[i].GridX - ((this.Entities.Items[i].Size - 1) / 2);
                tempblock2.Y = this.Entities.Items[i].GridZ - ((this.Entities.Items[i].Size - 1) / 2);
                tempblock2.Width = this.Entities.Items[i].Size;
                tempblock2.Height = this.Entities.Items[i].Size;



                for (int x = tempblock2.X; x < tempblock2.X + tempblock2.Width; x++)
                {
                    for (int y = tempblock2.Y; y < tempblock2.Y + tempblock2.Height; y++)
                    {
                        // Footprint cells that fail this bound test are not marked; they never
                        // index outside the array.
                        if (x < 128 && y < 128 && x > 0 && y > 0)
                        {
                            this.BlockedGrid[x, y] = 1;
                        }
                    }
                }
            }
        }
        for (int i = 0; i < this.MapObjects.Count; i++)
        {

            if (this.MapObjects[i] != null)
            {
                Rectangle tempblock2 = new Rectangle();
                tempblock2.X = this.MapObjects[i].GridX - ((this.MapObjects[i].Template.Size - 1) / 2);
                tempblock2.Y = this.MapObjects[i].GridZ - ((this.MapObjects[i].Template.Size - 1) / 2);
                tempblock2.Width = this.MapObjects[i].Template.Size;
                tempblock2.Height = this.MapObjects[i].Template.Size;



                for (int x = tempblock2.X; x < tempblock2.X + tempblock2.Width; x++)
                {
                    for (int y = tempblock2.Y; y < tempblock2.Y + tempblock2.Height; y++)
                    {
                        if (x < 128 && y < 128 && x > 0 && y > 0)
                        {
                            this.BlockedGrid[x, y] = 1;
                        }
                    }
                }
            }
        }
        for (int x = 0; x < 128; x++)
        {
            for (int y = 0; y < 128; y++)
            {
                // Heights are read from the flat height array through IndexOf; only a height of
                // exactly 2048 leaves a cell free.
                if (this.MapView.Terrain.GetHeightMap().GetHeights()[this.MapView.Terrain.GetHeightMap().IndexOf(x, y)] != 2048f)
                {
                    Rectangle tempblock2 = new Rectangle();
                    tempblock2.X = x;
                    tempblock2.Y = y;
                    tempblock2.Width = 1;
                    tempblock2.Height = 1;



                    for (int x2 = tempblock2.X; x2 < tempblock2.X + tempblock2.Width; x2++)
                    {
                        for (int y2 = tempblock2.Y; y2 < tempblock2.Y + tempblock2.Height; y2++)
                        {
                            this.BlockedGrid[x2, y2] = 1;
                        }
                    }
                }

            }
        }

    }


    /// <summary>
    /// Draws one pixel per cell into TerrainTarget, coloured from CellTypes, then sets that target
    /// as the terrain's overlay texture. Draw calls it every frame, so painted cells show on the
    /// next draw.
    /// </summary>
    public void RenderTerrainMap()
    {
        GraphicsDevice.SetRenderTarget(this.TerrainTarget);

        this.graphics.GraphicsDevice.Clear(Color.Transparent);
        Painter.Begin();
        for (int x = 0; x < 128; x++)
        {
            for (int y = 0; y < 128; y++)
            {
                // The first index becomes the pixel X and the second the pixel Y, which is the
                // cell's Z.
                if (this.CellTypes[x, y] == 0)
                {
                    Rectangle tempblock = new Rectangle();
                    tempblock.X = x;
                    tempblock.Y = y;
                    tempblock.Width = 1;
                    tempblock.Height = 1;
                    Painter.Draw(this.overlaymousegrid, tempblock, new Color(255, 0, 0, 255));

                }
                if (this.CellTypes[x, y] == 1)
                {
                    Rectangle tempblock = new Rectangle();
                    tempblock.X = x;
                    tempblock.Y = y;
                    tempblock.Width = 1;
                    tempblock.Height = 1;
                    Painter.Draw(this.overlaymousegrid, tempblock, new Color(0, 255, 0, 255));
                }
                if (this.CellTypes[x, y] == 2)
                {
                    Rectangle tempblock = new Rectangle();
                    tempblock.X = x;
                    tempblock.Y = y;
                    tempblock.Width = 1;
                    tempblock.Height = 1;
                    Painter.Draw(this.overlaymousegrid, tempblock, new Color(0, 0, 255, 255));

                }

            }

        }
        Painter.End();


        GraphicsDevice.SetRenderTarget(null);

        // The terrain keeps a reference to the render target, so redrawing the target updates the
        // overlay without assigning it again.
        this.MapView.Terrain.OverlayTexture = this.TerrainTarget;

    }
    /// <summary>
    /// Draws the block map into OverviewTarget: a teal clear, red squares for entities, object
    /// footprints and terrain whose height is not 2048, and the grid texture on top. The object and
    /// terrain passes also mark BlockedGrid, but the grid is not cleared first.
    /// </summary>
    public void RenderBlockMap()
    {
        GraphicsDevice.SetRenderTarget(this.OverviewTarget);

        this.graphics.GraphicsDevice.Clear(Color.Teal);

        // Additive blending adds the red marks onto the teal background.
        Painter.Begin(SpriteSortMode.Immediate, BlendState.Additive);

        for (int i = 0; i < this.Entities.Items.Length; i++)
        {
            if (this.Entities.Items[i] != null)
            {
                Rectangle tempblock = new Rectangle();
                tempblock.X = this.Entities.Items[i].GridX - ((this.Entities.Items[i].Size - 1) / 2);
                tempblock.Y = this.Entities.Items[i].GridZ - ((this.Entities.Items[i].Size - 1) / 2);
                tempblock.Width = this.Entities.Items[i].Size;
                tempblock.Height = this.Entities.Items[i].Size;
                Painter.Draw(this.overlaymousegrid, tempblock, Color.Red);
            }
        }

        for (int i = 0; i < this.MapObjects.Count; i++)
        {

            if (this.MapObjects[i] != null)
            {
                Rectangle tempblock2 = new Rectangle();
                tempblock2.X = this.MapObjects[i].GridX - ((this.MapObjects[i].Template.Size - 1) / 2);
                tempblock2.Y = this.MapObjects[i].GridZ - ((this.MapObjects[i].Template.Size - 1) / 2);
                tempblock2.Width = this.MapObjects[i].Template.Size;
                tempblock2.Height = this.MapObjects[i].Template.Size;
                Painter.Draw(this.overlaymousegrid, tempblock2, Color.Red);

                // Object footprints are marked with a bound test that includes cell 0, unlike
                // RebuildBlockedGrid.
                for (int x = tempblock2.X; x < tempblock2.X + tempblock2.Width; x++)
                {
                    for (int y = tempblock2.Y; y < tempblock2.Y + tempblock2.Height; y++)
                    {
                        if (x >= 0 && x < 128 && y >= 0 && y < 128)
                        {
                            this.BlockedGrid[x, y] = 1;
                        }
                    }
                }
            }
        }

        for (int x = 0; x < 128; x++)
        {
            for (int y = 0; y < 128; y++)
            {
                if (this.MapView.Terrain.GetHeightMap().GetHeights()[this.MapView.Terrain.GetHeightMap().IndexOf(x, y)] != 2048f)
                {
                    Rectangle tempblock3 = new Rectangle();
                    tempblock3.X = x;
                    tempblock3.Y = y;
                    tempblock3.Width = 1;
                    tempblock3.Height = 1;
                    Painter.Draw(this.overlaymousegrid, tempblock3, Color.Red);

                    for (int x2 = tempblock3.X; x2 < tempblock3.X + tempblock3.Width; x2++)
                    {
                        for (int y2 = tempblock3.Y; y2 < tempblock3.Y + tempblock3.Height; y2++)
                        {
                            this.BlockedGrid[x2, y2] = 1;
                        }
                    }
                }
            }
        }

        Painter.End();

        // A second batch with alpha blending draws the grid lines over the additive marks.
        Painter.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
        Painter.Draw(this.whiteredlines, new Rectangle(0, 0, 128, 128), Color.White);
        Painter.End();


        GraphicsDevice.SetRenderTarget(null);

    }

    /// <summary>
    /// Disposes each remaining object and then empties the list, leaving no null slots behind.
    /// </summary>
    public void ClearObjects()
    {
        for (int i = 0; i < this.MapObjects.Count; i++)
        {
            if (this.MapObjects[i] != null)
            {
                this.MapObjects[i].Dispose();
            }
        }
        this.MapObjects.Clear();
    }

    //copies one half (or one quarter) of the map onto the rest of it
    public void MirrorLayout(bool quarters)
    {
        // One snapshot is taken before the whole mirror, so a single undo restores the layout as
        // it was.
        this.UndoStack.Add(this.Tools.GetMapLines());

        if (!quarters)
        {
            //clear the right half
            for (int x = 64; x < 128; x++)
            {
                for (int z = 0; z < 128; z++)
                {
                    ClearMirrorCell(x, z);
                }
            }

            //copy the left half rotated onto the right half
            for (int x = 0; x < 64; x++)
            {
                for (int z = 0; z < 128; z++)
                {
                    // Rotates the left half by 180 degrees onto the right: cell (10, 20) goes to
                    // (117, 107). Every right-half cell gets its height and type from the left, so
                    // ClearMirrorCell only has to remove objects, entities and markers.
                    CopyMirrorCell(x, z, 127 - x, 127 - z);
                }
            }

            // After the grids change, the mesh is rebuilt, the overlay redrawn, the block map
            // marked dirty and occupancy recomputed.
            this.MapView.Terrain.RebuildMesh();
            this.RenderTerrainMap();
            this.Dirty = true;
            this.RebuildBlockedGrid();
        }

        if (quarters)
        {
            //clear everything but the first quarter
            for (int x = 0; x < 128; x++)
            {
                for (int z = 0; z < 128; z++)
                {
                    if (x >= 64 || z >= 64)
                    {
                        ClearMirrorCell(x, z);
                    }
                }
            }

            // The three passes below fill the other quarters from the top-left quarter by
            // mirroring across X, across Z, and both: (10, 20) goes to (117, 20), (10, 107) and
            // (117, 107).
            for (int x = 0; x < 64; x++)
            {
                for (int z = 0; z < 64; z++)
                {
                    CopyMirrorCell(x, z, 127 - x, z);
                }
            }

            for (int x = 0; x < 64; x++)
            {
                for (int z = 0; z < 64; z++)
                {
                    CopyMirrorCell(x, z, x, 127 - z);
                }
            }

            for (int x = 0; x < 64; x++)
            {
                for (int z = 0; z < 64; z++)
                {
                    CopyMirrorCell(x, z, 127 - x, 127 - z);
                }
            }

            this.MapView.Terrain.RebuildMesh();
            this.RenderTerrainMap();
            this.Dirty = true;
            this.RebuildBlockedGrid();
        }
    }

    /// <summary>
    /// Removes what starts on one cell: objects and entities whose grid cell is exactly (x, z) and
    /// at most one start marker found near that cell's world position. Cells under a larger
    /// footprint whose origin lies elsewhere are untouched.
    /// </summary>
    private void ClearMirrorCell(int x, int z)
    {
        for (int i = 0; i < this.MapObjects.Count; i++)
        {
            if (this.MapObjects[i] != null && this.MapObjects[i].GridX == x && this.MapObjects[i].GridZ == z)
            {
                this.MapObjects[i].SceneModel = null;
                this.MapObjects[i].Dispose();
                // The slot is nulled rather than removed, so indices stay valid while the loops in
                // MirrorLayout keep running.
                this.MapObjects[i] = null;
            }
        }

        for (int i = 0; i < this.Entities.Items.Length; i++)
        {
            if (this.Entities.Items[i] != null && this.Entities.Items[i].GridX == x && this.Entities.Items[i].GridZ == z)
            {
                SceneHost.ObjectManager.Remove(this.Entities.Items[i].Entity);
                this.Entities.Items[i] = null;
            }
        }

        // Cell (x, z) is placed in the world at x * 64, z * 64, at the terrain height;
        // PlacementTouch returns a marker index or -1.
        int marker = this.Markers.PlacementTouch(new Vector3((float)(x * 64), this.MapView.Terrain.GetHeightMap().GetHeight(x, z), (float)(z * 64)));
        if (marker > -1)
        {
            this.Markers.Positions.RemoveAt(marker);
        }
    }

    /// <summary>
    /// Copies one cell's height and type, then duplicates any object, entity or start marker on the
    /// source cell onto the target cell.
    /// </summary>
    private void CopyMirrorCell(int fromX, int fromZ, int toX, int toZ)
    {
        // Both cells are turned into flat indices of the height array so the height can be copied
        // directly.
        int source = this.MapView.Terrain.GetHeightMap().IndexOf(fromX, fromZ);
        int target = this.MapView.Terrain.GetHeightMap().IndexOf(toX, toZ);
        this.MapView.Terrain.GetHeightMap().GetHeights()[target] = this.MapView.Terrain.GetHeightMap().GetHeights()[source];
        this.CellTypes[toX, toZ] = this.CellTypes[fromX, fromZ];

        // Copies are appended to the list and the loop reads Count on every step, so they are
        // visited too. They sit on the target cell, which always differs from the source in these
        // mirrors, so they are never copied again.
        for (int i = 0; i < this.MapObjects.Count; i++)
        {
            if (this.MapObjects[i] != null && this.MapObjects[i].GridX == fromX && this.MapObjects[i].GridZ == fromZ)
            {
                SceneModelComponent copy = new SceneModelComponent(this, this, this.MapObjects[i].TemplateId, this.MapObjects[i].Level, toX, toZ);
                copy.Initialize();
                this.MapObjects.Add(copy);
            }
        }

        for (int i = 0; i < this.Entities.Items.Length; i++)
        {
            if (this.Entities.Items[i] != null && this.Entities.Items[i].GridX == fromX && this.Entities.Items[i].GridZ == fromZ)
            {
                // The copy keeps the source entity's height and type but takes the target cell's
                // world X and Z.
                this.Entities.Place(new Vector3((float)(toX * 64), this.Entities.Items[i].World.Translation.Y, (float)(toZ * 64)), this.Entities.Items[i].TypeId, toX, toZ);
            }
        }

        // The marker copy uses the source cell's height, which the target cell has just received.
        int marker = this.Markers.PlacementTouch(new Vector3((float)(fromX * 64), this.MapView.Terrain.GetHeightMap().GetHeight(fromX, fromZ), (float)(fromZ * 64)));
        if (marker > -1)
        {
            this.Markers.AddPlacement(new Vector3((float)(toX * 64), this.MapView.Terrain.GetHeightMap().GetHeight(fromX, fromZ), (float)(toZ * 64)));
        }
    }

    /// <summary>
    /// Compares two snapshots element by element with ordinal string equality; lists of different
    /// lengths are unequal at once.
    /// </summary>
    bool ListsEqual(List<string> forsearch, List<string> forreference)
    {
        if (forsearch.Count != forreference.Count)
        {
            return false;
        }
        for (int i = 0; i < forsearch.Count; i++)
        {
            if (forsearch[i] != forreference[i])
            {
                return false;
            }

        }

        return true;
    }

    //main update method
    protected override void Update(GameTime gameTime)
    {

        //no input is handled while the window is inactive
        if (!this.IsActive)
        {
            // Nothing else runs while the window is inactive, including base.Update and the stored
            // mouse state, and the plain overview is marked for redraw.
            overviewDrawn = false;

            return;
        }

        // Mouse position as of this frame, kept in public fields.
        MouseX = Mouse.GetState().X;
        MouseY = Mouse.GetState().Y;


        // Checked on every frame the key is down, so holding F2 (or F4 below) repeats the menu
        // hiding and the dialog call each frame.
        if (Keyboard.GetState().IsKeyDown(Keys.F2))
        {
            this.Tools.ShowMenus(false, false, false, false, false);
            this.Tools.pendingFlatten = true;
            this.Tools.confirmDialog.SetTitle(StringResolver.ResolveString(647235488));
            this.Tools.confirmDialog.ShowDialog();
        }


        if (Keyboard.GetState().IsKeyDown(Keys.F4))
        {
            this.Tools.ShowMenus(false, false, false, false, false);
            this.Tools.pendingWaterToggle = true;
            this.Tools.confirmDialog.SetTitle(StringResolver.ResolveString(647247970));
            this.Tools.confirmDialog.ShowDialog();
        }


        // Set before the scene and components update; the input blocks below test it.
        this.isInputActive = true;
        SceneHost.Update(gameTime);


        // The camera focus is clamped before base.Update, so the camera component updates with a
        // position inside the map.
        this.SetCameraPositionOnTerrain(gameTime);


        //pick the brush size for the current tool
        if (this.brushWidth < 3 && !this.PlacementEnabled)
        {
            // The width rules run in order and later ones win: outside placement mode a width
            // under 3 becomes 3, and any width other than 1, 3, 5 or 9 becomes 3, so 7 becomes 3.
            this.brushWidth = 3;
        }
        if (!this.PlacementEnabled && !this.SingleCellMode && this.brushWidth != 1 && this.brushWidth != 3 && this.brushWidth != 5 && this.brushWidth != 9)
        {
            this.brushWidth = 3;
        }
        if (this.SingleCellMode)
        {
            this.brushWidth = 1;
        }
        if (this.BrushPaintMode)
        {
            this.brushWidth = this.rectangleBrushSize;
        }
        if (this.PrimaryPlacementEnabled && this.PrimaryObjectType > -1 && this.PrimaryObjectType < 40)
        {
            // Object types 0 to 39 index PresetCatalog.CameraPresets, so this check must run
            // before the index is used.
            this.brushWidth = PresetCatalog.CameraPresets[this.PrimaryObjectType].Size;
        }
        if (this.SecondaryPlacementEnabled && this.SecondaryObjectType > -1 && this.SecondaryObjectType < 40)
        {
            this.brushWidth = PresetCatalog.CameraPresets[this.SecondaryObjectType].Size;
        }
        // Reads as (primary on and type 50) or (secondary on and type 50); removal uses a one-cell
        // brush.
        if (this.PrimaryPlacementEnabled && this.PrimaryObjectType == 50 || this.SecondaryPlacementEnabled && this.SecondaryObjectType == 50)
        {
            this.brushWidth = 1;
        }


        // Components update here, Tools first at order 2 and then the map view and entities at
        // 1000, before the editing code below reads the cursor.
        base.Update(gameTime);


        // The P and O keys are ignored while Tools.pendingOpen is set.
        if (this.Tools != null && !this.Tools.pendingOpen)
        {
            if (Keyboard.GetState().IsKeyDown(Keys.P))
            {
                this.ShowOverview = true;
                this.Dirty = true;
            }
            if (Keyboard.GetState().IsKeyDown(Keys.O))
            {
                this.ShowOverview = false;
            }
        }
        // Runs on every frame the left button is held, not only on the press; the blocked-cell
        // checks and RebuildBlockedGrid keep a held button from placing again on taken cells.
        if (isInputActive == true && this.SingleCellMode == true)
        {
            MouseState mouse2 = Mouse.GetState();
            if (mouse2.LeftButton == ButtonState.Pressed)
            {
                bool dodelete = true;

                // dodelete stays true only while nothing lies under the cursor. An entity closer
                // than half a tile (32 units with a 64 tile) stops the scan. With tool 1000,
                // entities closer than a tile divided by 1.5 (about 42.7 units) are removed, each
                // with its own snapshot.
                for (int i = 0; i < this.Entities.Items.Length; i++)
                {
                    if (this.Entities.Items[i] != null)
                    {
                        if (dodelete == true)
                        {
                            Vector3 Position2 = this.Entities.Items[i].World.Translation;
                            Position2.Y = 0;
                            Vector3 mypos = this.MapView.Cursor.Position;
                            mypos.Y = 0;
                            if (RandomUtil.Distance(Position2, mypos) < this.MapView.Terrain.GetTileSize() / 2)
                            {
                                dodelete = false;
                            }
                            if (RandomUtil.Distance(Position2, mypos) < (this.MapView.Terrain.GetTileSize() / 1.5f) && this.ActiveToolId == 1000)
                            {
                                this.UndoStack.Add(this.Tools.GetMapLines());
                                SceneHost.ObjectManager.Remove(this.Entities.Items[i].Entity);
                                this.Entities.Items[i] = null;
                                this.Dirty = true;
                                this.RebuildBlockedGrid();
                            }
                        }
                    }

                }
                if (this.ActiveToolId == 1000)
                {

                    //pick up the marker under the cursor
                    int zenix = this.Markers.PlacementTouch(this.MapView.Cursor.Position);
                    if (zenix > -1)
                    {
                        this.UndoStack.Add(this.Tools.GetMapLines());
                        dodelete = false;
                        this.Markers.Positions.RemoveAt(zenix);
                    }

                }

                if (dodelete == true)
                {

                    //setup the square
                    int mysquaretile = this.MapView.Terrain.GetTileSize();

                    // Tool -2 places a model of template 12 on the cursor cell unless BlockedGrid
                    // marks that cell; once its footprint is in BlockedGrid, the held button stops
                    // placing there.
                    if (this.ActiveToolId == -2)
                    {
                        int mysquaretilex = (int)(this.MapView.Cursor.Position.X / mysquaretile);
                        int mysquaretilez = (int)(this.MapView.Cursor.Position.Z / mysquaretile);
                        if (mysquaretilex > 0 && mysquaretilex < 128 && mysquaretilez > 0 && mysquaretilez < 128 && this.BlockedGrid[mysquaretilex, mysquaretilez] == 1)
                        {
                            dodelete = false;
                        }
                        if (dodelete == true)
                        {
                            this.UndoStack.Add(this.Tools.GetMapLines());
                            SceneModelComponent model = new SceneModelComponent(this, this, 12, this.Tools.variantIndex, mysquaretilex, mysquaretilez);
                            model.Initialize();
                            this.MapObjects.Add(model);
                            this.RebuildBlockedGrid();
                        }
                    }

                    if (this.ActiveToolId == -1)
                    {
                        // Markers are placed only on the frame the button goes down, so holding it
                        // adds one marker.
                        if (Mouse.GetState().LeftButton != this.previousMouse.LeftButton)
                        {
                            if (Mouse.GetState().LeftButton == ButtonState.Pressed)
                            {
                                int markertilex = (int)(this.MapView.Cursor.Position.X / mysquaretile);
                                int markertilez = (int)(this.MapView.Cursor.Position.Z / mysquaretile);
                                if (markertilex > 0 && markertilex < 128 && markertilez > 0 && markertilez < 128 && this.BlockedGrid[markertilex, markertilez] == 1)
                                {
                                    dodelete = false;
                                }
                                if (dodelete == true)
                                {
                                    this.UndoStack.Add(this.Tools.GetMapLines());
                                    this.Markers.AddPlacement(this.MapView.Cursor.Position);
                                }
                            }
                        }
                    }

                    if (this.ActiveToolId > -1 && this.ActiveToolId < 1000)
                    {
                        List<string> tempholder = this.Tools.GetMapLines();

                        // The snapshot is pushed only when it differs from the newest one (or the
                        // stack is empty), so held frames that changed nothing add no duplicate.
                        if (this.UndoStack.Count > 0 && this.ListsEqual(this.UndoStack[this.UndoStack.Count - 1], tempholder) == false || this.UndoStack.Count == 0)
                        {
                            this.UndoStack.Add(tempholder);
                        }

                        //add current position
                        Vector3 reposition = this.MapView.Cursor.Position;
                        // The entity's height is sampled from the height map at the cursor, and
                        // its grid cell is the cursor position divided by the tile size.
                        reposition.Y = this.MapView.Terrain.GetHeightMap().Sample(this.MapView.Cursor.Position.X, this.MapView.Cursor.Position.Z);
                        this.Entities.Place(reposition, this.ActiveToolId, (int)(this.MapView.Cursor.Position.X / mysquaretile), (int)(this.MapView.Cursor.Position.Z / mysquaretile));
                        this.Dirty = true;
                        this.RebuildBlockedGrid();
                    }
                }



            }
        }

        //paint cell types with the brush
        if (isInputActive == true && this.BrushPaintMode == true)
        {
            MouseState mouse3 = Mouse.GetState();
            if (mouse3.LeftButton == ButtonState.Pressed)
            {
                int tilesz = this.MapView.Terrain.GetTileSize();
                int cellx = (int)(this.MapView.Cursor.Position.X / tilesz);
                int cellz = (int)(this.MapView.Cursor.Position.Z / tilesz);
                // The first pressed frame only sets Painting; cells change from the next frame on.
                // That lets the stroke-start snapshot below capture the map before any cell is
                // painted.
                if (this.Painting)
                {
                    // Paints a square from -brushWidth / 2 to +brushWidth / 2 around the cursor
                    // cell, skipping cells outside 0 to 127: width 5 covers 5 cells per side, and
                    // width 4 also spans -2 to 2.
                    for (int dx = -this.brushWidth / 2; dx <= this.brushWidth / 2; dx++)
                    {
                        for (int dz = -this.brushWidth / 2; dz <= this.brushWidth / 2; dz++)
                        {
                            if (cellx + dx >= 0 && cellx + dx < 128 && cellz + dz >= 0 && cellz + dz < 128)
                            {
                                this.CellTypes[cellx + dx, cellz + dz] = (byte)this.paintCellType;
                            }
                        }
                    }
                }
                this.Painting = true;
            }
        }

        //waypoint regions
        if (this.previousMouse.LeftButton == ButtonState.Released && isInputActive == true && this.PlacementEnabled == true)
        {
            MouseState mouse4 = Mouse.GetState();
            if (mouse4.LeftButton == ButtonState.Pressed)
            {
                // Pick-up: the first region whose last position is within tile size times
                // brushWidth of the cursor (320 units for a 64 tile and width 5) is held, and its
                // size becomes the brush size.
                if (this.selectMode && !this.DeleteMode && this.heldWaypointIndex == -1)
                {
                    int found = -1;
                    for (int i = 0; i < this.Waypoints.Count; i++)
                    {
                        if (this.Waypoints[i] != null)
                        {
                            Vector3 markerpos = this.Waypoints[i].LastPosition;
                            markerpos.Y = 0;
                            Vector3 mypos = this.MapView.Cursor.Position;
                            mypos.Y = 0;
                            if (RandomUtil.Distance(markerpos, mypos) < this.MapView.Terrain.GetTileSize() * this.brushWidth)
                            {
                                found = i;
                                break;
                            }
                        }
                    }
                    if (found > -1)
                    {
                        this.heldWaypointIndex = found;
                        this.selectMode = false;
                        this.previousMouse = Mouse.GetState();
                        this.brushWidth = this.Waypoints[this.heldWaypointIndex].CountX;
                        this.brushHeight = this.Waypoints[this.heldWaypointIndex].CountZ;
                        // Returning early skips the rest of Update, including undo and
                        // WasPainting, so previousMouse is stored here to keep the press from
                        // firing again.
                        return;
                    }
                    this.selectMode = false;
                    this.previousMouse = Mouse.GetState();
                    return;
                }
                if (!this.selectMode && this.DeleteMode)
                {
                    // The snapshot is pushed before the search, so a delete click that finds
                    // nothing still adds one.
                    this.UndoStack.Add(this.Tools.GetMapLines());
                    int removed = -1;
                    for (int i = 0; i < this.Waypoints.Count; i++)
                    {
                        if (this.Waypoints[i] != null)
                        {
                            Vector3 markerpos = this.Waypoints[i].LastPosition;
                            markerpos.Y = 0;
                            Vector3 mypos = this.MapView.Cursor.Position;
                            mypos.Y = 0;
                            if (RandomUtil.Distance(markerpos, mypos) < this.MapView.Terrain.GetTileSize() * this.brushWidth)
                            {
                                Components.Remove(this.Waypoints[i]);
                                this.Waypoints[i].Dispose();
                                this.Waypoints[i] = null;
                                removed = i;
                                break;
                            }
                        }
                    }
                    // A removed region leaves the list at once, so later regions move down one
                    // index.
                    if (removed > -1)
                    {
                        this.Waypoints.RemoveAt(removed);
                        this.DeleteMode = false;
                        this.previousMouse = Mouse.GetState();
                        return;
                    }
                }
                // A fresh click with no mode places a new region. Its start is the cursor cell
                // minus half the brush: width 4 at cell 20 starts at 18 and spans 18 to 21, and
                // width 5 spans 18 to 22.
                if (!this.selectMode && !this.DeleteMode && this.heldWaypointIndex == -1)
                {
                    this.UndoStack.Add(this.Tools.GetMapLines());
                    int tilesz = this.MapView.Terrain.GetTileSize();
                    int cellx = (int)(this.MapView.Cursor.Position.X / tilesz);
                    int cellz = (int)(this.MapView.Cursor.Position.Z / tilesz);
                    GridMarkerRenderer marker = new GridMarkerRenderer(this, this);
                    marker.Initialize();
                    Components.Add(marker);
                    if (this.IsEven(this.brushWidth))
                    {
                        marker.StartX = cellx - this.brushWidth / 2;
                    }
                    if (this.IsEven(this.brushHeight))
                    {
                        marker.StartZ = cellz - this.brushHeight / 2;
                    }
                    if (!this.IsEven(this.brushWidth))
                    {
                        marker.StartX = cellx - (this.brushWidth - 1) / 2;
                    }
                    if (!this.IsEven(this.brushHeight))
                    {
                        marker.StartZ = cellz - (this.brushHeight - 1) / 2;
                    }
                    marker.CountX = this.brushWidth;
                    marker.CountZ = this.brushHeight;
                    // New regions use height 2048, the same height that leaves a terrain cell
                    // unblocked.
                    marker.Height = 2048;
                    this.Waypoints.Add(marker);
                    // The label ends with the region's index in Waypoints at the time it is added.
                    marker.Label = StringResolver.ResolveString(647251196) + Convert.ToString(this.Waypoints.IndexOf(marker));
                }
                // Moves the held region so it centres on the cursor cell with the same start rule,
                // keeps its CountX and CountZ, and then releases it.
                if (!this.selectMode && !this.DeleteMode && this.heldWaypointIndex > -1)
                {
                    this.UndoStack.Add(this.Tools.GetMapLines());
                    int tilesz = this.MapView.Terrain.GetTileSize();
                    int cellx = (int)(this.MapView.Cursor.Position.X / tilesz);
                    int cellz = (int)(this.MapView.Cursor.Position.Z / tilesz);
                    if (this.IsEven(this.brushWidth))
                    {
                        this.Waypoints[this.heldWaypointIndex].StartX = cellx - this.brushWidth / 2;
                    }
                    if (this.IsEven(this.brushHeight))
                    {
                        this.Waypoints[this.heldWaypointIndex].StartZ = cellz - this.brushHeight / 2;
                    }
                    if (!this.IsEven(this.brushWidth))
                    {
                        this.Waypoints[this.heldWaypointIndex].StartX = cellx - (this.brushWidth - 1) / 2;
                    }
                    if (!this.IsEven(this.brushHeight))
                    {
                        this.Waypoints[this.heldWaypointIndex].StartZ = cellz - (this.brushHeight - 1) / 2;
                    }
                    this.heldWaypointIndex = -1;
                }
            }
        }

        //place or remove objects
        if (isInputActive == true)
        {
            // Runs on every held frame; the checks below refuse cells that are already taken, so
            // dragging places objects only on free cells.
            if (this.PrimaryPlacementEnabled || this.SecondaryPlacementEnabled)
            {
                MouseState mouse5 = Mouse.GetState();
                if (mouse5.LeftButton == ButtonState.Pressed)
                {
                    bool canplace = true;
                    for (int i = 0; i < this.MapObjects.Count; i++)
                    {
                        if (this.MapObjects[i] != null)
                        {
                            if (canplace == true)
                            {
                                Vector3 Position2 = this.MapObjects[i].WorldMatrix.Translation;
                                Position2.Y = 0;
                                Vector3 mypos = this.MapView.Cursor.Position;
                                mypos.Y = 0;
                                // Any object whose world position is within half a tile of the
                                // cursor blocks placement; with type 50 in either slot, that first
                                // object is removed instead.
                                if (RandomUtil.Distance(Position2, mypos) < this.MapView.Terrain.GetTileSize() / 2)
                                {
                                    canplace = false;
                                    if (this.PrimaryObjectType == 50 || this.SecondaryObjectType == 50)
                                    {
                                        this.UndoStack.Add(this.Tools.GetMapLines());
                                        this.MapObjects[i].SceneModel = null;
                                        this.MapObjects[i].Dispose();
                                        this.MapObjects[i] = null;
                                        this.Dirty = true;
                                        this.RebuildBlockedGrid();
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    if (canplace && this.PrimaryPlacementEnabled)
                    {
                        int tilesz = this.MapView.Terrain.GetTileSize();
                        int cellx = (int)(this.MapView.Cursor.Position.X / tilesz);
                        int cellz = (int)(this.MapView.Cursor.Position.Z / tilesz);
                        if (this.PrimaryObjectType > -1 && this.PrimaryObjectType < 40)
                        {
                            // The primary type checks its whole footprint against BlockedGrid:
                            // Size 3 on cell (20, 20) checks cells 19 to 21 in both directions.
                            int half = (PresetCatalog.CameraPresets[this.PrimaryObjectType].Size - 1) / 2;
                            for (int x = cellx - half; x < cellx - half + PresetCatalog.CameraPresets[this.PrimaryObjectType].Size; x++)
                            {
                                for (int z = cellz - half; z < cellz - half + PresetCatalog.CameraPresets[this.PrimaryObjectType].Size; z++)
                                {
                                    if (x > 0 && x < 128 && z > 0 && z < 128 && this.BlockedGrid[x, z] == 1)
                                    {
                                        canplace = false;
                                    }
                                }
                            }
                            if (canplace)
                            {
                                this.UndoStack.Add(this.Tools.GetMapLines());
                                SceneModelComponent model = new SceneModelComponent(this, this, this.PrimaryObjectType, this.Tools.variantIndex, cellx, cellz);
                                model.Initialize();
                                this.MapObjects.Add(model);
                                this.RebuildBlockedGrid();
                            }
                        }
                        // Set whenever primary placement handles a click, even when nothing was
                        // placed.
                        this.Dirty = true;
                    }
                    if (canplace && this.SecondaryPlacementEnabled)
                    {
                        int tilesz = this.MapView.Terrain.GetTileSize();
                        int cellx = (int)(this.MapView.Cursor.Position.X / tilesz);
                        int cellz = (int)(this.MapView.Cursor.Position.Z / tilesz);
                        if (this.SecondaryObjectType > -1 && this.SecondaryObjectType < 40)
                        {
                            // The secondary type checks only the cursor cell, not a footprint; a cell
                            // beyond 0..127 is not blocked.
                            if (cellx >= 0 && cellx < 128 && cellz >= 0 && cellz < 128 && this.BlockedGrid[cellx, cellz] == 1)
                            {
                                canplace = false;
                            }
                            if (canplace)
                            {
                                this.UndoStack.Add(this.Tools.GetMapLines());
                                SceneModelComponent model = new SceneModelComponent(this, this, this.SecondaryObjectType, this.Tools.variantIndex, cellx, cellz);
                                model.Initialize();
                                this.MapObjects.Add(model);
                                this.RebuildBlockedGrid();
                            }
                        }
                        this.Dirty = true;
                    }
                }
            }
        }

        if (this.Painting)
        {
            // A stroke ends only once both mouse buttons are up.
            if (Mouse.GetState().LeftButton == ButtonState.Released)
            {
                if (Mouse.GetState().RightButton == ButtonState.Released)
                {
                    this.Painting = false;
                }
            }
        }
        // Pushes one snapshot on the frame a stroke starts, before any cell is painted.
        if (!this.WasPainting && this.Painting)
        {
            this.UndoStack.Add(this.Tools.GetMapLines());
        }

        //undo with ctrl+z
        if (this.UndoStack.Count > 0 && !this.undoKeyDown)
        {
            // Undo needs Ctrl and a fresh press of Z, through undoKeyDown; with an empty stack
            // nothing happens.
            if (Keyboard.GetState().IsKeyDown(Keys.LeftControl) || Keyboard.GetState().IsKeyDown(Keys.RightControl))
            {
                if (Keyboard.GetState().IsKeyDown(Keys.Z))
                {
                    this.Tools.SetMapLines(this.UndoStack[this.UndoStack.Count - 1]);
                    // The restored snapshot is emptied and popped, so each snapshot is used once.
                    this.UndoStack[this.UndoStack.Count - 1].Clear();
                    this.UndoStack.RemoveAt(this.UndoStack.Count - 1);
                    this.RebuildBlockedGrid();
                    this.Dirty = true;
                }
            }
        }

        // Stored for the edge checks of the next frame; the early returns above skip these three
        // lines.
        this.previousMouse = Mouse.GetState();
        this.undoKeyDown = Keyboard.GetState().IsKeyDown(Keys.Z);
        this.WasPainting = this.Painting;
    }

    /// <summary>
    /// True for even values, including 0 and negative even numbers; negative odd numbers give a
    /// remainder of -1 and return false.
    /// </summary>
    public bool IsEven(int value)
    {
        if (value % 2 == 0)
        {
            return true;
        }
        return false;
    }

    protected override void Draw(GameTime gameTime)
    {
        // Until the splash finishes, only the base components draw; no map pass or scene render
        // runs.
        if (SplashScreenGameComponent.DisplayComplete == false)
        {
            base.Draw(gameTime);
            return;
        }

        // Redrawn every frame so painted cell types appear right away on the terrain overlay.
        this.RenderTerrainMap();

        // The plain overview is redrawn when it is stale and not shown, on every frame of brush
        // painting without the block map (so the brush square follows the cursor), and on the
        // frame brush mode toggles.
        if (!this.ShowOverview && !this.overviewDrawn || (this.BrushPaintMode && !this.ShowOverview || this.lastBrushPaintMode != this.BrushPaintMode))
        {
            this.RenderOverview();
            this.overviewDrawn = true;
        }


        // Counts down one per Draw; it never goes below -1 because the refresh sets that value.
        if (this.refreshDelay > 0)
        {
            this.refreshDelay -= 1;

        }

        // The delayed refresh redraws both maps, rebuilds the terrain mesh and refreshes the
        // overlay, then parks the counter at -1.
        if (this.refreshDelay == 0)
        {
            this.RenderTerrainMap();
            this.RenderOverview();
            this.MapView.Terrain.RebuildMesh();
            this.refreshDelay = -1;
            this.MapView.UpdateOverlay();
        }

        this.lastBrushPaintMode = this.BrushPaintMode;

        // The block map is drawn only when something changed and it is shown. Clearing
        // overviewDrawn makes the plain overview come back once ShowOverview is turned off.
        if (this.Dirty && this.ShowOverview)
        {
            this.RenderBlockMap();
            this.Dirty = false;
            this.overviewDrawn = false;
        }

        this.MapView.UpdateOverlay();
        this.terrainComponent.DrawTerrain();

        // The scene frame is opened on FrameState first and closed on it last, with the scene
        // interface's frame nested inside.
        FrameState.BeginFrameRendering(this.Camera.View, this.Camera.Projection, gameTime, Environment, FrameBufferSet, true);
        SceneHost.BeginFrameRendering(FrameState);
        SceneHost.RenderManager.Render();
        // Markers and entities render inside the open scene frame, with the scene's view and
        // projection.
        this.Markers.Draw(gameTime);
        this.Entities.Render(gameTime);
        SceneHost.EndFrameRendering();
        FrameState.EndFrameRendering();

        this.UpdateFrameRate(gameTime);

        // Draws the visible components; markers are hidden and were drawn above.
        base.Draw(gameTime);

        // Menus are updated after the components draw, and the status line and cursor come after
        // them so they stay on top.
        this.Tools.ViewMenu.ApplyEntries();
        this.Tools.TerrainMenu.ApplyEntries();
        this.Tools.ObjectMenu.ApplyEntries();
        this.Tools.DecorMenu.ApplyEntries();
        this.Tools.TextureMenu.ApplyEntries();

        DisplayFrameRate();

        Painter.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
        if (this.IsActive)
        {
            if (!this.selectMode && !this.DeleteMode)
            {
                // The 32 by 32 cursor image is shifted left 7 and up 5 pixels; select and delete
                // mode use the second image tinted light blue.
                Painter.Draw(this.mouseback, new Rectangle(Mouse.GetState().X - 7, Mouse.GetState().Y - 5, 32, 32), Color.White);
            }
            if (this.selectMode || this.DeleteMode)
            {
                Painter.Draw(this.mouseselect, new Rectangle(Mouse.GetState().X - 7, Mouse.GetState().Y - 5, 32, 32), Color.LightBlue);
            }
        }
        Painter.End();

    }

    /// <summary>
    /// Clamps the camera focus inside the map and, when the height is not fixed, lifts it to the
    /// ground.
    /// </summary>
    private void SetCameraPositionOnTerrain(GameTime gameTime)
    {
        Vector3 tp = this.Camera.Focus;

        float tilesz = this.MapView.Terrain.GetTileSize();

        float edgesizeoffset = tilesz * 2;

        float edgesizeoffsetbegin = 128f * tilesz * this.worldScale;

        // The terrain is sampled at the focus before clamping, so the height belongs to the
        // unclamped position.
        float yclimb = this.MapView.Terrain.GetHeightMap().Sample(tp.X, tp.Z) + this.loadheader;


        // With a 64 tile and worldScale 1, X is held between 128 and 128 * 64 = 8192.
        if (tp.X < edgesizeoffset) { tp.X = edgesizeoffset; }
        if (tp.X > (edgesizeoffsetbegin)) { tp.X = (edgesizeoffsetbegin); }

        // The focus follows the ground only when fixedCameraHeight is off and the focus is below
        // 10000 units.
        if (!this.fixedCameraHeight && this.Camera.Focus.Y < 10000)
        {
            tp.Y = yclimb;
        }

        // Z has a larger lower bound: 128 + 1200 = 1328 for a 64 tile, with the same upper bound
        // as X.
        if (tp.Z < edgesizeoffset + 1200) { tp.Z = edgesizeoffset + 1200; }
        if (tp.Z > edgesizeoffsetbegin) { tp.Z = (edgesizeoffsetbegin); }

        this.Camera.Focus = tp;

    }

    /// <summary>
    /// Counts frames until more than one second has built up, then publishes the count and starts
    /// over.
    /// </summary>
    private void UpdateFrameRate(GameTime gameTime)
    {
        elapsedSeconds += gameTime.ElapsedGameTime.TotalSeconds;
        if (elapsedSeconds > 1d) //every second
        {
            // The frame that crosses the second is not counted in frames, so it is added here: 59
            // counted frames report 60.
            FrameRate = frames + 1;
            frames = 0;
            // Any time past the full second is dropped, so each count window starts from zero.
            elapsedSeconds = 0d;
            return;
        }
        frames++;
    }
}
