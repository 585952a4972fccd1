/*
 * Runs the pause menu shown during a mission and the victory and defeat screens. It also tears
 * down or reloads the running game when the player restarts, quits or moves to another level.
 * LoadContent builds the five menu buttons, the save, load and decision windows, the open/close
 * animation and both result screens, and registers most of them as game components. Activating the
 * menu, a victory or a defeat sets Special, MenuActive and the game's pause flag; Update then
 * darkens the screen, steps the animation, and once AnimationFinished is set reacts to Escape,
 * button clicks and the quit question. ClearInGame resets shared engine state held on aMain, and
 * RestartLevel and QuitToMainMenu both build on it.
 */
using System;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Meridian___New_World.Engine;
using Meridian___New_World.Engine.Elements;
using Meridian___New_World.Engine.GUI;
using Meridian___New_World.Engine.GUI.Transitions;
using Meridian___New_World.Engine.GUI.In_Game;
using Meridian___New_World.Engine.Map;
using Meridian___New_World.Engine.Screens;

namespace Meridian___New_World.Engine.GUI
{
    public class InGameMenu : Microsoft.Xna.Framework.DrawableGameComponent
    {
        /// <summary>
        /// Basis for the menu
        /// </summary>
        public Texture2D[] WindowBasis;
        /// <summary>
        /// Stores strings
        /// </summary>
        StringStorage InGameMenuStr;
        /// <summary>
        /// Opening and Closing
        /// </summary>
        Anim_InGameMenu Anim;
        /// <summary>
        /// Animation finished?
        /// </summary>
        public bool AnimationFinished;
        /// <summary>
        /// Main
        /// </summary>
        Main aMain;
        /// <summary>
        /// Menu activated?
        /// </summary>
        public bool MenuActive;

        /// <summary>
        /// Save Scenario Data
        /// </summary>
        PlayerData[] players;
        /// <summary>
        /// Save Scenario Data
        /// </summary>
        int CPlayer;
        /// <summary>
        /// Menu special mode
        /// </summary>
        string Special;
        /// <summary>
        /// Darken Amount
        /// </summary>
        byte DarkenAlpha;
        /// <summary>
        /// Resume Button
        /// </summary>
        public GUI_Button ResumeBtn;
        /// <summary>
        /// Save Button
        /// </summary>
        public GUI_Button SaveBtn;
        /// <summary>
        /// Load Button
        /// </summary>
        public GUI_Button LoadBtn;
        /// <summary>
        /// Restart Button
        /// </summary>
        public GUI_Button RestartBtn;
        /// <summary>
        /// Quit To Menu Button
        /// </summary>
        public GUI_Button QuitToMenuBtn;
        /// <summary>
        /// Save Window
        /// </summary>
        public GUI_SaveWindow SaveWnd;
        /// <summary>
        /// Load Window
        /// </summary>
        public GUI_LoadWindow LoadWnd;
        /// <summary>
        /// Victory Screen
        /// </summary>
        public VictoryScreen VictoryScrn;
        /// <summary>
        /// Defeat Screen
        /// </summary>
        public DefeatScreen DefeatScrn;
        /// <summary>
        /// For Quitting
        /// </summary>
        GUI_DecisionWindow DecisionWnd;
        /// <summary>
        /// Quit Window active?
        /// </summary>
        bool QActive;
        /// <summary>
        /// OldKey
        /// </summary>
        public KeyboardState oldkeystate;
        /// <summary>
        /// Custom Text
        /// </summary>
        public string CustomMenuTxt;
        /// <summary>
        /// Custom Quit Method
        /// </summary>
        public string CustomQuitMethod;
        /// <summary>
        /// Custom Quit Level
        /// </summary>
        public string CustomQuitLvl;
        /// <summary>
        /// Custom Quit Level stripped
        /// </summary>
        public string CustomQuitLvlStripped;
        /// <summary>
        /// Original Restart Lvl
        /// </summary>
        public string OriginalRestartName;
        /// <summary>
        /// Original Stripped Name
        /// </summary>
        public string OriginalStrippedName;
        /// <summary>
        /// How often did the player kill enemy units?
        /// </summary>
        public int EnemiesKilled;
        /// <summary>
        /// How many units did the player produce?
        /// </summary>
        public int UnitsProduced;
        /// <summary>
        /// How many units did the player lose?
        /// </summary>
        public int UnitsLost;
        /// <summary>
        /// How much xp did the player gain in total?
        /// </summary>
        public int XPGained;
        /// <summary>
        /// How much Shardium did the player mine in total?
        /// </summary>
        public int ShardiumMined;
        /// <summary>
        /// How much Shardium did the player spent in total?
        /// </summary>
        public int ShardiumSpent;
        /// <summary>
        /// How long did the player need in total?
        /// </summary>
        public float MissionTime;
        /// <summary>
        /// How many missions did the player solve?
        /// </summary>
        public int MissionsDone;
        /// <summary>
        /// Next level
        /// </summary>
        public string NextLvl;
        /// <summary>
        /// Next level stripped
        /// </summary>
        public string NextLvlStripped;

        public InGameMenu(Game game, Main OurMain)
            : base(game)
        {
            // Keeps the shared Main object, through which every method here reaches the rest of
            // the engine. The child controls are only created in LoadContent, so calling an
            // Activate method before that would meet null buttons.
            aMain = OurMain;
        }

