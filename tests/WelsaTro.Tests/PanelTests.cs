/*
 * Drives the editor's panels through a TestWindow and checks that a value typed into a field
 * reaches the picture control, that zero or out-of-range text is refused with the old value kept,
 * and that the setting and text panels draw and lay out correctly. Each test builds its own
 * window, so none depends on another.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using TDDraw;
using TDDrawUser;
using WelsaTro;
using Xunit;

namespace WelsaTro.Tests
{
	public class PanelTests
	{
		private static WelsaTroPanel NewPaintPanel(out WelsaTroControl Picture)
		{
			TestWindow Window = new TestWindow();
			Picture = Window.Picture;
			return Window.Get<WelsaTroPanel>("MyPaintPanel");
		}

		[Fact]
		public void TypingTheSizeValueSetsThePictureLineSize()
		{
			WelsaTroControl Picture;
			WelsaTroPanel Panel = NewPaintPanel(out Picture);
			TDValueControl Size = TestWindow.FindAll<TDValueControl>(Panel).Find(Value => Value.Index == 0);
			TextBox Box = TestWindow.FindAll<TextBox>(Size)[0];
			Box.Text = "17";
			// The user presses Enter in the field.
			typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(Box, new object[] { new KeyEventArgs(Keys.Enter) });
			// Enter commits the text, so both the field and the picture's PaintLineSize now hold
			// 17.
			Assert.Equal(17, Size.Value);
			Assert.Equal(17, Picture.PaintLineSize);
		}

		[Fact]
		public void SettingPanelShowsTheFiguresOfTheOpenedPicture()
		{
			string FilePath = Path.Combine(Path.GetTempPath(), "figures-" + Guid.NewGuid().ToString("N") + ".png");
			File.WriteAllBytes(FilePath, new TDDrawImage(64, 48, 0xFF0080FF).ToArrayImage(System.Drawing.Imaging.ImageFormat.Png));
			TestWindow Window = new TestWindow();
			// The window is shown so that its controls exist on screen and can be captured.
			Window.Window.WindowUser.Show();
			try
			{
				Assert.True(Window.Load(FilePath));
				TestWindow.Call(Window.Window, "ToolSetting", true);
				// Every figure, colour and value of the panel shows what Show() set, as a fresh draw does.
				foreach (TDDrawControl Control in TestWindow.FindAll<TDDrawControl>(Window.Get<WelsaTroSettingPanel>("MySettingPanel")))
				{
					// The capture taken before UpdatePaint is compared pixel by pixel with the one
					// taken after it.
					using (Bitmap Before = TestWindow.Shown(Control))
					{
						Control.UpdatePaint();
						using (Bitmap After = TestWindow.Shown(Control))
						{
							for (int Y = 0; Y < After.Height; Y++)
								for (int X = 0; X < After.Width; X++)
									Assert.True(Before.GetPixel(X, Y) == After.GetPixel(X, Y), Control.GetType().Name + " " + Control.Text + " shows an old state");
						}
					}
				}
			}
			finally
			{
				Window.Window.WindowUser.Dispose();
				File.Delete(FilePath);
			}
		}

		[Fact]
		public void AnimationTickOfZeroIsRefused()
		{
			TestWindow Window = new TestWindow();
			Window.Picture.ProjectNewImageSize = new System.Drawing.Size(40, 30);
			TestWindow.Call(Window.Picture, "MouseUpProjectNewAnimation");
			TestWindow.Call(Window.Window, "ToolAnimation", true);
			TDValueControl Tick = TestWindow.FindAll<TDValueControl>(Window.Get<WelsaTroAnimationPanel>("MyAnimationPanel")).Find(Value => Value.Index == 1);
			int Before = Window.Picture.AnimationMain.Tick;
			TestWindow.FindAll<TextBox>(Tick)[0].Text = "0";
			// Commit reports false for a tick of 0, and neither the field nor the animation's Tick
			// moves off the old value.
			Assert.False(Tick.Commit());
			Assert.Equal(Before, Tick.Value);
			Assert.Equal(Before, Window.Picture.AnimationMain.Tick);
		}

		[Fact]
		public void TextPanelIsWideEnoughForEveryLine()
		{
			WelsaTroTextPanel Panel = new TestWindow().Get<WelsaTroTextPanel>("MyTextPanel");
			foreach (TDPanelLineControl Line in TestWindow.FindAll<TDPanelLineControl>(Panel))
			{
				foreach (Control Item in Line.Controls)
				{
					// An item's right edge is relative to its line, so the line's Left is added
					// before comparing it with the panel's minimum width.
					Assert.True(Line.Left + Item.Right <= Panel.MinimumSize.Width, Item.GetType().Name + " ends at " + (Line.Left + Item.Right) + " of " + Panel.MinimumSize.Width);
				}
			}
		}

		[Fact]
		public void OutOfRangeTextIsRefused()
		{
			WelsaTroControl Picture;
			WelsaTroPanel Panel = NewPaintPanel(out Picture);
			TDValueControl Alpha = TestWindow.FindAll<TDValueControl>(Panel).Find(Value => Value.Index == 5);
			TextBox Box = TestWindow.FindAll<TextBox>(Alpha)[0];
			Box.Text = "300";
			// 300 is refused: Commit returns false, the field keeps 255 and the text stays black.
			Assert.False(Alpha.Commit());
			Assert.Equal(255, Alpha.Value);
			Assert.Equal(Color.Black, Box.ForeColor);
		}
	}
}
