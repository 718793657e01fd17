/*
 * Runs the service commands of the main menu against a live database: backups made, restored and
 * deleted from the Options form, compaction, clearing a period or every user's data, stored
 * settings, and the about and buy items. Each test reads the data through SelectSQL afterwards,
 * failures included, to show the connection still works. The backup tests delete the BackUp folder
 * first so that file counts start from zero.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Homebuh;
using Microsoft.Win32;
using Xunit;

namespace HomeBuh.Tests
{
	public class ServiceTests
	{
		/// <summary>
		/// Folder under the program directory whose .bak files the backup tests count.
		/// </summary>
		static readonly string backups = Path.Combine(Program.AppDirectory, "BackUp");

		static string Account(MainForm f, string name)
		{
			// Returns the new account's key so expenses can be linked to it.
			return f.InsertValues("Accounts", "Account,Note,Name", "'" + name + "',''," + f.currentUser);
		}

		static void Expense(MainForm f, string account, string date)
		{
			// Each call adds its own Food category and an unnamed subcategory, then inserts an
			// expense of 1 × 10 in the default currency through ExecSQL. Dates are month first.
			string cat = f.InsertValues("CategoryExpenses", "Category,Name", "'Food'," + f.currentUser);
			string sub = f.InsertValues("SubcategoryExpenses", "Category,Subcategory", cat + ",''");
			f.ExecSQL("insert into Expenses (Account,MyDate,Subcategory,Quantity,NumCurrency,Money) values (" +
				account + ",'" + date + "'," + sub + ",1," + f.defaultCurrency + ",10)");
		}

		[Fact]
		public void BackupThenRestoreBringsBackTheSavedRows()
		{
			App.Run(delegate
			{
				if (Directory.Exists(backups))
					Directory.Delete(backups, true);
				MainForm f = App.Start();
				Account(f, "Cash");
				// button1 makes a backup and menuItem1 closes Options, leaving one .bak file.
				Ui.On<Options>(delegate(Options o) { Ui.Click(o, "button1"); Ui.Click(o, "menuItem1"); });
				Ui.Click(f, "menuItem32");
				Assert.Single(Directory.GetFiles(backups, "*.bak"));
				Account(f, "Card");
				// Restoring the backup drops Card, which was added after it, from both the
				// database and the loaded accounts.
				Ui.On<Options>(delegate(Options o) { Ui.Click(o, "button2"); });
				Ui.Click(f, "menuItem32");
				Assert.Equal("1", f.SelectSQL("select count(*) from Accounts").ToString());
				Assert.Equal("Cash", f.ds_accounts.Tables[0].Rows[0]["Account"]);
				// button3 deletes the backup, so no file remains.
				Ui.On<Options>(delegate(Options o) { Ui.Click(o, "button3"); Ui.Click(o, "menuItem1"); });
				Ui.Click(f, "menuItem32");
				Assert.Empty(Directory.GetFiles(backups, "*.bak"));
			});
		}

		[Fact]
		public void FailedBackupAndRestoreKeepTheDatabaseAndTheConnection()
		{
			App.Run(delegate
			{
				if (Directory.Exists(backups))
					Directory.Delete(backups, true);
				MainForm f = App.Start();
				Account(f, "Cash");
				// a backup of the same second is there already
				Directory.CreateDirectory(backups);
				// Empty files are named in the backup format for now and the next two seconds, so
				// a backup made within that span finds its name taken; exactly one "already
				// exists" message follows.
				for (int i = 0; i < 3; i++)
					File.WriteAllText(Path.Combine(backups, DateTime.Now.AddSeconds(i).ToString("ddMMyy_HHmmss") + ".bak"), "");
				Ui.On<Options>(delegate(Options o)
				{
					Ui.Click(o, "button1");
					Assert.Equal("Cash", f.SelectSQL("select Account from Accounts").ToString());
					// the chosen backup is removed after the list was shown
					Directory.Delete(backups, true);
					// Restoring from a folder that has vanished throws, yet the data is still
					// readable afterwards.
					Assert.ThrowsAny<Exception>(delegate { Ui.Click(o, "button2"); });
					Ui.Click(o, "menuItem1");
				});
				Ui.Click(f, "menuItem32");
				Assert.Single(Ui.Messages.Where(m => m.Contains("already exists")));
				Assert.Equal("Cash", f.SelectSQL("select Account from Accounts").ToString());
			});
		}

		[Fact]
		public void CompactKeepsTheDataAndTheConnection()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				Account(f, "Cash");
				// a failed compaction (its temporary file is there) keeps the connection
				string tmp = Path.Combine(Program.AppDirectory, "homebuh.sdf.tmp");
				// The leftover temporary file makes the first compaction fail. The messages are
				// then cleared so that only the second run's PackOK is compared.
				File.WriteAllText(tmp, "");
				Ui.Click(f, "menuItem33");
				File.Delete(tmp);
				Assert.Equal("Cash", f.SelectSQL("select Account from Accounts").ToString());
				Ui.Messages.Clear();
				Ui.Click(f, "menuItem33");
				Assert.Equal(new[] { Homebuh.Properties.Resources.PackOK }, Ui.Messages);
				Assert.Equal("Cash", f.SelectSQL("select Account from Accounts").ToString());
				Assert.False(File.Exists(tmp));
			});
		}

		[Fact]
		public void ClearDeletesOnlyTheChosenPeriod()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				string acc = Account(f, "Cash");
				Expense(f, acc, "01.15.2025");
				Expense(f, acc, "03.15.2025");
				Ui.On<dbClear>(delegate(dbClear d)
				{
					Ui.Get<CheckBox>(d, "expenses").Checked = true;
					Ui.Get<CheckBox>(d, "fromCheckBox").Checked = true;
					Ui.Get<DateTimePicker>(d, "dateFrom").Value = new DateTime(2025, 3, 1);
					// The two confirmations are answered Yes and then No; only the expense dated
					// in March or later is removed.
					Ui.Answer(DialogResult.Yes, DialogResult.No);
					Ui.Click(d, "menuItem1");
				});
				Ui.Click(f, "menuItem34");
				Assert.Equal("2025-01-15", Convert.ToDateTime(f.SelectSQL("select MyDate from Expenses")).ToString("yyyy-MM-dd"));
				Assert.Equal("1", f.SelectSQL("select count(*) from Expenses").ToString());
			});
		}

		[Fact]
		public void ClearForAllUsersAsksTheOtherUsersPassword()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				// A second user with a password owns the only expense. The users set is reloaded
				// so the clear form can include that user.
				string other = f.InsertValues("Users", "[name],Password,PassExists", "'Bob','secret','1'");
				string acc = f.InsertValues("Accounts", "Account,Note,Name", "'Bob cash',''," + other);
				Expense(f, acc, "01.15.2025");
				f.ds_users.Clear();
				f.da_users.Fill(f.ds_users, "users");
				Ui.On<dbClear>(delegate(dbClear d)
				{
					Ui.Get<CheckBox>(d, "expenses").Checked = true;
					Ui.Click(d, "radioButton2");
					// radioButton2 clears for all users. A wrong password shows PassIncorrect and
					// the dialog takes the right one next, after which the other user's expense is
					// gone.
					Ui.Answer(DialogResult.Yes, DialogResult.No, DialogResult.Yes);
					Ui.On<CheckPass>(delegate(CheckPass c)
					{
						Ui.Get<TextBox>(c, "password").Text = "wrong";
						Ui.Click(c, "menuItem1");
						Assert.Equal(Homebuh.Properties.Resources.PassIncorrect, Ui.Messages[Ui.Messages.Count - 1]);
						Ui.Get<TextBox>(c, "password").Text = "secret";
						Ui.Click(c, "menuItem1");
					});
					Ui.Click(d, "menuItem1");
				});
				Ui.Click(f, "menuItem34");
				Assert.Equal("0", f.SelectSQL("select count(*) from Expenses").ToString());
			});
		}

		[Fact]
		public void SettingsAreStoredAndTheLastMonthFilterKeepsThisMonth()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				Ui.On<Settings>(delegate(Settings s)
				{
					Ui.Get<CheckBox>(s, "top100CheckBox").Checked = false;
					Ui.Get<CheckBox>(s, "lastMonthCheckBox").Checked = true;
					Ui.Click(s, "menuItem1");
				});
				Ui.Click(f, "menuItem17");
				// Both choices are written under the current user's registry key and into the main
				// form.
				RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\SolmeRio\\HomeBuh");
				Assert.False(Convert.ToBoolean(key.GetValue("Top100")));
				Assert.True(Convert.ToBoolean(key.GetValue("LastMonth")));
				Assert.False(f.top100);
				// The filter keeps detail rows dated on or after the first of this month:
				// datediff(day, date, first) <= 0 means date >= first.
				Assert.Equal("datediff(day,AccountsDetailTemp.MyDate,'" + new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).ToString("MM.dd.yyyy") + "')<=0",
					Ui.Get<string>(f, "flt"));
			});
		}

		[Fact]
		public void WithoutAStoredKeyAboutShowsTheTrialAndBuyIsOffered()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				Ui.On<about>(delegate(about a)
				{
					Assert.Equal(Homebuh.Properties.Resources.Trial, Ui.Get<Label>(a, "stateLabel").Text);
					Ui.Click(a, "menuItem1");
				});
				Ui.Click(f, "menuItem15");
				// Without a stored key, isregged is 0 and the Buy item is listed under menuItem9.
				Assert.Equal(0, f.isregged);
				Assert.Contains(Ui.Get<MenuItem>(f, "menuItemBuy"), Ui.Get<MenuItem>(f, "menuItem9").MenuItems.Cast<MenuItem>());
				// no browser here: Buy names the purchase page, and the program goes on
				Ui.Click(f, "menuItemBuy");
				Assert.False(f.IsDisposed);
				Assert.Contains(Homebuh.Properties.Resources.buy_url, Ui.Messages.Last());
			});
		}
	}
}
