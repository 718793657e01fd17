/*
 * Shows the current user's transfers between accounts in a grid with one amount column per
 * currency, and lets the user filter, add, edit and delete them. refreshData builds the column
 * styles and two SQL templates from the currency table held by mainForm, fills ds_transfer through
 * da_transfer, and hands a totals query to mainForm.addRezRow. The filter condition flt is shared
 * by the constructor, the filter menu, refreshData and applyFilter, and is put into the {0} slot
 * of query and sumList. Because of this, refreshData must run before applyFilter. Every change is
 * written through mainForm, then balances are recomputed for the affected accounts and the grid is
 * reloaded.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlServerCe;

namespace Homebuh
{
	public class Transfer : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.DataGridTableStyle transferDataGridTableStyle;
		private System.Windows.Forms.Panel panel1;
		private GradientFilledButton delCatButton;
		private GradientFilledButton changeCatButton;
		private GradientFilledButton addCatButton;
		private System.Windows.Forms.Panel panel2;
		private Homebuh.SizableColumnHeaderDataGrid transferDataGrid;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The grid's column layout is passed to mainForm.saveColumns on every call, whatever the
		/// value of disposing, before components and the base form are released.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
				mainForm.saveColumns(transferDataGrid);
			if( disposing )
			{
				if (components != null) 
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
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Transfer));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.transferDataGridTableStyle = new System.Windows.Forms.DataGridTableStyle();
			this.panel1 = new System.Windows.Forms.Panel();
			this.delCatButton = new GradientFilledButton();
			this.changeCatButton = new GradientFilledButton();
			this.addCatButton = new GradientFilledButton();
			this.panel2 = new System.Windows.Forms.Panel();
			this.transferDataGrid = new SizableColumnHeaderDataGrid();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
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
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click_1);
			// 
			// menuItem2
			// 
			resources.ApplyResources(this.menuItem2, "menuItem2");
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click_1);
			// 
			// transferDataGridTableStyle
			// 
			this.transferDataGridTableStyle.MappingName = "AccountTransfer";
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
			this.panel2.Controls.Add(this.transferDataGrid);
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// transferDataGrid
			// 
			this.transferDataGrid.BackgroundColor = System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(128)));
			resources.ApplyResources(this.transferDataGrid, "transferDataGrid");
			this.transferDataGrid.Name = "transferDataGrid";
			this.transferDataGrid.RowHeadersVisible = false;
			this.transferDataGrid.LostFocus += new System.EventHandler(this.transferDataGrid_LostFocus);
			// 
			// Transfer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Menu = this.mainMenu1;
			this.Name = "Transfer";
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// The command text starts empty and is replaced before every Fill. The single table it
		/// fills is named "AccountTransfer", which is the MappingName of
		/// transferDataGridTableStyle.
		/// </summary>
		public System.Data.SqlServerCe.SqlCeDataAdapter da_transfer;
		public System.Data.DataSet ds_transfer;
		/// <summary>
		/// While refreshData builds it, this holds the per-currency sum expressions. Afterwards it
		/// holds the whole totals query with a {0} slot.
		/// </summary>
		string sumList;
		/// <summary>
		/// A SQL condition with no leading "and"; an empty string means no filter.
		/// </summary>
		string flt;
		/// <summary>
		/// The select template; " and " plus flt replaces {0} when a filter is set.
		/// </summary>
		string query;

		MainForm mainForm;
   TransferFilter tFilter;
		public Transfer(MainForm aForm)
		{
			mainForm=aForm;
			InitializeComponent();
			// The select text is blank here and is only set in refreshData and applyFilter.
			da_transfer = new SqlCeDataAdapter("",mainForm.cn);;
			ds_transfer= new DataSet();
   transferDataGrid.TableStyles.Add(transferDataGridTableStyle);
   flt="";
   tFilter=new TransferFilter(mainForm);
			// When lastmonth is set, the filter dialog is preset to start on the first day of the
			// current month, and the matching condition is built so the first load is already
			// filtered. datediff(day, MyDate, from) <= 0 keeps rows dated on or after that day.
			if (mainForm.lastmonth) 
			{
				tFilter.fromCheckBox.Checked=true;
				tFilter.dateFrom.Value=new DateTime(DateTime.Today.Year,DateTime.Today.Month,1);
				tFilter.dateFrom.Enabled=true;
				flt="datediff(day,accounttransfer.MyDate,'"+tFilter.dateFrom.Value.ToString("MM.dd.yyyy")+"')<=0";
			}
   refreshData();
			transferDataGrid.ContextMenu=mainForm.columsOrderMenu;
		}

  /// <summary>
  /// Null, DBNull or non-convertible cells count as 0 and are drawn gray, so empty currency cells
  /// shown as "0.00" are gray too. Negative amounts are red and positive ones black.
  /// </summary>
  void MoneyColumnPaint(object sender, ColoredTextBoxColumn.NeedBackgroundEventArgs e)
  {
					double MyValue=0;
					if (e.CellData != null && e.CellData != System.DBNull.Value && e.CellData is IConvertible)
						MyValue=Convert.ToDouble(e.CellData);
					if (MyValue==0) 
						e.ForeBrush=new SolidBrush(Color.Gray);
					else if (MyValue<0) 
						e.ForeBrush=new SolidBrush(Color.Red);
						else 
						e.ForeBrush=new SolidBrush(Color.Black);
  }

		/// <summary>
		/// Column styles are rebuilt on every call because the set of currency columns comes from
		/// mainForm.ds_currency.
		/// </summary>
		void refreshData()
		{
			Cursor.Current = Cursors.WaitCursor;
	  DataView dataView1 = new DataView(mainForm.ds_currency.Tables[0]);
			transferDataGridTableStyle.GridColumnStyles.Clear();
			ColoredTextBoxColumn MyTextColumn = new ColoredTextBoxColumn();
			MyTextColumn.MappingName="MyDate";
			MyTextColumn.Format=System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
			MyTextColumn.Width=50;
			MyTextColumn.HeaderText=Homebuh.Properties.Resources.Date;
			transferDataGridTableStyle.GridColumnStyles.Add( MyTextColumn );

			MyTextColumn = new ColoredTextBoxColumn();
			MyTextColumn.MappingName="AccountOut";
			MyTextColumn.Width=100;
			MyTextColumn.NullText="";
			MyTextColumn.HeaderText=Homebuh.Properties.Resources.fromAcc;
			transferDataGridTableStyle.GridColumnStyles.Add( MyTextColumn );

			MyTextColumn = new ColoredTextBoxColumn();
			MyTextColumn.MappingName="AccountIn";
			MyTextColumn.Width=100;
			MyTextColumn.NullText="";
			MyTextColumn.HeaderText=Homebuh.Properties.Resources.toAcc;
			transferDataGridTableStyle.GridColumnStyles.Add( MyTextColumn );

			sumList="";
			string columns="";
			string tables="";
			string innerJoins="";
			// For a currency with Cikl n, this adds alias an limited to numcurrency=n and a column
			// moneyN, so each transfer shows its amount only under its own currency. For
			// currencies 1 and 2 the FROM becomes "accounttransfer a1 right join accounttransfer
			// a2 right join accounttransfer on …a2… on …a1…". The ON clauses are prepended so they
			// close the nested right joins in reverse order.
			foreach (DataRowView drv in dataView1)
			{
				columns=columns+",a"+drv["Cikl"].ToString()+".mymoney as money"+drv["Cikl"].ToString();
				tables=tables+" accounttransfer a"+drv["Cikl"].ToString()+" right join ";
				innerJoins=" on accounttransfer.cikl=a"+drv["Cikl"].ToString()+".cikl and a"+drv["Cikl"].ToString()+".numcurrency="+drv["Cikl"].ToString()+innerJoins;
				MyTextColumn = new ColoredTextBoxColumn();
				MyTextColumn.MappingName="money"+drv["Cikl"].ToString();
				sumList=sumList+",sum(a"+drv["Cikl"].ToString()+".mymoney) as money"+drv["Cikl"].ToString();
				MyTextColumn.Width=60;
				// The currency short name is quoted as a literal in the format, for example "0.00
				// 'X'". When curdescr is off, the quotes are left empty.
				MyTextColumn.Format="0.00 '"+(mainForm.curdescr?drv["NameShort"].ToString():"")+"'";
				MyTextColumn.NullText="0.00 "+(mainForm.curdescr?drv["NameShort"].ToString():"");
				MyTextColumn.NeedBackground+=new ColoredTextBoxColumn.NeedBackgroundEventHandler(MoneyColumnPaint);
				// The two-line header is why ColumnHeaderHeight is set to 33 below.
				MyTextColumn.HeaderText=Homebuh.Properties.Resources.Sum+"\n"+drv["NameFull"].ToString();
				transferDataGridTableStyle.GridColumnStyles.Add( MyTextColumn );
			}

			MyTextColumn = new ColoredTextBoxColumn();
			MyTextColumn.MappingName="Note";
			MyTextColumn.Width=100;
			MyTextColumn.NullText="";
			MyTextColumn.HeaderText=Homebuh.Properties.Resources.NoteDesc;
			transferDataGridTableStyle.GridColumnStyles.Add( MyTextColumn );

			// Remembered so the same row position can be selected again after the reload.
			int currentIndex=transferDataGrid.CurrentRowIndex;
			ds_transfer.Clear();
			query="select accounttransfer.cikl,ac1.account AccountIn,ac1.cikl as incikl,ac2.account AccountOut,ac2.cikl as outcikl,accounttransfer.mydate,accounttransfer.pkcikl,accounttransfer.NumCurrency,accounttransfer.mymoney,accounttransfer.note"+columns+
	  			" from accounts ac1,accounts ac2, "+								
				tables+" accounttransfer "+innerJoins+
				" where ac1.cikl=accounttransfer.AccountIn and ac2.cikl=accounttransfer.AccountOut and ac1.name="+mainForm.currentUser+" and ac2.name="+mainForm.currentUser+
				" {0} "+
				" order by accounttransfer.mydate desc";
			da_transfer.SelectCommand.CommandText=string.Format(query,flt!=""?" and "+flt:"");
			// count(*) is aliased MyDate so the row count appears in the date column of the totals
			// row. The sums follow the same column names as the grid.
			sumList="select count(*) as MyDate"+sumList+
				" from accounts ac1,accounts ac2,"+								
				tables+" accounttransfer "+innerJoins+
				" where ac1.cikl=accounttransfer.AccountIn and ac2.cikl=accounttransfer.AccountOut and ac1.name="+mainForm.currentUser+
				" {0} ";
			// When top100 is set, Fill starts at record 0 and loads at most 100 rows, newest first
			// because of the order by.
			if (mainForm.top100)
				da_transfer.Fill(ds_transfer,0,100,"AccountTransfer");
			else
				da_transfer.Fill(ds_transfer,"AccountTransfer");
   transferDataGrid.ColumnHeaderHeight=33;
			transferDataGrid.DataSource = ds_transfer.Tables[0];
			mainForm.addRezRow(transferDataGrid,ds_transfer.Tables[0],"MyDate",string.Format(sumList,(flt!=""?" and "+flt:"")));

			// Does nothing when flt is empty.
			applyFilter();

			// The old index is clamped to the new row count. For example, if row 5 was selected
			// and 3 rows remain, row 2 is selected; an empty table gives -1 and nothing is
			// selected.
			if (currentIndex>=ds_transfer.Tables[0].Rows.Count) currentIndex=ds_transfer.Tables[0].Rows.Count-1;
			if (currentIndex>=0) transferDataGrid.CurrentRowIndex=currentIndex; 
			if (transferDataGrid.CurrentRowIndex>=0) transferDataGrid.Select(transferDataGrid.CurrentRowIndex);
			// Saved widths are reapplied after the column styles have been recreated.
			mainForm.loadColumns(transferDataGrid);
			Cursor.Current = Cursors.Default;
		}

		private void menuItem2_Click_1(object sender, System.EventArgs e)
		{
			// Setting DialogResult closes the modal form.
			this.DialogResult=DialogResult.OK;
		}

		private void menuItem1_Click_1(object sender, System.EventArgs e)
		{
			if (tFilter.ShowDialog() == DialogResult.OK) 
			{
				// If no box is checked, the filter is cleared and everything is reloaded,
				// including the columns.
				if (tFilter.toCheckBox.Checked || tFilter.fromCheckBox.Checked || tFilter.accOutCheckBox.Checked || tFilter.accInCheckBox.Checked)
				{
					flt="";
					// With both dates checked the range includes both ends: from-date <= MyDate <=
					// to-date.
					if (tFilter.fromCheckBox.Checked&&tFilter.toCheckBox.Checked) {
						flt="(datediff(day,accounttransfer.MyDate,'"+tFilter.dateFrom.Value.ToString("MM.dd.yyyy")+"')<=0 and datediff(day,accounttransfer.MyDate,'"+tFilter.dateTo.Value.ToString("MM.dd.yyyy")+"')>=0)";
					} else if (tFilter.fromCheckBox.Checked) {
						flt="datediff(day,accounttransfer.MyDate,'"+tFilter.dateFrom.Value.ToString("MM.dd.yyyy")+"')<=0";
					}else if (tFilter.toCheckBox.Checked) {
						flt="datediff(day,accounttransfer.MyDate,'"+tFilter.dateTo.Value.ToString("MM.dd.yyyy")+"')>=0";
					} 
					// ac2 is the outgoing account and ac1 the incoming one in query and sumList.
					if (tFilter.accOutCheckBox.Checked) flt+=(flt==""?"":" and ")+"ac2.cikl="+tFilter.accOutListComboBox.SelectedValue.ToString();
					if (tFilter.accInCheckBox.Checked) flt+=(flt==""?"":" and ")+"ac1.cikl="+tFilter.accInListComboBox.SelectedValue.ToString();
					// Only the data is re-queried here; the column styles built by refreshData
					// stay as they are.
					applyFilter();
				} else 
				{
					flt="";
					refreshData();
				}
			}

		}

		/// <summary>
		/// Relies on the query and sumList templates left by the last refreshData.
		/// </summary>
		void applyFilter() 
		{
			if (flt!="") {
				ds_transfer.Clear();
				da_transfer.SelectCommand.CommandText=string.Format(query,flt!=""?" and "+flt:"");
				Cursor.Current = Cursors.WaitCursor;
				if (mainForm.top100)
					da_transfer.Fill(ds_transfer,0,100,"AccountTransfer");
				else
					da_transfer.Fill(ds_transfer,"AccountTransfer");
				mainForm.addRezRow(transferDataGrid,ds_transfer.Tables[0],"MyDate",string.Format(sumList,(flt!=""?" and "+flt:"")));
				Cursor.Current = Cursors.Default;
			}
		}

		private void transferDataGrid_LostFocus(object sender, System.EventArgs e)
		{
			// Reselects the current row so it stays highlighted after the grid loses focus.
			if (transferDataGrid.CurrentRowIndex>=0) transferDataGrid.Select(transferDataGrid.CurrentRowIndex);
		}

		private void addCatButton_Click(object sender, System.EventArgs e)
		{
			AddTransfer fm=new AddTransfer(mainForm);
			if (fm.ShowDialog()==DialogResult.OK)
			{
				// The date is sent as MM.dd.yyyy text. The amount is parsed with the current
				// culture, which throws on text that is not a number, and is then written with
				// MyCultureInfo. The note goes through fixStr.
				mainForm.InsertValues("AccountTransfer","mydate,accountin,accountout,numcurrency,mymoney,note",
					"'"+fm.mydate.Value.ToString("MM.dd.yyyy")+"',"+
					fm.accountin.SelectedValue.ToString()+","+
					fm.accountout.SelectedValue.ToString()+","+
					fm.currency.SelectedValue.ToString()+","+
					double.Parse(fm.money.Text).ToString(mainForm.MyCultureInfo)+",'"+
					mainForm.fixStr(fm.note.Text)+"'");
				// Balances for both accounts in the chosen currency and their detail from the
				// transfer date are recomputed before the reload.
				mainForm.refreshAccounts(fm.accountin.SelectedValue.ToString(),fm.currency.SelectedValue.ToString());
				mainForm.refreshAccounts(fm.accountout.SelectedValue.ToString(),fm.currency.SelectedValue.ToString());
				mainForm.refreshAccountsDetail(fm.accountin.SelectedValue.ToString(),fm.mydate.Value.ToString("MM.dd.yyyy"),fm.currency.SelectedValue.ToString());
				mainForm.refreshAccountsDetail(fm.accountout.SelectedValue.ToString(),fm.mydate.Value.ToString("MM.dd.yyyy"),fm.currency.SelectedValue.ToString());
				// The layout is saved before refreshData, because refreshData rebuilds the styles
				// and then reloads the saved layout.
				mainForm.saveColumns(transferDataGrid);
				refreshData();
			}
		}

		private void changeCatButton_Click(object sender, System.EventArgs e)
		{
			if (transferDataGrid.CurrentRowIndex<0) return;
			CurrencyManager MyBindingManagerBase=transferDataGrid.BindingContext[ds_transfer.Tables[0]] as CurrencyManager;
			DataRowView rowView=MyBindingManagerBase.Current as DataRowView;
			DataRow row = rowView.Row;

			// Rows with an empty Cikl are not edited.
			if (row["Cikl"].ToString()=="") return;

			AddTransfer fm=new AddTransfer(mainForm);
			fm.currency.SelectedValue=row["NumCurrency"];
			fm.mydate.Value=Convert.ToDateTime(row["mydate"]);
			fm.accountin.SelectedValue=row["incikl"];
			fm.accountout.SelectedValue=row["outcikl"];
			fm.money.Text=Convert.ToDouble(row["mymoney"]).ToString("0.00");
			fm.note.Text=row["note"].ToString();
			if (fm.ShowDialog()==DialogResult.OK)
			{
				// Only rows that have a pkCikl are recorded in ModifiedItems; any error from that
				// insert is ignored.
				if (row["pkCikl"]!=System.DBNull.Value) 
				{
					try
					{
						mainForm.ExecSQL("insert into ModifiedItems (TableName,pkCikl) values ('AccountTransfer',"+row["pkCikl"]+")");
					} catch {}
				}
				mainForm.ExecSQL("update AccountTransfer set Accountin="+fm.accountin.SelectedValue.ToString()+",AccountOut="+fm.accountout.SelectedValue.ToString()+",MyDate='"+fm.mydate.Value.ToString("MM.dd.yyyy")+"',NumCurrency="+fm.currency.SelectedValue.ToString()+",mymoney="+double.Parse(fm.money.Text).ToString(mainForm.MyCultureInfo)+
					",note='"+mainForm.fixStr(fm.note.Text)+"'"+
					" where cikl="+row["Cikl"]);
				// If the accounts, currency or date changed, the old accounts are also recomputed
				// with the old currency and date, using the values still held in row.
				if (fm.accountin.SelectedValue.ToString()!=row["incikl"].ToString()||
					row["outcikl"].ToString()!=fm.accountout.SelectedValue.ToString()||
					row["NumCurrency"].ToString()!=fm.currency.SelectedValue.ToString()||
					Convert.ToDateTime(row["mydate"]).ToString("MM.dd.yyyy")!=fm.mydate.Value.ToString("MM.dd.yyyy"))
				{
					mainForm.refreshAccounts(row["incikl"].ToString(),row["NumCurrency"].ToString());
					mainForm.refreshAccounts(row["outcikl"].ToString(),row["NumCurrency"].ToString());
					mainForm.refreshAccountsDetail(row["incikl"].ToString(),Convert.ToDateTime(row["mydate"]).ToString("MM.dd.yyyy"),row["NumCurrency"].ToString());
					mainForm.refreshAccountsDetail(row["outcikl"].ToString(),Convert.ToDateTime(row["mydate"]).ToString("MM.dd.yyyy"),row["NumCurrency"].ToString());
				}
				// The accounts as they stand after the edit are always recomputed.
				mainForm.refreshAccounts(fm.accountin.SelectedValue.ToString(),fm.currency.SelectedValue.ToString());
				mainForm.refreshAccounts(fm.accountout.SelectedValue.ToString(),fm.currency.SelectedValue.ToString());
				mainForm.refreshAccountsDetail(fm.accountin.SelectedValue.ToString(),fm.mydate.Value.ToString("MM.dd.yyyy"),fm.currency.SelectedValue.ToString());
				mainForm.refreshAccountsDetail(fm.accountout.SelectedValue.ToString(),fm.mydate.Value.ToString("MM.dd.yyyy"),fm.currency.SelectedValue.ToString());
				mainForm.saveColumns(transferDataGrid);
				refreshData();
			}
		}

		private void delCatButton_Click(object sender, System.EventArgs e)
		{
			CurrencyManager MyBindingManagerBase=transferDataGrid.BindingContext[ds_transfer.Tables[0]] as CurrencyManager;
			DataRowView rowView=MyBindingManagerBase.Current as DataRowView;
			DataRow row = rowView.Row;

			// Rows with an empty Cikl cannot be deleted.
			if (row["Cikl"].ToString()=="") return;

			if (MessageBox.Show(Homebuh.Properties.Resources.DelWarning, Homebuh.Properties.Resources.MainFormCaption,
				MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button2)!=DialogResult.Yes)
				return;
			// This check comes after the confirmation, so the user may be asked before nothing is
			// deleted.
			if (transferDataGrid.CurrentRowIndex<0) return;
			// The pkCikl is copied into DeletedItems before the delete, because this select reads
			// the row that the next statement removes. Rows with a null pkCikl are not recorded.
			mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'AccountTransfer' as TableName,pkCikl from AccountTransfer where not pkCikl is null and Cikl="+row["Cikl"]);
			mainForm.ExecSQL("delete from AccountTransfer where cikl="+row["Cikl"]);
			// The DataRow still holds the deleted transfer's values, so its accounts, currency and
			// date are used to recompute balances.
			mainForm.refreshAccounts(row["incikl"].ToString(),row["numcurrency"].ToString());
			mainForm.refreshAccounts(row["outcikl"].ToString(),row["numcurrency"].ToString());
			mainForm.refreshAccountsDetail(row["incikl"].ToString(),Convert.ToDateTime(row["mydate"]).ToString("MM.dd.yyyy"),row["numcurrency"].ToString());
			mainForm.refreshAccountsDetail(row["outcikl"].ToString(),Convert.ToDateTime(row["mydate"]).ToString("MM.dd.yyyy"),row["numcurrency"].ToString());
			// The shared connection is closed and reopened before the grid is reloaded.
			mainForm.cn.Close();
			mainForm.cn.Open();
				mainForm.saveColumns(transferDataGrid);
			refreshData();
		}

 
	}
}
