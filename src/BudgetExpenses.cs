namespace Homebuh
{
	/// <summary>
	/// Expense budget: the budget of BudgetIncomes over table BudgetExp, compared with Expenses.
	/// </summary>
	public class BudgetExpenses : BudgetIncomes
	{
		public BudgetExpenses(MainForm aForm) : base(aForm,"Expenses")
		{
		}
	}
}
