/*
 * Dialog that stores the trimmed, upper-cased key in HBUH_Info and calls MainForm.CheckReg. It
 * then reads MainForm.isregged: a value of 1 shows the end date and closes with OK, and anything
 * else shows the trial text and keeps the dialog open. The second menu item cancels.
 */
using System;
using System.Windows.Forms;

namespace Homebuh
{
	/// <summary>
	/// Takes a registration key, stores it where CheckReg reads it and reports the result.
	/// </summary>
	public class regForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox keyTextBox;
		private System.Windows.Forms.Label stateLabel;
		private MainForm mainForm;

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(regForm));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.label1 = new System.Windows.Forms.Label();
			this.keyTextBox = new System.Windows.Forms.TextBox();
			this.stateLabel = new System.Windows.Forms.Label();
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
			// keyTextBox
			// 
			this.keyTextBox.MaxLength = 10;
			resources.ApplyResources(this.keyTextBox, "keyTextBox");
			this.keyTextBox.Name = "keyTextBox";
			// 
			// stateLabel
			// 
			resources.ApplyResources(this.stateLabel, "stateLabel");
			this.stateLabel.Name = "stateLabel";
			// 
			// regForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.stateLabel);
			this.Controls.Add(this.keyTextBox);
			this.Controls.Add(this.label1);
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "regForm";
			this.ResumeLayout(false);
		}
		#endregion

		public regForm(MainForm aForm)
		{
			mainForm = aForm;
			InitializeComponent();
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			// The key must be written before CheckReg, which reads it. The text box's MaxLength
			// limits it to 10 characters, and the stored value remains even when the check fails.
			Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\SolmeRio").SetValue("HBUH_Info", keyTextBox.Text.Trim().ToUpperInvariant());
			mainForm.CheckReg();
			if (mainForm.isregged == 1)
			{
				stateLabel.Text = Properties.Resources.Regged + "\n" + Properties.Resources.ValidUntil + mainForm.EndDate;
				this.DialogResult = DialogResult.OK;
			}
			else
				stateLabel.Text = Properties.Resources.Trial;
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
	}
}
