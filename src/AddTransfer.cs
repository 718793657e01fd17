using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Windows.Forms;

namespace Homebuh
{
	// First version: constructor and the members its callers use; its issue finishes it.
	public class AddTransfer : System.Windows.Forms.Form
	{
		private MainForm mainForm;
		public DateTimePicker mydate = new DateTimePicker();
		public ComboBox accountin = new ComboBox();
		public ComboBox accountout = new ComboBox();
		public ComboBox currency = new ComboBox();
		public TextBox money = new TextBox();
		public TextBox note = new TextBox();

		public AddTransfer(MainForm aForm)
		{
			mainForm = aForm;
		}
	}
}
