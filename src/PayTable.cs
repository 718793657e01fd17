/*
 * Shows a loan repayment schedule in a grid, one row per month, either as equal (annuity) payments
 * or as equal principal parts with interest charged on the remaining balance. The constructor
 * builds an in-memory table whose name matches the grid's table style, adds formatted column
 * styles, and restores saved column settings through the owning main form; Dispose saves them
 * back. The owner sets the public sum, percent, period and sameparts fields. The second menu item
 * then calls reCalc, which reads those fields and the start date picker, refills the table and
 * passes it to the main form. The first menu item sets an OK dialog result.
 */
namespace Homebuh
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Data.SqlServerCe;

    public class PayTable : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menuItem1;

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;

        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.DataGridTableStyle payTableDataGridTableStyle1;

        public System.Windows.Forms.TextBox sumText;
        public System.Windows.Forms.TextBox percentText;
        public System.Windows.Forms.TextBox periodText;
        public System.Windows.Forms.DateTimePicker mydate;
        public SizableColumnHeaderDataGrid payTableDataGrid;
		
        MainForm mainForm;
        DataSet ds;
  
        /// <summary>
        /// Inputs for reCalc are the principal (sum), the yearly rate in percent and the number of
        /// monthly payments (period); reCalc does not read the text boxes, so callers must fill
        /// these fields first, and reCalc writes the total interest into totalsum.
        /// </summary>
        public double sum;
        public double totalsum;
        public double percent;
        public double period;
        /// <summary>
        /// True selects the annuity schedule with equal payments; false selects equal principal
        /// parts.
        /// </summary>
        public bool sameparts;

        protected override void Dispose(bool disposing) {
            // The column layout is saved before the base disposal runs, while the grid still
            // exists.
            mainForm.saveColumns(payTableDataGrid);
            if (disposing && components != null)
              {
                  components.Dispose();
              }
              base.Dispose(disposing);
        }
	
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PayTable));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.sumText = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.percentText = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.periodText = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.mydate = new System.Windows.Forms.DateTimePicker();
            this.payTableDataGridTableStyle1 = new System.Windows.Forms.DataGridTableStyle();
            this.payTableDataGrid = new Homebuh.SizableColumnHeaderDataGrid();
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
            // sumText
            // 
            resources.ApplyResources(this.sumText, "sumText");
            this.sumText.Name = "sumText";
            this.sumText.TextChanged += new System.EventHandler(this.sumText_TextChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // percentText
            // 
            resources.ApplyResources(this.percentText, "percentText");
            this.percentText.Name = "percentText";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // periodText
            // 
            resources.ApplyResources(this.periodText, "periodText");
            this.periodText.Name = "periodText";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // mydate
            // 
            resources.ApplyResources(this.mydate, "mydate");
            this.mydate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.mydate.Name = "mydate";
            // 
            // payTableDataGridTableStyle1
            // 
            this.payTableDataGridTableStyle1.MappingName = "PayTable";
            // 
            // payTableDataGrid
            // 
            this.payTableDataGrid.BackgroundColor = System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(128)));
            resources.ApplyResources(this.payTableDataGrid, "payTableDataGrid");
            this.payTableDataGrid.Name = "payTableDataGrid";
            this.payTableDataGrid.RowHeadersVisible = false;
            // 
            // PayTable
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96, 96);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.payTableDataGrid);
            this.Controls.Add(this.mydate);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.periodText);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.percentText);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.sumText);
            this.Controls.Add(this.label1);
            this.Menu = this.mainMenu1;
            this.Name = "PayTable";
            this.Load += new System.EventHandler(this.PayTable_Load);
            this.ResumeLayout(false);

        }
        public PayTable(MainForm aForm)
        {
            mainForm = aForm;

            InitializeComponent();

            ds = new DataSet();
            // The table name "PayTable" matches the style's MappingName, which is how the grid
            // applies payTableDataGridTableStyle1 to this table.
            ds.Tables.Add("PayTable");
            ds.Tables[0].Columns.Add(new DataColumn("Npp", System.Type.GetType("System.Int32")));
            ds.Tables[0].Columns.Add(new DataColumn("Date", System.Type.GetType("System.String")));
            ds.Tables[0].Columns.Add(new DataColumn("Dolg", System.Type.GetType("System.Double")));
            ds.Tables[0].Columns.Add(new DataColumn("Percent", System.Type.GetType("System.Double")));
            ds.Tables[0].Columns.Add(new DataColumn("Sum", System.Type.GetType("System.Double")));
            ds.Tables[0].Columns.Add(new DataColumn("Rest", System.Type.GetType("System.Double")));

            payTableDataGrid.TableStyles.Clear();
            payTableDataGrid.TableStyles.Add(payTableDataGridTableStyle1);

            payTableDataGrid.DataSource = ds.Tables[0];

            payTableDataGridTableStyle1.GridColumnStyles.Clear();
            ColoredTextBoxColumn col;

            col = new ColoredTextBoxColumn();
            col.MappingName = "Npp";
            col.Width = 35;
            col.HeaderText = "N";
            col.NullText = "";

            this.payTableDataGridTableStyle1.GridColumnStyles.Add(col);

            col = new ColoredTextBoxColumn();
            col.MappingName = "Date";
            col.Format = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            col.Width = 100;
            col.NullText = "";
            col.HeaderText = Homebuh.Properties.Resources.Date;

            this.payTableDataGridTableStyle1.GridColumnStyles.Add(col);

            col = new ColoredTextBoxColumn();
            col.MappingName = "Dolg";
            col.Width = 60;
            col.Format = "0.00";
            col.NullText = "0.00";
            col.HeaderText = Homebuh.Properties.Resources.PayTableMain;
            this.payTableDataGridTableStyle1.GridColumnStyles.Add(col);

            col = new ColoredTextBoxColumn();
            col.MappingName = "Percent";
            col.Width = 60;
            col.Format = "0.00";
            col.NullText = "0.00";
            col.HeaderText = Homebuh.Properties.Resources.PayTablePercent;
            this.payTableDataGridTableStyle1.GridColumnStyles.Add(col);

            col = new ColoredTextBoxColumn();
            col.MappingName = "Sum";
            col.Width = 60;
            col.Format = "0.00";
            col.NullText = "0.00";
            col.HeaderText = Homebuh.Properties.Resources.PayTableSum;
            this.payTableDataGridTableStyle1.GridColumnStyles.Add(col);

            col = new ColoredTextBoxColumn();
            col.MappingName = "Rest";
            col.Width = 60;
            col.Format = "0.00";
            col.NullText = "";
            col.HeaderText = Homebuh.Properties.Resources.PayTableRest;
            this.payTableDataGridTableStyle1.GridColumnStyles.Add(col);

            // This runs after every column style has been added, so the saved settings have
            // columns to apply to.
            mainForm.loadColumns(payTableDataGrid);
        }

        public void reCalc()
        {
            // Converts the yearly percent to a monthly fraction, for example 12 gives 0.01.
            double percentperiod = percent / 12 / 100;

            // In the equal-parts case each month repays the same principal, for example 1200 / 12
            // = 100.
            double dolgperiod = sum / period;

            if (sameparts == true)
            {
                // Annuity payment formula: for sum 1000, rate 0.01 and period 2 this gives about
                // 507.51 per month, and about 15.02 in total interest. With a zero rate it
                // evaluates 0/0 and yields NaN.
                dolgperiod = sum * percentperiod / (1 - Math.Pow((1 + percentperiod), -period));
                totalsum = dolgperiod * period - sum;
            } else 
            {
                // This equals sum * rate * (period + 1) / 2. For sum 1200, rate 0.01 and period 12
                // it gives 78, which is the sum of monthly interest 12 + 11 + ... + 1.
                totalsum = sum * percentperiod * 12 * (period + 1) / 24;
            }
            // allsum is the total still to be paid, principal plus interest; it counts down to
            // about zero in the Rest column.
            double allsum = totalsum + sum;

            double percent_dolg = sum;

            DateTime mydate2 = mydate.Value;

            // Drops the rows from any earlier calculation, so each call rebuilds the schedule.
            ds.Clear();

            // With period 0 the loop does not run and the table stays empty.
            for (int i = 1; i <= period; i++)
            {
                DataRow dataRow = ds.Tables[0].Rows.Add(new object[ ] {});

                // The string is converted to the Int32 column type when it is stored.
                dataRow["Npp"] = i.ToString();
                dataRow["Date"] = mydate2.ToString("MMMM yyyy");

                // Interest is charged on the principal still owed. In the 1200 example the first
                // month has 12 interest, a payment of 112, and 1100 of principal left.
                double proc = percent_dolg * percentperiod;
                dataRow["Dolg"] = sameparts ? (dolgperiod - proc) : dolgperiod;
                dataRow["Percent"] = proc;

                dataRow["Sum"] = sameparts ? dolgperiod : (dolgperiod + proc);

                // In the annuity case only the principal part of the payment reduces the balance.
                percent_dolg = percent_dolg - (sameparts ? (dolgperiod - proc) : dolgperiod);

                allsum = allsum - (sameparts ? dolgperiod : (dolgperiod + proc));

                dataRow["Rest"] = allsum;

                // Each row is one calendar month after the previous one, starting from the
                // picker's date.
                mydate2 = mydate2.AddMonths(1);
            }

            // Hands the filled table to the main form, naming Dolg, Sum and Percent as the columns
            // it should work on.
            mainForm.addRezRow2(payTableDataGrid, ds.Tables[0], null, "", "Dolg,Sum,Percent");
        }

        private void menuItem1_Click(object sender, System.EventArgs e)
        {
            // On a form shown modally, setting DialogResult closes it.
            this.DialogResult = DialogResult.OK;
        }

        private void mainDataGrid_LostFocus(object sender, System.EventArgs e)
        {
        }

        private void mainDataGrid_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
        }

        private void mainDataGrid_DoubleClick(object sender, System.EventArgs e)
        {
        }

        private void PayTable_Load(object sender, System.EventArgs e)
        {
        }

        private void sumText_TextChanged(object sender, System.EventArgs e)
        {
        }

        private void menuItem2_Click(object sender, System.EventArgs e)
        {
            // Rebuilds the schedule from the current field values.
            reCalc();
        }
    }
}
