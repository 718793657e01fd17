/*
 * Checks the expense and income lists of the program: adding, changing and deleting entries
 * through AddExpenses, the balances in AccountsTemp and AccountsDetailTemp, rates for another
 * currency, the filter dialog with the top-100 and last-month settings, and the calculator. Setup
 * writes an account, categories, a unit and a subcategory straight into the database with
 * InsertValues. The tests then open a list from the main menu and answer its dialogs through
 * queued Ui handlers. In the lists checked here the last row holds the total, so n entries make
 * n+1 rows.
 */
using System;
using System.Data;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using Homebuh;
using Xunit;

namespace HomeBuh.Tests
{
	public class OperationsTests
	{
		/// <summary>
		/// Read once per run; amounts typed into the dialogs and text read back from them are built
		/// with it, so the tests hold in any culture.
		/// </summary>
		private static readonly string sep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

		/// <summary>
		/// An account, and a category with its unnamed row (as CategoryEx adds it) and a subcategory
		/// (remembering unit "kg") of the kind.
		/// </summary>
		private static string[] Setup(MainForm f, string kind)
		{
			// Returns the keys in the order account, category, subcategory, unit, which the tests
			// index as s[0] to s[3]. Only Bread gets a unit, which the add dialog fills in when
			// Bread is chosen.
			string acc = f.InsertValues("Accounts", "Account,Name", "'Cash'," + f.currentUser);
			string cat = f.InsertValues("Category" + kind, "Name,Category", f.currentUser + ",'Food'");
			f.InsertValues("Subcategory" + kind, "Category,Subcategory", cat + ",''");
			string unit = f.InsertValues("Units", "Name,Unit", f.currentUser + ",'kg'");
			string sub = f.InsertValues("Subcategory" + kind, "Category,Subcategory,Unit", cat + ",'Bread'," + unit);
			return new string[] { acc, cat, sub, unit };
		}

		private static double Balance(MainForm f, string column, string acc)
		{
			// Reads one column (Expenses or Incomes) of the account's row in AccountsTemp and
			// converts the scalar to double.
			return Convert.ToDouble(f.SelectSQL("select " + column + " from AccountsTemp where Account=" + acc));
		}

		private static DataTable Rows(Expenses l)
		{
			return l.ds_operations.Tables[0];
		}

