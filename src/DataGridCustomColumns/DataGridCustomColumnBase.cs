using System;
using System.Drawing;
using System.Windows.Forms;

namespace DataGridCustomColumns
{
	/// <summary>
	/// A grid column that paints its own cells and, unless it is read-only, shows an editing
	/// control over the current cell.
	/// </summary>
	public class DataGridCustomColumnBase : DataGridTextBoxColumn
	{
		private Control hostedControl;
		private DataGrid owner;
		private bool footer;

		/// <summary>The grid that hosts the editing control.</summary>
		public DataGrid Owner
		{
			get { return owner; }
			set { owner = value; }
		}

		/// <summary>Paints the last row as the grid's totals row.</summary>
		public bool Footer
		{
			get { return footer; }
			set { footer = value; }
		}

		/// <summary>
		/// The editing control, made on first need and bound to this column's field of the
		/// grid's current row. Read-only columns get none.
		/// </summary>
		public Control HostedControl
		{
			get
			{
				if (hostedControl == null && owner != null && !ReadOnly)
				{
					hostedControl = CreateHostedControl();
					hostedControl.Visible = false;
					hostedControl.Font = owner.Font;
					owner.Controls.Add(hostedControl);
					hostedControl.DataBindings.Add(GetBoundPropertyName(), owner.DataSource, MappingName, true);
				}
				return hostedControl;
			}
		}

		protected virtual string GetBoundPropertyName()
		{
			throw new NotImplementedException();
		}

		protected virtual Control CreateHostedControl()
		{
			throw new NotImplementedException();
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			// Any back colour but white marks a selected cell, as in the other columns.
			bool selected = ((SolidBrush)backBrush).Color.ToArgb() != Color.White.ToArgb();
			if (!selected && footer && rowNum == source.Count - 1)
				backBrush = new SolidBrush(Color.FromArgb(255, 255, 100));
			g.FillRectangle(backBrush, bounds);
			PaintValue(g, bounds, GetColumnValueAtRow(source, rowNum), foreBrush);
			if (owner != null && !ReadOnly && rowNum == owner.CurrentRowIndex)
				placeHostedControl();
		}

		/// <summary>Draws the cell's value as text.</summary>
		protected virtual void PaintValue(Graphics g, Rectangle bounds, object value, Brush foreBrush)
		{
			string text;
			if (value == null || value == DBNull.Value)
				text = NullText;
			else if (value is IFormattable)
				text = ((IFormattable)value).ToString(Format, FormatInfo);
			else
				text = value.ToString();
			StringFormat sf = new StringFormat();
			sf.Alignment = Alignment == HorizontalAlignment.Center ? StringAlignment.Center : (Alignment == HorizontalAlignment.Right ? StringAlignment.Far : StringAlignment.Near);
			sf.LineAlignment = StringAlignment.Center;
			g.DrawString(text, DataGridTableStyle.DataGrid.Font, foreBrush, bounds, sf);
		}

		/// <summary>
		/// Puts the editing control over the current cell when that cell is in this column and
		/// wholly visible. The column's position is looked up each time: columns can be reordered.
		/// </summary>
		void placeHostedControl()
		{
			DataGridCell cell = owner.CurrentCell;
			Rectangle r = owner.GetCellBounds(cell.RowNumber, cell.ColumnNumber);
			HostedControl.Bounds = r;
			HostedControl.Visible = cell.ColumnNumber == DataGridTableStyle.GridColumnStyles.IndexOf(this) &&
				owner.HitTest(r.Left, r.Top).Type == DataGrid.HitTestType.Cell &&
				owner.HitTest(r.Right - 1, r.Bottom - 1).Type == DataGrid.HitTestType.Cell;
		}

		/// <summary>The hosted control does the editing, not the text box of the base.</summary>
		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string displayText, bool cellIsVisible)
		{
		}
	}
}
