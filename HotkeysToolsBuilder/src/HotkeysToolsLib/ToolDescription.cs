using System;
using System.Reflection;

namespace HotKeysLib
{
	/// <summary>
	/// Describes a tool: its names, its actions and the framework assemblies its sources use.
	/// It is stored in the tool folder as Globals.ToolDescriptionFileName.
	/// </summary>
	[Serializable]
	public class ToolDescription
	{
		private string name = "";
		private string description = "";
		private string friendlyName = "";
		public ActionDescription[] actionDescriptions = new ActionDescription[0];
		private AssemblyName[] gacReferences = new AssemblyName[0];

		private ToolDescription() : this(false) {}

		/// <summary>
		/// With defaults, a new tool references the framework assemblies a tool's script uses.
		/// </summary>
		public ToolDescription(bool defaults)
		{
			if(defaults)
			{
				gacReferences = new AssemblyName[] {new AssemblyName("System"), new AssemblyName("System.Drawing"), new AssemblyName("System.Windows.Forms")};
			}
		}

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public string Description
		{
			get { return description; }
			set { description = value; }
		}

		public string FriendlyName
		{
			get { return friendlyName; }
			set { friendlyName = value; }
		}

		public ActionDescription[] ActionDescriptions
		{
			get { return actionDescriptions; }
			set { actionDescriptions = value; }
		}

		public AssemblyName[] GacReferences
		{
			get { return gacReferences; }
			set { gacReferences = value; }
		}
	}
}
