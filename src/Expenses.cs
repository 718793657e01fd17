/*
 * Lists the operations of one kind for the current user in the selected currency, newest first,
 * with a totals row at the end, and adds, changes and deletes them. refreshData rebuilds the grid
 * columns and the query texts, then applyFilter runs them with the conditions chosen in ExpFilter
 * and appends the totals row. Adding and changing go through the AddExpenses dialog and save,
 * which writes to the database directly. Every write is followed by balance refreshes on MainForm
 * and a reload of the list. The selected currency and its short name are kept on MainForm, where
 * setParameters and refreshData read them.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlServerCe;

namespace Homebuh
{
	/// <summary>
	/// List of the operations of one kind: "Expenses" or "Incomes" (the Incomes class). The kind
	/// names the table, its Category/SubCategory tables, the filter and the entry dialog.
	/// </summary>
	public class Expenses : System.Windows.Forms.Form
	{
		private MainForm mainForm;
		private string type;
		public SqlCeDataAdapter da_operations;
		public DataSet ds_operations;
		/// <summary>
		/// Filter conditions joined by and, or empty when nothing is filtered; applyFilter puts
		/// them into the {0} of query and sumList behind a leading and. Each condition names a
		/// parameter whose value is kept in fltValues.
		/// </summary>
		string flt="";
		// values of the parameters that flt names
		Hashtable fltValues=new Hashtable();
		/// <summary>
		/// Made once here and shown again for each filter choice, so its checked boxes and values
		/// persist between uses.
		/// </summary>
		ExpFilter exFilter;
		/// <summary>
		/// Select text built by refreshData, with a {0} slot where applyFilter puts the filter.
		/// </summary>
		string query="";
		/// <summary>
		/// Count and sum over the same joins and filter, giving the totals row.
		/// </summary>
		string sumList="";
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.DataGridTableStyle operationsDataGridTableStyle;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox selcurrency;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel3;
		private GradientFilledButton delCatButton;
		private GradientFilledButton changeCatButton;
		private GradientFilledButton addCatButton;
		private Homebuh.SizableColumnHeaderDataGrid operationsDataGrid;

		public Expenses(MainForm aForm) : this(aForm,"Expenses")
		{
		}

		public Expenses(MainForm aForm, string aType)
		{
			mainForm=aForm;
			type=aType;
			InitializeComponent();
			if (type!="Expenses")
				Text=Properties.Resources.IncomesColumnDescr;
			// the grid name keys the stored column layout, so each kind keeps its own
			operationsDataGrid.Name=type.ToLower()+"DataGrid";
			operationsDataGridTableStyle.MappingName=type;

			da_operations=new SqlCeDataAdapter("",mainForm.cn);
			ds_operations=new DataSet();
			operationsDataGrid.TableStyles.Add(operationsDataGridTableStyle);

			exFilter=new ExpFilter(mainForm,type);
			// With lastmonth set, the list starts filtered from the first day of the current
			// month; the dialog's from box is preset to match the condition put into flt, so
			// reopening the filter shows it.
			if (mainForm.lastmonth==true)
			{
				exFilter.fromCheckBox.Checked=true;
				exFilter.dateFrom.Value=new DateTime(DateTime.Today.Year,DateTime.Today.Month,1);
				exFilter.dateFrom.Enabled=true;
				flt="datediff(day,"+type+".MyDate,@from)<=0";
				fltValues["@from"]=exFilter.dateFrom.Value.Date;
			}

			selcurrency.DisplayMember="NameFull";
			selcurrency.ValueMember="Cikl";
			selcurrency.DataSource=mainForm.ds_currency.Tables[0];
			selcurrency.SelectedValue=Convert.ToInt32(mainForm.selectedCurrency);
			// The handler is attached only after the first selection, so setting the value above
			// does not start a reload before refreshData below.
			selcurrency.SelectedValueChanged+=new System.EventHandler(this.selcurrency_SelectedValueChanged);
			refreshData();
			// If binding left the combo on a currency other than MainForm's, the value is set
			// again and the handler reloads the list for it.
			if (selcurrency.SelectedValue==null || selcurrency.SelectedValue.ToString()!=mainForm.selectedCurrency)
			{
				selcurrency.SelectedValue=Convert.ToInt32(mainForm.selectedCurrency);
				// Mono leaves the combo unselected; the device's combo keeps a row.
				if (selcurrency.SelectedIndex==-1) selcurrency.SelectedIndex=0;
				selcurrency_SelectedValueChanged(null,EventArgs.Empty);
			}
			operationsDataGrid.ContextMenu=mainForm.columsOrderMenu;
		}

		/// <summary>
		/// Colours each amount: grey for zero or an empty cell such as an empty totals sum, red for
		/// negative, black for positive.
		/// </summary>
		private void MoneyColumnPaint(object sender, ColoredTextBoxColumn.NeedBackgroundEventArgs e)
		{
			double d=0;
			if (e.CellData!=null && e.CellData!=System.DBNull.Value && e.CellData is IConvertible)
				d=Convert.ToDouble(e.CellData);
			e.ForeBrush=new SolidBrush(d==0?Color.Gray:(d<0?Color.Red:Color.Black));
		}

		/// <summary>
		/// Adds a text column with an empty NullText and returns it, so the caller can set its
		/// format.
		/// </summary>
		private ColoredTextBoxColumn addColumn(string name, int width, string header)
		{
			ColoredTextBoxColumn col=new ColoredTextBoxColumn();
			col.MappingName=name;
			col.Width=width;
			col.NullText="";
			col.HeaderText=header;
			operationsDataGridTableStyle.GridColumnStyles.Add(col);
			return col;
		}

		/// <summary>
		/// Rebuilds the columns, the query texts and the data. The money column's format carries
		/// the currency short name when curdescr is set, so the columns are rebuilt on every
		/// currency change.
		/// </summary>
		private void refreshData()
		{
			Cursor.Current=Cursors.WaitCursor;
			operationsDataGridTableStyle.GridColumnStyles.Clear();
			addColumn("MyDate",55,Properties.Resources.Date).Format=System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
			addColumn("Account",100,Properties.Resources.AccountDesc);
			addColumn("Category",100,Properties.Resources.CategoryEx);
			addColumn("SubCategory",100,Properties.Resources.SubcategoryEx);
			addColumn("Quantity",50,Properties.Resources.Quantity);
			addColumn("Unit",50,Properties.Resources.Unit);
			string cur=(mainForm.curdescr==true?mainForm.selectedCurrencyShortName:"");
			ColoredTextBoxColumn money=addColumn("Money",60,Properties.Resources.Sum);
			money.Format="0.00 '"+cur+"'";
			money.NullText="0.00 "+cur;
			money.NeedBackground+=new ColoredTextBoxColumn.NeedBackgroundEventHandler(MoneyColumnPaint);
			addColumn("Note",55,Properties.Resources.NoteDesc);

			// The current row index is kept and clamped after the reload: with index 7 selected
			// and 4 rows back (three operations plus the totals row), the selection moves to index
			// 3, the totals row.
			int idx=operationsDataGrid.CurrentRowIndex;
			string from=" from accounts,Category"+type+" as Category,Subcategory"+type+" as Subcategory,"+type+" left join units on units.cikl="+type+".unit"+
				" where accounts.cikl="+type+".account and "+type+".numcurrency=@cur and "+type+".subcategory=subcategory.cikl"+
				" and subcategory.category=category.cikl and accounts.name=@user {0}";
			query="select accounts.account,accounts.cikl as acikl,"+type+".mydate,"+type+".cikl,"+type+".pkcikl,Category.Category,Category.cikl as ccikl,"+
				"SubCategory.SubCategory,SubCategory.Cikl as scikl,Units.Unit,Units.cikl as ucikl,"+type+".Note,"+type+".Numcurrency,"+type+".Money,"+type+".Quantity,"+type+".Rate"+
				from+" order by "+type+".mydate desc";
			// the totals row: count(*) goes under the date, the sum under the amount
			sumList="select count(*) as MyDate,sum("+type+".money) as Money"+from;
			applyFilter();
			operationsDataGrid.DataSource=ds_operations.Tables[0];
			if (idx>=ds_operations.Tables[0].Rows.Count)
				idx=ds_operations.Tables[0].Rows.Count-1;
			if (idx>=0)
				operationsDataGrid.CurrentRowIndex=idx;
			if (operationsDataGrid.CurrentRowIndex>=0)
				operationsDataGrid.Select(operationsDataGrid.CurrentRowIndex);
			// loadColumns restores the stored layout for this grid's name; showCurrency,
			// delCatButton_Click and the currency handler call saveColumns first, so the user's
			// column changes survive the rebuild.
			mainForm.loadColumns(operationsDataGrid);
			Cursor.Current=Cursors.Default;
		}

		/// <summary>
		/// Gives cmd the currency and user parameters that every query needs, plus one per filter
		/// condition. It is cleared first because the adapter's command is reused on every refresh.
		/// </summary>
		private void setParameters(SqlCeCommand cmd)
		{
			cmd.Parameters.Clear();
			cmd.Parameters.AddWithValue("@cur",Convert.ToInt32(mainForm.selectedCurrency));
			cmd.Parameters.AddWithValue("@user",Convert.ToInt32(mainForm.currentUser));
			foreach (DictionaryEntry p in fltValues)
				cmd.Parameters.AddWithValue((string)p.Key,p.Value);
		}

		private void applyFilter()
		{
			mainForm.cn.Close();
			mainForm.cn.Open();

			ds_operations.Clear();
			Cursor.Current=Cursors.WaitCursor;
			da_operations.SelectCommand.CommandText=string.Format(query,(flt!=""?" and "+flt:""));
			setParameters(da_operations.SelectCommand);
			// With top100 set, only the first 100 rows, the latest by the descending date order,
			// are loaded; the totals below still count and sum every matching row, since sumList
			// has no such limit.
			if (mainForm.top100==false)
				da_operations.Fill(ds_operations,type);
			else
				da_operations.Fill(ds_operations,0,100,type);

			SqlCeDataAdapter da_sum=new SqlCeDataAdapter(string.Format(sumList,(flt!=""?" and "+flt:"")),mainForm.cn);
			setParameters(da_sum.SelectCommand);
			DataTable sum=new DataTable();
			da_sum.Fill(sum);
			// The totals row is added with every field empty, so its missing Cikl marks it for
			// currentRow. Money gets the sum, which is null when nothing matches and then shows
			// the column's zero NullText. The count is shown through the date column's NullText,
			// which this empty row displays.
			ds_operations.Tables[0].Rows.Add(new object[] {})["Money"]=sum.Rows[0]["Money"];
			operationsDataGridTableStyle.GridColumnStyles["MyDate"].NullText=sum.Rows[0]["MyDate"].ToString();
			Cursor.Current=Cursors.Default;
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			if (exFilter.ShowDialog()!=DialogResult.OK)
				return;
			flt="";
			fltValues.Clear();
			if (exFilter.fromCheckBox.Checked==true)
				addCondition("datediff(day,"+type+".MyDate,@from)<=0","@from",exFilter.dateFrom.Value.Date);
			if (exFilter.toCheckBox.Checked==true)
				addCondition("datediff(day,"+type+".MyDate,@to)>=0","@to",exFilter.dateTo.Value.Date);
			if (exFilter.accCheckBox.Checked==true)
				addCondition("accounts.cikl=@acc","@acc",exFilter.accListComboBox.SelectedValue);
			if (exFilter.catCheckBox.Checked==true)
				addCondition("Category.cikl=@cat","@cat",exFilter.catListComboBox.SelectedValue);
			// The subcategory is matched by name, so a name picked without a category selects it
			// in every category that has it.
			if (exFilter.subCheckBox.Checked==true)
				addCondition("SubCategory.SubCategory=@sub","@sub",exFilter.subListComboBox.SelectedValue);
			applyFilter();
		}

		/// <summary>
		/// A checked box whose list has no selection adds nothing, so that part is simply not
		/// filtered.
		/// </summary>
		private void addCondition(string condition, string name, object value)
		{
			if (value==null)
				return;
			flt=flt+(flt==""?"":" and ")+condition;
			fltValues[name]=value;
		}

		/// <summary>
		/// Writes the dialog's operation: a new row when dr is null, else the change of dr; then
		/// refreshes the balances of the old (if it differs) and the new account, date and currency.
		/// </summary>
		private void save(AddExpenses f, DataRow dr)
		{
			SqlCeCommand cmd=mainForm.cn.CreateCommand();
			if (dr==null)
				cmd.CommandText="insert into "+type+" (Account,MyDate,SubCategory,Quantity,Unit,Note,NumCurrency,Money,Rate)"+
					" values (@acc,@date,@sub,@quantity,@unit,@note,@cur,@money,@rate)";
			else
			{
				// A row with pkCikl is listed in ModifiedItems before the update; any error from
				// that insert is ignored and the update still runs.
				if (dr["pkCikl"]!=System.DBNull.Value)
				{
					try
					{
						mainForm.ExecSQL("insert into ModifiedItems (TableName,pkCikl) values ('"+type+"',"+dr["pkCikl"]+")");
					}
					catch
					{
					}
				}
				cmd.CommandText="update "+type+" set Account=@acc,MyDate=@date,SubCategory=@sub,Quantity=@quantity,Unit=@unit,Note=@note,"+
					"NumCurrency=@cur,Money=@money,Rate=@rate where cikl=@cikl";
				cmd.Parameters.AddWithValue("@cikl",dr["Cikl"]);
			}
			string acc=f.account.SelectedValue.ToString();
			string cur=f.currency.SelectedValue.ToString();
			cmd.Parameters.AddWithValue("@acc",Convert.ToInt32(acc));
			cmd.Parameters.AddWithValue("@date",f.mydate.Value.Date);
			cmd.Parameters.AddWithValue("@sub",f.subcategory.SelectedValue);
			cmd.Parameters.AddWithValue("@quantity",double.Parse(f.quantity.Text));
			cmd.Parameters.AddWithValue("@unit",f.unit.SelectedValue==null?System.DBNull.Value:f.unit.SelectedValue);
			cmd.Parameters.AddWithValue("@note",f.note.Text);
			cmd.Parameters.AddWithValue("@cur",Convert.ToInt32(cur));
			cmd.Parameters.AddWithValue("@money",f.sum());
			// A rate is stored only for a currency other than the default one; otherwise the field
			// is null.
			cmd.Parameters.AddWithValue("@rate",cur==mainForm.defaultCurrency?(object)System.DBNull.Value:double.Parse(f.rate.Text));
			cmd.ExecuteNonQuery();
			cmd.Dispose();
			// When the account, currency or date changed, the balances for the old account,
			// currency and date are refreshed as well as the new ones; dates are passed month
			// first.
			if (dr!=null && (dr["acikl"].ToString()!=acc || dr["Numcurrency"].ToString()!=cur || Convert.ToDateTime(dr["mydate"]).Date!=f.mydate.Value.Date))
			{
				mainForm.refreshAccounts(dr["acikl"].ToString(),dr["Numcurrency"].ToString());
				mainForm.refreshAccountsDetail(dr["acikl"].ToString(),Convert.ToDateTime(dr["mydate"]).ToString("MM.dd.yyyy"),dr["Numcurrency"].ToString());
			}
			mainForm.refreshAccounts(acc,cur);
			mainForm.refreshAccountsDetail(acc,f.mydate.Value.ToString("MM.dd.yyyy"),cur);
		}

		private void addCatButton_Click(object sender, System.EventArgs e)
		{
			DialogResult result;
			AddExpenses f=new AddExpenses(mainForm,type);
			// Yes is "save and add another": account, date and currency stay for the next entry
			while (true)
			{
				f.currency_SelectedValueChanged(null,EventArgs.Empty);
				result=f.ShowDialog();
				// Cancel leaves without saving, OK saves and ends the loop, and Yes saves and
				// clears the item fields for the next entry.
				if (result==DialogResult.Cancel)
					break;
				save(f,null);
				if (result!=DialogResult.Yes)
					break;
				f.subcategory.Focus();
				f.money.Text="";
				f.note.Text="";
				f.discount.Text=0.ToString("0.00");
				// set twice: the first moves the bound list to its first row, the second unselects it
				f.subcategory.SelectedValue=System.DBNull.Value;
				f.subcategory.SelectedValue=System.DBNull.Value;
				f.unit.SelectedValue=System.DBNull.Value;
				f.quantity.Text=1.0.ToString("0.00");
				f.checkBox1.Checked=false;
				f.checkBox1_CheckStateChanged(null,EventArgs.Empty);
			}
			// After the loop the list is reloaded once, in the currency of the last entry, and
			// then the dialog is disposed.
			showCurrency(f);
			f.Dispose();
		}

		/// <summary>
		/// Shows the list in the currency of the last entry and reloads it.
		/// </summary>
		private void showCurrency(AddExpenses f)
		{
			// saveColumns comes first because refreshData reloads the stored layout.
			mainForm.saveColumns(operationsDataGrid);
			refreshData();
			// When the dialog's currency differs from the one shown, the combo is switched and its
			// handler reloads the list a second time in that currency.
			if (f.currency.SelectedValue!=null && f.currency.SelectedValue.ToString()!=mainForm.selectedCurrency)
			{
				selcurrency.SelectedValue=f.currency.SelectedValue;
				selcurrency_SelectedValueChanged(null,EventArgs.Empty);
			}
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			this.DialogResult=DialogResult.OK;
		}

		private DataRow currentRow()
		{
			if (operationsDataGrid.CurrentRowIndex<0)
				return null;
			DataRow dr=((DataRowView)((CurrencyManager)operationsDataGrid.BindingContext[ds_operations.Tables[0]]).Current).Row;
			// the totals row has no Cikl
			return dr["Cikl"].ToString()==""?null:dr;
		}

		private void changeCatButton_Click(object sender, System.EventArgs e)
		{
			DataRow dr=currentRow();
			if (dr==null)
				return;

			AddExpenses f=new AddExpenses(mainForm,type);
			f.account.SelectedValue=dr["acikl"];
			f.mydate.Value=Convert.ToDateTime(dr["mydate"]);
			f.currency.SelectedValue=dr["Numcurrency"];
			f.category.SelectedValue=dr["ccikl"];
			// The subcategory list is filled for the row's category before the row's subcategory
			// is selected in it.
			f.category_SelectedValueChanged(null,EventArgs.Empty);
			f.subcategory.SelectedValue=dr["scikl"];
			f.quantity.Text=Convert.ToDouble(dr["quantity"]).ToString("0.00");
			f.money.Text=Convert.ToDouble(dr["money"]).ToString("0.00");
			f.note.Text=dr["note"].ToString();
			f.currency_SelectedValueChanged(null,EventArgs.Empty);
			f.unit.SelectedValue=dr["ucikl"];

			DialogResult res=f.ShowDialog();
			// Yes saves the change and then goes into the add loop, which reloads the list itself;
			// OK saves and reloads here.
			if (res!=DialogResult.Cancel)
			{
				save(f,dr);
				if (res==DialogResult.Yes)
				{
					mainForm.saveColumns(operationsDataGrid);
					f.Dispose();
					addCatButton_Click(null,EventArgs.Empty);
					return;
				}
				showCurrency(f);
			}
			f.Dispose();
		}

		private void operationsDataGrid_DoubleClick(object sender, System.EventArgs e)
		{
			changeCatButton_Click(null,EventArgs.Empty);
		}

		private void delCatButton_Click(object sender, System.EventArgs e)
		{
			DataRow dr=currentRow();
			if (dr==null)
				return;
			if (MessageBox.Show(string.Format(Properties.Resources.DelWarningExpenses,Convert.ToDateTime(dr["MyDate"]).ToString("dd.MM.yyyy"),dr["Category"].ToString(),dr["Subcategory"].ToString()),Properties.Resources.MainFormCaption,MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button2)!=DialogResult.Yes)
				return;

			// The DeletedItems insert reads pkCikl from the row, so it has to run before the
			// delete; a row without pkCikl adds nothing there.
			SqlCeCommand cmd=mainForm.cn.CreateCommand();
			cmd.Parameters.AddWithValue("@cikl",dr["Cikl"]);
			cmd.CommandText="insert into DeletedItems (TableName,pkCikl) select '"+type+"' as TableName,pkCikl from "+type+" where not pkCikl is null and Cikl=@cikl";
			cmd.ExecuteNonQuery();
			cmd.CommandText="delete from "+type+" where cikl=@cikl";
			cmd.ExecuteNonQuery();
			cmd.Dispose();
			// Balances are refreshed for the deleted row's account, currency and date, and then
			// the list is reloaded.
			mainForm.refreshAccounts(dr["acikl"].ToString(),dr["Numcurrency"].ToString());
			mainForm.refreshAccountsDetail(dr["acikl"].ToString(),Convert.ToDateTime(dr["mydate"]).ToString("MM.dd.yyyy"),dr["Numcurrency"].ToString());
			mainForm.cn.Close();
			mainForm.cn.Open();
			mainForm.saveColumns(operationsDataGrid);
			refreshData();
		}

		/// <summary>
		/// Keeps the current row highlighted when the grid loses focus.
		/// </summary>
		private void operationsDataGrid_LostFocus(object sender, System.EventArgs e)
		{
			if (operationsDataGrid.CurrentRowIndex>=0)
				operationsDataGrid.Select(operationsDataGrid.CurrentRowIndex);
		}

		/// <summary>
		/// Stores the choice on MainForm, where setParameters and the money column format read it,
		/// and reloads the list; a null value is ignored.
		/// </summary>
		private void selcurrency_SelectedValueChanged(object sender, System.EventArgs e)
		{
			if (this.selcurrency.SelectedValue!=null)
			{
				mainForm.selectedCurrency=this.selcurrency.SelectedValue.ToString();
				mainForm.selectedCurrencyShortName=mainForm.SelectSQL("select NameShort from currency where cikl="+mainForm.selectedCurrency).ToString();
				mainForm.saveColumns(operationsDataGrid);
				refreshData();
			}
		}

		private void Expenses_Activated(object sender, System.EventArgs e)
		{
			// The currency chooser is shown only when more than one currency exists.
			panel1.Visible=(mainForm.ds_currency.Tables[0].Rows.Count>1);
		}

		/// <summary>
		/// The column layout is saved on every dispose, before the components are released.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			mainForm.saveColumns(operationsDataGrid);
			if (disposing)
			{
				if (components!=null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Expenses));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.operationsDataGridTableStyle = new System.Windows.Forms.DataGridTableStyle();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.selcurrency = new System.Windows.Forms.ComboBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.operationsDataGrid = new SizableColumnHeaderDataGrid();
			this.panel3 = new System.Windows.Forms.Panel();
			this.delCatButton = new GradientFilledButton();
			this.changeCatButton = new GradientFilledButton();
			this.addCatButton = new GradientFilledButton();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.operationsDataGrid)).BeginInit();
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
			this.panel2.Controls.Add(this.operationsDataGrid);
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// operationsDataGrid
			// 
			this.operationsDataGrid.BackgroundColor = System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(128)));
			resources.ApplyResources(this.operationsDataGrid, "operationsDataGrid");
			this.operationsDataGrid.Name = "operationsDataGrid";
			this.operationsDataGrid.RowHeadersVisible = false;
			this.operationsDataGrid.LostFocus += new System.EventHandler(this.operationsDataGrid_LostFocus);
			this.operationsDataGrid.DoubleClick += new System.EventHandler(this.operationsDataGrid_DoubleClick);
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
			// Expenses
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.panel1);
			this.Menu = this.mainMenu1;
			this.Name = "Expenses";
			this.Activated += new System.EventHandler(this.Expenses_Activated);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.operationsDataGrid)).EndInit();
			this.panel3.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
