/*
 * A push button drawn on TDDrawControl in one of three modes set by its constructor: a cell of a
 * symbol strip, a colour swatch, or a text. OnPaint tries them in order: the colour flag first,
 * then a symbol with a non-negative index, then text. The mouse handlers set hover and press flags
 * that OnPaint reads for its background and frame colours. The tip is shown on the first hover and
 * hidden on leave or press. A left press followed by a left release raises ClickEvent through
 * PerformClick, and only while the button is enabled.
 */
using System.Drawing;
using System.Windows.Forms;
using TDDraw;

namespace TDDrawUser
{
	/// <summary>A push button showing a symbol from a strip, a colour or a text.</summary>
	public class TDButtonControl : TDDrawControl
	{
		public delegate void ClickHandler(TDButtonControl Sender);
		/// <summary>
		/// Raised by PerformClick with this button as sender.
		/// </summary>
		public event ClickHandler ClickEvent;

		private TDDrawImage MySymbolImage;
		private Size MySymbolSize;
		/// <summary>
		/// Stays -1 unless the symbol constructor sets it; OnPaint draws a symbol only for an index
		/// of 0 or more.
		/// </summary>
		private int MySymbolIndex = -1;
		private string MyText;
		private bool MyUseColor;
		private uint MyButtonColor;
		private uint MyBackColor = 0xFFF4F4F4;
		private uint MyBorderColor = 0xFF808080;
		private bool MyShowAlpha;
		private byte MyAlpha = 255;
		private bool MySelected;
		private bool MyHover;
		private bool MyPress;

		/// <summary>Symbol button: cell SymbolIndex of the strip SymbolImage.</summary>
		public TDButtonControl(bool Enabled, TDDrawImage SymbolImage, Size SymbolSize, int SymbolIndex)
		{
			this.Enabled = Enabled;
			this.MySymbolImage = SymbolImage;
			this.MySymbolSize = SymbolSize;
			this.MySymbolIndex = SymbolIndex;
			// Four pixels of margin on each side: a 16×16 symbol gives a 24×24 button, and OnPaint
			// centres the symbol at (4,4).
			this.Size = new Size(SymbolSize.Width + 8, SymbolSize.Height + 8);
		}

		/// <summary>Colour button showing Color on the back BackColor with a border of BorderColor.</summary>
		public TDButtonControl(bool Enabled, uint Color, uint BackColor, uint BorderColor)
		{
			this.Enabled = Enabled;
			this.MyUseColor = true;
			this.MyButtonColor = Color;
			// The top byte is kept as Alpha because OnPaint fills the swatch opaque and shows the
			// alpha only as the grey bar.
			this.MyAlpha = (byte)(Color >> 24);
			this.MyBackColor = BackColor;
			this.MyBorderColor = BorderColor;
			this.Size = new Size(28, 28);
		}

		/// <summary>Text button; Padding is the space left and right of the text.</summary>
		public TDButtonControl(bool Enabled, string Text, int Padding)
		{
			this.Enabled = Enabled;
			this.MyText = Text ?? string.Empty;
			// The width is the text plus Padding on both sides; the height is the font height plus
			// 10, and OnPaint centres the text in it.
			this.Size = new Size(this.GetTextWidth(TDDrawFont.MenuFont, this.MyText) + Padding * 2, TDDrawFont.MenuFont.Height + 10);
		}

		/// <summary>Index of the button in its panel's ButtonArray.</summary>
		public int Index { get; set; }

		public string TipText { get; set; }

		public bool Selected
		{
			get { return this.MySelected; }
			set { this.MySelected = value; }
		}

		/// <summary>Colour shown by a colour button (0xAARRGGBB).</summary>
		public uint ButtonColor
		{
			get { return this.MyButtonColor; }
			set { this.MyButtonColor = value; this.UpdatePaint(); }
		}

		/// <summary>The colour button also shows its alpha as a grey bar.</summary>
		public bool ShowAlpha
		{
			get { return this.MyShowAlpha; }
			set { this.MyShowAlpha = value; }
		}

