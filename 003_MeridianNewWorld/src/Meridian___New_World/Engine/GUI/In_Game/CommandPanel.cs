/*
 * Builds, animates and draws the row of command buttons shown at the bottom centre of the screen
 * for one selected unit, with a tooltip for the hovered button. SelectUnit filters the unit's
 * cards into the shared CommandCard list and sets Appearing, and Deselect clears Appearing again.
 * LoadToolTips allocates the three text tables and fills their ability and research rows, and
 * SetUnitToolTips then fills the unit row, so it must run second. Update picks the button size
 * from the viewport width and advances the highlight animation, and Render uses both. Render and
 * IsButtonHovered share one layout: the buttons are centred and stepped by BtnW + Spacing from
 * leftX, at height CoordY.
 */
#region

using System.Collections.Generic;
using Engine.Audio;
using Meridian___New_World.Engine.Elements;
using Meridian___New_World.Engine.Map;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

#endregion

namespace Meridian___New_World.Engine.GUI.In_Game
{
    public class CommandPanel : DrawableGameComponent
    {
        /// <summary>
        /// Gap in pixels between neighbouring buttons, so each button slot is BtnW + Spacing wide.
        /// </summary>
        private const int Spacing = 2;
        /// <summary>
        /// Serves as the 50-pixel button width on wide screens and as the left shift of the
        /// mirrored top border in Render.
        /// </summary>
        private const int TooltipTxtW = 50;
        /// <summary>
        /// Set by each Update to 40 when the viewport is at most 1280 wide and to 50 above that. It
        /// stays 0 until the first Update runs.
        /// </summary>
        private int BtnW;
        /// <summary>
        /// Extra width the panel gets beyond the buttons: 8 with 40-pixel buttons and 16 with
        /// 50-pixel buttons.
        /// </summary>
        private int PanelTargetWPlus;
        private Main aMain;
        /// <summary>
        /// Disabled-button textures are loaded once from the Blue folder and are shared by all
        /// players.
        /// </summary>
        private Texture2D Btn_Off;
        private Texture2D Btn_Off_Lit;
        private Texture2D TopLine;

        /// <summary>
        /// Background strip that is stretched to the animated PanelW.
        /// </summary>
        private Texture2D Panel;
        /// <summary>
        /// Sprite sheet read in 128-pixel cells, eight to a row; sqrCurrentFrame 0..63 walks eight
        /// rows of eight.
        /// </summary>
        private Texture2D SquareAnim;

        //Textures
        private Texture2D[] SideFrame;

        private Texture2D[] TopBorder;

        /// <summary>
        /// Indexed by unit type position; entries stay null where the type has no CardBtnTexture.
        /// </summary>
        private Texture2D[] UnitCardBtnTex;
        /// <summary>
        /// Indexed by ability position, the same index that ability cards carry in ElementIndex.
        /// </summary>
        private Texture2D[] AbilityCardBtnTex;
        /// <summary>
        /// Indexed by research position, which is a research card's ElementIndex minus 100.
        /// </summary>
        private Texture2D[] ResearchCardBtnTex;

        /// <summary>
        /// Icons drawn beside the cost and supply lines in the tooltip.
        /// </summary>
        public Texture2D Power;
        public Texture2D Shardium;
        public Texture2D Food;

        /// <summary>
        /// Each button array holds four entries, and Render indexes them by CurrentPlayer - 1.
        /// Btn[1] and Btn[2] are also reused as the small countdown squares on ability 5.
        /// </summary>
        public Texture2D[] Btn;
        public Texture2D[] Btn_Lit;
        public Texture2D[] Btn_Press;
        public Texture2D[] Btn_Sel;

        /// <summary>
        /// Tooltip background per player, stretched to the measured text box.
        /// </summary>
        public Texture2D[] TooltipBck;
        
        /// <summary>
        /// Compared with Unit_Name and Tech_Name in Render. A value of length 1 or less, such as
        /// the default "-", marks no button.
        /// </summary>
        public string MarkedUnit = "-";
        public string MarkedResearch = "-";

        //commands
        private List<CommandCardElement> CommandCard;

        /// <summary>
        /// Index into aMain.Units of the unit whose card is shown. It starts at 0, and Render
        /// checks its range before using it.
        /// </summary>
        private int TheCCOwner;

        /// <summary>
        /// True while the panel should be open. The open sound plays only when it turns from false
        /// to true, and the close sound only when Deselect turns it back.
        /// </summary>
        private bool Appearing;

        //logic
        private int CoordY;
        /// <summary>
        /// Seconds of the last frame, taken in Update. Render multiplies it by 60 so that each
        /// speed is in pixels per 60 Hz frame: at 1/60 s, nTime*60*5 is 5 pixels, and at 1/144 s it
        /// truncates to 2.
        /// </summary>
        private float nTime;
        /// <summary>
        /// Current animated width of the panel background, growing towards cCardW +
        /// PanelTargetWPlus.
        /// </summary>
        private int PanelW;
        /// <summary>
        /// Current width of each top border piece, animated between 0 and 67.
        /// </summary>
        private int BorderW;

        /// <summary>
        /// Each table has three rows for units, abilities and research, and as many columns as the
        /// largest of those three counts. Columns past a smaller kind's count stay null.
        /// </summary>
        private string[,] Names;
        private string[,] Tooltips;
        private string[,] DataTxts;
        private SpriteFont Fnt;

        /// <summary>
        /// Counts Update calls rather than seconds, so the highlight plays faster at higher update
        /// rates. It wraps from 63 back to 0.
        /// </summary>
        private int sqrCurrentFrame;

        /// <summary>
        /// Only keeps the main object; textures and the font are loaded later in LoadContent.
        /// </summary>
        public CommandPanel(Microsoft.Xna.Framework.Game game, Main OurMain) : base(game)
        {
            aMain = OurMain;
        }

        public override void Initialize()
        {
            // SelectUnit, Render, IsOn and IsButtonHovered all read this list, so it has to exist
            // before any of them runs.
            CommandCard = new List<CommandCardElement>();


            base.Initialize();
        }

