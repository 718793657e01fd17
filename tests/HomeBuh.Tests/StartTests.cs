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
					f.cn.Close();
					f.Dispose();
				}
			});
		}
	}
}
