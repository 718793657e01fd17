/*
 * Drives the list windows of the program (expense and income categories with their subcategories,
 * units, debtors and creditors) through the harness, then checks the database with count queries.
 * Each test queues dialog handlers with Ui.On before the click that opens the dialog. Queued
 * handlers are taken in order by the first one whose type matches, so an On<Form> answers
 * whichever modal dialog comes next. Enter queues the answer for the name prompt that each add or
 * rename button opens. Message boxes get Yes or OK unless Ui.Answer queued something else, and
 * their texts are checked afterwards in Ui.Messages.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Homebuh;
using Homebuh.Properties;
using Xunit;

namespace HomeBuh.Tests
{
	public class ListsTests
	{
		/// <summary>Answers the next AddCategory with a name, for all users if asked.</summary>
		static void Enter(string value, bool all = false)
		{
			// The handler is only queued here and runs when the next AddCategory dialog opens, so
			// Enter must be called just before the click that shows it; all picks the radio button
			// that applies the name to every user, and menuItem1 confirms.
			Ui.On<AddCategory>(delegate(AddCategory a)
			{
				a.valueTextBox.Text = value;
				if (all)
					Ui.Click(a, "allRadioButton");
				Ui.Click(a, "menuItem1");
			});
		}

		static string Sql(MainForm f, string sql)
		{
			// SelectSQL yields one value, and ToString turns a count into text such as "1", so
			// several counts can be joined into one string like "110" and compared at once.
			return f.SelectSQL(sql).ToString();
		}

		[Theory]
		[InlineData("menuItem26", "Expenses")]
		[InlineData("menuItem27", "Incomes")]
		public void CategoriesAndSubcategoriesAreAddedRenamedAndDeleted(string menu, string kind)
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				// currentUser goes in unquoted as the user's key; each use then appends a quoted
				// name to finish the where clause.
				string cat = "select count(*) from Category" + kind + " where name=" + f.currentUser + " and Category=";
				string sub = "select count(*) from Subcategory" + kind + " where Subcategory=";
				string gone = "select count(*) from DeletedItems where TableName='";
				List<string> seen = new List<string>();
				// On<Form> matches the first modal dialog shown, here the list window opened by
				// the menu click below, and everything inside runs while that window is open.
				Ui.On<Form>(delegate(Form c)
				{
					Enter("Food");
					Ui.Click(c, "addCatButton");
					Enter("Bread");
					Ui.Click(c, "addSubButton");
					// Three counts joined: Food, Bread and an unnamed subcategory, so "111" shows
					// an unnamed subcategory row exists besides Bread.
					seen.Add(Sql(f, cat + "'Food'") + Sql(f, sub + "'Bread'") + Sql(f, sub + "''"));
					Enter("Meals");
					Ui.Click(c, "changeCatButton");
					Enter("Rolls");
					Ui.Click(c, "changeSubButton");
					// "110" means Meals and Rolls exist and Bread is gone, so each rename changed
					// its row rather than adding one.
					seen.Add(Sql(f, cat + "'Meals'") + Sql(f, sub + "'Rolls'") + Sql(f, sub + "'Bread'"));
					// Synced rows (the sync, not here, sets pkCikl) leave a DeletedItems record.
					f.ExecSQL("update Category" + kind + " set pkCikl=8");
					// The values 8 and 7 tag the rows, so the DeletedItems counts below can tell
					// which delete left which record.
					f.ExecSQL("update Subcategory" + kind + " set pkCikl=7");
					Ui.Click(c, "delSubButton");
					seen.Add(Sql(f, sub + "'Rolls'") + Sql(f, cat + "'Meals'") + Sql(f, gone + "Subcategory" + kind + "' and pkCikl=7"));
					Ui.Click(c, "delCatButton");
					// After the category delete the count of all subcategory rows is 0, so the
					// unnamed row went with it.
					seen.Add(Sql(f, cat + "'Meals'") + Sql(f, "select count(*) from Subcategory" + kind) + Sql(f, gone + "Category" + kind + "' and pkCikl=8"));
					Ui.Click(c, "menuItem7");
				});
				Ui.Click(f, menu);
				Assert.Equal(new[] { "111", "110", "011", "001" }, seen);
				// Only the two deletes showed message boxes, each answered Yes by the harness
				// default; adds and renames showed none.
				Assert.Equal(2, Ui.Messages.Count);
			});
		}

		[Theory]
		[InlineData("menuItem28", "Units", "Unit", "Units")]
		[InlineData("menuItem29", "DebtorsList", "FIO", "Debtors")]
		[InlineData("menuItem30", "CreditorsList", "FIO", "Creditors")]
		public void ListNamesAreAddedRenamedAndDeleted(string menu, string table, string field, string caption)
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				string count = "select count(*) from " + table + " where name=" + f.currentUser + " and " + field + "=";
				List<string> seen = new List<string>();
				Ui.On<Form>(delegate(Form c)
				{
					// The caption is recorded first, so the expected array also checks which list
					// the menu opened.
					seen.Add(c.Text);
					Enter("Ann");
					Ui.Click(c, "addCatButton");
					seen.Add(Sql(f, count + "'Ann'"));
					Enter("Bob");
					Ui.Click(c, "changeCatButton");
					seen.Add(Sql(f, count + "'Ann'") + Sql(f, count + "'Bob'"));
					Ui.Click(c, "delCatButton");
					// Counting the whole table, not just this user's rows, shows the delete left
					// no row at all.
					seen.Add(Sql(f, "select count(*) from " + table));
					Ui.Click(c, "menuItem7");
				});
				Ui.Click(f, menu);
				Assert.Equal(new[] { caption, "1", "01", "0" }, seen);
			});
		}

		[Fact]
		public void EachListsMenuOpensTheListChosen()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				List<string> seen = new List<string>();
				// Each handler clicks the menu item for the next list, so the lists open one after
				// another. item is declared inside the loop body so each delegate keeps its own
				// value rather than sharing i.
				string[] next = { "unitsMenuItem", "debtorsMenuItem", "creditorsMenuItem", "catExMenuItem", "catInMenuItem" };
				for (int i = 0; i < next.Length; i++)
				{
					string item = next[i];
					Ui.On<Form>(delegate(Form c) { seen.Add(c.Text); Ui.Click(c, item); });
				}
				Ui.On<Form>(delegate(Form c) { seen.Add(c.Text); Ui.Click(c, "menuItem7"); });
				Ui.Click(f, "menuItem27");
				// The income list opened by menuItem27 comes first, then each list the previous
				// one switched to, ending on income categories again.
				Assert.Equal(new[] { "Income categories", "Units", "Debtors", "Creditors", "Expense categories", "Income categories" }, seen);
			});
		}

		[Fact]
		public void EntryDialogsAddNewNamesToTheListsAndSelectThem()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				// The entry dialogs are built but never shown; their buttons are clicked directly,
				// and the name prompts they open are answered by Enter.
				AddPlanExpenses pe = new AddPlanExpenses(f, "Expenses");
				Enter("Food");
				Ui.Click(pe, "button3");
				Enter("Bread");
				Ui.Click(pe, "button4");
				// After the subcategory: choosing one selects its remembered unit (none for a new one).
				Enter("kg");
				Ui.Click(pe, "button1");
				Assert.Equal(new[] { "kg", "Food", "Bread" }, new[] { pe.unit.Text, pe.category.Text, pe.subcategory.Text });
				AddCreditor ac = new AddCreditor(f, "Creditors");
				Enter("Bank");
				Ui.Click(ac, "button1");
				Assert.Equal("Bank", Ui.Get<ComboBox>(ac, "credListComboBox").Text);
				// The new creditor is saved in CreditorsList, not only put into the combo.
				Assert.Equal("1", Sql(f, "select count(*) from CreditorsList where FIO='Bank'"));
				// These dialogs were never shown, so they are not in Application.OpenForms, which
				// the harness disposes after each test.
				pe.Dispose();
				ac.Dispose();
			});
		}

		[Fact]
		public void EmptyAndDuplicateNamesAreRefusedButAnUnchangedRenameIsNot()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				string current = null;
				Ui.On<CategoryEx>(delegate(CategoryEx c)
				{
					Enter("Food");
					Ui.Click(c, "addCatButton");
					// This prompt gets three answers in a row: empty text gives NotNullValue,
					// "food" gives DublicatedData because Food exists in another case, then
					// menuItem2 cancels. The dialog stays open after each refusal, so the handler
					// can go on.
					Ui.On<AddCategory>(delegate(AddCategory a)
					{
						a.valueTextBox.Text = "";
						Ui.Click(a, "menuItem1");
						a.valueTextBox.Text = "food";
						Ui.Click(a, "menuItem1");
						Ui.Click(a, "menuItem2");
					});
					Ui.Click(c, "addCatButton");
					Enter("Bread");
					Ui.Click(c, "addSubButton");
					Enter("Milk");
					Ui.Click(c, "addSubButton");
					DataGrid g = Ui.Get<DataGrid>(c, "subcategoryDataGrid");
					// The current grid row is read because the test does not fix which of Bread
					// and Milk the grid selects after the adds.
					current = c.ds_subcategory.Tables[0].Rows[g.CurrentRowIndex]["Subcategory"].ToString();
					Ui.On<AddCategory>(delegate(AddCategory a)
					{
						// Renaming to the other existing name is refused as a duplicate, then
						// renaming to the same name is accepted without a message, which gives the
						// three expected messages.
						a.valueTextBox.Text = current == "Bread" ? "Milk" : "Bread";
						Ui.Click(a, "menuItem1");
						a.valueTextBox.Text = current;
						Ui.Click(a, "menuItem1");
					});
					Ui.Click(c, "changeSubButton");
					Ui.Click(c, "menuItem7");
				});
				Ui.Click(f, "menuItem26");
				Assert.Equal(new[] { Resources.NotNullValue, Resources.DublicatedData, Resources.DublicatedData }, Ui.Messages);
				Assert.Equal("1", Sql(f, "select count(*) from CategoryExpenses where Category='Food'"));
				// Exactly one row with the current name shows that neither the refused rename nor
				// the unchanged one made a copy.
				Assert.Equal("1", Sql(f, "select count(*) from SubcategoryExpenses where Subcategory='" + current + "'"));
			});
		}

		[Fact]
		public void AllUsersAddsAndRenamesForEachUserAndTheNextShowIsForTheCurrentUserAgain()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				// A second user is inserted and ds_users refilled so the dialogs know of him;
				// InsertValues returns the new row's key, used unquoted in the queries.
				string bob = f.InsertValues("Users", "Name,PassExists,LastUser", "'Bob',0,0");
				f.ds_users.Clear();
				f.da_users.Fill(f.ds_users, "users");
				Ui.On<Units>(delegate(Units u)
				{
					// kg and its rename to kilo go to every user, while g, added without all, must
					// reach only the current user.
					Enter("kg", true);
					Ui.Click(u, "addCatButton");
					Enter("kilo", true);
					Ui.Click(u, "changeCatButton");
					Enter("g");
					Ui.Click(u, "addCatButton");
					Ui.Click(u, "menuItem7");
				});
				Ui.Click(f, "menuItem28");
				Assert.Equal("1", Sql(f, "select count(*) from Units where Unit='kilo' and name=" + bob));
				Assert.Equal("1", Sql(f, "select count(*) from Units where Unit='kilo' and name=" + f.currentUser));
				Assert.Equal("0", Sql(f, "select count(*) from Units where Unit='g' and name=" + bob));
				// CategoryEx is built without being shown, and addCat and addSub are called
				// directly; addSub takes the category's key and name.
				CategoryEx cx = new CategoryEx(f);
				Enter("Food");
				cx.addCat();
				Enter("Bread", true);
				cx.addSub(Sql(f, "select cikl from CategoryExpenses where Category='Food'"), "Food");
				// Food was added for the current user only, yet Bob ends up with a Food category
				// holding Bread, so an all-users subcategory brings its category along.
				Assert.Equal("1", Sql(f, "select count(*) from SubcategoryExpenses s join CategoryExpenses c on s.Category=c.Cikl where c.name=" + bob + " and c.Category='Food' and s.Subcategory='Bread'"));
				cx.Dispose();
			});
		}

		[Fact]
		public void NamesInUseAreNotDeleted()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				// Each name is put in use by a row that refers to it: the Expenses row uses the
				// subcategory and unit, the Debtors row uses the debtor. Dates are MM.dd.yyyy
				// literals.
				string account = f.InsertValues("Accounts", "Account,Name", "'Cash'," + f.currentUser);
				string unit = f.InsertValues("Units", "Name,Unit", f.currentUser + ",'kg'");
				string cat = f.InsertValues("CategoryExpenses", "Name,Category", f.currentUser + ",'Food'");
				string sub = f.InsertValues("SubcategoryExpenses", "Category,Subcategory,Unit", cat + ",'Bread'," + unit);
				f.InsertValues("Expenses", "Account,MyDate,Subcategory,Unit,NumCurrency,Money", account + ",'01.15.2009'," + sub + "," + unit + "," + f.defaultCurrency + ",5");
				string debtor = f.InsertValues("DebtorsList", "Name,FIO", f.currentUser + ",'Ann'");
				f.InsertValues("Debtors", "Account,DebtorsList,MyDate,NumCurrency,Money", account + "," + debtor + ",'01.15.2009'," + f.defaultCurrency + ",5");
				// The handlers chain the windows: the categories window switches to Units, Units
				// switches to debtors, and that list closes.
				Ui.On<CategoryEx>(delegate(CategoryEx c)
				{
					Ui.Click(c, "delSubButton");
					Ui.Click(c, "delCatButton");
					Ui.Click(c, "unitsMenuItem");
				});
				Ui.On<Units>(delegate(Units u) { Ui.Click(u, "delCatButton"); Ui.Click(u, "debtorsMenuItem"); });
				Ui.On<DebtorsList>(delegate(DebtorsList d) { Ui.Click(d, "delCatButton"); Ui.Click(d, "menuItem7"); });
				Ui.Click(f, "menuItem26");
				// Each delete asks first, then tells why it failed.
				Assert.Equal(new[] { Resources.NoCascadeSubCategory, Resources.NoCascadeCategory, Resources.NoCascadeUnit, Resources.NoCascadeFio },
					new[] { Ui.Messages[1], Ui.Messages[3], Ui.Messages[5], Ui.Messages[7] });
				// Every name still has its row, so each refused delete changed nothing.
				Assert.Equal("1", Sql(f, "select count(*) from SubcategoryExpenses where cikl=" + sub));
				Assert.Equal("1", Sql(f, "select count(*) from Units where cikl=" + unit));
				Assert.Equal("1", Sql(f, "select count(*) from DebtorsList where cikl=" + debtor));
			});
		}
	}
}