		[Fact]
		public void ExpenseIsAddedWithAnotherThenChangedAndDeleted()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				string[] s = Setup(f, "Expenses");
				Ui.On<Expenses>(delegate(Expenses l)
				{
					Ui.On<AddExpenses>(delegate(AddExpenses d)
					{
						d.mydate.Value = new DateTime(2024, 3, 5);
						d.category.SelectedValue = Convert.ToInt32(s[1]);
						d.subcategory.SelectedValue = Convert.ToInt32(s[2]);
						// Choosing Bread fills in the unit remembered for it in Setup.
						Assert.Equal(s[3], d.unit.SelectedValue.ToString());
						d.checkBox1.Checked = true;
						d.quantity.Text = "2" + sep + "00";
						d.money.Text = "12" + sep + "50";
						d.discount.Text = "10";
						// menuItem2 saves and opens a fresh AddExpenses, answered by the next
						// handler; that dialog keeps the account and date but clears the amount
						// and subcategory.
						Ui.Click(d, "menuItem2");
					});
					Ui.On<AddExpenses>(delegate(AddExpenses d)
					{
						Assert.Equal(s[0], d.account.SelectedValue.ToString());
						Assert.Equal(new DateTime(2024, 3, 5), d.mydate.Value.Date);
						Assert.Equal("", d.money.Text);
						Assert.Null(d.subcategory.SelectedValue);
						d.money.Text = "5";
						Ui.Click(d, "menuItem1");
						// Without a subcategory the save is refused with a message and the dialog
						// stays open, its DialogResult still None.
						Assert.Equal(Homebuh.Properties.Resources.SubcategoryIncorrect, Ui.Messages[Ui.Messages.Count - 1]);
						Assert.Equal(DialogResult.None, d.DialogResult);
						d.subcategory.SelectedValue = Convert.ToInt32(s[2]);
						d.money.Text = "5";
						Ui.Click(d, "menuItem1");
					});
					Ui.Click(l, "addCatButton");
					// price 12.50 x 2 less 10 % = 22.50, and 5
					Assert.Equal(3, Rows(l).Rows.Count);
					// Rows[2] is the total, 22.50 + 5 = 27.50, and the account's Expenses balance
					// matches it.
					Assert.Equal(27.5, Convert.ToDouble(Rows(l).Rows[2]["Money"]));
					Assert.Equal(27.5, Balance(f, "Expenses", s[0]));

					// The test does not fix the order of the two entries, so the row holding 5 is
					// found and made current before the change.
					Ui.Get<DataGrid>(l, "operationsDataGrid").CurrentRowIndex = Convert.ToDouble(Rows(l).Rows[0]["Money"]) == 5 ? 0 : 1;
					Ui.On<AddExpenses>(delegate(AddExpenses d)
					{
						Assert.Equal("5" + sep + "00", d.money.Text);
						d.money.Text = "7";
						d.mydate.Value = new DateTime(2024, 3, 6);
						Ui.Click(d, "menuItem1");
					});
					Ui.Click(l, "changeCatButton");
					// Raising 5 to 7 makes the balance 22.50 + 7 = 29.50, and the per-day detail
					// splits it by date; the SQL dates are MM.dd.yyyy literals.
					Assert.Equal(29.5, Balance(f, "Expenses", s[0]));
					Assert.Equal(7.0, Convert.ToDouble(f.SelectSQL("select Expenses from AccountsDetailTemp where datediff(day,MyDate,'03.06.2024')=0")));
					Assert.Equal(22.5, Convert.ToDouble(f.SelectSQL("select Expenses from AccountsDetailTemp where datediff(day,MyDate,'03.05.2024')=0")));

					Ui.Get<DataGrid>(l, "operationsDataGrid").CurrentRowIndex = 0;
					// The first delete is answered No and keeps every row; the second gets the
					// default Yes. With the earlier SubcategoryIncorrect, that makes three
					// messages.
					Ui.Answer(DialogResult.No);
					Ui.Click(l, "delCatButton");
					Assert.Equal(3, Rows(l).Rows.Count);
					Ui.Click(l, "delCatButton");
					Assert.Equal(3, Ui.Messages.Count);
					Assert.Equal(2, Rows(l).Rows.Count);
					// 22.50 left means row 0 was the 7 entry.
					Assert.Equal(22.5, Balance(f, "Expenses", s[0]));
					Ui.Click(l, "menuItem2");
				});
				Ui.Click(f, "ExpensesMenuItem");
				// the operations tab of the main window
				DataTable detail = Ui.Get<DataSet>(f, "ds_accountsdetail").Tables[0];
				Assert.Equal(22.5, Convert.ToDouble(detail.Rows[0]["ex"]));
			});
		}

		[Fact]
		public void IncomeInAnotherCurrencyTakesTheRateAndIsListedInThatCurrency()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				string[] s = Setup(f, "Incomes");
				// A second, non-default currency is added, and the main form's currency table is
				// refilled so the dialogs can offer it.
				string usd = f.InsertValues("Currency", "NameFull,NameShort,CurDefault", "'Dollar','$',0");
				f.ds_currency.Clear();
				f.da_currency.Fill(f.ds_currency, "Currency");
				// Mono leaves a combo bound to a refilled table without a selection: the user picks one
				Ui.Get<ComboBox>(f, "selcurrency").SelectedValue = Convert.ToInt32(f.defaultCurrency);
				// A rate of 90 dated before the entry date; the dialog should offer it.
				f.ExecSQL("insert into Rate (MyCurrency,MyDate,Rate) values (" + usd + ",'03.01.2024',90)");
				Ui.On<Incomes>(delegate(Incomes l)
				{
					Ui.On<AddExpenses>(delegate(AddExpenses d)
					{
						// The same AddExpenses dialog serves incomes, here with no discount field
						// and the income caption.
						Assert.False(d.discount.Visible);
						Assert.Equal(Homebuh.Properties.Resources.IncomesAddCaption, d.Text);
						d.currency.SelectedValue = Convert.ToInt32(usd);
						d.mydate.Value = new DateTime(2024, 3, 5);
						// the latest earlier rate is offered
						Assert.True(d.rate.Visible);
						Assert.Equal(90.0, double.Parse(d.rate.Text));
						// A rate of 0 is refused with RateIncorrect, the first message of the
						// test, and 91 is then accepted.
						d.rate.Text = "0";
						d.subcategory.SelectedValue = Convert.ToInt32(s[2]);
						d.money.Text = "100";
						Ui.Click(d, "menuItem1");
						Assert.Equal(Homebuh.Properties.Resources.RateIncorrect, Ui.Messages[0]);
						d.rate.Text = "91";
						Ui.Click(d, "menuItem1");
					});
					Ui.Click(l, "addCatButton");
					// Saving in dollars switches the list, and the main form's selectedCurrency,
					// to dollars.
					Assert.Equal(usd, f.selectedCurrency);
					Assert.Equal(2, Rows(l).Rows.Count);
					Assert.Equal(100.0, Convert.ToDouble(Rows(l).Rows[0]["Money"]));
					Assert.Equal(91.0, Convert.ToDouble(Rows(l).Rows[0]["Rate"]));
					// The typed rate 91 is stored with the entry and also as that day's row in the
					// Rate table.
					Assert.Equal(91.0, Convert.ToDouble(f.SelectSQL("select Rate from Rate where datediff(day,MyDate,'03.05.2024')=0")));
					Assert.Equal(100.0, Convert.ToDouble(f.SelectSQL("select Incomes from AccountsTemp where Account=" + s[0] + " and Currency=" + usd)));
					Ui.Get<ComboBox>(l, "selcurrency").SelectedValue = Convert.ToInt32(f.defaultCurrency);
					// Back on the default currency the dollar entry is not listed, leaving one
					// row.
					Assert.Equal(1, Rows(l).Rows.Count);
					Ui.Click(l, "menuItem2");
				});
				Ui.Click(f, "IncomesMenuItem");
				// Closing the list leaves the main form on the currency last chosen in it.
				Assert.Equal(f.defaultCurrency, f.selectedCurrency);
			});
		}

		[Fact]
		public void FilterAndSettingsNarrowTheList()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				string[] s = Setup(f, "Expenses");
				string acc2 = f.InsertValues("Accounts", "Account,Name", "'Bank'," + f.currentUser);
				string cat2 = f.InsertValues("CategoryExpenses", "Name,Category", f.currentUser + ",'Car'");
				string sub2 = f.InsertValues("SubcategoryExpenses", "Category,Subcategory", cat2 + ",'Fuel'");
				DateTime today = DateTime.Today;
				DateTime old = today.AddMonths(-2);
				// Each row is account, date, subcategory and amount: 1 two months back, 2 today,
				// and 4 today on Bank. Then 100 more copies of the 2 follow, 103 entries in all.
				string[] rows = {
					s[0] + ",'" + old.ToString("MM.dd.yyyy") + "'," + s[2] + ",1",
					s[0] + ",'" + today.ToString("MM.dd.yyyy") + "'," + s[2] + ",2",
					acc2 + ",'" + today.ToString("MM.dd.yyyy") + "'," + sub2 + ",4" };
				foreach (string r in rows)
					f.InsertValues("Expenses", "Account,MyDate,SubCategory,Money,NumCurrency", r + "," + f.defaultCurrency);
				for (int i = 0; i < 100; i++)
					f.InsertValues("Expenses", "Account,MyDate,SubCategory,Money,NumCurrency", rows[1] + "," + f.defaultCurrency);
				// With top100 off all 103 entries show, plus the total row: 104.
				f.top100 = false;
				Ui.On<Expenses>(delegate(Expenses l)
				{
					Assert.Equal(104, Rows(l).Rows.Count);
					Ui.On<ExpFilter>(delegate(ExpFilter x)
					{
						// From and to both on the old date leave only the 1, so Rows[1] is the
						// total, 1.0.
						x.fromCheckBox.Checked = true;
						x.dateFrom.Value = old;
						x.toCheckBox.Checked = true;
						x.dateTo.Value = old;
						Ui.Click(x, "menuItem1");
					});
					Ui.Click(l, "menuItem1");
					Assert.Equal(2, Rows(l).Rows.Count);
					Assert.Equal(1.0, Convert.ToDouble(Rows(l).Rows[1]["Money"]));
					Ui.On<ExpFilter>(delegate(ExpFilter x)
					{
						// From today, on the Bank account only, leaves just the 4.
						x.toCheckBox.Checked = false;
						x.dateFrom.Value = today;
						x.accCheckBox.Checked = true;
						x.accListComboBox.SelectedValue = Convert.ToInt32(acc2);
						Ui.Click(x, "menuItem1");
					});
					Ui.Click(l, "menuItem1");
					Assert.Equal(4.0, Convert.ToDouble(Rows(l).Rows[Rows(l).Rows.Count - 1]["Money"]));
					Ui.On<ExpFilter>(delegate(ExpFilter x)
					{
						x.fromCheckBox.Checked = false;
						x.accCheckBox.Checked = false;
						x.catCheckBox.Checked = true;
						x.catListComboBox.SelectedValue = Convert.ToInt32(s[1]);
						// only the subcategories of the chosen category, without the unnamed one
						Assert.Equal(1, x.subListComboBox.Items.Count);
						x.subCheckBox.Checked = true;
						// The subcategory combo's value is the name, not the key.
						x.subListComboBox.SelectedValue = "Bread";
						Ui.Click(x, "menuItem1");
					});
					Ui.Click(l, "menuItem1");
					// Food and Bread over all dates: 1 + 101 × 2 = 203.
					Assert.Equal(203.0, Convert.ToDouble(Rows(l).Rows[Rows(l).Rows.Count - 1]["Money"]));
					Ui.Click(l, "menuItem2");
				});
				Ui.Click(f, "ExpensesMenuItem");

				// top 100 and last month from the settings: 100 rows shown, the totals of all 102
				f.top100 = true;
				f.lastmonth = true;
				Ui.On<Expenses>(delegate(Expenses l)
				{
					// Last month drops the old 1. Of the 102 entries from today 100 show, and
					// Rows[100] totals them all: 101 × 2 + 4 = 206.
					Assert.Equal(101, Rows(l).Rows.Count);
					Assert.Equal(206.0, Convert.ToDouble(Rows(l).Rows[100]["Money"]));
					Ui.Click(l, "menuItem2");
				});
				Ui.Click(f, "ExpensesMenuItem");
			});
		}

		[Fact]
		public void CalculatorPutsTheResultIntoTheAmountAndWrongInputIsRefused()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				string[] s = Setup(f, "Expenses");
				Ui.On<Expenses>(delegate(Expenses l)
				{
					Ui.On<AddExpenses>(delegate(AddExpenses d)
					{
						// Empty and non-numeric amounts are refused with MoneyIncorrect, then a
						// missing category with CategoryIncorrect. The dialog stays open each
						// time, so the messages collect in order.
						d.money.Text = "";
						Ui.Click(d, "menuItem1");
						d.money.Text = "abc";
						Ui.Click(d, "menuItem1");
						d.category.SelectedIndex = -1;
						d.money.Text = "1";
						Ui.Click(d, "menuItem1");
						Assert.Equal(new string[] { Homebuh.Properties.Resources.MoneyIncorrect, Homebuh.Properties.Resources.MoneyIncorrect, Homebuh.Properties.Resources.CategoryIncorrect }, Ui.Messages.ToArray());
						Ui.On<Calc>(delegate(Calc c)
						{
							// pictureBox1 opens the calculator on the current amount; 12.5 × 3 − 1
							// = 36.5 comes back with two decimals.
							Assert.Equal("1", c.editBox.EditString);
							c.editBox.EditString = "12" + sep + "5*3-1";
							Ui.Click(c, "menuItem1");
						});
						Ui.Click(d, "pictureBox1");
						Assert.Equal("36" + sep + "50", d.money.Text);
						Ui.On<Calc>(delegate(Calc c)
						{
							// An unclosed bracket adds a fourth message and keeps the calculator
							// open; menuItem2 then cancels, so the amount stays 36.50.
							c.editBox.EditString = "2*(3";
							Ui.Click(c, "menuItem1");
							Assert.Equal(4, Ui.Messages.Count);
							Ui.Click(c, "menuItem2");
						});
						Ui.Click(d, "pictureBox1");
						Assert.Equal("36" + sep + "50", d.money.Text);
						// menuItem3 leaves without saving, so the list keeps only its single row.
						Ui.Click(d, "menuItem3");
					});
					Ui.Click(l, "addCatButton");
					Assert.Equal(1, Rows(l).Rows.Count);
					Ui.Click(l, "menuItem2");
				});
				Ui.Click(f, "ExpensesMenuItem");
			});
		}

		private static void Press(Calc c, string keys)
		{
			// For each character it clicks every calculator button whose Tag is that char, calling
			// the protected OnClick through reflection; a char with no button does nothing.
			foreach (char k in keys)
				foreach (GradientFilledButton b in Ui.Get<GradientFilledButton[]>(c, "buttons"))
					if ((char)b.Tag == k)
						typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(b, new object[] { EventArgs.Empty });
		}

		[Fact]
		public void CalculatorKeysPrecedenceAndErrors()
		{
			App.Run(delegate
			{
				// The calculator is built but never shown; its buttons work through clicks alone.
				Calc c = new Calc();
				Press(c, "1+2*(4-1)");
				Assert.Equal("1+2*(4-1)", c.editBox.EditString);
				Press(c, "=");
				// The product is taken before the sum: 1 + 2 × 3 = 7.
				Assert.Equal(7.0, c.calc.rez);
				Press(c, "<C-3.5/2=");
				// Whatever was entered before, the result is that of −3.5 / 2 = −1.75.
				Assert.Equal(-1.75, c.calc.rez);
				foreach (string e in new string[] { "8-2-1", "8/2/2*5", "2+3*4-6/3" })
				{
					c.calc.Parse(e);
					c.calc.DoEvaluate();
					// 8 − 2 − 1 must give 5, not 7, so subtraction goes left to right; 8 / 2 / 2 ×
					// 5 gives 10, and 2 + 3 × 4 − 6 / 3 gives 12.
					Assert.Equal(e == "2+3*4-6/3" ? 12.0 : 10.0 / (e == "8-2-1" ? 2 : 1), c.calc.rez);
				}
				foreach (string e in new string[] { "1/0", "2*", "(2", "2)", "", "1" + sep + sep + "2", "a" })
					Assert.ThrowsAny<Exception>(delegate { c.calc.Parse(e); c.calc.DoEvaluate(); });
				c.Dispose();
			});
		}
	}
}
