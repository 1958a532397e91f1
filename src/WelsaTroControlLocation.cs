/*
 * Recomputes the resize-dependent layout: the thumbnail rectangle, the paint color fields or the
 * multicolor bar image, the image list fields and the animation position bar. Color and image list
 * fields share one column algorithm: they stack down the right edge, add columns when they run out
 * of height, and set MyBorderRight to the width they take. When a thumbnail is shown, its top edge
 * becomes the lower limit for these columns.
 */
using System.Windows.Forms;
using System.Drawing;
using TDDrawUser;
using TDDraw;
using TDMedia;
using TDMediaPlayer;


namespace WelsaTro
{
	public partial class WelsaTroControl : TDDrawControl
	{
		/// <summary>
		/// Sizes the thumbnail as the view divided by the zoom; for example, an 800 by 600 view at
		/// zoom 4 gives 200 by 150. It sits in the bottom-right corner, kept out of the clipboard
		/// column and the top button row.
		/// </summary>
		private void ResizeThumbnail()
		{
			if (MyPaintItem == null || MyZoomSize == 1)
			{
				// Placing Y at MyHeight pushes the thumbnail below the visible area, and the
				// column layouts then use the full height.
				MyThumbnailRect.Y = MyHeight;
				return;
			}

			MyThumbnailRect.Width = MyWidth / MyZoomSize;
			MyThumbnailRect.Height = MyHeight / MyZoomSize;

			int PosX = MyWidth - MyThumbnailRect.Width - MyFieldPadding.Right;
			int PosY = MyHeight - MyThumbnailRect.Height - MyFieldPadding.Bottom;

			if (PosX < (MyClipboardButtonSize.Width + MyFieldPadding.Horizontal))
			{
				PosX = MyClipboardButtonSize.Width + MyFieldPadding.Horizontal;
			}
			if (PosY < (MyButtonSize.Height + MyFieldPadding.Vertical))
			{
				PosY = MyButtonSize.Height + MyFieldPadding.Vertical;
			}

			MyThumbnailRect.X = PosX;
			MyThumbnailRect.Y = PosY;
		}


		/// <summary>
		/// Lays out one square button per stored color or alpha, depending on MyUsePaintAlpha.
		/// </summary>
		private void ResizePaintColor()
		{
			if (MyUsePaintMultiColor || !MyShowPaintColor || MyPaintItem == null)
			{
				MyPaintColorFieldArray = null;
				return;
			}

			int Length = (MyUsePaintAlpha) ? MyPaintItem.AlphaList.Count : MyPaintItem.ColorList.Count;
			if (Length == 0)
			{
				return;
			}


			int PadH = MyFieldPadding.Horizontal, PadV = MyFieldPadding.Vertical;
			int BWidth = MyButtonSize.Width, BHeight = MyButtonSize.Height;
			// DrawWidth is the length all buttons would take in one line, using the height because
			// the buttons are square. For example, 10 buttons of height 30 with distance 5 and
			// padding 10 give 10 * 35 - 5 + 10 = 355.
			int DrawWidth = Length * (BHeight + MyFieldDistance) - MyFieldDistance + PadH, DrawHeight = MyHeight;
			int ViewDrawHeight = MyHeight;

			if (MyShowThumbnail)
			{
				DrawHeight = MyThumbnailRect.Y;
				ViewDrawHeight = DrawHeight;
			}

			// If DrawHeight ends up as zero, it is taken as one so the division below can run.
			DrawHeight -= BHeight + PadV;
			if (DrawHeight == 0)
			{
				DrawHeight = 1;
			}

			int LinePosX, LinePosY;
			// Column count estimate: with DrawWidth 355 and DrawHeight 200 it is 355 / 200 + 1 =
			// 2. When all buttons fit in one column, that column is centered vertically.
			int ColumsMax = DrawWidth / DrawHeight + 1;
			if (DrawWidth > DrawHeight)
			{
				LinePosX = MyWidth - (BWidth + MyFieldDistance) * ColumsMax + MyFieldDistance - MyFieldPadding.Right;
				LinePosY = BHeight + PadV;
			}
			else
			{
				LinePosX = MyWidth - BWidth - MyFieldPadding.Right;
				LinePosY = BHeight + PadV + (DrawHeight - DrawWidth) / 2;
			}
			if (LinePosX < MyClipboardButtonSize.Width + PadH)
			{
				LinePosX = MyClipboardButtonSize.Width + PadH;
			}
			// Width reserved at the right for the columns, which other code can use to keep
			// content clear of them.
			MyBorderRight = MyWidth - LinePosX + MyDisplayDistance;
			int ColumLine = 1;
			int PaddingBottom = MyFieldPadding.Bottom;

			MyPaintColorFieldArray = new TDField[Length];
			for (int i = 0; i < Length; i++)
			{
				// Wraps to the next column when the next button would cross the bottom padding.
				// After ColumsMax columns, the rest of the entries keep their default values.
				if (LinePosY + BHeight + PaddingBottom > ViewDrawHeight)
				{
					LinePosX += BWidth + MyFieldDistance;
					LinePosY = BHeight + PadV;
					ColumLine++;
					if (ColumLine > ColumsMax)
					{
						break;
					}
					if (LinePosY + BHeight + PaddingBottom > ViewDrawHeight)
					{
						return;
					}
				}

				MyPaintColorFieldArray[i].Visible = true;
				MyPaintColorFieldArray[i].ID = i;
				MyPaintColorFieldArray[i].PosX = LinePosX;
				MyPaintColorFieldArray[i].PosY = LinePosY;
				MyPaintColorFieldArray[i].Size = MyButtonSize;

				LinePosY += BHeight + MyFieldDistance;
			}
		}


