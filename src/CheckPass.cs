/*
 * A dialog that compares the typed password with pass, which the caller fills in along with the
 * name label before showing it. OK closes with DialogResult.OK only on a match. Cancel closes
 * without checking.
 */
using System;
using System.Windows.Forms;

namespace Homebuh
{
	/// <summary>
	/// Asks for the password of a user before that user's data is cleared.
	/// </summary>
	public class CheckPass : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.Label label1;
		public System.Windows.Forms.Label name;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox password;
		public string pass = "";
		public System.Data.DataRow row;

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CheckPass));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.label1 = new System.Windows.Forms.Label();
			this.name = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.password = new System.Windows.Forms.TextBox();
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
			// name
			// 
			resources.ApplyResources(this.name, "name");
			this.name.Name = "name";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// password
			// 
			this.password.PasswordChar = '*';
			resources.ApplyResources(this.password, "password");
			this.password.Name = "password";
			// 
			// CheckPass
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.password);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.name);
			this.Controls.Add(this.label1);
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "CheckPass";
			this.ResumeLayout(false);
		}
		#endregion

		public CheckPass()
		{
			InitializeComponent();
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			// Passwords are stored through MainForm.fixStr, so the typed one goes through it too.
			if (password.Text.Replace("'", "\"") != pass)
			{
				// On a mismatch, focus returns to the box with the typed text kept, and the dialog
				// stays open.
				password.Focus();
				MessageBox.Show(Properties.Resources.PassIncorrect);
				return;
			}
			// Setting DialogResult closes the modal dialog and reports success to the caller.
			this.DialogResult = DialogResult.OK;
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
	}
}
