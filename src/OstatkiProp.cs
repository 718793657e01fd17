/*
 * A dialog in which the caller reads the public pickers and combo boxes after it closes. The menu
 * items set DialogResult to OK or Cancel. The constructor selects the first choice in both lists
 * and sets the range from the smallest and largest mydate of the given table, using
 * mainForm.SelectSQL. The protected constructor lets a subclass take the range from another table.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Homebuh
{
	/// <summary>
	/// Settings of the balances report: the opening date, the last date, the grouping of the
	/// movements by day, month or year, and whose accounts are shown.
	/// </summary>
	public class OstatkiProp : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Public so the caller can read the chosen values after ShowDialog returns.
		/// </summary>
		public System.Windows.Forms.DateTimePicker dateFrom;
		private System.Windows.Forms.Label label2;
		public System.Windows.Forms.DateTimePicker dateTo;
		protected System.Windows.Forms.Label label3;
		public System.Windows.Forms.ComboBox group;
		protected System.Windows.Forms.Label label4;
		public System.Windows.Forms.ComboBox names;
		private MainForm mainForm;

		#region  Windows Form Designer generated code 

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// components is disposed only on an explicit dispose, not during finalization.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OstatkiProp));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.label1 = new System.Windows.Forms.Label();
			this.dateFrom = new System.Windows.Forms.DateTimePicker();
			this.label2 = new System.Windows.Forms.Label();
			this.dateTo = new System.Windows.Forms.DateTimePicker();
			this.label3 = new System.Windows.Forms.Label();
			this.group = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.names = new System.Windows.Forms.ComboBox();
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
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// dateFrom
			// 
			this.dateFrom.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			resources.ApplyResources(this.dateFrom, "dateFrom");
			this.dateFrom.Name = "dateFrom";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// dateTo
			// 
			this.dateTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			resources.ApplyResources(this.dateTo, "dateTo");
			this.dateTo.Name = "dateTo";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// group
			// 
			this.group.Items.Add(resources.GetString("group.Items"));
			this.group.Items.Add(resources.GetString("group.Items1"));
			this.group.Items.Add(resources.GetString("group.Items2"));
			resources.ApplyResources(this.group, "group");
			this.group.Name = "group";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// names
			// 
			this.names.Items.Add(resources.GetString("names.Items"));
			this.names.Items.Add(resources.GetString("names.Items1"));
			resources.ApplyResources(this.names, "names");
			this.names.Name = "names";
			// 
			// OstatkiProp
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.names);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.group);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.dateTo);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.dateFrom);
			this.Controls.Add(this.label1);
			this.Menu = this.mainMenu1;
			this.Name = "OstatkiProp";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Created once by Reports and shown again each time, so the choices stay between shows.
		/// The range starts as the first and last day with account movements.
		/// </summary>
		public OstatkiProp(MainForm aForm) : this(aForm,"accountsdetail")
		{
		}

		/// <summary>
		/// table is the table whose first and last MyDate give the starting range.
		/// </summary>
		protected OstatkiProp(MainForm aForm, string table)
		{
			mainForm = aForm;
			InitializeComponent();
			// With index 0 preset, the caller always finds a valid selection, even when the user
			// changes nothing.
			group.SelectedIndex = 0;
			names.SelectedIndex = 0;
			// SelectSQL gives "0" when the table is still empty; the pickers then keep today.
			object d = mainForm.SelectSQL("select min(mydate) from "+table);
			if (d.ToString()!="0")
			{
				dateFrom.Value = Convert.ToDateTime(d);
				// The max query runs only in this branch, so both pickers are set together or both
				// keep today.
				dateTo.Value = Convert.ToDateTime(mainForm.SelectSQL("select max(mydate) from "+table));
			}
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult closes the modal form and becomes ShowDialog's return value.
			this.DialogResult = DialogResult.OK;
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
	}
}
