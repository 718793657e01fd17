using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Windows.Forms;

namespace Homebuh
{
	// First version: constructor and the members its callers use; its issue finishes it.
	public class AddAccount : System.Windows.Forms.Form
	{
		private MainForm mainForm;
		public TextBox account = new TextBox();
		public TextBox note = new TextBox();
		public DataSet ds_сur = new DataSet();

		public AddAccount(MainForm aForm, string acc)
		{
			mainForm = aForm;
		}
	}
}
