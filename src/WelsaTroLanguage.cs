/*
 * Supplies the picture editor's screen texts in German or English, chosen by a two-letter language
 * code. The integer constants are slot numbers into ten separate string arrays, one per screen
 * area, and each area's numbering restarts at 0, so a constant only means something with the array
 * of its own area. Each public array property builds its array on first read through a private Set
 * method, which allocates a fixed-length array and fills it through a switch that sends "de" to
 * German and every other code to English. The static constructor takes the code from the current
 * culture, and assigning the language property clears all ten caches so each table is rebuilt on
 * its next read.
 */
namespace WelsaTro
{
  using System;

  /// <summary>Language dependent settings for WelsaTro</summary>
  public class WelsaTroLanguage
  {
    // --------------------------------------------------------------------

    public const int PicturePaintWindowTitel = 0;
    /// <summary>
    /// Window keys index PicturePaintWindowText, whose array has 20 slots. The title key just above
    /// takes 0 and the keys run without gaps to 14, so a new window key may use 15 to 19 as things
    /// stand; a value of 20 or more first needs the length in SetPicturePaintWindowText raised, or
    /// its assignment there throws IndexOutOfRangeException.
    /// </summary>
    public const int PicturePaintWindowToolApply = 1;
    /// <summary>
    /// Being const, every key is copied into the compiled code that uses it, so renumbering a key
    /// only reaches another assembly after that assembly is rebuilt. Reading a key also never runs
    /// the static constructor; only touching the properties or fields does.
    /// </summary>
    public const int PicturePaintWindowToolTipApply = 2;
    public const int PicturePaintWindowToolTipProject = 3;
    public const int PicturePaintWindowToolTipSetting = 4;
    public const int PicturePaintWindowToolTipPaint = 5;
    public const int PicturePaintWindowToolTipImage = 6;
    public const int PicturePaintWindowToolTipText = 7;
    public const int PicturePaintWindowToolTipZoom = 8;
    /// <summary>
    /// Values are written out by hand rather than counted, so inserting a key between 9 and 10
    /// would mean renumbering every later window key and checking the 20-slot length again.
    /// </summary>
    public const int PicturePaintWindowToolTipRestoreBackward = 9;
    public const int PicturePaintWindowToolTipRestoreForward = 10;
    /// <summary>
    /// Keys 11 to 14 hold whole sentences (three save questions and one file-format message), while
    /// 0 to 10 are short titles and tips; both language branches fill all fifteen.
    /// </summary>
    public const int PicturePaintWindowMessageSaveWorkFile = 11;
    public const int PicturePaintWindowMessageSaveProjectFile = 12;
    public const int PicturePaintWindowMessageSaveProjectFolder = 13;
    public const int PicturePaintWindowMessageWrongFileFormat = 14;

