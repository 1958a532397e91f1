using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Runtime.InteropServices;

namespace TDDraw
{
	/// <summary>
	/// Draws into a TDDrawImage. Coordinates are image pixels; only the clip rectangle given
	/// with SetClip is changed. Colour shapes replace the pixels they cover (colour with its
	/// alpha), Alpha shapes replace only the alpha of the covered pixels, image drawing
	/// copies (plain), skips fully transparent or colour-key pixels (Transparent) or blends
	/// (Alpha).
	/// </summary>
	public class TDDrawSurface
	{
		private enum Blend
		{
			Copy,
			Transparent,
			Alpha,
			Inside
		}

		private TDDrawImage MyImage;
		private Rectangle MyClip;
		private uint MyFillColor;

		/// <summary>
		/// Creates a surface without an image; SetClip gives it one.
		/// </summary>
		public TDDrawSurface()
		{
		}

		/// <summary>
		/// Creates a surface drawing on the whole Image.
		/// </summary>
		public TDDrawSurface(TDDrawImage Image)
		{
			this.SetClip(Image);
		}

		//============================================================================
		// Target and clipping
		//============================================================================

		/// <summary>
		/// Draws on the whole Image from now on (null: on nothing).
		/// </summary>
		public void SetClip(TDDrawImage Image)
		{
			if (Image == null)
			{
				this.SetClip(null, 0, 0, 0, 0);
				return;
			}
			this.SetClip(Image, 0, 0, Image.Width, Image.Height);
		}

		/// <summary>
		/// Draws on Image, limited to the rectangle X, Y, Width, Height.
		/// </summary>
		public void SetClip(TDDrawImage Image, int X, int Y, int Width, int Height)
		{
			this.MyImage = Image;
			if (Image == null)
			{
				this.MyClip = Rectangle.Empty;
				return;
			}
			this.MyClip = Rectangle.Intersect(new Rectangle(X, Y, Width, Height), new Rectangle(0, 0, Image.Width, Image.Height));
		}

		/// <summary>
		/// The part of Rect that lies inside the clip rectangle (Width 0 when none).
		/// </summary>
		public Rectangle GetImageRect(Rectangle Rect)
		{
			Rectangle Result = Rectangle.Intersect(Rect, this.MyClip);
			if (Result.Width <= 0 || Result.Height <= 0)
			{
				return Rectangle.Empty;
			}
			return Result;
		}

		private bool HasTarget
		{
			get
			{
				return this.MyImage != null && this.MyImage.HasMemory && this.MyClip.Width > 0 && this.MyClip.Height > 0;
			}
		}

		//============================================================================
		// Colours and gradients
		//============================================================================

		/// <summary>
		/// Builds a 0xAARRGGBB colour.
		/// </summary>
		public static uint GetColorUFromARGB(int A, int R, int G, int B)
		{
			return ((uint)(A & 0xFF) << 24) | ((uint)(R & 0xFF) << 16) | ((uint)(G & 0xFF) << 8) | (uint)(B & 0xFF);
		}

		/// <summary>
		/// Mixes two colours channel by channel: Factor 0 gives A, 1 gives B.
		/// </summary>
		public static uint MixColor(uint A, uint B, double Factor)
		{
			uint Result = 0;
			for (int Shift = 0; Shift < 32; Shift += 8)
			{
				double a = (A >> Shift) & 0xFF;
				double b = (B >> Shift) & 0xFF;
				uint v = (uint)Math.Max(0, Math.Min(255, (int)Math.Round(a + (b - a) * Factor)));
				Result |= v << Shift;
			}
			return Result;
		}

		private static double Ease(double T, double Factor)
		{
			// Factor 0: linear, 1: a full half sine wave (slow at both ends).
			return (1 - Factor) * T + Factor * (1 - Math.Cos(Math.PI * T)) / 2;
		}

		private static double[] MakeCurve(int Count, double Factor, double[] Positions, int Segments)
		{
			// For every entry the segment index (integer part) and position inside it.
			double[] Result = new double[Math.Max(0, Count)];
			for (int i = 0; i < Result.Length; i++)
			{
				double T = Result.Length == 1 ? 0 : (double)i / (Result.Length - 1);
				int Segment = 0;
				while (Segment < Segments - 1 && T > Positions[Segment + 1])
				{
					Segment++;
				}
				double Begin = Positions[Segment];
				double End = Positions[Segment + 1];
				double Local = End > Begin ? (T - Begin) / (End - Begin) : 1;
				Result[i] = Segment + Ease(Math.Max(0, Math.Min(1, Local)), Factor);
			}
			return Result;
		}

		private static uint[] CurveColor(double[] Curve, uint[] Anchors)
		{
			uint[] Result = new uint[Curve.Length];
			for (int i = 0; i < Curve.Length; i++)
			{
				int Segment = Math.Min((int)Curve[i], Anchors.Length - 2);
				Result[i] = MixColor(Anchors[Segment], Anchors[Segment + 1], Curve[i] - Segment);
			}
			return Result;
		}

		private static byte[] CurveAlpha(double[] Curve, byte[] Anchors)
		{
			byte[] Result = new byte[Curve.Length];
			for (int i = 0; i < Curve.Length; i++)
			{
				int Segment = Math.Min((int)Curve[i], Anchors.Length - 2);
				double a = Anchors[Segment];
				double b = Anchors[Segment + 1];
				Result[i] = (byte)Math.Max(0, Math.Min(255, (int)Math.Round(a + (b - a) * (Curve[i] - Segment))));
			}
			return Result;
		}

		/// <summary>
		/// Count colours running evenly from Begin to End (alpha included).
		/// </summary>
		public static uint[] CreateLiniearColor(int Count, uint Begin, uint End)
		{
			return CurveColor(MakeCurve(Count, 0, new double[] { 0, 1 }, 1), new uint[] { Begin, End });
		}

		/// <summary>
		/// Count colours from Begin to End along a sine curve; Factor (0..1) is its strength.
		/// </summary>
		public static uint[] CreateSinusColor(int Count, double Factor, uint Begin, uint End)
		{
			return CurveColor(MakeCurve(Count, Factor, new double[] { 0, 1 }, 1), new uint[] { Begin, End });
		}

		/// <summary>
		/// Count colours from Begin over Middle (at the centre) to End, each half along a sine
		/// curve of strength Factor.
		/// </summary>
		public static uint[] CreateRoundColor(int Count, double Factor, uint Begin, uint Middle, uint End)
		{
			return CurveColor(MakeCurve(Count, Factor, new double[] { 0, 0.5, 1 }, 2), new uint[] { Begin, Middle, End });
		}

		/// <summary>
		/// Like the three-colour form with Between placed at FactorBetween of the first half.
		/// </summary>
		public static uint[] CreateRoundColor(int Count, double Factor, double FactorBetween, uint Begin, uint Between, uint Middle, uint End)
		{
			double Position = 0.5 * Math.Max(0, Math.Min(1, FactorBetween));
			return CurveColor(MakeCurve(Count, Factor, new double[] { 0, Position, 0.5, 1 }, 3), new uint[] { Begin, Between, Middle, End });
		}

		/// <summary>
		/// Count alpha values running evenly from Begin to End.
		/// </summary>
		public static byte[] CreateLiniearAlpha(int Count, byte Begin, byte End)
		{
			return CurveAlpha(MakeCurve(Count, 0, new double[] { 0, 1 }, 1), new byte[] { Begin, End });
		}

		/// <summary>
		/// Count alpha values from Begin to End along a sine curve of strength Factor.
		/// </summary>
		public static byte[] CreateSinusAlpha(int Count, double Factor, byte Begin, byte End)
		{
			return CurveAlpha(MakeCurve(Count, Factor, new double[] { 0, 1 }, 1), new byte[] { Begin, End });
		}

		/// <summary>
		/// Count alpha values from Begin over Middle (centre) to End.
		/// </summary>
		public static byte[] CreateRoundAlpha(int Count, double Factor, byte Begin, byte Middle, byte End)
		{
			return CurveAlpha(MakeCurve(Count, Factor, new double[] { 0, 0.5, 1 }, 2), new byte[] { Begin, Middle, End });
		}

		/// <summary>
		/// Like the three-value form with Between placed at FactorBetween of the first half.
		/// </summary>
		public static byte[] CreateRoundAlpha(int Count, double Factor, double FactorBetween, byte Begin, byte Between, byte Middle, byte End)
		{
			double Position = 0.5 * Math.Max(0, Math.Min(1, FactorBetween));
			return CurveAlpha(MakeCurve(Count, Factor, new double[] { 0, Position, 0.5, 1 }, 3), new byte[] { Begin, Between, Middle, End });
		}

