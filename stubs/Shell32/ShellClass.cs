// Stand-in for the Windows shell automation object (Shell32.ShellClass), a host program that is
// not here. It does none of the shell's work: it reports each request it gets on the console.
using System;

namespace Shell32
{
	public interface IShellDispatch4
	{
		void ToggleDesktop();
	}

	public class ShellClass : IShellDispatch4
	{
		private static void report(string request)
		{
			Console.WriteLine("Shell32 stand-in: " + request);
		}

		public void CascadeWindows() { report("CascadeWindows"); }
		public void ToggleDesktop() { report("ToggleDesktop"); }
		public void ControlPanelItem(string item) { report("ControlPanelItem " + item); }
		public void FileRun() { report("FileRun"); }
		public void FindComputer() { report("FindComputer"); }
		public void FindFiles() { report("FindFiles"); }
		public void Help() { report("Help"); }
		public void MinimizeAll() { report("MinimizeAll"); }
		public void SetTime() { report("SetTime"); }
		public void ShutdownWindows() { report("ShutdownWindows"); }
		public void Suspend() { report("Suspend"); }
		public void TileHorizontally() { report("TileHorizontally"); }
		public void TileVertically() { report("TileVertically"); }
		public void TrayProperties() { report("TrayProperties"); }
		public void UndoMinimizeALL() { report("UndoMinimizeALL"); }
	}
}
