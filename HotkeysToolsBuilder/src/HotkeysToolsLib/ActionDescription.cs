using System;

namespace HotKeysLib
{
	/// <summary>
	/// One action of a tool: the name shown to the user and the ID the tool is called with.
	/// </summary>
	[Serializable]
	public class ActionDescription
	{
		private string name = "";
		private string id = "";

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public string ID
		{
			get { return id; }
			set { id = value; }
		}
	}
}
