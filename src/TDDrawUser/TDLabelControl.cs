/*
 * Draws one line of text; the style flags choose a white back, a grey bordered box and the text.
 * The size is set once in the constructor: the text width plus 8, and the font height plus 10.
 */
using System.Drawing;
using TDDraw;

namespace TDDrawUser
{
	/// <summary>One line of text, optionally on a back or in a bordered box, sized to its first text.</summary>
	public class TDLabelControl : TDDrawControl
	{
		private TDControlStyle MyStyle;

		public TDLabelControl(bool Enabled, TDControlStyle Style, string Text, string TipText)
		{
			this.Enabled = Enabled;
			this.MyStyle = Style;
			this.Text = Text ?? string.Empty;
			this.TipText = TipText;
			this.Size = new Size(this.GetTextWidth(TDDrawFont.MenuFont, this.Text) + 8, TDDrawFont.MenuFont.Height + 10);
		}

		public string TipText { get; set; }

		protected override void OnPaint()
		{
			if ((this.MyStyle & TDControlStyle.Back) != 0)
			{
				this.FillBackground(0xFFFFFFFF);
			}
			// The style is compared for equality, so only that exact style draws the box.
			if (this.MyStyle == TDControlStyle.BorderFillText)
			{
				this.FillRectangle(0, 0, this.Width, this.Height, 0xFFF4F4F4);
				this.DrawRectangle(0, 0, this.Width, this.Height, 0xFFB0B0B0);
			}
			if ((this.MyStyle & TDControlStyle.Text) != 0)
			{
				// The text starts 4 pixels in, is centred vertically and turns grey when disabled.
				this.DrawTextLine(TDDrawFont.MenuFont, this.Text, 4, (this.Height - TDDrawFont.MenuFont.Height) / 2, this.Width - 8, this.Enabled ? 0xFF000000 : 0xFF909090);
			}
		}
	}
}
