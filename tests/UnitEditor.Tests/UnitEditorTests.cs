/*
 * Drives the script window and the unit editor through their real WinForms controls. xUnit builds
 * a new instance for each test, so every test gets a fresh EditorForm, opens the unit editor by
 * clicking its button, and finds it in Application.OpenForms. Dispose closes both forms again.
 * Private controls are reached by reflection on their field names, so renaming one of those fields
 * breaks the tests at run time, not at compile time. The tests cover the unit list, the stats and
 * requirements shown per unit, the digit-only key filter, edits to the requirement list, and Apply
 * writing the unit into the script.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// The script window and the unit editor as the program opens them (under Mono; needs a display).
// Hidden strings decode to their ids, so "1473106668" is the separator item and "Trooper1473106648"
// marks the Trooper's entry in the script.
public class UnitEditorTests : IDisposable
{
    private readonly EditorForm editor = new EditorForm();
    private readonly UnitEditorForm units;

    public UnitEditorTests()
    {
        this.editor.Show();
        Field<Button>(this.editor, "unitEditorButton").PerformClick();
        // Single throws unless exactly one unit editor is open, so a form left open by an earlier
        // test makes this constructor fail.
        this.units = Application.OpenForms.OfType<UnitEditorForm>().Single();
    }

    public void Dispose()
    {
        // Both forms are closed so that the next test's lookup finds only its own unit editor.
        this.units.Close();
        this.editor.Close();
    }

    private static T Field<T>(object form, string name)
    {
        // Only instance fields declared on the form's own runtime type are found; a wrong name
        // makes GetField return null, which fails as a NullReferenceException.
        return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
    }

    private T Get<T>(string name)
    {
        return Field<T>(this.units, name);
    }

    private void Choose(string unit)
    {
        this.Get<ComboBox>("unitCombo").SelectedItem = unit;
    }

    private string[] Stats()
    {
        // Boxes are read from statBox1 to statBox12 in order, so index 0 of the result is
        // statBox1.
        return Enumerable.Range(1, 12).Select(i => this.Get<TextBox>("statBox" + i).Text).ToArray();
    }

    private string[] Requirements()
    {
        return this.Get<ListBox>("requirementsList").Items.Cast<object>().Select(o => o.ToString()).ToArray();
    }

    [Fact]
    public void TheScriptWindowOpensTheUnitEditorOnTheCatalog()
    {
        Assert.StartsWith("-- Map script", this.editor.OutputBox.Text);
        ComboBox unitCombo = this.Get<ComboBox>("unitCombo");
        Assert.Equal(46, unitCombo.Items.Count);
        Assert.Equal("Manticore", unitCombo.Items[45]);
        ComboBox requirementCombo = this.Get<ComboBox>("requirementCombo");
        // Skip(5).Take(3) checks the sixth to eighth entries of the requirement list.
        Assert.Equal(new object[] { "Self_Destruct", "1473106668", "Auto_Cannon" }, requirementCombo.Items.Cast<object>().Skip(5).Take(3));
    }

    [Fact]
    public void ChoosingAUnitShowsItsStatsAndItsCommandCard()
    {
        this.Choose("Trooper");
        Assert.Equal(new[] { "65", "0", "1", "68", "0", "15", "35", "0", "0", "0", "0", "400" }, this.Stats());
        Assert.Equal(new[] { "Stop", "Hold_Position", "Attack" }, this.Requirements());
        // Which controls are enabled depends on the unit chosen: the Trooper leaves these on, and
        // Infantry_Barracks turns them off, as checked below.
        Assert.True(this.Get<TextBox>("statBox12").Enabled && this.Get<ListBox>("requirementsList").Enabled);

        this.Choose("Infantry_Barracks");
        Assert.Equal(new[] { "250", "3", "0", "575", "1", "25", "35", "0", "0", "0", "0", "0" }, this.Stats());
        Assert.Equal(new[] { "Self_Destruct", "1473106668", "Rally_Point", "Trooper", "Heavy_Trooper" }, this.Requirements());
        Assert.False(this.Get<TextBox>("statBox3").Enabled || this.Get<TextBox>("statBox12").Enabled || this.Get<ListBox>("requirementsList").Enabled);

        // Research entries are named from their id minus 100.
        this.Choose("Lab");
        Assert.Equal(new[] { "Trooper_Armor", "Trooper_Regen" }, this.Requirements().Skip(2).Take(2));
    }

    [Fact]
    public void StatBoxesTakeDigitsOnlyAndRequirementsAreAddedAndRemoved()
    {
        this.Choose("Trooper");
        // OnKeyPress is protected on Control, so it is invoked by reflection; this runs the box's
        // KeyPress handlers as a typed key would, and Handled set to true means the key is
        // rejected.
        MethodInfo onKeyPress = typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance);
        foreach (char key in new[] { 'a', '-', '5', '\b' })
        {
            KeyPressEventArgs press = new KeyPressEventArgs(key);
            onKeyPress.Invoke(this.Get<TextBox>("statBox1"), new object[] { press });
            // 'a' and '-' must be rejected, while '5' and backspace, which is a control character,
            // must pass.
            Assert.Equal(!char.IsDigit(key) && !char.IsControl(key), press.Handled);
        }

        this.Get<ComboBox>("requirementCombo").SelectedItem = "Auto_Cannon";
        this.Get<Button>("addRequirementButton").PerformClick();
        // Removing index 0 drops "Stop", leaving the Trooper's other two entries followed by the
        // newly added one.
        this.Get<ListBox>("requirementsList").SelectedIndex = 0;
        this.Get<Button>("removeRequirementButton").PerformClick();
        Assert.Equal(new[] { "Hold_Position", "Attack", "Auto_Cannon" }, this.Requirements());
    }

    [Fact]
    public void ApplyWritesTheUnitIntoTheScriptAndReplacesItsEntryAfterwards()
    {
        this.Choose("Trooper");
        this.Get<TextBox>("statBox4").Text = "90";
        ToolStripButton apply = this.Get<ToolStripButton>("applyButton");
        apply.PerformClick();
        string[] lines = this.editor.OutputBox.Lines;
        Assert.Equal("-- Map script: units overridden below.", lines[0]);
        // The requirement header, then the stats line (HP, armor, cost, ...), at character 39.
        Assert.StartsWith("1473106623Trooper147310664814731066043", lines[1]);
        Assert.Contains("14731065551473106615Trooper147310661514731065219014731065210147310652165", lines[1]);

        // A second Apply must replace the Trooper's entry rather than add another one, and it must
        // leave the script's own function line at index 2.
        apply.PerformClick();
        Assert.Single(this.editor.OutputBox.Lines, l => l.Contains("Trooper1473106648"));
        Assert.Equal("function Map_Started()", this.editor.OutputBox.Lines[2]);
    }
}
