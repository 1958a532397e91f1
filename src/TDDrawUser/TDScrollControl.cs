using System;
using System.Drawing;
using System.Windows.Forms;

namespace TDDrawUser
{
	/// <summary>
	/// A drawn control with a scrolled client area. The content is ScrollMaxX x ScrollMaxY pixels
	/// (SetScrollMax); the visible part starts at ScrollPosX, ScrollPosY. Scroll bars are drawn at
	/// the right and bottom edge when needed; the client area is what remains (ClientWidth,
	/// ClientHeight). Subclasses draw and react through the OnClient… virtuals, in client
	/// coordinates (the same as the control's), and add the scroll position themselves.
	/// </summary>
	public class TDScrollControl : TDDraw.TDDrawControl
	{
		private const int Bar_None = 0;
		private const int Bar_X = 1;
		private const int Bar_Y = 2;

		private int MyScrollPosX;
		private int MyScrollPosY;
		private int MyScrollMaxX;
		private int MyScrollMaxY;
		private int MyBarSize;
		private int MyDragBar;
		private int MyDragOffset;
		private Timer MyAutoTimer;

		/// <summary>Step of a click on a scroll bar track, in pixels.</summary>
		protected int ButtonStepX;
		protected int ButtonStepY;
		/// <summary>Step of one wheel notch, in pixels.</summary>
		protected int WheelStepX;
		protected int WheelStepY;

		public TDScrollControl()
		{
			this.MyBarSize = 12;
			this.ButtonStepX = 20;
			this.ButtonStepY = 20;
			this.WheelStepX = 20;
			this.WheelStepY = 20;
		}

		#region Scroll state

		private bool ShowBarX
		{
			get
			{
				int Width = this.MyDisplayRect.Width;
				int Height = this.MyDisplayRect.Height;
				return this.MyScrollMaxX > Width || (this.MyScrollMaxY > Height && this.MyScrollMaxX > Width - this.MyBarSize);
			}
		}

		private bool ShowBarY
		{
			get
			{
				int Width = this.MyDisplayRect.Width;
				int Height = this.MyDisplayRect.Height;
				return this.MyScrollMaxY > Height || (this.MyScrollMaxX > Width && this.MyScrollMaxY > Height - this.MyBarSize);
			}
		}

		/// <summary>Width of the visible client area (without the vertical scroll bar).</summary>
		protected int ClientWidth
		{
			get
			{
				return Math.Max(0, this.MyDisplayRect.Width - (this.ShowBarY ? this.MyBarSize : 0));
			}
		}

		protected int ClientHeight
		{
			get
			{
				return Math.Max(0, this.MyDisplayRect.Height - (this.ShowBarX ? this.MyBarSize : 0));
			}
		}

		/// <summary>Content width set by SetScrollMax.</summary>
		protected int ScrollMaxX
		{
			get
			{
				return this.MyScrollMaxX;
			}
		}

		protected int ScrollMaxY
		{
			get
			{
				return this.MyScrollMaxY;
			}
		}

		/// <summary>Left edge of the visible part, kept between 0 and ScrollMaxX - ClientWidth.</summary>
		protected int ScrollPosX
		{
			get
			{
				return this.MyScrollPosX;
			}
			set
			{
				this.MyScrollPosX = Math.Max(0, Math.Min(value, this.MyScrollMaxX - this.ClientWidth));
			}
		}

		protected int ScrollPosY
		{
			get
			{
				return this.MyScrollPosY;
			}
			set
			{
				this.MyScrollPosY = Math.Max(0, Math.Min(value, this.MyScrollMaxY - this.ClientHeight));
			}
		}

		/// <summary>Sets the content size and keeps the scroll position inside it.</summary>
		protected void SetScrollMax(int Width, int Height)
		{
			this.MyScrollMaxX = Math.Max(0, Width);
			this.MyScrollMaxY = Math.Max(0, Height);
			this.ScrollPosX = this.MyScrollPosX;
			this.ScrollPosY = this.MyScrollPosY;
		}

