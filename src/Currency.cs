/*
 * Shows the currencies held in the main form's shared ds_currency table in a grid and lets the
 * user add, edit or delete them through one reused AddCurrency dialog. Each action writes to the
 * database with SQL strings built in code and run through the main form's ExecSQL or InsertValues.
 * Affected pkCikl values are logged in ModifiedItems or DeletedItems, then ds_currency is cleared,
 * refilled and the grid cursor restored. The handlers keep the CurDefault flag, the
 * NumCurrencyUser ordering and the main form's defaultCurrency fields in step with each other.
 * Grid column layout is restored in the constructor and saved in Dispose, and closing is refused
 * while the default check fails.
 */
namespace Homebuh {
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Data;
    using System.Data.SqlServerCe;
    using DataGridCustomColumns;

    /// <summary>
    /// Modal currency list window; all data access goes through the MainForm passed to the
    /// constructor.
    /// </summary>
    public class Currency : System.Windows.Forms.Form {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.DataGrid CurrencyDataGrid;
        private System.Windows.Forms.DataGridTableStyle dataGridTableStyle1;
        private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn1;
        private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn2;
        private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn3;
        private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn4;
        private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn6;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.MenuItem menuItem4;
        private System.Windows.Forms.Panel panel1;
        private Homebuh.GradientFilledButton delCatButton;
        private Homebuh.GradientFilledButton changeCatButton;
        private Homebuh.GradientFilledButton addCatButton;

        /// <summary>
        /// Supplies ds_currency, da_currency, the default-currency fields and the SQL helpers used
        /// by every handler; set first in the constructor and used again in Dispose.
        /// </summary>
        private MainForm mainForm;
        /// <summary>
        /// Created once in the constructor and reused for both adding and editing, so each handler
        /// must reset or refill every field it relies on before ShowDialog.
        /// </summary>
        private AddCurrency addForm;

