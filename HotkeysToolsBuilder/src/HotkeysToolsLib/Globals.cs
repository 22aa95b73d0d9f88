using System;
using System.IO;

namespace HotKeysLib
{
	/// <summary>
	/// Names shared by the hosts and the tools, and the folders of the tool that runs now.
	/// </summary>
	public class Globals
	{
		private Globals() {}

		/// <summary>
		/// The file in a tool folder that describes the tool.
		/// </summary>
		public const string ToolDescriptionFileName = "ToolDescription.xml";

		/// <summary>
		/// The name of the type of a distributable tool file.
		/// </summary>
		public const string ToolFileTypename = "Keyboard tool file";

		/// <summary>
		/// The extension of a distributable tool file, with its dot.
		/// </summary>
		public const string ToolFileExtension = ".hktool";

		private static string currentToolPath = AppDomain.CurrentDomain.BaseDirectory;
		private static string currentToolConfigPath = Path.Combine(HotkeysToolsLib.ToolHelpers.GetApplicationDataPath(), "Tool");

		/// <summary>
		/// The folder that holds the files of the tool that runs now; its host sets it.
		/// </summary>
		public static string CurrentToolPath
		{
			get { return currentToolPath; }
			set { currentToolPath = value; }
		}

		/// <summary>
		/// The folder where the tool that runs now keeps its configuration; its host sets it.
		/// </summary>
		public static string CurrentToolConfigPath
		{
			get { return currentToolConfigPath; }
			set { currentToolConfigPath = value; }
		}
	}
}
