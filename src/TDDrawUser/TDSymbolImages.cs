/*
 * Builds the stop symbol on first use of StopLarge by drawing into a 30 x 30 ARGB bitmap and
 * wrapping it in a TDDrawImage. Later reads return that same cached instance.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using TDDraw;

namespace TDDrawUser
{
	/// <summary>Symbol images the drawn controls use.</summary>
	public static class TDSymbolImages
	{
		private static TDDrawImage MyStopLarge;

		/// <summary>A 30 x 30 stop sign: a red disc with a white bar, on transparent.</summary>
		public static TDDrawImage StopLarge
		{
			get
			{
				if (MyStopLarge == null)
				{
					using (Bitmap Bitmap = new Bitmap(30, 30, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
					{
						using (Graphics Graphics = Graphics.FromImage(Bitmap))
						{
							Graphics.SmoothingMode = SmoothingMode.AntiAlias;
							Graphics.Clear(Color.Transparent);
							// The disc spans pixels 1 to 28, and the 2-pixel ring is centred on 2
							// to 27. Both stay inside the 30-pixel bitmap with room for the
							// anti-aliased edge.
							using (SolidBrush Brush = new SolidBrush(Color.FromArgb(255, 220, 40, 40)))
								Graphics.FillEllipse(Brush, 1, 1, 27, 27);
							using (Pen Pen = new Pen(Color.White, 2))
								Graphics.DrawEllipse(Pen, 2, 2, 25, 25);
							// The bar covers x 7 to 23 and y 13 to 17, which centres it on the
							// disc.
							Graphics.FillRectangle(Brushes.White, 7, 13, 16, 4);
						}
						MyStopLarge = new TDDrawImage(Bitmap, true);
					}
				}
				return MyStopLarge;
			}
		}
	}
}
