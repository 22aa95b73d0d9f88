using System.Windows.Forms;

namespace HotKeysLib
{
	/// <summary>
	/// A window message handed to ImageStackForm.WndProc(MessageObject).
	/// </summary>
	public class MessageObject
	{
		private Message internalMessage;

		public MessageObject(Message message)
		{
			internalMessage = message;
		}

		public Message InternalMessage
		{
			get { return internalMessage; }
		}
	}
}
