/*
 * Lists exchange rates for one currency at a time. The combo box offers every currency except
 * mainForm.defaultCurrency, and the grid shows the Rate rows for the chosen currency with the
 * newest date first. refreshData rebuilds the grid columns, refills ds_rate, restores the row
 * position and reapplies saved column widths through mainForm.loadColumns. Each action that
 * reloads the grid calls mainForm.saveColumns first so that widths survive the rebuild. Adding and
 * editing go through AddRate. Deleting first copies the rows' pkCikl values into DeletedItems and
 * then removes the Rate rows with the selected date.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data; 

namespace Homebuh
{
	public class Rate : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Gets its columns from rateDataGridTableStyle, which applies only while its MappingName
		/// matches the bound table's name "Rate".
		/// </summary>
		private SizableColumnHeaderDataGrid rateDataGrid;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.DataGridTableStyle rateDataGridTableStyle;
		private System.Windows.Forms.MenuItem menuItem2;
		/// <summary>
		/// Created with empty command text; refreshData sets the query and parameter before every
		/// fill.
		/// </summary>
		public System.Data.SqlServerCe.SqlCeDataAdapter da_rate;
		public System.Data.DataSet ds_rate;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox selcurrency;
		public System.Data.DataSet ds_currency;
		public System.Data.SqlServerCe.SqlCeDataAdapter da_currency;
		private System.Windows.Forms.Panel panel2;
		private GradientFilledButton delCatButton;
		private GradientFilledButton changeCatButton;
		private GradientFilledButton addCatButton;
		private MainForm mainForm;
			
		/// <summary>
		/// The column layout is saved before disposal so widths persist to the next opening.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			mainForm.saveColumns(rateDataGrid);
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Rate));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.rateDataGridTableStyle = new System.Windows.Forms.DataGridTableStyle();
			this.rateDataGrid = new SizableColumnHeaderDataGrid();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.selcurrency = new System.Windows.Forms.ComboBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.delCatButton = new GradientFilledButton();
			this.changeCatButton = new GradientFilledButton();
			this.addCatButton = new GradientFilledButton();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem2);
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			// 
			// menuItem2
			// 
			resources.ApplyResources(this.menuItem2, "menuItem2");
			// 
			// menuItem1
			// 
			resources.ApplyResources(this.menuItem1, "menuItem1");
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click_1);
			// 
			// rateDataGrid
			// 
			this.rateDataGrid.BackgroundColor = System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(128)));
			resources.ApplyResources(this.rateDataGrid, "rateDataGrid");
			this.rateDataGrid.Name = "rateDataGrid";
			this.rateDataGrid.RowHeadersVisible = false;
			this.rateDataGrid.LostFocus += new System.EventHandler(this.rateDataGrid_LostFocus);
			this.rateDataGrid.DoubleClick += new System.EventHandler(this.rateDataGrid_DoubleClick);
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
			this.panel2.Controls.Add(this.delCatButton);
			this.panel2.Controls.Add(this.changeCatButton);
			this.panel2.Controls.Add(this.addCatButton);
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// delCatButton
			// 

            resources.ApplyResources(this.delCatButton, "delCatButton");
			this.delCatButton.Name = "delCatButton";
			this.delCatButton.Click += new System.EventHandler(this.menuItem5_Click);
			// 
			// changeCatButton
			// 
            resources.ApplyResources(this.changeCatButton, "changeCatButton");
			this.changeCatButton.Name = "changeCatButton";
			this.changeCatButton.Click += new System.EventHandler(this.menuItem4_Click_1);
			// 
			// addCatButton
			// 
            resources.ApplyResources(this.addCatButton, "addCatButton");
			this.addCatButton.Name = "addCatButton";
			this.addCatButton.Click += new System.EventHandler(this.menuItem6_Click);
			// 
			// Rate
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.rateDataGrid);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Menu = this.mainMenu1;
			this.Name = "Rate";
			this.Activated += new System.EventHandler(this.Rate_Activated);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		public Rate(MainForm aForm)
		{
			mainForm = aForm;
			InitializeComponent();
		
			da_rate = new System.Data.SqlServerCe.SqlCeDataAdapter("", mainForm.cn);
			ds_rate = new System.Data.DataSet();
			rateDataGrid.TableStyles.Clear();
			rateDataGrid.TableStyles.Add(this.rateDataGridTableStyle);
			// Must equal the table name that refreshData passes to Fill, or the grid would fall
			// back to default columns.
			this.rateDataGridTableStyle.MappingName = "Rate";

			// The display and value members are set before DataSource so the binding uses them
			// from the start.
			this.selcurrency.DisplayMember = "NameFull";
			this.selcurrency.ValueMember = "Cikl";
			da_currency= new System.Data.SqlServerCe.SqlCeDataAdapter("select * from Currency where cikl<>"+mainForm.defaultCurrency +" order by NumCurrencyUser", mainForm.cn);
			ds_currency = new System.Data.DataSet();
			da_currency.Fill(ds_currency,"Currency");
			this.selcurrency.DataSource=ds_currency.Tables[0];
				
			refreshData();
			// Attached after the first refresh so that binding the list during construction
			// triggers no extra reloads.
			this.selcurrency.SelectedValueChanged+=new EventHandler(selcurrency_SelectedValueChanged_1);
		}

		/// <summary>
		/// Column styles are rebuilt on every call because the rate column's header carries the
		/// currently selected currency's name.
		/// </summary>
		private void refreshData()
		{
			this.rateDataGridTableStyle.GridColumnStyles.Clear();
			
			DataGridTextBoxColumn column;
			column = new DataGridTextBoxColumn();
			column.MappingName = "MyDate";
			column.Format=System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
			column.Width = 50;
			column.HeaderText= Properties.Resources.Date;
			this.rateDataGridTableStyle.GridColumnStyles.Add(column);
			
				column = new DataGridTextBoxColumn();
					column.MappingName = "Rate";
					column.Width = 60;
					column.NullText="";
					column.HeaderText=this.selcurrency.Text+"\n";
					this.rateDataGridTableStyle.GridColumnStyles.Add(column);
			// The row position is taken before the refill so it can be restored afterwards.
			int i = rateDataGrid.CurrentRowIndex;
			ds_rate.Clear();
			this.da_rate.SelectCommand.CommandText="select MyDate,Rate from rate where mycurrency=@mycurrency order by MyDate  desc";
			this.da_rate.SelectCommand.Parameters.Clear();
			this.da_rate.SelectCommand.Parameters.AddWithValue("@mycurrency", this.selcurrency.SelectedValue);
			this.da_rate.Fill(this.ds_rate,"Rate");
			rateDataGrid.DataSource=ds_rate.Tables[0];
			// The old position is clamped to the new row count: row 7 with 5 rows left becomes row
			// 4, and an empty table gives -1, which leaves the position alone.
			if (i>=this.ds_rate.Tables[0].Rows.Count)
				i=this.ds_rate.Tables[0].Rows.Count-1;
			if (i>=0)
				rateDataGrid.CurrentRowIndex=i;
			if (rateDataGrid.CurrentRowIndex>=0)
				rateDataGrid.Select(rateDataGrid.CurrentRowIndex);
			// Saved widths are applied last so they override the default widths of 50 and 60 set
			// above.
			mainForm.loadColumns(rateDataGrid);
		}

		private void menuItem1_Click_1(object sender, System.EventArgs e)
		{
			DialogResult=DialogResult.OK;
		}

		private void menuItem4_Click_1(object sender, System.EventArgs e)
		{
			if (rateDataGrid.CurrentRowIndex<0)
				return;
			// CurrencyManager.Current follows the grid's view, so the row read is the one shown as
			// current even after sorting.
			CurrencyManager cm = (CurrencyManager) rateDataGrid.BindingContext[ds_rate.Tables[0]];
			DataRowView dv = (DataRowView)cm.Current;
			DataRow row = dv.Row;
			AddRate addForm = new AddRate(mainForm,row["mydate"].ToString());
			if (addForm.ShowDialog()==DialogResult.OK)
			{
				mainForm.saveColumns(rateDataGrid);
				refreshData();
			}
		}

		private void rateDataGrid_DoubleClick(object sender, System.EventArgs e)
		{
			// Double-clicking edits the current row, the same as the change button.
			menuItem4_Click_1(null, System.EventArgs.Empty);
		}

		private void menuItem6_Click(object sender, System.EventArgs e)
		{
			
			// Passes an empty date string, whereas the edit path passes the current row's date.
			AddRate addForm = new AddRate(mainForm,"");
			if (addForm.ShowDialog()==DialogResult.OK)
			{
				mainForm.saveColumns(rateDataGrid);
				refreshData();
			}
		}

		private void menuItem5_Click(object sender, System.EventArgs e)
		{
			if (rateDataGrid.CurrentRowIndex<0)
				return;
			CurrencyManager cm = (CurrencyManager) rateDataGrid.BindingContext[ds_rate.Tables[0]];
			DataRowView dv = (DataRowView)cm.Current;
			DataRow row = dv.Row;
			if (row["mydate"].ToString()=="")
				return;
			// Button2 makes No the default answer.
			if (MessageBox.Show(
				Properties.Resources.DelWarning,
				Properties.Resources.MainFormCaption,
				System.Windows.Forms.MessageBoxButtons.YesNo,
				System.Windows.Forms.MessageBoxIcon.Question,
				MessageBoxDefaultButton.Button2
				) != DialogResult.Yes)
				return;
			if (rateDataGrid.CurrentRowIndex<0)
				return;
				// Copies the pkCikl values before the delete below, because the rows no longer
				// exist afterwards. Dates are written month first.
				mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'Rate' as TableName,pkCikl from Rate where not pkCikl is null and MyDate='"+((System.DateTime)row["mydate"]).ToString("MM.dd.yyyy")+"'");
			
			mainForm.ExecSQL("delete from Rate where mydate='"+((System.DateTime)row["mydate"]).ToString("MM.dd.yyyy")+"'");
			mainForm.saveColumns(rateDataGrid);
			refreshData();
		}

		private void delCatButton_Click(object sender, System.EventArgs e)
		{
		
		}

		private void changeCatButton_Click(object sender, System.EventArgs e)
		{
			
		}

		private void addCatButton_Click(object sender, System.EventArgs e)
		{
			
		}

		private void rateDataGrid_LostFocus(object sender, System.EventArgs e)
		{
			// Reselects the current row so its highlight stays visible after focus moves away.
			if (rateDataGrid.CurrentRowIndex>=0)
				rateDataGrid.Select(rateDataGrid.CurrentRowIndex);
		}

		private void selcurrency_SelectedValueChanged_1(object sender, System.EventArgs e)
		{
			// SelectedValue is null while the list is empty or being rebound, and a reload then
			// would have no currency to query.
			if (selcurrency.SelectedValue!=null)
			{
				mainForm.saveColumns(rateDataGrid);
				refreshData();
			}
		}

		private void Rate_Activated(object sender, System.EventArgs e)
		{
		
		}
	}
}
