using System;

namespace Hotkeys.Tools
{
	/// <summary>
	/// Summary description for <Name>.
	/// </summary>
	public class <Name>
	{
		public <Name>()
		{
		}
	}
}
