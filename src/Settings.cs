/*
 * Dialog that shows three flags held on MainForm as check boxes. The first menu item copies the
 * boxes back into MainForm, writes them under its registry key as Top100, LastMonth and CurDescr,
 * and closes with OK. The second menu item closes with Cancel and leaves MainForm unchanged.
 */
using System;
using System.Windows.Forms;

namespace Homebuh
{
	/// <summary>
	/// The options kept in the registry: top 100 rows, only the last month, currency names in sums.
	/// </summary>
	public class Settings : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.CheckBox top100CheckBox;
		private System.Windows.Forms.CheckBox lastMonthCheckBox;
		private System.Windows.Forms.CheckBox curDescrCheckBox;
		private MainForm mainForm;

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Settings));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.top100CheckBox = new System.Windows.Forms.CheckBox();
			this.lastMonthCheckBox = new System.Windows.Forms.CheckBox();
			this.curDescrCheckBox = new System.Windows.Forms.CheckBox();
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
			// top100CheckBox
			// 
			resources.ApplyResources(this.top100CheckBox, "top100CheckBox");
			this.top100CheckBox.Name = "top100CheckBox";
			// 
			// lastMonthCheckBox
			// 
			resources.ApplyResources(this.lastMonthCheckBox, "lastMonthCheckBox");
			this.lastMonthCheckBox.Name = "lastMonthCheckBox";
			// 
			// curDescrCheckBox
			// 
			resources.ApplyResources(this.curDescrCheckBox, "curDescrCheckBox");
			this.curDescrCheckBox.Name = "curDescrCheckBox";
			// 
			// Settings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.curDescrCheckBox);
			this.Controls.Add(this.lastMonthCheckBox);
			this.Controls.Add(this.top100CheckBox);
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "Settings";
			this.ResumeLayout(false);
		}
		#endregion

		public Settings(MainForm aForm)
		{
			mainForm = aForm;
			InitializeComponent();
			// The boxes can only be filled after InitializeComponent has created them, so these
			// lines must stay below that call.
			top100CheckBox.Checked = mainForm.top100;
			lastMonthCheckBox.Checked = mainForm.lastmonth;
			curDescrCheckBox.Checked = mainForm.curdescr;
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			mainForm.top100 = top100CheckBox.Checked;
			mainForm.lastmonth = lastMonthCheckBox.Checked;
			mainForm.curdescr = curDescrCheckBox.Checked;
			// The registry values are written from the MainForm fields set just above, so after OK
			// the registry and MainForm hold the same three values.
			mainForm.mainRegKey.SetValue("Top100", mainForm.top100);
			mainForm.mainRegKey.SetValue("LastMonth", mainForm.lastmonth);
			mainForm.mainRegKey.SetValue("CurDescr", mainForm.curdescr);
			this.DialogResult = DialogResult.OK;
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
	}
}
