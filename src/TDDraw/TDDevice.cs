using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace TDDraw
{
	/// <summary>
	/// The window a drawn control lives in: its cursor, screen mapping, modal state, the control
	/// under the mouse and, for the main window, size, region and clipboard watching.
	/// A control without a form gets the shared default device (no window, cursor kept in a field).
	/// </summary>
	public class TDDevice
	{
		private static ConditionalWeakTable<Form, TDDevice> MyDeviceTable = new ConditionalWeakTable<Form, TDDevice>();
		private static TDDevice MyDefaultDevice;

		private Form MyForm;
		private Cursor MyCursor;
		private TDDrawControl MyMainControl;
		private TDDrawControl MyMouseControl;
		private bool MyUseModal;
		private Timer MyClipboardTimer;
		private string MyClipboardState;

		/// <summary>Makes the device of Form (null: a device without a window).</summary>
		public TDDevice(Form Form)
		{
			this.MyForm = Form;
			this.MyCursor = Cursors.Default;
			if (Form != null)
			{
				MyDeviceTable.Remove(Form);
				MyDeviceTable.Add(Form, this);
			}
		}

		/// <summary>The device of Form, made on first use; the default device for null.</summary>
		public static TDDevice FromForm(Form Form)
		{
			if (Form == null)
			{
				if (MyDefaultDevice == null) MyDefaultDevice = new TDDevice(null);
				return MyDefaultDevice;
			}
			TDDevice Device;
			if (MyDeviceTable.TryGetValue(Form, out Device)) return Device;
			return new TDDevice(Form);
		}

		public Cursor Cursor
		{
			get
			{
				return this.MyForm != null ? this.MyForm.Cursor : this.MyCursor;
			}
			set
			{
				if (value == null) value = Cursors.Default;
				this.MyCursor = value;
				if (this.MyForm != null && this.MyForm.Cursor != value) this.MyForm.Cursor = value;
			}
		}

		/// <summary>While true the drawn controls of this device ignore mouse input.</summary>
		public bool UseModal
		{
			get
			{
				return this.MyUseModal;
			}
			set
			{
				this.MyUseModal = value;
			}
		}

		/// <summary>The drawn control under the mouse, or null.</summary>
		public TDDrawControl MouseControl
		{
			get
			{
				return this.MyMouseControl;
			}
			internal set
			{
				this.MyMouseControl = value;
			}
		}

		/// <summary>The control that fills the main window.</summary>
		public TDDrawControl MainControl
		{
			get
			{
				return this.MyMainControl;
			}
			set
			{
				if (this.MyForm != null && this.MyMainControl != null) this.MyForm.Controls.Remove(this.MyMainControl);
				this.MyMainControl = value;
				if (this.MyForm != null && value != null)
				{
					value.Dock = DockStyle.Fill;
					this.MyForm.Controls.Add(value);
				}
			}
		}

		public Size MinimumSize
		{
			get
			{
				return this.MyForm != null ? this.MyForm.MinimumSize : Size.Empty;
			}
			set
			{
				if (this.MyForm != null) this.MyForm.MinimumSize = value;
			}
		}

		public Region Region
		{
			get
			{
				return this.MyForm != null ? this.MyForm.Region : null;
			}
			set
			{
				if (this.MyForm != null) this.MyForm.Region = value;
			}
		}

		public int Width
		{
			get
			{
				return this.MyForm != null ? this.MyForm.Width : 0;
			}
		}

		public int Height
		{
			get
			{
				return this.MyForm != null ? this.MyForm.Height : 0;
			}
		}

		/// <summary>
		/// Watches the clipboard (polled every half second) and calls OnClipboardChanged of every
		/// drawn control in the window when its content changes, and once when switched on.
		/// </summary>
		public bool UseClipboardViewer
		{
			get
			{
				return this.MyClipboardTimer != null;
			}
			set
			{
				if (value == (this.MyClipboardTimer != null)) return;
				if (value)
				{
					this.MyClipboardState = null;
					this.MyClipboardTimer = new Timer();
					this.MyClipboardTimer.Interval = 500;
					this.MyClipboardTimer.Tick += this.ClipboardTimer_Tick;
					this.MyClipboardTimer.Enabled = true;
				}
				else
				{
					this.MyClipboardTimer.Dispose();
					this.MyClipboardTimer = null;
				}
			}
		}

		private void ClipboardTimer_Tick(object Sender, EventArgs e)
		{
			string State;
			try
			{
				IDataObject Data = Clipboard.GetDataObject();
				State = Data == null ? "" : string.Join("|", Data.GetFormats());
				if (Data != null && Data.GetDataPresent(DataFormats.UnicodeText)) State += "|" + Data.GetData(DataFormats.UnicodeText);
			}
			catch (Exception)
			{
				// The clipboard is busy with another program; try again on the next tick.
				return;
			}
			if (State == this.MyClipboardState) return;
			this.MyClipboardState = State;
			if (this.MyForm != null) NotifyClipboard(this.MyForm);
		}

		private static void NotifyClipboard(Control Parent)
		{
			foreach (Control Child in Parent.Controls)
			{
				TDDrawControl DrawControl = Child as TDDrawControl;
				if (DrawControl != null) DrawControl.RaiseClipboardChanged();
				NotifyClipboard(Child);
			}
		}

		/// <summary>Maps a point of the window's client area to the screen.</summary>
		public Point PointToScreen(int X, int Y)
		{
			if (this.MyForm == null || this.MyForm.IsHandleCreated == false) return new Point(X, Y);
			return this.MyForm.PointToScreen(new Point(X, Y));
		}

		/// <summary>Sets the window to X, Y, Width, Height (X and Y 0: only the size).</summary>
		public void ResizeWindow(int X, int Y, int Width, int Height)
		{
			if (this.MyForm == null) return;
			if (X == 0 && Y == 0) this.MyForm.Size = new Size(Width, Height);
			else this.MyForm.Bounds = new Rectangle(X, Y, Width, Height);
		}

		public void CloseWindow()
		{
			if (this.MyForm != null) this.MyForm.Close();
		}

		/// <summary>Shows every pending drawing of the window now.</summary>
		public void ToDevice()
		{
			if (this.MyForm == null) return;
			this.MyForm.Invalidate(true);
			this.MyForm.Update();
		}

		/// <summary>
		/// Resets the cursor and replays a mouse move on the drawn control under the mouse, so it
		/// sets its hover state and cursor again.
		/// </summary>
		public void UpdateMouseMove()
		{
			this.Cursor = Cursors.Default;
			if (this.MyForm == null || this.MyForm.IsHandleCreated == false) return;
			Point Screen = Control.MousePosition;
			Control Found = this.MyForm;
			while (true)
			{
				Control Child = Found.GetChildAtPoint(Found.PointToClient(Screen), GetChildAtPointSkip.Invisible);
				if (Child == null) break;
				Found = Child;
			}
			while (Found != null && !(Found is TDDrawControl)) Found = Found.Parent;
			TDDrawControl Target = Found as TDDrawControl;
			if (this.MyMouseControl != null && this.MyMouseControl != Target) this.MyMouseControl.RaiseMouseLeave();
			if (Target != null) Target.RaiseMouseMove(Target.PointToClient(Screen));
		}
	}
}