    /// <summary>
    /// Control keys index PicturePaintControlText, a 175-slot array filled at 0 to 170. Because
    /// keys of other areas, such as PicturePaintWindowTitel, also equal 0, the compiler cannot
    /// catch a key paired with the wrong array: PicturePaintControlText[PicturePaintWindowTitel]
    /// returns the colour-picker tip "Get color from the image" rather than a title.
    /// </summary>
    public const int PicturePaintControlToolTipColor = 0;
    public const int PicturePaintControlToolTipFill = 1;
    public const int PicturePaintControlToolTipFillRect = 2;
    public const int PicturePaintControlToolTipFillRectRound = 3;
    public const int PicturePaintControlToolTipFillEllipse = 4;
    public const int PicturePaintControlToolTipRect = 5;
    public const int PicturePaintControlToolTipRectRound = 6;
    public const int PicturePaintControlToolTipEllipse = 7;
    public const int PicturePaintControlToolTipLine = 8;
    public const int PicturePaintControlToolTipPixel = 9;
    /// <summary>
    /// Key 10 starts the button tips and continues the count from the tool tips without a gap, so
    /// only the ToolTip or ButtonTip part of a name tells the two kinds apart.
    /// </summary>
    public const int PicturePaintControlButtonTipAlpha = 10;
    public const int PicturePaintControlButtonTipOver = 11;
    public const int PicturePaintControlButtonTipMultiColor = 12;
    public const int PicturePaintControlButtonTipEllipse = 13;
    public const int PicturePaintControlButtonTipPreview = 14;
    public const int PicturePaintControlButtonTipPreviewInsert = 15;
    public const int PicturePaintControlButtonTipPreviewCopy = 16;
    public const int PicturePaintControlButtonTipPreviewRemove = 17;
    public const int PicturePaintControlButtonTipMultiColorRotation = 18;
    public const int PicturePaintControlButtonTipClipboard = 19;
    /// <summary>
    /// Clipboard errors are spread over 20, 21, 22 and, further down, 33, so they do not form one
    /// contiguous range of slots.
    /// </summary>
    public const int PicturePaintControlMessageClipboardObjectError = 20;
    public const int PicturePaintControlMessageClipboardImageError = 21;
    public const int PicturePaintControlMessageClipboardTextError = 22;
    /// <summary>
    /// Image tool tips take 23 to 25 and image button tips 26 to 32. The aspect-ratio text at 27
    /// matches key 143 and the settings panel's aspect-ratio key word for word, yet each has its
    /// own slot, so editing one text leaves the others unchanged.
    /// </summary>
    public const int PicturePaintControlImageToolTipClip = 23;
    public const int PicturePaintControlImageToolTipPosition = 24;
    public const int PicturePaintControlImageToolTipRotation = 25;
    public const int PicturePaintControlImageButtonTipResizeSmall = 26;
    public const int PicturePaintControlImageButtonTipAspectRatio = 27;
    public const int PicturePaintControlImageButtonTipCut = 28;
    public const int PicturePaintControlImageButtonTipInsert = 29;
    public const int PicturePaintControlImageButtonTipCopy = 30;
    public const int PicturePaintControlImageButtonTipRemove = 31;
    public const int PicturePaintControlImageButtonTipToGroup = 32;
    public const int PicturePaintControlMessageClipboardAlphaError = 33;
    public const int PicturePaintControlSettingButtonTipSelect = 34;
    public const int PicturePaintControlSettingButtonTipInsert = 35;
    public const int PicturePaintControlSettingButtonTipCopy = 36;
    public const int PicturePaintControlSettingButtonTipRemove = 37;
    public const int PicturePaintControlSettingInfoImageCreate = 38;
    public const int PicturePaintControlValueTipPosX = 39;
    public const int PicturePaintControlValueTipPosY = 40;
    public const int PicturePaintControlValueTipWidth = 41;
    public const int PicturePaintControlValueTipHeight = 42;
    public const int PicturePaintControlInfoNoProject = 43;
    public const int PicturePaintControlInfoNoFile = 44;
    public const int PicturePaintControlInfoNoImage = 45;
    /// <summary>
    /// Keys 46 to 53 are plural category headings and 54 to 63 the matching singular file labels.
    /// In English 49 reads "Sounds" and 56 "Sound", but in German both are "Musik", so that pair
    /// differs in only one language.
    /// </summary>
    public const int PicturePaintControlInfoProject = 46;
    public const int PicturePaintControlInfoImage = 47;
    public const int PicturePaintControlInfoVideo = 48;
    public const int PicturePaintControlInfoSound = 49;
    public const int PicturePaintControlInfoAnimation = 50;
    public const int PicturePaintControlInfoVarious = 51;
    /// <summary>
    /// InfoWorkSpace (52) and InfoFileWorkSpace (62) carry identical texts in both languages, as do
    /// InfoRestore (53) and InfoFileRestore (63); they remain separate slots, so changing one text
    /// does not change its twin.
    /// </summary>
    public const int PicturePaintControlInfoWorkSpace = 52;
    public const int PicturePaintControlInfoRestore = 53;
    public const int PicturePaintControlInfoFileImage = 54;
    public const int PicturePaintControlInfoFileVideo = 55;
    public const int PicturePaintControlInfoFileSound = 56;
    public const int PicturePaintControlInfoFileAnimation = 57;
    public const int PicturePaintControlInfoFileVarious = 58;
    /// <summary>
    /// ImageSize, Duration and Size (59 to 61) sit between the file-kind labels and the memory
    /// labels; the image-format label of this family is key 170, declared at the very end.
    /// </summary>
    public const int PicturePaintControlInfoFileImageSize = 59;
    public const int PicturePaintControlInfoFileDuration = 60;
    public const int PicturePaintControlInfoFileSize = 61;
    public const int PicturePaintControlInfoFileWorkSpace = 62;
    public const int PicturePaintControlInfoFileRestore = 63;
    public const int PicturePaintControlTextToolTipPosition = 64;
    public const int PicturePaintControlTextToolTipRotation = 65;
    public const int PicturePaintControlTextButtonTipInsert = 66;
    public const int PicturePaintControlTextButtonTipCopy = 67;
    public const int PicturePaintControlTextButtonTipRemove = 68;
    /// <summary>
    /// Format descriptions run 69 to 74. BMP (69) and ICON (168) carry the same text, and so do TIF
    /// (71) and PNG (72), in each language.
    /// </summary>
    public const int PicturePaintControlImageFormatInfoBMP = 69;
    public const int PicturePaintControlImageFormatInfoTDP = 70;
    public const int PicturePaintControlImageFormatInfoTIF = 71;
    public const int PicturePaintControlImageFormatInfoPNG = 72;
    public const int PicturePaintControlImageFormatInfoJPG = 73;
    /// <summary>
    /// Unknown (74) describes an image file kept in its original state, which is a different slot
    /// from UnknownFormatName (81), the bare word "Unknown" or "Unbekannt".
    /// </summary>
    public const int PicturePaintControlImageFormatInfoUnknown = 74;
    /// <summary>
    /// Two project-format descriptions follow: 75 for the complete project folder and 76 for a
    /// simple file archive.
    /// </summary>
    public const int PicturePaintControlProjectFormatInfoFull = 75;
    public const int PicturePaintControlProjectFormatInfoSimple = 76;
    public const int PicturePaintControlFileFormatInfoVideo = 77;
    public const int PicturePaintControlFileFormatInfoSound = 78;
    public const int PicturePaintControlFileFormatInfoAnimation = 79;
    public const int PicturePaintControlFileFormatInfoVarious = 80;
    public const int PicturePaintControlUnknownFormatName = 81;
    public const int PicturePaintControlSaveOverrideName = 82;
    /// <summary>
    /// Messages 83 to 90 are complete error sentences; 83 to 86 concern project files and 87 to 90
    /// files in general.
    /// </summary>
    public const int PicturePaintControlMessageProjectCreateError = 83;
    public const int PicturePaintControlMessageProjectWriteError = 84;
    public const int PicturePaintControlMessageProjectVersionError = 85;
    public const int PicturePaintControlMessageProjectUnknownError = 86;
    public const int PicturePaintControlMessageFileSaveError = 87;
    public const int PicturePaintControlMessageFileOpenError = 88;
    public const int PicturePaintControlMessageFileLoadError = 89;
    public const int PicturePaintControlMessageFileImageError = 90;
    /// <summary>
    /// Project tips run 91 to 100, then 101 and 102 are default names. Text 102 ("Neue Datei" or
    /// "new file") equals PicturePaintProjectPanelNewFileName, but that key is 22 in the
    /// project-panel array, not 102.
    /// </summary>
    public const int PicturePaintControlProjectToolTipPreview = 91;
    /// <summary>
    /// The .tdp and .tda extensions named in text 92 also appear in the settings-panel thumbnail
    /// tip; they are only words here, nothing in this class checks a file.
    /// </summary>
    public const int PicturePaintControlProjectToolTipFilePreview = 92;
    public const int PicturePaintControlProjectButtonTipNew = 93;
    public const int PicturePaintControlProjectButtonTipNewImage = 94;
    public const int PicturePaintControlProjectButtonTipNewAnimation = 95;
    public const int PicturePaintControlProjectButtonTipOpen = 96;
    public const int PicturePaintControlProjectButtonTipSave = 97;
    public const int PicturePaintControlProjectButtonTipPlay = 98;
    public const int PicturePaintControlProjectButtonTipRemove = 99;
    public const int PicturePaintControlProjectInfoFileCreate = 100;
    public const int PicturePaintControlProjectNewProjectName = 101;
    public const int PicturePaintControlProjectNewFileName = 102;
    /// <summary>
    /// Animation keys fill 103 to 163, the largest block in this array: play, select, position,
    /// image and sound texts in that order.
    /// </summary>
    public const int PicturePaintControlAnimateToolTipPlay = 103;
    public const int PicturePaintControlAnimateToolTipSelect = 104;
    public const int PicturePaintControlAnimateToolTipImage = 105;
    public const int PicturePaintControlAnimateToolTipSound = 106;
    public const int PicturePaintControlAnimatePlayButtonTipTime = 107;
    public const int PicturePaintControlAnimatePlayButtonTipPlay = 108;
    public const int PicturePaintControlAnimatePlayButtonTipStop = 109;
    public const int PicturePaintControlAnimatePlayButtonTipLast = 110;
    public const int PicturePaintControlAnimatePlayButtonTipNext = 111;
    public const int PicturePaintControlAnimateSelectButtonTipChanged = 112;
    public const int PicturePaintControlAnimateSelectButtonTipInsert = 113;
    public const int PicturePaintControlAnimateSelectButtonTipCopy = 114;
    public const int PicturePaintControlAnimateSelectButtonTipRemove = 115;
    /// <summary>
    /// PositionValueTipIndex (116) reads "Image number in the animation" in English but "Bildnummer
    /// in der Darstellung" in German; the branches are not word-for-word translations, so check
    /// both when editing.
    /// </summary>
    public const int PicturePaintControlAnimatePositionValueTipIndex = 116;
    /// <summary>
    /// PositionValueTipBegin (117) and PositionTipBegin (120) are different keys; in German both
    /// read "Anfang des Darstellungsbereich", while in English they differ only by "the".
    /// </summary>
    public const int PicturePaintControlAnimatePositionValueTipBegin = 117;
    public const int PicturePaintControlAnimatePositionValueTipCount = 118;
    public const int PicturePaintControlAnimatePositionValueTipNumber = 119;
    public const int PicturePaintControlAnimatePositionTipBegin = 120;
    public const int PicturePaintControlAnimatePositionTipEnd = 121;
    public const int PicturePaintControlAnimatePositionTipZoom = 122;
    public const int PicturePaintControlAnimateImageToolTipSelect = 123;
    public const int PicturePaintControlAnimateImageToolTipLevel = 124;
    public const int PicturePaintControlAnimateImageToolTipMove = 125;
    public const int PicturePaintControlAnimateImageToolTipPosition = 126;
    public const int PicturePaintControlAnimateImageToolTipSize = 127;
    public const int PicturePaintControlAnimateImageToolTipItem = 128;
    /// <summary>
    /// Image button tips 129 to 159 come in families: level, move, position, size and item. The
    /// move, position, size and item families each list a single-position key before a range key,
    /// for example 134 and 135 for moving.
    /// </summary>
    public const int PicturePaintControlAnimateImageButtonTipSelectCopy = 129;
    /// <summary>
    /// Level keys run from foreground (130) through one step forward (131) and one step back (132)
    /// to background (133), so their texts grow further toward the background as the value rises.
    /// </summary>
    public const int PicturePaintControlAnimateImageButtonTipLevelForeground = 130;
    public const int PicturePaintControlAnimateImageButtonTipLevelForegroundStep = 131;
    public const int PicturePaintControlAnimateImageButtonTipLevelBackgroundStep = 132;
    public const int PicturePaintControlAnimateImageButtonTipLevelBackground = 133;
    public const int PicturePaintControlAnimateImageButtonTipMoveSingle = 134;
    public const int PicturePaintControlAnimateImageButtonTipMoveRange = 135;
    public const int PicturePaintControlAnimateImageButtonTipMoveHide = 136;
    public const int PicturePaintControlAnimateImageButtonTipMoveVisible = 137;
    public const int PicturePaintControlAnimateImageButtonTipPositionSingle = 138;
    public const int PicturePaintControlAnimateImageButtonTipPositionRange = 139;
    public const int PicturePaintControlAnimateImageButtonTipPositionStep = 140;
    public const int PicturePaintControlAnimateImageButtonTipPositionBegin = 141;
    public const int PicturePaintControlAnimateImageButtonTipPositionEnd = 142;
    /// <summary>
    /// Size keys 143 to 147 are option tips (aspect ratio, centre and three quality levels from
    /// fast to high), and 148 to 151 are the scope tips single, range, begin and end.
    /// </summary>
    public const int PicturePaintControlAnimateImageButtonTipSizeAspectRatio = 143;
    public const int PicturePaintControlAnimateImageButtonTipSizeCenter = 144;
    public const int PicturePaintControlAnimateImageButtonTipSizeFast = 145;
    public const int PicturePaintControlAnimateImageButtonTipSizeQuality = 146;
    public const int PicturePaintControlAnimateImageButtonTipSizeHighQuality = 147;
    public const int PicturePaintControlAnimateImageButtonTipSizeSingle = 148;
    public const int PicturePaintControlAnimateImageButtonTipSizeRange = 149;
    public const int PicturePaintControlAnimateImageButtonTipSizeBegin = 150;
    public const int PicturePaintControlAnimateImageButtonTipSizeEnd = 151;
    public const int PicturePaintControlAnimateImageButtonTipItemSetting = 152;
    public const int PicturePaintControlAnimateImageButtonTipItemSingle = 153;
    public const int PicturePaintControlAnimateImageButtonTipItemRange = 154;
    public const int PicturePaintControlAnimateImageButtonTipItemBegin = 155;
    public const int PicturePaintControlAnimateImageButtonTipItemEnd = 156;
    public const int PicturePaintControlAnimateImageButtonTipItemApply = 157;
    /// <summary>
    /// ItemNeg (158) and ItemPos (159) match in meaning the animation panel's SettingItemNeg and
    /// SettingItemPos, which are 11 and 12 in that panel's own array, not here.
    /// </summary>
    public const int PicturePaintControlAnimateImageButtonTipItemNeg = 158;
    public const int PicturePaintControlAnimateImageButtonTipItemPos = 159;
    public const int PicturePaintControlAnimateSoundButtonTipApply = 160;
    public const int PicturePaintControlAnimateSoundButtonTipRemove = 161;
    public const int PicturePaintControlAnimateTextImageStop = 162;
    public const int PicturePaintControlAnimateTextSoundStop = 163;
    /// <summary>
    /// Default names 164 and 165 differ from the animation panel's DefaultImageName (45) in English
    /// capitalisation: "new image" here, "New Image" there, while German uses "Neues Bild" for
    /// both.
    /// </summary>
    public const int PicturePaintControlDefaultImageName = 164;
    public const int PicturePaintControlDefaultAnimateName = 165;
    /// <summary>
    /// Keys 166 to 170 are declared after 165 and continue the count. FileFormatInfoGif (166) and
    /// ImageFormatInfoGIF (167) differ in name only by letter case, yet are separate slots with
    /// different texts. The next free control key is 171, and 171 to 174 still fit the 175-slot
    /// array.
    /// </summary>
    public const int PicturePaintControlFileFormatInfoGif = 166;
    public const int PicturePaintControlImageFormatInfoGIF = 167;
    public const int PicturePaintControlImageFormatInfoICON = 168;
    public const int PicturePaintControlProjectButtonTipInfo = 169;
    /// <summary>
    /// 170 is the highest control key, and the last assignment of each branch in
    /// SetPicturePaintControlText writes it.
    /// </summary>
    public const int PicturePaintControlInfoFileImageFormat = 170;
    /// <summary>
    /// Project-panel keys index PicturePaintProjectPanelText (25 slots) and start again at 0,
    /// filling 0 to 22; 23 and 24 are free before the length in SetPicturePaintProjectPanelText
    /// must grow.
    /// </summary>
    public const int PicturePaintProjectPanelColumnName = 0;
    public const int PicturePaintProjectPanelColumnMemory = 1;
    public const int PicturePaintProjectPanelColumnTipPreview = 2;
    public const int PicturePaintProjectPanelColumnTipExtention = 3;
    public const int PicturePaintProjectPanelColumnTipImageSize = 4;
    /// <summary>
    /// Three memory columns (5 to 7) follow the size tip. In English 6 reads "Memory", the same as
    /// column 1, so both slots show identical English text, while German separates them as
    /// "Speicher" and "Arbeitsspeicher".
    /// </summary>
    public const int PicturePaintProjectPanelColumnFileMemory = 5;
    public const int PicturePaintProjectPanelColumnWorkMemory = 6;
    public const int PicturePaintProjectPanelColumnRestoreMemory = 7;
    public const int PicturePaintProjectPanelColumnTipImageOpen = 8;
    public const int PicturePaintProjectPanelColumnTime = 9;
    public const int PicturePaintProjectPanelColumnTipTime = 10;
    /// <summary>
    /// Unlike the other panels, where the group help tip is key 0, here it is key 11, after the
    /// column keys; its text "Open help for the group" repeats those panels' slot 0.
    /// </summary>
    public const int PicturePaintProjectPanelGroupTipHelp = 11;
    public const int PicturePaintProjectPanelGroupWork = 12;
    public const int PicturePaintProjectPanelGroupFile = 13;
    public const int PicturePaintProjectPanelGroupProject = 14;
    public const int PicturePaintProjectPanelButtonTipImageWork = 15;
    public const int PicturePaintProjectPanelButtonTipFileWork = 16;
    public const int PicturePaintProjectPanelButtonTipProjectWork = 17;
    /// <summary>
    /// WorkToProject (18) and FileToWork (19) name moves in opposite directions between the work
    /// file and the project.
    /// </summary>
    public const int PicturePaintProjectPanelButtonTipWorkToProject = 18;
    public const int PicturePaintProjectPanelButtonTipFileToWork = 19;
    public const int PicturePaintProjectPanelLabelTipWorkInfo = 20;
    public const int PicturePaintProjectPanelLabelTipWorkTime = 21;
    public const int PicturePaintProjectPanelNewFileName = 22;
    /// <summary>
    /// Setting-panel keys index PicturePaintSettingPanelText (50 slots), again from 0; 0 to 45 are
    /// filled, leaving 46 to 49 free.
    /// </summary>
    public const int PicturePaintSettingPanelGroupTipHelp = 0;
    public const int PicturePaintSettingPanelGroupImage = 1;
    public const int PicturePaintSettingPanelGroupMain = 2;
    public const int PicturePaintSettingPanelGroupWorkSpace = 3;
    public const int PicturePaintSettingPanelImageButtonTipAspectRatio = 4;
    public const int PicturePaintSettingPanelImageButtonTipContent = 5;
    public const int PicturePaintSettingPanelImageButtonTipContentFast = 6;
    public const int PicturePaintSettingPanelImageButtonTipApply = 7;
    /// <summary>
    /// Crop-or-extend tips 8 to 11 go left, right, top, bottom. Their texts state a range of -32000
    /// to 32000 pixels, and the resize tip at 7 states 1 to 32000, but this class only holds those
    /// words and checks no value.
    /// </summary>
    public const int PicturePaintSettingPanelImageButtonTipSizeLeft = 8;
    public const int PicturePaintSettingPanelImageButtonTipSizeRight = 9;
    public const int PicturePaintSettingPanelImageButtonTipSizeTop = 10;
    public const int PicturePaintSettingPanelImageButtonTipSizeBottom = 11;
    public const int PicturePaintSettingPanelImageButtonTipRotateLeft = 12;
    public const int PicturePaintSettingPanelImageButtonTipRotateRight = 13;
    public const int PicturePaintSettingPanelImageButtonTipRotateHorizontal = 14;
    public const int PicturePaintSettingPanelImageButtonTipRotateVertical = 15;
    public const int PicturePaintSettingPanelImageButtonTipExpandedColor = 16;
    public const int PicturePaintSettingPanelImageButtonTipBackColor = 17;
    /// <summary>
    /// Restore-delete appears twice: key 18 for the current image's restore data and key 20 for all
    /// restore data except the current image's, as the texts say.
    /// </summary>
    public const int PicturePaintSettingPanelImageButtonTipRestoreDelete = 18;
    public const int PicturePaintSettingPanelMainButtonTipImageColor = 19;
    public const int PicturePaintSettingPanelMainButtonTipRestoreDelete = 20;
    public const int PicturePaintSettingPanelImageLabelBackColor = 21;
    /// <summary>
    /// Workspace labels 22 to 27 and their tips 28 to 33 pair by adding 6, for example Useable 24
    /// and its tip 24 + 6 = 30. Nothing in this class depends on that spacing, so it holds only
    /// while both runs stay in step.
    /// </summary>
    public const int PicturePaintSettingPanelWorkSpaceLabelTotal = 22;
    public const int PicturePaintSettingPanelWorkSpaceLabelAvailable = 23;
    public const int PicturePaintSettingPanelWorkSpaceLabelUseable = 24;
    public const int PicturePaintSettingPanelWorkSpaceLabelDisplay = 25;
    public const int PicturePaintSettingPanelWorkSpaceLabelProject = 26;
    public const int PicturePaintSettingPanelWorkSpaceLabelFile = 27;
    public const int PicturePaintSettingPanelWorkSpaceLabelTipTotal = 28;
    public const int PicturePaintSettingPanelWorkSpaceLabelTipAvailable = 29;
    public const int PicturePaintSettingPanelWorkSpaceLabelTipUseable = 30;
    public const int PicturePaintSettingPanelWorkSpaceLabelTipDisplay = 31;
    public const int PicturePaintSettingPanelWorkSpaceLabelTipProject = 32;
    public const int PicturePaintSettingPanelWorkSpaceLabelTipFile = 33;
    /// <summary>
    /// Main image tips 34 to 38 quote limits (1 to 32000, 1 to 100000, 10 to 1000, 5 to 30); they
    /// are text only and enforce nothing.
    /// </summary>
    public const int PicturePaintSettingPanelMainImageTipNewSize = 34;
    public const int PicturePaintSettingPanelMainImageTipAnimate = 35;
    public const int PicturePaintSettingPanelMainImageTipAnimateTime = 36;
    public const int PicturePaintSettingPanelMainImageTipThumbnail = 37;
    public const int PicturePaintSettingPanelMainImageTipZoom = 38;
    /// <summary>
    /// Checkbox labels 39 and 40 pair with tips 41 and 42 by adding 2: thumbnail 39 with 41,
    /// clipboard 40 with 42.
    /// </summary>
    public const int PicturePaintSettingPanelMainCheckedThumbnail = 39;
    public const int PicturePaintSettingPanelMainCheckedClipboard = 40;
    public const int PicturePaintSettingPanelMainCheckedTipThumbnail = 41;
    public const int PicturePaintSettingPanelMainCheckedTipClipboard = 42;
    /// <summary>
    /// 43 is a yes-or-no question about low free memory; the grid keys 44 and 45 are numbered after
    /// it.
    /// </summary>
    public const int PicturePaintSettingPanelMessageWorkSpaceQuestion = 43;
    public const int PicturePaintSettingPanelMainButtonTipGridLines = 44;
    public const int PicturePaintSettingPanelMainSliderTipGridAlpha = 45;
    /// <summary>
    /// Drawing-panel keys index PicturePaintPanelText (35 slots) from 0; 0 to 26 are filled,
    /// leaving 27 to 34 free.
    /// </summary>
    public const int PicturePaintPanelGroupTipHelp = 0;
    public const int PicturePaintPanelGroupSetting = 1;
    public const int PicturePaintPanelGroupRound = 2;
    public const int PicturePaintPanelGroupColor = 3;
    public const int PicturePaintPanelGroupUserColor = 4;
    public const int PicturePaintPanelSettingTipLineSize = 5;
    public const int PicturePaintPanelRoundTipWidth = 6;
    public const int PicturePaintPanelRoundTipHeight = 7;
    public const int PicturePaintPanelRotationTipAngle = 8;
    public const int PicturePaintPanelRotationButtonTipLever = 9;
    public const int PicturePaintPanelColorButtonTipInsert = 10;
    /// <summary>
    /// Alpha (11) and RGB (12) tips quote component ranges of 0 to 255, one byte per component; the
    /// figures are only text here.
    /// </summary>
    public const int PicturePaintPanelColorButtonTipAlpha = 11;
    public const int PicturePaintPanelColorButtonTipRGB = 12;
    /// <summary>
    /// Gradient kinds 13 to 17 run linear, sine, round, round with light effect and custom mixer.
    /// </summary>
    public const int PicturePaintPanelColorButtonTipLinear = 13;
    public const int PicturePaintPanelColorButtonTipSinus = 14;
    public const int PicturePaintPanelColorButtonTipRound = 15;
    public const int PicturePaintPanelColorButtonTipRoundExtra = 16;
    public const int PicturePaintPanelColorButtonTipMixer = 17;
    /// <summary>
    /// Colour-stop tips 18 to 21 go begin, light effect, middle, end; slider 22 positions the light
    /// effect between the first and middle colours, the stop edited through 19.
    /// </summary>
    public const int PicturePaintPanelColorButtonTipBegin = 18;
    public const int PicturePaintPanelColorButtonTipBetween = 19;
    public const int PicturePaintPanelColorButtonTipMiddle = 20;
    public const int PicturePaintPanelColorButtonTipEnd = 21;
    public const int PicturePaintPanelColorSliderTipFactorBetween = 22;
    public const int PicturePaintPanelColorSliderTipFactor = 23;
    public const int PicturePaintPanelUserColorButtonTipCopy = 24;
    public const int PicturePaintPanelUserColorButtonTipChoose = 25;
    public const int PicturePaintPanelUserColorButtonTipHide = 26;
    /// <summary>
    /// Image-panel keys index PicturePaintImagePanelText (30 slots) from 0; 0 to 21 are filled,
    /// leaving 22 to 29 free.
    /// </summary>
    public const int PicturePaintImagePanelGroupTipHelp = 0;
    public const int PicturePaintImagePanelGroupSetting = 1;
    public const int PicturePaintImagePanelGroupImage = 2;
    public const int PicturePaintImagePanelGroupItem = 3;
    public const int PicturePaintImagePanelSettingTipColor = 4;
    public const int PicturePaintImagePanelSettingTipAngle = 5;
    /// <summary>
    /// The lever tip 6 has the same text in both languages as the drawing panel's lever key 9,
    /// which lives in a different array.
    /// </summary>
    public const int PicturePaintImagePanelSettingTipLever = 6;
    public const int PicturePaintImagePanelButtonTipImageToGroup = 7;
    public const int PicturePaintImagePanelButtonTipImageInsert = 8;
    public const int PicturePaintImagePanelImageTipWidth = 9;
    public const int PicturePaintImagePanelImageTipHeight = 10;
    /// <summary>
    /// CountX (11) and CountY (12) are the horizontal and vertical numbers of sections, next to the
    /// section width and height at 9 and 10.
    /// </summary>
    public const int PicturePaintImagePanelImageTipCountX = 11;
    public const int PicturePaintImagePanelImageTipCountY = 12;
    public const int PicturePaintImagePanelColumnName = 13;
    public const int PicturePaintImagePanelColumnTipPreview = 14;
    public const int PicturePaintImagePanelColumnTipSize = 15;
    public const int PicturePaintImagePanelButtonTipGroupNew = 16;
    public const int PicturePaintImagePanelButtonTipGroupHide = 17;
    public const int PicturePaintImagePanelButtonTipGroupRemove = 18;
    public const int PicturePaintImagePanelButtonTipImageChoose = 19;
    public const int PicturePaintImagePanelNewGroupName = 20;
    /// <summary>
    /// Message 21 states a limit of 100 sections per group; the limit itself is not checked in this
    /// class.
    /// </summary>
    public const int PicturePaintImagePanelMessageMaxImages = 21;
    /// <summary>
    /// Text-panel keys index PicturePaintTextPanelText (35 slots) from 0; 0 to 27 are filled,
    /// leaving 28 to 34 free.
    /// </summary>
    public const int PicturePaintTextPanelGroupTipHelp = 0;
    public const int PicturePaintTextPanelGroupSetting = 1;
    public const int PicturePaintTextPanelGroupText = 2;
    public const int PicturePaintTextPanelGroupFont = 3;
    public const int PicturePaintTextPanelGroupColor = 4;
    public const int PicturePaintTextPanelGroupUserFont = 5;
    public const int PicturePaintTextPanelGroupUserColor = 6;
    public const int PicturePaintTextPanelColumnName = 7;
    public const int PicturePaintTextPanelColumnTipOK = 8;
    public const int PicturePaintTextPanelColumnTipSize = 9;
    public const int PicturePaintTextPanelColumnTipPreview = 10;
    public const int PicturePaintTextPanelColumnTipStyles = 11;
    /// <summary>
    /// Style names 12 to 16 run normal, bold, italic, underline, strikeout as plain consecutive
    /// slots, not bit flags, so naming a combined style means reading several slots.
    /// </summary>
    public const int PicturePaintTextPanelStyleNormal = 12;
    public const int PicturePaintTextPanelStyleBold = 13;
    public const int PicturePaintTextPanelStyleItalic = 14;
    public const int PicturePaintTextPanelStyleUnderline = 15;
    public const int PicturePaintTextPanelStyleStrikeout = 16;
    /// <summary>
    /// Text 17 limits rotation to 0 to 360 degrees only as wording.
    /// </summary>
    public const int PicturePaintTextPanelImageTipRotation = 17;
    public const int PicturePaintTextPanelButtonTipRotateLever = 18;
    public const int PicturePaintTextPanelButtonTipTextEdit = 19;
    public const int PicturePaintTextPanelButtonTipTextApply = 20;
    public const int PicturePaintTextPanelButtonTipFontInsert = 21;
    public const int PicturePaintTextPanelButtonTipFontChoose = 22;
    public const int PicturePaintTextPanelButtonTipColorInsert = 23;
    public const int PicturePaintTextPanelButtonTipColorChoose = 24;
    public const int PicturePaintTextPanelButtonTipUserFontRemove = 25;
    public const int PicturePaintTextPanelButtonTipUserColorSelection = 26;
    public const int PicturePaintTextPanelLabelTipFontInfo = 27;
    /// <summary>
    /// Animation-panel keys index PicturePaintAnimationPanelText (50 slots) from 0; 0 to 46 are
    /// filled, leaving 47 to 49 free.
    /// </summary>
    public const int PicturePaintAnimationPanelGroupTipHelp = 0;
    public const int PicturePaintAnimationPanelGroupSetting = 1;
    public const int PicturePaintAnimationPanelGroupSound = 2;
    public const int PicturePaintAnimationPanelGroupImage = 3;
    /// <summary>
    /// Setting tips 4 to 8 quote limits such as 1 to 100000 frames and 15 ms per tick unit; tick
    /// text 6 is identical in both languages to the settings panel's key 36, in another array.
    /// </summary>
    public const int PicturePaintAnimationPanelLabelTipSettingTime = 4;
    public const int PicturePaintAnimationPanelImageTipSettingFrames = 5;
    public const int PicturePaintAnimationPanelImageTipSettingTick = 6;
    public const int PicturePaintAnimationPanelImageTipSettingStep = 7;
    public const int PicturePaintAnimationPanelImageTipSettingItem = 8;
    public const int PicturePaintAnimationPanelImageTipImageWidth = 9;
    public const int PicturePaintAnimationPanelImageTipImageCount = 10;
    public const int PicturePaintAnimationPanelButtonTipSettingItemNeg = 11;
    public const int PicturePaintAnimationPanelButtonTipSettingItemPos = 12;
    public const int PicturePaintAnimationPanelButtonTipSoundProject = 13;
    public const int PicturePaintAnimationPanelButtonTipSoundItem = 14;
    public const int PicturePaintAnimationPanelButtonTipSoundGroup = 15;
    public const int PicturePaintAnimationPanelButtonTipSoundPlay = 16;
    public const int PicturePaintAnimationPanelButtonTipSoundRemove = 17;
    public const int PicturePaintAnimationPanelButtonTipSoundInsert = 18;
    public const int PicturePaintAnimationPanelButtonTipImageProject = 19;
    public const int PicturePaintAnimationPanelButtonTipImageItem = 20;
    public const int PicturePaintAnimationPanelButtonTipImageGroup = 21;
    public const int PicturePaintAnimationPanelButtonTipImageApply = 22;
    public const int PicturePaintAnimationPanelButtonTipImageRemove = 23;
    public const int PicturePaintAnimationPanelButtonTipImageInsert = 24;
    public const int PicturePaintAnimationPanelButtonTipImageSelect = 25;
    /// <summary>
    /// Sound columns take 26 to 31 and image columns 32 to 41; name and count headers repeat across
    /// the two runs, "Name" at 26 and 33, "Anzahl" or "Number" at 29 and 38.
    /// </summary>
    public const int PicturePaintAnimationPanelColumnSoundName = 26;
    public const int PicturePaintAnimationPanelColumnSoundTime = 27;
    public const int PicturePaintAnimationPanelColumnTipSoundTime = 28;
    public const int PicturePaintAnimationPanelColumnSoundCount = 29;
    public const int PicturePaintAnimationPanelColumnTipSoundCount = 30;
    public const int PicturePaintAnimationPanelColumnTipSoundHide = 31;
    public const int PicturePaintAnimationPanelColumnTipImagePreview = 32;
    public const int PicturePaintAnimationPanelColumnImageName = 33;
    public const int PicturePaintAnimationPanelColumnImageSize = 34;
    public const int PicturePaintAnimationPanelColumnTipImageSize = 35;
    public const int PicturePaintAnimationPanelColumnImageGroup = 36;
    public const int PicturePaintAnimationPanelColumnTipImageGroup = 37;
    public const int PicturePaintAnimationPanelColumnImageCount = 38;
    public const int PicturePaintAnimationPanelColumnTipImageCount = 39;
    public const int PicturePaintAnimationPanelColumnTipImageSelect = 40;
    public const int PicturePaintAnimationPanelColumnTipImageHide = 41;
    /// <summary>
    /// Messages 42 to 44: 42 and 43 report a failed image swap, 44 asks whether to open an image
    /// despite low free memory.
    /// </summary>
    public const int PicturePaintAnimationPanelMessageChangedImage = 42;
    public const int PicturePaintAnimationPanelMessageChangedImageSize = 43;
    public const int PicturePaintAnimationPanelMessageOutOfMemory = 44;
    /// <summary>
    /// 45 is a default image name and 46 the label for a multi-image selection; in both languages
    /// 46 equals the group heading at 3.
    /// </summary>
    public const int PicturePaintAnimationPanelDefaultImageName = 45;
    public const int PicturePaintAnimationPanelMultiSelectImages = 46;
    /// <summary>
    /// Palette keys 0 to 2 index the 5-slot PicturePaintPaletteControlText, leaving 3 and 4 free.
    /// </summary>
    public const int PicturePaintPaletteControlButtonTipInsert = 0;
    public const int PicturePaintPaletteControlButtonTipCopy = 1;
    public const int PicturePaintPaletteControlButtonTipRemove = 2;
    /// <summary>
    /// The group control has a single key, 0, in a 5-slot array, so slots 1 to 4 stay null.
    /// </summary>
    public const int PicturePaintImageGroupControlButtonTipRemove = 0;

