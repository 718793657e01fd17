using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Windows.Forms;

namespace Homebuh
{
	// First version: constructor and the members its callers use; its issue finishes it.
	public class AddCurrency : System.Windows.Forms.Form
	{
		private MainForm mainForm;
		public SqlCeDataAdapter da_сurrencylist;
		public DataSet ds_сurrencylist = new DataSet();
		public ComboBox cuListComboBox = new ComboBox();
		public TextBox NameCurrency = new TextBox();
		public TextBox NameFull = new TextBox();
		public TextBox NameShort = new TextBox();
		public Label ValId = new Label();
		public CheckBox makeDefault = new CheckBox();
		public NumericUpDown numUser = new NumericUpDown();
		public ComboBox rate = new ComboBox();
		public void cuListComboBox_SelectedIndexChanged(object sender, EventArgs e) { }
		public void makeDefault_EnabledChanged(object sender, EventArgs e) { }
		public void rate_TextChanged(object sender, EventArgs e) { }

		public AddCurrency(MainForm aForm)
		{
			mainForm = aForm;
			da_сurrencylist = new SqlCeDataAdapter("", aForm.cn);
		}
	}
}
