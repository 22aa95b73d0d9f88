// Part of the Scintilla.Net stand-in (see ScintillaControl.cs): the configuration types the
// editor names. There are no styles to load; the configuration is empty.
using System.Reflection;

namespace Scintilla.Configuration
{
	public class Scintilla
	{
	}

	public class ConfigurationUtility
	{
		public ConfigurationUtility(Assembly assembly)
		{
		}

		public object LoadConfiguration()
		{
			return new Scintilla();
		}
	}
}

namespace Scintilla.Configuration.SciLexer
{
	/// <summary>
	/// The lexers a language can select.
	/// </summary>
	public enum Lexers
	{
		Null = 1,
		Cpp = 3,
	}
}

namespace Scintilla.Enums
{
	public enum EndOfLine
	{
		CrLf = 0,
		Cr = 1,
		Lf = 2,
	}

	public enum WhiteSpace
	{
		Invisible = 0,
		VisibleAlways = 1,
		VisibleAfterIndent = 2,
	}
}
