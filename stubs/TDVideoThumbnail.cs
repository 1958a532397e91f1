// STAND-IN for TDMedia.TDVideoThumbnail, the video frame reader of the maker's media library.
// There is no video decoder here: it opens the source (the file or memory must be readable and
// non-empty) and reports no video stream and no frame, which its callers handle by taking the
// file without a preview (or leaving it to the other openers).
using System;
using System.Drawing;
using System.IO;

namespace TDMedia
{
	public class TDVideoThumbnail
	{
		private bool MyOpen;

		public bool OpenSource(string FilePath)
		{
			try
			{
				this.MyOpen = new FileInfo(FilePath).Length > 0;
			}
			catch (Exception)
			{
				this.MyOpen = false;
			}
			return this.MyOpen;
		}
		public bool OpenSource(TDMemoryPointer Pointer)
		{
			this.MyOpen = Pointer != null && Pointer.HasMemory;
			return this.MyOpen;
		}
		/// <summary>
		/// Always false: no decoder, so no video stream is found.
		/// </summary>
		public bool HasVideo
		{
			get
			{
				return false;
			}
		}
		public long Duration
		{
			get
			{
				return 0;
			}
		}
		public int Width
		{
			get
			{
				return 0;
			}
		}
		public int Height
		{
			get
			{
				return 0;
			}
		}
		/// <summary>
		/// Always false: no frame can be decoded.
		/// </summary>
		public bool MakeSample(long Position)
		{
			return false;
		}
		/// <summary>
		/// Always false: there is no sampled frame to draw.
		/// </summary>
		public bool MakeFrameImage(uint[] Memory, int Width, int Height, RectangleF DestRect, RectangleF SourceRect)
		{
			return false;
		}
		public void Release()
		{
			this.MyOpen = false;
		}
	}
}
