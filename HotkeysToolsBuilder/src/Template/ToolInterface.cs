using System;
using HotKeysLib;

namespace Hotkeys.Tools
{
	/// <summary>
	/// The entry point of the tool: the host calls these members. Console output shows in the
	/// tool builder's Output tab.
	/// </summary>
	public class ToolInterface : ITool
	{
		public bool Start()
		{
			return true;
		}

		public void Stop()
		{
		}

		public void InitializeTool(string config)
		{
		}

		public void ShowToolConfigDialog(string config)
		{
		}

		public void CloseTool()
		{
		}

		public void InitializeAction(string action, string config)
		{
			Console.WriteLine("Initialize {0}", action);
		}

		public void ShowActionConfigDialog(string action, string config)
		{
			Console.WriteLine("Configure {0}", action);
		}

		public void InvokeAction(string action, string config)
		{
			if(action == "HelloWorldAction")
				Console.WriteLine("Hello world!");
		}

		public void CloseAction(string action)
		{
			Console.WriteLine("Close {0}", action);
		}
	}
}
