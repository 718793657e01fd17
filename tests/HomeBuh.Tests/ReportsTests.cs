/*
 * Checks the report windows against sums worked out by hand. Start books a fixed set of operations
 * in two currencies. Open shows Reports through the main form's menu handler and keeps a reference
 * to the form, and each test reads the report's DataSets by name after the form has closed. Open's
 * handlers are queued before the menu handler is invoked, because they run while Reports is shown.
 * Open<T> passes through the first settings dialog to reach a different report, and Money rounds
 * values read from the tables so they compare as exact numbers.
 */
using System;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using Homebuh;
using Xunit;

namespace HomeBuh.Tests
{
	/// <summary>
	/// Each report built through Reports as the main menu opens it, on two currencies (roubles by
	/// default, dollars), two accounts, incomes, expenses, a debt given and a debt taken, with
	/// the sums worked out by hand.
	/// </summary>
	public class ReportsTests
	{
		/// <summary>
		/// Keys filled by Start. Report columns are named by currency key, e.g. "money" + rub.
		/// </summary>
		private string rub, usd, cash, card;

		// Incomes:  Cash 10.01 1000 rub, 05.02 500 rub; Card 10.01 $100 at 90.
		// Expenses: Cash 15.01 200 rub, 20.02 50 rub;   Card 20.02 $10 at 92.
		// Debts:    Cash lends 300 rub on 01.02; Card borrows $20 at 91 on 10.02.
		// Rates of the dollar: 10.01 90, 10.02 91, 20.02 92.456.
		private MainForm Start()
		{
			MainForm f = App.Start();
			rub = f.defaultCurrency;
			// The dollar is added as a second, non-default currency. The currency set is then
			// reloaded so the main form knows the dollar before operations in it are booked.
			usd = f.InsertValues("Currency", "NameCurrency,NameFull,CurDefault,NameShort,CurrencyList,NumCurrencyUser,mrate", "'Dollar','Dollar',0,'$',2,2,0");
			f.ds_currency.Clear();
			f.da_currency.Fill(f.ds_currency, "Currency");
			cash = f.InsertValues("Accounts", "Account,Note,Name", "'Cash',''," + f.currentUser);
			card = f.InsertValues("Accounts", "Account,Note,Name", "'Card',''," + f.currentUser);
			string bread = f.InsertValues("SubcategoryExpenses", "Category,Subcategory", f.InsertValues("CategoryExpenses", "[name],Category", f.currentUser + ",'Food'") + ",'Bread'");
			string job = f.InsertValues("SubcategoryIncomes", "Category,Subcategory", f.InsertValues("CategoryIncomes", "[name],Category", f.currentUser + ",'Salary'") + ",'Job'");
			// Dates are written month first, which is how the comment above reads them.
			Op(f, "Incomes", "Subcategory", job, cash, "01.10.2024", rub, "1000", "null");
			Op(f, "Incomes", "Subcategory", job, cash, "02.05.2024", rub, "500", "null");
			Op(f, "Incomes", "Subcategory", job, card, "01.10.2024", usd, "100", "90");
			Op(f, "Expenses", "Subcategory", bread, cash, "01.15.2024", rub, "200", "null");
			Op(f, "Expenses", "Subcategory", bread, cash, "02.20.2024", rub, "50", "null");
			Op(f, "Expenses", "Subcategory", bread, card, "02.20.2024", usd, "10", "92");
			// Debts link to a person list, so the listField argument names DebtorsList or
			// CreditorsList instead of Subcategory.
			Op(f, "Debtors", "DebtorsList", f.InsertValues("DebtorsList", "Name,FIO", f.currentUser + ",'Bob'"), cash, "02.01.2024", rub, "300", "null");
			Op(f, "Creditors", "CreditorsList", f.InsertValues("CreditorsList", "Name,FIO", f.currentUser + ",'Eve'"), card, "02.10.2024", usd, "20", "91");
			// These rates are stored apart from the rates on the operations themselves; the rate
			// report reads these three.
			f.InsertValues("Rate", "MyCurrency,MyDate,Rate", usd + ",'01.10.2024',90");
			f.InsertValues("Rate", "MyCurrency,MyDate,Rate", usd + ",'02.10.2024',91");
			f.InsertValues("Rate", "MyCurrency,MyDate,Rate", usd + ",'02.20.2024',92.456");
			return f;
		}

