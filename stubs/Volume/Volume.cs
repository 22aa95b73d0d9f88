// Stand-in for the sound mixer, a device that is not here. It keeps the master level and the mute
// switch in memory, and tells its form of each change with a mixer control-change message, as the
// mixer would. Compiled into HotKeysLib, where VolumeForm reaches it.
using System;
using System.Reflection;
using System.Windows.Forms;

namespace HotKeysLib
{
	public class Volume
	{
		// The message the mixer sends its window when a control changes (MM_MIXM_CONTROL_CHANGE).
		private const int ControlChangeMessage = 0x3D1;

		private Form form;
		private int level = 32768;
		private bool mute = false;

		public Volume(Form form)
		{
			this.form = form;
		}

		/// <summary>
		/// The master level, 0 to 65535.
		/// </summary>
		public int Level
		{
			get { return level; }
			set { level = Math.Max(0, Math.Min(65535, value)); notify(); }
		}

		public bool Mute
		{
			get { return mute; }
			set { mute = value; notify(); }
		}

		public bool IsVolumeMessage(Message message)
		{
			return message.Msg == ControlChangeMessage;
		}

		/// <summary>
		/// Hands the change message to the form's window procedure on its own thread.
		/// </summary>
		private void notify()
		{
			if(!form.IsHandleCreated)
				return;
			MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] {typeof(Message).MakeByRefType()}, null);
			Message message = Message.Create(form.Handle, ControlChangeMessage, IntPtr.Zero, IntPtr.Zero);
			form.BeginInvoke(new MethodInvoker(delegate { wndProc.Invoke(form, new object[] {message}); }));
		}
	}
}
