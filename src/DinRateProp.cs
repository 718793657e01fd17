using System;
using System.Drawing;
using System.Windows.Forms;

namespace Homebuh
{
	/// <summary>
	/// Settings of the rate dynamics report: the balances settings without the users choice,
	/// the range starting at the first and last day with rates, and the combo holding the
	/// number of decimals instead of the grouping.
	/// </summary>
	public class DinRateProp : OstatkiProp
	{
		public DinRateProp(MainForm aForm) : base(aForm,"rate")
		{
			InitializeComponent();
			round.SelectedIndex = 0;
		}

		/// <summary>
		/// Index 0 shows two decimals, index 1 four.
		/// </summary>
		public System.Windows.Forms.ComboBox round
		{
			get { return group; }
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DinRateProp));
			this.SuspendLayout();
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			// 
			// round
			// 
			this.round.Items.Clear();
			this.round.Items.Add(resources.GetString("round.Items"));
			this.round.Items.Add(resources.GetString("round.Items1"));
			// 
			// label4, names
			// 
			this.label4.Visible = false;
			this.names.Visible = false;
			// 
			// DinRateProp
			// 
			resources.ApplyResources(this, "$this");
			this.Name = "DinRateProp";
			this.ResumeLayout(false);
		}
	}
}
