/*
 * Captures the running game's state from the Main object into one serializable SaveData struct and
 * writes it as XML, then restores a game from such a file by pushing each field back into Main.
 * SaveFile serializes to a plain file directly under Documents/MeridianSaves, hands it to
 * Encrypter.EncryptFile to produce the file in the Save subfolder, and deletes the plain file.
 * LoadFile runs the same two paths in reverse through Encrypter.DecryptFile. Helper pairs handle
 * the larger parts: GetPlayerData with SetPlayerData, GetRevealers with SetRevealers, and
 * GetUnitDatas with CreateUnits followed by DoUnitMovements. Unit entries keep their array index,
 * so slot i of the save refills Units[i].
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

using Meridian___New_World.Engine.GUI;
using Meridian___New_World.Engine.GUI.In_Game;
using Meridian___New_World.Engine.Elements;
using Meridian___New_World.Engine.Screens;
using Meridian___New_World.Engine.Particles;

using Microsoft.Xna.Framework;

namespace Meridian___New_World.Engine.Map
{
    /// <summary>
    /// Holds only static members, so it is used without an instance and the static fields below are
    /// shared by every call.
    /// </summary>
    public class SavedGame
    {
        /// <summary>
        /// Only LoadFile uses these two statics. SaveFile declares locals with the same names,
        /// which hide them inside that method.
        /// </summary>
        static Stream NewStream;
        static XmlSerializer serializer;

        /// <summary>
        /// Keeps the most recently deserialized save after LoadFile returns, because it is static;
        /// each LoadFile call overwrites it.
        /// </summary>
        static SaveData LoadedData;

        /// <summary>
        /// XmlSerializer writes each public field of this struct as an XML element, so the set of
        /// fields and their names is the file format. An element missing from a file leaves that
        /// field at its default (null array, 0, false). That is why LoadFile checks several arrays
        /// for null before reading them.
        /// </summary>
        [Serializable]
        public struct SaveData
        {
            /// <summary>
            /// Copied to and from IGMenu's OriginalRestartName and OriginalStrippedName, separate
            /// from the current map name below.
            /// </summary>
            public string OriginalRestart;
            public string OriginalStripped;

            /// <summary>
            /// Besides being restored, CurrentMapName is used by LoadFile to find
            /// Scripts/&lt;name&gt;.MNWScript when no script text was saved.
            /// </summary>
            public string CurrentMapName;
            public string CurrentMapStripped;

            public int TilesetID;
            /// <summary>
            /// TerrainHeight and TerrainColors are the flattened forms produced by TerrainHnd; on
            /// load they go back into LoadFromArrays together with TilesetID.
            /// </summary>
            public float[] TerrainHeight;
            public Byte[] TerrainColors;
            /// <summary>
            /// Parallel arrays filled by GetDecorElements: the same index in each array describes
            /// the same decor element, so they must stay equal in length.
            /// </summary>
            public Vector3[] Decor_Positions;
            public int[] Decor_Type, Decor_TileAtX, Decor_TileAtY;

            public bool WaterEnabled;
            /// <summary>
            /// Stored as an int, so a fractional water level loses its fraction. It is only applied
            /// on load when WaterEnabled is true.
            /// </summary>
            public int WaterLevel;

            public Vector2[] ShardiumFields;

            public bool EnableGreyFog;
            public bool DrawNMERanges;

            /// <summary>
            /// Each entry is rebuilt from its coordinates and BldName on both save and load.
            /// </summary>
            public SpecPosition[] SpecPos;

            /// <summary>
            /// On load the two minimum values are always applied, but a maximum is applied only
            /// when it is above 0. A saved 0 therefore leaves the placement's current maximum in
            /// place.
            /// </summary>
            public int BldMinX;
            public int BldMaxX;
            public int BldMinZ;
            public int BldMaxZ;

            public bool IsCampaign;
            public bool IsSkirmish;

            /// <summary>
            /// Camera tile, restored through GameCam.SetPosition rather than by assigning the
            /// fields.
            /// </summary>
            public int TileX;
            public int TileZ;

            public int BoundMinX;
            public int BoundMaxX;
            public int BoundMinZ;
            public int BoundMaxZ;

            public bool ShakingOn;
            public bool CanScroll;

            public int CurrentPlayer;
            /// <summary>
            /// Always four entries, written from Players[1] to Players[4]; index 0 here is player
            /// 1.
            /// </summary>
            public PlayerData[] PlayerDatas;

            public Revealer[] Revealers;

            public SelectedGroup[] Groups;

            /// <summary>
            /// One entry per slot of Main.Units, empty slots included with CreateThis false, so
            /// entry i always describes Units[i].
            /// </summary>
            public UnitCreationData[] UnitDatas;

            public int CurrentNrg;
            public bool CanGiveOrders;

            public Objective[] Objectives;

            public string Transmission_Person;
            public bool IsTransmission;
            public float TransmissionDelay;
            public int Transmission_FaceID;

            /// <summary>
            /// MissionX and MissionZ are only filled when MissionPingSize is above 0; otherwise
            /// they keep their default of 0.
            /// </summary>
            public float MissionPingSize;
            public int MissionX;
            public int MissionZ;

            public Location[] Locations;

            public string Script_DisplayText;
            public bool HasNoScript;
            /// <summary>
            /// An empty array tells LoadFile to look for the map's script file on disk instead.
            /// </summary>
            public string[] ScriptText;
            /// <summary>
            /// Restored as this value plus 2.
            /// </summary>
            public float Sec;
            /// <summary>
            /// Copies of the script's EventBool and NumVar arrays. On load they are written element
            /// by element into the live arrays, not swapped in.
            /// </summary>
            public bool[] EventBool;
            public int[] NumVar;
            public bool DoneFirstEvent;

            public bool RestrictIGMenu;

            public bool HideMinimap, HideLog, HideCCard, HideGroupSel, HideBottomLeft;
            public bool HideResources, HideHitPoints, HideCommanderBtn, HideSkills;

            public Btn[] Buttons;
            public CustomProgressBarHorz[] CHorzBar;
            public CustomProgressBarVert[] CVertBar;
            public CustomImage[] CImages;
            public CustomLabel[] CLabels;
            public LabelStruct[] Labels;

            public bool PauseUnitBehavior, PauseWeaponBehavior, PauseParticleBehavior;

            public int[] RestrictedEquipment;

            public bool SelVisible;

            /// <summary>
            /// A List rather than an array. On load only each beacon's EffectPos is used, to add a
            /// fresh beacon.
            /// </summary>
            public List<Beacon> BeaconList;

            public int UnitIDToFollow;
            public bool DoFollowUnit, DisableSelection;

            public bool EnableBtnCancel;
            public bool EnableBtnSell;

            public bool MapDisabled;

            public bool TimerEnabled;
            public int TimerX;
            public int TimerY;
            public int TimerW;
            public int TimerValue;

            /// <summary>
            /// ForcedType and ForcedID are only written when ForcedMus is true, and only read back
            /// in that case.
            /// </summary>
            public bool ForcedMus;
            public string ForcedType;
            public int ForcedID;

            public int EnemiesKilled;
            public int UnitsProduced;
            public int UnitsLost;
            public int XPGained;
            public int ShardiumMined;

            public float MissionTime;
            public int ShardiumSpent;
            public int MissionsDone;
        }

        /// <summary>
        /// Builds a SaveData from aMain in one pass and writes it under aMain.Documents.
        /// Collections are copied into newly allocated arrays, so later changes to the live lists
        /// or arrays do not alter what was captured. The elements themselves are whatever the
        /// source collections hold.
        /// </summary>
        public static void SaveFile(Main aMain, string FileName)
        {
            // Fields this method does not assign keep their defaults; for example ForcedType stays
            // null when no music is forced.
            SaveData Sd = new SaveData();

            Sd.IsCampaign = aMain.IsCampaign;
            Sd.IsSkirmish = aMain.IsSkirmish;

            Sd.TilesetID = aMain.MapLoad.CurrentTilesetID;
            Sd.TerrainHeight = aMain.TerrainHnd.HeightDataToFloatArray();
            Sd.TerrainColors = aMain.TerrainHnd.ColorsToByteArray();
            // The four decor arrays come back through out parameters straight into the struct's
            // fields.
            aMain.DecorSet.GetDecorElements(out Sd.Decor_Positions, out Sd.Decor_Type, out Sd.Decor_TileAtX, out Sd.Decor_TileAtY);

            // Saves player slots 1 to 4 only; see GetPlayerData.
            Sd.PlayerDatas = GetPlayerData(aMain);
            Sd.CurrentPlayer = aMain.CurrentPlayer;

            Sd.Revealers = GetRevealers(aMain);

            Sd.ShardiumFields = aMain.SFields.GetShardiumFields();

            // Keeps empty unit slots so indices line up on load; see GetUnitDatas.
            Sd.UnitDatas = GetUnitDatas(aMain);

            Sd.CurrentNrg = aMain.CommanderButton.CurrentNrg;

            Sd.WaterEnabled = aMain.TerrainHnd.WaterEnabled;
            // The cast truncates toward zero; a level of 12.7 is saved as 12.
            Sd.WaterLevel = (int)aMain.TerrainHnd.WaterLevel;

            Sd.Groups = aMain.GUI.GroupSel.GetGroups();

            // Stored as the same Objectives reference the mission GUI holds, not a copy.
            Sd.Objectives = aMain.GUI.Mission.Objectives;

            Sd.HasNoScript = aMain.MapLoad.HasNoScript;
            Sd.ScriptText = aMain.MapLoad.GetStringList();
            Sd.Sec = aMain.Scripts.Sec;

            Sd.BldMinX = aMain.GUI.Placement.RestrictMinX;
            Sd.BldMaxX = aMain.GUI.Placement.RestrictMaxX;
            Sd.BldMinZ = aMain.GUI.Placement.RestrictMinZ;
            Sd.BldMaxZ = aMain.GUI.Placement.RestrictMaxZ;

            Sd.DrawNMERanges = aMain.DrawNMERanges;

            Sd.DoneFirstEvent = aMain.Scripts.DoneFirstEvent;

            // New arrays sized from the live ones, so the saved copy is independent of later
            // script changes.
            Sd.EventBool = new bool[aMain.Scripts.EventBool.Length];
            for (int i = 0; i < aMain.Scripts.EventBool.Length; i++)
            {
                Sd.EventBool[i] = aMain.Scripts.EventBool[i];
            }

            Sd.NumVar = new int[aMain.Scripts.NumVar.Length];
            for (int i = 0; i < aMain.Scripts.NumVar.Length; i++)
            {
                Sd.NumVar[i] = aMain.Scripts.NumVar[i];
            }

            // Locations is a list on MapLoad; it is flattened to an array in the same order, and
            // LoadFile rebuilds the list in that order.
            Sd.Locations = new Location[aMain.MapLoad.Locations.Count];
            for (int i = 0; i < aMain.MapLoad.Locations.Count; i++)
            {
                Sd.Locations[i] = aMain.MapLoad.Locations[i];
            }

            Sd.BeaconList = new List<Beacon>();
            foreach (Beacon B in aMain.Beacons.BeaconEffects)
            {
                Sd.BeaconList.Add(B);
            }

            Sd.TileX = aMain.GameCam.TileX;
            Sd.TileZ = aMain.GameCam.TileZ;
            Sd.BoundMinX = aMain.GameCam.BoundMinX;
            Sd.BoundMaxX = aMain.GameCam.BoundMaxX;
            Sd.BoundMinZ = aMain.GameCam.BoundMinZ;
            Sd.BoundMaxZ = aMain.GameCam.BoundMaxZ;

            Sd.ShakingOn = aMain.GameCam.ShakingOn;
            Sd.CanScroll = aMain.GameCam.CanScroll;

            Sd.CurrentMapName = aMain.CurrentMapName;
            Sd.CurrentMapStripped = aMain.CurrentMapStripped;
            Sd.OriginalRestart = aMain.GUI.IGMenu.OriginalRestartName;
            Sd.OriginalStripped = aMain.GUI.IGMenu.OriginalStrippedName;

            Sd.SelVisible = aMain.SelVisible;

            Sd.MissionPingSize = aMain.GUI.MRender.MissionPingSize;

            Sd.UnitIDToFollow = aMain.GameCam.UnitIDToFollow;
            Sd.DoFollowUnit = aMain.GameCam.DoFollowUnit;

            Sd.DisableSelection = aMain.TerrainHnd.DisableSelection;

            // Only read the ping position when a ping is showing; a size of 0 or less leaves
            // MissionX and MissionZ at 0.
            if (Sd.MissionPingSize > 0)
            {
                Sd.MissionX = aMain.GUI.MRender.MissionPingAt.PosX;
                Sd.MissionZ = aMain.GUI.MRender.MissionPingAt.PosZ;
            }

            Sd.Script_DisplayText = aMain.GUI.Script_DisplayText;
            Sd.Transmission_Person = aMain.GUI.Transmission_Person;
            Sd.IsTransmission = aMain.GUI.IsTransmission;
            Sd.TransmissionDelay = aMain.GUI.TransmissionDelay;

            Sd.EnableGreyFog = aMain.EnableGreyFog;

            Sd.MapDisabled = aMain.GUI.MRender.MapDisabled;

            Sd.ForcedMus = aMain.ForcedMus;
            Sd.EnableBtnCancel = aMain.GUI.EnableBtnCancel;
            Sd.EnableBtnSell = aMain.GUI.EnableBtnSell;
            if (aMain.ForcedMus == true)
            {
                Sd.ForcedType = aMain.Audio.ForcedType;
                Sd.ForcedID = aMain.Audio.ForcedID;
            }

            // pv walks the new array in step with the foreach, so entry k is the k-th item in
            // SpecPos.
            int pv = 0;
            Sd.SpecPos = new SpecPosition[aMain.GUI.Placement.SpecPos.Count];
            foreach (SpecPosition P in aMain.GUI.Placement.SpecPos)
            {
                SpecPosition p = new SpecPosition();
                p.Pos = new PathFinding.Position();
                p.Pos.PosX = P.Pos.PosX;
                p.Pos.PosZ = P.Pos.PosZ;
                p.BldName = P.BldName;

                Sd.SpecPos[pv] = p;
                pv++;
            }

            Sd.Transmission_FaceID = aMain.GUI.Transmission_FaceID;

            Sd.HideBottomLeft = aMain.GUI.HideBottomLeft;
            Sd.HideCCard = aMain.GUI.HideCCard;
            Sd.HideGroupSel = aMain.GUI.HideGroupSel;
            Sd.HideHitPoints = aMain.GUI.HideHitPoints;
            Sd.HideLog = aMain.GUI.HideLog;
            Sd.HideMinimap = aMain.GUI.HideMinimap;
            Sd.HideResources = aMain.GUI.HideResources;
            Sd.HideCommanderBtn = aMain.CommanderButton.HideCommanderButton;
            Sd.HideSkills = aMain.CommanderButton.HideSkills;

            // The five custom GUI collections (buttons, images, labels, horizontal and vertical
            // bars) are each copied into an array of the same length and order.
            Sd.Buttons = new Btn[aMain.CustomBtn.Count];
            for (int i = 0; i < aMain.CustomBtn.Count; i++)
            {
                Sd.Buttons[i] = aMain.CustomBtn[i];
            }

            Sd.CImages = new CustomImage[aMain.CustomImg.Count];
            for (int i = 0; i < aMain.CustomImg.Count; i++)
            {
                Sd.CImages[i] = aMain.CustomImg[i];
            }

            Sd.CLabels = new CustomLabel[aMain.CustomText.Count];
            for (int i = 0; i < aMain.CustomText.Count; i++)
            {
                Sd.CLabels[i] = aMain.CustomText[i];
            }

            Sd.CHorzBar = new CustomProgressBarHorz[aMain.CustomHorzBar.Count];
            for (int i = 0; i < aMain.CustomHorzBar.Count; i++)
            {
                Sd.CHorzBar[i] = aMain.CustomHorzBar[i];
            }

            Sd.CVertBar = new CustomProgressBarVert[aMain.CustomVertBar.Count];
            for (int i = 0; i < aMain.CustomVertBar.Count; i++)
            {
                Sd.CVertBar[i] = aMain.CustomVertBar[i];
            }

            Sd.PauseUnitBehavior = aMain.PauseUnitBehavior;
            Sd.PauseWeaponBehavior = aMain.PauseWeaponBehavior;
            Sd.PauseParticleBehavior = aMain.PauseParticleBehavior;

            Sd.CanGiveOrders = aMain.TerrainHnd.CanGiveOrders;

            // Labels, restricted equipment and the group selections are taken through getter
            // methods rather than copied here.
            Sd.Labels = aMain.GUI.Labels.GetLabels();

            Sd.RestrictedEquipment = aMain.GUI.EquipWnd.GetRestricted();

            Sd.RestrictIGMenu = aMain.GUI.RestrictIGMenu;

            Sd.EnemiesKilled = aMain.GUI.IGMenu.EnemiesKilled;
            Sd.UnitsProduced = aMain.GUI.IGMenu.UnitsProduced;
            Sd.UnitsLost = aMain.GUI.IGMenu.UnitsLost;
            Sd.XPGained = aMain.GUI.IGMenu.XPGained;
            Sd.ShardiumMined = aMain.GUI.IGMenu.ShardiumMined;
            Sd.MissionTime = aMain.GUI.IGMenu.MissionTime;
            Sd.ShardiumSpent = aMain.GUI.IGMenu.ShardiumSpent;

            // Timer state comes from CustomGUI; TimerActive is saved as TimerEnabled.
            Sd.TimerValue = aMain.CustomGUI.Timer;
            Sd.TimerX = aMain.CustomGUI.TimerX;
            Sd.TimerY = aMain.CustomGUI.TimerY;
            Sd.TimerW = aMain.CustomGUI.TimerW;
            Sd.TimerEnabled = aMain.CustomGUI.TimerActive;

            // Final path in the Save subfolder. Any existing file there is deleted first, so the
            // Encrypter step below writes a fresh file.
            string App_Folder = aMain.Documents + "/MeridianSaves/Save/" + FileName;
            if (File.Exists(App_Folder))
            {
                File.Delete(App_Folder);
            }

            // Plain XML is written first to a path one folder up with the same file name.
            // FileMode.Create creates the file or truncates an existing one.
            string App_Folder_Recent = aMain.Documents + "/MeridianSaves/" + FileName;
            FileStream NewStream = File.Open(App_Folder_Recent, FileMode.Create);

            // A new serializer for SaveData is made on every save.
            XmlSerializer serializer = new XmlSerializer(typeof(SaveData));
            serializer.Serialize(NewStream, Sd);
            NewStream.Close();
            // Reads the plain file and writes the Save folder file. The plain copy is then removed
            // so only the Save folder version stays.
            Encrypter.EncryptFile(App_Folder_Recent, App_Folder);

            if (File.Exists(App_Folder_Recent))
            {
                File.Delete(App_Folder_Recent);
            }
        }

        /// <summary>
        /// Restores a game from Documents/MeridianSaves/Save/FileName. If that file does not exist
        /// the method returns without changing anything. The restore order matters in places:
        /// terrain is loaded before PrepareForLoadLevel, units are created before groups and the
        /// camera are set, and DoUnitMovements runs after UpdateTiles.
        /// </summary>
        public static void LoadFile(Main aMain, string FileName)
        {
            string App_Folder = aMain.Documents + "/MeridianSaves/Save/" + FileName;
            if (File.Exists(App_Folder))
            {
                string App_Folder_Recent = aMain.Documents + "/MeridianSaves/" + FileName;
                // Produces the plain XML at the path one folder up, which is read and then
                // deleted.
                Encrypter.DecryptFile(App_Folder, App_Folder_Recent);

                NewStream = File.Open(App_Folder_Recent, FileMode.Open);
                serializer = new XmlSerializer(typeof(SaveData));

                // The result goes into the static LoadedData, which every step below reads.
                LoadedData = (SaveData)serializer.Deserialize(NewStream);
                NewStream.Close();

                if (File.Exists(App_Folder_Recent))
                {
                    File.Delete(App_Folder_Recent);
                }

                // Clears credits, thrusters and 2D effects before any saved state is applied.
                aMain.CreditsOn = false;
                aMain.InGame = true;
                aMain.ThrusterHandler.ClearThrusters();
                aMain.SheetHandler2D.RemoveAllFX();

                // Terrain comes first so that PrepareForLoadLevel and the water alpha map work on
                // the loaded heights. The water mesh's Y translation is truncated to an int for
                // DrawWaterAlphaMap.
                aMain.TerrainHnd.LoadFromArrays(LoadedData.TilesetID, LoadedData.TerrainHeight, LoadedData.TerrainColors);
                MainMenu.PrepareForLoadLevel(aMain);
                aMain.DrawWaterAlphaMap((int)aMain.TerrainHnd.water.World.Translation.Y);

                aMain.UnitCounter = 5;

                // Decor needs the terrain already loaded, since elements carry tile positions.
                aMain.DecorSet.LoadDecorElements(LoadedData.Decor_Positions, LoadedData.Decor_Type, LoadedData.Decor_TileAtX, LoadedData.Decor_TileAtY);

                // Player data is restored before units are created, and CurrentPlayer is set right
                // after.
                SetPlayerData(aMain, LoadedData.PlayerDatas);
                aMain.CurrentPlayer = LoadedData.CurrentPlayer;

                SetRevealers(aMain, LoadedData.Revealers);

                aMain.SFields.SetShardiumFields(LoadedData.ShardiumFields);

                // Recreates units into the same Units slots; their movement is only resumed later
                // by DoUnitMovements.
                CreateUnits(aMain, LoadedData.UnitDatas);

                aMain.CommanderButton.CurrentNrg = LoadedData.CurrentNrg;

                // When water was disabled, no water level call is made and the terrain keeps
                // whatever PrepareForLoadLevel left.
                if (LoadedData.WaterEnabled == true)
                    aMain.Scripts.Set_Water_Level(LoadedData.WaterLevel);

                aMain.GUI.GroupSel.SetGroups(LoadedData.Groups);

                aMain.MapLoad.HasNoScript = LoadedData.HasNoScript;
                aMain.DrawNMERanges = LoadedData.DrawNMERanges;

                // Three cases when the map has a script. With saved text, the text is restored.
                // With no saved text and a script file named after the map, that file is loaded.
                // With neither, HasNoScript is set to true, which later turns on IsDeathMatch.
                if (aMain.MapLoad.HasNoScript == false)
                {
                    if(LoadedData.ScriptText.Length > 0)
                        aMain.MapLoad.SetStringList(LoadedData.ScriptText);

                    if (LoadedData.ScriptText.Length == 0)
                    {
                        if (File.Exists(AppContext.BaseDirectory + "Scripts/" + LoadedData.CurrentMapName + ".MNWScript"))
                            aMain.Scripts.LoadScript(AppContext.BaseDirectory + "Scripts/" + LoadedData.CurrentMapName + ".MNWScript");
                    }

                    if (LoadedData.ScriptText.Length == 0)
                    {
                        if (!File.Exists(AppContext.BaseDirectory + "Scripts/" + LoadedData.CurrentMapName + ".MNWScript"))
                            aMain.MapLoad.HasNoScript = true;
                    }
                }

                // Set after the script source is settled and before its counters are restored.
                aMain.Scripts.WasLoaded = true;

                // The saved clock is advanced by 2; a save taken at Sec 40 resumes at 42.
                aMain.Scripts.Sec = LoadedData.Sec + 2;

                aMain.Scripts.DoneFirstEvent = LoadedData.DoneFirstEvent;
                // Loops over the saved length and writes into the existing live array, so the live
                // EventBool must be at least as long as the saved one.
                for (int i = 0; i < LoadedData.EventBool.Length; i++)
                {
                    aMain.Scripts.EventBool[i] = LoadedData.EventBool[i];
                }

                // NumVar is null-checked because a file without that element deserializes it as
                // null.
                if (LoadedData.NumVar != null)
                {
                    for (int i = 0; i < LoadedData.NumVar.Length; i++)
                    {
                        aMain.Scripts.NumVar[i] = LoadedData.NumVar[i];
                    }
                }

                // Cleared first so the saved locations replace, rather than extend, those from map
                // preparation.
                aMain.MapLoad.Locations.Clear();
                for (int i = 0; i < LoadedData.Locations.Length; i++)
                {
                    aMain.MapLoad.Locations.Add(LoadedData.Locations[i]);
                }

                // The camera is positioned before its bounds are restored below.
                aMain.GameCam.SetPosition(LoadedData.TileX, LoadedData.TileZ);

                // Each beacon is re-added from its position divided by 64 and truncated; an
                // EffectPos of X 200, Z 130 gives AddBeacon(3, 2).
                foreach (Beacon B in LoadedData.BeaconList)
                {
                    aMain.Beacons.AddBeacon((int)(B.EffectPos.X / 64), (int)(B.EffectPos.Z / 64));
                }

                aMain.GameCam.BoundMinX = LoadedData.BoundMinX;
                aMain.GameCam.BoundMaxX = LoadedData.BoundMaxX;
                aMain.GameCam.BoundMinZ = LoadedData.BoundMinZ;
                aMain.GameCam.BoundMaxZ = LoadedData.BoundMaxZ;

                aMain.IsSkirmish = LoadedData.IsSkirmish;
                aMain.IsCampaign = LoadedData.IsCampaign;

                aMain.GUI.MRender.MapDisabled = LoadedData.MapDisabled;

                aMain.GUI.Placement.RestrictMinX = LoadedData.BldMinX;
                // A saved maximum of 0 or less is skipped, leaving RestrictMaxX as it was; the
                // same holds for RestrictMaxZ below.
                if (LoadedData.BldMaxX > 0)
                {
                    aMain.GUI.Placement.RestrictMaxX = LoadedData.BldMaxX;
                }
                
                aMain.GUI.Placement.RestrictMinZ = LoadedData.BldMinZ;
                if (LoadedData.BldMaxZ > 0)
                {
                    aMain.GUI.Placement.RestrictMaxZ = LoadedData.BldMaxZ;
                }

                aMain.GUI.EnableBtnCancel = LoadedData.EnableBtnCancel;
                aMain.GUI.EnableBtnSell = LoadedData.EnableBtnSell;
                aMain.GameCam.ShakingOn = LoadedData.ShakingOn;
                aMain.GameCam.CanScroll = LoadedData.CanScroll;

                aMain.CurrentMapName = LoadedData.CurrentMapName;
                aMain.CurrentMapStripped = LoadedData.CurrentMapStripped;
                aMain.GUI.IGMenu.OriginalRestartName = LoadedData.OriginalRestart;
                aMain.GUI.IGMenu.OriginalStrippedName = LoadedData.OriginalStripped;

                // Clearing LoadedStrFile before LoadLng lets the language strings be loaded again
                // for the restored map name.
                aMain.Scripts.LoadedStrFile = false;
                aMain.Scripts.LoadLng();

                aMain.TerrainHnd.DisableSelection = LoadedData.DisableSelection;

                aMain.GameCam.UnitIDToFollow = LoadedData.UnitIDToFollow;
                aMain.GameCam.DoFollowUnit = LoadedData.DoFollowUnit;
                aMain.GUI.Mission.SetObjectives(LoadedData.Objectives);

                aMain.SelVisible = LoadedData.SelVisible;

                // Only whether a ping was showing is used; the ping is restarted at the saved spot
                // with 3, not with the saved size.
                if (LoadedData.MissionPingSize > 0)
                {
                    aMain.GUI.MRender.PingTo(LoadedData.MissionX, LoadedData.MissionZ, 3);
                }

                // Cleared even when the save has no entries, so old special positions never
                // survive a load.
                aMain.GUI.Placement.SpecPos.Clear();
                if (LoadedData.SpecPos != null && LoadedData.SpecPos.Length > 0)
                {
                    foreach (SpecPosition P in LoadedData.SpecPos)
                    {
                        SpecPosition p = new SpecPosition();
                        p.Pos = new PathFinding.Position();
                        p.Pos.PosX = P.Pos.PosX;
                        p.Pos.PosZ = P.Pos.PosZ;
                        p.BldName = P.BldName;

                        aMain.GUI.Placement.SpecPos.Add(p);
                    }
                }

                aMain.GUI.Script_DisplayText = LoadedData.Script_DisplayText;
                aMain.GUI.Transmission_Person = LoadedData.Transmission_Person;
                aMain.GUI.IsTransmission = LoadedData.IsTransmission;
                aMain.GUI.TransmissionDelay = LoadedData.TransmissionDelay;

                aMain.EnableGreyFog = LoadedData.EnableGreyFog;

                // When no music was forced in the save, ForceMusic is not called and the current
                // music is left alone.
                if (LoadedData.ForcedMus == true)
                {
                    aMain.Audio.ForceMusic(LoadedData.ForcedType, LoadedData.ForcedID);
                }

                aMain.GUI.Transmission_FaceID = LoadedData.Transmission_FaceID;

                aMain.GUI.HideBottomLeft = LoadedData.HideBottomLeft;
                aMain.GUI.HideCCard = LoadedData.HideCCard;
                aMain.GUI.HideGroupSel = LoadedData.HideGroupSel;
                aMain.GUI.HideHitPoints = LoadedData.HideHitPoints;
                aMain.GUI.HideLog = LoadedData.HideLog;
                aMain.GUI.HideMinimap = LoadedData.HideMinimap;
                aMain.GUI.HideResources = LoadedData.HideResources;
                aMain.CommanderButton.HideCommanderButton = LoadedData.HideCommanderBtn;
                aMain.CommanderButton.HideSkills = LoadedData.HideSkills;

                // Custom buttons are recreated through CustomGUI rather than assigned. A tooltip
                // is applied only when both its title and text are non-empty; a hotkey only when
                // it is non-empty.
                if (LoadedData.Buttons != null && LoadedData.Buttons.Length > 0)
                {
                    for (int i = 0; i < LoadedData.Buttons.Length; i++)
                    {
                        aMain.CustomGUI.AddButton(LoadedData.Buttons[i].PosX, LoadedData.Buttons[i].PosY, LoadedData.Buttons[i].Width, LoadedData.Buttons[i].Height,
                            LoadedData.Buttons[i].ObjName, LoadedData.Buttons[i].TexPathID, LoadedData.Buttons[i].AnType);

                        if (LoadedData.Buttons[i].TooltipTitle != null && LoadedData.Buttons[i].TooltipTitle.Length > 0 &&
                            LoadedData.Buttons[i].Tooltip != null && LoadedData.Buttons[i].Tooltip.Length > 0)
                        {
                            aMain.CustomGUI.ApplyTooltipToButtonLoaded(LoadedData.Buttons[i].ObjName, LoadedData.Buttons[i].TooltipTitle, LoadedData.Buttons[i].Tooltip);
                        }

                        if (LoadedData.Buttons[i].Hotkey != null && LoadedData.Buttons[i].Hotkey.Length > 0)
                        {
                            aMain.CustomGUI.ApplyHotkeyToButton(LoadedData.Buttons[i].ObjName, LoadedData.Buttons[i].Hotkey);
                        }
                    }
                }

                // Labels, images and both bar types follow the same pattern: skipped when null or
                // empty, otherwise recreated one by one through CustomGUI.
                if (LoadedData.CLabels != null && LoadedData.CLabels.Length > 0)
                {
                    for (int i = 0; i < LoadedData.CLabels.Length; i++)
                    {
                        aMain.CustomGUI.Add2DLabel(LoadedData.CLabels[i].PosX, LoadedData.CLabels[i].PosY, LoadedData.CLabels[i].ObjName, LoadedData.CLabels[i].DisplayText,
                            LoadedData.CLabels[i].AnType, LoadedData.CLabels[i].LineLength, LoadedData.CLabels[i].PxWidth);
                    }
                }

                if (LoadedData.CImages != null && LoadedData.CImages.Length > 0)
                {
                    for (int i = 0; i < LoadedData.CImages.Length; i++)
                    {
                        aMain.CustomGUI.AddImage(LoadedData.CImages[i].PosX, LoadedData.CImages[i].PosY, LoadedData.CImages[i].Width, LoadedData.CImages[i].Height,
                            LoadedData.CImages[i].ObjName, LoadedData.CImages[i].TexPath, LoadedData.CImages[i].AnType);
                    }
                }

                if (LoadedData.CHorzBar != null && LoadedData.CHorzBar.Length > 0)
                {
                    for (int i = 0; i < LoadedData.CHorzBar.Length; i++)
                    {
                        aMain.CustomGUI.AddHorizontalProgressBar(LoadedData.CHorzBar[i].PosX, LoadedData.CHorzBar[i].PosY, LoadedData.CHorzBar[i].Width, LoadedData.CHorzBar[i].Height,
                            LoadedData.CHorzBar[i].ObjName, LoadedData.CHorzBar[i].TexPath, LoadedData.CHorzBar[i].AnType);
                    }
                }

                if (LoadedData.CVertBar != null && LoadedData.CVertBar.Length > 0)
                {
                    for (int i = 0; i < LoadedData.CVertBar.Length; i++)
                    {
                        aMain.CustomGUI.AddVerticalProgressBar(LoadedData.CVertBar[i].PosX, LoadedData.CVertBar[i].PosY, LoadedData.CVertBar[i].Width, LoadedData.CVertBar[i].Height,
                            LoadedData.CVertBar[i].ObjName, LoadedData.CVertBar[i].TexPath, LoadedData.CVertBar[i].AnType);
                    }
                }

                aMain.PauseUnitBehavior = LoadedData.PauseUnitBehavior;
                aMain.PauseWeaponBehavior = LoadedData.PauseWeaponBehavior;
                aMain.PauseParticleBehavior = LoadedData.PauseParticleBehavior;

                aMain.TerrainHnd.CanGiveOrders = LoadedData.CanGiveOrders;

                // Saved labels are only applied when there is at least one; otherwise the GUI's
                // labels are left as they are.
                if (LoadedData.Labels != null && LoadedData.Labels.Length > 0)
                {
                    aMain.GUI.Labels.SetLabels(LoadedData.Labels);
                }

                // UpdateTiles runs before DoUnitMovements, which passes aMain.WalkableTiles to
                // each unit's movement.
                aMain.UpdateTiles();

                DoUnitMovements(aMain, LoadedData.UnitDatas);

                if (LoadedData.RestrictedEquipment != null)
                {
                    aMain.GUI.EquipWnd.SetRestricted(LoadedData.RestrictedEquipment);
                }

                // Called after the camera bounds and map-disabled flag are restored.
                aMain.GUI.MRender.SetMapBounds();

                aMain.GUI.RestrictIGMenu = LoadedData.RestrictIGMenu;

                aMain.GUI.IGMenu.EnemiesKilled = LoadedData.EnemiesKilled;
                aMain.GUI.IGMenu.UnitsProduced = LoadedData.UnitsProduced;
                aMain.GUI.IGMenu.UnitsLost = LoadedData.UnitsLost;
                aMain.GUI.IGMenu.XPGained = LoadedData.XPGained;
                aMain.GUI.IGMenu.ShardiumMined = LoadedData.ShardiumMined;
                aMain.GUI.IGMenu.MissionTime = LoadedData.MissionTime;
                aMain.GUI.IGMenu.ShardiumSpent = LoadedData.ShardiumSpent;

                aMain.CustomGUI.Timer = LoadedData.TimerValue;
                aMain.CustomGUI.TimerX = LoadedData.TimerX;
                aMain.CustomGUI.TimerY = LoadedData.TimerY;
                aMain.CustomGUI.TimerW = LoadedData.TimerW;
                aMain.CustomGUI.TimerActive = LoadedData.TimerEnabled;

                // Set to 5 once the restore is done.
                aMain.AfterLoadDelay = 5;

                //If no scripting we need to set this so there wont be a stalemate on a Skirmish map
                aMain.IsDeathMatch = false;
                if (aMain.MapLoad.HasNoScript == true)
                    aMain.IsDeathMatch = true;

                // Uses CurrentPlayer, which was restored earlier in this method.
                aMain.CommanderButton.LoadTextureForPlayer(aMain.CurrentPlayer);
            }
        }

        /// <summary>
        /// Captures AI, research, restriction and resource state for Players[1] to Players[4] into
        /// a four-entry array; Players[0] is never saved. AIEvents, ResearchTechs and Restricted
        /// are copied into new arrays, so the save does not share them with the live players.
        /// </summary>
        public static PlayerData[] GetPlayerData(Main aMain)
        {
            PlayerData[] Datas = new PlayerData[4];
            for (int p = 0; p < 4; p++)
            {
                Datas[p].AIEnergy = aMain.Players[p + 1].AIEnergy;
                Datas[p].AIDelay = aMain.Players[p + 1].AIDelay;

                Datas[p].AIEvents = new bool[aMain.Players[p + 1].AIEvents.Length];
                for (int i = 0; i < aMain.Players[p + 1].AIEvents.Length; i++)
                {
                    Datas[p].AIEvents[i] = aMain.Players[p + 1].AIEvents[i];
                }

                Datas[p].BuilderID = aMain.Players[p + 1].BuilderID;
                Datas[p].Control = aMain.Players[p + 1].Control;
                Datas[p].Difficulty = aMain.Players[p + 1].Difficulty;
                Datas[p].DistantAttacker = aMain.Players[p + 1].DistantAttacker;
                Datas[p].PowerIssue = aMain.Players[p + 1].PowerIssue;

                Datas[p].ResearchTechs = new bool[aMain.Players[p + 1].ResearchTechs.Length];
                for (int i = 0; i < aMain.Players[p + 1].ResearchTechs.Length; i++)
                {
                    Datas[p].ResearchTechs[i] = aMain.Players[p + 1].ResearchTechs[i];
                }

                Datas[p].Restricted = new string[aMain.Players[p + 1].Restricted.Count];
                for (int i = 0; i < aMain.Players[p + 1].Restricted.Count; i++)
                {
                    Datas[p].Restricted[i] = aMain.Players[p + 1].Restricted[i];
                }

                Datas[p].SelectedBuilder = aMain.Players[p + 1].SelectedBuilder;
                Datas[p].Shardium = aMain.Players[p + 1].Shardium;

                Datas[p].InitialDelay = aMain.Players[p + 1].InitialDelay;

                Datas[p].IgnoreFood = aMain.Players[p + 1].IgnoreFood;
            }

            return Datas;
        }

        /// <summary>
        /// Copies the revealer list into an array of the same length and order.
        /// </summary>
        public static Revealer[] GetRevealers(Main aMain)
        {
            Revealer[] Revs = new Revealer[aMain.TerrainHnd.RevHnd.Revealers.Count];
            for (int i = 0; i < aMain.TerrainHnd.RevHnd.Revealers.Count; i++)
            {
                Revs[i] = aMain.TerrainHnd.RevHnd.Revealers[i];
            }

            return Revs;
        }

        /// <summary>
        /// Appends each saved revealer through AddRevealer. The handler's existing revealers are
        /// not cleared first.
        /// </summary>
        public static void SetRevealers(Main aMain, Revealer[] r)
        {
            for (int i = 0; i < r.Length; i++)
            {
                aMain.TerrainHnd.RevHnd.AddRevealer(r[i]);
            }
        }

        /// <summary>
        /// Writes the four saved entries back into Players[1] to Players[4]. AIEvents and
        /// ResearchTechs are looped over by the live array lengths, so each saved array must be at
        /// least that long. Restricted names are appended to the existing list, not replacing it.
        /// </summary>
        public static void SetPlayerData(Main aMain, PlayerData[] p)
        {
            for (int i = 0; i < 4; i++)
            {
                aMain.Players[i + 1].AIEnergy = p[i].AIEnergy;
                aMain.Players[i + 1].AIDelay = p[i].AIDelay;
                for (int k = 0; k < aMain.Players[i + 1].AIEvents.Length; k++)
                {
                    aMain.Players[i + 1].AIEvents[k] = p[i].AIEvents[k];
                }
                aMain.Players[i + 1].BuilderID = p[i].BuilderID;
                aMain.Players[i + 1].Control = p[i].Control;
                aMain.Players[i + 1].Difficulty = p[i].Difficulty;
                aMain.Players[i + 1].DistantAttacker = p[i].DistantAttacker;
                aMain.Players[i + 1].PowerIssue = p[i].PowerIssue;
                for (int k = 0; k < aMain.Players[i + 1].ResearchTechs.Length; k++)
                {
                    aMain.Players[i + 1].ResearchTechs[k] = p[i].ResearchTechs[k];
                }
                for (int k = 0; k < p[i].Restricted.Length; k++)
                {
                    aMain.Players[i + 1].Restricted.Add(p[i].Restricted[k]);
                }
                aMain.Players[i + 1].SelectedBuilder = p[i].SelectedBuilder;
                aMain.Players[i + 1].Shardium = p[i].Shardium;

                // MaxShardiumStorage is set to the saved Shardium amount, not to a separately
                // saved value.
                aMain.Players[i + 1].MaxShardiumStorage = p[i].Shardium;

                // Computer-controlled players get their AI enabled; for other control types
                // EnableThisAI is left unchanged.
                if (aMain.Players[i + 1].Control == ControlType.ct_Computer)
                    aMain.Players[i + 1].EnableThisAI = true;

                aMain.Players[i + 1].InitialDelay = p[i].InitialDelay;

                aMain.Players[i + 1].IgnoreFood = p[i].IgnoreFood;
            }
        }

        /// <summary>
        /// Returns an array the same length as Units. pv goes up by exactly one in either branch,
        /// so it always equals i and entry i mirrors slot i. Empty slots are only marked CreateThis
        /// false.
        /// </summary>
        public static UnitCreationData[] GetUnitDatas(Main aMain)
        {
            UnitCreationData[] UData = new UnitCreationData[aMain.Units.Length];

            int pv = 0;
            for (int i = 0; i < aMain.Units.Length; i++)
            {
                if (aMain.Units[i] == null)
                {
                    UData[pv].CreateThis = false;
                    pv++;
                }

                if (aMain.Units[i] != null)
                {
                    UData[pv].HP_Max = aMain.Units[i].HP_Max;

                    UData[pv].CreateThis = true;
                    UData[pv].PlayerID = aMain.Units[i].Player;
                    UData[pv].aUnitID = aMain.Units[i].UnitID;
                    UData[pv].aPosX = aMain.Units[i].CurrentPos.PosX;
                    UData[pv].aPosZ = aMain.Units[i].CurrentPos.PosZ;
                    UData[pv].RealPos = aMain.Units[i].RealPos;

                    UData[pv].Wep1ID = aMain.Units[i].WP1;
                    UData[pv].Wep2ID = aMain.Units[i].WP2;

                    UData[pv].HP_Current = aMain.Units[i].HP_Current;
                    UData[pv].HP_Last = aMain.Units[i].HP_Last;

                    UData[pv].Armor = aMain.Units[i].Armor;
                    UData[pv].ExtraPowa = aMain.Units[i].ExtraPowa;
                    UData[pv].Reacting = aMain.Units[i].Reacting;
                    UData[pv].Shield = aMain.Units[i].Shield;
                    UData[pv].AdvShield = aMain.Units[i].AdvShield;
                    UData[pv].IsMarked = aMain.Units[i].IsMarked;
                    UData[pv].PlasmaActive = aMain.Units[i].PlasmaActive;
                    UData[pv].ViewRange = aMain.Units[i].ViewRange;
                    UData[pv].ProductionDelay = aMain.Units[i].ProductionDelay;
                    UData[pv].ProduceTime = aMain.Units[i].ProduceTime;
                    UData[pv].ConstructedBy = aMain.Units[i].ConstructedBy;
                    UData[pv].CompletionPercent = aMain.Units[i].CompletionPercent;
                    UData[pv].ProductionPercent = aMain.Units[i].ProductionPercent;
                    UData[pv].ProducingID = aMain.Units[i].ProducingID;

                    UData[pv].Rotation = aMain.Units[i].Rotation;

                    UData[pv].FireDelay = aMain.Units[i].FireDelay;

                    // A null production queue is left null in the save; CreateUnits skips null
                    // queues.
                    if (aMain.Units[i].ProduceQueue != null)
                    {
                        UData[pv].ProduceQueue = new ProductionItem[aMain.Units[i].ProduceQueue.Count];
                        for (int k = 0; k < aMain.Units[i].ProduceQueue.Count; k++)
                        {
                            UData[pv].ProduceQueue[k] = aMain.Units[i].ProduceQueue[k];
                        }
                    }

                    UData[pv].SubtractedMoneyForIt = aMain.Units[i].SubtractedMoneyForIt;
                    UData[pv].CanMove = aMain.Units[i].CanMove;
                    UData[pv].HoldPos = aMain.Units[i].HoldPos;
                    UData[pv].ReallyHoldPos = aMain.Units[i].ReallyHoldPos;
                    UData[pv].JustStopped = aMain.Units[i].JustStopped;
                    UData[pv].TargX = aMain.Units[i].TargX;
                    UData[pv].TargZ = aMain.Units[i].TargZ;
                    UData[pv].RallyPoint = aMain.Units[i].RallyPoint;
                    UData[pv].ReturningToMine = aMain.Units[i].ReturningToMine;
                    UData[pv].Mined = aMain.Units[i].Mined;
                    UData[pv].MineID = aMain.Units[i].MineID;
                    UData[pv].TargetID = aMain.Units[i].TargetID;
                    UData[pv].Moving = aMain.Units[i].Moving;
                    UData[pv].MarkedForConstruction = aMain.Units[i].MarkedForConstruction;
                    UData[pv].IsInitialUnit = aMain.Units[i].IsInitialUnit;
                    UData[pv].OriginalX = aMain.Units[i].OriginalX;
                    UData[pv].OriginalZ = aMain.Units[i].OriginalZ;
                    UData[pv].PatrolStart.PosX = aMain.Units[i].PatrolStart.PosX;
                    UData[pv].PatrolStart.PosZ = aMain.Units[i].PatrolStart.PosZ;
                    UData[pv].PatrolEnd.PosX = aMain.Units[i].PatrolEnd.PosX;
                    UData[pv].PatrolEnd.PosZ = aMain.Units[i].PatrolEnd.PosZ;
                    UData[pv].Patroling = aMain.Units[i].Patroling;
                    UData[pv].AttackLeftClicking = aMain.Units[i].AttackLeftClicking;
                    UData[pv].RegenRate = aMain.Units[i].RegenRate;

                    // LinkedTurrets is only saved for Turret_Center units; CreateUnits reads it
                    // under the same check, so the two conditions must match.
                    if (aMain.Units[i].UnitData.Unit_Identifier == Elements.TypeCollections.Unit_ID.Turret_Center)
                    {
                        UData[pv].LinkedTurrets = new int[aMain.Units[i].LinkedTurrets.Count];
                        for (int k = 0; k < aMain.Units[i].LinkedTurrets.Count; k++)
                        {
                            UData[pv].LinkedTurrets[k] = aMain.Units[i].LinkedTurrets[k];
                        }
                    }

                    pv++;
                }
            }

            return UData;
        }

        /// <summary>
        /// Resumes motion after all units exist and tiles are updated, matching entry i to
        /// Units[i]. Only units with CanMove true are touched. A saved Moving flag restarts
        /// movement toward the saved target. The Patroling flag is read from the live unit, which
        /// CreateUnits set from the save.
        /// </summary>
        public static void DoUnitMovements(Main aMain, UnitCreationData[] ud)
        {
            for (int i = 0; i < ud.Length; i++)
            {
                if (aMain.Units[i] != null)
                {
                    if (aMain.Units[i].CanMove == true)
                    {
                        if (ud[i].Moving == true)
                        {
                            aMain.Units[i].InitiateMovement(ud[i].TargX, ud[i].TargZ, aMain.WalkableTiles, 128, false);
                        }
                        if (aMain.Units[i].Patroling == true)
                        {
                            aMain.Units[i].LoadPatrol(ud[i].PatrolStart.PosX, ud[i].PatrolStart.PosZ, ud[i].PatrolEnd.PosX, ud[i].PatrolEnd.PosZ);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each entry with CreateThis true, builds a new Unit in slot i at its saved tile,
        /// initializes it and registers it in aMain.Components. The saved fields are then applied.
        /// Entries with CreateThis false leave their slot untouched.
        /// </summary>
        public static void CreateUnits(Main aMain, UnitCreationData[] ud)
        {
            for (int i = 0; i < ud.Length; i++)
            {
                if (ud[i].CreateThis == true)
                {
                    aMain.Units[i] = new Unit(aMain, aMain, ud[i].aUnitID, ud[i].PlayerID, ud[i].aPosX, ud[i].aPosZ);
                    aMain.Units[i].Initialize();
                    aMain.Components.Add(aMain.Units[i]);
                    // A unit saved below 100 percent completion gets NonAnimated set to false; a
                    // completed one keeps whatever Initialize set.
                    if (ud[i].CompletionPercent < 100)
                    {
                        aMain.Units[i].NonAnimated = false;
                    }
                    // Equip is only called for units that are neither Resource nor Neutral, do not
                    // have NoEquip, and have both weapon IDs above -1. For example, IDs 2 and -1
                    // skip equipping.
                    if (aMain.Units[i].UnitData.Behavior != UnitBehavior.Resource && aMain.Units[i].UnitData.Behavior != UnitBehavior.Neutral && aMain.Units[i].UnitData.NoEquip == false)
                    {
                        if (ud[i].Wep1ID > -1 && ud[i].Wep2ID > -1)
                        {
                            aMain.Units[i].Equip(ud[i].Wep1ID, ud[i].Wep2ID);
                        }
                    }

                    // HP is assigned after Equip, so the saved values are what the unit ends up
                    // with.
                    aMain.Units[i].HP_Current = ud[i].HP_Current;
                    aMain.Units[i].HP_Max = ud[i].HP_Max;

                    // A unit with HP_Max 0 but HP_Current above 0 aborts the load with an
                    // exception, leaving the units created so far in place.
                    if (aMain.Units[i].HP_Max == 0 && aMain.Units[i].HP_Current > 0)
                        throw new Exception("The saved game you attempted to load is incompatible with the current version.");

                    aMain.Units[i].HP_Last = ud[i].HP_Last;

                    aMain.Units[i].Rotation = ud[i].Rotation;

                    aMain.Units[i].Armor = ud[i].Armor;
                    aMain.Units[i].ExtraPowa = ud[i].ExtraPowa;
                    aMain.Units[i].Reacting = ud[i].Reacting;
                    aMain.Units[i].Shield = ud[i].Shield;
                    aMain.Units[i].AdvShield = ud[i].AdvShield;
                    aMain.Units[i].IsMarked = ud[i].IsMarked;
                    aMain.Units[i].PlasmaActive = ud[i].PlasmaActive;
                    aMain.Units[i].ViewRange = ud[i].ViewRange;
                    aMain.Units[i].ProductionDelay = ud[i].ProductionDelay;
                    aMain.Units[i].ProduceTime = ud[i].ProduceTime;
                    aMain.Units[i].ConstructedBy = ud[i].ConstructedBy;
                    aMain.Units[i].CompletionPercent = ud[i].CompletionPercent;
                    aMain.Units[i].ProductionPercent = ud[i].ProductionPercent;
                    aMain.Units[i].ProducingID = ud[i].ProducingID;

                    aMain.Units[i].AttackLeftClicking = ud[i].AttackLeftClicking;

                    aMain.Units[i].FireDelay = ud[i].FireDelay;

                    // Saved queue items are appended to the queue the new unit already has.
                    if (ud[i].ProduceQueue != null)
                    {
                        for (int k = 0; k < ud[i].ProduceQueue.Length; k++)
                        {
                            aMain.Units[i].ProduceQueue.Add(ud[i].ProduceQueue[k]);
                        }
                    }

                    aMain.Units[i].SubtractedMoneyForIt = ud[i].SubtractedMoneyForIt;
                    aMain.Units[i].CanMove = ud[i].CanMove;
                    aMain.Units[i].HoldPos = ud[i].HoldPos;
                    aMain.Units[i].ReallyHoldPos = ud[i].ReallyHoldPos;
                    aMain.Units[i].JustStopped = ud[i].JustStopped;
                    aMain.Units[i].TargX = ud[i].TargX;
                    aMain.Units[i].TargZ = ud[i].TargZ;
                    aMain.Units[i].RallyPoint = ud[i].RallyPoint;
                    aMain.Units[i].ReturningToMine = ud[i].ReturningToMine;
                    aMain.Units[i].Mined = ud[i].Mined;
                    aMain.Units[i].MineID = ud[i].MineID;
                    aMain.Units[i].TargetID = ud[i].TargetID;
                    aMain.Units[i].MarkedForConstruction = ud[i].MarkedForConstruction;
                    aMain.Units[i].IsInitialUnit = ud[i].IsInitialUnit;
                    aMain.Units[i].OriginalX = ud[i].OriginalX;
                    aMain.Units[i].OriginalZ = ud[i].OriginalZ;
                    aMain.Units[i].Patroling = ud[i].Patroling;
                    aMain.Units[i].RegenRate = ud[i].RegenRate;

                    // Linked turret IDs are appended in saved order; ud[i].LinkedTurrets is only
                    // read for Turret_Center units, the same units for which GetUnitDatas filled
                    // it.
                    if (aMain.Units[i].UnitData.Unit_Identifier == Elements.TypeCollections.Unit_ID.Turret_Center)
                    {
                        for (int k = 0; k < ud[i].LinkedTurrets.Length; k++)
                        {
                            aMain.Units[i].LinkedTurrets.Add(ud[i].LinkedTurrets[k]);
                        }
                    }
                }
            }
        }
    }
}
