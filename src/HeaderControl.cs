/*
 * Draws a column header strip for a DataGrid from an off-screen bitmap. Attach copies the header
 * texts and widths of the grid's first table style into Header objects and places the control
 * above the grid. It also allocates the bitmap, which OnPaint draws into, so Attach must run
 * first. A mouse press marks the header under the pointer as pushed, which nudges its text until
 * release.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlServerCe;

namespace Homebuh
{
    public class HeaderControl : Control
    {
        private Brush textBrush;
        private Pen borderPen;
        private Color backColor;
        private Color foreColor;
        private Color borderColor;
        private ArrayList headerList;
        private Graphics gxOff;
        private Bitmap bitmapOff;
        private DataGrid grid;
        internal Point[] m_arrowPoints = new Point[3];
        private Size DropArrowSize = new Size(7, 4);

        public HeaderControl()
        {
            backColor = SystemColors.Control;
            foreColor = SystemColors.ControlText;
            borderPen = new Pen(Color.Black);
            textBrush = new SolidBrush(foreColor);
            headerList = new ArrayList();
            this.Height = 22;
        }

        /// <summary>
        /// Widths, control width and bitmap size are copied here, so call again whenever the grid's
        /// columns or width change.
        /// </summary>
        public void Attach(DataGrid grid)
        {
            this.grid = grid;
            headerList.Clear();
            int leftPos = 0;
            Header column;
            // The grid needs at least one table style. Each Left is the sum of the widths before
            // it: widths 60 and 80 give lefts 0 and 60.
            foreach (DataGridColumnStyle columnStyle in grid.TableStyles[0].GridColumnStyles)
            {
                column = new Header(columnStyle.HeaderText);
                column.Width = columnStyle.Width;
                column.Left = leftPos;
                leftPos += columnStyle.Width;
                headerList.Add(column);
            }
            this.Width = grid.Width;
            this.Left = grid.Left;
            // The bottom row overlaps the grid's top edge: with grid.Top 50 and Height 22 the
            // control spans 29 to 50.
            this.Top = grid.Top - this.Height + 1;
            if (gxOff != null)
            {
                gxOff.Dispose();
                bitmapOff.Dispose();
            }
            bitmapOff = new Bitmap(this.Width, this.Height);
            gxOff = Graphics.FromImage(bitmapOff);

        }

        public Color BackColor
        {
            get
            {
                return backColor;
            }
            set
            {
                backColor = value;
            }
        }

        /// <summary>
        /// A changed colour disposes the old text brush and makes a new one; BorderColor does the
        /// same for the pen.
        /// </summary>
        public Color ForeColor
        {
            get
            {
                return foreColor;
            }
            set
            {
                if (foreColor != value)
                {
                    foreColor = value;
                    textBrush.Dispose();
                    textBrush = new SolidBrush(foreColor);
                }
            }
        }

        public Color BorderColor
        {
            get
            {
                return borderColor;
            }
            set
            {
                if (borderColor != value)
                {
                    borderColor = value;
                    borderPen.Dispose();
                    borderPen = new Pen(borderColor);
                }
            }
        }


        /// <summary>
        /// Everything is drawn into the bitmap and copied to the screen with one DrawImage call.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics gr = gxOff;
            gr.Clear(backColor);

            GradientFill.Fill(gr, this.ClientRectangle, Color.White, Color.LightGray, GradientFill.FillDirection.TopToBottom);

            Rectangle drawArea = Rectangle.Empty;
            int leftPos = 0;
            for (int i = 0; i < headerList.Count; i++)
            {
                Header column = (Header)headerList[i];
                SizeF textSize = gr.MeasureString(column.Text, this.Font);
                // Text is centred vertically and placed 5 pixels from the left, centred, or 5 from
                // the right: an 80-pixel column with 40-pixel text at leftPos 60 puts it at x 65,
                // 80 or 95.
                switch (column.TextAlign)
                {
                    case HorizontalAlignment.Center:
                        drawArea = new Rectangle((int)(column.Width - textSize.Width) / 2 + leftPos, (int)(Height - textSize.Height) / 2, (int)textSize.Width, (int)textSize.Height);
                        break;
                    case HorizontalAlignment.Left:
                        drawArea = new Rectangle(leftPos + 5, (int)(Height - textSize.Height) / 2, (int)textSize.Width, (int)textSize.Height);
                        break;
                    case HorizontalAlignment.Right:
                        drawArea = new Rectangle((int)(column.Width - textSize.Width) - 5 + leftPos, (int)(Height - textSize.Height) / 2, (int)textSize.Width, (int)textSize.Height);
                        break;
                    default:
                        break;
                }
                if (column.Pushed)
                {

                    drawArea.X += 1;
                    drawArea.Y += 1;
                }
                gr.DrawString(column.Text, this.Font, textBrush, drawArea);
                // Each column starts with a border line and a white line beside it, giving a
                // raised edge.
                gr.DrawLine(borderPen, leftPos, 0, leftPos, this.Height);
                using (Pen whitePen = new Pen(Color.White))
                    gr.DrawLine(whitePen, leftPos + 1, 0, leftPos + 1, this.Height);
                leftPos += column.Width;
            }
            DrawBorder(gr);
            e.Graphics.DrawImage(bitmapOff, 0, 0);
        }

        /// <summary>
        /// Headers are tested left to right using Left from Attach; those before the hit are
        /// released, the hit one is pushed and repainted, and later ones keep their state.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            for (int i = 0; i < headerList.Count; i++)
            {
                Header header = (Header)headerList[i];
                Rectangle drawArea = new Rectangle(header.Left, 0, header.Width, this.Height);
                if (drawArea.Contains(e.X, e.Y))
                {
                    header.Pushed = true;
                    Invalidate();
                    return;
                }
                header.Pushed = false;
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            for (int i = 0; i < headerList.Count; i++)
            {
                Header header = (Header)headerList[i];
                if (header.Pushed)
                {
                    header.Pushed = false;
                    Invalidate();
                    return;
                }
            }
        }

        /// <summary>
        /// OnPaint covers the whole control from the bitmap, so any background painted here would
        /// be overdrawn.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            //DO not paint background 
        }

        /// <summary>
        /// Shrunk by one because DrawRectangle draws one pixel past the width and height.
        /// </summary>
        private void DrawBorder(Graphics gr)
        {
            Rectangle rc = this.ClientRectangle;
            rc.Height -= 1;
            rc.Width -= 1;
            gr.DrawRectangle(borderPen, rc);
        }

        /// <summary>
        /// With Height 22 and an 8-point font the top points sit at y = (22 - 4 + 1) / 2 + 4 - 2 =
        /// 11. A down arrow spans xPos - 11 to xPos - 4 with its tip 4 pixels below; an up arrow is
        /// 2 pixels wider with its tip 5 above.
        /// </summary>
        private void PrepareArrowpoints(int xPos, bool arrowDown)
        {
            if (arrowDown)
            {
                m_arrowPoints[0].X = xPos - DropArrowSize.Width - 4;
                m_arrowPoints[0].Y = (Height - DropArrowSize.Height + 1) / 2 +(int)Font.Size/2 - 2;
                m_arrowPoints[1].X = m_arrowPoints[0].X + DropArrowSize.Width;
                m_arrowPoints[1].Y = m_arrowPoints[0].Y;
                m_arrowPoints[2].X = m_arrowPoints[0].X + DropArrowSize.Width / 2;
                m_arrowPoints[2].Y = m_arrowPoints[0].Y + DropArrowSize.Height;
            }
            else  //Up arrow
            {
                m_arrowPoints[0].X = xPos - DropArrowSize.Width - 4;
                m_arrowPoints[0].Y = (Height - DropArrowSize.Height + 1) / 2 + (int)Font.Size / 2 - 2;
                m_arrowPoints[1].X = m_arrowPoints[0].X + DropArrowSize.Width + 2;
                m_arrowPoints[1].Y = m_arrowPoints[0].Y;
                m_arrowPoints[2].X = m_arrowPoints[0].X + DropArrowSize.Width / 2 + 1;
                m_arrowPoints[2].Y = m_arrowPoints[0].Y - DropArrowSize.Height -1;
            }
        }
    }

    /// <summary>
    /// Holds one column's text, width and alignment, plus the left offset and pushed state that
    /// HeaderControl sets.
    /// </summary>
    public class Header
    {
        private string text;
        internal bool ascending;
        private int width;
        private HorizontalAlignment textAlign;
        internal bool Pushed;
        internal int Left;

        public Header(string text)
        {
            this.text = text;
            ascending = false;
            textAlign = HorizontalAlignment.Left;
        }

        public HorizontalAlignment TextAlign
        {
            get
            {
                return textAlign;
            }
            set
            {
                textAlign = value;
            }
        }

        public int Width
        {
            get
            {
                return width;
            }
            set
            {
                width = value;
            }
        }

        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
            }
        }

    }
}
