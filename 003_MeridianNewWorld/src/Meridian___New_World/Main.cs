using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;
using Meridian.Video;
using Engine.Audio;
using Meridian___New_World.Engine;
using Meridian___New_World.Engine.Elements;
using Meridian___New_World.Engine.GUI;
using Meridian___New_World.Engine.Map;
using Meridian___New_World.Engine.Particles;
using Meridian___New_World.Engine.Screens;
using Meridian___New_World.Engine.Videos;

namespace Meridian___New_World
{
    /// <summary>
    /// The game. It reads the options file (made on the first run), plays the logos, shows the
    /// loading screen while it creates the components that nothing else creates, and then hands
    /// over to the main menu. Every frame it keeps the shared state the components read: the mouse
    /// position, the click token, the delay counters and the music, and it draws the in-game 3D
    /// frame before the components draw theirs.
    /// </summary>
    public class Main : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;

        // Rendering
        public SpriteBatch spriteBatch;
        public SpriteFont spriteFont;
        public SunBurnCoreSystem sunBurnCoreSystem;
        public SceneInterface sceneInterface;
        public SceneState sceneState;
        public FrameBuffers frameBuffers;
        public Texture2D FogOfWar;
        public Texture2D viewFieldR;
        public Texture2D WaterAlphaMap;
        public Texture2D BlendMap;
        Texture2D Black;
        CustomSkyBox SkyBox;

        // Data
        public StringStorage Strings;
        public StringStorage Options;
        public string Documents;
        public string Selected_Lng;
        public string CurrentMapName = "";
        public string CurrentMapStripped = "";
        public MouseCursor[] c_;
        public Player[] Players;
        public Unit[] Units;
        public int[,] WalkableTiles;
        public int[,] FlyTiles;
        public byte[,] Colors;
        public List<string> CurrentConvIDs;
        public List<Btn> CustomBtn;
        public List<CustomProgressBarHorz> CustomHorzBar;
        public List<CustomProgressBarVert> CustomVertBar;
        public List<CustomImage> CustomImg;
        public List<CustomLabel> CustomText;

        // Components
        public AudioSystem Audio;
        public MapScripts Scripts;
        public MapLoader MapLoad;
        public Overrider Override;
        public GameGUI GUI;
        public GameCamera GameCam;
        public MainMenu Menu;
        public Commander_Btn CommanderButton;
        public ModelEffectPool modelEffects;
        public ParticleEffects PEffects;
        public SpriteSheet3DHandler SheetHandler;
        public SpriteSheet2DHandler SheetHandler2D;
        public ThrusterDrawer ThrusterHandler;
        public AmmoDrawer Projectiles;
        public AmmoLineDrawer LineProjectiles;
        public BeaconHandler Beacons;
        public DeathAnimHandler DeathAnimationHandler;
        public DebrisHandler Debris;
        public UnitEffects uEffects;
        public ShardiumFields SFields;
        public Dropship dropship;
        public EnvironmentSettings environment;
        public CustomGUIHnd CustomGUI;
        public TerrainHandler TerrainHnd;
        public DecorSet DecorSet;
        public BloomPostProcessor bloomPostProcessor;
        public Meridian___New_World.Engine.Videos.CutScenePlayer CutScene;
        public VideoPlayer CutScenePlayer;
        public CreditsPlayer CreditsPlayer;
        ElderLogo Logo;
        Scrn_Loading LoadScreen;
        int LoadStep;

        // Settings
        public float MusicVolume;
        public float SoundVolume;
        public float AmbientVolume;
        public int MouseSensivity;
        public bool CamSlide;
        public bool NoShadow;

        // State
        public int MX, MY;
        public bool CanStillClick;
        public int CurrentPlayer = 1;
        public bool InGame;
        public bool StartUp = true;
        public bool IsCampaign, IsSkirmish, IsDeathMatch;
        public bool PausedGame;
        public bool PauseUnitBehavior, PauseWeaponBehavior, PauseParticleBehavior;
        public bool BattleMus, ForcedMus, StartedBattle;
        public bool PlayerDefeated, PlayerHasWon;
        public bool CreditsOn;
        public bool DrawNMERanges;
        public bool EnableGreyFog = true;
        public bool ExtremeWater;
        public bool ScreenFX_ON;
        public bool SelVisible = true;
        public bool SupressVoiceMsg;
        public bool ReActivate;
        public bool Moved;
        public bool LOADED_GAME;
        public bool SKIP_LOGO;
        public bool QUICK_TESTING;
        public int UnitCounter = 5;
        public int FlyHeight;
        public int LvlWaterLevel;
        public int AmountOfAttackSnd;
        public int Delayed;
        public int AfterLoadDelay;
        public int AudioDelay;
        public int ApplyGfxDelay;
        public int DisplayBlackDelay;
        public int SetCurInt;
        public int SetCur;

