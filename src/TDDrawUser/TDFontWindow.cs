using System;
using System.Drawing;
using System.Windows.Forms;
using TDDraw;

namespace TDDrawUser
{
	/// <summary>
	/// Font dialog: the user's font list, a sample of the chosen font and the standard FontDialog
	/// for picking any installed font. Sizes are pixels.
	/// </summary>
	public class TDFontWindow : Form
	{
		/// <summary>
		/// Replaces the modal loop when set (tests): gets the prepared window, may set its TextFont,
		/// returns the user's answer.
		/// </summary>
		public static Func<TDFontWindow, DialogResult> ModalHandler;

		private TDFontArgs MyArgs;
		private TDDrawFont MyTextFont;
		private ListBox MyList;
		private Label MySample;
		private Font MySampleFont;

		public TDFontWindow(TDFontArgs Args)
		{
			this.MyArgs = Args;
			this.Text = "Font";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ClientSize = new Size(360, 300);

			this.MyList = new ListBox();
			this.MyList.Bounds = new Rectangle(10, 10, 250, 150);
			foreach (TDDrawFont Item in Args.FontList)
			{
				this.MyList.Items.Add(GetFontText(Item));
			}
			this.MyList.SelectedIndexChanged += delegate
			{
				if (this.MyList.SelectedIndex >= 0) { this.TextFont = this.MyArgs.FontList[this.MyList.SelectedIndex]; }
			};
			this.Controls.Add(this.MyList);

			Button More = new Button();
			More.Text = "...";
			More.Bounds = new Rectangle(270, 10, 80, 26);
			More.Click += this.More_Click;
			this.Controls.Add(More);

			this.MySample = new Label();
			this.MySample.Bounds = new Rectangle(10, 170, 340, 80);
			this.MySample.BorderStyle = BorderStyle.FixedSingle;
			this.MySample.AutoEllipsis = true;
			this.Controls.Add(this.MySample);

			Button Ok = new Button();
			Ok.Text = "OK";
			Ok.DialogResult = DialogResult.OK;
			Ok.Bounds = new Rectangle(180, 262, 80, 28);
			this.Controls.Add(Ok);
			Button Cancel = new Button();
			Cancel.Text = "Cancel";
			Cancel.DialogResult = DialogResult.Cancel;
			Cancel.Bounds = new Rectangle(270, 262, 80, 28);
			this.Controls.Add(Cancel);
			this.AcceptButton = Ok;
			this.CancelButton = Cancel;

			this.TextFont = Args.Font;
		}

		/// <summary>The font shown (may be null when the args have none).</summary>
		public TDDrawFont TextFont
		{
			get { return this.MyTextFont; }
			set
			{
				this.MyTextFont = value;
				Font Old = this.MySampleFont;
				this.MySampleFont = null;
				this.MySample.Text = string.Empty;
				this.MySample.ResetFont();
				if (value != null)
				{
					this.MySampleFont = new Font(value.Name, value.Size, value.Style, GraphicsUnit.Pixel);
					this.MySample.Text = GetFontText(value) + Environment.NewLine + "abcdefg ABCDEFG 12345";
					this.MySample.Font = this.MySampleFont;
				}
				if (Old != null) { Old.Dispose(); }
			}
		}

		/// <summary>Shows the window; on OK the args hold the chosen font.</summary>
		public static bool ShowDialog(TDFontArgs Args)
		{
			using (TDFontWindow Window = new TDFontWindow(Args))
			{
				DialogResult Result = ModalHandler != null ? ModalHandler(Window) : Window.ShowDialog();
				if (Result != DialogResult.OK || Window.TextFont == null) { return false; }
				Args.Font = Window.TextFont;
				return true;
			}
		}

		internal static string GetFontText(TDDrawFont Font)
		{
			return Font.Name + ", " + Font.Size + ", " + Font.Style;
		}

		/// <summary>A pixel font from a FontDialog font, whose size is in points (96 dpi).</summary>
		internal static TDDrawFont FromFont(Font Font)
		{
			float Size = (float)Math.Max(1, Math.Round(Font.SizeInPoints * 96f / 72f));
			return new TDDrawFont(Font.Name, Size, Font.Style, GraphicsUnit.Pixel);
		}

		private void More_Click(object Sender, EventArgs E)
		{
			using (FontDialog Dialog = new FontDialog())
			{
				if (this.MyTextFont != null)
				{
					Dialog.Font = new Font(this.MyTextFont.Name, this.MyTextFont.Size * 72f / 96f, this.MyTextFont.Style, GraphicsUnit.Point);
				}
				if (Dialog.ShowDialog(this) != DialogResult.OK) { return; }
				this.TextFont = FromFont(Dialog.Font);
			}
		}
	}
}
