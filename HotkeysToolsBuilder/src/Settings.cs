using System;
using System.Windows.Forms.Design;
using HotkeysToolsLib;
using System.IO;

namespace Hotkeys.Tools.Builder
{
	/// <summary>
	/// A class holding the path of files.
	/// </summary>
	[Serializable()]
	public class Settings
	{
		private string lastToolPath;	// the path of the last global tool used
		private System.Drawing.Size lastMainWindowSize;	// The size of the last main window
		private System.Drawing.Point lastMainWindowLocation;	// The location of the last main window
		private System.Windows.Forms.FormWindowState lastMainWindowState; // the state of the last main window
		private int lastFilesTabControlHeight = 218;	// the height of the last files tab control
		private int lastLeftPanelWidth = 258;			// the width of the last left panel
		private int lastTabControlHeight = 138;		// the height of the tab control under the main window


		/// <summary>
		/// Get and Set the last tool path.
		/// </summary>
		public string LastToolPath
		{
			get { return lastToolPath; }
			set { lastToolPath = value; }
		}
		/// <summary>
		/// Get and Set the main window last size
		/// </summary>
		public System.Drawing.Size LastMainWindowSize
		{
			get
			{
				// A stored size of 50 pixels or less on either side, including the zero size of a
				// fresh instance, falls back to 800 by 600; for example 40 by 700 returns 800 by
				// 600.
				if(lastMainWindowSize.Width > 50 && lastMainWindowSize.Height > 50)
				{
					return lastMainWindowSize;
				}
				else
				{
					return new System.Drawing.Size(800, 600);
				}
			}
			set { lastMainWindowSize = value; }
		}
		/// <summary>
		/// Get and Set the main window last location
		/// </summary>
		public System.Drawing.Point LastMainWindowLocation
		{
			get { return lastMainWindowLocation; }
			set { lastMainWindowLocation = value; }
		}
		/// <summary>
		/// Get and Set the main window's last state.
		/// </summary>
		public System.Windows.Forms.FormWindowState LastMainWindowState
		{
			get { return lastMainWindowState; }
			// A minimized state is ignored so the window is not restored minimized on the next
			// start; the previous state is kept.
			set { if(value != System.Windows.Forms.FormWindowState.Minimized) lastMainWindowState = value; }
		}
		/// <summary>
		/// Get and Set the last file tab control height
		/// </summary>
		public int LastFilesTabControlHeight
		{
			get { return lastFilesTabControlHeight; }
			set { lastFilesTabControlHeight = value; }
		}
		/// <summary>
		/// Get and Set the last left panel wodth
		/// </summary>
		public int LastLeftPanelWidth
		{
			get { return lastLeftPanelWidth; }
			set { lastLeftPanelWidth = value; }
		}
		/// <summary>
		/// Get and Set the last main unit tab control height
		/// </summary>
		public int LastTabControlHeight
		{
			get { return lastTabControlHeight; }
			set { lastTabControlHeight = value; }
		}


		/// <summary>
		/// Computed when the type is first used, which also creates the application data folder if
		/// it is missing.
		/// </summary>
		private static string settingsFilename = Path.Combine(ToolHelpers.GetApplicationDataPath(), "settings.xml");
		private static Settings settings = null;
		public static Settings GetSettings()
		{
			if(settings == null)
			{
				Settings tmpSettings = HotKeysLib.LaxSerialization.LaxDeserialize(settingsFilename) as Settings;
				// Only an instance of exactly this type is accepted; anything else leaves the
				// defaults in place.
				if(tmpSettings != null && tmpSettings.GetType() == typeof(Settings))
				{
					settings = tmpSettings;
				}
			}
			if(settings == null)
			{
				settings = new Settings();
			}
			return settings;
		}

		public static void PersistSettings()
		{
			if(settings != null)
			{
				HotKeysLib.LaxSerialization.LaxSerialize(settings, settingsFilename);
			}
		}
	}
}
