using System.Drawing;
using System.Windows.Forms;

namespace HotKeysLib
{
	/// <summary>
	/// The object editor's designer for an ImageStack: shows the composed stack.
	/// </summary>
	public class ImageStackDesigner : PictureBox, IObjectDesigner
	{
		private bool isActiveDesigner = false;
		private object selectedObject = null;

		public bool IsActiveDesigner
		{
			get { return isActiveDesigner; }
			set { isActiveDesigner = value; }
		}

		public object SelectedObject
		{
			get { return selectedObject; }
			set { selectedObject = value; }
		}

		/// <summary>
		/// Composes the selected stack again.
		/// </summary>
		public void Redraw()
		{
			Image previous = Image;
			ImageStack stack = selectedObject as ImageStack;
			Image = stack != null ? stack.Render() : null;
			if(previous != null)
				previous.Dispose();
		}
	}
}