        /// <summary>
        /// Initialize
        /// </summary>
        public override void Initialize()
        {
            // In a DrawableGameComponent the base Initialize also calls LoadContent, which is
            // where all the child controls and textures are built.
            base.Initialize();
        }

        /// <summary>
        /// Reset mission statistics
        /// </summary>
        public void ResetStats()
        {
            // Zeroes the running counters. ClearInGame calls this only when InternalMapLoad is
            // false, so the totals keep adding up over levels chained by script and start again
            // from zero on any other map load.
            EnemiesKilled = 0;
            UnitsProduced = 0;
            UnitsLost = 0;
            XPGained = 0;
            ShardiumMined = 0;
            ShardiumSpent = 0;
            MissionTime = 0;
            MissionsDone = 0;
        }

        /// <summary>
        /// Special set to Victory?
        /// </summary>
        public bool IsVictory()
        {
            // Compares Special with the marker set by ActivateVictoryScreen; before any Activate
            // method has run Special is null, and the string comparison then simply gives false.
            if (this.Special == "Victory")
                return true;
            return false;
        }

        /// <summary>
        /// Special set to Defeat?
        /// </summary>
        public bool IsDefeat()
        {
            if (this.Special == "Defeat")
                return true;
            return false;
        }

        /// <summary>
        /// Actiavte the Menu
        /// </summary>
        public void ActivateInGameMenu()
        {
            // The default label comes from the strings already loaded. A CustomMenuTxt other than
            // the "-" marker, which ClearInGame restores, replaces it with a key looked up in the
            // map's language file.
            QuitToMenuBtn.DisplayText = InGameMenuStr.GetString("QuitToMenu");
            if (CustomMenuTxt != "-")
                QuitToMenuBtn.DisplayText = aMain.Scripts.GetStringFromMapLng(CustomMenuTxt);

            aMain.Audio.StopLoopedAmbiences();

            // "-" marks the plain pause menu, as against "Victory" or "Defeat"; DisplayMenuBtns,
            // IsVictory, IsDefeat and Draw all branch on this value.
            Special = "-";
            MenuActive = true;
            aMain.PausedGame = true;
            // The cursor table is indexed with CurrentPlayer - 1, so player numbers start at 1
            // here, just as for WindowBasis in Draw.
            Mouse.SetCursor(aMain.c_[aMain.CurrentPlayer - 1]);
            // AnimationFinished stays false while the opening animation plays; Update keeps
            // stepping Anim and ignores buttons until DisplayMenuBtns sets it true.
            AnimationFinished = false;
            Anim.PlayOpenAnim();
            aMain.TerrainHnd.SelDelay = 0;

            aMain.GUI.Placement.HideAllPlaceable();

            // Clears both drag flags so no drag that was under way carries on while the menu is
            // open.
            aMain.GUI.DragIsOn = false;
            aMain.GUI.StartedDrag = false;

            //Load Strings
            InGameMenuStr.LoadLanguage("Language\\" + aMain.Selected_Lng + "\\InMenu");

            // Labels are set again after the language reload, so a language change made since
            // LoadContent shows up; QuitToMenuBtn was labelled above, before the reload.
            ResumeBtn.DisplayText = InGameMenuStr.GetString("Resume");
            SaveBtn.DisplayText = InGameMenuStr.GetString("Save_Game");
            LoadBtn.DisplayText = InGameMenuStr.GetString("Load_Game");
            RestartBtn.DisplayText = InGameMenuStr.GetString("Restart_Lvl");
        }

        /// <summary>
        /// Display Menu Buttons
        /// </summary>
        public void DisplayMenuBtns()
        {
            // For the plain menu all five buttons are shown. For a result screen Resume and Save
            // are hidden, Load is offered only after a defeat, and Restart and Quit stay; so
            // Special "Defeat" leaves Load, Restart and Quit visible, while "Victory" leaves only
            // Restart and Quit.
            if (Special == "-")
            {
                ResumeBtn.Show();
                SaveBtn.Show();
                LoadBtn.Show();
                RestartBtn.Show();
                QuitToMenuBtn.Show();
            }
            if (Special == "Victory" || Special == "Defeat")
            {
                ResumeBtn.Hide();
                SaveBtn.Hide();
                if (Special == "Victory") LoadBtn.Hide();
                if (Special == "Defeat") LoadBtn.Show();
                RestartBtn.Show();
                QuitToMenuBtn.Show();
            }

            // Setting this lets Update handle Escape and clicks and lets Draw paint the window;
            // until then Draw shows only the animation.
            AnimationFinished = true;
        }

