/*
 * Runs the commander panel of the game's interface. It keeps a player profile with level,
 * experience, win and loss counts, attribute points, skill levels and eight function-key skill
 * slots, stored as an encrypted file under the user's Personal folder. CheckCommander loads that
 * profile once, AddXP and the victory and defeat methods change it, and each change goes through
 * SaveProfile. During play, Update turns slot clicks and F1–F8 presses into UseSkill calls, which
 * arm targeting flags on the terrain handler, while energy refills over time. When the panel is
 * open, Update handles unlock dialogs and Draw handles dragging skills onto slots, over a skill
 * tree that RenderCmdWndToTarget paints into the CmdWnd render target.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Meridian___New_World.Engine.GUI.Transitions;
using Meridian___New_World.Engine.Map;
using Engine.Audio;


namespace Meridian___New_World.Engine.GUI
{
    /// <summary>
    /// Holds both the in-game skill column at the left screen edge and the full commander window,
    /// with Selected saying which is active. Pos, Size, Clicked, Alpha, Font and Delay are not
    /// declared here and come from GUI_Element, which also draws the button itself.
    /// </summary>
    public class Commander_Btn : GUI_Element
    {

        public Texture2D RingTex;

        /// <summary>
        /// Highest level AddXP raises Cmd_level to; at the cap, experience still fills up to
        /// XPForNext but no further level is granted.
        /// </summary>
        private const int LevelCap = 45;

        GUI_DecisionWindow Ask;

        public Texture2D Square;

        private Texture2D BtnSelTex;
        private Texture2D LevelFlare;
        private Texture2D Bar;
        private Texture2D BarFull;
        private Texture2D BarNrg;
        private Texture2D BarNrgFull;

        private Texture2D Line;



        public int SkillSize = 63;

        
        public Texture2D SkillBtn;
        public Texture2D SkillBtn_Lit;
        public Texture2D SkillBtn_Sel;
        public Texture2D SkillBtn_Off;

       
        public Texture2D WndTex;
        public Texture2D Tooltip;

        /// <summary>
        /// Key/value store holding every persisted commander value; all changes are written through
        /// SaveProfile.
        /// </summary>
        private StringStorage CommanderProfile;
        private StringStorage Cmd_Lng;

        public bool Selected;

        public bool HideCommanderButton;
        public bool HideSkills;

        public string CommanderName;

        /// <summary>
        /// Pulsing alpha for the waiting-points flare, stepped by 5 per Update; 255 is a multiple
        /// of 5, so the byte lands exactly on 0 and 255, where caSwitch flips direction.
        /// </summary>
        private byte ca = 0;
        private bool caSwitch;

        /// <summary>
        /// Opacity of the black overlay behind the open window; it rises by 2 per Update up to 120
        /// while Selected and returns to 0 when the window closes.
        /// </summary>
        byte DarkenAlpha;


        /// <summary>
        /// Set by Draw when the mouse cursor is visible and cleared by Update after its main block,
        /// so timers, energy, F-key use and window toggling advance only after a frame drawn with a
        /// visible cursor.
        /// </summary>
        private bool WasDrawn;
        /// <summary>
        /// Frames left before a new drag may start after an upgrade; Draw counts it down once per
        /// call.
        /// </summary>
        private int DragDelay;
        /// <summary>
        /// Makes CheckCommander read the profile only once per instance.
        /// </summary>
        bool CheckedCommander;

        

        Anim_CommanderBtn Anim;
        public bool AnimationFinished;


        public int Cmd_level;
        int Cmd_XP;
        /// <summary>
        /// Experience needed for the next level: (level - 1) * 125, 110 at level 1, minus 75 above
        /// level 5 and a further 268 above level 10. Example: level 2 needs 125, level 6 needs 550
        /// and level 11 needs 907.
        /// </summary>
        int XPForNext;

        int Cmd_Gamelost;
        int Cmd_Gamewon;

        /// <summary>
        /// Unspent points; AddXP adds one per level gained and each confirmed unlock or upgrade in
        /// Update spends one.
        /// </summary>
        int Cmd_AttributePoints;

        int SkillAmount;

       
        SpriteFont Font_sm;

        public string DisplayText;

        GUI_TextWindow TxtWnd;

       
        /// <summary>
        /// FirstTime is set when the loaded name is "Unnamed". While it holds, a click on the
        /// button cannot toggle the window. FirstTimeDone is set once the first skill is dropped
        /// onto a slot, and then Update closes the window and clears FirstTime.
        /// </summary>
        bool FirstTime;
        bool FirstTimeDone;


        ButtonState LState;


        /// <summary>
        /// Skill index bound to each of the eight F-key slots, or -1 for an empty slot; persisted
        /// under the profile keys F1 to F8.
        /// </summary>
        int[] KeyAssignments;
        /// <summary>
        /// Level of each of the 17 skills, indexed like SkillList.SkillTypes, where 0 means locked.
        /// Entry 0 is forced to 1 on load, so any skill whose PrereqID is 0 has that prerequisite
        /// met from the start.
        /// </summary>
        public int[] SkillLevels;

        public Texture2D[] SkillTex;
        private Texture2D TreePart;
        /// <summary>
        /// Top-left corner of each skill's 51-pixel button inside the window. The render target is
        /// drawn unscaled at the screen origin, so these double as screen coordinates for the mouse
        /// hit tests.
        /// </summary>
        Vector2[] SkillPos;

        string[] SkillDescript;

        /// <summary>
        /// Skill index waiting on the unlock or upgrade dialog's answer, -1 when none.
        /// </summary>
        int SelAb = -1;

        /// <summary>
        /// Skill index being dragged from the tree toward a slot, -1 when no drag is under way.
        /// </summary>
        private int Dragging = -1;

        /// <summary>
        /// Input cooldown in seconds. While it is above zero, Update skips skill input and clears
        /// aMain.CanStillClick. UseSkill sets it to 0.01, which is enough to block the next frame's
        /// input.
        /// </summary>
        public float SkillsDelay;
        /// <summary>
        /// Energy from 0 to 100. CheckCommander resets it to 100, and it refills one point per
        /// cNRGDelay seconds. Each skill's EnergyCost is compared with it before use and before
        /// drawing.
        /// </summary>
        public int CurrentNrg;
        public bool UsedHealing;


        /// <summary>
        /// Slot index, not skill index, of the skill armed by UseSkill; Draw outlines that slot,
        /// and -1 means none.
        /// </summary>
        public int SelSkill = -1;

        /// <summary>
        /// Per-slot scale of the ring effect. It is held at 1 while a slot's skill costs more than
        /// the current energy, then shrinks toward 0 by elapsed seconds once the skill becomes
        /// affordable.
        /// </summary>
        public float[] FXSize;

        bool DisplayNamingWnd;
        /// <summary>
        /// Off-screen image, 512 wide and 512 + SkillSize tall, holding the window's skill tree and
        /// the row of slots beneath it.
        /// </summary>
        public RenderTarget2D CmdWnd;


        /// <summary>
        /// Skill whose unlock flare RenderCmdWndToTarget paints, -1 for none; FlareAlpha fades it
        /// out.
        /// </summary>
        int FlareID = -1;

        
        /// <summary>
        /// Seconds per energy point; at 1.25, refilling from 0 to 100 takes 125 seconds.
        /// </summary>
        public float cNRGDelay = 1.25f;
        float NrgDelay;

        /// <summary>
        /// Keyboard and mouse state from the previous Update, compared with fresh states so that
        /// keys and clicks act only on their transition.
        /// </summary>
        KeyboardState kState;
        MouseState MState;
        /// <summary>
        /// Brightness of the unlock flare, set to 255 and reduced by 5 per Update, so it fades out
        /// over 51 updates.
        /// </summary>
        byte FlareAlpha;
        /// <summary>
        /// Edge length in pixels of the level-up flare; set to 640 on level-up and reduced by 600
        /// per second of play.
        /// </summary>
        float LevelUpWidth;

        
        /// <summary>
        /// Guards the one-time allocations in LoadContent. A repeated call reloads textures and
        /// creates a new render target, but keeps the arrays, language strings and child windows.
        /// </summary>
        bool LoadedContent = false;
        public Commander_Btn(Game game, Main aMain, Vector2 aPos)
            : base(game, aMain, aPos)
        {
            // The clickable button is 70 by 70 pixels.
            Size = new Vector2(70, 70);
        }

        
        public override void Initialize()
        {
            // Draw measures DisplayText with SpriteFont.MeasureString on every frame, which throws
            // on null, so it starts as a single space.
            DisplayText = " ";
            base.Initialize();
        }

        /// <summary>
        /// Picks a colour folder from the player number: 2, 3 and 4 map to their own folders and
        /// any other value falls back to Blue. SkillBtn_Off and Line come from the Blue folder
        /// whatever the player.
        /// </summary>
        public void LoadTextureForPlayer(int Player)
        {
           
            string PlayerText = "Blue";
            if (Player == 2) { PlayerText = "Green"; }
            if (Player == 3) { PlayerText = "Red"; }
            if (Player == 4) { PlayerText = "Yellow"; }

            this.LoadTex("Textures\\GUI\\Window\\Commander\\" + PlayerText + "\\Button", "Textures\\GUI\\Window\\Commander\\" + PlayerText + "\\Button_Lit");

            this.BtnSelTex = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Commander\\" + PlayerText + "\\SelButton");

            this.SkillBtn = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\" + PlayerText + "\\SqrButton");
            this.SkillBtn_Lit = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\" + PlayerText + "\\SqrButton_Lit");
            this.SkillBtn_Sel = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\" + PlayerText + "\\SqrButton_Sel");

            this.SkillBtn_Off = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\SqrButton_Off");

            this.BarNrg = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Commander\\" + PlayerText + "\\BarEnergy");
            this.BarNrgFull = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Commander\\" + PlayerText + "\\BarEnergyFull");


            this.WndTex = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Commander\\" + PlayerText + "\\Window");
            this.Bar = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Commander\\" + PlayerText + "\\Bar");
            this.BarFull = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Commander\\" + PlayerText + "\\BarFull");
            this.Tooltip = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\" + PlayerText + "\\Tooltip");

            this.Line = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\Line");
            // Swapping the texture set also drops any armed-slot highlight.
            SelSkill = -1;



        }

        
        /// <summary>
        /// Releases the window render target and clears the field, so later null checks see no
        /// target.
        /// </summary>
        public void DisposeOfRT()
        {
            if (CmdWnd != null)
            {
                CmdWnd.Dispose();
                CmdWnd = null;
            }
        }
        /// <summary>
        /// Overwrites CmdWnd with a new target sized for the 512-pixel window plus one row of slot
        /// buttons; any earlier target is released only through DisposeOfRT.
        /// </summary>
        public void CreateRT()
        {
            CmdWnd = new RenderTarget2D(GraphicsDevice, 512, 512 + SkillSize);
        }

        /// <summary>
        /// Re-centres the decision window as a 650 by 100 box on the current viewport; at 1280 by
        /// 720 it lands at (315, 310), the same place LoadContent computes.
        /// </summary>
        public void ModifyPos()
        {
            int WndWidth, WndHeight;
             #region Screen_Settings

            Viewport viewport = GraphicsDevice.Viewport;

            WndWidth = viewport.Width;
            WndHeight = GraphicsDevice.Viewport.Height;

            #endregion

            Ask.Pos = new Vector2(WndWidth / 2 - 650 / 2, WndHeight / 2 - 100 / 2);

        }

        
        /// <summary>
        /// Loads textures, skill layout, localized descriptions and child windows; the blocks under
        /// !LoadedContent run only on the first call.
        /// </summary>
        protected override void LoadContent()
        {
            if (!LoadedContent)
            {
                // Eight slots for F1 to F8; each per-skill array holds 17 entries, the same count
                // as SkillAmount below.
                KeyAssignments = new int[8];
                SkillLevels = new int[2 + 13 + 2];
                SkillTex = new Texture2D[17];
                SkillDescript = new string[17];
                SkillPos = new Vector2[17];

                FXSize = new float[8];

            }

            // A new render target is made on every call, including repeated ones.
            CreateRT();
            
            LoadTextureForPlayer(1);

            this.LevelFlare = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Commander\\Levelup");

            this.Square = Game.Content.Load<Texture2D>("Textures\\Square");

            this.Font_sm = Game.Content.Load<SpriteFont>("Fonts\\Font_t");


            this.RingTex = Game.Content.Load<Texture2D>("Particles\\SkillAvailable\\RingTex");

            // Index i in SkillTex matches skill i in SkillList.SkillTypes, SkillLevels, SkillPos
            // and SkillDescript.
            this.SkillTex[0] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Commander\\Skills\\0_SingleRepair");
            this.SkillTex[1] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Commander\\Skills\\1_AreaRepair");
            this.SkillTex[2] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Commander\\Skills\\2_BoostFire");
            this.SkillTex[3] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Commander\\Skills\\3_BoostConstr");
            this.SkillTex[4] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Commander\\Skills\\4_BoostProduction");
            this.SkillTex[5] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Commander\\Skills\\5_Overload");

            this.SkillTex[6] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Commander\\Skills\\6_Spying");
            this.SkillTex[7] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Commander\\Skills\\7_ElectricStrike");
            this.SkillTex[8] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Commander\\Skills\\8_See");

            this.SkillTex[9] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Commander\\Skills\\9_Explosion");
            this.SkillTex[10] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Commander\\Skills\\10_ExtraPower");
            this.SkillTex[11] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Commander\\Skills\\11_Shield");

            this.SkillTex[12] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Commander\\Skills\\12_Sacrifice");
            this.SkillTex[13] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Commander\\Skills\\13_Conflagration");
            this.SkillTex[14] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Commander\\Skills\\14_CreateShardium");
            

            this.SkillTex[15] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Commander\\Skills\\15_IonShield");
            this.SkillTex[16] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Commander\\Skills\\16_ArmyRepair");

            this.TreePart = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Commander\\Skills\\TreePart");
            
            // Tree layout inside the window: skill 0 alone at y 110, five skills at y 200, then
            // three at 272, three at 342 and five at 412, with columns about 64 pixels apart from
            // x 96 to 354.
            SkillPos[0] = new Vector2(226, 110);
            SkillPos[1] = new Vector2(354, 200);
            SkillPos[2] = new Vector2(96, 200);
            SkillPos[3] = new Vector2(225, 200);
            SkillPos[4] = new Vector2(225, 272);
            SkillPos[5] = new Vector2(160, 200);

            SkillPos[6] = new Vector2(290, 200);
            SkillPos[7] = new Vector2(160, 272);
            SkillPos[8] = new Vector2(290, 272);

            SkillPos[9] = new Vector2(160, 342);
            SkillPos[10] = new Vector2(225, 342);
            SkillPos[11] = new Vector2(290, 342);


            SkillPos[12] = new Vector2(96, 412);
            SkillPos[13] = new Vector2(160, 412);
            SkillPos[14] = new Vector2(225, 412);
            SkillPos[15] = new Vector2(290, 412);



            SkillPos[16] = new Vector2(354, 412);


            SkillAmount = 2 + 13 + 2;

            if (!LoadedContent)
            {
                Cmd_Lng = new StringStorage();
                Cmd_Lng.Initialize();
                // The selected language's command file supplies skill names, descriptions and
                // interface strings; each description is wrapped to width 50 by Utility.WordWrap
                // for the tooltips.
                Cmd_Lng.LoadLanguage("Language\\" + aMain.Selected_Lng + "\\Cmd");


                for (int x = 0; x < SkillAmount; x++)
                {
                    SkillDescript[x] = Utility.WordWrap(Cmd_Lng.GetString(SkillList.SkillTypes[x].TranslationID), 50);
                }

                

                // The open and close animation is added as its own component, yet Update and Draw
                // also call Anim.Update and Anim.Render directly.
                Anim = new Anim_CommanderBtn(Game, aMain);
                Anim.Initialize();
                Game.Components.Add(Anim);
            }

            if (!LoadedContent)
            {
                CommanderProfile = new StringStorage();
                CommanderProfile.Initialize();


                #region Screen_Settings

                int WndWidth, WndHeight;

                Viewport viewport = GraphicsDevice.Viewport;

                WndWidth = viewport.Width;
                WndHeight = GraphicsDevice.Viewport.Height;


                #endregion

               

                // Name entry window, centred for a box 600 wide, given DrawOrder 1600 and left
                // hidden until a name is asked for.
                TxtWnd = new GUI_TextWindow(Game, aMain, new Vector2(WndWidth / 2 - 300, WndHeight / 2 - 40));
                TxtWnd.Initialize();

                TxtWnd.Visible = false;
                TxtWnd.DrawOrder = 1600;

                Game.Components.Add(TxtWnd);


                // Yes/No dialog for skill unlocks, centred for a box 650 by 100 and hidden until
                // needed.
                Ask = new GUI_DecisionWindow(Game, aMain, new Vector2(WndWidth / 2 - 325, WndHeight / 2 - 50));
                Ask.Initialize();
                Game.Components.Add(Ask);

                Ask.Visible = false;

            }



            LoadedContent = true;
            base.LoadContent();

        }

        /// <summary>
        /// Writes the profile to an intermediate file with an extra "a" in its extension, encrypts
        /// it into Commander.mnwtxt in the MeridianSaves folder, then deletes the intermediate
        /// file. Every profile change calls this, so each change costs a full write and encryption.
        /// </summary>
        public void SaveProfile()
        {
            string MyPath = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            string EncPath = MyPath + "/MeridianSaves/Commander.mnwtxta";
            string FinalPath = MyPath + "/MeridianSaves/Commander.mnwtxt";

            CommanderProfile.SaveFile(EncPath);
            Encrypter.EncryptFile(EncPath, FinalPath);

            if (System.IO.File.Exists(EncPath)) { System.IO.File.Delete(EncPath); }


        }

        /// <summary>
        /// The new count is stored as text under the same key CheckCommander reads back into
        /// Cmd_Gamewon.
        /// </summary>
        public void AddAVictoryPoint()
        {
            Cmd_Gamewon++;
            CommanderProfile.SetString("_LK", Cmd_Gamewon.ToString());
            SaveProfile();

        }
        /// <summary>
        /// Stored under the key CheckCommander reads back into Cmd_Gamelost.
        /// </summary>
        public void AddADefeatPoint()
        {
            Cmd_Gamelost++;
            CommanderProfile.SetString("_IK", Cmd_Gamelost.ToString());
            SaveProfile();
        }

        /// <summary>
        /// Only campaign and skirmish games award experience. XP is added only while below the
        /// threshold and is then clamped to it, so surplus is lost. On reaching the threshold below
        /// LevelCap, XP resets to 0, the level rises, XPForNext is recomputed and one attribute
        /// point is granted. Example at level 1: 100 of 110 plus 30 gives 130, clamped to 110, so
        /// the commander reaches level 2 with 0 of 125.
        /// </summary>
        public void AddXP(int AddThisValue)
        {
            if (!aMain.IsCampaign && !aMain.IsSkirmish) { return; }
            // The in-game menu's tally gets the full amount, including any part the clamp below
            // discards.
            aMain.GUI.IGMenu.XPGained += AddThisValue;


            if (Cmd_XP < XPForNext)
            {
                Cmd_XP += AddThisValue;

            }

            if (Cmd_XP > XPForNext)
            {
                Cmd_XP = XPForNext;
            }

            if (Cmd_XP >= XPForNext && Cmd_level < LevelCap)
            {
                Cmd_XP = 0;
                Cmd_level++;


                // Same threshold formula as CheckCommander; both must change together, or a saved
                // level would reload with a different requirement.
                XPForNext = (Cmd_level - 1) * 125;

                if (Cmd_level == 1) { XPForNext = 110; }

                if (Cmd_level > 5) { XPForNext = XPForNext - 75; }
                if (Cmd_level > 10) { XPForNext = XPForNext - 268; }

                Cmd_AttributePoints++;
                CommanderProfile.SetString("D", Cmd_level.ToString());
                CommanderProfile.SetString("__A/!", Cmd_AttributePoints.ToString());

                // Starts the level-up flare that Update shrinks and Draw paints.
                LevelUpWidth = 640;

                aMain.Audio.PlaySound(SoundEffectName.LevelUp, 0f);


            }
            // XP is saved on every call, whether or not a level was gained.
            CommanderProfile.SetString("__JHLE/", Cmd_XP.ToString());
            SaveProfile();

        }
        /// <summary>
        /// Runs once per instance. Without a saved profile, it decrypts the bundled DefaultProfile
        /// into the save folder, loads it, deletes that decrypted copy, saves it as the user's
        /// profile and flags the name prompt. It then decrypts and loads Commander.mnwtxt the same
        /// way and copies the values into fields. Numbers are parsed with Convert.ToInt32, which
        /// throws FormatException on non-numeric text.
        /// </summary>
        public void CheckCommander()
        {
            if (!CheckedCommander)
            {
                CheckedCommander = true;

                string MyPath = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);



                DisplayNamingWnd = false;

                if (!System.IO.File.Exists(MyPath + "/MeridianSaves/Commander.mnwtxt"))
                {
                    Encrypter.DecryptFile(AppContext.BaseDirectory + "DefaultProfile.mnwtxt",
                        MyPath + "/MeridianSaves/DefaultProfile.mnwtxt");


                    CommanderProfile.LoadLanguageNoStartupPath(MyPath + "/MeridianSaves/DefaultProfile");
                    // The decrypted default copy is deleted as soon as it is loaded.
                    if (System.IO.File.Exists(MyPath + "/MeridianSaves/DefaultProfile.mnwtxt")) { System.IO.File.Delete(MyPath + "/MeridianSaves/DefaultProfile.mnwtxt"); }

                    DisplayNamingWnd = true;

                    SaveProfile();
                }

                // Also true straight after the block above, because SaveProfile has just written
                // this file, so new and existing users take the same load path.
                if (System.IO.File.Exists(MyPath + "/MeridianSaves/Commander.mnwtxt"))
                {
                    Encrypter.DecryptFile(MyPath + "/MeridianSaves/Commander.mnwtxt",
                        MyPath + "/MeridianSaves/Commandera.mnwtxt");

                    CommanderProfile.LoadLanguageNoStartupPath(MyPath + "/MeridianSaves/Commandera");
                    // As with the default profile, the decrypted copy is removed once loaded.
                    if (System.IO.File.Exists(MyPath + "/MeridianSaves/Commandera.mnwtxt")) { System.IO.File.Delete(MyPath + "/MeridianSaves/Commandera.mnwtxt"); }

                }


                KeyAssignments[0] = Convert.ToInt32(CommanderProfile.GetString("F1"));
                KeyAssignments[1] = Convert.ToInt32(CommanderProfile.GetString("F2"));
                KeyAssignments[2] = Convert.ToInt32(CommanderProfile.GetString("F3"));
                KeyAssignments[3] = Convert.ToInt32(CommanderProfile.GetString("F4"));
                KeyAssignments[4] = Convert.ToInt32(CommanderProfile.GetString("F5"));
                KeyAssignments[5] = Convert.ToInt32(CommanderProfile.GetString("F6"));
                KeyAssignments[6] = Convert.ToInt32(CommanderProfile.GetString("F7"));
                KeyAssignments[7] = Convert.ToInt32(CommanderProfile.GetString("F8"));

                CommanderName = CommanderProfile.GetString("CN_");

                // The name "Unnamed" forces both the name prompt and first-time mode.
                if (CommanderName == "Unnamed") { DisplayNamingWnd = true; FirstTime = true; }

                Cmd_level = Convert.ToInt32(CommanderProfile.GetString("D"));

                // Recomputes the threshold from the loaded level with the same rules AddXP uses.
                XPForNext = (Cmd_level - 1) * 125;
                if (Cmd_level == 1) { XPForNext = 110; }

                if (Cmd_level > 5) { XPForNext = XPForNext - 75; }
                if (Cmd_level > 10) { XPForNext = XPForNext - 268; }

                this.Cmd_XP = Convert.ToInt32(CommanderProfile.GetString("__JHLE/"));
                this.Cmd_Gamewon = Convert.ToInt32(CommanderProfile.GetString("_LK"));
                this.Cmd_Gamelost = Convert.ToInt32(CommanderProfile.GetString("_IK"));

                this.Cmd_AttributePoints = Convert.ToInt32(CommanderProfile.GetString("__A/!"));

                // Energy starts full whenever a profile is loaded.
                CurrentNrg = 100;


                // Skill 0 is set here rather than read from the profile, which is why the loop
                // starts at 1.
                SkillLevels[0] = 1;

                for (int i = 1; i < 2 + 13 + 2; i++)
                {
                    SkillLevels[i] = Convert.ToInt32(CommanderProfile.GetString(SkillList.SkillTypes[i].Identifier));
                }

                // Selects the window with the name prompt over it; Draw holds the window back
                // while the prompt is showing, and Update plays the open animation once the name
                // is confirmed.
                if (DisplayNamingWnd)
                {
                    Selected = true;

                    TxtWnd.DisplayText = "";
                    TxtWnd.Display(Cmd_Lng.GetString("Type_Char_Name"));


                }
            }
        }



        /// <summary>
        /// i is a slot index from 0 to 7, and the skill is KeyAssignments[i], which callers first
        /// check is not -1. The listed targeting flags are cleared first, so a newly chosen skill
        /// replaces the one armed before. If energy suffices, the skill type selects one flag, and
        /// the skill index separates shared types: skill 7 is the advanced damage, 9 and 13 are the
        /// two splash skills, and 11 and 15 are the two shields.
        /// </summary>
        public void UseSkill(int i, GameTime gameTime)
        {

                        aMain.Audio.PlaySound(SoundEffectName.PressBtn, 0f);
                        aMain.TerrainHnd.SelectedHeal = false;
                        aMain.TerrainHnd.SelectedDamage = false;
                        aMain.TerrainHnd.SelectedDamageAdvanced = false;
                        aMain.TerrainHnd.SelectedBoostConstruct = false;
                        aMain.TerrainHnd.SelectedBoostProduce = false;
                        aMain.TerrainHnd.SelectedAreaHeal = false;
                        aMain.TerrainHnd.SelectedBoostFireRate = false;
                        aMain.TerrainHnd.SelectedReveal = false;
                        aMain.TerrainHnd.SelectedExplo = false;
                        aMain.TerrainHnd.SelectedConfla = false;
                        aMain.TerrainHnd.SelectedSacrifice = false;
                        aMain.TerrainHnd.SelectedShield = false;
                        aMain.TerrainHnd.SelectedXtraPowa = false;
                        aMain.TerrainHnd.SelectedCreateShardium = false;
                        aMain.TerrainHnd.SelectedAdvShield = false;
                        bool DoSkillNow = false;
                        if (CurrentNrg >= SkillList.SkillTypes[KeyAssignments[i]].EnergyCost)
                        {
                            if (SkillList.SkillTypes[KeyAssignments[i]].SkillType == SType.Repair)
                            {
                                aMain.TerrainHnd.SelectedHeal = true;


                            }
                            if (SkillList.SkillTypes[KeyAssignments[i]].SkillType == SType.Damage && KeyAssignments[i] != 7)
                            {
                                aMain.TerrainHnd.SelectedDamage = true;


                            }
                            if (SkillList.SkillTypes[KeyAssignments[i]].SkillType == SType.BoostConstruct)
                            {
                                aMain.TerrainHnd.SelectedBoostConstruct = true;
                            }
                            if (SkillList.SkillTypes[KeyAssignments[i]].SkillType == SType.BoostFireRate)
                            {
                                aMain.TerrainHnd.SelectedBoostFireRate = true;
                            }
                            if (SkillList.SkillTypes[KeyAssignments[i]].SkillType == SType.BoostProduct)
                            {
                                aMain.TerrainHnd.SelectedBoostProduce = true;
                            }
                            if (SkillList.SkillTypes[KeyAssignments[i]].SkillType == SType.Repair3x3Area)
                            {
                                aMain.TerrainHnd.SelectedAreaHeal = true;
                                // Area skills also set the targeting plane's size: 3 for the area
                                // repair and shardium skills, 5 for the army repair.
                                aMain.TerrainHnd.SPlane.Area = 3;
                            }
                            if (SkillList.SkillTypes[KeyAssignments[i]].SkillType == SType.Damage && KeyAssignments[i] == 7)
                            {
                                aMain.TerrainHnd.SelectedDamageAdvanced = true;

                            }
                            if (SkillList.SkillTypes[KeyAssignments[i]].SkillType == SType.Spying)
                            {
                                // Spying needs no target. It takes effect here, setting
                                // SpyProducedTime to 20, and pays its energy at once, whereas
                                // targeted skills hand their cost over through NrgMinus.
                                aMain.GUI.SeeAllProduced = true;
                                aMain.GUI.SpyProducedTime = 20;
                                DoSkillNow = true;
                                CurrentNrg -= SkillList.SkillTypes[KeyAssignments[i]].EnergyCost;
                                aMain.Audio.PlaySound(SoundEffectName.Spying, 0f);

                            }
                            if (SkillList.SkillTypes[KeyAssignments[i]].SkillType == SType.Reveal)
                            {
                                aMain.TerrainHnd.SelectedReveal = true;

                            }
                            if (SkillList.SkillTypes[KeyAssignments[i]].SkillType == SType.SplashDamage && KeyAssignments[i] == 9)
                            {
                                aMain.TerrainHnd.SelectedExplo = true;

                            }
                            if (SkillList.SkillTypes[KeyAssignments[i]].SkillType == SType.Shield && KeyAssignments[i] == 11)
                            {
                                aMain.TerrainHnd.SelectedShield = true;

                            }
                            if (SkillList.SkillTypes[KeyAssignments[i]].SkillType == SType.SplashDamage && KeyAssignments[i] == 13)
                            {
                                aMain.TerrainHnd.SelectedConfla = true;

                            }
                            if (SkillList.SkillTypes[KeyAssignments[i]].SkillType == SType.ExtraPower)
                            {
                                aMain.TerrainHnd.SelectedXtraPowa = true;

                            }
                            if (SkillList.SkillTypes[KeyAssignments[i]].SkillType == SType.SacrificeDamage)
                            {
                                aMain.TerrainHnd.SelectedSacrifice = true;

                            }
                            if (SkillList.SkillTypes[KeyAssignments[i]].SkillType == SType.CreateShardium)
                            {
                                aMain.TerrainHnd.SelectedCreateShardium = true;
                                aMain.TerrainHnd.SPlane.Area = 3;

                            }
                            if (SkillList.SkillTypes[KeyAssignments[i]].SkillType == SType.Shield && KeyAssignments[i] == 15)
                            {
                                aMain.TerrainHnd.SelectedAdvShield = true;

                            }
                            if (SkillList.SkillTypes[KeyAssignments[i]].SkillType == SType.Repair5x5Area)
                            {
                                aMain.TerrainHnd.SelectedArmyHeal = true;
                                aMain.TerrainHnd.SPlane.Area = 5;

                            }




                            // Strength grows linearly with skill level: DefaultAmount plus
                            // LevelBonus for each level above 1. Example: default 20 with bonus 5
                            // at level 3 gives 20 + 5 * 2 = 30.
                            aMain.TerrainHnd.SkillAmount = SkillList.SkillTypes[KeyAssignments[i]].DefaultAmount;

                            if (SkillLevels[KeyAssignments[i]] > 1)
                            {
                                aMain.TerrainHnd.SkillAmount += SkillList.SkillTypes[KeyAssignments[i]].LevelBonus * (SkillLevels[KeyAssignments[i]] - 1);
                            }


                            aMain.TerrainHnd.NrgMinus = SkillList.SkillTypes[KeyAssignments[i]].EnergyCost;

                            // Starts the short cooldown and clears CanStillClick for this frame.
                            SkillsDelay = 0.01f;

                            // Spying has already finished, so it leaves no slot highlighted.
                            if (!DoSkillNow)
                            {
                            SelSkill = i;
                            }

                            aMain.CanStillClick = false;

                        }
                        // Too little energy only logs a warning at the camera position and plays
                        // the error sound.
                        if (CurrentNrg < SkillList.SkillTypes[KeyAssignments[i]].EnergyCost)
                        {
                            aMain.GUI.Log.AddLogMessage(Cmd_Lng.GetString("NrgError"), MessageType.mWarning, 
                                aMain.GameCam.Position);
                            aMain.Audio.PlaySound(SoundEffectName.InterfaceError, 0f);
                            SkillsDelay = 0.01f;
                        }


        }

        
        /// <summary>
        /// Advances the panel once per frame. It pulses the flare alpha, checks saved skill levels
        /// against the level, handles the unlock dialog while the window is open, and handles slot
        /// clicks while it is closed. The block guarded by WasDrawn then runs cooldowns, F-keys,
        /// energy, opening and closing, and the name prompt. Nothing runs when both the button and
        /// the skills are hidden.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (HideCommanderButton && HideSkills) { return; }

            #region Set_Cursor
            int MX, MY;

            MX = aMain.MX;
            MY = aMain.MY;


            #endregion

            // Both blocks can run in one frame: on the update where ca reaches 0, the second block
            // immediately steps it back to 5.
            if (caSwitch)
            {
                ca -= 5;
                if (ca == 0) { caSwitch = false; }
            }
            if (!caSwitch)
            {
                ca += 5;
                if (ca == 255) { caSwitch = true; }

            }



            #region Screen_Settings

            const int ButtonS = 51;
               

            int WndWidth, WndHeight;

            Viewport viewport = GraphicsDevice.Viewport;

            WndWidth = viewport.Width;
            WndHeight = GraphicsDevice.Viewport.Height;


            #endregion



            if (FlareAlpha > 0) { FlareAlpha -= 5; }


            // Sums every skill level, skill 0 included, and compares the total with the commander
            // level. Example: at level 3, a total of 3 passes, while a total of 4 triggers the
            // reset below.
            int AttributeCheck = 0;

            for (int i = 0; i < SkillLevels.Length; i++)
            {
                AttributeCheck = AttributeCheck + SkillLevels[i];
            }

            // The reset renames the commander, returns to level 1 with 0 XP, zeroes every skill
            // except skill 0, empties all eight slots and saves the result.
            if (AttributeCheck > Cmd_level)
            {
                CommanderName = "Cheater!!!";
                Cmd_level = 1;

                for (int i = 0; i < SkillLevels.Length; i++)
                {
                    SkillLevels[i] = 0;
                }

                SkillLevels[0] = 1;

                for (int i = 0; i < KeyAssignments.Length; i++)
                {
                    KeyAssignments[i] = -1;
                }

                Cmd_XP = 0;

                // After this reset the threshold is (1 - 1) * 125, with the same special case for
                // level 1 that CheckCommander uses.
                XPForNext = (Cmd_level - 1) * 125;
                if (Cmd_level == 1) { XPForNext = 110; }

                SaveProfile();



            }







            // Window input is ignored while the name prompt is visible.
            if (Selected && !TxtWnd.Visible)
            {
                bool PrereqMet;

                // An unlock question can only be raised with a point to spend and no dialog
                // already open.
                if (Cmd_AttributePoints > 0 && !Ask.Visible)
                {
                    for (int i = 0; i < SkillAmount; i++)
                    {
                        PrereqMet = false;
                        // A skill is offered when its prerequisite has at least one level and it
                        // is below MaxLevels. A SecondaryPrereqID of -1 means there is no second
                        // prerequisite; otherwise that skill must be unlocked too.
                        // RenderCmdWndToTarget repeats this test to tint offered skills green, so
                        // the two must stay in step.
                        if (SkillLevels[SkillList.SkillTypes[i].PrereqID] > 0
                            && SkillLevels[i] < SkillList.SkillTypes[i].MaxLevels)
                        { PrereqMet = true; }



                        if (SkillList.SkillTypes[i].SecondaryPrereqID > -1)
                        {
                            if (SkillLevels[SkillList.SkillTypes[i].SecondaryPrereqID] == 0)
                            {
                                PrereqMet = false;
                            }
                        }



                        // Hit tests use strict bounds, so the outer pixel edges of a button do not
                        // count.
                        if (PrereqMet
                         && (MX > SkillPos[i].X && MX < SkillPos[i].X + ButtonS
                         && MY > SkillPos[i].Y && MY < SkillPos[i].Y + ButtonS))
                        {
                            MouseState MState = Mouse.GetState();
                            // Acts only on the press edge: the field MState holds last frame's
                            // mouse and is hidden here by a local of the same name.
                            if (MState.LeftButton == ButtonState.Pressed && this.MState.LeftButton == ButtonState.Released)
                            {
                                SelAb = i;
                                 if (SkillLevels[i] == 0){ Ask.ChangeText(Cmd_Lng.GetString("UnlockQuestion")); }
                                if (SkillLevels[i] > 0) { Ask.ChangeText(Cmd_Lng.GetString("UpgradeQuestion")); }
                                Ask.Display();
                                // Returns at once, so the rest of this Update is skipped for the
                                // frame, including storing the mouse state and base.Update.
                                return;

                            }
                        }





                    }


                }

                // A Yes answer spends the point, raises the skill, saves both values, starts the
                // flare on that skill and delays dragging. ReturnVal is reset to a space so the
                // answer is handled only once.
                if (Ask.ReturnVal == "Yes" && SelAb > -1)
                {
                    Ask.ReturnVal = " ";
                    Ask.Visible = false;



                    Cmd_AttributePoints--;
                    SkillLevels[SelAb]++;

                    CommanderProfile.SetString("__A/!", Cmd_AttributePoints.ToString());
                    CommanderProfile.SetString(SkillList.SkillTypes[SelAb].Identifier, SkillLevels[SelAb].ToString());
                    SaveProfile();

                    // Until Draw has counted this down to 0, no drag can start.
                    DragDelay = 50;

                    FlareID = SelAb;
                    FlareAlpha = 255;
                    SelAb = -1;


                    aMain.Audio.PlaySound(SoundEffectName.SkillUnlock, 0f);

                    Ask.Update(gameTime);

                }

                if (Ask.ReturnVal == "No")
                {
                    Ask.ReturnVal = " ";
                    Ask.Visible = false;
                    Ask.Update(gameTime);
                }

                // While the dialog is up it is updated here, and the panel's own Clicked is
                // cleared so a click meant for the dialog cannot toggle the window.
                if (Ask.Visible)
                {
                    Ask.Update(gameTime);
                    Clicked = false;
                }


            }

            // Left-edge column layout shared with Draw: 42-pixel buttons one pixel apart, eight of
            // them centred vertically. Q = 42 * 8 / 2 + 4 = 172, so on a 768-pixel screen slot 0
            // spans y 212 to 254 and slot i starts at 212 + 43 * i.
            int SqrBtn = 42;
            int Q = SqrBtn * 8 / 2 + 4;

            if (!Selected && aMain.InGame && !HideSkills)
            {
                for (int i = 0; i < 8; i++)
                {
                    // Empty slots and the cooldown block clicks; energy is checked inside
                    // UseSkill, which reports any shortfall.
                    if (KeyAssignments[i] > -1 && SkillsDelay <= 0)
                    {
                        if (MX > 16 && MX < 16 + SqrBtn
                     && MY > WndHeight / 2 - Q + i * (SqrBtn + 1) && MY < WndHeight / 2 - Q + i * (SqrBtn + 1) + SqrBtn)
                        {
                            MouseState MState = Mouse.GetState();
                            if (MState.LeftButton == ButtonState.Pressed && this.MState.LeftButton == ButtonState.Released)
                            {
                                UseSkill(i, gameTime);


                            }
                        }
                    }




                }

            }

            if (WasDrawn)
            {
                #region Seconds
                // Elapsed seconds are capped at 0.4, so one long stall cannot drain timers or
                // shrink effects in a single jump.
                float s = (float)gameTime.ElapsedGameTime.TotalSeconds;





                if (s > 0.4f) { s = 0.4f; }

                #endregion

                // Cursor 0 is forced while the open window is shown in game.
                if (aMain.InGame && Selected && !HideCommanderButton)
                { aMain.SetCur = 0; }


                if (SkillsDelay > 0)
                {
                    SkillsDelay -= s;
                    aMain.CanStillClick = false;
                }


                // F1 to F8 act on the press edge against kState. If several go down in the same
                // frame, the highest key wins, because each later check overwrites Secondary.
                if (aMain.InGame && !Selected && !HideSkills && SkillsDelay <= 0)
                {


                    int Secondary = -1;


                    KeyboardState ks = Keyboard.GetState();
                    if (ks.IsKeyDown(Keys.F1) && kState.IsKeyUp(Keys.F1))
                    {
                        Secondary = 0;

                    }


                    ks = Keyboard.GetState();
                    if (ks.IsKeyDown(Keys.F2) && kState.IsKeyUp(Keys.F2))
                    {
                        Secondary = 1;

                    }

                    ks = Keyboard.GetState();
                    if (ks.IsKeyDown(Keys.F3) && kState.IsKeyUp(Keys.F3))
                    {
                        Secondary = 2;


                    }

                    ks = Keyboard.GetState();
                    if (ks.IsKeyDown(Keys.F4) && kState.IsKeyUp(Keys.F4))
                    {
                        Secondary = 3;

                    }

                    ks = Keyboard.GetState();
                    if (ks.IsKeyDown(Keys.F5) && kState.IsKeyUp(Keys.F5))
                    {
                        Secondary = 4;

                    }

                    ks = Keyboard.GetState();
                    if (ks.IsKeyDown(Keys.F6) && kState.IsKeyUp(Keys.F6))
                    {
                        Secondary = 5;

                    }

                    ks = Keyboard.GetState();
                    if (ks.IsKeyDown(Keys.F7) && kState.IsKeyUp(Keys.F7))
                    {
                        Secondary = 6;

                    }

                    ks = Keyboard.GetState();
                    if (ks.IsKeyDown(Keys.F8) && kState.IsKeyUp(Keys.F8))
                    {
                        Secondary = 7;



                    }

                    if (Secondary > -1)
                    {
                        if (KeyAssignments[Secondary] > -1)
                        {

                            UseSkill(Secondary, gameTime);


                        }

                    }
            }

                    // Shrinks the level-up flare at 600 pixels per second, so from 640 it reaches
                    // 0 in about 1.07 seconds.
                    LevelUpWidth = LevelUpWidth - s * 600;

                    if (aMain.InGame && !Selected && !HideSkills)
                    {
                        // Energy refills only while playing with the window closed and the skills
                        // shown. NrgDelay keeps counting while energy is full, so the first point
                        // after spending can arrive immediately.
                        NrgDelay += s;

                        if (CurrentNrg < 100 && NrgDelay >= cNRGDelay)
                        {
                            NrgDelay = 0;
                            CurrentNrg++;
                        }

                    }




                    // Cleared so the next Update waits for another visible-cursor Draw.
                    WasDrawn = false;

                    // Right-clicking a slot in the open window empties it and saves the bindings;
                    // this fires for as long as the button is held, not just on its edge.
                    if (Selected && !Ask.Visible)
                    {
                        for (int i = 0; i < 8; i++)
                        {
                            if (MX > (i * (SkillSize + 1))
                                && MX < (i * (SkillSize + 1)) + SkillSize)
                            {
                                if (MY > 512
                                    && MY < 512 + SkillSize)
                                {

                                    MouseState MState = Mouse.GetState();
                                    if (MState.RightButton == ButtonState.Pressed)
                                    {
                                        KeyAssignments[i] = -1;
                                        StoreKeyBindings();
                                    }

                                }


                            }




                        }
                    }


                    // A hidden button cannot be toggled by a click.
                    if (Clicked && HideCommanderButton) { Clicked = false; }
                    if (!Ask.Visible)
                    {
                        // Toggles the window on a button click (not in first-time mode and not
                        // under the name prompt), when first-time mode has seen its first skill
                        // slotted, or when Escape is released while the window is open and no name
                        // is being typed.
                        if ((Clicked && !TxtWnd.Visible && !HideCommanderButton && FirstTime == false) ||

                        (this.FirstTime && this.FirstTimeDone ||
                        (this.Selected && !DisplayNamingWnd && Keyboard.GetState().IsKeyUp(Keys.Escape)
                        && kState.IsKeyDown(Keys.Escape))))

                        {

                            Selected = !Selected;
                            // The language file and descriptions are reloaded on each toggle, so a
                            // language change shows the next time the window opens or closes.
                            Cmd_Lng.LoadLanguage("Language\\" + aMain.Selected_Lng + "\\Cmd");

                            for (int x = 0; x < SkillAmount; x++)
                            {
                                SkillDescript[x] = Utility.WordWrap(Cmd_Lng.GetString(SkillList.SkillTypes[x].TranslationID), 50);
                            }



                            FirstTime = false;
                            AnimationFinished = false;
                            Clicked = false;
                            Delay = 30;

                            if (Selected)
                            {
                                // Opening stops looped ambience and pauses any running
                                // transmission; closing resumes the transmission.
                                aMain.Audio.StopLoopedAmbiences();
                                Anim.PlayOpenAnim();

                                if (aMain.GUI.IsTransmission)
                                {
                                    aMain.Audio.PauseTransmission();
                                }
                            }
                            if (!Selected)
                            {
                                Anim.PlayClosedAnim();

                                if (aMain.GUI.IsTransmission)
                                {
                                    aMain.Audio.ResumeTransmission();
                                }
                            }
                        }

                    }

                    // Stored after both the F-key and Escape checks, so each of them compared
                    // against the previous frame.
                    kState = Keyboard.GetState();

                    // While naming, the text window and its OK button are updated from here. On
                    // OK, the name is stored and saved, and the open animation plays for the
                    // window CheckCommander already selected.
                    if (DisplayNamingWnd)
                    {
                        aMain.CanStillClick = true;
                        TxtWnd.Btn_Ok.Update(gameTime);
                        TxtWnd.Update(gameTime);

                        if (TxtWnd.ReturnVal == "PressedOK")
                        {
                            TxtWnd.ReturnVal = " ";
                            TxtWnd.Visible = false;
                            TxtWnd.Btn_Ok.Visible = false;

                            DisplayNamingWnd = false;
                            CommanderName = TxtWnd.DisplayText;
                            CommanderProfile.SetString("CN_", CommanderName);

                            Anim.PlayOpenAnim();

                            SaveProfile();


                        }



                    }
                    LState = Mouse.GetState().LeftButton;

                    if (Selected)
                    {
                        if (DarkenAlpha < 120) { DarkenAlpha += 2; }


                        Anim.Update(gameTime);

                    }




                }





                // Outside the WasDrawn block, so closing the window clears the overlay on the same
                // update.
                if (!Selected)
                {
                    DarkenAlpha = 0;
                }
                // Kept as last frame's mouse for the edge checks above.
                MState = Mouse.GetState();

                base.Update(gameTime);


            }


        




    /// <summary>
    /// Writes all eight slots to the profile keys F1 to F8 that CheckCommander reads back, then
    /// saves.
    /// </summary>
    public void StoreKeyBindings()
        {

            CommanderProfile.SetString("F1", KeyAssignments[0].ToString());
            CommanderProfile.SetString("F2", KeyAssignments[1].ToString());
            CommanderProfile.SetString("F3", KeyAssignments[2].ToString());
            CommanderProfile.SetString("F4", KeyAssignments[3].ToString());
            CommanderProfile.SetString("F5", KeyAssignments[4].ToString());
            CommanderProfile.SetString("F6", KeyAssignments[5].ToString());
            CommanderProfile.SetString("F7", KeyAssignments[6].ToString());
            CommanderProfile.SetString("F8", KeyAssignments[7].ToString());

            SaveProfile();
        }

        
        /// <summary>
        /// Paints the window's contents into CmdWnd: name, level, win count, experience bar, points
        /// left, the tinted skill tree, the unlock flare and the slot row. It switches the device
        /// to CmdWnd, clears it to transparent and restores the back buffer at the end. It calls
        /// Begin on aMain.spriteBatch, which throws if that batch is already begun. Draw only shows
        /// the result, so the window reflects the last time this ran.
        /// </summary>
        public void RenderCmdWndToTarget()
        {
            #region Set_Cursor
            int MX, MY;

            MX = aMain.MX;
            MY = aMain.MY;

            #endregion

            GraphicsDevice.SetRenderTarget(CmdWnd);
            GraphicsDevice.Clear(Color.Transparent);




            const int ButtonS = 51;

            // Colour of the writing
            Color Colz = Color.LightSkyBlue;

            // Text colour follows the current player, with light sky blue for player 1 or any
            // other value.
            if (aMain.CurrentPlayer == 2) { Colz = Color.LightGreen; }
            if (aMain.CurrentPlayer == 3) { Colz = Color.LightPink; }
            if (aMain.CurrentPlayer == 4) { Colz = Color.LightYellow; }


            aMain.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);

            aMain.spriteBatch.DrawString(this.Font, CommanderName, new Vector2(Pos.X + 110, Pos.Y + 20), Colz);
            // Hovering the name highlights it, and holding the left button reopens the name
            // prompt; this checks the button's level rather than its edge and runs as part of
            // rendering.
            if (MX > Pos.X + 110 && MX < Pos.X + 210
                && MY > Pos.Y + 20 && MY < Pos.Y + 41)
            {
                aMain.spriteBatch.DrawString(this.Font, CommanderName, new Vector2(Pos.X + 110, Pos.Y + 20), Color.White);
                if (Mouse.GetState().LeftButton == ButtonState.Pressed)
                {

                    TxtWnd.DisplayText = "";
                    TxtWnd.Display(Cmd_Lng.GetString("Type_Char_Name"));
                    DisplayNamingWnd = true;


                }
            }



            aMain.spriteBatch.DrawString(this.Font, Cmd_Lng.GetString("Level")
                + ": " + Cmd_level.ToString(), new Vector2(Pos.X + 110, Pos.Y + 45), Color.White);

            aMain.spriteBatch.DrawString(this.Font, Cmd_Lng.GetString("Games_Won")
                + ": " + Cmd_Gamewon.ToString(), new Vector2(Pos.X + 266, Pos.Y + 20), Color.White);


            aMain.spriteBatch.Draw(this.Bar, new Rectangle(12, 78, 488, 16), Color.White);

            // Fill width scales XP to the 488-pixel bar, so 55 of 110 gives 244. The source
            // rectangle takes the first W columns, so the fill texture is cropped rather than
            // stretched.
            int W = (Cmd_XP * 488) / XPForNext;
            aMain.spriteBatch.Draw(this.BarFull, new Rectangle(12, 78, W - 2, 16), new Rectangle(0, 0, W, 16), Color.White);
            string XPString = "XP: " + Cmd_XP.ToString() + " / " + XPForNext.ToString();

            Vector2 size = Font_sm.MeasureString(XPString);

            // Centres the XP text over the bar using its measured width.
            aMain.spriteBatch.DrawString(this.Font_sm, XPString, new Vector2(Pos.X + 12 + 488 / 2 - size.X / 2, 77), Color.White);

            aMain.spriteBatch.DrawString(this.Font_sm, Cmd_Lng.GetString("APs")
                + ": " + Cmd_AttributePoints.ToString(), new Vector2(10, 484), Color.White);

            

            aMain.spriteBatch.Draw(this.TreePart, new Rectangle(119, 160, 262, 266), Color.White);

            // Each skill is layered: the base button, a green copy when a point can go into it,
            // the lit version on hover, then its icon. The icon is drawn dimmed when locked, white
            // when owned and green when it can take a point.
            for (int i = 0; i < SkillAmount; i++)
            {


                aMain.spriteBatch.Draw(SkillBtn,
                    new Rectangle((int)SkillPos[i].X, (int)SkillPos[i].Y, ButtonS, ButtonS), Color.White);

                bool GottaSpend = false;

                if (Cmd_AttributePoints > 0)
                {
                    bool PrereqMet = false;
                    if (SkillLevels[SkillList.SkillTypes[i].PrereqID] > 0 && SkillLevels[i] < SkillList.SkillTypes[i].MaxLevels)
                    { PrereqMet = true; }


                    if (SkillList.SkillTypes[i].SecondaryPrereqID > -1)
                    {
                        if (SkillLevels[SkillList.SkillTypes[i].SecondaryPrereqID] == 0)
                        {
                            PrereqMet = false;
                        }
                    }


                    if (PrereqMet)
                    {
                        aMain.spriteBatch.Draw(SkillBtn, new Rectangle((int)SkillPos[i].X, (int)SkillPos[i].Y,
                            ButtonS, ButtonS), Color.Green);
                        GottaSpend = true;
                    }
                }
                if (MX > SkillPos[i].X && MX < SkillPos[i].X + ButtonS
                    && MY > SkillPos[i].Y && MY < SkillPos[i].Y + ButtonS)
                {

                    aMain.spriteBatch.Draw(SkillBtn_Lit, new Rectangle((int)SkillPos[i].X, (int)SkillPos[i].Y,
                    ButtonS, ButtonS), Color.White);

                }


                if (!GottaSpend)
                {
                    //Unavailable skills
                    if (SkillLevels[i] == 0)
                    {

                        aMain.spriteBatch.Draw(SkillTex[i], new Rectangle((int)SkillPos[i].X + 1, (int)SkillPos[i].Y + 1, ButtonS - 2, ButtonS - 2), new Color(65, 65, 65, 65));

                    }

                    // Available skills
                    if (SkillLevels[i] > 0)
                    {
                        aMain.spriteBatch.Draw(SkillTex[i], new Rectangle((int)SkillPos[i].X + 1, (int)SkillPos[i].Y + 1, ButtonS - 2, ButtonS - 2), Color.White);


                    }

                }


                if (GottaSpend)
                {
                    if (SkillLevels[i] >= 0)
                    {

                        aMain.spriteBatch.Draw(SkillTex[i], new Rectangle((int)SkillPos[i].X + 1, (int)SkillPos[i].Y + 1, ButtonS - 2, ButtonS - 2), Color.Green);

                    }
                }



            }

            aMain.spriteBatch.End();

            // Additive blending brightens what lies beneath. The flare is drawn twice to double
            // its strength, and the loop only finds FlareID's position.
            aMain.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Additive);

            if (FlareID > -1)
            {
                for (int i = 0; i < SkillAmount; i++)
                {
                    if (i == FlareID)
                    {
                        // Flares is indexed by CurrentPlayer - 1, so players 1 to 4 use entries 0
                        // to 3; the 501 by 271 rectangle spreads well beyond the 51-pixel button.
                        aMain.spriteBatch.Draw(aMain.GUI.Flares[aMain.CurrentPlayer - 1], new Rectangle((int)SkillPos[i].X - 235, (int)SkillPos[i].Y - 113,
                            ButtonS + 450, ButtonS + 220), new Color(FlareAlpha, FlareAlpha, FlareAlpha, FlareAlpha));

                        aMain.spriteBatch.Draw(aMain.GUI.Flares[aMain.CurrentPlayer - 1], new Rectangle((int)SkillPos[i].X - 235, (int)SkillPos[i].Y - 113,
                            ButtonS + 450, ButtonS + 220), new Color(FlareAlpha, FlareAlpha, FlareAlpha, FlareAlpha));

                        break;
                    }
                }

            }

            aMain.spriteBatch.End();
            aMain.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
            // The slot row sits right under the 512-pixel window area, with 63-pixel buttons on a
            // 64-pixel pitch. Slot i spans x from 64 * i to 64 * i + 63, matching the hit tests in
            // Update and Draw.
            for (int i = 0; i < 8; i++)
            {
                aMain.spriteBatch.Draw(SkillBtn, new Rectangle(i * (SkillSize + 1), 512, SkillSize, SkillSize), Color.White);


                if (MX > (i * (SkillSize + 1))
                    && MX < (i * (SkillSize + 1)) + SkillSize)
                {
                    if (MY > 512
                        && MY < 512 + SkillSize)
                    {
                        aMain.spriteBatch.Draw(SkillBtn_Lit, new Rectangle(i * (SkillSize + 1), 512, SkillSize, SkillSize), Color.White);
                    }


                }

                if (KeyAssignments[i] > -1)
                {
                    aMain.spriteBatch.Draw(SkillTex[KeyAssignments[i]], new Rectangle(i * (SkillSize + 1) + 1, 512 + 1, SkillSize - 2, SkillSize - 2), Color.White);
                    

                }

                // The label is drawn twice, black offset by two pixels and then white, for a drop
                // shadow.
                aMain.spriteBatch.DrawString(this.Font_sm, "F" + Convert.ToString(i + 1), new Vector2(i * (SkillSize + 1) + 6, 512 + SkillSize - 18), Color.Black);
                aMain.spriteBatch.DrawString(this.Font_sm, "F" + Convert.ToString(i + 1), new Vector2(i * (SkillSize + 1) + 4, 512 + SkillSize - 20), Color.White);


            }


            aMain.spriteBatch.End();

            // Returns drawing to the back buffer.
            GraphicsDevice.SetRenderTarget(null);






        }
        /// <summary>
        /// Draws the tooltip for skill index i at the cursor, with c colouring the body. The
        /// background is sized from ToolText, which is only measured, never drawn. The title is
        /// drawn in white, then SString, which starts with a newline, is drawn over it from the
        /// second line on.
        /// </summary>
        public void DisplayToolTip(int MX, int MY, int i, Color c)
        {
            // Same strength formula as UseSkill, so the tooltip shows the value the skill will
            // apply.
            int Amount = SkillList.SkillTypes[i].DefaultAmount;

            if (SkillLevels[i] > 1)
            {
                Amount += SkillList.SkillTypes[i].LevelBonus * (SkillLevels[i] - 1);

            }


            string ToolText = Cmd_Lng.GetString(SkillList.SkillTypes[i].SkillName);
            ToolText += "\n" + SkillDescript[i];

            

            ToolText += "\n" + Cmd_Lng.GetString("Amount") + ": "
                + Amount.ToString() + "%";
            ToolText += "\n" + Cmd_Lng.GetString("NrgCost") + ": "
          + SkillList.SkillTypes[i].EnergyCost.ToString();
            ToolText += "\n" + Cmd_Lng.GetString("SkillLvl") + ": "
          + SkillLevels[i] + " / " + SkillList.SkillTypes[i].MaxLevels;



            Vector2 size = Font_sm.MeasureString(ToolText);

            string SString = "\n" + SkillDescript[i];

            // Skills 6, 8, 10, 14 and 15 drop the percentage line. Skills 6 and 15 put a blank
            // line in its place, 8 shows a radius, and 10 and 14 show a plain amount, so SString
            // keeps the same line count as the measured ToolText.
            switch (i)
            {

                case 6: break;
                case 8: break;
                case 10: break;
                case 14: break;
                case 15: break;

                default: SString += "\n" + Cmd_Lng.GetString("Amount") + ": " + Amount.ToString() + "%"; break;
            }
            if (i == 6 || i == 15) { SString += "\n"; }
            if (i == 8) { SString += "\n" + Cmd_Lng.GetString("Radius") + ": " + Amount.ToString(); }



            if (i == 10 || i == 14) { SString += "\n" + Cmd_Lng.GetString("Amount") + ": " + Amount.ToString(); }

            SString += "\n" + Cmd_Lng.GetString("NrgCost") + ": " + SkillList.SkillTypes[i].EnergyCost.ToString();
            SString += "\n" + Cmd_Lng.GetString("SkillLvl") + ": " + SkillLevels[i] + " / " + SkillList.SkillTypes[i].MaxLevels;


            this.aMain.spriteBatch.Draw(Tooltip,
                new Rectangle(MX + 16, MY + 16, (int)size.X
                    + 32, (int)size.Y + 8), Color.White);

            this.aMain.spriteBatch.DrawString(Font_sm, Cmd_Lng.GetString(SkillList.SkillTypes[i].SkillName),
                new Vector2(MX + 16 + 16, MY + 16 + 4), Color.White);
            this.aMain.spriteBatch.DrawString(Font_sm, SString,
                new Vector2(MX + 16 + 16, MY + 16 + 4), c);





        }

        
        /// <summary>
        /// Draws in layers. First come the energy bar and skill column while playing with the
        /// window closed. Then comes the window: the open or close animation until it finishes, and
        /// afterwards the darkened screen, frame, CmdWnd image, tooltips and skill dragging.
        /// Tutorial hints, the button, the level-up flares and the selected-button overlay follow,
        /// and the decision dialog is drawn last, so it sits on top. Drag and drop is handled here
        /// rather than in Update.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            if (HideCommanderButton && HideSkills) { return; }

            #region Dimensions

            int MX, MY;

            MX = aMain.MX;
            MY = aMain.MY;

            const int ButtonS = 51;
            #endregion


            Vector2 Lol = aMain.spriteFont.MeasureString(DisplayText);


            #region Screen_Settings

            int WndWidth, WndHeight;

            Viewport viewport = GraphicsDevice.Viewport;

            WndWidth = viewport.Width;
            WndHeight = GraphicsDevice.Viewport.Height;
            float s = (float)gameTime.ElapsedGameTime.TotalSeconds;





            if (s > 0.4f) { s = 0.4f; }

            #endregion
            // Counted per Draw call, not per second.
            if (DragDelay > 0) { DragDelay--; }

            // Permits the next Update's main block to run.
            if (aMain.IsMouseVisible) { WasDrawn = true; }



            Color Colz = Color.LightSkyBlue;

            if (aMain.CurrentPlayer == 2) { Colz = Color.LightGreen; }
            if (aMain.CurrentPlayer == 3) { Colz = Color.LightPink; }
            if (aMain.CurrentPlayer == 4) { Colz = Color.LightYellow; }





            // Energy Render
            if (!Selected && aMain.InGame && !HideSkills)
            {


                // W is the on-screen bar height, centred vertically, and the fill grows up from
                // the bottom. Example: 50 energy gives 210 pixels on screen, taken from source
                // rows 244 to 488.
                int W = 420;
                int SqrBtn = 42;
                int Q = SqrBtn * 8 / 2 + 4;


                aMain.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);

                aMain.spriteBatch.Draw(this.BarNrg, new Rectangle(0, WndHeight / 2 - W / 2, 16, W), Color.White);

                int CurFillHeight = CurrentNrg * W / 100;

                int CurRectHeight = CurrentNrg * 488 / 100;

                aMain.spriteBatch.Draw(this.BarNrgFull, new Rectangle(0, (WndHeight / 2 + W / 2) - CurFillHeight, 16, CurFillHeight),
                    new Rectangle(0, 488 - CurRectHeight, 16, CurRectHeight), Color.White);


                for (int i = 0; i < 8; i++)
                {
                    if (KeyAssignments[i] > -1)
                    {
                        // The base button shows only when the skill is affordable; otherwise
                        // SkillBtn_Off is drawn further down.
                        if (CurrentNrg >= SkillList.SkillTypes[KeyAssignments[i]].EnergyCost)
                        {
                            aMain.spriteBatch.Draw(SkillBtn, new Rectangle(16, WndHeight / 2 - Q + i * (SqrBtn + 1),
                                SqrBtn, SqrBtn), Color.White);
                        }

                            if (SkillsDelay <= 0)
                            {
                                if (MX > 16 && MX < 16 + SqrBtn
                             && MY > WndHeight / 2 - Q + i * (SqrBtn + 1) && MY < WndHeight / 2 - Q + i * (SqrBtn + 1) + SqrBtn)
                                {

                                    if (CurrentNrg >= SkillList.SkillTypes[KeyAssignments[i]].EnergyCost)
                                    {
                                    aMain.spriteBatch.Draw(SkillBtn_Lit, new Rectangle(16, WndHeight / 2 - Q + i * (SqrBtn + 1),
                                SqrBtn, SqrBtn), Color.White);
                                    }


                                    DisplayToolTip(MX, MY, KeyAssignments[i], Colz);


                                }
                            }
                        if (CurrentNrg >= SkillList.SkillTypes[KeyAssignments[i]].EnergyCost)
                        {
                            aMain.spriteBatch.Draw(SkillTex[KeyAssignments[i]], new Rectangle(16 + 1, WndHeight / 2 - Q + i * (SqrBtn + 1) + 1,
                                SqrBtn - 2, SqrBtn - 2), Color.White);
                        }
                        if (CurrentNrg < SkillList.SkillTypes[KeyAssignments[i]].EnergyCost)
                        {

                            // When short of energy, the icon is revealed from the bottom up in
                            // proportion to charge, dimmed, with a line at the fill level; the
                            // rectangle named SrcRect is the destination. Example: cost 40 at 10
                            // energy gives 0.25, so 10 of 40 pixels show, taken from source rows
                            // 96 to 128.
                            float CurNrgFloat = CurrentNrg;
                            float MaxNrgFloat = SkillList.SkillTypes[KeyAssignments[i]].EnergyCost;

                            if (CurNrgFloat > MaxNrgFloat) { CurNrgFloat = MaxNrgFloat; }

                            float Percentage = CurNrgFloat / MaxNrgFloat;

                            float AlphaPercentage = Percentage * 128;

                            float HeightP = Percentage * (float)(SqrBtn - 2);

                            Rectangle SrcRect = new Rectangle(17, WndHeight / 2 - Q + i * (SqrBtn + 1) + 1 + (SqrBtn - (int)HeightP),
                                SqrBtn - 2, (int)HeightP);

                            Rectangle SrcRect2 = new Rectangle(0, 128 - (int)AlphaPercentage, 128, (int)AlphaPercentage);

                            Rectangle DestRect = new Rectangle(16, WndHeight / 2 - Q + i * (SqrBtn + 1), SqrBtn, SqrBtn);

                            aMain.spriteBatch.Draw(SkillBtn_Off, DestRect, Color.White);

                            aMain.spriteBatch.Draw(SkillTex[KeyAssignments[i]], SrcRect, SrcRect2, new Color(100, 100, 100, 100));
                            aMain.spriteBatch.Draw(Line, new Rectangle(SrcRect.X - 5, SrcRect.Y - 1, SrcRect.Width + 10, 2), Color.LightSkyBlue);
                            // Re-armed on every frame the skill is unaffordable, so the ring below
                            // plays each time the slot becomes affordable.
                            FXSize[i] = 1f;

                        }



                        // Outlines the slot armed by UseSkill while it stays affordable.
                        if (SelSkill == i && CurrentNrg >= SkillList.SkillTypes[KeyAssignments[i]].EnergyCost)
                        {

                            aMain.spriteBatch.Draw(SkillBtn_Sel, new Rectangle(16, WndHeight / 2 - Q + i * (SqrBtn + 1),
                            SqrBtn, SqrBtn), Color.LightGreen);

                        }



                        if (CurrentNrg >= SkillList.SkillTypes[KeyAssignments[i]].EnergyCost)
                        { aMain.spriteBatch.DrawString(this.Font_sm, "F" + Convert.ToString(i + 1), new Vector2(16 + 3, (float)(WndHeight / 2 - Q + i * (SqrBtn + 1) + SqrBtn / 2 + 2 + 1)), Color.Black);
                            aMain.spriteBatch.DrawString(this.Font_sm, "F" + Convert.ToString(i + 1), new Vector2(16 + 2, (float)(WndHeight / 2 - Q + i * (SqrBtn + 1) + SqrBtn / 2 + 2)), Color.White); }
                        if (CurrentNrg < SkillList.SkillTypes[KeyAssignments[i]].EnergyCost)
                        {
                            aMain.spriteBatch.DrawString(this.Font_sm, "F" + Convert.ToString(i + 1), new Vector2(16 + 3, (float)(WndHeight / 2 - Q + i * (SqrBtn + 1) + SqrBtn / 2 + 2 + 1)), Color.Black);
                            aMain.spriteBatch.DrawString(this.Font_sm, "F" + Convert.ToString(i + 1), new Vector2(16 + 2, (float)(WndHeight / 2 - Q + i * (SqrBtn + 1) + SqrBtn / 2 + 2)), Color.Gray); }



                        // Shows how many casts the current energy covers, from x2 up to x5, with
                        // each later test overwriting the earlier one. Example: 100 energy at cost
                        // 30 gives x3, since x4 would need 120. The four black copies offset by
                        // two pixels form an outline.
                        string Amount = "n";
                        if (CurrentNrg >= SkillList.SkillTypes[KeyAssignments[i]].EnergyCost * 2) { Amount = "x2"; }
                        if (CurrentNrg >= SkillList.SkillTypes[KeyAssignments[i]].EnergyCost * 3) { Amount = "x3"; }
                        if (CurrentNrg >= SkillList.SkillTypes[KeyAssignments[i]].EnergyCost * 4) { Amount = "x4"; }
                        if (CurrentNrg >= SkillList.SkillTypes[KeyAssignments[i]].EnergyCost * 5) { Amount = "x5"; }
                        if (Amount != "n")
                        {
                            aMain.spriteBatch.DrawString(aMain.GUI.smallFont, Amount, new Vector2(18 + SqrBtn / 3 - 3 + 2, (float)(WndHeight / 2 - Q + i * (SqrBtn + 1)) + 2), Color.Black);
                            aMain.spriteBatch.DrawString(aMain.GUI.smallFont, Amount, new Vector2(18 + SqrBtn / 3 - 3 + 2, (float)(WndHeight / 2 - Q + i * (SqrBtn + 1)) - 2), Color.Black);
                            aMain.spriteBatch.DrawString(aMain.GUI.smallFont, Amount, new Vector2(18 + SqrBtn / 3 - 3 - 2, (float)(WndHeight / 2 - Q + i * (SqrBtn + 1)) - 2), Color.Black);
                            aMain.spriteBatch.DrawString(aMain.GUI.smallFont, Amount, new Vector2(18 + SqrBtn / 3 - 3 - 2, (float)(WndHeight / 2 - Q + i * (SqrBtn + 1)) + 2), Color.Black);

                            aMain.spriteBatch.DrawString(aMain.GUI.smallFont, Amount, new Vector2(18 + SqrBtn / 3 - 3, (float)(WndHeight / 2 - Q + i * (SqrBtn + 1))), Color.LightGray);
                        }
                    }
                }


                // Ring alpha is 255 * (1 - scale), so the ring fades in while shrinking from scale
                // 1 to 0 over one second; at scale 0.75, 63.75 rounds to 64.
                for (int i = 0; i < 8; i++)
                {
                    if (KeyAssignments[i] > -1 && CurrentNrg >= SkillList.SkillTypes[KeyAssignments[i]].EnergyCost
                        && FXSize[i] > 0)
                    {
                        float AlphaL = FXSize[i] * 255;
                        AlphaL = 255 - AlphaL;
                        byte Alpha = Convert.ToByte(AlphaL);



                        aMain.spriteBatch.Draw(this.RingTex, new Vector2(16 + SqrBtn / 2, WndHeight / 2 - Q + i * (SqrBtn + 1) + SqrBtn / 2),
                    new Rectangle(0, 0, 128, 128), new Color(Alpha, Alpha, Alpha, Alpha), 0, new Vector2(128 / 2, 128 / 2), FXSize[i], SpriteEffects.None, 0);

                        FXSize[i] -= s;

                        if (FXSize[i] < 0) { FXSize[i] = 0; }
                    }
                }

                aMain.spriteBatch.End();



            }




            // Commander Window Render
            if (!DisplayNamingWnd && !AnimationFinished)
            {
                // Until AnimationFinished is set, only the darkening and Anim.Render are drawn;
                // each toggle resets it to false.
                if (Selected)
                {
                    aMain.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
                    aMain.spriteBatch.Draw(this.Square, new Rectangle(0, 0, GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height), new Color(0, 0, 0, (int)DarkenAlpha));
                    aMain.spriteBatch.End();
                }
                Anim.Render();

            }

            if (Selected && !DisplayNamingWnd && AnimationFinished)
            {
                aMain.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
                aMain.spriteBatch.Draw(this.Square, new Rectangle(0, 0, GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height), new Color(0, 0, 0, (int)DarkenAlpha));


                // The frame texture is placed at Pos with the base Alpha, while the CmdWnd image
                // is placed at the screen origin.
                aMain.spriteBatch.Draw(this.WndTex, new Rectangle((int)Pos.X, (int)Pos.Y,
                    512, 512), new Color(255, 255, 255, (int)Alpha));

                aMain.spriteBatch.Draw((Texture2D)CmdWnd,
                    new Rectangle(0, 0,
                        512, 512 + SkillSize), Color.White);

                if (!TxtWnd.Visible)
                {

                    for (int i = 0; i < SkillAmount; i++)
                    {

                         if (!Ask.Visible && (MX > SkillPos[i].X && MX < SkillPos[i].X + ButtonS
                          && MY > SkillPos[i].Y && MY < SkillPos[i].Y + ButtonS))
                        {


                            DisplayToolTip(MX, MY, i, Colz);

                        }

                        // A drag can start only on an owned skill that is maxed out, or when no
                        // points remain; a click on a skill that can still take a point goes to
                        // the unlock dialog in Update instead.
                        if (Dragging == -1 && DragDelay <= 0 && !Ask.Visible && (MX > SkillPos[i].X && MX < SkillPos[i].X + ButtonS
                          && MY > SkillPos[i].Y && MY < SkillPos[i].Y + ButtonS))
                        {

                            if (SkillLevels[i] > 0
                                 && (SkillLevels[i] == SkillList.SkillTypes[i].MaxLevels ||
                                     Cmd_AttributePoints == 0))
                            {
                                MouseState MState = Mouse.GetState();
                                if (MState.LeftButton == ButtonState.Pressed)
                                {
                                    Dragging = i;

                                }
                            }


                        }

                        // Hovering a slot shows a two-line help tooltip; its height is three times
                        // one line, with the second string drawn 48 pixels below the first.
                        if (Dragging == -1 && !Ask.Visible)
                        {
                            for (int Slot = 0; Slot < 8; Slot++)
                            {
                                if (MX > (Slot * (SkillSize + 1))
                                    && MX < (Slot * (SkillSize + 1)) + SkillSize)
                                {
                                    if (MY > 512
                                        && MY < 512 + SkillSize)
                                    {

                                        String ToolText = Cmd_Lng.GetString("SkillToolTip_00");
                                        String ToolText2 = Cmd_Lng.GetString("SkillToolTip_01");
                                        Vector2 Size = Font_sm.MeasureString(ToolText);
                                        Size.Y = Size.Y * 3;


                                        this.aMain.spriteBatch.Draw(Tooltip,
                                        new Rectangle(MX + 16, MY + 16, (int)Size.X
                                            + 32, (int)Size.Y + 8), Color.White);

                                        this.aMain.spriteBatch.DrawString(Font_sm, ToolText,
new Vector2(MX + 16 + 16, MY + 16 + 4), Color.White);
                                        this.aMain.spriteBatch.DrawString(Font_sm, ToolText2,
                                            new Vector2(MX + 16 + 16, MY + 16 + 48), Colz);

                                    }


                                }




                            }
                        }


                        // The dragged icon follows the cursor. On release over slot k, the skill
                        // is bound to that slot and saved, and in first-time mode this sets
                        // FirstTimeDone, which makes Update close the window. Released anywhere
                        // else, the drag is simply dropped.
                        if (Dragging == i)
                        {
                            aMain.spriteBatch.Draw(SkillTex[i], new Rectangle(MX - ButtonS / 2, MY - ButtonS / 2, ButtonS, ButtonS), Color.White);
                            if (Mouse.GetState().LeftButton == ButtonState.Released)
                            {
                                Dragging = -1;
                                for (int k = 0; k < 8; k++)
                                {
                                    if (MX > (k * (SkillSize + 1))
                                    && MX < (k * (SkillSize + 1)) + SkillSize)
                                    {
                                        if (MY > 512
                                            && MY < 512 + SkillSize)
                                        {
                                            KeyAssignments[k] = i;
                                            StoreKeyBindings();

                                            if (this.FirstTime) { this.FirstTimeDone = true; }

                                        }


                                    }




                                }

                            }


                        }
                    }
                }


                aMain.spriteBatch.End();



            }

            // Counts unlocked skills other than skill 0; with none unlocked and a point to spend,
            // the SkillTut_Open hint is drawn at the top-left while the window is closed.
            int LulCmdLevel = 0;

            for (int i = 1; i < SkillLevels.Length; i++)
            {
                if (SkillLevels[i] > 0) { LulCmdLevel++; }
            }
            
            
            if (!Selected && Cmd_AttributePoints > 0 && LulCmdLevel == 0)
            {

                String ToolText = this.Cmd_Lng.GetString("SkillTut_Open");
                ToolText = Utility.WordWrap(ToolText, 40);
                ToolText = Utility.Justify(ToolText, 400, Font_sm);

                Vector2 size = Font_sm.MeasureString(ToolText);


                aMain.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);


                aMain.spriteBatch.Draw(aMain.GUI.EquipWnd.TooltipWndHoriz[0]
                    , new Rectangle(0, 0, (int)size.X + 8 + 64, 51), Color.White);



                aMain.spriteBatch.DrawString(Font_sm, ToolText,
                    new Vector2(9 * 8 + 1, 5), Color.Black);
                aMain.spriteBatch.DrawString(Font_sm, ToolText,
                    new Vector2(9 * 8, 4), Color.White);
                aMain.spriteBatch.End();



            }

            if (!DisplayNamingWnd && !HideCommanderButton)
            {
                base.Draw(gameTime);
            }

            #region Level_Flare

            // The level-up flare is drawn every frame at its current LevelUpWidth, and a second
            // pulsing flare of 320 by 420 appears while points wait unspent with the window
            // closed.
            aMain.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Additive);

            aMain.spriteBatch.Draw(LevelFlare, new Rectangle(0, 0,
                (int)LevelUpWidth, (int)LevelUpWidth), Color.White);

            if (Cmd_AttributePoints > 0 && !Selected)
            {
                aMain.spriteBatch.Draw(LevelFlare, new Rectangle(0, 0,
                    320, 420
                    ), new Color(ca, ca, ca, ca));

            }



            aMain.spriteBatch.End();

            #endregion

            // First-time mode shows two hint boxes: one beside the tree and one to the right of
            // the slot row.
            if (Selected && !DisplayNamingWnd && FirstTime)
            {
                String ToolText = this.Cmd_Lng.GetString("FirstTime_0");
                ToolText = Utility.WordWrap(ToolText, 36);
                ToolText = Utility.Justify(ToolText, 350, Font_sm);

                Vector2 size = Font_sm.MeasureString(ToolText);

                String ToolText2 = this.Cmd_Lng.GetString("FirstTime_1");

                Vector2 size2 = Font_sm.MeasureString(ToolText2);

                aMain.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);


                aMain.spriteBatch.Draw(aMain.GUI.EquipWnd.TooltipWndHoriz[0]
                    , new Rectangle(286, 110, (int)size.X + 8, 51), Color.White);

                aMain.spriteBatch.Draw(aMain.GUI.EquipWnd.TooltipWndHoriz[0]
                   , new Rectangle(512, 512 + 20, (int)size2.X + 8, 25), Color.White);

                aMain.spriteBatch.DrawString(Font_sm, ToolText,
                    new Vector2(291, 115), Color.Black);
                aMain.spriteBatch.DrawString(Font_sm, ToolText,
                    new Vector2(290, 114), Color.White);


                aMain.spriteBatch.DrawString(Font_sm, ToolText2,
                    new Vector2(512 + 5, 512 + 20 + 3), Color.Black);
                aMain.spriteBatch.DrawString(Font_sm, ToolText2,
                   new Vector2(512 + 4, 512 + 20 + 2), Color.White);


                aMain.spriteBatch.End();

            }

            // At level 2 with a point left, two tree and slot hints are shown at the same places
            // as the first-time hints.
            if (Selected && !DisplayNamingWnd && Cmd_level == 2
                 && Cmd_AttributePoints > 0)
            {
                String ToolText = this.Cmd_Lng.GetString("SkillTut_0");
                ToolText = Utility.WordWrap(ToolText, 36);
                ToolText = Utility.Justify(ToolText, 350, Font_sm);

                Vector2 size = Font_sm.MeasureString(ToolText);

                String ToolText2 = this.Cmd_Lng.GetString("SkillTut_1");

                Vector2 size2 = Font_sm.MeasureString(ToolText2);

                aMain.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);


                aMain.spriteBatch.Draw(aMain.GUI.EquipWnd.TooltipWndHoriz[0]
                    , new Rectangle(410, 200, (int)size.X + 8, 51), Color.White);

                aMain.spriteBatch.Draw(aMain.GUI.EquipWnd.TooltipWndHoriz[0]
                    , new Rectangle(512, 512 + 20, (int)size2.X + 8, 25), Color.White);

                aMain.spriteBatch.DrawString(Font_sm, ToolText,
                    new Vector2(419, 205), Color.Black);
                aMain.spriteBatch.DrawString(Font_sm, ToolText,
                    new Vector2(418, 204), Color.White);


                aMain.spriteBatch.DrawString(Font_sm, ToolText2,
                    new Vector2(512 + 5, 512 + 20 + 3), Color.Black);
                aMain.spriteBatch.DrawString(Font_sm, ToolText2,
                   new Vector2(512 + 4, 512 + 20 + 2), Color.White);


                aMain.spriteBatch.End();


            }





            if (Selected && !DisplayNamingWnd)
            {
                aMain.spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
                aMain.spriteBatch.Draw(this.BtnSelTex, new Rectangle((int)Pos.X, (int)Pos.Y,
                    (int)Size.X, (int)Size.Y), new Color(255, 255, 255, (int)Alpha));
                aMain.spriteBatch.End();
            }


            // The dialog is drawn directly and last, so it covers everything drawn above.
            if (Ask.Visible) { Ask.Draw(gameTime); }


        }

    }
}
