using System;
using System.Drawing;
using System.Windows.Forms;
using HotKeysLib;

namespace Hotkeys.Tools
{
	/// <summary>
	/// A borderless window that shows an ImageStack: its timer redraws the stack, and while
	/// DragEverywhere is on the window follows the pointer.
	/// </summary>
	public class ImageStackForm : Form
	{
		private ImageStack stack;
		private Bitmap composed = null;
		private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
		private bool dragEverywhere = false;
		private Point dragOffset;

		public ImageStackForm() : this(null)
		{
		}

		public ImageStackForm(ImageStack stack)
		{
			this.stack = stack;
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			DoubleBuffered = true;
			if(stack != null)
				ClientSize = stack.CanvasSize;
			timer.Interval = 1000;
			timer.Tick += new EventHandler(timer_Tick);
		}

		/// <summary>
		/// Redraws the window at each tick.
		/// </summary>
		public System.Windows.Forms.Timer Timer
		{
			get { return timer; }
		}

		/// <summary>
		/// While on, the window moves with the pointer.
		/// </summary>
		public bool DragEverywhere
		{
			get { return dragEverywhere; }
			set
			{
				if(value && !dragEverywhere)
					dragOffset = PointToClient(Control.MousePosition);
				dragEverywhere = value;
			}
		}

		public void SetCursor(Cursor cursor)
		{
			Cursor = cursor;
		}

		/// <summary>
		/// Draws the stack anew and shows it.
		/// </summary>
		public void UpdateImage()
		{
			if(stack == null)
				return;
			Bitmap previous = composed;
			composed = stack.Render();
			if(previous != null)
				previous.Dispose();
			Invalidate();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			timer.Start();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if(composed != null)
				e.Graphics.DrawImage(composed, 0, 0, composed.Width, composed.Height);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if(dragEverywhere)
				Location = new Point(Control.MousePosition.X - dragOffset.X, Control.MousePosition.Y - dragOffset.Y);
		}

		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);
			WndProc(new MessageObject(m));
		}

		/// <summary>
		/// Receives every window message of the form.
		/// </summary>
		protected virtual void WndProc(MessageObject o)
		{
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				timer.Dispose();
				if(composed != null)
					composed.Dispose();
				composed = null;
			}
			base.Dispose(disposing);
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			UpdateImage();
		}
	}
}
