#region using

using System.Windows.Forms;

#endregion

namespace DataGridCustomColumns
{
	/// <summary>
	/// Represents a column whose cells contain DateTimePickers.
	/// </summary>
	public class DataGridCustomDateTimePickerColumn : DataGridCustomColumnBase
	{			
		#region Public accessors

		///<summary>
		/// Gets the hosted DateTimePicker control.
		///</summary>
		public virtual DateTimePicker DateTimePicker
		{
			// Null when the hosted control was created as something other than a DateTimePicker,
			// so a subclass overriding CreateHostedControl must keep returning one.
			get { return HostedControl as DateTimePicker; }
		}

		#endregion
				
		#region Overriden methods
		
		/// <summary>Gets the property used for data-binding. </summary>
		/// <returns> Gets the data-bound property used to assign the date for a DateTimePicker.</returns>
		protected override string GetBoundPropertyName()
		{
			// Data binding writes the cell's date through DateTimePicker.Value, so the bound
			// column must hold DateTime values.
			return "Value";
		}	

		/// <summary>Creates the hosted DateTimePicker control. </summary>
		/// <returns>Returns a DateTimePicker to host within the cell of this column.</returns>
		protected override Control CreateHostedControl()
		{
			DateTimePicker result = new DateTimePicker();
			// Short format keeps the date alone inside the narrow grid cell.
			result.Format = DateTimePickerFormat.Short;
			return result;
		}	
		#endregion

	}	//	End class DataGridCustomDateTimePickerColumn
}
