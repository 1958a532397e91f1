/*
 * Edits the selected animation group's frames and handles the project panel. The size methods
 * resize one frame, the begin-to-end range, or the frames between a marker and the current frame.
 * Each writes rectangles or types into the memory of MyAnimationSelectList[0] and refreshes
 * MyAnimationMoveList. The wrappers then clear MyPaintItem.Memory and set Update so the preview is
 * rebuilt. The image-index methods assign which cell each frame shows, either by cycling through a
 * cell range or by interpolating toward a marker. The project methods hit-test the panel's
 * buttons, toggle preview flags, and open or save projects and items through dialogs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TDDraw;
using TDDrawUser;
using TDMedia;
using IOSystem;

namespace WelsaTro {
	#region WelsaTroControl
	public partial class WelsaTroControl : TDDrawControl {
		#region 算出
		#region アニメーション
		/// <summary>
		/// Keeps the frame's centre fixed while resizing it, using integer halves. Example: X=10,
		/// Width=40 resized to 20 gives 10 + 20 - 10 = 20.
		/// </summary>
		private void UpdateAnimationImageSizeSingleCenter(int Width, int Height) {
			TDAnimationImageGroup AnimationImageItem = MyAnimationSelectList[0];
			TDAnimateMemory Animation = AnimationImageItem.Memory;
			int ItemIndex = MyAnimationFrameIndex;
			// The type depends on the new size, so it is recomputed for it.
			byte ItemType = GetAnimationType(AnimationImageItem, Width, Height);
			Rectangle ItemRect = GetAnimationItemRect(AnimationImageItem, ItemIndex);
			int ItemX = ItemRect.X + (ItemRect.Width / 2) - (Width / 2);
			int ItemY = ItemRect.Y + (ItemRect.Height / 2) - (Height / 2);
			Animation.SetItemRectangle(ItemIndex, ItemType, ItemX, ItemY, Width, Height);
			// Refreshed only after the rectangle is written, because the move point is read back
			// from the updated frame.
			MyAnimationMoveList[ItemIndex] = GetAnimationMovePoint(ItemIndex);
		}
		/// <summary>
		/// Keeps the frame's top-left corner and changes only its size.
		/// </summary>
		private void UpdateAnimationImageSizeSingleLocation(int Width, int Height) {
			TDAnimationImageGroup AnimationImageItem = MyAnimationSelectList[0];
			TDAnimateMemory Animation = AnimationImageItem.Memory;
			int ItemIndex = MyAnimationFrameIndex;
			byte ItemType = GetAnimationType(AnimationImageItem, Width, Height);
			Animation.SetItemSize(ItemIndex, ItemType, Width, Height);
			MyAnimationMoveList[ItemIndex] = GetAnimationMovePoint(ItemIndex);
		}
		/// <summary>
		/// Gives every frame in [Begin, Begin+Count) the selection rectangle's size, centred on
		/// each frame's old centre. All frames share one size, so the type is computed once.
		/// </summary>
		private void UpdateAnimationImageSizeRangeCenter(int Begin, int Count) {
			TDAnimationImageGroup AnimationImageItem = MyAnimationSelectList[0];
			TDAnimateMemory Animation = AnimationImageItem.Memory;
			int Width = MySelectRect.Width;
			int Height = MySelectRect.Height;
			byte ItemType = GetAnimationType(AnimationImageItem, Width, Height);
			for (int i = 0; i < Count; i++) {
				Rectangle ItemRect = GetAnimationItemRect(AnimationImageItem, Begin + i);
				int ItemX = ItemRect.X + (ItemRect.Width / 2) - (Width / 2);
				int ItemY = ItemRect.Y + (ItemRect.Height / 2) - (Height / 2);
				Animation.SetItemRectangle(Begin + i, ItemType, ItemX, ItemY, Width, Height);
			}
			// Move points are refreshed in a second pass, after every rectangle in the range has
			// been written.
			for (int i = 0; i < Count; i++) {
				MyAnimationMoveList[Begin + i] = GetAnimationMovePoint(Begin + i);
			}
		}
		/// <summary>
		/// Gives every frame in the range the selection size while holding one edge or corner.
		/// Index 8 or 13 keeps the right edge, 9 or 14 keeps the bottom, 12 keeps both, and any
		/// other value keeps the top-left.
		/// </summary>
		private void UpdateAnimationImageSizeRangeLocation(int Begin, int Count, int Index) {
			TDAnimationImageGroup AnimationImageItem = MyAnimationSelectList[0];
			TDAnimateMemory Animation = AnimationImageItem.Memory;
			int Width = MySelectRect.Width;
			int Height = MySelectRect.Height;
			byte ItemType = GetAnimationType(AnimationImageItem, Width, Height);
			for (int i = 0; i < Count; i++) {
				Rectangle ItemRect = GetAnimationItemRect(AnimationImageItem, Begin + i);
				int ItemX = ItemRect.X;
				int ItemY = ItemRect.Y;
				switch (Index) {
					// Example: Right=100 and Width=30 put X at 70, so the right edge stays at 100.
					case 8: ItemX = ItemRect.Right - Width; break;
					case 9: ItemY = ItemRect.Bottom - Height; break;
					case 12: ItemX = ItemRect.Right - Width; ItemY = ItemRect.Bottom - Height; break;
					case 13: ItemX = ItemRect.Right - Width; break;
					case 14: ItemY = ItemRect.Bottom - Height; break;
				}
				Animation.SetItemRectangle(Begin + i, ItemType, ItemX, ItemY, Width, Height);
			}
			for (int i = 0; i < Count; i++) {
				MyAnimationMoveList[Begin + i] = GetAnimationMovePoint(Begin + i);
			}
		}
		/// <summary>
		/// Interpolates sizes between frame Begin and frame Begin+Count and writes only the frames
		/// strictly between them, so both ends stay unchanged. Each frame is centred on its old
		/// centre. The reference width is the per-cell ItemWidth when the image has cells, but the
		/// reference height is always the full Height.
		/// </summary>
		private void UpdateAnimationImageSizeCenter(int Begin, int Count) {
			TDAnimationImageGroup AnimationImageItem = MyAnimationSelectList[0];
			TDAnimateMemory Animation = AnimationImageItem.Memory;
			TDAnimationImage AnimationItem = AnimationImageItem.ImageItem;
			int BeginImageWidth = AnimationItem.HasItem ? AnimationItem.ItemWidth : AnimationItem.Width;
			int BeginImageHeight = AnimationItem.Height;
			Size BeginSize = GetAnimationItemSize(Begin);
			Size EndSize = GetAnimationItemSize(Begin + Count);
			float DiffSizeW = (EndSize.Width - BeginSize.Width);
			float DiffSizeH = (EndSize.Height - BeginSize.Height);
			// Example: begin width 10, end width 30, Count 4 gives widths 15, 20, 25 for i = 1, 2,
			// 3. Convert.ToInt32 rounds halves to even.
			for (int i = 1; i < Count; i++) {
				int Width = BeginSize.Width + Convert.ToInt32(DiffSizeW * i / Count);
				int Height = BeginSize.Height + Convert.ToInt32(DiffSizeH * i / Count);
				// With the aspect ratio locked, the larger interpolated side drives the other,
				// clamped to 1..32000. Example: image 100x50 and size 40x30 give height 50*40/100
				// = 20.
				if (MyUseAnimationAspectRatio) {
					if (Width >= Height) {
						Height = BeginImageHeight * Width / BeginImageWidth;
						if (Height < 1) { Height = 1; }
						if (Height > 32000) { Height = 32000; }
					} else {
						Width = BeginImageWidth * Height / BeginImageHeight;
						if (Width < 1) { Width = 1; }
						if (Width > 32000) { Width = 32000; }
					}
				}
				Rectangle Item = GetAnimationItemRect(AnimationImageItem, Begin + i);
				int ItemX = Item.X + (Item.Width / 2) - (Width / 2);
				int ItemY = Item.Y + (Item.Height / 2) - (Height / 2);
				byte ItemType = GetAnimationType(AnimationImageItem, Width, Height);
				Animation.SetItemRectangle(Begin + i, ItemType, ItemX, ItemY, Width, Height);
			}
			for (int i = 1; i < Count; i++) {
				MyAnimationMoveList[Begin + i] = GetAnimationMovePoint(Begin + i);
			}
		}
		/// <summary>
		/// Does the same interpolation as UpdateAnimationImageSizeCenter, but in integer maths with
		/// no aspect lock, and anchors each frame by the same Index edge rules as
		/// UpdateAnimationImageSizeRangeLocation.
		/// </summary>
		private void UpdateAnimationImageSizeLocation(int Begin, int Count, int Index) {
			TDAnimationImageGroup AnimationImageItem = MyAnimationSelectList[0];
			TDAnimateMemory Animation = AnimationImageItem.Memory;
			Size BeginSize = GetAnimationItemSize(Begin);
			Size EndSize = GetAnimationItemSize(Begin + Count);
			int DiffW = EndSize.Width - BeginSize.Width;
			int DiffH = EndSize.Height - BeginSize.Height;
			for (int i = 1; i < Count; i++) {
				// Integer division truncates toward zero. Example: DiffW = -5, i = 1, Count = 2
				// adds -2, not -3.
				int Width = BeginSize.Width + (DiffW * i / Count);
				int Height = BeginSize.Height + (DiffH * i / Count);
				Rectangle ItemRect = GetAnimationItemRect(AnimationImageItem, Begin + i);
				int ItemX = ItemRect.X;
				int ItemY = ItemRect.Y;
				switch (Index) {
					case 8: ItemX = ItemRect.Right - Width; break;
					case 9: ItemY = ItemRect.Bottom - Height; break;
					case 12: ItemX = ItemRect.Right - Width; ItemY = ItemRect.Bottom - Height; break;
					case 13: ItemX = ItemRect.Right - Width; break;
					case 14: ItemY = ItemRect.Bottom - Height; break;
				}
				byte ItemType = GetAnimationType(AnimationImageItem, Width, Height);
				Animation.SetItemRectangle(Begin + i, ItemType, ItemX, ItemY, Width, Height);
			}
			for (int i = 1; i < Count; i++) {
				MyAnimationMoveList[Begin + i] = GetAnimationMovePoint(Begin + i);
			}
		}
		/// <summary>
		/// Recomputes only the type of each frame in the inclusive span between the two indices,
		/// whichever of them is smaller, and leaves the rectangles as they are.
		/// </summary>
		private void UpdateAnimationImageSizeType(int FirstIndex, int NextIndex) {
			TDAnimationImageGroup AnimationImageItem = MyAnimationSelectList[0];
			TDAnimateMemory Animation = AnimationImageItem.Memory;
			if (FirstIndex >= NextIndex) {
				for (int i = NextIndex; i <= FirstIndex; i++) {
					Size ItemSize = GetAnimationItemSize(i);
					byte ItemType = GetAnimationType(AnimationImageItem, ItemSize.Width, ItemSize.Height);
					Animation.SetItemType(i, ItemType);
				}
			} else {
				for (int i = FirstIndex; i <= NextIndex; i++) {
					Size ItemSize = GetAnimationItemSize(i);
					byte ItemType = GetAnimationType(AnimationImageItem, ItemSize.Width, ItemSize.Height);
					Animation.SetItemType(i, ItemType);
				}
			}
		}
		/// <summary>
		/// Reshapes each frame in the inclusive span to the image's aspect ratio, keeping its
		/// centre. The larger side is kept and the other is derived and clamped to 1..32000. Each
		/// frame's move point is refreshed right after its own rectangle is written.
		/// </summary>
		private void UpdateAnimationImageSizeAspectRatio(int FirstIndex, int NextIndex) {
			TDAnimationImageGroup AnimationImageItem = MyAnimationSelectList[0];
			TDAnimateMemory Animation = AnimationImageItem.Memory;
			TDAnimationImage AnimationItem = AnimationImageItem.ImageItem;
			int BeginImageWidth = AnimationItem.HasItem ? AnimationItem.ItemWidth : AnimationItem.Width;
			int BeginImageHeight = AnimationItem.Height;
			if (FirstIndex >= NextIndex) {
				for (int i = NextIndex; i <= FirstIndex; i++) {
					Rectangle ItemRect = GetAnimationItemRect(AnimationImageItem, i);
					int ItemW = ItemRect.Width;
					int ItemH = ItemRect.Height;
					if (ItemW >= ItemH) {
						ItemH = BeginImageHeight * ItemW / BeginImageWidth;
						if (ItemH < 1) { ItemH = 1; }
						if (ItemH > 32000) { ItemH = 32000; }
					} else {
						ItemW = BeginImageWidth * ItemH / BeginImageHeight;
						if (ItemW < 1) { ItemW = 1; }
						if (ItemW > 32000) { ItemW = 32000; }
					}
					byte ItemType = GetAnimationType(AnimationImageItem, ItemW, ItemH);
					int ItemX = ItemRect.X + (ItemRect.Width / 2) - (ItemW / 2);
					int ItemY = ItemRect.Y + (ItemRect.Height / 2) - (ItemH / 2);
					Animation.SetItemRectangle(i, ItemType, ItemX, ItemY, ItemW, ItemH);
					MyAnimationMoveList[i] = GetAnimationMovePoint(i);
				}
			} else {
				for (int i = FirstIndex; i <= NextIndex; i++) {
					Rectangle ItemRect = GetAnimationItemRect(AnimationImageItem, i);
					int ItemW = ItemRect.Width;
					int ItemH = ItemRect.Height;
					if (ItemW >= ItemH) {
						ItemH = BeginImageHeight * ItemW / BeginImageWidth;
						if (ItemH < 1) { ItemH = 1; }
						if (ItemH > 32000) { ItemH = 32000; }
					} else {
						ItemW = BeginImageWidth * ItemH / BeginImageHeight;
						if (ItemW < 1) { ItemW = 1; }
						if (ItemW > 32000) { ItemW = 32000; }
					}
					byte ItemType = GetAnimationType(AnimationImageItem, ItemW, ItemH);
					int ItemX = ItemRect.X + (ItemRect.Width / 2) - (ItemW / 2);
					int ItemY = ItemRect.Y + (ItemRect.Height / 2) - (ItemH / 2);
					Animation.SetItemRectangle(i, ItemType, ItemX, ItemY, ItemW, ItemH);
					MyAnimationMoveList[i] = GetAnimationMovePoint(i);
				}
			}
		}
		#endregion
		#region 種類・サイズ
		/// <summary>
		/// Chooses centre-anchored or top-left-anchored resizing. Unlike the range variants, this
		/// marks the preview dirty but does not call UpdatePaint.
		/// </summary>
		private void UpdateAnimationImageSizeSingle(int Width, int Height) {
			if (MyUseAnimationCenter) {
				UpdateAnimationImageSizeSingleCenter(Width, Height);
			} else {
				UpdateAnimationImageSizeSingleLocation(Width, Height);
			}
			MyPaintItem.Memory = null;
			MyPaintItem.Update = true;
		}
		private void UpdateAnimationImageSizeRange(int Index) {
			int Begin = MyAnimationBeginIndex;
			// MyAnimationEndIndex is exclusive, so Count is the number of frames in the range.
			int Count = MyAnimationEndIndex - MyAnimationBeginIndex;
			if (MyUseAnimationCenter) {
				UpdateAnimationImageSizeRangeCenter(Begin, Count);
			} else {
				UpdateAnimationImageSizeRangeLocation(Begin, Count, Index);
			}
			MyPaintItem.Memory = null;
			MyPaintItem.Update = true;
			UpdatePaint(false);
		}
		/// <summary>
		/// Interpolates between the begin marker and the current frame, in either order. Example:
		/// Begin=5, Frame=2 gives Count -3, which becomes Begin=2, Count=3, so frames 3 and 4 are
		/// resized.
		/// </summary>
		private void UpdateAnimationImageSizeBegin(int Index) {
			int Begin = MyAnimationBeginIndex;
			int Count = MyAnimationFrameIndex - MyAnimationBeginIndex;
			if (Count < 1) {
				Count *= -1;
				Begin = MyAnimationFrameIndex;
			}
			// A Count of 0 or 1 leaves no frame strictly between the two ends, so only the preview
			// is marked dirty.
			if (Count <= 1) {
				MyPaintItem.Memory = null;
				MyPaintItem.Update = true;
				return;
			}
			if (MyUseAnimationCenter) {
				UpdateAnimationImageSizeCenter(Begin, Count);
			} else {
				UpdateAnimationImageSizeLocation(Begin, Count, Index);
			}
			MyPaintItem.Memory = null;
			MyPaintItem.Update = true;
			UpdatePaint(false);
		}
		/// <summary>
		/// Interpolates between the current frame and the range's last frame, End-1. Example:
		/// Frame=3, End=10 gives Begin=3, Count=6, so frames 4 to 8 are resized. A reversed order
		/// is swapped as in UpdateAnimationImageSizeBegin.
		/// </summary>
		private void UpdateAnimationImageSizeEnd(int Index) {
			int Begin = MyAnimationFrameIndex;
			int Count = MyAnimationEndIndex - 1 - MyAnimationFrameIndex;
			if (Count < 1) {
				Count *= -1;
				Begin = MyAnimationEndIndex - 1;
			}
			if (Count <= 1) {
				MyPaintItem.Memory = null;
				MyPaintItem.Update = true;
				return;
			}
			if (MyUseAnimationCenter) {
				UpdateAnimationImageSizeCenter(Begin, Count);
			} else {
				UpdateAnimationImageSizeLocation(Begin, Count, Index);
			}
			MyPaintItem.Memory = null;
			MyPaintItem.Update = true;
			UpdatePaint(false);
		}
		private void UpdateAnimationImageSizeType() {
			// The button index picks the span: 0 is the current frame, 1 the whole range, 2 the
			// begin marker to the current frame, and 3 the current frame to the last. Any other
			// value changes nothing but still redraws.
			switch (MyAnimationImageSizeButtonIndex) {
				case 0: UpdateAnimationImageSizeType(MyAnimationFrameIndex, MyAnimationFrameIndex); break;
				case 1: UpdateAnimationImageSizeType(MyAnimationBeginIndex, MyAnimationEndIndex - 1); break;
				case 2: UpdateAnimationImageSizeType(MyAnimationBeginIndex, MyAnimationFrameIndex); break;
				case 3: UpdateAnimationImageSizeType(MyAnimationFrameIndex, MyAnimationEndIndex - 1); break;
			}
			DrawAnimationImage();
			MyPaintItem.Memory = null;
			MyPaintItem.Update = true;
		}
		private void UpdateAnimationImageSizeAspectRatio() {
			// Uses the same button-index spans as UpdateAnimationImageSizeType.
			switch (MyAnimationImageSizeButtonIndex) {
				case 0: UpdateAnimationImageSizeAspectRatio(MyAnimationFrameIndex, MyAnimationFrameIndex); break;
				case 1: UpdateAnimationImageSizeAspectRatio(MyAnimationBeginIndex, MyAnimationEndIndex - 1); break;
				case 2: UpdateAnimationImageSizeAspectRatio(MyAnimationBeginIndex, MyAnimationFrameIndex); break;
				case 3: UpdateAnimationImageSizeAspectRatio(MyAnimationFrameIndex, MyAnimationEndIndex - 1); break;
			}
			DrawAnimationImage();
			MyPaintItem.Memory = null;
			MyPaintItem.Update = true;
		}
		#endregion
		#region 画像
		/// <summary>
		/// Clamps the cell index into 0..ItemCount-1, assigns it to the current frame only, and
		/// refreshes the info display and the preview.
		/// </summary>
		private void UpdateAnimationImageItemSingle(int Value) {
			TDAnimationImageGroup AnimationImageItem = MyAnimationSelectList[0];
			TDAnimationImage Item = AnimationImageItem.ImageItem;
			if (Value < 0) { Value = 0; }
			if (Value >= Item.ItemCount) { Value = Item.ItemCount - 1; }
			MyAnimationSelectItemIndex = Value;
			AnimationImageItem.Memory.SetItemIndex(MyAnimationFrameIndex, Value);
			SetInfoIndex(Value);
			DrawAnimationImage();
			MyPaintItem.Memory = null;
			MyPaintItem.Update = true;
			UpdatePaint(false);
		}
		private void UpdateAnimationImageItemRange(int Value) {
			TDAnimationImageGroup AnimationImageItem = MyAnimationSelectList[0];
			TDAnimationImage Item = AnimationImageItem.ImageItem;
			if (Value < 0) { Value = 0; }
			if (Value >= Item.ItemCount) { Value = Item.ItemCount - 1; }
			MyAnimationSelectItemIndex = Value;
			// Every frame in [Begin, End) gets the same cell.
			AnimationImageItem.Memory.SetItemIndexRange(MyAnimationBeginIndex, MyAnimationEndIndex - MyAnimationBeginIndex, Value);
			SetInfoIndex(Value);
			// Pulls the current frame back inside the range, and calls UpdateAnimationPosition
			// only when the frame actually moved.
			int FrameIndex = MyAnimationFrameIndex;
			if (FrameIndex < MyAnimationBeginIndex) {
				FrameIndex = MyAnimationBeginIndex;
			}
			if (FrameIndex >= MyAnimationEndIndex) {
				FrameIndex = MyAnimationEndIndex - 1;
			}
			if (MyAnimationFrameIndex != FrameIndex) {
				MyAnimationFrameIndex = FrameIndex;
				UpdateAnimationPosition();
			}
			DrawAnimationImage();
			MyPaintItem.Memory = null;
			MyPaintItem.Update = true;
			UpdatePaint(false);
		}
		/// <summary>
		/// Fills the frames from the current frame to the begin marker, inclusive, with cell
		/// indices. How it does this depends on MyUseAnimationItemSetting: the first mode cycles
		/// through a cell range, the second interpolates toward the marker's existing cell.
		/// </summary>
		private void UpdateAnimationImageItemBegin(int Value) {
			TDAnimationImageGroup AnimationImageItem = MyAnimationSelectList[0];
			TDAnimateMemory AnimationMemory = AnimationImageItem.Memory;
			if (MyUseAnimationItemSetting) {
				int AnimationCurrentIndex = MyAnimationFrameIndex;
				int AnimationBeginIndex = MyAnimationBeginIndex;
				// The cycle runs over cells
				// MyAnimationItemIndex..MyAnimationItemIndex+MyAnimationItemCount-1, and each cell
				// is held for MyAnimationItemFrames frames.
				int FrameBeginIndex = MyAnimationItemIndex;
				int FrameEndIndex = MyAnimationItemIndex + MyAnimationItemCount - 1;
				int FrameCount = MyAnimationItemFrames;
				if (Value < FrameBeginIndex) { Value = FrameBeginIndex; }
				if (Value > FrameEndIndex) { Value = FrameEndIndex; }
				int FrameIndex = Value;
				// The cell index steps forward or backward, wrapping at either end. Example: cells
				// 4..6, two frames each, start cell 5 and forward give 5,5,6,6,4,4 along the walk.
				int Add = MyUseAnimationItemPos ? 1 : -1;
				int FrameStep = 0;
				if (AnimationCurrentIndex < AnimationBeginIndex) {
					// The walk starts at the current frame and includes the begin marker frame
					// itself.
					while (AnimationCurrentIndex <= AnimationBeginIndex) {
						AnimationMemory.SetItemIndex(AnimationCurrentIndex++, FrameIndex);
						FrameStep++;
						if (FrameStep == FrameCount) {
							FrameStep = 0;
							FrameIndex += Add;
							if (FrameIndex < FrameBeginIndex) { FrameIndex = FrameEndIndex; }
							if (FrameIndex > FrameEndIndex) { FrameIndex = FrameBeginIndex; }
						}
					}
				} else {
					while (AnimationCurrentIndex >= AnimationBeginIndex) {
						AnimationMemory.SetItemIndex(AnimationCurrentIndex--, FrameIndex);
						FrameStep++;
						if (FrameStep == FrameCount) {
							FrameStep = 0;
							FrameIndex += Add;
							if (FrameIndex < FrameBeginIndex) { FrameIndex = FrameEndIndex; }
							if (FrameIndex > FrameEndIndex) { FrameIndex = FrameBeginIndex; }
						}
					}
				}
			} else {
				// Sets the current frame to Value, then interpolates the frames strictly between
				// it and the begin marker toward the marker's existing cell.
				int AnimationCurrentIndex = MyAnimationFrameIndex;
				int AnimationBeginIndex = MyAnimationBeginIndex;
				AnimationMemory.SetItemIndex(AnimationCurrentIndex, Value);
				// This is read after the current frame is written. If the current frame is the
				// begin marker, it equals Value, Frames is 0 and no frame is interpolated.
				int AnimationNowIndex = AnimationMemory.GetValue(AnimationBeginIndex).Index;
				if (AnimationCurrentIndex < AnimationBeginIndex) {
					int Frames = AnimationBeginIndex - AnimationCurrentIndex;
					float Diff = (float)(AnimationNowIndex - Value);
					for (int Step = 1; Step < Frames; Step++) {
						// Example: current frame 2, marker 6, Value 0, marker cell 8 give Frames 4
						// and Diff 8, so frames 3, 4, 5 get cells 2, 4, 6.
						AnimationMemory.SetItemIndex(AnimationCurrentIndex + Step, Value + Convert.ToInt32((float)Step * Diff / Frames));
					}
				} else {
					int Frames = AnimationCurrentIndex - AnimationBeginIndex;
					float Diff = (float)(AnimationNowIndex - Value);
					for (int Step = 1; Step < Frames; Step++) {
						AnimationMemory.SetItemIndex(AnimationCurrentIndex - Step, Value + Convert.ToInt32((float)Step * Diff / Frames));
					}
				}
			}
			MyAnimationSelectItemIndex = Value;
			SetInfoIndex(Value);
			DrawAnimationImage();
			MyPaintItem.Memory = null;
			MyPaintItem.Update = true;
			UpdatePaint(false);
		}
		/// <summary>
		/// Mirrors UpdateAnimationImageItemBegin, but the anchor is the range's last frame, End-1,
		/// instead of the begin marker.
		/// </summary>
		private void UpdateAnimationImageItemEnd(int Value) {
			TDAnimationImageGroup AnimationImageItem = MyAnimationSelectList[0];
			TDAnimateMemory AnimationMemory = AnimationImageItem.Memory;
			if (MyUseAnimationItemSetting) {
				int AnimationCurrentIndex = MyAnimationFrameIndex;
				// Despite its name, this holds the last frame of the range, and both loops run to
				// it inclusively.
				int AnimationBeginIndex = MyAnimationEndIndex - 1;
				int FrameBeginIndex = MyAnimationItemIndex;
				int FrameEndIndex = MyAnimationItemIndex + MyAnimationItemCount - 1;
				int FrameCount = MyAnimationItemFrames;
				if (Value < FrameBeginIndex) { Value = FrameBeginIndex; }
				if (Value > FrameEndIndex) { Value = FrameEndIndex; }
				int FrameIndex = Value;
				int Add = MyUseAnimationItemPos ? 1 : -1;
				int FrameStep = 0;
				if (AnimationCurrentIndex < AnimationBeginIndex) {
					while (AnimationCurrentIndex <= AnimationBeginIndex) {
						AnimationMemory.SetItemIndex(AnimationCurrentIndex++, FrameIndex);
						FrameStep++;
						if (FrameStep == FrameCount) {
							FrameStep = 0;
							FrameIndex += Add;
							if (FrameIndex < FrameBeginIndex) { FrameIndex = FrameEndIndex; }
							if (FrameIndex > FrameEndIndex) { FrameIndex = FrameBeginIndex; }
						}
					}
				} else {
					while (AnimationCurrentIndex >= AnimationBeginIndex) {
						AnimationMemory.SetItemIndex(AnimationCurrentIndex--, FrameIndex);
						FrameStep++;
						if (FrameStep == FrameCount) {
							FrameStep = 0;
							FrameIndex += Add;
							if (FrameIndex < FrameBeginIndex) { FrameIndex = FrameEndIndex; }
							if (FrameIndex > FrameEndIndex) { FrameIndex = FrameBeginIndex; }
						}
					}
				}
			} else {
				int AnimationCurrentIndex = MyAnimationFrameIndex;
				int AnimationBeginIndex = MyAnimationEndIndex - 1;
				AnimationMemory.SetItemIndex(AnimationCurrentIndex, Value);
				// The last frame's current cell is the other end of the interpolation.
				int AnimationNowIndex = AnimationMemory.GetValue(AnimationBeginIndex).Index;
				if (AnimationCurrentIndex < AnimationBeginIndex) {
					int Frames = AnimationBeginIndex - AnimationCurrentIndex;
					float Diff = (float)(AnimationNowIndex - Value);
					for (int Step = 1; Step < Frames; Step++) {
						AnimationMemory.SetItemIndex(AnimationCurrentIndex + Step, Value + Convert.ToInt32((float)Step * Diff / Frames));
					}
				} else {
					int Frames = AnimationCurrentIndex - AnimationBeginIndex;
					float Diff = (float)(AnimationNowIndex - Value);
					for (int Step = 1; Step < Frames; Step++) {
						AnimationMemory.SetItemIndex(AnimationCurrentIndex - Step, Value + Convert.ToInt32((float)Step * Diff / Frames));
					}
				}
			}
			MyAnimationSelectItemIndex = Value;
			SetInfoIndex(Value);
			DrawAnimationImage();
			MyPaintItem.Memory = null;
			MyPaintItem.Update = true;
			UpdatePaint(false);
		}
		#endregion
		#region プロジェクト
		/// <summary>
		/// Returns the ID of the first visible button among fields 1..10 that contains the mouse.
		/// Right and bottom edges are exclusive.
		/// </summary>
		private int GetProjectHoverIndex() {
			int MouseX = MyMouseLocation.X;
			int MouseY = MyMouseLocation.Y;
			for (int i = 1; i < 11; i++) {
				TDField Button = MyProjectFieldArray[i];
				if (Button.Visible && MouseX >= Button.PosX && MouseX < Button.Right && MouseY >= Button.PosY && MouseY < Button.Bottom) {
					return Button.ID;
				}
			}
			// Field 0 is hit-tested only while a clipboard image exists and is shown, and it maps
			// to 2. A miss everywhere returns 1, so this method never returns 0.
			if (MyClipboardImage != null && MyShowClipboard) {
				TDField Button = MyProjectFieldArray[0];
				if (MouseX >= Button.PosX && MouseX < Button.Right && MouseY >= Button.PosY && MouseY < Button.Bottom) {
					return 2;
				}
			}
			return 1;
		}
		private void MouseMoveProject(bool Activated) {
			int Hover = GetProjectHoverIndex();
			// Work is done only when the hover target changes. Hover IDs 3..12 show tool tip
			// numbers 1..10.
			if (MyHoverIndex != Hover) {
				TDTipWindow.HideTip();
				MyHoverIndex = Hover;
				switch (MyHoverIndex) {
					case 0: MyDevice.Cursor = Cursors.Default; break;
					case 1: MyDevice.Cursor = Cursors.Default; break;
					case 2: ShowProjectToolTip(null, 0); break;
					default: if (MyHoverIndex >= 3 && MyHoverIndex <= 12) { ShowProjectToolTip("Tool", (MyHoverIndex - 3) + 1); } break;
				}
				UpdatePaint(false);
			} else if (Activated) {
				TDTipWindow.HideTip();
				MyDevice.Cursor = Cursors.Default;
			}
		}
		/// <summary>
		/// Hover 0 marks the pointer as outside the panel.
		/// </summary>
		private void MouseLeaveProject() {
			TDTipWindow.HideTip();
			MyHoverIndex = 0;
			UpdatePaint(false);
		}
		private void MouseMoveDownProject() {
		}
		private void MouseDownProject() {
			// Hover values 0 and 1 return without repainting.
			switch (MyHoverIndex) {
				case 0: return;
				case 1: return;
				case 3:
					{
						// Toggles the preview on field 1. Any existing preview is detached and its
						// flag cleared before MyPaintItem is attached, so this path flags at most
						// one item.
						bool Select = !MyProjectFieldArray[1].Select;
						MyProjectFieldArray[1].Select = Select;
						if (MyProjectItem != null) {
							if (MyProjectItem.PreviewItem != null) {
								MyProjectItem.PreviewItem.UseProjectPreview = false;
								MyProjectItem.PreviewItem = null;
							}
							if (Select) {
								MyProjectItem.PreviewItem = MyPaintItem;
								MyProjectItem.PreviewItem.UseProjectPreview = true;
							}
						}
					}
					break;
				// Hover 4 and 5 toggle fields 2 and 3.
				case 4: MyProjectFieldArray[2].Select = !MyProjectFieldArray[2].Select; break;
				case 5: MyProjectFieldArray[3].Select = !MyProjectFieldArray[3].Select; break;
			}
			UpdatePaint(false);
		}
		// プロジェクト
		private void MouseUpProjectOpenMain() {
			// Only the first path chosen is used. The path is remembered before loading, so it
			// persists even if the load fails.
			string[] Return = TDFileThumbnailWindow.ShowDialog(TDFileThumbnailAction.AddPicture, MyProjectPath);
			if (Return == null || Return.Length == 0) { return; }
			string OpenPath = Return[0];
			MyProjectPath = OpenPath;
			WelsaTroProject Project = WelsaTroProject.Load(OpenPath);
			// Error 0 installs the project and raises ProjectMainAdd. Error 1 and error 3 each get
			// their own message, and every other code gets a shared one.
			switch (Project.Error) {
				case 0:
					MyProjectItem = Project;
					SetProjectInfoMain();
					SetProjectButtonMain();
					if (UpdateEvent != null) {
						UpdateEvent.Invoke(WelsaTroUpdate.ProjectMainAdd);
					}
					break;
				case 1: TDMessageLineWindow.ShowError(MyLanguage[88], null); break;
				case 3: TDMessageLineWindow.ShowError(MyLanguage[85], null); break;
				default: TDMessageLineWindow.ShowError(MyLanguage[86], null); break;
			}
			return;
		}
		private void MouseUpProjectOpenWork() {
			// Each opener receives the same NewItem by reference, in a fixed order, so a later
			// opener sees what an earlier one set. A false from any opener aborts with one shared
			// message.
			string[] Return = TDFileThumbnailWindow.ShowDialog(TDFileThumbnailAction.AddPicture, MyProjectFilePath);
			if (Return == null || Return.Length == 0) { return; }
			string OpenPath = Return[0];
			MyProjectFilePath = OpenPath;
			WelsaTroItem NewItem = null;
			MyDevice.Cursor = Cursors.WaitCursor;
			if (!OpenProjectGif(OpenPath, ref NewItem)) {
				TDMessageLineWindow.ShowError(MyLanguage[89], null);
				return;
			}
			if (!OpenProjectImage(OpenPath, ref NewItem)) {
				TDMessageLineWindow.ShowError(MyLanguage[89], null);
				return;
			}
			if (!OpenProjectAnimation(OpenPath, ref NewItem)) {
				TDMessageLineWindow.ShowError(MyLanguage[89], null);
				return;
			}
			if (!OpenProjectSound(OpenPath, ref NewItem)) {
				TDMessageLineWindow.ShowError(MyLanguage[89], null);
				return;
			}
			if (!OpenProjectVideo(OpenPath, ref NewItem)) {
				TDMessageLineWindow.ShowError(MyLanguage[89], null);
				return;
			}
			// No opener produced an item.
			if (NewItem == null) {
				TDMessageLineWindow.ShowError(MyLanguage[89], null);
				return;
			}
			NewItem.Name = IOFile.GetFileNameWithoutExtension(OpenPath);
			InstallItem(NewItem);
			SetProjectInfoWork();
			SetProjectButtonWork();
			if (UpdateEvent != null) {
				UpdateEvent.Invoke(WelsaTroUpdate.ProjectWorkAdd);
			}
			// Forces a collection after installing the item.
			GC.Collect();
		}
		/// <summary>
		/// Works like MouseUpProjectOpenWork with an extra OpenProjectVarious step. It also
		/// requires MyProjectItem to be set, because the item is added to it under the file name
		/// without its extension.
		/// </summary>
		private void MouseUpProjectOpenFile() {
			string[] Return = TDFileThumbnailWindow.ShowDialog(TDFileThumbnailAction.AddPicture, MyProjectFilePath);
			if (Return == null || Return.Length == 0) { return; }
			string OpenPath = Return[0];
			MyProjectFilePath = OpenPath;
			WelsaTroItem NewItem = null;
			if (!OpenProjectGif(OpenPath, ref NewItem)) {
				TDMessageLineWindow.ShowError(MyLanguage[89], null);
				return;
			}
			if (!OpenProjectImage(OpenPath, ref NewItem)) {
				TDMessageLineWindow.ShowError(MyLanguage[89], null);
				return;
			}
			if (!OpenProjectAnimation(OpenPath, ref NewItem)) {
				TDMessageLineWindow.ShowError(MyLanguage[89], null);
				return;
			}
			if (!OpenProjectSound(OpenPath, ref NewItem)) {
				TDMessageLineWindow.ShowError(MyLanguage[89], null);
				return;
			}
			if (!OpenProjectVideo(OpenPath, ref NewItem)) {
				TDMessageLineWindow.ShowError(MyLanguage[89], null);
				return;
			}
			if (!OpenProjectVarious(OpenPath, ref NewItem)) {
				TDMessageLineWindow.ShowError(MyLanguage[89], null);
				return;
			}
			if (NewItem == null) {
				TDMessageLineWindow.ShowError(MyLanguage[89], null);
				return;
			}
			MyProjectItem.AddItem(IOFile.GetFileNameWithoutExtension(OpenPath), NewItem);
			InstallItem(NewItem);
			SetProjectInfoPaint();
			SetProjectButtonPaint();
			if (UpdateEvent != null) {
				UpdateEvent.Invoke(WelsaTroUpdate.ProjectPaintAdd);
			}
			GC.Collect();
		}
		private void MouseUpProjectSaveMain() {
			// The format list is rebuilt on every save: format index 0 is .ppp, saved with Save,
			// and any other index is .ppc, saved with SaveCollection.
			MyProjectSaveArgs.FormatList.Clear();
			MyProjectSaveArgs.AddFormat("Picture Paint Project", ".ppp", MyLanguage[75]);
			MyProjectSaveArgs.AddFormat("Picture Paint Collection", ".ppc", MyLanguage[76]);
			MyProjectSaveArgs.Install(false, true, MyProjectSaveOverrideSelect, MyProjectSaveOverrideName, 0, MyProjectItem.Name, 0, IODirectory.GetDirectoryName(MyProjectPath));
			if (!TDThumbnailSaveWindow.ShowDialog(MyProjectSaveArgs)) { return; }
			// The backup choices are kept so the next save dialog reopens with them.
			MyProjectSaveOverrideSelect = MyProjectSaveArgs.BackupSelect;
			MyProjectSaveOverrideName = MyProjectSaveArgs.BackupText;
			string SaveFilePath = MyProjectSaveArgs.FilePath;
			// The path, name and info are updated before saving, so they reflect the new file even
			// when the save fails.
			MyProjectPath = SaveFilePath;
			MyProjectItem.Name = IOFile.GetFileNameWithoutExtension(SaveFilePath);
			SetProjectInfoMain();
			if (MyProjectSaveArgs.FormatIndex == 0) {
				if (MyProjectItem.Save(false, SaveFilePath)) {
					return;
				}
			} else {
				if (MyProjectItem.SaveCollection(false, SaveFilePath)) {
					return;
				}
			}
			// Reached only on failure: error 1 shows one message, and any other error shows
			// another.
			if (MyProjectItem.Error == 1) { TDMessageLineWindow.ShowError(MyLanguage[83], null); } else { TDMessageLineWindow.ShowError(MyLanguage[84], null); }
		}
		#endregion
		#endregion
	}
	#endregion
}
