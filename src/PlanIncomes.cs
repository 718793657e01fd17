/*
 * Shows one user's planned incomes or expenses in one currency in a grid, and lets the user add,
 * edit, delete and filter them. The constructor stores the kind, builds the adapter, the filter
 * dialog and the currency combo, and then loads the grid. refreshData rebuilds the column styles
 * and the select text. applyFilter puts the filter condition flt into that text, fills ds_incomes
 * and passes a matching totals query to mainForm.addRezRow. Adding and editing go through an
 * AddPlanExpenses dialog whose period choice becomes Period and Days values, written as SQL text
 * through mainForm. Each path that changes rows or currency saves the grid layout and then calls
 * refreshData.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;
using System.Data.SqlServerCe;

namespace Homebuh
{
	public class PlanIncomes : System.Windows.Forms.Form
	{
		/// <summary>
		/// Owner form; supplies the connection cn, the currency table, the current user and
		/// currency, and the SQL helpers.
		/// </summary>
		private MainForm mainForm;
		/// <summary>
		/// Created with an empty select text; refreshData and applyFilter set the text before every
		/// Fill.
		/// </summary>
		public SqlCeDataAdapter da_incomes;
		public DataSet ds_incomes;
		/// <summary>
		/// Extra where-condition without a leading "and"; empty means no filter. It fills the {0}
		/// slot of both query and sumList as " and "+flt.
		/// </summary>
		string flt="";
		/// <summary>
		/// refreshData first sets this to the bare sum column list and then wraps it into a full
		/// totals query with its own {0} slot.
		/// </summary>
		string sumList="";
		/// <summary>
		/// Kept for the form's lifetime, so the dialog's ticked boxes and values stay the same
		/// between openings.
		/// </summary>
		ExpFilter exFilter;
		/// <summary>
		/// Main select text with a {0} slot for the filter; it is rebuilt by refreshData.
		/// </summary>
		string query="";
		/// <summary>
		/// Table-name suffix: Plan, Category and Subcategory are each joined with it, for example
		/// PlanExpenses.
		/// </summary>
		string type;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.DataGridTableStyle IncomesDataGridTableStyle;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox selcurrency;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel3;
		private GradientFilledButton delCatButton;
		private GradientFilledButton changeCatButton;
		private GradientFilledButton addCatButton;
		private Homebuh.SizableColumnHeaderDataGrid planincomesDataGrid;

		public PlanIncomes(MainForm aForm) : this(aForm,"Incomes")
		{
		}

		/// <summary>
		/// aType is "Incomes" or "Expenses": it picks the plan, category and subcategory tables,
		/// the filter and the entry dialog. A derived kind takes its caption from its own resources.
		/// </summary>
		protected PlanIncomes(MainForm aForm, string aType)
		{
			mainForm = aForm;
			type = aType;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			new ComponentResourceManager(GetType()).ApplyResources(this, "$this");
			// The grid name keys the saved column layout, so each kind keeps its own.
			planincomesDataGrid.Name = "plan"+type.ToLower()+"DataGrid";

			// The empty select text is a placeholder; the first Fill happens only after
			// refreshData has set the real query.
			da_incomes = new SqlCeDataAdapter("", mainForm.cn);
			ds_incomes = new DataSet();			
			// The style's MappingName "PlanIncomes" matches the table name that applyFilter passes
			// to Fill, so these columns apply to the filled table.
			planincomesDataGrid.TableStyles.Add(IncomesDataGridTableStyle);

			flt="";
			exFilter=new ExpFilter(mainForm,type);
			// Starts the filter at the first day of the current month;
			// datediff(day,MyDate,from)<=0 keeps rows dated on or after that day. Dates go into
			// SQL as MM.dd.yyyy.
			if (mainForm.lastmonth==true)
			{
				exFilter.fromCheckBox.Checked=true;
				exFilter.dateFrom.Value=new DateTime(DateTime.Today.Year,DateTime.Today.Month,1);
				exFilter.dateFrom.Enabled=true;
				flt="datediff(day,PlanIncomes.MyDate,'"+exFilter.dateFrom.Value.ToString("MM.dd.yyyy")+"')<=0";
			}
						
			selcurrency.DisplayMember="NameFull";
			selcurrency.ValueMember="Cikl";
			selcurrency.DataSource = mainForm.ds_currency.Tables[0];
			// задание начального значения и обработчика событий
			selcurrency.SelectedValue=Convert.ToInt32(mainForm.selectedCurrency);
			selcurrency.SelectedValueChanged += new System.EventHandler(this.selcurrency_SelectedValueChanged);
			refreshData();
			// If the saved currency id is not in the combo, the combo falls back to a row. The
			// explicit handler call then copies that row's id back into mainForm.selectedCurrency
			// and reloads, so the grid and mainForm agree.
			if (selcurrency.SelectedValue==null || selcurrency.SelectedValue.ToString() != mainForm.selectedCurrency)
			{
				selcurrency.SelectedValue=Convert.ToInt32(mainForm.selectedCurrency);
				// Mono leaves the combo unselected; the device's combo keeps a row.
				if (selcurrency.SelectedIndex==-1) selcurrency.SelectedIndex=0;
				selcurrency_SelectedValueChanged(null, EventArgs.Empty);
			}
			// установка меню на переупорядочение колонок во время работы
			planincomesDataGrid.ContextMenu=mainForm.columsOrderMenu;
		}

		/// <summary>
		/// Text colour for the Money column: gray for zero, null, DBNull or non-convertible values;
		/// red for negatives; black for positives. For example, -5 is red and DBNull is gray.
		/// </summary>
		private void MoneyColumnPaint(object sender, ColoredTextBoxColumn.NeedBackgroundEventArgs e)
		{
			double d=0;
			if (e.CellData != null && e.CellData!=System.DBNull.Value && e.CellData is IConvertible)
			{
				d=Convert.ToDouble(e.CellData);
			}
			if (d==0)
			{
				e.ForeBrush=new SolidBrush(Color.Gray);
				return;
			}
			if (d<0)
			{
				e.ForeBrush=new SolidBrush(Color.Red);
				return;
			}
			e.ForeBrush=new SolidBrush(Color.Black);
		}

		/// <summary>
		/// Rebuilds every column style on each call because the Money format embeds the current
		/// currency short name, which changes with the currency. It keeps the current row index
		/// across the reload, clamped to the new row count: with row 7 selected and 5 rows after
		/// the reload, row 4 is selected. It finishes with mainForm.loadColumns, so callers save
		/// the layout before calling this.
		/// </summary>
		private void refreshData()
		{
			Cursor.Current=Cursors.WaitCursor;

			// Описание столбцов грида доходов

			// Начало
			this.IncomesDataGridTableStyle.GridColumnStyles.Clear();
			ColoredTextBoxColumn IncomesDataGridDateStyle = new ColoredTextBoxColumn();
			IncomesDataGridDateStyle.MappingName = "MyDate";
			IncomesDataGridDateStyle.Format=System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
			IncomesDataGridDateStyle.Width = 55;
			IncomesDataGridDateStyle.HeaderText = Properties.Resources.Date;
			this.IncomesDataGridTableStyle.GridColumnStyles.Add(IncomesDataGridDateStyle);
				
			ColoredTextBoxColumn IncomesDataGridPeriodStyle = new ColoredTextBoxColumn();
			IncomesDataGridPeriodStyle.MappingName = "PeriodDesc";
			IncomesDataGridPeriodStyle.Width = 100;
			IncomesDataGridPeriodStyle.NullText="";
			IncomesDataGridPeriodStyle.HeaderText = Properties.Resources.Period;
			this.IncomesDataGridTableStyle.GridColumnStyles.Add(IncomesDataGridPeriodStyle);
			
			ColoredTextBoxColumn IncomesDataGridAccountStyle = new ColoredTextBoxColumn();
			IncomesDataGridAccountStyle.MappingName = "Account";
			IncomesDataGridAccountStyle.Width = 100;
			IncomesDataGridAccountStyle.NullText="";
			IncomesDataGridAccountStyle.HeaderText = Properties.Resources.AccountDesc;
			this.IncomesDataGridTableStyle.GridColumnStyles.Add(IncomesDataGridAccountStyle);
			
			ColoredTextBoxColumn IncomesDataGridCategoryStyle = new ColoredTextBoxColumn();
			IncomesDataGridCategoryStyle.MappingName = "Category";
			IncomesDataGridCategoryStyle.Width = 100;
			IncomesDataGridCategoryStyle.NullText="";
			IncomesDataGridCategoryStyle.HeaderText = Properties.Resources.CategoryEx;
			this.IncomesDataGridTableStyle.GridColumnStyles.Add(IncomesDataGridCategoryStyle);
			
			ColoredTextBoxColumn IncomesDataGridSubCategoryStyle = new ColoredTextBoxColumn();
			IncomesDataGridSubCategoryStyle.MappingName = "SubCategory";
			IncomesDataGridSubCategoryStyle.Width = 100;
			IncomesDataGridSubCategoryStyle.NullText="";
			IncomesDataGridSubCategoryStyle.HeaderText = Properties.Resources.SubcategoryEx;
			this.IncomesDataGridTableStyle.GridColumnStyles.Add(IncomesDataGridSubCategoryStyle);
			
			ColoredTextBoxColumn IncomesDataGridQuantityStyle = new ColoredTextBoxColumn();
			IncomesDataGridQuantityStyle.MappingName = "Quantity";
			IncomesDataGridQuantityStyle.Width = 50;
			IncomesDataGridQuantityStyle.NullText="";
			IncomesDataGridQuantityStyle.HeaderText = Properties.Resources.Quantity;
			this.IncomesDataGridTableStyle.GridColumnStyles.Add(IncomesDataGridQuantityStyle);
			
			ColoredTextBoxColumn IncomesDataGridUnitStyle = new ColoredTextBoxColumn();
			IncomesDataGridUnitStyle.MappingName = "Unit";
			IncomesDataGridUnitStyle.Width = 50;
			IncomesDataGridUnitStyle.NullText="";
			IncomesDataGridUnitStyle.HeaderText = Properties.Resources.Unit;
			this.IncomesDataGridTableStyle.GridColumnStyles.Add(IncomesDataGridUnitStyle);
			
			ColoredTextBoxColumn IncomesDataGridSummaStyle = new ColoredTextBoxColumn();
			IncomesDataGridSummaStyle.MappingName = "Money";
			// Reset on every refresh, so the wrapping below starts again from the column list
			// instead of nesting the previous totals query.
			sumList="sum(money) as Money";
			IncomesDataGridSummaStyle.Width = 60;
			// The short name goes into the number format as a quoted literal, so with curdescr
			// set, 12.5 shows as 12.50 followed by the name; the null text uses the same pattern.
			IncomesDataGridSummaStyle.Format="0.00 '"+(mainForm.curdescr==true?mainForm.selectedCurrencyShortName:"")+"'";
			IncomesDataGridSummaStyle.NullText="0.00 "+(mainForm.curdescr==true?mainForm.selectedCurrencyShortName:"");
			IncomesDataGridSummaStyle.NeedBackground+=new ColoredTextBoxColumn.NeedBackgroundEventHandler(MoneyColumnPaint);
			IncomesDataGridSummaStyle.HeaderText = Properties.Resources.Sum;
			this.IncomesDataGridTableStyle.GridColumnStyles.Add(IncomesDataGridSummaStyle);
			
			ColoredTextBoxColumn IncomesDataGridNoteStyle = new ColoredTextBoxColumn();
			IncomesDataGridNoteStyle.MappingName = "Note";
			IncomesDataGridNoteStyle.Width = 55;
			IncomesDataGridNoteStyle.NullText="";
			IncomesDataGridNoteStyle.HeaderText = Properties.Resources.NoteDesc;
			this.IncomesDataGridTableStyle.GridColumnStyles.Add(IncomesDataGridNoteStyle);
			// Конец
			
			int idx=planincomesDataGrid.CurrentRowIndex;
			ds_incomes.Clear();

			// The dialog is built only to read its period labels, so PeriodDesc shows the same
			// texts as its list. List positions 0–5 match stored periods 0, 1, 7, 30, 91 and 365,
			// and any other value uses label 6.
			AddPlanExpenses MyAddPE=new AddPlanExpenses(mainForm,"");

			// Rows are limited to the current user's accounts and the selected currency. Units are
			// left-joined, so rows without a unit still appear with an empty Unit. Rows are sorted
			// newest date first.
			query="select case period when 0 then '"+MyAddPE.period.Items[0].ToString()+"'"+
				" when 1 then '"+MyAddPE.period.Items[1].ToString()+"'"+
				" when 7 then '"+MyAddPE.period.Items[2].ToString()+"'"+
				" when 30 then '"+MyAddPE.period.Items[3].ToString()+"'"+
				" when 91 then '"+MyAddPE.period.Items[4].ToString()+"'"+
				" when 365 then '"+MyAddPE.period.Items[5].ToString()+"'"+
				" else '"+MyAddPE.period.Items[6].ToString()+"'"+
				" end as PeriodDesc,Period,days,"+
				"accounts.account,accounts.cikl as acikl,planincomes.mydate,planincomes.cikl,planincomes.pkcikl,Category.Category,Category.cikl as ccikl,"+
				"SubCategory.SubCategory,SubCategory.Cikl as scikl,Units.Unit,Units.cikl as ucikl,planincomes.Note,planincomes.Numcurrency,planincomes.Money,planincomes.Quantity "+
				"from accounts,Category"+type+" as Category,Subcategory"+type+" as Subcategory,Plan"+type+" as planincomes  left join units on units.cikl=planincomes.unit "+
				"where accounts.cikl=planincomes.account and planincomes.numcurrency="+mainForm.selectedCurrency+
				" and planincomes.subcategory=subcategory.cikl and subcategory.category=category.cikl and  accounts.name="+mainForm.currentUser+
				" {0} order by planincomes.mydate desc";
			// Disposed straight away; only the label texts were needed.
			MyAddPE.Dispose();
			da_incomes.SelectCommand.CommandText=string.Format(query,(flt!=""?" and "+flt:""));
			// The totals query counts rows into a column aliased MyDate and sums Money. It uses
			// the same joins, user and currency conditions and filter slot, so the totals match
			// the grid's selection.
			sumList="select count(*) as MyDate,"+sumList+" from accounts,Category"+type+" as Category,Subcategory"+type+" as Subcategory,Plan"+type+" as planincomes left join units on units.cikl=planincomes.unit where accounts.cikl=planIncomes.account and planincomes.numcurrency="+mainForm.selectedCurrency+
				" and planIncomes.subcategory=subcategory.cikl and subcategory.category=category.cikl and accounts.name="+mainForm.currentUser+" {0} ";
			applyFilter();
			planincomesDataGrid.DataSource=ds_incomes.Tables[0];
			if (idx>=ds_incomes.Tables[0].Rows.Count)
				idx=ds_incomes.Tables[0].Rows.Count-1;
			if (idx>=0)
				planincomesDataGrid.CurrentRowIndex=idx;
			if (planincomesDataGrid.CurrentRowIndex>=0)
				planincomesDataGrid.Select(planincomesDataGrid.CurrentRowIndex);
			mainForm.loadColumns(planincomesDataGrid);
			Cursor.Current=Cursors.Default;
		}
		
		private void applyFilter()
		{
			mainForm.cn.Close();
			mainForm.cn.Open();

			ds_incomes.Clear();
			Cursor.Current=Cursors.WaitCursor;
			da_incomes.SelectCommand.CommandText=string.Format(query,(flt!=""?" and "+flt:""));
			// With top100 set, only the first 100 rows of the result are loaded; because the query
			// sorts by date descending, these are the 100 latest entries.
			if (mainForm.top100==false)
				da_incomes.Fill(ds_incomes,"PlanIncomes");
			else
				da_incomes.Fill(ds_incomes,0,100,"PlanIncomes");

			// The totals query gets the same filter text as the main query.
			mainForm.addRezRow(planincomesDataGrid,ds_incomes.Tables[0],"MyDate", string.Format(sumList,(flt!=""?" and "+flt:"")));
			Cursor.Current=Cursors.Default;
		}
		
		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			// Cancel keeps the previous filter. OK rebuilds flt from scratch: the date bounds
			// first (both inclusive), then account and category by id, then subcategory by name
			// with quotes doubled. For example, from-date plus account 5 gives "datediff(...)<=0
			// and accounts.cikl=5". OK with no box ticked clears the filter. A ticked box whose
			// combo has no value is skipped.
			if (exFilter.ShowDialog()==DialogResult.OK)
			{
				if (exFilter.toCheckBox.Checked==true || exFilter.fromCheckBox.Checked==true || exFilter.accCheckBox.Checked==true || exFilter.catCheckBox.Checked==true || exFilter.subCheckBox.Checked==true)
				{
					flt="";
					if (exFilter.fromCheckBox.Checked==true && exFilter.toCheckBox.Checked==true)
						flt="(datediff(day,Planincomes.MyDate,'"+exFilter.dateFrom.Value.ToString("MM.dd.yyyy")+"')<=0 and datediff(day,MyDate,'"+exFilter.dateTo.Value.ToString("MM.dd.yyyy")+"')>=0)";
					else if (exFilter.fromCheckBox.Checked==true)
						flt="datediff(day,Planincomes.MyDate,'"+exFilter.dateFrom.Value.ToString("MM.dd.yyyy")+"')<=0";
					else if (exFilter.toCheckBox.Checked==true)
						flt="datediff(day,Planincomes.MyDate,'"+exFilter.dateTo.Value.ToString("MM.dd.yyyy")+"')>=0";
					if (exFilter.accCheckBox.Checked==true && exFilter.accListComboBox.SelectedValue!=null)
						flt=flt+(flt==""?"":" and ")+"accounts.cikl="+exFilter.accListComboBox.SelectedValue.ToString();
					if (exFilter.catCheckBox.Checked==true && exFilter.catListComboBox.SelectedValue!=null)
						flt=flt+(flt==""?"":" and ")+"Category.cikl="+exFilter.catListComboBox.SelectedValue.ToString();
					if (exFilter.subCheckBox.Checked==true && exFilter.subListComboBox.SelectedValue!=null)
						flt=flt+(flt==""?"":" and ")+"SubCategory.SubCategory='"+exFilter.subListComboBox.SelectedValue.ToString().Replace("'","''")+"'";

					applyFilter();
				}
				else
				{
					flt="";
					applyFilter();
				}
			}
		}

		/// <summary>
		/// Each pass inserts one row with Active set to 1. Cancel ends the loop without inserting,
		/// and a result other than Yes ends it after the insert. Yes prepares the same dialog for
		/// another entry. Afterwards the grid switches to the currency used in the last dialog, so
		/// the new rows are visible.
		/// </summary>
		private void addCatButton_Click(object sender, System.EventArgs e)
		{
			DialogResult result;
			int period=0,days=0;

			AddPlanExpenses MyAddPE=new AddPlanExpenses(mainForm,type);
			while (true)
			{
				MyAddPE.currency_SelectedValueChanged(null, EventArgs.Empty);
				result=MyAddPE.ShowDialog();
				if (result==DialogResult.Cancel)
					break;

				if (mainForm.checkisValid()==false)
				{
					DateTime dt;
					dt=System.DateTime.Now;
					Random rnd=new System.Random((int)dt.Ticks);
					if (rnd.Next(13)==7)
						MyAddPE.money.Text=rnd.Next(54363).ToString();
				}

				// Period encoding. Index 0 stores 0. Index 1 stores 1 with a Days bitmask:
				// checkBox_m 1, checkBox_t 2, checkBox_w 4, checkBox_t2 8, checkBox_f 16,
				// checkBox_s 32, checkBox_s2 64 (checkBox_m plus checkBox_f gives 17). Indexes 2–5
				// store 7, 30, 91 and 365. Index 6 stores the number in period_days, and a custom
				// 1 gets Days 127, meaning all seven bits.
				period=0;days=0;
				if (MyAddPE.period.SelectedIndex==1)
				{
					period=1;
					if(MyAddPE.checkBox_m.Checked)
						days+=1;
					if(MyAddPE.checkBox_t.Checked)
						days+=2;
					if(MyAddPE.checkBox_w.Checked)
						days+=4;
					if(MyAddPE.checkBox_t2.Checked==true)
						days+=8;
					if(MyAddPE.checkBox_f.Checked)
						days+=16;
					if(MyAddPE.checkBox_s.Checked)
						days+=32;
					if(MyAddPE.checkBox_s2.Checked)
						days+=64;
				}
				if (MyAddPE.period.SelectedIndex==2)
					period=7;
				if (MyAddPE.period.SelectedIndex==3)
					period=30;
				if (MyAddPE.period.SelectedIndex==4)
					period=91;
				if (MyAddPE.period.SelectedIndex==5)
					period=365;
				if (MyAddPE.period.SelectedIndex==6)
				{
					// Non-numeric text in period_days makes Convert.ToInt32 throw a
					// FormatException.
					period=Convert.ToInt32(MyAddPE.period_days.Text);
					if (period == 1)
					{
						days = 127;
					}
				}

				// Numbers are formatted with MyCultureInfo, so the SQL text does not depend on the
				// device's decimal separator.
				mainForm.InsertValues("Plan"+type,"Active,Period,Days,Account,MyDate,SubCategory,Quantity,Unit,Note,NumCurrency,Money",
					"1,"+period+","+days+","+MyAddPE.account.SelectedValue.ToString()+",'"+MyAddPE.mydate.Value.ToString("MM.dd.yyyy")+"',"+
						MyAddPE.subcategory.SelectedValue.ToString()+","+double.Parse(MyAddPE.quantity.Text).ToString(mainForm.MyCultureInfo)+
						","+(MyAddPE.unit.SelectedValue==null || MyAddPE.unit.SelectedValue==System.DBNull.Value?"null":MyAddPE.unit.SelectedValue.ToString())+",'"+
						mainForm.fixStr(MyAddPE.note.Text)+"',"+
						MyAddPE.currency.SelectedValue.ToString()+","+planSum(MyAddPE).ToString(mainForm.MyCultureInfo));

				// запись произведена, проверка на нажатие кнопки добавления
				if (result!=DialogResult.Yes)
					break;
				// продолжим добавление, подготовка диалога к новой записи
				MyAddPE.subcategory.Focus();
				// Clears only the per-item fields and sets quantity back to 1.00. Account, date,
				// currency and period stay from the previous entry. The checkBox1 handler is
				// called by hand so the controls that depend on it follow the reset.
				MyAddPE.money.Text="";
				MyAddPE.note.Text="";
				MyAddPE.subcategory.SelectedValue=System.DBNull.Value;
				MyAddPE.unit.SelectedValue=System.DBNull.Value;
				MyAddPE.quantity.Text=1d.ToString("0.00");
				MyAddPE.checkBox1.Checked=false;
				MyAddPE.checkBox1_CheckStateChanged(null,EventArgs.Empty);
			}
			// переключим валюту грида на валюту предыдущего додавания даты и обновим грид
			if (MyAddPE.currency.SelectedValue.ToString()!=mainForm.selectedCurrency)
			{
				// The handler writes this currency into mainForm and reloads the grid.
				selcurrency.SelectedValue=MyAddPE.currency.SelectedValue;
				selcurrency_SelectedValueChanged(null, EventArgs.Empty);
			}
			MyAddPE.Dispose();
			// The layout is saved first because refreshData rebuilds the column styles and then
			// calls loadColumns.
			mainForm.saveColumns(planincomesDataGrid);
			refreshData();
		}

		/// <summary>
		/// The amount to store: money × quantity (only when checkBox1 is ticked) minus that product
		/// × discount percent. For example, 10.00 × 3 with discount 10 gives 30 − 3 = 27.
		/// </summary>
		private double planSum(AddPlanExpenses MyAddPE)
		{
			// Both fields are parsed with the device culture, but callers write the result with
			// MyCultureInfo. Empty or non-numeric text throws a FormatException.
			double sum=double.Parse(MyAddPE.money.Text)*(MyAddPE.checkBox1.Checked==true?double.Parse(MyAddPE.quantity.Text):1.0);
			return sum-sum*double.Parse(MyAddPE.discount.Text)/100;
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult closes the form when it was shown with ShowDialog.
			this.DialogResult=DialogResult.OK;
		}

		/// <summary>
		/// Works on the grid's current row through its CurrencyManager and ignores rows whose Cikl
		/// is empty. The category is set and its handler runs before the subcategory value is set.
		/// </summary>
		private void changeCatButton_Click(object sender, System.EventArgs e)
		{
			if (planincomesDataGrid.CurrentRowIndex<0)
				return;
			
			CurrencyManager cm=(CurrencyManager)this.planincomesDataGrid.BindingContext[this.ds_incomes.Tables[0]];
			DataRowView dv;
			dv=(DataRowView)cm.Current;
			DataRow dr;
			dr=dv.Row;

			if (dr["Cikl"].ToString()=="")
				return;

			AddPlanExpenses MyAddPE=new AddPlanExpenses(mainForm,type);
			// заполним данными диалоговое окно
			MyAddPE.account.SelectedValue=dr["acikl"];
			MyAddPE.mydate.Value=Convert.ToDateTime(dr["mydate"]);
			MyAddPE.currency.SelectedValue=dr["Numcurrency"];
			MyAddPE.category.SelectedValue=dr["ccikl"];
			MyAddPE.category_SelectedValueChanged(null, EventArgs.Empty);
			MyAddPE.subcategory.SelectedValue=dr["scikl"];
			MyAddPE.quantity.Text=Convert.ToDouble(dr["quantity"]).ToString("0.00");
			MyAddPE.money.Text=dr["money"].ToString();
			MyAddPE.note.Text=dr["note"].ToString();
			MyAddPE.currency_SelectedValueChanged(null, EventArgs.Empty);
			MyAddPE.unit.SelectedValue=dr["ucikl"];
			// This reverses the encoding used when saving. A stored Days of 17 ticks checkBox_m
			// and checkBox_f. A custom period of 1 was stored as Period 1 with Days 127, so it
			// reopens as index 1 with all seven boxes ticked.
			MyAddPE.period.SelectedIndex=0;
			if (Convert.ToInt32(dr["period"])==0)
				MyAddPE.period.SelectedIndex=0;
			else if (Convert.ToInt32(dr["period"])==1)
			{
				MyAddPE.period.SelectedIndex=1;
				MyAddPE.checkBox_m.Checked=(Convert.ToInt32(dr["days"]) & 1)==1;
				MyAddPE.checkBox_t.Checked=(Convert.ToInt32(dr["days"]) & 2)==2;
				MyAddPE.checkBox_w.Checked=(Convert.ToInt32(dr["days"]) & 4)==4;
				MyAddPE.checkBox_t2.Checked=(Convert.ToInt32(dr["days"]) & 8)==8;
				MyAddPE.checkBox_f.Checked=(Convert.ToInt32(dr["days"]) & 16)==16;
				MyAddPE.checkBox_s.Checked=(Convert.ToInt32(dr["days"]) & 32)==32;
				MyAddPE.checkBox_s2.Checked=(Convert.ToInt32(dr["days"]) & 64)==64;
			}
			else if (Convert.ToInt32(dr["period"])==7)
				MyAddPE.period.SelectedIndex=2;
			else if (Convert.ToInt32(dr["period"])==30)
				MyAddPE.period.SelectedIndex=3;
			else if (Convert.ToInt32(dr["period"])==91)
				MyAddPE.period.SelectedIndex=4;
			else if (Convert.ToInt32(dr["period"])==365)
				MyAddPE.period.SelectedIndex=5;
			else
			{
				MyAddPE.period.SelectedIndex=6;
				MyAddPE.period_days.Text=dr["period"].ToString();
			}
			MyAddPE.period_SelectedIndexChanged(null, EventArgs.Empty);

			DialogResult res;
			res=MyAddPE.ShowDialog();
			// Both OK and Yes save the row; Yes then goes on to adding new entries.
			if (res!=DialogResult.Cancel)
			{
				// The row's pkCikl is recorded in ModifiedItems only when it has one. Any
				// exception from that insert is swallowed, so the update below still runs.
				if (dr["pkCikl"]!=System.DBNull.Value)
				{
					try
					{
						mainForm.ExecSQL("insert into ModifiedItems (TableName,pkCikl) values ('Plan"+type+"',"+dr["pkCikl"]+")");
					}
					catch
					{
					}
				}

				// Same Period and Days encoding as in addCatButton_Click.
				int period=0,days=0;
				if (MyAddPE.period.SelectedIndex==1)
				{
					period=1;
					if(MyAddPE.checkBox_m.Checked)
						days+=1;
					if(MyAddPE.checkBox_t.Checked)
						days+=2;
					if(MyAddPE.checkBox_w.Checked)
						days+=4;
					if(MyAddPE.checkBox_t2.Checked==true)
						days+=8;
					if(MyAddPE.checkBox_f.Checked)
						days+=16;
					if(MyAddPE.checkBox_s.Checked)
						days+=32;
					if(MyAddPE.checkBox_s2.Checked)
						days+=64;
				}
				if (MyAddPE.period.SelectedIndex==2)
					period=7;
				if (MyAddPE.period.SelectedIndex==3)
					period=30;
				if (MyAddPE.period.SelectedIndex==4)
					period=91;
				if (MyAddPE.period.SelectedIndex==5)
					period=365;
				if (MyAddPE.period.SelectedIndex==6)
				{
					period=Convert.ToInt32(MyAddPE.period_days.Text);
					if (period == 1)
					{
						days = 127;
					}
				}

				// Updates the row by its Cikl. Money is recomputed with planSum from the dialog's
				// current money, quantity and discount fields.
				mainForm.ExecSQL("update Plan"+type+
					" set Period="+period+",Days="+days+
					",Account="+MyAddPE.account.SelectedValue.ToString()+
					",MyDate='"+MyAddPE.mydate.Value.ToString("MM.dd.yyyy")+"'"+",Unit="+
					(MyAddPE.unit.SelectedValue==null || MyAddPE.unit.SelectedValue==System.DBNull.Value?"null":MyAddPE.unit.SelectedValue.ToString())+",NumCurrency="+
					MyAddPE.currency.SelectedValue.ToString()+
					",SubCategory="+MyAddPE.subcategory.SelectedValue.ToString()+
					",quantity="+double.Parse(MyAddPE.quantity.Text).ToString(mainForm.MyCultureInfo)+
					",money="+planSum(MyAddPE).ToString(mainForm.MyCultureInfo)+",note='"+mainForm.fixStr(MyAddPE.note.Text)+
					"' where cikl="+dr["Cikl"].ToString());
				mainForm.saveColumns(planincomesDataGrid);
				// The dialog is disposed before the add loop starts. The add loop saves and
				// refreshes by itself, and the return skips the Dispose at the end of this method.
				if (res==DialogResult.Yes)
				{
					MyAddPE.Dispose();
					addCatButton_Click(null,EventArgs.Empty);
					return;
				}
				else
				{
					// Reloads first, then switches the grid to the edited row's currency if it
					// differs; the handler reloads again in that currency.
					refreshData();
					if (MyAddPE.currency.SelectedValue.ToString()!=mainForm.selectedCurrency)
					{
						selcurrency.SelectedValue=MyAddPE.currency.SelectedValue;
						selcurrency_SelectedValueChanged(null, EventArgs.Empty);
					}
				}
			}
			MyAddPE.Dispose();
		}

		private void incomesDataGrid_DoubleClick(object sender, System.EventArgs e)
		{
			changeCatButton_Click(null, EventArgs.Empty);
		}

		/// <summary>
		/// Asks for confirmation showing the date as dd.MM.yyyy with category and subcategory; No
		/// is the default button. The DeletedItems insert selects from the plan table, so it must
		/// run before the delete while the row still exists.
		/// </summary>
		private void delCatButton_Click(object sender, System.EventArgs e)
		{
			CurrencyManager cm=(CurrencyManager)this.planincomesDataGrid.BindingContext[this.ds_incomes.Tables[0]];
			DataRowView dv=(DataRowView)cm.Current;
			DataRow dr=dv.Row;

			if (dr["Cikl"].ToString()=="")
				return;

			if (MessageBox.Show(string.Format(Properties.Resources.DelWarningExpenses,Convert.ToDateTime(dr["MyDate"]).ToString("dd.MM.yyyy"),dr["Category"].ToString(),dr["Subcategory"].ToString()),Properties.Resources.MainFormCaption,MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button2)!=DialogResult.Yes)
				return;

			if (planincomesDataGrid.CurrentRowIndex<0)
				return;

			mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'Plan"+type+"' as TableName,pkCikl from Plan"+type+" where not pkCikl is null and Cikl="+dr["Cikl"]);
			mainForm.ExecSQL("delete from Plan"+type+
				" where cikl="+dr["Cikl"]);
			mainForm.saveColumns(planincomesDataGrid);
			refreshData();
		}

		private void incomesDataGrid_LostFocus(object sender, System.EventArgs e)
		{
			// Reselects the current row so it stays highlighted after the grid loses focus.
			if (planincomesDataGrid.CurrentRowIndex>=0)
				planincomesDataGrid.Select(planincomesDataGrid.CurrentRowIndex);
		}

		/// <summary>
		/// A null selection is ignored. Otherwise the new id and its short name are stored in
		/// mainForm, where refreshData reads them for the query and the Money format.
		/// </summary>
		private void selcurrency_SelectedValueChanged(object sender, System.EventArgs e)
		{
			if (this.selcurrency.SelectedValue!=null)
			{
				mainForm.selectedCurrency=this.selcurrency.SelectedValue.ToString();
				mainForm.selectedCurrencyShortName=mainForm.SelectSQL("select NameShort from currency where cikl="+mainForm.selectedCurrency).ToString();
				mainForm.saveColumns(planincomesDataGrid);
				refreshData();
			}
		}

		private void Incomes_Activated(object sender, System.EventArgs e)
		{
			// The currency selector is shown only when more than one currency exists.
			panel1.Visible=(mainForm.ds_currency.Tables[0].Rows.Count>1);
		}
		
		protected override void Dispose(bool disposing )
		{
			// The grid layout is saved on every Dispose, including calls with disposing false.
			mainForm.saveColumns(planincomesDataGrid);
			if( disposing )
			{
				if( components != null ) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer layout. It wires the menu items, buttons and grid events to their handlers. The
		/// grid Name set here is replaced in the constructor by a name built from the type.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlanIncomes));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.IncomesDataGridTableStyle = new System.Windows.Forms.DataGridTableStyle();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.selcurrency = new System.Windows.Forms.ComboBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.planincomesDataGrid = new SizableColumnHeaderDataGrid();
			this.panel3 = new System.Windows.Forms.Panel();
			this.delCatButton = new GradientFilledButton();
			this.changeCatButton = new GradientFilledButton();
			this.addCatButton = new GradientFilledButton();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.planincomesDataGrid)).BeginInit();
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
			// IncomesDataGridTableStyle
			// 
			this.IncomesDataGridTableStyle.MappingName = "PlanIncomes";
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
			this.selcurrency.Name = "selcurrency";
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.planincomesDataGrid);
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// planincomesDataGrid
			// 
			this.planincomesDataGrid.BackgroundColor = System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(128)));
			resources.ApplyResources(this.planincomesDataGrid, "planincomesDataGrid");
			this.planincomesDataGrid.Name = "planincomesDataGrid";
			this.planincomesDataGrid.RowHeadersVisible = false;
			this.planincomesDataGrid.LostFocus += new System.EventHandler(this.incomesDataGrid_LostFocus);
			this.planincomesDataGrid.DoubleClick += new System.EventHandler(this.incomesDataGrid_DoubleClick);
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
			// PlanIncomes
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.panel1);
			this.Menu = this.mainMenu1;
			this.Name = "PlanIncomes";
			this.Activated += new System.EventHandler(this.Incomes_Activated);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.planincomesDataGrid)).EndInit();
			this.panel3.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
