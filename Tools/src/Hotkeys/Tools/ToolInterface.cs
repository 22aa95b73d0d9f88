/*
 * Hosts the clock as a tool: InvokeAction loads an ImageStack layout from clocknew.xml in the
 * application's base directory and shows one topmost ClockForm. Closing the form, CloseTool or
 * Stop disposes it and clears the reference, so the next invocation builds a new window. The other
 * interface members do nothing, and Start always returns true.
 */
using System;
using System.IO;
using System.Windows.Forms;

using HotKeysLib;

using Hotkeys.Tools;

namespace Hotkeys.Tools
{
	public class ToolInterface : ITool
	{
        /// <summary>
        /// Static, so all ToolInterface instances share one clock window; null means none is open.
        /// </summary>
        static ClockForm clockForm = null;

        public ToolInterface()
		{
		}

		public bool Start()
        {
			return true;
		}

		public void InitializeAction(string action, string config)
		{
		}

		public void ShowToolConfigDialog(string config)
		{
		}

		public void InitializeTool(string config)
		{
		}

		public void ShowActionConfigDialog(string action, string config)
		{
		}

		public void CloseTool()
		{
            if(clockForm != null)
            {
                clockForm.Dispose();
                clockForm = null;
                GC.Collect();
            }
		}

		public void InvokeAction(string action, string config)
		{
            // Invoking while a clock is open does nothing, and the open window is not reactivated.
            if(clockForm == null)
            {
                string currentFolder = System.AppDomain.CurrentDomain.BaseDirectory;
                string layoutPath = Path.Combine(currentFolder, "clocknew.xml");

                ImageStack stack = (ImageStack)HotKeysLib.LaxSerialization.LaxDeserialize(layoutPath);

                clockForm = new ClockForm(stack);

                // This handler clears clockForm, so a later invocation can create a fresh window.
                clockForm.Closed += new EventHandler(formClosed);
                clockForm.TopMost = true;
                clockForm.Show();
                clockForm.Activate();          
            }
        }

        private void formClosed(object sender, EventArgs e)
        {
            if(clockForm != null)
            {
                clockForm.Dispose();
                clockForm = null;
                GC.Collect();
            }
        }

		public void CloseAction(string action)
		{
		}

		public void Stop()
        {
            CloseTool();
        }
	}
}
