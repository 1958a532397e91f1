using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TDDraw;

namespace TDDrawUser
{
	/// <summary>
	/// Panel holding child controls placed by the caller; each edge of a child is either fixed or
	/// keeps its distance to the right or bottom edge of the panel when it is resized.
	/// </summary>
	public class TDPanelControl : TDDrawControl
	{
		private List<Control> MyControlList = new List<Control>();
		private List<Rectangle> MyPlaceList = new List<Rectangle>();
		private List<int> MyAnchorList = new List<int>();

		private const int Anchor_Right = 1;
		private const int Anchor_Bottom = 2;
		private const int Anchor_Left = 4;
		private const int Anchor_Top = 8;

		/// <summary>Child at Location, Size fixed.</summary>
		public void AddControl(bool Visible, Control Control, Point Location, Size Size)
		{
			this.Add(Visible, Control, new Rectangle(Location.X, Location.Y, Size.Width, Size.Height), Anchor_Left | Anchor_Top);
		}

		/// <summary>Child at Location with Height; its right edge stays Right pixels from the panel's right edge.</summary>
		public void AddControl(bool Visible, int Right, Control Control, Point Location, int Height)
		{
			this.Add(Visible, Control, new Rectangle(Location.X, Location.Y, Right, Height), Anchor_Left | Anchor_Top | Anchor_Right);
		}

		/// <summary>
		/// Child whose edges follow the given alignments: a Left/Top edge stays at Left/Top, a
		/// Right/Bottom or Stretch edge keeps Right/Bottom pixels to the panel's edge, None keeps the size.
		/// </summary>
		public void AddControl(bool Visible, TDHorizontalAlignment LeftAlignment, TDVerticalAlignment TopAlignment, TDHorizontalAlignment RightAlignment, TDVerticalAlignment BottomAlignment,
			int Left, int Top, int Right, int Bottom, Control Control, Size Size)
		{
			int Anchor = Anchor_Left | Anchor_Top;
			bool StretchRight = RightAlignment == TDHorizontalAlignment.Right || RightAlignment == TDHorizontalAlignment.Stretch;
			bool StretchBottom = BottomAlignment == TDVerticalAlignment.Bottom || BottomAlignment == TDVerticalAlignment.Stretch;
			Anchor |= StretchRight ? Anchor_Right : 0;
			Anchor |= StretchBottom ? Anchor_Bottom : 0;
			this.Add(Visible, Control, new Rectangle(Left, Top, StretchRight ? Right : Size.Width, StretchBottom ? Bottom : Size.Height), Anchor);
		}

		protected static uint GetColorUFromARGB(int A, int R, int G, int B)
		{
			return TDDrawSurface.GetColorUFromARGB(A, R, G, B);
		}

		private void Add(bool Visible, Control Control, Rectangle Place, int Anchor)
		{
			Control.Visible = Visible;
			this.MyControlList.Add(Control);
			this.MyPlaceList.Add(Place);
			this.MyAnchorList.Add(Anchor);
			this.Controls.Add(Control);
			if (Control is TDDrawControl) this.MyChildList.Add((TDDrawControl)Control);
			this.Place(this.MyControlList.Count - 1);
		}

		private void Place(int Index)
		{
			Rectangle Place = this.MyPlaceList[Index];
			int Anchor = this.MyAnchorList[Index];
			Control Item = this.MyControlList[Index];
			// While the panel has no width yet (it is being built), a stretched control keeps its own.
			int W = (Anchor & Anchor_Right) == 0 ? Place.Width : this.ClientSize.Width > 0 ? Math.Max(0, this.ClientSize.Width - Place.Width - Place.X) : Item.Width;
			int H = (Anchor & Anchor_Bottom) != 0 ? Math.Max(0, this.ClientSize.Height - Place.Height - Place.Y) : Place.Height;
			Item.SetBounds(Place.X, Place.Y, W, H);
		}

		protected override void OnResize()
		{
			for (int i = 0; i < this.MyControlList.Count; i++)
			{
				this.Place(i);
			}
		}

		protected override void OnPaint()
		{
			this.FillBackground(0xFFFFFFFF);
		}
	}
}
