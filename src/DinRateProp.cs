using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Windows.Forms;

namespace Homebuh
{
	// First version: constructor and the members its callers use; its issue finishes it.
	public class DinRateProp : System.Windows.Forms.Form
	{
		private MainForm mainForm;
		public ComboBox round = new ComboBox();
		public DateTimePicker dateFrom = new DateTimePicker();
		public DateTimePicker dateTo = new DateTimePicker();

		public DinRateProp(MainForm aForm)
		{
			mainForm = aForm;
		}
	}
}
