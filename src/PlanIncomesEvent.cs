/*
 * Shows the planned incomes or expenses whose date has passed, lets the user edit or drop them,
 * and on OK books them and moves each plan on. The constructor does all of it. refreshData fills
 * one DataTable per currency, named by the currency's full name, with each overdue plan row plus
 * one copy per later missed occurrence. It also records, in the parallel arrays cikls and
 * newdates, each plan's next future date, or DateTime.MinValue for a one-off plan. The dialog
 * appears only if something is due; on OK the rows are inserted into the Incomes or Expenses
 * table, then every recorded plan is deleted or re-dated.
 */
using System;
using System.Windows.Forms;

namespace Homebuh
{
	public class PlanIncomesEvent : System.Windows.Forms.Form
	{
		private MainForm mainForm;
		public System.Data.SqlServerCe.SqlCeDataAdapter da_incomes;
		public System.Data.DataSet ds_incomes;
		private string query="";
		private string type;
		/// <summary>
		/// Plan cikl values, kept at the same length as newdates by DoResize: entry i tells what
		/// happens to plan cikls[i] once OK is pressed.
		/// </summary>
		private int[] cikls=new int[0];
		/// <summary>
		/// Next due date for the matching cikls entry; DateTime.MinValue means the plan is deleted
		/// instead of moved.
		/// </summary>
		private System.DateTime[] newdates=new System.DateTime[0];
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
		private SizableColumnHeaderDataGrid planincomeseventDataGrid;
		private System.Windows.Forms.Label label2;

		/// <summary>
		/// Grows both parallel arrays by one element, copying the old contents, so callers can fill
		/// the new last slot of each.
		/// </summary>
		private void DoResize()
		{
			int[] temp1=new int[cikls.Length+1];
			cikls.CopyTo(temp1, 0);
			cikls=temp1;

			System.DateTime[] temp2=new System.DateTime[newdates.Length+1];
			newdates.CopyTo(temp2, 0);
			newdates=temp2;
		}
		/// <summary>
		/// Uses the income plans.
		/// </summary>
		public PlanIncomesEvent(MainForm aForm) : this(aForm,"Incomes")
		{
		}

