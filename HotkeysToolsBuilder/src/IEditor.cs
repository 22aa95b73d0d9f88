using System;

namespace Hotkeys.Tools.Builder
{
	/// <summary>
	/// An interface that defines an editor.
	/// </summary>
	public interface IEditor
	{
		/// <summary>
		/// Returns true if there are changes that need to be persisted.
		/// </summary>
		bool HasUnpersistedChanges { get; }
		/// <summary>
		/// Persist the editing changes.
		/// </summary>
		void Persist();
		/// <summary>
		/// Gets and sets the filename
		/// </summary>
		string Filename { get; set; }
		/// <summary>
		/// Event triggered when the editor changes.
		/// </summary>
		event EventHandler OnChange;
		/// <summary>
		/// Event triggered before data is persisted.
		/// </summary>
		event EventHandler OnBeforePersist;
		/// <summary>
		/// Event triggered after data is persisted.
		/// </summary>
		event EventHandler OnPersist;
		/// <summary>
		/// Select a specific text in the editor.
		/// </summary>
		/// <param name="line">Line number</param>
		/// <param name="startColumn">Start column</param>
		/// <param name="endColumn">End column</param>
		void SelectText(int line, int startColumn, int endColumn);
		/// <summary>
		/// Select a specific line in the editor.
		/// </summary>
		/// <param name="line">Line number</param>
		void SelectLine(int line);
		/// <summary>
		/// Property grid reference.
		/// </summary>
		System.Windows.Forms.PropertyGrid PropertyGrid { get; set; }

		/// <summary>
		/// Represents a collection of EditorVerbs that are supported. 
		/// </summary>
		System.Collections.IList CustomVerbs 
		{
			get; 
		}
		/// <summary>
		/// Gets the image of a given EditorVerb.
		/// </summary>
		/// <param name="verb">The Editor verb</param>
		/// <returns>The Editor verb image</returns>
		System.Drawing.Image GetVerbImage(EditorVerb verb);
		/// <summary>
		/// Returns true if the given verb can be executed.
		/// </summary>
		/// <param name="verb">The Editor verb</param>
		bool CanExecuteVerb(EditorVerb verb);
		/// <summary>
		/// Executes the given verb.
		/// </summary>
		void ExecuteVerb(EditorVerb verb);
	}
}
