/*
 * Lets the user maintain income categories and their subcategories in two linked grids, each bound
 * to a DataSet that a SqlCeDataAdapter fills over mainForm's connection. Moving to a category row
 * rewrites the subcategory adapter's query with that row's Cikl, so the lower grid follows the
 * upper one. Adding and renaming reuse the dialog held in mainForm.addCategory; when its "all
 * users" option is checked, the write is repeated for every ds_users row with cust=1. Renames and
 * deletes first copy the affected pkCikl values into ModifiedItems or DeletedItems. After each
 * write the changed DataSet is cleared and refilled, and the grid's previous row index is
 * restored, clamped to the new row count.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlServerCe;

namespace Homebuh {
	/// <summary>
	/// Form for income categories; whoever opens it reads DialogResult OK (close) or Yes (switch to
	/// the list named in mainForm.categoryNext).
	/// </summary>
	public class CategoryIn : Form {
		private System.ComponentModel.IContainer components;
        private MainMenu mainMenu1;
        private MenuItem menuItem1;
        private MenuItem catExMenuItem;
        private MenuItem catInMenuItem;
        private MenuItem unitsMenuItem;
        private MenuItem debtorsMenuItem;
        private MenuItem creditorsMenuItem;
        private MenuItem menuItem7;
        private DataGrid categoryDataGrid;
        private DataGridTableStyle dataGridTableStyle1;
        private DataGrid subcategoryDataGrid;
        private DataGridTextBoxColumn dataGridTextBoxColumn1;
        private DataGridTableStyle dataGridTableStyle2;
        private DataGridTextBoxColumn dataGridTextBoxColumn2;
        private Panel panel1;
        private GradientFilledButton delCatButton;
        private GradientFilledButton changeCatButton;
        private GradientFilledButton addCatButton;
        private Panel panel2;
        private GradientFilledButton delSubButton;
        private GradientFilledButton changeSubButton;
        private GradientFilledButton addSubButton;
        /// <summary>
        /// Owner supplying the connection cn, currentUser, ds_users, the shared addCategory dialog
        /// and the SQL helpers; the constructor uses it before anything else, so it must not be
        /// null.
        /// </summary>
        private MainForm mainForm;
        /// <summary>
        /// Cikl of the current category row as text, refreshed on every category change.
        /// </summary>
        private string curCategory;

        /// <summary>
        /// Lists only the current user's categories; refilled after each category add, rename or
        /// delete.
        /// </summary>
        public SqlCeDataAdapter da_category;
        /// <summary>
        /// Its SelectCommand text is replaced on every category change, so later refills reuse the
        /// filter for the current category.
        /// </summary>
        public SqlCeDataAdapter da_subcategory;
        public DataSet ds_category;
        public DataSet ds_subcategory;

		/// <summary>
		/// Saves both grids' column layouts through mainForm before the components are released;
		/// this runs whether disposing is true or false.
		/// </summary>
		protected override void Dispose( bool disposing ) {
            mainForm.saveColumns(categoryDataGrid);
            mainForm.saveColumns(subcategoryDataGrid);
            if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Designer code; all five items under menuItem1 share catExMenuItem_Click, and the table
		/// styles' MappingName values must match the table names given to Fill, or the column
		/// styles are not applied.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CategoryIn));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.catExMenuItem = new System.Windows.Forms.MenuItem();
            this.catInMenuItem = new System.Windows.Forms.MenuItem();
            this.unitsMenuItem = new System.Windows.Forms.MenuItem();
            this.debtorsMenuItem = new System.Windows.Forms.MenuItem();
            this.creditorsMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.categoryDataGrid = new System.Windows.Forms.DataGrid();
            this.dataGridTableStyle1 = new System.Windows.Forms.DataGridTableStyle();
            this.dataGridTextBoxColumn1 = new System.Windows.Forms.DataGridTextBoxColumn();
            this.subcategoryDataGrid = new System.Windows.Forms.DataGrid();
            this.dataGridTableStyle2 = new System.Windows.Forms.DataGridTableStyle();
            this.dataGridTextBoxColumn2 = new System.Windows.Forms.DataGridTextBoxColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.delCatButton = new Homebuh.GradientFilledButton();
            this.changeCatButton = new Homebuh.GradientFilledButton();
            this.addCatButton = new Homebuh.GradientFilledButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.delSubButton = new Homebuh.GradientFilledButton();
            this.changeSubButton = new Homebuh.GradientFilledButton();
            this.addSubButton = new Homebuh.GradientFilledButton();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuItem1);
            this.mainMenu1.MenuItems.Add(this.menuItem7);
            // 
            // menuItem1
            // 
            this.menuItem1.MenuItems.Add(this.catExMenuItem);
            this.menuItem1.MenuItems.Add(this.catInMenuItem);
            this.menuItem1.MenuItems.Add(this.unitsMenuItem);
            this.menuItem1.MenuItems.Add(this.debtorsMenuItem);
            this.menuItem1.MenuItems.Add(this.creditorsMenuItem);
            resources.ApplyResources(this.menuItem1, "menuItem1");
            // 
            // catExMenuItem
            // 
            resources.ApplyResources(this.catExMenuItem, "catExMenuItem");
            this.catExMenuItem.Click += new System.EventHandler(this.catExMenuItem_Click);
            // 
            // catInMenuItem
            // 
            resources.ApplyResources(this.catInMenuItem, "catInMenuItem");
            this.catInMenuItem.Click += new System.EventHandler(this.catExMenuItem_Click);
            // 
            // unitsMenuItem
            // 
            resources.ApplyResources(this.unitsMenuItem, "unitsMenuItem");
            this.unitsMenuItem.Click += new System.EventHandler(this.catExMenuItem_Click);
            // 
            // debtorsMenuItem
            // 
            resources.ApplyResources(this.debtorsMenuItem, "debtorsMenuItem");
            this.debtorsMenuItem.Click += new System.EventHandler(this.catExMenuItem_Click);
            // 
            // creditorsMenuItem
            // 
            resources.ApplyResources(this.creditorsMenuItem, "creditorsMenuItem");
            this.creditorsMenuItem.Click += new System.EventHandler(this.catExMenuItem_Click);
            // 
            // menuItem7
            // 
            resources.ApplyResources(this.menuItem7, "menuItem7");
            this.menuItem7.Click += new System.EventHandler(this.menuItem7_Click);
            // 
            // categoryDataGrid
            // 
            this.categoryDataGrid.BackgroundColor = System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(128)));
            resources.ApplyResources(this.categoryDataGrid, "categoryDataGrid");
            this.categoryDataGrid.Name = "categoryDataGrid";
            this.categoryDataGrid.RowHeadersVisible = false;
            this.categoryDataGrid.TableStyles.Add(this.dataGridTableStyle1);
            this.categoryDataGrid.LostFocus += new System.EventHandler(this.categoryDataGrid_LostFocus);
            this.categoryDataGrid.DoubleClick += new System.EventHandler(this.categoryDataGrid_DoubleClick);
            this.categoryDataGrid.CurrentCellChanged += new System.EventHandler(this.categoryDataGrid_CurrentCellChanged);
            // 
            // dataGridTableStyle1
            // 
            this.dataGridTableStyle1.GridColumnStyles.Add(this.dataGridTextBoxColumn1);
            this.dataGridTableStyle1.MappingName = "Category";
            // 
            // dataGridTextBoxColumn1
            // 
            this.dataGridTextBoxColumn1.Format = "";
            this.dataGridTextBoxColumn1.FormatInfo = null;
            resources.ApplyResources(this.dataGridTextBoxColumn1, "dataGridTextBoxColumn1");
            this.dataGridTextBoxColumn1.PropertyDescriptor = null;
            // 
            // subcategoryDataGrid
            // 
            this.subcategoryDataGrid.BackgroundColor = System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(128)));
            resources.ApplyResources(this.subcategoryDataGrid, "subcategoryDataGrid");
            this.subcategoryDataGrid.Name = "subcategoryDataGrid";
            this.subcategoryDataGrid.RowHeadersVisible = false;
            this.subcategoryDataGrid.TableStyles.Add(this.dataGridTableStyle2);
            this.subcategoryDataGrid.LostFocus += new System.EventHandler(this.subcategoryDataGrid_LostFocus);
            this.subcategoryDataGrid.DoubleClick += new System.EventHandler(this.subcategoryDataGrid_DoubleClick);
            // 
            // dataGridTableStyle2
            // 
            this.dataGridTableStyle2.GridColumnStyles.Add(this.dataGridTextBoxColumn2);
            this.dataGridTableStyle2.MappingName = "SubCategory";
            // 
            // dataGridTextBoxColumn2
            // 
            this.dataGridTextBoxColumn2.Format = "";
            this.dataGridTextBoxColumn2.FormatInfo = null;
            resources.ApplyResources(this.dataGridTextBoxColumn2, "dataGridTextBoxColumn2");
            this.dataGridTextBoxColumn2.PropertyDescriptor = null;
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
            // panel2
            // 
            this.panel2.Controls.Add(this.delSubButton);
            this.panel2.Controls.Add(this.changeSubButton);
            this.panel2.Controls.Add(this.addSubButton);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // delSubButton
            // 
            resources.ApplyResources(this.delSubButton, "delSubButton");
            this.delSubButton.Name = "delSubButton";
            this.delSubButton.Click += new System.EventHandler(this.delSubButton_Click);
            // 
            // changeSubButton
            // 
            resources.ApplyResources(this.changeSubButton, "changeSubButton");
            this.changeSubButton.Name = "changeSubButton";
            this.changeSubButton.Click += new System.EventHandler(this.changeSubButton_Click);
            // 
            // addSubButton
            // 
            resources.ApplyResources(this.addSubButton, "addSubButton");
            this.addSubButton.Name = "addSubButton";
            this.addSubButton.Click += new System.EventHandler(this.addSubButton_Click);
            // 
            // CategoryIn
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.Controls.Add(this.subcategoryDataGrid);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.categoryDataGrid);
            this.Menu = this.mainMenu1;
            this.Name = "CategoryIn";
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
		#endregion

        /// <summary>
        /// Order matters: both adapters fill before InitializeComponent, the category grid is bound
        /// before the subcategory rows are loaded for its current row, and layouts are loaded only
        /// after both grids have data sources.
        /// </summary>
        public CategoryIn(MainForm aForm) {
            mainForm = aForm;

            // currentUser is pasted into the SQL unquoted, so it must form a valid literal on its
            // own, such as a numeric id.
            da_category = new SqlCeDataAdapter("SELECT * FROM CategoryIncomes where name=" + mainForm.currentUser + " order by Category", mainForm.cn);
            ds_category = new DataSet();
            da_category.Fill(ds_category, "Category");

            // The condition 1<>1 is never true, so this fill returns no rows but still gives the
            // SubCategory table its columns for binding.
            da_subcategory = new SqlCeDataAdapter("SELECT * FROM SubCategoryIncomes where 1<>1 order by subcategory", mainForm.cn);
            ds_subcategory = new DataSet();
            da_subcategory.Fill(ds_subcategory, "SubCategory");

            InitializeComponent();

            categoryDataGrid.DataSource = ds_category.Tables[0];

            // Called by hand with a null sender to load the subcategories of the first category;
            // the handler's IsHandleCreated check covers the grid not being shown yet.
            categoryDataGrid_CurrentCellChanged(null, new EventArgs());
            subcategoryDataGrid.DataSource = ds_subcategory.Tables[0];
            mainForm.loadColumns(categoryDataGrid);
            mainForm.loadColumns(subcategoryDataGrid);
        }

        /// <summary>
        /// Closing menu item: setting DialogResult on a modal form ends ShowDialog with OK.
        /// </summary>
        private void menuItem7_Click(object sender, System.EventArgs e) {
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Reloads subcategories for the current category row, reading it through the
        /// BindingContext CurrencyManager of the category table, and keeps the subcategory grid on
        /// its old index where possible. With no categories it falls back to the empty 1&lt;&gt;1
        /// query so stale rows are not left in the grid.
        /// </summary>
        private void categoryDataGrid_CurrentCellChanged(object sender, System.EventArgs e) {
            int iSub;

            // Saved before the refill, because Clear and Fill reset the grid's position.
            iSub = subcategoryDataGrid.CurrentRowIndex;
            if (ds_category.Tables[0].Rows.Count > 0) {
                CurrencyManager cm = (CurrencyManager)BindingContext[ds_category.Tables[0]];
                DataRowView dv = (DataRowView)cm.Current;
                DataRow myrow = dv.Row;

                curCategory = myrow["Cikl"].ToString();
            
                // subcategory<>'' hides the blank placeholder row that addCat inserts for each
                // category.
                da_subcategory.SelectCommand.CommandText = "SELECT * FROM SubCategoryIncomes where subcategory<>'' and category=" + myrow["Cikl"].ToString() + " order by subcategory";
                // Cleared first because Fill adds rows to the existing table.
                ds_subcategory.Clear();
                da_subcategory.Fill(ds_subcategory, "SubCategory");
            } else {
                da_subcategory.SelectCommand.CommandText = "SELECT * FROM SubCategoryIncomes where 1<>1 order by subcategory";
                ds_subcategory.Clear();
                da_subcategory.Fill(ds_subcategory, "SubCategory");
            }
            // Clamp example: iSub 4 with 2 new rows gives 1; with 0 rows it gives -1 and the row
            // is left unset.
            if (iSub >= ds_subcategory.Tables[0].Rows.Count)
                iSub = ds_subcategory.Tables[0].Rows.Count - 1;
            // The handle check matters when the constructor calls this before the form is shown.
            if (iSub >= 0 && subcategoryDataGrid.IsHandleCreated)
                subcategoryDataGrid.CurrentRowIndex = iSub;
            if (subcategoryDataGrid.CurrentRowIndex >= 0)
                subcategoryDataGrid.Select(subcategoryDataGrid.CurrentRowIndex);
        }

        /// <summary>
        /// Shows the shared dialog set up to add a category, then inserts either one row for the
        /// current user or one per ds_users row with cust=1, using that row's cikl as name. Returns
        /// true only when the dialog ends with OK.
        /// </summary>
        public bool addCat() {
            mainForm.addCategory.table = "CategoryIncomes";
            mainForm.addCategory.fname = "Category";
            mainForm.addCategory.flt = " name=" + mainForm.currentUser;
            mainForm.addCategory.Text = Properties.Resources.CategoryInAdd;
            mainForm.addCategory.descLabel.Text = Properties.Resources.CategoryInDesc;
            mainForm.addCategory.currRadioButton.Text = Properties.Resources.AddToCurrentUser;
            mainForm.addCategory.allRadioButton.Text = Properties.Resources.AddToAllUsers;
            mainForm.addCategory.valueTextBox.Text = "";
            if (mainForm.addCategory.ShowDialog() == DialogResult.OK) {
                if (mainForm.addCategory.allRadioButton.Checked) {
                    DataRow[] rows = mainForm.ds_users.Tables[0].Select("cust=1");
                    foreach (DataRow myrow in rows) {
                        // User text passes through mainForm.fixStr before it is placed between
                        // quotes.
                        mainForm.InsertValues("CategoryIncomes", "[name],Category", "'" + myrow["cikl"].ToString() + "','" + mainForm.fixStr(mainForm.addCategory.valueTextBox.Text) + "'");
                    }
                } else {
                    mainForm.InsertValues("CategoryIncomes", "[name],Category", "'" + mainForm.currentUser + "','" + mainForm.fixStr(mainForm.addCategory.valueTextBox.Text) + "'");
                }            
                // Adds a blank-subcategory row for every category in the table that lacks one; NOT
                // EXISTS makes a repeat run add nothing, and it covers the categories of all
                // users, not only the new one.
                mainForm.ExecSQL("insert into subCategoryIncomes (category,subcategory) SELECT CategoryIncomes.cikl,'' FROM CategoryIncomes where not exists (select category from subCategoryIncomes where subCategoryIncomes.category=CategoryIncomes.cikl and subcategory='')");
                return true;
            } else
                return false;
        }

        /// <summary>
        /// After a successful add the category table is refilled and the old index restored, then
        /// subcategories are reloaded, since the row at that index may now be a different category.
        /// </summary>
        private void addCatButton_Click(object sender, System.EventArgs e) {
            if (addCat()) { 
                int iCat;
                iCat = categoryDataGrid.CurrentRowIndex;
                ds_category.Clear();
                da_category.Fill(ds_category, "Category");
                if (iCat >= ds_category.Tables[0].Rows.Count)
                    iCat = ds_category.Tables[0].Rows.Count - 1;
                if (iCat >= 0)
                    categoryDataGrid.CurrentRowIndex = iCat;
                if (categoryDataGrid.CurrentRowIndex >= 0)
                    categoryDataGrid.Select(categoryDataGrid.CurrentRowIndex);
                categoryDataGrid_CurrentCellChanged(null, new EventArgs());
            }
        }

        /// <summary>
        /// Shared by all five list menu items: it records which one was chosen by comparing sender,
        /// then closes the form with Yes. A sender matching none of them still closes with Yes and
        /// leaves categoryNext unchanged.
        /// </summary>
        private void catExMenuItem_Click(object sender, System.EventArgs e) {
            if (sender == catExMenuItem)
                mainForm.categoryNext = "catExMenuItem";
            if (sender == catInMenuItem)
                mainForm.categoryNext = "catInMenuItem";
            if (sender == unitsMenuItem)
                mainForm.categoryNext = "unitsMenuItem";
            if (sender == creditorsMenuItem)
                mainForm.categoryNext = "creditorsMenuItem";
            if (sender == debtorsMenuItem)
                mainForm.categoryNext = "debtorsMenuItem";
            this.DialogResult = DialogResult.Yes;
        }

        /// <summary>
        /// Renames the current category through the shared dialog. For all users it matches rows by
        /// the old name and by each user's cikl; otherwise by this row's Cikl. The grid is refilled
        /// even if the dialog is cancelled. Subcategories need no reload because Cikl does not
        /// change.
        /// </summary>
        private void changeCatButton_Click(object sender, System.EventArgs e) {
            if (ds_category.Tables[0].Rows.Count == 0)
                return;
            CurrencyManager cm = (CurrencyManager)BindingContext[ds_category.Tables[0]];
            DataRowView dv = (DataRowView)cm.Current;
            DataRow myrow = dv.Row;
            // DBNull.ToString gives an empty string, so a row without Cikl is skipped.
            if (myrow["Cikl"].ToString() == "")
                return;
            mainForm.addCategory.table = "CategoryIncomes";
            mainForm.addCategory.fname = "Category";
            mainForm.addCategory.flt = " name=" + mainForm.currentUser;
            mainForm.addCategory.Text = Properties.Resources.CategoryInChange;
            mainForm.addCategory.descLabel.Text = Properties.Resources.CategoryInDesc;
            mainForm.addCategory.valueTextBox.Text = myrow["Category"].ToString();
            mainForm.addCategory.currRadioButton.Text = Properties.Resources.ChangeInCurrentUser;
            mainForm.addCategory.allRadioButton.Text = Properties.Resources.ChangeInAllUsers;
            if (mainForm.addCategory.ShowDialog() == DialogResult.OK) {
                if (mainForm.addCategory.allRadioButton.Checked) {
                    DataRow[] rows = mainForm.ds_users.Tables[0].Select("cust=1");
                    foreach (DataRow myrow1 in rows) {
                        // Logged before the update because the WHERE clause matches on the old
                        // name, which no longer exists afterwards.
                        mainForm.ExecSQL("insert into ModifiedItems (TableName,pkCikl) select 'CategoryIncomes',pkcikl from CategoryIncomes where not pkcikl is null and Category='" + mainForm.fixStr(myrow["Category"].ToString()) + "' and Name=" + myrow1["cikl"].ToString());
                        mainForm.ExecSQL("update CategoryIncomes set Category='" + mainForm.fixStr(mainForm.addCategory.valueTextBox.Text) + "' where Category='" + mainForm.fixStr(myrow["Category"].ToString()) + "' and name=" + myrow1["cikl"].ToString());
                    }
                } else {
                    // Only rows with a pkCikl are logged, and a failing log insert is swallowed so
                    // that the rename still runs.
                    if (myrow["pkCikl"] != System.DBNull.Value)
                        try {
                            mainForm.ExecSQL("insert into ModifiedItems (TableName,pkCikl) values ('CategoryIncomes'," + myrow["pkCikl"] + ")");
                        } catch {
                        }
                    mainForm.ExecSQL("update CategoryIncomes set Category='" + mainForm.fixStr(mainForm.addCategory.valueTextBox.Text) + "' where cikl=" + myrow["Cikl"].ToString());
                }
            }
            int iCat;

            iCat = categoryDataGrid.CurrentRowIndex;
            ds_category.Clear();
            da_category.Fill(ds_category, "Category");
            if (iCat >= ds_category.Tables[0].Rows.Count)
                iCat = ds_category.Tables[0].Rows.Count - 1;
            if (iCat >= 0)
                categoryDataGrid.CurrentRowIndex = iCat;
            if (categoryDataGrid.CurrentRowIndex >= 0)
                categoryDataGrid.Select(categoryDataGrid.CurrentRowIndex);
        }

        /// <summary>
        /// Deletes the current category after a Yes/No warning whose default button is No. If
        /// either statement throws, the NoCascadeCategory message is shown and the grids are not
        /// refreshed.
        /// </summary>
        private void delCatButton_Click(object sender, System.EventArgs e) {
            if (ds_category.Tables[0].Rows.Count == 0)
                return;
            CurrencyManager cm = (CurrencyManager)BindingContext[ds_category.Tables[0]];
            DataRowView dv = (DataRowView)cm.Current;
            DataRow myrow = dv.Row;
            if (myrow["Cikl"].ToString() == "")
                return;
            if (MessageBox.Show(String.Format(Properties.Resources.DelWarningCatIn,myrow["Category"].ToString()),Properties.Resources.MainFormCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2)!=DialogResult.Yes)
                return;
            try {
                // The pkCikl is copied into DeletedItems before the delete, while the row can
                // still be selected.
                mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'CategoryIncomes' as TableName,pkCikl from CategoryIncomes where not pkCikl is null and cikl=" + myrow["Cikl"]);
                mainForm.ExecSQL("delete from CategoryIncomes where cikl=" + myrow["Cikl"]);
            } catch {
                MessageBox.Show(Properties.Resources.NoCascadeCategory);
                return;
            }
            int iCat;

            iCat = categoryDataGrid.CurrentRowIndex;
            ds_category.Clear();
            da_category.Fill(ds_category, "Category");
            if (iCat >= ds_category.Tables[0].Rows.Count)
                iCat = ds_category.Tables[0].Rows.Count - 1;
            if (iCat >= 0)
                categoryDataGrid.CurrentRowIndex = iCat;
            if (categoryDataGrid.CurrentRowIndex >= 0)
                categoryDataGrid.Select(categoryDataGrid.CurrentRowIndex);
            // The current category may have changed, so its subcategories are reloaded.
            categoryDataGrid_CurrentCellChanged(null, new EventArgs());
        }

        /// <summary>
        /// Adds a subcategory named in the dialog. cikl is the current category's key and category
        /// its name; in all-users mode every cust=1 user gets the subcategory under their own
        /// category of that name, created first if missing. Returns true on OK even if nothing was
        /// written because cikl was empty.
        /// </summary>
        public bool addSub(string cikl,string category) {
            mainForm.addCategory.table = "SubcategoryIncomes";
            mainForm.addCategory.fname = "Subcategory";
            mainForm.addCategory.flt = " category="+cikl;
            mainForm.addCategory.Text = Properties.Resources.SubcategoryInAdd;
            mainForm.addCategory.descLabel.Text = Properties.Resources.SubcategoryInDesc;
            mainForm.addCategory.currRadioButton.Text = Properties.Resources.AddToCurrentUser;
            mainForm.addCategory.allRadioButton.Text = Properties.Resources.AddToAllUsers;
            mainForm.addCategory.valueTextBox.Text = "";
            if (mainForm.addCategory.ShowDialog() == DialogResult.OK) {
                if (mainForm.addCategory.allRadioButton.Checked) {
                    if (cikl != "") {
                        DataRow[] rows = mainForm.ds_users.Tables[0].Select("cust=1");
                        foreach (DataRow myrow in rows) {
                            // An empty result or "0" from SelectSQL is taken to mean the user has
                            // no category with this name.
                            string cat = mainForm.SelectSQL("select cikl from CategoryIncomes where name=" + myrow["cikl"].ToString() + " and category='" + mainForm.fixStr(category) + "'").ToString();
                            if (cat == "" || cat == "0")
                                cat = mainForm.InsertValues("CategoryIncomes", "[name],Category", "'" + myrow["cikl"].ToString() + "','" + mainForm.fixStr(category) + "'");
                            mainForm.InsertValues("SubcategoryIncomes", "Category,Subcategory", "'" + cat + "','" + mainForm.fixStr(mainForm.addCategory.valueTextBox.Text) + "'");
                        }
                    }
                } else {
                    mainForm.InsertValues("SubcategoryIncomes", "Category,Subcategory", "'" + cikl + "','" + mainForm.fixStr(mainForm.addCategory.valueTextBox.Text) + "'");
                }
                return true;
            } else
                return false;
        }

        /// <summary>
        /// Refilling reuses da_subcategory's last command text, which still filters on the current
        /// category set by categoryDataGrid_CurrentCellChanged.
        /// </summary>
        private void addSubButton_Click(object sender, System.EventArgs e) {
            if (ds_category.Tables[0].Rows.Count == 0)
                return;
            CurrencyManager cm = (CurrencyManager)BindingContext[ds_category.Tables[0]];
            DataRowView dv = (DataRowView)cm.Current;
            DataRow myrow = dv.Row;
            if (myrow["Cikl"].ToString() == "")
                return;
            if (addSub(myrow["Cikl"].ToString(), myrow["Category"].ToString())) { 
                int iSub;

                iSub = subcategoryDataGrid.CurrentRowIndex;
                ds_subcategory.Clear();
                da_subcategory.Fill(ds_subcategory, "Subcategory");
                if (iSub >= ds_subcategory.Tables[0].Rows.Count)
                    iSub = ds_subcategory.Tables[0].Rows.Count - 1;
                if (iSub >= 0)
                    subcategoryDataGrid.CurrentRowIndex = iSub;
                if (subcategoryDataGrid.CurrentRowIndex >= 0)
                    subcategoryDataGrid.Select(subcategoryDataGrid.CurrentRowIndex);
            }
        }

        /// <summary>
        /// Renames the current subcategory. For all users it finds, for each cust=1 user, the
        /// category with the same name as the current one and renames the matching subcategories
        /// there; otherwise it updates this row by Cikl. The grid is refilled even after Cancel.
        /// </summary>
        private void changeSubButton_Click(object sender, System.EventArgs e) {
            if (ds_subcategory.Tables[0].Rows.Count == 0)
                return;
            CurrencyManager cm = (CurrencyManager)BindingContext[ds_subcategory.Tables[0]];
            DataRowView dv = (DataRowView)cm.Current;
            DataRow myrow = dv.Row;
            if (myrow["Cikl"].ToString() == "")
                return;
            mainForm.addCategory.table = "SubcategoryIncomes";
            mainForm.addCategory.fname = "Subcategory";
            mainForm.addCategory.flt = " category=" + myrow["Category"].ToString();
            mainForm.addCategory.Text = Properties.Resources.SubcategoryInChange;
            mainForm.addCategory.descLabel.Text = Properties.Resources.SubcategoryInDesc;
            mainForm.addCategory.valueTextBox.Text = myrow["Subcategory"].ToString();
            mainForm.addCategory.currRadioButton.Text = Properties.Resources.ChangeInCurrentUser;
            mainForm.addCategory.allRadioButton.Text = Properties.Resources.ChangeInAllUsers;
            if (mainForm.addCategory.ShowDialog() == DialogResult.OK) {
                if (mainForm.addCategory.allRadioButton.Checked) {
                    // The subcategory row holds only its category's key, so the current category
                    // row is read to get the name that other users' categories are matched by.
                    CurrencyManager cm1 = (CurrencyManager)BindingContext[ds_category.Tables[0]];
                    DataRowView dv1 = (DataRowView)cm1.Current;
                    DataRow myrow1 = dv1.Row;
                    if (myrow1["Cikl"].ToString() != "") {
                        DataRow[] rows = mainForm.ds_users.Tables[0].Select("cust=1");
                        foreach (DataRow mR in rows) {
                            string cat = mainForm.SelectSQL("select cikl from CategoryIncomes where name=" + mR["cikl"].ToString() + " and category='" + mainForm.fixStr(myrow1["Category"].ToString()) + "'").ToString();
                            // Users without a matching category are skipped rather than given a
                            // new one.
                            if (cat != "" && cat != "0") {
                                mainForm.ExecSQL("insert into ModifiedItems (TableName,pkCikl) select 'SubcategoryIncomes',pkcikl from SubcategoryIncomes where not pkcikl is null and SubCategory='" + mainForm.fixStr(myrow["SubCategory"].ToString()) + "' and Category=" + cat);
                                mainForm.ExecSQL("update SubcategoryIncomes set SubCategory='" + mainForm.fixStr(mainForm.addCategory.valueTextBox.Text) + "' where SubCategory='" + mainForm.fixStr(myrow["SubCategory"].ToString()) + "' and Category=" + cat);
                            }
                        }
                    }
                } else {
                    if (myrow["pkCikl"] != System.DBNull.Value)
                        try {
                            mainForm.ExecSQL("insert into ModifiedItems (TableName,pkCikl) values ('SubcategoryIncomes'," + myrow["pkCikl"] + ")");
                        } catch {
                        }
                    mainForm.ExecSQL("update SubcategoryIncomes set Subcategory='" + mainForm.fixStr(mainForm.addCategory.valueTextBox.Text) + "' where cikl=" + myrow["Cikl"].ToString());
                }
            }
            int iSub;

            iSub = subcategoryDataGrid.CurrentRowIndex;
            ds_subcategory.Clear();
            da_subcategory.Fill(ds_subcategory, "Subcategory");
            if (iSub >= ds_subcategory.Tables[0].Rows.Count)
                iSub = ds_subcategory.Tables[0].Rows.Count - 1;
            if (iSub >= 0)
                subcategoryDataGrid.CurrentRowIndex = iSub;
            if (subcategoryDataGrid.CurrentRowIndex >= 0)
                subcategoryDataGrid.Select(subcategoryDataGrid.CurrentRowIndex);
        }

        /// <summary>
        /// Reselecting keeps the current row highlighted after focus moves to a button.
        /// </summary>
        private void categoryDataGrid_LostFocus(object sender, System.EventArgs e) {
            if (categoryDataGrid.CurrentRowIndex >= 0)
                categoryDataGrid.Select(categoryDataGrid.CurrentRowIndex);
        }

        private void subcategoryDataGrid_LostFocus(object sender, System.EventArgs e) {
            if (subcategoryDataGrid.CurrentRowIndex >= 0)
                subcategoryDataGrid.Select(subcategoryDataGrid.CurrentRowIndex);
        }

        /// <summary>
        /// Deletes the current subcategory after a warning that defaults to No, logging its pkCikl
        /// to DeletedItems first. On an error it shows NoCascadeSubCategory and returns without
        /// refreshing.
        /// </summary>
        private void delSubButton_Click(object sender, System.EventArgs e) {
            if (ds_subcategory.Tables[0].Rows.Count == 0)
                return;
            CurrencyManager cm = (CurrencyManager)BindingContext[ds_subcategory.Tables[0]];
            DataRowView dv = (DataRowView)cm.Current;
            DataRow myrow = dv.Row;
            if (myrow["Cikl"].ToString() == "")
                return;
            if (MessageBox.Show(Properties.Resources.DelWarning,Properties.Resources.MainFormCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2)!=DialogResult.Yes)
                return;
            try {
                mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'SubcategoryIncomes' as TableName,pkCikl from SubcategoryIncomes where not pkCikl is null and Cikl=" + myrow["Cikl"]);
                mainForm.ExecSQL("delete from SubcategoryIncomes where Cikl=" + myrow["Cikl"]);
            } catch {
                MessageBox.Show(Properties.Resources.NoCascadeSubCategory);
                return;
            }
            int iSub;

            iSub = subcategoryDataGrid.CurrentRowIndex;
            ds_subcategory.Clear();
            da_subcategory.Fill(ds_subcategory, "Subcategory");
            if (iSub >= ds_subcategory.Tables[0].Rows.Count)
                iSub = ds_subcategory.Tables[0].Rows.Count - 1;
            if (iSub >= 0)
                subcategoryDataGrid.CurrentRowIndex = iSub;
            if (subcategoryDataGrid.CurrentRowIndex >= 0)
                subcategoryDataGrid.Select(subcategoryDataGrid.CurrentRowIndex);
        }

        /// <summary>
        /// Double-click opens the rename dialog; the null sender is fine because the handler does
        /// not read it.
        /// </summary>
        private void categoryDataGrid_DoubleClick(object sender, System.EventArgs e) {
            changeCatButton_Click(null, new EventArgs());
        }

        private void subcategoryDataGrid_DoubleClick(object sender, System.EventArgs e) {
            changeSubButton_Click(null, new EventArgs());
        }
    }
}
