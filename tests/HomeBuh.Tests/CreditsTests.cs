using System;
using System.Data;
using System.Windows.Forms;
using Homebuh;
using Xunit;

namespace HomeBuh.Tests
{
	public class CreditsTests
	{
		/// <summary>An account with a start balance of 1000 in the default currency, as AddNewAcc stores it.</summary>
		static string Account(MainForm f, string name)
		{
			string acc = f.InsertValues("Accounts", "Account,Note,Name", "'" + name + "',''," + f.currentUser);
			f.InsertValues("StartBalans", "AccountSb,NumCurrency,StartBalans,MyDate", acc + "," + f.defaultCurrency + ",1000,'01.01.2024'");
			f.refreshAccounts(acc, f.defaultCurrency);
			f.refreshAccountsDetail(acc, "01.01.2024", f.defaultCurrency);
			return acc;
		}

		static string Person(MainForm f, string type, string fio)
		{
			return f.InsertValues(type + "List", "[name],FIO", "'" + f.currentUser + "','" + fio + "'");
		}

		static double Balance(MainForm f, string acc)
		{
			return Convert.ToDouble(f.ds_accounts.Tables["Accounts"].Select("Cikl=" + acc)[0]["dif" + f.defaultCurrency]);
		}

		/// <summary>Fills the debt dialog; the repayments (date, sum) are entered in CreditorsBack.</summary>
		static void FillDebt(AddCreditor a, string acc, string person, DateTime date, string money, params object[] repayments)
		{
			a.account.SelectedValue = acc;
			a.credListComboBox.SelectedValue = person;
			a.mydate.Value = date;
			a.money.Text = money;
			a.note.Text = "note";
			if (repayments.Length > 0)
			{
				Ui.On<CreditorsBack>(delegate(CreditorsBack b)
				{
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
		}

		[Fact]
		public void LendMoneyWithRepayments()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				string acc = Account(f, "Cash");
				string bob = Person(f, "Debtors", "Bob");
				Ui.On<Credits>(delegate(Credits c)
				{
					Ui.On<AddCreditor>(delegate(AddCreditor a)
					{
						FillDebt(a, acc, bob, new DateTime(2024, 3, 1), "300", new DateTime(2024, 4, 1), "100", new DateTime(2024, 5, 1), "50");
						Assert.Equal(150, Convert.ToDouble(a.total.Text));
						Ui.Click(a, "menuItem1");
					});
					Ui.Click(c, "addCatButton");
					DataRow row = c.ds_debtors.Tables[0].Rows[0];
					Assert.Equal(2, c.ds_debtors.Tables[0].Rows.Count);
					Assert.Equal("Bob", row["FIO"]);
					Assert.Equal(300, Convert.ToDouble(row["Money"]));
					Assert.Equal(150, Convert.ToDouble(row["ms"]));
					Assert.Equal(150, Convert.ToDouble(row["Total"]));
					Ui.Click(c, "menuItem2");
				});
				Ui.Click(f, "DebtMenuItem");
				Assert.Equal("2", f.SelectSQL("select count(*) from DebtorsBack"));
				Assert.Equal(1000 - 300 + 150, Balance(f, acc));
			});
		}
	}
}
