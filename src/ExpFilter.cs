using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Windows.Forms;

namespace Homebuh
{
	// First version: constructor and the members its callers use; its issue finishes it.
	public class ExpFilter : System.Windows.Forms.Form
	{
		private MainForm mainForm;
		public CheckBox fromCheckBox = new CheckBox();
		public DateTimePicker dateFrom = new DateTimePicker();
		public CheckBox toCheckBox = new CheckBox();
		public DateTimePicker dateTo = new DateTimePicker();
		public CheckBox accCheckBox = new CheckBox();
		public ComboBox accListComboBox = new ComboBox();
		public CheckBox catCheckBox = new CheckBox();
		public ComboBox catListComboBox = new ComboBox();
		public CheckBox subCheckBox = new CheckBox();
		public ComboBox subListComboBox = new ComboBox();

		public ExpFilter(MainForm aForm, string aType)
		{
			mainForm = aForm;
		}
	}
}
