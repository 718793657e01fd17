/*
 * Lists, creates, deletes and restores backups of the application's SQL Server Compact database,
 * homebuh.sdf, and compacts that database in place. The constructor builds an in-memory Backup
 * table (name, creation time, size), binds it to the grid, and fills it from the *.bak files
 * through refreshData. Backing up and packing both close the main form's shared connection cn, run
 * SqlCeEngine.Compact with the same password and encryption settings to write a new file, and then
 * reopen cn. Restoring copies a chosen backup over the live file around the same close and reopen.
 * Actions that change the folder call mainForm.saveColumns on the grid before refreshData rebuilds
 * the rows.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlServerCe;
using System.IO;
using System.Reflection;

#pragma warning disable 108, 114

namespace Homebuh
{
    public class Options : Form
    {
        /// <summary>
        /// Owning form whose cn connection and dbpass are used by every database action here.
        /// </summary>
        private MainForm mainForm;
        /// <summary>
        /// Holds one table named "Backup", matching the table style's MappingName so the grid's
        /// column styles apply to it.
        /// </summary>
        private DataSet backupList;
        private string backuppath;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MainMenu mainMenu1;
        private GradientFilledButton button1;
        private GradientFilledButton button2;
        private System.Windows.Forms.DataGrid backupDataGrid;
        private System.Windows.Forms.DataGridTableStyle backupDataGridTableStyle;
        private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn1;
        private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn2;
        private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn3;
        private GradientFilledButton button3;
        private System.Windows.Forms.MenuItem menuItem1;

        /// <summary>
        /// InitializeComponent must run before the grid is bound, and the columns must exist before
        /// refreshData writes rows into them.
        /// </summary>
        public Options(MainForm aForm)
        {
            mainForm = aForm;
            InitializeComponent();
            backupList = new DataSet();
            backupList.Tables.Add("Backup");
            backupList.Tables[0].Columns.Add(new DataColumn("BackupName", System.Type.GetType("System.String")));
            backupList.Tables[0].Columns.Add(new DataColumn("BackupDate", System.Type.GetType("System.DateTime")));
            // BackupSize is a string column; refreshData stores the file length in it, so a
            // 2048-byte file shows as "2048".
            backupList.Tables[0].Columns.Add(new DataColumn("BackupSize", System.Type.GetType("System.String")));
            // The executable's folder (Location: CodeBase is a file: URI), and backups go in its BackUp subfolder.
            // CreateDirectory does nothing if the folder already exists.
            backuppath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\BackUp";
            System.IO.Directory.CreateDirectory(backuppath);
            backupDataGrid.DataSource = backupList.Tables[0];
            refreshData();
            // Highlights the first row only when at least one backup was found.
            if (backupList.Tables[0].Rows.Count > 0) { backupDataGrid.Select(0); }
        }

        /// <summary>
        /// Clear removes rows but keeps the columns, then adds one row per .bak file in the order
        /// GetFiles returns them. The date shown is the file's creation time, not the time encoded
        /// in its name.
        /// </summary>
        public void refreshData()
        {
            backupList.Clear();
            string[] filePaths = Directory.GetFiles(backuppath, "*.bak");
            foreach (string fileName in filePaths)
            {
                DataRow dr = backupList.Tables[0].Rows.Add();
                dr["BackupName"] = Path.GetFileName(fileName);
                dr["BackupDate"] = File.GetCreationTime(fileName);
                FileInfo fi = new FileInfo(fileName);
                dr["BackupSize"] = fi.Length;
            }
        }

        private void Options_Load(object sender, EventArgs e)
        {

        }


        private void menuItem2_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Setting DialogResult closes the form when it is shown modally.
        /// </summary>
        private void menuItem1_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Re-selects the current row when the grid loses focus, so the chosen backup stays
        /// highlighted while a button is pressed.
        /// </summary>
        private void backupDataGrid_LostFocus(object sender, EventArgs e)
        {
            if (backupDataGrid.CurrentRowIndex >= 0) 
            { 
                backupDataGrid.Select(backupDataGrid.CurrentRowIndex); 
            }

        }

        /// <summary>
        /// Lets other code run the compaction without a click; the handler ignores its sender.
        /// </summary>
        public void Pack()
        {
            button4_Click(null, EventArgs.Empty);
        }

        /// <summary>
        /// Compacts homebuh.sdf into homebuh.sdf.tmp beside it, then deletes the original and
        /// renames the temporary file to take its place.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            string srcFile = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\homebuh.sdf";
            string trgFile = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\homebuh.sdf.tmp";
            // Password and encryption options here and in the Compact target string are the same,
            // so the compacted file opens with the same settings.
            SqlCeEngine en = new SqlCeEngine("Data Source = " + srcFile +
                ";SSCE:Database Password=" + mainForm.dbpass + ";encryption mode=platform default;SSCE:Encrypt Database=True" +
                ";Persist Security Info=False;");
            try
            {
                // The shared connection is closed first because Compact needs the database file
                // free; it is reopened in finally, whether or not the file swap succeeds.
                mainForm.cn.Close();
                en.Compact("Data Source = " + trgFile +
                    ";SSCE:Database Password=" + mainForm.dbpass + ";encryption mode=platform default;SSCE:Encrypt Database=True" +
                    ";Persist Security Info=False;");
                en.Dispose();
                System.IO.File.Delete(srcFile);
                System.IO.File.Move(trgFile, srcFile);
                // Only SqlCeException is caught; an error from Delete or Move still passes through
                // finally, so cn is reopened before it propagates.
                MessageBox.Show(Homebuh.Properties.Resources.PackOK);
            }
            catch (SqlCeException sqlexc)
            {
                MessageBox.Show(sqlexc.Message);
            }
            finally
            {
                en.Dispose();
                mainForm.cn.Open();
            }
            Cursor.Current = Cursors.Default;

        
         }

        private void button5_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Lets other code take a backup without a click.
        /// </summary>
        public void backUp()
        {
            button1_Click(null, EventArgs.Empty);
        }

        /// <summary>
        /// Compacts the live database into a new .bak file rather than copying it, so the backup
        /// keeps the password and encryption settings.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            string srcFile = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\" + "homebuh.sdf";
            // File name is the current time as two-digit day, month and year, an underscore, then
            // 24-hour hours, minutes and seconds.
            string trgFile = backuppath + "\\" + DateTime.Now.ToString("ddMMyy_HHmmss") + ".bak";
            SqlCeEngine en = new SqlCeEngine("Data Source = " + srcFile +
                ";SSCE:Database Password=" + mainForm.dbpass + ";encryption mode=platform default;SSCE:Encrypt Database=True" +
                ";Persist Security Info=False;");
            try
            {
                mainForm.cn.Close();
                en.Compact("Data Source = " + trgFile +
                    ";SSCE:Database Password=" + mainForm.dbpass + ";encryption mode=platform default;SSCE:Encrypt Database=True" +
                    ";Persist Security Info=False;");
                en.Dispose();
             }
            catch (SqlCeException sqlexc)
            {
                MessageBox.Show(sqlexc.Message);
            }
            finally
            {
                en.Dispose();
                mainForm.cn.Open();
                // Runs in finally so the column layout is saved and the list reloaded whether or
                // not the backup succeeded.
                mainForm.saveColumns(backupDataGrid);
                refreshData();
            }
            Cursor.Current = Cursors.Default;
            if (backupList.Tables[0].Rows.Count > 0) { backupDataGrid.Select(0); }
        }

        /// <summary>
        /// Deletes the backup under the grid's current row after a confirmation whose default
        /// answer is No.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            // The CurrencyManager for the bound table gives the current row; Count is zero when
            // the folder has no backups.
            CurrencyManager _cmr = (CurrencyManager)this.backupDataGrid.BindingContext[backupList.Tables[0]];
            if (_cmr.Count == 0)
            {
                return;
            }
            DataRowView _drv = (DataRowView)_cmr.Current;
            DataRow dr = _drv.Row;
            if (dr["BackupName"].ToString() == "")
            {
                return;
            }
            if (MessageBox.Show(Homebuh.Properties.Resources.DelWarning, Homebuh.Properties.Resources.MainFormCaption,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != System.Windows.Forms.DialogResult.Yes)
            {
                return;
            }
            // The full path is rebuilt from the backup folder and the file name stored in the row.
            System.IO.File.Delete(backuppath + "\\" + dr["BackupName"].ToString());
            mainForm.saveColumns(backupDataGrid);
            refreshData();
        }

        /// <summary>
        /// Restores the selected backup over homebuh.sdf, asking first, then reloads the list and
        /// the main form's account views and closes the dialog with OK.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            string trgFile = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\" + "homebuh.sdf";
            CurrencyManager _cmr = (CurrencyManager)this.backupDataGrid.BindingContext[backupList.Tables[0]];
            if (_cmr.Count == 0)
            {
                Cursor.Current = Cursors.Default;
                return;
            }
            DataRowView _drv = (DataRowView)_cmr.Current;
            DataRow dr = _drv.Row;
            if (dr["BackupName"].ToString() == "")
            {
                return;
            }
            if (MessageBox.Show(Homebuh.Properties.Resources.DelWarning, Homebuh.Properties.Resources.MainFormCaption,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != System.Windows.Forms.DialogResult.Yes)
            {
                Cursor.Current = Cursors.Default;
                return;
            }
            // The live database is closed and overwritten by a plain copy of the chosen backup. A
            // failed copy leaves it as it was, open again, and is not caught.
            mainForm.cn.Close();
            try
            {
                // The third argument allows overwriting the existing database file.
                System.IO.File.Copy(backuppath + "\\" + dr["BackupName"].ToString(), trgFile, true);
            }
            finally
            {
                mainForm.cn.Open();
            }
            mainForm.saveColumns(backupDataGrid);
            refreshData();
            // Called after cn is reopened, so the main form reloads its data from the restored
            // file.
            mainForm.RefreshAccounts();
            mainForm.RefreshAccountsDetail();
            Cursor.Current = Cursors.Default;
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Saves the grid's column layout before the base class disposes the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            mainForm.saveColumns(backupDataGrid);
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the menu, three buttons and the grid; texts and layout come from the form's
        /// resources, and the table style maps three text columns onto the Backup table.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Options));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.button1 = new GradientFilledButton();
            this.button2 = new GradientFilledButton();
            this.backupDataGrid = new System.Windows.Forms.DataGrid();
            this.backupDataGridTableStyle = new System.Windows.Forms.DataGridTableStyle();
            this.dataGridTextBoxColumn1 = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dataGridTextBoxColumn2 = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dataGridTextBoxColumn3 = new System.Windows.Forms.DataGridTextBoxColumn();
            this.button3 = new GradientFilledButton();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuItem1);
            // 
            // menuItem1
            // 
            resources.ApplyResources(this.menuItem1, "menuItem1");
            this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // backupDataGrid
            // 
            this.backupDataGrid.BackgroundColor = System.Drawing.Color.FromArgb(128, 128, 128);
            resources.ApplyResources(this.backupDataGrid, "backupDataGrid");
            this.backupDataGrid.Name = "backupDataGrid";
            this.backupDataGrid.RowHeadersVisible = false;
            this.backupDataGrid.TableStyles.Add(this.backupDataGridTableStyle);
            this.backupDataGrid.LostFocus += new System.EventHandler(this.backupDataGrid_LostFocus);
            // 
            // backupDataGridTableStyle
            // 
            this.backupDataGridTableStyle.GridColumnStyles.Add(this.dataGridTextBoxColumn1);
            this.backupDataGridTableStyle.GridColumnStyles.Add(this.dataGridTextBoxColumn2);
            this.backupDataGridTableStyle.GridColumnStyles.Add(this.dataGridTextBoxColumn3);
            this.backupDataGridTableStyle.MappingName = "Backup";
            // 
            // dataGridTextBoxColumn1
            // 
            this.dataGridTextBoxColumn1.Format = "";
            this.dataGridTextBoxColumn1.FormatInfo = null;
            resources.ApplyResources(this.dataGridTextBoxColumn1, "dataGridTextBoxColumn1");
            this.dataGridTextBoxColumn1.PropertyDescriptor = null;
            // 
            // dataGridTextBoxColumn2
            // 
            this.dataGridTextBoxColumn2.Format = "";
            this.dataGridTextBoxColumn2.FormatInfo = null;
            resources.ApplyResources(this.dataGridTextBoxColumn2, "dataGridTextBoxColumn2");
            this.dataGridTextBoxColumn2.PropertyDescriptor = null;
            // 
            // dataGridTextBoxColumn3
            // 
            this.dataGridTextBoxColumn3.Format = "";
            this.dataGridTextBoxColumn3.FormatInfo = null;
            resources.ApplyResources(this.dataGridTextBoxColumn3, "dataGridTextBoxColumn3");
            this.dataGridTextBoxColumn3.PropertyDescriptor = null;
            // 
            // button3
            // 
            resources.ApplyResources(this.button3, "button3");
            this.button3.Name = "button3";
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // Options
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.button3);
            this.Controls.Add(this.backupDataGrid);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Menu = this.mainMenu1;
            this.Name = "Options";
            this.Load += new System.EventHandler(this.Options_Load);
            this.ResumeLayout(false);

        }

    }
}
