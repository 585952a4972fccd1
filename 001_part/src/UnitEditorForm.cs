/*
 * Lets the user view and edit one unit type's stats and command-card entries, and keeps them as
 * text lines in the editor's OutputBox. Picking a unit in unitCombo loads values from
 * TypeCollections.UnitTypes. If the OutputBox already holds a matching line, those values are then
 * overridden by text parsed from that line and the one after it. The apply button builds a header
 * line and a stats line from the current controls, then either rewrites the matching OutputBox
 * lines or inserts both near the start of the text. The reader uses fixed character offsets that
 * match the layout the apply handler writes, so the two must change together.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Meridian___New_World.Engine.Elements;

/// <summary>
/// Keeps no unit data of its own: the selected unit is known only through unitCombo.SelectedIndex
/// and unitNameLabel.Text, which both the load and apply handlers read.
/// </summary>
public sealed class UnitEditorForm : System.Windows.Forms.Form
{
    /// <summary>
    /// Owning editor form whose OutputBox text is read when a unit is selected and rewritten on
    /// apply.
    /// </summary>
    private EditorForm editor;
    private System.ComponentModel.IContainer components;
    private TabControl tabControl;
    private TabPage unitsTab;
    private TabPage extraTab;
    private ComboBox unitCombo;
    private TextBox statBox1;
    private Label statLabel1;
    private SplitContainer splitContainer;
    private TextBox statBox2;
    private TextBox statBox3;
    private TextBox statBox4;
    private TextBox statBox6;
    private TextBox statBox5;
    private TextBox statBox7;
    private TextBox statBox12;
    private TextBox statBox10;
    private TextBox statBox9;
    private TextBox statBox8;
    private TextBox statBox11;
    private ListBox requirementsList;
    private Button addRequirementButton;
    private ComboBox requirementCombo;
    private Button removeRequirementButton;
    private ToolStrip toolStrip;
    private ToolStripButton applyButton;
    private ToolStripSeparator toolStripSeparator;
    private Label statLabel2;
    private Label statLabel3;
    private Label statLabel4;
    private Label statLabel5;
    private Label statLabel6;
    private Label statLabel7;
    private Label captionLabel;
    private Label statLabel12;
    private Label statLabel8;
    private Label statLabel10;
    private Label statLabel9;
    private Label statSuffixLabel;
    private Label statLabel11;
    private Label requirementsLabel;
    private Label unitNameLabel;
    /// <summary>
    /// Scroll positions last seen for each split panel; Panel_Paint compares against them to tell
    /// which panel moved.
    /// </summary>
    private Point lastPanel1Scroll;
    private Point lastPanel2Scroll;

    public UnitEditorForm(EditorForm sc)
    {
        this.lastPanel1Scroll = new System.Drawing.Point();
        this.lastPanel2Scroll = new System.Drawing.Point();
        this.editor = sc;
        // Must run before the loops below, because they fill combo boxes that InitializeComponent
        // creates.
        this.InitializeComponent();
        // Items are added in UnitTypes order, so the combo's SelectedIndex can index UnitTypes
        // directly when a unit is chosen.
        for (int index = 0; index < TypeCollections.UnitTypes.Length; ++index)
            this.unitCombo.Items.Add((object)TypeCollections.UnitTypes[index].Unit_Name);
        for (int index = 0; index < Enum.GetNames(typeof(TypeCollections.Ability_ID)).Length; ++index)
            this.requirementCombo.Items.Add((object)Enum.GetNames(typeof(TypeCollections.Ability_ID))[index]);
        // Sits between the ability names and the research names; it is the same string the load
        // handler lists for an Empty command-card slot, so a placeholder can be added back.
        this.requirementCombo.Items.Add((object)StringDecoder.LookupString(1473106668));
        for (int index = 0; index < Enum.GetNames(typeof(TypeCollections.Research_ID)).Length; ++index)
            this.requirementCombo.Items.Add((object)Enum.GetNames(typeof(TypeCollections.Research_ID))[index]);
        for (int index = 0; index < Enum.GetNames(typeof(TypeCollections.Unit_ID)).Length; ++index)
            this.requirementCombo.Items.Add((object)Enum.GetNames(typeof(TypeCollections.Unit_ID))[index]);
        // Both panels share one handler, which copies the scroll offset of whichever panel changed
        // onto the other.
        this.splitContainer.Panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.Panel_Paint);
        this.splitContainer.Panel2.Paint += new System.Windows.Forms.PaintEventHandler(this.Panel_Paint);
    }

    private void Panel_Paint(object sender, PaintEventArgs e)
    {
        if (this.splitContainer.Panel1.AutoScrollPosition != this.lastPanel1Scroll)
        {
            // AutoScrollPosition reads back negative offsets but takes positive ones when set,
            // hence the negation: Panel1 scrolled down 120 px reads (0,-120), and Panel2 is set to
            // (0,120).
            this.splitContainer.Panel2.AutoScrollPosition = new Point(-this.splitContainer.Panel1.AutoScrollPosition.X, -this.splitContainer.Panel1.AutoScrollPosition.Y);
            this.lastPanel1Scroll = this.splitContainer.Panel1.AutoScrollPosition;
        }
        else
        {
            // Returns when neither panel has moved since the last sync, which stops each
            // assignment from setting off another in a loop.
            if (!(this.splitContainer.Panel2.AutoScrollPosition != this.lastPanel2Scroll))
                return;
            this.splitContainer.Panel1.AutoScrollPosition = new Point(-this.splitContainer.Panel2.AutoScrollPosition.X, -this.splitContainer.Panel2.AutoScrollPosition.Y);
            this.lastPanel2Scroll = this.splitContainer.Panel2.AutoScrollPosition;
        }
    }

    private void NumericBox_KeyPress(object sender, KeyPressEventArgs e)
    {
        // Digits and control keys such as Backspace go through; every other key press is marked
        // handled so it never reaches the box.
        if (char.IsControl(e.KeyChar) || char.IsDigit(e.KeyChar))
            return;
        e.Handled = true;
    }

    private void UnitCombo_SelectedIndexChanged(object sender, EventArgs e)
    {
        this.unitNameLabel.Text = this.unitCombo.Items[this.unitCombo.SelectedIndex].ToString();
        // Search key made of the unit name plus a fixed suffix; ApplyButton_Click builds the same
        // key, so lines it writes are found here.
        string txtLookFor = this.unitNameLabel.Text + StringDecoder.LookupString(1473106648);
        bool flag = false;
        int id = 0;
        // id counts the lines before the first match; if nothing matches, flag stays false and id
        // is not used.
        foreach (string txtLine in this.editor.OutputBox.Lines)
        {
            // A line matches if it holds the key and either lacks a second marker string or the
            // unit has one particular name; ApplyButton_Click uses the same test, and the two must
            // stay identical.
            if (txtLine.Contains(txtLookFor) && (!txtLine.Contains(StringDecoder.LookupString(1473106627)) || this.unitNameLabel.Text == StringDecoder.LookupString(1473103374)))
            {
                flag = true;
                break;
            }
            ++id;
        }
        // Values from UnitTypes are shown first and stay in place when no OutputBox line matches.
        this.statBox1.Text = TypeCollections.UnitTypes[this.unitCombo.SelectedIndex].Cost.ToString();
        this.statBox2.Text = TypeCollections.UnitTypes[this.unitCombo.SelectedIndex].PowerReq.ToString();
        this.statBox3.Text = TypeCollections.UnitTypes[this.unitCombo.SelectedIndex].FoodReq.ToString();
        this.statBox4.Text = TypeCollections.UnitTypes[this.unitCombo.SelectedIndex].HP_Maximum.ToString();
        this.statBox5.Text = TypeCollections.UnitTypes[this.unitCombo.SelectedIndex].Armor.ToString();
        this.statBox6.Text = TypeCollections.UnitTypes[this.unitCombo.SelectedIndex].ProductionTime.ToString();
        this.statBox7.Text = TypeCollections.UnitTypes[this.unitCombo.SelectedIndex].ViewRange.ToString();
        this.statBox12.Text = TypeCollections.UnitTypes[this.unitCombo.SelectedIndex].MovementSpeed.ToString();
        // Re-enables the boxes before the check below so that a previous unit's greyed-out state
        // does not carry over.
        this.statLabel3.ForeColor = Color.Black;
        this.statLabel12.ForeColor = Color.Black;
        this.statBox3.Enabled = true;
        this.statBox12.Enabled = true;
        // For vehicles and buildings the two boxes are greyed and disabled, but their text is
        // still filled and still written on apply.
        if (TypeCollections.UnitTypes[this.unitCombo.SelectedIndex].Behavior == UnitBehavior.Vehicle || TypeCollections.UnitTypes[this.unitCombo.SelectedIndex].Behavior == UnitBehavior.Building)
        {
            this.statLabel3.ForeColor = Color.Gray;
            this.statBox3.Enabled = false;
            this.statLabel12.ForeColor = Color.Gray;
            this.statBox12.Enabled = false;
        }
        this.statBox8.Text = TypeCollections.UnitTypes[this.unitCombo.SelectedIndex].SupplyShardium.ToString();
        this.statBox9.Text = TypeCollections.UnitTypes[this.unitCombo.SelectedIndex].SupplyPower.ToString();
        this.statBox10.Text = TypeCollections.UnitTypes[this.unitCombo.SelectedIndex].SupplyFood.ToString();
        this.statBox11.Text = TypeCollections.UnitTypes[this.unitCombo.SelectedIndex].StorageAmount.ToString();
        this.requirementsList.Items.Clear();
        this.requirementsList.Enabled = true;
        this.requirementsLabel.ForeColor = Color.Black;
        this.addRequirementButton.Enabled = true;
        this.removeRequirementButton.Enabled = true;
        this.requirementCombo.Enabled = true;
        // Buildings, and units whose CommandCard is null, get the whole requirements section
        // disabled.
        if (TypeCollections.UnitTypes[this.unitCombo.SelectedIndex].Behavior == UnitBehavior.Building || TypeCollections.UnitTypes[this.unitCombo.SelectedIndex].CommandCard == null)
        {
            this.requirementsLabel.ForeColor = Color.Gray;
            this.requirementsList.Enabled = false;
            this.addRequirementButton.Enabled = false;
            this.removeRequirementButton.Enabled = false;
            this.requirementCombo.Enabled = false;
        }
        if (TypeCollections.UnitTypes[this.unitCombo.SelectedIndex].CommandCard != null)
        {
            // Each command-card element becomes one list entry by enum name. Ability and unit
            // elements use ElementIndex directly, while research elements are shifted by 100:
            // ElementIndex 103 gives the Research_ID name at position 3. An index outside an
            // enum's range adds nothing.
            for (int index1 = 0; index1 < TypeCollections.UnitTypes[this.unitCombo.SelectedIndex].CommandCard.Length; ++index1)
            {
                if (TypeCollections.UnitTypes[this.unitCombo.SelectedIndex].CommandCard[index1].ElementType == CommandCardElementType.Ability)
                {
                    for (int index2 = 0; index2 < Enum.GetNames(typeof(TypeCollections.Ability_ID)).Length; ++index2)
                    {
                        if (TypeCollections.UnitTypes[this.unitCombo.SelectedIndex].CommandCard[index1].ElementIndex == index2)
                            this.requirementsList.Items.Add((object)Enum.GetNames(typeof(TypeCollections.Ability_ID))[index2]);
                    }
                }
                if (TypeCollections.UnitTypes[this.unitCombo.SelectedIndex].CommandCard[index1].ElementType == CommandCardElementType.Empty)
                    this.requirementsList.Items.Add((object)StringDecoder.LookupString(1473106668));
                if (TypeCollections.UnitTypes[this.unitCombo.SelectedIndex].CommandCard[index1].ElementType == CommandCardElementType.Research)
                {
                    for (int index2 = 0; index2 < Enum.GetNames(typeof(TypeCollections.Research_ID)).Length; ++index2)
                    {
                        if (TypeCollections.UnitTypes[this.unitCombo.SelectedIndex].CommandCard[index1].ElementIndex - 100 == index2)
                            this.requirementsList.Items.Add((object)Enum.GetNames(typeof(TypeCollections.Research_ID))[index2]);
                    }
                }
                if (TypeCollections.UnitTypes[this.unitCombo.SelectedIndex].CommandCard[index1].ElementType == CommandCardElementType.Unit)
                {
                    for (int index2 = 0; index2 < Enum.GetNames(typeof(TypeCollections.Unit_ID)).Length; ++index2)
                    {
                        if (TypeCollections.UnitTypes[this.unitCombo.SelectedIndex].CommandCard[index1].ElementIndex == index2)
                            this.requirementsList.Items.Add((object)Enum.GetNames(typeof(TypeCollections.Unit_ID))[index2]);
                    }
                }
            }
        }
        // Without a matching line, the list and boxes keep what was loaded from UnitTypes.
        if (!flag)
            return;
        // Fixed offsets: skip the 6-character line prefix, then the name plus 14 characters to
        // reach the requirement count. All leading digits of that count are read.
        string str = this.editor.OutputBox.Lines[id].Remove(0, 6);
        string countText = str.Remove(0, this.unitNameLabel.Text.Length + 14);
        // Counts the leading digit characters: if countText starts "12" followed by a non-digit,
        // trimming leaves the rest, so digits is 2 and num becomes 12.
        int digits = countText.Length - countText.TrimStart("0123456789".ToCharArray()).Length;
        int num = Convert.ToInt32(countText.Remove(digits));
        // Skips past the header and the first entry prefix (name + 17 + count digits + name + 11)
        // so the string starts at the first requirement's text. This relies on the exact layout
        // that ApplyButton_Click writes.
        str = str.Remove(0, this.unitNameLabel.Text.Length + 17 + digits + this.unitNameLabel.Text.Length + 11);
        string[] strArray = new string[num];
        // Cleared again so that the saved entries replace the ones taken from the command card.
        this.requirementsList.Items.Clear();
        for (int index = 0; index < num; ++index)
        {
            // Entry text runs up to the next quote; SubstringBefore returns an empty string if the
            // text starts with a quote or has none.
            strArray[index] = UnitEditorForm.SubstringBefore(str, '"');
            try
            {
                // Each entry is its text plus 3 quote/separator characters plus the name, 10
                // more and the digits of the next index. On the last entry the string can be
                // shorter than that, and Remove would throw, so the exception is swallowed.
                str = str.Remove(0, strArray[index].Length + 3 + this.unitNameLabel.Text.Length + 10 + (index + 1).ToString().Length);
            }
            catch
            {
            }
            this.requirementsList.Items.Add((object)strArray[index]);
        }
        // The stats line comes directly after the header line. Past a 24-character prefix and the
        // name plus 3 characters, it holds comma-separated values in the order ApplyButton_Click
        // writes them: box 4, 5, 1, 2, 3, then 6 to 12.
        string[] values = this.editor.OutputBox.Lines[id + 1].Remove(0, 24).Remove(0, this.unitNameLabel.Text.Length + 3).Split(',');
        this.statBox4.Text = values[0].Trim();
        this.statBox5.Text = values[1].Trim();
        this.statBox1.Text = values[2].Trim();
        this.statBox2.Text = values[3].Trim();
        this.statBox3.Text = values[4].Trim();
        this.statBox6.Text = values[5].Trim();
        this.statBox7.Text = values[6].Trim();
        this.statBox8.Text = values[7].Trim();
        this.statBox9.Text = values[8].Trim();
        this.statBox10.Text = values[9].Trim();
        this.statBox11.Text = values[10].Trim();
        this.statBox12.Text = values[11].Trim();
    }

    private void AddRequirementButton_Click(object sender, System.EventArgs e)
    {
        try
        {
            // Duplicates are allowed. With nothing selected, SelectedItem is null, so ToString
            // throws and the catch leaves the list unchanged.
            this.requirementsList.Items.Add((object)this.requirementCombo.SelectedItem.ToString());
        }
        catch
        {
        }
    }

    private void RemoveRequirementButton_Click(object sender, System.EventArgs e)
    {
        try
        {
            // With no selection, SelectedIndex is -1, so RemoveAt throws and the catch leaves the
            // list as it is.
            this.requirementsList.Items.RemoveAt(this.requirementsList.SelectedIndex);
        }
        catch
        {
        }
    }

    /// <summary>
    /// Returns the text before the first d, or an empty string when d is absent or is the first
    /// character; for example "abc\"x" gives "abc".
    /// </summary>
    public static string SubstringBefore(string st, char d)
    {
        int length = st.IndexOf(d);
        if (length > 0)
            return st.Substring(0, length);
        return string.Empty;
    }

    private void ApplyButton_Click(object sender, EventArgs e)
    {
        string delimStr = StringDecoder.LookupString(1473106615);
        // Must match the key and the marker test used in UnitCombo_SelectedIndexChanged, or saved
        // lines will not be found again.
        string txtLookFor = this.unitNameLabel.Text + StringDecoder.LookupString(1473106648);
        // The header line carries the requirement count, which UnitEditorForm_SelectedIndexChanged
        // reads back from its leading digits.
        string str1 = StringDecoder.LookupString(1473106623) + txtLookFor + StringDecoder.LookupString(1473106604) + this.requirementsList.Items.Count.ToString() + StringDecoder.LookupString(1473106589);
        // Each entry carries its index; the reader skips those digits through its (index +
        // 1).ToString().Length term.
        for (int index = 0; index < this.requirementsList.Items.Count; ++index)
            str1 = str1 + txtLookFor + StringDecoder.LookupString(1473106567) + index.ToString() + StringDecoder.LookupString(1473106575) + delimStr + this.requirementsList.Items[index] + delimStr + StringDecoder.LookupString(1473106546);
        // The order of boxes here sets the order in which UnitCombo_SelectedIndexChanged reads
        // values back from the stats line.
        string txtLine = StringDecoder.LookupString(1473106555) + delimStr + this.unitNameLabel.Text + delimStr + StringDecoder.LookupString(1473106521) + this.statBox4.Text + StringDecoder.LookupString(1473106521) + this.statBox5.Text + StringDecoder.LookupString(1473106521) + this.statBox1.Text + StringDecoder.LookupString(1473106521) + this.statBox2.Text + StringDecoder.LookupString(1473106521) + this.statBox3.Text + StringDecoder.LookupString(1473106521) + this.statBox6.Text + StringDecoder.LookupString(1473106521) + this.statBox7.Text + StringDecoder.LookupString(1473106521) + this.statBox8.Text + StringDecoder.LookupString(1473106521) + this.statBox9.Text + StringDecoder.LookupString(1473106521) + this.statBox10.Text + StringDecoder.LookupString(1473106521) + this.statBox11.Text + StringDecoder.LookupString(1473106521) + this.statBox12.Text + StringDecoder.LookupString(1473106521) + txtLookFor + StringDecoder.LookupString(1473106498);
        int num2 = this.editor.OutputBox.GetLineFromCharIndex(this.editor.OutputBox.Find(txtLookFor));
        bool flag = false;
        if (num2 > 0)
        {
            string[] lines1 = this.editor.OutputBox.Lines;
            for (int index = 0; index < lines1.Length; ++index)
            {
                bool lookup = false;
                if (lines1[index].Contains(txtLookFor) && (!lines1[index].Contains(StringDecoder.LookupString(1473106627)) || this.unitNameLabel.Text == StringDecoder.LookupString(1473103374)))
                    lookup = true;
                // Checked before the block below sets flag, so the first matching line becomes the
                // header and only later matching lines get the stats line. With the two checks the
                // other way round, the first match would be overwritten twice.
                if (lookup && flag)
                    lines1[index] = txtLine;
                if (lookup && !flag)
                {
                    lines1[index] = str1;
                    flag = true;
                }
            }
            // The whole edited array is assigned back, which replaces the OutputBox text in one
            // step.
            this.editor.OutputBox.Lines = lines1;
        }
        if (flag)
            return;
        // With no match, the header and stats lines are inserted at character 39, each followed by
        // a separator string. String.Insert throws if the text is shorter than 39 characters.
        this.editor.OutputBox.Text = this.editor.OutputBox.Text.Insert(39, str1 + StringDecoder.LookupString(1473106507) + txtLine + StringDecoder.LookupString(1473106507));
    }

    protected override void Dispose(bool disposing)
    {
        // Disposes the container only when it exists and disposal comes from code rather than a
        // finalizer.
        if (disposing && this.components != null)
            this.components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Labels go in Panel1 and the matching boxes in Panel2 at the same Y positions, so the synced
    /// scrolling keeps each label beside its box. The stat boxes share NumericBox_KeyPress, and the
    /// combo, buttons and apply button are wired to the handlers above.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UnitEditorForm));
        this.tabControl = new System.Windows.Forms.TabControl();
        this.unitsTab = new System.Windows.Forms.TabPage();
        this.splitContainer = new System.Windows.Forms.SplitContainer();
        this.requirementsLabel = new System.Windows.Forms.Label();
        this.statLabel11 = new System.Windows.Forms.Label();
        this.statLabel10 = new System.Windows.Forms.Label();
        this.statLabel9 = new System.Windows.Forms.Label();
        this.statLabel8 = new System.Windows.Forms.Label();
        this.statLabel12 = new System.Windows.Forms.Label();
        this.captionLabel = new System.Windows.Forms.Label();
        this.statLabel7 = new System.Windows.Forms.Label();
        this.statLabel6 = new System.Windows.Forms.Label();
        this.statLabel5 = new System.Windows.Forms.Label();
        this.statLabel4 = new System.Windows.Forms.Label();
        this.statLabel3 = new System.Windows.Forms.Label();
        this.statLabel2 = new System.Windows.Forms.Label();
        this.statLabel1 = new System.Windows.Forms.Label();
        this.removeRequirementButton = new System.Windows.Forms.Button();
        this.addRequirementButton = new System.Windows.Forms.Button();
        this.requirementCombo = new System.Windows.Forms.ComboBox();
        this.requirementsList = new System.Windows.Forms.ListBox();
        this.statBox11 = new System.Windows.Forms.TextBox();
        this.statSuffixLabel = new System.Windows.Forms.Label();
        this.statBox10 = new System.Windows.Forms.TextBox();
        this.statBox9 = new System.Windows.Forms.TextBox();
        this.statBox8 = new System.Windows.Forms.TextBox();
        this.statBox12 = new System.Windows.Forms.TextBox();
        this.unitNameLabel = new System.Windows.Forms.Label();
        this.statBox7 = new System.Windows.Forms.TextBox();
        this.statBox6 = new System.Windows.Forms.TextBox();
        this.statBox5 = new System.Windows.Forms.TextBox();
        this.statBox4 = new System.Windows.Forms.TextBox();
        this.statBox3 = new System.Windows.Forms.TextBox();
        this.statBox2 = new System.Windows.Forms.TextBox();
        this.statBox1 = new System.Windows.Forms.TextBox();
        this.unitCombo = new System.Windows.Forms.ComboBox();
        this.extraTab = new System.Windows.Forms.TabPage();
        this.toolStrip = new System.Windows.Forms.ToolStrip();
        this.applyButton = new System.Windows.Forms.ToolStripButton();
        this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
        this.tabControl.SuspendLayout();
        this.unitsTab.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)this.splitContainer).BeginInit();
        this.splitContainer.Panel1.SuspendLayout();
        this.splitContainer.Panel2.SuspendLayout();
        this.splitContainer.SuspendLayout();
        this.toolStrip.SuspendLayout();
        this.SuspendLayout();
        this.tabControl.Controls.Add((Control)this.unitsTab);
        this.tabControl.Controls.Add((Control)this.extraTab);
        this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
        this.tabControl.HotTrack = true;
        this.tabControl.Location = new System.Drawing.Point(0, 25);
        this.tabControl.Name = StringDecoder.LookupString(1473106483);
        this.tabControl.SelectedIndex = 0;
        this.tabControl.Size = new System.Drawing.Size(916, 633);
        this.tabControl.TabIndex = 0;
        this.unitsTab.Controls.Add((Control)this.splitContainer);
        this.unitsTab.Controls.Add((Control)this.unitCombo);
        this.unitsTab.Location = new System.Drawing.Point(4, 22);
        this.unitsTab.Name = StringDecoder.LookupString(1473106477);
        this.unitsTab.Padding = new System.Windows.Forms.Padding(3);
        this.unitsTab.Size = new System.Drawing.Size(908, 607);
        this.unitsTab.TabIndex = 0;
        this.unitsTab.Text = StringDecoder.LookupString(1473106460);
        this.unitsTab.UseVisualStyleBackColor = true;
        this.splitContainer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
        this.splitContainer.IsSplitterFixed = true;
        this.splitContainer.Location = new System.Drawing.Point(3, 24);
        this.splitContainer.Name = StringDecoder.LookupString(1473106432);
        this.splitContainer.Panel1.AutoScroll = true;
        this.splitContainer.Panel1.Controls.Add((Control)this.requirementsLabel);
        this.splitContainer.Panel1.Controls.Add((Control)this.statLabel11);
        this.splitContainer.Panel1.Controls.Add((Control)this.statLabel10);
        this.splitContainer.Panel1.Controls.Add((Control)this.statLabel9);
        this.splitContainer.Panel1.Controls.Add((Control)this.statLabel8);
        this.splitContainer.Panel1.Controls.Add((Control)this.statLabel12);
        this.splitContainer.Panel1.Controls.Add((Control)this.captionLabel);
        this.splitContainer.Panel1.Controls.Add((Control)this.statLabel7);
        this.splitContainer.Panel1.Controls.Add((Control)this.statLabel6);
        this.splitContainer.Panel1.Controls.Add((Control)this.statLabel5);
        this.splitContainer.Panel1.Controls.Add((Control)this.statLabel4);
        this.splitContainer.Panel1.Controls.Add((Control)this.statLabel3);
        this.splitContainer.Panel1.Controls.Add((Control)this.statLabel2);
        this.splitContainer.Panel1.Controls.Add((Control)this.statLabel1);
        this.splitContainer.Panel2.AutoScroll = true;
        this.splitContainer.Panel2.Controls.Add((Control)this.removeRequirementButton);
        this.splitContainer.Panel2.Controls.Add((Control)this.addRequirementButton);
        this.splitContainer.Panel2.Controls.Add((Control)this.requirementCombo);
        this.splitContainer.Panel2.Controls.Add((Control)this.requirementsList);
        this.splitContainer.Panel2.Controls.Add((Control)this.statBox11);
        this.splitContainer.Panel2.Controls.Add((Control)this.statSuffixLabel);
        this.splitContainer.Panel2.Controls.Add((Control)this.statBox10);
        this.splitContainer.Panel2.Controls.Add((Control)this.statBox9);
        this.splitContainer.Panel2.Controls.Add((Control)this.statBox8);
        this.splitContainer.Panel2.Controls.Add((Control)this.statBox12);
        this.splitContainer.Panel2.Controls.Add((Control)this.unitNameLabel);
        this.splitContainer.Panel2.Controls.Add((Control)this.statBox7);
        this.splitContainer.Panel2.Controls.Add((Control)this.statBox6);
        this.splitContainer.Panel2.Controls.Add((Control)this.statBox5);
        this.splitContainer.Panel2.Controls.Add((Control)this.statBox4);
        this.splitContainer.Panel2.Controls.Add((Control)this.statBox3);
        this.splitContainer.Panel2.Controls.Add((Control)this.statBox2);
        this.splitContainer.Panel2.Controls.Add((Control)this.statBox1);
        this.splitContainer.Size = new System.Drawing.Size(902, 580);
        this.splitContainer.SplitterDistance = 365;
        this.splitContainer.TabIndex = 3;
        this.requirementsLabel.AutoSize = true;
        this.requirementsLabel.Font = new System.Drawing.Font(StringDecoder.LookupString(1473087212), 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
        this.requirementsLabel.Location = new System.Drawing.Point(5, 371);
        this.requirementsLabel.Name = StringDecoder.LookupString(1473106942);
        this.requirementsLabel.Size = new System.Drawing.Size(116, 16);
        this.requirementsLabel.TabIndex = 18;
        this.requirementsLabel.Text = StringDecoder.LookupString(1473106924);
        this.statLabel11.AutoSize = true;
        this.statLabel11.Font = new System.Drawing.Font(StringDecoder.LookupString(1473087212), 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
        this.statLabel11.Location = new System.Drawing.Point(5, 317);
        this.statLabel11.Name = StringDecoder.LookupString(1473106904);
        this.statLabel11.Size = new System.Drawing.Size(197, 16);
        this.statLabel11.TabIndex = 16;
        this.statLabel11.Text = StringDecoder.LookupString(1473106894);
        this.statLabel10.AutoSize = true;
        this.statLabel10.Font = new System.Drawing.Font(StringDecoder.LookupString(1473087212), 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
        this.statLabel10.Location = new System.Drawing.Point(5, 289);
        this.statLabel10.Name = StringDecoder.LookupString(1473106863);
        this.statLabel10.Size = new System.Drawing.Size(109, 16);
        this.statLabel10.TabIndex = 15;
        this.statLabel10.Text = StringDecoder.LookupString(1473106845);
        this.statLabel9.AutoSize = true;
        this.statLabel9.Font = new System.Drawing.Font(StringDecoder.LookupString(1473087212), 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
        this.statLabel9.Location = new System.Drawing.Point(5, 261);
        this.statLabel9.Name = StringDecoder.LookupString(1473106826);
        this.statLabel9.Size = new System.Drawing.Size(120, 16);
        this.statLabel9.TabIndex = 14;
        this.statLabel9.Text = StringDecoder.LookupString(1473106808);
        this.statLabel8.AutoSize = true;
        this.statLabel8.Font = new System.Drawing.Font(StringDecoder.LookupString(1473087212), 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
        this.statLabel8.Location = new System.Drawing.Point(5, 233);
        this.statLabel8.Name = StringDecoder.LookupString(1473106774);
        this.statLabel8.Size = new System.Drawing.Size(238, 16);
        this.statLabel8.TabIndex = 13;
        this.statLabel8.Text = StringDecoder.LookupString(1473106756);
        this.statLabel12.AutoSize = true;
        this.statLabel12.Font = new System.Drawing.Font(StringDecoder.LookupString(1473087212), 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
        this.statLabel12.Location = new System.Drawing.Point(5, 345);
        this.statLabel12.Name = StringDecoder.LookupString(1473106723);
        this.statLabel12.Size = new System.Drawing.Size(295, 16);
        this.statLabel12.TabIndex = 12;
        this.statLabel12.Text = StringDecoder.LookupString(1473106705);
        this.captionLabel.AutoSize = true;
        this.captionLabel.Font = new System.Drawing.Font(StringDecoder.LookupString(1473087212), 15.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
        this.captionLabel.Location = new System.Drawing.Point(3, 12);
        this.captionLabel.Name = StringDecoder.LookupString(1473106146);
        this.captionLabel.Size = new System.Drawing.Size(54, 25);
        this.captionLabel.TabIndex = 11;
        this.captionLabel.Text = StringDecoder.LookupString(1473106135);
        this.statLabel7.AutoSize = true;
        this.statLabel7.Font = new System.Drawing.Font(StringDecoder.LookupString(1473087212), 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
        this.statLabel7.Location = new System.Drawing.Point(5, 205);
        this.statLabel7.Name = StringDecoder.LookupString(1473106138);
        this.statLabel7.Size = new System.Drawing.Size(132, 16);
        this.statLabel7.TabIndex = 10;
        this.statLabel7.Text = StringDecoder.LookupString(1473106127);
        this.statLabel6.AutoSize = true;
        this.statLabel6.Font = new System.Drawing.Font(StringDecoder.LookupString(1473087212), 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
        this.statLabel6.Location = new System.Drawing.Point(5, 177);
        this.statLabel6.Name = StringDecoder.LookupString(1473106081);
        this.statLabel6.Size = new System.Drawing.Size(158, 16);
        this.statLabel6.TabIndex = 9;
        this.statLabel6.Text = StringDecoder.LookupString(1473106070);
        this.statLabel5.AutoSize = true;
        this.statLabel5.Font = new System.Drawing.Font(StringDecoder.LookupString(1473087212), 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
        this.statLabel5.Location = new System.Drawing.Point(5, 151);
        this.statLabel5.Name = StringDecoder.LookupString(1473106059);
        this.statLabel5.Size = new System.Drawing.Size(53, 16);
        this.statLabel5.TabIndex = 8;
        this.statLabel5.Text = StringDecoder.LookupString(1473106040);
        this.statLabel4.AutoSize = true;
        this.statLabel4.Font = new System.Drawing.Font(StringDecoder.LookupString(1473087212), 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
        this.statLabel4.Location = new System.Drawing.Point(5, 125);
        this.statLabel4.Name = StringDecoder.LookupString(1473106029);
        this.statLabel4.Size = new System.Drawing.Size(78, 16);
        this.statLabel4.TabIndex = 7;
        this.statLabel4.Text = StringDecoder.LookupString(1473106002);
        this.statLabel3.AutoSize = true;
        this.statLabel3.Font = new System.Drawing.Font(StringDecoder.LookupString(1473087212), 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
        this.statLabel3.Location = new System.Drawing.Point(5, 99);
        this.statLabel3.Name = StringDecoder.LookupString(1473105996);
        this.statLabel3.Size = new System.Drawing.Size(139, 16);
        this.statLabel3.TabIndex = 6;
        this.statLabel3.Text = StringDecoder.LookupString(1473105969);
        this.statLabel2.AutoSize = true;
        this.statLabel2.Font = new System.Drawing.Font(StringDecoder.LookupString(1473087212), 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
        this.statLabel2.Location = new System.Drawing.Point(5, 72);
        this.statLabel2.Name = StringDecoder.LookupString(1473105208);
        this.statLabel2.Size = new System.Drawing.Size(141, 16);
        this.statLabel2.TabIndex = 5;
        this.statLabel2.Text = StringDecoder.LookupString(1473105961);
        this.statLabel1.AutoSize = true;
        this.statLabel1.Font = new System.Drawing.Font(StringDecoder.LookupString(1473087212), 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
        this.statLabel1.Location = new System.Drawing.Point(5, 46);
        this.statLabel1.Name = StringDecoder.LookupString(1473105854);
        this.statLabel1.Size = new System.Drawing.Size(110, 16);
        this.statLabel1.TabIndex = 1;
        this.statLabel1.Text = StringDecoder.LookupString(1473105922);
        this.removeRequirementButton.Location = new System.Drawing.Point(311, 470);
        this.removeRequirementButton.Name = StringDecoder.LookupString(1473103784);
        this.removeRequirementButton.Size = new System.Drawing.Size(62, 23);
        this.removeRequirementButton.TabIndex = 22;
        this.removeRequirementButton.Text = StringDecoder.LookupString(1473106431);
        this.removeRequirementButton.UseVisualStyleBackColor = true;
        this.removeRequirementButton.Click += (new System.EventHandler(this.RemoveRequirementButton_Click));
        this.addRequirementButton.Location = new System.Drawing.Point(186, 470);
        this.addRequirementButton.Name = StringDecoder.LookupString(1473102929);
        this.addRequirementButton.Size = new System.Drawing.Size(119, 23);
        this.addRequirementButton.TabIndex = 21;
        this.addRequirementButton.Text = StringDecoder.LookupString(1473106412);
        this.addRequirementButton.UseVisualStyleBackColor = true;
        this.addRequirementButton.Click += (new System.EventHandler(this.AddRequirementButton_Click));
        this.requirementCombo.FormattingEnabled = true;
        this.requirementCombo.Location = new System.Drawing.Point(3, 472);
        this.requirementCombo.Name = StringDecoder.LookupString(1473103800);
        this.requirementCombo.Size = new System.Drawing.Size(177, 21);
        this.requirementCombo.TabIndex = 20;
        this.requirementsList.FormattingEnabled = true;
        this.requirementsList.Location = new System.Drawing.Point(3, 371);
        this.requirementsList.Name = StringDecoder.LookupString(1473106374);
        this.requirementsList.Size = new System.Drawing.Size(368, 95);
        this.requirementsList.TabIndex = 19;
        this.statBox11.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.statBox11.Font = new System.Drawing.Font(StringDecoder.LookupString(1473087212), 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
        this.statBox11.Location = new System.Drawing.Point(3, 315);
        this.statBox11.Name = StringDecoder.LookupString(1473106355);
        this.statBox11.Size = new System.Drawing.Size(368, 22);
        this.statBox11.TabIndex = 17;
        this.statBox11.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        this.statBox11.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumericBox_KeyPress);
        this.statSuffixLabel.AutoSize = true;
        this.statSuffixLabel.Font = new System.Drawing.Font(StringDecoder.LookupString(1473087212), 9.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
        this.statSuffixLabel.Location = new System.Drawing.Point(285, 233);
        this.statSuffixLabel.Name = StringDecoder.LookupString(1473106345);
        this.statSuffixLabel.Size = new System.Drawing.Size(88, 16);
        this.statSuffixLabel.TabIndex = 16;
        this.statSuffixLabel.Text = StringDecoder.LookupString(1473106335);
        this.statBox10.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.statBox10.Font = new System.Drawing.Font(StringDecoder.LookupString(1473087212), 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
        this.statBox10.Location = new System.Drawing.Point(3, 287);
        this.statBox10.Name = StringDecoder.LookupString(1473106313);
        this.statBox10.Size = new System.Drawing.Size(368, 22);
        this.statBox10.TabIndex = 16;
        this.statBox10.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        this.statBox10.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumericBox_KeyPress);
        this.statBox9.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.statBox9.Font = new System.Drawing.Font(StringDecoder.LookupString(1473087212), 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
        this.statBox9.Location = new System.Drawing.Point(3, 259);
        this.statBox9.Name = StringDecoder.LookupString(1473106277);
        this.statBox9.Size = new System.Drawing.Size(368, 22);
        this.statBox9.TabIndex = 15;
        this.statBox9.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        this.statBox9.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumericBox_KeyPress);
        this.statBox8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.statBox8.Font = new System.Drawing.Font(StringDecoder.LookupString(1473087212), 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
        this.statBox8.Location = new System.Drawing.Point(3, 231);
        this.statBox8.Name = StringDecoder.LookupString(1473106258);
        this.statBox8.Size = new System.Drawing.Size(274, 22);
        this.statBox8.TabIndex = 14;
        this.statBox8.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        this.statBox8.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumericBox_KeyPress);
        this.statBox12.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.statBox12.Font = new System.Drawing.Font(StringDecoder.LookupString(1473087212), 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
        this.statBox12.Location = new System.Drawing.Point(3, 343);
        this.statBox12.Name = StringDecoder.LookupString(1473106255);
        this.statBox12.Size = new System.Drawing.Size(368, 22);
        this.statBox12.TabIndex = 13;
        this.statBox12.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        this.statBox12.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumericBox_KeyPress);
        this.unitNameLabel.AutoSize = true;
        this.unitNameLabel.Font = new System.Drawing.Font(StringDecoder.LookupString(1473087212), 15.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
        this.unitNameLabel.Location = new System.Drawing.Point(3, 12);
        this.unitNameLabel.Name = StringDecoder.LookupString(1473106234);
        this.unitNameLabel.Size = new System.Drawing.Size(177, 25);
        this.unitNameLabel.TabIndex = 12;
        this.unitNameLabel.Text = StringDecoder.LookupString(1473106223);
        this.statBox7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.statBox7.Font = new System.Drawing.Font(StringDecoder.LookupString(1473087212), 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
        this.statBox7.Location = new System.Drawing.Point(3, 203);
        this.statBox7.Name = StringDecoder.LookupString(1473106181);
        this.statBox7.Size = new System.Drawing.Size(368, 22);
        this.statBox7.TabIndex = 8;
        this.statBox7.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        this.statBox7.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumericBox_KeyPress);
        this.statBox6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.statBox6.Font = new System.Drawing.Font(StringDecoder.LookupString(1473087212), 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
        this.statBox6.Location = new System.Drawing.Point(3, 177);
        this.statBox6.Name = StringDecoder.LookupString(1473107696);
        this.statBox6.Size = new System.Drawing.Size(368, 22);
        this.statBox6.TabIndex = 7;
        this.statBox6.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        this.statBox6.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumericBox_KeyPress);
        this.statBox5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.statBox5.Font = new System.Drawing.Font(StringDecoder.LookupString(1473087212), 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
        this.statBox5.Location = new System.Drawing.Point(3, 151);
        this.statBox5.Name = StringDecoder.LookupString(1473107692);
        this.statBox5.Size = new System.Drawing.Size(368, 22);
        this.statBox5.TabIndex = 6;
        this.statBox5.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        this.statBox5.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumericBox_KeyPress);
        this.statBox4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.statBox4.Font = new System.Drawing.Font(StringDecoder.LookupString(1473087212), 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
        this.statBox4.Location = new System.Drawing.Point(3, 125);
        this.statBox4.Name = StringDecoder.LookupString(1473107667);
        this.statBox4.Size = new System.Drawing.Size(368, 22);
        this.statBox4.TabIndex = 5;
        this.statBox4.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        this.statBox4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumericBox_KeyPress);
        this.statBox3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.statBox3.Font = new System.Drawing.Font(StringDecoder.LookupString(1473087212), 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
        this.statBox3.Location = new System.Drawing.Point(3, 99);
        this.statBox3.Name = StringDecoder.LookupString(1473107655);
        this.statBox3.Size = new System.Drawing.Size(368, 22);
        this.statBox3.TabIndex = 4;
        this.statBox3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        this.statBox3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumericBox_KeyPress);
        this.statBox2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.statBox2.Font = new System.Drawing.Font(StringDecoder.LookupString(1473087212), 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
        this.statBox2.Location = new System.Drawing.Point(3, 72);
        this.statBox2.Name = StringDecoder.LookupString(1473107633);
        this.statBox2.Size = new System.Drawing.Size(368, 22);
        this.statBox2.TabIndex = 3;
        this.statBox2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        this.statBox2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumericBox_KeyPress);
        this.statBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.statBox1.Font = new System.Drawing.Font(StringDecoder.LookupString(1473087212), 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
        this.statBox1.Location = new System.Drawing.Point(3, 46);
        this.statBox1.Name = StringDecoder.LookupString(1473107628);
        this.statBox1.Size = new System.Drawing.Size(368, 22);
        this.statBox1.TabIndex = 2;
        this.statBox1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        this.statBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.NumericBox_KeyPress);
        this.unitCombo.Dock = System.Windows.Forms.DockStyle.Top;
        this.unitCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.unitCombo.FormattingEnabled = true;
        this.unitCombo.Location = new System.Drawing.Point(3, 3);
        this.unitCombo.Name = StringDecoder.LookupString(1473107610);
        this.unitCombo.Size = new System.Drawing.Size(902, 21);
        this.unitCombo.TabIndex = 0;
        this.unitCombo.SelectedIndexChanged += new System.EventHandler(this.UnitCombo_SelectedIndexChanged);
        this.extraTab.Location = new System.Drawing.Point(4, 22);
        this.extraTab.Name = StringDecoder.LookupString(1473107593);
        this.extraTab.Padding = new System.Windows.Forms.Padding(3);
        this.extraTab.Size = new System.Drawing.Size(908, 607);
        this.extraTab.TabIndex = 1;
        this.extraTab.Text = StringDecoder.LookupString(1473107576);
        this.extraTab.UseVisualStyleBackColor = true;
        this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[2]
        {
            (ToolStripItem)this.applyButton,
            (ToolStripItem)this.toolStripSeparator
        });
        this.toolStrip.Location = new System.Drawing.Point(0, 0);
        this.toolStrip.Name = StringDecoder.LookupString(1473104772);
        this.toolStrip.Size = new System.Drawing.Size(916, 25);
        this.toolStrip.TabIndex = 2;
        this.toolStrip.Text = StringDecoder.LookupString(1473104772);
        this.applyButton.AutoToolTip = false;
        this.applyButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
        this.applyButton.Image = (Image)resources.GetObject(StringDecoder.LookupString(1473104297));
        this.applyButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.applyButton.Name = StringDecoder.LookupString(1473104270);
        this.applyButton.Size = new System.Drawing.Size(81, 22);
        this.applyButton.Text = StringDecoder.LookupString(1473107566);
        this.applyButton.ToolTipText = StringDecoder.LookupString(1473107547);
        this.applyButton.Click += new System.EventHandler(this.ApplyButton_Click);
        this.toolStripSeparator.Name = StringDecoder.LookupString(1473085835);
        this.toolStripSeparator.Size = new System.Drawing.Size(6, 25);
        this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(916, 658);
        this.Controls.Add((Control)this.tabControl);
        this.Controls.Add((Control)this.toolStrip);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = StringDecoder.LookupString(1473107473);
        this.Text = StringDecoder.LookupString(1473107459);
        this.tabControl.ResumeLayout(false);
        this.unitsTab.ResumeLayout(false);
        this.splitContainer.Panel1.ResumeLayout(false);
        this.splitContainer.Panel1.PerformLayout();
        this.splitContainer.Panel2.ResumeLayout(false);
        this.splitContainer.Panel2.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)this.splitContainer).EndInit();
        this.splitContainer.ResumeLayout(false);
        this.toolStrip.ResumeLayout(false);
        this.toolStrip.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
