/*
 * Shows the current user's currency exchange records in a grid and lets the user add, edit, delete
 * and filter them. Each currency gets one "out" column and one "in" column. refreshData rebuilds
 * the column styles and a union query from the currency table held by the main form. It fills
 * ds_exchange through da_exchange, hands the result to the main form's addRezRow2 and then
 * reapplies the stored filter text flt. The add, edit and delete handlers write through the main
 * form's SQL helpers and ask it to recompute the affected account, currency and date. They then
 * save the column layout and call refreshData.
 */
namespace Homebuh
{
	using System.ComponentModel;
	using System.Data;

	using System.Drawing;
	using System;
	using System.Windows.Forms;
	using System.Data.SqlServerCe;
	using System.Globalization;
	using Homebuh.Properties;

	public class Exchange : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem menuItem1;
        private SizableColumnHeaderDataGrid exchangeDataGrid;
        private System.Windows.Forms.DataGridTableStyle exchangeDataGridTableStyle;
        private System.Windows.Forms.Panel panel1;
        private GradientFilledButton delCatButton;
        private GradientFilledButton changeCatButton;
        private GradientFilledButton addCatButton;

		private MainForm mainForm;

		/// <summary>
		/// Created with empty command text in the constructor; refreshData replaces the select text
		/// with the generated union query on every call.
		/// </summary>
		public SqlCeDataAdapter da_exchange;
		public DataSet ds_exchange;
        /// <summary>
        /// Comma-separated names of all money columns, every "out" column first and then every "in"
        /// column. It is built in refreshData, and applyFilter reuses it, so refreshData must run
        /// first.
        /// </summary>
        private string sumList;
        /// <summary>
        /// DataView row filter expression; an empty string means no filter. The filter menu sets it
        /// and applyFilter reads it.
        /// </summary>
        string flt;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The grid's column layout is saved before the form is torn down, so loadColumns at
            // the end of refreshData can restore it next time.
            mainForm.saveColumns(exchangeDataGrid);
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose (disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Exchange));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.exchangeDataGridTableStyle = new System.Windows.Forms.DataGridTableStyle();
            this.exchangeDataGrid = new Homebuh.SizableColumnHeaderDataGrid();
            this.panel1 = new System.Windows.Forms.Panel();
            this.delCatButton = new Homebuh.GradientFilledButton();
            this.changeCatButton = new Homebuh.GradientFilledButton();
            this.addCatButton = new Homebuh.GradientFilledButton();
            this.panel1.SuspendLayout();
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
            this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
            // 
            // menuItem1
            // 
            resources.ApplyResources(this.menuItem1, "menuItem1");
            this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
            // 
            // exchangeDataGridTableStyle
            // 
            this.exchangeDataGridTableStyle.MappingName = "Exchange";
            // 
            // exchangeDataGrid
            // 
            this.exchangeDataGrid.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            resources.ApplyResources(this.exchangeDataGrid, "exchangeDataGrid");
            this.exchangeDataGrid.Name = "exchangeDataGrid";
            this.exchangeDataGrid.RowHeadersVisible = false;
            this.exchangeDataGrid.LostFocus += new System.EventHandler(this.exchangeDataGrid_LostFocus);
            this.exchangeDataGrid.DoubleClick += new System.EventHandler(this.exchangeDataGrid_DoubleClick);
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
            this.delCatButton.Click += new System.EventHandler(this.menuItem5_Click);
            // 
            // changeCatButton
            // 
            resources.ApplyResources(this.changeCatButton, "changeCatButton");
            this.changeCatButton.Name = "changeCatButton";
            this.changeCatButton.Click += new System.EventHandler(this.menuItem4_Click);
            // 
            // addCatButton
            // 
            resources.ApplyResources(this.addCatButton, "addCatButton");
            this.addCatButton.Name = "addCatButton";
            this.addCatButton.Click += new System.EventHandler(this.menuItem6_Click);
            // 
            // Exchange
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.exchangeDataGrid);
            this.Controls.Add(this.panel1);
            this.Menu = this.mainMenu1;
            this.Name = "Exchange";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }


        public Exchange(MainForm aForm)
		{
			//
			// Required for Windows Form Designer support
			//
            mainForm = aForm;

            InitializeComponent();

            // Uses the main form's shared connection cn; the command text is left empty because
            // refreshData supplies it before each Fill.
            da_exchange = new SqlCeDataAdapter("", mainForm.cn);
            ds_exchange = new DataSet();
            // The style's mapping name "Exchange" matches the table name passed to Fill in
            // refreshData, which is how the grid picks up the custom columns.
            exchangeDataGrid.TableStyles.Add(exchangeDataGridTableStyle);

            // Starting with no filter makes applyFilter leave the grid bound to the whole table on
            // the first refresh.
            flt="";
            refreshData();

            exchangeDataGrid.ContextMenu=mainForm.columsOrderMenu;
		}

        /// <summary>
        /// Sets the cell text colour from the sign of the value: gray for zero, red for negative,
        /// black for positive. Example: -12.5 is drawn red, while a null or DBNull cell counts as 0
        /// and is drawn gray.
        /// </summary>
        private void MoneyColumnPaint(Object sender, ColoredTextBoxColumn.NeedBackgroundEventArgs e)
        {
            double sum=0;
            
            if ((e.CellData!=null)&&(e.CellData!=DBNull.Value)&&(((e.CellData.GetType().GetInterface("IConvertible", true)!=null))))
            {
                sum=Convert.ToDouble(e.CellData);
            }
            if (sum==0)
            {
                e.ForeBrush = new SolidBrush(Color.Gray);
            }
            else if (sum<0)
            {
                e.ForeBrush = new SolidBrush(Color.Red);
            }
            else
            {
                e.ForeBrush = new SolidBrush(Color.Black);
            };
        }
        
		private void refreshData()
		{
            Cursor.Current = Cursors.WaitCursor;
            
            // Every row of the main form's first currency table produces one out column, one in
            // column and its share of the query.
            DataView dvCurrency = new DataView(mainForm.ds_currency.Tables[0]);

            // With fewer than two currencies, no pair of different in and out currencies exists,
            // so no query can be built and the grid is left untouched.
            if (dvCurrency.Count<2)
            {
                Cursor.Current = Cursors.Default;
                return;
            }

            string u="";
            
            // Styles are rebuilt from scratch on each call, so the column set follows the current
            // currency list.
            exchangeDataGridTableStyle.GridColumnStyles.Clear();

            ColoredTextBoxColumn objtextColumn = new ColoredTextBoxColumn();
            objtextColumn.MappingName = "MyDate";
            objtextColumn.Format   = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            objtextColumn.Width=50;
            objtextColumn.HeaderText=Resources.Date;
            exchangeDataGridTableStyle.GridColumnStyles.Add(objtextColumn);

            objtextColumn = new ColoredTextBoxColumn();
            objtextColumn.MappingName = "Account";
            objtextColumn.Width=100;
            objtextColumn.NullText = "";
            objtextColumn.HeaderText=Resources.AccountDesc;
            exchangeDataGridTableStyle.GridColumnStyles.Add(objtextColumn);

            sumList = "";
            // Example: currencies with Cikl 1 and 2 give columns out1 and out2, then in1 and in2,
            // and sumList "out1,out2,in1,in2".
            foreach (DataRowView drvl in dvCurrency)
            {
                objtextColumn = new ColoredTextBoxColumn();
                objtextColumn.MappingName = "out"+drvl["Cikl"].ToString();
                sumList = sumList + (sumList == "" ? "" : ",") + objtextColumn.MappingName;
                objtextColumn.Width=60;
                // The short currency name is written as a quoted literal after the number, so 5
                // shows as "5.00 " plus that name; without curdescr the literal is empty.
                if (mainForm.curdescr)
                    objtextColumn.Format="0.00 '"+drvl["NameShort"].ToString()+"'";
                else
                    objtextColumn.Format="0.00 '"+"'";
                // NullText is what the grid shows for DBNull cells, kept in step with the Format
                // above.
                objtextColumn.NullText="0.00 "+(mainForm.curdescr?drvl["NameShort"].ToString():"");
                objtextColumn.NeedBackground +=
                    new ColoredTextBoxColumn.NeedBackgroundEventHandler(this.MoneyColumnPaint);
                // The header is two lines joined by "\n", which is why ColumnHeaderHeight is
                // raised to 33 before binding.
                objtextColumn.HeaderText = Resources.ExchangeOut+"\n"+drvl["NameFull"].ToString();
                exchangeDataGridTableStyle.GridColumnStyles.Add(objtextColumn);
            };

            foreach (DataRowView drvl in dvCurrency)
            {
                objtextColumn = new ColoredTextBoxColumn();
                objtextColumn.MappingName = "in"+drvl["Cikl"].ToString();
                sumList = sumList + (sumList == "" ? "" : ",") + objtextColumn.MappingName;
                objtextColumn.Width=60;
                if (mainForm.curdescr)
                    objtextColumn.Format="0.00 '"+drvl["NameShort"].ToString()+"'";
                else
                    objtextColumn.Format="0.00 '"+"'";
                objtextColumn.NullText="0.00 "+(mainForm.curdescr?drvl["NameShort"].ToString():"");
                objtextColumn.NeedBackground +=
                    new ColoredTextBoxColumn.NeedBackgroundEventHandler(this.MoneyColumnPaint);
                objtextColumn.HeaderText = Resources.ExchangeIn+"\n"+drvl["NameFull"].ToString();
                exchangeDataGridTableStyle.GridColumnStyles.Add(objtextColumn);
            };
            
            objtextColumn = new ColoredTextBoxColumn();
            objtextColumn.MappingName = "Note";
            objtextColumn.Width=100;
            objtextColumn.NullText = "";
            objtextColumn.HeaderText=Resources.NoteDesc;
            exchangeDataGridTableStyle.GridColumnStyles.Add(objtextColumn);
            
            // Builds one select per ordered pair of in currency i and out currency o with i
            // different from o, so n currencies give n*(n-1) selects. Each select lists every out
            // column and then every in column. Only out+o holds MoneyOut and only in+i holds
            // MoneyIn; the rest are convert(money,0), so all selects share one column list and can
            // be unioned.
            foreach(DataRowView drvi in dvCurrency)
            {
                string inList="";
                foreach (DataRowView drvc in dvCurrency)
                    inList=inList+(inList=="" ? "" : ",")+
                        (drvc["Cikl"].ToString()==drvi["Cikl"].ToString() ? "moneyin in" : "convert(money,0) in")+drvc["Cikl"].ToString();

                foreach (DataRowView drvo in dvCurrency)
                    if (drvi["Cikl"].ToString()!=drvo["Cikl"].ToString())
                    {
                        string outList="";
                        foreach (DataRowView drvk in dvCurrency)
                            outList=outList+(outList=="" ? "" : ",")+
                                (drvk["Cikl"].ToString()==drvo["Cikl"].ToString() ? "moneyout out" : "convert(money,0) out")+drvk["Cikl"].ToString();

                        // Example with currencies 1 and 2: the select for in=1 and out=2 yields
                        // out1=0, out2=MoneyOut, in1=MoneyIn and in2=0. accounts.cikl is aliased
                        // acikl, which the filter and the edit dialog use as the account key.
                        u=u+(u=="" ? "" : " union ")+
                            "select accounts.account,accounts.cikl as acikl,mydate,exchange.cikl,exchange.pkcikl,NumCurrencyIn,NumCurrencyOut,MoneyIn,MoneyOut,exchange.Note,"+
                            outList+","+inList+
                            " from exchange,accounts where accounts.cikl=exchange.account and numcurrencyin="+drvi["Cikl"].ToString()+
                            " and numcurrencyout="+drvo["Cikl"].ToString()+" and accounts.name="+mainForm.currentUser;
                    };
            };
            
            int crowind;
            
            // The current row is remembered so it can be restored after the refill, clamped to the
            // new row count.
            crowind = exchangeDataGrid.CurrentRowIndex;
            
            // The DataSet is cleared before Fill so the refill does not add rows to those already
            // loaded.
            ds_exchange.Clear();
            da_exchange.SelectCommand.CommandText=u;
            da_exchange.Fill(ds_exchange,"Exchange");
            exchangeDataGrid.ColumnHeaderHeight=33;
            exchangeDataGrid.DataSource=ds_exchange.Tables[0];
            // The main form gets the unfiltered table, the date column name and the money column
            // list; applyFilter later makes the same call with the filtered view.
            mainForm.addRezRow2(exchangeDataGrid,ds_exchange.Tables[0],null,"MyDate",sumList);
            
            applyFilter();
            
            Cursor.Current = Cursors.Default;
            
            // Example: if row 7 was current and the refill returns 5 rows, row 4 becomes current;
            // an empty table gives -1 and nothing is selected.
            if (crowind>=ds_exchange.Tables[0].Rows.Count)
                crowind=ds_exchange.Tables[0].Rows.Count-1;
            if (crowind>=0)
                exchangeDataGrid.CurrentRowIndex=crowind;
            if (exchangeDataGrid.CurrentRowIndex>=0)
                exchangeDataGrid.Select(exchangeDataGrid.CurrentRowIndex);
            // Restores the layout saved by saveColumns after the column styles have been rebuilt.
            mainForm.loadColumns(exchangeDataGrid);
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult closes the form when it is shown modally.
			DialogResult = DialogResult.OK;
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			// The filter dialog object belongs to the main form, so its last choices stay across
			// openings.
			if (mainForm.accFilter.ShowDialog() == DialogResult.OK)
			{
				// Checked conditions are joined with "and". When none is checked, the filter is
				// cleared and the whole table is shown again.
				if ((mainForm.accFilter.toCheckBox.Checked)||(mainForm.accFilter.fromCheckBox.Checked)||(mainForm.accFilter.accCheckBox.Checked))
				{
                    flt="";
					// Dates are written in invariant MM/dd/yyyy inside # delimiters, the date
					// literal form DataView filter expressions accept.
					if ((mainForm.accFilter.fromCheckBox.Checked)&&(mainForm.accFilter.toCheckBox.Checked))
						flt = "(MyDate>=#" + mainForm.accFilter.dateFrom.Value.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) + "# and MyDate<=#" + mainForm.accFilter.dateTo.Value.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture)+"#)";
					else
						if (mainForm.accFilter.fromCheckBox.Checked)
						flt = "MyDate>=#" + mainForm.accFilter.dateFrom.Value.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) + "#";
					else
						if (mainForm.accFilter.toCheckBox.Checked)
						flt = "MyDate<=#" + mainForm.accFilter.dateTo.Value.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) + "#";

					// The account condition compares acikl and is added only when the combo has a
					// selection; it is joined to any date condition with "and".
					if (mainForm.accFilter.accCheckBox.Checked)
						if (mainForm.accFilter.accListComboBox.SelectedValue != null)
							flt=flt + (flt=="" ? "" : " and ")+"acikl=" + mainForm.accFilter.accListComboBox.SelectedValue.ToString();

					// Only the loaded table is filtered; no query is run again.
					applyFilter();
				}
				else
				{
					flt="";
					// With flt empty, refreshData reloads the data and binds the grid to the whole
					// table.
					refreshData();
				}
			}
		}

		private void menuItem6_Click(object sender, System.EventArgs e)
		{
			AddExchange dg = new AddExchange(mainForm);
			if (dg.ShowDialog() == DialogResult.OK)
			{
				// The date is stored as MM.dd.yyyy and single quotes in the note are doubled.
				// Amounts are parsed with double.Parse in the current culture, which throws on
				// non-numeric text, and written using mainForm.MyCultureInfo.
				mainForm.InsertValues("Exchange","Account,MyDate,note,NumCurrencyIn,NumCurrencyOut,MoneyIn,MoneyOut",dg.account.SelectedValue.ToString()+",'"+dg.mydate.Value.ToString("MM.dd.yyyy")+"','"+dg.note.Text.Replace("'","''")+"',"+dg.curIn.SelectedValue.ToString()+","+dg.curOut.SelectedValue.ToString()+",'"+(double.Parse(dg.moneyIn.Text).ToString(mainForm.MyCultureInfo))+"','"+(double.Parse(dg.moneyOut.Text).ToString(mainForm.MyCultureInfo))+"'");
				// The main form recomputes the account for both the incoming and the outgoing
				// currency, and its detail from the record's date.
				mainForm.refreshAccounts(dg.account.SelectedValue.ToString(),dg.curIn.SelectedValue.ToString());
				mainForm.refreshAccounts(dg.account.SelectedValue.ToString(),dg.curOut.SelectedValue.ToString());
				mainForm.refreshAccountsDetail(dg.account.SelectedValue.ToString(),dg.mydate.Value.ToString("MM.dd.yyyy"),dg.curIn.SelectedValue.ToString());
				mainForm.refreshAccountsDetail(dg.account.SelectedValue.ToString(),dg.mydate.Value.ToString("MM.dd.yyyy"),dg.curOut.SelectedValue.ToString());
                // The layout must be saved before refreshData, because refreshData ends with
                // loadColumns and would otherwise reapply an older layout.
                mainForm.saveColumns(exchangeDataGrid);
                refreshData();
			};
			dg.Dispose();
		}

		private void menuItem4_Click(object sender, System.EventArgs e)
		{
            if (exchangeDataGrid.CurrentRowIndex<0)return;
            // The current row comes from the CurrencyManager of whatever DataSource is bound, so
            // this works with the whole table and with a filtered view.
            CurrencyManager cm = (CurrencyManager)this.exchangeDataGrid.BindingContext[exchangeDataGrid.DataSource];
            DataRowView drvw = (DataRowView)cm.Current;
            DataRow dr=drvw.Row;

            // A row whose Cikl is empty has no key for the update, so nothing is edited.
            if (dr["Cikl"].ToString()=="") return;

            AddExchange dg = new AddExchange(mainForm);
            dg.curIn.SelectedValue=Convert.ToInt32(dr["NumCurrencyIn"]);
            dg.curOut.SelectedValue=Convert.ToInt32(dr["NumCurrencyOut"]);
            dg.mydate.Value=Convert.ToDateTime(dr["mydate"]);
            dg.account.SelectedValue=Convert.ToInt32(dr["acikl"]);
            dg.moneyIn.Text=dr["MoneyIn"].ToString();
            dg.moneyOut.Text=dr["MoneyOut"].ToString();
            dg.note.Text=dr["Note"].ToString();
            if (dg.ShowDialog() == DialogResult.OK)
            {
                // Rows with a pkCikl are recorded in ModifiedItems; an exception from that insert
                // is swallowed, so the update still runs.
                if (dr["pkCikl"]!=System.DBNull.Value)
                {
                    try
                    {
                        mainForm.ExecSQL("insert into ModifiedItems (TableName,pkCikl) values (\'Exchange\',"+dr["pkCikl"].ToString()+")");
                    }
                    catch {};
                };
				mainForm.ExecSQL("update Exchange set Account="+dg.account.SelectedValue.ToString()+",MyDate='"+dg.mydate.Value.ToString("MM.dd.yyyy")+
                    "',note='"+dg.note.Text.Replace("'","''")+
                    "',NumCurrencyIn="+dg.curIn.SelectedValue.ToString()+",NumCurrencyOut="+dg.curOut.SelectedValue.ToString()+
                    ",MoneyIn="+(double.Parse(dg.moneyIn.Text).ToString(mainForm.MyCultureInfo))+",MoneyOut="+(double.Parse(dg.moneyOut.Text).ToString(mainForm.MyCultureInfo))+
                    " where cikl="+dr["Cikl"].ToString());
				// If the account, either currency or the date changed, the old combination is
				// recomputed too, since the record no longer counts there.
				if (!((dg.account.SelectedValue.ToString()==dr["acikl"].ToString())&&
					(dr["NumCurrencyIn"].ToString()==dg.curIn.SelectedValue.ToString())&&
					(dr["NumCurrencyOut"].ToString()==dg.curOut.SelectedValue.ToString())
					&&(Convert.ToDateTime(dr["mydate"]).ToString("MM.dd.yyyy")==dg.mydate.Value.ToString("MM.dd.yyyy"))))
				{
                    mainForm.refreshAccounts(dr["acikl"].ToString(),dr["NumCurrencyIn"].ToString());
                    mainForm.refreshAccounts(dr["acikl"].ToString(),dr["NumCurrencyOut"].ToString());
                    mainForm.refreshAccountsDetail(dr["acikl"].ToString(),Convert.ToDateTime(dr["mydate"]).ToString("MM.dd.yyyy"),dr["NumCurrencyIn"].ToString());
                    mainForm.refreshAccountsDetail(dr["acikl"].ToString(),Convert.ToDateTime(dr["mydate"]).ToString("MM.dd.yyyy"),dr["NumCurrencyOut"].ToString());
					
                };
				// The new values are recomputed in every case, whether or not anything changed.
				mainForm.refreshAccounts(dg.account.SelectedValue.ToString(),dg.curIn.SelectedValue.ToString());
				mainForm.refreshAccounts(dg.account.SelectedValue.ToString(),dg.curOut.SelectedValue.ToString());
				mainForm.refreshAccountsDetail(dg.account.SelectedValue.ToString(),dg.mydate.Value.ToString("MM.dd.yyyy"),dg.curIn.SelectedValue.ToString());
				mainForm.refreshAccountsDetail(dg.account.SelectedValue.ToString(),dg.mydate.Value.ToString("MM.dd.yyyy"),dg.curOut.SelectedValue.ToString());
                mainForm.saveColumns(exchangeDataGrid);
                refreshData();
            }
            dg.Dispose();
		}

		private void applyFilter()
		{
            if (flt!="")
            {
                // A new view over the full table is created on each call, so filters replace each
                // other instead of stacking.
                DataView dv = new DataView(ds_exchange.Tables[0]);
                dv.RowFilter=flt;
                // The main form gets the filtered view instead of the table.
                mainForm.addRezRow2(exchangeDataGrid,null,dv,"MyDate",sumList);
                exchangeDataGrid.DataSource=dv;
            };
		}

		private void exchangeDataGrid_DoubleClick(object sender, System.EventArgs e)
		{
			// A double click runs the same path as the edit button.
			menuItem4_Click(null,EventArgs.Empty);
		}

        private void menuItem5_Click(object sender, EventArgs e)
        {
            // No current row means there is nothing to delete.
            if (exchangeDataGrid.CurrentRowIndex<0)return;
            CurrencyManager cm = (CurrencyManager)this.exchangeDataGrid.BindingContext[exchangeDataGrid.DataSource];
            DataRowView drvw = (DataRowView)cm.Current;
            DataRow dr=drvw.Row;

            if (dr["Cikl"].ToString()=="") return;
            if (MessageBox.Show(Resources.DelWarning,Resources.MainFormCaption,
                MessageBoxButtons.YesNo,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button2)!=DialogResult.Yes) return;
            if (exchangeDataGrid.CurrentRowIndex<0)return;
            // Before the delete, the record's pkCikl is copied into DeletedItems; when pkCikl is
            // null, the select matches nothing and no row is inserted.
            mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select \'Exchange\' as TableName,pkCikl from Exchange where not pkCikl is null and Cikl="+dr["Cikl"].ToString());
            mainForm.ExecSQL("delete from Exchange where cikl="+dr["Cikl"].ToString());
            // dr is the in-memory row, so it still holds the deleted record's values until
            // refreshData refills the DataSet.
            mainForm.refreshAccounts((dr["aCikl"].ToString()),dr["NumCurrencyIn"].ToString());
            mainForm.refreshAccounts((dr["aCikl"].ToString()),dr["NumCurrencyOut"].ToString());
            mainForm.refreshAccountsDetail((dr["aCikl"].ToString()),Convert.ToDateTime(dr["MyDate"]).ToString("MM.dd.yyyy"),dr["NumCurrencyIn"].ToString());
            mainForm.refreshAccountsDetail((dr["aCikl"].ToString()),Convert.ToDateTime(dr["MyDate"]).ToString("MM.dd.yyyy"),dr["NumCurrencyOut"].ToString());
            // The shared connection is closed and reopened before the column layout is saved and
            // the grid is refilled.
            mainForm.cn.Close();
            mainForm.cn.Open();
            mainForm.saveColumns(exchangeDataGrid);
            refreshData();
        }

        private void delCatButton_Click(object sender, EventArgs e)
        {
            
        }

        private void changeCatButton_Click(object sender, EventArgs e)
        {

        }

        private void addCatButton_Click(object sender, EventArgs e)
        {

        }

        private void exchangeDataGrid_LostFocus(object sender, EventArgs e)
        {
            // When the grid loses focus, the current row is selected again so it stays
            // highlighted.
            if (exchangeDataGrid.CurrentRowIndex >= 0)
                exchangeDataGrid.Select(exchangeDataGrid.CurrentRowIndex);
        }

	}
}
