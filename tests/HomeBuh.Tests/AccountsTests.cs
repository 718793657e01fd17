/*
 * Exercises the accounts part of the main window from end to end. Each test starts the program
 * inside App.Run and creates accounts, start balances and currency exchanges, either through the
 * real AddAccount, AccFilter, Settings and ColOrder dialogs or through MainForm's InsertValues and
 * refresh methods. It then checks both the database, through SelectSQL, and the data sets and
 * grids the window shows. The code for a dialog is always passed to Ui.On before the click on the
 * button that opens that dialog. After a direct insert, the refresh methods are called so that the
 * temporary tables and grids match the new rows.
 */
using System;
using System.Data;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using Homebuh;
using Microsoft.Win32;
using Xunit;

namespace HomeBuh.Tests
{
	public class AccountsTests
	{
		/// <summary>
		/// These fixed days keep results apart from today's date. day2 is five days after day1, so
		/// an exchange or balance on day2 gets its own day row.
		/// </summary>
		static readonly DateTime day1 = new DateTime(2024, 3, 5);
		static readonly DateTime day2 = new DateTime(2024, 3, 10);

		/// <summary>The main window, shown, with a second currency as the currency list stores it.</summary>
		static MainForm Start(out string cur1, out string cur2)
		{
			// cur1 is the program's default currency. cur2 is the key InsertValues returns for the
			// inserted Dollar row, used as text to build column names such as "sb" + cur2.
			MainForm f = App.Start();
			f.Show();
			cur1 = f.defaultCurrency;
			cur2 = f.InsertValues("Currency", "NameCurrency,NameFull,NameShort,CurDefault,NumCurrencyUser,mrate", "'Dollar','Dollar','$',0,2,0");
			// Clearing before Fill means the reload holds each stored currency once, now including
			// Dollar.
			f.ds_currency.Clear();
			f.da_currency.Fill(f.ds_currency, "Currency");
			return f;
		}

		/// <summary>Fills AddAccount: name, note and the start balance and date of each currency row.</summary>
		static void Fill(AddAccount a, string name, string note, params object[] rows)
		{
			a.account.Text = name;
			a.note.Text = note;
			DataGrid grid = Ui.Get<DataGrid>(a, "curDataGrid");
			// rows holds pairs of balance text and date, and i / 2 is the currency row. For
			// example, "100", day1, "20.5", day2 gives row 0 a balance of 100 on day1 and row 1 a
			// balance of 20.5 on day2. The grid row is chosen first, and only then are the shared
			// startBalans and startDate controls set for it.
			for (int i = 0; i < rows.Length; i += 2)
			{
				grid.CurrentRowIndex = i / 2;
				Ui.Get<TextBox>(a, "startBalans").Text = (string)rows[i];
				Ui.Get<DateTimePicker>(a, "startDate").Value = (DateTime)rows[i + 1];
			}
		}

		static string AddAccount(MainForm f, string name, params object[] rows)
		{
			Ui.On<AddAccount>(delegate(AddAccount a) { Fill(a, name, "", rows); Ui.Click(a, "menuItem1"); });
			Ui.Click(f, "addCatButton");
			// The new account is found again by its name, and its key is returned as text.
			return f.SelectSQL("select cikl from Accounts where Account='" + name + "'").ToString();
		}

		/// <summary>An exchange on the account: out of one currency, into another.</summary>
		static void Exchange(MainForm f, string acc, DateTime day, string curOut, double moneyOut, string curIn, double moneyIn)
		{
			// The day is written as MM.dd.yyyy text, as the other inserts in these tests store
			// dates.
			string d = day.ToString("MM.dd.yyyy");
			f.InsertValues("Exchange", "Account,MyDate,NumCurrencyOut,NumCurrencyIn,MoneyOut,MoneyIn",
				acc + ",'" + d + "'," + curOut + "," + curIn + "," + moneyOut + "," + moneyIn);
			// The row is inserted directly, so the day rows and the totals are rebuilt for both
			// currencies the exchange touches. After that, both grids are reloaded.
			f.refreshAccountsDetail(acc, d, curOut);
			f.refreshAccountsDetail(acc, d, curIn);
			f.refreshAccounts(acc, curOut);
			f.refreshAccounts(acc, curIn);
			f.RefreshAccounts();
			f.RefreshAccountsDetail();
		}

		static DataGrid Grid(MainForm f)
		{
			return Ui.Get<DataGrid>(f, "mainDataGrid");
		}

