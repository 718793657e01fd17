using System;
using System.Windows.Forms;

namespace DataGridCustomColumns
{
	// First version: the members its callers use; its issue finishes it.
	public class DataGridCustomCheckBoxColumn : DataGridCustomColumnBase
	{
		protected override string GetBoundPropertyName()
		{
			return "Checked";
		}

		protected override Control CreateHostedControl()
		{
			return new CheckBox();
		}
	}
}
