/*
 * A modal colour dialog. It offers swatches from the user's colour list, four 0–255 boxes for
 * alpha, red, green and blue, a preview, and the standard ColorDialog. The boxes hold all of the
 * state, and the Color property packs them into 0xAARRGGBB or splits a value into them. Setting
 * Color from a swatch, from ColorDialog or at startup refreshes the preview once. The static
 * ShowDialog runs the window, or ModalHandler in its place, and copies Color back to the args only
 * on OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TDDrawUser
{
	/// <summary>
	/// Colour dialog: the user's colour list, alpha/red/green/blue values and the standard
	/// ColorDialog for picking a colour.
	/// </summary>
	public class TDColorWindow : Form
	{
		/// <summary>
		/// Replaces the modal loop when set (tests): gets the prepared window, may set its Color,
		/// returns the user's answer.
		/// </summary>
		public static Func<TDColorWindow, DialogResult> ModalHandler;

		private TDColorArgs MyArgs;
		private NumericUpDown[] MyValueArray;
		private Panel MyPreview;
		/// <summary>
		/// Set while the Color setter fills the four boxes, so their ValueChanged events don't each
		/// repaint the preview; the setter repaints once at the end.
		/// </summary>
		private bool MyUpdating;

		public TDColorWindow(TDColorArgs Args)
		{
			this.MyArgs = Args;
			this.Text = "Color";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ClientSize = new Size(320, 250);

			FlowLayoutPanel List = new FlowLayoutPanel();
			List.Bounds = new Rectangle(10, 10, 300, 60);
			List.AutoScroll = true;
			List.BorderStyle = BorderStyle.FixedSingle;
			foreach (uint Item in Args.ColorList)
			{
				uint ItemColor = Item;
				Button Swatch = new Button();
				Swatch.Size = new Size(22, 22);
				Swatch.FlatStyle = FlatStyle.Flat;
				Swatch.BackColor = System.Drawing.Color.FromArgb((int)(ItemColor | 0xFF000000));
				// Each swatch sets the window to its own list colour, alpha included; the button
				// face shows it opaque.
				Swatch.Click += delegate { this.Color = ItemColor; };
				List.Controls.Add(Swatch);
			}
			this.Controls.Add(List);

			string[] NameArray = new string[] { "A", "R", "G", "B" };
			this.MyValueArray = new NumericUpDown[4];
			for (int i = 0; i < 4; i++)
			{
				Label Name = new Label();
				Name.Text = NameArray[i];
				Name.Bounds = new Rectangle(10, 82 + i * 28, 20, 22);
				this.Controls.Add(Name);
				NumericUpDown Value = new NumericUpDown();
				Value.Minimum = 0;
				Value.Maximum = 255;
				Value.Bounds = new Rectangle(35, 80 + i * 28, 70, 22);
				Value.ValueChanged += delegate { this.UpdatePreview(); };
				this.MyValueArray[i] = Value;
				this.Controls.Add(Value);
			}
			// Without alpha the A box is locked, and the Color getter and setter force 255 in any
			// case.
			this.MyValueArray[0].Enabled = Args.UseAlpha;

			this.MyPreview = new Panel();
			this.MyPreview.Bounds = new Rectangle(120, 80, 80, 106);
			this.MyPreview.BorderStyle = BorderStyle.FixedSingle;
			this.MyPreview.Paint += this.Preview_Paint;
			this.Controls.Add(this.MyPreview);

			Button More = new Button();
			More.Text = "...";
			More.Bounds = new Rectangle(215, 80, 95, 26);
			More.Click += this.More_Click;
			this.Controls.Add(More);

			Button Ok = new Button();
			Ok.Text = "OK";
			Ok.DialogResult = DialogResult.OK;
			Ok.Bounds = new Rectangle(140, 212, 80, 28);
			this.Controls.Add(Ok);
			Button Cancel = new Button();
			Cancel.Text = "Cancel";
			Cancel.DialogResult = DialogResult.Cancel;
			Cancel.Bounds = new Rectangle(230, 212, 80, 28);
			this.Controls.Add(Cancel);
			this.AcceptButton = Ok;
			this.CancelButton = Cancel;

			this.Color = Args.Color;
		}

		/// <summary>The colour shown, 0xAARRGGBB; opaque when the args do not use alpha.</summary>
		public uint Color
		{
			get
			{
				// With A 128, R 255, G 0 and B 0, the result is 0x80FF0000.
				uint A = this.MyArgs.UseAlpha ? (uint)this.MyValueArray[0].Value : 255;
				return (A << 24) | ((uint)this.MyValueArray[1].Value << 16) |
					((uint)this.MyValueArray[2].Value << 8) | (uint)this.MyValueArray[3].Value;
			}
			set
			{
				this.MyUpdating = true;
				// The shifts and masks keep every part within 0–255, so the boxes' range is never
				// exceeded.
				this.MyValueArray[0].Value = this.MyArgs.UseAlpha ? (value >> 24) : 255;
				this.MyValueArray[1].Value = (value >> 16) & 0xFF;
				this.MyValueArray[2].Value = (value >> 8) & 0xFF;
				this.MyValueArray[3].Value = value & 0xFF;
				this.MyUpdating = false;
				this.UpdatePreview();
			}
		}

		/// <summary>Shows the window; on OK the args hold the chosen colour.</summary>
		public static bool ShowDialog(TDColorArgs Args)
		{
			using (TDColorWindow Window = new TDColorWindow(Args))
			{
				// A test handler takes the place of the real modal loop and supplies the result.
				DialogResult Result = ModalHandler != null ? ModalHandler(Window) : Window.ShowDialog();
				if (Result != DialogResult.OK) { return false; }
				Args.Color = Window.Color;
				return true;
			}
		}

		private void UpdatePreview()
		{
			if (this.MyUpdating) { return; }
			this.MyPreview.Invalidate();
		}

		private void Preview_Paint(object Sender, PaintEventArgs E)
		{
			// A checker board shows through a transparent colour.
			Rectangle Rect = this.MyPreview.ClientRectangle;
			for (int y = 0; y < Rect.Height; y += 8)
			{
				for (int x = 0; x < Rect.Width; x += 8)
				{
					// Because x and y step by 8, (x+y)/8 alternates parity between neighbouring
					// squares and gives a white and light-grey checker board.
					E.Graphics.FillRectangle(((x + y) / 8) % 2 == 0 ? Brushes.White : Brushes.LightGray, x, y, 8, 8);
				}
			}
			// The colour is painted with its own alpha, so at alpha 128 the checker board shows
			// through by half.
			using (SolidBrush Brush = new SolidBrush(System.Drawing.Color.FromArgb((int)this.Color)))
			{
				E.Graphics.FillRectangle(Brush, Rect);
			}
		}

		private void More_Click(object Sender, EventArgs E)
		{
			using (ColorDialog Dialog = new ColorDialog())
			{
				Dialog.FullOpen = true;
				Dialog.Color = System.Drawing.Color.FromArgb((int)(this.Color | 0xFF000000));
				// ColorDialog gets at most 16 custom colours, taken from the start of the list.
				int[] Custom = new int[Math.Min(16, this.MyArgs.ColorList.Count)];
				for (int i = 0; i < Custom.Length; i++)
				{
					// ColorDialog keeps custom colours as 0x00BBGGRR.
					uint Item = this.MyArgs.ColorList[i];
					// Red and blue swap places, so 0xFF112233 becomes 0x00332211 and the alpha
					// byte is dropped.
					Custom[i] = (int)(((Item & 0xFF) << 16) | (Item & 0xFF00) | ((Item >> 16) & 0xFF));
				}
				Dialog.CustomColors = Custom;
				if (Dialog.ShowDialog(this) != DialogResult.OK) { return; }
				// ColorDialog has no alpha, so the current alpha is kept and only its RGB is
				// taken.
				uint A = this.Color & 0xFF000000;
				this.Color = A | ((uint)Dialog.Color.ToArgb() & 0x00FFFFFF);
			}
		}
	}
}
