namespace Hotkeys.Tools.Builder
{
	/// <summary>
	/// Represents a command supported by a designer.
	/// </summary>
	public class EditorVerb
	{
		/// <summary>Undo operation.</summary>
		public static readonly EditorVerb Undo = new EditorVerb("Undo", "Undo", "Undo");
		/// <summary>Redo operation.</summary>
		public static readonly EditorVerb Redo = new EditorVerb("Redo", "Redo", "Redo");
		/// <summary>Cut operation.</summary>
		public static readonly EditorVerb Cut = new EditorVerb("Cut", "Cut", "Cut");
		/// <summary>Copy Operation.</summary>
		public static readonly EditorVerb Copy = new EditorVerb("Copy", "Copy", "Copy");
		/// <summary>Paste Operation.</summary>
		public static readonly EditorVerb Paste = new EditorVerb("Paste", "Paste", "Paste");
		/// <summary>Delete Operation.</summary>
		public static readonly EditorVerb Delete = new EditorVerb("Delete", "Delete", "Delete");
		/// <summary>Select All Operation.</summary>
		public static readonly EditorVerb SelectAll = new EditorVerb("SelectAll", "SelectAll", "SelectAll");
		/// <summary>Find and Replace operation.</summary>
		public static readonly EditorVerb FindAndReplace = new EditorVerb("FindAndReplace", "Find and Replace", "Find and Replace");

		/// <summary>The name of the command.</summary>
		public string name = "";
		/// <summary>The display name of the command.</summary>
		public string displayName = "";
		/// <summary>The description of the command.</summary>
		public string description = "";

		/// <summary>
		/// An empty constructor.
		/// </summary>
		public EditorVerb() {}
		/// <summary>
		/// Set all the class properties
		/// </summary>
		/// <param name="name"></param>
		/// <param name="displayName"></param>
		/// <param name="description"></param>
		public EditorVerb(string name, string displayName, string description)
		{
			this.name = name;
			this.displayName = displayName;
			this.description = description;
		}

		/// <summary>
		/// Gets and sets the keyname.
		/// </summary>
		public string Name { get { return name; } set { name = value; } }
		/// <summary>
		/// Gets and sets the displayName.
		/// </summary>
		public string DisplayName { get { return displayName; } set { displayName = value; } }
		/// <summary>
		/// Gets and sets the description
		/// </summary>
		public string Description { get { return description; } set { description = value; } }
	}
}
