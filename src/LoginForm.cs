/*
 * Runs the login dialog. It reloads mainForm.ds_users, binds the user list to it and preselects
 * the user whose LastUser flag is set. Each user's PassExists value decides whether the password
 * box or the auto-login choice is usable. Closing is the gate: with no users it cancels and opens
 * the Users dialog, and on OK with a password user it compares the typed text against that row's
 * Password. When the close goes through, it stores the user's Cikl in mainForm.currentUser, moves
 * the LastUser flag to that user and writes AutoLogin to mainForm.mainRegKey.
 */
namespace Homebuh
{
	using System;
	using System.Drawing;
	using System.Data;
	using System.Windows.Forms;

	public class LoginForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ComboBox UsersComboBox;
		public System.Windows.Forms.CheckBox AutoLoginCheckBox;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label PassLabel;
		private System.Windows.Forms.TextBox PassTextBox;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.LinkLabel linkLabel1;
		private System.Windows.Forms.LinkLabel linkLabel2;
		/// <summary>
		/// Supplies the users dataset and adapter, ExecSQL, the registry key and currentUser that
		/// this form reads and writes.
		/// </summary>
		private MainForm mainForm;
	
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoginForm));
			this.UsersComboBox = new System.Windows.Forms.ComboBox();
			this.AutoLoginCheckBox = new System.Windows.Forms.CheckBox();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.label2 = new System.Windows.Forms.Label();
			this.PassLabel = new System.Windows.Forms.Label();
			this.PassTextBox = new System.Windows.Forms.TextBox();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.linkLabel2 = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// UsersComboBox
			// 

            resources.ApplyResources(this.UsersComboBox, "UsersComboBox");
			this.UsersComboBox.Name = "UsersComboBox";
			this.UsersComboBox.SelectedValueChanged += new System.EventHandler(this.UsersComboBox_SelectedValueChanged);
			// 
			// AutoLoginCheckBox
			// 
			this.AutoLoginCheckBox.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.AutoLoginCheckBox, "AutoLoginCheckBox");
			this.AutoLoginCheckBox.Name = "AutoLoginCheckBox";
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem3);
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			this.mainMenu1.MenuItems.Add(this.menuItem2);
			// 
			// menuItem3
			// 
            resources.ApplyResources(this.menuItem3, "menuItem3");
			this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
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
			// label2
			// 
            resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// PassLabel
			// 
            resources.ApplyResources(this.PassLabel, "PassLabel");
			this.PassLabel.Name = "PassLabel";
			// 
			// PassTextBox
			// 
            resources.ApplyResources(this.PassTextBox, "PassTextBox");
			this.PassTextBox.Name = "PassTextBox";
			// 
			// linkLabel1
			// 
			resources.ApplyResources(this.linkLabel1, "linkLabel1");
			this.linkLabel1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Click += new System.EventHandler(this.linkLabel1_Click);
			// 
			// linkLabel2
			// 
			this.linkLabel2.ForeColor = System.Drawing.SystemColors.ControlText;
			resources.ApplyResources(this.linkLabel2, "linkLabel2");
			this.linkLabel2.Name = "linkLabel2";
			this.linkLabel2.Click += new System.EventHandler(this.linkLabel2_Click);
			// 
			// LoginForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
			this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.Controls.Add(this.linkLabel2);
			this.Controls.Add(this.linkLabel1);
			this.Controls.Add(this.PassTextBox);
			this.Controls.Add(this.PassLabel);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.UsersComboBox);
			this.Controls.Add(this.AutoLoginCheckBox);
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "LoginForm";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.LoginForm_Closing);
			this.ResumeLayout(false);
		}
		#endregion

		public LoginForm(MainForm aForm)
		{
			mainForm = aForm;
			// Fill adds to whatever the table already holds, so clearing first keeps one copy of
			// each user when the form is built again.
			mainForm.ds_users.Clear();
			mainForm.da_users.Fill(mainForm.ds_users,"users");
			// The combo box only exists after InitializeComponent, so binding has to come after
			// it.
			InitializeComponent();
			bindUsers(null);
			// An empty result means no user is flagged; otherwise the text is parsed as that
			// user's Cikl key.
			string lastUser = mainForm.GetExist( "Users", "LastUser=1" );
			if (lastUser != "")
				UsersComboBox.SelectedValue=Convert.ToInt32(lastUser);
			// Called directly so the password and auto-login controls match the selection even
			// when no change event was raised.
			UsersComboBox_SelectedValueChanged(null,EventArgs.Empty);
			// A missing registry value converts to false, so auto-login starts off.
			Boolean autoLogin = System.Convert.ToBoolean(mainForm.mainRegKey.GetValue("AutoLogin"));
			DataRow[] datarow;
			if (UsersComboBox.SelectedValue!=null)
			{
				datarow = mainForm.ds_users.Tables[0].Select("Cikl="+UsersComboBox.SelectedValue);
				// A user with a password never logs in automatically, whatever the registry says.
				if (System.Convert.ToBoolean(datarow[0]["PassExists"]))
					autoLogin=false;
			}
			AutoLoginCheckBox.Checked=autoLogin;
			// With no user to pick, the auto-login box is unchecked and currentUser is left unset.
			if (autoLogin)
			{
				if (UsersComboBox.SelectedValue!=null)
					mainForm.currentUser =UsersComboBox.SelectedValue.ToString();
				else
					AutoLoginCheckBox.Checked=false;
			}
		}
		
		/// <summary>
		/// Setting e.Cancel keeps the dialog open, so the user must fix the problem before leaving.
		/// </summary>
		private void LoginForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// A null selection means the users table is empty, so the Users dialog is opened to
			// create one and the list is rebound.
			if (UsersComboBox.SelectedValue==null)
			{
				MessageBox.Show(Properties.Resources.noUsers);
				e.Cancel = true;
				Users users = new Users(mainForm);
				users.ShowDialog(); 
				users.Dispose();
				bindUsers(null);
				return;
			}
			// PassTextBox.Enabled mirrors the selected row's PassExists, as set in
			// UsersComboBox_SelectedValueChanged.
			if (this.DialogResult==DialogResult.OK&&PassTextBox.Enabled)
			{
				DataRow[] datarow;
				datarow = mainForm.ds_users.Tables[0].Select("Cikl="+UsersComboBox.SelectedValue);
				if (PassTextBox.Text!=datarow[0]["Password"].ToString())
				{
					MessageBox.Show(Properties.Resources.PassIncorrect);
					e.Cancel = true;
					return;
				}
			}
			mainForm.currentUser =UsersComboBox.SelectedValue.ToString();
			// Clearing every flag before setting one leaves the chosen user as the only row with
			// LastUser=1, which the constructor looks up next time.
			mainForm.ExecSQL("update users set LastUser=0");
			mainForm.ExecSQL("update users set LastUser=1 where cikl="+UsersComboBox.SelectedValue);
			mainForm.mainRegKey.SetValue("AutoLogin",this.AutoLoginCheckBox.Checked);
		}

		/// <summary>
		/// The guards cover the moments before the data source is bound and when nothing is
		/// selected, because neither has a row to look up.
		/// </summary>
		private void UsersComboBox_SelectedValueChanged(object sender, System.EventArgs e)
		{
			if (mainForm.ds_users==null)
				return;
			
			if (UsersComboBox.DataSource==null)
				return;
			if (UsersComboBox.SelectedValue==null)
				return;
			DataRow[] datarow;
			datarow = mainForm.ds_users.Tables[0].Select("Cikl="+UsersComboBox.SelectedValue);
			// When PassExists is true, the password box is enabled and auto-login is disabled and
			// unchecked; when it is false, the reverse applies.
			PassTextBox.Enabled=System.Convert.ToBoolean(datarow[0]["PassExists"]);
			AutoLoginCheckBox.Enabled=!System.Convert.ToBoolean(datarow[0]["PassExists"]);
			linkLabel1.Enabled=AutoLoginCheckBox.Enabled;
			if (System.Convert.ToBoolean(datarow[0]["PassExists"]))
				AutoLoginCheckBox.Checked=false;
			PassLabel.Enabled=PassTextBox.Enabled;
		}

		private void menuItem3_Click(object sender, System.EventArgs e)
		{
			// Assigning DialogResult closes the modal form, which runs LoginForm_Closing with the
			// OK result.
			DialogResult=DialogResult.OK; 
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			Application.Exit();
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			// The selection is kept so that bindUsers can restore it after the Users dialog
			// refills the table.
			object selected=UsersComboBox.SelectedValue;
			Users users = new Users(mainForm);
			users.ShowDialog(); 
			users.Dispose();
			bindUsers(selected);
		}

		/// <summary>
		/// Binds the list to the users table. Users clears and refills that table, and Mono's bound
		/// combo then loses its items, so it is bound again after it; selected stays chosen while it
		/// exists, else the first user.
		/// </summary>
		private void bindUsers(object selected)
		{
			UsersComboBox.DataSource=null;
			UsersComboBox.DisplayMember="Name";
			UsersComboBox.ValueMember="Cikl";
			UsersComboBox.DataSource=mainForm.ds_users.Tables[0];
			if (selected!=null)
				UsersComboBox.SelectedValue=selected;
			if (UsersComboBox.SelectedValue==null && UsersComboBox.Items.Count>0)
				UsersComboBox.SelectedIndex=0;
		}

		private void linkLabel1_Click(object sender, System.EventArgs e)
		{
			// Acts as a clickable caption for the checkbox and is enabled or disabled together
			// with it.
			AutoLoginCheckBox.Checked=!AutoLoginCheckBox.Checked;
		}

		private void linkLabel2_Click(object sender, System.EventArgs e)
		{
			if (UsersComboBox.SelectedValue==null)
				return;
			DataRow[] datarow;
			datarow = mainForm.ds_users.Tables[0].Select("Cikl="+UsersComboBox.SelectedValue);
			// An empty question means no reminder is set up for this user.
			if (datarow[0]["RemindQuestion"].ToString()=="")
			{
				MessageBox.Show(Properties.Resources.RemindQuestionNotUsed);
				return;
			}
			Remind remind = new Remind();
			remind.question.Text=datarow[0]["RemindQuestion"].ToString();
			remind.answeris=datarow[0]["RemindAnswer"].ToString();
			// Remind gets the stored answer, and its OK result leads to the stored password being
			// shown.
			if (remind.ShowDialog()==DialogResult.OK)
				MessageBox.Show(Properties.Resources.Password+datarow[0]["Password"].ToString());
			remind.Dispose();
		}
	}
}
