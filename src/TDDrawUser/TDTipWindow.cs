using System;
using System.Drawing;
using System.Windows.Forms;

namespace TDDrawUser
{
	/// <summary>
	/// The one tool tip window: ShowTip shows an item's text below its screen rectangle after a
	/// delay, HideTip takes it (or a pending one) away.
	/// </summary>
	public static class TDTipWindow
	{
		private static TipForm MyWindow;
		private static Timer MyTimer;
		private static TDTipItem MyItem;

		/// <summary>Shows Item after Delay milliseconds (at once for 0 or less).</summary>
		public static void ShowTip(TDTipItem Item, int Delay)
		{
			HideTip();
			if (Item == null || string.IsNullOrEmpty(Item.Text)) return;
			MyItem = Item;
			if (Delay <= 0)
			{
				ShowNow();
				return;
			}
			if (MyTimer == null)
			{
				MyTimer = new Timer();
				MyTimer.Tick += Timer_Tick;
			}
			MyTimer.Interval = Delay;
			MyTimer.Enabled = true;
		}

		/// <summary>Shows a panel control's TipText below it after a second.</summary>
		internal static void ShowTip(Control Control, string Text)
		{
			TDTipItem Item = new TDTipItem();
			Item.ScreenPoint = Control.PointToScreen(Point.Empty);
			Item.ScreenSize = Control.Size;
			Item.Text = Text;
			ShowTip(Item, 1000);
		}

		public static void HideTip()
		{
			if (MyTimer != null) MyTimer.Enabled = false;
			MyItem = null;
			if (MyWindow != null && MyWindow.Visible) MyWindow.Hide();
		}

		private static void Timer_Tick(object Sender, EventArgs e)
		{
			MyTimer.Enabled = false;
			if (MyItem != null) ShowNow();
		}

		private static void ShowNow()
		{
			if (MyWindow == null || MyWindow.IsDisposed) MyWindow = new TipForm();
			MyWindow.Text = MyItem.Text;
			Size Text = TextRenderer.MeasureText(MyItem.Text, MyWindow.Font);
			Point Location = MyItem.ScreenPoint;
			Location.Y += MyItem.ScreenSize.Height + 2;
			MyWindow.Bounds = new Rectangle(Location, new Size(Text.Width + 8, Text.Height + 6));
			MyWindow.Show();
			MyWindow.Invalidate();
		}

		/// <summary>A borderless top-most window that does not take the focus.</summary>
		private class TipForm : Form
		{
			public TipForm()
			{
				this.FormBorderStyle = FormBorderStyle.None;
				this.Enabled = false;
				this.ShowInTaskbar = false;
				this.TopMost = true;
				this.StartPosition = FormStartPosition.Manual;
				this.BackColor = Color.FromArgb(255, 255, 255, 225);
				this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer, true);
			}

			protected override bool ShowWithoutActivation
			{
				get
				{
					return true;
				}
			}

			protected override void OnPaint(PaintEventArgs e)
			{
				e.Graphics.Clear(this.BackColor);
				e.Graphics.DrawRectangle(Pens.Gray, 0, 0, this.Width - 1, this.Height - 1);
				TextRenderer.DrawText(e.Graphics, this.Text, this.Font, new Point(4, 3), Color.Black);
			}
		}
	}
}
