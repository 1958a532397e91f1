using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TDDraw
{
	/// <summary>
	/// A custom drawn control. OnPaint() draws into an off-screen 32-bit buffer with the Draw…/Fill…
	/// helpers (colours 0xAARRGGBB); the WinForms Paint shows the buffer. Mouse, wheel, resize and
	/// clipboard events of the real control arrive at the parameterless virtuals, with the state in
	/// MyMouseLocation, MyMouseButton, MyMouseWheelYDelta and MyMouseEventArgs.
	/// </summary>
	public class TDDrawControl : Control
	{
		private static ConditionalWeakTable<TDDrawFont, Font> MyFontTable = new ConditionalWeakTable<TDDrawFont, Font>();
		private static Graphics MyMeasureGraphics;
		private static StringFormat MyTextFormat;

		/// <summary>Mouse position in control coordinates.</summary>
		protected Point MyMouseLocation;
		/// <summary>The button that started the current press (None when no button is down).</summary>
		protected MouseButtons MyMouseButton;
		/// <summary>The wheel delta of the last wheel event (negative: towards the user).</summary>
		protected int MyMouseWheelYDelta;
		/// <summary>The last mouse press.</summary>
		protected MouseEventArgs MyMouseEventArgs;
		/// <summary>Drawn controls placed over this one; UpdatePaint(true) redraws them too.</summary>
		protected List<TDDrawControl> MyChildList;

		private Bitmap MyBuffer;
		private Graphics MyGraphics;
		private int[] MyPixels;
		private bool MyPixelsValid;
		private bool MyBitmapValid;
		private int MyBufferWidth;
		private int MyBufferHeight;
		private Rectangle MyClip;
		private bool MyMouseInside;
		private Timer MyAutoScrollTimer;

		public TDDrawControl()
		{
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.Opaque | ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.SupportsTransparentBackColor, false);
			this.MyChildList = new List<TDDrawControl>();
		}

		#region State

		/// <summary>The device (window) this control is shown in.</summary>
		protected TDDevice MyDevice
		{
			get
			{
				return TDDevice.FromForm(this.FindForm());
			}
		}

		/// <summary>The control's client rectangle in the coordinates of its window's client area.</summary>
		protected Rectangle MyDisplayRect
		{
			get
			{
				int X = 0;
				int Y = 0;
				for (Control Item = this; Item != null && !(Item is Form); Item = Item.Parent)
				{
					if (Item.Parent == null) break;
					X += Item.Left;
					Y += Item.Top;
				}
				Size Client = this.ClientSize;
				return new Rectangle(X, Y, Client.Width, Client.Height);
			}
		}

		#endregion

		#region Virtuals

		protected virtual void OnPaint() { }
		protected virtual void OnResize() { }
		/// <summary>Activated is true for the first move after the mouse came into the control.</summary>
		protected virtual void OnMouseMove(bool Activated) { }
		protected virtual void OnMouseDown(MouseButtons Button) { }
		protected virtual void OnMouseUp(MouseButtons Button) { }
		/// <summary>A move while a button is held.</summary>
		protected virtual void OnMouseMoveDown() { }
		protected virtual void OnMouseLeave() { }
		protected virtual void OnMouseWheelY() { }
		protected virtual void OnClipboardChanged() { }
		/// <summary>Called every 50 ms while a button is held and the mouse is outside the control.</summary>
		protected virtual void OnAutoScroll() { }

		#endregion

		#region Painting

		/// <summary>Redraws the buffer through OnPaint() and shows it; true also redraws MyChildList.</summary>
		public void UpdatePaint(bool UpdateChild)
		{
			this.RenderBuffer();
			this.Invalidate();
			if (UpdateChild == false || this.MyChildList == null) return;
			foreach (TDDrawControl Child in this.MyChildList.ToArray()) Child.UpdatePaint(true);
		}

		public void UpdatePaint()
		{
			this.UpdatePaint(false);
		}

		/// <summary>Redraws the control with its child controls.</summary>
		public void DrawControl()
		{
			this.UpdatePaint(true);
		}

		private void RenderBuffer()
		{
			this.EnsureBuffer();
			this.MyClip = new Rectangle(0, 0, this.MyBufferWidth, this.MyBufferHeight);
			this.MyGraphics.ResetClip();
			this.OnPaint();
			this.SetClip(new Rectangle(0, 0, this.MyBufferWidth, this.MyBufferHeight));
		}

		private void EnsureBuffer()
		{
			int Width = Math.Max(1, this.ClientSize.Width);
			int Height = Math.Max(1, this.ClientSize.Height);
			if (this.MyBuffer != null && Width == this.MyBufferWidth && Height == this.MyBufferHeight) return;
			this.ReleaseBuffer();
			this.MyPixels = new int[Width * Height];
			this.MyBuffer = new Bitmap(Width, Height, PixelFormat.Format32bppArgb);
			this.MyPixelsValid = true;
			this.MyBitmapValid = true;
			this.MyGraphics = Graphics.FromImage(this.MyBuffer);
			this.MyGraphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
			this.MyBufferWidth = Width;
			this.MyBufferHeight = Height;
			this.MyClip = new Rectangle(0, 0, Width, Height);
		}

		private void ReleaseBuffer()
		{
			if (this.MyGraphics != null) this.MyGraphics.Dispose();
			if (this.MyBuffer != null) this.MyBuffer.Dispose();
			this.MyGraphics = null;
			this.MyBuffer = null;
			this.MyPixels = null;
		}

		/// <summary>Limits the drawing helpers to Rect (buffer coordinates).</summary>
		internal void SetClip(Rectangle Rect)
		{
			this.EnsureBuffer();
			this.MyClip = Rectangle.Intersect(Rect, new Rectangle(0, 0, this.MyBufferWidth, this.MyBufferHeight));
			this.MyGraphics.SetClip(this.MyClip);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (this.MyBuffer == null || this.MyBufferWidth != Math.Max(1, this.ClientSize.Width) || this.MyBufferHeight != Math.Max(1, this.ClientSize.Height))
				this.RenderBuffer();
			this.Canvas.Flush(FlushIntention.Sync);
			e.Graphics.CompositingMode = CompositingMode.SourceCopy;
			e.Graphics.DrawImageUnscaled(this.MyBuffer, 0, 0);
			base.OnPaint(e);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			this.OnResize();
			// Before the control is shown, the first Paint draws the buffer.
			if (this.IsHandleCreated) this.UpdatePaint(false);
		}

		protected override void Dispose(bool Disposing)
		{
			if (Disposing && this.MyAutoScrollTimer != null) this.MyAutoScrollTimer.Dispose();
			this.ReleaseBuffer();
			base.Dispose(Disposing);
		}

		#endregion

		#region Mouse

		private bool IsModal()
		{
			return this.MyDevice.UseModal;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (this.IsModal()) return;
			this.RaiseMouseMove(e.Location);
		}

		/// <summary>Feeds a mouse position (control coordinates) through the move virtuals.</summary>
		internal void RaiseMouseMove(Point Location)
		{
			this.MyMouseLocation = Location;
			this.MyDevice.MouseControl = this;
			if (this.MyMouseButton != MouseButtons.None)
			{
				this.OnMouseMoveDown();
				bool Outside = !this.ClientRectangle.Contains(Location);
				if (Outside && this.MyAutoScrollTimer == null)
				{
					this.MyAutoScrollTimer = new Timer();
					this.MyAutoScrollTimer.Interval = 50;
					this.MyAutoScrollTimer.Tick += this.AutoScrollTimer_Tick;
				}
				if (this.MyAutoScrollTimer != null) this.MyAutoScrollTimer.Enabled = Outside;
				return;
			}
			bool Activated = this.MyMouseInside == false;
			this.MyMouseInside = true;
			this.OnMouseMove(Activated);
		}

		private void AutoScrollTimer_Tick(object Sender, EventArgs e)
		{
			if (this.MyMouseButton == MouseButtons.None)
			{
				this.MyAutoScrollTimer.Enabled = false;
				return;
			}
			this.MyMouseLocation = this.PointToClient(Control.MousePosition);
			this.OnAutoScroll();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (this.IsModal()) return;
			this.MyMouseLocation = e.Location;
			this.MyMouseEventArgs = e;
			if (this.MyMouseButton == MouseButtons.None) this.MyMouseButton = e.Button;
			this.OnMouseDown(e.Button);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (this.MyAutoScrollTimer != null) this.MyAutoScrollTimer.Enabled = false;
			if (this.IsModal())
			{
				this.MyMouseButton = MouseButtons.None;
				return;
			}
			this.MyMouseLocation = e.Location;
			this.OnMouseUp(e.Button);
			if (e.Button == this.MyMouseButton) this.MyMouseButton = MouseButtons.None;
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			this.RaiseMouseLeave();
		}

		internal void RaiseMouseLeave()
		{
			if (this.MyDevice.MouseControl == this) this.MyDevice.MouseControl = null;
			if (this.MyMouseInside == false) return;
			this.MyMouseInside = false;
			if (this.IsModal()) return;
			this.OnMouseLeave();
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			if (this.IsModal()) return;
			this.MyMouseLocation = e.Location;
			this.MyMouseWheelYDelta = e.Delta;
			this.OnMouseWheelY();
		}

		internal void RaiseClipboardChanged()
		{
			this.OnClipboardChanged();
		}

		#endregion

		#region Pixels

		private static Color ToColor(uint Color)
		{
			return System.Drawing.Color.FromArgb((int)Color);
		}

		/// <summary>Src over Dst, both 0xAARRGGBB, not premultiplied.</summary>
		private static uint Blend(uint Dst, uint Src)
		{
			uint SrcA = Src >> 24;
			if (SrcA == 255) return Src;
			if (SrcA == 0) return Dst;
			uint DstA = (Dst >> 24) * (255 - SrcA) / 255;
			uint OutA = SrcA + DstA;
			uint R = (((Src >> 16) & 0xFF) * SrcA + ((Dst >> 16) & 0xFF) * DstA) / OutA;
			uint G = (((Src >> 8) & 0xFF) * SrcA + ((Dst >> 8) & 0xFF) * DstA) / OutA;
			uint B = ((Src & 0xFF) * SrcA + (Dst & 0xFF) * DstA) / OutA;
			return (OutA << 24) | (R << 16) | (G << 8) | B;
		}

		/// <summary>
		/// The buffer pixels as an array for direct writes. The array and the Bitmap that GDI+
		/// draws on are copied into each other only when the kind of drawing changes.
		/// </summary>
		private int[] LockPixels()
		{
			this.EnsureBuffer();
			if (this.MyPixelsValid == false)
			{
				this.MyGraphics.Flush(FlushIntention.Sync);
				BitmapData Data = this.MyBuffer.LockBits(new Rectangle(0, 0, this.MyBufferWidth, this.MyBufferHeight), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
				Marshal.Copy(Data.Scan0, this.MyPixels, 0, this.MyPixels.Length);
				this.MyBuffer.UnlockBits(Data);
				this.MyPixelsValid = true;
			}
			this.MyBitmapValid = false;
			return this.MyPixels;
		}

		/// <summary>The Graphics of the buffer, with the array's pixels in it.</summary>
		private Graphics Canvas
		{
			get
			{
				this.EnsureBuffer();
				if (this.MyBitmapValid == false)
				{
					BitmapData Data = this.MyBuffer.LockBits(new Rectangle(0, 0, this.MyBufferWidth, this.MyBufferHeight), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
					Marshal.Copy(this.MyPixels, 0, Data.Scan0, this.MyPixels.Length);
					this.MyBuffer.UnlockBits(Data);
					this.MyBitmapValid = true;
				}
				this.MyPixelsValid = false;
				return this.MyGraphics;
			}
		}

		private void PutPixel(int[] Pixels, int X, int Y, uint Color, bool UseBlend)
		{
			if (this.MyClip.Contains(X, Y) == false) return;
			int Index = Y * this.MyBufferWidth + X;
			Pixels[Index] = (int)(UseBlend ? Blend((uint)Pixels[Index], Color) : Color);
		}

		private void FillRect(int X, int Y, int Width, int Height, uint Color, bool UseBlend)
		{
			Rectangle Rect = Rectangle.Intersect(new Rectangle(X, Y, Width, Height), this.MyClip);
			if (Rect.Width <= 0 || Rect.Height <= 0) return;
			int[] Pixels = this.LockPixels();
			if (UseBlend && (Color >> 24) == 255) UseBlend = false;
			for (int PosY = Rect.Top; PosY < Rect.Bottom; PosY++)
			{
				int Index = PosY * this.MyBufferWidth + Rect.Left;
				for (int PosX = Rect.Left; PosX < Rect.Right; PosX++, Index++)
					Pixels[Index] = (int)(UseBlend ? Blend((uint)Pixels[Index], Color) : Color);
			}
		}

		/// <summary>Pixels of a selection mark alternate between Light and Dark like a checkerboard.</summary>
		private void FillSelect(int X, int Y, int Width, int Height, uint Light, uint Dark)
		{
			Rectangle Rect = Rectangle.Intersect(new Rectangle(X, Y, Width, Height), this.MyClip);
			if (Rect.Width <= 0 || Rect.Height <= 0) return;
			int[] Pixels = this.LockPixels();
			for (int PosY = Rect.Top; PosY < Rect.Bottom; PosY++)
			{
				int Index = PosY * this.MyBufferWidth + Rect.Left;
				for (int PosX = Rect.Left; PosX < Rect.Right; PosX++, Index++)
					Pixels[Index] = (int)Blend((uint)Pixels[Index], ((PosX + PosY) & 1) == 0 ? Light : Dark);
			}
		}

		private void LineSelect(int X1, int Y1, int X2, int Y2, int Size, uint Light, uint Dark)
		{
			int Half = (Size - 1) / 2;
			TDDrawSurface.WalkLine(X1, Y1, X2, Y2, (X, Y) =>
			{
				if (Size <= 1) this.PutPixel(this.LockPixels(), X, Y, ((X + Y) & 1) == 0 ? Light : Dark, true);
				else this.FillSelect(X - Half, Y - Half, Size, Size, Light, Dark);
			});
		}

		private static uint SelectLight(byte Alpha)
		{
			return ((uint)Alpha << 24) | 0xFFFFFF;
		}

		private static uint SelectDark(byte Alpha)
		{
			return (uint)Alpha << 24;
		}

		private const int Image_Copy = 0;
		private const int Image_Alpha = 1;
		private const int Image_Transparent = 2;

		/// <summary>
		/// Draws the Width x Height part of Image at SrcX, SrcY to X, Y. Copy writes the pixels,
		/// Alpha blends them, Transparent writes every pixel whose alpha is not 0 as opaque.
		/// </summary>
		private void Blit(TDDrawImage Image, int SrcX, int SrcY, int Width, int Height, int X, int Y, int Mode)
		{
			if (Image == null || Image.HasMemory == false) return;
			Rectangle Source = Rectangle.Intersect(new Rectangle(SrcX, SrcY, Width, Height), new Rectangle(0, 0, Image.Width, Image.Height));
			Rectangle Rect = Rectangle.Intersect(new Rectangle(X + Source.X - SrcX, Y + Source.Y - SrcY, Source.Width, Source.Height), this.MyClip);
			if (Rect.Width <= 0 || Rect.Height <= 0) return;
			int[] Pixels = this.LockPixels();
			uint[] Memory = Image.Memory;
			int ImageWidth = Image.Width;
			for (int PosY = Rect.Top; PosY < Rect.Bottom; PosY++)
			{
				int Index = PosY * this.MyBufferWidth + Rect.Left;
				int From = (PosY - Y + SrcY) * ImageWidth + Rect.Left - X + SrcX;
				for (int PosX = Rect.Left; PosX < Rect.Right; PosX++, Index++, From++)
				{
					uint Color = Memory[From];
					if (Mode == Image_Copy) Pixels[Index] = (int)Color;
					else if (Mode == Image_Alpha) Pixels[Index] = (int)Blend((uint)Pixels[Index], Color);
					else if ((Color >> 24) != 0) Pixels[Index] = (int)(Color | 0xFF000000);
				}
			}
		}

		/// <summary>
		/// Draws the SrcWidth x SrcHeight part of Image at SrcX, SrcY enlarged Zoom times to X, Y,
		/// limited to Clip. With UseBack each pixel is laid over BackColor and replaces the buffer;
		/// otherwise it is blended over it and fully transparent pixels leave the buffer alone.
		/// GridSize above 0 lays black lines of GridAlpha over the last GridSize pixels of each cell
		/// larger than the line.
		/// </summary>
		private void DrawZoom(TDDrawImage Image, int SrcX, int SrcY, int SrcWidth, int SrcHeight, int X, int Y, int Zoom, Rectangle Clip, bool UseBack, uint BackColor, int GridSize, byte GridAlpha)
		{
			if (Image == null || Image.HasMemory == false || Zoom < 1) return;
			Rectangle Source = Rectangle.Intersect(new Rectangle(SrcX, SrcY, SrcWidth, SrcHeight), new Rectangle(0, 0, Image.Width, Image.Height));
			Rectangle Rect = new Rectangle(X + (Source.X - SrcX) * Zoom, Y + (Source.Y - SrcY) * Zoom, Source.Width * Zoom, Source.Height * Zoom);
			Rect = Rectangle.Intersect(Rectangle.Intersect(Rect, Clip), this.MyClip);
			if (Rect.Width <= 0 || Rect.Height <= 0) return;
			int[] Pixels = this.LockPixels();
			uint[] Memory = Image.Memory;
			int ImageWidth = Image.Width;
			uint Grid = (uint)GridAlpha << 24;
			bool UseGrid = GridSize > 0 && Zoom > GridSize;
			for (int PosY = Rect.Top; PosY < Rect.Bottom; PosY++)
			{
				int CellY = PosY - Y;
				int Row = (SrcY + CellY / Zoom) * ImageWidth + SrcX;
				bool GridY = UseGrid && CellY % Zoom >= Zoom - GridSize;
				int Index = PosY * this.MyBufferWidth + Rect.Left;
				for (int PosX = Rect.Left; PosX < Rect.Right; PosX++, Index++)
				{
					int CellX = PosX - X;
					uint Color = Memory[Row + CellX / Zoom];
					if (UseBack) Color = Blend(BackColor, Color);
					else if ((Color >> 24) == 0) continue;
					else Color = Blend((uint)Pixels[Index], Color);
					if (GridY || (UseGrid && CellX % Zoom >= Zoom - GridSize)) Color = Blend(Color, Grid);
					Pixels[Index] = (int)Color;
				}
			}
		}

		private static Rectangle NoClip
		{
			get
			{
				return new Rectangle(-0x3FFFFFFF, -0x3FFFFFFF, 0x7FFFFFFE, 0x7FFFFFFE);
			}
		}

		#endregion

		#region Fill and lines

		/// <summary>Fills the whole (clipped) buffer with Color.</summary>
		protected void FillBackground(uint Color)
		{
			this.FillRect(this.MyClip.X, this.MyClip.Y, this.MyClip.Width, this.MyClip.Height, Color, false);
		}

		/// <summary>Writes Color into the rectangle.</summary>
		protected void FillRectangle(int X, int Y, int Width, int Height, uint Color)
		{
			this.FillRect(X, Y, Width, Height, Color, false);
		}

		/// <summary>Blends Color over the rectangle.</summary>
		protected void FillRectangleAlpha(int X, int Y, int Width, int Height, uint Color)
		{
			this.FillRect(X, Y, Width, Height, Color, true);
		}

		/// <summary>Outlines exactly the Width x Height pixels at X, Y.</summary>
		protected void DrawRectangle(int X, int Y, int Width, int Height, uint Color)
		{
			this.DrawBorderLine(X, Y, Width, Height, 1, 1, 1, 1, Color);
		}

		/// <summary>A frame inside the rectangle, Left/Top/Right/Bottom pixels thick.</summary>
		protected void DrawBorderLine(int X, int Y, int Width, int Height, int Left, int Top, int Right, int Bottom, uint Color)
		{
			this.FillRect(X, Y, Width, Math.Min(Top, Height), Color, true);
			this.FillRect(X, Y + Height - Bottom, Width, Math.Min(Bottom, Height - Top), Color, true);
			this.FillRect(X, Y + Top, Left, Height - Top - Bottom, Color, true);
			this.FillRect(X + Width - Right, Y + Top, Math.Min(Right, Width - Left), Height - Top - Bottom, Color, true);
		}

		/// <summary>A vertical line of Height pixels down from X, Y.</summary>
		protected void DrawLineY(int X, int Y, int Height, uint Color)
		{
			this.FillRect(X, Y, 1, Height, Color, true);
		}

		protected void DrawLineXSelectAlpha(int X, int Y, int Width, byte Alpha)
		{
			this.FillSelect(X, Y, Width, 1, SelectLight(Alpha), SelectDark(Alpha));
		}

		protected void DrawLineYSelectAlpha(int X, int Y, int Height, byte Alpha)
		{
			this.FillSelect(X, Y, 1, Height, SelectLight(Alpha), SelectDark(Alpha));
		}

		protected void DrawLineXSelectColorAlpha(int X, int Y, int Width, uint LightColor, uint DarkColor)
		{
			this.FillSelect(X, Y, Width, 1, LightColor, DarkColor);
		}

		protected void DrawLineYSelectColorAlpha(int X, int Y, int Height, uint LightColor, uint DarkColor)
		{
			this.FillSelect(X, Y, 1, Height, LightColor, DarkColor);
		}

		protected void DrawLineSelectAlpha(int X1, int Y1, int X2, int Y2, byte Alpha)
		{
			this.LineSelect(X1, Y1, X2, Y2, 1, SelectLight(Alpha), SelectDark(Alpha));
		}

		protected void DrawLineSizeSelectAlpha(int X1, int Y1, int X2, int Y2, int Size, byte Alpha)
		{
			this.LineSelect(X1, Y1, X2, Y2, Size, SelectLight(Alpha), SelectDark(Alpha));
		}

		protected void DrawLineSelectColorAlpha(int X1, int Y1, int X2, int Y2, uint LightColor, uint DarkColor)
		{
			this.LineSelect(X1, Y1, X2, Y2, 1, LightColor, DarkColor);
		}

		protected void DrawLineSizeSelectColorAlpha(int X1, int Y1, int X2, int Y2, int Size, uint LightColor, uint DarkColor)
		{
			this.LineSelect(X1, Y1, X2, Y2, Size, LightColor, DarkColor);
		}

		protected void DrawRectangleSelectAlpha(int X, int Y, int Width, int Height, byte Alpha)
		{
			this.DrawRectangleSelectColorAlpha(X, Y, Width, Height, SelectLight(Alpha), SelectDark(Alpha));
		}

		protected void DrawRectangleSelectColorAlpha(int X, int Y, int Width, int Height, uint LightColor, uint DarkColor)
		{
			if (Width <= 0 || Height <= 0) return;
			this.FillSelect(X, Y, Width, 1, LightColor, DarkColor);
			if (Height > 1) this.FillSelect(X, Y + Height - 1, Width, 1, LightColor, DarkColor);
			this.FillSelect(X, Y + 1, 1, Height - 2, LightColor, DarkColor);
			if (Width > 1) this.FillSelect(X + Width - 1, Y + 1, 1, Height - 2, LightColor, DarkColor);
		}

		#endregion

		#region Rounded rectangles

		/// <summary>A rectangle path with corners of radius RoundX, RoundY.</summary>
		private static GraphicsPath RoundPath(float X, float Y, float Width, float Height, float RoundX, float RoundY)
		{
			GraphicsPath Path = new GraphicsPath();
			float DX = Math.Min(RoundX * 2, Width);
			float DY = Math.Min(RoundY * 2, Height);
			if (DX <= 0 || DY <= 0)
			{
				Path.AddRectangle(new RectangleF(X, Y, Width, Height));
				return Path;
			}
			Path.AddArc(X, Y, DX, DY, 180, 90);
			Path.AddArc(X + Width - DX, Y, DX, DY, 270, 90);
			Path.AddArc(X + Width - DX, Y + Height - DY, DX, DY, 0, 90);
			Path.AddArc(X, Y + Height - DY, DX, DY, 90, 90);
			Path.CloseFigure();
			return Path;
		}

		private void FillRound(int X, int Y, int Width, int Height, int RoundX, int RoundY, uint Color, bool UseBlend)
		{
			if (Width <= 0 || Height <= 0) return;
			this.Canvas.CompositingMode = UseBlend ? CompositingMode.SourceOver : CompositingMode.SourceCopy;
			using (GraphicsPath Path = RoundPath(X, Y, Width, Height, RoundX, RoundY))
			using (SolidBrush Brush = new SolidBrush(ToColor(Color)))
				this.Canvas.FillPath(Brush, Path);
			this.Canvas.CompositingMode = CompositingMode.SourceOver;
		}

		private void DrawRound(int X, int Y, int Width, int Height, int RoundX, int RoundY, int Size, uint Color)
		{
			if (Width <= 0 || Height <= 0 || Size <= 0) return;
						float Half = (Size - 1) / 2f;
			using (GraphicsPath Path = RoundPath(X + Half, Y + Half, Width - Size, Height - Size, RoundX, RoundY))
			using (Pen Pen = new Pen(ToColor(Color), Size))
				this.Canvas.DrawPath(Pen, Path);
		}

		protected void FillRectangleRound(int X, int Y, int Width, int Height, int RoundX, int RoundY, uint Color)
		{
			this.FillRound(X, Y, Width, Height, RoundX, RoundY, Color, false);
		}

		protected void FillRectangleRoundAlpha(int X, int Y, int Width, int Height, int RoundX, int RoundY, uint Color)
		{
			this.FillRound(X, Y, Width, Height, RoundX, RoundY, Color, true);
		}

		protected void DrawRectangleRound(int X, int Y, int Width, int Height, int RoundX, int RoundY, uint Color)
		{
			this.DrawRound(X, Y, Width, Height, RoundX, RoundY, 1, Color);
		}

		protected void DrawRectangleRoundSize(int X, int Y, int Width, int Height, int RoundX, int RoundY, int Size, uint Color)
		{
			this.DrawRound(X, Y, Width, Height, RoundX, RoundY, Size, Color);
		}

		/// <summary>A rounded rectangle whose rows take their colour from ColorArray, top to bottom.</summary>
		protected void FillRectangleRoundXColorArray(int X, int Y, int Width, int Height, int RoundX, int RoundY, uint[] ColorArray)
		{
			if (Width <= 0 || Height <= 0 || ColorArray == null || ColorArray.Length == 0) return;
			GraphicsState State = this.Canvas.Save();
			using (GraphicsPath Path = RoundPath(X, Y, Width, Height, RoundX, RoundY))
				this.Canvas.SetClip(Path, CombineMode.Intersect);
			for (int Row = 0; Row < Height; Row++)
			{
				using (SolidBrush Brush = new SolidBrush(ToColor(ColorArray[(long)Row * ColorArray.Length / Height])))
					this.Canvas.FillRectangle(Brush, X, Y + Row, Width, 1);
			}
			this.Canvas.Restore(State);
		}

		/// <summary>The same, as high as ColorArray is long.</summary>
		protected void FillRectangleRoundXColorArray(int X, int Y, int Width, int RoundX, int RoundY, uint[] ColorArray)
		{
			if (ColorArray == null) return;
			this.FillRectangleRoundXColorArray(X, Y, Width, ColorArray.Length, RoundX, RoundY, ColorArray);
		}

		#endregion

		#region Images

		protected void DrawImage(TDDrawImage Image, int X, int Y)
		{
			if (Image != null) this.Blit(Image, 0, 0, Image.Width, Image.Height, X, Y, Image_Copy);
		}

		protected void DrawImageAlpha(TDDrawImage Image, int X, int Y)
		{
			if (Image != null) this.Blit(Image, 0, 0, Image.Width, Image.Height, X, Y, Image_Alpha);
		}

		/// <summary>Blends the Width x Height part of Image at SrcX, SrcY to X, Y (a symbol of a strip).</summary>
		protected void DrawImageAlpha(int X, int Y, int Width, int Height, TDDrawImage Image, int SrcX, int SrcY)
		{
			this.Blit(Image, SrcX, SrcY, Width, Height, X, Y, Image_Alpha);
		}

		/// <summary>Draws every pixel that is not fully transparent, as opaque.</summary>
		protected void DrawImageTransparent(TDDrawImage Image, int X, int Y)
		{
			if (Image != null) this.Blit(Image, 0, 0, Image.Width, Image.Height, X, Y, Image_Transparent);
		}

		/// <summary>Blends the SrcWidth x SrcHeight part of Image scaled (nearest pixel) into X, Y, Width, Height.</summary>
		protected void DrawImageFastAlpha(int X, int Y, int Width, int Height, TDDrawImage Image, int SrcX, int SrcY, int SrcWidth, int SrcHeight)
		{
			if (Image == null || Image.HasMemory == false || SrcWidth <= 0 || SrcHeight <= 0) return;
			Rectangle Rect = Rectangle.Intersect(new Rectangle(X, Y, Width, Height), this.MyClip);
			if (Rect.Width <= 0 || Rect.Height <= 0) return;
			int[] Pixels = this.LockPixels();
			uint[] Memory = Image.Memory;
			for (int PosY = Rect.Top; PosY < Rect.Bottom; PosY++)
			{
				int FromY = SrcY + (int)((long)(PosY - Y) * SrcHeight / Height);
				if (FromY < 0 || FromY >= Image.Height) continue;
				int Index = PosY * this.MyBufferWidth + Rect.Left;
				for (int PosX = Rect.Left; PosX < Rect.Right; PosX++, Index++)
				{
					int FromX = SrcX + (int)((long)(PosX - X) * SrcWidth / Width);
					if (FromX < 0 || FromX >= Image.Width) continue;
					Pixels[Index] = (int)Blend((uint)Pixels[Index], Memory[FromY * Image.Width + FromX]);
				}
			}
		}

		/// <summary>
		/// Fills X, Y, Width, Height with BackColor and blends into it the part of Image that starts
		/// OffsetX, OffsetY pixels into the image rectangle ImageX, ImageY, ImageWidth, ImageHeight.
		/// </summary>
		protected void DrawImageClipAlpha(int X, int Y, int Width, int Height, TDDrawImage Image, int OffsetX, int OffsetY, int ImageX, int ImageY, int ImageWidth, int ImageHeight, uint BackColor)
		{
			Rectangle Saved = this.MyClip;
			this.MyClip = Rectangle.Intersect(Saved, new Rectangle(X, Y, Width, Height));
			this.FillRect(X, Y, Width, Height, BackColor, false);
			Rectangle Source = Rectangle.Intersect(new Rectangle(ImageX + OffsetX, ImageY + OffsetY, Width, Height), new Rectangle(ImageX, ImageY, ImageWidth, ImageHeight));
			if (Source.Width > 0 && Source.Height > 0)
				this.Blit(Image, Source.X, Source.Y, Source.Width, Source.Height, X + Source.X - ImageX - OffsetX, Y + Source.Y - ImageY - OffsetY, Image_Alpha);
			this.MyClip = Saved;
		}

		/// <summary>The image's shape as a shadow: Color, its alpha scaled by each pixel's alpha.</summary>
		protected void DrawImageShadowAlphaColorAlpha(TDDrawImage Image, int X, int Y, uint Color)
		{
			if (Image == null || Image.HasMemory == false) return;
			Rectangle Rect = Rectangle.Intersect(new Rectangle(X, Y, Image.Width, Image.Height), this.MyClip);
			if (Rect.Width <= 0 || Rect.Height <= 0) return;
			int[] Pixels = this.LockPixels();
			uint[] Memory = Image.Memory;
			uint Alpha = Color >> 24;
			uint RGB = Color & 0xFFFFFF;
			for (int PosY = Rect.Top; PosY < Rect.Bottom; PosY++)
			{
				int Index = PosY * this.MyBufferWidth + Rect.Left;
				int From = (PosY - Y) * Image.Width + Rect.Left - X;
				for (int PosX = Rect.Left; PosX < Rect.Right; PosX++, Index++, From++)
					Pixels[Index] = (int)Blend((uint)Pixels[Index], (((Memory[From] >> 24) * Alpha / 255) << 24) | RGB);
			}
		}

		/// <summary>The whole image, Zoom times enlarged, blended at X, Y.</summary>
		protected void DrawImageZoom(TDDrawImage Image, int X, int Y, int Zoom)
		{
			if (Image != null) this.DrawZoom(Image, 0, 0, Image.Width, Image.Height, X, Y, Zoom, NoClip, false, 0, 0, 0);
		}

		/// <summary>The whole image, Zoom times enlarged, laid over BackColor at X, Y.</summary>
		protected void DrawImageZoom(TDDrawImage Image, int X, int Y, int Zoom, uint BackColor)
		{
			if (Image != null) this.DrawZoom(Image, 0, 0, Image.Width, Image.Height, X, Y, Zoom, NoClip, true, BackColor, 0, 0);
		}

		/// <summary>The Width x Height part of Image at SrcX, SrcY, Zoom times enlarged over BackColor at X, Y.</summary>
		protected void DrawImageZoom(int X, int Y, int Zoom, TDDrawImage Image, int SrcX, int SrcY, int Width, int Height, uint BackColor)
		{
			this.DrawZoom(Image, SrcX, SrcY, Width, Height, X, Y, Zoom, NoClip, true, BackColor, 0, 0);
		}

		/// <summary>As DrawImageZoom, with one-pixel grid lines of GridAlpha at the end of each cell.</summary>
		protected void DrawImageZoomGridAlpha(int X, int Y, int Zoom, TDDrawImage Image, int SrcX, int SrcY, int Width, int Height, byte GridAlpha, uint BackColor)
		{
			this.DrawZoom(Image, SrcX, SrcY, Width, Height, X, Y, Zoom, NoClip, true, BackColor, 1, GridAlpha);
		}

		/// <summary>As DrawImageZoomGridAlpha with grid lines GridSize pixels thick.</summary>
		protected void DrawImageZoomGridAlphaSize(int X, int Y, int Zoom, int GridSize, TDDrawImage Image, int SrcX, int SrcY, int Width, int Height, byte GridAlpha, uint BackColor)
		{
			this.DrawZoom(Image, SrcX, SrcY, Width, Height, X, Y, Zoom, NoClip, true, BackColor, GridSize, GridAlpha);
		}

		/// <summary>The whole image enlarged at X, Y with grid lines, blended, only inside the clip rectangle.</summary>
		protected void DrawImageZoomGridAlpha(TDDrawImage Image, int X, int Y, int Zoom, byte GridAlpha, int ClipX, int ClipY, int ClipWidth, int ClipHeight)
		{
			if (Image != null) this.DrawZoom(Image, 0, 0, Image.Width, Image.Height, X, Y, Zoom, new Rectangle(ClipX, ClipY, ClipWidth, ClipHeight), false, 0, 1, GridAlpha);
		}

		/// <summary>The same, laid over BackColor.</summary>
		protected void DrawImageZoomGridAlpha(TDDrawImage Image, int X, int Y, int Zoom, byte GridAlpha, int ClipX, int ClipY, int ClipWidth, int ClipHeight, uint BackColor)
		{
			if (Image != null) this.DrawZoom(Image, 0, 0, Image.Width, Image.Height, X, Y, Zoom, new Rectangle(ClipX, ClipY, ClipWidth, ClipHeight), true, BackColor, 1, GridAlpha);
		}

		protected void DrawImageZoomGridAlphaSize(TDDrawImage Image, int X, int Y, int Zoom, int GridSize, byte GridAlpha, int ClipX, int ClipY, int ClipWidth, int ClipHeight)
		{
			if (Image != null) this.DrawZoom(Image, 0, 0, Image.Width, Image.Height, X, Y, Zoom, new Rectangle(ClipX, ClipY, ClipWidth, ClipHeight), false, 0, GridSize, GridAlpha);
		}

		protected void DrawImageZoomGridAlphaSize(TDDrawImage Image, int X, int Y, int Zoom, int GridSize, byte GridAlpha, int ClipX, int ClipY, int ClipWidth, int ClipHeight, uint BackColor)
		{
			if (Image != null) this.DrawZoom(Image, 0, 0, Image.Width, Image.Height, X, Y, Zoom, new Rectangle(ClipX, ClipY, ClipWidth, ClipHeight), true, BackColor, GridSize, GridAlpha);
		}

		#endregion

		#region Text

		private static Font GetFont(TDDrawFont Font)
		{
			Font Result;
			if (MyFontTable.TryGetValue(Font, out Result)) return Result;
			Result = new Font(Font.Name, (float)Font.Size, (FontStyle)Font.Style, GraphicsUnit.Pixel);
			MyFontTable.Add(Font, Result);
			return Result;
		}

		private static StringFormat TextFormat
		{
			get
			{
				if (MyTextFormat == null)
				{
					MyTextFormat = (StringFormat)StringFormat.GenericTypographic.Clone();
					MyTextFormat.FormatFlags |= StringFormatFlags.NoWrap | StringFormatFlags.MeasureTrailingSpaces;
					MyTextFormat.Trimming = StringTrimming.EllipsisCharacter;
				}
				return MyTextFormat;
			}
		}

		/// <summary>The width in pixels of Text in one line.</summary>
		protected int GetTextWidth(TDDrawFont Font, string Text)
		{
			if (Font == null || string.IsNullOrEmpty(Text)) return 0;
			if (MyMeasureGraphics == null) MyMeasureGraphics = Graphics.FromImage(new Bitmap(1, 1));
			return (int)Math.Ceiling(MyMeasureGraphics.MeasureString(Text, GetFont(Font), PointF.Empty, TextFormat).Width);
		}

		/// <summary>Text in one line at X, Y, cut with an ellipsis at Width.</summary>
		protected void DrawTextLine(TDDrawFont Font, string Text, int X, int Y, int Width, uint Color)
		{
			if (Font == null || string.IsNullOrEmpty(Text) || Width <= 0) return;
			Font DrawFont = GetFont(Font);
			using (SolidBrush Brush = new SolidBrush(ToColor(Color)))
				this.Canvas.DrawString(Text, DrawFont, Brush, new RectangleF(X, Y, Width, DrawFont.GetHeight() + 2), TextFormat);
		}

		#endregion

		#region Colours

		protected byte GetColorAlpha(uint Color)
		{
			return (byte)(Color >> 24);
		}

		protected byte GetColorRed(uint Color)
		{
			return (byte)(Color >> 16);
		}

		protected byte GetColorGreen(uint Color)
		{
			return (byte)(Color >> 8);
		}

		protected byte GetColorBlue(uint Color)
		{
			return (byte)Color;
		}

		private static uint Clamp(int Value)
		{
			return (uint)Math.Max(0, Math.Min(255, Value));
		}

		/// <summary>An opaque colour; channels are clamped to 0-255.</summary>
		protected uint GetColorU(int Red, int Green, int Blue)
		{
			return 0xFF000000 | (Clamp(Red) << 16) | (Clamp(Green) << 8) | Clamp(Blue);
		}

		/// <summary>Color with its alpha replaced by Alpha.</summary>
		protected uint GetColorUAlpha(byte Alpha, uint Color)
		{
			return ((uint)Alpha << 24) | (Color & 0xFFFFFF);
		}

		/// <summary>The alpha of Color shown as an opaque grey.</summary>
		protected uint GetColorUAlpha(uint Color)
		{
			return this.GetColorUFromAlpha(255, (byte)(Color >> 24));
		}

		/// <summary>A grey of level Value with alpha Alpha (so GetColorRed gives Value back).</summary>
		protected uint GetColorUFromAlpha(byte Alpha, byte Value)
		{
			return ((uint)Alpha << 24) | ((uint)Value << 16) | ((uint)Value << 8) | Value;
		}

		/// <summary>Color with its alpha replaced by Alpha.</summary>
		protected uint GetColorChangedAlpha(uint Color, byte Alpha)
		{
			return this.GetColorUAlpha(Alpha, Color);
		}

		/// <summary>Color laid over the opaque BackColor: the opaque colour that is seen.</summary>
		protected uint GetAlphaColor(uint Color, uint BackColor)
		{
			return Blend(BackColor | 0xFF000000, Color);
		}

		/// <summary>The colour grid lines of GridAlpha (black) show on BackColor.</summary>
		protected uint GetColorGrid(uint BackColor, byte GridAlpha)
		{
			return Blend(BackColor | 0xFF000000, (uint)GridAlpha << 24);
		}

		/// <summary>
		/// Color with Value added to each channel; a channel that would leave 0-255 moves the other
		/// way, so the result always differs from Color.
		/// </summary>
		protected uint GetColorReferenceAlways(uint Color, int Value)
		{
			uint Result = Color & 0xFF000000;
			for (int Shift = 0; Shift < 24; Shift += 8)
			{
				int Channel = (int)((Color >> Shift) & 0xFF) + Value;
				if (Channel < 0 || Channel > 255) Channel -= Value * 2;
				Result |= Clamp(Channel) << Shift;
			}
			return Result;
		}

		/// <summary>The colour as text for tips, for example "R=255 G=128 B=0".</summary>
		protected string GetColorUString(uint Color)
		{
			return "R=" + this.GetColorRed(Color) + " G=" + this.GetColorGreen(Color) + " B=" + this.GetColorBlue(Color);
		}

		#endregion
	}
}