		//============================================================================
		// Pixel helpers
		//============================================================================

		private static uint BlendOver(uint Dst, uint Src)
		{
			uint sa = Src >> 24;
			if (sa == 0xFF)
			{
				return Src;
			}
			if (sa == 0)
			{
				return Dst;
			}
			uint da = Dst >> 24;
			// Non-premultiplied "source over".
			uint oa = sa + da * (255 - sa) / 255;
			if (oa == 0)
			{
				return 0;
			}
			uint Result = oa << 24;
			for (int Shift = 0; Shift < 24; Shift += 8)
			{
				uint sc = (Src >> Shift) & 0xFF;
				uint dc = (Dst >> Shift) & 0xFF;
				uint oc = (sc * sa + dc * da * (255 - sa) / 255) / oa;
				Result |= Math.Min(255u, oc) << Shift;
			}
			return Result;
		}

		private static uint BlendInside(uint Dst, uint Src)
		{
			// Colour blended in, the alpha of the destination kept.
			uint sa = Src >> 24;
			uint Result = Dst & 0xFF000000;
			for (int Shift = 0; Shift < 24; Shift += 8)
			{
				uint sc = (Src >> Shift) & 0xFF;
				uint dc = (Dst >> Shift) & 0xFF;
				Result |= ((sc * sa + dc * (255 - sa)) / 255) << Shift;
			}
			return Result;
		}

		private static uint Apply(uint Dst, uint Src, Blend Mode, uint Key, bool UseKey)
		{
			switch (Mode)
			{
				case Blend.Transparent:
					if ((Src >> 24) == 0 || (UseKey && Src == Key))
					{
						return Dst;
					}
					return Src;
				case Blend.Alpha:
					return BlendOver(Dst, Src);
				case Blend.Inside:
					return BlendInside(Dst, Src);
				default:
					return Src;
			}
		}

		private static uint ScaleAlpha(uint Color, uint Coverage)
		{
			uint a = (Color >> 24) * Math.Min(255u, Coverage) / 255;
			return (Color & 0x00FFFFFF) | (a << 24);
		}

		/// <summary>
		/// Copies the W x H part of Source at SX, SY to X, Y with a blend mode, clipped.
		/// </summary>
		private void Compose(TDDrawImage Source, int X, int Y, int SX, int SY, int W, int H, Blend Mode, uint Key, bool UseKey)
		{
			if (!this.HasTarget || Source == null || !Source.HasMemory)
			{
				return;
			}
			// Limit to the source image.
			if (SX < 0)
			{
				X -= SX;
				W += SX;
				SX = 0;
			}
			if (SY < 0)
			{
				Y -= SY;
				H += SY;
				SY = 0;
			}
			W = Math.Min(W, Source.Width - SX);
			H = Math.Min(H, Source.Height - SY);
			// Limit to the clip.
			Rectangle Dest = Rectangle.Intersect(new Rectangle(X, Y, W, H), this.MyClip);
			if (Dest.Width <= 0 || Dest.Height <= 0)
			{
				return;
			}
			uint[] Src = Source.Memory;
			uint[] Dst = this.MyImage.Memory;
			int DW = this.MyImage.Width;
			int OffsetX = SX - X;
			int OffsetY = SY - Y;
			for (int y = Dest.Top; y < Dest.Bottom; y++)
			{
				int s = (y + OffsetY) * Source.Width + Dest.Left + OffsetX;
				int d = y * DW + Dest.Left;
				if (Mode == Blend.Copy)
				{
					Array.Copy(Src, s, Dst, d, Dest.Width);
					continue;
				}
				for (int x = 0; x < Dest.Width; x++)
				{
					Dst[d + x] = Apply(Dst[d + x], Src[s + x], Mode, Key, UseKey);
				}
			}
		}

		/// <summary>
		/// Runs a GDI+ drawing on a temporary transparent image of the clip size and returns it;
		/// the Graphics is translated so that image coordinates can be used.
		/// </summary>
		private TDDrawImage Render(Action<Graphics> Draw, bool Smooth)
		{
			TDDrawImage Temp = new TDDrawImage(this.MyClip.Width, this.MyClip.Height, true);
			using (Bitmap Target = new Bitmap(Temp.Width, Temp.Height, PixelFormat.Format32bppArgb))
			{
				using (Graphics G = Graphics.FromImage(Target))
				{
					G.Clear(Color.Transparent);
					G.CompositingMode = CompositingMode.SourceOver;
					G.SmoothingMode = Smooth ? SmoothingMode.AntiAlias : SmoothingMode.None;
					G.PixelOffsetMode = PixelOffsetMode.Half;
					G.TranslateTransform(-this.MyClip.X, -this.MyClip.Y);
					Draw(G);
				}
				Temp.ReadBitmap(Target);
			}
			return Temp;
		}

		/// <summary>
		/// Draws a shape (given as a GDI+ drawing with the brush colour) and puts Color into
		/// every pixel it covers.
		/// </summary>
		private void ShapeColor(Action<Graphics, Color> Draw, uint Color)
		{
			if (!this.HasTarget)
			{
				return;
			}
			TDDrawImage Mask = this.Render(G => Draw(G, System.Drawing.Color.White), false);
			this.ApplyMask(Mask, Pixel => Color);
		}

		/// <summary>
		/// Draws a shape and sets the alpha of every pixel it covers to Alpha.
		/// </summary>
		private void ShapeAlpha(Action<Graphics, Color> Draw, byte Alpha)
		{
			if (!this.HasTarget)
			{
				return;
			}
			TDDrawImage Mask = this.Render(G => Draw(G, System.Drawing.Color.White), false);
			uint A = (uint)Alpha << 24;
			this.ApplyMask(Mask, Pixel => (Pixel & 0x00FFFFFF) | A);
		}

		private void ApplyMask(TDDrawImage Mask, Func<uint, uint> Change)
		{
			uint[] M = Mask.Memory;
			uint[] Dst = this.MyImage.Memory;
			int DW = this.MyImage.Width;
			for (int y = 0; y < Mask.Height; y++)
			{
				int d = (y + this.MyClip.Y) * DW + this.MyClip.X;
				int m = y * Mask.Width;
				for (int x = 0; x < Mask.Width; x++)
				{
					if ((M[m + x] >> 24) >= 0x80)
					{
						Dst[d + x] = Change(Dst[d + x]);
					}
				}
			}
		}

		private void FillRect(int X, int Y, int W, int H, Func<uint, uint> Change)
		{
			if (!this.HasTarget)
			{
				return;
			}
			Rectangle R = Rectangle.Intersect(new Rectangle(X, Y, W, H), this.MyClip);
			if (R.Width <= 0 || R.Height <= 0)
			{
				return;
			}
			uint[] Dst = this.MyImage.Memory;
			int DW = this.MyImage.Width;
			for (int y = R.Top; y < R.Bottom; y++)
			{
				int d = y * DW;
				for (int x = R.Left; x < R.Right; x++)
				{
					Dst[d + x] = Change(Dst[d + x]);
				}
			}
		}

		private static Func<uint, uint> SetAlpha(byte Alpha)
		{
			uint A = (uint)Alpha << 24;
			return Pixel => (Pixel & 0x00FFFFFF) | A;
		}

		private static GraphicsPath RoundPath(float X, float Y, float W, float H, float RW, float RH)
		{
			GraphicsPath Path = new GraphicsPath();
			RW = Math.Max(1, Math.Min(RW, W));
			RH = Math.Max(1, Math.Min(RH, H));
			Path.AddArc(X, Y, RW, RH, 180, 90);
			Path.AddArc(X + W - RW, Y, RW, RH, 270, 90);
			Path.AddArc(X + W - RW, Y + H - RH, RW, RH, 0, 90);
			Path.AddArc(X, Y + H - RH, RW, RH, 90, 90);
			Path.CloseFigure();
			return Path;
		}