    // --------------------------------------------------------------------
    // Properties
    // --------------------------------------------------------------------

    /// <summary>Get or set the two letter ISO language name</summary>
    static public string TwoLetterISOLanguageName
    {
      // Returns the code as last stored, either by the static constructor from
      // CultureInfo.CurrentCulture or by the setter; it is not normalised, so it is whatever
      // string was assigned, null included.
      get { return MyTwoLetterISOLanguageName; }
      // Matching later is an ordinal, case-sensitive switch on the exact string: "de" gives
      // German, while "DE", "de-DE", null or any other value fall to the English default.
      // Assigning clears the caches even when the new value equals the old one, so every table is
      // rebuilt on its next read.
      set
      {
        // Nothing is translated here; the Set methods read this field when each array is next
        // requested, so the change takes effect lazily, table by table.
        MyTwoLetterISOLanguageName = value;

        // update all language tables
        MyPicturePaintWindowText = null;
        // Nulling the fields, rather than refilling the existing arrays, means a caller that kept
        // a reference from an earlier read still holds the old-language array; only a fresh read
        // of the property returns the new texts, because the Set method sees a null field and
        // allocates a new array.
        MyPicturePaintControlText = null;
        MyPicturePaintProjectPanelText = null;
        MyPicturePaintSettingPanelText = null;
        MyPicturePaintPanelText = null;
        MyPicturePaintImagePanelText = null;
        MyPicturePaintTextPanelText = null;
        MyPicturePaintAnimationPanelText = null;
        MyPicturePaintPaletteControlText = null;
        // All ten caches are listed in this setter; a table added later but left out of this list
        // would keep its first language after a switch.
        MyPicturePaintImageGroupControlText = null;
      }
    }

    /// <summary>Get the texts for the picture form</summary>
    static public string[] PicturePaintWindowText
    {
      // Lazy pattern shared by all ten properties: the first read after start-up or after a
      // language change calls the matching Set method, which allocates, stores and fills the
      // array; later reads return that same instance, so a caller writing into it changes what
      // every other caller sees.
      get
      {
        // Null is the only "not built" marker, which is why the language setter clears the fields
        // by assigning null.
        if (MyPicturePaintWindowText == null)
        {
          // The Set method writes the field itself, so nothing is taken from a return value here.
          SetPicturePaintWindowText();
        }
        // The array has 20 slots; slots 15 to 19 hold null in either language.
        return MyPicturePaintWindowText;
      }
    }

    /// <summary>Get the texts for the picture controls</summary>
    static public string[] PicturePaintControlText
    {
      get
      {
        // Example: with code "de", slot PicturePaintControlDefaultImageName (164) of the built
        // array reads "Neues Bild"; with any other code it reads "new image".
        if (MyPicturePaintControlText == null)
        { 
          SetPicturePaintControlText();
        }
        // Slots 171 to 174 of this 175-slot array are never assigned and read as null.
        return MyPicturePaintControlText;
      }
    }

    /// <summary>Get the texts for the project panel</summary>
    static public string[] PicturePaintProjectPanelText
    {
      get
      {
        // Built on first read into 25 slots; slots 23 and 24 hold null.
        if (MyPicturePaintProjectPanelText == null)
        {
          SetPicturePaintProjectPanelText();
        }
        // Group help is read from key 11 of this array, not 0 as in the other panels.
        return MyPicturePaintProjectPanelText;
      }
    }
    /// <summary>Get the texts for the settings panel</summary>
    static public string[] PicturePaintSettingPanelText
    {
      get
      {
        // Built on first read into 50 slots; slots 46 to 49 hold null.
        if (MyPicturePaintSettingPanelText == null)
        {
          SetPicturePaintSettingPanelText();
        }
        // Returns the settings-panel array, whose workspace labels and tips sit six slots apart.
        return MyPicturePaintSettingPanelText;
      }
    }

    /// <summary>Get the texts for the draw functions</summary>
    static public string[] PicturePaintPanelText
    {
      get
      {
        // Built on first read into 35 slots; slots 27 to 34 hold null.
        if (MyPicturePaintPanelText == null)
        {
          SetPicturePaintPanelText();
        }
        // Returns the drawing-panel array; indexing it with an image-panel key of the same value
        // gives an unrelated text, since both start at 0.
        return MyPicturePaintPanelText;
      }
    }

    /// <summary>Get the texts for the image rotation</summary>
    static public string[] PicturePaintImagePanelText
    {
      get
      {
        // Built on first read into 30 slots; slots 22 to 29 hold null.
        if (MyPicturePaintImagePanelText == null)
        {
          SetPicturePaintImagePanelText();
        }
        // Returns the image-panel array, whose lever text at 6 equals the drawing panel's lever
        // text at 9.
        return MyPicturePaintImagePanelText;
      }
    }

    /// <summary>Get the texts for the text edit</summary>
    static public string[] PicturePaintTextPanelText
    {
      get
      {
        // Built on first read into 35 slots; slots 28 to 34 hold null.
        if (MyPicturePaintTextPanelText == null)
        {
          SetPicturePaintTextPanelText();
        }
        // Returns the text-panel array, with the five style names at 12 to 16.
        return MyPicturePaintTextPanelText;
      }
    }

    /// <summary>Get the texts for the animation</summary>
    static public string[] PicturePaintAnimationPanelText
    {
      get
      {
        // Built on first read into 50 slots; slots 47 to 49 hold null.
        if (MyPicturePaintAnimationPanelText == null)
        {
          SetPicturePaintAnimationPanelText();
        }
        // Returns the animation-panel array; its tick tip at 6 matches the settings panel's key 36
        // in text only.
        return MyPicturePaintAnimationPanelText;
      }
    }

    /// <summary>Get the texts for the palette control</summary>
    static public string[] PicturePaintPaletteControlText
    {
      get
      {
        // Built on first read into 5 slots; only 0 to 2 get texts, so 3 and 4 are null.
        if (MyPicturePaintPaletteControlText == null)
        {
          SetPicturePaintPaletteControlText();
        }
        // Returns the palette array, whose paste tip at 0 differs from control key 19 in English
        // only by a capital C.
        return MyPicturePaintPaletteControlText;
      }
    }

    /// <summary>Get the texts for the group control</summary>
    static public string[] PicturePaintImageGroupControlText
    {
      get
      {
        // Built on first read into 5 slots with only slot 0 filled.
        if (MyPicturePaintImageGroupControlText == null)
        {
          SetPicturePaintImageGroupControlText();
        }
        // Returns the group-control array; any key other than 0 reads null.
        return MyPicturePaintImageGroupControlText;
      }
    }

    // --------------------------------------------------------------------
    // Attribute
    // --------------------------------------------------------------------
    static string MyTwoLetterISOLanguageName;
    /// <summary>
    /// The static constructor fills the language field from CultureInfo.CurrentCulture when the
    /// class is first used, so the starting language follows the culture current at that moment.
    /// The ten array fields below are caches, each written only by its own Set method and cleared
    /// only by the language setter; null means "not built for the current code".
    /// </summary>
    static string[] MyPicturePaintWindowText;
    /// <summary>
    /// Largest cache, 175 slots for the control keys.
    /// </summary>
    static string[] MyPicturePaintControlText;
    /// <summary>
    /// Cache of 25 slots for the project panel.
    /// </summary>
    static string[] MyPicturePaintProjectPanelText;
    /// <summary>
    /// Cache of 50 slots for the settings panel.
    /// </summary>
    static string[] MyPicturePaintSettingPanelText;
    /// <summary>
    /// Cache of 35 slots for the drawing panel.
    /// </summary>
    static string[] MyPicturePaintPanelText;
    /// <summary>
    /// Cache of 30 slots for the image panel.
    /// </summary>
    static string[] MyPicturePaintImagePanelText;
    /// <summary>
    /// Cache of 35 slots for the text panel.
    /// </summary>
    static string[] MyPicturePaintTextPanelText;
    /// <summary>
    /// Cache of 50 slots for the animation panel.
    /// </summary>
    static string[] MyPicturePaintAnimationPanelText;
    /// <summary>
    /// Cache of 5 slots for the palette control.
    /// </summary>
    static string[] MyPicturePaintPaletteControlText;
    /// <summary>
    /// Cache of 5 slots for the image group control, of which only slot 0 is used.
    /// </summary>
    static string[] MyPicturePaintImageGroupControlText;

    // --------------------------------------------------------------------
    // Constructors
    // --------------------------------------------------------------------

    /// <summary>Initialize the general attributes</summary>
    static WelsaTroLanguage()
    {
      // Language : eg "en","de","el","pl","ru"
      MyTwoLetterISOLanguageName = System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
    }

    // -----------------------------------------------------------------

    /// <summary>Get the texts for the edit window in the current language</summary>
    static private void SetPicturePaintWindowText()
    {
      // Reuses the cached array when one exists; reached from the getter, the field is null, so
      // the allocation below runs.
      string[] T = MyPicturePaintWindowText;
      if (T == null)
      {
        // 20 slots for 15 keys (0 to 14). The length, not the constants, decides which keys are
        // legal, so a window key of 20 or above would throw IndexOutOfRangeException in the
        // assignments below.
        T = new string[20];
        // Stored in the field before filling, so the getter returns this same instance once the
        // switch has filled it.
        MyPicturePaintWindowText = T;
      }

      // The branch is chosen at each rebuild from the current code; "de" is German and everything
      // else, including codes such as "fr" or "iv" for the invariant culture, gets English.
      switch (MyTwoLetterISOLanguageName)
      {
        // Only the exact lowercase code "de" reaches this branch; CultureInfo reports "de" for
        // regional German cultures such as de-AT or de-CH as well, so they all get these texts.
        case "de":
          {
            // German texts contain umlauts and ß written directly in the source, so the file must
            // be stored and compiled with an encoding that keeps them, such as UTF-8.
            T[PicturePaintWindowTitel] = "Bildbearbeitung";
            T[PicturePaintWindowToolApply] = "Übernehmen";
            T[PicturePaintWindowToolTipApply] = "Bild übernehmen";
            T[PicturePaintWindowToolTipProject] = "Projekt";
            T[PicturePaintWindowToolTipSetting] = "Einstellung";
            T[PicturePaintWindowToolTipPaint] = "Zeichnen";
            T[PicturePaintWindowToolTipImage] = "Bildverarbeitung";
            T[PicturePaintWindowToolTipText] = "Textverarbeitung";
            T[PicturePaintWindowToolTipZoom] = "Bild vergrößert anzeigen";
            T[PicturePaintWindowToolTipRestoreBackward] = "Wiederherstellen";
            T[PicturePaintWindowToolTipRestoreForward] = "Wiederherstellung zurücknehmen";
            T[PicturePaintWindowMessageSaveWorkFile] = "Möchten Sie die Arbeitsdatei speichern?";
            T[PicturePaintWindowMessageSaveProjectFile] = "Möchten Sie die Projektdatei speichern?";
            T[PicturePaintWindowMessageSaveProjectFolder] = "Möchten Sie die Projektmappe speichern?";
            // Last German window text, key 14; slots 15 to 19 receive nothing in either branch.
            T[PicturePaintWindowMessageWrongFileFormat] = "Das Dateiformat kann nicht übernommen werden.";
          }
          break;

        // The default covers every code other than "de", so English is also the fallback for
        // unknown or null codes; there is no separate "en" case.
        default: // en
          {
            // Worked case: with code "pl", the switch lands here and slot 0 becomes "Picture
            // Paint".
            T[PicturePaintWindowTitel] = "Picture Paint";
            T[PicturePaintWindowToolApply] = "Apply";
            T[PicturePaintWindowToolTipApply] = "Apply picture";
            T[PicturePaintWindowToolTipProject] = "Project";
            T[PicturePaintWindowToolTipSetting] = "Setting";
            T[PicturePaintWindowToolTipPaint] = "Drawing";
            T[PicturePaintWindowToolTipImage] = "Edit picture";
            T[PicturePaintWindowToolTipText] = "Edit text";
            T[PicturePaintWindowToolTipZoom] = "Picture enlarge";
            T[PicturePaintWindowToolTipRestoreBackward] = "Restore";
            T[PicturePaintWindowToolTipRestoreForward] = "Undo recovery";
            T[PicturePaintWindowMessageSaveWorkFile] = "Do you want to save the working file?";
            T[PicturePaintWindowMessageSaveProjectFile] = "Do you want to save the project file?";
            T[PicturePaintWindowMessageSaveProjectFolder] = "Do you want to save the project folder?";
            // Every key written in the German branch needs its English twin in this branch, or
            // that slot stays null for non-German codes.
            T[PicturePaintWindowMessageWrongFileFormat] = "The file format can not be accepted.";
          }
          break;
      } // end of switch
    }

