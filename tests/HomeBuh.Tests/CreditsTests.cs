/*
 * Tests debts and credits: money lent or borrowed against an account, its repayments, percent and
 * pay table, and the list filters. Each test inserts an account with a start balance of 1000 and a
 * person directly, then opens the Credits list. Tab 0, debts, is opened through DebtMenuItem, and
 * tab 1, credits, through the menu item with the text "Credits". The dialogs nest from Credits to
 * AddCreditor to CreditorsBack or PayTable, so the code for an inner dialog is passed to Ui.On
 * inside the outer dialog's code, before the click that opens it. Results are checked in the
 * list's data set, in DebtorsBack and in the account's balance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Homebuh;
using Homebuh.Properties;
using Xunit;

namespace HomeBuh.Tests
{
	public class CreditsTests
	{
		static readonly DateTime March = new DateTime(2024, 3, 1);

		/// <summary>An account with a start balance of 1000 in the default currency, stored as AddNewAcc stores it.</summary>
		static string Account(MainForm f, string name)
		{
			// The account belongs to currentUser. Its balance of 1000 in the default currency is
			// dated 01.01.2024.
			string acc = f.InsertValues("Accounts", "Account,Note,Name", "'" + name + "',''," + f.currentUser);
			f.InsertValues("StartBalans", "AccountSb,NumCurrency,StartBalans,MyDate", acc + "," + f.defaultCurrency + ",1000,'01.01.2024'");
			// Both refresh calls are needed because the rows were inserted directly, bypassing the
			// dialog.
			f.refreshAccounts(acc, f.defaultCurrency);
			f.refreshAccountsDetail(acc, "01.01.2024", f.defaultCurrency);
			return acc;
		}

		static string Person(MainForm f, string type, string fio)
		{
			// type is "Debtors" or "Creditors", which selects DebtorsList or CreditorsList. The
			// new key is returned as text.
			return f.InsertValues(type + "List", "[name],FIO", "'" + f.currentUser + "','" + fio + "'");
		}

		static double Balance(MainForm f, string acc)
		{
			// The accounts data is reloaded first, so the balance includes what the Credits
			// dialogs changed. It is the dif column of the default currency.
			f.RefreshAccounts();
			return Convert.ToDouble(f.ds_accounts.Tables["Accounts"].Select("Cikl=" + acc)[0]["dif" + f.defaultCurrency]);
		}

		static double Num(object o)
		{
			// Sums are rounded to two decimals so that results like 0.1 + 0.2 compare equal to the
			// expected amounts.
			return Math.Round(Convert.ToDouble(o), 2);
		}

		/// <summary>Enters repayments (date, sum, ...) in the CreditorsBack dialog opened by the debt dialog.</summary>
		static void Repay(AddCreditor a, Action<CreditorsBack> more, params object[] repayments)
		{
			Ui.On<CreditorsBack>(delegate(CreditorsBack b)
			{
				// more runs before the new repayments are entered, so its checks see only the rows
				// already stored.
				if (more != null) more(b);
				// The repayments come in pairs of date and amount text, each added with
				// addCatButton. menuItem1 then closes the dialog.
				for (int i = 0; i < repayments.Length; i += 2)
				{
					b.mydate.Value = (DateTime)repayments[i];
					b.money.Text = (string)repayments[i + 1];
					Ui.Click(b, "addCatButton");
				}
				Ui.Click(b, "menuItem1");
			});
			Ui.Click(a, "backButton");
		}

		/// <summary>Adds a debt (tab 0) or credit (tab 1) through the list's add button.</summary>
		static void Add(Credits c, int tab, string acc, string person, DateTime date, string money, Action<AddCreditor> more, params object[] repayments)
		{
			Ui.On<AddCreditor>(delegate(AddCreditor a)
			{
				// The keys are converted to int for the combo boxes, since InsertValues returned
				// them as text.
				a.account.SelectedValue = Convert.ToInt32(acc);
				a.credListComboBox.SelectedValue = Convert.ToInt32(person);
				a.mydate.Value = date;
				a.money.Text = money;
				a.note.Text = "note";
				if (more != null) more(a);
				if (repayments.Length > 0) Repay(a, null, repayments);
				Ui.Click(a, "menuItem1");
			});
			Ui.Click(c, tab == 0 ? "addCatButton" : "button3");
		}

		static void OpenCredits(MainForm f, int tab, Action<Credits> act)
		{
			Ui.On<Credits>(delegate(Credits c)
			{
				act(c);
				Ui.Click(c, "menuItem2");
			});
			if (tab == 0)
			{
				Ui.Click(f, "DebtMenuItem");
				return;
			}
			// The credits item is found by its text. If no item matches, nothing is clicked and
			// act never runs.
			foreach (MenuItem m in f.Menu.MenuItems[0].MenuItems)
				if (m.Text == "Credits") m.PerformClick();
		}

		static List<string> Names(DataTable t)
		{
			List<string> l = new List<string>();
			foreach (DataRow r in t.Rows)
				if (r["Cikl"] != DBNull.Value) l.Add(r["FIO"].ToString());
			return l;
		}

		[Fact]
		public void LendMoneyWithRepayments()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				string acc = Account(f, "Cash");
				string bob = Person(f, "Debtors", "Bob");
				OpenCredits(f, 0, delegate(Credits c)
				{
					Add(c, 0, acc, bob, March, "300", delegate(AddCreditor a) { Assert.Equal("Debt", a.Text); }, March.AddMonths(1), "100", March.AddMonths(2), "50");
					DataTable t = c.ds_debtors.Tables[0];
					// The table has the debt plus the totals row. ms is the 100 + 50 repaid, and
					// Total is the 300 - 150 still owed.
					Assert.Equal(2, t.Rows.Count);
					Assert.Equal("Bob", t.Rows[0]["FIO"]);
					Assert.Equal(300, Num(t.Rows[0]["Money"]));
					Assert.Equal(150, Num(t.Rows[0]["ms"]));
					Assert.Equal(150, Num(t.Rows[0]["Total"]));
				});
				// Both repayments are stored in DebtorsBack with an empty note.
				Assert.Equal("2", f.SelectSQL("select count(*) from DebtorsBack where note=''").ToString());
				// Lending takes 300 from the account and the repayments bring back 150: 1000 - 300
				// + 150 = 850.
				Assert.Equal(1000 - 300 + 150, Balance(f, acc));
				DataTable days = Ui.Get<DataSet>(f, "ds_accountsdetail").Tables[0];
				// The loan shows as money out on its day, and the first repayment as money in a
				// month later.
				Assert.Equal(300, Num(days.Select("MyDate=#" + March.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "#")[0]["ex"]));
				Assert.Equal(100, Num(days.Select("MyDate=#" + March.AddMonths(1).ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "#")[0]["_in"]));
			});
		}

		[Fact]
		public void BorrowMoneyThenChangeAndCloseTheCredit()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				string acc = Account(f, "Cash");
				string card = Account(f, "Card");
				string bank = Person(f, "Creditors", "Bank");
				OpenCredits(f, 1, delegate(Credits c)
				{
					// 2000 at a simple 5 % is 2100 owed; 500 repaid leaves 1600.
					Add(c, 1, acc, bank, March, "2000", delegate(AddCreditor a)
					{
						Assert.Equal(Resources.CreditFormTitle, a.Text);
						a.percent.Text = "5";
					}, March.AddMonths(1), "500");
					DataRow row = c.ds_creditors.Tables[0].Rows[0];
					Assert.Equal(1600, Num(row["Total"]));
					Assert.False(Convert.ToBoolean(row["DebtStatus"]));
					Ui.On<AddCreditor>(delegate(AddCreditor a)
					{
						// The dialog's total field shows the 500 already repaid.
						Assert.Equal(500, Num(a.total.Text));
						a.account.SelectedValue = Convert.ToInt32(card);
						a.money.Text = "3000";
						a.state.Checked = true;
						Ui.Click(a, "menuItem1");
					});
					Ui.Click(c, "button2");
					row = c.ds_creditors.Tables[0].Rows[0];
					Assert.Equal(3000, Num(row["Money"]));
					// The changed credit is 3000 at 5 %, so 3150 is owed. Less the 500 repaid,
					// 2650 remains.
					Assert.Equal(3150 - 500, Num(row["Total"]));
					Assert.True(Convert.ToBoolean(row["DebtStatus"]));
					// Closing the credit sets its close date to today.
					Assert.Equal(DateTime.Today, Convert.ToDateTime(row["DateClose"]));
				});
				// The credit moved to Card with its repayment.
				Assert.Equal(1000, Balance(f, acc));
				// The card gets the borrowed 3000 and pays out the 500 repayment: 1000 + 3000 -
				// 500 = 3500.
				Assert.Equal(1000 + 3000 - 500, Balance(f, card));
				DataTable days = Ui.Get<DataSet>(f, "ds_accountsdetail").Tables[0];
				string april = "MyDate=#" + March.AddMonths(1).ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "# and cikl=";
				Assert.Empty(days.Select(april + acc));
				Assert.Equal(500, Num(days.Select(april + card)[0]["ex"]));
			});
		}

		[Fact]
		public void RepaymentsAreChangedDeletedAndAddedWithTheRemainingSum()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				string acc = Account(f, "Cash");
				string bob = Person(f, "Debtors", "Bob");
				OpenCredits(f, 0, delegate(Credits c)
				{
					Add(c, 0, acc, bob, March, "300", null, March.AddMonths(1), "100", March.AddMonths(2), "50");
					Ui.On<AddCreditor>(delegate(AddCreditor a)
					{
						Repay(a, delegate(CreditorsBack b)
						{
							DataTable t = b.ds_creditorsback.Tables[0];
							// The table holds the two repayments plus a totals row of 150.
							Assert.Equal(3, t.Rows.Count);
							Assert.Equal(150, Num(t.Rows[2]["Money"]));
							SizableColumnHeaderDataGrid grid = Ui.Get<SizableColumnHeaderDataGrid>(b, "creditorsbackDataGrid");
							grid.CurrentRowIndex = 0;
							// Choosing row 0 loads its amount of 100 into the edit box, which is
							// then changed to 80.
							Assert.Equal(100, Num(b.money.Text));
							b.money.Text = "80";
							Ui.Click(b, "changeCatButton");
							grid.CurrentRowIndex = 1;
							// Row 1, the 50, is deleted. The warning is the first message, and the
							// row is kept in b.deleted.
							Ui.Click(b, "delCatButton");
							Assert.Equal(Resources.DelWarning2, Ui.Messages[0]);
							Assert.Single(b.deleted);
							// The totals row now holds only the changed 80.
							Assert.Equal(80, Num(t.Rows[t.Rows.Count - 1]["Money"]));
						}, March.AddMonths(3), "30");
						// With the new 30 the repaid total is 80 + 30 = 110. The debt then has 300
						// - 110 = 190 left.
						Assert.Equal(110, Num(a.total.Text));
						Ui.Click(a, "menuItem1");
					});
					Ui.Click(c, "changeCatButton");
					Assert.Equal(110, Num(c.ds_debtors.Tables[0].Rows[0]["ms"]));
					Assert.Equal(190, Num(c.ds_debtors.Tables[0].Rows[0]["Total"]));
				});
				Assert.Equal("1", f.SelectSQL("select count(*) from DebtorsBack where money=80").ToString());
				Assert.Equal(110, Num(f.SelectSQL("select sum(money) from DebtorsBack")));
				// The balance is 1000 - 300 + 110 = 810.
				Assert.Equal(1000 - 300 + 110, Balance(f, acc));
			});
		}

		[Fact]
		public void DeleteADebtWithItsRepayments()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				string acc = Account(f, "Cash");
				string bob = Person(f, "Debtors", "Bob");
				OpenCredits(f, 0, delegate(Credits c)
				{
					Add(c, 0, acc, bob, March, "300", null, March.AddMonths(1), "100");
					Ui.Click(c, "delCatButton");
					// Only the totals row is left in the list.
					Assert.Single(c.ds_debtors.Tables[0].Rows);
				});
				// Deleting the debt also removes its repayment, and the account returns to its
				// start balance.
				Assert.Equal("0", f.SelectSQL("select count(*) from DebtorsBack").ToString());
				Assert.Equal(1000, Balance(f, acc));
			});
		}

		[Fact]
		public void FilterByDatesAccountPersonAndStatus()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				string cash = Account(f, "Cash");
				string bank = Account(f, "Bank");
				string bob = Person(f, "Debtors", "Bob");
				string ann = Person(f, "Debtors", "Ann");
				OpenCredits(f, 0, delegate(Credits c)
				{
					// Bob's debt has no repayments and must still be listed.
					Add(c, 0, cash, bob, March, "300", null);
					// Ann's debt is on the other account, dated three months later, and closed, so
					// each filter below separates the two debts.
					Add(c, 0, bank, ann, March.AddMonths(3), "200", delegate(AddCreditor a) { a.state.Checked = true; }, March.AddMonths(4), "200");
					Assert.Equal(new[] { "Ann", "Bob" }, Names(c.ds_debtors.Tables[0]));
					Action<Action<CreditFilter>, string[]> filter = delegate(Action<CreditFilter> set, string[] expected)
					{
						Ui.On<CreditFilter>(delegate(CreditFilter flt)
						{
							// All four filter boxes are unchecked first, so each call applies only
							// what set turns on.
							flt.fromCheckBox.Checked = flt.accCheckBox.Checked = flt.credCheckBox.Checked = flt.statCheckBox.Checked = false;
							set(flt);
							Ui.Click(flt, "menuItem1");
						});
						Ui.Click(c, "menuItem1");
						Assert.Equal(expected, Names(c.ds_debtors.Tables[0]));
					};
					// A from date of April drops Bob's March debt.
					filter(delegate(CreditFilter flt) { flt.fromCheckBox.Checked = true; flt.dateFrom.Value = March.AddMonths(1); }, new[] { "Ann" });
					filter(delegate(CreditFilter flt)
					{
						// On the debts tab the person box is labelled Debtor.
						Assert.Equal(Resources.Debtor, flt.credCheckBox.Text);
						flt.accCheckBox.Checked = true;
						flt.accListComboBox.SelectedValue = Convert.ToInt32(cash);
					}, new[] { "Bob" });
					filter(delegate(CreditFilter flt) { flt.credCheckBox.Checked = true; flt.credListComboBox.SelectedValue = Convert.ToInt32(ann); }, new[] { "Ann" });
					// Status index 0 keeps the open debt (Bob) and index 1 the closed one (Ann).
					// With no box checked, both are listed.
					filter(delegate(CreditFilter flt) { flt.statCheckBox.Checked = true; flt.statListComboBox.SelectedIndex = 0; }, new[] { "Bob" });
					filter(delegate(CreditFilter flt) { flt.statCheckBox.Checked = true; flt.statListComboBox.SelectedIndex = 1; }, new[] { "Ann" });
					filter(delegate(CreditFilter flt) { }, new[] { "Ann", "Bob" });
				});
			});
		}

		[Fact]
		public void WrongAmountRatePercentAndPeriodAreRefused()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				string acc = Account(f, "Cash");
				string bob = Person(f, "Debtors", "Bob");
				OpenCredits(f, 0, delegate(Credits c)
				{
					Ui.On<AddCreditor>(delegate(AddCreditor a)
					{
						// The refusals come in order: an amount that is not a number, a rate that
						// is not a number, a percent of 0, and a period of 0. In the repayment
						// dialog, a negative amount and a zero rate are refused.
						a.money.Text = "abc";
						Ui.Click(a, "menuItem1");
						a.money.Text = "100";
						a.rate.Text = "x";
						Ui.Click(a, "menuItem1");
						a.rate.Text = "1";
						a.percentStrComboBox.SelectedIndex = 1;
						a.percent.Text = "0";
						Ui.Click(a, "menuItem1");
						a.percent.Text = "5";
						a.percentPeriod.Text = "0";
						Ui.Click(a, "menuItem1");
						Repay(a, delegate(CreditorsBack b)
						{
							b.money.Text = "-5";
							Ui.Click(b, "addCatButton");
							b.money.Text = "5";
							b.rate.Text = "0";
							Ui.Click(b, "addCatButton");
							Assert.Single(b.ds_creditorsback.Tables[0].Rows); // the totals row
						});
						// menuItem2 leaves without saving, so no Debtors row is written.
						Ui.Click(a, "menuItem2");
					});
					Ui.Click(c, "addCatButton");
				});
				Assert.Equal(new[] { Resources.MoneyIncorrect, Resources.RateIncorrect, Resources.PercentIncorrect, Resources.kredPeriodBad, Resources.MoneyIncorrect, Resources.RateIncorrect }, Ui.Messages);
				Assert.Equal("0", f.SelectSQL("select count(*) from Debtors").ToString());
			});
		}

		[Fact]
		public void CompoundPercentIsOwedAsThePaymentTableSays()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				string acc = Account(f, "Cash");
				string bank = Person(f, "Creditors", "Bank");
				OpenCredits(f, 1, delegate(Credits c)
				{
					// 1200 at 12 % a year over 1 year: equal principal parts give 1200*0.01*13/2 = 78
					// interest, equal payments (annuity, 106.62 a month) about 79.42.
					foreach (bool annuity in new[] { false, true })
					{
						// The second credit is dated a month later, and the second pass expects
						// its total in row 0.
						Add(c, 1, acc, bank, annuity ? March.AddMonths(1) : March, "1200", delegate(AddCreditor a)
						{
							a.percentStrComboBox.SelectedIndex = 1;
							a.percent.Text = "12";
							a.percentPeriod.Text = "1";
							a.percentPeriodStrComboBox.SelectedIndex = 1;
							a.samepart.Checked = annuity;
							Ui.On<PayTable>(delegate(PayTable p)
							{
								DataTable t = ((DataTable)p.payTableDataGrid.DataSource);
								// The pay table has twelve monthly rows, with the rest 0 after the
								// last one, plus a totals row.
								Assert.Equal(13, t.Rows.Count);
								// With equal principal parts, the first payment is 100 + 1 % of
								// 1200 = 112. The annuity payment is 106.62.
								Assert.Equal(annuity ? 106.62 : 112, Num(t.Rows[0]["Sum"]));
								Assert.Equal(0, Num(t.Rows[11]["Rest"]));
								Assert.Equal(annuity ? 79.42 : 78, Num(t.Rows[12]["Percent"]));
								Assert.Equal(1200, Num(t.Rows[12]["Dolg"]));
								Ui.Click(p, "menuItem1");
							});
							Ui.Click(a, "button3");
						});
						// The total owed is 1200 plus the interest from the pay table.
						Assert.Equal(annuity ? 1279.42 : 1278, Num(c.ds_creditors.Tables[0].Rows[0]["Total"]));
					}
				});
			});
		}
	}
}
