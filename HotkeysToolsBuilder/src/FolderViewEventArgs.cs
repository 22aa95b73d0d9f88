/*
 * Carries the selected path of a FolderView with its SelectedPathChanged and BeforeDelete events.
 */
using System;


using System.Windows.Forms;



namespace Hotkeys.Tools.Builder

{
	public class FolderViewEventArgs : EventArgs

	{

		private string selectedPath="";



		/// <summary>
		/// Stores the argument as given, so a null path stays null rather than empty.
		/// </summary>
		public FolderViewEventArgs(string selectedPath)

		{

			this.selectedPath = selectedPath;

		}



		public string SelectedPath

		{

			set

			{

				selectedPath = value;

			}

			get

			{

				return selectedPath;

			}

		}



	}



}
