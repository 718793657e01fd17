/*
 * A reusable filter dialog with three check boxes, each of which enables one criterion control:
 * the start date, the end date or the account list. The two menu items close it with OK or Cancel.
 * Each time the form becomes visible, it re-reads the current user's accounts through the main
 * form's connection into the combo, and it keeps the earlier pick when that account is still
 * listed. The controls are public, so their state can be read after the dialog closes.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Windows.Forms;

namespace Homebuh
{
	/// <summary>
	/// Filter of the operations: from/to date and account. Created once and shown again and again,
	/// so it keeps its state between shows and reloads the account list on every show.
	/// </summary>
	public class AccFilter : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		public System.Windows.Forms.CheckBox fromCheckBox;
		public System.Windows.Forms.DateTimePicker dateFrom;
		public System.Windows.Forms.CheckBox toCheckBox;
		public System.Windows.Forms.DateTimePicker dateTo;
		public System.Windows.Forms.CheckBox accCheckBox;
		public System.Windows.Forms.ComboBox accListComboBox;
		protected MainForm mainForm;

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccFilter));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.fromCheckBox = new System.Windows.Forms.CheckBox();
			this.dateFrom = new System.Windows.Forms.DateTimePicker();
			this.toCheckBox = new System.Windows.Forms.CheckBox();
			this.dateTo = new System.Windows.Forms.DateTimePicker();
			this.accCheckBox = new System.Windows.Forms.CheckBox();
			this.accListComboBox = new System.Windows.Forms.ComboBox();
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
			// fromCheckBox
			// 
			resources.ApplyResources(this.fromCheckBox, "fromCheckBox");
			this.fromCheckBox.Name = "fromCheckBox";
			this.fromCheckBox.CheckStateChanged += new System.EventHandler(this.fromCheckBox_CheckStateChanged);
			// 
			// dateFrom
			// 
			this.dateFrom.Enabled = false;
			this.dateFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			resources.ApplyResources(this.dateFrom, "dateFrom");
			this.dateFrom.Name = "dateFrom";
			// 
			// toCheckBox
			// 
			resources.ApplyResources(this.toCheckBox, "toCheckBox");
			this.toCheckBox.Name = "toCheckBox";
			this.toCheckBox.CheckStateChanged += new System.EventHandler(this.toCheckBox_CheckStateChanged);
			// 
			// dateTo
			// 
			this.dateTo.Enabled = false;
			this.dateTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			resources.ApplyResources(this.dateTo, "dateTo");
			this.dateTo.Name = "dateTo";
			// 
			// accCheckBox
			// 
			resources.ApplyResources(this.accCheckBox, "accCheckBox");
			this.accCheckBox.Name = "accCheckBox";
			this.accCheckBox.CheckStateChanged += new System.EventHandler(this.accCheckBox_CheckStateChanged);
			// 
			// accListComboBox
			// 
			this.accListComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.accListComboBox.Enabled = false;
			resources.ApplyResources(this.accListComboBox, "accListComboBox");
			this.accListComboBox.Name = "accListComboBox";
			// 
			// AccFilter
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.accListComboBox);
			this.Controls.Add(this.accCheckBox);
			this.Controls.Add(this.dateTo);
			this.Controls.Add(this.toCheckBox);
			this.Controls.Add(this.dateFrom);
			this.Controls.Add(this.fromCheckBox);
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "AccFilter";
			this.ResumeLayout(false);
		}
		#endregion

		public AccFilter(MainForm aForm)
		{
			mainForm = aForm;
			InitializeComponent();
			// reloadList sets both members again before every bind, so these values apply only
			// until the first show.
			accListComboBox.DisplayMember = "Account";
			accListComboBox.ValueMember = "Cikl";
		}

		/// <summary>
		/// The accounts of the current user, read anew on every show: the user and the accounts
		/// may have changed since the last one.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			// Hiding the form raises this event too, so the list is reloaded only when the form
			// appears.
			if (Visible)
				reloadList(accListComboBox, "select Account,Cikl from Accounts where Name=@name order by account", "Account");
		}

		/// <summary>
		/// Fills combo from sql (rows of the current user, @name) by their Cikl; the previous choice
		/// is kept while it exists.
		/// </summary>
		protected void reloadList(ComboBox combo, string sql, string display)
		{
			// The selection is saved before the rebind because clearing DataSource below drops it.
			object selected = combo.SelectedValue;
			SqlCeDataAdapter da = new SqlCeDataAdapter(sql, mainForm.cn);
			da.SelectCommand.Parameters.AddWithValue("@name", mainForm.currentUser);
			DataTable list = new DataTable();
			da.Fill(list);
			// Unbinding first means the new display and value members apply only to the freshly
			// filled table.
			combo.DataSource = null;
			combo.DisplayMember = display;
			combo.ValueMember = "Cikl";
			combo.DataSource = list;
			// selected is null on the first show or when nothing was chosen, and then the
			// selection made by the binding itself stands.
			if (selected != null)
				combo.SelectedValue = selected;
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}

		private void fromCheckBox_CheckStateChanged(object sender, System.EventArgs e)
		{
			// The pickers start disabled in the designer, so a date bound is active only while its
			// box is checked; the account box works the same way.
			dateFrom.Enabled = fromCheckBox.Checked;
		}

		private void toCheckBox_CheckStateChanged(object sender, System.EventArgs e)
		{
			dateTo.Enabled = toCheckBox.Checked;
		}

		private void accCheckBox_CheckStateChanged(object sender, System.EventArgs e)
		{
			accListComboBox.Enabled = accCheckBox.Checked;
		}
	}
}
