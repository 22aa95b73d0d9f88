/*
 * Lists the types a new object file can be made of: each public, concrete, serializable class with
 * a public parameterless constructor, taken from HotKeysLib and from each loaded assembly that
 * references it, except the assembly of this form itself. The first type is preselected. After the
 * dialog closes, SelectedType and ObjectName give the choice.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using HotKeysLib;

namespace Hotkeys.Tools.Builder.UI.Forms
{
	/// <summary>
	/// Asks for the type and name of a new object file. It offers the serializable classes with a
	/// public parameterless constructor of HotKeysLib and of the tools loaded.
	/// </summary>
	public class NewObjectForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox typeListBox;
		private System.Windows.Forms.Label nameLabel;
		private System.Windows.Forms.TextBox nameTextBox;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;

		public NewObjectForm()
		{
			InitializeComponent();
			Assembly library = typeof(HotKey).Assembly;
			foreach(Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				// References are matched by simple name only, so a tool built against any version
				// of the library qualifies.
				if(assembly != library && Array.Find(assembly.GetReferencedAssemblies(), delegate(AssemblyName an) { return an.Name == library.GetName().Name; }) == null)
					continue;
				if(assembly == typeof(NewObjectForm).Assembly)
					continue;
				foreach(Type type in assembly.GetTypes())
				{
					if(type.IsPublic && type.IsClass && !type.IsAbstract && type.IsSerializable && type.GetConstructor(Type.EmptyTypes) != null)
						typeListBox.Items.Add(type);
				}
			}
			if(typeListBox.Items.Count > 0)
				typeListBox.SelectedIndex = 0;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.typeListBox = new System.Windows.Forms.ListBox();
			this.nameLabel = new System.Windows.Forms.Label();
			this.nameTextBox = new System.Windows.Forms.TextBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// typeListBox
			// 
			this.typeListBox.Location = new System.Drawing.Point(8, 8);
			this.typeListBox.Name = "typeListBox";
			this.typeListBox.Size = new System.Drawing.Size(384, 160);
			this.typeListBox.TabIndex = 0;
			// 
			// nameLabel
			// 
			this.nameLabel.Location = new System.Drawing.Point(8, 180);
			this.nameLabel.Name = "nameLabel";
			this.nameLabel.Size = new System.Drawing.Size(64, 20);
			this.nameLabel.TabIndex = 1;
			this.nameLabel.Text = "Name:";
			// 
			// nameTextBox
			// 
			this.nameTextBox.Location = new System.Drawing.Point(80, 178);
			this.nameTextBox.Name = "nameTextBox";
			this.nameTextBox.Size = new System.Drawing.Size(312, 20);
			this.nameTextBox.TabIndex = 2;
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(236, 210);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 3;
			this.okButton.Text = "OK";
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(317, 210);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 4;
			this.cancelButton.Text = "Cancel";
			// 
			// NewObjectForm
			// 
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(400, 242);
			this.Controls.Add(this.typeListBox);
			this.Controls.Add(this.nameLabel);
			this.Controls.Add(this.nameTextBox);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewObjectForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "New Object";
			this.ResumeLayout(false);
		}
		#endregion

		public Type SelectedType
		{
			// This is null when the list is empty and nothing is selected.
			get { return (Type)typeListBox.SelectedItem; }
		}

		public string ObjectName
		{
			get { return nameTextBox.Text; }
		}
	}
}
