using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The script window. OutputBox holds the map script text; the Unit Editor button opens
/// UnitEditorForm on it, which reads unit entries from that text and writes them back (Apply
/// inserts a new entry at character 39, so the first line here is 38 characters long).
/// </summary>
public sealed class EditorForm : System.Windows.Forms.Form
{
    public RichTextBox OutputBox;
    private Button unitEditorButton;

    public EditorForm()
    {
        this.OutputBox = new System.Windows.Forms.RichTextBox();
        this.OutputBox.Dock = System.Windows.Forms.DockStyle.Fill;
        this.OutputBox.Text = "-- Map script: units overridden below.\n\nfunction Map_Started()\nend\n\nfunction Update()\nend\n";
        this.unitEditorButton = new System.Windows.Forms.Button();
        this.unitEditorButton.Dock = System.Windows.Forms.DockStyle.Top;
        this.unitEditorButton.Text = "Unit Editor";
        this.unitEditorButton.Click += new System.EventHandler(this.UnitEditorButton_Click);
        this.ClientSize = new System.Drawing.Size(640, 480);
        this.Controls.Add((Control)this.OutputBox);
        this.Controls.Add((Control)this.unitEditorButton);
        this.Text = "Map Script";
    }

    private void UnitEditorButton_Click(object sender, EventArgs e)
    {
        new UnitEditorForm(this).Show();
    }

    [STAThread]
    public static void Main()
    {
        Application.Run(new EditorForm());
    }
}
