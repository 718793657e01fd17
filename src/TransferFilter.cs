using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Windows.Forms;

namespace Homebuh
{
	// First version: constructor and the members its callers use; its issue finishes it.
	public class TransferFilter : System.Windows.Forms.Form
	{
		private MainForm mainForm;
		public CheckBox fromCheckBox = new CheckBox();
		public DateTimePicker dateFrom = new DateTimePicker();
		public CheckBox toCheckBox = new CheckBox();
		public DateTimePicker dateTo = new DateTimePicker();
		public CheckBox accOutCheckBox = new CheckBox();
		public ComboBox accOutListComboBox = new ComboBox();
		public CheckBox accInCheckBox = new CheckBox();
		public ComboBox accInListComboBox = new ComboBox();

		public TransferFilter(MainForm aForm)
		{
			mainForm = aForm;
		}
	}
}
