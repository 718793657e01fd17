/*
 * Windows CE form for recording a loan from a creditor or to a debtor: it checks the entered
 * amount, exchange rate and interest terms, then works out how much is still owed. The constructor
 * loads the user's accounts and the counterparty list through MainForm's SQL Server CE connection
 * and binds them, along with the currency table, to combo boxes. Edits to the amount or interest
 * fields show the schedule button only for valid annual-interest input. That visibility later
 * decides how menuItem1_Click computes myrest. Repayments are entered in a CreditorsBack form, and
 * the last repayment row fills total, which is subtracted before the dialog closes with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlServerCe;
using Homebuh.Properties;

namespace Homebuh {
	public class AddCreditor : System.Windows.Forms.Form {
		private System.ComponentModel.IContainer components;
		private MainMenu mainMenu1;
		private PictureBox pictureBox1;
		private GradientFilledButton button2;
		public TextBox rate;
		private Label label8;
		public TextBox money;
		private Label label6;
		private Label label2;
		public ComboBox account;
		public DateTimePicker mydate;
		private Label label1;
		private Label label3;
		private GradientFilledButton button1;
		public ComboBox currency;
		private Label label4;
		private Label label5;
		private Label label7;
		private Label label9;
		private GradientFilledButton button3;
		private GradientFilledButton backButton;
		public TextBox note;
		private Label label10;
		private MenuItem menuItem1;
		private MenuItem menuItem2;
		public ComboBox credListComboBox;
		public ComboBox percentStrComboBox;
		public TextBox percent;
		public TextBox percentPeriod;
		public ComboBox percentPeriodStrComboBox;
		public TextBox total;
		public CheckBox state;
		public CheckBox samepart;
		private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
		MainForm mainForm; //ссылка на бухгалтерию
		string type;
		SqlCeDataAdapter da_accounts;
		DataSet ds_accounts;
		SqlCeDataAdapter da_fio;
		DataSet ds_fio;
		public string cikl; //идентификатор счета(для определения, что новая операция)...
		public bool isAppend; //для определения, что операция стандартная, не переводная
		/// <summary>
		/// menuItem1_Click sets this to the principal plus interest minus total. The constructor
		/// shows its initial zero in total.
		/// </summary>
		public double myrest; //сумма перевода
		public string backDebtColumn; //столбец возвратов со ссылкой на долг
		public CreditorsBack back;
		/// <summary>
		/// Captured in AddCreditor_Load and restored when the input panel hides, after the form was
		/// stretched to the visible desktop.
		/// </summary>
		private int TabOriginalHeight;

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddCreditor));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.button2 = new GradientFilledButton();
			this.rate = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.money = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.account = new System.Windows.Forms.ComboBox();
			this.mydate = new System.Windows.Forms.DateTimePicker();
			this.label1 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.credListComboBox = new System.Windows.Forms.ComboBox();
			this.button1 = new GradientFilledButton();
			this.currency = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.percentStrComboBox = new System.Windows.Forms.ComboBox();
			this.percent = new System.Windows.Forms.TextBox();
			this.percentPeriod = new System.Windows.Forms.TextBox();
			this.percentPeriodStrComboBox = new System.Windows.Forms.ComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.total = new System.Windows.Forms.TextBox();
			this.button3 = new GradientFilledButton();
			this.backButton = new GradientFilledButton();
			this.note = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.state = new System.Windows.Forms.CheckBox();
			this.samepart = new System.Windows.Forms.CheckBox();
			this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel(this.components);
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
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
			// 
			// button2
			// 
			resources.ApplyResources(this.button2, "button2");
			this.button2.Name = "button2";
			this.button2.Click += new System.EventHandler(this.button2_Click_1);
			// 
			// rate
			// 
			resources.ApplyResources(this.rate, "rate");
			this.rate.Name = "rate";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// money
			// 
			resources.ApplyResources(this.money, "money");
			this.money.Name = "money";
			this.money.TextChanged += new System.EventHandler(this.money_TextChanged);
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// account
			// 
			resources.ApplyResources(this.account, "account");
			this.account.Name = "account";
			// 
			// mydate
			// 
			resources.ApplyResources(this.mydate, "mydate");
			this.mydate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.mydate.Name = "mydate";
			this.mydate.ValueChanged += new System.EventHandler(this.mydate_ValueChanged);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// credListComboBox
			// 
			resources.ApplyResources(this.credListComboBox, "credListComboBox");
			this.credListComboBox.Name = "credListComboBox";
			// 
			// button1
			// 
			resources.ApplyResources(this.button1, "button1");
			this.button1.Name = "button1";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// currency
			// 
			resources.ApplyResources(this.currency, "currency");
			this.currency.Name = "currency";
			this.currency.SelectedValueChanged += new System.EventHandler(this.currency_SelectedValueChanged_1);
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// percentStrComboBox
			// 
			resources.ApplyResources(this.percentStrComboBox, "percentStrComboBox");
			this.percentStrComboBox.Name = "percentStrComboBox";
			this.percentStrComboBox.SelectedIndexChanged += new System.EventHandler(this.money_TextChanged);
			// 
			// percent
			// 
			resources.ApplyResources(this.percent, "percent");
			this.percent.Name = "percent";
			this.percent.TextChanged += new System.EventHandler(this.money_TextChanged);
			// 
			// percentPeriod
			// 
			resources.ApplyResources(this.percentPeriod, "percentPeriod");
			this.percentPeriod.Name = "percentPeriod";
			this.percentPeriod.TextChanged += new System.EventHandler(this.money_TextChanged);
			// 
			// percentPeriodStrComboBox
			// 
			resources.ApplyResources(this.percentPeriodStrComboBox, "percentPeriodStrComboBox");
			this.percentPeriodStrComboBox.Name = "percentPeriodStrComboBox";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// total
			// 
			resources.ApplyResources(this.total, "total");
			this.total.Name = "total";
			// 
			// button3
			// 
			resources.ApplyResources(this.button3, "button3");
			this.button3.Name = "button3";
			this.button3.Click += new System.EventHandler(this.button3_Click);
			// 
			// backButton
			// 
			resources.ApplyResources(this.backButton, "backButton");
			this.backButton.Name = "backButton";
			this.backButton.Click += new System.EventHandler(this.backButton_Click);
			// 
			// note
			// 
			resources.ApplyResources(this.note, "note");
			this.note.Name = "note";
			this.note.LostFocus += new System.EventHandler(this.note_LostFocus);
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			// 
			// state
			// 
			resources.ApplyResources(this.state, "state");
			this.state.Name = "state";
			// 
			// samepart
			// 
			resources.ApplyResources(this.samepart, "samepart");
			this.samepart.Name = "samepart";
			// 
			// inputPanel1
			// 
			this.inputPanel1.EnabledChanged += new System.EventHandler(this.inputPanel1_EnabledChanged_1);
			// 
			// AddCreditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.samepart);
			this.Controls.Add(this.note);
			this.Controls.Add(this.label10);
			this.Controls.Add(this.backButton);
			this.Controls.Add(this.button3);
			this.Controls.Add(this.total);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.percentPeriod);
			this.Controls.Add(this.percentPeriodStrComboBox);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.percent);
			this.Controls.Add(this.percentStrComboBox);
			this.Controls.Add(this.currency);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.credListComboBox);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.rate);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.money);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.account);
			this.Controls.Add(this.mydate);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.state);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label4);
			this.Menu = this.mainMenu1;
			this.Name = "AddCreditor";
			this.Load += new System.EventHandler(this.AddCreditor_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.AddCreditor_Closing);
			this.ResumeLayout(false);
		}

		public AddCreditor(MainForm aForm, string aType)	{
			myrest = 0;
			isAppend = true;
			cikl = "";
			backDebtColumn = "cikldebt";
			mainForm = aForm;
			type = aType;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			//предварительная настройка
			if (type == "Creditors")	{
				// backDebtColumn and the list table name both follow type: "Creditors" reads from
				// CreditorsList, any other value uses its own name plus "List".
				backDebtColumn = "ciklcred";
				backButton.Text = Resources.CreditBack;
				Text = Resources.CreditFormTitle;
				label7.Text = Resources.SimpleCredit;
				label2.Text = Resources.IncomesAddDescr;
			}
			// Created once and reused on every backButton click, so its repayment dataset persists
			// between openings.
			back = new CreditorsBack(mainForm, type);

			percentPeriodStrComboBox.Items.Clear();
			percentPeriodStrComboBox.Items.Add(Resources.PeriodMonth);
			percentPeriodStrComboBox.Items.Add(Resources.PeriodYear);
			// Setting SelectedIndex on percentStrComboBox below raises money_TextChanged. The
			// empty amount fails to parse there, so button3 starts hidden. Index 1 means annual
			// interest throughout the form.
			percentPeriodStrComboBox.SelectedIndex = 0;
			percentStrComboBox.Items.Clear();
			percentStrComboBox.Items.Add(Resources.PercentSimple);
			percentStrComboBox.Items.Add(Resources.PercentYear);
			percentStrComboBox.SelectedIndex = 0;

			da_accounts = new SqlCeDataAdapter("", mainForm.cn);
			ds_accounts = new DataSet();
			da_accounts.SelectCommand.CommandText = "select Account,Cikl from Accounts where Name="+
				mainForm.currentUser + " order by account";
			da_accounts.Fill(ds_accounts, "Accounts");
			// DisplayMember and ValueMember are set before DataSource so that SelectedValue yields
			// the account's Cikl key rather than a DataRowView.
			account.DisplayMember = "Account";
			account.ValueMember = "Cikl";
			account.DataSource = ds_accounts.Tables[0];

			da_fio = new SqlCeDataAdapter("", mainForm.cn);
			ds_fio = new DataSet();
			// The table name follows type, so "Debtors" reads DebtorsList and "Creditors" reads
			// CreditorsList.
			da_fio.SelectCommand.CommandText = "select FIO,Cikl from " + type + "List where Name="+
				mainForm.currentUser + " order by fio";
			da_fio.Fill(ds_fio, "FIO");
			credListComboBox.DisplayMember = "FIO";
			credListComboBox.ValueMember = "Cikl";
			credListComboBox.DataSource = ds_fio.Tables[0];

			currency.DisplayMember = "NameFull";
			currency.ValueMember = "Cikl";
			currency.DataSource = mainForm.ds_currency.Tables[0];

			button3.Visible = false;
			
			//выбираем валюту по умолчанию
			currency.SelectedValue = Convert.ToInt32(mainForm.selectedCurrency);
			currency_SelectedValueChanged(null, EventArgs.Empty);
			//по умолчанию устанавливаем полученную сумму возвращаемым за запрос
			total.Text = myrest.ToString("0.00");
			//копирующее меню
			note.ContextMenu = mainForm.copyMenu;
			
		}

		private void button5_Click(object sender, System.EventArgs e) { }

		private void button2_Click(object sender, System.EventArgs e) {
		}

		/// <summary>
		/// After MainForm.AddNewAcc reports success, refills the accounts and selects the user's
		/// row with the largest Cikl, which is taken as the one just added.
		/// </summary>
		private void button2_Click_1(object sender, System.EventArgs e) {
			if (mainForm.AddNewAcc()) {
				ds_accounts.Clear();
				da_accounts.Fill(ds_accounts, "Accounts");
				account.SelectedValue = mainForm.SelectSQL("select max(cikl) from Accounts where Name="+mainForm.currentUser);
			}
		}

		/// <summary>
		/// Both branches open a DebtorsList for the matching list type and then, on success, refill
		/// the names and select the largest Cikl. They differ only in the list name passed.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e) {
			if (type != "Creditors")	{
				if (new DebtorsList(mainForm, "Debtors").addNew()) {
					ds_fio.Clear();
					da_fio.Fill(ds_fio, "FIO");
					credListComboBox.SelectedValue = mainForm.SelectSQL("select max(cikl) from " + type + 
						"List where Name="+mainForm.currentUser);
				}
			}	else	{
				if (new DebtorsList(mainForm, "Creditors").addNew()) {
					ds_fio.Clear();
					da_fio.Fill(ds_fio, "FIO");
					credListComboBox.SelectedValue = mainForm.SelectSQL("select max(cikl) from " + type + 
						"List where Name="+mainForm.currentUser);
				}
			}
		}
		
		private void currency_SelectedValueChanged(object sender, System.EventArgs e) {
		}

		private void menuItem2_Click(object sender, System.EventArgs e) {
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Validation runs in a fixed order. The first failing field gets focus and a message, and
		/// the method returns without setting DialogResult, so the dialog stays open.
		/// </summary>
		private void menuItem1_Click(object sender, System.EventArgs e) {
			string mysql;
			double aa = 0;
			
			// Simple interest has no period, so the period is forced to 0 to let the period check
			// below pass.
			if (percentStrComboBox.SelectedIndex == 0)	{
				percentPeriod.Text = "0";
			}
			//проверка на то, что период ставки не равен нулю
			if (percentPeriod.Text == "")	{
				percentPeriod.Text = "0";
			}
			if (percent.Text == "")	{
				percent.Text = aa.ToString("0.00");
			}
			
			//проверка на то, что в поле ввода счета что-то указано
			if (account.SelectedValue == null) {
				account.Focus();
				MessageBox.Show(Resources.AccountIncorrect);
				return;
			}
			//проверка на то, что в поле ввода FIO что-то указано
			if (credListComboBox.SelectedValue == null) {
				credListComboBox.Focus();
				MessageBox.Show(Resources.NameIncorrect);
				return;
			}
			//проверка поля "Сумма" на правильность
			try {
				if (double.Parse(money.Text) <= 0) {
					throw new InvalidOperationException("Incorrect values.");
				}
			} catch {
				money.Focus();
				MessageBox.Show(Resources.MoneyIncorrect);
				return;
			}
			//проверка поля "Курс валюты" на правильность
			try {
				double a = double.Parse(rate.Text);
				// Only checks that the rate parses, so a rate of 0 is accepted here.
				a.ToString("0.00");
			} catch {
				rate.Focus();
				MessageBox.Show(Resources.RateIncorrect);
				return;
			}
			//проверка поля "Процент" на правильность
			try {
				// A non-numeric percent always fails. A zero or negative percent is rejected only
				// for annual interest (index 1).
				if (double.Parse(percent.Text) <= 0 && percentStrComboBox.SelectedIndex == 1) { //по умолчанию - простые проценты
					//простые проценты можно не указывать
					throw new InvalidOperationException("Incorrect values.");
				}
			} catch {
				percent.Focus();
				MessageBox.Show(Resources.PercentIncorrect);
				return;
			}					
			//проверка поля "Период" на правильность
			try {
				if (int.Parse(percentPeriod.Text) <= 0 && percentStrComboBox.SelectedIndex == 1) {
					//простые проценты можно не указывать
					throw new InvalidOperationException("Incorrect values.");
				}
			} catch {
				percentPeriod.Focus();
				MessageBox.Show(Resources.kredPeriodBad);
				return;
			}
			
			myrest = double.Parse(money.Text);
			// button3 is visible only when money_TextChanged found positive amount, percent and
			// period with annual interest. It therefore doubles as the flag that a payment
			// schedule applies.
			if (button3.Visible)	{
				PayTable payTableF = new PayTable(mainForm);
				
				payTableF.sum = double.Parse(money.Text);
				payTableF.sameparts = samepart.Checked;
				// A period in years is converted to months. For example, 2 with index 1 gives 24,
				// and 2 with index 0 stays 2.
				payTableF.period = (percentPeriodStrComboBox.SelectedIndex == 1)?(int.Parse(percentPeriod.Text)*12):int.Parse(percentPeriod.Text);
				payTableF.percent = double.Parse(percent.Text);
				// The first scheduled payment falls one month after the loan date.
				payTableF.mydate.Value = mydate.Value.AddMonths(1);
				payTableF.reCalc();
				
				myrest += payTableF.totalsum;
				payTableF.Dispose();
			}	else	{
				// Simple interest is charged once on the principal. For example, money 1000 and
				// percent 10 give 1000 + 100 = 1100. With percent 0, myrest stays 1000.
				if (double.Parse(percent.Text) > 0 )	{
					myrest = double.Parse(money.Text) + double.Parse(money.Text)*double.Parse(percent.Text)/100;
				}	
			}
			// Subtracts the repayments already made. For example, 1100 minus a total of 300 leaves
			// 800.
			myrest -= System.Convert.ToDouble(total.Text);
			//меняем основную валюту
			if (currency.SelectedValue.ToString() != mainForm.defaultCurrency)	{
				mysql = mainForm.SelectSQL("select rate from rate where mycurrency="+
					currency.SelectedValue.ToString()+" and mydate='"+mydate.Value.ToString("MM.dd.yyyy")+"'").ToString();
				// A result of "0" is treated as no stored rate for that currency on that day. The
				// entered rate is then saved using MyCultureInfo number formatting.
				if (mysql == "0")	{
					mainForm.ExecSQL("insert into rate (rate,mydate,mycurrency) values ('"+
						double.Parse(rate.Text).ToString(mainForm.MyCultureInfo)+"','"+
						mydate.Value.ToString("MM.dd.yyyy")+"',"+currency.SelectedValue.ToString()+")");
				}
			}	
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Builds the same schedule parameters as menuItem1_Click, so changes to one calculation
		/// must be mirrored in the other. The percent is labelled annual because this button shows
		/// only for annual interest.
		/// </summary>
		private void button3_Click(object sender, System.EventArgs e) {
			//построить график платежей
			PayTable payTableF = new PayTable(mainForm);
			payTableF.sumText.Text = double.Parse(money.Text).ToString("0.00");
			payTableF.percentText.Text = double.Parse(percent.Text).ToString("0.00") + " " + Resources.PercentYear;
			payTableF.periodText.Text = percentPeriod.Text + " " + percentPeriodStrComboBox.Text;
			
			payTableF.sum = double.Parse(money.Text);
			payTableF.sameparts = samepart.Checked;
			payTableF.period = (percentPeriodStrComboBox.SelectedIndex == 1)?(int.Parse(percentPeriod.Text)*12):int.Parse(percentPeriod.Text);
			payTableF.percent = double.Parse(percent.Text);
			payTableF.mydate.Value = mydate.Value.AddMonths(1);
			payTableF.reCalc();
			
			payTableF.ShowDialog();
			payTableF.Dispose();
		}

		/// <summary>
		/// Currency is locked so that repayments stay in the loan's currency. Existing repayments
		/// are reloaded only for a saved loan whose grid is still empty.
		/// </summary>
		private void backButton_Click(object sender, System.EventArgs e) {
			//поменять валюту нельзя
			currency.Enabled = false;
			back.creditCikl = cikl;
			back.currencyCikl = currency.SelectedValue.ToString();
			back.buildGrid();
			if (cikl != "") { //если кредит вообще есть
				if (back.ds_creditorsback.Tables[0].Rows.Count < 1)	{
					back.reloadData();
				}
			}
			back.ShowDialog();
			
			//заполнить конечную сумму возвратов
			if (back.ds_creditorsback.Tables[0].Rows.Count > 0)	{
				// The money value of the last repayment row becomes total.
				total.Text = back.ds_creditorsback.Tables[0].Rows[back.ds_creditorsback.Tables[0].Rows.Count-1]["money"].ToString();
			}
		}

		private void AddCreditor_Load(object sender, System.EventArgs e) {
			//а если новая операция - выбирать нельзя
			currency.Enabled = (cikl == "");
			TabOriginalHeight = Height;
		}

		private void AddCreditor_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
		}

		/// <summary>
		/// Shared by money, percent, percentPeriod and percentStrComboBox. Any parse failure, such
		/// as an empty percent, hides button3. For example, money 1000, percent 12, annual, period
		/// 2 shows it.
		/// </summary>
		private void money_TextChanged(object sender, System.EventArgs e) {
			try {
				button3.Visible = false;
				if (double.Parse(money.Text) > 0 && double.Parse(percent.Text) > 0 && percentStrComboBox.SelectedIndex == 1 && int.Parse(percentPeriod.Text) > 0)	{
					button3.Visible = true;
				}
			} catch {
				button3.Visible = false;
			}
		}

		/// <summary>
		/// The default currency gets a fixed, hidden rate of 1.00. Any other currency clears the
		/// rate to 0.00 and looks up a stored rate for the current date.
		/// </summary>
		public void currency_SelectedValueChanged_1(object sender, System.EventArgs e) {
			if (currency.SelectedValue == null)	{
				return;
			}
			if (currency.SelectedValue.ToString() == mainForm.defaultCurrency)	{
				double a = 1;
				rate.Text = a.ToString("0.00");
				rate.Visible = false;
				label8.Visible = false;
				return;
			}
			double aa = 0;
			rate.Text = aa.ToString("0.00");
			rate.Visible = true;
			label8.Visible = true;
			mydate_ValueChanged(null, EventArgs.Empty);
		}

		/// <summary>
		/// Seeds the calculator with the current amount, and a parse failure simply leaves it
		/// blank. On OK the result is written back with two decimals.
		/// </summary>
		private void pictureBox1_Click(object sender, System.EventArgs e) {
			Calc f = new Calc();
			try {
				f.calc.TokenList.Clear();
				f.calc.AddNumberToken(new Number(Convert.ToDouble(money.Text)));
				f.calc.DoEvaluate();
				f.editBox.EditString = f.calc.Render();
			} catch {
			}
			if (f.ShowDialog() == DialogResult.OK)	{
				money.Text = f.calc.rez.ToString("0.00");
			}
		}

		/// <summary>
		/// A rate stored for the exact date is shown in the normal colour. Otherwise the latest
		/// earlier rate is shown in red to flag that it is not from that day. If none exists, rate
		/// keeps its previous text.
		/// </summary>
		private void mydate_ValueChanged(object sender, System.EventArgs e) {
			string aa;
			if (currency.SelectedValue.ToString() != mainForm.defaultCurrency)	{
				rate.ForeColor = SystemColors.WindowText;;
				aa = mainForm.SelectSQL("select rate from rate where mycurrency="+
					currency.SelectedValue.ToString()+" and mydate='"+mydate.Value.ToString("MM.dd.yyyy")+"'").ToString();
				if (aa == "0")	{
					aa = mainForm.SelectSQL("select rate from rate where mycurrency="+
						currency.SelectedValue.ToString()+" and mydate<='"+mydate.Value.ToString("MM.dd.yyyy")+"' order by mydate desc").ToString();
					if (aa != "0")	{
						rate.ForeColor = System.Drawing.Color.Red;
						rate.Text = aa;
					}
				}	else	{
					rate.Text = aa;
				}
			}
		}

		private void inputPanel1_EnabledChanged(object sender, System.EventArgs e) {
		}

		/// <summary>
		/// When the soft keyboard appears, the form shrinks to the visible desktop and scrolls the
		/// active control into view. When it hides, the original height and border return.
		/// </summary>
		private void inputPanel1_EnabledChanged_1(object sender, System.EventArgs e) {
			if (!inputPanel1.Enabled)	{
				AutoScrollPosition = new System.Drawing.Point(0,0);
				this.Height = TabOriginalHeight;
				this.FormBorderStyle = FormBorderStyle.FixedSingle;
			}	else	{
				this.FormBorderStyle = FormBorderStyle.None;
				this.Height = inputPanel1.VisibleDesktop.Height;
				Control c = mainForm.ActiveControl(this);
				if (c != null)	{
					AutoScrollPosition = c.Location;
				}	
			}
		}

		private void note_LostFocus(object sender, System.EventArgs e) {
		}
	}
}
