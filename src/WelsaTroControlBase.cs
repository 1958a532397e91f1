/*
 * Builds the starting state of each mode of the control: project, setting, paint, image, text and
 * animation. Each Install method sets that mode's defaults, allocates its TDField array, and
 * places a clipboard field at the top-left padding corner. It then lays tool fields in a column
 * below the clipboard field and button fields in a row to its right. Each placement call returns a
 * coordinate that is fed into the next call, so fields follow one another without overlapping.
 * Pixel sizes go through the TDGlobalSetting zoom helpers, so the layout scales with that setting,
 * and the animation installer also hooks up a timer and draws a small slider image.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using TDDrawUser;
using TDDraw;
using TDMedia;
using TDMediaPlayer;


namespace WelsaTro
{
	public partial class WelsaTroControl : TDDrawControl
	{
		/// <summary>
		/// Sets project defaults and lays out 11 fields: index 0 is the clipboard field, 1 and 2
		/// are tool fields in the left column, and 3 to 10 are buttons in the top row.
		/// </summary>
		private void InstallProject()
		{
			// Size and fill color for a newly created image; the size is 500 by 500 scaled by the
			// zoom setting.
			MyProjectNewImageSize = TDGlobalSetting.ZoomSize(500, 500);
			MyProjectNewImageColor = 0xFFFFFFFF;

			MyProjectSaveThumbnailSize = TDGlobalSetting.ZoomSize(600, 600);
			MyProjectSaveOverrideName = MyLanguage[82];

			// A new animation starts with 10 * 10 = 100 frames.
			MyProjectNewAnimationFrames = 10 * 10;
			MyProjectNewAnimationTick = 4;

			MyProjectSaveArgs = new TDThumbnailSaveArgs();
			// The save args raise UpdateEvent, which goes to SaveArgs_UpdateEvent so the control
			// can react while a save runs.
			MyProjectSaveArgs.UpdateEvent += new TDThumbnailSaveArgs.UpdateHandle(SaveArgs_UpdateEvent);

			// Seven formats, each a three-string row of extension name, extension and localized
			// description; the row order here is the order later code reads.
			MyProjectExtentionArray = new string[7][];
			MyProjectExtentionArray[0] = new string[3] { TDDrawImage.GetFormatExtentionName(TDDrawImageFormat.Bitmap), TDDrawImage.GetFormatExtention(TDDrawImageFormat.Bitmap), MyLanguage[69]/*비트맵*/ };
			MyProjectExtentionArray[1] = new string[3] { TDDrawImage.GetFormatExtentionName(TDDrawImageFormat.Gif), TDDrawImage.GetFormatExtention(TDDrawImageFormat.Gif), MyLanguage[168]/*GIF*/ };
			MyProjectExtentionArray[2] = new string[3] { TDDrawImage.GetFormatExtentionName(TDDrawImageFormat.Jpeg), TDDrawImage.GetFormatExtention(TDDrawImageFormat.Jpeg), MyLanguage[WelsaTroLanguage.PicturePaintControlImageFormatInfoJPG] };
			MyProjectExtentionArray[3] = new string[3] { TDDrawImage.GetFormatExtentionName(TDDrawImageFormat.Png), TDDrawImage.GetFormatExtention(TDDrawImageFormat.Png), MyLanguage[WelsaTroLanguage.PicturePaintControlImageFormatInfoPNG] };
			MyProjectExtentionArray[4] = new string[3] { TDDrawImage.GetFormatExtentionName(TDDrawImageFormat.Tiff), TDDrawImage.GetFormatExtention(TDDrawImageFormat.Tiff), MyLanguage[WelsaTroLanguage.PicturePaintControlImageFormatInfoTIF] };
			MyProjectExtentionArray[5] = new string[3] { TDDrawImage.GetFormatExtentionName(TDDrawImageFormat.Pcp), TDDrawImage.GetFormatExtention(TDDrawImageFormat.Pcp), MyLanguage[WelsaTroLanguage.PicturePaintControlImageFormatInfoTDP] };
			MyProjectExtentionArray[6] = new string[3] { TDDrawImage.GetFormatExtentionName(TDDrawImageFormat.Icon), TDDrawImage.GetFormatExtention(TDDrawImageFormat.Icon), MyLanguage[167]/*아이콘*/ };

			MyProjectInfoPadding = TDGlobalSetting.ZoomPadding(10, 5, 10, 5);
			MyProjectFieldArray = new TDField[11];
			// The clipboard field takes the top-left corner at the field padding offset, and every
			// other field is placed relative to its size.
			SetProjectClipboardField(MyFieldPadding.Left, MyFieldPadding.Top, 0, 2, 19, MyClipboardButtonSize);

			// The tool column starts one clipboard height plus vertical padding below the top, so
			// it sits under the clipboard field.
			int LinePosY0 = MyClipboardButtonSize.Height + MyFieldPadding.Vertical, LinePosY1;
			LinePosY1 = SetProjectToolField(true, LinePosY0, 1, 3, 31, 91);
			LinePosY1 = SetProjectToolField(true, LinePosY1, 2, 4, 32, 92);

			// The button row starts one clipboard width plus horizontal padding to the right.
			// ButtonDistance (zoomed 10) separates button groups, and ButtonDistance2 (zoomed 15)
			// sets the last button further apart. For example, if button 3 ends at X = 120, button
			// 4 starts at 130 at zoom 1.
			int LinePosX0 = MyClipboardButtonSize.Width + MyFieldPadding.Horizontal, LinePosX1;
			int ButtonDistance = TDGlobalSetting.ZoomInt32(10), ButtonDistance2 = TDGlobalSetting.ZoomInt32(15);
			LinePosX1 = SetProjectButtonField(LinePosX0, 3, 5, 60, 169);
			LinePosX1 = SetProjectButtonField(LinePosX1 + ButtonDistance, 4, 6, 27, 93);
			LinePosX1 = SetProjectButtonField(LinePosX1, 5, 7, 34, 94);
			LinePosX1 = SetProjectButtonField(LinePosX1, 6, 8, 33, 95);
			LinePosX1 = SetProjectButtonField(LinePosX1 + ButtonDistance, 7, 9, 28, 96);
			LinePosX1 = SetProjectButtonField(LinePosX1, 8, 10, 29, 97);
			LinePosX1 = SetProjectButtonField(LinePosX1 + ButtonDistance, 9, 11, 30, 98);
			LinePosX1 = SetProjectButtonField(LinePosX1 + ButtonDistance2, 10, 12, 18, 99);
		}

		/// <summary>
		/// Same scheme as the project layout with five fields: clipboard at index 0, one tool field
		/// at index 1 and buttons at 2 to 4. Field 3 is later shown or hidden by SetItemPaint and
		/// SetItemEmpty.
		/// </summary>
		private void InstallSetting()
		{
			MySettingFieldArray = new TDField[5];

			SetSettingClipboardField(MyFieldPadding.Left, MyFieldPadding.Top, 0, 2, 19, MyClipboardButtonSize);
			int LinePosY0 = MyClipboardButtonSize.Height + MyFieldPadding.Vertical, LinePosY1;
			LinePosY1 = SetSettingToolField(true, LinePosY0, 1, 16, 22, 34);

			int LinePosX0 = MyClipboardButtonSize.Width + MyFieldPadding.Horizontal, LinePosX1;
			LinePosX1 = SetSettingButtonField(false, LinePosX0, 2, 17, 17, 35);
			LinePosX1 = SetSettingButtonField(false, LinePosX1, 3, 18, 10, 36);
			LinePosX1 = SetSettingButtonField(false, LinePosX1, 4, 19, 18, 37);
		}


		/// <summary>
		/// Sets up the paint surfaces, cursor, line and rotation defaults, then lays out 20 fields.
		/// Here the clipboard field uses index 19, the ten tools use 0 to 9 and the buttons use 10
		/// to 18.
		/// </summary>
		private void InstallPaint()
		{
			MyPaintSurface = new TDDrawSurface();
			MyPaintCursorSurface = new TDDrawSurface();

			MyPaintCursorSize = 1;
			MyPaintCrossSize = TDGlobalSetting.ZoomInt32(5);
			// The cursor X starts at int.MinValue instead of a real coordinate.
			MyCursorLocation.X = int.MinValue;

			MyPaintPixelList = new List<Point>();

			MyPaintLineSize = TDGlobalSetting.ZoomInt32Min(1);
			MyPaintRoundSize = TDGlobalSetting.ZoomSize(12, 14);

			MyPaintRotationLeverLength = TDGlobalSetting.ZoomInt32(100);


			MyPaintFieldArray = new TDField[20];

			SetPaintClipboardField(MyFieldPadding.Left, MyFieldPadding.Top, 19, 2, 19, MyClipboardButtonSize);

			int LinePosY0 = MyClipboardButtonSize.Height + MyFieldPadding.Vertical;
			// Each tool field goes under the previous one, and the Y it returns is reused, so ten
			// tools stack downward, each with its own tooltip language index.
			LinePosY0 = SetPaintToolField(LinePosY0, 0, 19, 0, WelsaTroLanguage.PicturePaintControlToolTipColor);
			LinePosY0 = SetPaintToolField(LinePosY0, 1, 20, 1, WelsaTroLanguage.PicturePaintControlToolTipFill);
			LinePosY0 = SetPaintToolField(LinePosY0, 2, 21, 2, WelsaTroLanguage.PicturePaintControlToolTipFillRect);
			LinePosY0 = SetPaintToolField(LinePosY0, 3, 22, 3, WelsaTroLanguage.PicturePaintControlToolTipFillRectRound);
			LinePosY0 = SetPaintToolField(LinePosY0, 4, 23, 4, WelsaTroLanguage.PicturePaintControlToolTipFillEllipse);
			LinePosY0 = SetPaintToolField(LinePosY0, 5, 24, 5, WelsaTroLanguage.PicturePaintControlToolTipRect);
			LinePosY0 = SetPaintToolField(LinePosY0, 6, 25, 6, WelsaTroLanguage.PicturePaintControlToolTipRectRound);
			LinePosY0 = SetPaintToolField(LinePosY0, 7, 26, 7, WelsaTroLanguage.PicturePaintControlToolTipEllipse);
			LinePosY0 = SetPaintToolField(LinePosY0, 8, 27, 8, WelsaTroLanguage.PicturePaintControlToolTipLine);
			LinePosY0 = SetPaintToolField(LinePosY0, 9, 28, 9, WelsaTroLanguage.PicturePaintControlToolTipPixel);

			int LinePosX0 = MyClipboardButtonSize.Width + MyFieldPadding.Horizontal, LinePosX1;
			LinePosX0 = SetPaintButtonField(LinePosX0, 10, 29, 13, 10);	// 점, 정수형
			LinePosX0 = SetPaintButtonField(LinePosX0, 11, 30, 14, 11);	// 정방형, 라운드
			LinePosX0 = SetPaintButtonField(LinePosX0, 12, 31, 15, 12);	// 원, 호
			LinePosX0 = SetPaintButtonField(LinePosX0, 13, 32, 20, 18);	// 채우기
			LinePosX0 = SetPaintButtonField(LinePosX0, 14, 33, 16, 14);	// 겹침
			LinePosX0 = SetPaintButtonField(LinePosX0, 15, 34, 19, 13);	// 세로
			// A zoomed 15-pixel gap splits the last three buttons from the first six. From here
			// the chain uses LinePosX1.
			LinePosX1 = SetPaintButtonField(false, LinePosX0 + TDGlobalSetting.ZoomInt32(15), 16, 35, 17, 15);	// 확대
			LinePosX1 = SetPaintButtonField(false, LinePosX1, 17, 36, 10, 16);		// 색상
			LinePosX1 = SetPaintButtonField(false, LinePosX1, 18, 37, 18, 17);		// 색상, 불투명도

			// Selection is made only after all fields exist, because it targets field 2, the
			// filled-rectangle tool.
			SetPaintToolSelect(2);
		}


		/// <summary>
		/// Image mode defaults and an 11-field layout: clipboard at 0, tool fields 1 to 3 in the
		/// column, and buttons 4 to 10 in the row.
		/// </summary>
		private void InstallImage()
		{
			// -1 is below every valid list index, so no image starts out selected.
			MyImageIndex = -1;
			MyImageButtonSize = TDGlobalSetting.ZoomSize(50, 50);
			MyImageButtonPreviewSize = TDGlobalSetting.ZoomSize(40, 40);
			MyImageTransparentColor = 0xFFFF0000;

			MyImageRotationLeverLength = TDGlobalSetting.ZoomInt32(100);
			MyShowImageRotationLever = true;

			MyImageFieldArray = new TDField[11];

			SetImageClipboardField(MyFieldPadding.Left, MyFieldPadding.Top, 0, 2, 19, MyClipboardButtonSize);

			int LinePosY0 = MyClipboardButtonSize.Height + MyFieldPadding.Vertical, LinePosY1, ButtonDistance2 = TDGlobalSetting.ZoomInt32(15);
			LinePosY0 = SetImageToolField(false, LinePosY0, 1, 18, 22, 23);
			// Adds a zoomed 15-pixel gap between the first tool field and the second.
			LinePosY1 = SetImageToolField(false, LinePosY0 + ButtonDistance2, 2, 19, 21, 24);
			LinePosY0 = SetImageToolField(false, LinePosY1, 3, 20, 23, 25);

			int LinePosX0 = MyClipboardButtonSize.Width + MyFieldPadding.Horizontal, LinePosX1;
			LinePosX0 = SetImageButtonField(LinePosX0, 4, 21, 14, 11);
			LinePosX0 = SetImageButtonField(LinePosX0, 5, 22, 24, 26);
			LinePosX0 = SetImageButtonField(LinePosX0, 6, 23, 25, 27);
			LinePosX1 = SetImageButtonField(false, LinePosX0 + ButtonDistance2, 7, 24, 26, 28);
			LinePosX0 = SetImageButtonField(true, LinePosX1, 8, 25, 10, 30);
			LinePosX0 = SetImageButtonField(false, LinePosX0, 9, 26, 18, 31);
			LinePosX1 = SetImageButtonField(false, LinePosX0 + ButtonDistance2, 10, 27, 35, 32);
		}


		/// <summary>
		/// Text mode defaults and a seven-field layout: clipboard at 0, two tool fields at 1 and 2,
		/// and buttons 3 to 6 with a zoomed 15-pixel gap before button 4.
		/// </summary>
		private void InstallText()
		{
			MyTextColor = 0xFF000000;

			MyTextRotationLeverLength = TDGlobalSetting.ZoomInt32(100);
			MyShowTextRotationLever = true;

			MyTextFieldArray = new TDField[7];

			SetTextClipboardField(MyFieldPadding.Left, MyFieldPadding.Top, 0, 2, 19, MyClipboardButtonSize);

			int LinePosY0 = MyClipboardButtonSize.Height + MyFieldPadding.Vertical, LinePosY1;
			LinePosY0 = SetTextToolField(false, LinePosY0, 1, 7, 21, 64);
			LinePosY0 = SetTextToolField(false, LinePosY0, 2, 8, 23, 65);

			int LinePosX0 = MyClipboardButtonSize.Width + MyFieldPadding.Horizontal, LinePosX1, ButtonDistance2 = TDGlobalSetting.ZoomInt32(15);
			LinePosX0 = SetTextButtonField(true, LinePosX0, 3, 9, 14, 11);
			LinePosX1 = SetTextButtonField(false, LinePosX0 + ButtonDistance2, 4, 10, 17, 66);
			LinePosX0 = SetTextButtonField(false, LinePosX1, 5, 11, 10, 67);
			LinePosX0 = SetTextButtonField(false, LinePosX0, 6, 12, 18, 68);
		}


		/// <summary>
		/// Sets animation options, lists, the playback timer and stop-label widths, then lays out
		/// 22 main fields and 10 position fields, and finally draws the slider marker image.
		/// </summary>
		private void InstallAnimation()
		{
			MyUseAnimationAspectRatio = true;
			MyUseAnimationCenter = true;
			MyUseAnimationItemPos = true;

			MyAnimationFrameStep = 10;
			MyAnimationItemFrames = 1;

			MyAnimationSelectList = new List<TDAnimationImageGroup>();
			MyAnimationMoveList = new List<Point>();

			// A Windows Forms timer raises Tick on the UI thread, so AnimationTimer_Tick can touch
			// the control directly.
			MyAnimationTimer = new System.Windows.Forms.Timer();
			MyAnimationTimer.Tick += new EventHandler(AnimationTimer_Tick);

			MyAnimationStopImageText = MyLanguage[162];
			// Label widths are measured once here with MyFont, so the labels do not need to be
			// measured again while the control is drawn.
			MyAnimationStopImageWidth = GetTextWidth(MyFont, MyAnimationStopImageText);
			MyAnimationStopSoundText = MyLanguage[163];
			MyAnimationStopSoundWidth = GetTextWidth(MyFont, MyAnimationStopSoundText);

			MyAnimationFieldArray = new TDField[22];
			SetAnimationClipboardField(MyFieldPadding.Left, MyFieldPadding.Top, 0, 2, 19, MyClipboardButtonSize);

			int LinePosY0 = MyClipboardButtonSize.Height + MyFieldPadding.Vertical, LinePosY1;
			LinePosY1 = SetAnimationToolField(true, LinePosY0, 1, 16, 40, 103);
			LinePosY0 = SetAnimationToolField(true, LinePosY1, 2, 17, 22, 104);
			LinePosY1 = SetAnimationToolField(true, LinePosY0, 3, 18, 42, 105);
			LinePosY1 = SetAnimationToolField(true, LinePosY1, 4, 19, 41, 106);

			// These loops run after the tool field calls, so the values they set are the ones
			// kept. Fields 1 to 10 get the left padding as X and fields 11 to 21 get the top
			// padding as Y, all at button size.
			for (int i = 1; i < 11; i++)
			{
				MyAnimationFieldArray[i].PosX = MyFieldPadding.Left;
				MyAnimationFieldArray[i].Size = MyButtonSize;
			}
			for (int i = 11; i < 22; i++)
			{
				MyAnimationFieldArray[i].PosY = MyFieldPadding.Top;
				MyAnimationFieldArray[i].Size = MyButtonSize;
			}


			MyAnimationPositionFieldArray = new TDField[10];

			int FieldDistance = MyFieldPadding.Horizontal;
			int LinePosX0 = MyButtonSize.Width + MyFieldPadding.Horizontal, LinePosX1;
			// Each interval box is wide enough for a six-digit number plus text padding.
			int IntervalTextWidth = GetTextWidth(MyFont, "999999") + MyInfoTextPadding.Horizontal;
			int IntervalBoxHeight = MyFont.Height + MyInfoTextPadding.Vertical;
			int ButtonDistance2 = TDGlobalSetting.ZoomInt32(5);

			MyAnimationBarHeight = MyButtonSize.Height;
			MyAnimationBarBorder = TDGlobalSetting.ZoomInt32(5);
			MyAnimationSliderHeight = TDGlobalSetting.ZoomInt32(10);
			MyAnimationTextHeight = IntervalBoxHeight;
			// Total height of the bottom position area: the bar, the text row above it and a
			// zoomed 5-pixel gap. ResizeAnimation subtracts this from the control height.
			MyAnimationPositionHeight = MyAnimationBarHeight + MyAnimationTextHeight + ButtonDistance2;

			// Fields 5 and 6 are small markers of 2 by 3 gap units, which is 10 by 15 at zoom 1.
			// Fields 7 and 8 start with width 0, and ResizeAnimation sets their width to the bar
			// width.
			SetAnimationPositionField(0, ButtonDistance2 * 2, ButtonDistance2 * 3, 5, 34, 120);
			SetAnimationPositionField(0, ButtonDistance2 * 2, ButtonDistance2 * 3, 6, 35, 121);
			SetAnimationPositionField(LinePosX0, 0, MyAnimationBarHeight - ButtonDistance2 * 3, 7, 36, -1);
			SetAnimationPositionField(LinePosX0, 0, MyAnimationBarHeight, 8, 37, -1);
			SetAnimationPositionField(0, MyButtonSize.Width, MyButtonSize.Height, 9, 38, 122);
			// Fields 0 to 4 form one chained row of equal text boxes. A full field distance or a
			// 5-pixel gap is added before each box after the first.
			LinePosX0 = SetAnimationPositionField(LinePosX0, IntervalTextWidth, IntervalBoxHeight, 0, 29, 116);
			LinePosX0 = SetAnimationPositionField(LinePosX0 + FieldDistance, IntervalTextWidth, IntervalBoxHeight, 1, 30, 117);
			LinePosX0 = SetAnimationPositionField(LinePosX0 + ButtonDistance2, IntervalTextWidth, IntervalBoxHeight, 2, 31, 118);
			LinePosX0 = SetAnimationPositionField(LinePosX0 + FieldDistance, IntervalTextWidth, IntervalBoxHeight, 3, 32, -1);
			LinePosX0 = SetAnimationPositionField(LinePosX0 + ButtonDistance2, IntervalTextWidth, IntervalBoxHeight, 4, 33, -1);


			// The bar's inner height, without the top and bottom border.
			int BarWidth = MyAnimationBarHeight - MyBorderSize * 2;

			// The slider image is two bar-border widths wide and one inner bar tall.
			// MyAnimationSurface draws into it here, and ResizeAnimation later points that surface
			// at the position image.
			MyAnimationSliderImage = new TDDrawImage(MyAnimationBarBorder * 2, BarWidth, true);
			MyAnimationSurface = new TDDrawSurface(MyAnimationSliderImage);

			// Fills the middle line of the slider, starting at X = MyAnimationBarBorder, over the
			// full inner height.
			MyAnimationSurface.FillRectangle(MyAnimationBarBorder, 0, MyBorderSize, BarWidth, 0xFF6080FF);

			int SliderArrowSize = TDGlobalSetting.ZoomInt32(2);
			int BorderLocationLeft = MyAnimationBarBorder + MyBorderSize - 1;
			int BorderLocationRight = MyAnimationBarBorder;
			int BorderEnd = MyAnimationSliderHeight - MyBorderSize;

			// Each step draws one line on each side, one pixel further out and two pixels shorter.
			// For example, with slider height 10, border size 1 and arrow size 2, BorderEnd is 9,
			// so the line lengths are 7 and then 5.
			for (int i = 1; i <= SliderArrowSize; i++)
			{
				MyAnimationSurface.DrawLineY(BorderLocationRight - i, 0, BorderEnd - i * 2, 0xFF6080FF);
				MyAnimationSurface.DrawLineY(BorderLocationLeft + i, 0, BorderEnd - i * 2, 0xFF6080FF);
			}
		}
	}
}
