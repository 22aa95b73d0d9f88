/*
 * Main window of an editor for tool projects, each a folder that holds a tool description file and
 * C# sources. Opening or creating a tool sets folderView.Path, which every compile, reference scan
 * and settings call then reads. Selecting a file in the folder view opens it in a script or object
 * editor, and editors are kept per type for reuse. Editor changes set changeSinceLastCompile; a
 * save stops the remote host, then updateRemoteToolHost compiles every .cs file under the folder
 * into tool.dll, restarts the host and lists the compiler errors. The toolbar drop-downs run an
 * action's configure, initialize, invoke or close on the host and turn an inner exception's stack
 * trace into rows that open the failing file. Build and install package the folder into a tool
 * file and pass it to a chosen hotkeys executable.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.CodeDom;
using System.Diagnostics;
using System.IO;
using System.CodeDom.Compiler;
using System.Reflection;
using HotKeysLib;
using Hotkeys;
using Microsoft.CSharp;

namespace Hotkeys.Tools.Builder.UI.Forms
{
	/// <summary>
	/// Holds the session state the handlers share: the current editor, the editors cached by type,
	/// the remote host, the pending test type and the recompile flag.
	/// </summary>
	public class ToolBuilderForm : System.Windows.Forms.Form
	{
		private MainMenu mainMenu;
		private ToolBar toolBar;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.ToolBarButton newToolToolBarButton;
		private System.Windows.Forms.PropertyGrid propertyGrid;
		private System.Windows.Forms.MenuItem fileMenuItem;
		private System.Windows.Forms.MenuItem newToolMenuItem;
		private System.Windows.Forms.ToolBarButton openToolToolBarButton;
		private System.Windows.Forms.StatusBar statusBar;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.TabControl propertiesTabControl;
		private System.Windows.Forms.Splitter splitter2;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tasksTabPage;
		private System.Windows.Forms.ListView tasksListView;
		private System.Windows.Forms.TabPage outputTabPage;
		private System.Windows.Forms.Splitter splitter3;
		private System.Windows.Forms.Panel panel;
		private System.Windows.Forms.ToolBarButton toolBarSeperator1;
		private System.Windows.Forms.ToolBarButton initializeToolBarButton;
		private System.Windows.Forms.ToolBarButton configureToolBarButton;
		private System.Windows.Forms.ToolBarButton invokeToolBarButton;
		private System.Windows.Forms.ToolBarButton closeToolBarButton;
		private System.Windows.Forms.ColumnHeader descriptionColumnHeader;
		private System.Windows.Forms.ColumnHeader filenameColumnHeader;
		private System.Windows.Forms.ColumnHeader lineColumnHeader;
		private System.Windows.Forms.ColumnHeader iconColumnHeader;
		private System.Windows.Forms.TabPage descriptionTabPage;
		private System.Windows.Forms.TabPage filesTabPage;
		private System.Windows.Forms.TabPage stackTraceTabPage;
		private System.Windows.Forms.ListView stackTraceListView;
		private System.Windows.Forms.ColumnHeader stackTraceImageColumnHeader;
		private System.Windows.Forms.ColumnHeader stackTraceLocationColumnHeader;
		private System.Windows.Forms.ColumnHeader stackTraceFileColumnHeader;
		private System.Windows.Forms.ColumnHeader stackTraceLineColumnHeader;
		private System.Windows.Forms.Panel leftPanel;
		private System.Windows.Forms.TabControl filesTabControl;
		private System.Windows.Forms.ToolBarButton buildToolFileToolBarButton;
		private System.Windows.Forms.ToolBarButton installToolInHotkeysToolBarButton;
		private System.Windows.Forms.ToolBarButton uploadToWebtoolBarButton;
		private System.Windows.Forms.ToolBarButton toolBarSeperator2;

		/// <summary>
		/// The editor shown in panel, or null when no file is open; editorFile, the Edit commands
		/// and the verb buttons all act on it.
		/// </summary>
		private IEditor currentEditor = null;
		/// <summary>
		/// Maps each toolbar button added for the current editor's custom verbs to its verb, so
		/// removeEditorToolBarButtons can take exactly those buttons off again.
		/// </summary>
		private Hashtable editorButtonsHashtable = new Hashtable();
		private MenuItem debugMenuItem;
		private MenuItem buildMenuItem;
		private MenuItem helpMenuItem;
		private MenuItem menuItem6;
		private MenuItem menuItem8;
		private MenuItem createToolFileMenuItem;
		private MenuItem installToolInHotkeysMenuItem;
		private MenuItem showHelpMenuItem;
		private MenuItem menuItem13;
		private MenuItem aboutMenuItem;
		private MenuItem closeMenuItem;
		/// <summary>
		/// Editor controls keyed by their Type, kept when another editor type takes over the panel,
		/// so switching back reuses the same instance with its event handlers already attached.
		/// </summary>
		private Hashtable cachedControls = new Hashtable();
		private FolderView folderView;
		private ConsoleView consoleView;
		/// <summary>
		/// Context menu built by the latest toolbar drop-down.
		/// </summary>
		private ContextMenu menu = null;
		/// <summary>
		/// Maps each item of the latest drop-down menu to its ActionDescription; null until a
		/// drop-down has been opened on a tool that could be read.
		/// </summary>
		private Hashtable menuActionTable = null;
		private IContainer components;
		private MenuItem menuItem19;
		private MenuItem menuItem20;
		private MenuItem menuItem23;
		private MenuItem menuItem30;
		private MenuItem menuItem31;
		private MenuItem openToolMenuItem;
		private MenuItem addMenuItem;
		private MenuItem addNewClassMenuItem;
		private MenuItem addNewFolderMenuItem;
		private MenuItem addExistingFileMenuItem;
		private MenuItem addExistingFolderMenuItem;
		private MenuItem folderViewAddMenuItem;
		private MenuItem folderViewAddNewObjectMenuItem;
		private MenuItem folderViewAddNewClassMenuItem;
		private MenuItem folderViewAddNewFolderMenuItem;
		private MenuItem menuItem17;
		private MenuItem folderViewAddExistingFileMenuItem;
		private MenuItem folderViewAddExistingFolderMenuItem;
		private MenuItem propertiesMenuItem;
		private MenuItem menuItem7;
		private MenuItem editMenuItem;
		private MenuItem undoMenuItem;
		private MenuItem redoMenuItem;
		private MenuItem cutMenuItem;
		private MenuItem copyMenuItem;
		private MenuItem pasteMenuItem;
		private MenuItem deleteMenuItem;
		private MenuItem selectAllMenuItem;
		private MenuItem findMenuItem;
		private MenuItem preferenceMenuItem;
		private ToolBarButton toolBarButton1;
		private MenuItem currentProjectSettingsMenuItem;
		private MenuItem syntaxColoringEditorMenuItem;
		private MenuItem EnvironmentSettingsMenuItem;
		private MenuItem menuItem1;
		private MenuItem folderViewAddIconMenu;
		private MenuItem menuItem9;
		private MenuItem addIconMenuItem;
		private MenuItem menuItem16;
		private MenuItem addNewObjectMenuItem;
		private MenuItem menuItem15;
		private MenuItem addDefaultScriptMenuItem;
		private MenuItem menuItem18;
		private MenuItem folderViewAddDefaultScriptMenuItem;

		public ToolBuilderForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Mono raises ButtonDropDown only for a button that already has a drop-down menu.
			foreach(ToolBarButton b in new ToolBarButton[] {configureToolBarButton, initializeToolBarButton, invokeToolBarButton, closeToolBarButton})
				b.DropDownMenu = new ContextMenu();
		}

		/// <summary>
		/// Selects which of the four host calls item_Click makes for a clicked action; None matches
		/// no call.
		/// </summary>
		private enum TestTypes
		{
			Configure,
			Initialize,
			Invoke,
			Close,
			None
		};
		/// <summary>
		/// Set in toolBar_ButtonDropDown from the button whose arrow was pressed, read in
		/// item_Click.
		/// </summary>
		private TestTypes testType = TestTypes.None;

		/// <summary>
		/// True while the sources may differ from the last compile without errors; set by editor
		/// changes and on opening a tool, and cleared by updateRemoteToolHost only after a compile
		/// without errors. Starting true makes the first update compile.
		/// </summary>
		private bool changeSinceLastCompile = true;
		/// <summary>
		/// Host running the compiled tool; null before a tool is open, while switching tools and
		/// after a folder view delete, and updateRemoteToolHost creates it again when it is null.
		/// </summary>
		private ToolRemoteHost remoteToolHost = null;

		#region Disposal / misc

		/// <summary>
		/// Besides the designer container, disposes the cached editors, which were taken out of
		/// panel when another editor took over. An error from one disposal is swallowed so the rest
		/// are still disposed.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if( components != null )
					components.Dispose();

				if(cachedControls != null)
				{
					foreach(Control c in cachedControls.Values)
					{
						try {c.Dispose();}catch{}
					}
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ToolBuilderForm));
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.fileMenuItem = new System.Windows.Forms.MenuItem();
			this.newToolMenuItem = new System.Windows.Forms.MenuItem();
			this.openToolMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.addMenuItem = new System.Windows.Forms.MenuItem();
			this.addNewObjectMenuItem = new System.Windows.Forms.MenuItem();
			this.addNewClassMenuItem = new System.Windows.Forms.MenuItem();
			this.addNewFolderMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.addIconMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem19 = new System.Windows.Forms.MenuItem();
			this.addExistingFileMenuItem = new System.Windows.Forms.MenuItem();
			this.addExistingFolderMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem15 = new System.Windows.Forms.MenuItem();
			this.addDefaultScriptMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem20 = new System.Windows.Forms.MenuItem();
			this.propertiesMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.closeMenuItem = new System.Windows.Forms.MenuItem();
			this.editMenuItem = new System.Windows.Forms.MenuItem();
			this.undoMenuItem = new System.Windows.Forms.MenuItem();
			this.redoMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem23 = new System.Windows.Forms.MenuItem();
			this.cutMenuItem = new System.Windows.Forms.MenuItem();
			this.copyMenuItem = new System.Windows.Forms.MenuItem();
			this.pasteMenuItem = new System.Windows.Forms.MenuItem();
			this.deleteMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem31 = new System.Windows.Forms.MenuItem();
			this.selectAllMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem30 = new System.Windows.Forms.MenuItem();
			this.findMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.preferenceMenuItem = new System.Windows.Forms.MenuItem();
			this.currentProjectSettingsMenuItem = new System.Windows.Forms.MenuItem();
			this.syntaxColoringEditorMenuItem = new System.Windows.Forms.MenuItem();
			this.EnvironmentSettingsMenuItem = new System.Windows.Forms.MenuItem();
			this.debugMenuItem = new System.Windows.Forms.MenuItem();
			this.buildMenuItem = new System.Windows.Forms.MenuItem();
			this.createToolFileMenuItem = new System.Windows.Forms.MenuItem();
			this.installToolInHotkeysMenuItem = new System.Windows.Forms.MenuItem();
			this.helpMenuItem = new System.Windows.Forms.MenuItem();
			this.showHelpMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem13 = new System.Windows.Forms.MenuItem();
			this.aboutMenuItem = new System.Windows.Forms.MenuItem();
			this.folderViewAddMenuItem = new System.Windows.Forms.MenuItem();
			this.folderViewAddNewObjectMenuItem = new System.Windows.Forms.MenuItem();
			this.folderViewAddNewClassMenuItem = new System.Windows.Forms.MenuItem();
			this.folderViewAddNewFolderMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem17 = new System.Windows.Forms.MenuItem();
			this.folderViewAddIconMenu = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.folderViewAddExistingFileMenuItem = new System.Windows.Forms.MenuItem();
			this.folderViewAddExistingFolderMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem18 = new System.Windows.Forms.MenuItem();
			this.folderViewAddDefaultScriptMenuItem = new System.Windows.Forms.MenuItem();
			this.toolBar = new System.Windows.Forms.ToolBar();
			this.newToolToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.openToolToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarSeperator1 = new System.Windows.Forms.ToolBarButton();
			this.configureToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.initializeToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.invokeToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.closeToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarSeperator2 = new System.Windows.Forms.ToolBarButton();
			this.buildToolFileToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.installToolInHotkeysToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.uploadToWebtoolBarButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.propertyGrid = new System.Windows.Forms.PropertyGrid();
			this.leftPanel = new System.Windows.Forms.Panel();
			this.propertiesTabControl = new System.Windows.Forms.TabControl();
			this.descriptionTabPage = new System.Windows.Forms.TabPage();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.filesTabControl = new System.Windows.Forms.TabControl();
			this.filesTabPage = new System.Windows.Forms.TabPage();
			this.folderView = new FolderView();
			this.splitter2 = new System.Windows.Forms.Splitter();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tasksTabPage = new System.Windows.Forms.TabPage();
			this.tasksListView = new System.Windows.Forms.ListView();
			this.iconColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.descriptionColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.filenameColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.lineColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.outputTabPage = new System.Windows.Forms.TabPage();
			this.consoleView = new ConsoleView();
			this.stackTraceTabPage = new System.Windows.Forms.TabPage();
			this.stackTraceListView = new System.Windows.Forms.ListView();
			this.stackTraceImageColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.stackTraceLocationColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.stackTraceFileColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.stackTraceLineColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.splitter3 = new System.Windows.Forms.Splitter();
			this.panel = new System.Windows.Forms.Panel();
			this.menuItem16 = new System.Windows.Forms.MenuItem();
			this.leftPanel.SuspendLayout();
			this.propertiesTabControl.SuspendLayout();
			this.descriptionTabPage.SuspendLayout();
			this.filesTabControl.SuspendLayout();
			this.filesTabPage.SuspendLayout();
			this.tabControl.SuspendLayout();
			this.tasksTabPage.SuspendLayout();
			this.outputTabPage.SuspendLayout();
			this.stackTraceTabPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 547);
			this.statusBar.Name = "statusBar";
			this.statusBar.Size = new System.Drawing.Size(856, 22);
			this.statusBar.TabIndex = 0;
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.fileMenuItem,
																					 this.editMenuItem,
																					 this.debugMenuItem,
																					 this.buildMenuItem,
																					 this.helpMenuItem,
																					 this.folderViewAddMenuItem});
			// 
			// fileMenuItem
			// 
			this.fileMenuItem.Index = 0;
			this.fileMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.newToolMenuItem,
																						 this.openToolMenuItem,
																						 this.menuItem6,
																						 this.addMenuItem,
																						 this.menuItem20,
																						 this.propertiesMenuItem,
																						 this.menuItem7,
																						 this.closeMenuItem});
			this.fileMenuItem.Text = "&File";
			// 
			// newToolMenuItem
			// 
			this.newToolMenuItem.Index = 0;
			this.newToolMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			this.newToolMenuItem.Text = "&New Tool";
			this.newToolMenuItem.Click += new System.EventHandler(this.newToolMenuItem_Click);
			// 
			// openToolMenuItem
			// 
			this.openToolMenuItem.Index = 1;
			this.openToolMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.openToolMenuItem.Text = "&Open Tool";
			this.openToolMenuItem.Click += new System.EventHandler(this.openToolMenuItem_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 2;
			this.menuItem6.Text = "-";
			// 
			// addMenuItem
			// 
			this.addMenuItem.Index = 3;
			this.addMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.addNewObjectMenuItem,
																						this.addNewClassMenuItem,
																						this.addNewFolderMenuItem,
																						this.menuItem9,
																						this.addIconMenuItem,
																						this.menuItem19,
																						this.addExistingFileMenuItem,
																						this.addExistingFolderMenuItem,
																						this.menuItem15,
																						this.addDefaultScriptMenuItem});
			this.addMenuItem.Text = "&Add";
			// 
			// addNewObjectMenuItem
			// 
			this.addNewObjectMenuItem.Index = 0;
			this.addNewObjectMenuItem.Text = "New &Object";
			this.addNewObjectMenuItem.Click += new System.EventHandler(this.addNewObjectMenuItem_Click);
			// 
			// addNewClassMenuItem
			// 
			this.addNewClassMenuItem.Index = 1;
			this.addNewClassMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftA;
			this.addNewClassMenuItem.Text = "New &Class";
			this.addNewClassMenuItem.Click += new System.EventHandler(this.addNewClassMenuItem_Click);
			// 
			// addNewFolderMenuItem
			// 
			this.addNewFolderMenuItem.Index = 2;
			this.addNewFolderMenuItem.Text = "New &Folder";
			this.addNewFolderMenuItem.Click += new System.EventHandler(this.addNewFolderMenuItem_Click);
			// 
			// menuItem9
			// 
			this.menuItem9.Index = 3;
			this.menuItem9.Text = "-";
			// 
			// addIconMenuItem
			// 
			this.addIconMenuItem.Index = 4;
			this.addIconMenuItem.Text = "&Icon";
			// 
			// menuItem19
			// 
			this.menuItem19.Index = 5;
			this.menuItem19.Text = "-";
			// 
			// addExistingFileMenuItem
			// 
			this.addExistingFileMenuItem.Index = 6;
			this.addExistingFileMenuItem.Text = "&Existing File";
			this.addExistingFileMenuItem.Click += new System.EventHandler(this.addExistingFileMenuItem_Click);
			// 
			// addExistingFolderMenuItem
			// 
			this.addExistingFolderMenuItem.Index = 7;
			this.addExistingFolderMenuItem.Text = "E&xisting Folder";
			this.addExistingFolderMenuItem.Click += new System.EventHandler(this.addExistingFolderMenuItem_Click);
			// 
			// menuItem15
			// 
			this.menuItem15.Index = 8;
			this.menuItem15.Text = "-";
			// 
			// addDefaultScriptMenuItem
			// 
			this.addDefaultScriptMenuItem.Index = 9;
			this.addDefaultScriptMenuItem.Text = "&Default Script";
			this.addDefaultScriptMenuItem.Click += new System.EventHandler(this.addDefaultScriptMenuItem_Click);
			// 
			// menuItem20
			// 
			this.menuItem20.Index = 4;
			this.menuItem20.Text = "-";
			// 
			// propertiesMenuItem
			// 
			this.propertiesMenuItem.Index = 5;
			this.propertiesMenuItem.Text = "P&roperties";
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 6;
			this.menuItem7.Text = "-";
			// 
			// closeMenuItem
			// 
			this.closeMenuItem.Index = 7;
			this.closeMenuItem.Text = "E&xit";
			this.closeMenuItem.Click += new System.EventHandler(this.closeMenuItem_Click);
			// 
			// editMenuItem
			// 
			this.editMenuItem.Index = 1;
			this.editMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.undoMenuItem,
																						 this.redoMenuItem,
																						 this.menuItem23,
																						 this.cutMenuItem,
																						 this.copyMenuItem,
																						 this.pasteMenuItem,
																						 this.deleteMenuItem,
																						 this.menuItem31,
																						 this.selectAllMenuItem,
																						 this.menuItem30,
																						 this.findMenuItem,
																						 this.menuItem8,
																						 this.preferenceMenuItem});
			this.editMenuItem.Text = "&Edit";
			this.editMenuItem.Popup += new System.EventHandler(this.editMenuItem_Popup);
			// 
			// undoMenuItem
			// 
			this.undoMenuItem.Index = 0;
			this.undoMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlZ;
			this.undoMenuItem.Text = "Undo";
			this.undoMenuItem.Click += new System.EventHandler(this.undoMenuItem_Click);
			// 
			// redoMenuItem
			// 
			this.redoMenuItem.Index = 1;
			this.redoMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlY;
			this.redoMenuItem.Text = "Redo";
			this.redoMenuItem.Click += new System.EventHandler(this.redoMenuItem_Click);
			// 
			// menuItem23
			// 
			this.menuItem23.Index = 2;
			this.menuItem23.Text = "-";
			// 
			// cutMenuItem
			// 
			this.cutMenuItem.Index = 3;
			this.cutMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
			this.cutMenuItem.Text = "Cu&t";
			this.cutMenuItem.Click += new System.EventHandler(this.cutMenuItem_Click);
			// 
			// copyMenuItem
			// 
			this.copyMenuItem.Index = 4;
			this.copyMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
			this.copyMenuItem.Text = "&Copy";
			this.copyMenuItem.Click += new System.EventHandler(this.copyMenuItem_Click);
			// 
			// pasteMenuItem
			// 
			this.pasteMenuItem.Index = 5;
			this.pasteMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
			this.pasteMenuItem.Text = "&Paste";
			this.pasteMenuItem.Click += new System.EventHandler(this.pasteMenuItem_Click);
			// 
			// deleteMenuItem
			// 
			this.deleteMenuItem.Index = 6;
			this.deleteMenuItem.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.deleteMenuItem.Text = "&Delete";
			this.deleteMenuItem.Click += new System.EventHandler(this.deleteMenuItem_Click);
			// 
			// menuItem31
			// 
			this.menuItem31.Index = 7;
			this.menuItem31.Text = "-";
			// 
			// selectAllMenuItem
			// 
			this.selectAllMenuItem.Index = 8;
			this.selectAllMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
			this.selectAllMenuItem.Text = "Select &All";
			this.selectAllMenuItem.Click += new System.EventHandler(this.selectAllMenuItem_Click);
			// 
			// menuItem30
			// 
			this.menuItem30.Index = 9;
			this.menuItem30.Text = "-";
			// 
			// findMenuItem
			// 
			this.findMenuItem.Index = 10;
			this.findMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlF;
			this.findMenuItem.Text = "&Find and replace";
			this.findMenuItem.Click += new System.EventHandler(this.findMenuItem_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 11;
			this.menuItem8.Text = "-";
			// 
			// preferenceMenuItem
			// 
			this.preferenceMenuItem.Index = 12;
			this.preferenceMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								this.currentProjectSettingsMenuItem,
																								this.syntaxColoringEditorMenuItem,
																								this.EnvironmentSettingsMenuItem});
			this.preferenceMenuItem.Text = "Preferences";
			this.preferenceMenuItem.Click += new System.EventHandler(this.preferenceMenuItem_Click);
			// 
			// currentProjectSettingsMenuItem
			// 
			this.currentProjectSettingsMenuItem.Index = 0;
			this.currentProjectSettingsMenuItem.Text = "Current Project";
			this.currentProjectSettingsMenuItem.Click += new System.EventHandler(this.currentProjectSettingsMenuItem_Click);
			// 
			// syntaxColoringEditorMenuItem
			// 
			this.syntaxColoringEditorMenuItem.Index = 1;
			this.syntaxColoringEditorMenuItem.Text = "Code Editor Syntax Coloring";
			this.syntaxColoringEditorMenuItem.Click += new System.EventHandler(this.syntaxColoringEditorMenuItem_Click);
			// 
			// EnvironmentSettingsMenuItem
			// 
			this.EnvironmentSettingsMenuItem.Index = 2;
			this.EnvironmentSettingsMenuItem.Text = "Environment";
			this.EnvironmentSettingsMenuItem.Click += new System.EventHandler(this.EnvironmentSettingsMenuItem_Click);
			// 
			// debugMenuItem
			// 
			this.debugMenuItem.Index = 2;
			this.debugMenuItem.Text = "&Debug";
			// 
			// buildMenuItem
			// 
			this.buildMenuItem.Index = 3;
			this.buildMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.createToolFileMenuItem,
																					  this.installToolInHotkeysMenuItem});
			this.buildMenuItem.Text = "&Build";
			// 
			// createToolFileMenuItem
			// 
			this.createToolFileMenuItem.Index = 0;
			this.createToolFileMenuItem.Text = "Create Tool File";
			this.createToolFileMenuItem.Click += new System.EventHandler(this.createOrInstallToolMenuItem_Click);
			// 
			// installToolInHotkeysMenuItem
			// 
			this.installToolInHotkeysMenuItem.Index = 1;
			this.installToolInHotkeysMenuItem.Text = "Install tool in Hotkeys";
			this.installToolInHotkeysMenuItem.Click += new System.EventHandler(this.createOrInstallToolMenuItem_Click);
			// 
			// helpMenuItem
			// 
			this.helpMenuItem.Index = 4;
			this.helpMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.showHelpMenuItem,
																					  this.menuItem13,
																					  this.aboutMenuItem});
			this.helpMenuItem.Text = "&Help";
			// 
			// showHelpMenuItem
			// 
			this.showHelpMenuItem.Index = 0;
			this.showHelpMenuItem.Text = "&Help";
			// 
			// menuItem13
			// 
			this.menuItem13.Index = 1;
			this.menuItem13.Text = "-";
			// 
			// aboutMenuItem
			// 
			this.aboutMenuItem.Index = 2;
			this.aboutMenuItem.Text = "&About";
			// 
			// folderViewAddMenuItem
			// 
			this.folderViewAddMenuItem.Index = 5;
			this.folderViewAddMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								  this.folderViewAddNewObjectMenuItem,
																								  this.folderViewAddNewClassMenuItem,
																								  this.folderViewAddNewFolderMenuItem,
																								  this.menuItem17,
																								  this.folderViewAddIconMenu,
																								  this.menuItem1,
																								  this.folderViewAddExistingFileMenuItem,
																								  this.folderViewAddExistingFolderMenuItem,
																								  this.menuItem18,
																								  this.folderViewAddDefaultScriptMenuItem});
			this.folderViewAddMenuItem.Text = "&Add";
			// 
			// folderViewAddNewObjectMenuItem
			// 
			this.folderViewAddNewObjectMenuItem.Index = 0;
			this.folderViewAddNewObjectMenuItem.Text = "New &Object";
			this.folderViewAddNewObjectMenuItem.Click += new System.EventHandler(this.addNewObjectMenuItem_Click);
			// 
			// folderViewAddNewClassMenuItem
			// 
			this.folderViewAddNewClassMenuItem.Index = 1;
			this.folderViewAddNewClassMenuItem.Text = "New &Class";
			this.folderViewAddNewClassMenuItem.Click += new System.EventHandler(this.addNewClassMenuItem_Click);
			// 
			// folderViewAddNewFolderMenuItem
			// 
			this.folderViewAddNewFolderMenuItem.Index = 2;
			this.folderViewAddNewFolderMenuItem.Text = "New &Folder";
			this.folderViewAddNewFolderMenuItem.Click += new System.EventHandler(this.addNewFolderMenuItem_Click);
			// 
			// menuItem17
			// 
			this.menuItem17.Index = 3;
			this.menuItem17.Text = "-";
			// 
			// folderViewAddIconMenu
			// 
			this.folderViewAddIconMenu.Index = 4;
			this.folderViewAddIconMenu.Text = "Icon";
			this.folderViewAddIconMenu.Click += new System.EventHandler(this.addIconMenu_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 5;
			this.menuItem1.Text = "-";
			// 
			// folderViewAddExistingFileMenuItem
			// 
			this.folderViewAddExistingFileMenuItem.Index = 6;
			this.folderViewAddExistingFileMenuItem.Text = "&Existing File";
			this.folderViewAddExistingFileMenuItem.Click += new System.EventHandler(this.addExistingFileMenuItem_Click);
			// 
			// folderViewAddExistingFolderMenuItem
			// 
			this.folderViewAddExistingFolderMenuItem.Index = 7;
			this.folderViewAddExistingFolderMenuItem.Text = "E&xisting Folder";
			this.folderViewAddExistingFolderMenuItem.Click += new System.EventHandler(this.addExistingFolderMenuItem_Click);
			// 
			// menuItem18
			// 
			this.menuItem18.Index = 8;
			this.menuItem18.Text = "-";
			// 
			// folderViewAddDefaultScriptMenuItem
			// 
			this.folderViewAddDefaultScriptMenuItem.Index = 9;
			this.folderViewAddDefaultScriptMenuItem.Text = "&Default Script";
			this.folderViewAddDefaultScriptMenuItem.Click += new System.EventHandler(this.addDefaultScriptMenuItem_Click);
			// 
			// toolBar
			// 
			this.toolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																					   this.newToolToolBarButton,
																					   this.openToolToolBarButton,
																					   this.toolBarSeperator1,
																					   this.configureToolBarButton,
																					   this.initializeToolBarButton,
																					   this.invokeToolBarButton,
																					   this.closeToolBarButton,
																					   this.toolBarSeperator2,
																					   this.buildToolFileToolBarButton,
																					   this.installToolInHotkeysToolBarButton,
																					   this.uploadToWebtoolBarButton,
																					   this.toolBarButton1});
			this.toolBar.ButtonSize = new System.Drawing.Size(21, 21);
			this.toolBar.DropDownArrows = true;
			this.toolBar.ImageList = this.imageList;
			this.toolBar.Location = new System.Drawing.Point(0, 0);
			this.toolBar.Name = "toolBar";
			this.toolBar.ShowToolTips = true;
			this.toolBar.Size = new System.Drawing.Size(856, 28);
			this.toolBar.TabIndex = 1;
			this.toolBar.ButtonDropDown += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonDropDown);
			this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
			// 
			// newToolToolBarButton
			// 
			this.newToolToolBarButton.ImageIndex = 2;
			this.newToolToolBarButton.ToolTipText = "New Tool";
			// 
			// openToolToolBarButton
			// 
			this.openToolToolBarButton.ImageIndex = 1;
			this.openToolToolBarButton.ToolTipText = "Open Tool";
			// 
			// toolBarSeperator1
			// 
			this.toolBarSeperator1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// configureToolBarButton
			// 
			this.configureToolBarButton.ImageIndex = 10;
			this.configureToolBarButton.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.configureToolBarButton.ToolTipText = "Configure";
			// 
			// initializeToolBarButton
			// 
			this.initializeToolBarButton.ImageIndex = 8;
			this.initializeToolBarButton.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.initializeToolBarButton.ToolTipText = "Initialize";
			// 
			// invokeToolBarButton
			// 
			this.invokeToolBarButton.ImageIndex = 11;
			this.invokeToolBarButton.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.invokeToolBarButton.ToolTipText = "Invoke";
			// 
			// closeToolBarButton
			// 
			this.closeToolBarButton.ImageIndex = 9;
			this.closeToolBarButton.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.closeToolBarButton.ToolTipText = "Close";
			// 
			// toolBarSeperator2
			// 
			this.toolBarSeperator2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// buildToolFileToolBarButton
			// 
			this.buildToolFileToolBarButton.ImageIndex = 17;
			this.buildToolFileToolBarButton.ToolTipText = "Build distributable file.";
			// 
			// installToolInHotkeysToolBarButton
			// 
			this.installToolInHotkeysToolBarButton.ImageIndex = 18;
			this.installToolInHotkeysToolBarButton.ToolTipText = "Install tool in Hotkeys.";
			// 
			// uploadToWebtoolBarButton
			// 
			this.uploadToWebtoolBarButton.ImageIndex = 16;
			this.uploadToWebtoolBarButton.ToolTipText = "Upload to web.";
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// imageList
			// 
			this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageList.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Magenta;
			// 
			// propertyGrid
			// 
			this.propertyGrid.BackColor = System.Drawing.SystemColors.Control;
			this.propertyGrid.CommandsVisibleIfAvailable = true;
			this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyGrid.LargeButtons = false;
			this.propertyGrid.LineColor = System.Drawing.SystemColors.Control;
			this.propertyGrid.Location = new System.Drawing.Point(0, 0);
			this.propertyGrid.Name = "propertyGrid";
			this.propertyGrid.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
			this.propertyGrid.Size = new System.Drawing.Size(250, 271);
			this.propertyGrid.TabIndex = 2;
			this.propertyGrid.Text = "propertyGrid1";
			this.propertyGrid.ViewBackColor = System.Drawing.SystemColors.Window;
			this.propertyGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
			// 
			// leftPanel
			// 
			this.leftPanel.Controls.Add(this.propertiesTabControl);
			this.leftPanel.Controls.Add(this.splitter1);
			this.leftPanel.Controls.Add(this.filesTabControl);
			this.leftPanel.Dock = System.Windows.Forms.DockStyle.Left;
			this.leftPanel.Location = new System.Drawing.Point(0, 28);
			this.leftPanel.Name = "leftPanel";
			this.leftPanel.Size = new System.Drawing.Size(258, 519);
			this.leftPanel.TabIndex = 7;
			// 
			// propertiesTabControl
			// 
			this.propertiesTabControl.Alignment = System.Windows.Forms.TabAlignment.Bottom;
			this.propertiesTabControl.Controls.Add(this.descriptionTabPage);
			this.propertiesTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertiesTabControl.ImageList = this.imageList;
			this.propertiesTabControl.Location = new System.Drawing.Point(0, 221);
			this.propertiesTabControl.Name = "propertiesTabControl";
			this.propertiesTabControl.SelectedIndex = 0;
			this.propertiesTabControl.Size = new System.Drawing.Size(258, 298);
			this.propertiesTabControl.TabIndex = 2;
			// 
			// descriptionTabPage
			// 
			this.descriptionTabPage.Controls.Add(this.propertyGrid);
			this.descriptionTabPage.ImageIndex = 5;
			this.descriptionTabPage.Location = new System.Drawing.Point(4, 4);
			this.descriptionTabPage.Name = "descriptionTabPage";
			this.descriptionTabPage.Size = new System.Drawing.Size(250, 271);
			this.descriptionTabPage.TabIndex = 0;
			this.descriptionTabPage.Text = "Properties";
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter1.Location = new System.Drawing.Point(0, 218);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(258, 3);
			this.splitter1.TabIndex = 1;
			this.splitter1.TabStop = false;
			// 
			// filesTabControl
			// 
			this.filesTabControl.Alignment = System.Windows.Forms.TabAlignment.Bottom;
			this.filesTabControl.Controls.Add(this.filesTabPage);
			this.filesTabControl.Dock = System.Windows.Forms.DockStyle.Top;
			this.filesTabControl.ImageList = this.imageList;
			this.filesTabControl.Location = new System.Drawing.Point(0, 0);
			this.filesTabControl.Name = "filesTabControl";
			this.filesTabControl.SelectedIndex = 0;
			this.filesTabControl.Size = new System.Drawing.Size(258, 218);
			this.filesTabControl.TabIndex = 0;
			// 
			// filesTabPage
			// 
			this.filesTabPage.Controls.Add(this.folderView);
			this.filesTabPage.ImageIndex = 1;
			this.filesTabPage.Location = new System.Drawing.Point(4, 4);
			this.filesTabPage.Name = "filesTabPage";
			this.filesTabPage.Size = new System.Drawing.Size(250, 191);
			this.filesTabPage.TabIndex = 0;
			this.filesTabPage.Text = "Files";
			// 
			// folderView
			// 
			this.folderView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.folderView.Location = new System.Drawing.Point(0, 0);
			this.folderView.Name = "folderView";
			this.folderView.Path = "";
			this.folderView.SelectedPath = "";
			this.folderView.Size = new System.Drawing.Size(250, 191);
			this.folderView.TabIndex = 0;
			this.folderView.BeforeDelete += new BeforeDeleteEventHandler(this.folderView_BeforeDelete);
			this.folderView.SelectedPathChanged += new SelectedPathChangedEventHandler(this.folderViewSelectedPathChanged);
			// 
			// splitter2
			// 
			this.splitter2.Location = new System.Drawing.Point(258, 28);
			this.splitter2.Name = "splitter2";
			this.splitter2.Size = new System.Drawing.Size(3, 519);
			this.splitter2.TabIndex = 8;
			this.splitter2.TabStop = false;
			// 
			// tabControl
			// 
			this.tabControl.Alignment = System.Windows.Forms.TabAlignment.Bottom;
			this.tabControl.Controls.Add(this.tasksTabPage);
			this.tabControl.Controls.Add(this.outputTabPage);
			this.tabControl.Controls.Add(this.stackTraceTabPage);
			this.tabControl.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.tabControl.ImageList = this.imageList;
			this.tabControl.Location = new System.Drawing.Point(261, 409);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(595, 138);
			this.tabControl.TabIndex = 9;
			// 
			// tasksTabPage
			// 
			this.tasksTabPage.Controls.Add(this.tasksListView);
			this.tasksTabPage.ImageIndex = 3;
			this.tasksTabPage.Location = new System.Drawing.Point(4, 4);
			this.tasksTabPage.Name = "tasksTabPage";
			this.tasksTabPage.Size = new System.Drawing.Size(587, 111);
			this.tasksTabPage.TabIndex = 0;
			this.tasksTabPage.Text = "Task List";
			this.tasksTabPage.ToolTipText = "Show information on active tasks and build issues for the current tool project.";
			// 
			// tasksListView
			// 
			this.tasksListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							this.iconColumnHeader,
																							this.descriptionColumnHeader,
																							this.filenameColumnHeader,
																							this.lineColumnHeader});
			this.tasksListView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tasksListView.FullRowSelect = true;
			this.tasksListView.GridLines = true;
			this.tasksListView.Location = new System.Drawing.Point(0, 0);
			this.tasksListView.MultiSelect = false;
			this.tasksListView.Name = "tasksListView";
			this.tasksListView.Size = new System.Drawing.Size(587, 111);
			this.tasksListView.SmallImageList = this.imageList;
			this.tasksListView.TabIndex = 0;
			this.tasksListView.View = System.Windows.Forms.View.Details;
			this.tasksListView.SelectedIndexChanged += new System.EventHandler(this.tasksListView_SelectedIndexChanged);
			// 
			// iconColumnHeader
			// 
			this.iconColumnHeader.Text = "";
			this.iconColumnHeader.Width = 24;
			// 
			// descriptionColumnHeader
			// 
			this.descriptionColumnHeader.Text = "Description";
			this.descriptionColumnHeader.Width = 350;
			// 
			// filenameColumnHeader
			// 
			this.filenameColumnHeader.Text = "File";
			this.filenameColumnHeader.Width = 150;
			// 
			// lineColumnHeader
			// 
			this.lineColumnHeader.Text = "Line";
			// 
			// outputTabPage
			// 
			this.outputTabPage.Controls.Add(this.consoleView);
			this.outputTabPage.ImageIndex = 4;
			this.outputTabPage.Location = new System.Drawing.Point(4, 4);
			this.outputTabPage.Name = "outputTabPage";
			this.outputTabPage.Size = new System.Drawing.Size(587, 111);
			this.outputTabPage.TabIndex = 1;
			this.outputTabPage.Text = "Output";
			this.outputTabPage.ToolTipText = "Shows console output of the tool builder and running tools.";
			this.outputTabPage.Visible = false;
			// 
			// consoleView
			// 
			this.consoleView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.consoleView.Location = new System.Drawing.Point(0, 0);
			this.consoleView.Name = "consoleView";
			this.consoleView.Size = new System.Drawing.Size(587, 111);
			this.consoleView.TabIndex = 0;
			// 
			// stackTraceTabPage
			// 
			this.stackTraceTabPage.Controls.Add(this.stackTraceListView);
			this.stackTraceTabPage.ImageIndex = 15;
			this.stackTraceTabPage.Location = new System.Drawing.Point(4, 4);
			this.stackTraceTabPage.Name = "stackTraceTabPage";
			this.stackTraceTabPage.Size = new System.Drawing.Size(587, 111);
			this.stackTraceTabPage.TabIndex = 2;
			this.stackTraceTabPage.Text = "Stack Trace";
			this.stackTraceTabPage.ToolTipText = "Displays call stack on runtime exceptions to help diagnose the problem.";
			// 
			// stackTraceListView
			// 
			this.stackTraceListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																								 this.stackTraceImageColumnHeader,
																								 this.stackTraceLocationColumnHeader,
																								 this.stackTraceFileColumnHeader,
																								 this.stackTraceLineColumnHeader});
			this.stackTraceListView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.stackTraceListView.FullRowSelect = true;
			this.stackTraceListView.GridLines = true;
			this.stackTraceListView.Location = new System.Drawing.Point(0, 0);
			this.stackTraceListView.MultiSelect = false;
			this.stackTraceListView.Name = "stackTraceListView";
			this.stackTraceListView.Size = new System.Drawing.Size(587, 111);
			this.stackTraceListView.SmallImageList = this.imageList;
			this.stackTraceListView.TabIndex = 1;
			this.stackTraceListView.View = System.Windows.Forms.View.Details;
			this.stackTraceListView.SelectedIndexChanged += new System.EventHandler(this.stackTraceListView_SelectedIndexChanged);
			// 
			// stackTraceImageColumnHeader
			// 
			this.stackTraceImageColumnHeader.Text = "";
			this.stackTraceImageColumnHeader.Width = 24;
			// 
			// stackTraceLocationColumnHeader
			// 
			this.stackTraceLocationColumnHeader.Text = "Location";
			this.stackTraceLocationColumnHeader.Width = 350;
			// 
			// stackTraceFileColumnHeader
			// 
			this.stackTraceFileColumnHeader.Text = "File";
			this.stackTraceFileColumnHeader.Width = 150;
			// 
			// stackTraceLineColumnHeader
			// 
			this.stackTraceLineColumnHeader.Text = "Line";
			// 
			// splitter3
			// 
			this.splitter3.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitter3.Location = new System.Drawing.Point(261, 406);
			this.splitter3.Name = "splitter3";
			this.splitter3.Size = new System.Drawing.Size(595, 3);
			this.splitter3.TabIndex = 10;
			this.splitter3.TabStop = false;
			// 
			// panel
			// 
			this.panel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel.Location = new System.Drawing.Point(261, 28);
			this.panel.Name = "panel";
			this.panel.Size = new System.Drawing.Size(595, 378);
			this.panel.TabIndex = 11;
			// 
			// menuItem16
			// 
			this.menuItem16.Index = -1;
			this.menuItem16.Text = "";
			// 
			// ToolBuilderForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(856, 569);
			this.Controls.Add(this.panel);
			this.Controls.Add(this.splitter3);
			this.Controls.Add(this.tabControl);
			this.Controls.Add(this.splitter2);
			this.Controls.Add(this.leftPanel);
			this.Controls.Add(this.toolBar);
			this.Controls.Add(this.statusBar);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu;
			this.Name = "ToolBuilderForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Form1";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ToolBuilderForm_Closing);
			this.Load += new System.EventHandler(this.ToolBuilderForm_Load);
			this.leftPanel.ResumeLayout(false);
			this.propertiesTabControl.ResumeLayout(false);
			this.descriptionTabPage.ResumeLayout(false);
			this.filesTabControl.ResumeLayout(false);
			this.filesTabPage.ResumeLayout(false);
			this.tabControl.ResumeLayout(false);
			this.tasksTabPage.ResumeLayout(false);
			this.outputTabPage.ResumeLayout(false);
			this.stackTraceTabPage.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#endregion

		#region Props

		/// <summary>
		/// Filename of the current editor, or an empty string when none is open.
		/// </summary>
		private string editorFile
		{
			get {return ((currentEditor != null) ? currentEditor.Filename : "");}
		}
		
		private bool doesCurrentToolBuild
		{
			get
			{
				// Persisting raises OnBeforePersist, which stops the host, and then OnPersist,
				// which calls updateRemoteToolHost. After a clean compile the explicit call below
				// finds changeSinceLastCompile cleared and does not compile again.
				if(currentEditor != null && currentEditor.HasUnpersistedChanges)
					//the persistchanges fire individual OnPersist events that update the remote tool host,
					//so this generally won't fire currentEditor_onpersist functions
					//events on the editor are fired before this one.
					currentEditor.Persist();
					

				// Frames from an earlier run are cleared before a possible rebuild, so they are
				// not shown beside a new build.
				stackTraceListView.Items.Clear();
				// Output is shown so compile and tool console messages are visible while building.
				tabControl.SelectedTab = outputTabPage;
				// Reading this property has side effects. It saves pending edits, clears the stack
				// trace list, switches to the Output tab and may recompile and restart the host.
				return updateRemoteToolHost();
			}
		}
		#endregion
	
		#region Create/open
		/// <summary>
		/// Creates the folder, which does nothing if it exists, writes a new description with the
		/// given name, and adds the template ToolInterface.cs. An existing ToolInterface.cs there
		/// is overwritten.
		/// </summary>
		private static void createTool(string name, string path)
		{
			Directory.CreateDirectory(path);
			
			ToolDescription td = new ToolDescription(true);
			td.Name = name;
			
			// Written under Globals.ToolDescriptionFileName, the same file getReferencedAssemblies
			// reads back before each compile.
			HotKeysLib.LaxSerialization.LaxSerialize(td,Path.Combine(path,Globals.ToolDescriptionFileName));
			createDefaultScript(Path.Combine(path,"ToolInterface.cs"));
		}

		/// <summary>
		/// Copies the embedded template's text verbatim to path; the writer opens with append
		/// false, so an existing file is replaced.
		/// </summary>
		private static void createDefaultScript(string path)
		{
			using(StreamReader sr = new StreamReader(System.Reflection.Assembly.GetAssembly(typeof(ToolBuilderForm)).GetManifestResourceStream("HotkeysToolBuilder.Template.ToolInterface.cs")))
			using(StreamWriter sw = new StreamWriter(path,false))
				sw.Write(sr.ReadToEnd());
		}

		/// <summary>
		/// Saves the outgoing project's settings and pending edits, disposes the editor, and stops
		/// the old host before opening the new tool. The order matters because saveProjectSettings
		/// reads currentEditor.Filename.
		/// </summary>
		private void setCurrentTool(string path)
		{
			// A folder without a tool description is refused, and the current tool stays open.
			if(Tool.OpenTool(path) == null)
			{
				MessageBox.Show(this,path + " holds no " + Globals.ToolDescriptionFileName + ".","Not a tool folder",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Information);
				return;
			}

			// An empty Path means no tool was open yet, so there is no outgoing project whose
			// settings need saving.
			if(folderView.Path != "")
				saveProjectSettings();
			
			if(currentEditor != null)
			{
				if(currentEditor.HasUnpersistedChanges)
					currentEditor.Persist();

				// The panel is cleared before disposal so the disposed control is no longer
				// parented, and the editor leaves cachedControls so it is not used again.
				panel.Controls.Clear();
				cachedControls.Remove(currentEditor.GetType());
				
				((Control)currentEditor).Dispose();

				currentEditor = null;
			}

			
			// Clears the grid so it shows nothing from the previous tool or its editor.
			propertyGrid.SelectedObject = null;
			

			if(remoteToolHost != null)
			{
				try
				{
                    remoteToolHost.Stop();
				}
				catch(Exception ex)
				{
					// A failing stop is only logged, so opening the new tool still goes on.
					System.Console.WriteLine(ex.ToString());
				}
				remoteToolHost = null;
				// Forces a collection after dropping the host, presumably so its resources are
				// released before the new tool loads.
				System.GC.Collect();
			}

			// Opens the tool again to read its description; its Name goes into the window title.
			ToolDescription td = Tool.OpenTool(path).Description;
			this.Text = td.Name + " - altator hotkeys tool builder";
			// From here on every compile, reference scan, drop-down and settings call works on
			// this folder.
			folderView.Path = path;
			// Selects the document that was open when this tool was last left, if one was stored.
			loadProjectSettings(path);

			// Stored so loadIDESettings reopens this tool on the next start.
			Settings.GetSettings().LastToolPath = path;

			// Compiles and starts the new tool at once: it has not been compiled in this session.
			changeSinceLastCompile = true;
			updateRemoteToolHost();
		}
		#endregion

		#region Tool compile/run

		/// <summary>
		/// Compiles all sources of the tool folder in one batch into a library. Compile errors come
		/// back inside the results rather than as exceptions, and updateRemoteToolHost reads them
		/// from there.
		/// </summary>
		private CompilerResults compileTool()
		{
			CSharpCodeProvider csc = new CSharpCodeProvider();
			ICodeCompiler cc = csc.CreateCompiler();
			string[] referencedAssemblies = getReferencedAssemblies();
			// The output is written as tool.dll inside the tool folder itself.
			// getReferencedAssemblies scans that folder for *.dll and leaves tool.dll out.
			CompilerParameters cp = new CompilerParameters(referencedAssemblies,Path.Combine(folderView.Path,"tool.dll"),false);
			// The false passed to the constructor turns off debug information; this line keeps the
			// output a library rather than an executable.
			cp.GenerateExecutable = false;
			
			//setup sources
			string[] toolSources = getToolSources();

			// Sources are passed as text rather than file paths; each starts with a #line that
			// names its file, so compiler errors carry the real source file name.
			return cc.CompileAssemblyFromSourceBatch(cp,toolSources);
		}

		/// <summary>
		/// Builds the reference list in this order: the GAC names from the tool description, the
		/// assembly that defines HotKey, then every .dll in the tool folder tree except tool.dll.
		/// </summary>
		private string[] getReferencedAssemblies()
		{
			System.Collections.ArrayList references = new System.Collections.ArrayList();

			//read the tooldescription file of the current tool and add any specified gac references
			ToolDescription td = (ToolDescription)LaxSerialization.LaxDeserialize(Path.Combine(folderView.Path,Globals.ToolDescriptionFileName));
			// For example, a GAC reference whose name is System.Xml adds the plain string
			// System.Xml.dll.
			foreach(AssemblyName an in td.GacReferences)
			{
				// GAC references are passed by simple file name only, so the compiler has to
				// resolve them from its own search paths.
				references.Add(an.Name + ".dll");
			}

			//add references
			references.Add(typeof(HotKey).Assembly.Location);

			// Every .dll anywhere under the tool folder, including subfolders, becomes a
			// reference, but for the tool.dll that the compile writes.
			findFilesOfType(folderView.Path,references,"*.dll");
			// ArrayList.Remove compares the strings by value, so only an entry with exactly this
			// path is dropped; when no such entry exists, Remove does nothing.
			references.Remove(Path.Combine(folderView.Path,"tool.dll"));

			string[] ss = new String[references.Count];
			references.CopyTo(ss);
			return ss;
		}

		/// <summary>
		/// Returns the text of each source rather than its path, in the order findFilesOfType found
		/// the files.
		/// </summary>
		private string[] getToolSources()
		{
			System.Collections.ArrayList sources = new System.Collections.ArrayList();
			// Every .cs file anywhere under the tool folder is compiled, including ones in nested
			// folders.
			findFilesOfType(folderView.Path,sources,"*.cs");

			string[] arr = new string[sources.Count];
			for(int i = 0; i < sources.Count; i++)
			{
				StreamReader sr = new StreamReader((string)sources[i]);
				arr[i] = "#line 1 \"" + sources[i] + "\"" + Environment.NewLine + sr.ReadToEnd();
				sr.Close();
			}

			return arr;
		}
		
		/// <summary>
		/// Walks the tree depth first and adds files of the current folder before those of its
		/// subfolders. A missing folder or a null list adds nothing.
		/// </summary>
		private void findFilesOfType(string path, IList list, string extension)
		{
			if(Directory.Exists(path) && list != null)
			{
				//add all files in current directory to the list
				foreach(string ss in Directory.GetFiles(path,extension))
				{
					list.Add(ss);
				}

				//for all subdirectories call this function again
				foreach(string sd in Directory.GetDirectories(path))
				{
					findFilesOfType(sd,list,extension);
				}
			}
		}
		#endregion

		#region IDE Settings
		/// <summary>
		/// Reopens the last tool when its folder still exists and Tool.OpenTool can read it, then
		/// restores the window bounds and the three pane sizes that saveIDESettings stored.
		/// </summary>
		private void loadIDESettings()
		{
			//Load last project
			if(Settings.GetSettings().LastToolPath != "" && Directory.Exists(Settings.GetSettings().LastToolPath))
			{
				Tool lastTool = Tool.OpenTool(Settings.GetSettings().LastToolPath);
				if(lastTool != null)
				{
					setCurrentTool(Settings.GetSettings().LastToolPath);
					// Overrides the result of the compile setCurrentTool has just run, so the next
					// build or action compiles the tool again.
					changeSinceLastCompile = true;
				}
			}
			
			//load window positions and sizes
			Location = Settings.GetSettings().LastMainWindowLocation;
			Size = Settings.GetSettings().LastMainWindowSize;
			// The window state is applied after Location and Size, so the stored normal bounds sit
			// beneath a maximised window.
			WindowState = Settings.GetSettings().LastMainWindowState;
			filesTabControl.Height = Settings.GetSettings().LastFilesTabControlHeight;
			leftPanel.Width = Settings.GetSettings().LastLeftPanelWidth;
			tabControl.Height = Settings.GetSettings().LastTabControlHeight;
		}

		private void saveIDESettings()
		{
			// Location and size are saved only while the window is in the normal state, so a
			// maximised or minimised window does not overwrite the restore bounds.
			if(WindowState == FormWindowState.Normal)
			{
				Settings.GetSettings().LastMainWindowLocation = Location;
				Settings.GetSettings().LastMainWindowSize = Size;
			}

			// The window state and the pane sizes are saved whatever the state is.
			Settings.GetSettings().LastMainWindowState = WindowState;
			Settings.GetSettings().LastFilesTabControlHeight = filesTabControl.Size.Height;
			Settings.GetSettings().LastLeftPanelWidth = leftPanel.Size.Width;
			Settings.GetSettings().LastTabControlHeight = tabControl.Size.Height;
			// Writes the environment settings out; saveIDESettings runs from the Closing handler.
			Settings.PersistSettings();
		}
		#endregion

		#region Project Settings
		/// <summary>
		/// Records the editor's file as the tool's last document and writes the project settings.
		/// With no editor, or an editor without a file, the stored document stays as it was.
		/// </summary>
		private void saveProjectSettings()
		{
			if(folderView.Path != "")
			{
				ProjectSettings ps = ProjectSettings.GetSettings(folderView.Path);

				if(currentEditor != null && currentEditor.Filename != "")
					ps.LastDocumentPath = currentEditor.Filename;

				ProjectSettings.PersistSettings();
			}
		}


		/// <summary>
		/// An empty LastDocumentPath leaves the folder view's selection unchanged.
		/// </summary>
		private void loadProjectSettings(string toolPath)
		{
			ProjectSettings ps = ProjectSettings.GetSettings(toolPath);

			if(ps.LastDocumentPath != "")
				folderView.SelectedPath = ps.LastDocumentPath;
		}
		#endregion

		#region Editor handling
		/// <summary>
		/// Opens file in specified editor. 
		/// </summary>
		/// <param name="filename"></param>
		/// <param name="editorType"></param>
		private void openFileInEditor(string filename, Type editorType, bool reload)
		{
			//switch editors if necessary
			if(currentEditor != null && currentEditor.GetType() != editorType)
			{
				// An editor of another type is parked in cachedControls under its type instead of
				// being disposed. The ContainsValue check stops it being added a second time,
				// which Hashtable.Add would reject with an exception.
				if(!cachedControls.ContainsValue(currentEditor))
					cachedControls.Add(currentEditor.GetType(),currentEditor);

				// This only takes the editor out of panel; the control stays alive in
				// cachedControls.
				panel.Controls.Clear();
				currentEditor = null;
				// Removes the old editor's verb buttons while currentEditor is null, so none are
				// added back.
				updateEditorToolbarButtons();
				
				System.GC.Collect();
			}

			//open new editor if necessary
			if(currentEditor == null)
				currentEditor = (IEditor)cachedControls[editorType];

			// A newly built editor is wired here once. A cached one already has its handlers, so
			// they are not attached twice, and every editor shares the form's property grid.
			if(currentEditor == null)
			{
				currentEditor = (IEditor)Activator.CreateInstance(editorType);
				currentEditor.OnChange +=new EventHandler(currentEditor_OnChange);
				currentEditor.OnBeforePersist +=new EventHandler(currentEditor_OnBeforePersist);
				currentEditor.OnPersist +=new EventHandler(currentEditor_OnPersist);
				currentEditor.PropertyGrid = propertyGrid;
			}

			//add to panel
            if(!panel.Controls.Contains((Control)currentEditor))
			{
				panel.Controls.Add((Control)currentEditor);
				((Control)currentEditor).Dock = DockStyle.Fill;
			}

			// Runs even when the editor did not change, and then rebuilds the same verb buttons.
			updateEditorToolbarButtons();

			//open file
			if(currentEditor.Filename != filename || reload)
				currentEditor.Filename = filename;
		}
		#endregion

		#region Helper functions
		/// <summary>
		/// Returns true when the tool compiled without errors and the host was started. For
		/// example, after an edit with a host running it stops the host and compiles; with no
		/// errors it clears the flag, starts the host and empties the task list, while with two
		/// errors the flag stays set, Start is not called, both errors are listed and the result is
		/// false. With nothing changed it only restarts the host and returns true.
		/// </summary>
		private bool updateRemoteToolHost()
		{
			try
			{
				CompilerResults cr = null;
				// The host is stopped before compiling because the compiler writes tool.dll into
				// the tool folder, which the running host may be using.
				if(changeSinceLastCompile && remoteToolHost != null)
				{
                    remoteToolHost.Stop();
				}

				// Skipped when nothing changed, so cr stays null and the task list keeps the
				// results of the last compile.
				if(changeSinceLastCompile) //otherwise stop fails
					cr = compileTool();

				// A compile with errors leaves the tool marked as changed, so the next action or
				// build compiles again and the task list shows the errors again.
				changeSinceLastCompile = cr != null && cr.Errors.HasErrors;

				// A host that already exists is restarted here. A new one is created only when
				// there was none, so Start is called at most once per path below; after a
				// compile with errors no tool is started.
				if(remoteToolHost != null && !changeSinceLastCompile)
					remoteToolHost.Start();

				if(remoteToolHost == null)
				{
					// The host is bound to the current tool folder; setCurrentTool and
					// folderView_BeforeDelete null the field so this builds a host for the right
					// folder.
					remoteToolHost = new ToolRemoteHost(folderView.Path);
					if(!changeSinceLastCompile)
						remoteToolHost.Start();
				}

				// updateTaskList clears the list first, so a compile without errors or warnings
				// leaves it empty.
				if(cr != null)
					updateTaskList(cr);
			}
			catch(Exception ex)
			{
				// The failure row has no Tag. tasksListView_SelectedIndexChanged checks the Tag
				// for null before casting, so this row does nothing when selected.
				tasksListView.Items.Clear();
				// The exception's message, source and method name fill the Description, File and
				// Line columns; the item's own text sits under the image column.
				ListViewItem item = new ListViewItem();
				item.SubItems.Add(ex.Message);
				item.SubItems.Add(ex.Source);
				// TargetSite can be null for some exceptions, which would throw again inside this
				// handler.
				item.SubItems.Add(ex.TargetSite.Name);
				item.ImageIndex = 12;
				tasksListView.Items.Add(item);
				tabControl.SelectedTab = tasksTabPage;
				return false;
			}

			return !changeSinceLastCompile;
		}

		/// <summary>
		/// Maps each EditorVerb to the imageList index of its icon.
		/// </summary>
		private Hashtable verbImageIndexHashtable = new System.Collections.Hashtable();
		
		/// <summary>
		/// Each verb's image is added to imageList only once and the index is remembered. Later
		/// toolbar rebuilds reuse that index so the list does not keep growing.
		/// </summary>
		private int getCustomVerbImageIndex(EditorVerb verb)
		{
			if(verbImageIndexHashtable.ContainsKey(verb))
				return (int)verbImageIndexHashtable[verb];
			else
			{
				// The image comes from the editor current at the first request, so a verb keeps
				// that icon under later editors too; magenta is transparent, as for the rest of
				// imageList.
				int index = imageList.Images.Add(currentEditor.GetVerbImage(verb),Color.Magenta);
				verbImageIndexHashtable.Add(verb,index);
				return index;
			}
		}

		/// <summary>
		/// Appends one button per custom verb of the current editor after the fixed buttons. The
		/// button's Tag holds the verb so toolBar_ButtonClick can run it.
		/// </summary>
		private void updateEditorToolbarButtons()
		{
			// Layout is suspended while buttons are removed and added, and is done once on resume.
			toolBar.SuspendLayout();

			// Old verb buttons are removed before the new editor's verbs are added, so there are
			// never duplicates between editor switches.
			removeEditorToolBarButtons();
			if(currentEditor != null && currentEditor.CustomVerbs != null)
			{
				foreach(EditorVerb ev in currentEditor.CustomVerbs)
				{
					ToolBarButton b = new ToolBarButton();
					b.Tag = ev;
					b.ToolTipText = ev.Description;
					b.ImageIndex = getCustomVerbImageIndex(ev);
					

					toolBar.Buttons.Add(b);
					// Recorded so the next rebuild removes exactly these buttons.
					editorButtonsHashtable.Add(b,ev);
				}
			}

			toolBar.ResumeLayout();
		}

		private void removeEditorToolBarButtons()
		{
			if(editorButtonsHashtable != null)
				foreach(ToolBarButton b in editorButtonsHashtable.Keys)
					toolBar.Buttons.Remove(b);

			editorButtonsHashtable = new System.Collections.Hashtable();
		}

		/// <summary>
		/// Lists every entry of the results, warnings included, as one row with the CompilerError
		/// as Tag, so selecting it can open the file at that spot. Nothing is listed while no host
		/// exists.
		/// </summary>
		private void updateTaskList(CompilerResults compilerResult)
		{
			tasksListView.Items.Clear();

			if(remoteToolHost != null && compilerResult != null)
			{
				foreach(CompilerError ce in compilerResult.Errors)
				{
					ListViewItem item = new ListViewItem();
					
					item.SubItems.Add(ce.ErrorText);
					item.SubItems.Add(ce.FileName);
					item.SubItems.Add(ce.Line.ToString());
					item.Tag = ce;
					item.ImageIndex = 12;
					
					tasksListView.Items.Add(item);
				}
			}
		}
		#endregion

		#region Toolbar actions
		/// <summary>
		/// Builds a new menu of the tool's actions each time a drop-down arrow is pressed and
		/// remembers which call the pressed button stands for; the call is made later, when an item
		/// is clicked.
		/// </summary>
		private void toolBar_ButtonDropDown(object sender, ToolBarButtonClickEventArgs e)
		{
			menu = new ContextMenu();
			
			//re-open tool to ensure latest action names
			Tool t = Tool.OpenTool(folderView.Path);
			// Nothing below runs if the tool cannot be opened. In that case testType keeps its
			// previous value and the button shows no new menu.
			if(t != null && t.Description != null)
			{
				// menuActionTable is rebuilt on each drop-down, so item_Click maps the clicked
				// item through the most recent menu only.
				menuActionTable = new Hashtable(t.Description.actionDescriptions.Length);
				foreach(ActionDescription ad in t.Description.ActionDescriptions)
				{
					MenuItem mi = new MenuItem(ad.Name);
					mi.Click +=new EventHandler(item_Click);
					menu.MenuItems.Add(mi);
					// The MenuItem itself is the key, so item_Click finds the action from its
					// sender.
					menuActionTable.Add(mi,ad);
				}

				// Replaces the empty menu the constructor gave the button.
				e.Button.DropDownMenu = menu;
	
				if(e.Button == configureToolBarButton)
					testType = TestTypes.Configure;
				else if(e.Button == initializeToolBarButton)
					testType = TestTypes.Initialize;
				else if(e.Button == invokeToolBarButton)
					testType = TestTypes.Invoke;
				else if(e.Button == closeToolBarButton)
					testType = TestTypes.Close;
				else
					testType = TestTypes.None;
			}
		}

		/// <summary>
		/// Rebuilds and restarts the tool if needed, then makes the chosen call on the host for the
		/// clicked action. The action's ID is always passed, and every call except Close also
		/// passes the string ToolBuilder.
		/// </summary>
		private void item_Click(object sender, System.EventArgs e)
		{
			// Compile errors and an exception inside updateRemoteToolHost both end here, before
			// any call reaches the host.
			if(!doesCurrentToolBuild)
			{
				MessageBox.Show(this,"The tool failed to compile. Please review the tasks in the task list.","Compilation failed",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Error);
				return;
			}

			
			// remoteToolHost is set by the doesCurrentToolBuild check above, which compiles and
			// starts the host as needed.
			ITool t = remoteToolHost;

			try
			{
				// TestTypes.None matches no case, so nothing is called.
				switch(testType)
				{
					case TestTypes.Configure:
					{
						t.ShowActionConfigDialog(((ActionDescription)menuActionTable[sender]).ID,"ToolBuilder");
						break;
					}
					case TestTypes.Initialize:
					{
						t.InitializeAction(((ActionDescription)menuActionTable[sender]).ID,"ToolBuilder");
						break;
					}
					case TestTypes.Invoke:
					{
						t.InvokeAction(((ActionDescription)menuActionTable[sender]).ID,"ToolBuilder");
						break;
					}
					case TestTypes.Close:
					{
						t.CloseAction(((ActionDescription)menuActionTable[sender]).ID);
						break;
					}
				}
			}
			catch(Exception ex)
			{
				// Only an exception with an inner exception is parsed into the stack trace list.
				// Any other exception just shows its message.
				Exception inex = ex.InnerException;

				if(inex == null)
				{
					MessageBox.Show(ex.Message,"Unhandled exception",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Error);
					return;
				}

				tabControl.SelectedTab = stackTraceTabPage;
				// Splits on both '\r' and '\n', so a CRLF stack trace yields empty entries between
				// lines; the empty-string check below skips them.
				string[] lines = inex.StackTrace.Split(Environment.NewLine.ToCharArray()); //split into individual lines
				foreach(string line in lines)
				{
					string s = line.Trim();
					if(s != "" && s.IndexOf(" in tool://") != -1)
					{
						// Drops the leading "at " that each stack frame line starts with, so
						// methodName begins at the method itself.
						s = s.Remove(0,3);
						string methodName = s.Substring(0,s.IndexOf(" in tool://"));
						string restOfLine = s.Substring(s.IndexOf("/script/")+8);

						string[] rsplit = restOfLine.Split(":".ToCharArray());
					
						// The script's path after "/script/" is taken in the tool folder.
						// stackTraceListView_SelectedIndexChanged reads that column as the file to
						// open.
						string filename = Path.Combine(folderView.Path,rsplit[0]);
						// rsplit[1] is the part after the first colon, so "A.cs:line 12" gives
						// "12". A path after "/script/" that itself holds a colon would shift this
						// index.
						string lineNumber = rsplit[1].Replace("line ","");

						ListViewItem item = new ListViewItem();
						ListViewItem.ListViewSubItem sub = new ListViewItem.ListViewSubItem(item,methodName);
						item.SubItems.Add(sub);
						sub = new ListViewItem.ListViewSubItem(item,filename);
						item.SubItems.Add(sub);
						sub = new ListViewItem.ListViewSubItem(item,lineNumber);
						item.SubItems.Add(sub);
						// The Tag holds the inner exception, which the property grid shows when
						// the row is selected.
						item.Tag = inex;
						item.ImageIndex = 12;
						stackTraceListView.Items.Add(item);
					}
				}

				// The first row is the innermost frame. Selecting it fires
				// stackTraceListView_SelectedIndexChanged, which opens its file at that line.
				if(stackTraceListView.Items.Count > 0)
					stackTraceListView.Items[0].Selected = true;
				
				MessageBox.Show(inex.Message,"Unhandled exception",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Writes the template script as ToolInterface.cs in the folder selected in the folder
		/// view. When that name is taken, the user picks another name or cancels, and a chosen
		/// existing file is overwritten.
		/// </summary>
		private void addDefaultScriptMenuItem_Click(object sender, System.EventArgs e)
		{
			string f = Path.Combine(folderView.CurrentFolder,"ToolInterface.cs");
			if(File.Exists(f))
			{
				SaveFileDialog sfd = new SaveFileDialog();
				sfd.FileName = f;
				if(sfd.ShowDialog(this) == DialogResult.OK)
					f = sfd.FileName;
				else
					return;
			}

			createDefaultScript(f);
		}

		#endregion

		#region Events

		/// <summary>
		/// Saves pending edits before switching. A .cs file then opens in a ScriptEditor and a .xml
		/// file in an ObjectEditor, each reloaded from disk; folders and other extensions leave the
		/// current editor as it is.
		/// </summary>
		private void folderViewSelectedPathChanged(object sender, FolderViewEventArgs e)
		{
			//load into editor
			propertyGrid.SelectedObject = null;

			if(currentEditor != null && currentEditor.HasUnpersistedChanges)
				currentEditor.Persist();

			string filename = e.SelectedPath;

			//if the file is a directory then don't open it
			//otherwise do
			if(Directory.Exists(filename))
				return;

			
			// Lower-casing makes the match ignore case, so A.CS opens as a script too.
			string extension = Path.GetExtension(filename).ToLower();
			if(extension == ".cs")
				openFileInEditor(filename,typeof(ScriptEditor),true);
			
			if(extension == ".xml")
				openFileInEditor(filename,typeof(ObjectEditor),true);
		}


		/// <summary>
		/// Creates the tool with createTool, reads its description back, fills in friendlier
		/// defaults and one sample action, writes it again and opens the tool.
		/// </summary>
		private void newToolMenuItem_Click(object sender, System.EventArgs e)
		{
			NewToolForm newToolDialog = new NewToolForm();
			
			if(DialogResult.OK == newToolDialog.ShowDialog())
			{
				createTool(newToolDialog.ToolName,newToolDialog.ToolPath);

				ToolDescription td = (ToolDescription)LaxSerialization.LaxDeserialize(Path.Combine(newToolDialog.ToolPath,Globals.ToolDescriptionFileName));
				
				//set some friendlier defaults
				td.Description = "Default description provided by the tool builder environment. Please replace this with your own.";
				td.FriendlyName = "New tool";
				ActionDescription ad = new ActionDescription();
				ad.Name = "Hello world";
				ad.ID = "HelloWorldAction";
				// Replaces the action list with a single action; the drop-downs list it by its
				// Name and the host receives its ID.
				td.ActionDescriptions = new ActionDescription[]{ad};
			
				LaxSerialization.LaxSerialize(td,Path.Combine(newToolDialog.ToolPath,Globals.ToolDescriptionFileName));

				setCurrentTool(newToolDialog.ToolPath);
			}

		}
		
		private void createOrInstallToolMenuItem_Click(object sender, System.EventArgs e)
		{
			// The Build menu's items do what the toolbar's build and install buttons do.
			toolBar_ButtonClick(sender, new ToolBarButtonClickEventArgs(sender == createToolFileMenuItem ? buildToolFileToolBarButton : installToolInHotkeysToolBarButton));
		}

		/// <summary>
		/// Dispatches on the pressed button. New and open reuse the menu handlers, build and
		/// install package the tool, and a button whose Tag is an EditorVerb runs that verb; the
		/// upload button and the separators match no branch.
		/// </summary>
		private void toolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if(e.Button == newToolToolBarButton)
			{
				newToolMenuItem_Click(sender,e);
			}
			else if(e.Button == openToolToolBarButton)
			{
				openToolMenuItem_Click(sender,e);
			}
			else if(e.Button == buildToolFileToolBarButton || e.Button == installToolInHotkeysToolBarButton)
			{
				// Reading doesCurrentToolBuild saves pending edits and may recompile before the
				// file is packaged.
				if (!doesCurrentToolBuild)
				{
					// Answering Yes packages the folder even though the compile failed.
					if(DialogResult.No == MessageBox.Show(this,"The tool failed to compile. Do you want to continue?","Compilation failed",System.Windows.Forms.MessageBoxButtons.YesNo,System.Windows.Forms.MessageBoxIcon.Question))
						return;
				}
				tabControl.SelectedTab = outputTabPage;
				// The per-tool settings hold the last output path and target executable, so
				// repeated builds reuse them.
				ProjectSettings settings = ProjectSettings.GetSettings(folderView.Path);

				// The path dialog is skipped after the first save unless the settings say
				// AlwaysAsk. A chosen path is stored in the project settings.
				if(settings.LastToolFilePath == null || settings.LastToolFilePath == "" || settings.AskForToolFilePath == SettingsPathOption.AlwaysAsk)
				{
					SaveFileDialog sfd = new SaveFileDialog();
					sfd.Title = "Save Keyboard Tool File As...";
					sfd.FileName = settings.LastToolFilePath;
					// For example, with type name X and extension .y the filter reads "X
					// (*.y)|*.y|All files (*.*)|*.*".
					sfd.Filter = string.Format("{0} (*{1})|*{1}|All files (*.*)|*.*",Globals.ToolFileTypename,Globals.ToolFileExtension);
					sfd.FilterIndex = 0;

					if(sfd.ShowDialog(this) == DialogResult.OK)
						settings.LastToolFilePath = sfd.FileName;
					else
						return;
				}

				Console.WriteLine("Creating new tool file: {0}",settings.LastToolFilePath);

                try
				{
					// Packages the tool folder into the file. On failure the error is logged and
					// shown, and install is not tried.
					Tool.CreateToolFile(folderView.Path, settings.LastToolFilePath);
					Console.WriteLine("Successfully created tool file: {0}", settings.LastToolFilePath);
				}
				catch(Exception ex)
				{
                    Console.WriteLine("Failed to created tool file: {0}", settings.LastToolFilePath);
                    Console.WriteLine("An exception occured: {0}",ex.ToString());
					MessageBox.Show(this,string.Format("Failed to create tool file {0} because: {1}",settings.LastToolFilePath,ex.Message),"Could not create tool.",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Warning);
					return;
				}
				
				if(e.Button == installToolInHotkeysToolBarButton)
				{
					// The stored executable is reused only if it still exists and its name ends in
					// hotkeys.exe. Otherwise the user is asked again.
					if(settings.LastTargetHotkeysExe != "" && File.Exists(settings.LastTargetHotkeysExe) && settings.LastTargetHotkeysExe.ToLower().EndsWith("hotkeys.exe") && settings.AskForTargetHotkeysExe != SettingsPathOption.AlwaysAsk)
					{
						//all well
					}
					else
					{
						OpenFileDialog ofd = new OpenFileDialog();
						ofd.Title = "Select target hotkeys.exe";
						ofd.DereferenceLinks = true;
						ofd.FileName = settings.LastTargetHotkeysExe;
						ofd.Filter = "Hotkeys executable (*.exe)|*.exe";
						ofd.FilterIndex = 0;


						if(ofd.ShowDialog(this) == DialogResult.OK)
							settings.LastTargetHotkeysExe = ofd.FileName;
						else
							return;
					}

					// The target executable is asked to install the file through its own command
					// line. Process.Start returns without waiting, so success here only means the
					// launch worked.
					string arguments = string.Format("InstallFile filename=\"{0}\"",settings.LastToolFilePath);
					// With tool file p the arguments read InstallFile filename="p".
					ProcessStartInfo psi = new ProcessStartInfo(settings.LastTargetHotkeysExe,arguments);
					psi.UseShellExecute = true;

					Console.WriteLine("Installing tool file: {0}",settings.LastToolFilePath);
					Console.WriteLine("Shell Execute: {0} {1}",settings.LastTargetHotkeysExe,arguments);
					try
					{
						Process.Start(psi);
						Console.WriteLine("Done. Please check hotkeys for any installation dialogs.",settings.LastTargetHotkeysExe,arguments);
					}
					catch(Exception ex)
					{
                        Console.WriteLine("Failed to install tool file: {0}", settings.LastToolFilePath);
                        Console.WriteLine("An exception occured: {0}",ex.ToString());
						MessageBox.Show(this,string.Format("Failed to install tool file {0} because: {1}",settings.LastToolFilePath,ex.Message),"Could not create tool.",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Warning);
						return;
					}
				}
			}
			else if(e.Button.Tag != null && e.Button.Tag.GetType() == typeof(EditorVerb) && currentEditor != null)
			{
				//execute custom verb
				currentEditor.ExecuteVerb((EditorVerb)e.Button.Tag);
			}
		}

		/// <summary>
		/// Saves the open tool's last document, then the window layout; nothing here cancels the
		/// close.
		/// </summary>
		private void ToolBuilderForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(folderView.Path != "")
				saveProjectSettings();

			saveIDESettings();
		}

		/// <summary>
		/// Runs when the form loads: restores the last tool and the layout, then moves the Add
		/// submenu into the folder view's context menu.
		/// </summary>
		private void ToolBuilderForm_Load(object sender, System.EventArgs e)
		{
			//load ide settings
			loadIDESettings();


			//set up folderview's context menus
			// The item moves from the main menu; Mono would otherwise leave it in both menus.
			mainMenu.MenuItems.Remove(folderViewAddMenuItem);
			folderView.ContextMenu.MenuItems.Add(0,folderViewAddMenuItem);
			// Inserts the Add submenu and a separator at the top of the folder view's own context
			// menu.
			folderView.ContextMenu.MenuItems.Add(1,new MenuItem("-"));
			
		}

		#endregion

		/// <summary>
		/// Any edit marks the tool for a recompile on the next updateRemoteToolHost.
		/// </summary>
		private void currentEditor_OnChange(object sender, EventArgs e)
		{
			changeSinceLastCompile = true;
		}

		/// <summary>
		/// Stops the running tool before the editor writes its file. A failing stop is only logged
		/// and the save goes on, and OnPersist then compiles and starts the tool again.
		/// </summary>
		private void currentEditor_OnBeforePersist(object sender, EventArgs e)
		{
			try
			{
				if(remoteToolHost != null)
                    remoteToolHost.Stop();
			}
			catch(Exception ex)
			{
				System.Console.WriteLine(ex.ToString());
			}
		}
		
		/// <summary>
		/// Shows the selected compiler error in the property grid and, when its file exists, opens
		/// it in a ScriptEditor without reloading and selects one character at the error's line and
		/// column.
		/// </summary>
		private void tasksListView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(tasksListView.SelectedItems.Count > 0)
			{
				propertyGrid.SelectedObject = null;
				CompilerError ce = (CompilerError)tasksListView.SelectedItems[0].Tag;
				if(ce != null)
				{
					propertyGrid.SelectedObject = ce;

					// The erroneous file is opened first; an error of no source file selects
					// nothing. The selection covers a single column at the error position.
					if(File.Exists(ce.FileName))
					{
						openFileInEditor(ce.FileName,typeof(ScriptEditor),false);
						currentEditor.SelectText(ce.Line,ce.Column,ce.Column + 1);
					}
				}
			}
		}

		/// <summary>
		/// Each save of an editor rebuilds and restarts the tool when something changed, and
		/// otherwise only restarts it.
		/// </summary>
		private void currentEditor_OnPersist(object sender, EventArgs e)
		{
			updateRemoteToolHost();
		}

		private void stackTraceListView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(stackTraceListView.SelectedItems.Count > 0)
			{
				propertyGrid.SelectedObject = null;
				ListViewItem item = stackTraceListView.SelectedItems[0];
				// Index 2 is the File column, because index 0 is the item's own text under the
				// image column.
				string filename = item.SubItems[2].Text;

				propertyGrid.SelectedObject = item.Tag;

				// reload is false, so a file already open is not read from disk again.
				openFileInEditor(filename,typeof(ScriptEditor),false);

				// The Line column is 1-based, and SelectLine is called with the value minus one.
				int line = Convert.ToInt32(item.SubItems[3].Text)-1;
				// For example, a row whose Line reads 12 passes 11 here.
				currentEditor.SelectLine(line);
			}
		}


		/// <summary>
		/// The host is stopped before a delete, presumably so its files are not in use while they
		/// are removed.
		/// </summary>
		private void folderView_BeforeDelete(object sender, FolderViewEventArgs e)
		{
			if(remoteToolHost != null)
			{
                remoteToolHost.Stop();
				// Cleared so the next updateRemoteToolHost creates a new host instead of
				// restarting this one.
				remoteToolHost = null;
				System.GC.Collect();
			}
		}

		private void closeMenuItem_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Opening the folder that is already open also goes through setCurrentTool, which stops
		/// the host and compiles again.
		/// </summary>
		private void openToolMenuItem_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog fbd = new FolderBrowserDialog();
			fbd.Description = "Select existing tool folder.";
			
			if(DialogResult.OK == fbd.ShowDialog())
				setCurrentTool(fbd.SelectedPath);
		}

		/// <summary>
		/// Creates an instance of the chosen type through its parameterless constructor and writes
		/// it as the typed name plus .xml in the current folder. When that file exists, the user
		/// picks another name or cancels.
		/// </summary>
		private void addNewObjectMenuItem_Click(object sender, System.EventArgs e)
		{
			NewObjectForm nof = new NewObjectForm();
			if(nof.ShowDialog(this) == DialogResult.OK)
			{
				object o = Activator.CreateInstance(nof.SelectedType);
				string filename = Path.Combine(folderView.CurrentFolder,nof.ObjectName + ".xml");
				if(File.Exists(filename))
				{
					SaveFileDialog sfd = new SaveFileDialog();
					sfd.FileName = filename;
					if(sfd.ShowDialog(this) == DialogResult.OK)
						filename = sfd.FileName;
					else
						return;
				}

				LaxSerialization.LaxSerialize(o,filename);
			}
		}

		private void addNewClassMenuItem_Click(object sender, System.EventArgs e)
		{
			StreamWriter sw = null;

			InputDialog dialog = new InputDialog();
			dialog.Text = "Create new class";
			dialog.Label = "Name:";
			if(DialogResult.OK == dialog.ShowDialog(this))
			{
				try
				{
					// GetFullPath resolves ".." segments, so the prefix check below sees the real
					// target path.
					string path = System.IO.Path.GetFullPath(System.IO.Path.Combine(folderView.CurrentFolder,dialog.Input) + ".cs");
					// Rejects names that would leave the current folder. For example "../x"
					// resolves to a path outside it and fails this prefix check.
					if(!path.ToLower().StartsWith(folderView.CurrentFolder.ToLower()))
						throw new Exception(dialog.Input + " is not a valid name for a class.");

					StreamReader sr = new StreamReader(System.Reflection.Assembly.GetAssembly(typeof(ToolBuilderForm)).GetManifestResourceStream("HotkeysToolBuilder.Template.Name.cs"));
					string s = sr.ReadToEnd();
					sr.Close();
					// For example, the input Foo turns every <Name> in the template into Foo, and
					// the result is written to Foo.cs.
					s = s.Replace("<Name>",dialog.Input);
					sw = new StreamWriter(path,false);
					sw.Write(s);
					sw.Close();
				}
				catch(Exception ex)
				{
					if(sw != null)
						sw.Close();

					MessageBox.Show(this,"Failed to create folder because: " + ex.Message,"Failed to create folder",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Information);
				}
			}
		}

		/// <summary>
		/// Creates the typed folder under the current folder. Names that resolve outside it are
		/// refused, while nested names such as a/b and an existing folder are accepted by
		/// CreateDirectory.
		/// </summary>
		private void addNewFolderMenuItem_Click(object sender, System.EventArgs e)
		{
			InputDialog dialog = new InputDialog();
			dialog.Text = "Create new folder";
			dialog.Label = "Name:";
			if(DialogResult.OK == dialog.ShowDialog(this))
			{
				try
				{
					string path = System.IO.Path.GetFullPath(System.IO.Path.Combine(folderView.CurrentFolder,dialog.Input));
					if(!path.ToLower().StartsWith(folderView.CurrentFolder.ToLower()))
						throw new Exception(dialog.Input + " is not a valid name for a folder.");

					Directory.CreateDirectory(path);
				}
				catch(Exception ex)
				{
					MessageBox.Show(this,"Failed to create folder because: " + ex.Message,"Failed to create folder",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Information);
				}
			}
		}

		/// <summary>
		/// Copies each chosen file into the current folder under its own name. An existing file is
		/// overwritten only after a Yes, and No skips just that file.
		/// </summary>
		private void addExistingFileMenuItem_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog ofd = new OpenFileDialog();
			ofd.Title = "Select file(s)";
			ofd.Multiselect = true;

			if(DialogResult.OK == ofd.ShowDialog())
			{
				foreach(string from in ofd.FileNames)
				{
					string to = Path.Combine(folderView.CurrentFolder,Path.GetFileName(from));
					if(File.Exists(to))
						if(DialogResult.No == MessageBox.Show(this,Path.GetFileName(from) + " already exists. Overwrite?","Overwrite existing file?",MessageBoxButtons.YesNo,MessageBoxIcon.Question))
							continue;

					// Overwrite is true because an existing target only reaches this line after a
					// Yes.
					File.Copy(from,to,true);
				}
			}
		}

		/// <summary>
		/// Copies the chosen folder, under its own name, into the current folder through
		/// FolderView.CopyDirectory.
		/// </summary>
		private void addExistingFolderMenuItem_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog fbd = new FolderBrowserDialog();
			fbd.Description = "Select thefolder to add to the project";

			if(DialogResult.OK == fbd.ShowDialog())
			{
				if(Directory.Exists(fbd.SelectedPath))
				{
					FolderView.CopyDirectory(fbd.SelectedPath,Path.Combine(folderView.CurrentFolder,Path.GetFileName(fbd.SelectedPath)));
				}
			}
		}

		/// <summary>
		/// Refreshed each time the Edit menu opens, so each command is enabled only when the
		/// current editor can run that verb right now.
		/// </summary>
		private void editMenuItem_Popup(object sender, System.EventArgs e)
		{
			//enable or disable menu items according to whether verbs are supported
			if(currentEditor == null)
			{
				copyMenuItem.Enabled = false;
				cutMenuItem.Enabled = false;
				deleteMenuItem.Enabled = false;
				findMenuItem.Enabled = false;
				pasteMenuItem.Enabled = false;
				redoMenuItem.Enabled = false;
				selectAllMenuItem.Enabled = false;
				undoMenuItem.Enabled = false;
			}
			else
			{
				copyMenuItem.Enabled = currentEditor.CanExecuteVerb(EditorVerb.Copy);
				cutMenuItem.Enabled = currentEditor.CanExecuteVerb(EditorVerb.Cut);
				deleteMenuItem.Enabled = currentEditor.CanExecuteVerb(EditorVerb.Delete);
				findMenuItem.Enabled = currentEditor.CanExecuteVerb(EditorVerb.FindAndReplace);
				pasteMenuItem.Enabled = currentEditor.CanExecuteVerb(EditorVerb.Paste);
				redoMenuItem.Enabled = currentEditor.CanExecuteVerb(EditorVerb.Redo);
				selectAllMenuItem.Enabled = currentEditor.CanExecuteVerb(EditorVerb.SelectAll);
				undoMenuItem.Enabled = currentEditor.CanExecuteVerb(EditorVerb.Undo);
			}
		}

		/// <summary>
		/// The Edit commands forward their verb to the current editor; editMenuItem_Popup enables
		/// them only when the editor accepts that verb.
		/// </summary>
		private void undoMenuItem_Click(object sender, System.EventArgs e)
		{
			currentEditor.ExecuteVerb(EditorVerb.Undo);
		}

		private void redoMenuItem_Click(object sender, System.EventArgs e)
		{
			currentEditor.ExecuteVerb(EditorVerb.Redo);
		}

		private void cutMenuItem_Click(object sender, System.EventArgs e)
		{
			currentEditor.ExecuteVerb(EditorVerb.Cut);
		}

		private void copyMenuItem_Click(object sender, System.EventArgs e)
		{
			currentEditor.ExecuteVerb(EditorVerb.Copy);
		}

		private void pasteMenuItem_Click(object sender, System.EventArgs e)
		{
			currentEditor.ExecuteVerb(EditorVerb.Paste);
		}

		private void deleteMenuItem_Click(object sender, System.EventArgs e)
		{
			currentEditor.ExecuteVerb(EditorVerb.Delete);
		}

		private void selectAllMenuItem_Click(object sender, System.EventArgs e)
		{
			currentEditor.ExecuteVerb(EditorVerb.SelectAll);
		}

		private void findMenuItem_Click(object sender, System.EventArgs e)
		{
			currentEditor.ExecuteVerb(EditorVerb.FindAndReplace);
		}

		private void preferenceMenuItem_Click(object sender, System.EventArgs e)
		{
			//do nothing
		}

		/// <summary>
		/// Opens a non-modal property editor on this tool's project settings; Show returns at once.
		/// </summary>
		private void currentProjectSettingsMenuItem_Click(object sender, System.EventArgs e)
		{
			PropertiesForm pf = new PropertiesForm();
			pf.Text = "Current Project Settings";
			pf.SelectedObject = ProjectSettings.GetSettings(folderView.Path);
			pf.Show();
		}

		private void syntaxColoringEditorMenuItem_Click(object sender, System.EventArgs e)
		{
		}
	
		/// <summary>
		/// Opens a non-modal property editor on the environment-wide settings object.
		/// </summary>
		private void EnvironmentSettingsMenuItem_Click(object sender, System.EventArgs e)
		{
			PropertiesForm pf = new PropertiesForm();
			pf.Text = "Environment Settings";
			pf.SelectedObject = Settings.GetSettings();
			pf.Show();
		}

		private void propertyGrid_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			
		}

		private void addIconMenu_Click(object sender, System.EventArgs e)
		{
		}
	}
}
