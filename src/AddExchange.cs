/*
 * Runs a modal dialog for recording a currency exchange: a date, an account, an amount and
 * currency given out, an amount and currency received, and a note. The constructor loads the
 * current user's accounts and two copies of the currency list through mainForm.cn, then binds them
 * to the combo boxes that InitializeComponent creates. The OK menu item checks the choices and
 * amounts and sets DialogResult. That closes the dialog and runs the Closing handler, which checks
 * again and can cancel the close. The input panel handler shrinks the form while the soft keyboard
 * is up and restores it afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlServerCe;

namespace Homebuh
{
	/// <summary>
	/// Summary description for AddExchange.
	/// </summary>
	public class AddExchange : System.Windows.Forms.Form
	{
		#region  Windows Form Designer generated code 

		/// <summary>
		/// Owns inputPanel1, so the Dispose override below releases it together with the form.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
		private System.Windows.Forms.Label label4;
		public System.Windows.Forms.DateTimePicker mydate;
		public System.Windows.Forms.ComboBox account;
		public System.Windows.Forms.ComboBox curOut;
		public System.Windows.Forms.TextBox moneyOut;
		public System.Windows.Forms.TextBox moneyIn;
		public System.Windows.Forms.ComboBox curIn;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		public System.Windows.Forms.TextBox note;
		private System.Windows.Forms.Label label8;
		private MainForm mainForm;
		public System.Data.SqlServerCe.SqlCeDataAdapter da_accounts;
		public System.Data.DataSet ds_accounts;
		public System.Data.SqlServerCe.SqlCeDataAdapter da_curIn;
		public System.Data.DataSet ds_curIn;
		public System.Data.SqlServerCe.SqlCeDataAdapter da_curOut;
		public System.Data.DataSet ds_curOut;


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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddExchange));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.mydate = new System.Windows.Forms.DateTimePicker();
            this.account = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.curOut = new System.Windows.Forms.ComboBox();
            this.moneyOut = new System.Windows.Forms.TextBox();
            this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel(this.components);
            this.moneyIn = new System.Windows.Forms.TextBox();
            this.curIn = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.note = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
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
            this.mydate.Name = "mydate";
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
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            this.label3.ParentChanged += new System.EventHandler(this.label3_ParentChanged);
            // 
            // curOut
            // 
            resources.ApplyResources(this.curOut, "curOut");
            this.curOut.Name = "curOut";
            this.curOut.SelectedIndexChanged += new System.EventHandler(this.comboBox2_SelectedIndexChanged);
            // 
            // moneyOut
            // 
            resources.ApplyResources(this.moneyOut, "moneyOut");
            this.moneyOut.Name = "moneyOut";
            this.moneyOut.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            // 
            // inputPanel1
            // 
            this.inputPanel1.EnabledChanged += new System.EventHandler(this.inputPanel1_EnabledChanged);
            // 
            // moneyIn
            // 
            resources.ApplyResources(this.moneyIn, "moneyIn");
            this.moneyIn.Name = "moneyIn";
            this.moneyIn.LostFocus += new System.EventHandler(this.moneyIn_LostFocus);
            // 
            // curIn
            // 
            resources.ApplyResources(this.curIn, "curIn");
            this.curIn.Name = "curIn";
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
            this.note.LostFocus += new System.EventHandler(this.note_LostFocus_1);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // AddExchange
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.note);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.moneyIn);
            this.Controls.Add(this.curIn);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.moneyOut);
            this.Controls.Add(this.curOut);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.account);
            this.Controls.Add(this.mydate);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Menu = this.mainMenu1;
            this.Name = "AddExchange";
            this.Load += new System.EventHandler(this.AddExchange_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.AddExchange_Closing);
            this.ResumeLayout(false);

		}
		
		#endregion


		/// <summary>
		/// конструктор Обмен валют
		/// </summary>
		public AddExchange(MainForm aForm)
		{// передаем главную форму и оперделяем датасеты 

			// mainForm must be set first, because every adapter below queries through its
			// connection.
			mainForm = aForm;

			da_accounts = new System.Data.SqlServerCe.SqlCeDataAdapter("SELECT Cikl,Account FROM Accounts where name=@name order by account",mainForm.cn);
			// The @name parameter limits the list to accounts whose name column equals
			// mainForm.currentUser.
			da_accounts.SelectCommand.Parameters.AddWithValue("@name", mainForm.currentUser);
			ds_accounts = new System.Data.DataSet();
			da_accounts.Fill(ds_accounts,"Accounts");
																							   
			da_curIn = new System.Data.SqlServerCe.SqlCeDataAdapter("SELECT Cikl,NameFull FROM Currency order by numcurrencyuser",mainForm.cn);
			ds_curIn = new System.Data.DataSet();
			da_curIn.Fill(ds_curIn,"Currency");

			// Same query as for curIn, but into a separate DataSet, so the two currency combos are
			// bound to different tables and keep separate selections.
			da_curOut = new System.Data.SqlServerCe.SqlCeDataAdapter("SELECT Cikl,NameFull FROM Currency order by numcurrencyuser",mainForm.cn);
			ds_curOut = new System.Data.DataSet();
			da_curOut.Fill(ds_curOut,"Currency");
			
			
			// The combo boxes exist only after InitializeComponent, so binding must follow it;
			// each SelectedValue then yields the chosen row's Cikl.
			InitializeComponent();
			account.DisplayMember = "Account";
			account.ValueMember = "Cikl";
			account.DataSource = ds_accounts.Tables[0];

			curIn.DisplayMember = "NameFull";
			curIn.ValueMember = "Cikl";
			curIn.DataSource = ds_curIn.Tables[0];

			curOut.DisplayMember = "NameFull";
			curOut.ValueMember = "Cikl";
			curOut.DataSource = ds_curOut.Tables[0];

		
		}



		private void label3_ParentChanged(object sender, System.EventArgs e)
		{
		}

		private void comboBox2_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}

		private void textBox1_TextChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Checks run in a fixed order: incoming currency, account, received amount, given amount.
		/// The first failure focuses that control, shows a message and leaves the dialog open.
		/// </summary>
		private void menuItem1_Click(object sender, System.EventArgs e)
		{
           
			if (curIn.SelectedValue==null) 
			{//если не указали валюту расходов
				curIn.Focus();
				MessageBox.Show(Homebuh.Properties.Resources.CurrencyIncorrect);
				return;
			}
			if (account.SelectedValue==null) 
			{//если не указали счет
				account.Focus();
				MessageBox.Show(Homebuh.Properties.Resources.AccountIncorrect);
				return;
			}
			// The bare catch handles both a parse failure and the throw for non-positive values,
			// so "abc", an empty box, "0" and "-5" all end in the same message.
			try 
			{
				if (double.Parse(moneyIn.Text) <=0 )
				{
					throw new InvalidOperationException("Incorrect values.");					
				}
			}
			catch
			{
				moneyIn.Focus();
				MessageBox.Show(Homebuh.Properties.Resources.MoneyIncorrect);
				return;
			}
			try 
			{
				if (double.Parse(moneyOut.Text) <=0 )
				{
					throw new InvalidOperationException("Incorrect values.");					
				}
			}
			catch
			{
				moneyOut.Focus();
				MessageBox.Show(Homebuh.Properties.Resources.MoneyIncorrect);
				return;
			}

			
		
			
			this.DialogResult = DialogResult.OK;
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;		
		}

		private void AddExchange_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (this.DialogResult == DialogResult.Cancel) 
			{ //если нажали отмена то выходим
				return;
			}
			// Compares the two Cikl values as strings; picking the same currency on both sides,
			// say both "3", cancels the close.
			if (curIn.SelectedValue.ToString() == curOut.SelectedValue.ToString()) 
			{
				MessageBox.Show(Homebuh.Properties.Resources.MoneyIncorrect);
				e.Cancel = true;
				return;
			}
			// Parses both amounts again, checking only the format; unlike the OK handler, zero or
			// negative numbers pass here.
			try 
			{
				double.Parse(moneyIn.Text);
				double.Parse(moneyOut.Text);
			}
			catch
			{
				MessageBox.Show(Homebuh.Properties.Resources.MoneyIncorrect);
				e.Cancel = true;
			}
			
		}
		/// <summary>
		/// Form height saved on Load and restored when the input panel hides; it holds 0 until Load
		/// runs.
		/// </summary>
		private int TabOriginalHeight;

		private void inputPanel1_EnabledChanged(object sender, System.EventArgs e)
		{
			// Проверка состояния панели ввода.
			if (!inputPanel1.Enabled)
			{
				// Скрытие панели ввода.	
				this.AutoScrollPosition = Point.Empty;
				this.Height = TabOriginalHeight;
				this.FormBorderStyle = FormBorderStyle.Sizable;
			}
			else
			{// открытие панели ввода.
				// While the soft keyboard is up, the form goes borderless and shrinks to the
				// visible desktop height. It then scrolls to the control that
				// mainForm.ActiveControl returns, if there is one.
				this.FormBorderStyle = FormBorderStyle.None;
				this.Height = inputPanel1.VisibleDesktop.Height;
				Control ctr = mainForm.ActiveControl(this);
				if (ctr != null) this.AutoScrollPosition = ctr.Location;
			}

		}

		private void AddExchange_Load(object sender, System.EventArgs e)
		{
			// Запоминаем исходную высоту формы.
			TabOriginalHeight = this.Height;
		}

		private void moneyIn_LostFocus(object sender, System.EventArgs e)
		{
		}

		private void note_GotFocus(object sender, System.EventArgs e)
		{
		}

		private void note_LostFocus(object sender, System.EventArgs e)
		{
		}

		private void note_LostFocus_1(object sender, System.EventArgs e)
		{
			
		}

		
	}
}
