using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlServerCe;
using System.Collections.Generic;
using Homebuh.Properties;

namespace Homebuh
{
	/// <summary>
	/// Repayments of one debt ("Debtors") or credit ("Creditors"). The rows are only kept in
	/// ds_creditorsback; Credits writes them to DebtorsBack/CreditorsBack when the debt is saved.
	/// The last row is a totals row whose money is the sum of the repayments.
	/// </summary>
	public class CreditorsBack : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private MainMenu mainMenu1;
		private MenuItem menuItem1;
		private Label label1;
		private Label label2;
		private Label label3;
		private Label label4;
		public DateTimePicker mydate;
		public TextBox money;
		public TextBox rate;
		public TextBox note;
		private Panel panel1;
		private GradientFilledButton addCatButton;
		private GradientFilledButton changeCatButton;
		private GradientFilledButton delCatButton;
		private SizableColumnHeaderDataGrid creditorsbackDataGrid;
		private DataGridTableStyle creditorsbackDataGridTableStyle;
		MainForm mainForm;
		string type;
		SqlCeDataAdapter da_creditorsback;
		public DataSet ds_creditorsback;
		public List<string> deleted;
		public string creditCikl;
		public string currencyCikl;
		DataRow rezRow;

		protected override void Dispose(bool disposing)
		{
			mainForm.saveColumns(creditorsbackDataGrid);
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreditorsBack));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.label1 = new System.Windows.Forms.Label();
			this.mydate = new System.Windows.Forms.DateTimePicker();
			this.label2 = new System.Windows.Forms.Label();
			this.money = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.rate = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.note = new System.Windows.Forms.TextBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.delCatButton = new GradientFilledButton();
			this.changeCatButton = new GradientFilledButton();
			this.addCatButton = new GradientFilledButton();
			this.creditorsbackDataGrid = new SizableColumnHeaderDataGrid();
			this.creditorsbackDataGridTableStyle = new System.Windows.Forms.DataGridTableStyle();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			// 
			// menuItem1
			// 
			resources.ApplyResources(this.menuItem1, "menuItem1");
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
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
			this.mydate.ValueChanged += new System.EventHandler(this.mydate_ValueChanged);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// money
			// 
			resources.ApplyResources(this.money, "money");
			this.money.Name = "money";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// rate
			// 
			resources.ApplyResources(this.rate, "rate");
			this.rate.Name = "rate";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// note
			// 
			resources.ApplyResources(this.note, "note");
			this.note.Name = "note";
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Controls.Add(this.delCatButton);
			this.panel1.Controls.Add(this.changeCatButton);
			this.panel1.Controls.Add(this.addCatButton);
			this.panel1.Name = "panel1";
			// 
			// delCatButton
			// 
			resources.ApplyResources(this.delCatButton, "delCatButton");
			this.delCatButton.Name = "delCatButton";
			this.delCatButton.Click += new System.EventHandler(this.delCatButton_Click);
			// 
			// changeCatButton
			// 
			resources.ApplyResources(this.changeCatButton, "changeCatButton");
			this.changeCatButton.Name = "changeCatButton";
			this.changeCatButton.Click += new System.EventHandler(this.changeCatButton_Click);
			// 
			// addCatButton
			// 
			resources.ApplyResources(this.addCatButton, "addCatButton");
			this.addCatButton.Name = "addCatButton";
			this.addCatButton.Click += new System.EventHandler(this.addCatButton_Click);
			// 
			// creditorsbackDataGrid
			// 
			resources.ApplyResources(this.creditorsbackDataGrid, "creditorsbackDataGrid");
			this.creditorsbackDataGrid.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
			this.creditorsbackDataGrid.Name = "creditorsbackDataGrid";
			this.creditorsbackDataGrid.ReadOnly = true;
			this.creditorsbackDataGrid.RowHeadersVisible = false;
			this.creditorsbackDataGrid.CurrentCellChanged += new System.EventHandler(this.creditorsbackDataGrid_CurrentCellChanged);
			// 
			// creditorsbackDataGridTableStyle
			// 
			this.creditorsbackDataGridTableStyle.MappingName = "CreditorsBack";
			// 
			// CreditorsBack
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.creditorsbackDataGrid);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.note);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.rate);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.money);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.mydate);
			this.Controls.Add(this.label1);
			this.Menu = this.mainMenu1;
			this.Name = "CreditorsBack";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// aType "Creditors" edits CreditorsBack rows, any other value DebtorsBack rows.
		/// </summary>
		public CreditorsBack(MainForm aForm, string aType)
		{
			mainForm = aForm;
			type = (aType == "Creditors") ? "Creditors" : "Debtors";
			creditCikl = "";
			currencyCikl = mainForm.defaultCurrency;
			deleted = new List<string>();
			InitializeComponent();
			if (type == "Creditors")
			{
				Text = Resources.CreditBack;
			}
			// The schema-only fill gives the table its columns before any repayment is loaded,
			// since Credits reads them even when this form was never opened.
			da_creditorsback = new SqlCeDataAdapter("select * from " + type + "Back where 1=0", mainForm.cn);
			ds_creditorsback = new DataSet();
			da_creditorsback.Fill(ds_creditorsback, "CreditorsBack");
			creditorsbackDataGrid.TableStyles.Add(creditorsbackDataGridTableStyle);
			note.ContextMenu = mainForm.copyMenu;
			creditorsbackDataGrid.ContextMenu = mainForm.columsOrderMenu;
		}

		/// <summary>
		/// Rebuilds the columns for the debt's currency and binds the table; called before every
		/// show.
		/// </summary>
		public void buildGrid()
		{
			string shortName = "";
			foreach (DataRow dr in mainForm.ds_currency.Tables[0].Rows)
			{
				if (dr["Cikl"].ToString() == currencyCikl) shortName = dr["NameShort"].ToString();
			}
			creditorsbackDataGrid.DataSource = ds_creditorsback.Tables[0];
			creditorsbackDataGridTableStyle.GridColumnStyles.Clear();
			ColoredTextBoxColumn col = new ColoredTextBoxColumn();
			col.MappingName = "MyDate";
			col.Width = 70;
			col.Format = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
			col.HeaderText = Resources.Date;
			creditorsbackDataGridTableStyle.GridColumnStyles.Add(col);

			col = new ColoredTextBoxColumn();
			col.MappingName = "Money";
			col.Width = 70;
			col.Format = "0.00 '" + (mainForm.curdescr ? shortName : "") + "'";
			col.NullText = "0.00 " + (mainForm.curdescr ? shortName : "");
			col.Alignment = HorizontalAlignment.Center;
			col.HeaderText = Resources.Return;
			creditorsbackDataGridTableStyle.GridColumnStyles.Add(col);

			col = new ColoredTextBoxColumn();
			col.MappingName = "Rate";
			col.Width = 45;
			col.Format = "0.00";
			col.NullText = "";
			col.HeaderText = Resources.Rate;
			creditorsbackDataGridTableStyle.GridColumnStyles.Add(col);

			col = new ColoredTextBoxColumn();
			col.MappingName = "Note";
			col.Width = 55;
			col.NullText = "";
			col.HeaderText = Resources.NoteDesc;
			creditorsbackDataGridTableStyle.GridColumnStyles.Add(col);

			// The rate is asked only for a foreign currency; the default one always has rate 1.
			rate.Visible = label3.Visible = (currencyCikl != mainForm.defaultCurrency);
			mydate.Value = DateTime.Today;
			mydate_ValueChanged(null, EventArgs.Empty);
			money.Text = "";
			note.Text = "";
			mainForm.loadColumns(creditorsbackDataGrid);
		}

		/// <summary>
		/// Loads the stored repayments of creditCikl and adds the totals row.
		/// </summary>
		public void reloadData()
		{
			ds_creditorsback.Clear();
			rezRow = null;
			da_creditorsback.SelectCommand.CommandText = "select * from " + type + "Back where " + (type == "Creditors" ? "ciklcred" : "cikldebt") + "=@cikl order by MyDate";
			da_creditorsback.SelectCommand.Parameters.Clear();
			da_creditorsback.SelectCommand.Parameters.AddWithValue("@cikl", Convert.ToInt32(creditCikl));
			da_creditorsback.Fill(ds_creditorsback, "CreditorsBack");
			refreshTotal();
		}

		/// <summary>
		/// Replaces the totals row by one summing the current repayments.
		/// </summary>
		private void refreshTotal()
		{
			if (rezRow != null && rezRow.RowState != DataRowState.Detached)
			{
				ds_creditorsback.Tables[0].Rows.Remove(rezRow);
			}
			rezRow = (DataRow)mainForm.addRezRow2(creditorsbackDataGrid, ds_creditorsback.Tables[0], null, "MyDate", "Money");
			// Mono's grid takes in added and removed rows only when its list is refreshed.
			if (creditorsbackDataGrid.IsHandleCreated) ((CurrencyManager)creditorsbackDataGrid.BindingContext[ds_creditorsback.Tables[0]]).Refresh();
		}

		/// <summary>
		/// The selected repayment, or null for none or the totals row.
		/// </summary>
		private DataRow currentRow()
		{
			if (creditorsbackDataGrid.CurrentRowIndex < 0) return null;
			CurrencyManager lcm = (CurrencyManager)creditorsbackDataGrid.BindingContext[ds_creditorsback.Tables[0]];
			DataRow row = ((DataRowView)lcm.Current).Row;
			return (row == rezRow) ? null : row;
		}

		/// <summary>
		/// Checks the amount and the rate; on success writes the entered values into row.
		/// </summary>
		private bool setRow(DataRow row)
		{
			double m, r;
			try
			{
				m = double.Parse(money.Text);
				if (m <= 0)
				{
					throw new InvalidOperationException("Incorrect values.");
				}
			}
			catch
			{
				money.Focus();
				MessageBox.Show(Resources.MoneyIncorrect);
				return false;
			}
			try
			{
				r = double.Parse(rate.Text);
				if (r <= 0)
				{
					throw new InvalidOperationException("Incorrect values.");
				}
			}
			catch
			{
				rate.Focus();
				MessageBox.Show(Resources.RateIncorrect);
				return false;
			}
			row["MyDate"] = mydate.Value.Date;
			row["Money"] = m;
			row["Rate"] = r;
			row["Note"] = note.Text;
			return true;
		}

		private void addCatButton_Click(object sender, EventArgs e)
		{
			DataRow row = ds_creditorsback.Tables[0].NewRow();
			if (setRow(row))
			{
				ds_creditorsback.Tables[0].Rows.Add(row);
				refreshTotal();
				money.Text = "";
				note.Text = "";
			}
		}

		private void changeCatButton_Click(object sender, EventArgs e)
		{
			DataRow row = currentRow();
			if (row == null) return;
			if (setRow(row))
			{
				refreshTotal();
			}
		}

		/// <summary>
		/// A stored repayment is remembered in deleted; the row itself is removed, not marked
		/// deleted, because Credits reads every row of the table.
		/// </summary>
		private void delCatButton_Click(object sender, EventArgs e)
		{
			DataRow row = currentRow();
			if (row == null) return;
			if (MessageBox.Show(Resources.DelWarning2, Resources.MainFormCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				if (row["Cikl"] != DBNull.Value)
				{
					deleted.Add(row["Cikl"].ToString());
				}
				ds_creditorsback.Tables[0].Rows.Remove(row);
				refreshTotal();
			}
		}

		/// <summary>
		/// Shows the selected repayment in the input fields, ready to be changed.
		/// </summary>
		private void creditorsbackDataGrid_CurrentCellChanged(object sender, EventArgs e)
		{
			DataRow row = currentRow();
			if (row == null) return;
			mydate.Value = Convert.ToDateTime(row["MyDate"]);
			money.Text = Convert.ToDouble(row["Money"]).ToString("0.00");
			rate.Text = Convert.ToDouble(row["Rate"]).ToString("0.00");
			note.Text = row["Note"].ToString();
			if (creditorsbackDataGrid.CurrentRowIndex >= 0) creditorsbackDataGrid.Select(creditorsbackDataGrid.CurrentRowIndex);
		}

		/// <summary>
		/// For a foreign currency the rate of the chosen day is offered, else the latest earlier
		/// one in red.
		/// </summary>
		private void mydate_ValueChanged(object sender, EventArgs e)
		{
			if (currencyCikl == mainForm.defaultCurrency)
			{
				rate.Text = (1.0).ToString("0.00");
				return;
			}
			SqlCeCommand cmd = mainForm.cn.CreateCommand();
			cmd.CommandText = "select rate,mydate from rate where mycurrency=@cur and datediff(day,mydate,@date)>=0 order by mydate desc";
			cmd.Parameters.AddWithValue("@cur", Convert.ToInt32(currencyCikl));
			cmd.Parameters.AddWithValue("@date", mydate.Value.Date);
			SqlCeResultSet res = cmd.ExecuteResultSet(ResultSetOptions.Scrollable);
			rate.Text = (0.0).ToString("0.00");
			rate.ForeColor = SystemColors.WindowText;
			if (res.ReadFirst())
			{
				rate.Text = Convert.ToDouble(res["rate"]).ToString("0.00");
				if (Convert.ToDateTime(res["mydate"]).Date != mydate.Value.Date) rate.ForeColor = Color.Red;
			}
			res.Close();
			cmd.Dispose();
		}

		/// <summary>
		/// The totals row is made anew on every show, also for a debt without repayments: it
		/// counts for the rebuilt columns, and the grid, which takes the focus on showing, must
		/// have its rows by then.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			if (Visible) refreshTotal();
			base.OnVisibleChanged(e);
		}

		private void menuItem1_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
		}
	}
}