		private static void Line(Graphics G, Color C, int X1, int Y1, int X2, int Y2, int Size, bool Round)
		{
			using (Pen P = new Pen(C, Math.Max(1, Size)))
			{
				if (Round)
				{
					P.StartCap = LineCap.Round;
					P.EndCap = LineCap.Round;
				}
				else
				{
					P.StartCap = LineCap.Square;
					P.EndCap = LineCap.Square;
				}
				if (X1 == X2 && Y1 == Y2)
				{
					float s = Math.Max(1, Size);
					using (SolidBrush B = new SolidBrush(C))
					{
						if (Round)
						{
							G.FillEllipse(B, X1 + 0.5f - s / 2, Y1 + 0.5f - s / 2, s, s);
						}
						else
						{
							G.FillRectangle(B, X1 + 0.5f - s / 2, Y1 + 0.5f - s / 2, s, s);
						}
					}
					return;
				}
				G.DrawLine(P, X1 + 0.5f, Y1 + 0.5f, X2 + 0.5f, Y2 + 0.5f);
			}
		}

		private static void Ellipse(Graphics G, Color C, int X, int Y, int W, int H, int Size)
		{
			// The outline lies inside the W x H box.
			float s = Math.Max(1, Size);
			using (Pen P = new Pen(C, s))
			{
				G.DrawEllipse(P, X + s / 2, Y + s / 2, W - s, H - s);
			}
		}

		private static void RoundRect(Graphics G, Color C, int X, int Y, int W, int H, int RW, int RH, int Size)
		{
			float s = Math.Max(1, Size);
			using (Pen P = new Pen(C, s))
			using (GraphicsPath Path = RoundPath(X + s / 2, Y + s / 2, W - s, H - s, RW, RH))
			{
				G.DrawPath(P, Path);
			}
		}

		private static void FillRoundRect(Graphics G, Color C, int X, int Y, int W, int H, int RW, int RH)
		{
			using (SolidBrush B = new SolidBrush(C))
			using (GraphicsPath Path = RoundPath(X, Y, W, H, RW, RH))
			{
				G.FillPath(B, Path);
			}
		}

		private static void FillEllipseShape(Graphics G, Color C, int X, int Y, int W, int H)
		{
			using (SolidBrush B = new SolidBrush(C))
			{
				G.FillEllipse(B, X, Y, W, H);
			}
		}

		//============================================================================
		// Pixels, lines and shapes in colour
		//============================================================================

		/// <summary>
		/// The pixel at X, Y (0 outside the clip).
		/// </summary>
		public uint GetPixelColor(int X, int Y)
		{
			if (!this.HasTarget || !this.MyClip.Contains(X, Y))
			{
				return 0;
			}
			return this.MyImage.Memory[Y * this.MyImage.Width + X];
		}

		/// <summary>
		/// Sets one pixel.
		/// </summary>
		public void DrawPixel(int X, int Y, uint Color)
		{
			this.FillRect(X, Y, 1, 1, Pixel => Color);
		}

		/// <summary>
		/// A horizontal line of Width pixels from X, Y.
		/// </summary>
		public void DrawLineX(int X, int Y, int Width, uint Color)
		{
			this.FillRect(X, Y, Width, 1, Pixel => Color);
		}

		/// <summary>
		/// A vertical line of Height pixels from X, Y.
		/// </summary>
		public void DrawLineY(int X, int Y, int Height, uint Color)
		{
			this.FillRect(X, Y, 1, Height, Pixel => Color);
		}

		/// <summary>
		/// A one pixel line between two points (both included).
		/// </summary>
		public void DrawLine(int X1, int Y1, int X2, int Y2, uint Color)
		{
			this.LinePixels(X1, Y1, X2, Y2, Pixel => Color);
		}

		private void LinePixels(int X1, int Y1, int X2, int Y2, Func<uint, uint> Change)
		{
			WalkLine(X1, Y1, X2, Y2, (X, Y) => this.FillRect(X, Y, 1, 1, Change));
		}

		/// <summary>
		/// Calls Point for each pixel of the line between two points (both included), by Bresenham.
		/// </summary>
		internal static void WalkLine(int X1, int Y1, int X2, int Y2, Action<int, int> Point)
		{
			int dx = Math.Abs(X2 - X1);
			int dy = -Math.Abs(Y2 - Y1);
			int sx = X1 < X2 ? 1 : -1;
			int sy = Y1 < Y2 ? 1 : -1;
			int Error = dx + dy;
			while (true)
			{
				Point(X1, Y1);
				if (X1 == X2 && Y1 == Y2)
				{
					break;
				}
				int e2 = 2 * Error;
				if (e2 >= dy)
				{
					Error += dy;
					X1 += sx;
				}
				if (e2 <= dx)
				{
					Error += dx;
					Y1 += sy;
				}
			}
		}

		/// <summary>
		/// A line Size pixels wide with square ends.
		/// </summary>
		public void DrawLineSize(int X1, int Y1, int X2, int Y2, int Size, uint Color)
		{
			this.ShapeColor((G, C) => Line(G, C, X1, Y1, X2, Y2, Size, false), Color);
		}

		/// <summary>
		/// A line Size pixels wide with round ends.
		/// </summary>
		public void DrawLineEllipseSize(int X1, int Y1, int X2, int Y2, int Size, uint Color)
		{
			this.ShapeColor((G, C) => Line(G, C, X1, Y1, X2, Y2, Size, true), Color);
		}

		/// <summary>
		/// A one pixel rectangle outline inside X, Y, Width, Height.
		/// </summary>
		public void DrawRectangle(int X, int Y, int Width, int Height, uint Color)
		{
			this.DrawBorderLine(X, Y, Width, Height, 1, 1, 1, 1, Color);
		}

		/// <summary>
		/// A frame inside the rectangle with its own width on each side.
		/// </summary>
		public void DrawBorderLine(int X, int Y, int Width, int Height, int Left, int Top, int Right, int Bottom, uint Color)
		{
			if (Width <= 0 || Height <= 0)
			{
				return;
			}
			Func<uint, uint> Change = Pixel => Color;
			this.FillRect(X, Y, Width, Math.Min(Top, Height), Change);
			this.FillRect(X, Y + Height - Bottom, Width, Math.Min(Bottom, Height - Top), Change);
			int InnerY = Y + Top;
			int InnerH = Height - Top - Bottom;
			this.FillRect(X, InnerY, Math.Min(Left, Width), InnerH, Change);
			this.FillRect(X + Width - Right, InnerY, Math.Min(Right, Width - Left), InnerH, Change);
		}

		/// <summary>
		/// A filled rectangle.
		/// </summary>
		public void FillRectangle(int X, int Y, int Width, int Height, uint Color)
		{
			this.FillRect(X, Y, Width, Height, Pixel => Color);
		}

		/// <summary>
		/// A one pixel ellipse outline inside the rectangle.
		/// </summary>
		public void DrawEllipse(int X, int Y, int Width, int Height, uint Color)
		{
			this.ShapeColor((G, C) => Ellipse(G, C, X, Y, Width, Height, 1), Color);
		}

		/// <summary>
		/// An ellipse outline Size pixels wide inside the rectangle.
		/// </summary>
		public void DrawEllipseSize(int X, int Y, int Width, int Height, int Size, uint Color)
		{
			this.ShapeColor((G, C) => Ellipse(G, C, X, Y, Width, Height, Size), Color);
		}

		/// <summary>
		/// A filled ellipse.
		/// </summary>
		public void FillEllipse(int X, int Y, int Width, int Height, uint Color)
		{
			this.ShapeColor((G, C) => FillEllipseShape(G, C, X, Y, Width, Height), Color);
		}

		/// <summary>
		/// A one pixel rounded rectangle outline; RoundWidth x RoundHeight is the corner size.
		/// </summary>
		public void DrawRectangleRound(int X, int Y, int Width, int Height, int RoundWidth, int RoundHeight, uint Color)
		{
			this.ShapeColor((G, C) => RoundRect(G, C, X, Y, Width, Height, RoundWidth, RoundHeight, 1), Color);
		}

		/// <summary>
		/// A two pixel rounded rectangle outline.
		/// </summary>
		public void DrawRectangleRoundSizeDouble(int X, int Y, int Width, int Height, int RoundWidth, int RoundHeight, uint Color)
		{
			this.ShapeColor((G, C) => RoundRect(G, C, X, Y, Width, Height, RoundWidth, RoundHeight, 2), Color);
		}

		/// <summary>
		/// A filled rounded rectangle.
		/// </summary>
		public void FillRectangleRound(int X, int Y, int Width, int Height, int RoundWidth, int RoundHeight, uint Color)
		{
			this.ShapeColor((G, C) => FillRoundRect(G, C, X, Y, Width, Height, RoundWidth, RoundHeight), Color);
		}

		//============================================================================
		// Shapes that set the alpha of the pixels they cover
		//============================================================================

