using System;
using System.Windows.Forms;

namespace Homebuh
{
	/// <summary>
	/// Filter of the transfers: the date filter with its account as the source account, plus the
	/// destination account.
	/// </summary>
	public class TransferFilter : AccFilter
	{
		public System.Windows.Forms.CheckBox accInCheckBox;
		public System.Windows.Forms.ComboBox accInListComboBox;

		public System.Windows.Forms.CheckBox accOutCheckBox
		{
			get { return accCheckBox; }
		}

		public System.Windows.Forms.ComboBox accOutListComboBox
		{
			get { return accListComboBox; }
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TransferFilter));
			this.accInCheckBox = new System.Windows.Forms.CheckBox();
			this.accInListComboBox = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// accCheckBox
			// 
			resources.ApplyResources(this.accCheckBox, "accCheckBox");
			// 
			// accInCheckBox
			// 
			resources.ApplyResources(this.accInCheckBox, "accInCheckBox");
			this.accInCheckBox.Name = "accInCheckBox";
			this.accInCheckBox.CheckedChanged += new System.EventHandler(this.accInCheckBox_CheckedChanged);
			// 
			// accInListComboBox
			// 
			this.accInListComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.accInListComboBox.Enabled = false;
			resources.ApplyResources(this.accInListComboBox, "accInListComboBox");
			this.accInListComboBox.Name = "accInListComboBox";
			// 
			// TransferFilter
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.accInListComboBox);
			this.Controls.Add(this.accInCheckBox);
			this.Name = "TransferFilter";
			this.ResumeLayout(false);
		}

		public TransferFilter(MainForm aForm) : base(aForm)
		{
			InitializeComponent();
		}

		/// <summary>
		/// The destination accounts are read anew on every show, as the base does for the source.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (Visible)
				reloadList(accInListComboBox, "select Account,Cikl from Accounts where Name=@name order by account", "Account");
		}

		/// <summary>
		/// The transfer list reads the chosen accounts without a check, so OK needs one for each
		/// checked account box.
		/// </summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			if (DialogResult == DialogResult.OK &&
				((accOutCheckBox.Checked && accOutListComboBox.SelectedValue == null) ||
				(accInCheckBox.Checked && accInListComboBox.SelectedValue == null)))
			{
				MessageBox.Show(Homebuh.Properties.Resources.AccountIncorrect);
				e.Cancel = true;
			}
			base.OnClosing(e);
		}

		private void accInCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			accInListComboBox.Enabled = accInCheckBox.Checked;
		}
	}
}
