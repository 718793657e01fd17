/*
 * Builds four reports from the database behind mainForm.cn: totals by account, category and
 * subcategory; totals by day, month or year; account balances over a period; and currency rates
 * with their change from the previous date. The report menu items show one panel and hide the
 * others. menuItem7 then opens the visible report's parameter dialog, turns the answers into
 * filter fields and calls the matching refresh method. Each refresh rebuilds its grid column
 * styles and builds SQL with one join alias per currency. It fills a DataSet through the shared
 * adapter da, then computes totals, running balances or changes on the client.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlServerCe;
using System.Globalization;
using Microsoft.WindowsCE.Forms;



namespace Homebuh
{
	/// <summary>
	/// Keeps one DataSet, one filter and one parameter dialog per report. Each DataGridTableStyle
	/// is named after the DataTable it formats. Column layouts go through mainForm.saveColumns
	/// before every refresh and in Dispose, and through mainForm.loadColumns after every refresh.
	/// </summary>
	public class Reports : System.Windows.Forms.Form
	{
        /// <summary>
        /// Used by every refresh for the connection, the currency table ds_currency, the default
        /// currency fields, curdescr, currentUser, and the saveColumns, loadColumns and addRezRow2
        /// calls.
        /// </summary>
        private MainForm mainForm;
        /// <summary>
        /// One DataSet per report. Each refresh clears its rows but never removes its tables, so a
        /// Tables.Count of zero means the report has never been built.
        /// </summary>
        private DataSet ds_dohod;
        private DataSet ds_dohodG;
        private DataSet ds_rate;
        private DataSet ds_ostatki;
        /// <summary>
        /// Parameter dialogs, created once and reused, so their controls keep the last choices
        /// between openings of the dialog.
        /// </summary>
        private DohodProp dohodProp;
        private DohodGProp dohodGProp;
        private OstatkiProp ostatkiProp;
        private DinRateProp dinRateProp;
        /// <summary>
        /// The filters for the two totals reports keep a {0} placeholder where the table name goes.
        /// Each query fills it with string.Format, for example with Expenses, Debtors or
        /// CreditorsBack, so one filter serves every table that has a MyDate column. Because
        /// string.Format parses them, these strings can hold no other braces.
        /// </summary>
        private string flt_dohod = "";
        private string flt_dohodG = "";
        /// <summary>
        /// A complete condition on rate.MyDate, inclusive at both ends, built in menuItem7 from the
        /// rate dialog's start and end dates.
        /// </summary>
        private string flt_rate = "";
        /// <summary>
        /// flt_ostatki selects movements after the start date and up to the end date.
        /// flt_ostatki_inv selects those up to and including the start date. The two ranges do not
        /// overlap, so each movement lands either in the opening row or in a period row, never
        /// both.
        /// </summary>
        private string flt_ostatki = "";
        private string flt_ostatki_inv = "";
        /// <summary>
        /// The quoted start date. It is placed in the select list of the opening-balance part of
        /// the union, so that row's MyDate1 is the start date.
        /// </summary>
        private string flt_ostatki_day = "";
        /// <summary>
        /// Set when the rate dialog's round choice is index 1. It switches the rate and change
        /// columns to four decimals and skips rounding to cents before the change is computed.
        /// </summary>
        private bool digit4inrate;

        /// <summary>
        /// Each style's MappingName equals the table name passed to da.Fill ("Rate", "DohodE",
        /// "DohodGI" and so on). A grid picks its style by that name, so renaming only one side
        /// leaves the grid with default columns.
        /// </summary>
        private DataGridTableStyle rate_style;
        private DataGridTableStyle dohod_styleI;
        private DataGridTableStyle dohod_styleE;
        private DataGridTableStyle dohod_styleS;
        private DataGridTableStyle dohodG_styleI;
        private DataGridTableStyle dohodG_styleE;
        private DataGridTableStyle dohodG_styleS;
        private DataGridTableStyle ostatki_style;

        /// <summary>
        /// Grouping choice from the dialogs. 0 keeps each day, 1 folds every date to the first of
        /// its month and 2 to the first of January. The date column format becomes MMMM yyyy or
        /// yyyy to match.
        /// </summary>
        private int ostatkiGroup = 0;
        private int dohodGroup = 0;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.Panel Dohod_panel;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage rasPage;
		private System.Windows.Forms.TabPage dohodPage;
		private System.Windows.Forms.TabPage resPage;
		private SizableColumnHeaderDataGrid dohodDataGridE;
		private SizableColumnHeaderDataGrid dohodDataGridI;
		private SizableColumnHeaderDataGrid dohodDataGridS;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.Panel DohodGPanel;
		private System.Windows.Forms.TabControl tabControl2;
		private System.Windows.Forms.TabPage tabPage1;
		private SizableColumnHeaderDataGrid dohodGDataGridE;
		private System.Windows.Forms.TabPage tabPage2;
		private SizableColumnHeaderDataGrid dohodGDataGridI;
		private System.Windows.Forms.TabPage tabPage3;
		private SizableColumnHeaderDataGrid dohodGDataGridS;
        /// <summary>
        /// One adapter serves every query. Each query step assigns SelectCommand.CommandText and
        /// then calls Fill right away, so no query text carries over from one step to the next.
        /// </summary>
        public SqlCeDataAdapter da;
        private System.Windows.Forms.Panel ostatkiPanel;
        private SizableColumnHeaderDataGrid ostatkiDataGrid;
        private System.Windows.Forms.Panel ratePanel;
        private SizableColumnHeaderDataGrid rateDataGrid;
        /// <summary>
        /// Lets Reports_Activated open the totals report only on the first activation, not each
        /// time the form regains focus.
        /// </summary>
        private bool starting = true;

        /// <summary>
        /// InitializeComponent must run first because it creates the grids the styles are added to.
        /// The adapter starts with an empty command on mainForm.cn, and the refresh methods set its
        /// text later. The styles are created once here; each refresh only clears and refills their
        /// column lists.
        /// </summary>
        public Reports(MainForm aForm)
		{
            mainForm = aForm;
            InitializeComponent();

            dohodProp = new DohodProp(mainForm);
            dohodGProp = new DohodGProp(mainForm);
            ostatkiProp = new OstatkiProp(mainForm);
            dinRateProp = new DinRateProp(mainForm);
            ds_dohod = new DataSet();
            ds_dohodG = new DataSet();
            ds_rate = new DataSet();
            ds_ostatki = new DataSet();
            da = new SqlCeDataAdapter("", mainForm.cn);

            rate_style = new DataGridTableStyle();
            rate_style.MappingName = "Rate";

            dohod_styleI = new DataGridTableStyle();
            dohod_styleI.MappingName = "DohodI";
            dohodG_styleI = new DataGridTableStyle();
            dohodG_styleI.MappingName = "DohodGI";
            dohod_styleE = new DataGridTableStyle();
            dohod_styleE.MappingName = "DohodE";
            dohodG_styleE = new DataGridTableStyle();
            dohodG_styleE.MappingName = "DohodGE";
            dohod_styleS = new DataGridTableStyle();
            dohod_styleS.MappingName = "DohodS";
            dohodG_styleS = new DataGridTableStyle();
            dohodG_styleS.MappingName = "DohodGS";
            ostatki_style = new DataGridTableStyle();
            ostatki_style.MappingName = "Ostatki";

            rateDataGrid.TableStyles.Add(rate_style);

            dohodDataGridE.TableStyles.Add(dohod_styleE);
            dohodGDataGridE.TableStyles.Add(dohodG_styleE);
            dohodDataGridI.TableStyles.Add(dohod_styleI);
            dohodGDataGridI.TableStyles.Add(dohodG_styleI);
            dohodDataGridS.TableStyles.Add(dohod_styleS);
            dohodGDataGridS.TableStyles.Add(dohodG_styleS);
            ostatkiDataGrid.TableStyles.Add(ostatki_style);
		}

        /// <summary>
        /// Produces one row per date in the chosen range, newest first. For each currency other
        /// than the default it adds a rate column and a change column; the change is filled on the
        /// client after the fill.
        /// </summary>
        private void refreshRate()
        {
            Cursor.Current = Cursors.WaitCursor;
            // Clear drops rows only, so the Rate table and its columns stay. This keeps
            // ds_rate.Tables.Count above zero, which menuItem6 checks to decide whether to open
            // the dialog.
            ds_rate.Clear();

            // Each row of the currency table has Cikl (its number, used in column and alias
            // names), NameFull and NameShort. Every loop below walks this view in the same order.
            DataView dv_cur = new DataView(mainForm.ds_currency.Tables[0]);

            // The column list is rebuilt on every call because the currency list can change
            // between calls. The date column always comes first and the currency pairs follow in
            // view order.
            rate_style.GridColumnStyles.Clear();
        
            ColoredTextBoxColumn tbc = new ColoredTextBoxColumn();
            tbc.MappingName = "MyDate";
            tbc.Format = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            tbc.Width = 80;
            tbc.Footer = false;
            tbc.HeaderText = Properties.Resources.Date;
            rate_style.GridColumnStyles.Add(tbc);

            string strExpenses = "";
            string strFrom = "";
            string strWhere = "";
            string strGroup = "";

            foreach (DataRowView drv_cur in dv_cur)
            {
                // The default currency gets no columns and no join. With currencies 1 (default), 2
                // and 3, only rate2, din2, rate3 and din3 are produced.
                if (drv_cur["Cikl"].ToString()!=mainForm.defaultCurrency)
                {
                    tbc = new ColoredTextBoxColumn();
                    tbc.MappingName = "rate"+drv_cur["Cikl"].ToString();
                    // When curdescr is set, the default currency's short name is put in single
                    // quotes inside the format so it prints as literal text after the number.
                    // NullText repeats the zero in the same shape, so empty cells look like a zero
                    // rate.
                    if (digit4inrate)
                    {
                        tbc.NullText="0.0000 "+(mainForm.curdescr?mainForm.defaultCurrencyShortName:"");
                        tbc.Format = "0.0000 '"+(mainForm.curdescr?mainForm.defaultCurrencyShortName:"")+"'";
                    }else
                    {
                        tbc.NullText="0.00 "+(mainForm.curdescr?mainForm.defaultCurrencyShortName:"");
                        tbc.Format = "0.00 '"+(mainForm.curdescr?mainForm.defaultCurrencyShortName:"")+"'";
                    }
                    tbc.Alignment = HorizontalAlignment.Right;
                    tbc.Footer = false;
                    tbc.Width = 60;
                    tbc.HeaderText = drv_cur["NameFull"].ToString()+"\n"+Properties.Resources.Rate;
                    rate_style.GridColumnStyles.Add(tbc);
                    
                    tbc = new ColoredTextBoxColumn();
                    tbc.MappingName = "din"+drv_cur["Cikl"].ToString();
                    if (digit4inrate)
                    {
                        tbc.NullText="0.0000 "+(mainForm.curdescr?mainForm.defaultCurrencyShortName:"");
                        tbc.Format = "0.0000 '"+(mainForm.curdescr?mainForm.defaultCurrencyShortName:"")+"'";
                    }else
                    {
                        tbc.NullText="0.00 "+(mainForm.curdescr?mainForm.defaultCurrencyShortName:"");
                        tbc.Format = "0.00 '"+(mainForm.curdescr?mainForm.defaultCurrencyShortName:"")+"'";
                    }
                    tbc.Alignment = HorizontalAlignment.Right;
                    tbc.Footer = false;
                    tbc.Width = 60;
                    tbc.HeaderText = drv_cur["NameFull"].ToString()+"\n"+Properties.Resources.Dinamic;
                    rate_style.GridColumnStyles.Add(tbc);

                    // Builds the select list. For currencies 2 and 3 it reads "r2.rate as rate2,
                    // 0.0 as din2,r3.rate as rate3, 0.0 as din3". The din columns are constant
                    // placeholders that the loop after the fill overwrites.
                    strExpenses = strExpenses + (strExpenses=="" ? "" : ",")+ "r"+drv_cur["Cikl"].ToString()+".rate as rate"+drv_cur["Cikl"].ToString()+", 0.0 as din"+drv_cur["Cikl"].ToString();
                    // Builds the join chain. For currencies 2 and 3 it reads " rate as r2 right
                    // join  rate as r3 right join ", and the plain " rate " table in the query
                    // closes it.
                    strFrom     = strFrom + " rate as r"+drv_cur["Cikl"].ToString()+" right join ";
                    // Each new ON clause is prepended rather than appended. For 2 then 3 the
                    // result is " on r3.mydate=rate.mydate and r3.mycurrency=3 on
                    // r2.mydate=rate.mydate and r2.mycurrency=2". Each clause then binds to the
                    // nearest open join: r2 right join (r3 right join rate on r3…) on r2….
                    strWhere    = " on r"+drv_cur["Cikl"].ToString()+".mydate=rate.mydate and r"+drv_cur["Cikl"].ToString()+".mycurrency="+drv_cur["Cikl"].ToString()+strWhere;
                    // Every rX.rate joins on the base row's date, so it has one value per date.
                    // Adding it to GROUP BY lets it be selected without an aggregate.
                    strGroup    = strGroup + ",r"+drv_cur["Cikl"].ToString()+".rate ";
                }
            }

            // The base rate table has a row per currency per date, and grouping by rate.mydate
            // collapses these to one row per date. The right joins keep every date of the base
            // table even when a currency has no rate that day, which leaves that rateX null. The
            // descending order is what the change loop below relies on.
            da.SelectCommand.CommandText = "select rate.MyDate,"+
                                            strExpenses+
                                            " from "+strFrom+" rate "+strWhere+
                                            "where "+flt_rate+
                                            " group by rate.mydate "+strGroup+
                                            " order by rate.mydate desc";
            da.Fill(ds_rate,"Rate");

            // Change is computed on the client. Each row is compared with the row above it, which
            // has a later date, and that later row gets din = its rate minus this row's rate. The
            // oldest row keeps 0. Example: 10.03 at 95.50 and 09.03 at 95.20 give din 0.30 and 0.
            // Missing rates count as 0.
            if (ds_rate.Tables[0].Rows.Count>1)
            {
                // prev starts at the first row, so the first pass compares that row with itself
                // and writes 0. The next pass then replaces that 0 with the real difference.
                DataRow prev = ds_rate.Tables[0].Rows[0];
                double current,prevval;
                foreach (DataRow dr in ds_rate.Tables[0].Rows)
                {
                    foreach (DataRowView drv_cur in dv_cur)
                    {
                        if (drv_cur["Cikl"].ToString()!=mainForm.defaultCurrency)
                        {
                            string strCur = dr["rate"+drv_cur["Cikl"].ToString()].ToString();
                            if (strCur=="")
                                strCur = "0";
                            current = Convert.ToDouble(strCur);
                            strCur = prev["rate"+drv_cur["Cikl"].ToString()].ToString();
                            if (strCur=="")
                                strCur = "0";
                            prevval = Convert.ToDouble(strCur);
                            // With two decimals, both rates are rounded to cents first so the
                            // change agrees with the shown rates. For example, 95.504 and 95.196
                            // give 95.50 - 95.20 = 0.30 rather than 0.308.
                            if (!digit4inrate)
                            {
                                current = Math.Round(current*100)/100;
                                prevval = Math.Round(prevval*100)/100;
                            }
                            prev["din"+drv_cur["Cikl"].ToString()] = prevval-current;
                        }
                    }
                    prev = dr;
                }
            }

            // The header is taller than the 18 used by the other reports because these headers
            // have two lines: the currency name, a newline, then Rate or Dinamic.
            rateDataGrid.ColumnHeaderHeight=33;
            rateDataGrid.DataSource = ds_rate.Tables[0];
            // Runs after the DataSource is bound and the styles are rebuilt. menuItem7 calls
            // saveColumns on this grid just before refreshRate, so the widths survive the rebuild.
            mainForm.loadColumns(rateDataGrid);            

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Lists the balance in each currency per account and per day, month or year. An opening
        /// row dated at the start date holds everything up to that date, and later rows hold each
        /// period's net movement. The client then turns these into running balances and puts a
        /// closing total in the last row.
        /// </summary>
        private void refreshOstatki()
        {
            Cursor.Current = Cursors.WaitCursor;
            ds_ostatki.Clear();

            ostatkiDataGrid.ColumnHeaderHeight=18;

            // Chooses the date key. Grouping 1 rebuilds the date as month/01/year text and
            // converts it, so any day in March becomes March 1 of the same year. Grouping 2 builds
            // 01/01/year. The text is month first, like the filter dates.
            string field = "AccountsDetail.MyDate";
            if (ostatkiGroup==1)
            {
                field = "convert(datetime,convert(nvarchar,DATEPART(mm, AccountsDetail.mydate))+'/01/'+convert(nvarchar,DATEPART(yyyy, AccountsDetail.mydate)))";
            }else
            if (ostatkiGroup==2)
            {
                field = "convert(datetime,'01/01/'+convert(nvarchar,DATEPART(yyyy, AccountsDetail.mydate)))";
            }
            // Only the start of the first SELECT is set here; the currency sums, joins and the
            // union are appended further down.
            da.SelectCommand.CommandText="Select "+field+" as MyDate1,Accounts.Account";

            DataView dv_cur = new DataView(mainForm.ds_currency.Tables[0]);

            string strExpenses = "";
            string strFrom = "";
            string strWhere = "";
            string strInvl = "";

            // Rebuilt on each call. The date column's format follows ostatkiGroup so grouped rows
            // show only a month and year, or only a year.
            ostatki_style.GridColumnStyles.Clear();
        
            ColoredTextBoxColumn tbc = new ColoredTextBoxColumn();
            tbc.MappingName = "MyDate1";
            tbc.Format = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            tbc.Width = 80;
            tbc.HeaderText = Properties.Resources.Date;
            if (ostatkiGroup==1)
            {
                tbc.Format = "MMMM yyyy";
            }else
            if (ostatkiGroup==2)
            {
                tbc.Format = "yyyy";
            }   
            ostatki_style.GridColumnStyles.Add(tbc);

            tbc = new ColoredTextBoxColumn();
            tbc.MappingName = "Account";
            tbc.Width = 100;
            tbc.NullText="";
            tbc.HeaderText = Properties.Resources.AccountDesc;
            ostatki_style.GridColumnStyles.Add(tbc);

            string strInv = "";
            // Unlike the rate report, every currency is included here, the default one too,
            // because each currency has its own balance.
            foreach (DataRowView drv_cur in dv_cur)
            {
                string a = drv_cur["Cikl"].ToString();
                // For currency X, acX is joined to the base AccountsDetail row on date, account
                // and currency X, so acX's values are non-null only for movements in X. The sum of
                // Incomes minus Expenses is the net flow in that currency.
                strExpenses = strExpenses + ",sum(ac"+a+".Incomes-ac"+a+".Expenses) as money"+a;
                strFrom     = strFrom + " AccountsDetailTemp as ac"+a+" right join ";
                strWhere    = " on AccountsDetail.mydate=ac"+a+".mydate and AccountsDetail.Account=ac"+a+".Account and ac"+a+".Currency="+a+strWhere;
                // The HAVING list starts with "1=0" so that every currency can add its test with a
                // leading " or ". For two currencies it reads "having 1=0 or sum(ac1…) is not null
                // or sum(ac2…) is not null", which drops groups with no movement in any currency.
                strInvl     = strInvl + " or sum(ac"+a+".Incomes-ac"+a+".Expenses) is not null ";

                tbc = new ColoredTextBoxColumn();
                tbc.Alignment = HorizontalAlignment.Right;
                tbc.MappingName = "money"+a;
                tbc.NullText="0.00 "+(mainForm.curdescr?drv_cur["NameShort"].ToString():"");
                tbc.NeedBackground+=new ColoredTextBoxColumn.NeedBackgroundEventHandler(MoneyColumnPaint);
                tbc.Format = "0.00 '"+(mainForm.curdescr?drv_cur["NameShort"].ToString():"")+"'";
                tbc.Alignment = HorizontalAlignment.Right;
                tbc.HeaderText = drv_cur["NameFull"].ToString();
                tbc.Width = 75;
                // Comma-separated list of the money columns (money1,money2,…), passed to
                // addRezRow2 as the columns to total.
                strInv = strInv + (strInv=="" ? "" : ",") + "money"+a;
                

                ostatki_style.GridColumnStyles.Add(tbc);
            }


            // The first SELECT gives each account's net movement per period after the start date
            // up to the end date. The UNION adds, per account, the sum of everything up to and
            // including the start date, dated at the start date. Ordered by MyDate1, the opening
            // rows come before the period rows.
            da.SelectCommand.CommandText = da.SelectCommand.CommandText + 
                                                strExpenses+
                                                " from Accounts join "+strFrom+" AccountsDetail "+strWhere+
                                                " on accounts.cikl=AccountsDetail.Account where "+flt_ostatki+
                                                " group by "+field+",Accounts.Account having 1=0 "+strInvl+
                                                " union select " + flt_ostatki_day + " as MyDate1,Accounts.Account"+strExpenses+
                                                " from Accounts join "+strFrom+" AccountsDetail "+strWhere+
                                                " on accounts.cikl=AccountsDetail.Account where "+flt_ostatki_inv+
                                                " group by Accounts.Account order by MyDate1";

            da.Fill(ds_ostatki,"Ostatki");

            int i = 0;
            // One closing total per currency, indexed in the order of dv_cur. Every loop below
            // walks the same view, so index i always refers to the same currency.
            double[] ostatkiInv = new double[dv_cur.Count];
            foreach (DataRowView drv_cur in dv_cur)
            {
                ostatkiInv[i++] = 0;
            }

            // With no rows or a single row, no running balances are computed and addRezRow2 is not
            // called.
            if (ds_ostatki.Tables[0].Rows.Count>1)
            {
                // Sorting by account, then date, puts each account's rows together in date order.
                // Only money cells are edited in the loop below, never Account or MyDate1, so the
                // view's order stays put while it is walked.
                ds_ostatki.Tables[0].DefaultView.Sort="Account,MyDate1";

                DataRowView prevRow = ds_ostatki.Tables[0].DefaultView[0];
                string prevName = "";
                foreach (DataRowView currentRow in ds_ostatki.Tables[0].DefaultView)
                {
                    i = 0;
                    foreach (DataRowView drv_cur in dv_cur)
                    {
                        // On the first pass prevRow is the current row, so nothing is added. i
                        // still advances so later currencies keep their index.
                        if (prevRow!=currentRow)
                        {
                            string dd = currentRow["money"+drv_cur["Cikl"].ToString()].ToString();
                            if (dd=="")
                                dd = "0";
	                        double current = Convert.ToDouble(dd);

                            dd = prevRow["money"+drv_cur["Cikl"].ToString()].ToString();
                            if (dd=="")
                                dd = "0";
                            double prevval = Convert.ToDouble(dd);

                            // Within one account each row adds the previous row's already-updated
                            // value, which turns net movements into balances. For example, an
                            // opening 100 followed by -30 and +20 becomes 100, 70, 90.
                            if (prevName==currentRow["account"].ToString())
                            {
                                currentRow["money"+drv_cur["Cikl"].ToString()]=current+prevval;
                            }else
                            {
                                // A change of account means prevRow was the previous account's
                                // last row, which holds its final balance. That balance is added
                                // to the per-currency total. In the example above, 90 is added
                                // when the view reaches the next account.
                                ostatkiInv[i] += prevval;
                            }
                        }
                        i++;
                    }
                    prevName = currentRow["account"].ToString();   
                    prevRow  = currentRow;
                }
                // Removing the sort returns the view to the query's date order for display before
                // the total row is added.
                ds_ostatki.Tables[0].DefaultView.Sort="";

                // MyDate1 is given as the label column. The loop that follows writes into whatever
                // row is last in the table once this call returns.
                mainForm.addRezRow2(ostatkiDataGrid,ds_ostatki.Tables[0],null,"MyDate1",strInv);

                i = 0;

                // After the loop, prevRow is the last account's last row. Its balance is added
                // here because no later account change adds it. If account A ends at 90 and B at
                // 40, the last row shows 130.
                foreach (DataRowView drv_cur in dv_cur)
                {
                    string dd = prevRow["money"+drv_cur["Cikl"].ToString()].ToString();
                    if (dd=="")
                        dd = "0";
	                double prevval = Convert.ToDouble(dd);
                    ostatkiInv[i] += prevval;
                    ds_ostatki.Tables[0].Rows[ds_ostatki.Tables[0].Rows.Count-1]["money"+drv_cur["Cikl"].ToString()] = ostatkiInv[i++];
                }
            }

            ostatkiDataGrid.DataSource = ds_ostatki.Tables[0];
            dv_cur.Dispose();
            mainForm.loadColumns(ostatkiDataGrid);            

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Merges rows that share the same text in fld by adding every other column as a number,
        /// with empty or null counted as 0. For example, two "Cash" rows with 100 and 50 become one
        /// row with 150. It is called where several queries append rows for the same key to one
        /// table.
        /// </summary>
        private void GroupByTable(DataTable table,string fld)
        {
            bool merged = true;
            while (merged)
            {
                merged = false;
                // After each merge both loops stop and the scan restarts from the top, because
                // removing dr2 changes the Rows collection being enumerated. The outer loop ends
                // only after a full pass finds no pair. Rows whose key is null compare as "" and
                // merge with each other.
                foreach(DataRow dr in table.Rows)
                {
                    foreach(DataRow dr2 in table.Rows)
                    {
                        if (dr[fld].ToString()==dr2[fld].ToString() && dr!=dr2)
                        {
                            foreach(DataColumn dc in table.Columns)
                            {
                                if (dc.ColumnName!=fld)
                                {
                                    string d1 = dr[dc.ColumnName].ToString();
                                    string d2 = dr2[dc.ColumnName].ToString();
                                    if (d1=="")
                                        d1 = "0";
                                    if (d2=="")
                                        d2 = "0";
                                    dr[dc.ColumnName] = Convert.ToDouble(d1)+Convert.ToDouble(d2); 
                                }
                            }
                            table.Rows.Remove(dr2);
                            merged = true;
                            break;
                        }
                    }
                    if (merged)
                        break;
                }
            }
        }
        /// <summary>
        /// Fills three grids. Expenses (DohodE) and incomes (DohodI) are summed by whichever of
        /// account, category, subcategory and unit are checked, optionally with debt movements
        /// added. A three-row summary (DohodS) holds expenses, incomes and their difference.
        /// </summary>
        private void refreshDohod()
        {
            Cursor.Current = Cursors.WaitCursor;
            ds_dohod.Clear();

            // The same 18 height as the other single-line reports; the rate report uses 33 for its
            // two-line headers.
            dohodDataGridE.ColumnHeaderHeight=18;
            dohodDataGridS.ColumnHeaderHeight=18;
            dohodDataGridI.ColumnHeaderHeight=18;

            dohod_styleI.GridColumnStyles.Clear();
            dohod_styleS.GridColumnStyles.Clear();
            dohod_styleE.GridColumnStyles.Clear();

            // Each grouping column is added with a trailing comma so the currency sums can follow
            // directly in the select list. The same string later becomes the GROUP BY list.
            string fields="";


            ColoredTextBoxColumn tbc;

            // Each checked option adds both a select column and a style whose MappingName matches
            // the name the query returns, so the grid shows exactly the columns that were
            // selected.
            if (dohodProp.accounts.Checked)
            {
                fields+="Accounts.Account,";

                tbc = new ColoredTextBoxColumn();
                tbc.MappingName = "Account";
                tbc.Width = 100;
                tbc.NullText="";
                tbc.HeaderText = Properties.Resources.AccountDesc;
                dohod_styleE.GridColumnStyles.Add(tbc);

            }
            if (dohodProp.categories.Checked)
            {
                fields+="Category.Category,";

                tbc = new ColoredTextBoxColumn();
                tbc.MappingName = "Category";
                tbc.Width = 100;
                tbc.NullText="";
                tbc.HeaderText = Properties.Resources.Category;
                dohod_styleE.GridColumnStyles.Add(tbc);
            }
            if (dohodProp.subcategories.Checked)
            {
                fields+="SubCategory.SubCategory,";

                tbc = new ColoredTextBoxColumn();
                tbc.MappingName = "SubCategory";
                tbc.Width = 100;
                tbc.NullText="";
                tbc.HeaderText = Properties.Resources.SubCategory;
                dohod_styleE.GridColumnStyles.Add(tbc);
            }
            // Quantity is summed in the select rather than grouped, while Units.Unit joins the
            // grouping, so each unit gets its own quantity total.
            if (dohodProp.count.Checked)
            {
                tbc = new ColoredTextBoxColumn();
                tbc.MappingName = "Quantity";
                tbc.Width = 80;
                tbc.NullText="";
                tbc.HeaderText = Properties.Resources.Quantity;
                dohod_styleE.GridColumnStyles.Add(tbc);

                fields+="Units.Unit,";

                tbc = new ColoredTextBoxColumn();
                tbc.MappingName = "Unit";
                tbc.Width = 80;
                tbc.NullText="";
                tbc.HeaderText = Properties.Resources.Unit;
                dohod_styleE.GridColumnStyles.Add(tbc);
            }

            DataView dv_cur = new DataView(mainForm.ds_currency.Tables[0]);

            string strExpenses = "";
            string strFrom     = "";
            string strWhere    = "";
            string strInv      = "";

            // Index 0 gives one money column per currency, each summed separately. Any other index
            // gives a single column converted into the default currency.
            if (dohodProp.currency.SelectedIndex==0)
            {
                foreach (DataRowView drv_cur in dv_cur)
                {
                    tbc = new ColoredTextBoxColumn();
                    tbc.MappingName = "money"+drv_cur["Cikl"].ToString();
                    strInv = strInv + (strInv=="" ? "" : ",") + tbc.MappingName;
                    tbc.Width = 60;

                    tbc.Format = "0.00 '"+(mainForm.curdescr?drv_cur["NameShort"].ToString():"")+"'";
                    tbc.NullText="0.00 "+(mainForm.curdescr?drv_cur["NameShort"].ToString():"");
                    tbc.Alignment = HorizontalAlignment.Right;
                    tbc.NeedBackground+=new ColoredTextBoxColumn.NeedBackgroundEventHandler(MoneyColumnPaint);

                    tbc.HeaderText = drv_cur["NameFull"].ToString();
                    dohod_styleE.GridColumnStyles.Add(tbc);

                    strExpenses = strExpenses + (strExpenses=="" ? "" : ",")+ "sum(ex"+drv_cur["Cikl"].ToString()+".money) as money"+drv_cur["Cikl"].ToString();
                    // Each currency alias exX matches the base expenses row by cikl only when the
                    // row's numcurrency is X. So exX.money is non-null only in the column of the
                    // row's own currency, which splits one money column into one column per
                    // currency.
                    strFrom     = strFrom + " expenses ex"+drv_cur["Cikl"].ToString()+" right join ";
                    strWhere    = " on expenses.cikl=ex"+drv_cur["Cikl"].ToString()+".cikl and  ex"+drv_cur["Cikl"].ToString()+".numcurrency="+drv_cur["Cikl"].ToString()+strWhere;
                }
            }else
            {
                // In the converted view there is one "money" column headed and formatted with the
                // default currency's names.
                tbc = new ColoredTextBoxColumn();
                tbc.MappingName = "money";
                strInv = "money";
                tbc.Width = 60;

                tbc.Format = "0.00 '"+(mainForm.curdescr?mainForm.defaultCurrencyShortName:"")+"'";
                tbc.NullText="0.00 "+(mainForm.curdescr?mainForm.defaultCurrencyShortName:"");
                tbc.Alignment = HorizontalAlignment.Right;
                tbc.NeedBackground+=new ColoredTextBoxColumn.NeedBackgroundEventHandler(MoneyColumnPaint);
                tbc.HeaderText = mainForm.defaultCurrencyFullName;
                dohod_styleE.GridColumnStyles.Add(tbc);
            

                foreach (DataRowView drv_cur in dv_cur)
                {
                    // The per-currency sums are joined with + into one expression. Amounts in
                    // other currencies are multiplied by their stored rate, and null is taken as 0
                    // so one missing currency cannot null the whole sum. For example, 10 in
                    // currency 2 at rate 3 plus 5 in the default currency gives 35.
                    strExpenses = strExpenses + (strExpenses=="" ? "" : "+")+ "sum(case when ex"+drv_cur["Cikl"].ToString()+".money" + (drv_cur["Cikl"].ToString()!=mainForm.defaultCurrency ? "*ex"+drv_cur["Cikl"].ToString()+".rate":"")+" is null then 0 else ex"+drv_cur["Cikl"].ToString()+".money" + (drv_cur["Cikl"].ToString()!=mainForm.defaultCurrency ? "*ex"+drv_cur["Cikl"].ToString()+".rate":"")+" end) ";
                    strFrom     = strFrom + " expenses ex"+drv_cur["Cikl"].ToString()+" right join ";
                    strWhere    = " on expenses.cikl=ex"+drv_cur["Cikl"].ToString()+".cikl and  ex"+drv_cur["Cikl"].ToString()+".numcurrency="+drv_cur["Cikl"].ToString()+strWhere;
                }

                strExpenses = strExpenses + " as money";
            }

            // fields always ends with a comma, and Substring drops it for GROUP BY. With none of
            // accounts, categories, subcategories or count checked the list is empty and the
            // sums are taken over all rows, without GROUP BY.
            da.SelectCommand.CommandText = "select "+
                                            fields+
                                            strExpenses+(dohodProp.count.Checked ? ",Sum(expenses.Quantity) as Quantity" : "")+
                                            " from accounts,CategoryExpenses as Category,SubcategoryExpenses as Subcategory,"                                              +strFrom+
                                            " (expenses left join units on units.cikl=expenses.unit) "                                              +strWhere+
                                            " where accounts.cikl=expenses.account and expenses.subcategory=subcategory.cikl and subcategory.category=category.cikl and "+
                                            string.Format(flt_dohod,"Expenses")+
                                            (fields=="" ? "" : " group by "+fields.Substring(0,fields.Length-1));
            // DohodE is bound right after the expense fill. The debt fills below add to the same
            // table, so the grid shows their rows too.
            da.Fill(ds_dohod,"DohodE");
            dohodDataGridE.DataSource = ds_dohod.Tables["DohodE"];

            // When debts are included, rows from Debtors and from CreditorsBack are appended to
            // the expense table. Repeated Fill calls with the same table name add rows to the
            // existing table.
            if (dohodProp.useDolg.Checked)
            {
                fields="";
                strExpenses="";
                strFrom="";
                strWhere="";
                if (dohodProp.accounts.Checked)
                {
                    fields+="Accounts.Account,";
                }
                if (dohodProp.subcategories.Checked)
                {
                    // The person name from DebtorsList is grouped in place of the subcategory. The
                    // category is a constant label, so it needs no grouping.
                    fields+="DebtorsList.FIO,";
                }
                if (dohodProp.currency.SelectedIndex==0)
                {
                    foreach (DataRowView drv_cur in dv_cur)
                    {
                        strExpenses = strExpenses + (strExpenses=="" ? "" : ",")+ "sum(dt"+drv_cur["Cikl"].ToString()+".money) as money"+drv_cur["Cikl"].ToString();
                        strFrom     = strFrom + " Debtors dt"+drv_cur["Cikl"].ToString()+" right join ";
                        strWhere    = " on Debtors.cikl=dt"+drv_cur["Cikl"].ToString()+".cikl and  dt"+drv_cur["Cikl"].ToString()+".numcurrency="+drv_cur["Cikl"].ToString()+strWhere;
                    }
                }else
                {
                    foreach (DataRowView drv_cur in dv_cur)
                    {
                        strExpenses = strExpenses + (strExpenses=="" ? "" : "+")+ "sum(case when dt"+drv_cur["Cikl"].ToString()+".money" + (drv_cur["Cikl"].ToString()!=mainForm.defaultCurrency ? "*dt"+drv_cur["Cikl"].ToString()+".rate":"")+" is null then 0 else dt"+drv_cur["Cikl"].ToString()+".money" + (drv_cur["Cikl"].ToString()!=mainForm.defaultCurrency ? "*dt"+drv_cur["Cikl"].ToString()+".rate":"")+" end) ";
                        strFrom     = strFrom + " Debtors dt"+drv_cur["Cikl"].ToString()+" right join ";
                        strWhere    = " on Debtors.cikl=dt"+drv_cur["Cikl"].ToString()+".cikl and  dt"+drv_cur["Cikl"].ToString()+".numcurrency="+drv_cur["Cikl"].ToString()+strWhere;
                    }

                    strExpenses = strExpenses + " as money";
                }

                // The column names match those of the expense query (Account, Category,
                // SubCategory, moneyX or money, Quantity, Unit), so the rows line up when
                // appended. Quantity counts debt records and Unit is a constant label. dontuseBack
                // keeps only rows with DebtStatus 0.
                da.SelectCommand.CommandText = "select "+
                                                (dohodProp.accounts.Checked ? "Accounts.Account," : "")+
                                                (dohodProp.categories.Checked ? "'"+Properties.Resources.RepDolg+"'as Category,"    : "")+
                                                (dohodProp.subcategories.Checked ? "DebtorsList.FIO as SubCategory," : "")+
                                                strExpenses+
                                                (dohodProp.count.Checked ? ",count(Debtors.cikl) as Quantity, '"+Properties.Resources.RepDolgUnit+"' as Unit" : "")+
                                                " from accounts,DebtorsList,"                                              +strFrom+
                                                " Debtors "                                              +strWhere+
                                                " where accounts.cikl=Debtors.account and Debtors.DebtorsList=DebtorsList.cikl and "+
                                                string.Format(flt_dohod,"Debtors")+
                                                (dohodProp.dontuseBack.Checked ? " and Debtors.DebtStatus=0": "")+
                                                (fields=="" ? "" : " group by "+fields.Substring(0,fields.Length-1));
                da.Fill(ds_dohod,"DohodE");

                fields="";
                strExpenses="";
                strFrom="";
                strWhere="";
                if (dohodProp.accounts.Checked)
                {
                    fields+="Accounts.Account,";
                }
                if (dohodProp.subcategories.Checked)
                {
                    fields+="CreditorsList.FIO,";
                }
                if (dohodProp.currency.SelectedIndex==0)
                {
                    foreach (DataRowView drv_cur in dv_cur)
                    {
                        strExpenses = strExpenses + (strExpenses=="" ? "" : ",")+ "sum(cr"+drv_cur["Cikl"].ToString()+".money) as money"+drv_cur["Cikl"].ToString();
                        strFrom     = strFrom + " CreditorsBack cr"+drv_cur["Cikl"].ToString()+" right join ";
                        strWhere    = " on CreditorsBack.cikl=cr"+drv_cur["Cikl"].ToString()+".cikl and  cr"+drv_cur["Cikl"].ToString()+".numcurrency="+drv_cur["Cikl"].ToString()+strWhere;
                    }
                }else
                {
                    foreach (DataRowView drv_cur in dv_cur)
                    {
                        strExpenses = strExpenses + (strExpenses=="" ? "" : "+")+ "sum(case when cr"+drv_cur["Cikl"].ToString()+".money" + (drv_cur["Cikl"].ToString()!=mainForm.defaultCurrency ? "*cr"+drv_cur["Cikl"].ToString()+".rate":"")+" is null then 0 else cr"+drv_cur["Cikl"].ToString()+".money" + (drv_cur["Cikl"].ToString()!=mainForm.defaultCurrency ? "*cr"+drv_cur["Cikl"].ToString()+".rate":"")+" end) ";
                        strFrom     = strFrom + " CreditorsBack cr"+drv_cur["Cikl"].ToString()+" right join ";
                        strWhere    = " on CreditorsBack.cikl=cr"+drv_cur["Cikl"].ToString()+".cikl and  cr"+drv_cur["Cikl"].ToString()+".numcurrency="+drv_cur["Cikl"].ToString()+strWhere;
                    }

                    strExpenses = strExpenses + " as money";
                }

                // CreditorsBack rows reach the account and the person through Creditors via
                // CiklCred. Their date filter is applied to CreditorsBack.MyDate, and the status
                // test to Creditors.DebtStatus.
                da.SelectCommand.CommandText = "select "+
                                                (dohodProp.accounts.Checked ? "Accounts.Account," : "")+
                                                (dohodProp.categories.Checked ? "'"+Properties.Resources.RepDolgReturn+"'as Category,"    : "")+
                                                (dohodProp.subcategories.Checked ? "CreditorsList.FIO as SubCategory," : "")+
                                                strExpenses+
                                                (dohodProp.count.Checked ? ",count(CreditorsBack.cikl) as Quantity, '"+Properties.Resources.RepDolgUnit+"' as Unit" : "")+
                                                " from accounts,CreditorsList,Creditors,"                                              +strFrom+
                                                " CreditorsBack "                                              +strWhere+
                                                " where accounts.cikl=Creditors.account and CreditorsBack.CiklCred=Creditors.cikl and Creditors.CreditorsList=CreditorsList.cikl and "+
                                                string.Format(flt_dohod,"CreditorsBack")+
                                                (dohodProp.dontuseBack.Checked ? " and Creditors.DebtStatus=0": "")+
                                                (fields=="" ? "" : " group by "+fields.Substring(0,fields.Length-1));
                da.Fill(ds_dohod,"DohodE");

            }

            // With accounts as the only grouping, the expense query and both debt queries can each
            // return a row for the same account. GroupByTable folds these into one row per
            // account.
            if(dohodProp.accounts.Checked && !dohodProp.categories.Checked && !dohodProp.subcategories.Checked && !dohodProp.count.Checked)
            {
                GroupByTable(ds_dohod.Tables["DohodE"],"Account");
            }


            // The first grouping column that is checked is passed as the label column for
            // addRezRow2; with count alone there is none, and the total row gets no label.
            mainForm.addRezRow2(dohodDataGridE,ds_dohod.Tables["DohodE"],null,
                                                dohodProp.accounts.Checked ? "Account" : dohodProp.categories.Checked ? "Category" : dohodProp.subcategories.Checked ? "SubCategory" : "",
                                                strInv);

            // The income half repeats the expense half with its own style list, which was cleared
            // at the start, and with strInv rebuilt for the income grid's total.
            fields="";
            if (dohodProp.accounts.Checked)
            {
                fields+="Accounts.Account,";

                tbc = new ColoredTextBoxColumn();
                tbc.MappingName = "Account";
                tbc.Width = 100;
                tbc.NullText="";
                tbc.HeaderText = Properties.Resources.AccountDesc;
                dohod_styleI.GridColumnStyles.Add(tbc);

            }
            if (dohodProp.categories.Checked)
            {
                fields+="Category.Category,";

                tbc = new ColoredTextBoxColumn();
                tbc.MappingName = "Category";
                tbc.Width = 100;
                tbc.NullText="";
                tbc.HeaderText = Properties.Resources.Category;
                dohod_styleI.GridColumnStyles.Add(tbc);
            }
            if (dohodProp.subcategories.Checked)
            {
                fields+="SubCategory.SubCategory,";

                tbc = new ColoredTextBoxColumn();
                tbc.MappingName = "SubCategory";
                tbc.Width = 100;
                tbc.NullText="";
                tbc.HeaderText = Properties.Resources.SubCategory;
                dohod_styleI.GridColumnStyles.Add(tbc);
            }
            if (dohodProp.count.Checked)
            {
                tbc = new ColoredTextBoxColumn();
                tbc.MappingName = "Quantity";
                tbc.Width = 80;
                tbc.NullText="";
                tbc.HeaderText = Properties.Resources.Quantity;
                dohod_styleI.GridColumnStyles.Add(tbc);

                fields+="Units.Unit,";

                tbc = new ColoredTextBoxColumn();
                tbc.MappingName = "Unit";
                tbc.Width = 80;
                tbc.NullText="";
                tbc.HeaderText = Properties.Resources.Unit;
                dohod_styleI.GridColumnStyles.Add(tbc);
            }

            strExpenses = "";
            strFrom     = "";
            strWhere    = "";
            strInv      = "";

            if (dohodProp.currency.SelectedIndex==0)
            {
                foreach (DataRowView drv_cur in dv_cur)
                {
                    tbc = new ColoredTextBoxColumn();
                    tbc.MappingName = "money"+drv_cur["Cikl"].ToString();
                    strInv = strInv + (strInv=="" ? "" : ",") + tbc.MappingName;
                    tbc.Width = 60;

                    tbc.Format = "0.00 '"+(mainForm.curdescr?drv_cur["NameShort"].ToString():"")+"'";
                    tbc.NullText="0.00 "+(mainForm.curdescr?drv_cur["NameShort"].ToString():"");
                    tbc.Alignment = HorizontalAlignment.Right;
                    tbc.NeedBackground+=new ColoredTextBoxColumn.NeedBackgroundEventHandler(MoneyColumnPaint);
                    tbc.HeaderText = drv_cur["NameFull"].ToString();
                    dohod_styleI.GridColumnStyles.Add(tbc);

                    strExpenses = strExpenses + (strExpenses=="" ? "" : ",")+ "sum(in"+drv_cur["Cikl"].ToString()+".money) as money"+drv_cur["Cikl"].ToString();
                    strFrom     = strFrom + " Incomes in"+drv_cur["Cikl"].ToString()+" right join ";
                    strWhere    = " on Incomes.cikl=in"+drv_cur["Cikl"].ToString()+".cikl and  in"+drv_cur["Cikl"].ToString()+".numcurrency="+drv_cur["Cikl"].ToString()+strWhere;
                }
            }else
            {
                tbc = new ColoredTextBoxColumn();
                tbc.MappingName = "money";
                strInv = "money";
                tbc.Width = 60;

                tbc.Format = "0.00 '"+(mainForm.curdescr?mainForm.defaultCurrencyShortName:"")+"'";
                tbc.NullText="0.00 "+(mainForm.curdescr?mainForm.defaultCurrencyShortName:"");
                tbc.Alignment = HorizontalAlignment.Right;
                tbc.NeedBackground+=new ColoredTextBoxColumn.NeedBackgroundEventHandler(MoneyColumnPaint);
                tbc.HeaderText = mainForm.defaultCurrencyFullName;
                dohod_styleI.GridColumnStyles.Add(tbc);
            

                foreach (DataRowView drv_cur in dv_cur)
                {
                    strExpenses = strExpenses + (strExpenses=="" ? "" : "+")+ "sum(case when in"+drv_cur["Cikl"].ToString()+".money" + (drv_cur["Cikl"].ToString()!=mainForm.defaultCurrency ? "*in"+drv_cur["Cikl"].ToString()+".rate":"")+" is null then 0 else in"+drv_cur["Cikl"].ToString()+".money" + (drv_cur["Cikl"].ToString()!=mainForm.defaultCurrency ? "*in"+drv_cur["Cikl"].ToString()+".rate":"")+" end  ) ";
                    strFrom     = strFrom + " Incomes in"+drv_cur["Cikl"].ToString()+" right join ";
                    strWhere    = " on Incomes.cikl=in"+drv_cur["Cikl"].ToString()+".cikl and  in"+drv_cur["Cikl"].ToString()+".numcurrency="+drv_cur["Cikl"].ToString()+strWhere;
                }

                strExpenses = strExpenses + " as money";
            }

            da.SelectCommand.CommandText = "select "+
                                            fields+
                                            strExpenses+(dohodProp.count.Checked ? ",Sum(Incomes.Quantity) as Quantity" : "")+
                                            " from accounts,CategoryIncomes as Category,SubcategoryIncomes as Subcategory,"                                              +strFrom+
                                            " (Incomes left join units on units.cikl=Incomes.unit) "                                              +strWhere+
                                            " where accounts.cikl=Incomes.account and Incomes.subcategory=subcategory.cikl and subcategory.category=category.cikl and "+
                                            string.Format(flt_dohod,"Incomes")+
                                            (fields=="" ? "" : " group by "+fields.Substring(0,fields.Length-1));
            da.Fill(ds_dohod,"DohodI");
            dohodDataGridI.DataSource = ds_dohod.Tables["DohodI"];

            // For incomes, debt rows come from Creditors and from DebtorsBack, reached through
            // Debtors via CiklDebt. They are built the same way as the expense-side debt rows.
            if (dohodProp.useDolg.Checked)
            {
                fields="";
                strExpenses="";
                strFrom="";
                strWhere="";

                // взяты долги
                if (dohodProp.accounts.Checked)
                {
                    fields+="Accounts.Account,";
                }
                if (dohodProp.subcategories.Checked)
                {
                    fields+="CreditorsList.FIO,";
                }
                if (dohodProp.currency.SelectedIndex==0)
                {
                    foreach (DataRowView drv_cur in dv_cur)
                    {
                        strExpenses = strExpenses + (strExpenses=="" ? "" : ",")+ "sum(dt"+drv_cur["Cikl"].ToString()+".money) as money"+drv_cur["Cikl"].ToString();
                        strFrom     = strFrom + " Creditors dt"+drv_cur["Cikl"].ToString()+" right join ";
                        strWhere    = " on Creditors.cikl=dt"+drv_cur["Cikl"].ToString()+".cikl and  dt"+drv_cur["Cikl"].ToString()+".numcurrency="+drv_cur["Cikl"].ToString()+strWhere;
                    }
                }else
                {
                    foreach (DataRowView drv_cur in dv_cur)
                    {
                        strExpenses = strExpenses + (strExpenses=="" ? "" : "+")+ "sum(case when dt"+drv_cur["Cikl"].ToString()+".money" + (drv_cur["Cikl"].ToString()!=mainForm.defaultCurrency ? "*dt"+drv_cur["Cikl"].ToString()+".rate":"")+" is null then 0 else dt"+drv_cur["Cikl"].ToString()+".money" + (drv_cur["Cikl"].ToString()!=mainForm.defaultCurrency ? "*dt"+drv_cur["Cikl"].ToString()+".rate":"")+" end) ";
                        strFrom     = strFrom + " Creditors dt"+drv_cur["Cikl"].ToString()+" right join ";
                        strWhere    = " on Creditors.cikl=dt"+drv_cur["Cikl"].ToString()+".cikl and  dt"+drv_cur["Cikl"].ToString()+".numcurrency="+drv_cur["Cikl"].ToString()+strWhere;
                    }

                    strExpenses = strExpenses + " as money";
                }

                da.SelectCommand.CommandText = "select "+
                                                (dohodProp.accounts.Checked ? "Accounts.Account," : "")+
                                                (dohodProp.categories.Checked ? "'"+Properties.Resources.RepDolg+"'as Category,"    : "")+
                                                (dohodProp.subcategories.Checked ? "CreditorsList.FIO as SubCategory," : "")+
                                                strExpenses+
                                                (dohodProp.count.Checked ? ",count(Creditors.cikl) as Quantity, '"+Properties.Resources.RepDolgUnit+"' as Unit" : "")+
                                                " from accounts,CreditorsList,"                                              +strFrom+
                                                " Creditors "                                              +strWhere+
                                                " where accounts.cikl=Creditors.account and Creditors.CreditorsList=CreditorsList.cikl and "+
                                                string.Format(flt_dohod,"Creditors")+
                                                (dohodProp.dontuseBack.Checked ? " and Creditors.DebtStatus=0": "")+
                                                (fields=="" ? "" : " group by "+fields.Substring(0,fields.Length-1));
                da.Fill(ds_dohod,"DohodI");

                // отданы долги
                fields="";
                strExpenses="";
                strFrom="";
                strWhere="";
                if (dohodProp.accounts.Checked)
                {
                    fields+="Accounts.Account,";
                }
                if (dohodProp.subcategories.Checked)
                {
                    fields+="DebtorsList.FIO,";
                }
                if (dohodProp.currency.SelectedIndex==0)
                {
                    foreach (DataRowView drv_cur in dv_cur)
                    {
                        strExpenses = strExpenses + (strExpenses=="" ? "" : ",")+ "sum(cr"+drv_cur["Cikl"].ToString()+".money) as money"+drv_cur["Cikl"].ToString();
                        strFrom     = strFrom + " DebtorsBack cr"+drv_cur["Cikl"].ToString()+" right join ";
                        strWhere    = " on DebtorsBack.cikl=cr"+drv_cur["Cikl"].ToString()+".cikl and  cr"+drv_cur["Cikl"].ToString()+".numcurrency="+drv_cur["Cikl"].ToString()+strWhere;
                    }
                }else
                {
                    foreach (DataRowView drv_cur in dv_cur)
                    {
                        strExpenses = strExpenses + (strExpenses=="" ? "" : "+")+ "sum(case when cr"+drv_cur["Cikl"].ToString()+".money" + (drv_cur["Cikl"].ToString()!=mainForm.defaultCurrency ? "*cr"+drv_cur["Cikl"].ToString()+".rate":"")+" is null then 0 else cr"+drv_cur["Cikl"].ToString()+".money" + (drv_cur["Cikl"].ToString()!=mainForm.defaultCurrency ? "*cr"+drv_cur["Cikl"].ToString()+".rate":"")+" end) ";
                        strFrom     = strFrom + " DebtorsBack cr"+drv_cur["Cikl"].ToString()+" right join ";
                        strWhere    = " on DebtorsBack.cikl=cr"+drv_cur["Cikl"].ToString()+".cikl and  cr"+drv_cur["Cikl"].ToString()+".numcurrency="+drv_cur["Cikl"].ToString()+strWhere;
                    }

                    strExpenses = strExpenses + " as money";
                }

                da.SelectCommand.CommandText = "select "+
                                                (dohodProp.accounts.Checked ? "Accounts.Account," : "")+
                                                (dohodProp.categories.Checked ? "'"+Properties.Resources.RepDolgReturn+"'as Category,"    : "")+
                                                (dohodProp.subcategories.Checked ? "DebtorsList.FIO as SubCategory," : "")+
                                                strExpenses+
                                                (dohodProp.count.Checked ? ",count(DebtorsBack.cikl) as Quantity, '"+Properties.Resources.RepDolgUnit+"' as Unit" : "")+
                                                " from accounts,DebtorsList,Debtors,"                                              +strFrom+
                                                " DebtorsBack "                                              +strWhere+
                                                " where accounts.cikl=Debtors.account and DebtorsBack.CiklDebt=Debtors.cikl and Debtors.DebtorsList=DebtorsList.cikl and "+
                                                string.Format(flt_dohod,"DebtorsBack")+
                                                (dohodProp.dontuseBack.Checked ? " and Debtors.DebtStatus=0": "")+
                                                (fields=="" ? "" : " group by "+fields.Substring(0,fields.Length-1));
                da.Fill(ds_dohod,"DohodI");
            }

            // The same account-only merge as for expenses, for the same reason.
            if(dohodProp.accounts.Checked && !dohodProp.categories.Checked && !dohodProp.subcategories.Checked && !dohodProp.count.Checked)
            {
                GroupByTable(ds_dohod.Tables["DohodI"],"Account");
            }

            mainForm.addRezRow2(dohodDataGridI,ds_dohod.Tables["DohodI"],null,
                                                dohodProp.accounts.Checked ? "Account" : dohodProp.categories.Checked ? "Category" : dohodProp.subcategories.Checked ? "SubCategory" : "",
                                                strInv);

            // A query with no FROM returns exactly one row: an empty title plus one zero money
            // column per currency, or a single s column. Starting from a fill gives the summary
            // table its columns and their types without declaring them in code.
            da.SelectCommand.CommandText = "select '' as title";
            tbc = new ColoredTextBoxColumn();
            tbc.MappingName = "title";
            tbc.Width = 100;
            tbc.NullText="";
            tbc.HeaderText = "";
            dohod_styleS.GridColumnStyles.Add(tbc);
            if (dohodProp.currency.SelectedIndex==1)
            {
                tbc = new ColoredTextBoxColumn();
                tbc.MappingName = "s";
                tbc.Width = 80;
                tbc.Format = "0.00 '"+(mainForm.curdescr?mainForm.defaultCurrencyShortName:"")+"'";
                tbc.NullText="0.00 "+(mainForm.curdescr?mainForm.defaultCurrencyShortName:"");
                tbc.Alignment = HorizontalAlignment.Right;
                tbc.HeaderText = mainForm.defaultCurrencyFullName;
                tbc.NeedBackground+=new ColoredTextBoxColumn.NeedBackgroundEventHandler(MoneyColumnPaint);
                dohod_styleS.GridColumnStyles.Add(tbc);
                da.SelectCommand.CommandText = da.SelectCommand.CommandText+",convert(money,0) as s";
            }else
                foreach (DataRowView drv_cur in dv_cur)
                {
                    da.SelectCommand.CommandText = da.SelectCommand.CommandText+",convert(money,0) as s"+drv_cur["cikl"].ToString();
                    tbc = new ColoredTextBoxColumn();
                    tbc.MappingName = "s"+drv_cur["cikl"].ToString();
                    tbc.Width = 80;
                    tbc.Format = "0.00 '"+(mainForm.curdescr?drv_cur["NameShort"].ToString():"")+"'";
                    tbc.NullText="0.00 "+(mainForm.curdescr?drv_cur["NameShort"].ToString():"");
                    tbc.Alignment = HorizontalAlignment.Right;
                    tbc.NeedBackground+=new ColoredTextBoxColumn.NeedBackgroundEventHandler(MoneyColumnPaint);
                    tbc.HeaderText = drv_cur["NameFull"].ToString();
                    dohod_styleS.GridColumnStyles.Add(tbc);
                }

            da.Fill(ds_dohod,"DohodS");
            // Two empty rows are added to the one fetched row, giving rows 0, 1 and 2 for
            // expenses, incomes and the result.
            ds_dohod.Tables["DohodS"].Rows.Add(new object[]{});
            ds_dohod.Tables["DohodS"].Rows.Add(new object[]{});
            ds_dohod.Tables["DohodS"].Rows[0]["title"]=Properties.Resources.ExpensesColumnDescr;
            ds_dohod.Tables["DohodS"].Rows[1]["title"]=Properties.Resources.IncomesColumnDescr;
            ds_dohod.Tables["DohodS"].Rows[2]["title"]=Properties.Resources.Itogo;
            dohodDataGridS.DataSource = ds_dohod.Tables["DohodS"];


            if (dohodProp.currency.SelectedIndex==1)
            {
                // Each value is read from the last row of DohodE or DohodI, which is read after
                // addRezRow2 has run on that table.
                ds_dohod.Tables["DohodS"].Rows[0]["s"]=ds_dohod.Tables["DohodE"].Rows[ds_dohod.Tables["DohodE"].Rows.Count-1]["money"];
                ds_dohod.Tables["DohodS"].Rows[1]["s"]=ds_dohod.Tables["DohodI"].Rows[ds_dohod.Tables["DohodI"].Rows.Count-1]["money"];
            
                string d1 = ds_dohod.Tables["DohodS"].Rows[0]["s"].ToString();
                string d2 = ds_dohod.Tables["DohodS"].Rows[1]["s"].ToString();
                if (d1=="")
                    d1 = "0";
                if (d2=="")
                    d2 = "0";
                // The result is incomes minus expenses, with empty counted as 0. Expenses of 1200
                // and incomes of 1500 give 300; a negative result is drawn red by
                // MoneyColumnPaint.
                ds_dohod.Tables["DohodS"].Rows[2]["s"] = Convert.ToDouble(d2)-Convert.ToDouble(d1); 
            }else
                foreach (DataRowView drv_cur in dv_cur)
                {
                    ds_dohod.Tables["DohodS"].Rows[0]["s"+drv_cur["cikl"].ToString()]=ds_dohod.Tables["DohodE"].Rows[ds_dohod.Tables["DohodE"].Rows.Count-1]["money"+drv_cur["cikl"].ToString()];
                    ds_dohod.Tables["DohodS"].Rows[1]["s"+drv_cur["cikl"].ToString()]=ds_dohod.Tables["DohodI"].Rows[ds_dohod.Tables["DohodI"].Rows.Count-1]["money"+drv_cur["cikl"].ToString()];
                    string d1 = ds_dohod.Tables["DohodS"].Rows[0]["s"+drv_cur["cikl"].ToString()].ToString();
                    string d2 = ds_dohod.Tables["DohodS"].Rows[1]["s"+drv_cur["cikl"].ToString()].ToString();
                    if (d1=="")
                        d1 = "0";
                    if (d2=="")
                        d2 = "0";
                    ds_dohod.Tables["DohodS"].Rows[2]["s"+drv_cur["cikl"].ToString()] = Convert.ToDouble(d2)-Convert.ToDouble(d1); 
                }

            // Column layouts are restored only after all three grids are bound. menuItem7 saves
            // them before calling this method.
            mainForm.loadColumns(dohodDataGridE);            
            mainForm.loadColumns(dohodDataGridS);            
            mainForm.loadColumns(dohodDataGridI);            

            Cursor.Current = Cursors.Default;
        }
        /// <summary>
        /// Works like refreshDohod, but rows are keyed only by date, folded to day, month or year.
        /// Debt rows are merged into their dates, each grid gets a total row, and a three-row
        /// summary of expenses, incomes and their difference is added.
        /// </summary>
        private void refreshDohodG()
        {
            Cursor.Current = Cursors.WaitCursor;
            ds_dohodG.Clear();

            dohodGDataGridE.ColumnHeaderHeight=18;
            dohodGDataGridS.ColumnHeaderHeight=18;
            dohodGDataGridI.ColumnHeaderHeight=18;

            dohodG_styleI.GridColumnStyles.Clear();
            dohodG_styleS.GridColumnStyles.Clear();
            dohodG_styleE.GridColumnStyles.Clear();

            // field holds {0} for the table name, so the same date expression is used on Expenses,
            // Debtors, CreditorsBack, Incomes, Creditors and DebtorsBack. Each query formats it
            // twice, once for the select list and once for GROUP BY.
            string field = "{0}.MyDate";
            if (dohodGroup==1)
            {
                field = "convert(datetime,convert(nvarchar,DATEPART(mm, {0}.mydate))+'/01/'+convert(nvarchar,DATEPART(yyyy, {0}.mydate)))";
            }else
            if (dohodGroup==2)
            {
                field = "convert(datetime,'01/01/'+convert(nvarchar,DATEPART(yyyy, {0}.mydate)))";
            }

            ColoredTextBoxColumn tbc;
            tbc = new ColoredTextBoxColumn();
            tbc.MappingName = "MyDate1";
            tbc.Format = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            tbc.Width = 80;
            tbc.HeaderText = Properties.Resources.Date;
            if (dohodGroup==1)
            {
                tbc.Format = "MMMM yyyy";
            }else
            if (dohodGroup==2)
            {
                tbc.Format = "yyyy";
            }   
            dohodG_styleE.GridColumnStyles.Add(tbc);

            DataView dv_cur = new DataView(mainForm.ds_currency.Tables[0]);

            string strExpenses = "";
            string strFrom     = "";
            string strWhere    = "";
            string strInv      = "";

            if (dohodGProp.currency.SelectedIndex==0)
            {
                foreach (DataRowView drv_cur in dv_cur)
                {
                    tbc = new ColoredTextBoxColumn();
                    tbc.MappingName = "money"+drv_cur["Cikl"].ToString();
                    strInv = strInv + (strInv=="" ? "" : ",") + tbc.MappingName;
                    tbc.Width = 60;

                    tbc.Format = "0.00 '"+(mainForm.curdescr?drv_cur["NameShort"].ToString():"")+"'";
                    tbc.NullText="0.00 "+(mainForm.curdescr?drv_cur["NameShort"].ToString():"");
                    tbc.Alignment = HorizontalAlignment.Right;
                    tbc.NeedBackground+=new ColoredTextBoxColumn.NeedBackgroundEventHandler(MoneyColumnPaint);
                    tbc.HeaderText = drv_cur["NameFull"].ToString();
                    dohodG_styleE.GridColumnStyles.Add(tbc);

                    strExpenses = strExpenses + (strExpenses=="" ? "" : ",")+ "sum(ex"+drv_cur["Cikl"].ToString()+".money) as money"+drv_cur["Cikl"].ToString();
                    strFrom     = strFrom + " expenses ex"+drv_cur["Cikl"].ToString()+" right join ";
                    strWhere    = " on expenses.cikl=ex"+drv_cur["Cikl"].ToString()+".cikl and  ex"+drv_cur["Cikl"].ToString()+".numcurrency="+drv_cur["Cikl"].ToString()+strWhere;
                }
            }else
            {
                tbc = new ColoredTextBoxColumn();
                tbc.MappingName = "money";
                strInv = "money";
                tbc.Width = 60;

                tbc.Format = "0.00 '"+(mainForm.curdescr?mainForm.defaultCurrencyShortName:"")+"'";
                tbc.NullText="0.00 "+(mainForm.curdescr?mainForm.defaultCurrencyShortName:"");
                tbc.Alignment = HorizontalAlignment.Right;
                tbc.NeedBackground+=new ColoredTextBoxColumn.NeedBackgroundEventHandler(MoneyColumnPaint);
                tbc.HeaderText = mainForm.defaultCurrencyFullName;
                dohodG_styleE.GridColumnStyles.Add(tbc);
            

                foreach (DataRowView drv_cur in dv_cur)
                {
                    strExpenses = strExpenses + (strExpenses=="" ? "" : "+")+ "sum(case when ex"+drv_cur["Cikl"].ToString()+".money" + (drv_cur["Cikl"].ToString()!=mainForm.defaultCurrency ? "*ex"+drv_cur["Cikl"].ToString()+".rate":"")+" is null then 0 else ex"+drv_cur["Cikl"].ToString()+".money" + (drv_cur["Cikl"].ToString()!=mainForm.defaultCurrency ? "*ex"+drv_cur["Cikl"].ToString()+".rate":"")+" end) ";
                    strFrom     = strFrom + " expenses ex"+drv_cur["Cikl"].ToString()+" right join ";
                    strWhere    = " on expenses.cikl=ex"+drv_cur["Cikl"].ToString()+".cikl and  ex"+drv_cur["Cikl"].ToString()+".numcurrency="+drv_cur["Cikl"].ToString()+strWhere;
                }

                strExpenses = strExpenses + " as money";
            }

            // Expenses are grouped by the formatted date only. The same {0} placeholder in
            // flt_dohodG is replaced with "Expenses", so the date filter also applies to
            // expenses.MyDate.
            da.SelectCommand.CommandText = "select "+
                                            string.Format(field,"Expenses")+" as MyDate1,"+
                                            strExpenses+
                                            " from accounts,"                                              +strFrom+
                                            " expenses "                                              +strWhere+
                                            " where accounts.cikl=expenses.account and "+
                                            string.Format(flt_dohodG,"Expenses")+
                                            " group by "+string.Format(field,"Expenses");
            da.Fill(ds_dohodG,"DohodGE");
            dohodGDataGridE.DataSource = ds_dohodG.Tables["DohodGE"];

            // Debt rows from Debtors and CreditorsBack are appended to DohodGE. Each uses its own
            // table's MyDate for both the date key and the filter.
            if (dohodGProp.useDolg.Checked)
            {
                strExpenses="";
                strFrom="";
                strWhere="";

                if (dohodGProp.currency.SelectedIndex==0)
                {
                    foreach (DataRowView drv_cur in dv_cur)
                    {
                        strExpenses = strExpenses + (strExpenses=="" ? "" : ",")+ "sum(dt"+drv_cur["Cikl"].ToString()+".money) as money"+drv_cur["Cikl"].ToString();
                        strFrom     = strFrom + " Debtors dt"+drv_cur["Cikl"].ToString()+" right join ";
                        strWhere    = " on Debtors.cikl=dt"+drv_cur["Cikl"].ToString()+".cikl and  dt"+drv_cur["Cikl"].ToString()+".numcurrency="+drv_cur["Cikl"].ToString()+strWhere;
                    }
                }else
                {
                    foreach (DataRowView drv_cur in dv_cur)
                    {
                        strExpenses = strExpenses + (strExpenses=="" ? "" : "+")+ "sum(case when dt"+drv_cur["Cikl"].ToString()+".money" + (drv_cur["Cikl"].ToString()!=mainForm.defaultCurrency ? "*dt"+drv_cur["Cikl"].ToString()+".rate":"")+" is null then 0 else dt"+drv_cur["Cikl"].ToString()+".money" + (drv_cur["Cikl"].ToString()!=mainForm.defaultCurrency ? "*dt"+drv_cur["Cikl"].ToString()+".rate":"")+" end) ";
                        strFrom     = strFrom + " Debtors dt"+drv_cur["Cikl"].ToString()+" right join ";
                        strWhere    = " on Debtors.cikl=dt"+drv_cur["Cikl"].ToString()+".cikl and  dt"+drv_cur["Cikl"].ToString()+".numcurrency="+drv_cur["Cikl"].ToString()+strWhere;
                    }

                    strExpenses = strExpenses + " as money";
                }
                da.SelectCommand.CommandText = "select "+
                                                string.Format(field,"Debtors")+" as MyDate1,"+
                                                strExpenses+
                                                " from accounts,"                                              +strFrom+
                                                " Debtors "                                              +strWhere+
                                                " where accounts.cikl=Debtors.account and "+
                                                string.Format(flt_dohodG,"Debtors") +
                                                (dohodGProp.dontuseBack.Checked ? " and Debtors.DebtStatus=0": "")+
                                                " group by "+
                                                string.Format(field,"Debtors");
                da.Fill(ds_dohodG,"DohodGE");

                strExpenses="";
                strFrom="";
                strWhere="";
                if (dohodGProp.currency.SelectedIndex==0)
                {
                    foreach (DataRowView drv_cur in dv_cur)
                    {
                        strExpenses = strExpenses + (strExpenses=="" ? "" : ",")+ "sum(cr"+drv_cur["Cikl"].ToString()+".money) as money"+drv_cur["Cikl"].ToString();
                        strFrom     = strFrom + " CreditorsBack cr"+drv_cur["Cikl"].ToString()+" right join ";
                        strWhere    = " on CreditorsBack.cikl=cr"+drv_cur["Cikl"].ToString()+".cikl and  cr"+drv_cur["Cikl"].ToString()+".numcurrency="+drv_cur["Cikl"].ToString()+strWhere;
                    }
                }else
                {
                    foreach (DataRowView drv_cur in dv_cur)
                    {
                        strExpenses = strExpenses + (strExpenses=="" ? "" : "+")+ "sum(case when cr"+drv_cur["Cikl"].ToString()+".money" + (drv_cur["Cikl"].ToString()!=mainForm.defaultCurrency ? "*cr"+drv_cur["Cikl"].ToString()+".rate":"")+" is null then 0 else cr"+drv_cur["Cikl"].ToString()+".money" + (drv_cur["Cikl"].ToString()!=mainForm.defaultCurrency ? "*cr"+drv_cur["Cikl"].ToString()+".rate":"")+" end) ";
                        strFrom     = strFrom + " CreditorsBack cr"+drv_cur["Cikl"].ToString()+" right join ";
                        strWhere    = " on CreditorsBack.cikl=cr"+drv_cur["Cikl"].ToString()+".cikl and  cr"+drv_cur["Cikl"].ToString()+".numcurrency="+drv_cur["Cikl"].ToString()+strWhere;
                    }

                    strExpenses = strExpenses + " as money";
                }
                da.SelectCommand.CommandText = "select "+
                                                string.Format(field,"CreditorsBack")+" as MyDate1,"+
                                                strExpenses+
                                                " from accounts,Creditors,"                                              +strFrom+
                                                " CreditorsBack "                                              +strWhere+
                                                " where accounts.cikl=Creditors.account and CreditorsBack.CiklCred=Creditors.cikl and "+
                                                string.Format(flt_dohodG,"CreditorsBack")+
                                                (dohodGProp.dontuseBack.Checked ? " and Creditors.DebtStatus=0": "")+
                                                " group by "+
                                                string.Format(field,"CreditorsBack");
                da.Fill(ds_dohodG,"DohodGE");
            }

            // A date can come back from up to three queries, so rows are merged on MyDate1.
            // Without debts, GROUP BY already makes the dates unique and nothing merges.
            GroupByTable(ds_dohodG.Tables["DohodGE"],"MyDate1");
            mainForm.addRezRow2(dohodGDataGridE,ds_dohodG.Tables["DohodGE"],null,"MyDate1",strInv);

            // The income grid gets its own date column, formatted by the same dohodGroup rule as
            // the expense grid.
            tbc = new ColoredTextBoxColumn();
            tbc.MappingName = "MyDate1";
            tbc.Format = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            tbc.Width = 80;
            tbc.HeaderText = Properties.Resources.Date;
            if (dohodGroup==1)
            {
                tbc.Format = "MMMM yyyy";
            }else
            if (dohodGroup==2)
            {
                tbc.Format = "yyyy";
            }   
            dohodG_styleI.GridColumnStyles.Add(tbc);

            strExpenses = "";
            strFrom     = "";
            strWhere    = "";
            strInv      = "";

            if (dohodGProp.currency.SelectedIndex==0)
            {
                foreach (DataRowView drv_cur in dv_cur)
                {
                    tbc = new ColoredTextBoxColumn();
                    tbc.MappingName = "money"+drv_cur["Cikl"].ToString();
                    strInv = strInv + (strInv=="" ? "" : ",") + tbc.MappingName;
                    tbc.Width = 60;

                    tbc.Format = "0.00 '"+(mainForm.curdescr?drv_cur["NameShort"].ToString():"")+"'";
                    tbc.NullText="0.00 "+(mainForm.curdescr?drv_cur["NameShort"].ToString():"");
                    tbc.Alignment = HorizontalAlignment.Right;
                    tbc.NeedBackground+=new ColoredTextBoxColumn.NeedBackgroundEventHandler(MoneyColumnPaint);
                    tbc.HeaderText = drv_cur["NameFull"].ToString();
                    dohodG_styleI.GridColumnStyles.Add(tbc);

                    strExpenses = strExpenses + (strExpenses=="" ? "" : ",")+ "sum(in"+drv_cur["Cikl"].ToString()+".money) as money"+drv_cur["Cikl"].ToString();
                    strFrom     = strFrom + " Incomes in"+drv_cur["Cikl"].ToString()+" right join ";
                    strWhere    = " on Incomes.cikl=in"+drv_cur["Cikl"].ToString()+".cikl and  in"+drv_cur["Cikl"].ToString()+".numcurrency="+drv_cur["Cikl"].ToString()+strWhere;
                }
            }else
            {
                tbc = new ColoredTextBoxColumn();
                tbc.MappingName = "money";
                strInv = "money";
                tbc.Width = 60;

                tbc.Format = "0.00 '"+(mainForm.curdescr?mainForm.defaultCurrencyShortName:"")+"'";
                tbc.NullText="0.00 "+(mainForm.curdescr?mainForm.defaultCurrencyShortName:"");
                tbc.Alignment = HorizontalAlignment.Right;
                tbc.NeedBackground+=new ColoredTextBoxColumn.NeedBackgroundEventHandler(MoneyColumnPaint);
                tbc.HeaderText = mainForm.defaultCurrencyFullName;
                dohodG_styleI.GridColumnStyles.Add(tbc);

                foreach (DataRowView drv_cur in dv_cur)
                {
                    strExpenses = strExpenses + (strExpenses=="" ? "" : "+")+ "sum(case when in"+drv_cur["Cikl"].ToString()+".money" + (drv_cur["Cikl"].ToString()!=mainForm.defaultCurrency ? "*in"+drv_cur["Cikl"].ToString()+".rate":"")+" is null then 0 else in"+drv_cur["Cikl"].ToString()+".money" + (drv_cur["Cikl"].ToString()!=mainForm.defaultCurrency ? "*in"+drv_cur["Cikl"].ToString()+".rate":"")+" end) ";
                    strFrom     = strFrom + " Incomes in"+drv_cur["Cikl"].ToString()+" right join ";
                    strWhere    = " on Incomes.cikl=in"+drv_cur["Cikl"].ToString()+".cikl and  in"+drv_cur["Cikl"].ToString()+".numcurrency="+drv_cur["Cikl"].ToString()+strWhere;
                }

                strExpenses = strExpenses + " as money";
            }

            da.SelectCommand.CommandText = "select "+
                                            string.Format(field,"Incomes")+" as MyDate1,"+
                                            strExpenses+
                                            " from accounts,"                                              +strFrom+
                                            " Incomes "                                              +strWhere+
                                            " where accounts.cikl=Incomes.account and "+
                                            string.Format(flt_dohodG,"Incomes")+
                                            " group by "+string.Format(field,"Incomes");
            da.Fill(ds_dohodG,"DohodGI");
            dohodGDataGridI.DataSource = ds_dohodG.Tables["DohodGI"];

            // For incomes, debt rows come from Creditors and DebtorsBack, mirroring the expense
            // side.
            if (dohodGProp.useDolg.Checked)
            {
                strExpenses="";
                strFrom="";
                strWhere="";

                if (dohodGProp.currency.SelectedIndex==0)
                {
                    foreach (DataRowView drv_cur in dv_cur)
                    {
                        strExpenses = strExpenses + (strExpenses=="" ? "" : ",")+ "sum(dt"+drv_cur["Cikl"].ToString()+".money) as money"+drv_cur["Cikl"].ToString();
                        strFrom     = strFrom + " Creditors dt"+drv_cur["Cikl"].ToString()+" right join ";
                        strWhere    = " on Creditors.cikl=dt"+drv_cur["Cikl"].ToString()+".cikl and  dt"+drv_cur["Cikl"].ToString()+".numcurrency="+drv_cur["Cikl"].ToString()+strWhere;
                    }
                }else
                {
                    foreach (DataRowView drv_cur in dv_cur)
                    {
                        strExpenses = strExpenses + (strExpenses=="" ? "" : "+")+ "sum(case when dt"+drv_cur["Cikl"].ToString()+".money" + (drv_cur["Cikl"].ToString()!=mainForm.defaultCurrency ? "*dt"+drv_cur["Cikl"].ToString()+".rate":"")+" is null then 0 else dt"+drv_cur["Cikl"].ToString()+".money" + (drv_cur["Cikl"].ToString()!=mainForm.defaultCurrency ? "*dt"+drv_cur["Cikl"].ToString()+".rate":"")+" end) ";
                        strFrom     = strFrom + " Creditors dt"+drv_cur["Cikl"].ToString()+" right join ";
                        strWhere    = " on Creditors.cikl=dt"+drv_cur["Cikl"].ToString()+".cikl and  dt"+drv_cur["Cikl"].ToString()+".numcurrency="+drv_cur["Cikl"].ToString()+strWhere;
                    }

                    strExpenses = strExpenses + " as money";
                }

                da.SelectCommand.CommandText = "select "+
                                                string.Format(field,"Creditors")+" as MyDate1,"+
                                                strExpenses+
                                                " from accounts,"                                              +strFrom+
                                                " Creditors "                                              +strWhere+
                                                " where accounts.cikl=Creditors.account and "+
                                                string.Format(flt_dohodG,"Creditors")+
                                                (dohodGProp.dontuseBack.Checked ? " and Creditors.DebtStatus=0": "")+
                                                " group by "+
                                                string.Format(field,"Creditors");
                da.Fill(ds_dohodG,"DohodGI");


                strExpenses="";
                strFrom="";
                strWhere="";
                if (dohodGProp.currency.SelectedIndex==0)
                {
                    foreach (DataRowView drv_cur in dv_cur)
                    {
                        strExpenses = strExpenses + (strExpenses=="" ? "" : ",")+ "sum(cr"+drv_cur["Cikl"].ToString()+".money) as money"+drv_cur["Cikl"].ToString();
                        strFrom     = strFrom + " DebtorsBack cr"+drv_cur["Cikl"].ToString()+" right join ";
                        strWhere    = " on DebtorsBack.cikl=cr"+drv_cur["Cikl"].ToString()+".cikl and  cr"+drv_cur["Cikl"].ToString()+".numcurrency="+drv_cur["Cikl"].ToString()+strWhere;
                    }
                }else
                {
                    foreach (DataRowView drv_cur in dv_cur)
                    {
                        strExpenses = strExpenses + (strExpenses=="" ? "" : "+")+ "sum(case when cr"+drv_cur["Cikl"].ToString()+".money" + (drv_cur["Cikl"].ToString()!=mainForm.defaultCurrency ? "*cr"+drv_cur["Cikl"].ToString()+".rate":"")+" is null then 0 else cr"+drv_cur["Cikl"].ToString()+".money" + (drv_cur["Cikl"].ToString()!=mainForm.defaultCurrency ? "*cr"+drv_cur["Cikl"].ToString()+".rate":"")+" end) ";
                        strFrom     = strFrom + " DebtorsBack cr"+drv_cur["Cikl"].ToString()+" right join ";
                        strWhere    = " on DebtorsBack.cikl=cr"+drv_cur["Cikl"].ToString()+".cikl and  cr"+drv_cur["Cikl"].ToString()+".numcurrency="+drv_cur["Cikl"].ToString()+strWhere;
                    }

                    strExpenses = strExpenses + " as money";
                }
                da.SelectCommand.CommandText = "select "+
                                                string.Format(field,"DebtorsBack")+" as MyDate1,"+
                                                strExpenses+
                                                " from accounts,Debtors,"                                              +strFrom+
                                                " DebtorsBack "                                              +strWhere+
                                                " where accounts.cikl=Debtors.account and DebtorsBack.CiklDebt=Debtors.cikl and "+
                                                string.Format(flt_dohodG,"DebtorsBack")+
                                                (dohodGProp.dontuseBack.Checked ? " and Debtors.DebtStatus=0": "")+
                                                " group by "+
                                                string.Format(field,"DebtorsBack");
                da.Fill(ds_dohodG,"DohodGI");
            }

            // The same date merge as for expenses, before the total row is added.
            GroupByTable(ds_dohodG.Tables["DohodGI"],"MyDate1");
            mainForm.addRezRow2(dohodGDataGridI,ds_dohodG.Tables["DohodGI"],null,"MyDate1",strInv);

            // The summary is built as in refreshDohod. The single fetched row plus two added rows
            // give expenses, incomes and the result, and each value is read from the last row of
            // DohodGE or DohodGI.
            da.SelectCommand.CommandText = "select '' as title";
            tbc = new ColoredTextBoxColumn();
            tbc.MappingName = "title";
            tbc.Width = 100;
            tbc.NullText="";
            tbc.HeaderText = "";
            dohodG_styleS.GridColumnStyles.Add(tbc);
            if (dohodGProp.currency.SelectedIndex==1)
            {
                tbc = new ColoredTextBoxColumn();
                tbc.MappingName = "s";
                tbc.Width = 80;
                tbc.Format = "0.00 '"+(mainForm.curdescr?mainForm.defaultCurrencyShortName:"")+"'";
                tbc.NullText="0.00 "+(mainForm.curdescr?mainForm.defaultCurrencyShortName:"");
                tbc.Alignment = HorizontalAlignment.Right;
                tbc.HeaderText = mainForm.defaultCurrencyFullName;
                tbc.NeedBackground+=new ColoredTextBoxColumn.NeedBackgroundEventHandler(MoneyColumnPaint);
                dohodG_styleS.GridColumnStyles.Add(tbc);
                da.SelectCommand.CommandText = da.SelectCommand.CommandText+",convert(money,0) as s";
            }else
                foreach (DataRowView drv_cur in dv_cur)
                {
                    da.SelectCommand.CommandText = da.SelectCommand.CommandText+",convert(money,0) as s"+drv_cur["cikl"].ToString();
                    tbc = new ColoredTextBoxColumn();
                    tbc.MappingName = "s"+drv_cur["cikl"].ToString();
                    tbc.Width = 80;
                    tbc.Format = "0.00 '"+(mainForm.curdescr?drv_cur["NameShort"].ToString():"")+"'";
                    tbc.NullText="0.00 "+(mainForm.curdescr?drv_cur["NameShort"].ToString():"");
                    tbc.Alignment = HorizontalAlignment.Right;
                    tbc.NeedBackground+=new ColoredTextBoxColumn.NeedBackgroundEventHandler(MoneyColumnPaint);
                    tbc.HeaderText = drv_cur["NameFull"].ToString();
                    dohodG_styleS.GridColumnStyles.Add(tbc);
                }

            da.Fill(ds_dohodG,"DohodGS");
            ds_dohodG.Tables["DohodGS"].Rows.Add(new object[]{});
            ds_dohodG.Tables["DohodGS"].Rows.Add(new object[]{});
            ds_dohodG.Tables["DohodGS"].Rows[0]["title"]=Properties.Resources.ExpensesColumnDescr;
            ds_dohodG.Tables["DohodGS"].Rows[1]["title"]=Properties.Resources.IncomesColumnDescr;
            ds_dohodG.Tables["DohodGS"].Rows[2]["title"]=Properties.Resources.Itogo;
            dohodGDataGridS.DataSource = ds_dohodG.Tables["DohodGS"];


            if (dohodGProp.currency.SelectedIndex==1)
            {
                ds_dohodG.Tables["DohodGS"].Rows[0]["s"]=ds_dohodG.Tables["DohodGE"].Rows[ds_dohodG.Tables["DohodGE"].Rows.Count-1]["money"];
                ds_dohodG.Tables["DohodGS"].Rows[1]["s"]=ds_dohodG.Tables["DohodGI"].Rows[ds_dohodG.Tables["DohodGI"].Rows.Count-1]["money"];
            
                string d1 = ds_dohodG.Tables["DohodGS"].Rows[0]["s"].ToString();
                string d2 = ds_dohodG.Tables["DohodGS"].Rows[1]["s"].ToString();
                if (d1=="")
                    d1 = "0";
                if (d2=="")
                    d2 = "0";
                // As in refreshDohod, the result is incomes minus expenses, with empty values
                // taken as 0.
                ds_dohodG.Tables["DohodGS"].Rows[2]["s"] = Convert.ToDouble(d2)-Convert.ToDouble(d1); 
            }else
                foreach (DataRowView drv_cur in dv_cur)
                {
                    ds_dohodG.Tables["DohodGS"].Rows[0]["s"+drv_cur["cikl"].ToString()]=ds_dohodG.Tables["DohodGE"].Rows[ds_dohodG.Tables["DohodGE"].Rows.Count-1]["money"+drv_cur["cikl"].ToString()];
                    ds_dohodG.Tables["DohodGS"].Rows[1]["s"+drv_cur["cikl"].ToString()]=ds_dohodG.Tables["DohodGI"].Rows[ds_dohodG.Tables["DohodGI"].Rows.Count-1]["money"+drv_cur["cikl"].ToString()];
                    string d1 = ds_dohodG.Tables["DohodGS"].Rows[0]["s"+drv_cur["cikl"].ToString()].ToString();
                    string d2 = ds_dohodG.Tables["DohodGS"].Rows[1]["s"+drv_cur["cikl"].ToString()].ToString();
                    if (d1=="")
                        d1 = "0";
                    if (d2=="")
                        d2 = "0";
                    ds_dohodG.Tables["DohodGS"].Rows[2]["s"+drv_cur["cikl"].ToString()] = Convert.ToDouble(d2)-Convert.ToDouble(d1); 
                }

            mainForm.loadColumns(dohodGDataGridE);            
            mainForm.loadColumns(dohodGDataGridS);            
            mainForm.loadColumns(dohodGDataGridI);            

            Cursor.Current = Cursors.Default;
        }
        /// <summary>
        /// Setting DialogResult on the form closes it and returns OK to whoever showed it.
        /// </summary>
        private void menuItem2_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Shows the totals report by filling the form with its panel and hiding the other three
        /// panels.
        /// </summary>
        private void menuItem3_Click(object sender, System.EventArgs e)
        {
            Dohod_panel.Visible = true;
            Dohod_panel.Dock = DockStyle.Fill;
            DohodGPanel.Visible = false;
            ratePanel.Visible = false;
            ostatkiPanel.Visible = false;
            // Tables.Count is zero only before the first fill, because the refresh methods call
            // Clear rather than removing tables. So the parameter dialog opens by itself only on
            // the first visit. Visible must already be set, because menuItem7 picks the report by
            // which panel is visible.
            if (ds_dohod.Tables.Count==0)
            {
                menuItem7_Click(null,EventArgs.Empty);
            }

        }

        /// <summary>
        /// Same pattern for the totals-by-date report.
        /// </summary>
        private void menuItem4_Click(object sender, System.EventArgs e)
        {
            DohodGPanel.Visible = true;
            DohodGPanel.Dock = DockStyle.Fill;
            Dohod_panel.Visible = false;
            ratePanel.Visible = false;
            ostatkiPanel.Visible = false;
            if (ds_dohodG.Tables.Count==0)
            {
                menuItem7_Click(null,EventArgs.Empty);
            }

        }

        /// <summary>
        /// Same pattern for the balances report.
        /// </summary>
        private void menuItem5_Click(object sender, System.EventArgs e)
        {
            ostatkiPanel.Visible = true;
            ostatkiPanel.Dock = DockStyle.Fill;
            Dohod_panel.Visible = false;
            DohodGPanel.Visible = false;
            ratePanel.Visible = false;
            if (ds_ostatki.Tables.Count==0)
            {
                menuItem7_Click(null,EventArgs.Empty);
            }
        }

        /// <summary>
        /// Same pattern for the rate report. Reports_Activated enables its menu item only when
        /// there is more than one currency.
        /// </summary>
        private void menuItem6_Click(object sender, System.EventArgs e)
        {
            ratePanel.Visible = true;
            ratePanel.Dock = DockStyle.Fill;
            Dohod_panel.Visible = false;
            DohodGPanel.Visible = false;
            ostatkiPanel.Visible = false;
            if (ds_rate.Tables.Count==0)
            {
                menuItem7_Click(null,EventArgs.Empty);
            }
        }

        /// <summary>
        /// Opens the dialog of whichever panel is visible, checking the panels in a fixed order;
        /// the rate dialog is the fallback when no other panel is visible. On OK it rebuilds that
        /// report's filter fields, saves the grid layout and refreshes.
        /// </summary>
        private void menuItem7_Click(object sender, System.EventArgs e)
        {
            if (Dohod_panel.Visible)
            {
                if (dohodProp.ShowDialog()==DialogResult.OK)
                {
                    // " 1=1 " starts the condition so every later part can begin with " and ", and
                    // so a choice with no date limit still gives a valid WHERE.
                    flt_dohod = " 1=1 ";
                    // Whole month: dateFrom is moved to day 1 of its month, and dtNext is the
                    // first of the next month minus one day. A day in mid-April gives April 1 to
                    // April 30. The dialog's dateFrom keeps the moved value.
                    if (dohodProp.period.SelectedIndex==1)
                    {
                        dohodProp.dateFrom.Value = new DateTime(dohodProp.dateFrom.Value.Year,dohodProp.dateFrom.Value.Month,1);
                        DateTime dtNext = dohodProp.dateFrom.Value;
                        dtNext = dtNext.AddMonths(1);
                        dtNext = dtNext.AddDays(-1);
                        // DATEDIFF(day, MyDate, X) is X minus MyDate in days. So "<=0" against the
                        // start means on or after it, and ">=0" against the end means on or before
                        // it; both ends are included. Dates are written month first (MM.dd.yyyy),
                        // and {0} stays in for the table name.
                        flt_dohod = flt_dohod+" and (datediff(day,{0}.MyDate,'"+dohodProp.dateFrom.Value.ToString("MM.dd.yyyy")+
                                    "')<=0 and datediff(day,{0}.MyDate,'"+dtNext.ToString("MM.dd.yyyy")+"')>=0)";
                    }else
                        if (dohodProp.period.SelectedIndex==2 || dohodProp.period.SelectedIndex==4) // интервал
                        {
                            // Indexes 2 and 4 both use the dialog's start and end dates as an
                            // inclusive range. Any index not handled here adds no date condition.
                            flt_dohod = flt_dohod+" and (datediff(day,{0}.MyDate,'"+dohodProp.dateFrom.Value.ToString("MM.dd.yyyy")+
                                        "')<=0 and datediff(day,{0}.MyDate,'"+dohodProp.dateTo.Value.ToString("MM.dd.yyyy")+"')>=0)";
                        }else if (dohodProp.period.SelectedIndex==3)
                        {
                            // A single day: MyDate is compared directly with the start date.
                            flt_dohod = flt_dohod+" and  {0}.MyDate='"+dohodProp.dateFrom.Value.ToString("MM.dd.yyyy")+"' ";
                        }

                    // Names index 0 limits rows to accounts whose name column equals
                    // mainForm.currentUser; other indexes keep every account.
                    if (dohodProp.names.SelectedIndex==0)
                    {
                        flt_dohod = flt_dohod + " and Accounts.name=" + mainForm.currentUser;
                    }

                    // The layouts are saved before the refresh rebuilds the column styles, so
                    // loadColumns can restore the widths afterwards.
                    mainForm.saveColumns(dohodDataGridE);
                    mainForm.saveColumns(dohodDataGridI);
                    mainForm.saveColumns(dohodDataGridS);
                    mainForm.saveColumns(dohodDataGridS);

                    refreshDohod();
                }                
            }else
                if (DohodGPanel.Visible)
                {
                    if (dohodGProp.ShowDialog()==DialogResult.OK)
                    {
                        flt_dohodG = " 1=1 ";
                        // The grouping is copied into dohodGroup before the refresh, because
                        // refreshDohodG reads the field, not the dialog.
                        dohodGroup = dohodGProp.group.SelectedIndex;
                        if (dohodGProp.period.SelectedIndex==1)
                        {
                            dohodGProp.dateFrom.Value = new DateTime(dohodGProp.dateFrom.Value.Year,dohodGProp.dateFrom.Value.Month,1);
                            DateTime dtNext = dohodGProp.dateFrom.Value;
                            dtNext = dtNext.AddMonths(1);
                            dtNext = dtNext.AddDays(-1);
                            flt_dohodG = flt_dohodG+" and (datediff(day,{0}.MyDate,'"+dohodGProp.dateFrom.Value.ToString("MM.dd.yyyy")+
                                        "')<=0 and datediff(day,{0}.MyDate,'"+dtNext.ToString("MM.dd.yyyy")+"')>=0)";
                        }else
                            if (dohodGProp.period.SelectedIndex==2 || dohodGProp.period.SelectedIndex==4) // интервал
                            {
                                flt_dohodG = flt_dohodG+" and (datediff(day,{0}.MyDate,'"+dohodGProp.dateFrom.Value.ToString("MM.dd.yyyy")+
                                    "')<=0 and datediff(day,{0}.MyDate,'"+dohodGProp.dateTo.Value.ToString("MM.dd.yyyy")+"')>=0)";
                            }else if (dohodGProp.period.SelectedIndex==3)
                            {
                                flt_dohodG = flt_dohodG+" and  {0}.MyDate='"+dohodGProp.dateFrom.Value.ToString("MM.dd.yyyy")+"' ";
                            }

                        if (dohodGProp.names.SelectedIndex==0)
                        {
                            flt_dohodG = flt_dohodG + " and Accounts.name=" + mainForm.currentUser;
                        }

                        mainForm.saveColumns(dohodGDataGridE);
                        mainForm.saveColumns(dohodGDataGridI);
                        mainForm.saveColumns(dohodGDataGridS);

                        refreshDohodG();
                    }                
                }else
                    if (ostatkiPanel.Visible)
                    {
                        if (ostatkiProp.ShowDialog()==DialogResult.OK)
                        {
                            flt_ostatki = "";
                            // ostatkiGroup is set before refreshOstatki, which uses it for both
                            // the SQL date key and the date column format.
                            ostatkiGroup = ostatkiProp.group.SelectedIndex;

                            // "<0" against the start date means strictly after it, so the start
                            // day's movements fall only in the opening part, whose filter below
                            // uses ">=0".
                            flt_ostatki = "(datediff(day,AccountsDetail.MyDate,'"+ostatkiProp.dateFrom.Value.ToString("MM.dd.yyyy")+
                                "')<0 and datediff(day,AccountsDetail.MyDate,'"+ostatkiProp.dateTo.Value.ToString("MM.dd.yyyy")+"')>=0)";

                            // Everything on or before the start date forms the opening balance per
                            // account.
                            flt_ostatki_inv = "datediff(day,AccountsDetail.MyDate,'"+
                                ostatkiProp.dateFrom.Value.ToString("MM.dd.yyyy")+
                                "')>=0 ";

                            flt_ostatki_day = "'"+
                                ostatkiProp.dateFrom.Value.ToString("MM.dd.yyyy")+
                                "'";
                            // The user restriction goes into both union parts, so the opening
                            // balance and the period rows cover the same accounts.
                            if (ostatkiProp.names.SelectedIndex==0)
                            {
                                flt_ostatki = flt_ostatki + " and Accounts.name=" + mainForm.currentUser;
                                flt_ostatki_inv = flt_ostatki_inv + " and Accounts.name=" + mainForm.currentUser;
                            }
                            mainForm.saveColumns(ostatkiDataGrid);
                            refreshOstatki();
                        }
                    }else
                        if (dinRateProp.ShowDialog()==DialogResult.OK)
                        {
                            flt_rate = "";
                            // Reached only when the rate panel is visible. Round index 1 selects
                            // four decimals; the date range is inclusive at both ends, as in the
                            // other reports.
                            digit4inrate = dinRateProp.round.SelectedIndex==1;
                            flt_rate = "(datediff(day,rate.MyDate,'"+dinRateProp.dateFrom.Value.ToString("MM.dd.yyyy")+
                                "')<=0 and datediff(day,rate.MyDate,'"+dinRateProp.dateTo.Value.ToString("MM.dd.yyyy")+"')>=0)";

                            mainForm.saveColumns(rateDataGrid);
                            refreshRate();
                        }
        }

        private void Reports_Load(object sender, System.EventArgs e)
        {
                  
        }

        /// <summary>
        /// Picks the text colour of a money cell: gray for zero, null, DBNull or a value that is
        /// not IConvertible; red for negatives; black for positives. Every money column in the
        /// three grid reports is hooked to it.
        /// </summary>
        private void MoneyColumnPaint(object sender, ColoredTextBoxColumn.NeedBackgroundEventArgs e)
        {
            double sm = 0;
            // Cells that cannot be converted keep sm at 0, so they are drawn gray like a zero
            // rather than raising an error during painting.
            if (e.CellData!=null && e.CellData!=DBNull.Value && (e.CellData is IConvertible))
                sm = Convert.ToDouble(e.CellData);
            if (sm==0)
            {
                e.ForeBrush=new SolidBrush(Color.Gray);
            }else
            if (sm<0)
                e.ForeBrush=new SolidBrush(Color.Red);
            else
                e.ForeBrush=new SolidBrush(Color.Black);
        }

        private void tabControl2_SelectedIndexChanged(object sender, System.EventArgs e)
        {
        }

        private void dohodDataGrid_CurrentCellChanged(object sender, EventArgs e)
        {
        
        }

        private void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
        
        }

        private void dohodGDataGridS_CurrentCellChanged(object sender, EventArgs e)
        {
        
        }

        /// <summary>
        /// Runs on every activation, so the rate menu item tracks the current number of currencies.
        /// The first activation only also opens the totals report.
        /// </summary>
        private void Reports_Activated(object sender, EventArgs e)
        {
            // Rate columns exist only for currencies other than the default, so the rate report is
            // enabled only when there is more than one currency row.
            menuItem6.Enabled = mainForm.ds_currency.Tables[0].Rows.Count>1;

            if (starting)
            {
                starting = false;
                menuItem3_Click(null,EventArgs.Empty);
            }
        }
        /// <summary>
        /// Saves the layouts of all eight grids before the controls are disposed, whether or not
        /// disposing is true, so column widths persist after the form closes.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            mainForm.saveColumns(rateDataGrid);
            mainForm.saveColumns(dohodDataGridE);
            mainForm.saveColumns(dohodGDataGridE);
            mainForm.saveColumns(dohodDataGridI);
            mainForm.saveColumns(dohodGDataGridI);
            mainForm.saveColumns(dohodDataGridS);
            mainForm.saveColumns(dohodGDataGridS);
            mainForm.saveColumns(ostatkiDataGrid);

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
        /// Creates the menu, where menuItem1 holds the four report choices (menuItem3 to
        /// menuItem6), menuItem7 opens the parameters and menuItem2 closes. It also creates four
        /// panels: two each hold a tab control with expense, income and summary grids, and two each
        /// hold one grid. All grids have no row headers and a gray background, and text and layout
        /// come from resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Reports));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.Dohod_panel = new System.Windows.Forms.Panel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.rasPage = new System.Windows.Forms.TabPage();
            this.dohodDataGridE = new Homebuh.SizableColumnHeaderDataGrid();
            this.dohodPage = new System.Windows.Forms.TabPage();
            this.dohodDataGridI = new Homebuh.SizableColumnHeaderDataGrid();
            this.resPage = new System.Windows.Forms.TabPage();
            this.dohodDataGridS = new Homebuh.SizableColumnHeaderDataGrid();
            this.DohodGPanel = new System.Windows.Forms.Panel();
            this.tabControl2 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.dohodGDataGridE = new Homebuh.SizableColumnHeaderDataGrid();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.dohodGDataGridI = new Homebuh.SizableColumnHeaderDataGrid();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.dohodGDataGridS = new Homebuh.SizableColumnHeaderDataGrid();
            this.ostatkiPanel = new System.Windows.Forms.Panel();
            this.ostatkiDataGrid = new Homebuh.SizableColumnHeaderDataGrid();
            this.ratePanel = new System.Windows.Forms.Panel();
            this.rateDataGrid = new Homebuh.SizableColumnHeaderDataGrid();
            this.Dohod_panel.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.rasPage.SuspendLayout();
            this.dohodPage.SuspendLayout();
            this.resPage.SuspendLayout();
            this.DohodGPanel.SuspendLayout();
            this.tabControl2.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.ostatkiPanel.SuspendLayout();
            this.ratePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuItem1);
            this.mainMenu1.MenuItems.Add(this.menuItem7);
            this.mainMenu1.MenuItems.Add(this.menuItem2);
            // 
            // menuItem1
            // 
            this.menuItem1.MenuItems.Add(this.menuItem3);
            this.menuItem1.MenuItems.Add(this.menuItem4);
            this.menuItem1.MenuItems.Add(this.menuItem5);
            this.menuItem1.MenuItems.Add(this.menuItem6);
            resources.ApplyResources(this.menuItem1, "menuItem1");
            // 
            // menuItem3
            // 
            resources.ApplyResources(this.menuItem3, "menuItem3");
            this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
            // 
            // menuItem4
            // 
            resources.ApplyResources(this.menuItem4, "menuItem4");
            this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
            // 
            // menuItem5
            // 
            resources.ApplyResources(this.menuItem5, "menuItem5");
            this.menuItem5.Click += new System.EventHandler(this.menuItem5_Click);
            // 
            // menuItem6
            // 
            resources.ApplyResources(this.menuItem6, "menuItem6");
            this.menuItem6.Click += new System.EventHandler(this.menuItem6_Click);
            // 
            // menuItem7
            // 
            resources.ApplyResources(this.menuItem7, "menuItem7");
            this.menuItem7.Click += new System.EventHandler(this.menuItem7_Click);
            // 
            // menuItem2
            // 
            resources.ApplyResources(this.menuItem2, "menuItem2");
            this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
            // 
            // Dohod_panel
            // 
            this.Dohod_panel.Controls.Add(this.tabControl1);
            resources.ApplyResources(this.Dohod_panel, "Dohod_panel");
            this.Dohod_panel.Name = "Dohod_panel";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.rasPage);
            this.tabControl1.Controls.Add(this.dohodPage);
            this.tabControl1.Controls.Add(this.resPage);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // rasPage
            // 
            this.rasPage.Controls.Add(this.dohodDataGridE);
            resources.ApplyResources(this.rasPage, "rasPage");
            this.rasPage.Name = "rasPage";
            // 
            // dohodDataGridE
            // 
            this.dohodDataGridE.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            resources.ApplyResources(this.dohodDataGridE, "dohodDataGridE");
            this.dohodDataGridE.Name = "dohodDataGridE";
            this.dohodDataGridE.RowHeadersVisible = false;
            this.dohodDataGridE.CurrentCellChanged += new System.EventHandler(this.dohodDataGrid_CurrentCellChanged);
            // 
            // dohodPage
            // 
            this.dohodPage.Controls.Add(this.dohodDataGridI);
            resources.ApplyResources(this.dohodPage, "dohodPage");
            this.dohodPage.Name = "dohodPage";
            // 
            // dohodDataGridI
            // 
            this.dohodDataGridI.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            resources.ApplyResources(this.dohodDataGridI, "dohodDataGridI");
            this.dohodDataGridI.Name = "dohodDataGridI";
            this.dohodDataGridI.RowHeadersVisible = false;
            // 
            // resPage
            // 
            this.resPage.Controls.Add(this.dohodDataGridS);
            resources.ApplyResources(this.resPage, "resPage");
            this.resPage.Name = "resPage";
            // 
            // dohodDataGridS
            // 
            this.dohodDataGridS.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            resources.ApplyResources(this.dohodDataGridS, "dohodDataGridS");
            this.dohodDataGridS.Name = "dohodDataGridS";
            this.dohodDataGridS.RowHeadersVisible = false;
            // 
            // DohodGPanel
            // 
            this.DohodGPanel.Controls.Add(this.tabControl2);
            resources.ApplyResources(this.DohodGPanel, "DohodGPanel");
            this.DohodGPanel.Name = "DohodGPanel";
            // 
            // tabControl2
            // 
            this.tabControl2.Controls.Add(this.tabPage1);
            this.tabControl2.Controls.Add(this.tabPage2);
            this.tabControl2.Controls.Add(this.tabPage3);
            resources.ApplyResources(this.tabControl2, "tabControl2");
            this.tabControl2.Name = "tabControl2";
            this.tabControl2.SelectedIndex = 0;
            this.tabControl2.SelectedIndexChanged += new System.EventHandler(this.tabControl2_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.dohodGDataGridE);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            // 
            // dohodGDataGridE
            // 
            this.dohodGDataGridE.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            resources.ApplyResources(this.dohodGDataGridE, "dohodGDataGridE");
            this.dohodGDataGridE.Name = "dohodGDataGridE";
            this.dohodGDataGridE.RowHeadersVisible = false;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.dohodGDataGridI);
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            // 
            // dohodGDataGridI
            // 
            this.dohodGDataGridI.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            resources.ApplyResources(this.dohodGDataGridI, "dohodGDataGridI");
            this.dohodGDataGridI.Name = "dohodGDataGridI";
            this.dohodGDataGridI.RowHeadersVisible = false;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.dohodGDataGridS);
            resources.ApplyResources(this.tabPage3, "tabPage3");
            this.tabPage3.Name = "tabPage3";
            // 
            // dohodGDataGridS
            // 
            this.dohodGDataGridS.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            resources.ApplyResources(this.dohodGDataGridS, "dohodGDataGridS");
            this.dohodGDataGridS.Name = "dohodGDataGridS";
            this.dohodGDataGridS.RowHeadersVisible = false;
            this.dohodGDataGridS.CurrentCellChanged += new System.EventHandler(this.dohodGDataGridS_CurrentCellChanged);
            // 
            // ostatkiPanel
            // 
            this.ostatkiPanel.Controls.Add(this.ostatkiDataGrid);
            resources.ApplyResources(this.ostatkiPanel, "ostatkiPanel");
            this.ostatkiPanel.Name = "ostatkiPanel";
            // 
            // ostatkiDataGrid
            // 
            this.ostatkiDataGrid.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            resources.ApplyResources(this.ostatkiDataGrid, "ostatkiDataGrid");
            this.ostatkiDataGrid.Name = "ostatkiDataGrid";
            this.ostatkiDataGrid.RowHeadersVisible = false;
            // 
            // ratePanel
            // 
            this.ratePanel.Controls.Add(this.rateDataGrid);
            resources.ApplyResources(this.ratePanel, "ratePanel");
            this.ratePanel.Name = "ratePanel";
            // 
            // rateDataGrid
            // 
            this.rateDataGrid.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            resources.ApplyResources(this.rateDataGrid, "rateDataGrid");
            this.rateDataGrid.Name = "rateDataGrid";
            this.rateDataGrid.RowHeadersVisible = false;
            // 
            // Reports
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.ratePanel);
            this.Controls.Add(this.ostatkiPanel);
            this.Controls.Add(this.DohodGPanel);
            this.Controls.Add(this.Dohod_panel);
            this.Menu = this.mainMenu1;
            this.Name = "Reports";
            this.Load += new System.EventHandler(this.Reports_Load);
            this.Activated += new System.EventHandler(this.Reports_Activated);
            this.Dohod_panel.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.rasPage.ResumeLayout(false);
            this.dohodPage.ResumeLayout(false);
            this.resPage.ResumeLayout(false);
            this.DohodGPanel.ResumeLayout(false);
            this.tabControl2.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.ostatkiPanel.ResumeLayout(false);
            this.ratePanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
	}
}