		/// <summary>
		/// Sets the alpha of one pixel.
		/// </summary>
		public void DrawAlphaPixel(int X, int Y, byte Alpha)
		{
			this.FillRect(X, Y, 1, 1, SetAlpha(Alpha));
		}

		/// <summary>
		/// Sets the alpha along a one pixel line.
		/// </summary>
		public void DrawAlphaLine(int X1, int Y1, int X2, int Y2, byte Alpha)
		{
			this.LinePixels(X1, Y1, X2, Y2, SetAlpha(Alpha));
		}

		/// <summary>
		/// Sets the alpha along a line Size pixels wide with square ends.
		/// </summary>
		public void DrawAlphaLineSize(int X1, int Y1, int X2, int Y2, int Size, byte Alpha)
		{
			this.ShapeAlpha((G, C) => Line(G, C, X1, Y1, X2, Y2, Size, false), Alpha);
		}

		/// <summary>
		/// Sets the alpha along a line Size pixels wide with round ends.
		/// </summary>
		public void DrawAlphaLineEllipseSize(int X1, int Y1, int X2, int Y2, int Size, byte Alpha)
		{
			this.ShapeAlpha((G, C) => Line(G, C, X1, Y1, X2, Y2, Size, true), Alpha);
		}

		/// <summary>
		/// Sets the alpha on a one pixel rectangle outline.
		/// </summary>
		public void DrawAlphaRectangle(int X, int Y, int Width, int Height, byte Alpha)
		{
			if (Width <= 0 || Height <= 0)
			{
				return;
			}
			Func<uint, uint> Change = SetAlpha(Alpha);
			this.FillRect(X, Y, Width, 1, Change);
			if (Height > 1)
			{
				this.FillRect(X, Y + Height - 1, Width, 1, Change);
			}
			this.FillRect(X, Y + 1, 1, Height - 2, Change);
			if (Width > 1)
			{
				this.FillRect(X + Width - 1, Y + 1, 1, Height - 2, Change);
			}
		}

		/// <summary>
		/// Sets the alpha in a rectangle.
		/// </summary>
		public void FillAlphaRectangle(int X, int Y, int Width, int Height, byte Alpha)
		{
			this.FillRect(X, Y, Width, Height, SetAlpha(Alpha));
		}

		/// <summary>
		/// Sets the alpha on a one pixel ellipse outline.
		/// </summary>
		public void DrawAlphaEllipse(int X, int Y, int Width, int Height, byte Alpha)
		{
			this.ShapeAlpha((G, C) => Ellipse(G, C, X, Y, Width, Height, 1), Alpha);
		}

		/// <summary>
		/// Sets the alpha on an ellipse outline Size pixels wide.
		/// </summary>
		public void DrawAlphaEllipseSize(int X, int Y, int Width, int Height, int Size, byte Alpha)
		{
			this.ShapeAlpha((G, C) => Ellipse(G, C, X, Y, Width, Height, Size), Alpha);
		}

		/// <summary>
		/// Sets the alpha in an ellipse.
		/// </summary>
		public void FillAlphaEllipse(int X, int Y, int Width, int Height, byte Alpha)
		{
			this.ShapeAlpha((G, C) => FillEllipseShape(G, C, X, Y, Width, Height), Alpha);
		}

		/// <summary>
		/// Sets the alpha on a one pixel rounded rectangle outline.
		/// </summary>
		public void DrawAlphaRectangleRound(int X, int Y, int Width, int Height, int RoundWidth, int RoundHeight, byte Alpha)
		{
			this.ShapeAlpha((G, C) => RoundRect(G, C, X, Y, Width, Height, RoundWidth, RoundHeight, 1), Alpha);
		}

		/// <summary>
		/// Sets the alpha on a two pixel rounded rectangle outline.
		/// </summary>
		public void DrawAlphaRectangleRoundSizeDouble(int X, int Y, int Width, int Height, int RoundWidth, int RoundHeight, byte Alpha)
		{
			this.ShapeAlpha((G, C) => RoundRect(G, C, X, Y, Width, Height, RoundWidth, RoundHeight, 2), Alpha);
		}

		/// <summary>
		/// Sets the alpha in a rounded rectangle.
		/// </summary>
		public void FillAlphaRectangleRound(int X, int Y, int Width, int Height, int RoundWidth, int RoundHeight, byte Alpha)
		{
			this.ShapeAlpha((G, C) => FillRoundRect(G, C, X, Y, Width, Height, RoundWidth, RoundHeight), Alpha);
		}

		//============================================================================
		// Flood fill masks
		//============================================================================

		private int MaskIndex(int X, int Y)
		{
			return (Y - this.MyClip.Y + 1) * (this.MyClip.Width + 2) + (X - this.MyClip.X + 1);
		}

		/// <summary>
		/// Prepares a colour fill from X, Y: clears Memory (a (W+2)*(H+2) mask of the clip
		/// with a one pixel border) and remembers the colour to replace. False when the
		/// point lies outside or already has Color.
		/// </summary>
		public bool FillColorMaskBegin(TDDrawMemory Memory, int X, int Y, uint Color)
		{
			if (!this.BeginFill(Memory, X, Y))
			{
				return false;
			}
			return this.MyFillColor != Color;
		}

		/// <summary>
		/// Prepares an alpha fill from X, Y like FillColorMaskBegin. False when the point
		/// lies outside or already has that alpha.
		/// </summary>
		public bool FillAlphaMaskBegin(TDDrawMemory Memory, int X, int Y, byte Alpha)
		{
			if (!this.BeginFill(Memory, X, Y))
			{
				return false;
			}
			return (this.MyFillColor >> 24) != Alpha;
		}

		private bool BeginFill(TDDrawMemory Memory, int X, int Y)
		{
			if (!this.HasTarget || Memory == null || !Memory.HasMemory || !this.MyClip.Contains(X, Y))
			{
				return false;
			}
			if (Memory.Memory.LongLength < (long)(this.MyClip.Width + 2) * (this.MyClip.Height + 2))
			{
				return false;
			}
			Memory.ClearMemory();
			this.MyFillColor = this.GetPixelColor(X, Y);
			return true;
		}

		/// <summary>
		/// Marks (value 1) every pixel connected to X, Y that has the colour found by the
		/// Begin call. Returns the bounding rectangle of the marked pixels; Count gets the
		/// number of marked pixels.
		/// </summary>
		public Rectangle FillMask(TDDrawMemory Memory, int X, int Y, ref long Count)
		{
			if (!this.HasTarget || Memory == null || !Memory.HasMemory || !this.MyClip.Contains(X, Y))
			{
				return Rectangle.Empty;
			}
			uint[] Mask = Memory.Memory;
			uint[] Pixels = this.MyImage.Memory;
			int W = this.MyImage.Width;
			uint Seed = this.MyFillColor;
			int Left = X;
			int Right = X;
			int Top = Y;
			int Bottom = Y;
			System.Collections.Generic.Stack<Point> Stack = new System.Collections.Generic.Stack<Point>();
			Stack.Push(new Point(X, Y));
			while (Stack.Count > 0)
			{
				Point P = Stack.Pop();
				int y = P.Y;
				int x = P.X;
				if (Mask[this.MaskIndex(x, y)] != 0 || Pixels[y * W + x] != Seed)
				{
					continue;
				}
				// Run to the left and right on this row.
				int x1 = x;
				while (x1 - 1 >= this.MyClip.Left && Mask[this.MaskIndex(x1 - 1, y)] == 0 && Pixels[y * W + x1 - 1] == Seed)
				{
					x1--;
				}
				int x2 = x;
				while (x2 + 1 < this.MyClip.Right && Mask[this.MaskIndex(x2 + 1, y)] == 0 && Pixels[y * W + x2 + 1] == Seed)
				{
					x2++;
				}
				for (int i = x1; i <= x2; i++)
				{
					Mask[this.MaskIndex(i, y)] = 1;
					Count++;
					if (y - 1 >= this.MyClip.Top && Mask[this.MaskIndex(i, y - 1)] == 0 && Pixels[(y - 1) * W + i] == Seed)
					{
						Stack.Push(new Point(i, y - 1));
					}
					if (y + 1 < this.MyClip.Bottom && Mask[this.MaskIndex(i, y + 1)] == 0 && Pixels[(y + 1) * W + i] == Seed)
					{
						Stack.Push(new Point(i, y + 1));
					}
				}
				Left = Math.Min(Left, x1);
				Right = Math.Max(Right, x2);
				Top = Math.Min(Top, y);
				Bottom = Math.Max(Bottom, y);
			}
			return new Rectangle(Left, Top, Right - Left + 1, Bottom - Top + 1);
		}

