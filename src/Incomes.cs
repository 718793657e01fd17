namespace Homebuh
{
	/// <summary>
	/// The list of the incomes: the list of the expenses with the kind "Incomes".
	/// </summary>
	public class Incomes : Expenses
	{
		public Incomes(MainForm aForm) : base(aForm, "Incomes")
		{
		}
	}
}
