/*
 * Adds category and subcategory choices to AccFilter's date and account filter for one kind of
 * operation, whose name picks the Category and SubCategory tables that are read. On every showing
 * the current user's categories are reloaded first, then the subcategory names, and the earlier
 * selections are set back. Checking the category box narrows the subcategory names to the chosen
 * category.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Windows.Forms;

namespace Homebuh
{
	/// <summary>
	/// Filter of the expenses or incomes (aType): the date and account filter plus the category
	/// and the subcategory name. Created once and shown again and again; the lists are read anew
	/// on every show.
	/// </summary>
	public class ExpFilter : AccFilter
	{
		private string type;
		public System.Windows.Forms.CheckBox catCheckBox;
		public System.Windows.Forms.ComboBox catListComboBox;
		public System.Windows.Forms.CheckBox subCheckBox;
		public System.Windows.Forms.ComboBox subListComboBox;
		private SqlCeDataAdapter da_category;
		private DataSet ds_category;
		private SqlCeDataAdapter da_subcategory;
		private DataSet ds_subcategory;

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExpFilter));
			this.catCheckBox = new System.Windows.Forms.CheckBox();
			this.catListComboBox = new System.Windows.Forms.ComboBox();
			this.subCheckBox = new System.Windows.Forms.CheckBox();
			this.subListComboBox = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// catCheckBox
			// 
			resources.ApplyResources(this.catCheckBox, "catCheckBox");
			this.catCheckBox.Name = "catCheckBox";
			this.catCheckBox.CheckStateChanged += new System.EventHandler(this.catCheckBox_CheckStateChanged);
			// 
			// catListComboBox
			// 
			this.catListComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.catListComboBox.Enabled = false;
			resources.ApplyResources(this.catListComboBox, "catListComboBox");
			this.catListComboBox.Name = "catListComboBox";
			this.catListComboBox.SelectedValueChanged += new System.EventHandler(this.catListComboBox_SelectedValueChanged);
			// 
			// subCheckBox
			// 
			resources.ApplyResources(this.subCheckBox, "subCheckBox");
			this.subCheckBox.Name = "subCheckBox";
			this.subCheckBox.CheckStateChanged += new System.EventHandler(this.subCheckBox_CheckStateChanged);
			// 
			// subListComboBox
			// 
			this.subListComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.subListComboBox.Enabled = false;
			resources.ApplyResources(this.subListComboBox, "subListComboBox");
			this.subListComboBox.Name = "subListComboBox";
			// 
			// ExpFilter
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.subListComboBox);
			this.Controls.Add(this.subCheckBox);
			this.Controls.Add(this.catListComboBox);
			this.Controls.Add(this.catCheckBox);
			this.Name = "ExpFilter";
			this.ResumeLayout(false);
		}
		#endregion

		public ExpFilter(MainForm aForm, string aType) : base(aForm)
		{
			type = aType;
			InitializeComponent();
			// Only the current user's categories are listed; @name is set anew on every showing.
			da_category = new SqlCeDataAdapter("select Category,Cikl from Category" + type + " where Name=@name order by Category", mainForm.cn);
			ds_category = new DataSet();
			da_subcategory = new SqlCeDataAdapter("", mainForm.cn);
			ds_subcategory = new DataSet();
		}

		/// <summary>
		/// Reloading happens after the base has handled the showing, and hiding does nothing. The
		/// list is detached before it is cleared and refilled, and the old selection is set again
		/// afterwards.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (!Visible)
				return;
			object selected = catListComboBox.SelectedValue;
			catListComboBox.DataSource = null;
			ds_category.Clear();
			da_category.SelectCommand.Parameters.Clear();
			da_category.SelectCommand.Parameters.AddWithValue("@name", mainForm.currentUser);
			da_category.Fill(ds_category, "Category");
			catListComboBox.DisplayMember = "Category";
			catListComboBox.ValueMember = "Cikl";
			catListComboBox.DataSource = ds_category.Tables[0];
			if (selected != null)
				catListComboBox.SelectedValue = selected;
			// The subcategory names are rebuilt to match the reloaded categories.
			catListComboBox_SelectedValueChanged(null, EventArgs.Empty);
		}

		/// <summary>
		/// The subcategory names of the chosen category when the category is filtered, else of
		/// all the user's categories; the unnamed subcategory of every category is left out.
		/// </summary>
		private void catListComboBox_SelectedValueChanged(object sender, EventArgs e)
		{
			// The handler can run before the constructor has made the subcategory adapter and data
			// set, which are created after InitializeComponent; until then it returns.
			if (ds_subcategory == null)
				return;
			object selected = subListComboBox.SelectedValue;
			subListComboBox.DataSource = null;
			ds_subcategory.Clear();
			da_subcategory.SelectCommand.Parameters.Clear();
			da_subcategory.SelectCommand.Parameters.AddWithValue("@name", mainForm.currentUser);
			if (catCheckBox.Checked && catListComboBox.SelectedValue != null)
			{
				// distinct lists each name once, even when the same name exists in several
				// categories, since Expenses filters subcategories by name.
				da_subcategory.SelectCommand.CommandText = "select distinct SubCategory from SubCategory" + type + " where subcategory<>'' and Category=@cat order by SubCategory";
				da_subcategory.SelectCommand.Parameters.AddWithValue("@cat", catListComboBox.SelectedValue);
			}
			else
				da_subcategory.SelectCommand.CommandText = "select distinct SubCategory from SubCategory" + type + " where subcategory<>'' and Category in (select Cikl from Category" + type + " where Name=@name) order by SubCategory";
			da_subcategory.Fill(ds_subcategory, "SubCategory");
			subListComboBox.DisplayMember = "SubCategory";
			subListComboBox.ValueMember = "SubCategory";
			subListComboBox.DataSource = ds_subcategory.Tables[0];
			if (selected != null)
				subListComboBox.SelectedValue = selected;
		}

		private void catCheckBox_CheckStateChanged(object sender, EventArgs e)
		{
			// Toggling the category box changes which subcategory names apply, so the list is
			// reloaded.
			catListComboBox.Enabled = catCheckBox.Checked;
			catListComboBox_SelectedValueChanged(null, EventArgs.Empty);
		}

		private void subCheckBox_CheckStateChanged(object sender, EventArgs e)
		{
			subListComboBox.Enabled = subCheckBox.Checked;
		}
	}
}