		private void MaskEnd(int X, int Y, int Width, int Height, TDDrawMemory Memory, int MemoryWidth, int MemoryHeight, int MemoryX, int MemoryY, Func<uint, uint> Change)
		{
			if (!this.HasTarget || Memory == null || !Memory.HasMemory)
			{
				return;
			}
			uint[] Mask = Memory.Memory;
			uint[] Dst = this.MyImage.Memory;
			int DW = this.MyImage.Width;
			for (int j = 0; j < Height; j++)
			{
				int my = MemoryY + j;
				int dy = Y + j;
				if (my < 0 || my >= MemoryHeight || dy < this.MyClip.Top || dy >= this.MyClip.Bottom)
				{
					continue;
				}
				for (int i = 0; i < Width; i++)
				{
					int mx = MemoryX + i;
					int dx = X + i;
					if (mx < 0 || mx >= MemoryWidth || dx < this.MyClip.Left || dx >= this.MyClip.Right)
					{
						continue;
					}
					long m = (long)my * MemoryWidth + mx;
					if (m < Mask.LongLength && Mask[m] != 0)
					{
						Dst[dy * DW + dx] = Change(Dst[dy * DW + dx]);
					}
				}
			}
		}

		/// <summary>
		/// Puts Color into the Width x Height pixels at X, Y whose cell in the mask (row
		/// length MemoryWidth, starting at MemoryX, MemoryY) is marked.
		/// </summary>
		public void FillColorMaskEnd(int X, int Y, int Width, int Height, TDDrawMemory Memory, int MemoryWidth, int MemoryHeight, int MemoryX, int MemoryY, uint Color)
		{
			this.MaskEnd(X, Y, Width, Height, Memory, MemoryWidth, MemoryHeight, MemoryX, MemoryY, Pixel => Color);
		}

		/// <summary>
		/// Sets the alpha of the marked pixels like FillColorMaskEnd.
		/// </summary>
		public void FillAlphaMaskEnd(int X, int Y, int Width, int Height, TDDrawMemory Memory, int MemoryWidth, int MemoryHeight, int MemoryX, int MemoryY, byte Alpha)
		{
			this.MaskEnd(X, Y, Width, Height, Memory, MemoryWidth, MemoryHeight, MemoryX, MemoryY, SetAlpha(Alpha));
		}

		/// <summary>
		/// Writes Value into the mask (one cell per clip pixel) wherever the pixel is Color.
		/// </summary>
		public void DrawMaskFromColor(TDDrawMemory Memory, uint Color, uint Value)
		{
			this.ForMask(Memory, (Index, Offset) =>
			{
				if (this.MyImage.Memory[Offset] == Color)
				{
					Memory.Memory[Index] = Value;
				}
			});
		}

		/// <summary>
		/// Copies the pixels of Image (same size as the clip) where the mask holds Value.
		/// </summary>
		public void DrawImageFromMask(TDDrawImage Image, TDDrawMemory Memory, uint Value)
		{
			this.ForMask(Memory, (Index, Offset) =>
			{
				if (Memory.Memory[Index] == Value && Index < Image.Memory.Length)
				{
					this.MyImage.Memory[Offset] = Image.Memory[Index];
				}
			});
		}

		/// <summary>
		/// Takes the alpha of the pixels of Image (same size as the clip) where the mask holds
		/// Value; the colour stays.
		/// </summary>
		public void DrawImageAlphaFromMask(TDDrawImage Image, TDDrawMemory Memory, uint Value)
		{
			this.ForMask(Memory, (Index, Offset) =>
			{
				if (Memory.Memory[Index] == Value && Index < Image.Memory.Length)
				{
					this.MyImage.Memory[Offset] = (this.MyImage.Memory[Offset] & 0x00FFFFFF) | (Image.Memory[Index] & 0xFF000000);
				}
			});
		}

		private void ForMask(TDDrawMemory Memory, Action<int, int> Work)
		{
			if (!this.HasTarget || Memory == null || !Memory.HasMemory)
			{
				return;
			}
			int Length = Memory.Memory.Length;
			for (int y = 0; y < this.MyClip.Height; y++)
			{
				for (int x = 0; x < this.MyClip.Width; x++)
				{
					int Index = y * this.MyClip.Width + x;
					if (Index >= Length)
					{
						return;
					}
					Work(Index, (y + this.MyClip.Y) * this.MyImage.Width + x + this.MyClip.X);
				}
			}
		}

		//============================================================================
		// Text masks (coverage 0..255 per cell)
		//============================================================================

		private static StringFormat TextFormat()
		{
			StringFormat Format = (StringFormat)StringFormat.GenericTypographic.Clone();
			Format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap;
			return Format;
		}

		/// <summary>
		/// Width of one text line in pixels including what the glyphs draw past the advance;
		/// MinWidth is raised to the number of pixels the line overhangs to the left.
		/// </summary>
		public int GetTextWidthOverlapped(TDDrawFont Font, string Text, ref int MinWidth)
		{
			if (Font == null || !Font.HasHandle || string.IsNullOrEmpty(Text))
			{
				return 0;
			}
			int Margin = Math.Max(4, Font.Height);
			int Advance;
			using (Bitmap Probe = new Bitmap(1, 1))
			using (Graphics G = Graphics.FromImage(Probe))
			using (StringFormat Format = TextFormat())
			{
				G.TextRenderingHint = TextRenderingHint.AntiAlias;
				Advance = (int)Math.Ceiling(G.MeasureString(Text, Font.Font, new PointF(0, 0), Format).Width);
			}
			int Width = Advance + Margin * 2;
			int Height = Font.Height + Margin;
			int Left = int.MaxValue;
			int Right = -1;
			using (Bitmap Probe = new Bitmap(Math.Max(1, Width), Math.Max(1, Height), PixelFormat.Format32bppArgb))
			{
				using (Graphics G = Graphics.FromImage(Probe))
				using (StringFormat Format = TextFormat())
				{
					G.Clear(Color.Transparent);
					G.TextRenderingHint = TextRenderingHint.AntiAlias;
					G.DrawString(Text, Font.Font, Brushes.White, Margin, 0, Format);
				}
				TDDrawImage Pixels = new TDDrawImage(Probe, true);
				for (int y = 0; y < Pixels.Height; y++)
				{
					for (int x = 0; x < Pixels.Width; x++)
					{
						if ((Pixels.Memory[y * Pixels.Width + x] >> 24) != 0)
						{
							Left = Math.Min(Left, x);
							Right = Math.Max(Right, x);
						}
					}
				}
			}
			if (Right >= 0)
			{
				MinWidth = Math.Max(MinWidth, Margin - Left);
				return Math.Max(Advance, Right - Margin + 1);
			}
			return Advance;
		}

		/// <summary>
		/// Draws one text line into a coverage mask of MemoryWidth x MemoryHeight cells with
		/// its left edge at BeginX and its top at BeginY.
		/// </summary>
		public void DrawTextLineMask(TDDrawFont Font, string Text, TDDrawMemory Memory, int MemoryWidth, int MemoryHeight, int BeginX, int BeginY)
		{
			if (Font == null || !Font.HasHandle || string.IsNullOrEmpty(Text) || Memory == null || !Memory.HasMemory)
			{
				return;
			}
			int Height = Math.Min(Font.Height, MemoryHeight - BeginY);
			if (MemoryWidth <= 0 || Height <= 0)
			{
				return;
			}
			TDDrawImage Line;
			using (Bitmap Probe = new Bitmap(MemoryWidth, Height, PixelFormat.Format32bppArgb))
			{
				using (Graphics G = Graphics.FromImage(Probe))
				using (StringFormat Format = TextFormat())
				{
					G.Clear(Color.Transparent);
					G.TextRenderingHint = TextRenderingHint.AntiAlias;
					G.DrawString(Text, Font.Font, Brushes.White, BeginX, 0, Format);
				}
				Line = new TDDrawImage(Probe, true);
			}
			uint[] Mask = Memory.Memory;
			for (int y = 0; y < Height; y++)
			{
				if (BeginY + y < 0)
				{
					continue;
				}
				for (int x = 0; x < MemoryWidth; x++)
				{
					long Index = (long)(BeginY + y) * MemoryWidth + x;
					if (Index >= Mask.LongLength)
					{
						return;
					}
					uint Coverage = Line.Memory[y * MemoryWidth + x] >> 24;
					if (Coverage > Mask[Index])
					{
						Mask[Index] = Coverage;
					}
				}
			}
		}

