/*
 * Handles mouse presses, drags and releases for the paint mode of WelsaTroControl, turning
 * control-pixel mouse positions into image-pixel positions and using them to shape a preview
 * rectangle, pick colors, flood fill, or toggle paint options. A press (MouseDownPaint and
 * MouseDownPaintImage) records MyMouseDownLocation, and for edge drags a snapshot
 * MyMouseDownImageRect; the matching drag handler (MouseMoveDownPaint) reads both to size
 * MyPreviewImageRect. A release (MouseUpPaintImage) either keeps the preview open for editing or
 * writes MyPreviewImage into MyPaintSurface at once, depending on MyUsePaintPreview. The button
 * handlers flip one option each, rebuild the cursor or preview images and raise UpdateEvent so
 * listeners can refresh.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing;
using TDMedia;
using TDDraw;
using TDDrawUser;
using TDMediaPlayer;

namespace WelsaTro
{
	//****************************************************************************
	//
	//  Class WelsaTroControl
	//
	//****************************************************************************

	public partial class WelsaTroControl : TDDrawControl
	{
		//  MouseMoveDownPaintTop()
		//============================================================================
		void MouseMoveDownPaintTop()
		{
			// Converts the mouse Y to an image row, (mouse - image origin + scroll) / zoom, then
			// subtracts the grab offset stored at press time to get the new top edge. Example:
			// zoom 4, mouse Y 200, origin 40, scroll 0 gives row 40; with a grab offset of 2 the
			// top becomes 38.
			int PosY = (MyMouseLocation.Y - MyPaintImageLocation.Y + MyScroll.PosY) / MyZoomSize - MyMouseDownLocation.Y;
			// The bottom edge stays where it was at press time, so the height is measured up from
			// the snapshot's Bottom.
			int Height = MyMouseDownImageRect.Bottom - PosY;
			// Below the cursor size the top is pinned so the bottom still stays put. Example:
			// Bottom 60, cursor size 5 and a computed top of 58 (height 2) give top 55 and height
			// 5.
			if (Height < MyPaintCursorSize)
			{
				PosY = MyMouseDownImageRect.Bottom - MyPaintCursorSize;
				Height = MyPaintCursorSize;
			}
			// Resizing and repainting run only when the rectangle really changed, so small moves
			// inside the same zoomed pixel cost nothing.
			if (MyPreviewImageRect.Y != PosY || MyPreviewImageRect.Height != Height)
			{
				MyPreviewImageRect.Y = PosY;
				MyPreviewImageRect.Height = Height;
				SetInfoRect(MyPreviewImageRect);
				ResizePaintPreviewImage();
				UpdatePaintPreview();
				UpdatePaint(false);
			}
		}
		//============================================================================

		//  MouseMoveDownPaintRight()
		//============================================================================
		void MouseMoveDownPaintRight()
		{
			// The press handler stored mouse column minus the old width, so this yields the old
			// width plus the distance dragged. Example: old width 10, pressed at column 30 (offset
			// 20), now at column 34, gives width 14; the left edge is not touched.
			int Width = (MyMouseLocation.X - MyPaintImageLocation.X + MyScroll.PosX) / MyZoomSize - MyMouseDownLocation.X;
			if (Width < MyPaintCursorSize)
			{
				Width = MyPaintCursorSize;
			}
			if (MyPreviewImageRect.Width != Width)
			{
				MyPreviewImageRect.Width = Width;
				SetInfoRect(MyPreviewImageRect);
				ResizePaintPreviewImage();
				UpdatePaintPreview();
				UpdatePaint(false);
			}
		}
		//============================================================================

		//  MouseMoveDownPaintBottom()
		//============================================================================
		void MouseMoveDownPaintBottom()
		{
			// Same scheme as the right edge but on rows: the stored offset is press row minus old
			// height, so the result is the old height plus the vertical drag.
			int Height = (MyMouseLocation.Y - MyPaintImageLocation.Y + MyScroll.PosY) / MyZoomSize - MyMouseDownLocation.Y;
			if (Height < MyPaintCursorSize)
			{
				Height = MyPaintCursorSize;
			}
			if (MyPreviewImageRect.Height != Height)
			{
				MyPreviewImageRect.Height = Height;
				SetInfoRect(MyPreviewImageRect);
				ResizePaintPreviewImage();
				UpdatePaintPreview();
				UpdatePaint(false);
			}
		}
		//============================================================================

		//  MouseMoveDownPaintLeftTop()
		//============================================================================
		void MouseMoveDownPaintLeftTop()
		{
			// Both the left and top edges follow the mouse, while the right and bottom edges stay
			// at the press-time snapshot, so width and height are measured back from those.
			int PosX = (MyMouseLocation.X - MyPaintImageLocation.X + MyScroll.PosX) / MyZoomSize - MyMouseDownLocation.X;
			int PosY = (MyMouseLocation.Y - MyPaintImageLocation.Y + MyScroll.PosY) / MyZoomSize - MyMouseDownLocation.Y;
			int Width = MyMouseDownImageRect.Right - PosX;
			int Height = MyMouseDownImageRect.Bottom - PosY;
			// Each axis is clamped on its own: the moving edge is pulled back so the fixed edge
			// still matches the snapshot and the size equals MyPaintCursorSize.
			if (Width < MyPaintCursorSize)
			{
				PosX = MyMouseDownImageRect.Right - MyPaintCursorSize;
				Width = MyPaintCursorSize;
			}
			if (Height < MyPaintCursorSize)
			{
				PosY = MyMouseDownImageRect.Bottom - MyPaintCursorSize;
				Height = MyPaintCursorSize;
			}
			if (MyPreviewImageRect.X != PosX || MyPreviewImageRect.Width != Width || MyPreviewImageRect.Y != PosY || MyPreviewImageRect.Height != Height)
			{
				MyPreviewImageRect.X = PosX;
				MyPreviewImageRect.Y = PosY;
				MyPreviewImageRect.Width = Width;
				MyPreviewImageRect.Height = Height;
				SetInfoRect(MyPreviewImageRect);
				ResizePaintPreviewImage();
				UpdatePaintPreview();
				UpdatePaint(false);
			}
		}
		//============================================================================

		//  MouseMoveDownPaintLeftBottom()
		//============================================================================
		void MouseMoveDownPaintLeftBottom()
		{
			// The left edge moves against a fixed right edge from the snapshot, while the height
			// grows from the top edge, which is never changed here.
			int PosX = (MyMouseLocation.X - MyPaintImageLocation.X + MyScroll.PosX) / MyZoomSize - MyMouseDownLocation.X;
			int Width = MyMouseDownImageRect.Right - PosX;
			// The height uses the offset press row minus old height that was stored for this case,
			// not a top-edge offset.
			int Height = (MyMouseLocation.Y - MyPaintImageLocation.Y + MyScroll.PosY) / MyZoomSize - MyMouseDownLocation.Y;
			if (Width < MyPaintCursorSize)
			{
				PosX = MyMouseDownImageRect.Right - MyPaintCursorSize;
				Width = MyPaintCursorSize;
			}
			if (Height < MyPaintCursorSize)
			{
				Height = MyPaintCursorSize;
			}
			// Y is left out of the comparison because this drag never changes the top edge.
			if (MyPreviewImageRect.X != PosX || MyPreviewImageRect.Width != Width || MyPreviewImageRect.Height != Height)
			{
				MyPreviewImageRect.X = PosX;
				MyPreviewImageRect.Width = Width;
				MyPreviewImageRect.Height = Height;
				SetInfoRect(MyPreviewImageRect);
				ResizePaintPreviewImage();
				UpdatePaintPreview();
				UpdatePaint(false);
			}
		}
		//============================================================================

		//  MouseMoveDownPaintRightTop()
		//============================================================================
		void MouseMoveDownPaintRightTop()
		{
			// The top edge moves against the snapshot's fixed bottom, while the width grows from
			// the unchanged left edge.
			int PosY = (MyMouseLocation.Y - MyPaintImageLocation.Y + MyScroll.PosY) / MyZoomSize - MyMouseDownLocation.Y;
			int Width = (MyMouseLocation.X - MyPaintImageLocation.X + MyScroll.PosX) / MyZoomSize - MyMouseDownLocation.X;
			int Height = MyMouseDownImageRect.Bottom - PosY;
			if (Width < MyPaintCursorSize)
			{
				Width = MyPaintCursorSize;
			}
			if (Height < MyPaintCursorSize)
			{
				PosY = MyMouseDownImageRect.Bottom - MyPaintCursorSize;
				Height = MyPaintCursorSize;
			}
			if (MyPreviewImageRect.Y != PosY || MyPreviewImageRect.Width != Width || MyPreviewImageRect.Height != Height)
			{
				MyPreviewImageRect.Y = PosY;
				MyPreviewImageRect.Width = Width;
				MyPreviewImageRect.Height = Height;
				SetInfoRect(MyPreviewImageRect);
				ResizePaintPreviewImage();
				UpdatePaintPreview();
				UpdatePaint(false);
			}
		}
		//============================================================================

		//  MouseMoveDownPaintRightBottom()
		//============================================================================
		void MouseMoveDownPaintRightBottom()
		{
			// Only width and height change here, so the top-left corner stays anchored where it
			// was.
			int Width = (MyMouseLocation.X - MyPaintImageLocation.X + MyScroll.PosX) / MyZoomSize - MyMouseDownLocation.X;
			int Height = (MyMouseLocation.Y - MyPaintImageLocation.Y + MyScroll.PosY) / MyZoomSize - MyMouseDownLocation.Y;
			if (Width < MyPaintCursorSize)
			{
				Width = MyPaintCursorSize;
			}
			if (Height < MyPaintCursorSize)
			{
				Height = MyPaintCursorSize;
			}
			if (MyPreviewImageRect.Width != Width || MyPreviewImageRect.Height != Height)
			{
				MyPreviewImageRect.Width = Width;
				MyPreviewImageRect.Height = Height;
				SetInfoRect(MyPreviewImageRect);
				ResizePaintPreviewImage();
				UpdatePaintPreview();
				UpdatePaint(false);
			}
		}
		//============================================================================

		//  MouseMoveDownPaint()
		//============================================================================
		private void MouseMoveDownPaint()
		{
			// MyHoverIndex holds the value that was in effect when the button went down. Indexes
			// 10 to 17 are edge and corner drags, and any index not listed only reaches the scroll
			// call below.
			switch (MyHoverIndex)
			{
				case 1: MouseMoveDownPaintImage(); break;
				case 8: MouseMoveDownPaintRotation(); break;
				case 9: MouseMoveDownPaintMove(); break;
				case 10: MouseMoveDownPaintLeft(); break;
				case 11: MouseMoveDownPaintTop(); break;
				case 12: MouseMoveDownPaintRight(); break;
				case 13: MouseMoveDownPaintBottom(); break;
				case 14: MouseMoveDownPaintLeftTop(); break;
				case 15: MouseMoveDownPaintLeftBottom(); break;
				case 16: MouseMoveDownPaintRightTop(); break;
				case 17: MouseMoveDownPaintRightBottom(); break;
			}
			// Runs on every drag move whatever the hover index, passing the whole control area,
			// the mouse position, the zoom and 30.
			MyScroll.AutoRun(0, 0, MyWidth, MyHeight, MyMouseLocation, MyZoomSize, 30);
		}
		//============================================================================

		//  MouseDownPaintImageRect()
		//============================================================================
		void MouseDownPaintImageRect()
		{
			// The zoom, image origin and scroll are read into locals once, so both axes use the
			// same values.
			int ZoomSize = MyZoomSize;
			int ImageSurfaceLocationX = MyPaintImageLocation.X;
			int ImageSurfaceLocationY = MyPaintImageLocation.Y;
			int ScrollPosX = MyScroll.PosX;
			int ScrollPosY = MyScroll.PosY;
			// The press point is saved as an image pixel and also becomes the corner of a 1x1
			// preview rectangle that the drag handlers then stretch.
			MyMouseDownLocation.X = (MyMouseLocation.X + ScrollPosX - ImageSurfaceLocationX) / ZoomSize;
			MyMouseDownLocation.Y = (MyMouseLocation.Y + ScrollPosY - ImageSurfaceLocationY) / ZoomSize;
			MyPreviewImageRect.X = (MyMouseLocation.X + ScrollPosX - ImageSurfaceLocationX) / ZoomSize;
			MyPreviewImageRect.Y = (MyMouseLocation.Y + ScrollPosY - ImageSurfaceLocationY) / ZoomSize;
			MyPreviewImageRect.Width = 1;
			MyPreviewImageRect.Height = 1;
			ResizePaintPreviewImage();
			MyShowPreview = true;
		}
		//============================================================================

		//  MouseDownPaintImageLine()
		//============================================================================
		void MouseDownPaintImageLine()
		{
			int ZoomSize = MyZoomSize;
			// Centres the line's first square on the pressed pixel. Example: a line size of 5
			// gives an offset of 2, so a press at column 30 starts the preview at column 28 with
			// width 5.
			int LineSizeHalf = MyPaintLineSize / 2;
			int ImageSurfaceLocationX = MyPaintImageLocation.X;
			int ImageSurfaceLocationY = MyPaintImageLocation.Y;
			int ScrollPosX = MyScroll.PosX;
			int ScrollPosY = MyScroll.PosY;
			MyMouseDownLocation.X = (MyMouseLocation.X + ScrollPosX - ImageSurfaceLocationX) / ZoomSize;
			MyMouseDownLocation.Y = (MyMouseLocation.Y + ScrollPosY - ImageSurfaceLocationY) / ZoomSize;
			MyPreviewImageRect.X = (MyMouseLocation.X + ScrollPosX - ImageSurfaceLocationX) / ZoomSize - LineSizeHalf;
			MyPreviewImageRect.Y = (MyMouseLocation.Y + ScrollPosY - ImageSurfaceLocationY) / ZoomSize - LineSizeHalf;
			MyPreviewImageRect.Width = MyPaintLineSize;
			MyPreviewImageRect.Height = MyPaintLineSize;
			ResizePaintPreviewImage();
			MyShowPreview = true;
			// A new line always starts with MyUsePaintLineLeft set to true.
			MyUsePaintLineLeft = true;
		}
		//============================================================================

		//  MouseDownPaintImagePixel()
		//============================================================================
		void MouseDownPaintImagePixel()
		{
			int ZoomSize = MyZoomSize;
			int LineSizeHalf = MyPaintLineSize / 2;
			int ImageSurfaceLocationX = MyPaintImageLocation.X;
			int ImageSurfaceLocationY = MyPaintImageLocation.Y;
			int ScrollPosX = MyScroll.PosX;
			int ScrollPosY = MyScroll.PosY;
			// Unlike the rectangle and line setup, the stored press location itself is shifted by
			// half the line size, so it is the top-left corner of the first brush square, not the
			// pressed pixel.
			MyMouseDownLocation.X = (MyMouseLocation.X + ScrollPosX - ImageSurfaceLocationX) / ZoomSize - LineSizeHalf;
			MyMouseDownLocation.Y = (MyMouseLocation.Y + ScrollPosY - ImageSurfaceLocationY) / ZoomSize - LineSizeHalf;
			// The pixel path is reset: MyPaintPixelLocation goes back to the origin and the list
			// gets a single point at (0,0), relative to the preview's corner.
			MyPaintPixelLocation = new Point();
			MyPreviewImageRect.Location = MyMouseDownLocation;
			MyPreviewImageRect.Width = MyPaintLineSize;
			MyPreviewImageRect.Height = MyPaintLineSize;
			ResizePaintPreviewImage();
			MyPaintPixelList.Clear();
			MyPaintPixelList.Add(new Point(0, 0));
			MyShowPreview = true;
		}
		//============================================================================

		//  MouseDownPaintImageLocation()
		//============================================================================
		void MouseDownPaintImageLocation()
		{
			// Records only the press pixel, with no preview rectangle; the picker and fill tools
			// use this.
			int ZoomSize = MyZoomSize;
			int ImageSurfaceLocationX = MyPaintImageLocation.X;
			int ImageSurfaceLocationY = MyPaintImageLocation.Y;
			int ScrollPosX = MyScroll.PosX;
			int ScrollPosY = MyScroll.PosY;
			MyMouseDownLocation.X = (MyMouseLocation.X + ScrollPosX - ImageSurfaceLocationX) / ZoomSize;
			MyMouseDownLocation.Y = (MyMouseLocation.Y + ScrollPosY - ImageSurfaceLocationY) / ZoomSize;
		}
		//============================================================================

		//  MouseDownPaintImage()
		//============================================================================
		void MouseDownPaintImage()
		{
			// While a preview is on screen the system cursor is hidden before any tool runs.
			if (MyShowPreview)
			{
				MyDevice.Cursor = TDSymbolCursors.Hide;
			}
			switch (MyPaintToolIndex)
			{
				// Tool 0 picks the color under the press into either the alpha or the color,
				// depending on MyUsePaintAlpha. It raises an update only when multi-color is off,
				// and it returns early, so the info-rectangle setup at the end is skipped.
				case 0:
					{
						MyShowCursor = true;
						MouseDownPaintImageLocation();
						// The press pixel is not bounds-checked here before it is sampled.
						uint Color = MyPaintSurface.GetPixelColor(MyMouseDownLocation.X, MyMouseDownLocation.Y);
						if (MyUsePaintAlpha)
						{
							MyPaintAlpha = GetColorAlpha(Color);
							if (!MyUsePaintMultiColor && UpdateEvent != null)
							{
								UpdateEvent(WelsaTroUpdate.PaintAlpha);
							}
						}
						else
						{
							MyPaintColor = Color;
							if (!MyUsePaintMultiColor && UpdateEvent != null)
							{
								UpdateEvent(WelsaTroUpdate.PaintColor);
							}
						}
					}
					return;
				// Tool 1 only records the press; the fill itself runs on release. If a preview is
				// still showing, it is removed first and the cursor, the color under the cursor
				// and its location info are rebuilt.
				case 1:
					if (MyShowPreview)
					{
						RemovePreview();
						MyDevice.Cursor = TDSymbolCursors.Hide;
						MyShowCursor = true;
						// MyCursorLocation.X is set to int.MinValue just before
						// MouseMovePaintCursorLocation, so the stored value matches no real image
						// column when that call runs.
						MyCursorLocation.X = int.MinValue;
						MouseMovePaintCursorLocation();
						MyShowInfoColor = true;
						SetInfoColor(MyPaintSurface.GetPixelColor(MyCursorLocation.X, MyCursorLocation.Y));
						SetInfoLocation(MyCursorLocation.X, MyCursorLocation.Y);
						UpdatePaintCursorImage();
						MouseDownPaintImageLocation();
						return;
					}
					else
					{
						MyShowCursor = true;
						MouseDownPaintImageLocation();
						return;
					}
				// Tools 2 to 9 open a preview shape at the press point. Any tool index outside 0
				// to 9 draws nothing but still gets the info-rectangle setup below.
				case 2:
					MouseDownPaintImageRect();
					DrawPaintPreviewFillRect();
					break;
				case 3:
					MouseDownPaintImageRect();
					DrawPaintPreviewFillRoundRect();
					break;
				case 4:
					MouseDownPaintImageRect();
					DrawPaintPreviewFillEllipse();
					break;
				case 5:
					MouseDownPaintImageRect();
					DrawPaintPreviewRoundRect();
					break;
				case 6:
					MouseDownPaintImageRect();
					DrawPaintPreviewRoundRect();
					break;
				case 7:
					MouseDownPaintImageRect();
					DrawPaintPreviewEllipse();
					break;
				case 8:
					MouseDownPaintImageLine();
					DrawPaintPreviewLine();
					break;
				case 9:
					MouseDownPaintImagePixel();
					DrawPaintPreviewPixel();
					break;
			}
			// After a shape press the info panel switches from cursor and color to the rectangle's
			// geometry.
			MyShowCursor = false;
			MyShowInfoColor = false;
			MyShowInfoRect = true;
			SetInfoRect(MyPreviewImageRect);
		}
		//============================================================================

		//  MouseDownPaint()
		//============================================================================
		private void MouseDownPaint()
		{
			// Each branch prepares state for a later drag or takes an immediate action, based on
			// what the pointer was over when the button went down.
			switch (MyHoverIndex)
			{
				case 1: MouseDownPaintImage(); break;
				// Hover 3 takes the palette entry at MyColorIndex, into the alpha list or the
				// color list depending on the mode, then rebuilds the cursor image and the
				// preview.
				case 3:
					if (MyUsePaintAlpha)
					{
						MyPaintAlpha = MyPaintItem.AlphaList[MyColorIndex];
						if (UpdateEvent != null)
						{
							UpdateEvent(WelsaTroUpdate.PaintAlpha);
						}
					}
					else
					{
						MyPaintColor = MyPaintItem.ColorList[MyColorIndex];
						if (UpdateEvent != null)
						{
							UpdateEvent(WelsaTroUpdate.PaintColor);
						}
					}
					MakePaintCursorImage();
					UpdatePaintPreview();
					break;
				// Hovers 4 to 7 open a value editor for X, Y, width or height. X and Y are
				// unbounded, while width and height are limited to 1 through 16000. These cases
				// return, so UpdatePaint is not called.
				case 4: OpenInfoValue(MyFieldArray[0].PosX, 0, MyPreviewImageRect.X, int.MinValue, int.MaxValue); return;
				case 5: OpenInfoValue(MyFieldArray[1].PosX, 1, MyPreviewImageRect.Y, int.MinValue, int.MaxValue); return;
				case 6: OpenInfoValue(MyFieldArray[2].PosX, 2, MyPreviewImageRect.Width, 1, 16000); return;
				case 7: OpenInfoValue(MyFieldArray[3].PosX, 3, MyPreviewImageRect.Height, 1, 16000); return;
				case 8:
					// Stores where the press landed relative to the centre of the rotation lever
					// drawn at field 4, with scroll added, for the rotation drag.
					MyMouseDownLocation.X = MyMouseLocation.X - MyFieldArray[4].PosX + MyScroll.PosX - MyRotationLeverSize.Width / 2;
					MyMouseDownLocation.Y = MyMouseLocation.Y - MyFieldArray[4].PosY + MyScroll.PosY - MyRotationLeverSize.Height / 2;
					break;
				case 9:
					// For a move the offset is from the preview's top-left corner, so dragging
					// keeps that same point under the mouse.
					MyMouseDownLocation.X = (MyMouseLocation.X - MyPaintImageLocation.X + MyScroll.PosX) / MyZoomSize - MyPreviewImageRect.X;
					MyMouseDownLocation.Y = (MyMouseLocation.Y - MyPaintImageLocation.Y + MyScroll.PosY) / MyZoomSize - MyPreviewImageRect.Y;
					break;
				case 10:
					MyMouseDownLocation.X = (MyMouseLocation.X - MyPaintImageLocation.X + MyScroll.PosX) / MyZoomSize - MyPreviewImageRect.X;
					// Drags that move the left or top edge keep a copy of the rectangle at press
					// time, because their move handlers measure the size back from its Right or
					// Bottom.
					MyMouseDownImageRect = MyPreviewImageRect;
					break;
				case 11:
					MyMouseDownLocation.Y = (MyMouseLocation.Y - MyPaintImageLocation.Y + MyScroll.PosY) / MyZoomSize - MyPreviewImageRect.Y;
					MyMouseDownImageRect = MyPreviewImageRect;
					break;
				case 12:
					// Right-edge and bottom-edge drags store press position minus current size
					// instead of an edge offset, and need no snapshot because the top-left corner
					// never moves.
					MyMouseDownLocation.X = (MyMouseLocation.X - MyPaintImageLocation.X + MyScroll.PosX) / MyZoomSize - MyPreviewImageRect.Width;
					break;
				case 13:
					MyMouseDownLocation.Y = (MyMouseLocation.Y - MyPaintImageLocation.Y + MyScroll.PosY) / MyZoomSize - MyPreviewImageRect.Height;
					break;
				case 14:
					MyMouseDownLocation.X = (MyMouseLocation.X - MyPaintImageLocation.X + MyScroll.PosX) / MyZoomSize - MyPreviewImageRect.X;
					MyMouseDownLocation.Y = (MyMouseLocation.Y - MyPaintImageLocation.Y + MyScroll.PosY) / MyZoomSize - MyPreviewImageRect.Y;
					MyMouseDownImageRect = MyPreviewImageRect;
					break;
				case 15:
					MyMouseDownLocation.X = (MyMouseLocation.X - MyPaintImageLocation.X + MyScroll.PosX) / MyZoomSize - MyPreviewImageRect.X;
					// The bottom-left corner mixes the two schemes: an edge offset for X and a
					// size offset for Y.
					MyMouseDownLocation.Y = (MyMouseLocation.Y - MyPaintImageLocation.Y + MyScroll.PosY) / MyZoomSize - MyPreviewImageRect.Height;
					MyMouseDownImageRect = MyPreviewImageRect;
					break;
				case 16:
					MyMouseDownLocation.X = (MyMouseLocation.X - MyPaintImageLocation.X + MyScroll.PosX) / MyZoomSize - MyPreviewImageRect.Width;
					MyMouseDownLocation.Y = (MyMouseLocation.Y - MyPaintImageLocation.Y + MyScroll.PosY) / MyZoomSize - MyPreviewImageRect.Y;
					MyMouseDownImageRect = MyPreviewImageRect;
					break;
				case 17:
					MyMouseDownLocation.X = (MyMouseLocation.X - MyPaintImageLocation.X + MyScroll.PosX) / MyZoomSize - MyPreviewImageRect.Width;
					MyMouseDownLocation.Y = (MyMouseLocation.Y - MyPaintImageLocation.Y + MyScroll.PosY) / MyZoomSize - MyPreviewImageRect.Height;
					break;
				default:
					// Hovers 19 to 28 are the ten tool buttons, mapped to tool indexes 0 to 9.
					// Example: hover 21 selects tool 2.
					if (MyHoverIndex >= 19 && MyHoverIndex <= 28)
					{
						SetPaintToolSelect(MyHoverIndex - 19);
						if (UpdateEvent != null)
						{
							UpdateEvent(WelsaTroUpdate.PaintToolIndex);
						}
					}
					break;
			}
			// Reached by every case except the value editors, including unmatched hovers.
			UpdatePaint(false);
		}
		//============================================================================

		//  MouseUpPaintFillColor()
		//============================================================================
		bool MouseUpPaintFillColor()
		{
			int x = MyMouseDownLocation.X;
			int y = MyMouseDownLocation.Y;
			// A press outside the image cancels the fill and returns false, which sends the caller
			// down its reset path.
			if (x < 0 || y < 0 || x >= MyPaintImageRect.Width || y >= MyPaintImageRect.Height)
			{
				return false;
			}
			// The mask has a one-cell border on every side, and the long literal keeps the product
			// in 64-bit arithmetic. Example: a 100x50 image needs 102 * 52 = 5304 cells.
			long MemorySize = (MyPaintImageRect.Width + 2L) * (MyPaintImageRect.Height + 2);
			// Any mask left by an earlier fill is released before a new one is made; the last mask
			// is kept after a fill because the copy button reads it.
			if (MyPaintFillMemory != null)
			{
				MyPaintFillMemory.Release();
				MyPaintFillMemory = null;
			}
			MyPaintFillMemory = new TDDrawMemory(MemorySize, false);
			// If the begin step reports failure, the new mask is released and nothing is
			// previewed.
			if (!MyPaintSurface.FillColorMaskBegin(MyPaintFillMemory, x, y, MyPaintColor))
			{
				if (MyPaintFillMemory != null)
				{
					MyPaintFillMemory.Release();
					MyPaintFillMemory = null;
				}
				return false;
			}
			// Reset before FillMask, which fills it in through the ref argument and returns the
			// filled region's bounding box in image pixels.
			MemorySize = 0;
			Rectangle rect = MyPaintSurface.FillMask(MyPaintFillMemory, x, y, ref MemorySize);
			MyPreviewImageRect = rect;
			// The preview image is sized to that bounding box only, not to the whole picture.
			MyPreviewImage = new TDDrawImage(rect.Width, rect.Height, true);
			MyPreviewSurface.SetClip(MyPreviewImage);
			// Image coordinates plus 1 locate the region inside the padded mask; the same offset
			// is passed to FillColorMaskEnd together with the padded width and height.
			MyPaintFillLocation.X = rect.X + 1;
			MyPaintFillLocation.Y = rect.Y + 1;
			// Without over mode, the current picture under the region is copied in first, shifted
			// by minus the region's corner so that the corner lands at the preview origin.
			if (!MyUsePaintOver)
			{
				MyPreviewSurface.DrawImageClip
				(
					MyPaintImage,
					-MyPreviewImageRect.X,
					-MyPreviewImageRect.Y,
					MyPaintImageRect.X,
					MyPaintImageRect.Y,
					MyPaintImageRect.Width,
					MyPaintImageRect.Height
				);
			}
			MyPreviewSurface.FillColorMaskEnd
			(
				0,
				0,
				rect.Width,
				rect.Height,
				MyPaintFillMemory,
				MyPaintImageRect.Width + 2,
				MyPaintImageRect.Height + 2,
				rect.X + 1,
				rect.Y + 1,
				MyPaintColor
			);
			// The geometry panel is shown only when the fill will wait as an editable preview.
			if (MyUsePaintPreview)
			{
				MyShowCursor = false;
				MyShowInfoColor = false;
				MyShowInfoRect = true;
				SetInfoRect(MyPreviewImageRect);
			}
			return true;
		}
		//============================================================================

		//  MouseUpPaintFillAlpha()
		//============================================================================
		bool MouseUpPaintFillAlpha()
		{
			int x = MyMouseDownLocation.X;
			int y = MyMouseDownLocation.Y;
			// Same flow as the color fill, but driven by MyPaintAlpha and the alpha mask calls.
			if (x < 0 || y < 0 || x >= MyPaintImageRect.Width || y >= MyPaintImageRect.Height)
			{
				return false;
			}
			long MemorySize = (MyPaintImageRect.Width + 2L) * (MyPaintImageRect.Height + 2);
			if (MyPaintFillMemory != null)
			{
				MyPaintFillMemory.Release();
				MyPaintFillMemory = null;
			}
			MyPaintFillMemory = new TDDrawMemory(MemorySize, false);
			if (!MyPaintSurface.FillAlphaMaskBegin(MyPaintFillMemory, x, y, MyPaintAlpha))
			{
				if (MyPaintFillMemory != null)
				{
					MyPaintFillMemory.Release();
					MyPaintFillMemory = null;
				}
				return false;
			}
			MemorySize = 0;
			Rectangle rect = MyPaintSurface.FillMask(MyPaintFillMemory, x, y, ref MemorySize);
			MyPreviewImageRect = rect;
			MyPreviewImage = new TDDrawImage(rect.Width, rect.Height, true);
			MyPreviewSurface.SetClip(MyPreviewImage);
			MyPaintFillLocation.X = rect.X + 1;
			MyPaintFillLocation.Y = rect.Y + 1;
			// Here the underlying picture is always copied into the preview first, whatever
			// MyUsePaintOver is set to.
			MyPreviewSurface.DrawImageClip
			(
				MyPaintImage,
				-MyPreviewImageRect.X,
				-MyPreviewImageRect.Y,
				MyPaintImageRect.X,
				MyPaintImageRect.Y,
				MyPaintImageRect.Width,
				MyPaintImageRect.Height
			);
			MyPreviewSurface.FillAlphaMaskEnd
			(
				0,
				0,
				rect.Width,
				rect.Height,
				MyPaintFillMemory,
				MyPaintImageRect.Width + 2,
				MyPaintImageRect.Height + 2,
				rect.X + 1,
				rect.Y + 1,
				MyPaintAlpha
			);
			if (MyUsePaintPreview)
			{
				MyShowCursor = false;
				MyShowInfoColor = false;
				MyShowInfoRect = true;
				SetInfoRect(MyPreviewImageRect);
			}
			return true;
		}
		//============================================================================

		//  MouseUpPaintImage()
		//============================================================================
		void MouseUpPaintImage()
		{
			// Any edge scrolling started by MyScroll.AutoRun during the drag is stopped first.
			MyScroll.AutoStop();
			switch (MyPaintToolIndex)
			{
				// The picker already did its work on press; release only clears the hover and
				// repaints.
				case 0:
					MyHoverIndex = 0;
					MouseMovePaint(false);
					UpdatePaint(false);
					return;
				// The fill runs on release. On success it breaks out to the shared
				// preview-or-commit code below; if it fails, or the press was outside the image,
				// the hover is cleared and the method returns.
				case 1:
					RemovePreview();
					if (MyUsePaintAlpha)
					{
						if (MouseUpPaintFillAlpha())
						{
							break;
						}
					}
					else
					{
						if (MouseUpPaintFillColor())
						{
							break;
						}
					}
					MyHoverIndex = 0;
					MouseMovePaint(false);
					UpdatePaint(false);
					return;
			}
			MyShowPaintCursorCross = false;
			// In preview mode the shape stays editable, with the preview buttons and size fields
			// shown; otherwise it is written into the picture at once.
			if (MyUsePaintPreview)
			{
				MyShowPreview = true;
				MyShowCursor = false;
				MyDevice.Cursor = Cursors.Default;
				SetPaintPreviewButtonVisible(true);
				MakePaintFieldSizeRect();
				UpdatePaint(false);
			}
			else
			{
				// The preview image is written only when MakePaintRestore returns a rectangle with
				// positive width.
				Rectangle restore = MakePaintRestore(MyPreviewImageRect);
				if (restore.Width > 0)
				{
					// Over mode blends with DrawImageAlpha, but only for color painting; alpha
					// painting and non-over painting use a plain DrawImage.
					if (MyUsePaintOver && !MyUsePaintAlpha)
					{
						MyPaintSurface.DrawImageAlpha(MyPreviewImage, MyPreviewImageRect.X, MyPreviewImageRect.Y);
					}
					else
					{
						MyPaintSurface.DrawImage(MyPreviewImage, MyPreviewImageRect.X, MyPreviewImageRect.Y);
					}
				}
				RemovePreview();
				MyShowInfoRect = false;
				MyHoverIndex = 0;
				MouseMovePaint(false);
				UpdatePaint(false);
			}
		}
		//============================================================================

		//  MouseUpPaintButtonAlpha()
		//============================================================================
		void MouseUpPaintButtonAlpha()
		{
			// Toggling through the property setter, not the field, then rebuilding the cursor,
			// color, multi-color and size state before the preview.
			UsePaintAlpha = !MyUsePaintAlpha;
			MakePaintCursorImage();
			UpdatePaintColor();
			UpdatePaintMultiColor();
			UpdateSize();
			UpdatePaintPreview();
			if (UpdateEvent != null)
			{
				// The event reports whichever value is now active: alpha with multi-color gives
				// PaintAlphaArray, alpha alone PaintAlpha, multi-color alone PaintColorArray, and
				// otherwise PaintColor.
				if (MyUsePaintAlpha)
				{
					if (MyUsePaintMultiColor)
					{
						UpdateEvent(WelsaTroUpdate.PaintAlphaArray);
					}
					else
					{
						UpdateEvent(WelsaTroUpdate.PaintAlpha);
					}
				}
				else if (MyUsePaintMultiColor)
				{
					UpdateEvent(WelsaTroUpdate.PaintColorArray);
				}
				else
				{
					UpdateEvent(WelsaTroUpdate.PaintColor);
				}
			}
		}
		//============================================================================

		//  MouseUpPaintButtonOver()
		//============================================================================
		void MouseUpPaintButtonOver()
		{
			UsePaintOver = !MyUsePaintOver;
			UpdatePaintPreview();
		}
		//============================================================================

		//  MouseUpPaintButtonMultiColor()
		//============================================================================
		void MouseUpPaintButtonMultiColor()
		{
			// Same rebuild as the alpha toggle, plus the preview mask image, and it raises the
			// same four-way event.
			UsePaintMultiColor = !MyUsePaintMultiColor;
			UpdatePaintColor();
			UpdatePaintMultiColor();
			UpdateSize();
			MakePaintCursorImage();
			UpdatePaintPreviewMaskImage();
			UpdatePaintPreview();
			if (UpdateEvent != null)
			{
				if (MyUsePaintAlpha)
				{
					if (MyUsePaintMultiColor)
					{
						UpdateEvent(WelsaTroUpdate.PaintAlphaArray);
					}
					else
					{
						UpdateEvent(WelsaTroUpdate.PaintAlpha);
					}
				}
				else if (MyUsePaintMultiColor)
				{
					UpdateEvent(WelsaTroUpdate.PaintColorArray);
				}
				else
				{
					UpdateEvent(WelsaTroUpdate.PaintColor);
				}
			}
		}
		//============================================================================

		//  MouseUpPaintButtonEllipse()
		//============================================================================
		void MouseUpPaintButtonEllipse()
		{
			UsePaintEllipse = !MyUsePaintEllipse;
			// The cursor's ellipse flag is kept equal to the paint setting so the cursor shape
			// matches what will be drawn.
			MyUsePaintCursorEllipse = MyUsePaintEllipse;
			MakePaintCursorImage();
			UpdatePaintPreview();
		}
		//============================================================================

		//  MouseUpPaintButtonPreview()
		//============================================================================
		void MouseUpPaintButtonPreview()
		{
			UsePaintPreview = !MyUsePaintPreview;
			// Turning the option while a preview is open discards that preview without writing it,
			// clears the field array and hides the preview buttons.
			if (MyShowPreview)
			{
				MyShowPreview = false;
				MyShowInfoRect = false;
				MyPreviewImage = null;
				MyFieldArray = null;
				SetPaintPreviewButtonVisible(false);
			}
		}
		//============================================================================

		//  MouseUpPaintButtonMultiColorRotation()
		//============================================================================
		void MouseUpPaintButtonMultiColorRotation()
		{
			UsePaintMultiColorRotation = !MyUsePaintMultiColorRotation;
			UpdatePaintPreviewMaskImage();
			UpdatePaintPreview();
			if (UpdateEvent != null)
			{
				// This toggle raises the PaintToolIndex update, not a color or alpha one.
				UpdateEvent(WelsaTroUpdate.PaintToolIndex);
			}
		}
		//============================================================================

		//  MouseUpPaintButtonInsert()
		//============================================================================
		void MouseUpPaintButtonInsert()
		{
			// Writes the open preview into the picture with the same MakePaintRestore check and
			// blending rule as the immediate path on release, then closes the preview.
			Rectangle restore = MakePaintRestore(MyPreviewImageRect);
			if (restore.Width > 0)
			{
				if (MyUsePaintOver && !MyUsePaintAlpha)
				{
					MyPaintSurface.DrawImageAlpha(MyPreviewImage, MyPreviewImageRect.X, MyPreviewImageRect.Y);
				}
				else
				{
					MyPaintSurface.DrawImage(MyPreviewImage, MyPreviewImageRect.X, MyPreviewImageRect.Y);
				}
			}
			RemovePreview();
			MyShowInfoRect = false;
			MyHoverIndex = 0;
			MouseMovePaint(false);
			UpdatePaint(false);
		}
		//============================================================================

		//  MouseUpPaintButtonCopy()
		//============================================================================
		void MouseUpPaintButtonCopy()
		{
			// Saves the real over setting, because over mode is forced on while copying when it is
			// off or alpha mode is on, and then restored under the same condition.
			bool UseOver = MyUsePaintOver;
			MyUsePaintPreviewClipboard = true;
			if (!MyUsePaintOver || MyUsePaintAlpha)
			{
				MyUsePaintOver = true;
				UpdatePaintPreview();
			}
			// A 19-slot array with tool, colors, sizes, flags, pixel path, preview size, mask and
			// rotation. Slots 15 and 16 stay null when no fill mask exists.
			object[] ClipboardObject = new object[19];
			ClipboardObject[0] = MyPaintToolIndex;
			ClipboardObject[1] = MyPaintColor;
			ClipboardObject[2] = MyPaintAlpha;
			ClipboardObject[3] = MyPaintItem.MultiColorItem;
			ClipboardObject[4] = MyPaintItem.MultiAlphaItem;
			ClipboardObject[5] = MyPaintLineSize;
			ClipboardObject[6] = MyPaintRoundSize;
			ClipboardObject[7] = MyUsePaintAlpha;
			ClipboardObject[8] = MyUsePaintEllipse;
			ClipboardObject[9] = MyUsePaintLineLeft;
			ClipboardObject[10] = MyUsePaintMultiColor;
			ClipboardObject[11] = UseOver;
			ClipboardObject[12] = MyPaintPixelList;
			ClipboardObject[13] = MyPaintPixelLocation;
			ClipboardObject[14] = MyPreviewImageRect.Size;
			if (MyPaintFillMemory != null)
			{
				ClipboardObject[15] = MyPaintFillMemory.ToArray();
				ClipboardObject[16] = MyPaintFillLocation;
			}
			ClipboardObject[17] = MyShowPreviewMask;
			ClipboardObject[18] = MyPaintRotationAngle;
			try
			{
				// Two formats are stored: the custom object array and the preview rendered as PNG
				// bytes. Passing true to SetDataObject keeps the data on the clipboard after the
				// program exits.
				DataObject dataObject = new DataObject();
				dataObject.SetData("TDPaintObject", ClipboardObject);
				dataObject.SetData("TDImagePNG", MyPreviewImage.ToArrayImage(ImageFormat.Png));
				Clipboard.SetDataObject(dataObject, true);
				// The clipboard flag set above is cleared only when SetDataObject returns without
				// throwing; any exception is caught and ignored.
				MyUsePaintPreviewClipboard = false;
			}
			catch (Exception)
			{
			}
			if (!UseOver || MyUsePaintAlpha)
			{
				MyUsePaintOver = UseOver;
				UpdatePaintPreview();
			}
		}
		//============================================================================

		//  MouseUpPaintButtonRemove()
		//============================================================================
		void MouseUpPaintButtonRemove()
		{
			// Drops the open preview without writing it into the picture.
			RemovePreview();
		}
		//============================================================================
	}
	//****************************************************************************
}
