// Stand-in for the web browser control (a renderer, not rebuilt here): a plain read-only text box
// that shows the text of the file it navigates to.
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace AxSHDocVw
{
	public class AxWebBrowser : UserControl, ISupportInitialize
	{
		private TextBox textBox = new TextBox();
		private string location = "";

		public AxWebBrowser()
		{
			textBox.Multiline = true;
			textBox.ReadOnly = true;
			textBox.WordWrap = false;
			textBox.ScrollBars = ScrollBars.Both;
			textBox.Dock = DockStyle.Fill;
			Controls.Add(textBox);
		}

		public ContainerControl ContainingControl { get; set; }

		public AxHost.State OcxState { get; set; }

		public void Navigate(string url)
		{
			location = url;
			Refresh2();
		}

		/// <summary>
		/// Shows the file again.
		/// </summary>
		public void Refresh2()
		{
			textBox.Text = File.Exists(location) ? File.ReadAllText(location) : "";
		}

		public void BeginInit() {}
		public void EndInit() {}
	}
}