		/// <summary>
		/// Starts (true) or stops automatic scrolling: while it runs, a mouse outside the client area
		/// scrolls towards it every 50 ms and the OnScroll…Changed virtuals are called with true.
		/// </summary>
		protected void AutoScrollTimer(bool Start)
		{
			if (Start && this.MyAutoTimer == null)
			{
				this.MyAutoTimer = new Timer();
				this.MyAutoTimer.Interval = 50;
				this.MyAutoTimer.Tick += this.AutoTimer_Tick;
			}
			if (this.MyAutoTimer != null) this.MyAutoTimer.Enabled = Start;
		}

		private void AutoTimer_Tick(object Sender, EventArgs e)
		{
			Point Mouse = this.PointToClient(Control.MousePosition);
			this.MyMouseLocation = Mouse;
			int StepX = Mouse.X < 0 ? -this.ButtonStepX : (Mouse.X >= this.ClientWidth ? this.ButtonStepX : 0);
			int StepY = Mouse.Y < 0 ? -this.ButtonStepY : (Mouse.Y >= this.ClientHeight ? this.ButtonStepY : 0);
			this.ScrollBy(StepX, StepY, true);
		}

		/// <summary>Moves the scroll position, tells the subclass and redraws.</summary>
		private void ScrollBy(int StepX, int StepY, bool AutoScroll)
		{
			int OldX = this.MyScrollPosX;
			int OldY = this.MyScrollPosY;
			this.ScrollPosX = OldX + StepX;
			this.ScrollPosY = OldY + StepY;
			bool ChangedX = OldX != this.MyScrollPosX;
			bool ChangedY = OldY != this.MyScrollPosY;
			if (ChangedX && ChangedY) this.OnScrollChanged(AutoScroll);
			else if (ChangedX) this.OnScrollPosXChanged(AutoScroll);
			else if (ChangedY) this.OnScrollPosYChanged(AutoScroll);
			else return;
			this.UpdatePaint(false);
		}

		#endregion

		#region Virtuals

		protected virtual void OnClientPaint() { }
		protected virtual void OnClientResize() { }
		protected virtual void OnClientMouseMove(bool Activated) { }
		protected virtual void OnClientMouseDown(MouseButtons Button) { }
		protected virtual void OnClientMouseUp(MouseButtons Button) { }
		protected virtual void OnClientMouseMoveDown() { }
		protected virtual void OnClientMouseLeave() { }
		/// <summary>Both scroll positions changed at once (AutoScroll: by the auto-scroll timer).</summary>
		protected virtual void OnScrollChanged(bool AutoScroll) { }
		protected virtual void OnScrollPosXChanged(bool AutoScroll) { }
		protected virtual void OnScrollPosYChanged(bool AutoScroll) { }

		#endregion

		#region Scroll bars

		/// <summary>Track and thumb of a bar: Track in control coordinates, thumb start and length.</summary>
		private Rectangle GetBarTrack(int Bar)
		{
			if (Bar == Bar_X) return new Rectangle(0, this.ClientHeight, this.ClientWidth, this.MyBarSize);
			return new Rectangle(this.ClientWidth, 0, this.MyBarSize, this.ClientHeight);
		}

		private void GetThumb(int Bar, out int Start, out int Length)
		{
			int Track = Bar == Bar_X ? this.ClientWidth : this.ClientHeight;
			int Max = Bar == Bar_X ? this.MyScrollMaxX : this.MyScrollMaxY;
			int Pos = Bar == Bar_X ? this.MyScrollPosX : this.MyScrollPosY;
			if (Max <= 0)
			{
				Start = 0;
				Length = Track;
				return;
			}
			Length = Math.Max(Math.Min(this.MyBarSize * 2, Track), (int)((long)Track * Math.Min(Track, Max) / Max));
			int Range = Max - Track;
			Start = Range <= 0 ? 0 : (int)((long)(Track - Length) * Pos / Range);
		}

		private int HitBar(Point Location)
		{
			if (this.ShowBarX && this.GetBarTrack(Bar_X).Contains(Location)) return Bar_X;
			if (this.ShowBarY && this.GetBarTrack(Bar_Y).Contains(Location)) return Bar_Y;
			return Bar_None;
		}

		private void DrawBar(int Bar)
		{
			Rectangle Track = this.GetBarTrack(Bar);
			int Start;
			int Length;
			this.GetThumb(Bar, out Start, out Length);
			this.FillRectangle(Track.X, Track.Y, Track.Width, Track.Height, 0xFFF0F0F0);
			if (Bar == Bar_X) this.FillRectangleRound(Track.X + Start, Track.Y + 2, Length, Track.Height - 4, 3, 3, 0xFFC0C0C0);
			else this.FillRectangleRound(Track.X + 2, Track.Y + Start, Track.Width - 4, Length, 3, 3, 0xFFC0C0C0);
		}

