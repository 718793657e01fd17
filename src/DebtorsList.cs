/*
 * Lists one user's debtors or creditors from a SQL Server CE table and lets the user add, rename
 * and delete entries. The constructor fills a DataSet through an adapter that selects the chosen
 * table's rows for mainForm.currentUser and binds its first table to the grid. The add, change and
 * delete handlers write through MainForm's SQL helpers, then clear and refill that same DataSet so
 * the grid matches the database. Adding and renaming reuse MainForm's shared addCategory dialog,
 * so each handler sets its table, filter, captions and text before showing it. Menu items close
 * the form with a DialogResult that tells the caller what to do next.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using System.Resources;
using Homebuh.Properties;

namespace Homebuh
{
    public partial class DebtorsList : Form
    {
        /// <summary>
        /// Supplies the connection, current user, users table, the shared dialog and the SQL
        /// helpers.
        /// </summary>
        MainForm mainForm;
        /// <summary>
        /// The query is fixed at construction, so every later Fill reloads the same user's rows.
        /// </summary>
        public SqlCeDataAdapter da_DebtorsList = null;
        /// <summary>
        /// Its table is always named "DebtorsList", even for creditors, to match the grid table
        /// style's MappingName.
        /// </summary>
        public DataSet ds_DebtorsList = null;
        // The reference table: "DebtorsList" or "CreditorsList".
        string list;
        /// <summary>
        /// aType becomes the table name by appending "List", e.g. "Creditors" gives
        /// "CreditorsList".
        /// </summary>
        public DebtorsList(MainForm aForm, string aType)
        {
            mainForm = aForm;
            list = aType + "List";
            da_DebtorsList = new SqlCeDataAdapter("SELECT * FROM " + list + " where name=" + mainForm.currentUser + " order by fio", mainForm.cn);
            ds_DebtorsList = new DataSet();
            // Data is loaded before InitializeComponent, but the grid is bound only after the
            // controls exist.
            da_DebtorsList.Fill(ds_DebtorsList, "DebtorsList");
            InitializeComponent();
            // Only the creditors case overrides the title and column header; otherwise the
            // resource defaults stay.
            if (aType == "Creditors")
            {
                Text = creditorsMenuItem.Text;
                dataGridTextBoxColumn1.HeaderText = Resources.Creditor;
            }
            DebtorsListDataGrid.DataSource = ds_DebtorsList.Tables[0];
            // Restores saved column layout after binding; Dispose saves it back.
            mainForm.loadColumns(DebtorsListDataGrid);
        }

        private void menuItem7_Click(object sender, EventArgs e)
        {
            // OK means a plain close, as opposed to Yes from the list-switching menu items.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Returns true only when the dialog ends with OK, so the caller refills the grid only
        /// then.
        /// </summary>
        public bool addNew()
        {
            mainForm.addCategory.table = list;
            mainForm.addCategory.fname = "FIO";
            mainForm.addCategory.flt = " name=" + mainForm.currentUser;
            mainForm.addCategory.Text = Resources.ResourceManager.GetString(list + "Add");
            mainForm.addCategory.descLabel.Text = Resources.ResourceManager.GetString(list + "Desc");
            mainForm.addCategory.currRadioButton.Text = Resources.AddToCurrentUser;
            mainForm.addCategory.allRadioButton.Text = Resources.AddToAllUsers;
            mainForm.addCategory.valueTextBox.Text = "";
            if (mainForm.addCategory.ShowDialog()==DialogResult.OK)
            {
                if (mainForm.addCategory.allRadioButton.Checked)
                {
                    // With "all users" checked, one row is inserted per user whose cust is 1, with
                    // [name] set to that user's cikl.
                    DataRow[] drs = mainForm.ds_users.Tables[0].Select("cust=1");
                    foreach (DataRow dr in drs)
                        mainForm.InsertValues(list, "[name],FIO", "'" + dr["cikl"] + "','" + mainForm.fixStr( mainForm.addCategory.valueTextBox.Text) + "'");
                }
                else
                    mainForm.InsertValues(list, "[name],FIO", "'" + mainForm.currentUser + "','" + mainForm.fixStr( mainForm.addCategory.valueTextBox.Text) + "'");
                return true;
            }
            return false;
        }

        private void addCatButton_Click(object sender, EventArgs e)
        {
            // The row index is kept across the refill so the selection can be restored, clamped to
            // the new row count.
            int rowNum = DebtorsListDataGrid.CurrentRowIndex;
            if (addNew())
            {
                ds_DebtorsList.Clear();
                da_DebtorsList.Fill(ds_DebtorsList, "DebtorsList");
            }
            // Example: rowNum 5 with 3 rows after refill becomes 2; an empty table gives -1 and no
            // row is selected.
            if (rowNum >= ds_DebtorsList.Tables[0].Rows.Count)
                rowNum = ds_DebtorsList.Tables[0].Rows.Count - 1;
            if (rowNum >= 0)
                DebtorsListDataGrid.CurrentRowIndex = rowNum;
            if (DebtorsListDataGrid.CurrentRowIndex >= 0)
                DebtorsListDataGrid.Select(DebtorsListDataGrid.CurrentRowIndex);
        }

        private void catExMenuItem_Click(object sender, EventArgs e)
        {
            // Each comparison matches at most one sender, recording which list the caller should
            // open.
            if (sender == catExMenuItem)
                mainForm.categoryNext = "catExMenuItem";
            if (sender == catInMenuItem)
                mainForm.categoryNext = "catInMenuItem";
            if (sender == unitsMenuItem)
                mainForm.categoryNext = "unitsMenuItem";
            if (sender == creditorsMenuItem)
                mainForm.categoryNext = "creditorsMenuItem";
            if (sender == debtorsMenuItem)
                mainForm.categoryNext = "debtorsMenuItem";
            // Yes tells the caller to close this form and open the list named in categoryNext,
            // including this same list if its own item is chosen.
            DialogResult = DialogResult.Yes;
        }

        private void changeCatButton_Click(object sender, EventArgs e)
        {
            // With no rows there is no current row to edit.
            if (ds_DebtorsList.Tables[0].Rows.Count == 0)
                return;
            // The CurrencyManager gives the row at the grid's current position as the bound
            // DataRow.
            CurrencyManager cm = (CurrencyManager)DebtorsListDataGrid.BindingContext[ds_DebtorsList.Tables[0]];
            DataRowView drv = (DataRowView)cm.Current;
            DataRow dr = drv.Row;
            // A row without a Cikl value has no key to update by, so it is skipped.
            if (dr["Cikl"].ToString() == "")
                return;

            mainForm.addCategory.table = list;
            mainForm.addCategory.fname = "FIO";
            mainForm.addCategory.flt = " name=" + mainForm.currentUser;
            mainForm.addCategory.Text = Resources.ResourceManager.GetString(list + "Change");
            mainForm.addCategory.descLabel.Text = Resources.ResourceManager.GetString(list + "Desc");
            mainForm.addCategory.valueTextBox.Text = dr["FIO"].ToString();
            mainForm.addCategory.currRadioButton.Text = Resources.ChangeInCurrentUser;
            mainForm.addCategory.allRadioButton.Text = Resources.ChangeInAllUsers;
            if (mainForm.addCategory.ShowDialog() == DialogResult.OK)
            {
                if (mainForm.addCategory.allRadioButton.Checked)
                {
                    // For each user with cust 1, rows whose FIO equals the old value are logged in
                    // ModifiedItems and then renamed; the log insert runs first because it matches
                    // on the old FIO.
                    DataRow[] drs = mainForm.ds_users.Tables[0].Select("cust=1");
                    foreach (DataRow drUser in drs)
                    {
                        mainForm.ExecSQL("insert into ModifiedItems (TableName,pkCikl) select '"+list+"',pkcikl from "+list+" where not pkcikl is null and FIO='"+mainForm.fixStr(dr["FIO"].ToString()) +"' and Name="+drUser["cikl"].ToString());
                        mainForm.ExecSQL("update " + list + " set FIO='" + mainForm.fixStr(mainForm.addCategory.valueTextBox.Text) + "' where FIO='" + mainForm.fixStr(dr["FIO"].ToString()) + "' and name=" + drUser["cikl"]);
                    }
                }
                else
                {
                    // Only rows that have a pkCikl are logged; a failing log insert is ignored so
                    // the rename still runs.
                    if (dr["pkCikl"] != System.DBNull.Value)
                    try
                    {
                        mainForm.ExecSQL("insert into ModifiedItems (TableName,pkCikl) values ('" + list + "'," + dr["pkCikl"] + ")");
                    }
                    catch
                    {}
                    // The single-user rename targets just this row by its cikl.
                    mainForm.ExecSQL("update " + list + " set FIO='" + mainForm.fixStr(mainForm.addCategory.valueTextBox.Text) + "' where cikl="+dr["Cikl"].ToString());
                }
            }
            // The grid is refilled whether or not the dialog was confirmed.
            int rowNum = DebtorsListDataGrid.CurrentRowIndex;
            ds_DebtorsList.Clear();
            da_DebtorsList.Fill(ds_DebtorsList, "DebtorsList");
            if (rowNum >= ds_DebtorsList.Tables[0].Rows.Count)
                rowNum = ds_DebtorsList.Tables[0].Rows.Count - 1;
            if (rowNum >= 0)
                DebtorsListDataGrid.CurrentRowIndex = rowNum;
            if (DebtorsListDataGrid.CurrentRowIndex >= 0)
                DebtorsListDataGrid.Select(DebtorsListDataGrid.CurrentRowIndex);
        }

        private void delCatButton_Click(object sender, EventArgs e)
        {
            if (ds_DebtorsList.Tables[0].Rows.Count == 0)
                return;
            CurrencyManager cm = (CurrencyManager)DebtorsListDataGrid.BindingContext[ds_DebtorsList.Tables[0]];
            DataRowView drv = (DataRowView)cm.Current;
            DataRow dr = drv.Row;
            if (dr["Cikl"].ToString() == "")
                return;

            // The second button (No) is the default, so confirming deletion needs an explicit
            // choice.
            if (MessageBox.Show(String.Format(Resources.DelWarningCred, dr["FIO"]),Resources.MainFormCaption,MessageBoxButtons.YesNo,MessageBoxIcon.Question,MessageBoxDefaultButton.Button2)!=DialogResult.Yes)
                return;
            try
            {
                // The DeletedItems record is written before the delete because its select needs
                // the row to still exist.
                mainForm.ExecSQL("insert into DeletedItems (TableName,pkCikl) select '" + list + "' as TableName,pkCikl from  " + list + " where not pkCikl is null and cikl=" + dr["Cikl"]);
                mainForm.ExecSQL("delete from " + list + " where cikl=" + dr["Cikl"]);
            }
            catch
            {
                // On any failure the message is shown and the grid is left unrefreshed.
                MessageBox.Show(Resources.NoCascadeFio);
                return;
            }
            int rowNum = DebtorsListDataGrid.CurrentRowIndex;
            ds_DebtorsList.Clear();
            da_DebtorsList.Fill(ds_DebtorsList, "DebtorsList");
            if (rowNum >= ds_DebtorsList.Tables[0].Rows.Count)
                rowNum = ds_DebtorsList.Tables[0].Rows.Count - 1;
            if (rowNum >= 0)
                DebtorsListDataGrid.CurrentRowIndex = rowNum;
            if (DebtorsListDataGrid.CurrentRowIndex >= 0)
                DebtorsListDataGrid.Select(DebtorsListDataGrid.CurrentRowIndex);
        }

        private void categoryDataGrid_LostFocus(object sender, EventArgs e)
        {
            // Reselects the current row on focus loss so the highlight stays visible.
            if (DebtorsListDataGrid.CurrentRowIndex >= 0)
                DebtorsListDataGrid.Select(DebtorsListDataGrid.CurrentRowIndex);
        }

        private void DebtorsListDataGrid_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking a row behaves like the Change button.
            changeCatButton_Click(null, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            // Column layout is saved before the grid is disposed.
            mainForm.saveColumns(DebtorsListDataGrid);

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
