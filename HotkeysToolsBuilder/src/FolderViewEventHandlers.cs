using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Hotkeys.Tools.Builder
{
	/// <summary>
	/// Represents the Delegate that will handle the BeforeDelete events.
	/// </summary>
	public delegate void BeforeDeleteEventHandler(object sender, FolderViewEventArgs e);

	/// <summary>
	/// Represents the Delegate that will handle the SelectedPathChanged events.
	/// </summary>
	public delegate void SelectedPathChangedEventHandler(object sender, FolderViewEventArgs e);
}
