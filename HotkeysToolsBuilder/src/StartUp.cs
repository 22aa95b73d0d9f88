/*
 * Runs ToolBuilderForm as the Windows Forms main window until it closes.
 */
using System;
using System.Windows.Forms;

using Hotkeys.Tools.Builder.UI.Forms;

namespace Hotkeys.Tools.Builder
{
    public class StartUp
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment for COM-based features such as the
        /// clipboard.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new ToolBuilderForm());
        }
    }
}
