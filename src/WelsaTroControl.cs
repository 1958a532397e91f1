/*
 * Declares the numbering scheme and the instance state of a TDDrawControl-derived editor that has
 * six displays: project, setting, paint, image, text and animation. Each display has two constant
 * series. The Index series starts at 3, above the shared MainIndex values 0 to 2. The Field series
 * numbers slots from 0, and its Begin and End pairs mark half-open ranges of tools and buttons.
 * For each display an Index value is its Field value plus a fixed offset, and the offset changes
 * from one block to the next. The public constants are the values callers can see; the fields hold
 * settings, layout measures and working images that are shared across the class, and each keeps
 * its language default (0, false or null) until something assigns it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TDDraw;
using TDDrawUser;
using TDMedia;
using TDMediaPlayer;

namespace WelsaTro {
	/// <summary>WelsaTro.WelsaTroControlのコントロールです。</summary>
	public partial class WelsaTroControl : TDDrawControl {

		//----------------------
		//定数(保存しない)
		//----------------------

		//記号の番号
		private const int Symbol_Color = 0;
		/// <summary>
		/// The symbol numbers run from 0 to 69 with no gaps or repeats, giving 70 distinct values,
		/// and a new symbol appended after Symbol_FrameEnd would take 70. They are not grouped by
		/// role: Symbol_FrameBegin is 65 and Symbol_FrameEnd is 69, with AnimationSetting, StepNeg
		/// and StepPos numbered between them.
		/// </summary>
		private const int Symbol_Fill = 1;
		private const int Symbol_FillRect = 2;
		private const int Symbol_FillRoundRect = 3;
		private const int Symbol_FillEllipse = 4;
		private const int Symbol_Rect = 5;
		private const int Symbol_RoundRect = 6;
		private const int Symbol_Ellipse = 7;
		private const int Symbol_Line = 8;
		private const int Symbol_Pixel = 9;
		private const int Symbol_Copy = 10;
		private const int Symbol_SelectColor = 11;
		private const int Symbol_SelectButton = 12;
		private const int Symbol_Alpha = 13;
		private const int Symbol_Over = 14;
		private const int Symbol_MultiColor = 15;
		private const int Symbol_Preview = 16;
		private const int Symbol_Insert = 17;
		private const int Symbol_Remove = 18;
		private const int Symbol_LineEllipse = 19;
		private const int Symbol_MultiColorRotation = 20;
		private const int Symbol_ImagePosition = 21;
		private const int Symbol_ImageClip = 22;
		private const int Symbol_ImageRotation = 23;
		private const int Symbol_ImageShowSmall = 24;
		private const int Symbol_ImageAspectRatio = 25;
		private const int Symbol_Cut = 26;
		private const int Symbol_New = 27;
		private const int Symbol_Open = 28;
		private const int Symbol_Save = 29;
		private const int Symbol_Play = 30;
		private const int Symbol_ProjectPreview = 31;
		private const int Symbol_FilePreview = 32;
		private const int Symbol_NewAnimation = 33;
		private const int Symbol_NewImage = 34;
		private const int Symbol_ImageGroup = 35;
		private const int Symbol_Pause = 36;
		private const int Symbol_Stop = 37;
		private const int Symbol_StepLast = 38;
		private const int Symbol_StepNext = 39;
		private const int Symbol_AnimationPlay = 40;
		private const int Symbol_AnimationSound = 41;
		private const int Symbol_AnimationImage = 42;
		private const int Symbol_AnimationChanged = 43;
		private const int Symbol_AnimationZoom = 44;
		private const int Symbol_AnimationTime = 45;
		private const int Symbol_AnimationSelect = 46;
		private const int Symbol_AnimationLevel = 47;
		private const int Symbol_AnimationPosition = 48;
		private const int Symbol_AnimationSize = 49;
		private const int Symbol_AnimationItem = 50;
		private const int Symbol_Foreground = 51;
		private const int Symbol_ForegroundStep = 52;
		private const int Symbol_BackgroundStep = 53;
		private const int Symbol_Background = 54;
		private const int Symbol_FrameSingle = 55;
		private const int Symbol_FrameStep = 56;
		private const int Symbol_FrameRange = 57;
		private const int Symbol_Hide = 58;
		private const int Symbol_Visible = 59;
		private const int Symbol_FileInfo = 60;
		private const int Symbol_AnimationCenter = 61;
		private const int Symbol_AnimationFast = 62;
		private const int Symbol_AnimationQuality = 63;
		private const int Symbol_AnimationHighQuality = 64;
		private const int Symbol_FrameBegin = 65;
		private const int Symbol_AnimationSetting = 66;
		private const int Symbol_StepNeg = 67;
		private const int Symbol_StepPos = 68;
		private const int Symbol_FrameEnd = 69;

		//メイン
		private const int MainIndex_Nothing = 0;
		/// <summary>
		/// The values 0 to 2 sit below every display's Index series, since each series starts at 3,
		/// so none of them can collide with a display index. In the project block every index is
		/// its project field plus 2: ButtonRemove, field 10, is index 12, and the clipboard field 0
		/// lines up with MainIndex_Clipboard 2 under the same offset.
		/// </summary>
		private const int MainIndex_Image = 1;
		private const int MainIndex_Clipboard = 2;
		private const int ProjectIndex_ToolProjectPreview = 3;
		private const int ProjectIndex_ToolFilePreview = 4;
		private const int ProjectIndex_ButtonInfo = 5;
		private const int ProjectIndex_ButtonNewProject = 6;
		private const int ProjectIndex_ButtonNewImage = 7;
		private const int ProjectIndex_ButtonNewAnimation = 8;
		private const int ProjectIndex_ButtonOpen = 9;
		private const int ProjectIndex_ButtonSave = 10;
		private const int ProjectIndex_ButtonPlay = 11;
		private const int ProjectIndex_ButtonRemove = 12;

		//プロジェクト項目の番号
		private const int ProjectField_Clipboard = 0;
		/// <summary>
		/// Slot 0 is the clipboard, slots 1 and 2 hold the two preview tools, and slots 3 to 10
		/// hold the eight buttons.
		/// </summary>
		private const int ProjectField_ToolProjectPreview = 1;
		private const int ProjectField_ToolFilePreview = 2;
		private const int ProjectField_ButtonInfo = 3;
		private const int ProjectField_ButtonNewProject = 4;
		private const int ProjectField_ButtonNewImage = 5;
		private const int ProjectField_ButtonNewAnimation = 6;
		private const int ProjectField_ButtonOpen = 7;
		private const int ProjectField_ButtonSave = 8;
		private const int ProjectField_ButtonPlay = 9;
		private const int ProjectField_ButtonRemove = 10;
		/// <summary>
		/// Begin is inclusive and End is exclusive: tools cover 1 to 2 (ToolEnd 3) and buttons
		/// cover 3 to 10 (ButtonEnd 11). ToolEnd equals ButtonBegin, and ButtonEnd equals Count, so
		/// an array of Count entries has exactly one slot for each field. Adding a button means
		/// raising ButtonEnd and Count together and adding its ProjectIndex value.
		/// </summary>
		private const int ProjectField_ToolBegin = 1;
		private const int ProjectField_ToolEnd = 3;
		private const int ProjectField_ButtonBegin = 3;
		private const int ProjectField_ButtonEnd = 11;
		private const int ProjectField_Count = 11;

		//プロジェクト保存形式
		private const int ProjectSaveFormat_Bmp = 0;
		/// <summary>
		/// The formats run from 0 to 6, and Count, at 7, is one past the last value, so a loop from
		/// 0 to Count minus 1 visits every format. Tdp sits between Tiff and Icon, so the order is
		/// neither alphabetical nor grouped by kind.
		/// </summary>
		private const int ProjectSaveFormat_Gif = 1;
		private const int ProjectSaveFormat_Jpeg = 2;
		private const int ProjectSaveFormat_Png = 3;
		private const int ProjectSaveFormat_Tiff = 4;
		private const int ProjectSaveFormat_Tdp = 5;
		private const int ProjectSaveFormat_Icon = 6;
		private const int ProjectSaveFormat_Count = 7;

		//詳細項目の番号
		private const int SettingIndex_PosX = 3;
		/// <summary>
		/// Indices 3 to 15 follow the rectangle series in SettingField_PosX to
		/// SettingField_RightBottom order, so each is its rectangle field plus 3 (RightBottom 12
		/// gives 15). The tool and button entries are their field plus 15: ToolSelect 1 gives 16,
		/// and ButtonRemove 4 gives 19.
		/// </summary>
		private const int SettingIndex_PosY = 4;
		private const int SettingIndex_Width = 5;
		private const int SettingIndex_Height = 6;
		private const int SettingIndex_Move = 7;
		private const int SettingIndex_Left = 8;
		private const int SettingIndex_Top = 9;
		private const int SettingIndex_Right = 10;
		private const int SettingIndex_Bottom = 11;
		private const int SettingIndex_LeftTop = 12;
		private const int SettingIndex_LeftBottom = 13;
		private const int SettingIndex_RightTop = 14;
		private const int SettingIndex_RightBottom = 15;
		private const int SettingIndex_ToolSelect = 16;
		private const int SettingIndex_ButtonApply = 17;
		private const int SettingIndex_ButtonCopy = 18;
		private const int SettingIndex_ButtonRemove = 19;

		//詳細項目の番号
		private const int SettingField_Clipboard = 0;
		/// <summary>
		/// Field 0 is the clipboard, field 1 is the only tool (ToolEnd is 2), and fields 2 to 4 are
		/// buttons, with Count 5. These values overlap the rectangle series below, where PosY is
		/// also 1, so a setting field number only identifies an entry together with the series it
		/// belongs to.
		/// </summary>
		private const int SettingField_ToolSelect = 1;
		private const int SettingField_ButtonApply = 2;
		private const int SettingField_ButtonCopy = 3;
		private const int SettingField_ButtonRemove = 4;
		private const int SettingField_ToolBegin = 1;
		private const int SettingField_ToolEnd = 2;
		private const int SettingField_ButtonBegin = 2;
		private const int SettingField_ButtonEnd = 5;
		private const int SettingField_Count = 5;

		//詳細矩形項目の番号
		private const int SettingField_PosX = 0;
		/// <summary>
		/// The 13 rectangle entries, numbered 0 to 12, have no Rotation. Move is 4 here, one lower
		/// than in the paint and image rectangle series.
		/// </summary>
		private const int SettingField_PosY = 1;
		private const int SettingField_Width = 2;
		private const int SettingField_Height = 3;
		private const int SettingField_Move = 4;
		private const int SettingField_Left = 5;
		private const int SettingField_Top = 6;
		private const int SettingField_Right = 7;
		private const int SettingField_Bottom = 8;
		private const int SettingField_LeftTop = 9;
		private const int SettingField_LeftBottom = 10;
		private const int SettingField_RightTop = 11;
		private const int SettingField_RightBottom = 12;
		private const int SettingField_RectCount = 13;

		//描画項目の番号
		private const int PaintIndex_Color = 3;
		/// <summary>
		/// Index 3 is the color and indices 4 to 17 are the 14 rectangle entries, each its
		/// PaintField rectangle value plus 4. Index 18 is Stop, and indices 19 to 37 are the tools
		/// and buttons at PaintField plus 19: ToolPixel 9 gives 28, and ButtonRemove 18 gives 37.
		/// </summary>
		private const int PaintIndex_PosX = 4;
		private const int PaintIndex_PosY = 5;
		private const int PaintIndex_Width = 6;
		private const int PaintIndex_Height = 7;
		private const int PaintIndex_Rotation = 8;
		private const int PaintIndex_Move = 9;
		private const int PaintIndex_Left = 10;
		private const int PaintIndex_Top = 11;
		private const int PaintIndex_Right = 12;
		private const int PaintIndex_Bottom = 13;
		private const int PaintIndex_LeftTop = 14;
		private const int PaintIndex_LeftBottom = 15;
		private const int PaintIndex_RightTop = 16;
		private const int PaintIndex_RightBottom = 17;
		private const int PaintIndex_Stop = 18;
		private const int PaintIndex_ToolColor = 19;
		private const int PaintIndex_ToolFill = 20;
		private const int PaintIndex_ToolFillRect = 21;
		private const int PaintIndex_ToolFillRoundRect = 22;
		private const int PaintIndex_ToolFillEllipse = 23;
		private const int PaintIndex_ToolRect = 24;
		private const int PaintIndex_ToolRoundRect = 25;
		private const int PaintIndex_ToolEllipse = 26;
		private const int PaintIndex_ToolLine = 27;
		private const int PaintIndex_ToolPixel = 28;
		private const int PaintIndex_ButtonAlpha = 29;
		private const int PaintIndex_ButtonOver = 30;
		private const int PaintIndex_ButtonMultiColor = 31;
		private const int PaintIndex_ButtonMultiColorRotation = 32;
		private const int PaintIndex_ButtonPreview = 33;
		private const int PaintIndex_ButtonEllipse = 34;
		private const int PaintIndex_ButtonInsert = 35;
		private const int PaintIndex_ButtonCopy = 36;
		private const int PaintIndex_ButtonRemove = 37;

		//描画項目の番号
		private const int PaintField_ToolColor = 0;
		/// <summary>
		/// Unlike the other displays, paint tools start at slot 0 and the clipboard comes last, at
		/// 19. The tools cover 0 to 9 (ToolEnd 10), the buttons cover 10 to 18 (ButtonEnd 19), and
		/// Count is 20. PaintField_ToolColor shares the value 0 with PaintField_PosX in the
		/// rectangle series.
		/// </summary>
		private const int PaintField_ToolFill = 1;
		private const int PaintField_ToolFillRect = 2;
		private const int PaintField_ToolFillRoundRect = 3;
		private const int PaintField_ToolFillEllipse = 4;
		private const int PaintField_ToolRect = 5;
		private const int PaintField_ToolRoundRect = 6;
		private const int PaintField_ToolEllipse = 7;
		private const int PaintField_ToolLine = 8;
		private const int PaintField_ToolPixel = 9;
		private const int PaintField_ButtonAlpha = 10;
		private const int PaintField_ButtonOver = 11;
		private const int PaintField_ButtonMultiColor = 12;
		private const int PaintField_ButtonMultiColorRotation = 13;
		private const int PaintField_ButtonPreview = 14;
		private const int PaintField_ButtonEllipse = 15;
		private const int PaintField_ButtonInsert = 16;
		private const int PaintField_ButtonCopy = 17;
		private const int PaintField_ButtonRemove = 18;
		private const int PaintField_Clipboard = 19;
		private const int PaintField_ToolBegin = 0;
		private const int PaintField_ToolEnd = 10;
		private const int PaintField_ButtonBegin = 10;
		private const int PaintField_ButtonEnd = 19;
		private const int PaintField_Count = 20;

		//描画矩形項目の番号
		private const int PaintField_PosX = 0;
		/// <summary>
		/// The paint rectangle series has 14 entries, numbered 0 to 13. It includes Rotation at 4,
		/// which moves Move to 5 and every edge and corner one place later than in the setting and
		/// animation rectangle series.
		/// </summary>
		private const int PaintField_PosY = 1;
		private const int PaintField_Width = 2;
		private const int PaintField_Height = 3;
		private const int PaintField_Rotation = 4;
		private const int PaintField_Move = 5;
		private const int PaintField_Left = 6;
		private const int PaintField_Top = 7;
		private const int PaintField_Right = 8;
		private const int PaintField_Bottom = 9;
		private const int PaintField_LeftTop = 10;
		private const int PaintField_LeftBottom = 11;
		private const int PaintField_RightTop = 12;
		private const int PaintField_RightBottom = 13;
		private const int PaintField_RectCount = 14;

		//画像項目の番号
		private const int ImageIndex_ImageList = 3;
		/// <summary>
		/// Index 3 is the image list and indices 4 to 17 are the rectangle entries at ImageField
		/// rectangle value plus 4. A non-rectangle field n of 1 or more becomes index n plus 17, so
		/// ToolClip 1 gives 18 and ButtonGroup 10 gives 27.
		/// </summary>
		private const int ImageIndex_PosX = 4;
		private const int ImageIndex_PosY = 5;
		private const int ImageIndex_Width = 6;
		private const int ImageIndex_Height = 7;
		private const int ImageIndex_Rotation = 8;
		private const int ImageIndex_Move = 9;
		private const int ImageIndex_Left = 10;
		private const int ImageIndex_Top = 11;
		private const int ImageIndex_Right = 12;
		private const int ImageIndex_Bottom = 13;
		private const int ImageIndex_LeftTop = 14;
		private const int ImageIndex_LeftBottom = 15;
		private const int ImageIndex_RightTop = 16;
		private const int ImageIndex_RightBottom = 17;
		private const int ImageIndex_ToolClip = 18;
		private const int ImageIndex_ToolPosition = 19;
		private const int ImageIndex_ToolRotation = 20;
		private const int ImageIndex_ButtonOver = 21;
		private const int ImageIndex_ButtonSize = 22;
		private const int ImageIndex_ButtonAspectRatio = 23;
		private const int ImageIndex_ButtonApply = 24;
		private const int ImageIndex_ButtonCopy = 25;
		private const int ImageIndex_ButtonRemove = 26;
		private const int ImageIndex_ButtonGroup = 27;

		//画像項目の番号
		private const int ImageField_Clipboard = 0;
		/// <summary>
		/// The tools cover 1 to 3, the buttons cover 4 to 10, and Count is 11. The three tool
		/// fields equal the public ImageToolIndex_Clip, ImageToolIndex_Position and
		/// ImageToolIndex_Rotation values, 1 to 3.
		/// </summary>
		private const int ImageField_ToolClip = 1;
		private const int ImageField_ToolPosition = 2;
		private const int ImageField_ToolRotation = 3;
		private const int ImageField_ButtonOver = 4;
		private const int ImageField_ButtonSize = 5;
		private const int ImageField_ButtonAspectRatio = 6;
		private const int ImageField_ButtonApply = 7;
		private const int ImageField_ButtonCopy = 8;
		private const int ImageField_ButtonRemove = 9;
		private const int ImageField_ButtonGroup = 10;
		private const int ImageField_ToolBegin = 1;
		private const int ImageField_ToolEnd = 4;
		private const int ImageField_ButtonBegin = 4;
		private const int ImageField_ButtonEnd = 11;
		private const int ImageField_Count = 11;

		//画像矩形項目の番号
		private const int ImageField_PosX = 0;
		/// <summary>
		/// This series has the same 14-entry layout as the paint rectangle series, Rotation
		/// included. Width is 2 and Height is 3 in both.
		/// </summary>
		private const int ImageField_PosY = 1;
		private const int ImageField_Width = 2;
		private const int ImageField_Height = 3;
		private const int ImageField_Rotation = 4;
		private const int ImageField_Move = 5;
		private const int ImageField_Left = 6;
		private const int ImageField_Top = 7;
		private const int ImageField_Right = 8;
		private const int ImageField_Bottom = 9;
		private const int ImageField_LeftTop = 10;
		private const int ImageField_LeftBottom = 11;
		private const int ImageField_RightTop = 12;
		private const int ImageField_RightBottom = 13;
		private const int ImageField_RectCount = 14;

		//文字列項目の番号
		private const int TextIndex_PosX = 3;
		/// <summary>
		/// Indices 3 to 6 are the four rectangle entries, and each other field n becomes index n
		/// plus 6: ToolPosition 1 gives 7, and ButtonRemove 6 gives 12.
		/// </summary>
		private const int TextIndex_PosY = 4;
		private const int TextIndex_Rotation = 5;
		private const int TextIndex_Move = 6;
		private const int TextIndex_ToolPosition = 7;
		private const int TextIndex_ToolRotation = 8;
		private const int TextIndex_ButtonOver = 9;
		private const int TextIndex_ButtonInsert = 10;
		private const int TextIndex_ButtonCopy = 11;
		private const int TextIndex_ButtonRemove = 12;

		//文字列項目の番号
		private const int TextField_Clipboard = 0;
		/// <summary>
		/// The tools cover 1 and 2, equal to TextToolIndex_Position and TextToolIndex_Rotation. The
		/// buttons cover 3 to 6, and Count is 7.
		/// </summary>
		private const int TextField_ToolPosition = 1;
		private const int TextField_ToolRotation = 2;
		private const int TextField_ButtonOver = 3;
		private const int TextField_ButtonInsert = 4;
		private const int TextField_ButtonCopy = 5;
		private const int TextField_ButtonRemove = 6;
		private const int TextField_ToolBegin = 1;
		private const int TextField_ToolEnd = 3;
		private const int TextField_ButtonBegin = 3;
		private const int TextField_ButtonEnd = 7;
		private const int TextField_Count = 7;

		//文字列矩形項目の番号
		private const int TextField_PosX = 0;
		/// <summary>
		/// Text has only a position, a rotation and a move entry, with no width, height, edge or
		/// corner entries, so Count is 4.
		/// </summary>
		private const int TextField_PosY = 1;
		private const int TextField_Rotation = 2;
		private const int TextField_Move = 3;
		private const int TextField_RectCount = 4;

		//アニメーション項目の番号
		private const int AnimationIndex_PosX = 3;
		/// <summary>
		/// Indices 3 to 15 are the rectangle entries at field plus 3, and the four main tools are
		/// at field plus 15 (ToolPlay 1 gives 16). Each later group uses its own offset: play
		/// buttons 11 to 15 map to 20 to 24 (plus 9), select buttons 11 to 14 map to 25 to 28 (plus
		/// 14), position fields 0 to 9 map to 29 to 38 (plus 29), and image sub-tools 5 to 10 map
		/// to 39 to 44 (plus 34). Image buttons take 45 to 75, and the sound buttons 16 and 17 map
		/// to 76 and 77 (plus 60). Every index is distinct, even though the field slots repeat.
		/// </summary>
		private const int AnimationIndex_PosY = 4;
		private const int AnimationIndex_Width = 5;
		private const int AnimationIndex_Height = 6;
		private const int AnimationIndex_Move = 7;
		private const int AnimationIndex_Left = 8;
		private const int AnimationIndex_Top = 9;
		private const int AnimationIndex_Right = 10;
		private const int AnimationIndex_Bottom = 11;
		private const int AnimationIndex_LeftTop = 12;
		private const int AnimationIndex_LeftBottom = 13;
		private const int AnimationIndex_RightTop = 14;
		private const int AnimationIndex_RightBottom = 15;
		private const int AnimationIndex_ToolPlay = 16;
		private const int AnimationIndex_ToolSelect = 17;
		private const int AnimationIndex_ToolImage = 18;
		private const int AnimationIndex_ToolSound = 19;
		private const int AnimationIndex_PlayButtonTime = 20;
		private const int AnimationIndex_PlayButtonPlay = 21;
		private const int AnimationIndex_PlayButtonStop = 22;
		private const int AnimationIndex_PlayButtonLast = 23;
		private const int AnimationIndex_PlayButtonNext = 24;
		private const int AnimationIndex_SelectButtonChanged = 25;
		private const int AnimationIndex_SelectButtonInsert = 26;
		private const int AnimationIndex_SelectButtonCopy = 27;
		private const int AnimationIndex_SelectButtonRemove = 28;
		private const int AnimationIndex_PositionValueIndex = 29;
		private const int AnimationIndex_PositionValueBegin = 30;
		private const int AnimationIndex_PositionValueCount = 31;
		private const int AnimationIndex_PositionValueA = 32;
		private const int AnimationIndex_PositionValueB = 33;
		private const int AnimationIndex_PositionBegin = 34;
		private const int AnimationIndex_PositionEnd = 35;
		private const int AnimationIndex_PositionSlider = 36;
		private const int AnimationIndex_PositionBar = 37;
		private const int AnimationIndex_PositionZoom = 38;
		private const int AnimationIndex_ImageToolSelect = 39;
		private const int AnimationIndex_ImageToolLevel = 40;
		private const int AnimationIndex_ImageToolMove = 41;
		private const int AnimationIndex_ImageToolPosition = 42;
		private const int AnimationIndex_ImageToolSize = 43;
		private const int AnimationIndex_ImageToolItem = 44;
		private const int AnimationIndex_ImageButtonLevelForeground = 45;
		private const int AnimationIndex_ImageButtonLevelForegroundStep = 46;
		private const int AnimationIndex_ImageButtonLevelBackgroundStep = 47;
		private const int AnimationIndex_ImageButtonLevelBackground = 48;
		private const int AnimationIndex_ImageButtonMoveSingle = 49;
		private const int AnimationIndex_ImageButtonMoveRange = 50;
		private const int AnimationIndex_ImageButtonMoveHide = 51;
		private const int AnimationIndex_ImageButtonMoveVisible = 52;
		private const int AnimationIndex_ImageButtonPositionSingle = 53;
		private const int AnimationIndex_ImageButtonPositionRange = 54;
		private const int AnimationIndex_ImageButtonPositionStep = 55;
		private const int AnimationIndex_ImageButtonPositionBegin = 56;
		private const int AnimationIndex_ImageButtonPositionEnd = 57;
		private const int AnimationIndex_ImageButtonSizeAspectRatio = 58;
		private const int AnimationIndex_ImageButtonSizeCenter = 59;
		private const int AnimationIndex_ImageButtonSizeFast = 60;
		private const int AnimationIndex_ImageButtonSizeQuality = 61;
		private const int AnimationIndex_ImageButtonSizeHighQuality = 62;
		private const int AnimationIndex_ImageButtonSizeSingle = 63;
		private const int AnimationIndex_ImageButtonSizeRange = 64;
		private const int AnimationIndex_ImageButtonSizeBegin = 65;
		private const int AnimationIndex_ImageButtonSizeEnd = 66;
		private const int AnimationIndex_ImageButtonItemSetting = 67;
		private const int AnimationIndex_ImageButtonItemSingle = 68;
		private const int AnimationIndex_ImageButtonItemRange = 69;
		private const int AnimationIndex_ImageButtonItemBegin = 70;
		private const int AnimationIndex_ImageButtonItemEnd = 71;
		private const int AnimationIndex_ImageButtonItemApply = 72;
		private const int AnimationIndex_ImageButtonItemNeg = 73;
		private const int AnimationIndex_ImageButtonItemPos = 74;
		private const int AnimationIndex_ImageButtonSelectCopy = 75;
		private const int AnimationIndex_SoundButtonApply = 76;
		private const int AnimationIndex_SoundButtonRemove = 77;

		//アニメーション項目の番号
		private const int AnimationField_Clipboard = 0;
		/// <summary>
		/// Each main tool field is its public AnimationToolIndex value plus 1: Play, 0, gives 1,
		/// and Sound, 3, gives 4. Slot 0 stays the clipboard.
		/// </summary>
		private const int AnimationField_ToolPlay = 1;
		private const int AnimationField_ToolSelect = 2;
		private const int AnimationField_ToolImage = 3;
		private const int AnimationField_ToolSound = 4;
		private const int AnimationField_ToolBegin = 1;
		/// <summary>
		/// ToolBetween splits the tool range: slots 1 to 4 are the main tools, and slots 5 to 10
		/// (ToolEnd 11) are the image sub-tools. An image sub-tool slot is its
		/// AnimationToolIndex_Image value plus 5, so ImageItem, 5, gives 10.
		/// </summary>
		private const int AnimationField_ToolBetween = 5;
		private const int AnimationField_ToolEnd = 11;
		/// <summary>
		/// Button slots 11 to 21 are shared between tools: play uses 11 to 15, select uses 11 to
		/// 14, and sound uses 16 and 17. An array of AnimationField_Count entries has one element
		/// per slot, so a shared slot can hold only one tool's button at a time.
		/// </summary>
		private const int AnimationFieldPlay_ButtonTime = 11;
		private const int AnimationFieldPlay_ButtonPlay = 12;
		private const int AnimationFieldPlay_ButtonStop = 13;
		private const int AnimationFieldPlay_ButtonLast = 14;
		private const int AnimationFieldPlay_ButtonNext = 15;
		private const int AnimationFieldSelect_ButtonChanged = 11;
		private const int AnimationFieldSelect_ButtonInsert = 12;
		private const int AnimationFieldSelect_ButtonCopy = 13;
		private const int AnimationFieldSelect_ButtonRemove = 14;
		private const int AnimationFieldImage_ToolSelect = 5;
		private const int AnimationFieldImage_ToolLevel = 6;
		private const int AnimationFieldImage_ToolMove = 7;
		private const int AnimationFieldImage_ToolPosition = 8;
		private const int AnimationFieldImage_ToolSize = 9;
		private const int AnimationFieldImage_ToolItem = 10;
		/// <summary>
		/// Every image sub-tool shares Last at 11 and Next at 12, and its own buttons start at 13.
		/// SelectCopy uses 13, Level uses 13 to 16, Move uses 13 to 16, Position uses 13 to 17,
		/// Size uses 13 to 21, and Item uses 13 to 20.
		/// </summary>
		private const int AnimationFieldImage_ButtonLast = 11;
		private const int AnimationFieldImage_ButtonNext = 12;
		private const int AnimationFieldImage_ButtonSelectCopy = 13;
		private const int AnimationFieldImage_ButtonLevelForeground = 13;
		private const int AnimationFieldImage_ButtonLevelForegroundStep = 14;
		private const int AnimationFieldImage_ButtonLevelBackgroundStep = 15;
		private const int AnimationFieldImage_ButtonLevelBackground = 16;
		/// <summary>
		/// Each move button is its public AnimationButtonIndex value plus 13, so Single 0 gives 13
		/// and Range 1 gives 14. The position buttons below follow the same rule, turning 0 to 4
		/// into 13 to 17.
		/// </summary>
		private const int AnimationFieldImage_ButtonMoveSingle = 13;
		private const int AnimationFieldImage_ButtonMoveRange = 14;
		private const int AnimationFieldImage_ButtonMoveHide = 15;
		private const int AnimationFieldImage_ButtonMoveVisible = 16;
		private const int AnimationFieldImage_ButtonPositionSingle = 13;
		private const int AnimationFieldImage_ButtonPositionRange = 14;
		private const int AnimationFieldImage_ButtonPositionStep = 15;
		private const int AnimationFieldImage_ButtonPositionBegin = 16;
		private const int AnimationFieldImage_ButtonPositionEnd = 17;
		private const int AnimationFieldImage_ButtonSizeAspectRatio = 13;
		private const int AnimationFieldImage_ButtonSizeCenter = 14;
		private const int AnimationFieldImage_ButtonSizeFast = 15;
		private const int AnimationFieldImage_ButtonSizeQuality = 16;
		private const int AnimationFieldImage_ButtonSizeHighQuality = 17;
		/// <summary>
		/// The size buttons are their AnimationButtonIndex_ImageSize value plus 18 (Single 0 gives
		/// 18, and End 3 gives 21). The quality buttons above are their AnimationSizeIndex value
		/// plus 15 (Fast 0 gives 15, and HighQuality 2 gives 17), with AspectRatio and Center at 13
		/// and 14.
		/// </summary>
		private const int AnimationFieldImage_ButtonSizeSingle = 18;
		private const int AnimationFieldImage_ButtonSizeRange = 19;
		private const int AnimationFieldImage_ButtonSizeBegin = 20;
		private const int AnimationFieldImage_ButtonSizeEnd = 21;
		private const int AnimationFieldImage_ButtonItemSetting = 13;
		/// <summary>
		/// The item buttons are their AnimationButtonIndex_ImageItem value plus 14 (Single 0 gives
		/// 14, and End 3 gives 17). Setting comes before them at 13, and Apply, Neg and Pos follow
		/// at 18 to 20.
		/// </summary>
		private const int AnimationFieldImage_ButtonItemSingle = 14;
		private const int AnimationFieldImage_ButtonItemRange = 15;
		private const int AnimationFieldImage_ButtonItemBegin = 16;
		private const int AnimationFieldImage_ButtonItemEnd = 17;
		private const int AnimationFieldImage_ButtonItemApply = 18;
		private const int AnimationFieldImage_ButtonItemNeg = 19;
		private const int AnimationFieldImage_ButtonItemPos = 20;
		/// <summary>
		/// The two sound buttons take slots 16 and 17 rather than starting at 11 as the play and
		/// select buttons do.
		/// </summary>
		private const int AnimationFieldSound_ButtonApply = 16;
		private const int AnimationFieldSound_ButtonRemove = 17;
		/// <summary>
		/// ButtonEnd and Count are both 22, one past slot 21, which is ButtonSizeEnd and the
		/// highest value in any animation button series.
		/// </summary>
		private const int AnimationField_ButtonBegin = 11;
		private const int AnimationField_ButtonEnd = 22;
		private const int AnimationField_Count = 22;

		//アニメーション矩形項目の番号
		private const int AnimationField_PosX = 0;
		/// <summary>
		/// This series has the same 13-entry layout as the setting rectangle series, with no
		/// Rotation, and each index is its field plus 3.
		/// </summary>
		private const int AnimationField_PosY = 1;
		private const int AnimationField_Width = 2;
		private const int AnimationField_Height = 3;
		private const int AnimationField_Move = 4;
		private const int AnimationField_Left = 5;
		private const int AnimationField_Top = 6;
		private const int AnimationField_Right = 7;
		private const int AnimationField_Bottom = 8;
		private const int AnimationField_LeftTop = 9;
		private const int AnimationField_LeftBottom = 10;
		private const int AnimationField_RightTop = 11;
		private const int AnimationField_RightBottom = 12;
		private const int AnimationField_RectCount = 13;

		//アニメーション画像項目の番号
		private const int AnimationField_ImagePosX = 0;
		/// <summary>
		/// This two-entry series is numbered from 0, so its values overlap the PosX and PosY values
		/// of the rectangle series without being the same entries.
		/// </summary>
		private const int AnimationField_ImagePosY = 1;

		//アニメーション画像サイズ項目の番号
		private const int AnimationField_ImageWidth = 0;
		/// <summary>
		/// This pair also starts at 0, independent of the width and height values in the rectangle
		/// series, which are 2 and 3.
		/// </summary>
		private const int AnimationField_ImageHeight = 1;

		//アニメーションストップ項目の番号
		private const int AnimationField_ImageIndex = 0;

		//アニメーションバー項目の番号
		private const int AnimationField_PositionValueIndex = 0;
		/// <summary>
		/// The ten position entries are numbered 0 to 9, with Count 10, and each index is its field
		/// plus 29: PositionValueIndex 0 gives 29, and PositionZoom 9 gives 38.
		/// </summary>
		private const int AnimationField_PositionValueBegin = 1;
		private const int AnimationField_PositionValueCount = 2;
		private const int AnimationField_PositionValueA = 3;
		private const int AnimationField_PositionValueB = 4;
		private const int AnimationField_PositionBegin = 5;
		private const int AnimationField_PositionEnd = 6;
		private const int AnimationField_PositionSlider = 7;
		private const int AnimationField_PositionBar = 8;
		private const int AnimationField_PositionZoom = 9;
		private const int AnimationField_PositionCount = 10;

		//アニメーション値項目の番号
		private const int AnimationValue_PosX = 0;
		/// <summary>
		/// The value slots run from 0 to 13, which makes 14 entries. No Count constant is defined
		/// for them, so the highest slot is AnimationValue_ImageIndex at 13. These numbers are
		/// separate from the AnimationField series, even where the names match.
		/// </summary>
		private const int AnimationValue_PosY = 1;
		private const int AnimationValue_Width = 2;
		private const int AnimationValue_Height = 3;
		private const int AnimationValue_Index = 4;
		private const int AnimationValue_Begin = 5;
		private const int AnimationValue_Count = 6;
		private const int AnimationValue_ImageMoveX = 7;
		private const int AnimationValue_ImageMoveY = 8;
		private const int AnimationValue_ImagePositionX = 9;
		private const int AnimationValue_ImagePositionY = 10;
		private const int AnimationValue_ImageWidth = 11;
		private const int AnimationValue_ImageHeight = 12;
		private const int AnimationValue_ImageIndex = 13;
		//----------------------
		//定数(保存する)
		//----------------------

		//表示形式
		public const int Display_Project = 0;
		/// <summary>
		/// The six display values run from 0 to 5. An int field left unassigned reads 0, which
		/// equals Display_Project.
		/// </summary>
		public const int Display_Setting = 1;
		public const int Display_Paint = 2;
		public const int Display_Image = 3;
		public const int Display_Text = 4;
		public const int Display_Animation = 5;

		//描画の初期値
		public const int Clipboard_Nothing = 0;
		/// <summary>
		/// The clipboard kinds run from 0 to 6, with 0 meaning nothing. Plain image, text and PNG
		/// come before the three object kinds, 4 to 6.
		/// </summary>
		public const int Clipboard_Image = 1;
		public const int Clipboard_Text = 2;
		public const int Clipboard_ImagePNG = 3;
		public const int Clipboard_PaintObject = 4;
		public const int Clipboard_ImageObject = 5;
		public const int Clipboard_TextObject = 6;

		//描画画面の初期値
		public const int Project_Main = 0;
		/// <summary>
		/// The three project view values run from 0 to 2.
		/// </summary>
		public const int Project_Work = 1;
		public const int Project_File = 2;

		//画像画面の初期値
		public const int ImageToolIndex_Clip = 1;
		/// <summary>
		/// The image tool values start at 1 rather than 0, and each equals the matching ImageField
		/// tool slot, because slot 0 in that series is the clipboard.
		/// </summary>
		public const int ImageToolIndex_Position = 2;
		public const int ImageToolIndex_Rotation = 3;

		//文字列画面の初期値
		public const int TextToolIndex_Position = 1;
		/// <summary>
		/// The text tool values likewise start at 1 and equal TextField_ToolPosition and
		/// TextField_ToolRotation.
		/// </summary>
		public const int TextToolIndex_Rotation = 2;

		//アニメーション画面の初期値
		public const int AnimationToolIndex_Play = 0;
		/// <summary>
		/// The main animation tools are numbered 0 to 3. Each is one less than its AnimationField
		/// slot.
		/// </summary>
		public const int AnimationToolIndex_Select = 1;
		public const int AnimationToolIndex_Image = 2;
		public const int AnimationToolIndex_Sound = 3;
		/// <summary>
		/// The image sub-tool values restart at 0 and overlap the main tool values above. The two
		/// sets only differ by the base each is added to, 5 for sub-tools and 1 for main tools.
		/// </summary>
		public const int AnimationToolIndex_ImageSelect = 0;
		public const int AnimationToolIndex_ImageLevel = 1;
		public const int AnimationToolIndex_ImageMove = 2;
		public const int AnimationToolIndex_ImagePosition = 3;
		public const int AnimationToolIndex_ImageSize = 4;
		public const int AnimationToolIndex_ImageItem = 5;
		/// <summary>
		/// Each sub-tool's button values restart at 0, so the same number means a different button
		/// in each group until the group's own offset is added.
		/// </summary>
		public const int AnimationButtonIndex_ImageMoveSingle = 0;
		public const int AnimationButtonIndex_ImageMoveRange = 1;
		public const int AnimationButtonIndex_ImagePositionSingle = 0;
		public const int AnimationButtonIndex_ImagePositionRange = 1;
		public const int AnimationButtonIndex_ImagePositionStep = 2;
		public const int AnimationButtonIndex_ImagePositionBegin = 3;
		public const int AnimationButtonIndex_ImagePositionEnd = 4;
		public const int AnimationButtonIndex_ImageSizeSingle = 0;
		public const int AnimationButtonIndex_ImageSizeRange = 1;
		public const int AnimationButtonIndex_ImageSizeBegin = 2;
		public const int AnimationButtonIndex_ImageSizeEnd = 3;
		public const int AnimationButtonIndex_ImageItemSingle = 0;
		public const int AnimationButtonIndex_ImageItemRange = 1;
		public const int AnimationButtonIndex_ImageItemBegin = 2;
		public const int AnimationButtonIndex_ImageItemEnd = 3;
		/// <summary>
		/// The three quality levels run from 0 to 2 and map to AnimationFieldImage slots 15 to 17.
		/// </summary>
		public const int AnimationSizeIndex_Fast = 0;
		public const int AnimationSizeIndex_Quality = 1;
		public const int AnimationSizeIndex_HighQuality = 2;
		//----------------------
		//デリゲート
		//----------------------
		private WelsaTroControl.RestoreHandler MyRestoreHandler;
		/// <summary>
		/// These fields hold delegates of the nested handler types, and like any reference field
		/// they read null until assigned.
		/// </summary>
		private WelsaTroControl.UpdateHandler MyUpdateHandler;
		private WelsaTroControl.ImageHandler MyImageHandler;
		private WelsaTroControl.AnimationHandler MyAnimationHandler;
		private WelsaTroControl.AnimationImageHandler MyAnimationImageHandler;
		//----------------------
		//フィールド(保存しない)
		//----------------------		

		//コントロールの設定
		private bool MyShowClipboard;
		/// <summary>
		/// These flags are plain bools, so each reads false until set.
		/// </summary>
		private bool MyShowThumbnail;
		private bool MyShowInfoColor;
		private bool MyShowInfoLocation;
		private bool MyShowInfoRect;
		private bool MyShowPreview;
		private bool MyShowPreviewMask;
		private bool MyShowCursor;
		private bool MyShowSelect;
		private bool MyShowWait;
		private bool MyShowGridLines;
		private bool MyMouseDown;
		private bool MyMouseDownRight;

		//コントロールの値
		private Point MyMouseDownLocation;
		/// <summary>
		/// The press point and the image rectangle are held as separate values, so a drag can be
		/// measured from where it began.
		/// </summary>
		private Rectangle MyMouseDownImageRect;
		private Point MyScrollLocation;
		/// <summary>
		/// Until assigned, MyDisplayIndex is 0, the same value as Display_Project.
		/// </summary>
		private int MyDisplayIndex;
		private int MyHoverIndex;
		private int MyColorIndex;
		private int MyImageIndex;

		//スクロール
		private TDDrawUser.TDMainScroll MyScroll;

		//枠の値
		private Padding MyBorderPadding;
		/// <summary>
		/// The border is kept both as a Padding and as separate int measures.
		/// </summary>
		private int MyBorderRight;
		private int MyBorderMin;
		private int MyBorderSize;

		//切換項目の値
		private Size MyButtonSize;
		/// <summary>
		/// The button layout is kept as a size, two rectangles and several offsets within a button.
		/// </summary>
		private Rectangle MyButtonColorRect;
		private Rectangle MyButtonColorAlphaRect;
		private Point MyButtonSymbolLocation;
		private Point MyButtonRundLocation;
		private Point MyButtonShadowLocation;
		private Point MyButtonSelectRightLocation;
		private Point MyButtonSelectLeftLocation;
		private Point MyButtonHoverLocation;
		private int MyButtonAlphaSize;

		//切換値
		private Rectangle MyThumbnailRect;

		//項目の値
		private Padding MyFieldPadding;
		/// <summary>
		/// The field spacing is kept as a Padding plus a distance and a size.
		/// </summary>
		private int MyFieldDistance;
		private int MyFieldSize;

		//画面の値
		private int MyDisplayDistance;
		/// <summary>
		/// Two cursor points are held, one named for the display, so they can differ.
		/// </summary>
		private Point MyCursorLocation;
		private Point MyCursorDisplayLocation;

		//記号の値
		private TDDrawImage MySymbolImage;
		/// <summary>
		/// A symbol number from the Symbol series identifies a symbol; the size is stored next to
		/// the image.
		/// </summary>
		private Size MySymbolSize;

		//描画の値
		private TDDrawImage MyClipboardImage;
		/// <summary>
		/// The clipboard preview keeps an image, a draw mode and two sizes, one for the image and
		/// one for its button.
		/// </summary>
		private TDDrawMode MyClipboardImageMode;
		private Size MyClipboardImageSize;
		private Size MyClipboardButtonSize;

		//値の固定
		private WelsaTroImageThread MyClipboardThread;
		private Timer MyClipboardTimer;

		//スクロール値
		private int MyClipboardIndex;

		//文字列の値
		private TDDrawFont MyFont;
		/// <summary>
		/// The font is stored next to a tip item.
		/// </summary>
		private TDDrawUser.TDTipItem MyTipItem;

		//ズーム
		private int MyZoomSize;
		/// <summary>
		/// The zoom level and its limit are ints, and both read 0 until set.
		/// </summary>
		private int MyZoomMax;
		private int MyGridLineSize;

		//詳細項目の値
		private string[] MyInfoTextArray;
		/// <summary>
		/// These two int arrays and the string array are separate objects, and each reads null
		/// until created.
		/// </summary>
		private int[] MyInfoTextWidths;
		private int[] MyInfoFieldWidths;
		private int MyInfoTextMinWidth;
		private TDDrawUser.TDValueControl MyInfoValue;
		private int MyInfoValueIndex;
		private Size MyRotationLeverSize;

		//項目の値
		private TDDrawUser.TDField[] MyFieldArray;

		//クリップボード
		private TDDrawImage MyClipboardTextImage;

		//プレビューの値
		private Rectangle MySelectRect;
		/// <summary>
		/// The preview keeps its image and surface next to a mask memory, image and surface.
		/// </summary>
		private TDDrawImage MyPreviewImage;
		private TDDrawSurface MyPreviewSurface;
		private Rectangle MyPreviewImageRect;
		private TDDrawMemory MyPreviewMaskMemory;
		private TDDrawImage MyPreviewMaskImage;
		private TDDrawSurface MyPreviewMaskSurface;
		private int MyInfoFieldHeight;
		private Padding MyInfoTextPadding;

		//字幕の値
		private string[] MyLanguage;

		//プロジェクトサイズの値
		private int MyWidth;
		/// <summary>
		/// MyWidth and MyHeight are ints that read 0 until assigned.
		/// </summary>
		private int MyHeight;

		//描画の値
		private Timer MyWaitTimer;
		/// <summary>
		/// The wait display keeps a timer, an image and its size, and a horizontal position.
		/// </summary>
		private TDDrawImage MyWaitImage;
		private Size MyWaitImageSize;
		private int MyWaitImagePosX;

		//値の固定
		private int MyWaitIndex;
		/// <summary>
		/// The wait text is kept with its measured width, padding, corner size and shadow offset.
		/// </summary>
		private int MyWaitCount;
		private string MyWaitText;
		private int MyWaitTextWidth;
		private Padding MyWaitTextPadding;
		private Size MyWaitRoundSize;
		private Point MyWaitShadowLocation;
		//----------------------
		//フィールド(保存する)
		//----------------------		

		//色の値
		private byte MySelectAlpha;
		/// <summary>
		/// The alpha values stored as byte range from 0 to 255.
		/// </summary>
		private byte MyGridAlpha;
		private uint MyBackColor;
		private uint MyBorderColor;
		private uint MyImageColor;
		private byte MyPaintAlpha;
		private uint MyPaintColor;
		private byte[] MyPaintAlphaArray;
		private uint[] MyPaintColorArray;
		private uint[] MyAlphaColorArray;
		private uint MyInfoColor;
		/// <summary>
		/// MyInfoAlpha is a uint, unlike the byte alphas above, so it can hold values above 255.
		/// </summary>
		private uint MyInfoAlpha;
		private uint MyImageTransparentColor;

		//ボタンの色の値
		private TDDrawColor MyButtonDrawColor;
		/// <summary>
		/// There are three button colors, one each for the normal, hover and pressed states.
		/// </summary>
		private TDDrawColor MyButtonDrawColorHover;
		private TDDrawColor MyButtonDrawColorPress;

		//項目の設定
		private TDDrawUser.TDField[] MyProjectFieldArray;

		//項目の値
		private int MyProjectIndex;

		//プロジェクトの値
		private WelsaTroProject MyProjectItem;

		//文字列項目の値
		private Padding MyProjectInfoPadding;
		/// <summary>
		/// The project text strings are kept together with an int array of widths.
		/// </summary>
		private string[] MyProjectInfoTextArray;
		private int[] MyProjectInfoWidths;
		private string MyProjectStopText;
		private int MyProjectStopWidth;

		//プロジェクトファイルの設定
		private string MyProjectPath;
		private string MyProjectFilePath;
		/// <summary>
		/// MyProjectExtentionArray is jagged, so each inner string array can have its own length.
		/// Both levels read null until created.
		/// </summary>
		private string[][] MyProjectExtentionArray;
		private TDDrawUser.TDThumbnailSaveArgs MyProjectSaveArgs;
		/// <summary>
		/// Until assigned, MyProjectSaveFormat is 0, the same value as ProjectSaveFormat_Bmp.
		/// </summary>
		private int MyProjectSaveFormat;

		//プロジェクトサイズの設定
		private int MyProjectThumbnailSize;

		//アニメーションの値
		private int MyProjectNewAnimationFrames;
		/// <summary>
		/// The frame count and the tick for a new animation are ints and read 0 until set.
		/// </summary>
		private int MyProjectNewAnimationTick;

		//画像の値
		private Size MyProjectNewImageSize;
		/// <summary>
		/// The new image size and the new image color are kept together as a pair.
		/// </summary>
		private uint MyProjectNewImageColor;

		//サムネイルの値
		private Size MyProjectSaveThumbnailSize;
		/// <summary>
		/// The override flag reads false and the override name reads null until they are set.
		/// </summary>
		private bool MyProjectSaveOverrideSelect;
		private string MyProjectSaveOverrideName;

		//準備の値
		private bool MySettingToolSelect;
		/// <summary>
		/// This flag is stored next to the setting field array.
		/// </summary>
		private TDDrawUser.TDField[] MySettingFieldArray;

		//描画項目の設定
		private bool MyUsePaintMultiColor;
		/// <summary>
		/// These flags are stored bools, so each reads false until it is loaded or set.
		/// </summary>
		private bool MyUsePaintOver;
		private bool MyUsePaintAlpha;
		private bool MyUsePaintPreview;
		private bool MyUsePaintMultiColorRotation;
		private bool MyUsePaintLineLeft;
		private bool MyUsePaintEllipse;
		private bool MyUsePaintCursorEllipse;
		private bool MyUsePaintPreviewClipboard;
		private bool MyShowPaintColor;
		private bool MyShowPaintTool;
		private bool MyShowPaintCursorCross;
		private bool MyShowPaintRotationLever;

		//描画カーソルの値
		private TDDrawImage MyPaintCursorImage;
		/// <summary>
		/// The paint cursor keeps an image, a surface and a size.
		/// </summary>
		private TDDrawSurface MyPaintCursorSurface;
		private int MyPaintCursorSize;

		//色の値
		private TDDrawImage MyPaintColorImage;
		/// <summary>
		/// The color image is kept with its location.
		/// </summary>
		private Point MyPaintColorImageLocation;

		//ツールの値
		private int MyPaintToolIndex;
		/// <summary>
		/// The line size, the cross size and the corner size are separate measures.
		/// </summary>
		private int MyPaintLineSize;
		private int MyPaintCrossSize;
		private Size MyPaintRoundSize;
		private int MyPaintRotationLeverLength;
		/// <summary>
		/// The paint rotation angle is a double, unlike the int measures around it.
		/// </summary>
		private double MyPaintRotationAngle;

		//描画の値
		private TDDrawImage MyPaintImage;
		/// <summary>
		/// The paint image and its surface are kept beside the item being painted.
		/// </summary>
		private TDDrawSurface MyPaintSurface;
		private WelsaTroItem MyPaintItem;

		//描画矩形の値
		private Point MyPaintImageLocation;
		/// <summary>
		/// The paint image has both a location and a rectangle.
		/// </summary>
		private Rectangle MyPaintImageRect;

		//描画範囲の値
		private TDDrawMemory MyPaintFillMemory;
		/// <summary>
		/// The fill memory is kept with the point where the fill starts.
		/// </summary>
		private Point MyPaintFillLocation;

		//項目の値
		private TDDrawUser.TDField[] MyPaintFieldArray;
		/// <summary>
		/// There are two paint field arrays: one general and one for colors.
		/// </summary>
		private TDDrawUser.TDField[] MyPaintColorFieldArray;

		//線の値
		private List<Point> MyPaintPixelList;
		/// <summary>
		/// The pixel list and the last pixel point are held together, and the list reads null until
		/// it is created.
		/// </summary>
		private Point MyPaintPixelLocation;

		//項目の設定
		private bool MyUseImageOver;
		/// <summary>
		/// The Over, Size and AspectRatio flags each have a Backup twin of the same type.
		/// </summary>
		private bool MyUseImageSize;
		private bool MyUseImageAspectRatio;
		private bool MyImageBackupOver;
		private bool MyImageBackupSize;
		private bool MyImageBackupAspectRatio;
		private bool MyShowImageRotation;
		private bool MyShowImageRotationLever;

		//回転の値
		private double MyImageRotationAngle;
		/// <summary>
		/// The image rotation keeps an angle as a double, a rectangle and a lever length.
		/// </summary>
		private Rectangle MyImageRotationRect;
		private int MyImageRotationLeverLength;

		//項目の値
		private TDDrawUser.TDField[] MyImageFieldArray;
		/// <summary>
		/// Image fields and image list fields are kept in separate arrays.
		/// </summary>
		private TDDrawUser.TDField[] MyImageListFieldArray;

		//画像の値
		private List<WelsaTroImageItem> MyImageList;
		/// <summary>
		/// MyImageList holds WelsaTroImageItem entries and reads null until it is created.
		/// </summary>
		private TDDrawImage MyImageClipboard;
		private TDDrawImage MyImage;
		private WelsaTroItem MyImagePaintItem;

		//値の固定
		private int MyImageToolIndex;
		/// <summary>
		/// There are two image button sizes, one general and one for previews.
		/// </summary>
		private Size MyImageButtonSize;
		private Size MyImageButtonPreviewSize;
		private Point MyImageScrollLocation;

		//矩形の値
		private Rectangle MyImageRect;
		/// <summary>
		/// The image rectangle is stored with an int zoom.
		/// </summary>
		private int MyImageZoom;

		//項目の設定
		private bool MyUseTextOver;
		/// <summary>
		/// The text flags read false until set.
		/// </summary>
		private bool MyTextBackOver;
		private bool MyShowTextRotation;
		private bool MyShowTextRotationLever;

		//回転の値
		private double MyTextRotationAngle;
		/// <summary>
		/// Text rotation mirrors image rotation, with an angle, a rectangle and a lever length.
		/// </summary>
		private Rectangle MyTextRotationRect;
		private int MyTextRotationLeverLength;

		//項目の値
		private TDDrawUser.TDField[] MyTextFieldArray;

		//文字列項目の値
		private int MyTextToolIndex;

		//文字列の値
		private TDDrawFont MyTextFont;
		/// <summary>
		/// The text is held as a string array with a begin x, a size, a mask memory and a color.
		/// </summary>
		private int MyTextBeginX;
		private string[] MyTextArray;
		private Size MyTextSize;
		private TDDrawMemory MyTextMemoryMask;
		private uint MyTextColor;

		//項目の設定
		private bool MyShowAnimationPosition;
		/// <summary>
		/// The animation flags read false until set.
		/// </summary>
		private bool MyShowAnimationTime;
		private bool MyShowAnimationStep;
		private bool MyShowAnimationSound;
		private bool MyUseAnimationStep;
		private bool MyUseAnimationStepNext;
		private bool MyUseAnimationAspectRatio;
		private bool MyUseAnimationCenter;
		private bool MyUseAnimationItemSetting;
		private bool MyUseAnimationItemPos;

		//色の値
		private uint MyAnimationPositionColor;
		/// <summary>
		/// The animation colors are uints, with light and dark pairs for the selected and hovered
		/// states.
		/// </summary>
		private uint MyAnimationBackColor;
		private uint MyAnimationSelectLightColor;
		private uint MyAnimationSelectDarkColor;
		private uint MyAnimationHoverLightColor;
		private uint MyAnimationHoverDarkColor;

		//フレームの値
		private int MyAnimationFrameIndex;
		/// <summary>
		/// The frame values are ints, so every one reads 0 until assigned.
		/// </summary>
		private int MyAnimationFrameBegin;
		private int MyAnimationFrameCount;
		private int MyAnimationFrameStep;
		private int MyAnimationBeginIndex;
		private int MyAnimationEndIndex;

		//サイズの値
		private int MyAnimationFrameWidth;
		/// <summary>
		/// The layout heights of the animation strip are held in separate ints.
		/// </summary>
		private int MyAnimationPositionHeight;
		private int MyAnimationBarHeight;
		private int MyAnimationBarBorder;
		private int MyAnimationTextHeight;
		private int MyAnimationSliderHeight;

		//描画の値
		private int MyAnimationDrawTime;

		//項目の値
		private TDDrawUser.TDField[] MyAnimationFieldArray;
		/// <summary>
		/// Two animation field arrays are kept, a general one and a position one. The position one
		/// matches the ten AnimationField_Position slots.
		/// </summary>
		private TDDrawUser.TDField[] MyAnimationPositionFieldArray;

		//画像の値
		private int[] MyAnimationTimeArray;
		/// <summary>
		/// The animation timer sits with the time array, the images and the surface used for the
		/// strip.
		/// </summary>
		private Timer MyAnimationTimer;
		private TDDrawImage MyAnimationPositionImage;
		private TDDrawSurface MyAnimationSurface;
		private TDDrawImage MyAnimationProjectImage;

		//ツールの値
		private int MyAnimationToolIndex;
		/// <summary>
		/// The tool and hover indices are ints and read 0 until set.
		/// </summary>
		private int MyAnimationHoverIndex;

		//位置の値
		private Rectangle MyAnimationHoverRect;
		/// <summary>
		/// The hover rectangle and location are kept next to each other.
		/// </summary>
		private Point MyAnimationLocation;

		//ツールの値
		private int MyAnimationImageToolIndex;
		/// <summary>
		/// The button index for each image sub-tool is kept in its own int, so switching between
		/// sub-tools keeps each one's choice.
		/// </summary>
		private int MyAnimationImageMoveButtonIndex;
		private int MyAnimationImagePositionButtonIndex;
		private int MyAnimationImageSizeButtonIndex;
		private int MyAnimationImageSizeQualityIndex;
		private int MyAnimationImageItemButtonIndex;

		//アイテムの値
		private int MyAnimationItemIndex;
		/// <summary>
		/// The item index, count and frames are ints and read 0 until set.
		/// </summary>
		private int MyAnimationItemCount;
		private int MyAnimationItemFrames;

		//機能の値
		private int MyAnimationSelectItemIndex;
		/// <summary>
		/// The stop texts for image and sound are each stored next to their measured width.
		/// </summary>
		private string MyAnimationStopImageText;
		private int MyAnimationStopImageWidth;
		private string MyAnimationStopSoundText;
		private int MyAnimationStopSoundWidth;
		private TDDrawImage MyAnimationSliderImage;
		private TDAnimationMain MyAnimationMain;
		private TDAnimationSoundGroup MyAnimationSelectSound;
		private List<TDAnimationImageGroup> MyAnimationSelectList;
		private List<Point> MyAnimationMoveList;
	}
}
