/*
 * Shows the current user's rows from the Units table in a grid and lets the user add, rename or
 * delete them through the shared addCategory dialog owned by mainForm. Each change runs SQL
 * through mainForm, then clears and refills ds_Units through da_Units and puts the selection back
 * near the previous row. The navigation menu items store their own name in mainForm.categoryNext
 * and close the form with DialogResult.Yes, while menuItem7 closes it with OK. Grid column layout
 * is loaded after binding in the constructor and saved in Dispose.
 */
namespace Homebuh
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SqlServerCe;
    using System.Drawing;
    using System.Windows.Forms;

    public class Units : Form
    {
        /// <summary>
        /// Supplies the connection cn, currentUser, ds_users, the shared addCategory dialog and the
        /// SQL helpers that every action here goes through.
        /// </summary>
        private MainForm mainForm;
        /// <summary>
        /// Its select command is built once in the constructor, so every refill reuses the
        /// currentUser value captured at that moment.
        /// </summary>
        public SqlCeDataAdapter da_Units;
        /// <summary>
        /// Holds a single table named "Units". The handlers clear and refill this same DataSet
        /// instead of replacing it, so the grid's binding to Tables[0] stays valid.
        /// </summary>
        public DataSet ds_Units;
        private IContainer components;
        private MainMenu mainMenu1;
        private MenuItem menuItem1;
        private MenuItem catExMenuItem;
        private MenuItem catInMenuItem;
        private MenuItem unitsMenuItem;
        private MenuItem debtorsMenuItem;
        private MenuItem creditorsMenuItem;
        private MenuItem menuItem7;
        private DataGrid UnitsDataGrid;
        private DataGridTableStyle dataGridTableStyle1;
        private DataGridTextBoxColumn dataGridTextBoxColumn1;
        private Panel panel1;
        private GradientFilledButton delCatButton;
        private GradientFilledButton changeCatButton;
        private GradientFilledButton addCatButton;

        /// <summary>
        /// The grid only exists after InitializeComponent, so binding and loadColumns must come
        /// after it.
        /// </summary>
        public Units(MainForm aForm)
        {
            this.mainForm = aForm;
            // currentUser is appended without quotes, so the filter compares name against it as a
            // bare value; rows come back sorted by unit.
            this.da_Units = new SqlCeDataAdapter("SELECT * FROM Units where name=" + this.mainForm.currentUser + " order by unit", this.mainForm.cn);
            this.ds_Units = new DataSet();
            this.da_Units.Fill(this.ds_Units, "Units");
            this.InitializeComponent();
            // The table style's MappingName "Units" matches the table name passed to Fill, which
            // is what lets the style's column apply to this table.
            this.UnitsDataGrid.DataSource = this.ds_Units.Tables[0];
            this.mainForm.loadColumns(this.UnitsDataGrid);
        }

        /// <summary>
        /// Closes with OK, unlike the navigation items, which close with Yes.
        /// </summary>
        private void menuItem7_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Fills in the shared dialog and returns true only when it closes with OK, so the caller
        /// knows when to refill. Every label is set on each call because other lists reuse the same
        /// dialog.
        /// </summary>
        public bool addNew()
        {
            this.mainForm.addCategory.table = "Units";
            this.mainForm.addCategory.fname = "Unit";
            this.mainForm.addCategory.flt = " name=" + this.mainForm.currentUser;
            this.mainForm.addCategory.Text = Properties.Resources.UnitsAdd;
            this.mainForm.addCategory.descLabel.Text = Properties.Resources.UnitsDesc;
            this.mainForm.addCategory.currRadioButton.Text = Properties.Resources.AddToCurrentUser;
            this.mainForm.addCategory.allRadioButton.Text = Properties.Resources.AddToAllUsers;
            // Cleared so text left over from a previous use of the dialog does not show up as the
            // default.
            this.mainForm.addCategory.valueTextBox.Text = "";
            if (this.mainForm.addCategory.ShowDialog() == DialogResult.OK)
            {
                // Inserts one row per user with cust=1, taking that user's cikl as the name; for
                // example, three such users give three inserted rows.
                if (this.mainForm.addCategory.allRadioButton.Checked)
                {
                    DataRow[] rowArray = this.mainForm.ds_users.Tables[0].Select("cust=1");
                    foreach (DataRow row in rowArray)
                    {
                        this.mainForm.InsertValues("Units", "[name],Unit", "'" + row["cikl"].ToString() + "','" + this.mainForm.fixStr(this.mainForm.addCategory.valueTextBox.Text) + "'");
                    }
                }
                else
                {
                    this.mainForm.InsertValues("Units", "[name],unit", "'" + this.mainForm.currentUser + "','" + this.mainForm.fixStr(this.mainForm.addCategory.valueTextBox.Text) + "'");
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Saves the row index before refilling and clamps it to the new row count. For example,
        /// index 5 with 4 rows left becomes 3. An empty table gives -1, so no row is selected. The
        /// clamp and selection run even when the dialog was cancelled.
        /// </summary>
        private void addCatButton_Click(object sender, EventArgs e)
        {
            int currentRowIndex = this.UnitsDataGrid.CurrentRowIndex;
            if (this.addNew())
            {
                this.ds_Units.Clear();
                this.da_Units.Fill(this.ds_Units, "Units");
            }
            if (currentRowIndex >= this.ds_Units.Tables[0].Rows.Count)
            {
                currentRowIndex = this.ds_Units.Tables[0].Rows.Count - 1;
            }
            if (currentRowIndex >= 0)
            {
                this.UnitsDataGrid.CurrentRowIndex = currentRowIndex;
            }
            if (this.UnitsDataGrid.CurrentRowIndex >= 0)
            {
                this.UnitsDataGrid.Select(this.UnitsDataGrid.CurrentRowIndex);
            }
        }

        /// <summary>
        /// One handler is shared by the five navigation items. A sender that matches none of them
        /// leaves categoryNext unchanged, but the form still closes with Yes.
        /// </summary>
        private void catExMenuItem_Click(object sender, EventArgs e)
        {
            if (sender == this.catExMenuItem)
            {
                this.mainForm.categoryNext = "catExMenuItem";
            }
            if (sender == this.catInMenuItem)
            {
                this.mainForm.categoryNext = "catInMenuItem";
            }
            if (sender == this.unitsMenuItem)
            {
                this.mainForm.categoryNext = "unitsMenuItem";
            }
            if (sender == this.creditorsMenuItem)
            {
                this.mainForm.categoryNext = "creditorsMenuItem";
            }
            if (sender == this.debtorsMenuItem)
            {
                this.mainForm.categoryNext = "debtorsMenuItem";
            }
            this.DialogResult = DialogResult.Yes;
        }

        /// <summary>
        /// Does nothing when the table is empty or the current row's Cikl is empty.
        /// </summary>
        private void changeCatButton_Click(object sender, EventArgs e)
        {
            if (this.ds_Units.Tables[0].Rows.Count > 0)
            {
                // The BindingContext entry for the bound table follows the grid's position, so
                // this is the row the user has selected.
                DataRow row = ((DataRowView) this.UnitsDataGrid.BindingContext[this.ds_Units.Tables[0]].Current).Row;
                if (!(row["Cikl"].ToString() == ""))
                {
                    this.mainForm.addCategory.table = "Units";
                    this.mainForm.addCategory.fname = "Unit";
                    this.mainForm.addCategory.flt = " name=" + this.mainForm.currentUser;
                    this.mainForm.addCategory.Text = Properties.Resources.UnitsChange;
                    this.mainForm.addCategory.descLabel.Text = Properties.Resources.UnitsDesc;
                    this.mainForm.addCategory.valueTextBox.Text = row["unit"].ToString();
                    this.mainForm.addCategory.currRadioButton.Text = Properties.Resources.ChangeInCurrentUser;
                    this.mainForm.addCategory.allRadioButton.Text = Properties.Resources.ChangeInAllUsers;
                    if (this.mainForm.addCategory.ShowDialog() == DialogResult.OK)
                    {
                        // For all users, rows are matched by the old Unit text, not by Cikl. The
                        // ModifiedItems insert has to run before the update because it selects on
                        // the old text, which no longer matches afterwards. Only rows with a
                        // non-null pkcikl are recorded.
                        if (this.mainForm.addCategory.allRadioButton.Checked)
                        {
                            DataRow[] rowArray = this.mainForm.ds_users.Tables[0].Select("cust=1");
                            foreach (DataRow row2 in rowArray)
                            {
                                this.mainForm.ExecSQL("insert into ModifiedItems (TableName,pkCikl) select 'Units',pkcikl from Units where not pkcikl is null and Unit='" + this.mainForm.fixStr(row["Unit"].ToString()) + "' and Name=" + row2["cikl"].ToString());
                                this.mainForm.ExecSQL("update Units set Unit='" + this.mainForm.fixStr(this.mainForm.addCategory.valueTextBox.Text) + "' where Unit='" + this.mainForm.fixStr(row["Unit"].ToString()) + "' and name=" + row2["cikl"].ToString());
                            }
                        }
                        else
                        {
                            // Any failure of the ModifiedItems insert is swallowed so the rename
                            // below still runs; the update targets just this row by cikl.
                            if (row["pkCikl"] != DBNull.Value)
                            {
                                try
                                {
                                    this.mainForm.ExecSQL("insert into ModifiedItems (TableName,pkCikl) values ('Units'," + row["pkCikl"] + ")");
                                }
                                catch
                                {
                                }
                            }
                            this.mainForm.ExecSQL("update Units set unit='" + this.mainForm.fixStr(this.mainForm.addCategory.valueTextBox.Text) + "' where cikl=" + row["Cikl"].ToString());
                        }
                    }
                    // The refill and reselection run whether the dialog was confirmed or
                    // cancelled.
                    int currentRowIndex = this.UnitsDataGrid.CurrentRowIndex;
                    this.ds_Units.Clear();
                    this.da_Units.Fill(this.ds_Units, "Units");
                    if (currentRowIndex >= this.ds_Units.Tables[0].Rows.Count)
                    {
                        currentRowIndex = this.ds_Units.Tables[0].Rows.Count - 1;
                    }
                    if (currentRowIndex >= 0)
                    {
                        this.UnitsDataGrid.CurrentRowIndex = currentRowIndex;
                    }
                    if (this.UnitsDataGrid.CurrentRowIndex >= 0)
                    {
                        this.UnitsDataGrid.Select(this.UnitsDataGrid.CurrentRowIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Asks for confirmation with No as the default button (Button2).
        /// </summary>
        private void delCatButton_Click(object sender, EventArgs e)
        {
            if (this.ds_Units.Tables[0].Rows.Count > 0)
            {
                DataRow row = ((DataRowView) this.UnitsDataGrid.BindingContext[this.ds_Units.Tables[0]].Current).Row;
                if (!(row["Cikl"].ToString() == ""))
                {
                    if (MessageBox.Show(string.Format(Properties.Resources.DelWarningUnit, row["Unit"].ToString()), Properties.Resources.MainFormCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        try
                        {
                            // References from SubcategoryExpenses and SubcategoryIncomes are
                            // cleared first. The DeletedItems insert selects pkCikl from the row
                            // itself, so it must come before the delete.
                            this.mainForm.ExecSQL("update SubcategoryExpenses set Unit=null where Unit=" + row["Cikl"].ToString());
                            this.mainForm.ExecSQL("update SubcategoryIncomes set Unit=null where Unit=" + row["Cikl"].ToString());
                            this.mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'Units' as TableName,pkCikl from Units where  not pkCikl is null and cikl=" + row["Cikl"].ToString());
                            this.mainForm.ExecSQL("delete from Units where cikl=" + row["Cikl"].ToString());
                        }
                        catch
                        {
                            // Any failure shows NoCascadeUnit and returns before the refill, so
                            // the grid keeps the list it had before.
                            MessageBox.Show(Properties.Resources.NoCascadeUnit);
                            return;
                        }
                        int currentRowIndex = this.UnitsDataGrid.CurrentRowIndex;
                        this.ds_Units.Clear();
                        this.da_Units.Fill(this.ds_Units, "Units");
                        if (currentRowIndex >= this.ds_Units.Tables[0].Rows.Count)
                        {
                            currentRowIndex = this.ds_Units.Tables[0].Rows.Count - 1;
                        }
                        if (currentRowIndex >= 0)
                        {
                            this.UnitsDataGrid.CurrentRowIndex = currentRowIndex;
                        }
                        if (this.UnitsDataGrid.CurrentRowIndex >= 0)
                        {
                            this.UnitsDataGrid.Select(this.UnitsDataGrid.CurrentRowIndex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Selects the current row again when the grid loses focus, as long as a row exists.
        /// </summary>
        private void categoryDataGrid_LostFocus(object sender, EventArgs e)
        {
            if (this.UnitsDataGrid.CurrentRowIndex >= 0)
            {
                this.UnitsDataGrid.Select(this.UnitsDataGrid.CurrentRowIndex);
            }
        }

        /// <summary>
        /// Reuses the rename handler; passing a null sender is fine because that handler never
        /// reads it.
        /// </summary>
        private void UnitsDataGrid_DoubleClick(object sender, EventArgs e)
        {
            this.changeCatButton_Click(null, EventArgs.Empty);
        }

        /// <summary>
        /// saveColumns runs on every call, whatever the disposing flag is, and before base.Dispose
        /// while the grid still exists.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            this.mainForm.saveColumns(this.UnitsDataGrid);
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the menu, grid and button panel. All five navigation items are wired to
        /// catExMenuItem_Click, and ApplyResources sets text and layout from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(Units));
            this.mainMenu1 = new MainMenu();
            this.menuItem1 = new MenuItem();
            this.catExMenuItem = new MenuItem();
            this.catInMenuItem = new MenuItem();
            this.unitsMenuItem = new MenuItem();
            this.debtorsMenuItem = new MenuItem();
            this.creditorsMenuItem = new MenuItem();
            this.menuItem7 = new MenuItem();
            this.UnitsDataGrid = new DataGrid();
            this.dataGridTableStyle1 = new DataGridTableStyle();
            this.dataGridTextBoxColumn1 = new DataGridTextBoxColumn();
            this.panel1 = new Panel();
            this.delCatButton = new GradientFilledButton();
            this.changeCatButton = new GradientFilledButton();
            this.addCatButton = new GradientFilledButton();
            this.panel1.SuspendLayout();
            base.SuspendLayout();
            this.mainMenu1.MenuItems.Add(this.menuItem1);
            this.mainMenu1.MenuItems.Add(this.menuItem7);
            this.menuItem1.MenuItems.Add(this.catExMenuItem);
            this.menuItem1.MenuItems.Add(this.catInMenuItem);
            this.menuItem1.MenuItems.Add(this.unitsMenuItem);
            this.menuItem1.MenuItems.Add(this.debtorsMenuItem);
            this.menuItem1.MenuItems.Add(this.creditorsMenuItem);
            manager.ApplyResources(this.menuItem1, "menuItem1");
            manager.ApplyResources(this.catExMenuItem, "catExMenuItem");
            this.catExMenuItem.Click += new EventHandler(this.catExMenuItem_Click);
            manager.ApplyResources(this.catInMenuItem, "catInMenuItem");
            this.catInMenuItem.Click += new EventHandler(this.catExMenuItem_Click);
            manager.ApplyResources(this.unitsMenuItem, "unitsMenuItem");
            this.unitsMenuItem.Click += new EventHandler(this.catExMenuItem_Click);
            manager.ApplyResources(this.debtorsMenuItem, "debtorsMenuItem");
            this.debtorsMenuItem.Click += new EventHandler(this.catExMenuItem_Click);
            manager.ApplyResources(this.creditorsMenuItem, "creditorsMenuItem");
            this.creditorsMenuItem.Click += new EventHandler(this.catExMenuItem_Click);
            manager.ApplyResources(this.menuItem7, "menuItem7");
            this.menuItem7.Click += new EventHandler(this.menuItem7_Click);
            this.UnitsDataGrid.BackgroundColor = Color.FromArgb(0x80, 0x80, 0x80);
            manager.ApplyResources(this.UnitsDataGrid, "UnitsDataGrid");
            this.UnitsDataGrid.Name = "UnitsDataGrid";
            this.UnitsDataGrid.RowHeadersVisible = false;
            this.UnitsDataGrid.TableStyles.Add(this.dataGridTableStyle1);
            this.UnitsDataGrid.LostFocus += new EventHandler(this.categoryDataGrid_LostFocus);
            this.UnitsDataGrid.DoubleClick += new EventHandler(this.UnitsDataGrid_DoubleClick);
            this.dataGridTableStyle1.GridColumnStyles.Add(this.dataGridTextBoxColumn1);
            this.dataGridTableStyle1.MappingName = "Units";
            this.dataGridTextBoxColumn1.Format = "";
            this.dataGridTextBoxColumn1.FormatInfo = null;
            manager.ApplyResources(this.dataGridTextBoxColumn1, "dataGridTextBoxColumn1");
            this.dataGridTextBoxColumn1.PropertyDescriptor = null;
            this.panel1.Controls.Add(this.delCatButton);
            this.panel1.Controls.Add(this.changeCatButton);
            this.panel1.Controls.Add(this.addCatButton);
            manager.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            manager.ApplyResources(this.delCatButton, "delCatButton");
            this.delCatButton.Name = "delCatButton";
            this.delCatButton.Click += new EventHandler(this.delCatButton_Click);
            manager.ApplyResources(this.changeCatButton, "changeCatButton");
            this.changeCatButton.Name = "changeCatButton";
            this.changeCatButton.Click += new EventHandler(this.changeCatButton_Click);
            manager.ApplyResources(this.addCatButton, "addCatButton");
            this.addCatButton.Name = "addCatButton";
            this.addCatButton.Click += new EventHandler(this.addCatButton_Click);
            this.AutoScaleDimensions = new SizeF(96f, 96f);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            manager.ApplyResources(this, "$this");
            base.Controls.Add(this.UnitsDataGrid);
            base.Controls.Add(this.panel1);
            base.Menu = this.mainMenu1;
            base.Name = "Units";
            this.panel1.ResumeLayout(false);
            base.ResumeLayout(false);
        }
    }
}
