namespace Homebuh
{
	/// <summary>
	/// Planned expenses that have come due, booked into Expenses as PlanIncomesEvent books incomes.
	/// </summary>
	public class PlanExpensesEvent : PlanIncomesEvent
	{
		public PlanExpensesEvent(MainForm aForm) : base(aForm,"Expenses")
		{
		}
	}
}