        /// <summary>
        /// Activate the Victory Screen
        /// </summary>
        public void ActivateVictoryScreen()
        {
            // In a deathmatch a victory point is also added on the commander button. The rest
            // matches ActivateDefeatScreen except for the music, the achievement check and which
            // screen is shown.
            Special = "Victory";
            if (aMain.IsDeathMatch)
            {
                aMain.CommanderButton.AddAVictoryPoint();
            }
            // Unlike ActivateInGameMenu this neither plays the opening animation nor resets
            // AnimationFinished; the victory screen is shown instead, and Update hides the menu
            // buttons for as long as VictoryScrn.Display is true.
            MenuActive = true;
            aMain.PausedGame = true;
            Mouse.SetCursor(aMain.c_[aMain.CurrentPlayer - 1]);

            aMain.Scripts.Player_ClearSelection();
            aMain.TerrainHnd.SelDelay = 0;

            aMain.GUI.Placement.HideAllPlaceable();
            aMain.CustomGUI.ClearObjects();
            aMain.Scripts.GUI_HideAll(true);

            // Every looped ambience, other ambience, transmission and music track is stopped
            // before the result track starts, so only that track is heard.
            aMain.Audio.StopLoopedAmbiences();
            aMain.Audio.StopAllAmbience();
            aMain.Audio.StopTransmission();
            aMain.Audio.StopAllMusic();
            aMain.Audio.PlayMusic("Victory");

            // The screen's fields are set back to their starting values before it is shown, so a
            // second win in the same session starts from the same state.
            VictoryScrn.PosX = 128;
            VictoryScrn.Display = true;
            VictoryScrn.VictoryW = 0;

            aMain.GUI.DragIsOn = false;
            aMain.GUI.StartedDrag = false;

            // Achievements are checked only when exactly one of the campaign and skirmish flags is
            // set; the two calls differ only in the boolean pair passed, (false, true) for
            // campaign and (true, false) for skirmish.
            if (aMain.IsCampaign && !aMain.IsSkirmish)
                AchievementChecker.CheckAchiCompletionOfWin(aMain, false, true);

            if (aMain.IsSkirmish && !aMain.IsCampaign)
                AchievementChecker.CheckAchiCompletionOfWin(aMain, true, false);
        }

        /// <summary>
        /// Activate the Defeat Screen
        /// </summary>
        public void ActivateDefeatScreen()
        {
            // Mirrors ActivateVictoryScreen with the defeat screen and defeat music, a defeat
            // point in deathmatch, and no achievement check.
            Special = "Defeat";
            if (aMain.IsDeathMatch)
            {
                aMain.CommanderButton.AddADefeatPoint();
            }
            MenuActive = true;
            aMain.PausedGame = true;
            Mouse.SetCursor(aMain.c_[aMain.CurrentPlayer - 1]);

            aMain.Scripts.Player_ClearSelection();
            aMain.TerrainHnd.SelDelay = 0;

            aMain.GUI.Placement.HideAllPlaceable();
            aMain.CustomGUI.ClearObjects();
            aMain.Scripts.GUI_HideAll(true);

            aMain.Audio.StopLoopedAmbiences();
            aMain.Audio.StopAllAmbience();
            aMain.Audio.StopTransmission();
            aMain.Audio.StopAllMusic();
            aMain.Audio.PlayMusic("Defeat");

            DefeatScrn.PosX = 128;
            DefeatScrn.Display = true;
            DefeatScrn.DefeatW = 0;

            aMain.GUI.DragIsOn = false;
            aMain.GUI.StartedDrag = false;
        }

        /// <summary>
        /// DeActivate the Menu
        /// </summary>
        public void DeActivate()
        {
            // If credits are on and their player has stopped, playback resumes as the menu closes.
            if (aMain.CreditsOn && aMain.CreditsPlayer.currentState == Microsoft.Xna.Framework.Media.MediaState.Stopped)
                aMain.CreditsPlayer.Play();

            // Resets Special to the plain-menu marker, hides all five buttons and clears both
            // pause flags. AnimationFinished goes false, so Update keeps stepping the closing
            // animation.
            Special = "-";
            ResumeBtn.Hide();
            SaveBtn.Hide();
            LoadBtn.Hide();
            RestartBtn.Hide();
            QuitToMenuBtn.Hide();
            MenuActive = false;
            aMain.PausedGame = false;
            AnimationFinished = false;
            Anim.PlayClosedAnim();

            aMain.GUI.Placement.HideAllPlaceable();
        }

        /// <summary>
        /// Modifies the position
        /// </summary>
        public void ModifyPos()
        {
            // Recomputes button positions from the current viewport with the same formulas as
            // LoadContent: x = w/2 - 150, and y from h/2 - 139 to h/2 + 101 in 60-pixel steps. For
            // a 1280x720 viewport the buttons land at x 490 and y 221, 281, 341, 401 and 461.
            int w, h;
            Viewport v = base.GraphicsDevice.Viewport;
            w = v.Width;
            h = base.GraphicsDevice.Viewport.Height;

            ResumeBtn.Pos = new Vector2(w / 2 - 150, h / 2 - 150 + 11);
            SaveBtn.Pos = new Vector2(w / 2 - 150, h / 2 - 90 + 11);
            LoadBtn.Pos = new Vector2(w / 2 - 150, h / 2 - 30 + 11);
            RestartBtn.Pos = new Vector2(w / 2 - 150, h / 2 + 30 + 11);
            QuitToMenuBtn.Pos = new Vector2(w / 2 - 150, h / 2 + 90 + 11);
        }

