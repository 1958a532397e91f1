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
	/// <summary>The editor's jobs in the main window, as the tool bar and the picture start them.</summary>
	public class JobTests : IDisposable
	{
		private readonly string MyFolder = Path.Combine(Path.GetTempPath(), "job-" + Guid.NewGuid().ToString("N"));

		public JobTests()
		{
			Directory.CreateDirectory(this.MyFolder);
		}

		public void Dispose()
		{
			TDThumbnailSaveWindow.ModalHandler = null;
			TDColorWindow.ModalHandler = null;
			TDFileThumbnailWindow.ModalHandler = null;
			TDFontTextWindow.ModalHandler = null;
			TDMessageLineWindow.ModalHandler = null;
			Directory.Delete(this.MyFolder, true);
		}

		private static void Mouse(Control Control, string Name, MouseButtons Button, int X, int Y)
		{
			TestWindow.Mouse(Control, Name, Button, X, Y);
		}

		private static void Drag(Control Control, int X1, int Y1, int X2, int Y2)
		{
			Mouse(Control, "OnMouseMove", MouseButtons.None, X1, Y1);
			Mouse(Control, "OnMouseDown", MouseButtons.Left, X1, Y1);
			Mouse(Control, "OnMouseMove", MouseButtons.Left, (X1 + X2) / 2, (Y1 + Y2) / 2);
			Mouse(Control, "OnMouseMove", MouseButtons.Left, X2, Y2);
			Mouse(Control, "OnMouseUp", MouseButtons.Left, X2, Y2);
		}

		/// <summary>Drags the picture's field with the given ID (of the named field array) from its middle by DX, DY; 0, 0 clicks it.</summary>
		private static void DragField(WelsaTroControl Picture, string Array, int ID, int DX, int DY)
		{
			TDField[] Fields = (TDField[])typeof(WelsaTroControl).GetField(Array, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Picture);
			TDField Field = System.Array.Find(Fields, Item => Item.ID == ID);
			Assert.True(Field.Visible, Array + " shows no field " + ID);
			int X = Field.PosX + Field.Width / 2;
			int Y = Field.PosY + Field.Height / 2;
			Drag(Picture, X, Y, X + DX, Y + DY);
		}

		/// <summary>Clicks the panel's button with the given index.</summary>
		private static void Click(Control Panel, int Index)
		{
			TestWindow.FindAll<TDButtonControl>(Panel).Find(Button => Button.Index == Index).PerformClick();
		}

		[Fact]
		public void NewImageIsPaintedSavedOpenedAgainAndUndone()
		{
			TestWindow Window = new TestWindow();
			WelsaTroControl Picture = Window.Picture;
			Picture.ProjectNewImageSize = new Size(40, 30);
			Picture.ProjectNewImageColor = 0xFFFFFFFF;
			TestWindow.Call(Picture, "MouseUpProjectNewImage");
			Assert.NotNull(Picture.PaintItem);
			TDDrawImage Image = Picture.PaintItem.Image;
			Assert.Equal(new Size(40, 30), Image.Size);

			TestWindow.Call(Window.Window, "ToolPaint", true);
			Assert.Equal(WelsaTroControl.Display_Paint, Picture.DisplayIndex);
			Picture.Bounds = new Rectangle(0, 0, 400, 300);
			// The rectangle tool draws a preview on the picture, centred in the control; the
			// Insert button puts it into the image.
			Assert.Equal(2, Picture.PaintToolIndex);
			Drag(Picture, 190, 140, 210, 160);
			DragField(Picture, "MyPaintFieldArray", 35, 0, 0);
			uint Painted = Picture.PaintColor;
			Assert.Equal(400, Count(Image, Painted));

			TestWindow.Call(Window.Window, "ToolRestoreBackward");
			Assert.Equal(0, Count(Image, Painted));
			TestWindow.Call(Window.Window, "ToolRestoreForward");
			Assert.Equal(400, Count(Image, Painted));

			// Saved as a .tdp picture (format 5) and opened again.
			string FilePath = Path.Combine(this.MyFolder, "picture.tdp");
			TDThumbnailSaveWindow.ModalHandler = Save =>
			{
				Save.FilePath = FilePath;
				Save.FormatIndex = 5;
				return DialogResult.OK;
			};
			TestWindow.Call(Picture, "MouseUpProjectSaveFile");
			TestWindow Opened = new TestWindow();
			Assert.True(Opened.Load(FilePath));
			Assert.True(Opened.Picture.PaintItem.Image.EqualImage(Image));

			// Saved in its own format, PNG (format 3), which has no stored bytes to copy after the
			// painting, and opened again.
			FilePath = Path.Combine(this.MyFolder, "picture.png");
			TDMessageLineWindow.ModalHandler = (Text, Caption, Buttons, Icon) => DialogResult.OK;
			TDThumbnailSaveWindow.ModalHandler = Save =>
			{
				Save.FilePath = FilePath;
				Save.FormatIndex = 3;
				return DialogResult.OK;
			};
			TestWindow.Call(Picture, "MouseUpProjectSaveFile");
			Opened = new TestWindow();
			Assert.True(Opened.Load(FilePath));
			Assert.True(Opened.Picture.PaintItem.Image.EqualImage(Image));
		}

		[Fact]
		public void NewAnimationOpensInTheAnimationPanel()
		{
			TestWindow Window = new TestWindow();
			WelsaTroControl Picture = Window.Picture;
			Picture.ProjectNewImageSize = new Size(200, 150);
			Picture.ProjectNewAnimationFrames = 12;
			Picture.ProjectNewImageColor = 0xFF0080FF;
			TestWindow.Call(Picture, "MouseUpProjectNewAnimation");
			Picture.Bounds = new Rectangle(0, 0, 400, 300);
			// The new animation shows in its colour, as it is, at zoom 1.
			Assert.True(Shows(Picture, Color.FromArgb(0, 128, 255)) > 0);
			WelsaTroItem Item = Picture.PaintItem;
			Assert.Equal(WelsaTroItem.File_Animation, Item.FileType);
			Assert.Equal(12, Item.AnimationItem.Frames);
			TestWindow.Call(Window.Window, "ToolAnimation", true);
			Assert.Equal(WelsaTroControl.Display_Animation, Picture.DisplayIndex);
			Assert.True(Shows(Picture, Color.FromArgb(0, 128, 255)) > 200 * 150 / 2);
			// The animation's memory reads back as the same animation.
			TDAnimationMain Loaded = TDAnimationMain.FromFileMemory(Item.Memory);
			Assert.Equal(12, Loaded.Frames);

			// A picture placed on the animation, as a paste and the animation panel do, then saved
			// as a .tda animation and opened again.
			TDAnimationMain Animation = Item.AnimationItem;
			Animation.AddImageGroup(Animation.AddImage("Picture", new TDDrawImage(8, 6, 0xFF0000FF), 8, 1));
			string FilePath = Path.Combine(this.MyFolder, "animation.tda");
			TDThumbnailSaveWindow.ModalHandler = Save =>
			{
				Save.FilePath = FilePath;
				return DialogResult.OK;
			};
			TestWindow.Call(Picture, "MouseUpProjectSaveFile");
			TestWindow Opened = new TestWindow();
			Assert.True(Opened.Load(FilePath));
			Assert.Equal(12, Opened.Picture.PaintItem.AnimationItem.Frames);
			Assert.Single(Opened.Picture.PaintItem.AnimationItem.ImageGroupList);
		}

		[Fact]
		public void DialogHandsTheEditedPictureBackOnApply()
		{
			// Another program hands a picture to WelsaTroWindow.ShowDialog, which installs it.
			WelsaTroArgs Args = new WelsaTroArgs();
			Args.InstallImage(new TDDrawImage(40, 30, 0xFFFFFFFF).ToArrayImage(System.Drawing.Imaging.ImageFormat.Png));
			WelsaTroWindow Dialog = new WelsaTroWindow(true);
			TestWindow.Call(Dialog, "Install", Args);
			WelsaTroControl Picture = (WelsaTroControl)typeof(WelsaTroWindow).GetField("MyPicture", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Dialog);
			TestWindow.Call(Dialog, "ToolPaint", true);
			Picture.Bounds = new Rectangle(0, 0, 400, 300);
			Drag(Picture, 190, 140, 210, 160);
			DragField(Picture, "MyPaintFieldArray", 35, 0, 0);

			TestWindow.Call(Dialog, "ToolApply");
			Assert.Equal(DialogResult.OK, Dialog.WindowUser.DialogResult);
			Assert.Equal(WelsaTroItem.File_Image, Args.FileType);
			Assert.Equal(400, Count(Args.Image, Picture.PaintColor));
			TDDrawImageFormat Format = TDDrawImageFormat.None;
			Assert.True(TDDrawImage.FromByteArray(Args.ImageByteArray, ref Format).EqualImage(Args.Image));
		}

		[Fact]
		public void SettingPanelRotatesMirrorsAndResizesThePicture()
		{
			TestWindow Window = new TestWindow();
			Assert.True(Window.Load(this.WritePng("marked.png", Marked(4, 2))));
			TestWindow.Call(Window.Window, "ToolSetting", true);
			WelsaTroSettingPanel Panel = Window.Get<WelsaTroSettingPanel>("MySettingPanel");

			// Rotated right, the marked top-left corner goes to the top right; mirrored, back.
			Click(Panel, 9);
			Assert.Equal(new Size(2, 4), Window.Picture.PaintItem.Image.Size);
			Assert.Equal(0xFFFF0000, Window.Picture.PaintItem.Image.Memory[1]);
			Click(Panel, 10);
			Assert.Equal(0xFFFF0000, Window.Picture.PaintItem.Image.Memory[0]);

			// Aspect ratio kept and fitted fast: width 4 gives height 8, the mark grows to 2 x 2.
			Click(Panel, 2);
			Click(Panel, 0);
			Click(Panel, 1);
			TDValueControl Width = TestWindow.FindAll<TDValueControl>(Panel).Find(Value => Value.Index == 0);
			TestWindow.FindAll<TextBox>(Width)[0].Text = "4";
			Width.Commit();
			Click(Panel, 3);
			TDDrawImage Image = Window.Picture.PaintItem.Image;
			Assert.Equal(new Size(4, 8), Image.Size);
			Assert.Equal(0xFFFF0000, Image.Memory[Image.Width + 1]);
			Assert.Equal(0xFFFFFFFF, Image.Memory[2 * Image.Width + 2]);
		}

		[Fact]
		public void ZoomShowsThePictureLargerAndBack()
		{
			TestWindow Window = new TestWindow();
			Window.Picture.ProjectNewImageSize = new Size(8, 6);
			Window.Picture.ProjectNewImageColor = 0xFF25C971;
			TestWindow.Call(Window.Picture, "MouseUpProjectNewImage");
			TestWindow.Call(Window.Window, "ToolPaint", true);
			Window.Picture.Bounds = new Rectangle(0, 0, 400, 300);
			int Before = Shows(Window.Picture, Color.FromArgb(0x25, 0xC9, 0x71));
			Assert.InRange(Before, 1, 8 * 6);
			Window.ClickTool(6);
			Assert.True(Shows(Window.Picture, Color.FromArgb(0x25, 0xC9, 0x71)) > Before * 4);
			// Zoomed in, a window too short for the thumbnail still lays out the picture's colours.
			Window.Picture.PaintItem.ColorList.Add(0xFF000000);
			Window.Picture.Bounds = new Rectangle(0, 0, 400, 20);
			Window.Picture.Bounds = new Rectangle(0, 0, 400, 300);
			Window.ClickTool(6);
			Assert.Equal(Before, Shows(Window.Picture, Color.FromArgb(0x25, 0xC9, 0x71)));
		}

		[Fact]
		public void TextPanelInsertsTextInTheChosenColour()
		{
			const uint Blue = 0xFF2060C0;
			TestWindow Window = new TestWindow();
			Assert.True(Window.Load(this.WritePng("marked.png", Marked(200, 80))));
			WelsaTroControl Picture = Window.Picture;
			TestWindow.Call(Window.Window, "ToolText", true);
			Picture.Bounds = new Rectangle(0, 0, 400, 300);
			WelsaTroTextPanel Panel = Window.Get<WelsaTroTextPanel>("MyTextPanel");

			// The colour button opens the colour window, where the user picks blue; a line typed
			// into the text field and applied shows on the picture, and its Insert field puts it
			// into the image.
			TDColorWindow.ModalHandler = Dialog => { Dialog.Color = Blue; return DialogResult.OK; };
			Click(Panel, 6);
			TDValueControl Line = TestWindow.FindAll<TDValueControl>(Panel).Find(Value => Value.Index == 2);
			TestWindow.FindAll<TextBox>(Line)[0].Text = "WelsaTro";
			Line.Commit();
			Click(Panel, 2);
			Rectangle Text = (Rectangle)typeof(WelsaTroControl).GetField("MyPreviewImageRect", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Picture);
			Assert.Equal(0, Count(Picture.PaintItem.Image, Blue));
			DragField(Picture, "MyTextFieldArray", 10, 0, 0);
			TDDrawImage Image = Picture.PaintItem.Image;
			int Inside = 0;
			for (int Y = Text.Top; Y < Text.Bottom; Y++)
				for (int X = Text.Left; X < Text.Right; X++)
					Inside += Image.Memory[Y * Image.Width + X] == Blue ? 1 : 0;
			Assert.True(Inside > 20, Inside + " blue pixels where the text is");
			Assert.Equal(Inside, Count(Image, Blue));
		}

		[Fact]
		public void ImagePanelInsertsAPictureOfTheProjectAtAPlace()
		{
			TestWindow Window = new TestWindow();
			Assert.True(Window.Load(this.WritePng("work.png", Marked(40, 30))));
			WelsaTroControl Picture = Window.Picture;

			// Project panel: a new project (field 6 of the project view), the other picture opened
			// into it (field 9 of the file view), then the work picture shown again.
			WelsaTroProjectPanel Project = Window.Get<WelsaTroProjectPanel>("MyProjectPanel");
			Click(Project, 2);
			DragField(Picture, "MyProjectFieldArray", 6, 0, 0);
			Click(Project, 4);
			string Insert = this.WritePng("insert.png", new TDDrawImage(6, 4, 0xFF0000FF));
			TDFileThumbnailWindow.ModalHandler = Dialog => { Dialog.FileName = Insert; return DialogResult.OK; };
			DragField(Picture, "MyProjectFieldArray", 9, 0, 0);
			Click(Project, 1);

			// Image panel: the list holds the other picture. A row reads the screen's cursor, so its
			// press (select) and release (report) are replayed; then Insert.
			TestWindow.Call(Window.Window, "ToolImage", true);
			Picture.Bounds = new Rectangle(0, 0, 400, 300);
			WelsaTroImagePanel Panel = Window.Get<WelsaTroImagePanel>("MyImagePanel");
			TDColumnControl Column = TestWindow.FindAll<TDColumnControl>(Panel)[0];
			TDRowItem Row = Assert.Single(Column);
			Column.SelectRow(false, Row, TDVerticalAlignment.None);
			TestWindow.Call(Panel, "Column_SelectEvent", Column, false, MouseButtons.Left, 0, Row, 1, Row.ItemList[1]);
			Click(Panel, 3);

			// Dragged by its body (field 9) 10 right and 12 down, and applied (field 24).
			DragField(Picture, "MyFieldArray", 9, 10 * Picture.Zoom, 12 * Picture.Zoom);
			DragField(Picture, "MyImageFieldArray", 24, 0, 0);
			uint[] Expected = Marked(40, 30).Memory;
			for (int Y = 12; Y < 16; Y++)
				for (int X = 10; X < 16; X++)
					Expected[Y * 40 + X] = 0xFF0000FF;
			Assert.Equal(Expected, Picture.PaintItem.Image.Memory);
		}

		[Fact]
		public void TextWindowColourShowsOnThePanelsColourButton()
		{
			const uint Green = 0xFF00A000;
			TestWindow Window = new TestWindow();
			Assert.True(Window.Load(this.WritePng("marked.png", Marked(200, 80))));
			TestWindow.Call(Window.Window, "ToolText", true);
			WelsaTroTextPanel Panel = Window.Get<WelsaTroTextPanel>("MyTextPanel");

			// The text window's Color button picks green, two lines are typed, OK.
			TDColorWindow.ModalHandler = Dialog => { Dialog.Color = Green; return DialogResult.OK; };
			TDFontTextWindow.ModalHandler = Dialog =>
			{
				TestWindow.Call(TestWindow.FindAll<Button>(Dialog).Find(Button => Button.Text == "Color"), "OnClick", EventArgs.Empty);
				Dialog.Lines = new string[] { "Two", "lines" };
				return DialogResult.OK;
			};
			Click(Panel, 1);
			Assert.Equal(Green, Window.Picture.TextColor);
			Assert.Equal(Green, TestWindow.FindAll<TDButtonControl>(Panel).Find(Button => Button.Index == 6).ButtonColor);
		}

		/// <summary>A white picture with its top-left pixel red.</summary>
		private static TDDrawImage Marked(int Width, int Height)
		{
			TDDrawImage Image = new TDDrawImage(Width, Height, 0xFFFFFFFF);
			Image.Memory[0] = 0xFFFF0000;
			return Image;
		}

		private string WritePng(string Name, TDDrawImage Image)
		{
			string FilePath = Path.Combine(this.MyFolder, Name);
			File.WriteAllBytes(FilePath, Image.ToArrayImage(System.Drawing.Imaging.ImageFormat.Png));
			return FilePath;
		}

		/// <summary>The pixels the control shows in the given colour.</summary>
		private static int Shows(Control Control, Color Color)
		{
			int Count = 0;
			using (Bitmap Shown = TestWindow.Shown(Control))
			{
				for (int Y = 0; Y < Shown.Height; Y++)
					for (int X = 0; X < Shown.Width; X++)
						Count += Shown.GetPixel(X, Y).ToArgb() == Color.ToArgb() ? 1 : 0;
			}
			return Count;
		}

		private static int Count(TDDrawImage Image, uint Color)
		{
			int Count = 0;
			foreach (uint Pixel in Image.Memory)
			{
				if (Pixel == Color) Count++;
			}
			return Count;
		}
	}
}