		/// <summary>
		/// Builds a vertical bar image for multicolor mode, at most 258 pixels tall, which is 256
		/// inner rows plus a one-pixel frame. It is centered when there is more room, and it is
		/// released below 3 pixels.
		/// </summary>
		private void ResizePaintMultiColor()
		{
			if (!MyUsePaintMultiColor || !MyShowPaintColor || MyPaintItem == null)
			{
				MyPaintColorImage = null;
				return;
			}

			int BWidth = MyButtonSize.Width, BHeight = MyButtonSize.Height;
			int DrawHeight = MyHeight;

			if (MyShowThumbnail)
			{
				DrawHeight = MyThumbnailRect.Y;
			}
			DrawHeight -= BHeight + MyFieldPadding.Vertical + MyFieldPadding.Bottom;

			if (DrawHeight < 3)
			{
				if (MyPaintColorImage != null)
				{
					MyPaintColorImage.Release();
				}
				MyPaintColorImage = null;
				return;
			}

			MyPaintColorImageLocation.X = MyWidth - MyButtonSize.Width - MyFieldPadding.Right;
			if (DrawHeight > 258)
			{
				MyPaintColorImageLocation.Y = BHeight + MyFieldPadding.Vertical + (DrawHeight - 258) / 2;
				DrawHeight = 258;
			}
			else
			{
				MyPaintColorImageLocation.Y = BHeight + MyFieldPadding.Vertical;
			}

			// The image is rebuilt only when the height changes, so a resize that only moves it
			// keeps the old image.
			if (MyPaintColorImage != null && MyPaintColorImage.Height == DrawHeight)
			{
				return;
			}


			if (MyPaintColorImage != null)
			{
				MyPaintColorImage.Release();
			}
			MyPaintColorImage = new TDDrawImage(MyButtonSize.Width, DrawHeight, false);
			TDDrawSurface Surface = new TDDrawSurface(MyPaintColorImage);
			DrawHeight -= 2;
			int i, BarLength;

			if (MyUsePaintAlpha)
			{
				BarLength = MyPaintAlphaArray.Length;
				for (i = 0; i < DrawHeight; i++)
				{
					// Row i samples entry BarLength * i / DrawHeight; for example, 256 entries
					// over 128 rows give row 1 entry 2.
					Surface.DrawLineX(1, 1 + i, BWidth - 2, GetColorUFromAlpha(0xFF, MyPaintAlphaArray[(BarLength * i) / DrawHeight]));
				}
				Surface.DrawRectangle(0, 0, BWidth, DrawHeight + 2, MyButtonDrawColorHover.End);

				return;
			}

			// In color mode each row has two parts: a symbol-width strip with the color at alpha
			// 0xFF, and a wider strip built from that color's alpha, split by a frame-colored
			// line.
			int SymbolWidth = MySymbolSize.Width;
			int ColorWidth = BWidth - SymbolWidth - 3;
			BarLength = MyPaintColorArray.Length;
			for (i = 0; i < DrawHeight; i++)
			{
				uint Color = MyPaintColorArray[(BarLength * i) / DrawHeight];
				Surface.DrawLineX(1, 1 + i, SymbolWidth, GetColorChangedAlpha(Color, 0xFF));
				Surface.DrawLineX(2 + SymbolWidth, 1 + i, ColorWidth, GetColorUFromAlpha(0xFF, GetColorAlpha(Color)));
			}
			Surface.DrawRectangle(0, 0, BWidth, DrawHeight + 2, MyButtonDrawColorHover.End);
			Surface.DrawLineY(1 + SymbolWidth, 1, DrawHeight, MyButtonDrawColorHover.End);
		}


