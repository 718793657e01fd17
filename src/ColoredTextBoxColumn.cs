/*
 * Draws one DataGrid text column with per-row colours, a gradient for the selected row and a pale
 * yellow last row. For each cell, Paint raises NeedBackground so a handler can swap that row's
 * brushes. It then decides selection from the colour of the grid's back brush, fills the cell
 * through DrawBackground and writes the value formatted by FormatText with the shared
 * StringFormat. Brushes that Paint creates are disposed in the same call.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Homebuh
{
    // ReSharper disable InconsistentNaming
    internal class ColoredTextBoxColumn : DataGridTextBoxColumn
    // ReSharper restore InconsistentNaming
    {
        private Font myFont = new Font("Tahoma", 8);
        private StringFormat _stringFormat;
        /// <summary>
        /// When true, the last row of the list is drawn as a pale yellow footer; defaults to true.
        /// </summary>
        private bool _footer = true;
        
        public bool Footer
        {
            get
            {
                return _footer;
            }
            set
            {
                _footer = value;
            }
        }

        /// <summary>
        /// A selected cell gets a vertical gradient from the highlight colour lightened by 50 per
        /// channel to the same colour darkened by 50, each channel clamped to 0..255; a highlight
        /// of (0,120,215) gives (50,170,255) down to (0,70,165). Other cells are filled flat with
        /// the brush Paint chose.
        /// </summary>
        protected virtual void DrawBackground(Graphics g, Rectangle bounds, int rowNum, Brush backBrush, bool selected)
        {
            if (selected)
            {
                int cR = Math.Min(255, SystemColors.Highlight.R + 50);
                int cG = Math.Min(255, SystemColors.Highlight.G + 50);
                int cB = Math.Min(255, SystemColors.Highlight.B + 50);
                int eR = Math.Max(0, SystemColors.Highlight.R - 50);
                int eG = Math.Max(0, SystemColors.Highlight.G - 50);
                int eB = Math.Max(0, SystemColors.Highlight.B - 50);

                GradientFill.Fill(g, bounds, Color.FromArgb(cR * 100 / 100, cG * 100 / 100, cB * 100 / 100),
                       Color.FromArgb(eR * 100 / 100, eG * 100 / 100, eB * 100 / 100), GradientFill.FillDirection.TopToBottom);
                return;
            }
                g.FillRectangle(backBrush, bounds);

        }
        /// <summary>
        /// Null and DBNull give NullText; IFormattable values use Format and FormatInfo,
        /// IConvertible values only FormatInfo, and anything else falls back to ToString.
        /// </summary>
        protected virtual string FormatText(object cellData)
        {
            string result;
            if (cellData == null || DBNull.Value == cellData)

                result = NullText;
            else
                if (cellData is IFormattable)
                    result = ((IFormattable)cellData).ToString(Format, FormatInfo);
                else if (cellData is IConvertible)
                    result = ((IConvertible)cellData).ToString(FormatInfo);
                else
                    result = cellData.ToString();
            return result;
        }

        /// <summary>
        /// The field is assigned before Alignment is set, so the setter's reads of this property
        /// find the new object instead of recursing.
        /// </summary>
        public StringFormat StringFormat
        {
            get
            {
                if (_stringFormat == null)
                {
                    _stringFormat = new StringFormat();

                    Alignment = HorizontalAlignment.Left;
                }
                return _stringFormat;
            }
        }

        public virtual HorizontalAlignment Alignment
        {
            get
            {
                if (StringFormat.Alignment == StringAlignment.Center)
                {
                    return HorizontalAlignment.Center;
                }
                else if (StringFormat.Alignment == StringAlignment.Far)
                {
                    return HorizontalAlignment.Right;
                }
                else
                {
                    return HorizontalAlignment.Left;
                }
            }
            set
            {
                if (Alignment != value)
                {
                    StringFormat.Alignment =
                        (value == HorizontalAlignment.Center) ? StringAlignment.Center :
                        ((value == HorizontalAlignment.Right) ? StringAlignment.Far :
                        StringAlignment.Near);
                }
            }
        }

        public delegate void NeedBackgroundEventHandler(object sender, NeedBackgroundEventArgs e);
        /// <summary>
        /// Raised for each painted cell before drawing; a handler may replace BackBrush and
        /// ForeBrush on the args to colour that row.
        /// </summary>
        public event NeedBackgroundEventHandler NeedBackground;
        public class NeedBackgroundEventArgs : EventArgs
        {

            private int rowNum;
            private object cellData;
            private Brush backBrush;
            private Brush foreBrush;

            public int RowNum
            {
                get
                {
                    return rowNum;
                }
            }


            public object CellData
            {
                get
                {
                    return cellData;
                }
            }

            public NeedBackgroundEventArgs(object cellData, int rowNum, Brush backBrush, Brush foreBrush)
            {
                this.rowNum = rowNum;
                this.cellData = cellData;
                this.backBrush = backBrush;
                this.foreBrush = foreBrush;
            }

            public Brush BackBrush
            {
                set
                {
                    backBrush = value;
                }

                get
                {
                    return backBrush;
                }
            }
            public Brush ForeBrush
            {
                set
                {
                    foreBrush = value;
                }

                get
                {
                    return foreBrush;
                }
            }
        }

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
        {
            // Mono repaints the grid while its list is being cleared, before it drops the old rows.
            if (rowNum >= source.Count)
                return;
            
            // The args start with the grid's brushes, so with no handler the cell keeps the grid's
            // colours.
            NeedBackgroundEventArgs e = new NeedBackgroundEventArgs(
                this.PropertyDescriptor.GetValue(source.List[rowNum]),
                rowNum, backBrush, foreBrush);
            if (NeedBackground != null)
                NeedBackground(this, e);

            bool selected;
            // The grid must pass a SolidBrush; any other brush type throws InvalidCastException
            // here.
            Color sbc = ((SolidBrush)backBrush).Color;

            // Any back brush that is not pure white counts as selected.
            selected = (sbc.ToArgb() != Color.White.ToArgb());

            // An unselected last row with Footer on gets Yellow plus 100 per channel, clamped at
            // 255, which is (255,255,100). Other unselected rows use the handler's brush.
            Brush brush = selected ? backBrush : ((source.Count - 1 == rowNum && _footer) ? new System.Drawing.SolidBrush(Color.FromArgb(Color.Yellow.R + 100 > 255 ? 255 : Color.Yellow.R + 100, Color.Yellow.G + 100 > 255 ? 255 : Color.Yellow.G + 100 , Color.Yellow.B + 100 > 255 ? 255 : Color.Yellow.B + 100)) : e.BackBrush);

            DrawBackground(g, bounds, rowNum, brush, selected);
            // Only the footer brush made above is neither the grid's nor the handler's, so only it
            // is freed; handler brushes stay the handler's to dispose.
            if (brush != backBrush && brush != e.BackBrush)
                brush.Dispose();
            // Text sits 2 pixels inside each edge: a 100x20 cell gives a 96x16 text rectangle.
            bounds.Inflate(-2, -2);

            RectangleF rect = new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);

            object dataVal = this.PropertyDescriptor.GetValue(source.List[rowNum]);

            // A DateTime equal to the value built below keeps its background but gets no text;
            // conversion errors are swallowed and the value is drawn.
            if (dataVal != null && dataVal.GetType() == Type.GetType("System.DateTime"))
            {

                try
                {
                    DateTime dt = Convert.ToDateTime(dataVal);

                    if (dt.ToFileTime() == new DateTime(1900, 1, 1).ToFileTime())
                        return;
                }
                catch { }
            }

            // Selected footer text uses the same pale yellow; other selected text uses the grid's
            // fore brush, and unselected text uses the handler's.
            Brush textBrush = selected ? ((source.Count - 1 == rowNum && _footer)  ? new System.Drawing.SolidBrush (Color.FromArgb(Color.Yellow.R + 100 > 255 ? 255 : Color.Yellow.R + 100, Color.Yellow.G + 100 > 255 ? 255 : Color.Yellow.G + 100 , Color.Yellow.B + 100 > 255 ? 255 : Color.Yellow.B + 100)) : foreBrush) : e.ForeBrush;
            g.DrawString(FormatText(dataVal), myFont, textBrush, rect, StringFormat);
            if (textBrush != foreBrush && textBrush != e.ForeBrush)
                textBrush.Dispose();
        }

    }
}