		/// <summary>
		/// aType is "Incomes" or "Expenses": it picks the plan table and the table the due entries
		/// are booked into. A derived kind takes its caption from its own resources; everything,
		/// showing the form included, happens here, so the kind must arrive with the constructor.
		/// </summary>
		protected PlanIncomesEvent(MainForm aForm, string aType)
		{
			mainForm=aForm;
			type=aType;

			InitializeComponent();
			new System.ComponentModel.ComponentResourceManager(GetType()).ApplyResources(this, "$this");
			// The grid name keys the saved column layout, so each kind keeps its own.
			planincomeseventDataGrid.Name="plan"+type.ToLower()+"eventDataGrid";
			// The command text is empty here; refreshData sets it for each currency before each
			// Fill.
			da_incomes=new System.Data.SqlServerCe.SqlCeDataAdapter("",mainForm.cn);
			ds_incomes=new System.Data.DataSet();

			planincomeseventDataGrid.TableStyles.Add(IncomesDataGridTableStyle);
			selcurrency.DisplayMember="NameFull";
			selcurrency.ValueMember="Cikl";
			selcurrency.DataSource=mainForm.ds_currency.Tables[0];
			// Starts on the first currency row, so the currency table must have at least one row
			// at this point.
			selcurrency.SelectedValue=mainForm.ds_currency.Tables[0].Rows[0]["cikl"];
			planincomeseventDataGrid.ContextMenu=mainForm.columsOrderMenu;

			// refreshData returns true when nothing is due, and then the form is never shown. The
			// handler is attached only afterwards, so the SelectedValue set inside refreshData
			// does not fire it.
			if(!refreshData())
			{
				selcurrency.SelectedValueChanged+=new System.EventHandler(selcurrency_SelectedValueChanged);
			
				// Blocks inside the constructor until OK or Cancel. Cancel writes nothing and
				// leaves every plan as it was.
				if(ShowDialog()==DialogResult.OK)
				{
					Cursor.Current=Cursors.WaitCursor;
					foreach (System.Data.DataRow currency in mainForm.ds_currency.Tables[0].Rows)
					{
						// Drops the last row of each non-empty table before booking, as the
						// currency handler does before calling addRezRow2 again.
						if(ds_incomes.Tables[currency["NameFull"].ToString()].Rows.Count>0)
						{
							ds_incomes.Tables[currency["NameFull"].ToString()].Rows.RemoveAt(ds_incomes.Tables[currency["NameFull"].ToString()].Rows.Count-1);
						}

						foreach(System.Data.DataRow k in ds_incomes.Tables[currency["NameFull"].ToString()].Rows)
						{
							// Stays the literal null in the SQL text for the default currency.
							// Other currencies look up the rate stored for the entry's date, and a
							// result of "0" is also written as null.
							string rate="null";
							if(k["Numcurrency"].ToString()!=mainForm.defaultCurrency)
								rate=mainForm.SelectSQL("select rate from rate where mycurrency="+k["Numcurrency"].ToString()+" and mydate='"+System.Convert.ToDateTime(k["MyDate"]).ToString("MM.dd.yyyy")+"'").ToString();
							if(rate=="0")
								rate="null";
							// Dates go in as MM.dd.yyyy and numbers use mainForm.MyCultureInfo. A
							// missing unit becomes SQL null, and the note passes through fixStr.
							mainForm.InsertValues(type, "Account,MyDate,SubCategory,Quantity,Unit,Note,NumCurrency,Money,Rate", k["acikl"].ToString()+",'"+System.Convert.ToDateTime(k["MyDate"]).ToString("MM.dd.yyyy")+"',"+k["scikl"].ToString()+","+System.Convert.ToDouble(k["quantity"]).ToString(mainForm.MyCultureInfo)+","+(k["ucikl"]==System.DBNull.Value?"null":k["ucikl"].ToString())+",'"+mainForm.fixStr(k["Note"].ToString())+"',"+k["Numcurrency"].ToString()+","+System.Convert.ToDouble(k["Money"]).ToString(mainForm.MyCultureInfo)+","+rate);
							// Each booked row refreshes its account totals per currency and per
							// date.
							mainForm.refreshAccounts(k["acikl"].ToString(),k["Numcurrency"].ToString());
							mainForm.refreshAccountsDetail(k["acikl"].ToString(),System.Convert.ToDateTime(k["MyDate"]).ToString("MM.dd.yyyy"),k["Numcurrency"].ToString());
						}
					}

					{
						// Plans are moved or deleted only after all due rows are booked. Rows
						// removed from the grid are not booked, but their plan still moves on,
						// because cikls is never changed.
						for(int i=0;i<cikls.Length;i++)
						{
							if(newdates[i]==System.DateTime.MinValue)
							{
								// Copies the plan's pkCikl, when it is not null, into DeletedItems
								// before the plan row is deleted.
								mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'Plan"+type+"' as TableName,pkCikl from Plan"+type+" where not pkCikl is null and Cikl="+cikls[i].ToString());
								mainForm.ExecSQL("delete from Plan"+type+" where cikl="+cikls[i].ToString());
							}
							else
							{
								// A result of "0" skips the ModifiedItems entry. Any error from
								// that insert is swallowed, so the date update below always runs.
								string pk=mainForm.SelectSQL("select pkcikl from Plan"+type+" where cikl="+cikls[i].ToString()).ToString();
								if(pk!="0")
								{
									try
									{
										mainForm.ExecSQL("insert into ModifiedItems (TableName,pkCikl) values ('plan"+type.ToLower()+"',"+pk+")");
									}
									catch{}
								}
								mainForm.ExecSQL("update Plan"+type+" set MyDate='"+newdates[i].ToString("MM.dd.yyyy")+"' where cikl="+cikls[i].ToString());
							}
						}
						Cursor.Current=Cursors.Default;
					}
				}
			}
		}
 
