using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace TDDraw
{
	/// <summary>
	/// A 32-bit ARGB image: Width x Height pixels, row-major in Memory (0xAARRGGBB).
	/// </summary>
	public class TDDrawImage : TDDrawMemory
	{
		/// <summary>
		/// First bytes of the program's own picture format (.tdp, TDDrawImageFormat.Pcp).
		/// Layout (little-endian): tag "TDP1", int Width, int Height, int ThumbnailLength,
		/// ThumbnailLength bytes of an encoded thumbnail (may be 0), then Width*Height
		/// uint pixels 0xAARRGGBB, row by row.
		/// </summary>
		private static readonly byte[] MyPicturePaintTag = new byte[] { (byte)'T', (byte)'D', (byte)'P', (byte)'1' };
		private const int MyPicturePaintHeaderSize = 16;

		private int MyWidth;
		private int MyHeight;

		/// <summary>
		/// Creates an image; Clear=true leaves it transparent (0).
		/// </summary>
		public TDDrawImage(int Width, int Height, bool Clear) : base((long)Math.Max(0, Width) * Math.Max(0, Height), Clear)
		{
			this.MyWidth = Math.Max(0, Width);
			this.MyHeight = Math.Max(0, Height);
		}

		/// <summary>
		/// Creates an image filled with Color.
		/// </summary>
		public TDDrawImage(int Width, int Height, uint Color) : this(Width, Height, false)
		{
			this.FillColor(Color);
		}

		/// <summary>
		/// Creates an image from raw pixel bytes as written by TDDrawSurface.ToByteArray
		/// (4 bytes a pixel, little-endian 0xAARRGGBB).
		/// </summary>
		public TDDrawImage(int Width, int Height, byte[] ByteArray) : this(Width, Height, true)
		{
			if (ByteArray != null)
			{
				Buffer.BlockCopy(ByteArray, 0, this.MyMemory, 0, Math.Min(ByteArray.Length, this.MyMemory.Length * 4));
			}
		}

		/// <summary>
		/// Copies a System.Drawing image.
		/// </summary>
		public TDDrawImage(Image Image) : this(Image, true)
		{
		}

		/// <summary>
		/// Copies a System.Drawing image (any pixel format) into 32-bit ARGB memory.
		/// </summary>
		public TDDrawImage(Image Image, bool Copy)
		{
			if (Image == null)
			{
				return;
			}
			this.MyWidth = Image.Width;
			this.MyHeight = Image.Height;
			this.MyMemory = new uint[this.MyWidth * this.MyHeight];
			if (this.MyMemory.Length == 0)
			{
				return;
			}
			using (Bitmap Target = new Bitmap(this.MyWidth, this.MyHeight, PixelFormat.Format32bppArgb))
			{
				using (Graphics G = Graphics.FromImage(Target))
				{
					G.CompositingMode = CompositingMode.SourceCopy;
					G.InterpolationMode = InterpolationMode.NearestNeighbor;
					G.PixelOffsetMode = PixelOffsetMode.Half;
					G.DrawImage(Image, new Rectangle(0, 0, this.MyWidth, this.MyHeight), 0, 0, this.MyWidth, this.MyHeight, GraphicsUnit.Pixel);
				}
				this.ReadBitmap(Target);
			}
		}

		/// <summary>
		/// Copies the pixels of a Bitmap of the same size into the memory.
		/// </summary>
		internal void ReadBitmap(Bitmap Source)
		{
			BitmapData Data = Source.LockBits(new Rectangle(0, 0, this.MyWidth, this.MyHeight), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			try
			{
				int[] Row = new int[this.MyWidth];
				for (int y = 0; y < this.MyHeight; y++)
				{
					Marshal.Copy(Data.Scan0 + y * Data.Stride, Row, 0, this.MyWidth);
					Buffer.BlockCopy(Row, 0, this.MyMemory, y * this.MyWidth * 4, this.MyWidth * 4);
				}
			}
			finally
			{
				Source.UnlockBits(Data);
			}
		}

		/// <summary>
		/// Width in pixels.
		/// </summary>
		public int Width
		{
			get
			{
				return this.MyWidth;
			}
		}

		/// <summary>
		/// Height in pixels.
		/// </summary>
		public int Height
		{
			get
			{
				return this.MyHeight;
			}
		}

		/// <summary>
		/// Width and height.
		/// </summary>
		public Size Size
		{
			get
			{
				return new Size(this.MyWidth, this.MyHeight);
			}
		}

		/// <summary>
		/// Size of the pixel memory in bytes.
		/// </summary>
		public long SLargeByteSize
		{
			get
			{
				return this.MyMemory == null ? 0 : this.MyMemory.LongLength * 4;
			}
		}

		/// <summary>
		/// Sets every pixel to Color.
		/// </summary>
		public void FillColor(uint Color)
		{
			if (this.MyMemory != null)
			{
				for (int i = 0; i < this.MyMemory.Length; i++)
				{
					this.MyMemory[i] = Color;
				}
			}
		}

		/// <summary>
		/// Copies Image into this image at X, Y (pixels replace, outside parts are cut).
		/// </summary>
		public void DrawImage(TDDrawImage Image, int X, int Y)
		{
			new TDDrawSurface(this).DrawImage(Image, X, Y);
		}

		/// <summary>
		/// Returns an independent copy.
		/// </summary>
		public TDDrawImage Duplicated()
		{
			TDDrawImage Result = new TDDrawImage(this.MyWidth, this.MyHeight, true);
			if (this.MyMemory != null)
			{
				Array.Copy(this.MyMemory, Result.MyMemory, Result.MyMemory.Length);
			}
			return Result;
		}

		/// <summary>
		/// True when Image has the same size and the same pixels.
		/// </summary>
		public bool EqualImage(TDDrawImage Image)
		{
			if (Image == null || Image.MyWidth != this.MyWidth || Image.MyHeight != this.MyHeight)
			{
				return false;
			}
			if (this.MyMemory == null || Image.MyMemory == null)
			{
				return this.MyMemory == Image.MyMemory;
			}
			for (int i = 0; i < this.MyMemory.Length; i++)
			{
				if (this.MyMemory[i] != Image.MyMemory[i])
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// How the image must be drawn: Normal when every pixel is opaque, Transparent when
		/// every pixel is either opaque or fully transparent, otherwise Alpha.
		/// </summary>
		public TDDrawMode GetDrawMode()
		{
			if (this.MyMemory == null)
			{
				return TDDrawMode.Undefined;
			}
			bool HasTransparent = false;
			for (int i = 0; i < this.MyMemory.Length; i++)
			{
				uint A = this.MyMemory[i] >> 24;
				if (A == 0)
				{
					HasTransparent = true;
				}
				else if (A != 0xFF)
				{
					return TDDrawMode.Alpha;
				}
			}
			return HasTransparent ? TDDrawMode.Transparent : TDDrawMode.Normal;
		}

		/// <summary>
		/// Returns a new image turned 90 degrees left or right, or mirrored
		/// (TurnX: left-right, TurnY: top-bottom).
		/// </summary>
		public TDDrawImage Rotation(TDDrawRotation Type)
		{
			int W = this.MyWidth;
			int H = this.MyHeight;
			bool Swap = Type == TDDrawRotation.Left90 || Type == TDDrawRotation.Right90;
			TDDrawImage Result = new TDDrawImage(Swap ? H : W, Swap ? W : H, true);
			if (this.MyMemory == null)
			{
				Result.Release();
				return Result;
			}
			uint[] Target = Result.MyMemory;
			for (int y = 0; y < H; y++)
			{
				for (int x = 0; x < W; x++)
				{
					uint Color = this.MyMemory[y * W + x];
					switch (Type)
					{
						case TDDrawRotation.Right90:
							Target[x * H + (H - 1 - y)] = Color;
							break;
						case TDDrawRotation.Left90:
							Target[(W - 1 - x) * H + y] = Color;
							break;
						case TDDrawRotation.TurnX:
							Target[y * W + (W - 1 - x)] = Color;
							break;
						case TDDrawRotation.TurnY:
							Target[(H - 1 - y) * W + x] = Color;
							break;
					}
				}
			}
			return Result;
		}

		/// <summary>
		/// Returns a new 32bppArgb Bitmap copy of the image.
		/// </summary>
		public Bitmap ToBitmap()
		{
			Bitmap Result = new Bitmap(Math.Max(1, this.MyWidth), Math.Max(1, this.MyHeight), PixelFormat.Format32bppArgb);
			if (this.MyMemory == null || this.MyWidth == 0 || this.MyHeight == 0)
			{
				return Result;
			}
			BitmapData Data = Result.LockBits(new Rectangle(0, 0, this.MyWidth, this.MyHeight), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
			try
			{
				int[] Row = new int[this.MyWidth];
				for (int y = 0; y < this.MyHeight; y++)
				{
					Buffer.BlockCopy(this.MyMemory, y * this.MyWidth * 4, Row, 0, this.MyWidth * 4);
					Marshal.Copy(Row, 0, Data.Scan0 + y * Data.Stride, this.MyWidth);
				}
			}
			finally
			{
				Result.UnlockBits(Data);
			}
			return Result;
		}

		/// <summary>
		/// Returns a new Bitmap copy; Opaque=true gives a 24-bit bitmap with the pixels laid
		/// over white (for targets such as the system clipboard that drop alpha).
		/// </summary>
		public Bitmap ToBitmap(bool Opaque)
		{
			Bitmap Source = this.ToBitmap();
			if (!Opaque)
			{
				return Source;
			}
			Bitmap Result = new Bitmap(Source.Width, Source.Height, PixelFormat.Format24bppRgb);
			using (Graphics G = Graphics.FromImage(Result))
			{
				G.Clear(Color.White);
				G.DrawImage(Source, new Rectangle(0, 0, Source.Width, Source.Height), 0, 0, Source.Width, Source.Height, GraphicsUnit.Pixel);
			}
			Source.Dispose();
			return Result;
		}

		/// <summary>
		/// Encodes the image (BMP, GIF, JPEG, PNG, TIFF, ...); null on failure.
		/// </summary>
		public byte[] ToArrayImage(ImageFormat Format)
		{
			if (this.MyMemory == null || this.MyWidth == 0 || this.MyHeight == 0)
			{
				return null;
			}
			try
			{
				using (Bitmap Source = this.ToBitmap())
				using (MemoryStream Stream = new MemoryStream())
				{
					Source.Save(Stream, Format);
					return Stream.ToArray();
				}
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Encodes the image and writes it to FilePath; on failure ErrorMessage gets the reason.
		/// </summary>
		public bool SaveToFile(string FilePath, ImageFormat Format, ref string ErrorMessage)
		{
			byte[] Data = this.ToArrayImage(Format);
			if (Data == null)
			{
				ErrorMessage = "The image cannot be encoded.";
				return false;
			}
			try
			{
				File.WriteAllBytes(FilePath, Data);
				return true;
			}
			catch (Exception Error)
			{
				ErrorMessage = Error.Message;
				return false;
			}
		}

		/// <summary>
		/// File size of the image in the program's own picture format with a thumbnail of
		/// ThumbnailSize bytes.
		/// </summary>
		public long GetPicturePaintSize(int ThumbnailSize)
		{
			return MyPicturePaintHeaderSize + (long)Math.Max(0, ThumbnailSize) + this.SLargeByteSize;
		}

		/// <summary>
		/// Returns the image in the program's own picture format (.tdp); Thumbnail may be null.
		/// </summary>
		public byte[] ToArrayPicturePaint(byte[] Thumbnail)
		{
			int ThumbnailSize = Thumbnail == null ? 0 : Thumbnail.Length;
			byte[] Data = new byte[this.GetPicturePaintSize(ThumbnailSize)];
			Array.Copy(MyPicturePaintTag, Data, 4);
			Array.Copy(BitConverter.GetBytes(this.MyWidth), 0, Data, 4, 4);
			Array.Copy(BitConverter.GetBytes(this.MyHeight), 0, Data, 8, 4);
			Array.Copy(BitConverter.GetBytes(ThumbnailSize), 0, Data, 12, 4);
			if (ThumbnailSize > 0)
			{
				Array.Copy(Thumbnail, 0, Data, MyPicturePaintHeaderSize, ThumbnailSize);
			}
			if (this.MyMemory != null)
			{
				Buffer.BlockCopy(this.MyMemory, 0, Data, MyPicturePaintHeaderSize + ThumbnailSize, this.MyMemory.Length * 4);
			}
			return Data;
		}

		/// <summary>
		/// Writes the image in the program's own picture format (.tdp) with an optional
		/// encoded thumbnail.
		/// </summary>
		public bool SaveToPicturePaint(string FilePath, byte[] Thumbnail)
		{
			if (this.MyMemory == null)
			{
				return false;
			}
			try
			{
				File.WriteAllBytes(FilePath, this.ToArrayPicturePaint(Thumbnail));
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Display name of a format, e.g. "PNG".
		/// </summary>
		public static string GetFormatExtentionName(TDDrawImageFormat Format)
		{
			switch (Format)
			{
				case TDDrawImageFormat.Bmp:
					return "Bitmap";
				case TDDrawImageFormat.Gif:
					return "GIF";
				case TDDrawImageFormat.Jpeg:
					return "JPEG";
				case TDDrawImageFormat.Png:
					return "PNG";
				case TDDrawImageFormat.Tiff:
					return "TIFF";
				case TDDrawImageFormat.Icon:
					return "Icon";
				case TDDrawImageFormat.Wmf:
					return "Windows Metafile";
				case TDDrawImageFormat.Emf:
					return "Enhanced Metafile";
				case TDDrawImageFormat.Pcp:
					return "Two Dimensional Picture";
				default:
					return "Unknown";
			}
		}

		/// <summary>
		/// File extension of a format with the dot, e.g. ".png".
		/// </summary>
		public static string GetFormatExtention(TDDrawImageFormat Format)
		{
			switch (Format)
			{
				case TDDrawImageFormat.Bmp:
					return ".bmp";
				case TDDrawImageFormat.Gif:
					return ".gif";
				case TDDrawImageFormat.Jpeg:
					return ".jpg";
				case TDDrawImageFormat.Png:
					return ".png";
				case TDDrawImageFormat.Tiff:
					return ".tif";
				case TDDrawImageFormat.Icon:
					return ".ico";
				case TDDrawImageFormat.Wmf:
					return ".wmf";
				case TDDrawImageFormat.Emf:
					return ".emf";
				case TDDrawImageFormat.Pcp:
					return ".tdp";
				default:
					return ".bin";
			}
		}

		/// <summary>
		/// Detects the file format from the first bytes.
		/// </summary>
		public static TDDrawImageFormat GetFormat(byte[] Data)
		{
			if (Data == null || Data.Length < 4)
			{
				return TDDrawImageFormat.Unknown;
			}
			if (Data[0] == MyPicturePaintTag[0] && Data[1] == MyPicturePaintTag[1] && Data[2] == MyPicturePaintTag[2] && Data[3] == MyPicturePaintTag[3])
			{
				return TDDrawImageFormat.Pcp;
			}
			if (Data[0] == 'B' && Data[1] == 'M')
			{
				return TDDrawImageFormat.Bmp;
			}
			if (Data[0] == 'G' && Data[1] == 'I' && Data[2] == 'F')
			{
				return TDDrawImageFormat.Gif;
			}
			if (Data[0] == 0xFF && Data[1] == 0xD8)
			{
				return TDDrawImageFormat.Jpeg;
			}
			if (Data[0] == 0x89 && Data[1] == 'P' && Data[2] == 'N' && Data[3] == 'G')
			{
				return TDDrawImageFormat.Png;
			}
			if ((Data[0] == 'I' && Data[1] == 'I' && Data[2] == 42 && Data[3] == 0) || (Data[0] == 'M' && Data[1] == 'M' && Data[2] == 0 && Data[3] == 42))
			{
				return TDDrawImageFormat.Tiff;
			}
			if (Data[0] == 0 && Data[1] == 0 && Data[2] == 1 && Data[3] == 0)
			{
				return TDDrawImageFormat.Icon;
			}
			if ((Data[0] == 0xD7 && Data[1] == 0xCD && Data[2] == 0xC6 && Data[3] == 0x9A) || (Data[0] == 1 && Data[1] == 0 && Data[2] == 9 && Data[3] == 0))
			{
				return TDDrawImageFormat.Wmf;
			}
			if (Data.Length > 44 && Data[0] == 1 && Data[1] == 0 && Data[2] == 0 && Data[3] == 0 && Data[40] == ' ' && Data[41] == 'E' && Data[42] == 'M' && Data[43] == 'F')
			{
				return TDDrawImageFormat.Emf;
			}
			return TDDrawImageFormat.Unknown;
		}

		/// <summary>
		/// Loads an image file; ByteArray gets the file bytes and Format the detected format.
		/// Returns null when the file cannot be read or is no image.
		/// </summary>
		public static TDDrawImage FromFile(string FilePath, ref byte[] ByteArray, ref TDDrawImageFormat Format)
		{
			byte[] Data;
			try
			{
				Data = File.ReadAllBytes(FilePath);
			}
			catch (Exception)
			{
				return null;
			}
			TDDrawImage Result = FromByteArray(Data, ref Format);
			if (Result != null)
			{
				ByteArray = Data;
			}
			return Result;
		}

		/// <summary>
		/// Decodes encoded bytes (any GDI+ format or .tdp); Format gets the detected format.
		/// </summary>
		public static TDDrawImage FromByteArray(byte[] ByteArray, ref TDDrawImageFormat Format)
		{
			if (ByteArray == null)
			{
				return null;
			}
			TDDrawImage Result = FromStream(new MemoryStream(ByteArray, false));
			if (Result != null)
			{
				Format = GetFormat(ByteArray);
			}
			return Result;
		}

		/// <summary>
		/// Decodes an image from a stream.
		/// </summary>
		public static TDDrawImage FromStream(Stream Stream)
		{
			return FromStream(true, Stream);
		}

		/// <summary>
		/// Decodes an image from a stream (.tdp or any GDI+ format); UseColorManagement applies
		/// the colour profile embedded in the file. Returns null when it is no image.
		/// </summary>
		public static TDDrawImage FromStream(bool UseColorManagement, Stream Stream)
		{
			if (Stream == null)
			{
				return null;
			}
			try
			{
				long Start = Stream.CanSeek ? Stream.Position : 0;
				byte[] Head = new byte[MyPicturePaintHeaderSize];
				int Count = Stream.Read(Head, 0, Head.Length);
				if (Count == Head.Length && GetFormat(Head) == TDDrawImageFormat.Pcp)
				{
					return FromPicturePaint(Head, Stream);
				}
				if (Stream.CanSeek)
				{
					Stream.Position = Start;
				}
				else
				{
					MemoryStream Buffer = new MemoryStream();
					Buffer.Write(Head, 0, Count);
					Stream.CopyTo(Buffer);
					Buffer.Position = 0;
					Stream = Buffer;
				}
				using (Image Source = Image.FromStream(Stream, UseColorManagement))
				{
					return new TDDrawImage(Source, true);
				}
			}
			catch (Exception)
			{
				return null;
			}
		}

		private static TDDrawImage FromPicturePaint(byte[] Head, Stream Stream)
		{
			int Width = BitConverter.ToInt32(Head, 4);
			int Height = BitConverter.ToInt32(Head, 8);
			int ThumbnailSize = BitConverter.ToInt32(Head, 12);
			if (Width < 0 || Height < 0 || ThumbnailSize < 0)
			{
				return null;
			}
			byte[] Skip = new byte[ThumbnailSize];
			if (ReadAll(Stream, Skip) == false)
			{
				return null;
			}
			byte[] Pixels = new byte[(long)Width * Height * 4];
			if (ReadAll(Stream, Pixels) == false)
			{
				return null;
			}
			return new TDDrawImage(Width, Height, Pixels);
		}

		private static bool ReadAll(Stream Stream, byte[] Buffer)
		{
			int Offset = 0;
			while (Offset < Buffer.Length)
			{
				int Count = Stream.Read(Buffer, Offset, Buffer.Length - Offset);
				if (Count <= 0)
				{
					return false;
				}
				Offset += Count;
			}
			return true;
		}
	}
}