    /// <summary>Set the texts for the picture controls in the current language</summary>
    static private void SetPicturePaintControlText()
    {
      // Same cache handling as the window table, applied to the largest table.
      string[] T = MyPicturePaintControlText;
      if (T == null)
      {
        // 175 slots for keys 0 to 170; a control key of 175 or more throws
        // IndexOutOfRangeException at its assignment, so raise this length together with any such
        // key.
        T = new string[175];
        // Published into the field before filling; the getter returns this instance.
        MyPicturePaintControlText = T;
      }

      // A language change followed by a read always lands here with a fresh array, so both
      // branches fill it from scratch.
      switch (MyTwoLetterISOLanguageName)
      {
        // German branch: 171 assignments, one for each key from 0 to 170, written in the order the
        // keys are declared.
        case "de":
          {
            T[PicturePaintControlToolTipColor] = "Farbe aus dem Bild holen";
            T[PicturePaintControlToolTipFill] = "Füllung zeichnen";
            T[PicturePaintControlToolTipFillRect] = "Gefülltes Rechteck zeichnen";
            T[PicturePaintControlToolTipFillRectRound] = "Gefülltes abgerundetes Rechteck zeichnen";
            T[PicturePaintControlToolTipFillEllipse] = "Gefüllte Ellipse zeichnen";
            T[PicturePaintControlToolTipRect] = "Rechteck zeichnen";
            T[PicturePaintControlToolTipRectRound] = "Abgerundetes Rechteck zeichnen";
            T[PicturePaintControlToolTipEllipse] = "Ellipse zeichnen";
            T[PicturePaintControlToolTipLine] = "Linie zeichnen";
            T[PicturePaintControlToolTipPixel] = "Punkt zeichnen";
            T[PicturePaintControlButtonTipAlpha] = "Durchsichtigkeit im Bild ändern und zeichnen";
            T[PicturePaintControlButtonTipOver] = "Über dem Bild zeichnen für transparente Farben";
            T[PicturePaintControlButtonTipMultiColor] = "Mit Farbverlauf zeichnen";
            T[PicturePaintControlButtonTipEllipse] = "Punkte und Linien abgerundet zeichnen";
            T[PicturePaintControlButtonTipPreview] = "Vorschau beibehalten";
            T[PicturePaintControlButtonTipPreviewInsert] = "Vorschau übernehmen";
            T[PicturePaintControlButtonTipPreviewCopy] = "Vorschau in die Zwischenablage kopieren";
            T[PicturePaintControlButtonTipPreviewRemove] = "Vorschau entfernen";
            T[PicturePaintControlButtonTipMultiColorRotation] = "Gleichmäßiger Farbverlauf bei gefüllten Flächen";
            T[PicturePaintControlButtonTipClipboard] = "Aus der Zwischenablage einfügen";
            T[PicturePaintControlMessageClipboardObjectError] = "Das Grafikobjekt konnte nicht aus der Zwischenablage eingefügt werden.";
            T[PicturePaintControlMessageClipboardImageError] = "Das Bild konnte nicht aus der Zwischenablage eingefügt werden.";
            T[PicturePaintControlMessageClipboardTextError] = "Der Text konnte nicht aus der Zwischenablage eingefügt werden.";
            T[PicturePaintControlImageToolTipClip] = "Neuer Bildausschnitt markieren, kopieren oder in eine Bildgruppe einfügen";
            T[PicturePaintControlImageToolTipPosition] = "Neues Bild positionieren, vergrößern oder verkleinern";
            T[PicturePaintControlImageToolTipRotation] = "Neues Bild drehen, positionieren, vergrößern oder verkleinern";
            T[PicturePaintControlImageButtonTipResizeSmall] = "Neues Bild verkleinert einfügen";
            T[PicturePaintControlImageButtonTipAspectRatio] = "Seitenverhältnis beibehalten";
            T[PicturePaintControlImageButtonTipCut] = "Markierter Bereich ausschneiden und in einem neuen Bild anzeigen";
            T[PicturePaintControlImageButtonTipInsert] = "Neues Bild einfügen oder erneut anzeigen";
            T[PicturePaintControlImageButtonTipCopy] = "Markierter Bereich, Bild oder Bildausschnitt in die Zwischenablage kopieren";
            T[PicturePaintControlImageButtonTipRemove] = "Markierung oder Bild entfernen";
            T[PicturePaintControlImageButtonTipToGroup] = "Markierter Bildausschnitt in die Gruppe einfügen";
            T[PicturePaintControlMessageClipboardAlphaError] = "Das Grafikobjekt kann nicht eingefügt werden, weil der Farbanteil nur aus Alpha-Komponenten besteht.";
            T[PicturePaintControlSettingButtonTipSelect] = "Bildausschnitt markieren";
            T[PicturePaintControlSettingButtonTipInsert] = "Markierter Bereich als neues Bild übernehmen";
            T[PicturePaintControlSettingButtonTipCopy] = "Bild oder markierter Bereich in die Zwischenablage kopieren";
            T[PicturePaintControlSettingButtonTipRemove] = "Markierung entfernen";
            T[PicturePaintControlSettingInfoImageCreate] = "Der Bildinhalt wird erstellt.";
            T[PicturePaintControlValueTipPosX] = "X-Koordinate";
            T[PicturePaintControlValueTipPosY] = "Y-Koordinate";
            T[PicturePaintControlValueTipWidth] = "Breite";
            T[PicturePaintControlValueTipHeight] = "Höhe";
            T[PicturePaintControlInfoNoProject] = "Keine Projektmappe vorhanden.";
            T[PicturePaintControlInfoNoFile] = "Keine Datei vorhanden.";
            T[PicturePaintControlInfoNoImage] = "Kein Bild vorhanden.";
            T[PicturePaintControlInfoProject] = "Projektmappe";
            T[PicturePaintControlInfoImage] = "Bilder";
            T[PicturePaintControlInfoVideo] = "Videos";
            T[PicturePaintControlInfoSound] = "Musik";
            T[PicturePaintControlInfoAnimation] = "Animationen";
            T[PicturePaintControlInfoVarious] = "Verschiedene";
            T[PicturePaintControlInfoWorkSpace] = "Arbeitsspeicher";
            T[PicturePaintControlInfoRestore] = "Wiederherstellung";
            T[PicturePaintControlInfoFileImage] = "Bild";
            T[PicturePaintControlInfoFileVideo] = "Video";
            T[PicturePaintControlInfoFileSound] = "Musik";
            T[PicturePaintControlInfoFileAnimation] = "Animation";
            T[PicturePaintControlInfoFileVarious] = "Verschiedenes";
            T[PicturePaintControlInfoFileImageSize] = "Darstellungsgröße";
            T[PicturePaintControlInfoFileDuration] = "Abspielzeit";
            T[PicturePaintControlInfoFileSize] = "Dateigröße";
            T[PicturePaintControlInfoFileWorkSpace] = "Arbeitsspeicher";
            T[PicturePaintControlInfoFileRestore] = "Wiederherstellung";
            T[PicturePaintControlTextToolTipPosition] = "Neuer Text positionieren";
            T[PicturePaintControlTextToolTipRotation] = "Neuer Text drehen und positionieren";
            T[PicturePaintControlTextButtonTipInsert] = "Neuer Text einfügen oder erneut anzeigen";
            T[PicturePaintControlTextButtonTipCopy] = "Textbild und Informationen in die Zwischenablage kopieren";
            T[PicturePaintControlTextButtonTipRemove] = "Text entfernen";
            // Format descriptions state colour depths (32 bits, 24 or 32 bits, 24 bits); these are
            // text only, nothing here inspects an image.
            T[PicturePaintControlImageFormatInfoBMP] = "Unkomprimiert, Farbtiefe 32Bit";
            T[PicturePaintControlImageFormatInfoTDP] = "Unkomprimiert, Farbtiefe 32Bit, optional mit Miniaturbild";
            T[PicturePaintControlImageFormatInfoTIF] = "Verlustfreie Kompression, Farbtiefe 24 oder 32Bit";
            T[PicturePaintControlImageFormatInfoPNG] = "Verlustfreie Kompression, Farbtiefe 24 oder 32Bit";
            T[PicturePaintControlImageFormatInfoJPG] = "Verlustbehaftete Kompression, Farbtiefe 24Bit";
            T[PicturePaintControlImageFormatInfoUnknown] = "Bilddatei im ursprünglichen Zustand";
            T[PicturePaintControlProjectFormatInfoFull] = "Vollständige Projektmappe";
            T[PicturePaintControlProjectFormatInfoSimple] = "Einfaches Dateiarchiv";
            T[PicturePaintControlFileFormatInfoVideo] = "Videodatei im ursprünglichen Zustand";
            T[PicturePaintControlFileFormatInfoSound] = "Musikdatei im ursprünglichen Zustand";
            T[PicturePaintControlFileFormatInfoAnimation] = "Verlustfreie Kompression, Farbtiefe 32, Animation mit Musik";
            T[PicturePaintControlFileFormatInfoVarious] = "Datei im ursprünglichen Zustand";
            T[PicturePaintControlUnknownFormatName] = "Unbekannt";
            T[PicturePaintControlSaveOverrideName] = "Kopie";
            T[PicturePaintControlMessageProjectCreateError] = "Die Projektdatei konnte nicht erstellt werden.";
            T[PicturePaintControlMessageProjectWriteError] = "Die Projektdatei konnte nicht vollständig geschrieben werden.";
            T[PicturePaintControlMessageProjectVersionError] = "Die Projektdatei hat eine höhere oder ungültige Versionsnummer.";
            T[PicturePaintControlMessageProjectUnknownError] = "Die Datei konnte nicht als Projektarchiv geladen werden.";
            T[PicturePaintControlMessageFileSaveError] = "Die Datei konnte nicht gespeichert werden.";
            T[PicturePaintControlMessageFileOpenError] = "Die Datei konnte nicht geöffnet werden.";
            T[PicturePaintControlMessageFileLoadError] = "Die Datei konnte nicht geladen werden.";
            T[PicturePaintControlMessageFileImageError] = "Die Datei konnte nicht als Bild geladen werden.";
            T[PicturePaintControlProjectToolTipPreview] = "Bild als Projektvorschau übernehmen";
            // The extensions .tdp and .tda appear verbatim in both languages, so renaming these
            // formats means editing this text in both branches and the settings-panel thumbnail
            // tip too.
            T[PicturePaintControlProjectToolTipFilePreview] = "Ein Vorschaubild mit speichern, nur für die Dateiformate .tdp und .tda";
            T[PicturePaintControlProjectButtonTipNew] = "Ein leeres Projekt anlegen";
            T[PicturePaintControlProjectButtonTipNewImage] = "Ein leeres Bild erstellen";
            T[PicturePaintControlProjectButtonTipNewAnimation] = "Eine neue Animation erstellen";
            T[PicturePaintControlProjectButtonTipOpen] = "Datei öffnen";
            T[PicturePaintControlProjectButtonTipSave] = "Speichern unter";
            T[PicturePaintControlProjectButtonTipPlay] = "Musik und Video abspielen";
            T[PicturePaintControlProjectButtonTipRemove] = "Datei entfernen";
            T[PicturePaintControlProjectInfoFileCreate] = "Die Projektdatei wird erstellt.";
            T[PicturePaintControlProjectNewProjectName] = "Neues Projekt";
            T[PicturePaintControlProjectNewFileName] = "Neue Datei";
            T[PicturePaintControlAnimateToolTipPlay] = "Abspielen";
            T[PicturePaintControlAnimateToolTipSelect] = "Neues Bild markieren und einfügen";
            T[PicturePaintControlAnimateToolTipImage] = "Bilder hinzufügen, positionen, vergrößern und darstellen";
            T[PicturePaintControlAnimateToolTipSound] = "Musik einfügen und abspielen";
            T[PicturePaintControlAnimatePlayButtonTipTime] = "Darstellungszeit aktivieren und anzeigen";
            T[PicturePaintControlAnimatePlayButtonTipPlay] = "Abspielen";
            T[PicturePaintControlAnimatePlayButtonTipStop] = "Anhalten";
            T[PicturePaintControlAnimatePlayButtonTipLast] = "Vorheriges Darstellungsbild";
            T[PicturePaintControlAnimatePlayButtonTipNext] = "Nächstes Darstellungsbild";
            T[PicturePaintControlAnimateSelectButtonTipChanged] = "Bild oder Bildausschnitt mit einem Animationsbild tauschen";
            T[PicturePaintControlAnimateSelectButtonTipInsert] = "Bild oder Bildausschnitt in die Animation übernehmen";
            T[PicturePaintControlAnimateSelectButtonTipCopy] = "Bild oder Bildausschnitt in die Zwischenablage kopieren";
            T[PicturePaintControlAnimateSelectButtonTipRemove] = "Angezeigtes Bild entfernen";
            T[PicturePaintControlAnimatePositionValueTipIndex] = "Bildnummer in der Darstellung";
            T[PicturePaintControlAnimatePositionValueTipBegin] = "Anfang des Darstellungsbereich";
            T[PicturePaintControlAnimatePositionValueTipCount] = "Bilder im Darstellungsbereich";
            T[PicturePaintControlAnimatePositionValueTipNumber] = "Bildnummer in der Bildgruppe";
            T[PicturePaintControlAnimatePositionTipBegin] = "Anfang des Darstellungsbereich";
            T[PicturePaintControlAnimatePositionTipEnd] = "Ende des Darstellungsbereich";
            T[PicturePaintControlAnimatePositionTipZoom] = "Darstellungsbereich anzeigen";
            T[PicturePaintControlAnimateImageToolTipSelect] = "Bild auswählen und markieren";
            T[PicturePaintControlAnimateImageToolTipLevel] = "Bild in den Vorder- oder Hintergrund setzen";
            T[PicturePaintControlAnimateImageToolTipMove] = "Bild verschieben";
            T[PicturePaintControlAnimateImageToolTipPosition] = "Bildposition ändern";
            T[PicturePaintControlAnimateImageToolTipSize] = "Bildgröße ändern";
            T[PicturePaintControlAnimateImageToolTipItem] = "Bildnummer ändern";
            T[PicturePaintControlAnimateImageButtonTipSelectCopy] = "Bild und Einstellungen im Darstellungsbereich kopieren";
            T[PicturePaintControlAnimateImageButtonTipLevelForeground] = "Bild in den Vordergrund";
            T[PicturePaintControlAnimateImageButtonTipLevelForegroundStep] = "Bild um einen Schritt in den Vordergrund";
            T[PicturePaintControlAnimateImageButtonTipLevelBackgroundStep] = "Bild um einen Schritt in den Hintergrund";
            T[PicturePaintControlAnimateImageButtonTipLevelBackground] = "Bild in den Hintergrund";
            T[PicturePaintControlAnimateImageButtonTipMoveSingle] = "Bild an der aktuellen Position verschieben";
            T[PicturePaintControlAnimateImageButtonTipMoveRange] = "Bild im Darstellungsbereich verschieben";
            T[PicturePaintControlAnimateImageButtonTipMoveHide] = "Bild nicht darstellen";
            T[PicturePaintControlAnimateImageButtonTipMoveVisible] = "Bild darstellen";
            T[PicturePaintControlAnimateImageButtonTipPositionSingle] = "Bildkoordinaten an der aktuellen Position ändern";
            T[PicturePaintControlAnimateImageButtonTipPositionRange] = "Bildkoordinaten im Darstellungsbereich ändern";
            T[PicturePaintControlAnimateImageButtonTipPositionStep] = "Bildkoordinaten im einzel Schritt ändern";
            T[PicturePaintControlAnimateImageButtonTipPositionBegin] = "Bildkoordinaten von der aktuellen Position bis zum Darstellungsbegin ändern";
            T[PicturePaintControlAnimateImageButtonTipPositionEnd] = "Bildkoordinaten von der aktuellen Position bis zum Darstellungsende ändern";
            T[PicturePaintControlAnimateImageButtonTipSizeAspectRatio] = "Seitenverhältnis beibehalten";
            T[PicturePaintControlAnimateImageButtonTipSizeCenter] = "Bildgröße im Mittelpunkt verändern";
            T[PicturePaintControlAnimateImageButtonTipSizeFast] = "Bildqualität mäßig, Darstellung schnell";
            T[PicturePaintControlAnimateImageButtonTipSizeQuality] = "Bildqualität gut bei Verkleinerung, mäßig bei Vergrößerung";
            T[PicturePaintControlAnimateImageButtonTipSizeHighQuality] = "Bildqualität sehr gut, Darstellung langsam";
            T[PicturePaintControlAnimateImageButtonTipSizeSingle] = "Bildgröße an der aktuellen Position verändern";
            T[PicturePaintControlAnimateImageButtonTipSizeRange] = "Bildgröße im Darstellungsbereich verändern";
            T[PicturePaintControlAnimateImageButtonTipSizeBegin] = "Bildgröße von der aktuellen Position bis zum Darstellungsbegin verändern";
            T[PicturePaintControlAnimateImageButtonTipSizeEnd] = "Bildgröße von der aktuellen Position bis zum Darstellungsende verändern";
            T[PicturePaintControlAnimateImageButtonTipItemSetting] = "Bildnummer mit den angegebenen Einstellungen ändern";
            T[PicturePaintControlAnimateImageButtonTipItemSingle] = "Bildnummer an der aktuellen Position ändern";
            T[PicturePaintControlAnimateImageButtonTipItemRange] = "Bildnummer im Darstellungsbereich ändern";
            T[PicturePaintControlAnimateImageButtonTipItemBegin] = "Bildnummer von der aktuellen Position bis zum Darstellungsbegin ändern";
            T[PicturePaintControlAnimateImageButtonTipItemEnd] = "Bildnummer von der aktuellen Position bis zum Darstellungsende ändern";
            T[PicturePaintControlAnimateImageButtonTipItemApply] = "Änderung durchführen";
            T[PicturePaintControlAnimateImageButtonTipItemNeg] = "Bildnummer reduzieren";
            T[PicturePaintControlAnimateImageButtonTipItemPos] = "Bildnummer erhöhen";
            T[PicturePaintControlAnimateSoundButtonTipApply] = "Musik an der aktuellen Position starten";
            T[PicturePaintControlAnimateSoundButtonTipRemove] = "Musik von der aktuellen Position entfernen";
            T[PicturePaintControlAnimateTextImageStop] = "Kein Bild aus der Projektmappe ausgewählt.";
            T[PicturePaintControlAnimateTextSoundStop] = "Keine Musik aus der Animation ausgewählt.";
            T[PicturePaintControlDefaultImageName] = "Neues Bild";
            T[PicturePaintControlDefaultAnimateName] = "Neue Animation";
            // The five later keys 166 to 170 are filled last, in step with their declaration after
            // 165.
            T[PicturePaintControlFileFormatInfoGif] = "Gif-Datei im ursprünglichen Zustand";
            T[PicturePaintControlImageFormatInfoGIF] = "Verlustbehaftete Kompression, Farbtiefe 8Bit";
            T[PicturePaintControlImageFormatInfoICON] = "Unkomprimiert, Farbtiefe 32Bit";
            T[PicturePaintControlProjectButtonTipInfo] = "Dateiinformation anzeigen";
            // Last German control text, key 170; slots 171 to 174 receive nothing in either
            // branch.
            T[PicturePaintControlInfoFileImageFormat] = "Bildformat";  
          } // end of de
          break;

        // English default for any code other than "de"; a new control key needs a text here as
        // well, or its slot stays null for English users while German has a value.
        default: // en
          {
            // Worked case: with code "fr", the switch lands here and slot 0 becomes "Get color
            // from the image".
            T[PicturePaintControlToolTipColor] = "Get color from the image";
            T[PicturePaintControlToolTipFill] = "Drawing fill";
            T[PicturePaintControlToolTipFillRect] = "Draw filled rectangle";
            T[PicturePaintControlToolTipFillRectRound] = "Draw filled rounded rectangle";
            T[PicturePaintControlToolTipFillEllipse] = "Draw filled ellipse";
            T[PicturePaintControlToolTipRect] = "Draw rectangle";
            T[PicturePaintControlToolTipRectRound] = "Draw rounded rectangle";
            T[PicturePaintControlToolTipEllipse] = "Draw ellipse";
            T[PicturePaintControlToolTipLine] = "Draw line";
            T[PicturePaintControlToolTipPixel] = "Draw point";
            T[PicturePaintControlButtonTipAlpha] = "Change transparency in the picture and drawing";
            T[PicturePaintControlButtonTipOver] = "Above the picture drawing for transparent colors";
            T[PicturePaintControlButtonTipMultiColor] = "Drawing with gradient";
            T[PicturePaintControlButtonTipEllipse] = "Drawing dots and lines rounded";
            T[PicturePaintControlButtonTipPreview] = "Keep preview";
            T[PicturePaintControlButtonTipPreviewInsert] = "Accept preview";
            T[PicturePaintControlButtonTipPreviewCopy] = "Copy preview to the clipboard";
            T[PicturePaintControlButtonTipPreviewRemove] = "Remove preview";
            T[PicturePaintControlButtonTipMultiColorRotation] = "Smooth gradient for filled surfaces";
            T[PicturePaintControlButtonTipClipboard] = "Paste from Clipboard";
            T[PicturePaintControlMessageClipboardObjectError] = "The graphic object could not be pasted from the clipboard.";
            T[PicturePaintControlMessageClipboardImageError] = "The image could not be pasted from the clipboard.";
            T[PicturePaintControlMessageClipboardTextError] = "The text could not be pasted from the clipboard.";
            T[PicturePaintControlImageToolTipClip] = "Selected new picture section, copy, or paste in a picture group";
            T[PicturePaintControlImageToolTipPosition] = "Position or resize new picture";
            T[PicturePaintControlImageToolTipRotation] = "Turn new picture, position, zoom in or out";
            T[PicturePaintControlImageButtonTipResizeSmall] = "Insert scaled new picture";
            T[PicturePaintControlImageButtonTipAspectRatio] = "Keep aspect ratio";
            T[PicturePaintControlImageButtonTipCut] = "Cut selected area and display it in a new image";
            T[PicturePaintControlImageButtonTipInsert] = "Insert new image or show again";
            T[PicturePaintControlImageButtonTipCopy] = "Copy marked section, image or image area to the clipboard";
            T[PicturePaintControlImageButtonTipRemove] = "Deselect or image remove";
            T[PicturePaintControlImageButtonTipToGroup] = "Insert selected image section in the group";
            T[PicturePaintControlMessageClipboardAlphaError] = "The graphics object can not be inserted because the color component consists only of alpha components.";
            T[PicturePaintControlSettingButtonTipSelect] = "Select picture section";
            T[PicturePaintControlSettingButtonTipInsert] = "Accept selected area as a new image";
            T[PicturePaintControlSettingButtonTipCopy] = "Copy image or selected area to the clipboard";
            T[PicturePaintControlSettingButtonTipRemove] = "Remove section";
            T[PicturePaintControlSettingInfoImageCreate] = "The image content is created.";
            T[PicturePaintControlValueTipPosX] = "X-coordinate";
            T[PicturePaintControlValueTipPosY] = "Y-coordinate";
            T[PicturePaintControlValueTipWidth] = "Width";
            T[PicturePaintControlValueTipHeight] = "Height";
            T[PicturePaintControlInfoNoProject] = "No project folder available.";
            T[PicturePaintControlInfoNoFile] = "No file is available.";
            T[PicturePaintControlInfoNoImage] = "No picture available.";
            T[PicturePaintControlInfoProject] = "Project folder";
            T[PicturePaintControlInfoImage] = "Images";
            T[PicturePaintControlInfoVideo] = "Videos";
            T[PicturePaintControlInfoSound] = "Sounds";
            T[PicturePaintControlInfoAnimation] = "Animations";
            T[PicturePaintControlInfoVarious] = "Various";
            T[PicturePaintControlInfoWorkSpace] = "Main memory";
            T[PicturePaintControlInfoRestore] = "Restoration";
            T[PicturePaintControlInfoFileImage] = "Image";
            T[PicturePaintControlInfoFileVideo] = "Video";
            T[PicturePaintControlInfoFileSound] = "Sound";
            T[PicturePaintControlInfoFileAnimation] = "Animation";
            T[PicturePaintControlInfoFileVarious] = "Various";
            T[PicturePaintControlInfoFileImageSize] = "Display size";
            T[PicturePaintControlInfoFileDuration] = "Playing time";
            T[PicturePaintControlInfoFileSize] = "File size";
            T[PicturePaintControlInfoFileWorkSpace] = "Main memory";
            T[PicturePaintControlInfoFileRestore] = "Restoration";
            T[PicturePaintControlTextToolTipPosition] = "Move new text";
            T[PicturePaintControlTextToolTipRotation] = "Rotate and move new text";
            T[PicturePaintControlTextButtonTipInsert] = "Insert new text or use it again";
            T[PicturePaintControlTextButtonTipCopy] = "Copy text image and information to the clipboard";
            T[PicturePaintControlTextButtonTipRemove] = "Remove text";
            T[PicturePaintControlImageFormatInfoBMP] = "Uncompressed, color depth 32 bits";
            T[PicturePaintControlImageFormatInfoTDP] = "Uncompressed, color depth 32 bits, with optional Thumbnail";
            T[PicturePaintControlImageFormatInfoTIF] = "Lossless compression, color depth 24 or 32 bits";
            T[PicturePaintControlImageFormatInfoPNG] = "Lossless compression, color depth 24 or 32 bits";
            T[PicturePaintControlImageFormatInfoJPG] = "Lossy compression, color depth 24 bits";
            T[PicturePaintControlImageFormatInfoUnknown] = "Image file in original condition";
            T[PicturePaintControlProjectFormatInfoFull] = "Complete project";
            T[PicturePaintControlProjectFormatInfoSimple] = "Simple file archive";
            T[PicturePaintControlFileFormatInfoVideo] = "Video file in original condition";
            T[PicturePaintControlFileFormatInfoSound] = "Music file in original condition";
            T[PicturePaintControlFileFormatInfoAnimation] = "Lossless compression, color depth 32 bits, animation with music";
            T[PicturePaintControlFileFormatInfoVarious] = "File in original condition";
            T[PicturePaintControlUnknownFormatName] = "Unknown";
            // Key 82 is lowercase "copy" here but capitalised "Kopie" in the German branch.
            T[PicturePaintControlSaveOverrideName] = "copy";
            T[PicturePaintControlMessageProjectCreateError] = "The project file could not be created.";
            T[PicturePaintControlMessageProjectWriteError] = "The project file could not be completely written.";
            T[PicturePaintControlMessageProjectVersionError] = "The project file has a higher or invalid version number.";
            T[PicturePaintControlMessageProjectUnknownError] = "The file could not be loaded as a project.";
            T[PicturePaintControlMessageFileSaveError] = "The file could not be saved.";
            T[PicturePaintControlMessageFileOpenError] = "The file could not be opened.";
            T[PicturePaintControlMessageFileLoadError] = "The file could not be loaded.";
            T[PicturePaintControlMessageFileImageError] = "The file could not be loaded as an image.";
            T[PicturePaintControlProjectToolTipPreview] = "Take picture as project preview";
            T[PicturePaintControlProjectToolTipFilePreview] = "Save a preview, only for the file formats .tdp and .tda";
            T[PicturePaintControlProjectButtonTipNew] = "Create an empty project";
            T[PicturePaintControlProjectButtonTipNewImage] = "Create an empty image";
            T[PicturePaintControlProjectButtonTipNewAnimation] = "Create a new animation";
            T[PicturePaintControlProjectButtonTipOpen] = "Open file";
            T[PicturePaintControlProjectButtonTipSave] = "Save as";
            T[PicturePaintControlProjectButtonTipPlay] = "Play music and video";
            T[PicturePaintControlProjectButtonTipRemove] = "Delete data";
            T[PicturePaintControlProjectInfoFileCreate] = "The project file is created.";
            T[PicturePaintControlProjectNewProjectName] = "new project";
            T[PicturePaintControlProjectNewFileName] = "new file";
            T[PicturePaintControlAnimateToolTipPlay] = "Play";
            T[PicturePaintControlAnimateToolTipSelect] = "Mark and insert new picture";
            T[PicturePaintControlAnimateToolTipImage] = "Add images, positions, zoom and display";
            T[PicturePaintControlAnimateToolTipSound] = "Adding music and play";
            T[PicturePaintControlAnimatePlayButtonTipTime] = "Enable and show display time";
            T[PicturePaintControlAnimatePlayButtonTipPlay] = "Play";
            T[PicturePaintControlAnimatePlayButtonTipStop] = "Stop";
            T[PicturePaintControlAnimatePlayButtonTipLast] = "Previous display image";
            T[PicturePaintControlAnimatePlayButtonTipNext] = "Next display image";
            T[PicturePaintControlAnimateSelectButtonTipChanged] = "Replace image or image section with an animated image";
            T[PicturePaintControlAnimateSelectButtonTipInsert] = "Take image or image section to the animation";
            T[PicturePaintControlAnimateSelectButtonTipCopy] = "Copy image or image section to the clipboard";
            T[PicturePaintControlAnimateSelectButtonTipRemove] = "Remove view image";
            T[PicturePaintControlAnimatePositionValueTipIndex] = "Image number in the animation";
            T[PicturePaintControlAnimatePositionValueTipBegin] = "Start of display area";
            T[PicturePaintControlAnimatePositionValueTipCount] = "Images in the display area";
            T[PicturePaintControlAnimatePositionValueTipNumber] = "Image number in the picture group";
            T[PicturePaintControlAnimatePositionTipBegin] = "Start of the display area";
            T[PicturePaintControlAnimatePositionTipEnd] = "End of the display area";
            T[PicturePaintControlAnimatePositionTipZoom] = "Show display area";
            T[PicturePaintControlAnimateImageToolTipSelect] = "Select and highlight image";
            T[PicturePaintControlAnimateImageToolTipLevel] = "Take image in the foreground or background";
            T[PicturePaintControlAnimateImageToolTipMove] = "Move image";
            T[PicturePaintControlAnimateImageToolTipPosition] = "Change image position";
            T[PicturePaintControlAnimateImageToolTipSize] = "Resize image";
            T[PicturePaintControlAnimateImageToolTipItem] = "Change image number";
            T[PicturePaintControlAnimateImageButtonTipSelectCopy] = "Copy image and settings in the display area";
            T[PicturePaintControlAnimateImageButtonTipLevelForeground] = "Image in the foreground";
            T[PicturePaintControlAnimateImageButtonTipLevelForegroundStep] = "Image by one step to the foreground";
            T[PicturePaintControlAnimateImageButtonTipLevelBackgroundStep] = "Image by one step in the background";
            T[PicturePaintControlAnimateImageButtonTipLevelBackground] = "Image in the background";
            T[PicturePaintControlAnimateImageButtonTipMoveSingle] = "Move image at the current position";
            T[PicturePaintControlAnimateImageButtonTipMoveRange] = "Move image in the display area";
            T[PicturePaintControlAnimateImageButtonTipMoveHide] = "Hide image";
            T[PicturePaintControlAnimateImageButtonTipMoveVisible] = "Show image";
            T[PicturePaintControlAnimateImageButtonTipPositionSingle] = "Change image coordinates at the current position";
            T[PicturePaintControlAnimateImageButtonTipPositionRange] = "Change image coordinates in the display area";
            T[PicturePaintControlAnimateImageButtonTipPositionStep] = "Change image coordinates in single step";
            T[PicturePaintControlAnimateImageButtonTipPositionBegin] = "Change image coordinates at the current position to the display begin";
            T[PicturePaintControlAnimateImageButtonTipPositionEnd] = "Change image coordinates at the current position to the display end";
            T[PicturePaintControlAnimateImageButtonTipSizeAspectRatio] = "Keep aspect ratio";
            T[PicturePaintControlAnimateImageButtonTipSizeCenter] = "Change image size at the center";
            T[PicturePaintControlAnimateImageButtonTipSizeFast] = "Image quality moderately, fast display";
            T[PicturePaintControlAnimateImageButtonTipSizeQuality] = "Image quality reduce good at, moderately on enlargement";
            T[PicturePaintControlAnimateImageButtonTipSizeHighQuality] = "Image quality is very good, display slowly";
            T[PicturePaintControlAnimateImageButtonTipSizeSingle] = "Change image size at the current position";
            T[PicturePaintControlAnimateImageButtonTipSizeRange] = "Change image size in the display area";
            T[PicturePaintControlAnimateImageButtonTipSizeBegin] = "Change image size at the current position to the display begin";
            T[PicturePaintControlAnimateImageButtonTipSizeEnd] = "Change image size at the current position to the display end";
            T[PicturePaintControlAnimateImageButtonTipItemSetting] = "Change image number with the specified settings";
            T[PicturePaintControlAnimateImageButtonTipItemSingle] = "Change image number at the current position";
            T[PicturePaintControlAnimateImageButtonTipItemRange] = "Change Image number in the display area";
            T[PicturePaintControlAnimateImageButtonTipItemBegin] = "Change Image number at the current position to the display begin";
            T[PicturePaintControlAnimateImageButtonTipItemEnd] = "Change Image number at the current position to the display end";
            T[PicturePaintControlAnimateImageButtonTipItemApply] = "Execute change";
            T[PicturePaintControlAnimateImageButtonTipItemNeg] = "Reduce image number";
            T[PicturePaintControlAnimateImageButtonTipItemPos] = "Enlarge image number";
            T[PicturePaintControlAnimateSoundButtonTipApply] = "Start music at the current position";
            T[PicturePaintControlAnimateSoundButtonTipRemove] = "Remove music from the current position";
            T[PicturePaintControlAnimateTextImageStop] = "No picture from the project folder selected.";
            T[PicturePaintControlAnimateTextSoundStop] = "No music selected from the animation";
            T[PicturePaintControlDefaultImageName] = "new image";
            T[PicturePaintControlDefaultAnimateName] = "new animate";
            T[PicturePaintControlFileFormatInfoGif] = "Gif file in original condition";
            T[PicturePaintControlImageFormatInfoGIF] = "Lossy compression, color depth 8 bits";
            T[PicturePaintControlImageFormatInfoICON] = "Uncompressed, color depth 32 bits";
            T[PicturePaintControlProjectButtonTipInfo] = "Show file information";
            // Last English control text; both branches end at key 170.
            T[PicturePaintControlInfoFileImageFormat] = "Image format";
            
          } // end of en
          break;
      } // end of switch
    }

