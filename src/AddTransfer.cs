/*
 * Gathers one transfer for the caller. The constructor fills both account lists from the current
 * user's accounts and the currency list from the main form's currency table, preselecting the main
 * form's currency. The OK menu item checks the currency, both accounts, that they differ and that
 * the amount is positive, in that order, and sets DialogResult.OK only when all pass. The caller
 * then reads the public controls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlServerCe;

namespace Homebuh
{
	/// <summary>
	/// Entry of one transfer between two accounts of the current user. The caller writes the row.
	/// </summary>
	public class AddTransfer : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label8;
		public System.Windows.Forms.DateTimePicker mydate;
		public System.Windows.Forms.ComboBox accountout;
		public System.Windows.Forms.ComboBox accountin;
		public System.Windows.Forms.TextBox money;
		public System.Windows.Forms.ComboBox currency;
		public System.Windows.Forms.TextBox note;
		private MainForm mainForm;

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddTransfer));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.label1 = new System.Windows.Forms.Label();
			this.mydate = new System.Windows.Forms.DateTimePicker();
			this.label2 = new System.Windows.Forms.Label();
			this.accountout = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.accountin = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.money = new System.Windows.Forms.TextBox();
			this.currency = new System.Windows.Forms.ComboBox();
			this.label8 = new System.Windows.Forms.Label();
			this.note = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			this.mainMenu1.MenuItems.Add(this.menuItem2);
			// 
			// menuItem1
			// 
			resources.ApplyResources(this.menuItem1, "menuItem1");
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// menuItem2
			// 
			resources.ApplyResources(this.menuItem2, "menuItem2");
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// mydate
			// 
			resources.ApplyResources(this.mydate, "mydate");
			this.mydate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.mydate.Name = "mydate";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// accountout
			// 
			resources.ApplyResources(this.accountout, "accountout");
			this.accountout.Name = "accountout";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// accountin
			// 
			resources.ApplyResources(this.accountin, "accountin");
			this.accountin.Name = "accountin";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// money
			// 
			resources.ApplyResources(this.money, "money");
			this.money.Name = "money";
			// 
			// currency
			// 
			resources.ApplyResources(this.currency, "currency");
			this.currency.Name = "currency";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// note
			// 
			resources.ApplyResources(this.note, "note");
			this.note.Name = "note";
			// 
			// AddTransfer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.note);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.currency);
			this.Controls.Add(this.money);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.accountin);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.accountout);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.mydate);
			this.Controls.Add(this.label1);
			this.Menu = this.mainMenu1;
			this.Name = "AddTransfer";
			this.ResumeLayout(false);
		}

		public AddTransfer(MainForm aForm)
		{
			mainForm = aForm;
			InitializeComponent();
			// Each account combo gets its own table: two combo boxes on one table share a binding
			// position, so picking one account would move the other.
			bindAccounts(accountout);
			// Each call runs its own query, so the second combo's table is filled separately from
			// the first.
			bindAccounts(accountin);
			currency.DisplayMember = "NameFull";
			currency.ValueMember = "Cikl";
			currency.DataSource = mainForm.ds_currency.Tables[0];
			// The currency chosen on the main form is preselected. selectedCurrency is held as a
			// string, so it is converted to an int first.
			currency.SelectedValue = Convert.ToInt32(mainForm.selectedCurrency);
			note.ContextMenu = mainForm.copyMenu;
		}

		void bindAccounts(ComboBox combo)
		{
			// Only accounts whose Name column equals the current user are listed, sorted by
			// account name.
			SqlCeDataAdapter da = new SqlCeDataAdapter("SELECT Cikl,Account FROM Accounts where name=@name order by account", mainForm.cn);
			da.SelectCommand.Parameters.AddWithValue("@name", mainForm.currentUser);
			DataTable dt = new DataTable("Accounts");
			da.Fill(dt);
			combo.DisplayMember = "Account";
			combo.ValueMember = "Cikl";
			combo.DataSource = dt;
		}

		/// <summary>
		/// The first failed check focuses its control, shows its message and returns with
		/// DialogResult unset, so the dialog stays open for a correction.
		/// </summary>
		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			if (currency.SelectedValue == null)
			{
				currency.Focus();
				MessageBox.Show(Homebuh.Properties.Resources.CurrencyIncorrect);
				return;
			}
			if (accountout.SelectedValue == null || accountin.SelectedValue == null)
			{
				(accountout.SelectedValue == null ? accountout : accountin).Focus();
				MessageBox.Show(Homebuh.Properties.Resources.AccountIncorrect);
				return;
			}
			// The two Cikl values are compared as strings.
			if (accountout.SelectedValue.ToString() == accountin.SelectedValue.ToString())
			{
				accountin.Focus();
				MessageBox.Show(Homebuh.Properties.Resources.AccSame);
				return;
			}
			double m;
			// The parsed value is not kept here; only the check matters. Zero, negative and
			// unparsable amounts are refused.
			if (!double.TryParse(money.Text, out m) || m <= 0)
			{
				money.Focus();
				MessageBox.Show(Homebuh.Properties.Resources.MoneyIncorrect);
				return;
			}
			this.DialogResult = DialogResult.OK;
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
	}
}
