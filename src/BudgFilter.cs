/*
 * Runs a modal year-and-month picker for budget data, with twelve month buttons, two year arrows,
 * a current-date button and OK/Cancel menu items. The public fields fltYear and fltMonth hold the
 * choice, and every click handler changes them and then calls refreshBnts. refreshBnts redraws the
 * year label and the selected month. It also queries the owning MainForm once per month and
 * colours each button by whether that month already has rows. The year arrows parse fltYear as an
 * integer, so it must hold a number before they are used.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Homebuh
{
	public class BudgFilter : System.Windows.Forms.Form
	{
		///<summary>
		/// Выбранный год
		///</summary>
		public string fltYear = "";
		///<summary>
		/// Выбранный месяц
		///</summary>
		public string fltMonth = "";

		private System.ComponentModel.IContainer components;

		private MainForm mainForm;
		/// <summary>
		/// Appended directly to "budget" to form the table name that refreshBnts counts rows in.
		/// </summary>
		private string type;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private GradientFilledButton m_feb;
		private GradientFilledButton m_mar;
		private GradientFilledButton year_left;
		private GradientFilledButton year_right;
		private System.Windows.Forms.Label m_year;
		private GradientFilledButton m_apr;
		private GradientFilledButton m_jul;
		private GradientFilledButton m_oct;
		private GradientFilledButton m_today;
		private GradientFilledButton m_jun;
		private GradientFilledButton m_may;
		private GradientFilledButton m_sep;
		private GradientFilledButton m_avg;
		private GradientFilledButton m_dec;
		private GradientFilledButton m_nov;
		private GradientFilledButton m_jan;
		/// <summary>
		/// Control colour darkened by 30 on each channel and clamped at zero, so R=240 becomes 210
		/// and R=20 becomes 0. It is the end colour of months that have no rows.
		/// </summary>
		Color Color1 = System.Drawing.Color.FromArgb(((System.Drawing.SystemColors.Control.R - 30)<0 ? 0:(System.Drawing.SystemColors.Control.R - 30)),((System.Drawing.SystemColors.Control.G - 30)<0 ? 0:(System.Drawing.SystemColors.Control.G - 30)),((System.Drawing.SystemColors.Control.B - 30)<0 ? 0:(System.Drawing.SystemColors.Control.B - 30)));
		/// <summary>
		/// Highlight colour darkened the same way; it marks months where the count query returns
		/// more than zero.
		/// </summary>
		Color Color2 = System.Drawing.Color.FromArgb(((System.Drawing.SystemColors.Highlight.R - 30)<0 ? 0:(System.Drawing.SystemColors.Highlight.R - 30)),((System.Drawing.SystemColors.Highlight.G - 30)<0 ? 0:(System.Drawing.SystemColors.Highlight.G - 30)),((System.Drawing.SystemColors.Highlight.B - 30)<0 ? 0:(System.Drawing.SystemColors.Highlight.B - 30)));

		public BudgFilter(MainForm aForm,string aType)
		{
			mainForm=aForm;
			type=aType;
			InitializeComponent();

			// Only the label gets the current year here; fltYear and fltMonth stay empty until set
			// from outside or by a click.
			m_year.Text = DateTime.Now.Year.ToString();

			// Setting start and end to the same colour gives the arrow and current-date buttons a
			// flat fill with no gradient.
			year_left.StartColor = System.Drawing.SystemColors.Window;
			year_left.EndColor = System.Drawing.SystemColors.Window;

			year_right.StartColor = System.Drawing.SystemColors.Window;
			year_right.EndColor = System.Drawing.SystemColors.Window;

			m_today.StartColor = System.Drawing.SystemColors.Window;
			m_today.EndColor = System.Drawing.SystemColors.Window;
		
			// Only the month buttons get a vertical gradient; refreshBnts later picks their end
			// colour, so the gradient shows data presence.
			m_apr.FillDirection = Homebuh.GradientFill.FillDirection.TopToBottom;
			m_avg.FillDirection = Homebuh.GradientFill.FillDirection.TopToBottom;
			m_dec.FillDirection = Homebuh.GradientFill.FillDirection.TopToBottom;
			m_feb.FillDirection = Homebuh.GradientFill.FillDirection.TopToBottom;
			m_jul.FillDirection = Homebuh.GradientFill.FillDirection.TopToBottom;
			m_jun.FillDirection = Homebuh.GradientFill.FillDirection.TopToBottom;
			m_mar.FillDirection = Homebuh.GradientFill.FillDirection.TopToBottom;
			m_may.FillDirection = Homebuh.GradientFill.FillDirection.TopToBottom;
			m_nov.FillDirection = Homebuh.GradientFill.FillDirection.TopToBottom;
			m_oct.FillDirection = Homebuh.GradientFill.FillDirection.TopToBottom;
			m_sep.FillDirection = Homebuh.GradientFill.FillDirection.TopToBottom;
			m_jan.FillDirection = Homebuh.GradientFill.FillDirection.TopToBottom;
		}

		///<summary>
		/// Перерисовка кнопок
		///</summary>
		public void refreshBnts()
		{
			// Selection is a string comparison with the month numbers "1" to "12", so a padded
			// value such as "04" selects no button.
			m_year.Text=fltYear;
			m_apr.Selected=fltMonth=="4";
			m_avg.Selected=fltMonth=="8";
			m_dec.Selected=fltMonth=="12";
			m_feb.Selected=fltMonth=="2";
			m_jul.Selected=fltMonth=="7";
			m_jun.Selected=fltMonth=="6";
			m_mar.Selected=fltMonth=="3";
			m_may.Selected=fltMonth=="5";
			m_nov.Selected=fltMonth=="11";
			m_oct.Selected=fltMonth=="10";
			m_sep.Selected=fltMonth=="9";
			m_jan.Selected=fltMonth=="1";
	
			// Each month button gets its own count query, so one refresh sends twelve queries. The
			// month comes from the button's Tag and the other filters come from MainForm's current
			// user and selected currency. For m_apr the query ends in " and myMonth=4", and a
			// count of 1 or more turns the button Color2.
			m_apr.EndColor = Convert.ToInt32(mainForm.SelectSQL("select count(*) from budget"+type +
				" where name="+mainForm.currentUser+
				" and NumCurrency="+mainForm.selectedCurrency+
				" and myYear="+fltYear+
				" and myMonth="+m_apr.Tag.ToString()))>0 ? Color2 : Color1;

			m_avg.EndColor = Convert.ToInt32(mainForm.SelectSQL("select count(*) from budget"+type +
				" where name="+mainForm.currentUser+
				" and NumCurrency="+mainForm.selectedCurrency+
				" and myYear="+fltYear+
				" and myMonth="+m_avg.Tag.ToString()))>0 ? Color2 : Color1;

			m_dec.EndColor = Convert.ToInt32(mainForm.SelectSQL("select count(*) from budget"+type +
				" where name="+mainForm.currentUser+
				" and NumCurrency="+mainForm.selectedCurrency+
				" and myYear="+fltYear+
				" and myMonth="+m_dec.Tag.ToString()))>0 ? Color2 : Color1;

			m_feb.EndColor = Convert.ToInt32(mainForm.SelectSQL("select count(*) from budget"+type +
				" where name="+mainForm.currentUser+
				" and NumCurrency="+mainForm.selectedCurrency+
				" and myYear="+fltYear+
				" and myMonth="+m_feb.Tag.ToString()))>0 ? Color2 : Color1;
			
			m_jan.EndColor = Convert.ToInt32(mainForm.SelectSQL("select count(*) from budget"+type +
				" where name="+mainForm.currentUser+
				" and NumCurrency="+mainForm.selectedCurrency+
				" and myYear="+fltYear+
				" and myMonth="+m_jan.Tag.ToString()))>0 ? Color2 : Color1;

			m_jul.EndColor = Convert.ToInt32(mainForm.SelectSQL("select count(*) from budget"+type +
				" where name="+mainForm.currentUser+
				" and NumCurrency="+mainForm.selectedCurrency+
				" and myYear="+fltYear+
				" and myMonth="+m_jul.Tag.ToString()))>0 ? Color2 : Color1;

			m_jun.EndColor = Convert.ToInt32(mainForm.SelectSQL("select count(*) from budget"+type +
				" where name="+mainForm.currentUser+
				" and NumCurrency="+mainForm.selectedCurrency+
				" and myYear="+fltYear+
				" and myMonth="+m_jun.Tag.ToString()))>0 ? Color2 : Color1;

			m_mar.EndColor = Convert.ToInt32(mainForm.SelectSQL("select count(*) from budget"+type +
				" where name="+mainForm.currentUser+
				" and NumCurrency="+mainForm.selectedCurrency+
				" and myYear="+fltYear+
				" and myMonth="+m_mar.Tag.ToString()))>0 ? Color2 : Color1;

			m_may.EndColor = Convert.ToInt32(mainForm.SelectSQL("select count(*) from budget"+type +
				" where name="+mainForm.currentUser+
				" and NumCurrency="+mainForm.selectedCurrency+
				" and myYear="+fltYear+
				" and myMonth="+m_may.Tag.ToString()))>0 ? Color2 : Color1;

			m_nov.EndColor = Convert.ToInt32(mainForm.SelectSQL("select count(*) from budget"+type +
				" where name="+mainForm.currentUser+
				" and NumCurrency="+mainForm.selectedCurrency+
				" and myYear="+fltYear+
				" and myMonth="+m_nov.Tag.ToString()))>0 ? Color2 : Color1;

			m_oct.EndColor = Convert.ToInt32(mainForm.SelectSQL("select count(*) from budget"+type +
				" where name="+mainForm.currentUser+
				" and NumCurrency="+mainForm.selectedCurrency+
				" and myYear="+fltYear+
				" and myMonth="+m_oct.Tag.ToString()))>0 ? Color2 : Color1;

			m_sep.EndColor = Convert.ToInt32(mainForm.SelectSQL("select count(*) from budget"+type +
				" where name="+mainForm.currentUser+
				" and NumCurrency="+mainForm.selectedCurrency+
				" and myYear="+fltYear+
				" and myMonth="+m_sep.Tag.ToString()))>0 ? Color2 : Color1;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed components are released when called from Dispose(); the base class
			// handles the rest in both cases.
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BudgFilter));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.m_year = new System.Windows.Forms.Label();
			this.m_dec = new Homebuh.GradientFilledButton();
			this.m_nov = new Homebuh.GradientFilledButton();
			this.m_sep = new Homebuh.GradientFilledButton();
			this.m_avg = new Homebuh.GradientFilledButton();
			this.m_jun = new Homebuh.GradientFilledButton();
			this.m_may = new Homebuh.GradientFilledButton();
			this.m_today = new Homebuh.GradientFilledButton();
			this.m_oct = new Homebuh.GradientFilledButton();
			this.m_jul = new Homebuh.GradientFilledButton();
			this.m_apr = new Homebuh.GradientFilledButton();
			this.year_right = new Homebuh.GradientFilledButton();
			this.year_left = new Homebuh.GradientFilledButton();
			this.m_mar = new Homebuh.GradientFilledButton();
			this.m_feb = new Homebuh.GradientFilledButton();
			this.m_jan = new Homebuh.GradientFilledButton();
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
			// m_year
			// 
			resources.ApplyResources(this.m_year, "m_year");
			this.m_year.Name = "m_year";
			// 
			// m_dec
			// 
			resources.ApplyResources(this.m_dec, "m_dec");
			this.m_dec.Name = "m_dec";
			this.m_dec.Tag = "12";
			this.m_dec.Click += new System.EventHandler(this.m_jan_Click);
			// 
			// m_nov
			// 
			resources.ApplyResources(this.m_nov, "m_nov");
			this.m_nov.Name = "m_nov";
			this.m_nov.Tag = "11";
			this.m_nov.Click += new System.EventHandler(this.m_jan_Click);
			// 
			// m_sep
			// 
			resources.ApplyResources(this.m_sep, "m_sep");
			this.m_sep.Name = "m_sep";
			this.m_sep.Tag = "9";
			this.m_sep.Click += new System.EventHandler(this.m_jan_Click);
			// 
			// m_avg
			// 
			resources.ApplyResources(this.m_avg, "m_avg");
			this.m_avg.Name = "m_avg";
			this.m_avg.Tag = "8";
			this.m_avg.Click += new System.EventHandler(this.m_jan_Click);
			// 
			// m_jun
			// 
			resources.ApplyResources(this.m_jun, "m_jun");
			this.m_jun.Name = "m_jun";
			this.m_jun.Tag = "6";
			this.m_jun.Click += new System.EventHandler(this.m_jan_Click);
			// 
			// m_may
			// 
			resources.ApplyResources(this.m_may, "m_may");
			this.m_may.Name = "m_may";
			this.m_may.Tag = "5";
			this.m_may.Click += new System.EventHandler(this.m_jan_Click);
			// 
			// m_today
			// 
			resources.ApplyResources(this.m_today, "m_today");
			this.m_today.Name = "m_today";
			this.m_today.Click += new System.EventHandler(this.m_today_Click);
			// 
			// m_oct
			// 
			resources.ApplyResources(this.m_oct, "m_oct");
			this.m_oct.Name = "m_oct";
			this.m_oct.Tag = "10";
			this.m_oct.Click += new System.EventHandler(this.m_jan_Click);
			// 
			// m_jul
			// 
			resources.ApplyResources(this.m_jul, "m_jul");
			this.m_jul.Name = "m_jul";
			this.m_jul.Tag = "7";
			this.m_jul.Click += new System.EventHandler(this.m_jan_Click);
			// 
			// m_apr
			// 
			resources.ApplyResources(this.m_apr, "m_apr");
			this.m_apr.Name = "m_apr";
			this.m_apr.Tag = "4";
			this.m_apr.Click += new System.EventHandler(this.m_jan_Click);
			// 
			// year_right
			// 
			resources.ApplyResources(this.year_right, "year_right");
			this.year_right.Name = "year_right";
			this.year_right.Click += new System.EventHandler(this.year_right_Click);
			// 
			// year_left
			// 
			resources.ApplyResources(this.year_left, "year_left");
			this.year_left.Name = "year_left";
			this.year_left.Click += new System.EventHandler(this.year_left_Click);
			// 
			// m_mar
			// 
			resources.ApplyResources(this.m_mar, "m_mar");
			this.m_mar.Name = "m_mar";
			this.m_mar.Tag = "3";
			this.m_mar.Click += new System.EventHandler(this.m_jan_Click);
			// 
			// m_feb
			// 
			resources.ApplyResources(this.m_feb, "m_feb");
			this.m_feb.Name = "m_feb";
			this.m_feb.Tag = "2";
			this.m_feb.Click += new System.EventHandler(this.m_jan_Click);
			// 
			// m_jan
			// 
			resources.ApplyResources(this.m_jan, "m_jan");
			this.m_jan.Name = "m_jan";
			this.m_jan.Tag = "1";
			this.m_jan.Click += new System.EventHandler(this.m_jan_Click);
			// 
			// BudgFilter
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.m_dec);
			this.Controls.Add(this.m_nov);
			this.Controls.Add(this.m_sep);
			this.Controls.Add(this.m_avg);
			this.Controls.Add(this.m_jun);
			this.Controls.Add(this.m_may);
			this.Controls.Add(this.m_today);
			this.Controls.Add(this.m_oct);
			this.Controls.Add(this.m_jul);
			this.Controls.Add(this.m_apr);
			this.Controls.Add(this.m_year);
			this.Controls.Add(this.year_right);
			this.Controls.Add(this.year_left);
			this.Controls.Add(this.m_mar);
			this.Controls.Add(this.m_feb);
			this.Controls.Add(this.m_jan);
			this.Menu = this.mainMenu1;
			this.Name = "BudgFilter";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Setting DialogResult ends a ShowDialog call with OK, after which the caller can read
		/// fltYear and fltMonth.
		/// </summary>
		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			this.DialogResult=DialogResult.OK;
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			// Cancel ends the dialog the same way, but fltYear and fltMonth keep whatever the
			// clicks left in them.
			this.DialogResult=DialogResult.Cancel;		
		}

		private void m_jan_Click(object sender, System.EventArgs e)
		{

			// One handler serves all twelve month buttons; the Tag strings set in
			// InitializeComponent carry the month number.
			fltMonth=((GradientFilledButton)sender).Tag.ToString();

			refreshBnts();
		}

		private void year_left_Click(object sender, System.EventArgs e)
		{
			// The year stops at 2000 going down; the check compares strings, so it only matches
			// the exact text "2000".
			if(fltYear=="2000")	return;

			fltYear = Convert.ToString(Convert.ToInt32(fltYear)-1);
			refreshBnts();
		}

		private void year_right_Click(object sender, System.EventArgs e)
		{
			// Upper bound for the right arrow, matched on the exact text "2100" as with the lower
			// bound.
			if(fltYear=="2100")	return;

			fltYear = Convert.ToString(Convert.ToInt32(fltYear)+1);
			refreshBnts();
		}

		private void m_today_Click(object sender, System.EventArgs e)
		{
			// Both fields come from the clock; Month.ToString has no leading zero, so it matches
			// the button Tags, for example 3 gives "3".
			DateTime CurD=DateTime.Now;
			fltYear=CurD.Year.ToString();
			fltMonth=CurD.Month.ToString();
			refreshBnts();
		}

	}
}
