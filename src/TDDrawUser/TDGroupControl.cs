using System.Drawing;
using System.Windows.Forms;
using TDDraw;

namespace TDDrawUser
{
	/// <summary>
	/// Frame of a group of controls with a title. Before the panel sizes it, its Size is the title
	/// box, so content is placed beside (or below) the title; clicking the title raises ClickEvent.
	/// </summary>
	public class TDGroupControl : TDDrawControl
	{
		public delegate void ClickHandler(TDGroupControl Sender);
		public event ClickHandler ClickEvent;

		private string MyText;
		private TDDrawColorStyle MyStyle;
		private uint MyColor;
		private uint MyTextColor = 0xFF000000;
		private Padding MyBorderPadding;
		private Size MyTitleSize;

		public TDGroupControl(bool Enabled, int TextPadding, string Text, string TipText, TDDrawColorStyle Style, uint Color)
		{
			this.Enabled = Enabled;
			this.MyText = Text ?? string.Empty;
			this.TipText = TipText;
			this.MyStyle = Style;
			this.MyColor = Color;
			this.MyTitleSize = new Size(this.GetTextWidth(TDDrawFont.MenuFont, this.MyText) + TextPadding * 2, TDDrawFont.MenuFont.Height + 8);
			this.MyBorderPadding = new Padding(2, 4, 2, 4);
			this.Size = this.MyTitleSize;
		}

		/// <summary>Index of the group in its panel.</summary>
		public int Index { get; set; }

		public string TipText { get; set; }

		public uint TextColor
		{
			get { return this.MyTextColor; }
			set { this.MyTextColor = value; }
		}

		/// <summary>Space the frame takes inside its edges.</summary>
		public Padding BorderPadding
		{
			get { return this.MyBorderPadding; }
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
			int W = this.Width;
			int H = this.Height;
			this.FillBackground(0xFFFFFFFF);
			this.FillRectangle(0, 0, this.MyTitleSize.Width, this.MyTitleSize.Height, this.MyColor | 0xFF000000);
			if (this.MyStyle == TDDrawColorStyle.TopBottomLineFill)
			{
				this.FillRectangle(0, 0, W, 2, this.MyColor | 0xFF000000);
				this.FillRectangle(0, H - 2, W, 2, this.MyColor | 0xFF000000);
			}
			else
			{
				this.DrawRectangle(0, 0, W, H, this.MyColor | 0xFF000000);
			}
			this.DrawTextLine(TDDrawFont.MenuFont, this.MyText, (this.MyTitleSize.Width - this.GetTextWidth(TDDrawFont.MenuFont, this.MyText)) / 2, 4, this.MyTitleSize.Width, this.MyTextColor);
		}

		protected override void OnMouseUp(MouseButtons Button)
		{
			Point Location = this.PointToClient(Control.MousePosition);
			if (Button == MouseButtons.Left && Location.X < this.MyTitleSize.Width && Location.Y < this.MyTitleSize.Height && this.ClickEvent != null)
			{
				this.ClickEvent(this);
			}
		}
	}
}
