/*
 * Shows the user's debts on two tabs, money lent to debtors on the first and money owed to
 * creditors on the second, each in a grid filled from SQL Server Compact tables for the currency
 * picked in the combo at the top. For each tab, a refreshData method rebuilds the grid columns and
 * the query text, and an applyFilter method runs that query with the current filter fragment,
 * appends a totals row and restores the selected row. The add, edit and delete handlers write the
 * debt and its repayment rows through MainForm's SQL helpers and log pkCikl values in DeletedItems
 * or ModifiedItems. They then recalculate the affected account balances and reload the grid. The
 * shared MainForm supplies the connection, the selected currency and user, and the helpers that
 * save and restore column layouts.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlServerCe;
namespace Homebuh
{
    /// <summary>
    /// Form with debtors on tab 0 and creditors on tab 1. The tab index passed to the constructor
    /// picks the one shown first; menuItem1 filters the visible tab, and each tab's three buttons
    /// act only on that tab's grid.
    /// </summary>
    public class Credits : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        /// <summary>
        /// Debtors grid on the first tab. Its column styles come from debtDataGridTableStyle, which
        /// refreshDatad rebuilds on every reload.
        /// </summary>
        private SizableColumnHeaderDataGrid debtDataGrid;
        /// <summary>
        /// Creditors grid on the second tab, styled by credDataGridTableStyle, which refreshDatac
        /// rebuilds.
        /// </summary>
        private SizableColumnHeaderDataGrid credDataGrid;
        /// <summary>
        /// The style only applies while its MappingName, set to "Debtors" in the constructor,
        /// equals the table name that applyFilterd passes to Fill.
        /// </summary>
        private System.Windows.Forms.DataGridTableStyle debtDataGridTableStyle;
        /// <summary>
        /// Mapped to "Creditors", the table name that applyFilterc passes to Fill.
        /// </summary>
        private System.Windows.Forms.DataGridTableStyle credDataGridTableStyle;
        /// <summary>
        /// Owner form that holds the shared connection cn, the selected currency and user keys, the
        /// display options, and the column save and load helpers used throughout this class.
        /// </summary>
        private MainForm mainForm;
        /// <summary>
        /// Created with empty command text; applyFilterc sets CommandText before every Fill.
        /// </summary>
        public SqlCeDataAdapter da_creditors;
        /// <summary>
        /// Holds a single table, named "Creditors" by Fill, which credDataGrid binds to as
        /// Tables[0].
        /// </summary>
        public System.Data.DataSet ds_creditors;
        /// <summary>
        /// Created with empty command text; applyFilterd sets CommandText before every Fill.
        /// </summary>
        public SqlCeDataAdapter da_debtors;
        /// <summary>
        /// Holds a single table, named "Debtors" by Fill, which debtDataGrid binds to as Tables[0].
        /// </summary>
        public System.Data.DataSet ds_debtors;
        /// <summary>
        /// Filter dialog for the creditors tab. It is created once per form, so the options chosen
        /// last are still set when it is shown again.
        /// </summary>
        private Homebuh.CreditFilter cFilter;
        private Panel panel1;
        private Label label1;
        /// <summary>
        /// Currency chooser bound to mainForm.ds_currency. A change of value switches mainForm's
        /// currency and reloads both grids.
        /// </summary>
        private ComboBox selcurrency;
        private Panel panel3;
        /// <summary>
        /// Debtors tab: deletes the selected debt together with its repayments.
        /// </summary>
        private GradientFilledButton delCatButton;
        /// <summary>
        /// Debtors tab: opens the selected debt for editing, the same as double-clicking the grid.
        /// </summary>
        private GradientFilledButton changeCatButton;
        /// <summary>
        /// Debtors tab: adds a new debt with any repayments entered in the dialog.
        /// </summary>
        private GradientFilledButton addCatButton;
        private Panel panel2;
        /// <summary>
        /// Creditors tab: deletes the selected debt together with its repayments.
        /// </summary>
        private GradientFilledButton button1;
        /// <summary>
        /// Creditors tab: opens the selected debt for editing, the same as double-clicking the
        /// grid.
        /// </summary>
        private GradientFilledButton button2;
        /// <summary>
        /// Creditors tab: adds a new debt with any repayments entered in the dialog.
        /// </summary>
        private GradientFilledButton button3;
        /// <summary>
        /// Filter dialog for the debtors tab, kept for the form's lifetime like cFilter.
        /// </summary>
        private CreditFilter dFilter;
        protected override void Dispose(bool disposing)
        {
            // Both grid layouts are saved while the grids still exist, so column widths and order
            // set by the user come back the next time the form is opened.
            mainForm.saveColumns(debtDataGrid);
            mainForm.saveColumns(credDataGrid);
            
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds the menu, the two tab pages with their grids and button panels, and the currency
        /// panel. It applies the localized resources and wires the click, double-click and
        /// Activated handlers, with layout suspended until every control has been added.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Credits));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.debtDataGrid = new SizableColumnHeaderDataGrid();
            this.panel3 = new System.Windows.Forms.Panel();
            this.delCatButton = new GradientFilledButton();
            this.changeCatButton = new GradientFilledButton();
            this.addCatButton = new GradientFilledButton();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.credDataGrid = new SizableColumnHeaderDataGrid();
            this.panel2 = new System.Windows.Forms.Panel();
            this.button1 = new GradientFilledButton();
            this.button2 = new GradientFilledButton();
            this.button3 = new GradientFilledButton();
            this.debtDataGridTableStyle = new System.Windows.Forms.DataGridTableStyle();
            this.credDataGridTableStyle = new System.Windows.Forms.DataGridTableStyle();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.selcurrency = new System.Windows.Forms.ComboBox();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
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
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Controls.Add(this.debtDataGrid);
            this.tabPage1.Controls.Add(this.panel3);
            this.tabPage1.Name = "tabPage1";
            // 
            // debtDataGrid
            // 
            resources.ApplyResources(this.debtDataGrid, "debtDataGrid");
            this.debtDataGrid.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.debtDataGrid.Name = "debtDataGrid";
            this.debtDataGrid.RowHeadersVisible = false;
            this.debtDataGrid.DoubleClick += new System.EventHandler(this.debtDataGrid_DoubleClick);
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Controls.Add(this.delCatButton);
            this.panel3.Controls.Add(this.changeCatButton);
            this.panel3.Controls.Add(this.addCatButton);
            this.panel3.Name = "panel3";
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
            // tabPage2
            // 
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Controls.Add(this.credDataGrid);
            this.tabPage2.Controls.Add(this.panel2);
            this.tabPage2.Name = "tabPage2";
            // 
            // credDataGrid
            // 
            resources.ApplyResources(this.credDataGrid, "credDataGrid");
            this.credDataGrid.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.credDataGrid.Name = "credDataGrid";
            this.credDataGrid.RowHeadersVisible = false;
            this.credDataGrid.DoubleClick += new System.EventHandler(this.credDataGrid_DoubleClick);
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.button1);
            this.panel2.Controls.Add(this.button2);
            this.panel2.Controls.Add(this.button3);
            this.panel2.Name = "panel2";
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button3
            // 
            resources.ApplyResources(this.button3, "button3");
            this.button3.Name = "button3";
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.selcurrency);
            this.panel1.Name = "panel1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // selcurrency
            // 
            resources.ApplyResources(this.selcurrency, "selcurrency");
            this.selcurrency.Name = "selcurrency";
            // 
            // Credits
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.panel1);
            this.Menu = this.mainMenu1;
            this.Name = "Credits";
            this.Activated += new System.EventHandler(this.Credits_Activated);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        /// <summary>
        /// WHERE fragments for creditors and debtors, written without a leading "and". An empty
        /// string means no filter. They are set by the constructor and by menuItem1_Click.
        /// </summary>
        string fltc = "";
        string fltd = "";
        /// <summary>
        /// Totals query for creditors. Its {0} slot takes the filter; after refreshDatac it returns
        /// the row count and the sums of Money and Total.
        /// </summary>
        string sumListc = "";
        string sumListd = "";
        /// <summary>
        /// Second totals query for creditors: only the sum of repayments, taking the same filter
        /// slot.
        /// </summary>
        string sumListc2 = "";
        string sumListd2 = "";
        /// <summary>
        /// Main select for each tab, with a {0} slot for " and " plus the filter. It embeds the
        /// currency and the user as they were when refreshDatac or refreshDatad last ran.
        /// </summary>
        string queryc = "";
        string queryd = "";
        /// <summary>
        /// The caller passes the owning MainForm and the tab to open. Both grids are loaded here,
        /// so the form shows data as soon as it appears.
        /// </summary>
        public Credits(MainForm aFrom, int idx)
        {
            mainForm = aFrom;
            InitializeComponent();
            // idx 0 opens the debtors tab and 1 opens the creditors tab.
            tabControl1.SelectedIndex = idx;
            cFilter = new CreditFilter(mainForm, "Creditors");
            dFilter = new CreditFilter(mainForm, "Debtors");
            fltd = fltc = "";
            // With lastmonth set, both filters start from the first day of the current month.
            // datediff(day, MyDate, from) is from minus MyDate in days, so "<=0" keeps debts dated
            // on or after it. For example, with from on the 1st, a debt on the 5th gives 1-5=-4
            // and is kept.
            if (mainForm.lastmonth)
            {
                cFilter.fromCheckBox.Checked = true;
                cFilter.dateFrom.Value = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                cFilter.dateFrom.Enabled = true;
                dFilter.fromCheckBox.Checked = true;
                dFilter.dateFrom.Value = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                dFilter.dateFrom.Enabled = true;
                fltc = "datediff(day,creditors.MyDate,'" + cFilter.dateFrom.Value.ToString("MM.dd.yyyy") + "')<=0";
                fltd = "datediff(day,debtors.MyDate,'" + dFilter.dateFrom.Value.ToString("MM.dd.yyyy") + "')<=0";
            }
            // Both adapters share mainForm.cn. Their command text stays empty until the first
            // applyFilter call.
            da_creditors = new SqlCeDataAdapter("", mainForm.cn);
            da_debtors = new System.Data.SqlServerCe.SqlCeDataAdapter("", mainForm.cn);
            ds_creditors = new System.Data.DataSet();
            ds_debtors = new System.Data.DataSet();

            // One CreditFilter class serves both tabs; on the debtors dialog the person check box
            // is relabeled.
            dFilter.credCheckBox.Text = Properties.Resources.Debtor;
            // Each style is added to its grid here and named after the table Fill will create, so
            // refreshData only has to swap the column styles.
            debtDataGrid.TableStyles.Add(debtDataGridTableStyle);
            debtDataGridTableStyle.MappingName = "Debtors";
            credDataGrid.TableStyles.Add(credDataGridTableStyle);
            credDataGridTableStyle.MappingName = "Creditors";
            // Items display NameFull and carry Cikl as the value, which is then compared as text
            // with mainForm.selectedCurrency.
            selcurrency.DisplayMember = "NameFull";
            selcurrency.ValueMember = "Cikl";
            selcurrency.DataSource = mainForm.ds_currency.Tables[0];
            // Both grids are loaded before the change handler is attached, so binding the currency
            // list here does not start extra reloads.
            refreshDatac();
            refreshDatad();
            // From now on, any change of the combo's value goes through
            // selcurrency_SelectedValueChanged_1.
            selcurrency.SelectedValueChanged += new EventHandler(selcurrency_SelectedValueChanged_1);
            // When the combo does not already show mainForm's stored currency, it is moved onto
            // it. The queries built just above already used that stored value.
            if (selcurrency.SelectedValue == null || selcurrency.SelectedValue.ToString() != mainForm.selectedCurrency)
            {
                // The stored key is a string and is set as a number here.
                selcurrency.SelectedValue = Convert.ToInt32(mainForm.selectedCurrency);
                // Mono leaves the combo unselected; the device's combo keeps a row.
                if (selcurrency.SelectedIndex == -1) selcurrency.SelectedIndex = 0;
                // Calling the handler directly updates the short name, saves the layouts and
                // reloads both grids, whether or not setting SelectedValue raised a change event.
                selcurrency_SelectedValueChanged_1(null, EventArgs.Empty);
            }
            // Both grids share MainForm's column-order context menu.
            debtDataGrid.ContextMenu = mainForm.columsOrderMenu;
            credDataGrid.ContextMenu = mainForm.columsOrderMenu;

        }

        /// <summary>
        /// Setting DialogResult closes the form when it was opened with ShowDialog.
        /// </summary>
        private void menuItem2_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Chooses the text brush for a money cell. Zero is gray, and so are null, DBNull and
        /// non-convertible data, because val stays 0 for them. Negatives are red and everything
        /// else is black. For example, -15.5 is drawn red and 0.00 gray.
        /// </summary>
        private void MoneyColumnPaint(object sender, ColoredTextBoxColumn.NeedBackgroundEventArgs e)
        {
            double val = 0;
            if (e.CellData != null && e.CellData != System.DBNull.Value)
            {
                if (e.CellData is IConvertible) val = Convert.ToDouble(e.CellData);
            }
            if (val == 0)
            {
                e.ForeBrush = new SolidBrush(Color.Gray);
                return;
            }
            if (val < 0)
            {
                e.ForeBrush = new SolidBrush(Color.Red);
                return;
            }
            e.ForeBrush = new SolidBrush(Color.Black);
        }


        /// <summary>
        /// Rebuilds the debtors grid: the column styles, whose money formats depend on the current
        /// currency, then the three query strings with the current currency and user baked in, then
        /// the data via applyFilterd. It must run again after a currency change, because
        /// applyFilterd alone reuses the old query text.
        /// </summary>
        void refreshDatad()
        {
            Cursor.Current = Cursors.WaitCursor;
            // Old column styles are cleared, so repeated reloads do not add duplicate columns.
            debtDataGridTableStyle.GridColumnStyles.Clear();

            // Date column in the culture's short date pattern. It has no NullText, so the totals
            // row's count, which the totals query aliases as MyDate, lands in this column.
            ColoredTextBoxColumn col = new ColoredTextBoxColumn();
            col.MappingName = "MyDate";
            col.Width = 55;
            col.HeaderText = Properties.Resources.Date;
            col.Format = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            debtDataGridTableStyle.GridColumnStyles.Add(col);

            col = new ColoredTextBoxColumn();
            col.MappingName = "Account";
            col.Width = 100;
            col.NullText = "";
            col.HeaderText = Properties.Resources.AccountDesc;
            debtDataGridTableStyle.GridColumnStyles.Add(col);


            col = new ColoredTextBoxColumn();
            col.MappingName = "FIO";
            col.Width = 100;
            col.NullText = "";
            col.HeaderText = Properties.Resources.Debtor;
            debtDataGridTableStyle.GridColumnStyles.Add(col);

            col = new ColoredTextBoxColumn();
            col.MappingName = "PercentText";
            col.Width = 60;
            col.NullText = "";
            col.HeaderText = Properties.Resources.Percent;
            debtDataGridTableStyle.GridColumnStyles.Add(col);
            col = new ColoredTextBoxColumn();
            col.MappingName = "PercentPeriodText";
            col.Width = 60;
            col.NullText = "";
            col.HeaderText = Properties.Resources.Period;
            debtDataGridTableStyle.GridColumnStyles.Add(col);

            // Read-only check box showing DebtStatus. The query shows DateClose only for rows
            // where DebtStatus is 1.
            DataGridCustomColumns.DataGridCustomCheckBoxColumn col2 = new DataGridCustomColumns.DataGridCustomCheckBoxColumn();
            col2.MappingName = "DebtStatus";
            col2.Owner = debtDataGrid;
            col2.Width = 50;
            col2.Footer = true;
            col2.NullText = "";
            col2.ReadOnly = true;
            col2.HeaderText = Properties.Resources.DebtStatus;
            debtDataGridTableStyle.GridColumnStyles.Add(col2);

            col = new ColoredTextBoxColumn();
            col.MappingName = "DateClose";
            col.Width = 55;
            col.NullText = "";
            col.HeaderText = Properties.Resources.DateClose;
            debtDataGridTableStyle.GridColumnStyles.Add(col);

            // Money columns quote the currency short name so it prints literally. With curdescr on
            // and a short name of EUR, the format is "0.00 'EUR'" and 12.5 shows as "12.50 EUR";
            // with curdescr off it shows as "12.50 ". Empty cells show the same zero text.
            col = new ColoredTextBoxColumn();
            col.MappingName = "Money";
            col.Width = 60;
            col.Format = "0.00 '" + (mainForm.curdescr ? mainForm.selectedCurrencyShortName : "") + "'"; ;
            col.NullText = "0.00 " + (mainForm.curdescr ? mainForm.selectedCurrencyShortName : ""); ;
            col.Alignment = HorizontalAlignment.Center;
            // The colour handler is attached to each new column, since the old columns were
            // discarded above.
            col.NeedBackground += MoneyColumnPaint;
            col.HeaderText = Properties.Resources.Sum;
            debtDataGridTableStyle.GridColumnStyles.Add(col);

            // "ms" is the per-debt sum of repayments from the query. A debt with no repayments has
            // a null sum and shows the NullText zero.
            col = new ColoredTextBoxColumn();
            col.MappingName = "ms";
            col.Width = 60;
            col.Format = "0.00 '" + (mainForm.curdescr ? mainForm.selectedCurrencyShortName : "") + "'"; ;
            col.NullText = "0.00 " + (mainForm.curdescr ? mainForm.selectedCurrencyShortName : ""); ;
            col.Alignment = HorizontalAlignment.Center;
            col.NeedBackground += MoneyColumnPaint;
            col.HeaderText = Properties.Resources.Return;
            debtDataGridTableStyle.GridColumnStyles.Add(col);

            // "Total" is read from debtors.Total, which the add and edit handlers store from the
            // dialog's myrest.
            col = new ColoredTextBoxColumn();
            col.MappingName = "Total";
            col.Width = 60;
            col.Format = "0.00 '" + (mainForm.curdescr ? mainForm.selectedCurrencyShortName : "") + "'"; ;
            col.NullText = "0.00 " + (mainForm.curdescr ? mainForm.selectedCurrencyShortName : ""); ;
            col.Alignment = HorizontalAlignment.Center;
            col.NeedBackground += MoneyColumnPaint;
            col.HeaderText = Properties.Resources.RestColumnDescr2;
            debtDataGridTableStyle.GridColumnStyles.Add(col);

            col = new ColoredTextBoxColumn();
            col.MappingName = "Note";
            col.Width = 55;
            col.NullText = "";
            col.HeaderText = Properties.Resources.NoteDesc;
            debtDataGridTableStyle.GridColumnStyles.Add(col);
            // One row per debt: the outer join keeps debts that have no DebtorsBack rows, and
            // grouping by every selected column sums only that debt's repayments into ms.
            // PercentText and PercentPeriodText turn the numbers into text and are empty when the
            // percent (or the period) is 0. For example, debtpercent 12 with percentstr 1 becomes
            // "12%" followed by the localized yearly suffix. Rows are ordered newest date first.
            queryd = "select debtors.MyDate,debtors.debttypeann,accounts.Account,accounts.cikl as acikl,debtorslist.FIO,debtorslist.cikl as dcikl,debtors.DebtPercent,debtors.PercentStr,debtors.PercentPeriod,debtors.PercentPeriodStr,debtors.NumCurrency,debtors.Rate,debtors.Money,debtors.Total,debtors.DebtStatus,debtors.note,case when debtors.DebtStatus=1 then debtors.DateClose else '' end DateClose,debtors.Cikl,debtors.PkCikl,case when debtors.DebtPercent=0 then '' when debtors.percentstr=1 then convert(nvarchar,debtors.debtpercent)+'% " + Properties.Resources.PercentYear + "' else convert(nvarchar,debtors.debtpercent)+'%' end as PercentText,case when debtors.DebtPercent=0 or debtors.PercentPeriod=0 then ''  when debtors.PercentPeriodStr=0 then convert(nvarchar,debtors.PercentPeriod)+' " + Properties.Resources.PeriodMonth +
                "' else convert(nvarchar,debtors.PercentPeriod)+' " + Properties.Resources.PercentYear + "' end as PercentPeriodText,sum(debtorsback.money) as ms from debtorslist,accounts,debtorsback right join debtors on debtorsback.cikldebt=debtors.cikl where debtors.Account=accounts.cikl and debtors.numcurrency="+mainForm.selectedCurrency+" and debtorslist.cikl=debtors.debtorslist and accounts.name=" + mainForm.currentUser + " {0} group by debtors.MyDate,debtors.debttypeann,accounts.Account,accounts.cikl,debtorslist.FIO,debtorslist.cikl,debtors.DebtPercent,debtors.PercentStr,debtors.PercentPeriod,debtors.PercentPeriodStr,debtors.NumCurrency,debtors.Rate,debtors.Money,debtors.Total,debtors.DebtStatus,debtors.DateClose,debtors.Cikl,debtors.PkCikl,debtors.note order by debtors.MyDate desc";
            // Totals for the filtered debts. The count is aliased as MyDate and the sums as Money
            // and Total, matching the grid's column names.
            sumListd = "select count(*) as MyDate,sum(debtors.money) as Money, sum(debtors.Total) as Total from debtorslist,accounts,debtors where debtors.Account=accounts.cikl and debtorslist.cikl=debtors.debtorslist and debtors.numcurrency="+mainForm.selectedCurrency+" and accounts.name=" + mainForm.currentUser + " {0} ";
            // Sum of all repayments on the filtered debts, taken separately because the totals
            // query above does not join DebtorsBack.
            sumListd2 = "select sum(debtorsBack.money) as ms from debtorslist,accounts,debtorsback right join debtors on debtorsback.cikldebt=debtors.cikl where debtors.Account=accounts.cikl and debtorslist.cikl=debtors.debtorslist and debtors.numcurrency="+mainForm.selectedCurrency+" and accounts.name=" + mainForm.currentUser + " {0} ";

            // The first fill creates the "Debtors" table, so Tables[0] exists only after this
            // call.
            applyFilterd();
            debtDataGrid.DataSource = ds_debtors.Tables[0];
            // Saved widths and order are applied to the columns just rebuilt, which is why callers
            // save the layout before reloading.
            mainForm.loadColumns(debtDataGrid);
            Cursor.Current = Cursors.Default;

        }

        /// <summary>
        /// Runs queryd with the current filter and puts the rows into ds_debtors. It adds the
        /// totals row, writes the repayment total into it, and puts the cursor back on the row
        /// index it had before, clamped to the new row count.
        /// </summary>
        private void applyFilterd()
        {
            // The shared connection is closed and reopened before every fill.
            mainForm.cn.Close();
            mainForm.cn.Open();

            Cursor.Current = Cursors.WaitCursor;
            // The row index is read before Clear, while the grid still shows the old rows.
            int crow = debtDataGrid.CurrentRowIndex;
            // Clear removes the rows but keeps the table and its columns, so the grid's binding to
            // Tables[0] survives.
            ds_debtors.Clear();
            // With fltd empty the slot becomes "" and no condition is added; otherwise it becomes
            // " and " plus the filter.
            da_debtors.SelectCommand.CommandText = string.Format(queryd, fltd != "" ? " and " + fltd : "");
            // Fill with startRecord 0 and maxRecords 100 keeps only the first 100 rows, which are
            // the newest because the query sorts by MyDate descending.
            if (mainForm.top100)
            {
                da_debtors.Fill(ds_debtors,  0, 100, "Debtors");
            }
            else
            {
                da_debtors.Fill(ds_debtors, "Debtors");
            }
            // The totals query is formatted with the same filter as the rows, so the totals match
            // what the grid lists.
            mainForm.addRezRow(debtDataGrid, ds_debtors.Tables[0], "MyDate",string.Format(sumListd, fltd != "" ? " and " + fltd : ""));
            string str = mainForm.SelectSQL(string.Format(sumListd2, fltd != "" ? " and " + fltd : "")).ToString();
            // The repayment total goes into the last row's ms column, which this code treats as
            // the totals row. It is skipped when fewer than two rows exist or the result text is
            // "0".
            if (ds_debtors.Tables[0].Rows.Count >= 2 && str != "0")
            {
                ds_debtors.Tables[0].Rows[ds_debtors.Tables[0].Rows.Count - 1]["ms"] = str;
            }
            // Clamps the old position. For example, row 7 with only 5 rows now becomes row 4. A
            // starting value of -1, with no current row, is left unset.
            if (crow >= ds_debtors.Tables[0].Rows.Count)
            {
                crow = ds_debtors.Tables[0].Rows.Count - 1;
            }
            if (crow >= 0)
            {
                debtDataGrid.CurrentRowIndex = crow;
            }
            // Highlights the current row, so the selection is visible after the reload.
            if (debtDataGrid.CurrentRowIndex >= 0) debtDataGrid.Select(debtDataGrid.CurrentRowIndex);

            Cursor.Current = Cursors.Default;
        }



  

        /// <summary>
        /// Same steps as refreshDatad for the creditors grid. The person column uses the Creditor
        /// header, the joins use CreditorsList and CreditorsBack via ciklcred, and the person key
        /// is named ccikl.
        /// </summary>
        void refreshDatac()
        {
            Cursor.Current = Cursors.WaitCursor;
            credDataGridTableStyle.GridColumnStyles.Clear();
            ColoredTextBoxColumn col = new ColoredTextBoxColumn();
            col.MappingName = "MyDate";
            col.Format = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            col.Width = 55;
            col.HeaderText = Properties.Resources.Date;
            credDataGridTableStyle.GridColumnStyles.Add(col);
            col = new ColoredTextBoxColumn();
            col.MappingName = "Account";
            col.Width = 100;
            col.NullText = "";
            col.HeaderText = Properties.Resources.AccountDesc;

            credDataGridTableStyle.GridColumnStyles.Add(col);
            col = new ColoredTextBoxColumn();
            col.MappingName = "FIO";
            col.Width = 100;
            col.NullText = "";
            col.HeaderText = Properties.Resources.Creditor;
            credDataGridTableStyle.GridColumnStyles.Add(col);
            col = new ColoredTextBoxColumn();
            col.MappingName = "PercentText";
            col.Width = 60;
            col.NullText = "";
            col.HeaderText = Properties.Resources.Percent;
            credDataGridTableStyle.GridColumnStyles.Add(col);
            col = new ColoredTextBoxColumn();
            col.MappingName = "PercentPeriodText";
            col.Width = 60;
            col.NullText = "";
            col.HeaderText = Properties.Resources.Period;
            credDataGridTableStyle.GridColumnStyles.Add(col);

            DataGridCustomColumns.DataGridCustomCheckBoxColumn col2 = new DataGridCustomColumns.DataGridCustomCheckBoxColumn();
            col2.MappingName = "DebtStatus";
            col2.Owner = credDataGrid;
            col2.Width = 50;
            col2.Footer = true;
            col2.NullText = "";
            col2.ReadOnly = true;
            col2.HeaderText = Properties.Resources.DebtStatus;
            credDataGridTableStyle.GridColumnStyles.Add(col2);

            col = new ColoredTextBoxColumn();
            col.MappingName = "DateClose";
            col.Width = 55;
            col.NullText = "";
            col.HeaderText = Properties.Resources.DateClose;
            credDataGridTableStyle.GridColumnStyles.Add(col);

            // sumListc is set twice during the column setup; only the full query assigned after
            // the columns is used by applyFilterc.
            sumListc = "";
            col = new ColoredTextBoxColumn();
            col.MappingName = "Money";
            col.Width = 60;
            col.Format = "0.00 '" + (mainForm.curdescr ? mainForm.selectedCurrencyShortName : "") + "'"; 
            col.NullText = "0.00 " + (mainForm.curdescr ? mainForm.selectedCurrencyShortName : ""); 
            col.Alignment = HorizontalAlignment.Center;
            col.NeedBackground += MoneyColumnPaint;
            col.HeaderText = Properties.Resources.Sum;
            credDataGridTableStyle.GridColumnStyles.Add(col);
            sumListc = ",sum(creditors.money) as Money, sum(creditors.Total) as Total";

            col = new ColoredTextBoxColumn();
            col.MappingName = "ms";
            col.Width = 60;
            col.Format = "0.00 '" + (mainForm.curdescr ? mainForm.selectedCurrencyShortName : "") + "'"; 
            col.NullText = "0.00 " + (mainForm.curdescr ? mainForm.selectedCurrencyShortName : ""); 
            col.Alignment = HorizontalAlignment.Center;
            col.NeedBackground += MoneyColumnPaint;
            col.HeaderText = Properties.Resources.Return;
            credDataGridTableStyle.GridColumnStyles.Add(col);

            col = new ColoredTextBoxColumn();
            col.MappingName = "Total";
            col.Width = 60;
            col.Format = "0.00 '" + (mainForm.curdescr ? mainForm.selectedCurrencyShortName : "") + "'"; ;
            col.NullText = "0.00 " + (mainForm.curdescr ? mainForm.selectedCurrencyShortName : ""); ;
            col.Alignment = HorizontalAlignment.Center;
            col.NeedBackground += MoneyColumnPaint;
            col.HeaderText = Properties.Resources.RestColumnDescr2;
            credDataGridTableStyle.GridColumnStyles.Add(col);

            col = new ColoredTextBoxColumn();
            col.MappingName = "Note";
            col.Width = 55;
            col.NullText = "";
            col.HeaderText = Properties.Resources.NoteDesc;
            credDataGridTableStyle.GridColumnStyles.Add(col);

            // Built like queryd. Here creditors is left-joined to creditorsback, which also keeps
            // creditors with no repayments, so the row shape matches the debtors grid.
            queryc = "select creditors.MyDate,creditors.debttypeann,accounts.Account,accounts.cikl as acikl,creditorslist.FIO,creditorslist.cikl as ccikl,creditors.DebtPercent,creditors.PercentStr,creditors.PercentPeriod,creditors.PercentPeriodStr,creditors.NumCurrency,creditors.Rate,creditors.Money,creditors.Total,creditors.DebtStatus,creditors.note,case when creditors.DebtStatus=1 then creditors.DateClose else '' end DateClose,creditors.Cikl,creditors.PkCikl,case when creditors.DebtPercent=0 then '' when creditors.percentstr=1 then convert(nvarchar,creditors.debtpercent)+'% " + Properties.Resources.PercentYear + "' else convert(nvarchar,creditors.debtpercent)+'%' end as PercentText,case when creditors.DebtPercent=0 or creditors.PercentPeriod=0 then ''  when creditors.PercentPeriodStr=0 then convert(nvarchar,creditors.PercentPeriod)+' " + Properties.Resources.PeriodMonth + "' else convert(nvarchar,creditors.PercentPeriod)+' " + Properties.Resources.PercentYear + "' end as PercentPeriodText,sum(creditorsback.money) as ms from creditorslist,accounts,creditors left join creditorsback on creditorsback.ciklcred=creditors.cikl where creditors.Account=accounts.cikl and creditorslist.cikl=creditors.creditorslist and creditors.numcurrency=" + mainForm.selectedCurrency + " and accounts.name=" + mainForm.currentUser + " {0} group by creditors.MyDate,creditors.debttypeann,Accounts.account,accounts.cikl,creditorslist.FIO,creditorslist.cikl,creditors.DebtPercent,creditors.PercentStr,creditors.PercentPeriod,creditors.PercentPeriodStr,creditors.NumCurrency,creditors.Rate,creditors.Money,creditors.Total,creditors.DebtStatus,creditors.DateClose,creditors.Cikl,creditors.PkCikl,creditors.note order by creditors.MyDate desc";
            // Counts and sums the filtered creditors, with the count aliased as MyDate so it fits
            // the date column.
            sumListc = "select count(*) as MyDate,sum(creditors.money) as Money, sum(creditors.Total) as Total from creditorslist,accounts, creditors where creditors.Account=accounts.cikl and creditorslist.cikl=creditors.creditorslist and creditors.numcurrency=" + mainForm.selectedCurrency + " and accounts.name=" + mainForm.currentUser + " {0} ";
            // Repayment total over the same filtered creditors, written into the totals row's ms
            // column by applyFilterc.
            sumListc2 = "select sum(creditorsback.money) as ms from creditorslist,accounts, creditors left join creditorsback on creditorsback.ciklcred=creditors.cikl where creditors.Account=accounts.cikl and creditorslist.cikl=creditors.creditorslist and creditors.numcurrency=" + mainForm.selectedCurrency + " and accounts.name=" + mainForm.currentUser + " {0} ";
            // The fill must come before binding, because ds_creditors.Tables[0] only exists once
            // Fill has created "Creditors".
            applyFilterc();
            credDataGrid.DataSource = ds_creditors.Tables[0];
            mainForm.loadColumns(credDataGrid);
            Cursor.Current = Cursors.Default;

        }

        /// <summary>
        /// Same procedure as applyFilterd: fills the "Creditors" table with queryc, adds the totals
        /// row, sets its ms value, and restores and highlights the previous row index.
        /// </summary>
        private void applyFilterc()
        {
            mainForm.cn.Close();
            mainForm.cn.Open();

            Cursor.Current = Cursors.WaitCursor;
            int crow = credDataGrid.CurrentRowIndex;
            ds_creditors.Clear();
            // The creditors filter fragment is inserted behind " and ", or nothing when fltc is
            // empty.
            da_creditors.SelectCommand.CommandText = string.Format(queryc, fltc != "" ? " and " + fltc : "");
            if (mainForm.top100)
            {
                da_creditors.Fill(ds_creditors, 0, 100, "Creditors");
            }
            else
            {
                da_creditors.Fill(ds_creditors, "Creditors");
            }
            mainForm.addRezRow(credDataGrid, ds_creditors.Tables[0], "MyDate", string.Format(sumListc, fltc != "" ? " and " + fltc : ""));
            string str = mainForm.SelectSQL(string.Format(sumListc2, fltc != "" ? " and " + fltc : "")).ToString();
            // Needs at least two rows, the data plus the totals row, and a non-zero repayment sum.
            if (ds_creditors.Tables[0].Rows.Count >= 2 && str != "0")
            {
                ds_creditors.Tables[0].Rows[ds_creditors.Tables[0].Rows.Count - 1]["ms"] = str;
            }
            // Clamps the saved row to the new last row when the list has become shorter.
            if (crow >= ds_creditors.Tables[0].Rows.Count)
            {
                crow = ds_creditors.Tables[0].Rows.Count - 1;
            }
            if (crow >= 0)
            {
                credDataGrid.CurrentRowIndex = crow;
            }
            if (credDataGrid.CurrentRowIndex >= 0) credDataGrid.Select(credDataGrid.CurrentRowIndex);

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Shows the filter dialog for the visible tab and, on OK, rebuilds that tab's WHERE
        /// fragment from the checked options, joined with " and ". For example, from-date plus
        /// account gives "datediff(day,debtors.MyDate,'…')&lt;=0 and accounts.cikl=5". Only the
        /// rows are reloaded, through applyFilter, because the query text does not change.
        /// </summary>
        private void menuItem1_Click(object sender, EventArgs e)
        {
            if (tabControl1.SelectedIndex == 0)
            {
                if (dFilter.ShowDialog() == DialogResult.OK)
                {
                    // If any option is checked, the fragment is rebuilt from scratch; earlier
                    // conditions are not kept.
                    if (dFilter.toCheckBox.Checked || dFilter.fromCheckBox.Checked || dFilter.accCheckBox.Checked || dFilter.credCheckBox.Checked || dFilter.statCheckBox.Checked)
                    {
                        fltd = "";
                        // Both dates give a bracketed range: MyDate on or after from (difference
                        // <=0) and on or before to (difference >=0).
                        if (dFilter.fromCheckBox.Checked && dFilter.toCheckBox.Checked)
                        {
                            fltd = "(datediff(day,debtors.MyDate,'" + dFilter.dateFrom.Value.ToString("MM.dd.yyyy") + "')<=0 and datediff(day,debtors.MyDate,'" + dFilter.dateTo.Value.ToString("MM.dd.yyyy") + "')>=0)";
                        }
                        else if (dFilter.fromCheckBox.Checked)
                        {
                            fltd = "datediff(day,debtors.MyDate,'" + dFilter.dateFrom.Value.ToString("MM.dd.yyyy") + "')<=0";
                        }
                        else  if (dFilter.toCheckBox.Checked)
                        {
                            fltd = "datediff(day,debtors.MyDate,'" + dFilter.dateTo.Value.ToString("MM.dd.yyyy") + "')>=0";
                        }
                        // An option whose combo has no selection is skipped, even when its box is
                        // checked.
                        if (dFilter.accCheckBox.Checked && dFilter.accListComboBox.SelectedValue != null)
                        {
                            fltd += (fltd == "" ? "" : " and ") + "accounts.cikl=" + dFilter.accListComboBox.SelectedValue.ToString();
                        }
                        if (dFilter.credCheckBox.Checked && dFilter.credListComboBox.SelectedValue != null)
                        {
                            fltd += (fltd == "" ? "" : " and ") + "debtorslist.cikl=" + dFilter.credListComboBox.SelectedValue.ToString();
                        }
                        // The first status entry (index 0) keeps rows whose DebtStatus is not 1;
                        // any later entry keeps rows with DebtStatus 1.
                        if (dFilter.statCheckBox.Checked && dFilter.statListComboBox.Text != "")
                        {
                            if (dFilter.statListComboBox.SelectedIndex > 0)
                            {
                                fltd += (fltd == "" ? "" : " and ") + "DebtStatus=1";
                            }
                            else
                            {
                                fltd += (fltd == "" ? "" : " and ") + "DebtStatus<>1";
                            }
                        }
                        applyFilterd();
                    }
                    else
                    {
                        // With nothing checked, the filter is cleared, and the grid is reloaded
                        // only if a filter was active before.
                        if (fltd != "")
                        {
                            fltd = "";
                            applyFilterd();
                        }
                    }
                }
            }
            else if (cFilter.ShowDialog() == DialogResult.OK)
            {
                // Creditors tab: same construction, with conditions on creditors.MyDate and
                // creditorslist.cikl.
                if (cFilter.toCheckBox.Checked || cFilter.fromCheckBox.Checked || cFilter.accCheckBox.Checked || cFilter.credCheckBox.Checked || cFilter.statCheckBox.Checked)
                {
                    fltc = "";
                    if (cFilter.fromCheckBox.Checked && cFilter.toCheckBox.Checked)
                    {
                        fltc = "(datediff(day,creditors.MyDate,'" + cFilter.dateFrom.Value.ToString("MM.dd.yyyy") + "')<=0 and datediff(day,creditors.MyDate,'" + cFilter.dateTo.Value.ToString("MM.dd.yyyy") + "')>=0)";
                    }
                    else if (cFilter.fromCheckBox.Checked)
                    {
                        fltc = "datediff(day,creditors.MyDate,'" + cFilter.dateFrom.Value.ToString("MM.dd.yyyy") + "')<=0";
                    }
                    else if (cFilter.toCheckBox.Checked)
                    {
                        fltc = "datediff(day,creditors.MyDate,'" + cFilter.dateTo.Value.ToString("MM.dd.yyyy") + "')>=0";
                    }
                    if (cFilter.accCheckBox.Checked && cFilter.accListComboBox.SelectedValue != null)
                    {
                        fltc += (fltc == "" ? "" : " and ") + "accounts.cikl=" + cFilter.accListComboBox.SelectedValue.ToString();
                    }
                    if (cFilter.credCheckBox.Checked && cFilter.credListComboBox.SelectedValue != null)
                    {
                        fltc += (fltc == "" ? "" : " and ") + "creditorslist.cikl=" + cFilter.credListComboBox.SelectedValue.ToString();
                    }
                    if (cFilter.statCheckBox.Checked && cFilter.statListComboBox.Text != "")
                    {
                        if (cFilter.statListComboBox.SelectedIndex > 0)
                        {
                            fltc += (fltc == "" ? "" : " and ") + "DebtStatus=1";
                        }
                        else
                        {
                            fltc += (fltc == "" ? "" : " and ") + "DebtStatus<>1";
                        }
                    }
                    applyFilterc();
                }
                else
                {
                    // Reloads only when an earlier creditors filter is being removed.
                    if (fltc != "")
                    {
                        fltc = "";
                        applyFilterc();
                    }
                }
            }
        }

        /// <summary>
        /// Adds a debt from the AddCreditor dialog in "Debtors" mode. On OK it inserts the Debtors
        /// row, then the repayments entered in the dialog linked by the new key, recalculates the
        /// account for each affected date, and reloads the grid.
        /// </summary>
        private void addCatButton_Click(object sender, EventArgs e)
        {
            AddCreditor f = new AddCreditor(mainForm,"Debtors");
            double rs = 0;
            // The dialog opens with percent, amount and rate set to 0.00.
            f.percent.Text = rs.ToString("0.00");
            f.money.Text = rs.ToString("0.00");
            f.rate.Text = rs.ToString("0.00");
            if (f.ShowDialog() == DialogResult.OK)
            {
                // myrest is stored as the debt's Total.
                rs = f.myrest;
                // Typed amounts are parsed in the current culture and written in
                // mainForm.MyCultureInfo for the SQL text. DateClose gets today's date only when
                // the debt is entered as closed, otherwise null.
                string ss = mainForm.InsertValues("Debtors", "Account,DebtorsList,MyDate,NumCurrency,rate,money,total,debtpercent,percentperiod,percentstr,percentperiodstr,debttypeann,debtstatus,note,DateClose", f.account.SelectedValue.ToString() + "," + f.credListComboBox.SelectedValue.ToString() + ",'" + f.mydate.Value.ToString("MM.dd.yyyy") + "'," + f.currency.SelectedValue.ToString() + "," + double.Parse(f.rate.Text).ToString(mainForm.MyCultureInfo) + "," + double.Parse(f.money.Text).ToString(mainForm.MyCultureInfo) + "," + rs.ToString(mainForm.MyCultureInfo) + "," + double.Parse(f.percent.Text).ToString(mainForm.MyCultureInfo) + "," + double.Parse(f.percentPeriod.Text).ToString(mainForm.MyCultureInfo) + "," + f.percentStrComboBox.SelectedIndex.ToString() + "," + f.percentPeriodStrComboBox.SelectedIndex.ToString() + "," + (f.samepart.Checked ? "1" : "0") + "," + (f.state.Checked ? "1" : "0") + ",'" + mainForm.fixStr(f.note.Text) + "'," + (f.state.Checked ? "'" + DateTime.Now.ToString("MM.dd.yyyy") + "'" : "null"));
                // ss is the value InsertValues returns, used below as cikldebt for the repayments.
                // Repayments are stored only when it is not empty.
                if (ss != "")
                {
                    // The dialog keeps its repayment list in ds_creditorsback in both modes.
                    foreach (DataRow dd in f.back.ds_creditorsback.Tables[0].Rows)
                    {
                        // Only rows without a cikl and with a rate are inserted; rows with a cikl
                        // already exist in the database.
                        if (dd["cikl"].ToString() == "" && dd["rate"] != System.DBNull.Value)
                        {
                            mainForm.InsertValues("DebtorsBack", "cikldebt,mydate,money,rate,numcurrency,note", ss + ",'" + Convert.ToDateTime(dd["mydate"]).ToString("MM.dd.yyyy") + "'," + Convert.ToDouble(dd["money"]).ToString(mainForm.MyCultureInfo) + "," + Convert.ToDouble(dd["rate"]).ToString(mainForm.MyCultureInfo) + "," + f.currency.SelectedValue.ToString() + ",'" + mainForm.fixStr(dd["note"].ToString()) + "'");
                            // Each repayment date gets its own account recalculation, because it
                            // can differ from the debt's date.
                            mainForm.refreshAccountsDetail(f.account.SelectedValue.ToString(), Convert.ToDateTime(dd["mydate"]).ToString("MM.dd.yyyy"), f.currency.SelectedValue.ToString());
                        }
                    }
                }
                // The account's totals and its detail on the debt date are recalculated for the
                // currency chosen in the dialog.
                mainForm.refreshAccounts(f.account.SelectedValue.ToString(), f.currency.SelectedValue.ToString());
                mainForm.refreshAccountsDetail(f.account.SelectedValue.ToString(), f.mydate.Value.ToString("MM.dd.yyyy"), f.currency.SelectedValue.ToString());

                // The layout is saved first, because the reload rebuilds the columns and then
                // loads the saved layout.
                mainForm.saveColumns(debtDataGrid);
                // When the new debt is in another currency, the combo is switched to it. The
                // combo's SelectedValueChanged handler, selcurrency_SelectedValueChanged_1, then
                // reloads both grids in that currency so the new row is visible; otherwise only
                // this grid is reloaded.
                if (f.currency.SelectedValue.ToString() != mainForm.selectedCurrency)
                {
                    selcurrency.SelectedValue = f.currency.SelectedValue;
                    selcurrency_SelectedValueChanged(null, EventArgs.Empty);
                }
                else
                {
                    refreshDatad();
                }
            }
        }

        /// <summary>
        /// Same as addCatButton_Click for the creditors tab: the debt is inserted into Creditors
        /// and its repayments into CreditorsBack, linked through ciklcred.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            AddCreditor f = new AddCreditor(mainForm, "Creditors");
            double rs = 0;
            f.percent.Text = rs.ToString("0.00");
            f.money.Text = rs.ToString("0.00");
            f.rate.Text = rs.ToString("0.00");
            if (f.ShowDialog() == DialogResult.OK)
            {
                rs = f.myrest;
                // Same column list and value formatting as the debtors insert, with CreditorsList
                // in place of DebtorsList.
                string ss = mainForm.InsertValues("Creditors", "Account,CreditorsList,MyDate,NumCurrency,rate,money,total,debtpercent,percentperiod,percentstr,percentperiodstr,debttypeann,debtstatus,note,DateClose", f.account.SelectedValue.ToString() + "," + f.credListComboBox.SelectedValue.ToString() + ",'" + f.mydate.Value.ToString("MM.dd.yyyy") + "'," + f.currency.SelectedValue.ToString() + "," + double.Parse(f.rate.Text).ToString(mainForm.MyCultureInfo) + "," + double.Parse(f.money.Text).ToString(mainForm.MyCultureInfo) + "," + rs.ToString(mainForm.MyCultureInfo) + "," + double.Parse(f.percent.Text).ToString(mainForm.MyCultureInfo) + "," + double.Parse(f.percentPeriod.Text).ToString(mainForm.MyCultureInfo) + "," + f.percentStrComboBox.SelectedIndex.ToString() + "," + f.percentPeriodStrComboBox.SelectedIndex.ToString() + "," + (f.samepart.Checked ? "1" : "0") + "," + (f.state.Checked ? "1" : "0") + ",'" + mainForm.fixStr(f.note.Text) + "'," + (f.state.Checked ? "'" + DateTime.Now.ToString("MM.dd.yyyy") + "'" : "null"));
                if (ss != "")
                {
                    foreach (DataRow dd in f.back.ds_creditorsback.Tables[0].Rows)
                    {
                        // Only new repayments with a rate are inserted; the dialog's rows that
                        // carry a cikl are skipped.
                        if (dd["cikl"].ToString() == "" && dd["rate"] != System.DBNull.Value)
                        {
                            mainForm.InsertValues("CreditorsBack", "ciklcred,mydate,money,rate,numcurrency,note", ss + ",'" + Convert.ToDateTime(dd["mydate"]).ToString("MM.dd.yyyy") + "'," + Convert.ToDouble(dd["money"]).ToString(mainForm.MyCultureInfo) + "," + Convert.ToDouble(dd["rate"]).ToString(mainForm.MyCultureInfo) + "," + f.currency.SelectedValue.ToString() + ",'" + mainForm.fixStr(dd["note"].ToString()) + "'");
                            mainForm.refreshAccountsDetail(f.account.SelectedValue.ToString(), Convert.ToDateTime(dd["mydate"]).ToString("MM.dd.yyyy"), f.currency.SelectedValue.ToString());
                        }
                    }
                }
                mainForm.refreshAccounts(f.account.SelectedValue.ToString(), f.currency.SelectedValue.ToString());
                mainForm.refreshAccountsDetail(f.account.SelectedValue.ToString(), f.mydate.Value.ToString("MM.dd.yyyy"), f.currency.SelectedValue.ToString());

                // Saved before the reload so that loadColumns reapplies the user's layout.
                mainForm.saveColumns(credDataGrid);
                if (f.currency.SelectedValue.ToString() != mainForm.selectedCurrency)
                {
                    selcurrency.SelectedValue = f.currency.SelectedValue;
                    selcurrency_SelectedValueChanged(null, EventArgs.Empty);
                }
                else
                {
                    refreshDatac();
                }
            }
        }

        /// <summary>
        /// Deletes the selected debt after confirmation. It first logs the pkCikl of the debt and
        /// its repayments in DeletedItems, then deletes each repayment (recalculating the account
        /// on that repayment's date), then the debt, and finally the account totals and the debt's
        /// date.
        /// </summary>
        private void delCatButton_Click(object sender, EventArgs e)
        {
            // The current row is taken from the grid's CurrencyManager, so it is the bound DataRow
            // and the query's extra columns, such as acikl and NumCurrency, can be read.
            CurrencyManager lcm = (CurrencyManager)debtDataGrid.BindingContext[ds_debtors.Tables[0]];
            DataRowView lrow = (DataRowView)lcm.Current;
            DataRow curRow = lrow.Row;
            // The totals row has no Cikl, so selecting it does nothing.
            if (curRow["Cikl"].ToString() == "") return; 
            if (debtDataGrid.CurrentRowIndex < 0) return;
            // The confirmation defaults to the second button, No. The date is shown as dd.MM.yyyy,
            // while SQL literals here use MM.dd.yyyy.
            if (MessageBox.Show(string.Format(Properties.Resources.DelWarningCredits, Convert.ToDateTime(curRow["MyDate"]).ToString("dd.MM.yyyy"), curRow["FIO"].ToString()), Properties.Resources.MainFormCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                // Logging has to happen before the deletes, because the insert reads pkCikl from
                // rows that are about to be removed. Rows with a null pkCikl are not logged.
                mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'DebtorsBack' as TableName,pkCikl from DebtorsBack where not pkCikl is null and cikldebt=" + curRow["Cikl"]);
                mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'Debtors' as TableName,pkCikl from Debtors where not pkCikl is null and Cikl=" + curRow["Cikl"]);
                // A scrollable result set lists the repayments, so each one's date and currency
                // can be used for the recalculation after it is deleted.
                SqlCeCommand cm = mainForm.cn.CreateCommand();
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = "select * from DebtorsBack where cikldebt=" + curRow["Cikl"];
                SqlCeResultSet res = cm.ExecuteResultSet(ResultSetOptions.Scrollable);
                if (res.HasRows)
                {
                    if (res.ReadFirst())
                    {
                        do
                        {
                            // Each repayment is deleted one by one, by its own cikl.
                            mainForm.ExecSQL("delete from DebtorsBack where cikl="+res["Cikl"]);
                            mainForm.refreshAccountsDetail(curRow["acikl"].ToString(), Convert.ToDateTime(res["MyDate"]).ToString("MM.dd.yyyy"), res["NumCurrency"].ToString());
                        } while (res.Read());
                    }
                }
                // The reader and the command are released before the debt row itself is deleted.
                res.Close();
                cm.Dispose();

                mainForm.ExecSQL("delete from Debtors where cikl=" + curRow["Cikl"]);
                // The account totals are recalculated once the debt and all its repayments are
                // gone.
                mainForm.refreshAccounts(curRow["acikl"].ToString(), curRow["NumCurrency"].ToString());
                mainForm.refreshAccountsDetail(curRow["acikl"].ToString(), Convert.ToDateTime(curRow["MyDate"]).ToString("MM.dd.yyyy"), curRow["NumCurrency"].ToString());

                // Layout saved before refreshDatad rebuilds the columns.
                mainForm.saveColumns(debtDataGrid);
                refreshDatad();
            }
        }

        /// <summary>
        /// Same deletion sequence as delCatButton_Click for the creditors tab, using CreditorsBack
        /// and ciklcred. Here the CurrentRowIndex check comes after the confirmation.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            CurrencyManager lcm = (CurrencyManager)credDataGrid.BindingContext[ds_creditors.Tables[0]];
            DataRowView lrow = (DataRowView)lcm.Current;
            DataRow curRow = lrow.Row;
            if (curRow["Cikl"].ToString() == "") return; 
            if (MessageBox.Show(string.Format(Properties.Resources.DelWarningCredits, Convert.ToDateTime(curRow["MyDate"]).ToString("dd.MM.yyyy"), curRow["FIO"].ToString()), Properties.Resources.MainFormCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                if (credDataGrid.CurrentRowIndex < 0) return;
                // Repayment keys are logged before the debt's own key, and both before any row is
                // deleted.
                mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'CreditorsBack' as TableName,pkCikl from CreditorsBack where not pkCikl is null and ciklcred=" + curRow["Cikl"]);
                mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'Creditors' as TableName,pkCikl from Creditors where not pkCikl is null and Cikl=" + curRow["Cikl"]);
                SqlCeCommand cm = mainForm.cn.CreateCommand();
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = "select * from CreditorsBack where ciklcred=" + curRow["Cikl"];
                // The repayments are read before deleting, so their dates are known for the
                // account recalculation.
                SqlCeResultSet res = cm.ExecuteResultSet(ResultSetOptions.Scrollable);
                if (res.HasRows)
                {
                    if (res.ReadFirst())
                    {
                        do
                        {
                            mainForm.ExecSQL("delete from CreditorsBack where cikl=" + res["Cikl"]);
                            mainForm.refreshAccountsDetail(curRow["acikl"].ToString(), Convert.ToDateTime(res["MyDate"]).ToString("MM.dd.yyyy"), res["NumCurrency"].ToString());
                        } while (res.Read());
                    }
                }
                res.Close();
                cm.Dispose();

                // The debt row is deleted last, after its repayments.
                mainForm.ExecSQL("delete from Creditors where cikl=" + curRow["Cikl"]);
                mainForm.refreshAccounts(curRow["acikl"].ToString(), curRow["NumCurrency"].ToString());
                mainForm.refreshAccountsDetail(curRow["acikl"].ToString(), Convert.ToDateTime(curRow["MyDate"]).ToString("MM.dd.yyyy"), curRow["NumCurrency"].ToString());

                mainForm.saveColumns(credDataGrid);
                refreshDatac();
            }
        }

        /// <summary>
        /// Edits the selected debt. The AddCreditor dialog is loaded from the grid row; unless it
        /// returns Cancel, the changes are written in this order: deleted repayments, then new and
        /// modified repayments, then the debt row. Every account and date whose balance may have
        /// changed is recalculated, and the grid is reloaded.
        /// </summary>
        private void changeCatButton_Click(object sender, EventArgs e)
        {

            // Does nothing when the grid has no current row.
            if (debtDataGrid.CurrentRowIndex < 0) return;
            CurrencyManager lcm = (CurrencyManager)debtDataGrid.BindingContext[ds_debtors.Tables[0]];
            DataRowView lrow = (DataRowView)lcm.Current;
            DataRow curRow = lrow.Row;
            if (curRow["Cikl"].ToString() == "") return; 
            AddCreditor ff = new AddCreditor(mainForm, "Debtors");
            // With cikl set and isAppend false, the dialog edits this existing debt.
            ff.cikl = curRow["Cikl"].ToString();
            ff.isAppend = false;
            ff.account.SelectedValue = curRow["acikl"];
            ff.mydate.Value = Convert.ToDateTime(curRow["mydate"]);
            ff.percent.Text = Convert.ToDouble(curRow["debtpercent"]).ToString("0.00");
            ff.percentPeriod.Text = curRow["percentperiod"].ToString();
            // The debtors query names the person key dcikl.
            ff.credListComboBox.SelectedValue = curRow["dcikl"];
            ff.currency.SelectedValue = curRow["Numcurrency"];
            // The dialog's currency handler is run directly after its currency is set, before the
            // remaining fields are filled.
            ff.currency_SelectedValueChanged_1(null, EventArgs.Empty);
            ff.percentStrComboBox.SelectedIndex = Convert.ToInt32(curRow["percentstr"]);
            ff.percentPeriodStrComboBox.SelectedIndex = Convert.ToInt32(curRow["percentperiodstr"]);
            ff.samepart.Checked = Convert.ToBoolean(curRow["debttypeann"]);
            ff.state.Checked = Convert.ToBoolean(curRow["debtstatus"]);
            ff.rate.Text = Convert.ToDouble(curRow["rate"]).ToString("0.00");
            ff.money.Text = Convert.ToDouble(curRow["money"]).ToString("0.00");
            // The repaid amount shown in the dialog is summed from DebtorsBack rather than taken
            // from the grid row.
            ff.total.Text = Convert.ToDouble(mainForm.SelectSQL("select sum(money) from debtorsback where cikldebt="+curRow["Cikl"].ToString())).ToString("0.00");
            ff.note.Text = curRow["note"].ToString();
            DialogResult dr = ff.ShowDialog();
            // Any result other than Cancel saves the changes.
            if (dr != DialogResult.Cancel)
            {
                DateTime ldealDate;
                // ff.back.deleted holds the cikl of each repayment removed in the dialog. The date
                // is read before the delete, so the account can be recalculated on that day.
                foreach (string s in ff.back.deleted)
                {
                    ldealDate = Convert.ToDateTime(mainForm.SelectSQL("Select mydate from DebtorsBack where cikl="+s));
                    mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'DebtorsBack' as TableName,pkCikl from Debtorsback where not pkCikl is null and Cikl=" + s);
                    mainForm.ExecSQL("delete from DebtorsBack where cikl="+s);
                    mainForm.refreshAccountsDetail(curRow["acikl"].ToString(), ldealDate.ToString("MM.dd.yyyy"), curRow["Numcurrency"].ToString());
                }
                // New repayments are inserted with the debt's original currency from the grid row.
                foreach (DataRow dd in ff.back.ds_creditorsback.Tables[0].Rows)
                {
                    // Only rows without a cikl and with a rate count as new; of the rows with a
                    // cikl, only those marked Modified are updated.
                    if (dd["cikl"].ToString() == "" && dd["rate"] != System.DBNull.Value)
                    {
                        mainForm.InsertValues("DebtorsBack", "cikldebt,mydate,money,rate,numcurrency,note", curRow["Cikl"].ToString() + ",'" + Convert.ToDateTime(dd["mydate"]).ToString("MM.dd.yyyy") + "'," + Convert.ToDouble(dd["money"]).ToString(mainForm.MyCultureInfo) + "," + Convert.ToDouble(dd["rate"]).ToString(mainForm.MyCultureInfo) + "," + curRow["Numcurrency"].ToString() + ",'" + mainForm.fixStr(dd["note"].ToString()) + "'");
                        mainForm.refreshAccountsDetail(curRow["acikl"].ToString(), Convert.ToDateTime(dd["mydate"]).ToString("MM.dd.yyyy"), curRow["Numcurrency"].ToString());
                    }
                    else if (dd.RowState == DataRowState.Modified)
                    {
                        // A stored pkCikl is logged in ModifiedItems. If that insert fails, the
                        // failure is ignored and the update still runs.
                        if (dd["pkCikl"] != DBNull.Value)
                        {
                            try
                            {
                                mainForm.ExecSQL("insert into ModifiedItems (TableName,pkCikl) values ('DebtorsBack'," + dd["pkCikl"] + ")");
                            }
                            catch
                            {
                            }
                        }
                        // The old date is read before the update, so a repayment moved from one
                        // day to another has both days recalculated.
                        ldealDate = Convert.ToDateTime(mainForm.SelectSQL("select mydate from DebtorsBack where cikl=" + dd["Cikl"].ToString()));

                        mainForm.ExecSQL("update DebtorsBack set MyDate='" + Convert.ToDateTime(dd["mydate"]).ToString("MM.dd.yyyy") + "',rate=" + Convert.ToDouble(dd["rate"]).ToString(mainForm.MyCultureInfo) + ",money=" + Convert.ToDouble(dd["money"]).ToString(mainForm.MyCultureInfo) + ",note='" + mainForm.fixStr(dd["Note"].ToString()) + "' where cikl=" + dd["Cikl"].ToString());
                        // The two dates are compared as MM.dd.yyyy text, so a change of time alone
                        // does not count as a move.
                        if (ldealDate.ToString("MM.dd.yyyy") != Convert.ToDateTime(dd["mydate"]).ToString("MM.dd.yyyy"))
                        {
                            mainForm.refreshAccountsDetail(curRow["acikl"].ToString(), ldealDate.ToString("MM.dd.yyyy"), curRow["Numcurrency"].ToString());
                        }
                        mainForm.refreshAccountsDetail(curRow["acikl"].ToString(), Convert.ToDateTime(dd["mydate"]).ToString("MM.dd.yyyy"), curRow["Numcurrency"].ToString());

                    }
                }
                // The debt itself is logged in ModifiedItems when it has a pkCikl, with failures
                // ignored in the same way.
                if (curRow["pkCikl"] != DBNull.Value)
                {
                    try
                    {
                        mainForm.ExecSQL("insert into ModifiedItems (TableName,pkCikl) values ('Debtors'," + curRow["pkCikl"] + ")");
                    }
                    catch
                    {
                    }
                }
                double rs = ff.myrest;
                // DateClose changes only when the status flips: closing the debt sets today's
                // date, reopening it sets null, and otherwise the column is left out of the
                // update.
                mainForm.ExecSQL("update Debtors set Account=" + ff.account.SelectedValue.ToString() + ",DebtorsList=" + ff.credListComboBox.SelectedValue.ToString() + ",MyDate='" + ff.mydate.Value.ToString("MM.dd.yyyy") + "',NumCurrency=" + ff.currency.SelectedValue.ToString() + ",rate=" + double.Parse(ff.rate.Text).ToString(mainForm.MyCultureInfo) + ",money=" + double.Parse(ff.money.Text).ToString(mainForm.MyCultureInfo) + ",total=" + rs.ToString(mainForm.MyCultureInfo) + ",debtpercent=" + double.Parse(ff.percent.Text).ToString(mainForm.MyCultureInfo) + ",percentperiod=" + double.Parse(ff.percentPeriod.Text).ToString(mainForm.MyCultureInfo) + ",percentstr=" + ff.percentStrComboBox.SelectedIndex.ToString() + ",percentperiodstr=" + ff.percentPeriodStrComboBox.SelectedIndex.ToString() + ",debttypeann=" + (ff.samepart.Checked ? "1" : "0") + ",debtstatus=" + (ff.state.Checked ? "1" : "0") + (ff.state.Checked != Convert.ToBoolean(curRow["debtstatus"]) ? (ff.state.Checked ? ",DateClose='" + DateTime.Now.ToString("MM.dd.yyyy") + "'" : ",DateClose=null") : "") + ",note='" + mainForm.fixStr(ff.note.Text) + "' where cikl=" + curRow["Cikl"].ToString());
                // When the debt moves to another account, the old account is recalculated as well,
                // on the old date, and both accounts on the dates of its repayments, which move
                // with it. When only the date changes, the old date is recalculated for
                // the same account.
                if (ff.account.SelectedValue.ToString() != curRow["acikl"].ToString())
                {
                    mainForm.refreshAccounts(curRow["acikl"].ToString(), ff.currency.SelectedValue.ToString());
                    mainForm.refreshAccountsDetail(curRow["acikl"].ToString(), Convert.ToDateTime(curRow["mydate"]).ToString("MM.dd.yyyy"), ff.currency.SelectedValue.ToString());
                    refreshBackDates("select mydate from DebtorsBack where cikldebt=@cikl", curRow, ff.account.SelectedValue.ToString(), ff.currency.SelectedValue.ToString());
                }
                else
                {
                    if (ff.mydate.Value.ToString("MM.dd.yyyy") != Convert.ToDateTime(curRow["mydate"]).ToString("MM.dd.yyyy"))
                    {
                        mainForm.refreshAccountsDetail(curRow["acikl"].ToString(), Convert.ToDateTime(curRow["mydate"]).ToString("MM.dd.yyyy"), ff.currency.SelectedValue.ToString());
                    }
                }
                // The new account is always recalculated, both its totals and its detail on the
                // new debt date.
                mainForm.refreshAccounts(ff.account.SelectedValue.ToString(), ff.currency.SelectedValue.ToString());
                mainForm.refreshAccountsDetail(ff.account.SelectedValue.ToString(), ff.mydate.Value.ToString("MM.dd.yyyy"), ff.currency.SelectedValue.ToString());

                // Layout saved before the reload rebuilds the columns.
                mainForm.saveColumns(debtDataGrid);
                // A change of currency moves the combo, and its change handler reloads both grids
                // in the new currency; otherwise only the debtors grid is reloaded.
                if (ff.currency.SelectedValue.ToString() != mainForm.selectedCurrency)
                {
                    selcurrency.SelectedValue = ff.currency.SelectedValue;
                    selcurrency_SelectedValueChanged(null, EventArgs.Empty);
                }
                else
                {
                    refreshDatad();
                }
            }
            // The dialog is disposed whatever the result, including Cancel.
            ff.Dispose();

        }

        // The repayments move with a debt to its new account, so both accounts are recalculated
        // on the repayments' dates.
        private void refreshBackDates(string sql, DataRow curRow, string account, string currency)
        {
            // The debt key is passed as the @cikl parameter. The caller supplies the select, so
            // the same method serves DebtorsBack and CreditorsBack.
            SqlCeDataAdapter backDates = new SqlCeDataAdapter(sql, mainForm.cn);
            backDates.SelectCommand.Parameters.AddWithValue("@cikl", Convert.ToInt32(curRow["Cikl"]));
            DataTable backs = new DataTable();
            backDates.Fill(backs);
            foreach (DataRow b in backs.Rows)
            {
                // For each repayment date, both the old account (acikl from the grid row) and the
                // new account are recalculated in the given currency.
                mainForm.refreshAccountsDetail(curRow["acikl"].ToString(), Convert.ToDateTime(b["mydate"]).ToString("MM.dd.yyyy"), currency);
                mainForm.refreshAccountsDetail(account, Convert.ToDateTime(b["mydate"]).ToString("MM.dd.yyyy"), currency);
            }
        }

        /// <summary>
        /// Double-clicking a debtor row opens it for editing.
        /// </summary>
        private void debtDataGrid_DoubleClick(object sender, EventArgs e)
        {
            changeCatButton_Click(null, EventArgs.Empty);
        }

        /// <summary>
        /// Same editing procedure as changeCatButton_Click for the creditors tab, writing to
        /// Creditors and CreditorsBack through ciklcred.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            if (credDataGrid.CurrentRowIndex < 0) return;
            CurrencyManager lcm = (CurrencyManager)credDataGrid.BindingContext[ds_creditors.Tables[0]];
            DataRowView lrow = (DataRowView)lcm.Current;
            DataRow curRow = lrow.Row;
            if (curRow["Cikl"].ToString() == "") return; 
            AddCreditor ff = new AddCreditor(mainForm,"Creditors");
            ff.cikl = curRow["Cikl"].ToString();
            ff.isAppend = false;
            ff.account.SelectedValue = curRow["acikl"];
            // In the creditors query, the person key is named ccikl.
            ff.credListComboBox.SelectedValue = curRow["ccikl"];
            ff.mydate.Value = Convert.ToDateTime(curRow["mydate"]);
            ff.percent.Text = Convert.ToDouble(curRow["debtpercent"]).ToString("0.00");
            ff.percentPeriod.Text = curRow["percentperiod"].ToString();
            ff.currency.SelectedValue = curRow["Numcurrency"];
            ff.currency_SelectedValueChanged_1(null, EventArgs.Empty);
            ff.percentStrComboBox.SelectedIndex = Convert.ToInt32(curRow["percentstr"]);
            ff.percentPeriodStrComboBox.SelectedIndex = Convert.ToInt32(curRow["percentperiodstr"]);
            ff.samepart.Checked = Convert.ToBoolean(curRow["debttypeann"]);
            ff.state.Checked = Convert.ToBoolean(curRow["debtstatus"]);
            ff.rate.Text = Convert.ToDouble(curRow["rate"]).ToString("0.00");
            ff.money.Text = Convert.ToDouble(curRow["money"]).ToString("0.00");
            // Repaid amount summed from CreditorsBack for this debt.
            ff.total.Text = Convert.ToDouble(mainForm.SelectSQL("select sum(money) from creditorsback where ciklcred="+curRow["Cikl"].ToString())).ToString("0.00");
            ff.note.Text = curRow["note"].ToString();
            DialogResult dr = ff.ShowDialog();
            if (dr != DialogResult.Cancel)
            {
                DateTime ldealDate;
                // Each repayment removed in the dialog has its date read, its pkCikl logged, and
                // the row deleted, and its day recalculated.
                foreach (string s in ff.back.deleted)
                {
                    ldealDate = Convert.ToDateTime(mainForm.SelectSQL("Select mydate from CreditorsBack where cikl="+s));
                    mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'CreditorsBack' as TableName,pkCikl from Creditorsback where not pkCikl is null and Cikl=" + s);
                    mainForm.ExecSQL("delete from CreditorsBack where cikl="+s);
                    mainForm.refreshAccountsDetail(curRow["acikl"].ToString(), ldealDate.ToString("MM.dd.yyyy"), curRow["Numcurrency"].ToString());
                }
                foreach (DataRow dd in ff.back.ds_creditorsback.Tables[0].Rows)
                {
                    // New repayments are inserted with the debt's cikl and original currency;
                    // other rows are updated only when marked Modified.
                    if (dd["cikl"].ToString() == "" && dd["rate"] != System.DBNull.Value)
                    {
                        mainForm.InsertValues("CreditorsBack", "ciklcred,mydate,money,rate,numcurrency,note", curRow["Cikl"].ToString() + ",'" + Convert.ToDateTime(dd["mydate"]).ToString("MM.dd.yyyy") + "'," + Convert.ToDouble(dd["money"]).ToString(mainForm.MyCultureInfo) + "," + Convert.ToDouble(dd["rate"]).ToString(mainForm.MyCultureInfo) + "," + curRow["Numcurrency"].ToString() + ",'" + mainForm.fixStr(dd["note"].ToString()) + "'");
                        mainForm.refreshAccountsDetail(curRow["acikl"].ToString(), Convert.ToDateTime(dd["mydate"]).ToString("MM.dd.yyyy"), curRow["Numcurrency"].ToString());
                    }else if (dd.RowState == DataRowState.Modified)
                    {
                        if (dd["pkCikl"] != DBNull.Value)
                        {
                            try
                            {
                                mainForm.ExecSQL("insert into ModifiedItems (TableName,pkCikl) values ('CreditorsBack'," + dd["pkCikl"] + ")");
                            }
                            catch
                            {
                            }
                        }


                        // The date is read before the update so that both the old and the new day
                        // can be recalculated.
                        ldealDate = Convert.ToDateTime(mainForm.SelectSQL("select mydate from CreditorsBack where cikl=" + dd["Cikl"].ToString()));

                        mainForm.ExecSQL("update CreditorsBack set MyDate='" + Convert.ToDateTime(dd["mydate"]).ToString("MM.dd.yyyy") + "',rate=" + Convert.ToDouble(dd["rate"]).ToString(mainForm.MyCultureInfo) + ",money=" + Convert.ToDouble(dd["money"]).ToString(mainForm.MyCultureInfo) + ",note='" + mainForm.fixStr(dd["Note"].ToString()) + "' where cikl=" + dd["Cikl"].ToString());
                        if (ldealDate.ToString("MM.dd.yyyy") != Convert.ToDateTime(dd["mydate"]).ToString("MM.dd.yyyy"))
                        {
                            mainForm.refreshAccountsDetail(curRow["acikl"].ToString(), ldealDate.ToString("MM.dd.yyyy"), curRow["Numcurrency"].ToString());
                        }
                        mainForm.refreshAccountsDetail(curRow["acikl"].ToString(), Convert.ToDateTime(dd["mydate"]).ToString("MM.dd.yyyy"), curRow["Numcurrency"].ToString());


                    }
                }
                if (curRow["pkCikl"] != DBNull.Value)
                {
                    try
                    {
                        mainForm.ExecSQL("insert into ModifiedItems (TableName,pkCikl) values ('Creditors'," + curRow["pkCikl"] + ")");
                    }
                    catch
                    {
                    }
                }
                double rs = ff.myrest;
                // DateClose is rewritten only when the closed status changes: today's date on
                // closing, null on reopening.
                mainForm.ExecSQL("update Creditors set Account=" + ff.account.SelectedValue.ToString() + ",CreditorsList=" + ff.credListComboBox.SelectedValue.ToString() + ",MyDate='" + ff.mydate.Value.ToString("MM.dd.yyyy") + "',NumCurrency=" + ff.currency.SelectedValue.ToString() + ",rate=" + double.Parse(ff.rate.Text).ToString(mainForm.MyCultureInfo) + ",money=" + double.Parse(ff.money.Text).ToString(mainForm.MyCultureInfo) + ",total=" + rs.ToString(mainForm.MyCultureInfo) + ",debtpercent=" + double.Parse(ff.percent.Text).ToString(mainForm.MyCultureInfo) + ",percentperiod=" + double.Parse(ff.percentPeriod.Text).ToString(mainForm.MyCultureInfo) + ",percentstr=" + ff.percentStrComboBox.SelectedIndex.ToString() + ",percentperiodstr=" + ff.percentPeriodStrComboBox.SelectedIndex.ToString() + ",debttypeann=" + (ff.samepart.Checked ? "1" : "0") + ",debtstatus=" + (ff.state.Checked ? "1" : "0") + (ff.state.Checked != Convert.ToBoolean(curRow["debtstatus"]) ? (ff.state.Checked ? ",DateClose='" + DateTime.Now.ToString("MM.dd.yyyy") + "'" : ",DateClose=null") : "") + ",note='" + mainForm.fixStr(ff.note.Text) + "' where cikl=" +  curRow["Cikl"].ToString());
                // When the debt moves to another account, the old account is recalculated on its
                // date and on every repayment date; otherwise the old date is recalculated when
                // the debt date changed.
                if (ff.account.SelectedValue.ToString() != curRow["acikl"].ToString())
                {
                    mainForm.refreshAccounts(curRow["acikl"].ToString(), ff.currency.SelectedValue.ToString());
                    mainForm.refreshAccountsDetail(curRow["acikl"].ToString(), Convert.ToDateTime(curRow["mydate"]).ToString("MM.dd.yyyy"), ff.currency.SelectedValue.ToString());
                    refreshBackDates("select mydate from CreditorsBack where ciklcred=@cikl", curRow, ff.account.SelectedValue.ToString(), ff.currency.SelectedValue.ToString());
                }
                else
                {
                    if (ff.mydate.Value.ToString("MM.dd.yyyy") != Convert.ToDateTime(curRow["mydate"]).ToString("MM.dd.yyyy"))
                    {
                        mainForm.refreshAccountsDetail(curRow["acikl"].ToString(), Convert.ToDateTime(curRow["mydate"]).ToString("MM.dd.yyyy"), ff.currency.SelectedValue.ToString());
                    }
                }
                mainForm.refreshAccounts(ff.account.SelectedValue.ToString(), ff.currency.SelectedValue.ToString());
                mainForm.refreshAccountsDetail(ff.account.SelectedValue.ToString(), ff.mydate.Value.ToString("MM.dd.yyyy"), ff.currency.SelectedValue.ToString());

                mainForm.saveColumns(credDataGrid);
                // A debt moved to another currency switches the combo, whose change handler
                // reloads both grids; otherwise only the creditors grid is reloaded.
                if (ff.currency.SelectedValue.ToString() != mainForm.selectedCurrency)
                {
                    selcurrency.SelectedValue = ff.currency.SelectedValue;
                    selcurrency_SelectedValueChanged(null, EventArgs.Empty);
                }
                else
                {
                    refreshDatac();
                }
            }
            ff.Dispose();

        }

        private void credDataGrid_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking a creditor row opens it for editing.
            button2_Click(null, EventArgs.Empty);
        }

        private void selcurrency_SelectedValueChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Makes the combo's currency mainForm's current one, looks up its short name for the money
        /// formats, and saves both layouts. It then rebuilds both grids, because their queries and
        /// column formats embed the currency.
        /// </summary>
        private void selcurrency_SelectedValueChanged_1(object sender, EventArgs e)
        {
            // With no item selected, nothing is changed.
            if (selcurrency.SelectedValue != null)
            {
                mainForm.selectedCurrency = selcurrency.SelectedValue.ToString();
                // The short name is fetched before the reload, which uses it in the money column
                // formats and NullText.
                mainForm.selectedCurrencyShortName = mainForm.SelectSQL("select NameShort from currency where cikl=" + mainForm.selectedCurrency).ToString();
                // Layouts are saved first, because refreshDatac and refreshDatad replace the
                // columns and then load the saved layout.
                mainForm.saveColumns(debtDataGrid);
                mainForm.saveColumns(credDataGrid);
                refreshDatac();
                refreshDatad();
            }
        }

        private void Credits_Activated(object sender, EventArgs e)
        {
            // The currency panel is shown only when more than one currency row exists; with a
            // single row it stays hidden.
            panel1.Visible = (mainForm.ds_currency.Tables[0].Rows.Count > 1);
        }
    }
}