		protected override void Dispose( bool disposing )
		{
            // Saves the grid layout before components are disposed, while the grid and its column
            // styles still exist.
            mainForm.saveColumns(this.CurrencyDataGrid);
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
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Currency));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.CurrencyDataGrid = new System.Windows.Forms.DataGrid();
            this.dataGridTableStyle1 = new System.Windows.Forms.DataGridTableStyle();
            this.dataGridTextBoxColumn1 = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dataGridTextBoxColumn2 = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dataGridTextBoxColumn6 = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dataGridTextBoxColumn3 = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dataGridTextBoxColumn4 = new System.Windows.Forms.DataGridTextBoxColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.delCatButton = new Homebuh.GradientFilledButton();
            this.changeCatButton = new Homebuh.GradientFilledButton();
            this.addCatButton = new Homebuh.GradientFilledButton();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuItem3);
            this.mainMenu1.MenuItems.Add(this.menuItem2);
            // 
            // menuItem3
            // 
            this.menuItem3.MenuItems.Add(this.menuItem1);
            this.menuItem3.MenuItems.Add(this.menuItem4);
            resources.ApplyResources(this.menuItem3, "menuItem3");
            this.menuItem3.Popup += new System.EventHandler(this.menuItem3_Popup);
            this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
            // 
            // menuItem1
            // 
            resources.ApplyResources(this.menuItem1, "menuItem1");
            this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
            // 
            // menuItem4
            // 
            resources.ApplyResources(this.menuItem4, "menuItem4");
            this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
            // 
            // menuItem2
            // 
            resources.ApplyResources(this.menuItem2, "menuItem2");
            this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
            // 
            // CurrencyDataGrid
            // 
            this.CurrencyDataGrid.BackgroundColor = System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(128)));
            resources.ApplyResources(this.CurrencyDataGrid, "CurrencyDataGrid");
            this.CurrencyDataGrid.Name = "CurrencyDataGrid";
            this.CurrencyDataGrid.RowHeadersVisible = false;
            this.CurrencyDataGrid.TableStyles.Add(this.dataGridTableStyle1);
            this.CurrencyDataGrid.LostFocus += new System.EventHandler(this.CurrencyDataGrid_LostFocus);
            this.CurrencyDataGrid.DoubleClick += new System.EventHandler(this.CurrencyDataGrid_DoubleClick);
            // 
            // dataGridTableStyle1
            // 
            this.dataGridTableStyle1.GridColumnStyles.Add(this.dataGridTextBoxColumn1);
            this.dataGridTableStyle1.GridColumnStyles.Add(this.dataGridTextBoxColumn2);
            this.dataGridTableStyle1.GridColumnStyles.Add(this.dataGridTextBoxColumn6);
            this.dataGridTableStyle1.GridColumnStyles.Add(this.dataGridTextBoxColumn3);
            this.dataGridTableStyle1.GridColumnStyles.Add(this.dataGridTextBoxColumn4);
            this.dataGridTableStyle1.MappingName = "Currency";
            // 
            // dataGridTextBoxColumn1
            // 
            this.dataGridTextBoxColumn1.Format = "";
            this.dataGridTextBoxColumn1.FormatInfo = null;
            resources.ApplyResources(this.dataGridTextBoxColumn1, "dataGridTextBoxColumn1");
            this.dataGridTextBoxColumn1.PropertyDescriptor = null;
            // 
            // dataGridTextBoxColumn2
            // 
            this.dataGridTextBoxColumn2.Format = "";
            this.dataGridTextBoxColumn2.FormatInfo = null;
            resources.ApplyResources(this.dataGridTextBoxColumn2, "dataGridTextBoxColumn2");
            this.dataGridTextBoxColumn2.PropertyDescriptor = null;
            // 
            // dataGridTextBoxColumn6
            // 
            this.dataGridTextBoxColumn6.Format = "";
            this.dataGridTextBoxColumn6.FormatInfo = null;
            resources.ApplyResources(this.dataGridTextBoxColumn6, "dataGridTextBoxColumn6");
            this.dataGridTextBoxColumn6.PropertyDescriptor = null;
            // 
            // dataGridTextBoxColumn3
            // 
            this.dataGridTextBoxColumn3.Format = "";
            this.dataGridTextBoxColumn3.FormatInfo = null;
            resources.ApplyResources(this.dataGridTextBoxColumn3, "dataGridTextBoxColumn3");
            this.dataGridTextBoxColumn3.PropertyDescriptor = null;
            // 
            // dataGridTextBoxColumn4
            // 
            this.dataGridTextBoxColumn4.Format = "";
            this.dataGridTextBoxColumn4.FormatInfo = null;
            resources.ApplyResources(this.dataGridTextBoxColumn4, "dataGridTextBoxColumn4");
            this.dataGridTextBoxColumn4.PropertyDescriptor = null;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.delCatButton);
            this.panel1.Controls.Add(this.changeCatButton);
            this.panel1.Controls.Add(this.addCatButton);
            resources.ApplyResources(this.panel1, "panel1");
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
            // Currency
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.CurrencyDataGrid);
            this.Controls.Add(this.panel1);
            this.Menu = this.mainMenu1;
            this.Name = "Currency";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Currency_Closing);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