		public byte Alpha
		{
			get { return this.MyAlpha; }
			set { this.MyAlpha = value; }
		}

		/// <summary>Raises ClickEvent as a click by the user does.</summary>
		public void PerformClick()
		{
			if (this.Enabled && this.ClickEvent != null)
			{
				this.ClickEvent(this);
			}
		}

		protected override void OnPaint()
		{
			int W = this.Width;
			int H = this.Height;
			// Pressed or selected wins over hover, and hover wins over the plain back colour.
			uint Back = this.MyPress || this.MySelected ? 0xFFC8E6C8 : (this.MyHover ? 0xFFE0F0E0 : this.MyBackColor);
			this.FillBackground(Back);
			if (this.MyUseColor)
			{
				// With ShowAlpha on a 28-pixel button, Bar is 7: the swatch covers y 4 to 17 and
				// the bar covers y 17 to 24, inside the border drawn at (4,4,20,20).
				int Bar = this.MyShowAlpha ? H / 4 : 0;
				this.FillRectangle(4, 4, W - 8, H - 8 - Bar, this.MyButtonColor | 0xFF000000);
				if (Bar > 0)
				{
					// The grey level equals the alpha, so 0 draws black and 255 draws white.
					uint Gray = this.MyAlpha;
					this.FillRectangle(4, H - 4 - Bar, W - 8, Bar, 0xFF000000 | (Gray << 16) | (Gray << 8) | Gray);
				}
				this.DrawRectangle(4, 4, W - 8, H - 8, this.MyBorderColor);
			}
			else if (this.MySymbolImage != null && this.MySymbolIndex >= 0)
			{
				// Cells sit side by side in the strip's first row, so index 3 of 16-pixel symbols
				// is read from x 48.
				this.DrawImageAlpha((W - this.MySymbolSize.Width) / 2, (H - this.MySymbolSize.Height) / 2, this.MySymbolSize.Width, this.MySymbolSize.Height,
					this.MySymbolImage, this.MySymbolSize.Width * this.MySymbolIndex, 0);
			}
			else if (this.MyText != null)
			{
				int TextWidth = this.GetTextWidth(TDDrawFont.MenuFont, this.MyText);
				this.DrawTextLine(TDDrawFont.MenuFont, this.MyText, (W - TextWidth) / 2, (H - TDDrawFont.MenuFont.Height) / 2, TextWidth, 0xFF000000);
			}
			this.DrawRectangle(0, 0, W, H, this.MyHover || this.MySelected ? 0xFF408040 : 0xFFB0B0B0);
			if (!this.Enabled)
			{
				// A half-transparent white wash greys out the whole button, frame included.
				this.FillRectangleAlpha(0, 0, W, H, 0x80FFFFFF);
			}
		}

		protected override void OnMouseMove(bool Activated)
		{
			// Only the first move after entering repaints and shows the tip, so the tip isn't
			// reopened on every move.
			if (Activated && !this.MyHover)
			{
				this.MyHover = true;
				this.UpdatePaint();
				TDTipWindow.ShowTip(this, this.TipText);
			}
		}

		protected override void OnMouseLeave()
		{
			TDTipWindow.HideTip();
			this.MyHover = false;
			// Clearing the press here means a release after the pointer has left raises no click,
			// because OnMouseUp requires MyPress.
			this.MyPress = false;
			this.UpdatePaint();
		}

		protected override void OnMouseDown(MouseButtons Button)
		{
			TDTipWindow.HideTip();
			if (Button == MouseButtons.Left)
			{
				this.MyPress = true;
				this.UpdatePaint();
			}
		}

		protected override void OnMouseUp(MouseButtons Button)
		{
			// Only a release that follows a left press on this button counts as a click.
			if (Button == MouseButtons.Left && this.MyPress)
			{
				this.MyPress = false;
				this.UpdatePaint();
				this.PerformClick();
			}
		}
	}
}