		#endregion

		#region Base virtuals

		protected override void OnPaint()
		{
			this.SetClip(new Rectangle(0, 0, this.ClientWidth, this.ClientHeight));
			this.OnClientPaint();
			this.SetClip(new Rectangle(0, 0, this.MyDisplayRect.Width, this.MyDisplayRect.Height));
			if (this.ShowBarX) this.DrawBar(Bar_X);
			if (this.ShowBarY) this.DrawBar(Bar_Y);
			if (this.ShowBarX && this.ShowBarY) this.FillRectangle(this.ClientWidth, this.ClientHeight, this.MyBarSize, this.MyBarSize, 0xFFF0F0F0);
		}

		/// <summary>Keeps the scroll position inside the new size, lets the subclass lay out, redraws.</summary>
		protected override void OnResize()
		{
			this.ScrollPosX = this.MyScrollPosX;
			this.ScrollPosY = this.MyScrollPosY;
			this.OnClientResize();
			this.UpdatePaint(false);
		}

		protected override void OnMouseMove(bool Activated)
		{
			if (this.HitBar(this.MyMouseLocation) != Bar_None)
			{
				this.OnClientMouseLeave();
				return;
			}
			this.OnClientMouseMove(Activated);
		}

		protected override void OnMouseMoveDown()
		{
			if (this.MyDragBar == Bar_None)
			{
				this.OnClientMouseMoveDown();
				return;
			}
			int Start;
			int Length;
			this.GetThumb(this.MyDragBar, out Start, out Length);
			bool BarX = this.MyDragBar == Bar_X;
			int Track = BarX ? this.ClientWidth : this.ClientHeight;
			int Range = (BarX ? this.MyScrollMaxX : this.MyScrollMaxY) - Track;
			int Mouse = (BarX ? this.MyMouseLocation.X : this.MyMouseLocation.Y) - this.MyDragOffset;
			if (Track - Length <= 0 || Range <= 0) return;
			int Pos = (int)((long)Mouse * Range / (Track - Length));
			if (BarX) this.ScrollBy(Pos - this.MyScrollPosX, 0, false);
			else this.ScrollBy(0, Pos - this.MyScrollPosY, false);
		}

		protected override void OnMouseDown(MouseButtons Button)
		{
			int Bar = this.HitBar(this.MyMouseLocation);
			if (Bar == Bar_None)
			{
				this.OnClientMouseDown(Button);
				return;
			}
			if (Button != MouseButtons.Left) return;
			int Start;
			int Length;
			this.GetThumb(Bar, out Start, out Length);
			int Mouse = Bar == Bar_X ? this.MyMouseLocation.X : this.MyMouseLocation.Y;
			if (Mouse >= Start && Mouse < Start + Length)
			{
				this.MyDragBar = Bar;
				this.MyDragOffset = Mouse - Start;
			}
			else if (Bar == Bar_X) this.ScrollBy(Mouse < Start ? -this.ButtonStepX : this.ButtonStepX, 0, false);
			else this.ScrollBy(0, Mouse < Start ? -this.ButtonStepY : this.ButtonStepY, false);
		}

		protected override void OnMouseUp(MouseButtons Button)
		{
			this.AutoScrollTimer(false);
			if (this.MyDragBar != Bar_None)
			{
				this.MyDragBar = Bar_None;
				return;
			}
			this.OnClientMouseUp(Button);
		}

		protected override void OnMouseLeave()
		{
			this.OnClientMouseLeave();
		}

		/// <summary>One notch scrolls WheelStepY (WheelStepX when there is only a horizontal bar).</summary>
		protected override void OnMouseWheelY()
		{
			int Step = this.MyMouseWheelYDelta / 120;
			if (Step == 0) Step = Math.Sign(this.MyMouseWheelYDelta);
			if (this.ShowBarY || this.ShowBarX == false) this.ScrollBy(0, -Step * this.WheelStepY, false);
			else this.ScrollBy(-Step * this.WheelStepX, 0, false);
			this.OnClientMouseMove(false);
		}

		#endregion
	}
}
