namespace Homebuh
{
	/// <summary>
	/// Planned expenses: the plan list of PlanIncomes over table PlanExpenses.
	/// </summary>
	public class PlanExpenses : PlanIncomes
	{
		public PlanExpenses(MainForm aForm) : base(aForm,"Expenses")
		{
		}
	}
}