        protected override void LoadContent()
        {
            // The string table has to exist before the buttons below, because their labels are
            // read from it.
            InGameMenuStr = new StringStorage();
            InGameMenuStr.Initialize();
            InGameMenuStr.LoadLanguage("Language\\" + aMain.Selected_Lng + "\\InMenu");

            int w, h;
            Viewport v = base.GraphicsDevice.Viewport;
            w = v.Width;
            h = base.GraphicsDevice.Viewport.Height;

            // Four window textures, one per player, indexed by CurrentPlayer - 1 in Draw; a
            // CurrentPlayer outside 1 to 4 would index past the array.
            WindowBasis = new Texture2D[4];
            WindowBasis[0] = base.Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\InGameMenu\\Window_B");
            WindowBasis[1] = base.Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\InGameMenu\\Window_G");
            WindowBasis[2] = base.Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\InGameMenu\\Window_R");
            WindowBasis[3] = base.Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\InGameMenu\\Window_Y");

            ResumeBtn = new GUI_Button(base.Game, aMain, new Vector2(w / 2 - 150, h / 2 - 150 + 11));
            ResumeBtn.Initialize();
            // DrawOrder one above the menu draws each button after the darkening overlay.
            // UpdateOrder one below updates each button first, so a click registered this frame is
            // already in Clicked when this component's Update reads it.
            ResumeBtn.DrawOrder = this.DrawOrder + 1;
            ResumeBtn.UpdateOrder = this.UpdateOrder - 1;
            Game.Components.Add(ResumeBtn);
            ResumeBtn.DisplayText = InGameMenuStr.GetString("Resume");
            // Buttons start hidden; DisplayMenuBtns shows them once the opening animation has
            // finished.
            ResumeBtn.Visible = false;

            SaveBtn = new GUI_Button(base.Game, aMain, new Vector2(w / 2 - 150, h / 2 - 90 + 11));
            SaveBtn.Initialize();
            SaveBtn.DrawOrder = this.DrawOrder + 1;
            SaveBtn.UpdateOrder = this.UpdateOrder - 1;
            Game.Components.Add(SaveBtn);
            SaveBtn.DisplayText = InGameMenuStr.GetString("Save_Game");
            SaveBtn.Visible = false;

            LoadBtn = new GUI_Button(base.Game, aMain, new Vector2(w / 2 - 150, h / 2 - 30 + 11));
            LoadBtn.Initialize();
            LoadBtn.DrawOrder = this.DrawOrder + 1;
            LoadBtn.UpdateOrder = this.UpdateOrder - 1;
            Game.Components.Add(LoadBtn);
            LoadBtn.DisplayText = InGameMenuStr.GetString("Load_Game");
            LoadBtn.Visible = false;

            RestartBtn = new GUI_Button(base.Game, aMain, new Vector2(w / 2 - 150, h / 2 + 30 + 11));
            RestartBtn.Initialize();
            RestartBtn.DrawOrder = this.DrawOrder + 1;
            RestartBtn.UpdateOrder = this.UpdateOrder - 1;
            Game.Components.Add(RestartBtn);
            RestartBtn.DisplayText = InGameMenuStr.GetString("Restart_Lvl");
            RestartBtn.Visible = false;

            QuitToMenuBtn = new GUI_Button(base.Game, aMain, new Vector2(w / 2 - 150, h / 2 + 90 + 11));
            QuitToMenuBtn.Initialize();
            QuitToMenuBtn.DrawOrder = this.DrawOrder + 1;
            QuitToMenuBtn.UpdateOrder = this.UpdateOrder - 1;
            Game.Components.Add(QuitToMenuBtn);
            QuitToMenuBtn.DisplayText = InGameMenuStr.GetString("QuitToMenu");
            QuitToMenuBtn.Visible = false;

            // The save and load windows share one position, x = w/2 - 400 and y = h/2 - 229, which
            // centres an 800-pixel-wide area horizontally.
            SaveWnd = new GUI_SaveWindow(base.Game, aMain, new Vector2(w / 2 - 400, h / 2 - 229));
            SaveWnd.Initialize();
            SaveWnd.Visible = false;
            Game.Components.Add(SaveWnd);

            LoadWnd = new GUI_LoadWindow(base.Game, aMain, new Vector2(w / 2 - 400, h / 2 - 229));
            LoadWnd.Initialize();
            LoadWnd.Visible = false;
            Game.Components.Add(LoadWnd);

            Anim = new Anim_InGameMenu(base.Game, aMain);
            Anim.Initialize();
            Game.Components.Add(Anim);

            VictoryScrn = new VictoryScreen(base.Game, aMain);
            VictoryScrn.Initialize();
            Game.Components.Add(VictoryScrn);

            DefeatScrn = new DefeatScreen(base.Game, aMain);
            DefeatScrn.Initialize();
            Game.Components.Add(DefeatScrn);

            // The decision window is not added to Game.Components, so it is updated and drawn only
            // through this class's own Update and Draw.
            DecisionWnd = new GUI_DecisionWindow(base.Game, aMain, new Vector2(w / 2 - 320, h / 2 - 50));
            DecisionWnd.Initialize();
            DecisionWnd.Visible = false;

            base.LoadContent();
        }

