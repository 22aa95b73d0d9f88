/*
 * Static wrapper over the Shell32 COM shell object that triggers single desktop actions: opening
 * Control Panel applets, arranging or minimizing windows, showing shell dialogs, and shutdown or
 * suspend. Each method creates its own ShellClass instance, makes one call and keeps nothing, so
 * calls share no state and need no order.
 */
using Shell32;

namespace ShellTool
{
	public class Shell
	{
		/// <summary>
		/// The private constructor blocks instantiation, since every member is static.
		/// </summary>
		private Shell (){}

		public static void CasacadeWindows ()
		{
			(new ShellClass ()).CascadeWindows ();
		}

		/// <summary>
		/// ToggleDesktop is reached through the IShellDispatch4 interface, and the `as` cast yields
		/// null when the object lacks it, so the call then throws NullReferenceException.
		/// </summary>
		public static void ShowDesktop ()
		{
			(new ShellClass () as IShellDispatch4).ToggleDesktop ();
		}

		/// <summary>
		/// ControlPanelItem takes the applet's .cpl file name; this method and the applet methods
		/// after it differ only in that argument.
		/// </summary>
		public static void ShowSystemProperties ()
		{
			(new ShellClass ()).ControlPanelItem ("sysdm.cpl");
		}

		public static void ShowUserAccounts ()
		{
			(new ShellClass ()).ControlPanelItem ("nusrmgr.cpl");
		}	

		public static void ShowNetworkConnections ()
		{
			(new ShellClass ()).ControlPanelItem ("ncpa.cpl");
		}

		public static void ShowSoundProperties ()
		{
			(new ShellClass ()).ControlPanelItem ("mmsys.cpl");
		}

		public static void ShowGameControllerProperties ()
		{
			(new ShellClass ()).ControlPanelItem ("joy.cpl");
		}

		public static void ShowRegionalSettings ()
		{
			(new ShellClass ()).ControlPanelItem ("intl.cpl");
		}

		public static void ShowInternetProperties ()
		{
			(new ShellClass ()).ControlPanelItem ("inetcpl.cpl");
		}

		public static void ShowFirewallProperties ()
		{
			(new ShellClass ()).ControlPanelItem ("firewall.cpl");
		}

		public static void ShowDesktopProperties ()
		{
			(new ShellClass ()).ControlPanelItem ("desk.cpl");
		}

		public static void ShowAddRemovePrograms ()
		{
			(new ShellClass ()).ControlPanelItem ("appwiz.cpl");
		}

		public static void ShowAccessibilityOptions ()
		{
			(new ShellClass ()).ControlPanelItem ("access.cpl");
		}

		public static void ShowControlPanel ()
		{
			(new ShellClass ()).ControlPanelItem ("");
		}

		public static void ShowRunDialog ()
		{
			(new ShellClass ()).FileRun ();
		}

		public static void ShowFindComputerDialog ()
		{
			(new ShellClass ()).FindComputer ();
		}

		public static void ShowSearchFilesDialog ()
		{
			(new ShellClass ()).FindFiles ();
		}

		public static void ShowHelp ()
		{
			(new ShellClass ()).Help ();
		}

		/// <summary>
		/// Minimized windows can be brought back with UndoMinimizeAll below, which calls the
		/// shell's UndoMinimizeALL.
		/// </summary>
		public static void ShowMinimizeAll ()
		{
			(new ShellClass ()).MinimizeAll ();
		}

		public static void ShowSetTimeDialog ()
		{
			(new ShellClass ()).SetTime ();
		}

		public static void ShutdownWindows ()
		{
			(new ShellClass ()).ShutdownWindows ();
		}

		/// <summary>
		/// Goes straight to the shell call with no confirmation step of its own.
		/// </summary>
		public static void Suspend ()
		{
			(new ShellClass ()).Suspend ();
		}

		public static void TileHorizontally ()
		{
			(new ShellClass ()).TileHorizontally ();
		}

		public static void TileVertically ()
		{
			(new ShellClass ()).TileVertically ();
		}

		public static void ShowSysTrayPropertiesDialog ()
		{
			(new ShellClass ()).TrayProperties ();
		}

		public static void UndoMinimizeAll ()
		{
			(new ShellClass ()).UndoMinimizeALL ();
		}
	}
}
