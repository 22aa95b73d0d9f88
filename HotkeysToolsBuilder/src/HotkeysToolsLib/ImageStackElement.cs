using System;
using System.Drawing;

namespace HotKeysLib
{
	/// <summary>
	/// One layer of an ImageStack: an image or a text drawn at a position of the canvas.
	/// </summary>
	[Serializable]
	public class ImageStackElement
	{
		private string name = "";
		private Image image = null;
		private string text = null;
		private Point position = Point.Empty;
		private bool visible = true;
		[NonSerialized]
		private bool valid = false;

		/// <summary>
		/// Raised before the element is drawn, so that it can draw its image anew.
		/// </summary>
		[field: NonSerialized]
		public event EventHandler CustomRender;

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public Image Image
		{
			get { return image; }
			set { image = value; }
		}

		/// <summary>
		/// A text drawn at the element's position, over its image.
		/// </summary>
		public string Text
		{
			get { return text; }
			set { text = value; }
		}

		public Point Position
		{
			get { return position; }
			set { position = value; }
		}

		public bool Visible
		{
			get { return visible; }
			set { visible = value; }
		}

		/// <summary>
		/// False until the element has been drawn, and again after InvalidateElement.
		/// </summary>
		public bool Valid
		{
			get { return valid; }
		}

		/// <summary>
		/// Marks the element to be drawn anew.
		/// </summary>
		public void InvalidateElement()
		{
			valid = false;
		}

		/// <summary>
		/// The font and colour of an element's text.
		/// </summary>
		internal static readonly Font TextFont = new Font("Tahoma", 12, FontStyle.Bold);

		internal void Render(Graphics g)
		{
			if(CustomRender != null)
				CustomRender(this, EventArgs.Empty);
			valid = true;
			if(!visible)
				return;
			if(image != null)
				g.DrawImage(image, position.X, position.Y, image.Width, image.Height);
			if(text != null)
				g.DrawString(text, TextFont, Brushes.Black, position.X, position.Y);
		}

		/// <summary>
		/// True when the point lies on a drawn pixel of the image or within the text.
		/// </summary>
		internal bool Contains(int x, int y)
		{
			if(!visible)
				return false;
			int ix = x - position.X, iy = y - position.Y;
			if(image is Bitmap && ix >= 0 && iy >= 0 && ix < image.Width && iy < image.Height
				&& ((Bitmap)image).GetPixel(ix, iy).A > 0)
				return true;
			if(text != null)
			{
				Size size = System.Windows.Forms.TextRenderer.MeasureText(text, TextFont);
				return ix >= 0 && iy >= 0 && ix < size.Width && iy < size.Height;
			}
			return false;
		}

		internal void ReleaseMemory()
		{
			if(image != null)
				image.Dispose();
			image = null;
			valid = false;
		}
	}
}