		/// <summary>
		/// Chooses the text colour for a Money cell. Null, DBNull, non-convertible data and zero
		/// are gray; negatives are red; anything else is black.
		/// </summary>
		private void MoneyColumnPaint(object sender,ColoredTextBoxColumn.NeedBackgroundEventArgs e)
		{
			double val=0;
			if((e.CellData!=null) && (e.CellData!=System.DBNull.Value) && (e.CellData is System.IConvertible))
			{
				val=System.Convert.ToDouble(e.CellData);
			}
			if(val==0)
			{
				e.ForeBrush=new System.Drawing.SolidBrush(System.Drawing.Color.Gray);
				return;
			}
			if(val<0)
			{
				e.ForeBrush=new System.Drawing.SolidBrush(System.Drawing.Color.Red);
				return;
			}
			e.ForeBrush=new System.Drawing.SolidBrush(System.Drawing.Color.Black);
		}

		/// <summary>
		/// Rebuilds the grid columns and loads every currency's due rows, and fills cikls and
		/// newdates as it goes. It returns true only when no currency has a due row.
		/// </summary>
		private  bool refreshData()
		{
			bool noneDue=true;
			Cursor.Current=Cursors.WaitCursor;

			// Clearing first keeps the column list from doubling if the styles are built again.
			IncomesDataGridTableStyle.GridColumnStyles.Clear();
			ColoredTextBoxColumn tb;
			tb=new ColoredTextBoxColumn();
			tb.MappingName="MyDate";
			tb.Format=System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
			tb.Width=55;
			tb.HeaderText=Homebuh.Properties.Resources.Date;
			IncomesDataGridTableStyle.GridColumnStyles.Add(tb);
			
			tb=new ColoredTextBoxColumn();
			tb.MappingName="PeriodDesc";
			tb.Width=100;
			tb.NullText="";
			tb.HeaderText=Homebuh.Properties.Resources.Period;
			IncomesDataGridTableStyle.GridColumnStyles.Add(tb);
			
			tb=new ColoredTextBoxColumn();
			tb.MappingName="Account";
			tb.Width=100;
			tb.NullText="";
			tb.HeaderText=Homebuh.Properties.Resources.AccountDesc;
			IncomesDataGridTableStyle.GridColumnStyles.Add(tb);
			
			tb=new ColoredTextBoxColumn();
			tb.MappingName="Category";
			tb.Width=100;
			tb.NullText="";
			tb.HeaderText=Homebuh.Properties.Resources.CategoryEx;
			IncomesDataGridTableStyle.GridColumnStyles.Add(tb);
			
			tb=new ColoredTextBoxColumn();
			tb.MappingName="SubCategory";
			tb.Width=100;
			tb.NullText="";
			tb.HeaderText=Homebuh.Properties.Resources.SubcategoryEx;
			IncomesDataGridTableStyle.GridColumnStyles.Add(tb);
			
			tb=new ColoredTextBoxColumn();
			tb.MappingName="Quantity";
			tb.Width=50;
			tb.NullText="";
			tb.HeaderText=Homebuh.Properties.Resources.Quantity;
			IncomesDataGridTableStyle.GridColumnStyles.Add(tb);

			tb=new ColoredTextBoxColumn();
			tb.MappingName="Unit";
			tb.Width=50;
			tb.NullText="";
			tb.HeaderText=Homebuh.Properties.Resources.Unit;
			IncomesDataGridTableStyle.GridColumnStyles.Add(tb);
			
			tb=new ColoredTextBoxColumn();
			tb.MappingName="Money";
			tb.Width=60;
			// This format uses the currency selected in mainForm and is provisional. It is
			// replaced with the shown table's currency once a table with rows is found.
			tb.Format="0.00 \'"+(mainForm.curdescr?mainForm.selectedCurrencyShortName:"")+"\'";
			tb.NullText="0.00 "+(mainForm.curdescr?mainForm.selectedCurrencyShortName:"");
			tb.NeedBackground+=new ColoredTextBoxColumn.NeedBackgroundEventHandler(MoneyColumnPaint);	
			tb.HeaderText=Homebuh.Properties.Resources.Sum;
			IncomesDataGridTableStyle.GridColumnStyles.Add(tb);

			tb=new ColoredTextBoxColumn();
			tb.MappingName="Note";
			tb.Width=55;
			tb.NullText="";
			tb.HeaderText=Homebuh.Properties.Resources.NoteDesc;
			IncomesDataGridTableStyle.GridColumnStyles.Add(tb);

			Cursor.Current=Cursors.WaitCursor;
			// The shared connection is closed and reopened before the fills.
			mainForm.cn.Close();
			mainForm.cn.Open();

			ds_incomes.Clear();
			// Built only to read the labels of its period list, and disposed at the end. Items 0
			// to 6 map to the period codes 0, 1, 7, 30, 91 and 365, and to any other number of
			// days.
			AddPlanExpenses AddIncomes=new AddPlanExpenses(mainForm,"");


			foreach(System.Data.DataRow currency in mainForm.ds_currency.Tables[0].Rows)
			{
				query="select case period when 0 then '"+AddIncomes.period.Items[0].ToString()+"' when 1 then '"+AddIncomes.period.Items[1].ToString()+"' when 7 then '"+AddIncomes.period.Items[2].ToString()+"' when 30 then '"+AddIncomes.period.Items[3].ToString()+"' when 91 then '"+AddIncomes.period.Items[4].ToString()+"' when 365 then '"+AddIncomes.period.Items[5].ToString()+"' else '"+AddIncomes.period.Items[6].ToString()+"' end as PeriodDesc,Period,days,";

				// Selects this user's plans in this currency dated before now, compared in whole
				// minutes, with the ids and names of account, category, subcategory and unit. The
				// unit is a left join, so plans without a unit stay in.
				query+="accounts.account,accounts.cikl as acikl,planincomes.mydate,planincomes.cikl,planincomes.pkcikl,Category.Category,Category.cikl as ccikl,SubCategory.SubCategory,SubCategory.Cikl as scikl,Units.Unit,Units.cikl as ucikl,planincomes.Note,planincomes.Numcurrency,planincomes.Money,planincomes.Quantity from accounts,Category"+type+" as Category,Subcategory"+type+" as Subcategory,Plan"+type+" as planincomes left join units on planincomes.unit=units.cikl where accounts.cikl=planincomes.account  and planincomes.numcurrency="+currency["Cikl"].ToString()+" and planincomes.subcategory=subcategory.cikl and subcategory.category=category.cikl and  accounts.name="+mainForm.currentUser+" and datediff(minute,planincomes.mydate,GETDATE())>0 order by planincomes.mydate desc";

				da_incomes.SelectCommand.CommandText=query;
				da_incomes.Fill(ds_incomes,currency["NameFull"].ToString());
				// Walks backwards over the rows present after Fill. Copies are appended past the
				// starting index and so are never visited, and removing row i does not shift the
				// lower rows still to come.
				for(int i=ds_incomes.Tables[currency["NameFull"].ToString()].Rows.Count-1;i>=0;i--)
				{
					System.Data.DataRow row=ds_incomes.Tables[currency["NameFull"].ToString()].Rows[i];
					int period=System.Convert.ToInt32(row["Period"]);
					int days=System.Convert.ToInt32(row["days"]);
					int cikl1=System.Convert.ToInt32(row["Cikl"]);
					System.DateTime dd=System.Convert.ToDateTime(row["MyDate"]);
					bool remove=false;
					// Steps dd forward through the plan's schedule until it reaches now. The row
					// already stands for the first occurrence, so only later past dates add
					// copies.
					do
					{
						int day=0;
						// A one-off plan adds no copies and is marked for deletion.
						if (period==0)
						{
							DoResize();
							cikls[cikls.Length-1]=cikl1;
							newdates[newdates.Length-1]=System.DateTime.MinValue;
							break;
						}
						else
						{
							if(period==1)  //day of week
							{	
								// days is a weekday bitmask: Monday 1, Tuesday 2, Wednesday 4, and
								// so on up to Sunday 64.
								day=(dd.DayOfWeek==DayOfWeek.Monday)?1:((dd.DayOfWeek==DayOfWeek.Tuesday)?2:((dd.DayOfWeek==DayOfWeek.Wednesday)?4:((dd.DayOfWeek==DayOfWeek.Thursday)?8:((dd.DayOfWeek==DayOfWeek.Friday)?16:((dd.DayOfWeek==DayOfWeek.Saturday)?32:((dd.DayOfWeek==DayOfWeek.Sunday)?64:0))))));
								if((day&days)!=day)
								{
									// The original row is dropped only when its own date falls on
									// an unchecked weekday. Later days that do not match are
									// simply not copied.
									if(System.Convert.ToDateTime(row["MyDate"])==dd)
									{
										remove=true;
									}
								}
								dd=dd.AddDays(1d);
								// The bit is taken for the new day, so the check below copies only
								// checked weekdays. Example: days=5 (Monday and Wednesday) and a
								// plan dated on a Sunday: 64&5 is 0, so the row is removed; the
								// next day is a Monday, 1&5 is 1, so it is copied if still past.
								day=(dd.DayOfWeek==DayOfWeek.Monday)?1:((dd.DayOfWeek==DayOfWeek.Tuesday)?2:((dd.DayOfWeek==DayOfWeek.Wednesday)?4:((dd.DayOfWeek==DayOfWeek.Thursday)?8:((dd.DayOfWeek==DayOfWeek.Friday)?16:((dd.DayOfWeek==DayOfWeek.Saturday)?32:((dd.DayOfWeek==DayOfWeek.Sunday)?64:0))))));
							}
							else if(period==7)
							{
								dd=dd.AddDays(7);
							}
							else if(period==30)
							{
								dd=dd.AddMonths(1);
							}
							else if(period==91)
							{
								dd=dd.AddMonths(3);
							}
							else if(period==365)
							{
								dd=dd.AddYears(1);
							}
							else
							{
								// Any other period is a count of days.
								dd=dd.AddDays(period);
							}
						
							// For every period except 1, day stays 0 and the mask test always
							// passes. Example, weekly plan dated 23 days ago: dd moves to 16, 9
							// and 2 days ago, adding three copies, then to 5 days ahead, which is
							// recorded as the new date. That gives four due rows in all.
							if((dd<System.DateTime.Now)&&((day&days)==day))
							{
								// Adds an empty row, then copies every column from the plan row
								// and overrides only the date.
								System.Data.DataRow copy=ds_incomes.Tables[currency["NameFull"].ToString()].Rows.Add(new object[]{});
								foreach(System.Data.DataColumn k in ds_incomes.Tables[currency["NameFull"].ToString()].Columns)
								{
									copy[k.ColumnName]=row[k.ColumnName];
								}
								copy["MyDate"]=dd;
							}
							else if(dd>=System.DateTime.Now)
							{
								DoResize();
								cikls[cikls.Length-1]=cikl1;
								newdates[newdates.Length-1]=dd;
							}
						}
					} while(dd<System.DateTime.Now);

					// Removal waits until the loop ends, because the copies are taken from this
					// row.
					if(remove)
					{
						ds_incomes.Tables[currency["NameFull"].ToString()].Rows.Remove(row);
					}
				}

				if(ds_incomes.Tables[currency["NameFull"].ToString()].Rows.Count>0)
				{
					noneDue=false;
					// Each currency with rows overwrites the binding and the combo selection, so
					// the last such currency in the currency table is what the grid first shows.
					IncomesDataGridTableStyle.MappingName=currency["NameFull"].ToString();
					ColoredTextBoxColumn tb1=(ColoredTextBoxColumn)IncomesDataGridTableStyle.GridColumnStyles["Money"];
					tb1.Format="0.00 \'"+(mainForm.curdescr?currency["NameShort"].ToString():"")+"\'";
					tb1.NullText="0.00 "+(mainForm.curdescr?currency["NameShort"].ToString():"");

					ds_incomes.Tables[currency["NameFull"].ToString()].DefaultView.Sort="MyDate DESC";
					planincomeseventDataGrid.DataSource=ds_incomes.Tables[currency["NameFull"].ToString()];
					mainForm.addRezRow2(planincomeseventDataGrid,ds_incomes.Tables[currency["NameFull"].ToString()],null,"MyDate","Money");
					selcurrency.SelectedValue=currency["cikl"];
				}
			}
			AddIncomes.Dispose();

			if(planincomeseventDataGrid.CurrentRowIndex>=0)
			{
				planincomeseventDataGrid.Select(planincomeseventDataGrid.CurrentRowIndex);
			}
			// Loads the saved layout after the constructor has given the grid its per-kind name.
			mainForm.loadColumns(planincomeseventDataGrid);
			Cursor.Current=Cursors.Default;
			return noneDue;
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult closes the modal form with that result.
			this.DialogResult=DialogResult.OK;
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			this.DialogResult=DialogResult.Cancel;
		}