        private void LoadTexturesForPlayers()
        {
            Btn = new Texture2D[4];
            Btn_Lit = new Texture2D[4];
            Btn_Press = new Texture2D[4];
            Btn_Sel = new Texture2D[4];

            SideFrame = new Texture2D[4];
            TopBorder = new Texture2D[4];
            TooltipBck = new Texture2D[4];

            // The player index picks a colour folder: 0 Blue, 1 Green, 2 Red, 3 Yellow. Render
            // uses CurrentPlayer - 1, so player 1 gets Blue.
            for (var p = 0; p < 4; p++)
            {
                var colorName = "Blue";
                if (p == 1)
                    colorName = "Green";
                if (p == 2)
                    colorName = "Red";
                if (p == 3)
                    colorName = "Yellow";

                Btn[p] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\" + colorName + "\\SqrButton");
                Btn_Lit[p] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\" + colorName + "\\SqrButton_Lit");
                Btn_Press[p] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\" + colorName + "\\SqrButton_Press");
                Btn_Sel[p] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\" + colorName + "\\SqrButton_Sel");
                SideFrame[p] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\" + colorName + "\\CCPanel_Frame");
                TopBorder[p] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\" + colorName + "\\CC_TopBorder");
                TooltipBck[p] = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\" + colorName + "\\Tooltip");
            }

            // These four textures have no per-player variants and are read from the Blue folder
            // for every player.
            Btn_Off = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\SqrButton_Off");
            Btn_Off_Lit = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\SqrButton_Off_Lit");
            TopLine = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\TopLine");
            Panel = Game.Content.Load<Texture2D>("Textures\\GUI\\Window\\Blue\\PanelCC");
        }

        private void LoadBtnTextures()
        {
            // A unit type without a CardBtnTexture leaves its slot null, and Render's null check
            // on BtnTexture then skips drawing an icon for it.
            UnitCardBtnTex = new Texture2D[TypeCollections.UnitTypes.Length];
            for (var u = 0; u < UnitCardBtnTex.Length; u++)
            {
                if (u < TypeCollections.UnitTypes.Length && TypeCollections.UnitTypes[u].CardBtnTexture != null)
                {
                    UnitCardBtnTex[u] = Game.Content.Load<Texture2D>(TypeCollections.UnitTypes[u].CardBtnTexture);
                }
            }

            AbilityCardBtnTex = new Texture2D[TypeCollections.AbilityLength];
            for (var u = 0; u < AbilityCardBtnTex.Length; u++)
            {
                if (u < TypeCollections.AbilityLength)
                {
                    AbilityCardBtnTex[u] = Game.Content.Load<Texture2D>(TypeCollections.AbilityTextures[u]);
                }
            }

            ResearchCardBtnTex = new Texture2D[TypeCollections.ResearchTypes.Length];
            for (var u = 0; u < ResearchCardBtnTex.Length; u++)
            {
                if (u < TypeCollections.ResearchTypes.Length)
                {
                    ResearchCardBtnTex[u] = Game.Content.Load<Texture2D>(TypeCollections.ResearchTypes[u].CardBtnTexture);
                }
            }
        }

        /// <summary>
        /// Rebuilds CommandCard for aUnit. With JustRefresh set, the list is rebuilt without
        /// playing the open sound, so it can be called again for the same unit after research or
        /// restrictions change.
        /// </summary>
        public void SelectUnit(Unit aUnit, bool JustRefresh)
        {
            // && binds tighter than ||, so the list is rebuilt when the unit's data has a
            // non-empty command card or when cancel mode is on. Otherwise the old list is kept, so
            // the slide-out animation can still draw it after Deselect.
            if (aUnit.UnitData.CommandCard != null && aUnit.UnitData.CommandCard.Length > 0 || aMain.GUI.CancelEnabled)
            {
                CommandCard.Clear();

                // A unit of another player leaves the list cleared and empty, and the Deselect
                // call at the end then closes the panel.
                if (!aMain.GUI.CancelEnabled && aUnit.Player == aMain.CurrentPlayer)
                {
                    TheCCOwner = aUnit.uID;

                    // Builds a lookup by unit type position from the player's restricted names.
                    // Names that GetUnitIDFromName does not resolve (-1) are skipped.
                    var restrictedUnits = new bool[TypeCollections.UnitTypes.Length];
                    for (var r = 0; r < aMain.Players[aUnit.Player].Restricted.Count; r++)
                    {
                        int unitId = TypeCollections.GetUnitIDFromName(aMain.Players[aUnit.Player].Restricted[r]);
                        if (unitId > -1)
                            restrictedUnits[unitId] = true;
                    }

                    // Cards come from the unit instance's own CommandCard, while the guard above
                    // tested UnitData.CommandCard.
                    foreach (CommandCardElement TheCard in aUnit.CommandCard)
                    {
                        bool show = true;

                        // Restricted unit cards are hidden unless their type's behaviour is
                        // Neutral.
                        if (TheCard.ElementType == CommandCardElementType.Unit
                            && TypeCollections.UnitTypes[TheCard.ElementIndex].Behavior != UnitBehavior.Neutral
                            && restrictedUnits[TheCard.ElementIndex])
                            show = false;

                        // Research cards carry their research position plus 100, so card 103 reads
                        // ResearchTypes[3]. Research already done or restricted by name is hidden.
                        // CurrentPlayer and aUnit.Player are equal inside this branch.
                        if (TheCard.ElementType == CommandCardElementType.Research)
                        {
                            if (aMain.Players[aMain.CurrentPlayer].ResearchTechs[TheCard.ElementIndex - 100])
                                show = false;
                            if (aMain.Players[aMain.CurrentPlayer].Restricted.Contains(TypeCollections.ResearchTypes[TheCard.ElementIndex - 100].Tech_Name))
                                show = false;
                        }

                        // A Requires value below 0 means no prerequisite. Otherwise the card stays
                        // hidden until the required research position is done.
                        if (TheCard.ElementType == CommandCardElementType.Research
                            && TypeCollections.ResearchTypes[TheCard.ElementIndex - 100].Requires >= 0
                            && !aMain.Players[aMain.CurrentPlayer].ResearchTechs[TypeCollections.ResearchTypes[TheCard.ElementIndex - 100].Requires])
                            show = false;

                        // Unit cards 18 and 20 exclude each other: 18 shows only while
                        // Heavy_Fighter_Armor is not researched and 20 only after it is. Both are
                        // hidden when restricted, whatever their behaviour.
                        if (TheCard.ElementType == CommandCardElementType.Unit && TheCard.ElementIndex == 18)
                        {
                            if (restrictedUnits[TheCard.ElementIndex] || aMain.Players[aUnit.Player].IsResearched("Heavy_Fighter_Armor"))
                                show = false;
                        }

                        if (TheCard.ElementType == CommandCardElementType.Unit && TheCard.ElementIndex == 20)
                        {
                            if (restrictedUnits[TheCard.ElementIndex] || !aMain.Players[aUnit.Player].IsResearched("Heavy_Fighter_Armor"))
                                show = false;
                        }

                        if (show)
                            CommandCard.Add(TheCard);
                    }

                    // Sound and Appearing change only on a real open, not on a refresh or while
                    // the panel is already shown.
                    if (!JustRefresh && !Appearing)
                    {
                        Appearing = true;
                        aMain.Audio.PlaySound(SoundEffectName.PanelOpen, 0f);
                    }
                }

                // In cancel mode the list holds only the ability 4 card, plus the ability 0 card
                // when the owner unit's data has CanProduce.
                if (aMain.GUI.CancelEnabled && aUnit.Player == aMain.CurrentPlayer)
                {
                    TheCCOwner = aUnit.uID;

                    var cancelCard = new CommandCardElement();
                    cancelCard.ElementIndex = 4;
                    cancelCard.ElementType = CommandCardElementType.Ability;
                    CommandCard.Add(cancelCard);

                    // The range and null check guard the read of aMain.Units, since uID is used
                    // directly as an index.
                    if (TheCCOwner >= 0 && TheCCOwner < aMain.Units.Length && (object) aMain.Units[TheCCOwner] != null
                        && aMain.Units[TheCCOwner].UnitData.CanProduce)
                    {
                        var produceCard = new CommandCardElement();
                        produceCard.ElementIndex = 0;
                        produceCard.ElementType = CommandCardElementType.Ability;
                        CommandCard.Add(produceCard);
                    }

                    if (!JustRefresh && !Appearing)
                    {
                        Appearing = true;
                        aMain.Audio.PlaySound(SoundEffectName.PanelOpen, 0f);
                    }
                }
            }

            // Outside cancel mode, the panel closes for another player's unit or for a unit whose
            // data has no commands. Deselect keeps the list, so the buttons slide out.
            if (!aMain.GUI.CancelEnabled)
            {
                if (aUnit.Player != aMain.CurrentPlayer || aUnit.UnitData.CommandCard == null || aUnit.UnitData.CommandCard.Length == 0)
                    Deselect();
            }
        }


