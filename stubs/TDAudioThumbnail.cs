// STAND-IN for TDMedia.TDAudioThumbnail, the cover-picture reader of the maker's media library.
// There is no audio tag decoder here: it opens the source (memory must be non-empty) and reports
// no picture (Image stays null), which its callers handle by keeping the sound without a preview.
using System;
using System.Drawing;

namespace TDMedia
{
	public class TDAudioThumbnail
	{
		/// <summary>
		/// The cover picture; always null here.
		/// </summary>
		public Image Image;

		public bool OpenSource(TDMemoryPointer Pointer)
		{
			this.Image = null;
			return Pointer != null && Pointer.HasMemory;
		}
		public void Release()
		{
			if (this.Image != null)
			{
				this.Image.Dispose();
				this.Image = null;
			}
		}
	}
}