		// Books an operation and refreshes the balances as the operation lists do.
		private static void Op(MainForm f, string table, string listField, string list, string acc, string date, string cur, string money, string rate)
		{
			// The row is inserted first, then the account totals and the detail for that account,
			// date and currency are refreshed, so the balances include it.
			f.InsertValues(table, "Account," + listField + ",MyDate,NumCurrency,Money,Rate", acc + "," + list + ",'" + date + "'," + cur + "," + money + "," + rate);
			f.refreshAccounts(acc, cur);
			f.refreshAccountsDetail(acc, date, cur);
		}

		// Opens Reports from the main menu. The incomes and expenses settings it shows on its first
		// activation get first(); then(), if any, runs on the open report, which is closed after.
		private static Reports Open(MainForm f, Action<DohodProp> first, Action<Reports> then)
		{
			// rep is captured so the caller can read the report's data after menuItem2 has closed
			// the form.
			Reports rep = null;
			Ui.On<DohodProp>(first);
			Ui.On<Reports>(delegate(Reports r)
			{
				rep = r;
				// Without a window manager the form is never activated: raise it as one would.
				if (Ui.Get<bool>(r, "starting"))
					typeof(Form).GetMethod("OnActivated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(r, new object[] { EventArgs.Empty });
				if (then != null)
					then(r);
				Ui.Click(r, "menuItem2");
			});
			// The menu handler is private and is invoked with a null sender; Assert.NotNull then
			// proves the Reports handler ran during this call.
			typeof(MainForm).GetMethod("menuItem11_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { null, EventArgs.Empty });
			Assert.NotNull(rep);
			return rep;
		}

		// Opens Reports, cancels the first settings, picks another report with menuItem and
		// builds it with the settings set() chooses.
		private static Reports Open<T>(MainForm f, string menuItem, Action<T> set) where T : Form
		{
			// The DohodProp shown first is cancelled. The handler for the chosen settings form is
			// then queued before its menu item is clicked; set() adjusts that form and menuItem1
			// confirms it.
			return Open(f, delegate(DohodProp p) { Ui.Click(p, "menuItem2"); }, delegate(Reports r)
			{
				Ui.On<T>(delegate(T p)
				{
					set(p);
					Ui.Click(p, "menuItem1");
				});
				Ui.Click(r, menuItem);
			});
		}

		private static DataTable Table(Reports r, string set, string table)
		{
			return Ui.Get<DataSet>(r, set).Tables[table];
		}

		private static double Money(DataRow row, string col)
		{
			// Empty cells count as 0, and rounding to 4 places lets values such as 92.456 compare
			// exactly.
			return row[col] == DBNull.Value ? 0 : Math.Round(Convert.ToDouble(row[col]), 4);
		}

		private static DataRow Last(DataTable t)
		{
			// Used for the closing row of the balance report, which carries the final balances.
			return t.Rows[t.Rows.Count - 1];
		}

		[Fact]
		public void ReportsOpenBeforeAnyOperation()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				Open(f, delegate(DohodProp p)
				{
					// With no operations yet, the settings start at today.
					Assert.Equal(DateTime.Today, Ui.Get<DateTimePicker>(p, "dateFrom").Value.Date);
					Ui.Click(p, "menuItem2");
				}, null);
			});
		}

		[Fact]
		public void IncomesAndExpensesByCategoryPerCurrency()
		{
			App.Run(delegate
			{
				MainForm f = Start();
				Reports r = Open(f, delegate(DohodProp p) { Ui.Click(p, "menuItem1"); }, null);

				DataTable e = Table(r, "ds_dohod", "DohodE");
				// Three rows: Cash Bread 200 + 50 = 250 roubles, Card Bread $10, and one more. The
				// 300 lent is left out of the default report.
				Assert.Equal(3, e.Rows.Count);
				DataRow bread = e.Select("Account='Cash'")[0];
				Assert.Equal("Food", bread["Category"]);
				Assert.Equal("Bread", bread["SubCategory"]);
				Assert.Equal(250, Money(bread, "money" + rub));
				Assert.Equal(10, Money(e.Select("Account='Card'")[0], "money" + usd));
				DataTable s = Table(r, "ds_dohod", "DohodS");
				// Summary rows are expenses, incomes and their difference: in roubles 250, 1000 +
				// 500 = 1500 and 1250; in dollars 10, 100 and 90.
				Assert.Equal(new double[] { 250, 1500, 1250 }, new double[] { Money(s.Rows[0], "s" + rub), Money(s.Rows[1], "s" + rub), Money(s.Rows[2], "s" + rub) });
				Assert.Equal(new double[] { 10, 100, 90 }, new double[] { Money(s.Rows[0], "s" + usd), Money(s.Rows[1], "s" + usd), Money(s.Rows[2], "s" + usd) });
			});
		}

