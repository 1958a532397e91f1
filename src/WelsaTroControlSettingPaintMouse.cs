/*
 * Handles mouse input for the image editor's selection ("setting") mode and paint mode on a
 * zoomed, scrolled canvas. Screen points become image pixels through (mouse − image location +
 * scroll) / zoom. A hover index, found by hit-testing fields or fixed when a drag starts, picks
 * which down, move and up handler runs. Handlers share the selection and preview rectangles, the
 * press snapshot MyMouseDownImageRect, and MyMouseDownLocation. At press, MyMouseDownLocation
 * usually stores an offset (pixel minus an edge or size), so each move handler computes the new
 * edge as current pixel minus that offset. The mouse-down handler must therefore run for the same
 * hover index before its matching move handler.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Imaging;

using TDDraw;
using TDDrawUser;
using TDMedia;
using TDMediaPlayer;
using IOSystem;

namespace WelsaTro
{
	public partial class WelsaTroControl : TDDrawControl
	{
		/// <summary>
		/// Drags the bottom-right handle. At press, case 15 stored pixel − Width/Height, so pixel −
		/// offset is the new size. For example, pressed at pixel 20 with width 5 stores 15; moving
		/// to pixel 24 gives width 9. The size is kept at least 1, and an unchanged size returns
		/// without repainting.
		/// </summary>
		private void MouseMoveDownSettingRightBottom()
		{
			// Integer division truncates toward zero, so a screen offset from −(zoom−1) to −1 left
			// of the image still maps to pixel 0.
			int nx = ((MyMouseLocation.X - MyPaintImageLocation.X) + MyScroll.PosX) / MyZoomSize - MyMouseDownLocation.X;
			int ny = ((MyMouseLocation.Y - MyPaintImageLocation.Y) + MyScroll.PosY) / MyZoomSize - MyMouseDownLocation.Y;
			
			if(nx < 1) nx = 1;
			if(ny < 1) ny = 1;

			if(MySelectRect.Width == nx && MySelectRect.Height == ny)
			{
				return;
			}

			MySelectRect.Width = nx;
			MySelectRect.Height = ny;

			SetInfoRect(MySelectRect);
			UpdatePaint();
		}
		/// <summary>
		/// Routes a drag to the handler for the hover index fixed at press. Only handled indices go
		/// on to call MyScroll.AutoRun with the current mouse location and zoom; any other index
		/// returns before it.
		/// </summary>
		private void MouseMoveDownSetting()
		{
			switch(MyHoverIndex)
			{
			// 選択範囲
			case 1: // 箇所
				MouseMoveDownSettingField();
				break;
			
			// スクロールバー
			case 7: // 移動
				MouseMoveDownSettingMove();
				break;
		
			case 8: // 左
				MouseMoveDownSettingLeft();
				break;
			
			case 9: // 上
				MouseMoveDownSettingTop();
				break;

			case 10: // 右
				MouseMoveDownSettingRight();
				break;
				
			case 11: // 下
				MouseMoveDownSettingBottom();
				break;

			// 範囲スクロールバー	
			case 12:
				MouseMoveDownSettingLeftTop();
				break;
				
			case 13:
				MouseMoveDownSettingLeftBottom();
				break;
				
			case 14:
				MouseMoveDownSettingRightTop();
				break;
				
			case 15:
				MouseMoveDownSettingRightBottom();
				break;

			default:
				return;
			}

			MyScroll.AutoRun(0, 0, MyWidth, MyHeight, MyMouseLocation, MyZoomSize, 30);
		}
		/// <summary>
		/// Starts a new selection, but only while MySettingToolSelect is set. Unlike the handle
		/// cases, MyMouseDownLocation stores the absolute anchor pixel here, not an offset. The
		/// selection begins as a 1×1 rectangle on that pixel, with the info rectangle shown and the
		/// paint cursor hidden.
		/// </summary>
		private void MouseDownSettingField()
		{
			if(!MySettingToolSelect)
				return;

			int z = MyZoomSize;
			int lx = MyPaintImageLocation.X;
			int ly = MyPaintImageLocation.Y;
			int sx = MyScroll.PosX;
			int sy = MyScroll.PosY;

			MyMouseDownLocation.X = (MyMouseLocation.X + sx - lx) / z;
			MyMouseDownLocation.Y = (MyMouseLocation.Y + sy - ly) / z;
			
			MySelectRect.X = MyMouseDownLocation.X;
			MySelectRect.Y = MyMouseDownLocation.Y;
			MySelectRect.Width = 1;
			MySelectRect.Height = 1;
			
			MyShowSelect = true;
			MyShowInfoRect = true;
			MyShowCursor = false;

			SetInfoRect(MySelectRect);
			UpdatePaint();
		}
		/// <summary>
		/// Index 0 does nothing. Index 1 starts a selection. Indexes 3–6 open a value editor and
		/// return without repainting. Indexes 7–15 record drag offsets for the move handlers. Index
		/// 16 calls SetSettingToolSelect(1). Any index not listed, such as 2, only repaints.
		/// </summary>
		private void MouseDownSetting()
		{
			switch(MyHoverIndex)
			{
			// なし
			case 0:
				return;

			// 作業(カーソル)
			case 1:
				MouseDownSettingField();
				return;
			
			// 座標(X)
			case 3:
				// X and Y accept the full int range, while width and height (cases 5 and 6) are
				// limited to 1–32000. The second argument matches the MyFieldArray slot used for
				// placement.
				OpenInfoValue(MyFieldArray[0].PosX, 0, MySelectRect.X, int.MinValue, int.MaxValue);
				return;
				
			// 座標(Y)
			case 4:
				OpenInfoValue(MyFieldArray[1].PosX, 1, MySelectRect.Y, int.MinValue, int.MaxValue);
				return;
			
			// 座標(W)
			case 5:
				OpenInfoValue(MyFieldArray[2].PosX, 2, MySelectRect.Width, 1, 32000);
				return;
				
			// 座標(H)
			case 6:
				OpenInfoValue(MyFieldArray[3].PosX, 3, MySelectRect.Height, 1, 32000);
				return;		

			// スクロールバー
			case 7: // 移動
				// Stores the grab point relative to the selection's corner so the corner follows
				// the mouse without jumping. For example, grabbing pixel 30 when X is 25 stores 5;
				// moving to pixel 40 then gives X 35.
				MyMouseDownLocation.X = ((MyMouseLocation.X - MyPaintImageLocation.X) + MyScroll.PosX) / MyZoomSize - MySelectRect.X;
				MyMouseDownLocation.Y = ((MyMouseLocation.Y - MyPaintImageLocation.Y) + MyScroll.PosY) / MyZoomSize - MySelectRect.Y;
				break;

			case 8: // 左
				MyMouseDownLocation.X = ((MyMouseLocation.X - MyPaintImageLocation.X) + MyScroll.PosX) / MyZoomSize - MySelectRect.X;
				// Snapshot of the selection as it was at press, kept for the left-edge drag.
				MyMouseDownImageRect = MySelectRect;
				break;
				
			case 9: // 上
				MyMouseDownLocation.Y = ((MyMouseLocation.Y - MyPaintImageLocation.Y) + MyScroll.PosY) / MyZoomSize - MySelectRect.Y;
				MyMouseDownImageRect = MySelectRect;
				break;

			case 10: // 右
				// For the right edge the offset is taken from Width, not X, so pixel − offset
				// during the drag gives the new width directly.
				MyMouseDownLocation.X = ((MyMouseLocation.X - MyPaintImageLocation.X) + MyScroll.PosX) / MyZoomSize - MySelectRect.Width;
				break;
				
			case 11: // 下
				MyMouseDownLocation.Y = ((MyMouseLocation.Y - MyPaintImageLocation.Y) + MyScroll.PosY) / MyZoomSize - MySelectRect.Height;
				break;
				
			// 範囲スクロールバー
			case 12:
				// Cases 12–15 combine the edge rules per axis. Cases 12–14 also snapshot the
				// rectangle. Case 15 derives both sizes from offsets alone, as
				// MouseMoveDownSettingRightBottom expects.
				MyMouseDownLocation.X = ((MyMouseLocation.X - MyPaintImageLocation.X) + MyScroll.PosX) / MyZoomSize - MySelectRect.X;
				MyMouseDownLocation.Y = ((MyMouseLocation.Y - MyPaintImageLocation.Y) + MyScroll.PosY) / MyZoomSize - MySelectRect.Y;
				MyMouseDownImageRect = MySelectRect;
				break;
				
			case 13:
				MyMouseDownLocation.X = ((MyMouseLocation.X - MyPaintImageLocation.X) + MyScroll.PosX) / MyZoomSize - MySelectRect.X;
				MyMouseDownLocation.Y = ((MyMouseLocation.Y - MyPaintImageLocation.Y) + MyScroll.PosY) / MyZoomSize - MySelectRect.Height;
				MyMouseDownImageRect = MySelectRect;
				break;
				
			case 14:
				MyMouseDownLocation.X = ((MyMouseLocation.X - MyPaintImageLocation.X) + MyScroll.PosX) / MyZoomSize - MySelectRect.Width;
				MyMouseDownLocation.Y = ((MyMouseLocation.Y - MyPaintImageLocation.Y) + MyScroll.PosY) / MyZoomSize - MySelectRect.Y;
				MyMouseDownImageRect = MySelectRect;
				break;
				
			case 15:
				MyMouseDownLocation.X = ((MyMouseLocation.X - MyPaintImageLocation.X) + MyScroll.PosX) / MyZoomSize - MySelectRect.Width;
				MyMouseDownLocation.Y = ((MyMouseLocation.Y - MyPaintImageLocation.Y) + MyScroll.PosY) / MyZoomSize - MySelectRect.Height;
				break;
				
			case 16: // 除外
				SetSettingToolSelect(1);
				break;
			}

			UpdatePaint();
		}
		/// <summary>
		/// Returns true when the clipboard's "TDPaintObject" array has its element 7 set; it then
		/// shows message 33 instead of pasting. Any failure is swallowed, including missing data, a
		/// wrong type or a short array, and the code falls through to the PNG format. It returns
		/// false if neither applies.
		/// </summary>
		private bool MouseUpSettingClipboardPaintObject()
		{
			try
			{
				object[] d = (object[])Clipboard.GetData("TDPaintObject");
				bool b = (bool)d[7];
				
				if(b)
				{
					TDDrawUser.TDMessageLineWindow.ShowInformation(MyLanguage[33], null);
					return true;
				}
			}
			catch(Exception e){}
			
			if(Clipboard.ContainsData("TDImagePNG")) return MouseUpSettingClipboardImagePNG();
			return false;
		}
		/// <summary>
		/// Tries a standard clipboard image first, then the custom PNG byte format.
		/// </summary>
		private bool MouseUpSettingClipboardImageObject()
		{
			if(Clipboard.ContainsImage()) return MouseUpSettingClipboardImage();
			if(Clipboard.ContainsData("TDImagePNG")) return MouseUpSettingClipboardImagePNG();
			return false;
		}
		/// <summary>
		/// Only the PNG format is tried, so a clipboard holding just text yields false.
		/// </summary>
		private bool MouseUpSettingClipboardTextObject()
		{
			if(Clipboard.ContainsData("TDImagePNG")) return MouseUpSettingClipboardImagePNG();
			// テキスト
			return false;
		}
		
		/// <summary>
		/// Pastes a standard clipboard bitmap as the whole new item image. RemoveSetting runs
		/// first, so even a failed paste clears the selection. On success the surface, item and
		/// cached rectangles are all pointed at the new image, and OnResize relayouts for its size.
		/// </summary>
		private bool MouseUpSettingClipboardImage()
		{
			// クリップボードが画像
			RemoveSetting();
			
			try
			{
				System.Drawing.Bitmap BMP = (System.Drawing.Bitmap)Clipboard.GetImage();

				if(BMP == null)
				{
					return false;
				}

				TDDrawImage MyImage = new TDDrawImage(BMP, true);
			
				if(MyImage == null || !MyImage.HasMemory)
				{
					return false;
				}

				// MakeSettingRestore runs before the surface is replaced, in the same order as the
				// apply path.
				MakeSettingRestore();
				MyPaintSurface.SetClip(MyImage);
				
				// ペイントアイテム
				MyPaintItem.Image = MyImage;
				MyPaintItem.ImageRect = new Rectangle(new Point(0, 0), MyImage.Size);
				MyPaintItem.ImageSize = MyImage.Size;
				MyPaintImageRect = MyPaintItem.ImageRect;
				MyPaintImage = MyImage;
				
				OnResize();
				
				// These item updates and the two events repeat the PNG path line for line; keep
				// both paths in step.
				MyPaintItem.ImageID++;
				MyPaintItem.Update = true;
				MyPaintItem.ByteArray = null;
				
				if(UpdateEvent != null) UpdateEvent(WelsaTroUpdate.ProjectImage);
				if(UpdateEvent != null) UpdateEvent(WelsaTroUpdate.SettingImage);

				UpdatePaint();

				return true;
			}
			catch(Exception e){}
			
			return false;
		}
		/// <summary>
		/// Same steps as the bitmap paste, but the image is decoded from the "TDImagePNG" byte
		/// array that MouseUpSettingCopy writes. A non-image item returns false before
		/// RemoveSetting, so on that path the selection stays.
		/// </summary>
		private bool MouseUpSettingClipboardImagePNG()
		{
			// PNG paste is only allowed for image items.
			if(MyPaintItem.FileType != WelsaTroItem.File_Image)
			{
				return false;
			}

			RemoveSetting();

			try
			{
				byte[] By = (byte[])Clipboard.GetData("TDImagePNG");

				if(By == null)
				{
					return false;
				}

				TDDrawImage MyImage = TDDrawImage.FromStream(new MemoryStream(By, false));
			
				if(MyImage == null || !MyImage.HasMemory)
				{
					return false;
				}

				MakeSettingRestore();
				MyPaintSurface.SetClip(MyImage);
				
				// ペイントアイテム
				MyPaintItem.Image = MyImage;
				MyPaintItem.ImageRect = new Rectangle(new Point(0, 0), MyImage.Size);
				MyPaintItem.ImageSize = MyImage.Size;
				MyPaintImageRect = MyPaintItem.ImageRect;
				MyPaintImage = MyImage;
				
				OnResize();
				
				MyPaintItem.ImageID++;
				MyPaintItem.Update = true;
				MyPaintItem.ByteArray = null;
				
				if(UpdateEvent != null) UpdateEvent(WelsaTroUpdate.ProjectImage);
				if(UpdateEvent != null) UpdateEvent(WelsaTroUpdate.SettingImage);

				UpdatePaint();

				return true;
			}
			catch(Exception e){}
			
			return false;
		}
		private bool MouseUpSettingClipboardText()
		{
			// クリップボードがテキスト
			return false;
		}
		/// <summary>
		/// MyClipboardIndex picks the paste routine. It runs only for a non-null image item, and
		/// success returns quietly. Otherwise message m is shown: 21 for image cases, 22 for text,
		/// 20 for a paint object. Case 2's routine always returns false, so that case always shows
		/// message 22. An index outside 1–6 leaves m at −1 and shows nothing.
		/// </summary>
		private void MouseUpSettingClipboard()
		{
			int m = -1;
			
			switch(MyClipboardIndex)
			{
			case 1:
				m = 21;
				if(MyPaintItem != null && MyPaintItem.FileType == WelsaTroItem.File_Image && MouseUpSettingClipboardImage())
					return;
				break;
				
			case 2:
				m = 22;
				if(MyPaintItem != null && MyPaintItem.FileType == WelsaTroItem.File_Image && MouseUpSettingClipboardText())
					return;
				break;
				
			case 3:
				m = 21;
				if(MyPaintItem != null && MyPaintItem.FileType == WelsaTroItem.File_Image && MouseUpSettingClipboardImagePNG())
					return;
				break;
				
			case 4:
				m = 20;
				if(MyPaintItem != null && MyPaintItem.FileType == WelsaTroItem.File_Image && MouseUpSettingClipboardPaintObject())
					return;
				break;
				
			case 5:
				m = 21;
				if(MyPaintItem != null && MyPaintItem.FileType == WelsaTroItem.File_Image && MouseUpSettingClipboardImageObject())
					return;
				break;
				
			case 6:
				m = 22;
				if(MyPaintItem != null && MyPaintItem.FileType == WelsaTroItem.File_Image && MouseUpSettingClipboardTextObject())
					return;
				break;
			}
			
			if(m == -1) return;
			
			TDMessageLineWindow.ShowInformation(MyLanguage[m], null);
		}
		/// <summary>
		/// Ends a new-selection drag. It stops auto-scroll and resets the hover index to 0, so the
		/// next move re-hit-tests. It also shows the setting buttons and hides setting field 2
		/// unless the item is an image or animation.
		/// </summary>
		private void MouseUpSettingField()
		{
			if(!MySettingToolSelect)
				return;

			MyScroll.AutoStop();
			MyHoverIndex = 0;
			SetInfoRect(MySelectRect);
			SetSettingButtonVisible(true);
			
			if(MyPaintItem.FileType != WelsaTroItem.File_Image && MyPaintItem.FileType != WelsaTroItem.File_Animation)
			{
				MySettingFieldArray[2].Visible = false;
			}
			
			MakeSettingFieldSelectRect();
			
			UpdatePaint();
		}
		/// <summary>
		/// Crops the item to the selection. The rectangle is first passed through GetImageRect, and
		/// a resulting zero width cancels the selection. Images get a restore point and raise both
		/// update events. Animations get no restore point; they are resized and shifted by the
		/// negated selection origin, so X 10, Y 5 gives UpdateSize(−10, −5). Other file types only
		/// repaint.
		/// </summary>
		private void MouseUpSettingApply()
		{
			switch(MyPaintItem.FileType)
			{
			case WelsaTroItem.File_Image:
				MakeSettingRestore();
				
				MySelectRect = MyPaintSurface.GetImageRect(MySelectRect);
				
				if(MySelectRect.Width == 0)
				{
					RemoveSetting();
					return;
				}

				// If the allocation fails (HasMemory false), the selection is dropped and nothing
				// is cropped.
				TDDraw.TDDrawImage MyImage = new TDDraw.TDDrawImage(MySelectRect.Width, MySelectRect.Height, false);
				
				if(!MyImage.HasMemory)
				{
					RemoveSetting();
					return;
				}

				MyPaintSurface.CopyToImage(MyImage, MySelectRect.X, MySelectRect.Y);
				MyPaintSurface.SetClip(MyImage);

				SetSettingPaintImage(MyImage);
				
				if(UpdateEvent != null) UpdateEvent(WelsaTroUpdate.ProjectImage);
				if(UpdateEvent != null) UpdateEvent(WelsaTroUpdate.SettingImage);

				break;
			
			case WelsaTroItem.File_Animation:
				MySelectRect = MyPaintSurface.GetImageRect(MySelectRect);

				if(MySelectRect.Width == 0)
				{
					RemoveSetting();
					return;
				}

				TDDraw.TDDrawImage MyImageMedia = new TDDraw.TDDrawImage(MySelectRect.Width, MySelectRect.Height, false);
				
				if(!MyImageMedia.HasMemory)
				{
					RemoveSetting();
					return;
				}

				MyPaintSurface.CopyToImage(MyImageMedia, MySelectRect.X, MySelectRect.Y);
				MyPaintSurface.SetClip(MyImageMedia);

				MyAnimationMain.Width = MyImageMedia.Width;
				MyAnimationMain.Height = MyImageMedia.Height;
				MyAnimationMain.UpdateSize(-MySelectRect.X, -MySelectRect.Y);
				
				SetSettingPaintImage(MyImageMedia);
				
				SetProjectInfoPaint();

				if(UpdateEvent != null) UpdateEvent(WelsaTroUpdate.SettingImage);

				break;
			}

			UpdatePaint();
		}
		/// <summary>
		/// Copies the clipped selection when one is shown; otherwise it copies the whole current
		/// image. Images in plain image draw mode go out as a standard bitmap, and others as PNG
		/// bytes under "TDImagePNG". The second SetDataObject argument asks Windows to keep the
		/// data after the program exits. Errors are ignored, and the selection is removed in every
		/// case.
		/// </summary>
		private void MouseUpSettingCopy()
		{
			TDDrawImage MyImage = MyPaintImage;

			if(MyShowSelect)
			{
				Rectangle SI = MyPaintSurface.GetImageRect(MySelectRect);
				
				if(SI.Width == 0)
				{
					RemoveSetting();
					return;
				}

				MyImage = new TDDraw.TDDrawImage(SI.Width, SI.Height, false);
				MyPaintSurface.CopyToImage(MyImage, SI.X, SI.Y);
			}

			try
			{
				DataObject DO = new DataObject();
				
				if(MyImage.GetDrawMode() == TDDrawMode.Image)
				{
					DO.SetImage(MyImage.ToBitmap(true));
				}
				else
				{
					DO.SetData("TDImagePNG", MyImage.ToArrayImage(ImageFormat.Png));
				}

				Clipboard.SetDataObject(DO, true);
			}
			catch(Exception e){}

			RemoveSetting();
		}
		private void MouseUpSettingRemove()
		{
			RemoveSetting();
		}
		/// <summary>
		/// Finishes the press started for the hover index. Cases 0 and 1 return before the final
		/// repaint.
		/// </summary>
		private void MouseUpSetting()
		{
			switch(MyHoverIndex)
			{
			case 0: return;

			// 選択範囲
			case 1:
				MouseUpSettingField();
				return;

			// 範囲クリップボードコピー
			case 2:
				MouseUpSettingClipboard();
				break;
				
			// 範囲を適用
			case 17:
				MouseUpSettingApply();
				break;
				
			// 範囲コピー
			case 18:
				MouseUpSettingCopy();
				break;
				
			// 選択を除外
			case 19:
				MouseUpSettingRemove();
				break;

			// スクロールバー
			default:
				// Indexes 7–15 were handle drags. The rectangle is finalised and the auto-scroll
				// started during the move is stopped.
				if(MyHoverIndex >= 7 && MyHoverIndex <= 15)
				{
					MakeSettingFieldSelectRect();
					MyScroll.AutoStop();
				}
				break;
			}

			UpdatePaint();
		}
		/// <summary>
		/// Hit-tests the mouse in priority order. Paint-tool fields 0–9 come first, only while the
		/// tool panel is shown, then fields 10–18. Next comes the clipboard field, which returns 2,
		/// and the palette, which returns 3 and writes the colour ID to Index. Then MyFieldArray is
		/// checked, with its first four entries fixed and the rest scrolled. A null item returns 0;
		/// anything unmatched is the canvas, 1. Right and Bottom are exclusive.
		/// </summary>
		private int GetPaintHoverIndex(ref int Index)
		{
			if(MyPaintItem == null)
			{
				return 0;
			}

			int cx = MyMouseLocation.X;
			int cy = MyMouseLocation.Y;

			if(MyShowPaintTool)
			{
				for(int i=0; i<=9; i++)
				{
					TDField Item = MyPaintFieldArray[i];
				
					if(Item.Visible && cx >= Item.PosX && cx < Item.Right && cy >= Item.PosY && cy < Item.Bottom)
					{
						return Item.ID;
					}
				}
			}

			for(int i=10; i<=18; i++)
			{
				TDField Item = MyPaintFieldArray[i];
				
				if(Item.Visible && cx >= Item.PosX && cx < Item.Right && cy >= Item.PosY && cy < Item.Bottom)
				{
					return Item.ID;
				}
			}
				
			// クリップボード-クリック
			if(MyClipboardImage != null && MyShowClipboard)
			{
				TDField Item = MyPaintFieldArray[19];
				
				if(cx >= Item.PosX && cx < Item.Right && cy >= Item.PosY && cy < Item.Bottom)
				{
					return 2;
				}
			}

			if(!MyUsePaintMultiColor)
			{
				if(MyPaintColorFieldArray != null)
				{
					foreach(TDField Item in MyPaintColorFieldArray)
					{
						// The palette scan stops at the first hidden entry, so visible colours
						// must come before hidden ones.
						if(!Item.Visible)
							break;

						if(cx >= Item.PosX && cx < Item.Right && cy >= Item.PosY && cy < Item.Bottom)
						{
							Index = Item.ID;
							
							return 3;
						}
					}
				}
			}
			
			if(MyFieldArray != null)
			{
				// 動かないコントロール
				for(int i=0; i<=3; i++)
				{
					TDField Item = MyFieldArray[i];

					if(cx >= Item.PosX && cx < Item.Right && cy >= Item.PosY && cy < Item.Bottom)
					{
						return Item.ID;
					}
				}

				// スクロールするコントロール
				cx += MyScroll.PosX;
				cy += MyScroll.PosY;
			
				for(int i=4; i<MyFieldArray.Length; i++)
				{
					TDField Item = MyFieldArray[i];

					if(cx >= Item.PosX && cx < Item.Right && cy >= Item.PosY && cy < Item.Bottom)
					{
						return Item.ID;
					}
				}
			}

			return 1;
		}
		/// <summary>
		/// Places the brush so that it is centred on the mouse pixel. For example, size 5 gives h
		/// 2, so mouse pixel 20 puts the top-left at 18, covering 18–22. The display location is
		/// only pixel × zoom, without location or scroll. It returns true only when the pixel
		/// changed.
		/// </summary>
		private bool MouseMovePaintCursorLocation()
		{
			int z = MyZoomSize;
			int h = MyPaintCursorSize / 2;
			int nx = (((MyMouseLocation.X - MyPaintImageLocation.X) + MyScroll.PosX) / z) - h;
			int ny = (((MyMouseLocation.Y - MyPaintImageLocation.Y) + MyScroll.PosY) / z) - h;

			if(MyCursorLocation.X == nx && MyCursorLocation.Y == ny)
			{
				return false;
			}

			MyCursorLocation.X = nx;
			MyCursorLocation.Y = ny;
			MyCursorDisplayLocation.X = nx * z;
			MyCursorDisplayLocation.Y = ny * z;
			
			return true;
		}
		/// <summary>
		/// When both hover and colour index are unchanged, the method only tracks the canvas
		/// cursor, or resets the tip and cursor if Activated. Otherwise it re-enters the new
		/// region: it hides the tip, sets the cursor and shows the tooltip or size display for that
		/// index.
		/// </summary>
		private void MouseMovePaint(bool Activated)
		{
			int ColorIndex = - 1;
			int NowIndex = GetPaintHoverIndex(ref ColorIndex);

			if(MyHoverIndex == NowIndex && MyColorIndex == ColorIndex)
			{
				if(!Activated)
				{
					if(MyShowPreview)
					{
						return;
					}

					if(NowIndex == 1 && MouseMovePaintCursorLocation())
					{
						SetInfoColor(MyPaintSurface.GetPixelColor(MyCursorLocation.X, MyCursorLocation.Y));
						SetInfoLocation(MyCursorLocation.X, MyCursorLocation.Y);

						UpdatePaintCursorImage();
						UpdatePaint();
					}
				}
				else
				{
					TDDrawUser.TDTipWindow.HideTip();
					MyDevice.Cursor = Cursors.Default;
				}

				return;
			}
			
			TDDrawUser.TDTipWindow.HideTip();

			MyShowCursor = false;
			MyShowInfoColor = false;
			MyHoverIndex = NowIndex;
			MyColorIndex = ColorIndex;

			switch(MyHoverIndex)
			{
			case 0:
				MyDevice.Cursor = Cursors.Default;
				break;

			case 1:
				if(MyShowPreview)
				{
					MyDevice.Cursor = Cursors.Default;
				}
				else
				{
					MyDevice.Cursor = TDSymbolCursors.Hide;
					MyShowCursor = true;
					// An impossible X makes the equality check fail, so the location and its
					// display position are always recomputed on entry.
					MyCursorLocation.X = int.MinValue;
					MouseMovePaintCursorLocation();
					MyShowInfoColor = true;
					SetInfoColor(MyPaintSurface.GetPixelColor(MyCursorLocation.X, MyCursorLocation.Y));
					SetInfoLocation(MyCursorLocation.X, MyCursorLocation.Y);
					
					UpdatePaintCursorImage();
				}
				break;
				
			case 2:
				ShowPaintToolTip(null, 19);
				break;
				
			case 3:
				ShowPaintColorTip(ColorIndex);
				break;
			}

			// Item IDs 19–37 map to tool tips 0–18, and IDs 4–17 show the cursor-size display. The
			// ranges overlap at 17, so 17 triggers both.
			if(MyHoverIndex >= 19 && MyHoverIndex <= 37)
			{
				ShowPaintToolTip("Tool", MyHoverIndex - 19);
			}
			
			if(MyHoverIndex >= 4 && MyHoverIndex <= 17)
			{
				ShowPaintCursorSize(MyHoverIndex);
			}

			UpdatePaint(true);
		}
		private void MouseLeavePaint()
		{
			MyShowCursor = false;
			MyShowInfoColor = false;
			TDDrawUser.TDTipWindow.HideTip();
			
			MyHoverIndex = 0;
			MyColorIndex = - 1;
			
			UpdatePaint(true);
		}
		/// <summary>
		/// Normalises anchor and current pixel into a rectangle of at least 1×1. For example,
		/// anchor 10 and pixel 6 give X 6, W 4, while equal values give W 1. It returns false if
		/// nothing changed, so callers skip redrawing.
		/// </summary>
		private bool MouseMoveDownPaintImageRect()
		{
			int z = MyZoomSize;
			int ax;
			int ay;
			int aw;
			int ah;
			
			int lx = MyPaintImageLocation.X;
			int ly = MyPaintImageLocation.Y;
			int x = MyScroll.PosX;
			int y = MyScroll.PosY;
			
			int px = (MyMouseLocation.X + x - lx) / z;
			int py = (MyMouseLocation.Y + y - ly) / z;
			
			// 横
			if(px > MyMouseDownLocation.X)
			{
				ax = MyMouseDownLocation.X;
				aw = px - ax;
			}
			else
			{
				ax = px;
				aw = MyMouseDownLocation.X - ax;
			}
			if(aw < 1) aw = 1;
			
			// 縦
			if(py > MyMouseDownLocation.Y)
			{
				ay = MyMouseDownLocation.Y;
				ah = py - ay;
			}
			else
			{
				ay = py;
				ah = MyMouseDownLocation.Y - ay;
			}
			if(ah < 1) ah = 1;

			if(MyPreviewImageRect.X == ax && MyPreviewImageRect.Y == ay && MyPreviewImageRect.Width == aw && MyPreviewImageRect.Height == ah)
			{
				return false;
			}
			
			MyPreviewImageRect.X = ax;
			MyPreviewImageRect.Y = ay;
			MyPreviewImageRect.Width = aw;
			MyPreviewImageRect.Height = ah;
			
			ResizePaintPreviewImage();
			
			return true;
		}
		/// <summary>
		/// The bounding box spans both endpoints, widened by half the line size before and the rest
		/// after. For example, size 5 (w 2) with anchor 10 and pixel 20 gives X 8, W 15. Width and
		/// height are therefore never below the line size.
		/// </summary>
		private bool MouseMoveDownPaintImageLine()
		{
			int z = MyZoomSize;
			int w = MyPaintLineSize / 2;
			int ax;
			int ay;
			int aw;
			int ah;

			int lx = MyPaintImageLocation.X;
			int ly = MyPaintImageLocation.Y;
			int x = MyScroll.PosX;
			int y = MyScroll.PosY;

			int px = (MyMouseLocation.X + x - lx) / z;
			int py = (MyMouseLocation.Y + y - ly) / z;

			// 横
			if(px > MyMouseDownLocation.X)
			{
				ax = MyMouseDownLocation.X - w;
				aw = px - ax + (MyPaintLineSize - w);
			}
			else
			{
				ax = px - w;
				aw = MyMouseDownLocation.X - ax + (MyPaintLineSize - w);
			}
			
			// 縦
			if(py > MyMouseDownLocation.Y)
			{
				ay = MyMouseDownLocation.Y - w;
				ah = py - ay + (MyPaintLineSize - w);;
			}
			else
			{
				ay = py - w;
				ah = MyMouseDownLocation.Y - ay + (MyPaintLineSize - w);;
			}
			
			// The flag is cleared when the line runs up-right or down-left. It stays set for the
			// other diagonal and for purely horizontal or vertical lines.
			MyUsePaintLineLeft = true;
			
			if(px > MyMouseDownLocation.X && py < MyMouseDownLocation.Y)
			{
				MyUsePaintLineLeft = false;
			}

			if(px < MyMouseDownLocation.X && py > MyMouseDownLocation.Y)
			{
				MyUsePaintLineLeft = false;
			}

			if(MyPreviewImageRect.X == ax && MyPreviewImageRect.Y == ay && MyPreviewImageRect.Width == aw && MyPreviewImageRect.Height == ah)
			{
				return false;
			}
			
			MyPreviewImageRect.X = ax;
			MyPreviewImageRect.Y = ay;
			MyPreviewImageRect.Width = aw;
			MyPreviewImageRect.Height = ah;
			
			ResizePaintPreviewImage();
					
			return true;
		}
		/// <summary>
		/// Extends a freehand stroke by one brush stamp. The brush top-left is stored in
		/// MyMouseDownLocation, and the method returns false if it has not moved. The preview grows
		/// to cover the stamp, and the point is recorded even when the rectangle stays the same,
		/// hence true.
		/// </summary>
		private bool MouseMoveDownPaintImagePixel()
		{
			int z = MyZoomSize;
			int w = MyPaintLineSize / 2;
			int ax;
			int ay;
			int aw;
			int ah;

			int lx = MyPaintImageLocation.X;
			int ly = MyPaintImageLocation.Y;
			int x = MyScroll.PosX;
			int y = MyScroll.PosY;

			int px = (MyMouseLocation.X + x - lx) / z - w;
			int py = (MyMouseLocation.Y + y - ly) / z - w;

			if(MyMouseDownLocation.X == px && MyMouseDownLocation.Y == py)
			{
				return false;
			}
			
			MyMouseDownLocation.X = px;
			MyMouseDownLocation.Y = py;

			// 横
			if(MyPreviewImageRect.X > px)
			{
				ax = px;
				aw = MyPreviewImageRect.Right - px;
			}
			else if(MyPreviewImageRect.Right < px + MyPaintLineSize)
			{
				ax = MyPreviewImageRect.X;
				aw = px + MyPaintLineSize - MyPreviewImageRect.X;
			}
			else
			{
				ax = MyPreviewImageRect.X;
				aw = MyPreviewImageRect.Width;
			}
			
			// 縦
			if(MyPreviewImageRect.Y > py)
			{
				ay = py;
				ah = MyPreviewImageRect.Bottom - py;
			}
			else if(MyPreviewImageRect.Bottom < py + MyPaintLineSize)
			{
				ay = MyPreviewImageRect.Y;
				ah = py + MyPaintLineSize - MyPreviewImageRect.Y;
			}
			else
			{
				ay = MyPreviewImageRect.Y;
				ah = MyPreviewImageRect.Height;
			}
			
			// Left or upward growth adds the same amount to MyPaintPixelLocation, so rectangle X
			// plus MyPaintPixelLocation.X stays constant. For example, X 10 with offset 0 becomes
			// X 7 with offset 3. Points already in MyPaintPixelList therefore need no rewriting.
			if(MyPreviewImageRect.X > ax)
			{
				MyPaintPixelLocation.X += MyPreviewImageRect.X - ax;
			}

			if(MyPreviewImageRect.Y > ay)
			{
				MyPaintPixelLocation.Y += MyPreviewImageRect.Y - ay;
			}
			
			MyPaintPixelList.Add(new Point(MyMouseDownLocation.X - ax - MyPaintPixelLocation.X, MyMouseDownLocation.Y - ay - MyPaintPixelLocation.Y));
			
			if(MyPreviewImageRect.X == ax && MyPreviewImageRect.Y == ay && MyPreviewImageRect.Width == aw && MyPreviewImageRect.Height == ah)
			{
				return true;
			}
			
			MyPreviewImageRect.X = ax;
			MyPreviewImageRect.Y = ay;
			MyPreviewImageRect.Width = aw;
			MyPreviewImageRect.Height = ah;
			
			ResizePaintPreviewImage();
			
			return true;
		}
		/// <summary>
		/// Routes a paint drag by tool. Shape, line and pixel tools redraw their preview only when
		/// the preview rectangle changed. Tools 0 and 1 only repaint, and an unknown index skips
		/// drawing but still updates the info rectangle.
		/// </summary>
		private void MouseMoveDownPaintImage()
		{
			switch(MyPaintToolIndex)
			{
			case 0: // 自由ペイント
				UpdatePaint();
				return;
				
			case 1: // スポイト
				UpdatePaint();
				return;
				
			case 2: // 四角
				if(!MouseMoveDownPaintImageRect())
					return;

				DrawPaintPreviewFillRect();
				break;
				
			case 3: // 角四角
				if(!MouseMoveDownPaintImageRect())
					return;

				DrawPaintPreviewFillRoundRect();
				break;
				
			case 4: // 円
				if(!MouseMoveDownPaintImageRect())
					return;

				DrawPaintPreviewFillEllipse();
				break;
				
			case 5: // 線四角
				if(!MouseMoveDownPaintImageRect())
					return;

				DrawPaintPreviewRect();
				break;
				
			case 6: // 線角四角
				if(!MouseMoveDownPaintImageRect())
					return;

				DrawPaintPreviewRoundRect();
				break;
				
			case 7: // 線円
				if(!MouseMoveDownPaintImageRect())
					return;

				DrawPaintPreviewEllipse();
				break;
				
			case 8: // 線
				if(!MouseMoveDownPaintImageLine())
					return;

				DrawPaintPreviewLine();
				break;
				
			case 9: // 点
				if(!MouseMoveDownPaintImagePixel())
					return;
				
				MyShowPaintCursorCross = true;
				
				DrawPaintPreviewPixel();
				break;
			}

			SetInfoRect(MyPreviewImageRect);
			UpdatePaint();
		}
		/// <summary>
		/// Sets the preview rotation from the drag. The preview's screen centre (px, py) is
		/// compared with the mouse position shifted by the value stored at press. The
		/// law-of-cosines term reduces to c2 / b, so the angle is acos(c2 / b), in the range 0–180,
		/// mirrored to 360 − angle when c1 is negative. For example, c2 = 1 and c1 = 1 give 45; c1
		/// = −1 gives 315.
		/// </summary>
		private void MouseMoveDownPaintRotation()
		{
			int ox = MyScroll.PosX;
			int oy = MyScroll.PosY;
			
			
			int px = (MyPaintImageLocation.X - ox) + MyPreviewImageRect.X * MyZoomSize;
			int py = (MyPaintImageLocation.Y - oy) + MyPreviewImageRect.Y * MyZoomSize;
			
			int sx = MyPreviewImageRect.Width * MyZoomSize;
			int sy = MyPreviewImageRect.Height * MyZoomSize;
			
			px += sx / 2;
			py += sy / 2;
			
			int mx = MyMouseLocation.X - MyMouseDownLocation.X;
			int my = MyMouseLocation.Y - MyMouseDownLocation.Y;
			
			// マウスを基点（px, py）から中心にした位置（mx, my）に移動
			int c1 = py - my;
			int c2 = px - mx;
			double b = Math.Pow((c1 * c1) + (c2 * c2), 0.5);
			
			// A zero c2 is answered directly as 90 or 270 to avoid dividing by zero. Both values
			// zero also yields 90.
			if(c1 < 0)
			{
				if(c2 == 0)
				{
					PaintRotationAngle = 270;
				}
				else
				{
					PaintRotationAngle = 360 - (Math.Acos(((b * b) + (c2 * c2) - (c1 * c1)) / (2 * b * c2)) * 180 / Math.PI);
				}
			}
			else
			{
				if(c2 == 0)
				{
					PaintRotationAngle = 90;
				}
				else
				{
					PaintRotationAngle = (Math.Acos(((b * b) + (c2 * c2) - (c1 * c1)) / (2 * b * c2)) * 180 / Math.PI);
				}
			}

			UpdatePaintPreview();

			if(UpdateEvent != null) UpdateEvent(WelsaTroUpdate.PaintRotationAngle);
			UpdatePaint();
		}
		/// <summary>
		/// Moves the preview by current pixel minus the offset stored at press. The preview image
		/// is regenerated only when MyUsePaintOver is off or MyUsePaintAlpha is on; otherwise only
		/// the position and repaint change.
		/// </summary>
		private void MouseMoveDownPaintMove()
		{
			int nx = ((MyMouseLocation.X - MyPaintImageLocation.X) + MyScroll.PosX) / MyZoomSize - MyMouseDownLocation.X;
			int ny = ((MyMouseLocation.Y - MyPaintImageLocation.Y) + MyScroll.PosY) / MyZoomSize - MyMouseDownLocation.Y;
			
			if(MyPreviewImageRect.X == nx && MyPreviewImageRect.Y == ny)
			{
				return;
			}

			MyPreviewImageRect.X = nx;
			MyPreviewImageRect.Y = ny;
			
			SetInfoRect(MyPreviewImageRect);

			if(!MyUsePaintOver || MyUsePaintAlpha)
			{
				UpdatePaintPreview();
			}

			UpdatePaint();
		}
		/// <summary>
		/// Drags the preview's left edge while keeping the press snapshot's right edge fixed. Width
		/// cannot drop below MyPaintCursorSize. For example, with right 50 and size 4, x 48 would
		/// give width 2, so x becomes 46 and width 4.
		/// </summary>
		private void MouseMoveDownPaintLeft()
		{
			int nx = ((MyMouseLocation.X - MyPaintImageLocation.X) + MyScroll.PosX) / MyZoomSize - MyMouseDownLocation.X;
			int nw = MyMouseDownImageRect.Right - nx;

			if(nw < MyPaintCursorSize)
			{
				nx = MyMouseDownImageRect.Right - MyPaintCursorSize;
				nw = MyPaintCursorSize;
			}
			
			if(MyPreviewImageRect.X == nx && MyPreviewImageRect.Width == nw)
			{
				return;
			}

			MyPreviewImageRect.X = nx;
			MyPreviewImageRect.Width = nw;
			
			SetInfoRect(MyPreviewImageRect);
			
			ResizePaintPreviewImage();
			UpdatePaintPreview();
					
			UpdatePaint();
		}
	}
}