        /// <summary>
        /// Fills the name, text and data tables the tooltip reads, [0, unit], [1, ability] and
        /// [2, research position], from the loaded language. The data text starts with the hotkey
        /// line; the lines under it are indented past the cost and supply icons Render draws
        /// beside them. Unit entries are filled by SetUnitToolTips.
        /// </summary>
        public void LoadToolTips()
        {
            // For example, 30 unit types, 8 abilities and 12 research types give tables of 3 by
            // 30.
            int Size = System.Math.Max(TypeCollections.UnitTypes.Length, System.Math.Max(TypeCollections.AbilityLength, TypeCollections.ResearchTypes.Length));
            Names = new string[3, Size];
            Tooltips = new string[3, Size];
            DataTxts = new string[3, Size];

            for (int i = 0; i < TypeCollections.AbilityLength; i++)
            {
                // The language key is the Ability_ID name for the index, and the description key
                // adds "_Descript".
                string Ability = ((TypeCollections.Ability_ID)i).ToString();
                Names[1, i] = aMain.Strings.GetString(Ability);
                // The leading newline leaves the first line free, and Render draws the name in
                // white over it at the same position.
                Tooltips[1, i] = "\n" + Utility.Justify(aMain.Strings.GetString(Ability + "_Descript"), 350, Fnt);
                DataTxts[1, i] = HotkeyLine(TypeCollections.AbilityHotkeys[i]);
            }

            for (int i = 0; i < TypeCollections.ResearchTypes.Length; i++)
            {
                Research Tech = TypeCollections.ResearchTypes[i];
                Names[2, i] = aMain.Strings.GetString(Tech.Tech_Name);
                Tooltips[2, i] = "\n" + Utility.Justify(aMain.Strings.GetString(Tech.DescriptionName), 350, Fnt);
                DataTxts[2, i] = HotkeyLine(Tech.Hotkey);
                // The first unlock takes two lines and the second one, as Render expects.
                if (Tech.Unlocks1Name != "None")
                    DataTxts[2, i] += "\n" + aMain.Strings.GetString("Unlocks") + "\n  " + aMain.Strings.GetString(Tech.Unlocks1Name);
                if (Tech.Unlocks2Name != "None")
                    DataTxts[2, i] += "\n  " + aMain.Strings.GetString(Tech.Unlocks2Name);
                // The cost line comes after any unlock lines. Render moves the icons down by 32
                // and 16 for the unlocks, so the shardium icon lands beside this line.
                if (Tech.Cost > 0)
                    DataTxts[2, i] += "\n     " + Tech.Cost.ToString();
            }
        }

