/*
 * Checks the builder library's persistence and packaging. It covers project and program settings
 * written and read back, and how the lax XML reader treats missing, unknown-type, truncated and
 * partly invalid files. It also covers opening a tool folder from its description file, zipping a
 * tool folder, and calls that reach the shell. The settings tests switch folders or clear the
 * cached static so that the second GetSettings reads from disk, and NotSame confirms a new object
 * was built.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using Hotkeys.Tools.Builder;
using HotKeysLib;
using Xunit;

namespace HotkeysTools.Tests
{
	public class LibraryTests
	{
		[Fact]
		public void ProjectSettingsComeBackFromTheirFile()
		{
			// Two folders, so that switching to the other one drops the cached settings for the
			// first.
			string tool = Private.TempFolder(), other = Private.TempFolder();
			ProjectSettings settings = ProjectSettings.GetSettings(tool);
			settings.LastDocumentPath = "/some/Doc.cs";
			settings.AskForToolFilePath = SettingsPathOption.AlwaysAsk;
			// Writes the cached settings to their file in the tool folder.
			ProjectSettings.PersistSettings();

			// Another path drops the cached settings, so coming back reads the file.
			Assert.Equal("", ProjectSettings.GetSettings(other).LastDocumentPath);
			ProjectSettings read = ProjectSettings.GetSettings(tool);
			Assert.NotSame(settings, read);
			Assert.Equal("/some/Doc.cs", read.LastDocumentPath);
			Assert.Equal(SettingsPathOption.AlwaysAsk, read.AskForToolFilePath);
			// Never set here, so it keeps its default after the round trip.
			Assert.Equal(SettingsPathOption.AskWhenInvalid, read.AskForTargetHotkeysExe);
		}

		[Fact]
		public void SettingsComeBackInAFreshStart()
		{
			Settings settings = Settings.GetSettings();
			settings.LastMainWindowSize = new Size(640, 480);
			settings.LastMainWindowLocation = new Point(12, 34);
			settings.LastMainWindowState = FormWindowState.Maximized;
			settings.LastLeftPanelWidth = 111;
			Settings.PersistSettings();

			// A fresh start has no cached settings.
			typeof(Settings).GetField("settings", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
			Settings read = Settings.GetSettings();
			Assert.NotSame(settings, read);
			Assert.Equal(new Size(640, 480), read.LastMainWindowSize);
			Assert.Equal(new Point(12, 34), read.LastMainWindowLocation);
			Assert.Equal(FormWindowState.Maximized, read.LastMainWindowState);
			Assert.Equal(111, read.LastLeftPanelWidth);
		}

		[Fact]
		public void AMissingOrUnreadableFileGivesNullAndAMissingMemberItsDefault()
		{
			string folder = Private.TempFolder();
			// A file that does not exist gives null rather than an exception.
			Assert.Null(LaxSerialization.LaxDeserialize(Path.Combine(folder, "none.xml")));
			File.WriteAllText(Path.Combine(folder, "bad.xml"), "<Object type=\"No.Such.Type, Nowhere\"/>");
			// A type that cannot be resolved gives null.
			Assert.Null(LaxSerialization.LaxDeserialize(Path.Combine(folder, "bad.xml")));
			File.WriteAllText(Path.Combine(folder, "torn.xml"), "<Object type=");
			// Truncated XML gives null.
			Assert.Null(LaxSerialization.LaxDeserialize(Path.Combine(folder, "torn.xml")));

			// A folder with no Settings.xml gives the defaults.
			Assert.Equal(SettingsPathOption.AskWhenInvalid, ProjectSettings.GetSettings(folder).AskForToolFilePath);

			// Members missing from the file, or unreadable in it, keep their defaults.
			File.WriteAllText(Path.Combine(folder, "Settings.xml"), "<Object type=\"Hotkeys.Tools.Builder.ProjectSettings, HotkeysToolBuilder\">"
				+ "<LastToolFilePath>x.hktool</LastToolFilePath><AskForToolFilePath>Sometimes</AskForToolFilePath><Unknown>1</Unknown></Object>");
			// "Sometimes" is not a valid enum value, so that member keeps its default. The Unknown
			// element is ignored, and LastTargetHotkeysExe, absent from the file, keeps its
			// default.
			ProjectSettings read = (ProjectSettings)LaxSerialization.LaxDeserialize(Path.Combine(folder, "Settings.xml"));
			Assert.Equal("x.hktool", read.LastToolFilePath);
			Assert.Equal(SettingsPathOption.AskWhenInvalid, read.AskForToolFilePath);
			Assert.EndsWith("hotkeys.exe", read.LastTargetHotkeysExe);
		}

		[Fact]
		public void OpenToolReadsTheDescriptionOrGivesNull()
		{
			string folder = Private.TempFolder();
			// A folder with no description file gives null.
			Assert.Null(Tool.OpenTool(folder));

			ToolDescription td = new ToolDescription(true);
			td.Name = "Sample";
			ActionDescription ad = new ActionDescription();
			ad.Name = "Hello world";
			ad.ID = "HelloWorldAction";
			td.ActionDescriptions = new ActionDescription[] {ad};
			// Writes the description under the file name OpenTool looks for.
			LaxSerialization.LaxSerialize(td, Path.Combine(folder, Globals.ToolDescriptionFileName));

			Tool tool = Tool.OpenTool(folder);
			Assert.Equal("Sample", tool.Description.Name);
			Assert.Equal("HelloWorldAction", tool.Description.actionDescriptions.Single().ID);
			// The folder's description never set GacReferences, yet System.Windows.Forms is among
			// them after opening.
			Assert.Contains("System.Windows.Forms", tool.Description.GacReferences.Select(an => an.Name));
		}

		[Fact]
		public void CreateToolFileHoldsTheToolFolder()
		{
			string folder = Private.TempFolder();
			File.WriteAllText(Path.Combine(folder, "ToolInterface.cs"), "class A {}");
			Directory.CreateDirectory(Path.Combine(folder, "sub"));
			File.WriteAllText(Path.Combine(folder, "sub", "B.cs"), "class B {}");
			string file = Path.Combine(folder, "sample.hktool");

			// The archive is written inside the folder it zips.
			Tool.CreateToolFile(folder, file);

			using(ZipArchive archive = ZipFile.OpenRead(file))
			{
				// Entries are relative to the folder and use a forward slash for the subfolder.
				// There is no separate entry for the subfolder itself, and the archive does not
				// contain itself. The ordinal sort keeps the comparison stable.
				Assert.Equal(new[] {"ToolInterface.cs", "sub/B.cs"}, archive.Entries.Select(e => e.FullName).OrderBy(n => n, StringComparer.Ordinal));
				Assert.Equal("class B {}", new StreamReader(archive.GetEntry("sub/B.cs").Open()).ReadToEnd());
			}
		}

		[Fact]
		public void AShellCallReachesTheShell()
		{
			// The shell calls are checked by what they write to the console, so output is captured
			// here.
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try
			{
				ShellTool.Shell.ShowSoundProperties();
				ShellTool.Shell.ShowDesktop();
			}
			finally
			{
				// Restored even if a call throws, so later tests keep writing to the real console.
				Console.SetOut(console);
			}
			Assert.Contains("ControlPanelItem mmsys.cpl", output.ToString());
			Assert.Contains("ToggleDesktop", output.ToString());
		}
	}
}
