using System;
using System.Drawing;

namespace HotKeysLib
{
	/// <summary>
	/// The icon the system shows for a file.
	/// </summary>
	public class FileIcon
	{
		private string filename;

		public FileIcon(string filename)
		{
			this.filename = filename;
		}

		/// <summary>
		/// The file's associated icon; the application icon where the system has none.
		/// </summary>
		public Icon ShellIcon
		{
			get
			{
				Icon icon = null;
				try
				{
					icon = Icon.ExtractAssociatedIcon(filename);
				}
				catch(Exception)
				{
				}
				return icon != null ? icon : SystemIcons.Application;
			}
		}
	}
}
