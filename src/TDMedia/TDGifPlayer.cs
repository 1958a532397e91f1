using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace TDMedia
{
	/// <summary>
	/// Reads the frames of an animated GIF through System.Drawing (the time frame dimension).
	/// </summary>
	public class TDGifPlayer
	{
		/// <summary>
		/// GIF property: frame delays in 1/100 s, 32 bits each. Under Mono it holds the active frame's
		/// delay only; under .NET the delay of every frame.
		/// </summary>
		private const int PropertyTagFrameDelay = 0x5100;

		private Image MyImage;
		private MemoryStream MyStream;
		private int MyFrameCount;
		private long MyDuration;

		/// <summary>
		/// 0xAARRGGBB drawn behind the frame (where the GIF is transparent).
		/// </summary>
		public uint BackColor;

		/// <summary>The frame MakeFrameImage draws; previews keep 0.</summary>
		public int FrameIndex;

		/// <summary>
		/// Opens a GIF file; false when it is not an image.
		/// </summary>
		public bool OpenSource(string FilePath)
		{
			try
			{
				return this.Open(new MemoryStream(File.ReadAllBytes(FilePath), false));
			}
			catch (Exception)
			{
				return false;
			}
		}
		/// <summary>
		/// Opens a GIF held in memory (the stream stays open while the player is).
		/// </summary>
		public bool OpenSource(TDMemoryPointer Pointer)
		{
			if (Pointer == null || Pointer.HasMemory == false)
				return false;
			return this.Open(Pointer.ToStream());
		}
		private bool Open(MemoryStream Stream)
		{
			this.Release();
			try
			{
				this.MyImage = Image.FromStream(Stream);
				this.MyStream = Stream;
			}
			catch (Exception)
			{
				Stream.Dispose();
				return false;
			}

			this.MyFrameCount = 1;
			foreach (Guid Item in this.MyImage.FrameDimensionsList)
			{
				if (Item == FrameDimension.Time.Guid)
					this.MyFrameCount = this.MyImage.GetFrameCount(FrameDimension.Time);
			}

			this.MyDuration = 0;
			try
			{
				for (int I = 0; I < this.MyFrameCount; I++)
				{
					this.SelectFrame(I);
					byte[] Delays = this.MyImage.GetPropertyItem(PropertyTagFrameDelay).Value;
					this.MyDuration += BitConverter.ToInt32(Delays, Delays.Length >= I * 4 + 4 ? I * 4 : 0) * 100000L;
				}
				this.SelectFrame(0);
			}
			catch (Exception)
			{
				// No delay property (a still GIF): no running time.
			}
			return true;
		}
		private void SelectFrame(int Index)
		{
			if (this.MyFrameCount > 1)
				this.MyImage.SelectActiveFrame(FrameDimension.Time, Index);
		}
		public int Width
		{
			get
			{
				return this.MyImage == null ? 0 : this.MyImage.Width;
			}
		}
		public int Height
		{
			get
			{
				return this.MyImage == null ? 0 : this.MyImage.Height;
			}
		}
		public int FrameCount
		{
			get
			{
				return this.MyImage == null ? 0 : this.MyFrameCount;
			}
		}
		/// <summary>
		/// The running time of all frames, in 100-ns units.
		/// </summary>
		public long Duration
		{
			get
			{
				return this.MyDuration;
			}
		}
		/// <summary>
		/// Draws the SourceRect of the frame FrameIndex names over BackColor into DestRect of the
		/// Width x Height buffer Memory; the rest of the buffer is left as it is.
		/// </summary>
		public bool MakeFrameImage(uint[] Memory, int Width, int Height, RectangleF DestRect, RectangleF SourceRect)
		{
			if (this.MyImage == null)
				return false;

			this.SelectFrame(this.FrameIndex);
			return TDMediaGraphics.DrawMemory(Memory, Width, Height, delegate (Graphics Graphics)
			{
				Graphics.CompositingMode = CompositingMode.SourceCopy;
				using (SolidBrush Brush = new SolidBrush(TDMediaGraphics.ToColor(this.BackColor)))
				{
					Graphics.FillRectangle(Brush, DestRect);
				}
				Graphics.CompositingMode = CompositingMode.SourceOver;
				Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
				Graphics.PixelOffsetMode = PixelOffsetMode.Half;
				Graphics.DrawImage(this.MyImage, DestRect, SourceRect, GraphicsUnit.Pixel);
			});
		}
		public void Release()
		{
			if (this.MyImage != null)
			{
				this.MyImage.Dispose();
				this.MyImage = null;
			}
			if (this.MyStream != null)
			{
				this.MyStream.Dispose();
				this.MyStream = null;
			}
			this.MyFrameCount = 0;
			this.MyDuration = 0;
		}
	}
}
