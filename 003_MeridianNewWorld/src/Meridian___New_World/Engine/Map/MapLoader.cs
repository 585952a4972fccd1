/*
 * Reads encrypted .mnwmap files into the running game. Each map is decrypted into a temporary file
 * under the MeridianSaves folder and read line by line in a fixed order: header, tileset, heights,
 * 128x128 terrain layers and unit records, then further sections per method. The temporary file is
 * deleted afterwards. LoadSkirmishDataFromMap is a lighter pass that records player start tiles
 * and whether a script exists. LoadMap clears the world and rebuilds terrain, units, shardium
 * fields, locations, script and decor on the shared Main, passing script lines to the script
 * system through LoadScriptFromStringList's temporary file.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Meridian___New_World.Engine.Elements;
using SynapseGaming.LightingSystem.Core;
using System.IO;
using SynapseGaming.LightingSystem.Rendering;
using Meridian___New_World.Engine.Particles;

namespace Meridian___New_World.Engine.Map
{
    public class MapLoader
    {
        public int CurrentTilesetID;
        /// <summary>
        /// Tileset names in ID order; CurrentTilesetID, read from the map, indexes this array, so
        /// ID 1 selects "Desert".
        /// </summary>
        public readonly string[] Tilesets = { "Nature", "Desert", "Winter", "Interior", "Complex" };    public Main OurMain;
        public List<string> ScriptText;
        public int ScriptLength;
        public Game thisGame;
        public List<Location> Locations;

        /// <summary>
        /// True after LoadMap when the map has no embedded script and no matching external script
        /// file.
        /// </summary>
        public bool HasNoScript;
        //Skirmish
        public int[] SkirmishPosX;
        /// <summary>
        /// Start tile X and Z for players 1 to 4, stored at index player - 1 by
        /// LoadSkirmishDataFromMap.
        /// </summary>
        public int[] SkirmishPosZ;
        /// <summary>
        /// Set when the last skirmish pre-check found a "CMP" header.
        /// </summary>
        public bool CheckedWasCampaign;
        public bool PreLoadHasScript;

        public string LoadedMapName;

        public MapLoader(Game aGame, Main aMain)
        {
            OurMain = aMain;
            ScriptText = new List<string>();
            Locations = new List<Location>();
            thisGame = aGame;

            SkirmishPosX = new int[4];
            SkirmishPosZ = new int[4];
        }

        /// <summary>
        /// Returns true when the header line is "SKR". A "CMP" header throws into the catch, which
        /// sets CheckedWasCampaign and returns false; any other failure calls OurMain.Exit(). The
        /// method also loads the tileset, heights and terrain layers into the live terrain.
        /// IsReallySkr chooses between Maps/Skirmish/ and Maps/.
        /// </summary>
        public bool LoadSkirmishDataFromMap(string FileName, bool IsReallySkr)
        {
            string TmpPath = OurMain.Documents + "/MeridianSaves/" + FileName + ".tmp";
            string Path = AppContext.BaseDirectory + @"Maps/Skirmish/" + FileName + ".mnwmap";
            if (!IsReallySkr)
            {
                Path = AppContext.BaseDirectory + @"Maps/" + FileName + ".mnwmap";
            }

            Encrypter.DecryptFile(Path, TmpPath);
            // Declared outside the try so the catch can tell a campaign header from a parse
            // failure.
            string TmpIDCheck = " ";
            bool IsSkirm = false;
            CheckedWasCampaign = false;
            try
            {
                using (StreamReader ReadMap = new StreamReader(TmpPath))
                {
                    TmpIDCheck = ReadMap.ReadLine();
                    if (TmpIDCheck == "CMP")
                    {
                        throw new Exception();
                    }
                    if (TmpIDCheck == "SKR")
                    {
                        IsSkirm = true;
                    }

                    // A map with no type tag starts directly with the tileset number; an "SKR" map
                    // puts it on the second line.
                    if (!IsSkirm)
                    {
                        CurrentTilesetID = Convert.ToInt32(TmpIDCheck);
                    }
                    if (IsSkirm)
                    {
                        CurrentTilesetID = Convert.ToInt32(ReadMap.ReadLine());
                    }

                    //Load Tileset
                    OurMain.TerrainHnd.ChangeTileSet(Tilesets[CurrentTilesetID]);
                    // Copy of the installed culture's number format with '.' as the decimal
                    // separator, so a height written as "1.5" parses the same under comma-decimal
                    // locales.
                    System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.InstalledUICulture;
                    System.Globalization.NumberFormatInfo nfi = (System.Globalization.NumberFormatInfo)ci.NumberFormat.Clone();
                    nfi.NumberDecimalSeparator = ".";

                    //Load Heightmap Data
                    for (int i = 0; i < OurMain.TerrainHnd.MapTerrain.TerrainHeightMap.Heights.Length; i++)
                    {
                        OurMain.TerrainHnd.MapTerrain.TerrainHeightMap.Heights[i] = float.Parse(ReadMap.ReadLine(), nfi);
                    }

                    //Load Terrain Layers
                    for (int iX = 0; iX < 128; iX++)
                    {
                        for (int iZ = 0; iZ < 128; iZ++)
                        {
                            // Read with X as the outer loop, so layer line k holds cell (k / 128,
                            // k % 128).
                            OurMain.Colors[iX, iZ] = Convert.ToByte(ReadMap.ReadLine());
                        }
                    }

                    //Generate Heightmap
                    OurMain.TerrainHnd.MapTerrain.GenerateVertices();
                    //Load Unit Info

                    int TmpInt = Convert.ToInt32(ReadMap.ReadLine());
                    bool[] TmpPlayerPlaces = new bool[4];
                    //Set Positions
                    for (int i = 0; i < TmpInt; i++)
                    {
                        int TmpID = Convert.ToInt32(ReadMap.ReadLine());
                        int TmpTile = Convert.ToInt32(ReadMap.ReadLine());
                        int TmpZ = Convert.ToInt32(ReadMap.ReadLine());
                        int TmpPlayer = Convert.ToInt32(ReadMap.ReadLine());
                        // Only records with ID 0 mark a start position. The first one per player
                        // is kept and later ones are ignored; a record for player 3 fills index 2.
                        if (TmpID == 0)
                        {
                            if (!TmpPlayerPlaces[TmpPlayer - 1])
                            {
                                SkirmishPosX[TmpPlayer - 1] = TmpTile;
                                SkirmishPosZ[TmpPlayer - 1] = TmpZ;
                                TmpPlayerPlaces[TmpPlayer - 1] = true;
                            }
                        }
                    }

                    //Read Decor
                    int TmpDecorLength = Convert.ToInt32(ReadMap.ReadLine());
                    // Each decor record's five lines are read only to move the reader on to the
                    // script length line.
                    for (int i = 0; i < TmpDecorLength; i++)
                    {
                        int Type = Convert.ToInt32(ReadMap.ReadLine());
                        int locX = Convert.ToInt32(ReadMap.ReadLine());
                        int locZ = Convert.ToInt32(ReadMap.ReadLine());
                        int Direction = Convert.ToInt32(ReadMap.ReadLine());
                        string Size = ReadMap.ReadLine();
                    }

                    ScriptLength = Convert.ToInt32(ReadMap.ReadLine());
                    PreLoadHasScript = false;
                    // A script counts as present when the map embeds lines or a
                    // Scripts/<name>.MNWScript file exists.
                    if (ScriptLength > 0 || File.Exists(AppContext.BaseDirectory + "Scripts/" + FileName + ".MNWScript"))
                    {
                        PreLoadHasScript = true;
                    }
                }

                if (File.Exists(TmpPath))
                {
                    File.Delete(TmpPath);
                }
            }
            catch
            {
                if (File.Exists(TmpPath))
                {
                    File.Delete(TmpPath);
                }
                if (TmpIDCheck != "CMP")
                {
                    OurMain.Exit();
                }
                if (TmpIDCheck == "CMP")
                {
                    CheckedWasCampaign = true;
                    return false;
                }
            }
            return IsSkirm;
        }

        /// <summary>
        /// Replaces the current world with the map FileName from Maps/; StrippedFileName only names
        /// the temporary decrypted file. Any exception, including the deliberate ones under
        /// QUICK_TESTING, is logged and ends the game.
        /// </summary>
        public void LoadMap(string FileName, string StrippedFileName)
        {
                string TmpPath = OurMain.Documents + "/MeridianSaves/" + StrippedFileName + ".tmp";
            try
            {
                // Existing decor, units and shardium fields are cleared first, so the new map's
                // records do not add to the old ones.
                OurMain.DecorSet.ClearDecor();
                OurMain.ClearUnits();

                OurMain.SFields.UnloadAllShardiumFields();

                // Camera limits are set to 0..127, the same range as the 128-by-128 layer grid.
                OurMain.GameCam.BoundMinX = 0;
                OurMain.GameCam.BoundMaxX = 127;
                OurMain.GameCam.BoundMinZ = 0;
                OurMain.GameCam.BoundMaxZ = 127;

                LoadedMapName = FileName;
                OurMain.TerrainHnd.WaterEnabled = false;
                OurMain.TerrainHnd.water.waterObj.Visibility = ObjectVisibility.None;

                string Path = AppContext.BaseDirectory + @"Maps/" + FileName + ".mnwmap";
                Encrypter.DecryptFile(Path, TmpPath);

                using (StreamReader ReadMap = new StreamReader(TmpPath))
                {
                    string TmpIDCheck = ReadMap.ReadLine();
                    // This only ever sets IsCampaign or IsSkirmish to true; the tileset check
                    // below reads those flags as Main currently holds them.
                    if (TmpIDCheck == "CMP")
                    {
                        OurMain.IsCampaign = true;
                        if (OurMain.QUICK_TESTING)
                        {
                            throw new Exception();
                        }
                    }
                    if (TmpIDCheck == "SKR")
                    {
                        OurMain.IsSkirmish = true;
                        if (OurMain.QUICK_TESTING)
                        {
                            throw new Exception();
                        }
                    }

                    if (!OurMain.IsCampaign && !OurMain.IsSkirmish)
                    {
                        CurrentTilesetID = Convert.ToInt32(TmpIDCheck);
                    }
                    if (OurMain.IsCampaign || OurMain.IsSkirmish)
                    {
                        CurrentTilesetID = Convert.ToInt32(ReadMap.ReadLine());
                    }

                    //Load Tileset
                    OurMain.TerrainHnd.ChangeTileSet(Tilesets[CurrentTilesetID]);

                    // Tileset 1, Desert, also starts a desert storm effect centred on the screen.
                    if (CurrentTilesetID == 1)
                    {
                        OurMain.SheetHandler2D.AddEffect(SheetEffectType2D.DesertStorm, new Vector2(OurMain.GraphicsDevice.Viewport.Width / 2, OurMain.GraphicsDevice.Viewport.Height / 2));
                    }

                    System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.InstalledUICulture;
                    System.Globalization.NumberFormatInfo nfi = (System.Globalization.NumberFormatInfo)ci.NumberFormat.Clone();
                    nfi.NumberDecimalSeparator = ".";

                    //Load Heightmap Data
                    for (int i = 0; i < OurMain.TerrainHnd.MapTerrain.TerrainHeightMap.Heights.Length; i++)
                    {
                        OurMain.TerrainHnd.MapTerrain.TerrainHeightMap.Heights[i] = float.Parse(ReadMap.ReadLine(), nfi);
                    }

                    //Load Terrain Layers
                    for (int iX = 0; iX < 128; iX++)
                    {
                        for (int iZ = 0; iZ < 128; iZ++)
                        {
                            OurMain.Colors[iX, iZ] = Convert.ToByte(ReadMap.ReadLine());
                        }
                    }

                    //Generate Heightmap
                    OurMain.TerrainHnd.MapTerrain.GenerateVertices();

                    //Load Unit Info
                    int TmpInt = Convert.ToInt32(ReadMap.ReadLine());
                    for (int i = 0; i < TmpInt; i++)
                    {
                        int TmpID = Convert.ToInt32(ReadMap.ReadLine());
                        int TmpTile = Convert.ToInt32(ReadMap.ReadLine());
                        int TmpZ = Convert.ToInt32(ReadMap.ReadLine());
                        int TmpPlayer = Convert.ToInt32(ReadMap.ReadLine());
                        // Record ID 9999 is a shardium field, not a unit. Any other ID is spawned
                        // into the first null slot of OurMain.Units, initialized and added to
                        // OurMain.Components; when no slot is free, the record is skipped.
                        if (TmpID != 9999)
                        {
                            int CheckAvailableSlot = -1;
                            for (int sl = 0; sl < OurMain.Units.Length; sl++)
                            {
                                if (OurMain.Units[sl] == null)
                                {
                                    CheckAvailableSlot = sl;
                                    break;
                                }
                            }
                            if (CheckAvailableSlot > -1)
                            {
                                OurMain.Units[CheckAvailableSlot] = new Unit(thisGame, OurMain, TmpID, TmpPlayer, TmpTile, TmpZ);
                                OurMain.Units[CheckAvailableSlot].Initialize();
                                OurMain.Components.Add(OurMain.Units[CheckAvailableSlot]);
                            }
                        }
                        if (TmpID == 9999)
                        {
                            // Tile coordinates become world space at 64 units per tile, with
                            // height taken from the heightmap: tile (10, 20) sits at X 640, Z
                            // 1280.
                            float TmpY = OurMain.TerrainHnd.MapTerrain.TerrainHeightMap.HeightAtPixel(TmpTile, TmpZ);
                            Vector3 Pos = new Vector3(TmpTile * 64, TmpY, TmpZ * 64);
                            OurMain.SFields.AddShardiumField(Pos);
                        }
                    }

                    // Locations are replaced, not appended, on each load.
                    Locations.Clear();

                    //Load locations
                    int TmpLocLength = Convert.ToInt32(ReadMap.ReadLine());
                    for (int i = 0; i < TmpLocLength; i++)
                    {
                        int locX = Convert.ToInt32(ReadMap.ReadLine());
                        int locZ = Convert.ToInt32(ReadMap.ReadLine());
                        int width = Convert.ToInt32(ReadMap.ReadLine());
                        int height = Convert.ToInt32(ReadMap.ReadLine());
                        // Each location is five lines: X, Z, width, height, name; the Z value is
                        // stored in LocY.
                        string Name = ReadMap.ReadLine();

                        Location tmpLoc = new Location();
                        tmpLoc.LocX = locX;
                        tmpLoc.LocY = locZ;
                        tmpLoc.LocWidth = width;
                        tmpLoc.LocHeight = height;
                        tmpLoc.LocName = Name;
                        this.Locations.Add(tmpLoc);
                    }

                    //Load Script Info
                    ScriptText.Clear();
                    ScriptLength = Convert.ToInt32(ReadMap.ReadLine());
                    bool LoadedScriptFromMAp = false;

                    // Length 0 means no embedded script, so an external
                    // Scripts/<FileName>.MNWScript is loaded if present. LoadedScriptFromMAp marks
                    // that case so the embedded-script branch below is skipped.
                    if (ScriptLength == 0)
                    {
                        //Because no script in the map then there must be a script outside the map.

                        if (File.Exists(AppContext.BaseDirectory + "Scripts/" + FileName + ".MNWScript"))
                        {
                            HasNoScript = false;
                            LoadedScriptFromMAp = true;
                            OurMain.Scripts.LoadScript(AppContext.BaseDirectory + "Scripts/" + FileName + ".MNWScript");
                            OurMain.Scripts.DoneFirstEvent = false;
                        }
                        else
                        {
                            //No Scripts give a signal that you can put in your own script!
                            HasNoScript = true;
                        }

                    }

                    if (ScriptLength > 0)
                    {
                        HasNoScript = false;
                    }

                    // Embedded script lines must be consumed here, before the decor loop, because
                    // that loop reads everything left until end of stream.
                    if (!HasNoScript && !LoadedScriptFromMAp)
                    {
                        for (int i = 0; i < ScriptLength; i++)
                        {
                            ScriptText.Add(ReadMap.ReadLine());
                        }

                        this.LoadScriptFromStringList();

                        OurMain.Scripts.DoneFirstEvent = false;
                    }

                    int j = 0;

                    // Each decor record is six lines: type, then X, Y and Z as '.'-decimal floats,
                    // then direction and size; reading continues until end of file.
                    while (!(ReadMap.EndOfStream))
                    {
                        int mType = Convert.ToInt32(ReadMap.ReadLine());
                        Vector3 mPos = new Vector3();

                        mPos.X = Convert.ToSingle(float.Parse(ReadMap.ReadLine(), nfi));
                        mPos.Y = Convert.ToSingle(float.Parse(ReadMap.ReadLine(), nfi));
                        mPos.Z = Convert.ToSingle(float.Parse(ReadMap.ReadLine(), nfi));

                        int mDir = Convert.ToInt32(ReadMap.ReadLine());
                        int size = Convert.ToInt32(ReadMap.ReadLine());

                        OurMain.DecorSet.NewTree(mPos, mType, mDir, size);

                        j += 1;
                    }

                    // Terrain tiles are refreshed once all map data is in place.
                    OurMain.UpdateTiles();
                }

                if (File.Exists(TmpPath))
                {
                    File.Delete(TmpPath);
                }
            }
            catch (Exception E)
            {
                // Logs whichever parts of the exception are present between LOG_BEGIN and LOG_END,
                // removes the temporary file and exits the game.
                OurMain.LOG_BEGIN();
                string TmpLog = " ";
                if (E.Message != null)
                {
                    TmpLog = "Message: " + E.Message.ToString();
                    OurMain.WriteToLog(TmpLog);
                }
                if (E.TargetSite != null)
                {
                    TmpLog = "Target Site: " + E.TargetSite;
                    OurMain.WriteToLog(TmpLog);
                }
                if (E.InnerException != null)
                {
                    TmpLog = "Inner Exception: " + E.InnerException.ToString();
                    OurMain.WriteToLog(TmpLog);
                }
                if (E.Data != null)
                {
                    TmpLog = "Data: " + E.Data.ToString();
                    OurMain.WriteToLog(TmpLog);
                }
                if (E.StackTrace != null)
                {
                    TmpLog = "Stack Trace:" + E.StackTrace.ToString();
                    OurMain.WriteToLog(TmpLog);
                }
                TmpLog = "-------------------";
                OurMain.WriteToLog(TmpLog);
                OurMain.LOG_END();

                if (File.Exists(TmpPath))
                {
                    File.Delete(TmpPath);
                }
                OurMain.Exit();
            }
        }

        /// <summary>
        /// DO NOT USE THIS UNLESS YOU WANT TO SHOT YOURSELF IN THE FACE!
        /// </summary>
        public string[] GetStringList()
        {
            // Returns a separate array holding ScriptText's lines, so replacing entries in it does
            // not change the list.
            string[] tmpList = new string[ScriptText.Count];
            for (int i = 0; i < ScriptText.Count; i++)
            {
                tmpList[i] = this.ScriptText[i];
            }
            return tmpList;
        }

        /// <summary>
        /// DO NOT USE THIS UNLESS YOU WANT TO SHOT YOURSELF IN THE FACE!
        /// </summary>
        public void SetStringList(string[] s)
        {
            // Replaces the stored script lines and immediately reloads the script system from
            // them.
            this.ScriptText.Clear();
            for (int i = 0; i < s.Length; i++)
            {
                ScriptText.Add(s[i]);
            }
            LoadScriptFromStringList();
        }
        public void LoadScriptFromStringList()
        {
            // The script system is loaded from a file path, so the lines go through a fixed
            // temporary file in MeridianSaves that is deleted right after loading. ScriptText must
            // hold the script before this is called.
            using (System.IO.StreamWriter write = new System.IO.StreamWriter(OurMain.Documents + "/MeridianSaves/Tmp.MNWScript"))
            {
                foreach (string s in this.ScriptText)
                {
                    write.WriteLine(s);
                }
            }
            OurMain.Scripts.LoadScript(OurMain.Documents + "/MeridianSaves/Tmp.MNWScript");
            File.Delete(OurMain.Documents + "/MeridianSaves/Tmp.MNWScript");
        }
    }
}