		static DataRow Row(MainForm f, string acc)
		{
			// This takes the first row with that Cikl. It throws IndexOutOfRangeException if the
			// account is not in the grid's table.
			return f.ds_accounts.Tables["Accounts"].Select("Cikl=" + acc)[0];
		}

		static DataRow Totals(MainForm f)
		{
			// The totals row is the one whose Cikl is null. The counts in the tests below subtract
			// it.
			return f.ds_accounts.Tables["Accounts"].Select("Cikl is null")[0];
		}

		static DataTable Operations(MainForm f)
		{
			// Callers fetch this table again after each currency or filter change instead of
			// keeping an older reference.
			return (DataTable)Ui.Get<DataGrid>(f, "mainDataGridDetail").DataSource;
		}

		/// <summary>A context menu opening on a control: its source control (Mono's field), then Popup.</summary>
		static void OpenOn(ContextMenu menu, Control c)
		{
			// This sets Mono's private source control field and calls the protected OnPopup, so
			// the Popup handlers see c as the menu's source, as a right click would. If the
			// runtime has no src_control field, GetField gives null and SetValue throws
			// NullReferenceException.
			typeof(ContextMenu).GetField("src_control", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(menu, c);
			typeof(ContextMenu).GetMethod("OnPopup", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(menu, new object[] { EventArgs.Empty });
		}

		[Fact]
		public void AccountIsAddedChangedAndDeletedWithItsOperations()
		{
			App.Run(delegate
			{
				string cur1, cur2;
				MainForm f = Start(out cur1, out cur2);

				// The default currency gets 100 on day1, and Dollar gets 20.5 on day2.
				Ui.On<AddAccount>(delegate(AddAccount a) { Fill(a, "Cash", "wallet", "100", day1, "20.5", day2); Ui.Click(a, "menuItem1"); });
				Ui.Click(f, "addCatButton");
				string acc = f.SelectSQL("select cikl from Accounts where Account='Cash'").ToString();
				Assert.Equal("wallet", f.SelectSQL("select Note from Accounts where cikl=" + acc));
				Assert.Equal(100.0, Convert.ToDouble(f.SelectSQL("select StartBalans from StartBalans where AccountSb=" + acc + " and NumCurrency=" + cur1)));
				Assert.Equal(day2, Convert.ToDateTime(f.SelectSQL("select MyDate from StartBalans where AccountSb=" + acc + " and NumCurrency=" + cur2)));
				Assert.Equal(20.5, Convert.ToDouble(Row(f, acc)["sb" + cur2]));

				// change: the dialog shows the stored values; a cleared balance becomes 0
				Ui.On<AddAccount>(delegate(AddAccount a)
				{
					Assert.Equal("Cash", a.account.Text);
					// The stored balance comes back formatted with two decimals.
					Assert.Equal("100.00", Ui.Get<TextBox>(a, "startBalans").Text);
					Fill(a, "Purse", "wallet", "150", day1, "", day2);
					Ui.Click(a, "menuItem1");
				});
				Ui.Click(f, "changeCatButton");
				Assert.Equal("Purse", f.SelectSQL("select Account from Accounts where cikl=" + acc));
				Assert.Equal(150.0, Convert.ToDouble(Row(f, acc)["sb" + cur1]));
				Assert.Equal(0.0, Convert.ToDouble(Row(f, acc)["sb" + cur2]));

				// a negative balance moved to another day counts on that day
				Ui.On<AddAccount>(delegate(AddAccount a) { Fill(a, "Purse", "wallet", "-50", day2); Ui.Click(a, "menuItem1"); });
				Ui.Click(f, "changeCatButton");
				// A start balance is counted as an income on its own day. The -50 moved to day2
				// therefore shows in the Incomes column of day2's detail row for the default
				// currency.
				Assert.Equal(-50.0, Convert.ToDouble(f.SelectSQL("select Incomes from AccountsDetailTemp where Account=" + acc + " and Currency=" + cur1 +
					" and MyDate='" + day2.ToString("MM.dd.yyyy") + "'")));

				// The exchange adds an Exchange row, which the deletion below must also remove.
				Exchange(f, acc, day2, cur1, 30, cur2, 10);

				// the second confirmation answered No keeps everything
				Ui.Answer(DialogResult.Yes, DialogResult.No);
				// The second answer refuses the deletion, so the one account stays.
				Ui.Click(f, "delCatButton");
				Assert.Equal(1, Convert.ToInt32(f.SelectSQL("select count(*) from Accounts")));

				Ui.Click(f, "delCatButton");
				// Messages 0 and 1 belong to the refused attempt. This click's warning, naming the
				// account, and its final notice are messages 2 and 3.
				Assert.Equal(string.Format(Homebuh.Properties.Resources.DelWarningAccount, "Purse"), Ui.Messages[2]);
				Assert.Equal(Homebuh.Properties.Resources.AccountDel, Ui.Messages[3]);
				// Every table that held this account's data must now be empty.
				foreach (string table in new string[] { "Accounts", "StartBalans", "Exchange", "AccountsTemp", "AccountsDetailTemp" })
					Assert.Equal(0, Convert.ToInt32(f.SelectSQL("select count(*) from " + table)));
				// Only the totals row is left in the grid's table.
				Assert.Single(f.ds_accounts.Tables["Accounts"].Rows);
			});
		}

		[Fact]
		public void NoEditBoxWithAnOldValueStaysShownOnTheAccountsGrid()
		{
			App.Run(delegate
			{
				string cur1, cur2;
				MainForm f = Start(out cur1, out cur2);
				AddAccount(f, "Cash", "1000", day1);
				AddAccount(f, "Card", "300", day1);
				AddAccount(f, "Spare", "20", day1);
				Grid(f).CurrentRowIndex = 0;
				Ui.On<AddAccount>(delegate(AddAccount a) { Fill(a, "Card Visa", "", "350", day1); Ui.Click(a, "menuItem1"); });
				Ui.Click(f, "changeCatButton");
				Grid(f).CurrentRowIndex = 2;
				Ui.Click(f, "delCatButton");
				// Of the three accounts one was deleted, which leaves two rows plus the totals
				// row.
				Assert.Equal(2, f.ds_accounts.Tables["Accounts"].Rows.Count - 1);
				// After a change and a delete, no grid TextBox may remain visible with an old
				// cell's text.
				foreach (Control c in Grid(f).Controls)
					Assert.False(c is TextBox && c.Visible, "an edit box shows '" + c.Text + "'");
			});
		}

		[Fact]
		public void AddAccountChecksNameDuplicateAndAmounts()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				// This test adds no second currency, so only the default currency row is filled.
				AddAccount(f, "Cash", "5", day1);
				Ui.On<AddAccount>(delegate(AddAccount a)
				{
					// An empty name is refused first. Then "cash" in lower case is refused as an
					// existing name, so the duplicate check ignores case. Then "abc" is refused as
					// an amount.
					Ui.Click(a, "menuItem1");
					Fill(a, "cash", "", "7", day1);
					Ui.Click(a, "menuItem1");
					Fill(a, "Bank", "", "abc", day1);
					Ui.Click(a, "menuItem1");
					// After these refusals the dialog is still open.
					Assert.True(a.Visible);
					// An empty balance is accepted and closes the dialog. Only Cash's balance of 5
					// gets a StartBalans row.
					Fill(a, "Bank", "", "", day1);
					Ui.Click(a, "menuItem1");
				});
				Ui.Click(f, "addCatButton");
				Assert.Equal(new string[] { Homebuh.Properties.Resources.NameIncorrect, Homebuh.Properties.Resources.AccountExists,
					Homebuh.Properties.Resources.MoneyIncorrect }, Ui.Messages.ToArray());
				// no balance entered: the account has no start balance row
				Assert.Equal(2, Convert.ToInt32(f.SelectSQL("select count(*) from Accounts")));
				Assert.Equal(1, Convert.ToInt32(f.SelectSQL("select count(*) from StartBalans")));
			});
		}

