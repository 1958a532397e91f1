using System;
using System.Drawing;
using System.Windows.Forms;
using TDDraw;

namespace TDDrawUser
{
	/// <summary>
	/// A program window: a Form whose Device holds the drawn main control that fills it. With
	/// KeepAlive the window is only hidden when closed, so it can be shown again.
	/// </summary>
	public class TDWindowUser : Form
	{
		#region Variable

		private TDDevice MyDevice;

		private bool MyKeepAlive;
		#endregion

		#region Main

		public TDWindowUser(string Title)
		{
			this.Text = Title;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.KeyPreview = true;
			this.MyDevice = new TDDevice(this);
		}

		/// <summary>The device of this window: main control, size, region, cursor, clipboard.</summary>
		public TDDevice Device
		{
			get
			{
				return this.MyDevice;
			}
		}

		/// <summary>When true, closing a window that is not modal hides it instead of disposing it.</summary>
		public bool KeepAlive
		{
			get
			{
				return this.MyKeepAlive;
			}
			set
			{
				this.MyKeepAlive = value;
			}
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			if (!e.Cancel && this.MyKeepAlive && !this.Modal && e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				this.Hide();
			}
		}
		#endregion

		#region Size

		/// <summary>
		/// The size that fills the primary screen's working area less Padding, never below Minimum.
		/// </summary>
		public static Size GetReferenceWindowSize(Padding Padding, Size Minimum)
		{
			Rectangle Area;
			Area = Screen.PrimaryScreen.WorkingArea;
			return new Size(Math.Max(Minimum.Width, Area.Width - Padding.Horizontal), Math.Max(Minimum.Height, Area.Height - Padding.Vertical));
		}

		/// <summary>
		/// Size reduced to fit the working area less Margin on each side, never below Minimum (a
		/// stored size from a larger screen shrinks to the current one).
		/// </summary>
		public static Size GetReferenceWindowSize(Size Size, Size Minimum, int Margin)
		{
			Size Maximum;
			Maximum = GetReferenceWindowSize(new Padding(Margin), Minimum);
			return new Size(Math.Max(Minimum.Width, Math.Min(Size.Width, Maximum.Width)), Math.Max(Minimum.Height, Math.Min(Size.Height, Maximum.Height)));
		}
		#endregion
	}
}
