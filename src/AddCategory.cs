using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Windows.Forms;

namespace Homebuh
{
	// First version: constructor and the members its callers use; its issue finishes it.
	public class AddCategory : System.Windows.Forms.Form
	{
		private MainForm mainForm;
		public string table;
		public string fname;
		public string flt;
		public Label descLabel = new Label();
		public TextBox valueTextBox = new TextBox();
		public RadioButton currRadioButton = new RadioButton();
		public RadioButton allRadioButton = new RadioButton();

		public AddCategory(MainForm aForm)
		{
			mainForm = aForm;
		}
	}
}
