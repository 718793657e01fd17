/*
 * Drives the planned-operation and budget forms of the running program end to end. Each test runs
 * inside App.Run, writes rows straight into the database with InsertValues, queues a handler with
 * Ui.On for the form a click is about to open, clicks the menu item or button, and then checks the
 * stored rows through SelectSQL. A handler is queued before the click that shows its form. A
 * nested form's handler is queued inside the outer handler, before the button that opens the
 * nested form. Texts the program shows collect in Ui.Messages, which several tests compare in
 * order.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Homebuh;
using Xunit;

namespace HomeBuh.Tests
{
	public class PlansTests
	{
		/// <summary>
		/// Taken once, so every due date a test computes and every date it asserts refer to the
		/// same day.
		/// </summary>
		private static readonly DateTime today = DateTime.Today;

		/// <summary>An account, a category with two subcategories of the kind; returns their keys.</summary>
		private static string[] Setup(MainForm f, string kind)
		{
			// InsertValues yields the new row's key as text, which is spliced unquoted into the
			// next inserts. The order account, category, Bread, Milk is what k[0] to k[3] mean in
			// every test.
			string acc = f.InsertValues("Accounts", "Account,Name", "'Cash'," + f.currentUser);
			string cat = f.InsertValues("Category" + kind, "Name,Category", f.currentUser + ",'Food'");
			string bread = f.InsertValues("Subcategory" + kind, "Category,Subcategory", cat + ",'Bread'");
			string milk = f.InsertValues("Subcategory" + kind, "Category,Subcategory", cat + ",'Milk'");
			return new string[] { acc, cat, bread, milk };
		}

		/// <summary>
		/// Every plan is active and books quantity 1 of Bread (k[2]) for 10 in the default currency
		/// on the Setup account; the note finds it again. Period and Days carry the schedule: 0 for
		/// a single operation, 7 for weekly, or 1 with a weekday mask in Days.
		/// </summary>
		private static void Plan(MainForm f, string kind, string[] k, int period, int days, DateTime date, string note)
		{
			f.InsertValues("Plan" + kind, "Active,Period,Days,Account,MyDate,SubCategory,Quantity,Unit,Note,NumCurrency,Money",
				"1," + period + "," + days + "," + k[0] + ",'" + date.ToString("MM.dd.yyyy") + "'," + k[2] + ",1,null,'" + note + "'," + f.defaultCurrency + ",10");
		}

		/// <summary>
		/// The account is looked up as the lowest Cikl in Accounts rather than passed in. The date
		/// is written month first, as every SQL date string here is.
		/// </summary>
		private static void Book(MainForm f, string kind, string sub, DateTime date, double money)
		{
			f.InsertValues(kind, "Account,MyDate,SubCategory,Quantity,Unit,Note,NumCurrency,Money,Rate",
				f.SelectSQL("select min(Cikl) from Accounts") + ",'" + date.ToString("MM.dd.yyyy") + "'," + sub + ",1,null,''," + f.defaultCurrency + "," + money + ",null");
		}

		/// <summary>
		/// Returns the scalar as text, so counts and sums are compared as strings such as "27".
		/// </summary>
		private static string Sql(MainForm f, string sql)
		{
			return f.SelectSQL(sql).ToString();
		}

		/// <summary>Changes the user (to the same one), which checks the due plans as start-up does.</summary>
		private static void ChangeUser(MainForm f)
		{
			// The login handler has to be queued first, because clicking NameMenuItem is what
			// opens the LoginForm.
			Ui.On<LoginForm>(delegate(LoginForm l) { Ui.Click(l, "menuItem3"); });
			Ui.Click(f, "NameMenuItem");
		}

		[Fact]
		public void PlanAnExpenseWithDiscountChangeItAndDeleteIt()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				string[] k = Setup(f, "Expenses");
				Ui.On<PlanExpenses>(delegate(PlanExpenses p)
				{
					// The dialog takes 3 at 10 with a 10 percent discount, so the stored Money is
					// 3 × 10 = 30 less 3, i.e. 27. Period index 2 is stored as Period 7.
					Ui.On<AddPlanExpenses>(delegate(AddPlanExpenses a)
					{
						a.subcategory.SelectedValue = Convert.ToInt32(k[2]);
						a.money.Text = "10";
						a.quantity.Text = "3.00";
						a.checkBox1.Checked = true;
						a.discount.Text = "10";
						a.period.SelectedIndex = 2;
						Ui.Click(a, "menuItem1");
					});
					Ui.Click(p, "addCatButton");
					Assert.Equal("27", Sql(f, "select Money from PlanExpenses"));
					Assert.Equal("7", Sql(f, "select Period from PlanExpenses"));
					Assert.Equal("Bread", Sql(f, "select s.Subcategory from PlanExpenses x, SubcategoryExpenses s where s.Cikl=x.Subcategory"));

					Ui.On<AddPlanExpenses>(delegate(AddPlanExpenses a)
					{
						// The change dialog shows the saved period again. Index 1 with the Monday
						// and Friday boxes stores Period 1 and Days 17 (bits 1 and 16), while
						// Money stays 27.
						Assert.Equal(2, a.period.SelectedIndex);
						a.period.SelectedIndex = 1;
						a.checkBox_m.Checked = true;
						a.checkBox_f.Checked = true;
						Ui.Click(a, "menuItem1");
					});
					Ui.Click(p, "changeCatButton");
					Assert.Equal("1", Sql(f, "select Period from PlanExpenses"));
					Assert.Equal("17", Sql(f, "select Days from PlanExpenses"));
					Assert.Equal("27", Sql(f, "select Money from PlanExpenses"));

					// The row is gone right after the click; the "Delete the operation of" text
					// this raises is checked once the list has closed.
					Ui.Click(p, "delCatButton");
					Assert.Equal("0", Sql(f, "select count(*) from PlanExpenses"));
					Ui.Click(p, "menuItem2");
				});
				// This click opens the plan list, and all the handlers queued above run during it.
				Ui.Click(f, "PlanExpensesMenuItem");
				Assert.StartsWith("Delete the operation of", Ui.Messages[0]);
			});
		}

		[Fact]
		public void PlanListFilterKeepsThePlansFromTheChosenDate()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				string[] k = Setup(f, "Incomes");
				// One plan starts 40 days back and one 5 days ahead, so a filter from today keeps
				// only "new".
				Plan(f, "Incomes", k, 30, 0, today.AddDays(-40), "old");
				Plan(f, "Incomes", k, 30, 0, today.AddDays(5), "new");
				Ui.On<PlanIncomes>(delegate(PlanIncomes p)
				{
					DataTable t = Ui.Get<DataSet>(p, "ds_incomes").Tables[0];
					// Two plans give three rows, and one row besides "new" stays after filtering,
					// so that extra row is not a plan.
					Assert.Equal(3, t.Rows.Count);
					Ui.On<ExpFilter>(delegate(ExpFilter x)
					{
						x.fromCheckBox.Checked = true;
						x.dateFrom.Value = today;
						Ui.Click(x, "menuItem1");
					});
					Ui.Click(p, "menuItem1");
					Assert.Equal(2, t.Rows.Count);
					Assert.Equal("new", t.Rows[0]["Note"]);
					Ui.Click(p, "menuItem2");
				});
				Ui.Click(f, "PlanIncomesMenuItem");
			});
		}

		[Fact]
		public void WrongAmountOrNoWeekdayIsRefused()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				string[] k = Setup(f, "Incomes");
				Ui.On<PlanIncomes>(delegate(PlanIncomes p)
				{
					Ui.On<AddPlanExpenses>(delegate(AddPlanExpenses a)
					{
						// Each click of menuItem1 is a save attempt. "ten" is refused with
						// MoneyIncorrect. Period index 1 with no weekday ticked is refused with
						// SelectDays and the dialog stays open. Ticking Monday then saves Period
						// 1, Days 1, Money 5.
						a.money.Text = "ten";
						Ui.Click(a, "menuItem1");
						a.money.Text = "5";
						a.period.SelectedIndex = 1;
						Ui.Click(a, "menuItem1");
						Assert.True(a.Visible);
						a.checkBox_m.Checked = true;
						Ui.Click(a, "menuItem1");
					});
					Ui.Click(p, "addCatButton");
					Ui.Click(p, "menuItem2");
				});
				Ui.Click(f, "PlanIncomesMenuItem");
				// The two refusals are the only messages, and they come in this order.
				Assert.Equal(new[] { Homebuh.Properties.Resources.MoneyIncorrect, Homebuh.Properties.Resources.SelectDays }, Ui.Messages.ToArray());
				Assert.Equal("1", Sql(f, "select count(*) from PlanIncomes where Period=1 and Days=1 and Money=5"));
			});
		}

		[Fact]
		public void DueExpensesAreBookedAndThePlansMoveOn()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				string[] k = Setup(f, "Expenses");
				// With a 7-day period starting 15 days back, the weekly plan is due at -15, -8 and
				// -1; the single plan is due yesterday.
				Plan(f, "Expenses", k, 7, 0, today.AddDays(-15), "weekly");
				Plan(f, "Expenses", k, 0, 0, today.AddDays(-1), "once");
				string cur = Sql(f, "select NameFull from Currency where CurDefault=1");
				// The due list appears while the program starts, so its handler is queued before
				// App.Restart. Its default-currency table has 5 rows: 3 weekly, 1 single and one
				// more.
				Ui.On<PlanExpensesEvent>(delegate(PlanExpensesEvent e)
				{
					Assert.Equal(5, Ui.Get<DataSet>(e, "ds_incomes").Tables[cur].Rows.Count);
					Ui.Click(e, "menuItem1");
				});
				f = App.Restart();
				// Four bookings of 10 give 40 spent and a Cash change of -40. The weekly plan
				// moves from -1 to +6, and the single plan is deleted once booked.
				Assert.Equal(-40.0, Convert.ToDouble(f.ds_accounts.Tables["Accounts"].Select("Account='Cash'")[0]["dif" + f.defaultCurrency]));
				Assert.Equal("3", Sql(f, "select count(*) from Expenses where Note='weekly'"));
				Assert.Equal("1", Sql(f, "select count(*) from Expenses where Note='once'"));
				Assert.Equal("40", Sql(f, "select sum(Money) from Expenses"));
				Assert.Equal(today.AddDays(6), Convert.ToDateTime(f.SelectSQL("select MyDate from PlanExpenses where Note='weekly'")));
				Assert.Equal("0", Sql(f, "select count(*) from PlanExpenses where Note='once'"));
			});
		}

		[Fact]
		public void DueEntriesCanBeEditedSkippedOrPostponed()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				string[] k = Setup(f, "Expenses");
				Plan(f, "Expenses", k, 0, 0, today.AddDays(-2), "first");
				Plan(f, "Expenses", k, 0, 0, today.AddDays(-1), "second");
				// menuItem2 closes the due list without booking, so nothing reaches Expenses and
				// both plans are offered again on the next user change.
				Ui.On<PlanExpensesEvent>(delegate(PlanExpensesEvent e) { Ui.Click(e, "menuItem2"); });
				ChangeUser(f);
				Assert.Equal("0", Sql(f, "select count(*) from Expenses"));
				Assert.Equal("2", Sql(f, "select count(*) from PlanExpenses"));

				Ui.On<PlanExpensesEvent>(delegate(PlanExpensesEvent e)
				{
					// Rows newest first: "second", "first", totals.
					Ui.On<AddExpenses>(delegate(AddExpenses a)
					{
						// In this edit dialog menuItem1 is disabled, so the edited entry (15,
						// Milk) is confirmed with menuItem2.
						Assert.False(a.menuItem1.Enabled);
						a.money.Text = "15";
						a.subcategory.SelectedValue = Convert.ToInt32(k[3]);
						Ui.Click(a, "menuItem2");
					});
					Ui.Click(e, "changeCatButton");
					// Row 1 is "first". Deleting it skips that planned operation, and its prompt
					// is checked below; menuItem1 then books what is left.
					Ui.Get<DataGrid>(e, "planincomeseventDataGrid").CurrentRowIndex = 1;
					Ui.Click(e, "delCatButton");
					Ui.Click(e, "menuItem1");
				});
				ChangeUser(f);
				Assert.StartsWith("Skip the planned operation of", Ui.Messages[0]);
				Assert.Equal("1", Sql(f, "select count(*) from Expenses"));
				Assert.Equal("15", Sql(f, "select Money from Expenses where Note='second' and Subcategory=" + k[3]));
				// Both single plans are gone, the skipped one included, and only the edited
				// "second" entry was booked.
				Assert.Equal("0", Sql(f, "select count(*) from PlanExpenses"));
			});
		}

		[Fact]
		public void NextDueDateFollowsThePeriodKind()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				string[] k = Setup(f, "Incomes");
				// Each calendar plan starts one period before yesterday, so it is due twice: at
				// its start and one period later, yesterday. Its stored date then moves on two
				// periods from the start.
				DateTime month = today.AddDays(-1).AddMonths(-1), quarter = today.AddDays(-1).AddMonths(-3), year = today.AddDays(-1).AddYears(-1);
				// (DayOfWeek + 6) % 7 counts days since Monday, e.g. 2 on a Wednesday, giving the
				// Monday of the previous week; the plan starts on the Tuesday after it.
				DateTime monday = today.AddDays(-7 - ((int)today.DayOfWeek + 6) % 7);
				// Days 127 ticks all seven days, so the daily plan started two days ago books -2,
				// -1 and today: 3 entries.
				Plan(f, "Incomes", k, 1, 127, today.AddDays(-2), "daily");
				Plan(f, "Incomes", k, 1, 1 + 16, monday.AddDays(1), "monfri");
				Plan(f, "Incomes", k, 30, 0, month, "month");
				Plan(f, "Incomes", k, 91, 0, quarter, "quarter");
				Plan(f, "Incomes", k, 365, 0, year, "year");
				// Period 10 from 15 days back is due at -15 and -5, then moves to +5.
				Plan(f, "Incomes", k, 10, 0, today.AddDays(-15), "10days");
				Ui.On<PlanIncomesEvent>(delegate(PlanIncomesEvent e) { Ui.Click(e, "menuItem1"); });
				ChangeUser(f);

				Func<string, string> booked = delegate(string note) { return Sql(f, "select count(*) from Incomes where Note='" + note + "'"); };
				Func<string, DateTime> next = delegate(string note) { return Convert.ToDateTime(f.SelectSQL("select MyDate from PlanIncomes where Note='" + note + "'")); };
				Assert.Equal("3", booked("daily"));
				Assert.Equal(today.AddDays(1), next("daily"));
				// From the Tuesday of last week: its Friday, then Monday and Friday of this week up to today.
				int monfri = 0;
				// Starting the count on Wednesday gives the same result as starting on Tuesday,
				// because neither day is a Monday or a Friday.
				for (DateTime d = monday.AddDays(2); d <= today; d = d.AddDays(1))
					if (d.DayOfWeek == DayOfWeek.Monday || d.DayOfWeek == DayOfWeek.Friday)
						monfri++;
				Assert.Equal(monfri.ToString(), booked("monfri"));
				Assert.Equal(today.AddDays(1), next("monfri"));
				Assert.Equal("2", booked("month"));
				// Periods 30, 91 and 365 move by one, three and twelve calendar months, not by
				// that many days.
				Assert.Equal(month.AddMonths(2), next("month"));
				Assert.Equal("2", booked("quarter"));
				Assert.Equal(quarter.AddMonths(6), next("quarter"));
				Assert.Equal("2", booked("year"));
				Assert.Equal(year.AddYears(2), next("year"));
				Assert.Equal("2", booked("10days"));
				Assert.Equal(today.AddDays(5), next("10days"));
			});
		}

		[Fact]
		public void BudgetLinesAreAddedChangedDeletedPerChosenMonth()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				string[] k = Setup(f, "Expenses");
				// This single expense of 30 for Bread, dated today, is the fact that this month's
				// budget lines are compared with.
				Book(f, "Expenses", k[2], today, 30);
				DateTime last = today.AddMonths(-1);
				Ui.On<BudgetExpenses>(delegate(BudgetExpenses b)
				{
					DataTable t = Ui.Get<DataSet>(b, "ds_budget").Tables["Budget"];
					Ui.On<AddBudget>(delegate(AddBudget a)
					{
						// Zero is refused with MoneyIncorrect, and the same dialog then saves 100.
						a.money.Text = "0";
						Ui.Click(a, "menuItem1");
						a.money.Text = "100";
						Ui.Click(a, "menuItem1");
					});
					Ui.Click(b, "addCatButton");
					// A second line of 50 for the same month and currency is refused with
					// BudgetExistsCur, and the next queued handler cancels the dialog.
					Ui.On<AddBudget>(delegate(AddBudget a)
					{
						a.money.Text = "50";
						Ui.Click(a, "menuItem1");
					});
					Ui.On<AddBudget>(delegate(AddBudget a) { Ui.Click(a, "menuItem2"); });
					Ui.Click(b, "addCatButton");
					Assert.Equal(2, t.Rows.Count);
					// For expenses, Dif is plan minus fact: 100 - 30 = 70.
					Assert.Equal(70.0, t.Rows[0]["Dif"]);

					Ui.On<AddBudget>(delegate(AddBudget a)
					{
						Assert.Equal("100.00", a.money.Text);
						a.money.Text = "20";
						Ui.Click(a, "menuItem1");
					});
					Ui.Click(b, "changeCatButton");
					// After the plan changes to 20, Dif is 20 - 30 = -10 and Proc is 30 / 20 = 150
					// percent.
					Assert.Equal(-10.0, t.Rows[0]["Dif"]);
					Assert.Equal(150.0, t.Rows[0]["Proc"]);

					Ui.On<BudgFilter>(delegate(BudgFilter m)
					{
						Ui.Click(m, "m_today");
						// m_today returns to the current month. When last month is December the
						// year is stepped back first, and then that month's button is clicked.
						Ui.Click(m, last.Month == 12 ? "year_left" : "m_today");
						Ui.Click(m, new[] { "m_jan", "m_feb", "m_mar", "m_apr", "m_may", "m_jun", "m_jul", "m_avg", "m_sep", "m_oct", "m_nov", "m_dec" }[last.Month - 1]);
						Ui.Click(m, "menuItem1");
					});
					Ui.Click(b, "menuItem1");
					// Last month holds no budget line, yet one row is present. Adding 80 there
					// makes two rows.
					Assert.Equal(1, t.Rows.Count);
					Ui.On<AddBudget>(delegate(AddBudget a)
					{
						a.money.Text = "80";
						Ui.Click(a, "menuItem1");
					});
					Ui.Click(b, "addCatButton");
					Assert.Equal(2, t.Rows.Count);

					// Deleting that line shows DelWarning and leaves the single row again.
					Ui.Click(b, "delCatButton");
					Assert.Equal(1, t.Rows.Count);
					Ui.Click(b, "menuItem2");
				});
				Ui.Click(f, "BudgetExpensesMenuItem");
				Assert.Equal(new[] { Homebuh.Properties.Resources.MoneyIncorrect, Homebuh.Properties.Resources.BudgetExistsCur, Homebuh.Properties.Resources.DelWarning }, Ui.Messages.ToArray());
				// The line is stored with no subcategory and its changed plan of 20; nothing
				// remains for last month.
				Assert.Equal("1", Sql(f, "select count(*) from BudgetExp where MyYear=" + today.Year + " and MyMonth=" + today.Month + " and MoneyPlan=20 and Subcategory is null"));
				Assert.Equal("0", Sql(f, "select count(*) from BudgetExp where MyMonth=" + last.Month));
			});
		}

		[Fact]
		public void BudgetFactCountsTheMonthByCategoryOrSubcategory()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				string[] k = Setup(f, "Incomes");
				// Only the two bookings inside the current month count. The 100 on the day before
				// it and the 100 on the first of the next month do not.
				DateTime first = new DateTime(today.Year, today.Month, 1);
				Book(f, "Incomes", k[2], first, 30);
				Book(f, "Incomes", k[3], first.AddMonths(1).AddDays(-1), 20);
				Book(f, "Incomes", k[2], first.AddDays(-1), 100);
				Book(f, "Incomes", k[2], first.AddMonths(1), 100);
				string ins = "Name,MyYear,MyMonth,Category,Subcategory,NumCurrency,MoneyPlan,Note";
				string month = f.currentUser + "," + today.Year + "," + today.Month + "," + k[1] + ",";
				// Food gets a plan of 100 for the whole category (no subcategory), and Milk gets a
				// plan of 10.
				f.InsertValues("BudgetInc", ins, month + "null," + f.defaultCurrency + ",100,''");
				f.InsertValues("BudgetInc", ins, month + k[3] + "," + f.defaultCurrency + ",10,''");
				Ui.On<BudgetIncomes>(delegate(BudgetIncomes b)
				{
					DataTable t = Ui.Get<DataSet>(b, "ds_budget").Tables["Budget"];
					Assert.Equal(3, t.Rows.Count);
					// The Food row counts both subcategories: 30 + 20 = 50 against 100. For
					// incomes Dif is fact minus plan, here -50, at 50 percent.
					Assert.Equal(50.0, t.Rows[0]["Fact"]);
					Assert.Equal(-50.0, t.Rows[0]["Dif"]);
					Assert.Equal(50.0, t.Rows[0]["Proc"]);
					// The Milk row counts only its own 20: 20 - 10 = 10.
					Assert.Equal(20.0, t.Rows[1]["Fact"]);
					Assert.Equal(10.0, t.Rows[1]["Dif"]);
					// The last row adds up the rows above: facts 50 + 20 = 70 and plans 100 + 10 =
					// 110.
					Assert.Equal(70.0, t.Rows[2]["Fact"]);
					Assert.Equal(110.0, Convert.ToDouble(t.Rows[2]["MoneyPlan"]));
					Ui.Click(b, "menuItem2");
				});
				Ui.Click(f, "BudgetIncomesMenuItem");
			});
		}
	}
}