		[Fact]
		public void AccountsGridShowsBalancesPerCurrencyWithTotals()
		{
			App.Run(delegate
			{
				string cur1, cur2;
				MainForm f = Start(out cur1, out cur2);
				string a = AddAccount(f, "Bank", "100", day1, "20", day1);
				string b = AddAccount(f, "Cash", "50", day1);
				Exchange(f, a, day2, cur1, 30, cur2, 10);

				DataRow r = Row(f, a);
				// The columns are start, out (ex), in, and dif = sb - ex + in. For the default
				// currency that is 100 - 30 + 0 = 70. For Dollar it is 20 - 0 + 10 = 30.
				Assert.Equal(new double[] { 100, 30, 0, 70, 20, 0, 10, 30 }, new double[] {
					Convert.ToDouble(r["sb" + cur1]), Convert.ToDouble(r["ex" + cur1]), Convert.ToDouble(r["in" + cur1]), Convert.ToDouble(r["dif" + cur1]),
					Convert.ToDouble(r["sb" + cur2]), Convert.ToDouble(r["ex" + cur2]), Convert.ToDouble(r["in" + cur2]), Convert.ToDouble(r["dif" + cur2]) });
				// Cash has no Dollar start balance, so its cell holds DBNull, not 0.
				Assert.Equal(DBNull.Value, Row(f, b)["sb" + cur2]);
				DataRow t = Totals(f);
				// The default currency total is Bank's 70 plus Cash's 50, which is 120. Dollar's
				// 30 comes from Bank alone.
				Assert.Equal(120.0, Convert.ToDouble(t["dif" + cur1]));
				Assert.Equal(30.0, Convert.ToDouble(t["dif" + cur2]));
				// The Account column shows "2" for a null cell, which is the count of the two
				// accounts.
				Assert.Equal("2", Grid(f).TableStyles[0].GridColumnStyles["Account"].NullText);
				// A currency column header spans two lines.
				Assert.Contains("\n", Grid(f).TableStyles[0].GridColumnStyles["sb" + cur2].HeaderText);
			});
		}

