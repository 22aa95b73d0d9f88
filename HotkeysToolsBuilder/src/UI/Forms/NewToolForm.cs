/*
 * A dialog that takes a new tool's name and a parent folder, and hands both back to the caller.
 * The location starts at the user's Personal (documents) folder and can be replaced through a
 * folder browser. OK and Cancel only set the dialog result, so nothing is created here; the caller
 * reads ToolName and ToolPath after ShowDialog returns OK.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Hotkeys.Tools.Builder.UI.Forms
{
	/// <summary>
	/// Asks for the name of a new tool and the folder to create it in; the tool gets a folder of
	/// its name there.
	/// </summary>
	public class NewToolForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label nameLabel;
		private System.Windows.Forms.TextBox nameTextBox;
		private System.Windows.Forms.Label locationLabel;
		private System.Windows.Forms.TextBox locationTextBox;
		private System.Windows.Forms.Button browseButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;

		public NewToolForm()
		{
			InitializeComponent();
			// Runs after InitializeComponent because the text box does not exist before it.
			locationTextBox.Text = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.nameLabel = new System.Windows.Forms.Label();
			this.nameTextBox = new System.Windows.Forms.TextBox();
			this.locationLabel = new System.Windows.Forms.Label();
			this.locationTextBox = new System.Windows.Forms.TextBox();
			this.browseButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// nameLabel
			// 
			this.nameLabel.Location = new System.Drawing.Point(8, 12);
			this.nameLabel.Name = "nameLabel";
			this.nameLabel.Size = new System.Drawing.Size(64, 20);
			this.nameLabel.TabIndex = 0;
			this.nameLabel.Text = "Name:";
			// 
			// nameTextBox
			// 
			this.nameTextBox.Location = new System.Drawing.Point(80, 10);
			this.nameTextBox.Name = "nameTextBox";
			this.nameTextBox.Size = new System.Drawing.Size(312, 20);
			this.nameTextBox.TabIndex = 1;
			// 
			// locationLabel
			// 
			this.locationLabel.Location = new System.Drawing.Point(8, 42);
			this.locationLabel.Name = "locationLabel";
			this.locationLabel.Size = new System.Drawing.Size(64, 20);
			this.locationLabel.TabIndex = 2;
			this.locationLabel.Text = "Location:";
			// 
			// locationTextBox
			// 
			this.locationTextBox.Location = new System.Drawing.Point(80, 40);
			this.locationTextBox.Name = "locationTextBox";
			this.locationTextBox.Size = new System.Drawing.Size(232, 20);
			this.locationTextBox.TabIndex = 3;
			// 
			// browseButton
			// 
			this.browseButton.Location = new System.Drawing.Point(317, 38);
			this.browseButton.Name = "browseButton";
			this.browseButton.TabIndex = 4;
			this.browseButton.Text = "Browse...";
			this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(236, 76);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 5;
			this.okButton.Text = "OK";
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(317, 76);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 6;
			this.cancelButton.Text = "Cancel";
			// 
			// NewToolForm
			// 
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(400, 108);
			this.Controls.Add(this.nameLabel);
			this.Controls.Add(this.nameTextBox);
			this.Controls.Add(this.locationLabel);
			this.Controls.Add(this.locationTextBox);
			this.Controls.Add(this.browseButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewToolForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "New Tool";
			this.ResumeLayout(false);
		}
		#endregion

		public string ToolName
		{
			get { return nameTextBox.Text; }
		}

		/// <summary>
		/// The folder of the new tool: its name within the chosen location.
		/// </summary>
		public string ToolPath
		{
			// For example, location C:\Work and name Clock give C:\Work\Clock; an empty name gives
			// the location itself, and a rooted name makes Path.Combine return the name alone.
			get { return Path.Combine(locationTextBox.Text, nameTextBox.Text); }
		}

		private void browseButton_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog fbd = new FolderBrowserDialog();
			// The browser opens at whatever folder is typed in, and a cancelled browse leaves the
			// text unchanged.
			fbd.SelectedPath = locationTextBox.Text;
			if(fbd.ShowDialog(this) == DialogResult.OK)
				locationTextBox.Text = fbd.SelectedPath;
		}
	}
}
