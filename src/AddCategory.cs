using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlServerCe;

namespace Homebuh
{
	/// <summary>
	/// Enters one name of a reference list (category, subcategory, unit, debtor, creditor) for
	/// the current user or for all users. The caller sets the texts and the value before each
	/// ShowDialog and writes the result itself.
	/// </summary>
	public class AddCategory : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		public System.Windows.Forms.Label descLabel;
		public System.Windows.Forms.TextBox valueTextBox;
		public System.Windows.Forms.RadioButton currRadioButton;
		public System.Windows.Forms.RadioButton allRadioButton;
		private MainForm mainForm;
		// table, fname and flt scope the duplicate test: "select count(*) from table where flt and fname=value"
		public string table;
		public string fname;
		public string flt;
		private string oldValue;

		public AddCategory(MainForm aForm)
		{
			mainForm = aForm;
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddCategory));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.descLabel = new System.Windows.Forms.Label();
			this.valueTextBox = new System.Windows.Forms.TextBox();
			this.currRadioButton = new System.Windows.Forms.RadioButton();
			this.allRadioButton = new System.Windows.Forms.RadioButton();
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
			// descLabel
			// 
			resources.ApplyResources(this.descLabel, "descLabel");
			this.descLabel.Name = "descLabel";
			// 
			// valueTextBox
			// 
			resources.ApplyResources(this.valueTextBox, "valueTextBox");
			this.valueTextBox.Name = "valueTextBox";
			// 
			// currRadioButton
			// 
			this.currRadioButton.Checked = true;
			resources.ApplyResources(this.currRadioButton, "currRadioButton");
			this.currRadioButton.Name = "currRadioButton";
			this.currRadioButton.Click += new System.EventHandler(this.currRadioButton_Click);
			// 
			// allRadioButton
			// 
			resources.ApplyResources(this.allRadioButton, "allRadioButton");
			this.allRadioButton.Name = "allRadioButton";
			this.allRadioButton.Click += new System.EventHandler(this.allRadioButton_Click);
			// 
			// AddCategory
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.allRadioButton);
			this.Controls.Add(this.currRadioButton);
			this.Controls.Add(this.valueTextBox);
			this.Controls.Add(this.descLabel);
			this.Menu = this.mainMenu1;
			this.Name = "AddCategory";
			this.VisibleChanged += new System.EventHandler(this.AddCategory_VisibleChanged);
			this.ResumeLayout(false);
		}

		private void AddCategory_VisibleChanged(object sender, System.EventArgs e)
		{
			// The one instance is shown again and again: every show starts with the current user
			// and remembers the value the caller gave, so an unchanged rename is not a duplicate.
			if (!Visible)
				return;
			oldValue = valueTextBox.Text;
			currRadioButton_Click(null, EventArgs.Empty);
			valueTextBox.Focus();
		}

		private void currRadioButton_Click(object sender, System.EventArgs e)
		{
			currRadioButton.Checked = true;
			allRadioButton.Checked = false;
		}

		private void allRadioButton_Click(object sender, System.EventArgs e)
		{
			allRadioButton.Checked = true;
			currRadioButton.Checked = false;
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			if (valueTextBox.Text.Trim() == "")
			{
				valueTextBox.Focus();
				MessageBox.Show(Homebuh.Properties.Resources.NotNullValue);
				return;
			}
			if (valueTextBox.Text != oldValue)
			{
				SqlCeCommand cmd = mainForm.cn.CreateCommand();
				cmd.CommandText = "select count(*) from " + table + " where" + flt + " and " + fname + "=@value";
				cmd.Parameters.AddWithValue("@value", mainForm.fixStr(valueTextBox.Text));
				int count = Convert.ToInt32(cmd.ExecuteScalar());
				cmd.Dispose();
				if (count > 0)
				{
					valueTextBox.Focus();
					MessageBox.Show(Homebuh.Properties.Resources.DublicatedData);
					return;
				}
			}
			// The callers add or rename for every user whose cust is set.
			foreach (DataRow dr in mainForm.ds_users.Tables[0].Rows)
				dr["cust"] = allRadioButton.Checked;
			this.DialogResult = DialogResult.OK;
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
	}
}
