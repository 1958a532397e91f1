using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

using WelsaTro.Properties;

using TDDraw;
using TDDrawUser;

namespace WelsaTro {
	//TD Picture Paint Control
	public partial class WelsaTroControl : TDDrawControl {
		#region Event_Define
		//Event
		//Image restored(copy from thumbnail to preview)
		public event RestoreHandler RestoreEvent;
		//Paint tool(Image)
		public event UpdateHandler UpdateEvent;
		//Thumbnail tool(Index Tool or Delete, Show or Hide)
		public event ImageHandler ImageEvent;
		//Animation tool(Project)
		public event AnimationHandler AnimationEvent;
		//Animation tool(Image)
		public event AnimationImageHandler AnimationImageEvent;
		#endregion
		#region Value_Define
		//Custom Functions
		//Clipboard Show or Hide
		public bool ShowClipboard {
			get {
				return MyShowClipboard;
			}
			set {
				MyShowClipboard = value;
			}
		}
		//Thumbnail Show or Hide
		public bool ShowThumbnail {
			get {
				return MyShowThumbnail;
			}
			set {
				MyShowThumbnail = value;
			}
		}
		//Preview Show or Hide
		public bool ShowPreview {
			get {
				return MyShowPreview;
			}
		}
		//Grid Line Show or Hide
		public bool ShowGridLines {
			get {
				return MyShowGridLines;
			}
			set {
				MyShowGridLines = value;
			}
		}
		//Image Zooming Power
		public int Zoom {
			get {
				return MyZoomSize;
			}
			set {
				//Zoom 1 is specal
				if (MyZoomSize == 1) {
					if (MyShowPreview == true) {
						MyScrollLocation.X = MyPreviewImageRect.X * value;
						MyScrollLocation.Y = MyPreviewImageRect.Y * value;
					} else if (MyShowSelect == true) {
						MyScrollLocation.X = MySelectRect.X * value;
						MyScrollLocation.Y = MySelectRect.Y * value;
					} else {
						// The border padding is taken off before scaling and added back after, so
						// only the image part of the scroll position grows. For example, with PosX
						// 30, a left padding of 10 and a new zoom of 3, the result is (30 - 10) *
						// 3 + 10 = 70.
						MyScrollLocation.X = (MyScroll.PosX - MyBorderPadding.Left) * value + MyBorderPadding.Left;
						MyScrollLocation.Y = (MyScroll.PosY - MyBorderPadding.Top) * value + MyBorderPadding.Top;
					}
				} else {
					// From any zoom other than 1, the preview and select branches divide by the
					// new value while the scroll branch divides by the current zoom. A value of 0
					// would throw a divide by zero in these branches.
					if (MyShowPreview == true) {
						MyScrollLocation.X = MyPreviewImageRect.X / value;
						MyScrollLocation.Y = MyPreviewImageRect.Y / value;
					} else if (MyShowSelect == true) {
						MyScrollLocation.X = MySelectRect.X / value;
						MyScrollLocation.Y = MySelectRect.Y / value;
					} else {
						// Integer division drops the remainder here. For example, with PosX 75, a
						// left padding of 10 and a current zoom of 4, the result is (75 - 10) / 4
						// + 10 = 26.
						MyScrollLocation.X = (MyScroll.PosX - MyBorderPadding.Left) / MyZoomSize + MyBorderPadding.Left;
						MyScrollLocation.Y = (MyScroll.PosY - MyBorderPadding.Top) / MyZoomSize + MyBorderPadding.Top;
					}
				}
				// The zoom is stored only after the scroll location has been worked out, because
				// the scroll branches above read the old MyZoomSize.
				MyZoomSize = value;
			}
		}
		//Image Zooming Power Max
		public int ZoomMax {
			get {
				return MyZoomMax;
			}
			set {
				MyZoomMax = value;
			}
		}
		//Grid Line Size
		public int GridLineSize {
			get {
				return MyGridLineSize;
			}
			set {
				MyGridLineSize = value;
			}
		}
		//DisplayIndex(Tool Bar)
		public int DisplayIndex {
			get {
				return MyDisplayIndex;
			}
			set {
				// The panel being left is torn down first, while MyDisplayIndex still names it.
				// Setting the same index again removes and then rebuilds that panel.
				switch (MyDisplayIndex) {
					case Display_Setting:
						RemoveSetting();
						break;
					case Display_Paint:
						RemovePreview();
						break;
					case Display_Image:
						// Leaving the image panel resets the image paint item and also takes down the
						// clipboard view.
						ResetImagePaintItem();
						RemoveClipboard();
						break;
					case Display_Text:
						RemoveText();
						break;
					case Display_Animation:
						RemoveAnimation();
						break;
				}
				MyDisplayIndex = value;
				// Of the new indexes, only Animation needs a setup call on entry. The other panels
				// are left for their own code to build.
				switch (value) {
					case Display_Animation:
						DisplayAnimation();
						break;
				}
			}
		}
		//Thumbnail Control Preview Rectangle
		public Rectangle PreviewRect {
			get {
				return MyPreviewImageRect;
			}
		}
		//Image background Color
		public uint BackColor {
			get {
				return MyBackColor;
			}
			set {
				if (MyPaintItem != null) {
					MyPaintItem.BackColor = value;
				}
				MyBackColor = value;
				// The border colour is always derived from the back colour with an offset of -32,
				// so every change of the back colour also changes the border.
				MyBorderColor = GetColorReferenceAlways(value, -32);
			}
		}
		//Image Color
		public uint ImageColor {
			get {
				return MyImageColor;
			}
			set {
				if (MyPaintItem != null) {
					MyPaintItem.ImageColor = value;
				}
				MyImageColor = value;
			}
		}
		//Grid Line Alpha
		public byte GridAlpha {
			get {
				return MyGridAlpha;
			}
			set {
				MyGridAlpha = value;
			}
		}
		//Show Project File Info
		public bool ShowProjectFileInfo {
			get {
				// Index 3 of the project field array holds the file info switch. That array must
				// have at least four entries before this property is used.
				return MyProjectFieldArray[3].Select;
			}
			set {
				MyProjectFieldArray[3].Select = value;
			}
		}
		//Project Save Over Wrire Ignore Path Infomation
		public bool ProjectSaveOverrideSelect {
			get {
				return MyProjectSaveOverrideSelect;
			}
			set {
				MyProjectSaveOverrideSelect = value;
			}
		}
		//Project New Image Type
		public uint ProjectNewImageColor {
			get {
				return MyProjectNewImageColor;
			}
			set {
				MyProjectNewImageColor = value;
			}
		}
		//Project New Image Size
		public Size ProjectNewImageSize {
			get {
				return MyProjectNewImageSize;
			}
			set {
				MyProjectNewImageSize = value;
			}
		}
		//Project New Animation Frames
		public int ProjectNewAnimationFrames {
			get {
				return MyProjectNewAnimationFrames;
			}
			set {
				MyProjectNewAnimationFrames = value;
			}
		}
		//Project New Animation Tick
		public int ProjectNewAnimationTick {
			get {
				return MyProjectNewAnimationTick;
			}
			set {
				MyProjectNewAnimationTick = value;
			}
		}
		//Project Save Thumbnail Size
		public Size ProjectSaveThumbnailSize {
			get {
				return MyProjectSaveThumbnailSize;
			}
			set {
				MyProjectSaveThumbnailSize = value;
			}
		}
		//Project Save Over Wrire Name
		public string ProjectSaveOverrideName {
			get {
				return MyProjectSaveOverrideName;
			}
			set {
				MyProjectSaveOverrideName = value;
			}
		}
		//Project Index(Type Index)
		public int ProjectIndex {
			get {
				return MyProjectIndex;
			}
			set {
				MyProjectIndex = value;
				// Each project index type refreshes both its info fields and its buttons. Any
				// other value is stored without refreshing either.
				switch (value) {
					case Project_Main:
						SetProjectInfoMain();
						SetProjectButtonMain();
						break;
					case Project_Work:
						SetProjectInfoWork();
						SetProjectButtonWork();
						break;
					case Project_File:
						SetProjectInfoPaint();
						SetProjectButtonPaint();
						break;
				}
			}
		}
		//Project Object
		public WelsaTroProject ProjectItem {
			get {
				return MyProjectItem;
			}
		}
		//Project File Path
		public string ProjectPath {
			get {
				return MyProjectPath;
			}
			set {
				MyProjectPath = value;
			}
		}
		//Project File Path
		public string ProjectFilePath {
			get {
				return MyProjectFilePath;
			}
			set {
				MyProjectFilePath = value;
			}
		}
		//Use Image Select Tool in Setting Menu
		public bool ShowSettingToolSelect {
			get {
				return MySettingFieldArray[SettingField_ToolSelect].Visible;
			}
			set {
				// Showing or hiding the select tool always clears its selection and turns the tool
				// off, so it never stays active while hidden.
				MySettingFieldArray[SettingField_ToolSelect].Visible = value;
				MySettingFieldArray[SettingField_ToolSelect].Select = false;
				MySettingToolSelect = false;
			}
		}
		//Use Paint Alpha
		public bool UsePaintAlpha {
			get {
				return MyUsePaintAlpha;
			}
			set {
				MyUsePaintAlpha = value;
				MyPaintFieldArray[PaintField_ButtonAlpha].Select = value;
				// The over option is shown only while paint alpha is off, because the two options
				// do not appear together.
				MyPaintFieldArray[PaintField_ButtonOver].Visible = !value;
				if (MyPaintItem != null) {
					MyPaintItem.UsePaintAlpha = value;
				}
			}
		}
		//Use Paint Over
		public bool UsePaintOver {
			get {
				return MyUsePaintOver;
			}
			set {
				MyUsePaintOver = value;
				MyPaintFieldArray[PaintField_ButtonOver].Select = value;
				if (MyPaintItem != null) {
					MyPaintItem.UsePaintOver = value;
				}
			}
		}
		//Use Paint Multi Color
		public bool UsePaintMultiColor {
			get {
				return MyUsePaintMultiColor;
			}
			set {
				MyUsePaintMultiColor = value;
				MyPaintFieldArray[PaintField_ButtonMultiColor].Select = value;
				// The rotation option and the preview mask apply only to the filled shape tools FillRect to
				// FillEllipse, the same tools SetPaintToolSelect shows field 13 for.
				if (MyPaintToolIndex >= PaintField_ToolFillRect && MyPaintToolIndex <= PaintField_ToolFillEllipse) {
					MyPaintFieldArray[PaintField_ButtonMultiColorRotation].Visible = value;
					// The preview mask is on only when both multi colour and rotation are set. The
					// UsePaintMultiColorRotation setter keeps the same rule.
					MyShowPreviewMask = MyUsePaintMultiColorRotation && value;
				} else {
					MyPaintFieldArray[PaintField_ButtonMultiColorRotation].Visible = false;
					MyShowPreviewMask = false;
				}
				if (MyPaintItem != null) {
					MyPaintItem.UsePaintMultiColor = value;
				}
			}
		}
		//Use Paint Ellipse Shape
		public bool UsePaintEllipse {
			get {
				return MyUsePaintEllipse;
			}
			set {
				MyUsePaintEllipse = value;
				MyPaintFieldArray[PaintField_ButtonEllipse].Select = value;
				if (MyPaintItem != null) {
					MyPaintItem.UsePaintEllipse = value;
				}
			}
		}
		//Use Paint Preview
		public bool UsePaintPreview {
			get {
				return MyUsePaintPreview;
			}
			set {
				MyUsePaintPreview = value;
				MyPaintFieldArray[PaintField_ButtonPreview].Select = value;
				if (MyPaintItem != null) {
					MyPaintItem.UsePaintPreview = value;
				}
			}
		}
		//Use Paint Multi Color Rotation
		public bool UsePaintMultiColorRotation {
			get {
				return MyUsePaintMultiColorRotation;
			}
			set {
				MyUsePaintMultiColorRotation = value;
				// This mirrors the mask rule in UsePaintMultiColor, so either setter leaves the
				// mask in step with both flags.
				MyShowPreviewMask = value && MyUsePaintMultiColor;
				MyPaintFieldArray[PaintField_ButtonMultiColorRotation].Select = value;
				if (MyPaintItem != null) {
					MyPaintItem.UsePaintMultiColorRotation = value;
				}
			}
		}
		//Show Paint Tool
		public bool ShowPaintTool {
			get {
				return MyShowPaintTool;
			}
			set {
				MyShowPaintTool = value;
			}
		}
		//Show Paint Color
		public bool ShowPaintColor {
			get {
				return MyShowPaintColor;
			}
			set {
				MyShowPaintColor = value;
			}
		}
		//Show Paint Rotation Lever
		public bool ShowPaintRotationLever {
			get {
				return MyShowPaintRotationLever;
			}
		}
		//Paint Color
		public uint PaintColor {
			get {
				return MyPaintColor;
			}
			set {
				MyPaintColor = value;
				if (MyPaintItem != null) {
					MyPaintItem.PaintColor = value;
				}
			}
		}
		//Paint Alpha
		public byte PaintAlpha {
			get {
				return MyPaintAlpha;
			}
			set {
				MyPaintAlpha = value;
				if (MyPaintItem != null) {
					MyPaintItem.PaintAlpha = value;
				}
			}
		}
		//Paint Size(Paint Pencil Large or Thin)
		public int PaintLineSize {
			get {
				return MyPaintLineSize;
			}
			set {
				MyPaintLineSize = value;
				if (MyPaintItem != null) {
					MyPaintItem.PaintLineSize = value;
				}
			}
		}
		//Paint Round Size
		public Size PaintRoundSize {
			get {
				return MyPaintRoundSize;
			}
			set {
				MyPaintRoundSize = value;
				if (MyPaintItem != null) {
					MyPaintItem.PaintRoundSize = value;
				}
			}
		}
		//Paint Round Size Width
		public int PaintRoundWidth {
			get {
				return MyPaintRoundSize.Width;
			}
			set {
				// Only the width is changed in place, because Size is a value type and the field
				// here is assigned directly.
				MyPaintRoundSize.Width = value;
				if (MyPaintItem != null) {
					MyPaintItem.PaintRoundSize.Width = value;
				}
			}
		}
		//Paint Round Size Height
		public int PaintRoundHeight {
			get {
				return MyPaintRoundSize.Height;
			}
			set {
				MyPaintRoundSize.Height = value;
				if (MyPaintItem != null) {
					MyPaintItem.PaintRoundSize.Height = value;
				}
			}
		}
		//Paint Rotation Lever Length
		public int PaintRotationLeverLength {
			get {
				return MyPaintRotationLeverLength;
			}
			set {
				MyPaintRotationLeverLength = value;
				if (MyPaintItem != null) {
					MyPaintItem.PaintRotationLeverLength = value;
				}
			}
		}
		//Paint Rotation Angle(Include Lever Mode)
		public double PaintRotationAngle {
			get {
				return MyPaintRotationAngle;
			}
			set {
				MyPaintRotationAngle = value;
				if (MyPaintItem != null) {
					MyPaintItem.PaintRotationAngle = value;
				}
			}
		}
		//Paint Muti Color Item
		public WelsaTroPaletteColorArray PaintMultiColorItem {
			get {
				if (MyPaintItem == null) {
					return null;
				}
				return MyPaintItem.MultiColorItem;
			}
		}
		//Paint Muti Alpha Item
		public WelsaTroPaletteAlphaArray PaintMultiAlphaItem {
			get {
				if (MyPaintItem == null) {
					return null;
				}
				return MyPaintItem.MultiAlphaItem;
			}
		}
		//Paint Tool Index(Paint Type)
		public int PaintToolIndex {
			get {
				return MyPaintToolIndex;
			}
		}
		//Paint Project Item Object
		public WelsaTroItem PaintItem {
			get {
				return MyPaintItem;
			}
		}
		//Use Image Apply Over
		public bool UseImageOver {
			get {
				return MyUseImageOver;
			}
			set {
				if (MyPaintItem != null) {
					MyPaintItem.UseImageOver = value;
				}
				MyUseImageOver = value;
				MyImageFieldArray[ImageField_ButtonOver].Select = value;
			}
		}
		//Use Image Size
		public bool UseImageSize {
			get {
				return MyUseImageSize;
			}
			set {
				if (MyPaintItem != null) {
					MyPaintItem.UseImageSize = value;
				}
				MyUseImageSize = value;
				MyImageFieldArray[ImageField_ButtonSize].Select = value;
			}
		}
		//Use Image Aspect Ratio
		public bool UseImageAspectRatio {
			get {
				return MyUseImageAspectRatio;
			}
			set {
				if (MyPaintItem != null) {
					MyPaintItem.UseImageAspectRatio = value;
				}
				MyUseImageAspectRatio = value;
				MyImageFieldArray[ImageField_ButtonAspectRatio].Select = value;
			}
		}
		//Show Rotation Lever
		public bool ShowImageRotationLever {
			get {
				return MyShowImageRotationLever;
			}
			set {
				if (MyPaintItem != null) {
					MyPaintItem.ShowImageRotationLever = value;
				}
				MyShowImageRotationLever = value;
			}
		}
		//Image Group Object
		public WelsaTroImageGroup ImageGroup {
			get {
				if (MyPaintItem == null) {
					return null;
				}
				return MyPaintItem.ImageGroup;
			}
		}
		//Paint Rotation Angle(Include Lever Mode)
		public double ImageRotationAngle {
			get {
				return MyImageRotationAngle;
			}
			set {
				if (MyPaintItem != null) {
					MyPaintItem.ImageRotationAngle = value;
				}
				MyImageRotationAngle = value;
			}
		}
		//Paint Rotation Lever Length
		public int ImageLeverLength {
			get {
				return MyImageRotationLeverLength;
			}
			set {
				if (MyPaintItem != null) {
					MyPaintItem.ImageRotationLeverLength = value;
				}
				MyImageRotationLeverLength = value;
			}
		}
		//Image Apply Tool Index(Image Type)
		public int ImageToolIndex {
			get {
				return MyImageToolIndex;
			}
		}
		//Image Transparent Color
		public uint ImageTransparentColor {
			get {
				return MyImageTransparentColor;
			}
			set {
				if (MyPaintItem != null) {
					MyPaintItem.ImageTransparentColor = value;
				}
				MyImageTransparentColor = value;
			}
		}
		//Use Text Apply Over
		public bool UseTextOver {
			get {
				return MyUseTextOver;
			}
			set {
				if (MyPaintItem != null) {
					MyPaintItem.UseTextOver = value;
				}
				MyUseTextOver = value;
				MyTextFieldArray[TextField_ButtonOver].Select = value;
			}
		}
		//Show Rotation Lever
		public bool ShowTextRotationLever {
			get {
				return MyShowTextRotationLever;
			}
			set {
				if (MyPaintItem != null) {
					MyPaintItem.ShowTextRotationLever = value;
				}
				MyShowTextRotationLever = value;
			}
		}
		//Paint Rotation Angle(Include Lever Mode)
		public double TextRotationAngle {
			get {
				return MyTextRotationAngle;
			}
			set {
				if (MyPaintItem != null) {
					MyPaintItem.TextRotationAngle = value;
				}
				MyTextRotationAngle = value;
			}
		}
		//Paint Rotation Lever Length
		public int TextLeverLength {
			get {
				return MyTextRotationLeverLength;
			}
			set {
				if (MyPaintItem != null) {
					MyPaintItem.TextRotationLeverLength = value;
				}
				MyTextRotationLeverLength = value;
			}
		}
		//Text Apply Tool Index(Text Type)
		public int TextToolIndex {
			get {
				return MyTextToolIndex;
			}
		}
		//Text Font
		public TDDrawFont TextFont {
			get {
				return MyTextFont;
			}
			set {
				if (MyPaintItem != null) {
					MyPaintItem.TextFont = value;
				}
				MyTextFont = value;
			}
		}
		//Text Color
		public uint TextColor {
			get {
				return MyTextColor;
			}
			set {
				if (MyPaintItem != null) {
					MyPaintItem.TextColor = value;
				}
				MyTextColor = value;
			}
		}
		//Text One Line
		public string TextLine {
			get {
				// A text array that is null or holds more than one line gives an empty string, so
				// a single line is only returned when there is exactly one.
				if (MyTextArray == null || MyTextArray.Length != 1) {
					return string.Empty;
				}
				return MyTextArray[0];
			}
		}
		//Text Multi Line
		public string[] TextArray {
			get {
				return MyTextArray;
			}
		}
		//Animation Image Automatic Zoom
		public bool UseAnimationZoom {
			get {
				return MyAnimationPositionFieldArray[AnimationField_PositionZoom].Select;
			}
			set {
				MyAnimationPositionFieldArray[AnimationField_PositionZoom].Select = value;
			}
		}
		//use item reset setting
		public bool UseAnimationItemSetting {
			get {
				return MyUseAnimationItemSetting;
			}
			set {
				MyUseAnimationItemSetting = value;
				MyAnimationFieldArray[AnimationFieldImage_ButtonItemSetting].Select = value;
			}
		}
		//use item reset position
		public bool UseAnimationItemPos {
			get {
				return MyUseAnimationItemPos;
			}
			set {
				MyUseAnimationItemPos = value;
			}
		}
		//Animation Apply Tool Index(Image Type)
		public int AnimationToolIndex {
			set {
				// The tool index is changed through SetAnimationToolIndex, so side effects stay in
				// one place. The false flag is passed as it stands.
				SetAnimationToolIndex(false, value);
			}
			get {
				return MyAnimationToolIndex;
			}
		}
		//Animation Image Apply Tool Index(Image Type)
		public int AnimationImageToolIndex {
			get {
				return MyAnimationImageToolIndex;
			}
		}
		//Animation Image Apply Tool Index(Image Type)
		public int AnimationImageMoveButtonIndex {
			get {
				return MyAnimationImageMoveButtonIndex;
			}
		}
		//Animation Image Apply Tool Index(Image Type)
		public int AnimationImagePositionButtonIndex {
			get {
				return MyAnimationImagePositionButtonIndex;
			}
		}
		//Animation Image Apply Tool Index(Image Type)
		public int AnimationImageSizeButtonIndex {
			get {
				return MyAnimationImageSizeButtonIndex;
			}
		}
		//Animation Image Apply Tool Index(Image Type)
		public int AnimationImageItemButtonIndex {
			get {
				return MyAnimationImageItemButtonIndex;
			}
		}
		//Animation Frame Step
		public int AnimationFrameStep {
			set {
				MyAnimationFrameStep = value;
			}
			get {
				return MyAnimationFrameStep;
			}
		}
		//Animation Item Index
		public int AnimationItemIndex {
			set {
				MyAnimationItemIndex = value;
			}
			get {
				return MyAnimationItemIndex;
			}
		}
		//Animation Item Count
		public int AnimationItemCount {
			set {
				MyAnimationItemCount = value;
			}
			get {
				return MyAnimationItemCount;
			}
		}
		//Animation Item Frames
		public int AnimationItemFrames {
			set {
				MyAnimationItemFrames = value;
			}
			get {
				return MyAnimationItemFrames;
			}
		}
		//Animation Main Object
		public TDAnimationMain AnimationMain {
			get {
				return MyAnimationMain;
			}
		}
		//Animation Sound Send Image Item
		public TDDrawImage AnimationProjectImage {
			get {
				return MyAnimationProjectImage;
			}
		}
		//Animation Project Select Image
		public List<TDAnimationImageGroup> AnimationSelectList {
			get {
				return MyAnimationSelectList;
			}
		}
		//Animation Project Select Sound
		public TDAnimationSoundGroup AnimationSelectSound {
			get {
				return MyAnimationSelectSound;
			}
		}
		#endregion
		#region Constractor
		//Constractor WelsaTroControl
		public WelsaTroControl(TDMainScroll Scroll) {
			//Set Language
			MyLanguage = WelsaTroLanguage.PicturePaintControlText;
			//Set Scroll File
			MyScroll = Scroll;
			//Set Default Paint Item
			MyDisplayIndex = Display_Project;
			//Set Default Thumbnail Visible
			MyShowThumbnail = true;
			//Set Default Paint Color Control
			MyShowPaintColor = true;
			//Set Default Paint Type Control
			MyShowPaintTool = true;
			//Set Default Clipboard Image Control
			MyShowClipboard = true;
			//Set Default Show Grid Lines
			MyShowGridLines = true;

			//Wait system Installer
			InstallWait();
			//Contoral System Installer
			InstallMain();
			//Correr System Installer
			InstallColor();
			//Project System Installer
			InstallProject();
			//Setting System Installer
			InstallSetting();
			//Paint Sysytem Installer
			InstallPaint();
			//Image System Installer
			InstallImage();
			//Text Sysytem Installer
			InstallText();
			//Animation Sysytem Installer
			InstallAnimation();
		}
		//Install Contoral System
		void InstallMain() {
			//Set Grid Alpha(Max 255)
			MyGridAlpha = 24;
			//Set Tips Item
			MyTipItem = new TDTipItem();
			//Set Border Padding
			MyBorderPadding = TDGlobalSetting.ZoomPadding(AnimationIndex_ImageButtonItemBegin);
			//Set Border Min
			MyBorderMin = TDGlobalSetting.ZoomInt32(AnimationIndex_ImageButtonItemBegin);
			//Set Border Size
			MyBorderSize = TDGlobalSetting.ZoomInt32Min(1);
			//Set Grid Line Size
			MyGridLineSize = TDGlobalSetting.ZoomInt32Min(1);
			//Set Main Font
			MyFont = TDDrawFont.MenuFont;
			//Set Child Control List
			MyChildList = new List<TDDrawControl>();
			//Set Default Zoom Size
			MyZoomSize = 1;
			//Set Install Size
			MyButtonSize = TDGlobalSetting.ZoomSize(32, 30);
			//Set Image Draw Rectangle
			MyButtonColorRect = TDGlobalSetting.ZoomRectangle(6, 5, 20, 20);
			//Set Image Alpha Draw Rectangle
			MyButtonColorAlphaRect = TDGlobalSetting.ZoomRectangle(18, 17, 10, 10);
			//Set Image Draw symbol Pos
			MyButtonSymbolLocation = TDGlobalSetting.ZoomPoint(6, 5);
			//Set Image Draw Round Pos
			MyButtonRundLocation = TDGlobalSetting.ZoomPoint(5, 6);
			//Set Image Draw Shadow Pos
			MyButtonShadowLocation = TDGlobalSetting.ZoomPoint(8, 8);
			//Set Image Draw Push Poing Pos1
			MyButtonSelectRightLocation = TDGlobalSetting.ZoomPoint(12, 10);
			//Set Image Draw Push Poing Pos2
			MyButtonSelectLeftLocation = TDGlobalSetting.ZoomPoint(10, 10);
			//Set Image Draw Hover Location
			MyButtonHoverLocation = TDGlobalSetting.ZoomPointMin(1, 1);
			//Set Image Alpha BarSize
			MyButtonAlphaSize = TDGlobalSetting.ZoomInt32(15);
			//Set Setting Rotation Lever Size
			MyRotationLeverSize = TDGlobalSetting.ZoomSize(21, 21);
			//Set Setting Field Padding
			MyFieldPadding = TDGlobalSetting.ZoomPadding(5, 10, 10, 10);
			//Set Setting Field Distance
			MyFieldDistance = TDGlobalSetting.ZoomInt32(5);
			//Set Setting Field Size
			MyFieldSize = TDGlobalSetting.ZoomInt32(15);
			//Set Setting Info Dispaly Distance(999, 999)
			MyDisplayDistance = MyBorderPadding.Left - MyButtonSize.Width - MyFieldPadding.Left;
			//Set Project Info Fields Infomation Padding
			MyInfoTextPadding = TDGlobalSetting.ZoomPadding(10, 5, 10, 5);
			//Set Project Info Fields Infomation Width
			MyInfoTextMinWidth = GetTextWidth(MyFont, "9999");
			//Set Project Info Fields Height
			MyInfoFieldHeight = MyFont.Height + TDGlobalSetting.ZoomInt32(10);
			//Set Project Info Fields Type Name Text
			MyInfoTextArray = new string[4];//Project Info Fields Infomation Type Text List
			//Set Project Info Fields Type Name Text
			MyInfoTextWidths = new int[4];//Project Item Text Width
			//Set Project Info Fields Infomation Width
			MyInfoFieldWidths = new int[4];//Project Item Field Width

			//Set Project Info Value Control
			MyInfoValue = new TDValueControl();
			// The info value field has all its buttons hidden. It gets its own padding and a
			// height that matches the info rows.
			MyInfoValue.LostFocusEvent += new TDValueControl.LostFocusHandler(InfoValue_LostFocus);
			MyInfoValue.PaintEvent += new TDValueControl.PaintHandler(InfoValue_Paint);
			MyInfoValue.SetButtonVisible(false, false, false, false, false);
			MyInfoValue.BorderPadding = TDGlobalSetting.ZoomPaddingMin(1);
			MyInfoValue.TextPadding = MyInfoTextPadding;
			MyInfoValue.Font = MyFont;
			MyInfoValue.Height = MyInfoFieldHeight;

			//Image Info Symbol Installer
			MySymbolImage = TDGlobalSetting.ZoomImage(
				Resources.ImagePaintControlSmall,
				Resources.ImagePaintControlMiddle,
				Resources.ImagePaintControlLarge,
				20,
				20);
			//Image Info Symbol Size
			MySymbolSize = TDGlobalSetting.ZoomSize(20, 20);

			//Thumbnail Control Clipboard Image
			MyClipboardTextImage = TDGlobalSetting.ZoomImage(
				Resources.ImageClipboardTextSmall,
				Resources.ImageClipboardTextMiddle,
				Resources.ImageClipboardTextLarge,
				38,
				40);
			//Set Thumbnail Control Clipboard Image Size
			MyClipboardImageSize = TDGlobalSetting.ZoomSize(38, 40);
			//Set Thumbnail Control Clipboard Button Size
			MyClipboardButtonSize = TDGlobalSetting.ZoomSize(50, 50);
			//Clipboard Thread
			MyClipboardThread = new WelsaTroImageThread();
			// The clipboard thread reports its results through this event. The timer below ticks
			// every 32 ms.
			MyClipboardThread.ResultEvent += new TDThread.ResultHandle(ClipboardThread_ResultEvent);
			//Clipboard System Timer
			MyClipboardTimer = new Timer();
			MyClipboardTimer.Tick += ClipboardTimer_Tick;
			MyClipboardTimer.Interval = 32;

			//Preview Surface Object
			MyPreviewSurface = new TDDrawSurface();
			//Preview Mask Surface Object
			MyPreviewMaskSurface = new TDDrawSurface();
		}
		//Install Wait System
		void InstallWait() {
			//Wait Timer
			MyWaitTimer = new Timer();
			MyWaitTimer.Tick += new EventHandler(WaitTimer_Tick);
			//Set Wait Image
			MyWaitImage = TDGlobalSetting.ZoomImage(
				Resources.ImageWaitSmall,
				Resources.ImageWaitMiddle,
				Resources.ImageWaitLarge,
				30,
				30);
			//Set Wait Image Size
			MyWaitImageSize = TDGlobalSetting.ZoomSize(30, 30);
			//Set Default Wait Count
			MyWaitCount = 10;
			//Set Wait Message Round Size
			MyWaitRoundSize = TDGlobalSetting.ZoomSize(7, 5);
			//Set Default Wait Message Padding
			MyWaitTextPadding = TDGlobalSetting.ZoomPadding(20, 15, 20, 15);
			//Set Default Wait Shadow Position
			MyWaitShadowLocation = TDGlobalSetting.ZoomPoint(10, 10);
			//Set Default Wait Image Position
			MyWaitImagePosX = TDGlobalSetting.ZoomInt32(10);
		}
		//Install Color
		void InstallColor() {
			//Set Default BackGround Color
			BackColor = uint.MaxValue;
			//Set Default Select Alpha
			MySelectAlpha = 64;
			//Set Animation Position Color
			MyAnimationPositionColor = 4280332080u;
			//Set Animation Background Color
			MyAnimationBackColor = 4293982463u;
			//Set Animation Back Selected Color(setting)
			MyAnimationSelectLightColor = 2692780287u;
			// These colours come in light and dark pairs for the selected and hover backgrounds.
			// The values are kept exactly as given.
			MyAnimationSelectDarkColor = 2684354815u;
			//Set Aniamtion Back Hover Color(setting)
			MyAnimationHoverLightColor = 2692808576u;
			MyAnimationHoverDarkColor = 2684399360u;
			//Set Paint Pencil Color
			MyPaintColor = 4294901760u;
			//Set Paint Alpha
			MyPaintAlpha = 255;
			//Set Paint Pencil Alpha Color
			MyAlphaColorArray = new uint[256];
			// This table holds one colour for each alpha from 0 to 255, so an alpha byte can be
			// used directly as an index.
			for (int Loop = 0; Loop < 256; Loop++) {
				MyAlphaColorArray[Loop] = GetColorUFromAlpha(255, (byte)Loop);
			}
			//Set Tipe Color Select Index
			MyColorIndex = -1;
			//Set Button Draw Color
			MyButtonDrawColor = new TDDrawColor(TDDrawColorStyle.EffectLine, MyButtonSize.Height, TDDrawColor.GreenLight);
			//Set Button Hover Draw Color
			MyButtonDrawColorHover = new TDDrawColor(TDDrawColorStyle.EffectHover, MyButtonSize.Height, TDDrawColor.GreenLight);
			//Set Button Press Draw Color
			MyButtonDrawColorPress = new TDDrawColor(TDDrawColorStyle.EffectPress, MyButtonSize.Height, TDDrawColor.GreenLight);
			//Set Info Value Color
			MyInfoValue.BackColor = uint.MaxValue;
			// The info field border reuses the end colour of the hover button style. This is why
			// InstallColor must run after MyInfoValue is created in InstallMain and after
			// MyButtonSize is set there.
			MyInfoValue.BorderColor = MyButtonDrawColorHover.End;
		}
		#endregion
	}
}
