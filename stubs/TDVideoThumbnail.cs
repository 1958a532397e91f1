// STAND-IN for TDMedia.TDVideoThumbnail, the video frame reader of the maker's media library.
// There is no video decoder here: it opens the source (file or memory), reads what the container
// says of the video (an AVI file's main header: time per frame, frame count, width and height)
// and gives a blank frame of that size in place of the picture. Other containers are not read
// and are refused by OpenSource.
using System;
using System.Drawing;
using System.IO;

namespace TDMedia
{
	public class TDVideoThumbnail
	{
		private long MyDuration;
		private int MyWidth;
		private int MyHeight;

		public bool OpenSource(string FilePath)
		{
			try
			{
				// The main header stands at the start of the file.
				using (FileStream Stream = File.OpenRead(FilePath))
				{
					byte[] Head = new byte[Math.Min(Stream.Length, 65536)];
					int Size = Stream.Read(Head, 0, Head.Length);
					return this.Open(Head, Size);
				}
			}
			catch (Exception)
			{
				return false;
			}
		}
		public bool OpenSource(TDMemoryPointer Pointer)
		{
			if (Pointer == null || Pointer.HasMemory == false)
			{
				this.Release();
				return false;
			}
			return this.Open(Pointer.Memory, Pointer.ByteSize);
		}
		/// <summary>
		/// Reads the 'avih' main header of a RIFF/AVI file, inside its 'hdrl' list.
		/// </summary>
		private bool Open(byte[] Data, long Size)
		{
			this.Release();
			if (Size < 12 || TDSoundPlayer.ReadTag(Data, 0) != "RIFF" || TDSoundPlayer.ReadTag(Data, 8) != "AVI ")
				return false;

			long Position = 12;
			while (Position + 8 <= Size)
			{
				string Tag = TDSoundPlayer.ReadTag(Data, Position);
				long ChunkSize = BitConverter.ToUInt32(Data, (int)Position + 4);

				// A list's chunks follow its 4-byte type.
				if (Tag == "LIST")
				{
					Position += 12;
					continue;
				}
				if (Tag == "avih")
				{
					if (Position + 8 + 40 > Size)
						return false;
					long MicroSecPerFrame = BitConverter.ToUInt32(Data, (int)Position + 8);
					long TotalFrames = BitConverter.ToUInt32(Data, (int)Position + 8 + 16);
					this.MyDuration = MicroSecPerFrame * TotalFrames * 10;
					this.MyWidth = BitConverter.ToInt32(Data, (int)Position + 8 + 32);
					this.MyHeight = BitConverter.ToInt32(Data, (int)Position + 8 + 36);
					return true;
				}
				Position += 8 + ChunkSize + (ChunkSize & 1);
			}
			return false;
		}
		/// <summary>
		/// The header names a video of some frames and size.
		/// </summary>
		public bool HasVideo
		{
			get
			{
				return this.MyDuration > 0 && this.MyWidth > 0 && this.MyHeight > 0;
			}
		}
		/// <summary>
		/// Running time in 100-ns units.
		/// </summary>
		public long Duration
		{
			get
			{
				return this.MyDuration;
			}
		}
		public int Width
		{
			get
			{
				return this.MyWidth;
			}
		}
		public int Height
		{
			get
			{
				return this.MyHeight;
			}
		}
		/// <summary>
		/// Takes the frame at Position (100-ns units): the blank frame, while there is a video.
		/// </summary>
		public bool MakeSample(long Position)
		{
			return this.HasVideo && Position >= 0 && Position <= this.MyDuration;
		}
		/// <summary>
		/// Draws the sampled frame, blank (opaque black), into DestRect of the Width x Height
		/// buffer Memory; the rest of the buffer is left as it is.
		/// </summary>
		public bool MakeFrameImage(uint[] Memory, int Width, int Height, RectangleF DestRect, RectangleF SourceRect)
		{
			if (this.HasVideo == false || Memory == null)
				return false;
			Rectangle Rect = Rectangle.Intersect(Rectangle.Round(DestRect), new Rectangle(0, 0, Width, Height));
			for (int Y = Rect.Top; Y < Rect.Bottom; Y++)
				for (int X = Rect.Left; X < Rect.Right; X++)
					Memory[Y * Width + X] = 0xFF000000;
			return true;
		}
		public void Release()
		{
			this.MyDuration = 0;
			this.MyWidth = 0;
			this.MyHeight = 0;
		}
	}
}
