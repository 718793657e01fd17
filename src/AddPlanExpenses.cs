/*
 * A form for entering a planned expense or income. The constructor fills the account, category,
 * unit and currency combo boxes from SQL CE tables filtered by the current user, using the type
 * suffix in the category and subcategory table names. Chained SelectedValueChanged handlers then
 * reload the subcategories of the chosen category and preselect each subcategory's stored unit.
 * menuItem2 validates the selections and a positive amount, writes the chosen unit back to the
 * subcategory row and sets DialogResult to Yes. menuItem1 does the same but ends with OK, and
 * menuItem3 cancels. The Closing handler re-checks the period's weekdays and the amount, and
 * paired text boxes and spinners keep quantity and discount in step.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.Data.SqlServerCe;

namespace Homebuh
{
    public partial class AddPlanExpenses : Form
    {

        /// <summary>
        /// Supplies the connection cn, currentUser, the currency DataSet, the copy menu and the
        /// ExecSQL/SelectSQL helpers used throughout.
        /// </summary>
        MainForm mainForm;
        /// <summary>
        /// Each adapter is kept with its DataSet so later handlers can Clear and Fill them again;
        /// combos bound to Tables[0] then show the refreshed rows.
        /// </summary>
        SqlCeDataAdapter da_accounts;
        DataSet ds_accounts;
        SqlCeDataAdapter da_category;
        DataSet ds_category;
        SqlCeDataAdapter da_subcategory;
        DataSet ds_subcategory;
        SqlCeDataAdapter da_units;
        DataSet ds_units;
        /// <summary>
        /// Appended to table names such as "Category" + type; "Expenses" selects the expense
        /// variant, and any other non-empty value is treated as income.
        /// </summary>
        String type;

        /// <summary>
        /// Set on Load and restored when the input panel is hidden again.
        /// </summary>
        int TabOriginalHeight;

        public AddPlanExpenses(MainForm aForm, String aType)
        {
            mainForm = aForm;
            type = aType;
            InitializeComponent();
            // NumericUpDown defaults to a maximum of 100, so this is raised before quantity is
            // set; quantity_TextChanged can then push values up to 10000 into the spinner.
            qUpDown.Maximum = 10000;
            Double value = 1;
            period_days.Text = "1";
            quantity.Text = value.ToString("0.00");
            // With an empty type nothing is loaded and the adapters and DataSets stay null, so
            // every handler that refills them assumes a non-empty type.
            if (type!="")
            {
                // Income mode zeroes and hides the discount controls and swaps the captions.
                if (type != "Expenses")
                {
                    dUpDown.Value = 0;
                    dUpDown.Visible = false;
                    label9.Visible = false;
                    discount.Visible = false;
                    checkBox1.Text = Properties.Resources.PriceMul;
                    label2.Text = Properties.Resources.IncomesAddDescr;
                    Text = Properties.Resources.PlanIncomesAddCaption;
                }
                period.SelectedIndex = 0;
                // Called directly as well, so the weekday and day-count controls match the initial
                // period.
                period_SelectedIndexChanged(null, EventArgs.Empty);
                da_accounts = new SqlCeDataAdapter("", mainForm.cn);
                ds_accounts = new DataSet();
                da_accounts.SelectCommand.CommandText = "select Account,Cikl from Accounts where Name=" + mainForm.currentUser + " order by account";
                da_accounts.Fill(ds_accounts, "Accounts");
                account.DisplayMember = "Account";
                // Cikl is the row key, so SelectedValue yields the Cikl that the later SQL
                // statements use.
                account.ValueMember = "Cikl";
                account.DataSource = ds_accounts.Tables[0];

                da_category = new SqlCeDataAdapter("", mainForm.cn);
                ds_category = new DataSet();
                da_category.SelectCommand.CommandText = "select Category,Cikl from Category" + type + " where Name=" + mainForm.currentUser + " order by Category";
                da_category.Fill(ds_category, "Category");

                da_subcategory = new SqlCeDataAdapter("", mainForm.cn);
                ds_subcategory = new DataSet();
                // "where 1=0" returns no rows but still creates the SubCategory, Cikl and Unit
                // columns, so the subcategory combo can be bound before any category is chosen.
                da_subcategory.SelectCommand.CommandText = "select SubCategory,Cikl,Unit from SubCategory"+type+" where 1=0 order by subCategory";
                da_subcategory.Fill(ds_subcategory, "SubCategory");

                category.DisplayMember = "Category";
                category.ValueMember = "Cikl";
                // Binding can raise SelectedValueChanged, and category_SelectedValueChanged uses
                // da_subcategory and ds_subcategory, so both must already exist at this point.
                category.DataSource = ds_category.Tables[0];

                subcategory.DisplayMember = "SubCategory";
                subcategory.ValueMember = "Cikl";
                subcategory.DataSource = ds_subcategory.Tables[0];

                da_units = new SqlCeDataAdapter("", mainForm.cn);
                ds_units = new DataSet();
                // The union adds a blank row whose Cikl is null; it sorts first and stands for "no
                // unit", and menuItem2, unit_KeyDown and subcategory_SelectedValueChanged all rely
                // on it.
                da_units.SelectCommand.CommandText = "select Unit,Cikl from Units where Name=" + mainForm.currentUser + " union select '',null order by unit";
                da_units.Fill(ds_units, "Unit");
                unit.DisplayMember = "Unit";
                unit.ValueMember = "Cikl";
                unit.DataSource = ds_units.Tables[0];

                currency.DisplayMember = "NameFull";
                currency.ValueMember = "Cikl";
                currency.DataSource = mainForm.ds_currency.Tables[0];
                // The value is converted to Int32, the same type the other handlers assign to
                // Cikl-bound combos, so it matches a bound value.
                currency.SelectedValue = Convert.ToInt32(mainForm.selectedCurrency);
                currency_SelectedValueChanged(null, EventArgs.Empty);
                note.ContextMenu = mainForm.copyMenu;

                // Preselects the unit for whatever subcategory is selected after binding.
                subcategory_SelectedValueChanged(null, EventArgs.Empty);

            }
        }

        /// <summary>
        /// The checks and the remembered unit of menuItem2, but closes with OK.
        /// </summary>
        private void menuItem1_Click(object sender, EventArgs e)
        {
            // Mono's ShowDialog keeps the result of the dialog's last showing (Yes after Save+new)
            DialogResult = DialogResult.None;
            menuItem2_Click(sender, e);
            // If any check fails, menuItem2 returns with DialogResult still None, so the form
            // stays open.
            if (DialogResult == DialogResult.Yes)
                DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, focusing a control and
        /// showing its message; only when all pass does the unit get saved and the form close.
        /// </summary>
        private void menuItem2_Click(object sender, EventArgs e)
        {
            if (currency.SelectedValue == null)
            {
                currency.Focus();
                MessageBox.Show(Properties.Resources.CurrencyIncorrect);
                return;
            }
            if (category.SelectedValue == null)
            {
                category.Focus();
                MessageBox.Show(Properties.Resources.CategoryIncorrect);
                return;
            }
            if (subcategory.SelectedValue == null)
            {
                category.Focus();
                MessageBox.Show(Properties.Resources.SubcategoryIncorrect);
                return;
            }
            if (account.SelectedValue == null)
            {
                account.Focus();
                MessageBox.Show(Properties.Resources.AccountIncorrect);
                return;
            }
            try
            {
                // Non-numeric text throws FormatException and values of zero or below throw
                // explicitly, so both reach the same message; for example "0" and "abc" are both
                // rejected.
                if (Double.Parse(money.Text) <= 0)
                    throw new System.InvalidOperationException("Incorrect values.");
            }
            catch
            {
                money.Focus();
                MessageBox.Show(Properties.Resources.MoneyIncorrect);
                return;
            }
            // A blank row (DBNull) or no selection writes null; otherwise the unit's Cikl is
            // stored on the subcategory so subcategory_SelectedValueChanged preselects it next
            // time.
            mainForm.ExecSQL("update SubCategory" + type + " set [unit]="+((unit.SelectedValue == null || unit.SelectedValue == DBNull.Value) ? "null" : unit.SelectedValue.ToString()) +
                             " where cikl=" + subcategory.SelectedValue.ToString());
            // Setting DialogResult closes the form, which runs AddPlanExpenses_Closing and its
            // further checks.
            DialogResult = DialogResult.Yes;
        }

        private void menuItem3_Click(object sender, EventArgs e)
        {
            // AddPlanExpenses_Closing returns early on Cancel, so cancelling skips all validation.
            DialogResult = DialogResult.Cancel;
        }

#region Form Events
        private void AddPlanExpenses_Load(object sender, EventArgs e)
        {
            TabOriginalHeight = Height;
        }

        /// <summary>
        /// checkBox1 switches whether the amount box is labelled as a unit price or as a total sum.
        /// </summary>
        public void checkBox1_CheckStateChanged(object sender, EventArgs e)
        {
            if (checkBox1.Checked)
            {
                label6.Text = Properties.Resources.Price;
            }
            else
            {
                label6.Text = Properties.Resources.Sum;
            }
        }

        /// <summary>
        /// Returns when no currency is selected or when the default currency is chosen; for any
        /// other currency it hands on to mydate_ValueChanged.
        /// </summary>
        public void currency_SelectedValueChanged(object sender, EventArgs e)
        {
            if (currency.SelectedValue == null)
                return;
            if (currency.SelectedValue.ToString() == mainForm.defaultCurrency)
            {
                return;
            }
            else
            {
                mydate_ValueChanged(null, EventArgs.Empty);
            }
        }

        public void category_SelectedValueChanged(object sender, EventArgs e)
        {
            if (category.SelectedValue == null)
                return;
            // The selection is saved first because ds_subcategory.Clear() empties the bound combo
            // and drops its selection.
            object currentSubCategory = null;
            if (subcategory.SelectedValue != null)
            {
                currentSubCategory = subcategory.SelectedValue;
                // мы запомнили текущий выбор подкатегории
            }
            ds_subcategory.Clear();
            // The command text is replaced, not just run once, so button4_Click's later Fill calls
            // reuse this category filter.
            da_subcategory.SelectCommand.CommandText = "select SubCategory,Cikl,Unit from SubCategory"+type+" where Category =" + category.SelectedValue.ToString() + " order by subCategory";
            da_subcategory.Fill(ds_subcategory, "SubCategory");
            // если ранее текущий выбор был то можно вернуть назад, иначе он очищается при очистке DataSet
            if (currentSubCategory != null)
                subcategory.SelectedValue = currentSubCategory;
        }

        /// <summary>
        /// Any close except Cancel is validated; setting e.Cancel keeps the form open.
        /// </summary>
        private void AddPlanExpenses_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (DialogResult == DialogResult.Cancel)
                return;
            // Period index 1 shows the seven weekday check boxes, and at least one of them must be
            // ticked.
            if (period.SelectedIndex==1)
            {
                if (!checkBox_m.Checked && !checkBox_t.Checked && !checkBox_w.Checked && !checkBox_t2.Checked && !checkBox_f.Checked && !checkBox_s.Checked && !checkBox_s2.Checked)
                {
                    MessageBox.Show(Properties.Resources.SelectDays);
                    e.Cancel = true;
                    return;
                }
            }
            try
            {
                // Only parseability is checked here; the positive-amount rule is enforced in
                // menuItem2.
                Double.Parse(money.Text);
            }
            catch
            {
                MessageBox.Show(Properties.Resources.MoneyIncorrect);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Rounds the typed value to the nearest integer for the spinner. For example, "12.7" sets
        /// dUpDown to 13, whose ValueChanged rewrites the text as 12.7 - 13 + 13 = "12.70". Text
        /// that fails to parse, or a value outside the spinner's range, resets the box to "0.00".
        /// </summary>
        private void discount_TextChanged(object sender, EventArgs e)
        {
            Double value = 0;
            try
            {
                dUpDown.Value = Convert.ToInt32(Double.Parse(discount.Text));
            }
            catch
            {
                
                discount.Text = value.ToString("0.00");
            }
        }

        /// <summary>
        /// Works like discount_TextChanged but falls back to "1.00". Values above qUpDown.Maximum
        /// (10000) or below its minimum throw and reset the box.
        /// </summary>
        private void quantity_TextChanged(object sender, EventArgs e)
        {
            Double value = 1;
            try
            {
                qUpDown.Value = Convert.ToInt32(Double.Parse(quantity.Text));
            }
            catch
            {
                quantity.Text = value.ToString("0.00");
            }
        }

        /// <summary>
        /// Steps by one while keeping the offset from the rounded integer. For example, with "2.60"
        /// the spinner holds 3; an up-click makes it 4, giving 2.6 - 3 + 4 = "3.60".
        /// </summary>
        private void qUpDown_ValueChanged(object sender, EventArgs e)
        {
            Double value = 1;
            try
            {
                value = Double.Parse(quantity.Text) - Convert.ToInt32(Double.Parse(quantity.Text));
                value += Convert.ToDouble(qUpDown.Value);

                quantity.Text = value.ToString("0.00");
            }
            catch
            {
                quantity.Text = value.ToString("0.00");
            }
        }

        /// <summary>
        /// Same offset-preserving step as qUpDown_ValueChanged, with 0 as the fallback discount.
        /// </summary>
        private void dUpDown_ValueChanged(object sender, EventArgs e)
        {
            Double value = 0;
            try
            {
                value = Double.Parse(discount.Text) - Convert.ToInt32(Double.Parse(discount.Text));
                value += Convert.ToDouble(dUpDown.Value);
                discount.Text = value.ToString("0.00");
            }
            catch
            {
                discount.Text = value.ToString("0.00");
            }

        }

        /// <summary>
        /// The spinners have TabStop off and pass focus to their text box, so typed input always
        /// lands in the text.
        /// </summary>
        private void qUpDown_GotFocus(object sender, EventArgs e)
        {
            quantity.Focus();
        }

        private void dUpDown_GotFocus(object sender, EventArgs e)
        {
            discount.Focus();
        }

        /// <summary>
        /// After a unit is added, the units are reloaded and the one with the highest Cikl for the
        /// user is selected; any exception falls back to the blank unit.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            Units aO = new Units(mainForm);
            if (aO.addNew())
            {
                ds_units.Clear();
                da_units.Fill(ds_units, "Unit");
                try
                {
                unit.SelectedValue = mainForm.SelectSQL("select max(cikl) from units  where Name=" + mainForm.currentUser);
                }
                catch
                {
                    unit.SelectedValue = DBNull.Value;
                }
            }
        }

        /// <summary>
        /// Same reload-and-select-highest-Cikl pattern for accounts, without a fallback.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            if (mainForm.AddNewAcc())
            {
                ds_accounts.Clear();
                da_accounts.Fill(ds_accounts, "Accounts");
                account.SelectedValue = mainForm.SelectSQL("select max(cikl) from Accounts where Name=" + mainForm.currentUser);
            }

        }

        private void button3_Click(object sender, EventArgs e)
        {
            // Any type other than "Expenses" uses the CategoryIn dialog and "Expenses" uses
            // CategoryEx; both then reload the categories and select the highest Cikl.
            if (type!="Expenses")
            {
            CategoryIn aO = new CategoryIn(mainForm);
            if (aO.addCat())
                {
                ds_category.Clear();
                da_category.Fill(ds_category, "Category");
                category.SelectedValue = mainForm.SelectSQL("select max(cikl) from Category" + type + " where Name=" + mainForm.currentUser);
                }
            }
            else
            {
            CategoryEx aO = new CategoryEx(mainForm);
            if (aO.addCat())
                {
                ds_category.Clear();
                da_category.Fill(ds_category, "Category");
                category.SelectedValue = mainForm.SelectSQL("select max(cikl) from Category" + type + " where Name=" + mainForm.currentUser);
                }
            }
        }

        private void button4_Click(object sender, EventArgs e)
        {
            // Requires a category because addSub receives its Cikl and display text.
            if (category.Text == "")
                return;
            if (type!="Expenses")
            {
            CategoryIn aO = new CategoryIn(mainForm);
            if (aO.addSub(category.SelectedValue.ToString(), category.Text))
            {
                ds_subcategory.Clear();
                // Fill reuses the command text last set in category_SelectedValueChanged, so the
                // list shows the subcategories of that filtered category.
                da_subcategory.Fill(ds_subcategory, "SubCategory");
                subcategory.SelectedValue = mainForm.SelectSQL("select max(cikl) from SubCategory" + type + " where Category=" + category.SelectedValue.ToString());
            }
            }
            else
            {
            CategoryEx aO = new CategoryEx(mainForm);
            if (aO.addSub(category.SelectedValue.ToString(), category.Text))
            {
                ds_subcategory.Clear();
                da_subcategory.Fill(ds_subcategory, "SubCategory");
                subcategory.SelectedValue = mainForm.SelectSQL("select max(cikl) from SubCategory" + type + " where Category=" + category.SelectedValue.ToString());
            }
            }
        }

        /// <summary>
        /// Opened by clicking pictureBox1. The current amount seeds the calculator; if the amount
        /// is not numeric, the exception is swallowed and the calculator opens without it.
        /// </summary>
        private void button5_Click(object sender, EventArgs e)
        {
            Calc calc = new Calc();
            try
            {
            calc.calc.TokenList.Clear();
            calc.calc.AddNumberToken(new Number(Convert.ToDouble(money.Text)));
            calc.calc.DoEvaluate();
            calc.editBox.EditString = calc.calc.Render();
            }
            catch
            {
            }
            if (calc.ShowDialog() == DialogResult.OK)
            {
                // On OK the result replaces the amount, formatted to two decimals.
                money.Text = calc.calc.rez.ToString("0.00");
            }
        }

        private void label1_ParentChanged(object sender, EventArgs e)
        {
        }

        private void mydate_ValueChanged(object sender, EventArgs e)
        {
            if (currency.SelectedValue.ToString() == mainForm.defaultCurrency)
            {
                return;
            }
        }

        private void account_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void label2_ParentChanged(object sender, EventArgs e)
        {
        }

        private void money_TextChanged(object sender, EventArgs e)
        {
        }
        private void label6_ParentChanged(object sender, EventArgs e)
        {
        }

        private void rate_TextChanged(object sender, EventArgs e)
        {
        }

        private void label8_ParentChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Looks up the unit stored on the chosen subcategory; an empty result or "0" selects the
        /// blank unit row, and anything else is selected by its Cikl.
        /// </summary>
        private void subcategory_SelectedValueChanged(object sender, EventArgs e)
        {
            if (subcategory.SelectedValue == null)
                return;
            string unit2 = mainForm.SelectSQL("select unit from SubCategory"+type+" where cikl=" + subcategory.SelectedValue.ToString()).ToString();
            if (unit2!="" && unit2!="0")
                unit.SelectedValue = Convert.ToInt32(unit2);
            else
                unit.SelectedValue = DBNull.Value;
        }

        private void inputPanel1_EnabledChanged_1(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// When the panel is hidden, the scroll position, original height and border are restored.
        /// When it is shown, the form becomes borderless and shrinks to VisibleDesktop's height,
        /// then scrolls to the active control reported by mainForm.ActiveControl.
        /// </summary>
        private void inputPanel1_EnabledChanged(object sender, EventArgs e)
        {
            if (!inputPanel1.Enabled)
            {
                this.AutoScrollPosition = Point.Empty;
                this.Height = TabOriginalHeight;
                this.FormBorderStyle = FormBorderStyle.FixedSingle;
                return;
            }
            this.FormBorderStyle = FormBorderStyle.None;
            this.Height = inputPanel1.VisibleDesktop.Height;
            Control act = mainForm.ActiveControl(this);
            if (act != null)
                this.AutoScrollPosition = act.Location;
        }

        private void note_LostFocus(object sender, EventArgs e)
        {

        }

        private void checkBox3_CheckStateChanged(object sender, EventArgs e)
        {

        }

        private void label11_ParentChanged(object sender, EventArgs e)
        {

        }

        private void label16_ParentChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Everything is hidden first, then index 6 shows the day-count box and index 1 shows the
        /// seven weekday check boxes with their labels; every other index shows none of them.
        /// </summary>
        public void period_SelectedIndexChanged(object sender, EventArgs e)
        {
            checkBox_m.Visible = false;
            checkBox_t.Visible = false;
            checkBox_w.Visible = false;
            checkBox_t2.Visible = false;
            checkBox_f.Visible = false;
            checkBox_s.Visible = false;
            checkBox_s2.Visible = false;
            label_m.Visible = false;
            label_t.Visible = false;
            label_w.Visible = false;
            label_t2.Visible = false;
            label_f.Visible = false;
            label_s.Visible = false;
            label_s2.Visible = false;
            period_days.Visible = false;
            label_days.Visible = false;
            if (period.SelectedIndex == 6)
            {
                period_days.Visible = true;
                label_days.Visible = true;
            }
            if (period.SelectedIndex == 1)
            {
                checkBox_m.Visible = true;
                checkBox_t.Visible = true;
                checkBox_w.Visible = true;
                checkBox_t2.Visible = true;
                checkBox_f.Visible = true;
                checkBox_s.Visible = true;
                checkBox_s2.Visible = true;

                label_m.Visible = true;
                label_t.Visible = true;
                label_w.Visible = true;
                label_t2.Visible = true;
                label_f.Visible = true;
                label_s.Visible = true;
                label_s2.Visible = true;
            }
        }
        /// <summary>
        /// Also attached to subcategory. Delete or Backspace clears the selection to DBNull, which
        /// for the unit combo is the blank union row; e.Handled stops the key from editing the
        /// text.
        /// </summary>
        private void unit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyValue == (int)Keys.Delete || e.KeyValue ==(int)Keys.Back)
            {
                e.Handled = true;
                ((ComboBox)sender).SelectedValue = DBNull.Value;
                ((ComboBox)sender).SelectedValue = DBNull.Value;
            }
        }
        #endregion
    }

}