		/// <summary>
		/// Edits the selected due row in memory only, through an AddExpenses dialog. The plan
		/// itself is not changed, and nothing is written until OK on this form.
		/// </summary>
		private void changeCatButton_Click(object sender, System.EventArgs e)
		{
			if(planincomeseventDataGrid.CurrentRowIndex<0)
				return;
			System.Windows.Forms.CurrencyManager cm = (System.Windows.Forms.CurrencyManager)planincomeseventDataGrid.BindingContext[ds_incomes.Tables[selcurrency.Text]];
			System.Data.DataRowView dRowView = (System.Data.DataRowView)cm.Current;
			System.Data.DataRow row=dRowView.Row;

			// Rows with an empty Cikl are not editable.
			if(row["Cikl"].ToString()=="")
				return;
			AddExpenses AddIncomes=new AddExpenses(mainForm,type);
			AddIncomes.menuItem1.Enabled=false;
			AddIncomes.account.SelectedValue=row["acikl"];
			AddIncomes.mydate.Value=System.Convert.ToDateTime(row["mydate"]);
			AddIncomes.currency.SelectedValue=row["Numcurrency"];
			AddIncomes.category.SelectedValue=row["ccikl"];
			// The category and currency handlers are called by hand before the subcategory and
			// unit are set.
			AddIncomes.category_SelectedValueChanged(null,System.EventArgs.Empty);
			AddIncomes.subcategory.SelectedValue=row["scikl"];
			AddIncomes.quantity.Text=Convert.ToDouble(row["quantity"]).ToString("0.00");
			AddIncomes.money.Text=row["money"].ToString();
			AddIncomes.note.Text=row["note"].ToString();
			AddIncomes.currency_SelectedValueChanged(null,System.EventArgs.Empty);
			AddIncomes.unit.SelectedValue=row["ucikl"];

			DialogResult result = AddIncomes.ShowDialog();
			// Any result other than Cancel writes the dialog values back into the row.
			if (result!=System.Windows.Forms.DialogResult.Cancel)
			{
				row["acikl"]=AddIncomes.account.SelectedValue;
				row["mydate"]=AddIncomes.mydate.Value;
				row["Numcurrency"]=AddIncomes.currency.SelectedValue;
				row["ccikl"]=AddIncomes.category.SelectedValue;
				row["scikl"]=AddIncomes.subcategory.SelectedValue;
				row["quantity"]=double.Parse(AddIncomes.quantity.Text);
				// The money field is a price, multiplied by the quantity when checkBox1 is checked
				// and then reduced by the discount percent. Example: 10 x 3 with a 10% discount
				// gives 30 - 3 = 27.
				row["money"]=double.Parse(AddIncomes.money.Text)*(AddIncomes.checkBox1.Checked?double.Parse(AddIncomes.quantity.Text):1)-double.Parse(AddIncomes.money.Text)*(AddIncomes.checkBox1.Checked?double.Parse(AddIncomes.quantity.Text):1)*double.Parse(AddIncomes.discount.Text)/100;
				row["note"]=AddIncomes.note.Text;
				row["ucikl"]=AddIncomes.unit.SelectedValue;
			}
			AddIncomes.Dispose();
		}

