/*
 * Runs the main window of a bookkeeping program that keeps accounts, incomes, expenses, debts,
 * transfers and currency exchanges in one encrypted SQL Server Compact database. The constructor
 * reads settings from the command line and the registry, opens the database and upgrades or
 * extends its schema, and asks for a login. It then fills two cache tables: AccountsTemp holds
 * totals per account and currency, and AccountsDetailTemp holds totals per account, date and
 * currency. These two tables feed the two grids. Menu handlers open child dialogs that receive
 * this form. Those dialogs call refreshAccounts or refreshAccountsDetail to recompute one cached
 * row and raise a need-refresh flag, and afterwards the handler rebuilds only the grids whose flag
 * is set. Every query goes through the single shared connection cn by way of ExecSQL, SelectSQL,
 * InsertValues and GetExist, and column widths and order are kept in the registry by saveColumns
 * and loadColumns.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Reflection;
using System.Globalization;

using System.Data.SqlServerCe;
using System.Windows.Forms;
using System.Resources;
using Microsoft.Win32;

namespace Homebuh
{
	/// <summary>
	/// Child dialogs are built with a reference to this form, so its public fields (cn, the data
	/// sets, currentUser, the currency fields, the flags) are state shared with those dialogs.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem IncomesMenuItem;
		private System.Windows.Forms.MenuItem ExpensesMenuItem;
		private System.Windows.Forms.MenuItem DebtMenuItem;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem CurrMenuItem;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem NameMenuItem;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.DataGridTableStyle AccountsGridStyle;
		private System.Windows.Forms.DataGridTableStyle AccountsDetailGridStyle;
		private System.Windows.Forms.MenuItem menuItem13;
		private System.Windows.Forms.DataGridTableStyle dataGridTableStyle1;
		private System.Windows.Forms.MenuItem menuItem14;
		private System.Windows.Forms.MenuItem menuItem15;
		private System.Windows.Forms.MenuItem menuItem17;
		private System.Windows.Forms.MenuItem menuItem18;
		private System.Windows.Forms.MenuItem AccountsMenuItem;
		private System.Windows.Forms.MenuItem menuItem21;
		private System.Windows.Forms.MenuItem menuItem20;
		private System.Windows.Forms.MenuItem menuItem22;
		private System.Windows.Forms.MenuItem RateMenuItem;
		private System.Windows.Forms.MenuItem MoneyExMenuItem;
		private System.Windows.Forms.MenuItem menuItem26;
		private System.Windows.Forms.MenuItem menuItem27;
		private System.Windows.Forms.MenuItem menuItem28;
		private System.Windows.Forms.MenuItem menuItem29;
		private System.Windows.Forms.MenuItem menuItem30;
		private System.Windows.Forms.MenuItem menuItem31;
		private System.Windows.Forms.MenuItem menuItem32;
		private System.Windows.Forms.MenuItem menuItem33;
		private System.Windows.Forms.MenuItem menuItem34;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.Panel panel2;
		private GradientFilledButton button1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Currency selector on the operations tab. Its SelectedValueChanged handler reloads
		/// selectedCurrency and rebuilds the detail grid for that currency.
		/// </summary>
		public System.Windows.Forms.ComboBox selcurrency;
		private System.Windows.Forms.Panel panel3;
		private SizableColumnHeaderDataGrid mainDataGridDetail;
		private System.Windows.Forms.Panel panel5;
		private System.Windows.Forms.Panel panel4;
		private GradientFilledButton delCatButton;
		private GradientFilledButton changeCatButton;
		private GradientFilledButton addCatButton;
		private SizableColumnHeaderDataGrid mainDataGrid;
		private MenuItem menuItem7;
		private MenuItem copyMenuItem;
		private MenuItem pasteMenuItem;
		private MenuItem cutMenuItem;
		private MenuItem clearMenuItem;
		public ContextMenu columsOrderMenu;
		/// <summary>
		/// The cut, copy, paste and clear handlers cast the menu's SourceControl to TextBox, so
		/// this menu may only be attached to TextBox controls.
		/// </summary>
		public ContextMenu copyMenu;
		private MenuItem PlanExpensesMenuItem;
		private MenuItem PlanIncomesMenuItem;
		private MenuItem BudgetExpensesMenuItem;
		private MenuItem BudgetIncomesMenuItem;
		private MenuItem menuItem16;
		private MenuItem menuItem11;
		/// <summary>
		/// Removed from the help menu at the end of the constructor when isregged is 1.
		/// </summary>
		private MenuItem menuItemBuy;





		/// <summary>
		/// Takes the full path of this module, cuts it after the last backslash, appends the
		/// executable's name and returns false when that file is smaller than 307200 bytes (300 ×
		/// 1024). FileInfo.Length throws FileNotFoundException if no such file is present. The
		/// constructor calls this at startup and ignores the result, then calls it again near its
		/// end to decide on the random early close.
		/// </summary>
		public bool checkisValid()
		{
			string path = this.GetType().Module.FullyQualifiedName;
			int ind=path.LastIndexOf('\\');
			string dir=path.Substring(0,ind+1);
			dir=dir+"HomeBuh.exe";
			FileInfo fi=new FileInfo(dir);
			if (fi.Length<307200)
				return false;
			return true;
		}

		public void GetProperties(DataGridTextBoxColumn dg)
		{
			// get the type
			Type cs = dg.GetType();
			// get all fields of the type
			FieldInfo[] fields = cs.GetFields(
				BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic );
			foreach(FieldInfo fi in fields)
			{
			}
		}
		/// <summary>
		/// Holds the FieldInfo of the DataGrid's private horizontal scroll bar field, looked up by
		/// reflection in the constructor. It is null if the runtime's DataGrid has no field by that
		/// name.
		/// </summary>
		public FieldInfo hScrollBar;
		/// <summary>
		/// Raises x to the power k by repeated multiplication. k = 0 gives 1, and a result above
		/// ulong's range wraps silently because the arithmetic is unchecked. For example, mypow(36,
		/// 9) is 101559956668416, which still fits.
		/// </summary>
		private ulong mypow(ulong x, uint k)
		{
			ulong n=1;
			for(int i=1;i<=k;i++)
			{
				n*=x;
			}
			return n;
		}

		/// <summary>
		/// Maps '0'..'9' to 0..9 and 'A'..'Z' to 10..35. Every other character, lowercase letters
		/// included, gives 0.
		/// </summary>
		private ulong base62tobyte(Char c)
		{
			ulong res=0;
			if (c>='0' && c<='9') res=Convert.ToUInt64(c-'0');
			if (c>='A' && c<='Z') res=Convert.ToUInt64(c-'A'+10);
			
			return res;
		}

		/// <summary>
		/// Reads a 10-character base-36 string with the least significant digit first: character i
		/// is weighted 36^i. For example, "1000000000" gives 1 and "0100000000" gives 36. A string
		/// of any other length gives 0.
		/// </summary>
		private ulong base36toHex(string c)
		{
			ulong res=0;
			if (c.Length!=10) return res;

			for (uint i=0;i<10;i++)
			{
				res=res + base62tobyte(c.ToCharArray()[i])*mypow(36,i);
			}

			return res;
		}

		/// <summary>
		/// One uppercase hex digit to its value. Lowercase letters and other characters give 0.
		/// </summary>
		private ulong char2hex(Char c)
		{
			if (c>='0' && c<='9') return Convert.ToUInt64(c-'0');
			if (c>='A' && c<='F') return Convert.ToUInt64(c-'A'+10);
			
			return 0;
		}


		/// <summary>
		/// Reads exactly 12 hex digits with the most significant first: character i is weighted
		/// 16^(11−i), so "00000000001F" gives 31. Any other length gives 0, so the result always
		/// fits in the low 48 bits.
		/// </summary>
		private ulong str2hex(string s)
		{
			ulong res=0;
			if (s.Length!=12) return 0;

			for (uint i=0;i<12;i++)
			{
				res=res+char2hex(s.ToCharArray()[i])*mypow(16,11-i);
			}

			return res;
		}
				
				
		/// <summary>
		/// Checks the registration value HBUH_Info under the current user's registry key. An empty
		/// or short value is blanked and isregged keeps the value passed on the command line. A
		/// longer value is decoded, XORed with hinfo and tested in stages, and only a value that
		/// passes every stage sets isregged to 1 and EndDate. hinfo must already be assigned, as
		/// the constructor does before calling this.
		/// </summary>
		public void CheckReg()
		{
			// проверка регистрации
			RegistryKey hbuhki = Registry.CurrentUser.CreateSubKey("Software\\SolmeRio");
			// CreateSubKey opens the key, or creates it if it does not yet exist, so hbuhki is
			// never null here.
			object info0=hbuhki.GetValue("HBUH_Info");
			if (info0==null || info0.ToString()=="" || info0.ToString().Length<=5)
			{
				// не зарегистрировано
				hbuhki.SetValue("HBUH_Info","");
				// isregged is left as it was: the constructor has already set it from args[2].
				hbuhki.Close();
				return;
			}
			else
			{
				// в реестре - конвертируем запись
				ulong s=base36toHex(info0.ToString());
				// The stored string must be 10 base-36 characters and hinfo 12 hex digits.
				// Otherwise the matching decoder returns 0 and the XOR is made with that 0.
				ulong s2=0;
				// формируем часть модуля установочной программы
				s2=str2hex(hinfo);
				// склеиваем
				s2=s2^s;
				// а теперь проверочки
				if ((s2 & 0xFF0000000000)==0x650000000000)
				{
					// The three nested tests each require one byte of the combined value s2 to
					// equal a fixed constant. Failing any of them falls through to the blanking at
					// the end of the method.
					if ((s2 & 0xFF000000)==0x18000000)
					{
						if ((s2 & 0xFF00)==0xF100)
						{
							// до сюда дошли - отметка - регистрация возможна
							uint s3=Convert.ToUInt32((s2 & 0xFF)^((s2 & 0xFF0000) >>16)^((s2 & 0xF00000000) >>32));
							// Folds that byte into one nibble (high nibble XOR low nibble). The
							// value passes only if this nibble equals the one stored at bits
							// 36–39.
							s3=((s3 & 0xF0) >> 4 ) ^ (s3 & 0xF);
							if (s3==((s2 & 0xF000000000)>>36))
							{
								// контрольная сумма верна, смотрим на месяц
								s3=Convert.ToUInt32((s2 & 0xFF) + ((s2 & 0xFF0000)>>8) + ((s2 & 0xF00000000)>>16));
								// s4 is the decimal value without its last two digits, and s5 is
								// those two digits. For example, 1234 gives s4 = 12 and s5 = 34,
								// which the next two lines clamp to 12. A value ending in 00 gives
								// month 1.
								uint s4=s3/100;
								uint s5=s3-s3/100*100;
								s5=s5>12?12:s5;
								s5=s5<1?1:s5;
								string endDate="01."+Convert.ToString(s5)+"."+Convert.ToString(s4);
								// Builds a culture whose short date pattern uses dots, so the
								// "01.month.year" string assembled above parses as day, month,
								// year.
								CultureInfo savek=new CultureInfo("ru-RU");
								savek.DateTimeFormat.ShortDatePattern="dd.MM.yyyy";
								savek.DateTimeFormat.DateSeparator=".";
								DateTime rr=DateTime.Parse(endDate,savek);
								// Rewrites the date in the fixed dd.MM.yyyy form, so a one-digit
								// month such as 3 is stored in EndDate as 03.
								endDate=rr.Date.ToString("dd.MM.yyyy");
								DateTime tr=DateTime.Now;
								// The end date must lie after now and before now plus two years. A
								// date outside that window fails like a bad value.
								if (rr>tr)
								{
									tr=tr.AddYears(2);
									if (rr<tr)
									{
										// все ок
										isregged=1;
										// дата до которой действительна регистрация
										EndDate=endDate;
										hbuhki.Close();
										return;
									}
								}
							}
						}
					}
				}

				// Reached by any value that fails a check. The registry value is blanked, so the
				// next start treats the program as unregistered without decoding again.
				hbuhki.SetValue("HBUH_Info","");
				hbuhki.Close();
				isregged=0;
				return;
			}
		}
		
		/// <summary>
		/// Expects at least nine command-line arguments: 0 database password, 1 culture name, 2
		/// initial isregged, 3 days left, 4 and 7 the VerM and VerB strings, 8 the hinfo string.
		/// Fewer arguments throw IndexOutOfRangeException. The steps must stay in this order:
		/// registry and database schema first, then InitializeComponent, then the data sets, login,
		/// cache tables and grids.
		/// </summary>
		public MainForm(string[] args)
		{
			// сплэш заставка
			Splash ab=new Splash();
			// The splash is shown before any slow work, and DoEvents lets it paint, because the
			// message loop is not yet running.
			ab.Show();
			Application.DoEvents();

			flt="";
			currentUser="";

			// The result is discarded here; the check that acts on it comes near the end of the
			// constructor.
			checkisValid();

			// текущая культура.
			MyCultureInfo=new CultureInfo(args[1]);
			
			// получение ссылки на прокрутку грида
			DataGrid d=new DataGrid();
			// The temporary DataGrid exists only to get its type for the reflection lookup.
			hScrollBar=d.GetType().GetField("m_sbHorz",BindingFlags.NonPublic | BindingFlags.Instance);
			
			// установка параметров из командной строки
			dbpass=args[0];
			VerM=args[4];
			// Strips every comma from the version string received in args[4].
			VerM = VerM.Replace(",","");
			VerB=args[7];
			// hinfo must be assigned before CheckReg, which XORs the registry value with it.
			hinfo=args[8];
			isregged=Convert.ToInt32(args[2]);
			dayleft=Convert.ToInt32(args[3]);
			CheckReg();
			
			Application.DoEvents();
			// чтение опций и установка, какие опции использовать
			mainRegKey = Registry.CurrentUser.CreateSubKey("Software\\SolmeRio\\HomeBuh");
			top100=Convert.ToBoolean(mainRegKey.GetValue("Top100",true));
			lastmonth=Convert.ToBoolean(mainRegKey.GetValue("LastMonth",false));
			curdescr=Convert.ToBoolean(mainRegKey.GetValue("CurDescr",true));
			categoryNext="";

			// кусок кода, проверяюший формат БД. если он SQLServerCE 3.0, то выполняется конвертация ее
			//	в формат SQLServerCE 3.5
			cn=new SqlCeConnection("Datasource="+Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase)+"\\"+"\\homebuh.sdf;Max Buffer Size = 1024;encryption mode=platform default;SSCE:Database Password="+dbpass+";SSCE:Encrypt Database=True;Persist Security Info=False;mode=Exclusive;");
			// Opening a file in the older format throws SqlCeInvalidDatabaseFormatException. The
			// catch block then upgrades the file, adds the planning and budget tables, rebuilds
			// indexes and compacts the result, all before the normal startup continues.
			try 
			{
				// пытаемся подключиться к базе (если она в старом формате - конвертим)
				cn.Open();
			}
			catch (System.Data.SqlServerCe.SqlCeInvalidDatabaseFormatException)
			{
				Application.DoEvents();
				// Removes any leftover target of an earlier upgrade, because the upgrade writes a
				// new file under that name.
				System.IO.File.Delete(Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase)+"\\"+"\\homebuh_new.sdf");
				// upgrade - очень много ресурсов, потом сжимаем...
				SqlCeEngine en=new SqlCeEngine("Datasource="+Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase)+"\\"+"\\homebuh.sdf;Max Buffer Size = 1024;encryption mode=platform default;SSCE:Database Password="+dbpass+";SSCE:Encrypt Database=True;Persist Security Info=False;mode=Exclusive;");
				en.Upgrade("Datasource="+Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase)+"\\"+"\\homebuh_new.sdf;Max Buffer Size = 1024;encryption mode=platform default;SSCE:Database Password="+dbpass+";SSCE:Encrypt Database=True;Persist Security Info=False;mode=Exclusive;");
				// The old file must be deleted before the move, since File.Move throws when the
				// destination already exists. The connection is then reopened on the upgraded file
				// under the original name.
				System.IO.File.Delete(Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase)+"\\"+"\\homebuh.sdf");
				File.Move(Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase)+"\\"+"\\homebuh_new.sdf",Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase)+"\\"+"\\homebuh.sdf");
				cn.Open();
				Application.DoEvents();
				// Every ExecSQL in this block throws on failure and nothing here catches it, so
				// one failing statement aborts the constructor. Identity columns start at 2. The
				// foreign keys need Accounts, Units, Currency, Users and the category tables to
				// exist already.
				ExecSQL("CREATE TABLE PlanIncomes (PkCikl int,Cikl int NOT NULL "+ 
						"IDENTITY (2,1),Account int NOT NULL,MyDate datetime NOT NULL,Period int NOT NULL,"+
						"Days int,Subcategory int NOT NULL,Quantity float,Unit int,Active bit NOT NULL,Note nvarchar(150),"+
						"NumCurrency int NOT NULL,Money money NOT NULL);");
				Application.DoEvents();
				// Each new table gets a unique index and a primary key on Cikl, then foreign keys
				// to the reference tables, in that order.
				ExecSQL("CREATE UNIQUE INDEX UQ__PlanIncomes__Cikl ON PlanIncomes ( Cikl );");
				ExecSQL("ALTER TABLE PlanIncomes ADD CONSTRAINT PK_PlanIncomes PRIMARY KEY ( Cikl );");
				ExecSQL("ALTER TABLE PlanIncomes ADD CONSTRAINT FK_PlanIncomes_Account "+
							"FOREIGN KEY ( Account ) REFERENCES Accounts( Cikl );");
				ExecSQL("ALTER TABLE PlanIncomes ADD CONSTRAINT FK_PlanIncomes_Subcategory "+
							"FOREIGN KEY ( Subcategory ) REFERENCES SubcategoryIncomes( Cikl );");
				ExecSQL("ALTER TABLE PlanIncomes ADD CONSTRAINT FK_PlanIncomes_Unit "+
							"FOREIGN KEY ( Unit ) REFERENCES Units( Cikl );");
				ExecSQL("ALTER TABLE PlanIncomes ADD CONSTRAINT PlanIncomes_currency "+
							"FOREIGN KEY ( NumCurrency ) REFERENCES Currency( Cikl );");
				ExecSQL("CREATE TABLE PlanExpenses (PkCikl int,"+
							"Cikl int NOT NULL IDENTITY (2,1),"+
							"Account int NOT NULL,"+
							"MyDate datetime NOT NULL,"+
							"Period int NOT NULL,"+
							"Days int,"+
							"Subcategory int NOT NULL,"+
							"Quantity float,"+
							"Unit int,"+
							"Note nvarchar(150),"+
							"NumCurrency int NOT NULL,"+
							"Active bit NOT NULL,"+
							"Money money NOT NULL);");
				Application.DoEvents();
				ExecSQL("CREATE UNIQUE INDEX UQ__PlanExpenses__Cikl ON PlanExpenses ( Cikl );");
				ExecSQL("ALTER TABLE PlanExpenses ADD CONSTRAINT PK_PlanExpenses PRIMARY KEY ( Cikl );");
				ExecSQL("ALTER TABLE PlanExpenses ADD CONSTRAINT FK_PlanExpenses_Account "+
							"FOREIGN KEY ( Account ) REFERENCES Accounts( Cikl );");
				ExecSQL("ALTER TABLE PlanExpenses ADD CONSTRAINT FK_PlanExpenses_Subcategory "+
							"FOREIGN KEY ( Subcategory ) REFERENCES SubcategoryExpenses( Cikl );");
				ExecSQL("ALTER TABLE PlanExpenses ADD CONSTRAINT FK_PlanExpenses_Unit "+
							"FOREIGN KEY ( Unit ) REFERENCES Units( Cikl );");
				ExecSQL("ALTER TABLE PlanExpenses ADD CONSTRAINT PlanExpenses_currency "+
							"FOREIGN KEY ( NumCurrency ) REFERENCES Currency( Cikl );");
				Application.DoEvents();
				// Indexes on account, currency and descending date for the plan tables and for
				// Rate.
				ExecSQL("CREATE INDEX plan_in ON PlanIncomes ( Account,NumCurrency,mydate desc )");
				ExecSQL("CREATE INDEX plan_ex ON PlanExpenses ( Account,NumCurrency,mydate desc )");
				ExecSQL("CREATE INDEX rate_idx ON Rate ( MyCurrency,mydate desc )");
				// Budget rows are keyed by user (Name), year, month, category and currency.
				// Subcategory may be null.
				ExecSQL("CREATE TABLE BudgetExp ("+
							"PkCikl int,"+
							"Cikl int NOT NULL IDENTITY (2,1),"+
							"Name int NOT NULL,"+
							"MyYear int NOT NULL,"+
							"MyMonth int NOT NULL,"+
							"Category int NOT NULL,"+
							"Subcategory int,"+
							"NumCurrency int NOT NULL,"+
							"MoneyPlan money NOT NULL,"+
							"Note nvarchar(150));");
				ExecSQL("CREATE UNIQUE INDEX UQ__BudgetExp__Cikl ON BudgetExp ( Cikl );");
				ExecSQL("CREATE INDEX budget_ex ON BudgetExp ( Name,NumCurrency,MyYear DESC,MyMonth DESC )");
				Application.DoEvents();
				ExecSQL("ALTER TABLE BudgetExp ADD CONSTRAINT PK_BudgetExp PRIMARY KEY ( Cikl );"); 
				ExecSQL("ALTER TABLE BudgetExp ADD CONSTRAINT FK_BudgetExp_Users FOREIGN KEY ( Name ) "+
							"REFERENCES Users( Cikl );");
				ExecSQL("ALTER TABLE BudgetExp ADD CONSTRAINT FK_BudgetExp_Subcategory FOREIGN KEY ( Subcategory ) "+
							"REFERENCES SubcategoryExpenses( Cikl );");
				ExecSQL("ALTER TABLE BudgetExp ADD CONSTRAINT FK_BudgetExp_Category FOREIGN KEY ( Category ) "+
							"REFERENCES CategoryExpenses( Cikl );");
				ExecSQL("ALTER TABLE BudgetExp ADD CONSTRAINT BudgetExp_currency FOREIGN KEY ( NumCurrency ) "+
							"REFERENCES Currency( Cikl );");
				ExecSQL("CREATE TABLE BudgetInc ("+
							"PkCikl int,"+
							"Cikl int NOT NULL IDENTITY (2,1),"+
							"Name int NOT NULL,"+
							"MyYear int NOT NULL,"+
							"MyMonth int NOT NULL,"+
							"Category int NOT NULL,"+
							"Subcategory int,"+
							"NumCurrency int NOT NULL,"+
							"MoneyPlan money NOT NULL,"+
							"Note nvarchar(150));");
				Application.DoEvents();
				ExecSQL("CREATE UNIQUE INDEX UQ__BudgetInc__Cikl ON BudgetInc ( Cikl );");
				ExecSQL("CREATE INDEX budget_in ON BudgetInc ( Name,NumCurrency,MyYear DESC,MyMonth DESC )");
				ExecSQL("ALTER TABLE BudgetInc ADD CONSTRAINT PK_BudgetInc PRIMARY KEY ( Cikl );"); 
				ExecSQL("ALTER TABLE BudgetInc ADD CONSTRAINT FK_BudgetInc_Users FOREIGN KEY ( Name ) "+
							"REFERENCES Users( Cikl );");
				ExecSQL("ALTER TABLE BudgetInc ADD CONSTRAINT FK_BudgetInc_Subcategory FOREIGN KEY ( "+
							"Subcategory ) REFERENCES SubcategoryIncomes( Cikl );");
				ExecSQL("ALTER TABLE BudgetInc ADD CONSTRAINT FK_BudgetInc_Category FOREIGN KEY ( Category ) "+
							"REFERENCES CategoryIncomes( Cikl );");
				ExecSQL("ALTER TABLE BudgetInc ADD CONSTRAINT BudgetInc_currency FOREIGN KEY ( NumCurrency ) "+
							"REFERENCES Currency( Cikl );");
				// дроп-креате index
				ExecSQL("DROP INDEX Incomes.incom_curr");
				ExecSQL("DROP INDEX Incomes.incom_date");
				ExecSQL("DROP INDEX Accounts.cikl_name");
				ExecSQL("CREATE INDEX cikl_name ON Accounts ( Name )");
				ExecSQL("DROP INDEX AccountsDetail.accDetDateDesc");
				ExecSQL("CREATE UNIQUE INDEX accDetDateDesc ON AccountsDetail ( Account,mydate desc );");
				ExecSQL("CREATE INDEX AccountTrans ON AccountTransfer ( AccountIn,AccountOut );");
				ExecSQL("CREATE INDEX AccountTransIn ON AccountTransfer ( AccountIn,NumCurrency,Mydate DESC );");
				ExecSQL("CREATE INDEX AccountTransOut ON AccountTransfer ( AccountOut,NumCurrency,Mydate DESC );");
				ExecSQL("DROP INDEX AccountsDetailTemp.accDetailtmpDateDesc");
				ExecSQL("CREATE UNIQUE INDEX accDetailtmpDateDesc ON AccountsDetailTemp ( Account,Currency,"+
							"Mydate DESC);");
				ExecSQL("DROP INDEX AccountsDetailTemp.date_acc_cur");
				ExecSQL("DROP INDEX AccountsDetailTemp.detail2");
				ExecSQL("DROP INDEX Creditors.complex_cre");
				ExecSQL("CREATE INDEX complex_cre ON Creditors ( Account, NumCurrency, MyDate DESC );");
				ExecSQL("DROP INDEX Creditors.complex_cre2");
				ExecSQL("DROP INDEX Creditors.cred_date");
				ExecSQL("DROP INDEX CreditorsBack.byciklcred");
				ExecSQL("CREATE INDEX byciklcred ON CreditorsBack ( CiklCred,NumCurrency,MyDate DESC );");
				ExecSQL("DROP INDEX CreditorsBack.credback_date");
				ExecSQL("DROP INDEX CreditorsBack.mycickl_cred");
				ExecSQL("DROP INDEX Debtors.complex_deb");
				ExecSQL("CREATE INDEX complex_deb ON Debtors ( Account, NumCurrency, MyDate DESC );");
				ExecSQL("DROP INDEX Debtors.complex_deb2");
				ExecSQL("DROP INDEX Debtors.debt_date");
				ExecSQL("DROP INDEX DebtorsBack.bycikldebt");
				ExecSQL("CREATE INDEX bycikldebt ON DebtorsBack ( CiklDebt,NumCurrency,MyDate DESC );");
				ExecSQL("DROP INDEX DebtorsBack.debtback_date");
				ExecSQL("DROP INDEX DebtorsBack.my_cikldebt");
				ExecSQL("DROP INDEX Exchange.exch_date");
				ExecSQL("CREATE INDEX exch_date1 ON Exchange (Account, NumCurrencyOut, MyDate DESC);");
				ExecSQL("CREATE INDEX exch_date2 ON Exchange (Account, NumCurrencyIn, MyDate DESC);");
				ExecSQL("DROP INDEX Expenses.complex_ex2;");
				ExecSQL("CREATE INDEX complex_ex2 ON Expenses ( Account, NumCurrency, MyDate DESC );");
				ExecSQL("DROP INDEX Expenses.complex_exp;");
				ExecSQL("DROP INDEX Expenses.debt_date;");
				ExecSQL("DROP INDEX Expenses.exp_curr;");
				ExecSQL("DROP INDEX Incomes.complex_in;");
				ExecSQL("CREATE INDEX complex_in ON Incomes ( Account, NumCurrency, MyDate DESC );");
				ExecSQL("DROP INDEX Incomes.complex_in2");
				ExecSQL("DROP INDEX StartBalans.st_date");
				ExecSQL("CREATE INDEX st_date ON StartBalans (AccountSb, NumCurrency, MyDate DESC );");
				ExecSQL("DROP INDEX SubcategoryExpenses.cat_exp1");
				ExecSQL("CREATE INDEX cat_exp1 ON SubcategoryExpenses ( Category );");
				ExecSQL("DROP INDEX SubcategoryExpenses.cat_exp2");
				ExecSQL("CREATE INDEX cat_exp2 ON CategoryExpenses ( Name,Category );");
				ExecSQL("DROP INDEX SubcategoryIncomes.cat_in1");
				ExecSQL("CREATE INDEX cat_in1 ON SubcategoryIncomes ( Category );");
				ExecSQL("DROP INDEX SubcategoryIncomes.cat_in2");
				ExecSQL("CREATE INDEX cat_in2 ON CategoryIncomes ( Name,Category );");
				// Конец - дроп/креате индех
				Application.DoEvents();

				// теперь - компактим из
				string SSCEDispath=Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase)+@"\homebuh.sdf";
				string SSCEDispath2=Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase)+@"\homebuh.sdf.tmp";
				SqlCeEngine engine=new SqlCeEngine("Data Source = "+SSCEDispath+
					";encryption mode=platform default;SSCE:Database Password="+dbpass+";SSCE:Encrypt Database=True;Persist Security Info=False;");
				Application.DoEvents();
				// The connection must be closed before Compact, because it holds the file in
				// exclusive mode.
				cn.Close();
				Application.DoEvents();
				engine.Compact("Data Source = "+SSCEDispath2+";SSCE:Database Password="+dbpass+
					";encryption mode=platform default;SSCE:Encrypt Database=True;Persist Security Info=False;");
				Application.DoEvents();
				engine.Dispose();
				Application.DoEvents();
				// после компактинга возвращаем файл
				File.Delete(SSCEDispath);
				Application.DoEvents();
				File.Move(SSCEDispath2,SSCEDispath);
				cn.Open();
			}

			// Runs on every start and makes incomes.unit nullable, whatever format the file had.
			ExecSQL("alter table incomes alter column unit int null");
			GC.Collect();
			Application.DoEvents();

			// Probes for the Note column by querying it. Any exception, not only one for an absent
			// column, leads to the ALTER statements, and those throw if the column already exists.
			try
			{
				// пробуем запрос к новому полю
				Application.DoEvents();
				// A single probe on DebtorsBack decides for both DebtorsBack and CreditorsBack.
				ExecSQL("SELECT count(note) FROM DebtorsBack");
			}
			catch(Exception)
			{
				// не получилось - добавляем поле
				Application.DoEvents();
				ExecSQL("ALTER TABLE DebtorsBack ADD Note nvarchar(150) ");
				Application.DoEvents();
				ExecSQL("ALTER TABLE CreditorsBack ADD Note nvarchar(150) ");
			}
			try
			{
				// пробуем запрос к новому полю
				ExecSQL("SELECT count(note) FROM exchange");
			}
			catch(Exception)
			{
				// не получилось - добавляем поле
				ExecSQL("ALTER TABLE exchange ADD Note nvarchar(150) ");
			}
			Application.DoEvents();
			// Gives every expense and income category a subcategory row with an empty name. The
			// NOT EXISTS clause makes these inserts add nothing on later starts.
			ExecSQL(@"insert into subCategoryexpenses (category,subcategory) SELECT Categoryexpenses.cikl,'' FROM Categoryexpenses where not exists "+
					"(select category from subCategoryexpenses where subCategoryexpenses.category=Categoryexpenses.cikl and subcategory='')");
			ExecSQL(@"insert into subCategoryIncomes (category,subcategory) SELECT CategoryIncomes.cikl,'' FROM CategoryIncomes where not exists "+
				"(select category from subCategoryIncomes where subCategoryIncomes.category=CategoryIncomes.cikl and subcategory='')");
			GC.Collect();
			Application.DoEvents();

			// для тех, кто ставит первый раз
			ExecSQL("ALTER TABLE PlanExpenses ALTER COLUMN [Money] money not null");
			ExecSQL("ALTER TABLE PlanIncomes ALTER COLUMN [Money] money not null");
			ExecSQL("ALTER TABLE BudgetInc ALTER COLUMN [MoneyPlan] money not null");
			ExecSQL("ALTER TABLE BudgetExp ALTER COLUMN [MoneyPlan] money not null");

			// Controls exist only after this call, so nothing earlier in the constructor may touch
			// a control.
			InitializeComponent();
			
			Application.DoEvents();
			
			
			// создаем прототипы контролов и инициализируем их
			
			// datagrids
			
			da_users= new SqlCeDataAdapter("SELECT users.*,convert(bit,0) as cust FROM users order by name", cn);
			ds_users=new DataSet();
			da_users.Fill(ds_users,"users");

			addCategory=new AddCategory(this);	

			// датагриды
			
			da_accounts=new SqlCeDataAdapter("",cn);
			ds_accounts=new DataSet();
			da_accountsdetail=new SqlCeDataAdapter("",cn);
			ds_accountsdetail=new DataSet();
			
			// Currencies are ordered by NumCurrencyUser. That order sets the order of the
			// per-currency columns in RefreshAccounts and of the entries in selcurrency.
			da_currency= new SqlCeDataAdapter("select * from Currency order by NumCurrencyUser", cn);
			ds_currency=new DataSet();
			
			da_currency.Fill(ds_currency,"Currency");

			// аккаунты
			mainDataGrid.TableStyles.Add(AccountsGridStyle);

			// операции    
			mainDataGridDetail.TableStyles.Add(AccountsDetailGridStyle);

			// Adding the table styles before the data is bound lets the grids match them by table
			// name: "Accounts" for ds_accounts, "AccountsDetail" for the table applyFilter fills.
			Cursor.Current=Cursors.Default;
			GC.Collect();
			Application.DoEvents();

			// логинимся - показываем форму
			LoginForm lf = new LoginForm(this);

			// With auto-login checked the dialog is never shown. Either way the login step must
			// leave currentUser non-empty.
			if (!lf.AutoLoginCheckBox.Checked && lf.ShowDialog()!=DialogResult.OK)
			{
				// Application.Exit does not stop this constructor, so the return is needed to skip
				// the rest of the setup.
				Application.Exit();
				return;
			}
			
			GC.Collect();
			Application.DoEvents();

			// currentUser is put into SQL unquoted (Accounts.Name=...), so it must hold a numeric
			// user id.
			if (currentUser=="")
			{
				Application.Exit();
				return;
			}
			
			Application.DoEvents();
			
			// если пустая таблица - строим
			
			Application.DoEvents();
			// SelectSQL returns "0" when there is no result, so an empty cache table is rebuilt
			// before the first display.
			if (Convert.ToInt32(SelectSQL("select count(*) from AccountsTemp"))==0)
			{
				BuildAccounts();
			}
			// RefreshAccounts also fills defaultCurrency from the currency row flagged CurDefault.
			// It must run before selectedCurrency is copied from defaultCurrency further down.
			RefreshAccounts();
			
			GC.Collect();
			Application.DoEvents();

			
			// просмотр в операциях только за месяц
			accFilter=new AccFilter(this);
			// datediff(day, MyDate, from) is from − MyDate in days. A value of 0 or less keeps
			// rows dated on or after the first day of this month: for example, a MyDate four days
			// after that day gives −4.
			if (lastmonth)
			{
				accFilter.fromCheckBox.Checked=true;
				accFilter.dateFrom.Value=new DateTime(DateTime.Today.Year,DateTime.Today.Month,1);
				accFilter.dateFrom.Enabled=true;
				flt="datediff(day,AccountsDetailTemp.MyDate,'"+accFilter.dateFrom.Value.ToString("MM.dd.yyyy")+"')<=0";
			}
			
			// Like the accounts cache, the detail cache is rebuilt only when it is empty.
			// Otherwise it is trusted as kept up to date by the incremental refresh methods.
			if (Convert.ToInt32(SelectSQL("select count(*) from AccountsDetailTemp"))==0)
			{
				BuildAccountsDetail();
			}

			// комбобокс - список валют
			
			this.selcurrency.DisplayMember = "NameFull";
			this.selcurrency.ValueMember = "Cikl";
			this.selcurrency.DataSource =ds_currency.Tables[0];
			selectedCurrency=this.defaultCurrency;
			selectedCurrencyShortName=this.defaultCurrencyShortName;
			// With no currency flagged as default, both currency fields become "0", and the detail
			// query then filters on currency 0.
			if (selectedCurrency!=null) 
				this.selcurrency.SelectedValue=Convert.ToInt32(selectedCurrency);
			else
			{
				selectedCurrency="0";
				defaultCurrency="0";
			}
			GC.Collect();
			Application.DoEvents();

			
			// Check Plans

			PlanExpensesEvent plan1 = new PlanExpensesEvent(this);
			GC.Collect();
			Application.DoEvents();

			
			PlanIncomesEvent plan2 = new PlanIncomesEvent(this);
			GC.Collect();
			Application.DoEvents();


			// код для проверки, если это триал - возможен выход из программы
			
			// HomeBuh.exe - только для определения размера файла

			if (!checkisValid())
			{
				Random rnd =new Random((int)DateTime.Now.Ticks);
				if (rnd.Next(30)==7)
				{
					BuildAccountsDetail();
					Dispose();
					Close();
				}
			}

			GC.Collect();
			Application.DoEvents();

			// needRefreshAccounts is raised by refreshAccounts, which the plan objects above could
			// have reached through this form, so the accounts grid is rebuilt only if something
			// changed.
			if (needRefreshAccounts) RefreshAccounts();
			RefreshAccountsDetail();
			AccountsGridStyle.MappingName="Accounts";

			Cursor.Current=Cursors.Default;
			ab.Close();
			// Takes the purchase item out of the help menu for a registered copy.
			if (isregged==1) menuItem9.MenuItems.Remove(menuItemBuy);
		}
		
		/// <summary>
		/// The one connection shared by this form and its child dialogs. Several methods close and
		/// reopen it between steps, so no caller may keep a reader or result set open across such a
		/// call.
		/// </summary>
		public SqlCeConnection cn;
		public bool top100=true;
		public bool curdescr=true;
		public SqlCeDataAdapter da_users; //sqlce data adapter
		public DataSet ds_users;
		private SqlCeDataAdapter da_accounts; //sqlce data adapter
		public DataSet ds_accounts;
		private SqlCeDataAdapter da_accountsdetail; //sqlce data adapter
		private DataSet ds_accountsdetail;
		public SqlCeDataAdapter da_currency; //sqlce data adapter
		public DataSet ds_currency;
		public string currentUser ; 
		public string defaultCurrency; 
		public string selectedCurrency;
		public string selectedCurrencyShortName;
		public string defaultCurrencyShortName;
		public string defaultCurrencyFullName;
		public ResourceManager rcManager;
		// сохраняемые переменные
		public RegistryKey mainRegKey;
		public string VerM="";
		public string VerB="";
		public string EndDate="";
	
		/// <summary>
		/// Names the next form that FormCikl should open. Any form can change it before returning
		/// DialogResult.Yes to chain to another form.
		/// </summary>
		public string categoryNext;


		// всякие формы
		public AddCategory addCategory;
		public AccFilter accFilter;

		/// <summary>
		/// Stores the layouts of both grids when the form is finalized. MainForm_Closing stores
		/// them as well.
		/// </summary>
		~MainForm()
		{
			saveColumns(mainDataGrid);
			saveColumns(mainDataGridDetail);

		}

		/// <summary>
		/// Built from args[1]. Used to print doubles into SQL text, so its decimal separator is the
		/// one the database reads in the generated statements.
		/// </summary>
		public CultureInfo MyCultureInfo;

		//========================================================
		//========================================================
		public void BuildAccounts()
		{
			// Rebuilds all of AccountsTemp from scratch. The delete and the cross join of every
			// account with every currency give one row per pair. The right join to StartBalans
			// puts in that pair's start balance, or 0 where none exists. Each row then gets its
			// expense and income totals from ten single-value queries. refreshAccounts uses the
			// same formulas for one pair, so a change to either method must be made in both.
			cn.Close();
			cn.Open();
			GC.Collect();

			//по много валют
			Cursor.Current=Cursors.WaitCursor;
			ExecSQL("delete from AccountsTemp;");
			// "accounts join currency on 1=1" is a cross join: 3 accounts and 2 currencies give 6
			// rows before StartBalans is matched.
			ExecSQL("insert into AccountsTemp(Account,Currency,StartBalans,Expenses,Incomes) "+
				"select accounts.cikl,currency.cikl,case when StartBalans.accountsb=accounts.cikl then " +
				"StartBalans.StartBalans else convert(money,0) end,convert(money,0),convert(money,0) from "+
				"startbalans right join (accounts join currency on 1=1 )on currency.cikl=startbalans.numcurrency and StartBalans.accountsb=accounts.cikl;");
			SqlCeDataAdapter da_accounts2=new SqlCeDataAdapter("SELECT * from AccountsTemp",cn);
			DataSet tmp=new DataSet();
			da_accounts2.Fill(tmp,"AccountsTemp");
				
			string cur;
			string acc;
			string cikl;
			double d1,d2;
			foreach (DataRow dr in tmp.Tables[0].Rows)
			{
				cur=dr["Currency"].ToString();
				acc=dr["Account"].ToString();
				cikl=dr["cikl"].ToString();
				// Outflows are expenses, transfers out, money lent to debtors, currency given in
				// exchanges, and repayments to creditors on this account. Each sum over no rows is
				// NULL, which SelectSQL turns into "0".
				d1=Convert.ToDouble(SelectSQL("Select sum(Money) from Expenses where Account="+acc+" and NumCurrency="+cur));
				d1+=Convert.ToDouble(SelectSQL("Select Sum(MyMoney) from AccountTransfer where AccountOut="+acc+" and NumCurrency="+cur));
				d1+=Convert.ToDouble(SelectSQL("Select Sum(Money) from Debtors where Account="+acc+" and NumCurrency="+cur));
				d1+=Convert.ToDouble(SelectSQL("select sum(moneyout) from exchange where account="+acc+" and numcurrencyout="+cur));
				d1+=Convert.ToDouble(SelectSQL("Select Sum(Money) from CreditorsBack where ciklcred in (select cikl from Creditors where Account="+acc+") and NumCurrency="+cur));
				// Inflows mirror the outflows: incomes, transfers in, money borrowed from
				// creditors, currency received in exchanges, and repayments from debtors. The
				// start balance is kept in its own column here, not added to the inflows.
				d2=Convert.ToDouble(SelectSQL("Select sum(Money) from Incomes where Account="+acc+" and NumCurrency="+cur));
				d2+=Convert.ToDouble(SelectSQL("Select Sum(MyMoney) from AccountTransfer where AccountIn="+acc+" and NumCurrency="+cur));
				d2+=Convert.ToDouble(SelectSQL("Select Sum(Money) from Creditors where Account="+acc+" and NumCurrency="+cur));
				d2+=Convert.ToDouble(SelectSQL("select sum(moneyin) from exchange where account="+acc+" and numcurrencyin="+cur));
				d2+=Convert.ToDouble(SelectSQL("Select Sum(Money) from DebtorsBack where cikldebt in (select cikl from Debtors where Account="+acc+") and NumCurrency="+cur));
				// The doubles are printed with MyCultureInfo straight into the statement. A
				// culture that writes 12,5 instead of 12.5 would split the number into two SQL
				// tokens.
				ExecSQL("update AccountsTemp set Incomes="+d2.ToString(MyCultureInfo)+
					", Expenses="+d1.ToString(MyCultureInfo)+" where cikl="+cikl);
			}
			GC.Collect();
			cn.Close();
			cn.Open();
			Cursor.Current=Cursors.Default;

		}

		/// <summary>
		/// Raised by refreshAccounts and cleared by RefreshAccounts. Menu handlers check it after a
		/// child dialog closes to decide whether to rebuild the accounts grid.
		/// </summary>
		public bool needRefreshAccounts;
		//***************************************
		public void RefreshAccounts()
		{
			// операции с правой т-цей
			needRefreshAccounts=false;
			// Writes the accounts query and the grid columns anew on each call. There is one alias
			// acN of AccountsTemp per currency N, with columns sbN, exN, inN and difN (start +
			// incomes − expenses). The grid shows all start balances, then all expenses, all
			// incomes and all rests, then the note. A totals row from addRezRow follows the data.
			Cursor.Current=Cursors.WaitCursor;
			// With more than one currency, the header text gets a second line holding the
			// currency's full name, so the header row is made taller.
			if (ds_currency.Tables[0].Rows.Count>1)
			{
				mainDataGrid.ColumnHeaderHeight=33;
			}
			else
			{
				mainDataGrid.ColumnHeaderHeight=18;
			}
			da_accounts.SelectCommand.CommandText="select accounts.Account,accounts.Cikl,accounts.pkCikl,accounts.Note";
			DataView dw=new DataView(ds_currency.Tables[0]);
			string strColList="";
			string strColList2="";
			string strColList3="";
			AccountsGridStyle.GridColumnStyles.Clear();
			ColoredTextBoxColumn SomeColumn = new ColoredTextBoxColumn();
			SomeColumn.MappingName = "Account";
			SomeColumn.Width=100;
			SomeColumn.HeaderText =Homebuh.Properties.Resources.AccountDesc;
			AccountsGridStyle.GridColumnStyles.Add(SomeColumn);
			foreach (DataRowView drw in dw)
			{
				// The row flagged CurDefault sets the default currency fields. If several rows are
				// flagged, the last one in the loop wins.
				if (Convert.ToBoolean(drw["CurDefault"].ToString()))
				{
					defaultCurrency=drw["Cikl"].ToString();
					defaultCurrencyShortName=drw["NameShort"].ToString();
					defaultCurrencyFullName=drw["NameFull"].ToString();
				}
				string cikl=drw["Cikl"].ToString();
				strColList=strColList+",ac"+cikl+".StartBalans as sb"+cikl+
					",ac"+cikl+".Expenses as ex"+cikl+
					",ac"+cikl+".Incomes as in"+cikl+
					",ac"+cikl+".StartBalans+ac"+cikl+".Incomes-ac"+cikl+".Expenses as dif"+cikl;
				// The joins nest from the last alias outward, so each ON clause is prepended. For
				// currencies 1 and 3 the FROM part becomes "ac1 right join ac3 right join
				// Accounts", followed by the ac3 condition and then the ac1 condition. Each ON
				// then pairs with the join it closes.
				strColList2=strColList2+" AccountsTemp as ac"+cikl+" right join ";
				strColList3="on Accounts.cikl=ac"+cikl+".Account and ac"+cikl+".Currency="+cikl+strColList3;
				SomeColumn = new ColoredTextBoxColumn();
				SomeColumn.MappingName = "sb"+cikl;
				// Money columns show two decimals followed by the currency's short name in quotes,
				// or nothing when curdescr is off. NullText shows the same for cells with no
				// value.
				SomeColumn.Format="0.00 '"+(curdescr?drw["NameShort"].ToString():"")+"'";
				SomeColumn.NullText="0.00 "+(curdescr?drw["NameShort"].ToString():"");
				SomeColumn.Alignment=HorizontalAlignment.Center;
				SomeColumn.NeedBackground+=new ColoredTextBoxColumn.NeedBackgroundEventHandler(this.MoneyColumnPaint);
				SomeColumn.HeaderText =Homebuh.Properties.Resources.StartBalansColumnDescr+
					(ds_currency.Tables[0].Rows.Count>1?"\n"+drw["NameFull"].ToString():"");
				SomeColumn.Width=88;
				AccountsGridStyle.GridColumnStyles.Add(SomeColumn);
			}
			foreach (DataRowView drw in dw)
			{
				string cikl=drw["Cikl"].ToString();
				SomeColumn = new ColoredTextBoxColumn();
				SomeColumn.MappingName = "ex"+cikl;
				SomeColumn.Format="0.00 '"+(curdescr?drw["NameShort"].ToString():"")+"'";
				SomeColumn.NullText="0.00 "+(curdescr?drw["NameShort"].ToString():"");
				SomeColumn.Alignment=HorizontalAlignment.Center;
				SomeColumn.NeedBackground+=new ColoredTextBoxColumn.NeedBackgroundEventHandler(this.MoneyColumnPaint);
				SomeColumn.HeaderText =Homebuh.Properties.Resources.ExpensesColumnDescr+
					(ds_currency.Tables[0].Rows.Count>1?"\n"+drw["NameFull"].ToString():"");
				SomeColumn.Width=75;
				AccountsGridStyle.GridColumnStyles.Add(SomeColumn);
			}
			foreach (DataRowView drw in dw)
			{
				string cikl=drw["Cikl"].ToString();
				SomeColumn = new ColoredTextBoxColumn();
				SomeColumn.MappingName = "in"+cikl;
				SomeColumn.Format="0.00 '"+(curdescr?drw["NameShort"].ToString():"")+"'";
				SomeColumn.Alignment=HorizontalAlignment.Center;
				SomeColumn.NeedBackground+=new ColoredTextBoxColumn.NeedBackgroundEventHandler(this.MoneyColumnPaint);
				SomeColumn.NullText="0.00 "+(curdescr?drw["NameShort"].ToString():"");
				SomeColumn.HeaderText =Homebuh.Properties.Resources.IncomesColumnDescr+(ds_currency.Tables[0].Rows.Count>1?"\n"+drw["NameFull"].ToString():"");
				SomeColumn.Width=75;
				AccountsGridStyle.GridColumnStyles.Add(SomeColumn);
			}

			string strSumList="";
			foreach (DataRowView drw in dw)
			{
				string cikl=drw["Cikl"].ToString();
				SomeColumn = new ColoredTextBoxColumn();
				SomeColumn.MappingName = "dif"+cikl;
				SomeColumn.Format="0.00 '"+(curdescr?drw["NameShort"].ToString():"")+"'";
				SomeColumn.NullText="0.00 "+(curdescr?drw["NameShort"].ToString():"");
				SomeColumn.Alignment=HorizontalAlignment.Center;
				SomeColumn.NeedBackground+=new ColoredTextBoxColumn.NeedBackgroundEventHandler(this.MoneyColumnPaint);
				SomeColumn.HeaderText = Homebuh.Properties.Resources.RestColumnDescr+(ds_currency.Tables[0].Rows.Count>1?"\n"+drw["NameFull"].ToString():"");
				SomeColumn.Width=75;
				AccountsGridStyle.GridColumnStyles.Add(SomeColumn);
				// Builds the totals query in step with the columns, one SUM per value column and
				// currency, under the same aliases so addRezRow can copy each result into the
				// column of that name.
				strSumList=strSumList+",sum(ac"+cikl+".StartBalans) as sb"+cikl+
					",sum(ac"+cikl+".Expenses) as ex"+cikl+
					",sum(ac"+cikl+".Incomes) as in"+cikl+
					",sum(ac"+cikl+".StartBalans+ac"+cikl+".Incomes-ac"+cikl+".Expenses) as dif"+cikl;
			}
			SomeColumn = new ColoredTextBoxColumn();
			SomeColumn.MappingName = "Note";
			SomeColumn.NullText="";
			SomeColumn.Width=100;
			SomeColumn.HeaderText = Homebuh.Properties.Resources.NoteDesc;
			AccountsGridStyle.GridColumnStyles.Add(SomeColumn);
			// The selected row is saved before the refill and restored afterwards, clamped to the
			// new row count, which includes the appended totals row.
			int rowcur=mainDataGrid.CurrentRowIndex;
			da_accounts.SelectCommand.CommandText=da_accounts.SelectCommand.CommandText+strColList+" from "+strColList2+" Accounts "+strColList3+" where Accounts.Name="+currentUser+" order by Account";
			ds_accounts.Clear();
			da_accounts.Fill(ds_accounts,"Accounts");
			// count(*) is aliased as Account. addRezRow puts that count into the Account column's
			// NullText, so the totals row, whose Account cell is empty, shows the number of
			// accounts.
			strSumList="select count(*) as Account"+strSumList+" from "+strColList2+" Accounts "+strColList3+" where Accounts.Name="+currentUser;
			addRezRow(mainDataGrid, ds_accounts.Tables[0],"Account",strSumList);
			
			mainDataGrid.DataSource=ds_accounts.Tables[0];
			if (rowcur>=ds_accounts.Tables[0].Rows.Count) 
				rowcur=ds_accounts.Tables[0].Rows.Count-1;

			if (rowcur>=0) mainDataGrid.CurrentRowIndex=rowcur;
			if (mainDataGrid.CurrentRowIndex>=0) mainDataGrid.Select(mainDataGrid.CurrentRowIndex);
			// Layout is applied only after the new columns are bound, so stored widths and order
			// replace the defaults set above.
			loadColumns(mainDataGrid);
			Cursor.Current=Cursors.Default;
		}
		//========================================================
		public bool needRefreshAccountsDetail;
		/// <summary>
		/// Rebuilds both date caches from scratch. AccountsDetailTemp gets one row per account,
		/// date and currency that has any movement or start balance, and AccountsDetail one row per
		/// account and date; UNION removes duplicates in both. Each AccountsDetailTemp row then
		/// gets that day's outflow and inflow sums. Unlike BuildAccounts, the start balance counts
		/// as an inflow on its date.
		/// </summary>
		public void BuildAccountsDetail()
		{
			cn.Close();
			cn.Open();
			GC.Collect();

			Cursor.Current=Cursors.WaitCursor;
			// операции с левой т-цей
			ExecSQL("delete from AccountsDetailTemp;");
			ExecSQL("delete from AccountsDetail;");

			ExecSQL("Insert into AccountsDetailTemp(Account,Mydate,Currency) "+
				"select accountsb,Mydate,NumCurrency from StartBalans "+
				"union "+
				"select accounts.cikl,Incomes.Mydate, NumCurrency from Incomes,accounts where accounts.cikl=Incomes.account "+
				"union "+
				"select accounts.cikl,Expenses.Mydate, NumCurrency from Expenses,accounts where accounts.cikl=Expenses.account "+
				"union "+
				"select accounts.cikl,CreditorsBack.Mydate, CreditorsBack.NumCurrency from CreditorsBack,accounts,Creditors where ciklcred= Creditors.cikl and Creditors.Account=accounts.cikl "+
				" union "+
				"select accounts.cikl,DebtorsBack.Mydate, DebtorsBack.NumCurrency from DebtorsBack,accounts,Debtors where cikldebt= Debtors.cikl and Debtors.Account=accounts.cikl "+
				" union "+
				"select accounts.cikl,Creditors.Mydate, NumCurrency from accounts,Creditors where Creditors.Account=accounts.cikl "+
				"union "+
				"select accounts.cikl,Debtors.Mydate, NumCurrency from accounts,Debtors where Debtors.Account=accounts.cikl "+
				" union "+
				"select accounts.cikl,Exchange.Mydate, NumCurrencyOut as NumCurrency from accounts,Exchange where Exchange.Account=accounts.cikl "+
				" union "+
				"select accounts.cikl,Exchange.Mydate, NumCurrencyIn as NumCurrency from accounts,Exchange where Exchange.Account=accounts.cikl "+
				" union "+
				"select accounts.cikl,AccountTransfer.Mydate, NumCurrency from accounts,AccountTransfer where (AccountTransfer.AccountIn=accounts.cikl or AccountTransfer.AccountOut=accounts.cikl)"+
				"group by cikl,MyDate,NumCurrency;");								
		
			ExecSQL("Insert into AccountsDetail(Account,Mydate) "+
				"select accountsb,Mydate from StartBalans "+
				"union "+
				"select accounts.cikl,Incomes.Mydate from Incomes,accounts where accounts.cikl=Incomes.account "+
				"union "+
				"select accounts.cikl,Expenses.Mydate from Expenses,accounts where accounts.cikl=Expenses.account "+
				"union "+
				"select accounts.cikl,CreditorsBack.Mydate from CreditorsBack,accounts,Creditors where Creditors.Account=accounts.cikl and ciklcred= Creditors.cikl "+
				"union "+
				"select accounts.cikl,DebtorsBack.Mydate from DebtorsBack,accounts,Debtors where Debtors.Account=accounts.cikl and cikldebt= Debtors.cikl "+
				" union "+
				"select accounts.cikl,Creditors.Mydate from accounts,Creditors where Creditors.Account=accounts.cikl "+
				"union "+
				"select accounts.cikl,Debtors.Mydate from accounts,Debtors where Debtors.Account=accounts.cikl "+
				" union "+
				"select accounts.cikl,Exchange.Mydate from accounts,Exchange where Exchange.Account=accounts.cikl "+
				" union "+
				"select accounts.cikl,AccountTransfer.Mydate from accounts,AccountTransfer where (AccountTransfer.AccountIn=accounts.cikl or AccountTransfer.AccountOut=accounts.cikl)"+
				"group by cikl,MyDate;");								
			SqlCeDataAdapter da_accounts2=new SqlCeDataAdapter("SELECT * from AccountsDetailTemp",cn);
			DataSet tmp=new DataSet();
			da_accounts2.Fill(tmp,"AccountsDetailTemp");

			string cur;
			string acc;
			string dat;
			string cikl;
			double d1,d2;
			foreach (DataRow dr in tmp.Tables[0].Rows)
			{
				cur=dr["Currency"].ToString();
				acc=dr["Account"].ToString();
				// The date is written as a MM.dd.yyyy literal and matched with mydate='...'. Every
				// query in this method and in refreshAccountsDetail uses that same form.
				dat=((DateTime)dr["MyDate"]).ToString("MM.dd.yyyy");
				cikl=dr["cikl"].ToString();
				d1=Convert.ToDouble(SelectSQL("Select sum(Money) from Expenses where Account="+acc+" and NumCurrency="+cur+" and mydate='"+dat+"'"));
				d1+=Convert.ToDouble(SelectSQL("Select Sum(MyMoney) from AccountTransfer where AccountOut="+acc+
					" and NumCurrency="+cur+" and mydate='"+dat+"'"));
				d1+=Convert.ToDouble(SelectSQL("Select Sum(Money) from Debtors where Account="+acc+
					" and NumCurrency="+cur+" and mydate='"+dat+"'"));
				d1+=Convert.ToDouble(SelectSQL("select sum(moneyout) from exchange where account="+acc+
					" and numcurrencyout="+cur+" and mydate='"+dat+"'"));
				d1+=Convert.ToDouble(SelectSQL("Select Sum(Money) from CreditorsBack where ciklcred in (select cikl from Creditors where Account="+acc+
					") and NumCurrency="+cur+" and mydate='"+dat+"'"));
				d2=Convert.ToDouble(SelectSQL("Select sum(Money) from Incomes where Account="+acc+" and NumCurrency="+cur+" and mydate='"+dat+"'"));
				d2+=Convert.ToDouble(SelectSQL("Select Sum(MyMoney) from AccountTransfer where AccountIn="+acc+
					" and NumCurrency="+cur+" and mydate='"+dat+"'"));
				d2+=Convert.ToDouble(SelectSQL("Select Sum(Money) from Creditors where Account="+acc+
					" and NumCurrency="+cur+" and mydate='"+dat+"'"));
				d2+=Convert.ToDouble(SelectSQL("select sum(moneyin) from exchange where account="+acc+
					" and numcurrencyin="+cur+" and mydate='"+dat+"'"));
				d2+=Convert.ToDouble(SelectSQL("Select Sum(Money) from DebtorsBack where cikldebt in (select cikl from Debtors where Account="+acc+
					") and NumCurrency="+cur+" and mydate='"+dat+"'"));
				d2+=Convert.ToDouble(SelectSQL("Select Sum(StartBalans) from StartBalans where AccountSb="+acc+
					" and NumCurrency="+cur+" and mydate='"+dat+"'"));
				ExecSQL("update AccountsDetailTemp set Incomes="+d2.ToString(MyCultureInfo)+
					", Expenses="+d1.ToString(MyCultureInfo)+" where cikl="+cikl);
				// The connection is closed and reopened after every row, so the loop must not
				// depend on any open result set; tmp is already filled in memory.
				cn.Close();
				cn.Open();
				GC.Collect();
			}

			Cursor.Current=Cursors.Default;
		}

		/// <summary>
		/// Format string for the detail totals query, with {0} as the slot for the filter.
		/// RefreshAccountsDetail builds it and applyFilter fills in the slot.
		/// </summary>
		private string detailSumList;
//***************************************
		public void RefreshAccountsDetail()
		{
			// Builds the columns and query of the operations grid for selectedCurrency and the
			// current user. The SELECT with its {0} filter slot is kept in query so filter changes
			// can reuse it without rebuilding, and applyFilter then fills the grid. Money columns
			// use the selected currency's short name.
			needRefreshAccountsDetail=false;
			Cursor.Current=Cursors.WaitCursor;
			// операции с левой т-цей

			da_accountsdetail.SelectCommand.CommandText="Select AccountsDetailTemp.MyDate as MyDate,Accounts.Account,Accounts.cikl,";

			AccountsDetailGridStyle.GridColumnStyles.Clear();

			ColoredTextBoxColumn newColumn = new ColoredTextBoxColumn();
			newColumn.MappingName = "MyDate";
			newColumn.Width=50;
			newColumn.Format=CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
			newColumn.HeaderText = Homebuh.Properties.Resources.Date;
			AccountsDetailGridStyle.GridColumnStyles.Add(newColumn);

			newColumn = new ColoredTextBoxColumn();
			newColumn.MappingName = "Account";
			newColumn.Width=100;
			newColumn.NullText="";
			newColumn.HeaderText = Homebuh.Properties.Resources.AccountDesc;
			AccountsDetailGridStyle.GridColumnStyles.Add(newColumn);

			// Incomes is aliased _in (a bare in would be the SQL keyword), and the grid column
			// maps to that alias.
			da_accountsdetail.SelectCommand.CommandText=da_accountsdetail.SelectCommand.CommandText+"AccountsDetailTemp.Expenses as ex,"+
				"AccountsDetailTemp.Incomes as _in,"+
				"AccountsDetailTemp.Incomes-AccountsDetailTemp.Expenses as dif";

			newColumn = new ColoredTextBoxColumn();
			newColumn.Alignment=HorizontalAlignment.Center;
			newColumn.MappingName = "ex";
			newColumn.NullText="0.00 "+(curdescr?selectedCurrencyShortName:"");
			newColumn.NeedBackground+=new ColoredTextBoxColumn.NeedBackgroundEventHandler(this.MoneyColumnPaint);
			newColumn.Format="0.00 '"+(curdescr?selectedCurrencyShortName:"")+"'";
			newColumn.HeaderText = Homebuh.Properties.Resources.ExpensesColumnDescr;
			newColumn.Width=75;
			AccountsDetailGridStyle.GridColumnStyles.Add(newColumn);
			
			newColumn = new ColoredTextBoxColumn();
			newColumn.MappingName = "_in";
			newColumn.Alignment=HorizontalAlignment.Center;
			newColumn.NullText="0.00 "+(curdescr?selectedCurrencyShortName:"");
			newColumn.NeedBackground+=new ColoredTextBoxColumn.NeedBackgroundEventHandler(this.MoneyColumnPaint);
			newColumn.Format="0.00 '"+(curdescr?selectedCurrencyShortName:"")+"'";
			newColumn.HeaderText = Homebuh.Properties.Resources.IncomesColumnDescr;
			newColumn.Width=75;
			AccountsDetailGridStyle.GridColumnStyles.Add(newColumn);
			
			newColumn = new ColoredTextBoxColumn();
			newColumn.MappingName = "dif";
			newColumn.Alignment=HorizontalAlignment.Center;
			newColumn.NullText="0.00 "+(curdescr?selectedCurrencyShortName:"");
			newColumn.NeedBackground+=new ColoredTextBoxColumn.NeedBackgroundEventHandler(this.MoneyColumnPaint);
			newColumn.Format="0.00 '"+(curdescr?selectedCurrencyShortName:"")+"'";
			newColumn.HeaderText = Homebuh.Properties.Resources.RestColumnDescr2;
			newColumn.Width=75;
			AccountsDetailGridStyle.GridColumnStyles.Add(newColumn);
			detailSumList=",sum(AccountsDetailTemp.Expenses) as ex,"+
				"sum(AccountsDetailTemp.Incomes) as _in,"+
				"sum(AccountsDetailTemp.Incomes-AccountsDetailTemp.Expenses) as dif";

			int rowcur=mainDataGridDetail.CurrentRowIndex;
			ds_accountsdetail.Clear();
			da_accountsdetail.SelectCommand.CommandText=da_accountsdetail.SelectCommand.CommandText+" from Accounts,AccountsDetailTemp where "+
				"accounts.cikl=AccountsDetailTemp.Account and AccountsDetailTemp.currency="+selectedCurrency+" and Name="+currentUser+" {0} "+
				" order by AccountsDetailTemp.mydate desc";
			// query keeps the unformatted text with {0}. The only braces it may contain are that
			// slot, or later String.Format calls on it would throw.
			query=da_accountsdetail.SelectCommand.CommandText;
			da_accountsdetail.SelectCommand.CommandText=String.Format(query,flt != ""?" and "+flt:"");
			// статичная
			detailSumList="select count(*) as MyDate"+
				detailSumList+" from Accounts,AccountsDetailTemp where accounts.cikl=AccountsDetailTemp.Account and AccountsDetailTemp.currency="+selectedCurrency+
				" and Name="+currentUser+" {0} ";

			// applyFilter formats query again with the current flt, clears the data set, fills it
			// and adds the totals row. The grid is bound only after that.
			applyFilter();
			
			mainDataGridDetail.DataSource=ds_accountsdetail.Tables[0];
			if (rowcur>=ds_accountsdetail.Tables[0].Rows.Count) 
				rowcur=ds_accountsdetail.Tables[0].Rows.Count-1;
			if (rowcur>=0) mainDataGridDetail.CurrentRowIndex=rowcur;
			if (mainDataGridDetail.CurrentRowIndex>=0) mainDataGridDetail.Select(mainDataGridDetail.CurrentRowIndex);
			loadColumns(mainDataGridDetail);
			Cursor.Current=Cursors.Default;

		}

		//========================================================
		// Получить первую запись
		public string GetExist(string table,string flt)
		{
			// Returns the Cikl of the first row of table that matches the raw SQL condition flt,
			// as a string, or "" when no row matches. The table must have a Cikl column.
			SqlCeDataAdapter inadp =new SqlCeDataAdapter("SELECT * FROM "+table+" where "+flt,cn);
			DataSet inds = new DataSet();
			inadp.Fill(inds,"tmpquery"); 
			DataRow [] drc=inds.Tables[0].Select();
			if (drc.Length<=0) 
			{
				return "";
			}
			string rs=drc[0]["Cikl"].ToString();
			inds.Dispose();
			inadp.Dispose();
			return rs;
		}
		//========================================================
		//вернуть идентификатор cikl вставленной записи
		public string InsertValues(string table, string flds, string values)
		{
			// Inserts one row and returns its identity as a string, or "0" when none prints. flds
			// and values are pasted in as SQL text, so callers must quote strings and pass them
			// through fixStr.
			SqlCeCommand sqlinsert=cn.CreateCommand();
			sqlinsert.CommandType=CommandType.Text;
			sqlinsert.CommandText="insert into "+table+" ("+flds+") values ("+values+");";
			sqlinsert.ExecuteNonQuery();
			// @@IDENTITY on the same connection right after the insert gives the identity value
			// that insert produced.
			sqlinsert.CommandText=" SELECT @@IDENTITY ";
			SqlCeResultSet res=sqlinsert.ExecuteResultSet(ResultSetOptions.Scrollable);
			res.ReadFirst();
			string rs=res[0].ToString();
			if (rs=="") rs="0";
			res.Close();
			sqlinsert.Dispose();
			return rs;
		}
		//========================================================
		//выполнить запрос
		public bool ExecSQL(string SQL)
		{
			// Runs a statement that returns no rows. Database errors are not caught and reach the
			// caller as exceptions, and the constructor's probe blocks rely on that. When it
			// returns, it returns true.
			using (SqlCeCommand sql=cn.CreateCommand())
			{
				sql.CommandType=CommandType.Text;
				sql.CommandText=SQL;
				sql.ExecuteNonQuery();
			}
			return true;
		}
		//========================================================
		//вернуть локальный результат
		public Object SelectSQL(string SQL)
		{
			SqlCeCommand sql=cn.CreateCommand();
			sql.CommandType=CommandType.Text;
			sql.CommandText=SQL;
			SqlCeResultSet sqlres=sql.ExecuteResultSet(ResultSetOptions.Scrollable);
			if (!sqlres.HasRows)
			{
				sqlres.Close();
				sql.Dispose();
				return "0";
			}

			sqlres.ReadFirst();
			if (sqlres[0].ToString()=="") 
			{
				sqlres.Close();
				sql.Dispose();
				return "0";
			}
			
			object res=sqlres[0];
			sqlres.Close();
			sql.Dispose();
			return res;
		}

		//хандлеры
		
		// выход
		private void menuItem10_Click(object sender, System.EventArgs e)
		{
			Application.Exit();
		}

		// пользователи
		private void menuItem12_Click(object sender, System.EventArgs e)
		{
			// Switching user clears AutoLogin first, so the login dialog always appears.
			// Cancelling it ends the program; after a new login the layouts are stored, the plan
			// objects run again, and both grids are rebuilt for the new currentUser.
			mainRegKey.SetValue("AutoLogin",false);
			LoginForm lf = new LoginForm(this);
			if (lf.ShowDialog()!=DialogResult.OK)
			{
				Application.Exit();
				return;
			}
			saveColumns(mainDataGrid);
			saveColumns(mainDataGridDetail);
			PlanExpensesEvent plan1 = new PlanExpensesEvent(this);
			PlanIncomesEvent plan2 = new PlanIncomesEvent(this);
			RefreshAccounts();
			RefreshAccountsDetail();
		}

		// справочники
		private void menuItem8_Click(object sender, System.EventArgs e)
		{
		
		}

		//*******************
		// выбор доп. валют
		private void menuItem7_Click(object sender, System.EventArgs e)
		{
			// Both grids are rebuilt because the currency list decides the accounts columns, and
			// panel1 shows the currency selector only when there is more than one currency.
			Currency newf = new Currency(this);
			newf.ShowDialog();
			// Mono leaves the re-read list unselected; the device's combo moves to the first row.
			if (selcurrency.SelectedIndex==-1) selcurrency.SelectedIndex=0;
			saveColumns(mainDataGrid);
			saveColumns(mainDataGridDetail);
			RefreshAccounts();
			RefreshAccountsDetail();
			panel1.Visible=ds_currency.Tables[0].Rows.Count>1;
		}
		private void mainDataGrid_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		}
		/// <summary>
		/// Builds flt from the filter dialog. Both dates checked give a range, for example rows
		/// dated from dateFrom to dateTo inclusive. One date gives a single bound. A checked
		/// account with a selected value appends "Accounts.cikl=N" with " and " when a date part
		/// exists. OK with nothing checked clears the filter; Cancel leaves it unchanged.
		/// </summary>
		private void button1_Click_1(object sender, System.EventArgs e)
		{
			// показ окна фильтров
			if (accFilter.ShowDialog()==DialogResult.OK)
			{
				if ((accFilter.toCheckBox.Checked || accFilter.fromCheckBox.Checked || accFilter.accCheckBox.Checked))
				{	
					// применяем фильтр к правой таблице
					flt="";
					if (accFilter.fromCheckBox.Checked && accFilter.toCheckBox.Checked)
					{
						this.flt="(datediff(day,AccountsDetailTemp.MyDate,'"+this.accFilter.dateFrom.Value.ToString("MM.dd.yyyy")+"')<=0 and datediff(day,AccountsDetailTemp.MyDate,'"+this.accFilter.dateTo.Value.ToString("MM.dd.yyyy")+"')>=0)";
					}
					else
					{
						if (accFilter.fromCheckBox.Checked)
						{
							flt="datediff(day,AccountsDetailTemp.MyDate,'"+this.accFilter.dateFrom.Value.ToString("MM.dd.yyyy")+"')<=0";
						}
						else
						{
							if (accFilter.toCheckBox.Checked)
								flt="datediff(day,AccountsDetailTemp.MyDate,'"+this.accFilter.dateTo.Value.ToString("MM.dd.yyyy")+"')>=0";
						}

					}
					if (accFilter.accCheckBox.Checked && accFilter.accListComboBox.SelectedValue!=null) flt=flt+(flt==""?"":" and ")+"Accounts.cikl="+accFilter.accListComboBox.SelectedValue.ToString();
					this.applyFilter();
				}
				else
				{
					flt="";
					applyFilter();
				}
			}
		}

		/// <summary>
		/// Exact, case-sensitive linear search. An empty array gives false.
		/// </summary>
		private bool isNameInArray(string name, string[] array)
		{
			foreach (string strName in array) if (name==strName) return true;
			return false;
		}

		/// <summary>
		/// Appends a totals row to ds. It runs the aggregate query sumNames against the database,
		/// so the totals cover every matching row even when the grid holds only 100 of them. Each
		/// result column other than cntName is copied by name into the new row, so every such
		/// column name must exist in ds. The cntName value goes into the NullText of that grid
		/// column.
		/// </summary>
		public Object addRezRow(DataGrid grid, DataTable ds, string cntName, string sumNames)
		{
			// добавление к не отфильтрованной выборке через dsaccounts.tables[0]
			DataSet tmp=new DataSet();
			SqlCeDataAdapter tmpad=new SqlCeDataAdapter(sumNames,cn);
			tmpad.Fill(tmp);
			// An empty value array leaves every cell of the new row null, which is why the count
			// shows through NullText in the cntName column. Any other null cell in that column
			// shows the count as well.
			Object dr=ds.Rows.Add(new object[] {});
			foreach (DataColumn dc in tmp.Tables[0].Columns)
			{
				if (dc.ColumnName!=cntName)
				{
					((DataRow)dr)[dc.ColumnName]=tmp.Tables[0].Rows[0][dc.ColumnName];
				}
			}
			if (cntName!="") grid.TableStyles[0].GridColumnStyles[cntName].NullText=tmp.Tables[0].Rows[0][cntName].ToString();
			return dr;
		}
		
		/// <summary>
		/// Like addRezRow, but it sums in memory instead of querying: over the rows of ds, or over
		/// dv when one is given. sumNames is split on commas with no trimming, so "ex, _in" would
		/// look for a column named " _in". DBNull cells are skipped: rows (10, null) and (5, 2) for
		/// "ex,_in" give 15 and 2, with a count of 2.
		/// </summary>
		public Object addRezRow2(DataGrid grid, DataTable ds,DataView dv, string cntName, string sumNames)
		{
			// добавление к выборке ( + в случае отсутствия dataview для сумм)
			//	выбирает по сумме колонок из dataview или из dataset'a
			string[] sumColl=sumNames.Split(new Char[] {','});
			int count=0;
			Object dr;
			if (dv==null)
			{
				// суммирование в датасет
				double[] sums=new double[sumColl.Length];
				foreach (DataRow drc in ds.Rows)
				{
					for (int i=0;i<sumColl.Length;i++)
					{
						if (drc[sumColl[i]]!=System.DBNull.Value)
						{
							sums[i]+=Convert.ToDouble(drc[sumColl[i]]);
						}
					}
				}

				count=ds.Rows.Count;
				// вставка итоговой строчки
				dr=ds.Rows.Add(new object[] {});

				for (int i=0;i<sumColl.Length;i++)
				{
					((DataRow)dr)[sumColl[i]]=sums[i];
				}
			}
			else
			{
				// суммирование в dataview
				double[] sums=new double[sumColl.Length];
				foreach (DataRowView drc in dv)
				{
					for (int i=0;i<sumColl.Length;i++)
					{
						if (drc[sumColl[i]]!=System.DBNull.Value)
						{
							sums[i]+=Convert.ToDouble(drc[sumColl[i]]);
						}
					}
				}
				// The count and the sums cover only the rows visible through the view, and the
				// totals row is added through the view as well.
				count=dv.Count;
				// вставка итоговой строчки
				dr=dv.AddNew();

				for (int i=0;i<sumColl.Length;i++)
				{
					((DataRowView)dr)[sumColl[i]]=sums[i];
				}

			}

			if (cntName!="") grid.TableStyles[0].GridColumnStyles[cntName].NullText=Convert.ToString(count);
			return dr;
		}
	
		// применить фильтр к таблице
		private void applyFilter()
		{
			// Clearing first keeps rows from piling up on each refill. The filter goes in as " and
			// " + flt, or as nothing when flt is empty.
			ds_accountsdetail.Clear();
			da_accountsdetail.SelectCommand.CommandText=String.Format(query,flt != ""?" and "+flt:"");
			
			Cursor.Current=Cursors.WaitCursor;
			if (top100)
			{
				// Fill with start record 0 and at most 100 records loads only the first 100 rows
				// in date order. The totals row added next still counts and sums every row that
				// matches.
				da_accountsdetail.Fill(ds_accountsdetail,0,100,"AccountsDetail");
			}
			else
			{
				da_accountsdetail.Fill(ds_accountsdetail,"AccountsDetail");
			}
				
			addRezRow(mainDataGridDetail, ds_accountsdetail.Tables[0],"MyDate",String.Format(detailSumList,flt != ""?" and "+flt:""));
			Cursor.Current=Cursors.Default;

		}


		private void menuItem13_Click(object sender, System.EventArgs e)
		{
			tabControl1.SelectedIndex=1;
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			tabControl1.SelectedIndex=0;
		}




		// обновление данных в аккаунтах 
		//	- по номеру аккаунта и номеру валюты
		public void refreshAccounts(string acc, string cur)
		{
			// обновление таблицы tmp (отсум по валютам)
			Cursor.Current=Cursors.WaitCursor;
			// Recomputes the cached totals of one account and currency. It finds the AccountsTemp
			// row, or inserts one when SelectSQL's "0" gives a cikl below 1. It sums start
			// balances, outflows and inflows as BuildAccounts does, then raises
			// needRefreshAccounts so the calling handler rebuilds the grid. Unlike BuildAccounts
			// it sums every StartBalans row of the pair.
			int cikl=Convert.ToInt32(SelectSQL("Select cikl from AccountsTemp where Account="+acc+" and Currency="+cur));
			if (cikl<1)
			{
				cikl=Convert.ToInt32(InsertValues("AccountsTemp","Account,Currency",acc+","+cur));
			}
			double sb=Convert.ToDouble(SelectSQL("Select sum(StartBalans) from StartBalans where AccountSb="+acc+" and NumCurrency="+cur));
			double mexp=Convert.ToDouble(SelectSQL("Select sum(Money) from Expenses where Account="+acc+" and NumCurrency="+cur));
			mexp+=Convert.ToDouble(SelectSQL("Select Sum(MyMoney) from AccountTransfer where AccountOut="+acc+" and NumCurrency="+cur));
			mexp+=Convert.ToDouble(SelectSQL("Select Sum(Money) from Debtors where Account="+acc+" and NumCurrency="+cur));
			mexp+=Convert.ToDouble(SelectSQL("select sum(moneyout) from exchange where account="+acc+" and numcurrencyout="+cur));
			mexp+=Convert.ToDouble(SelectSQL("Select Sum(Money) from CreditorsBack where ciklcred in (select cikl from Creditors where Account="+acc+") and NumCurrency="+cur));
			double minc=Convert.ToDouble(SelectSQL("Select sum(Money) from Incomes where Account="+acc+" and NumCurrency="+cur));
			minc+=Convert.ToDouble(SelectSQL("Select Sum(MyMoney) from AccountTransfer where AccountIn="+acc+" and NumCurrency="+cur));
			minc+=Convert.ToDouble(SelectSQL("Select Sum(Money) from Creditors where Account="+acc+" and NumCurrency="+cur));
			minc+=Convert.ToDouble(SelectSQL("select sum(moneyin) from exchange where account="+acc+" and numcurrencyin="+cur));
			minc+=Convert.ToDouble(SelectSQL("Select Sum(Money) from DebtorsBack where cikldebt in (select cikl from Debtors where Account="+acc+") and NumCurrency="+cur));
			ExecSQL("update AccountsTemp set Incomes="+minc.ToString(MyCultureInfo)+
				", Expenses="+mexp.ToString(MyCultureInfo)+
				", StartBalans="+sb.ToString(MyCultureInfo)+
				" where cikl="+cikl);
			Cursor.Current=Cursors.Default;
			needRefreshAccounts=true;

			// Closes and reopens the shared connection after the update, the same as BuildAccounts
			// does at its end.
			cn.Close();
			cn.Open();
			GC.Collect();
		}






		//*************************************
		// обновление детальной информации
		public void refreshAccountsDetail(string acc,	string dat, string cur)
		{
			// Recomputes one account's totals for one date and currency. dat must be in MM.dd.yyyy
			// form, as used in every date query here. It makes sure rows exist in AccountsDetail
			// and AccountsDetailTemp, rewrites the day's sums, then deletes empty rows and raises
			// needRefreshAccountsDetail.
			Cursor.Current=Cursors.WaitCursor;
			// Selects the Account column rather than Cikl, so this only tests whether a row
			// exists: an account number of 1 or more means it does.
			int cikl=Convert.ToInt32(SelectSQL("Select Account from AccountsDetail where Account="+acc+" and mydate='"+dat+"'"));
			if (cikl<1)
			{
				cikl=Convert.ToInt32(InsertValues("AccountsDetail","Account,MyDate",acc+",'"+dat+"'"));
			}
			cikl=Convert.ToInt32(SelectSQL("Select cikl from AccountsDetailTemp where Account="+acc+" and currency="+cur+" and mydate='"+dat+"'"));
			if (cikl<1)
			{
				cikl=Convert.ToInt32(InsertValues("AccountsDetailTemp","Account,MyDate,Currency",acc+",'"+dat+"',"+cur));
			}
			double d1=Convert.ToDouble(SelectSQL("Select sum(Money) from Expenses where Account="+acc+" and NumCurrency="+cur+" and mydate='"+dat+"'"));
			d1+=Convert.ToDouble(SelectSQL("Select Sum(MyMoney) from AccountTransfer where AccountOut="+acc+
				" and NumCurrency="+cur+" and mydate='"+dat+"'"));
			d1+=Convert.ToDouble(SelectSQL("Select Sum(Money) from Debtors where Account="+acc+
				" and NumCurrency="+cur+" and mydate='"+dat+"'"));
			d1+=Convert.ToDouble(SelectSQL("select sum(moneyout) from exchange where account="+acc+
				" and numcurrencyout="+cur+" and mydate='"+dat+"'"));
			d1+=Convert.ToDouble(SelectSQL("Select Sum(Money) from CreditorsBack where ciklcred in (select cikl from Creditors where Account="+acc+
				") and NumCurrency="+cur+" and mydate='"+dat+"'"));
			double d2=Convert.ToDouble(SelectSQL("Select sum(Money) from Incomes where Account="+acc+" and NumCurrency="+cur+" and mydate='"+dat+"'"));
			d2+=Convert.ToDouble(SelectSQL("Select Sum(MyMoney) from AccountTransfer where AccountIn="+acc+
				" and NumCurrency="+cur+" and mydate='"+dat+"'"));
			d2+=Convert.ToDouble(SelectSQL("Select Sum(Money) from Creditors where Account="+acc+
				" and NumCurrency="+cur+" and mydate='"+dat+"'"));
			d2+=Convert.ToDouble(SelectSQL("select sum(moneyin) from exchange where account="+acc+
				" and numcurrencyin="+cur+" and mydate='"+dat+"'"));
			d2+=Convert.ToDouble(SelectSQL("Select Sum(Money) from DebtorsBack where cikldebt in (select cikl from Debtors where Account="+acc+
				") and NumCurrency="+cur+" and mydate='"+dat+"'"));
			d2+=Convert.ToDouble(SelectSQL("Select Sum(StartBalans) from StartBalans where AccountSb="+acc+
				" and NumCurrency="+cur+" and mydate='"+dat+"'"));
			ExecSQL("update AccountsDetailTemp set Incomes="+d2.ToString(MyCultureInfo)+
				", Expenses="+d1.ToString(MyCultureInfo)+" where cikl="+cikl);
			// The delete covers the whole table, not just this row. A date whose last movement was
			// removed, such as one where the only expense was deleted and both sums are now 0,
			// drops out of the operations grid. AccountsDetail keeps its row.
			ExecSQL("delete from AccountsDetailTemp where Incomes=0 and Expenses=0");
			Cursor.Current=Cursors.Default;
			needRefreshAccountsDetail=true;
		}

		//*********************************************
		public string fixStr(string a)
		{
			// Replaces each single quote with a double quote character so the text can sit inside
			// a '...' SQL literal; O'Neil is stored as O"Neil.
			return(a.Replace("'","\""));
		}

		//*****
		// добавление аккаунта
		public bool AddNewAcc()
		{
			// Adds an account for currentUser from the AddAccount dialog. Then, for every currency
			// row with a start balance entered, it inserts that balance with its date and updates
			// both caches for that account and currency before the grids are rebuilt.
			AddAccount win = new AddAccount(this,"");
			if (win.ShowDialog()==DialogResult.OK)
			{
				// запись стартового баланса в start balans
				string acc=InsertValues("Accounts","Account,Note,Name","'"+fixStr(win.account.Text)+"','"+
						fixStr(win.note.Text)+"',"+currentUser);
				foreach (DataRow dr2 in win.ds_cur.Tables[0].Rows)
				{
					if (dr2["StartBalans"].ToString()!="")
					{
						// The balance is parsed with the current culture and printed with
						// MyCultureInfo, while the date always goes in as MM.dd.yyyy.
						InsertValues("StartBalans","AccountSb,NumCurrency,StartBalans,MyDate",
							acc+","+dr2["ccikl"].ToString()+","+(double.Parse(dr2["StartBalans"].ToString())).ToString(MyCultureInfo)+",'"+
							((DateTime)dr2["MyDate"]).ToString("MM.dd.yyyy")+"'");
						// обновление аккаунта базы после добавления новой строки
						refreshAccountsDetail(acc,((DateTime)dr2["mydate"]).ToString("MM.dd.yyyy"),dr2["ccikl"].ToString());
						refreshAccounts(acc,dr2["ccikl"].ToString());
					}
				}
				saveColumns(mainDataGrid);
				saveColumns(mainDataGridDetail);
				RefreshAccounts();
				RefreshAccountsDetail();
				return true;
			}
			return false;
		}



		//*************************************
		private void addCatButton_Click_1(object sender, System.EventArgs e)
		{
			AddNewAcc();

		}

		//*************************************
		private void changeCatButton_Click_1(object sender, System.EventArgs e)
		{
			// Edits the selected account. The totals row has an empty Cikl and is ignored. A row
			// with a pkCikl is recorded in ModifiedItems before the update.
			if (mainDataGrid.CurrentRowIndex<0) return;
			CurrencyManager cm=(CurrencyManager)mainDataGrid.BindingContext[ds_accounts.Tables[0]];
			DataRowView drv=(DataRowView)cm.Current;
			DataRow dr = drv.Row;
			string acc=dr["Cikl"].ToString();
			if (acc=="")return;
			AddAccount win = new AddAccount(this,acc);
			win.account.Text=dr["Account"].ToString();
			win.note.Text=dr["Note"].ToString();
			if (win.ShowDialog()==DialogResult.OK)
			{
				if (dr["pkCikl"].ToString()!="")
						ExecSQL("insert into ModifiedItems (TableName,pkCikl) values ('Accounts',"+dr["pkCikl"]+")");
								
				ExecSQL("update Accounts set Account='"+fixStr(win.account.Text)+"', note='"+fixStr(win.note.Text)+
					"' where cikl="+acc);
				foreach (DataRow dr2 in win.ds_cur.Tables[0].Rows)
				{
					if (dr2["Cikl"].ToString()=="")
					{
						InsertValues("StartBalans","AccountSb,NumCurrency,StartBalans,MyDate",
							acc+","+dr2["ccikl"].ToString()+","+(double.Parse(dr2["StartBalans"].ToString())).ToString(MyCultureInfo)+",'"+
							((DateTime)dr2["MyDate"]).ToString("MM.dd.yyyy")+"'");
					}
					else
					{
						// The old date and amount are read before the update, because the old
						// date's cache row has to be recomputed whenever either of them changes.
						DateTime dtold=Convert.ToDateTime(SelectSQL("select mydate from StartBalans where cikl="+dr2["Cikl"].ToString()));
						double sb=Convert.ToDouble(SelectSQL("select StartBalans from StartBalans where cikl="+dr2["Cikl"].ToString()));
						ExecSQL("update StartBalans set StartBalans="+(double.Parse(dr2["StartBalans"].ToString())).ToString(MyCultureInfo)+", MyDate='"+((DateTime)dr2["MyDate"]).ToString("MM.dd.yyyy")+"' "+
							"where cikl="+dr2["Cikl"].ToString());
						// Handles the old date; the new date is handled just below. For example,
						// moving a balance to another day recomputes the old day, which then drops
						// out if it becomes empty, and also recomputes the new one.
						if (Convert.ToDouble(dr2["StartBalans"])!=sb || Convert.ToDateTime(dr2["mydate"]).ToString("MM.dd.yyyy")!=dtold.ToString("MM.dd.yyyy"))
							refreshAccountsDetail(acc,dtold.ToString("MM.dd.yyyy"),dr2["ccikl"].ToString());
					}
					// A balance of zero is not refreshed on its new date, but refreshAccounts
					// below still updates the account's totals.
					if (double.Parse(dr2["StartBalans"].ToString())!=0)
					{
						// обновление аккаунта базы после изменения строки
						refreshAccountsDetail(acc,((DateTime)dr2["mydate"]).ToString("MM.dd.yyyy"),dr2["ccikl"].ToString());
					}
					refreshAccounts(acc,dr2["ccikl"].ToString());
					cn.Close();
					cn.Open();
					GC.Collect();
				}
				saveColumns(mainDataGrid);
				saveColumns(mainDataGridDetail);
				RefreshAccounts();
				RefreshAccountsDetail();

			}
		}

		//*************************************
		private void mainDataGrid_DoubleClick(object sender, System.EventArgs e)
		{
			// Opens the edit dialog for the row under the double click, when a row is current.
			if (mainDataGrid.CurrentRowIndex>=0) changeCatButton_Click_1(null,System.EventArgs.Empty);
		}

		//*************************************
		private void menuItem4_Click(object sender, System.EventArgs e)
		{
			// Every dialog handler below follows this pattern. After the dialog closes, the
			// layouts are stored, the accounts grid is rebuilt if its flag is set, and the detail
			// grid is rebuilt if its flag is set or the dialog changed the public
			// selectedCurrency. In that case the combo is first moved back to match
			// selectedCurrency.
			Expenses cat = new Expenses(this);
			cat.ShowDialog();
			saveColumns(mainDataGrid);
			saveColumns(mainDataGridDetail);
			if (needRefreshAccounts) RefreshAccounts();
			if (this.selcurrency.SelectedValue.ToString()!=selectedCurrency)
			{
				this.selcurrency.SelectedValue=Convert.ToInt32(selectedCurrency);
				RefreshAccountsDetail();
			}
			else
				if (needRefreshAccountsDetail) RefreshAccountsDetail();
			cat.Dispose();
			GC.Collect();
		}

		//*************************************
		private void delCatButton_Click_1(object sender, System.EventArgs e)
		{
			// Deletes the selected account and everything booked on it, after two confirmations
			// that default to No. The totals row has no Cikl and is ignored.
			CurrencyManager cm=(CurrencyManager)mainDataGrid.BindingContext[ds_accounts.Tables[0]];
			DataRowView drv=(DataRowView)cm.Current;
			DataRow dr = drv.Row;
			if (dr["Cikl"].ToString()=="") return;

			if (MessageBox.Show(String.Format(Homebuh.Properties.Resources.DelWarningAccount,dr["Account"].ToString()),
				Homebuh.Properties.Resources.MainFormCaption,
				MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button2)!=DialogResult.Yes)
				return;

			if (MessageBox.Show(Homebuh.Properties.Resources.AccountDel,Homebuh.Properties.Resources.MainFormCaption,
				MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button2)==DialogResult.Yes)
			{
				// удаление текущей строки в Accounts
				if (mainDataGrid.CurrentRowIndex>=0)
				{
					// Rows carrying a pkCikl are logged into DeletedItems first, because these
					// inserts select the very rows the deletes below remove.
					ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'Accounts' as TableName,pkCikl from Accounts where not pkCikl is null and Cikl="+dr["Cikl"]);
					ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'AccountTransfer' as TableName,pkCikl from AccountTransfer where not pkCikl is null and (accountin="+
										dr["Cikl"]+" or accountout="+dr["Cikl"]+")");
					ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'CreditorsBack' as TableName,pkCikl from CreditorsBack where not pkCikl is null and ciklcred in (select cikl from Creditors where account="+dr["Cikl"]+")");
					ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'DebtorsBack' as TableName,pkCikl from DebtorsBack where not pkCikl is null and cikldebt in (select cikl from Debtors where account="+dr["Cikl"]+")");
					ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'Creditors' as TableName,pkCikl from Creditors where not pkCikl is null and account="+
										dr["Cikl"]);
					ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'Debtors' as TableName,pkCikl from Debtors where not pkCikl is null and account="+
										dr["Cikl"]);
					ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'Exchange' as TableName,pkCikl from Exchange where not pkCikl is null and account="+
										dr["Cikl"]);
					ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'Expenses' as TableName,pkCikl from Expenses where not pkCikl is null and account="+
										dr["Cikl"]);
					ExecSQL("insert into DeletedItems (TableName,pkCikl) select 'Incomes' as TableName,pkCikl from Incomes where not pkCikl is null and account="+
										dr["Cikl"]);
					ExecSQL("delete from StartBalans where accountsb="+dr["Cikl"]);
					ExecSQL("delete from Expenses where account="+dr["Cikl"]);
					ExecSQL("delete from Incomes where account="+dr["Cikl"]);
					ExecSQL("delete from Exchange where account="+dr["Cikl"]);
					// Repayment rows are deleted before Debtors and Creditors, because they are
					// found through subqueries on those tables and would no longer match once the
					// parent rows are gone.
					ExecSQL("delete from DebtorsBack where cikldebt in (select cikl from Debtors where account="+dr["Cikl"]+")");
					ExecSQL("delete from CreditorsBack where ciklcred in (select cikl from Creditors where account="+dr["Cikl"]+")");
					ExecSQL("delete from Debtors where account="+dr["Cikl"]);
					ExecSQL("delete from Creditors where account="+dr["Cikl"]);
					ExecSQL("delete from AccountTransfer where accountin="+dr["Cikl"]+" or accountout="+dr["Cikl"]);

					// The three cache tables are cleared for the account as well, so a later
					// refresh does not show its old totals.
					ExecSQL("delete from AccountsDetail where account="+dr["Cikl"].ToString());
					ExecSQL("delete from AccountsDetailTemp where account="+dr["Cikl"].ToString());
					ExecSQL("delete from AccountsTemp where account="+dr["Cikl"].ToString());

					ExecSQL("delete from Accounts where cikl="+dr["Cikl"].ToString());
					saveColumns(mainDataGrid);
					saveColumns(mainDataGridDetail);
					RefreshAccounts();
					RefreshAccountsDetail();
				}
			}
		}

		//*********************
		private void menuItem3_Click(object sender, System.EventArgs e)
		{
			// Same after-dialog pattern as the expenses handler, for the incomes dialog.
			Incomes cat = new Incomes(this);
			cat.ShowDialog();
			saveColumns(mainDataGrid);
			saveColumns(mainDataGridDetail);
			if (needRefreshAccounts) RefreshAccounts();
			if (this.selcurrency.SelectedValue.ToString()!=selectedCurrency)
			{
				this.selcurrency.SelectedValue=Convert.ToInt32(selectedCurrency);
				RefreshAccountsDetail();
			}
			else
				if (needRefreshAccountsDetail) RefreshAccountsDetail();
			cat.Dispose();
			GC.Collect();
		}

		//************************

		//************************
		private void menuItem15_Click(object sender, System.EventArgs e)
		{
			about aboutwin=new about(this);
			aboutwin.ShowDialog();
		}

		//************************
		private void menuItem16_Click(object sender, System.EventArgs e)
		{
			regForm	ss=new  regForm(this);
			ss.ShowDialog();
		}

		//************************
		private void menuItem17_Click(object sender, System.EventArgs e)
		{
			// After OK, flt is set from the lastmonth option alone. With lastmonth off it becomes
			// empty, which also clears any filter chosen in the filter dialog. The grid is
			// refilled only when flt actually changes.
			Settings f1=new Settings(this);
			if (f1.ShowDialog()==DialogResult.OK)
			{
				string curFlt="";
				if (lastmonth)
				{
					accFilter.fromCheckBox.Checked=true;
					accFilter.dateFrom.Value=new DateTime(DateTime.Today.Year,DateTime.Today.Month,1);
					accFilter.dateFrom.Enabled=true;
					curFlt="datediff(day,AccountsDetailTemp.MyDate,'"+this.accFilter.dateFrom.Value.ToString("MM.dd.yyyy")+"')<=0";
				}
				if (this.flt!=curFlt)
				{
					this.flt=curFlt;
					this.applyFilter();
				}
			}
			f1.Dispose();
			GC.Collect();

		}

		//************************
		private void MoneyColumnPaint(object sender,ColoredTextBoxColumn.NeedBackgroundEventArgs e)
		{
			// Picks the text colour of a money cell: gray for 0, for empty cells and for values
			// that cannot be converted, red for negatives, black for positives.
			double val=0;
			if (e.CellData!=null && e.CellData!=System.DBNull.Value && e.CellData is IConvertible)
			{
				val=Convert.ToDouble(e.CellData);
			}
			if (val==0)
				e.ForeBrush=new SolidBrush(Color.Gray);
			else if	(val<0)
				e.ForeBrush=new SolidBrush(Color.Red);
			else
				e.ForeBrush=new SolidBrush(Color.Black);		
		}

		//************************
		private void menuItem14_Click(object sender, System.EventArgs e)
		{
			// Same after-dialog pattern, for account transfers.
			Transfer cat = new Transfer(this);
			cat.ShowDialog();
			saveColumns(mainDataGrid);
			saveColumns(mainDataGridDetail);
			if (needRefreshAccounts) RefreshAccounts();
			if (this.selcurrency.SelectedValue.ToString()!=selectedCurrency)
			{
				this.selcurrency.SelectedValue=Convert.ToInt32(selectedCurrency);
				RefreshAccountsDetail();
			}
			else
				if (needRefreshAccountsDetail) RefreshAccountsDetail();
		}

		//************************
		private void mainDataGrid_LostFocus(object sender, System.EventArgs e)
		{
			// Selects the current row again when the grid loses focus, so it stays highlighted.
			if (mainDataGrid.CurrentRowIndex>=0) mainDataGrid.Select(mainDataGrid.CurrentRowIndex);

		}

		//************************
		private void mainDataGridDetail_LostFocus(object sender, System.EventArgs e)
		{
			if (mainDataGridDetail.CurrentRowIndex>=0) mainDataGridDetail.Select(mainDataGridDetail.CurrentRowIndex);
		}

		//************************
		private void menuItem5_Click(object sender, System.EventArgs e)
		{
			// Credits opened with 0 here and with 1 in menuItem19_Click; the two are attached to
			// the debtor and creditor menu items.
			Credits cat = new Credits(this,0);
			cat.ShowDialog();
			cat.Dispose();
			saveColumns(mainDataGrid);
			saveColumns(mainDataGridDetail);
			if (needRefreshAccounts) RefreshAccounts();
			if (this.selcurrency.SelectedValue.ToString()!=selectedCurrency)
			{
				this.selcurrency.SelectedValue=Convert.ToInt32(selectedCurrency);
				RefreshAccountsDetail();
			}
			else
				if (needRefreshAccountsDetail) RefreshAccountsDetail();
		}

		//************************
		private void menuItem11_Click(object sender, System.EventArgs e)
		{
			Reports ds = new Reports(this);
			ds.ShowDialog();
		}

		//************************
		private void menuItem19_Click(object sender, System.EventArgs e)
		{
			Credits cat = new Credits(this,1);
			cat.ShowDialog();
			cat.Dispose();
			saveColumns(mainDataGrid);
			saveColumns(mainDataGridDetail);
			if (needRefreshAccounts) RefreshAccounts();
			if (this.selcurrency.SelectedValue.ToString()!=selectedCurrency)
			{
				this.selcurrency.SelectedValue=Convert.ToInt32(selectedCurrency);
				RefreshAccountsDetail();
			}
			else
				if (needRefreshAccountsDetail) RefreshAccountsDetail();

		}

		//************************
		private void menuItem23_Click(object sender, System.EventArgs e)
		{
			// Exchange rates do not change cached totals, so no grid is rebuilt.
			Rate ss=new Rate(this);
			ss.ShowDialog();
			ss.Dispose();
			GC.Collect();
		}

		//************************
		private void menuItem24_Click(object sender, System.EventArgs e)
		{
			Exchange cat = new Exchange(this);
			cat.ShowDialog();
			saveColumns(mainDataGrid);
			saveColumns(mainDataGridDetail);
			if (needRefreshAccounts) RefreshAccounts();
			if (this.selcurrency.SelectedValue.ToString()!=selectedCurrency)
			{
				this.selcurrency.SelectedValue=Convert.ToInt32(selectedCurrency);
				RefreshAccountsDetail();
			}
			else
				if (needRefreshAccountsDetail) RefreshAccountsDetail();
			cat.Dispose();
			GC.Collect();
		}

		//************
		private void menuItem28_Click(object sender, System.EventArgs e)
		{
			// These menu handlers start FormCikl with the key of the list form to open first.
			FormCikl("unitsMenuItem");
		}

		//************
		private void menuItem29_Click(object sender, System.EventArgs e)
		{
			FormCikl("debtorsMenuItem");
		}

		//************
		private void menuItem26_Click(object sender, System.EventArgs e)
		{
			FormCikl("catExMenuItem");
		}

		//************
		private void menuItem27_Click(object sender, System.EventArgs e)
		{
			FormCikl("catInMenuItem");
		}

		//************
		private void menuItem30_Click(object sender, System.EventArgs e)
		{
			FormCikl("creditorsMenuItem");
		}
		
		//*******************
		private void FormCikl(string cat)
		{
			// Opens forms one after another, starting with the one named by cat. Each form can set
			// categoryNext and return DialogResult.Yes to have the loop open that one next; any
			// other result ends the loop. For example, a category form that sets categoryNext to
			// "unitsMenuItem" and returns Yes is followed by the units form. An empty key opens
			// the expense categories, and an unknown key ends the loop at once.
			categoryNext=cat;
			Form fff=null;

			DialogResult	dr;
			do
			{
				fff=null;
				// запуск формы
				if (categoryNext=="" || categoryNext=="catExMenuItem")
				{
					fff=new CategoryEx(this);
				}
				else
				{
					if (categoryNext=="catInMenuItem")
					{
						fff=new CategoryIn(this);
					}
					else
					{
						if (categoryNext=="unitsMenuItem")
						{
							fff=new Units(this);
						}
						else
						{
							if (categoryNext=="debtorsMenuItem")
							{
								fff=new DebtorsList(this,"Debtors");
							}
							else
							{
								if (categoryNext=="creditorsMenuItem")
								{
									fff=new DebtorsList(this,"Creditors");
								}
								else
								{
									if (categoryNext=="ExpensesMenuItem")
									{
										fff=new Expenses(this);
									}
									else
									{
										if (categoryNext=="IncomesMenuItem")
										{
											fff=new Incomes(this);
										}
										else
										{
											if (categoryNext=="DebtMenuItem")
											{
												fff=new Credits(this,0);
											}
											else
											{
												if (categoryNext=="CredMenuItem")
												{
													fff=new Credits(this,1);
												}
												else
												{
													if (categoryNext=="PlanExpensesMenuItem")
													{
														fff=new PlanExpenses(this);
													}
													else
													{
														if (categoryNext=="PlanIncomesMenuItem")
														{
															fff=new PlanIncomes(this);
														}
														else
														{
															if (categoryNext=="RepMenuItem")
															{
																fff=new Reports(this);
															}
															else
															{
																if (categoryNext=="RateMenuItem")
																{
																	fff=new Rate(this);
																}
																else
																{
																	if (categoryNext=="MoneyExMenuItem")
																	{
																		fff=new Exchange(this);
																	}
																	else
																	{
																		break;
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
				// Every branch that leaves fff null breaks out earlier, so this check only guards
				// against a null that slipped through.
				if (fff==null) break;
				dr=fff.ShowDialog();
				fff.Dispose();
			}
			while(dr==DialogResult.Yes);
		}
		
		//************************
		private void menuItem22_Click(object sender, System.EventArgs e)
		{
		}

		//************************
		private void menuItem34_Click(object sender, System.EventArgs e)
		{
			dbClear win= new dbClear(this);
			win.ShowDialog();
			win.Dispose();
			GC.Collect();
		}

		//************************
		private void menuItem33_Click(object sender, System.EventArgs e)
		{
			// компакт
			Options fw=new Options(this);
			// Options is constructed only to run Pack; its window is never shown.
			fw.Pack();
			fw.Dispose();
			GC.Collect();
		}

		//************************
		private void menuItem32_Click(object sender, System.EventArgs e)
		{
			// резервное копирование
			Options fw=new Options(this);
			fw.ShowDialog();
			fw.Dispose();
			GC.Collect();
		}


		private void mainDataGridDetail_CurrentCellChanged(object sender, System.EventArgs e)
		{
		}

		//************************
		private void selcurrency_SelectedValueChanged(object sender, System.EventArgs e)
		{
			// смена валюты
			if (this.selcurrency!=null && this.selcurrency.SelectedValue!=null)
			{
				// Runs while the combo is being bound too, hence the null checks. The short name
				// is reread from the database, and the layout is stored before
				// RefreshAccountsDetail recreates the columns and loads it back.
				selectedCurrency=this.selcurrency.SelectedValue.ToString();
				this.selectedCurrencyShortName=this.SelectSQL("select NameShort from currency where cikl="+selectedCurrency).ToString();
				saveColumns(mainDataGridDetail);
				RefreshAccountsDetail();
			}
		}

		/// <summary>
		/// Writes each column's width and position under a registry subkey named after the grid.
		/// For example, the detail column ex at position 2 with width 75 is stored as exWidth = 75
		/// and exIndex = 2. Callers store the layout before any Refresh method rebuilds the columns
		/// at their default widths.
		/// </summary>
		public void saveColumns(DataGrid grid)
		{
			RegistryKey kk=Registry.CurrentUser.CreateSubKey("Software\\SolmeRio\\HomeBuh\\"+
				grid.Name.ToString());
			for (int i=0;i<grid.TableStyles[0].GridColumnStyles.Count;i++)
			{
				kk.SetValue(grid.TableStyles[0].GridColumnStyles[i].MappingName+"Width",
					grid.TableStyles[0].GridColumnStyles[i].Width);
				kk.SetValue(grid.TableStyles[0].GridColumnStyles[i].MappingName+"Index",i);
			}
			kk.Close();
		}

		/// <summary>
		/// Applies stored widths to every column, with the current width as the default. The stored
		/// order is applied only when every column has a saved index, so a new column, such as one
		/// for an added currency, keeps the default order.
		/// </summary>
		public void loadColumns(DataGrid grid)
		{
			RegistryKey kk=Registry.CurrentUser.CreateSubKey("Software\\SolmeRio\\HomeBuh\\"+
				grid.Name.ToString());
			DataGridColumnStyle[] myReorderedColumns=new DataGridColumnStyle[grid.TableStyles[0].GridColumnStyles.Count];
			int nindex=0;
			int j;
			bool flag=false;
			// читаем ширину и индекс каждой колонки
			foreach (DataGridColumnStyle dc in grid.TableStyles[0].GridColumnStyles)
			{
				dc.Width=Convert.ToInt32(kk.GetValue(dc.MappingName+"Width",dc.Width));
				nindex=Convert.ToInt32(kk.GetValue(dc.MappingName+"Index",-1));
				if (nindex==-1)
				{
					flag=true; 
				}
				else
				{
					try
					{
						// An index past the end of the array throws IndexOutOfRangeException,
						// which is caught so that column is simply left out here. Two columns
						// saved with the same index overwrite each other, and the later one in the
						// loop wins.
						myReorderedColumns[nindex]=dc;
					}
					catch
					{
						// индекс вне диапазона - пропускаем
					}
				}
			}
			kk.Close();
			if (!flag)
			{
				// убираем повторы
				for (int i=0;i<myReorderedColumns.Length;i++)
				{
					// A column that appears in two slots keeps only its later slot, because the
					// earlier one is set to null when the later match is found.
					for (j=0;j<myReorderedColumns.Length;j++)
					{
						if (myReorderedColumns[i]==myReorderedColumns[j] && (j!=i))
						{
							myReorderedColumns[i]=null;
						}
					}
				}
				// Empty slots are filled with the columns not yet placed, in collection order. For
				// example, with A and B both saved at 0 and C at 2, the array is [B, empty, C],
				// and A fills slot 1.
				for (int i=0;i<myReorderedColumns.Length;i++)
				{
					// на пустые места ставим оставшиеся колонки
					if (myReorderedColumns[i]==null)
					{
						foreach (DataGridColumnStyle dc in grid.TableStyles[0].GridColumnStyles)
						{
							bool f=false;
							for (j=0;j<myReorderedColumns.Length;j++)
							{
								if (myReorderedColumns[j]==dc) 
								{
									f=true;
									break;
								}
							}
							if (!f) 
							{
								myReorderedColumns[i]=dc;
								break;
							}
						}
					}
				}
				grid.TableStyles[0].GridColumnStyles.Clear();
				for (int i=0;i<myReorderedColumns.Length;i++)
				{
					grid.TableStyles[0].GridColumnStyles.Add(myReorderedColumns[i]);
				}
			}
			// Mono binds the columns of a grid only when its table style is added: columns made
			//	anew for a grid that is already bound stay empty until the style is added again.
			//	Mono also keeps the edit box of every column the grid has had, shown with the text
			//	of an old column or fill: all are taken away, and adding the style gives the
			//	columns their own boxes back, hidden until a cell is edited
			for (int i=grid.Controls.Count-1;i>=0;i--)
				if (grid.Controls[i] is DataGridTextBox)
				{
					grid.Controls[i].Visible=false;
					grid.Controls.RemoveAt(i);
				}
			DataGridTableStyle ts=grid.TableStyles[0];
			grid.TableStyles.Remove(ts);
			grid.TableStyles.Add(ts);
		}

		private void menuItem1_Popup(object sender, System.EventArgs e)
		{
			// Rates and exchanges make sense only with at least two currencies, so both items are
			// enabled only in that case.
			this.RateMenuItem.Enabled=this.ds_currency.Tables[0].Rows.Count>1;
			this.MoneyExMenuItem.Enabled=this.RateMenuItem.Enabled;
		}

		private void tabPage2_GotFocus(object sender, System.EventArgs e)
		{
			// скрытие панели с выбором валюты из других вкладок
			try
			{
				// An ObjectDisposedException raised while setting this is ignored.
				panel1.Visible=ds_currency.Tables[0].Rows.Count>1;
			}
			catch(System.ObjectDisposedException)
			{
			}
		}

		private void copyMenu_Popup(object sender, System.EventArgs e)
		{
			// Cut, copy and clear are enabled when the box has text or a selection. Paste is
			// enabled only when the clipboard holds a string.
			TextBox tb=(TextBox)((ContextMenu)sender).SourceControl;
			this.cutMenuItem.Enabled=tb.TextLength>0 || tb.SelectionLength>0;
			this.copyMenuItem.Enabled=this.cutMenuItem.Enabled;
			this.clearMenuItem.Enabled=this.cutMenuItem.Enabled;
			IDataObject iData = Clipboard.GetDataObject();
			// an empty clipboard has no data object on Mono
			this.pasteMenuItem.Enabled=iData!=null && iData.GetDataPresent(DataFormats.StringFormat);
		}

		private void cutMenuItem_Click(object sender, System.EventArgs e)
		{
			// With a selection, only the selected text is cut. Without one, the whole text is
			// copied and the box is emptied.
			TextBox tb=(TextBox)((ContextMenu)((MenuItem)sender).Parent).SourceControl;
			string copyText;
			if (tb.SelectionLength>0)
			{
				copyText=tb.SelectedText;
				tb.Text=tb.Text.Remove(tb.SelectionStart,tb.SelectionLength);
			}
			else
			{
				copyText=tb.Text;
				tb.Text="";
			}
			Clipboard.SetDataObject(copyText);
		}

		private void copyMenuItem_Click(object sender, System.EventArgs e)
		{
			// Copies the selection, or the whole text when nothing is selected.
			TextBox tb=(TextBox)((ContextMenu)((MenuItem)sender).Parent).SourceControl;
			string copyText;
			if (tb.SelectionLength>0)
			{
				copyText=tb.SelectedText;
			}
			else
			{
				copyText=tb.Text;
			}
			Clipboard.SetDataObject(copyText);
		}

		private void pasteMenuItem_Click(object sender, System.EventArgs e)
		{
			TextBox tb=(TextBox)((ContextMenu)((MenuItem)sender).Parent).SourceControl;
			// Assumes the clipboard holds text; copyMenu_Popup disables this item when it does
			// not.
			string pastText=Clipboard.GetDataObject().GetData(DataFormats.Text,true).ToString();
			int selStart;
			// The pasted text replaces any selection. The caret is put back at the start of the
			// inserted text, not after it.
			if (tb.SelectionLength>0)
			{
				selStart=tb.SelectionStart;
				tb.Text=tb.Text.Remove(tb.SelectionStart,tb.SelectionLength);
				tb.Text=tb.Text.Insert(selStart,pastText);
				tb.SelectionLength=0;
				tb.SelectionStart=selStart;
			}
			else
			{
				selStart=tb.SelectionStart;
				tb.Text=tb.Text.Insert(tb.SelectionStart,pastText);
				tb.SelectionStart=selStart;
			}
		}

		private void clearMenuItem_Click(object sender, System.EventArgs e)
		{
			TextBox tb=(TextBox)((ContextMenu)((MenuItem)sender).Parent).SourceControl;
			// Deletes the selection, or the whole text when nothing is selected.
			if (tb.SelectionLength>0)
			{
				tb.Text=tb.Text.Remove(tb.SelectionStart,tb.SelectionLength);
			}
			else
			{
				tb.Text="";
			}
		}
		
		// обработка порядка колонок
		private void menuItem7_Click_1(object sender, System.EventArgs e)
		{
			// The column order menu is shared by both grids. The throwaway grid supplies the type
			// for an exact type comparison, so a subclass of that grid would not match and no
			// dialog would open.
			SizableColumnHeaderDataGrid sind=new SizableColumnHeaderDataGrid();
			if (((ContextMenu)((MenuItem)sender).Parent).SourceControl.GetType()==sind.GetType())
			{
				sind=(SizableColumnHeaderDataGrid)((ContextMenu)((MenuItem)sender).Parent).SourceControl;
				ColOrder ff=new ColOrder(sind);
				ff.ShowDialog();
			}
		}

		private void tabControl1_GotFocus(object sender, System.EventArgs e)
		{
			// скрытие панели с выбором валюты из таблиц
			try
			{
				panel1.Visible=ds_currency.Tables[0].Rows.Count>1;
			}
			catch(System.ObjectDisposedException)
			{
			}
		}

		private void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Shows the currency selector only when there is more than one currency.
			panel1.Visible=ds_currency.Tables[0].Rows.Count>1;
		}

		private void columsOrderMenu_Popup(object sender, System.EventArgs e)
		{
		}


		private void PlanMenuItem_Click(object sender, System.EventArgs e)
		{
			// Same after-dialog pattern, for planned expenses; the next three handlers do the same
			// for planned incomes and both budgets.
			PlanExpenses cat = new PlanExpenses(this);
			cat.ShowDialog();
			cat.Dispose();
			saveColumns(mainDataGrid);
			saveColumns(mainDataGridDetail);
			if (needRefreshAccounts) RefreshAccounts();
			if (this.selcurrency.SelectedValue.ToString()!=selectedCurrency)
			{
				this.selcurrency.SelectedValue=Convert.ToInt32(selectedCurrency);
				RefreshAccountsDetail();
			}
			else
				if (needRefreshAccountsDetail) RefreshAccountsDetail();
		}

		private void PlanIncomesMenuItem_Click(object sender, System.EventArgs e)
		{
			PlanIncomes cat = new PlanIncomes(this);
			cat.ShowDialog();
			cat.Dispose();
			saveColumns(mainDataGrid);
			saveColumns(mainDataGridDetail);
			if (needRefreshAccounts) RefreshAccounts();
			if (this.selcurrency.SelectedValue.ToString()!=selectedCurrency)
			{
				this.selcurrency.SelectedValue=Convert.ToInt32(selectedCurrency);
				RefreshAccountsDetail();
			}
			else
				if (needRefreshAccountsDetail) RefreshAccountsDetail();
		}

		private void BudgetExpensesMenuItem_Click(object sender, System.EventArgs e)
		{
			BudgetExpenses cat = new BudgetExpenses(this);
			cat.ShowDialog();
			cat.Dispose();
			saveColumns(mainDataGrid);
			saveColumns(mainDataGridDetail);
			if (needRefreshAccounts) RefreshAccounts();
			if (this.selcurrency.SelectedValue.ToString()!=selectedCurrency)
			{
				this.selcurrency.SelectedValue=Convert.ToInt32(selectedCurrency);
				RefreshAccountsDetail();
			}
			else
				if (needRefreshAccountsDetail) RefreshAccountsDetail();
		}

		private void BudgetIncomesMenuItem_Click(object sender, System.EventArgs e)
		{
			BudgetIncomes cat = new BudgetIncomes(this);
			cat.ShowDialog();
			cat.Dispose();
			saveColumns(mainDataGrid);
			saveColumns(mainDataGridDetail);
			if (needRefreshAccounts) RefreshAccounts();
			if (this.selcurrency.SelectedValue.ToString()!=selectedCurrency)
			{
				this.selcurrency.SelectedValue=Convert.ToInt32(selectedCurrency);
				RefreshAccountsDetail();
			}
			else
				if (needRefreshAccountsDetail) RefreshAccountsDetail();
		}
		private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// the finalizer, which saves them too, does not run when the program ends here
			saveColumns(mainDataGrid);
			saveColumns(mainDataGridDetail);
			this.Controls.Remove(this.tabControl1);
		}
		public System.Windows.Forms.Control ActiveControl(System.Windows.Forms.Form frm)
		{
			// Searches depth first, testing a control before its children, and returns the first
			// focused control found, or null when none has focus.
			return GetFocusedControl(frm);
		}

		private System.Windows.Forms.Control GetFocusedControl(System.Windows.Forms.Control parent)
		{
			if (parent.Focused)
				return parent;

			foreach (System.Windows.Forms.Control ctrl in parent.Controls)
			{
				System.Windows.Forms.Control c = GetFocusedControl(ctrl);
				if (c != null)
					return c;
			}
			return null;
		}

		private void menuItemBuy_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Opens the purchase link with the system's default handler. Win32Exception,
				// raised when no handler is registered, is answered with a message that shows the
				// link.
				System.Diagnostics.Process.Start(Homebuh.Properties.Resources.buy_url, "" );
			}
			catch (System.ComponentModel.Win32Exception)
			{
				MessageBox.Show(string.Format(Homebuh.Properties.Resources.BuyNoBrowser, Homebuh.Properties.Resources.buy_url));
			}
		}

		protected override void Dispose( bool disposing )
		{
			// With the two GotFocus handlers detached, focus changes during base.Dispose no longer
			// run them, and both handlers read panel1 and ds_currency.
			this.tabControl1.GotFocus -= new System.EventHandler(this.tabControl1_GotFocus);
			this.tabPage2.GotFocus -= new System.EventHandler(this.tabPage2_GotFocus);
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The detail SELECT with the {0} filter slot still unfilled, as built by
		/// RefreshAccountsDetail.
		/// </summary>
		string query;
		/// <summary>
		/// SQL condition without a leading "and"; empty means no filter. applyFilter and
		/// RefreshAccountsDetail join it to the query with " and ".
		/// </summary>
		string flt;
		//Registration
		public string dbpass;
		/// <summary>
		/// Set from args[2]. CheckReg sets it to 1 for a valid stored value and to 0 for an invalid
		/// one, and 1 removes the purchase item.
		/// </summary>
		public int isregged;
		public int dayleft;
		public bool lastmonth;
		/// <summary>
		/// The 12-hex-digit string from args[8]. CheckReg XORs it with the decoded registry value.
		/// </summary>
		private string hinfo;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.MenuItem CredMenuItem;
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.AccountsMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem13 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem14 = new System.Windows.Forms.MenuItem();
			this.menuItem21 = new System.Windows.Forms.MenuItem();
			this.ExpensesMenuItem = new System.Windows.Forms.MenuItem();
			this.IncomesMenuItem = new System.Windows.Forms.MenuItem();
			this.DebtMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem16 = new System.Windows.Forms.MenuItem();
			this.PlanExpensesMenuItem = new System.Windows.Forms.MenuItem();
			this.PlanIncomesMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.BudgetExpensesMenuItem = new System.Windows.Forms.MenuItem();
			this.BudgetIncomesMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem20 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.NameMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuItem26 = new System.Windows.Forms.MenuItem();
			this.menuItem27 = new System.Windows.Forms.MenuItem();
			this.menuItem28 = new System.Windows.Forms.MenuItem();
			this.menuItem29 = new System.Windows.Forms.MenuItem();
			this.menuItem30 = new System.Windows.Forms.MenuItem();
			this.menuItem22 = new System.Windows.Forms.MenuItem();
			this.RateMenuItem = new System.Windows.Forms.MenuItem();
			this.MoneyExMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.CurrMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem31 = new System.Windows.Forms.MenuItem();
			this.menuItem32 = new System.Windows.Forms.MenuItem();
			this.menuItem33 = new System.Windows.Forms.MenuItem();
			this.menuItem34 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem17 = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.menuItem18 = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.menuItem15 = new System.Windows.Forms.MenuItem();
			this.menuItemBuy = new System.Windows.Forms.MenuItem();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.panel4 = new System.Windows.Forms.Panel();
			this.mainDataGrid = new SizableColumnHeaderDataGrid();
			this.columsOrderMenu = new System.Windows.Forms.ContextMenu();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.panel5 = new System.Windows.Forms.Panel();
			this.delCatButton = new GradientFilledButton();
			this.changeCatButton = new GradientFilledButton();
			this.addCatButton = new GradientFilledButton();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.panel3 = new System.Windows.Forms.Panel();
			this.mainDataGridDetail = new SizableColumnHeaderDataGrid();
			this.panel2 = new System.Windows.Forms.Panel();
			this.button1 = new GradientFilledButton();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.selcurrency = new System.Windows.Forms.ComboBox();
			this.AccountsDetailGridStyle = new System.Windows.Forms.DataGridTableStyle();
			this.AccountsGridStyle = new System.Windows.Forms.DataGridTableStyle();
			this.dataGridTableStyle1 = new System.Windows.Forms.DataGridTableStyle();
			this.copyMenu = new System.Windows.Forms.ContextMenu();
			this.cutMenuItem = new System.Windows.Forms.MenuItem();
			this.copyMenuItem = new System.Windows.Forms.MenuItem();
			this.pasteMenuItem = new System.Windows.Forms.MenuItem();
			this.clearMenuItem = new System.Windows.Forms.MenuItem();
			CredMenuItem = new System.Windows.Forms.MenuItem();
			System.Windows.Forms.MenuItem RepMenuItem = new System.Windows.Forms.MenuItem();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.panel4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mainDataGrid)).BeginInit();
			this.panel5.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.panel3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mainDataGridDetail)).BeginInit();
			this.panel2.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// CredMenuItem
			// 
			resources.ApplyResources(CredMenuItem, "CredMenuItem");
			CredMenuItem.Click += new System.EventHandler(this.menuItem19_Click);
			// 
			// RepMenuItem
			// 
			resources.ApplyResources(RepMenuItem, "RepMenuItem");
			RepMenuItem.Click += new System.EventHandler(this.menuItem11_Click);
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			this.mainMenu1.MenuItems.Add(this.menuItem31);
			this.mainMenu1.MenuItems.Add(this.menuItem10);
			this.mainMenu1.MenuItems.Add(this.menuItem9);
			// 
			// menuItem1
			// 
			this.menuItem1.MenuItems.Add(this.AccountsMenuItem);
			this.menuItem1.MenuItems.Add(this.menuItem21);
			this.menuItem1.MenuItems.Add(this.ExpensesMenuItem);
			this.menuItem1.MenuItems.Add(this.IncomesMenuItem);
			this.menuItem1.MenuItems.Add(this.DebtMenuItem);
			this.menuItem1.MenuItems.Add(CredMenuItem);
			this.menuItem1.MenuItems.Add(this.menuItem16);
			this.menuItem1.MenuItems.Add(this.menuItem20);
			this.menuItem1.MenuItems.Add(RepMenuItem);
			this.menuItem1.MenuItems.Add(this.menuItem6);
			this.menuItem1.MenuItems.Add(this.NameMenuItem);
			this.menuItem1.MenuItems.Add(this.menuItem8);
			this.menuItem1.MenuItems.Add(this.menuItem22);
			resources.ApplyResources(this.menuItem1, "menuItem1");
			this.menuItem1.Popup += new System.EventHandler(this.menuItem1_Popup);
			// 
			// AccountsMenuItem
			// 
			this.AccountsMenuItem.MenuItems.Add(this.menuItem2);
			this.AccountsMenuItem.MenuItems.Add(this.menuItem13);
			this.AccountsMenuItem.MenuItems.Add(this.menuItem5);
			this.AccountsMenuItem.MenuItems.Add(this.menuItem14);
			resources.ApplyResources(this.AccountsMenuItem, "AccountsMenuItem");
			// 
			// menuItem2
			// 
			resources.ApplyResources(this.menuItem2, "menuItem2");
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// menuItem13
			// 
			resources.ApplyResources(this.menuItem13, "menuItem13");
			this.menuItem13.Click += new System.EventHandler(this.menuItem13_Click);
			// 
			// menuItem5
			// 
			resources.ApplyResources(this.menuItem5, "menuItem5");
			// 
			// menuItem14
			// 
			resources.ApplyResources(this.menuItem14, "menuItem14");
			this.menuItem14.Click += new System.EventHandler(this.menuItem14_Click);
			// 
			// menuItem21
			// 
			resources.ApplyResources(this.menuItem21, "menuItem21");
			// 
			// ExpensesMenuItem
			// 
			resources.ApplyResources(this.ExpensesMenuItem, "ExpensesMenuItem");
			this.ExpensesMenuItem.Click += new System.EventHandler(this.menuItem4_Click);
			// 
			// IncomesMenuItem
			// 
			resources.ApplyResources(this.IncomesMenuItem, "IncomesMenuItem");
			this.IncomesMenuItem.Click += new System.EventHandler(this.menuItem3_Click);
			// 
			// DebtMenuItem
			// 
			resources.ApplyResources(this.DebtMenuItem, "DebtMenuItem");
			this.DebtMenuItem.Click += new System.EventHandler(this.menuItem5_Click);
			// 
			// menuItem16
			// 
			this.menuItem16.MenuItems.Add(this.PlanExpensesMenuItem);
			this.menuItem16.MenuItems.Add(this.PlanIncomesMenuItem);
			this.menuItem16.MenuItems.Add(this.menuItem11);
			this.menuItem16.MenuItems.Add(this.BudgetExpensesMenuItem);
			this.menuItem16.MenuItems.Add(this.BudgetIncomesMenuItem);
			resources.ApplyResources(this.menuItem16, "menuItem16");
			// 
			// PlanExpensesMenuItem
			// 
			resources.ApplyResources(this.PlanExpensesMenuItem, "PlanExpensesMenuItem");
			this.PlanExpensesMenuItem.Click += new System.EventHandler(this.PlanMenuItem_Click);
			// 
			// PlanIncomesMenuItem
			// 
			resources.ApplyResources(this.PlanIncomesMenuItem, "PlanIncomesMenuItem");
			this.PlanIncomesMenuItem.Click += new System.EventHandler(this.PlanIncomesMenuItem_Click);
			// 
			// menuItem11
			// 
			resources.ApplyResources(this.menuItem11, "menuItem11");
			// 
			// BudgetExpensesMenuItem
			// 
			resources.ApplyResources(this.BudgetExpensesMenuItem, "BudgetExpensesMenuItem");
			this.BudgetExpensesMenuItem.Click += new System.EventHandler(this.BudgetExpensesMenuItem_Click);
			// 
			// BudgetIncomesMenuItem
			// 
			resources.ApplyResources(this.BudgetIncomesMenuItem, "BudgetIncomesMenuItem");
			this.BudgetIncomesMenuItem.Click += new System.EventHandler(this.BudgetIncomesMenuItem_Click);
			// 
			// menuItem20
			// 
			resources.ApplyResources(this.menuItem20, "menuItem20");
			// 
			// menuItem6
			// 
			resources.ApplyResources(this.menuItem6, "menuItem6");
			// 
			// NameMenuItem
			// 
			resources.ApplyResources(this.NameMenuItem, "NameMenuItem");
			this.NameMenuItem.Click += new System.EventHandler(this.menuItem12_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.MenuItems.Add(this.menuItem26);
			this.menuItem8.MenuItems.Add(this.menuItem27);
			this.menuItem8.MenuItems.Add(this.menuItem28);
			this.menuItem8.MenuItems.Add(this.menuItem29);
			this.menuItem8.MenuItems.Add(this.menuItem30);
			resources.ApplyResources(this.menuItem8, "menuItem8");
			this.menuItem8.Click += new System.EventHandler(this.menuItem8_Click);
			// 
			// menuItem26
			// 
			resources.ApplyResources(this.menuItem26, "menuItem26");
			this.menuItem26.Click += new System.EventHandler(this.menuItem26_Click);
			// 
			// menuItem27
			// 
			resources.ApplyResources(this.menuItem27, "menuItem27");
			this.menuItem27.Click += new System.EventHandler(this.menuItem27_Click);
			// 
			// menuItem28
			// 
			resources.ApplyResources(this.menuItem28, "menuItem28");
			this.menuItem28.Click += new System.EventHandler(this.menuItem28_Click);
			// 
			// menuItem29
			// 
			resources.ApplyResources(this.menuItem29, "menuItem29");
			this.menuItem29.Click += new System.EventHandler(this.menuItem29_Click);
			// 
			// menuItem30
			// 
			resources.ApplyResources(this.menuItem30, "menuItem30");
			this.menuItem30.Click += new System.EventHandler(this.menuItem30_Click);
			// 
			// menuItem22
			// 
			this.menuItem22.MenuItems.Add(this.RateMenuItem);
			this.menuItem22.MenuItems.Add(this.MoneyExMenuItem);
			this.menuItem22.MenuItems.Add(this.menuItem3);
			this.menuItem22.MenuItems.Add(this.CurrMenuItem);
			resources.ApplyResources(this.menuItem22, "menuItem22");
			this.menuItem22.Click += new System.EventHandler(this.menuItem22_Click);
			// 
			// RateMenuItem
			// 
			resources.ApplyResources(this.RateMenuItem, "RateMenuItem");
			this.RateMenuItem.Click += new System.EventHandler(this.menuItem23_Click);
			// 
			// MoneyExMenuItem
			// 
			resources.ApplyResources(this.MoneyExMenuItem, "MoneyExMenuItem");
			this.MoneyExMenuItem.Click += new System.EventHandler(this.menuItem24_Click);
			// 
			// menuItem3
			// 
			resources.ApplyResources(this.menuItem3, "menuItem3");
			// 
			// CurrMenuItem
			// 
			resources.ApplyResources(this.CurrMenuItem, "CurrMenuItem");
			this.CurrMenuItem.Click += new System.EventHandler(this.menuItem7_Click);
			// 
			// menuItem31
			// 
			this.menuItem31.MenuItems.Add(this.menuItem32);
			this.menuItem31.MenuItems.Add(this.menuItem33);
			this.menuItem31.MenuItems.Add(this.menuItem34);
			this.menuItem31.MenuItems.Add(this.menuItem4);
			this.menuItem31.MenuItems.Add(this.menuItem17);
			resources.ApplyResources(this.menuItem31, "menuItem31");
			// 
			// menuItem32
			// 
			resources.ApplyResources(this.menuItem32, "menuItem32");
			this.menuItem32.Click += new System.EventHandler(this.menuItem32_Click);
			// 
			// menuItem33
			// 
			resources.ApplyResources(this.menuItem33, "menuItem33");
			this.menuItem33.Click += new System.EventHandler(this.menuItem33_Click);
			// 
			// menuItem34
			// 
			resources.ApplyResources(this.menuItem34, "menuItem34");
			this.menuItem34.Click += new System.EventHandler(this.menuItem34_Click);
			// 
			// menuItem4
			// 
			resources.ApplyResources(this.menuItem4, "menuItem4");
			// 
			// menuItem17
			// 
			resources.ApplyResources(this.menuItem17, "menuItem17");
			this.menuItem17.Click += new System.EventHandler(this.menuItem17_Click);
			// 
			// menuItem10
			// 
			this.menuItem10.MenuItems.Add(this.menuItem18);
			resources.ApplyResources(this.menuItem10, "menuItem10");
			// 
			// menuItem18
			// 
			resources.ApplyResources(this.menuItem18, "menuItem18");
			this.menuItem18.Click += new System.EventHandler(this.menuItem10_Click);
			// 
			// menuItem9
			// 
			this.menuItem9.MenuItems.Add(this.menuItem15);
			this.menuItem9.MenuItems.Add(this.menuItemBuy);
			resources.ApplyResources(this.menuItem9, "menuItem9");
			// 
			// menuItem15
			// 
			resources.ApplyResources(this.menuItem15, "menuItem15");
			this.menuItem15.Click += new System.EventHandler(this.menuItem15_Click);
			// 
			// menuItemBuy
			// 
			resources.ApplyResources(this.menuItemBuy, "menuItemBuy");
			this.menuItemBuy.Click += new System.EventHandler(this.menuItemBuy_Click);
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			resources.ApplyResources(this.tabControl1, "tabControl1");
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.GotFocus += new System.EventHandler(this.tabControl1_GotFocus);
			this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
			// 
			// tabPage1
			// 
			resources.ApplyResources(this.tabPage1, "tabPage1");
			this.tabPage1.Controls.Add(this.panel4);
			this.tabPage1.Controls.Add(this.panel5);
			this.tabPage1.Name = "tabPage1";
			// 
			// panel4
			// 
			this.panel4.Controls.Add(this.mainDataGrid);
			resources.ApplyResources(this.panel4, "panel4");
			this.panel4.Name = "panel4";
			// 
			// mainDataGrid
			// 
			this.mainDataGrid.BackgroundColor = System.Drawing.Color.FromArgb(128, 128, 128);
			this.mainDataGrid.ContextMenu = this.columsOrderMenu;
			resources.ApplyResources(this.mainDataGrid, "mainDataGrid");
			this.mainDataGrid.Name = "mainDataGrid";
			this.mainDataGrid.RowHeadersVisible = false;
			this.mainDataGrid.LostFocus += new System.EventHandler(this.mainDataGrid_LostFocus);
			this.mainDataGrid.Paint += new System.Windows.Forms.PaintEventHandler(this.mainDataGrid_Paint);
			this.mainDataGrid.DoubleClick += new System.EventHandler(this.mainDataGrid_DoubleClick);
			// 
			// columsOrderMenu
			// 
			this.columsOrderMenu.MenuItems.Add(this.menuItem7);
			this.columsOrderMenu.Popup += new System.EventHandler(this.columsOrderMenu_Popup);
			// 
			// menuItem7
			// 
			resources.ApplyResources(this.menuItem7, "menuItem7");
			this.menuItem7.Click += new System.EventHandler(this.menuItem7_Click_1);
			// 
			// panel5
			// 
			this.panel5.Controls.Add(this.delCatButton);
			this.panel5.Controls.Add(this.changeCatButton);
			this.panel5.Controls.Add(this.addCatButton);
			resources.ApplyResources(this.panel5, "panel5");
			this.panel5.Name = "panel5";
			// 
			// delCatButton
			// 
			resources.ApplyResources(this.delCatButton, "delCatButton");
			this.delCatButton.Name = "delCatButton";
			this.delCatButton.Click += new System.EventHandler(this.delCatButton_Click_1);
			// 
			// changeCatButton
			// 
			resources.ApplyResources(this.changeCatButton, "changeCatButton");
			this.changeCatButton.Name = "changeCatButton";
			this.changeCatButton.Click += new System.EventHandler(this.changeCatButton_Click_1);
			// 
			// addCatButton
			// 
			resources.ApplyResources(this.addCatButton, "addCatButton");
			this.addCatButton.Name = "addCatButton";
			this.addCatButton.Click += new System.EventHandler(this.addCatButton_Click_1);
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.panel3);
			this.tabPage2.Controls.Add(this.panel2);
			this.tabPage2.Controls.Add(this.panel1);
			resources.ApplyResources(this.tabPage2, "tabPage2");
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.GotFocus += new System.EventHandler(this.tabPage2_GotFocus);
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.mainDataGridDetail);
			resources.ApplyResources(this.panel3, "panel3");
			this.panel3.Name = "panel3";
			// 
			// mainDataGridDetail
			// 
			this.mainDataGridDetail.BackgroundColor = System.Drawing.Color.FromArgb(128, 128, 128);
			this.mainDataGridDetail.ContextMenu = this.columsOrderMenu;
			resources.ApplyResources(this.mainDataGridDetail, "mainDataGridDetail");
			this.mainDataGridDetail.Name = "mainDataGridDetail";
			this.mainDataGridDetail.RowHeadersVisible = false;
			this.mainDataGridDetail.LostFocus += new System.EventHandler(this.mainDataGridDetail_LostFocus);
			this.mainDataGridDetail.CurrentCellChanged += new System.EventHandler(this.mainDataGridDetail_CurrentCellChanged);
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.button1);
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// button1
			// 
			resources.ApplyResources(this.button1, "button1");
			this.button1.Name = "button1";
			this.button1.Click += new System.EventHandler(this.button1_Click_1);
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
			this.selcurrency.SelectedValueChanged += new System.EventHandler(this.selcurrency_SelectedValueChanged);
			// 
			// AccountsDetailGridStyle
			// 
			this.AccountsDetailGridStyle.MappingName = "AccountsDetail";
			// 
			// AccountsGridStyle
			// 
			this.AccountsGridStyle.MappingName = "Accounts";
			// 
			// copyMenu
			// 
			this.copyMenu.MenuItems.Add(this.cutMenuItem);
			this.copyMenu.MenuItems.Add(this.copyMenuItem);
			this.copyMenu.MenuItems.Add(this.pasteMenuItem);
			this.copyMenu.MenuItems.Add(this.clearMenuItem);
			this.copyMenu.Popup += new System.EventHandler(this.copyMenu_Popup);
			// 
			// cutMenuItem
			// 
			resources.ApplyResources(this.cutMenuItem, "cutMenuItem");
			this.cutMenuItem.Click += new System.EventHandler(this.cutMenuItem_Click);
			// 
			// copyMenuItem
			// 
			resources.ApplyResources(this.copyMenuItem, "copyMenuItem");
			this.copyMenuItem.Click += new System.EventHandler(this.copyMenuItem_Click);
			// 
			// pasteMenuItem
			// 
			resources.ApplyResources(this.pasteMenuItem, "pasteMenuItem");
			this.pasteMenuItem.Click += new System.EventHandler(this.pasteMenuItem_Click);
			// 
			// clearMenuItem
			// 
			resources.ApplyResources(this.clearMenuItem, "clearMenuItem");
			this.clearMenuItem.Click += new System.EventHandler(this.clearMenuItem_Click);
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.tabControl1);
			this.Menu = this.mainMenu1;
			this.Name = "MainForm";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.mainDataGrid)).EndInit();
			this.panel5.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.mainDataGridDetail)).EndInit();
			this.panel2.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
