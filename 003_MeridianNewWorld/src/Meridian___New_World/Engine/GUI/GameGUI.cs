/*
 * Runs the in-game heads-up display as one drawable game component: it loads the HUD textures,
 * creates the child HUD components, turns mouse and keyboard input into selection, unit orders and
 * production or research queueing, and draws health bars, the selection panel, the production
 * queue, resource counters and scripted message boxes. Update and Draw share state through fields:
 * SelectUnit fills the stat strings and SelID that Draw shows, the drag anchor set in Update is
 * drawn as the selection box, and Update's hit boxes for queue icons and cancel buttons match the
 * rectangles Draw uses. LoadContent must run before Update, Draw or LoadUpToolTips, because it
 * allocates the arrays and child components they index. Edge-triggered input compares against
 * mouse and keyboard states saved at the very end of Update, so that save has to stay the last
 * step.
 */
using System;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Meridian___New_World.Engine.Elements;
using static Meridian___New_World.Engine.Elements.TypeCollections;
using Engine.Audio;

namespace Meridian___New_World.Engine.GUI
{
    /// <summary>
    /// Holds the HUD state shared by Update, Draw and SelectUnit. It reads and changes units,
    /// players and audio through the Main instance given to the constructor rather than owning them
    /// itself.
    /// </summary>
    public class GameGUI : Microsoft.Xna.Framework.DrawableGameComponent
    {
        /// <summary>
        /// Width and height in pixels of one production queue slot. Update's cancel hit test and
        /// Draw's queue icons both step by these, so slot A spans x from A * 34 to A * 34 + 34.
        /// </summary>
        const int CCWidth = 34;
        const int CCHeight = 34;
        /// <summary>
        /// General 16-pixel spacing, used as the tooltip offset from the cursor, as half of the
        /// bottom panel's left inset and as the base size of small icons.
        /// </summary>
        const int CCPX = 16;
        /// <summary>
        /// Index into aMain.Units of the unit shown in the selection panel; -1 means none. Most
        /// readers range-check it before indexing, because units can disappear between frames.
        /// </summary>
        public int SelID = -1;
        public SpriteFont smallFont;
        /// <summary>
        /// When true, Escape and Alt+Tab do not open the in-game menu.
        /// </summary>
        public bool RestrictIGMenu = false;
        /// <summary>
        /// Requirement flags read when production or research buttons and hotkeys are handled: an
        /// element that requires one of these buildings is refused while the matching flag is
        /// false. Nothing in this class sets them.
        /// </summary>
        public bool HasLFactory = false;
        public bool HasBarracks = false;
        public bool HasLab = false;
        public bool HasTurretCenter = false;
        /// <summary>
        /// Message log. LoadContent creates it without adding it to Game.Components, so this class
        /// draws it itself through Log.Render in Draw.
        /// </summary>
        public TLog Log;

        /// <summary>
        /// Current X positions of the three resource panels, in the order shardium, power, food.
        /// ResetResourcePos puts them at the right screen edge and Draw slides them left into
        /// place.
        /// </summary>
        int[] ResX;
        Texture2D ViewSqr;

        Texture2D HPLineBasis, ResourcePanel;
        Texture2D HPLineFill, HPLineFillBlue, HPLineFillRed, HPLineFillYellow, BlackBtn, Line;
        Texture2D[] UnitCardBtnTex;
        Texture2D[] AbilityCardBtnTex;
        Texture2D[] ResearchCardBtnTex;
        /// <summary>
        /// Portraits for transmissions, indexed by Transmission_FaceID; LoadContent fills eight
        /// entries, 0 to 7.
        /// </summary>
        public Texture2D[] Face;
        /// <summary>
        /// Per-player colour variants, indexed by CurrentPlayer - 1, so players 1 to 4 map to blue,
        /// green, red and yellow.
        /// </summary>
        public Texture2D[] Tooltip;
        public Texture2D[] Flares;
        public Texture2D PanelPaint;

        /// <summary>
        /// 3D label and text components; Draw calls Labels.Render directly between its own sprite
        /// batches.
        /// </summary>
        public In_Game.Label3D Labels;
        public In_Game.Text3D Texts;

        /// <summary>
        /// Conversation window, rendered near the end of Draw after the other child panels.
        /// </summary>
        public In_Game.ConversationWnd Conv;

        public bool EnableBtnCancel = false;
        public bool EnableBtnSell = false;

        /// <summary>
        /// Frames left before the resource panels start sliding in; Draw decrements it once per
        /// frame.
        /// </summary>
        int ResDelay;

        /// <summary>
        /// Bottom panel frames and portrait circles, one per player colour, indexed by
        /// CurrentPlayer - 1.
        /// </summary>
        Texture2D[] BottomPanels, Circles;
        Texture2D[] WeaponTex;
        /// <summary>
        /// Portrait images per player colour. They are indexed by the selected unit's Unit_ID value
        /// (SelType), and the array used depends on which of players 1 to 4 owns the unit.
        /// </summary>
        public Texture2D[] SelImg_B, SelImg_G, SelImg_R, SelImg_Y;

        /// <summary>
        /// X offset of the production queue icons. SelectUnit sets it to 0 when another unit is
        /// picked, and Draw eases any positive value back toward 0.
        /// </summary>
        public float ProduceIconPosX = 0;

        /// <summary>
        /// Animated positions of the selection panel: BP_FrameY is the top of the bottom panel
        /// frame and BP_SelX the left edge of the portrait circle. The hidden pose is ScreenHeight
        /// and -96, the shown pose ScreenHeight - 96 and 0.
        /// </summary>
        public float BP_SelX = 0, BP_FrameY = 0;
        /// <summary>
        /// Alpha of the production queue strip. It rises by 10 per frame to 255 once the portrait
        /// is in place and is reset to 0 when a selection starts from nothing.
        /// </summary>
        byte ProductionFade = 0;


        /// <summary>
        /// StartedDrag marks that DragX and DragY hold the anchor of the current mouse press;
        /// DragIsOn makes Draw show the box and lets Update run box selection on release.
        /// </summary>
        public bool StartedDrag = false, DragIsOn = false;
        int DragX, DragY;

        /// <summary>
        /// Switches for hiding parts of the HUD; Draw checks each one before rendering that part.
        /// </summary>
        public bool HideMinimap = false, HideLog = false, HideCCard = false, HideGroupSel = false, HideBottomLeft = false,
            HideResources = false, HideHitPoints = false;
        /// <summary>
        /// Angle in radians, advanced by 60 degrees per second of capped frame time in Update.
        /// </summary>
        float Rotation = 0;

        /// <summary>
        /// Text for the selection panel, filled by SelectUnit. The Dmg pair is the first stat line
        /// and the Armor pair the second. A name of "none" hides the line, and a value of "0" makes
        /// Draw show the label without a number.
        /// </summary>
        string SelectedUnitName;
        /// <summary>
        /// Unit_ID of the selected unit cast to int; Draw uses it to index the SelImg portrait
        /// arrays.
        /// </summary>
        int SelType = 0;
        string SelDmg, SelArmor, DmgName, ArmorName;
        /// <summary>
        /// AUnitIsSelected drives the selection panel and command handling. CancelEnabled is set by
        /// SelectUnit when the selected unit is still under construction and enables the cancel
        /// hotkey and button in Update.
        /// </summary>
        public bool AUnitIsSelected = false, CancelEnabled = false;

        /// <summary>
        /// While true, SelectUnit shows production status for units of every player, not only the
        /// current player's. Update clears it when SpyProducedTime runs out.
        /// </summary>
        public bool SeeAllProduced = false;

        /// <summary>
        /// Seconds left for SeeAllProduced; Update counts it down with the capped frame time.
        /// </summary>
        public double SpyProducedTime = 0;

        /// <summary>
        /// Keyboard state from the end of the previous Update, compared with the current state to
        /// detect a key that went down this frame.
        /// </summary>
        Microsoft.Xna.Framework.Input.KeyboardState oldKeyState;

        /// <summary>
        /// Set when the attack order is chosen by hotkey or button. While it is set, the minimap
        /// camera delay does not count down.
        /// </summary>
        public bool SelectAttackPos = false;

        /// <summary>
        /// Frame countdown set to 1 by the attack hotkey and to 5 by the attack button, and lowered
        /// by one in each Update.
        /// </summary>
        public int SelAttackDelay = 0;

        /// <summary>
        /// Unit type of the previous selection; selecting a unit of a different type closes the
        /// equip window.
        /// </summary>
        Unit_ID LastSelID;

        /// <summary>
        /// True between clicking a rally button and the click that places the rally point.
        /// RallyDelay keeps the click on the button from placing it as well.
        /// </summary>
        bool PlacingRally = false;
        int RallyDelay = 0;

        Main aMain;

        /// <summary>
        /// Scripted message state. Draw shows Script_DisplayText centred near the top of the
        /// screen; with IsTransmission it adds Transmission_Person in a name box and the Face
        /// portrait chosen by Transmission_FaceID, and TransmissionDelay counts the seconds until
        /// the message closes.
        /// </summary>
        public string Script_DisplayText, Transmission_Person;
        public float TransmissionDelay;
        public int Transmission_FaceID;
        public bool IsTransmission = false;
        /// <summary>
        /// Lets Draw reset DAlpha only once at the start of each message intro.
        /// </summary>
        public bool SetStartingValues = false;

        /// <summary>
        /// Current width in pixels of the message box while it grows or shrinks to fit the text.
        /// </summary>
        int DisplaySize = 0;
        /// <summary>
        /// True while the message box is still resizing. Update does not run the TransmissionDelay
        /// timer during this phase.
        /// </summary>
        public bool IntroingTextDisplay = false;
        /// <summary>
        /// MinimapCamEnabled is turned off while an attack target is being chosen and turned back
        /// on after MinimapCamDelay frames.
        /// </summary>
        public bool MinimapCamEnabled = false;
        int MinimapCamDelay = 0;

        /// <summary>
        /// Guards the one-time array allocations and component creation in LoadContent. The
        /// textures themselves load on every call.
        /// </summary>
        bool LoadedContent = false;

        /// <summary>
        /// Fade value of scripted messages from 0 to 255. It is the alpha of the text and, inverted
        /// as 255 - DAlpha, the alpha of the flares.
        /// </summary>
        public byte DAlpha;

        /// <summary>
        /// Child components created once in LoadContent. EquipWnd is opened for unit types that
        /// take weapons, and Placement holds the building ghosts shown while placing structures.
        /// </summary>
        public EquipWindow EquipWnd;

        public PlaceConstruction Placement;
        public MiniMapRenderer MRender;
        public InGameMenu IGMenu;

        /// <summary>
        /// Command card. SelectUnit passes the selected unit to it, and Update asks it which
        /// ability, unit or research button is under the cursor.
        /// </summary>
        public In_Game.CommandPanel CCard;

        public In_Game.GroupSelector GroupSel;

        public In_Game.MissionObjectives Mission;

