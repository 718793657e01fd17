/*
 * Runs a modal dialog that gathers report options: a period mode with its date range, a currency,
 * a names choice and several include flags. The constructor selects the first entry of each combo.
 * Setting the period index raises period_SelectedIndexChanged, which shows, hides, enables and
 * fills the two date pickers for the chosen mode. The menu items only set DialogResult, and the
 * chosen values stay in the public controls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Homebuh
{
	/// <summary>
	/// Summary description for DohodProp.
	/// </summary>
	public class DohodProp : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		public System.Windows.Forms.DateTimePicker dateFrom;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		public System.Windows.Forms.DateTimePicker dateTo;
		public System.Windows.Forms.ComboBox period;
		private System.Windows.Forms.Label label3;
		public System.Windows.Forms.ComboBox currency;
		private System.Windows.Forms.Label label4;
		public System.Windows.Forms.ComboBox names;
		private System.Windows.Forms.Label label5;
		public System.Windows.Forms.CheckBox accounts;
		public System.Windows.Forms.CheckBox categories;
		public System.Windows.Forms.CheckBox count;
		private System.Windows.Forms.Label label6;
		/// <summary>
		/// Needed by period_SelectedIndexChanged to query the earliest and latest record dates.
		/// </summary>
		private MainForm mainForm;
		public System.Windows.Forms.CheckBox subcategories;
		public System.Windows.Forms.CheckBox useDolg;
		public System.Windows.Forms.CheckBox dontuseBack;

		#region  Windows Form Designer generated code 

		private System.ComponentModel.IContainer components;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DohodProp));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.dateFrom = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.dateTo = new System.Windows.Forms.DateTimePicker();
            this.period = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.currency = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.names = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.accounts = new System.Windows.Forms.CheckBox();
            this.categories = new System.Windows.Forms.CheckBox();
            this.count = new System.Windows.Forms.CheckBox();
            this.subcategories = new System.Windows.Forms.CheckBox();
            this.useDolg = new System.Windows.Forms.CheckBox();
            this.dontuseBack = new System.Windows.Forms.CheckBox();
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
            // dateFrom
            // 
            this.dateFrom.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            resources.ApplyResources(this.dateFrom, "dateFrom");
            this.dateFrom.Name = "dateFrom";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // dateTo
            // 
            this.dateTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            resources.ApplyResources(this.dateTo, "dateTo");
            this.dateTo.Name = "dateTo";
            // 
            // period
            // 
            this.period.Items.Add(resources.GetString("period.Items"));
            this.period.Items.Add(resources.GetString("period.Items1"));
            this.period.Items.Add(resources.GetString("period.Items2"));
            this.period.Items.Add(resources.GetString("period.Items3"));
            this.period.Items.Add(resources.GetString("period.Items4"));
            resources.ApplyResources(this.period, "period");
            this.period.Name = "period";
            this.period.SelectedIndexChanged += new System.EventHandler(this.period_SelectedIndexChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // currency
            // 
            this.currency.Items.Add(resources.GetString("currency.Items"));
            this.currency.Items.Add(resources.GetString("currency.Items1"));
            resources.ApplyResources(this.currency, "currency");
            this.currency.Name = "currency";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // names
            // 
            this.names.Items.Add(resources.GetString("names.Items"));
            this.names.Items.Add(resources.GetString("names.Items1"));
            resources.ApplyResources(this.names, "names");
            this.names.Name = "names";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // accounts
            // 
            this.accounts.Checked = true;
            this.accounts.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.accounts, "accounts");
            this.accounts.Name = "accounts";
            // 
            // categories
            // 
            this.categories.Checked = true;
            this.categories.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.categories, "categories");
            this.categories.Name = "categories";
            // 
            // count
            // 
            this.count.Checked = true;
            this.count.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.count, "count");
            this.count.Name = "count";
            this.count.CheckStateChanged += new System.EventHandler(this.checkBox3_CheckStateChanged);
            // 
            // subcategories
            // 
            this.subcategories.Checked = true;
            this.subcategories.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.subcategories, "subcategories");
            this.subcategories.Name = "subcategories";
            // 
            // useDolg
            // 
            resources.ApplyResources(this.useDolg, "useDolg");
            this.useDolg.Name = "useDolg";
            this.useDolg.CheckStateChanged += new System.EventHandler(this.useDolg_CheckStateChanged);
            // 
            // dontuseBack
            // 
            resources.ApplyResources(this.dontuseBack, "dontuseBack");
            this.dontuseBack.Name = "dontuseBack";
            // 
            // DohodProp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.dontuseBack);
            this.Controls.Add(this.useDolg);
            this.Controls.Add(this.count);
            this.Controls.Add(this.subcategories);
            this.Controls.Add(this.categories);
            this.Controls.Add(this.accounts);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.names);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.currency);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.period);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.dateTo);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.dateFrom);
            this.Controls.Add(this.label1);
            this.Menu = this.mainMenu1;
            this.Name = "DohodProp";
            this.ResumeLayout(false);

		}
		#endregion


		public DohodProp(MainForm aForm)
		{//инициализация доходов - расходов

			// Set before the period index below, since that change already runs the handler that
			// calls mainForm.SelectSQL.
			mainForm = aForm;

			InitializeComponent();
			// отображаем по текущей валюте данные
			currency.SelectedIndex = 0;
			period.SelectedIndex = 0;
			names.SelectedIndex = 0;
		}

		/// <summary>
		/// dontuseBack can be changed only while useDolg is checked.
		/// </summary>
		private void useDolg_CheckStateChanged(object sender, System.EventArgs e)
		{
			dontuseBack.Enabled = useDolg.Checked;			
		}

		/// <summary>
		/// Nothing is checked here; OK simply closes the dialog with the current control values.
		/// </summary>
		private void menuItem1_Click(object sender, System.EventArgs e)
		{// выбрали пункт ингменю Сформировать 
			this.DialogResult = DialogResult.OK;
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{// выбрали пункт ингменю отмена
			this.DialogResult = DialogResult.Cancel;
		}

		private void checkBox3_CheckStateChanged(object sender, System.EventArgs e)
		{
		}

		private void period_SelectedIndexChanged(object sender, System.EventArgs e)
		{// выбрали  значение в combobox
			// Index 0 is all time, 1 a month, 2 the current week, 3 today and 4 a custom range;
			// label2, label3 and dateTo are shown only for the modes with two dates.
			switch (period.SelectedIndex)
			{
				case 0: //за все время
					//отображаем даты и отключаем
					dateFrom.Enabled = false;
					dateFrom.Visible = true;
					dateFrom.CustomFormat = "dd MMMM yyyy";
					// For "all time", the range runs from the earliest record date to the latest
					// in accountsdetail. Both pickers are disabled so the range cannot be edited.
					// SelectSQL gives "0" while there are no operations: the range is then today.
					object first = mainForm.SelectSQL("select min(mydate) from  accountsdetail ");
					dateFrom.Value = first is DateTime ? (DateTime)first : DateTime.Today;
					dateTo.Enabled = false;
					dateTo.Visible = true;
					object last = mainForm.SelectSQL("select max(mydate) from  accountsdetail ");
					dateTo.Value = last is DateTime ? (DateTime)last : DateTime.Today;
					dateTo.CustomFormat = "dd MMMM yyyy";
					label2.Visible = true;
					label3.Visible = true;
					return;
				// Only dateFrom stays visible, in a month-and-year format, so the user picks a
				// month; dateTo is hidden and keeps whatever value it had.
				case 1: // за месяц
					//отображаем даты и отключаем
					dateFrom.Enabled = true;	
					dateFrom.Value = DateTime.Today;
					dateFrom.CustomFormat = "MMMM yyyy";
					dateTo.Visible = false;
					label2.Visible = false;
					label3.Visible = false;
					return;
				case 2:// текущая неделя
					//отображаем даты и отключаем
					dateFrom.Enabled = false;
					dateFrom.Visible = true;
					int i;
					DateTime d;
					d = DateTime.Today;
					//находим начило недели
					i = Convert.ToInt32(d.DayOfWeek - 1);
					if (i == -1) i = 6;
					dateFrom.CustomFormat = "dd MMMM yyyy";
					dateFrom.Value = DateTime.Today.AddDays(-i);
					dateTo.Enabled = false;
					dateTo.Visible = true;
					dateTo.Value = DateTime.Today;
					dateTo.CustomFormat = "dd MMMM yyyy";
					label2.Visible = true;
					label3.Visible = true;
					return;
				// Only dateFrom is shown, fixed to today; dateTo is hidden and not updated.
				case 3:// сегодня
					//отображаем даты и отключаем
					dateFrom.Enabled = false;
					dateFrom.Value = DateTime.Today;
					dateFrom.CustomFormat = "dd MMMM yyyy";
					dateTo.Visible = false;
					label2.Visible = false;
					label3.Visible = false;
					return;
				// The one mode where both pickers are editable; both restart at today in a numeric
				// day format.
				case 4: // указать период
					//отображаем даты и включаем
					dateFrom.Enabled = true;
					dateFrom.Visible = true;
					dateFrom.CustomFormat = "dd.MM.yyyy";
					dateFrom.Value = DateTime.Today;
					dateTo.Enabled = true;
					dateTo.Visible = true;
					dateTo.Value = DateTime.Today;
					dateTo.CustomFormat = "dd.MM.yyyy";
					label2.Visible = true;
					label3.Visible = true;
					return;
			
			}
		}
	}
}