    /// <summary>Set the texts for the project panel in the current language</summary>
    static private void SetPicturePaintProjectPanelText()
    {
      // Rebuilds the project-panel table with the same cache handling as the other Set methods.
      string[] T = MyPicturePaintProjectPanelText;
      if (T == null)
      {
        // 25 slots for keys 0 to 22; key 25 or higher would throw on assignment.
        T = new string[25];
        // Stored before filling, so the getter hands out this instance.
        MyPicturePaintProjectPanelText = T;
      }

      // Same "de" or default split as the other tables.
      switch (MyTwoLetterISOLanguageName)
      {
        // German branch writes 23 texts, one per key from 0 to 22.
        case "de":
          {
            T[PicturePaintProjectPanelColumnName] = "Name";
            T[PicturePaintProjectPanelColumnMemory] = "Speicher";
            T[PicturePaintProjectPanelColumnTipPreview] = "Vorschaubild";
            T[PicturePaintProjectPanelColumnTipExtention] = "Dateierweiterung";
            T[PicturePaintProjectPanelColumnTipImageSize] = "Breite und Höhe in Pixel";
            T[PicturePaintProjectPanelColumnFileMemory] = "Dateigröße";
            T[PicturePaintProjectPanelColumnWorkMemory] = "Arbeitsspeicher";
            T[PicturePaintProjectPanelColumnRestoreMemory] = "Wiederherstellung";
            T[PicturePaintProjectPanelColumnTipImageOpen] = "Verwendet in einer Bildgruppe";
            T[PicturePaintProjectPanelColumnTime] = "Zeit";
            T[PicturePaintProjectPanelColumnTipTime] = "Zeit in Stunden, Minuten und Sekunden";
            // Group help sits at key 11 in this array, unlike slot 0 elsewhere, although its text
            // equals the other panels' slot 0.
            T[PicturePaintProjectPanelGroupTipHelp] = "Hilfe für die Gruppe öffnen";
            T[PicturePaintProjectPanelGroupWork] = "Arbeitsdatei";
            T[PicturePaintProjectPanelGroupFile] = "Projektdatei";
            T[PicturePaintProjectPanelGroupProject] = "Projektmappe";
            T[PicturePaintProjectPanelButtonTipImageWork] = "Bild bearbeiten";
            T[PicturePaintProjectPanelButtonTipFileWork] = "Datei bearbeiten";
            T[PicturePaintProjectPanelButtonTipProjectWork] = "Projekt bearbeiten";
            T[PicturePaintProjectPanelButtonTipWorkToProject] = "Bild in das Projekt einfügen";
            T[PicturePaintProjectPanelButtonTipFileToWork] = "Datei in den Arbeitsbereich verschieben";
            T[PicturePaintProjectPanelLabelTipWorkInfo] = "Breite und Höhe";
            T[PicturePaintProjectPanelLabelTipWorkTime] = "Zeit in Stunden, Minuten, Sekunden und Millisekunden";
            // Key 22 ends the German table with "Neue Datei", the same text as control key 102.
            T[PicturePaintProjectPanelNewFileName] = "Neue Datei";
          }
          break;

        // English default; each key written in the German branch needs its English twin here.
        default: // en
          {
            T[PicturePaintProjectPanelColumnName] = "Name";
            T[PicturePaintProjectPanelColumnMemory] = "Memory";
            T[PicturePaintProjectPanelColumnTipPreview] = "Preview";
            T[PicturePaintProjectPanelColumnTipExtention] = "File extention";
            T[PicturePaintProjectPanelColumnTipImageSize] = "Width and height in pixels";
            // English keys 5 "File" and 6 "Memory" are shorter than German "Dateigröße" and
            // "Arbeitsspeicher", and 6 equals column 1 in English only.
            T[PicturePaintProjectPanelColumnFileMemory] = "File";
            T[PicturePaintProjectPanelColumnWorkMemory] = "Memory";
            T[PicturePaintProjectPanelColumnRestoreMemory] = "Recovery";
            T[PicturePaintProjectPanelColumnTipImageOpen] = "Used in a picture group";
            T[PicturePaintProjectPanelColumnTime] = "Time";
            T[PicturePaintProjectPanelColumnTipTime] = "Time in hours, minutes and seconds";
            T[PicturePaintProjectPanelGroupTipHelp] = "Open help for the group";
            T[PicturePaintProjectPanelGroupWork] = "Work file";
            T[PicturePaintProjectPanelGroupFile] = "Project file";
            T[PicturePaintProjectPanelGroupProject] = "Project folder";
            T[PicturePaintProjectPanelButtonTipImageWork] = "Edit image";
            T[PicturePaintProjectPanelButtonTipFileWork] = "Edit file";
            T[PicturePaintProjectPanelButtonTipProjectWork] = "Edit project";
            T[PicturePaintProjectPanelButtonTipWorkToProject] = "Insert image in the project"; ;
            T[PicturePaintProjectPanelButtonTipFileToWork] = "Move file in the workspace";
            T[PicturePaintProjectPanelLabelTipWorkInfo] = "Width and height";
            T[PicturePaintProjectPanelLabelTipWorkTime] = "Time in hours, minutes, seconds and milliseconds";
            // Last English project-panel text, key 22; slots 23 and 24 stay null.
            T[PicturePaintProjectPanelNewFileName] = "new file";
          }
          break;
      } // end of switch
    }

