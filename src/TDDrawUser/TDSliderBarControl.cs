/*
 * Holds an integer kept between Min and Max and draws it as a knob on a track inset four pixels
 * from each side. A left press starts a drag. The press and each move map the mouse X to a value
 * through SetValueFromX, which raises ChangingEvent only when the value changes. The release
 * raises ChangedEvent once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TDDraw;

namespace TDDrawUser
{
	/// <summary>Horizontal slider: ChangingEvent while dragging, ChangedEvent when released.</summary>
	public class TDSliderBarControl : TDDrawControl
	{
		public delegate void ValueHandler(TDSliderBarControl Sender, int Value);
		public event ValueHandler ChangingEvent;
		public event ValueHandler ChangedEvent;

		private int MyValue;
		private int MyMin;
		private int MyMax;
		private bool MyDrag;

		public TDSliderBarControl(int Value, int Min, int Max, int Width)
		{
			this.MyMin = Min;
			// Max is raised to Min when given smaller, so the range is never negative.
			this.MyMax = Math.Max(Min, Max);
			this.MyValue = Math.Max(this.MyMin, Math.Min(this.MyMax, Value));
			this.Size = new Size(Width, 24);
		}

		/// <summary>Index of the slider in its panel's SliderArray.</summary>
		public int Index { get; set; }

		public string TipText { get; set; }

		public int Value
		{
			get { return this.MyValue; }
			// Clamps the value but neither repaints nor raises an event.
			set { this.MyValue = Math.Max(this.MyMin, Math.Min(this.MyMax, value)); }
		}

		/// <summary>Moves the knob to X (client pixels) and raises ChangingEvent, as dragging does.</summary>
		public void SetValueFromX(int X)
		{
			int Track = Math.Max(1, this.Width - 8);
			// Maps X over the track from 4 to Width - 4. With Width 108, Min 0, Max 50 and X 54,
			// this gives 0 + round(50 * 50 / 100) = 25.
			int NewValue = this.MyMin + (int)Math.Round((double)(X - 4) * (this.MyMax - this.MyMin) / Track);
			NewValue = Math.Max(this.MyMin, Math.Min(this.MyMax, NewValue));
			if (NewValue != this.MyValue)
			{
				this.MyValue = NewValue;
				this.UpdatePaint();
				if (this.ChangingEvent != null)
				{
					this.ChangingEvent(this, this.MyValue);
				}
			}
		}

		protected override void OnPaint()
		{
			int W = this.Width;
			int H = this.Height;
			this.FillBackground(0xFFFFFFFF);
			this.FillRectangle(4, H / 2 - 1, Math.Max(0, W - 8), 3, this.Enabled ? 0xFF808080 : 0xFFD0D0D0);
			// A range of at least 1 avoids dividing by zero when Min equals Max, which leaves the
			// knob at the left end.
			int Range = Math.Max(1, this.MyMax - this.MyMin);
			int X = 4 + (W - 8) * (this.MyValue - this.MyMin) / Range;
			this.FillRectangle(X - 3, 3, 7, H - 6, this.Enabled ? 0xFF408040 : 0xFFC0C0C0);
		}

		protected override void OnMouseDown(MouseButtons Button)
		{
			if (Button == MouseButtons.Left && this.Enabled)
			{
				this.MyDrag = true;
				this.SetValueFromX(this.PointToClient(Control.MousePosition).X);
			}
		}

		protected override void OnMouseMoveDown()
		{
			if (this.MyDrag)
			{
				this.SetValueFromX(this.PointToClient(Control.MousePosition).X);
			}
		}

		protected override void OnMouseUp(MouseButtons Button)
		{
			if (this.MyDrag)
			{
				this.MyDrag = false;
				// Raised on release even when the drag left the value unchanged.
				if (this.ChangedEvent != null)
				{
					this.ChangedEvent(this, this.MyValue);
				}
			}
		}
	}
}
