/*
 * Builds the map editor's on-screen controls and adds them all to Game.Components: a left column
 * of tooltip buttons, a right column of text buttons, six paged menus along the bottom, and shared
 * dialogs and file lists. Initialize must run before Update, because every control field stays
 * null until it is created there. Each Update reads the WasClicked and SelectedIndex values,
 * clears them, sets a 30-frame ClickCooldown and writes the result into the MapEditor given to the
 * constructor. Actions that change the map first raise the shared confirmDialog with a pending
 * flag and act on its SelectedOption in a later frame. Height smoothing and file-list picks run
 * outside the block that a visible dialog or list suspends.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Text;
using System.Collections.Generic;

public sealed partial class MapEditor2 : GameComponent {
	/// <summary>
	/// Every control writes its result into this editor, and Initialize reads the viewport size
	/// from its GraphicsDevice.
	/// </summary>
	private MapEditor editor;
	/// <summary>
	/// There is one flag per action that waits for a dialog answer. Each flag is set when its
	/// button raises confirmDialog (openDialog for pendingOpen) and cleared once the confirm or
	/// cancel option is read. This lets one dialog serve several actions in turn. pendingFlatten
	/// leads to MirrorLayout(false) and pendingWaterToggle to MirrorLayout(true).
	/// </summary>
	public bool pendingExit, pendingScale, pendingFlatten, pendingWaterToggle, pendingRandomize, pendingMapClear, pendingOpen, pendingReset;
	/// <summary>
	/// The reset, clear-messages, exit, scale, both mirror and randomize actions share this dialog.
	/// Its SelectedOption is compared against one confirm string and one cancel string, then set
	/// back to the idle value that Initialize also gives currentMapPath.
	/// </summary>
	public ChoiceDialog confirmDialog;
	/// <summary>
	/// The save flow uses this screen. Its StatusText reports confirm or cancel, and on confirm its
	/// EnteredText becomes both the SaveMap argument and the new currentMapPath.
	/// </summary>
	public TextEntryScreen openDialog;
	/// <summary>
	/// The left-column buttons sit at x = 20, except ClearButton and FolderButton. Their rows are
	/// spaced by the weoo value set in Initialize.
	/// </summary>
	public TooltipButton MenuButton, DecorButton, TerrainButton, BrushButton, ObjectsButton, ResetButton, OpenButton;
	public TooltipButton PagesButton, PagesLoadButton, ClearButton, ExitButton, SaveButton, FolderButton;
	/// <summary>
	/// These are the right-hand column buttons. All are created hidden, and MenuButton shows or
	/// hides them together as one group.
	/// </summary>
	public Button ViewModeButton, TerrainPanelButton, BrushModeButton, CameraButton, TextureCycleButton;
	public Button RegenerateButton, ScaleButton, ShadowButton, WaterButton, RandomizeButton;
	/// <summary>
	/// MapList shows saved map names and PrefabList shows prefab names, both trimmed from file
	/// paths in Initialize. Picking a line loads it near the end of Update, and the list then hides
	/// itself.
	/// </summary>
	public PagedListPanel MapList, PrefabList;
	/// <summary>
	/// All six pagers are placed at the same spot along the bottom edge and start hidden. Their
	/// toggle buttons switch them on and off, and their SelectedIndex is read in Update.
	/// </summary>
	public HorizontalPager TerrainMenu, ObjectMenu, DecorMenu, ViewMenu, TextureMenu, ToolMenu;
	private ResolutionDialog resolutionDialog;
	public string statusText;
	/// <summary>
	/// Holds the name of the map last saved. It starts at the idle value and returns to it on
	/// reset. The save flow compares it with that value to decide whether to prefill the name box.
	/// SaveButton writes it to the launch file.
	/// </summary>
	public string currentMapPath;
	/// <summary>
	/// Holds the user's personal folder, read once in Initialize. SaveButton writes the launch file
	/// under this path.
	/// </summary>
	private string documentsPath;
	/// <summary>
	/// Indexes texturePacks. Each TextureCycleButton click advances it and wraps it to 0 once it
	/// reaches the array length.
	/// </summary>
	public int textureIndex;
	/// <summary>
	/// Every right-column button, pager and dialog reads this value in Initialize. It therefore
	/// only takes effect if set before Initialize runs, and otherwise stays at the int default of
	/// 0.
	/// </summary>
	public int drawOrderBase;
	/// <summary>
	/// True while height smoothing with the left mouse button is armed. BrushModeButton toggles it,
	/// and TerrainPanelButton clears it.
	/// </summary>
	public bool brushMode;
	/// <summary>
	/// Counts the frames left before the next smoothing stroke. Each stroke sets it to 10, and it
	/// drops by one every Update until it reaches zero.
	/// </summary>
	private int paintCooldown;
	/// <summary>
	/// Collects one line per failed process launch. It is emptied by the clear-messages confirm and
	/// by a map reset.
	/// </summary>
	private StringBuilder builder;
	/// <summary>
	/// Counts the lines appended to builder. Any value above zero makes ClearButton visible on the
	/// next pass.
	/// </summary>
	public int messageCount;
	/// <summary>
	/// Cycles through 1 to 4 and names the variant icon shown on the second entry of both
	/// TerrainMenu and ObjectMenu.
	/// </summary>
	public int variantIndex = 1;
	/// <summary>
	/// Five pack names, chosen by textureIndex. The array length sets where textureIndex wraps, and
	/// the names are built into the TextureMenu icon paths.
	/// </summary>
	public readonly string[] texturePacks = new string[] {
		StringResolver.ResolveString(647239999),
		StringResolver.ResolveString(647239980),
		StringResolver.ResolveString(647239961),
		StringResolver.ResolveString(647239942),
		StringResolver.ResolveString(647240181)
	};

	//Constructor
	public MapEditor2(Game game, MapEditor mapEditor)
		: base(game) {
		// The constructor only stores the editor. All controls are built later in Initialize, once
		// the graphics device and viewport exist.
		editor = mapEditor;
	}

	//Initialize
	public override void Initialize() {

		// Positions anchored to the right or bottom edge are worked out once here from the
		// viewport width and height.
		Viewport viewport = editor.GraphicsDevice.Viewport;

		int vhpx = viewport.Width;
		int vhpy = (editor.GraphicsDevice.Viewport.Height);

		// Starts with no map name. The same resolved value also serves as the cleared state of
		// both dialogs.
		currentMapPath = StringResolver.ResolveString(647240163);

		builder = new StringBuilder();

		// Sets the pixel gap between left-column rows: row n sits at y = 20 + 53 * n. For example,
		// SaveButton on row 10 lands at y = 550, ExitButton on row 9 at y = 497, and DecorButton
		// on row 1 at y = 73.
		int weoo = 53;

		// Each tooltip button follows the same steps: construct, Initialize, copy this component's
		// UpdateOrder, load its icon, then register it so the framework updates it every frame.
		SaveButton = new TooltipButton(Game, editor, new Vector2(20, 20 + (weoo * 10)), StringResolver.ResolveString(647240171));
		SaveButton.Initialize();
		SaveButton.UpdateOrder = UpdateOrder;
		SaveButton.LoadIcon(StringResolver.ResolveString(647240159));
		Game.Components.Add(SaveButton);

		ExitButton = new TooltipButton(Game, editor, new Vector2(20, 20 + (weoo * 9)), StringResolver.ResolveString(647240124));
		ExitButton.Initialize();
		ExitButton.UpdateOrder = UpdateOrder;
		ExitButton.LoadIcon(StringResolver.ResolveString(647240110));
		Game.Components.Add(ExitButton);

		// ClearButton sits at x = 95 on row 8 (y = 444), beside PagesLoadButton at x = 20 on the
		// same row. It starts hidden, and Update only shows it while messageCount is above zero.
		ClearButton = new TooltipButton(Game, editor, new Vector2(95, 20 + (weoo * 8)), StringResolver.ResolveString(647240075));
		ClearButton.Initialize();
		ClearButton.UpdateOrder = UpdateOrder;
		ClearButton.LoadIcon(StringResolver.ResolveString(647240296));
		ClearButton.Visible = false;
		Game.Components.Add(ClearButton);

		PagesLoadButton = new TooltipButton(Game, editor, new Vector2(20, 20 + (weoo * 8)), StringResolver.ResolveString(647240267));
		PagesLoadButton.Initialize();
		PagesLoadButton.UpdateOrder = UpdateOrder;
		PagesLoadButton.LoadIcon(StringResolver.ResolveString(647240296));
		Game.Components.Add(PagesLoadButton);

		PagesButton = new TooltipButton(Game, editor, new Vector2(20, 20 + (weoo * 7)), StringResolver.ResolveString(647240229));
		PagesButton.Initialize();
		PagesButton.UpdateOrder = UpdateOrder;
		PagesButton.LoadIcon(StringResolver.ResolveString(647240221));
		Game.Components.Add(PagesButton);

		OpenButton = new TooltipButton(Game, editor, new Vector2(20, 20 + (weoo * 6)), StringResolver.ResolveString(647240442));
		OpenButton.Initialize();
		OpenButton.UpdateOrder = UpdateOrder;
		OpenButton.LoadIcon(StringResolver.ResolveString(647240159));
		Game.Components.Add(OpenButton);

		ResetButton = new TooltipButton(Game, editor, new Vector2(20, 20 + (weoo * 5)), StringResolver.ResolveString(647240401));
		ResetButton.Initialize();
		ResetButton.UpdateOrder = UpdateOrder;
		ResetButton.LoadIcon(StringResolver.ResolveString(647240391));
		Game.Components.Add(ResetButton);

		ObjectsButton = new TooltipButton(Game, editor, new Vector2(20, 20 + (weoo * 4)), StringResolver.ResolveString(647240355));
		ObjectsButton.Initialize();
		ObjectsButton.UpdateOrder = UpdateOrder;
		ObjectsButton.LoadIcon(StringResolver.ResolveString(647240344));
		Game.Components.Add(ObjectsButton);

		BrushButton = new TooltipButton(Game, editor, new Vector2(20, 20 + (weoo * 3)), StringResolver.ResolveString(647240569));
		BrushButton.Initialize();
		BrushButton.UpdateOrder = UpdateOrder;
		BrushButton.LoadIcon(StringResolver.ResolveString(647240555));
		Game.Components.Add(BrushButton);

		TerrainButton = new TooltipButton(Game, editor, new Vector2(20, 20 + (weoo * 2)), StringResolver.ResolveString(647240526));
		TerrainButton.Initialize();
		TerrainButton.UpdateOrder = UpdateOrder;
		TerrainButton.LoadIcon(StringResolver.ResolveString(647240505));
		Game.Components.Add(TerrainButton);

		DecorButton = new TooltipButton(Game, editor, new Vector2(20, 20 + weoo), StringResolver.ResolveString(647240470));
		DecorButton.Initialize();
		DecorButton.UpdateOrder = UpdateOrder;
		DecorButton.LoadIcon(StringResolver.ResolveString(647240454));
		Game.Components.Add(DecorButton);

		// FolderButton sits at (90, 20), next to MenuButton on the top row, instead of in the left
		// column.
		FolderButton = new TooltipButton(Game, editor, new Vector2(90, 20), StringResolver.ResolveString(647240679));
		FolderButton.Initialize();
		FolderButton.UpdateOrder = UpdateOrder;
		FolderButton.LoadIcon(StringResolver.ResolveString(647240296));
		Game.Components.Add(FolderButton);

		MenuButton = new TooltipButton(Game, editor, new Vector2(20, 20), StringResolver.ResolveString(647240640));
		MenuButton.Initialize();
		MenuButton.UpdateOrder = UpdateOrder;
		MenuButton.LoadIcon(StringResolver.ResolveString(647240627));
		Game.Components.Add(MenuButton);

		//Main buttons

		ViewModeButton = new Button(Game, editor, new Vector2((vhpx - 215), 20));
		// The right-column buttons sit at x = viewport width minus 215, which is 1065 on a
		// 1280-pixel-wide viewport. They step down 55 pixels at a time, from y = 20 to y = 515.
		ViewModeButton.Initialize();
		ViewModeButton.UpdateOrder = UpdateOrder;
		ViewModeButton.Text = StringResolver.ResolveString(647240595);
		ViewModeButton.DrawOrder = drawOrderBase;
		ViewModeButton.Visible = false;
		Game.Components.Add(ViewModeButton);

		TerrainPanelButton = new Button(Game, editor, new Vector2((vhpx - 215), 75));
		TerrainPanelButton.Initialize();
		TerrainPanelButton.UpdateOrder = UpdateOrder;
		TerrainPanelButton.Text = StringResolver.ResolveString(647240577);
		TerrainPanelButton.DrawOrder = drawOrderBase;
		TerrainPanelButton.Visible = false;
		Game.Components.Add(TerrainPanelButton);

		BrushModeButton = new Button(Game, editor, new Vector2((vhpx - 215), 130));
		BrushModeButton.Initialize();
		BrushModeButton.UpdateOrder = UpdateOrder;
		BrushModeButton.Text = StringResolver.ResolveString(647240589);
		BrushModeButton.DrawOrder = drawOrderBase;
		BrushModeButton.Visible = false;
		Game.Components.Add(BrushModeButton);

		CameraButton = new Button(Game, editor, new Vector2((vhpx - 215), 185));
		CameraButton.Initialize();
		CameraButton.UpdateOrder = UpdateOrder;
		CameraButton.Text = StringResolver.ResolveString(647240802);
		CameraButton.DrawOrder = drawOrderBase;
		CameraButton.Visible = false;
		Game.Components.Add(CameraButton);

		TextureCycleButton = new Button(Game, editor, new Vector2((vhpx - 215), 240));
		TextureCycleButton.Initialize();
		TextureCycleButton.UpdateOrder = UpdateOrder;
		TextureCycleButton.Text = StringResolver.ResolveString(647240785);
		TextureCycleButton.DrawOrder = drawOrderBase;
		TextureCycleButton.Visible = false;
		Game.Components.Add(TextureCycleButton);

		RegenerateButton = new Button(Game, editor, new Vector2((vhpx - 215), 295));
		RegenerateButton.Initialize();
		RegenerateButton.UpdateOrder = UpdateOrder;
		RegenerateButton.Text = StringResolver.ResolveString(647240775);
		RegenerateButton.DrawOrder = drawOrderBase;
		RegenerateButton.Visible = false;
		Game.Components.Add(RegenerateButton);

		ScaleButton = new Button(Game, editor, new Vector2((vhpx - 215), 350));
		ScaleButton.Initialize();
		ScaleButton.UpdateOrder = UpdateOrder;
		ScaleButton.Text = StringResolver.ResolveString(647240767);
		ScaleButton.DrawOrder = drawOrderBase;
		ScaleButton.Visible = false;
		Game.Components.Add(ScaleButton);

		RandomizeButton = new Button(Game, editor, new Vector2((vhpx - 215), 405));
		RandomizeButton.Initialize();
		RandomizeButton.UpdateOrder = UpdateOrder;
		RandomizeButton.Text = StringResolver.ResolveString(647240726);
		RandomizeButton.DrawOrder = drawOrderBase;
		RandomizeButton.Visible = false;
		Game.Components.Add(RandomizeButton);

		ShadowButton = new Button(Game, editor, new Vector2((vhpx - 215), 460));
		ShadowButton.Initialize();
		ShadowButton.UpdateOrder = UpdateOrder;
		ShadowButton.Text = StringResolver.ResolveString(647240717);
		ShadowButton.DrawOrder = drawOrderBase;
		ShadowButton.Visible = false;
		Game.Components.Add(ShadowButton);

		WaterButton = new Button(Game, editor, new Vector2((vhpx - 215), 515));
		WaterButton.Initialize();
		WaterButton.UpdateOrder = UpdateOrder;
		WaterButton.Text = StringResolver.ResolveString(647240928);
		WaterButton.DrawOrder = drawOrderBase;
		WaterButton.Visible = false;
		Game.Components.Add(WaterButton);

		// View menu

		ViewMenu = new HorizontalPager(Game, editor, new Vector2(0, (vhpy) - 80));
		// Each pager sits 80 pixels above the bottom edge, for example at y = 640 on a 720-pixel
		// viewport. An UpdateOrder one lower than this component makes the framework update the
		// pager first, so a selection made this frame is already set when this Update reads it.
		ViewMenu.Initialize();
		ViewMenu.DrawOrder = drawOrderBase;
		ViewMenu.UpdateOrder = UpdateOrder - 1;
		ViewMenu.Visible = false;
		Game.Components.Add(ViewMenu);

		// Update treats positions 0 to 3 as view indices, 4 as the brush-width cycle, and 5 and 6
		// as overview on and off, so reordering these entries changes their behaviour.
		ViewMenu.AddEntry(StringResolver.ResolveString(647240627), StringResolver.ResolveString(647240915));
		ViewMenu.AddEntry(StringResolver.ResolveString(647240906), StringResolver.ResolveString(647240876));
		ViewMenu.AddEntry(StringResolver.ResolveString(647240833), StringResolver.ResolveString(647241059));
		ViewMenu.AddEntry(StringResolver.ResolveString(647241048), StringResolver.ResolveString(647241018));
		ViewMenu.AddEntry(StringResolver.ResolveString(647241007), StringResolver.ResolveString(647240974));
		ViewMenu.AddEntry(StringResolver.ResolveString(647241190), StringResolver.ResolveString(647241161));
		ViewMenu.AddEntry(StringResolver.ResolveString(647241104), StringResolver.ResolveString(647241335));

		// Texture menu

		TextureMenu = new HorizontalPager(Game, editor, new Vector2(0, (vhpy) - 80));
		TextureMenu.Initialize();
		TextureMenu.DrawOrder = drawOrderBase;
		TextureMenu.UpdateOrder = UpdateOrder - 1;
		TextureMenu.Visible = false;
		Game.Components.Add(TextureMenu);

		// Positions 0 to 3 choose a paint cell type and position 4 cycles the rectangle brush
		// size. TextureCycleButton rebuilds these titles in the same order.
		TextureMenu.AddEntry(StringResolver.ResolveString(647241310), StringResolver.ResolveString(647241255));
		TextureMenu.AddEntry(StringResolver.ResolveString(647241245), StringResolver.ResolveString(647241447));
		TextureMenu.AddEntry(StringResolver.ResolveString(647241437), StringResolver.ResolveString(647241383));
		TextureMenu.AddEntry(StringResolver.ResolveString(647241373), StringResolver.ResolveString(647241578));
		TextureMenu.AddEntry(StringResolver.ResolveString(647241536), StringResolver.ResolveString(647240974));

		// Terrain menu

		TerrainMenu = new HorizontalPager(Game, editor, new Vector2(0, (vhpy) - 80));
		TerrainMenu.Initialize();
		TerrainMenu.DrawOrder = drawOrderBase;
		TerrainMenu.UpdateOrder = UpdateOrder - 1;
		TerrainMenu.Visible = false;
		Game.Components.Add(TerrainMenu);

		// The first title here is the same resolved string Update compares against to set object
		// type 50. Position 1 cycles variantIndex, and positions from 2 onward map to
		// PrimaryObjectType values.
		TerrainMenu.AddEntry(StringResolver.ResolveString(647241535), StringResolver.ResolveString(647241503));
		TerrainMenu.AddEntry(StringResolver.ResolveString(647241719), StringResolver.ResolveString(647241684));
		TerrainMenu.AddEntry(StringResolver.ResolveString(647241648), StringResolver.ResolveString(647241626));
		TerrainMenu.AddEntry(StringResolver.ResolveString(647241614), StringResolver.ResolveString(647237718));
		TerrainMenu.AddEntry(StringResolver.ResolveString(647237704), StringResolver.ResolveString(647237677));
		TerrainMenu.AddEntry(StringResolver.ResolveString(647237659), StringResolver.ResolveString(647237865));
		TerrainMenu.AddEntry(StringResolver.ResolveString(647237825), StringResolver.ResolveString(647237803));
		TerrainMenu.AddEntry(StringResolver.ResolveString(647237791), StringResolver.ResolveString(647237991));
		TerrainMenu.AddEntry(StringResolver.ResolveString(647237976), StringResolver.ResolveString(647237920));
		TerrainMenu.AddEntry(StringResolver.ResolveString(647237906), StringResolver.ResolveString(647238140));
		TerrainMenu.AddEntry(StringResolver.ResolveString(647238096), StringResolver.ResolveString(647238074));
		TerrainMenu.AddEntry(StringResolver.ResolveString(647238062), StringResolver.ResolveString(647238268));
		TerrainMenu.AddEntry(StringResolver.ResolveString(647238230), StringResolver.ResolveString(647238181));
		TerrainMenu.AddEntry(StringResolver.ResolveString(647238144), StringResolver.ResolveString(647238378));

		// Object menu

		ObjectMenu = new HorizontalPager(Game, editor, new Vector2(0, (vhpy) - 80));
		ObjectMenu.Initialize();
		ObjectMenu.DrawOrder = drawOrderBase;
		ObjectMenu.UpdateOrder = UpdateOrder - 1;
		ObjectMenu.Visible = false;
		Game.Components.Add(ObjectMenu);

		// The first two entries use the same resolved strings as the first two in TerrainMenu. As
		// a result, the variant icon on position 1 is reloaded in both menus together.
		ObjectMenu.AddEntry(StringResolver.ResolveString(647241535), StringResolver.ResolveString(647238336));
		ObjectMenu.AddEntry(StringResolver.ResolveString(647241719), StringResolver.ResolveString(647241684));
		ObjectMenu.AddEntry(StringResolver.ResolveString(647238330), StringResolver.ResolveString(647238298));
		ObjectMenu.AddEntry(StringResolver.ResolveString(647238280), StringResolver.ResolveString(647238509));
		ObjectMenu.AddEntry(StringResolver.ResolveString(647238465), StringResolver.ResolveString(647238439));
		ObjectMenu.AddEntry(StringResolver.ResolveString(647238427), StringResolver.ResolveString(647238651));
		ObjectMenu.AddEntry(StringResolver.ResolveString(647238633), StringResolver.ResolveString(647238599));
		ObjectMenu.AddEntry(StringResolver.ResolveString(647238579), StringResolver.ResolveString(647238545));
		ObjectMenu.AddEntry(StringResolver.ResolveString(647238530), StringResolver.ResolveString(647238754));
		ObjectMenu.AddEntry(StringResolver.ResolveString(647238736), StringResolver.ResolveString(647238735));
		ObjectMenu.AddEntry(StringResolver.ResolveString(647238716), StringResolver.ResolveString(647238657));
		ObjectMenu.AddEntry(StringResolver.ResolveString(647238901), StringResolver.ResolveString(647238870));

		// Decor menu

		DecorMenu = new HorizontalPager(Game, editor, new Vector2(0, (vhpy) - 80));
		DecorMenu.Initialize();
		DecorMenu.DrawOrder = drawOrderBase;
		DecorMenu.UpdateOrder = UpdateOrder - 1;
		DecorMenu.Visible = false;
		Game.Components.Add(DecorMenu);

		// This is the only pager Update reads across pages. The flat position of an entry, page
		// offset included, minus 3 becomes ActiveToolId, so the order of these entries fixes the
		// tool each one selects.
		DecorMenu.AddEntry(StringResolver.ResolveString(647241535), StringResolver.ResolveString(647238853));
		DecorMenu.AddEntry(StringResolver.ResolveString(647238842), StringResolver.ResolveString(647238812));
		DecorMenu.AddEntry(StringResolver.ResolveString(647238795), StringResolver.ResolveString(647238994));
		DecorMenu.AddEntry(StringResolver.ResolveString(647238983), StringResolver.ResolveString(647238952));
		DecorMenu.AddEntry(StringResolver.ResolveString(647238932), StringResolver.ResolveString(647239157));
		DecorMenu.AddEntry(StringResolver.ResolveString(647239140), StringResolver.ResolveString(647239109));
		DecorMenu.AddEntry(StringResolver.ResolveString(647239092), StringResolver.ResolveString(647239061));
		DecorMenu.AddEntry(StringResolver.ResolveString(647239044), StringResolver.ResolveString(647239269));
		DecorMenu.AddEntry(StringResolver.ResolveString(647239252), StringResolver.ResolveString(647239221));
		DecorMenu.AddEntry(StringResolver.ResolveString(647239204), StringResolver.ResolveString(647239173));
		DecorMenu.AddEntry(StringResolver.ResolveString(647239412), StringResolver.ResolveString(647239381));
		DecorMenu.AddEntry(StringResolver.ResolveString(647239364), StringResolver.ResolveString(647239333));
		DecorMenu.AddEntry(StringResolver.ResolveString(647239316), StringResolver.ResolveString(647239542));
		DecorMenu.AddEntry(StringResolver.ResolveString(647239524), StringResolver.ResolveString(647239496));
		DecorMenu.AddEntry(StringResolver.ResolveString(647239478), StringResolver.ResolveString(647239450));
		DecorMenu.AddEntry(StringResolver.ResolveString(647239432), StringResolver.ResolveString(647239660));
		DecorMenu.AddEntry(StringResolver.ResolveString(647238983), StringResolver.ResolveString(647239642));
		DecorMenu.AddEntry(StringResolver.ResolveString(647238983), StringResolver.ResolveString(647239621));
		DecorMenu.AddEntry(StringResolver.ResolveString(647238983), StringResolver.ResolveString(647239604));
		DecorMenu.AddEntry(StringResolver.ResolveString(647238983), StringResolver.ResolveString(647239587));
		DecorMenu.AddEntry(StringResolver.ResolveString(647239598), StringResolver.ResolveString(647235697));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235682), StringResolver.ResolveString(647235650));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235663), StringResolver.ResolveString(647235601));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647235810));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647235796));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647235783));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647235768));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647235759));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647235714));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647235958));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647235948));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647235907));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647235902));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647235866));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647236088));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236055), StringResolver.ResolveString(647236024));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236055), StringResolver.ResolveString(647236010));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236055), StringResolver.ResolveString(647235997));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647236209));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236055), StringResolver.ResolveString(647236201));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236055), StringResolver.ResolveString(647236191));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236055), StringResolver.ResolveString(647236150));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236142), StringResolver.ResolveString(647236338));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236142), StringResolver.ResolveString(647236327));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236310), StringResolver.ResolveString(647236280));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236055), StringResolver.ResolveString(647236264));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236055), StringResolver.ResolveString(647236247));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236055), StringResolver.ResolveString(647236231));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236055), StringResolver.ResolveString(647236472));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236055), StringResolver.ResolveString(647236459));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236055), StringResolver.ResolveString(647236447));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236404), StringResolver.ResolveString(647236375));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647236363));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647236603));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647236584));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647236567));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236550), StringResolver.ResolveString(647236517));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236482), StringResolver.ResolveString(647236712));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236482), StringResolver.ResolveString(647236703));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236482), StringResolver.ResolveString(647236663));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236624), StringResolver.ResolveString(647236854));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236624), StringResolver.ResolveString(647236845));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236624), StringResolver.ResolveString(647236805));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236798), StringResolver.ResolveString(647236740));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236798), StringResolver.ResolveString(647236987));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236798), StringResolver.ResolveString(647236947));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236940), StringResolver.ResolveString(647236882));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236940), StringResolver.ResolveString(647236873));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236940), StringResolver.ResolveString(647237089));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647237082));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647237042));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647237035));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647236994));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647237244));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647237207));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647237171));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647237137));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236404), StringResolver.ResolveString(647237360));
		DecorMenu.AddEntry(StringResolver.ResolveString(647237344), StringResolver.ResolveString(647237315));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236404), StringResolver.ResolveString(647237299));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236404), StringResolver.ResolveString(647237285));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236404), StringResolver.ResolveString(647237277));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236404), StringResolver.ResolveString(647237263));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236310), StringResolver.ResolveString(647237479));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236310), StringResolver.ResolveString(647237468));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236310), StringResolver.ResolveString(647237425));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236404), StringResolver.ResolveString(647237677));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236404), StringResolver.ResolveString(647237414));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236404), StringResolver.ResolveString(647237402));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236404), StringResolver.ResolveString(647237620));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236404), StringResolver.ResolveString(647237604));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236404), StringResolver.ResolveString(647237594));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236404), StringResolver.ResolveString(647237577));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236404), StringResolver.ResolveString(647237566));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236404), StringResolver.ResolveString(647237546));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236404), StringResolver.ResolveString(647237532));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236404), StringResolver.ResolveString(647237513));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647233654));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647233643));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647233601));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647233587));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647233572));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647233538));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647233764));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647233729));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236055), StringResolver.ResolveString(647233697));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236404), StringResolver.ResolveString(647233686));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647233669));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647233910));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647233900));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647233883));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647233842));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647233834));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647233797));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647234047));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647234006));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647233968));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647233963));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647233923));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647234164));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647234149));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647234134));
		DecorMenu.AddEntry(StringResolver.ResolveString(647235588), StringResolver.ResolveString(647234119));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236404), StringResolver.ResolveString(647234104));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236404), StringResolver.ResolveString(647234068));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236404), StringResolver.ResolveString(647234290));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236404), StringResolver.ResolveString(647234262));
		DecorMenu.AddEntry(StringResolver.ResolveString(647236404), StringResolver.ResolveString(647234252));

		// Tool menu

		ToolMenu = new HorizontalPager(Game, editor, new Vector2(0, (vhpy) - 80));
		ToolMenu.Initialize();
		ToolMenu.DrawOrder = drawOrderBase;
		ToolMenu.UpdateOrder = UpdateOrder - 1;
		ToolMenu.Visible = false;
		Game.Components.Add(ToolMenu);

		// Three entries, read by position in Update: 0 toggles delete mode, 1 reopens
		// resolutionDialog, and 2 turns on selectMode.
		ToolMenu.AddEntry(StringResolver.ResolveString(647241535), StringResolver.ResolveString(647234216));
		ToolMenu.AddEntry(StringResolver.ResolveString(647234176), StringResolver.ResolveString(647240974));
		ToolMenu.AddEntry(StringResolver.ResolveString(647240344), StringResolver.ResolveString(647234400));

		// dialogs

		confirmDialog = new ChoiceDialog(Game, editor, new Vector2((vhpx / 2) - 300, (vhpy / 2) - 40));
		// Placed at half the viewport width minus 300 and half the height minus 40. On a 1280 by
		// 720 viewport that is (340, 320), and openDialog and resolutionDialog use the same spot.
		confirmDialog.Initialize();
		confirmDialog.UpdateOrder = UpdateOrder - 1;
		confirmDialog.DrawOrder = drawOrderBase;
		confirmDialog.Visible = false;
		Game.Components.Add(confirmDialog);

		openDialog = new TextEntryScreen(Game, editor, new Vector2((vhpx / 2) - 300, (vhpy / 2) - 40));
		openDialog.Initialize();
		openDialog.UpdateOrder = UpdateOrder - 1;
		openDialog.DrawOrder = drawOrderBase;
		openDialog.Visible = false;
		Game.Components.Add(openDialog);

		// Both lists share the position (half width minus 120, 64), for example (520, 64) at 1280
		// pixels wide. Only one is opened at a time by its own button.
		MapList = new PagedListPanel(Game, editor, new Vector2((vhpx / 2) - 120, 64));
		MapList.Initialize();
		MapList.UpdateOrder = UpdateOrder - 1;
		MapList.DrawOrder = drawOrderBase;
		MapList.Visible = false;
		Game.Components.Add(MapList);

		PrefabList = new PagedListPanel(Game, editor, new Vector2((vhpx / 2) - 120, 64));
		PrefabList.Initialize();
		PrefabList.UpdateOrder = UpdateOrder - 1;
		PrefabList.DrawOrder = drawOrderBase;
		PrefabList.Visible = false;
		Game.Components.Add(PrefabList);

		// Only ToolMenu position 1 opens this dialog, which first clears its input text.
		resolutionDialog = new ResolutionDialog(Game, editor, new Vector2((vhpx / 2) - 300, (vhpy / 2) - 40));
		resolutionDialog.Initialize();
		resolutionDialog.UpdateOrder = UpdateOrder - 1;
		resolutionDialog.DrawOrder = drawOrderBase;
		resolutionDialog.Visible = false;
		Game.Components.Add(resolutionDialog);

		// map list
		string userPath = AppContext.BaseDirectory + StringResolver.ResolveString(647234388);
		// GetFiles returns full paths. Each name is trimmed by removing the directory prefix by
		// its character count and then a seven-character suffix, leaving the bare name for the
		// list. A name too short for the second Remove throws ArgumentOutOfRangeException, and the
		// empty catch skips that file.
		string[] files = Directory.GetFiles(userPath);
		for (int loop = 0; loop < files.Length; loop++) {
			try {
				files[loop] = files[loop].Remove(0, userPath.Length);
				files[loop] = files[loop].Remove(files[loop].Length - 7, 7);

				MapList.AddLine(files[loop]);
			} catch { }
		}

		// prefab list
		string prefabPath = AppContext.BaseDirectory + StringResolver.ResolveString(647234369);
		// Trimmed the same way as map files, except the suffix removed here is ten characters
		// long.
		string[] files2 = Directory.GetFiles(prefabPath);
		for (int loop = 0; loop < files2.Length; loop++) {
			try {
				files2[loop] = files2[loop].Remove(0, prefabPath.Length);
				files2[loop] = files2[loop].Remove(files2[loop].Length - 10, 10);

				PrefabList.AddLine(files2[loop]);
			} catch { }
		}

		// SpecialFolder.Personal resolves to the user's personal folder on the running platform.
		documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

		// Called after all controls are registered, as GameComponent.Initialize expects.
		base.Initialize();
	}

	//Update
	public override void Update(GameTime gameTime) {
		// While the confirm dialog or either list is visible, no button, menu or pending answer
		// below is processed. This keeps input meant for the dialog or list from also acting on
		// the map. Smoothing and list handling after this block still run.
		if (!confirmDialog.Visible && !MapList.Visible && !PrefabList.Visible) {
			// Home returns each active placement menu to its first page: DecorMenu follows
			// SingleCellMode, ObjectMenu SecondaryPlacementEnabled and TerrainMenu
			// PrimaryPlacementEnabled. Holding the key only repeats the same page reset each
			// frame.
			if (Keyboard.GetState().IsKeyDown(Keys.Home)) {
				if (editor.SingleCellMode) {
					DecorMenu.PageIndex = 0;
					DecorMenu.RefreshEntries();
				}
				if (editor.SecondaryPlacementEnabled) {
					ObjectMenu.PageIndex = 0;
					ObjectMenu.RefreshEntries();
				}
				if (editor.PrimaryPlacementEnabled) {
					TerrainMenu.PageIndex = 0;
					TerrainMenu.RefreshEntries();
				}
			}

			// Every click handler clears WasClicked first and sets ClickCooldown to 30, so one
			// press is handled once rather than on every frame the flag stays set.
			if (MenuButton.WasClicked) {
				MenuButton.WasClicked = false;
				MenuButton.ClickCooldown = 30;

				CloseMenus(true, false, false, false, false);
				// Each button is flipped from its own state. Because all ten start hidden and are
				// only ever flipped together here, they stay in step, so ViewModeButton.Visible
				// can stand for the whole column.
				ViewModeButton.Visible = !ViewModeButton.Visible;
				TerrainPanelButton.Visible = !TerrainPanelButton.Visible;
				ScaleButton.Visible = !ScaleButton.Visible;
				BrushModeButton.Visible = !BrushModeButton.Visible;
				CameraButton.Visible = !CameraButton.Visible;
				TextureCycleButton.Visible = !TextureCycleButton.Visible;
				RegenerateButton.Visible = !RegenerateButton.Visible;
				ShadowButton.Visible = !ShadowButton.Visible;
				WaterButton.Visible = !WaterButton.Visible;
				RandomizeButton.Visible = !RandomizeButton.Visible;

				editor.MapView.MenuOpen = ViewModeButton.Visible;

				TextureMenu.Visible = false;
				ViewMenu.Visible = false;

				// The loop is bounded by Titles.Count but indexes Items, so it relies on the menu
				// holding one item per title.
				for (int i = 0; i < TextureMenu.Titles.Count; i++) {
					TextureMenu.Items[i].IsSelected = false;
				}

				MenuButton.IsSelected = ViewModeButton.Visible;
			}

			// BrushButton toggles DecorMenu, DecorButton toggles TerrainMenu and TerrainButton
			// toggles ObjectMenu. In each case the button's highlight follows the menu's new
			// visibility.
			if (BrushButton.WasClicked) {
				BrushButton.WasClicked = false;
				BrushButton.ClickCooldown = 30;

				CloseMenus(false, false, true, false, false);
				DecorMenu.Visible = !DecorMenu.Visible;
				BrushButton.IsSelected = DecorMenu.Visible;
			}

			if (DecorButton.WasClicked) {
				DecorButton.WasClicked = false;
				DecorButton.ClickCooldown = 30;

				CloseMenus(false, true, false, false, false);
				TerrainMenu.Visible = !TerrainMenu.Visible;
				DecorButton.IsSelected = TerrainMenu.Visible;
			}

			// Opens a path under the application folder through the shell. If Process.Start
			// throws, one line is added to builder and messageCount rises, so ClearButton appears
			// on the next pass.
			if (FolderButton.WasClicked) {
				FolderButton.WasClicked = false;
				FolderButton.ClickCooldown = 30;

				CloseMenus(false, true, false, false, false);
				try {
					System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(AppContext.BaseDirectory + StringResolver.ResolveString(647235000)) { UseShellExecute = true });
				}
				catch {
					builder.AppendLine(StringResolver.ResolveString(647234964)); messageCount++;
				}
			}

			if (TerrainButton.WasClicked) {
				TerrainButton.WasClicked = false;
				TerrainButton.ClickCooldown = 30;

				CloseMenus(false, false, false, true, false);
				ObjectMenu.Visible = !ObjectMenu.Visible;
				TerrainButton.IsSelected = ObjectMenu.Visible;
			}

			// Every click makes all non-null waypoint markers visible, enables placement and turns
			// delete mode off, whether ToolMenu is being opened or closed.
			if (ObjectsButton.WasClicked) {
				ObjectsButton.WasClicked = false;
				ObjectsButton.ClickCooldown = 30;

				CloseMenus(false, false, false, false, true);
				foreach (GridMarkerRenderer marker in editor.Waypoints) {
					if (marker != null) {
						marker.Visible = true;
					}
				}
				editor.PlacementEnabled = true;
				editor.DeleteMode = false;
				ToolMenu.Visible = !ToolMenu.Visible;
				ObjectsButton.IsSelected = ToolMenu.Visible;
			}

			// ClearButton visibility is worked out fresh each pass from messageCount alone.
			ClearButton.Visible = false;
			if (messageCount > 0) {
				ClearButton.Visible = true;
			}

			// terrain menu
			if (TerrainMenu.Visible && TerrainMenu.SelectedIndex > -1) {
				// Any selected entry gets a cooldown and becomes the only highlighted item. Unlike
				// the decor, tool and texture blocks, this block leaves SelectedIndex as it is.
				TerrainMenu.Items[TerrainMenu.SelectedIndex].ClickCooldown = 30;

				foreach (TooltipButton menSel in TerrainMenu.Items) {
					menSel.IsSelected = false;
				}
				TerrainMenu.Items[TerrainMenu.SelectedIndex].IsSelected = true;

				// Matching by title means position 0, added with this resolved string in
				// Initialize, selects object type 50.
				if (TerrainMenu.Titles[TerrainMenu.SelectedIndex] == StringResolver.ResolveString(647241535)) {
					editor.PrimaryPlacementEnabled = true;
					editor.PrimaryObjectType = 50;
				}

				// variantIndex runs 1, 2, 3, 4, then back to 1: from 4 it becomes 5 and is reset
				// to 1. The same icon is reloaded on position 1 of both menus, with their
				// highlight cleared, so the two stay alike.
				if (TerrainMenu.SelectedIndex == 1) {
					variantIndex++;
					if (variantIndex > 4) {
						variantIndex = 1;
					}
					TerrainMenu.Items[1].IsSelected = false;
					TerrainMenu.Items[1].LoadIcon(StringResolver.ResolveString(647235174) + Convert.ToString(variantIndex));
					ObjectMenu.Items[1].IsSelected = false;
					ObjectMenu.Items[1].LoadIcon(StringResolver.ResolveString(647235174) + Convert.ToString(variantIndex));
				}

				// From position 2 upward the type is the position minus 2, so position 5 gives
				// type 3. Positions 11, 12 and 13 are then overridden to 13, 14 and 22.
				if (TerrainMenu.SelectedIndex > 1) {
					editor.PrimaryPlacementEnabled = true;
					editor.PrimaryObjectType = TerrainMenu.SelectedIndex - 2;
				}
				if (TerrainMenu.SelectedIndex == 11) {
					editor.PrimaryObjectType = 13;
				}
				if (TerrainMenu.SelectedIndex == 12) {
					editor.PrimaryObjectType = 14;
				}
				if (TerrainMenu.SelectedIndex == 13) {
					editor.PrimaryObjectType = 22;
				}
			}

			// object menu
			if (ObjectMenu.Visible && ObjectMenu.SelectedIndex > -1) {
				// Same highlight handling as the terrain block; SelectedIndex is not reset here
				// either.
				ObjectMenu.Items[ObjectMenu.SelectedIndex].ClickCooldown = 30;

				foreach (TooltipButton menSel in ObjectMenu.Items) {
					menSel.IsSelected = false;
				}
				ObjectMenu.Items[ObjectMenu.SelectedIndex].IsSelected = true;

				// Position 0 carries the shared first title and selects secondary type 50,
				// mirroring the terrain menu.
				if (ObjectMenu.Titles[ObjectMenu.SelectedIndex] == StringResolver.ResolveString(647241535)) {
					editor.SecondaryPlacementEnabled = true;
					editor.SecondaryObjectType = 50;
				}

				if (ObjectMenu.SelectedIndex == 1) {
					variantIndex++;
					if (variantIndex > 4) {
						variantIndex = 1;
					}
					TerrainMenu.Items[1].IsSelected = false;
					TerrainMenu.Items[1].LoadIcon(StringResolver.ResolveString(647235174) + Convert.ToString(variantIndex));
					ObjectMenu.Items[1].IsSelected = false;
					ObjectMenu.Items[1].LoadIcon(StringResolver.ResolveString(647235174) + Convert.ToString(variantIndex));
				}

				// The base mapping is position plus 7, so position 2 gives 9 and position 3 gives
				// 10. Later checks override it: position 4 becomes 23, 5 to 10 become 15 to 20,
				// and 11 becomes 21.
				if (ObjectMenu.SelectedIndex > 1) {
					editor.SecondaryPlacementEnabled = true;
					editor.SecondaryObjectType = ObjectMenu.SelectedIndex - 2 + 9;
				}
				if (ObjectMenu.SelectedIndex == 4) {
					editor.SecondaryObjectType = 23;
				}
				if (ObjectMenu.SelectedIndex == 11) {
					editor.SecondaryObjectType = 21;
				}
				if (ObjectMenu.SelectedIndex >= 5 && ObjectMenu.SelectedIndex <= 10) {
					editor.SecondaryObjectType = ObjectMenu.SelectedIndex + 10;
				}
			}

			// decor menu
			if (DecorMenu.Visible && DecorMenu.SelectedIndex > -1) {
				// Decor selections are read once and then cleared at the end of this block.
				DecorMenu.Items[DecorMenu.SelectedIndex].ClickCooldown = 30;

				foreach (TooltipButton menSel in DecorMenu.Items) {
					menSel.IsSelected = false;
				}
				DecorMenu.Items[DecorMenu.SelectedIndex].IsSelected = true;

				// The title is looked up by position within the page. So position 0 on any page
				// matches and sets 1000, and on later pages the branch below then overwrites it.
				if (DecorMenu.Titles[DecorMenu.SelectedIndex] == StringResolver.ResolveString(647241535)) {
					editor.SingleCellMode = true;
					editor.ActiveToolId = 1000;
				}

				// ActiveToolId is the flat position across pages minus 3. On page 0, position 5
				// gives 2. If ItemsPerPage were 8, position 1 on page 2 would give 1 + 16 - 3 =
				// 14. Position 0 on page 0 skips this branch and keeps 1000.
				if (DecorMenu.SelectedIndex > 0 || DecorMenu.PageIndex > 0) {
					editor.SingleCellMode = true;
					if (DecorMenu.PageIndex == 0) {
						editor.ActiveToolId = DecorMenu.SelectedIndex - 3;
					}
					if (DecorMenu.PageIndex > 0) {
						editor.ActiveToolId = DecorMenu.SelectedIndex + DecorMenu.ItemsPerPage * DecorMenu.PageIndex - 3;
					}
				}
				// Resetting to -1 makes each pick act once, instead of running again on every
				// later frame.
				DecorMenu.SelectedIndex = -1;
			}

			// tool menu
			if (ToolMenu.Visible) {
				// No SelectedIndex check is needed here, because -1 matches none of the three
				// cases.
				if (ToolMenu.SelectedIndex == 0) {
					ToolMenu.Items[0].WasClicked = false;
					ToolMenu.Items[0].ClickCooldown = 30;
					editor.DeleteMode = !editor.DeleteMode;
				}
				if (ToolMenu.SelectedIndex == 1) {
					ToolMenu.Items[1].WasClicked = false;
					ToolMenu.Items[1].ClickCooldown = 30;
					resolutionDialog.InputText = string.Empty;
					// The dialog's input is cleared before reopening, so it never shows text from
					// an earlier use.
					resolutionDialog.Reopen();
				}
				if (ToolMenu.SelectedIndex == 2) {
					ToolMenu.Items[1].WasClicked = false;
					ToolMenu.Items[1].ClickCooldown = 30;
					editor.selectMode = true;
				}
				// Cleared so a tool pick, such as the delete-mode toggle, is applied once per
				// selection.
				ToolMenu.SelectedIndex = -1;
			}

			// camera
			if (CameraButton.WasClicked) {
				// Focus.Y above or below 10000 decides which of the two camera poses is active.
				CameraButton.WasClicked = false;
				CameraButton.ClickCooldown = 30;

				// The centre is half the terrain's world size on X and Z, at height 2798. For a
				// world size of 8192 that is (4096, 2798, 4096).
				Vector3 center = new Vector3();
				center.X = editor.MapView.Terrain.GetWorldSize() / 2f;
				center.Z = editor.MapView.Terrain.GetWorldSize() / 2f;
				center.Y = 2798f;
				bool switched = false;

				// The overhead pose puts the camera at height 10002 and aims 500 units below the
				// centre height. The 1-unit Z offset keeps the look direction from being exactly
				// parallel to Vector3.Up, which would leave SetLookAt without a usable view.
				if (editor.Camera.Focus.Y < 10000f) {
					editor.Camera.Focus = new Vector3(center.X, 10002f, center.Z);
					editor.Camera.SetLookAt(editor.Camera.Focus, new Vector3(center.X, center.Y - 500f, center.Z - 1f), Vector3.Up);
					CameraButton.Text = StringResolver.ResolveString(647235138);
					CameraButton.IsActive = true;
					switched = true;
				}

				// switched stops this branch from undoing the overhead move in the same click,
				// since Focus.Y is now 10002. A Focus.Y of exactly 10000 matches neither branch.
				if (!switched && editor.Camera.Focus.Y > 10000f) {
					editor.sentinelHeight = 2048f;
					editor.Camera.Focus = new Vector3(center.X, center.Y, center.Z);
					// The angled pose sits at the centre height and aims 700 units down and 500
					// units along negative Z. sentinelHeight is set to 2048 just before.
					editor.Camera.SetLookAt(editor.Camera.Focus, new Vector3(center.X, center.Y - 700f, center.Z - 500f), Vector3.Up);
					CameraButton.IsActive = false;
					CameraButton.Text = StringResolver.ResolveString(647240802);
				}
			}

			// reset map
			if (ResetButton.WasClicked) {
				// Reset, like the other confirmed actions, closes the menus, raises the shared
				// dialog and sets its pending flag; the answer is read in a later frame.
				CloseMenus(false, false, false, false, false);
				confirmDialog.SetTitle(StringResolver.ResolveString(647235124));
				confirmDialog.ShowDialog();
				pendingMapClear = true;
				ResetButton.WasClicked = false;
				ResetButton.ClickCooldown = 30;
			}

			// These pending checks sit inside the gate above, so the answer is only read on a
			// frame when confirmDialog is not visible.
			if (pendingMapClear) {
				if (confirmDialog.SelectedOption == StringResolver.ResolveString(647235076)) {
					editor.MapView.Terrain.Reset();
					currentMapPath = StringResolver.ResolveString(647240163);
					editor.Entities.Clear();

					// Every cell of a fixed 128 by 128 area is set to type 1, so CellTypes must be
					// at least that size.
					for (int x = 0; x < 128; x++) {
						for (int z = 0; z < 128; z++) {
							editor.CellTypes[x, z] = 1;
						}
					}

					// The blocked grid is rebuilt after the cell types are reset so that it
					// reflects them.
					editor.RebuildBlockedGrid();
					editor.ClearObjects();
					confirmDialog.SelectedOption = StringResolver.ResolveString(647240163);
					confirmDialog.Visible = false;
					pendingMapClear = false;
					ResetButton.IsSelected = false;
					editor.Markers.Clear();
					editor.ClearWaypoints();
					messageCount = 0;
					builder.Clear();
					editor.Window.Title = StringResolver.ResolveString(647235086);
				}
				// Cancel leaves the map untouched and only clears the dialog, the flag and the
				// button highlight.
				if (confirmDialog.SelectedOption == StringResolver.ResolveString(647235281)) {
					confirmDialog.SelectedOption = StringResolver.ResolveString(647240163);
					confirmDialog.Visible = false;
					pendingMapClear = false;
					ResetButton.IsSelected = false;
				}
			}

			// save map under a name
			KeyboardState keyState = Keyboard.GetState();
			// Either Control key counts. With S held, this requests the save dialog just as
			// OpenButton does.
			bool ctrlDown = keyState.IsKeyDown(Keys.LeftControl) || keyState.IsKeyDown(Keys.RightControl);
			if (OpenButton.WasClicked || (ctrlDown && Keyboard.GetState().IsKeyDown(Keys.S))) {
				CloseMenus(false, false, false, false, false);
				editor.SingleCellMode = false;
				OpenButton.WasClicked = false;
				OpenButton.ClickCooldown = 30;
				OpenButton.IsSelected = true;
				openDialog.EnteredText = string.Empty;
				// The name box is prefilled only once a map has a name other than the idle value.
				if (currentMapPath != StringResolver.ResolveString(647240163)) {
					openDialog.EnteredText = currentMapPath;
				}
				openDialog.ResetButtons();
				pendingOpen = true;
			}

			// Unlike the confirm-dialog actions, this flag waits on openDialog.StatusText, which
			// is compared with its own confirm and cancel strings.
			if (pendingOpen) {
				if (openDialog.StatusText == StringResolver.ResolveString(647235290)) {
					// SaveMap runs before currentMapPath is updated, then the map list is rebuilt
					// so the saved name appears.
					SaveMap(openDialog.EnteredText);
					currentMapPath = openDialog.EnteredText;

					string mapPath = AppContext.BaseDirectory + StringResolver.ResolveString(647234388);
					string[] mapFiles = Directory.GetFiles(mapPath);
					// The list is emptied and refilled with the same seven-character trimming used
					// in Initialize, so a name saved again is not listed twice.
					MapList.Lines.Clear();
					for (int loop = 0; loop < mapFiles.Length; loop++) {
						try {
							mapFiles[loop] = mapFiles[loop].Remove(0, mapPath.Length);
							mapFiles[loop] = mapFiles[loop].Remove(mapFiles[loop].Length - 7, 7);
							MapList.AddLine(mapFiles[loop]);
						} catch { }
					}

					openDialog.StatusText = StringResolver.ResolveString(647240163);
					openDialog.Visible = false;
					pendingOpen = false;
					OpenButton.IsSelected = false;
				}
				if (openDialog.StatusText == StringResolver.ResolveString(647235274)) {
					openDialog.StatusText = StringResolver.ResolveString(647240163);
					openDialog.Visible = false;
					pendingOpen = false;
					OpenButton.IsSelected = false;
				}
			}

			// This only opens the list. While the list is visible the gate skips this block, so a
			// second click is handled by the close check after it.
			if (PagesButton.WasClicked) {
				CloseMenus(false, false, false, false, false);
				MapList.Visible = true;
				PagesButton.WasClicked = false;
				PagesButton.ClickCooldown = 30;
				PagesButton.IsSelected = true;
			}

			// Same as PagesButton, but for PrefabList; its close is also handled after the gate.
			if (PagesLoadButton.WasClicked) {
				CloseMenus(false, false, false, false, false);
				PrefabList.Visible = true;
				PagesLoadButton.WasClicked = false;
				PagesLoadButton.ClickCooldown = 30;
				PagesLoadButton.IsSelected = true;
			}

			// clear messages
			if (ClearButton.WasClicked) {
				// On confirm, only the collected message text and its count are cleared.
				CloseMenus(false, false, false, false, false);
				confirmDialog.SetTitle(StringResolver.ResolveString(647235262));
				confirmDialog.ShowDialog();
				pendingReset = true;
				ClearButton.WasClicked = false;
				ClearButton.ClickCooldown = 30;
				ClearButton.IsSelected = true;
			}

			if (pendingReset) {
				if (confirmDialog.SelectedOption == StringResolver.ResolveString(647235076)) {
					builder.Clear();
					messageCount = 0;
					confirmDialog.SelectedOption = StringResolver.ResolveString(647240163);
					confirmDialog.Visible = false;
					pendingReset = false;
				}
				if (confirmDialog.SelectedOption == StringResolver.ResolveString(647235281)) {
					confirmDialog.SelectedOption = StringResolver.ResolveString(647240163);
					confirmDialog.Visible = false;
					pendingReset = false;
				}
			}

			// exit
			if (ExitButton.WasClicked) {
				// On confirm the game is asked to exit, and the flag is left set because nothing
				// later in this component needs it.
				CloseMenus(false, false, false, false, false);
				confirmDialog.SetTitle(StringResolver.ResolveString(647235210));
				confirmDialog.ShowDialog();
				pendingExit = true;
				ExitButton.WasClicked = false;
				ExitButton.ClickCooldown = 30;
				ExitButton.IsSelected = true;
			}

			if (pendingExit) {
				if (confirmDialog.SelectedOption == StringResolver.ResolveString(647235076)) {
					Game.Exit();
				}
				if (confirmDialog.SelectedOption == StringResolver.ResolveString(647235281)) {
					confirmDialog.SelectedOption = StringResolver.ResolveString(647240163);
					confirmDialog.Visible = false;
					pendingExit = false;
					ExitButton.IsSelected = false;
				}
			}

			// launch with current map
			if (SaveButton.WasClicked) {
				// The launch file is deleted if present and rewritten with one line holding
				// currentMapPath. Then another program in the application folder is started
				// through the shell.
				SaveButton.WasClicked = false;
				SaveButton.ClickCooldown = 30;

				if (File.Exists(documentsPath + StringResolver.ResolveString(647235439))) {
					File.Delete(documentsPath + StringResolver.ResolveString(647235439));
				}

				using (StreamWriter writer = new StreamWriter(documentsPath + StringResolver.ResolveString(647235439))) {
					writer.WriteLine(currentMapPath);
				}

				try {
					System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(AppContext.BaseDirectory + StringResolver.ResolveString(647235376)) { UseShellExecute = true });
					// The window handle is the SDL window; if minimising it fails, the same message
					// as a failed launch is recorded.
					SDL_MinimizeWindow(editor.Window.Handle);
				}
				catch {
					// A failed launch or minimise records one message and raises messageCount,
					// which shows ClearButton.
					builder.AppendLine(StringResolver.ResolveString(647235344)); messageCount++;
				}
			}

			// view menu
			if (ViewModeButton.WasClicked) {
				// Opening or closing the view menu also hides the decor and texture menus, clears
				// the texture highlights, and turns off single-cell and brush-paint modes.
				ViewModeButton.WasClicked = false;
				ViewModeButton.ClickCooldown = 30;

				ViewMenu.Visible = !ViewMenu.Visible;
				DecorMenu.Visible = false;
				TextureMenu.Visible = false;

				for (int i = 0; i < TextureMenu.Titles.Count; i++) {
					TextureMenu.Items[i].IsSelected = false;
				}

				editor.SingleCellMode = false;
				editor.BrushPaintMode = false;
			}

			// SelectedIndex is not reset here, so the highlight and the matching action below
			// follow the pager's own value.
			if (ViewMenu.Visible && ViewMenu.SelectedIndex > -1) {
				ViewMenu.Items[ViewMenu.SelectedIndex].ClickCooldown = 30;

				foreach (TooltipButton menSel in ViewMenu.Items) {
					menSel.IsSelected = false;
				}

				// Positions 0 to 3 become editor.defaultIndex directly, and only these positions
				// stay highlighted.
				if (ViewMenu.SelectedIndex <= 3) {
					editor.defaultIndex = ViewMenu.SelectedIndex;
					ViewMenu.Items[ViewMenu.SelectedIndex].IsSelected = true;
				}

				// The width cycles 3 to 5 to 9 and back to 3. The cycled flag stops a single click
				// from falling through, since a width of 3 set to 5 would otherwise also match the
				// 5 test. Any other width is left unchanged.
				if (ViewMenu.SelectedIndex == 4) {
					bool cycled = false;
					if (editor.brushWidth == 3) {
						editor.brushWidth = 5;
						cycled = true;
					}
					if (editor.brushWidth == 5 && !cycled) {
						editor.brushWidth = 9;
						cycled = true;
					}
					if (editor.brushWidth == 9 && !cycled) {
						editor.brushWidth = 3;
					}
					string width = Convert.ToString(editor.brushWidth);
					// The icon path is built from two resolved strings with the current width
					// inserted twice, so the button shows the new size.
					ViewMenu.Items[4].LoadIcon(StringResolver.ResolveString(647234763) + width + StringResolver.ResolveString(647234727) + width);
				}

				// Showing the overview also sets Dirty, while hiding it does not.
				if (ViewMenu.SelectedIndex == 5) {
					editor.ShowOverview = true;
					editor.Dirty = true;
				}

				if (ViewMenu.SelectedIndex == 6) {
					editor.ShowOverview = false;
				}
			}

			// texture menu
			if (TerrainPanelButton.WasClicked) {
				// Opening the texture panel also turns off the height brush by clearing brushMode,
				// and hides the view menu.
				TerrainPanelButton.WasClicked = false;
				TerrainPanelButton.ClickCooldown = 30;

				brushMode = false;
				TextureMenu.Visible = !TextureMenu.Visible;
				ViewMenu.Visible = false;

				for (int i = 0; i < TextureMenu.Titles.Count; i++) {
					TextureMenu.Items[i].IsSelected = false;
				}
			}

			if (TextureMenu.Visible && TextureMenu.SelectedIndex > -1) {
				TextureMenu.Items[TextureMenu.SelectedIndex].ClickCooldown = 30;

				foreach (TooltipButton menSel in TextureMenu.Items) {
					menSel.IsSelected = false;
				}

				// Positions 0 to 3 turn on brush paint mode and become paintCellType directly.
				if (TextureMenu.SelectedIndex < 4) {
					editor.BrushPaintMode = true;
					editor.paintCellType = TextureMenu.SelectedIndex;
					TextureMenu.Items[TextureMenu.SelectedIndex].IsSelected = true;
				}

				// The rectangle brush cycles 1 to 3 to 9 and back to 1, with the same cycled guard
				// as brushWidth.
				if (TextureMenu.SelectedIndex == 4) {
					bool cycled = false;
					if (editor.rectangleBrushSize == 1) {
						editor.rectangleBrushSize = 3;
						cycled = true;
					}
					if (editor.rectangleBrushSize == 3 && !cycled) {
						editor.rectangleBrushSize = 9;
						cycled = true;
					}
					if (editor.rectangleBrushSize == 9 && !cycled) {
						editor.rectangleBrushSize = 1;
					}
					string size = Convert.ToString(editor.rectangleBrushSize);
					TextureMenu.Items[4].LoadIcon(StringResolver.ResolveString(647234763) + size + StringResolver.ResolveString(647234727) + size);
				}

				// Cleared so each texture pick is applied once.
				TextureMenu.SelectedIndex = -1;
			}

			// texture pack switch
			if (TextureCycleButton.WasClicked) {
				TextureCycleButton.WasClicked = false;
				TextureCycleButton.ClickCooldown = 30;

				// With five packs, index 4 becomes 5, which equals Length, so it wraps to 0.
				textureIndex++;
				if (textureIndex == texturePacks.Length) {
					textureIndex = 0;
				}

				editor.MapView.SetTexturePack(texturePacks[textureIndex]);

				// Only Titles is cleared before five entries are added again in the order Update
				// expects: four paint textures from the new pack, then the brush-size entry using
				// the current rectangleBrushSize.
				TextureMenu.Titles.Clear();
				TextureMenu.AddEntry(StringResolver.ResolveString(647234462) + texturePacks[textureIndex] + StringResolver.ResolveString(647234679), StringResolver.ResolveString(647234664));
				TextureMenu.AddEntry(StringResolver.ResolveString(647234462) + texturePacks[textureIndex] + StringResolver.ResolveString(647234625), StringResolver.ResolveString(647234611));
				TextureMenu.AddEntry(StringResolver.ResolveString(647234462) + texturePacks[textureIndex] + StringResolver.ResolveString(647234605), StringResolver.ResolveString(647234591));
				TextureMenu.AddEntry(StringResolver.ResolveString(647234462) + texturePacks[textureIndex] + StringResolver.ResolveString(647234809), StringResolver.ResolveString(647234798));
				string brushSize = Convert.ToString(editor.rectangleBrushSize);
				TextureMenu.AddEntry(StringResolver.ResolveString(647234763) + brushSize + StringResolver.ResolveString(647234727) + brushSize, StringResolver.ResolveString(647240974));

				TextureCycleButton.Text = StringResolver.ResolveString(647234735) + texturePacks[textureIndex];

				// Packs 0 to 2 get a slanted sun and pack 3 a steeper one. Pack 4 sets no
				// direction, so it keeps whatever was set last, which is the pack 3 value when
				// cycling in order.
				if (textureIndex < 3) {
					editor.SunLight.Direction = new Vector3(-20f, -10f, 0.1f);
				}
				if (textureIndex == 3) {
					editor.SunLight.Direction = new Vector3(0f, -10f, 0.1f);
				}
			}

			// scale heights
			if (ScaleButton.WasClicked) {
				// The click only asks for confirmation; the terrain change waits for the pending
				// answer below.
				CloseMenus(false, false, false, false, false);
				ScaleButton.WasClicked = false;
				ScaleButton.ClickCooldown = 30;
				pendingScale = true;
				confirmDialog.SetTitle(StringResolver.ResolveString(647235561));
				confirmDialog.ShowDialog();
			}

			if (pendingScale) {
				if (confirmDialog.SelectedOption == StringResolver.ResolveString(647235076)) {
					// ScaleHeights gets 1.1f. The blocked grid is then rebuilt and Dirty set, so
					// derived data follows the new heights.
					editor.MapView.Terrain.ScaleHeights(1.1f);
					editor.RebuildBlockedGrid();
					editor.Dirty = true;
					confirmDialog.SelectedOption = StringResolver.ResolveString(647240163);
					confirmDialog.Visible = false;
					pendingScale = false;
				}
				if (confirmDialog.SelectedOption == StringResolver.ResolveString(647235281)) {
					confirmDialog.SelectedOption = StringResolver.ResolveString(647240163);
					confirmDialog.Visible = false;
					pendingScale = false;
				}
			}

			// mirror layout
			if (ShadowButton.WasClicked) {
				// This button's confirmed action calls MirrorLayout(false) through the
				// pendingFlatten flag.
				CloseMenus(false, false, false, false, false);
				ShadowButton.WasClicked = false;
				ShadowButton.ClickCooldown = 30;
				pendingFlatten = true;
				confirmDialog.SetTitle(StringResolver.ResolveString(647235488));
				confirmDialog.ShowDialog();
			}

			if (pendingFlatten) {
				if (confirmDialog.SelectedOption == StringResolver.ResolveString(647235076)) {
					editor.MirrorLayout(false);
					confirmDialog.SelectedOption = StringResolver.ResolveString(647240163);
					confirmDialog.Visible = false;
					pendingFlatten = false;
				}
				if (confirmDialog.SelectedOption == StringResolver.ResolveString(647235281)) {
					confirmDialog.SelectedOption = StringResolver.ResolveString(647240163);
					confirmDialog.Visible = false;
					pendingFlatten = false;
				}
			}

			// This button's confirmed action calls MirrorLayout(true) through pendingWaterToggle.
			if (WaterButton.WasClicked) {
				CloseMenus(false, false, false, false, false);
				WaterButton.WasClicked = false;
				WaterButton.ClickCooldown = 30;
				pendingWaterToggle = true;
				confirmDialog.SetTitle(StringResolver.ResolveString(647247970));
				confirmDialog.ShowDialog();
			}

			if (pendingWaterToggle) {
				if (confirmDialog.SelectedOption == StringResolver.ResolveString(647235076)) {
					editor.MirrorLayout(true);
					confirmDialog.SelectedOption = StringResolver.ResolveString(647240163);
					confirmDialog.Visible = false;
					pendingWaterToggle = false;
				}
				if (confirmDialog.SelectedOption == StringResolver.ResolveString(647235281)) {
					confirmDialog.SelectedOption = StringResolver.ResolveString(647240163);
					confirmDialog.Visible = false;
					pendingWaterToggle = false;
				}
			}

			// random decoration
			if (RandomizeButton.WasClicked) {
				// Random placement asks for confirmation first, through pendingRandomize.
				CloseMenus(false, false, false, false, false);
				RandomizeButton.WasClicked = false;
				RandomizeButton.ClickCooldown = 30;
				pendingRandomize = true;
				confirmDialog.SetTitle(StringResolver.ResolveString(647247909));
				confirmDialog.ShowDialog();
			}

			if (pendingRandomize) {
				if (confirmDialog.SelectedOption == StringResolver.ResolveString(647235076)) {
					// The grid is rebuilt first so that only cells currently marked 0 are spawn
					// candidates.
					editor.RebuildBlockedGrid();

					for (int x = 0; x < 128; x++) {
						for (int z = 0; z < 128; z++) {
							if (editor.BlockedGrid[x, z] == 0) {
								// Only a roll above 96 spawns on a free cell, so if
								// RandomUtil.Range is uniform, roughly four cells in a hundred get
								// an entity.
								float roll = RandomUtil.Range(0f, 100f);
								if (roll > 96f) {
									// The cast truncates the random value, and type 12 is remapped
									// to 0, so this path never spawns type 12.
									int entityType = (int)RandomUtil.Range(0f, 16f);
									if (entityType == 12) {
										entityType = 0;
									}
									// Cell coordinates are scaled by 64 and spawned at height
									// 2048, so cell (3, 5) spawns at (192, 2048, 320). The cell
									// indices are passed along as well.
									editor.Entities.Spawn(new Vector3(x * 64, 2048f, z * 64), entityType, x, z);
								}
							}
						}
					}

					confirmDialog.SelectedOption = StringResolver.ResolveString(647240163);
					confirmDialog.Visible = false;
					pendingRandomize = false;
				}
				if (confirmDialog.SelectedOption == StringResolver.ResolveString(647235281)) {
					confirmDialog.SelectedOption = StringResolver.ResolveString(647240163);
					confirmDialog.Visible = false;
					pendingRandomize = false;
				}
			}

			// height brush
			if (BrushModeButton.WasClicked) {
				// Toggling the height brush turns off texture painting and hides the texture menu
				// with its highlights, so the two modes are not active together.
				BrushModeButton.WasClicked = false;
				BrushModeButton.ClickCooldown = 30;

				brushMode = !brushMode;
				editor.BrushPaintMode = false;
				TextureMenu.Visible = false;

				for (int i = 0; i < TextureMenu.Titles.Count; i++) {
					TextureMenu.Items[i].IsSelected = false;
				}

				if (!brushMode) {
					BrushModeButton.IsActive = false;
					BrushModeButton.Text = StringResolver.ResolveString(647240589);
				}

				// While the brush is active the button shows a second resolved label; it goes back
				// to the original label when turned off.
				if (brushMode) {
					BrushModeButton.IsActive = true;
					BrushModeButton.Text = StringResolver.ResolveString(648098 + 647240000);
				}
			}

			if (RegenerateButton.WasClicked) {
				RegenerateButton.WasClicked = false;
				RegenerateButton.ClickCooldown = 30;

				// The steps run in order: the height map is regenerated, the terrain rebuilt from
				// it, and then the blocked grid rebuilt from the new terrain.
				editor.MapView.Terrain.GetHeightMap().Generate(1f);
				editor.MapView.Terrain.Rebuild();
				editor.RebuildBlockedGrid();
				editor.Dirty = true;
			}
		}

		// The cooldown runs down on every frame, including frames when a dialog or list suspends
		// the block above.
		if (paintCooldown > 0) {
			paintCooldown--;
		}

		if (brushMode) {
			// A stroke needs the left button held, no stroke in the last 10 frames, and
			// BrushModeButton.ClickCooldown below 2. The cooldown test keeps the click that armed
			// the brush, which set that cooldown to 30, from painting at once.
			if (Mouse.GetState().LeftButton == ButtonState.Pressed && paintCooldown == 0 && BrushModeButton.ClickCooldown < 2) {
				Vector3 cursor = editor.MapView.Cursor.Position;
				int left = (int)cursor.X;
				int right = (int)cursor.X;
				int top = (int)cursor.Z;
				int bottom = (int)cursor.Z;

				// The cursor's world X and Z are converted to cell indices by integer division,
				// which truncates toward zero. For example, a cursor at (1000, 640) with a cell
				// size of 64 gives cell (15, 10).
				left /= editor.MapView.Terrain.GetCellSize();
				right /= editor.MapView.Terrain.GetCellSize();
				top /= editor.MapView.Terrain.GetCellSize();
				bottom /= editor.MapView.Terrain.GetCellSize();

				// Half the brush width, rounded down, is taken off each side. With width 5 and
				// centre (15, 10) the region runs from 13 to 17 in X and 8 to 12 in Z, which is 5
				// cells across.
				left -= editor.brushWidth / 2;
				right += editor.brushWidth / 2;
				top -= editor.brushWidth / 2;
				bottom += editor.brushWidth / 2;

				paintCooldown = 10;
				// After smoothing, the terrain and the blocked grid are rebuilt and Dirty is set,
				// all in the same frame as the stroke.
				editor.MapView.Terrain.GetHeightMap().SmoothRegion(left, top, right, bottom);
				editor.MapView.Terrain.Rebuild();
				editor.RebuildBlockedGrid();
				editor.Dirty = true;
			}
		}

		// A second PagesButton click closes the list here, because the gated block does not run
		// while the list is visible.
		if (MapList.Visible && PagesButton.WasClicked) {
			MapList.Visible = false;
			PagesButton.WasClicked = false;
			PagesButton.ClickCooldown = 30;
			PagesButton.IsSelected = false;
		}

		if (PrefabList.Visible && PagesLoadButton.WasClicked) {
			PrefabList.Visible = false;
			PagesLoadButton.WasClicked = false;
			PagesLoadButton.ClickCooldown = 30;
			PagesLoadButton.IsSelected = false;
		}

		// The repository is cleared before LoadMap reads the chosen name. The blocked grid is then
		// rebuilt and the list closed, so one pick loads once.
		if (MapList.Visible && MapList.SelectedIndex > -1) {
			editor.Repository.Clear();
			LoadMap(MapList.Items[MapList.SelectedIndex].Text);
			editor.RebuildBlockedGrid();
			editor.Dirty = true;
			MapList.SelectedIndex = -1;
			MapList.Visible = false;
			PagesButton.IsSelected = false;
		}

		// Prefabs load without clearing the repository or rebuilding the blocked grid. The list
		// then closes and the selection is reset.
		if (PrefabList.Visible && PrefabList.SelectedIndex > -1) {
			LoadPrefab(PrefabList.Items[PrefabList.SelectedIndex].Text);
			PrefabList.SelectedIndex = -1;
			PrefabList.Visible = false;
			PagesLoadButton.IsSelected = false;
		}

		// base.Update runs last, after all of this component's handling for the frame.
		base.Update(gameTime);
	}
}