    /// <summary>Set the texts for the settings panel in the current language</summary>
    static private void SetPicturePaintSettingPanelText()
    {
      // Rebuilds the settings-panel table with the same cache handling.
      string[] T = MyPicturePaintSettingPanelText;
      if (T == null)
      {
        // 50 slots for keys 0 to 45, leaving 46 to 49 unassigned.
        T = new string[50];
        // Stored before filling, so the getter hands out this instance.
        MyPicturePaintSettingPanelText = T;
      }

      // Same "de" or default split as the other tables.
      switch (MyTwoLetterISOLanguageName)
      {
        // German branch writes 46 texts, one per key from 0 to 45.
        case "de":
          {
            T[PicturePaintSettingPanelGroupTipHelp] = "Hilfe für die Gruppe öffnen";
            T[PicturePaintSettingPanelGroupImage] = "Bildeinstellungen";
            T[PicturePaintSettingPanelGroupMain] = "Allgemeine Einstellungen";
            T[PicturePaintSettingPanelGroupWorkSpace] = "Arbeitsspeicher";
            T[PicturePaintSettingPanelImageButtonTipAspectRatio] = "Seitenverhältnis beibehalten";
            T[PicturePaintSettingPanelImageButtonTipContent] = "Bildinhalt vergrößern oder verkleinern";
            T[PicturePaintSettingPanelImageButtonTipContentFast] = "Bildinhalt schnell zeichnen, einfache Pixeldarstellung";
            // The limits in this and the next four texts (1 to 32000 and -32000 to 32000 pixels)
            // are wording only; no value is checked in this class.
            T[PicturePaintSettingPanelImageButtonTipApply] = "Die Bildgröße ändern. Breite und Höhe von 1 bis 32000 Pixel";
            T[PicturePaintSettingPanelImageButtonTipSizeLeft] = "Linksseitig schneiden oder erweitern. Eingabewert von -32000 bis 32000 Pixel";
            T[PicturePaintSettingPanelImageButtonTipSizeRight] = "Rechtsseitig schneiden oder erweitern. Eingabewert von -32000 bis 32000 Pixel";
            T[PicturePaintSettingPanelImageButtonTipSizeTop] = "Oberhalb schneiden oder erweitern. Eingabewert von -32000 bis 32000 Pixel";
            T[PicturePaintSettingPanelImageButtonTipSizeBottom] = "Unterhalb schneiden oder erweitern. Eingabewert von -32000 bis 32000 Pixel";
            T[PicturePaintSettingPanelImageButtonTipRotateLeft] = "Links um 90 Grad drehen";
            T[PicturePaintSettingPanelImageButtonTipRotateRight] = "Rechts um 90 Grad drehen";
            T[PicturePaintSettingPanelImageButtonTipRotateHorizontal] = "Horizontal wenden";
            T[PicturePaintSettingPanelImageButtonTipRotateVertical] = "Vertikal wenden";
            T[PicturePaintSettingPanelImageButtonTipExpandedColor] = "Farbe für die Erweiterung des Bildes auswählen";
            T[PicturePaintSettingPanelImageButtonTipBackColor] = "Hintergrundfarbe für die Darstellung auswählen";
            T[PicturePaintSettingPanelImageButtonTipRestoreDelete] = "Wiederherstellung des aktuellen Bildes löschen";
            T[PicturePaintSettingPanelMainButtonTipImageColor] = "Die Farbe eines neuen Bildes auswählen";
            T[PicturePaintSettingPanelMainButtonTipRestoreDelete] = "Alle Wiederherstellungen löschen, ausgenommen für das aktuelle Bild";
            T[PicturePaintSettingPanelImageLabelBackColor] = "Hintergrundfarbe";
            // Workspace labels 22 to 27 here are followed by their tips 28 to 33 in the same
            // order, six keys apart.
            T[PicturePaintSettingPanelWorkSpaceLabelTotal] = "Insgesamt";
            T[PicturePaintSettingPanelWorkSpaceLabelAvailable] = "Verfügbar";
            T[PicturePaintSettingPanelWorkSpaceLabelUseable] = "Benutzbar";
            T[PicturePaintSettingPanelWorkSpaceLabelDisplay] = "Darstellung";
            T[PicturePaintSettingPanelWorkSpaceLabelProject] = "Projektmappe";
            T[PicturePaintSettingPanelWorkSpaceLabelFile] = "Projektdateien";
            T[PicturePaintSettingPanelWorkSpaceLabelTipTotal] = "Installierter Arbeitsspeicher";
            T[PicturePaintSettingPanelWorkSpaceLabelTipAvailable] = "Freier Arbeitsspeicher";
            T[PicturePaintSettingPanelWorkSpaceLabelTipUseable] = "Freier Arbeitsspeicher bis zur Auslagerung";
            T[PicturePaintSettingPanelWorkSpaceLabelTipDisplay] = "Angezeigtes Bild";
            T[PicturePaintSettingPanelWorkSpaceLabelTipProject] = "Alle Dateien und geöffnete Bilder";
            T[PicturePaintSettingPanelWorkSpaceLabelTipFile] = "Alle Dateien in der Projektmappe";
            // Limits such as 1 to 32000, 1 to 100000, 15 ms per unit, 10 to 1000 and 5 to 30 are
            // stated in text only.
            T[PicturePaintSettingPanelMainImageTipNewSize] = "Die Größe eines neuen Bildes in Breite und Höhe von 1 bis 32000 Pixel";
            T[PicturePaintSettingPanelMainImageTipAnimate] = "Die Bildanzahl einer neuen Animation von 1 bis 100000 Pixel";
            T[PicturePaintSettingPanelMainImageTipAnimateTime] = "Darstellungszeit in 15ms pro Einheit von 1 bis 100000";
            T[PicturePaintSettingPanelMainImageTipThumbnail] = "Vorschaubildgröße von 10 bis 1000 Pixel für die Dateiformate .tdp und .tda";
            T[PicturePaintSettingPanelMainImageTipZoom] = "Rastergröße von 5 bis 30 Pixel";
            T[PicturePaintSettingPanelMainCheckedThumbnail] = "Miniaturansicht anzeigen";
            T[PicturePaintSettingPanelMainCheckedClipboard] = "Zwischenablage anzeigen";
            T[PicturePaintSettingPanelMainCheckedTipThumbnail] = "Fenster mit der Orginalgröße";
            T[PicturePaintSettingPanelMainCheckedTipClipboard] = "Taste mit dem Inhalt der Zwischenablage";
            T[PicturePaintSettingPanelMessageWorkSpaceQuestion] = "Der freie Arbeitsspeicher ist zu klein. Soll das Bild trotzdem geändert werden?";
            T[PicturePaintSettingPanelMainButtonTipGridLines] = "Rasterlinien anzeigen";
            // Last German settings text, key 45; slots 46 to 49 stay null.
            T[PicturePaintSettingPanelMainSliderTipGridAlpha] = "Die Stärke der Rasterdarstellung von 1 bis 100";
          }
          break;

        // English default; keep it in step with the German branch key by key.
        default: // en
          {
            T[PicturePaintSettingPanelGroupTipHelp] = "Open help for the group";
            T[PicturePaintSettingPanelGroupImage] = "Image settings";
            T[PicturePaintSettingPanelGroupMain] = "General settings";
            T[PicturePaintSettingPanelGroupWorkSpace] = "Main memory";
            T[PicturePaintSettingPanelImageButtonTipAspectRatio] = "Keep aspect ratio";
            T[PicturePaintSettingPanelImageButtonTipContent] = "Enlarge image content or shrink";
            T[PicturePaintSettingPanelImageButtonTipContentFast] = "Draw image content quickly, simple pixel representation";
            // Same size limits as the German text at 1091, repeated in English.
            T[PicturePaintSettingPanelImageButtonTipApply] = "Change the image size. Width and height feom 1 to 32000 pixels";
            T[PicturePaintSettingPanelImageButtonTipSizeLeft] = "Cut or extend left sided. Input value from -32000 to 32000 pixels";
            T[PicturePaintSettingPanelImageButtonTipSizeRight] = "Cut or extend right sided. Input value from -32000 to 32000 pixels";
            T[PicturePaintSettingPanelImageButtonTipSizeTop] = "Cut or extend above. Input value from -32000 to 32000 pixels";
            T[PicturePaintSettingPanelImageButtonTipSizeBottom] = "Cut or extend below. Input value from -32000 to 32000 pixels";
            T[PicturePaintSettingPanelImageButtonTipRotateLeft] = "Rotate left 90 degrees";
            T[PicturePaintSettingPanelImageButtonTipRotateRight] = "Rotate right 90 degrees";
            T[PicturePaintSettingPanelImageButtonTipRotateHorizontal] = "Turn horizontal";
            T[PicturePaintSettingPanelImageButtonTipRotateVertical] = "Turn vertical";
            T[PicturePaintSettingPanelImageButtonTipExpandedColor] = "Color for the enlargement of the image";
            T[PicturePaintSettingPanelImageButtonTipBackColor] = "Select background color for the presentation";
            T[PicturePaintSettingPanelImageButtonTipRestoreDelete] = "Delete recoveries of the current image";
            T[PicturePaintSettingPanelMainButtonTipImageColor] = "Select the color of a new image";
            T[PicturePaintSettingPanelMainButtonTipRestoreDelete] = "Clear all recoveries, except for the current picture";
            T[PicturePaintSettingPanelImageLabelBackColor] = "Background color";
            T[PicturePaintSettingPanelWorkSpaceLabelTotal] = "Total";
            T[PicturePaintSettingPanelWorkSpaceLabelAvailable] = "Available";
            T[PicturePaintSettingPanelWorkSpaceLabelUseable] = "Usable";
            T[PicturePaintSettingPanelWorkSpaceLabelDisplay] = "Representation";
            T[PicturePaintSettingPanelWorkSpaceLabelProject] = "Project folder";
            T[PicturePaintSettingPanelWorkSpaceLabelFile] = "Project file";
            T[PicturePaintSettingPanelWorkSpaceLabelTipTotal] = "Installed main memory";
            T[PicturePaintSettingPanelWorkSpaceLabelTipAvailable] = "Free main memory";
            T[PicturePaintSettingPanelWorkSpaceLabelTipUseable] = "Free main memory up to outsource";
            T[PicturePaintSettingPanelWorkSpaceLabelTipDisplay] = "Screen image";
            T[PicturePaintSettingPanelWorkSpaceLabelTipProject] = "All files and open images";
            T[PicturePaintSettingPanelWorkSpaceLabelTipFile] = "All files in the project folder";
            T[PicturePaintSettingPanelMainImageTipNewSize] = "The size of a new image in width and height from 1 to 32000 pixels";
            T[PicturePaintSettingPanelMainImageTipAnimate] = "The frame number of a new animation from 1 to 100000";
            T[PicturePaintSettingPanelMainImageTipAnimateTime] = "Display time in 15ms per unit from 1 to 100000";
            T[PicturePaintSettingPanelMainImageTipThumbnail] = "Thumbnail size from 10 to 1000 pixels for the file formats .tdp und .tda";
            T[PicturePaintSettingPanelMainImageTipZoom] = "Grid size of 5 to 30 pixels";
            T[PicturePaintSettingPanelMainCheckedThumbnail] = "View Thumbnail"; ;
            T[PicturePaintSettingPanelMainCheckedClipboard] = "View clipboard";
            T[PicturePaintSettingPanelMainCheckedTipThumbnail] = "Window with the original size";
            T[PicturePaintSettingPanelMainCheckedTipClipboard] = "Key with the contents of the clipboard";
            T[PicturePaintSettingPanelMessageWorkSpaceQuestion] = "Free memory is too small. If the image is still to be changed?";
            T[PicturePaintSettingPanelMainButtonTipGridLines] = "Show gridlines";
            // Last English settings text, key 45.
            T[PicturePaintSettingPanelMainSliderTipGridAlpha] = "The strength of the grid view from 1 to 100";
          }
          break;
      } // end of switch
    }

