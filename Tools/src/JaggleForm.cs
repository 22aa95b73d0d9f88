/*
 * Shows a modal dialog where the user picks a language from a fixed drop-down and ticks or clears
 * an "always ask" box. A caller can preset both values through Language and AlwaysAsk before
 * showing it and read them back afterwards. The constructor builds the controls and then loads a
 * 48x48 icon that serves as the window icon, is drawn by the Paint handler and is released in
 * Dispose.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

/// <summary>
/// Startup dialog for picking English or Dutch; OK and Cancel close it with matching DialogResult
/// values.
/// </summary>
public class JaggleForm : Form
{
    private Button okButton;
    private Button cancelButton;
    private CheckBox alwaysAskCheckBox;
    private ComboBox languageComboBox;
    private Label label;
    private Container components = null;
    private Icon jaggleIcon = null;

    public JaggleForm()
    {
        InitializeComponent();
        // The icon is read from the program folder, so a missing jaggle.ico throws here and the
        // dialog never opens.
        FileStream fileStream = File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "jaggle.ico"));
        // The requested 48x48 size matches the rectangle the Paint handler draws into.
        this.jaggleIcon = new Icon(fileStream, 48, 48);
        fileStream.Close();
        this.Icon = jaggleIcon;
        // Index 0 is English, matching the settings default.
        languageComboBox.SelectedIndex = 0;
    }

    protected override void Dispose(bool disposing)
    {
        // The icon is disposed on both dispose paths because the form, not the component
        // container, owns it.
        if (this.jaggleIcon != null)
            this.jaggleIcon.Dispose();
        if (disposing && this.components != null)
            this.components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// AcceptButton and CancelButton let Enter and Esc close the dialog as OK and Cancel.
    /// </summary>
    private void InitializeComponent()
    {
        this.label = new Label();
        this.alwaysAskCheckBox = new CheckBox();
        this.languageComboBox = new ComboBox();
        this.okButton = new Button();
        this.cancelButton = new Button();
        this.SuspendLayout();
        this.label.AutoSize = true;
        this.label.Location = new Point(88, 28);
        this.label.Name = "label";
        this.label.Size = new Size(57, 17);
        this.label.TabIndex = 0;
        this.label.Text = "Language:";
        this.alwaysAskCheckBox.Checked = true;
        this.alwaysAskCheckBox.CheckState = CheckState.Checked;
        this.alwaysAskCheckBox.FlatStyle = FlatStyle.System;
        this.alwaysAskCheckBox.Location = new Point(88, 64);
        this.alwaysAskCheckBox.Name = "alwaysAskCheckBox";
        this.alwaysAskCheckBox.Size = new Size(192, 24);
        this.alwaysAskCheckBox.TabIndex = 4;
        this.alwaysAskCheckBox.Text = "Always ask this question";
        this.languageComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
        this.languageComboBox.Items.AddRange(new object[]
        {
            "English",
            "Nederlands"
        });
        this.languageComboBox.Location = new Point(152, 24);
        this.languageComboBox.Name = "languageComboBox";
        this.languageComboBox.Size = new Size(200, 21);
        this.languageComboBox.TabIndex = 3;
        this.okButton.DialogResult = DialogResult.OK;
        this.okButton.FlatStyle = FlatStyle.System;
        this.okButton.Location = new Point(200, 104);
        this.okButton.Name = "okButton";
        this.okButton.TabIndex = 1;
        this.okButton.Text = "OK";
        this.cancelButton.DialogResult = DialogResult.Cancel;
        this.cancelButton.FlatStyle = FlatStyle.System;
        this.cancelButton.Location = new Point(280, 104);
        this.cancelButton.Name = "cancelButton";
        this.cancelButton.TabIndex = 2;
        this.cancelButton.Text = "Cancel";
        this.AcceptButton = this.okButton;
        this.AutoScaleBaseSize = new Size(5, 14);
        this.CancelButton = this.cancelButton;
        this.ClientSize = new Size(370, 144);
        this.Controls.Add(this.cancelButton);
        this.Controls.Add(this.okButton);
        this.Controls.Add(this.languageComboBox);
        this.Controls.Add(this.alwaysAskCheckBox);
        this.Controls.Add(this.label);
        this.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
        this.FormBorderStyle = FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "JaggleForm";
        this.Text = "It's time to Jaggle!";
        this.Paint += new PaintEventHandler(this.JaggleForm_Paint);
        this.ResumeLayout(false);
    }

    private void JaggleForm_Paint(object sender, PaintEventArgs e)
    {
        // The icon spans x 20 to 68, which keeps it clear of the controls that start at x 88.
        e.Graphics.DrawIcon(this.jaggleIcon, new Rectangle(new Point(20, 25), new Size(48, 48)));
    }

    public string Language
    {
        get
        {
            // This returns the shown item text, "English" or "Nederlands", not an index.
            return this.languageComboBox.Text;
        }
        set
        {
            // Setting text that matches no item leaves the selection unchanged in a drop-down
            // list.
            this.languageComboBox.Text = value;
        }
    }

    public bool AlwaysAsk
    {
        get
        {
            // The box starts checked, so this is true unless the caller or the user clears it.
            return this.alwaysAskCheckBox.Checked;
        }
        set
        {
            this.alwaysAskCheckBox.Checked = value;
        }
    }
}
