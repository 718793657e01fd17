// Stand-in for the Windows Mobile soft keyboard (Microsoft.WindowsCE.Forms.InputPanel).
// There is no soft keyboard on this platform: the panel never opens, so Enabled only
// raises EnabledChanged and VisibleDesktop is the whole working area of the screen.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.WindowsCE.Forms
{
	public class InputPanel : Component
	{
		private bool enabled;

		public event EventHandler EnabledChanged;

		public InputPanel()
		{
		}

		public InputPanel(IContainer container)
		{
			if (container != null)
				container.Add(this);
		}

		public bool Enabled
		{
			get { return enabled; }
			set
			{
				if (enabled == value)
					return;
				enabled = value;
				if (EnabledChanged != null)
					EnabledChanged(this, EventArgs.Empty);
			}
		}

		public Rectangle VisibleDesktop
		{
			get { return Screen.PrimaryScreen.WorkingArea; }
		}
	}
}
