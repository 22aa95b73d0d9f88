namespace HotKeysLib
{
	/// <summary>
	/// A key combination that invokes a tool's action. Tools are compiled against the assembly
	/// that holds this class.
	/// </summary>
	public class HotKey
	{
	}
}
