/*
 * Drives two colour-strip behaviours of WelsaTroColorControl and one background PNG job by calling
 * protected handlers directly, with no window shown to a user. The colour tests set a grey through
 * UpdateColor on a control 300 pixels wide. One test then presses the mouse at chosen columns and
 * checks the colour event. The other paints through the WinForms OnPaint into a bitmap. The thread
 * test pumps messages until one result arrives, then checks that it starts like PNG data.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using TDDraw;
using WelsaTro;
using Xunit;

namespace WelsaTro.Tests
{
	public class CtlTests
	{
		/// <summary>
		/// Forwards to the shared TestWindow helper, which takes the handler's name, such as
		/// OnMouseDown, as text.
		/// </summary>
		private static void Mouse(Control Control, string Name, MouseButtons Button, int X, int Y)
		{
			TestWindow.Mouse(Control, Name, Button, X, Y);
		}

		[Fact]
		public void ColorControlClickRaisesTheColourUnderTheMouse()
		{
			WelsaTroColorControl Control = new WelsaTroColorControl(false);
			Control.Bounds = new System.Drawing.Rectangle(0, 0, 300, 40);
			// Grey 0x80 gives the ramp 0..255: entry i is (i, i, i).
			Control.UpdateColor(0xFF808080);
			uint Clicked = 0;
			int Red = -1;
			int Count = 0;
			// Each press and release pair raises the event once, so after three pairs Count is 3.
			Control.ColorClickEvent += delegate (int R, int G, int B, uint Color)
			{
				Red = R;
				Clicked = Color;
				Count++;
			};

			Mouse(Control, "OnMouseMove", MouseButtons.None, 299, 10);
			Mouse(Control, "OnMouseDown", MouseButtons.Left, 299, 10);
			Mouse(Control, "OnMouseUp", MouseButtons.Left, 299, 10);
			Assert.Equal(1, Count);
			Assert.Equal(0xFFFFFFFFu, Clicked);
			Assert.Equal(255, Red);
			// The click also makes the picked entry the control's own colour.
			Assert.Equal(0xFFFFFFFFu, Control.Color);

			// The left end gives the first entry, the middle a grey in between.
			Mouse(Control, "OnMouseDown", MouseButtons.Left, 0, 10);
			Mouse(Control, "OnMouseUp", MouseButtons.Left, 0, 10);
			Assert.Equal(0xFF000000u, Clicked);
			Mouse(Control, "OnMouseDown", MouseButtons.Left, 150, 10);
			Mouse(Control, "OnMouseUp", MouseButtons.Left, 150, 10);
			Assert.Equal(3, Count);
			// The band is loose because the mapping from column to ramp entry is not pinned down;
			// an even spread would put column 150 of 300 near entry 127.
			Assert.InRange(Red, 100, 156);
			// Multiplying by 0x010101 copies Red into all three channels, e.g. 128 gives
			// 0xFF808080.
			Assert.Equal(0xFF000000u | (uint)Red * 0x010101u, Clicked);
		}

		[Fact]
		public void ColorControlPaintsItsStripIntoTheBuffer()
		{
			WelsaTroColorControl Control = new WelsaTroColorControl(false);
			Control.Bounds = new System.Drawing.Rectangle(0, 0, 300, 40);
			Control.UpdateColor(0xFF808080);
			Control.Enabled = true;
			Control.UpdatePaint(false);
			using (System.Drawing.Bitmap Bitmap = new System.Drawing.Bitmap(300, 40))
			{
				// The real Paint path: the WinForms OnPaint shows the buffer on the given Graphics.
				using (System.Drawing.Graphics Graphics = System.Drawing.Graphics.FromImage(Bitmap))
				{
					// OnPaint is protected on Control, so it is reached by reflection with its
					// exact parameter list.
					MethodInfo Paint = typeof(Control).GetMethod("OnPaint", BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(PaintEventArgs) }, null);
					Paint.Invoke(Control, new object[] { new PaintEventArgs(Graphics, new System.Drawing.Rectangle(0, 0, 300, 40)) });
				}
				// The strip runs dark on the left to light on the right.
				int Left = Bitmap.GetPixel(20, 20).R;
				int Right = Bitmap.GetPixel(270, 20).R;
				// The limits are loose: a 0..255 strip spread evenly over 300 pixels gives about
				// 17 at x = 20 and 230 at x = 270.
				Assert.True(Left < 40 && Right > 215, "strip " + Left + " .. " + Right);
			}
		}

		[Fact]
		public void PngThreadRunsOnceAndReportsItsResult()
		{
			TDDrawImage Source = new TDDrawImage(4, 4, 0xFF336699u);
			WelsaTroPNGThread Thread = new WelsaTroPNGThread();
			int Count = 0;
			object Result = null;
			Thread.ResultEvent += delegate (TDDrawUser.TDThread Sender, object Object)
			{
				Count++;
				Result = Object;
			};
			Thread.Run(Source);
			// StateRun is already true right after Run returns, before any result has arrived.
			Assert.True(Thread.StateRun);
			Stopwatch Watch = Stopwatch.StartNew();
			// Application.DoEvents pumps this thread's messages while waiting, so a result passed
			// back through the message queue can arrive; after 10 s the wait gives up and the
			// Count check fails.
			while (Count == 0 && Watch.ElapsedMilliseconds < 10000)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(5);
			}
			Assert.Equal(1, Count);
			Assert.False(Thread.StateRun);
			// The work replaced ThreadObject with the PNG bytes of the image.
			byte[] Png = (byte[])Result;
			Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, new byte[] { Png[0], Png[1], Png[2], Png[3] });
			Thread.CloseWait();
		}
	}
}