		private void incomesDataGrid_DoubleClick(object sender, System.EventArgs e)
		{
			this.changeCatButton_Click(null,System.EventArgs.Empty);
		}

		/// <summary>
		/// Removes the selected row after a Yes/No question that defaults to No, so that row is not
		/// booked on OK.
		/// </summary>
		private void delCatButton_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.CurrencyManager cm = (System.Windows.Forms.CurrencyManager)planincomeseventDataGrid.BindingContext[ds_incomes.Tables[selcurrency.Text]];
			System.Data.DataRowView dRowView = (System.Data.DataRowView)cm.Current;
			System.Data.DataRow row=dRowView.Row;
			if(row["Cikl"].ToString()=="")
				return;
			if(MessageBox.Show(string.Format(Homebuh.Properties.Resources.CancelWarningExpenses,Convert.ToDateTime(row["MyDate"]).ToString("dd.MM.yyyy"),row["Category"].ToString(),row["Subcategory"].ToString()),Homebuh.Properties.Resources.MainFormCaption,MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button2)!=DialogResult.Yes)
				return;

			if(planincomeseventDataGrid.CurrentRowIndex<0)
				return;
			
			ds_incomes.Tables[selcurrency.Text].Rows.Remove(row);
			// Calls the currency handler to rebind the table and run its trailing-row handling
			// again.
			selcurrency_SelectedValueChanged(null,System.EventArgs.Empty);
		}

