using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Homebuh
{
	/// <summary>
	/// The gradient fill of the device's GDI, done in managed code: this platform has no GDI,
	/// so the two vertices are painted with a LinearGradientBrush on the Graphics of the hdc.
	/// </summary>
	public sealed class Win32Helper
	{
		public struct TRIVERTEX
		{
			public int x;
			public int y;
			public ushort Red;
			public ushort Green;
			public ushort Blue;
			public ushort Alpha;

			public TRIVERTEX(int x, int y, Color color)
			{
				this.x = x;
				this.y = y;
				Red = (ushort)(color.R << 8);
				Green = (ushort)(color.G << 8);
				Blue = (ushort)(color.B << 8);
				Alpha = 0;
			}

			public Color Color
			{
				get { return Color.FromArgb(Red >> 8, Green >> 8, Blue >> 8); }
			}
		}

		public struct GRADIENT_RECT
		{
			public uint UpperLeft;
			public uint LowerRight;

			public GRADIENT_RECT(uint upperLeft, uint lowerRight)
			{
				UpperLeft = upperLeft;
				LowerRight = lowerRight;
			}
		}

		/// <summary>dwMode 0 fills left to right, 1 top to bottom; returns true when it drew.</summary>
		public static bool GradientFill(IntPtr hdc, TRIVERTEX[] pVertex, uint dwNumVertex, GRADIENT_RECT[] pMesh, uint dwNumMesh, uint dwMode)
		{
			try
			{
				using (Graphics gr = Graphics.FromHdc(hdc))
				{
					for (int i = 0; i < dwNumMesh; i++)
					{
						TRIVERTEX a = pVertex[pMesh[i].UpperLeft];
						TRIVERTEX b = pVertex[pMesh[i].LowerRight];
						Rectangle rc = Rectangle.FromLTRB(a.x, a.y, b.x, b.y);
						if (rc.Width <= 0 || rc.Height <= 0)
							continue;
						using (LinearGradientBrush brush = new LinearGradientBrush(rc, a.Color, b.Color,
							dwMode == 0 ? LinearGradientMode.Horizontal : LinearGradientMode.Vertical))
							gr.FillRectangle(brush, rc);
					}
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}
}