		private static TDDrawImage MaskToImage(TDDrawMemory Memory, int Width, int Height, uint Color)
		{
			TDDrawImage Result = new TDDrawImage(Width, Height, true);
			if (Memory == null || !Memory.HasMemory)
			{
				return Result;
			}
			int Count = Math.Min(Result.Memory.Length, Memory.Memory.Length);
			for (int i = 0; i < Count; i++)
			{
				if (Memory.Memory[i] != 0)
				{
					Result.Memory[i] = ScaleAlpha(Color, Memory.Memory[i]);
				}
			}
			return Result;
		}

		/// <summary>
		/// Draws a coverage mask in Color at X, Y, blended over the pixels.
		/// </summary>
		public void DrawMemoryMask(TDDrawMemory Memory, int Width, int Height, int X, int Y, uint Color)
		{
			this.Compose(MaskToImage(Memory, Width, Height, Color), X, Y, 0, 0, Width, Height, Blend.Alpha, 0, false);
		}

		/// <summary>
		/// Draws a coverage mask in Color at X, Y into the pixels, keeping their alpha.
		/// </summary>
		public void DrawMemoryMaskInside(TDDrawMemory Memory, int Width, int Height, int X, int Y, uint Color)
		{
			this.Compose(MaskToImage(Memory, Width, Height, Color), X, Y, 0, 0, Width, Height, Blend.Inside, 0, false);
		}

		/// <summary>
		/// Draws a coverage mask in Color into X, Y, Width, Height turned by Angle degrees
		/// (clockwise) around the centre of that rectangle, nearest pixel.
		/// </summary>
		public void DrawMemoryRotationFast(int X, int Y, int Width, int Height, TDDrawMemory Memory, int MemoryWidth, int MemoryHeight, float Angle, uint Color)
		{
			this.DrawRotated(X, Y, Width, Height, MaskToImage(Memory, MemoryWidth, MemoryHeight, Color), Angle, false, Blend.Alpha);
		}

		/// <summary>
		/// Like DrawMemoryRotationFast, smoothed.
		/// </summary>
		public void DrawMemoryRotationQuality(int X, int Y, int Width, int Height, TDDrawMemory Memory, int MemoryWidth, int MemoryHeight, float Angle, uint Color)
		{
			this.DrawRotated(X, Y, Width, Height, MaskToImage(Memory, MemoryWidth, MemoryHeight, Color), Angle, true, Blend.Alpha);
		}

		/// <summary>
		/// Like DrawMemoryRotationFast, keeping the alpha of the pixels.
		/// </summary>
		public void DrawMemoryRotationFastInside(int X, int Y, int Width, int Height, TDDrawMemory Memory, int MemoryWidth, int MemoryHeight, float Angle, uint Color)
		{
			this.DrawRotated(X, Y, Width, Height, MaskToImage(Memory, MemoryWidth, MemoryHeight, Color), Angle, false, Blend.Inside);
		}

		/// <summary>
		/// Like DrawMemoryRotationQuality, keeping the alpha of the pixels.
		/// </summary>
		public void DrawMemoryRotationQualityInside(int X, int Y, int Width, int Height, TDDrawMemory Memory, int MemoryWidth, int MemoryHeight, float Angle, uint Color)
		{
			this.DrawRotated(X, Y, Width, Height, MaskToImage(Memory, MemoryWidth, MemoryHeight, Color), Angle, true, Blend.Inside);
		}

		//============================================================================
		// Images
		//============================================================================

		/// <summary>
		/// Copies Image to X, Y.
		/// </summary>
		public void DrawImage(TDDrawImage Image, int X, int Y)
		{
			if (Image != null)
			{
				this.Compose(Image, X, Y, 0, 0, Image.Width, Image.Height, Blend.Copy, 0, false);
			}
		}

		/// <summary>
		/// Copies the Width x Height part of Image at SourceX, SourceY to X, Y.
		/// </summary>
		public void DrawImage(int X, int Y, int Width, int Height, TDDrawImage Image, int SourceX, int SourceY)
		{
			this.Compose(Image, X, Y, SourceX, SourceY, Width, Height, Blend.Copy, 0, false);
		}

		/// <summary>
		/// Draws Image at X, Y skipping its fully transparent pixels.
		/// </summary>
		public void DrawImageTransparent(TDDrawImage Image, int X, int Y)
		{
			if (Image != null)
			{
				this.Compose(Image, X, Y, 0, 0, Image.Width, Image.Height, Blend.Transparent, 0, false);
			}
		}

		/// <summary>
		/// Draws a part of Image skipping its fully transparent pixels.
		/// </summary>
		public void DrawImageTransparent(int X, int Y, int Width, int Height, TDDrawImage Image, int SourceX, int SourceY)
		{
			this.Compose(Image, X, Y, SourceX, SourceY, Width, Height, Blend.Transparent, 0, false);
		}

		/// <summary>
		/// Blends Image over the pixels at X, Y.
		/// </summary>
		public void DrawImageAlpha(TDDrawImage Image, int X, int Y)
		{
			if (Image != null)
			{
				this.Compose(Image, X, Y, 0, 0, Image.Width, Image.Height, Blend.Alpha, 0, false);
			}
		}

		/// <summary>
		/// Blends a part of Image over the pixels.
		/// </summary>
		public void DrawImageAlpha(int X, int Y, int Width, int Height, TDDrawImage Image, int SourceX, int SourceY)
		{
			this.Compose(Image, X, Y, SourceX, SourceY, Width, Height, Blend.Alpha, 0, false);
		}

		/// <summary>
		/// Copies the part ClipX, ClipY, ClipWidth, ClipHeight of Image, with the image placed
		/// at X, Y (so image pixel 0, 0 would land on X, Y).
		/// </summary>
		public void DrawImageClip(TDDrawImage Image, int X, int Y, int ClipX, int ClipY, int ClipWidth, int ClipHeight)
		{
			this.Compose(Image, X + ClipX, Y + ClipY, ClipX, ClipY, ClipWidth, ClipHeight, Blend.Copy, 0, false);
		}

		/// <summary>
		/// Copies the pixels at X, Y (the size of Image) into Image.
		/// </summary>
		public void CopyToImage(TDDrawImage Image, int X, int Y)
		{
			if (Image == null || this.MyImage == null)
			{
				return;
			}
			new TDDrawSurface(Image).Compose(this.MyImage, 0, 0, X, Y, Image.Width, Image.Height, Blend.Copy, 0, false);
		}

		/// <summary>
		/// The pixels of Rect encoded in Format (null on failure).
		/// </summary>
		public byte[] ToArrayImage(ImageFormat Format, Rectangle Rect)
		{
			TDDrawImage Part = this.CopyRect(Rect);
			return Part == null ? null : Part.ToArrayImage(Format);
		}

		/// <summary>
		/// The pixels of Rect as raw bytes, 4 a pixel (readable by new TDDrawImage(W, H, bytes)).
		/// </summary>
		public byte[] ToByteArray(Rectangle Rect)
		{
			TDDrawImage Part = this.CopyRect(Rect);
			if (Part == null)
			{
				return null;
			}
			byte[] Result = new byte[Part.Memory.Length * 4];
			Buffer.BlockCopy(Part.Memory, 0, Result, 0, Result.Length);
			return Result;
		}

		private TDDrawImage CopyRect(Rectangle Rect)
		{
			if (this.MyImage == null || !this.MyImage.HasMemory || Rect.Width <= 0 || Rect.Height <= 0)
			{
				return null;
			}
			TDDrawImage Part = new TDDrawImage(Rect.Width, Rect.Height, true);
			this.CopyToImage(Part, Rect.X, Rect.Y);
			return Part;
		}

		//============================================================================
		// Scaled images
		//============================================================================

		private static TDDrawImage WithoutKey(TDDrawImage Image, uint Key)
		{
			TDDrawImage Result = Image.Duplicated();
			uint[] M = Result.Memory;
			for (int i = 0; i < M.Length; i++)
			{
				if (M[i] == Key)
				{
					M[i] = 0;
				}
			}
			return Result;
		}

