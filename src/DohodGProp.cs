using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Windows.Forms;

namespace Homebuh
{
	// First version: constructor and the members its callers use; its issue finishes it.
	public class DohodGProp : System.Windows.Forms.Form
	{
		private MainForm mainForm;
		public ComboBox currency = new ComboBox();
		public CheckBox useDolg = new CheckBox();
		public CheckBox dontuseBack = new CheckBox();
		public ComboBox group = new ComboBox();
		public ComboBox period = new ComboBox();
		public DateTimePicker dateFrom = new DateTimePicker();
		public DateTimePicker dateTo = new DateTimePicker();
		public ComboBox names = new ComboBox();

		public DohodGProp(MainForm aForm)
		{
			mainForm = aForm;
		}
	}
}
