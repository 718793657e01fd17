/*
 * A dialog that edits an account's name and note plus a start balance and start date for each
 * currency. The constructor loads every currency, left-joined to this account's StartBalans rows,
 * into ds_cur and binds it to a read-only grid. The fields under the grid edit one row at a time:
 * showRow copies the current row out, and storeRow writes it back whenever the grid row changes or
 * OK is pressed. On OK the name is checked for blanks and for a duplicate among the user's other
 * accounts. Rows without a balance are then dropped or zeroed, leaving the result in ds_cur.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlServerCe;

namespace Homebuh
{
	/// <summary>
	/// Добавление/изменение счета со стартовыми балансами по валютам.
	/// </summary>
	public class AddAccount : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		public System.Windows.Forms.TextBox account;
		public System.Windows.Forms.TextBox note;
		private System.Windows.Forms.DataGrid curDataGrid;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle1;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn1;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn2;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn3;
		private System.Windows.Forms.TextBox startBalans;
		private System.Windows.Forms.DateTimePicker startDate;
		private MainForm mainForm;
		/// <summary>
		/// This is the Cikl of the edited account as text, or "" for a new account.
		/// </summary>
		private string acc;
		public System.Data.SqlServerCe.SqlCeDataAdapter da_cur;
		public System.Data.DataSet ds_cur;
		// строка валюты, показанная в полях под гридом
		private int editRow = -1;

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddAccount));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.label1 = new System.Windows.Forms.Label();
			this.account = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.note = new System.Windows.Forms.TextBox();
			this.curDataGrid = new System.Windows.Forms.DataGrid();
			this.dataGridTableStyle1 = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTextBoxColumn1 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn2 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.dataGridTextBoxColumn3 = new System.Windows.Forms.DataGridTextBoxColumn();
			this.label3 = new System.Windows.Forms.Label();
			this.startBalans = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.startDate = new System.Windows.Forms.DateTimePicker();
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
			// account
			// 
			resources.ApplyResources(this.account, "account");
			this.account.Name = "account";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// note
			// 
			resources.ApplyResources(this.note, "note");
			this.note.Name = "note";
			// 
			// curDataGrid
			// 
			this.curDataGrid.BackgroundColor = System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(128)));
			resources.ApplyResources(this.curDataGrid, "curDataGrid");
			this.curDataGrid.Name = "curDataGrid";
			this.curDataGrid.CaptionVisible = false;
			this.curDataGrid.ReadOnly = true;
			this.curDataGrid.RowHeadersVisible = false;
			this.curDataGrid.AllowSorting = false;
			this.curDataGrid.TableStyles.Add(this.dataGridTableStyle1);
			this.curDataGrid.CurrentCellChanged += new System.EventHandler(this.curDataGrid_CurrentCellChanged);
			// 
			// dataGridTableStyle1
			// 
			this.dataGridTableStyle1.GridColumnStyles.Add(this.dataGridTextBoxColumn1);
			this.dataGridTableStyle1.GridColumnStyles.Add(this.dataGridTextBoxColumn2);
			this.dataGridTableStyle1.GridColumnStyles.Add(this.dataGridTextBoxColumn3);
			this.dataGridTableStyle1.MappingName = "Currency";
			this.dataGridTableStyle1.RowHeadersVisible = false;
			// 
			// dataGridTextBoxColumn1
			// 
			this.dataGridTextBoxColumn1.Format = "";
			this.dataGridTextBoxColumn1.FormatInfo = null;
			resources.ApplyResources(this.dataGridTextBoxColumn1, "dataGridTextBoxColumn1");
			// 
			// dataGridTextBoxColumn2
			// 
			this.dataGridTextBoxColumn2.Format = "0.00";
			this.dataGridTextBoxColumn2.FormatInfo = null;
			resources.ApplyResources(this.dataGridTextBoxColumn2, "dataGridTextBoxColumn2");
			// 
			// dataGridTextBoxColumn3
			// 
			this.dataGridTextBoxColumn3.Format = "d";
			this.dataGridTextBoxColumn3.FormatInfo = null;
			resources.ApplyResources(this.dataGridTextBoxColumn3, "dataGridTextBoxColumn3");
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// startBalans
			// 
			resources.ApplyResources(this.startBalans, "startBalans");
			this.startBalans.Name = "startBalans";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// startDate
			// 
			this.startDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			resources.ApplyResources(this.startDate, "startDate");
			this.startDate.Name = "startDate";
			// 
			// AddAccount
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.startDate);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.startBalans);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.curDataGrid);
			this.Controls.Add(this.note);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.account);
			this.Controls.Add(this.label1);
			this.Menu = this.mainMenu1;
			this.Name = "AddAccount";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// конструктор: acc - cikl счета, "" - новый счет
		/// </summary>
		public AddAccount(MainForm aForm, string acc)
		{
			mainForm = aForm;
			this.acc = acc;

			// по строке на каждую валюту, со стартовым балансом счета, если он есть
			da_cur = new SqlCeDataAdapter("select StartBalans.Cikl, Currency.Cikl as ccikl, Currency.NameFull, StartBalans.StartBalans, StartBalans.MyDate "+
				"from Currency left join StartBalans on StartBalans.NumCurrency=Currency.Cikl and StartBalans.AccountSb=@acc order by Currency.NumCurrencyUser", mainForm.cn);
			// A new account passes -1 instead of parsing "", on which Convert.ToInt32 would throw.
			da_cur.SelectCommand.Parameters.AddWithValue("@acc", acc == "" ? -1 : Convert.ToInt32(acc));
			ds_cur = new DataSet();
			da_cur.Fill(ds_cur, "Currency");
			foreach (DataRow dr in ds_cur.Tables[0].Rows)
			{
				// Currencies without a start balance row get today as their date, so showRow can
				// cast MyDate to DateTime with no null test.
				if (dr["MyDate"] == DBNull.Value) dr["MyDate"] = DateTime.Today;
			}

			InitializeComponent();
			note.ContextMenu = mainForm.copyMenu;
			account.ContextMenu = mainForm.copyMenu;
			startBalans.ContextMenu = mainForm.copyMenu;
			// The table is named "Currency", which matches the table style's MappingName, so the
			// three styled columns are used.
			curDataGrid.DataSource = ds_cur.Tables[0];
			// This fills the fields from the grid's current row; if that index is negative, the
			// fields stay blank and editRow stays negative.
			showRow();
		}

		// поля под гридом - из текущей строки
		private void showRow()
		{
			// editRow remembers which row the fields show, so storeRow writes back to that row
			// even after the grid has moved on.
			editRow = curDataGrid.CurrentRowIndex;
			if (editRow < 0) return;
			DataRow dr = ds_cur.Tables[0].Rows[editRow];
			// A null balance shows as an empty box; 1500 shows as "1500.00".
			startBalans.Text = dr["StartBalans"] == DBNull.Value ? "" : Convert.ToDouble(dr["StartBalans"]).ToString("0.00");
			startDate.Value = (DateTime)dr["MyDate"];
		}

		// поля под гридом - в строку, которую они показывают
		private bool storeRow()
		{
			// When no row is shown (editRow -1, also after OK), there is nothing to store, and
			// that counts as success.
			if (editRow < 0) return true;
			DataRow dr = ds_cur.Tables[0].Rows[editRow];
			if (startBalans.Text.Trim() == "")
			{
				dr["StartBalans"] = DBNull.Value;
			}
			else
			{
				try
				{
					// double.Parse uses the current culture; text such as "12x" throws and keeps
					// the user in the box.
					dr["StartBalans"] = double.Parse(startBalans.Text);
				}
				catch
				{
					startBalans.Focus();
					MessageBox.Show(Homebuh.Properties.Resources.MoneyIncorrect);
					return false;
				}
			}
			// Only the date part is kept, dropping any time of day the picker holds.
			dr["MyDate"] = startDate.Value.Date;
			return true;
		}

		private void curDataGrid_CurrentCellChanged(object sender, System.EventArgs e)
		{
			// CurrentCellChanged also fires for a move between columns of the same row; such moves
			// store nothing.
			if (curDataGrid.CurrentRowIndex == editRow) return;
			// неверная сумма - остаемся на строке
			if (!storeRow())
			{
				// Moving back raises the event again with the old row, and that call returns at
				// the first test.
				curDataGrid.CurrentRowIndex = editRow;
				return;
			}
			showRow();
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			// The shown row is stored first, so its balance is validated and included before the
			// name checks.
			if (!storeRow()) return;
			if (account.Text.Trim() == "")
			{
				account.Focus();
				MessageBox.Show(Homebuh.Properties.Resources.NameIncorrect);
				return;
			}
			// такой счет у пользователя уже есть
			SqlCeCommand cmd = mainForm.cn.CreateCommand();
			cmd.CommandText = "select count(*) from Accounts where Name=@name and Account=@account and Cikl<>@acc";
			cmd.Parameters.AddWithValue("@name", Convert.ToInt32(mainForm.currentUser));
			cmd.Parameters.AddWithValue("@account", mainForm.fixStr(account.Text));
			// Cikl<>@acc leaves the edited account itself out of the count, so keeping its name
			// unchanged is not a duplicate.
			cmd.Parameters.AddWithValue("@acc", acc == "" ? -1 : Convert.ToInt32(acc));
			int cnt = Convert.ToInt32(cmd.ExecuteScalar());
			cmd.Dispose();
			if (cnt > 0)
			{
				account.Focus();
				MessageBox.Show(Homebuh.Properties.Resources.AccountExists);
				return;
			}
			// вызывающий разбирает StartBalans каждой строки: новые пустые строки убираем,
			//	у записанных пустой баланс - ноль; грид больше не нужен
			editRow = -1;
			// Unbinding the grid before rows are removed keeps the removals from moving its
			// current cell and reaching storeRow with a stale index.
			curDataGrid.DataSource = null;
			// Walking backwards keeps the indexes of rows still to visit valid while rows are
			// removed.
			for (int i = ds_cur.Tables[0].Rows.Count - 1; i >= 0; i--)
			{
				DataRow dr = ds_cur.Tables[0].Rows[i];
				if (dr["StartBalans"] != DBNull.Value) continue;
				// A null Cikl means the left join found no StartBalans row. For example, a new
				// currency row with an empty balance is removed, while a saved row whose balance
				// was cleared gets 0.
				if (dr["Cikl"] == DBNull.Value)
					ds_cur.Tables[0].Rows.Remove(dr);
				else
					dr["StartBalans"] = 0;
			}
			this.DialogResult = DialogResult.OK;
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
	}
}