		private void DrawScaled(int X, int Y, int Width, int Height, TDDrawImage Image, int SX, int SY, int SW, int SH, InterpolationMode Mode, Blend BlendMode, uint Key, bool UseKey)
		{
			if (!this.HasTarget || Image == null || !Image.HasMemory || Width <= 0 || Height <= 0 || SW <= 0 || SH <= 0)
			{
				return;
			}
			Rectangle Visible = Rectangle.Intersect(new Rectangle(X, Y, Width, Height), this.MyClip);
			if (Visible.Width <= 0 || Visible.Height <= 0)
			{
				return;
			}
			if (Mode == InterpolationMode.NearestNeighbor)
			{
				uint[] Src = Image.Memory;
				uint[] Dst = this.MyImage.Memory;
				int DW = this.MyImage.Width;
				for (int y = Visible.Top; y < Visible.Bottom; y++)
				{
					int sy = SY + (int)((long)(y - Y) * SH / Height);
					if (sy < 0 || sy >= Image.Height)
					{
						continue;
					}
					for (int x = Visible.Left; x < Visible.Right; x++)
					{
						int sx = SX + (int)((long)(x - X) * SW / Width);
						if (sx < 0 || sx >= Image.Width)
						{
							continue;
						}
						Dst[y * DW + x] = Apply(Dst[y * DW + x], Src[sy * Image.Width + sx], BlendMode, Key, UseKey);
					}
				}
				return;
			}
			if (BlendMode == Blend.Transparent)
			{
				// Smoothed edges of transparent parts are blended.
				if (UseKey)
				{
					Image = WithoutKey(Image, Key);
				}
				BlendMode = Blend.Alpha;
			}
			TDDrawImage Temp = new TDDrawImage(Visible.Width, Visible.Height, true);
			GCHandle SourceHandle = GCHandle.Alloc(Image.Memory, GCHandleType.Pinned);
			try
			{
				using (Bitmap Target = new Bitmap(Temp.Width, Temp.Height, PixelFormat.Format32bppArgb))
				using (Bitmap Source = new Bitmap(Image.Width, Image.Height, Image.Width * 4, PixelFormat.Format32bppArgb, SourceHandle.AddrOfPinnedObject()))
				{
					using (Graphics G = Graphics.FromImage(Target))
					using (ImageAttributes Attributes = new ImageAttributes())
					{
						Attributes.SetWrapMode(WrapMode.TileFlipXY);
						G.CompositingMode = CompositingMode.SourceCopy;
						G.InterpolationMode = Mode;
						G.PixelOffsetMode = PixelOffsetMode.Half;
						G.TranslateTransform(-Visible.X, -Visible.Y);
						G.DrawImage(Source, new Rectangle(X, Y, Width, Height), SX, SY, SW, SH, GraphicsUnit.Pixel, Attributes);
					}
					Temp.ReadBitmap(Target);
				}
			}
			finally
			{
				SourceHandle.Free();
			}
			this.Compose(Temp, Visible.X, Visible.Y, 0, 0, Temp.Width, Temp.Height, BlendMode, Key, UseKey);
		}

		private Rectangle Whole
		{
			get
			{
				return this.MyClip;
			}
		}

		/// <summary>
		/// Copies Image stretched over the whole clip rectangle (nearest pixel).
		/// </summary>
		public void DrawImageFast(TDDrawImage Image)
		{
			if (Image != null)
			{
				this.DrawScaled(this.Whole.X, this.Whole.Y, this.Whole.Width, this.Whole.Height, Image, 0, 0, Image.Width, Image.Height, InterpolationMode.NearestNeighbor, Blend.Copy, 0, false);
			}
		}

		/// <summary>
		/// Copies Image stretched to X, Y, Width, Height (nearest pixel).
		/// </summary>
		public void DrawImageFast(TDDrawImage Image, int X, int Y, int Width, int Height)
		{
			if (Image != null)
			{
				this.DrawScaled(X, Y, Width, Height, Image, 0, 0, Image.Width, Image.Height, InterpolationMode.NearestNeighbor, Blend.Copy, 0, false);
			}
		}

		/// <summary>
		/// Copies a part of Image stretched to X, Y, Width, Height (nearest pixel).
		/// </summary>
		public void DrawImageFast(int X, int Y, int Width, int Height, TDDrawImage Image, int SourceX, int SourceY, int SourceWidth, int SourceHeight)
		{
			this.DrawScaled(X, Y, Width, Height, Image, SourceX, SourceY, SourceWidth, SourceHeight, InterpolationMode.NearestNeighbor, Blend.Copy, 0, false);
		}

		/// <summary>
		/// Draws Image stretched over the whole clip, skipping TransparentColor and fully
		/// transparent pixels (nearest pixel).
		/// </summary>
		public void DrawImageFastTransparent(TDDrawImage Image, uint TransparentColor)
		{
			if (Image != null)
			{
				this.DrawScaled(this.Whole.X, this.Whole.Y, this.Whole.Width, this.Whole.Height, Image, 0, 0, Image.Width, Image.Height, InterpolationMode.NearestNeighbor, Blend.Transparent, TransparentColor, true);
			}
		}

		/// <summary>
		/// Draws Image stretched, skipping fully transparent pixels (nearest pixel).
		/// </summary>
		public void DrawImageFastTransparent(TDDrawImage Image, int X, int Y, int Width, int Height)
		{
			if (Image != null)
			{
				this.DrawScaled(X, Y, Width, Height, Image, 0, 0, Image.Width, Image.Height, InterpolationMode.NearestNeighbor, Blend.Transparent, 0, false);
			}
		}

		/// <summary>
		/// Draws a part of Image stretched, skipping fully transparent pixels (nearest pixel).
		/// </summary>
		public void DrawImageFastTransparent(int X, int Y, int Width, int Height, TDDrawImage Image, int SourceX, int SourceY, int SourceWidth, int SourceHeight)
		{
			this.DrawScaled(X, Y, Width, Height, Image, SourceX, SourceY, SourceWidth, SourceHeight, InterpolationMode.NearestNeighbor, Blend.Transparent, 0, false);
		}

		/// <summary>
		/// Blends Image stretched (nearest pixel).
		/// </summary>
		public void DrawImageFastAlpha(TDDrawImage Image, int X, int Y, int Width, int Height)
		{
			if (Image != null)
			{
				this.DrawScaled(X, Y, Width, Height, Image, 0, 0, Image.Width, Image.Height, InterpolationMode.NearestNeighbor, Blend.Alpha, 0, false);
			}
		}

		/// <summary>
		/// Blends a part of Image stretched (nearest pixel).
		/// </summary>
		public void DrawImageFastAlpha(int X, int Y, int Width, int Height, TDDrawImage Image, int SourceX, int SourceY, int SourceWidth, int SourceHeight)
		{
			this.DrawScaled(X, Y, Width, Height, Image, SourceX, SourceY, SourceWidth, SourceHeight, InterpolationMode.NearestNeighbor, Blend.Alpha, 0, false);
		}

		private static Blend FromMode(TDDrawMode Mode)
		{
			switch (Mode)
			{
				case TDDrawMode.Alpha:
					return Blend.Alpha;
				case TDDrawMode.Transparent:
				case TDDrawMode.ColorKey:
					return Blend.Transparent;
				default:
					return Blend.Copy;
			}
		}

		/// <summary>
		/// Draws Image stretched to X, Y, Width, Height, smoothed (bilinear); Mode Alpha blends,
		/// Transparent skips transparent parts, the other modes copy.
		/// </summary>
		public void DrawImageQuality(TDDrawMode Mode, int X, int Y, int Width, int Height, TDDrawImage Image)
		{
			if (Image != null)
			{
				this.DrawScaled(X, Y, Width, Height, Image, 0, 0, Image.Width, Image.Height, InterpolationMode.Bilinear, FromMode(Mode), 0, false);
			}
		}

		/// <summary>
		/// Draws a part of Image stretched, smoothed (bilinear), as DrawImageQuality.
		/// </summary>
		public void DrawImageQuality(TDDrawMode Mode, int X, int Y, int Width, int Height, TDDrawImage Image, int SourceX, int SourceY, int SourceWidth, int SourceHeight)
		{
			this.DrawScaled(X, Y, Width, Height, Image, SourceX, SourceY, SourceWidth, SourceHeight, InterpolationMode.Bilinear, FromMode(Mode), 0, false);
		}

		/// <summary>
		/// Blends Image stretched, smoothed (bilinear).
		/// </summary>
		public void DrawImageQualityAlpha(int X, int Y, int Width, int Height, TDDrawImage Image)
		{
			if (Image != null)
			{
				this.DrawScaled(X, Y, Width, Height, Image, 0, 0, Image.Width, Image.Height, InterpolationMode.Bilinear, Blend.Alpha, 0, false);
			}
		}

