using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using IOSystem;
using TDDraw;
using WelsaTro;

namespace TDMedia
{
	/// <summary>
	/// Renders a frame of an animation (.tda, TDAnimationMain) held in memory into a caller's
	/// pixel buffer: the first one for previews, the one at the play position in the player.
	/// </summary>
	public class TDPictureAnimationPlayer
	{
		private bool MyUseSound;
		private TDAnimationMain MyAnimation;

		/// <summary>
		/// 0xAARRGGBB under the animation's own background colour (where that is transparent),
		/// used by MakeFrameImage.
		/// </summary>
		public uint BackColor;

		/// <summary>The frame MakeFrameImage draws; previews keep 0.</summary>
		public int FrameIndex;

		/// <summary>
		/// UseSound: open a sound player for every sound group of the animation (for playback);
		/// previews pass false.
		/// </summary>
		public TDPictureAnimationPlayer(bool UseSound)
		{
			this.MyUseSound = UseSound;
		}
		/// <summary>
		/// Loads the animation; false when the memory is not a readable .tda.
		/// </summary>
		public bool OpenSource(TDMemoryPointer Pointer)
		{
			this.Release();

			if (Pointer == null || Pointer.HasMemory == false)
				return false;

			TDAnimationMain Animation = TDAnimationMain.Load(new IOBinaryReaderMemory(Pointer.Memory, Pointer.ByteSize));

			if (Animation == null || Animation.Width < 1 || Animation.Height < 1)
				return false;

			if (this.MyUseSound)
				Animation.InstallSoundPlayer();

			this.MyAnimation = Animation;
			return true;
		}
		public int Width
		{
			get
			{
				return this.MyAnimation == null ? 0 : this.MyAnimation.Width;
			}
		}
		public int Height
		{
			get
			{
				return this.MyAnimation == null ? 0 : this.MyAnimation.Height;
			}
		}
		public int FrameCount
		{
			get
			{
				return this.MyAnimation == null ? 0 : this.MyAnimation.Frames;
			}
		}
		/// <summary>
		/// The running time in 100-ns units.
		/// </summary>
		public long Duration
		{
			get
			{
				return this.MyAnimation == null ? 0 : this.MyAnimation.Duration;
			}
		}
		/// <summary>
		/// True when the animation's background is not opaque, so its frames need blending.
		/// </summary>
		public bool HasAlpha
		{
			get
			{
				return this.MyAnimation != null && (this.MyAnimation.Color >> 24) != 0xff;
			}
		}
		/// <summary>
		/// Draws SourceRect of the frame, over BackColor, into DestRect of the buffer (replacing
		/// what was there).
		/// </summary>
		public bool MakeFrameImage(uint[] Memory, int Width, int Height, RectangleF DestRect, RectangleF SourceRect)
		{
			return this.MakeFrame(Memory, Width, Height, DestRect, SourceRect, false);
		}
		/// <summary>
		/// Blends SourceRect of the frame (transparent where the animation is) over DestRect of
		/// the buffer.
		/// </summary>
		public bool MakeFrameImageAlpha(uint[] Memory, int Width, int Height, RectangleF DestRect, RectangleF SourceRect)
		{
			return this.MakeFrame(Memory, Width, Height, DestRect, SourceRect, true);
		}
		private bool MakeFrame(uint[] Memory, int Width, int Height, RectangleF DestRect, RectangleF SourceRect, bool Alpha)
		{
			if (this.MyAnimation == null)
				return false;

			TDMediaGraphics.StartUp();

			using (Bitmap Frame = this.RenderFrame(Math.Max(0, Math.Min(this.FrameIndex, this.MyAnimation.Frames - 1)), Alpha))
			{
				return TDMediaGraphics.DrawMemory(Memory, Width, Height, delegate (Graphics Graphics)
				{
					Graphics.CompositingMode = Alpha ? CompositingMode.SourceOver : CompositingMode.SourceCopy;
					Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
					Graphics.PixelOffsetMode = PixelOffsetMode.Half;
					Graphics.DrawImage(Frame, DestRect, SourceRect, GraphicsUnit.Pixel);
				});
			}
		}
		/// <summary>
		/// The whole canvas on frame FrameIndex: the background colour (over BackColor unless
		/// Alpha), then every image group in list order as its frame value says.
		/// </summary>
		private Bitmap RenderFrame(int FrameIndex, bool Alpha)
		{
			TDAnimationMain Animation = this.MyAnimation;
			Bitmap Frame = new Bitmap(Animation.Width, Animation.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

			using (Graphics Graphics = Graphics.FromImage(Frame))
			{
				Graphics.Clear(Alpha ? Color.Transparent : TDMediaGraphics.ToColor(this.BackColor));
				using (SolidBrush Brush = new SolidBrush(TDMediaGraphics.ToColor(Animation.Color)))
				{
					Graphics.FillRectangle(Brush, 0, 0, Animation.Width, Animation.Height);
				}
				Graphics.PixelOffsetMode = PixelOffsetMode.Half;

				foreach (TDAnimationImageGroup Group in Animation.ImageGroupList)
				{
					if (Group.Visible == false || Group.ImageItem == null || Group.ImageItem.Image == null)
						continue;

					TDAnimateMemoryValue Value = Group.Memory.GetValue(FrameIndex);
					TDAnimationImage Item = Group.ImageItem;
					Rectangle Source;
					Rectangle Dest;

					if (Value.Type == TDAnimateDataType.None || Value.Type > TDAnimateDataType.FrameHighQuality)
						continue;

					// Types 5..8 draw one cell of the strip, 1..4 the whole picture.
					if (Value.Type >= TDAnimateDataType.Frame)
						Source = new Rectangle(Item.ItemWidth * Value.Index, 0, Item.ItemWidth, Item.Height);
					else
						Source = new Rectangle(0, 0, Item.Width, Item.Height);

					// Plain types keep the source size, scaled types take the frame's size.
					if (Value.Type == TDAnimateDataType.Normal || Value.Type == TDAnimateDataType.Frame)
						Dest = new Rectangle(Value.PosX, Value.PosY, Source.Width, Source.Height);
					else
						Dest = new Rectangle(Value.PosX, Value.PosY, Value.Width, Value.Height);

					switch (Value.Type)
					{
						case TDAnimateDataType.Scale:
						case TDAnimateDataType.FrameScale:
							Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
							break;
						case TDAnimateDataType.QualityScale:
						case TDAnimateDataType.FrameQualityScale:
							Graphics.InterpolationMode = InterpolationMode.Bilinear;
							break;
						default:
							Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
							break;
					}

					using (Bitmap Image = Item.Image.ToBitmap())
					{
						Graphics.DrawImage(Image, Dest, Source, GraphicsUnit.Pixel);
					}
				}
			}
			return Frame;
		}
		public void Release()
		{
			if (this.MyAnimation != null)
			{
				this.MyAnimation.Release();
				this.MyAnimation = null;
			}
		}
	}
}
