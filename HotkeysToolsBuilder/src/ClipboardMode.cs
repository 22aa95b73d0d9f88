namespace Hotkeys.Tools.Builder
{
	/// <summary>
	/// Specifies the clipboard action.
	/// </summary>
	public enum ClipboardMode
	{ 
		/// <summary>
		/// Representes the action was cut.
		/// </summary>
		Cut,
		/// <summary>
		/// Representes the action was copied.
		/// </summary>
		Copy,
		/// <summary>
		/// None
		/// </summary>
		None
	}
}