		private void incomesDataGrid_LostFocus(object sender, System.EventArgs e)
		{
			if(planincomeseventDataGrid.CurrentRowIndex>=0)
			{
				planincomeseventDataGrid.Select(planincomeseventDataGrid.CurrentRowIndex);
			}
		}

		/// <summary>
		/// Switches the grid to the table named by the combo's display text. It saves the column
		/// layout first and sets the Money format to that currency's short name.
		/// </summary>
		private void selcurrency_SelectedValueChanged(object sender, System.EventArgs e)
		{
			if(selcurrency.SelectedValue!=null)
			{
				string currName=mainForm.SelectSQL("select NameShort from currency where cikl="+selcurrency.SelectedValue).ToString();

				mainForm.saveColumns(planincomeseventDataGrid);
				
				IncomesDataGridTableStyle.MappingName=selcurrency.Text;
				planincomeseventDataGrid.DataSource=ds_incomes.Tables[selcurrency.Text];
				if(ds_incomes.Tables[selcurrency.Text].Rows.Count>0)
				{
					ds_incomes.Tables[selcurrency.Text].Rows.RemoveAt(ds_incomes.Tables[selcurrency.Text].Rows.Count-1);
				}
				mainForm.addRezRow2(planincomeseventDataGrid,ds_incomes.Tables[selcurrency.Text],null,"MyDate","Money");
				ColoredTextBoxColumn tb1=(ColoredTextBoxColumn)IncomesDataGridTableStyle.GridColumnStyles["Money"];
				tb1.Format="0.00 \'"+(mainForm.curdescr?currName:"")+"\'";
				tb1.NullText="0.00 "+(mainForm.curdescr?currName:"");
			}
		}