        /// <summary>
        /// Only keeps the Main reference. Arrays and child components are created later in
        /// LoadContent, so nothing else may be used before that has run.
        /// </summary>
        public GameGUI(Game game, Main OurMain)
            : base(game)
        {
            aMain = OurMain;
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Puts all three resource panels at the right screen edge and waits 20 Draw frames, so the
        /// panels slide in again. ResX has to exist already, which needs LoadContent to have run.
        /// </summary>
        public void ResetResourcePos()
        {
            ResX[0] = GraphicsDevice.Viewport.Width;
            ResX[1] = GraphicsDevice.Viewport.Width;
            ResX[2] = GraphicsDevice.Viewport.Width;
            ResDelay = 20;
        }

        /// <summary>
        /// Makes unit ID the panel's selection and recomputes its two stat lines. Update calls it
        /// every frame for the selected unit, so the strings follow live HP, storage and
        /// production. Later assignments in the method overwrite earlier ones, and that order sets
        /// which message wins when several apply.
        /// </summary>
        public void SelectUnit(int ID)
        {
            // Only a unit still below 100% completion gets the cancel option.
            CancelEnabled = false;
            if (aMain.Units[ID].CompletionPercent < 100)
            {
                CancelEnabled = true;
            }
            // On maps with a script, except one named map, the Manticore type name is added to the
            // restricted list of each of players 1 to 4. This happens on every call.
            if (aMain.MapLoad.HasNoScript == false && aMain.CurrentMapStripped != "TracesS22")
            {
                for (int A = 1; A <= 4; A++)
                {
                    aMain.Players[A].Restricted.Add("Manticore");
                }
            }
            // When the selection starts from nothing, the panel is put into its hidden pose so
            // that Draw can animate it in.
            if (SelID == -1)
            {
                BP_FrameY = GraphicsDevice.Viewport.Height;
                BP_SelX = -96;
                ProductionFade = 0;
            }
            // CCard gets false for a newly picked unit and true when the same unit is refreshed.
            // The queue icons restart at offset 0 only when the unit changes.
            if (ID != SelID)
            {
                CCard.SelectUnit(aMain.Units[ID], false);
                ProduceIconPosX = 0;
            }
            if (ID == SelID)
            {
                CCard.SelectUnit(aMain.Units[ID], true);
            }
            SelID = ID;
            // The equip window is closed when the new unit cannot produce or is of a different
            // type from the last selection.
            if (aMain.Units[SelID].UnitData.CanProduce == false ||
                LastSelID != aMain.Units[SelID].UnitData.Unit_Identifier)
            {
                if (EquipWnd.Displaying == true)
                {
                    EquipWnd.HideProduceableUnit();
                }
            }
            LastSelID = aMain.Units[ID].UnitData.Unit_Identifier;
            // Defaults hide both stat lines until one of the branches below fills them.
            DmgName = "none"; ArmorName = "none";
            SelDmg = "0"; SelArmor = "0";
            SelectedUnitName = aMain.Units[ID].UnitName;
            // A Shardium deposit shows its HP as the amount still available. The four leading
            // spaces leave room for the shardium icon that Draw puts in front of this label.
            if (aMain.Units[ID].UnitData.Unit_Name == "Shardium")
            {
                SelDmg = aMain.Units[ID].HP_Current.ToString();
                DmgName = "    " + aMain.Strings.GetString("Available");
            }
            // Only finished, armed, non-neutral units that are not producing get a weapon or miner
            // label. SelDmg of "0" makes Draw show the label and, for weapons, the weapon icon
            // instead of a number.
            if (aMain.Units[ID].CompletionPercent == 100 && aMain.Units[ID].Weapons != null && aMain.Units[ID].Weapons.Length > 0 &&
                aMain.Units[ID].UnitData.Behavior != UnitBehavior.Neutral && aMain.Units[ID].ProducingID == -1)
            {
                if (aMain.Units[ID].Weapons[0] != null)
                {
                    if (aMain.Units[ID].Weapons[0].WeaponName != "Mining_Tool")
                    {
                        SelDmg = "0";
                        DmgName = aMain.Strings.GetString("Weapon");
                    }
                    if (aMain.Units[ID].Weapons[0].WeaponName == "Mining_Tool")
                    {
                        SelDmg = "0";
                        DmgName = aMain.Strings.GetString("Miner");
                    }
                }
                // SelArmor is filled whatever the value, but ArmorName is set only when Armor is
                // above 0, so a unit with zero armor keeps the second line hidden.
                SelArmor = aMain.Units[ID].Armor.ToString();
                if (aMain.Units[ID].Armor > 0)
                {
                    ArmorName = aMain.Strings.GetString("Armor");
                }
            }
            // Structures: the checks run in order and each later match overwrites the earlier
            // text. For example, a power plant at 40% completion first gets its supplied power on
            // line one, then line two becomes the under-construction label with "40%".
            if (aMain.Units[ID].UnitData.Behavior == UnitBehavior.Structure)
            {
                if (aMain.Units[ID].StorageAmount > 0)
                {
                    SelDmg = aMain.Units[ID].StorageAmount.ToString();
                    DmgName = "    " + aMain.Strings.GetString("Capacity");
                }
                if (aMain.Units[ID].UnitData.SupplyPower > 0)
                {
                    // Shown power is the type's SupplyPower plus this unit's ExtraPowa, so 10 and
                    // 5 give "15".
                    int Amount = aMain.Units[ID].UnitData.SupplyPower;
                    Amount += aMain.Units[ID].ExtraPowa;
                    SelDmg = Amount.ToString();
                    DmgName = aMain.Strings.GetString("Supplied_Pw");
                }
                if (aMain.Units[ID].UnitData.Unit_Name == "Turret_Center")
                {
                    DmgName = aMain.Strings.GetString("Supplied_Tr");
                    SelDmg = aMain.Units[ID].LinkedTurrets.Count.ToString();
                }
                // When the owner uses more power than it has, the second line shows the no-power
                // label with the value "0", which Draw shows without a number.
                if (aMain.Players[aMain.Units[ID].Player].MaxPower < aMain.Players[aMain.Units[ID].Player].UsedPower)
                {
                    ArmorName = aMain.Strings.GetString("No_Pw");
                    SelArmor = "0";
                }
                if (aMain.Units[ID].CompletionPercent < 100)
                {
                    ArmorName = aMain.Strings.GetString("UnderCstr");
                    SelArmor = aMain.Units[ID].CompletionPercent + "%";
                }
                // Production details are shown only to the owner, or to anyone while
                // SeeAllProduced is on.
                if (aMain.Units[ID].Player == aMain.CurrentPlayer || SeeAllProduced == true)
                {
                    // ProducingID from 0 to 99 is a unit type index; 100 and above is a research
                    // index plus 100.
                    if (aMain.Units[ID].ProductionPercent < 100 && aMain.Units[ID].ProduceQueue.Count > 0 &&
                        aMain.Units[ID].ProducingID > -1 && aMain.Units[ID].ProducingID < 100)
                    {
                        // Manticore's name is shown as stored; other unit names are looked up in
                        // the string table.
                        if (TypeCollections.UnitTypes[aMain.Units[ID].ProducingID].Unit_Identifier != Unit_ID.Manticore)
                        {
                            ArmorName = aMain.Strings.GetString(TypeCollections.UnitTypes[aMain.Units[ID].ProducingID].Unit_Name);
                        }
                        if (TypeCollections.UnitTypes[aMain.Units[ID].ProducingID].Unit_Identifier == Unit_ID.Manticore)
                        {
                            ArmorName = TypeCollections.UnitTypes[aMain.Units[ID].ProducingID].Unit_Name;
                        }
                        SelArmor = aMain.Units[ID].ProductionPercent + "%";
                    }
                    // Research in progress: the ResearchTypes index is ProducingID - 100, so 103
                    // refers to ResearchTypes[3].
                    if (aMain.Units[ID].ProductionPercent < 100 && aMain.Units[ID].ProducingID >= 100)
                    {
                        ArmorName = aMain.Strings.GetString(TypeCollections.ResearchTypes[aMain.Units[ID].ProducingID - 100].Tech_Name);
                        SelArmor = aMain.Units[ID].ProductionPercent + "%";
                    }
                    // Queue head that has not started yet (0%): the code works out the reason by
                    // checking shardium, power and food. When several are short the later check
                    // wins, so food is reported over power, and power over shardium.
                    if (aMain.Units[ID].ProduceQueue.Count > 0 && aMain.Units[ID].ProductionPercent == 0 &&
                        aMain.Units[ID].ProduceQueue[0].ProducingID < 100)
                    {
                        // Total cost is the unit cost plus the first weapon's EquipCost, plus the
                        // second weapon's when there are two entries and the first weapon index is
                        // not 0. Example: a unit of 100 with two weapons of 20 each gives 140.
                        int Cost = TypeCollections.UnitTypes[aMain.Units[ID].ProduceQueue[0].ProducingID].Cost;
                        if (aMain.Units[ID].ProduceQueue[0].ProducingWeapons.Length > 0)
                        {
                            Cost += TypeCollections.WeaponTypes[aMain.Units[ID].ProduceQueue[0].ProducingWeapons[0]].EquipCost;
                        }
                        if (aMain.Units[ID].ProduceQueue[0].ProducingWeapons.Length > 1)
                        {
                            if (aMain.Units[ID].ProduceQueue[0].ProducingWeapons[0] != 0)
                            {
                                Cost += TypeCollections.WeaponTypes[aMain.Units[ID].ProduceQueue[0].ProducingWeapons[1]].EquipCost;
                            }
                        }
                        if (aMain.Players[aMain.Units[ID].Player].Shardium < Cost)
                        {
                            ArmorName = aMain.Strings.GetString("NoShardium");
                        }
                        // The power check adds the unit's requirement to current use: MaxPower 20,
                        // UsedPower 18 and PowerReq 3 give 21, which is over 20, so the no-power
                        // label is shown.
                        if (aMain.Players[aMain.Units[ID].Player].MaxPower < aMain.Players[aMain.Units[ID].Player].UsedPower +
                            TypeCollections.UnitTypes[aMain.Units[ID].ProduceQueue[0].ProducingID].PowerReq)
                        {
                            ArmorName = aMain.Strings.GetString("No_Pw");
                        }
                        // Food is not checked for players with IgnoreFood set.
                        if (aMain.Players[aMain.Units[ID].Player].MaxFood < aMain.Players[aMain.Units[ID].Player].UsedFood +
                            TypeCollections.UnitTypes[aMain.Units[ID].ProduceQueue[0].ProducingID].FoodReq && aMain.Players[aMain.Units[ID].Player].IgnoreFood == false)
                        {
                            ArmorName = aMain.Strings.GetString("NoFood");
                        }
                        // The value "0" makes Draw show only the reason label.
                        SelArmor = "0";
                    }
                    // Unstarted research has only a shardium check; research items carry no
                    // weapons, power or food cost here.
                    if (aMain.Units[ID].ProduceQueue.Count > 0 && aMain.Units[ID].ProductionPercent == 0 &&
                        aMain.Units[ID].ProduceQueue[0].ProducingID >= 100)
                    {
                        int Cost = TypeCollections.ResearchTypes[aMain.Units[ID].ProduceQueue[0].ProducingID - 100].Cost;
                        if (aMain.Players[aMain.Units[ID].Player].Shardium < Cost)
                        {
                            ArmorName = aMain.Strings.GetString("NoShardium");
                        }
                        SelArmor = "0";
                    }
                }
            }
            AUnitIsSelected = true;
            // The cast Unit_ID becomes the portrait index that Draw uses with the SelImg arrays.
            SelType = (int)aMain.Units[ID].UnitData.Unit_Identifier;
        }
        #region ToolTips
        string[] Tooltips;
        string[] ExtraText;
        string[] Special;
        Color[] SpecialColor;
        /// <summary>
        /// Fills three parallel arrays indexed by weapon type index: the weapon name, a
        /// special-effect label and a multi-line stats text built from localized labels and
        /// WeaponTypes values. Draw shows them when the selected unit's weapon icon is hovered. The
        /// arrays are created in LoadContent, so this must run after it, and the indices must stay
        /// in the same order as WeaponTypes and WeaponTex.
        /// </summary>
        public void LoadUpToolTips()
        {
            Tooltips[0] = aMain.Strings.GetString("Mining_Tool");
            // A special of "-" means none: Draw prints the special line only when its text is
            // longer than one character.
            Special[0] = "-";
            // Each stats line pairs a label with a value, joined by newlines, so that
            // MeasureString returns the height of the whole block when Draw sizes the tooltip.
            ExtraText[0] = aMain.Strings.GetString("Range") + ": 1" + "\n" + 
                aMain.Strings.GetString("Target_Type") + ": " + aMain.Strings.GetString("Shardium");

            Tooltips[1] = aMain.Strings.GetString("Laser_Cannon");
            Special[1] = "-";
            ExtraText[1] = aMain.Strings.GetString("DPS") + ": " + WeaponTypes[1].DPS.ToString() + "\n" + 
                aMain.Strings.GetString("Range") + ": " + WeaponTypes[1].AttackRange.ToString() + "\n" + 
                aMain.Strings.GetString("Target_Type") + " " +  aMain.Strings.GetString("Target_All");

            Tooltips[2] = aMain.Strings.GetString("Auto_Cannon");
            Special[2] = "-";
            // Weapons with a bonus get an extra "strong against" line that carries DPSBonus.
            ExtraText[2] = aMain.Strings.GetString("DPS") + ": " + WeaponTypes[2].DPS.ToString() + "\n" + 
                aMain.Strings.GetString("Strong_Against") + " " + aMain.Strings.GetString("Target_I") + ": " + WeaponTypes[2].DPSBonus.ToString() + "\n" + 
                aMain.Strings.GetString("Range") + ": " + WeaponTypes[2].AttackRange.ToString() + "\n" + 
                aMain.Strings.GetString("Target_Type") + ": " + aMain.Strings.GetString("Target_VI");

            Tooltips[3] = aMain.Strings.GetString("Ion_Cannon");
            Special[3] = "-";
            ExtraText[3] = aMain.Strings.GetString("DPS") + ": " + WeaponTypes[3].DPS.ToString() + "\n" + 
                aMain.Strings.GetString("Strong_Against") + " " + aMain.Strings.GetString("Target_V") + ": " + WeaponTypes[3].DPSBonus.ToString() + "\n" + 
                aMain.Strings.GetString("Range") + ": " + WeaponTypes[3].AttackRange.ToString() + "\n" + 
                aMain.Strings.GetString("Target_Type") + ": " + aMain.Strings.GetString("Target_All");

            Tooltips[4] = aMain.Strings.GetString("Rocket_Launcher");
            Special[4] = aMain.Strings.GetString("Splash");
            ExtraText[4] = aMain.Strings.GetString("DPS") + ": " + WeaponTypes[4].DPS.ToString() + "\n" + 
                aMain.Strings.GetString("Strong_Against") + " " +  aMain.Strings.GetString("Target_A") + ": " + WeaponTypes[4].DPSBonus.ToString() + "\n" + 
                aMain.Strings.GetString("Range") + ": " + WeaponTypes[4].AttackRange.ToString() + "\n" + 
                aMain.Strings.GetString("Target_Type") + ": " + aMain.Strings.GetString("Target_All");
            // SpecialColor is set only for weapons that have a special label; the others keep the
            // array's default colour, which is not drawn for "-" entries because their special
            // line is skipped.
            SpecialColor[4] = Color.Red;

            Tooltips[5] = aMain.Strings.GetString("Plasma_Cannon");
            Special[5] = aMain.Strings.GetString("Plasma");
            ExtraText[5] = aMain.Strings.GetString("DPS") + ": " + WeaponTypes[5].DPS.ToString() + "\n" + 
                aMain.Strings.GetString("Strong_Against") + " " + aMain.Strings.GetString("Target_V") + ": " + WeaponTypes[5].DPSBonus.ToString() + "\n" + 
                aMain.Strings.GetString("Range") + ": " + WeaponTypes[5].AttackRange.ToString() + "\n" + 
                aMain.Strings.GetString("Target_Type") + ": " + aMain.Strings.GetString("Target_VI");
            SpecialColor[5] = Color.Green;

            Tooltips[6] = aMain.Strings.GetString("Sniper_Laser");
            Special[6] = aMain.Strings.GetString("ArmorPiercing");
            ExtraText[6] = aMain.Strings.GetString("DPS") + ": " + WeaponTypes[6].DPS.ToString() + "\n" + 
                aMain.Strings.GetString("Range") + ": " + WeaponTypes[6].AttackRange.ToString() + "\n" + 
                aMain.Strings.GetString("Target_Type") + ": " + aMain.Strings.GetString("Target_All");
            SpecialColor[6] = Color.Yellow;

            Tooltips[7] = aMain.Strings.GetString("Rail_Gun");
            Special[7] = aMain.Strings.GetString("Splash");
            ExtraText[7] = aMain.Strings.GetString("DPS") + ": " + WeaponTypes[7].DPS.ToString() + "\n" + 
                aMain.Strings.GetString("Range") + ": " + WeaponTypes[7].AttackRange.ToString() + "\n" + 
                aMain.Strings.GetString("Target_Type") + ": " + aMain.Strings.GetString("Target_All");
            SpecialColor[7] = Color.Red;

            Tooltips[8] = aMain.Strings.GetString("Charger_Cannon");
            Special[8] = aMain.Strings.GetString("LifeSteal");
            ExtraText[8] = aMain.Strings.GetString("DPS") + ": " + WeaponTypes[8].DPS.ToString() + "\n" + 
                aMain.Strings.GetString("Range") + ": " + WeaponTypes[8].AttackRange.ToString() + "\n" + 
                aMain.Strings.GetString("Target_Type") + ": " + aMain.Strings.GetString("Target_All");
            SpecialColor[8] = Color.MediumPurple;

            // From index 9 on, Curr counts up so each block writes the next slot. After the last
            // block Curr is 18, so indices 0 to 17 of the 24 allocated are filled.
            int Curr = 9;

            Tooltips[Curr] = aMain.Strings.GetString("A_Vehicle_Turret");
            Special[Curr] = "-";
            // WeaponTypes is read with the same Curr, so each tooltip's numbers come from the
            // weapon type in that slot.
            ExtraText[Curr] = aMain.Strings.GetString("DPS") + ": " + WeaponTypes[Curr].DPS.ToString() + "\n" + 
                aMain.Strings.GetString("Strong_Against") + " " + aMain.Strings.GetString("Target_V") + ": " + WeaponTypes[Curr].DPSBonus.ToString() + "\n" + 
                aMain.Strings.GetString("Range") + ": " + WeaponTypes[Curr].AttackRange.ToString() + "\n" + 
                aMain.Strings.GetString("Target_Type") + ": " + aMain.Strings.GetString("Target_All");
            Curr++;

            Tooltips[Curr] = aMain.Strings.GetString("A_Infantry_Turret");
            Special[Curr] = "-";
            ExtraText[Curr] = aMain.Strings.GetString("DPS") + ": " + WeaponTypes[Curr].DPS.ToString() + "\n" + 
                aMain.Strings.GetString("Strong_Against") + " " + aMain.Strings.GetString("Target_I") + ": " + WeaponTypes[Curr].DPSBonus.ToString() + "\n" + 
                aMain.Strings.GetString("Range") + ": " + WeaponTypes[Curr].AttackRange.ToString() + "\n" + 
                aMain.Strings.GetString("Target_Type") + ": " + aMain.Strings.GetString("Target_All");
            Curr++;

            Tooltips[Curr] = aMain.Strings.GetString("HandGun");
            Special[Curr] = "-";
            ExtraText[Curr] = aMain.Strings.GetString("DPS") + ": " + WeaponTypes[Curr].DPS.ToString() + "\n" + 
                aMain.Strings.GetString("Range") + ": " + WeaponTypes[Curr].AttackRange.ToString() + "\n" + 
                aMain.Strings.GetString("Target_Type") + ": " + aMain.Strings.GetString("Target_All");
            Curr++;

            Tooltips[Curr] = aMain.Strings.GetString("Bomb");
            Special[Curr] = "-";
            ExtraText[Curr] = aMain.Strings.GetString("DPS") + ": " + WeaponTypes[Curr].DPS.ToString() + "\n" + 
                aMain.Strings.GetString("Strong_Against") + " " + aMain.Strings.GetString("Target_B") + ": " + WeaponTypes[Curr].DPSBonus.ToString() + "\n" + 
                aMain.Strings.GetString("Range") + ": " + WeaponTypes[Curr].AttackRange.ToString() + "\n" + 
                aMain.Strings.GetString("Target_Type") + ": " + aMain.Strings.GetString("Target_VI");
            Curr++;

            Tooltips[Curr] = aMain.Strings.GetString("A_Air_Turret");
            Special[Curr] = "-";
            ExtraText[Curr] = aMain.Strings.GetString("DPS") + ": " + WeaponTypes[Curr].DPS.ToString() + "\n" + 
                aMain.Strings.GetString("Range") + ": " + WeaponTypes[Curr].AttackRange.ToString() + "\n" + 
                aMain.Strings.GetString("Target_Type") + ": " + aMain.Strings.GetString("Target_A") + ".";
            Curr++;

            Tooltips[Curr] = aMain.Strings.GetString("SentinelGun");
            Special[Curr] = aMain.Strings.GetString("Splash");
            ExtraText[Curr] = aMain.Strings.GetString("DPS") + ": " + WeaponTypes[Curr].DPS.ToString() + "\n" + 
                aMain.Strings.GetString("Range") + ": " + WeaponTypes[Curr].AttackRange.ToString() + "\n" + 
                aMain.Strings.GetString("Target_Type") + ": " + aMain.Strings.GetString("Target_All");
            SpecialColor[Curr] = Color.Red;
            Curr++;

            Tooltips[Curr] = aMain.Strings.GetString("DanielGun");
            Special[Curr] = "-";
            ExtraText[Curr] = aMain.Strings.GetString("DPS") + ": " + WeaponTypes[Curr].DPS.ToString() + "\n" + 
                aMain.Strings.GetString("Range") + ": " + WeaponTypes[Curr].AttackRange.ToString() + "\n" + 
                aMain.Strings.GetString("Target_Type") + ": " + aMain.Strings.GetString("Target_All");
            Curr++;

            Tooltips[Curr] = aMain.Strings.GetString("HeavyHandGun");
            Special[Curr] = aMain.Strings.GetString("ArmorPiercing");
            ExtraText[Curr] = aMain.Strings.GetString("DPS") + ": " + WeaponTypes[Curr].DPS.ToString() + "\n" + 
                aMain.Strings.GetString("Range") + ": " + WeaponTypes[Curr].AttackRange.ToString() + "\n" + 
                aMain.Strings.GetString("Target_Type") + ": " + aMain.Strings.GetString("Target_All");
            SpecialColor[Curr] = Color.Yellow;
            Curr++;

            Tooltips[Curr] = aMain.Strings.GetString("Crusher_Beam");
            Special[Curr] = aMain.Strings.GetString("Splash");
            // This entry labels its value as damage rather than DPS.
            ExtraText[Curr] = aMain.Strings.GetString("Damage") + ": " + WeaponTypes[Curr].DPS.ToString() + "\n" + 
                aMain.Strings.GetString("Range") + ": " + WeaponTypes[Curr].AttackRange.ToString() + "\n" + 
                aMain.Strings.GetString("Target_Type") + ": " + aMain.Strings.GetString("Target_All");
            SpecialColor[Curr] = Color.Red;
            Curr++;
        }
        #endregion
        /// <summary>
        /// Loads every HUD texture and font. On the first call only, it also allocates the arrays
        /// and creates, initializes and registers the child components. The textures are assigned
        /// again on every call into the arrays created the first time.
        /// </summary>
        protected override void LoadContent()
        {
            if (!LoadedContent)
            {
                // Components added to Game.Components are also updated and drawn by the framework;
                // Draw here calls the Render methods of several of them itself.
                IGMenu = new InGameMenu(Game, aMain);
                IGMenu.Initialize();
                Game.Components.Add(IGMenu);
                Labels = new In_Game.Label3D(Game, aMain);
                Labels.Initialize();
                Game.Components.Add(Labels);
                Texts = new In_Game.Text3D(Game, aMain);
                Texts.Initialize();
                Game.Components.Add(Texts);

                Face = new Texture2D[8];

                ResX = new int[3];

                // One slot per weapon type, so WeaponTex shares its indices with WeaponTypes and
                // with the tooltip arrays.
                WeaponTex = new Texture2D[WeaponTypes.Length];

                // Sized 24; LoadUpToolTips fills indices 0 to 17.
                Tooltips = new string[24];
                ExtraText = new string[24];
                Special = new string[24];
                SpecialColor = new Color[24];

                Conv = new In_Game.ConversationWnd(Game, aMain);
                Conv.Initialize();
                Game.Components.Add(Conv);
            }

            Face[0] = Game.Content.Load<Texture2D>("Textures\\GUI\\Faces\\Trooper");
            Face[1] = Game.Content.Load<Texture2D>("Textures\\GUI\\Faces\\Jenny");
            Face[2] = Game.Content.Load<Texture2D>("Textures\\GUI\\Faces\\Daniel");
            Face[3] = Game.Content.Load<Texture2D>("Textures\\GUI\\Faces\\Donovan");
            Face[4] = Game.Content.Load<Texture2D>("Textures\\GUI\\Faces\\Cole");
            Face[5] = Game.Content.Load<Texture2D>("Textures\\GUI\\Faces\\Catherine");
            Face[6] = Game.Content.Load<Texture2D>("Textures\\GUI\\Faces\\Squad22Leader");
            Face[7] = Game.Content.Load<Texture2D>("Textures\\GUI\\Faces\\Computer");

            // Arrays are created only on the first call, while the textures below are assigned
            // again on every call.
            if (!LoadedContent)
            {
                Flares = new Texture2D[4];
            }
            Flares[0] = Game.Content.Load<Texture2D>("Textures\\GUI\\LoadScreens\\Flare");
            Flares[1] = Game.Content.Load<Texture2D>("Textures\\GUI\\LoadScreens\\Flare_G");
            Flares[2] = Game.Content.Load<Texture2D>("Textures\\GUI\\LoadScreens\\Flare_R");
            Flares[3] = Game.Content.Load<Texture2D>("Textures\\GUI\\LoadScreens\\Flare_Y");

            HPLineBasis = Game.Content.Load<Texture2D>("Textures\\GUI\\HPLineBasis");
            HPLineFill = Game.Content.Load<Texture2D>("Textures\\GUI\\HPLineFill");
            HPLineFillBlue = Game.Content.Load<Texture2D>("Textures\\GUI\\HPLineFillBlue");
            HPLineFillRed = Game.Content.Load<Texture2D>("Textures\\GUI\\HPLineFillRed");
            HPLineFillYellow = Game.Content.Load<Texture2D>("Textures\\GUI\\HPLineFillYellow");

            ViewSqr = Game.Content.Load<Texture2D>("Textures\\Square");
            smallFont = Game.Content.Load<SpriteFont>("Fonts\\Font_t");

            PanelPaint = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\PanelPaint");

            if (!LoadedContent)
            {
                Tooltip = new Texture2D[4];
            }
            Tooltip[0] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\Tooltip");
            Tooltip[1] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Green\\Tooltip");
            Tooltip[2] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Red\\Tooltip");
            Tooltip[3] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Yellow\\Tooltip");

            BlackBtn = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\SqrButton_Off");
            Line = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\Line");

            if (!LoadedContent)
            {
                BottomPanels = new Texture2D[4];
            }
            // Colour order blue, green, red, yellow matches players 1 to 4 through CurrentPlayer -
            // 1.
            BottomPanels[0] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\SelMain");
            BottomPanels[1] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Green\\SelMain");
            BottomPanels[2] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Red\\SelMain");
            BottomPanels[3] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Yellow\\SelMain");

            ResourcePanel = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\ResourcePanel");

            if (!LoadedContent)
            {
                Circles = new Texture2D[4];
            }
            Circles[0] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\SelFrame");
            Circles[1] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Green\\SelFrame");
            Circles[2] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Red\\SelFrame");
            Circles[3] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Yellow\\SelFrame");

            if (!LoadedContent)
            {
                // Portrait arrays are sized by the number of unit types and indexed by Unit_ID
                // value; only the indices assigned below hold textures.
                SelImg_B = new Texture2D[UnitTypes.Length];
                SelImg_G = new Texture2D[UnitTypes.Length];
                SelImg_R = new Texture2D[UnitTypes.Length];
                SelImg_Y = new Texture2D[UnitTypes.Length];
            }

            WeaponTex[0] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\Weapons\\MiningTool");
            WeaponTex[1] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\Weapons\\Laser");
            WeaponTex[2] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\Weapons\\AutoCannon");
            WeaponTex[3] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\Weapons\\IonCannon");
            WeaponTex[4] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\Weapons\\Rocket");
            WeaponTex[5] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\Weapons\\PlasmaCannon");
            WeaponTex[6] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\Weapons\\SniperL");
            WeaponTex[7] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\Weapons\\RailGun");
            WeaponTex[8] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\Weapons\\Charger");
            // From index 9 the textures follow the tooltip order; Curr + 8 is index 17, the last
            // weapon filled.
            int Curr = 9;
            WeaponTex[Curr] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\Weapons\\AntiVehicle");
            WeaponTex[Curr + 1] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\Weapons\\AntiInfantry");
            WeaponTex[Curr + 2] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\Weapons\\HandGun");
            WeaponTex[Curr + 3] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\Weapons\\Bomb");
            WeaponTex[Curr + 4] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\Weapons\\AARocket");
            WeaponTex[Curr + 5] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\Weapons\\SentinelGun");
            WeaponTex[Curr + 6] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\Weapons\\Laser");
            WeaponTex[Curr + 7] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\Weapons\\AntiVehicle");
            WeaponTex[Curr + 8] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Production\\Weapons\\VanguardGun");

            // Blue set for player 1. Some unit types reuse another type's image, and several slots
            // hold images from the Faces folder.
            SelImg_B[0] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\ShardiumMine");
            SelImg_B[1] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\PowerPlant");
            SelImg_B[2] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\Storage");
            SelImg_B[3] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\InfantryBarracks");
            SelImg_B[4] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\LightFactory");
            SelImg_B[5] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\Laboratory");
            SelImg_B[6] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\LandingPad");
            SelImg_B[7] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\HeavyFactory");
            SelImg_B[8] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\TurretCenter");
            SelImg_B[9] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Chimera");
            SelImg_B[10] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\HeavyChimera");
            SelImg_B[11] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Liberator");
            SelImg_B[12] = Game.Content.Load<Texture2D>("Textures\\GUI\\Decor\\Shardium");
            SelImg_B[13] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\A_Vehicle_Turret");
            SelImg_B[14] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\A_Infantry_Turret");
            SelImg_B[15] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Trooper");
            SelImg_B[16] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Scout");
            SelImg_B[17] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\LTank");
            SelImg_B[18] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Fighter");
            SelImg_B[19] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Bomber");
            SelImg_B[20] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\HeavyFighter");
            SelImg_B[21] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Vanguard");
            SelImg_B[22] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\A_Air_Turret");
            SelImg_B[23] = Game.Content.Load<Texture2D>("Textures\\GUI\\Faces\\Jenny");
            SelImg_B[24] = Game.Content.Load<Texture2D>("Textures\\GUI\\Faces\\Daniel");
            SelImg_B[25] = Game.Content.Load<Texture2D>("Textures\\GUI\\Faces\\Cole");
            SelImg_B[36] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\Jamming_Node");
            SelImg_B[37] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Sentinel");
            SelImg_B[38] = Game.Content.Load<Texture2D>("Textures\\GUI\\Faces\\Daniel");
            SelImg_B[39] = Game.Content.Load<Texture2D>("Textures\\GUI\\Faces\\Catherine");
            SelImg_B[42] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Heavy_Trooper");
            SelImg_B[43] = Game.Content.Load<Texture2D>("Textures\\GUI\\Faces\\Catherine");
            SelImg_B[44] = Game.Content.Load<Texture2D>("Textures\\GUI\\Faces\\Jenny");
            SelImg_B[45] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Manticore");

            //Green;
            SelImg_G[0] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\Green\\ShardiumMine");
            SelImg_G[1] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\Green\\PowerPlant");
            SelImg_G[2] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\Green\\Storage");
            SelImg_G[3] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\Green\\InfantryBarracks");
            SelImg_G[4] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\Green\\LightFactory");
            SelImg_G[5] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\Green\\Laboratory");
            SelImg_G[6] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\Green\\LandingPad");
            SelImg_G[7] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\Green\\HeavyFactory");
            SelImg_G[8] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\Green\\TurretCenter");
            SelImg_G[9] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Green\\Chimera");
            SelImg_G[10] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Green\\HeavyChimera");
            SelImg_G[11] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Green\\Liberator");
            // Neutral or shared pieces such as the shardium deposit, the turrets and the Sentinel
            // use the same texture in every colour set.
            SelImg_G[12] = Game.Content.Load<Texture2D>("Textures\\GUI\\Decor\\Shardium");
            SelImg_G[13] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\A_Vehicle_Turret");
            SelImg_G[14] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\A_Infantry_Turret");
            SelImg_G[15] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Green\\Trooper");
            SelImg_G[16] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Green\\Scout");
            SelImg_G[17] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Green\\LTank");
            SelImg_G[18] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Green\\Fighter");
            SelImg_G[19] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Green\\Bomber");
            SelImg_G[20] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Green\\HeavyFighter");
            SelImg_G[21] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Green\\Vanguard");
            SelImg_G[22] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\A_Air_Turret");
            SelImg_G[23] = Game.Content.Load<Texture2D>("Textures\\GUI\\Faces\\Jenny");
            SelImg_G[24] = Game.Content.Load<Texture2D>("Textures\\GUI\\Faces\\Daniel");
            SelImg_G[25] = Game.Content.Load<Texture2D>("Textures\\GUI\\Faces\\Cole");
            SelImg_G[36] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\Green\\Jamming_Node");
            SelImg_G[37] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Sentinel");
            SelImg_G[38] = Game.Content.Load<Texture2D>("Textures\\GUI\\Faces\\Daniel");
            SelImg_G[39] = Game.Content.Load<Texture2D>("Textures\\GUI\\Faces\\Catherine");
            SelImg_G[42] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Green\\Heavy_Trooper");
            SelImg_G[43] = Game.Content.Load<Texture2D>("Textures\\GUI\\Faces\\Catherine");
            SelImg_G[44] = Game.Content.Load<Texture2D>("Textures\\GUI\\Faces\\Jenny");
            SelImg_G[45] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Green\\Manticore");

            //Red;
            SelImg_R[0] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\Red\\ShardiumMine");
            SelImg_R[1] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\Red\\PowerPlant");
            SelImg_R[2] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\Red\\Storage");
            SelImg_R[3] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\Red\\InfantryBarracks");
            SelImg_R[4] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\Red\\LightFactory");
            SelImg_R[5] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\Red\\Laboratory");
            SelImg_R[6] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\Red\\LandingPad");
            SelImg_R[7] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\Red\\HeavyFactory");
            SelImg_R[8] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\Red\\TurretCenter");
            SelImg_R[9] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Red\\Chimera");
            SelImg_R[10] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Red\\HeavyChimera");
            SelImg_R[11] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Red\\Liberator");
            SelImg_R[12] = Game.Content.Load<Texture2D>("Textures\\GUI\\Decor\\Shardium");
            SelImg_R[13] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\A_Vehicle_Turret");
            SelImg_R[14] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\A_Infantry_Turret");
            SelImg_R[15] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Red\\Trooper");
            SelImg_R[16] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Red\\Scout");
            SelImg_R[17] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Red\\LTank");
            SelImg_R[18] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Red\\Fighter");
            SelImg_R[19] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Red\\Bomber");
            SelImg_R[20] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Red\\HeavyFighter");
            SelImg_R[21] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Red\\Vanguard");
            SelImg_R[22] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\A_Air_Turret");
            SelImg_R[23] = Game.Content.Load<Texture2D>("Textures\\GUI\\Faces\\Jenny");
            SelImg_R[24] = Game.Content.Load<Texture2D>("Textures\\GUI\\Faces\\Daniel");
            SelImg_R[25] = Game.Content.Load<Texture2D>("Textures\\GUI\\Faces\\Cole");
            SelImg_R[36] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\Red\\Jamming_Node");
            SelImg_R[37] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Sentinel");
            SelImg_R[38] = Game.Content.Load<Texture2D>("Textures\\GUI\\Faces\\Daniel");
            SelImg_R[39] = Game.Content.Load<Texture2D>("Textures\\GUI\\Faces\\Catherine");
            SelImg_R[42] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Red\\Heavy_Trooper");
            SelImg_R[43] = Game.Content.Load<Texture2D>("Textures\\GUI\\Faces\\Catherine");
            SelImg_R[44] = Game.Content.Load<Texture2D>("Textures\\GUI\\Faces\\Jenny");
            SelImg_R[45] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Red\\Manticore");

            //Yellow;
            SelImg_Y[0] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\Yellow\\ShardiumMine");
            SelImg_Y[1] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\Yellow\\PowerPlant");
            SelImg_Y[2] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\Yellow\\Storage");
            SelImg_Y[3] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\Yellow\\InfantryBarracks");
            SelImg_Y[4] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\Yellow\\LightFactory");
            SelImg_Y[5] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\Yellow\\Laboratory");
            SelImg_Y[6] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\Yellow\\LandingPad");
            SelImg_Y[7] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\Yellow\\HeavyFactory");
            SelImg_Y[8] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\Yellow\\TurretCenter");
            SelImg_Y[9] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Yellow\\Chimera");
            SelImg_Y[10] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Yellow\\HeavyChimera");
            SelImg_Y[11] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Yellow\\Liberator");
            SelImg_Y[12] = Game.Content.Load<Texture2D>("Textures\\GUI\\Decor\\Shardium");
            SelImg_Y[13] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\A_Vehicle_Turret");
            SelImg_Y[14] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\A_Infantry_Turret");
            SelImg_Y[15] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Yellow\\Trooper");
            SelImg_Y[16] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Yellow\\Scout");
            SelImg_Y[17] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Yellow\\LTank");
            SelImg_Y[18] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Yellow\\Fighter");
            SelImg_Y[19] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Yellow\\Bomber");
            SelImg_Y[20] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Yellow\\HeavyFighter");
            SelImg_Y[21] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Yellow\\Vanguard");
            SelImg_Y[22] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\A_Air_Turret");
            SelImg_Y[23] = Game.Content.Load<Texture2D>("Textures\\GUI\\Faces\\Jenny");
            SelImg_Y[24] = Game.Content.Load<Texture2D>("Textures\\GUI\\Faces\\Daniel");
            SelImg_Y[25] = Game.Content.Load<Texture2D>("Textures\\GUI\\Faces\\Cole");
            SelImg_Y[36] = Game.Content.Load<Texture2D>("Textures\\GUI\\Buildings\\Yellow\\Jamming_Node");
            SelImg_Y[37] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Sentinel");
            SelImg_Y[38] = Game.Content.Load<Texture2D>("Textures\\GUI\\Faces\\Daniel");
            SelImg_Y[39] = Game.Content.Load<Texture2D>("Textures\\GUI\\Faces\\Catherine");
            SelImg_Y[42] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Yellow\\Heavy_Trooper");
            SelImg_Y[43] = Game.Content.Load<Texture2D>("Textures\\GUI\\Faces\\Catherine");
            SelImg_Y[44] = Game.Content.Load<Texture2D>("Textures\\GUI\\Faces\\Jenny");
            SelImg_Y[45] = Game.Content.Load<Texture2D>("Textures\\GUI\\Army\\Yellow\\Manticore");
            // Last one-time block: the flag is set first, then the card button textures are loaded
            // and the remaining child components are created.
            if (!LoadedContent)
            {
                LoadedContent = true;

                UnitCardBtnTex = new Texture2D[UnitTypes.Length];
                for (int A = 0; A < UnitCardBtnTex.Length; A++)
                {
                    // Unit types without a CardBtnTexture keep a null entry.
                    if (A < UnitTypes.Length && UnitTypes[A].CardBtnTexture != null)
                    {
                        UnitCardBtnTex[A] = Game.Content.Load<Texture2D>(UnitTypes[A].CardBtnTexture);
                    }
                }

                AbilityCardBtnTex = new Texture2D[AbilityLength];
                for (int A = 0; A < this.AbilityCardBtnTex.Length; A++)
                {
                    AbilityCardBtnTex[A] = Game.Content.Load<Texture2D>(TypeCollections.AbilityTextures[A]);
                }

                ResearchCardBtnTex = new Texture2D[ResearchTypes.Length];
                for (int A = 0; A < this.ResearchCardBtnTex.Length; A++)
                {
                    ResearchCardBtnTex[A] = Game.Content.Load<Texture2D>(ResearchTypes[A].CardBtnTexture);
                }

                // The log is initialized but kept out of Game.Components; Draw renders it when
                // HideLog is false.
                Log = new TLog(Game, Game.Content, aMain);
                Log.Initialize();

                Placement = new PlaceConstruction(Game, aMain);
                Placement.Initialize();
                Game.Components.Add(Placement);

                MRender = new MiniMapRenderer(Game, aMain);
                MRender.Initialize();
                Game.Components.Add(MRender);

                EquipWnd = new EquipWindow(Game, aMain);
                EquipWnd.Initialize();
                EquipWnd.Visible = false;
                Game.Components.Add(EquipWnd);

                CCard = new In_Game.CommandPanel(Game, aMain);
                CCard.Initialize();
                Game.Components.Add(CCard);

                // GroupSelector and MissionObjectives also receive this GUI instance, besides the
                // game and Main.
                GroupSel = new In_Game.GroupSelector(Game, aMain, this);
                GroupSel.Initialize();
                Game.Components.Add(GroupSel);

                Mission = new In_Game.MissionObjectives(Game, aMain, this);
                Mission.Initialize();
                Game.Components.Add(Mission);
            }

            base.LoadContent();
        }

        /// <summary>
        /// Tests whether a projected screen point lies strictly inside the rectangle between the
        /// drag anchor (DragX, DragY) and the cursor. Each test covers one drag direction; a point
        /// on an edge, or any point when the box has zero width or height, gives false. Example:
        /// anchor (100, 100), cursor (50, 200) and point (70, 150) match the third test.
        /// </summary>
        public bool CheckDrag(Vector3 v)
        {
            if (v.X > DragX && v.X < aMain.MX && v.Y > DragY && v.Y < aMain.MY)
            {
                return true;
            }
            if (v.X < DragX && v.X > aMain.MX && v.Y < DragY && v.Y > aMain.MY)
            {
                return true;
            }
            if (v.X < DragX && v.X > aMain.MX && v.Y > DragY && v.Y < aMain.MY)
            {
                return true;
            }
            if (v.X > DragX && v.X < aMain.MX && v.Y < DragY && v.Y > aMain.MY)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Mouse state from the end of the previous Update, used to detect a button press that
        /// started this frame.
        /// </summary>
        Microsoft.Xna.Framework.Input.MouseState oldMS;
        /// <summary>
        /// Per-frame HUD input, in a fixed order: timers, the menu key, finishing a drag selection,
        /// rally placement, command card orders and production, queue cancelling, starting a drag,
        /// keeping the selection current, the construction cancel buttons, and last the save of
        /// this frame's mouse and keyboard state for the next frame's edge checks.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // Frame time is capped at 0.4 seconds so a long stall does not make timers and
            // animations jump.
            float Elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds; if (Elapsed > .4f) { Elapsed = .4f; }
            // SpyProducedTime counts down in seconds; when it reaches zero the view of every
            // player's production ends.
            if (SpyProducedTime > 0)
            {
                SpyProducedTime -= Elapsed;
                if (SpyProducedTime <= 0)
                {
                    SpyProducedTime = 0;
                    SeeAllProduced = false;
                }
            }
            // The message close timer only runs once the box has finished growing, and it uses the
            // raw frame time rather than the capped value.
            if (Script_DisplayText != null && IntroingTextDisplay == false)
            {
                TransmissionDelay -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            }
            int MX = aMain.MX, MY = aMain.MY;
            // With nothing selected, the equip window is closed.
            if (AUnitIsSelected == false && EquipWnd.Displaying == true)
            {
                EquipWnd.HideProduceableUnit();
            }
            if (SelAttackDelay > 0)
            {
                SelAttackDelay--;
            }
            // Once attack-target selection is over, MinimapCamDelay counts down one per frame and
            // the minimap camera is enabled again at 0, so a delay of 40 brings it back 40 frames
            // later.
            if (SelectAttackPos == false && MinimapCamDelay > 0)
            {
                MinimapCamDelay--;
            }
            if (SelectAttackPos == false && MinimapCamEnabled == false && MinimapCamDelay <= 0)
            {
                MinimapCamEnabled = true;
            }
            // Escape counts on the frame it goes down, while Alt+Tab counts on every frame both
            // are held. Because && binds tighter than ||, the condition reads as Escape pressed,
            // or Alt and Tab held.
            if (Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(Keys.Escape) && oldKeyState.IsKeyUp(Keys.Escape) || 
            (Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(Keys.LeftAlt) || Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(Keys.RightAlt)) &&
                        Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(Keys.Tab))
            {
                // The menu opens only in game, when it is not restricted, when the terrain
                // selection delay has run out and the script timer is past 1.
                if (aMain.TerrainHnd.SelDelay <= 0 && aMain.InGame == true && RestrictIGMenu == false && aMain.Scripts.Timer_GetElapsed() > 1)
                {
                    // Handing the menu the current keys lets its own edge detection start from
                    // this frame.
                    IGMenu.oldkeystate = Microsoft.Xna.Framework.Input.Keyboard.GetState();
                    IGMenu.ActivateInGameMenu();
                }
            }
            // On mouse release, any drag in progress is resolved into a selection and then the
            // drag flags are cleared.
            if (Microsoft.Xna.Framework.Input.Mouse.GetState().LeftButton == ButtonState.Released && aMain.TerrainHnd.DisableSelection == false)
            {
                // The box must be more than 10 pixels wide and more than 10 pixels tall; a click
                // or a thin box selects nothing here.
                if (DragIsOn == true && Math.Abs(DragX - MX) > 10 && Math.Abs(DragY - MY) > 10)
                {
                    bool PlaySound = false;
                    // Without Shift, every unit outside fog is deselected first and the panel
                    // cleared; with either Shift held the new units are added to the current
                    // selection.
                    for (int A = 0; A < aMain.Units.Length; A++)
                    {
                        if (aMain.Units[A] != null && aMain.Units[A].IsInFog == false)
                        {
                            if (Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyUp(Keys.LeftShift))
                            {
                                if (Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyUp(Keys.RightShift))
                                {
                                    aMain.Units[A].Selected = false;
                                    AUnitIsSelected = false;
                                    CCard.Deselect();
                                    SelID = -1;
                                }
                            }
                        }
                    }
                    // Only the current player's mobile units can be box-selected. Their screen
                    // point is RealPos projected through the game camera's view and projection
                    // matrices.
                    for (int A = 0; A < aMain.Units.Length; A++)
                    {
                        if (aMain.Units[A] != null && aMain.Units[A].Player == aMain.CurrentPlayer &&
                            aMain.Units[A].UnitData.Behavior != UnitBehavior.Structure && aMain.Units[A].UnitData.Behavior != UnitBehavior.Neutral)
                        {
                            Vector3 Vec = this.GraphicsDevice.Viewport.Project(aMain.Units[A].RealPos, aMain.GameCam.ProjectionMatrix, aMain.GameCam.ViewMatrix, Matrix.Identity);
                            if (CheckDrag(Vec))
                            {
                                aMain.Units[A].Selected = true;
                                // Any unit caught by the box makes every structure and neutral
                                // object drop out of the selection, so a box that catches a unit
                                // leaves only mobile units selected.
                                for (int B = 0; B < aMain.Units.Length; B++)
                                {
                                    if (aMain.Units[B] != null)
                                    {
                                        if (aMain.Units[B].UnitData.Behavior == UnitBehavior.Structure || aMain.Units[B].UnitData.Behavior == UnitBehavior.Neutral)
                                        {
                                            aMain.Units[B].Selected = false;
                                        }
                                    }
                                }
                                // SelectUnit runs for each match, so the last matching unit in
                                // array order ends up as SelID and fills the panel.
                                SelectUnit(A);
                            }
                        }
                    }
                    // One selection sound is played for the panel's unit, if its type has any
                    // sounds.
                    if (SelID >= 0 && SelID < aMain.Units.Length && aMain.Units[SelID] != null && PlaySound == false)
                    {
                        if (aMain.Units[SelID].UnitData.SoundAmount > 0)
                        {
                            aMain.Audio.PlaySelAudioForUnit(aMain.Units[SelID].UnitData.Unit_Name);
                            PlaySound = true;
                        }
                    }
                }
                StartedDrag = false;
                DragIsOn = false;
            }
            ButtonState LeftMS = Microsoft.Xna.Framework.Input.Mouse.GetState().LeftButton;
            ButtonState OldLeftMS = this.oldMS.LeftButton;
            // RallyDelay counts frames since a rally button was pressed.
            if (RallyDelay > 0)
            {
                RallyDelay--;
            }
            // The rally click is read as a held button, not as a new press, so the 5-frame delay
            // stops the click on the button itself from placing the point.
            if (RallyDelay <= 0 && PlacingRally == true && LeftMS == ButtonState.Pressed)
            {
                aMain.CanStillClick = false;
                PlacingRally = false;
                if (SelID > -1 && SelID < aMain.Units.Length && AUnitIsSelected == true && aMain.Units[SelID] != null)
                {
                    // The rally point comes from the terrain selection plane's position divided by
                    // 64 and offset by one, so a position X of 640 gives 11.
                    aMain.Units[SelID].RallyPoint.X = (aMain.TerrainHnd.SPlane.Position.X / 64f) + 1;
                    aMain.Units[SelID].RallyPoint.Y = (aMain.TerrainHnd.SPlane.Position.Z / 64f) + 1;
                }
            }
            int ScreenWidth = this.GraphicsDevice.Viewport.Width;
            int ScreenHeight = this.GraphicsDevice.Viewport.Height;
            // Command card handling for a valid selected unit. It runs when its owner's units have
            // power, when the unit needs no power, or when it is a structure.
            if (SelID > -1 && SelID < aMain.Units.Length && AUnitIsSelected && aMain.Units[SelID] != null)
            {
                if (aMain.modelEffects.PlayerUnpowered[aMain.Units[SelID].Player] == false || aMain.Units[SelID].UnitData.PowerReq == 0 ||
                         aMain.Units[SelID].UnitData.Behavior == UnitBehavior.Structure)
                {
                    // P is the current player, used in the structure placement checks below.
                    Player P = aMain.Players[aMain.CurrentPlayer];
                    int CN = 0;
                    // Cancel applies to every selected own unit under construction: the unit is
                    // destroyed by setting its HP to 0 and 75% of its type cost is refunded, so a
                    // cost of 200 returns 150.
                    if (CancelEnabled == true)
                    {
                        // The cancel hotkey is tested as held rather than newly pressed.
                        if (Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(AbilityHotkeys[4]) == true)
                        {
                            for (int A = 0; A < aMain.Units.Length; A++)
                            {
                                if (aMain.Units[A] != null && aMain.Units[A].Player == aMain.CurrentPlayer)
                                {
                                    if (aMain.Units[A].Selected == true && aMain.Units[A].CompletionPercent < 100)
                                    {
                                        aMain.Units[A].HP_Current = 0;
                                        aMain.Players[aMain.Units[A].Player].Shardium += (int)((float)aMain.Units[A].UnitData.Cost * .75f);
                                    }
                                }
                            }
                        }
                        // Hovering a command card button clears CanStillClick, which this class
                        // also checks before the construction cancel buttons later in Update.
                        if (CCard.IsButtonHovered(CommandCardElementType.Ability, 4))
                        {
                            aMain.CanStillClick = false;
                            if (LeftMS == ButtonState.Pressed)
                            {
                                for (int A = 0; A < aMain.Units.Length; A++)
                                {
                                    if (aMain.Units[A] != null && aMain.Units[A].Player == aMain.CurrentPlayer)
                                    {
                                        if (aMain.Units[A].Selected == true && aMain.Units[A].CompletionPercent < 100)
                                        {
                                            aMain.Units[A].HP_Current = 0;
                                            aMain.Players[aMain.Units[A].Player].Shardium += (int)((float)aMain.Units[A].UnitData.Cost * .75f);
                                        }
                                    }
                                }
                            }
                        }
                        // Ability slot 0 starts rally placement; the button sound plays only on
                        // the frame the press begins.
                        if (CCard.IsButtonHovered(CommandCardElementType.Ability, 0))
                        {
                            aMain.CanStillClick = false;
                            if (LeftMS == ButtonState.Pressed)
                            {
                                PlacingRally = true;
                                RallyDelay = 5;
                                if (OldLeftMS == ButtonState.Released)
                                {
                                    aMain.Audio.PlaySound(SoundEffectName.PressBtn, 0f);
                                }
                            }
                        }
                    }
                    // Orders and production are handled only for finished units with a command
                    // card. Each card entry is checked against its hotkey and against its button
                    // being hovered.
                    if (aMain.Units[SelID].CommandCard != null && aMain.Units[SelID].CompletionPercent == 100)
                    {
                        for (int A = 0; A < aMain.Units[SelID].CommandCard.Count; A++)
                        {
                            CommandCardElement CC = aMain.Units[SelID].CommandCard[A];
                            // Attack order, not offered to miners. The hotkey sets a 1-frame
                            // SelAttackDelay and the button 5, and both keep the minimap camera
                            // off for at least 40 frames.
                            if (TypeCollections.EqualsAbility(Ability_ID.Attack, CC) && aMain.Units[SelID].Miner == false)
                            {
                                if (Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(AbilityHotkeys[3]) == true && oldKeyState.IsKeyUp(AbilityHotkeys[3]))
                                {
                                    SelectAttackPos = true;
                                    MinimapCamEnabled = false;
                                    MinimapCamDelay = 40;
                                    SelAttackDelay = 1;
                                    aMain.Audio.PlaySound(SoundEffectName.PressBtn, 0f);
                                }
                                if (CCard.IsButtonHovered(CommandCardElementType.Ability, 3))
                                {
                                    aMain.CanStillClick = false;
                                    if (LeftMS == ButtonState.Pressed && OldLeftMS == ButtonState.Released)
                                    {
                                        SelectAttackPos = true;
                                        MinimapCamEnabled = false;
                                        MinimapCamDelay = 40;
                                        SelAttackDelay = 5;
                                        aMain.Audio.PlaySound(SoundEffectName.PressBtn, 0f);
                                    }
                                }
                            }
                            // Self-destruct toggles CountDown on every selected own unit: a unit
                            // with a negative value starts at 5, and one already counting above 0
                            // is set back to -1. ChangedTimeVal stops a count started in this pass
                            // from being cancelled by the second check. A value of exactly 0 is
                            // left alone.
                            if (TypeCollections.EqualsAbility(Ability_ID.Self_Destruct, CC) && aMain.Units[SelID].Player == aMain.CurrentPlayer)
                            {
                                if (Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(AbilityHotkeys[5]) == true && oldKeyState.IsKeyUp(AbilityHotkeys[5]))
                                {
                                    for (int B = 0; B < aMain.Units.Length; B++)
                                    {
                                        if (aMain.Units[B] != null && aMain.Units[B].Player == aMain.CurrentPlayer)
                                        {
                                            if (aMain.Units[B].Selected == true &&
                                                TypeCollections.EqualsAbility(Ability_ID.Self_Destruct, CC))
                                            {
                                                bool ChangedTimeVal = false;

                                                if (aMain.Units[B].CountDown < 0)
                                                {
                                                    aMain.Units[B].CountDown = 5;
                                                    ChangedTimeVal = true;
                                                }
                                                if (ChangedTimeVal == false && aMain.Units[B].CountDown > 0)
                                                {
                                                    aMain.Units[B].CountDown = -1;
                                                }
                                            }
                                        }
                                    }
                                    aMain.Audio.PlaySound(SoundEffectName.PressBtn, 0f);
                                }
                                if (CCard.IsButtonHovered(CommandCardElementType.Ability, 5))
                                {
                                    aMain.CanStillClick = false;
                                    if (LeftMS == ButtonState.Pressed && OldLeftMS == ButtonState.Released)
                                    {
                                        for (int B = 0; B < aMain.Units.Length; B++)
                                        {
                                            if (aMain.Units[B] != null && aMain.Units[B].Player == aMain.CurrentPlayer)
                                            {
                                                if (aMain.Units[B].Selected == true &&
                                                    TypeCollections.EqualsAbility(Ability_ID.Self_Destruct, CC))
                                                {
                                                    bool ChangedTimeVal = false;

                                                    if (aMain.Units[B].CountDown < 0)
                                                    {
                                                        aMain.Units[B].CountDown = 5;
                                                        ChangedTimeVal = true;
                                                    }
                                                    if (ChangedTimeVal == false && aMain.Units[B].CountDown > 0)
                                                    {
                                                        aMain.Units[B].CountDown = -1;
                                                    }
                                                }
                                            }
                                        }
                                        aMain.Audio.PlaySound(SoundEffectName.PressBtn, 0f);
                                    }
                                }
                            }
                            // Stop clears movement, mining, target, attack-click, hold and
                            // reaction state on every selected own unit.
                            if (TypeCollections.EqualsAbility(Ability_ID.Stop, CC))
                            {
                                if (Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(AbilityHotkeys[1]) == true && oldKeyState.IsKeyUp(AbilityHotkeys[1]))
                                {
                                    for (int B = 0; B < aMain.Units.Length; B++)
                                    {
                                        if (aMain.Units[B] != null && aMain.Units[B].Player == aMain.CurrentPlayer &&
                                            aMain.Units[B].Selected == true && TypeCollections.EqualsAbility(Ability_ID.Stop, CC))
                                        {
                                            aMain.Units[B].StopMovement();
                                            aMain.Units[B].MineID = -1;
                                            aMain.Units[B].TargetID = -1;
                                            aMain.Units[B].AttackLeftClicking = false;
                                            aMain.Units[B].ReallyHoldPos = false;
                                            aMain.Units[B].Reacting = false;
                                        }
                                    }
                                    aMain.Audio.PlaySound(SoundEffectName.PressBtn, 0f);
                                }
                                if (CCard.IsButtonHovered(CommandCardElementType.Ability, 1))
                                {
                                    aMain.CanStillClick = false;
                                    if (LeftMS == ButtonState.Pressed && OldLeftMS == ButtonState.Released)
                                    {
                                        for (int B = 0; B < aMain.Units.Length; B++)
                                        {
                                            if (aMain.Units[B] != null && aMain.Units[B].Player == aMain.CurrentPlayer &&
                                                aMain.Units[B].Selected == true && TypeCollections.EqualsAbility(Ability_ID.Stop, CC))
                                            {
                                                aMain.Units[B].StopMovement();
                                                aMain.Units[B].MineID = -1;
                                                aMain.Units[B].TargetID = -1;
                                                aMain.Units[B].AttackLeftClicking = false;
                                                aMain.Units[B].ReallyHoldPos = false;
                                                aMain.Units[B].Reacting = false;
                                            }
                                        }
                                        aMain.Audio.PlaySound(SoundEffectName.PressBtn, 0f);
                                    }
                                }
                            }
                            // Hold position stops the unit like Stop, but also sets ReallyHoldPos
                            // and clears JustStopped; selected units that cannot move are skipped.
                            if (TypeCollections.EqualsAbility(Ability_ID.Hold_Position, CC))
                            {
                                if (Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(AbilityHotkeys[2]) == true && oldKeyState.IsKeyUp(AbilityHotkeys[2]))
                                {
                                    for (int B = 0; B < aMain.Units.Length; B++)
                                    {
                                        if (aMain.Units[B] != null)
                                        {
                                            if (aMain.Units[B].Player == aMain.CurrentPlayer &&
                                                aMain.Units[B].Selected == true && aMain.Units[B].CanMove == true && TypeCollections.EqualsAbility(Ability_ID.Hold_Position, CC))
                                            {
                                                aMain.Units[B].StopMovement();
                                                aMain.Units[B].JustStopped = false;
                                                aMain.Units[B].ReallyHoldPos = true;
                                                aMain.Units[B].MineID = -1;
                                                aMain.Units[B].TargetID = -1;
                                                aMain.Units[B].AttackLeftClicking = false;
                                                aMain.Units[B].Reacting = false;
                                            }
                                        }
                                    }
                                    aMain.Audio.PlaySound(SoundEffectName.PressBtn, 0f);
                                }
                                if (CCard.IsButtonHovered(CommandCardElementType.Ability, 2))
                                {
                                    aMain.CanStillClick = false;
                                    if (LeftMS == ButtonState.Pressed && OldLeftMS == ButtonState.Released)
                                    {
                                        aMain.Audio.PlaySound(SoundEffectName.PressBtn, 0f);
                                        for (int B = 0; B < aMain.Units.Length; B++)
                                        {
                                            if (aMain.Units[B] != null)
                                            {
                                                if (aMain.Units[B].Player == aMain.CurrentPlayer &&
                                                    aMain.Units[B].Selected == true && aMain.Units[B].CanMove == true && TypeCollections.EqualsAbility(Ability_ID.Hold_Position, CC))
                                                {
                                                    aMain.Units[B].StopMovement();
                                                    aMain.Units[B].JustStopped = false;
                                                    aMain.Units[B].ReallyHoldPos = true;
                                                    aMain.Units[B].MineID = -1;
                                                    aMain.Units[B].TargetID = -1;
                                                    aMain.Units[B].AttackLeftClicking = false;
                                                    aMain.Units[B].Reacting = false;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // Rally point entry on the card: the same handling as the rally button
                            // in the cancel block above, on ability slot 0.
                            if (TypeCollections.EqualsAbility(Ability_ID.Rally_Point, CC))
                            {
                                if (CCard.IsButtonHovered(CommandCardElementType.Ability, 0))
                                {
                                    aMain.CanStillClick = false;
                                    if (LeftMS == ButtonState.Pressed)
                                    {
                                        PlacingRally = true;
                                        RallyDelay = 5;
                                        if (OldLeftMS == ButtonState.Released)
                                        {
                                            aMain.Audio.PlaySound(SoundEffectName.PressBtn, 0f);
                                        }
                                    }
                                }
                            }

                            // Filled only for structure entries and used after this block to start
                            // building placement. For other entries they stay -1 and Keys.A, and
                            // pressing A then only clears CanStillClick in the placement block
                            // because ProducingID is -1.
                            int ProducingID = -1;
                            Keys ProducingHotkey = Keys.A;
                            // Mouse path for mobile unit entries and research entries: clicking
                            // the hovered button.
                            if ((CC.ElementType == CommandCardElementType.Unit && TypeCollections.UnitTypes[CC.ElementIndex].Behavior != UnitBehavior.Structure &&
                                TypeCollections.UnitTypes[CC.ElementIndex].Behavior != UnitBehavior.Neutral) ||
                                CC.ElementType == CommandCardElementType.Research)
                            {
                                if (aMain.Units[SelID].CompletionPercent == 100 && aMain.Units[SelID].Player == aMain.CurrentPlayer)
                                {
                                    if (CCard.IsButtonHovered(CommandCardElementType.Unit, CC.ElementIndex) ||
                                         CCard.IsButtonHovered(CommandCardElementType.Research, CC.ElementIndex))
                                    {
                                        aMain.CanStillClick = false;
                                        // Building requirements are checked against the Has*
                                        // flags; any missing building blocks the click.
                                        bool AbleToGet = true;
                                        if (CC.RequiresLab && HasLab == false)
                                        {
                                            AbleToGet = false;
                                        }
                                        if (CC.RequiresLFactory && HasLFactory == false)
                                        {
                                            AbleToGet = false;
                                        }
                                        if (CC.RequiresBarracks && HasBarracks == false)
                                        {
                                            AbleToGet = false;
                                        }
                                        if (CC.RequiresTurretCenter && HasTurretCenter == false)
                                        {
                                            AbleToGet = false;
                                        }
                                        int ID = CC.ElementIndex;
                                        if (ID > -1)
                                        {
                                            // A click counts only on the frame the button goes
                                            // down.
                                            if (AbleToGet && LeftMS == ButtonState.Pressed && LeftMS != oldMS.LeftButton)
                                            {
                                                // Clicking a unit whose equip window is already open
                                                // does nothing.
                                                if (EquipWnd.CurrentlyDisplayed != ID || EquipWnd.Displaying == false)
                                                {
                                                    // Unit types that take weapons open the equip
                                                    // window; restricted type names are skipped.
                                                    if (ID < 100 && UnitTypes[ID].NoEquip == false && !aMain.Players[aMain.CurrentPlayer].Restricted.Contains(UnitTypes[ID].Unit_Name))
                                                    {
                                                        aMain.Audio.PlaySound(SoundEffectName.PressBtn, 0f);
                                                        EquipWnd.DisplayProduceableUnit(ID);
                                                        // With an empty queue SubtractedMoneyForIt is reset,
                                                        // so the flag that decides the refund on cancel
                                                        // starts false for the new head item.
                                                        if (aMain.Units[SelID].ProduceQueue.Count == 0)
                                                        {
                                                            aMain.Units[SelID].SubtractedMoneyForIt = false;
                                                        }
                                                    }
                                                    // Unit types without equipment go straight into the
                                                    // queue, which holds at most 10 items.
                                                    if (ID < 100 && UnitTypes[ID].NoEquip == true && !aMain.Players[aMain.CurrentPlayer].Restricted.Contains(UnitTypes[ID].Unit_Name))
                                                    {
                                                        if (aMain.Units[SelID].ProduceQueue.Count < 10)
                                                        {
                                                            aMain.Audio.PlaySound(SoundEffectName.PressBtn, 0f);
                                                            if (aMain.Units[SelID].ProduceQueue.Count == 0)
                                                            {
                                                                aMain.Units[SelID].SubtractedMoneyForIt = false;
                                                            }
                                                            // Default weapon indices are 0. Trooper,
                                                            // Heavy_Trooper and Bomber get their fixed weapon,
                                                            // looked up by name in WeaponTypes, in both slots.
                                                            int[] Weapons = new int[2];
                                                            Weapons[0] = 0; Weapons[1] = 0;
                                                            if (UnitTypes[ID].Unit_Identifier == Unit_ID.Trooper)
                                                            {
                                                                Weapon Wep = Array.Find(WeaponTypes, element => element.WeaponName == "HandGun");
                                                                Weapons[0] = Array.IndexOf(WeaponTypes, Wep);
                                                                Weapons[1] = Array.IndexOf(WeaponTypes, Wep);
                                                            }
                                                            if (UnitTypes[ID].Unit_Identifier == Unit_ID.Heavy_Trooper)
                                                            {
                                                                Weapon Wep = Array.Find(WeaponTypes, element => element.WeaponName == "HeavyHandGun");
                                                                Weapons[0] = Array.IndexOf(WeaponTypes, Wep);
                                                                Weapons[1] = Array.IndexOf(WeaponTypes, Wep);
                                                            }
                                                            if (UnitTypes[ID].Unit_Identifier == Unit_ID.Bomber)
                                                            {
                                                                Weapon Wep = Array.Find(WeaponTypes, element => element.WeaponName == "Bomb");
                                                                Weapons[0] = Array.IndexOf(WeaponTypes, Wep);
                                                                Weapons[1] = Array.IndexOf(WeaponTypes, Wep);
                                                            }
                                                            aMain.Units[SelID].AddProductionItemToQueue(ID, Weapons);
                                                        }
                                                        // A queue of 10 plays the error sound and logs a
                                                        // warning at the building's position.
                                                        if (aMain.Units[SelID].ProduceQueue.Count == 10)
                                                        {
                                                            aMain.Audio.PlaySound(SoundEffectName.InterfaceError, 0f);
                                                            Log.AddLogMessage(aMain.Strings.GetString("ProduceError"), MessageType.mWarning, aMain.Units[SelID].RealPos);
                                                        }
                                                    }
                                                    // Research is queued only if the queue has room, the
                                                    // tech is not researched yet and its name is not
                                                    // restricted.
                                                    if (ID >= 100 && aMain.Units[SelID].ProduceQueue.Count < 10 && aMain.Players[aMain.CurrentPlayer].ResearchTechs[ID - 100] == false
                                                        && !aMain.Players[aMain.CurrentPlayer].Restricted.Contains(ResearchTypes[ID - 100].Tech_Name))
                                                    {
                                                        bool ProceedQ = true;
                                                        // The same research may not already be in this
                                                        // building's queue.
                                                        for (int B = 0; B < aMain.Units[SelID].ProduceQueue.Count; B++)
                                                        {
                                                            if (aMain.Units[SelID].ProduceQueue[B].ProducingID == ID)
                                                            {
                                                                ProceedQ = false;
                                                            }
                                                        }
                                                        bool Error = false;
                                                        // Nor in the queue of any Lab of the current player.
                                                        // Finding one logs ResTakenError, plays the error
                                                        // sound and stops the search.
                                                        for (int B = 0; B < aMain.Units.Length; B++)
                                                        {
                                                            if (aMain.Units[B] != null)
                                                            {
                                                                if (aMain.Units[B].Player == aMain.CurrentPlayer &&
                                                                    aMain.Units[B].UnitData.Unit_Identifier == Unit_ID.Lab)
                                                                {
                                                                    for (int C = 0; C < aMain.Units[B].ProduceQueue.Count; C++)
                                                                    {
                                                                        if (aMain.Units[B].ProduceQueue[C].ProducingID == CC.ElementIndex)
                                                                        {
                                                                            ProceedQ = false;
                                                                            Error = true;
                                                                            break;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            if (Error == true)
                                                            {
                                                                aMain.Audio.PlaySound(SoundEffectName.InterfaceError, 0f);
                                                                Log.AddLogMessage(aMain.Strings.GetString("ResTakenError"), MessageType.mWarning, aMain.Units[SelID].RealPos);
                                                                break;
                                                            }
                                                        }
                                                        if (ProceedQ == true)
                                                        {
                                                            aMain.Audio.PlaySound(SoundEffectName.PressBtn, 0f);
                                                            aMain.Units[SelID].SubtractedMoneyForIt = false;
                                                            aMain.Units[SelID].AddProductionItemToQueue(ID, null);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // Research hotkey path. The key must be down and the keyboard state
                            // must differ from last frame's, so any change in keyboard state while
                            // the key is held counts as a new press.
                            if (CC.ElementType == CommandCardElementType.Research && aMain.Units[SelID].Player == aMain.CurrentPlayer)
                            {
                                if (Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(ResearchTypes[CC.ElementIndex - 100].Hotkey) &&
                                    Microsoft.Xna.Framework.Input.Keyboard.GetState() != oldKeyState && !aMain.Players[aMain.CurrentPlayer].Restricted.Contains(ResearchTypes[CC.ElementIndex - 100].Tech_Name))
                                {
                                    if (ResearchTypes[CC.ElementIndex - 100].Requires == -1 || aMain.Players[aMain.CurrentPlayer].IsResearched(ResearchTypes[ResearchTypes[CC.ElementIndex - 100].Requires].Tech_Name)) // no req or we have the req
                                    {
                                        // Same queue checks as the mouse path: room in the queue,
                                        // not yet researched, and no duplicate in this building or
                                        // in any Lab.
                                        if (aMain.Units[SelID].ProduceQueue.Count < 10 && aMain.Players[aMain.CurrentPlayer].ResearchTechs[CC.ElementIndex - 100] == false)
                                        {
                                            bool ProceedQ = true;
                                            for (int B = 0; B < aMain.Units[SelID].ProduceQueue.Count; B++)
                                            {
                                                if (aMain.Units[SelID].ProduceQueue[B].ProducingID == CC.ElementIndex)
                                                {
                                                    ProceedQ = false;
                                                    break;
                                                }
                                            }
                                            bool Error = false;
                                            for (int B = 0; B < aMain.Units.Length; B++)
                                            {
                                                if (aMain.Units[B] != null)
                                                {
                                                    if (aMain.Units[B].Player == aMain.CurrentPlayer && aMain.Units[B].UnitData.Unit_Identifier == Unit_ID.Lab)
                                                    {
                                                        for (int C = 0; C < aMain.Units[B].ProduceQueue.Count; C++)
                                                        {
                                                            if (aMain.Units[B].ProduceQueue[C].ProducingID == CC.ElementIndex)
                                                            {
                                                                ProceedQ = false;
                                                                Error = true;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }
                                                if (Error == true)
                                                {
                                                    aMain.Audio.PlaySound(SoundEffectName.InterfaceError, 0f);
                                                    Log.AddLogMessage(aMain.Strings.GetString("ResTakenError"), MessageType.mWarning, aMain.Units[SelID].RealPos);
                                                    break;
                                                }
                                            }
                                            if (ProceedQ == true)
                                            {
                                                aMain.Audio.PlaySound(SoundEffectName.PressBtn, 0f);
                                                aMain.Units[SelID].SubtractedMoneyForIt = false;
                                                aMain.Units[SelID].AddProductionItemToQueue(CC.ElementIndex, null);
                                            }
                                        }
                                    }
                                }
                            }
                            // Unit hotkey path, also gated by the restricted list and the Has*
                            // building requirements.
                            if (CC.ElementType == CommandCardElementType.Unit && aMain.Units[SelID].Player == aMain.CurrentPlayer)
                            {
                                if (!aMain.Players[aMain.CurrentPlayer].Restricted.Contains(UnitTypes[CC.ElementIndex].Unit_Name))
                                {
                                    bool AbleToGet = true;
                                    if (CC.RequiresLab && HasLab == false)
                                    {
                                        AbleToGet = false;
                                    }
                                    if (CC.RequiresLFactory && HasLFactory == false)
                                    {
                                        AbleToGet = false;
                                    }
                                    if (CC.RequiresBarracks && HasBarracks == false)
                                    {
                                        AbleToGet = false;
                                    }
                                    if (CC.RequiresTurretCenter && HasTurretCenter == false)
                                    {
                                        AbleToGet = false;
                                    }
                                    if (AbleToGet)
                                    {
                                        if (TypeCollections.GetBehavior(CC.ElementIndex) != UnitBehavior.Structure &&
                                            TypeCollections.GetBehavior(CC.ElementIndex) != UnitBehavior.Neutral)
                                        {
                                            // Equippable units open the equip window. Research
                                            // slot 9 decides between Fighter and Heavy_Fighter:
                                            // Heavy_Fighter opens only once it is researched,
                                            // Fighter only until then, so a hotkey shared by both
                                            // opens just one.
                                            if (Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(UnitTypes[CC.ElementIndex].Hotkey) &&
                                                Microsoft.Xna.Framework.Input.Keyboard.GetState() != oldKeyState && UnitTypes[CC.ElementIndex].NoEquip == false)
                                            {
                                                if (UnitTypes[CC.ElementIndex].Unit_Identifier != Unit_ID.Heavy_Fighter || aMain.Players[aMain.CurrentPlayer].ResearchTechs[9] == true)
                                                {
                                                    if (UnitTypes[CC.ElementIndex].Unit_Identifier != Unit_ID.Fighter || aMain.Players[aMain.CurrentPlayer].ResearchTechs[9] == false)
                                                    {
                                                        aMain.Audio.PlaySound(SoundEffectName.PressBtn, 0f);
                                                        EquipWnd.DisplayProduceableUnit(CC.ElementIndex);
                                                    }
                                                }
                                            }
                                        }
                                        if (TypeCollections.GetBehavior(CC.ElementIndex) != UnitBehavior.Structure &&
                                            TypeCollections.GetBehavior(CC.ElementIndex) != UnitBehavior.Neutral)
                                        {
                                            // Units without equipment are queued directly with the
                                            // same default weapons as the mouse path.
                                            if (Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(UnitTypes[CC.ElementIndex].Hotkey) &&
                                                Microsoft.Xna.Framework.Input.Keyboard.GetState() != oldKeyState && UnitTypes[CC.ElementIndex].NoEquip == true)
                                            {
                                                if (aMain.Units[SelID].ProduceQueue.Count < 10)
                                                {
                                                    aMain.Audio.PlaySound(SoundEffectName.PressBtn, 0f);
                                                    int[] Weapons = new int[2];
                                                    Weapons[0] = 0; Weapons[1] = 0;
                                                    if (UnitTypes[CC.ElementIndex].Unit_Identifier == Unit_ID.Trooper)
                                                    {
                                                        Weapon Wep = Array.Find(WeaponTypes, element => element.WeaponName == "HandGun");
                                                        Weapons[0] = Array.IndexOf(WeaponTypes, Wep);
                                                        Weapons[1] = Array.IndexOf(WeaponTypes, Wep);
                                                    }
                                                    if (UnitTypes[CC.ElementIndex].Unit_Identifier == Unit_ID.Heavy_Trooper)
                                                    {
                                                        Weapon Wep = Array.Find(WeaponTypes, element => element.WeaponName == "HeavyHandGun");
                                                        Weapons[0] = Array.IndexOf(WeaponTypes, Wep);
                                                        Weapons[1] = Array.IndexOf(WeaponTypes, Wep);
                                                    }
                                                    if (UnitTypes[CC.ElementIndex].Unit_Identifier == Unit_ID.Bomber)
                                                    {
                                                        Weapon Wep = Array.Find(WeaponTypes, element => element.WeaponName == "Bomb");
                                                        Weapons[0] = Array.IndexOf(WeaponTypes, Wep);
                                                        Weapons[1] = Array.IndexOf(WeaponTypes, Wep);
                                                    }
                                                    aMain.Units[SelID].AddProductionItemToQueue(CC.ElementIndex, Weapons);
                                                }
                                                if (aMain.Units[SelID].ProduceQueue.Count == 10)
                                                {
                                                    aMain.Audio.PlaySound(SoundEffectName.InterfaceError, 0f);
                                                    Log.AddLogMessage(aMain.Strings.GetString("ProduceError"), MessageType.mWarning, aMain.Units[SelID].RealPos);
                                                }
                                            }
                                        }
                                        // Structures are not queued; their index and hotkey are
                                        // kept for the placement step below.
                                        if (TypeCollections.GetBehavior(CC.ElementIndex) == UnitBehavior.Structure)
                                        {
                                            ProducingID = CC.ElementIndex;
                                            ProducingHotkey = UnitTypes[CC.ElementIndex].Hotkey;
                                        }
                                    }
                                }
                            }
                            // A structure whose name is in the owner's restricted list has its
                            // ProducingID cleared, so it cannot be placed.
                            for (int B = 0; B < aMain.Players[aMain.Units[SelID].Player].Restricted.Count; B++)
                            {
                                int Target = TypeCollections.GetUnitIDFromName(aMain.Players[aMain.Units[SelID].Player].Restricted[B]);
                                if (Target == ProducingID)
                                {
                                    ProducingID = -1;
                                }
                            }
                            // Placement starts on a new click on the hovered unit button or a new
                            // press of the structure hotkey. Because && binds tighter than ||, the
                            // owner check applies only to the hotkey half.
                            if (CCard.IsButtonHovered(CommandCardElementType.Unit, CC.ElementIndex) && LeftMS == ButtonState.Pressed && LeftMS != oldMS.LeftButton ||
                                Microsoft.Xna.Framework.Input.Keyboard.GetState().IsKeyDown(ProducingHotkey) && oldKeyState.IsKeyUp(ProducingHotkey) && aMain.Units[SelID].Player == aMain.CurrentPlayer)
                            {
                                aMain.CanStillClick = false;
                                if (ProducingID > -1)
                                {
                                    aMain.Audio.PlaySound(SoundEffectName.PressBtn, 0f);
                                    // Placement needs enough shardium, enough spare power or no
                                    // power requirement, and, for turrets, fewer than 8 turrets
                                    // linked to the selected building. It then hides any other
                                    // ghost, shows this type's ghost, sets its size and wait time,
                                    // and tells Scripts what is being placed.
                                    if (P.Shardium >= UnitTypes[ProducingID].Cost)
                                    {
                                        if ((P.MaxPower >= P.UsedPower + UnitTypes[ProducingID].PowerReq) || (UnitTypes[ProducingID].PowerReq == 0))
                                        {
                                            if ((UnitTypes[ProducingID].IsTurret == true && UnitTypes[ProducingID].IsTurret == true && aMain.Units[SelID].LinkedTurrets.Count < 8) ||
                                                (UnitTypes[ProducingID].IsTurret == false))
                                            {
                                                Placement.HideAllPlaceable();
                                                Placement.PlaceBuildings[ProducingID].Visibility = SynapseGaming.LightingSystem.Core.ObjectVisibility.Rendered;
                                                Placement.WaitTime = 20;
                                                Placement.BuildSize = UnitTypes[ProducingID].UnitSize;
                                                aMain.Scripts.CurrentlyPlacing = ProducingID;
                                            }
                                        }
                                    }
                                    // Each failed condition logs its own warning with the error
                                    // sound, so one press can report several problems.
                                    if (P.Shardium < UnitTypes[ProducingID].Cost)
                                    {
                                        Log.AddLogMessage(aMain.Strings.GetString("NoShardiumBld"), MessageType.mWarning, aMain.Units[SelID].RealPos);
                                        aMain.Audio.PlaySound(SoundEffectName.InterfaceError, 0f);
                                    }
                                    if ((P.MaxPower < P.UsedPower + UnitTypes[ProducingID].PowerReq) && UnitTypes[ProducingID].PowerReq > 0)
                                    {
                                        Log.AddLogMessage(aMain.Strings.GetString("NoPowerBld"), MessageType.mWarning, aMain.Units[SelID].RealPos);
                                        aMain.Audio.PlaySound(SoundEffectName.InterfaceError, 0f);
                                    }
                                    if (UnitTypes[ProducingID].IsTurret == true && aMain.Units[SelID].LinkedTurrets.Count == 8)
                                    {
                                        Log.AddLogMessage(aMain.Strings.GetString("MaxTurretsAlready"), MessageType.mWarning, aMain.Units[SelID].RealPos);
                                        aMain.Audio.PlaySound(SoundEffectName.InterfaceError, 0f);
                                    }
                                }
                            }
                            CN++;
                            if (CC.ElementType == CommandCardElementType.Research && aMain.Players[aMain.CurrentPlayer].ResearchTechs[CC.ElementIndex - 100] == true)
                            {
                                CN--;
                            }
                        }
                    }
                }
            }

            #region Cancelling
            // A click on a queue icon of the selected own building cancels that item. Hit boxes
            // start at x 0 and step by 34 inside the band from ScreenHeight - 138 to ScreenHeight
            // - 104, the row where Draw puts the icons; for example, mouse x 40 hits slot 1.
            if (SelID > -1 && SelID < aMain.Units.Length && aMain.Units[SelID] != null && aMain.Units[SelID].UnitData.Behavior == UnitBehavior.Structure &&
                 aMain.Units[SelID].ProduceQueue.Count > 0 && aMain.Units[SelID].Player == aMain.CurrentPlayer)
            {
                for (int A = 0; A < aMain.Units[SelID].ProduceQueue.Count; A++)
                {
                    if (MX > A * CCWidth && MX < A * CCWidth + CCWidth && MY > ScreenHeight - 104 - CCHeight && MY < ScreenHeight - 104)
                    {
                        aMain.CanStillClick = false;
                        if (Microsoft.Xna.Framework.Input.Mouse.GetState().LeftButton == ButtonState.Pressed)
                        {
                            if (Microsoft.Xna.Framework.Input.Mouse.GetState().LeftButton != oldMS.LeftButton)
                            {
                                // Head item: its cost is refunded only if it was already taken
                                // (SubtractedMoneyForIt), and the menu's spent total is lowered by
                                // the same amount.
                                if (A == 0)
                                {
                                    if (aMain.Units[SelID].SubtractedMoneyForIt == true && aMain.Units[SelID].ProduceQueue[A].ProducingID < 100)
                                    {
                                        // A unit refund adds the first weapon's EquipCost and, for
                                        // two-slot types, the second's, so a cost of 150 with
                                        // weapons of 30 and 30 returns 210.
                                        int Cost = TypeCollections.UnitTypes[aMain.Units[SelID].ProduceQueue[A].ProducingID].Cost;
                                        if (aMain.Units[SelID].ProduceQueue[A].ProducingWeapons.Length > 0)
                                        {
                                            Cost += TypeCollections.WeaponTypes[aMain.Units[SelID].ProduceQueue[A].ProducingWeapons[0]].EquipCost;
                                        }
                                        if (TypeCollections.UnitTypes[aMain.Units[SelID].ProduceQueue[A].ProducingID].WeaponSlots == 2)
                                        {
                                            Cost += TypeCollections.WeaponTypes[aMain.Units[SelID].ProduceQueue[A].ProducingWeapons[1]].EquipCost;
                                        }
                                        aMain.Players[aMain.CurrentPlayer].Shardium += Cost;
                                        aMain.GUI.IGMenu.ShardiumSpent -= Cost;
                                    }
                                    if (aMain.Units[SelID].SubtractedMoneyForIt == true && aMain.Units[SelID].ProduceQueue[A].ProducingID >= 100)
                                    {
                                        int Cost = TypeCollections.ResearchTypes[aMain.Units[SelID].ProduceQueue[A].ProducingID - 100].Cost;
                                        aMain.Players[aMain.CurrentPlayer].Shardium += Cost;
                                        aMain.GUI.IGMenu.ShardiumSpent -= Cost;
                                    }
                                    // Clearing ProducingID and the flag lets the next item start
                                    // from scratch.
                                    aMain.Units[SelID].ProducingID = -1;
                                    aMain.Units[SelID].ProduceQueue.RemoveAt(A);
                                    aMain.Units[SelID].SubtractedMoneyForIt = false;
                                }
                                // Later items are removed without a refund.
                                if (A > 0)
                                {
                                    aMain.Units[SelID].ProduceQueue.RemoveAt(A);
                                    break;
                                }
                                // Only one item is cancelled per click.
                                break;
                            }
                        }
                    }
                }
            }
            #endregion
            // Rotation advances by 60 degrees per second of capped frame time.
            float Degrees = MathHelper.ToDegrees(this.Rotation);
            Degrees += Elapsed * 60;
            Rotation = MathHelper.ToRadians(Degrees);
            // A drag starts on a press unless the menu is open or the cursor is inside the 256 by
            // 256 square at the bottom right. The anchor is taken only on the first frame of the
            // press.
            if (aMain.TerrainHnd.DisableSelection == false)
            {
                if (Microsoft.Xna.Framework.Input.Mouse.GetState().LeftButton == ButtonState.Pressed && this.IGMenu.MenuActive == false)
                {
                    if (MX < ScreenWidth - 256 || MY < ScreenHeight - 256)
                    {
                        if (StartedDrag == false)
                        {
                            StartedDrag = true;
                            DragX = MX;
                            DragY = MY;
                        }
                        DragIsOn = true;
                    }
                }
            }
            // Without a selection, the panel index and rally placement mode are cleared.
            if (this.AUnitIsSelected == false)
            {
                SelID = -1;
                PlacingRally = false;
            }

            // Keeps the selection current: a still-selected unit goes through SelectUnit each
            // frame to refresh its stat lines; otherwise the panel switches to another selected
            // own unit, the last one in array order.
            if (SelID > -1 && SelID < aMain.Units.Length)
            {
                if (aMain.Units[SelID] != null && aMain.Units[SelID].Selected == true)
                {
                    this.SelectUnit(SelID);
                }
                if (aMain.Units[SelID] == null || aMain.Units[SelID].Selected == false)
                {
                    AUnitIsSelected = false;
                    CCard.Deselect();
                    //Find another one
                    for (int A = 0; A < aMain.Units.Length; A++)
                    {
                        if (aMain.Units[A] != null && aMain.Units[A].Player == aMain.CurrentPlayer)
                        {
                            if (aMain.Units[A].Selected == true)
                            {
                                this.SelectUnit(A);
                            }
                        }
                    }
                }
            }


            // Construction cancel buttons over own unfinished structures: a new click inside the
            // 20 by 20 button that Draw places above the building destroys it and refunds 75% of
            // its type cost. Skipped when a HUD button already took the click.
            if (EnableBtnCancel == true)
            {
                if (aMain.CanStillClick == true)
                {
                    if (Microsoft.Xna.Framework.Input.Mouse.GetState().LeftButton == ButtonState.Pressed && oldMS.LeftButton == ButtonState.Released)
                    {
                        for (int A = 0; A < aMain.Units.Length; A++)
                        {
                            if (aMain.Units[A] != null)
                            {
                                if (aMain.Units[A].UnitData.Behavior != UnitBehavior.Neutral && aMain.Units[A].CompletionPercent < 100 &&
                                    aMain.Units[A].Player == aMain.CurrentPlayer && aMain.Units[A].UnitData.Behavior == UnitBehavior.Structure)
                                {
                                    // Projects a point 40 units above the unit, the same anchor
                                    // Draw uses for its bars and buttons.
                                    Vector3 RealPos = aMain.Units[A].RealPos; RealPos.Y += 40;
                                    Vector3 CursorPos = GraphicsDevice.Viewport.Project(RealPos, aMain.GameCam.ProjectionMatrix, aMain.GameCam.ViewMatrix, Matrix.Identity);
                                    if (MX >= CursorPos.X - 34 && MX <= CursorPos.X - 34 + 20 && MY >= CursorPos.Y - 34 + 9 && MY <= CursorPos.Y - 34 + 9 + 20)
                                    {
                                        aMain.Units[A].HP_Current = 0;
                                        aMain.Units[A].HP_Last = 0;
                                        aMain.Players[aMain.CurrentPlayer].Shardium += (int)((float)aMain.Units[A].UnitData.Cost * .75f);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Saved last, so next frame's edge tests compare against this frame's input.
            oldMS = Microsoft.Xna.Framework.Input.Mouse.GetState();
            oldKeyState = Microsoft.Xna.Framework.Input.Keyboard.GetState();
            base.Update(gameTime);
        }

        /// <summary>
        /// Linear search of a command card array using Equals; a null array gives false.
        /// </summary>
        public static bool CommandCardContains(CommandCardElement[] c, CommandCardElement e)
        {
            if (c != null)
            {
                for (int A = 0; A < c.Length; A++)
                {
                    if (c[A].Equals(e) == true)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Draws the HUD while the game is not paused, layer by layer: drag box, bars and buttons
        /// over units, 3D labels, the bottom selection panel with its production queue, resource
        /// panels, scripted messages, child panels, the weapon tooltip and resource tooltips.
        /// Several animations advance here rather than in Update, and the sell button acts on the
        /// mouse here.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            if (!aMain.PausedGame)
            {
                int MX = aMain.MX, MY = aMain.MY;
                float Elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds; if (Elapsed > .4f) { Elapsed = .4f; }

                // Layout values: MinX is the panel's left reference, MinY the name offset, and
                // Skill1 and Skill2 the heights of the two stat lines inside the panel.
                int MinX = 101, MinY = 8, Skill1 = 48, Skill2 = 68;
                int ScreenWidth = this.GraphicsDevice.Viewport.Width;
                int ScreenHeight = this.GraphicsDevice.Viewport.Height;

                // A selected commander button cancels the drag box.
                if (aMain.CommanderButton.Selected == true)
                {
                    DragIsOn = false;
                }

                // Additive blending for the translucent drag box. Each of the four direction cases
                // draws a grey fill and four 1-pixel white edges; when the cursor is level with
                // the anchor on either axis none applies and nothing is drawn.
                aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);    //For drag boxes

                if (DragIsOn == true)
                {
                    int Offset = 1;
                    Color Col = new Color(75, 75, 75, 75);
                    Color Col2 = Color.White;
                    if (DragX < MX && DragY < MY)
                    {
                        aMain.spriteBatch.Draw(this.ViewSqr, new Rectangle(DragX, DragY, MX - DragX, MY - DragY), Col);
                        aMain.spriteBatch.Draw(this.ViewSqr, new Rectangle(DragX, DragY, MX - DragX, Offset), Col2);
                        aMain.spriteBatch.Draw(this.ViewSqr, new Rectangle(DragX, DragY, Offset, MY - DragY), Col2);

                        aMain.spriteBatch.Draw(this.ViewSqr, new Rectangle(DragX, MY, MX - DragX, Offset), Col2);
                        aMain.spriteBatch.Draw(this.ViewSqr, new Rectangle(MX, DragY, Offset, MY - DragY), Col2);
                    }
                    if (DragX > MX && DragY > MY)
                    {
                        aMain.spriteBatch.Draw(this.ViewSqr, new Rectangle(MX, MY, DragX - MX, DragY - MY), Col);
                        aMain.spriteBatch.Draw(this.ViewSqr, new Rectangle(MX, MY, DragX - MX, Offset), Col2);
                        aMain.spriteBatch.Draw(this.ViewSqr, new Rectangle(MX, MY, Offset, DragY - MY), Col2);

                        aMain.spriteBatch.Draw(this.ViewSqr, new Rectangle(MX, DragY, DragX - MX, Offset), Col2);
                        aMain.spriteBatch.Draw(this.ViewSqr, new Rectangle(DragX, MY, Offset, DragY - MY), Col2);
                    }
                    if (DragX > MX && DragY < MY)
                    {
                        aMain.spriteBatch.Draw(this.ViewSqr, new Rectangle(MX, DragY, DragX - MX, MY - DragY), Col);
                        aMain.spriteBatch.Draw(this.ViewSqr, new Rectangle(MX, DragY, DragX - MX, Offset), Col2);
                        aMain.spriteBatch.Draw(this.ViewSqr, new Rectangle(MX, DragY, Offset, MY - DragY), Col2);

                        aMain.spriteBatch.Draw(this.ViewSqr, new Rectangle(MX, MY, DragX - MX, Offset), Col2);
                        aMain.spriteBatch.Draw(this.ViewSqr, new Rectangle(DragX, DragY, Offset, MY - DragY), Col2);
                    }
                    if (DragX < MX && DragY > MY)
                    {
                        aMain.spriteBatch.Draw(this.ViewSqr, new Rectangle(DragX, MY, MX - DragX, DragY - MY), Col);
                        aMain.spriteBatch.Draw(this.ViewSqr, new Rectangle(DragX, MY, MX - DragX, Offset), Col2);
                        aMain.spriteBatch.Draw(this.ViewSqr, new Rectangle(DragX, MY, Offset, DragY - MY), Col2);

                        aMain.spriteBatch.Draw(this.ViewSqr, new Rectangle(DragX, DragY, MX - DragX, Offset), Col2);
                        aMain.spriteBatch.Draw(this.ViewSqr, new Rectangle(MX, MY, Offset, DragY - MY), Col2);
                    }
                }

                aMain.spriteBatch.End();
                aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

                #region HP Lines
                // Bars over every visible, non-neutral unit, skipping the Invisible_Unit type.
                if (this.HideHitPoints == false)
                {
                    for (int A = 0; A < aMain.Units.Length; A++)
                    {
                        if (aMain.Units[A] != null)
                        {
                            if (aMain.Units[A].UnitData.Unit_Identifier != Unit_ID.Invisible_Unit)
                            {
                                // Only units rendered with shadows get a health bar; units at any
                                // other visibility get none.
                                if (aMain.Units[A].obj.Visibility == SynapseGaming.LightingSystem.Core.ObjectVisibility.RenderedAndCastShadows &&
                                    aMain.Units[A].UnitData.Behavior != UnitBehavior.Neutral)
                                {
                                    float Current = aMain.Units[A].HP_Current;
                                    float Max = aMain.Units[A].HP_Max;
                                    float Percent = (Current / Max) * 100;
                                    float RevPercent = Current / Max;

                                    Vector3 RealPos = aMain.Units[A].RealPos; RealPos.Y += 40;
                                    Vector3 ScreenPos = GraphicsDevice.Viewport.Project(RealPos, aMain.GameCam.ProjectionMatrix, aMain.GameCam.ViewMatrix, Matrix.Identity);
                                    // Fill width out of 64 pixels. The * 1000 and / 1000 cancel
                                    // out, so this is HP * 64 / HP_Max; 300 of 500 HP gives 38.
                                    float Val = (((float)aMain.Units[A].HP_Current * 1000f) * 64) / aMain.Units[A].HP_Max / 1000;
                                    int HPx = (int)Val;
                                    // Larger units get the 68 by 9 bar. Its colour comes from the
                                    // same HP on a 50 scale: above 33 green, 18 to 33 yellow, 17
                                    // and below red. For 300 of 500 HP that value is 30, so the
                                    // bar is yellow.
                                    if (aMain.Units[A].UnitData.UnitSize > 1)
                                    {
                                        float Width = (((float)aMain.Units[A].HP_Current * 1000f) * 50) / aMain.Units[A].HP_Max / 1000;
                                        int Width2 = (int)Width;
                                        aMain.spriteBatch.Draw(HPLineBasis, new Rectangle((int)ScreenPos.X - 34, (int)ScreenPos.Y - 34, 68, 9), Color.White);
                                        // A producing building shows the production icon while the
                                        // head item's ProduceTime is below its type's
                                        // ProductionTime.
                                        if (aMain.Units[A].UnitData.CanProduce == true && aMain.Units[A].ProduceQueue.Count > 0 &&
                                            aMain.Units[A].ProduceQueue[0].ProduceTime < UnitTypes[aMain.Units[A].ProduceQueue[0].ProducingID].ProductionTime)
                                        {
                                            aMain.spriteBatch.Draw(aMain.CommanderButton.SkillTex[4], new Rectangle((int)ScreenPos.X - 34, (int)ScreenPos.Y - 34 + 18, 22, 22), Color.White);
                                        }
                                        if (Width2 > 33)
                                        {
                                            aMain.spriteBatch.Draw(HPLineFill, new Rectangle((int)ScreenPos.X - 34 + 2, (int)ScreenPos.Y - 34 + 2, HPx, 5), Color.White);
                                        }
                                        if (Width2 <= 33 && Width2 > 17)
                                        {
                                            aMain.spriteBatch.Draw(HPLineFillYellow, new Rectangle((int)ScreenPos.X - 34 + 2, (int)ScreenPos.Y - 34 + 2, HPx, 5), Color.White);
                                        }
                                        if (Width2 <= 17)
                                        {
                                            aMain.spriteBatch.Draw(HPLineFillRed, new Rectangle((int)ScreenPos.X - 34 + 2, (int)ScreenPos.Y - 34 + 2, HPx, 5), Color.White);
                                        }
                                    }
                                    // One-tile units use a 50-pixel fill inside a 52 by 7 frame,
                                    // coloured by the same thresholds.
                                    if (aMain.Units[A].UnitData.UnitSize == 1)
                                    {
                                        Val = (((float)aMain.Units[A].HP_Current * 1000f) * 50) / aMain.Units[A].HP_Max / 1000;
                                        HPx = (int)Val;
                                        aMain.spriteBatch.Draw(HPLineBasis, new Rectangle((int)ScreenPos.X - 34, (int)ScreenPos.Y - 34, 52, 7), Color.White);
                                        if (HPx > 33)
                                        {
                                            aMain.spriteBatch.Draw(HPLineFill, new Rectangle((int)ScreenPos.X - 34 + 1, (int)ScreenPos.Y - 34 + 1, HPx, 5), Color.White);
                                        }
                                        if (HPx <= 33 && HPx > 17)
                                        {
                                            aMain.spriteBatch.Draw(HPLineFillYellow, new Rectangle((int)ScreenPos.X - 34 + 1, (int)ScreenPos.Y - 34 + 1, HPx, 5), Color.White);
                                        }
                                        if (HPx <= 17)
                                        {
                                            aMain.spriteBatch.Draw(HPLineFillRed, new Rectangle((int)ScreenPos.X - 34 + 1, (int)ScreenPos.Y - 34 + 1, HPx, 5), Color.White);
                                        }

                                        // Movable units on cooldown show a cooldown icon; the
                                        // Vanguard instead gets a reload bar below its health bar.
                                        if (aMain.Units[A].CanMove == true && aMain.Units[A].CooldownTime > 0 && aMain.Units[A].UnitData.Unit_Identifier != Unit_ID.Vanguard)
                                        {
                                            aMain.spriteBatch.Draw(aMain.CommanderButton.SkillTex[2], new Rectangle((int)ScreenPos.X - 34, (int)ScreenPos.Y - 34 + 9, 22, 22), Color.White);
                                        }
                                        if (aMain.Units[A].UnitData.Unit_Identifier == Unit_ID.Vanguard && aMain.Units[A].FireDelay > 0)
                                        {
                                            // Reload fill out of 50 is (ShotDelay - FireDelay) /
                                            // ShotDelay * 50, so ShotDelay 2 and FireDelay 0.5
                                            // give 37.
                                            float Val2 = ((aMain.Units[A].UnitData.ShotDelay - aMain.Units[A].FireDelay) * 1000f * 50) / aMain.Units[A].UnitData.ShotDelay / 1000;
                                            int CPos = (int)Val2;
                                            aMain.spriteBatch.Draw(HPLineBasis, new Rectangle((int)ScreenPos.X - 34, (int)ScreenPos.Y - 34 + 7, 52, 7), Color.White);
                                            aMain.spriteBatch.Draw(HPLineFillBlue, new Rectangle((int)ScreenPos.X - 34 + 1, (int)ScreenPos.Y - 34 + 1 + 7, CPos, 5), Color.White);
                                        }
                                    }
                                    // Miners of non-neutral players show a shardium icon above
                                    // their bar.
                                    if (aMain.Units[A].Miner == true && aMain.Players[aMain.Units[A].Player].Control != ControlType.ct_Neutral)
                                    {
                                        aMain.spriteBatch.Draw(CCard.Shardium, new Rectangle((int)ScreenPos.X - 18, (int)ScreenPos.Y - 58, 20, 20), Color.White);
                                    }
                                }
                                // Cancel and sell buttons are drawn only when no placement ghost
                                // is visible.
                                bool IsPlaceableVisible = false;
                                for (int B = 0; B < aMain.GUI.Placement.PlaceBuildings.Length; B++)
                                {
                                    if (aMain.GUI.Placement.PlaceBuildings[B] != null &&
                                        aMain.GUI.Placement.PlaceBuildings[B].Visibility != SynapseGaming.LightingSystem.Core.ObjectVisibility.None)
                                    {
                                        IsPlaceableVisible = true;
                                    }
                                }
                                // Unfinished units outside fog get a blue completion bar of
                                // CompletionPercent * 64 / 100, so 40% gives 25 pixels.
                                if (aMain.Units[A].IsInFog == false && aMain.Units[A].CompletionPercent < 100)
                                {
                                    Vector3 RealPos = aMain.Units[A].RealPos; RealPos.Y += 40;
                                    Vector3 ScreenPos = GraphicsDevice.Viewport.Project(RealPos, aMain.GameCam.ProjectionMatrix, aMain.GameCam.ViewMatrix, Matrix.Identity);
                                    float Val = (((float)aMain.Units[A].CompletionPercent * 1000f) * 64) / 100 / 1000;
                                    int HPx = (int)Val;
                                    aMain.spriteBatch.Draw(HPLineBasis, new Rectangle((int)ScreenPos.X - 34, (int)ScreenPos.Y - 34, 68, 9), Color.White);
                                    aMain.spriteBatch.Draw(HPLineFillBlue, new Rectangle((int)ScreenPos.X - 34 + 2, (int)ScreenPos.Y - 34 + 2, HPx, 5), Color.White);

                                    // The construction icon shows while ProduceTime is below the
                                    // type's ProductionTime.
                                    if (aMain.Units[A].ProduceTime < aMain.Units[A].UnitData.ProductionTime)
                                    {
                                        aMain.spriteBatch.Draw(aMain.CommanderButton.SkillTex[3], new Rectangle((int)ScreenPos.X - 34, (int)ScreenPos.Y - 34 + 9, 22, 22), Color.White);
                                    }
                                    // Cancel button for own unfinished structures: plain when the
                                    // cursor is outside its 20 by 20 box, lit with a Cancel
                                    // tooltip when inside. The click itself is handled in Update.
                                    if (EnableBtnCancel == true && aMain.Units[A].CompletionPercent < 100 &&
                                        aMain.Units[A].Player == aMain.CurrentPlayer && aMain.Units[A].UnitData.Behavior == UnitBehavior.Structure && IsPlaceableVisible == false)
                                    {
                                        if (MX < ScreenPos.X - 34 || MX > ScreenPos.X - 34 + 20 ||
                                            MY < ScreenPos.Y - 34 + 9 || MY > ScreenPos.Y - 34 + 9 + 20)
                                        {
                                            aMain.spriteBatch.Draw(CCard.Btn[aMain.CurrentPlayer - 1], new Rectangle((int)ScreenPos.X - 34, (int)ScreenPos.Y - 34 + 9, 20, 20), Color.White);
                                        }
                                        if (MX >= ScreenPos.X - 34 && MX <= ScreenPos.X - 34 + 20 &&
                                            MY >= ScreenPos.Y - 34 + 9 && MY <= ScreenPos.Y - 34 + 9 + 20)
                                        {
                                            aMain.spriteBatch.Draw(CCard.Btn_Lit[aMain.CurrentPlayer - 1], new Rectangle((int)ScreenPos.X - 34, (int)ScreenPos.Y - 34 + 9, 20, 20), Color.White);

                                            string CancelText = aMain.Strings.GetString("Cancel");
                                            Vector2 TextSize = smallFont.MeasureString(CancelText);
                                            aMain.spriteBatch.Draw(aMain.CommanderButton.Tooltip, new Rectangle(MX + CCPX, MY + CCPX, (int)TextSize.X + 32, (int)TextSize.Y + 8), Color.White);
                                            aMain.spriteBatch.DrawString(smallFont, CancelText, new Vector2(MX + CCPX + CCPX, MY + CCPX + 4), Color.White);
                                        }
                                        aMain.spriteBatch.Draw(this.AbilityCardBtnTex[4], new Rectangle((int)ScreenPos.X - 34, (int)ScreenPos.Y - 34 + 9, 20, 20), Color.White);
                                    }
                                }

                                // Sell button on own finished structures while EnableBtnSell is
                                // on. Hovering shows the refund, half the type cost, so 300 shows
                                // 150; pressing destroys the building and adds that amount.
                                if (EnableBtnSell == true && aMain.Units[A].CompletionPercent == 100 &&
                                    aMain.Units[A].Player == aMain.CurrentPlayer && aMain.Units[A].UnitData.Behavior == UnitBehavior.Structure && IsPlaceableVisible == false)
                                {
                                    Vector3 RealPos = aMain.Units[A].RealPos; RealPos.Y += 40;
                                    Vector3 ScreenPos = GraphicsDevice.Viewport.Project(RealPos, aMain.GameCam.ProjectionMatrix, aMain.GameCam.ViewMatrix, Matrix.Identity);

                                    if (MX < ScreenPos.X - 34 || MX > ScreenPos.X - 34 + 20 ||
                                        MY < ScreenPos.Y - 34 + 9 || MY > ScreenPos.Y - 34 + 9 + 20)
                                    {
                                        aMain.spriteBatch.Draw(CCard.Btn[aMain.CurrentPlayer - 1], new Rectangle((int)ScreenPos.X - 34, (int)ScreenPos.Y - 34 + 9, 20, 20), Color.White);
                                    }
                                    if (MX >= ScreenPos.X - 34 && MX <= ScreenPos.X - 34 + 20 &&
                                        MY >= ScreenPos.Y - 34 + 9 && MY <= ScreenPos.Y - 34 + 9 + 20)
                                    {
                                        aMain.spriteBatch.Draw(CCard.Btn_Lit[aMain.CurrentPlayer - 1], new Rectangle((int)ScreenPos.X - 34, (int)ScreenPos.Y - 34 + 9, 20, 20), Color.White);

                                        int ResCost = (int)((float)aMain.Units[A].UnitData.Cost * .5f);
                                        string SellText = aMain.Strings.GetString("Sell") + " " + ResCost.ToString();
                                        Vector2 TextSize = smallFont.MeasureString(SellText);
                                        aMain.spriteBatch.Draw(aMain.CommanderButton.Tooltip, new Rectangle(MX + CCPX, MY + CCPX, (int)TextSize.X + 32, (int)TextSize.Y + 8), Color.White);
                                        aMain.spriteBatch.DrawString(smallFont, SellText, new Vector2(MX + CCPX + CCPX, MY + CCPX + 4), Color.White);

                                        // Read as a held button rather than a new press: the sale
                                        // happens on any frame the button is down over the box.
                                        if (Microsoft.Xna.Framework.Input.Mouse.GetState().LeftButton == ButtonState.Pressed)
                                        {
                                            aMain.Units[A].HP_Current = 0;
                                            aMain.Units[A].HP_Last = 0;
                                            aMain.Players[aMain.CurrentPlayer].Shardium += (int)((float)aMain.Units[A].UnitData.Cost * .5f);
                                        }
                                    }
                                    aMain.spriteBatch.Draw(this.AbilityCardBtnTex[4], new Rectangle((int)ScreenPos.X - 34, (int)ScreenPos.Y - 34 + 9, 20, 20), Color.White);
                                }

                                // Blue production bar just below the health bar for own buildings
                                // whose queue is in progress: ProductionPercent * 64 / 100.
                                if (aMain.Units[A].IsInFog == false && aMain.Units[A].ProductionPercent > 0 &&
                                    aMain.Units[A].ProduceQueue.Count > 0 && aMain.Units[A].Player == aMain.CurrentPlayer)
                                {
                                    Vector3 RealPos = aMain.Units[A].RealPos; RealPos.Y += 40;
                                    Vector3 ScreenPos = GraphicsDevice.Viewport.Project(RealPos, aMain.GameCam.ProjectionMatrix, aMain.GameCam.ViewMatrix, Matrix.Identity);
                                    float Val = (((float)aMain.Units[A].ProductionPercent * 1000f) * 64) / 100 / 1000;
                                    int HPx = (int)Val;
                                    aMain.spriteBatch.Draw(HPLineBasis, new Rectangle((int)ScreenPos.X - 34, (int)ScreenPos.Y - 25, 68, 9), Color.White);
                                    aMain.spriteBatch.Draw(HPLineFillBlue, new Rectangle((int)ScreenPos.X - 34 + 2, (int)ScreenPos.Y - 25 + 2, HPx, 5), Color.White);
                                }
                            }
                        }
                    }
                }
                #endregion

                // The batch is closed before Labels.Render and reopened after it.
                aMain.spriteBatch.End();

                Labels.Render();

                aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                // No selection: the panel slides away at 900 pixels per second, frame down to
                // ScreenHeight first, then the portrait left to -96. Once the portrait reaches -96
                // this block stops drawing.
                if (HideBottomLeft == false && SelID == -1 && BP_SelX > -96)
                {
                    if (BP_FrameY < ScreenHeight) { BP_FrameY += (float)gameTime.ElapsedGameTime.TotalSeconds * 900; }
                    if (BP_FrameY > ScreenHeight) { BP_FrameY = ScreenHeight; }
                    if (BP_FrameY == ScreenHeight)
                    {
                        BP_SelX -= (float)gameTime.ElapsedGameTime.TotalSeconds * 900;
                        if (BP_SelX < -96) { BP_SelX = -96; }
                    }

                    aMain.spriteBatch.Draw(BottomPanels[aMain.CurrentPlayer - 1], new Rectangle(MinX - CCPX / 2 - 1, (int)BP_FrameY, 248, 96), Color.White);
                    aMain.spriteBatch.Draw(Circles[aMain.CurrentPlayer - 1], new Rectangle((int)BP_SelX, ScreenHeight - 96, 96, 96), Color.White);
                }


                // Selection: the frame rises to ScreenHeight - 96, then the portrait slides in to
                // 0, and after that the production strip fades in.
                if (HideBottomLeft == false && SelID > -1 && SelID < aMain.Units.Length && AUnitIsSelected && aMain.Units[SelID] != null)
                {
                    if (BP_FrameY > ScreenHeight - 96) { BP_FrameY -= (float)gameTime.ElapsedGameTime.TotalSeconds * 900; }
                    if (BP_FrameY < ScreenHeight - 96) { BP_FrameY = ScreenHeight - 96; }
                    if (BP_FrameY == ScreenHeight - 96 && BP_SelX < 0)
                    {
                        BP_SelX += (float)gameTime.ElapsedGameTime.TotalSeconds * 900;
                        if (BP_SelX > 0) { BP_SelX = 0; }
                    }

                    // ProductionFade steps by 10 and clamps: 240 becomes 250, and because 250 + 10
                    // reaches 255 it is set to 255.
                    if (BP_SelX == 0 && ProductionFade < 255) { ProductionFade += 10; if (ProductionFade + 10 >= 255) { ProductionFade = 255; } }

                    aMain.spriteBatch.Draw(BottomPanels[aMain.CurrentPlayer - 1], new Rectangle(MinX - CCPX / 2 - 1, (int)BP_FrameY, 248, 96), Color.White);
                    aMain.spriteBatch.Draw(Circles[aMain.CurrentPlayer - 1], new Rectangle((int)BP_SelX, ScreenHeight - 96, 96, 96), Color.White);

                    // The portrait colour follows the unit's owner, players 1 to 4.
                    if (aMain.Units[SelID].Player == 1)
                    {
                        aMain.spriteBatch.Draw(SelImg_B[SelType], new Rectangle((int)BP_SelX + 1, ScreenHeight - 96 + 1, 96 - 2, 96 - 2), Color.White);
                    }
                    if (aMain.Units[SelID].Player == 2)
                    {
                        aMain.spriteBatch.Draw(SelImg_G[SelType], new Rectangle((int)BP_SelX + 1, ScreenHeight - 96 + 1, 96 - 2, 96 - 2), Color.White);
                    }
                    if (aMain.Units[SelID].Player == 3)
                    {
                        aMain.spriteBatch.Draw(SelImg_R[SelType], new Rectangle((int)BP_SelX + 1, ScreenHeight - 96 + 1, 96 - 2, 96 - 2), Color.White);
                    }
                    if (aMain.Units[SelID].Player == 4)
                    {
                        aMain.spriteBatch.Draw(SelImg_Y[SelType], new Rectangle((int)BP_SelX + 1, ScreenHeight - 96 + 1, 96 - 2, 96 - 2), Color.White);
                    }

                    // The name is centred at MinX + 115 with a black copy 2 pixels lower and to
                    // the right as a shadow; the other texts use the same shadow pattern.
                    Vector2 TextSize = aMain.spriteFont.MeasureString(SelectedUnitName);
                    aMain.spriteBatch.DrawString(aMain.spriteFont, SelectedUnitName, new Vector2(MinX + 115 - (TextSize.X / 2) + 2, BP_FrameY + MinY + 2), Color.Black);
                    aMain.spriteBatch.DrawString(aMain.spriteFont, SelectedUnitName, new Vector2(MinX + 115 - (TextSize.X / 2), BP_FrameY + MinY), Color.White);
                    // HP bar across the panel, 238 pixels at full health, so 300 of 500 HP gives
                    // 142 pixels; colour uses the same 50-scale thresholds as the unit bars.
                    // Shardium deposits get no bar.
                    if (aMain.Units[SelID].UnitData.Unit_Identifier != Unit_ID.Shardium)
                    {
                        float Current = aMain.Units[SelID].HP_Current;
                        float Max = aMain.Units[SelID].HP_Max;
                        float P = (Current / Max * 100);
                        float RP = (Current / Max * 238);
                        int Rev = (int)RP;

                        float Val = (((float)aMain.Units[SelID].HP_Current * 1000f) * 50) / aMain.Units[SelID].HP_Max / 1000;
                        int HPx = (int)Val;
                        if (HPx > 33)
                        {
                            aMain.spriteBatch.Draw(HPLineFill, new Rectangle(MinX - 4, (int)BP_FrameY + 32, Rev, 17), Color.White);
                        }
                        if (HPx <= 33 && HPx > 17)
                        {
                            aMain.spriteBatch.Draw(HPLineFillYellow, new Rectangle(MinX - 4, (int)BP_FrameY + 32, Rev, 17), Color.White);
                        }
                        if (HPx <= 17)
                        {
                            aMain.spriteBatch.Draw(HPLineFillRed, new Rectangle(MinX - 4, (int)BP_FrameY + 32, Rev, 17), Color.White);
                        }

                        string HpAmt = aMain.Units[SelID].HP_Current.ToString() + "/" + aMain.Units[SelID].HP_Max.ToString();
                        Vector2 HPSize = smallFont.MeasureString(HpAmt);
                        aMain.spriteBatch.DrawString(smallFont, HpAmt, new Vector2(MinX + 115 - (HPSize.X / 2) + 2, BP_FrameY + 30 + 2), Color.Black);
                        aMain.spriteBatch.DrawString(smallFont, HpAmt, new Vector2(MinX + 115 - (HPSize.X / 2), BP_FrameY + 30), Color.White);
                    }
                    // First stat line: label centred at MinX + 77, value centred at MinX + 194.
                    if (DmgName != "none")
                    {
                        if (SelDmg != "0")
                        {
                            Vector2 DmgSize = smallFont.MeasureString(DmgName);
                            aMain.spriteBatch.DrawString(smallFont, DmgName, new Vector2(MinX + 77 - (DmgSize.X / 2) + 2, BP_FrameY + Skill1 + 2), Color.Black);
                            aMain.spriteBatch.DrawString(smallFont, DmgName, new Vector2(MinX + 77 - (DmgSize.X / 2), BP_FrameY + Skill1), new Color(180, 180, 180));
                            // Capacity and Available labels begin with four spaces, and the
                            // shardium icon is drawn into that space.
                            if (DmgName == "    " + aMain.Strings.GetString("Capacity") || DmgName == "    " + aMain.Strings.GetString("Available"))
                            {
                                aMain.spriteBatch.Draw(CCard.Shardium, new Rectangle(MinX + 3 + 77 - (int)DmgSize.X / 2, (int)BP_FrameY + Skill1 + 3, 17, 17), Color.White);
                            }

                            string Amount = SelDmg.ToString();
                            Vector2 AmtSize = smallFont.MeasureString(Amount);
                            aMain.spriteBatch.DrawString(smallFont, Amount, new Vector2(MinX + 156 + 38 - (AmtSize.X / 2) + 2, BP_FrameY + Skill1 + 2), Color.Black);
                            aMain.spriteBatch.DrawString(smallFont, Amount, new Vector2(MinX + 156 + 38 - (AmtSize.X / 2), BP_FrameY + Skill1), new Color(180, 180, 180));
                        }
                        // A value of "0" means label only. For a weapon label the weapon icon is
                        // drawn as a button, found by matching the unit's first weapon name in
                        // WeaponTypes.
                        if (SelDmg == "0")
                        {
                            Vector2 DmgSize = smallFont.MeasureString(DmgName);
                            aMain.spriteBatch.DrawString(smallFont, DmgName, new Vector2(MinX + 77 - (DmgSize.X / 2) + 2, BP_FrameY + Skill1 + 2), Color.Black);
                            aMain.spriteBatch.DrawString(smallFont, DmgName, new Vector2(MinX + 77 - (DmgSize.X / 2), BP_FrameY + Skill1), new Color(180, 180, 180));
                            if (DmgName == aMain.Strings.GetString("Weapon"))
                            {
                                int WeaponID = -1;
                                for (int A = 0; A < TypeCollections.WeaponTypes.Length; A++)
                                {
                                    if (TypeCollections.WeaponTypes[A].WeaponName == aMain.Units[SelID].Weapons[0].WeaponName)
                                    {
                                        WeaponID = A;
                                        break;
                                    }
                                }
                                if (WeaponID > -1)
                                {
                                    aMain.spriteBatch.Draw(CCard.Btn[aMain.CurrentPlayer - 1], new Rectangle(MinX + 156 + 30, (int)BP_FrameY + Skill1 + 3, CCPX + 1, CCPX + 1), Color.White);

                                    // Hovering the icon lights the button; the tooltip for it is
                                    // drawn near the end of Draw, using the same hit box.
                                    if (MX > MinX + 156 + 30 - 2 && MX < MinX + 156 + 30 - 2 + CCPX + 5 && MY > BP_FrameY + Skill1 + 3 - 2 && MY < BP_FrameY + Skill1 + 3 - 2 + CCPX + 5)
                                    {
                                        aMain.spriteBatch.Draw(CCard.Btn_Lit[aMain.CurrentPlayer - 1], new Rectangle(MinX + 156 + 30, (int)BP_FrameY + Skill1 + 3, CCPX + 1, CCPX + 1), Color.White);
                                    }
                                    aMain.spriteBatch.Draw(WeaponTex[WeaponID], new Rectangle(MinX + 156 + 30 - 2, (int)BP_FrameY + Skill1 + 3 - 2, CCPX + 5, CCPX + 5), Color.White);
                                }
                            }
                        }
                    }
                    // Second stat line, same layout at height Skill2.
                    if (ArmorName != "none")
                    {
                        if (SelArmor != "0")
                        {
                            Vector2 ArmorSize = smallFont.MeasureString(ArmorName);
                            aMain.spriteBatch.DrawString(smallFont, ArmorName, new Vector2(MinX + 77 - (ArmorSize.X / 2) + 2, BP_FrameY + Skill2 + 2), Color.Black);
                            aMain.spriteBatch.DrawString(smallFont, ArmorName, new Vector2(MinX + 77 - (ArmorSize.X / 2), BP_FrameY + Skill2), new Color(180, 180, 180));

                            string Amount = SelArmor.ToString();
                            Vector2 AmtSize = smallFont.MeasureString(Amount);
                            aMain.spriteBatch.DrawString(smallFont, Amount, new Vector2(MinX + 156 + 38 - (AmtSize.X / 2) + 2, BP_FrameY + Skill2 + 2), Color.Black);
                            aMain.spriteBatch.DrawString(smallFont, Amount, new Vector2(MinX + 156 + 38 - (AmtSize.X / 2), BP_FrameY + Skill2), new Color(180, 180, 180));
                        }
                        if (SelArmor == "0")
                        {
                            Vector2 ArmorSize = smallFont.MeasureString(ArmorName);
                            aMain.spriteBatch.DrawString(smallFont, ArmorName, new Vector2(MinX + 77 - (ArmorSize.X / 2) + 2, BP_FrameY + Skill2 + 2), Color.Black);
                            aMain.spriteBatch.DrawString(smallFont, ArmorName, new Vector2(MinX + 77 - (ArmorSize.X / 2), BP_FrameY + Skill2), new Color(180, 180, 180));
                        }
                    }
                    // Production strip for the current player's own producing buildings or Labs
                    // with a non-empty queue.
                    if (aMain.Units[SelID].UnitData.Behavior == UnitBehavior.Structure && aMain.Units[SelID].Player == aMain.CurrentPlayer)
                    {
                        if (aMain.Units[SelID].UnitData.CanProduce == true || aMain.Units[SelID].UnitData.Unit_Identifier == Unit_ID.Lab)
                        {
                            if (aMain.Units[SelID].ProduceQueue.Count > 0)
                            {
                                // The strip's icon row ends 104 pixels above the screen bottom;
                                // Update's cancel hit band uses the same 104.
                                int Amount = 104;
                                // Queue icons ease toward x 0 at 80 pixels per second.
                                if (ProduceIconPosX > 0) { ProduceIconPosX -= (float)gameTime.ElapsedGameTime.TotalSeconds * 80; }
                                if (ProduceIconPosX < 0) { ProduceIconPosX = 0; }

                                string ProductionTxt = aMain.Strings.GetString("Production");
                                // Labs show a research title instead of a production title.
                                if (aMain.Units[SelID].UnitData.Unit_Identifier == Unit_ID.Lab)
                                {
                                    ProductionTxt = aMain.Strings.GetString("Research");
                                }

                                // Queue colour follows the current player, with alpha from
                                // ProductionFade so the strip fades in.
                                Color QueueCol = Color.LightSkyBlue;
                                if (aMain.CurrentPlayer == 2) { QueueCol = Color.LightGreen; }
                                if (aMain.CurrentPlayer == 3) { QueueCol = Color.LightPink; }
                                if (aMain.CurrentPlayer == 4) { QueueCol = Color.LightYellow; }
                                QueueCol.A = this.ProductionFade;
                                Rectangle QueueRec = new Rectangle(0, 0, PanelPaint.Width, PanelPaint.Height);
                                // Header bar drawn twice, once in black as a backdrop and once
                                // tinted, both flipped vertically.
                                aMain.spriteBatch.Draw(PanelPaint, new Rectangle(0, ScreenHeight - Amount - 34 - 4 - CCPX, MinX* 1 + (int)CCPX * 4, 18), QueueRec, new Color(0,0,0,(int)this.ProductionFade), 0, Vector2.Zero, SpriteEffects.FlipVertically, 0f);
                                aMain.spriteBatch.Draw(PanelPaint, new Rectangle(0, ScreenHeight - Amount - 34 - 4 - CCPX, MinX* 1 + (int)CCPX * 4, 18), QueueRec, QueueCol, 0, Vector2.Zero, SpriteEffects.FlipVertically, 0f);
                                aMain.spriteBatch.DrawString(smallFont, ProductionTxt, new Vector2(5, ScreenHeight - Amount - 1 - 34 - 2 - 18+1), new Color(0, 0, 0, (int)this.ProductionFade));
                                aMain.spriteBatch.DrawString(smallFont, ProductionTxt, new Vector2(4, ScreenHeight - Amount - 1 - 34 - 2 - 18), Color.White);
                                aMain.spriteBatch.Draw(Line, new Rectangle(-30, ScreenHeight - Amount + 1, 392, 2), QueueCol);
                                aMain.spriteBatch.Draw(Line, new Rectangle(-30, ScreenHeight - Amount - 1 - 34 - 2, 392, 2), QueueCol);

                                // While the icons are still sliding in, a lit button fills the
                                // slot to their left.
                                if (ProduceIconPosX > 0)
                                {
                                    aMain.spriteBatch.Draw(this.CCard.Btn_Lit[aMain.CurrentPlayer - 1], new Rectangle((int)ProduceIconPosX - CCWidth, ScreenHeight - Amount - CCHeight, CCWidth, CCHeight), new Color(255, 255, 255, (int)ProductionFade));
                                }
                                for (int A = 0; A < aMain.Units[SelID].ProduceQueue.Count; A++)
                                {
                                    // The head item shows progress as a lit section growing from
                                    // the bottom. At 50%, Perc is 17, so the top 17 pixels come
                                    // from BlackBtn and the bottom 17 from the lit button, with
                                    // source rectangles cut from the 128-pixel textures in the
                                    // same proportion (64 pixels).
                                    if (A == 0)
                                    {
                                        float Val = aMain.Units[SelID].ProductionPercent;
                                        float Perc = (Val / 100) * CCWidth;

                                        int Amt = 34 - (int)Perc;
                                        int Actual = (int)Perc;

                                        float Val2 = (Val / 100) * 128;
                                        int Amt2 = 128 - (int)Val2;
                                        int Actual2 = (int)Val2;
                                        aMain.spriteBatch.Draw(this.BlackBtn, new Rectangle((int)ProduceIconPosX, ScreenHeight - Amount - CCHeight, CCWidth, Amt), new Rectangle(0, 0, 128, Amt2), new Color(255, 255, 255, (int)ProductionFade));
                                        aMain.spriteBatch.Draw(CCard.Btn_Lit[aMain.CurrentPlayer - 1], new Rectangle((int)ProduceIconPosX, ScreenHeight - Amount - CCHeight + Amt, CCWidth, Actual), new Rectangle(0, 128 - Actual2, 128, Actual2), new Color(255, 255, 255, (int)ProductionFade));
                                    }
                                    if (A > 0)
                                    {
                                        aMain.spriteBatch.Draw(this.BlackBtn, new Rectangle((int)ProduceIconPosX + A * CCWidth, ScreenHeight - Amount - CCHeight, CCWidth, CCHeight), Color.White);
                                    }
                                    // Unit items use the unit's card icon and, for equippable
                                    // types, a 16-pixel badge of the first weapon.
                                    if (aMain.Units[SelID].ProduceQueue[A].ProducingID < 100)
                                    {
                                        aMain.spriteBatch.Draw(UnitCardBtnTex[aMain.Units[SelID].ProduceQueue[A].ProducingID], new Rectangle((int)ProduceIconPosX + A * CCWidth, ScreenHeight - Amount - CCHeight, CCWidth, CCHeight), new Color(255, 255, 255, (int)ProductionFade));
                                        if (UnitTypes[aMain.Units[SelID].ProduceQueue[A].ProducingID].NoEquip == false)
                                        {
                                            int Type = aMain.Units[SelID].ProduceQueue[A].ProducingWeapons[0];
                                            // Maps the weapon type index to the equip window's
                                            // texture index: 0 becomes 13, and 1 to 12 shift down
                                            // by one, so weapon 4 uses texture 3; 13 and above are
                                            // used as they are.
                                            if (Type == 0) { Type = 13; }
                                            if (Type > 0 && Type < 13) { Type -= 1; }
                                            Rectangle Dest = new Rectangle((int)ProduceIconPosX + A * CCWidth, ScreenHeight - Amount - CCHeight + 18, 16, 16);
                                            aMain.spriteBatch.Draw(EquipWnd.Btn[aMain.CurrentPlayer - 1], Dest, new Color(255, 255, 255, (int)ProductionFade));
                                            aMain.spriteBatch.Draw(EquipWnd.WeaponTex[Type], Dest, new Color(255, 255, 255, (int)ProductionFade));
                                        }
                                    }
                                    // Research items use the research card icon at ProducingID -
                                    // 100.
                                    if (aMain.Units[SelID].ProduceQueue[A].ProducingID >= 100)
                                    {
                                        aMain.spriteBatch.Draw(this.ResearchCardBtnTex[aMain.Units[SelID].ProduceQueue[A].ProducingID - 100], new Rectangle((int)ProduceIconPosX + A * CCWidth, ScreenHeight - Amount - CCHeight, CCWidth, CCHeight), new Color(255, 255, 255, (int)ProductionFade));
                                    }
                                    // A newly added item plays a ring that fades as AnimScale
                                    // shrinks: brightness is 255 - AnimScale * 90, so 2 gives 75.
                                    // AnimScale drops by 10 per second, so a scale of 2 finishes
                                    // in 0.2 seconds.
                                    if (aMain.Units[SelID].ProduceQueue[A].AnimScale > 0)
                                    {
                                        byte B = (byte)(255 - (aMain.Units[SelID].ProduceQueue[A].AnimScale * 90));

                                        Vector2 GUILocation = new Vector2(ProduceIconPosX + A * CCWidth + CCWidth / 2, ScreenHeight - Amount - CCHeight + CCHeight / 2);
                                        aMain.spriteBatch.Draw(aMain.CommanderButton.RingTex, GUILocation, new Rectangle(0, 0, 128, 128),
                                                new Color((int)B, (int)B, (int)B, (int)B), 0.0f,
                                                new Vector2(64, 64), aMain.Units[SelID].ProduceQueue[A].AnimScale / 1.5f,
                                                SpriteEffects.None, 0);
                                        // The item is rebuilt with the reduced scale and written
                                        // back into its queue slot, copying its time, ID and
                                        // weapons.
                                        ProductionItem Item = new ProductionItem();
                                        float Scale = aMain.Units[SelID].ProduceQueue[A].AnimScale - Elapsed * 10;
                                        if (Scale < 0) { Scale = 0; }
                                        Item.AnimScale = Scale;
                                        Item.ProduceTime = aMain.Units[SelID].ProduceQueue[A].ProduceTime;
                                        Item.ProducingID = aMain.Units[SelID].ProduceQueue[A].ProducingID;
                                        Item.ProducingWeapons = aMain.Units[SelID].ProduceQueue[A].ProducingWeapons;
                                        aMain.Units[SelID].ProduceQueue[A] = Item;
                                    }
                                    // Hovering a queue slot shows its name and status; the x test
                                    // steps by 34 from 0, as in Update.
                                    if (MX > A * CCWidth && MX < A * CCWidth + CCWidth && MY > ScreenHeight - Amount - CCHeight)
                                    {
                                        string Text = " ";
                                        if (aMain.Units[SelID].ProduceQueue[A].ProducingID < 100 &&
                                            TypeCollections.UnitTypes[aMain.Units[SelID].ProduceQueue[A].ProducingID].Unit_Identifier != Unit_ID.Manticore)
                                        {
                                            Text = aMain.Strings.GetString(TypeCollections.UnitTypes[aMain.Units[SelID].ProduceQueue[A].ProducingID].Unit_Name);
                                        }
                                        if (aMain.Units[SelID].ProduceQueue[A].ProducingID < 100 &&
                                            TypeCollections.UnitTypes[aMain.Units[SelID].ProduceQueue[A].ProducingID].Unit_Identifier == Unit_ID.Manticore)
                                        {
                                            Text = TypeCollections.UnitTypes[aMain.Units[SelID].ProduceQueue[A].ProducingID].Unit_Name;
                                        }
                                        if (aMain.Units[SelID].ProduceQueue[A].ProducingID >= 100)
                                        {
                                            Text = aMain.Strings.GetString(TypeCollections.ResearchTypes[aMain.Units[SelID].ProduceQueue[A].ProducingID - 100].Tech_Name);
                                        }
                                        // Status text reads researching for the head item and
                                        // queued for later ones; unit items replace it with their
                                        // first weapon's name. Unit type index 21 is handled
                                        // separately and shows the Crusher_Beam name instead.
                                        string Tooltip = aMain.Strings.GetString("Researching") + "...";
                                        if (A > 0) { Tooltip = aMain.Strings.GetString("Queued") + "."; }

                                        if (aMain.Units[SelID].ProduceQueue[A].ProducingID < 100 && aMain.Units[SelID].ProduceQueue[A].ProducingID != 21)
                                        {
                                            Tooltip = aMain.Strings.GetString("Weapon") + ":";
                                            string WepName = TypeCollections.WeaponTypes[aMain.Units[SelID].ProduceQueue[A].ProducingWeapons[0]].WeaponName;
                                            Tooltip += "\n" + aMain.Strings.GetString(WepName);
                                        }
                                        if (aMain.Units[SelID].ProduceQueue[A].ProducingID < 100 && aMain.Units[SelID].ProduceQueue[A].ProducingID == 21)
                                        {
                                            Tooltip = aMain.Strings.GetString("Weapon") + ":";
                                            string WepName = aMain.Strings.GetString("Crusher_Beam");
                                            Tooltip += "\n" + WepName;
                                        }
                                        // Box width is the wider of the two texts plus 26, and its
                                        // height is both heights added. It is right-aligned at x
                                        // 340, the right edge of the bottom panel (92 + 248).
                                        TextSize = smallFont.MeasureString(Text);
                                        Vector2 TooltipSize = smallFont.MeasureString(Tooltip);
                                        Vector2 BoxSize = TextSize;
                                        if (TooltipSize.X > TextSize.X) { BoxSize.X = TooltipSize.X; }
                                        BoxSize.Y = TextSize.Y + TooltipSize.Y;
                                        BoxSize.X += 26;
                                        int CenterPointX = 340;
                                        for (int B = 0; B < 3; B++)
                                        {
                                            aMain.spriteBatch.Draw(this.Tooltip[aMain.CurrentPlayer - 1], new Rectangle(CenterPointX - (int)BoxSize.X, ScreenHeight - Amount - CCHeight - (int)BoxSize.Y - 3, (int)BoxSize.X, (int)BoxSize.Y), Color.White);
                                        }
                                        CenterPointX += 12;
                                        aMain.spriteBatch.DrawString(smallFont, Text, new Vector2(CenterPointX - BoxSize.X + 1, ScreenHeight - Amount - CCHeight - BoxSize.Y - 2 + 1), Color.Black);
                                        aMain.spriteBatch.DrawString(smallFont, Text, new Vector2(CenterPointX - BoxSize.X, ScreenHeight - Amount - CCHeight - BoxSize.Y - 2), Color.White);
                                        aMain.spriteBatch.DrawString(smallFont, Tooltip, new Vector2(CenterPointX - BoxSize.X + 1, ScreenHeight - Amount - CCHeight - TooltipSize.Y - 2 + 1), Color.Black);
                                        aMain.spriteBatch.DrawString(smallFont, Tooltip, new Vector2(CenterPointX - BoxSize.X, ScreenHeight - Amount - CCHeight - TooltipSize.Y - 2), QueueCol);


                                    }
                                }
                            }
                        }
                    }


                }

                // Resource panels for players above 0. After ResDelay frames they slide in one at
                // a time: the loop moves only the first panel not yet in place and then breaks.
                // Target x is ScreenWidth - 276 + A * 38, so on a 1280-wide screen the targets are
                // 1004, 1042 and 1080.
                if (HideResources == false && aMain.CurrentPlayer > 0)
                {
                    if (ResDelay > 0) { ResDelay--; }
                    if (ResDelay <= 0)
                    {
                        for (int A = 0; A < 3; A++)
                        {
                            // Speed is frame time * 1800 pixels per frame with a minimum of 8,
                            // which is 30 at 60 frames per second.
                            int Speed = (int)(Elapsed * 60 * 30);
                            if (Speed < 8) { Speed = 8; }
                            if (ResX[A] > ScreenWidth - 276 + A * 38)
                            {
                                ResX[A] -= Speed;
                                if (ResX[A] < ScreenWidth - 276 + A * 38)
                                {
                                    ResX[A] = ScreenWidth - 276 + A * 38;
                                }
                                break;
                            }
                        }
                    }
                    // Panels are drawn from food up to shardium, so the shardium panel is drawn
                    // last and lies over the others; each lower panel's paint is 50 pixels
                    // narrower.
                    for (int A = 2; A >= 0; A--)
                    {
                        Color PaintCol = new Color(88, 170, 214, 255);
                        if (A == 1)
                        {
                            PaintCol = new Color(255, 242, 81, 255);
                        }
                        if (A == 2)
                        {
                            PaintCol = new Color(91, 183, 157, 255);
                        }

                        aMain.spriteBatch.Draw(this.ResourcePanel, new Rectangle(ResX[A], -20 + A * 34, 320, 64), Color.White);
                        aMain.spriteBatch.Draw(PanelPaint, new Rectangle(ResX[A] + 12 + A * 12, 1 + A * 34, 252 - A * 50, 25), PaintCol);
                    }
                    aMain.spriteBatch.Draw(this.CCard.Shardium, new Rectangle(ResX[0] + 248, 0 + 34 * 0 + 1, 25, 25), Color.White);
                    aMain.spriteBatch.Draw(this.CCard.Power, new Rectangle(ResX[1] + 210, 0 + 34 * 1 + 1, 25, 25), Color.White);
                    aMain.spriteBatch.Draw(this.CCard.Food, new Rectangle(ResX[2] + 172, 0 + 34 * 2 + 1, 25, 25), Color.White);

                    // Each amount is right-aligned against its icon, with a 2-pixel shadow.
                    string ShardiumAmount = aMain.Players[aMain.CurrentPlayer].Shardium.ToString() + "/" + aMain.Players[aMain.CurrentPlayer].MaxShardiumStorage.ToString();
                    Vector2 TextSize = aMain.spriteFont.MeasureString(ShardiumAmount);
                    aMain.spriteBatch.DrawString(aMain.spriteFont, ShardiumAmount, new Vector2(ResX[0] + 241 - TextSize.X+2, 4), Color.Black);
                    aMain.spriteBatch.DrawString(aMain.spriteFont, ShardiumAmount, new Vector2(ResX[0] + 241 - TextSize.X, 2), Color.White);

                    string PowerAmount = aMain.Players[aMain.CurrentPlayer].UsedPower.ToString() + "/" + aMain.Players[aMain.CurrentPlayer].MaxPower.ToString();
                    TextSize = aMain.spriteFont.MeasureString(PowerAmount);
                    aMain.spriteBatch.DrawString(aMain.spriteFont, PowerAmount, new Vector2(ResX[1] + 203 - TextSize.X+2, 34 + 4), Color.Black);
                    aMain.spriteBatch.DrawString(aMain.spriteFont, PowerAmount, new Vector2(ResX[1] + 203 - TextSize.X, 34 + 2), Color.White);

                    // Used food is capped at MaxFood for display only.
                    int UsedFood = aMain.Players[aMain.CurrentPlayer].UsedFood;
                    if (UsedFood > aMain.Players[aMain.CurrentPlayer].MaxFood)
                    {
                        UsedFood = aMain.Players[aMain.CurrentPlayer].MaxFood;
                    }
                    string FoodAmount = UsedFood.ToString() + "/" + aMain.Players[aMain.CurrentPlayer].MaxFood.ToString();
                    TextSize = aMain.spriteFont.MeasureString(FoodAmount);
                    aMain.spriteBatch.DrawString(aMain.spriteFont, FoodAmount, new Vector2(ResX[2] + 165 - TextSize.X+2, 68 + 4), Color.Black);
                    aMain.spriteBatch.DrawString(aMain.spriteFont, FoodAmount, new Vector2(ResX[2] + 165 - TextSize.X, 68 + 2), Color.White);
                }


                // MapCamSize is 128 here and serves as the vertical centre of scripted messages.
                int MapCamSize = 128;
                aMain.spriteBatch.End();


                // Scripted messages in three phases: the box resizes to fit the text, then the
                // text fades in, and a text of two characters or less only fades the flares out.
                if (Script_DisplayText != null)
                {
                    if (IntroingTextDisplay == true)
                    {
                        // DAlpha starts at 0 once per message.
                        if (SetStartingValues == false)
                        {
                            SetStartingValues = true;
                            DAlpha = 0;
                        }
                        Vector2 TextSize = smallFont.MeasureString(Script_DisplayText);
                        //Width of light box;
                        float Val = DisplaySize;
                        // Box width moves toward the text width + 32 at 1000 pixels per second,
                        // growing or shrinking, and reaching it ends the intro. Val is the source
                        // width cut from the 1024-wide window texture in proportion: text 200 wide
                        // gives a target of 232, and at DisplaySize 116 Val is 512.
                        if (DisplaySize <= TextSize.X + 32)
                        {
                            float Val2 = DisplaySize + (float)Elapsed * 1000;
                            DisplaySize = (int)Val2;
                            if (DisplaySize >= TextSize.X + 32)
                            {
                                DisplaySize = (int)TextSize.X + 32;
                                IntroingTextDisplay = false;
                            }
                            Val /= ((float)TextSize.X + 32);
                            Val *= 1024;
                        }
                        if (DisplaySize > TextSize.X + 32)
                        {
                            float Val2 = DisplaySize - (float)Elapsed * 1000;
                            DisplaySize = (int)Val2;
                            if (DisplaySize <= TextSize.X + 32)
                            {
                                DisplaySize = (int)TextSize.X + 32;
                                IntroingTextDisplay = false;
                            }
                            Val = 1024;
                        }
                        Rectangle DR = new Rectangle(ScreenWidth / 2 - DisplaySize / 2, (MapCamSize - (int)TextSize.Y / 2 - 10), DisplaySize, (int)TextSize.Y + CCPX);
                        // The source rectangle is centred on x 512, so a Val of 512 takes x 256 to
                        // 768 of the texture.
                        Rectangle ResizeR = new Rectangle(512 - (int)Val / 2, 0, (int)Val, 128);
                        aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                        aMain.spriteBatch.Draw(this.EquipWnd.TooltipWndHoriz[aMain.CurrentPlayer - 1], DR, ResizeR, Color.White);
                        aMain.spriteBatch.End();
                        // Flares at both ends of the box with additive blending; each end is drawn
                        // twice, stacking the glow.
                        aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
                        aMain.spriteBatch.Draw(Flares[aMain.CurrentPlayer - 1], new Rectangle(ScreenWidth / 2 - DisplaySize / 2 - 82, MapCamSize - (int)TextSize.Y / 2 - 100, 164, 220), Color.White);
                        aMain.spriteBatch.Draw(Flares[aMain.CurrentPlayer - 1], new Rectangle(ScreenWidth / 2 + DisplaySize / 2 - 82, MapCamSize - (int)TextSize.Y / 2 - 100, 164, 220), Color.White);
                        aMain.spriteBatch.Draw(Flares[aMain.CurrentPlayer - 1], new Rectangle(ScreenWidth / 2 - DisplaySize / 2 - 82, MapCamSize - (int)TextSize.Y / 2 - 100, 164, 220), Color.White);
                        aMain.spriteBatch.Draw(Flares[aMain.CurrentPlayer - 1], new Rectangle(ScreenWidth / 2 + DisplaySize / 2 - 82, MapCamSize - (int)TextSize.Y / 2 - 100, 164, 220), Color.White);
                        aMain.spriteBatch.End();
                    }
                    // A short text such as "-" only fades the flares out: DAlpha rises by 5 per
                    // frame, and the flare alpha is 255 - DAlpha.
                    if (IntroingTextDisplay == false && Script_DisplayText.Length <= 2)
                    {
                        if (DAlpha < 255 )
                            {DAlpha += 5;}
                        byte Val = (byte)(255 - (int)DAlpha);
                        Color A = new Color(255, 255, 255, (int)Val);
                        Vector2 TextSize = smallFont.MeasureString(Script_DisplayText);
                        aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
                        aMain.spriteBatch.Draw(Flares[aMain.CurrentPlayer - 1], new Rectangle(ScreenWidth / 2 - DisplaySize / 2 - 82, MapCamSize - (int)TextSize.Y / 2 - 100, 164, 220), A);
                        aMain.spriteBatch.Draw(Flares[aMain.CurrentPlayer - 1], new Rectangle(ScreenWidth / 2 + DisplaySize / 2 - 82, MapCamSize - (int)TextSize.Y / 2 - 100, 164, 220), A);
                        aMain.spriteBatch.Draw(Flares[aMain.CurrentPlayer - 1], new Rectangle(ScreenWidth / 2 - DisplaySize / 2 - 82, MapCamSize - (int)TextSize.Y / 2 - 100, 164, 220), A);
                        aMain.spriteBatch.Draw(Flares[aMain.CurrentPlayer - 1], new Rectangle(ScreenWidth / 2 + DisplaySize / 2 - 82, MapCamSize - (int)TextSize.Y / 2 - 100, 164, 220), A);
                        aMain.spriteBatch.End();
                    }
                    // Full message: DAlpha rises by 5 per sixtieth of a second. A step past 255 is
                    // not stored, so it stops at the last value at or below 255.
                    if (IntroingTextDisplay == false && Script_DisplayText.Length > 2)
                    {
                        float IVal = DAlpha;
                        IVal += (5 *(Elapsed * 60));
                        if (DAlpha <= 255 &&  IVal <= 255)
                            {DAlpha = (byte)IVal;}
                        Vector2 TextSize = smallFont.MeasureString(Script_DisplayText);
                        // The box is the text size plus 32 by the text height plus 16, centred on
                        // the screen.
                        Rectangle DR = new Rectangle(ScreenWidth / 2 - (int)TextSize.X / 2 - CCPX, (MapCamSize - (int)TextSize.Y / 2 - 10), (int)TextSize.X + 32, (int)TextSize.Y + CCPX);
                        aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                        aMain.spriteBatch.Draw(this.EquipWnd.TooltipWndHoriz[aMain.CurrentPlayer - 1], DR, Color.White);
                        // A transmission adds a name box and a portrait above and to the left of
                        // the message box, all faded with DAlpha.
                        if (IsTransmission == true)
                        {
                            Vector2 NameSize = aMain.spriteFont.MeasureString(Transmission_Person);
                            aMain.spriteBatch.Draw(this.EquipWnd.TooltipWndHoriz[aMain.CurrentPlayer - 1], new Rectangle(DR.X, (DR.Y - (96 - DR.Height) + 1), (int)NameSize.X + 32, (int)NameSize.Y + 4), new Color((int)DAlpha, (int)DAlpha, (int)DAlpha, (int)DAlpha));
                            aMain.spriteBatch.DrawString(aMain.spriteFont, Transmission_Person, new Vector2(DR.X + CCPX, DR.Y - (96 - DR.Height) + NameSize.Y / 2 - 9), new Color((int)DAlpha, (int)DAlpha, (int)DAlpha, (int)DAlpha));
                            aMain.spriteBatch.Draw(Face[Transmission_FaceID], new Rectangle(DR.X - 96 + 11, DR.Y - (96 - DR.Height), 96, 96), new Color((int)DAlpha, (int)DAlpha, (int)DAlpha, (int)DAlpha));
                        }
                        aMain.spriteBatch.DrawString(smallFont, Script_DisplayText, new Vector2(ScreenWidth / 2 - TextSize.X / 2, MapCamSize - TextSize.Y / 2), new Color((int)DAlpha, (int)DAlpha, (int)DAlpha, (int)DAlpha));
                        aMain.spriteBatch.End();
                        if (DAlpha < 255)
                        {
                            byte Val = (byte)(255 - (int)DAlpha);
                            Color A = new Color(255, 255, 255, (int)Val);
                            aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
                            aMain.spriteBatch.Draw(Flares[aMain.CurrentPlayer - 1], new Rectangle(ScreenWidth / 2 - DisplaySize / 2 - 82, MapCamSize - (int)TextSize.Y / 2 - 100, 164, 220), A);
                            aMain.spriteBatch.Draw(Flares[aMain.CurrentPlayer - 1], new Rectangle(ScreenWidth / 2 + DisplaySize / 2 - 82, MapCamSize - (int)TextSize.Y / 2 - 100, 164, 220), A);
                            aMain.spriteBatch.Draw(Flares[aMain.CurrentPlayer - 1], new Rectangle(ScreenWidth / 2 - DisplaySize / 2 - 82, MapCamSize - (int)TextSize.Y / 2 - 100, 164, 220), A);
                            aMain.spriteBatch.Draw(Flares[aMain.CurrentPlayer - 1], new Rectangle(ScreenWidth / 2 + DisplaySize / 2 - 82, MapCamSize - (int)TextSize.Y / 2 - 100, 164, 220), A);
                            aMain.spriteBatch.End();
                        }
                        // When a transmission's delay runs out, the text becomes "-" so the next
                        // frames fade the flares out. Unit responses are set from the options, the
                        // intro is re-armed, and battle music returns to full volume unless music
                        // is forced.
                        if (IsTransmission == true && this.TransmissionDelay <= 0)
                        {
                            Script_DisplayText = "-";
                            if (aMain.Options.GetString("UnitResponse") == "Enabled")
                            {
                                aMain.Audio.UnitResponseOn = true;
                            }
                            if (aMain.Options.GetString("UnitResponse") == "Disabled")
                            {
                                aMain.Audio.UnitResponseOn = false;
                            }
                            SetStartingValues = false;
                            IntroingTextDisplay = true;
                            if (aMain.ForcedMus == false)
                            {
                                aMain.Audio.SetMusicVolume("Battle", 1);
                            }
                        }
                    }
                }

                // Child panels are drawn in this order, each later one over the earlier ones; the
                // equip window is tied to HideMinimap.
                if (HideMinimap == false)
                {
                    EquipWnd.Draw(gameTime);
                    MRender.Render(gameTime);
                }
                if (HideLog == false)
                {
                    Log.Render(gameTime);
                }
                if (HideCCard == false)
                {
                    CCard.Render(gameTime);
                }
                if (HideGroupSel == false)
                {
                    GroupSel.Render(gameTime);
                }
                Mission.Render(gameTime);

                
                Conv.Render();


                // Weapon tooltip while the weapon icon in the panel is hovered, for mobile units
                // or turrets that are not neutral. The hit box matches the icon box drawn above.
                if (DmgName != "none" && SelID > -1 && SelID < aMain.Units.Length && aMain.Units[SelID] != null)
                {
                    if (aMain.Units[SelID].UnitData.Behavior != UnitBehavior.Structure || aMain.Units[SelID].UnitData.IsTurret == true)
                    {
                        if (aMain.Units[SelID].UnitData.Behavior != UnitBehavior.Neutral && SelDmg == "0" && DmgName == aMain.Strings.GetString("Weapon"))
                        {
                            int WeaponID = -1;
                            for (int A = 0; A < TypeCollections.WeaponTypes.Length; A++)
                            {
                                if (TypeCollections.WeaponTypes[A].WeaponName == aMain.Units[SelID].Weapons[0].WeaponName)
                                {
                                    WeaponID = A;
                                    break;
                                }
                            }
                            if (WeaponID > -1)
                            {
                                if (MX > MinX + 156 + 30 - 2 && MX < MinX + 156 + 30 - 2 + CCPX + 5 && MY > BP_FrameY + Skill1 + 3 - 2 && MY < BP_FrameY + Skill1 + 3 - 2 + CCPX + 5)
                                {
                                    Vector2 TextSize = smallFont.MeasureString(Tooltips[WeaponID]);
                                    Vector2 ET = smallFont.MeasureString(ExtraText[WeaponID]);
                                    Vector2 ES = smallFont.MeasureString(Special[WeaponID]);
                                    // Height is the three text blocks' heights added, and width is
                                    // the widest of them.
                                    Vector2 Size = Vector2.Add(TextSize, ET);
                                    Size = Vector2.Add(Size, ES);
                                    Size.X = TextSize.X;
                                    if (ET.X > Size.X)
                                    {
                                        Size.X = ET.X;
                                    }
                                    if (ES.X > Size.X)
                                    {
                                        Size.X = ES.X;
                                    }

                                    Color QueueCol = Color.LightSkyBlue;
                                    if (aMain.CurrentPlayer == 2) { QueueCol = Color.LightGreen; }
                                    if (aMain.CurrentPlayer == 3) { QueueCol = Color.LightPink; }
                                    if (aMain.CurrentPlayer == 4) { QueueCol = Color.LightYellow; }
                                    aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                                    // The background starts at x 340, the right edge of the bottom
                                    // panel, and sits on the screen bottom.
                                    aMain.spriteBatch.Draw(CCard.TooltipBck[aMain.CurrentPlayer - 1],
                                        new Rectangle(MinX - CCPX / 2 - 1 + 248, ScreenHeight - ((int)Size.Y + 10), (int)Size.X + 20, (int)Size.Y + 10), Color.White);

                                    if (aMain.Units[SelID].UnitData.WeaponSlots == 1)
                                    {
                                        aMain.spriteBatch.DrawString(smallFont, Tooltips[WeaponID], new Vector2(MinX - CCPX / 2 - 1 + 248 + 10 + 1, ScreenHeight - (Size.Y + 10) + 5 + 1), Color.Black);
                                        aMain.spriteBatch.DrawString(smallFont, Tooltips[WeaponID], new Vector2(MinX - CCPX / 2 - 1 + 248 + 10, ScreenHeight - (Size.Y + 10) + 5), Color.White);
                                    }
                                    // Two-slot units show the weapon name followed by x2.
                                    if (aMain.Units[SelID].UnitData.WeaponSlots == 2)
                                    {
                                        aMain.spriteBatch.DrawString(smallFont, Tooltips[WeaponID] + " x2", new Vector2(MinX - CCPX / 2 - 1 + 248 + 10 + 1, ScreenHeight - (Size.Y + 10) + 5 + 1), Color.Black);
                                        aMain.spriteBatch.DrawString(smallFont, Tooltips[WeaponID] + " x2", new Vector2(MinX - CCPX / 2 - 1 + 248 + 10, ScreenHeight - (Size.Y + 10) + 5), Color.White);
                                    }
                                    float Height = TextSize.Y;
                                    // The special line is drawn only when its text is longer than
                                    // one character, so "-" entries skip it, but its height is
                                    // still added below.
                                    if (Special[WeaponID].Length > 1)
                                    {
                                        aMain.spriteBatch.DrawString(smallFont, Special[WeaponID],
                                        new Vector2(MinX - CCPX / 2 - 1 + 248 + 10 + 1, ScreenHeight - (Size.Y + 10) + 5 + Height - 2 + 1), Color.Black);
                                        aMain.spriteBatch.DrawString(smallFont, Special[WeaponID],
                                        new Vector2(MinX - CCPX / 2 - 1 + 248 + 10, ScreenHeight - (Size.Y + 10) + 5 + Height - 2), SpecialColor[WeaponID]);
                                    }
                                    Height += ES.Y;

                                    aMain.spriteBatch.DrawString(smallFont, ExtraText[WeaponID],
                                        new Vector2(MinX - CCPX / 2 - 1 + 248 + 10 + 1, ScreenHeight - (Size.Y + 10) + 5 + Height - 2 + 1), Color.Black);
                                    aMain.spriteBatch.DrawString(smallFont, ExtraText[WeaponID],
                                        new Vector2(MinX - CCPX / 2 - 1 + 248 + 10, ScreenHeight - (Size.Y + 10) + 5 + Height - 2), QueueCol);
                                    aMain.spriteBatch.End();
                                }
                            }
                        }
                    }
                }

                // Resource tooltips: hovering the right part of each resource row shows its
                // description, word-wrapped at 50, justified to 540 pixels and placed below and to
                // the left of the cursor.
                if (this.HideResources == false)
                {
                    aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                    if (MX > ScreenWidth - 252 - 12 && MX < ScreenWidth && MY > 0 + 34 * 0 + 1 && MY < 25 + 34 * 0 + 1)
                    {
                        string Anno = Utility.WordWrap(aMain.Strings.GetString("Shardium_Tooltip"), 50);
                        Anno = Utility.Justify(Anno, 540, smallFont);
                        Vector2 TextSize = smallFont.MeasureString(Anno);
                        aMain.spriteBatch.Draw(this.Tooltip[aMain.CurrentPlayer - 1], new Rectangle(MX - (int)TextSize.X - CCPX, MY + CCPX, 28 + (int)TextSize.X, CCPX + (int)TextSize.Y), Color.White);
                        aMain.spriteBatch.DrawString(smallFont, Anno, new Vector2(MX - TextSize.X, MY + CCPX + 8), Color.White);
                    }
                    if (MX > ScreenWidth - 202 - 12 && MX < ScreenWidth && MY > 0 + 34 * 1 + 1 && MY < 25 + 34 * 1 + 1)
                    {
                        string Anno = Utility.WordWrap(aMain.Strings.GetString("Power_Tooltip"), 50);
                        Anno = Utility.Justify(Anno, 540, smallFont);
                        Vector2 TextSize = smallFont.MeasureString(Anno);
                        aMain.spriteBatch.Draw(this.Tooltip[aMain.CurrentPlayer - 1], new Rectangle(MX - (int)TextSize.X - CCPX, MY + CCPX, 28 + (int)TextSize.X, CCPX + (int)TextSize.Y), Color.White);
                        aMain.spriteBatch.DrawString(smallFont, Anno, new Vector2(MX - TextSize.X, MY + CCPX + 8), Color.White);
                    }
                    if (MX > ScreenWidth - 152 - 12 && MX < ScreenWidth && MY > 0 + 34 * 2 + 1 && MY < 25 + 34 * 2 + 1)
                    {
                        string Anno = Utility.WordWrap(aMain.Strings.GetString("Food_Tooltip"), 50);
                        Anno = Utility.Justify(Anno, 540, smallFont);
                        Vector2 TextSize = smallFont.MeasureString(Anno);
                        aMain.spriteBatch.Draw(this.Tooltip[aMain.CurrentPlayer - 1], new Rectangle(MX - (int)TextSize.X - CCPX, MY + CCPX, 28 + (int)TextSize.X, CCPX + (int)TextSize.Y), Color.White);
                        aMain.spriteBatch.DrawString(smallFont, Anno, new Vector2(MX - TextSize.X, MY + CCPX + 8), Color.White);
                    }
                    aMain.spriteBatch.End();
                }
                base.Draw(gameTime);

            }
        }
    }
}
