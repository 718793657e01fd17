/*
 * Draws a button entirely by itself, since all painting goes through OnPaint. The colour,
 * direction and Selected setters, the text, enabled and focus changes, and mouse down and up all
 * just store state and call Invalidate, so OnPaint redraws from the fields. While the mouse is
 * held down the gradient colours are swapped, and Selected thickens the border and bolds the text.
 * Releasing Space or Enter raises Click.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Homebuh
{
	/// <summary>
	/// An owner-drawn button painted with a gradient (the device's Button cannot be owner-drawn).
	/// </summary>
	public class GradientFilledButton : Control
	{
		private Color startColor = SystemColors.Window;
		private Color endColor = SystemColors.ControlDark;
		private GradientFill.FillDirection fillDirection = GradientFill.FillDirection.LeftToRight;
		private bool selected;
		private bool pressed;

		public GradientFilledButton()
		{
			// With the empty OnPaintBackground, this leaves all drawing to OnPaint, so nothing
			// erases the control before the gradient is drawn.
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer, true);
		}

		public Color StartColor
		{
			get { return startColor; }
			set { startColor = value; Invalidate(); }
		}

		public Color EndColor
		{
			get { return endColor; }
			set { endColor = value; Invalidate(); }
		}

		public GradientFill.FillDirection FillDirection
		{
			get { return fillDirection; }
			set { fillDirection = value; Invalidate(); }
		}

		public bool Selected
		{
			get { return selected; }
			set { selected = value; Invalidate(); }
		}

		/// <summary>
		/// Left empty because OnPaint fills the whole client rectangle itself.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics gr = e.Graphics;
			Rectangle rc = ClientRectangle;
			// A zero-size control has nothing to draw, so it returns before any fill.
			if (rc.Width <= 0 || rc.Height <= 0)
				return;
			// A pressed button swaps its colours.
			Color c1 = pressed ? endColor : startColor;
			Color c2 = pressed ? startColor : endColor;
			// If the gradient fill reports failure, a solid fill in c2, the current end colour,
			// covers the area instead.
			if (!GradientFill.Fill(gr, rc, c1, c2, fillDirection))
				using (Brush b = new SolidBrush(c2))
					gr.FillRectangle(b, rc);
			// Width minus 1 keeps the right and bottom edges inside the client area. For 100x30
			// unselected that is 0,0,99,29; when selected, the 2-pixel pen is offset by 1.
			using (Pen pen = new Pen(selected ? SystemColors.Highlight : SystemColors.ControlDarkDark, selected ? 2 : 1))
				gr.DrawRectangle(pen, selected ? 1 : 0, selected ? 1 : 0, rc.Width - (selected ? 2 : 1), rc.Height - (selected ? 2 : 1));
			if (Focused)
			{
				Rectangle focus = rc;
				// Inset by 3 so the focus rectangle sits inside even the 2-pixel selected border.
				focus.Inflate(-3, -3);
				ControlPaint.DrawFocusRectangle(gr, focus);
			}
			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Center;
			sf.LineAlignment = StringAlignment.Center;
			// Both branches create a new font, so disposing it does not touch the control's own
			// Font.
			using (Font font = selected ? new Font(Font, FontStyle.Bold) : new Font(Font, Font.Style))
			using (Brush textBrush = new SolidBrush(Enabled ? ForeColor : SystemColors.GrayText))
				gr.DrawString(Text, font, textBrush, rc, sf);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			pressed = true;
			// Taking focus draws the focus rectangle and sends later keys to OnKeyUp.
			Focus();
			Invalidate();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			pressed = false;
			Invalidate();
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);
			if (e.KeyCode == Keys.Space || e.KeyCode == Keys.Enter)
				OnClick(EventArgs.Empty);
		}

		/// <summary>
		/// Each of these changes alters what OnPaint draws, so each one asks for a repaint.
		/// </summary>
		protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); Invalidate(); }
		protected override void OnEnabledChanged(EventArgs e) { base.OnEnabledChanged(e); Invalidate(); }
		protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Invalidate(); }
		protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); Invalidate(); }
	}
}