        /// <summary>
        /// Cleares the game so it is ready for a new map / restart
        /// </summary>
        public void ClearInGame()
        {
            // Closes the menu first. The rest of the method resets aMain's subsystems one by one
            // and leaves InGame false, with the GUI, terrain handler and scripts disabled.
            this.DeActivate();
            aMain.DeathAnimationHandler.ClearDeathAnims();
            aMain.Override.ClearOverriders();
            aMain.GUI.CCard.SetUnitToolTips();

            // The option is read as text; any value other than "Enabled" or "Disabled" leaves
            // UnitResponseOn as it was.
            if (aMain.Options.GetString("UnitResponse") == "Enabled")
                aMain.Audio.UnitResponseOn = true;
            if (aMain.Options.GetString("UnitResponse") == "Disabled")
                aMain.Audio.UnitResponseOn = false;

            aMain.TerrainHnd.SPlane.Area = 0;
            aMain.GUI.EnableBtnCancel = false;
            aMain.GUI.EnableBtnSell = false;
            aMain.SupressVoiceMsg = false;
            aMain.GUI.MRender.MapDisabled = false;
            aMain.CustomGUI.HideTimer();
            aMain.GUI.Placement.SpecPos.Clear();
            
            // "-" means no custom quit. ActivateInGameMenu then keeps the default label, and
            // Update asks the quit question instead of calling a script method.
            this.CustomMenuTxt = "-";
            this.CustomQuitLvl = "-";
            this.CustomQuitLvlStripped = "-";
            aMain.Projectiles.ClearAmmos();
            aMain.LineProjectiles.ClearAmmos();
            aMain.MapLoad.ScriptText.Clear();
            aMain.ForcedMus = false;
            aMain.CustomGUI.ClearObjects();
            aMain.dropship.DropShipOn = false;
            aMain.dropship.TakingOff = false;
            aMain.dropship.ClearTransports();
            aMain.SelVisible = true;
            aMain.DrawNMERanges = false;
            aMain.GUI.Conv.ClearConversation();
            aMain.InGame = false;
            aMain.DecorSet.ClearDecor();
            aMain.Beacons.RemoveAllBeacons();
            aMain.ClearUnits();
            aMain.PausedGame = false;
            aMain.GameCam.CanScroll = true;
            aMain.GameCam.StopSmoothPan();
            aMain.GUI.GroupSel.ClearGroups();
            aMain.SFields.UnloadAllShardiumFields();
            aMain.GameCam.UnfollowUnit();
            aMain.GUI.SelID = -1;
            aMain.PauseUnitBehavior = false;
            aMain.PauseWeaponBehavior = false;
            aMain.PauseParticleBehavior = false;
            aMain.CustomGUI.Hidden = false;
            aMain.GUI.HideBottomLeft = false;
            aMain.GUI.HideCCard = false;
            aMain.GUI.HideGroupSel = false;
            aMain.GUI.HideHitPoints = false;
            aMain.GUI.HideLog = false;
            aMain.GUI.HideMinimap = false;
            aMain.GUI.HideResources = false;
            aMain.SheetHandler.ClearFX();
            aMain.GUI.EquipWnd.MarkedWep = -1;
            aMain.CommanderButton.HideCommanderButton = false;
            aMain.CommanderButton.HideSkills = false;
            aMain.CommanderButton.UsedHealing = false;
            aMain.Scripts.RemoveLoadedStrFile();
            aMain.GUI.ResetResourcePos();
            aMain.GUI.Labels.ClearLabelsInternally();
            aMain.GUI.Texts.ClearTexts();
            aMain.GUI.EquipWnd.ClearRestricted();
            SynapseGaming.LightingSystem.Core.OptimizationSystem.Clear();
            aMain.GUI.Placement.ResetBuildRestrict();
            // Forces a garbage collection once the clears above have let go of the map's objects.
            System.GC.Collect(10, System.GCCollectionMode.Forced);

            aMain.Debris.ClearDebris();

            aMain.GUI.Placement.HideAllPlaceable();
            // On a script-driven level change (InternalMapLoad true), the statistics and NextLvl
            // survive so they can carry into the next map. On any other load the stats are zeroed
            // and NextLvl is set to a single space.
            if (!aMain.Scripts.InternalMapLoad)
                this.ResetStats();
            VictoryScrn.Display = false;
            if (!aMain.Scripts.InternalMapLoad)
                this.NextLvl = " ";
            DefeatScrn.Display = false;
            // Camera bounds go back to 0 to 127 on both X and Z.
            aMain.GameCam.BoundMinX = 0;
            aMain.GameCam.BoundMaxX = 127;
            aMain.GameCam.BoundMinZ = 0;
            aMain.GameCam.BoundMaxZ = 127;
            aMain.TerrainHnd.CanGiveOrders = true;
            aMain.TerrainHnd.DisableSelection = false;
            // Terrain and water are made invisible, and the GUI, terrain handler and scripts stop
            // updating, so nothing of the old map keeps drawing or running.
            aMain.TerrainHnd.TerrainObj.Visibility = SynapseGaming.LightingSystem.Core.ObjectVisibility.None;
            aMain.TerrainHnd.WaterEnabled = false;
            aMain.TerrainHnd.water.waterObj.Visibility = SynapseGaming.LightingSystem.Core.ObjectVisibility.None;
            aMain.GUI.Enabled = false;
            aMain.GUI.Visible = false;
            aMain.TerrainHnd.Enabled = false;
            aMain.Scripts.ResetScripts();
            aMain.Scripts.Enabled = false;
            aMain.Scripts.CurrentlyPlacing = -1;
            // Ambient and Battle are stopped only if they are playing, while Victory and Defeat
            // are stopped in every case.
            if (aMain.Audio.IsMusicPlaying("Ambient"))
                aMain.Audio.StopMusic("Ambient");
            if (aMain.Audio.IsMusicPlaying("Battle"))
                aMain.Audio.StopMusic("Battle");
            aMain.Audio.StopMusic("Victory");
            aMain.Audio.StopMusic("Defeat");
            aMain.Audio.StopAllAmbience();
            aMain.Audio.StopTransmission();
            // The cursor goes back to the first table entry, whatever the current player is.
            Mouse.SetCursor(aMain.c_[0]);
        }

