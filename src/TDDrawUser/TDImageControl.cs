/*
 * Shows one cell of a horizontal symbol strip, centred in the control. The control starts as wide
 * as its two borders; setting ImageSize widens it to fit one cell. OnPaint cuts the cell at
 * ImageIndex out of the strip and washes it out when disabled.
 */
using System;
using System.Drawing;
using TDDraw;

namespace TDDrawUser
{
	/// <summary>Shows one cell of a symbol strip, greyed when disabled.</summary>
	public class TDImageControl : TDDrawControl
	{
		private TDDrawMode MyMode;
		private int MyBorder;
		private int MyMinHeight;
		private TDDrawImage MyImageStrip;
		private Size MyImageSize;
		private int MyImageIndex;

		/// <summary>Border is the space left and right of the image, Height the least height.</summary>
		public TDImageControl(bool Enabled, TDDrawMode Mode, int Border, int Height, string TipText)
		{
			this.Enabled = Enabled;
			this.MyMode = Mode;
			this.MyBorder = Border;
			this.MyMinHeight = Height;
			this.TipText = TipText;
			// Until ImageSize is set, the control is only the two borders wide.
			this.Size = new Size(Border * 2, Height);
		}

		public string TipText { get; set; }

		public TDDrawImage ImageStrip
		{
			get { return this.MyImageStrip; }
			set { this.MyImageStrip = value; }
		}

		/// <summary>Size of one cell; the control takes its width from it.</summary>
		public Size ImageSize
		{
			get { return this.MyImageSize; }
			set
			{
				this.MyImageSize = value;
				// For example, Border 4, least height 24 and a 20x20 cell give 28x24.
				this.Size = new Size(value.Width + this.MyBorder * 2, Math.Max(this.MyMinHeight, value.Height));
			}
		}

		public int ImageIndex
		{
			get { return this.MyImageIndex; }
			set { this.MyImageIndex = value; }
		}

		protected override void OnMouseMove(bool Activated)
		{
			if (Activated) TDTipWindow.ShowTip(this, this.TipText);
		}

		protected override void OnMouseLeave()
		{
			TDTipWindow.HideTip();
		}

		protected override void OnPaint()
		{
			this.FillBackground(0xFFFFFFFF);
			// A null strip or a negative index leaves only the white back.
			if (this.MyImageStrip != null && this.MyImageIndex >= 0)
			{
				// The cell's source x is its width times the index, so index 3 of 20-pixel cells
				// starts at 60.
				this.DrawImageAlpha((this.Width - this.MyImageSize.Width) / 2, (this.Height - this.MyImageSize.Height) / 2,
					this.MyImageSize.Width, this.MyImageSize.Height, this.MyImageStrip, this.MyImageSize.Width * this.MyImageIndex, 0);
			}
			if (!this.Enabled)
			{
				this.FillRectangleAlpha(0, 0, this.Width, this.Height, 0xA0FFFFFF);
			}
		}
	}
}
