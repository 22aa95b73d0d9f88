using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using HotKeysLib;
using Scintilla;
using Scintilla.Configuration;
using Scintilla.Configuration.SciLexer;


namespace Hotkeys.Tools.Builder
{
	/// <summary>
	/// A syntax highlighted text box based on the Scintilla.Net text box as the editor.
	/// </summary>
	public class ScriptEditor : System.Windows.Forms.UserControl, IEditor
	{
		#region Verbs

		/// <summary>
		/// Adds a "//" in front of the selected text.
		/// </summary>
		public static readonly EditorVerb CommentSelection =
			new EditorVerb("CommentSelection", "CommentSelection", "Comment out the selected lines.");

		/// <summary>
		/// Removes a "//" in front of the selected text if it is present.
		/// </summary>
		public static readonly EditorVerb UncommentSelection =
			new EditorVerb("UncommentSelection", "UncommentSelection", "Uncomment out the selected lines.");

		/// <summary>
		/// Increase the indent for the selected text.
		/// </summary>
		public static readonly EditorVerb IncreaseLineIndent =
			new EditorVerb("IncreaseLineIndent", "IncreaseLineIndent", "Increase Indent");

		/// <summary>
		/// Decrease the indent for the selected text.
		/// </summary>
		public static readonly EditorVerb DecreaseLineIndent = 
			new EditorVerb("DecreaseLineIndent", "DecreaseLineIndent", "Decrease Indent");
		#endregion

		/// <summary>
		/// Saves the state of the script editor.
		/// </summary>
		[Serializable]
		private class ScriptEditorSettings
		{
			/// <summary>
			/// Property exposing undoList.
			/// </summary>
			public ArrayList UndoList
			{
				get {return undoList;}
				set {undoList = value;}
			}

			/// <summary>
			/// Property exposing redoStack.
			/// </summary>
			public Stack RedoStack
			{
				get {return redoStack;}
				set {redoStack = value;}
			}

			/// <summary>
			/// Property exposing selectionStart.
			/// </summary>
			public int SelectionStart
			{
				get {return selectionStart;}
				set {selectionStart = value;}
			}
			/// <summary>
			/// Property exposing selectionLength.
			/// </summary>
			public int SelectionLength
			{
				get {return selectionLength;}
				set {selectionLength = value;}

			}

			/// <summary>
			/// Property exposing fileLastModifiedDateTime.
			/// </summary>
			public DateTime FileLastModifiedDateTime
			{
				get {return fileLastModifiedDateTime;}
				set {fileLastModifiedDateTime = value;}
			}

			/// <summary>
			/// A list containing all undo operations.
			/// </summary>
			private ArrayList undoList = new ArrayList();
			
			/// <summary>
			/// A stack containing all redo operations.
			/// </summary>
			private Stack redoStack = new Stack();
			
			/// <summary>
			/// Selection start or caret position
			/// </summary>
			private int selectionStart = 0;
			
			
			/// <summary>
			/// Length of the selection
			/// </summary>
			private int selectionLength = 0;
			
			/// <summary>
			/// The last modified date time of the file we saved.
			/// </summary>
			public DateTime fileLastModifiedDateTime = DateTime.Now;
		}

		private ContextMenu contextMenu;
		private MenuItem menuItem5;
		private MenuItem cutMenuItem;
		private MenuItem copyMenuItem;
		private MenuItem pasteMenuItem;
		private MenuItem deleteMenuItem;
		private MenuItem selectAllMenuItem;
		private ImageList imageList;
		private System.Windows.Forms.Timer persistTimer;
		private static ArrayList customVerbs = null;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private Scintilla.ScintillaControl syntaxHighlightingTextBox;

		/// <summary>
		/// Name of the script file being edited.
		/// </summary>
		private string scriptFilename = "";

		/// <summary>
		/// Flag identifying whether there are changes that have not been persisted.
		/// </summary>
		private bool hasUnpersistedChanges = false;

		/// <summary>
		/// Flag identifying whether the script file was on disk when it was last loaded or saved.
		/// </summary>
		private bool fileOnDisk = false;

		/// <summary>
		/// The property grid attached to this editor.
		/// </summary>
		private System.Windows.Forms.PropertyGrid propertyGrid = null;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public ScriptEditor()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			//
			// We need to initialize the syntax highlighting text box.
			ConfigurationUtility configUtil = new ConfigurationUtility(typeof(Scintilla.Configuration.Scintilla).Assembly);
			syntaxHighlightingTextBox.Configuration = (Scintilla.Configuration.Scintilla) configUtil.LoadConfiguration();

			//
			// Set the default state
			syntaxHighlightingTextBox.CodePage = 65001;
			// Code page 65001 above is UTF-8 and replaces the 0 set in InitializeComponent.
			syntaxHighlightingTextBox.CaretFore = 0;
			syntaxHighlightingTextBox.StyleClearAll();
			syntaxHighlightingTextBox.StyleResetDefault();
			syntaxHighlightingTextBox.ClearDocumentStyle();
			