        /// <summary>
        /// Restarts the Current Level
        /// </summary>
        public void RestartLevel()
        {
            // Player data is captured before ClearInGame wipes units and state, then written back
            // after LoadMap, so whatever GetPlayerData records survives the reload. CPlayer
            // likewise holds the active player across it.
            this.DeActivate();

            this.players = SavedGame.GetPlayerData(aMain);
            this.CPlayer = aMain.CurrentPlayer;

            this.ClearInGame();
            MainMenu.LoadMap(aMain, this.OriginalRestartName, this.OriginalStrippedName);

            SavedGame.SetPlayerData(aMain, this.players);

            aMain.CommanderButton.CurrentNrg = 100;

            // Player slots 1 to 4 are reset, and slot 0 is not touched, so Players must hold at
            // least five entries. Each slot gets 500 Shardium with a 500 cap, AI energy 100, and
            // cleared AI events, research, restrictions and detection flags.
            for (int i = 1; i < 5; i++)
            {
                aMain.modelEffects.PlayerUnpowered[i] = false;

                Array.Clear(aMain.Players[i].AIEvents, 0, aMain.Players[i].AIEvents.Length);

                aMain.Players[i].Shardium = 500;
                aMain.Players[i].MaxShardiumStorage = 500;
                aMain.Players[i].SelectedBuilder = false;
                aMain.Players[i].InitialDelay = 0;
                aMain.Players[i].PowerIssue = false;
                aMain.Players[i].DistantAttacker = true;
                aMain.Players[i].SelectedBuilder = false;
                aMain.Players[i].EnemyHasAir = false;
                aMain.Players[i].BuilderID = -1;
                aMain.Players[i].AIEnergy = 100;
                aMain.Players[i].IgnoreFood = false;
                aMain.Players[i].UnderAttack = false;
                for (int j = 0; j < aMain.Players[i].ResearchTechs.Length; j++)
                {
                    aMain.Players[i].ResearchTechs[j] = false;
                }
                aMain.Players[i].Restricted.Clear();
                // Only Detected indexes 0 to 3 are cleared.
                for (int k = 0; k < 4; k++)
                {
                    aMain.Players[i].Detected[k] = false;
                }
                // The list is emptied and then set to null, so later readers find null rather than
                // an empty list.
                if (aMain.Players[i].NearbyShardiumFields != null)
                {
                    aMain.Players[i].NearbyShardiumFields.Clear();
                    aMain.Players[i].NearbyShardiumFields = null;
                }
                // Exactly one of the two branches runs: use above capacity unpowers the player,
                // anything else repowers it. MaxPower 50 with UsedPower 60 unpowers; 60 with 60
                // repowers.
                if (aMain.Players[i].MaxPower < aMain.Players[i].UsedPower) aMain.modelEffects.UnpowerPlayer(i);
                if (aMain.Players[i].MaxPower >= aMain.Players[i].UsedPower) aMain.modelEffects.RepowerPlayer(i);
            }
            aMain.Audio.StopMusic("Victory");
            aMain.Audio.StopMusic("Defeat");

            // Restores the player that was active before the reload, which the camera search below
            // matches units against.
            aMain.CurrentPlayer = this.CPlayer;
            // After the restart the camera is put on the current player's Shardium_Mine, 600 units
            // behind it along Z. If there is more than one, the last one found wins.
            for (int i = 0; i < aMain.Units.Length; i++)
            {
                if (aMain.Units[i] != null && aMain.Units[i].Player == aMain.CurrentPlayer)
                {
                    if (aMain.Units[i].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Shardium_Mine)
                    {
                        aMain.GameCam.Position.X = aMain.Units[i].RealPos.X;
                        aMain.GameCam.Position.Z = aMain.Units[i].RealPos.Z + 600;
                    }
                }
            }
        }

        /// <summary>
        /// Go to the main menu
        /// </summary>
        public void QuitToMainMenu()
        {
            // ClearInGame tears the mission down, then the menu environment and scene are loaded
            // and submitted to the scene interface.
            this.ClearInGame();
           
            aMain.CommanderButton.LoadTextureForPlayer(1);
            aMain.environment.SetEnvironment(EnvType.Menu);
            aMain.Menu.scene = Game.Content.Load<SynapseGaming.LightingSystem.Rendering.Scene>("Scenes\\Menu");
            aMain.sceneInterface.Submit(aMain.Menu.scene);

            aMain.Menu.Enabled = true;
            aMain.Menu.Visible = true;

            // The skirmish screen is disabled before IsDeathMatch is cleared, because this check
            // reads that flag.
            if (aMain.IsDeathMatch)
                aMain.Menu.SkirmishScrn.DisableSkirmishScrn();

            aMain.IsDeathMatch = false;
            aMain.Menu.menuState = MenuState.m_Single;
            aMain.Menu.GameMode = GameModeState.g_None;
            // The menu returns to single-player with no game mode and player 1 active, matching
            // the commander texture loaded for player 1 above.
            aMain.CurrentPlayer = 1;

            aMain.Audio.StopMusic("Victory");
            aMain.Audio.StopMusic("Defeat");
            VictoryScrn.Display = false;
            DefeatScrn.Display = false;

            // Reloads the menu strings, then shows each single-player button except those whose
            // label is "none".
            aMain.Strings.LoadLanguage("Language\\" + aMain.Selected_Lng + "\\Menu");

            for (int i = 0; i < aMain.Menu.cButtonCount; i++)
            {
                if (aMain.Menu.SinglePlayer_ButtonSet[i].DisplayText != "none")
                    aMain.Menu.SinglePlayer_ButtonSet[i].Show();
            }

            // Menu music starts only when the music volume is above zero.
            if (aMain.MusicVolume > 0.0f)
                aMain.Audio.PlayMusic("Music_Menu");
        }

