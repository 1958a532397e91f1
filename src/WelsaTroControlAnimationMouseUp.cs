/*
 * Handles mouse-up actions for the animation editor of WelsaTroControl: clipboard paste and copy,
 * the project-image selection, play and zoom controls, layer ordering, per-frame visibility, image
 * size and item changes. Most handlers act on shared state: the selected groups in
 * MyAnimationSelectList, the current frame MyAnimationFrameIndex, and the range from
 * MyAnimationBeginIndex to MyAnimationEndIndex. MouseUpAnimationImageSelectCopy writes the
 * TDAnimationObject and TDImagePNG clipboard formats that MouseUpAnimationClipboardImagePNG reads
 * back, so the two must keep the same layout. Edits to groups usually end by clearing
 * MyPaintItem.Memory, setting MyPaintItem.Update, redrawing, and raising UpdateEvent.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using IOSystem;
using TDDraw;
using TDDrawUser;

namespace WelsaTro
{
	public partial class WelsaTroControl : TDDraw.TDDrawControl
	{
		/// <summary>
		/// Dispatches a paste on MyClipboardIndex; each handler returns true when it consumed the
		/// clipboard, otherwise a message index is picked and shown. An index outside 1 to 6 leaves
		/// resourceString at -1, so nothing is shown.
		/// </summary>
		void MouseUpAnimationClipboard()
		{
			int resourceString = -1;

			switch (MyClipboardIndex)
			{
				case 1:
					if (MouseUpAnimationClipboardImage())
						return;
					// Cases 1, 3 and 5 share message 21, cases 2 and 6 share 22, and case 4 uses
					// 20.
					resourceString = 21;
					break;
				case 2:
					// MouseUpAnimationClipboardText always returns false, so case 2 always ends in
					// message 22.
					if (MouseUpAnimationClipboardText())
						return;
					resourceString = 22;
					break;
				case 3:
					if (MouseUpAnimationClipboardImagePNG())
						return;
					resourceString = 21;
					break;
				case 4:
					if (MouseUpAnimationClipboardPaintObject())
						return;
					resourceString = 20;
					break;
				case 5:
					if (MouseUpAnimationClipboardImageObject())
						return;
					resourceString = 21;
					break;
				case 6:
					if (MouseUpAnimationClipboardTextObject())
						return;
					resourceString = 22;
					break;
			}

			if (resourceString == -1)
				return;

			TDMessageLineWindow.ShowInformation(MyLanguage[resourceString], null);
		}
		/// <summary>
		/// Pastes a PNG from the TDImagePNG format; without TDAnimationObject data it becomes the
		/// project image, otherwise it becomes a new selected image group carrying the copied
		/// per-frame bytes.
		/// </summary>
		bool MouseUpAnimationClipboardImagePNG()
		{
			int Count;
			int ItemWidth;
			int ItemCount;

			TDDrawImage Image;
			byte[] PictureItems;

			// Any failure to read or decode the PNG, including a cast of unexpected data, counts
			// as no paste.
			try
			{
				PictureItems = (byte[])Clipboard.GetData("TDImagePNG");

				if (PictureItems == null)
					return false;

				Image = TDDrawImage.FromStream(new MemoryStream(PictureItems, false));

				if (Image == null)
					return false;

				// An image without pixel memory is rejected here, before the TDAnimationObject
				// branch can use it.
				if (!Image.HasMemory)
					return false;
			}
			catch (Exception)
			{
				return false;
			}

			if (!Clipboard.ContainsData("TDAnimationObject"))
			{
				InsertAnimationProjectImage(Image);

				return true;
			}

			try
			{
				// Reads the array written by MouseUpAnimationImageSelectCopy: [0] frame count, [1]
				// item width, [2] item count, [3] the per-frame bytes.
				object[] o;

				o = (object[])Clipboard.GetData("TDAnimationObject");

				Count = (int)o[0];
				ItemWidth = (int)o[1];
				ItemCount = (int)o[2];

				if (Count < 1)
					return false;

				if (ItemWidth < 1)
					return false;

				if (ItemCount < 1)
					return false;

				PictureItems = (byte[])o[3];

				if (PictureItems == null)
					return false;

				// Each frame takes 11 bytes, so a frame count of 4 needs exactly 44 bytes; any
				// other length rejects the paste.
				if (Count * 11 != PictureItems.Length)
					return false;
			}
			catch (Exception)
			{
				return false;
			}

			TDAnimationImage AnimationImage;
			TDAnimationImageGroup ImageGroup;

			// An existing image with the same pixels and item layout is reused, so repeated pastes
			// do not add duplicate images.
			AnimationImage = MyAnimationMain.FindImage(Image, ItemWidth, ItemCount);

			if (AnimationImage == null)
			{
				AnimationImage = MyAnimationMain.AddImage(null, Image, ItemWidth, ItemCount);

				if (AnimationImage == null)
					return false;

				// AnimationImageEvent is raised only for a newly added image, not a reused one.
				if (AnimationImageEvent != null)
					AnimationImageEvent(AnimationImage);
			}

			ImageGroup = MyAnimationMain.AddImageGroup(AnimationImage);

			ImageGroup.Select = true;

			// The copied frame bytes are written starting at the current frame, so the pasted
			// range begins where the user stands.
			ImageGroup.Memory.SetItemByteArray(MyAnimationFrameIndex, PictureItems);

			// The pasted group becomes the only selection.
			ClearAnimationSelectList();

			MyAnimationSelectList.Add(ImageGroup);

			// Switching to tool 2 goes through SetAnimationToolIndex; when tool 2 is already
			// active only the image sub-tool is reset to 0.
			if (MyAnimationToolIndex != 2)
			{
				SetAnimationToolIndex(false, 2);
			}
			else
			{
				SetAnimationImageToolIndex(0);
			}

			DrawAnimationImage();

			if (UpdateEvent != null)
			{
				UpdateEvent(WelsaTroUpdate.AnimationToolIndex);
			}

			UpdatePaint(false);

			return true;
		}
		bool MouseUpAnimationClipboardText()
		{
			return false;
		}

		/// <summary>
		/// Toggles zoom between the marked range and the whole animation. Example: begin 10, end 20
		/// gives frame begin 10 and count 10; a current frame of 5 moves to 10 and a frame of 25
		/// moves to 19.
		/// </summary>
		void MouseUpAnimationPositionZoom()
		{
			// Playback is stopped first so the timer cannot advance the frame while the visible
			// range changes.
			StopAnimation();

			UseAnimationZoom = !UseAnimationZoom;

			if (UseAnimationZoom)
			{
				MyAnimationFrameBegin = MyAnimationBeginIndex;
				MyAnimationFrameCount = MyAnimationEndIndex - MyAnimationBeginIndex;

				if (MyAnimationFrameIndex < MyAnimationFrameBegin)
				{
					MyAnimationFrameIndex = MyAnimationBeginIndex;
				}

				if (MyAnimationFrameIndex >= MyAnimationFrameBegin + MyAnimationFrameCount)
				{
					MyAnimationFrameIndex = MyAnimationFrameBegin + MyAnimationFrameCount - 1;
				}

				SetAnimationFrameWidth();

				// Position fields 5 and 6 are hidden while zoomed and shown again when zoom is
				// turned off.
				MyAnimationPositionFieldArray[5].Visible = false;
				MyAnimationPositionFieldArray[6].Visible = false;

				UpdateAnimationPosition();

				DrawAnimationImage();
			}
			else
			{
				// Turning zoom off restores the full range from frame 0 over all
				// MyAnimationMain.Frames.
				MyAnimationFrameBegin = 0;
				MyAnimationFrameCount = MyAnimationMain.Frames;

				SetAnimationFrameWidth();

				MyAnimationPositionFieldArray[5].Visible = true;
				MyAnimationPositionFieldArray[6].Visible = true;
			}

			DrawAnimationPositionImage();
		}

		/// <summary>
		/// Toggles the per-frame time display; the time array holds one slot per frame and is
		/// dropped when the display is off.
		/// </summary>
		void MouseUpAnimationPlayTime()
		{
			MyShowAnimationTime = !MyShowAnimationTime;

			MyAnimationFieldArray[11].Select = MyShowAnimationTime;

			if (MyShowAnimationTime)
			{
				// A new array is made on each switch-on, so earlier times are discarded.
				MyAnimationTimeArray = new int[MyAnimationMain.Frames];
			}
			else
			{
				MyAnimationTimeArray = null;
			}

			DrawAnimationPositionImage();
		}

		/// <summary>
		/// When StopAnimation returns true the click only stops playback; otherwise playback
		/// starts.
		/// </summary>
		void MouseUpAnimationPlayStart()
		{
			if (StopAnimation())
				return;

			if (MyShowAnimationTime)
			{
				// With times shown, the current frame is drawn first so MyAnimationDrawTime holds
				// its draw time before it is stored for that frame.
				DrawAnimationImage();

				MyAnimationTimeArray[MyAnimationFrameIndex] = MyAnimationDrawTime;
				DrawAnimationTime(MyAnimationFrameIndex);
			}

			StartAnimation();
		}
		/// <summary>
		/// Stops playback and rewinds to the first frame of the visible range, redrawing only when
		/// the frame actually changes.
		/// </summary>
		void MouseUpAnimationPlayStop()
		{
			StopAnimation();

			if (MyAnimationFrameIndex == MyAnimationFrameBegin)
				return;

			MyAnimationFrameIndex = MyAnimationFrameBegin;

			DrawAnimationImage();
		}

		/// <summary>
		/// Disables the timer and step mode without changing the current frame.
		/// </summary>
		void MouseUpAnimationPlayLast()
		{
			MyAnimationTimer.Enabled = false;
			MyUseAnimationStep = false;
		}
		void MouseUpAnimationPlayNext()
		{
			MyAnimationTimer.Enabled = false;
			MyUseAnimationStep = false;
		}

		/// <summary>
		/// Passes the selected area, or a duplicate of the whole project image when no selection is
		/// shown, to AnimationEvent with true.
		/// </summary>
		void MouseUpAnimationSelectChanged()
		{
			if (MyShowSelect)
			{
				// GetImageRect maps the selection into image coordinates; a zero width means
				// nothing usable was selected, and the selection is just removed.
				MySelectRect = MyPaintSurface.GetImageRect(MySelectRect);

				if (MySelectRect.Width == 0)
				{
					RemoveAnimationSelect();

					return;
				}

				TDDrawImage Image;

				// The image is allocated with the selection size; if memory cannot be obtained the
				// selection is removed and no event is raised.
				Image = new TDDrawImage(MySelectRect.Width, MySelectRect.Height, false);

				if (!Image.HasMemory)
				{
					RemoveAnimationSelect();

					return;
				}

				MyPaintSurface.CopyToImage(Image, MySelectRect.X, MySelectRect.Y);

				// The selection is removed only after its pixels are copied, because the copy
				// reads from MySelectRect.
				RemoveAnimationSelect();

				if (AnimationEvent != null)
					AnimationEvent(true, Image);
			}
			else
			{
				TDDrawImage Image;

				// A duplicate is passed so the receiver does not share MyAnimationProjectImage.
				Image = MyAnimationProjectImage.Duplicated();

				if (Image == null)
					return;

				if (!Image.HasMemory)
					return;

				if (AnimationEvent != null)
					AnimationEvent(true, Image);
			}
		}

		/// <summary>
		/// Same as MouseUpAnimationSelectChanged except that AnimationEvent receives false.
		/// </summary>
		void MouseUpAnimationSelectInsert()
		{
			if (MyShowSelect)
			{
				MySelectRect = MyPaintSurface.GetImageRect(MySelectRect);

				if (MySelectRect.Width == 0)
				{
					RemoveAnimationSelect();

					return;
				}

				TDDrawImage Image;

				Image = new TDDrawImage(MySelectRect.Width, MySelectRect.Height, false);

				if (!Image.HasMemory)
				{
					RemoveAnimationSelect();

					return;
				}

				MyPaintSurface.CopyToImage(Image, MySelectRect.X, MySelectRect.Y);

				RemoveAnimationSelect();

				if (AnimationEvent != null)
					AnimationEvent(false, Image);
			}
			else
			{
				TDDrawImage Image;

				Image = MyAnimationProjectImage.Duplicated();

				if (Image == null)
					return;

				if (!Image.HasMemory)
					return;

				if (AnimationEvent != null)
				{
					AnimationEvent(false, Image);
				}
			}
		}

		/// <summary>
		/// Copies the selected area, or the whole project image, to the clipboard.
		/// </summary>
		void MouseUpAnimationSelectCopy()
		{
			TDDrawImage Image;

			if (MyShowSelect)
			{
				MySelectRect = MyPaintSurface.GetImageRect(MySelectRect);

				if (MySelectRect.Width == 0)
				{
					RemoveAnimationSelect();

					return;
				}

				Image = new TDDrawImage(MySelectRect.Width, MySelectRect.Height, false);

				if (!Image.HasMemory)
				{
					RemoveAnimationSelect();

					return;
				}

				MyPaintSurface.CopyToImage(Image, MySelectRect.X, MySelectRect.Y);

				RemoveAnimationSelect();
			}
			else
			{
				// Without a shown selection the project image itself is copied, not a duplicate.
				Image = MyAnimationProjectImage;
			}

			try
			{
				DataObject data = new DataObject();

				// Images in Normal draw mode go out as a standard bitmap; any other draw mode is
				// stored as PNG bytes under TDImagePNG, which MouseUpAnimationClipboardImagePNG
				// reads.
				if (Image.GetDrawMode() == TDDrawMode.Normal)
				{
					data.SetImage(Image.ToBitmap(true));
				}
				else
				{
					data.SetData("TDImagePNG", Image.ToArrayImage(ImageFormat.Png));
				}

				// Passing true asks Windows to keep the data on the clipboard after the
				// application exits.
				Clipboard.SetDataObject(data, true);

				// Clipboard errors are caught, so a failed copy leaves the preview flag unchanged
				// and shows nothing.
				MyUsePaintPreviewClipboard = false;
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Removes the shown selection, or when none is shown drops the project image entirely.
		/// </summary>
		void MouseUpAnimationSelectRemove()
		{
			if (MyShowSelect)
			{
				RemoveAnimationSelect();
			}
			else
			{
				MyAnimationProjectImage = null;

				ShowAnimationSelect();

				// Forces a collection so the released image memory is reclaimed at once.
				GC.Collect();
			}
		}

		/// <summary>
		/// Copies the first selected group as image plus per-frame data; the selection list must
		/// not be empty.
		/// </summary>
		void MouseUpAnimationImageSelectCopy()
		{
			TDAnimationImageGroup ImageGroup;

			ImageGroup = MyAnimationSelectList[0];

			TDDrawImage Image;

			Image = ImageGroup.ImageItem.Image;

			DataObject data = new DataObject();

			object[] o = new object[4];

			byte[] Array;
			
			// Only the frames from begin up to, but not including, end are taken, so the count in
			// o[0] matches the byte range read.
			Array = ImageGroup.Memory.GetValueByteArray(MyAnimationBeginIndex, MyAnimationEndIndex - MyAnimationBeginIndex);
			
			if (Array == null)
				return;
			
			o[0] = MyAnimationEndIndex - MyAnimationBeginIndex;
			o[1] = ImageGroup.ImageItem.ItemWidth;
			o[2] = ImageGroup.ImageItem.ItemCount;
			o[3] = Array;
			
			data.SetData("TDAnimationObject", o);
			
			// The PNG is stored alongside, so a paste can rebuild or find the image and then apply
			// the frame bytes.
			data.SetData("TDImagePNG", Image.ToArrayImage(ImageFormat.Png));

			Clipboard.SetDataObject(data, true);

			MyUsePaintPreviewClipboard = false;
		}

		/// <summary>
		/// Moves all selected groups to the end of ImageGroupList, keeping their selection-list
		/// order.
		/// </summary>
		void MouseUpAnimationImageLevelForeground()
		{
			// RemoveAll must run before AddRange, otherwise each selected group would appear
			// twice.
			MyAnimationMain.ImageGroupList.RemoveAll(RemoveAnimationSelectItem);
			MyAnimationMain.ImageGroupList.AddRange(MyAnimationSelectList);

			DrawAnimationImage();

			MyPaintItem.Memory = null;
			MyPaintItem.Update = true;

			if (UpdateEvent != null)
			{
				UpdateEvent(WelsaTroUpdate.AnimationToolIndex);
			}
		}

		/// <summary>
		/// Moves each selected group one place toward the end of the list. The selection is walked
		/// from the group nearest the end, as MouseUpAnimationImageImageSelect builds it. LastIndex
		/// stops a group from passing one just moved. Example: list A,B,C,D with C and B selected
		/// gives A,B,D,C and then A,D,B,C; with D and C selected nothing moves.
		/// </summary>
		void MouseUpAnimationImageLevelForegroundStep()
		{
			List<TDAnimationImageGroup> List;

			List = MyAnimationMain.ImageGroupList;

			int LastIndex = List.Count - 1;

			for (int i = 0; i < MyAnimationSelectList.Count; i++)
			{
				int StepIndex;

				TDAnimationImageGroup ImageGroup;

				ImageGroup = MyAnimationSelectList[i];

				StepIndex = List.IndexOf(ImageGroup);

				if (StepIndex < LastIndex)
				{
					List.RemoveAt(StepIndex);

					StepIndex = StepIndex + 1;

					List.Insert(StepIndex, ImageGroup);
				}

				// The next group may move at most to just below the one handled now.
				LastIndex = StepIndex - 1;
			}

			DrawAnimationImage();

			MyPaintItem.Memory = null;
			MyPaintItem.Update = true;

			if (UpdateEvent != null)
			{
				UpdateEvent(WelsaTroUpdate.AnimationToolIndex);
			}
		}

		/// <summary>
		/// Mirror of the foreground step: walks the selection from its last entry, the group
		/// nearest the start, moving each one place toward index 0. Example: list A,B,C,D with B
		/// and C selected gives B,A,C,D and then B,C,A,D.
		/// </summary>
		void MouseUpAnimationImageLevelBackgroundStep()
		{
			int LastIndex = 0;

			List<TDAnimationImageGroup> List;

			List = MyAnimationMain.ImageGroupList;

			for (int i = MyAnimationSelectList.Count - 1; i >= 0; i--)
			{
				int StepIndex;

				TDAnimationImageGroup ImageGroup;

				ImageGroup = MyAnimationSelectList[i];

				StepIndex = List.IndexOf(ImageGroup);

				if (StepIndex > LastIndex)
				{
					List.RemoveAt(StepIndex);

					StepIndex = StepIndex - 1;

					List.Insert(StepIndex, ImageGroup);
				}

				// The next group may move at most to just above the one handled now.
				LastIndex = StepIndex + 1;
			}

			DrawAnimationImage();

			MyPaintItem.Memory = null;
			MyPaintItem.Update = true;

			if (UpdateEvent != null)
			{
				UpdateEvent(WelsaTroUpdate.AnimationToolIndex);
			}
		}

		/// <summary>
		/// Moves all selected groups to the start of ImageGroupList; as in the foreground case,
		/// removal must come first.
		/// </summary>
		void MouseUpAnimationImageLevelBackground()
		{
			MyAnimationMain.ImageGroupList.RemoveAll(RemoveAnimationSelectItem);
			MyAnimationMain.ImageGroupList.InsertRange(0, MyAnimationSelectList);

			DrawAnimationImage();

			MyPaintItem.Memory = null;
			MyPaintItem.Update = true;

			if (UpdateEvent != null)
			{
				UpdateEvent(WelsaTroUpdate.AnimationToolIndex);
			}
		}

		/// <summary>
		/// Sets item type 0 for the selected groups, either at the current frame (button 0) or over
		/// the begin-to-end range (button 1); other button indexes do nothing.
		/// </summary>
		void MouseUpAnimationImageMoveHide()
		{
			int Type;

			switch (MyAnimationImageMoveButtonIndex)
			{
				case 0:
					// Despite its name, Type holds the frame index passed to SetItemType.
					Type = MyAnimationFrameIndex;

					foreach (TDAnimationImageGroup ImageGroup in MyAnimationSelectList)
					{
						ImageGroup.Memory.SetItemType(Type, 0);
					}

					DrawAnimationImage();

					MyPaintItem.Memory = null;
					MyPaintItem.Update = true;
					break;
				case 1:
					foreach (TDAnimationImageGroup ImageGroup in MyAnimationSelectList)
					{
						ImageGroup.Memory.SetItemTypeRange(0, MyAnimationBeginIndex, MyAnimationEndIndex - MyAnimationBeginIndex);
					}

					DrawAnimationImage();

					MyPaintItem.Memory = null;
					MyPaintItem.Update = true;
					break;
			}
		}
		/// <summary>
		/// Like MouseUpAnimationImageMoveHide but sets type 5 for groups whose image has items and
		/// type 1 for the rest.
		/// </summary>
		void MouseUpAnimationImageMoveVisible()
		{
			int Type;

			switch (MyAnimationImageMoveButtonIndex)
			{
				case 0:
					Type = MyAnimationFrameIndex;

					foreach (TDAnimationImageGroup ImageGroup in MyAnimationSelectList)
					{
						if (ImageGroup.ImageItem.HasItem)
						{
							ImageGroup.Memory.SetItemType(Type, 5);
						}
						else
						{
							ImageGroup.Memory.SetItemType(Type, 1);
						}
					}

					DrawAnimationImage();

					MyPaintItem.Memory = null;
					MyPaintItem.Update = true;
					break;
				case 1:
					foreach (TDAnimationImageGroup ImageGroup in MyAnimationSelectList)
					{
						if (ImageGroup.ImageItem.HasItem)
						{
							ImageGroup.Memory.SetItemTypeRange(5, MyAnimationBeginIndex, MyAnimationEndIndex - MyAnimationBeginIndex);
						}
						else
						{
							ImageGroup.Memory.SetItemTypeRange(1, MyAnimationBeginIndex, MyAnimationEndIndex - MyAnimationBeginIndex);
						}
					}

					DrawAnimationImage();

					MyPaintItem.Memory = null;
					MyPaintItem.Update = true;
					break;
			}
		}

		/// <summary>
		/// Toggles aspect-ratio mode; switching it on immediately adjusts the current frame's size
		/// and refreshes the selection rectangle, while switching it off changes nothing already
		/// sized.
		/// </summary>
		void MouseUpAnimationImageSizeAspectRatio()
		{
			MyUseAnimationAspectRatio = !MyUseAnimationAspectRatio;

			MyAnimationFieldArray[13].Select = MyUseAnimationAspectRatio;

			if (MyUseAnimationAspectRatio)
			{
				UpdateAnimationImageSizeAspectRatio(MyAnimationFrameIndex, MyAnimationFrameIndex);

				MySelectRect = GetAnimationSelectRect(MyAnimationFrameIndex);

				DrawAnimationImage();

				MyPaintItem.Memory = null;
				MyPaintItem.Update = true;
			}
		}

		/// <summary>
		/// The three size-quality handlers differ only in the index 0, 1 or 2, and each then
		/// reapplies the size type.
		/// </summary>
		void MouseUpAnimationImageSizeFast()
		{
			SetAnimationImageSizeQualityIndex(0);

			UpdateAnimationImageSizeType();
		}
		void MouseUpAnimationImageSizeQuality()
		{
			SetAnimationImageSizeQualityIndex(1);

			UpdateAnimationImageSizeType();
		}
		void MouseUpAnimationImageSizeHighQuality()
		{
			SetAnimationImageSizeQualityIndex(2);

			UpdateAnimationImageSizeType();
		}

		/// <summary>
		/// Apply, Neg and Pos compute an item index from the current frame (as is, minus one, plus
		/// one) and pass it to the single, range, begin or end update chosen by
		/// MyAnimationImageItemButtonIndex.
		/// </summary>
		void MouseUpAnimationImageItemApply()
		{
			int Index;

			Index = GetAnimationItemIndex(MyAnimationFrameIndex);

			switch (MyAnimationImageItemButtonIndex)
			{
				case 0:
					UpdateAnimationImageItemSingle(Index);
					break;
				case 1:
					UpdateAnimationImageItemRange(Index);
					break;
				case 2:
					UpdateAnimationImageItemBegin(Index);
					break;
				case 3:
					UpdateAnimationImageItemEnd(Index);
					break;
			}
		}
		void MouseUpAnimationImageItemNeg()
		{
			int Index;

			Index = GetAnimationItemIndex(MyAnimationFrameIndex) - 1;

			switch (MyAnimationImageItemButtonIndex)
			{
				case 0:
					UpdateAnimationImageItemSingle(Index);
					break;
				case 1:
					UpdateAnimationImageItemRange(Index);
					break;
				case 2:
					UpdateAnimationImageItemBegin(Index);
					break;
				case 3:
					UpdateAnimationImageItemEnd(Index);
					break;
			}
		}
		void MouseUpAnimationImageItemPos()
		{
			int Index;

			Index = GetAnimationItemIndex(MyAnimationFrameIndex) + 1;

			switch (MyAnimationImageItemButtonIndex)
			{
				case 0:
					UpdateAnimationImageItemSingle(Index);
					break;
				case 1:
					UpdateAnimationImageItemRange(Index);
					break;
				case 2:
					UpdateAnimationImageItemBegin(Index);
					break;
				case 3:
					UpdateAnimationImageItemEnd(Index);
					break;
			}
		}

		/// <summary>
		/// Finishes a select drag over the project image: stops auto-scroll, resets hover, and
		/// builds the field select rectangle; without a project image nothing happens.
		/// </summary>
		void MouseUpAnimationImageSelect()
		{
			if (MyAnimationProjectImage == null)
				return;

			MyScroll.AutoStop();

			MyHoverIndex = 0;

			SetInfoRect(MySelectRect);

			MakeAnimationFieldSelectRect();

			UpdatePaint(false);
		}

		/// <summary>
		/// Marks the selected sound to play at the current frame; MouseUpAnimationSoundRemove marks
		/// it to stop there instead.
		/// </summary>
		void MouseUpAnimationSoundApply()
		{
			MyAnimationSelectSound.Memory.SetPlay(MyAnimationFrameIndex);

			MyPaintItem.Update = true;
			MyPaintItem.Memory = null;

			DrawAnimationPositionImage();
		}
		void MouseUpAnimationSoundRemove()
		{
			MyAnimationSelectSound.Memory.SetStop(MyAnimationFrameIndex);

			MyPaintItem.Update = true;
			MyPaintItem.Memory = null;

			DrawAnimationPositionImage();
		}

		/// <summary>
		/// Finishes a click in image-select mode. A click on empty space (hover -1) clears the
		/// whole selection; a click on a group toggles it.
		/// </summary>
		void MouseUpAnimationImageImageSelect()
		{
			MyScroll.AutoStop();

			if (!MyShowSelect)
			{
				if (MyAnimationHoverIndex == -1)
				{
					foreach (TDAnimationImageGroup ImageGroup in MyAnimationSelectList)
					{
						ImageGroup.Select = false;
					}

					MyAnimationSelectList.Clear();
				}
				else
				{
					TDAnimationImageGroup ImageGroup;

					ImageGroup = MyAnimationMain.ImageGroupList[MyAnimationHoverIndex];

					ImageGroup.Select = !ImageGroup.Select;

					if (ImageGroup.Select)
					{
						// On selecting, the list is rebuilt from every selected group, walking
						// from the end of ImageGroupList to the start, so it stays ordered as the
						// level-step methods expect.
						MyAnimationSelectList.Clear();

						for (int i = MyAnimationMain.ImageGroupList.Count - 1; i >= 0; i--)
						{
							TDAnimationImageGroup ImageGroup2;

							ImageGroup2 = MyAnimationMain.ImageGroupList[i];

							if (!ImageGroup2.Select)
								continue;

							MyAnimationSelectList.Add(ImageGroup2);
						}
					}
					else
					{
						// Deselecting removes just that group and leaves the order of the rest
						// intact.
						MyAnimationSelectList.Remove(ImageGroup);
					}
				}
			}

			// Runs for every path, including when a selection was shown and the click skipped the
			// group logic above.
			MyShowSelect = false;

			SetAnimationImageToolIndex(0);

			if (UpdateEvent != null)
			{
				UpdateEvent(WelsaTroUpdate.AnimationToolIndex);
			}

			UpdatePaint(false);
		}

		/// <summary>
		/// Ends a move drag: tool 1 rebuilds the select rectangle, tool 2 finishes the image
		/// sub-tool 2, 3 or 4.
		/// </summary>
		void MouseUpAnimationMove()
		{
			MyScroll.AutoStop();

			switch (MyAnimationToolIndex)
			{
				case 1:
					MakeAnimationFieldSelectRect();

					UpdatePaint(false);
					break;
				case 2:
					switch (MyAnimationImageToolIndex)
					{
						case 2:
							MouseUpAnimationMoveImageMove();
							break;
						case 3:
							MouseUpAnimationMoveImagePosition();
							break;
						case 4:
							MouseUpAnimationMoveImageSize();
							break;
					}
					break;
			}
		}
		void MouseUpAnimationMoveImageMove()
		{
			MyPaintItem.Memory = null;
			MyPaintItem.Update = true;
		}
		void MouseUpAnimationMoveImagePosition()
		{
			MyPaintItem.Memory = null;
			MyPaintItem.Update = true;
		}
		void MouseUpAnimationMoveImageSize()
		{
			MyPaintItem.Memory = null;
			MyPaintItem.Update = true;
		}

		/// <summary>
		/// Edge and corner handles all follow one pattern: tool 1 rebuilds the select rectangle,
		/// tool 2 finishes an image resize.
		/// </summary>
		void MouseUpAnimationLeft()
		{
			MyScroll.AutoStop();

			switch (MyAnimationToolIndex)
			{
				case 1:
					MakeAnimationFieldSelectRect();

					UpdatePaint(false);
					break;
				case 2:
					MouseUpAnimationLeftImageSize();
					break;
			}
		}
		/// <summary>
		/// Button 0 keeps the resize to the current frame and only repaints; buttons 1 to 3 apply
		/// it to the range, from the beginning, or to the end. Each handle passes its own code, 8
		/// here and up to 15 for the last corner.
		/// </summary>
		void MouseUpAnimationLeftImageSize()
		{
			switch (MyAnimationImageSizeButtonIndex)
			{
				case 0:
					MyPaintItem.Memory = null;
					MyPaintItem.Update = true;

					UpdatePaint(false);
					break;
				case 1:
					UpdateAnimationImageSizeRange(8);
					break;
				case 2:
					UpdateAnimationImageSizeBegin(8);
					break;
				case 3:
					UpdateAnimationImageSizeEnd(8);
					break;
			}
		}

		void MouseUpAnimationTop()
		{
			MyScroll.AutoStop();

			switch (MyAnimationToolIndex)
			{
				case 1:
					MakeAnimationFieldSelectRect();

					UpdatePaint(false);
					break;
				case 2:
					MouseUpAnimationTopImageSize();
					break;
			}
		}
		void MouseUpAnimationTopImageSize()
		{
			switch (MyAnimationImageSizeButtonIndex)
			{
				case 0:
					MyPaintItem.Memory = null;
					MyPaintItem.Update = true;

					UpdatePaint(false);
					break;
				case 1:
					UpdateAnimationImageSizeRange(9);
					break;
				case 2:
					UpdateAnimationImageSizeBegin(9);
					break;
				case 3:
					UpdateAnimationImageSizeEnd(9);
					break;
			}
		}

		void MouseUpAnimationRight()
		{
			MyScroll.AutoStop();

			switch (MyAnimationToolIndex)
			{
				case 1:
					MakeAnimationFieldSelectRect();

					UpdatePaint(false);
					break;
				case 2:
					MouseUpAnimationRightImageSize();
					break;
			}
		}
		void MouseUpAnimationRightImageSize()
		{
			switch (MyAnimationImageSizeButtonIndex)
			{
				case 0:
					MyPaintItem.Memory = null;
					MyPaintItem.Update = true;

					UpdatePaint(false);
					break;
				case 1:
					UpdateAnimationImageSizeRange(10);
					break;
				case 2:
					UpdateAnimationImageSizeBegin(10);
					break;
				case 3:
					UpdateAnimationImageSizeEnd(10);
					break;
			}
		}

		void MouseUpAnimationBottom()
		{
			MyScroll.AutoStop();

			switch (MyAnimationToolIndex)
			{
				case 1:
					MakeAnimationFieldSelectRect();

					UpdatePaint(false);
					break;
				case 2:
					MouseUpAnimationBottomImageSize();
					break;
			}
		}
		void MouseUpAnimationBottomImageSize()
		{
			switch (MyAnimationImageSizeButtonIndex)
			{
				case 0:
					MyPaintItem.Memory = null;
					MyPaintItem.Update = true;

					UpdatePaint(false);
					break;
				case 1:
					UpdateAnimationImageSizeRange(11);
					break;
				case 2:
					UpdateAnimationImageSizeBegin(11);
					break;
				case 3:
					UpdateAnimationImageSizeEnd(11);
					break;
			}
		}

		void MouseUpAnimationLeftTop()
		{
			MyScroll.AutoStop();

			switch (MyAnimationToolIndex)
			{
				case 1:
					MakeAnimationFieldSelectRect();

					UpdatePaint(false);
					break;
				case 2:
					MouseUpAnimationLeftTopImageSize();
					break;
			}
		}
		void MouseUpAnimationLeftTopImageSize()
		{
			switch (MyAnimationImageSizeButtonIndex)
			{
				case 0:
					MyPaintItem.Memory = null;
					MyPaintItem.Update = true;

					UpdatePaint(false);
					break;
				case 1:
					UpdateAnimationImageSizeRange(12);
					break;
				case 2:
					UpdateAnimationImageSizeBegin(12);
					break;
				case 3:
					UpdateAnimationImageSizeEnd(12);
					break;
			}
		}

		void MouseUpAnimationLeftBottom()
		{
			MyScroll.AutoStop();

			switch (MyAnimationToolIndex)
			{
				case 1:
					MakeAnimationFieldSelectRect();

					UpdatePaint(false);
					break;
				case 2:
					MouseUpAnimationLeftBottomImageSize();
					break;
			}
		}
		void MouseUpAnimationLeftBottomImageSize()
		{
			switch (MyAnimationImageSizeButtonIndex)
			{
				case 0:
					MyPaintItem.Memory = null;
					MyPaintItem.Update = true;

					UpdatePaint(false);
					break;
				case 1:
					UpdateAnimationImageSizeRange(13);
					break;
				case 2:
					UpdateAnimationImageSizeBegin(13);
					break;
				case 3:
					UpdateAnimationImageSizeEnd(13);
					break;
			}
		}

		void MouseUpAnimationRightTop()
		{
			MyScroll.AutoStop();

			switch (MyAnimationToolIndex)
			{
				case 1:
					MakeAnimationFieldSelectRect();

					UpdatePaint(false);
					break;
				case 2:
					MouseUpAnimationRightTopImageSize();
					break;
			}
		}
		void MouseUpAnimationRightTopImageSize()
		{
			switch (MyAnimationImageSizeButtonIndex)
			{
				case 0:
					MyPaintItem.Memory = null;
					MyPaintItem.Update = true;

					UpdatePaint(false);
					break;
				case 1:
					UpdateAnimationImageSizeRange(14);
					break;
				case 2:
					UpdateAnimationImageSizeBegin(14);
					break;
				case 3:
					UpdateAnimationImageSizeEnd(14);
					break;
			}
		}

		void MouseUpAnimationRightBottom()
		{
			MyScroll.AutoStop();

			switch (MyAnimationToolIndex)
			{
				case 1:
					MakeAnimationFieldSelectRect();

					UpdatePaint(false);
					break;
				case 2:
					MouseUpAnimationRightBottomImageSize();
					break;
			}
		}
		void MouseUpAnimationRightBottomImageSize()
		{
			switch (MyAnimationImageSizeButtonIndex)
			{
				case 0:
					MyPaintItem.Memory = null;
					MyPaintItem.Update = true;

					UpdatePaint(false);
					break;
				case 1:
					UpdateAnimationImageSizeRange(15);
					break;
				case 2:
					UpdateAnimationImageSizeBegin(15);
					break;
				case 3:
					UpdateAnimationImageSizeEnd(15);
					break;
			}
		}

		/// <summary>
		/// Routes a plain click by tool: tool 1 finishes a project-image selection, tool 2 with
		/// image sub-tool 0 updates the group selection.
		/// </summary>
		void MouseUpAnimationImage()
		{
			switch (MyAnimationToolIndex)
			{
				case 1:
					MouseUpAnimationImageSelect();
					break;
				case 2:
					switch (MyAnimationImageToolIndex)
					{
						case 0:
							MouseUpAnimationImageImageSelect();
							break;
					}
					break;
			}
		}
	}
}