		/// <summary>
		/// Blends a part of Image stretched, smoothed (bilinear).
		/// </summary>
		public void DrawImageQualityAlpha(int X, int Y, int Width, int Height, TDDrawImage Image, int SourceX, int SourceY, int SourceWidth, int SourceHeight)
		{
			this.DrawScaled(X, Y, Width, Height, Image, SourceX, SourceY, SourceWidth, SourceHeight, InterpolationMode.Bilinear, Blend.Alpha, 0, false);
		}

		/// <summary>
		/// Draws Image stretched, smoothed (bilinear), leaving out TransparentColor.
		/// </summary>
		public void DrawImageQualityTransparent(int X, int Y, int Width, int Height, TDDrawImage Image, uint TransparentColor)
		{
			if (Image != null)
			{
				this.DrawScaled(X, Y, Width, Height, Image, 0, 0, Image.Width, Image.Height, InterpolationMode.Bilinear, Blend.Transparent, TransparentColor, true);
			}
		}

		/// <summary>
		/// Copies Image stretched over the whole clip, high quality (bicubic).
		/// </summary>
		public void DrawImageHighQuality(TDDrawImage Image)
		{
			if (Image != null)
			{
				this.DrawScaled(this.Whole.X, this.Whole.Y, this.Whole.Width, this.Whole.Height, Image, 0, 0, Image.Width, Image.Height, InterpolationMode.HighQualityBicubic, Blend.Copy, 0, false);
			}
		}

		/// <summary>
		/// Draws Image stretched over the whole clip, high quality, leaving out TransparentColor.
		/// </summary>
		public void DrawImageHighQuality(TDDrawImage Image, uint TransparentColor)
		{
			if (Image != null)
			{
				this.DrawScaled(this.Whole.X, this.Whole.Y, this.Whole.Width, this.Whole.Height, Image, 0, 0, Image.Width, Image.Height, InterpolationMode.HighQualityBicubic, Blend.Transparent, TransparentColor, true);
			}
		}

		/// <summary>
		/// Copies a part of Image stretched, high quality (bicubic).
		/// </summary>
		public void DrawImageHighQuality(int X, int Y, int Width, int Height, TDDrawImage Image, int SourceX, int SourceY, int SourceWidth, int SourceHeight)
		{
			this.DrawScaled(X, Y, Width, Height, Image, SourceX, SourceY, SourceWidth, SourceHeight, InterpolationMode.HighQualityBicubic, Blend.Copy, 0, false);
		}

		/// <summary>
		/// Draws a part of Image stretched, high quality, leaving out transparent parts.
		/// </summary>
		public void DrawImageHighQualityTransparent(int X, int Y, int Width, int Height, TDDrawImage Image, int SourceX, int SourceY, int SourceWidth, int SourceHeight)
		{
			this.DrawScaled(X, Y, Width, Height, Image, SourceX, SourceY, SourceWidth, SourceHeight, InterpolationMode.HighQualityBicubic, Blend.Transparent, 0, false);
		}

		/// <summary>
		/// Blends a part of Image stretched, high quality.
		/// </summary>
		public void DrawImageHighQualityAlpha(int X, int Y, int Width, int Height, TDDrawImage Image, int SourceX, int SourceY, int SourceWidth, int SourceHeight)
		{
			this.DrawScaled(X, Y, Width, Height, Image, SourceX, SourceY, SourceWidth, SourceHeight, InterpolationMode.HighQualityBicubic, Blend.Alpha, 0, false);
		}

		//============================================================================
		// Rotated images
		//============================================================================

		/// <summary>
		/// Draws Image stretched to X, Y, Width, Height and turned by Angle degrees (clockwise)
		/// around the centre of that rectangle.
		/// </summary>
		private void DrawRotated(int X, int Y, int Width, int Height, TDDrawImage Image, float Angle, bool Quality, Blend BlendMode)
		{
			if (!this.HasTarget || Image == null || !Image.HasMemory || Image.Width == 0 || Image.Height == 0)
			{
				return;
			}
			GCHandle SourceHandle = GCHandle.Alloc(Image.Memory, GCHandleType.Pinned);
			TDDrawImage Temp;
			try
			{
				using (Bitmap Source = new Bitmap(Image.Width, Image.Height, Image.Width * 4, PixelFormat.Format32bppArgb, SourceHandle.AddrOfPinnedObject()))
				using (ImageAttributes Attributes = new ImageAttributes())
				{
					Attributes.SetWrapMode(WrapMode.Clamp);
					Temp = this.Render(G =>
					{
						G.InterpolationMode = Quality ? InterpolationMode.HighQualityBilinear : InterpolationMode.NearestNeighbor;
						G.TranslateTransform(X + Width / 2f, Y + Height / 2f);
						G.RotateTransform(Angle);
						G.DrawImage(Source, new Rectangle(-Width / 2, -Height / 2, Width, Height), 0, 0, Image.Width, Image.Height, GraphicsUnit.Pixel, Attributes);
					}, Quality);
				}
			}
			finally
			{
				SourceHandle.Free();
			}
			this.Compose(Temp, this.MyClip.X, this.MyClip.Y, 0, 0, Temp.Width, Temp.Height, BlendMode, 0, false);
		}

		/// <summary>
		/// Draws Image over the pixels, turned (nearest pixel).
		/// </summary>
		public void DrawImageRotationFastOver(int X, int Y, int Width, int Height, TDDrawImage Image, float Angle)
		{
			this.DrawRotated(X, Y, Width, Height, Image, Angle, false, Blend.Alpha);
		}

		/// <summary>
		/// Draws Image over the pixels, turned (smoothed).
		/// </summary>
		public void DrawImageRotationQualityOver(int X, int Y, int Width, int Height, TDDrawImage Image, float Angle)
		{
			this.DrawRotated(X, Y, Width, Height, Image, Angle, true, Blend.Alpha);
		}

		/// <summary>
		/// As DrawImageRotationFastOver; X, Y is the offset inside the turned bounds
		/// (TDDrawImageRotation.GetImageRotationRectAR).
		/// </summary>
		public void DrawImageRotationFastOverAR(int X, int Y, int Width, int Height, TDDrawImage Image, float Angle)
		{
			this.DrawRotated(X, Y, Width, Height, Image, Angle, false, Blend.Alpha);
		}

		/// <summary>
		/// As DrawImageRotationQualityOver inside the turned bounds.
		/// </summary>
		public void DrawImageRotationQualityOverAR(int X, int Y, int Width, int Height, TDDrawImage Image, float Angle)
		{
			this.DrawRotated(X, Y, Width, Height, Image, Angle, true, Blend.Alpha);
		}

		/// <summary>
		/// Draws Image turned, leaving out TransparentColor (nearest pixel).
		/// </summary>
		public void DrawImageRotationFastTransparent(int X, int Y, int Width, int Height, TDDrawImage Image, float Angle, uint TransparentColor)
		{
			this.DrawRotated(X, Y, Width, Height, Image == null ? null : WithoutKey(Image, TransparentColor), Angle, false, Blend.Alpha);
		}

		/// <summary>
		/// Draws Image turned, leaving out TransparentColor (smoothed).
		/// </summary>
		public void DrawImageRotationQualityTransparent(int X, int Y, int Width, int Height, TDDrawImage Image, float Angle, uint TransparentColor)
		{
			this.DrawRotated(X, Y, Width, Height, Image == null ? null : WithoutKey(Image, TransparentColor), Angle, true, Blend.Alpha);
		}

		/// <summary>
		/// As DrawImageRotationFastTransparent inside the turned bounds.
		/// </summary>
		public void DrawImageRotationFastTransparentAR(int X, int Y, int Width, int Height, TDDrawImage Image, float Angle, uint TransparentColor)
		{
			this.DrawImageRotationFastTransparent(X, Y, Width, Height, Image, Angle, TransparentColor);
		}

		/// <summary>
		/// As DrawImageRotationQualityTransparent inside the turned bounds.
		/// </summary>
		public void DrawImageRotationQualityTransparentAR(int X, int Y, int Width, int Height, TDDrawImage Image, float Angle, uint TransparentColor)
		{
			this.DrawImageRotationQualityTransparent(X, Y, Width, Height, Image, Angle, TransparentColor);
		}
	}
}
