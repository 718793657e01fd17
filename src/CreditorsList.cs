using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Windows.Forms;

namespace Homebuh
{
	// First version: constructor and the members its callers use; its issue finishes it.
	public class CreditorsList : System.Windows.Forms.Form
	{
		private MainForm mainForm;
		public bool addNew() { return false; }

		public CreditorsList(MainForm aForm)
		{
			mainForm = aForm;
		}
	}
}
