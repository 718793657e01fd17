/*
 * Shows the question that the caller puts into the public label and holds the expected answer in
 * answeris. The OK menu item compares the typed answer with it. A mismatch shows a message and
 * keeps the dialog open.
 */
using System;
using System.Windows.Forms;

namespace Homebuh
{
	/// <summary>
	/// Asks the reminder question; OK only when the answer matches the stored one.
	/// </summary>
	public class Remind : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		public System.Windows.Forms.Label question;
		private System.Windows.Forms.TextBox answer;
		/// <summary>
		/// Empty until the caller sets it before showing the form.
		/// </summary>
		public string answeris = "";

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Remind));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.label1 = new System.Windows.Forms.Label();
			this.question = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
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
			// question
			// 
			resources.ApplyResources(this.question, "question");
			this.question.Name = "question";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// answer
			// 
			resources.ApplyResources(this.answer, "answer");
			this.answer.Name = "answer";
			// 
			// Remind
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.answer);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.question);
			this.Controls.Add(this.label1);
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "Remind";
			this.ResumeLayout(false);
		}
		#endregion

		public Remind()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The comparison ignores case and surrounding spaces, so a stored "Rex" matches a typed "
		/// rex ".
		/// </summary>
		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			// The stored answer went through MainForm.fixStr, so the typed one does too.
			if (String.Compare(answer.Text.Replace("'", "\"").Trim(), answeris.Trim(), true) != 0)
			{
				// DialogResult is left unset here, so the form stays open for another try.
				answer.Focus();
				MessageBox.Show(Properties.Resources.AnswerError);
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
