/*
 * A dialog that lists the columns of the grid's first table style and lets the user move the
 * selected one up or down. The columns ArrayList and the list box items are kept in the same
 * order. OK rebuilds the table style in that order and writes each column's width and index under
 * a registry key named after the grid. Cancel leaves the grid as it was, because only the separate
 * list was reordered.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Homebuh
{
	/// <summary>
	/// Порядок колонок грида.
	/// </summary>
	public class ColOrder : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.ListBox columnsListBox;
		private Homebuh.GradientFilledButton upButton;
		private Homebuh.GradientFilledButton downButton;
		private SizableColumnHeaderDataGrid grid;
		// колонки в порядке списка
		private ArrayList columns;

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColOrder));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.columnsListBox = new System.Windows.Forms.ListBox();
			this.upButton = new Homebuh.GradientFilledButton();
			this.downButton = new Homebuh.GradientFilledButton();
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
			// columnsListBox
			// 
			resources.ApplyResources(this.columnsListBox, "columnsListBox");
			this.columnsListBox.Name = "columnsListBox";
			// 
			// upButton
			// 
			resources.ApplyResources(this.upButton, "upButton");
			this.upButton.Name = "upButton";
			this.upButton.Click += new System.EventHandler(this.upButton_Click);
			// 
			// downButton
			// 
			resources.ApplyResources(this.downButton, "downButton");
			this.downButton.Name = "downButton";
			this.downButton.Click += new System.EventHandler(this.downButton_Click);
			// 
			// ColOrder
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.downButton);
			this.Controls.Add(this.upButton);
			this.Controls.Add(this.columnsListBox);
			this.Menu = this.mainMenu1;
			this.Name = "ColOrder";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// конструктор - список колонок грида в текущем порядке
		/// </summary>
		public ColOrder(SizableColumnHeaderDataGrid aGrid)
		{
			grid = aGrid;
			InitializeComponent();
			columns = new ArrayList();
			foreach (DataGridColumnStyle dc in grid.TableStyles[0].GridColumnStyles)
			{
				columns.Add(dc);
				// заголовки многовалютных колонок в две строки
				columnsListBox.Items.Add(dc.HeaderText != "" ? dc.HeaderText.Replace("\n", " ") : dc.MappingName);
			}
			// Selecting the first item lets up and down work at once; an empty grid leaves no
			// selection, and moveColumn then returns early.
			if (columns.Count > 0) columnsListBox.SelectedIndex = 0;
		}

		// сдвиг выбранной колонки на shift позиций
		private void moveColumn(int shift)
		{
			int i = columnsListBox.SelectedIndex;
			// With three columns, moving index 0 up gives -1 and moving index 2 down gives 3, so
			// both are ignored; no selection (-1) is ignored too.
			if (i < 0 || i + shift < 0 || i + shift >= columns.Count) return;
			object dc = columns[i];
			// Removing and then inserting at i+shift swaps neighbours: [A,B,C] with i=1 and shift
			// 1 becomes [A,C] and then [A,C,B].
			columns.RemoveAt(i);
			columns.Insert(i + shift, dc);
			object item = columnsListBox.Items[i];
			columnsListBox.Items.RemoveAt(i);
			columnsListBox.Items.Insert(i + shift, item);
			// The selection follows the moved column, so repeated clicks keep moving the same one.
			columnsListBox.SelectedIndex = i + shift;
		}

		private void upButton_Click(object sender, System.EventArgs e)
		{
			moveColumn(-1);
		}

		private void downButton_Click(object sender, System.EventArgs e)
		{
			moveColumn(1);
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			// переставляем колонки так же, как MainForm.loadColumns, и сразу запоминаем порядок и ширину,
			//	чтобы он пережил следующее построение грида
			RegistryKey kk = Registry.CurrentUser.CreateSubKey("Software\\SolmeRio\\HomeBuh\\" + grid.Name);
			grid.TableStyles[0].GridColumnStyles.Clear();
			for (int i = 0; i < columns.Count; i++)
			{
				DataGridColumnStyle dc = (DataGridColumnStyle)columns[i];
				grid.TableStyles[0].GridColumnStyles.Add(dc);
				kk.SetValue(dc.MappingName + "Width", dc.Width);
				// The saved index is the new position and the saved width is the column's current
				// width.
				kk.SetValue(dc.MappingName + "Index", i);
			}
			kk.Close();
			// Mono binds the re-added columns when the table style is added again
			DataGridTableStyle ts = grid.TableStyles[0];
			grid.TableStyles.Remove(ts);
			grid.TableStyles.Add(ts);
			grid.Refresh();
			this.DialogResult = DialogResult.OK;
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
	}
}