		[Fact]
		public void IncomesAndExpensesOfAPeriodWithDebtsConvertedByAccount()
		{
			App.Run(delegate
			{
				MainForm f = Start();
				Reports r = Open(f, delegate(DohodProp p)
				{
					// Period index 4 with an explicit range, one converted currency (a single
					// "money" column), no category or count grouping, and debts included.
					p.period.SelectedIndex = 4;
					p.dateFrom.Value = new DateTime(2024, 2, 1);
					p.dateTo.Value = new DateTime(2024, 2, 29);
					p.currency.SelectedIndex = 1;
					p.categories.Checked = false;
					p.subcategories.Checked = false;
					p.count.Checked = false;
					p.useDolg.Checked = true;
					Ui.Click(p, "menuItem1");
				}, null);

				// February: expenses 50 + 300 lent (Cash), $10 x 92 (Card);
				// incomes 500 (Cash), $20 x 91 borrowed (Card). One line per account.
				DataTable e = Table(r, "ds_dohod", "DohodE");
				Assert.Equal(3, e.Rows.Count);
				Assert.Equal(350, Money(e.Select("Account='Cash'")[0], "money"));
				Assert.Equal(920, Money(e.Select("Account='Card'")[0], "money"));
				DataTable i = Table(r, "ds_dohod", "DohodI");
				Assert.Equal(500, Money(i.Select("Account='Cash'")[0], "money"));
				Assert.Equal(1820, Money(i.Select("Account='Card'")[0], "money"));
				DataTable s = Table(r, "ds_dohod", "DohodS");
				// Totals: 350 + 920 = 1270 out, 500 + 1820 = 2320 in, and 2320 - 1270 = 1050 left.
				Assert.Equal(new double[] { 1270, 2320, 1050 }, new double[] { Money(s.Rows[0], "s"), Money(s.Rows[1], "s"), Money(s.Rows[2], "s") });
			});
		}

		[Theory]
		[InlineData(true, false)]
		[InlineData(false, true)]
		[InlineData(false, false)]
		public void DebtsAreCountedWithCategoriesOrCountAloneOrNoGrouping(bool categories, bool count)
		{
			App.Run(delegate
			{
				MainForm f = Start();
				Reports r = Open(f, delegate(DohodProp p)
				{
					p.accounts.Checked = false;
					p.subcategories.Checked = false;
					p.categories.Checked = categories;
					p.count.Checked = count;
					p.useDolg.Checked = true;
					Ui.Click(p, "menuItem1");
				}, null);

				// The 300 rub lent is an expense, the $20 borrowed an income.
				DataTable s = Table(r, "ds_dohod", "DohodS");
				// Over all dates with debts: roubles 200 + 50 + 300 = 550 out, 1500 in, 950 left;
				// dollars 10 out, 100 + 20 = 120 in, 110 left. All three groupings give the same
				// totals.
				Assert.Equal(new double[] { 550, 1500, 950 }, new double[] { Money(s.Rows[0], "s" + rub), Money(s.Rows[1], "s" + rub), Money(s.Rows[2], "s" + rub) });
				Assert.Equal(new double[] { 10, 120, 110 }, new double[] { Money(s.Rows[0], "s" + usd), Money(s.Rows[1], "s" + usd), Money(s.Rows[2], "s" + usd) });
			});
		}

