using System;

using System.Windows.Forms;

using System.Drawing;



namespace Hotkeys.Tools.Builder

{

	/// <summary>

	/// Summary description for ConsoleView.

	/// </summary>

	public class ConsoleView : UserControl

	{

		#region Private Variables

		/// <summary> 

		/// Required designer variable.

		/// </summary>

		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.TextBox outputTextBox;
		#endregion

		#region Constructor and Dispose

		/// <summary>

		/// Constructor for the control -- does all the required pre-initialization.

		/// </summary>

		public ConsoleView()

		{

			// This call is required by the Windows.Forms Designer.

			InitializeComponent();

			

			// Change console output to use our class

			ConsoleWriter writer = new ConsoleWriter();



			// Hook up events to update output box



			writer.OnConsoleWrite   += new ConsoleWriteEvent(this.writer_OnConsoleWrite);

			writer.OnConsoleWriteLine   += new ConsoleWriteLineEvent(this.writer_OnConsoleWriteLine);



			// Every Console.Write and WriteLine in the process now goes through this control's
			// writer, so any later call to Console.SetOut replaces it.
			Console.SetOut(writer);

		}



		/// <summary> 

		/// Clean up any resources being used.

		/// </summary>

		protected override void Dispose(bool disposing)

		{

			if (disposing)

			{

				if (components != null) 

				{

					components.Dispose();

				}

			}

			base.Dispose(disposing);

		}



		#region Component Designer generated code

		/// <summary>

		/// Required method for Designer support - do not modify 

		/// the contents of this method with the code editor.

		/// </summary>

		private void InitializeComponent()

		{

			this.outputTextBox = new System.Windows.Forms.TextBox();

			this.SuspendLayout();

			// 

			// outputTextBox

			// 

			this.outputTextBox.Dock = System.Windows.Forms.DockStyle.Fill;

			this.outputTextBox.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));

			this.outputTextBox.Location = new System.Drawing.Point(0, 0);

			this.outputTextBox.Multiline = true;

			this.outputTextBox.Name = "outputTextBox";

			this.outputTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;

			this.outputTextBox.Size = new System.Drawing.Size(520, 216);

			this.outputTextBox.TabIndex = 0;

			this.outputTextBox.Text = "";

			this.outputTextBox.WordWrap = false;

			// 

			// ConsoleView

			// 

			this.Controls.Add(this.outputTextBox);

			this.Name = "ConsoleView";

			this.Size = new System.Drawing.Size(520, 216);

			this.Load += new System.EventHandler(this.ConsoleView_Load);

			this.ResumeLayout(false);

		}

		#endregion

		#endregion


		#region Event Handlers

		/// <summary>
		/// Text from Console.Write is appended without a line break.
		/// </summary>
		private void writer_OnConsoleWrite(string text)

		{

			updateConsoleOutput(text, false);

		}



		/// <summary>
		/// Text from Console.WriteLine is appended with Environment.NewLine after it.
		/// </summary>
		private void writer_OnConsoleWriteLine(string text)

		{

			updateConsoleOutput(text, true);

		}


		#endregion

		#region View Updating

		/// <summary>
		/// The whole Text is reassigned on every write, so each call costs time in proportion to
		/// the text already shown.
		/// </summary>
		private void updateConsoleOutput(string text, bool includeNewLine)

		{

			if (includeNewLine)

				outputTextBox.Text = outputTextBox.Text + text + System.Environment.NewLine;

			else

				outputTextBox.Text = outputTextBox.Text + text;

			// Once the box passes 100 lines it is cut back to the last 80, so trimming happens in
			// bursts of about 20 lines rather than on every write.
			if (outputTextBox.Lines.Length > 100)

			{

				string[] lines = new String[80];

				// The source offset is Length-80; with 101 lines this copies lines 21 to 100 into
				// the new array.
				Array.Copy(outputTextBox.Lines, outputTextBox.Lines.Length-80, lines, 0, 80);

				outputTextBox.Lines = lines;

			}

			// The caret moves to the end and ScrollToCaret brings it into view, so the newest
			// output stays visible after each write.
			outputTextBox.SelectionStart = outputTextBox.Text.Length;

			outputTextBox.SelectionLength = 0;

			outputTextBox.ScrollToCaret();

		}
		#endregion

		private void ConsoleView_Load(object sender, System.EventArgs e)
		{
		}
	}

}