        /// <summary>
        /// Fills the unit entries with costs and supplies, taken from the script overrides where a
        /// unit has one. Each value sits on the line of the icon Render draws for it.
        /// </summary>
        public void SetUnitToolTips()
        {
            for (int i = 0; i < TypeCollections.UnitTypes.Length; i++)
            {
                UnitType Type = TypeCollections.UnitTypes[i];
                // Base values are used unless the script overrides this unit, in which case all
                // six values come from the override.
                int Cost = Type.Cost, PowerReq = Type.PowerReq, FoodReq = Type.FoodReq;
                int SupplyShard = Type.SupplyShardium, SupplyPower = Type.SupplyPower, SupplyFood = Type.SupplyFood;
                if (aMain.Override.IsOverriding(Type.Unit_Name))
                {
                    Cost = aMain.Override.GetOverrideProperty(Type.Unit_Name, OverrideProp.ShardCost);
                    PowerReq = aMain.Override.GetOverrideProperty(Type.Unit_Name, OverrideProp.PowaCost);
                    FoodReq = aMain.Override.GetOverrideProperty(Type.Unit_Name, OverrideProp.FoodCost);
                    SupplyShard = aMain.Override.GetOverrideProperty(Type.Unit_Name, OverrideProp.SupplyShard);
                    SupplyPower = aMain.Override.GetOverrideProperty(Type.Unit_Name, OverrideProp.SupplyPowa);
                    SupplyFood = aMain.Override.GetOverrideProperty(Type.Unit_Name, OverrideProp.SupplyFood);
                }

                // The Manticore's name and description are plain text, not language keys.
                bool Plain = Type.Unit_Identifier == TypeCollections.Unit_ID.Manticore;
                Names[0, i] = Plain ? Type.Unit_Name : aMain.Strings.GetString(Type.Unit_Name);
                Tooltips[0, i] = "\n" + Utility.Justify(Plain ? Type.Description : aMain.Strings.GetString(Type.Description), 350, Fnt);

                // Icon rows: cost, power or food, food or supplied power, supplied shardium or
                // food, supplied power or food, supplied food.
                string[] Rows = new string[6];
                // Which rows appear depends on the base type's cost and requirements for rows 0 to
                // 2, and on the possibly overridden supplies. For example, base PowerReq 2 and
                // FoodReq 1 with cost 100 give rows 100, 2 and 1, matching Render's shardium,
                // power and food icons at offsets +2, +18 and +35.
                if (Type.Cost > 0) Rows[0] = Cost.ToString();
                if (Type.PowerReq > 0) Rows[1] = PowerReq.ToString();
                else if (Type.FoodReq > 0) Rows[1] = FoodReq.ToString();
                if (Type.PowerReq > 0 && Type.FoodReq > 0) Rows[2] = FoodReq.ToString();
                else if (SupplyPower > 0 && SupplyShard <= 0) Rows[2] = "+" + SupplyPower.ToString();
                if (SupplyShard > 0) Rows[3] = "+" + SupplyShard.ToString();
                else if (SupplyFood > 0 && SupplyPower <= 0) Rows[3] = "+" + SupplyFood.ToString();
                // For example, supplies of 5 shardium and 3 power give "+5" in row 3 and "+3" in
                // row 4. Render puts the shardium icon at +52 and the power icon at +69 for that
                // case.
                if (SupplyShard > 0 && SupplyPower > 0) Rows[4] = "+" + SupplyPower.ToString();
                else if (SupplyShard > 0 && SupplyFood > 0) Rows[4] = "+" + SupplyFood.ToString();
                if (SupplyShard > 0 && SupplyPower > 0 && SupplyFood > 0) Rows[5] = "+" + SupplyFood.ToString();

                // Rows after the last filled one are dropped. Empty rows before it become blank
                // lines, so each later value stays level with its icon.
                int Last = -1;
                for (int r = 0; r < Rows.Length; r++)
                    if (Rows[r] != null) Last = r;
                DataTxts[0, i] = HotkeyLine(Type.Hotkey);
                for (int r = 0; r <= Last; r++)
                    DataTxts[0, i] += "\n" + (Rows[r] == null ? "" : "     " + Rows[r]);
            }
        }

        private string HotkeyLine(Keys Key)
        {
            // The result is the localised word followed by the Keys enum name in brackets. For
            // Keys.B the line ends in ": B]".
            return "[" + aMain.Strings.GetString("Hotkey") + ": " + Key.ToString() + "]";
        }

        /// <summary>
        /// Only clears Appearing and plays the close sound once. CommandCard is kept, so IsOn still
        /// reports true and Render's closing pass can animate the old buttons away.
        /// </summary>
        public void Deselect()
        {
            if (Appearing)
            {
                Appearing = false;
                aMain.Audio.PlaySound(SoundEffectName.PanelClose, 0f);
            }
        }

        protected override void LoadContent()
        {
            LoadTexturesForPlayers();
            LoadBtnTextures();

            // Starting at the viewport height puts the panel fully below the screen, so the first
            // open slides it up.
            CoordY = GraphicsDevice.Viewport.Height;


            Fnt = Game.Content.Load<SpriteFont>("Fonts\\Font_vt");

            Power = Game.Content.Load<Texture2D>("Textures\\GUI\\Power");
            Shardium = Game.Content.Load<Texture2D>("Textures\\GUI\\Shardium");
            Food = Game.Content.Load<Texture2D>("Textures\\GUI\\Food");

            SquareAnim = Game.Content.Load<Texture2D>("Particles\\CCardSqr\\Square");

            base.LoadContent();
        }

        public override void Update(GameTime gameTime)
        {
            nTime = (float) gameTime.ElapsedGameTime.TotalSeconds;


            // The two checks split at 1280: 1280 itself gets the small layout and 1281 and above
            // get the large one.
            if (GraphicsDevice.Viewport.Width <= 1280)
            {
                BtnW = 40;
                PanelTargetWPlus = 8;
            }

            if (GraphicsDevice.Viewport.Width > 1280)
            {
                BtnW = TooltipTxtW;
                PanelTargetWPlus = 16;
            }

            sqrCurrentFrame++;
            // After frame 63 the counter returns to 0, giving 64 frames per loop.
            if (sqrCurrentFrame > 63)
            {
                sqrCurrentFrame = 0;
            }

            base.Update(gameTime);
        }

        public bool IsOn()
        {
            // Reads the list, not Appearing, so it stays true after Deselect until the next
            // SelectUnit clears the list.
            return CommandCard.Count > 0;
        }

        public bool IsButtonHovered(CommandCardElementType ElementType, int ElementIndex)
        {
            int mouseX = aMain.MX;
            int mouseY = aMain.MY;
            int viewW = GraphicsDevice.Viewport.Width;
            // Same layout as Render. With viewW 1280, BtnW 40 and 5 cards, cCardW is 210 and leftX
            // is 535. The card at position 2 then has Cx 619 and counts as hovered for mouseX 620
            // to 658, because the comparisons are strict.
            int cCardW = (BtnW + Spacing) * CommandCard.Count;
            int leftX = viewW/2 - cCardW/2;
            bool hovered = false;

            foreach (CommandCardElement TheCard in CommandCard)
            {
                if (TheCard.ElementType == ElementType && TheCard.ElementIndex == ElementIndex)
                {
                    int Cnum = CommandCard.IndexOf(TheCard);
                    int Cx = leftX + Cnum*(BtnW + Spacing);
                    // Using CoordY makes the hit area follow the buttons while they slide.
                    if (mouseX > Cx && mouseX < Cx + BtnW && mouseY > CoordY && mouseY < CoordY + BtnW)
                        hovered = true;
                }
            }

            return hovered;
        }


