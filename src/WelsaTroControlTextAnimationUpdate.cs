/*
 * Public entry points of the drawing control that a host calls to resize or move the selection and
 * the floating preview, paste images and text as previews, drive the animation timeline, switch or
 * load items, apply a stored undo state and shut down. Most methods change shared fields such as
 * MyShowSelect, MyShowPreview, MyPreviewImageRect, MyPaintItem and the animation indices, rebuild
 * the rectangles that depend on them (info rect, field handles), then repaint through
 * base.UpdatePaint(false). MyDisplayIndex picks the mode, and with it which handle builder runs
 * and which UpdateEvent is raised. The paste methods clear any earlier paste state before they
 * build a new preview.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using IOSystem;
using TDDraw;
using TDDrawUser;
using TDMediaPlayer;

namespace WelsaTro
{
	public partial class WelsaTroControl : TDDrawControl
	{
		public delegate void AnimationHandler(bool UseChanged, TDDrawImage Image);

		public delegate void AnimationImageHandler(TDAnimationImage ImageItem);

		public delegate void ImageHandler(WelsaTroImageItem Item);

		public delegate void PreviewHandler(bool Used, Rectangle Rect);

		public delegate void RestoreHandler(bool UseCompress, Rectangle Rect, byte[] ByteArray);

		public delegate void UpdateHandler(WelsaTroUpdate Update);

		/// <summary>
		/// Sets the width of the selection when one is shown, otherwise of the image preview, and
		/// returns the other dimension for the caller to show; returns 0 when neither is shown.
		/// With Fast set, an unchanged value returns at once with no repaint, and the handle rects
		/// are not rebuilt; a later non-fast call rebuilds them.
		/// </summary>
		public int UpdateImageWidth(bool Fast, int Width)
		{
			if (MyShowSelect)
			{
				if (Fast && MySelectRect.Width == Width)
				{
					return MySelectRect.Height;
				}
				MySelectRect.Width = Width;
				SetInfoRect(MySelectRect);
				if (!Fast)
				{
					MakeImageFieldSelectRect();
				}
				base.UpdatePaint(false);
				return MySelectRect.Height;
			}
			if (MyShowPreview)
			{
				if (MyUseImageAspectRatio)
				{
					// Integer division keeps the image's aspect: a 400x300 image at Width 200
					// gives 200*300/400 = 150; at Width 1 it gives 0, which is raised to 1 so the
					// preview never collapses.
					int height = Width * MyImage.Height / MyImage.Width;
					if (height < 1)
					{
						height = 1;
					}
					// In aspect mode the early return needs both sides to match, because the
					// height derived from the same width can still differ from the stored one.
					if (Fast && MyPreviewImageRect.Width == Width && MyPreviewImageRect.Height == height)
					{
						return height;
					}
					MyPreviewImageRect.Width = Width;
					MyPreviewImageRect.Height = height;
				}
				else
				{
					if (Fast && MyPreviewImageRect.Width == Width)
					{
						return MyPreviewImageRect.Height;
					}
					MyPreviewImageRect.Width = Width;
				}
				SetInfoRect(MyPreviewImageRect);
				// The preview buffer is resized before it is redrawn, so UpdateImagePreview draws
				// into the new size.
				ResizeImagePreview();
				UpdateImagePreview(Fast);
				if (!Fast)
				{
					MakeImageFieldSizeRect();
				}
				base.UpdatePaint(false);
				return MyPreviewImageRect.Height;
			}
			return 0;
		}

		/// <summary>
		/// Mirror of UpdateImageWidth for the height: it changes the selection or preview height
		/// and returns the width. The same Fast shortcut and handle-rebuild rule apply.
		/// </summary>
		public int UpdateImageHeight(bool Fast, int Height)
		{
			if (MyShowSelect)
			{
				if (Fast && MySelectRect.Height == Height)
				{
					return MySelectRect.Width;
				}
				MySelectRect.Height = Height;
				SetInfoRect(MySelectRect);
				if (!Fast)
				{
					MakeImageFieldSelectRect();
				}
				base.UpdatePaint(false);
				return MySelectRect.Width;
			}
			if (MyShowPreview)
			{
				if (MyUseImageAspectRatio)
				{
					// A 400x300 image at Height 150 gives 150*400/300 = 200; a result below 1 is
					// raised to 1.
					int width = Height * MyImage.Width / MyImage.Height;
					if (width < 1)
					{
						width = 1;
					}
					if (Fast && MyPreviewImageRect.Width == width && MyPreviewImageRect.Height == Height)
					{
						return width;
					}
					MyPreviewImageRect.Width = width;
					MyPreviewImageRect.Height = Height;
				}
				else
				{
					if (Fast && MyPreviewImageRect.Height == Height)
					{
						return MyPreviewImageRect.Width;
					}
					MyPreviewImageRect.Height = Height;
				}
				SetInfoRect(MyPreviewImageRect);
				ResizeImagePreview();
				UpdateImagePreview(Fast);
				if (!Fast)
				{
					MakeImageFieldSizeRect();
				}
				base.UpdatePaint(false);
				return MyPreviewImageRect.Width;
			}
			return 0;
		}

		/// <summary>
		/// Copies the Item.Rect region out of Item.Item.Image into a new image, which becomes both
		/// the pasted image and the clipboard image. It then opens a floating preview at the start
		/// location, sized either to the region or, with MyUseImageSize, fitted inside the control.
		/// </summary>
		public void InsertImageItem(WelsaTroImageItem Item)
		{
			ResetImagePaintItem();
			RemoveClipboard();
			TDDrawImage image = new TDDrawImage(Item.Rect.Width, Item.Rect.Height, true);
			// The preview surface is pointed at the source image only for the copy; it is pointed
			// at the new preview buffer further down, and that order must hold.
			MyPreviewSurface.SetClip(Item.Item.Image);
			MyPreviewSurface.CopyToImage(image, Item.Rect.X, Item.Rect.Y);
			MyImage = image;
			MyImageClipboard = image;
			int zoom = MyZoomSize;
			int clipboardWidth = MyClipboardButtonSize.Width + MyFieldPadding.Horizontal;
			int clipboardHeight = MyClipboardButtonSize.Height + MyFieldPadding.Vertical;
			Size size = Item.Rect.Size;
			if (MyUseImageSize)
			{
				// The fit area is the control size less room for two clipboard buttons on each
				// axis, in image pixels. For example, MyWidth 800, button width plus padding 48
				// and zoom 2 give (800 - 96) / 2 = 352, with a floor of 100 / 2 = 50.
				int maxWidth = (MyWidth - clipboardWidth * 2) / zoom;
				int maxHeight = (MyHeight - clipboardHeight * 2) / zoom;
				int minSize = 100 / zoom;
				if (maxWidth < minSize)
				{
					maxWidth = minSize;
				}
				if (maxHeight < minSize)
				{
					maxHeight = minSize;
				}
				size = GetImageSize(Item.Rect.Width, Item.Rect.Height, maxWidth, maxHeight);
			}
			MyPreviewImageRect.Location = GetStartLocation();
			MyPreviewImageRect.Size = size;
			MyPreviewImage = new TDDrawImage(size.Width, size.Height, false);
			MyPreviewSurface.SetClip(MyPreviewImage);
			MyShowSelect = false;
			MyShowPreview = true;
			SetImageToolSelect(2);
			SetImageToolVisible(true);
			MyShowInfoRect = true;
			// The preview is drawn at its final size before the info rect and handles are built
			// from MyPreviewImageRect.
			UpdateImagePreview(false);
			SetInfoRect(MyPreviewImageRect);
			MakeImageFieldSizeRect();
			SetImagePreviewButton();
			base.UpdatePaint(false);
		}

		/// <summary>
		/// Same setup as InsertImageItem, but for a whole existing item. No copy is made: the
		/// preview draws from the item's own image. Reference is raised as the item becomes
		/// MyImagePaintItem; UpdateRestore later checks Reference &gt; 0 before it raises the
		/// ImageGroup event.
		/// </summary>
		public void InsertImagePaintItem(WelsaTroItem Item)
		{
			Item.Reference++;
			ResetImagePaintItem();
			RemoveClipboard();
			MyImagePaintItem = Item;
			MyImage = Item.Image;
			MyImageClipboard = Item.Image;
			int zoom = MyZoomSize;
			int clipboardWidth = MyClipboardButtonSize.Width + MyFieldPadding.Horizontal;
			int clipboardHeight = MyClipboardButtonSize.Height + MyFieldPadding.Vertical;
			Size size = Item.Image.Size;
			if (MyUseImageSize)
			{
				int maxWidth = (MyWidth - clipboardWidth * 2) / zoom;
				int maxHeight = (MyHeight - clipboardHeight * 2) / zoom;
				int minSize = 100 / zoom;
				if (maxWidth < minSize)
				{
					maxWidth = minSize;
				}
				if (maxHeight < minSize)
				{
					maxHeight = minSize;
				}
				size = GetImageSize(Item.Image.Width, Item.Image.Height, maxWidth, maxHeight);
			}
			MyPreviewImageRect.Location = GetStartLocation();
			MyPreviewImageRect.Size = size;
			MyPreviewImage = new TDDrawImage(size.Width, size.Height, false);
			MyPreviewSurface.SetClip(MyPreviewImage);
			MyShowSelect = false;
			MyShowPreview = true;
			SetImageToolSelect(2);
			SetImageToolVisible(true);
			MyShowInfoRect = true;
			UpdateImagePreview(false);
			SetInfoRect(MyPreviewImageRect);
			MakeImageFieldSizeRect();
			SetImagePreviewButton();
			base.UpdatePaint(false);
		}

		/// <summary>
		/// Redraws the text preview buffer from the text mask and does nothing while no preview is
		/// shown. Text-over mode draws only the text on the cleared buffer. The other mode first
		/// copies the part of the paint image under the preview and then draws the text with the
		/// Inside variants. With rotation on, the rotation rect offsets the drawing, and Fast picks
		/// the fast routine over the quality one.
		/// </summary>
		public void UpdateTextPreview(bool Fast)
		{
			if (!MyShowPreview)
			{
				return;
			}
			// The buffer is cleared first, so no earlier frame of the text shows through.
			MyPreviewImage.ClearMemory();
			if (MyShowTextRotation)
			{
				if (MyUseTextOver)
				{
					if (Fast)
					{
						MyPreviewSurface.DrawMemoryRotationFast(-MyTextRotationRect.X, -MyTextRotationRect.Y, MyPreviewImageRect.Width, MyPreviewImageRect.Height, MyTextMemoryMask, MyTextSize.Width, MyTextSize.Height, Convert.ToSingle(MyTextRotationAngle), MyTextColor);
					}
					else
					{
						MyPreviewSurface.DrawMemoryRotationQuality(-MyTextRotationRect.X, -MyTextRotationRect.Y, MyPreviewImageRect.Width, MyPreviewImageRect.Height, MyTextMemoryMask, MyTextSize.Width, MyTextSize.Height, Convert.ToSingle(MyTextRotationAngle), MyTextColor);
					}
					return;
				}
				// The negated offsets, preview location plus rotation-rect position, move the
				// paint image so the pixels under the rotated preview land at the buffer's origin.
				MyPreviewSurface.DrawImageClip(MyPaintImage, -(MyTextRotationRect.X + MyPreviewImageRect.X), -(MyTextRotationRect.Y + MyPreviewImageRect.Y), MyPaintImageRect.X, MyPaintImageRect.Y, MyPaintImageRect.Width, MyPaintImageRect.Height);
				if (Fast)
				{
					MyPreviewSurface.DrawMemoryRotationFastInside(-MyTextRotationRect.X, -MyTextRotationRect.Y, MyPreviewImageRect.Width, MyPreviewImageRect.Height, MyTextMemoryMask, MyTextSize.Width, MyTextSize.Height, Convert.ToSingle(MyTextRotationAngle), MyTextColor);
				}
				else
				{
					MyPreviewSurface.DrawMemoryRotationQualityInside(-MyTextRotationRect.X, -MyTextRotationRect.Y, MyPreviewImageRect.Width, MyPreviewImageRect.Height, MyTextMemoryMask, MyTextSize.Width, MyTextSize.Height, Convert.ToSingle(MyTextRotationAngle), MyTextColor);
				}
			}
			else if (MyUseTextOver)
			{
				MyPreviewSurface.DrawMemoryMask(MyTextMemoryMask, MyTextSize.Width, MyTextSize.Height, 0, 0, MyTextColor);
			}
			else
			{
				// Without rotation, only the preview location is subtracted, giving the same
				// alignment with the backdrop.
				MyPreviewSurface.DrawImageClip(MyPaintImage, -MyPreviewImageRect.X, -MyPreviewImageRect.Y, MyPaintImageRect.X, MyPaintImageRect.Y, MyPaintImageRect.Width, MyPaintImageRect.Height);
				MyPreviewSurface.DrawMemoryMaskInside(MyTextMemoryMask, MyTextSize.Width, MyTextSize.Height, 0, 0, MyTextColor);
			}
		}

		/// <summary>
		/// A new font changes the text's extent. So the size is measured, the mask is rebuilt from
		/// it and the preview rect is resized, in that order, before the info rect and handles are
		/// rebuilt and the text is drawn.
		/// </summary>
		public void UpdateTextFont(bool Fast, TDDrawFont Font)
		{
			TextFont = Font;
			if (MyShowPreview)
			{
				MakeTextSize();
				MakeTextMemoryMask();
				MakeTextPreview();
				SetInfoRect(MyPreviewImageRect);
				MakeTextFieldSizeRect();
				UpdateTextPreview(Fast);
				base.UpdatePaint(false);
			}
		}

		/// <summary>
		/// A colour change leaves the geometry as it is, so only a redraw is needed.
		/// </summary>
		public void UpdateTextColor(bool Fast, uint Color)
		{
			TextColor = Color;
			if (MyShowPreview)
			{
				UpdateTextPreview(Fast);
				base.UpdatePaint(false);
			}
		}

		/// <summary>
		/// Skips the work when the length is unchanged. The handles are rebuilt only while the
		/// lever is both shown and part of a visible preview.
		/// </summary>
		public void UpdateTextLeverLength(int Length)
		{
			if (MyTextRotationLeverLength != Length)
			{
				TextLeverLength = Length;
				if (MyShowPreview && MyShowTextRotationLever)
				{
					MakeTextFieldSizeRect();
					base.UpdatePaint(false);
				}
			}
		}

		public void UpdateTextLeverVisible(bool Visible)
		{
			ShowTextRotationLever = Visible;
			if (MyShowPreview)
			{
				MakeTextFieldSizeRect();
				base.UpdatePaint(false);
			}
		}

		/// <summary>
		/// The angle changes the rotated bounds, so the preview rect is remade before drawing, and
		/// the handles after it.
		/// </summary>
		public void UpdateTextRotationAngle(bool Fast, double Value)
		{
			TextRotationAngle = Value;
			if (MyShowPreview)
			{
				MakeTextPreview();
				UpdateTextPreview(Fast);
				MakeTextFieldSizeRect();
				base.UpdatePaint(false);
			}
		}

		/// <summary>
		/// Single-line paste with the current font and colour. The start location is set before
		/// MakeTextPreview, which builds the preview rect around it.
		/// </summary>
		public void InsertText(string Text)
		{
			MyTextArray = new string[] { Text };
			MakeTextSize();
			MakeTextMemoryMask();
			MyPreviewImageRect.Location = GetStartLocation();
			MakeTextPreview();
			MyShowPreview = true;
			SetTextToolSelect(1);
			SetTextToolVisible(true);
			SetTextButtonVisible(true);
			MyShowInfoRect = true;
			SetInfoRect(MyPreviewImageRect);
			MakeTextFieldSizeRect();
			UpdateTextPreview(false);
			base.UpdatePaint(false);
		}

		/// <summary>
		/// Font and colour are set first so that MakeTextSize and MakeTextMemoryMask use the new
		/// values.
		/// </summary>
		public void InsertText(TDDrawFont Font, string[] TextArray, uint Color)
		{
			TextFont = Font;
			TextColor = Color;
			MyTextArray = TextArray;
			MakeTextSize();
			MakeTextMemoryMask();
			MyPreviewImageRect.Location = GetStartLocation();
			MakeTextPreview();
			MyShowPreview = true;
			SetTextToolSelect(1);
			SetTextToolVisible(true);
			SetTextButtonVisible(true);
			MyShowInfoRect = true;
			SetInfoRect(MyPreviewImageRect);
			MakeTextFieldSizeRect();
			UpdateTextPreview(false);
			base.UpdatePaint(false);
		}

		/// <summary>
		/// Resets each group's Select flag before emptying the list, so the flags and the list stay
		/// in step.
		/// </summary>
		public void ClearAnimationSelectList()
		{
			if (MyAnimationSelectList.Count == 0)
			{
				return;
			}
			foreach (TDAnimationImageGroup myAnimationSelectList in MyAnimationSelectList)
			{
				myAnimationSelectList.Select = false;
			}
			MyAnimationSelectList.Clear();
		}

		/// <summary>
		/// Adds every selected group, scanning from the last group to the first. The list is not
		/// emptied here, so a group already in it that is still selected is added again unless
		/// ClearAnimationSelectList ran first. It then switches to tool 2, or resets the image
		/// sub-tool if tool 2 is already active.
		/// </summary>
		public void UpdateAnimationSelectList()
		{
			for (int index = MyAnimationMain.ImageGroupList.Count - 1; index >= 0; index--)
			{
				TDAnimationImageGroup group = MyAnimationMain.ImageGroupList[index];
				if (group.Select)
				{
					MyAnimationSelectList.Add(group);
				}
			}
			if (MyAnimationToolIndex != 2)
			{
				SetAnimationToolIndex(false, 2);
			}
			else
			{
				SetAnimationImageToolIndex(0);
			}
			base.UpdatePaint(false);
		}

		/// <summary>
		/// Redraws the position strip only when a sound was actually selected.
		/// </summary>
		public void ClearAnimationSelectSound()
		{
			if (MyAnimationSelectSound != null)
			{
				MyAnimationSelectSound = null;
				DrawAnimationPositionImage();
				base.UpdatePaint(false);
			}
		}

		public void UpdateAnimationSelectSound(TDAnimationSoundGroup SoundGroup)
		{
			MyAnimationSelectSound = SoundGroup;
			SetAnimationToolIndex(false, 3);
			base.UpdatePaint(false);
		}

		/// <summary>
		/// Makes the inserted group the only selection and redraws the animation frame.
		/// </summary>
		public void InsertAnimationImageGroup(TDAnimationImageGroup ImageGroup)
		{
			ClearAnimationSelectList();
			ImageGroup.Select = true;
			MyAnimationSelectList.Add(ImageGroup);
			SetAnimationToolIndex(false, 2);
			DrawAnimationImage();
			base.UpdatePaint(false);
		}

		/// <summary>
		/// The project image becomes the paint image and surface clip. OnResize then recomputes the
		/// layout for its size.
		/// </summary>
		public void InsertAnimationProjectImage(TDDrawImage Image)
		{
			MyAnimationProjectImage = Image;
			MyPaintImageRect = new Rectangle(0, 0, Image.Width, Image.Height);
			MyPaintImage = Image;
			MyPaintSurface.SetClip(Image, 0, 0, Image.Width, Image.Height);
			OnResize();
			SetAnimationToolIndex(false, 1);
			base.UpdatePaint(false);
		}

		public void RemoveAnimationImageGroup()
		{
			ClearAnimationSelectList();
			SetAnimationToolIndex(false, 2);
			DrawAnimationImage();
			base.UpdatePaint(false);
		}

		public void RemoveAnimationSoundGroup()
		{
			MyAnimationSelectSound = null;
			SetAnimationToolIndex(false, 3);
			base.UpdatePaint(false);
		}

		/// <summary>
		/// Tool 1 needs no redraw; every other tool index redraws the current frame.
		/// </summary>
		public void UpdateAnimation()
		{
			switch (MyAnimationToolIndex)
			{
			case 1:
				break;
			case 0:
			case 3:
			default:
				DrawAnimationImage();
				base.UpdatePaint(false);
				break;
			}
		}

		/// <summary>
		/// Stops playback, changes the frame count and marks the item for refresh by dropping its
		/// cached memory. It then clamps the range and cursor. Example with Frames 10: begin 12 and
		/// end 15 become 9 and 10; with zoom the visible window is begin 9, count 1, and a frame
		/// index of 14 (not below 10) becomes 9.
		/// </summary>
		public void UpdateAnimationFrames(int Frames)
		{
			StopAnimation();
			MyAnimationMain.UpdateFrames(Frames);
			MyPaintItem.Duration = MyAnimationMain.Duration;
			MyPaintItem.Update = true;
			MyPaintItem.Memory = null;
			if (MyAnimationBeginIndex >= Frames)
			{
				MyAnimationBeginIndex = Frames - 1;
			}
			if (MyAnimationEndIndex > Frames)
			{
				MyAnimationEndIndex = Frames;
			}
			if (UseAnimationZoom)
			{
				MyAnimationFrameBegin = MyAnimationBeginIndex;
				MyAnimationFrameCount = MyAnimationEndIndex - MyAnimationBeginIndex;
			}
			else
			{
				MyAnimationFrameBegin = 0;
				MyAnimationFrameCount = Frames;
			}
			if (MyAnimationFrameIndex >= MyAnimationFrameBegin + MyAnimationFrameCount)
			{
				MyAnimationFrameIndex = MyAnimationFrameBegin + MyAnimationFrameCount - 1;
				DrawAnimationImage();
			}
			// The time array is reallocated only if one exists; the new zeroed array drops the old
			// per-frame times.
			if (MyAnimationTimeArray != null)
			{
				MyAnimationTimeArray = new int[Frames];
			}
			ResizeAnimation();
			switch (MyAnimationToolIndex)
			{
			case 2:
				SetAnimationImageToolIndex(MyAnimationImageToolIndex);
				break;
			case 0:
			case 1:
			case 3:
				break;
			}
			base.UpdatePaint(false);
		}

		/// <summary>
		/// Same playback stop and refresh as a frame change. Only tool 3, which shows the position
		/// strip, needs a redraw of that strip.
		/// </summary>
		public void UpdateAnimationTick(int Tick)
		{
			StopAnimation();
			MyAnimationMain.UpdateTick(Tick);
			MyPaintItem.Duration = MyAnimationMain.Duration;
			MyPaintItem.Update = true;
			MyPaintItem.Memory = null;
			switch (MyAnimationToolIndex)
			{
			case 3:
				DrawAnimationPositionImage();
				break;
			case 0:
			case 1:
			case 2:
				break;
			}
			base.UpdatePaint(false);
		}

		/// <summary>
		/// Stores the scroll position on the outgoing item before it is cleared, so the position
		/// stays with that item. A null item leaves the control empty.
		/// </summary>
		public void InstallItem(WelsaTroItem Item)
		{
			if (MyPaintItem != null)
			{
				MyPaintItem.ScrollX = MyScroll.PosX;
				MyPaintItem.ScrollY = MyScroll.PosY;
			}
			SetItemClear();
			MyPaintItem = Item;
			if (Item == null)
			{
				SetItemEmpty();
				return;
			}
			// An image item is painted and an animation animated; any other type is shown as a
			// plain image.
			switch (Item.FileType)
			{
			case WelsaTroItem.File_Image:
				SetItemPaint(Item);
				break;
			case WelsaTroItem.File_Animation:
				SetItemAnimation(Item);
				break;
			default:
				SetItemImage(Item);
				break;
			}
		}

		/// <summary>
		/// Each opener gets the same Item by reference. A false from any of them aborts with null,
		/// and if none sets Item the result is also null. The name is the file name without
		/// extension, e.g. "clip.gif" becomes "clip".
		/// </summary>
		public WelsaTroItem LoadItem(string FilePath)
		{
			WelsaTroItem Item = null;
			if (!OpenProjectGif(FilePath, ref Item))
			{
				return null;
			}
			if (!OpenProjectImage(FilePath, ref Item))
			{
				return null;
			}
			if (!OpenProjectAnimation(FilePath, ref Item))
			{
				return null;
			}
			if (!OpenProjectSound(FilePath, ref Item))
			{
				return null;
			}
			if (!OpenProjectVideo(FilePath, ref Item))
			{
				return null;
			}
			if (Item == null)
			{
				return null;
			}
			Item.Name = IOFile.GetFileNameWithoutExtension(FilePath);
			return Item;
		}

		/// <summary>
		/// Computes scroll extents and the image origin from the paint rect, zoom and border
		/// padding. Display 5 reserves bottom room for the animation position strip. Otherwise, at
		/// zoom above 1 the padding grows to fit the thumbnail, but not below the minimums.
		/// </summary>
		public void UpdateSize()
		{
			if (MyPaintImage == null)
			{
				MyScroll.MaxX = 0;
				MyScroll.MaxY = 0;
				return;
			}
			int width = MyPaintImageRect.Width;
			int height = MyPaintImageRect.Height;
			int zoom = MyZoomSize;
			if (MyDisplayIndex == 5)
			{
				MyBorderPadding.Right = MyBorderMin;
				MyBorderPadding.Bottom = MyAnimationPositionHeight + MyFieldPadding.Vertical;
			}
			else
			{
				int borderMin = MyBorderMin;
				if (borderMin < MyBorderRight)
				{
					borderMin = MyBorderRight;
				}
				if (zoom > 1)
				{
					MyBorderPadding.Right = MyThumbnailRect.Width + MyFieldPadding.Horizontal;
					MyBorderPadding.Bottom = MyThumbnailRect.Height + MyFieldPadding.Vertical;
					if (MyBorderPadding.Right < borderMin)
					{
						MyBorderPadding.Right = borderMin;
					}
					if (MyBorderPadding.Bottom < MyBorderMin)
					{
						MyBorderPadding.Bottom = MyBorderMin;
					}
				}
				else
				{
					MyBorderPadding.Right = borderMin;
					MyBorderPadding.Bottom = MyBorderMin;
				}
			}
			// An axis that fits is centered. MyWidth 800, horizontal padding 40, width 300 and
			// zoom 2 give MaxX 640, so X = Left + (800 - 40 - 600) / 2 = Left + 80; wider content
			// starts at the left padding.
			MyScroll.MaxX = MyBorderPadding.Horizontal + width * zoom;
			MyScroll.MaxY = MyBorderPadding.Vertical + height * zoom;
			if (MyScroll.MaxX > MyWidth)
			{
				MyPaintImageLocation.X = MyBorderPadding.Left;
			}
			else
			{
				MyPaintImageLocation.X = MyBorderPadding.Left + (MyWidth - MyBorderPadding.Horizontal - width * zoom) / 2;
			}
			if (MyScroll.MaxY > MyHeight)
			{
				MyPaintImageLocation.Y = MyBorderPadding.Top;
			}
			else
			{
				MyPaintImageLocation.Y = MyBorderPadding.Top + (MyHeight - MyBorderPadding.Vertical - height * zoom) / 2;
			}
		}

		public void UpdateResize()
		{
			OnResize();
		}

		/// <summary>
		/// Applies the stored scroll location, then rebuilds the handles of the active preview or
		/// selection for the current mode so they follow the scrolled image.
		/// </summary>
		public void UpdateScroll()
		{
			MyScroll.PosX = MyScrollLocation.X;
			MyScroll.PosY = MyScrollLocation.Y;
			if (MyShowPreview)
			{
				switch (MyDisplayIndex)
				{
				case 2:
					MakePaintFieldSizeRect();
					break;
				case 3:
					MakeImageFieldSizeRect();
					break;
				case 4:
					MakeTextFieldSizeRect();
					break;
				}
			}
			if (!MyShowSelect)
			{
				return;
			}
			switch (MyDisplayIndex)
			{
			case 1:
				MakeSettingFieldSelectRect();
				break;
			case 3:
				MakeImageFieldSelectRect();
				break;
			case 5:
				MakeAnimationFieldSelectRect();
				break;
			case 2:
			case 4:
				break;
			}
		}

		/// <summary>
		/// Applies one undo/redo entry by swapping state, so applying the same entry again reverses
		/// it. Any floating setting, preview or paste is dropped first. Every false return happens
		/// before the item or surface is changed.
		/// </summary>
		public bool UpdateRestore(WelsaTroRestoreItem Item)
		{
			if (MyPaintItem == null || Item == null)
			{
				return false;
			}
			switch (MyDisplayIndex)
			{
			case 1:
				RemoveSetting();
				break;
			case 2:
				RemovePreview();
				break;
			case 3:
				ResetImagePaintItem();
				RemoveClipboard();
				break;
			}
			byte[] currentArray = null;
			if (Item.UseFullImage)
			{
				// Full-image entry: the stored bytes are decoded, and the current image bytes come
				// from the cached array or a fresh PNG encode. The two arrays then trade places.
				TDDrawImage image = TDDrawImage.FromStream(new MemoryStream(Item.ByteArray, false));
				if (image == null || !image.HasMemory)
				{
					return false;
				}
				if (MyPaintItem.ByteArray == null)
				{
					currentArray = MyPaintItem.Image.ToArrayImage(ImageFormat.Png);
				}
				else
				{
					currentArray = MyPaintItem.ByteArray;
				}
				if (currentArray == null || currentArray.Length == 0)
				{
					return false;
				}
				MyPaintItem.ByteArray = Item.ByteArray;
				Item.ByteArray = currentArray;
				// The entry's rect takes the size that is being replaced, read before ImageSize is
				// overwritten below.
				Item.Rect = new Rectangle(-1, 0, MyPaintItem.ImageSize.Width, MyPaintItem.ImageSize.Height);
				MyPaintItem.Image = image;
				MyPaintItem.ImageRect = new Rectangle(default(Point), image.Size);
				MyPaintItem.ImageSize = image.Size;
				MyPaintItem.ImageID++;
				MyPaintItem.Update = true;
				MyPaintItem.Restore.AddSize(Item);
				MyPaintImageRect = MyPaintItem.ImageRect;
				MyPaintImage = image;
				MyPaintSurface.SetClip(image);
				OnResize();
				// Display 0 is left out here because the switch below raises the same ProjectImage
				// event for it.
				if (UpdateEvent != null && MyDisplayIndex != 0)
				{
					UpdateEvent(WelsaTroUpdate.ProjectImage);
				}
			}
			else
			{
				// Region entry: the current pixels under Item.Rect are saved in the same form as
				// the stored bytes (PNG when compressed, raw otherwise) before the stored region
				// is drawn over them.
				if (Item.UseCompress)
				{
					currentArray = MyPaintSurface.ToArrayImage(ImageFormat.Png, Item.Rect);
				}
				else
				{
					currentArray = MyPaintSurface.ToByteArray(Item.Rect);
				}
				if (currentArray == null || currentArray.Length == 0)
				{
					return false;
				}
				TDDrawImage image = ((!Item.UseCompress) ? new TDDrawImage(Item.Rect.Width, Item.Rect.Height, Item.ByteArray) : TDDrawImage.FromStream(new MemoryStream(Item.ByteArray, false)));
				if (image == null || !image.HasMemory)
				{
					return false;
				}
				Item.ByteArray = currentArray;
				MyPaintSurface.DrawImage(image, Item.Rect.X, Item.Rect.Y);
				MyPaintItem.ImageID++;
				MyPaintItem.Update = true;
				// The cached full-image bytes no longer match the edited surface, so they are
				// dropped.
				MyPaintItem.ByteArray = null;
				MyPaintItem.Restore.AddSize(Item);
			}
			switch (MyDisplayIndex)
			{
			case 0:
				if (UpdateEvent != null)
				{
					UpdateEvent(WelsaTroUpdate.ProjectImage);
				}
				UpdateProjectInfo();
				break;
			case 1:
				if (UpdateEvent != null)
				{
					UpdateEvent(WelsaTroUpdate.SettingImage);
				}
				UpdateProjectInfo();
				break;
			case 3:
				if (UpdateEvent != null && MyPaintItem.Reference > 0)
				{
					UpdateEvent(WelsaTroUpdate.ImageGroup);
				}
				break;
			}
			base.UpdatePaint(false);
			return true;
		}

		/// <summary>
		/// Hides the preview and releases its native buffers and masks, then clears the per-preview
		/// field and pixel data. It returns early when no preview buffer exists.
		/// </summary>
		public void RemovePreview()
		{
			if (MyPreviewImage == null)
			{
				return;
			}
			MyShowPreview = false;
			if (MyPreviewImage != null)
			{
				MyPreviewImage.Release();
				MyPreviewImage = null;
			}
			if (MyPaintFillMemory != null)
			{
				MyPaintFillMemory.Release();
				MyPaintFillMemory = null;
			}
			if (MyPreviewMaskMemory != null)
			{
				MyPreviewMaskMemory.Release();
				MyPreviewMaskMemory = null;
			}
			if (MyPreviewMaskImage != null)
			{
				MyPreviewMaskImage.Release();
				MyPreviewMaskImage = null;
			}
			MyFieldArray = null;
			MyPaintPixelList.Clear();
			SetPaintPreviewButtonVisible(false);
			MyShowInfoRect = false;
			GC.Collect();
		}

		/// <summary>
		/// Disables both timers, drops the clipboard image, then clears the clipboard worker's
		/// queue and blocks until it closes.
		/// </summary>
		public void Close()
		{
			MyAnimationTimer.Enabled = false;
			MyClipboardTimer.Enabled = false;
			MyClipboardImage = null;
			MyClipboardThread.Clear();
			MyClipboardThread.CloseWait();
		}
	}
}
