using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.Data.SqlServerCe;

namespace Homebuh
{
	/// <summary>
	/// Entry dialog of one expense or income: the dialog of the planned operations without the
	/// period, with the rate of a currency other than the default one. Writes only the
	/// subcategory's unit and a missing rate of the day; the caller stores the operation.
	/// </summary>
	public class AddExpenses : AddPlanExpenses
	{
		MainForm mainForm;
		public System.Windows.Forms.TextBox rate;
		private System.Windows.Forms.Label label8;

		public AddExpenses(MainForm aForm, string aType) : base(aForm, aType)
		{
			mainForm=aForm;
			InitializeComponent();
			discount.Text=0.ToString("0.00");
			if (aType!="Expenses")
			{
				Text=Properties.Resources.IncomesAddCaption;
				checkBox1.Text=Properties.Resources.PriceMul;
				Controls["label2"].Text=Properties.Resources.IncomesAddDescr;
			}
			currency_SelectedValueChanged(null,EventArgs.Empty);
		}

		/// <summary>
		/// The amount to store: the sum, or the price times the quantity when checkBox1 is
		/// checked, less the discount in percent.
		/// </summary>
		public double sum()
		{
			double m=double.Parse(money.Text)*(checkBox1.Checked?double.Parse(quantity.Text):1);
			return m-m*double.Parse(discount.Text)/100;
		}

		/// <summary>
		/// The default currency has the rate 1 and hides it; another currency shows the rate of
		/// the chosen day.
		/// </summary>
		public new void currency_SelectedValueChanged(object sender, EventArgs e)
		{
			if (currency.SelectedValue==null)
				return;
			bool def=(currency.SelectedValue.ToString()==mainForm.defaultCurrency);
			rate.Text=(def?1:0).ToString("0.00");
			rate.Visible=!def;
			label8.Visible=!def;
			mydate_ValueChanged(null,EventArgs.Empty);
		}

		/// <summary>
		/// Takes the rate of the day, else the latest earlier one, shown in red.
		/// </summary>
		private void mydate_ValueChanged(object sender, EventArgs e)
		{
			if (currency.SelectedValue==null || currency.SelectedValue.ToString()==mainForm.defaultCurrency)
				return;
			SqlCeDataAdapter da=new SqlCeDataAdapter("select rate,mydate from rate where mycurrency=@cur and datediff(day,mydate,@date)>=0 order by mydate desc",mainForm.cn);
			da.SelectCommand.Parameters.AddWithValue("@cur",Convert.ToInt32(currency.SelectedValue));
			da.SelectCommand.Parameters.AddWithValue("@date",mydate.Value.Date);
			DataTable t=new DataTable();
			da.Fill(t);
			rate.ForeColor=SystemColors.WindowText;
			if (t.Rows.Count==0)
				return;
			rate.Text=Convert.ToDouble(t.Rows[0]["rate"]).ToString();
			if (Convert.ToDateTime(t.Rows[0]["mydate"]).Date!=mydate.Value.Date)
				rate.ForeColor=Color.Red;
		}

		/// <summary>
		/// Runs after the checks of the base dialog: refuses a wrong rate and stores the rate of
		/// the day when the Rate table has none.
		/// </summary>
		private void AddExpenses_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (DialogResult==DialogResult.Cancel || e.Cancel || !rate.Visible)
				return;
			try
			{
				if (double.Parse(rate.Text)<=0)
					throw new System.InvalidOperationException("Incorrect values.");
			}
			catch
			{
				rate.Focus();
				MessageBox.Show(Properties.Resources.RateIncorrect);
				e.Cancel=true;
				return;
			}
			SqlCeCommand cmd=mainForm.cn.CreateCommand();
			cmd.CommandText="insert into rate (rate,mydate,mycurrency) select @rate,@date,@cur where not exists (select * from rate where mycurrency=@cur and datediff(day,mydate,@date)=0)";
			cmd.Parameters.AddWithValue("@rate",double.Parse(rate.Text));
			cmd.Parameters.AddWithValue("@date",mydate.Value.Date);
			cmd.Parameters.AddWithValue("@cur",Convert.ToInt32(currency.SelectedValue));
			cmd.ExecuteNonQuery();
			cmd.Dispose();
		}

		/// <summary>
		/// Adds the rate and lays out the base dialog's controls from this form's resources; the
		/// period controls of the planned operations are not used.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddExpenses));
			this.rate = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			this.rate.Name = "rate";
			this.label8.Name = "label8";
			this.Controls.Add(this.rate);
			this.Controls.Add(this.label8);
			// every control, the base dialog's ones too, takes its place and text from here
			foreach (Control c in this.Controls)
				resources.ApplyResources(c, c.Name);
			for (int i = 0; i < this.Menu.MenuItems.Count; i++)
				resources.ApplyResources(this.Menu.MenuItems[i], "menuItem" + (i + 1));
			this.period.Visible = false;
			resources.ApplyResources(this, "$this");
			this.Name = "AddExpenses";
			this.currency.SelectedValueChanged += new System.EventHandler(this.currency_SelectedValueChanged);
			this.mydate.ValueChanged += new System.EventHandler(this.mydate_ValueChanged);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.AddExpenses_Closing);
			this.ResumeLayout(false);
		}
	}
}