        /// <summary>
        /// Updates the Component
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            int w, h;
            Viewport v = base.GraphicsDevice.Viewport;
            w = v.Width;
            h = base.GraphicsDevice.Viewport.Height;

            // Result screens are updated here directly, outside the menu block below. LoadWnd is
            // also updated while the defeat screen is displayed.
            if (VictoryScrn.Display)
                VictoryScrn.Update(gameTime);

            if (DefeatScrn.Display)
            {
                DefeatScrn.Update(gameTime);
                LoadWnd.Update(gameTime);
            }

            // Whenever the menu is closed or a result screen is up, all five buttons are hidden
            // and the overlay alpha is reset to 0, every frame.
            if ((MenuActive == false) || (VictoryScrn.Display) || (DefeatScrn.Display))
            {
                ResumeBtn.Hide();
                SaveBtn.Hide();
                LoadBtn.Hide();
                RestartBtn.Hide();
                QuitToMenuBtn.Hide();
                DarkenAlpha = 0;
            }

            // Alpha then climbs by 2 per update up to 120, taking 60 updates from 0. During the
            // closing animation the reset above runs first, so the overlay stays at 2.
            if ((MenuActive == true) || (AnimationFinished == false))
            {
                if (DarkenAlpha < 120) DarkenAlpha += 2;
            }

            if (AnimationFinished == false)
                Anim.Update(gameTime);

            // Input is handled only while the menu is open and its opening animation is done.
            if ((MenuActive == true) && (AnimationFinished == true))
            {
                // Escape closes the menu only when no sub-window or result screen is open. It
                // fires only on the frame the key goes down, since oldkeystate holds the previous
                // frame's keys.
                if ((SaveWnd.Visible == false) && (LoadWnd.Visible == false) && (VictoryScrn.Display == false) && (DefeatScrn.Display == false) && (DecisionWnd.Visible == false))
                {
                    if ((Keyboard.GetState().IsKeyDown(Keys.Escape)) && (this.oldkeystate.IsKeyUp(Keys.Escape)))
                    {
                        if (aMain.CreditsOn)
                            aMain.CreditsPlayer.Play();

                        // Escape takes the same path as Resume below: clear the click, set
                        // CanStillClick false and SelDelay to 20, then DeActivate.
                        ResumeBtn.Clicked = false;
                        aMain.CanStillClick = false;
                        aMain.TerrainHnd.SelDelay = 20;
                        this.DeActivate();
                    }
                }
                // Each button is acted on only while it is visible, so a Clicked flag left on a
                // hidden button does nothing here.
                if ((ResumeBtn.Clicked) && (ResumeBtn.Visible))
                {
                    if (aMain.CreditsOn)
                        aMain.CreditsPlayer.Play();

                    ResumeBtn.Clicked = false;
                    aMain.CanStillClick = false;
                    aMain.TerrainHnd.SelDelay = 20;
                    this.DeActivate();
                }
                // Save and Load hide the five buttons and open their window; while that window is
                // visible the Escape check above stays off.
                if ((SaveBtn.Clicked) && (SaveBtn.Visible))
                {
                    SaveBtn.Clicked = false;
                    SaveBtn.PointedAt = false;
                    ResumeBtn.Hide();
                    SaveBtn.Hide();
                    LoadBtn.Hide();
                    RestartBtn.Hide();
                    QuitToMenuBtn.Hide();
                    SaveWnd.Display();
                }
                if ((LoadBtn.Clicked) && (LoadBtn.Visible))
                {
                    LoadBtn.Clicked = false;
                    ResumeBtn.Hide();
                    SaveBtn.Hide();
                    LoadBtn.Hide();
                    RestartBtn.Hide();
                    QuitToMenuBtn.Hide();
                    LoadWnd.Display();
                }
                // Restart reloads the level at once, with no confirmation.
                if ((RestartBtn.Clicked) && (RestartBtn.Visible))
                {
                    RestartBtn.Clicked = false;
                    RestartLevel();
                }
                // When the map has set a custom quit target, the Lua method named by
                // CustomQuitMethod is called and CustomQuitLvl is loaded as the next level,
                // without a return to the main menu.
                if ((QuitToMenuBtn.Clicked) && (this.CustomQuitLvl != "-"))
                {
                    QuitToMenuBtn.Clicked = false;
                    QuitToMenuBtn.PointedAt = false;
                    ResumeBtn.Hide();
                    SaveBtn.Hide();
                    LoadBtn.Hide();
                    RestartBtn.Hide();
                    QuitToMenuBtn.Hide();
                    //Call it!
                    aMain.Scripts.CallLuaMethod(this.CustomQuitMethod);

                    // InternalMapLoad is set before ClearInGame so the stats and NextLvl are kept,
                    // and LoadMap gets whatever NextLvl and NextLvlStripped hold after
                    // System_SetNextLevel. An exception in any of these steps is caught and
                    // dropped.
                    try
                    {
                        aMain.Scripts.System_SetNextLevel(this.CustomQuitLvl, this.CustomQuitLvlStripped);
                        aMain.Scripts.InternalMapLoad = true;
                        this.ClearInGame();
                        MainMenu.LoadMap(aMain, this.NextLvl, this.NextLvlStripped);
                    }
                    catch { }
                }
                if ((QuitToMenuBtn.Clicked) && (this.CustomQuitLvl == "-"))
                {
                    // With no custom target the player is asked to confirm. With QUICK_TESTING
                    // set, the process exits at once with code 0 instead.
                    if (aMain.QUICK_TESTING == false)
                    {
                        QuitToMenuBtn.Clicked = false;
                        QuitToMenuBtn.PointedAt = false;
                        DecisionWnd.Pos = new Vector2(w / 2 - 320, h / 2 - 50);
                        DecisionWnd.ChangeText(aMain.Strings.GetString("QuitGameQuestion"));
                        DecisionWnd.Display();
                        QActive = true;
                        ResumeBtn.Hide();
                        SaveBtn.Hide();
                        LoadBtn.Hide();
                        RestartBtn.Hide();
                        QuitToMenuBtn.Hide();
                    }
                    if (aMain.QUICK_TESTING == true)
                    {
                        Environment.Exit(0);
                    }
                }
                // QActive marks an open quit question. Its answer arrives in
                // DecisionWnd.ReturnVal, which is set back to a single space after each answer so
                // it is acted on only once.
                if (QActive == true)
                {
                    if (DecisionWnd.ReturnVal == "Yes")
                    {
                        DecisionWnd.ReturnVal = " ";
                        DecisionWnd.Hide();
                        QActive = false;
                        QuitToMenuBtn.Clicked = false;
                        // On "Yes" the scripts are reset fully and the stored list is emptied
                        // before the return to the main menu.
                        aMain.Scripts.ResetScriptsEntirely();
                        this.DeActivate();
                        aMain.Scripts.StoredList.Clear();
                        this.QuitToMainMenu();
                    }
                    // On "No" the five buttons come back and the menu stays open.
                    if (DecisionWnd.ReturnVal == "No")
                    {
                        ResumeBtn.Show();
                        SaveBtn.Show();
                        LoadBtn.Show();
                        RestartBtn.Show();
                        QuitToMenuBtn.Show();
                        DecisionWnd.ReturnVal = " ";
                        DecisionWnd.Hide();
                        QActive = false;
                    }
                }

                // Child windows are updated after this frame's clicks were read, and only while
                // the menu block runs.
                DecisionWnd.Update(gameTime);
                SaveWnd.Update(gameTime);
                LoadWnd.Update(gameTime);
                base.Update(gameTime);
            }
            // Stored on every update, even while the menu is closed, so the Escape test always
            // compares against the previous frame.
            this.oldkeystate = Keyboard.GetState();
        }

