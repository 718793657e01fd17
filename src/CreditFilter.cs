using System;
using System.Windows.Forms;
using Homebuh.Properties;

namespace Homebuh
{
	/// <summary>
	/// Filter of the debts ("Debtors") or credits ("Creditors"): the dates and the account of
	/// AccFilter, plus the person and the status (open or closed).
	/// </summary>
	public class CreditFilter : AccFilter
	{
		public System.Windows.Forms.CheckBox credCheckBox;
		public System.Windows.Forms.ComboBox credListComboBox;
		public System.Windows.Forms.CheckBox statCheckBox;
		public System.Windows.Forms.ComboBox statListComboBox;
		private string type;

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreditFilter));
			this.credCheckBox = new System.Windows.Forms.CheckBox();
			this.credListComboBox = new System.Windows.Forms.ComboBox();
			this.statCheckBox = new System.Windows.Forms.CheckBox();
			this.statListComboBox = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// credCheckBox
			// 
			resources.ApplyResources(this.credCheckBox, "credCheckBox");
			this.credCheckBox.Name = "credCheckBox";
			this.credCheckBox.CheckStateChanged += new System.EventHandler(this.credCheckBox_CheckStateChanged);
			// 
			// credListComboBox
			// 
			this.credListComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.credListComboBox.Enabled = false;
			resources.ApplyResources(this.credListComboBox, "credListComboBox");
			this.credListComboBox.Name = "credListComboBox";
			// 
			// statCheckBox
			// 
			resources.ApplyResources(this.statCheckBox, "statCheckBox");
			this.statCheckBox.Name = "statCheckBox";
			this.statCheckBox.CheckStateChanged += new System.EventHandler(this.statCheckBox_CheckStateChanged);
			// 
			// statListComboBox
			// 
			this.statListComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.statListComboBox.Enabled = false;
			resources.ApplyResources(this.statListComboBox, "statListComboBox");
			this.statListComboBox.Name = "statListComboBox";
			// 
			// CreditFilter
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.statListComboBox);
			this.Controls.Add(this.statCheckBox);
			this.Controls.Add(this.credListComboBox);
			this.Controls.Add(this.credCheckBox);
			this.Name = "CreditFilter";
			this.ResumeLayout(false);
		}
		#endregion

		public CreditFilter(MainForm aForm, string aType) : base(aForm)
		{
			type = aType;
			InitializeComponent();
			// Index 0 keeps the open debts, index 1 the closed ones (Credits.menuItem1_Click).
			statListComboBox.Items.Add(Resources.DebtNo);
			statListComboBox.Items.Add(Resources.DebtYes);
			statListComboBox.SelectedIndex = 0;
		}

		/// <summary>
		/// The persons of the current user are read anew on every show, like the accounts: one may
		/// have been added from the debt dialog meanwhile.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (Visible)
				reloadList(credListComboBox, "select FIO,Cikl from " + type + "List where Name=@name order by fio", "FIO");
		}

		private void credCheckBox_CheckStateChanged(object sender, System.EventArgs e)
		{
			credListComboBox.Enabled = credCheckBox.Checked;
		}

		private void statCheckBox_CheckStateChanged(object sender, System.EventArgs e)
		{
			statListComboBox.Enabled = statCheckBox.Checked;
		}
	}
}
