/*
 * Checks TDDraw pixel work on small images whose expected pixels can be worked out by hand. The
 * cases are palette rows with a frame and a half-alpha block, a flood fill bounded by a line, a
 * PNG decoded and scaled down by WelsaTroImageThread, and a save and reload of the picture-paint
 * file. Pixels are read as ARGB uints from Image.Memory, row by row, at y * width + x.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using TDDraw;
using WelsaTro;
using Xunit;

namespace WelsaTro.Tests
{
	public class DrawTests
	{
		[Fact]
		public void PaletteGradientIsDrawnRowByRowIntoAnImage()
		{
			// A linear black-to-white palette of 5 colours, as the palette panel makes it.
			WelsaTroPaletteColorArray Palette = new WelsaTroPaletteColorArray(5, 0xFF000000, 0xFFFFFFFF);
			// The step is 255 / 4 = 63.75; 63.75, 127.5 and 191.25 become 0x40, 0x80 and 0xBF.
			Assert.Equal(new uint[] { 0xFF000000, 0xFF404040, 0xFF808080, 0xFFBFBFBF, 0xFFFFFFFF }, Palette.ColorArray);

			TDDrawImage Image = new TDDrawImage(8, 5, true);
			TDDrawSurface Surface = new TDDrawSurface(Image);
			for (int y = 0; y < Palette.ColorArray.Length; y++)
			{
				Surface.DrawLineX(0, y, 8, Palette.ColorArray[y]);
			}
			// A red frame, then the alpha of the inner 2x1 block set to half.
			Surface.DrawRectangle(0, 0, 8, 5, 0xFFFF0000);
			// Only the alpha of (3, 2) and (4, 2) changes; their RGB stays from the palette row.
			Surface.FillAlphaRectangle(3, 2, 2, 1, 0x80);

			Assert.Equal(0xFFFF0000u, Surface.GetPixelColor(0, 2));
			Assert.Equal(0xFFFF0000u, Surface.GetPixelColor(7, 4));
			Assert.Equal(0xFF404040u, Surface.GetPixelColor(1, 1));
			// Index 2 * 8 + 3 is (3, 2): row 2's grey 0x808080 with alpha 0x80, while its left
			// neighbour (2, 2) keeps full alpha.
			Assert.Equal(0x80808080u, Image.Memory[2 * 8 + 3]);
			Assert.Equal(0xFF808080u, Image.Memory[2 * 8 + 2]);
			Assert.Equal(0xFFBFBFBFu, Image.Memory[3 * 8 + 6]);
			Assert.Equal(TDDrawMode.Alpha, Image.GetDrawMode());
		}

		[Fact]
		public void FloodFillMaskColoursOnlyTheConnectedArea()
		{
			// White image split by a black vertical line at x = 3.
			TDDrawImage Image = new TDDrawImage(6, 4, 0xFFFFFFFF);
			TDDrawSurface Surface = new TDDrawSurface(Image);
			Surface.DrawLine(3, 0, 3, 3, 0xFF000000);

			// The mask has a one-pixel border on each side, 8 x 6 = 48 cells, which is why mask
			// positions below are the image position plus 1.
			TDDrawMemory Mask = new TDDrawMemory((6 + 2) * (4 + 2), false);
			Assert.True(Surface.FillColorMaskBegin(Mask, 1, 1, 0xFF00FF00));
			long Count = 0;
			Rectangle Rect = Surface.FillMask(Mask, 1, 1, ref Count);
			Assert.Equal(new Rectangle(0, 0, 3, 4), Rect);
			// The area left of the line is 3 columns by 4 rows, 12 pixels, and the rectangle is
			// its bounds.
			Assert.Equal(12, Count);

			Surface.FillColorMaskEnd(Rect.X, Rect.Y, Rect.Width, Rect.Height, Mask, 6 + 2, 4 + 2, Rect.X + 1, Rect.Y + 1, 0xFF00FF00);
			Assert.Equal(0xFF00FF00u, Image.Memory[3 * 6 + 2]);
			// In row 3, x = 2 is filled, the line at x = 3 is kept and x = 4 on the far side is
			// untouched.
			Assert.Equal(0xFF000000u, Image.Memory[3 * 6 + 3]);
			Assert.Equal(0xFFFFFFFFu, Image.Memory[3 * 6 + 4]);
			// The seed has the fill colour now, so a second fill does not start.
			Assert.False(Surface.FillColorMaskBegin(Mask, 1, 1, 0xFF00FF00));
		}

		[Fact]
		public void ImageThreadScalesDecodedPngBytes()
		{
			// 20x20: left half red, right half blue, sent as PNG bytes.
			TDDrawImage Source = new TDDrawImage(20, 20, 0xFF0000FF);
			new TDDrawSurface(Source).FillRectangle(0, 0, 10, 20, 0xFFFF0000);
			byte[] Png = Source.ToArrayImage(ImageFormat.Png);

			WelsaTroImageThread Thread = new WelsaTroImageThread();
			WelsaTroImage Result = null;
			ManualResetEvent Done = new ManualResetEvent(false);
			Thread.ResultEvent += (Sender, Object) => { Result = (WelsaTroImage)Object; Done.Set(); };
			Assert.True(Thread.AddItem(false, Png, new Size(10, 10)));
			Assert.True(Thread.RunNext());
			// Done is set from the result handler, and the wait allows 10 s.
			Assert.True(Done.WaitOne(10000));
			Thread.Close();

			Assert.False(Result.Remove);
			Assert.Equal(new Size(10, 10), Result.Image.Size);
			Assert.Equal(TDDrawMode.Normal, Result.Mode);
			// Each 10-column half becomes 5 columns; columns 1 and 8 sit away from the boundary
			// between columns 4 and 5, where scaling may mix the colours.
			Assert.Equal(0xFFFF0000u, Result.Image.Memory[5 * 10 + 1]);
			Assert.Equal(0xFF0000FFu, Result.Image.Memory[5 * 10 + 8]);
		}

		[Fact]
		public void PicturePaintFileIsReadBackEqual()
		{
			TDDrawImage Image = new TDDrawImage(7, 3, 0x00000000);
			TDDrawSurface Surface = new TDDrawSurface(Image);
			Surface.FillRectangle(1, 0, 3, 2, 0x80FF8000);
			Surface.DrawPixel(6, 2, 0xFF123456);
			byte[] Thumbnail = Image.ToArrayImage(ImageFormat.Png);

			string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".tdp");
			try
			{
				Assert.True(Image.SaveToPicturePaint(Path, Thumbnail));
				// The file length can be worked out before writing, from the thumbnail's byte
				// count.
				Assert.Equal(Image.GetPicturePaintSize(Thumbnail.Length), new FileInfo(Path).Length);

				byte[] Bytes = null;
				TDDrawImageFormat Format = TDDrawImageFormat.None;
				TDDrawImage Loaded = TDDrawImage.FromFile(Path, ref Bytes, ref Format);
				Assert.Equal(TDDrawImageFormat.Pcp, Format);
				Assert.True(Image.EqualImage(Loaded));
				// FromFile hands back the file's bytes in Bytes, and decoding them again gives the
				// same image.
				Assert.True(Image.EqualImage(TDDrawImage.FromByteArray(Bytes, ref Format)));
				Assert.Equal(".tdp", TDDrawImage.GetFormatExtention(Format));
			}
			finally
			{
				File.Delete(Path);
			}
		}
	}
}
