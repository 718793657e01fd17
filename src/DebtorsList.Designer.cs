namespace Homebuh
{
    partial class DebtorsList
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem catExMenuItem;
        private System.Windows.Forms.MenuItem catInMenuItem;
        private System.Windows.Forms.MenuItem unitsMenuItem;
        private System.Windows.Forms.MenuItem debtorsMenuItem;
        private System.Windows.Forms.MenuItem creditorsMenuItem;
        private System.Windows.Forms.MenuItem menuItem7;
        private System.Windows.Forms.DataGrid DebtorsListDataGrid;
        private System.Windows.Forms.DataGridTableStyle dataGridTableStyle1;
        private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn1;
        private System.Windows.Forms.Panel panel1;
        private GradientFilledButton delCatButton;
        private GradientFilledButton changeCatButton;
        private GradientFilledButton addCatButton;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DebtorsList));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.catExMenuItem = new System.Windows.Forms.MenuItem();
            this.catInMenuItem = new System.Windows.Forms.MenuItem();
            this.unitsMenuItem = new System.Windows.Forms.MenuItem();
            this.debtorsMenuItem = new System.Windows.Forms.MenuItem();
            this.creditorsMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.DebtorsListDataGrid = new System.Windows.Forms.DataGrid();
            this.dataGridTableStyle1 = new System.Windows.Forms.DataGridTableStyle();
            this.dataGridTextBoxColumn1 = new System.Windows.Forms.DataGridTextBoxColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.delCatButton = new GradientFilledButton();
            this.changeCatButton = new GradientFilledButton();
            this.addCatButton = new GradientFilledButton();
            this.panel1.SuspendLayout();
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
            // DebtorsListDataGrid
            // 
            this.DebtorsListDataGrid.BackgroundColor = System.Drawing.Color.FromArgb(128, 128, 128);
            resources.ApplyResources(this.DebtorsListDataGrid, "DebtorsListDataGrid");
            this.DebtorsListDataGrid.Name = "DebtorsListDataGrid";
            this.DebtorsListDataGrid.RowHeadersVisible = false;
            this.DebtorsListDataGrid.TableStyles.Add(this.dataGridTableStyle1);
            this.DebtorsListDataGrid.LostFocus += new System.EventHandler(this.categoryDataGrid_LostFocus);
            this.DebtorsListDataGrid.DoubleClick += new System.EventHandler(this.DebtorsListDataGrid_DoubleClick);
            // 
            // dataGridTableStyle1
            // 
            this.dataGridTableStyle1.GridColumnStyles.Add(this.dataGridTextBoxColumn1);
            this.dataGridTableStyle1.MappingName = "DebtorsList";
            // 
            // dataGridTextBoxColumn1
            // 
            this.dataGridTextBoxColumn1.Format = "";
            this.dataGridTextBoxColumn1.FormatInfo = null;
            resources.ApplyResources(this.dataGridTextBoxColumn1, "dataGridTextBoxColumn1");
            this.dataGridTextBoxColumn1.PropertyDescriptor = null;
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
            // DebtorsList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.DebtorsListDataGrid);
            this.Controls.Add(this.panel1);
            this.Menu = this.mainMenu1;
            this.Name = "DebtorsList";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
