using System;
using System.Drawing;

namespace TDDraw
{
	/// <summary>
	/// Geometry of a pixel block turned around its centre.
	/// </summary>
	public static class TDDrawMemoryRotation
	{
		/// <summary>
		/// The bounds of a Width x Height block turned by Angle degrees around its centre,
		/// relative to the block's unturned top-left corner (X, Y are zero or negative).
		/// </summary>
		public static Rectangle GetRotationRect(int Width, int Height, float Angle)
		{
			double Radian = Angle * Math.PI / 180.0;
			double Cos = Math.Abs(Math.Cos(Radian));
			double Sin = Math.Abs(Math.Sin(Radian));
			int W = (int)Math.Ceiling(Width * Cos + Height * Sin - 1e-6);
			int H = (int)Math.Ceiling(Width * Sin + Height * Cos - 1e-6);
			W = Math.Max(W, 0);
			H = Math.Max(H, 0);
			int X = (int)Math.Floor((Width - W) / 2.0);
			int Y = (int)Math.Floor((Height - H) / 2.0);
			return new Rectangle(X, Y, W, H);
		}
	}
}
