/*
 * Gathers a user's name, password and reminder question and answer for the caller. Typing in
 * either password box runs one handler that opens the reminder fields only while the first
 * password box is not empty. OK closes the dialog only with a name that is not blank and two equal
 * passwords.
 */
using System;
using System.Windows.Forms;

namespace Homebuh
{
	/// <summary>
	/// A user's name, password and password reminder; the caller writes them.
	/// </summary>
	public class AddUser : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		public System.Windows.Forms.TextBox username;
		public System.Windows.Forms.TextBox password;
		public System.Windows.Forms.TextBox passwordAgain;
		public System.Windows.Forms.TextBox question;
		public System.Windows.Forms.TextBox answer;
		private MainForm mainForm;

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddUser));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.label1 = new System.Windows.Forms.Label();
			this.username = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.password = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.passwordAgain = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.question = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.answer = new System.Windows.Forms.TextBox();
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
			// username
			// 
			resources.ApplyResources(this.username, "username");
			this.username.Name = "username";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// password
			// 
			resources.ApplyResources(this.password, "password");
			this.password.Name = "password";
			this.password.PasswordChar = '*';
			this.password.TextChanged += new System.EventHandler(this.passwordAgain_TextChanged);
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// passwordAgain
			// 
			resources.ApplyResources(this.passwordAgain, "passwordAgain");
			this.passwordAgain.Name = "passwordAgain";
			this.passwordAgain.PasswordChar = '*';
			this.passwordAgain.TextChanged += new System.EventHandler(this.passwordAgain_TextChanged);
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// question
			// 
			resources.ApplyResources(this.question, "question");
			this.question.Name = "question";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// answer
			// 
			resources.ApplyResources(this.answer, "answer");
			this.answer.Name = "answer";
			// 
			// AddUser
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.answer);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.question);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.passwordAgain);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.password);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.username);
			this.Controls.Add(this.label1);
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "AddUser";
			this.ResumeLayout(false);
		}
		#endregion

		public AddUser(MainForm aForm)
		{
			mainForm = aForm;
			InitializeComponent();
			username.ContextMenu = mainForm.copyMenu;
			// Runs the handler once so that the reminder fields start disabled for the empty
			// password.
			passwordAgain_TextChanged(null, EventArgs.Empty);
		}

		/// <summary>
		/// The reminder serves the password alone, so it is open only while a password is set.
		/// </summary>
		public void passwordAgain_TextChanged(object sender, System.EventArgs e)
		{
			// Only the first password box decides, although both boxes' TextChanged events call
			// this handler.
			question.Enabled = password.Text != "";
			answer.Enabled = question.Enabled;
			label4.Enabled = question.Enabled;
			label5.Enabled = question.Enabled;
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			// The trim only rejects a name made of spaces; the text itself is left untrimmed for
			// the caller.
			if (username.Text.Trim() == "")
			{
				username.Focus();
				MessageBox.Show(Properties.Resources.NotNullValue);
				return;
			}
			// Two empty boxes are equal and pass, so a user can be saved with no password.
			if (password.Text != passwordAgain.Text)
			{
				passwordAgain.Focus();
				MessageBox.Show(Properties.Resources.PassDifferent);
				return;
			}
			this.DialogResult = DialogResult.OK;
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
	}
}
