using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;

/// <summary>
/// The other half of the tool controller: closing the menus, the undo snapshot and its restore,
/// and the map files. A map file is the game's map layout (MapLoader.LoadMap), encrypted with
/// FileCipher: the tileset, one height per line, 128 x 128 cell types (x outer, z inner), the
/// objects and start markers, the regions, the script length (0: none) and then the decor, six
/// lines each (type, x, y, z, direction, size) to the end. The undo snapshot is the same layout
/// with the editor's own template ids (MapEditor.ExportLines).
/// </summary>
public sealed partial class MapEditor2 {
	// The map list and the prefab list trim 7 and 10 characters from each file name: these endings.
	private const string MapExtension = ".mnwmap";
	private const string PrefabExtension = ".mnwprefab";

	// Keyboard panning pauses while the name box is open, as P and O do (MapEditor.Update).
	public bool NameBoxOpen {
		get { return pendingOpen; }
	}

	/// <summary>
	/// Closes every menu whose flag is false: the command column with the view and texture menus,
	/// the building menu, the decor menu, the unit menu and the region tools. A closed menu's button
	/// is deselected and its placement mode ends, so only one tool acts on a click.
	/// </summary>
	public void CloseMenus(bool column, bool buildings, bool decor, bool units, bool regions) {
		if (!column) {
			ViewModeButton.Visible = false;
			TerrainPanelButton.Visible = false;
			ScaleButton.Visible = false;
			BrushModeButton.Visible = false;
			CameraButton.Visible = false;
			TextureCycleButton.Visible = false;
			RegenerateButton.Visible = false;
			ShadowButton.Visible = false;
			WaterButton.Visible = false;
			RandomizeButton.Visible = false;
			ViewMenu.Visible = false;
			TextureMenu.Visible = false;
			MenuButton.IsSelected = false;
			editor.MapView.MenuOpen = false;
			editor.BrushPaintMode = false;
			brushMode = false;
			BrushModeButton.IsActive = false;
			BrushModeButton.Text = StringResolver.ResolveString(647240589);
		}
		if (!buildings) {
			TerrainMenu.Visible = false;
			DecorButton.IsSelected = false;
			editor.PrimaryPlacementEnabled = false;
		}
		if (!decor) {
			DecorMenu.Visible = false;
			BrushButton.IsSelected = false;
			editor.SingleCellMode = false;
		}
		if (!units) {
			ObjectMenu.Visible = false;
			TerrainButton.IsSelected = false;
			editor.SecondaryPlacementEnabled = false;
		}
		if (!regions) {
			ToolMenu.Visible = false;
			ObjectsButton.IsSelected = false;
			editor.PlacementEnabled = false;
			editor.DeleteMode = false;
			editor.selectMode = false;
			foreach (GridMarkerRenderer marker in editor.Waypoints) {
				if (marker != null) {
					marker.Visible = false;
				}
			}
		}
	}

	// F2 and F4 close the menus the same way before asking.
	public void ShowMenus(bool column, bool buildings, bool decor, bool units, bool regions) {
		CloseMenus(column, buildings, decor, units, regions);
	}

	public List<string> GetMapLines() {
		List<string> lines = TerrainLines();
		lines.AddRange(editor.ExportLines());
		lines.AddRange(editor.BuildWaypointLines());
		lines.AddRange(DecorLines());
		return lines;
	}

	/// <summary>
	/// Puts the map back as a snapshot (or a map file) describes it: terrain, cell types, objects,
	/// start markers, regions and decor.
	/// </summary>
	public void SetMapLines(List<string> lines) {
		int line = 0;
		textureIndex = Convert.ToInt32(lines[line++]);
		editor.MapView.SetTexturePack(texturePacks[textureIndex]);
		TextureCycleButton.Text = StringResolver.ResolveString(647234735) + texturePacks[textureIndex];
		float[] heights = editor.MapView.Terrain.GetHeightMap().GetHeights();
		for (int i = 0; i < heights.Length; i++) {
			heights[i] = float.Parse(lines[line++], CultureInfo.InvariantCulture);
		}
		for (int x = 0; x < 128; x++) {
			for (int z = 0; z < 128; z++) {
				editor.CellTypes[x, z] = Convert.ToByte(lines[line++]);
			}
		}
		editor.MapView.Terrain.RebuildMesh();
		editor.ClearObjects();
		editor.Markers.Clear();
		editor.ClearWaypoints();
		editor.Entities.Clear();
		ReadPlacements(lines, line);
	}

	public void SaveMap(string name) {
		string plain = Path.GetTempFileName();
		using (StreamWriter writer = new StreamWriter(plain)) {
			foreach (string line in TerrainLines()) {
				writer.WriteLine(line);
			}
			writer.Write(editor.ExportText());
			writer.Write(editor.ExportWaypointText());
			foreach (string line in DecorLines()) {
				writer.WriteLine(line);
			}
		}
		FileCipher.EncryptFile(plain, MapFile(AppContext.BaseDirectory + StringResolver.ResolveString(647234388), name, MapExtension));
		File.Delete(plain);
		editor.Window.Title = StringResolver.ResolveString(647235086) + " - " + name;
	}

	public void LoadMap(string name) {
		SetMapLines(ReadMapFile(MapFile(AppContext.BaseDirectory + StringResolver.ResolveString(647234388), name, MapExtension)));
		currentMapPath = name;
		editor.Window.Title = StringResolver.ResolveString(647235086) + " - " + name;
	}