        StreamWriter Log;

        // Windows keeps the mouse speed (1 to 20) for the whole system; the controls screen sets it.
        [DllImport("user32.dll")]
        static extern bool SystemParametersInfo(uint uiAction, uint uiParam, IntPtr pvParam, uint fWinIni);
        const uint SPI_SETMOUSESPEED = 0x0071;

        public Main()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            // Made when missing, so the options and profile code, which ask for the same folder
            // themselves, find it too.
            Documents = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.Create);
            if (Documents == "")
                Documents = Environment.GetEnvironmentVariable("HOME");

            LoadOptions();

            graphics.PreferredBackBufferWidth = Convert.ToInt32(Options.GetString("Resolution_X"));
            graphics.PreferredBackBufferHeight = Convert.ToInt32(Options.GetString("Resolution_Y"));
            ApplyDisplayOptions();
        }

        /// <summary>
        /// Reads Documents/MeridianSaves/Config.mnwtxt, writing it first with the default of every
        /// key the options screens read when it is not there yet.
        /// </summary>
        void LoadOptions()
        {
            string Dir = Documents + "/MeridianSaves";
            if (!Directory.Exists(Dir))
                Directory.CreateDirectory(Dir);
            // The save and load windows list this folder and SaveFile writes into it.
            Directory.CreateDirectory(Dir + "/Save");
            if (!File.Exists(Dir + "/Config.mnwtxt"))
            {
                File.WriteAllLines(Dir + "/Config.mnwtxt", new string[] {
                    "Resolution_X=1280", "Resolution_Y=720", "Fullscreen=Disabled", "VSync=Enabled",
                    "Anti_Aliasing=Disabled", "PostProcessing=Enabled", "Effect_Detail=High",
                    "Lighting_Detail=High", "Shadow_Resolution=Medium", "Reflection_Resolution=Medium",
                    "Texture_Sampling=Trilinear", "Sampling_Precision=1", "MusicVolume=0.8",
                    "SoundVolume=0.8", "UnitResponse=Enabled", "Ambience=Enabled", "InterfaceSnd=Enabled",
                    "Language=English", "MouseSens=10", "CamSlide=Disabled" });
            }

            Options = new StringStorage();
            Options.Initialize();
            Options.LoadLanguageNoStartupPath(Dir + "/Config");

            // Volumes are stored with "." whatever the culture, as the options screen writes them.
            System.Globalization.NumberFormatInfo nfi = (System.Globalization.NumberFormatInfo)System.Globalization.CultureInfo.InstalledUICulture.NumberFormat.Clone();
            nfi.NumberDecimalSeparator = ".";
            MusicVolume = float.Parse(Options.GetString("MusicVolume"), nfi);
            SoundVolume = float.Parse(Options.GetString("SoundVolume"), nfi);
            AmbientVolume = MusicVolume;
            MouseSensivity = int.Parse(Options.GetString("MouseSens"));
            CamSlide = Options.GetString("CamSlide") == "Enabled";
            Selected_Lng = Options.GetString("Language");
        }

        /// <summary>
        /// Takes the window mode, vertical sync, anti-aliasing and shadow settings from Options.
        /// </summary>
        void ApplyDisplayOptions()
        {
            graphics.IsFullScreen = Options.GetString("Fullscreen") == "Enabled";
            graphics.SynchronizeWithVerticalRetrace = Options.GetString("VSync") == "Enabled";
            graphics.PreferMultiSampling = Options.GetString("Anti_Aliasing") == "Enabled";
            NoShadow = Options.GetString("Shadow_Resolution") == "Off";
        }

        protected override void Initialize()
        {
            sunBurnCoreSystem = new SunBurnCoreSystem(Services, Content);
            sceneState = new SceneState();
            sceneInterface = new SceneInterface();
            sceneInterface.CreateDefaultManagers(RenderingSystemType.Forward, true);
            frameBuffers = new FrameBuffers(DetailPreference.High, DetailPreference.Medium);
            sceneInterface.ResourceManager.AssignOwnership(frameBuffers);

            Strings = new StringStorage();
            Strings.Initialize();
            Strings.LoadLanguage("Language\\" + Selected_Lng + "\\Menu");

            c_ = new MouseCursor[] { MouseCursor.Arrow, MouseCursor.Arrow, MouseCursor.Arrow, MouseCursor.Arrow };

            Audio = new AudioSystem(this, this);

            // The logos play through the cut-scene player before anything else is loaded; the
            // player itself joins the components once loading is done.
            CutScene = new Meridian___New_World.Engine.Videos.CutScenePlayer(this, this);
            Logo = new ElderLogo(this, this);
            Components.Add(Logo);

            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            spriteFont = Content.Load<SpriteFont>("Fonts\\Font");
            Black = Content.Load<Texture2D>("Textures\\BlackSquare");

            CutScenePlayer = new VideoPlayer(GraphicsDevice);
            CutScene.Initialize();
            Logo.StartAnim();
        }

        /// <summary>
        /// One part of the start-up per frame, so the loading screen can draw its progress in
        /// between. The last part brings up the main menu.
        /// </summary>
        void LoadNextPart()
        {
            switch (LoadStep)
            {
                case 0:
                    LoadScreen = new Scrn_Loading(this, Strings.GetString("Loading"), this);
                    Components.Add(LoadScreen);
                    LoadScreen.DisplayMenuLoadScreen();
                    break;
                case 1:
                    Players = new Player[5];
                    for (int i = 0; i < Players.Length; i++)
                        Players[i] = new Player();
                    Units = new Unit[1024];
                    WalkableTiles = new int[128, 128];
                    FlyTiles = new int[128, 128];
                    Colors = new byte[128, 128];
                    CurrentConvIDs = new List<string>();
                    CustomBtn = new List<Btn>();
                    CustomHorzBar = new List<CustomProgressBarHorz>();
                    CustomVertBar = new List<CustomProgressBarVert>();
                    CustomImg = new List<CustomImage>();
                    CustomText = new List<CustomLabel>();
                    Override = new Overrider();
                    Override.InitOverriders(this);
                    MapLoad = new MapLoader(this, this);
                    break;
                case 2:
                    Audio.Load(Content);
                    Audio.InitializeMusicLibrary("Music_Menu", 1);
                    Audio.InitializeMusicLibrary("Ambient", 1);
                    Audio.InitializeMusicLibrary("Battle", 1);
                    Audio.InitializeMusicLibrary("Victory", 1);
                    Audio.InitializeMusicLibrary("Defeat", 1);
                    Audio.SetVolume(SoundVolume);
                    Audio.UnMuteAudio(MusicVolume);
                    Audio.UnitResponseOn = Options.GetString("UnitResponse") == "Enabled";
                    Audio.AmbientOn = Options.GetString("Ambience") == "Enabled";
                    Audio.InterfaceOn = Options.GetString("InterfaceSnd") == "Enabled";
                    break;
                case 3:
                    environment = new EnvironmentSettings(this, this);
                    Components.Add(environment);
                    environment.SetEnvironment(EnvType.Menu);
                    modelEffects = new ModelEffectPool(this, this);
                    Components.Add(modelEffects);
                    break;
                case 4:
                    SkyBox = new CustomSkyBox(this, 0, Content);
                    Components.Add(SkyBox);
                    SkyBox.Visible = false;
                    TerrainHnd = new TerrainHandler(this, this);
                    Components.Add(TerrainHnd);
                    TerrainHnd.Enabled = false;
                    // Main draws the ground with the in-game world, under the units' overlays.
                    TerrainHnd.Visible = false;
                    DecorSet = new DecorSet(this, this);
                    Components.Add(DecorSet);
                    // The blank ground of no map yet, which the camera measures itself by: flat
                    // at 2048, the level of a new map in the map editor and of the maps' ground.
                    Array.Fill(TerrainHnd.MapTerrain.TerrainHeightMap.Heights, 2048f);
                    TerrainHnd.MapTerrain.GenerateVertices();
                    GameCam = new GameCamera(this, this, 700);
                    GameCam.InitializeCamera();
                    Components.Add(GameCam);
                    viewFieldR = Content.Load<Texture2D>("Particles\\ViewField\\ViewFieldR");
                    FogOfWar = new Texture2D(GraphicsDevice, 128, 128);
                    WaterAlphaMap = new Texture2D(GraphicsDevice, 128, 128);
                    BlendMap = new Texture2D(GraphicsDevice, 128, 128);
                    break;
                case 5:
                    SFields = new ShardiumFields(this, this);
                    Components.Add(SFields);
                    ThrusterHandler = new ThrusterDrawer(this, this);
                    Components.Add(ThrusterHandler);
                    dropship = new Dropship(this, this);
                    Components.Add(dropship);
                    Projectiles = new AmmoDrawer(this, this);
                    Components.Add(Projectiles);
                    LineProjectiles = new AmmoLineDrawer(this, this);
                    Components.Add(LineProjectiles);
                    break;
                case 6:
                    PEffects = new ParticleEffects(this, this);
                    Components.Add(PEffects);
                    SheetHandler = new SpriteSheet3DHandler(this, this);
                    Components.Add(SheetHandler);
                    Beacons = new BeaconHandler(this, this);
                    Components.Add(Beacons);
                    DeathAnimationHandler = new DeathAnimHandler(this, this);
                    Components.Add(DeathAnimationHandler);
                    Debris = new DebrisHandler(this, this);
                    Components.Add(Debris);
                    uEffects = new UnitEffects(this, this);
                    Components.Add(uEffects);
                    break;
                case 7:
                    bloomPostProcessor = new BloomPostProcessor(this, this);
                    Components.Add(bloomPostProcessor);
                    SheetHandler2D = new SpriteSheet2DHandler(this, this);
                    Components.Add(SheetHandler2D);
                    GUI = new GameGUI(this, this);
                    Components.Add(GUI);
                    GUI.Enabled = false;
                    GUI.Visible = false;
                    CustomGUI = new CustomGUIHnd(this, this);
                    Components.Add(CustomGUI);
                    break;
                case 8:
                    // The scripts hand the interface, camera, dropship, players, audio, beacons
                    // and overrides to Lua, so they come after all of those.
                    Scripts = new MapScripts(this, this);
                    Components.Add(Scripts);
                    Scripts.Enabled = false;
                    CommanderButton = new Commander_Btn(this, this, Vector2.Zero);
                    Components.Add(CommanderButton);
                    CommanderButton.Visible = false;
                    Components.Add(CutScene);
                    CreditsPlayer = new CreditsPlayer(this, this);
                    break;
                case 9:
                    Menu = new MainMenu(this, this);
                    Components.Add(Menu);
                    LoadScreen.HideScrn();
                    LoadScreen.DestroyLoadScrn();
                    Components.Remove(LoadScreen);
                    LoadScreen = null;
                    if (MusicVolume > 0.0f)
                        Audio.PlayMusic("Music_Menu");
                    break;
            }
            LoadStep++;
            if (LoadScreen != null)
                LoadScreen.LoadingPercentage = LoadStep * 10;
        }

        protected override void Update(GameTime gameTime)
        {
            MouseState Ms = Mouse.GetState();
            MX = Ms.X;
            MY = Ms.Y;
            // A press can be taken once: whoever takes it clears CanStillClick, and it comes back
            // when the button is let go. While a building is placed its ghost takes the click
            // every frame (PlaceConstruction), so then it comes back every frame.
            if (Ms.LeftButton == ButtonState.Released || (Scripts != null && Scripts.CurrentlyPlacing > -1))
                CanStillClick = true;
            AmountOfAttackSnd = 0;

            if (Logo.Ended && Menu == null)
                LoadNextPart();

            if (SetCurInt > 0) SetCurInt--;
            if (Delayed > 0) Delayed--;
            if (AfterLoadDelay > 0) AfterLoadDelay--;
            if (AudioDelay > 0) AudioDelay -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;

            // Options are applied a few frames after the Apply button, once its sound and the
            // button animation have run.
            if (ApplyGfxDelay > 0)
            {
                ApplyGfxDelay--;
                if (ApplyGfxDelay == 0)
                    ApplyGraphics();
            }

            if (InGame)
            {
                // The player's cursor comes back once a cut scene or the commander window let go.
                if (SetCur == 0 && SetCurInt == 0)
                {
                    Mouse.SetCursor(c_[CurrentPlayer - 1]);
                    SetCur = 1;
                }

                UpdateSupplies();

                // A new map, a load or a water change asks for the terrain's maps to be made
                // again, the minimap's ground picture with them.
                if (ReActivate)
                {
                    ReActivate = false;
                    UpdateBlendMap();
                    DrawWaterAlphaMap(LvlWaterLevel);
                    GUI.MRender.RenderStaticMiniMap(gameTime);
                    DrawFogMap(false);
                }

                // Ambient music plays between battles; battle music while the player is attacked.
                if (!PausedGame && !ForcedMus && !CreditsOn && AudioDelay <= 0 && MusicVolume > 0)
                {
                    if (Players[CurrentPlayer].UnderAttack && !BattleMus)
                    {
                        BattleMus = true;
                        StartedBattle = true;
                        Audio.PlayMusic("Battle");
                    }
                    if (!Audio.IsMusicPlaying("Battle") && !Audio.IsMusicPlaying("Ambient"))
                    {
                        BattleMus = false;
                        Audio.PlayMusic("Ambient");
                    }
                }
                Audio.UpdateLoopedAmbiences();

                RemoveDeadUnits();

                // The mission clock of the end screens and the achievements runs while the game
                // is not paused.
                if (!PausedGame)
                    GUI.IGMenu.MissionTime += (float)gameTime.ElapsedGameTime.TotalSeconds;

                // The fog follows the player's units: redrawn once one of them moved, was made or
                // placed (Unit and PlaceConstruction set Moved).
                if (Moved)
                {
                    Moved = false;
                    DrawFogMap(false);
                }

                // A deathmatch has no script to end it: the player wins once no other side has a
                // living unit, and loses once the player has none.
                if (IsDeathMatch && !PlayerDefeated && !PlayerHasWon)
                {
                    bool Own = false, Enemy = false;
                    for (int i = 0; i < Units.Length; i++)
                        if (Units[i] != null && Units[i].HP_Current > 0 && Units[i].UnitData.Behavior != UnitBehavior.Neutral)
                        {
                            if (Units[i].Player == CurrentPlayer) Own = true;
                            else Enemy = true;
                        }
                    if (!Own)
                    {
                        PlayerDefeated = true;
                        GUI.IGMenu.ActivateDefeatScreen();
                    }
                    else if (!Enemy)
                    {
                        PlayerHasWon = true;
                        GUI.IGMenu.ActivateVictoryScreen();
                    }
                }
            }

            sceneInterface.Update(gameTime);

            // The components update as XNA updates them: in UpdateOrder, each one only while it
            // is still enabled when its turn comes, so one that a component before it removed and
            // disabled (ClearUnits, a unit that dies) does not run with its slot already empty.
            // MonoGame's own Game.Update would still call it this frame.
            foreach (IUpdateable U in Components.OfType<IUpdateable>().OrderBy(U => U.UpdateOrder).ToList())
                if (U.Enabled)
                    U.Update(gameTime);
        }

        /// <summary>
        /// Applies the saved graphics options: render targets are let go before the back buffer
        /// changes and made again afterwards, and the screens that centre themselves move.
        /// </summary>
        void ApplyGraphics()
        {
            Menu.Options_Graphics_Scrn.DisposeOfRT();
            Menu.Options_Audio_Scrn.DisposeOfRT();
            Menu.Options_Controls_Scrn.DisposeOfRT();
            Menu.SkirmishScrn.DisposeOfRT();
            Menu.CustomGameScrn.DisposeOfRT();
            Menu.LoadWnd.DisposeOfRT();
            CommanderButton.DisposeOfRT();
            GUI.EquipWnd.DisposeOfRT();
            GUI.MRender.DisposeOfRTs();
            GUI.IGMenu.VictoryScrn.DisposeOfRT();
            GUI.IGMenu.DefeatScrn.DisposeOfRT();
            GUI.IGMenu.SaveWnd.DisposeOfRT();
            GUI.IGMenu.LoadWnd.DisposeOfRT();

            graphics.PreferredBackBufferWidth = Convert.ToInt32(Options.GetString("Resolution_X"));
            graphics.PreferredBackBufferHeight = Convert.ToInt32(Options.GetString("Resolution_Y"));
            ApplyDisplayOptions();
            graphics.ApplyChanges();

            Menu.Options_Graphics_Scrn.CreateRT();
            Menu.Options_Audio_Scrn.CreateRT();
            Menu.Options_Controls_Scrn.CreateRT();
            Menu.SkirmishScrn.CreateRT();
            Menu.CustomGameScrn.CreateRT();
            Menu.LoadWnd.CreateRT();
            CommanderButton.CreateRT();
            GUI.EquipWnd.CreateRT();
            GUI.MRender.CreateRTs();
            GUI.IGMenu.VictoryScrn.CreateRT();
            GUI.IGMenu.DefeatScrn.CreateRT();
            GUI.IGMenu.SaveWnd.CreateRT();
            GUI.IGMenu.LoadWnd.CreateRT();

            Menu.SetBtnPositions();
            Menu.Options_Graphics_Scrn.ModifyPos();
            Menu.Options_Audio_Scrn.ModifyPos();
            Menu.Options_Controls_Scrn.ModifyPos();
            Menu.SkirmishScrn.ModifyPos();
            Menu.CustomGameScrn.ModifyPos();
            Menu.LoadWnd.ModifyPos();
            CommanderButton.ModifyPos();
            GUI.EquipWnd.SetBtnPositions();
            GUI.IGMenu.ModifyPos();
            GUI.IGMenu.SaveWnd.ModifyPos();
            GUI.IGMenu.LoadWnd.ModifyPos();

            if (MusicVolume > 0.0f && !InGame && !Audio.IsMusicPlaying("Music_Menu"))
                Audio.PlayMusic("Music_Menu");
        }

        protected override void Draw(GameTime gameTime)
        {
            // The windows that draw through render targets fill them before the frame itself is
            // drawn, outside any open SpriteBatch, in the frames in which their draw shows them:
            // the minimap's units, camera frame and pings and its opening animation, the end
            // screens, the save and load windows while they open or close, and the equip window's
            // unit preview.
            if (InGame)
            {
                GUI.MRender.RenderDynamicMiniMap(gameTime);
                GUI.MRender.RenderAnim();
                if (GUI.IGMenu.VictoryScrn.Display) GUI.IGMenu.VictoryScrn.RenderVictoryScreen();
                if (GUI.IGMenu.DefeatScrn.Display) GUI.IGMenu.DefeatScrn.RenderDefeatScreen();
                if (GUI.IGMenu.SaveWnd.Visible && !GUI.IGMenu.SaveWnd.AnimationFinished) GUI.IGMenu.SaveWnd.RenderSaveWnd();
                if (GUI.IGMenu.LoadWnd.Visible && !GUI.IGMenu.LoadWnd.AnimationFinished) GUI.IGMenu.LoadWnd.RenderLoadWnd();
                if (GUI.EquipWnd.Displaying) GUI.EquipWnd.RenderUnit(gameTime);
            }
            // The main menu's option screens while open, the skirmish and custom game screens and
            // the load window while they open (a closing animation shows the last picture).
            if (Menu != null && Menu.Visible && !InGame && !(CutScene.Played && !CutScene.Ended))
            {
                if (Menu.GameMode == GameModeState.g_GraphOptions) Menu.Options_Graphics_Scrn.RenderGraphOptionsToTarget(gameTime);
                if (Menu.GameMode == GameModeState.g_AudioOptions) Menu.Options_Audio_Scrn.RenderAudioOptionsToTarget(gameTime);
                if (Menu.GameMode == GameModeState.g_ControlOptions) Menu.Options_Controls_Scrn.RenderControlOptionsToTarget(gameTime);
                if (Menu.SkirmishScrn.Enabled && !Menu.SkirmishScrn.AnimationFinished) Menu.SkirmishScrn.RenderSkirmishToTarget(gameTime);
                if (Menu.CustomGameScrn.Enabled && !Menu.CustomGameScrn.AnimationFinished) Menu.CustomGameScrn.RenderCustomGameToTarget(gameTime);
                if (Menu.LoadWnd.Visible && !Menu.LoadWnd.AnimationFinished) Menu.LoadWnd.RenderLoadWnd();
            }
            // The commander window, in game and in the menus, while it is open (its closing
            // animation shows the last picture).
            if (CommanderButton != null && CommanderButton.Visible && CommanderButton.Selected)
                CommanderButton.RenderCmdWndToTarget();
            GraphicsDevice.Clear(Color.Black);

            // The in-game world: sky and scene objects through the game camera, then the ground,
            // then the units' overlays (rally points, markers, selection, shields, vision, and
            // the enemy ranges while a script shows them) over it, before the components draw
            // effects and the interface.
            if (InGame && !(CutScene.Played && !CutScene.Ended))
            {
                sceneState.BeginFrameRendering(GameCam.ViewMatrix, GameCam.ProjectionMatrix, gameTime, environment.CurrentEnv, frameBuffers, true);
                sceneInterface.BeginFrameRendering(sceneState);
                SkyBox.ViewMatrix = GameCam.ViewMatrix;
                SkyBox.ProjectionMatrix = GameCam.ProjectionMatrix;
                SkyBox.CameraPosition = GameCam.Position;
                SkyBox.Render(gameTime, Matrix.Identity);
                sceneInterface.RenderManager.Render();
                sceneInterface.EndFrameRendering();
                sceneState.EndFrameRendering();
                TerrainHnd.Draw(gameTime);
                foreach (Unit U in Units)
                {
                    if (U == null)
                        continue;
                    U.Render();
                    if (DrawNMERanges)
                        U.DrawRanges();
                }
            }

            base.Draw(gameTime);

            // After videos and loads the screen stays black for a few frames.
            if (DisplayBlackDelay > 0)
            {
                DisplayBlackDelay--;
                spriteBatch.Begin();
                spriteBatch.Draw(Black, new Rectangle(0, 0, GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height), Color.White);
                spriteBatch.End();
            }
        }

        /// <summary>
        /// Renders the scene into a render target helper that the caller has begun (the equip
        /// window's unit preview).
        /// </summary>
        public void RenderTarget(RenderTargetHelper Target, GameTime gameTime, bool DrawSky, bool ClearTarget)
        {
            if (ClearTarget)
                GraphicsDevice.Clear(Color.Transparent);
            sceneInterface.BeginFrameRendering(sceneState);
            if (DrawSky)
                SkyBox.Render(gameTime, Matrix.Identity);
            sceneInterface.RenderManager.Render();
            sceneInterface.EndFrameRendering();
        }

        /// <summary>
        /// Tallies each player's supplies from the units on the map: finished units give their
        /// Shardium storage, power and food; every unit uses its power and food. A player whose
        /// power use outruns its power is unpowered, and powered again once it no longer does.
        /// </summary>
        public void UpdateSupplies()
        {
            for (int p = 1; p < Players.Length; p++)
                Players[p].MaxShardiumStorage = Players[p].MaxPower = Players[p].UsedPower = Players[p].MaxFood = Players[p].UsedFood = 0;
            foreach (Unit U in Units)
            {
                if (U == null || U.HP_Current <= 0 || U.Player < 1)
                    continue;
                Player P = Players[U.Player];
                if (U.CompletionPercent == 100)
                {
                    P.MaxShardiumStorage += U.StorageAmount;
                    P.MaxPower += U.SupplyPowa;
                    P.MaxFood += U.SupplyFood;
                }
                P.UsedPower += U.UnitData.PowerReq;
                P.UsedFood += U.UnitData.FoodReq;
            }
            for (int p = 1; p < Players.Length; p++)
            {
                if (Players[p].MaxPower < Players[p].UsedPower && !modelEffects.PlayerUnpowered[p])
                    modelEffects.UnpowerPlayer(p);
                if (Players[p].MaxPower >= Players[p].UsedPower && modelEffects.PlayerUnpowered[p])
                    modelEffects.RepowerPlayer(p);
            }
        }

        /// <summary>
        /// Removes every unit from the game.
        /// </summary>
        public void ClearUnits()
        {
            for (int i = 0; i < Units.Length; i++)
            {
                if (Units[i] != null)
                {
                    // Disposing unloads the unit, which takes its objects out of the scene and
                    // frees its tiles. Disabled first: a unit removed during this frame's update
                    // would otherwise still run it, with its slot already empty.
                    Units[i].Enabled = false;
                    Components.Remove(Units[i]);
                    Units[i].Dispose();
                    Units[i] = null;
                }
            }
        }

        /// <summary>
        /// Units whose hit points ran out die: the player's losses and kills by the player are
        /// counted for the end screens, the unit explodes where it is seen, a building leaves
        /// debris, and the unit leaves the game (disposing frees its tiles).
        /// </summary>
        void RemoveDeadUnits()
        {
            for (int i = 0; i < Units.Length; i++)
            {
                Unit U = Units[i];
                if (U == null || U.HP_Current > 0)
                    continue;
                if (U.UnitData.Behavior != UnitBehavior.Neutral && U.Player == CurrentPlayer)
                    GUI.IGMenu.UnitsLost++;
                else if (U.UnitData.Behavior != UnitBehavior.Neutral && U.LastDamageWasFromPlayer)
                    GUI.IGMenu.EnemiesKilled++;
                if (U.PlayExplode && !U.IsInFog)
                    PEffects.UpdateEffect(U.UnitData.ExplosionParticleFX, U.RealPos);
                if (U.UnitData.UnitSize > 1)
                    Debris.AddDebris(U.RealPos, U.UnitData.UnitSize);
                U.Enabled = false;
                Components.Remove(U);
                U.Dispose();
                Units[i] = null;
                Moved = true;
            }
        }

        /// <summary>
        /// Marks the tiles that ground units cannot enter with 1: cells off the flat ground level
        /// (2048, the level the map editor places on) and cells under decor. Units mark tiles with
        /// their own IDs, which start above UnitCounter's floor of 5, and keep them.
        /// </summary>
        public void UpdateTiles()
        {
            for (int x = 0; x < 128; x++)
            {
                for (int z = 0; z < 128; z++)
                {
                    if (WalkableTiles[x, z] <= 5)
                        WalkableTiles[x, z] = TerrainHnd.MapTerrain.TerrainHeightMap.HeightAtPixel(x, z) != 2048f ? 1 : 0;
                }
            }
            Vector3[] Pos;
            int[] Type, TileX, TileY;
            DecorSet.GetDecorElements(out Pos, out Type, out TileX, out TileY);
            for (int i = 0; i < TileX.Length; i++)
            {
                if (WalkableTiles[TileX[i], TileY[i]] == 0)
                    WalkableTiles[TileX[i], TileY[i]] = 1;
            }
            // A footprint cleared meanwhile (AIObject clears a mine's while it measures paths from
            // it) is marked again, as Unit marks it when placed: a size 5 square without corners.
            foreach (Unit U in Units)
            {
                if (U == null || U.HP_Current <= 0 || U.UnitData.Behavior == UnitBehavior.Airborne)
                    continue;
                int Size = U.UnitData.UnitSize, Half = (Size - 1) / 2;
                for (int x = Math.Max(1, U.PosX - Half); x < Math.Min(128, U.PosX - Half + Size); x++)
                    for (int z = Math.Max(1, U.PosZ - Half); z < Math.Min(128, U.PosZ - Half + Size); z++)
                        if (WalkableTiles[x, z] == 0 && !(Size == 5 && Math.Abs(x - U.PosX) == 2 && Math.Abs(z - U.PosZ) == 2))
                            WalkableTiles[x, z] = U.ThisID;
            }
        }

        /// <summary>
        /// Redraws the fog of war, one texel per tile: tiles within sight of the current player's
        /// units (ViewRange / 3.25 tiles, the range Unit uses for IsInFog) and of the revealers
        /// are clear, the rest dark, or grey while grey fog is on. In minimap mode the whole map
        /// is clear, for the static minimap picture.
        /// </summary>
        public void DrawFogMap(bool MinimapMode)
        {
            Color[] Fog = new Color[128 * 128];
            Color Dark = EnableGreyFog ? Color.Gray : Color.Black;
            for (int i = 0; i < Fog.Length; i++)
                Fog[i] = MinimapMode ? Color.White : Dark;
            if (!MinimapMode)
            {
                for (int i = 0; i < Units.Length; i++)
                {
                    if (Units[i] != null && Units[i].Player == CurrentPlayer && Units[i].UnitData.Behavior != UnitBehavior.Neutral)
                        ClearFog(Fog, Units[i].RealPos.X / 64, Units[i].RealPos.Z / 64, Units[i].ViewRange / 3.25f);
                }
                foreach (Revealer Rev in TerrainHnd.RevHnd.Revealers)
                    ClearFog(Fog, Rev.PosX, Rev.PosZ, Rev.Range / 1.5f);
            }
            FogOfWar.SetData(Fog);
        }

        void ClearFog(Color[] Fog, float TileX, float TileZ, float Range)
        {
            for (int x = Math.Max(0, (int)(TileX - Range)); x <= Math.Min(127, (int)(TileX + Range)); x++)
            {
                for (int z = Math.Max(0, (int)(TileZ - Range)); z <= Math.Min(127, (int)(TileZ + Range)); z++)
                {
                    if ((x - TileX) * (x - TileX) + (z - TileZ) * (z - TileZ) <= Range * Range)
                        Fog[z * 128 + x] = Color.White;
                }
            }
        }

        /// <summary>
        /// Redraws the water alpha map, one texel per tile: tiles whose ground lies below the
        /// water level are water (opaque), the rest clear. -10000 (the map previews) gives no
        /// water.
        /// </summary>
        public void DrawWaterAlphaMap(int WaterLevel)
        {
            LvlWaterLevel = WaterLevel;
            Color[] Alpha = new Color[128 * 128];
            for (int x = 0; x < 128; x++)
            {
                for (int z = 0; z < 128; z++)
                {
                    if (TerrainHnd.MapTerrain.TerrainHeightMap.HeightAtPixel(x, z) < WaterLevel)
                        Alpha[z * 128 + x] = Color.White;
                }
            }
            WaterAlphaMap.SetData(Alpha);
        }

        /// <summary>
        /// Redraws the terrain blend map from the terrain layers in Colors, one texel per tile:
        /// layer 0 red, 1 green, 2 blue, 3 alpha, as the map editor paints its overlay.
        /// </summary>
        public void UpdateBlendMap()
        {
            Color[] Blend = new Color[128 * 128];
            for (int x = 0; x < 128; x++)
            {
                for (int z = 0; z < 128; z++)
                {
                    if (Colors[x, z] == 0) Blend[z * 128 + x] = new Color(255, 0, 0, 0);
                    if (Colors[x, z] == 1) Blend[z * 128 + x] = new Color(0, 255, 0, 0);
                    if (Colors[x, z] == 2) Blend[z * 128 + x] = new Color(0, 0, 255, 0);
                    if (Colors[x, z] == 3) Blend[z * 128 + x] = new Color(0, 0, 0, 255);
                }
            }
            BlendMap.SetData(Blend);
        }

        /// <summary>
        /// Sets the system mouse speed (Windows only; other systems keep their own).
        /// </summary>
        public void MouseSensivityChanged(int Sensivity)
        {
            if (OperatingSystem.IsWindows())
                SystemParametersInfo(SPI_SETMOUSESPEED, 0, (IntPtr)Sensivity, 0);
        }

        public void LOG_BEGIN()
        {
            Log = new StreamWriter(Documents + "/MeridianSaves/Log.txt", true);
        }

        public void WriteToLog(string Line)
        {
            Log.WriteLine(Line);
        }

        public void LOG_END()
        {
            Log.Close();
            Log = null;
        }
    }
}
