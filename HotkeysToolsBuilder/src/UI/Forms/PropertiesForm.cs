/*
 * A form whose property grid edits SelectedObject in place, listing the properties alphabetically,
 * with a Close button docked below the grid.
 */
using System;
using System.Windows.Forms;

namespace Hotkeys.Tools.Builder.UI.Forms
{
	/// <summary>
	/// Shows an object's properties in a property grid; changes go to the object at once.
	/// </summary>
	public class PropertiesForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PropertyGrid propertyGrid;
		private System.Windows.Forms.Button closeButton;

		public PropertiesForm()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.propertyGrid = new System.Windows.Forms.PropertyGrid();
			this.closeButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// propertyGrid
			// 
			this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyGrid.Name = "propertyGrid";
			this.propertyGrid.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
			this.propertyGrid.TabIndex = 0;
			// 
			// closeButton
			// 
			this.closeButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.closeButton.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.closeButton.Name = "closeButton";
			this.closeButton.TabIndex = 1;
			this.closeButton.Text = "Close";
			this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
			// 
			// PropertiesForm
			// 
			this.AcceptButton = this.closeButton;
			this.ClientSize = new System.Drawing.Size(400, 360);
			this.Controls.Add(this.propertyGrid);
			this.Controls.Add(this.closeButton);
			this.Name = "PropertiesForm";
			this.ResumeLayout(false);
		}
		#endregion

		public object SelectedObject
		{
			get { return propertyGrid.SelectedObject; }
			set { propertyGrid.SelectedObject = value; }
		}

		private void closeButton_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult closes the form only when it was shown modally, so Close is
			// also needed for a form opened with Show.
			Close();
		}
	}
}
