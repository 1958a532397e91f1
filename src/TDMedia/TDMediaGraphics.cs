using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace TDMedia
{
	/// <summary>
	/// Graphics shared by the media players: start-up of GDI+ and drawing into a caller's pixel
	/// buffer (0xAARRGGBB, row-major).
	/// </summary>
	public static class TDMediaGraphics
	{
		private static readonly object MyLock = new object();
		private static bool MyStartUp;

		/// <summary>
		/// Starts GDI+ once (loads it and checks that a bitmap can be drawn); safe to call again.
		/// </summary>
		public static void StartUp()
		{
			lock (MyLock)
			{
				if (MyStartUp)
					return;
				using (Bitmap Bitmap = new Bitmap(1, 1, PixelFormat.Format32bppArgb))
				using (Graphics Graphics = Graphics.FromImage(Bitmap))
				{
					Graphics.Clear(Color.Transparent);
				}
				MyStartUp = true;
			}
		}
		/// <summary>
		/// Runs Draw on a Graphics over a bitmap holding the buffer's pixels (Width x Height) and
		/// copies the result back into the buffer. (A bitmap made on the buffer's own address is
		/// not written through under libgdiplus, so the pixels are copied in and out.) False when
		/// the buffer is missing or too small.
		/// </summary>
		internal static bool DrawMemory(uint[] Memory, int Width, int Height, Action<Graphics> Draw)
		{
			if (Memory == null || Width < 1 || Height < 1 || (long)Width * Height > Memory.LongLength)
				return false;

			StartUp();

			int[] Pixels = (int[])(object)Memory;
			Rectangle Rect = new Rectangle(0, 0, Width, Height);

			using (Bitmap Target = new Bitmap(Width, Height, PixelFormat.Format32bppArgb))
			{
				BitmapData Data = Target.LockBits(Rect, ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
				for (int Y = 0; Y < Height; Y++)
					Marshal.Copy(Pixels, Y * Width, Data.Scan0 + Y * Data.Stride, Width);
				Target.UnlockBits(Data);

				using (Graphics Graphics = Graphics.FromImage(Target))
				{
					Draw(Graphics);
				}

				Data = Target.LockBits(Rect, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
				for (int Y = 0; Y < Height; Y++)
					Marshal.Copy(Data.Scan0 + Y * Data.Stride, Pixels, Y * Width, Width);
				Target.UnlockBits(Data);
			}
			return true;
		}
		/// <summary>
		/// A System.Drawing colour from 0xAARRGGBB.
		/// </summary>
		internal static Color ToColor(uint Color)
		{
			return System.Drawing.Color.FromArgb(unchecked((int)Color));
		}
	}
}
