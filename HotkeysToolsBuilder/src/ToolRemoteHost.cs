using System;
using System.IO;
using System.Reflection;
using HotKeysLib;
using HotkeysToolsLib;

namespace Hotkeys.Tools.Builder
{
	/// <summary>
	/// Hosts the tool compiled into a tool folder. Start loads the folder's tool.dll from its bytes,
	/// so the next compile can rewrite the file, creates the tool's ITool and starts it; every
	/// ITool call goes on to that tool. The tool runs in the builder's own AppDomain: a form made
	/// in a second AppDomain does not paint under Mono. A call that throws reaches the caller as a
	/// TargetInvocationException around the tool's exception.
	/// </summary>
	public class ToolRemoteHost : ITool
	{
		private string toolPath;
		private object tool = null;

		public ToolRemoteHost(string toolPath)
		{
			this.toolPath = toolPath;
		}

		/// <summary>
		/// Starts the tool; with no tool.dll yet the host stays idle and this gives false.
		/// </summary>
		public bool Start()
		{
			Stop();
			string assemblyPath = Path.Combine(toolPath, "tool.dll");
			if(!File.Exists(assemblyPath))
				return false;

			Globals.CurrentToolPath = toolPath;
			Globals.CurrentToolConfigPath = Path.Combine(Path.Combine(ToolHelpers.GetApplicationDataPath(), "Tools"), Path.GetFileName(toolPath.TrimEnd(Path.DirectorySeparatorChar)));
			Directory.CreateDirectory(Globals.CurrentToolConfigPath);

			Assembly assembly = Assembly.Load(File.ReadAllBytes(assemblyPath));
			foreach(Type type in assembly.GetTypes())
			{
				if(typeof(ITool).IsAssignableFrom(type) && type.IsClass && !type.IsAbstract)
				{
					tool = Activator.CreateInstance(type);
					return (bool)call("Start");
				}
			}
			return false;
		}

		/// <summary>
		/// Stops the tool that runs, if any.
		/// </summary>
		public void Stop()
		{
			if(tool != null)
			{
				try
				{
					call("Stop");
				}
				finally
				{
					tool = null;
				}
			}
		}

		public void InitializeTool(string config) { call("InitializeTool", config); }
		public void ShowToolConfigDialog(string config) { call("ShowToolConfigDialog", config); }
		public void CloseTool() { call("CloseTool"); }
		public void InitializeAction(string action, string config) { call("InitializeAction", action, config); }
		public void ShowActionConfigDialog(string action, string config) { call("ShowActionConfigDialog", action, config); }
		public void InvokeAction(string action, string config) { call("InvokeAction", action, config); }
		public void CloseAction(string action) { call("CloseAction", action); }

		private object call(string member, params object[] arguments)
		{
			if(tool == null)
				throw new InvalidOperationException("The tool is not running.");
			return typeof(ITool).GetMethod(member).Invoke(tool, arguments);
		}
	}
}
