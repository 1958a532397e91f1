using System.Drawing;

namespace TDDraw
{
	/// <summary>
	/// Geometry of an image drawn turned.
	/// </summary>
	public static class TDDrawImageRotation
	{
		/// <summary>
		/// The bounds of Image drawn into X, Y, Width, Height (keeping its aspect ratio, as
		/// the caller sized that rectangle) and turned by Angle degrees around its centre.
		/// </summary>
		public static Rectangle GetImageRotationRectAR(int X, int Y, int Width, int Height, TDDrawImage Image, float Angle)
		{
			Rectangle Rect = TDDrawMemoryRotation.GetRotationRect(Width, Height, Angle);
			Rect.Offset(X, Y);
			return Rect;
		}
	}
}
