/*
 * Fills a rectangle with a two-colour gradient: a start-colour vertex at the top-left and an
 * end-colour vertex at the bottom-right, joined by one gradient rectangle. The direction value is
 * passed as the mode.
 */
using System;
using System.Drawing;

namespace Homebuh
{
    public sealed class GradientFill
    {
        public enum FillDirection
        {
            LeftToRight = 0,
            TopToBottom = 1
        }
        public static bool Fill(Graphics gr, Rectangle rc, Color startColor, Color endColor, FillDirection fillDir)
        {
            Win32Helper.TRIVERTEX[] tva = new Win32Helper.TRIVERTEX[2];
            tva[0] = new Win32Helper.TRIVERTEX(rc.X, rc.Y, startColor);
            tva[1] = new Win32Helper.TRIVERTEX(rc.Right, rc.Bottom, endColor);
            Win32Helper.GRADIENT_RECT[] gra = new Win32Helper.GRADIENT_RECT[1] { new Win32Helper.GRADIENT_RECT(0, 1) };

            // The device context is released before returning so the Graphics can be drawn on
            // again.
            IntPtr hdc = gr.GetHdc();
            bool bRes = Win32Helper.GradientFill(hdc, tva, (uint)tva.Length, gra, (uint)gra.Length, (uint)fillDir);
            gr.ReleaseHdc(hdc);
            return bRes;
        }

    }
}
