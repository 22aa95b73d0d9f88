namespace Hotkeys.Tools.Builder.UI.Forms
{
	/// <summary>
	/// When a file is referenced from the html file, this denotes if it needs to be 
	/// copied to the tool folder, parsed or kept as a reference.
	/// </summary>
	public enum ExternalFileOptions
	{
		/// <summary>
		/// Reference the file in place.
		/// </summary>
		ReferenceExternalFile,
		/// <summary>
		/// Copy the file to the tool directory.
		/// </summary>
		CopyFile,
		/// <summary>
		/// Extract an icon from an EXE or DLL.
		/// </summary>
		ExtractIcon,
	}
}
