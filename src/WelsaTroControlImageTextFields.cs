/*
 * Lays out and maintains the clickable fields for the control's image and text editing modes: tool
 * buttons in a left column, action buttons along the top, numeric info fields in a bottom row, and
 * the body, resize handles and rotation lever around a selection or preview. Each field's ID is
 * what ShowImageCursorSize and ShowTextCursorSize switch on to pick a cursor and tooltip.
 * Selecting a tool swaps the painted image, zoom and scroll, shows or hides the preview, rebuilds
 * MyFieldArray, and raises UpdateEvent. MyPreviewImage is reallocated only when its required size
 * changes. For text, MakeTextSize must run before MakeTextMemoryMask and MakeTextPreview, because
 * both read MyTextSize and MyTextBeginX.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using TDMedia;
using TDDraw;

namespace WelsaTro
{
	public partial class WelsaTroControl : TDDrawControl
	{
		/// <summary>
		/// Routes an entered number by MyInfoValueIndex: 0 sets X, 1 sets Y, 2 sets width and 3
		/// sets height; any other index is ignored.
		/// </summary>
		private void UpdatePaintPreviewValue(int Value)
		{
			switch (MyInfoValueIndex)
			{
				case 0:
				UpdatePaintPreviewPosX(Value); break;
				case 1:
				UpdatePaintPreviewPosY(Value); break;
				case 2:
				UpdatePaintPreviewWidth(Value); break;
				case 3:
				UpdatePaintPreviewHeight(Value); break;
			}
		}
		/// <summary>
		/// The tip is anchored at the field's top-left, converted to screen coordinates by adding
		/// the MyDisplayRect offset, and sized to the field. A Language of -1 uses the passed Text;
		/// any other value indexes MyLanguage.
		/// </summary>
		private void ShowImageToolTip(string Text, int FieldIndex)
		{
			TDDrawUser.TDField TDField = MyImageFieldArray[FieldIndex];
			MyTipItem.ScreenPoint = MyDevice.PointToScreen(MyDisplayRect.X + TDField.PosX, MyDisplayRect.Y + TDField.PosY);
			MyTipItem.ScreenSize = TDField.Size;
			if (TDField.Language == -1)
			{
				MyTipItem.Text = Text;
			}
			else
			{
				MyTipItem.Text = MyLanguage[TDField.Language];
			}
			MyDevice.Cursor = Cursors.Hand;
			TDDrawUser.TDTipWindow.ShowTip(MyTipItem, 1000);
		}
		/// <summary>
		/// MyImageListFieldArray and MyImageList are both read at MyImageIndex, so they must be
		/// parallel. A rect of (10, 20, 64, 32) shows as "10 / 20  -  64 x 32".
		/// </summary>
		private void ShowImageListToolTip()
		{
			TDDrawUser.TDField TDField = MyImageListFieldArray[MyImageIndex];
			MyTipItem.ScreenPoint = MyDevice.PointToScreen(MyDisplayRect.X + TDField.PosX, MyDisplayRect.Y + TDField.PosY);
			MyTipItem.ScreenSize = TDField.Size;
			Rectangle Rect = MyImageList[MyImageIndex].Rect;
			MyTipItem.Text = Rect.X + " / " + Rect.Y + "  -  " + Rect.Width + " x " + Rect.Height;
			MyDevice.Cursor = Cursors.Hand;
			TDDrawUser.TDTipWindow.ShowTip(MyTipItem, 1000);
		}
		/// <summary>
		/// IDs 4–7 are the info fields; each gets an I-beam and the tooltip for info field 0–3. ID
		/// 8 is the rotation lever and 9 the body. IDs 10–13 are the left, top, right and bottom
		/// edges. Corners 14 (top-left) and 17 (bottom-right) use NWSE, while 15 (bottom-left) and
		/// 16 (top-right) use NESW. Any other ID leaves the cursor unchanged.
		/// </summary>
		private void ShowImageCursorSize(int Index)
		{
			switch (Index)
			{
				case 4 :
				MyDevice.Cursor = Cursors.IBeam;
				ShowFieldToolTip(null, 0, 39);
				break;
				case 5 :
				MyDevice.Cursor = Cursors.IBeam;
				ShowFieldToolTip(null, 1, 40);
				break;
				case 6 :
				MyDevice.Cursor = Cursors.IBeam;
				ShowFieldToolTip(null, 2, 41);
				break;
				case 7 :
				MyDevice.Cursor = Cursors.IBeam;
				ShowFieldToolTip(null, 3, 42);
				break;
				case 8 :
				MyDevice.Cursor = Cursors.Hand;
				break;
				case 9 :
				MyDevice.Cursor = Cursors.SizeAll;
				break;
				case 10 :
				MyDevice.Cursor = Cursors.SizeWE;
				break;
				case 11:
				MyDevice.Cursor = Cursors.SizeNS;
				break;
				case 12:
				MyDevice.Cursor = Cursors.SizeWE;
				break;
				case 13:
				MyDevice.Cursor = Cursors.SizeNS;
				break;
				case 14:
				MyDevice.Cursor = Cursors.SizeNWSE;
				break;
				case 15:
				MyDevice.Cursor = Cursors.SizeNESW;
				break;
				case 16:
				MyDevice.Cursor = Cursors.SizeNESW;
				break;
				case 17:
				MyDevice.Cursor = Cursors.SizeNWSE;
				break;
			}
		}
		/// <summary>
		/// Places a tool button in the left column at MyFieldPadding.Left and returns the Y for the
		/// next one, so calls can be chained. For example, PosY 10 with button height 24 and
		/// distance 4 returns 38.
		/// </summary>
		private int SetImageToolField(bool Visible, int PosY, int Index, int ID, int Symbol, int Language)
		{
			MyImageFieldArray[Index].Visible = Visible;
			MyImageFieldArray[Index].ID = ID;
			MyImageFieldArray[Index].Symbol = Symbol;
			MyImageFieldArray[Index].Language = Language;
			MyImageFieldArray[Index].PosX = MyFieldPadding.Left;
			MyImageFieldArray[Index].PosY = PosY;
			MyImageFieldArray[Index].Size = MyButtonSize;
			return PosY + MyButtonSize.Height + MyFieldDistance;
		}
		/// <summary>
		/// Places a button in the top row at MyFieldPadding.Top and returns the X for the next
		/// button. This overload always makes the field visible.
		/// </summary>
		private int SetImageButtonField(int PosX, int Index, int ID, int Symbol, int Language)
		{
			MyImageFieldArray[Index].Visible = true;
			MyImageFieldArray[Index].ID = ID;
			MyImageFieldArray[Index].Symbol = Symbol;
			MyImageFieldArray[Index].Language = Language;
			MyImageFieldArray[Index].PosX = PosX;
			MyImageFieldArray[Index].PosY = MyFieldPadding.Top;
			MyImageFieldArray[Index].Size = MyButtonSize;
			return PosX + MyButtonSize.Width + MyFieldDistance;
		}
		/// <summary>
		/// Has the same geometry as the overload above, but the caller chooses visibility.
		/// </summary>
		private int SetImageButtonField(bool Visible, int PosX, int Index, int ID, int Symbol, int Language)
		{
			MyImageFieldArray[Index].Visible = Visible;
			MyImageFieldArray[Index].ID = ID;
			MyImageFieldArray[Index].Symbol = Symbol;
			MyImageFieldArray[Index].Language = Language;
			MyImageFieldArray[Index].PosX = PosX;
			MyImageFieldArray[Index].PosY = MyFieldPadding.Top;
			MyImageFieldArray[Index].Size = MyButtonSize;
			return PosX + MyButtonSize.Width + MyFieldDistance;
		}
		/// <summary>
		/// Unlike the other setters, this leaves Visible, Symbol and Select untouched, and the
		/// caller supplies the size.
		/// </summary>
		private void SetImageClipboardField(int PosX, int PosY, int Index, int ID, int Language, Size Size)
		{
			MyImageFieldArray[Index].ID = ID;
			MyImageFieldArray[Index].Language = Language;
			MyImageFieldArray[Index].PosX = PosX;
			MyImageFieldArray[Index].PosY = PosY;
			MyImageFieldArray[Index].Size = Size;
		}
		/// <summary>
		/// Picking the tool that is already selected returns at once, with no event and no mode
		/// change. Otherwise the old tool is deselected and the index is stored before UpdateEvent
		/// fires.
		/// </summary>
		private void SetImageToolSelect(int Index)
		{
			if (MyImageFieldArray[Index].Select)
			{
				return;
			}
			MyImageFieldArray[MyImageToolIndex].Select = false;
			MyImageFieldArray[Index].Select = true;
			MyImageToolIndex = Index;
			if (UpdateEvent != null)
			{
				UpdateEvent(WelsaTroUpdate.ImageToolIndex);
			}
			// Tool 1 shows the clipboard image on the paint surface, tool 2 returns to the paint
			// item with a plain preview, and tool 3 does the same with rotation.
			switch (Index)
			{
				case 1 :
				// The current rect, scroll position and zoom are saved into MyImageRect,
				// MyImageScrollLocation and MyImageZoom, where ResetImagePaintItem later restores
				// them. Without a clipboard, only the selection changes.
				if (MyImageClipboard != null)
				{
					MyImageRect = MyPaintImageRect;
					MyImageScrollLocation.X = MyScroll.PosX;
					MyImageScrollLocation.Y = MyScroll.PosY;
					MyImageZoom = MyZoomSize;
					MyPaintImage = MyImageClipboard;
					MyPaintImageRect = new Rectangle(0, 0, MyImageClipboard.Width, MyImageClipboard.Height);
					MyPaintSurface.SetClip(MyImageClipboard, 0, 0, MyImageClipboard.Width, MyImageClipboard.Height);
					OnResize();
					UpdateSize();
					//取消选择
					MyShowPreview = false;
					MyShowInfoRect = false;
					// Scroll goes back to the origin, and MyFieldArray is dropped so no preview
					// handles stay hit-testable over the clipboard image.
					MyScroll.PosX = 0;
					MyScroll.PosY = 0;
					MyFieldArray = null;
					SetImagePreviewButton();
				}
				break;
				case 2 :
				// When the clipboard is the image on display, the paint item view is restored
				// first, and the preview with its handles around MyPreviewImageRect is turned back
				// on.
				if (MyImageClipboard == MyPaintImage)
				{
					ResetImagePaintItem();
					MyShowPreview = true;
					MyShowInfoRect = true;
					MyShowSelect = false;
					MakeImageFieldSizeRect();
					SetInfoRect(MyPreviewImageRect);
					SetImagePreviewButton();
				}
				// Leaving rotation clears the rotation offsets and resizes the preview buffer to
				// the unrotated size. The fields are rebuilt so the lever field disappears.
				if (MyShowImageRotation)
				{
					MyShowImageRotation = false;
					MyImageRotationRect.X = 0;
					MyImageRotationRect.Y = 0;
					ResizeImagePreview();
					UpdateImagePreview(false);
					MakeImageFieldSizeRect();
				}
				break;
				case 3 :
				if (MyImageClipboard == MyPaintImage)
				{
					ResetImagePaintItem();
					MyShowPreview = true;
					MyShowInfoRect = true;
					MyShowSelect = false;
					MakeImageFieldSizeRect();
					SetInfoRect(MyPreviewImageRect);
					SetImagePreviewButton();
				}
				// Rotation is switched on even if it is already on. ResizeImagePreview then uses
				// rotated bounds only when the aspect ratio is also kept.
				MyShowImageRotation = true;
				ResizeImagePreview();
				UpdateImagePreview(false);
				MakeImageFieldSizeRect();
				break;
			}
		}
		/// <summary>
		/// Shows or hides tool fields 1–3 together; field 0 is not touched.
		/// </summary>
		private void SetImageToolVisible(bool Visible)
		{
			MyImageFieldArray[1].Visible = Visible;
			MyImageFieldArray[2].Visible = Visible;
			MyImageFieldArray[3].Visible = Visible;
		}
		/// <summary>
		/// Fields 7, 9 and 10 are the action buttons that the Set*Button methods toggle.
		/// </summary>
		private void SetImageButtonVisible(bool Visible)
		{
			MyImageFieldArray[7].Visible = Visible;
			MyImageFieldArray[9].Visible = Visible;
			MyImageFieldArray[10].Visible = Visible;
		}
		/// <summary>
		/// Without a selection, all three buttons are hidden. With no clipboard, field 7 gets
		/// symbol 26 and language 28. With a clipboard, field 7's symbol and text depend on whether
		/// tool 1 is active, and field 9 is shown in every case that has a selection.
		/// </summary>
		private void SetImageSelectButton()
		{
			if (MyShowSelect == false)
			{
				MyImageFieldArray[7].Visible = false;
				MyImageFieldArray[9].Visible = false;
				MyImageFieldArray[10].Visible = false;
				return;
			}
			if (MyImageClipboard == null)
			{
				MyImageFieldArray[7].Visible = true;
				MyImageFieldArray[7].Symbol = 26;
				MyImageFieldArray[7].Language = 28;
				MyImageFieldArray[9].Visible = true;
				MyImageFieldArray[10].Visible = false;
			}
			else
			{
				MyImageFieldArray[7].Visible = true;
				if (MyImageToolIndex == 1)
				{
					MyImageFieldArray[7].Symbol = 26;
					MyImageFieldArray[7].Language = 28;
					// Field 10 is shown only when an image paint item exists and MyPaintItem has
					// an image group holding fewer than 100 items; a group of 99 shows it and a
					// group of 100 hides it.
					if (MyImagePaintItem == null || MyPaintItem.ImageGroup == null || MyPaintItem.ImageGroup.ItemList.Count >= 100)
					{
						MyImageFieldArray[10].Visible = false;
					}
					else
					{
						MyImageFieldArray[10].Visible = true;
					}
				}
				else
				{
					MyImageFieldArray[7].Symbol = 17;
					MyImageFieldArray[7].Language = 29;
					MyImageFieldArray[10].Visible = false;
				}
				MyImageFieldArray[9].Visible = true;
			}
		}
		/// <summary>
		/// In preview mode, field 7 takes symbol 17 and language 29. Field 10 is hidden in both
		/// branches.
		/// </summary>
		private void SetImagePreviewButton()
		{
			if (MyShowPreview)
			{
				MyImageFieldArray[7].Visible = true;
				MyImageFieldArray[7].Symbol = 17;
				MyImageFieldArray[7].Language = 29;
				MyImageFieldArray[9].Visible = true;
			}
			else
			{
				MyImageFieldArray[7].Visible = false;
				MyImageFieldArray[9].Visible = false;
			}
			MyImageFieldArray[10].Visible = false;
		}
		/// <summary>
		/// Fits Width×Height inside NewWidth×NewHeight while keeping the aspect ratio, and never
		/// scales up: a source that already fits is returned unchanged. Products use long so large
		/// sizes cannot overflow int, and a computed side of 0 becomes 1.
		/// </summary>
		private Size GetImageSize(int Width, int Height, int NewWidth, int NewHeight)
		{
			if (Width <= NewWidth && Height <= NewHeight)
			{
				return new Size(Width, Height);
			}
			long Value;
			// A portrait source first tries filling the height. For example, 100×400 into 200×200
			// gives 100*200/400 = 50, which fits, so the result is 50×200.
			if (Width < Height)
			{
				Value = (long)Width * (long)NewHeight / (long)Height;
				if (Value == 0)
				{
					Value = 1;
				}
				if (Value <= NewWidth)
				{
					return new Size((int)Value, NewHeight);
				}
			}
			// Otherwise the width is filled. For example, 400×100 into 200×200 gives 100*200/400 =
			// 50, so the result is 200×50.
			Value = (long)Height * (long)NewWidth / (long)Width;
			if (Value == 0)
			{
				Value = 1;
			}
			if (Value <= NewHeight)
			{
				return new Size(NewWidth, (int)Value);
			}
			// This is reached when the width fit overshoots the height. For example, 400×300 into
			// 200×100 gives a width-fit height of 150, which is over 100, so the height is filled
			// instead: 400*100/300 = 133, giving 133×100.
			Value = (long)Width * (long)NewHeight / (long)Height;
			if (Value == 0)
			{
				Value = 1;
			}
			return new Size((int)Value, NewHeight);
		}
		/// <summary>
		/// Rebuilds 14 field slots. Slots 0–3 are the info row, 5 is the selection body, and 6–13
		/// are handles; slot 4, the lever, stays null here.
		/// </summary>
		private void MakeImageFieldSelectRect()
		{
			MyFieldArray = new TDDrawUser.TDField[14];
			// The info row starts right of the button column and sits above the bottom padding.
			// Fields within a pair are MyFieldDistance apart, and the two pairs are separated by
			// MyFieldPadding.Horizontal.
			int PosX = MyButtonSize.Width + MyFieldPadding.Horizontal;
			int PosY = MyHeight - (MyButtonSize.Height + MyFieldPadding.Bottom);
			int Height = MyInfoFieldHeight;
			MyFieldArray[0] = new TDDrawUser.TDField(true, true, false, 4, PosX, PosY, MyInfoFieldWidths[0], Height);
			PosX += MyInfoFieldWidths[0] + MyFieldDistance;
			MyFieldArray[1] = new TDDrawUser.TDField(true, true, false, 5, PosX, PosY, MyInfoFieldWidths[1], Height);
			PosX += MyInfoFieldWidths[1] + MyFieldPadding.Horizontal;
			MyFieldArray[2] = new TDDrawUser.TDField(true, true, false, 6, PosX, PosY, MyInfoFieldWidths[2], Height);
			PosX += MyInfoFieldWidths[2] + MyFieldDistance;
			MyFieldArray[3] = new TDDrawUser.TDField(true, true, false, 7, PosX, PosY, MyInfoFieldWidths[3], Height);
			// Converts image-pixel coordinates to control coordinates by multiplying by the zoom
			// and adding the image location. For example, X 10 at zoom 4 with location 20 gives
			// 60.
			int X = MySelectRect.X * MyZoomSize + MyPaintImageLocation.X;
			int Y = MySelectRect.Y * MyZoomSize + MyPaintImageLocation.Y;
			int SelectWidth = MySelectRect.Width * MyZoomSize;
			int SelectHeight = MySelectRect.Height * MyZoomSize;
			MyFieldArray[5] = new TDDrawUser.TDField(true, true, false, 9, X, Y, SelectWidth, SelectHeight);
			// Handles are 15 pixels thick and sit outside the rectangle: edge strips along each
			// side and squares at the corners.
			int FieldSize = 15;
			MyFieldArray[6] = new TDDrawUser.TDField(true, true, false, 10, X - FieldSize, Y, FieldSize, SelectHeight);
			MyFieldArray[7] = new TDDrawUser.TDField(true, true, false, 11, X, Y - FieldSize, SelectWidth, FieldSize);
			MyFieldArray[8] = new TDDrawUser.TDField(true, true, false, 12, X + SelectWidth, Y, FieldSize, SelectHeight);
			MyFieldArray[9] = new TDDrawUser.TDField(true, true, false, 13, X, Y + SelectHeight, SelectWidth, FieldSize);
			MyFieldArray[10] = new TDDrawUser.TDField(true, true, false, 14, X - FieldSize, Y - FieldSize, FieldSize, FieldSize);
			MyFieldArray[11] = new TDDrawUser.TDField(true, true, false, 15, X - FieldSize, Y + SelectHeight, FieldSize, FieldSize);
			MyFieldArray[12] = new TDDrawUser.TDField(true, true, false, 16, X + SelectWidth, Y - FieldSize, FieldSize, FieldSize);
			MyFieldArray[13] = new TDDrawUser.TDField(true, true, false, 17, X + SelectWidth, Y + SelectHeight, FieldSize, FieldSize);
		}
		/// <summary>
		/// Uses the same layout as MakeImageFieldSelectRect, but around MyPreviewImageRect, and
		/// adds the rotation lever in slot 4 when rotation and the lever are both shown.
		/// </summary>
		private void MakeImageFieldSizeRect()
		{
			MyFieldArray = new TDDrawUser.TDField[14];
			int PosX = MyButtonSize.Width + MyFieldPadding.Horizontal;
			int PosY = MyHeight - (MyButtonSize.Height + MyFieldPadding.Bottom);
			int Height = MyInfoFieldHeight;
			MyFieldArray[0] = new TDDrawUser.TDField(true, true, false, 4, PosX, PosY, MyInfoFieldWidths[0], Height);
			PosX += MyInfoFieldWidths[0] + MyFieldDistance;
			MyFieldArray[1] = new TDDrawUser.TDField(true, true, false, 5, PosX, PosY, MyInfoFieldWidths[1], Height);
			PosX += MyInfoFieldWidths[1] + MyFieldPadding.Horizontal;
			MyFieldArray[2] = new TDDrawUser.TDField(true, true, false, 6, PosX, PosY, MyInfoFieldWidths[2], Height);
			PosX += MyInfoFieldWidths[2] + MyFieldDistance;
			MyFieldArray[3] = new TDDrawUser.TDField(true, true, false, 7, PosX, PosY, MyInfoFieldWidths[3], Height);
			int X = MyPreviewImageRect.X * MyZoomSize + MyPaintImageLocation.X;
			int Y = MyPreviewImageRect.Y * MyZoomSize + MyPaintImageLocation.Y;
			int ImageWidth = MyPreviewImageRect.Width * MyZoomSize;
			int ImageHeight = MyPreviewImageRect.Height * MyZoomSize;
			int LeverX;
			int LeverY;
			if (MyShowImageRotation && MyShowImageRotationLever)
			{
				// The lever sits at the center minus the lever length along the angle, in degrees.
				// Angle 0 with length 50 puts it 50 pixels left of center, and angle 90 puts it 50
				// pixels above. The field is centered on that point.
				LeverX = X + ImageWidth / 2 - System.Convert.ToInt32(MyImageRotationLeverLength * Math.Cos(MyImageRotationAngle * Math.PI / 180));
				LeverY = Y + ImageHeight / 2 - System.Convert.ToInt32(MyImageRotationLeverLength * Math.Sin(MyImageRotationAngle * Math.PI / 180));
				MyFieldArray[4] = new TDDrawUser.TDField(true, true, false, 8, LeverX - MyRotationLeverSize.Width / 2, LeverY - MyRotationLeverSize.Height / 2, MyRotationLeverSize.Width, MyRotationLeverSize.Height);
			}
			MyFieldArray[5] = new TDDrawUser.TDField(true, true, false, 9, X, Y, ImageWidth, ImageHeight);
			int FieldSize = 15;
			MyFieldArray[6] = new TDDrawUser.TDField(true, true, false, 10, X - FieldSize, Y, FieldSize, ImageHeight);
			MyFieldArray[7] = new TDDrawUser.TDField(true, true, false, 11, X, Y - FieldSize, ImageWidth, FieldSize);
			MyFieldArray[8] = new TDDrawUser.TDField(true, true, false, 12, X + ImageWidth, Y, FieldSize, ImageHeight);
			MyFieldArray[9] = new TDDrawUser.TDField(true, true, false, 13, X, Y + ImageHeight, ImageWidth, FieldSize);
			// When the aspect ratio is kept, the corner slots 10–13 stay null.
			if (MyUseImageAspectRatio)
			{
				return;
			}
			MyFieldArray[10] = new TDDrawUser.TDField(true, true, false, 14, X - FieldSize, Y - FieldSize, FieldSize, FieldSize);
			MyFieldArray[11] = new TDDrawUser.TDField(true, true, false, 15, X - FieldSize, Y + ImageHeight, FieldSize, FieldSize);
			MyFieldArray[12] = new TDDrawUser.TDField(true, true, false, 16, X + ImageWidth, Y - FieldSize, FieldSize, FieldSize);
			MyFieldArray[13] = new TDDrawUser.TDField(true, true, false, 17, X + ImageWidth, Y + ImageHeight, FieldSize, FieldSize);
		}
		/// <summary>
		/// Reuses MyPreviewImage when its size already matches; otherwise it releases the old
		/// image, allocates a new one and points MyPreviewSurface at it. Only rotation combined
		/// with a kept aspect ratio sizes it to the rotated bounds.
		/// </summary>
		private void ResizeImagePreview()
		{
			if (MyShowImageRotation && MyUseImageAspectRatio)
			{
				MyImageRotationRect = TDDrawImageRotation.GetImageRotationRectAR(0, 0, MyPreviewImageRect.Width, MyPreviewImageRect.Height, MyImage, System.Convert.ToSingle(MyImageRotationAngle));
				if (MyPreviewImage != null)
				{
					if (MyPreviewImage.Width == MyImageRotationRect.Width && MyPreviewImage.Height == MyImageRotationRect.Height)
					{
						return;
					}
					MyPreviewImage.Release();
				}
				MyPreviewImage = new TDDrawImage(MyImageRotationRect.Width, MyImageRotationRect.Height, false);
				MyPreviewSurface.SetClip(MyPreviewImage);
				return;
			}
			if (MyPreviewImage != null)
			{
				if (MyPreviewImage.Width == MyPreviewImageRect.Width && MyPreviewImage.Height == MyPreviewImageRect.Height)
				{
					return;
				}
				MyPreviewImage.Release();
			}
			MyPreviewImage = new TDDrawImage(MyPreviewImageRect.Width, MyPreviewImageRect.Height, false);
			MyPreviewSurface.SetClip(MyPreviewImage);
		}
		/// <summary>
		/// Undoes tool 1's clipboard view, but only when a paint item exists and its image is not
		/// already on display. It restores the image, rect and zoom, calls OnResize and UpdateSize,
		/// then restores the scroll position, and raises ImageZoom.
		/// </summary>
		private void ResetImagePaintItem()
		{
			if (MyPaintItem != null && MyPaintImage != MyPaintItem.Image)
			{
				MyPaintImage = MyPaintItem.Image;
				MyPaintImageRect = MyImageRect;
				MyPaintSurface.SetClip(MyPaintItem.Image, MyImageRect.X, MyImageRect.Y, MyImageRect.Width, MyImageRect.Height);
				Zoom = MyImageZoom;
				OnResize();
				UpdateSize();
				MyScroll.PosX = MyImageScrollLocation.X;
				MyScroll.PosY = MyImageScrollLocation.Y;
				if (UpdateEvent != null)
				{
					UpdateEvent(WelsaTroUpdate.ImageZoom);
				}
			}
		}
		/// <summary>
		/// Drops the clipboard and its images, then ends any selection and preview. Field 7 is
		/// hidden in every case.
		/// </summary>
		private void RemoveClipboard()
		{
			if (MyImageClipboard != null)
			{
				// For a clipboard taken from a paint item, MyImage is released only if it is not
				// the item's own image. The item's Reference is decremented, and its Image is
				// cleared only when that count reaches zero.
				if (MyImagePaintItem != null)
				{
					if (MyImage != null && MyImage != MyImagePaintItem.Image)
					{
						MyImage.Release();
					}
					MyImage = null;
					MyImageClipboard = null;
					MyImagePaintItem.Reference--;
					if (MyImagePaintItem.Reference == 0)
					{
						MyImagePaintItem.Image = null;
					}
					MyImagePaintItem = null;
				}
				else
				{
					// MyImage and the clipboard can be the same object, so the clipboard is nulled
					// when they match, which stops it from being released a second time.
					if (MyImage != null)
					{
						MyImage.Release();
						if (MyImageClipboard == MyImage)
						{
							MyImageClipboard = null;
						}
						MyImage = null;
					}
					if (MyImageClipboard != null)
					{
						MyImageClipboard.Release();
						MyImageClipboard = null;
					}
				}
				SetImageToolVisible(false);
			}
			if (MyShowSelect)
			{
				MyShowSelect = false;
				MyShowInfoRect = false;
				MyFieldArray = null;
				SetImageButtonVisible(false);
			}
			if (MyShowPreview)
			{
				RemovePreview();
				SetImageButtonVisible(false);
			}
			MyImageFieldArray[7].Visible = false;
		}
		/// <summary>
		/// Routes the entered value the same way as UpdatePaintPreviewValue, passing false to each
		/// image setter.
		/// </summary>
		private void UpdateImageValue(int Value)
		{
			switch (MyInfoValueIndex)
			{
				case 0:
				UpdateImagePosX(false, Value); break;
				case 1:
				UpdateImagePosY(false, Value); break;
				case 2:
				UpdateImageWidth(false, Value); break;
				case 3:
				UpdateImageHeight(false, Value); break;
			}
		}
		/// <summary>
		/// Works like ShowImageToolTip, but reads its field from MyTextFieldArray.
		/// </summary>
		private void ShowTextToolTip(string Text, int FieldIndex)
		{
			TDDrawUser.TDField TDField = MyTextFieldArray[FieldIndex];
			MyTipItem.ScreenPoint = MyDevice.PointToScreen(MyDisplayRect.X + TDField.PosX, MyDisplayRect.Y + TDField.PosY);
			MyTipItem.ScreenSize = TDField.Size;
			if (TDField.Language == -1)
			{
				MyTipItem.Text = Text;
			}
			else
			{
				MyTipItem.Text = MyLanguage[TDField.Language];
			}
			MyDevice.Cursor = Cursors.Hand;
			TDDrawUser.TDTipWindow.ShowTip(MyTipItem, 1000);
		}
		/// <summary>
		/// Text IDs come from MakeTextFieldSizeRect: 3 and 4 are info fields 0 and 1, 5 is the
		/// lever and 6 is the body. There are no resize handles in text mode.
		/// </summary>
		private void ShowTextCursorSize(int Index)
		{
			switch (Index)
			{
				case 3 :
				MyDevice.Cursor = Cursors.IBeam;
				ShowFieldToolTip(null, 0, 39);
				break;
				case 4 :
				MyDevice.Cursor = Cursors.IBeam;
				ShowFieldToolTip(null, 1, 40);
				break;
				case 5:
				MyDevice.Cursor = Cursors.Hand;
				break;
				case 6 :
				MyDevice.Cursor = Cursors.SizeAll;
				break;
				
			}
		}
		/// <summary>
		/// Matches SetImageToolField, except the gap is a fixed 5 pixels instead of
		/// MyFieldDistance. For example, PosY 10 with height 24 returns 39.
		/// </summary>
		private int SetTextToolField(bool Visible, int PosY, int Index, int ID, int Symbol, int Language)
		{
			MyTextFieldArray[Index].Visible = Visible;
			MyTextFieldArray[Index].ID = ID;
			MyTextFieldArray[Index].Symbol = Symbol;
			MyTextFieldArray[Index].Language = Language;
			MyTextFieldArray[Index].PosX = MyFieldPadding.Left;
			MyTextFieldArray[Index].PosY = PosY;
			MyTextFieldArray[Index].Size = MyButtonSize;
			return PosY + MyButtonSize.Height + 5;
		}
		/// <summary>
		/// This is the horizontal counterpart, also using a fixed 5-pixel gap.
		/// </summary>
		private int SetTextButtonField(bool Visible, int PosX, int Index, int ID, int Symbol, int Language)
		{
			MyTextFieldArray[Index].Visible = Visible;
			MyTextFieldArray[Index].ID = ID;
			MyTextFieldArray[Index].Symbol = Symbol;
			MyTextFieldArray[Index].Language = Language;
			MyTextFieldArray[Index].PosX = PosX;
			MyTextFieldArray[Index].PosY = MyFieldPadding.Top;
			MyTextFieldArray[Index].Size = MyButtonSize;
			return PosX + MyButtonSize.Width + 5;
		}
		/// <summary>
		/// Like the image version, this leaves Visible, Symbol and Select unchanged.
		/// </summary>
		private void SetTextClipboardField(int PosX, int PosY, int Index, int ID, int Language, Size Size)
		{
			MyTextFieldArray[Index].ID = ID;
			MyTextFieldArray[Index].Language = Language;
			MyTextFieldArray[Index].PosX = PosX;
			MyTextFieldArray[Index].PosY = PosY;
			MyTextFieldArray[Index].Size = Size;
		}
		/// <summary>
		/// Tool 1 switches rotation off and tool 2 switches it on. Re-selecting the current tool
		/// returns early without an event.
		/// </summary>
		private void SetTextToolSelect(int Index)
		{
			if (MyTextFieldArray[Index].Select)
			{
				return;
			}
			MyTextFieldArray[MyTextToolIndex].Select = false;
			MyTextFieldArray[Index].Select = true;
			MyTextToolIndex = Index;
			if (UpdateEvent != null)
			{
				UpdateEvent(WelsaTroUpdate.TextToolIndex);
			}
			switch (Index)
			{
				case 1 :
				// Clears the rotation offsets, rebuilds the buffer at the plain text size,
				// redraws, and rebuilds the fields so the lever field disappears.
				if (MyShowTextRotation)
				{
					MyShowTextRotation = false;
					MyTextRotationRect.X = 0;
					MyTextRotationRect.Y = 0;
					MakeTextPreview();
					UpdateTextPreview(false);
					MakeTextFieldSizeRect();
				}
				break;
				case 2 :
				// Without a preview, tool 2 is marked selected but rotation stays off.
				if (MyShowPreview)
				{
					MyShowTextRotation = true;
					MakeTextPreview();
					UpdateTextPreview(false);
					MakeTextFieldSizeRect();
				}
				break;
			}
		}
		/// <summary>
		/// The text tools are fields 1 and 2.
		/// </summary>
		private void SetTextToolVisible(bool Visible)
		{
			MyTextFieldArray[1].Visible = Visible;
			MyTextFieldArray[2].Visible = Visible;
		}
		/// <summary>
		/// Shows or hides text action fields 4, 5 and 6 together.
		/// </summary>
		private void SetTextButtonVisible(bool Visible)
		{
			MyTextFieldArray[4].Visible = Visible;
			MyTextFieldArray[5].Visible = Visible;
			MyTextFieldArray[6].Visible = Visible;
		}
		/// <summary>
		/// Builds only four slots: slots 0–1 are the info fields, slot 2 is the lever or null, and
		/// slot 3 is the body. No resize handles are built.
		/// </summary>
		private void MakeTextFieldSizeRect()
		{
			MyFieldArray = new TDDrawUser.TDField[4];
			int PosX = MyButtonSize.Width + MyFieldPadding.Horizontal;
			int PosY = MyHeight - (MyButtonSize.Height + MyFieldPadding.Bottom);
			int Height = MyInfoFieldHeight;
			MyFieldArray[0] = new TDDrawUser.TDField(true, true, false, 3, PosX, PosY, MyInfoFieldWidths[0], Height);
			PosX += MyInfoFieldWidths[0] + MyFieldDistance;
			MyFieldArray[1] = new TDDrawUser.TDField(true, true, false, 4, PosX, PosY, MyInfoFieldWidths[1], Height);
			int X = MyPreviewImageRect.X * MyZoomSize + MyPaintImageLocation.X;
			int Y = MyPreviewImageRect.Y * MyZoomSize + MyPaintImageLocation.Y;
			int ImageWidth = MyPreviewImageRect.Width * MyZoomSize;
			int ImageHeight = MyPreviewImageRect.Height * MyZoomSize;
			if (MyShowTextRotation && MyShowTextRotationLever)
			{
				// Uses the same lever formula as the image case, with the text angle and lever
				// length.
				int LeverX = X + ImageWidth / 2 - System.Convert.ToInt32(MyTextRotationLeverLength * Math.Cos(MyTextRotationAngle * Math.PI / 180));
				int LeverY = Y + ImageHeight / 2 - System.Convert.ToInt32(MyTextRotationLeverLength * Math.Sin(MyTextRotationAngle * Math.PI / 180));
				MyFieldArray[2] = new TDDrawUser.TDField(true, true, false, 5, LeverX - MyRotationLeverSize.Width / 2, LeverY - MyRotationLeverSize.Height / 2, MyRotationLeverSize.Width, MyRotationLeverSize.Height);
			}
			MyFieldArray[3] = new TDDrawUser.TDField(true, true, false, 6, X, Y, ImageWidth, ImageHeight);
		}
		/// <summary>
		/// The height is font height times the line count; for example, 3 lines at 20 pixels gives
		/// 60. The width is the widest measured line plus MinWidth, which each measuring call can
		/// update by ref. Both sides are capped at 32000.
		/// </summary>
		private void MakeTextSize()
		{
			int MinWidth = 0;
			int MaxWidth = 0;
			int Height = MyTextFont.Height * MyTextArray.Length;
			foreach (string Text in MyTextArray)
			{
				// MinWidth is shared by ref across every line, and its value after the loop
				// becomes MyTextBeginX as well as the width padding.
				int Value = MyPreviewSurface.GetTextWidthOverlapped(MyTextFont, Text, ref MinWidth);
				if (MaxWidth < Value)
				{
					MaxWidth = Value;
				}
			}
			MaxWidth += MinWidth;
			if (MaxWidth > 32000)
			{
				MaxWidth = 32000;
			}
			if (Height > 32000)
			{
				Height = 32000;
			}
			MyTextBeginX = MinWidth;
			MyTextSize.Width = MaxWidth;
			MyTextSize.Height = Height;
		}
		/// <summary>
		/// Needs MakeTextSize first. It allocates a Width*Height mask and draws each line at
		/// MyTextBeginX, stepping down by the font height. It stops once BeginY passes Height,
		/// which can happen when the height was capped.
		/// </summary>
		private void MakeTextMemoryMask()
		{
			if (MyTextMemoryMask != null)
			{
				MyTextMemoryMask.Release();
			}
			int BeginX = MyTextBeginX;
			int BeginY = 0;
			int Width = MyTextSize.Width;
			int Height = MyTextSize.Height;
			int LineHeight = MyTextFont.Height;
			MyTextMemoryMask = new TDDrawMemory(Width * Height, true);
			foreach (string Text in MyTextArray)
			{
				MyPreviewSurface.DrawTextLineMask(MyTextFont, Text, MyTextMemoryMask, Width, Height, BeginX, BeginY);
				BeginY += LineHeight;
				if (BeginY > Height)
				{
					return;
				}
			}
		}
		/// <summary>
		/// Sets the preview rect to the text size, then reuses or reallocates MyPreviewImage in the
		/// same way as ResizeImagePreview. With rotation on, the rotated bounds from
		/// GetRotationRect set the buffer size.
		/// </summary>
		private void MakeTextPreview()
		{
			MyPreviewImageRect.Size = MyTextSize;
			if (MyShowTextRotation)
			{
				MyTextRotationRect = TDDrawMemoryRotation.GetRotationRect(MyTextSize.Width, MyTextSize.Height, Convert.ToSingle(MyTextRotationAngle));
				if (MyPreviewImage != null)
				{
					if (MyPreviewImage.Width == MyTextRotationRect.Width && MyPreviewImage.Height == MyTextRotationRect.Height)
					{
						return;
					}
					MyPreviewImage.Release();
				}
				MyPreviewImage = new TDDrawImage(MyTextRotationRect.Width, MyTextRotationRect.Height, false);
				MyPreviewSurface.SetClip(MyPreviewImage);
				return;
			}
			if (MyPreviewImage != null)
			{
				if (MyPreviewImage.Width == MyTextSize.Width && MyPreviewImage.Height == MyTextSize.Height)
				{
					return;
				}
				MyPreviewImage.Release();
			}
			MyPreviewImage = new TDDrawImage(MyTextSize.Width, MyTextSize.Height, false);
			MyPreviewSurface.SetClip(MyPreviewImage);
		}
		/// <summary>
		/// Text state and rotation are cleared only while a mask exists. The preview is removed
		/// when shown, and field 4 is hidden in every case.
		/// </summary>
		private void RemoveText()
		{
			if (MyTextMemoryMask != null)
			{
				MyTextMemoryMask.Release();
				MyTextMemoryMask = null;
				MyTextArray = null;
				MyShowTextRotation = false;
				MyTextRotationRect.X = 0;
				MyTextRotationRect.Y = 0;
				SetTextToolVisible(false);
			}
			if (MyShowPreview)
			{
				RemovePreview();
				SetTextButtonVisible(false);
			}
			MyTextFieldArray[4].Visible = false;
		}
	}
}
