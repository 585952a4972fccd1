/*
 * Runs a map's Lua script and gives that script a large set of C# methods to call as global
 * functions. Initialize builds the shared event flags, numeric variables, stored-unit list and map
 * string storage once, then creates the Lua state and calls CreateLua, which sets many standard
 * Lua globals to nil and binds engine objects and this class's public methods by name. LoadScript
 * runs a map's script file in that state. Update then calls the script's
 * Initialize_Global_Variables and Map_Started functions once, and its Update function every few
 * frames or after a mouse click. Most bound methods scan OurMain.Units, usually filtered by
 * player, unit type name and a rectangular map Location, and change those units, the GUI or player
 * state directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SynapseGaming.LightingSystem.Core;
using NLua;
using Microsoft.Xna.Framework;
using Meridian___New_World.Engine.Elements;
using Meridian___New_World.Engine;

namespace Meridian___New_World.Engine.Map
{
    /// <summary>
    /// Derives from GameComponent, so the game calls Initialize and Update on it. OurMain, passed
    /// to the constructor, is the only route this class has to units, map, GUI, audio and player
    /// state.
    /// </summary>
    public class MapScripts : Microsoft.Xna.Framework.GameComponent
    {
        /// <summary>
        /// Shared game object that every bound method reads or changes state through; it is set in
        /// the constructor, before any script can run.
        /// </summary>
        private Main OurMain;
        /// <summary>
        /// Frames left until the next scheduled call of the script's Update function. It starts at
        /// 1, so the first frame decrements it to 0 and runs the script at once; Update sets it
        /// back to 5 after each call.
        /// </summary>
        private int CheckTime = 1;

        /// <summary>
        /// Game time accumulated in milliseconds since the last reset; ResetScripts and
        /// ResetScriptsEntirely set it back to 0.
        /// </summary>
        public float Sec = 0;
        /// <summary>
        /// Sec converted to seconds each frame (Sec / 1000), which Timer_GetElapsed returns to
        /// scripts. Example: Sec 2500 gives 2.5.
        /// </summary>
        private float Seconds = 0;

        /// <summary>
        /// Lua state created in Initialize and null until then, so CreateLua, LoadScript,
        /// CallLuaMethod and Update all need Initialize to have run first.
        /// </summary>
        private Lua lua;

        /// <summary>
        /// Script updates left before the next Lua collectgarbage call. It starts at 0, so the
        /// first script update collects at once; after that it is set to 1000.
        /// </summary>
        private int GCDelay;

        /// <summary>
        /// Index into TypeCollections.UnitTypes of the building being placed, or -1 for none.
        /// Player_IsPlacingBuilding reads it; other engine code sets it.
        /// </summary>
        public int CurrentlyPlacing = -1;

        /// <summary>
        /// Set by System_LoadNextLevel and System_LoadNextLevelAsPartOfThisLevel. Update acts on it
        /// only after the script's Update function has returned, then clears it.
        /// </summary>
        private bool DoLoadAtEnd;

        /// <summary>
        /// Allocated with four entries in Initialize.
        /// </summary>
        public bool[] AIEnabled;

        /// <summary>
        /// Script event flags, 1500 entries, read and written through Event_Done and
        /// Set_Event_Done; both ignore IDs of 1500 and above.
        /// </summary>
        public bool[] EventBool;
        /// <summary>
        /// Script numeric variables, 1500 entries, accessed through Event_GetNumVar and
        /// Event_SetNumVar; neither reset method clears them.
        /// </summary>
        public int[] NumVar;

        /// <summary>
        /// True once a map string file has loaded into MapStringsStorage; RemoveLoadedStrFile sets
        /// it back to false.
        /// </summary>
        public bool LoadedStrFile;
        /// <summary>
        /// Holds the current map's localized strings. Callers here compare lookups against the text
        /// "Error." to detect an ID that has no entry.
        /// </summary>
        public StringStorage MapStringsStorage;

        /// <summary>
        /// False until Update has called Initialize_Global_Variables and Map_Started for a
        /// non-deathmatch map; both reset methods clear it so the next map starts its opening
        /// again.
        /// </summary>
        public bool DoneFirstEvent;

        /// <summary>
        /// When this and DoneFirstEvent are both true, Update reruns Initialize_Global_Variables
        /// once (not Map_Started) and clears this flag.
        /// </summary>
        public bool WasLoaded;

        /// <summary>
        /// Records that TryLoadStrFile has already tried to load, so a failed load is not retried
        /// on every lookup. ResetScripts, ResetScriptsEntirely and LoadScript clear it, which
        /// allows one new attempt.
        /// </summary>
        public bool Tried;

        /// <summary>
        /// Snapshot of units that System_StoreUnits fills and System_CreateStoredUnits consumes.
        /// Neither ResetScripts nor ResetScriptsEntirely clears it; Player_MoveUnitsToLoc and the
        /// credits branch of Update do.
        /// </summary>
        public List<UnitStored> StoredList;

        /// <summary>
        /// Set to true only by System_LoadNextLevelAsPartOfThisLevel in this class; nothing here
        /// clears it.
        /// </summary>
        public bool InternalMapLoad;

        /// <summary>
        /// Only stores the Main reference. The Lua state and the arrays are built later, in
        /// Initialize.
        /// </summary>
        public MapScripts(Microsoft.Xna.Framework.Game game, Main aMain)
            : base(game)
        {
            OurMain = aMain;
        }

        /// <summary>
        /// Builds and runs a Lua assignment that binds typeName to a CLR type imported with
        /// luanet.import_type, with typePath placed between single quotes in the Lua text. Example:
        /// ("Vec", "Microsoft.Xna.Framework.Vector3") runs Vec =
        /// luanet.import_type('Microsoft.Xna.Framework.Vector3').
        /// </summary>
        private void LoadType(string typeName, string typePath)
        {
            lua.DoString(typeName + " = luanet.import_type('" + typePath + "')");
        }

        /// <summary>
        /// Looks up a map string by ID for script log messages, after making sure a load of the
        /// string file has been attempted. When no file is loaded, or storage answers "Error.", it
        /// returns the ID itself, so a missing entry shows its key instead of failing.
        /// </summary>
        public string GetStringFromMapLng(string ID)
        {
            TryLoadStrFile();
            // On a hit GetString is called twice: once to test for the "Error." marker and once to
            // return the text.
            if (LoadedStrFile && MapStringsStorage.GetString(ID) != "Error.")
            {
                return MapStringsStorage.GetString(ID);
            }
            else
            {
                return ID;
            }
        }

        /// <summary>
        /// Configures the freshly created Lua state; Initialize calls it right after new Lua(). The
        /// order of steps matters: the System.String import uses luanet, so it runs before luanet
        /// is cleared, and the package fields are cleared before the package table itself.
        /// </summary>
        public void CreateLua()
        {
            //Libraries
            lua.DoString("String = luanet.import_type(\"System.String\");");

            //Disabling of some luaFunctions
            lua.DoString("os = nil");
            // Each statement sets a standard Lua global, or a field of package, to nil, so script
            // text that LoadScript runs later finds these libraries and functions absent under
            // those names. Clearing _G removes only the global named _G; the later statements
            // still reach package because globals are looked up by name, not through that
            // variable.
            lua.DoString("io = nil");
            lua.DoString("dofile = nil");
            lua.DoString("newproxy = nil");
            lua.DoString("debug = nil");
            lua.DoString("loadfile = nil");
            lua.DoString("load = nil");
            lua.DoString("loadstring = nil");
            lua.DoString("coroutine = nil");
            lua.DoString("setmetatable = nil");
            lua.DoString("getmetatable = nil");
            lua.DoString("setfenv = nil");
            lua.DoString("getfenv = nil");
            lua.DoString("_G = nil");
            lua.DoString("rawset = nil");
            lua.DoString("rawget = nil");
            lua.DoString("rawequal = nil");
            lua.DoString("luanet = nil");
            lua.DoString("module = nil");
            lua.DoString("require = nil");
            lua.DoString("string = nil");
            lua.DoString("table = nil");
            // The package fields are cleared while package still exists, because assigning a field
            // of a nil package would raise a Lua error.
            lua.DoString("package.loaded = nil");
            lua.DoString("package.loaders = nil");
            lua.DoString("package.path = nil");
            lua.DoString("package.cpath = nil");
            lua.DoString("package.preload = nil");
            lua.DoString("package.seeall = nil");
            lua.DoString("package.loadlib = nil");
            lua.DoString("package = nil");

            //MODules
            lua["GUI"] = OurMain.CustomGUI;
            // Exposes engine objects to scripts as Lua globals with short names, so scripts can
            // use their members directly through the Lua CLR bridge. GUI, set just above, is bound
            // to CustomGUI, whose Clicked, RightClicked and Timer fields this class also uses.
            lua["Camera"] = OurMain.GameCam;
            lua["Dropship"] = OurMain.dropship;
            lua["Player"] = OurMain.Players;
            lua["Audio"] = OurMain.Audio;
            lua["GUI_Label"] = OurMain.GUI.Labels;
            lua["GUI_Text3D"] = OurMain.GUI.Texts;
            lua["GUI_Beacon"] = OurMain.Beacons;
            lua["GUI_Conversation"] = OurMain.GUI.Conv;
            lua["Overrider"] = OurMain.Override;

            //Global Variables Routines
            lua.RegisterFunction("Behavior_PatrolUnit", this, this.GetType().GetMethod("Patrol_Unit"));
            // Registers bound methods as Lua globals. Each is found by reflection, with GetMethod
            // on the C# name in the third argument, and that name sometimes differs from the Lua
            // name: Display_ShowText runs Display_Text and Behavior_PatrolUnit runs Patrol_Unit.
            // Renaming or overloading one of these C# methods breaks the lookup, since GetMethod
            // returns null for an unknown name and throws AmbiguousMatchException for overloads.
            lua.RegisterFunction("Behavior_PauseParticleBehavior", this, this.GetType().GetMethod("Behavior_PauseParticleBehavior"));
            lua.RegisterFunction("Behavior_PauseUnitBehavior", this, this.GetType().GetMethod("Behavior_PauseUnitBehavior"));
            lua.RegisterFunction("Behavior_PauseWeaponBehavior", this, this.GetType().GetMethod("Behavior_PauseWeaponBehavior"));
            lua.RegisterFunction("Behavior_InitiateMining", this, this.GetType().GetMethod("Initiate_Mining"));
            lua.RegisterFunction("Display_AddLogMessage", this, this.GetType().GetMethod("Display_AddLogMessage"));
            lua.RegisterFunction("Display_AddMissionObjective", this, this.GetType().GetMethod("Display_AddMissionObjective"));
            lua.RegisterFunction("Display_ClearAllMissionObjectives", this, this.GetType().GetMethod("Display_ClearAllMissionObjectives"));
            lua.RegisterFunction("Display_CutSceneEnded", this, this.GetType().GetMethod("Display_CutSceneEnded"));
            lua.RegisterFunction("Display_Defeat", this, this.GetType().GetMethod("Display_Defeat"));
            lua.RegisterFunction("Display_Enable_ScreenFX", this, this.GetType().GetMethod("Display_Enable_ScreenFX"));
            lua.RegisterFunction("Display_HideText", this, this.GetType().GetMethod("Display_HideText"));
            lua.RegisterFunction("Display_MarkMissionObjective", this, this.GetType().GetMethod("Display_MarkMissionObjective"));
            lua.RegisterFunction("Display_PingMinimap", this, this.GetType().GetMethod("Display_PingMinimap"));
            lua.RegisterFunction("Display_PlayCutScene", this, this.GetType().GetMethod("Display_PlayCutScene"));
            lua.RegisterFunction("Display_RemovePing", this, this.GetType().GetMethod("Display_RemovePing"));
            lua.RegisterFunction("Display_ShowText", this, this.GetType().GetMethod("Display_Text"));
            lua.RegisterFunction("Display_Transmission", this, this.GetType().GetMethod("Display_Transmission"));
            lua.RegisterFunction("Display_Victory", this, this.GetType().GetMethod("Display_Victory"));
            lua.RegisterFunction("Event_Done", this, this.GetType().GetMethod("Event_Done"));
            // Lua's Event_SetEventDone runs the C# method Set_Event_Done, the writer of the flags
            // that Event_Done reads.
            lua.RegisterFunction("Event_SetEventDone", this, this.GetType().GetMethod("Set_Event_Done"));
            lua.RegisterFunction("Event_SetNumVar", this, this.GetType().GetMethod("Event_SetNumVar"));
            lua.RegisterFunction("Event_GetNumVar", this, this.GetType().GetMethod("Event_GetNumVar"));
            lua.RegisterFunction("Env_AddRevealer", this, this.GetType().GetMethod("Env_AddRevealer"));
            lua.RegisterFunction("Env_ClearRevealers", this, this.GetType().GetMethod("Env_ClearRevealers"));
            lua.RegisterFunction("Env_DisplayEnemyRanges", this, this.GetType().GetMethod("Env_DisplayEnemyRanges"));
            lua.RegisterFunction("Env_GreyFogVisible", this, this.GetType().GetMethod("Grey_Fog_Visible"));
            lua.RegisterFunction("Env_SetEnvironment", this, this.GetType().GetMethod("Env_SetEnvironment"));
            lua.RegisterFunction("Env_SetExtremeWaterFX", this, this.GetType().GetMethod("Env_SetExtremeWaterFX"));
            lua.RegisterFunction("Env_SetWaterLevel", this, this.GetType().GetMethod("Set_Water_Level"));
            lua.RegisterFunction("Env_UpdateLaserGate", this, this.GetType().GetMethod("Env_UpdateLaserGate"));
            lua.RegisterFunction("Env_UpdateParticleFX", this, this.GetType().GetMethod("Env_UpdateParticleFX"));
            lua.RegisterFunction("Equip_AllUnitsOfType", this, this.GetType().GetMethod("Equip_All_Units_Of_Type"));
            lua.RegisterFunction("Equip_AtLocation", this, this.GetType().GetMethod("Equip_AtLocation"));
            lua.RegisterFunction("Equip_ClearEquipmentRestrictions", this, this.GetType().GetMethod("Equip_ClearEquipmentRestrictions"));
            lua.RegisterFunction("Equip_RestrictEquipmentOptions", this, this.GetType().GetMethod("Equip_RestrictEquipmentOptions"));
            lua.RegisterFunction("GUI_CCard_ClearResearchBtnMark", this, this.GetType().GetMethod("GUI_CCard_ClearResearchBtnMark"));
            lua.RegisterFunction("GUI_CCard_ClearUnitBtnMark", this, this.GetType().GetMethod("GUI_CCard_ClearUnitBtnMark"));
            lua.RegisterFunction("GUI_CCard_MarkResearchBtn", this, this.GetType().GetMethod("GUI_CCard_MarkResearchBtn"));
            lua.RegisterFunction("GUI_CCard_MarkUnitBtn", this, this.GetType().GetMethod("GUI_CCard_MarkUnitBtn"));
            lua.RegisterFunction("GUI_EnableMapWAnim", this, this.GetType().GetMethod("GUI_EnableMapWAnim"));
            lua.RegisterFunction("GUI_EnableUnitBtns", this, this.GetType().GetMethod("GUI_EnableUnitBtns"));
            lua.RegisterFunction("GUI_GetMouseX", this, this.GetType().GetMethod("GUI_GetMouseX"));
            lua.RegisterFunction("GUI_GetMouseY", this, this.GetType().GetMethod("GUI_GetMouseY"));
            lua.RegisterFunction("GUI_GetSelPlaneTileX", this, this.GetType().GetMethod("GUI_GetSelPlaneTileX"));
            lua.RegisterFunction("GUI_GetSelPlaneTileZ", this, this.GetType().GetMethod("GUI_GetSelPlaneTileZ"));
            lua.RegisterFunction("GUI_HideAll", this, this.GetType().GetMethod("GUI_HideAll"));
            lua.RegisterFunction("GUI_HideBottomLeft", this, this.GetType().GetMethod("GUI_HideBottomLeft"));
            lua.RegisterFunction("GUI_HideCCard", this, this.GetType().GetMethod("GUI_HideCCard"));
            lua.RegisterFunction("GUI_HideCommanderButton", this, this.GetType().GetMethod("GUI_HideCommanderButton"));
            lua.RegisterFunction("GUI_HideGroupSel", this, this.GetType().GetMethod("GUI_HideGroupSel"));
            lua.RegisterFunction("GUI_HideHitPoints", this, this.GetType().GetMethod("GUI_HideHitPoints"));
            lua.RegisterFunction("GUI_HideLog", this, this.GetType().GetMethod("GUI_HideLog"));
            lua.RegisterFunction("GUI_HideMinimap", this, this.GetType().GetMethod("GUI_HideMinimap"));
            lua.RegisterFunction("GUI_HideResources", this, this.GetType().GetMethod("GUI_HideResources"));
            lua.RegisterFunction("GUI_HideSkills", this, this.GetType().GetMethod("GUI_HideSkills"));
            lua.RegisterFunction("GUI_IsEquipmentWndDisplayingUnit", this, this.GetType().GetMethod("GUI_IsEquipmentWndDisplayingUnit"));
            lua.RegisterFunction("GUI_MarkEquipBtn", this, this.GetType().GetMethod("GUI_MarkEquipBtn"));
            lua.RegisterFunction("GUI_MarkUnitAtTile", this, this.GetType().GetMethod("GUI_MarkUnitAtTile"));
            lua.RegisterFunction("GUI_SelectionVisible", this, this.GetType().GetMethod("GUI_SelectionVisible"));
            lua.RegisterFunction("GUI_SetSelPlaneSize", this, this.GetType().GetMethod("GUI_SetSelPlaneSize"));
            lua.RegisterFunction("Location_MoveLocation", this, this.GetType().GetMethod("Location_MoveLocation"));
            lua.RegisterFunction("Player_AddProductionItem", this, this.GetType().GetMethod("Player_AddProductionItem"));
            lua.RegisterFunction("Player_AddProductionItemAtLoc", this, this.GetType().GetMethod("Player_AddProductionItemAtLoc"));
            lua.RegisterFunction("Player_AddSpecialBuildingPoint", this, this.GetType().GetMethod("Player_AddSpecialBuildingPoint"));
            lua.RegisterFunction("Player_AIOrderAllToAttack", this, this.GetType().GetMethod("Player_AIOrderAllToAttack"));
            lua.RegisterFunction("Player_BindToTurretCenter", this, this.GetType().GetMethod("Player_BindToTurretCenter"));
            lua.RegisterFunction("Player_BringUnitToLoc", this, this.GetType().GetMethod("Player_BringUnitToLoc")); 
            lua.RegisterFunction("Player_BringUnitToTile", this, this.GetType().GetMethod("Player_BringUnitToTile")); 
            lua.RegisterFunction("Player_CanGiveOrders", this, this.GetType().GetMethod("Player_CanGiveOrders"));
            lua.RegisterFunction("Player_ClearProduceQueue", this, this.GetType().GetMethod("Player_ClearProduceQueue"));
            lua.RegisterFunction("Player_ClearSelection", this, this.GetType().GetMethod("Player_ClearSelection"));
            lua.RegisterFunction("Player_CreateIncompleteBuilding", this, this.GetType().GetMethod("Player_CreateIncompleteBuilding"));
            lua.RegisterFunction("Player_CreateUnitAtLocation", this, this.GetType().GetMethod("Player_CreateUnitAtLocation"));
            lua.RegisterFunction("Player_CreateUnitAtTile", this, this.GetType().GetMethod("Player_CreateUnitAtTile"));
            lua.RegisterFunction("Player_DisableSelection", this, this.GetType().GetMethod("Player_DisableSelection"));
            lua.RegisterFunction("Player_EnableMovementForUnits", this, this.GetType().GetMethod("Player_EnableMovementForUnits"));
            lua.RegisterFunction("Player_EnableTechnology", this, this.GetType().GetMethod("Player_EnableTechnology"));
            lua.RegisterFunction("Player_EnemyDetected", this, this.GetType().GetMethod("Player_EnemyDetected"));
            lua.RegisterFunction("Player_ForceUnitToShoot", this, this.GetType().GetMethod("Player_ForceUnitToShoot"));
            lua.RegisterFunction("Player_GetAmountOfIncomplete", this, this.GetType().GetMethod("Player_GetAmountOfIncomplete"));
            lua.RegisterFunction("Player_GetAmountOfUnit", this, this.GetType().GetMethod("Player_GetAmountOfUnit"));
            lua.RegisterFunction("Player_GetCurrentPlayer", this, this.GetType().GetMethod("Player_GetCurrentPlayer"));
            lua.RegisterFunction("Player_GetUnitHPAt", this, this.GetType().GetMethod("Player_GetUnitHPAt"));
            lua.RegisterFunction("Player_GetUnitHPPercentAt", this, this.GetType().GetMethod("Player_GetUnitHPPercentAt"));
            lua.RegisterFunction("Player_GetUnitMinedAmountAt", this, this.GetType().GetMethod("Player_GetUnitMinedAmountAt"));
            lua.RegisterFunction("Player_GiveAllUnitsToAnotherPlayer", this, this.GetType().GetMethod("Player_GiveAllUnitsToAnotherPlayer"));
            lua.RegisterFunction("Player_GiveUnitsAtLocationToAnotherPlayer", this, this.GetType().GetMethod("Player_GiveUnitsAtLocationToAnotherPlayer"));
            lua.RegisterFunction("Player_GiveSpecificUnitsAtLocationToAnotherPlayer", this, this.GetType().GetMethod("Player_GiveSpecificUnitsAtLocationToAnotherPlayer"));
            lua.RegisterFunction("Player_IsPlacingBuilding", this, this.GetType().GetMethod("Player_IsPlacingBuilding"));
            lua.RegisterFunction("Player_KillAllUnitsOfPlayer", this, this.GetType().GetMethod("Player_KillAllUnitsOfPlayer"));
            lua.RegisterFunction("Player_KillSpecificUnitsOfPlayer", this, this.GetType().GetMethod("Player_KillSpecificUnitsOfPlayer"));
            lua.RegisterFunction("Player_KillSpecificUnitsOfPlayerAtLoc", this, this.GetType().GetMethod("Player_KillSpecificUnitsOfPlayerAtLoc"));
            lua.RegisterFunction("Player_MoveUnitFromTile", this, this.GetType().GetMethod("Player_MoveUnitFromTile"));
            lua.RegisterFunction("Player_MoveUnitsToLoc", this, this.GetType().GetMethod("Player_MoveUnitsToLoc"));
            lua.RegisterFunction("Player_OrderAllUnitsToAttackMove", this, this.GetType().GetMethod("Player_OrderAllUnitsToAttackMove"));
            lua.RegisterFunction("Player_OrderAllUnitsToAttackMoveDoNotOverride", this, this.GetType().GetMethod("Player_OrderAllUnitsToAttackMoveDoNotOverride"));
            lua.RegisterFunction("Player_OrderAllUnitsToMove", this, this.GetType().GetMethod("Player_OrderAllUnitsToMove"));
            lua.RegisterFunction("Player_OrderUnitsAtLocToAttackMove", this, this.GetType().GetMethod("Player_OrderUnitsAtLocToAttackMove"));
            lua.RegisterFunction("Player_OrderUnitsAtLocToMove", this, this.GetType().GetMethod("Player_OrderUnitsAtLocToMove"));
            lua.RegisterFunction("Player_OrderUnitToMove", this, this.GetType().GetMethod("Player_OrderUnitToMove"));
            lua.RegisterFunction("Player_OrderUnitTypeToAttackMove", this, this.GetType().GetMethod("Player_OrderUnitTypeToAttackMove"));
            lua.RegisterFunction("Player_PlacedABuilding", this, this.GetType().GetMethod("Player_PlacedABuilding"));
            lua.RegisterFunction("Player_ResearchingTech", this, this.GetType().GetMethod("Player_ResearchingTech"));
            lua.RegisterFunction("Player_ResetDetection", this, this.GetType().GetMethod("Player_ResetDetection"));
            lua.RegisterFunction("Player_RestrictBuildArea", this, this.GetType().GetMethod("Player_RestrictBuildArea"));
            lua.RegisterFunction("Player_RotateUnitAtLocToFaceTile", this, this.GetType().GetMethod("Player_RotateUnitAtLocToFaceTile"));
            lua.RegisterFunction("Player_SelectedAUnit", this, this.GetType().GetMethod("Player_SelectedAUnit"));
            lua.RegisterFunction("Player_SelectUnitAnywhere", this, this.GetType().GetMethod("Player_SelectUnitAnywhere"));
            lua.RegisterFunction("Player_SelectUnitAtLoc", this, this.GetType().GetMethod("Player_SelectUnitAtLoc"));
            lua.RegisterFunction("Player_SetAIAbilityUsage", this, this.GetType().GetMethod("Player_SetAIAbilityUsage"));
            lua.RegisterFunction("Player_SetCommanderEnergy", this, this.GetType().GetMethod("Player_SetCommanderEnergy"));
            // Lua's Player_SetCurrentPlayer runs Set_Current_Player, which also gives that
            // player's control to the local user.
            lua.RegisterFunction("Player_SetCurrentPlayer", this, this.GetType().GetMethod("Set_Current_Player"));
            lua.RegisterFunction("Player_SetRallyOfBuilding", this, this.GetType().GetMethod("Player_SetRallyOfBuilding"));
            lua.RegisterFunction("Player_SetUnitHP", this, this.GetType().GetMethod("Player_SetUnitHP"));
            lua.RegisterFunction("Player_SetUnitHPAtLocation", this, this.GetType().GetMethod("Player_SetUnitHPAtLocation"));
            lua.RegisterFunction("Player_SetUnitMaxHP", this, this.GetType().GetMethod("Player_SetUnitMaxHP"));
            lua.RegisterFunction("Player_SuppressVoiceMessages", this, this.GetType().GetMethod("Player_SuppressVoiceMessages"));
            lua.RegisterFunction("Player_UnderAttack", this, this.GetType().GetMethod("Player_UnderAttack"));
            lua.RegisterFunction("Player_UnitInProduction", this, this.GetType().GetMethod("Player_UnitInProduction"));
            lua.RegisterFunction("Player_UnitTakeClosestTarget", this, this.GetType().GetMethod("Player_UnitTakeClosestTarget"));
            lua.RegisterFunction("Player_UnitTakeClosestTargetDoNotOverride", this, this.GetType().GetMethod("Player_UnitTakeClosestTargetDoNotOverride"));
            lua.RegisterFunction("Player_UsedAbility_Healing", this, this.GetType().GetMethod("Player_UsedAbility_Healing"));
            lua.RegisterFunction("System_Autosave", this, this.GetType().GetMethod("System_Autosave"));
            lua.RegisterFunction("System_CreateStoredUnits", this, this.GetType().GetMethod("System_CreateStoredUnits"));
            lua.RegisterFunction("System_LoadNextLevel", this, this.GetType().GetMethod("System_LoadNextLevel"));
            lua.RegisterFunction("System_LoadNextLevelAsPartOfThisLevel", this, this.GetType().GetMethod("System_LoadNextLevelAsPartOfThisLevel"));
            lua.RegisterFunction("System_RestrictInGameMenu", this, this.GetType().GetMethod("System_RestrictInGameMenu"));
            lua.RegisterFunction("System_SetCustomQuitLevel", this, this.GetType().GetMethod("System_SetCustomQuitLevel"));
            lua.RegisterFunction("System_SetNextLevel", this, this.GetType().GetMethod("System_SetNextLevel"));
            lua.RegisterFunction("System_SetRestartToCurrentLevel", this, this.GetType().GetMethod("System_SetRestartToCurrentLevel"));
            lua.RegisterFunction("System_StoreUnits", this, this.GetType().GetMethod("System_StoreUnits"));
            lua.RegisterFunction("Timer_GetElapsed", this, this.GetType().GetMethod("Timer_GetElapsed"));
            lua.RegisterFunction("Timer_StartTimer", this, this.GetType().GetMethod("Timer_StartTimer"));
            lua.RegisterFunction("Timer_TimerAt", this, this.GetType().GetMethod("Timer_TimerAt"));
        }

        #region Some stuff

        /// <summary>
        /// The EventBool == null guard means only the first call allocates state, creates the Lua
        /// state and registers functions. Later calls do nothing at all, base.Initialize included,
        /// and keep every script value.
        /// </summary>
        public override void Initialize()
        {

            if (EventBool == null)
            {
                // Both arrays have 1500 entries, which matches the 1500 limit that Event_Done and
                // Set_Event_Done check.
                EventBool = new bool[1500];
                NumVar = new int[1500];
                AIEnabled = new bool[4];
                StoredList = new List<UnitStored>();

                // String storage starts empty; TryLoadStrFile or LoadLng fill it for each map.
                MapStringsStorage = new StringStorage();
                MapStringsStorage.Initialize();

                // The Lua state has to exist before CreateLua configures it.
                lua = new Lua();
                CreateLua();

                base.Initialize();
            }

        }

        /// <summary>
        /// Clears script progress between maps. DoneFirstEvent false makes the next Update call
        /// Map_Started again, Tried false lets the string file be attempted again, and Sec and
        /// Seconds restart the script timer. NumVar, StoredList and the loaded string file keep
        /// their values.
        /// </summary>
        public void ResetScripts()
        {
            // Only indices 0 to 923 are cleared; flags 924 to 1499 keep their values across this
            // reset.
            for (int a = 0; a < 924; a++)
            {
                EventBool[a] = false;
            }
            DoneFirstEvent = false;
            Tried = false;
            Sec = 0;
            Seconds = 0;
            // MapLoad can be null, so its script text is cleared only when it exists.
            if (OurMain.MapLoad != null)
            {
                OurMain.MapLoad.ScriptText.Clear();
            }
        }

        /// <summary>
        /// Does the same as ResetScripts but clears all 1500 event flags. The credits branch of
        /// Update calls it on OurMain.Scripts before quitting to the main menu.
        /// </summary>
        public void ResetScriptsEntirely()
        {
            for (int a = 0; a < 1500; a++)
            {
                EventBool[a] = false;
            }
            DoneFirstEvent = false;
            Tried = false;
            Sec = 0;
            Seconds = 0;
            if (OurMain.MapLoad != null)
            {
                OurMain.MapLoad.ScriptText.Clear();
            }
        }

        /// <summary>
        /// Reads the whole script file at the given path and runs it in the Lua state, which
        /// defines the script's global functions, such as Update and Map_Started, for Update to
        /// call. Tried is cleared first so the new map's string file gets one fresh load attempt.
        /// </summary>
        public void LoadScript(string Script)
        {
            Tried = false;
            string splitLine = " ";
            using (System.IO.StreamReader Strin = new System.IO.StreamReader(Script))
            {
                // The first line is read before the loop and each later line is appended after a
                // newline character, so a file with lines A and B becomes the text A, newline, B.
                splitLine = Strin.ReadLine();
                while (!Strin.EndOfStream)
                    splitLine = splitLine + "\n" + Strin.ReadLine();
            }

            // The whole file runs as one chunk. No try block surrounds the call, so a Lua error
            // raised here reaches the caller of LoadScript.
            lua.DoString(splitLine);

        }

        /// <summary>
        /// Empties the strings and marks them unloaded. Tried is left as it is, so TryLoadStrFile
        /// does not reload until a reset or LoadScript clears Tried.
        /// </summary>
        public void RemoveLoadedStrFile()
        {
            MapStringsStorage.Clear();
            LoadedStrFile = false;
        }

        /// <summary>
        /// Loads the current map's string file at most once per Tried cycle. It tries
        /// Language\&lt;selected language&gt;\&lt;map name&gt; first; if that throws, it logs the
        /// message and tries Language\&lt;map name&gt; without the language folder. Tried becomes
        /// true after the attempt whether or not it worked, so a missing file costs one attempt,
        /// not one per lookup. Once LoadedStrFile is true it does nothing.
        /// </summary>
        public void TryLoadStrFile()
        {
            if (!LoadedStrFile )
            {
                if (!Tried)
                {
                    try
                    {
                        MapStringsStorage.LoadLanguage("Language\\" + OurMain.Selected_Lng + "\\" + OurMain.CurrentMapName);
                        LoadedStrFile = true;
                    }
                    catch (Exception ex)
                    {
                        // A failure of the language-specific path is written to the log between
                        // LOG_BEGIN and LOG_END. A failure of the fallback is caught with nothing
                        // logged and leaves LoadedStrFile false.
                        OurMain.LOG_BEGIN();
                        OurMain.WriteToLog(ex.Message);
                        OurMain.LOG_END();
                        try
                        {
                            MapStringsStorage.LoadLanguage("Language\\" + OurMain.CurrentMapName);
                            LoadedStrFile = true;
                        }
                        catch
                        {
                        }
                    }
                    
                }
                Tried = true;
            }
        }

        #endregion

        //##################################################################################

        //START Lua METHODS!!

        #region GUI

        public int GUI_GetMouseX()
        {
            // Returns the mouse X that Main has stored, not a new Mouse.GetState reading;
            // GUI_GetMouseY does the same for Y.
            return OurMain.MX;
        }

        public int GUI_GetMouseY()
        {
            return OurMain.MY;
        }

        #endregion

        #region Timers

        public int Timer_TimerAt()
        {
            // Reads the timer value kept on CustomGUI, the same field Timer_StartTimer writes;
            // this class only ever sets it.
            return OurMain.CustomGUI.Timer;
        }

        public void Timer_StartTimer(int MilliSeconds)
        {
            // Writes the given value straight into CustomGUI.Timer; the parameter name gives it in
            // milliseconds.
            OurMain.CustomGUI.Timer = MilliSeconds;
        }

        // From Player
        #endregion

        public void Player_MoveUnitsToLoc(int LocTrgID, int PlayerID)
        {
            // Moves all of a player's mobile units to a Location by storing, removing and
            // recreating them. Selection groups are cleared, System_StoreUnits takes a snapshot,
            // Player_KillAllUnitsOfPlayer with no explosion removes the units and frees their
            // slots, and System_CreateStoredUnits rebuilds them in the Location. Storing has to
            // come before the kill, which nulls the slots. The kill also removes buildings
            // (Behavior None), which are never stored and so never come back. The list is emptied
            // at the end.
            OurMain.GUI.GroupSel.ClearGroups();
            System_StoreUnits(PlayerID);
            Player_KillAllUnitsOfPlayer(PlayerID, false);
            System_CreateStoredUnits(LocTrgID);
            StoredList.Clear();
        }

        /// <summary>
        /// Moves every unit standing on the source tile to the target tile in one step, updating
        /// tile coordinates, the walkability grid, world position and render transform. All matches
        /// are moved, so two units on one tile would both land on the target.
        /// </summary>
        public void Player_MoveUnitFromTile(int TileFromX, int TileFromZ, int TileToX, int TileToZ)
        {
            for (int a = 0; a < OurMain.Units.Length; a++)
            {
                if (OurMain.Units[a] != null && OurMain.Units[a].PosX == TileFromX && OurMain.Units[a].PosZ == TileFromZ)
                {
                    OurMain.Units[a].PosX = TileToX;
                    OurMain.Units[a].PosZ = TileToZ;
                    OurMain.Units[a].CurrentPos.PosX = TileToX;
                    OurMain.Units[a].CurrentPos.PosZ = TileToZ;
                    // The source tile is marked free (0) and the target tile is then marked with
                    // this unit's uID, which keeps WalkableTiles in step with the move.
                    OurMain.WalkableTiles[TileFromX, TileFromZ] = 0;
                    OurMain.Units[a].StopMovement();
                    // World position is the tile number times 64 on X and Z; height is kept.
                    // Example: target tile (10, 7) gives X 640 and Z 448.
                    OurMain.Units[a].RealPos = new Vector3(TileToX * 64, OurMain.Units[a].RealPos.Y, TileToZ * 64);
                    OurMain.WalkableTiles[TileToX, TileToZ] = OurMain.Units[a].uID;
                    // Units with Behavior None or Airborne use the static world calculation; every
                    // other behavior uses the dynamic one from RealPos. The result is copied to
                    // obj.World so the rendered object follows.
                    if (OurMain.Units[a].UnitData.Behavior != UnitBehavior.None && OurMain.Units[a].UnitData.Behavior != UnitBehavior.Airborne)
                    {
                        OurMain.Units[a].CalculateWorldForDynamic(OurMain.Units[a].RealPos);
                    }
                    if (OurMain.Units[a].UnitData.Behavior == UnitBehavior.None || OurMain.Units[a].UnitData.Behavior == UnitBehavior.Airborne)
                    {
                        OurMain.Units[a].CalculateWorldForStatic();
                    }

                    OurMain.Units[a].obj.World = OurMain.Units[a].World;
                }
            }
        }

        /// <summary>
        /// Empties the production queues of the player's producers whose type name matches
        /// UnitName, or of all of them when UnitName is "Any". Labs count as producers even when
        /// CanProduce is false. ProducingID -1 and ProductionPercent 0 also stop the item in
        /// progress.
        /// </summary>
        public void Player_ClearProduceQueue(int PlayerID, string UnitName)
        {
            for (int a = 0; a < OurMain.Units.Length; a++)
            {
                if (OurMain.Units[a] != null && OurMain.Units[a].Player == PlayerID)
                {
                    if (OurMain.Units[a].UnitData.CanProduce || OurMain.Units[a].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Lab)
                    {
                        if (OurMain.Units[a].UnitData.Unit_Name == UnitName || UnitName == "Any")
                        {
                            OurMain.Units[a].ProduceQueue.Clear();
                            OurMain.Units[a].ProducingID = -1;
                            OurMain.Units[a].ProductionPercent = 0;
                        }
                    }
                }
            }
        }

        // From Display

        public void Display_Enable_ScreenFX(bool Enable)
        {
            // Sets Main's screen-effects flag to the given value.
            OurMain.ScreenFX_ON = Enable;
        }

        public void GUI_EnableMapWAnim(bool Enable)
        {
            // The GUI stores the inverse, MapDisabled, so Enable true sets it to false.
            OurMain.GUI.MRender.MapDisabled = !Enable;
        }

        // From Player
        public void Player_ResetDetection(int PlayerID)
        {
            // Clears the four detection flags of one player. Player_EnemyDetected reads the same
            // array with a 1-based player number.
            for (int a = 0; a < 4; a++)
            {
                OurMain.Players[PlayerID].Detected[a] = false;
            }
        }

        public void GUI_EnableUnitBtns(bool Cancel, bool Sell)
        {
            // Enables or disables the Cancel and Sell unit buttons; each flag is set on its own.
            OurMain.GUI.EnableBtnCancel = Cancel;
            OurMain.GUI.EnableBtnSell = Sell;
        }

        //From Display
        public void Display_AddLogMessage(string MsgID, bool MsgType)
        {
            // MsgType false posts an information message; true posts a warning and also plays the
            // interface error sound. Both use the camera position as the message location and
            // resolve MsgID through GetStringFromMapLng, so an unknown ID is shown as the ID
            // itself.
            if (!MsgType)
            {
                OurMain.GUI.Log.AddLogMessage(GetStringFromMapLng(MsgID), Meridian___New_World.Engine.GUI.MessageType.mInformation,
                OurMain.GameCam.Position);
            }
            if (MsgType)
            {
                OurMain.GUI.Log.AddLogMessage(GetStringFromMapLng(MsgID), Meridian___New_World.Engine.GUI.MessageType.mWarning,
                OurMain.GameCam.Position);
                OurMain.Audio.PlaySound(global::Engine.Audio.SoundEffectName.InterfaceError, 0);
            }
        }

        //From Player
        public void Player_RestrictBuildArea(int MinX, int MaxX, int MinZ, int MaxZ)
        {
            // Stores the four build-area bounds on the placement GUI exactly as given; the
            // placement code decides how they limit building.
            OurMain.GUI.Placement.RestrictMinX = MinX;
            OurMain.GUI.Placement.RestrictMaxX = MaxX;
            OurMain.GUI.Placement.RestrictMinZ = MinZ;
            OurMain.GUI.Placement.RestrictMaxZ = MaxZ;
        }

        public void Player_SuppressVoiceMessages(bool Supress)
        {
            // Stores the voice-message suppression flag on Main.
            OurMain.SupressVoiceMsg = Supress;
        }

        // From Environment
        public void Env_UpdateLaserGate(int Tile1X, int Tile1Z, int Tile2X, int Tile2Z, int Height, int LaserNum, int Spacing, string WeaponTex, int Modif1X, int Modif1Z, int Modif2X, int Modif2Z)
        {
            // Draws a laser gate as LaserNum stacked line projectiles between two tiles; a count
            // of zero or less returns before anything is fired.
            if (LaserNum <= 0)
            {
                return;
            }
            for (int a = 0; a < LaserNum; a++)
            {
                // Beam number a sits at height Height + a * Spacing. Tile coordinates become world
                // units by multiplying by 64 and adding the Modif offsets. Example: Height 20,
                // Spacing 15 and LaserNum 3 give beams at 20, 35 and 50; Tile1X 4 with Modif1X 10
                // starts at X 266.
                Vector3 StartPos = new Vector3(Tile1X * 64 + Modif1X, Height + a * Spacing, Tile1Z * 64 + Modif1Z);
                Vector3 EndPos = new Vector3(Tile2X * 64 + Modif2X, Height + a * Spacing, Tile2Z * 64 + Modif2Z);
                // Each beam is fired through LineProjectiles with the WeaponTex texture name; the
                // other arguments are fixed.
                OurMain.LineProjectiles.Shoot(StartPos, EndPos, WeaponTex, true, 1.0f, false, 0, false);
            }
        }

        public void Env_UpdateParticleFX(int TileX, int TileZ, int ID)
        {
            // Samples the height from the terrain height map at the tile coordinates, then casts
            // the effect ID to Particle_Module and moves that effect to the tile's world position
            // (tile times 64). Casting an int to an enum never throws, even for a value the enum
            // does not define.
            float Height = OurMain.TerrainHnd.MapTerrain.TerrainHeightMap.HeightAtPixel(TileX, TileZ);
            OurMain.PEffects.UpdateEffect((Engine.Particles.Particle_Module)ID, new Vector3(TileX * 64, Height, TileZ * 64));
        }

        //From Player
        public void Player_AddSpecialBuildingPoint(int TileX, int TileZ, string BldName)
        {
            // Adds a special placement point for a named building to the placement GUI's SpecPos
            // list. Each call adds another entry, even for the same tile and name.
            SpecPosition SpecPos = new SpecPosition();
            SpecPos.Pos = new PathFinding.Position();
            SpecPos.Pos.PosX = TileX;
            SpecPos.Pos.PosZ = TileZ;
            SpecPos.BldName = BldName;
            OurMain.GUI.Placement.SpecPos.Add(SpecPos);
        }

        public void Player_SetUnitMaxHP(int PlayerID, int LocationID, string UnitName, int Amount)
        {
            // Sets HP_Max for a player's non-neutral units of the named type, or of any type with
            // "Any", whose tile lies in the Location. The Location test used here and in every
            // other method is half-open: X runs from LocX to LocX + LocWidth - 1 and Z from LocY
            // to LocY + LocHeight - 1, so LocX 10 with LocWidth 4 covers tiles 10 to 13.
            Location Loc = OurMain.MapLoad.Locations[LocationID];
            for (int a = 0; a < OurMain.Units.Length; a++)
            {
                if (OurMain.Units[a] != null)
                {
                    if (OurMain.Units[a].Player == PlayerID)
                    {
                        if (OurMain.Units[a].UnitData.Unit_Name == UnitName || UnitName == "Any")
                        {
                            if (OurMain.Units[a].UnitData.Behavior != UnitBehavior.Neutral)
                            {
                                if (OurMain.Units[a].PosX >= Loc.LocX && OurMain.Units[a].PosX < Loc.LocX + Loc.LocWidth)
                                {
                                    if (OurMain.Units[a].PosZ >= Loc.LocY && OurMain.Units[a].PosZ < Loc.LocY + Loc.LocHeight)
                                    {
                                        OurMain.Units[a].HP_Max = Amount;
                                        // Current HP is clamped to the new maximum and HP_Last set
                                        // to match. Example: HP 300 with a new max of 200 becomes
                                        // 200; HP 150 with a new max of 200 stays 150.
                                        if (OurMain.Units[a].HP_Current > OurMain.Units[a].HP_Max)
                                        {
                                            OurMain.Units[a].HP_Current = OurMain.Units[a].HP_Max;
                                        }
                                        OurMain.Units[a].HP_Last = OurMain.Units[a].HP_Current;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public void System_SetCustomQuitLevel(string QuitText, string LevelName, string LevelStrippedName)
        {
            // QuitText sets both the custom quit method and the menu text. The two level names are
            // stored for the in-game menu's custom quit.
            OurMain.GUI.IGMenu.CustomQuitMethod = QuitText;
            OurMain.GUI.IGMenu.CustomMenuTxt = QuitText;
            OurMain.GUI.IGMenu.CustomQuitLvl = LevelName;
            OurMain.GUI.IGMenu.CustomQuitLvlStripped = LevelStrippedName;
        }

        public void GUI_MarkUnitAtTile(int TileX, int TileZ, bool DoMark)
        {
            // Marks or unmarks only the first unit found on the tile in Units array order, then
            // returns; any later unit on the same tile is left alone.
            for (int a = 0; a < OurMain.Units.Length; a++)
            {
                if (OurMain.Units[a] != null && OurMain.Units[a].PosX == TileX && OurMain.Units[a].PosZ == TileZ)
                {
                    OurMain.Units[a].IsMarked = DoMark;
                    return;
                }
            }
        }

        public void Player_SetRallyOfBuilding(int PlayerID, int LocationID, string UnitName, int TileX, int TileZ)
        {
            // Sets the rally point of every unit of the player in the Location, whatever its type,
            // to the tile given as a Vector2 (X, Z).
            Location Loc = OurMain.MapLoad.Locations[LocationID];

            for (int a = 0; a < OurMain.Units.Length; a++)
            {
                if (OurMain.Units[a] != null && OurMain.Units[a].Player == PlayerID)
                {
                    if (OurMain.Units[a].PosX >= Loc.LocX && OurMain.Units[a].PosX < Loc.LocX + Loc.LocWidth)
                    {
                        if (OurMain.Units[a].PosZ >= Loc.LocY && OurMain.Units[a].PosZ < Loc.LocY + Loc.LocHeight)
                        {
                            OurMain.Units[a].RallyPoint = new Vector2(TileX, TileZ);
                        }
                    }
                }
            }

        }

        public void Player_RotateUnitAtLocToFaceTile(int PlayerID, int LocationID, int TileX, int TileZ)
        {
            // Turns every unit of the player in the Location to face a tile at once.
            // TargetRotation and Rotation get the same angle, so no gradual turn follows.
            Location Loc = OurMain.MapLoad.Locations[LocationID];

            for (int a = 0; a < OurMain.Units.Length; a++)
            {
                if (OurMain.Units[a] != null && OurMain.Units[a].Player == PlayerID)
                {
                    if (OurMain.Units[a].PosX >= Loc.LocX && OurMain.Units[a].PosX < Loc.LocX + Loc.LocWidth)
                    {
                        if (OurMain.Units[a].PosZ >= Loc.LocY && OurMain.Units[a].PosZ < Loc.LocY + Loc.LocHeight)
                        {
                            // GetRotation is given both positions in tile coordinates, and its
                            // result is treated as degrees by the ToRadians calls that follow.
                            OurMain.Units[a].TargetRotation = OurMain.Units[a].GetRotation(new Vector2(OurMain.Units[a].PosX, OurMain.Units[a].PosZ), new Vector2(TileX, TileZ));
                            OurMain.Units[a].Rotation = OurMain.Units[a].TargetRotation;
                            OurMain.Units[a].RadianUnmodifiedRotationY = MathHelper.ToRadians(OurMain.Units[a].Rotation);
                            // A positive RotateModifier is added before the conversion to radians
                            // for RadianRotationY; with 0 the unmodified value is used.
                            // RadianUnmodifiedRotationY always holds the angle without the
                            // modifier.
                            if (OurMain.Units[a].UnitData.RotateModifier > 0)
                            {
                                OurMain.Units[a].RadianRotationY = MathHelper.ToRadians(OurMain.Units[a].Rotation + OurMain.Units[a].UnitData.RotateModifier);
                            }
                            if (OurMain.Units[a].UnitData.RotateModifier == 0)
                            {
                                OurMain.Units[a].RadianRotationY = OurMain.Units[a].RadianUnmodifiedRotationY;
                            }

                            // The world matrix is rebuilt from RealPos through the dynamic path
                            // for every matched unit and copied to the rendered object.
                            OurMain.Units[a].CalculateWorldForDynamic(OurMain.Units[a].RealPos);
                            OurMain.Units[a].obj.World = OurMain.Units[a].World;
                        }
                    }
                }
            }

        }

        public void System_SetRestartToCurrentLevel()
        {
            // Resets the in-game menu's stats and points its restart at the current map's full and
            // stripped names.
            OurMain.GUI.IGMenu.ResetStats();
            OurMain.GUI.IGMenu.OriginalRestartName = OurMain.CurrentMapName;
            OurMain.GUI.IGMenu.OriginalStrippedName = OurMain.CurrentMapStripped;
        }

        /// <summary>
        /// Script condition that is true when a unit of the player stands still on exactly the
        /// given tile. UnitStr picks the test: a type name matches Unit_Name, "Any" matches any
        /// non-neutral unit, and "Miner" matches units with the Miner flag. Only one of the three
        /// branches runs, and a moving unit never counts.
        /// </summary>
        public bool Player_BringUnitToTile(string UnitStr, int PlayerID, int TileX, int TileZ)
        {
            if (UnitStr != "Any" && UnitStr != "Miner")
            {
                for (int a = 0; a < OurMain.Units.Length; a++)
                {
                    if (OurMain.Units[a] != null)
                    {
                        if (OurMain.Units[a].Player == PlayerID)
                        {
                            if (OurMain.Units[a].UnitData.Unit_Name == UnitStr)
                            {
                                if (OurMain.Units[a].PosX == TileX)
                                {
                                    if (OurMain.Units[a].PosZ == TileZ)
                                    {
                                        if (!OurMain.Units[a].Moving)
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (UnitStr == "Any")
            {
                for (int a = 0; a < OurMain.Units.Length; a++)
                {
                    if (OurMain.Units[a] != null)
                    {
                        if (OurMain.Units[a].Player == PlayerID)
                        {
                            if (OurMain.Units[a].UnitData.Behavior != UnitBehavior.Neutral)
                            {
                                if (!OurMain.Units[a].Moving)
                                {
                                    if (OurMain.Units[a].PosX == TileX)
                                    {
                                        if (OurMain.Units[a].PosZ == TileZ)
                                        {
                                            return true;
                                        }
                                    }                              
                                }
                            }
                        }
                    }
                }
            }

            if (UnitStr == "Miner")
            {
                for (int a = 0; a < OurMain.Units.Length; a++)
                {
                    if (OurMain.Units[a] != null)
                    {
                        if (OurMain.Units[a].Player == PlayerID)
                        {
                            if (OurMain.Units[a].Miner)
                            {
                                if (OurMain.Units[a].PosX == TileX)
                                {
                                    if (OurMain.Units[a].PosZ == TileZ)
                                    {
                                        if (!OurMain.Units[a].Moving)
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Selects the first unit of the player with the given type name, in Units array order and
        /// anywhere on the map. Every unit of every player is deselected first, then the GUI is
        /// told. Nothing changes when no unit matches.
        /// </summary>
        public void Player_SelectUnitAnywhere(string UnitStr, int PlayerID)
        {
            for (int a = 0; a < OurMain.Units.Length; a++)
            {
                if (OurMain.Units[a] != null)
                {
                    if (OurMain.Units[a].Player == PlayerID)
                    {
                        if (OurMain.Units[a].UnitData.Unit_Name == UnitStr)
                        {
                            for (int b = 0; b < OurMain.Units.Length; b++)
                            {
                                if (OurMain.Units[b] != null)
                                {
                                    OurMain.Units[b].Selected = false;
                                }
                            }

                            OurMain.Units[a].Selected = true;
                            OurMain.GUI.SelectUnit(a);
                            return;
                        }
                    }
                }
            }
        }

        public void Player_SelectUnitAtLoc(string UnitStr, int PlayerID, int LocationID)
        {
            // Works like Player_SelectUnitAnywhere but only inside the Location, and plays the
            // selection sound for the current player's units. Types with SoundAmount above 0 play
            // unit audio, buildings (Behavior None) play building audio, and neutral units play
            // nothing. It stops after the first match.
            Location Loc = OurMain.MapLoad.Locations[LocationID];
            for (int a = 0; a < OurMain.Units.Length; a++)
            {
                if (OurMain.Units[a] != null)
                {
                    if (OurMain.Units[a].Player == PlayerID)
                    {
                        if (OurMain.Units[a].UnitData.Unit_Name == UnitStr)
                        {
                            if (OurMain.Units[a].PosX >= Loc.LocX && OurMain.Units[a].PosX < Loc.LocX + Loc.LocWidth)
                            {
                                if (OurMain.Units[a].PosZ >= Loc.LocY && OurMain.Units[a].PosZ < Loc.LocY + Loc.LocHeight)
                                {
                                    for (int b = 0; b < OurMain.Units.Length; b++)
                                    {
                                        if (OurMain.Units[b] != null)
                                        {
                                            OurMain.Units[b].Selected = false;
                                        }
                                    }

                                    OurMain.Units[a].Selected = true;
                                    OurMain.GUI.SelectUnit(a);
                                    if (OurMain.Units[a].UnitData.Behavior != UnitBehavior.None && OurMain.Units[a].UnitData.Behavior != UnitBehavior.Neutral)
                                    {
                                        if (OurMain.Units[a].Player == OurMain.CurrentPlayer)
                                        {
                                            if (OurMain.Units[a].UnitData.SoundAmount > 0)
                                            {
                                                OurMain.Audio.PlaySelAudioForUnit(OurMain.Units[a].UnitData.Unit_Name);
                                            }
                                        }
                                    }
                                    if (OurMain.Units[a].UnitData.Behavior == UnitBehavior.None)
                                    {
                                        if (OurMain.Units[a].Player == OurMain.CurrentPlayer)
                                        {
                                            OurMain.Audio.PlaySelAudioForBuilding(OurMain.Units[a].UnitData.Unit_Name);
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        public void GUI_SelectionVisible(bool IsVisible)
        {
            // Sets Main's selection-visibility flag.
            OurMain.SelVisible = IsVisible;
        }

        public bool Player_UnderAttack(int PlayerID)
        {
            // Returns the player's UnderAttack flag.
            return OurMain.Players[PlayerID].UnderAttack;
        }

        public bool Player_EnemyDetected(int PlayerThatDetects, int PlayerDetected)
        {
            // PlayerDetected is 1-based, so asking whether player 0 detected player 2 reads
            // Players[0].Detected[1]. PlayerDetected must be at least 1.
            return OurMain.Players[PlayerThatDetects].Detected[PlayerDetected - 1];
        }

        public void Env_DisplayEnemyRanges(bool Enable)
        {
            // Sets Main's flag for drawing enemy ranges.
            OurMain.DrawNMERanges = Enable;
        }

        public void System_CreateStoredUnits(int LocationID)
        {
            // Recreates each stored unit in the Location. For each entry with a type ID above -1,
            // it scans the Location's tiles, X outer and Z inner, for the first free tile: in
            // FlyTiles for airborne types, in WalkableTiles for the rest. It places a new Unit in
            // the first empty Units slot, restores its HP and, unless the type has NoEquip, its
            // two weapons. The fog map is redrawn once at the end.
            Location Loc = OurMain.MapLoad.Locations[LocationID];

            foreach (UnitStored StoredU in StoredList)
            {
                if (StoredU.aUnitID > -1)
                {
                    // SearchByX and SearchByZ stay 0 when no free tile is found, and the > 0 test
                    // below then skips the unit. A tile with X or Z equal to 0 is never used.
                    int SearchByX = 0;
                    int SearchByZ = 0;
                    bool SearchFinished = false;
                    for (int pX = Loc.LocX; pX < Loc.LocX + Loc.LocWidth; pX++)
                    {
                        for (int pZ = Loc.LocY; pZ < Loc.LocY + Loc.LocHeight; pZ++)
                        {
                            if (!SearchFinished)
                            {
                                if (TypeCollections.UnitTypes[StoredU.aUnitID].Behavior != UnitBehavior.Airborne)
                                {
                                    if (OurMain.WalkableTiles[pX, pZ] == 0)
                                    {
                                        SearchByX = pX;
                                        SearchByZ = pZ;
                                        SearchFinished = true;
                                    }
                                }
                                if (TypeCollections.UnitTypes[StoredU.aUnitID].Behavior == UnitBehavior.Airborne)
                                {
                                    if (OurMain.FlyTiles[pX, pZ] == 0)
                                    {
                                        SearchByX = pX;
                                        SearchByZ = pZ;
                                        SearchFinished = true;
                                    }
                                }
                            }
                        }
                    }
                    if (SearchByX > 0 && SearchByZ > 0)
                    {
                        int Index = -1;
                        for (int a = 0; a < OurMain.Units.Length; a++)
                        {
                            if (OurMain.Units[a] == null)
                            {
                                Index = a;
                                break;
                            }
                        }

                        // When every Units slot is taken, Index stays -1 and this stored unit is
                        // not created.
                        if (Index > -1)
                        {
                            // The new unit is initialized and added to Game.Components so the game
                            // updates it. HP is set after construction, replacing whatever the
                            // constructor set.
                            OurMain.Units[Index] = new Unit(Game, OurMain, StoredU.aUnitID, StoredU.PlayerID, SearchByX, SearchByZ);
                            OurMain.Units[Index].Initialize();
                            Game.Components.Add(OurMain.Units[Index]);

                            OurMain.Units[Index].HP_Current = StoredU.HP;
                            OurMain.Units[Index].HP_Last = StoredU.HP;
                            if (!OurMain.Units[Index].UnitData.NoEquip)
                            {
                                OurMain.Units[Index].Equip(StoredU.WeaponID1, StoredU.WeaponID2);
                            }
                        }
                    }
                }
            }
            OurMain.DrawFogMap(false);
        }

        public void System_LoadNextLevelAsPartOfThisLevel()
        {
            // Marks the next level load as internal and requests it; the load itself happens at
            // the end of the current script Update call.
            InternalMapLoad = true;
            DoLoadAtEnd = true;
        }

        public void System_LoadNextLevel()
        {
            // Requests loading the level named in OurMain.GUI.IGMenu.NextLvl. Update does the load
            // right after the script's Update function returns, so the rest of that script call
            // still runs first.
            DoLoadAtEnd = true;
        }

        public void System_StoreUnits(int PlayerID)
        {
            // Replaces StoredList with a snapshot of the player's mobile units: type ID, owner,
            // current HP and, for equippable types, both weapon IDs. Buildings (Behavior None) and
            // neutral units are skipped, and the units stay on the map.
            StoredList.Clear();
            for (int a = 0; a < OurMain.Units.Length; a++)
            {
                if (OurMain.Units[a] != null)
                {
                    if (OurMain.Units[a].Player == PlayerID)
                    {
                        if (OurMain.Units[a].UnitData.Behavior != UnitBehavior.None && OurMain.Units[a].UnitData.Behavior != UnitBehavior.Neutral)
                        {
                            UnitStored US = new UnitStored();
                            US.aUnitID = OurMain.Units[a].UnitID;
                            US.PlayerID = PlayerID;
                            US.HP = OurMain.Units[a].HP_Current;
                            if (!OurMain.Units[a].UnitData.NoEquip)
                            {
                                US.WeaponID1 = OurMain.Units[a].WP1;
                                US.WeaponID2 = OurMain.Units[a].WP2;
                            }
                            StoredList.Add(US);
                        }
                    }
                }
            }
        }

        public void System_SetNextLevel(string FileName, string StrippedFileName)
        {
            OurMain.GUI.IGMenu.NextLvl = FileName;
            OurMain.GUI.IGMenu.NextLvlStripped = StrippedFileName;
        }

        public void System_Autosave(string SaveName)
        {
            // Returns without saving or logging when the name is null or contains a character that
            // is invalid in file names. Otherwise it saves to SaveName plus ".mnwsave" ("Mission3"
            // becomes "Mission3.mnwsave") and logs the global AutosaveComplete string, not a map
            // string.
            if (SaveName == null || SaveName.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0)
            {
                return;
            }
            SavedGame.SaveFile(OurMain, SaveName + ".mnwsave");
            OurMain.GUI.Log.AddLogMessage(OurMain.Strings.GetString("AutosaveComplete"), Meridian___New_World.Engine.GUI.MessageType.mInformation, OurMain.GameCam.Position);
        }

        public void System_RestrictInGameMenu(bool Restrict)
        {
            // Stores the in-game menu restriction flag on the GUI.
            OurMain.GUI.RestrictIGMenu = Restrict;
        }

        public bool Display_CutSceneEnded()
        {
            // Scripts poll this after Display_PlayCutScene; it returns CutScene.Ended.
            if (OurMain.CutScene.Ended)
            {
                return true;
            }

            return false;
        }

        public void Display_PlayCutScene(string CutSceneName, bool StopMusic)
        {
            // Ambience always stops. Music stops only when StopMusic is true, and the same flag is
            // passed on to StartAnim.
            if (StopMusic)
            {
                OurMain.Audio.StopAllMusic();
            }
            OurMain.Audio.StopAllAmbience();
            OurMain.CutScene.StartAnim(CutSceneName, StopMusic);
        }

        public void Env_SetEnvironment(int ID)
        {
            // The integer ID is converted with the environment's ConvertIntToEnv before it is
            // applied.
            OurMain.environment.SetEnvironment(OurMain.environment.ConvertIntToEnv(ID));
        }

        public void Player_OrderAllUnitsToAttackMoveDoNotOverride(int PlayerID, int TileX, int TileZ)
        {
            // Attack-moves only idle units. Besides matching owner, CanMove, not neutral and not a
            // miner, a unit must not be moving and must have no target (TargetID -1).
            // Player_OrderAllUnitsToAttackMove below drops the idle checks and also redirects busy
            // units.
            for (int a = 0; a < OurMain.Units.Length; a++)
            {
                if (OurMain.Units[a] != null)
                {
                    if (OurMain.Units[a].Player == PlayerID && OurMain.Units[a].CanMove)
                    {
                        if (OurMain.Units[a].UnitData.Behavior != UnitBehavior.Neutral && !OurMain.Units[a].Moving && OurMain.Units[a].TargetID == -1 && !OurMain.Units[a].Miner)
                        {
                            OurMain.Units[a].InitiateMovement(TileX, TileZ, OurMain.WalkableTiles, 128, true);
                            // AttackLeftClicking, together with ALCX and ALCZ, records on the unit
                            // that this is an attack-move and where it goes, alongside the path
                            // request.
                            OurMain.Units[a].AttackLeftClicking = true;
                            OurMain.Units[a].ALCX = TileX;
                            OurMain.Units[a].ALCZ = TileZ;
                        }
                    }
                }
            }
        }

        public void Player_OrderAllUnitsToAttackMove(int PlayerID, int TileX, int TileZ)
        {
            // Sends every movable, non-neutral, non-miner unit of the player toward the tile as an
            // attack-move, whatever it is doing now. Hold-position flags are not touched here,
            // unlike in Player_OrderUnitTypeToAttackMove.
            for (int a = 0; a < OurMain.Units.Length; a++)
            {
                if (OurMain.Units[a] != null)
                {
                    if (OurMain.Units[a].Player == PlayerID && OurMain.Units[a].CanMove)
                    {
                        if (OurMain.Units[a].UnitData.Behavior != UnitBehavior.Neutral && !OurMain.Units[a].Miner)
                        {
                            OurMain.Units[a].InitiateMovement(TileX, TileZ, OurMain.WalkableTiles, 128, true);
                            OurMain.Units[a].AttackLeftClicking = true;
                            OurMain.Units[a].ALCX = TileX;
                            OurMain.Units[a].ALCZ = TileZ;
                        }
                    }
                }
            }
        }

        public void Display_Victory()
        {
            // Opens the in-game menu's victory screen.
            OurMain.GUI.IGMenu.ActivateVictoryScreen();
        }

        public void Display_Defeat()
        {
            // Opens the in-game menu's defeat screen.
            OurMain.GUI.IGMenu.ActivateDefeatScreen();
        }

        public bool Player_CreateUnitAtTile(string UnitStr, int Player, int PosX, int PosZ)
        {
            // Creates one unit of the named type on an exact tile. It returns false when the name
            // is unknown (ID -1), either coordinate is 0 or less, or the tile is not free in
            // WalkableTiles; airborne types are also tested against WalkableTiles here. The new
            // unit takes the first empty Units slot and the fog map is redrawn.
            int UnitID = TypeCollections.GetUnitIDFromName(UnitStr);
            bool DidPlace = false;
            if (UnitID > -1)
            {
                    if (PosX > 0 && PosZ > 0)
                    {
                        if (OurMain.WalkableTiles[PosX, PosZ] == 0)
                        {
                            //Assuming placement is free
                            int Index = -1;
                            for (int a = 0; a < OurMain.Units.Length; a++)
                            {
                                if (OurMain.Units[a] == null)
                                {
                                    Index = a;
                                    break;
                                }
                            }
                            if (Index > -1)
                            {
                                OurMain.Units[Index] = new Unit(Game, OurMain, UnitID, Player, PosX, PosZ);
                                OurMain.Units[Index].Initialize();
                                Game.Components.Add(OurMain.Units[Index]);

                                OurMain.DrawFogMap(false);
                            }
                            DidPlace = true;
                        }
                    }
            }

            return DidPlace;
        }

        public bool Player_CreateIncompleteBuilding(string UnitStr, int Player, int PosX, int PosZ)
        {
            int UnitID = TypeCollections.GetUnitIDFromName(UnitStr);

            // Only building types (Behavior None) are accepted; unknown names and other behaviors
            // return false before anything is created.
            if (UnitID < 0 || TypeCollections.UnitTypes[UnitID].Behavior != UnitBehavior.None)
            {
                return false;
            }

            bool DidPlace = false;
            if (UnitID > -1)
            {
                        // The coordinate test comes before the array read, and && stops at the
                        // first false, so coordinates of 0 or less never index WalkableTiles.
                        if (PosX > 0 && PosZ > 0 && OurMain.WalkableTiles[PosX, PosZ] == 0)
                        {
                            //Assuming placement is free
                            int Index = -1;
                            for (int a = 0; a < OurMain.Units.Length; a++)
                            {
                                if (OurMain.Units[a] == null)
                                {
                                    Index = a;
                                    break;
                                }
                            }
                            if (Index > -1)
                            {
                                OurMain.Units[Index] = new Unit(Game, OurMain, UnitID, Player, PosX, PosZ);
                                OurMain.Units[Index].Initialize();
                                Game.Components.Add(OurMain.Units[Index]);
                                // After normal construction the building becomes a construction
                                // site: completion 0, NonAnimated false, HP cut to a quarter by
                                // integer division (401 becomes 100), and HP_Last synced.
                                OurMain.Units[Index].CompletionPercent = 0;
                                OurMain.Units[Index].NonAnimated = false;
                                OurMain.Units[Index].HP_Current = OurMain.Units[Index].HP_Current / 4;
                                OurMain.Units[Index].HP_Last = OurMain.Units[Index].HP_Current;
                                OurMain.DrawFogMap(false);
                            }
                            DidPlace = true;
                        }
            }

            return DidPlace;
        }

        public bool Player_ResearchingTech(string Tech, int PlayerID)
        {
            // True when any Lab of the player has a queued item whose research name equals Tech.
            // Research items carry ProducingID offset by 100, so ID 103 reads ResearchTypes[3].
            // Any exception during the scan, such as an index outside ResearchTypes, is caught and
            // the method returns false.
            try
            {
                for (int a = 0; a < OurMain.Units.Length; a++)
                {
                    if (OurMain.Units[a] != null)
                    {
                        if (OurMain.Units[a].Player == PlayerID)
                        {
                            if (OurMain.Units[a].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Lab)
                            {
                                if (OurMain.Units[a].ProduceQueue != null)
                                {
                                    if (OurMain.Units[a].ProduceQueue.Count > 0)
                                    {
                                        foreach (ProductionItem Pr in OurMain.Units[a].ProduceQueue)
                                        {
                                            if (TypeCollections.ResearchTypes[Pr.ProducingID - 100].Tech_Name == Tech)
                                            {
                                                return true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
      
            return false;
        }

        public void Player_EnableTechnology(string Tech, int Player, bool Enable)
        {
            // Enable removes the first matching entry from the player's Restricted list. Disable
            // adds Tech only when it is absent, so this method never adds duplicates and one
            // enable call is enough to lift the restriction.
            if (Enable)
            {
                for (int a = 0; a < OurMain.Players[Player].Restricted.Count; a++)
                {
                    if (OurMain.Players[Player].Restricted[a] == Tech)
                    {
                        // RemoveAt is followed by break, so at most one entry is removed per call.
                        OurMain.Players[Player].Restricted.RemoveAt(a);
                        break;
                    }
                }
            }
            if (!Enable)
            {
                if (!OurMain.Players[Player].Restricted.Contains(Tech))
                {
                    OurMain.Players[Player].Restricted.Add(Tech);
                }
            }
        }

        public void Equip_ClearEquipmentRestrictions()
        {
            // Empties the equipment window's restricted weapons.
            OurMain.GUI.EquipWnd.ClearRestricted();
        }

        public void Equip_RestrictEquipmentOptions(int WeaponID)
        {
            // Adds one weapon ID to the equipment window's restricted set;
            // Equip_ClearEquipmentRestrictions empties it.
            OurMain.GUI.EquipWnd.AddRestricted(WeaponID);
        }

        public void GUI_CCard_ClearResearchBtnMark()
        {
            // "-" is the no-mark value for command card marks; GUI_CCard_ClearUnitBtnMark uses the
            // same value.
            OurMain.GUI.CCard.MarkedResearch = "-";
        }

        public void GUI_CCard_MarkResearchBtn(string ResStr)
        {
            OurMain.GUI.CCard.MarkedResearch = ResStr;
        }

        public int Player_GetAmountOfIncomplete(string UnitStr, int PlayerID)
        {
            // Counts the player's units with CompletionPercent below 100. A type name counts that
            // type only; "Any" counts every non-neutral unit.
            int Amount = 0;
            if (UnitStr != "Any")
            {
                for (int a = 0; a < OurMain.Units.Length; a++)
                {
                    if (OurMain.Units[a] != null)
                    {
                        if (OurMain.Units[a].CompletionPercent < 100)
                        {
                            if (OurMain.Units[a].UnitData.Unit_Name == UnitStr)
                            {
                                if (OurMain.Units[a].Player == PlayerID)
                                {
                                    Amount++;
                                }
                            }
                        }
                    }
                }
            }
            if (UnitStr == "Any")
            {
                for (int a = 0; a < OurMain.Units.Length; a++)
                {
                    if (OurMain.Units[a] != null)
                    {
                        if (OurMain.Units[a].UnitData.Behavior != UnitBehavior.Neutral)
                        {
                            if (OurMain.Units[a].CompletionPercent < 100)
                            {
                                if (OurMain.Units[a].Player == PlayerID)
                                {
                                    Amount++;
                                }
                            }
                        }
                    }
                }                
            }

            return Amount;
        }

        public void Env_AddRevealer(int TileX, int TileZ, int Range, int Time)
        {
            // Adds a fog revealer through the terrain's revealer handler, then redraws the fog
            // map; Env_ClearRevealers also redraws after clearing.
            OurMain.TerrainHnd.RevHnd.AddRevealer(TileX, TileZ, Range, Time);
            OurMain.DrawFogMap(false);
        }

        public void Env_ClearRevealers()
        {
            OurMain.TerrainHnd.RevHnd.ClearRevealers();
            OurMain.DrawFogMap(false);
        }

        public bool Player_UnitInProduction(string UnitStr, int PlayerID, int WeaponID)
        {
            // True when any producing unit of the player has a queued item of the named type whose
            // two weapon slots both equal WeaponID, or whose type has NoEquip, in which case
            // WeaponID is ignored. && binds tighter than ||. Example: queued weapons [5, 5] match
            // WeaponID 5; [5, 7] match nothing unless the type has NoEquip.
            for (int a = 0; a < OurMain.Units.Length; a++)
            {
                if (OurMain.Units[a] != null)
                {
                    if (OurMain.Units[a].Player == PlayerID && OurMain.Units[a].UnitData.CanProduce)
                    {
                        if (OurMain.Units[a].ProduceQueue.Count > 0)
                        {
                            foreach (ProductionItem Pr in OurMain.Units[a].ProduceQueue)
                            {
                                if (TypeCollections.UnitTypes[Pr.ProducingID].Unit_Name == UnitStr)
                                {
                                    if (Pr.ProducingWeapons[0] == WeaponID && Pr.ProducingWeapons[1] == WeaponID || TypeCollections.UnitTypes[Pr.ProducingID].NoEquip)
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        public bool GUI_IsEquipmentWndDisplayingUnit(string UnitStr)
        {
            // Returns false when the window is hidden. The lookup of the displayed type by
            // CurrentlyDisplayed is wrapped in a try, so an invalid index also gives false.
            if (!OurMain.GUI.EquipWnd.Displaying)
            {
                return false;
            }
            try
            {
                if (TypeCollections.UnitTypes[OurMain.GUI.EquipWnd.CurrentlyDisplayed].Unit_Name == UnitStr)
                {
                    //Its visible
                    return true;
                }
            }
            catch
            {
                return false;
            }

            return false;
        }

        public void GUI_MarkEquipBtn(int ID)
        {
            // Sets which weapon button the equipment window marks.
            OurMain.GUI.EquipWnd.MarkedWep = ID;
        }

        public void Player_ClearSelection()
        {
            // Deselects every unit of every player and resets the GUI's selection state: no
            // selected unit, command card deselected, and SelID set to -1.
            for (int a = 0; a < OurMain.Units.Length; a++)
            {
                if (OurMain.Units[a] != null)
                {
                    OurMain.Units[a].Selected = false;
                }
            }

            OurMain.GUI.AUnitIsSelected = false;
            OurMain.GUI.CCard.Deselect();
            OurMain.GUI.SelID = -1;
        }

        public bool Player_IsPlacingBuilding(string UnitStr)
        {
            try
            {
                // CurrentlyPlacing -1 means nothing is being placed. An index outside UnitTypes
                // throws inside the try and gives false.
                if (CurrentlyPlacing > -1)
                {
                    if (TypeCollections.UnitTypes[CurrentlyPlacing].Unit_Name == UnitStr)
                    {
                        return true;
                    }
                }
            }
            catch
            {
                return false;
            }
            return false;
        }

        public void Player_DisableSelection(bool Disable)
        {
            // Sets the terrain's selection-disable flag and also turns off any drag selection that
            // is in progress.
            OurMain.TerrainHnd.DisableSelection = Disable;
            OurMain.GUI.DragIsOn = false;
        }

        public void GUI_CCard_ClearUnitBtnMark()
        {
            OurMain.GUI.CCard.MarkedUnit = "-";
        }

        public void GUI_CCard_MarkUnitBtn(string UnitStr)
        {
            OurMain.GUI.CCard.MarkedUnit = UnitStr;
        }

        public void Player_KillAllUnitsOfPlayer(int PlayerID, bool HaveExplosion)
        {
            // Kills every non-neutral unit of the player in two passes. The first pass sets HP to
            // 0 and the explosion flags; with HaveExplosion true, the units are left in that
            // state. With HaveExplosion false, a second pass removes each unit from
            // Game.Components, disposes it and empties its slot at once, which
            // Player_MoveUnitsToLoc depends on to free slots.
            for (int a = 0; a < OurMain.Units.Length; a++)
            {
                if (OurMain.Units[a] != null)
                {
                    if (OurMain.Units[a].Player == PlayerID)
                    {
                        if (OurMain.Units[a].UnitData.Behavior != UnitBehavior.Neutral)
                        {
                            OurMain.Units[a].HP_Current = 0;
                            OurMain.Units[a].HasExplosionSound = HaveExplosion;
                            OurMain.Units[a].PlayExplode = HaveExplosion;
                        }
                    }
                }
            }
            if (!HaveExplosion)
            {
                for (int a = 0; a < OurMain.Units.Length; a++)
                {
                    if (OurMain.Units[a] != null)
                    {
                        if (OurMain.Units[a].Player == PlayerID)
                        {
                            if (OurMain.Units[a].UnitData.Behavior != UnitBehavior.Neutral)
                            {
                                //Remove it.
                                Game.Components.Remove(OurMain.Units[a]);
                                // Dispose follows removal from Game.Components, and the slot is
                                // set to null last so later scans skip it.
                                OurMain.Units[a].Dispose();
                                OurMain.Units[a] = null;
                            }
                        }
                    }
                }
            }
        }

        public void Player_KillSpecificUnitsOfPlayer(int PlayerID, bool HaveExplosion, string UnitStr)
        {
            // Uses the same two-pass kill as Player_KillAllUnitsOfPlayer, limited to one type.
            // "Any" leaves UnitID at -1 and matches every non-neutral unit through the string test
            // instead.
            int UnitID = -1;
            if (UnitStr != "Any")
            {
                UnitID = TypeCollections.GetUnitIDFromName(UnitStr);
            }
            for (int a = 0; a < OurMain.Units.Length; a++)
            {
                if (OurMain.Units[a] != null)
                {
                    if (OurMain.Units[a].Player == PlayerID)
                    {
                        if (OurMain.Units[a].UnitData.Behavior != UnitBehavior.Neutral)
                        {
                            if (OurMain.Units[a].UnitID == UnitID || UnitStr == "Any")
                            {
                                OurMain.Units[a].HP_Current = 0;
                                OurMain.Units[a].HasExplosionSound = HaveExplosion;
                                OurMain.Units[a].PlayExplode = HaveExplosion;
                            }
                        }
                    }
                }
            }
            if (!HaveExplosion)
            {
                for (int a = 0; a < OurMain.Units.Length; a++)
                {
                    if (OurMain.Units[a] != null)
                    {
                        if (OurMain.Units[a].Player == PlayerID)
                        {
                            if (OurMain.Units[a].UnitData.Behavior != UnitBehavior.Neutral)
                            {
                                //Remove it.
                                if (OurMain.Units[a].UnitID == UnitID || UnitStr == "Any")
                                {
                                    Game.Components.Remove(OurMain.Units[a]);
                                    OurMain.Units[a].Dispose();
                                    OurMain.Units[a] = null;
                                }
                            }
                        }
                    }
                }
            }
        }

        public void Player_KillSpecificUnitsOfPlayerAtLoc(int PlayerID, bool HaveExplosion, string UnitStr, int LocationID)
        {
            // Uses the same two-pass kill, limited to units whose tile lies in the Location. Both
            // passes apply the same Location and type tests, so the second pass removes exactly
            // the units the first pass zeroed.
            Location Loc = OurMain.MapLoad.Locations[LocationID];
            int UnitID = -1;
            if (UnitStr != "Any")
            {
                UnitID = TypeCollections.GetUnitIDFromName(UnitStr);
            }

            for (int a = 0; a < OurMain.Units.Length; a++)
            {
                if (OurMain.Units[a] != null)
                {
                    if (OurMain.Units[a].Player == PlayerID)
                    {
                        if (OurMain.Units[a].UnitData.Behavior != UnitBehavior.Neutral)
                        {
                            if (OurMain.Units[a].PosX >= Loc.LocX && OurMain.Units[a].PosX < Loc.LocX + Loc.LocWidth)
                            {
                                if (OurMain.Units[a].PosZ >= Loc.LocY && OurMain.Units[a].PosZ < Loc.LocY + Loc.LocHeight)
                                {
                                    if (OurMain.Units[a].UnitID == UnitID || UnitStr == "Any")
                                    {
                                        OurMain.Units[a].HP_Current = 0;
                                        OurMain.Units[a].HasExplosionSound = HaveExplosion;
                                        OurMain.Units[a].PlayExplode = HaveExplosion;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (!HaveExplosion)
            {
                for (int a = 0; a < OurMain.Units.Length; a++)
                {
                    if (OurMain.Units[a] != null)
                    {
                        if (OurMain.Units[a].Player == PlayerID)
                        {
                            if (OurMain.Units[a].UnitData.Behavior != UnitBehavior.Neutral)
                            {
                                if (OurMain.Units[a].PosX >= Loc.LocX && OurMain.Units[a].PosX < Loc.LocX + Loc.LocWidth)
                                {
                                    if (OurMain.Units[a].PosZ >= Loc.LocY && OurMain.Units[a].PosZ < Loc.LocY + Loc.LocHeight)
                                    {
                                        //Remove it.
                                        if (OurMain.Units[a].UnitID == UnitID || UnitStr == "Any")
                                        {
                                            Game.Components.Remove(OurMain.Units[a]);
                                            OurMain.Units[a].Dispose();
                                            OurMain.Units[a] = null;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public int Player_GetUnitHPAt(string UnitStr, int PlayerID, int LocID)
        {
            // Returns the highest HP_Current among the player's units of the type, or of any type,
            // in the Location, or -1 when none match. Neutral units are not excluded here.
            int HP = -1;
            int UnitID = -1;
            if (UnitStr != "Any")
            {
                UnitID = TypeCollections.GetUnitIDFromName(UnitStr);
            }
            Location Loc = OurMain.MapLoad.Locations[LocID];
            for (int a = 0; a < OurMain.Units.Length; a++)
            {
                if (OurMain.Units[a] != null)
                {
                    if (OurMain.Units[a].Player == PlayerID)
                    {
                        if (OurMain.Units[a].PosX >= Loc.LocX && OurMain.Units[a].PosX < Loc.LocX + Loc.LocWidth)
                        {
                            if (OurMain.Units[a].PosZ >= Loc.LocY && OurMain.Units[a].PosZ < Loc.LocY + Loc.LocHeight)
                            {
                                if (OurMain.Units[a].UnitID == UnitID || UnitStr == "Any")
                                {
                                    if (OurMain.Units[a].HP_Current > HP)
                                    {
                                        HP = OurMain.Units[a].HP_Current;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return HP;
        }

        public int Player_GetUnitHPPercentAt(string UnitStr, int PlayerID, int LocID)
        {
            // Returns the percentage of the matched unit with the highest current HP, using that
            // unit's own HP_Max.
            int HP = -1;
            float HPMax = 0;
            int UnitID = -1;
            if (UnitStr != "Any")
            {
                UnitID = TypeCollections.GetUnitIDFromName(UnitStr);
            }
            Location Loc = OurMain.MapLoad.Locations[LocID];
            
            for (int a = 0; a < OurMain.Units.Length; a++)
            {
                if (OurMain.Units[a] != null)
                {
                    if (OurMain.Units[a].Player == PlayerID)
                    {
                        if (OurMain.Units[a].PosX >= Loc.LocX && OurMain.Units[a].PosX < Loc.LocX + Loc.LocWidth)
                        {
                            if (OurMain.Units[a].PosZ >= Loc.LocY && OurMain.Units[a].PosZ < Loc.LocY + Loc.LocHeight)
                            {
                                if (OurMain.Units[a].UnitID == UnitID || UnitStr == "Any")
                                {
                                    if (OurMain.Units[a].HP_Current > HP)
                                    {
                                        HP = OurMain.Units[a].HP_Current;
                                        HPMax = OurMain.Units[a].HP_Max;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            float HPFl = HP;
            // Float division keeps the fraction until the scaling; the cast to int then truncates.
            // Example: 150 of 400 gives 37.5, returned as 37.
            HPFl = (HPFl / HPMax) * 100;
            HP = (int)HPFl;
            return HP;
        }

        public int Player_GetUnitMinedAmountAt(string UnitStr, int PlayerID, int LocID)
        {
            // Returns the largest Mined value among the player's miners of the type, or of any
            // type, in the Location, or -1 when none match.
            int Mined = -1;
            int UnitID = -1;
            if (UnitStr != "Any")
            {
                UnitID = TypeCollections.GetUnitIDFromName(UnitStr);
            }
            Location Loc = OurMain.MapLoad.Locations[LocID];
            for (int a = 0; a < OurMain.Units.Length; a++)
            {
                if (OurMain.Units[a] != null)
                {
                    if (OurMain.Units[a].Player == PlayerID)
                    {
                        if (OurMain.Units[a].Miner)
                        {
                            if (OurMain.Units[a].PosX >= Loc.LocX && OurMain.Units[a].PosX < Loc.LocX + Loc.LocWidth)
                            {
                                if (OurMain.Units[a].PosZ >= Loc.LocY && OurMain.Units[a].PosZ < Loc.LocY + Loc.LocHeight)
                                {
                                    if (OurMain.Units[a].UnitID == UnitID || UnitStr == "Any")
                                    {
                                        if (OurMain.Units[a].Mined > Mined)
                                        {
                                            Mined = OurMain.Units[a].Mined;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return Mined;
        }

        public bool Player_UsedAbility_Healing()
        {
            // Returns the commander button's UsedHealing flag.
            return OurMain.CommanderButton.UsedHealing;
        }

        public void Player_CanGiveOrders(bool Boolean)
        {
            // Sets whether the terrain accepts player orders.
            OurMain.TerrainHnd.CanGiveOrders = Boolean;
        }

        public void Player_OrderAllUnitsToMove(int PlayerID, int TileX, int TileZ)
        {
            // Gives a plain move to every movable non-neutral unit of the player. After the path
            // request it clears original position, both hold-position flags, chase delay,
            // attack-move and reaction state, so none of the earlier hold, chase or attack-move
            // state stays set during the move.
            for (int a = 0; a < OurMain.Units.Length; a++)
            {
                if (OurMain.Units[a] != null)
                {
                    if (OurMain.Units[a].Player == PlayerID && OurMain.Units[a].CanMove)
                    {
                        if (OurMain.Units[a].UnitData.Behavior != UnitBehavior.Neutral)
                        {
                            OurMain.Units[a].InitiateMovement(TileX, TileZ, OurMain.WalkableTiles, 128, true);
                            OurMain.Units[a].OriginalX = -1;
                            OurMain.Units[a].OriginalZ = -1;
                            OurMain.Units[a].HoldPos = false;
                            OurMain.Units[a].ReallyHoldPos = false;
                            OurMain.Units[a].ChaseDelay = 0;
                            OurMain.Units[a].AttackLeftClicking = false;
                            OurMain.Units[a].Reacting = false;
                        }
                    }
                }
            }
        }

        public void Player_SetCommanderEnergy(int PlayerID, int Percentage)
        {
            // Stores the AI energy for any player. For the current player it also sets the
            // commander button's energy value.
            OurMain.Players[PlayerID].AIEnergy = Percentage;
            if (PlayerID == OurMain.CurrentPlayer)
            {
                OurMain.CommanderButton.CurrentNrg = Percentage;
            }
        }

        public void Env_SetExtremeWaterFX(bool Enable)
        {
            // Stores Main's extreme-water flag.
            OurMain.ExtremeWater = Enable;
        }

        public void Player_UnitTakeClosestTarget(string UnitStr, int Player, int LocID)
        {
            // For each matching non-neutral unit of the player in the Location, picks the nearest
            // non-neutral unit of any other player and sets it as TargetID, replacing any current
            // target. Distance uses only X and Z of RealPos.
            int UnitID = -1;
            if (UnitStr != "Any")
            {
                UnitID = TypeCollections.GetUnitIDFromName(UnitStr);
            }
            Location Loc = OurMain.MapLoad.Locations[LocID];
            for (int a = 0; a < OurMain.Units.Length; a++)
            {
                if (OurMain.Units[a] != null)
                {
                    if (OurMain.Units[a].Player == Player)
                    {
                        if (OurMain.Units[a].UnitData.Behavior != UnitBehavior.Neutral)
                        {
                            if (OurMain.Units[a].PosX >= Loc.LocX && OurMain.Units[a].PosX < Loc.LocX + Loc.LocWidth)
                            {
                                if (OurMain.Units[a].PosZ >= Loc.LocY && OurMain.Units[a].PosZ < Loc.LocY + Loc.LocHeight)
                                {
                                    if (OurMain.Units[a].UnitID == UnitID || UnitStr == "Any")
                                    {
                                        // dis starts at 100000 as an upper bound. When no
                                        // candidate is in range, TargetID stays -1 and the unit's
                                        // current target is kept.
                                        float dis = 100000;
                                        int TargetID = -1;
                                        for (int b = 0; b < OurMain.Units.Length; b++)
                                        {
                                            if (OurMain.Units[b] != null)
                                            {
                                                if (OurMain.Units[b].Player != OurMain.Units[a].Player)
                                                {
                                                    if (OurMain.Units[b].UnitData.Behavior != UnitBehavior.Neutral)
                                                    {
                                                        float td = Utility.Distance(new Vector3(OurMain.Units[a].RealPos.X, 0, OurMain.Units[a].RealPos.Z), new Vector3(OurMain.Units[b].RealPos.X, 0, OurMain.Units[b].RealPos.Z));
                                                        // A candidate counts only within ViewRange / 2.45
                                                        // tiles of 64 world units each. Example: ViewRange
                                                        // 10 gives about 261.2 world units.
                                                        if (td < ((float)OurMain.Units[a].ViewRange / 2.45f) * 64f)
                                                        {
                                                            if (td < dis)
                                                            {
                                                                dis = td;
                                                                TargetID = b;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        if (TargetID > -1)
                                        {
                                            OurMain.Units[a].TargetID = TargetID;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public void Player_UnitTakeClosestTargetDoNotOverride(string UnitStr, int Player, int LocID)
        {
            // Uses the same nearest-enemy search as Player_UnitTakeClosestTarget, but only units
            // with no target (TargetID -1) get one, so current engagements are kept.
            int UnitID = -1;
            if (UnitStr != "Any")
            {
                UnitID = TypeCollections.GetUnitIDFromName(UnitStr);
            }
            Location Loc = OurMain.MapLoad.Locations[LocID];
            for (int a = 0; a < OurMain.Units.Length; a++)
            {
                if (OurMain.Units[a] != null)
                {
                    if (OurMain.Units[a].Player == Player)
                    {
                        if (OurMain.Units[a].UnitData.Behavior != UnitBehavior.Neutral)
                        {
                            if (OurMain.Units[a].TargetID == -1)
                            {
                                if (OurMain.Units[a].PosX >= Loc.LocX && OurMain.Units[a].PosX < Loc.LocX + Loc.LocWidth)
                                {
                                    if (OurMain.Units[a].PosZ >= Loc.LocY && OurMain.Units[a].PosZ < Loc.LocY + Loc.LocHeight)
                                    {
                                        if (OurMain.Units[a].UnitID == UnitID || UnitStr == "Any")
                                        {
                                            float dis = 100000;
                                            int TargetID = -1;
                                            for (int b = 0; b < OurMain.Units.Length; b++)
                                            {
                                                if (OurMain.Units[b] != null)
                                                {
                                                    if (OurMain.Units[b].Player != OurMain.Units[a].Player)
                                                    {
                                                        if (OurMain.Units[b].UnitData.Behavior != UnitBehavior.Neutral)
                                                        {
                                                            float td = Utility.Distance(new Vector3(OurMain.Units[a].RealPos.X, 0, OurMain.Units[a].RealPos.Z), new Vector3(OurMain.Units[b].RealPos.X, 0, OurMain.Units[b].RealPos.Z));
                                                            if (td < ((float)OurMain.Units[a].ViewRange / 2.45f) * 64f)
                                                            {
                                                                if (td < dis)
                                                                {
                                                                    dis = td;
                                                                    TargetID = b;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            if (TargetID > -1)
                                            {
                                                OurMain.Units[a].TargetID = TargetID;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public void Player_ForceUnitToShoot(string UnitStr, int Player, int LocID)
        {
            // Sets ForcedToShoot on the first matching non-neutral unit of the player in the
            // Location, in Units array order, and returns; the other units are left alone.
            int UnitID = -1;
            if (UnitStr != "Any")
            {
                UnitID = TypeCollections.GetUnitIDFromName(UnitStr);
            }
            Location Loc = OurMain.MapLoad.Locations[LocID];
            for (int a = 0; a < OurMain.Units.Length; a++)
            {
                if (OurMain.Units[a] != null)
                {
                    if (OurMain.Units[a].Player == Player)
                    {
                        if (OurMain.Units[a].UnitData.Behavior != UnitBehavior.Neutral)
                        {
                            if (OurMain.Units[a].PosX >= Loc.LocX && OurMain.Units[a].PosX < Loc.LocX + Loc.LocWidth)
                            {
                                if (OurMain.Units[a].PosZ >= Loc.LocY && OurMain.Units[a].PosZ < Loc.LocY + Loc.LocHeight)
                                {
                                    if (OurMain.Units[a].UnitID == UnitID || UnitStr == "Any")
                                    {
                                        OurMain.Units[a].ForcedToShoot = true;
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        // From Behavior
        public void Behavior_PauseParticleBehavior(bool Pause)
        {
            // Sets Main's particle pause flag.
            OurMain.PauseParticleBehavior = Pause;
        }

        public void Behavior_PauseWeaponBehavior(bool Pause)
        {
            // Sets Main's weapon pause flag.
            OurMain.PauseWeaponBehavior = Pause;
        }

        public void Behavior_PauseUnitBehavior(bool Pause)
        {
            // Sets Main's unit pause flag, then calls PauseAnim on every animated unit, whatever
            // value Pause has.
            OurMain.PauseUnitBehavior = Pause;

            for (int a = 0; a < OurMain.Units.Length; a++)
            {
                if (OurMain.Units[a] != null)
                {
                    if (OurMain.Units[a].UnitData.Animated)
                    {
                        OurMain.Units[a].PauseAnim();
                    }
                }
            }
        }

        // From Location_
        public void Location_MoveLocation(int LocID, int TileX, int TileZ)
        {
            // Centers the Location on the tile by moving its top-left corner; width and height do
            // not change. Even sizes subtract half the size and odd sizes subtract (size - 1) / 2.
            // Example: width 4 at TileX 20 gives LocX 18, covering 18 to 21; width 5 also gives
            // LocX 18, covering 18 to 22 with 20 in the middle.
            int UseX = TileX;
            int UseZ = TileZ;

            if (Utility.IsEven(OurMain.MapLoad.Locations[LocID].LocWidth))
            {
                // Integer division: a width of 4 gives an offset of 2.
                UseX = TileX - OurMain.MapLoad.Locations[LocID].LocWidth / 2;
            }
            if (Utility.IsEven(OurMain.MapLoad.Locations[LocID].LocHeight))
            {
                UseZ = TileZ - OurMain.MapLoad.Locations[LocID].LocHeight / 2;
            }
            if (!Utility.IsEven(OurMain.MapLoad.Locations[LocID].LocWidth))
            {
                UseX = TileX - (OurMain.MapLoad.Locations[LocID].LocWidth - 1) / 2;
            }
            if (!Utility.IsEven(OurMain.MapLoad.Locations[LocID].LocHeight))
            {
                UseZ = TileZ - (OurMain.MapLoad.Locations[LocID].LocHeight - 1) / 2;
            }

            OurMain.MapLoad.Locations[LocID].LocX = UseX;
            OurMain.MapLoad.Locations[LocID].LocY = UseZ;
        }

        // From GUI_
        public void GUI_SetSelPlaneSize(int Size)
        {
            // Sets the area of the terrain's selection plane.
            OurMain.TerrainHnd.SPlane.Area = Size;
        }

        public int GUI_GetSelPlaneTileX()
        {
            // Converts the selection plane's world X to a tile number by dividing by 64,
            // truncating and adding 1. Example: X 130 gives 2 + 1 = 3; GUI_GetSelPlaneTileZ does
            // the same on Z.
            return (int)(OurMain.TerrainHnd.SPlane.Position.X / 64) + 1;
        }

        public int GUI_GetSelPlaneTileZ()
        {
            return (int)(OurMain.TerrainHnd.SPlane.Position.Z / 64) + 1;
        }

        public void GUI_HideAll(bool Hide)
        {
            // Applies the same Hide value to every HUD part through the individual setters, so
            // each setter's side effects, such as the resource position reset, also run.
            GUI_HideBottomLeft(Hide);
            GUI_HideCCard(Hide);
            GUI_HideGroupSel(Hide);
            GUI_HideHitPoints(Hide);
            GUI_HideLog(Hide);
            GUI_HideMinimap(Hide);
            GUI_HideResources(Hide);
            GUI_HideCommanderButton(Hide);
            GUI_HideSkills(Hide);
        }

        public void GUI_HideSkills(bool Hide)
        {
            OurMain.CommanderButton.HideSkills = Hide;
        }

        public void GUI_HideCommanderButton(bool Hide)
        {
            OurMain.CommanderButton.HideCommanderButton = Hide;
        }

        public void GUI_HideMinimap(bool Hide)
        {
            OurMain.GUI.HideMinimap = Hide;
        }

        public void GUI_HideLog(bool Hide)
        {
            OurMain.GUI.HideLog = Hide;
        }

        public void GUI_HideCCard(bool Hide)
        {
            OurMain.GUI.HideCCard = Hide;
        }

        public void GUI_HideGroupSel(bool Hide)
        {
            OurMain.GUI.HideGroupSel = Hide;
        }

        public void GUI_HideHitPoints(bool Hide)
        {
            OurMain.GUI.HideHitPoints = Hide;
        }

        public void GUI_HideBottomLeft(bool Hide)
        {
            OurMain.GUI.HideBottomLeft = Hide;
        }

        public void GUI_HideResources(bool Hide)
        {
            // Each change of resource visibility is followed by ResetResourcePos.
            OurMain.GUI.HideResources = Hide;
            OurMain.GUI.ResetResourcePos();
        }

        public bool Event_Done(int EventID)
        {
            // IDs of 1500 or more lie outside EventBool and are reported as not done instead of
            // being read.
            if (EventID >= 1500)
            {
                return false;
            }

            return EventBool[EventID];
        }

        public void Set_Event_Done(int EventID, bool Boolean)
        {
            // Writes to IDs of 1500 or more are ignored, which matches Event_Done.
            if (EventID >= 1500)
            {
                return;
            }

            EventBool[EventID] = Boolean;
        }

        public void Event_SetNumVar(int VarID, int Value)
        {
            // VarID must be between 0 and 1499, the size of NumVar; Event_GetNumVar has the same
            // range.
            NumVar[VarID] = Value;
        }

        public int Event_GetNumVar(int VarID)
        {
            return NumVar[VarID];
        }

        public void Grey_Fog_Visible(bool Boolean)
        {
            // Turns grey fog on or off and redraws the fog map.
            OurMain.EnableGreyFog = Boolean;
            OurMain.DrawFogMap(false);
        }

        public void Set_Water_Level(int Level)
        {
            // Enables water and applies the level everywhere it is used: the water mesh is moved
            // to height Level, the water alpha map is redrawn for that level, the water object is
            // set to render, and the level is stored. ReActivate is set last.
            OurMain.TerrainHnd.WaterEnabled = true;
            OurMain.TerrainHnd.water.World = Matrix.CreateTranslation(new Vector3(4096, Level, 4096));
            OurMain.DrawWaterAlphaMap(Level);
            OurMain.TerrainHnd.water.waterObj.Visibility = ObjectVisibility.Rendered;
            OurMain.TerrainHnd.WaterLevel = (float)Level;
            OurMain.ReActivate = true;
        }

        public void Display_Text(string TextID)
        {
            // Before the text is shown, the unit response setting is refreshed from the Options
            // string: "Enabled" turns responses on, "Disabled" turns them off, and any other value
            // leaves them unchanged. Battle music is set to full volume unless music is forced.
            if (OurMain.Options.GetString("UnitResponse") == "Enabled")
            {
                OurMain.Audio.UnitResponseOn = true;
            }
            if (OurMain.Options.GetString("UnitResponse") == "Disabled")
            {
                OurMain.Audio.UnitResponseOn = false;
            }
            if (!OurMain.ForcedMus)
            {
                OurMain.Audio.SetMusicVolume("Battle", 1);
            }

            // These three GUI flags restart the text display as plain text; IsTransmission false
            // is what separates it from Display_Transmission.
            OurMain.GUI.SetStartingValues = false;
            OurMain.GUI.IntroingTextDisplay = true;
            OurMain.GUI.IsTransmission = false;

            TryLoadStrFile();
            // The text comes from the map strings when they are loaded. With no file, or when the
            // lookup gives "Error.", TextID itself is shown. The result is word-wrapped to a width
            // of 70.
            if (LoadedStrFile)
            {
                OurMain.GUI.Script_DisplayText = MapStringsStorage.GetString(TextID);
            }
            if (!LoadedStrFile || OurMain.GUI.Script_DisplayText == "Error.")
            {
                OurMain.GUI.Script_DisplayText = TextID;
            }

            OurMain.GUI.Script_DisplayText = Utility.WordWrap(OurMain.GUI.Script_DisplayText, 70);
            OurMain.Audio.PlaySound(global::Engine.Audio.SoundEffectName.Message, 0);
        }

        public void Display_HideText()
        {
            // Hides the text only when it is longer than two characters, so the "-" marker set
            // here, or any text of two characters or fewer, counts as already hidden and the GUI
            // state is not reset again.
            if (OurMain.GUI.Script_DisplayText.Length > 2)
            {
                OurMain.GUI.Script_DisplayText = "-";
                OurMain.GUI.SetStartingValues = false;
                OurMain.GUI.IntroingTextDisplay = true;
                if (!OurMain.ForcedMus)
                {
                    OurMain.Audio.SetMusicVolume("Battle", 1);
                }
            }
        }

        public void Set_Current_Player(int ID)
        {
            // Gives local control to the player: its Control becomes ct_Player, it becomes the
            // current player, and the commander button loads that player's texture. The previous
            // current player's Control is not changed here.
            OurMain.Players[ID].Control = ControlType.ct_Player;
            OurMain.CurrentPlayer = ID;

            OurMain.CommanderButton.LoadTextureForPlayer(OurMain.CurrentPlayer);
        }

        public int Player_GetCurrentPlayer()
        {
            return OurMain.CurrentPlayer;
        }

        public void Equip_All_Units_Of_Type(string UnitStr, int Player, int WeaponID1, int WeaponID2)
        {
            // Equips the player's non-building, non-neutral units of a type, or any type, that
            // allow equipment with the two weapon IDs. Airborne units never receive a weapon ID of
            // 0.
            int UnitID = -1;
            if (UnitStr != "Any")
            {
                UnitID = TypeCollections.GetUnitIDFromName(UnitStr);
            }
            if (WeaponID1 == 0 || WeaponID2 == 0)
            {
                // Only a named airborne type triggers this early return. With "Any", UnitID is -1
                // and the per-unit test below does the filtering.
                if (UnitID > -1 && TypeCollections.UnitTypes[UnitID].Behavior == UnitBehavior.Airborne)
                {
                    return;
                }
            }
            for (int a = 0; a < OurMain.Units.Length; a++)
            {
                if (OurMain.Units[a] != null)
                {
                    if (OurMain.Units[a].UnitData.Behavior != UnitBehavior.None && OurMain.Units[a].UnitData.Behavior != UnitBehavior.Neutral)
                    {
                        if (OurMain.Units[a].UnitID == UnitID || UnitStr == "Any")
                        {
                            if (OurMain.Units[a].Player == Player)
                            {
                                if (!OurMain.Units[a].UnitData.NoEquip)
                                {
                                    // && binds tighter than ||, so a unit is equipped when both
                                    // IDs are nonzero or when it is not airborne. Example: "Any"
                                    // with (3, 0) equips ground units with 3 and 0 and skips
                                    // airborne ones.
                                    if (WeaponID1 != 0 && WeaponID2 != 0 || OurMain.Units[a].UnitData.Behavior != UnitBehavior.Airborne)
                                    {
                                        OurMain.Units[a].Equip(WeaponID1, WeaponID2);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public void Equip_AtLocation(string UnitStr, int Player, int LocationID, int WeaponID1, int WeaponID2)
        {
            // Follows the same rules as Equip_All_Units_Of_Type, limited to units whose tile lies
            // in the Location.
            int UnitID = -1;
            if (UnitStr != "Any")
            {
                UnitID = TypeCollections.GetUnitIDFromName(UnitStr);
            }
            if (WeaponID1 == 0 || WeaponID2 == 0)
            {
                if (UnitID > -1 && TypeCollections.UnitTypes[UnitID].Behavior == UnitBehavior.Airborne)
                {
                    return;
                }
            }
            Location Loc = OurMain.MapLoad.Locations[LocationID];

            for (int a = 0; a < OurMain.Units.Length; a++)
            {
                if (OurMain.Units[a] != null)
                {
                    if (OurMain.Units[a].UnitData.Behavior != UnitBehavior.None && OurMain.Units[a].UnitData.Behavior != UnitBehavior.Neutral)
                    {
                        if (OurMain.Units[a].UnitID == UnitID || UnitStr == "Any")
                        {
                            if (OurMain.Units[a].Player == Player)
                            {
                                if (OurMain.Units[a].PosX >= Loc.LocX && OurMain.Units[a].PosX < Loc.LocX + Loc.LocWidth)
                                {
                                    if (OurMain.Units[a].PosZ >= Loc.LocY && OurMain.Units[a].PosZ < Loc.LocY + Loc.LocHeight)
                                    {
                                        if (!OurMain.Units[a].UnitData.NoEquip)
                                        {
                                            if (WeaponID1 != 0 && WeaponID2 != 0 || OurMain.Units[a].UnitData.Behavior != UnitBehavior.Airborne)
                                            {
                                                OurMain.Units[a].Equip(WeaponID1, WeaponID2);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public void Initiate_Mining(string UnitStr, int Player, int StartLoc, int EndLoc)
        {
            // Sends one miner to a shard. The body runs only when UnitStr names a known type. It
            // takes the first Shardium unit in the end Location; then the first matching miner of
            // the player in the start Location gets that unit's index as both MineID and TargetID,
            // and no other miner is changed.
            Location StartLocation = OurMain.MapLoad.Locations[StartLoc];
            Location EndLocation = OurMain.MapLoad.Locations[EndLoc];

            int UnitID = -1;
            if (UnitStr != "Any")
            {
                UnitID = TypeCollections.GetUnitIDFromName(UnitStr);
            }

            if (UnitID > -1)
            {
                //First, Find if a Shard is at this location.
                int ShardTarget = -1;
                for (int a = 0; a < OurMain.Units.Length; a++)
                {
                    if (OurMain.Units[a] != null && OurMain.Units[a].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Shardium)
                    {
                        if (OurMain.Units[a].PosX >= EndLocation.LocX && OurMain.Units[a].PosX < EndLocation.LocX + EndLocation.LocWidth)
                        {
                            if (OurMain.Units[a].PosZ >= EndLocation.LocY && OurMain.Units[a].PosZ < EndLocation.LocY + EndLocation.LocHeight)
                            {
                                ShardTarget = a;
                                break;
                            }
                        }
                    }
                }

                // With no shard in the end Location, nothing is assigned.
                if (ShardTarget > -1)
                {
                    for (int a = 0; a < OurMain.Units.Length; a++)
                    {
                        if (OurMain.Units[a] != null)
                        {
                            if (OurMain.Units[a].Player == Player && OurMain.Units[a].Miner)
                            {
                                if (OurMain.Units[a].PosX >= StartLocation.LocX && OurMain.Units[a].PosX < StartLocation.LocX + StartLocation.LocWidth)
                                {
                                    if (OurMain.Units[a].PosZ >= StartLocation.LocY && OurMain.Units[a].PosZ < StartLocation.LocY + StartLocation.LocHeight)
                                    {
                                        if (OurMain.Units[a].UnitID == UnitID || UnitStr == "Any")
                                        {
                                            OurMain.Units[a].MineID = ShardTarget;
                                            OurMain.Units[a].TargetID = ShardTarget;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public void Patrol_Unit(string UnitStr, int Player, int StartLoc, int EndLoc)
        {
            // Starts a patrol for the first unit in the start Location, in Units array order, that
            // is not already patrolling, not neutral, not a building, and of the given type or any
            // type. The patrol point is the first free walkable tile of the end Location, scanned
            // X outer and Z inner; if none is free it stays at the Location's corner (LocX, LocY).
            Location StartLocation = OurMain.MapLoad.Locations[StartLoc];
            Location EndLocation = OurMain.MapLoad.Locations[EndLoc];

            int UnitID = -1;
            if (UnitStr != "Any")
            {
                UnitID = TypeCollections.GetUnitIDFromName(UnitStr);
            }

            if (UnitID > -1 || UnitStr == "Any")
            {
                int PatrolPosX = EndLocation.LocX;
                int PatrolPosZ = EndLocation.LocY;

                bool GetTargetFin = false;
                for (int pX = EndLocation.LocX; pX < EndLocation.LocX + EndLocation.LocWidth; pX++)
                {
                    for (int pZ = EndLocation.LocY; pZ < EndLocation.LocY + EndLocation.LocHeight; pZ++)
                    {
                        if (!GetTargetFin)
                        {
                            // Only the first free tile found is used; GetTargetFin keeps later
                            // tiles from replacing it.
                            if (OurMain.WalkableTiles[pX, pZ] == 0)
                            {
                                PatrolPosX = pX;
                                PatrolPosZ = pZ;
                                GetTargetFin = true;
                            }
                        }
                    }
                }

                for (int a = 0; a < OurMain.Units.Length; a++)
                {
                    if (OurMain.Units[a] != null)
                    {
                        if (!OurMain.Units[a].Patroling && OurMain.Units[a].UnitData.Behavior != UnitBehavior.Neutral && OurMain.Units[a].UnitData.Behavior != UnitBehavior.None)
                        {
                            if (OurMain.Units[a].PosX >= StartLocation.LocX && OurMain.Units[a].PosX < StartLocation.LocX + StartLocation.LocWidth)
                            {
                                if (OurMain.Units[a].PosZ >= StartLocation.LocY && OurMain.Units[a].PosZ < StartLocation.LocY + StartLocation.LocHeight)
                                {
                                    if (OurMain.Units[a].UnitID == UnitID || UnitStr == "Any")
                                    {
                                        OurMain.Units[a].StartPatrol(PatrolPosX, PatrolPosZ);

                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        //From Timer_
        public float Timer_GetElapsed()
        {
            // Returns seconds since the last reset, from Sec / 1000 in Update. This value grows
            // each frame and is separate from CustomGUI.Timer.
            return Seconds;
        }

        //From Player_
        public bool Player_SelectedAUnit(string UnitType, int Player)
        {
            // True when any selected unit of the player matches UnitType: a type name matches
            // Unit_Name, "Miner" matches the Miner flag, and "Any" matches any non-neutral unit.
            if (UnitType != "Miner" && UnitType != "Any")
            {
                for (int a = 0; a < OurMain.Units.Length; a++)
                {
                    if (OurMain.Units[a] != null)
                    {
                        if (OurMain.Units[a].UnitData.Unit_Name == UnitType)
                        {
                            if (OurMain.Units[a].Player == Player)
                            {
                                if (OurMain.Units[a].Selected)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            if (UnitType == "Miner")
            {
                for (int a = 0; a < OurMain.Units.Length; a++)
                {
                    if (OurMain.Units[a] != null)
                    {
                        if (OurMain.Units[a].Miner)
                        {
                            if (OurMain.Units[a].Player == Player)
                            {
                                if (OurMain.Units[a].Selected)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            if (UnitType == "Any")
            {
                for (int a = 0; a < OurMain.Units.Length; a++)
                {
                    if (OurMain.Units[a] != null)
                    {
                        if (OurMain.Units[a].Player == Player)
                        {
                            if (OurMain.Units[a].UnitData.Behavior != UnitBehavior.Neutral)
                            {
                                if (OurMain.Units[a].Selected)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        // From Display_

        public void Display_AddMissionObjective(string Text)
        {
            // Makes sure a load of the map string file has been attempted, then passes the mission
            // text to the GUI's mission list unchanged.
            TryLoadStrFile();
            OurMain.GUI.Mission.AddMission(Text);
        }

        public void Display_MarkMissionObjective(int ID, bool Boolean)
        {
            // Marks mission objective ID with the given value.
            OurMain.GUI.Mission.MarkMission(ID, Boolean);
        }

        public void Display_ClearAllMissionObjectives()
        {
            OurMain.GUI.Mission.ClearMissions();
        }

        public void Display_PingMinimap(int PosX, int PosZ)
        {
            // Pings the minimap at the given coordinates; the third argument is fixed.
            OurMain.GUI.MRender.PingTo(PosX, PosZ, 3);
        }

        public void Display_RemovePing()
        {
            // Removes the mission ping from the minimap.
            OurMain.GUI.MRender.RemoveMissionPing();
        }

        public void Display_Transmission(int TransmissionID, float Delay, int FaceID, string FaceName, string TransmissionTextID)
        {
            // Shows a spoken transmission: unit responses are switched off, the GUI is set to
            // transmission mode, the transmission audio plays, and the delay and face ID are
            // stored for display.
            OurMain.Audio.UnitResponseOn = false;

            OurMain.GUI.SetStartingValues = false;
            OurMain.GUI.IsTransmission = true;
            OurMain.GUI.IntroingTextDisplay = true;

            OurMain.Audio.PlayTransmission(TransmissionID);
            OurMain.GUI.TransmissionDelay = Delay;
            OurMain.GUI.Transmission_FaceID = FaceID;

            TryLoadStrFile();
            // Speaker name and text come from the map strings when loaded. If no file is loaded,
            // or the text lookup gives "Error.", both speaker and text fall back to the raw
            // arguments, even when the speaker name itself was found.
            if (LoadedStrFile)
            {
                OurMain.GUI.Transmission_Person = MapStringsStorage.GetString(FaceName);
                OurMain.GUI.Script_DisplayText = MapStringsStorage.GetString(TransmissionTextID);
            }
            if (!LoadedStrFile || OurMain.GUI.Script_DisplayText == "Error.")
            {
                OurMain.GUI.Transmission_Person = FaceName;
                OurMain.GUI.Script_DisplayText = TransmissionTextID;
            }

            // Word-wrapped to width 70 like Display_Text. When battle music is playing, its volume
            // is set to 0.2.
            OurMain.GUI.Script_DisplayText = Utility.WordWrap(OurMain.GUI.Script_DisplayText, 70);

            if (OurMain.BattleMus)
            {
                OurMain.Audio.SetMusicVolume("Battle", 0.2f);
            }
        }

        //From Player_
        public void Player_EnableMovementForUnits(int Player, bool IsEnabled, bool StopMovement)
        {
            // Sets CanMove on every non-building, non-neutral unit of the player to IsEnabled.
            // With StopMovement true, current movement is stopped first in either case. Several
            // order methods here skip units whose CanMove is false.
            for (int a = 0; a < OurMain.Units.Length; a++)
            {
                if (OurMain.Units[a] != null)
                {
                    if (OurMain.Units[a].Player == Player)
                    {
                        if (OurMain.Units[a].UnitData.Behavior != UnitBehavior.None && OurMain.Units[a].UnitData.Behavior != UnitBehavior.Neutral)
                        {
                            if (!IsEnabled)
                            {
                                if (StopMovement)
                                {
                                    OurMain.Units[a].StopMovement();
                                }
                                OurMain.Units[a].CanMove = false;
                            }
                            if (IsEnabled)
                            {
                                if (StopMovement)
                                {
                                    OurMain.Units[a].StopMovement();
                                }
                                OurMain.Units[a].CanMove = true;
                            }
                        }
                    }
                }
            }
        }

        public void Player_OrderUnitToMove(string UnitStr, int Player, int LocationStart, int LocationEnd)
        {
            // Moves a single unit. The target is the first free tile in WalkableTiles of the end
            // Location, or tile (0, 0) when none is free. The first matching non-neutral unit of
            // the player in the start Location paths there, and the loop stops.
            Location StartLoc = OurMain.MapLoad.Locations[LocationStart];
            Location EndLoc = OurMain.MapLoad.Locations[LocationEnd];

            int UnitID = -1;
            if (UnitStr != "Any")
            {
                UnitID = TypeCollections.GetUnitIDFromName(UnitStr);
            }

            if (UnitID > -1 || UnitStr == "Any")
            {
                int TileX = 0;
                int TileZ = 0;
                bool GetTargetFin = false;
                for (int pX = EndLoc.LocX; pX < EndLoc.LocX + EndLoc.LocWidth; pX++)
                {
                    for (int pZ = EndLoc.LocY; pZ < EndLoc.LocY + EndLoc.LocHeight; pZ++)
                    {
                        if (!GetTargetFin)
                        {
                            if (OurMain.WalkableTiles[pX, pZ] == 0)
                            {
                                TileX = pX;
                                TileZ = pZ;
                                GetTargetFin = true;
                            }
                        }
                    }
                }

                for (int a = 0; a < OurMain.Units.Length; a++)
                {
                    if (OurMain.Units[a] != null)
                    {
                        if (OurMain.Units[a].Player == Player)
                        {
                            if (OurMain.Units[a].UnitData.Behavior != UnitBehavior.Neutral)
                            {
                                if (OurMain.Units[a].PosX >= StartLoc.LocX && OurMain.Units[a].PosX < StartLoc.LocX + StartLoc.LocWidth)
                                {
                                    if (OurMain.Units[a].PosZ >= StartLoc.LocY && OurMain.Units[a].PosZ < StartLoc.LocY + StartLoc.LocHeight)
                                    {
                                        if (OurMain.Units[a].UnitID == UnitID || UnitStr == "Any")
                                        {
                                            // Airborne units path over FlyTiles and the others
                                            // over WalkableTiles; in both cases the destination
                                            // tile was chosen from WalkableTiles.
                                            if (OurMain.Units[a].UnitData.Behavior != UnitBehavior.Airborne)
                                            {
                                                OurMain.Units[a].InitiateMovement(TileX, TileZ, OurMain.WalkableTiles, 128, true);
                                            }
                                            if (OurMain.Units[a].UnitData.Behavior == UnitBehavior.Airborne)
                                            {
                                                OurMain.Units[a].InitiateMovement(TileX, TileZ, OurMain.FlyTiles, 128, true);
                                            }
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public void Player_OrderUnitTypeToAttackMove(int PlayerID, string UnitStr, int TileX, int TileZ)
        {
            // Attack-moves every movable non-neutral unit of the player of one type, or any type,
            // clearing both hold-position flags first so units holding position also go. Miners
            // are not excluded here.
            int UnitID = -1;
            if (UnitStr != "Any")
            {
                UnitID = TypeCollections.GetUnitIDFromName(UnitStr);
            }

            for (int a = 0; a < OurMain.Units.Length; a++)
            {
                if (OurMain.Units[a] != null)
                {
                    if (OurMain.Units[a].Player == PlayerID && OurMain.Units[a].CanMove)
                    {
                        if (OurMain.Units[a].UnitData.Behavior != UnitBehavior.Neutral)
                        {
                            if (OurMain.Units[a].UnitID == UnitID || UnitStr == "Any")
                            {
                                OurMain.Units[a].ReallyHoldPos = false;
                                OurMain.Units[a].HoldPos = false;
                                OurMain.Units[a].InitiateMovement(TileX, TileZ, OurMain.WalkableTiles, 128, true);
                                OurMain.Units[a].AttackLeftClicking = true;
                                OurMain.Units[a].ALCX = TileX;
                                OurMain.Units[a].ALCZ = TileZ;
                            }
                        }
                    }
                }
            }
        }

        public void Player_OrderUnitsAtLocToAttackMove(int PlayerID, int LocationID, int TileX, int TileZ)
        {
            // Attack-moves every movable non-neutral unit of the player inside the Location to one
            // tile, whatever its type and including miners.
            Location Loc = OurMain.MapLoad.Locations[LocationID];

            for (int a = 0; a < OurMain.Units.Length; a++)
            {
                if (OurMain.Units[a] != null)
                {
                    if (OurMain.Units[a].Player == PlayerID)
                    {
                        if (OurMain.Units[a].UnitData.Behavior != UnitBehavior.Neutral)
                        {
                            if (OurMain.Units[a].PosX >= Loc.LocX && OurMain.Units[a].PosX < Loc.LocX + Loc.LocWidth)
                            {
                                if (OurMain.Units[a].PosZ >= Loc.LocY && OurMain.Units[a].PosZ < Loc.LocY + Loc.LocHeight)
                                {
                                    if (OurMain.Units[a].CanMove)
                                    {
                                        OurMain.Units[a].InitiateMovement(TileX, TileZ, OurMain.WalkableTiles, 128, true);
                                        OurMain.Units[a].AttackLeftClicking = true;
                                        OurMain.Units[a].ALCX = TileX;
                                        OurMain.Units[a].ALCZ = TileZ;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public void Player_OrderUnitsAtLocToMove(string UnitStr, int Player, int LocationID, int TileX, int TileZ)
        {
            // Moves every matching non-neutral unit of the player in the Location to the same
            // tile. CanMove is not checked, and airborne units path over FlyTiles.
            Location Loc = OurMain.MapLoad.Locations[LocationID];
            int UnitID = -1;
            
            if (UnitStr != "Any")
            {
                UnitID = TypeCollections.GetUnitIDFromName(UnitStr);
            }
            
            if (UnitID > -1 || UnitStr == "Any")
            {
                for (int a = 0; a < OurMain.Units.Length; a++)
                {
                    if (OurMain.Units[a] != null)
                    {
                        if (OurMain.Units[a].Player == Player)
                        {
                            if (OurMain.Units[a].UnitData.Behavior != UnitBehavior.Neutral)
                            {
                                if (OurMain.Units[a].PosX >= Loc.LocX && OurMain.Units[a].PosX < Loc.LocX + Loc.LocWidth)
                                {
                                    if (OurMain.Units[a].PosZ >= Loc.LocY && OurMain.Units[a].PosZ < Loc.LocY + Loc.LocHeight)
                                    {
                                        if (OurMain.Units[a].UnitID == UnitID || UnitStr == "Any")
                                        {
                                            if (OurMain.Units[a].UnitData.Behavior != UnitBehavior.Airborne)
                                            {
                                                OurMain.Units[a].InitiateMovement(TileX, TileZ, OurMain.WalkableTiles, 128, true);
                                            }
                                            if (OurMain.Units[a].UnitData.Behavior == UnitBehavior.Airborne)
                                            {
                                                OurMain.Units[a].InitiateMovement(TileX, TileZ, OurMain.FlyTiles, 128, true);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public void Player_BindToTurretCenter(string UnitName, int Player, int LocationID)
        {
            //Finding the Center, then attaching this unit type to it..
            Location Loc = OurMain.MapLoad.Locations[LocationID];
            // Finds a Turret_Center of the player in the Location. The loop does not stop, so with
            // several centers the last in Units array order is used. Every unit named UnitName
            // that the player owns, or that is neutral, anywhere on the map, is then added by
            // index to that center's LinkedTurrets; List.Add does not skip indices already
            // present, so repeated calls add them again.
            int P = Player;
            string UnitStr = UnitName;

            int CenterID = -1;
            for (int a = 0; a < OurMain.Units.Length; a++)
            {
                if (OurMain.Units[a] != null)
                {
                    if (OurMain.Units[a].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Turret_Center)
                    {
                        if (OurMain.Units[a].Player == P)
                        {
                            if (OurMain.Units[a].PosX >= Loc.LocX && OurMain.Units[a].PosX < Loc.LocX + Loc.LocWidth)
                            {
                                if (OurMain.Units[a].PosZ >= Loc.LocY && OurMain.Units[a].PosZ < Loc.LocY + Loc.LocHeight)
                                {
                                    CenterID = a;
                                }
                            }
                        }
                    }
                }
            }
            if (CenterID > -1)
            {
                for (int a = 0; a < OurMain.Units.Length; a++)
                {
                    if (OurMain.Units[a] != null)
                    {
                        if (OurMain.Units[a].UnitData.Unit_Name == UnitStr)
                        {
                            if (OurMain.Units[a].Player == P || OurMain.Units[a].UnitData.Behavior == UnitBehavior.Neutral)
                            {
                                OurMain.Units[CenterID].LinkedTurrets.Add(a);
                            }
                        }
                    }
                }
            }
        }

        public bool Player_BringUnitToLoc(string UnitStr, int Player, int LocationID)
        {
            //Checking if a unit reached said location..
            Location Loc = OurMain.MapLoad.Locations[LocationID];

            // Script condition that is true when a matching unit stands in the Location. Named
            // types and "Any" also need CompletionPercent 100, so units below that do not count;
            // the "Miner" branch has no completion test.
            if (UnitStr != "Any" && UnitStr != "Miner")
            {
                for (int a = 0; a < OurMain.Units.Length; a++)
                {
                    if (OurMain.Units[a] != null)
                    {
                        if (OurMain.Units[a].Player == Player && OurMain.Units[a].CompletionPercent == 100)
                        {
                            if (OurMain.Units[a].UnitData.Unit_Name == UnitStr)
                            {
                                if (OurMain.Units[a].PosX >= Loc.LocX && OurMain.Units[a].PosX < Loc.LocX + Loc.LocWidth)
                                {
                                    if (OurMain.Units[a].PosZ >= Loc.LocY && OurMain.Units[a].PosZ < Loc.LocY + Loc.LocHeight)
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (UnitStr == "Any")
            {
                for (int a = 0; a < OurMain.Units.Length; a++)
                {
                    if (OurMain.Units[a] != null)
                    {
                        if (OurMain.Units[a].Player == Player && OurMain.Units[a].UnitData.Behavior != UnitBehavior.Neutral && OurMain.Units[a].CompletionPercent == 100)
                        {
                            if (OurMain.Units[a].PosX >= Loc.LocX && OurMain.Units[a].PosX < Loc.LocX + Loc.LocWidth)
                            {
                                if (OurMain.Units[a].PosZ >= Loc.LocY && OurMain.Units[a].PosZ < Loc.LocY + Loc.LocHeight)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            if (UnitStr == "Miner")
            {
                for (int a = 0; a < OurMain.Units.Length; a++)
                {
                    if (OurMain.Units[a] != null)
                    {
                        if (OurMain.Units[a].Player == Player)
                        {
                            if (OurMain.Units[a].Miner)
                            {
                                if (OurMain.Units[a].PosX >= Loc.LocX && OurMain.Units[a].PosX < Loc.LocX + Loc.LocWidth)
                                {
                                    if (OurMain.Units[a].PosZ >= Loc.LocY && OurMain.Units[a].PosZ < Loc.LocY + Loc.LocHeight)
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        public void Player_SetUnitHP(string UnitStr, int Player, int Percentage)
        {
            //Sets HP for X units of the Same type of Player X..
            int P = Player;
            string UnitType = UnitStr;
            // Sets the HP of every unit named UnitStr that belongs to the player, or that is
            // neutral whatever its owner, to a percentage of HP_Max. Convert.ToInt32 rounds halves
            // to even: 50 percent of 301 is 150.5 and becomes 150.
            for (int a = 0; a < OurMain.Units.Length; a++)
            {
                if (OurMain.Units[a] != null)
                {
                    if (OurMain.Units[a].UnitData.Unit_Name == UnitType)
                    {
                        if (OurMain.Units[a].Player == P || OurMain.Units[a].UnitData.Behavior == UnitBehavior.Neutral)
                        {
                            // The percentage becomes a fraction first: 75 becomes 0.75, so an
                            // HP_Max of 400 gives 300.
                            float HP = OurMain.Units[a].HP_Max;
                            float Percent = (float)Percentage;
                            Percent /= 100;
                            float Result = HP * Percent;
                            OurMain.Units[a].HP_Current = System.Convert.ToInt32(Result);
                            OurMain.Units[a].HP_Last = OurMain.Units[a].HP_Current;
                        }
                    }
                }
            }
        }

        public bool Player_PlacedABuilding(string UnitStr, int PlayerID)
        {
            // True while any unit of the type owned by the player has CompletionPercent below 100,
            // such as one created by Player_CreateIncompleteBuilding.
            for (int a = 0; a < OurMain.Units.Length; a++)
            {
                if (OurMain.Units[a] != null)
                {
                    if (OurMain.Units[a].UnitData.Unit_Name == UnitStr)
                    {
                        if (OurMain.Units[a].Player == PlayerID)
                        {
                            if (OurMain.Units[a].CompletionPercent < 100)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        public void Player_SetAIAbilityUsage(int PlayerID, bool Enable)
        {
            // Enabling restores full AI energy (100) and a delay of 0; disabling sets energy to 0
            // and the delay to -1000000.
            if (Enable)
            {
                OurMain.Players[PlayerID].AIEnergy = 100;
                OurMain.Players[PlayerID].AIDelay = 0;
            }
            if (!Enable)
            {
                OurMain.Players[PlayerID].AIEnergy = 0;
                OurMain.Players[PlayerID].AIDelay = -1000000;
            }
        }

        public void Player_SetUnitHPAtLocation(string UnitStr, int Player, int LocationID, int HPPercent)
        {
            Location Loc = OurMain.MapLoad.Locations[LocationID];
            //Sets HP for X units of the Same type of Player X..
            int P = Player;
            string UnitType = UnitStr;
            // Location version of Player_SetUnitHP that also accepts "Any". Neutral units in the
            // Location are included whatever their owner, and the same half-to-even rounding
            // applies.
            for (int a = 0; a < OurMain.Units.Length; a++)
            {
                if (OurMain.Units[a] != null)
                {
                    if (OurMain.Units[a].UnitData.Unit_Name == UnitType || UnitType == "Any")
                    {
                        if (OurMain.Units[a].Player == P || OurMain.Units[a].UnitData.Behavior == UnitBehavior.Neutral)
                        {
                            if (OurMain.Units[a].PosX >= Loc.LocX && OurMain.Units[a].PosX < Loc.LocX + Loc.LocWidth)
                            {
                                if (OurMain.Units[a].PosZ >= Loc.LocY && OurMain.Units[a].PosZ < Loc.LocY + Loc.LocHeight)
                                {
                                    float HP = OurMain.Units[a].HP_Max;
                                    float Percent = (float)HPPercent;
                                    Percent /= 100;
                                    float Result = HP * Percent;
                                    OurMain.Units[a].HP_Current = System.Convert.ToInt32(Result);
                                    OurMain.Units[a].HP_Last = OurMain.Units[a].HP_Current;
                                }
                            }
                        }
                    }
                }
            }
        }

        public bool Player_CreateUnitAtLocation(string UnitStr, int Player, int LocationID)
        {
            // Creates one unit on the first free tile of the Location, scanning X outer and Z
            // inner. Airborne types test FlyTiles and the others WalkableTiles. Returns false for
            // an unknown name or when no tile qualifies.
            Location Location = OurMain.MapLoad.Locations[LocationID];

            int UnitID = TypeCollections.GetUnitIDFromName(UnitStr);
            bool DidPlace = false;
            if (UnitID > -1)
            {
                int PosX = 0;
                int PosZ = 0;
                for (int a = Location.LocX; a < Location.LocX + Location.LocWidth; a++)
                {
                    for (int b = Location.LocY; b < Location.LocY + Location.LocHeight; b++)
                    {
                        // Tiles with either coordinate below 2 or above 126 are skipped, even
                        // inside the Location.
                        if (a > 1 && a < 127 && b > 1 && b < 127)
                        {
                            if (!DidPlace)
                            {
                                if (TypeCollections.UnitTypes[UnitID].Behavior != UnitBehavior.Airborne)
                                {
                                    if (OurMain.WalkableTiles[a, b] == 0)
                                    {
                                        PosX = a;
                                        PosZ = b;
                                        DidPlace = true;
                                    }
                                }
                                if (TypeCollections.UnitTypes[UnitID].Behavior == UnitBehavior.Airborne)
                                {
                                    if (OurMain.FlyTiles[a, b] == 0)
                                    {
                                        PosX = a;
                                        PosZ = b;
                                        DidPlace = true;
                                    }
                                }
                            }
                        }
                    }
                }
                if (DidPlace)
                {
                    //Assuming placement is free
                    int Index = -1;
                    for (int a = 0; a < OurMain.Units.Length; a++)
                    {
                        if (OurMain.Units[a] == null)
                        {
                            Index = a;
                            break;
                        }
                    }
                    if (Index > -1)
                    {
                        OurMain.Units[Index] = new Unit(Game, OurMain, UnitID, Player, PosX, PosZ);
                        OurMain.Units[Index].Initialize();
                        Game.Components.Add(OurMain.Units[Index]);
                        // The fog map is redrawn only when the new unit belongs to the current
                        // player.
                        if (Player == OurMain.CurrentPlayer)
                        {
                            OurMain.DrawFogMap(false);
                        }
                    }
                    DidPlace = true;
                }
            }
              
            return DidPlace;
        }

        //From Player_
        public void Player_AddProductionItem(int Player, string Bld, string UnitID, int WeaponID)
        {
            // Queues one unit of the named type in every producing building named Bld that the
            // player owns. Both weapon slots get WeaponID, the layout Player_UnitInProduction
            // matches. An unknown unit name queues nothing.
            for (int a = 0; a < OurMain.Units.Length; a++)
            {
                if (OurMain.Units[a] != null)
                {
                    if (OurMain.Units[a].Player == Player)
                    {
                        if (OurMain.Units[a].UnitData.Behavior == UnitBehavior.None)
                        {
                            if (OurMain.Units[a].UnitData.Unit_Name == Bld)
                            {
                                if (OurMain.Units[a].UnitData.CanProduce)
                                {
                                    int[] Weapons = new int[2];
                                    Weapons[0] = WeaponID;
                                    Weapons[1] = WeaponID;
                                    int Produce = TypeCollections.GetUnitIDFromName(UnitID);
                                    if (Produce > -1)
                                    {
                                        OurMain.Units[a].AddProductionItemToQueue(Produce, Weapons);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        //From Player_
        public void Player_AddProductionItemAtLoc(int Player, int LocationID, string Bld, string UnitID, int WeaponID)
        {
            // Location version of Player_AddProductionItem: only the first matching building
            // inside the Location gets the item, then the loop stops.
            Location Loc = OurMain.MapLoad.Locations[LocationID];
            for (int a = 0; a < OurMain.Units.Length; a++)
            {
                if (OurMain.Units[a] != null)
                {
                    if (OurMain.Units[a].Player == Player)
                    {
                        if (OurMain.Units[a].UnitData.Behavior == UnitBehavior.None)
                        {
                            if (OurMain.Units[a].UnitData.Unit_Name == Bld)
                            {
                                if (OurMain.Units[a].UnitData.CanProduce)
                                {
                                    if (OurMain.Units[a].PosX >= Loc.LocX && OurMain.Units[a].PosX < Loc.LocX + Loc.LocWidth)
                                    {
                                        if (OurMain.Units[a].PosZ >= Loc.LocY && OurMain.Units[a].PosZ < Loc.LocY + Loc.LocHeight)
                                        {
                                            int[] Weapons = new int[2];
                                            Weapons[0] = WeaponID;
                                            Weapons[1] = WeaponID;
                                            int Produce = TypeCollections.GetUnitIDFromName(UnitID);
                                            if (Produce > -1)
                                            {
                                                OurMain.Units[a].AddProductionItemToQueue(Produce, Weapons);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        //From Player_
        public void Player_AIOrderAllToAttack(int Player)
        {
            // Calls CommenceAttacking on the AI of the first movable non-miner unit of the player,
            // in Units array order, passing that unit's index; only that one call is made.
            for (int a = 0; a < OurMain.Units.Length; a++)
            {
                if (OurMain.Units[a] != null)
                {
                    if (OurMain.Units[a].Player == Player)
                    {
                        if (OurMain.Units[a].CanMove && !OurMain.Units[a].Miner)
                        {
                            OurMain.Units[a].AI.CommenceAttacking(OurMain, Player, a);
                            break;
                        }
                    }
                }
            }
        }

        //From Player_
        public void Player_GiveAllUnitsToAnotherPlayer(int SourcePlayer, int TargetPlayer)
        {
            // Transfers every non-neutral unit of SourcePlayer to TargetPlayer through
            // ChangeOwnership, then redraws the fog once after all transfers.
            for (int a = 0; a < OurMain.Units.Length; a++)
            {
                if (OurMain.Units[a] != null)
                {
                    if (OurMain.Units[a].Player == SourcePlayer)
                    {
                        if (OurMain.Units[a].UnitData.Behavior != UnitBehavior.Neutral)
                        {
                            OurMain.Units[a].ChangeOwnership(TargetPlayer, false);
                        }
                    }
                }
            }

            OurMain.DrawFogMap(false);

        }

        //From Player_
        public void Player_GiveUnitsAtLocationToAnotherPlayer(int SourcePlayer, int TargetPlayer, int LocationID)
        {
            // Transfers only the non-neutral units standing in the Location, then redraws the fog
            // once.
            Location Loc = OurMain.MapLoad.Locations[LocationID];

            for (int a = 0; a < OurMain.Units.Length; a++)
            {
                if (OurMain.Units[a] != null)
                {
                    if (OurMain.Units[a].Player == SourcePlayer)
                    {
                        if (OurMain.Units[a].UnitData.Behavior != UnitBehavior.Neutral)
                        {
                            if (OurMain.Units[a].PosX >= Loc.LocX && OurMain.Units[a].PosX < Loc.LocX + Loc.LocWidth)
                            {
                                if (OurMain.Units[a].PosZ >= Loc.LocY && OurMain.Units[a].PosZ < Loc.LocY + Loc.LocHeight)
                                {
                                    OurMain.Units[a].ChangeOwnership(TargetPlayer, false);
                                }
                            }
                        }
                    }
                }
            }

            OurMain.DrawFogMap(false);

        }

        //From Player_
        public void Player_GiveSpecificUnitsAtLocationToAnotherPlayer(int SourcePlayer, int TargetPlayer, int LocationID, string UnitStr)
        {
            // Transfers only non-neutral units of the given type name standing in the Location,
            // then redraws the fog once.
            Location Loc = OurMain.MapLoad.Locations[LocationID];

            for (int a = 0; a < OurMain.Units.Length; a++)
            {
                if (OurMain.Units[a] != null)
                {
                    if (OurMain.Units[a].Player == SourcePlayer)
                    {
                        if (OurMain.Units[a].UnitData.Behavior != UnitBehavior.Neutral)
                        {
                            if (OurMain.Units[a].UnitData.Unit_Name == UnitStr)
                            {
                                if (OurMain.Units[a].PosX >= Loc.LocX && OurMain.Units[a].PosX < Loc.LocX + Loc.LocWidth)
                                {
                                    if (OurMain.Units[a].PosZ >= Loc.LocY && OurMain.Units[a].PosZ < Loc.LocY + Loc.LocHeight)
                                    {
                                        OurMain.Units[a].ChangeOwnership(TargetPlayer, false);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            OurMain.DrawFogMap(false);

        }

        public int Player_GetAmountOfUnitExcludeBld(string UnitStr, int PlayerID)
        {
            // Counts the player's completed units (CompletionPercent 100). A type name counts that
            // type, buildings included; "Any" counts only units that are neither neutral nor
            // buildings.
            int Amount = 0;
            if (UnitStr != "Any")
            {
                for (int a = 0; a < OurMain.Units.Length; a++)
                {
                    if (OurMain.Units[a] != null)
                    {
                        if (OurMain.Units[a].UnitData.Unit_Name == UnitStr)
                        {
                            if (OurMain.Units[a].Player == PlayerID && OurMain.Units[a].CompletionPercent == 100)
                            {
                                Amount++;
                            }
                        }
                    }
                }
            }
            if (UnitStr == "Any")
            {
                for (int a = 0; a < OurMain.Units.Length; a++)
                {
                    if (OurMain.Units[a] != null)
                    {
                        if (OurMain.Units[a].UnitData.Behavior != UnitBehavior.Neutral && OurMain.Units[a].UnitData.Behavior != UnitBehavior.None)
                        {
                            if (OurMain.Units[a].Player == PlayerID && OurMain.Units[a].CompletionPercent == 100)
                            {
                                Amount++;
                            }
                        }
                    }
                }
            }

            return Amount;
        }

        public int Player_GetAmountOfUnit(string UnitStr, int PlayerID)
        {
            // Counts the player's completed units. "Any" counts every non-neutral unit, buildings
            // included, and a type name counts that type; units with completion below 100 are left
            // out in both cases.
            int Amount = 0;
            if (UnitStr != "Any")
            {
                for (int a = 0; a < OurMain.Units.Length; a++)
                {
                    if (OurMain.Units[a] != null)
                    {
                        if (OurMain.Units[a].UnitData.Unit_Name == UnitStr)
                        {
                            if (OurMain.Units[a].Player == PlayerID && OurMain.Units[a].CompletionPercent == 100)
                            {
                                Amount++;
                            }
                        }
                    }
                }
            }
            if (UnitStr == "Any")
            {
                for (int a = 0; a < OurMain.Units.Length; a++)
                {
                    if (OurMain.Units[a] != null)
                    {
                        if (OurMain.Units[a].UnitData.Behavior != UnitBehavior.Neutral)
                        {
                            if (OurMain.Units[a].Player == PlayerID && OurMain.Units[a].CompletionPercent == 100)
                            {
                                Amount++;
                            }
                        }
                    }
                }
            }

            return Amount;
        }

        #region Other Stuff

        /// <summary>
        /// Reloads the map string file from the language-specific path only, with no fallback path
        /// and nothing logged on failure. Tried is set whether or not the load worked.
        /// </summary>
        public void LoadLng()
        {
            //Of global relevance..
            MapStringsStorage.Clear();
            try
            {
                MapStringsStorage.LoadLanguage("Language\\" + OurMain.Selected_Lng + "\\" + OurMain.CurrentMapName);
                LoadedStrFile = true;
            }
            catch
            {
            }
            Tried = true;
        }

        #endregion

        /// <summary>
        /// Calls a global Lua function by name with no arguments. Any exception from the lookup or
        /// the call is caught here, so callers never see script errors through this path.
        /// </summary>
        public void CallLuaMethod(string MethodName)
        {
            try
            {
                lua.GetFunction(MethodName).Call();
            }
            catch
            {
            }
        }

        //END Lua METHODS!!

        //##################################################################################
        //START UPDATA METHODS!!

        private Microsoft.Xna.Framework.Input.MouseState oldMS;

        /// <summary>
        /// Runs every frame. Game time builds up in Sec; ElapsedGameTime.Milliseconds is the
        /// millisecond part of the frame's TimeSpan, so a 16.7 ms frame adds 16. Everything else is
        /// skipped for maps without a script, including saving the mouse state.
        /// </summary>
        public override void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            Sec += (float)gameTime.ElapsedGameTime.Milliseconds;
            Seconds = Sec / 1000;

            if (!OurMain.MapLoad.HasNoScript)
            {
                // After a load (WasLoaded) of a map whose first event has already run, only
                // Initialize_Global_Variables runs again, once, so the globals are rebuilt without
                // replaying the map's opening.
                if (DoneFirstEvent && WasLoaded)
                {
                    WasLoaded = false;
                    lua.GetFunction("Initialize_Global_Variables").Call();
                }
                // On the first scripted frame of a non-deathmatch map, globals are initialized
                // before Map_Started runs. In deathmatch DoneFirstEvent stays false and neither
                // function is called.
                if (!DoneFirstEvent)
                {
                    if (!OurMain.IsDeathMatch)
                    {
                        lua.GetFunction("Initialize_Global_Variables").Call();
                        lua.GetFunction("Map_Started").Call();
                        DoneFirstEvent = true;
                    }
                }
                if (CheckTime > 0)
                {
                    CheckTime--;
                }

                // A click is an edge: the button is pressed now and was released in oldMS, saved
                // on the last scripted frame. The flag is cleared again when Main reports that
                // clicks are not allowed.
                if (Microsoft.Xna.Framework.Input.Mouse.GetState().LeftButton == Microsoft.Xna.Framework.Input.ButtonState.Pressed &&
                    oldMS.LeftButton == Microsoft.Xna.Framework.Input.ButtonState.Released)
                {
                    OurMain.CustomGUI.Clicked = true;
                }

                if (!OurMain.CanStillClick)
                {
                    OurMain.CustomGUI.Clicked = false;
                }

                if (Microsoft.Xna.Framework.Input.Mouse.GetState().RightButton == Microsoft.Xna.Framework.Input.ButtonState.Pressed &&
                    oldMS.RightButton == Microsoft.Xna.Framework.Input.ButtonState.Released)
                {
                    OurMain.CustomGUI.RightClicked = true;
                }
                if (!OurMain.CanStillClick)
                {
                    OurMain.CustomGUI.RightClicked = false;
                }

                // The script's Update runs when the countdown reaches 0 or on a click. CheckTime
                // is reset to 5 and drops by one per frame, so without clicks the script runs
                // every fifth frame. The click flags are cleared after the call so each click is
                // seen once.
                if (CheckTime <= 0 || OurMain.CustomGUI.Clicked || OurMain.CustomGUI.RightClicked)
                {
                    if (!OurMain.IsDeathMatch)
                    {
                        CheckTime = 5;
                        lua.GetFunction("Update").Call();
                        OurMain.CustomGUI.RightClicked = false;
                        OurMain.CustomGUI.Clicked = false;

                        // GCDelay counts script updates, so Lua's collectgarbage runs on the first
                        // update and then once every 1000; at one update per five frames, that is
                        // about every 5000 frames without clicks.
                        GCDelay--;
                        if (GCDelay <= 0)
                        {
                            lua.DoString("collectgarbage()");
                            GCDelay = 1000;
                        }

                        // Level changes that the script requested happen here, after its Update
                        // has returned. The next level names are copied into locals before
                        // ClearInGame runs.
                        if (DoLoadAtEnd)
                        {
                            string NextLevel = OurMain.GUI.IGMenu.NextLvl;
                            string NextLevelStripped = OurMain.GUI.IGMenu.NextLvlStripped;
                            OurMain.GUI.IGMenu.ClearInGame();
                            // Either name equal to "Credits" is enough to show the credits instead
                            // of loading a map; only one of the two branches runs.
                            if (NextLevel != "Credits" && NextLevelStripped != "Credits")
                            {
                                Meridian___New_World.Engine.Screens.MainMenu.LoadMap(OurMain, NextLevel, NextLevelStripped);
                            }
                            if (NextLevel == "Credits" || NextLevelStripped == "Credits")
                            {
                                // The credits path resets script state completely, empties stored
                                // units, quits to the main menu, hides every menu button and the
                                // commander button, starts the Credits cut scene and stops all
                                // music.
                                OurMain.Scripts.ResetScriptsEntirely();
                                OurMain.Scripts.StoredList.Clear();
                                OurMain.GUI.IGMenu.QuitToMainMenu();
                                OurMain.GUI.IGMenu.DeActivate();
                                for (int a = 0; a < OurMain.Menu.cButtonCount; a++)
                                {
                                    OurMain.Menu.MainMenu_ButtonSet[a].Hide();
                                    OurMain.Menu.SinglePlayer_ButtonSet[a].Hide();
                                }
                                OurMain.CommanderButton.Hide();
                                OurMain.CutScene.StartAnim("Credits", false);
                                OurMain.Audio.StopAllMusic();
                            }
                            DoLoadAtEnd = false;
                        }
                    }
                }

                // oldMS is updated only here, at the end of the scripted branch; the next frame's
                // edge tests compare against it.
                oldMS = Microsoft.Xna.Framework.Input.Mouse.GetState();
            }
            base.Update(gameTime);
        }

        //END UPDATE!!

    }

}
