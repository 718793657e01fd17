/*
 * Drives the program's transfer, exchange, rate and currency forms through their own buttons and
 * menus, then checks the database and the main form's caches. Each test runs inside App.Run and
 * starts a MainForm. Before a click opens a form, it registers Ui.On handlers for the forms it
 * expects, in the order those forms will open. Values seen inside a handler go into small arrays
 * that the test asserts on after the opening click returns. Balances are read from the accounts
 * cache by an account name and a currency key, and message box texts are checked through
 * Ui.Messages.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Homebuh;
using Xunit;

namespace HomeBuh.Tests
{
	/// <summary>Transfers, exchange, rates and currencies, driven through the program's forms.</summary>
	public class CurrencyTests
	{
		static string Account(MainForm f, string name)
		{
			return f.InsertValues("Accounts", "Account,Note,Name", "'" + name + "',''," + f.currentUser);
		}

		/// <summary>A second currency, added from the world list through the currency form.</summary>
		static string AddCur(MainForm f, string listName, string fullName)
		{
			// On the Currency form, addCatButton opens AddCurrency, which the next handler fills,
			// and menuItem2 is clicked last, as on every Currency form in these tests.
			Ui.On<Currency>(delegate(Currency c) { Ui.Click(c, "addCatButton"); Ui.Click(c, "menuItem2"); });
			Ui.On<AddCurrency>(delegate(AddCurrency a)
			{
				Pick(a.cuListComboBox, listName);
				a.NameFull.Text = fullName;
				Ui.Click(a, "menuItem1");
			});
			// Both handlers are registered before this click, because the click opens the Currency
			// form and the handlers act on the forms it opens.
			Ui.Click(f, "CurrMenuItem");
			// The new row is found by its full name, so fullName must differ from every other
			// currency's. If there is no match, indexing [0] throws. Cikl is the key the other
			// tests use in SQL and in balance column names.
			return f.ds_currency.Tables[0].Select("NameFull='" + fullName + "'")[0]["Cikl"].ToString();
		}

		static string Dollar(MainForm f)
		{
			// Picks that entry from the world list and stores it with the full name Dollar, which
			// the exchange tests later pick in their currency combo boxes.
			return AddCur(f, "Доллар США", "Dollar");
		}

		static void Pick(ComboBox c, string text)
		{
			// FindStringExact gives -1 for text that is not in the list, and index -1 clears the
			// selection, so a misspelt name leaves the box empty rather than throwing.
			c.SelectedIndex = c.FindStringExact(text);
		}

		/// <summary>The balance of an account in a currency, as the accounts tab shows it.</summary>
		static double Balance(MainForm f, string account, string cur)
		{
			// Each currency has its own balance column named "dif" plus its key, so key 2 reads
			// "dif2". A null means the account has no movement in that currency and reads as 0.
			object v = f.ds_accounts.Tables["Accounts"].Select("Account='" + account + "'")[0]["dif" + cur];
			return v == DBNull.Value ? 0 : Convert.ToDouble(v);
		}

		static int Rows(object grid)
		{
			DataGrid g = (DataGrid)grid;
			// Subtracts one from the bound list's count. A grid showing a single transfer must
			// give 1 here, so the list holds one row beyond the records.
			return g.BindingContext[g.DataSource].Count - 1;
		}

		[Fact]
		public void TransferIsAddedChangedAndDeletedAndTheBalancesFollow()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				Account(f, "Cash");
				Account(f, "Bank");
				string cur = f.defaultCurrency;
				// The array lets a value taken while the Transfer form is open be asserted after
				// menuItem14 returns. Only the first slot is used.
				int[] rows = new int[3];
				Ui.On<Transfer>(delegate(Transfer t)
				{
					Ui.Click(t, "addCatButton");
					rows[0] = Rows(Ui.Get<object>(t, "transferDataGrid"));
					Ui.Click(t, "changeCatButton");
					DataRow r = t.ds_transfer.Tables[0].Rows[0];
					Assert.Equal(70.0, Convert.ToDouble(r["mymoney"]));
					Assert.Equal(new DateTime(2024, 3, 5), Convert.ToDateTime(r["mydate"]));
					Assert.Equal("Bank", r["AccountOut"]);
					Ui.Click(t, "menuItem2");
				});
				Ui.On<AddTransfer>(delegate(AddTransfer d)
				{
					d.mydate.Value = new DateTime(2024, 3, 5);
					Pick(d.accountout, "Bank");
					Pick(d.accountin, "Cash");
					d.money.Text = "50";
					d.note.Text = "to cash";
					Ui.Click(d, "menuItem1");
				});
				Ui.On<AddTransfer>(delegate(AddTransfer d)
				{
					Assert.Equal("Bank", d.accountout.Text);
					Assert.Equal("50.00", d.money.Text);
					d.money.Text = "70";
					Ui.Click(d, "menuItem1");
				});
				Ui.Click(f, "menuItem14");
				Assert.Equal(1, rows[0]);
				// Changing 50 to 70 replaces the amount, so Bank is at -70 and Cash at +70 rather
				// than carrying both amounts.
				Assert.Equal(-70.0, Balance(f, "Bank", cur));
				Assert.Equal(70.0, Balance(f, "Cash", cur));
				DataTable ops = Ui.Get<DataSet>(f, "ds_accountsdetail").Tables[0];
				// DataTable date literals read month first, so this selects 5 March. One row is
				// Bank's outgoing 70 and one is Cash's incoming 70.
				Assert.Equal(2, ops.Select("MyDate=#03/05/2024# and (ex=70 or _in=70)").Length);

				Ui.On<Transfer>(delegate(Transfer t) { Ui.Click(t, "delCatButton"); Ui.Click(t, "menuItem2"); });
				Ui.Click(f, "menuItem14");
				// Deleting shows the delete warning first, which is the first message recorded.
				Assert.Equal(Homebuh.Properties.Resources.DelWarning, Ui.Messages[0]);
				Assert.Equal("0", f.SelectSQL("select count(*) from AccountTransfer").ToString());
				Assert.Equal(0.0, Balance(f, "Bank", cur));
				// The detail cache is rebuilt after the delete, so no dated operation rows are
				// left for either account.
				Assert.Equal(0, Ui.Get<DataSet>(f, "ds_accountsdetail").Tables[0].Select("MyDate is not null").Length);
			});
		}

		[Fact]
		public void TransferFilterKeepsDatesAndAccountsAndClearingItShowsAllAgain()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				string cash = Account(f, "Cash"), bank = Account(f, "Bank");
				// Dates are month first, giving 10 January, 10 February and 10 March. Bank pays
				// out on the 10th of January and March, and Cash pays out on 10 February.
				f.ExecSQL("insert into AccountTransfer (mydate,accountin,accountout,numcurrency,mymoney,note) values ('01.10.2024'," + cash + "," + bank + "," + f.defaultCurrency + ",10,'')");
				f.ExecSQL("insert into AccountTransfer (mydate,accountin,accountout,numcurrency,mymoney,note) values ('02.10.2024'," + bank + "," + cash + "," + f.defaultCurrency + ",20,'')");
				f.ExecSQL("insert into AccountTransfer (mydate,accountin,accountout,numcurrency,mymoney,note) values ('03.10.2024'," + cash + "," + bank + "," + f.defaultCurrency + ",30,'')");
				// Turned off before the Transfer form opens so that all three seeded transfers are
				// listed.
				f.lastmonth = false;
				int[] rows = new int[4];
				Ui.On<Transfer>(delegate(Transfer t)
				{
					object grid = Ui.Get<object>(t, "transferDataGrid");
					// On the Transfer form menuItem1 opens the filter and menuItem2 closes the
					// form. Each click takes the next TransferFilter handler.
					Ui.Click(t, "menuItem1");
					rows[0] = Rows(grid);
					Ui.Click(t, "menuItem1");
					rows[1] = Rows(grid);
					Ui.Click(t, "menuItem1");
					rows[2] = Rows(grid);
					Ui.Click(t, "menuItem1");
					rows[3] = Rows(grid);
					Ui.Click(t, "menuItem2");
				});
				Ui.On<TransferFilter>(delegate(TransferFilter d)
				{
					// From 1 February with Bank paying out leaves only 10 March, since 10 January
					// is too early and on 10 February Cash pays out. That gives rows[0] = 1.
					d.fromCheckBox.Checked = true;
					d.dateFrom.Value = new DateTime(2024, 2, 1);
					Pick(d.accOutListComboBox, "Bank");
					d.accOutCheckBox.Checked = true;
					Ui.Click(d, "menuItem1");
				});
				Ui.On<TransferFilter>(delegate(TransferFilter d)
				{
					// The reopened filter still shows the previous choices. Bank receiving from 1
					// February leaves only 10 February, so rows[1] = 1.
					Assert.True(d.fromCheckBox.Checked);
					Assert.Equal("Bank", d.accOutListComboBox.Text);
					d.accOutCheckBox.Checked = false;
					d.accInCheckBox.Checked = true;
					Pick(d.accInListComboBox, "Bank");
					Ui.Click(d, "menuItem1");
				});
				Ui.On<TransferFilter>(delegate(TransferFilter d)
				{
					// With both boxes cleared, all three transfers return, so rows[2] = 3.
					d.fromCheckBox.Checked = false;
					d.accInCheckBox.Checked = false;
					Ui.Click(d, "menuItem1");
				});
				Ui.On<TransferFilter>(delegate(TransferFilter d)
				{
					d.accInCheckBox.Checked = true;
					// Without a data source the incoming account box has no valid value. Saving
					// shows AccountIncorrect and the filter stays open, so menuItem2 cancels it
					// and the grid keeps 3 rows.
					d.accInListComboBox.DataSource = null;
					Ui.Click(d, "menuItem1");
					Assert.True(d.Visible);
					Ui.Click(d, "menuItem2");
				});
				Ui.Click(f, "menuItem14");
				Assert.Equal(new int[] { 1, 1, 3, 3 }, rows);
				Assert.Equal(Homebuh.Properties.Resources.AccountIncorrect, Ui.Messages[0]);
			});
		}

		[Fact]
		public void TransferOfAWrongAmountOrBetweenOneAccountIsRefused()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				Account(f, "Cash");
				Account(f, "Bank");
				// The form is built and shown directly rather than through a menu, so its
				// DialogResult can be read after each save attempt.
				AddTransfer d = new AddTransfer(f);
				d.Show();
				Pick(d.accountout, "Cash");
				Pick(d.accountin, "Cash");
				d.money.Text = "5";
				// Cash to Cash is refused with AccSame before the amount is looked at.
				Ui.Click(d, "menuItem1");
				Pick(d.accountin, "Bank");
				d.money.Text = "abc";
				Ui.Click(d, "menuItem1");
				d.money.Text = "-5";
				Ui.Click(d, "menuItem1");
				// Text and negative amounts are both refused with MoneyIncorrect. The form stays
				// open with no result after all three attempts.
				Assert.Equal(DialogResult.None, d.DialogResult);
				Assert.Equal(new string[] { Homebuh.Properties.Resources.AccSame, Homebuh.Properties.Resources.MoneyIncorrect, Homebuh.Properties.Resources.MoneyIncorrect }, Ui.Messages.ToArray());
				d.money.Text = "5";
				Ui.Click(d, "menuItem1");
				Assert.Equal(DialogResult.OK, d.DialogResult);
			});
		}

		[Fact]
		public void ExchangeIsAddedChangedFilteredAndDeletedAndWritesBothSides()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				Account(f, "Cash");
				string bank = Account(f, "Bank");
				string rub = f.defaultCurrency, usd = Dollar(f);
				int[] rows = new int[2];
				// On the Exchange form, add and change each open AddExchange for the next handler.
				// Here menuItem2 opens the AccFilter form and menuItem1 closes the form, the
				// reverse of the Transfer form.
				Ui.On<Exchange>(delegate(Exchange x)
				{
					Ui.Click(x, "addCatButton");
					Ui.Click(x, "changeCatButton");
					object grid = Ui.Get<object>(x, "exchangeDataGrid");
					Ui.Click(x, "menuItem2");
					// The filter keeps 2 April to 2 April on Bank, so the one exchange is shown.
					// The second filter switches to Cash and shows none, giving { 1, 0 }.
					rows[0] = Rows(grid);
					Ui.Click(x, "menuItem2");
					rows[1] = Rows(grid);
					Ui.Click(x, "menuItem1");
				});
				Ui.On<AddExchange>(delegate(AddExchange d)
				{
					d.mydate.Value = new DateTime(2024, 4, 2);
					Pick(d.account, "Bank");
					// Out of Bank go 900 of the default currency, and 10 Dollar come in. The
					// change handler then raises the amount paid out to 950.
					Pick(d.curOut, "Рубль");
					d.moneyOut.Text = "900";
					Pick(d.curIn, "Dollar");
					d.moneyIn.Text = "10";
					Ui.Click(d, "menuItem1");
				});
				Ui.On<AddExchange>(delegate(AddExchange d)
				{
					Assert.Equal(new DateTime(2024, 4, 2), d.mydate.Value.Date);
					d.moneyOut.Text = "950";
					Ui.Click(d, "menuItem1");
				});
				Ui.On<AccFilter>(delegate(AccFilter d)
				{
					d.fromCheckBox.Checked = true;
					d.dateFrom.Value = new DateTime(2024, 4, 2);
					d.toCheckBox.Checked = true;
					d.dateTo.Value = new DateTime(2024, 4, 2);
					d.accCheckBox.Checked = true;
					Pick(d.accListComboBox, "Bank");
					Ui.Click(d, "menuItem1");
				});
				Ui.On<AccFilter>(delegate(AccFilter d)
				{
					Pick(d.accListComboBox, "Cash");
					Ui.Click(d, "menuItem1");
				});
				Ui.Click(f, "MoneyExMenuItem");
				Assert.Equal(new int[] { 1, 0 }, rows);
				// The stored date is read back as month.day.year, and "04.02.2024" is 2 April.
				Assert.Equal("04.02.2024", Convert.ToDateTime(f.SelectSQL("select mydate from Exchange")).ToString("MM.dd.yyyy"));
				// An exchange writes both sides on one account: Bank loses 950 of the default
				// currency and gains 10 Dollar, while Cash is untouched.
				Assert.Equal(-950.0, Balance(f, "Bank", rub));
				Assert.Equal(10.0, Balance(f, "Bank", usd));
				Assert.Equal(0.0, Balance(f, "Cash", usd));

				Ui.On<Exchange>(delegate(Exchange x) { Ui.Click(x, "delCatButton"); Ui.Click(x, "menuItem1"); });
				Ui.Click(f, "MoneyExMenuItem");
				Assert.Equal("0", f.SelectSQL("select count(*) from Exchange").ToString());
				Assert.Equal(0.0, Balance(f, "Bank", rub));
				Assert.Equal(0.0, Balance(f, "Bank", usd));
			});
		}

		[Fact]
		public void ExchangeFilterDeletesTheShownRowAndOnceClearedShowsAllRowsAfterAnAdd()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				string bank = Account(f, "Bank");
				string rub = f.defaultCurrency, usd = Dollar(f);
				// Two exchanges of 90 of the default currency for 1 Dollar, on 2 and 12 April.
				// Each one's note is its own date text so the survivor can be told apart.
				foreach (string day in new string[] { "04.02.2024", "04.12.2024" })
					f.InsertValues("Exchange", "Account,MyDate,note,NumCurrencyIn,NumCurrencyOut,MoneyIn,MoneyOut",
						bank + ",'" + day + "','" + day + "'," + usd + "," + rub + ",1,90");
				int[] rows = new int[3];
				Ui.On<Exchange>(delegate(Exchange x)
				{
					object grid = Ui.Get<object>(x, "exchangeDataGrid");
					Ui.Click(x, "menuItem2");
					// Filtered from 5 April, only the 12 April row shows, so rows[0] = 1.
					rows[0] = Rows(grid);
					((DataGrid)grid).CurrentRowIndex = 0;
					// Row 0 of the filtered grid is the 12 April exchange, so that is the one
					// deleted.
					Ui.Click(x, "delCatButton");
					Ui.Click(x, "menuItem2");
					// The second filter clears the date, and the 2 April row that remains gives
					// rows[1] = 1.
					rows[1] = Rows(grid);
					Ui.Click(x, "addCatButton");
					// The add writes a 1 April exchange with an empty note, and the unfiltered
					// grid now shows 2.
					rows[2] = Rows(grid);
					Ui.Click(x, "menuItem1");
				});
				Ui.On<AccFilter>(delegate(AccFilter d)
				{
					d.fromCheckBox.Checked = true;
					d.dateFrom.Value = new DateTime(2024, 4, 5);
					Ui.Click(d, "menuItem1");
				});
				Ui.On<AccFilter>(delegate(AccFilter d) { d.fromCheckBox.Checked = false; Ui.Click(d, "menuItem1"); });
				Ui.On<AddExchange>(delegate(AddExchange d)
				{
					d.mydate.Value = new DateTime(2024, 4, 1);
					Pick(d.account, "Bank");
					Pick(d.curOut, "Рубль");
					d.moneyOut.Text = "90";
					Pick(d.curIn, "Dollar");
					d.moneyIn.Text = "1";
					Ui.Click(d, "menuItem1");
				});
				Ui.Click(f, "MoneyExMenuItem");
				Assert.Equal(new int[] { 1, 1, 2 }, rows);
				// Only the 2 April row has a non-empty note, which shows the deleted row was the
				// one on 12 April.
				Assert.Equal("04.02.2024", f.SelectSQL("select note from Exchange where note<>''"));
			});
		}

		[Fact]
		public void RatesOfAllOtherCurrenciesAreAddedChangedAndDeletedForADate()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				string usd = Dollar(f);
				AddCur(f, "Евро", "Euro");
				int[] rows = new int[2];
				Ui.On<Rate>(delegate(Rate r)
				{
					Ui.Click(r, "addCatButton");
					// One save writes a rate for both Dollar and Euro, yet the table shows one row
					// for the date, so rows[0] = 1.
					rows[0] = r.ds_rate.Tables[0].Rows.Count;
					Ui.Click(r, "changeCatButton");
					Ui.Click(r, "delCatButton");
					rows[1] = r.ds_rate.Tables[0].Rows.Count;
					Ui.Click(r, "menuItem1");
				});
				Ui.On<AddRate>(delegate(AddRate d)
				{
					Ui.Get<DateTimePicker>(d, "mydate").Value = new DateTime(2024, 5, 6);
					TextBox[] rates = Ui.Get<TextBox[]>(d, "rates");
					// One box per currency other than the default, so Dollar and Euro give two.
					Assert.Equal(2, rates.Length);
					rates[0].Text = "90";
					rates[1].Text = "100";
					Ui.Click(d, "menuItem1");
				});
				Ui.On<AddRate>(delegate(AddRate d)
				{
					TextBox[] rates = Ui.Get<TextBox[]>(d, "rates");
					// Stored rates come back with four decimals.
					Assert.Equal("90.0000", rates[0].Text);
					rates[1].Text = "101.5";
					// Moving the date while changing takes both rates to 7 May. Deleting that date
					// then removes both, which leaves the Rate table empty.
					Ui.Get<DateTimePicker>(d, "mydate").Value = new DateTime(2024, 5, 7);
					Ui.Click(d, "menuItem1");
				});
				Ui.Click(f, "RateMenuItem");
				Assert.Equal(new int[] { 1, 0 }, rows);
				Assert.Equal("0", f.SelectSQL("select count(*) from Rate").ToString());
			});
		}

		[Fact]
		public void ChangedRatesMoveToTheNewDateAndAWrongRateIsRefused()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				string usd = Dollar(f);
				// The empty second argument opens the form for a new date.
				AddRate d = new AddRate(f, "");
				Ui.Get<DateTimePicker>(d, "mydate").Value = new DateTime(2024, 5, 6);
				TextBox[] rates = Ui.Get<TextBox[]>(d, "rates");
				// An empty text, a non-number and zero are each refused with RateIncorrect, so
				// nothing is saved until 90.
				foreach (string wrong in new string[] { "", "x", "0" })
				{
					rates[0].Text = wrong;
					Ui.Click(d, "menuItem1");
				}
				Assert.Equal(3, Ui.Messages.FindAll(delegate(string m) { return m == Homebuh.Properties.Resources.RateIncorrect; }).Count);
				rates[0].Text = "90";
				Ui.Click(d, "menuItem1");

				// Passing the stored date opens that date's rates for changing.
				d = new AddRate(f, new DateTime(2024, 5, 6).ToString());
				Ui.Get<TextBox[]>(d, "rates")[0].Text = "91";
				Ui.Get<DateTimePicker>(d, "mydate").Value = new DateTime(2024, 5, 8);
				// In this mode a date change keeps the typed rate instead of loading one for the
				// new date.
				Assert.Equal("91", Ui.Get<TextBox[]>(d, "rates")[0].Text);
				Ui.Click(d, "menuItem1");
				// One row remains, now dated 8 May with 91, so the rate was moved rather than
				// copied.
				Assert.Equal("1", f.SelectSQL("select count(*) from Rate").ToString());
				Assert.Equal(91.0, Convert.ToDouble(f.SelectSQL("select rate from Rate where mycurrency=" + usd + " and mydate='05.08.2024'")));
			});
		}

		[Fact]
		public void ANewDateShowsItsOwnRateElseTheLatestEarlierOneInRed()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				string usd = Dollar(f);
				// Dollar rates for 10, 20 and 30 January, with dates month first.
				f.ExecSQL("insert into rate (rate,mydate,mycurrency) values (90,'01.10.2024'," + usd + ")");
				f.ExecSQL("insert into rate (rate,mydate,mycurrency) values (92,'01.20.2024'," + usd + ")");
				f.ExecSQL("insert into rate (rate,mydate,mycurrency) values (95,'01.30.2024'," + usd + ")");
				AddRate d = new AddRate(f, "");
				DateTimePicker date = Ui.Get<DateTimePicker>(d, "mydate");
				TextBox rate = Ui.Get<TextBox[]>(d, "rates")[0];
				date.Value = new DateTime(2024, 1, 25);
				// 25 January has no rate of its own, so the latest earlier one, from 20 January at
				// 92, is shown in red. The later rate of 95 is ignored.
				Assert.Equal("92.0000", rate.Text);
				Assert.Equal(Color.Red, rate.ForeColor);
				date.Value = new DateTime(2024, 1, 20);
				Assert.Equal("92.0000", rate.Text);
				// An exact date match shows its own rate in the normal colour.
				Assert.NotEqual(Color.Red, rate.ForeColor);
				date.Value = new DateTime(2024, 1, 5);
				// Nothing is dated before 5 January, so the box is left empty.
				Assert.Equal("", rate.Text);
			});
		}

		[Fact]
		public void ACurrencyWithNoPositionNumberIsChanged()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				f.ExecSQL("update Currency set NumCurrencyUser=null");
				// The cache is refilled so that the Currency form sees the nulled position number.
				f.ds_currency.Clear();
				f.da_currency.Fill(f.ds_currency, "Currency");
				Ui.On<Currency>(delegate(Currency c) { Ui.Click(c, "changeCatButton"); Ui.Click(c, "menuItem2"); });
				Ui.On<AddCurrency>(delegate(AddCurrency a)
				{
					a.NameFull.Text = "Rouble";
					Ui.Click(a, "menuItem1");
				});
				Ui.Click(f, "CurrMenuItem");
				Assert.Equal("Rouble", f.SelectSQL("select NameFull from Currency").ToString());
				// The start database holds one currency here, so these unfiltered selects read it.
				// Saving the change gives it position 1.
				Assert.Equal("1", f.SelectSQL("select NumCurrencyUser from Currency").ToString());
			});
		}

		[Fact]
		public void CurrencyIsAddedFromTheWorldListMadeDefaultChangedAndDeleted()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				string rub = f.defaultCurrency;
				Ui.On<Currency>(delegate(Currency c)
				{
					Ui.Click(c, "addCatButton");
					DataGridTableStyle style = Ui.Get<DataGridTableStyle>(c, "dataGridTableStyle1");
					// The default flag is drawn as a custom check box column.
					Assert.IsType<DataGridCustomColumns.DataGridCustomCheckBoxColumn>(style.GridColumnStyles["CurDefault"]);
					// Row 1 is the currency just added, and it is changed. Row 0, the old default,
					// is deleted after that.
					Ui.Get<DataGrid>(c, "CurrencyDataGrid").CurrentRowIndex = 1;
					Ui.Click(c, "changeCatButton");
					Ui.Get<DataGrid>(c, "CurrencyDataGrid").CurrentRowIndex = 0;
					Ui.Click(c, "delCatButton");
					Ui.Click(c, "menuItem2");
				});
				Ui.On<AddCurrency>(delegate(AddCurrency a)
				{
					// Empty short names are refused with NotNullValue, and the form stays open for
					// the second save.
					Assert.NotEqual("", a.NameShort.Text);
					Pick(a.cuListComboBox, "Евро");
					Assert.Equal("Евро", a.NameFull.Text);
					Assert.Equal("EUR", a.ValId.Text);
					a.NameShort.Text = "";
					Ui.Click(a, "menuItem1");
					a.NameShort.Text = "EUR";
					a.makeDefault.Checked = true;
					// The rate box is hidden once the currency is made the default.
					Assert.False(a.rate.Visible);
					Ui.Click(a, "menuItem1");
				});
				Ui.On<AddCurrency>(delegate(AddCurrency a)
				{
					Assert.True(a.makeDefault.Checked);
					// A default currency opens with the default box checked and locked.
					Assert.False(a.makeDefault.Enabled);
					Assert.Equal("EUR", a.NameShort.Text);
					a.NameFull.Text = "Euro";
					Ui.Click(a, "menuItem1");
				});
				Ui.Click(f, "CurrMenuItem");
				Assert.Equal(Homebuh.Properties.Resources.NotNullValue, Ui.Messages[0]);
				DataRow[] left = f.ds_currency.Tables[0].Select();
				Assert.Single(left);
				Assert.Equal("Euro", left[0]["NameFull"]);
				Assert.True(Convert.ToBoolean(left[0]["CurDefault"]));
				Assert.Equal(left[0]["Cikl"].ToString(), f.defaultCurrency);
				// The old default can be deleted because Euro has become the default. The
				// program's defaultCurrency follows Euro's key.
				Assert.NotEqual(rub, f.defaultCurrency);
			});
		}
	}
}
