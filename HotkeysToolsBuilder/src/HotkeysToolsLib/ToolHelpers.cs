using System;
using System.IO;

namespace HotkeysToolsLib
{
	/// <summary>
	/// Summary description for ToolHelpers.
	/// </summary>
	public class ToolHelpers
	{
		/// <summary>
		/// This class is only has a private constructor, all methods are shared
		/// </summary>
		private ToolHelpers() {}


		/// <summary>
		/// Get the path to the global application data path. This find the place where
		/// global (shared) user data is stored.
		/// </summary>
		/// <returns></returns>
		public static string GetApplicationDataPath()
		{
			// this is the path to the shared application data space.
			string iniPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
				System.Windows.Forms.Application.ProductName);
			// if it doesn't exist, create it
			if(!Directory.Exists(iniPath))
			{
				// Creating the folder here lets callers write settings files without checking for
				// it first.
				Directory.CreateDirectory(iniPath);
			}
			return iniPath;
		}
	}
}
