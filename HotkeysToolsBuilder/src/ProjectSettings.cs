using System;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.IO;

namespace Hotkeys.Tools.Builder
{
	/// <summary>
	/// A class holding the path of files.
	/// </summary>
	[Serializable()]
	public class ProjectSettings
	{
		private string lastDocumentPath = "";
		private string lastToolFilePath = "";
		private SettingsPathOption askForToolFilePath = SettingsPathOption.AskWhenInvalid;
		private SettingsPathOption askForTargetHotkeysExe = SettingsPathOption.AskWhenInvalid;
		/// <summary>
		/// The default target lives under the common program files folder; GetSettings only
		/// replaces it when a Settings.xml for the tool path deserializes to this exact type.
		/// </summary>
		private string lastTargetHotkeysExe = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), "Altator\\hotkeys\\hotkeys.exe");


		/// <summary>
		/// Public constructor.
		/// </summary>
		public ProjectSettings()
		{
		}

		#region Serializable settings
		/// <summary>
		/// The path of the last opened document
		/// </summary>
		[Editor(typeof(FileNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string LastDocumentPath
		{
			get { return lastDocumentPath; }
			set { lastDocumentPath = value; }
		}

		/// <summary>
		/// Path for the last used tool directory
		/// </summary>
		[Editor(typeof(FileNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string LastToolFilePath
		{
			get { return lastToolFilePath; }
			set { lastToolFilePath = value; }
		}

		/// <summary>
		/// Show a dialog to ask for the tool path if it doesn't exist
		/// </summary>
		public SettingsPathOption AskForToolFilePath
		{
			get { return askForToolFilePath; }
			set { askForToolFilePath = value; }
		}

		/// <summary>
		/// Show a dialog to ask for the path of the target Hotkeys.exe
		/// if it doesn't exist
		/// </summary>
		public SettingsPathOption AskForTargetHotkeysExe
		{
			get { return askForTargetHotkeysExe; }
			set { askForTargetHotkeysExe = value; }
		}


		/// <summary>
		/// Gets and sets the path of the last hotkeys.exe compiled to.
		/// </summary>
		[Editor(typeof(FileNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string LastTargetHotkeysExe
		{
			get { return lastTargetHotkeysExe; }
			set { lastTargetHotkeysExe = value; }
		}



		#endregion

		private static string currentToolPath = "";
		private static ProjectSettings settings = null;
		/// <summary>
		/// Get the settings of the given tool path.
		/// </summary>
		public static ProjectSettings GetSettings(string toolPath)
		{
			// One cached instance is kept per process, keyed by the last tool path; asking for a
			// different path drops the cache, so PersistSettings afterwards writes only the newest
			// path's settings.
			if(currentToolPath != toolPath)
			{
				currentToolPath = toolPath;
				settings = null;
			}

			if(settings == null)
			{
				string settingsPath = Path.Combine(currentToolPath, "Settings.xml");
				// A missing or unreadable file is expected to come back as null from
				// LaxDeserialize, and then defaults are used.
				ProjectSettings tmpSettings = HotKeysLib.LaxSerialization.LaxDeserialize(settingsPath) as ProjectSettings;
				// The exact type check rejects subclasses and other serialized types, so only a
				// plain ProjectSettings is accepted.
				if(tmpSettings != null && tmpSettings.GetType() == typeof(ProjectSettings))
				{
					settings = tmpSettings;
				}
			}
			// Reached both when the file was missing and when it held the wrong type, so callers
			// never receive null.
			if(settings == null)
			{
				settings = new ProjectSettings();
			}

			return settings;
		}
		public static ProjectSettings GetSettings()
		{
			// Works only after GetSettings(string) has set a path; the empty string marks that no
			// tool has been chosen yet.
			if(currentToolPath != "")
			{
				return GetSettings(currentToolPath);
			}
			throw new Exception("No valid path for the tool had been specified.");
		}


		/// <summary>
		/// persist the settings
		/// </summary>
		public static void PersistSettings()
		{
			// Does nothing until settings were loaded or created, so nothing is written before the
			// first GetSettings call.
			if(settings != null)
			{
				// Saves to the tool path cached by the last GetSettings(string) call, not to any
				// path passed in here.
				HotKeysLib.LaxSerialization.LaxSerialize(settings, Path.Combine(currentToolPath, "Settings.xml"), true);
			}
		}
	}

	/// <summary>
	/// Paht settings
	/// </summary>
	public enum SettingsPathOption
	{
		/// <summary>
		/// Ask the user when the target file set in settings isn't valid.
		/// </summary>
		AskWhenInvalid,
		/// <summary>
		/// Always ask the user
		/// </summary>
		AlwaysAsk,
	}
}