		[Fact]
		public void IncomesAndExpensesByMonth()
		{
			App.Run(delegate
			{
				MainForm f = Start();
				Reports r = Open(f, "menuItem4", delegate(DohodGProp p)
				{
					// Group index 1 groups by month, and each group's date column holds the first
					// day of that month.
					p.group.SelectedIndex = 1;
					p.useDolg.Checked = true;
				});

				DataTable e = Table(r, "ds_dohodG", "DohodGE");
				Assert.Equal(3, e.Rows.Count);
				Assert.Equal(new DateTime(2024, 1, 1), Convert.ToDateTime(e.Rows[0]["MyDate1"]));
				// January shows 200 roubles; February shows 50 + 300 lent = 350 roubles and $10.
				Assert.Equal(200, Money(e.Rows[0], "money" + rub));
				Assert.Equal(new DateTime(2024, 2, 1), Convert.ToDateTime(e.Rows[1]["MyDate1"]));
				Assert.Equal(350, Money(e.Rows[1], "money" + rub));
				Assert.Equal(10, Money(e.Rows[1], "money" + usd));
				DataTable i = Table(r, "ds_dohodG", "DohodGI");
				Assert.Equal(3, i.Rows.Count);
				// January incomes are 1000 roubles and $100; February's are 500 roubles and the
				// $20 borrowed.
				Assert.Equal(1000, Money(i.Rows[0], "money" + rub));
				Assert.Equal(100, Money(i.Rows[0], "money" + usd));
				Assert.Equal(500, Money(i.Rows[1], "money" + rub));
				Assert.Equal(20, Money(i.Rows[1], "money" + usd));
				DataTable s = Table(r, "ds_dohodG", "DohodGS");
				Assert.Equal(new double[] { 550, 1500, 950 }, new double[] { Money(s.Rows[0], "s" + rub), Money(s.Rows[1], "s" + rub), Money(s.Rows[2], "s" + rub) });
				Assert.Equal(new double[] { 10, 120, 110 }, new double[] { Money(s.Rows[0], "s" + usd), Money(s.Rows[1], "s" + usd), Money(s.Rows[2], "s" + usd) });
			});
		}

		[Fact]
		public void BalancesOfEveryAccountFromADate()
		{
			App.Run(delegate
			{
				MainForm f = Start();
				Reports r = Open(f, "menuItem5", delegate(OstatkiProp p)
				{
					p.dateFrom.Value = new DateTime(2024, 1, 31);
					p.dateTo.Value = new DateTime(2024, 2, 29);
				});

				// Cash: 800 on 31.01, then 500 (01.02), 1000 (05.02), 950 (20.02).
				// Card: $100 on 31.01, then $120 (10.02), $110 (20.02).
				DataTable t = Table(r, "ds_ostatki", "Ostatki");
				// Eight rows: four Cash dates, three Card dates and the closing row.
				Assert.Equal(8, t.Rows.Count);
				// Sorting by date fixes the order in which the balances are compared.
				DataView cash = new DataView(t, "Account='Cash'", "MyDate1", DataViewRowState.CurrentRows);
				Assert.Equal(new double[] { 800, 500, 1000, 950 }, new double[] { Money(cash[0].Row, "money" + rub), Money(cash[1].Row, "money" + rub), Money(cash[2].Row, "money" + rub), Money(cash[3].Row, "money" + rub) });
				Assert.Equal(new DateTime(2024, 1, 31), Convert.ToDateTime(cash[0]["MyDate1"]));
				DataView card = new DataView(t, "Account='Card'", "MyDate1", DataViewRowState.CurrentRows);
				Assert.Equal(new double[] { 100, 120, 110 }, new double[] { Money(card[0].Row, "money" + usd), Money(card[1].Row, "money" + usd), Money(card[2].Row, "money" + usd) });
				// The closing row holds both final balances.
				Assert.Equal(950, Money(Last(t), "money" + rub));
				Assert.Equal(110, Money(Last(t), "money" + usd));
			});
		}

		[Fact]
		public void RateDynamics()
		{
			App.Run(delegate
			{
				MainForm f = Start();
				DateTime from = DateTime.MinValue, to = DateTime.MinValue;
				Reports r = Open(f, "menuItem6", delegate(DinRateProp p)
				{
					// The dialog is left as it opens; only its preset range is read.
					from = p.dateFrom.Value.Date;
					to = p.dateTo.Value.Date;
				});

				// The range starts at the first and last rate; the change of a date is its rate minus
				// the rate of the date before, rounded to the two decimals shown.
				Assert.Equal(new DateTime(2024, 1, 10), from);
				Assert.Equal(new DateTime(2024, 2, 20), to);
				DataTable t = Table(r, "ds_rate", "Rate");
				Assert.Equal(3, t.Rows.Count);
				Assert.Equal(new DateTime(2024, 2, 20), Convert.ToDateTime(t.Rows[0]["MyDate"]));
				Assert.Equal(92.456, Money(t.Rows[0], "rate" + usd));
				// Rows are newest first. 92.456 - 91 = 1.456 is shown as 1.46, 91 - 90 = 1, and
				// the first rate gets 0 because no rate comes before it.
				Assert.Equal(new double[] { 1.46, 1, 0 }, new double[] { Money(t.Rows[0], "din" + usd), Money(t.Rows[1], "din" + usd), Money(t.Rows[2], "din" + usd) });
			});
		}
	}
}
