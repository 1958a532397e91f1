using System;
using System.Drawing;
using System.Windows.Forms;

namespace TDDrawUser
{
	/// <summary>
	/// Text input of several lines, with buttons for its font (TDFontWindow) and colour (TDColorWindow).
	/// </summary>
	public class TDFontTextWindow : Form
	{
		/// <summary>
		/// Replaces the modal loop when set (tests): gets the prepared window, may set its Lines,
		/// returns the user's answer.
		/// </summary>
		public static Func<TDFontTextWindow, DialogResult> ModalHandler;

		private TDFontTextArgs MyArgs;
		private TextBox MyText;
		private Label MyInfo;

		public TDFontTextWindow(TDFontTextArgs Args)
		{
			this.MyArgs = Args;
			this.Text = "Text";
			this.FormBorderStyle = FormBorderStyle.Sizable;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ClientSize = new Size(460, 320);

			Button FontButton = new Button();
			FontButton.Text = "Font";
			FontButton.Bounds = new Rectangle(10, 10, 80, 26);
			FontButton.Click += delegate
			{
				TDFontWindow.ShowDialog(this.MyArgs.FontArgs);
				this.UpdateInfo();
			};
			this.Controls.Add(FontButton);
			Button ColorButton = new Button();
			ColorButton.Text = "Color";
			ColorButton.Bounds = new Rectangle(100, 10, 80, 26);
			ColorButton.Click += delegate
			{
				TDColorWindow.ShowDialog(this.MyArgs.ColorArgs);
				this.UpdateInfo();
			};
			this.Controls.Add(ColorButton);
			this.MyInfo = new Label();
			this.MyInfo.Bounds = new Rectangle(190, 14, 260, 22);
			this.MyInfo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.Controls.Add(this.MyInfo);

			this.MyText = new TextBox();
			this.MyText.Multiline = true;
			this.MyText.AcceptsReturn = true;
			this.MyText.ScrollBars = ScrollBars.Both;
			this.MyText.WordWrap = false;
			this.MyText.Bounds = new Rectangle(10, 44, 440, 226);
			this.MyText.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.Controls.Add(this.MyText);

			Button Ok = new Button();
			Ok.Text = "OK";
			Ok.DialogResult = DialogResult.OK;
			Ok.Bounds = new Rectangle(280, 282, 80, 28);
			Ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.Controls.Add(Ok);
			Button Cancel = new Button();
			Cancel.Text = "Cancel";
			Cancel.DialogResult = DialogResult.Cancel;
			Cancel.Bounds = new Rectangle(370, 282, 80, 28);
			Cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.Controls.Add(Cancel);
			this.CancelButton = Cancel;

			this.Lines = Args.TextArray;
			this.UpdateInfo();
		}

		/// <summary>The text lines in the input.</summary>
		public string[] Lines
		{
			get { return this.MyText.Lines; }
			set { this.MyText.Lines = value ?? new string[0]; }
		}

		/// <summary>Shows the window; on OK the args hold the text lines (font and colour are set by their own dialogs).</summary>
		public static bool ShowDialog(TDFontTextArgs Args)
		{
			using (TDFontTextWindow Window = new TDFontTextWindow(Args))
			{
				DialogResult Result = ModalHandler != null ? ModalHandler(Window) : Window.ShowDialog();
				if (Result != DialogResult.OK) { return false; }
				string[] Lines = Window.Lines;
				// Trailing empty lines are dropped; nothing but empty lines gives an empty array.
				int Count = Lines.Length;
				while (Count > 0 && Lines[Count - 1].Length == 0) { Count--; }
				Args.TextArray = new string[Count];
				Array.Copy(Lines, Args.TextArray, Count);
				return true;
			}
		}

		private void UpdateInfo()
		{
			string Text = string.Empty;
			if (this.MyArgs.FontArgs.Font != null) { Text = TDFontWindow.GetFontText(this.MyArgs.FontArgs.Font) + "   "; }
			this.MyInfo.Text = Text + "#" + this.MyArgs.ColorArgs.Color.ToString("X8");
		}
	}
}