#endregion


        /// <summary>
		/// Конструктор формы
		/// </summary>
        /// <param name="aForm">Основная форма</param>
        public Currency(MainForm aForm) {
            mainForm = aForm;
		    InitializeComponent();
            // The grid binds straight to the shared table, so each Clear and Fill in the handlers
            // below refreshes the grid without rebinding.
            this.CurrencyDataGrid.DataSource = this.mainForm.ds_currency.Tables[0];
            addForm = new AddCurrency(aForm);
            // Добавляем колонку с флажком по умолчанию
            DataGridCustomColumns.DataGridCustomCheckBoxColumn columnStyle = new DataGridCustomCheckBoxColumn();
            // The CurDefault checkbox column is built here rather than in the designer and is
            // appended after the five designer columns, so it shows last; being read-only, the
            // default can only change through the dialog.
            columnStyle.Owner = CurrencyDataGrid;
            columnStyle.MappingName = "CurDefault";
            columnStyle.HeaderText = Homebuh.Properties.Resources.CurrDef;
            columnStyle.Width = 50;
            columnStyle.ReadOnly = true;
            columnStyle.Alignment = HorizontalAlignment.Center;
            dataGridTableStyle1.GridColumnStyles.Add(columnStyle);            
            // Called only after every column style, including CurDefault, has been added to the
            // table style.
            mainForm.loadColumns(this.CurrencyDataGrid);
        }

		/// <summary>
		/// Кнопка "Удалить"
		/// </summary>
		private void delCatButton_Click(object sender, System.EventArgs e)
		{
			// -1 means the grid has no current row, for example when the table is empty.
			if (CurrencyDataGrid.CurrentRowIndex == -1) return;
			// Если остается одна валюта, то нельзя в удалить
			if (this.mainForm.ds_currency.Tables[0].Rows.Count == 1) return;

			// The CurrencyManager for the same table object the grid is bound to tracks the grid's
			// cursor, so Current is the highlighted row.
			CurrencyManager cm = (CurrencyManager)CurrencyDataGrid.BindingContext[this.mainForm.ds_currency.Tables[0]];
			DataRowView drv = (DataRowView)cm.Current;
			DataRow dr = drv.Row;
			// Выбрана запись новой валюты? (поле Cikl == "")
			if (dr["Cikl"].ToString() == "") return;
			// Two separate confirmations are required, both defaulting to No (Button2); refusing
			// either one leaves the data untouched.
			if (MessageBox.Show(System.String.Format(Homebuh.Properties.Resources.DelWarningCurrency, dr["NameFull"].ToString()), Homebuh.Properties.Resources.MainFormCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes) return;
			if (MessageBox.Show(System.String.Format(Homebuh.Properties.Resources.CurrencyDel, dr["NameFull"].ToString()), Homebuh.Properties.Resources.MainFormCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes) return;

			// Запоминаем флажок
			bool cdefault = Convert.ToBoolean(dr["CurDefault"]);
			// Удаляем всю информацию по этой валюте
			this.mainForm.ExecSQL("delete from AccountsDetailTemp where Currency="+dr["Cikl"]);
			// The temporary account tables are cleared without any DeletedItems entry.
			this.mainForm.ExecSQL("delete from AccountsTemp where Currency="+dr["Cikl"]);
			// Сохраняем удаленные записи в таблице DeletedItems
			this.mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'AccountTransfer' as TableName,pkCikl from AccountTransfer where not pkCikl is null and NumCurrency="+dr["Cikl"]);
			// These logging inserts must run before the deletes below, because afterwards the
			// selects would find no rows; rows whose pkCikl is null are not logged.
			this.mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'CreditorsBack' as TableName,pkCikl from CreditorsBack where not pkCikl is null and NumCurrency="+dr["Cikl"]);
			this.mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'DebtorsBack' as TableName,pkCikl from DebtorsBack where not pkCikl is null and NumCurrency="+dr["Cikl"]);
			this.mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'Creditors' as TableName,pkCikl from Creditors where not pkCikl is null and NumCurrency="+dr["Cikl"]);
			this.mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'Debtors' as TableName,pkCikl from Debtors where not pkCikl is null and NumCurrency="+dr["Cikl"]);
			this.mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'Currency' as TableName,pkCikl from Currency where not pkCikl is null and Cikl="+dr["Cikl"]);
			// An exchange row matches if the currency is on either the outgoing or the incoming
			// side, and the delete below uses the same two-sided test.
			this.mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'Exchange' as TableName,pkCikl from Exchange where not pkCikl is null and (NumCurrencyOut="+dr["Cikl"]+" or NumCurrencyIn="+dr["Cikl"]+")");
			this.mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'Expenses' as TableName,pkCikl from Expenses where not pkCikl is null and NumCurrency="+dr["Cikl"]);
			this.mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'Incomes' as TableName,pkCikl from Incomes where not pkCikl is null and NumCurrency="+dr["Cikl"]);
			this.mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'Rate' as TableName,pkCikl from Rate where not pkCikl is null and MyCurrency="+dr["Cikl"]);
			this.mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'StartBalans' as TableName,pkCikl from StartBalans where not pkCikl is null and NumCurrency="+dr["Cikl"]);

			// Удаляем информацию
			this.mainForm.ExecSQL("delete from AccountTransfer where NumCurrency="+dr["Cikl"]);
			this.mainForm.ExecSQL("delete from CreditorsBack where NumCurrency="+dr["Cikl"]);
			this.mainForm.ExecSQL("delete from Creditors where NumCurrency="+dr["Cikl"]);
			this.mainForm.ExecSQL("delete from DebtorsBack where NumCurrency="+dr["Cikl"]);
			this.mainForm.ExecSQL("delete from Debtors where NumCurrency="+dr["Cikl"]);
			this.mainForm.ExecSQL("delete from Exchange where NumCurrencyOut="+dr["Cikl"]+" or NumCurrencyIn="+dr["Cikl"]);
			this.mainForm.ExecSQL("delete from Expenses where NumCurrency="+dr["Cikl"]);
			this.mainForm.ExecSQL("delete from Incomes where NumCurrency="+dr["Cikl"]);
			this.mainForm.ExecSQL("delete from BudgetInc where NumCurrency="+dr["Cikl"]);
			this.mainForm.ExecSQL("delete from BudgetExp where NumCurrency="+dr["Cikl"]);
			this.mainForm.ExecSQL("delete from PlanIncomes where NumCurrency="+dr["Cikl"]);
			this.mainForm.ExecSQL("delete from PlanExpenses where NumCurrency="+dr["Cikl"]);
			this.mainForm.ExecSQL("delete from Rate where MyCurrency="+dr["Cikl"]);
			this.mainForm.ExecSQL("delete from StartBalans where NumCurrency="+dr["Cikl"]);
			// The currency row itself is removed last, after every table that refers to it by
			// NumCurrency, MyCurrency or the Exchange columns.
			this.mainForm.ExecSQL("delete from Currency where cikl="+dr["Cikl"]);

			// Запоминаем позицию в списке
			int n=CurrencyDataGrid.CurrentRowIndex;
			// Перечитываем
            this.mainForm.ds_currency.Clear();
			// Refill so the loop below walks only the currencies that remain.
			this.mainForm.da_currency.Fill(this.mainForm.ds_currency,"Currency");
            // Делаем первую валюту по умолчанию, если удаляется валюта по умолчанию
			int i = 1;
			// Renumbers NumCurrencyUser as 1, 2, 3 in the order the adapter returns the rows,
			// closing the gap left by the deleted currency; e.g. remaining rows numbered 1, 3, 4
			// become 1, 2, 3.
			foreach (DataRow dr_2 in this.mainForm.ds_currency.Tables[0].Rows) {
				// Only when the deleted currency was the default, the first remaining row gets
				// CurDefault=1 and the main form's three default fields are copied from it before
				// the user is told.
				if (cdefault && i == 1) {
					this.mainForm.ExecSQL("update Currency set CurDefault=1 where Cikl="+dr_2["Cikl"]);
                    this.mainForm.defaultCurrency = dr_2["Cikl"].ToString();
                    this.mainForm.defaultCurrencyShortName = dr_2["NameShort"].ToString();
                    this.mainForm.defaultCurrencyFullName = dr_2["NameFull"].ToString();
					MessageBox.Show(System.String.Format(Homebuh.Properties.Resources.DefCurr, dr_2["NameFull"].ToString()), Homebuh.Properties.Resources.MainFormCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				// Выводим записи в правильном порядке
				this.mainForm.ExecSQL("update Currency set NumCurrencyUser="+i.ToString()+" where Cikl="+dr_2["Cikl"]);
				i++;
			}
            // A second refill is needed because the loop changed CurDefault and NumCurrencyUser
            // only in the database.
            this.mainForm.ds_currency.Clear();
			this.mainForm.da_currency.Fill(this.mainForm.ds_currency,"Currency");
			// Восстанавливаем позицию в списке.
			if (n >= this.mainForm.ds_currency.Tables[0].Rows.Count) n=this.mainForm.ds_currency.Tables[0].Rows.Count-1;
			if (n >= 0) CurrencyDataGrid.CurrentRowIndex = n;
			if (CurrencyDataGrid.CurrentRowIndex >= 0) CurrencyDataGrid.Select(CurrencyDataGrid.CurrentRowIndex);
		}

        /// <summary>
        /// Кнопка "Изменить"
        /// </summary>
		private void changeCatButton_Click(object sender, System.EventArgs e)
		{	
			// Nothing to edit without a current row.
			if (CurrencyDataGrid.CurrentRowIndex == -1) return;
		
			// Same binding lookup as in delete, giving the row under the grid cursor.
			CurrencyManager cm = (CurrencyManager)CurrencyDataGrid.BindingContext[this.mainForm.ds_currency.Tables[0]];
			DataRowView drv = (DataRowView)cm.Current;
			DataRow dr = drv.Row;
			// Выбрана запись новой валюты? (поле Cikl == "")
			if (dr["Cikl"].ToString() == "") return;
			// Перечитываем список выбора
            addForm.da_currencylist.SelectCommand.CommandText = "SELECT * FROM Currencylist --where Currencylist.cikl not in (select Currencylist from Currency)  order by NameCurrency";
			this.addForm.ds_currencylist.Clear();
			this.addForm.da_currencylist.Fill(this.addForm.ds_currencylist,"CurrencyList");
			// Заполняем поля формы добавления
			addForm.cuListComboBox.SelectedValue = Convert.ToInt32(dr["CurrencyList"]);
			addForm.NameCurrency.Text = dr["NameCurrency"].ToString();
			addForm.NameFull.Text = dr["NameFull"].ToString();
			addForm.NameShort.Text = dr["NameShort"].ToString();
			addForm.makeDefault.Checked = Convert.ToBoolean(dr["CurDefault"].ToString());
            // A default currency cannot be unchecked in the dialog; the default moves only by
            // marking another currency as default.
            addForm.makeDefault.Enabled = !addForm.makeDefault.Checked;
			addForm.numUser.Minimum = 1;
			// An existing currency may take any position from 1 to the current count.
			addForm.numUser.Maximum = this.mainForm.ds_currency.Tables[0].Rows.Count;
			// A null NumCurrencyUser makes Convert.ToInt16 throw and an out-of-range number makes
			// the Value assignment throw; either way the catch puts the currency last.
			try {
				addForm.numUser.Value = Convert.ToInt16(dr["NumCurrencyUser"]);
			}
			catch {
				addForm.numUser.Value = addForm.numUser.Maximum;
			}
			// Отрабатываем точкой скрытие и т.д. выбором колличества
			addForm.makeDefault_EnabledChanged(null,EventArgs.Empty);
			if (!addForm.makeDefault.Checked) {
				// A stored mrate of true selects rate index 0, false selects 1; the rate choice is
				// only filled for non-default currencies.
				addForm.rate.SelectedIndex = Convert.ToBoolean(dr["mrate"]) ? 0 : 1;
			}
			// Lets the dialog react to the rate selection just set.
			addForm.rate_TextChanged(null,EventArgs.Empty);
			
			// Выводим форму
			if (addForm.ShowDialog() == DialogResult.OK) {
				// Если новый вариант действительно первый выбранный, то пересохраняем валюту по умолчанию
				if (addForm.makeDefault.Checked != Convert.ToBoolean(dr["CurDefault"].ToString())) {
                    // Because the checkbox is disabled for the current default, this branch runs
                    // only when a non-default currency is made default: all flags are cleared, the
                    // old default is logged, and the final update sets this row's flag.
                    this.mainForm.ExecSQL("update Currency set CurDefault=0");
					this.mainForm.ExecSQL("insert into ModifiedItems (TableName,pkCikl) select 'Currency',pkcikl from currency where not pkcikl is null and cikl="+this.mainForm.defaultCurrency);
					this.mainForm.defaultCurrency = dr["Cikl"].ToString();
                    this.mainForm.defaultCurrencyShortName = addForm.NameShort.Text;
                    this.mainForm.defaultCurrencyFullName = addForm.NameFull.Text;

				}
				// Если изменился порядковый номер, отдаем старый номер валюте, занимавшей новый
				if (dr["NumCurrencyUser"] != System.DBNull.Value && addForm.numUser.Value != Convert.ToInt16(dr["NumCurrencyUser"])) {
					this.mainForm.ExecSQL("insert into ModifiedItems (TableName,pkCikl) select 'Currency',pkcikl from currency where not pkcikl is null and NumCurrencyUser=" + addForm.numUser.Value);
					this.mainForm.ExecSQL("update Currency set NumCurrencyUser=" + dr["NumCurrencyUser"].ToString() +" where NumCurrencyUser=" + addForm.numUser.Value);
				}
				// Сохраняем запись на диск
				// провека value ставим в модифидителс, когда цикл есть
				if (dr["pkCikl"]!=System.DBNull.Value)
                    try
                    {
                        // Any failure of this insert is ignored and the update below still runs.
                        this.mainForm.ExecSQL("insert into ModifiedItems (TableName,pkCikl) values ('Currency'," + dr["pkCikl"] + ")");
                    }
                    catch { }
				// Text fields pass through fixStr before being placed inside quotes; the row is
				// found by its Cikl value.
				this.mainForm.ExecSQL("update Currency set NameCurrency='"+this.mainForm.fixStr(addForm.NameCurrency.Text)+"',"+
					"NameFull='"+this.mainForm.fixStr(addForm.NameFull.Text)+"',"+
					"NameShort='"+this.mainForm.fixStr(addForm.NameShort.Text)+"',"+
					"CurDefault="+(addForm.makeDefault.Checked ? "1" : "0")+","+
					"CurrencyList="+addForm.cuListComboBox.SelectedValue+","+
					"NumCurrencyUser="+addForm.numUser.Value+","+
					"mrate="+(addForm.rate.SelectedIndex==0 ? "1" : "0")+" "+
					"where cikl="+dr["Cikl"]);
			}
			// Запоминаем позицию в списке
			int n=CurrencyDataGrid.CurrentRowIndex;
			// Перечитываем
            this.mainForm.ds_currency.Clear();
			// Refill runs whether the dialog was confirmed or cancelled.
			this.mainForm.da_currency.Fill(this.mainForm.ds_currency,"Currency");
			// Восстанавливаем позицию в списке.
			if (n >= this.mainForm.ds_currency.Tables[0].Rows.Count) n=this.mainForm.ds_currency.Tables[0].Rows.Count-1;
			if (n >= 0) CurrencyDataGrid.CurrentRowIndex = n;
			if (CurrencyDataGrid.CurrentRowIndex >= 0) CurrencyDataGrid.Select(CurrencyDataGrid.CurrentRowIndex);
		}

        /// <summary>
        /// Кнопка "Добавить"
        /// </summary>
		private void addCatButton_Click(object sender, System.EventArgs e)
		{
			// Перечитываем список выбора
            addForm.da_currencylist.SelectCommand.CommandText = "SELECT * FROM Currencylist where Currencylist.cikl not in (select Currencylist from Currency)  order by NameCurrency";
			this.addForm.ds_currencylist.Clear();
			this.addForm.da_currencylist.Fill(this.addForm.ds_currencylist,"CurrencyList");
			// Заполняем поля формы добавления
			addForm.NameCurrency.Text = "";
			addForm.NameFull.Text = "";
			addForm.NameShort.Text = "";
			addForm.ValId.Text = "";
			addForm.makeDefault.Checked = false;
            addForm.makeDefault.Enabled = !addForm.makeDefault.Checked;
			addForm.numUser.Minimum = 1;
			// A new currency may take any position from 1 to count+1 and starts at the end.
			addForm.numUser.Maximum = this.mainForm.ds_currency.Tables[0].Rows.Count+1;
			addForm.numUser.Value = this.mainForm.ds_currency.Tables[0].Rows.Count+1;
			// Lets the dialog update its fields for the current combo selection after the list
			// refill.
			addForm.cuListComboBox_SelectedIndexChanged(null,EventArgs.Empty);
			// Выводим форму
			if (addForm.ShowDialog() == DialogResult.OK) {
				// Если новый вариант действительно первый выбранный, то пересохраняем валюту по умолчанию
				if (addForm.makeDefault.Checked) {
					// Clears every default flag and logs the previous default before the new row
					// is inserted with CurDefault=1.
					this.mainForm.ExecSQL("update Currency set CurDefault=0");
					this.mainForm.ExecSQL("insert into ModifiedItems (TableName,pkCikl) select 'Currency',pkcikl from currency where not pkcikl is null and cikl="+this.mainForm.defaultCurrency);
                    this.mainForm.defaultCurrencyShortName = addForm.NameShort.Text;
                    this.mainForm.defaultCurrencyFullName = addForm.NameFull.Text;
				}

				// If a position other than the last was chosen, the currency holding it moves to
				// count+1; e.g. with 3 currencies choosing 1 sends the old first currency to 4
				// while positions 2 and 3 keep their holders.
				if (addForm.numUser.Value != (this.mainForm.ds_currency.Tables[0].Rows.Count+1)) {
					this.mainForm.ExecSQL("insert into ModifiedItems (TableName,pkCikl) select 'Currency',pkcikl from currency where not pkcikl is null and NumCurrencyUser=" + addForm.numUser.Value);
					this.mainForm.ExecSQL("update Currency set NumCurrencyUser=" + Convert.ToString(this.mainForm.ds_currency.Tables[0].Rows.Count+1) +" where NumCurrencyUser=" + addForm.numUser.Value);
				}
				
				// Сохраняем запись на диск
				string cikl=this.mainForm.InsertValues("Currency","NameCurrency,NameFull,CurDefault,NameShort,CurrencyList,NumCurrencyUser,mrate",
					"'"+this.mainForm.fixStr(addForm.NameCurrency.Text)+"',"+
					"'"+this.mainForm.fixStr(addForm.NameFull.Text)+"',"+
					(addForm.makeDefault.Checked ? "1" : "0")+",'"+
					this.mainForm.fixStr(addForm.NameShort.Text)+"',"+
					addForm.cuListComboBox.SelectedValue+","+
					addForm.numUser.Value+","+
					(addForm.rate.SelectedIndex==0 ? "1" : "0"));
				// The main form's default id is set only here, from the Cikl value InsertValues
				// returns for the new row.
				if (addForm.makeDefault.Checked) {
					this.mainForm.defaultCurrency = cikl;
				}
			}
			// Запоминаем позицию в списке
			int n=CurrencyDataGrid.CurrentRowIndex;
			// Перечитываем
            this.mainForm.ds_currency.Clear();
			this.mainForm.da_currency.Fill(this.mainForm.ds_currency,"Currency");
			// Восстанавливаем позицию в списке.
			if (n >= this.mainForm.ds_currency.Tables[0].Rows.Count) n=this.mainForm.ds_currency.Tables[0].Rows.Count-1;
			if (n >= 0) CurrencyDataGrid.CurrentRowIndex = n;
			if (CurrencyDataGrid.CurrentRowIndex >= 0) CurrencyDataGrid.Select(CurrencyDataGrid.CurrentRowIndex);

		}

		/// <summary>
		/// Double-clicking a row behaves like the edit button.
		/// </summary>
		private void CurrencyDataGrid_DoubleClick(object sender, System.EventArgs e)
		{
			changeCatButton_Click(null,EventArgs.Empty);
		}

		/// <summary>
		/// Reselects the current row so it stays highlighted after focus moves away.
		/// </summary>
		private void CurrencyDataGrid_LostFocus(object sender, System.EventArgs e)
		{
			//Снова ставим курсор на прежнюю позицию
			if (CurrencyDataGrid.CurrentRowIndex >= 0)
                CurrencyDataGrid.Select(CurrencyDataGrid.CurrentRowIndex);
		}

        /// <summary>
        /// Setting DialogResult closes the modal form, which still passes through Currency_Closing.
        /// </summary>
        private void menuItem2_Click(object sender, System.EventArgs e) {
            this.DialogResult = DialogResult.OK;
		}

		private void menuItem4_Click(object sender, System.EventArgs e)
		{
            // The exchange window runs modally on the same main form and is disposed as soon as it
            // closes.
            Exchange exchangeForm = new Exchange(this.mainForm);
			exchangeForm.ShowDialog();
			exchangeForm.Dispose();
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
            // The rate window runs modally on the same main form and is disposed as soon as it
            // closes.
            Rate rateForm = new Rate(this.mainForm);
			rateForm.ShowDialog();
			rateForm.Dispose();
        }

        /// <summary>
        /// Cancels closing, with a message, when SelectSQL for rows flagged curdefault=1 gives "0".
        /// </summary>
        private void Currency_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Ругается, если валюта по умолчанию не установлена.
            if (this.mainForm.SelectSQL("select curdefault from currency where curdefault=1").ToString() == "0")
			{
				MessageBox.Show(Homebuh.Properties.Resources.defCur);
				e.Cancel = true;
			}
		}

		private void menuItem3_Popup(object sender, System.EventArgs e)
		{
			// Recomputed each time the menu opens: the rate and exchange items are enabled only
			// when more than one currency exists.
			if (this.mainForm.ds_currency.Tables[0].Rows.Count > 1) {
				menuItem1.Enabled = true;
				menuItem4.Enabled = true;
			} else {
				menuItem1.Enabled = false;
				menuItem4.Enabled = false;
			}
		}

		private void menuItem3_Click(object sender, System.EventArgs e)
		{
		
		}
	}
}
