using System;
using System.Drawing;
using System.Windows.Forms;

namespace TDDrawUser
{
	/// <summary>
	/// The scroll state of the main frame's main control (the picture): the content size (MaxX,
	/// MaxY), the scroll position kept inside it, and the automatic scrolling while the mouse is
	/// dragged past the control's edge. The control draws with PosX/PosY itself.
	/// </summary>
	public class TDMainScroll
	{
		#region Variable

		private TDMainFrameControl MyFrame;

		private int MyPosX;

		private int MyPosY;

		private int MyMaxX;

		private int MyMaxY;

		private bool MyAutoRunning;

		private int MyAutoTick;
		#endregion

		#region Main

		public TDMainScroll(TDMainFrameControl Frame)
		{
			this.MyFrame = Frame;
		}
		#endregion

		#region Property

		/// <summary>Content width; the position is kept so the view never passes it.</summary>
		public int MaxX
		{
			get
			{
				return this.MyMaxX;
			}
			set
			{
				this.MyMaxX = Math.Max(0, value);
				this.PosX = this.MyPosX;
			}
		}

		public int MaxY
		{
			get
			{
				return this.MyMaxY;
			}
			set
			{
				this.MyMaxY = Math.Max(0, value);
				this.PosY = this.MyPosY;
			}
		}

		/// <summary>Horizontal scroll position, kept between 0 and MaxX minus the view width.</summary>
		public int PosX
		{
			get
			{
				return this.MyPosX;
			}
			set
			{
				this.MyPosX = Math.Max(0, Math.Min(value, this.MyMaxX - this.ViewSize.Width));
			}
		}

		public int PosY
		{
			get
			{
				return this.MyPosY;
			}
			set
			{
				this.MyPosY = Math.Max(0, Math.Min(value, this.MyMaxY - this.ViewSize.Height));
			}
		}

		/// <summary>The visible size: the main control's client size.</summary>
		private Size ViewSize
		{
			get
			{
				Control Main;
				Main = (this.MyFrame == null) ? null : this.MyFrame.MainControl;
				return (Main == null) ? Size.Empty : Main.ClientSize;
			}
		}
		#endregion

		#region Auto Scroll

		/// <summary>
		/// Called on every move of a drag (and by the control's auto scroll ticks while the mouse is
		/// held outside it): while Location (main control coordinates) lies outside the rectangle X,
		/// Y, Width, Height, the view moves towards it by at least Step pixels (more the farther
		/// out), at most once every Interval milliseconds. Inside the rectangle nothing moves.
		/// </summary>
		public void AutoRun(int X, int Y, int Width, int Height, Point Location, int Step, int Interval)
		{
			Rectangle Rect;
			Rect = new Rectangle(X, Y, Width, Height);
			if (Rect.Contains(Location))
			{
				this.AutoStop();
				return;
			}
			int Now;
			Now = Environment.TickCount;
			if (this.MyAutoRunning && unchecked(Now - this.MyAutoTick) < Interval)
			{
				return;
			}
			this.MyAutoRunning = true;
			this.MyAutoTick = Now;
			Step = Math.Max(1, Step);
			this.PosX = this.MyPosX + GetDelta(Location.X, Rect.Left, Rect.Right, Step);
			this.PosY = this.MyPosY + GetDelta(Location.Y, Rect.Top, Rect.Bottom, Step);
		}

		/// <summary>Ends the automatic scrolling (at mouse up).</summary>
		public void AutoStop()
		{
			this.MyAutoRunning = false;
		}

		private static int GetDelta(int Value, int Low, int High, int Step)
		{
			if (Value < Low)
			{
				return -Math.Max(Step, Low - Value);
			}
			if (Value >= High)
			{
				return Math.Max(Step, Value - High + 1);
			}
			return 0;
		}
		#endregion
	}
}