	/// <summary>
	/// Adds a prefab's objects, start markers, regions and decor to the current map; the current
	/// terrain and cell types stay.
	/// </summary>
	public void LoadPrefab(string name) {
		List<string> lines = ReadMapFile(MapFile(AppContext.BaseDirectory + StringResolver.ResolveString(647234369), name, PrefabExtension));
		ReadPlacements(lines, 1 + editor.MapView.Terrain.GetHeightMap().GetHeights().Length + 128 * 128);
		editor.RebuildBlockedGrid();
		editor.Dirty = true;
	}

	// The folder as the lists read it, then the name; a listed name starts with a separator.
	private static string MapFile(string folder, string name, string extension) {
		return Path.Join(folder, name + extension);
	}

	private static List<string> ReadMapFile(string path) {
		string plain = Path.GetTempFileName();
		FileCipher.DecryptFile(path, plain);
		List<string> lines;
		using (StreamReader reader = new StreamReader(plain)) {
			lines = FileCipher.ReadLines(reader);
		}
		File.Delete(plain);
		return lines;
	}

	private List<string> TerrainLines() {
		List<string> lines = new List<string>();
		lines.Add(textureIndex.ToString(CultureInfo.InvariantCulture));
		foreach (float height in editor.MapView.Terrain.GetHeightMap().GetHeights()) {
			lines.Add(height.ToString(CultureInfo.InvariantCulture));
		}
		for (int x = 0; x < 128; x++) {
			for (int z = 0; z < 128; z++) {
				lines.Add(editor.CellTypes[x, z].ToString(CultureInfo.InvariantCulture));
			}
		}
		return lines;
	}

	// No script lines, then the decor; the editor does not turn decor, so its direction is 0.
	private List<string> DecorLines() {
		List<string> lines = new List<string>();
		lines.Add("0");
		foreach (EntityItem item in editor.Entities.Items) {
			if (item != null) {
				lines.Add(item.TypeId.ToString(CultureInfo.InvariantCulture));
				lines.Add(item.World.Translation.X.ToString(CultureInfo.InvariantCulture));
				lines.Add(item.World.Translation.Y.ToString(CultureInfo.InvariantCulture));
				lines.Add(item.World.Translation.Z.ToString(CultureInfo.InvariantCulture));
				lines.Add("0");
				lines.Add(item.Size.ToString(CultureInfo.InvariantCulture));
			}
		}
		return lines;
	}

	/// <summary>
	/// Reads from the object count on: objects (the start-marker token adds a marker, the token
	/// ExportText writes for the entry named R(647234695) stands for that entry), regions, the
	/// script lines (skipped) and the decor to the end.
	/// </summary>
	private void ReadPlacements(List<string> lines, int line) {
		HeightMap heights = editor.MapView.Terrain.GetHeightMap();
		int count = Convert.ToInt32(lines[line++]);
		for (int i = 0; i < count; i++) {
			string id = lines[line++];
			int x = Convert.ToInt32(lines[line++]);
			int z = Convert.ToInt32(lines[line++]);
			string level = lines[line++];
			if (id == StringResolver.ResolveString(647264464)) {
				editor.Markers.AddPlacement(new Vector3(x * 64, heights.Sample(x * 64, z * 64), z * 64));
				continue;
			}
			int templateId;
			if (id == StringResolver.ResolveString(647264475)) {
				templateId = Array.FindIndex(PresetCatalog.CameraPresets, preset => preset.Name == StringResolver.ResolveString(647234695));
			} else {
				templateId = Convert.ToInt32(id);
			}
			SceneModelComponent model = new SceneModelComponent(editor, editor, templateId, Convert.ToInt32(level), x, z);
			model.Initialize();
			editor.MapObjects.Add(model);
		}
		count = Convert.ToInt32(lines[line++]);
		for (int i = 0; i < count; i++) {
			GridMarkerRenderer marker = new GridMarkerRenderer(editor, editor);
			marker.Initialize();
			Game.Components.Add(marker);
			marker.StartX = Convert.ToInt32(lines[line++]);
			marker.StartZ = Convert.ToInt32(lines[line++]);
			marker.CountX = Convert.ToInt32(lines[line++]);
			marker.CountZ = Convert.ToInt32(lines[line++]);
			marker.Label = lines[line++];
			marker.Height = 2048;
			marker.Visible = ToolMenu.Visible;
			editor.Waypoints.Add(marker);
		}
		line += 1 + Convert.ToInt32(lines[line]);
		while (line + 5 < lines.Count) {
			int type = Convert.ToInt32(lines[line++]);
			Vector3 position = new Vector3();
			position.X = float.Parse(lines[line++], CultureInfo.InvariantCulture);
			position.Y = float.Parse(lines[line++], CultureInfo.InvariantCulture);
			position.Z = float.Parse(lines[line++], CultureInfo.InvariantCulture);
			line += 2;
			editor.Entities.Place(position, type, (int)(position.X / 64f), (int)(position.Z / 64f));
		}
	}

	// The editor's window is an SDL window on this platform: minimising goes through SDL.
	[DllImport("libSDL2-2.0.so.0")]
	private static extern void SDL_MinimizeWindow(IntPtr window);
}
