using System;
using System.Drawing;
using System.Windows.Forms;

namespace Homebuh
{
	/// <summary>
	/// Settings of the incomes and expenses report by period: DohodProp's period, currency,
	/// users and debts choices, with the grouping by day, month or year in place of the
	/// account and category check boxes.
	/// </summary>
	public class DohodGProp : DohodProp
	{
		public System.Windows.Forms.ComboBox group;

		public DohodGProp(MainForm aForm) : base(aForm)
		{
			InitializeComponent();
			group.SelectedIndex = 0;
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DohodGProp));
			this.group = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// accounts, categories, subcategories, count
			// 
			this.accounts.Visible = false;
			this.categories.Visible = false;
			this.subcategories.Visible = false;
			this.count.Visible = false;
			// 
			// group
			// 
			this.group.Items.Add(resources.GetString("group.Items"));
			this.group.Items.Add(resources.GetString("group.Items1"));
			this.group.Items.Add(resources.GetString("group.Items2"));
			resources.ApplyResources(this.group, "group");
			this.group.Name = "group";
			// 
			// DohodGProp
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.group);
			this.Name = "DohodGProp";
			this.ResumeLayout(false);
		}
	}
}
