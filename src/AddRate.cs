using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlServerCe;

namespace Homebuh
{
	/// <summary>
	/// Rates of every currency other than the default one for one date. The form writes the Rate
	/// table itself.
	/// </summary>
	public class AddRate : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.DateTimePicker mydate;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Panel panel1;
		private MainForm mainForm;
		private DataTable currencies;
		private TextBox[] rates;
		// The date being changed; empty for a new date.
		private string oldDate;

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddRate));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.label1 = new System.Windows.Forms.Label();
			this.mydate = new System.Windows.Forms.DateTimePicker();
			this.label2 = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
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
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.AutoScroll = true;
			this.panel1.Name = "panel1";
			// 
			// AddRate
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.mydate);
			this.Controls.Add(this.label1);
			this.Menu = this.mainMenu1;
			this.Name = "AddRate";
			this.ResumeLayout(false);
		}

		/// <param name="date">The date whose rates are changed, or "" for a new date.</param>
		public AddRate(MainForm aForm, string date)
		{
			mainForm = aForm;
			oldDate = date;
			InitializeComponent();
			SqlCeDataAdapter da = new SqlCeDataAdapter("select Cikl,NameFull from Currency where cikl<>@cikl order by NumCurrencyUser", mainForm.cn);
			da.SelectCommand.Parameters.AddWithValue("@cikl", mainForm.defaultCurrency);
			currencies = new DataTable("Currency");
			da.Fill(currencies);
			// One caption and one input per currency, one under the other; the panel scrolls when
			// they do not fit.
			rates = new TextBox[currencies.Rows.Count];
			for (int i = 0; i < rates.Length; i++)
			{
				Label caption = new Label();
				caption.Text = currencies.Rows[i]["NameFull"].ToString();
				caption.Bounds = new Rectangle(3, 3 + i * 26, 130, 20);
				rates[i] = new TextBox();
				rates[i].Bounds = new Rectangle(136, 3 + i * 26, 80, 21);
				panel1.Controls.Add(caption);
				panel1.Controls.Add(rates[i]);
			}
			if (oldDate != "")
				mydate.Value = Convert.ToDateTime(oldDate);
			loadRates();
			// A changed date keeps the rates being edited; a new date shows the rates known for it.
			if (oldDate == "")
				mydate.ValueChanged += new System.EventHandler(this.mydate_ValueChanged);
		}

		/// <summary>
		/// Shows each currency's rate for the chosen date, or else its latest earlier rate in red.
		/// </summary>
		void loadRates()
		{
			for (int i = 0; i < rates.Length; i++)
			{
				SqlCeDataAdapter da = new SqlCeDataAdapter("select rate,mydate from rate where mycurrency=@cur and mydate<=@date order by mydate desc", mainForm.cn);
				da.SelectCommand.Parameters.AddWithValue("@cur", currencies.Rows[i]["Cikl"]);
				da.SelectCommand.Parameters.AddWithValue("@date", mydate.Value.Date);
				DataSet ds = new DataSet();
				da.Fill(ds, 0, 1, "Rate");
				rates[i].Text = "";
				if (ds.Tables[0].Rows.Count > 0)
				{
					DataRow row = ds.Tables[0].Rows[0];
					rates[i].Text = Convert.ToDouble(row["rate"]).ToString("0.0000");
					rates[i].ForeColor = Convert.ToDateTime(row["mydate"]).Date == mydate.Value.Date ? SystemColors.WindowText : Color.Red;
				}
			}
		}

		private void mydate_ValueChanged(object sender, System.EventArgs e)
		{
			loadRates();
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			double[] values = new double[rates.Length];
			for (int i = 0; i < rates.Length; i++)
			{
				if (!double.TryParse(rates[i].Text, out values[i]) || values[i] <= 0)
				{
					rates[i].Focus();
					MessageBox.Show(Homebuh.Properties.Resources.RateIncorrect);
					return;
				}
			}
			// Moving the rates of a date to another date drops those of the old date first, as the
			// rate list deletes a date for every currency.
			if (oldDate != "" && Convert.ToDateTime(oldDate).Date != mydate.Value.Date)
			{
				execRate("insert into DeletedItems (TableName,pkCikl) select 'Rate' as TableName,pkCikl from Rate where not pkCikl is null and mydate=@date", null, Convert.ToDateTime(oldDate).Date, 0);
				execRate("delete from Rate where mydate=@date", null, Convert.ToDateTime(oldDate).Date, 0);
			}
			for (int i = 0; i < rates.Length; i++)
			{
				object cur = currencies.Rows[i]["Cikl"];
				execRate("insert into ModifiedItems (TableName,pkCikl) select 'Rate',pkcikl from Rate where not pkcikl is null and mycurrency=@cur and mydate=@date", cur, mydate.Value.Date, 0);
				if (execRate("update Rate set Rate=@rate where mycurrency=@cur and mydate=@date", cur, mydate.Value.Date, values[i]) == 0)
					execRate("insert into Rate (Rate,MyDate,MyCurrency) values (@rate,@date,@cur)", cur, mydate.Value.Date, values[i]);
			}
			this.DialogResult = DialogResult.OK;
		}

		int execRate(string sql, object cur, DateTime date, double value)
		{
			SqlCeCommand cmd = mainForm.cn.CreateCommand();
			cmd.CommandText = sql;
			if (cur != null) cmd.Parameters.AddWithValue("@cur", cur);
			cmd.Parameters.AddWithValue("@date", date);
			if (sql.IndexOf("@rate") >= 0) cmd.Parameters.AddWithValue("@rate", value);
			int n = cmd.ExecuteNonQuery();
			cmd.Dispose();
			return n;
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
	}
}
