using System;
using System.Drawing;

namespace HotKeysLib
{
	/// <summary>
	/// Layers of images and texts drawn in order onto a canvas, the first at the bottom. An
	/// ImageStackForm shows one as a window; an object file can hold one.
	/// </summary>
	[Serializable]
	[ObjectDesigner(typeof(ImageStackDesigner))]
	public class ImageStack
	{
		private Size canvasSize = new Size(300, 300);
		private ImageStackElement[] elements = new ImageStackElement[0];

		public Size CanvasSize
		{
			get { return canvasSize; }
			set { canvasSize = value; }
		}

		public ImageStackElement[] Elements
		{
			get { return elements; }
			set { elements = value; }
		}

		/// <summary>
		/// The element of that name, or null.
		/// </summary>
		public ImageStackElement GetElement(string name)
		{
			foreach(ImageStackElement element in elements)
			{
				if(element.Name == name)
					return element;
			}
			return null;
		}

		/// <summary>
		/// The topmost visible element drawn at the point, or null.
		/// </summary>
		public ImageStackElement GetElementAt(int x, int y)
		{
			for(int i = elements.Length - 1; i >= 0; i--)
			{
				if(elements[i].Contains(x, y))
					return elements[i];
			}
			return null;
		}

		/// <summary>
		/// Frees the images of all elements.
		/// </summary>
		public void ReleaseMemory()
		{
			foreach(ImageStackElement element in elements)
				element.ReleaseMemory();
		}

		/// <summary>
		/// Draws every element in order onto a new canvas.
		/// </summary>
		internal Bitmap Render()
		{
			Bitmap canvas = new Bitmap(Math.Max(1, canvasSize.Width), Math.Max(1, canvasSize.Height));
			using(Graphics g = Graphics.FromImage(canvas))
			{
				foreach(ImageStackElement element in elements)
					element.Render(g);
			}
			return canvas;
		}
	}
}
