using System.IO;
using System.Runtime.CompilerServices;

namespace Hotkeys.Tools.Builder
{
	/// <summary>
	/// This is a writer that writes text to a event that can be
	/// listend too.
	/// </summary>
	public class ConsoleWriter : StringWriter
	{
		/// <summary>
		/// When data is written to the writer triggers this event.
		/// </summary>
		private ConsoleWriteEvent ConsoleWriteEvent;
		/// <summary>
		/// When data is written with a newline to the writer triggers this event.
		/// </summary>
		private ConsoleWriteLineEvent ConsoleWriteLineEvent;

		/// <summary>
		/// When data is written to the writer triggers this event.
		/// </summary>
		public event ConsoleWriteEvent OnConsoleWrite
		{
			// The add and remove accessors lock on this instance, so subscribing and unsubscribing
			// from different threads cannot lose a handler; raising the event is not locked.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { ConsoleWriteEvent += value; }
			// Taking the same instance lock as add keeps a removal from racing an addition to the
			// same delegate field.
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { ConsoleWriteEvent -= value; }
		}
		/// <summary>
		/// When data is written with a newline to the writer triggers this event.
		/// </summary>
		public event ConsoleWriteLineEvent OnConsoleWriteLine
		{
			// Locks on the instance like OnConsoleWrite, guarding only changes to the handler
			// list.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { ConsoleWriteLineEvent += value; }
			// Removal takes the same lock as add so the combined delegate stays consistent.
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { ConsoleWriteLineEvent -= value; }
		}

		// Every Write overload raises ConsoleWriteEvent directly without a null check, so
		// writing before any listener subscribes throws NullReferenceException; nothing is
		// stored in the underlying StringWriter buffer either.
		// Likewise every WriteLine overload raises ConsoleWriteLineEvent, passing the text
		// without a newline, and the parameterless WriteLine passes an empty string; listeners
		// add the line break themselves.

