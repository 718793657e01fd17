/*
 * Shows the users table in a grid and lets the user add, edit and delete users, sending each
 * change as SQL through the owning MainForm and then refilling its ds_users dataset. The form and
 * MainForm share state: ds_users and da_users are filled in the constructor and again after every
 * change, and the grid is bound to the first table of that dataset. Edit, delete, the selection
 * handler and the reminder link all read the selected row through the grid's CurrencyManager.
 * Deleting a user first records the pkCikl of every dependent row in DeletedItems and then deletes
 * those rows, children before parents. Column layout is restored from MainForm on open and saved
 * back on dispose.
 */
using System;
using System.Drawing;
using System.Media;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlServerCe;

namespace Homebuh
{
	/// <summary>
	/// Summary description for Users.
	/// </summary>
	public class Users : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.DataGrid UsersDataGrid;
		private System.Windows.Forms.DataGridTableStyle UsersStyle;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn2;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.Panel panel1;
		private Homebuh.GradientFilledButton button3;
		private Homebuh.GradientFilledButton button2;
		private Homebuh.GradientFilledButton button1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.TextBox password;
		private System.Windows.Forms.Label passLabel;
		private System.Windows.Forms.LinkLabel linkLabel2;
		/// <summary>
		/// Owning form that holds the users dataset, its adapter and the SQL helpers; set in the
		/// constructor and used by every handler.
		/// </summary>
		private MainForm mainForm;
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Column layout is written back through MainForm on every Dispose call, whatever the
			// value of disposing, while the grid still exists.
			mainForm.saveColumns(UsersDataGrid);

			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Users));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.UsersDataGrid = new System.Windows.Forms.DataGrid();
			this.UsersStyle = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTextBoxColumn2 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.panel1 = new System.Windows.Forms.Panel();
			this.button3 = new Homebuh.GradientFilledButton();
			this.button2 = new Homebuh.GradientFilledButton();
			this.button1 = new Homebuh.GradientFilledButton();
			this.panel2 = new System.Windows.Forms.Panel();
			this.password = new System.Windows.Forms.TextBox();
			this.passLabel = new System.Windows.Forms.Label();
			this.linkLabel2 = new System.Windows.Forms.LinkLabel();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem4);
			resources.ApplyResources(this.menuItem4, "menuItem4");
			this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
			// 
			// UsersDataGrid
			// 
			this.UsersDataGrid.BackgroundColor = System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(128)));
			resources.ApplyResources(this.UsersDataGrid, "UsersDataGrid");
			this.UsersDataGrid.Name = "UsersDataGrid";
			this.UsersDataGrid.RowHeadersVisible = false;
			this.UsersDataGrid.TableStyles.Add(this.UsersStyle);
			this.UsersDataGrid.LostFocus += new System.EventHandler(this.UsersDataGrid_LostFocus);
			this.UsersDataGrid.DoubleClick += new System.EventHandler(this.UsersDataGrid_DoubleClick);
			this.UsersDataGrid.CurrentCellChanged += new System.EventHandler(this.dataGrid1_CurrentCellChanged);
			// 
			// UsersStyle
			// 
			this.UsersStyle.GridColumnStyles.Add(this.dataGridTextBoxColumn2);
			this.UsersStyle.MappingName = "users";
			// 
			// dataGridTextBoxColumn2
			// 
			this.dataGridTextBoxColumn2.Format = "";
			this.dataGridTextBoxColumn2.FormatInfo = null;
			resources.ApplyResources(this.dataGridTextBoxColumn2, "dataGridTextBoxColumn2");
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.button3);
			this.panel1.Controls.Add(this.button2);
			this.panel1.Controls.Add(this.button1);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// button3
			// 
			resources.ApplyResources(this.button3, "button3");
			this.button3.Name = "button3";
			this.button3.Click += new System.EventHandler(this.button3_Click);
			// 
			// button2
			// 
			resources.ApplyResources(this.button2, "button2");
			this.button2.Name = "button2";
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// button1
			// 
			resources.ApplyResources(this.button1, "button1");
			this.button1.Name = "button1";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.password);
			this.panel2.Controls.Add(this.passLabel);
			this.panel2.Controls.Add(this.linkLabel2);
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// password
			// 
			resources.ApplyResources(this.password, "password");
			this.password.Name = "password";
			// 
			// passLabel
			// 
			resources.ApplyResources(this.passLabel, "passLabel");
			this.passLabel.Name = "passLabel";
			// 
			// linkLabel2
			// 
			this.linkLabel2.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this.linkLabel2, "linkLabel2");
			this.linkLabel2.Name = "linkLabel2";
			this.linkLabel2.Click += new System.EventHandler(this.linkLabel2_Click_1);
			// 
			// Users
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.UsersDataGrid);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Menu = this.mainMenu1;
			this.Name = "Users";
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public Users(MainForm aForm)
		{
			mainForm = aForm;
			// Empties the shared dataset so the fill starts from an empty table instead of adding
			// to rows from an earlier load.
			mainForm.ds_users.Clear();
			mainForm.da_users.Fill(mainForm.ds_users,"users");

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			UsersDataGrid.DataSource = mainForm.ds_users.Tables[0];
			// Runs the selection handler once so the password box matches the row that is current
			// when the form opens, without waiting for a cell change.
			this.dataGrid1_CurrentCellChanged(null,EventArgs.Empty);
			// Restores saved column widths only after the grid is bound, so the columns it adjusts
			// already exist.
			mainForm.loadColumns(UsersDataGrid);

		}

		/// <summary>
		/// Looks up the selected row and turns the password box on only when that row has a
		/// password. The box's Enabled state then works as the flag that edit and delete check
		/// before comparing the typed password.
		/// </summary>
		private void dataGrid1_CurrentCellChanged(object sender, System.EventArgs e)
		{
			// With no rows there is no current item to read, so the handler stops here.
			if (mainForm.ds_users.Tables[0].Rows.Count<=0) return;

			CurrencyManager cm;
			cm = (CurrencyManager)this.UsersDataGrid.BindingContext[mainForm.ds_users.Tables[0]];
			DataRowView dr  = (DataRowView)cm.Current;
			DataRow myrow = dr.Row;
			password.Enabled = Convert.ToBoolean(myrow["PassExists"]);
			passLabel.Enabled = password.Enabled;
		}

		/// <summary>
		/// Closes the form by setting an OK dialog result.
		/// </summary>
		private void menuItem4_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Adds a user through the AddUser dialog and then reloads the list, keeping the selection
		/// near where it was.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			// When isregged is 0, the list is capped at three users. With 3 rows already present,
			// a fourth add shows DemoLim1 and stops.
			if (mainForm.isregged == 0 && mainForm.ds_users.Tables[0].Rows.Count>=3)
			{
				MessageBox.Show(Homebuh.Properties.Resources.DemoLim1);
				return;
			}
			AddUser f = new AddUser(mainForm);
			int tt;
			if (f.ShowDialog() == DialogResult.OK)
			{
				// Every value passes through fixStr before it is quoted. PassExists is stored as
				// "1" when the password is non-empty and "0" when it is empty.
				mainForm.InsertValues("Users","[name],Password,PassExists,RemindQuestion,RemindAnswer",
					"'"+mainForm.fixStr(f.username.Text)+"','"+mainForm.fixStr(f.password.Text)+"','"+(mainForm.fixStr(f.password.Text) != "" ? "1" : "0")+
					"','"+mainForm.fixStr(f.question.Text)+"','"+mainForm.fixStr(f.answer.Text)+"'");
			}
			f.Dispose();
			// The list is reloaded whether or not the dialog returned OK. The old row index is
			// kept so the same position can be selected again.
			tt = UsersDataGrid.CurrentRowIndex;
			mainForm.ds_users.Clear();
			mainForm.da_users.Fill(mainForm.ds_users,"users");
			this.UsersDataGrid.Refresh();
			// Clamps the saved index to the new row count. For example, tt=4 with 4 rows becomes
			// 3. An empty table gives -1, and the row is not reselected.
			if (tt>=mainForm.ds_users.Tables[0].Rows.Count) tt=mainForm.ds_users.Tables[0].Rows.Count-1;
			if (tt>=0) this.UsersDataGrid.CurrentRowIndex = tt;
			if (UsersDataGrid.CurrentRowIndex>=0) UsersDataGrid.Select(UsersDataGrid.CurrentRowIndex);
		}

		/// <summary>
		/// Edits the selected user. When that user has a password, the text in the password box
		/// must match the stored one before the dialog opens.
		/// </summary>
		private void button2_Click(object sender, System.EventArgs e)
		{
			if (mainForm.ds_users.Tables[0].Rows.Count<=0) return;
			CurrencyManager cm;
			cm = (CurrencyManager)this.UsersDataGrid.BindingContext[mainForm.ds_users.Tables[0]];
			DataRowView dr  = (DataRowView)cm.Current;
			DataRow myrow = dr.Row;
			// A row with no Cikl value has no key for the update's where clause, so nothing is
			// edited.
			if (myrow["Cikl"].ToString()=="") return;
			if (password.Enabled && password.Text!=myrow["Password"].ToString())
			{
				MessageBox.Show(Homebuh.Properties.Resources.PassIncorrect);
				return;
			}
			AddUser f = new AddUser(mainForm);
			f.username.Text = myrow["Name"].ToString();
			f.password.Text = myrow["Password"].ToString();
			f.passwordAgain.Text = myrow["Password"].ToString();
			f.question.Text = myrow["RemindQuestion"].ToString();
			f.answer.Text = myrow["RemindAnswer"].ToString();
			// Calls the dialog's repeat-password handler once with the prefilled values, just as
			// typing into that box would.
			f.passwordAgain_TextChanged(null,EventArgs.Empty);
			int tt;
			if (f.ShowDialog()==DialogResult.OK)
			{
				// A modification is logged only for rows that have a pkCikl. Any error from that
				// insert is swallowed so the update below still runs.
				if (myrow["pkCikl"] != System.DBNull.Value)
				{
					try
					{
						mainForm.ExecSQL("insert into ModifiedItems (TableName,pkCikl) values ('Users',"+myrow["pkCikl"]+")");
					}
					catch{}
				}
				mainForm.ExecSQL("update Users set [name]='"+mainForm.fixStr(f.username.Text)+"', Password='"+mainForm.fixStr(f.password.Text)+"', PassExists='"+(f.password.Text != "" ? "1" : "0")+
					"', RemindQuestion='"+mainForm.fixStr(f.question.Text)+"', RemindAnswer='"+mainForm.fixStr(f.answer.Text)+
					"' where Cikl="+myrow["Cikl"]);
			}
			f.Dispose();
			// Same reload and clamp as after adding, so the edited row stays selected.
			tt = UsersDataGrid.CurrentRowIndex;
			mainForm.ds_users.Clear();
			mainForm.da_users.Fill(mainForm.ds_users,"users");
			this.UsersDataGrid.Refresh();
			if (tt>=mainForm.ds_users.Tables[0].Rows.Count) tt=mainForm.ds_users.Tables[0].Rows.Count-1;
			if (tt>=0) this.UsersDataGrid.CurrentRowIndex = tt;
			if (UsersDataGrid.CurrentRowIndex>=0) UsersDataGrid.Select(UsersDataGrid.CurrentRowIndex);
		}

		/// <summary>
		/// Deletes the selected user together with every row tied to it through Accounts,
		/// categories, debtor and creditor lists and Units. The user must answer Yes to two
		/// confirmations, both defaulting to No, and then pass the password check.
		/// </summary>
		private void button3_Click(object sender, System.EventArgs e)
		{
			if (mainForm.ds_users.Tables[0].Rows.Count<=0) return;
			CurrencyManager cm;
			cm = (CurrencyManager)this.UsersDataGrid.BindingContext[mainForm.ds_users.Tables[0]];
			DataRowView dr  = (DataRowView)cm.Current;
			DataRow myrow = dr.Row;
			if (myrow["Cikl"].ToString()=="") return;
			if (MessageBox.Show(
				string.Format(Homebuh.Properties.Resources.DelWarningUser,myrow["Name"].ToString()),
				Homebuh.Properties.Resources.MainFormCaption,
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Question,
				MessageBoxDefaultButton.Button2) != DialogResult.Yes) return;
			if (MessageBox.Show(
				string.Format(Homebuh.Properties.Resources.UserDel,myrow["Name"].ToString()),
				Homebuh.Properties.Resources.MainFormCaption,
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Question,
				MessageBoxDefaultButton.Button2) != DialogResult.Yes) return;
			if (password.Enabled && password.Text!=myrow["Password"].ToString())
			{
				MessageBox.Show(Homebuh.Properties.Resources.PassIncorrect);
				return;
			}
			// Shows the wait cursor while the long run of statements executes; it is reset after
			// the reload.
			Cursor.Current = Cursors.WaitCursor;
			// First phase: the pkCikl of each row about to be deleted is copied into DeletedItems,
			// skipping rows whose pkCikl is null. It must come before the deletes, because these
			// selects read the very rows the deletes remove.
			mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'DebtorsBack' as TableName, pkCikl from DebtorsBack where not pkCikl is null and cikldebt in (select cikl from Debtors where account in (select cikl from Accounts where name="+myrow["Cikl"]+"))");
			mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'CreditorsBack' as TableName,pkCikl from CreditorsBack where not pkCikl is null and ciklcred in (select cikl from Creditors where account in (select cikl from Accounts where name="+myrow["Cikl"]+"))");
			mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'Debtors' as TableName,pkCikl from Debtors where not pkCikl is null and account in (select cikl from Accounts where name="+myrow["Cikl"]+")");
			mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'Creditors' as TableName,pkCikl from Creditors where not pkCikl is null and account in (select cikl from Accounts where name="+myrow["Cikl"]+")");
			mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'AccountTransfer' as TableName,pkCikl from AccountTransfer where not pkCikl is null and accountIn in (select cikl from Accounts where name="+myrow["Cikl"]+")");
			mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'AccountTransfer' as TableName,pkCikl from AccountTransfer where not pkCikl is null and accountOut in (select cikl from Accounts where name="+myrow["Cikl"]+")");
			mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'StartBalans' as TableName,pkCikl from StartBalans where not pkCikl is null and accountSb in (select cikl from Accounts where name="+myrow["Cikl"]+")");
			mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'Exchange' as TableName,pkCikl from Exchange where not pkCikl is null and account in (select cikl from Accounts where name="+myrow["Cikl"]+")");
			mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'Expenses' as TableName,pkCikl from Expenses where not pkCikl is null and account in (select cikl from Accounts where name="+myrow["Cikl"]+")");
			mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'Incomes' as TableName,pkCikl from Incomes where not pkCikl is null and account in (select cikl from Accounts where name="+myrow["Cikl"]+")");
			mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'Accounts' as TableName,pkCikl from accounts where not pkCikl is null and Name="+myrow["Cikl"]);
			mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'SubcategoryExpenses' as TableName,pkCikl from SubcategoryExpenses where not pkCikl is null and Category in (select cikl from CategoryExpenses where Name="+myrow["Cikl"]+")");
			mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'SubcategoryIncomes' as TableName,pkCikl from SubcategoryIncomes where not pkCikl is null and Category in (select cikl from CategoryIncomes where Name="+myrow["Cikl"]+")");
			mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'CategoryExpenses' as TableName,pkCikl from CategoryExpenses where not pkCikl is null and Name="+myrow["Cikl"]);
			mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'CategoryIncomes' as TableName,pkCikl from CategoryIncomes where not pkCikl is null and Name="+myrow["Cikl"]);
			mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'DebtorsList' as TableName,pkCikl from DebtorsList where not pkCikl is null and Name="+myrow["Cikl"]);
			mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'CreditorsList' as TableName,pkCikl from CreditorsList where not pkCikl is null and Name="+myrow["Cikl"]);
			mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'Units' as TableName,pkCikl from Units where not pkCikl is null and Name="+myrow["Cikl"]);
			// The user's own row is logged last, after all of its dependents.
			mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'Users' as TableName,pkCikl from users where not pkCikl is null and cikl="+myrow["Cikl"]);

			// Second phase deletes children before parents. DebtorsBack and CreditorsBack go
			// before Debtors and Creditors, and the account-linked tables go before Accounts.
			// Their filters look up those parent rows, so deleting a parent first would leave the
			// child rows unmatched.
			mainForm.ExecSQL("delete from DebtorsBack where cikldebt in (select cikl from Debtors where account in (select cikl from Accounts where name="+myrow["Cikl"]+"))");
			mainForm.ExecSQL("delete from CreditorsBack where ciklcred in (select cikl from Creditors where account in (select cikl from Accounts where name="+myrow["Cikl"]+"))");
			mainForm.ExecSQL("delete from Debtors where account in (select cikl from Accounts where name="+myrow["Cikl"]+")");
			mainForm.ExecSQL("delete from Creditors where account in (select cikl from Accounts where name="+myrow["Cikl"]+")");
			mainForm.ExecSQL("delete from AccountTransfer where accountIn in (select cikl from Accounts where name="+myrow["Cikl"]+")");
			mainForm.ExecSQL("delete from AccountTransfer where accountOut in (select cikl from Accounts where name="+myrow["Cikl"]+")");
			mainForm.ExecSQL("delete from StartBalans where accountSb in (select cikl from Accounts where name="+myrow["Cikl"]+")");
			mainForm.ExecSQL("delete from Exchange where account in (select cikl from Accounts where name="+myrow["Cikl"]+")");
			mainForm.ExecSQL("delete from Expenses where account in (select cikl from Accounts where name="+myrow["Cikl"]+")");
			mainForm.ExecSQL("delete from Incomes where account in (select cikl from Accounts where name="+myrow["Cikl"]+")");
			mainForm.ExecSQL("delete from accounts where Name="+myrow["Cikl"]);
			// Subcategories are removed before their categories for the same reason: the filter
			// finds them through CategoryExpenses and CategoryIncomes.
			mainForm.ExecSQL("delete from SubcategoryExpenses where Category in (select cikl from CategoryExpenses where Name="+myrow["Cikl"]+")");
			mainForm.ExecSQL("delete from SubcategoryIncomes where Category in (select cikl from CategoryIncomes where Name="+myrow["Cikl"]+")");
			mainForm.ExecSQL("delete from CategoryExpenses where Name="+myrow["Cikl"]);
			mainForm.ExecSQL("delete from CategoryIncomes where Name="+myrow["Cikl"]);
			mainForm.ExecSQL("delete from DebtorsList where Name="+myrow["Cikl"]);
			mainForm.ExecSQL("delete from CreditorsList where Name="+myrow["Cikl"]);
			mainForm.ExecSQL("delete from Units where Name="+myrow["Cikl"]);
			// The Users row goes last, once nothing selected by its Cikl remains.
			mainForm.ExecSQL("delete from users where cikl="+myrow["Cikl"]);
			int tt = UsersDataGrid.CurrentRowIndex;
			mainForm.ds_users.Clear();
			mainForm.da_users.Fill(mainForm.ds_users,"users");
			Cursor.Current = Cursors.Default;

			// The grid is bound again to the refilled table before the index clamp below restores
			// the selection.
			UsersDataGrid.DataSource = mainForm.ds_users.Tables[0];
			this.UsersDataGrid.Refresh();
			base.Refresh();
			if (tt>=mainForm.ds_users.Tables[0].Rows.Count) tt=mainForm.ds_users.Tables[0].Rows.Count-1;
			if (tt>=0) this.UsersDataGrid.CurrentRowIndex = tt;
			if (UsersDataGrid.CurrentRowIndex>=0) UsersDataGrid.Select(UsersDataGrid.CurrentRowIndex);
		}

		/// <summary>
		/// Double-clicking a row opens it for editing, with the same password check as the edit
		/// button.
		/// </summary>
		private void UsersDataGrid_DoubleClick(object sender, System.EventArgs e)
		{
			button2_Click(null,EventArgs.Empty);
		}

		/// <summary>
		/// Selects the current row again when the grid loses focus, so the chosen user stays
		/// highlighted while the buttons or password box are used.
		/// </summary>
		private void UsersDataGrid_LostFocus(object sender, System.EventArgs e)
		{
			if (UsersDataGrid.CurrentRowIndex>=0) UsersDataGrid.Select(UsersDataGrid.CurrentRowIndex);
		}

		/// <summary>
		/// Password reminder. It needs a stored question for the selected user. The Remind dialog
		/// receives the expected answer in answeris, and when that dialog returns OK the stored
		/// password is shown after the Password resource text.
		/// </summary>
		private void linkLabel2_Click_1(object sender, System.EventArgs e)
		{
			if (mainForm.ds_users.Tables[0].Rows.Count<=0) return;
			CurrencyManager cm;
			cm = (CurrencyManager)this.UsersDataGrid.BindingContext[mainForm.ds_users.Tables[0]];
			DataRowView dr  = (DataRowView)cm.Current;
			DataRow myrow = dr.Row;
			if (myrow["Cikl"].ToString()=="") return;
			// Users saved with an empty question cannot use the reminder, so a message is shown
			// instead.
			if (myrow["RemindQuestion"].ToString()=="")
			{
				MessageBox.Show(Homebuh.Properties.Resources.RemindQuestionNotUsed);
				return;
			}
			Remind f = new Remind();
			f.question.Text = myrow["RemindQuestion"].ToString();
			f.answeris = myrow["RemindAnswer"].ToString();
			if (f.ShowDialog()==DialogResult.OK) MessageBox.Show(Homebuh.Properties.Resources.Password+myrow["Password"].ToString());
			f.Dispose();
		}

	}
}
