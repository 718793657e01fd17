/*
 * Checks that the program's own statements, run against the test database, give the rows, sums and
 * column types the forms expect. Seed writes a known set of currencies, accounts, movements and
 * debts through the program's helpers. It then rebuilds and refreshes the accounts and operations
 * caches, and keeps the keys it got in static fields. Each test that reads those fields calls Seed
 * first in a fresh App.Run. The tests compare cached rows with sums worked out by hand, and some
 * also drive the filter, clear and rate forms.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Homebuh;
using Xunit;

namespace HomeBuh.Tests
{
	/// <summary>
	/// The program's own statements on a database made by Program: they must give SQL Server
	/// Compact's rows and types on SQLite.
	/// </summary>
	public class DataLayerTests
	{
		// Keys of the rows Seed typed in.
		static string cash, bank, usd, ce, ci;

		/// <summary>
		/// Two currencies (1 = default, usd), two accounts, rows in every movement table, typed
		/// in with the program's helpers; then the caches rebuilt and both grids refreshed.
		/// </summary>
		static void Seed(MainForm f)
		{
			string u = f.currentUser;
			// Dollar gets position 2. The start currency is key 1 and the default, which is why
			// later rows write NumCurrency 1 literally.
			usd = f.InsertValues("Currency", "NameCurrency,NameFull,NameShort,CurDefault,CurrencyList,NumCurrencyUser,mrate", "'Dollar','Dollar','$',0,2,2,0");
			// The currency cache is refilled so the new currency is known before any movement uses
			// it.
			f.ds_currency.Clear();
			f.da_currency.Fill(f.ds_currency, "Currency");
			cash = f.InsertValues("Accounts", "Account,Note,Name", "'Cash',''," + u);
			bank = f.InsertValues("Accounts", "Account,Note,Name", "'Bank','01.02.2009'," + u);
			// Start balances dated 31 December 2008 (month first): Cash holds 100 in the default
			// currency and Bank holds 50.5 Dollar.
			f.InsertValues("StartBalans", "AccountSb,NumCurrency,StartBalans,MyDate", cash + ",1,100,'12.31.2008'");
			f.InsertValues("StartBalans", "AccountSb,NumCurrency,StartBalans,MyDate", bank + "," + usd + ",50.5,'12.31.2008'");
			ce = f.InsertValues("CategoryExpenses", "[name],Category", "'" + u + "','Food'");
			string se = f.InsertValues("SubcategoryExpenses", "Category,Subcategory", ce + ",''");
			ci = f.InsertValues("CategoryIncomes", "[name],Category", "'" + u + "','Salary'");
			string si = f.InsertValues("SubcategoryIncomes", "Category,Subcategory", ci + ",''");
			string cols = "Account,MyDate,Subcategory,Quantity,Unit,Note,NumCurrency,Money,Rate";
			// Cash gets 1000 on 1 February with a date-like note. Bank gets 200.25 Dollar on 5
			// February at rate 30.
			f.InsertValues("Incomes", cols, cash + ",'02.01.2009'," + si + ",1,null,'01.02.2009',1,1000,null");
			f.InsertValues("Incomes", cols, bank + ",'02.05.2009'," + si + ",1,null,''," + usd + ",200.25,30");
			// Cash spends 12.75 on 1 February and 100 on 3 February. Bank spends 20 Dollar on 5
			// February.
			f.InsertValues("Expenses", cols, cash + ",'02.01.2009'," + se + ",1,null,'',1,12.75,null");
			f.InsertValues("Expenses", cols, cash + ",'02.03.2009'," + se + ",1,null,'',1,100,null");
			f.InsertValues("Expenses", cols, bank + ",'02.05.2009'," + se + ",1,null,''," + usd + ",20,30");
			// On 10 February, 300 moves out of Cash into Bank.
			f.InsertValues("AccountTransfer", "mydate,accountin,accountout,numcurrency,mymoney,note", "'02.10.2009'," + bank + "," + cash + ",1,300,''");
			// On 12 February, Bank pays 200 of the default currency for 6.5 Dollar. The amounts
			// are passed as quoted text.
			f.ExecSQL("insert into Exchange (Account,MyDate,NumCurrencyIn,NumCurrencyOut,MoneyIn,MoneyOut,Note) values (" + bank + ",'02.12.2009'," + usd + ",1,'6.5','200','')");
			cols = "Account,DebtorsList,MyDate,NumCurrency,rate,money,total,debtpercent,percentperiod,percentstr,percentperiodstr,debttypeann,debtstatus,note,DateClose";
			string ivan = f.InsertValues("DebtorsList", "[name],FIO", "'" + u + "','Ivan'");
			string petr = f.InsertValues("DebtorsList", "[name],FIO", "'" + u + "','Petr'");
			string sidor = f.InsertValues("DebtorsList", "[name],FIO", "'" + u + "','Sidor'");
			// Three debts from Cash, 120 in all: Ivan 50 at 5%, Petr 30 at 12.5% closed on 25
			// February, and Sidor 40 with no rate.
			string d1 = f.InsertValues("Debtors", cols, cash + "," + ivan + ",'02.15.2009',1,1,50,50,5,1,1,0,0,0,'',null");
			f.InsertValues("Debtors", cols, cash + "," + petr + ",'02.16.2009',1,1,30,30,12.5,3,0,0,0,1,'','02.25.2009'");
			string d3 = f.InsertValues("Debtors", cols, cash + "," + sidor + ",'02.18.2009',1,1,40,40,0,1,0,0,0,0,'',null");
			// Repayments of 12.75 from Ivan and 10 from Sidor, both on 20 February, return 22.75
			// to Cash.
			f.InsertValues("DebtorsBack", "cikldebt,mydate,money,rate,numcurrency,note", d1 + ",'02.20.2009',12.75,1,1,''");
			f.InsertValues("DebtorsBack", "cikldebt,mydate,money,rate,numcurrency,note", d3 + ",'02.20.2009',10,1,1,''");
			// Each cache is built and then refreshed, so the grids read the rows inserted above.
			f.BuildAccounts();
			f.RefreshAccounts();
			f.BuildAccountsDetail();
			f.RefreshAccountsDetail();
		}

		static DataTable Operations(MainForm f)
		{
			return Ui.Get<DataSet>(f, "ds_accountsdetail").Tables[0];
		}

		static void Row(DataRow r, object name, params decimal[] money)
		{
			// Column 0 holds the account name, and the amount columns start at 4.
			Assert.Equal(name, r[0]);
			for (int i = 0; i < money.Length; i++)
				Assert.Equal(money[i], r[4 + i]);
		}

		[Fact]
		public void BalancesAndOperationsEqualTheSumsByHand()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				Seed(f);
				// Per currency: start balance, expenses, incomes, rest; sorted by account name.
				// Cash: 1000 + 22.75 back - 12.75 - 100 - 300 out - 120 lent; Bank: 300 in,
				// 200 exchanged out; 200.25 + 6.5 exchanged in - 20 dollars.
				DataTable a = f.ds_accounts.Tables[0];
				Assert.Equal(3, a.Rows.Count);
				Row(a.Rows[0], "Bank", 0, 200, 300, 100, 50.5m, 20, 206.75m, 237.25m);
				Row(a.Rows[1], "Cash", 100, 532.75m, 1022.75m, 590, 0, 0, 0, 0);
				// The total row has no name and adds up both accounts per column, for example 590
				// + 100 = 690.
				Row(a.Rows[2], DBNull.Value, 100, 732.75m, 1322.75m, 690, 50.5m, 20, 206.75m, 237.25m);
				Assert.Equal(typeof(decimal), a.Columns["dif2"].DataType);

				// Operations in the default currency: one row per account and day, newest first.
				DataTable o = Operations(f);
				// Default-currency days: Cash has 31 December and 1, 3, 10, 15, 16, 18 and 20
				// February, while Bank has 10 and 12 February. That makes 10 rows, and Cash's
				// income and expense on 1 February share one row.
				Assert.Equal(10 + 1, o.Rows.Count);
				Assert.Equal(new DateTime(2009, 2, 20), o.Rows[0]["MyDate"]);
				Assert.Equal(22.75m, o.Rows[0]["_in"]);
				Assert.Equal(new DateTime(2008, 12, 31), o.Rows[9]["MyDate"]);
				// The start balance appears as income on its own date.
				Assert.Equal(100m, o.Rows[9]["_in"]);
				DataRow total = o.Rows[10];
				Assert.Equal(732.75m, total["ex"]);
				// The total's incomes include the 100 start balance, 1322.75 + 100.
				Assert.Equal(1422.75m, total["_in"]);
				Assert.Equal(690m, total["dif"]);

				// A movement booked later updates both caches through the same statements.
				f.InsertValues("AccountTransfer", "mydate,accountin,accountout,numcurrency,mymoney,note", "'03.01.2009'," + cash + "," + bank + "," + usd + ",7.25,''");
				// Only the changed account and currency are recalculated, and only on the day of
				// the movement. RefreshAccounts then reloads the grid.
				f.refreshAccounts(bank, usd);
				f.refreshAccounts(cash, usd);
				f.refreshAccountsDetail(bank, "03.01.2009", usd);
				f.refreshAccountsDetail(cash, "03.01.2009", usd);
				f.RefreshAccounts();
				// Bank's Dollar expenses rise by 7.25 to 27.25, leaving 237.25 - 7.25 = 230. Cash
				// gains 7.25 Dollar.
				Row(f.ds_accounts.Tables[0].Rows[0], "Bank", 0, 200, 300, 100, 50.5m, 27.25m, 206.75m, 230m);
				Row(f.ds_accounts.Tables[0].Rows[1], "Cash", 100, 532.75m, 1022.75m, 590, 0, 0, 7.25m, 7.25m);
				f.selectedCurrency = usd;
				f.RefreshAccountsDetail();
				o = Operations(f);
				Assert.Equal(new DateTime(2009, 3, 1), o.Rows[0]["MyDate"]);
				// Dollar days are Bank's 31 December, 5 and 12 February and 1 March, plus Cash's 1
				// March. Five rows and a total, with rests of 230 + 7.25 = 237.25.
				Assert.Equal(5 + 1, o.Rows.Count);
				Assert.Equal(237.25m, o.Rows[5]["dif"]);
			});
		}

		[Fact]
		public void DebtsListKeepsDebtsWithoutRepaymentsAndTypesTheirColumns()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				Seed(f);
				// Newest debt first: Sidor on 18 February, Petr on 16 February, Ivan on 15
				// February, then the total row.
				Credits c = new Credits(f, 0);
				DataTable d = Ui.Get<DataSet>(c, "ds_debtors").Tables[0];
				Assert.Equal(3 + 1, d.Rows.Count);
				Assert.Equal(new object[] { "Sidor", "Petr", "Ivan", DBNull.Value }, new[] { d.Rows[0]["FIO"], d.Rows[1]["FIO"], d.Rows[2]["FIO"], d.Rows[3]["FIO"] });
				// Repayments summed per debt: the first group is whole, the later one keeps its cents.
				Assert.Equal(10m, d.Rows[0]["ms"]);
				// Petr has no repayments and is still listed, with a null sum.
				Assert.Equal(DBNull.Value, d.Rows[1]["ms"]);
				Assert.Equal(12.75m, d.Rows[2]["ms"]);
				Assert.Equal(22.75m, d.Rows[3]["ms"]);
				Assert.Equal(120m, d.Rows[3]["Money"]);
				// Open debts close on 1900-01-01 (drawn as an empty cell), closed ones on their date.
				Assert.Equal(new DateTime(1900, 1, 1), d.Rows[0]["DateClose"]);
				Assert.Equal(new DateTime(2009, 2, 25), d.Rows[1]["DateClose"]);
				Assert.Equal(true, d.Rows[1]["DebtStatus"]);
				Assert.Equal(false, d.Rows[2]["DebtStatus"]);
				// convert(nvarchar, float) + '%' as SQL Server prints it.
				Assert.Equal("12.5%", d.Rows[1]["PercentText"]);
				Assert.StartsWith("5% ", d.Rows[2]["PercentText"].ToString());
				Assert.StartsWith("3 ", d.Rows[1]["PercentPeriodText"].ToString());
				c.Dispose();
			});
		}

		[Fact]
		public void DatedFiltersKeepTheDaysOnOrAfterAndLeaveDateLikeNotesAlone()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				Seed(f);
				Ui.On<AccFilter>(delegate(AccFilter a)
				{
					a.fromCheckBox.Checked = true;
					a.dateFrom.Value = new DateTime(2009, 2, 16);
					Ui.Click(a, "menuItem1");
				});
				// The filter keeps days on or after 16 February, so only the 20th, 18th and 16th
				// remain, with a total row after them.
				Ui.Click(f, "button1");
				DataTable o = Operations(f);
				Assert.Equal(new object[] { new DateTime(2009, 2, 20), new DateTime(2009, 2, 18), new DateTime(2009, 2, 16) },
					new[] { o.Rows[0]["MyDate"], o.Rows[1]["MyDate"], o.Rows[2]["MyDate"] });
				Assert.Equal(3 + 1, o.Rows.Count);
				// Text that looks like a date stays as typed.
				Assert.Equal("01.02.2009", f.ds_accounts.Tables[0].Rows[0]["Note"]);
				Assert.Equal("01.02.2009", f.SelectSQL("select Note from Incomes where Account=" + cash));

				// Clearing February deletes the budget of February (its date is built inside the
				// SQL as 'M.01.yyyy') and the movements of February only.
				f.InsertValues("BudgetExp", "Name,MyYear,MyMonth,Category,NumCurrency,MoneyPlan", f.currentUser + ",2009,2," + ce + ",1,500");
				f.InsertValues("BudgetInc", "Name,MyYear,MyMonth,Category,NumCurrency,MoneyPlan", f.currentUser + ",2009,3," + ci + ",1,900");
				Ui.On<dbClear>(delegate(dbClear x)
				{
					foreach (string box in new[] { "expenses", "incomes", "budget", "fromCheckBox", "toCheckBox" })
						Ui.Get<CheckBox>(x, box).Checked = true;
					Ui.Get<DateTimePicker>(x, "dateFrom").Value = new DateTime(2009, 2, 1);
					// The range covers 1 to 3 February, so only movements inside those days are
					// cleared.
					Ui.Get<DateTimePicker>(x, "dateTo").Value = new DateTime(2009, 2, 3);
					Ui.Click(x, "menuItem1");
				});
				Ui.Answer(DialogResult.Yes, DialogResult.No);
				Ui.Click(f, "menuItem34");
				Assert.Equal("0", f.SelectSQL("select count(*) from BudgetExp").ToString());
				Assert.Equal("1", f.SelectSQL("select count(*) from BudgetInc").ToString());
				// The expenses of 1 and 3 February go and the Bank expense of 5 February stays.
				// Likewise the income of 1 February goes and the one of 5 February stays.
				Assert.Equal("1", f.SelectSQL("select count(*) from Expenses").ToString());
				Assert.Equal("1", f.SelectSQL("select count(*) from Incomes").ToString());
			});
		}

		[Fact]
		public void RateLookupTakesTheRateOfTheDayElseTheLatestBefore()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				Seed(f);
				// Dollar rates on 15 January, 1 February and 1 March 2009.
				foreach (string r in new[] { "'29.5','01.15.2009'", "'30','02.01.2009'", "'31.25','03.01.2009'" })
					f.ExecSQL("insert into rate (rate,mydate,mycurrency) values (" + r + "," + usd + ")");
				AddCreditor a = new AddCreditor(f, "Debtors");
				a.currency.SelectedValue = Convert.ToInt32(usd);
				a.mydate.Value = new DateTime(2009, 1, 15);
				// The exact day gives its own rate, shown as stored without added decimals.
				Assert.Equal("29.5", a.rate.Text);
				a.mydate.Value = new DateTime(2010, 1, 10);
				// No rate exists for 10 January 2010, so the latest earlier one, 31.25 from 1
				// March, is shown in red.
				Assert.Equal("31.25", a.rate.Text);
				Assert.Equal(System.Drawing.Color.Red, a.rate.ForeColor);
				a.Dispose();
			});
		}

		[Fact]
		public void StartUpStatementsRunAndTypeFlagsAsBoolean()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				// A category added after the first start gets no empty subcategory until the
				// second start adds one.
				string cat = f.InsertValues("CategoryExpenses", "[name],Category", "'" + f.currentUser + "','Car'");
				// The first form's connection is closed before a second MainForm opens the same
				// database.
				f.cn.Close();
				Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\SolmeRio\\HomeBuh").SetValue("AutoLogin", true);
				// A second start on the same database: ALTER COLUMN no-ops, the note probes, the
				// placeholder subcategory of every category.
				MainForm g = new MainForm(Program.Arguments());
				try
				{
					Assert.Equal("1", g.SelectSQL("select count(*) from SubcategoryExpenses where subcategory='' and category=" + cat).ToString());
					DataTable users = g.ds_users.Tables[0];
					Assert.Equal(typeof(bool), users.Columns["cust"].DataType);
					Assert.Equal(false, users.Rows[0]["cust"]);
					// With the flag typed as boolean, no user is marked.
					Assert.Empty(users.Select("cust=1"));
					Assert.Equal(typeof(bool), g.ds_currency.Tables[0].Columns["CurDefault"].DataType);
					Assert.Equal("1", g.defaultCurrency);
				}
				finally
				{
					// The second form's connection and the form itself are released even when an
					// assertion fails.
					g.cn.Close();
					g.Dispose();
				}
			});
		}
	}
}
