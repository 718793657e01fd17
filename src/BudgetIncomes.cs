/*
 * Shows one month's budget lines next to what was really earned or spent, and lets the user add,
 * change and delete lines. The constructor sets the kind, the grid name and the currency list,
 * then calls refreshData. refreshData rebuilds the columns, reloads the lines, computes Fact, Dif
 * and Proc for each line and adds a totals row. Every change of month, currency or lines saves the
 * column layout before refreshing. Adding and changing go through showAdd, which repeats the
 * AddBudget dialog until its category and subcategory are free for the month and currency.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;
using System.Data.SqlServerCe;

namespace Homebuh
{
	/// <summary>
	/// Budget of one month, user and currency: the planned sum per category (or subcategory)
	/// against what was really earned or spent in that month.
	/// </summary>
	public class BudgetIncomes : System.Windows.Forms.Form
	{
		private MainForm mainForm;
		/// <summary>
		/// A single adapter is reused; refreshData sets its command text and parameters anew on
		/// every reload.
		/// </summary>
		private SqlCeDataAdapter da_budget;
		private DataSet ds_budget;
		/// <summary>
		/// The month chooser lives as long as the form and is disposed in Dispose.
		/// </summary>
		private BudgFilter bFilter;
		private string type;
		/// <summary>
		/// The year and month start at today's.
		/// </summary>
		private int year=DateTime.Today.Year;
		private int month=DateTime.Today.Month;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.DataGridTableStyle BudgetDataGridTableStyle;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox selcurrency;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel3;
		private GradientFilledButton delCatButton;
		private GradientFilledButton changeCatButton;
		private GradientFilledButton addCatButton;
		private Homebuh.SizableColumnHeaderDataGrid budgetincDataGrid;

		/// <summary>
		/// The public constructor builds the income budget.
		/// </summary>
		public BudgetIncomes(MainForm aForm) : this(aForm,"Incomes")
		{
		}

		/// <summary>
		/// aType is "Incomes" or "Expenses": it picks the budget table (BudgetInc or BudgetExp),
		/// the category tables and the operations the plan is compared with.
		/// </summary>
		protected BudgetIncomes(MainForm aForm, string aType)
		{
			mainForm = aForm;
			type = aType;
			InitializeComponent();
			new ComponentResourceManager(GetType()).ApplyResources(this, "$this");
			// The grid name keys the saved column layout, so each kind keeps its own.
			budgetincDataGrid.Name = "budget"+type.Substring(0,3).ToLower()+"DataGrid";

			// The command text is left empty here; refreshData fills it before each Fill.
			da_budget = new SqlCeDataAdapter("", mainForm.cn);
			ds_budget = new DataSet();
			// The table style is added once; its MappingName "Budget" matches the table name that
			// refreshData fills. refreshData only replaces the style's columns.
			budgetincDataGrid.TableStyles.Add(BudgetDataGridTableStyle);
			// The chooser gets the first three letters of the kind, "Inc" or "Exp".
			bFilter = new BudgFilter(mainForm, type.Substring(0,3));

			selcurrency.DisplayMember="NameFull";
			selcurrency.ValueMember="Cikl";
			selcurrency.DataSource = mainForm.ds_currency.Tables[0];
			selcurrency.SelectedValue=Convert.ToInt32(mainForm.selectedCurrency);
			// The handler is attached only after the initial selection, so presetting the value
			// does not trigger a reload; refreshData is called once explicitly.
			selcurrency.SelectedValueChanged += new System.EventHandler(this.selcurrency_SelectedValueChanged);
			refreshData();
			budgetincDataGrid.ContextMenu=mainForm.columsOrderMenu;
		}

		/// <summary>
		/// Zero, null and non-numeric cells are gray, negative amounts red, the rest black.
		/// </summary>
		private void MoneyColumnPaint(object sender, ColoredTextBoxColumn.NeedBackgroundEventArgs e)
		{
			// d stays 0 for null and DBNull, so those cells paint gray.
			double d=0;
			if (e.CellData != null && e.CellData!=System.DBNull.Value && e.CellData is IConvertible)
			{
				d=Convert.ToDouble(e.CellData);
			}
			e.ForeBrush=new SolidBrush(d==0?Color.Gray:(d<0?Color.Red:Color.Black));
		}

		/// <summary>
		/// A null format gives a plain text column. Any format attaches the coloring, so the Proc
		/// column with "0" is colored too.
		/// </summary>
		private void addColumn(string name, string header, int width, string format)
		{
			ColoredTextBoxColumn col = new ColoredTextBoxColumn();
			col.MappingName = name;
			col.Width = width;
			col.NullText = "";
			col.HeaderText = header;
			if (format!=null)
			{
				col.Format = format;
				col.NeedBackground+=new ColoredTextBoxColumn.NeedBackgroundEventHandler(MoneyColumnPaint);
			}
			this.BudgetDataGridTableStyle.GridColumnStyles.Add(col);
		}

		/// <summary>
		/// Loads the budget lines of the month and puts next to each the sum of the operations of
		/// the user's accounts in that currency and month: of its subcategory when it has one,
		/// else of its whole category. The difference is positive when the plan is kept (more
		/// earned, less spent); the percent is fact of plan.
		/// </summary>
		private void refreshData()
		{
			Cursor.Current=Cursors.WaitCursor;
			label2.Text=new DateTime(year,month,1).ToString("MMMM yyyy");
			// The short currency name sits in quotes as literal text of the format. With the name
			// "EUR", 12.5 shows as "12.50 EUR"; when curdescr is off, the quotes are empty and
			// only the number shows.
			string money="0.00 '"+(mainForm.curdescr==true?mainForm.selectedCurrencyShortName:"")+"'";
			// The columns are rebuilt on each refresh so that their format follows the selected
			// currency.
			this.BudgetDataGridTableStyle.GridColumnStyles.Clear();
			addColumn("Category", Properties.Resources.CategoryEx, 80, null);
			addColumn("SubCategory", Properties.Resources.SubcategoryEx, 80, null);
			addColumn("MoneyPlan", Properties.Resources.Plan, 60, money);
			addColumn("Fact", Properties.Resources.Fact, 60, money);
			addColumn("Dif", Properties.Resources.PlanDif, 60, money);
			addColumn("Proc", Properties.Resources.PlanProc, 40, "0");
			addColumn("Note", Properties.Resources.NoteDesc, 55, null);

			// The row index is kept so the same position can be restored after the reload.
			int idx=budgetincDataGrid.CurrentRowIndex;
			mainForm.cn.Close();
			mainForm.cn.Open();
			// Clear removes the rows but keeps the columns, so the computed columns added by the
			// first refresh survive later ones.
			ds_budget.Clear();
			// ccikl and scikl keep the ids while Category and SubCategory hold the names. The left
			// join keeps lines without a subcategory.
			da_budget.SelectCommand.CommandText="select b.Cikl,b.PkCikl,b.Category as ccikl,c.Category,b.Subcategory as scikl,s.SubCategory,b.MoneyPlan,b.Note "+
				"from Budget"+type.Substring(0,3)+" b inner join Category"+type+" c on c.Cikl=b.Category left join Subcategory"+type+" s on s.Cikl=b.Subcategory "+
				"where b.Name=@user and b.NumCurrency=@cur and b.MyYear=@year and b.MyMonth=@month order by c.Category,s.SubCategory";
			// The parameters are cleared because the same command is filled again on each refresh.
			da_budget.SelectCommand.Parameters.Clear();
			da_budget.SelectCommand.Parameters.AddWithValue("@user", Convert.ToInt32(mainForm.currentUser));
			da_budget.SelectCommand.Parameters.AddWithValue("@cur", Convert.ToInt32(mainForm.selectedCurrency));
			da_budget.SelectCommand.Parameters.AddWithValue("@year", year);
			da_budget.SelectCommand.Parameters.AddWithValue("@month", month);
			da_budget.Fill(ds_budget, "Budget");
			DataTable tb=ds_budget.Tables["Budget"];
			if (tb.Columns["Fact"]==null)
			{
				tb.Columns.Add("Fact", typeof(double));
				tb.Columns.Add("Dif", typeof(double));
				tb.Columns.Add("Proc", typeof(double));
			}

			// The facts of the month by subcategory, merged into the budget lines here.
			SqlCeDataAdapter da_fact = new SqlCeDataAdapter("select s.Category,x.Subcategory,sum(x.Money) as Money from "+type+" x,Accounts a,Subcategory"+type+" s "+
				"where a.Cikl=x.Account and a.Name=@user and x.NumCurrency=@cur and s.Cikl=x.Subcategory and x.MyDate>=@from and x.MyDate<@to group by s.Category,x.Subcategory", mainForm.cn);
			da_fact.SelectCommand.Parameters.AddWithValue("@user", Convert.ToInt32(mainForm.currentUser));
			da_fact.SelectCommand.Parameters.AddWithValue("@cur", Convert.ToInt32(mainForm.selectedCurrency));
			da_fact.SelectCommand.Parameters.AddWithValue("@from", new DateTime(year,month,1));
			// A half-open range: for month 3 it runs from the 1st of month 3 up to, but not
			// including, the 1st of month 4. AddMonths carries December into January of the next
			// year.
			da_fact.SelectCommand.Parameters.AddWithValue("@to", new DateTime(year,month,1).AddMonths(1));
			DataTable facts=new DataTable();
			da_fact.Fill(facts);
			foreach (DataRow r in tb.Rows)
			{
				double fact=0;
				foreach (DataRow f in facts.Rows)
				{
					// Ids are compared as strings. Example: facts of 30 for subcategory A and 20
					// for subcategory B, both in category C. The line (C, no subcategory) gets 50;
					// the line (C, A) gets 30.
					if (r["scikl"]==DBNull.Value ? f["Category"].ToString()==r["ccikl"].ToString() : f["Subcategory"].ToString()==r["scikl"].ToString())
						fact+=Convert.ToDouble(f["Money"]);
				}
				setFact(r, Convert.ToDouble(r["MoneyPlan"]), fact);
			}
			// Dif and Proc of the totals row are recomputed from its own MoneyPlan and Fact.
			DataRow rez=(DataRow)mainForm.addRezRow2(budgetincDataGrid, tb, null, "Category", "MoneyPlan,Fact");
			setFact(rez, Convert.ToDouble(rez["MoneyPlan"]), Convert.ToDouble(rez["Fact"]));

			budgetincDataGrid.DataSource=tb;
			// The kept index is clamped to the new row count. An empty table gives -1, and the
			// current row is then left alone.
			if (idx>=tb.Rows.Count)
				idx=tb.Rows.Count-1;
			if (idx>=0)
				budgetincDataGrid.CurrentRowIndex=idx;
			mainForm.loadColumns(budgetincDataGrid);
			Cursor.Current=Cursors.Default;
		}

		private void setFact(DataRow r, double plan, double fact)
		{
			r["Fact"]=fact;
			// With a plan of 100 and a fact of 80, an expense line gets Dif 20, while an income
			// line gets -20 and paints red. Proc is 80 either way.
			r["Dif"]=(type=="Expenses" ? plan-fact : fact-plan);
			// With a zero plan, Proc is not set, which avoids a division by zero.
			if (plan!=0)
				r["Proc"]=Math.Round(fact*100/plan);
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			bFilter.fltYear=year.ToString();
			bFilter.fltMonth=month.ToString();
			bFilter.refreshBnts();
			// Only a confirmed choice with a non-empty month replaces the shown month.
			if (bFilter.ShowDialog()==DialogResult.OK && bFilter.fltMonth!="")
			{
				year=Convert.ToInt32(bFilter.fltYear);
				month=Convert.ToInt32(bFilter.fltMonth);
				// The column layout is saved before refreshData rebuilds the grid's columns.
				mainForm.saveColumns(budgetincDataGrid);
				refreshData();
			}
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			this.DialogResult=DialogResult.OK;
		}

		/// <summary>
		/// Shows the entry dialog until it is cancelled or holds a line that the month does not
		/// have yet in this currency; a line with the same category and subcategory is refused.
		/// </summary>
		private bool showAdd(AddBudget dlg, string cikl)
		{
			while (dlg.ShowDialog()==DialogResult.OK)
			{
				SqlCeCommand cmd=mainForm.cn.CreateCommand();
				// A missing subcategory needs "is null", since "=" never matches NULL. Cikl<>@cikl
				// leaves out the line being changed, so keeping its own category and subcategory
				// is not counted as a duplicate. A new line passes "0".
				cmd.CommandText="select count(*) from Budget"+type.Substring(0,3)+" where Name=@user and NumCurrency=@cur and MyYear=@year and MyMonth=@month and Category=@cat and "+
					(dlg.subcategory.SelectedValue==DBNull.Value?"Subcategory is null":"Subcategory=@sub")+" and Cikl<>@cikl";
				cmd.Parameters.AddWithValue("@user", Convert.ToInt32(mainForm.currentUser));
				cmd.Parameters.AddWithValue("@cur", Convert.ToInt32(mainForm.selectedCurrency));
				cmd.Parameters.AddWithValue("@year", year);
				cmd.Parameters.AddWithValue("@month", month);
				cmd.Parameters.AddWithValue("@cat", dlg.category.SelectedValue);
				if (dlg.subcategory.SelectedValue!=DBNull.Value)
					cmd.Parameters.AddWithValue("@sub", dlg.subcategory.SelectedValue);
				cmd.Parameters.AddWithValue("@cikl", Convert.ToInt32(cikl));
				int found=Convert.ToInt32(cmd.ExecuteScalar());
				cmd.Dispose();
				if (found==0)
					return true;
				MessageBox.Show(Properties.Resources.BudgetExistsCur);
			}
			// Cancel returns false. The dialog is not disposed here; the caller disposes it.
			return false;
		}

		private void addCatButton_Click(object sender, System.EventArgs e)
		{
			AddBudget dlg=new AddBudget(mainForm, type);
			if (showAdd(dlg, "0"))
			{
				SqlCeCommand cmd=mainForm.cn.CreateCommand();
				// setParameters passes the subcategory's SelectedValue, which is DBNull for a line
				// without one.
				cmd.CommandText="insert into Budget"+type.Substring(0,3)+" (Name,MyYear,MyMonth,Category,Subcategory,NumCurrency,MoneyPlan,Note) values (@user,@year,@month,@cat,@sub,@cur,@money,@note)";
				setParameters(cmd, dlg);
				cmd.ExecuteNonQuery();
				cmd.Dispose();
				mainForm.saveColumns(budgetincDataGrid);
				refreshData();
			}
			dlg.Dispose();
		}

		private void setParameters(SqlCeCommand cmd, AddBudget dlg)
		{
			cmd.Parameters.AddWithValue("@user", Convert.ToInt32(mainForm.currentUser));
			cmd.Parameters.AddWithValue("@year", year);
			cmd.Parameters.AddWithValue("@month", month);
			cmd.Parameters.AddWithValue("@cat", dlg.category.SelectedValue);
			cmd.Parameters.AddWithValue("@sub", dlg.subcategory.SelectedValue);
			cmd.Parameters.AddWithValue("@cur", Convert.ToInt32(mainForm.selectedCurrency));
			cmd.Parameters.AddWithValue("@money", double.Parse(dlg.money.Text));
			cmd.Parameters.AddWithValue("@note", dlg.note.Text);
		}

		/// <summary>
		/// The current line, or null for none or the totals row (its Cikl is empty).
		/// </summary>
		private DataRow currentRow()
		{
			if (budgetincDataGrid.CurrentRowIndex<0)
				return null;
			// The line is read through the table's binding manager rather than through the grid
			// index.
			CurrencyManager cm=(CurrencyManager)this.budgetincDataGrid.BindingContext[ds_budget.Tables["Budget"]];
			DataRow dr=((DataRowView)cm.Current).Row;
			return dr["Cikl"].ToString()=="" ? null : dr;
		}

		private void changeCatButton_Click(object sender, System.EventArgs e)
		{
			DataRow dr=currentRow();
			if (dr==null)
				return;
			AddBudget dlg=new AddBudget(mainForm, type);
			dlg.category.SelectedValue=dr["ccikl"];
			// The category's handler is run before the subcategory is set, so that the subcategory
			// list holds the category's entries when the stored one is selected.
			dlg.category_SelectedValueChanged(null, EventArgs.Empty);
			dlg.subcategory.SelectedValue=dr["scikl"];
			dlg.money.Text=Convert.ToDouble(dr["MoneyPlan"]).ToString("0.00");
			dlg.note.Text=dr["Note"].ToString();
			if (showAdd(dlg, dr["Cikl"].ToString()))
			{
				// Only lines with a PkCikl are recorded in ModifiedItems; any error from that
				// insert is ignored and the update still runs.
				if (dr["PkCikl"]!=DBNull.Value)
				{
					try
					{
						mainForm.ExecSQL("insert into ModifiedItems (TableName,pkCikl) values ('Budget"+type.Substring(0,3)+"',"+dr["PkCikl"]+")");
					}
					catch
					{
					}
				}
				SqlCeCommand cmd=mainForm.cn.CreateCommand();
				cmd.CommandText="update Budget"+type.Substring(0,3)+" set Category=@cat,Subcategory=@sub,MoneyPlan=@money,Note=@note where Cikl=@cikl";
				setParameters(cmd, dlg);
				cmd.Parameters.AddWithValue("@cikl", dr["Cikl"]);
				cmd.ExecuteNonQuery();
				cmd.Dispose();
				mainForm.saveColumns(budgetincDataGrid);
				refreshData();
			}
			dlg.Dispose();
		}

		private void budgetDataGrid_DoubleClick(object sender, System.EventArgs e)
		{
			changeCatButton_Click(null, EventArgs.Empty);
		}

		private void delCatButton_Click(object sender, System.EventArgs e)
		{
			DataRow dr=currentRow();
			if (dr==null)
				return;
			if (MessageBox.Show(Properties.Resources.DelWarning,Properties.Resources.MainFormCaption,MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button2)!=DialogResult.Yes)
				return;
			// The row is recorded in DeletedItems before the delete, because the select reads the
			// very row that the next statement removes.
			mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'Budget"+type.Substring(0,3)+"' as TableName,pkCikl from Budget"+type.Substring(0,3)+" where not pkCikl is null and Cikl="+dr["Cikl"]);
			mainForm.ExecSQL("delete from Budget"+type.Substring(0,3)+" where Cikl="+dr["Cikl"]);
			mainForm.saveColumns(budgetincDataGrid);
			refreshData();
		}

		private void budgetDataGrid_LostFocus(object sender, System.EventArgs e)
		{
			// Keeps the current row highlighted while the grid has no focus.
			if (budgetincDataGrid.CurrentRowIndex>=0)
				budgetincDataGrid.Select(budgetincDataGrid.CurrentRowIndex);
		}

		private void selcurrency_SelectedValueChanged(object sender, System.EventArgs e)
		{
			if (this.selcurrency.SelectedValue!=null)
			{
				// The main form's selected currency is shared, and refreshData reads it, so it
				// must be set before the reload.
				mainForm.selectedCurrency=this.selcurrency.SelectedValue.ToString();
				mainForm.selectedCurrencyShortName=mainForm.SelectSQL("select NameShort from currency where cikl="+mainForm.selectedCurrency).ToString();
				mainForm.saveColumns(budgetincDataGrid);
				refreshData();
			}
		}

		private void Budget_Activated(object sender, System.EventArgs e)
		{
			// The currency chooser shows only when there is more than one currency.
			panel1.Visible=(mainForm.ds_currency.Tables[0].Rows.Count>1);
		}

		protected override void Dispose(bool disposing )
		{
			// The column layout is saved on every Dispose call, whether disposing is true or
			// false.
			mainForm.saveColumns(budgetincDataGrid);
			if( disposing )
			{
				bFilter.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BudgetIncomes));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.BudgetDataGridTableStyle = new System.Windows.Forms.DataGridTableStyle();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.selcurrency = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.budgetincDataGrid = new SizableColumnHeaderDataGrid();
			this.panel3 = new System.Windows.Forms.Panel();
			this.delCatButton = new GradientFilledButton();
			this.changeCatButton = new GradientFilledButton();
			this.addCatButton = new GradientFilledButton();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.budgetincDataGrid)).BeginInit();
			this.panel3.SuspendLayout();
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
			// BudgetDataGridTableStyle
			// 
			this.BudgetDataGridTableStyle.MappingName = "Budget";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.selcurrency);
			resources.ApplyResources(this.panel1, "panel1");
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
			this.selcurrency.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.selcurrency.Name = "selcurrency";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.budgetincDataGrid);
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// budgetincDataGrid
			// 
			this.budgetincDataGrid.BackgroundColor = System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(128)));
			resources.ApplyResources(this.budgetincDataGrid, "budgetincDataGrid");
			this.budgetincDataGrid.Name = "budgetincDataGrid";
			this.budgetincDataGrid.RowHeadersVisible = false;
			this.budgetincDataGrid.LostFocus += new System.EventHandler(this.budgetDataGrid_LostFocus);
			this.budgetincDataGrid.DoubleClick += new System.EventHandler(this.budgetDataGrid_DoubleClick);
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.delCatButton);
			this.panel3.Controls.Add(this.changeCatButton);
			this.panel3.Controls.Add(this.addCatButton);
			resources.ApplyResources(this.panel3, "panel3");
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
			// BudgetIncomes
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.panel1);
			this.Menu = this.mainMenu1;
			this.Name = "BudgetIncomes";
			this.Activated += new System.EventHandler(this.Budget_Activated);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.budgetincDataGrid)).EndInit();
			this.panel3.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