		private void Incomes_Activated(object sender, System.EventArgs e)
		{
			// The currency selector is shown only when there is more than one currency.
			panel1.Visible=mainForm.ds_currency.Tables[0].Rows.Count>1;
		}

		protected override void Dispose( bool disposing )
		{
			// The column layout is saved on every dispose, before the components are released.
			mainForm.saveColumns(this.planincomeseventDataGrid);
			if( disposing )
			{
				if(components != null)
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlanIncomesEvent));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.IncomesDataGridTableStyle = new System.Windows.Forms.DataGridTableStyle();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.selcurrency = new System.Windows.Forms.ComboBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.delCatButton = new Homebuh.GradientFilledButton();
			this.changeCatButton = new Homebuh.GradientFilledButton();
			this.planincomeseventDataGrid = new Homebuh.SizableColumnHeaderDataGrid();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.planincomeseventDataGrid)).BeginInit();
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
			this.panel1.Controls.Add(this.label2);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.selcurrency);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.ForeColor = System.Drawing.SystemColors.ActiveBorder;
			this.label2.Name = "label2";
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
			this.panel2.Controls.Add(this.planincomeseventDataGrid);
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.delCatButton);
			this.panel3.Controls.Add(this.changeCatButton);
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
			// planincomeseventDataGrid
			// 
			this.planincomeseventDataGrid.BackgroundColor = System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(128)));
			resources.ApplyResources(this.planincomeseventDataGrid, "planincomeseventDataGrid");
			this.planincomeseventDataGrid.Name = "planincomeseventDataGrid";
			this.planincomeseventDataGrid.RowHeadersVisible = false;
			this.planincomeseventDataGrid.LostFocus += new System.EventHandler(this.incomesDataGrid_LostFocus);
			this.planincomeseventDataGrid.DoubleClick += new System.EventHandler(this.incomesDataGrid_DoubleClick);
			// 
			// PlanIncomesEvent
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.panel1);
			this.Menu = this.mainMenu1;
			this.Name = "PlanIncomesEvent";
			this.Activated += new System.EventHandler(this.Incomes_Activated);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.planincomeseventDataGrid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
