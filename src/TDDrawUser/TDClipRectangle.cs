using System.Drawing;

namespace TDDrawUser
{
	/// <summary>A clip rectangle that maps rectangles given relative to its corner into it.</summary>
	public class TDClipRectangle
	{
		private Rectangle MyRect;

		public TDClipRectangle(int X, int Y, int Width, int Height)
		{
			this.MyRect = new Rectangle(X, Y, Width, Height);
		}

		/// <summary>The rectangle X, Y, Width, Height moved by the clip's corner and cut to the clip.</summary>
		public Rectangle GetRect(int X, int Y, int Width, int Height)
		{
			return Rectangle.Intersect(this.MyRect, new Rectangle(this.MyRect.X + X, this.MyRect.Y + Y, Width, Height));
		}
	}
}
