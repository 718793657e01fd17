/*
 * A dialog for maintaining expense categories and their subcategories, stored in a SQL Server CE
 * database through the connection and helpers of the owning MainForm. Category rows for
 * mainForm.currentUser fill the first grid. Each time the current category changes, the
 * subcategory adapter's query is rewritten for that category's Cikl and the second grid is
 * refilled, so the second grid follows the first. The add and change actions configure the shared
 * mainForm.addCategory dialog, show it, and on OK write through ExecSQL or InsertValues, either
 * for the current user or for every ds_users row matching "cust=1". After each write, the affected
 * DataSet is cleared and refilled, and the previous row index is clamped and reselected; menu
 * items close the form with OK or Yes, and grid column layouts are loaded at construction and
 * saved on Dispose.
 */
namespace Homebuh
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data.SqlServerCe;
	using System.Data;
	
	public class CategoryEx : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem catExMenuItem;
		private System.Windows.Forms.MenuItem catInMenuItem;
		private System.Windows.Forms.MenuItem unitsMenuItem;
		private System.Windows.Forms.MenuItem debtorsMenuItem;
		private System.Windows.Forms.MenuItem creditorsMenuItem;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.DataGrid categoryDataGrid;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle1;
		private System.Windows.Forms.DataGrid subcategoryDataGrid;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn1;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle2;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn2; 
		private System.Windows.Forms.Panel panel1;
		private Homebuh.GradientFilledButton delCatButton;
		private Homebuh.GradientFilledButton changeCatButton;
		private Homebuh.GradientFilledButton addCatButton;
		private System.Windows.Forms.Panel panel2;
		private Homebuh.GradientFilledButton delSubButton;
		private Homebuh.GradientFilledButton changeSubButton;
		private Homebuh.GradientFilledButton addSubButton;
		// Новые переменные
		private MainForm mainForm;
		/// <summary>
		/// Set to the current category row's Cikl by categoryDataGrid_CurrentCellChanged; it stays
		/// null while the category table has no rows.
		/// </summary>
		private string curCategory;
		// Конец новых переменных
		
		public System.Data.SqlServerCe.SqlCeDataAdapter da_category;
		/// <summary>
		/// The SelectCommand text of this adapter is replaced on every category change, so any
		/// later Fill through it reloads only the subcategories of the category that was current at
		/// that moment.
		/// </summary>
		public System.Data.SqlServerCe.SqlCeDataAdapter da_subcategory;
		public System.Data.DataSet ds_category;
		public System.Data.DataSet ds_subcategory;
		
		/// <summary>
		/// Column layouts of both grids are handed to mainForm before anything is disposed; this
		/// runs for both values of disposing and needs mainForm to be set, which the constructor
		/// does first.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			mainForm.saveColumns(categoryDataGrid);
			mainForm.saveColumns(subcategoryDataGrid);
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
		/// All texts, sizes and positions come from the form's resources. The five items under
		/// menuItem1 share one Click handler, which tells them apart by sender. The table style
		/// MappingNames "Category" and "SubCategory" are the table names the constructor passes to
		/// Fill, which is how the styled columns attach to the bound tables.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CategoryEx));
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
			this.categoryDataGrid.BackgroundColor = System.Drawing.Color.FromArgb(128, 128, 128);
			resources.ApplyResources(this.categoryDataGrid, "categoryDataGrid");
			this.categoryDataGrid.Name = "categoryDataGrid";
			this.categoryDataGrid.RowHeadersVisible = false;
			this.categoryDataGrid.TableStyles.Add(this.dataGridTableStyle1);
			this.categoryDataGrid.DoubleClick += new System.EventHandler(this.categoryDataGrid_DoubleClick);
			this.categoryDataGrid.CurrentCellChanged += new System.EventHandler(this.categoryDataGrid_CurrentCellChanged);
			this.categoryDataGrid.LostFocus += new System.EventHandler(this.categoryDataGrid_LostFocus);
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
			this.subcategoryDataGrid.BackgroundColor = System.Drawing.Color.FromArgb(128, 128, 128);
			resources.ApplyResources(this.subcategoryDataGrid, "subcategoryDataGrid");
			this.subcategoryDataGrid.Name = "subcategoryDataGrid";
			this.subcategoryDataGrid.RowHeadersVisible = false;
			this.subcategoryDataGrid.TableStyles.Add(this.dataGridTableStyle2);
			this.subcategoryDataGrid.DoubleClick += new System.EventHandler(this.subcategoryDataGrid_DoubleClick);
			this.subcategoryDataGrid.LostFocus += new System.EventHandler(this.subcategoryDataGrid_LostFocus);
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
			// CategoryEx
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.subcategoryDataGrid);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.categoryDataGrid);
			this.Menu = this.mainMenu1;
			this.Name = "CategoryEx";
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);
		}
			
		/// <summary>
		/// The order matters: both DataSets are filled before the grids exist, the controls are
		/// built, the subcategories for the first category are loaded, and only then are the grids
		/// bound and their saved column layouts applied.
		/// </summary>
		public CategoryEx(MainForm aForm)
		{
			mainForm = aForm;
			// Only the current user's categories are loaded, sorted by Category; every later
			// refill of ds_category reuses this same query.
			da_category = new SqlCeDataAdapter("SELECT * FROM CategoryExpenses where name="+mainForm.currentUser+" order by Category", mainForm.cn);
			ds_category = new DataSet();
			da_category.Fill(ds_category, "Category");

			// The condition 1<>1 matches no row, so this Fill yields an empty SubCategory table
			// that still carries the column schema the grid needs.
			da_subcategory = new SqlCeDataAdapter("SELECT * FROM SubCategoryExpenses where 1<>1 order by subcategory", mainForm.cn);
			ds_subcategory = new DataSet();
			da_subcategory.Fill(ds_subcategory, "SubCategory");

			InitializeComponent();
			
			categoryDataGrid.DataSource=ds_category.Tables[0];		

			// The handler is called directly so the subcategory list matches the first category
			// before subcategoryDataGrid is bound; the handler does not use its sender, so null is
			// fine.
			categoryDataGrid_CurrentCellChanged(null,EventArgs.Empty);
			subcategoryDataGrid.DataSource=ds_subcategory.Tables[0];

			mainForm.loadColumns(categoryDataGrid);
			mainForm.loadColumns(subcategoryDataGrid);
		}

		/// <summary>
		/// Closes the dialog with OK and leaves mainForm.categoryNext unchanged.
		/// </summary>
		private void menuItem7_Click(object sender, System.EventArgs e) // OK
		{
			DialogResult=DialogResult.OK;
		}

		/// <summary>
		/// The subcategory grid's row index is read before the refill and clamped afterwards. For
		/// example, row 4 with a new category that has 3 subcategories becomes row 2, and with none
		/// it becomes -1, so no row is set or selected. With no categories at all, the always-empty
		/// query is restored so the grid shows no rows.
		/// </summary>
		private void categoryDataGrid_CurrentCellChanged(object sender, System.EventArgs e) //OK
		{// Обработка события смены текущей строки категории
			int row=subcategoryDataGrid.CurrentRowIndex;
			if (ds_category.Tables[0].Rows.Count==0) // Текущей строки категории нет
			{
				da_subcategory.SelectCommand.CommandText="SELECT * FROM SubCategoryExpenses where 1<>1 order by subcategory";
				ds_subcategory.Clear();
				da_subcategory.Fill(ds_subcategory, "SubCategory");
				if (row>=ds_subcategory.Tables[0].Rows.Count) row=ds_subcategory.Tables[0].Rows.Count-1;
				if (row>=0) subcategoryDataGrid.CurrentRowIndex=row;
				if (subcategoryDataGrid.CurrentRowIndex>=0) subcategoryDataGrid.Select(subcategoryDataGrid.CurrentRowIndex);
				return ;				
			}

			// The form's BindingContext returns the CurrencyManager for the category table, and
			// its Current is the DataRowView under the grid's cursor, which gives the selected
			// DataRow.
			CurrencyManager cm=(CurrencyManager)categoryDataGrid.BindingContext[ds_category.Tables[0]];
			DataRowView curView = (DataRowView)cm.Current;
			DataRow curRow = curView.Row;
			curCategory=curRow["Cikl"].ToString();
			// Rows whose subcategory is an empty string are filtered out; those are the
			// placeholder rows addCat creates for each category.
			da_subcategory.SelectCommand.CommandText="SELECT * FROM SubCategoryExpenses where subcategory<>'' and category="+curRow["Cikl"].ToString()+" order by subcategory";
			ds_subcategory.Clear();
			da_subcategory.Fill(ds_subcategory, "SubCategory");
			if (row>=ds_subcategory.Tables[0].Rows.Count) row=ds_subcategory.Tables[0].Rows.Count-1;
			// IsHandleCreated is false during the call from the constructor, so the row index is
			// only moved once the grid has a window handle.
			if (row>=0 && subcategoryDataGrid.IsHandleCreated) subcategoryDataGrid.CurrentRowIndex=row;
			if (subcategoryDataGrid.CurrentRowIndex>=0) subcategoryDataGrid.Select(subcategoryDataGrid.CurrentRowIndex);
		}


		/// <summary>
		/// Fills in the shared dialog's table, field name, filter, caption and radio-button texts,
		/// then shows it modally. It returns true only when the user confirms with OK, and on OK it
		/// inserts the typed name.
		/// </summary>
		public bool addCat() //OK
		{ // Добавление новой категории калькуляции
			mainForm.addCategory.table="CategoryExpenses";
			mainForm.addCategory.fname="Category";
			mainForm.addCategory.flt=" name="+mainForm.currentUser;
			mainForm.addCategory.Text=Homebuh.Properties.Resources.CategoryExAdd;						
			mainForm.addCategory.descLabel.Text=Homebuh.Properties.Resources.CategoryExDesc;
			mainForm.addCategory.currRadioButton.Text=Homebuh.Properties.Resources.AddToCurrentUser;
			mainForm.addCategory.allRadioButton.Text=Homebuh.Properties.Resources.AddToAllUsers;
			mainForm.addCategory.valueTextBox.Text="";
    	    if (mainForm.addCategory.ShowDialog()==DialogResult.OK)
			{
				if (mainForm.addCategory.allRadioButton.Checked)
				{
					// Each ds_users row matching "cust=1" gets its own copy of the category, with
					// that row's cikl stored in [name].
					DataRow[] a=mainForm.ds_users.Tables[0].Select("cust=1");
					foreach (DataRow b in a)
					{  // Цикл по всем пользователям
						mainForm.InsertValues("CategoryExpenses","[name],Category","'"+b["cikl"].ToString()+"','"+mainForm.fixStr(mainForm.addCategory.valueTextBox.Text)+"'");
					}
				}
				else  // Добавляем классификацию только для текущего пользователя
						mainForm.InsertValues("CategoryExpenses","[name],Category","'"+mainForm.currentUser+"','"+mainForm.fixStr(mainForm.addCategory.valueTextBox.Text)+"'");
				// Runs after either branch. For every category in CategoryExpenses, across all
				// users, that has no SubCategoryExpenses row with an empty subcategory, it inserts
				// one; categories that already have one are skipped by the not exists clause.
				mainForm.ExecSQL("insert into subCategoryexpenses (category,subcategory) SELECT Categoryexpenses.cikl,'' FROM Categoryexpenses where not exists (select category from subCategoryexpenses where subCategoryexpenses.category=Categoryexpenses.cikl and subcategory='')");
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// After a successful add, the category list is refilled and the old index is kept, clamped
		/// to the new count. Because the list is sorted by Category, index 5 can now point at a
		/// different category than before. The subcategory list is then reloaded for whichever row
		/// is current.
		/// </summary>
		private void addCatButton_Click(object sender, System.EventArgs e)
			// Добавление новой категории калькуляции
		{
			if (addCat()) // Произведено добавление новой категории
			{
				int row=categoryDataGrid.CurrentRowIndex;
				ds_category.Clear();
				da_category.Fill(ds_category, "Category");
				if (row>=ds_category.Tables[0].Rows.Count) row=ds_category.Tables[0].Rows.Count-1;
				if (row>=0) categoryDataGrid.CurrentRowIndex=row;
				if (categoryDataGrid.CurrentRowIndex>=0) categoryDataGrid.Select(categoryDataGrid.CurrentRowIndex);
				categoryDataGrid_CurrentCellChanged(null,System.EventArgs.Empty);
			}			
		}

		/// <summary>
		/// Stores the name of the chosen item in mainForm.categoryNext and closes with Yes, so the
		/// caller can tell this outcome from the plain OK of menuItem7. A sender that matches none
		/// of the items leaves categoryNext as it was.
		/// </summary>
		private void catExMenuItem_Click(object sender, System.EventArgs e)
		{
			if (sender==this.catExMenuItem)
				mainForm.categoryNext="catExMenuItem";
			if (sender==this.catInMenuItem)
				mainForm.categoryNext="catInMenuItem";
			if (sender==this.unitsMenuItem)
				mainForm.categoryNext="unitsMenuItem";
			if (sender==this.creditorsMenuItem)
				mainForm.categoryNext="creditorsMenuItem";
			if (sender==this.debtorsMenuItem)
				mainForm.categoryNext="debtorsMenuItem";
			this.DialogResult=DialogResult.Yes;
		}

		/// <summary>
		/// Renames the current category. With "all users", every cust=1 user's category whose text
		/// equals the old text is logged in ModifiedItems and then updated. The log insert has to
		/// run first, because after the update the old text no longer matches. Otherwise only this
		/// row is changed, and it is logged only when it has a pkCikl.
		/// </summary>
		private void changeCatButton_Click(object sender, System.EventArgs e) //OK
		{ // Обработка нажатия кнопки ИЗМЕНИТЬ
			if (ds_category.Tables[0].Rows.Count==0) return; // Нет строк
			CurrencyManager cm=(CurrencyManager)categoryDataGrid.BindingContext[ds_category.Tables[0]];
			DataRowView curView = (DataRowView)cm.Current;
			DataRow curRow= curView.Row;
			if (curRow["Cikl"].ToString()=="") return; // Запись не определена
  		    mainForm.addCategory.table="CategoryExpenses";
			mainForm.addCategory.fname="Category";
			mainForm.addCategory.flt=" name="+mainForm.currentUser;
			mainForm.addCategory.Text=Homebuh.Properties.Resources.CategoryExChange;
			mainForm.addCategory.descLabel.Text=Homebuh.Properties.Resources.CategoryExDesc;
			mainForm.addCategory.valueTextBox.Text=curRow["Category"].ToString();
			mainForm.addCategory.currRadioButton.Text=Homebuh.Properties.Resources.ChangeInCurrentUser;
			mainForm.addCategory.allRadioButton.Text=Homebuh.Properties.Resources.ChangeInAllUsers;
			if (mainForm.addCategory.ShowDialog()==DialogResult.OK)
			{ // Изменение подтверждено
				if (mainForm.addCategory.allRadioButton.Checked)
				{
					DataRow[] a=mainForm.ds_users.Tables[0].Select("cust=1");
					foreach (DataRow b in a)
					{ // Цикл по всем пользователям
						mainForm.ExecSQL("insert into ModifiedItems (TableName,pkCikl) select 'CategoryExpenses',pkcikl from CategoryExpenses where not pkcikl is null and Category='"+mainForm.fixStr(curRow["Category"].ToString())+"' and Name="+b["cikl"].ToString());
						mainForm.ExecSQL("update CategoryExpenses set Category='"+mainForm.fixStr(mainForm.addCategory.valueTextBox.Text)+"' where Category='"+mainForm.fixStr(curRow["Category"].ToString())+"' and name="+b["cikl"].ToString());
					}
				}
				else
				{ // Обновляем только данные текущего пользователя
					if (curRow["pkCikl"]!=System.DBNull.Value) // Добавляем запись об изменении					
					{
						// A failure of this log insert is ignored, so the update below still runs.
						try	{mainForm.ExecSQL("insert into ModifiedItems (TableName,pkCikl) values ('CategoryExpenses',"+curRow["pkCikl"]+")");} 
						catch {}
					}
					mainForm.ExecSQL("update CategoryExpenses set Category='"+mainForm.fixStr(mainForm.addCategory.valueTextBox.Text)+"' where cikl="+curRow["Cikl"].ToString());
				}
			}
			// The refill and reselect run even when the dialog was cancelled; the subcategory grid
			// is not reloaded here.
			int row=categoryDataGrid.CurrentRowIndex;
			ds_category.Clear();
			da_category.Fill(ds_category, "Category");
			if (row>=ds_category.Tables[0].Rows.Count) row=ds_category.Tables[0].Rows.Count-1;
			if (row>=0) categoryDataGrid.CurrentRowIndex=row;
			if (categoryDataGrid.CurrentRowIndex>=0) categoryDataGrid.Select(categoryDataGrid.CurrentRowIndex);
		}

		/// <summary>
		/// The confirmation box defaults to its second button, so pressing Enter answers No. The
		/// Cikl check skips a current row that has no key value.
		/// </summary>
		private void delCatButton_Click(object sender, System.EventArgs e) //OK
		{ // Обработка нажатия кнопки УДАЛИТЬ
			if (ds_category.Tables[0].Rows.Count==0) return; // Нет строк
			CurrencyManager cm=(CurrencyManager)categoryDataGrid.BindingContext[ds_category.Tables[0]];
			DataRowView curView = (DataRowView)cm.Current;
			DataRow curRow= curView.Row;
			if (curRow["Cikl"].ToString()=="") return; // Запись не определена
			if (MessageBox.Show(string.Format(Homebuh.Properties.Resources.DelWarningCatEx,curRow["Category"].ToString()),Homebuh.Properties.Resources.MainFormCaption,MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button2)==DialogResult.Yes)
			{
				try	
				{
					// The DeletedItems log selects the row by its cikl, so it is written before
					// the delete, while the row is still present.
					mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'CategoryExpenses' as TableName,pkCikl from CategoryExpenses where not pkCikl is null and cikl="+curRow["Cikl"].ToString());
					mainForm.ExecSQL("delete from CategoryExpenses where cikl="+curRow["Cikl"].ToString());
				}
				catch 
				{
					MessageBox.Show(Homebuh.Properties.Resources.NoCascadeCategory);
					return ; // Уже записи дочерней таблицы
				}
				int row=categoryDataGrid.CurrentRowIndex;
				ds_category.Clear();
				da_category.Fill(ds_category, "Category");
				if (row>=ds_category.Tables[0].Rows.Count) row=ds_category.Tables[0].Rows.Count-1;
				if (row>=0) categoryDataGrid.CurrentRowIndex=row;
				if (categoryDataGrid.CurrentRowIndex>=0) categoryDataGrid.Select(categoryDataGrid.CurrentRowIndex);
				// After the category list is refilled, the subcategory list is reloaded for the
				// new current category, because the deleted one may have been current.
				categoryDataGrid_CurrentCellChanged(null,System.EventArgs.Empty);
				if (subcategoryDataGrid.CurrentRowIndex>=0) subcategoryDataGrid.Select(subcategoryDataGrid.CurrentRowIndex);
			}
		}

		/// <summary>
		/// cikl is the key of the current category and category is its text. Because other users'
		/// categories have their own keys, the all-users branch finds each user's matching category
		/// by its text instead. It returns true on OK even if nothing was inserted.
		/// </summary>
		public bool addSub(string cikl, string category) //OK
		{ // Добавление новой подкатегории калькуляции
			mainForm.addCategory.table="SubcategoryExpenses";
			mainForm.addCategory.fname="Subcategory";
			mainForm.addCategory.flt=" category="+cikl;
			mainForm.addCategory.Text=Homebuh.Properties.Resources.SubcategoryExAdd;
			mainForm.addCategory.descLabel.Text=Homebuh.Properties.Resources.SubcategoryExDesc;
			mainForm.addCategory.currRadioButton.Text=Homebuh.Properties.Resources.AddToCurrentUser;
			mainForm.addCategory.allRadioButton.Text=Homebuh.Properties.Resources.AddToAllUsers;
			mainForm.addCategory.valueTextBox.Text="";
			if (mainForm.addCategory.ShowDialog()==DialogResult.OK)
			{
				if (mainForm.addCategory.allRadioButton.Checked)
				{
					if (cikl!="")
					{ 
						DataRow[] a=mainForm.ds_users.Tables[0].Select("cust=1");
						string s;
						foreach (DataRow b in a)
						{ // Цикл по всем пользователям
							// The result of SelectSQL is turned into a string. Both "" and "0" are
							// treated as "this user has no category with that text", and then the
							// category is created first, with InsertValues' return value used as
							// its cikl.
							s=mainForm.SelectSQL("select cikl from CategoryExpenses where name="+b["cikl"].ToString()+" and category='"+mainForm.fixStr(category)+"'").ToString();
							if (s==""||s=="0") s=mainForm.InsertValues("CategoryExpenses","[name],Category","'"+b["cikl"].ToString()+"','"+mainForm.fixStr(category)+"'");
							mainForm.InsertValues("SubcategoryExpenses","Category,Subcategory","'"+s+"','"+mainForm.fixStr(mainForm.addCategory.valueTextBox.Text)+"'");
						}
					}
				}
				else // Только для текущего пользователя
					mainForm.InsertValues("SubcategoryExpenses","Category,Subcategory","'"+cikl+"','"+mainForm.fixStr(mainForm.addCategory.valueTextBox.Text)+"'");
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// On success, the refill goes through da_subcategory, whose query still holds the current
		/// category's filter set by categoryDataGrid_CurrentCellChanged, so the new subcategory
		/// appears when it belongs to that category.
		/// </summary>
		private void addSubButton_Click(object sender, System.EventArgs e) //OK
		{ // Добавляем новую подкатегорию
			if (ds_category.Tables[0].Rows.Count==0) return;
			CurrencyManager cm=(CurrencyManager)categoryDataGrid.BindingContext[ds_category.Tables[0]];
			DataRowView curView = (DataRowView)cm.Current;
			DataRow curRow = curView.Row;
			if (curRow["Cikl"].ToString()=="") return; // Не определена категория
			if (addSub(curRow["Cikl"].ToString(),curRow["Category"].ToString())) // Произведено добавление подкатегории
			{
				int row=subcategoryDataGrid.CurrentRowIndex;
				ds_subcategory.Clear();
				da_subcategory.Fill(ds_subcategory, "Subcategory");
				if (row>=ds_subcategory.Tables[0].Rows.Count) row=ds_subcategory.Tables[0].Rows.Count-1;
				if (row>=0) subcategoryDataGrid.CurrentRowIndex=row;
				if (subcategoryDataGrid.CurrentRowIndex>=0) subcategoryDataGrid.Select(subcategoryDataGrid.CurrentRowIndex);				
			}
		}

		/// <summary>
		/// Renames the current subcategory. With "all users", the current category row's text is
		/// used to find each cust=1 user's category key, and subcategories with the old text under
		/// that key are logged and renamed; users for whom no key is found are skipped. Otherwise
		/// only this row is changed, logged by pkCikl when present.
		/// </summary>
		private void changeSubButton_Click(object sender, System.EventArgs e) //OK
		{ // Обработка нажатия кнопки ИЗМЕНИТЬ
			if (ds_subcategory.Tables[0].Rows.Count==0) return; // Нет подкатегорий для выбранной категории
			CurrencyManager cm=(CurrencyManager)subcategoryDataGrid.BindingContext[ds_subcategory.Tables[0]];
			DataRowView curView = (DataRowView)cm.Current;
			DataRow curRow = curView.Row;
			if (curRow["Cikl"].ToString()=="") return; // Данные не определены
			mainForm.addCategory.table="SubcategoryExpenses";
			mainForm.addCategory.fname="Subcategory";
			mainForm.addCategory.flt=" category="+curRow["Category"].ToString();
			mainForm.addCategory.Text=Homebuh.Properties.Resources.SubcategoryExChange;
			mainForm.addCategory.descLabel.Text=Homebuh.Properties.Resources.SubcategoryExDesc;
			mainForm.addCategory.valueTextBox.Text=curRow["Subcategory"].ToString();
			mainForm.addCategory.currRadioButton.Text=Homebuh.Properties.Resources.ChangeInCurrentUser;
			mainForm.addCategory.allRadioButton.Text=Homebuh.Properties.Resources.ChangeInAllUsers;
			if (mainForm.addCategory.ShowDialog()==DialogResult.OK)
			{
				if (mainForm.addCategory.allRadioButton.Checked)
				{
					CurrencyManager cm2=(CurrencyManager)categoryDataGrid.BindingContext[ds_category.Tables[0]];
					DataRowView curView2 = (DataRowView)cm2.Current;
					DataRow curRow2 = curView2.Row;
					if (curRow2["Cikl"].ToString()!="")
					{
						DataRow[] a=mainForm.ds_users.Tables[0].Select("cust=1");
						string s;
						foreach (DataRow b in a)
						{ // Цикл по всем пользователям
							s=mainForm.SelectSQL("select cikl from CategoryExpenses where name="+b["cikl"].ToString()+" and category='"+mainForm.fixStr(curRow2["Category"].ToString())+"'").ToString();
							if (s!=""&&s!="0")
							{
								// Logged before the update for the same reason as with categories:
								// the select matches on the old SubCategory text.
								mainForm.ExecSQL("insert into ModifiedItems (TableName,pkCikl) select 'SubcategoryExpenses',pkcikl from SubcategoryExpenses where not pkcikl is null and SubCategory='"+mainForm.fixStr(curRow["SubCategory"].ToString())+"' and Category="+s);
								mainForm.ExecSQL("update SubCategoryExpenses set SubCategory='"+mainForm.fixStr(mainForm.addCategory.valueTextBox.Text)+"' where SubCategory='"+mainForm.fixStr(curRow["SubCategory"].ToString())+"' and Category="+s);
							}
						}
					}
				}
				else // Только для текущего пользователя
				{
					if (curRow["pkCikl"]!=System.DBNull.Value) // Добавляем запись об изменении					
					{
						// As with categories, a failed ModifiedItems insert is ignored, so the
						// rename still happens.
						try	{mainForm.ExecSQL("insert into ModifiedItems (TableName,pkCikl) values ('SubcategoryExpenses',"+curRow["pkCikl"]+")");} 
						catch {}
					}
					mainForm.ExecSQL("update SubcategoryExpenses set Subcategory='"+mainForm.fixStr(mainForm.addCategory.valueTextBox.Text)+"' where cikl="+curRow["Cikl"].ToString());
				}
			}
			// Runs whether or not the dialog was confirmed, so the grid is always refilled and the
			// clamped row reselected.
			int row=subcategoryDataGrid.CurrentRowIndex;
			ds_subcategory.Clear();
			da_subcategory.Fill(ds_subcategory, "Subcategory");
			if (row>=ds_subcategory.Tables[0].Rows.Count) row=ds_subcategory.Tables[0].Rows.Count-1;
			if (row>=0) subcategoryDataGrid.CurrentRowIndex=row;
			if (subcategoryDataGrid.CurrentRowIndex>=0) subcategoryDataGrid.Select(subcategoryDataGrid.CurrentRowIndex);				
		}

		/// <summary>
		/// Reselects the current row when the grid loses focus, so the selected category stays
		/// highlighted while the user works elsewhere.
		/// </summary>
		private void categoryDataGrid_LostFocus(object sender, System.EventArgs e) 
		{ // Извещение об отрыве фокуса от категорий
			if(categoryDataGrid.CurrentRowIndex>=0) categoryDataGrid.Select(categoryDataGrid.CurrentRowIndex);
		}

		/// <summary>
		/// Same as for categories: the current subcategory row stays highlighted after focus leaves
		/// the grid.
		/// </summary>
		private void subcategoryDataGrid_LostFocus(object sender, System.EventArgs e) 
		{ // Извещение об отрыве фокуса от подкатегорий
			if(subcategoryDataGrid.CurrentRowIndex>=0) subcategoryDataGrid.Select(subcategoryDataGrid.CurrentRowIndex);
		}

		/// <summary>
		/// The confirmation defaults to No. Any failure of the log insert or the delete shows the
		/// child-rows message and skips the refresh.
		/// </summary>
		private void delSubButton_Click(object sender, System.EventArgs e) //OK
		{ // Обработка нажатия кнопки УДАЛИТЬ
			if (ds_subcategory.Tables[0].Rows.Count==0) return; // Нет строк
			CurrencyManager cm=(CurrencyManager)subcategoryDataGrid.BindingContext[ds_subcategory.Tables[0]];
			DataRowView curView = (DataRowView)cm.Current;
			DataRow curRow= curView.Row;
			if (curRow["Cikl"].ToString()=="") return; // Запись не определена
			if (MessageBox.Show(Homebuh.Properties.Resources.DelWarning,Homebuh.Properties.Resources.MainFormCaption,MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button2)==DialogResult.Yes)
			{
				try	
				{
					// Same order as for categories: the log insert reads the row before it is
					// deleted.
					mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'SubcategoryExpenses' as TableName,pkCikl from SubcategoryExpenses where not pkCikl is null and Cikl="+curRow["Cikl"].ToString());
					mainForm.ExecSQL("delete from SubcategoryExpenses where Cikl="+curRow["Cikl"].ToString());
				}
				catch 
				{
					MessageBox.Show(Homebuh.Properties.Resources.NoCascadeSubCategory);
					return ; // Уже есть записи дочерней таблицы
				}
				int row=subcategoryDataGrid.CurrentRowIndex;
				ds_subcategory.Clear();
				da_subcategory.Fill(ds_subcategory, "Subcategory");
				if (row>=ds_subcategory.Tables[0].Rows.Count) row=ds_subcategory.Tables[0].Rows.Count-1;
				if (row>=0) subcategoryDataGrid.CurrentRowIndex=row;
				if (subcategoryDataGrid.CurrentRowIndex>=0) subcategoryDataGrid.Select(subcategoryDataGrid.CurrentRowIndex);
			}		
		}

		/// <summary>
		/// A double-click on a category opens the same rename flow as the change button; the
		/// handler does not read its sender.
		/// </summary>
		private void categoryDataGrid_DoubleClick(object sender, System.EventArgs e)
		{ 
			changeCatButton_Click(null,System.EventArgs.Empty);
		}

		/// <summary>
		/// A double-click on a subcategory opens the subcategory rename flow, including its early
		/// returns when there is no row or key.
		/// </summary>
		private void subcategoryDataGrid_DoubleClick(object sender, System.EventArgs e)
		{
			changeSubButton_Click(null,System.EventArgs.Empty);		
		}
	}
}
