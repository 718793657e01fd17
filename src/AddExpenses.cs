using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Windows.Forms;

namespace Homebuh
{
	// First version: constructor and the members its callers use; its issue finishes it.
	public class AddExpenses : System.Windows.Forms.Form
	{
		private MainForm mainForm;
		public MenuItem menuItem1 = new MenuItem();
		public ComboBox account = new ComboBox();
		public DateTimePicker mydate = new DateTimePicker();
		public ComboBox currency = new ComboBox();
		public ComboBox category = new ComboBox();
		public ComboBox subcategory = new ComboBox();
		public TextBox quantity = new TextBox();
		public TextBox money = new TextBox();
		public TextBox note = new TextBox();
		public ComboBox unit = new ComboBox();
		public CheckBox checkBox1 = new CheckBox();
		public TextBox discount = new TextBox();
		public void category_SelectedValueChanged(object sender, EventArgs e) { }
		public void currency_SelectedValueChanged(object sender, EventArgs e) { }

		public AddExpenses(MainForm aForm, string aType)
		{
			mainForm = aForm;
		}
	}
}