        public void Render(GameTime gameTime)
        {
            int viewW = GraphicsDevice.Viewport.Width;
            int viewH = GraphicsDevice.Viewport.Height;
            int cCardW = (BtnW + Spacing) * CommandCard.Count;
            var leftX = viewW/2 - cCardW/2;

            // The open pass runs only with a valid owner index, a non-empty list and Appearing
            // set. Otherwise only the marked-highlight pass and the closing pass below can draw.
            if (TheCCOwner > -1 && TheCCOwner < aMain.Units.Length && (object) aMain.Units[TheCCOwner] != null
                && CommandCard.Count > 0 && Appearing)
            {
                int mouseX = aMain.MX;
                int mouseY = aMain.MY;

                // Tooltip body colour by player number, with players other than 2 to 4 getting
                // light sky blue.
                Color SelectionColor = Color.LightSkyBlue;
                if (aMain.CurrentPlayer == 2)
                    SelectionColor = Color.LightGreen;
                if (aMain.CurrentPlayer == 3)
                    SelectionColor = Color.LightPink;
                if (aMain.CurrentPlayer == 4)
                    SelectionColor = Color.LightYellow;

                // The button state comes straight from Mouse.GetState, while the position comes
                // from aMain.MX and aMain.MY.
                ButtonState leftButton = Mouse.GetState().LeftButton;

                // With BtnW 40 and viewH 720, panelH is 46 and the panel rests with its buttons at
                // y 674.
                int panelH = BtnW + 6;
                int targetY = viewH - panelH;

                // Opening moves at 5 pixels down-to-up and 25 pixels of width per 60 Hz frame,
                // each clamped at its target. With 5 cards of 40, the width reaches 218 on the
                // ninth frame.
                if (CoordY > targetY)
                    CoordY -= (int) (nTime*60*5);
                if (CoordY < targetY)
                    CoordY = targetY;

                if (PanelW < cCardW + PanelTargetWPlus)
                    PanelW += (int) (nTime*60*25);
                if (PanelW > cCardW + PanelTargetWPlus)
                    PanelW = cCardW + PanelTargetWPlus;

                // The top borders grow only after both slide and width are at their targets, at 20
                // pixels per frame up to 67.
                if (PanelW == cCardW + PanelTargetWPlus && CoordY == targetY)
                {
                    if (BorderW < 67)
                        BorderW += (int) (nTime*60*20);
                    if (BorderW > 67)
                        BorderW = 67;
                }

                aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

                // The panel is centred on its current width, but the frame edges use the final
                // width, so the side frames already stand at the final edges while the panel
                // grows.
                int PanelX = viewW/2 - PanelW/2;
                int BorderX1 = viewW/2 - (cCardW + PanelTargetWPlus)/2 - 14;
                int BorderX2 = viewW/2 + (cCardW + PanelTargetWPlus)/2 - 7;

                // Whole-texture source rectangles are needed by the Draw overload that takes
                // SpriteEffects for the mirrored pieces.
                var SFSource = new Rectangle ( 0, 0, SideFrame[aMain.CurrentPlayer - 1].Width, SideFrame[aMain.CurrentPlayer - 1].Height);
                var TBSource = new Rectangle ( 0, 0, TopBorder[aMain.CurrentPlayer - 1].Width, TopBorder[aMain.CurrentPlayer - 1].Height);

                // The background is drawn at the resting height, not at CoordY, so only the frame
                // and buttons slide.
                aMain.spriteBatch.Draw (Panel, new Rectangle (PanelX, targetY - 8, PanelW, panelH + 8), Color.White);

                aMain.spriteBatch.Draw (SideFrame[aMain.CurrentPlayer - 1], new Rectangle (BorderX1, CoordY - 16, 20, 171), Color.White);
                aMain.spriteBatch.Draw (SideFrame[aMain.CurrentPlayer - 1], new Rectangle (BorderX2, CoordY - 16, 20, 171), SFSource, Color.White, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                aMain.spriteBatch.Draw (TopLine, new Rectangle (BorderX1 + 10, CoordY - 14, PanelW, 10), Color.White);
                aMain.spriteBatch.Draw (TopBorder[aMain.CurrentPlayer - 1], new Rectangle (BorderX1 + 2, CoordY - 18, BorderW, 20), Color.White);
                // The mirrored border grows leftwards: its left edge is BorderX2 - 50 + (67 -
                // BorderW), so its right edge stays at BorderX2 + 17 for every BorderW.
                aMain.spriteBatch.Draw (TopBorder[aMain.CurrentPlayer - 1], new Rectangle (BorderX2 - TooltipTxtW + (67 - BorderW), CoordY - 18, BorderW, 20), TBSource, Color.White, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);

                foreach (CommandCardElement TheCard in CommandCard)
                {
                    int CMxType = -1;
                    bool hasCost = false;
                    bool needsPower = false;
                    bool needsFood = false;
                    bool suppliesShardium = false;
                    bool suppliesPower = false;
                    bool suppliesFood = false;
                    bool unlocksFirst = false;
                    bool unlocksSecond = false;
                    // The default texture is not drawn for cards that are not units, abilities or
                    // research, because CMxType stays -1 for them.
                    Texture2D BtnTexture = UnitCardBtnTex[0];

                    if (TheCard.ElementType == CommandCardElementType.Unit)
                    {
                        BtnTexture = UnitCardBtnTex[TheCard.ElementIndex];
                        CMxType = 0;

                        var unitType = TypeCollections.UnitTypes[TheCard.ElementIndex];
                        if (unitType.Cost > 0)
                            hasCost = true;
                        if (unitType.PowerReq > 0)
                            needsPower = true;
                        if (unitType.FoodReq > 0)
                            needsFood = true;

                        string unitName = unitType.Unit_Name;
                        // Base supplies count only for units without a script override. For
                        // overridden units, the override values decide, as in SetUnitToolTips.
                        if (unitType.SupplyShardium > 0 && !aMain.Override.IsOverriding(unitName))
                            suppliesShardium = true;
                        if (unitType.SupplyPower > 0 && !aMain.Override.IsOverriding(unitName))
                            suppliesPower = true;
                        if (unitType.SupplyFood > 0 && !aMain.Override.IsOverriding(unitName))
                            suppliesFood = true;

                        if (aMain.Override.IsOverriding(unitName) && aMain.Override.GetOverrideProperty(unitName, OverrideProp.SupplyShard) > 0)
                            suppliesShardium = true;
                        if (aMain.Override.IsOverriding(unitName) && aMain.Override.GetOverrideProperty(unitName, OverrideProp.SupplyPowa) > 0)
                            suppliesPower = true;
                        if (aMain.Override.IsOverriding(unitName) && aMain.Override.GetOverrideProperty(unitName, OverrideProp.SupplyFood) > 0)
                            suppliesFood = true;
                    }

                    if (TheCard.ElementType == CommandCardElementType.Ability)
                    {
                        BtnTexture = AbilityCardBtnTex[TheCard.ElementIndex];
                        CMxType = 1;
                    }

                    if (TheCard.ElementType == CommandCardElementType.Research)
                    {
                        // Subtracting 100 turns a research card's index into its research
                        // position.
                        BtnTexture = ResearchCardBtnTex[TheCard.ElementIndex - 100];
                        CMxType = 2;

                        var researchType = TypeCollections.ResearchTypes[TheCard.ElementIndex - 100];
                        if (researchType.Cost > 0)
                            hasCost = true;
                        if (researchType.Unlocks1Name != "None")
                            unlocksFirst = true;
                        if (researchType.Unlocks2Name != "None")
                            unlocksSecond = true;
                    }

                    int Cnum = CommandCard.IndexOf(TheCard);
                    int Cx = leftX + Cnum*(BtnW + Spacing);

                    // A card is disabled when any of its required buildings is missing according
                    // to aMain.GUI.
                    bool Available = true;
                    if (TheCard.RequiresBarracks && !aMain.GUI.HasBarracks) Available = false;
                    if (TheCard.RequiresLab && !aMain.GUI.HasLab) Available = false;
                    if (TheCard.RequiresLFactory && !aMain.GUI.HasLFactory) Available = false;
                    if (TheCard.RequiresTurretCenter && !aMain.GUI.HasTurretCenter) Available = false;

                    bool Hovered = mouseX > Cx && mouseX < Cx + BtnW && mouseY > CoordY && mouseY < CoordY + BtnW;

                    bool Pressed = false;
                    // Disabled buttons never show the pressed state.
                    if (Available && Hovered && leftButton == ButtonState.Pressed)
                        Pressed = true;

                    var BtnArea = new Rectangle (Cx, CoordY, BtnW, BtnW);
                    bool ShowTooltip = false;

                    if (Available && TheCard.ElementType != CommandCardElementType.NoCommand)
                    {
                        if (!Hovered && !Pressed)
                            aMain.spriteBatch.Draw (Btn[aMain.CurrentPlayer - 1], BtnArea, Color.White);

                        if (Hovered && !Pressed)
                        {
                            aMain.spriteBatch.Draw (Btn_Lit[aMain.CurrentPlayer - 1], BtnArea, Color.White);
                            ShowTooltip = true;
                        }

                        if (Pressed)
                        {
                            aMain.spriteBatch.Draw (Btn_Press[aMain.CurrentPlayer - 1], BtnArea, Color.White);
                            ShowTooltip = true;
                        }

                        // Safe to read because the check at the top of the open pass confirmed the
                        // index and the null.
                        Unit owner = aMain.Units[TheCCOwner];

                        // Selection overlays: ability 2 while holding position and not attacking,
                        // ability 1 while not holding, not moved and not attacking, and ability 3
                        // while attacking or AttackLeftClicking.
                        if (TheCard.ElementType == CommandCardElementType.Ability && TheCard.ElementIndex == 2
                            && owner.ReallyHoldPos && !owner.Attacking)
                            aMain.spriteBatch.Draw (Btn_Sel[aMain.CurrentPlayer - 1], BtnArea, Color.White);

                        if (TheCard.ElementType == CommandCardElementType.Ability && TheCard.ElementIndex == 1
                            && !owner.ReallyHoldPos && !owner.Moved && !owner.Attacking)
                            aMain.spriteBatch.Draw (Btn_Sel[aMain.CurrentPlayer - 1], BtnArea, Color.White);

                        if (TheCard.ElementType == CommandCardElementType.Ability && TheCard.ElementIndex == 3
                            && (owner.Attacking || owner.AttackLeftClicking))
                            aMain.spriteBatch.Draw (Btn_Sel[aMain.CurrentPlayer - 1], BtnArea, Color.White);

                        // Ability 5 gets five squares of BtnW/5 along the top of its button. With
                        // CountDown 2.5, squares 0, 1 and 2 use Btn[1] over a row of Btn[2]. A
                        // negative CountDown fills all five, and exactly 0 draws none.
                        if (TheCard.ElementType == CommandCardElementType.Ability && TheCard.ElementIndex == 5)
                        {
                            int segW = BtnW/5;

                            if (owner.CountDown > 0f)
                            {
                                for (var seg = 0; seg < 5; seg++)
                                    aMain.spriteBatch.Draw (Btn[2], new Rectangle (Cx + segW*seg, CoordY, segW, segW), Color.White);

                                for (var seg = 0; seg < 5; seg++)
                                {
                                    if (seg == 0 || owner.CountDown > seg)
                                        aMain.spriteBatch.Draw (Btn[1], new Rectangle (Cx + segW*seg, CoordY, segW, segW), Color.White);
                                }
                            }

                            if (owner.CountDown < 0f)
                            {
                                for (var seg = 0; seg < 5; seg++)
                                    aMain.spriteBatch.Draw (Btn[1], new Rectangle (Cx + segW*seg, CoordY, segW, segW), Color.White);
                            }
                        }
                    }

                    // Disabled buttons use the shared off textures, and hovering them still opens
                    // a tooltip showing requirement text.
                    if (!Available && TheCard.ElementType != CommandCardElementType.NoCommand)
                    {
                        if (!Hovered)
                            aMain.spriteBatch.Draw (Btn_Off, BtnArea, Color.White);

                        if (Hovered)
                        {
                            aMain.spriteBatch.Draw (Btn_Off_Lit, BtnArea, Color.White);
                            ShowTooltip = true;
                        }
                    }

                    //tooltip
                    if (ShowTooltip && TheCard.ElementType != CommandCardElementType.NoCommand)
                    {
                        // The table column matches the card index, except that research drops its
                        // 100 offset.
                        int tipIndex = TheCard.ElementIndex;
                        if (TheCard.ElementType == CommandCardElementType.Research)
                            tipIndex -= 100;

                        // The box is the wider text plus 16 pixels of padding, and its height is
                        // both texts plus 16. It is centred on the screen, not on the button, with
                        // its bottom edge at CoordY.
                        Vector2 tipSize = Fnt.MeasureString(Tooltips[CMxType, tipIndex]);
                        Vector2 dataSize = Fnt.MeasureString(DataTxts[CMxType, tipIndex]);
                        Vector2 boxSize = Vector2.Zero;
                        if (tipSize.X > dataSize.X)
                            boxSize.X = tipSize.X + 16;
                        if (dataSize.X >= tipSize.X)
                            boxSize.X = dataSize.X + 16;
                        boxSize.Y = tipSize.Y + dataSize.Y + 16;

                        var tipArea = new Rectangle (viewW/2 - (int) boxSize.X/2, CoordY - (int) boxSize.Y, (int) boxSize.X, (int) boxSize.Y);
                        aMain.spriteBatch.Draw (TooltipBck[aMain.CurrentPlayer - 1], tipArea, Color.White);

                        var tipPos = new Vector2 (viewW/2 - boxSize.X/2 + 8, CoordY - boxSize.Y + 8);
                        aMain.spriteBatch.DrawString(Fnt, Tooltips[CMxType, tipIndex], tipPos, SelectionColor);
                        // The name is drawn at the same spot as the tooltip, filling the empty
                        // first line left by its leading newline.
                        aMain.spriteBatch.DrawString(Fnt, Names[CMxType, tipIndex], tipPos, Color.White);

                        var dataPos = new Vector2 (viewW/2 - boxSize.X/2 + 8, CoordY - boxSize.Y + 8 + tipSize.Y);

                        if (Available)
                        {
                            aMain.spriteBatch.DrawString(Fnt, DataTxts[CMxType, tipIndex], dataPos, Color.White);

                            int iconX = viewW/2 - (int) boxSize.X/2 + 8;
                            // The extra 16 skips the hotkey line. Unlock lines move the cost icon
                            // down by 32 and 16. The offsets +2, +18, +35, +52, +69 and +86 match
                            // rows 0 to 5 of SetUnitToolTips.
                            int iconY = CoordY - (int) boxSize.Y + 8 + (int) tipSize.Y + 16;
                            if (unlocksFirst)
                                iconY += 32;
                            if (unlocksSecond)
                                iconY += 16;

                            if (hasCost)
                                aMain.spriteBatch.Draw (Shardium, new Rectangle (iconX, iconY + 2, 16, 16), Color.White);

                            if (needsPower)
                                aMain.spriteBatch.Draw (Power, new Rectangle (iconX, iconY + 18, 16, 16), Color.White);

                            if (!needsPower && needsFood)
                                aMain.spriteBatch.Draw (Food, new Rectangle (iconX, iconY + 18, 16, 16), Color.White);

                            if (needsPower && needsFood)
                                aMain.spriteBatch.Draw (Food, new Rectangle (iconX, iconY + 35, 16, 16), Color.White);

                            if (suppliesShardium)
                                aMain.spriteBatch.Draw (Shardium, new Rectangle (iconX, iconY + 52, 16, 16), Color.White);

                            if (suppliesPower && !suppliesShardium)
                                aMain.spriteBatch.Draw (Power, new Rectangle (iconX, iconY + 35, 16, 16), Color.White);

                            if (suppliesPower && suppliesShardium)
                                aMain.spriteBatch.Draw (Power, new Rectangle (iconX, iconY + 69, 16, 16), Color.White);

                            if (!suppliesShardium && suppliesFood && !suppliesPower)
                                aMain.spriteBatch.Draw (Food, new Rectangle (iconX, iconY + 52, 16, 16), Color.White);

                            if (suppliesShardium && suppliesFood && !suppliesPower)
                                aMain.spriteBatch.Draw (Food, new Rectangle (iconX, iconY + 69, 16, 16), Color.White);

                            if (suppliesShardium && suppliesFood && suppliesPower)
                                aMain.spriteBatch.Draw (Food, new Rectangle (iconX, iconY + 86, 16, 16), Color.White);
                        }

                        // For a disabled card, text is printed one line below dataPos for each
                        // building requirement flag the card carries, in place of the data text.
                        if (!Available)
                        {
                            if (TheCard.RequiresLab)
                                aMain.spriteBatch.DrawString(Fnt, "\n" + aMain.Strings.GetString("RequiresLab"), dataPos, Color.White);
                            if (TheCard.RequiresLFactory)
                                aMain.spriteBatch.DrawString(Fnt, "\n" + aMain.Strings.GetString("RequiresLFactory"), dataPos, Color.White);
                            if (TheCard.RequiresBarracks)
                                aMain.spriteBatch.DrawString(Fnt, "\n" + aMain.Strings.GetString("RequiresBarracks"), dataPos, Color.White);
                            if (TheCard.RequiresTurretCenter)
                                aMain.spriteBatch.DrawString(Fnt, "\n" + aMain.Strings.GetString("RequiresTurretCenter"), dataPos, Color.White);
                        }
                    }

                    // The card icon is drawn last in the batch, over the normal, lit, pressed or
                    // selected button texture.
                    if (CMxType >= 0 && TheCard.ElementType != CommandCardElementType.NoCommand && (object) BtnTexture != null)
                        aMain.spriteBatch.Draw (BtnTexture, BtnArea, Color.White);
                }

                aMain.spriteBatch.End();
            }

            //Marked Research/Unit
            aMain.spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
            foreach (CommandCardElement TheCard in CommandCard)
            {
                int CMnum;
                var CMx = 0;
                var CMy = 0;
                var CMw = 0;
                var CMh = 0;
                // For sqrCurrentFrame 19, the row is 2 and the column is 3, giving source (384,
                // 256, 128, 128).
                var CMframe = sqrCurrentFrame/8;
                int CMsourceX = (sqrCurrentFrame - CMframe*8)*128;
                CMframe *= 128;
                var CMSource = new Rectangle ( CMsourceX, CMframe, 128, 128);


                int CMxType = -1;
                if (TheCard.ElementType == CommandCardElementType.Unit)
                    CMxType = 0;

                if (TheCard.ElementType == CommandCardElementType.Ability)
                    CMxType = 1;

                if (TheCard.ElementType == CommandCardElementType.Research)
                    CMxType = 2;


                CMnum = CommandCard.IndexOf(TheCard);
                CMx = leftX + CMnum*(BtnW + Spacing);
                CMy = CoordY;
                CMw = BtnW;
                CMh = BtnW;


                if (CMxType >= 0 && TheCard.ElementType == CommandCardElementType.Unit)
                {
                    if (MarkedUnit.Length > 1)
                    {
                        if (TypeCollections.UnitTypes[TheCard.ElementIndex].Unit_Name == MarkedUnit)
                        {
                            // The highlight extends 48 pixels past each side of the button, so a
                            // 40-pixel button gets a 136-pixel square.
                            aMain.spriteBatch.Draw(SquareAnim, new Rectangle(CMx - 48, CMy - 48, CMw + 96, CMh + 96), CMSource, Color.White);
                        }
                    }
                }
                if (CMxType >= 0 && TheCard.ElementType == CommandCardElementType.Research)
                {
                    if (MarkedResearch.Length > 1)
                    {
                        if (TypeCollections.ResearchTypes[TheCard.ElementIndex - 100].Tech_Name == MarkedResearch)
                        {
                            aMain.spriteBatch.Draw(SquareAnim, new Rectangle(CMx - 48, CMy - 48, CMw + 96, CMh + 96), CMSource, Color.White);
                        }
                    }
                }
            }
            aMain.spriteBatch.End();

            // Closing reverses the opening: the borders shrink at 20, then the width at 25, and
            // once the width is under 20 the frame slides down at 5 until CoordY reaches viewH.
            if (CommandCard.Count == 0 || Appearing == false)
            {
                if (CoordY < viewH)
                {
                    if (BorderW > 0)
                        BorderW -= (int) (nTime*60*20);
                    if (BorderW < 0)
                        BorderW = 0;

                    if (BorderW == 0)
                    {
                        if (PanelW > 0)
                            PanelW -= (int) (nTime*60*25);
                        if (PanelW < 0)
                            PanelW = 0;

                        if (PanelW < 20)
                        {
                            if (CoordY < viewH)
                                CoordY += (int) (nTime*60*5);
                            if (CoordY > viewH)
                                CoordY = viewH;
                        }
                    }

                    aMain.spriteBatch.Begin( SpriteSortMode.Deferred, BlendState.AlphaBlend);

                    int PanelX = viewW/2 - PanelW/2;
                    int BorderX1 = viewW/2 - (cCardW + PanelTargetWPlus)/2 - 14;
                    int BorderX2 = viewW/2 + (cCardW + PanelTargetWPlus)/2 - 7;
                    
                    var SFSource = new Rectangle ( 0, 0, SideFrame[aMain.CurrentPlayer - 1].Width, SideFrame[aMain.CurrentPlayer - 1].Height);
                    var TBSource = new Rectangle ( 0, 0, TopBorder[aMain.CurrentPlayer - 1].Width, TopBorder[aMain.CurrentPlayer - 1].Height);

                    // Unlike the open pass, the background here has a fixed height of 56 pixels at
                    // the screen bottom.
                    aMain.spriteBatch.Draw (Panel, new Rectangle (PanelX, viewH - 56, PanelW, 56), Color.White);

                    aMain.spriteBatch.Draw (SideFrame[aMain.CurrentPlayer - 1], new Rectangle (BorderX1, CoordY - 16, 20, 171), Color.White);
                    aMain.spriteBatch.Draw (SideFrame[aMain.CurrentPlayer - 1], new Rectangle (BorderX2, CoordY - 16, 20, 171), SFSource, Color.White, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                    aMain.spriteBatch.Draw (TopLine, new Rectangle (BorderX1 + 10, CoordY - 14, PanelW, 10), Color.White);
                    aMain.spriteBatch.Draw (TopBorder[aMain.CurrentPlayer - 1], new Rectangle (BorderX1 + 2, CoordY - 18, BorderW, 20), Color.White);
                    aMain.spriteBatch.Draw (TopBorder[aMain.CurrentPlayer - 1], new Rectangle (BorderX2 - TooltipTxtW + (67 - BorderW), CoordY - 18, BorderW, 20), TBSource, Color.White, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);

                    // While closing, buttons show only their plain or off texture, with no icons,
                    // overlays or tooltips, and they move with CoordY.
                    foreach (CommandCardElement TheCard in CommandCard)
                    {
                        if (TheCard.ElementType != CommandCardElementType.NoCommand)
                        {
                            int Cnum = CommandCard.IndexOf(TheCard);
                            int Cx = leftX + Cnum*(BtnW + Spacing);
                            int Cy = CoordY;
                            int Cw = BtnW;
                            int Ch = BtnW;
                            var BtnArea = new Rectangle (Cx, Cy, Cw, Ch);

                            bool Available = true;
                            if (TheCard.RequiresBarracks && !aMain.GUI.HasBarracks) Available = false;
                            if (TheCard.RequiresLab && !aMain.GUI.HasLab) Available = false;
                            if (TheCard.RequiresLFactory && !aMain.GUI.HasLFactory) Available = false;
                            if (TheCard.RequiresTurretCenter && !aMain.GUI.HasTurretCenter) Available = false;

                            if (Available)
                                aMain.spriteBatch.Draw (Btn[aMain.CurrentPlayer - 1], BtnArea, Color.White);

                            if (Available == false)
                                aMain.spriteBatch.Draw (Btn_Off, BtnArea, Color.White);
                        }
                    }

                    aMain.spriteBatch.End();
                }
            }

            // Render is a separate public method rather than a Draw override, and it passes on to
            // base.Draw at its end.
            base.Draw(gameTime);
        }
    }
}