			//
			// Set the color for the scripting language contained within.
			syntaxHighlightingTextBox.ConfigurationLanguage = "C#";
			// Overrides the 5 set in InitializeComponent.
			syntaxHighlightingTextBox.StyleBits = 7;
			// An end of -1 colours up to the end of the document.
			syntaxHighlightingTextBox.Colourise(0, -1);
			
			// Refresh the contents of the control.
			syntaxHighlightingTextBox.Refresh();

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			//
			// Release the syntax highlighting text box.
			if (syntaxHighlightingTextBox != null)
			{
				syntaxHighlightingTextBox.Dispose();
				// Set to null so a second Dispose call skips the control.
				syntaxHighlightingTextBox = null;
			}
			
			// Call our super class to do the cleanup.
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ScriptEditor));
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			this.cutMenuItem = new System.Windows.Forms.MenuItem();
			this.copyMenuItem = new System.Windows.Forms.MenuItem();
			this.pasteMenuItem = new System.Windows.Forms.MenuItem();
			this.deleteMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.selectAllMenuItem = new System.Windows.Forms.MenuItem();
			this.persistTimer = new System.Windows.Forms.Timer(this.components);
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.syntaxHighlightingTextBox = new Scintilla.ScintillaControl();
			this.SuspendLayout();
			// 
			// contextMenu
			// 
			this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.cutMenuItem,
																						 this.copyMenuItem,
																						 this.pasteMenuItem,
																						 this.deleteMenuItem,
																						 this.menuItem5,
																						 this.selectAllMenuItem});
			this.contextMenu.Popup += new System.EventHandler(this.contextMenu_Popup);
			// 
			// cutMenuItem
			// 
			this.cutMenuItem.Index = 0;
			this.cutMenuItem.Text = "Cu&t";
			this.cutMenuItem.Click += new System.EventHandler(this.cutMenuItem_Click);
			// 
			// copyMenuItem
			// 
			this.copyMenuItem.Index = 1;
			this.copyMenuItem.Text = "Cop&y";
			this.copyMenuItem.Click += new System.EventHandler(this.copyMenuItem_Click);
			// 
			// pasteMenuItem
			// 
			this.pasteMenuItem.Index = 2;
			this.pasteMenuItem.Text = "&Paste";
			this.pasteMenuItem.Click += new System.EventHandler(this.pasteMenuItem_Click);
			// 
			// deleteMenuItem
			// 
			this.deleteMenuItem.Index = 3;
			this.deleteMenuItem.Text = "&Delete";
			this.deleteMenuItem.Click += new System.EventHandler(this.deleteMenuItem_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 4;
			this.menuItem5.Text = "-";
			// 
			// selectAllMenuItem
			// 
			this.selectAllMenuItem.Index = 5;
			this.selectAllMenuItem.Text = "Select &All";
			this.selectAllMenuItem.Click += new System.EventHandler(this.selectAllMenuItem_Click);
			// 
			// persistTimer
			// 
			this.persistTimer.Interval = 2000;
			this.persistTimer.Tick += new System.EventHandler(this.persistTimer_Tick);
			// 
			// imageList
			// 
			this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageList.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Magenta;
			// 
			// syntaxHighlightingTextBox
			// 
			this.syntaxHighlightingTextBox.AnchorPosition = 0;
			this.syntaxHighlightingTextBox.AutoCSeparator = 32;
			this.syntaxHighlightingTextBox.AutoCTypeSeparator = 63;
			this.syntaxHighlightingTextBox.CaretFore = 0;
			this.syntaxHighlightingTextBox.CaretLineBack = 65535;
			this.syntaxHighlightingTextBox.CaretPeriod = 500;
			this.syntaxHighlightingTextBox.CaretWidth = 1;
			this.syntaxHighlightingTextBox.CodePage = 0;
			// 
			// syntaxHighlightingTextBox.Configuration
			// 
			this.syntaxHighlightingTextBox.Configuration = null;
			this.syntaxHighlightingTextBox.ControlCharSymbol = 0;
			this.syntaxHighlightingTextBox.CurrentPos = 0;
			this.syntaxHighlightingTextBox.CursorType = -1;
			this.syntaxHighlightingTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.syntaxHighlightingTextBox.DocPointer = 164806528;
			this.syntaxHighlightingTextBox.EdgeColour = 12632256;
			this.syntaxHighlightingTextBox.EdgeColumn = 0;
			this.syntaxHighlightingTextBox.EdgeMode = 0;
			this.syntaxHighlightingTextBox.EndAtLastLine = 1;
			this.syntaxHighlightingTextBox.EndOfLineMode = Scintilla.Enums.EndOfLine.CrLf;
			this.syntaxHighlightingTextBox.EOLMode = 0;
			this.syntaxHighlightingTextBox.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.syntaxHighlightingTextBox.HighlightGuide = 0;
			this.syntaxHighlightingTextBox.Indent = 0;
			this.syntaxHighlightingTextBox.IsAutoCGetAutoHide = true;
			this.syntaxHighlightingTextBox.IsAutoCGetCancelAtStart = true;
			this.syntaxHighlightingTextBox.IsAutoCGetChooseSingle = false;
			this.syntaxHighlightingTextBox.IsAutoCGetDropRestOfWord = false;
			this.syntaxHighlightingTextBox.IsAutoCGetIgnoreCase = false;
			this.syntaxHighlightingTextBox.IsBackSpaceUnIndents = false;
			this.syntaxHighlightingTextBox.IsBufferedDraw = true;
			this.syntaxHighlightingTextBox.IsCaretLineVisible = false;
			this.syntaxHighlightingTextBox.IsFocus = false;
			this.syntaxHighlightingTextBox.IsHScrollBar = true;
			this.syntaxHighlightingTextBox.IsIndentationGuides = false;
			this.syntaxHighlightingTextBox.IsMouseDownCaptures = true;
			this.syntaxHighlightingTextBox.IsOvertype = false;
			this.syntaxHighlightingTextBox.IsReadOnly = false;
			this.syntaxHighlightingTextBox.IsTabIndents = true;
			this.syntaxHighlightingTextBox.IsTwoPhaseDraw = true;
			this.syntaxHighlightingTextBox.IsUndoCollection = true;
			this.syntaxHighlightingTextBox.IsUsePalette = false;
			this.syntaxHighlightingTextBox.IsUseTabs = true;
			this.syntaxHighlightingTextBox.IsViewEOL = false;
			this.syntaxHighlightingTextBox.IsVScrollBar = true;
			this.syntaxHighlightingTextBox.LayoutCache = 1;
			this.syntaxHighlightingTextBox.Lexer = 0;
			this.syntaxHighlightingTextBox.Location = new System.Drawing.Point(0, 0);
			this.syntaxHighlightingTextBox.MarginLeft = 0;
			this.syntaxHighlightingTextBox.MarginRight = 0;
			this.syntaxHighlightingTextBox.ModEventMask = 3959;
			this.syntaxHighlightingTextBox.MouseDwellTime = 10000000;
			this.syntaxHighlightingTextBox.Name = "syntaxHighlightingTextBox";
			this.syntaxHighlightingTextBox.PrintColourMode = 0;
			this.syntaxHighlightingTextBox.PrintMagnification = 0;
			this.syntaxHighlightingTextBox.PrintWrapMode = 1;
			this.syntaxHighlightingTextBox.ScrollWidth = 2000;
			this.syntaxHighlightingTextBox.SearchFlags = 0;
			this.syntaxHighlightingTextBox.SelectionEnd = 0;
			this.syntaxHighlightingTextBox.SelectionMode = 0;
			this.syntaxHighlightingTextBox.SelectionStart = 0;
			this.syntaxHighlightingTextBox.Size = new System.Drawing.Size(368, 256);
			this.syntaxHighlightingTextBox.Status = 0;
			this.syntaxHighlightingTextBox.StyleBits = 5;
			this.syntaxHighlightingTextBox.TabIndex = 0;
			this.syntaxHighlightingTextBox.TabWidth = 8;
			this.syntaxHighlightingTextBox.TargetEnd = 0;
			this.syntaxHighlightingTextBox.TargetStart = 0;
			this.syntaxHighlightingTextBox.ViewWhitespace = Scintilla.Enums.WhiteSpace.Invisible;
			this.syntaxHighlightingTextBox.ViewWS = 0;
			this.syntaxHighlightingTextBox.WrapMode = 0;
			this.syntaxHighlightingTextBox.WrapStartIndent = 0;
			this.syntaxHighlightingTextBox.WrapVisualFlags = 0;
			this.syntaxHighlightingTextBox.WrapVisualFlagsLocation = 0;
			this.syntaxHighlightingTextBox.XOffset = 0;
			this.syntaxHighlightingTextBox.ZoomLevel = 0;
			this.syntaxHighlightingTextBox.CharAdded += new Scintilla.CharAddedHandler(this.syntaxHighlightingTextBox_CharAdded);
			this.syntaxHighlightingTextBox.TextDeleted += new Scintilla.TextDeletedHandler(this.syntaxHighlightingTextBox_TextDeleted);
			// 
			// ScriptEditor
			// 
			this.Controls.Add(this.syntaxHighlightingTextBox);
			this.Name = "ScriptEditor";
			this.Size = new System.Drawing.Size(368, 256);
			this.Load += new System.EventHandler(this.ScriptEditor_Load);
			this.ResumeLayout(false);

		}
		#endregion

		#region Event Handler -- ScriptEditor_Load
		/// <summary>
		/// Handler for the form load event.
		/// </summary>
		/// <param name="sender">Owner of event.</param>
		/// <param name="e">Event data.</param>
		private void ScriptEditor_Load(object sender, System.EventArgs e)
		{
			//
			// Set the docking;

			syntaxHighlightingTextBox.Dock = DockStyle.Fill;
			// Replaces the 9.75 point font set in InitializeComponent with 10 point.
			syntaxHighlightingTextBox.Font = new Font("Courier New", 10);

			// 
			// add event handlers.
			//
			syntaxHighlightingTextBox.LostFocus += new EventHandler(syntaxHighlightingTextBox_LostFocus);
			// Leaving the text box validates it, so moving focus away saves the file.
			syntaxHighlightingTextBox.Validated += new EventHandler(syntaxHighlightingTextBox_Validated);
		}
		#endregion

		#region Method -- Select Text

		/// <summary>
		/// Selects a range of text on a line.
		/// </summary>
		/// <param name="line">Line number inside the script, starting from 1.</param>
		/// <param name="startColumn">Character starting position, relative to first character on the line, starting from 1.</param>
		/// <param name="endColumn">Character ending position, starting from 1.</param>
		public void SelectText(int line, int startColumn, int endColumn)
		{
			//
			// Select the requested range.
			int firstCharInLine = syntaxHighlightingTextBox.PositionFromLine(line-1) - 1;
			// Positions are 0-based and columns 1-based, hence the -1 in firstCharInLine. A line
			// starting at position 40 gives 39, so columns 1 to 5 select positions 40 to 44.
			int startPos = firstCharInLine + startColumn;
			int endPos = firstCharInLine + endColumn;

			//
			// Select the range and ensure it's visible.
			syntaxHighlightingTextBox.SetSel(startPos, endPos);
			syntaxHighlightingTextBox.EnsureVisible(line);
		}

		/// <summary>
		/// Select the entire line.
		/// </summary>
		/// <param name="line">Line Number starting from 1.</param>
		public void SelectLine(int line)
		{
			//
			// Select the requested range.
			int firstCharInLine = syntaxHighlightingTextBox.PositionFromLine(line-1) - 1;
			int startPos = firstCharInLine + 1;
			// LineLength counts the line-end characters too. A line at position 40 with 10
			// characters plus CR LF has length 12, giving a selection from 40 to 51.
			int endPos = firstCharInLine + syntaxHighlightingTextBox.LineLength(line-1);

			//
			// Select the range and ensure it's visible.
			syntaxHighlightingTextBox.SetSel(startPos, endPos);
			syntaxHighlightingTextBox.EnsureVisible(line);
		}

		#endregion

		#region Implementation of IEditor
		#region Events

		/// <summary>
		/// On Change event.
		/// </summary>
		public event System.EventHandler OnChange;

		/// <summary>
		/// Before Persist event.
		/// </summary>
		public event System.EventHandler OnBeforePersist;

		/// <summary>
		/// On Persist event.
		/// </summary>
		public event System.EventHandler OnPersist;

		#endregion

		/// <summary>
		/// The filename property.
		/// </summary>
		public string Filename
		{
			get
			{
				return scriptFilename;
			}
			set
			{
				scriptFilename = value;
				fileOnDisk = false;
				// The old content is cleared even when the new file does not exist. That leaves an
				// empty editor bound to the name, and the first save after an edit creates the
				// file.
				syntaxHighlightingTextBox.Clear();

				//
				// If the file exists, load it.
				if (System.IO.File.Exists(scriptFilename))
				{
					System.IO.StreamReader srSourceFile = null;
					try
					{
						//
						// Open the source file.
						srSourceFile = new System.IO.StreamReader(scriptFilename);
						syntaxHighlightingTextBox.Text = srSourceFile.ReadToEnd();
						fileOnDisk = true;
						//
						// Load file settings, if any and apply them.
						openFileSettings();
						// Marks freshly loaded text as unsaved, so the next Persist writes it back
						// and refreshes the settings file with the current time stamp.
						hasUnpersistedChanges = true;
					}
					catch (System.Exception exp)
					{
						// Any failure while reading or applying settings is logged. A file that
						// could not be opened is not bound to the editor, so no save can
						// overwrite it with the empty editor's text.
						if (srSourceFile == null)
							scriptFilename = "";
						System.Console.WriteLine("The script editor failed to open the request file because: {0}", exp.Message);
					}
					finally
					{
						if (srSourceFile != null)
							srSourceFile.Close();
					}
				}
			}
		}
		#endregion

		#region Event Handler -- LostFocus and Validated

		/// <summary>
		/// Handler for the LostFocus event.
		/// </summary>
		/// <param name="sender">Owner of the event.</param>
		/// <param name="e">Event parameter.</param>
		private void syntaxHighlightingTextBox_LostFocus(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Handler for the validated event.
		/// </summary>
		/// <param name="sender">Owner of the event.</param>
		/// <param name="e">Event parameter.</param>
		private void syntaxHighlightingTextBox_Validated(object sender, System.EventArgs e)
		{
			Persist();
		}
		#endregion 

		#region Event Handler -- Syntax Highlighting Text Box Leave
		/// <summary>
		/// Leave Event handler for the underlying syntax highlighting text box.
		/// </summary>
		/// <param name="sender">Source of the event.</param>
		/// <param name="e">Event parameters.</param>
		private void syntaxHighlightingTextBox_Leave(object sender, System.EventArgs e)
		{
			Persist();
		}
		#endregion

		#region Propert -- HasUnpersistedChanges

		/// <summary>
		/// Encapsulated accessor to the flag identifying whether there are changes in the editor that have not been persisted.
		/// </summary>
		public bool HasUnpersistedChanges
		{
			get
			{
				// Reading this property saves first. It returns true only when there is no
				// filename or that save did not complete.
				Persist();
				return hasUnpersistedChanges;
			}
		}
		#endregion 

		#region Method -- Persist -- Source
		/// <summary>
		/// Persist the content of the editor back to the source file.
		/// </summary>
		public void Persist()
		{
			// Saving is skipped when there is no filename or nothing changed, so edits made with
			// an empty filename stay flagged.
			// A file deleted since it was loaded or saved is not written back.
			if (scriptFilename != "" && hasUnpersistedChanges && (!fileOnDisk || System.IO.File.Exists(scriptFilename)))
			{
				System.IO.StreamWriter srOutput = null;

				try
				{
					//
					// Tell the whole world we are about to persist changes
					if (OnBeforePersist != null)
						OnBeforePersist(this, new EventArgs());

					//
					// Try to auto write the source file
					srOutput = new System.IO.StreamWriter(scriptFilename, false);
					srOutput.Write(syntaxHighlightingTextBox.Text);
					// Closed here so the file is complete before its time stamp is read. The
					// second Close in finally then does nothing; it only matters when Write
					// throws.
					srOutput.Close();
					fileOnDisk = true;
					// The flag is cleared before the settings file is written, so a failure in
					// persistFileSettings leaves the text saved and the flag false.
					hasUnpersistedChanges = false;

					//
					// Try to auto save the file settings.
					persistFileSettings();
					System.Console.WriteLine("Saved file: {0}", scriptFilename);

					//
					// Let everyone know we just persisted changes.
					if (OnPersist != null)
						OnPersist(this, new EventArgs());
				}
				catch (System.IO.IOException e)
				{
					// Only IOException and a refused access are caught here. Exceptions from the
					// event handlers or from settings serialization pass to the caller, such as
					// the timer tick or the Validated handler.
					System.Console.WriteLine("Unable to auto write source file {0}, beacuse {1}", scriptFilename, e.Message);
				}
				catch (System.UnauthorizedAccessException e)
				{
					System.Console.WriteLine("Unable to auto write source file {0}, beacuse {1}", scriptFilename, e.Message);
				}
				finally 
				{
					if (srOutput != null)
						srOutput.Close();
				}
			}
		}
        #endregion

		#region Property -- Property Grid
		/// <summary>
		/// Encapsulated accessor to the property grid for this editor.
		/// </summary>
		public System.Windows.Forms.PropertyGrid PropertyGrid
		{
			get
			{
				return propertyGrid;
			}
			set
			{
				propertyGrid = value;

				// 
				// Hook up to the property grid events.
				propertyGrid.SelectedObjectsChanged += new System.EventHandler(this.propertyGrid_SelectedObjectsChanged);
				propertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
			}
		}
		#endregion 

		#region Method  -- Persist File Settings and Open File Settings
        /// <summary>
        /// Persist the file settings for the current command.
        /// </summary>
        private void persistFileSettings()
        {
            //
            // Store the file settings in the  sidecar file.
            ScriptEditorSettings fileSettings = new ScriptEditorSettings();
			// Only the caret position is recorded. The undo, redo and selection length fields keep
			// their defaults.
			fileSettings.SelectionStart = syntaxHighlightingTextBox.SelectionStart;

			// Store the file time stamp to prevent missapplication of old settings or default settings
			//  if the file was modified in a text editor.
			fileSettings.fileLastModifiedDateTime = new System.IO.FileInfo(this.Filename).LastWriteTime;
			LaxSerialization.LaxSerialize(fileSettings, Filename+".Settings.xml", true);
        }

		/// <summary>
		/// Reads default settings from a file if the file and settings are present.
		/// </summary>
		private void openFileSettings()
		{
			if (System.IO.File.Exists(Filename + ".Settings.xml"))
			{
				ScriptEditorSettings fileSettings = (ScriptEditorSettings) LaxSerialization.LaxDeserialize(Filename + ".Settings.xml");

				// Check the timestamps to keep the serilzed settings from being misused with
				// a text editor.
				if (fileSettings != null && new System.IO.FileInfo(this.Filename).LastWriteTime == fileSettings.fileLastModifiedDateTime)
				{
					// This runs after the text is loaded, so the position refers to the same
					// content it was saved from.
					syntaxHighlightingTextBox.SelectionStart = fileSettings.SelectionStart;
				}
			}
		}
        #endregion 

		#region Event Handler -- persistTimer_Tick
		/// <summary>
		/// Handler for the 2 second save timer.
		/// </summary>
		/// <param name="sender">Source of the event.</param>
		/// <param name="e">Event parameters.</param>
		private void persistTimer_Tick(object sender, System.EventArgs e)
		{
			// Every change stops and restarts the timer, so a save happens 2 seconds after the
			// last change. Stopping it here makes it fire once per burst of edits.
			persistTimer.Stop();
			Persist();
		}
		#endregion

		#region Event Handlrer -- syntaxHighlightingTextBox_KeyPressed
		/// <summary>
		/// KeyPressed event handler for the underlying text box that raises the OnChange event.
		/// </summary>
		/// <param name="sender">Source of the event</param>
		/// <param name="e">Event parameters.</param>
		private void syntaxHighlightingTextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Stop the persist timer.
			persistTimer.Stop();

			if (e.KeyChar == '\r')
			{
				int currentLine = syntaxHighlightingTextBox.LineFromPosition(syntaxHighlightingTextBox.CurrentPos);
				int indent = syntaxHighlightingTextBox.GetLineIndentation(currentLine);
				System.Console.WriteLine("Current line {0}, indentation {1}", currentLine, indent);
			}

			//
			// Set the flag indicating we have unpersisted changes and raise the OnChange event.
			hasUnpersistedChanges = true;
			OnChange(this, e);

			// Start the persist timer again.
			persistTimer.Start();
		}
		#endregion 
		
		#region Event Handler -- Property Grid
		/*
		 * Since we are providing a customVerb collection, we are also responsible for the
		 * plumbing of handling the action in the property grid. However, at the moment we
		 * don't support anything other than the default verbs so we leave the following
		 * event handlers empty.
		 */
		/// <summary>
		/// Handler for the property grid's SelectedObjectsChanged event.
		/// </summary>
		/// <param name="sender">Source of the event.</param>
		/// <param name="e">Event parameters.</param>
		private void propertyGrid_SelectedObjectsChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Handler for the property grid's ValueChanged event.
		/// </summary>
		/// <param name="s">Source of the event.</param>
		/// <param name="e">Event parameters.</param>
		private void propertyGrid_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
		}
		#endregion

		#region Event Handler -- CharAdded and TextDeleted
		/// <summary>
		/// Char added evnet to control indentation.
		/// </summary>
		/// <param name="pSender">Sender of the event</param>
		/// <param name="ch">Character code added.</param>
		private void syntaxHighlightingTextBox_CharAdded(Scintilla.ScintillaControl pSender, int ch)
		{
			// Stop the persist timer
			persistTimer.Stop();

			//
			// Indent previous lines when we press enter if we are on a new line.
			int currentLine = syntaxHighlightingTextBox.LineFromPosition(syntaxHighlightingTextBox.CurrentPos);
			int indent = syntaxHighlightingTextBox.GetLineIndentation(currentLine);
			if (currentLine != 0 && indent == 0)
			{
				//
				// Set the indentation to be the same as the previous line.
				int prevIndent = syntaxHighlightingTextBox.GetLineIndentation(currentLine - 1);
				if (prevIndent > 0)
				{
					syntaxHighlightingTextBox.SetLineIndentation(currentLine, prevIndent);

					// and move the cursor there.
					syntaxHighlightingTextBox.GotoPos(syntaxHighlightingTextBox.LineEndPosition(currentLine));
				}
			}

			//
			// Set the flag indicating we have unpersisted changes and raise the OnChange event.
			hasUnpersistedChanges = true;
			OnChange(this, new EventArgs());

			// Restart the persist timer
			persistTimer.Start();
		}

		/// <summary>
		/// Handler for the TextDeleted event.
		/// </summary>
		/// <param name="pSender">Sender of the event</param>
		/// <param name="position">Not used.</param>
		/// <param name="length">Not used.</param>
		/// <param name="linesAdded">Not used.</param>
		private void syntaxHighlightingTextBox_TextDeleted(Scintilla.ScintillaControl pSender, int position, int length, int linesAdded)
		{
			// Stop the persist timer
			persistTimer.Stop();

			//
			// Set the flag indicating we have unpersisted changes and raise the OnChange event.
			hasUnpersistedChanges = true;
			OnChange(this, new EventArgs());

			// Restart the persist timer
			persistTimer.Start();
		}
		#endregion

		#region Property -- CustomVerbs
		/// <summary>
		/// Custom verbs property. 
		/// </summary>
		/// <remarks>This property is lazy initilized to
		/// prevent uncessary throughput with here only a few editors used at any 
		/// given time.</remarks>
		public System.Collections.IList CustomVerbs 
		{
			get
			{
				if (customVerbs == null)
				{
					// The list is static, so every editor returns the same instance, and a change
					// made through it affects all editors.
					customVerbs = new ArrayList(4);
					customVerbs.Add(DecreaseLineIndent);
					customVerbs.Add(IncreaseLineIndent);
					customVerbs.Add(CommentSelection);
					customVerbs.Add(UncommentSelection);
				}
				return customVerbs;
			}
		}
		#endregion Custom Verbs Property
		
		#region Method -- GetVerbImage
		/// <summary>
		/// Implements IEditor.GetVerbImage method. Retuns the image that should be visible for 
		/// a particular custom verb.
		/// </summary>
		/// <param name="verb">Verb Image is requested for.</param>
		/// <returns>Icon for the verb to be drawn.</returns>
		public System.Drawing.Image GetVerbImage(EditorVerb verb)
		{
			// Indices 0 to 3 must match the order of images in the imageList resource. Verbs are
			// compared by reference to the static fields.
			if (verb == IncreaseLineIndent)
				return imageList.Images[0];
			else if (verb == DecreaseLineIndent)
				return imageList.Images[1];
			else if (verb == CommentSelection)
				return imageList.Images[2];
			else if (verb == UncommentSelection)
				return imageList.Images[3];

			// Default is no image.
			return null;
		}
		#endregion 

		#region Method -- CanExecuteVerb
		/// <summary>
		/// Determining whether an editor verb can be executed at a given time. 
		/// </summary>
		/// <param name="verb">Verb to be executed.</param>
		/// <returns>True if the verb can be executed, false otherwise.</returns>
		public bool CanExecuteVerb(EditorVerb verb)
		{
			if (verb == EditorVerb.Copy)
				return syntaxHighlightingTextBox.SelTextSize > 0;
			else if (verb == EditorVerb.Cut)
				return syntaxHighlightingTextBox.SelTextSize > 0;
			else if (verb == EditorVerb.Delete)
				return syntaxHighlightingTextBox.SelTextSize > 0;
			else if (verb == EditorVerb.FindAndReplace)
				return false;
			else if (verb == EditorVerb.Paste)
			{
				IDataObject dataObj;
				dataObj = Clipboard.GetDataObject();
				// Paste is offered only when the clipboard holds text.
				return (dataObj != null && dataObj.GetDataPresent(DataFormats.Text));
			}
			else if (verb == EditorVerb.Redo)
				return syntaxHighlightingTextBox.CanRedo;
			else if (verb == EditorVerb.SelectAll)
				return true;
			else if (verb == EditorVerb.Undo)
				return syntaxHighlightingTextBox.CanUndo;
			else if (verb == CommentSelection || verb == UncommentSelection || 
					verb == IncreaseLineIndent || verb == DecreaseLineIndent)
				return true;
			else
				return false;
		}
		#endregion

		#region Method -- ExecuteVerb
		/// <summary>
		/// Executing a verb on the current text editing context.
		/// </summary>
		/// <param name="verb">Verb to be executed.</param>
		public void ExecuteVerb(EditorVerb verb)
		{
			if (verb == EditorVerb.Copy)
				syntaxHighlightingTextBox.Copy();
			else if (verb == EditorVerb.Cut)
				syntaxHighlightingTextBox.Cut();
			else if (verb == EditorVerb.Delete)
				syntaxHighlightingTextBox.Clear();
			else if (verb == EditorVerb.FindAndReplace)
			{
			}
			else if (verb == EditorVerb.Paste)
				syntaxHighlightingTextBox.Paste();
			else if (verb == EditorVerb.Redo)
				syntaxHighlightingTextBox.Redo();
			else if (verb == EditorVerb.SelectAll)
				syntaxHighlightingTextBox.SelectAll();
			else if (verb == EditorVerb.Undo)
				syntaxHighlightingTextBox.Undo();
			else if (verb == CommentSelection)
			{
				//
				// Find the first and last lines that have been selected
				int firstLine = syntaxHighlightingTextBox.LineFromPosition(syntaxHighlightingTextBox.SelectionStart);
				int lastLine = syntaxHighlightingTextBox.LineFromPosition(syntaxHighlightingTextBox.SelectionEnd);
				int firstLineStart, selStart, selEnd, i;

				// PositionFromLine is read again on each pass, so the two characters inserted on
				// earlier lines do not shift the insert point.
				for (i=firstLine; i<=lastLine; i++)
				{
					// Prepend each with a comment char.
					firstLineStart = syntaxHighlightingTextBox.PositionFromLine(i);
					syntaxHighlightingTextBox.InsertText(firstLineStart, "//");
				}

				// Recalculate the range of text to be selected
				selStart = syntaxHighlightingTextBox.PositionFromLine(firstLine);
				// Reselects whole lines: if the last line starts at 100 with length 14, selEnd is
				// 100 + 14 - 1 = 113.
				selEnd = syntaxHighlightingTextBox.PositionFromLine(lastLine) + syntaxHighlightingTextBox.LineLength(lastLine) - 1;

				// Reselect the range of text to be selected
				syntaxHighlightingTextBox.SetSel(selStart, selEnd);
			}
			else if (verb == UncommentSelection)
			{
				//
				// Find the first and last lines that have been selected
				int firstLine = syntaxHighlightingTextBox.LineFromPosition(syntaxHighlightingTextBox.SelectionStart);
				int lastLine = syntaxHighlightingTextBox.LineFromPosition(syntaxHighlightingTextBox.SelectionEnd);
				int selStart, selEnd;

				// Calculate the range of text that is impacted, and select it.
				selStart = syntaxHighlightingTextBox.PositionFromLine(firstLine);
				// The selection is widened to whole lines first, so the text read back starts at a
				// line start and the first line's "//" can be found by StartsWith.
				selEnd = syntaxHighlightingTextBox.PositionFromLine(lastLine) + syntaxHighlightingTextBox.LineLength(lastLine) - 1;
				syntaxHighlightingTextBox.SetSel(selStart, selEnd);
				
				// Get the selected text
				string selText = syntaxHighlightingTextBox.SelText;
				
				// Remove a prepended comment char from the first and all ensuing lines in that selection.
				selText = selText.Replace("\n//", "\n");
				// Only a "//" directly at the start of a line is removed, one per line: "    //x"
				// stays as is and "////x" becomes "//x". The first line has no preceding line
				// break, hence this separate check.
				if (selText.StartsWith("//"))
				{
					selText = selText.Substring(2, selText.Length - 2);
				}

				// Replace the selected text with what we modified.
				syntaxHighlightingTextBox.ReplaceSel(selText);

				// Recalculate the range of text to be selected
				selStart = syntaxHighlightingTextBox.PositionFromLine(firstLine);
				// Line positions are read again after the replacement, since each uncommented line
				// is now two characters shorter.
				selEnd = syntaxHighlightingTextBox.PositionFromLine(lastLine) + syntaxHighlightingTextBox.LineLength(lastLine) - 1;

				// Reselect the range of text to be selected
				syntaxHighlightingTextBox.SetSel(selStart, selEnd);
			}
			else if (verb == IncreaseLineIndent)
			{

				//
				// Find the first and last lines that have been selected
				int firstLine = syntaxHighlightingTextBox.LineFromPosition(syntaxHighlightingTextBox.SelectionStart);
				int lastLine = syntaxHighlightingTextBox.LineFromPosition(syntaxHighlightingTextBox.SelectionEnd);
				int i;

				// We need to indent all the selected lines one level.
				for (i=firstLine; i<=lastLine; i++)
				{
					// One level is one tab's width: the control's Indent is 0, which means TabWidth.
					syntaxHighlightingTextBox.SetLineIndentation(i, syntaxHighlightingTextBox.GetLineIndentation(i) + syntaxHighlightingTextBox.TabWidth);
				}
			}
			else if (verb == DecreaseLineIndent)
			{
				//
				// Find the first and last lines that have been selected
				int firstLine = syntaxHighlightingTextBox.LineFromPosition(syntaxHighlightingTextBox.SelectionStart);
				int lastLine = syntaxHighlightingTextBox.LineFromPosition(syntaxHighlightingTextBox.SelectionEnd);
				int i;

				// We need to outdent all the selected lines one level.
				for (i=firstLine; i<=lastLine; i++)
				{
					// Don't outdent unless there is indentation to remove
					if (syntaxHighlightingTextBox.GetLineIndentation(i) > 0)
						syntaxHighlightingTextBox.SetLineIndentation(i, System.Math.Max(0, syntaxHighlightingTextBox.GetLineIndentation(i) - syntaxHighlightingTextBox.TabWidth));
				}
			}

			// A verb that changes the text marks the change as a typed character does; the
			// TextDeleted handler does only that marking.
			if (verb != EditorVerb.Copy && verb != EditorVerb.SelectAll && verb != EditorVerb.FindAndReplace)
				syntaxHighlightingTextBox_TextDeleted(syntaxHighlightingTextBox, 0, 0, 0);
		}
		#endregion 

		#region Event Handlers -- Context Menu

		#region Event Handler -- contextMenu_Popup
		/// <summary>
		/// Handler for the popup event for the context menu.
		/// </summary>
		/// <param name="sender">Owner of the event.</param>
		/// <param name="e">Event parameters.</param>
		private void contextMenu_Popup(object sender, System.EventArgs e)
		{
			//
			// Set the enabled status of the menu items.

			cutMenuItem.Enabled = CanExecuteVerb(EditorVerb.Cut);
			// The enabled states are refreshed on each popup, because the selection and clipboard
			// can change between openings.
			copyMenuItem.Enabled = CanExecuteVerb(EditorVerb.Copy);
			pasteMenuItem.Enabled = CanExecuteVerb(EditorVerb.Paste);
			deleteMenuItem.Enabled = CanExecuteVerb(EditorVerb.Delete);
			selectAllMenuItem.Enabled = CanExecuteVerb(EditorVerb.SelectAll);
		}
		#endregion

		#region Event Handler -- cutMenuItem_Click
		/// <summary>
		/// Handler for the cut menu item.
		/// </summary>
		/// <param name="sender">Owner of the event.</param>
		/// <param name="e">Event parameters.</param>
		private void cutMenuItem_Click(object sender, System.EventArgs e)
		{
			ExecuteVerb(EditorVerb.Cut);
		}
		#endregion

		#region Event Handler -- copyMenuItem_Click
		/// <summary>
		/// Handler for the copy menu item.
		/// </summary>
		/// <param name="sender">Owner of the event.</param>
		/// <param name="e">Event parameters.</param>
		private void copyMenuItem_Click(object sender, System.EventArgs e)
		{
			ExecuteVerb(EditorVerb.Copy);
		}
		#endregion

		#region Event Handler -- pasteMenuItem_Click
		/// <summary>
		/// Handler for the paste menu item.
		/// </summary>
		/// <param name="sender">Owner of the event.</param>
		/// <param name="e">Event parameters.</param>
		private void pasteMenuItem_Click(object sender, System.EventArgs e)
		{
			ExecuteVerb(EditorVerb.Paste);
		}
		#endregion

		#region Event Handler -- deleteMenuItem_Click
		/// <summary>
		/// Handler for the delete menu item.
		/// </summary>
		/// <param name="sender">Owner of the event.</param>
		/// <param name="e">Event parameters.</param>
		private void deleteMenuItem_Click(object sender, System.EventArgs e)
		{
			ExecuteVerb(EditorVerb.Delete);
		}
		#endregion

		#region Event Handler -- selectAllMenuItem_Click
		/// <summary>
		/// Handler for the select all menu item.
		/// </summary>
		/// <param name="sender">Owner of the event.</param>
		/// <param name="e">Event parameters.</param>
		private void selectAllMenuItem_Click(object sender, System.EventArgs e)
		{
			ExecuteVerb(EditorVerb.SelectAll);
		}
		#endregion
		#endregion

	}
}
