/*
 * xUnit tests that drive the tool builder and its editors through private members, reached by
 * reflection with the Private helper. Each BuilderTests test gets a new form and a captured
 * console, then checks the files, task list, editors and host output that follow. EditorTests
 * build each control on its own over a fresh temporary folder and call its handlers directly.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Hotkeys.Tools.Builder;
using Hotkeys.Tools.Builder.UI.Forms;
using HotKeysLib;
using Xunit;

namespace HotkeysTools.Tests
{
	/// <summary>
	/// xUnit makes one instance for each test, so the constructor and Dispose bracket every test
	/// with a fresh form and a fresh output buffer.
	/// </summary>
	public class BuilderTests : IDisposable
	{
		private TextWriter console = Console.Out;
		private StringWriter output = new StringWriter();
		private ToolBuilderForm form;

		public BuilderTests()
		{
			form = new ToolBuilderForm();
			// The builder's console view took the console; the tests read it instead.
			Console.SetOut(output);
		}

		public void Dispose()
		{
			// The host is checked for null before it is stopped.
			ToolRemoteHost host = (ToolRemoteHost)Private.Get(form, "remoteToolHost");
			if(host != null)
				host.Stop();
			form.Dispose();
			Console.SetOut(console);
		}

		/// <summary>
		/// Creates a tool named Sample in a new temporary folder and makes it current. With a
		/// script, the template's hello-world line is replaced by it; if that exact line is absent,
		/// Replace leaves the file unchanged.
		/// </summary>
		private string newTool(string script)
		{
			string path = Path.Combine(Private.TempFolder(), "Sample");
			Private.Call(typeof(ToolBuilderForm), "createTool", "Sample", path);
			if(script != null)
				File.WriteAllText(Path.Combine(path, "ToolInterface.cs"), File.ReadAllText(Path.Combine(path, "ToolInterface.cs")).Replace("Console.WriteLine(\"Hello world!\");", script));
			Private.Call(form, "setCurrentTool", path);
			return path;
		}

		/// <summary>
		/// Read anew on each use, so it always returns the form's host as it stands at that moment.
		/// </summary>
		private ITool host
		{
			get { return (ITool)Private.Get(form, "remoteToolHost"); }
		}

		/// <summary>
		/// The task list items; the tests read the CompilerError that each item holds in its Tag.
		/// </summary>
		private ListView.ListViewItemCollection tasks
		{
			get { return ((ListView)Private.Get(form, "tasksListView")).Items; }
		}

		[Fact]
		public void ANewToolCompilesAndItsActionsReachIt()
		{
			string path = newTool(null);

			Assert.True(File.Exists(Path.Combine(path, "tool.dll")));
			Assert.Empty(tasks);
			Assert.Equal("Sample - altator hotkeys tool builder", form.Text);
			// The expected output runs initialize, invoke, close in this order; the check removes
			// \r so it also passes with CRLF line ends.
			host.InitializeAction("HelloWorldAction", "ToolBuilder");
			host.InvokeAction("HelloWorldAction", "ToolBuilder");
			host.CloseAction("HelloWorldAction");
			Assert.Contains("Initialize HelloWorldAction\nHello world!\nClose HelloWorldAction", output.ToString().Replace("\r", ""));
		}

		[Fact]
		public void ACompileErrorLeavesTheHostIdleUntilItIsMended()
		{
			// Dropping the semicolon makes the script fail to compile.
			string path = newTool("Console.WriteLine(\"Hello world!\")");

			Assert.False(File.Exists(Path.Combine(path, "tool.dll")));
			int line = ((System.CodeDom.Compiler.CompilerError)tasks[0].Tag).Line;
			Assert.InRange(line, 46, 47);
			// The fourth column of the task row must show the same line number as the error.
			Assert.Equal(line.ToString(), tasks[0].SubItems[3].Text);
			// With no built tool, invoking an action throws InvalidOperationException.
			Assert.Throws<InvalidOperationException>(() => host.InvokeAction("HelloWorldAction", ""));

			edit(path, "Console.WriteLine(\"Hello world!\")", "Console.WriteLine(\"Hello world!\");");
			// doesCurrentToolBuild is read through reflection after each edit.
			Assert.True(builds);
			Assert.Empty(tasks);
			host.InvokeAction("HelloWorldAction", "");
			Assert.Contains("Hello world!", output.ToString());

			// A compile over the last tool.dll, and its warning stays listed until the next one.
			edit(path, "Console.WriteLine(\"Hello world!\");", "{ int unused; Console.WriteLine(\"Hello again!\"); }");
			// The property is read twice in a row; the single remaining task must still be a
			// warning.
			Assert.True(builds);
			Assert.True(builds);
			Assert.True(((System.CodeDom.Compiler.CompilerError)((ListViewItem)Assert.Single(tasks)).Tag).IsWarning);
			host.InvokeAction("HelloWorldAction", "");
			Assert.Contains("Hello again!", output.ToString());

			// With the last good tool.dll present, the slip keeps failing every action or build.
			edit(path, "{ int unused; Console.WriteLine(\"Hello again!\"); }", "garbage");
			// Both reads fail, and the task list is still filled after each one.
			Assert.False(builds);
			Assert.NotEmpty(tasks);
			Assert.False(builds);
			Assert.NotEmpty(tasks);
			Assert.Throws<InvalidOperationException>(() => host.InvokeAction("HelloWorldAction", ""));

			// Selecting the error opens its file at its line.
			line = ((System.CodeDom.Compiler.CompilerError)tasks[0].Tag).Line;
			// Reading Handle creates the list view's window before the item is selected.
			IntPtr handle = ((ListView)Private.Get(form, "tasksListView")).Handle;
			tasks[0].Selected = true;
			Scintilla.ScintillaControl text = (Scintilla.ScintillaControl)Private.Get(Private.Get(form, "currentEditor"), "syntaxHighlightingTextBox");
			Assert.Equal(Path.Combine(path, "ToolInterface.cs"), ((IEditor)Private.Get(form, "currentEditor")).Filename);
			// CompilerError lines count from 1 and LineFromPosition counts from 0, hence line - 1.
			Assert.Equal(line - 1, text.LineFromPosition(text.SelectionStart));
		}

		/// <summary>
		/// Rewrites the script on disk, then calls the form's change handler with a null sender.
		/// </summary>
		private void edit(string path, string text, string replacement)
		{
			File.WriteAllText(Path.Combine(path, "ToolInterface.cs"), File.ReadAllText(Path.Combine(path, "ToolInterface.cs")).Replace(text, replacement));
			Private.Call(form, "currentEditor_OnChange", null, EventArgs.Empty);
		}

		private bool builds
		{
			get { return (bool)typeof(ToolBuilderForm).GetProperty("doesCurrentToolBuild", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form, null); }
		}

		[Fact]
		public void AScriptDeletedFromTheFolderTreeStaysDeleted()
		{
			string path = newTool(null);
			string script = Path.Combine(path, "ToolInterface.cs");
			FolderView folders = (FolderView)Private.Get(form, "folderView");
			folders.SelectedPath = script;

			// The delete handler asks for confirmation, which is answered Yes.
			Private.CloseMessageBox(() => Private.Call(folders, "deleteMenuItem_Click", null, EventArgs.Empty), DialogResult.Yes);
			// The selection moves to the description file before the check, so the test covers the
			// switch away from the deleted script as well; afterwards neither the script nor its
			// .Settings.xml file may exist.
			folders.SelectedPath = Path.Combine(path, Globals.ToolDescriptionFileName);
			Assert.False(File.Exists(script));
			Assert.False(File.Exists(script + ".Settings.xml"));
		}

		[Fact]
		public void AnActionThatThrowsReachesTheCallerWithItsException()
		{
			newTool("throw new InvalidOperationException(\"Hello failed\");");

			// The tool's exception arrives wrapped in TargetInvocationException, and its message
			// is kept on InnerException.
			TargetInvocationException e = Assert.Throws<TargetInvocationException>(() => host.InvokeAction("HelloWorldAction", ""));
			Assert.Equal("Hello failed", e.InnerException.Message);
		}

		[Fact]
		public void InstallBuildsTheToolFileAndHandsItToTheHost()
		{
			string path = newTool(null);
			string file = Path.Combine(Private.TempFolder(), "Sample.hktool");
			string hotkeys = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "hotkeys.exe");
			string installed = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tools", "Sample.hktool");
			// Deleting the installed copy first means a file left by an earlier run cannot pass
			// the check.
			File.Delete(installed);
			ProjectSettings settings = ProjectSettings.GetSettings(path);
			settings.LastToolFilePath = file;
			settings.LastTargetHotkeysExe = hotkeys;

			// Build > Install tool in Hotkeys does what the toolbar's install button does.
			((MenuItem)Private.Get(form, "installToolInHotkeysMenuItem")).PerformClick();

			Assert.True(File.Exists(file));
			Assert.Contains("Successfully created tool file", output.ToString());
			// The copy into Tools happens outside this call, so the test polls up to 100 times at
			// 100 ms (about 10 s) before comparing bytes.
			for(int i = 0; i < 100 && !File.Exists(installed); i++)
				Thread.Sleep(100);
			Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(installed));
		}

		[Fact]
		public void AFolderWithoutAToolIsRefusedAndAnotherToolGetsAFreshEditor()
		{
			string path = newTool(null);
			string script = Path.Combine(path, "ToolInterface.cs");
			// The script is opened, then the description, then the script again, so the current
			// editor ends on the script.
			Private.Call(form, "openFileInEditor", script, typeof(ScriptEditor), true);
			Private.Call(form, "openFileInEditor", Path.Combine(path, Globals.ToolDescriptionFileName), typeof(ObjectEditor), true);
			Private.Call(form, "openFileInEditor", script, typeof(ScriptEditor), true);

			// An empty temporary folder is refused with the message that CloseMessageBox returns,
			// and the folder view and current editor stay on the old tool.
			Assert.Equal("Not a tool folder", Private.CloseMessageBox(() => Private.Call(form, "setCurrentTool", Private.TempFolder())));
			Assert.Equal(path, ((FolderView)Private.Get(form, "folderView")).Path);
			Assert.Equal(script, ((IEditor)Private.Get(form, "currentEditor")).Filename);

			string next = newTool(null);
			Private.Call(form, "openFileInEditor", Path.Combine(next, "ToolInterface.cs"), typeof(ScriptEditor), true);
			// Opening a script of a second tool must leave the current editor usable, not
			// disposed.
			Assert.False(((Control)Private.Get(form, "currentEditor")).IsDisposed);
		}

		[Fact]
		public void TheBuilderReopensTheLastToolAtItsLastDocument()
		{
			string path = newTool(null);
			ProjectSettings.GetSettings(path).LastDocumentPath = Path.Combine(path, "ToolInterface.cs");
			Private.Call(form, "saveProjectSettings");
			Settings.GetSettings().LastToolPath = path;
			Settings.GetSettings().LastLeftPanelWidth = 222;

			using(ToolBuilderForm next = new ToolBuilderForm())
			{
				// The new form takes the console again, so output is redirected once more.
				Console.SetOut(output);
				// The Load handler is called directly, and it must restore the tool, its last
				// document and the panel width.
				Private.Call(next, "ToolBuilderForm_Load", null, EventArgs.Empty);
				FolderView folders = (FolderView)Private.Get(next, "folderView");
				Assert.Equal(path, folders.Path);
				Assert.Equal(Path.Combine(path, "ToolInterface.cs"), folders.SelectedPath);
				Assert.Equal(222, ((Panel)Private.Get(next, "leftPanel")).Width);
				((ToolRemoteHost)Private.Get(next, "remoteToolHost")).Stop();
			}
		}
	}

	/// <summary>
	/// Tests without shared state; each one builds its control over its own temporary folder.
	/// </summary>
	public class EditorTests
	{
		[Fact]
		public void FolderViewPastesACopyAndMovesACutItem()
		{
			string folder = Private.TempFolder();
			Directory.CreateDirectory(Path.Combine(folder, "sub"));
			foreach(string name in new[] {"a.txt", "c.txt", "sub/b.txt"})
				File.WriteAllText(Path.Combine(folder, name), name);
			FolderView view = new FolderView();
			view.Path = folder;

			view.SelectedPath = Path.Combine(folder, "a.txt");
			Private.Call(view, "copyMenuItem_Click", null, EventArgs.Empty);
			view.SelectedPath = Path.Combine(folder, "sub", "b.txt");
			// The target is a file, so the paste lands in that file's folder, and the copied
			// source stays.
			Private.Call(view, "pasteMenuItem_Click", null, EventArgs.Empty);
			Assert.True(File.Exists(Path.Combine(folder, "a.txt")));
			Assert.Equal("a.txt", File.ReadAllText(Path.Combine(folder, "sub", "a.txt")));

			view.SelectedPath = Path.Combine(folder, "c.txt");
			Private.Call(view, "cutMenuItem_Click", null, EventArgs.Empty);
			view.SelectedPath = Path.Combine(folder, "sub", "b.txt");
			Private.Call(view, "pasteMenuItem_Click", null, EventArgs.Empty);
			// After a cut, the paste moves the file, leaving no source behind.
			Assert.False(File.Exists(Path.Combine(folder, "c.txt")));
			Assert.Equal("c.txt", File.ReadAllText(Path.Combine(folder, "sub", "c.txt")));

			// A folder pasted into itself is refused.
			TreeView tree = (TreeView)Private.Get(view, "treeView");
			// Nodes[0] is the root folder node; its child named sub is selected.
			tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "sub");
			Private.Call(view, "copyMenuItem_Click", null, EventArgs.Empty);
			Assert.Equal("Paste failure", Private.CloseMessageBox(() => Private.Call(view, "pasteMenuItem_Click", null, EventArgs.Empty)));
			Assert.False(Directory.Exists(Path.Combine(folder, "sub", "sub")));
		}

		[Fact]
		public void FolderViewFollowsItemsRenamedOnDisk()
		{
			string folder = Private.TempFolder();
			Directory.CreateDirectory(Path.Combine(folder, "sub"));
			File.WriteAllText(Path.Combine(folder, "sub", "b.txt"), "b");
			File.WriteAllText(Path.Combine(folder, "a.txt"), "a");
			FolderView view = new FolderView();
			view.Path = folder;

			Directory.Move(Path.Combine(folder, "sub"), Path.Combine(folder, "new"));
			// The watcher event is raised by hand after the move, with the new name first and the
			// old name last.
			Private.Call(view, "fileSystemWatcher_Renamed", null, new RenamedEventArgs(WatcherChangeTypes.Renamed, folder, "new", "sub"));
			view.SelectedPath = Path.Combine(folder, "new", "b.txt");
			Assert.Equal(Path.Combine(folder, "new", "b.txt"), view.SelectedPath);

			// An item renamed and deleted before the event is handled.
			File.Move(Path.Combine(folder, "a.txt"), Path.Combine(folder, "x.txt"));
			File.Delete(Path.Combine(folder, "x.txt"));
			// Nothing is asserted; the test passes only if the handler does not throw for an item
			// that is already gone.
			Private.Call(view, "fileSystemWatcher_Renamed", null, new RenamedEventArgs(WatcherChangeTypes.Renamed, folder, "x.txt", "a.txt"));
		}

		[Fact]
		public void TheOutputTabShowsEveryConsoleWrite()
		{
			TextWriter console = Console.Out;
			// Creating the view takes over Console.Out, which the finally block restores.
			ConsoleView view = new ConsoleView();
			try
			{
				Console.Write((string)null);
				Console.WriteLine((string)null);
				Console.WriteLine((object)null);
				Console.WriteLine("Done");
			}
			finally
			{
				Console.SetOut(console);
			}
			// Write(null) adds nothing, and each WriteLine of null adds only a line end, hence two
			// empty lines before Done.
			Assert.Equal("\n\nDone\n", ((TextBox)Private.Get(view, "outputTextBox")).Text.Replace("\r", ""));
		}

		private static Scintilla.ScintillaControl textBox(ScriptEditor editor)
		{
			return (Scintilla.ScintillaControl)Private.Get(editor, "syntaxHighlightingTextBox");
		}

		[Fact]
		public void CommentAndUncommentWorkOnEverySelectedLine()
		{
			string file = Path.Combine(Private.TempFolder(), "A.cs");
			File.WriteAllText(file, "a\n  b\n//c\nd\n");
			ScriptEditor editor = new ScriptEditor();
			editor.OnChange += delegate {};
			editor.Filename = file;
			editor.Persist();

			textBox(editor).SetSel(0, 5);
			editor.ExecuteVerb(ScriptEditor.CommentSelection);
			Assert.Equal("//a\n//  b\n//c\nd\n", textBox(editor).Text);
			// Calling the timer's Tick handler writes the text to the file without waiting for the
			// timer.
			Private.Call(editor, "persistTimer_Tick", null, EventArgs.Empty);
			Assert.Equal("//a\n//  b\n//c\nd\n", File.ReadAllText(file));

			// Positions 0 to 11 of the commented text reach into "//c", so all three commented
			// lines lose their slashes, and the spaces before b stay.
			textBox(editor).SetSel(0, 11);
			editor.ExecuteVerb(ScriptEditor.UncommentSelection);
			Assert.Equal("a\n  b\nc\nd\n", textBox(editor).Text);

			// One Undo brings back the whole commented text.
			editor.ExecuteVerb(EditorVerb.Undo);
			Assert.Equal("//a\n//  b\n//c\nd\n", textBox(editor).Text);

			textBox(editor).SetSel(5, 12);
			editor.ExecuteVerb(ScriptEditor.IncreaseLineIndent);
			Assert.Equal("//a\n\t//  b\n\t//c\nd\n", textBox(editor).Text);
			editor.ExecuteVerb(ScriptEditor.DecreaseLineIndent);
			editor.ExecuteVerb(ScriptEditor.DecreaseLineIndent);
			Assert.Equal("//a\n//  b\n//c\nd\n", textBox(editor).Text);
		}

		[Fact]
		public void TypingMarksTheScriptChangedAndTheTimerSavesIt()
		{
			string file = Path.Combine(Private.TempFolder(), "A.cs");
			File.WriteAllText(file, "class A {}\n");
			ScriptEditor editor = new ScriptEditor();
			editor.Filename = file;
			editor.Persist();
			int changes = 0;
			editor.OnChange += delegate { changes++; };

			textBox(editor).SetSel(0, 0);
			// Calling OnKeyPress first records the typed character, so the following text change
			// counts as typing.
			Private.Call(textBox(editor), "OnKeyPress", new KeyPressEventArgs('x'));
			textBox(editor).ReplaceSel("x");

			// The single keystroke raises OnChange exactly once and leaves the text unsaved until
			// the timer ticks.
			Assert.Equal(1, changes);
			Assert.True((bool)Private.Get(editor, "hasUnpersistedChanges"));
			Private.Call(editor, "persistTimer_Tick", null, EventArgs.Empty);
			Assert.Equal("xclass A {}\n", File.ReadAllText(file));
		}

		[Fact]
		public void AnImageStackFileGetsTheDesignerAndGridChangesAreSaved()
		{
			string file = Path.Combine(Private.TempFolder(), "clocknew.xml");
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "clocknew.xml"), file);
			ObjectEditor editor = new ObjectEditor();
			PropertyGrid grid = new PropertyGrid();
			// The grid is attached before the file is set, and the test later reads the loaded
			// ImageStack back from it.
			editor.PropertyGrid = grid;
			editor.Filename = file;

			TabControl tabs = (TabControl)Private.Get(editor, "tabControl");
			Assert.Equal("Designer", tabs.SelectedTab.Text);
			Assert.NotNull(((ImageStackDesigner)Private.Get(editor, "designerControl")).Image);

			((ImageStack)grid.SelectedObject).CanvasSize = new Size(320, 300);
			// The change handler is called with nulls, and reloading the file must show the new
			// canvas size.
			Private.Call(editor, "propertyGrid_PropertyValueChanged", null, null);
			Assert.Equal(new Size(320, 300), ((ImageStack)LaxSerialization.LaxDeserialize(file)).CanvasSize);
		}
	}
}
