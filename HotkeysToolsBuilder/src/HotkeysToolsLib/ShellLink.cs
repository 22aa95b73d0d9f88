using System.Drawing;

namespace HotKeysLib
{
	/// <summary>
	/// A shell link (.lnk) file.
	/// </summary>
	public class ShellLink
	{
		private string linkFile;

		public ShellLink(string linkFile)
		{
			this.linkFile = linkFile;
		}

		/// <summary>
		/// The small icon shown for the link.
		/// </summary>
		public Icon SmallIcon
		{
			get { return new FileIcon(linkFile).ShellIcon; }
		}
	}
}