		/// <summary>
		/// Same column layout as ResizePaintColor, using the image button size and one field per
		/// image in MyImageList.
		/// </summary>
		private void ResizeImageList()
		{
			if (MyImageList == null || MyImageList.Count == 0)
			{
				MyImageListFieldArray = null;
				return;
			}

			int Length = MyImageList.Count;

			int PadH = MyFieldPadding.Horizontal, PadV = MyFieldPadding.Vertical;
			int BWidth = MyImageButtonSize.Width, BHeight = MyImageButtonSize.Height;
			int DrawWidth = Length * (BHeight + MyFieldDistance) - MyFieldDistance + PadH, DrawHeight = MyHeight;
			int ViewDrawHeight = MyHeight;

			if (MyShowThumbnail)
			{
				DrawHeight = MyThumbnailRect.Y;
				ViewDrawHeight = DrawHeight;
			}

			DrawHeight -= BHeight + PadV;

			int LinePosX, LinePosY;
			int ColumsMax = DrawWidth / DrawHeight + 1;
			if (DrawWidth > DrawHeight)
			{
				LinePosX = MyWidth - (BWidth + MyFieldDistance) * ColumsMax + MyFieldDistance - MyFieldPadding.Right;
				LinePosY = BHeight + PadV;
			}
			else
			{
				LinePosX = MyWidth - BWidth - MyFieldPadding.Right;
				LinePosY = BHeight + PadV + (DrawHeight - DrawWidth) / 2;
			}
			if (LinePosX < MyClipboardButtonSize.Width + PadH)
			{
				LinePosX = MyClipboardButtonSize.Width + PadH;
			}
			MyBorderRight = MyWidth - LinePosX + MyDisplayDistance;
			int ColumLine = 1;
			int PaddingBottom = MyFieldPadding.Bottom;

			MyImageListFieldArray = new TDField[Length];
			for (int i = 0; i < Length; i++)
			{
				if (LinePosY + BHeight + PaddingBottom > ViewDrawHeight)
				{
					LinePosX += BWidth + MyFieldDistance;
					LinePosY = BHeight + PadV;
					ColumLine++;
					if (ColumLine > ColumsMax)
					{
						break;
					}
					if (LinePosY + BHeight + PaddingBottom > ViewDrawHeight)
					{
						return;
					}
				}

				MyImageListFieldArray[i].Visible = true;
				MyImageListFieldArray[i].ID = i;
				MyImageListFieldArray[i].PosX = LinePosX;
				MyImageListFieldArray[i].PosY = LinePosY;
				MyImageListFieldArray[i].Size = MyImageButtonSize;

				LinePosY += BHeight + MyFieldDistance;
			}
		}

		/// <summary>
		/// Places the animation position fields along the bottom and rebuilds the position bar
		/// image. BarHeight starts as the Y of the text row and is at least one button row plus
		/// padding. BarWidth is the view minus two button columns and is at least 100.
		/// </summary>
		private void ResizeAnimation()
		{
			int PadH = MyFieldPadding.Horizontal, PadV = MyFieldPadding.Vertical;
			int BWidth = MyButtonSize.Width, BHeight = MyButtonSize.Height;
			int FieldDistance = MyButtonSize.Width + MyFieldPadding.Horizontal;
			int BarHeight = MyHeight - MyAnimationPositionHeight - MyFieldPadding.Bottom;
			int BarWidth = MyWidth - (MyButtonSize.Width + PadH) * 2;

			if (BarHeight < MyButtonSize.Height + PadV)
			{
				BarHeight = MyButtonSize.Height + PadV;
			}
			if (BarWidth < 100)
			{
				BarWidth = 100;
			}

			MyAnimationPositionFieldArray[0].PosY = BarHeight;
			MyAnimationPositionFieldArray[1].PosY = BarHeight;
			MyAnimationPositionFieldArray[2].PosY = BarHeight;
			MyAnimationPositionFieldArray[3].PosY = BarHeight;
			MyAnimationPositionFieldArray[4].PosY = BarHeight;
			// Moves down past the text row to the bar row. Field 7 sits three field distances
			// lower, and field 9 goes just right of the bar.
			BarHeight += MyAnimationTextHeight + MyFieldDistance;
			MyAnimationPositionFieldArray[5].PosY = BarHeight;
			MyAnimationPositionFieldArray[6].PosY = BarHeight;
			MyAnimationPositionFieldArray[7].PosY = BarHeight + MyFieldDistance * 3;
			MyAnimationPositionFieldArray[7].Width = BarWidth;
			MyAnimationPositionFieldArray[8].PosY = BarHeight;
			MyAnimationPositionFieldArray[8].Width = BarWidth;
			MyAnimationPositionFieldArray[9].PosX = FieldDistance + BarWidth + MyFieldDistance;
			MyAnimationPositionFieldArray[9].PosY = BarHeight;

			// These run after fields 7 and 8 get their new width, so they see the current bar
			// size.
			SetAnimationFrameWidth();
			SetAnimationBeginField();
			SetAnimationEndField();

			if (MyAnimationPositionImage != null)
			{
				MyAnimationPositionImage.Release();
			}
			MyAnimationPositionImage = new TDDrawImage(BarWidth, MyAnimationBarHeight, MyAnimationBackColor);
			// Points MyAnimationSurface, which drew the slider in InstallAnimation, at the new
			// position image before it is drawn.
			MyAnimationSurface.SetClip(MyAnimationPositionImage);

			DrawAnimationPositionImage();
		}
	}
}