    /// <summary>Set the texts for the drawing functions in the current language</summary>
    static private void SetPicturePaintPanelText()
    {
      // Rebuilds the drawing-panel table with the same cache handling.
      string[] T = MyPicturePaintPanelText;
      if (T == null)
      {
        // 35 slots for keys 0 to 26, leaving 27 to 34 unassigned.
        T = new string[35];
        // Stored before filling, so the getter hands out this instance.
        MyPicturePaintPanelText = T;
      }

      // Same "de" or default split as the other tables.
      switch (MyTwoLetterISOLanguageName)
      {
        // German branch writes 27 texts, one per key from 0 to 26.
        case "de":
          {
            T[PicturePaintPanelGroupTipHelp] = "Hilfe für die Gruppe öffnen";
            T[PicturePaintPanelGroupSetting] = "Einstellungen";
            T[PicturePaintPanelGroupRound] = "Rundung";
            T[PicturePaintPanelGroupColor] = "Farben";
            T[PicturePaintPanelGroupUserColor] = "Benutzerfarben";
            T[PicturePaintPanelSettingTipLineSize] = "Die Stärke der Linien und Punkte in Pixeln oder bei mehrfachen Farben siehe die Hilfe.";
            T[PicturePaintPanelRoundTipWidth] = "Die Breite der Rundung im abgerundetem Rechteck";
            T[PicturePaintPanelRoundTipHeight] = "Die Höhe der Rundung im abgerundetem Rechteck";
            T[PicturePaintPanelRotationTipAngle] = "Der Winkel in Grad für die Rotation mit Farbverlauf";
            // Lever text 9 is repeated word for word as image-panel key 6 in another array;
            // editing one leaves the other unchanged.
            T[PicturePaintPanelRotationButtonTipLever] = "Hebel bei der Rotation anzeigen und die Armlänge ändern";
            T[PicturePaintPanelColorButtonTipInsert] = "Farbauswahl einfügen oder automatisch übernehmen bei Benutzung";
            // The range 0 to 255 for alpha and RGB components is text only.
            T[PicturePaintPanelColorButtonTipAlpha] = "Transparente Farbkomponente von 0 bis 255";
            T[PicturePaintPanelColorButtonTipRGB] = "Rot, grün und blaue Farbkomponente von 0 bis 255";
            T[PicturePaintPanelColorButtonTipLinear] = "Linearer Farbverlauf benutzen";
            T[PicturePaintPanelColorButtonTipSinus] = "Farbverlauf mit Sinuskurve benutzen";
            T[PicturePaintPanelColorButtonTipRound] = "Runder Farbverlauf benutzen";
            T[PicturePaintPanelColorButtonTipRoundExtra] = "Runder Farbverlauf mit Lichteffekt benutzen";
            T[PicturePaintPanelColorButtonTipMixer] = "Individueller Farbverlauf einstellen";
            T[PicturePaintPanelColorButtonTipBegin] = "Erste Farbe bearbeiten";
            T[PicturePaintPanelColorButtonTipBetween] = "Lichteffekt bearbeiten";
            T[PicturePaintPanelColorButtonTipMiddle] = "Mittlere Farbe bearbeiten";
            T[PicturePaintPanelColorButtonTipEnd] = "Letzte Farbe bearbeiten";
            // Slider text 22 places the light effect between the first and middle colours, the
            // stops edited through keys 18 and 19.
            T[PicturePaintPanelColorSliderTipFactorBetween] = "Position des Lichteffekts von der ersten bis zur mittleren Farbe";
            T[PicturePaintPanelColorSliderTipFactor] = "Der Rundungsfaktor von flach bis gewölbt";
            T[PicturePaintPanelUserColorButtonTipCopy] = "Kopieren, löschen oder einfügen von ausgewählten Farben und bei Farbverläufen auch sortieren";
            T[PicturePaintPanelUserColorButtonTipChoose] = "Anzeigen und sortieren von Farben im Darstellungsfenster";
            // Last German drawing-panel text, key 26.
            T[PicturePaintPanelUserColorButtonTipHide] = "Benutzerfarben in dem Darstellungsfenster ausblenden";
          }
          break;

        // English default; keep it in step with the German branch key by key.
        default: // en
          {
            T[PicturePaintPanelGroupTipHelp] = "Open help for the group";
            T[PicturePaintPanelGroupSetting] = "Settings";
            T[PicturePaintPanelGroupRound] = "Curve";
            T[PicturePaintPanelGroupColor] = "Colors";
            T[PicturePaintPanelGroupUserColor] = "User colors";
            T[PicturePaintPanelSettingTipLineSize] = "The thickness of the lines and dots in pixels or in multiple colors, see Help.";
            T[PicturePaintPanelRoundTipWidth] = "The width of the curve in a rounded rectangle";
            T[PicturePaintPanelRoundTipHeight] = "The height of the curve in a rounded rectangle";
            T[PicturePaintPanelRotationTipAngle] = "The angle in degrees in the rotation with the gradient";
            T[PicturePaintPanelRotationButtonTipLever] = "Show lever in the rotation and changing the arm length";
            T[PicturePaintPanelColorButtonTipInsert] = "Insert color selection or automatically assume when using";
            T[PicturePaintPanelColorButtonTipAlpha] = "Transparent color component from 0 to 255";
            T[PicturePaintPanelColorButtonTipRGB] = "Red, green and blue color component from 0 to 255";
            T[PicturePaintPanelColorButtonTipLinear] = "Use linear gradient";
            T[PicturePaintPanelColorButtonTipSinus] = "Use gradient with sinusoid";
            T[PicturePaintPanelColorButtonTipRound] = "Use round gradient";
            T[PicturePaintPanelColorButtonTipRoundExtra] = "Use round gradient with light effect";
            T[PicturePaintPanelColorButtonTipMixer] = "Set custom gradient";
            T[PicturePaintPanelColorButtonTipBegin] = "Edit first color";
            T[PicturePaintPanelColorButtonTipBetween] = "Edit light effect";
            T[PicturePaintPanelColorButtonTipMiddle] = "Edit middle Color";
            T[PicturePaintPanelColorButtonTipEnd] = "Edit last color";
            T[PicturePaintPanelColorSliderTipFactorBetween] = "Position of the lighting effects of the first to the middle color.";
            T[PicturePaintPanelColorSliderTipFactor] = "The curve coefficient from flat to curved.";
            T[PicturePaintPanelUserColorButtonTipCopy] = "Copy, delete or insert of selected colors and color gradients also sort.";
            T[PicturePaintPanelUserColorButtonTipChoose] = "View and sort of color in the graphic window";
            // Last English drawing-panel text, key 26; slots 27 to 34 stay null.
            T[PicturePaintPanelUserColorButtonTipHide] = "Hide user colors in the display window";
          }
          break;
      } // end of switch
    }

    /// <summary>Set the texts for the image rotation in the current language</summary>
    static private void SetPicturePaintImagePanelText()
    {
      // Rebuilds the image-panel table with the same cache handling.
      string[] T = MyPicturePaintImagePanelText;
      if (T == null)
      {
        // 30 slots for keys 0 to 21, leaving 22 to 29 unassigned.
        T = new string[30];
        // Stored before filling, so the getter hands out this instance.
        MyPicturePaintImagePanelText = T;
      }

      // Same "de" or default split as the other tables.
      switch (MyTwoLetterISOLanguageName)
      {
        // German branch writes 22 texts, one per key from 0 to 21.
        case "de":
          {
            T[PicturePaintImagePanelGroupTipHelp] = "Hilfe für die Gruppe öffnen";
            T[PicturePaintImagePanelGroupSetting] = "Einstellungen";
            T[PicturePaintImagePanelGroupImage] = "Bilddatei";
            T[PicturePaintImagePanelGroupItem] = "Bildgruppe";
            T[PicturePaintImagePanelSettingTipColor] = "Eine Bildfarbe, die durchsichtig dargestellt wird.";
            T[PicturePaintImagePanelSettingTipAngle] = "Der Winkel in Grad für die Drehung";
            T[PicturePaintImagePanelSettingTipLever] = "Hebel bei der Rotation anzeigen und die Armlänge ändern";
            T[PicturePaintImagePanelButtonTipImageToGroup] = "Bild oder Bildausschnitte in die Gruppe einfügen";
            T[PicturePaintImagePanelButtonTipImageInsert] = "Bild anzeigen oder Bildausschnitte auswählen";
            T[PicturePaintImagePanelImageTipWidth] = "Breite eines Bildausschnittes";
            T[PicturePaintImagePanelImageTipHeight] = "Höhe eines Bildausschnittes";
            T[PicturePaintImagePanelImageTipCountX] = "Horizontale Anzahl von Bildausschnitten";
            T[PicturePaintImagePanelImageTipCountY] = "Vertikale Anzahl von Bildausschnitten";
            T[PicturePaintImagePanelColumnName] = "Name";
            T[PicturePaintImagePanelColumnTipPreview] = "Miniaturdarstellung";
            T[PicturePaintImagePanelColumnTipSize] = "Breite und Höhe";
            T[PicturePaintImagePanelButtonTipGroupNew] = "Neue Bildgruppe einfügen";
            T[PicturePaintImagePanelButtonTipGroupHide] = "Bildgruppe ausblenden";
            T[PicturePaintImagePanelButtonTipGroupRemove] = "Bildgruppe entfernen";
            T[PicturePaintImagePanelButtonTipImageChoose] = "Bilder zum Löschen auswählen";
            T[PicturePaintImagePanelNewGroupName] = "Neue Gruppe";
            // The maximum of 100 sections is stated here only as text; nothing in this class
            // counts sections.
            T[PicturePaintImagePanelMessageMaxImages] = "Die maximale Anzahl von 100 Bildausschnitten in einer Gruppe wurde erreicht.";
          }
          break;

        // English default; the texts are not word-for-word translations, for example CountX reads
        // "number of Images" against German "Bildausschnitten".
        default: // en
          {
            T[PicturePaintImagePanelGroupTipHelp] = "Open help for the group";
            T[PicturePaintImagePanelGroupSetting] = "Settings";
            T[PicturePaintImagePanelGroupImage] = "Image file";
            T[PicturePaintImagePanelGroupItem] = "Image group";
            T[PicturePaintImagePanelSettingTipColor] = "An image color which is displayed transparently.";
            T[PicturePaintImagePanelSettingTipAngle] = "The angle in degrees for rotation";
            T[PicturePaintImagePanelSettingTipLever] = "Show lever in the rotation and changing the arm length";
            T[PicturePaintImagePanelButtonTipImageToGroup] = "Insert image or image segments in the group";
            T[PicturePaintImagePanelButtonTipImageInsert] = "View image or select image sections";
            T[PicturePaintImagePanelImageTipWidth] = "Width of an image section";
            T[PicturePaintImagePanelImageTipHeight] = "Height of an image section";
            T[PicturePaintImagePanelImageTipCountX] = "Horizontal number of Images";
            T[PicturePaintImagePanelImageTipCountY] = "Vertical number of Images";
            T[PicturePaintImagePanelColumnName] = "Name";
            T[PicturePaintImagePanelColumnTipPreview] = "Thumbnails";
            T[PicturePaintImagePanelColumnTipSize] = "Width and height";
            T[PicturePaintImagePanelButtonTipGroupNew] = "Insert new image group";
            T[PicturePaintImagePanelButtonTipGroupHide] = "Image group hide";
            T[PicturePaintImagePanelButtonTipGroupRemove] = "Remove image group";
            T[PicturePaintImagePanelButtonTipImageChoose] = "Select images for deletion";
            T[PicturePaintImagePanelNewGroupName] = "New Group";
            // Last English image-panel text, key 21; slots 22 to 29 stay null.
            T[PicturePaintImagePanelMessageMaxImages] = "The maximum number of image sections 100 in a group was reached.";
          }
          break;
      } // end of switch
    }

