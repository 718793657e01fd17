using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Windows.Forms;

namespace Homebuh
{
	// First version: constructor and the members its callers use; its issue finishes it.
	public class CreditorsBack : System.Windows.Forms.Form
	{
		private MainForm mainForm;
		public string creditCikl = "";
		public string currencyCikl = "";
		public DataSet ds_creditorsback = new DataSet();
		public System.Collections.ArrayList deleted = new System.Collections.ArrayList();
		public void buildGrid() { }
		public void reloadData() { }

		public CreditorsBack(MainForm aForm, string aType)
		{
			mainForm = aForm;
			DataTable t = ds_creditorsback.Tables.Add("creditorsback");
			foreach (string c in new string[] {"cikl", "pkCikl", "mydate", "money", "rate", "note"}) t.Columns.Add(c);
		}
	}
}
