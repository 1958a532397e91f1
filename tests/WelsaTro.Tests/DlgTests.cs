/*
 * Runs each dialog through the project or panel job that opens it, invoking private handlers such
 * as MouseUpProjectOpenWork by name. The dialog is answered through its static ModalHandler, so no
 * window waits for a user. Each test writes its own files into a temporary folder: a 3 x 2 PNG, a
 * WAV, an AVI header, a GIF or junk text. When a later step such as saving or playing needs
 * PaintItem, the file is first opened through the open job. A handler set in a test stays in place
 * until Dispose clears it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using TDDraw;
using TDDrawUser;
using WelsaTro;
using Xunit;

namespace WelsaTro.Tests
{
	/// <summary>
	/// The dialogs, each through the job that opens it. The user's answer is supplied through the
	/// dialog's static ModalHandler (set for one call, reset after).
	/// </summary>
	[Collection("Dialogs")]
	public class DlgTests : IDisposable
	{
		/// <summary>
		/// Unique per test instance, so files from one test never meet another's.
		/// </summary>
		private readonly string MyFolder;

		public DlgTests()
		{
			this.MyFolder = Path.Combine(Path.GetTempPath(), "dlg-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(this.MyFolder);
		}

		public void Dispose()
		{
			// Clearing every handler keeps an answer written for one test from answering a dialog
			// opened in the next test.
			TDColorWindow.ModalHandler = null;
			TDFontWindow.ModalHandler = null;
			TDFontTextWindow.ModalHandler = null;
			TDFileThumbnailWindow.ModalHandler = null;
			TDThumbnailSaveWindow.ModalHandler = null;
			TDHelpReaderWindow.ModalHandler = null;
			TDMediaPlayerWindow.ModalHandler = null;
			TDMessageLineWindow.ModalHandler = null;
			// IOException is ignored so that a file still held open does not fail the test.
			try { Directory.Delete(this.MyFolder, true); } catch (IOException) { }
		}

		private static object Call(object Target, string Method, params object[] Args)
		{
			return TestWindow.Call(Target, Method, Args);
		}

		/// <summary>A window with a 3 x 2 picture open, and its text panel.</summary>
		private WelsaTroTextPanel NewTextPanel(out WelsaTroControl Picture)
		{
			TestWindow Window = new TestWindow();
			Assert.True(Window.Load(this.WritePicture()));
			Picture = Window.Picture;
			return Window.Get<WelsaTroTextPanel>("MyTextPanel");
		}

		private string WritePicture()
		{
			// Every call writes the same work.png, replacing the earlier one.
			string FilePath = Path.Combine(this.MyFolder, "work.png");
			using (Bitmap Bitmap = new Bitmap(3, 2, PixelFormat.Format32bppArgb))
			{
				Bitmap.SetPixel(1, 1, Color.Red);
				Bitmap.Save(FilePath, ImageFormat.Png);
			}
			return FilePath;
		}

		/// <summary>Opens the 3 x 2 PNG as the work file through the project's open job.</summary>
		private WelsaTroControl OpenWorkPicture()
		{
			string FilePath = this.WritePicture();
			WelsaTroControl Picture = new TestWindow().Picture;
			// The handler fills in the file dialog as a user would and confirms it; it is not
			// reset after this call.
			TDFileThumbnailWindow.ModalHandler = Dialog =>
			{
				Dialog.FileName = FilePath;
				return DialogResult.OK;
			};
			Call(Picture, "MouseUpProjectOpenWork");
			return Picture;
		}

		[Fact]
		public void ColorChosenInTheColorWindowBecomesTheTextColor()
		{
			WelsaTroControl Picture;
			WelsaTroTextPanel Panel = this.NewTextPanel(out Picture);
			uint Before = Picture.TextColor;
			// Cancel must leave TextColor unchanged even though the window's Color was changed
			// before the answer.
			TDColorWindow.ModalHandler = Window => { Window.Color = 0x80112233; return DialogResult.Cancel; };
			Call(Panel, "ButtonColorChoose");
			Assert.Equal(Before, Picture.TextColor);

			TDColorWindow.ModalHandler = Window => { Window.Color = 0x80112233; return DialogResult.OK; };
			Call(Panel, "ButtonColorChoose");
			// The alpha byte 0x80 is kept along with the colour.
			Assert.Equal(0x80112233u, Picture.TextColor);
		}

		[Fact]
		public void FontAndTextWindowsHandBackFontAndLines()
		{
			WelsaTroControl Picture;
			WelsaTroTextPanel Panel = this.NewTextPanel(out Picture);
			string Name = FontFamily.GenericSansSerif.Name;
			TDFontWindow.ModalHandler = Window =>
			{
				// Size 31 is in pixels; name, size and style are each checked on Picture.TextFont.
				Window.TextFont = new TDDrawFont(Name, 31f, FontStyle.Bold, GraphicsUnit.Pixel);
				return DialogResult.OK;
			};
			Call(Panel, "ButtonFontChoose");
			Assert.Equal(Name, Picture.TextFont.Name);
			Assert.Equal(31f, Picture.TextFont.Size);
			Assert.Equal(FontStyle.Bold, Picture.TextFont.Style);

			TDFontTextWindow.ModalHandler = Window =>
			{
				Window.Lines = new string[] { "one", "two", "" };
				return DialogResult.OK;
			};
			// The explicit array passes one null argument; a bare null would make the params array
			// itself null.
			Call(Panel, "ButtonTextMulti", new object[] { null });
			// The empty last line is dropped, leaving two lines.
			Assert.Equal(new string[] { "one", "two" }, Picture.TextArray);
		}

		[Fact]
		public void OpenedPictureIsSavedInTheChosenFormat()
		{
			WelsaTroControl Picture = this.OpenWorkPicture();
			Assert.NotNull(Picture.PaintItem);
			Assert.Equal(new Size(3, 2), Picture.PaintItem.Image.Size);

			string Saved = Path.Combine(this.MyFolder, "saved");
			TDThumbnailSaveWindow.ModalHandler = Window =>
			{
				Window.FilePath = Saved;
				Window.FormatIndex = 0;
				return DialogResult.OK;
			};
			Call(Picture, "MouseUpProjectSaveFile");
			// The format's extension is added; format 0 is the bitmap.
			byte[] Bytes = File.ReadAllBytes(Saved + ".bmp");
			// A BMP file starts with the signature "BM".
			Assert.Equal((byte)'B', Bytes[0]);
			Assert.Equal((byte)'M', Bytes[1]);

			// Format 6 is the icon, written through TDDrawIcon.
			TDThumbnailSaveWindow.ModalHandler = Window =>
			{
				Window.FilePath = Saved;
				Window.FormatIndex = 6;
				return DialogResult.OK;
			};
			Call(Picture, "MouseUpProjectSaveFile");
			using (Icon Icon = new Icon(Saved + ".ico"))
			{
				// The icon keeps the picture's 3 x 2 size.
				Assert.Equal(new Size(3, 2), Icon.Size);
			}
		}

		[Fact]
		public void UnreadableFileIsReportedAsAnError()
		{
			string FilePath = Path.Combine(this.MyFolder, "junk.xyz");
			File.WriteAllText(FilePath, "not a picture");
			WelsaTroControl Picture = new TestWindow().Picture;
			TDFileThumbnailWindow.ModalHandler = Dialog => { Dialog.FileName = FilePath; return DialogResult.OK; };
			List<string> Shown = new List<string>();
			TDMessageLineWindow.ModalHandler = (Text, Caption, Buttons, Icon) =>
			{
				// The handler fails the test if the message is shown with any icon but Error.
				Assert.Equal(MessageBoxIcon.Error, Icon);
				Shown.Add(Text);
				return DialogResult.OK;
			};
			Call(Picture, "MouseUpProjectOpenWork");
			// Exactly one message is shown, text 89 of the picture control's table, and no item is
			// kept.
			Assert.Equal(new string[] { WelsaTroLanguage.PicturePaintControlText[89] }, Shown.ToArray());
			Assert.Null(Picture.PaintItem);
		}

		[Fact]
		public void HelpButtonShowsOnlyItsSection()
		{
			WelsaTroControl Picture;
			WelsaTroTextPanel Panel = this.NewTextPanel(out Picture);
			TDGroupControl FontGroup = null;
			foreach (Control Child in Panel.Controls)
			{
				TDGroupControl Group = Child as TDGroupControl;
				// Index 2 picks the group whose help text is expected to start with "Font".
				if (Group != null && Group.Index == 2) { FontGroup = Group; }
			}
			Assert.NotNull(FontGroup);
			string Text = null;
			// Shown => true takes the first TextBox found in the help window, read while the
			// dialog is still open.
			TDHelpReaderWindow.ModalHandler = Window => { Text = TestWindow.FindText<TextBox>(Window, Shown => true); return DialogResult.OK; };
			Call(Panel, "Group_ClickEvent", FontGroup);
			Assert.StartsWith("Font", Text);
			// The text must hold neither a "[" nor the word Animation, so only the one section is
			// shown.
			Assert.DoesNotContain("[", Text);
			Assert.DoesNotContain("Animation", Text);
		}

		[Fact]
		public void PlayingASoundItemOpensThePlayerWithItsDuration()
		{
			// One second of 8 kHz mono 8-bit silence.
			string FilePath = Path.Combine(this.MyFolder, "sound.wav");
			using (BinaryWriter Writer = new BinaryWriter(File.Create(FilePath)))
			{
				// Layout: a 12-byte RIFF header, a 16-byte fmt chunk with a byte rate of 8000 at
				// offset 28, then the data chunk header at 36 and 8000 data bytes, 8044 bytes in
				// all.
				Writer.Write("RIFF".ToCharArray()); Writer.Write(36 + 8000); Writer.Write("WAVEfmt ".ToCharArray());
				Writer.Write(16); Writer.Write((short)1); Writer.Write((short)1); Writer.Write(8000); Writer.Write(8000);
				Writer.Write((short)1); Writer.Write((short)8); Writer.Write("data".ToCharArray()); Writer.Write(8000);
				Writer.Write(new byte[8000]);
			}
			WelsaTroControl Picture = new TestWindow().Picture;
			TDFileThumbnailWindow.ModalHandler = Dialog => { Dialog.FileName = FilePath; return DialogResult.OK; };
			Call(Picture, "MouseUpProjectOpenWork");
			Assert.NotNull(Picture.PaintItem);

			bool Opened = false;
			string Time = null;
			string Player = null;
			TDMediaPlayerWindow.ModalHandler = Window =>
			{
				Player = Window.Text;
				Opened = Window.HasSource;
				Time = TestWindow.FindText<Label>(Window, Shown => Shown.Contains(" / "));
				return DialogResult.OK;
			};
			// The sound player takes the length from the data chunk: 8000 bytes / 8000 bytes per
			// second = 10,000,000 ticks of 100 ns, shown as 00:01.0.
			Call(Picture, "MouseUpProjectPlay");
			Assert.Equal(TDPlayerType.Sound.ToString(), Player);
			Assert.True(Opened);
			// Position and length of the one-second sound.
			Assert.Equal("00:00.0 / 00:01.0", Time);
		}

		[Fact]
		public void AnAviFileOpensAsAVideoAndPlays()
		{
			// The header of a 160 x 120 AVI of 20 frames of 100 ms: RIFF 'AVI ', list 'hdrl', 'avih'.
			string FilePath = Path.Combine(this.MyFolder, "clip.avi");
			using (BinaryWriter Writer = new BinaryWriter(File.Create(FilePath)))
			{
				Writer.Write("RIFF".ToCharArray()); Writer.Write(4 + 12 + 64); Writer.Write("AVI LIST".ToCharArray()); Writer.Write(4 + 64);
				// LIST sits at 12 with size 68 and type hdrl at 20, so the reader steps 12 bytes
				// to avih at 24. Its fields start at 32: 100000 µs per frame, a frame count of 20
				// at 48, width 160 at 64 and height 120 at 68.
				Writer.Write("hdrlavih".ToCharArray()); Writer.Write(56);
				Writer.Write(100000); Writer.Write(0); Writer.Write(0); Writer.Write(0); Writer.Write(20); Writer.Write(0); Writer.Write(1); Writer.Write(0);
				Writer.Write(160); Writer.Write(120); Writer.Write(new byte[16]);
			}
			WelsaTroControl Picture = new TestWindow().Picture;
			TDFileThumbnailWindow.ModalHandler = Dialog => { Dialog.FileName = FilePath; return DialogResult.OK; };
			// A file no opener takes is reported in a message.
			TDMessageLineWindow.ModalHandler = (Text, Caption, Buttons, Icon) => DialogResult.OK;
			Call(Picture, "MouseUpProjectOpenWork");
			// The item is classed as video and takes its size from the header's width and height.
			Assert.Equal(WelsaTroItem.File_Video, Picture.PaintItem.FileType);
			Assert.Equal(new Size(160, 120), Picture.PaintItem.ImageSize);

			string Player = null;
			string Time = null;
			TDMediaPlayerWindow.ModalHandler = Window =>
			{
				Player = Window.Text;
				Time = TestWindow.FindText<Label>(Window, Shown => Shown.Contains(" / "));
				return DialogResult.OK;
			};
			Call(Picture, "MouseUpProjectPlay");
			Assert.Equal(TDPlayerType.Movie.ToString(), Player);
			// 100000 µs x 20 frames x 10 = 20,000,000 ticks, 2 s.
			Assert.Equal("00:00.0 / 00:02.0", Time);
		}

		[Fact]
		public void PlayingAnAnimationItemRunsItsFrames()
		{
			// 12 frames of tick 4 run 12 x 4 x 15 ms = 0.72 s.
			WelsaTroControl Picture = new TestWindow().Picture;
			Picture.ProjectNewAnimationFrames = 12;
			Call(Picture, "MouseUpProjectNewAnimation");
			string Time = null;
			TDMediaPlayerWindow.ModalHandler = Window =>
			{
				Time = TestWindow.FindText<Label>(Window, Shown => Shown.Contains(" / "));
				return DialogResult.OK;
			};
			Call(Picture, "MouseUpProjectPlay");
			// The 720 ms run shows as 00:00.7.
			Assert.Equal("00:00.0 / 00:00.7", Time);
		}

		[Fact]
		public void PlayingAGifItemRunsEachOfItsFrames()
		{
			// 8 x 8, a red, a green and a blue frame of 200 ms each.
			string FilePath = Path.Combine(this.MyFolder, "frames.gif");
			File.WriteAllBytes(FilePath, Convert.FromBase64String("R0lGODlhCAAIAPAAAP8AAAAAACH5BAAUAAAAIf8LTkVUU0NBUEUyLjADAQAAACwAAAAACAAIAAACB4SPqcvtXQAAIfkEABQAAAAsAAAAAAgACACAAP8AAAAAAgeEj6nL7V0AACH5BAAUAAAALAAAAAAIAAgAgAAA/wAAAAIHhI+py+1dAAA7"));
			TestWindow Window = new TestWindow();
			Assert.True(Window.Load(FilePath));
			string Time = null;
			List<Color> Seen = new List<Color>();
			TDMediaPlayerWindow.ModalHandler = Player =>
			{
				Time = TestWindow.FindText<Label>(Player, Shown => Shown.Contains(" / "));
				// Single fails unless the player holds exactly one PictureBox, the one whose image
				// is sampled.
				PictureBox Box = System.Linq.Enumerable.Single(System.Linq.Enumerable.OfType<PictureBox>(Player.Controls));
				Player.Play();
				// Sampling every 10 ms for 550 ms stays inside the 600 ms run, so sampling ends
				// during the third frame; each change of the pixel at (4, 4) is recorded once.
				for (System.Diagnostics.Stopwatch Clock = System.Diagnostics.Stopwatch.StartNew(); Clock.ElapsedMilliseconds < 550; System.Threading.Thread.Sleep(10))
				{
					// UpdateTime is called directly at each step, so the frame in Box is brought
					// up to the current play time before it is read.
					Call(Player, "UpdateTime");
					Color Pixel = ((Bitmap)Box.Image).GetPixel(4, 4);
					if (Seen.Count == 0 || Seen[Seen.Count - 1] != Pixel) Seen.Add(Pixel);
				}
				return DialogResult.OK;
			};
			Call(Window.Picture, "MouseUpProjectPlay");
			Assert.Equal("00:00.0 / 00:00.6", Time);
			// The frames must appear in order, with none skipped or coming back.
			Assert.Equal(new Color[] { Color.FromArgb(255, 0, 0), Color.FromArgb(0, 255, 0), Color.FromArgb(0, 0, 255) }, Seen);
		}
	}
}
