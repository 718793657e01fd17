/*
 * Lets the user delete stored records from chosen tables, for the current user or for every user,
 * through a modal form. The checkboxes pick the tables, two optional bounds limit the dates, and
 * the radio buttons pick whose data is removed. menuItem1_Click checks the choice, asks for
 * confirmation and offers a backup, then calls clear once for each selected user. clear first
 * copies the pkCikl of each row it will remove into DeletedItems, then deletes those rows, sending
 * all SQL through mainForm.ExecSQL. Afterwards the main form's connection is reopened and its
 * account views are rebuilt.
 */
namespace Homebuh
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    public class dbClear : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox expenses;
        private System.Windows.Forms.CheckBox incomes;
        private System.Windows.Forms.CheckBox creditors;
        private System.Windows.Forms.CheckBox debtors;
        private System.Windows.Forms.CheckBox transfer;
        private System.Windows.Forms.CheckBox rate;
        private System.Windows.Forms.CheckBox exchange;
        private System.Windows.Forms.Label label2;
        public System.Windows.Forms.CheckBox toCheckBox;
        public System.Windows.Forms.CheckBox fromCheckBox;
        public System.Windows.Forms.DateTimePicker dateTo;
        public System.Windows.Forms.DateTimePicker dateFrom;
        /// <summary>
        /// When radioButton1 is checked, only the current user's data is cleared; otherwise
        /// menuItem1_Click walks every user row.
        /// </summary>
        private System.Windows.Forms.RadioButton radioButton1;
        private System.Windows.Forms.RadioButton radioButton2;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.CheckBox plan;
        private System.Windows.Forms.CheckBox budget;
        /// <summary>
        /// Owner form that supplies ExecSQL, the users dataset, the current user's cikl, the
        /// connection and the account rebuild methods used after clearing.
        /// </summary>
        private MainForm mainForm;

        /// <summary>
        /// Designer components are released only on an explicit dispose; the finalizer path leaves
        /// them to the base form.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Text and placement come from the form's resources. With ControlBox turned off, the two
        /// menu items that set DialogResult are how the dialog closes. radioButton1 starts checked,
        /// so the default scope is the current user.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dbClear));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.expenses = new System.Windows.Forms.CheckBox();
            this.incomes = new System.Windows.Forms.CheckBox();
            this.creditors = new System.Windows.Forms.CheckBox();
            this.debtors = new System.Windows.Forms.CheckBox();
            this.transfer = new System.Windows.Forms.CheckBox();
            this.rate = new System.Windows.Forms.CheckBox();
            this.exchange = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.toCheckBox = new System.Windows.Forms.CheckBox();
            this.fromCheckBox = new System.Windows.Forms.CheckBox();
            this.dateTo = new System.Windows.Forms.DateTimePicker();
            this.dateFrom = new System.Windows.Forms.DateTimePicker();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.plan = new System.Windows.Forms.CheckBox();
            this.budget = new System.Windows.Forms.CheckBox();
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
            // expenses
            // 
            resources.ApplyResources(this.expenses, "expenses");
            this.expenses.Name = "expenses";
            // 
            // incomes
            // 
            resources.ApplyResources(this.incomes, "incomes");
            this.incomes.Name = "incomes";
            // 
            // creditors
            // 
            resources.ApplyResources(this.creditors, "creditors");
            this.creditors.Name = "creditors";
            // 
            // debtors
            // 
            resources.ApplyResources(this.debtors, "debtors");
            this.debtors.Name = "debtors";
            // 
            // transfer
            // 
            resources.ApplyResources(this.transfer, "transfer");
            this.transfer.Name = "transfer";
            // 
            // rate
            // 
            resources.ApplyResources(this.rate, "rate");
            this.rate.Name = "rate";
            // 
            // exchange
            // 
            resources.ApplyResources(this.exchange, "exchange");
            this.exchange.Name = "exchange";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // toCheckBox
            // 
            resources.ApplyResources(this.toCheckBox, "toCheckBox");
            this.toCheckBox.Name = "toCheckBox";
            this.toCheckBox.CheckStateChanged += new System.EventHandler(this.toCheckBox_CheckStateChanged);
            // 
            // fromCheckBox
            // 
            resources.ApplyResources(this.fromCheckBox, "fromCheckBox");
            this.fromCheckBox.Name = "fromCheckBox";
            this.fromCheckBox.CheckStateChanged += new System.EventHandler(this.fromCheckBox_CheckStateChanged);
            // 
            // dateTo
            // 
            resources.ApplyResources(this.dateTo, "dateTo");
            this.dateTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTo.Name = "dateTo";
            // 
            // dateFrom
            // 
            resources.ApplyResources(this.dateFrom, "dateFrom");
            this.dateFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateFrom.Name = "dateFrom";
            // 
            // radioButton1
            // 
            this.radioButton1.Checked = true;
            resources.ApplyResources(this.radioButton1, "radioButton1");
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Click += new System.EventHandler(this.radioButton1_Click);
            this.radioButton1.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // radioButton2
            // 
            resources.ApplyResources(this.radioButton2, "radioButton2");
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.TabStop = false;
            this.radioButton2.Click += new System.EventHandler(this.radioButton2_Click);
            // 
            // plan
            // 
            resources.ApplyResources(this.plan, "plan");
            this.plan.Name = "plan";
            // 
            // budget
            // 
            resources.ApplyResources(this.budget, "budget");
            this.budget.Name = "budget";
            // 
            // dbClear
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.budget);
            this.Controls.Add(this.plan);
            this.Controls.Add(this.radioButton2);
            this.Controls.Add(this.radioButton1);
            this.Controls.Add(this.toCheckBox);
            this.Controls.Add(this.fromCheckBox);
            this.Controls.Add(this.dateTo);
            this.Controls.Add(this.dateFrom);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.transfer);
            this.Controls.Add(this.rate);
            this.Controls.Add(this.exchange);
            this.Controls.Add(this.creditors);
            this.Controls.Add(this.debtors);
            this.Controls.Add(this.incomes);
            this.Controls.Add(this.expenses);
            this.Controls.Add(this.label1);
            this.Menu = this.mainMenu1;
            this.Name = "dbClear";
            this.Load += new System.EventHandler(this.dbClear_Load);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Stores the owner form so that clear and menuItem1_Click can run SQL and refresh its
        /// views.
        /// </summary>
        public dbClear(MainForm aForm)
        {
            mainForm = aForm;
            InitializeComponent();
        }

        private void dbClear_Load(object sender, System.EventArgs e)
        {
        }

        private void toCheckBox_Click(object sender, System.EventArgs e)
        {
        }

        private void fromCheckBox_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Sets both buttons by hand so exactly one stays checked; radioButton1_Click mirrors this.
        /// </summary>
        private void radioButton2_Click(object sender, System.EventArgs e)
        {
            radioButton2.Checked = true;
            radioButton1.Checked = false;
        }

        private void radioButton1_CheckedChanged(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Deletes, for one user, the rows of each checked table that fall inside the date bounds.
        /// The name value is placed unquoted into name= comparisons against accounts, or directly
        /// against BudgetExp and BudgetInc. As a result, account-bound tables lose the rows of
        /// every account whose name column matches it.
        /// </summary>
        private void clear( string name)
        {
            // Date filter on MyDate, left empty when neither bound is enabled so that the whole
            // table matches. datediff(day,MyDate,from)<=0 keeps rows on or after the start; for
            // example, a row three days after the start gives -3. datediff(day,MyDate,to)>=0 keeps
            // rows on or before the end, so both bounds are inclusive. Dates are written month
            // first as MM.dd.yyyy.
            string vDaySQLExpenses = "";
            if (fromCheckBox.Checked && toCheckBox.Checked)
                vDaySQLExpenses = "(datediff(day,MyDate,'" + dateFrom.Value.ToString("MM.dd.yyyy")
                + "')<=0 and datediff(day,MyDate,'" + dateTo.Value.ToString("MM.dd.yyyy") + "')>=0)";
            else if (fromCheckBox.Checked)
                vDaySQLExpenses = "datediff(day,MyDate,'" + dateFrom.Value.ToString("MM.dd.yyyy") + "')<=0";
            else if (toCheckBox.Checked)
                vDaySQLExpenses = "datediff(day,MyDate,'" + dateTo.Value.ToString("MM.dd.yyyy") + "')>=0";

            // Each table follows the same order: log the pkCikl of matching rows into
            // DeletedItems, then delete with the same filter. Swapping the two would log nothing,
            // because the rows would already be gone. Rows with a null pkCikl are deleted but not
            // logged. The ternary adds " and " only when a date filter exists.
            if (expenses.Checked)
            {
                mainForm.ExecSQL(
                "insert into DeletedItems (TableName,pkCikl) select 'Expenses' as TableName,pkCikl from Expenses where not pkCikl is null and "
                + vDaySQLExpenses + (vDaySQLExpenses == "" ? "" : " and ") +" account in (select cikl from accounts where name=" + name + ")");

                mainForm.ExecSQL(
                "delete from Expenses where "
                + vDaySQLExpenses + (vDaySQLExpenses == "" ? "" : " and ") + " account in (select cikl from accounts where name=" + name + ")");
            }
            if (incomes.Checked)
            {
                mainForm.ExecSQL(
                "insert into DeletedItems (TableName,pkCikl) select 'Incomes' as TableName,pkCikl from Incomes where not pkCikl is null and "
                + vDaySQLExpenses + (vDaySQLExpenses == "" ? "" : " and ") + " account in (select cikl from accounts where name=" + name + ")");

                mainForm.ExecSQL(
                "delete from Incomes where "
                + vDaySQLExpenses + (vDaySQLExpenses == "" ? "" : " and ") + " account in (select cikl from accounts where name=" + name + ")");
            }
            // DebtorsBack rows are matched through the Debtors rows they reference by cikldebt.
            // Both DebtorsBack statements must therefore run before Debtors is deleted; otherwise
            // the subquery finds no parents and the child rows remain.
            if (debtors.Checked)
            {
                mainForm.ExecSQL(
                "insert into DeletedItems (TableName,pkCikl) select 'DebtorsBack' as TableName,pkCikl from DebtorsBack where not pkCikl is null and cikldebt in (select cikl from Debtors where "
                + vDaySQLExpenses + (vDaySQLExpenses == "" ? "" : " and ") + " account in (select cikl from accounts where name=" + name + "))");

                mainForm.ExecSQL(
                "insert into DeletedItems (TableName,pkCikl) select 'Debtors' as TableName,pkCikl from Debtors where not pkCikl is null and "
                + vDaySQLExpenses + (vDaySQLExpenses == "" ? "" : " and ") + " account in (select cikl from accounts where name=" + name + ")");

                mainForm.ExecSQL(
                        "delete from DebtorsBack where cikldebt in (select cikl from Debtors where "
                        + vDaySQLExpenses + (vDaySQLExpenses == "" ? "" : " and ") +" account in (select cikl from accounts where name=" + name + "))");

                mainForm.ExecSQL(
                        "delete from Debtors where "
                    + vDaySQLExpenses + (vDaySQLExpenses == "" ? "" : " and ") + " account in (select cikl from accounts where name=" + name + ")");
            }
            // Same parent and child order as the debtors block, with CreditorsBack linked by
            // ciklcred.
            if (creditors.Checked)
            {
                mainForm.ExecSQL(
                "insert into DeletedItems (TableName,pkCikl) select 'CreditorsBack' as TableName,pkCikl from CreditorsBack where not pkCikl is null and ciklcred in (select cikl from Creditors where "
                + vDaySQLExpenses + (vDaySQLExpenses == "" ? "" : " and ") + " account in (select cikl from accounts where name=" + name + "))");

                mainForm.ExecSQL(
                "insert into DeletedItems (TableName,pkCikl) select 'Creditors' as TableName,pkCikl from Creditors where not pkCikl is null and "
                + vDaySQLExpenses + (vDaySQLExpenses == "" ? "" : " and ") + " account in (select cikl from accounts where name=" + name + ")");

                mainForm.ExecSQL(
                        "delete from CreditorsBack where ciklcred in (select cikl from Creditors where "
                        + vDaySQLExpenses + (vDaySQLExpenses == "" ? "" : " and ") + " account in (select cikl from accounts where name=" + name + "))");
                mainForm.ExecSQL(
                        "delete from Creditors where "
                        + vDaySQLExpenses + (vDaySQLExpenses == "" ? "" : " and ") + " account in (select cikl from accounts where name=" + name + ")");
            }
            if (exchange.Checked)
            {
                mainForm.ExecSQL(
                "insert into DeletedItems (TableName,pkCikl) select 'Exchange' as TableName,pkCikl from Exchange where not pkCikl is null and "
                + vDaySQLExpenses + (vDaySQLExpenses == "" ? "" : " and ") + " account in (select cikl from accounts where name=" + name + ")");

                mainForm.ExecSQL(
                        "delete from Exchange where "
                        + vDaySQLExpenses + (vDaySQLExpenses == "" ? "" : " and ") + " account in (select cikl from accounts where name=" + name + ")");
            }

            // Rate is filtered only by date, not by account, so its matching rows are removed
            // whichever user is passed in; when clear runs once per user, later passes find
            // nothing left here. "1=1" gives the delete a valid WHERE that the optional " and "
            // filter can extend.
            if (rate.Checked)
            {
                mainForm.ExecSQL(
                "insert into DeletedItems (TableName,pkCikl) select 'Rate' as TableName,pkCikl from Rate where not pkCikl is null "
                + (vDaySQLExpenses == "" ? "" : " and ") + vDaySQLExpenses);
                mainForm.ExecSQL(
                "delete from Rate where 1=1 "
                + (vDaySQLExpenses == "" ? "" : " and ") + vDaySQLExpenses);
            }

            // Transfers are matched on the accountin column only.
            if (transfer.Checked)
            {
                mainForm.ExecSQL(
                "insert into DeletedItems (TableName,pkCikl) select 'AccountTransfer' as TableName,pkCikl from AccountTransfer where not pkCikl is null and "
                + vDaySQLExpenses + (vDaySQLExpenses == "" ? "" : " and ") + " accountin in (select cikl from accounts where name=" + name + ")");

                mainForm.ExecSQL(
                        "delete from AccountTransfer where "
                        + vDaySQLExpenses + (vDaySQLExpenses == "" ? "" : " and ") + " accountin in (select cikl from accounts where name=" + name + ")");
            }

            // One checkbox covers both PlanExpenses and PlanIncomes.
            if (plan.Checked)
            {
                mainForm.ExecSQL(
                "insert into DeletedItems (TableName,pkCikl) select 'PlanExpenses' as TableName,pkCikl from PlanExpenses where not pkCikl is null and "
                + vDaySQLExpenses + (vDaySQLExpenses == "" ? "" : " and ") + " account in (select cikl from accounts where name=" + name + ")");

                mainForm.ExecSQL(
                        "delete from PlanExpenses where "
                        + vDaySQLExpenses + (vDaySQLExpenses == "" ? "" : " and ") + " account in (select cikl from accounts where name=" + name + ")");
                mainForm.ExecSQL(
                "insert into DeletedItems (TableName,pkCikl) select 'PlanIncomes' as TableName,pkCikl from PlanIncomes where not pkCikl is null and "
                + vDaySQLExpenses + (vDaySQLExpenses == "" ? "" : " and ") + " account in (select cikl from accounts where name=" + name + ")");

                mainForm.ExecSQL(
                        "delete from PlanIncomes where "
                        + vDaySQLExpenses + (vDaySQLExpenses == "" ? "" : " and ") + " account in (select cikl from accounts where name=" + name + ")");
            }
            // Budget rows hold MyMonth and MyYear instead of a date, so the filter is rebuilt.
            // Each row becomes the first day of its month as month.01.year text; for example,
            // month 3 gives '3.01.' followed by the year, read month first like the bounds. A
            // budget month is kept only when that first day lies inside the range. This
            // reassignment comes after every other table has used the MyDate filter.
            if (budget.Checked)
            {
                vDaySQLExpenses = "";
                if (fromCheckBox.Checked && toCheckBox.Checked)
                    vDaySQLExpenses = " (datediff(day,cast(MyMonth as nvarchar(2))+'.01.'+cast(MyYear as nvarchar(4))," +
                         "'" + dateFrom.Value.ToString("MM.dd.yyyy")
                        + "')<=0 and datediff(day,cast(MyMonth as nvarchar(2))+'.01.'+cast(MyYear as nvarchar(4)),'" + dateTo.Value.ToString("MM.dd.yyyy") + "')>=0) ";
                else if (fromCheckBox.Checked)
                    vDaySQLExpenses = " datediff(day,cast(MyMonth as nvarchar(2))+'.01.'+cast(MyYear as nvarchar(4))" +
                        ",'" + dateFrom.Value.ToString("MM.dd.yyyy") + "')<=0 ";
                else if (toCheckBox.Checked)
                    vDaySQLExpenses = " datediff(day,cast(MyMonth as nvarchar(2))+'.01.'+cast(MyYear as nvarchar(4))" +
                        ",'" + dateTo.Value.ToString("MM.dd.yyyy") + "')>=0 ";

                // Budget tables match the name column directly instead of going through accounts.
                mainForm.ExecSQL(
                "insert into DeletedItems (TableName,pkCikl) select 'BudgetExp' as TableName,pkCikl from BudgetExp where not pkCikl is null and "
                + vDaySQLExpenses + (vDaySQLExpenses == "" ? "" : " and ") + " name=" + name);

                mainForm.ExecSQL(
                        "delete from BudgetExp where "
                        + vDaySQLExpenses + (vDaySQLExpenses == "" ? "" : " and ") + " name=" + name);
                mainForm.ExecSQL(
                "insert into DeletedItems (TableName,pkCikl) select 'BudgetInc' as TableName,pkCikl from BudgetInc where not pkCikl is null and "
                + vDaySQLExpenses + (vDaySQLExpenses == "" ? "" : " and ") + " name=" + name);

                mainForm.ExecSQL(
                        "delete from BudgetInc where "
                        + vDaySQLExpenses + (vDaySQLExpenses == "" ? "" : " and ") + " name=" + name);
            }
        }

        /// <summary>
        /// Clearing runs only after a chain of checks, any of which can stop it. At least one table
        /// must be checked, the warning must get Yes, and with no date bound a second ClearAll
        /// warning must also get Yes. Every prompt defaults to No. The backup prompt comes before
        /// the ClearAll check, so a backup may be taken even when the user then declines.
        /// </summary>
        private void menuItem1_Click(object sender, System.EventArgs e)
        {
            if (!expenses.Checked && !incomes.Checked && !debtors.Checked && !creditors.Checked && !exchange.Checked && !rate.Checked && !transfer.Checked && !plan.Checked && !budget.Checked)
            {
                MessageBox.Show(Properties.Resources.noneTableSelected);
                return;
            }
            if( MessageBox.Show(Properties.Resources.CleanWarning,Properties.Resources.warning,MessageBoxButtons.YesNo,
            MessageBoxIcon.Question,MessageBoxDefaultButton.Button2) != DialogResult.Yes )
                return;

            if (MessageBox.Show(Properties.Resources.BackUpBeforeClean, Properties.Resources.warning, MessageBoxButtons.YesNo,
             MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                Options options = new Options(mainForm);
                 options.backUp();
            } 
            if (!fromCheckBox.Checked && !toCheckBox.Checked &&
                MessageBox.Show(Properties.Resources.ClearAll, Properties.Resources.warning, MessageBoxButtons.YesNo,
                MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                return;
            Cursor.Current = Cursors.WaitCursor;
            // radioButton1 clears only the current user; otherwise each row of the main form's
            // user table is processed in turn.
            if (radioButton1.Checked)
                clear(mainForm.currentUser);
            else
            {
                foreach (DataRow rowx in mainForm.ds_users.Tables[0].Rows)
                {
                    // Reset on each pass because the password prompt switches back to the default
                    // cursor.
                    Cursor.Current = Cursors.WaitCursor;
                    // A user with a password who is not the current user must pass CheckPass,
                    // which receives the row's name, stored password and the row itself.
                    // Cancelling skips that user and the loop moves on. The current user is
                    // cleared without a prompt.
                    if (Convert.ToBoolean(rowx["passexists"]) && rowx["cikl"].ToString() != mainForm.currentUser)
                    {
                        CheckPass checkPass = new CheckPass();
                        checkPass.name.Text = rowx["Name"].ToString();
                        checkPass.pass = rowx["password"].ToString();
                        checkPass.row = rowx;
                        Cursor.Current = Cursors.Default;
                        if (checkPass.ShowDialog() != DialogResult.OK)
                            continue;
                    }
                    clear(rowx["cikl"].ToString());
                }
            }
            // The connection is closed and reopened before the account lists and their details are
            // rebuilt and refreshed after the deletions.
            mainForm.cn.Close();
            mainForm.cn.Open();
            mainForm.BuildAccounts();
            mainForm.RefreshAccounts();
            mainForm.BuildAccountsDetail();
            mainForm.RefreshAccountsDetail();
            Cursor.Current = Cursors.Default;
            // Setting DialogResult closes the modal form with OK; menuItem2 closes it with Cancel
            // and changes nothing.
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void menuItem2_Click(object sender, System.EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        private void radioButton1_Click(object sender, System.EventArgs e)
        {
            radioButton1.Checked = true;
            radioButton2.Checked = false;
        }

        /// <summary>
        /// Each date picker is usable only while its bound checkbox is checked. clear reads the
        /// checkboxes, not the pickers' Enabled state, to decide whether a bound applies.
        /// </summary>
        private void fromCheckBox_CheckStateChanged(object sender, System.EventArgs e)
        {
            dateFrom.Enabled = fromCheckBox.Checked;
        }

        private void toCheckBox_CheckStateChanged(object sender, System.EventArgs e)
        {
            dateTo.Enabled = toCheckBox.Checked;
        }

    }
}
