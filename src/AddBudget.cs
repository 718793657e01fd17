/*
 * A dialog for one income or expense budget line; aType is spliced into the table names. The
 * constructor loads the user's categories and binds both combos. It then attaches and calls
 * category_SelectedValueChanged, so the subcategory list follows the selected category by
 * refilling the same ds_subcategory table through one adapter. OK requires a category and a
 * positive number in money, and the result stays in the public controls.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlServerCe;

namespace Homebuh
{
	/// <summary>
	/// One budget line: a category of the user, optionally one of its subcategories (the blank
	/// row plans the whole category), the planned sum and a note. It writes nothing; the budget
	/// list does.
	/// </summary>
	public class AddBudget : System.Windows.Forms.Form
	{
		private MainForm mainForm;
		private string type;
		private SqlCeDataAdapter da_subcategory;
		private DataSet ds_subcategory;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		public System.Windows.Forms.ComboBox category;
		public System.Windows.Forms.ComboBox subcategory;
		public System.Windows.Forms.TextBox money;
		public System.Windows.Forms.TextBox note;

		/// <summary>
		/// aType "Incomes" or "Expenses" picks the category tables and the caption.
		/// </summary>
		public AddBudget(MainForm aForm, string aType)
		{
			mainForm=aForm;
			type=aType;
			InitializeComponent();
			// Any aType other than "Expenses" gets the income caption; the expense caption comes
			// from the resources.
			if (type!="Expenses")
				Text=Properties.Resources.BudgetIncomesAddCaption;

			// type becomes part of the table name; for example, "Incomes" reads CategoryIncomes.
			SqlCeDataAdapter da_category=new SqlCeDataAdapter("select Category,Cikl from Category"+type+" where Name=@user order by Category", mainForm.cn);
			da_category.SelectCommand.Parameters.AddWithValue("@user", Convert.ToInt32(mainForm.currentUser));
			DataSet ds_category=new DataSet();
			da_category.Fill(ds_category, "Category");

			// The blank row with a null Cikl stands for the whole category; the hidden '' subcategory
			// every category owns is left out, so that blank means the category with all its parts.
			da_subcategory=new SqlCeDataAdapter("select SubCategory,Cikl from Subcategory"+type+" where Category=@cat and SubCategory<>'' union select '',null order by SubCategory", mainForm.cn);
			// This first fill with @cat 0 only creates the SubCategory table and its columns so
			// the combo can be bound; the real list comes from the handler call below.
			da_subcategory.SelectCommand.Parameters.AddWithValue("@cat", 0);
			ds_subcategory=new DataSet();
			da_subcategory.Fill(ds_subcategory, "SubCategory");
			subcategory.DisplayMember="SubCategory";
			subcategory.ValueMember="Cikl";
			subcategory.DataSource=ds_subcategory.Tables[0];

			category.DisplayMember="Category";
			category.ValueMember="Cikl";
			category.DataSource=ds_category.Tables[0];
			// The handler is attached only after binding and then called once by hand, so the
			// subcategories match the first category shown.
			category.SelectedValueChanged+=new EventHandler(category_SelectedValueChanged);
			category_SelectedValueChanged(null, EventArgs.Empty);
			note.ContextMenu=mainForm.copyMenu;
		}

		/// <summary>
		/// Refills the subcategories of the chosen category; the blank row is selected.
		/// </summary>
		public void category_SelectedValueChanged(object sender, EventArgs e)
		{
			// SelectedValue is null while the category list is empty, and the subcategory list is
			// then left as it is.
			if (category.SelectedValue==null)
				return;
			// Clearing the rows and replacing the parameter reuses the bound table, so the
			// subcategory combo needs no rebinding.
			ds_subcategory.Clear();
			da_subcategory.SelectCommand.Parameters.Clear();
			da_subcategory.SelectCommand.Parameters.AddWithValue("@cat", category.SelectedValue);
			da_subcategory.Fill(ds_subcategory, "SubCategory");
			subcategory.SelectedValue=DBNull.Value;
		}

		private void menuItem1_Click(object sender, EventArgs e)
		{
			// The subcategory is not checked, because its blank row is a valid choice meaning the
			// whole category.
			if (category.SelectedValue==null)
			{
				category.Focus();
				MessageBox.Show(Properties.Resources.CategoryIncorrect);
				return;
			}
			try
			{
				// Parse failures and sums of zero or less both end in the catch; "abc", "0" and
				// "-5" all show MoneyIncorrect.
				if (Double.Parse(money.Text)<=0)
					throw new System.InvalidOperationException("Incorrect values.");
			}
			catch
			{
				money.Focus();
				MessageBox.Show(Properties.Resources.MoneyIncorrect);
				return;
			}
			DialogResult=DialogResult.OK;
		}

		private void menuItem2_Click(object sender, EventArgs e)
		{
			DialogResult=DialogResult.Cancel;
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddBudget));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.label1 = new System.Windows.Forms.Label();
			this.category = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.subcategory = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.money = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.note = new System.Windows.Forms.TextBox();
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
			// category
			// 
			resources.ApplyResources(this.category, "category");
			this.category.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.category.Name = "category";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// subcategory
			// 
			resources.ApplyResources(this.subcategory, "subcategory");
			this.subcategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.subcategory.Name = "subcategory";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// money
			// 
			resources.ApplyResources(this.money, "money");
			this.money.Name = "money";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// note
			// 
			resources.ApplyResources(this.note, "note");
			this.note.Name = "note";
			// 
			// AddBudget
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.note);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.money);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.subcategory);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.category);
			this.Controls.Add(this.label1);
			this.Menu = this.mainMenu1;
			this.Name = "AddBudget";
			this.ResumeLayout(false);

		}
	}
}
