// Stand-in for the host program that installs tool files (hotkeys.exe), which is not here. It takes
// the builder's command line, InstallFile filename="...", copies the tool file into the Tools
// folder beside this executable, where its installed tools go, and prints what it did.
using System;
using System.IO;

namespace Hotkeys
{
	public class Program
	{
		public static int Main(string[] args)
		{
			if(args.Length == 2 && args[0] == "InstallFile" && args[1].StartsWith("filename="))
			{
				string file = args[1].Substring("filename=".Length).Trim('"');
				string tools = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tools");
				Directory.CreateDirectory(tools);
				string target = Path.Combine(tools, Path.GetFileName(file));
				File.Copy(file, target, true);
				Console.WriteLine("Installed tool file {0} as {1}", file, target);
				return 0;
			}
			Console.WriteLine("Usage: hotkeys.exe InstallFile filename=\"<tool file>\"");
			return 1;
		}
	}
}
