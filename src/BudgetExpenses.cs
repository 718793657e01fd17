using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Windows.Forms;

namespace Homebuh
{
	// First version: constructor and the members its callers use; its issue finishes it.
	public class BudgetExpenses : System.Windows.Forms.Form
	{
		private MainForm mainForm;

		public BudgetExpenses(MainForm aForm)
		{
			mainForm = aForm;
		}
	}
}
