/*
 * Tests for the map editor's tools, layout operations, camera, file browser and map file format,
 * all run against one shared MapEditor window. Because xUnit builds a new test class for each
 * test, the constructor puts the blank map back and clears the undo stack before every test, so
 * each starts from the same layout with no history. Put, Region and Heights add objects and
 * regions and write the terrain heights directly. FillMap builds a map with one of each kind of
 * placement for the save, reload, prefab and file-layout tests.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Meridian___New_World.Engine.Map;
using Microsoft.Xna.Framework;
using Xunit;

// One editor for all tests: a MonoGame window (CI runs the tests under Xvfb).
public sealed class EditorFixture : IDisposable
{
    public readonly MapEditor Editor = new MapEditor();
    public readonly List<string> BlankMap;

    public EditorFixture()
    {
        // One frame runs before the snapshot, so BlankMap records the editor's state after it has
        // been through a frame.
        Editor.RunOneFrame();
        BlankMap = Editor.Tools.GetMapLines();
    }

    public void Dispose()
    {
        Editor.Dispose();
    }
}

public sealed class MapEditorTests : IClassFixture<EditorFixture>
{
    private readonly MapEditor e;
    private readonly List<string> blank;
    private readonly GameTime time = new GameTime();

    public MapEditorTests(EditorFixture fixture)
    {
        e = fixture.Editor;
        blank = fixture.BlankMap;
        e.Tools.SetMapLines(blank);
        // Cleared so that the mirror test's undo entry is the newest one on the stack.
        e.UndoStack.Clear();
    }

    /// <summary>
    /// Short helper for text looked up by number through StringResolver.
    /// </summary>
    private static string R(int id) { return StringResolver.ResolveString(id); }

    private void Put(int type, int player, int x, int z)
    {
        // The editor is passed as both the first and second constructor argument, and Initialize
        // runs before the model joins MapObjects.
        SceneModelComponent model = new SceneModelComponent(e, e, type, player, x, z);
        model.Initialize();
        e.MapObjects.Add(model);
    }

    private void Region(int x, int z, int w, int h)
    {
        GridMarkerRenderer region = new GridMarkerRenderer(e, e);
        region.Initialize();
        region.StartX = x; region.StartZ = z; region.CountX = w; region.CountZ = h; region.Label = "Obj0";
        e.Waypoints.Add(region);
    }

    /// <summary>
    /// Tests write into this array directly and expect the terrain, blocked grid and saved file to
    /// see the change.
    /// </summary>
    private float[] Heights { get { return e.MapView.Terrain.GetHeightMap().GetHeights(); } }

    [Fact]
    public void MenusOpenAndCloseEachOther()
    {
        // A click is simulated by raising WasClicked, and the next Update acts on it.
        e.Tools.MenuButton.WasClicked = true;
        e.Tools.Update(time);
        Assert.True(e.Tools.RegenerateButton.Visible && e.MapView.MenuOpen);
        e.Tools.BrushButton.WasClicked = true;
        e.Tools.Update(time);
        Assert.True(e.Tools.DecorMenu.Visible);
        // Opening the brush menu must close the regenerate menu and clear MenuOpen.
        Assert.False(e.Tools.RegenerateButton.Visible || e.MapView.MenuOpen);
    }

    [Fact]
    public void TerrainIsGeneratedThenScaledOnConfirm()
    {
        e.Tools.RegenerateButton.WasClicked = true;
        e.Tools.Update(time);
        // More than 1000 distinct heights shows the generated terrain is not flat.
        Assert.True(Heights.Distinct().Count() > 1000);
        float before = Heights[300];
        e.Tools.ScaleButton.WasClicked = true;
        e.Tools.Update(time);
        // The dialog is answered by hiding it and setting SelectedOption, and the following Update
        // applies the scale of 1.1 checked to two decimal places.
        e.Tools.confirmDialog.Visible = false;
        e.Tools.confirmDialog.SelectedOption = R(647235076);
        e.Tools.Update(time);
        Assert.Equal(before * 1.1f, Heights[300], 2);
    }

    [Fact]
    public void FootprintsDecorAndRaisedGroundBlockCells()
    {
        Put(0, 1, 20, 20);
        e.Entities.Place(new Vector3(40 * 64, 2048, 40 * 64), 3, 40, 40);
        Heights[e.MapView.Terrain.GetHeightMap().IndexOf(60, 70)] = 2100f;
        e.RebuildBlockedGrid();
        // Columns 17 to 23 of row 20: the object at column 20 blocks 18 to 22, and 17 and 23 stay
        // free.
        Assert.Equal(new[] { 0, 1, 1, 1, 1, 1, 0 }, Enumerable.Range(17, 7).Select(x => e.BlockedGrid[x, 20]));
        Assert.Equal(1, e.BlockedGrid[40, 40]);
        Assert.Equal(1, e.BlockedGrid[60, 70]);
        // Only the raised cell is blocked; its neighbour at the normal height stays free.
        Assert.Equal(0, e.BlockedGrid[61, 70]);
    }

    [Fact]
    public void MirrorTurnsTheLeftHalfOntoTheRightAndUndoRestores()
    {
        // Cell (10, 20) mirrors to (127 - 10, 127 - 20) = (117, 107) on the 128-cell grid, for
        // cell types, heights, objects and markers alike.
        e.CellTypes[10, 20] = 2;
        Heights[e.MapView.Terrain.GetHeightMap().IndexOf(10, 20)] = 2500f;
        Put(9, 3, 10, 20);
        e.Markers.AddPlacement(new Vector3(10 * 64, 2048, 20 * 64));
        e.MirrorLayout(false);
        Assert.Equal(2, e.CellTypes[117, 107]);
        Assert.Equal(2500f, e.MapView.Terrain.GetHeightMap().GetHeight(117, 107));
        Assert.Contains(e.MapObjects, m => m != null && m.GridX == 117 && m.GridZ == 107 && m.Level == 3);
        Assert.Equal(1, e.Markers.PlacementTouch(new Vector3(117 * 64, 0, 107 * 64)));
        // Undo here means applying the newest saved layout, which holds the map from before the
        // mirror.
        e.Tools.SetMapLines(e.UndoStack[e.UndoStack.Count - 1]);
        Assert.Equal(1, e.CellTypes[117, 107]);
        Assert.Equal(2, e.CellTypes[10, 20]);
        Assert.Single(e.MapObjects);
        Assert.Single(e.Markers.Positions);

        // Quarters: the quadrant is cells 0..63, so what stood on column 64 goes.
        Put(9, 3, 64, 10);
        e.MirrorLayout(true);
        Assert.DoesNotContain(e.MapObjects, m => m != null && m.GridX == 64);
    }

    // Placement enabled while no object type is chosen yet (-1) is no preset to size the brush by.
    [Fact]
    public void PlacementWithNoTypeChosenLeavesTheBrush()
    {
        // The finally block turns the flags off again, because the shared editor would otherwise
        // carry them into later tests; the test passes when the frame throws nothing.
        e.PrimaryPlacementEnabled = e.SecondaryPlacementEnabled = true;
        try
        {
            e.RunOneFrame();
        }
        finally
        {
            e.PrimaryPlacementEnabled = e.SecondaryPlacementEnabled = false;
        }
    }

    [Fact]
    public void CameraMovesForwardAlongItsHeading()
    {
        Camera camera = new Camera();
        camera.ScaleBy(90f, 0f, 0f);
        camera.MoveBy(0f, 0f, 1f);
        // Checked to three decimal places, as are the first-person checks below.
        Assert.Equal(0f, Vector3.Distance(camera.Backward * 3f, camera.Position), 3);
        camera.SetMode(Camera.CameraMode.FirstPerson);
        camera.ScaleBy(0f, 30f, 0f);
        camera.MoveBy(0f, 0f, 1f);
        // In first-person mode the move is expected to stay at height 0 even after the second
        // ScaleBy argument changes, and to reach a distance of 6 from the origin.
        Assert.Equal(0f, camera.Position.Y, 3);
        Assert.Equal(6f, camera.Position.Length(), 3);
    }

    // The file browser's lists stay in step: a title and a removal keep each button's target its own.
    [Fact]
    public void FileBrowserKeepsTargetsWithTheirTitlesAndItsButtonsAboveTheArrow()
    {
        FileBrowser browser = new FileBrowser(e, e, Vector2.Zero, "*.mnwmap");
        browser.Initialize();
        // A tall browser gives the entries room, and the last one's bottom must end more than 56
        // units above the browser's bottom edge.
        browser.Size.Y = 1440f;
        browser.Update(time);
        Assert.True(browser.FileEntries.Last().Position.Y + browser.FileEntries.Last().Size.Y < browser.Size.Y - 56f);
        browser.ClearEntries();
        browser.AddTitle("Maps");
        browser.AddEntry("a", "A");
        browser.AddEntry("b", "B");
        // Index 0 is the title, so index 1 removes "a", and "b" must move up still holding its own
        // hint "B".
        browser.RemoveEntryAt(1);
        Assert.Equal(new[] { "Maps", "b" }, browser.FileEntries.Take(2).Select(b => b.Text));
        Assert.Equal("B", browser.FileEntries[1].Hint);
    }

    // A map with every kind of placement: two players' objects, Shardium, the template ExportText
    // writes as a token, a start marker, a region, decor, painted cells and raised ground.
    private void FillMap()
    {
        Put(0, 1, 20, 20);
        Put(9, 2, 30, 40);
        Put(12, 1, 50, 50);
        Put(23, 4, 60, 61);
        e.Markers.AddPlacement(new Vector3(70 * 64, 2048, 71 * 64));
        Region(5, 6, 3, 4);
        e.Entities.Place(new Vector3(1000.5f, 2048, 2000.25f), 7, 15, 31);
        e.CellTypes[3, 5] = 2;
        Heights[e.MapView.Terrain.GetHeightMap().IndexOf(64, 1)] = 1234.5f;
        // The texture index is saved as the file's first line.
        e.Tools.textureIndex = 2;
    }

    [Fact]
    public void SavedMapOpensAgainAndInsertsAsPrefab()
    {
        FillMap();
        List<string> saved = e.Tools.GetMapLines();
        e.Tools.SaveMap("roundtrip");
        e.Tools.SetMapLines(blank);
        // Loading into the blank editor must give the same lines as before the save, and the
        // loaded name becomes the current map path.
        e.Tools.LoadMap("roundtrip");
        Assert.Equal(saved, e.Tools.GetMapLines());
        Assert.Equal("roundtrip", e.Tools.currentMapPath);

        string folder = AppContext.BaseDirectory;
        // The saved map is copied into the prefab folder, so inserting it as a prefab on top of
        // the already loaded map doubles every count: 4 + 4 objects, 2 markers, 2 regions.
        File.Copy(folder + R(647234388) + "/roundtrip.mnwmap", folder + R(647234369) + "/roundtrip.mnwprefab", true);
        e.Tools.LoadPrefab("roundtrip");
        Assert.Equal(8, e.MapObjects.Count);
        Assert.Equal(2, e.Markers.Positions.Count);
        Assert.Equal(2, e.Waypoints.Count);
        Assert.Equal(1234.5f, e.MapView.Terrain.GetHeightMap().GetHeight(64, 1));
    }

    // Read as MapLoader.LoadMap reads it, after the game's own Encrypter has decrypted it.
    [Fact]
    public void SavedMapIsTheLayoutTheGameReads()
    {
        FillMap();
        e.Tools.SaveMap("forgame");
        // The decrypted text goes to a temporary file that is deleted once its lines are read.
        string plain = Path.GetTempFileName();
        Encrypter.DecryptFile(AppContext.BaseDirectory + R(647234388) + "/forgame.mnwmap", plain);
        List<string> lines = File.ReadAllLines(plain).ToList();
        File.Delete(plain);

        int n = 0;
        Assert.Equal(2, Convert.ToInt32(lines[n++]));
        float[] heights = lines.Skip(n).Take(128 * 128).Select(l => float.Parse(l, CultureInfo.InvariantCulture)).ToArray();
        Assert.Equal(1234.5f, heights[1 * 128 + 64]);
        n += 128 * 128;
        // The cell-type block is ordered the other way, so CellTypes[3, 5] is at 3 * 128 + 5 =
        // 389.
        Assert.Equal(2, Convert.ToByte(lines[n + 3 * 128 + 5]));
        n += 128 * 128;
        // Five unit records of four lines each: the four objects, then the start marker.
        Assert.Equal(5, Convert.ToInt32(lines[n++]));
        string[][] units = Enumerable.Range(0, 5).Select(i => lines.Skip(n + i * 4).Take(4).ToArray()).ToArray();
        Assert.Equal(new[] { "0", "20", "20", "1" }, units[0]);
        Assert.Equal(new[] { R(647264475), "60", "61", "4" }, units[3]);
        Assert.Equal(new[] { R(647264464), "70", "71", R(647250278) }, units[4]);
        n += 20;
        // One region: its count, then x, z, width, height and label.
        Assert.Equal(new[] { "1", "5", "6", "3", "4", "Obj0" }, lines.Skip(n).Take(6));
        n += 6;
        Assert.Equal("0", lines[n++]);
        // Skip with no Take, so the decor record must also be the file's last lines, written with
        // invariant-culture decimals.
        Assert.Equal(new[] { "7", "1000.5", "2048", "2000.25", "0", "1" }, lines.Skip(n));
    }
}
