namespace HotKeysLib
{
	/// <summary>
	/// What a host calls on a tool: start and stop it, configure and close it, and initialize,
	/// configure, invoke and close each of its actions by the action's ID.
	/// </summary>
	public interface ITool
	{
		bool Start();
		void Stop();
		void InitializeTool(string config);
		void ShowToolConfigDialog(string config);
		void CloseTool();
		void InitializeAction(string action, string config);
		void ShowActionConfigDialog(string action, string config);
		void InvokeAction(string action, string config);
		void CloseAction(string action);
	}
}