        /// <summary>
        /// Draws the window
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // The overlay needs the commander button's Square texture, so nothing is drawn until
            // it exists.
            if ((aMain.CommanderButton == null) || (aMain.CommanderButton.Square == null)) return;

            aMain.spriteBatch.Begin();
            // Stretches that texture over the whole viewport in black, with DarkenAlpha (0 to 120)
            // as alpha, to dim the game underneath.
            aMain.spriteBatch.Draw(aMain.CommanderButton.Square, new Rectangle(0, 0, base.GraphicsDevice.Viewport.Width, base.GraphicsDevice.Viewport.Height), new Color(0, 0, 0, (int)DarkenAlpha));
            aMain.spriteBatch.End();

            int w, h;
            Viewport v = base.GraphicsDevice.Viewport;
            w = v.Width;
            h = base.GraphicsDevice.Viewport.Height;

            // While the animation runs and no cutscene is in progress (not played, or already
            // ended), only the animation is drawn; during a running cutscene the method falls
            // through.
            if (AnimationFinished == false) if ((aMain.CutScene.Played == false) || (aMain.CutScene.Ended == true))
            {
                Anim.Render();
                return;
            }

            if ((MenuActive == true) && (AnimationFinished == true))
            {
                aMain.spriteBatch.Begin();
                // The 400x400 window is centred; for a 1280x720 viewport it covers (440,160) to
                // (840,560).
                aMain.spriteBatch.Draw(WindowBasis[aMain.CurrentPlayer - 1], new Rectangle(w / 2 - 200, h / 2 - 200, 400, 400), Color.White);

                // A length above 2 excludes the "-" marker, so a heading appears only for
                // "Victory" or "Defeat". It is looked up by that key and drawn twice, in black one
                // pixel down and right, then in white on top, to give a shadow.
                if (this.Special.Length > 2)
                {
                    string Text = InGameMenuStr.GetString(this.Special);
                    Vector2 Size = aMain.spriteFont.MeasureString(Text);
                    aMain.spriteBatch.DrawString(aMain.spriteFont, Text, new Vector2(w / 2 - Size.X / 2 + 1, h / 2 - 150 + 1), Color.Black);
                    aMain.spriteBatch.DrawString(aMain.spriteFont, Text, new Vector2(w / 2 - Size.X / 2, h / 2 - 150), Color.White);
                }

                aMain.spriteBatch.End();
            }

            base.Draw(gameTime);

            // The load and save windows and the quit question are drawn after the menu window, so
            // they appear on top of it.
            if ((LoadWnd.Visible == true) || (SaveWnd.Visible == true))
            {
                if (LoadWnd.Visible == true)
                    LoadWnd.Draw(gameTime);
                if (SaveWnd.Visible == true)
                    SaveWnd.Draw(gameTime);
            }
            if (QActive == true)
                DecisionWnd.Draw(gameTime);
        }
    }
}