		/// <summary>
		/// Triggers the event.
		/// </summary>
		public override void Write(bool value) { ConsoleWriteEvent(value.ToString()); }
		/// <summary>
		/// Triggers the event.
		/// </summary>
		public override void Write(char[] buffer) { ConsoleWriteEvent(new string(buffer)); }
		/// <summary>
		/// Triggers the event.
		/// </summary>
		public override void Write(decimal value) { ConsoleWriteEvent(value.ToString()); }
		/// <summary>
		/// Triggers the event.
		/// </summary>
		public override void Write(double value) { ConsoleWriteEvent(value.ToString()); }
		/// <summary>
		/// Triggers the event.
		/// </summary>
		public override void Write(char value) { ConsoleWriteEvent(value.ToString()); }
		/// <summary>
		/// Triggers the event.
		/// </summary>
		public override void Write(char[] buffer, int index, int count) { ConsoleWriteEvent(new string(buffer, index, count)); }
		/// <summary>
		/// Triggers the event.
		/// </summary>
		public override void Write(float value) { ConsoleWriteEvent(value.ToString()); }
		/// <summary>
		/// Triggers the event.
		/// </summary>
		public override void Write(int value) { ConsoleWriteEvent(value.ToString()); }
		/// <summary>
		/// Triggers the event.
		/// </summary>
		public override void Write(long value) { ConsoleWriteEvent(value.ToString()); }
		/// <summary>
		/// Triggers the event.
		/// </summary>
		public override void Write(object value) { ConsoleWriteEvent(System.Convert.ToString(value)); }
		/// <summary>
		/// Triggers the event.
		/// </summary>
		public override void Write(string format, object arg0) { ConsoleWriteEvent(string.Format(format, arg0)); }
		/// <summary>
		/// Triggers the event.
		/// </summary>
		public override void Write(string format, object arg0, object arg1) { ConsoleWriteEvent(string.Format(format, arg0, arg1)); }
		/// <summary>
		/// Triggers the event.
		/// </summary>
		public override void Write(string format, object arg0, object arg1, object arg2) { ConsoleWriteEvent(string.Format(format, arg0, arg1, arg2)); }
		/// <summary>
		/// Triggers the event.
		/// </summary>
		public override void Write(string format, params object[] arg) { ConsoleWriteEvent(string.Format(format, arg)); }
		/// <summary>
		/// Triggers the event.
		/// </summary>
		public override void Write(string value) { ConsoleWriteEvent(value); }
		/// <summary>
		/// Triggers the event.
		/// </summary>
		public override void Write(uint value) { ConsoleWriteEvent(value.ToString()); }
		/// <summary>
		/// Triggers the event.
		/// </summary>
		public override void Write(ulong value) { ConsoleWriteEvent(value.ToString()); }
		/// <summary>
		/// Triggers the event.
		/// </summary>
		public override void WriteLine() { ConsoleWriteLineEvent(""); }
		/// <summary>
		/// Triggers the event.
		/// </summary>
		public override void WriteLine(bool value) { ConsoleWriteLineEvent(value.ToString()); }
		/// <summary>
		/// Triggers the event.
		/// </summary>
		public override void WriteLine(char value) { ConsoleWriteLineEvent(value.ToString()); }
		/// <summary>
		/// Triggers the event.
		/// </summary>
		public override void WriteLine(char[] buffer) { ConsoleWriteLineEvent(new string(buffer)); }
		/// <summary>
		/// Triggers the event.
		/// </summary>
		public override void WriteLine(char[] buffer, int index, int count) { ConsoleWriteLineEvent(new string(buffer, index, count)); }
		/// <summary>
		/// Triggers the event.
		/// </summary>
		public override void WriteLine(decimal value) { ConsoleWriteLineEvent(value.ToString()); }
		/// <summary>
		/// Triggers the event.
		/// </summary>
		public override void WriteLine(double value) { ConsoleWriteLineEvent(value.ToString()); }
		/// <summary>
		/// Triggers the event.
		/// </summary>
		public override void WriteLine(float value) { ConsoleWriteLineEvent(value.ToString()); }
		/// <summary>
		/// Triggers the event.
		/// </summary>
		public override void WriteLine(int value) { ConsoleWriteLineEvent(value.ToString()); }
		/// <summary>
		/// Triggers the event.
		/// </summary>
		public override void WriteLine(long value) { ConsoleWriteLineEvent(value.ToString()); }
		/// <summary>
		/// Triggers the event.
		/// </summary>
		public override void WriteLine(object value) { ConsoleWriteLineEvent(System.Convert.ToString(value)); }
		/// <summary>
		/// Triggers the event.
		/// </summary>
		public override void WriteLine(string format, object arg0) { ConsoleWriteLineEvent(string.Format(format, arg0)); }
		/// <summary>
		/// Triggers the event.
		/// </summary>
		public override void WriteLine(string format, object arg0, object arg1) { ConsoleWriteLineEvent(string.Format(format, arg0, arg1)); }
		/// <summary>
		/// Triggers the event.
		/// </summary>
		public override void WriteLine(string format, object arg0, object arg1, object arg2) { ConsoleWriteLineEvent(string.Format(format, arg0, arg1, arg2)); }
		/// <summary>
		/// Triggers the event.
		/// </summary>
		public override void WriteLine(string format, params object[] arg) { ConsoleWriteLineEvent(string.Format(format, arg)); }
		/// <summary>
		/// Triggers the event.
		/// </summary>
		public override void WriteLine(string value) { ConsoleWriteLineEvent(value); }
		/// <summary>
		/// Triggers the event.
		/// </summary>
		public override void WriteLine(uint value) { ConsoleWriteLineEvent(value.ToString()); }
		/// <summary>
		/// Triggers the event.
		/// </summary>
		public override void WriteLine(ulong value) { ConsoleWriteLineEvent(value.ToString()); }
	}

	/// <summary>
	/// Definition of the definition of ConsoleWrite event.
	/// </summary>
	/// <param name="text"></param>
	public delegate void ConsoleWriteEvent(string text);
	/// <summary>
	/// Definition of the definition of ConsoleWriteLine event.
	/// </summary>
	/// <param name="text"></param>
	public delegate void ConsoleWriteLineEvent(string text);
}
