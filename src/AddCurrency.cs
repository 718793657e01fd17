/*
 * A dialog for one currency picked from the world-currency list. The constructor loads the list
 * into ds_currencylist and binds it to cuListComboBox. Picking a row copies its names and ID into
 * the fields. The short name and the quotation mode together drive the example text in label8, and
 * makeDefault hides the rate controls. OK checks that a list row is chosen and that the full and
 * short names are not blank.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlServerCe;

namespace Homebuh
{
	/// <summary>
	/// Entry of one currency from the list of world currencies. Currency fills the list and the
	/// fields before each show and writes the row itself.
	/// </summary>
	public class AddCurrency : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		public System.Windows.Forms.ComboBox cuListComboBox;
		public System.Windows.Forms.Label ValId;
		public System.Windows.Forms.TextBox NameCurrency;
		public System.Windows.Forms.TextBox NameFull;
		public System.Windows.Forms.TextBox NameShort;
		public System.Windows.Forms.CheckBox makeDefault;
		public System.Windows.Forms.NumericUpDown numUser;
		public System.Windows.Forms.ComboBox rate;
		public SqlCeDataAdapter da_currencylist;
		public DataSet ds_currencylist;
		private MainForm mainForm;

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddCurrency));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.label1 = new System.Windows.Forms.Label();
			this.cuListComboBox = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.ValId = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.NameCurrency = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.NameFull = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.NameShort = new System.Windows.Forms.TextBox();
			this.makeDefault = new System.Windows.Forms.CheckBox();
			this.label6 = new System.Windows.Forms.Label();
			this.numUser = new System.Windows.Forms.NumericUpDown();
			this.label7 = new System.Windows.Forms.Label();
			this.rate = new System.Windows.Forms.ComboBox();
			this.label8 = new System.Windows.Forms.Label();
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
			// cuListComboBox
			// 
			resources.ApplyResources(this.cuListComboBox, "cuListComboBox");
			this.cuListComboBox.Name = "cuListComboBox";
			this.cuListComboBox.SelectedIndexChanged += new System.EventHandler(this.cuListComboBox_SelectedIndexChanged);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// ValId
			// 
			resources.ApplyResources(this.ValId, "ValId");
			this.ValId.Name = "ValId";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// NameCurrency
			// 
			resources.ApplyResources(this.NameCurrency, "NameCurrency");
			this.NameCurrency.Name = "NameCurrency";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// NameFull
			// 
			resources.ApplyResources(this.NameFull, "NameFull");
			this.NameFull.Name = "NameFull";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// NameShort
			// 
			resources.ApplyResources(this.NameShort, "NameShort");
			this.NameShort.Name = "NameShort";
			this.NameShort.TextChanged += new System.EventHandler(this.rate_TextChanged);
			// 
			// makeDefault
			// 
			resources.ApplyResources(this.makeDefault, "makeDefault");
			this.makeDefault.Name = "makeDefault";
			this.makeDefault.CheckedChanged += new System.EventHandler(this.makeDefault_EnabledChanged);
			this.makeDefault.EnabledChanged += new System.EventHandler(this.makeDefault_EnabledChanged);
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// numUser
			// 
			resources.ApplyResources(this.numUser, "numUser");
			this.numUser.Name = "numUser";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// rate
			// 
			this.rate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.rate.Items.Add(resources.GetString("rate.Items"));
			this.rate.Items.Add(resources.GetString("rate.Items1"));
			resources.ApplyResources(this.rate, "rate");
			this.rate.Name = "rate";
			this.rate.SelectedIndexChanged += new System.EventHandler(this.rate_TextChanged);
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// AddCurrency
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.label8);
			this.Controls.Add(this.rate);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.numUser);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.makeDefault);
			this.Controls.Add(this.NameShort);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.NameFull);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.NameCurrency);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.ValId);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.cuListComboBox);
			this.Controls.Add(this.label1);
			this.Menu = this.mainMenu1;
			this.Name = "AddCurrency";
			this.ResumeLayout(false);
		}

		public AddCurrency(MainForm aForm)
		{
			// mainForm is set before InitializeComponent because text changes made while the
			// controls are built can already run rate_TextChanged, which reads it.
			mainForm = aForm;
			InitializeComponent();
			// Currency replaces the command text and refills the same "CurrencyList" table before
			// every show, so the combo stays bound to it.
			da_currencylist = new SqlCeDataAdapter("SELECT * FROM Currencylist order by NameCurrency", mainForm.cn);
			ds_currencylist = new DataSet();
			da_currencylist.Fill(ds_currencylist, "CurrencyList");
			cuListComboBox.DisplayMember = "NameCurrency";
			cuListComboBox.ValueMember = "Cikl";
			// Binding normally selects the first row and raises SelectedIndexChanged, so the
			// fields are filled before the first show.
			cuListComboBox.DataSource = ds_currencylist.Tables[0];
			// Setting index 0 raises SelectedIndexChanged on rate, so label8 shows an example from
			// the start.
			rate.SelectedIndex = 0;
		}

		/// <summary>
		/// Copies the chosen world currency into the name fields.
		/// </summary>
		public void cuListComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Mono leaves the re-read list unselected; the device's list starts at its first row.
			if (cuListComboBox.SelectedIndex == -1 && cuListComboBox.Items.Count > 0) cuListComboBox.SelectedIndex = 0;
			// as yields null when nothing is selected, and the fields then keep their text.
			DataRowView drv = cuListComboBox.SelectedItem as DataRowView;
			if (drv == null) return;
			NameCurrency.Text = drv["NameCurrency"].ToString();
			// NameFull starts as a copy of NameCurrency and can then be edited.
			NameFull.Text = drv["NameCurrency"].ToString();
			// Setting NameShort raises its TextChanged, which rewrites the label8 example.
			NameShort.Text = drv["NameShort"].ToString();
			ValId.Text = drv["ValId"].ToString();
		}

		/// <summary>
		/// The default currency has no rate, so its quotation mode is hidden.
		/// </summary>
		public void makeDefault_EnabledChanged(object sender, System.EventArgs e)
		{
			// This handler is attached to both CheckedChanged and EnabledChanged but reads only
			// Checked; checking the box hides label7, rate and label8 together.
			label7.Visible = rate.Visible = label8.Visible = !makeDefault.Checked;
		}

		/// <summary>
		/// Shows how a rate of this currency is read in the chosen quotation mode.
		/// </summary>
		public void rate_TextChanged(object sender, System.EventArgs e)
		{
			// Index 0 quotes this currency in the default one: with short names AAA here and BBB
			// as default, label8 reads "1 AAA = x BBB", and index 1 gives "1 BBB = x AAA".
			if (rate.SelectedIndex < 0)
				label8.Text = "";
			else if (rate.SelectedIndex == 0)
				label8.Text = "1 " + NameShort.Text + " = x " + mainForm.defaultCurrencyShortName;
			else
				label8.Text = "1 " + mainForm.defaultCurrencyShortName + " = x " + NameShort.Text;
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			// SelectedValue is null when no list row is chosen, for example when the list is
			// empty.
			if (cuListComboBox.SelectedValue == null)
			{
				cuListComboBox.Focus();
				MessageBox.Show(Homebuh.Properties.Resources.CurrencyIncorrect);
				return;
			}
			// Focus goes to the first blank field of the two; NameCurrency itself is not checked.
			if (NameFull.Text.Trim() == "" || NameShort.Text.Trim() == "")
			{
				(NameFull.Text.Trim() == "" ? NameFull : NameShort).Focus();
				MessageBox.Show(Homebuh.Properties.Resources.NotNullValue);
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
