using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using TDDraw;

namespace TDDrawUser
{
	/// <summary>
	/// Writes an image as an icon file: one 32-bit image with alpha (and its AND mask), at most
	/// 256 x 256; a larger image is scaled down to fit, keeping its proportions.
	/// </summary>
	public static class TDDrawIcon
	{
		private const int MaxSize = 256;

		/// <summary>The size in bytes of the icon file SaveImageToFileIcon writes; 0 without an image.</summary>
		public static long GetImageToFileIconSize(TDDrawImage Image)
		{
			if (Image == null || !Image.HasMemory || Image.Width < 1 || Image.Height < 1) { return 0; }
			Size Size = GetIconSize(Image.Width, Image.Height);
			return 6 + 16 + GetImageDataSize(Size.Width, Size.Height);
		}

		/// <summary>Saves the image as an icon file; false when it could not be written.</summary>
		public static bool SaveImageToFileIcon(string FilePath, TDDrawImage Image)
		{
			if (string.IsNullOrEmpty(FilePath) || Image == null || !Image.HasMemory || Image.Width < 1 || Image.Height < 1) { return false; }
			try
			{
				int Width, Height;
				uint[] Pixels = GetIconPixels(Image, out Width, out Height);
				int DataSize = GetImageDataSize(Width, Height);
				using (FileStream Stream = new FileStream(FilePath, FileMode.Create, FileAccess.Write))
				using (BinaryWriter Writer = new BinaryWriter(Stream))
				{
					// ICONDIR
					Writer.Write((ushort)0);
					Writer.Write((ushort)1);
					Writer.Write((ushort)1);
					// ICONDIRENTRY (256 is written as 0)
					Writer.Write((byte)(Width >= MaxSize ? 0 : Width));
					Writer.Write((byte)(Height >= MaxSize ? 0 : Height));
					Writer.Write((byte)0);
					Writer.Write((byte)0);
					Writer.Write((ushort)1);
					Writer.Write((ushort)32);
					Writer.Write(DataSize);
					Writer.Write(6 + 16);
					// BITMAPINFOHEADER; the height counts the colour rows and the mask rows.
					Writer.Write(40);
					Writer.Write(Width);
					Writer.Write(Height * 2);
					Writer.Write((ushort)1);
					Writer.Write((ushort)32);
					Writer.Write(0);
					Writer.Write(Width * Height * 4 + GetMaskStride(Width) * Height);
					Writer.Write(0);
					Writer.Write(0);
					Writer.Write(0);
					Writer.Write(0);
					// Colour rows bottom up, BGRA.
					for (int y = Height - 1; y >= 0; y--)
					{
						for (int x = 0; x < Width; x++)
						{
							Writer.Write(Pixels[y * Width + x]);
						}
					}
					// AND mask bottom up: a set bit is a transparent pixel.
					int Stride = GetMaskStride(Width);
					for (int y = Height - 1; y >= 0; y--)
					{
						byte[] Row = new byte[Stride];
						for (int x = 0; x < Width; x++)
						{
							if ((Pixels[y * Width + x] >> 24) == 0) { Row[x >> 3] |= (byte)(0x80 >> (x & 7)); }
						}
						Writer.Write(Row);
					}
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		private static Size GetIconSize(int Width, int Height)
		{
			if (Width <= MaxSize && Height <= MaxSize) { return new Size(Width, Height); }
			if (Width >= Height) { return new Size(MaxSize, Math.Max(1, (int)((long)Height * MaxSize / Width))); }
			return new Size(Math.Max(1, (int)((long)Width * MaxSize / Height)), MaxSize);
		}

		private static int GetMaskStride(int Width)
		{
			return ((Width + 31) / 32) * 4;
		}

		private static int GetImageDataSize(int Width, int Height)
		{
			return 40 + Width * Height * 4 + GetMaskStride(Width) * Height;
		}

		/// <summary>The image's pixels (0xAARRGGBB), scaled down to the icon size when needed.</summary>
		private static uint[] GetIconPixels(TDDrawImage Image, out int Width, out int Height)
		{
			Size Size = GetIconSize(Image.Width, Image.Height);
			Width = Size.Width;
			Height = Size.Height;
			if (Size == Image.Size) { return Image.Memory; }
			using (Bitmap Source = Image.ToBitmap())
			using (Bitmap Target = new Bitmap(Width, Height, PixelFormat.Format32bppArgb))
			{
				using (Graphics G = Graphics.FromImage(Target))
				{
					G.InterpolationMode = InterpolationMode.HighQualityBicubic;
					G.PixelOffsetMode = PixelOffsetMode.HighQuality;
					G.DrawImage(Source, new Rectangle(0, 0, Width, Height));
				}
				BitmapData Data = Target.LockBits(new Rectangle(0, 0, Width, Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
				try
				{
					int[] Row = new int[Width];
					uint[] Pixels = new uint[Width * Height];
					for (int y = 0; y < Height; y++)
					{
						Marshal.Copy(IntPtr.Add(Data.Scan0, y * Data.Stride), Row, 0, Width);
						Buffer.BlockCopy(Row, 0, Pixels, y * Width * 4, Width * 4);
					}
					return Pixels;
				}
				finally
				{
					Target.UnlockBits(Data);
				}
			}
		}
	}
}
