/*
 * Read-only dialog that builds its version label from MainForm's VerM and VerB, for example "2.1
 * (340)", and its state label from isregged and EndDate. Its single menu item closes it with OK.
 */
using System;
using System.Windows.Forms;

namespace Homebuh
{
	/// <summary>
	/// Product, version and registration state.
	/// </summary>
	public class about : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label versionLabel;
		private System.Windows.Forms.Label stateLabel;

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(about));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.label1 = new System.Windows.Forms.Label();
			this.versionLabel = new System.Windows.Forms.Label();
			this.stateLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			// 
			// menuItem1
			// 
			resources.ApplyResources(this.menuItem1, "menuItem1");
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// versionLabel
			// 
			resources.ApplyResources(this.versionLabel, "versionLabel");
			this.versionLabel.Name = "versionLabel";
			// 
			// stateLabel
			// 
			resources.ApplyResources(this.stateLabel, "stateLabel");
			this.stateLabel.Name = "stateLabel";
			// 
			// about
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.stateLabel);
			this.Controls.Add(this.versionLabel);
			this.Controls.Add(this.label1);
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "about";
			this.ResumeLayout(false);
		}
		#endregion

		public about(MainForm aForm)
		{
			InitializeComponent();
			versionLabel.Text = aForm.VerM + " (" + aForm.VerB + ")";
			// Only an isregged value of 1 counts as registered. The valid-until line is added only
			// when EndDate is non-empty, so an empty EndDate shows just the Regged text.
			if (aForm.isregged == 1)
				stateLabel.Text = Properties.Resources.Regged + (aForm.EndDate != "" ? "\n" + Properties.Resources.ValidUntil + aForm.EndDate : "");
			else
				stateLabel.Text = Properties.Resources.Trial;
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}
	}
}
