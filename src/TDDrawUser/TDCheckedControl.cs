/*
 * A check box with a text label, drawn on TDDrawControl. A left release while enabled toggles the
 * state, repaints, and raises ChangedEvent with the new value.
 */
using System.Drawing;
using System.Windows.Forms;
using TDDraw;

namespace TDDrawUser
{
	/// <summary>Check box with a text; a click toggles it and raises ChangedEvent.</summary>
	public class TDCheckedControl : TDDrawControl
	{
		public delegate void ChangedHandler(TDCheckedControl Sender, bool Checked);
		public event ChangedHandler ChangedEvent;

		private bool MyChecked;
		private string MyText;

		public TDCheckedControl(bool Enabled, bool Checked, string Text, string TipText)
		{
			this.Enabled = Enabled;
			this.MyChecked = Checked;
			this.MyText = Text ?? string.Empty;
			this.TipText = TipText;
			int H = TDDrawFont.MenuFont.Height + 8;
			// With a 12-pixel font, H is 20: a square of that height holds the box, and the text
			// follows it with 4 more pixels of width.
			this.Size = new Size(H + this.GetTextWidth(TDDrawFont.MenuFont, this.MyText) + 4, H);
		}

		/// <summary>Index of the box in its panel's CheckedArray.</summary>
		public int Index { get; set; }

		public string TipText { get; set; }

		public bool Checked
		{
			get { return this.MyChecked; }
			set { this.MyChecked = value; }
		}

		protected override void OnPaint()
		{
			int H = this.Height;
			// With H 20, the box is 10 pixels at (4,5); the check mark inside it is 4 pixels at
			// (7,8), leaving a 3-pixel gap.
			int Box = H - 10;
			this.FillBackground(0xFFFFFFFF);
			this.DrawRectangle(4, 5, Box, Box, this.Enabled ? 0xFF404040 : 0xFFB0B0B0);
			if (this.MyChecked)
			{
				this.FillRectangle(7, 8, Box - 6, Box - 6, 0xFF408040);
			}
			this.DrawTextLine(TDDrawFont.MenuFont, this.MyText, H, 4, this.Width - H, this.Enabled ? 0xFF000000 : 0xFF909090);
		}

		protected override void OnMouseUp(MouseButtons Button)
		{
			if (Button == MouseButtons.Left && this.Enabled)
			{
				// ChangedEvent is raised only here, after a click; setting Checked raises nothing.
				this.MyChecked = !this.MyChecked;
				this.UpdatePaint();
				if (this.ChangedEvent != null)
				{
					this.ChangedEvent(this, this.MyChecked);
				}
			}
		}
	}
}
