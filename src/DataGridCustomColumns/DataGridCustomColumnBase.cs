using System;
using System.Windows.Forms;

namespace DataGridCustomColumns
{
	// First version: the members its callers use; its issue finishes it.
	public class DataGridCustomColumnBase : DataGridTextBoxColumn
	{
		private Control hostedControl;
		public DataGrid Owner;
		public bool Footer;

		public Control HostedControl
		{
			get
			{
				if (hostedControl == null)
					hostedControl = CreateHostedControl();
				return hostedControl;
			}
		}

		protected virtual string GetBoundPropertyName()
		{
			throw new NotImplementedException();
		}

		protected virtual Control CreateHostedControl()
		{
			throw new NotImplementedException();
		}
	}
}