    /// <summary>Set the texts for the text edit in the current language</summary>
    static private void SetPicturePaintTextPanelText()
    {
      // Rebuilds the text-panel table with the same cache handling.
      string[] T = MyPicturePaintTextPanelText;
      if (T == null)
      {
        // 35 slots for keys 0 to 27, leaving 28 to 34 unassigned.
        T = new string[35];
        // Stored before filling, so the getter hands out this instance.
        MyPicturePaintTextPanelText = T;
      }

      // Same "de" or default split as the other tables.
      switch (MyTwoLetterISOLanguageName)
      {
        // German branch writes 28 texts, one per key from 0 to 27.
        case "de":
          {
            T[PicturePaintTextPanelGroupTipHelp] = "Hilfe für die Gruppe öffnen";
            T[PicturePaintTextPanelGroupSetting] = "Einstellungen";
            T[PicturePaintTextPanelGroupText] = "Text";
            T[PicturePaintTextPanelGroupFont] = "Schrift";
            T[PicturePaintTextPanelGroupColor] = "Farbe";
            T[PicturePaintTextPanelGroupUserFont] = "Benutzerschriften";
            T[PicturePaintTextPanelGroupUserColor] = "Benutzerfarben";
            T[PicturePaintTextPanelColumnName] = "Name";
            T[PicturePaintTextPanelColumnTipOK] = "Vorhanden";
            T[PicturePaintTextPanelColumnTipSize] = "Höhe";
            T[PicturePaintTextPanelColumnTipPreview] = "Vorschau";
            T[PicturePaintTextPanelColumnTipStyles] = "Stile";
            // Style names 12 to 16 are lowercase in German too, starting with "standard" where
            // English says "normal".
            T[PicturePaintTextPanelStyleNormal] = "standard";
            T[PicturePaintTextPanelStyleBold] = "fett";
            T[PicturePaintTextPanelStyleItalic] = "kursive";
            T[PicturePaintTextPanelStyleUnderline] = "unterstrichen";
            T[PicturePaintTextPanelStyleStrikeout] = "durchgestrichen";
            T[PicturePaintTextPanelImageTipRotation] = "Schrift drehen von 0 bis 360 Grad";
            T[PicturePaintTextPanelButtonTipRotateLever] = "Dreharm anzeigen und die Armlänge ändern";
            T[PicturePaintTextPanelButtonTipTextEdit] = "Textbearbeitung öffnen";
            T[PicturePaintTextPanelButtonTipTextApply] = "Textzeile einfügen";
            T[PicturePaintTextPanelButtonTipFontInsert] = "Schrift in die Tabelle einfügen oder automatisch übernehmen bei Benutzung";
            T[PicturePaintTextPanelButtonTipFontChoose] = "Schrift auswählen und Höhe in Pixel einstellen";
            T[PicturePaintTextPanelButtonTipColorInsert] = "Farbe in die Tabelle einfügen oder automatisch übernehmen bei Benutzung";
            T[PicturePaintTextPanelButtonTipColorChoose] = "Farbe auswählen";
            T[PicturePaintTextPanelButtonTipUserFontRemove] = "Ausgewählte Schrift aus der Tabelle entfernen";
            T[PicturePaintTextPanelButtonTipUserColorSelection] = "Kopieren, löschen oder einfügen von ausgewählten Farben in der Tabelle";
            // Last German text-panel text, key 27.
            T[PicturePaintTextPanelLabelTipFontInfo] = "Name, Höhe und Stile";
          }
          break;

        // English default; keep it in step with the German branch key by key.
        default: // en
          {
            T[PicturePaintTextPanelGroupTipHelp] = "Open help for the group";
            T[PicturePaintTextPanelGroupSetting] = "Settings";
            T[PicturePaintTextPanelGroupText] = "Text";
            T[PicturePaintTextPanelGroupFont] = "Font";
            T[PicturePaintTextPanelGroupColor] = "Color";
            T[PicturePaintTextPanelGroupUserFont] = "User fonts";
            T[PicturePaintTextPanelGroupUserColor] = "User colors";
            T[PicturePaintTextPanelColumnName] = "Name";
            T[PicturePaintTextPanelColumnTipOK] = "Available";
            T[PicturePaintTextPanelColumnTipSize] = "Height";
            T[PicturePaintTextPanelColumnTipPreview] = "Preview";
            T[PicturePaintTextPanelColumnTipStyles] = "Styles";
            // Five consecutive style names, 12 normal through 16 strikeout.
            T[PicturePaintTextPanelStyleNormal] = "normal";
            T[PicturePaintTextPanelStyleBold] = "bold";
            T[PicturePaintTextPanelStyleItalic] = "italic";
            T[PicturePaintTextPanelStyleUnderline] = "underline";
            T[PicturePaintTextPanelStyleStrikeout] = "strikeout";
            T[PicturePaintTextPanelImageTipRotation] = "Font rotate from 0 to 360 degrees";
            T[PicturePaintTextPanelButtonTipRotateLever] = "Show rotating lever and change the lever length";
            T[PicturePaintTextPanelButtonTipTextEdit] = "Open text edit";
            T[PicturePaintTextPanelButtonTipTextApply] = "Insert text line";
            T[PicturePaintTextPanelButtonTipFontInsert] = "Insert font in the table or automatically assume when using";
            T[PicturePaintTextPanelButtonTipFontChoose] = "Choose the font and adjust height in pixels";
            T[PicturePaintTextPanelButtonTipColorInsert] = "Insert color in the table or automatically assume when using";
            T[PicturePaintTextPanelButtonTipColorChoose] = "Choose a color";
            T[PicturePaintTextPanelButtonTipUserFontRemove] = "Remove selected font from the table";
            T[PicturePaintTextPanelButtonTipUserColorSelection] = "Copy, delete or insert of selected colors in the table";
            // Last English text-panel text, key 27; slots 28 to 34 stay null.
            T[PicturePaintTextPanelLabelTipFontInfo] = "Name, height and styles";
          }
          break;
      } // end of switch
    }

    /// <summary>Set the texts for the animation in the current language</summary>
    static private void SetPicturePaintAnimationPanelText()
    {
      // Rebuilds the animation-panel table with the same cache handling.
      string[] T = MyPicturePaintAnimationPanelText;
      if (T == null)
      {
        // 50 slots for keys 0 to 46, leaving 47 to 49 unassigned.
        T = new string[50];
        // Stored before filling, so the getter hands out this instance.
        MyPicturePaintAnimationPanelText = T;
      }

      // Same "de" or default split as the other tables.
      switch (MyTwoLetterISOLanguageName)
      {
        // German branch writes 47 texts, one per key from 0 to 46.
        case "de":
          {
            T[PicturePaintAnimationPanelGroupTipHelp] = "Hilfe für die Gruppe öffnen";
            T[PicturePaintAnimationPanelGroupSetting] = "Einstellungen";
            T[PicturePaintAnimationPanelGroupSound] = "Musik";
            T[PicturePaintAnimationPanelGroupImage] = "Bilder";
            T[PicturePaintAnimationPanelLabelTipSettingTime] = "Abspielzeit in Stunden, Minuten, Sekunden, und Millisekunden";
            T[PicturePaintAnimationPanelImageTipSettingFrames] = "Anzahl der Darstellungsbilder (Frames) in der Animation von 1 bis 100000";
            // Word for word the same as settings-panel key 36, but stored separately, so both must
            // be edited to change the wording everywhere.
            T[PicturePaintAnimationPanelImageTipSettingTick] = "Darstellungszeit in 15ms pro Einheit von 1 bis 100000";
            T[PicturePaintAnimationPanelImageTipSettingStep] = "Anzahl von Darstellungsbildern für die positive oder negative Schrittweite";
            T[PicturePaintAnimationPanelImageTipSettingItem] = "Startnummer und Anzahl beim Ändern der Bildnummern in einer angegeben Reihefolge";
            T[PicturePaintAnimationPanelImageTipImageWidth] = "Breite des Bildes oder des einzelen Bildes in einer Gruppe von 1 bis 32000";
            T[PicturePaintAnimationPanelImageTipImageCount] = "Anzahl der Bilder in einer Bildgruppe von 1 bis 32000";
            T[PicturePaintAnimationPanelButtonTipSettingItemNeg] = "Bildnummer um einen reduzieren nach der Anzahl von Darstellungsbildern";
            T[PicturePaintAnimationPanelButtonTipSettingItemPos] = "Bildnummer um einen erhöhen nach der Anzahl von Darstellungsbildern";
            T[PicturePaintAnimationPanelButtonTipSoundProject] = "Musik in der Projektmappe";
            T[PicturePaintAnimationPanelButtonTipSoundItem] = "Musik in der Animation";
            T[PicturePaintAnimationPanelButtonTipSoundGroup] = "Verwendete Musik in der Animation";
            T[PicturePaintAnimationPanelButtonTipSoundPlay] = "Musik abspielen";
            T[PicturePaintAnimationPanelButtonTipSoundRemove] = "Musik entfernen";
            T[PicturePaintAnimationPanelButtonTipSoundInsert] = "Musik einfügen oder in der Animation neu verwenden";
            T[PicturePaintAnimationPanelButtonTipImageProject] = "Bilder in der Projektmappe";
            T[PicturePaintAnimationPanelButtonTipImageItem] = "Bilder oder Bildgruppen in der Animation";
            T[PicturePaintAnimationPanelButtonTipImageGroup] = "Verwendete Bilder oder Bildgruppen in der Animation";
            T[PicturePaintAnimationPanelButtonTipImageApply] = "Animationsbild anzeigen und verarbeiten";
            T[PicturePaintAnimationPanelButtonTipImageRemove] = "Bild entfernen";
            T[PicturePaintAnimationPanelButtonTipImageInsert] = "Bild einfügen oder in der Animation neu verwenden";
            T[PicturePaintAnimationPanelButtonTipImageSelect] = "Markierungen umkehren";
            T[PicturePaintAnimationPanelColumnSoundName] = "Name";
            T[PicturePaintAnimationPanelColumnSoundTime] = "Zeit";
            T[PicturePaintAnimationPanelColumnTipSoundTime] = "Zeit in Stunden, Minuten, Sekunden und Millisekunden";
            T[PicturePaintAnimationPanelColumnSoundCount] = "Anzahl";
            T[PicturePaintAnimationPanelColumnTipSoundCount] = "Verwendet in der Animation";
            // Sound hide tip 31 and image hide tip 41 are built the same way, one for music and
            // one for images.
            T[PicturePaintAnimationPanelColumnTipSoundHide] = "Musik ein- und ausblenden zur Zeit der Bearbeitung";
            T[PicturePaintAnimationPanelColumnTipImagePreview] = "Vorschau";
            T[PicturePaintAnimationPanelColumnImageName] = "Name";
            T[PicturePaintAnimationPanelColumnImageSize] = "Größe";
            T[PicturePaintAnimationPanelColumnTipImageSize] = "Breite und Höhe";
            T[PicturePaintAnimationPanelColumnImageGroup] = "Gruppe";
            T[PicturePaintAnimationPanelColumnTipImageGroup] = "Breite und Anzahl, der einzelen Bilder";
            T[PicturePaintAnimationPanelColumnImageCount] = "Anzahl";
            T[PicturePaintAnimationPanelColumnTipImageCount] = "Verwendet in der Animation";
            T[PicturePaintAnimationPanelColumnTipImageSelect] = "Mehrfaches auswählen";
            T[PicturePaintAnimationPanelColumnTipImageHide] = "Bilder ein- und ausblenden zur Zeit der Bearbeitung";
            // Messages 42 and 43 cover a swap with no image selected and a swap whose sizes
            // differ.
            T[PicturePaintAnimationPanelMessageChangedImage] = "Es wurde kein Bild aus der Animation zum Austauschen ausgewählt.";
            T[PicturePaintAnimationPanelMessageChangedImageSize] = "Die Abmessungen stimmen mit dem ausgewählten Bild nicht überein.";
            T[PicturePaintAnimationPanelMessageOutOfMemory] = "Der freie Arbeitsspeicher ist zu gering. Soll das Bild dennoch geöffnet werden?";
            T[PicturePaintAnimationPanelDefaultImageName] = "Neues Bild";
            // Key 46 "Bilder" repeats the group heading at 3.
            T[PicturePaintAnimationPanelMultiSelectImages] = "Bilder";
          }
          break;

        // English default; keep it in step with the German branch key by key.
        default: // en
          {
            T[PicturePaintAnimationPanelGroupTipHelp] = "Open help for the group";
            T[PicturePaintAnimationPanelGroupSetting] = "Settings";
            T[PicturePaintAnimationPanelGroupSound] = "Music";
            T[PicturePaintAnimationPanelGroupImage] = "Images";
            T[PicturePaintAnimationPanelLabelTipSettingTime] = "Time in hours, minutes, seconds, and milliseconds";
            T[PicturePaintAnimationPanelImageTipSettingFrames] = "Number of display images (frames) in the Animation from 1 to 100000";
            T[PicturePaintAnimationPanelImageTipSettingTick] = "Display time in 15ms per unit from 1 to 100000";
            T[PicturePaintAnimationPanelImageTipSettingStep] = "Number of display images for the positive or negative step size";
            T[PicturePaintAnimationPanelImageTipSettingItem] = "Start number and count when changing the image numbers in a given sequence";
            T[PicturePaintAnimationPanelImageTipImageWidth] = "Width of the image or single image in a group from 1 to 32000";
            T[PicturePaintAnimationPanelImageTipImageCount] = "Number of images in an image group from 1 to 32000";
            T[PicturePaintAnimationPanelButtonTipSettingItemNeg] = "Image number one reduce after the count of display images";
            T[PicturePaintAnimationPanelButtonTipSettingItemPos] = "Image number one enlarge after the count of display images";
            T[PicturePaintAnimationPanelButtonTipSoundProject] = "Music in the project folder";
            T[PicturePaintAnimationPanelButtonTipSoundItem] = "Music in animation";
            T[PicturePaintAnimationPanelButtonTipSoundGroup] = "Music used in the animation";
            T[PicturePaintAnimationPanelButtonTipSoundPlay] = "Play music";
            T[PicturePaintAnimationPanelButtonTipSoundRemove] = "Remove music";
            T[PicturePaintAnimationPanelButtonTipSoundInsert] = "Insert music or use new in the animation";
            T[PicturePaintAnimationPanelButtonTipImageProject] = "Images in the project folder"; 
            T[PicturePaintAnimationPanelButtonTipImageItem] = "Images or groups of images in the animation";
            T[PicturePaintAnimationPanelButtonTipImageGroup] = "Used Images or Image groups in the animation";
            T[PicturePaintAnimationPanelButtonTipImageApply] = "Display and process animation image";
            T[PicturePaintAnimationPanelButtonTipImageRemove] = "Remove image";
            T[PicturePaintAnimationPanelButtonTipImageInsert] = "Insert image or use new in animation";
            // Key 25, the last of the image button tips, reverses the marks on the image list.
            T[PicturePaintAnimationPanelButtonTipImageSelect] =  "Reverse marks"; 
            T[PicturePaintAnimationPanelColumnSoundName] = "Name";
            T[PicturePaintAnimationPanelColumnSoundTime] = "Time";
            T[PicturePaintAnimationPanelColumnTipSoundTime] = "Time in hours, minutes, seconds and milliseconds";
            T[PicturePaintAnimationPanelColumnSoundCount] = "Number";
            T[PicturePaintAnimationPanelColumnTipSoundCount] = "Used in Animation";
            T[PicturePaintAnimationPanelColumnTipSoundHide] = "Music used and hide at the time of processing";
            T[PicturePaintAnimationPanelColumnTipImagePreview] = "Preview";
            T[PicturePaintAnimationPanelColumnImageName] = "Name";
            T[PicturePaintAnimationPanelColumnImageSize] = "Size";
            T[PicturePaintAnimationPanelColumnTipImageSize] = "Width and height";
            T[PicturePaintAnimationPanelColumnImageGroup] = "Group";
            T[PicturePaintAnimationPanelColumnTipImageGroup] = "Width and number of the individual images";
            T[PicturePaintAnimationPanelColumnImageCount] = "Number";
            T[PicturePaintAnimationPanelColumnTipImageCount] = "Used in Animation";
            T[PicturePaintAnimationPanelColumnTipImageSelect] = "Select multiple";
            T[PicturePaintAnimationPanelColumnTipImageHide] = "Image show and hide at the time of processing";
            T[PicturePaintAnimationPanelMessageChangedImage] = "There is no image of the animation has been selected to replace.";
            T[PicturePaintAnimationPanelMessageChangedImageSize] = "The dimensions do not correspond to the selected image.";
            T[PicturePaintAnimationPanelMessageOutOfMemory] = "Free memory is too small. If the image is still open?";
            T[PicturePaintAnimationPanelDefaultImageName] = "New Image";
            // Last English animation-panel text, key 46; slots 47 to 49 stay null.
            T[PicturePaintAnimationPanelMultiSelectImages] = "Images";
          }
          break;
      } // end of switch
    }

    /// <summary>Set the texts for the palette control in the current language</summary>
    static private void SetPicturePaintPaletteControlText()
    {
      // Rebuilds the palette table with the same cache handling.
      string[] T = MyPicturePaintPaletteControlText;
      if (T == null)
      {
        // 5 slots for keys 0 to 2; slots 3 and 4 stay null.
        T = new string[5];
        // Stored before filling, so the getter hands out this instance.
        MyPicturePaintPaletteControlText = T;
      }

      // Same "de" or default split as the other tables.
      switch (MyTwoLetterISOLanguageName)
      {
        case "de":
          {
            // Same German text as control key 19, held in a separate slot of a separate array.
            T[PicturePaintPaletteControlButtonTipInsert] = "Aus der Zwischenablage einfügen";
            T[PicturePaintPaletteControlButtonTipCopy] = "Auswahl in die Zwischenablage kopieren";
            T[PicturePaintPaletteControlButtonTipRemove] = "Auswahl löschen";
          }
          break;

        // English default; key 0 here is "Paste from clipboard", lowercase c, while control key 19
        // has a capital C.
        default: // en
          {
            T[PicturePaintPaletteControlButtonTipInsert] = "Paste from clipboard";
            T[PicturePaintPaletteControlButtonTipCopy] = "Copy selection to clipboard";
            T[PicturePaintPaletteControlButtonTipRemove] = "Delete selection";
          }
          break;
      }
    }

    /// <summary>Set the texts for the group control in the current language</summary>
    static private void SetPicturePaintImageGroupControlText()
    {
      // Rebuilds the image-group table with the same cache handling.
      string[] T = MyPicturePaintImageGroupControlText;
      if (T == null)
      {
        // 5 slots though only key 0 exists, so 1 to 4 stay null.
        T = new string[5];
        // Stored before filling, so the getter hands out this instance.
        MyPicturePaintImageGroupControlText = T;
      }

      // Same "de" or default split as the other tables.
      switch (MyTwoLetterISOLanguageName)
      {
        case "de":
          {
            // The only German text in this table, key 0.
            T[PicturePaintImageGroupControlButtonTipRemove] = "Ausgewählte Bildausschnitte entfernen";
          }
          break;

        // English default for every code other than "de".
        default: // en
          {
            // The only English text in this table, key 0.
            T[PicturePaintImageGroupControlButtonTipRemove] = "Remove selected image sections";
          }
          break;
      }
    }

    // -----------------------------------------------------------------

  } // end of class WelsaTroLanguage
}
