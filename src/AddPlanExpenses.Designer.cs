namespace Homebuh
{
    partial class AddPlanExpenses
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddPlanExpenses));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.label2 = new System.Windows.Forms.Label();
            this.account = new System.Windows.Forms.ComboBox();
            this.mydate = new System.Windows.Forms.DateTimePicker();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.category = new System.Windows.Forms.ComboBox();
            this.subcategory = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.unit = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.money = new System.Windows.Forms.TextBox();
            this.currency = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.note = new System.Windows.Forms.TextBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.dUpDown = new System.Windows.Forms.NumericUpDown();
            this.quantity = new System.Windows.Forms.TextBox();
            this.qUpDown = new System.Windows.Forms.NumericUpDown();
            this.discount = new System.Windows.Forms.TextBox();
            this.button1 = new GradientFilledButton();
            this.button2 = new GradientFilledButton();
            this.button3 = new GradientFilledButton();
            this.button4 = new GradientFilledButton();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel(this.components);
            this.period = new System.Windows.Forms.ComboBox();
            this.checkBox_m = new System.Windows.Forms.CheckBox();
            this.checkBox_t = new System.Windows.Forms.CheckBox();
            this.checkBox_w = new System.Windows.Forms.CheckBox();
            this.checkBox_s = new System.Windows.Forms.CheckBox();
            this.checkBox_f = new System.Windows.Forms.CheckBox();
            this.checkBox_t2 = new System.Windows.Forms.CheckBox();
            this.checkBox_s2 = new System.Windows.Forms.CheckBox();
            this.label_m = new System.Windows.Forms.Label();
            this.label_t = new System.Windows.Forms.Label();
            this.label_t2 = new System.Windows.Forms.Label();
            this.label_w = new System.Windows.Forms.Label();
            this.label_s2 = new System.Windows.Forms.Label();
            this.label_s = new System.Windows.Forms.Label();
            this.label_f = new System.Windows.Forms.Label();
            this.period_days = new System.Windows.Forms.TextBox();
            this.label_days = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuItem1);
            this.mainMenu1.MenuItems.Add(this.menuItem2);
            this.mainMenu1.MenuItems.Add(this.menuItem3);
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
            // menuItem3
            // 
            resources.ApplyResources(this.menuItem3, "menuItem3");
            this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.label2.ParentChanged += new System.EventHandler(this.label2_ParentChanged);
            // 
            // account
            // 
            resources.ApplyResources(this.account, "account");
            this.account.Name = "account";
            this.account.SelectedIndexChanged += new System.EventHandler(this.account_SelectedIndexChanged);
            // 
            // mydate
            // 
            resources.ApplyResources(this.mydate, "mydate");
            this.mydate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.mydate.Name = "mydate";
            this.mydate.ValueChanged += new System.EventHandler(this.mydate_ValueChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.label1.ParentChanged += new System.EventHandler(this.label1_ParentChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // category
            // 
            resources.ApplyResources(this.category, "category");
            this.category.Name = "category";
            this.category.SelectedValueChanged += new System.EventHandler(this.category_SelectedValueChanged);
            // 
            // subcategory
            // 
            resources.ApplyResources(this.subcategory, "subcategory");
            this.subcategory.Name = "subcategory";
            this.subcategory.SelectedValueChanged += new System.EventHandler(this.subcategory_SelectedValueChanged);
            this.subcategory.KeyDown += new System.Windows.Forms.KeyEventHandler(this.unit_KeyDown);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // unit
            // 
            resources.ApplyResources(this.unit, "unit");
            this.unit.Name = "unit";
            this.unit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.unit_KeyDown);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            this.label6.ParentChanged += new System.EventHandler(this.label6_ParentChanged);
            // 
            // money
            // 
            resources.ApplyResources(this.money, "money");
            this.money.Name = "money";
            this.money.TextChanged += new System.EventHandler(this.money_TextChanged);
            // 
            // currency
            // 
            resources.ApplyResources(this.currency, "currency");
            this.currency.Name = "currency";
            this.currency.SelectedValueChanged += new System.EventHandler(this.currency_SelectedValueChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // note
            // 
            resources.ApplyResources(this.note, "note");
            this.note.Name = "note";
            this.note.LostFocus += new System.EventHandler(this.note_LostFocus);
            // 
            // checkBox1
            // 
            resources.ApplyResources(this.checkBox1, "checkBox1");
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.CheckStateChanged += new System.EventHandler(this.checkBox1_CheckStateChanged);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // dUpDown
            // 
            resources.ApplyResources(this.dUpDown, "dUpDown");
            this.dUpDown.Name = "dUpDown";
            this.dUpDown.TabStop = false;
            this.dUpDown.ValueChanged += new System.EventHandler(this.dUpDown_ValueChanged);
            this.dUpDown.GotFocus += new System.EventHandler(this.dUpDown_GotFocus);
            // 
            // quantity
            // 
            resources.ApplyResources(this.quantity, "quantity");
            this.quantity.Name = "quantity";
            this.quantity.TextChanged += new System.EventHandler(this.quantity_TextChanged);
            // 
            // qUpDown
            // 
            resources.ApplyResources(this.qUpDown, "qUpDown");
            this.qUpDown.Name = "qUpDown";
            this.qUpDown.TabStop = false;
            this.qUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.qUpDown.ValueChanged += new System.EventHandler(this.qUpDown_ValueChanged);
            this.qUpDown.GotFocus += new System.EventHandler(this.qUpDown_GotFocus);
            // 
            // discount
            // 
            resources.ApplyResources(this.discount, "discount");
            this.discount.Name = "discount";
            this.discount.TextChanged += new System.EventHandler(this.discount_TextChanged);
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
            // button3
            // 
            resources.ApplyResources(this.button3, "button3");
            this.button3.Name = "button3";
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // button4
            // 
            resources.ApplyResources(this.button4, "button4");
            this.button4.Name = "button4";
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Click += new System.EventHandler(this.button5_Click);
            // 
            // inputPanel1
            // 
            this.inputPanel1.EnabledChanged += new System.EventHandler(this.inputPanel1_EnabledChanged);
            // 
            // period
            // 
            this.period.Items.Add(((object)(resources.GetString("period.Items"))));
            this.period.Items.Add(((object)(resources.GetString("period.Items1"))));
            this.period.Items.Add(((object)(resources.GetString("period.Items2"))));
            this.period.Items.Add(((object)(resources.GetString("period.Items3"))));
            this.period.Items.Add(((object)(resources.GetString("period.Items4"))));
            this.period.Items.Add(((object)(resources.GetString("period.Items5"))));
            this.period.Items.Add(((object)(resources.GetString("period.Items6"))));
            resources.ApplyResources(this.period, "period");
            this.period.Name = "period";
            this.period.SelectedIndexChanged += new System.EventHandler(this.period_SelectedIndexChanged);
            // 
            // checkBox_m
            // 
            resources.ApplyResources(this.checkBox_m, "checkBox_m");
            this.checkBox_m.Name = "checkBox_m";
            this.checkBox_m.TabStop = false;
            // 
            // checkBox_t
            // 
            resources.ApplyResources(this.checkBox_t, "checkBox_t");
            this.checkBox_t.Name = "checkBox_t";
            this.checkBox_t.TabStop = false;
            this.checkBox_t.CheckStateChanged += new System.EventHandler(this.checkBox3_CheckStateChanged);
            // 
            // checkBox_w
            // 
            resources.ApplyResources(this.checkBox_w, "checkBox_w");
            this.checkBox_w.Name = "checkBox_w";
            this.checkBox_w.TabStop = false;
            // 
            // checkBox_s
            // 
            resources.ApplyResources(this.checkBox_s, "checkBox_s");
            this.checkBox_s.Name = "checkBox_s";
            this.checkBox_s.TabStop = false;
            // 
            // checkBox_f
            // 
            resources.ApplyResources(this.checkBox_f, "checkBox_f");
            this.checkBox_f.Name = "checkBox_f";
            this.checkBox_f.TabStop = false;
            // 
            // checkBox_t2
            // 
            resources.ApplyResources(this.checkBox_t2, "checkBox_t2");
            this.checkBox_t2.Name = "checkBox_t2";
            this.checkBox_t2.TabStop = false;
            // 
            // checkBox_s2
            // 
            resources.ApplyResources(this.checkBox_s2, "checkBox_s2");
            this.checkBox_s2.Name = "checkBox_s2";
            this.checkBox_s2.TabStop = false;
            // 
            // label_m
            // 
            resources.ApplyResources(this.label_m, "label_m");
            this.label_m.Name = "label_m";
            // 
            // label_t
            // 
            resources.ApplyResources(this.label_t, "label_t");
            this.label_t.Name = "label_t";
            this.label_t.ParentChanged += new System.EventHandler(this.label11_ParentChanged);
            // 
            // label_t2
            // 
            resources.ApplyResources(this.label_t2, "label_t2");
            this.label_t2.Name = "label_t2";
            // 
            // label_w
            // 
            resources.ApplyResources(this.label_w, "label_w");
            this.label_w.Name = "label_w";
            // 
            // label_s2
            // 
            resources.ApplyResources(this.label_s2, "label_s2");
            this.label_s2.Name = "label_s2";
            // 
            // label_s
            // 
            resources.ApplyResources(this.label_s, "label_s");
            this.label_s.Name = "label_s";
            // 
            // label_f
            // 
            resources.ApplyResources(this.label_f, "label_f");
            this.label_f.Name = "label_f";
            this.label_f.ParentChanged += new System.EventHandler(this.label16_ParentChanged);
            // 
            // period_days
            // 
            resources.ApplyResources(this.period_days, "period_days");
            this.period_days.Name = "period_days";
            // 
            // label_days
            // 
            resources.ApplyResources(this.label_days, "label_days");
            this.label_days.Name = "label_days";
            // 
            // AddPlanExpenses
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.button3);
            this.Controls.Add(this.category);
            this.Controls.Add(this.checkBox_s2);
            this.Controls.Add(this.checkBox_s);
            this.Controls.Add(this.checkBox_f);
            this.Controls.Add(this.checkBox_t2);
            this.Controls.Add(this.checkBox_w);
            this.Controls.Add(this.checkBox_t);
            this.Controls.Add(this.label_s2);
            this.Controls.Add(this.label_s);
            this.Controls.Add(this.label_f);
            this.Controls.Add(this.label_t2);
            this.Controls.Add(this.label_w);
            this.Controls.Add(this.label_t);
            this.Controls.Add(this.checkBox_m);
            this.Controls.Add(this.label_m);
            this.Controls.Add(this.period);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.discount);
            this.Controls.Add(this.quantity);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.note);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.currency);
            this.Controls.Add(this.money);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.unit);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.subcategory);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.account);
            this.Controls.Add(this.mydate);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.dUpDown);
            this.Controls.Add(this.qUpDown);
            this.Controls.Add(this.label_days);
            this.Controls.Add(this.period_days);
            this.Menu = this.mainMenu1;
            this.Name = "AddPlanExpenses";
            this.Load += new System.EventHandler(this.AddPlanExpenses_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.AddPlanExpenses_Closing);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.MainMenu mainMenu1;
        public System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.Label label2;
        public System.Windows.Forms.ComboBox account;
        public System.Windows.Forms.DateTimePicker mydate;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        public System.Windows.Forms.ComboBox category;
        public System.Windows.Forms.ComboBox subcategory;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        public System.Windows.Forms.ComboBox unit;
        private System.Windows.Forms.Label label6;
        public System.Windows.Forms.TextBox money;
        public System.Windows.Forms.ComboBox currency;
        private System.Windows.Forms.Label label7;
        public System.Windows.Forms.TextBox note;
        public System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.Label label9;
        public System.Windows.Forms.NumericUpDown dUpDown;
        public System.Windows.Forms.TextBox quantity;
        public System.Windows.Forms.NumericUpDown qUpDown;
        public System.Windows.Forms.TextBox discount;
        GradientFilledButton button1;
        GradientFilledButton button2;
        GradientFilledButton button3;
        GradientFilledButton button4;
        private System.Windows.Forms.PictureBox pictureBox1;
        private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
        public System.Windows.Forms.ComboBox period;
        private System.Windows.Forms.Label label_m;
        private System.Windows.Forms.Label label_t;
        private System.Windows.Forms.Label label_t2;
        private System.Windows.Forms.Label label_w;
        private System.Windows.Forms.Label label_s2;
        private System.Windows.Forms.Label label_s;
        private System.Windows.Forms.Label label_f;
        public System.Windows.Forms.CheckBox checkBox_m;
        public System.Windows.Forms.CheckBox checkBox_t;
        public System.Windows.Forms.CheckBox checkBox_w;
        public System.Windows.Forms.CheckBox checkBox_s;
        public System.Windows.Forms.CheckBox checkBox_f;
        public System.Windows.Forms.CheckBox checkBox_t2;
        public System.Windows.Forms.CheckBox checkBox_s2;
        public System.Windows.Forms.TextBox period_days;
        public System.Windows.Forms.Label label_days;
    }
}