		[Fact]
		public void OperationsTabListsDaysAndItsFilterNarrowsThem()
		{
			App.Run(delegate
			{
				string cur1, cur2;
				MainForm f = Start(out cur1, out cur2);
				string a = AddAccount(f, "Bank", "100", day1);
				string b = AddAccount(f, "Cash", "50", day2);
				Exchange(f, a, day2, cur1, 30, cur2, 10);
				Exchange(f, a, day2.AddDays(1), cur1, 5, cur2, 2);

				DataTable ops = Operations(f);
				// In the default currency there are four day rows plus the totals row: Bank on
				// day1, day2 and the day after, and Cash on day2.
				Assert.Equal(5, ops.Rows.Count);
				DataRow d = ops.Select("Account='Bank' and MyDate=#" + day2.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) + "#")[0];
				Assert.Equal(30.0, Convert.ToDouble(d["ex"]));
				// Bank's dif on day2 is that day's change alone: 30 went out, so it is -30.
				Assert.Equal(-30.0, Convert.ToDouble(d["dif"]));

				// the currency chosen in the combo
				f.selcurrency.SelectedValue = Convert.ToInt32(cur2);
				ops = Operations(f);
				// In Dollar only the two exchange days have movement, plus the totals row, whose
				// _in is 10 + 2 = 12.
				Assert.Equal(3, ops.Rows.Count);
				Assert.Equal(12.0, Convert.ToDouble(ops.Rows[2]["_in"]));
				f.selcurrency.SelectedValue = Convert.ToInt32(cur1);

				// both bounds are inclusive
				Ui.On<AccFilter>(delegate(AccFilter af)
				{
					af.fromCheckBox.Checked = true;
					af.dateFrom.Value = day2;
					af.toCheckBox.Checked = true;
					af.dateTo.Value = day2;
					Ui.Click(af, "menuItem1");
				});
				Ui.Click(f, "button1");
				ops = Operations(f);
				// With day2 as both bounds, Bank's -30 and Cash's start of 50 on day2 remain. The
				// totals dif is 20.
				Assert.Equal(3, ops.Rows.Count);
				Assert.Equal(-30.0 + 50, Convert.ToDouble(ops.Rows[2]["dif"]));

				Ui.On<AccFilter>(delegate(AccFilter af)
				{
					// The date bounds are switched off, so only the account filter applies. That
					// leaves Cash's day plus the totals row.
					af.fromCheckBox.Checked = false;
					af.toCheckBox.Checked = false;
					af.accCheckBox.Checked = true;
					af.accListComboBox.SelectedValue = Convert.ToInt32(b);
					Ui.Click(af, "menuItem1");
				});
				Ui.Click(f, "button1");
				ops = Operations(f);
				Assert.Equal(2, ops.Rows.Count);
				Assert.Equal("Cash", ops.Rows[0]["Account"]);
			});
		}

		[Fact]
		public void LastMonthSettingStartsTheOperationsAtTheFirstOfTheMonth()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				// Cash starts on the day before the first of the month, so the from date set by
				// the setting leaves only Bank's row and the totals row.
				DateTime first = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
				AddAccount(f, "Bank", "100", first);
				AddAccount(f, "Cash", "50", first.AddDays(-1));
				Ui.On<Settings>(delegate(Settings s) { Ui.Get<CheckBox>(s, "lastMonthCheckBox").Checked = true; Ui.Click(s, "menuItem1"); });
				Ui.Click(f, "menuItem17");
				DataTable ops = Operations(f);
				Assert.Equal(2, ops.Rows.Count);
				Assert.Equal("Bank", ops.Rows[0]["Account"]);
				Assert.True(f.accFilter.fromCheckBox.Checked);
			});
		}

		[Fact]
		public void ColumnOrderIsAppliedAndComesBackAtTheNextStart()
		{
			// The column layout is kept in the registry and outlives App.Start, so it is cleared
			// before the test and in the finally block after it.
			ClearLayout();
			try
			{
				App.Run(delegate
				{
					MainForm f = App.Start();
					GridColumnStylesCollection cols = Grid(f).TableStyles[0].GridColumnStyles;
					string[] before = Names(cols);
					// The menu's source is set to the accounts grid before Column Order is chosen.
					OpenOn(f.columsOrderMenu, Grid(f));

					// A move followed by menuItem2 must leave the order as it was.
					Ui.On<ColOrder>(delegate(ColOrder c) { Ui.Click(c, "downButton"); Ui.Click(c, "menuItem2"); });
					Ui.Click(f, "menuItem7");
					Assert.Equal(before, Names(cols));

					cols["Note"].Width = 123;
					// Two moves followed by menuItem1 apply the new order, which puts Account
					// third.
					Ui.On<ColOrder>(delegate(ColOrder c) { Ui.Click(c, "downButton"); Ui.Click(c, "downButton"); Ui.Click(c, "menuItem1"); });
					Ui.Click(f, "menuItem7");
					Assert.Equal("Account", cols[2].MappingName);
					string[] after = Names(cols);

					// a width changed after that is kept when the program ends; then the next start
					cols["Account"].Width = 77;
					f.Show();
					// The form is shown and closed so that its layout is written. Closing the
					// connection frees the database for the second MainForm.
					f.Close();
					f.cn.Close();
					f.mainRegKey.SetValue("AutoLogin", true);
					MainForm g = new MainForm(Program.Arguments());
					try
					{
						GridColumnStylesCollection cols2 = Grid(g).TableStyles[0].GridColumnStyles;
						Assert.Equal(after, Names(cols2));
						Assert.Equal(123, cols2["Note"].Width);
						Assert.Equal(77, cols2["Account"].Width);
					}
					finally
					{
						// In the finally block the second form's connection is closed and the form
						// disposed, even when an assertion fails.
						g.cn.Close();
						g.Dispose();
					}
				});
			}
			finally
			{
				ClearLayout();
			}
		}

		/// <summary>The stored column layout of the accounts grid, which outlives App.Start.</summary>
		static void ClearLayout()
		{
			// CreateSubKey opens the key or creates it. Only its values are deleted, and the key
			// itself remains.
			RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\SolmeRio\\HomeBuh\\mainDataGrid");
			foreach (string v in key.GetValueNames())
				key.DeleteValue(v);
		}

		static string[] Names(GridColumnStylesCollection cols)
		{
			// The names are collected in the grid's display order, so two arrays compare order as
			// well as content.
			string[] names = new string[cols.Count];
			for (int i = 0; i < cols.Count; i++)
				names[i] = cols[i].MappingName;
			return names;
		}

		[Fact]
		public void CopyMenuCutsCopiesPastesAndClearsText()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				Ui.On<AddAccount>(delegate(AddAccount a)
				{
					TextBox note = a.note;
					Assert.Same(f.copyMenu, note.ContextMenu);
					// With the clipboard empty, Paste is disabled. With no selection, Cut is
					// disabled.
					Clipboard.Clear();
					OpenOn(f.copyMenu, note);
					Assert.False(Ui.Get<MenuItem>(f, "pasteMenuItem").Enabled);
					Assert.False(Ui.Get<MenuItem>(f, "cutMenuItem").Enabled);
					note.Text = "hello world";
					// Cutting "world" leaves "hello ". Pasting at the start then gives "worldhello
					// ".
					note.Select(6, 5);
					OpenOn(f.copyMenu, note);
					Ui.Click(f, "cutMenuItem");
					Assert.Equal("hello ", note.Text);
					OpenOn(f.copyMenu, note);
					Assert.True(Ui.Get<MenuItem>(f, "pasteMenuItem").Enabled);
					note.Select(0, 0);
					Ui.Click(f, "pasteMenuItem");
					Assert.Equal("worldhello ", note.Text);
					note.Select(0, 0);
					// Copy with an empty selection must have copied the whole text: after Clear,
					// Paste restores "worldhello ", not just "world".
					Ui.Click(f, "copyMenuItem");
					Ui.Click(f, "clearMenuItem");
					Assert.Equal("", note.Text);
					Ui.Click(f, "pasteMenuItem");
					Assert.Equal("worldhello ", note.Text);
					Ui.Click(a, "menuItem2");
				});
				Ui.Click(f, "addCatButton");
			});
		}
	}
}
