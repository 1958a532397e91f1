/*
 * Drives the animation editor's toolbar and frame bar inside this partial control by hiding,
 * showing, selecting and placing entries of MyAnimationFieldArray and
 * MyAnimationPositionFieldArray. The main tool index picks one Show/Hide pair, and the image
 * sub-tool index lays out a row of buttons. Each mode setter follows the same order: deselect the
 * button of the stored index, store the new index, select its button, and usually raise
 * UpdateEvent. Mouse X on the frame bar is mapped to frame, begin and end indexes, and per-frame
 * memory values of the selected image groups give the bounds and centre points used for drawing
 * and the move list.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using TDDrawUser;
using TDMedia;

namespace WelsaTro
{
	public partial class WelsaTroControl : TDDraw.TDDrawControl
	{
		/// <summary>
		/// Switches the main animation tool. Old-mode cleanup must run before MyAnimationToolIndex
		/// is overwritten, so the Hide switch reads the stored index and the Show switch reads the
		/// new one. An index outside 0..3 is still stored, but nothing is shown or hidden for it.
		/// </summary>
		private void SetAnimationToolIndex(bool UseButton, int ToolIndex)
		{
			// Slot 0 keeps its selection. Slots 1..10 are cleared so no tool button stays
			// highlighted from the previous mode.
			for (int Index = 1; Index < 11; Index++)
			{
				MyAnimationFieldArray[Index].Select = false;
			}

			// Slots 1..4 stay visible, while the image sub-tool slots 5..10 are hidden until an
			// image mode lays them out again.
			for (int Index = 5; Index < 11; Index++)
			{
				MyAnimationFieldArray[Index].Visible = false;
			}

			for (int Index = 11; Index < 22; Index++)
			{
				MyAnimationFieldArray[Index].Visible = false;
				MyAnimationFieldArray[Index].Select = false;
			}

			// Uses the previous tool index, so it must come before the assignment below.
			switch (MyAnimationToolIndex)
			{
				case 0:
					{
						HideAnimationPlay();
						break;
					}
				case 1:
					{
						HideAnimationSelect();
						break;
					}
				case 2:
					{
						HideAnimationImage();
						break;
					}
				case 3:
					{
						HideAnimationSound();
						break;
					}
			}

			MyAnimationToolIndex = ToolIndex;
			switch (ToolIndex)
			{
				case 0:
					{
						ShowAnimationPlay();
						break;
					}
				case 1:
					{
						ShowAnimationSelect();
						break;
					}
				case 2:
					{
						ShowAnimationImage();
						break;
					}
				case 3:
					{
						ShowAnimationSound();
						break;
					}
			}

			// UpdateEvent is raised only when UseButton is true; otherwise the switch happens
			// without notifying listeners.
			if (UseButton)
			{
				if (UpdateEvent != null)
				{
					UpdateEvent(WelsaTroUpdate.AnimationToolIndex);
				}
			}
		}

		/// <summary>
		/// Rebuilds the image sub-tool bar for ToolIndex. Every slot from 5 to 21 is reset, then
		/// sub-tool buttons are shown according to how many groups are selected. The mode's button
		/// row is then laid out from left to right.
		/// </summary>
		private void SetAnimationImageToolIndex(int ToolIndex)
		{
			for (int Index = 5; Index < 11; Index++)
			{
				MyAnimationFieldArray[Index].Visible = false;
				MyAnimationFieldArray[Index].Select = false;
			}

			for (int Index = 11; Index < 22; Index++)
			{
				MyAnimationFieldArray[Index].Visible = false;
				MyAnimationFieldArray[Index].Select = false;
			}

			// The item index and count are reset here and are filled in again only when the single
			// selected group has items.
			MyAnimationItemIndex = 0;
			MyAnimationItemCount = 0;
			MyAnimationImageToolIndex = ToolIndex; 
			MyAnimationFieldArray[5].Visible = true;

			// Slots 6 and 7 need some selection, slots 8 and 9 need exactly one selected group,
			// and slot 10 also needs that group's image to have items.
			if (MyAnimationSelectList.Count > 0)
			{
				MyAnimationFieldArray[6].Visible = true;
				MyAnimationFieldArray[7].Visible = true;
				if (MyAnimationSelectList.Count == 1)
				{
					MyAnimationFieldArray[8].Visible = true;
					MyAnimationFieldArray[9].Visible = true;
					
					if (((TDAnimationImageGroup)(MyAnimationSelectList[0])).ImageItem.HasItem)
					{
						MyAnimationFieldArray[10].Visible = true;
						MyAnimationItemIndex = 0;
						MyAnimationItemCount = ((TDAnimationImageGroup)(MyAnimationSelectList[0])).ImageItem.ItemCount;
					}
				}
			}

			MyAnimationFieldArray[11].Visible = true;
			MyAnimationFieldArray[12].Visible = true;

			// Position fields 3 and 4 stay hidden unless one of the cases below (2, 3 or 4) shows
			// them again with its own labels.
			MyAnimationPositionFieldArray[3].Visible = false;
			MyAnimationPositionFieldArray[4].Visible = false;

			// Start X of the button row is the clipboard button plus padding, plus two buttons
			// with 5-pixel gaps and a 10-pixel spacer. Example: clipboard width 40, padding 10 and
			// button width 24 give 50 + 29*2 + 10 = 118.
			int PosX = MyClipboardButtonSize.Width + MyFieldPadding.Horizontal;
			PosX += (MyButtonSize.Width + 5) * 2 + 10;

			// Cleared for every mode; only case 3 can set it again, through position button index
			// 2.
			MyShowAnimationStep = false;
			switch (ToolIndex)
			{
				// Mode 0 adds the copy button only for a single selection, and raises the update
				// itself because it calls no button-index setter.
				case 0:
					{
						MyAnimationFieldArray[5].Select = true;
						if (MyAnimationSelectList.Count == 1)
						{
							PosX = SetAnimationButtonField(PosX, 13, AnimationIndex_ImageButtonSelectCopy, 10, 129);
						}
						MyAnimationMoveList.Clear();
						if (UpdateEvent != null)
						{
							UpdateEvent(WelsaTroUpdate.AnimationImageButtonIndex);
						}
						break;
					}
				case 1:
					{
						MyAnimationFieldArray[6].Select = true;
						// Each call returns the next X (PosX + button width + 5), so the buttons
						// sit side by side. Passing PosX + 10 instead opens a 10-pixel gap between
						// button groups.
						PosX = SetAnimationButtonField(PosX, 13, 45, 51, 130);
						PosX = SetAnimationButtonField(PosX, 14, 46, 52, 131);
						PosX = SetAnimationButtonField(PosX, 15, 47, 53, 132);
						PosX = SetAnimationButtonField(PosX, 16, 48, 54, 133);
						MyAnimationMoveList.Clear();
						if (UpdateEvent != null)
						{
							UpdateEvent(WelsaTroUpdate.AnimationImageButtonIndex);
						}
						break;
					}
				case 2:
					{
						MyAnimationFieldArray[7].Select = true;
						PosX = SetAnimationButtonField(PosX, 13, 49, 55, 134);
						PosX = SetAnimationButtonField(PosX, 14, 50, 57, 135);
						PosX = SetAnimationButtonField(PosX + 10, 15, 51, 58, 136);
						PosX = SetAnimationButtonField(PosX, 16, 52, 59, 137);

						MyAnimationPositionFieldArray[3].Visible = true;
						MyAnimationPositionFieldArray[3].Language = 39;

						MyAnimationPositionFieldArray[4].Visible = true;
						MyAnimationPositionFieldArray[4].Language = 40;

						// Re-applies the stored move button index, which marks slot 13 or 14 and
						// raises UpdateEvent for this mode.
						SetAnimationImageMoveButtonIndex(MyAnimationImageMoveButtonIndex);
						MyAnimationMoveList.Clear();
						UpdateAnimationPosition();
						break;
					}
				case 3:
					{
						MyAnimationFieldArray[8].Select = true;
						PosX = SetAnimationButtonField(PosX, 13, 53, 55, 138);
						PosX = SetAnimationButtonField(PosX, 14, 54, 57, 139);
						PosX = SetAnimationButtonField(PosX, 15, 55, 56, 140);
						PosX = SetAnimationButtonField(PosX, 16, 56, 65, 141);
						PosX = SetAnimationButtonField(PosX, 17, 57, 69, 142);

						MyAnimationPositionFieldArray[3].Visible = true;
						MyAnimationPositionFieldArray[3].Language = 39;

						MyAnimationPositionFieldArray[4].Visible = true;
						MyAnimationPositionFieldArray[4].Language = 40;

						// Raises UpdateEvent and can turn MyShowAnimationStep back on when the
						// stored position index is 2.
						SetAnimationImagePositionButtonIndex(MyAnimationImagePositionButtonIndex);
						MyAnimationMoveList.Clear();
						// Fills the move list with the selection's centre for every frame of
						// MyAnimationMain. With an empty selection, every point is (0,0).
						for (int Index = 0; Index < MyAnimationMain.Frames; Index++)
						{
							MyAnimationMoveList.Add(GetAnimationMovePoint(Index));
						}
						UpdateAnimationPosition();
						break;
					}
				case 4:
					{
						MyAnimationFieldArray[9].Select = true;
						PosX = SetAnimationButtonField(PosX, 13, 58, 25, 143);
						PosX = SetAnimationButtonField(PosX, 14, 59, 61, 144);
						PosX = SetAnimationButtonField(PosX + 10, 15, 60, 62, 145);
						PosX = SetAnimationButtonField(PosX, 16, 61, 63, 146);
						PosX = SetAnimationButtonField(PosX, 17, 62, 64, 147);
						PosX = SetAnimationButtonField(PosX + 10, 18, 63, 55, 148);
						PosX = SetAnimationButtonField(PosX, 19, 64, 57, 149);
						PosX = SetAnimationButtonField(PosX, 20, 65, 65, 150);
						PosX = SetAnimationButtonField(PosX, 21, 66, 69, 151);
						MyAnimationPositionFieldArray[3].Visible = true;
						MyAnimationPositionFieldArray[3].Language = 41;

						MyAnimationPositionFieldArray[4].Visible = true;
						MyAnimationPositionFieldArray[4].Language = 42;

						// The size buttons use slots 18..21 and the quality buttons use slots
						// 15..17, so the two index setters do not clear each other's highlight.
						SetAnimationImageSizeButtonIndex(MyAnimationImageSizeButtonIndex);
						SetAnimationImageSizeQualityIndex(MyAnimationImageSizeQualityIndex);
						// Slots 13 and 14 act as on/off toggles in this mode and mirror the two
						// flags. They are set after the index setters so those setters cannot
						// override them.
						MyAnimationFieldArray[13].Select = MyUseAnimationAspectRatio;
						MyAnimationFieldArray[14].Select = MyUseAnimationCenter;

						MyAnimationMoveList.Clear();
						for (int Index = 0; Index < MyAnimationMain.Frames; Index++)
						{
							MyAnimationMoveList.Add(GetAnimationMovePoint(Index));
						}
						UpdateAnimationPosition();
						break;
					}
				case 5:
					{
						MyAnimationFieldArray[10].Select = true;
						PosX = SetAnimationButtonField(PosX, 13, 67, 66, 152);
						PosX = SetAnimationButtonField(PosX + 10, 14, 68, 55, 153);
						PosX = SetAnimationButtonField(PosX, 15, 69, 57, 154);
						PosX = SetAnimationButtonField(PosX, 16, AnimationIndex_ImageButtonItemBegin, 65, 155);
						PosX = SetAnimationButtonField(PosX, 17, AnimationIndex_ImageButtonItemEnd, 69, 156);
						PosX = SetAnimationButtonField(PosX + 10, 18, AnimationIndex_ImageButtonItemApply, 17, 157);
						PosX = SetAnimationButtonField(PosX, 19, AnimationIndex_ImageButtonItemNeg, 67, 158);
						PosX = SetAnimationButtonField(PosX, 20, AnimationIndex_ImageButtonItemPos, 68, 159);
						MyAnimationPositionFieldArray[3].Visible = true;
						MyAnimationPositionFieldArray[3].Language = 119;

						// Set before the item index setter, which hides slot 13 again unless the
						// item index is 2 or 3.
						MyAnimationFieldArray[13].Select = MyUseAnimationItemSetting;

						SetAnimationImageItemButtonIndex(MyAnimationImageItemButtonIndex);

						MyAnimationMoveList.Clear();
						for (int Index = 0; Index < MyAnimationMain.Frames; Index++)
						{
							MyAnimationMoveList.Add(GetAnimationMovePoint(Index));
						}
						UpdateAnimationPosition();
						break;
					}
			}
		}

		/// <summary>
		/// Radio-style selection between slots 13 and 14. A value other than 0 or 1 is stored but
		/// leaves neither slot selected.
		/// </summary>
		private void SetAnimationImageMoveButtonIndex(int ButtonIndex)
		{
			switch (MyAnimationImageMoveButtonIndex)
			{
				case 0:
					{
						MyAnimationFieldArray[13].Select = false;
						break;
					}
				case 1:
					{
						MyAnimationFieldArray[14].Select = false;
						break;
					}
			}

			MyAnimationImageMoveButtonIndex = ButtonIndex;
			MyShowAnimationStep = false;
			switch (MyAnimationImageMoveButtonIndex)
			{
				case 0:
					{
						MyAnimationFieldArray[13].Select = true;
						break;
					}
				case 1:
					{
						MyAnimationFieldArray[14].Select = true;
						break;
					}
			}

			if (UpdateEvent != null)
			{
				UpdateEvent(WelsaTroUpdate.AnimationImageButtonIndex);
			}
		}

		/// <summary>
		/// Radio-style selection over slots 13..17. Only index 2 leaves MyShowAnimationStep true;
		/// every other value resets it to false.
		/// </summary>
		private void SetAnimationImagePositionButtonIndex(int ButtonIndex)
		{
			switch (MyAnimationImagePositionButtonIndex)
			{
				case 0:
					{
						MyAnimationFieldArray[13].Select = false;
						break;
					}
				case 1:
					{
						MyAnimationFieldArray[14].Select = false;
						break;
					}
				case 2:
					{
						MyAnimationFieldArray[15].Select = false;
						break;
					}
				case 3:
					{
						MyAnimationFieldArray[16].Select = false;
						break;
					}
				case 4:
					{
						MyAnimationFieldArray[17].Select = false;
						break;
					}
			}

			MyAnimationImagePositionButtonIndex = ButtonIndex;
			MyShowAnimationStep = false;
			switch (MyAnimationImagePositionButtonIndex)
			{
				case 0:
					{
						MyAnimationFieldArray[13].Select = true;
						break;
					}
				case 1:
					{
						MyAnimationFieldArray[14].Select = true;
						break;
					}
				case 2:
					{
						MyAnimationFieldArray[15].Select = true;
						MyShowAnimationStep = true;
						break;
					}
				case 3:
					{
						MyAnimationFieldArray[16].Select = true;
						break;
					}
				case 4:
					{
						MyAnimationFieldArray[17].Select = true;
						break;
					}
			}

			if (UpdateEvent != null)
			{
				UpdateEvent(WelsaTroUpdate.AnimationImageButtonIndex);
			}
		}

		/// <summary>
		/// Radio-style selection over slots 18..21. Unlike the move and position setters, it does
		/// not touch MyShowAnimationStep.
		/// </summary>
		private void SetAnimationImageSizeButtonIndex(int ButtonIndex)
		{
			switch (MyAnimationImageSizeButtonIndex)
			{
				case 0:
					{
						MyAnimationFieldArray[18].Select = false;
						break;
					}
				case 1:
					{
						MyAnimationFieldArray[19].Select = false;
						break;
					}
				case 2:
					{
						MyAnimationFieldArray[20].Select = false;
						break;
					}
				case 3:
					{
						MyAnimationFieldArray[21].Select = false;
						break;
					}
			}

			MyAnimationImageSizeButtonIndex = ButtonIndex;
			switch (MyAnimationImageSizeButtonIndex)
			{
				case 0:
					{
						MyAnimationFieldArray[18].Select = true;
						break;
					}
				case 1:
					{
						MyAnimationFieldArray[19].Select = true;
						break;
					}
				case 2:
					{
						MyAnimationFieldArray[20].Select = true;
						break;
					}
				case 3:
					{
						MyAnimationFieldArray[21].Select = true;
						break;
					}
			}

			if (UpdateEvent != null)
			{
				UpdateEvent(WelsaTroUpdate.AnimationImageButtonIndex);
			}
		}

		/// <summary>
		/// Radio-style selection over slots 15..17 that raises no event. The stored value later
		/// decides which scaled type code GetAnimationType returns.
		/// </summary>
		private void SetAnimationImageSizeQualityIndex(int QualityIndex)
		{
			switch (MyAnimationImageSizeQualityIndex)
			{
				case 0:
					{
						MyAnimationFieldArray[15].Select = false;
						break;
					}
				case 1:
					{
						MyAnimationFieldArray[16].Select = false;
						break;
					}
				case 2:
					{
						MyAnimationFieldArray[17].Select = false;
						break;
					}
			}

			MyAnimationImageSizeQualityIndex = QualityIndex;
			switch (QualityIndex)
			{
				case 0:
					{
						MyAnimationFieldArray[15].Select = true;
						break;
					}
				case 1:
					{
						MyAnimationFieldArray[16].Select = true;
						break;
					}
				case 2:
					{
						MyAnimationFieldArray[17].Select = true;
						break;
					}
			}
		}

		/// <summary>
		/// Radio-style selection over slots 14..17. Slot 13 is hidden first and shown again only
		/// for indexes 2 and 3, so its toggle is reachable only in those two modes.
		/// </summary>
		private void SetAnimationImageItemButtonIndex(int ButtonIndex)
		{
			switch (MyAnimationImageItemButtonIndex)
			{
				case 0:
					{
						MyAnimationFieldArray[14].Select = false;
						break;
					}
				case 1:
					{
						MyAnimationFieldArray[15].Select = false;
						break;
					}
				case 2:
					{
						MyAnimationFieldArray[16].Select = false;
						break;
					}
				case 3:
					{
						MyAnimationFieldArray[17].Select = false;
						break;
					}
			}

			MyAnimationFieldArray[13].Visible = false;

			MyAnimationImageItemButtonIndex = ButtonIndex;
			MyShowAnimationStep = false;
			switch (MyAnimationImageItemButtonIndex)
			{
				case 0:
					{
						MyAnimationFieldArray[14].Select = true;
						break;
					}
				case 1:
					{
						MyAnimationFieldArray[15].Select = true;
						break;
					}
				case 2:
					{
						MyAnimationFieldArray[16].Select = true;
						MyAnimationFieldArray[13].Visible = true;
						break;
					}
				case 3:
					{
						MyAnimationFieldArray[17].Select = true;
						MyAnimationFieldArray[13].Visible = true;
						break;
					}
			}

			if (UpdateEvent != null)
			{
				UpdateEvent(WelsaTroUpdate.AnimationImageButtonIndex);
			}
		}

		/// <summary>
		/// Maps the mouse X to a frame inside the visible window MyAnimationFrameBegin ..
		/// Begin+Count-1 and returns true only when the frame changed. Example: bar width 210 and
		/// count 50 at X offset 100 give 100*50/200 = 25, so the result is Begin + 25.
		/// </summary>
		private bool SetAnimationFrameIndex()
		{
			int FieldPosX = MyMouseLocation.X - MyButtonSize.Width - MyFieldPadding.Horizontal - MyAnimationBarBorder;
			int Delta = FieldPosX * MyAnimationFrameCount / (MyAnimationPositionFieldArray[8].Width - 10);

			int FrameIndex = MyAnimationFrameBegin + Delta;
			// Both ends are clamped, so a position left or right of the bar snaps to the first or
			// last visible frame.
			if (FrameIndex < MyAnimationFrameBegin)
			{
				FrameIndex = MyAnimationFrameBegin;
			}
			if (FrameIndex >= MyAnimationFrameBegin + MyAnimationFrameCount)
			{
				FrameIndex = MyAnimationFrameBegin + MyAnimationFrameCount - 1;
			}

			if (MyAnimationFrameIndex == FrameIndex)
			{
				return false;
			}

			MyAnimationFrameIndex = FrameIndex;

			return true;
		}

		/// <summary>
		/// Maps the mouse X over all frames of MyAnimationMain, clamped to 0..Frames-1, without
		/// subtracting the bar border. Example: 100 frames, width 210 and offset 50 give 50*100/200
		/// = 25.
		/// </summary>
		private bool SetAnimationBeginIndex()
		{
			int FieldPosX = MyMouseLocation.X - MyButtonSize.Width - MyFieldPadding.Horizontal;
			int Delta = FieldPosX * MyAnimationMain.Frames / (MyAnimationPositionFieldArray[8].Width - 10);

			int FrameIndex = Delta;
			if (FrameIndex < 0)
			{
				FrameIndex = 0;
			}
			if (FrameIndex >= MyAnimationMain.Frames)
			{
				FrameIndex = MyAnimationMain.Frames - 1;
			}

			if (MyAnimationBeginIndex == FrameIndex)
			{
				return false;
			}

			// Keeps Begin < End. If the begin marker reaches or passes the end marker, the end
			// marker is pushed to one frame after it and redrawn first.
			if (FrameIndex >= MyAnimationEndIndex)
			{
				MyAnimationEndIndex = FrameIndex + 1;
				SetAnimationEndField();
			}
			MyAnimationBeginIndex = FrameIndex;
			SetAnimationBeginField();

			return true;
		}

		/// <summary>
		/// End is clamped to 1..Frames, so it can equal Frames (the right edge of the bar) but
		/// never 0.
		/// </summary>
		private bool SetAnimationEndIndex()
		{
			int FieldPosX = MyMouseLocation.X - MyButtonSize.Width - MyFieldPadding.Horizontal;
			int Delta = FieldPosX * MyAnimationMain.Frames / (MyAnimationPositionFieldArray[8].Width - 10);

			int FrameIndex = Delta;
			if (FrameIndex < 1)
			{
				FrameIndex = 1;
			}
			if (FrameIndex > MyAnimationMain.Frames)
			{
				FrameIndex = MyAnimationMain.Frames;
			}

			if (MyAnimationEndIndex == FrameIndex)
			{
				return false;
			}

			// Mirror of the begin rule: an end at or before Begin pulls Begin back to End - 1,
			// which is at least 0 because End is at least 1.
			if (FrameIndex <= MyAnimationBeginIndex)
			{
				MyAnimationBeginIndex = FrameIndex - 1;
				SetAnimationBeginField();
			}
			MyAnimationEndIndex = FrameIndex;
			SetAnimationEndField();

			return true;
		}

		/// <summary>
		/// Frame slot width is the inner bar width minus the integer start of the last slot.
		/// Example: inner width 200 and 3 frames give 200 - 2*200/3 = 200 - 133 = 67.
		/// </summary>
		private void SetAnimationFrameWidth()
		{
			int PosX = MyAnimationPositionFieldArray[8].Width - MyAnimationBarBorder * 2;
			
			MyAnimationFrameWidth = PosX - ((MyAnimationFrameCount - 1) * PosX / MyAnimationFrameCount);
			// Narrow slots of 1 or 2 pixels are forced to 1. Example: 300 frames in 200 pixels
			// give 200 - 199 = 1.
			if (MyAnimationFrameWidth < 3)
			{
				MyAnimationFrameWidth = 1;
			}
		}

		private void SetAnimationBeginField()
		{
			// Without a loaded animation the divisor falls back to 1 frame, so no access to a null
			// MyAnimationMain happens.
			int Frames = MyAnimationMain == null ? 1 : MyAnimationMain.Frames;
			int DefPosX = MyButtonSize.Width + MyFieldPadding.Horizontal;
			// Marker X grows in proportion to Begin over the whole animation. Example: Begin 25,
			// inner width 200 and 100 frames give 50 pixels past DefPosX.
			int PosX = (MyAnimationBeginIndex) * (MyAnimationPositionFieldArray[8].Width - MyAnimationBarBorder * 2) / Frames;

			MyAnimationPositionFieldArray[5].PosX = DefPosX + PosX;
		}

		private void SetAnimationEndField()
		{
			int Frames = MyAnimationMain == null ? 1 : MyAnimationMain.Frames;
			int DefPosX = MyButtonSize.Width + MyFieldPadding.Horizontal;
			// End equal to Frames puts marker 6 exactly at the inner right edge of the bar.
			int PosX = (MyAnimationEndIndex) * (MyAnimationPositionFieldArray[8].Width - MyAnimationBarBorder * 2) / Frames;

			MyAnimationPositionFieldArray[6].PosX = DefPosX + PosX;
		}

		/// <summary>
		/// Vertical layout: pins the field to the left padding, gives it the standard button size,
		/// and returns the Y for the next field, including a 5-pixel gap.
		/// </summary>
		private int SetAnimationToolField(bool Visible, int PosY, int Index, int ID, int Symbol, int Language)
		{
			MyAnimationFieldArray[Index].Visible = Visible;
			MyAnimationFieldArray[Index].ID = ID;
			MyAnimationFieldArray[Index].Symbol = Symbol;
			MyAnimationFieldArray[Index].Language = Language;
			MyAnimationFieldArray[Index].PosX = MyFieldPadding.Left;
			MyAnimationFieldArray[Index].PosY = PosY;
			MyAnimationFieldArray[Index].Size = MyButtonSize;

			return PosY + MyButtonSize.Height + 5;
		}

		/// <summary>
		/// Same vertical step as above, but it keeps the field's existing X and Size and always
		/// makes it visible.
		/// </summary>
		private int SetAnimationToolField(int PosY, int Index, int ID, int Symbol, int Language)
		{
			MyAnimationFieldArray[Index].Visible = true;
			MyAnimationFieldArray[Index].ID = ID;
			MyAnimationFieldArray[Index].Symbol = Symbol;
			MyAnimationFieldArray[Index].Language = Language;
			MyAnimationFieldArray[Index].PosY = PosY;

			return PosY + MyButtonSize.Height + 5;
		}

		/// <summary>
		/// Horizontal layout: returns the next X with a 5-pixel gap. Size is not set here, so it
		/// must already be correct.
		/// </summary>
		private int SetAnimationButtonField(int PosX, int Index, int ID, int Symbol, int Language)
		{
			MyAnimationFieldArray[Index].Visible = true;
			MyAnimationFieldArray[Index].ID = ID;
			MyAnimationFieldArray[Index].Symbol = Symbol;
			MyAnimationFieldArray[Index].Language = Language;
			MyAnimationFieldArray[Index].PosX = PosX;

			return PosX + MyButtonSize.Width + 5;
		}

		/// <summary>
		/// Relabels a visible button without moving it.
		/// </summary>
		private void SetAnimationButtonField(int Index, int ID, int Symbol, int Language)
		{
			MyAnimationFieldArray[Index].Visible = true;
			MyAnimationFieldArray[Index].ID = ID;
			MyAnimationFieldArray[Index].Symbol = Symbol;
			MyAnimationFieldArray[Index].Language = Language;
		}

		/// <summary>
		/// Returns PosX + Width with no gap, so position fields placed in a chain sit edge to edge.
		/// </summary>
		private int SetAnimationPositionField(int PosX, int Width, int Height, int Index, int ID, int Language)
		{
			MyAnimationPositionFieldArray[Index].Visible = true;
			MyAnimationPositionFieldArray[Index].ID = ID;
			MyAnimationPositionFieldArray[Index].Language = Language;
			MyAnimationPositionFieldArray[Index].PosX = PosX;
			MyAnimationPositionFieldArray[Index].Width = Width;
			MyAnimationPositionFieldArray[Index].Height = Height;

			return PosX + Width;
		}

		/// <summary>
		/// Neither Visible nor Symbol is set, so visibility is left to the tool and image setters.
		/// </summary>
		private void SetAnimationClipboardField(int PosX, int PosY, int Index, int ID, int Language, Size Size)
		{
			MyAnimationFieldArray[Index].ID = ID;
			MyAnimationFieldArray[Index].Language = Language;
			MyAnimationFieldArray[Index].PosX = PosX;
			MyAnimationFieldArray[Index].PosY = PosY;
			MyAnimationFieldArray[Index].Size = Size;
		}

		/// <summary>
		/// Bounds of the selection at FrameIndex. Type 0 uses the item width when the image has
		/// items, types 1 and 5 use the full or item width, and any other type uses the width and
		/// height stored in the frame memory, as for the scaled codes from GetAnimationType.
		/// </summary>
		private Rectangle GetAnimationSelectRect(int FrameIndex)
		{
			if (MyAnimationSelectList.Count == 1)
			{
				TDAnimationImageGroup Group = ((TDAnimationImageGroup)(MyAnimationSelectList[0]));
				TDMedia.TDAnimateMemoryValue Memory = Group.Memory.GetValue(FrameIndex);
				TDAnimationImage ImageItem = Group.ImageItem;

				switch (Memory.Type)
				{
					case 0:
						{
							if (ImageItem.HasItem)
							{
								return new Rectangle(Memory.PosX, Memory.PosY, ImageItem.ItemWidth, ImageItem.Height);
							}
							else
							{
								return new Rectangle(Memory.PosX, Memory.PosY, ImageItem.Width, ImageItem.Height);
							}
						}
					case 1:
						{
							return new Rectangle(Memory.PosX, Memory.PosY, ImageItem.Width, ImageItem.Height);
						}
					case 5:
						{
							return new Rectangle(Memory.PosX, Memory.PosY, ImageItem.ItemWidth, ImageItem.Height);
						}
					default:
						{
							return new Rectangle(Memory.PosX, Memory.PosY, Memory.Width, Memory.Height);
						}
				}
			}
			else if (MyAnimationSelectList.Count > 1)
			{
				// Starts from opposite extremes so the first group always replaces all four
				// limits.
				int MinPosX = int.MaxValue;
				int MaxPosX = int.MinValue;
				int MinPosY = int.MaxValue;
				int MaxPosY = int.MinValue;

				foreach (TDAnimationImageGroup Group in MyAnimationSelectList)
				{
					TDMedia.TDAnimateMemoryValue Memory = Group.Memory.GetValue(FrameIndex);
					TDAnimationImage ImageItem = Group.ImageItem;

					int PosX, PosY, Width, Height;
					switch (Memory.Type)
					{
						case 0:
							{
								PosX = Memory.PosX;
								PosY = Memory.PosY;
								if (ImageItem.HasItem)
								{
									Width = ImageItem.ItemWidth;
								}
								else
								{
									Width = ImageItem.Width;
								}
								Height = ImageItem.Height;
								break;
							}
						case 1:
							{
								PosX = Memory.PosX;
								PosY = Memory.PosY;
								Width = ImageItem.Width;
								Height = ImageItem.Height;
								break;
							}
						case 5:
							{
								PosX = Memory.PosX;
								PosY = Memory.PosY;
								Width = ImageItem.ItemWidth;
								Height = ImageItem.Height;
								break;
							}
						default:
							{
								PosX = Memory.PosX;
								PosY = Memory.PosY;
								Width = Memory.Width;
								Height = Memory.Height;
								break;
							}
					}

					if (MinPosX > PosX)
					{
						MinPosX = PosX;
					}
					if (MaxPosX < (PosX + Width))
					{
						MaxPosX = PosX + Width;
					}

					if (MinPosY > PosY)
					{
						MinPosY = PosY;
					}
					if (MaxPosY < (PosY + Height))
					{
						MaxPosY = PosY + Height;
					}
				}
				// Union of all group rectangles. Example: (10,10,20,20) and (40,5,10,10) give
				// (10,5,40,25). An empty selection falls through to an empty Rectangle.
				return new Rectangle(MinPosX, MinPosY, MaxPosX - MinPosX, MaxPosY - MinPosY);
			}
			return new Rectangle();
		}

		/// <summary>
		/// Centre of the same per-type rectangle as GetAnimationSelectRect, using integer halves,
		/// so odd sizes round down. An empty selection gives (0,0).
		/// </summary>
		private Point GetAnimationMovePoint(int FrameIndex)
		{
			if (MyAnimationSelectList.Count == 1)
			{
				TDAnimationImageGroup Group = ((TDAnimationImageGroup)(MyAnimationSelectList[0]));
				TDMedia.TDAnimateMemoryValue Memory = Group.Memory.GetValue(FrameIndex);
				TDAnimationImage ImageItem = Group.ImageItem;

				switch (Memory.Type)
				{
					case 0:
						{
							if (ImageItem.HasItem)
							{
								return new Point(Memory.PosX + ImageItem.ItemWidth / 2, Memory.PosY + ImageItem.Height / 2);
							}
							else
							{
								return new Point(Memory.PosX + ImageItem.Width / 2, Memory.PosY + ImageItem.Height / 2);
							}
						}
					case 1:
						{
							return new Point(Memory.PosX + ImageItem.Width / 2, Memory.PosY + ImageItem.Height / 2);
						}
					case 5:
						{
							return new Point(Memory.PosX + ImageItem.ItemWidth / 2, Memory.PosY + ImageItem.Height / 2);
						}
					default:
						{
							return new Point(Memory.PosX + Memory.Width / 2, Memory.PosY + Memory.Height / 2);
						}
				}
			}
			else if (MyAnimationSelectList.Count > 1)
			{
				int MinPosX = int.MaxValue;
				int MaxPosX = int.MinValue;
				int MinPosY = int.MaxValue;
				int MaxPosY = int.MinValue;

				foreach (TDAnimationImageGroup Group in MyAnimationSelectList)
				{
					TDMedia.TDAnimateMemoryValue Memory = Group.Memory.GetValue(FrameIndex);
					TDAnimationImage ImageItem = Group.ImageItem;

					int PosX, PosY, Width, Height;
					switch (Memory.Type)
					{
						case 0:
							{
								PosX = Memory.PosX;
								PosY = Memory.PosY;
								if (ImageItem.HasItem)
								{
									Width = ImageItem.ItemWidth;
								}
								else
								{
									Width = ImageItem.Width;
								}
								Height = ImageItem.Height;
								break;
							}
						case 1:
							{
								PosX = Memory.PosX;
								PosY = Memory.PosY;
								Width = ImageItem.Width;
								Height = ImageItem.Height;
								break;
							}
						case 5:
							{
								PosX = Memory.PosX;
								PosY = Memory.PosY;
								Width = ImageItem.ItemWidth;
								Height = ImageItem.Height;
								break;
							}
						default:
							{
								PosX = Memory.PosX;
								PosY = Memory.PosY;
								Width = Memory.Width;
								Height = Memory.Height;
								break;
							}
					}

					if (MinPosX > PosX)
					{
						MinPosX = PosX;
					}
					if (MaxPosX < (PosX + Width))
					{
						MaxPosX = PosX + Width;
					}

					if (MinPosY > PosY)
					{
						MinPosY = PosY;
					}
					if (MaxPosY < (PosY + Height))
					{
						MaxPosY = PosY + Height;
					}
				}
				// Centre of the union box. Example: box (10,5,40,25) gives (30,17).
				return new Point(MinPosX + (MaxPosX - MinPosX) / 2, MinPosY + (MaxPosY - MinPosY) / 2);
			}
			return new Point();
		}

		/// <summary>
		/// Reads only the first selected group, so it needs a non-empty selection. The size follows
		/// the same per-type rules as GetAnimationSelectRect.
		/// </summary>
		private Size GetAnimationItemSize(int FrameIndex)
		{
			TDAnimationImageGroup Group = ((TDAnimationImageGroup)(MyAnimationSelectList[0]));
			TDMedia.TDAnimateMemoryValue Memory = Group.Memory.GetValue(FrameIndex);
			TDAnimationImage ImageItem = Group.ImageItem;

			switch (Memory.Type)
			{
				case 0:
					{
						if (ImageItem.HasItem)
						{
							return new Size(ImageItem.ItemWidth, ImageItem.Height);
						}
						else
						{
							return new Size(ImageItem.Width, ImageItem.Height);
						}
					}
				case 1:
					{
						return new Size(ImageItem.Width, ImageItem.Height);
					}
				case 5:
					{
						return new Size(ImageItem.ItemWidth, ImageItem.Height);
					}
				default:
					{
						return new Size(Memory.Width, Memory.Height);
					}
			}
		}

		/// <summary>
		/// Item index stored in the first selected group's memory for that frame; it also needs a
		/// non-empty selection.
		/// </summary>
		private int GetAnimationItemIndex(int FrameIndex)
		{
			TDAnimationImageGroup Group = ((TDAnimationImageGroup)(MyAnimationSelectList[0]));
			return Group.Memory.GetValue(FrameIndex).Index;
		}

		/// <summary>
		/// Single-group version of the per-type rectangle rule, used for any group rather than only
		/// the selection.
		/// </summary>
		private Rectangle GetAnimationItemRect(TDAnimationImageGroup Group, int FrameIndex)
		{
			TDMedia.TDAnimateMemoryValue Memory = Group.Memory.GetValue(FrameIndex);
			TDAnimationImage ImageItem = Group.ImageItem;

			switch (Memory.Type)
			{
				case 0:
					{
						if (ImageItem.HasItem)
						{
							return new Rectangle(Memory.PosX, Memory.PosY, ImageItem.ItemWidth, ImageItem.Height);
						}
						else
						{
							return new Rectangle(Memory.PosX, Memory.PosY, ImageItem.Width, ImageItem.Height);
						}
					}
				case 1:
					{
						return new Rectangle(Memory.PosX, Memory.PosY, ImageItem.Width, ImageItem.Height);
					}
				case 5:
					{
						return new Rectangle(Memory.PosX, Memory.PosY, ImageItem.ItemWidth, ImageItem.Height);
					}
				default:
					{
						return new Rectangle(Memory.PosX, Memory.PosY, Memory.Width, Memory.Height);
					}
			}
		}

		/// <summary>
		/// Chooses the frame type code for a requested size. Unscaled sizes give 5 (item width) or
		/// 1 (full image). Scaled sizes give 6..8 or 2..4 by quality index. Example: item width 32,
		/// height 32, request 64x32 and quality 1 give 7.
		/// </summary>
		private byte GetAnimationType(TDAnimationImageGroup Group, int Width, int Height)
		{
			TDAnimationImage ImageItem = Group.ImageItem;
			if (ImageItem.HasItem)
			{
				if (Width == ImageItem.ItemWidth && Height == ImageItem.Height)
				{
					return 5;
				}

				switch (MyAnimationImageSizeQualityIndex)
				{
					case 0:
						{
							return 6;
						}
					case 1:
						{
							return 7;
						}
					case 2:
						{
							return 8;
						}
				}
			}
			else
			{
				if (Width == ImageItem.Width && Height == ImageItem.Height)
				{
					return 1;
				}

				switch (MyAnimationImageSizeQualityIndex)
				{
					case 0:
						{
							return 2;
						}
					case 1:
						{
							return 3;
						}
					case 2:
						{
							return 4;
						}
				}
			}
			// Reached only when the quality index is outside 0..2.
			return 0;
		}

		/// <summary>
		/// Edits X (info index 0) or Y (index 1) of the text preview rectangle. The value is
		/// clamped between minus the preview size and the paint image size, so the preview can
		/// slide fully off the left or top but cannot start past the right or bottom edge.
		/// </summary>
		private void UpdateTextValue(int Value)
		{
			switch (MyInfoValueIndex)
			{
				case 0:
					{
						// Example: preview width 100 and paint width 800 turn -150 into -100 and
						// 900 into 800.
						if (Value < -MyPreviewImageRect.Width)
						{
							Value = -MyPreviewImageRect.Width;
						}
						if (Value > MyPaintImageRect.Width)
						{
							Value = MyPaintImageRect.Width;
						}

						// An unchanged value stops here, so nothing is recomputed or repainted.
						if (MyPreviewImageRect.X == Value)
						{
							break;
						}

						MyPreviewImageRect.X = Value;
						SetInfoRect(MyPreviewImageRect);
						// The text preview is rebuilt only when MyUseTextOver is off. The field
						// size rectangle and the paint are refreshed either way.
						if (!MyUseTextOver)
						{
							UpdateTextPreview(false);
						}
						MakeTextFieldSizeRect();
						base.UpdatePaint(false);
						break;
					}
				case 1:
					{
						if (Value < -MyPreviewImageRect.Height)
						{
							Value = -MyPreviewImageRect.Height;
						}
						if (Value > MyPaintImageRect.Height)
						{
							Value = MyPaintImageRect.Height;
						}

						if (MyPreviewImageRect.Y == Value)
						{
							break;
						}

						MyPreviewImageRect.Y = Value;
						SetInfoRect(MyPreviewImageRect);
						if (!MyUseTextOver)
						{
							UpdateTextPreview(false);
						}
						MakeTextFieldSizeRect();
						base.UpdatePaint(false);
						break;
					}
			}
		}

		/// <summary>
		/// Places the tip over the field's screen rectangle, found by offsetting the field position
		/// by MyDisplayRect. A Language of -1 means the caller's Text is used instead of a
		/// MyLanguage entry.
		/// </summary>
		private void ShowAnimationToolTip(string Text, int FieldIndex)
		{
			TDField MyField = MyAnimationFieldArray[FieldIndex];
			MyTipItem.ScreenPoint = MyDevice.PointToScreen(MyDisplayRect.X + MyField.PosX, MyDisplayRect.Y + MyField.PosY);
			MyTipItem.ScreenSize = MyField.Size;

			if (MyField.Language == -1)
			{
				MyTipItem.Text = Text;
			}
			else
			{
				MyTipItem.Text = MyLanguage[MyField.Language];
			}
			MyDevice.Cursor = Cursors.Hand;
			TDTipWindow.ShowTip(MyTipItem, 1000);
		}

		/// <summary>
		/// Same placement and text rule as ShowAnimationToolTip, for the button slots of the same
		/// field array.
		/// </summary>
		private void ShowAnimationButtonTip(string Text, int FieldIndex)
		{
			TDField MyField = MyAnimationFieldArray[FieldIndex];
			MyTipItem.ScreenPoint = MyDevice.PointToScreen(MyDisplayRect.X + MyField.PosX, MyDisplayRect.Y + MyField.PosY);
			MyTipItem.ScreenSize = MyField.Size;

			if (MyField.Language == -1)
			{
				MyTipItem.Text = Text;
			}
			else
			{
				MyTipItem.Text = MyLanguage[MyField.Language];
			}
			MyDevice.Cursor = Cursors.Hand;
			TDTipWindow.ShowTip(MyTipItem, 1000);
		}

		/// <summary>
		/// Reads from the position field array and shows the cursor the caller passes in, rather
		/// than always the hand cursor.
		/// </summary>
		private void ShowAnimationPositionTip(string Text, Cursor Cursor, int FieldIndex)
		{
			TDField MyField = MyAnimationPositionFieldArray[FieldIndex];
			MyTipItem.ScreenPoint = MyDevice.PointToScreen(MyDisplayRect.X + MyField.PosX, MyDisplayRect.Y + MyField.PosY);
			MyTipItem.ScreenSize = MyField.Size;

			if (MyField.Language == -1)
			{
				MyTipItem.Text = Text;
			}
			else
			{
				MyTipItem.Text = MyLanguage[MyField.Language];
			}
			MyDevice.Cursor = Cursor;
			TDTipWindow.ShowTip(MyTipItem, 1000);
		}
	}
}
