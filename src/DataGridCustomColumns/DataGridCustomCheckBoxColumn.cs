/*
 * Grid column for yes/no values that draws a flat check box in each cell and, for editing, hosts a
 * CheckBox bound through its Checked property.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DataGridCustomColumns
{
	/// <summary>
	/// A column of yes/no values shown as check boxes. An empty cell shows NullText and no box.
	/// </summary>
	public class DataGridCustomCheckBoxColumn : DataGridCustomColumnBase
	{
		protected override string GetBoundPropertyName()
		{
			return "Checked";
		}

		protected override Control CreateHostedControl()
		{
			return new CheckBox();
		}

		protected override void PaintValue(Graphics g, Rectangle bounds, object value, Brush foreBrush)
		{
			// Empty cells go to the base painter, which draws NullText instead of a box.
			if (value == null || value == DBNull.Value)
			{
				base.PaintValue(g, bounds, value, foreBrush);
				return;
			}
			// The box is 13 pixels, or 2 less than the row height when that is smaller: a 12-pixel
			// row gets a 10-pixel box, placed 2 pixels from the left edge unless the column is
			// centred or right-aligned.
			int size = Math.Min(13, bounds.Height - 2);
			int x = bounds.X + 2;
			if (Alignment == HorizontalAlignment.Center)
				x = bounds.X + (bounds.Width - size) / 2;
			else if (Alignment == HorizontalAlignment.Right)
				x = bounds.Right - size - 2;
			ControlPaint.DrawCheckBox(g, x, bounds.Y + (bounds.Height - size) / 2, size, size,
				Convert.ToBoolean(value) ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
		}
	}
}
