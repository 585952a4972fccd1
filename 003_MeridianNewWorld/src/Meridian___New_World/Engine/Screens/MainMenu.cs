/*
 * Drives the title menu as a drawable game component. LoadContent loads textures and a 3D backdrop
 * scene, builds three parallel sets of six buttons, and creates the skirmish, custom game,
 * options, load and OK screens as separate components. Each Update first lets a visible OK dialog
 * swallow all button input. It then moves the camera along a curve and routes clicks using
 * menuState, which picks the active button set, and GameMode, which records the screen shown on
 * top. Draw renders the scene with backdrop and flare sprites, the title, a promo banner that
 * loads a campaign map when pressed, and whichever screens are open or still animating. The static
 * LoadMap loads a map, stores its names, and only then calls PrepareForLoadLevel to reset the
 * shared Main state.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SynapseGaming.LightingSystem.Rendering;
using Meridian___New_World.Engine.GUI;
using Meridian___New_World.Engine.Videos;
using Meridian___New_World.Engine.Elements;


namespace Meridian___New_World.Engine.Screens {

    /// <summary>
    /// Selects which of the three button sets Update reads clicks from, and for m_Main also which
    /// set Draw re-enables each frame.
    /// </summary>
    public enum MenuState { m_Main, m_Single, m_Options, m_Credits }
    /// <summary>
    /// Records which screen sits on top of the buttons. g_None means only buttons are shown, and
    /// the Back handlers branch on this value to decide whether Back closes a screen or returns to
    /// the main set.
    /// </summary>
    public enum GameModeState { g_None, g_Campaign, g_Skirmish, g_CustomGame, g_GraphOptions, g_AudioOptions, g_ControlOptions, g_LoadGame }

    /// <summary>
    /// As a DrawableGameComponent it gets Update and Draw from the game loop only while Enabled and
    /// Visible. Starting a campaign turns both off, which stops all menu input and drawing.
    /// </summary>
    public class MainMenu : Microsoft.Xna.Framework.DrawableGameComponent {

        // Game GUI
        private Main aMain;
        /// <summary>
        /// Slots 0 to 5 are Single Player, Load Game, Options, Achievements, Credits and Exit, and
        /// Update addresses them by these fixed indices.
        /// </summary>
        public GUI_Button[] MainMenu_ButtonSet;
        /// <summary>
        /// Slots are Campaign, Skirmish, Custom Game, Download Maps, a slot labelled "none", and
        /// Back. Slot 5 also acts as Back for the skirmish and custom game screens.
        /// </summary>
        public GUI_Button[] SinglePlayer_ButtonSet;
        /// <summary>
        /// Slots are Graphics, Audio, Controls, a slot labelled "none", Apply and Back. Slot 4 is
        /// shown only while an options screen is open.
        /// </summary>
        private GUI_Button[] Options_ButtonSet;
        public Options_Graphics Options_Graphics_Scrn;
        public Options_Controls Options_Controls_Scrn;
        public Options_Audio Options_Audio_Scrn;
        /// <summary>
        /// Number of buttons per set, set to 6 by LoadContent. Every loop over the sets runs to
        /// this count, while the label arrays and SetBtnPositions assume six.
        /// </summary>
        public int cButtonCount;

        // Menu scene
        public Scene scene;
        /// <summary>
        /// Camera position sampled from the curve each frame. Draw also uses it to scale the ship
        /// flares.
        /// </summary>
        public Vector3 CamPos;
        /// <summary>
        /// End point of the camera path. Update keeps moving the camera until CamPos is within 0.5
        /// units of it.
        /// </summary>
        public Vector3 CamTrg;
        /// <summary>
        /// View and projection are kept in fields because Draw uses them, after Update has set
        /// them, to build a frustum and project flare points.
        /// </summary>
        public Matrix mView;
        public Matrix mProj;
        
        // Subscreens
        public SkirmishScreen SkirmishScrn;
        public CustomGameScreen CustomGameScrn;
        public IntroPlayer Intro;
        private Texture2D Tex;        
        private Texture2D GameTitle;
        private Texture2D SpaceBackdrop;
        private Texture2D SpaceBackdrop_Flare;
        private Texture2D ShipFlare;
        private Texture2D M22_Promo;
        private Texture2D M22_Promo_Lit;

        // Menu variables        
        public MenuState menuState;
        public GameModeState GameMode;
        private byte FadeByte;
        private byte FadeMenu;
        /// <summary>
        /// Set once the camera path has been built in Update. Until then Draw shows neither the
        /// title nor the promo banner.
        /// </summary>
        private bool MenuArrived;
        public GUI_LoadWindow LoadWnd;
        /// <summary>
        /// Camera path in world space, keyed by milliseconds of curve time.
        /// </summary>
        private Curve3D aCurve;
        private GUI_OKWindow OKWnd;
        /// <summary>
        /// Milliseconds travelled along the camera curve, accumulated from clamped frame times.
        /// </summary>
        private float aTime;



        /// <summary>
        /// Only stores Main. Textures, scene and buttons are created in LoadContent, so none of the
        /// button arrays exist before it runs.
        /// </summary>
        public MainMenu(Game game, Main OurMain)
            : base(game) { aMain = OurMain; }



        public override void Initialize() {
            base.Initialize();
        }


        
        /// <summary>
        /// Recomputes button positions for the current viewport: x = width - 330 and y = height -
        /// 6*65 + q*55. At 1920 by 1080 the six buttons sit at x 1590, with y running from 690 to
        /// 965 in 55-pixel steps. All three sets share each position. CreateButtons must have run
        /// first, and each set must hold at least six buttons.
        /// </summary>
        public void SetBtnPositions() {
            // Set perceived button positions
            int cButtonsNow = 6;
            int cScrnWidth = Game.GraphicsDevice.Viewport.Width;
            int cScrnHeight = Game.GraphicsDevice.Viewport.Height;

            for(int q = 0; q < cButtonsNow; q++) {
                MainMenu_ButtonSet[q].Pos = 
                    new Vector2(cScrnWidth - 330, cScrnHeight - cButtonsNow * 65 + (q * 55));
                SinglePlayer_ButtonSet[q].Pos = MainMenu_ButtonSet[q].Pos;
                Options_ButtonSet[q].Pos = MainMenu_ButtonSet[q].Pos;
            }
        }



        /// <summary>
        /// Re-reads the labels after a language change. A label of "none" is what keeps a slot
        /// hidden, because every Show loop skips such buttons, so slot 3 of each set stays hidden.
        /// In the options set, slot 4 receives the Apply text here, whereas CreateButtons leaves it
        /// as "none".
        /// </summary>
        public void SetBtnLanguage() {
            string[] mBTNtext = new string[6] {
                aMain.Strings.GetString("Single_Player"),
                aMain.Strings.GetString("Load_Game"),
                aMain.Strings.GetString("Options"),
                aMain.Strings.GetString("Achievements"),
                aMain.Strings.GetString("Credits"),
                aMain.Strings.GetString("Exit_Game") };

            mBTNtext[3] = "none";
            // The loop runs to cButtonCount, so the six-entry label arrays limit it to at most six
            // buttons.
            for(int x = 0; x < cButtonCount; x++)
                MainMenu_ButtonSet[x].DisplayText = mBTNtext[x];


            mBTNtext = new string[6] {
                aMain.Strings.GetString("Campaign"),
                aMain.Strings.GetString("Skirmish"),
                aMain.Strings.GetString("Custom_Game"),
                aMain.Strings.GetString("DownloadMaps"),
                "none",
                aMain.Strings.GetString("Back") };

            mBTNtext[3] = "none";
            for(int x = 0; x < cButtonCount; x++)
                SinglePlayer_ButtonSet[x].DisplayText = mBTNtext[x];


            mBTNtext = new string[6] {
                aMain.Strings.GetString("Graphics"),
                aMain.Strings.GetString("Audio"),
                aMain.Strings.GetString("Controls"),
                "none",
                aMain.Strings.GetString("Apply"),
                aMain.Strings.GetString("Back") };

            mBTNtext[3] = "none";
            for(int x = 0; x < cButtonCount; x++)
                Options_ButtonSet[x].DisplayText = mBTNtext[x];

        }


        /// <summary>
        /// Creates the three sets and registers every button with Game.Components, so the game loop
        /// updates and draws each one itself. All buttons start hidden; Draw makes the main ones
        /// visible once the camera path exists. Buttons copy this component's UpdateOrder and draw
        /// one step above it, so they appear over the menu scene. A ButtonCount above six overruns
        /// the six-entry label arrays.
        /// </summary>
        public void CreateButtons(int ButtonCount) {
            cButtonCount = ButtonCount;

            // Find screen resolution
            int cScrnWidth = Game.GraphicsDevice.Viewport.Width;
            int cScrnHeight = Game.GraphicsDevice.Viewport.Height;
            string[] mBTNtext = new string[6] {
                aMain.Strings.GetString("Single_Player"),
                aMain.Strings.GetString("Load_Game"),
                aMain.Strings.GetString("Options"),
                aMain.Strings.GetString("Achievements"),
                aMain.Strings.GetString("Credits"),
                aMain.Strings.GetString("Exit_Game") };


            // Create main menu buttons
            MainMenu_ButtonSet = new GUI_Button[ButtonCount];
            mBTNtext[3] = "none";
            for(int q = 0; q < ButtonCount; q++) {
                MainMenu_ButtonSet[q] = new GUI_Button(Game, aMain,
                    new Vector2(cScrnWidth - 330, cScrnHeight - ButtonCount * 65 + (q * 55)));
                MainMenu_ButtonSet[q].UpdateOrder = UpdateOrder;
                MainMenu_ButtonSet[q].DrawOrder = DrawOrder + 1;
                Game.Components.Add(MainMenu_ButtonSet[q]);
                MainMenu_ButtonSet[q].Hide();
                MainMenu_ButtonSet[q].DisplayText = mBTNtext[q];                
            }
            
            // Create single player buttons
            mBTNtext = new string[6] {
                aMain.Strings.GetString("Campaign"),
                aMain.Strings.GetString("Skirmish"),
                aMain.Strings.GetString("Custom_Game"),
                aMain.Strings.GetString("DownloadMaps"),
                "none",
                aMain.Strings.GetString("Back") };

            mBTNtext[3] = "none";
            SinglePlayer_ButtonSet = new GUI_Button[ButtonCount];
            for(int q = 0; q < ButtonCount; q++) {
                // The submenu sets reuse the main set's positions, so switching sets swaps the
                // labels in place on screen.
                SinglePlayer_ButtonSet[q] = new GUI_Button(Game, aMain, 
                    MainMenu_ButtonSet[q].Pos);
                SinglePlayer_ButtonSet[q].UpdateOrder = UpdateOrder;
                SinglePlayer_ButtonSet[q].DrawOrder = DrawOrder + 1;
                Game.Components.Add(SinglePlayer_ButtonSet[q]);
                SinglePlayer_ButtonSet[q].Hide();
                SinglePlayer_ButtonSet[q].DisplayText = mBTNtext[q];                
            }


            // Create options buttons
            mBTNtext = new string[6] {
                aMain.Strings.GetString("Graphics"),
                aMain.Strings.GetString("Audio"),
                aMain.Strings.GetString("Controls"),
                "none",
                "none",
                aMain.Strings.GetString("Back") };

            mBTNtext[3] = "none";
            Options_ButtonSet = new GUI_Button[ButtonCount];
            for(int q = 0; q < ButtonCount; q++) {
                Options_ButtonSet[q] = new GUI_Button(Game, aMain,
                    MainMenu_ButtonSet[q].Pos);
                Options_ButtonSet[q].UpdateOrder = UpdateOrder;
                Options_ButtonSet[q].DrawOrder = DrawOrder + 1;
                Game.Components.Add(Options_ButtonSet[q]);
                Options_ButtonSet[q].Hide();
                Options_ButtonSet[q].DisplayText = mBTNtext[q];                
            }

        }

        
        /// <summary>
        /// Loads the art and the intro player, then loads the backdrop scene and submits it for
        /// rendering. It then creates the buttons and every screen and dialog as separate game
        /// components, each initialised before being added.
        /// </summary>
        protected override void LoadContent() {
            
            Tex = Game.Content.Load<Texture2D>("Textures\\Square");
            GameTitle = Game.Content.Load<Texture2D>("Textures\\GUI\\Title");
            SpaceBackdrop = Game.Content.Load<Texture2D>("Models\\Menu\\MenuBck");
            SpaceBackdrop_Flare = Game.Content.Load<Texture2D>("Models\\Menu\\MenuFlare");
            ShipFlare = Game.Content.Load<Texture2D>("Models\\Menu\\Flare");
            M22_Promo = Game.Content.Load<Texture2D>("Textures\\S22_Promo");
            M22_Promo_Lit = Game.Content.Load<Texture2D>("Textures\\S22_Promo_Lit");
            Intro = new IntroPlayer(Game, aMain);
            Intro.Initialize();
            Game.Components.Add(Intro);
            
            // Load the curve for the camera
            aCurve = new Curve3D();
            aCurve.InitCurves();
            menuState = MenuState.m_Main;
            GameMode = GameModeState.g_None;

            // Load scene
            scene = Game.Content.Load<Scene>("Scenes\\Menu");
            // Submitting registers the scene for rendering. Both campaign paths later take it out
            // again with sceneInterface.Remove before leaving the menu.
            aMain.sceneInterface.Submit(scene);

            // Create the buttons
            CreateButtons(6);
            MenuArrived = false;
            
            // Reset alpha to black
            FadeByte = 255;
            // Draw overwrites FadeMenu with 255 every frame once the menu has arrived, so buttons
            // and title appear at full alpha.
            FadeMenu = 0;
            
            SkirmishScrn = new SkirmishScreen(Game, aMain);
            SkirmishScrn.Initialize();
            Game.Components.Add(SkirmishScrn);

            CustomGameScrn = new CustomGameScreen(Game, aMain);
            CustomGameScrn.Initialize();
            Game.Components.Add(CustomGameScrn);

            Options_Graphics_Scrn = new Options_Graphics(Game, aMain);
            Options_Graphics_Scrn.Initialize();
            Game.Components.Add(Options_Graphics_Scrn);

            Options_Audio_Scrn = new Options_Audio(Game, aMain);
            Options_Audio_Scrn.Initialize();
            Game.Components.Add(Options_Audio_Scrn);

            Options_Controls_Scrn = new Options_Controls(Game, aMain);
            Options_Controls_Scrn.Initialize();
            Game.Components.Add(Options_Controls_Scrn);

            // Visual stuff
            LoadWnd = new GUI_LoadWindow(Game, aMain, new Vector2((Game.GraphicsDevice.Viewport.Width / 2) - 400, (Game.GraphicsDevice.Viewport.Height / 2) - 229));
            LoadWnd.Initialize();
            LoadWnd.Visible = false;
            Game.Components.Add(LoadWnd);

            // Visual stuff
            OKWnd = new GUI_OKWindow(Game, aMain, new Vector2((Game.GraphicsDevice.Viewport.Width / 2) - 325, (Game.GraphicsDevice.Viewport.Height / 2) - 50));
            OKWnd.Initialize();
            OKWnd.Visible = false;
            // Starts hidden. Update treats its Visible flag as a lock on all menu buttons.
            Game.Components.Add(OKWnd);


            // Setup camera properties
            mProj = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(60), Game.GraphicsDevice.Viewport.AspectRatio, 2, 10000);
            
            base.LoadContent();
        }



        /// <summary>
        /// Replaces the camera curve with a two-point path from z 300 to z -150 at x -8, y 8,
        /// reached after 70000 ms of curve time. CamTrg is also the stop condition that Update
        /// tests.
        /// </summary>
        public void BuildPath() {
            aCurve.ClearCurves();
            float TotalTime = 0;
            CamPos = new Vector3( -8, 8, 300);
            CamTrg = new Vector3( -8, 8, -150);
            aCurve.AddPoint(CamPos, TotalTime);
            TotalTime += 70000;            
            aCurve.AddPoint(CamTrg, TotalTime);
            aCurve.SetTangents();
        }


        /// <summary>
        /// Advances the curve clock by the frame time, capped at 400 ms, and samples the curve at
        /// the new time. The cap stops one long frame from jumping the camera: a 2000 ms stall
        /// advances aTime by only 400 ms.
        /// </summary>
        private Vector3 GetCurveMovement(GameTime gameTime) {
            float cTime = (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            if(cTime > 400.00f) cTime = 400.00f;
            aTime += cTime;
            Vector3 Temp = aCurve.GetPointOnCurve(aTime);
            return Temp;
        }
        

        /// <summary>
        /// Shows the OK window. While it is visible, Update clears and ignores every menu button.
        /// </summary>
        public void DisplayEarlyAccessMessage() {
            OKWnd.ChangeText(
"Thank you for playing the Early Access version of Meridian! Be sure to\ncheck back often as I'm updating the game with more content soon!");

            OKWnd.Display();
        }


        /// <summary>
        /// Runs once per frame in this order: the dialog check, the bloom toggle, first-arrival
        /// setup, camera movement, then three click blocks for the main, single-player and options
        /// sets. The blocks are plain ifs in sequence, so after one switches menuState, the next
        /// block runs in the same call with the new state. This is why the switching handlers also
        /// set Delay on the submenu button at the same position.
        /// </summary>
        public override void Update(GameTime gameTime) {
            float cTime = (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            
            // When OK dialog pops up, restrict all buttons
            if(OKWnd.Visible) {
                // The dialog is updated here directly. The return below skips the camera and every
                // click handler for this frame.
                OKWnd.Update(gameTime);
                // Clearing Clicked on every frame the dialog is open discards any press that lands
                // while it is shown, so nothing fires once it closes.
                for(int i = 0; i < cButtonCount; i++) {
                    MainMenu_ButtonSet[i].PointedAt = false;
                    SinglePlayer_ButtonSet[i].PointedAt = false;
                    Options_ButtonSet[i].PointedAt = false;
                    MainMenu_ButtonSet[i].Clicked = false;
                    SinglePlayer_ButtonSet[i].Clicked = false;
                    Options_ButtonSet[i].Clicked = false;
                }
                return;
            }


            aMain.bloomPostProcessor.Visible = false;
            if((aMain.bloomPostProcessor != null) && !aMain.bloomPostProcessor.Visible) {
                // Bloom is shown only when the option string is exactly "Enabled"; any other value
                // leaves it hidden for this frame.
                if(aMain.Options.GetString("PostProcessing") == "Enabled") {
                    aMain.bloomPostProcessor.Visible = true;
                }
            }

    
            // Enable & disable mouse visibility
            if(!aMain.CommanderButton.Visible) {
                BuildPath();
                MenuArrived = true;
                aMain.IsMouseVisible = true;
                aMain.CommanderButton.Visible = true;
                aMain.CommanderButton.CheckCommander();
            }

            // Update camera position
            if(Utility.Distance(CamTrg, CamPos) > 0.5f) {
                CamPos = GetCurveMovement(gameTime);                
                mView = Matrix.CreateLookAt(CamPos + CamTrg, CamPos, Vector3.Up);
            }       
            

            // If the main menu is active..
            if(aMain.CanStillClick && menuState == MenuState.m_Main) {

                // Single player
                if(MainMenu_ButtonSet[0].Clicked) {
                    // Each handler clears Clicked by hand so a press fires once, and clears
                    // PointedAt so the hidden button does not keep its hover state.
                    MainMenu_ButtonSet[0].PointedAt = false;
                    // Campaign sits where Single Player was, and the single-player block below
                    // runs in this same Update with menuState already m_Single. Campaign is
                    // therefore delayed too, so one press cannot open the campaign.
                    SinglePlayer_ButtonSet[0].Delay = 30;
                    MainMenu_ButtonSet[0].Delay = 30;
                    MainMenu_ButtonSet[0].Clicked = false;
                    for(int i = 0; i < cButtonCount; i++) {
                        // Slots labelled "none" are skipped, which keeps Download Maps and the
                        // blank slot hidden.
                        if(SinglePlayer_ButtonSet[i].DisplayText != "none")
                            SinglePlayer_ButtonSet[i].Show();
                    }
                    for(int i = 0; i < cButtonCount; i++)
                        MainMenu_ButtonSet[i].Hide();
                    menuState = MenuState.m_Single;
                }


                // Load Game
                if(MainMenu_ButtonSet[1].Clicked) {
                    MainMenu_ButtonSet[1].PointedAt = false;
                    MainMenu_ButtonSet[1].Delay = 30;
                    MainMenu_ButtonSet[1].Clicked = false;
                    for(int i = 0; i < cButtonCount; i++)
                        MainMenu_ButtonSet[i].Hide();
                    // Load Game keeps menuState at m_Main. Setting GameMode to g_LoadGame stops
                    // Draw from re-enabling the main buttons and makes it draw LoadWnd.
                    LoadWnd.Display();
                    GameMode = GameModeState.g_LoadGame;
                }


                // Options
                if(MainMenu_ButtonSet[2].Clicked) {
                    MainMenu_ButtonSet[2].PointedAt = false;
                    // Controls occupies the same slot in the options set, and the options block
                    // runs later in this Update, so it gets the same delay.
                    Options_ButtonSet[2].Delay = 30;
                    MainMenu_ButtonSet[2].Delay = 30;
                    MainMenu_ButtonSet[2].Clicked = false;
                    for(int i = 0; i < cButtonCount; i++) {
                        if(Options_ButtonSet[i].DisplayText != "none")
                            Options_ButtonSet[i].Show();
                    }
                    for(int i = 0; i < cButtonCount; i++)
                        MainMenu_ButtonSet[i].Hide();
                    menuState = MenuState.m_Options;
                }


                // Achievements
                if(MainMenu_ButtonSet[3].Clicked) {
                    // Slot 3 is labelled "none" and is never shown, so this handler only clears
                    // state.
                    MainMenu_ButtonSet[3].PointedAt = false;
                    MainMenu_ButtonSet[3].Delay = 30;
                    MainMenu_ButtonSet[3].Clicked = false;                    
                }


                // Credits
                if(MainMenu_ButtonSet[4].Clicked) {
                    MainMenu_ButtonSet[4].PointedAt = false;
                    MainMenu_ButtonSet[4].Delay = 30;
                    MainMenu_ButtonSet[4].Clicked = false;
                    // Starts the credits animation, silences music and hides the menu, including
                    // the commander button. That hidden button is what makes the arrival branch
                    // above run again afterwards.
                    aMain.CutScene.StartAnim("Credits", false);
                    aMain.Audio.StopAllMusic();
                    for(int i = 0; i < cButtonCount; i++)
                        MainMenu_ButtonSet[i].Hide();
                    aMain.CommanderButton.Hide();
                }

                // Quit Game
                if(MainMenu_ButtonSet[5].Clicked) {
                    // Exits at once, with no confirmation.
                    Game.Exit();
                }

            }



            // Handle single player submenu            
            if(aMain.CanStillClick) {
                if(menuState == MenuState.m_Single) {

                    // Campaign
                    if(SinglePlayer_ButtonSet[0].Clicked) {
                        // Leaving for the campaign removes the menu scene from rendering, fully
                        // resets scripts and starts the intro animation. This component then
                        // disables itself, so neither its Update nor its Draw runs until something
                        // re-enables it.
                        SinglePlayer_ButtonSet[0].Delay = 30;
                        SinglePlayer_ButtonSet[0].Clicked = false;
                        SinglePlayer_ButtonSet[0].PointedAt = false;
                        GameMode = GameModeState.g_Campaign;

                        aMain.sceneInterface.Remove(scene);
                        aMain.Scripts.ResetScriptsEntirely();
                        scene = null;
                        Intro.StartAnim();
                        // Music is stopped only when its volume is above zero.
                        if(aMain.MusicVolume > 0) aMain.Audio.StopMusic("Music_Menu");
                        aMain.IsMouseVisible = false;
                        // The loop stops one short to leave slot 5, which is then made invisible
                        // directly instead of through Hide.
                        for(int i = 0; i < cButtonCount - 1; i++)
                            SinglePlayer_ButtonSet[i].Hide();
                        SinglePlayer_ButtonSet[5].Visible = false;
                        Enabled = false;
                        Visible = false;
                    }



                    // Skirmish
                    if(SinglePlayer_ButtonSet[1].Clicked) {
                        SinglePlayer_ButtonSet[1].Delay = 30;
                        SinglePlayer_ButtonSet[1].Clicked = false;
                        SinglePlayer_ButtonSet[1].PointedAt = false;
                        GameMode = GameModeState.g_Skirmish;
                        // The Back slot stays visible while the skirmish screen is open, because
                        // the hide loop stops before index 5.
                        SkirmishScrn.DisplaySkirmishScrn();
                        for(int i = 0; i < cButtonCount - 1; i++)
                            SinglePlayer_ButtonSet[i].Hide();
                    }
                    
                                 

                    // Custom Game
                    if(SinglePlayer_ButtonSet[2].Clicked) {
                        SinglePlayer_ButtonSet[2].Delay = 30;
                        SinglePlayer_ButtonSet[2].Clicked = false;
                        SinglePlayer_ButtonSet[2].PointedAt = false;
                        GameMode = GameModeState.g_CustomGame;
                        CustomGameScrn.DisplayCustomGameScrn();
                        for(int i = 0; i < cButtonCount - 1; i++)
                            SinglePlayer_ButtonSet[i].Hide();
                    }


                    // Download Maps
                    if(SinglePlayer_ButtonSet[3].Clicked) {
                        // Download Maps is labelled "none" and is never shown, so this handler
                        // only clears state.
                        SinglePlayer_ButtonSet[3].PointedAt = false;
                        SinglePlayer_ButtonSet[3].Delay = 30;
                        SinglePlayer_ButtonSet[3].Clicked = false;
                    }

                    
                    // Go back if no other menu is open
                    if(SinglePlayer_ButtonSet[5].Clicked) {
                        // The g_None test comes first, and the later branches set GameMode to
                        // g_None only after it has been checked. One Back press therefore closes a
                        // screen without also returning to the main set.
                        if(GameMode == GameModeState.g_None) {
                            SinglePlayer_ButtonSet[5].Delay = 30;
                            // Exit sits at the same screen position and would otherwise take the same press.
                            MainMenu_ButtonSet[5].Delay = 30;
                            SinglePlayer_ButtonSet[5].Clicked = false;
                            SinglePlayer_ButtonSet[5].PointedAt = false;
                            for(int i = 0; i < cButtonCount; i++)
                                SinglePlayer_ButtonSet[i].Hide();
                            for(int i = 0; i < cButtonCount; i++) {
                                if(MainMenu_ButtonSet[i].DisplayText != "none")
                                    MainMenu_ButtonSet[i].Show();
                            }
                            menuState = MenuState.m_Main;
                        }
                        if(GameMode == GameModeState.g_Skirmish) {
                            SinglePlayer_ButtonSet[5].Delay = 30;
                            SinglePlayer_ButtonSet[5].Clicked = false;
                            SinglePlayer_ButtonSet[5].PointedAt = false;
                            GameMode = GameModeState.g_None;
                            SkirmishScrn.DisableSkirmishScrn();
                            // Only slots 0 to 4 are re-shown, because Back is already visible.
                            for(int i = 0; i < cButtonCount - 1; i++) {
                                if(SinglePlayer_ButtonSet[i].DisplayText != "none")
                                    SinglePlayer_ButtonSet[i].Show();
                            }
                        }
                        if(GameMode == GameModeState.g_CustomGame) {
                            SinglePlayer_ButtonSet[5].Delay = 30;
                            SinglePlayer_ButtonSet[5].Clicked = false;
                            SinglePlayer_ButtonSet[5].PointedAt = false;
                            GameMode = GameModeState.g_None;
                            CustomGameScrn.DisableCustomGameScrn();
                            for(int i = 0; i < cButtonCount - 1; i++) {
                                if(SinglePlayer_ButtonSet[i].DisplayText != "none")
                                    SinglePlayer_ButtonSet[i].Show();
                            }
                        }
                    }

                }
            }



            // If options menu is active..
            if(aMain.CanStillClick) {
                if(menuState == MenuState.m_Options) {

                    // Graphical options
                    if(Options_ButtonSet[0].Clicked) {
                        Options_ButtonSet[0].Delay = 30;
                        Options_ButtonSet[0].Clicked = false;
                        Options_ButtonSet[0].PointedAt = false;
                        // Subtracting 2 hides slots 0 to 3 and leaves Apply and Back in place
                        // while an options screen is open.
                        for(int i = 0; i < cButtonCount - 2; i++)
                            Options_ButtonSet[i].Hide();

                        // Slot 4 carries "none" while no options screen is open, so its Apply text
                        // is restored before Show.
                        Options_ButtonSet[4].DisplayText = aMain.Strings.GetString("Apply");
                        Options_ButtonSet[4].Show();
                        GameMode = GameModeState.g_GraphOptions;
                        Options_Graphics_Scrn.DisplayScrn();
                    }


                    // Sound & Music options
                    if(Options_ButtonSet[1].Clicked) {
                        Options_ButtonSet[1].Delay = 30;
                        Options_ButtonSet[1].Clicked = false;
                        Options_ButtonSet[1].PointedAt = false;
                        for(int i = 0; i < cButtonCount - 2; i++)
                            Options_ButtonSet[i].Hide();

                        Options_ButtonSet[4].DisplayText = aMain.Strings.GetString("Apply");
                        Options_ButtonSet[4].Show();
                        GameMode = GameModeState.g_AudioOptions;
                        Options_Audio_Scrn.DisplayScrn();
                    }


                    // Controls
                    if(Options_ButtonSet[2].Clicked) {
                        Options_ButtonSet[2].Delay = 30;
                        Options_ButtonSet[2].Clicked = false;
                        Options_ButtonSet[2].PointedAt = false;
                        for(int i = 0; i < cButtonCount - 2; i++)
                            Options_ButtonSet[i].Hide();

                        Options_ButtonSet[4].DisplayText = aMain.Strings.GetString("Apply");
                        Options_ButtonSet[4].Show();
                        GameMode = GameModeState.g_ControlOptions;
                        Options_Controls_Scrn.DisplayScrn();
                    }


                    // Go back if no other menu is open
                    if(Options_ButtonSet[5].Clicked) {
                        // Back is handled in two blocks. This one runs first and acts only for
                        // g_None. The later block resets GameMode to g_None only after this test
                        // has passed, so one press inside an options screen closes it without also
                        // leaving the options set.
                        if(GameMode == GameModeState.g_None) {
                            Options_ButtonSet[5].Delay = 30;
                            // Exit sits at the same screen position and would otherwise take the same press.
                            MainMenu_ButtonSet[5].Delay = 30;
                            Options_ButtonSet[5].Clicked = false;
                            Options_ButtonSet[5].PointedAt = false;
                            for(int i = 0; i < cButtonCount; i++)
                                Options_ButtonSet[i].Hide();
                            for(int i = 0; i < cButtonCount; i++) {
                                if(MainMenu_ButtonSet[i].DisplayText != "none")
                                    MainMenu_ButtonSet[i].Show();
                            }
                            menuState = MenuState.m_Main;
                        }
                    }


                    // Apply graphical options
                    if(Options_ButtonSet[4].Clicked) {
                        // Apply acts according to which options screen is open. With none open,
                        // slot 4 is hidden.
                        if(GameMode == GameModeState.g_GraphOptions) {
                            Options_ButtonSet[4].Delay = 30;
                            Options_ButtonSet[4].Clicked = false;
                            Options_ButtonSet[4].PointedAt = false;
                            // Passes true, where the audio and controls paths pass false. Sleep
                            // then stalls the game thread for half a second.
                            Options_Graphics_Scrn.SaveOptions(true);
                            System.Threading.Thread.Sleep(500);
                            // Music is stopped only when the saved Fullscreen option differs from
                            // the device's current state: fullscreen now with the option Disabled,
                            // or windowed with it Enabled.
                            if(aMain.MusicVolume > 0) {
                                if(GraphicsDevice.PresentationParameters.IsFullScreen && aMain.Options.GetString("Fullscreen") == "Disabled")
                                    aMain.Audio.StopMusic("Music_Menu");
                                if(!GraphicsDevice.PresentationParameters.IsFullScreen && aMain.Options.GetString("Fullscreen") == "Enabled")
                                    aMain.Audio.StopMusic("Music_Menu");
                            }
                            aMain.ApplyGfxDelay = 10;
                        }
                        if(GameMode == GameModeState.g_AudioOptions) {
                            Options_ButtonSet[4].Delay = 30;
                            Options_ButtonSet[4].Clicked = false;
                            Options_ButtonSet[4].PointedAt = false;

                            // Apply preferred sound language
                            aMain.Selected_Lng = Options_Audio_Scrn.Lang_DropDown.DisplayText;
                            aMain.Options.SetString("Language", aMain.Selected_Lng);
                            aMain.Strings.LoadLanguage("Language\\" + aMain.Selected_Lng + "\\Menu");
                            aMain.GUI.IGMenu.VictoryScrn.Lng.LoadLanguage("Language\\" + aMain.Selected_Lng + "\\Stats");
                            aMain.GUI.IGMenu.DefeatScrn.Lng.LoadLanguage("Language\\" + aMain.Selected_Lng + "\\Stats");
                            SkirmishScrn.ApplyLng();
                            // Relabels all three button sets from the strings just loaded.
                            SetBtnLanguage();

                            // Save the options
                            Options_Graphics_Scrn.SaveOptions(false);
                            System.Threading.Thread.Sleep(500);
                        }
                        if(GameMode == GameModeState.g_ControlOptions) {
                            Options_ButtonSet[4].Delay = 30;
                            Options_ButtonSet[4].Clicked = false;
                            Options_ButtonSet[4].PointedAt = false;
                            // Same save call as the audio path. Mouse sensitivity and camera
                            // sliding are applied only when Back is pressed below.
                            Options_Graphics_Scrn.SaveOptions(false);
                            System.Threading.Thread.Sleep(500);
                        }
                    }


                    // Go back if another menu is open
                    if(Options_ButtonSet[5].Clicked) {
                        // Closing an options screen re-shows slots 0 to 4 that are not "none",
                        // then relabels slot 4 to "none" and hides it, so Apply disappears along
                        // with the screen.
                        if(GameMode == GameModeState.g_GraphOptions) {
                            Options_ButtonSet[5].Delay = 30;
                            Options_ButtonSet[5].Clicked = false;
                            Options_ButtonSet[5].PointedAt = false;
                            GameMode = GameModeState.g_None;
                            Options_Graphics_Scrn.DisableScrn();
                            for(int i = 0; i < cButtonCount - 1; i++) {
                                if(Options_ButtonSet[i].DisplayText != "none")
                                    Options_ButtonSet[i].Show();
                            }
                            Options_ButtonSet[4].DisplayText = "none";
                            Options_ButtonSet[4].Hide();
                        }
                        if(GameMode == GameModeState.g_AudioOptions) {
                            Options_ButtonSet[5].Delay = 30;
                            Options_ButtonSet[5].Clicked = false;
                            Options_ButtonSet[5].PointedAt = false;
                            GameMode = GameModeState.g_None;
                            Options_Audio_Scrn.DisableScrn();
                            for(int i = 0; i < cButtonCount - 1; i++) {
                                if(Options_ButtonSet[i].DisplayText != "none")
                                    Options_ButtonSet[i].Show();
                            }

                            // Apply audio settings
                            System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.InstalledUICulture;
                            System.Globalization.NumberFormatInfo nfi = (System.Globalization.NumberFormatInfo)ci.NumberFormat.Clone();
                            nfi.NumberDecimalSeparator = ".";

                            aMain.MusicVolume = float.Parse(aMain.Options.GetString("MusicVolume"), nfi);
                            aMain.SoundVolume = float.Parse(aMain.Options.GetString("SoundVolume"), nfi);
                            aMain.Audio.SetVolume(aMain.SoundVolume);
                            aMain.Audio.UnMuteAudio(aMain.MusicVolume);

                            // Each flag changes only for the exact strings "Enabled" or
                            // "Disabled"; any other stored value leaves it as it was.
                            if(aMain.Options.GetString("UnitResponse") == "Enabled") { aMain.Audio.UnitResponseOn = true; }
                            if(aMain.Options.GetString("UnitResponse") == "Disabled") { aMain.Audio.UnitResponseOn = false; }
                            if(aMain.Options.GetString("Ambience") == "Enabled") { aMain.Audio.AmbientOn = true; }
                            if(aMain.Options.GetString("Ambience") == "Disabled") { aMain.Audio.AmbientOn = false; }
                            if(aMain.Options.GetString("InterfaceSnd") == "Enabled") { aMain.Audio.InterfaceOn = true; }
                            if(aMain.Options.GetString("InterfaceSnd") == "Disabled") { aMain.Audio.InterfaceOn = false; }

                            Options_ButtonSet[4].DisplayText = "none";
                            Options_ButtonSet[4].Hide();
                        }
                        if(GameMode == GameModeState.g_ControlOptions) {
                            Options_ButtonSet[5].Delay = 30;
                            Options_ButtonSet[5].Clicked = false;
                            Options_ButtonSet[5].PointedAt = false;
                            GameMode = GameModeState.g_None;
                            Options_Controls_Scrn.DisableScrn();
                            for(int i = 0; i < cButtonCount - 1; i++) {
                                if(Options_ButtonSet[i].DisplayText != "none")
                                    Options_ButtonSet[i].Show();
                            }

                            // int.Parse throws on a stored value that is not an integer.
                            aMain.MouseSensivity = int.Parse(aMain.Options.GetString("MouseSens"));
                            aMain.MouseSensivityChanged(aMain.MouseSensivity);

                            // Camera sliding defaults to off and turns on only for the exact
                            // string "Enabled".
                            aMain.CamSlide = false;
                            if(aMain.Options.GetString("CamSlide") == "Enabled") { aMain.CamSlide = true; }
                            
                            Options_ButtonSet[4].DisplayText = "none";
                            Options_ButtonSet[4].Hide();
                        }
                    }

                }
            }
            
            base.Update(gameTime);
        }


        // Load a new map
        public static void PrepareForLoadLevel(Main aMain) {
            
            // Prepare the game
            aMain.Audio.SetVol = 1.00f;
            // Returns the shared game state to an in-game starting point before a level begins.
            // GUI panels, camera, projectiles, script flags, and players 1 to 4 with their AI data
            // are cleared, and InGame is set. LoadMap calls this after loading the map and storing
            // its names, which are read below.
            aMain.GUI.Placement.ResetBuildRestrict();
            aMain.DeathAnimationHandler.ClearDeathAnims();
            aMain.GUI.EnableBtnCancel = false;
            aMain.GUI.EnableBtnSell = false;
            aMain.SupressVoiceMsg = false;
            aMain.TerrainHnd.SPlane.Area = 0;
            aMain.GUI.Log.ClearLog();
            aMain.GUI.Mission.ClearMissions();
            aMain.GUI.Script_DisplayText = "-";
            aMain.GUI.DAlpha = 255;
            aMain.DrawNMERanges = false;
            aMain.SelVisible = true;
            aMain.CustomGUI.HideTimer();
            aMain.GameCam.UnfollowUnit();
            aMain.GameCam.ResetCamBounds();
            aMain.Beacons.RemoveAllBeacons();
            aMain.PausedGame = false;
            aMain.GUI.Conv.ClearConversation();
            aMain.GUI.MRender.MapDisabled = false;
            aMain.Projectiles.ClearAmmos();
            aMain.LineProjectiles.ClearAmmos();
            if(aMain.Options.GetString("UnitResponse") == "Enabled") { aMain.Audio.UnitResponseOn = true; }
            if(aMain.Options.GetString("UnitResponse") == "Disabled") { aMain.Audio.UnitResponseOn = false; }
            // On a load not started by the scripts, stats are reset and the current map becomes
            // the restart target; a script-driven load keeps the earlier target. The flag is then
            // cleared, so the next load counts as external unless it is set again.
            if(!aMain.Scripts.InternalMapLoad) {
                aMain.GUI.IGMenu.ResetStats();
                aMain.GUI.IGMenu.OriginalRestartName = aMain.CurrentMapName;
                aMain.GUI.IGMenu.OriginalStrippedName = aMain.CurrentMapStripped;
            }
            aMain.GUI.IGMenu.CustomMenuTxt = "-";
            aMain.GUI.IGMenu.CustomQuitLvl = "-";
            aMain.GUI.IGMenu.CustomQuitLvlStripped = "-";
            aMain.Scripts.InternalMapLoad = false;
            aMain.ForcedMus = false;
            aMain.GUI.IGMenu.NextLvl = " ";
            aMain.GameCam.CanScroll = true;
            aMain.GameCam.StopSmoothPan();
            aMain.GUI.MRender.RemoveMissionPing();
            aMain.GUI.ResetResourcePos();
            aMain.GUI.EquipWnd.MarkedWep = -1;
            aMain.TerrainHnd.RevHnd.ClearRevealers();
            aMain.PauseUnitBehavior = false;
            aMain.PauseWeaponBehavior = false;
            aMain.PauseParticleBehavior = false;
            aMain.CustomGUI.Hidden = false;
            aMain.CustomGUI.ClearObjects();
            aMain.TerrainHnd.CanGiveOrders = true;
            aMain.TerrainHnd.DisableSelection = false;
            aMain.Debris.ClearDebris();
            aMain.GUI.Placement.HideAllPlaceable();
            aMain.Scripts.RemoveLoadedStrFile();
            aMain.IsMouseVisible = true;
            aMain.ForcedMus = false;
            aMain.BattleMus = false;
            aMain.StartedBattle = false;
            aMain.Audio.StopAllMusic();
            aMain.PlayerDefeated = false;
            aMain.PlayerHasWon = false;
            aMain.InGame = true;
            // Switches to the in-game string set for the selected language.
            aMain.Strings.LoadLanguage("Language\\" + aMain.Selected_Lng + "\\InGame");
            aMain.dropship.DropShipOn = false;
            aMain.dropship.TakingOff = false;
            aMain.dropship.ClearTransports();

            // Reset players
            for(int i = 1; i <= 4; i++) { aMain.Players[i].Control = ControlType.ct_Disabled; }
            aMain.CommanderButton.CurrentNrg = 100;
            aMain.TerrainHnd.Enabled = true;
            aMain.TerrainHnd.WaterEnabled = false;

            // Prepare scripts
            aMain.Scripts.Enabled = true;
            aMain.ReActivate = true;
            aMain.GUI.AUnitIsSelected = false;
            aMain.GUI.CCard.LoadToolTips();
            aMain.GUI.CCard.SetUnitToolTips();
            aMain.GUI.CCard.Deselect();
            aMain.GUI.SelID = -1;
            aMain.GUI.EquipWnd.LoadUpToolTips();
            aMain.GUI.LoadUpToolTips();
            aMain.GUI.Enabled = true;
            aMain.GUI.Visible = true;
            aMain.GUI.GroupSel.ClearGroups();
            aMain.GUI.BP_FrameY = aMain.GraphicsDevice.Viewport.Height;
            aMain.GUI.BP_SelX = -96;
            aMain.GUI.HideBottomLeft = false;
            aMain.GUI.HideCCard = false;
            aMain.GUI.HideGroupSel = false;
            aMain.GUI.HideHitPoints = false;
            aMain.GUI.HideLog = false;
            aMain.GUI.HideMinimap = false;
            aMain.GUI.Texts.ClearTexts();
            aMain.GUI.HideResources = false;
            aMain.CommanderButton.HideCommanderButton = false;
            aMain.CommanderButton.HideSkills = false;
            aMain.CommanderButton.UsedHealing = false;
            aMain.StartUp = false;
            aMain.IsMouseVisible = true;
            aMain.GUI.Labels.ClearLabelsInternally();
            aMain.GUI.EquipWnd.ClearRestricted();
            aMain.Players[1].Shardium = 0;
            aMain.Players[2].Shardium = 0;
            aMain.Players[3].Shardium = 0;
            aMain.Players[4].Shardium = 0;
            aMain.Scripts.AIEnabled[0] = false;
            aMain.Scripts.AIEnabled[1] = false;
            aMain.Scripts.AIEnabled[2] = false;
            aMain.Scripts.AIEnabled[3] = false;
            aMain.Scripts.CurrentlyPlacing = -1;
            aMain.EnableGreyFog = true;
            for(int i = 1; i <= 4; i++) {
                for(int i1 = 0; i1 < aMain.Players[i].AIEvents.Length; i1++) {
                    aMain.modelEffects.PlayerUnpowered[i] = false;
                    Array.Clear(aMain.Players[i].AIEvents, 0, aMain.Players[i].AIEvents.Length);
                    aMain.Players[i].InitialDelay = 0;
                    aMain.Players[i].Shardium = 0;
                    aMain.Players[i].PowerIssue = false;
                    aMain.Players[i].DistantAttacker = true;
                    aMain.Players[i].SelectedBuilder = false;
                    aMain.Players[i].EnemyHasAir = false;
                    aMain.Players[i].BuilderID = -1;
                    aMain.Players[i].AIEnergy = 100;
                    aMain.Players[i].IgnoreFood = false;
                    aMain.Players[i].UnderAttack = false;

                    // Remove detection
                    for(int i2 = 0; i2 < 4; i2++)
                        aMain.Players[i].Detected[i2] = false;

                    // Remove researched techs
                    for(int i2 = 0; i2 < aMain.Players[i].ResearchTechs.Length; i2++)
                        aMain.Players[i].ResearchTechs[i2] = false;

                    // Remove restricted units
                    aMain.Players[i].Restricted.Clear();

                    // Remove list of shardium fields
                    if(aMain.Players[i].NearbyShardiumFields != null) {
                        // The list is emptied and then dropped. The null test covers players that
                        // never had one.
                        aMain.Players[i].NearbyShardiumFields.Clear();
                        aMain.Players[i].NearbyShardiumFields = null;
                    }

                    // The two tests are complementary, so each player is either unpowered or
                    // repowered according to whether used power exceeds maximum power. Equal
                    // values repower.
                    if(aMain.Players[i].MaxPower < aMain.Players[i].UsedPower) {
                        aMain.modelEffects.UnpowerPlayer(i);
                    }
                    if(aMain.Players[i].MaxPower >= aMain.Players[i].UsedPower) {
                        aMain.modelEffects.RepowerPlayer(i);
                    }
                }
            }
        }

        /// <summary>
        /// Loads a map and sets the game up to play it. Effects, overrides and scripts are cleared
        /// first, MapLoad reads the map, and the map names are stored. Only then does
        /// PrepareForLoadLevel reset state, since it reads CurrentMapName. A map with no script
        /// becomes a deathmatch in which every side but one is run by the computer. Finally, each
        /// player's start delay is set from their difficulty.
        /// </summary>
        public static void LoadMap(Main aMain, string MapName, string StrippedMapName) {

            // Prepare the game
            aMain.ThrusterHandler.ClearThrusters();
            aMain.Scripts.GUI_CCard_ClearResearchBtnMark();
            aMain.Scripts.GUI_CCard_ClearUnitBtnMark();
            aMain.Override.ClearOverriders();
            aMain.CreditsOn = false;
            aMain.AudioDelay = 1000;
            aMain.InGame = true;
            aMain.SheetHandler2D.RemoveAllFX();
            aMain.Strings.LoadLanguage("Language\\" + aMain.Selected_Lng + "\\InGame");
            aMain.UnitCounter = 5;
            aMain.DisplayBlackDelay = 20;
            // QUICK_TESTING skips the script reset.
            if(!aMain.QUICK_TESTING) aMain.Scripts.ResetScripts();
            // Both flags are cleared here, so a caller that needs either of them set must do so
            // after LoadMap returns.
            aMain.IsSkirmish = false;
            aMain.IsCampaign = false;
            aMain.MapLoad.LoadMap(MapName, StrippedMapName);
            aMain.CurrentMapName = MapName;
            aMain.CurrentMapStripped = StrippedMapName;
            aMain.DrawWaterAlphaMap(0);

            // Prepare for the level
            PrepareForLoadLevel(aMain);
            aMain.GUI.MRender.SetMapBounds();
            aMain.GUI.RestrictIGMenu = false;

            // Check for DeathMatch
            aMain.IsDeathMatch = false;
            // A map with no script is treated as a deathmatch.
            if(aMain.MapLoad.HasNoScript) {
                aMain.IsDeathMatch = true;
            }

            // Stop menu music
            if(aMain.MusicVolume > 0) aMain.Audio.StopMusic("Music_Menu");


            if(aMain.IsDeathMatch) {
                // Select player
                for(int i = 0; i < aMain.Units.Length; i++) {
                    if(aMain.Units[i] != null) {
                        if(aMain.Units[i].UnitData.Behavior != UnitBehavior.Neutral) {
                            aMain.CurrentPlayer = aMain.Units[i].Player;
                            break;
                        }
                    }
                }


                // Equip all vehicles
                for(int i = 0; i < aMain.Units.Length; i++) {
                    if(aMain.Units[i] != null) {
                        if(aMain.Units[i].UnitData.Behavior == UnitBehavior.Vehicle) {
                            // Every vehicle on the map receives Equip(0, 0).
                            aMain.Units[i].Equip(0, 0);
                        }
                    }
                }



                // Control all players with an AI script
                aMain.Scripts.AIEnabled[0] = true;
                aMain.Scripts.AIEnabled[1] = true;
                aMain.Scripts.AIEnabled[2] = true;
                aMain.Scripts.AIEnabled[3] = true;              
                aMain.Players[1].Control = ControlType.ct_Computer;
                aMain.Players[2].Control = ControlType.ct_Computer;
                aMain.Players[3].Control = ControlType.ct_Computer;
                aMain.Players[4].Control = ControlType.ct_Computer;
                aMain.Players[aMain.CurrentPlayer].Control = ControlType.ct_Player;
                aMain.Players[1].Shardium = 500;
                aMain.Players[2].Shardium = 500;
                aMain.Players[3].Shardium = 500;
                aMain.Players[4].Shardium = 500;

                // Center camera
                for(int i = 0; i < aMain.Units.Length; i++) {
                    if(aMain.Units[i] != null) {
                        if(aMain.Units[i].Player == aMain.CurrentPlayer) {
                            if(aMain.Units[i].UnitData.Unit_Identifier == TypeCollections.Unit_ID.Shardium_Mine) {
                                aMain.GameCam.Position.X = aMain.Units[i].RealPos.X;
                                aMain.GameCam.Position.Z = aMain.Units[i].RealPos.Z + 600;
                            }
                        }
                    }
                }
            }

            // Apply computer enhancements
            for(int i = 1; i <= 4; i++) {
                if(aMain.Players[i].Difficulty == ComputerDifficulty.cd_Easy) aMain.Players[i].InitialDelay = 6000;
                if(aMain.Players[i].Difficulty == ComputerDifficulty.cd_Normal) aMain.Players[i].InitialDelay = 3000;
                if(aMain.Players[i].Difficulty == ComputerDifficulty.cd_Hard) aMain.Players[i].InitialDelay = 0;
            }

            // A forced collection right after loading reclaims the garbage the load left behind
            // before play begins.
            GC.Collect(10, GCCollectionMode.Forced);

        }



        protected override void UnloadContent() {
            base.UnloadContent();
        }



        /// <summary>
        /// Draws in three layers: the 3D scene between a backdrop and an additive flare pass, then
        /// the title, promo and version text, then the screens and dialogs. They are drawn in that
        /// order, so later layers appear on top. Nothing is drawn while a cutscene is playing.
        /// </summary>
        public override void Draw(GameTime gameTime) {
            
            SpriteBatch Spt = aMain.spriteBatch;
            Viewport Vw = GraphicsDevice.Viewport;
            Vector2 Pos;
            float Fraction;
            Vector3 TempPos;
            float curTime;
            
            // Don't draw anything while playing a video
            if(aMain.CutScene.Played && !aMain.CutScene.Ended) { return; }
            

            // Determine the time between frames
            curTime = (float)gameTime.ElapsedGameTime.TotalSeconds;
            if(curTime > 0.4f) curTime = 0.4f;


            int Width = Vw.Width;
            int Height = Vw.Height;


            // Draw the scene
            aMain.sceneState.BeginFrameRendering(mView, mProj, gameTime, aMain.environment.CurrentEnv, aMain.frameBuffers, true);
            aMain.sceneInterface.BeginFrameRendering(aMain.sceneState);
            Spt.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            // The backdrop is a fixed 1920 by 1080 rectangle centred on the viewport, drawn before
            // the 3D render so the scene appears over it. At 1280 by 720 it starts at -320, -180
            // and its edges are cropped.
            Spt.Draw(SpaceBackdrop, new Rectangle(Width / 2 - 960, Height / 2 - 540, 1920, 1080), Color.White);
            Spt.End();
            aMain.sceneInterface.RenderManager.Render();
            // Additive blending only adds light, so the flare layer brightens the scene and never
            // darkens it.
            Spt.Begin(SpriteSortMode.Deferred, BlendState.Additive);
            Spt.Draw(SpaceBackdrop_Flare, new Rectangle(Width / 2 - 960, Height / 2 - 540, 1920, 1080), Color.White);

            // Draw the Dropship flare
            Fraction = 6 - Utility.Distance(new Vector3(25.48f, -10f, 149.49f), CamPos) * 0.06f;
            if(Fraction < 0.8f) { Fraction = 0.8f; }
            if(CamPos.Z < -160f) {
                Fraction += (CamPos.Z + 160) / 100;
                if(Fraction < 0.2f) { Fraction = 0.2f; }
            }
            BoundingFrustum Frustum = new BoundingFrustum(mView * mProj);
            // Flares are drawn only when the test point is not entirely outside the view frustum.
            if(Frustum.Contains(new Vector3(13.08f, 2.60f, 52.70f)) != ContainmentType.Disjoint) {
                // Viewport.Project turns each world point into screen pixels. The 512-pixel source
                // is drawn around its centre, with origin 256, 256, and scaled by Fraction.
                TempPos = GraphicsDevice.Viewport.Project(new Vector3(13.08f, 3f, 47.7f), mProj, mView, Matrix.Identity);
                Spt.Draw(ShipFlare, new Vector2(TempPos.X, TempPos.Y), new Rectangle(0, 0, 512, 512), Color.White, 0, new Vector2(256, 256), Fraction, SpriteEffects.None, 0.0f);
                TempPos = GraphicsDevice.Viewport.Project(new Vector3(19.1f, 3f, 47.7f), mProj, mView, Matrix.Identity);
                Spt.Draw(ShipFlare, new Vector2(TempPos.X, TempPos.Y), new Rectangle(0, 0, 512, 512), Color.White, 0, new Vector2(256, 256), Fraction, SpriteEffects.None, 0.0f);

                TempPos = GraphicsDevice.Viewport.Project(new Vector3(26.86f, -6.21f, 46.7f), mProj, mView, Matrix.Identity);
                // The middle pair is drawn a quarter larger than the others.
                Spt.Draw(ShipFlare, new Vector2(TempPos.X, TempPos.Y), new Rectangle(0, 0, 512, 512), Color.White, 0, new Vector2(256, 256), Fraction + 0.25f, SpriteEffects.None, 0.0f);
                TempPos = GraphicsDevice.Viewport.Project(new Vector3(6.71f, -6.21f, 46.7f), mProj, mView, Matrix.Identity);
                Spt.Draw(ShipFlare, new Vector2(TempPos.X, TempPos.Y), new Rectangle(0, 0, 512, 512), Color.White, 0, new Vector2(256, 256), Fraction + 0.25f, SpriteEffects.None, 0.0f);

                TempPos = GraphicsDevice.Viewport.Project(new Vector3(24.8f, -16.28f, 47.7f), mProj, mView, Matrix.Identity);
                Spt.Draw(ShipFlare, new Vector2(TempPos.X, TempPos.Y), new Rectangle(0, 0, 512, 512), Color.White, 0, new Vector2(256, 256), Fraction, SpriteEffects.None, 0.0f);
                TempPos = GraphicsDevice.Viewport.Project(new Vector3(7.25f, -16.28f, 47.7f), mProj, mView, Matrix.Identity);
                Spt.Draw(ShipFlare, new Vector2(TempPos.X, TempPos.Y), new Rectangle(0, 0, 512, 512), Color.White, 0, new Vector2(256, 256), Fraction, SpriteEffects.None, 0.0f);
            }
            Spt.End();
            aMain.sceneInterface.EndFrameRendering();
            aMain.sceneState.EndFrameRendering();

            Spt.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            
            
            // Draw the game title if neither dialog is open
            if(MenuArrived && GameMode == GameModeState.g_None) {
                // Set to full alpha every frame, so the title and buttons never fade in.
                FadeMenu = 255;
                if(menuState == MenuState.m_Main) {
                    // On the main set, buttons with a label are re-enabled and made visible every
                    // frame, which restores them once GameMode is back to g_None. The submenu sets
                    // are given full alpha at the same time.
                    for(int i = 0; i < cButtonCount; i++) {
                        if(MainMenu_ButtonSet[i].DisplayText != "none") {
                            MainMenu_ButtonSet[i].Enabled = true;
                            MainMenu_ButtonSet[i].Visible = true;
                            Options_ButtonSet[i].Alpha = (byte)FadeMenu;
                            SinglePlayer_ButtonSet[i].Alpha = (byte)FadeMenu;
                        }
                    }
                }
                Spt.Draw(M22_Promo, new Rectangle(30, Height - 537, 455, 512), new Color(FadeMenu, FadeMenu, FadeMenu, FadeMenu));
                
                // Check if pointed at, and if clicked
                if(aMain.MX >= 35 && aMain.MX <= 480 && aMain.MY >= Height - 93 && aMain.MY <= Height - 38) {
                    Spt.Draw(M22_Promo_Lit, new Rectangle(30, Height - 537, 455, 512), new Color(FadeMenu, FadeMenu, FadeMenu, FadeMenu));

                    // The mouse is read directly here rather than through a GUI button. A held
                    // button therefore fires on the first drawn frame that finds the cursor inside
                    // the strip.
                    if(Mouse.GetState().LeftButton == Microsoft.Xna.Framework.Input.ButtonState.Pressed) {
                        
                        // Hide buttons
                        for(int i = 0; i < cButtonCount; i++) {
                            MainMenu_ButtonSet[i].Hide();
                            SinglePlayer_ButtonSet[i].Hide();
                            Options_ButtonSet[i].Hide();
                            Options_ButtonSet[i].Alpha = 0;
                            SinglePlayer_ButtonSet[i].Alpha = 0;
                            MainMenu_ButtonSet[i].Alpha = 0;
                        }

                        // Start campaign level
                        GameMode = GameModeState.g_Campaign;
                        // Same teardown as the Campaign button, except that the map is loaded at
                        // once through LoadMap instead of playing the intro.
                        aMain.sceneInterface.Remove(scene);
                        aMain.Scripts.ResetScriptsEntirely();
                        scene = null;
                        if(aMain.MusicVolume > 0) aMain.Audio.StopMusic("Music_Menu");
                        aMain.IsMouseVisible = false;
                        Enabled = false;
                        Visible = false;
                        // Runs inside Draw between the sprite batch's Begin and End, so the whole
                        // load completes before this frame's batch is ended.
                        LoadMap(aMain, "Campaign/TracesS22", "TracesS22");


                    }
                }

                // Draw title
                Spt.Draw(GameTitle, new Rectangle(Width - 532, 0, 512, 128), new Color(FadeMenu, FadeMenu, FadeMenu, FadeMenu));

                // Draw version number
                string Version = "v 1.04";
                // Measuring the string lets it be right-aligned 2 pixels from the bottom-right
                // corner at any resolution.
                Vector2 V2 = aMain.spriteFont.MeasureString(Version);
                Spt.DrawString(aMain.spriteFont, Version, new Vector2(Width - V2.X - 2, Height - V2.Y - 2), Color.White);

            }

            Spt.End();

            // These screens draw after the sprite batch has ended, each through its own Render
            // call.
            SkirmishScrn.Render(gameTime);
            CustomGameScrn.Render(gameTime);

            // Each options screen keeps drawing after it is closed until its animation finishes,
            // so it can animate out after GameMode has moved on.
            if(GameMode == GameModeState.g_AudioOptions || !Options_Audio_Scrn.AnimationFinished) { Options_Audio_Scrn.Render(gameTime); }
            if(GameMode == GameModeState.g_GraphOptions || !Options_Graphics_Scrn.AnimationFinished) { Options_Graphics_Scrn.Render(gameTime); }
            if(GameMode == GameModeState.g_ControlOptions || !Options_Controls_Scrn.AnimationFinished) { Options_Controls_Scrn.Render(gameTime); }
            if(GameMode == GameModeState.g_LoadGame || !LoadWnd.AnimationFinished) { LoadWnd.Draw(gameTime); }
            // The OK dialog draws last, so it sits above everything else.
            if(OKWnd.Visible) { OKWnd.Draw(gameTime); }
            

            base.Draw(gameTime);

        }

    }
}
