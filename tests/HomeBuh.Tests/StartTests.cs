/*
 * Drives the login and user-list windows inside App.Run, scripting each dialog with a handler set
 * before the click that opens it, then checks the main form's data and current user.
 */
using System.Data;
using System.Windows.Forms;
using Homebuh;
using Xunit;

namespace HomeBuh.Tests
{
	public class StartTests
	{
		[Fact]
		public void FirstStartAddsAUserLogsInAndOpensTheMainWindow()
		{
			App.Run(delegate
			{
				App.Fresh();
				Ui.On<LoginForm>(delegate(LoginForm l) { Ui.Click(l, "menuItem3"); });
				// the list is empty yet: edit, delete and the reminder do nothing
				Ui.On<Users>(delegate(Users u)
				{
					Ui.Click(u, "button2");
					Ui.Click(u, "button3");
					Ui.Click(u, "linkLabel2");
					Ui.Click(u, "menuItem4");
				});
				// Queued before MainForm is built, since the checks expect Ann to exist and be
				// current once the constructor returns.
				App.QueueNewUserLogIn("Ann");
				MainForm f = new MainForm(Program.Arguments());
				try
				{
					Assert.False(f.IsDisposed);
					Assert.Equal(Homebuh.Properties.Resources.noUsers, Ui.Messages[0]);
					DataRow user = f.ds_users.Tables[0].Rows[0];
					Assert.Equal("Ann", user["Name"]);
					Assert.Equal(user["Cikl"].ToString(), f.currentUser);
					Assert.Empty(f.ds_accounts.Tables["Accounts"].Select("Cikl is not null"));
					Assert.Equal(f.defaultCurrency, f.selectedCurrency);
					Assert.Equal("Operations", Ui.Get<TabPage>(f, "tabPage2").Text);
				}
				finally
				{
					// Closing in finally releases the connection even when an assertion fails.
					f.cn.Close();
					f.Dispose();
				}
			});
		}

		[Fact]
		public void AUserAddedFromTheLogInIsListedWithTheOthersAndLogsInAtOnce()
		{
			App.Run(delegate
			{
				MainForm f = App.Start();
				int listed = 0;
				Ui.On<LoginForm>(delegate(LoginForm l)
				{
					// Handlers nest along the window chain: login, then user list, then add-user.
					Ui.On<Users>(delegate(Users u)
					{
						Ui.On<AddUser>(delegate(AddUser a) { a.username.Text = "Cy"; Ui.Click(a, "menuItem1"); });
						Ui.Click(u, "button1");
						Ui.Click(u, "menuItem4");
					});
					Ui.Click(l, "menuItem1");
					ComboBox users = Ui.Get<ComboBox>(l, "UsersComboBox");
					listed = users.Items.Count;
					users.SelectedIndex = users.FindStringExact("Cy");
					Ui.Click(l, "menuItem3");
				});
				Ui.Click(f, "NameMenuItem");
				// Two entries: Cy plus one other user.
				Assert.Equal(2, listed);
				// currentUser holds the Cikl key, not the name.
				Assert.Equal(f.SelectSQL("select Cikl from Users where Name='Cy'").ToString(), f.currentUser);
			});
		}
	}
}
