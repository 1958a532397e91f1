/*
 * Builds a settings panel with three groups on top of TDDisplayControl and keeps it in step with
 * the picture control held in MyPicture. The first group edits the current paint item: resize,
 * growing or shrinking one edge, rotating, flipping, its colours and its restore data. The second
 * group holds picture-wide defaults: new image size, colour and animation values, thumbnail size,
 * zoom limit, grid lines, total restore data, and the thumbnail and clipboard toggles. The third
 * group shows memory figures. The overridden base events switch on the sender's Index and forward
 * to private handlers, which write into MyPicture and then refresh labels and enabled states
 * through the Set* methods. Picture must be assigned before Show, InstallProject, UpdateImage or
 * UpdateMemory is called, because each of them reads MyPicture without a null check.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using IOSystem;
using TDDrawUser;

namespace WelsaTro
{
    public class WelsaTroSettingPanel : TDDrawUser.TDDisplayControl
    {
        //********************************
        // Image
        private const int Symbol_ImageSizeFast          = 20;
        //********************************
        // New
        private const int Symbol_AspectRatio = 0;
        private const int Symbol_SizeLeft = 1;
        private const int Symbol_SizeRight = 2;
        private const int Symbol_SizeTop = 3;
        private const int Symbol_SizeBottom = 4;
        private const int Symbol_Apply = 5;
        private const int Symbol_ImageSize = 6;
        private const int Symbol_NewSize = 10;
        private const int Symbol_Restore = 11;
        private const int Symbol_ColorRGB = 12;
        private const int Symbol_LeftRotate = 13;
        private const int Symbol_RightRotate = 14;
        private const int Symbol_HorizontalTurn = 15;
        private const int Symbol_VerticalTurn = 16;
        //********************************
        // Main
        private const int Symbol_SaveThumbnail = 7;
        private const int Symbol_Zoom = 8;
        private const int Symbol_Remove = 9;
        private const int Symbol_GridLines = 17;
        private const int Symbol_Animation = 18;
        private const int Symbol_AnimationTime = 19;

        //////////////////////////////////////////////////////////////////////

        private const int Group_ImageSetting = 0;
        /// <summary>
        /// Group indexes are passed to AddGroup and matched again in Group_ClickEvent, so each
        /// group opens its own help topic.
        /// </summary>
        private const int Group_MainSetting = 1;
        private const int Group_Workspace = 2;

        private const int Label_ImageEmpty = 0;
        private const int Label_ImageBackColor = 1;
        private const int Label_ImageRestore = 2;

        private const int Label_MainRestore = 3;

        private const int Label_SpaceTotal     = 4;
        private const int Label_SpaceTotalByte = 5;
        private const int Label_SpaceAvail     = 6;
        private const int Label_SpaceAvailByte = 7;
        private const int Label_SpaceUseable     = 8;
        private const int Label_SpaceUseableByte = 9;
        private const int Label_SpaceDisplay     = 10;
        private const int Label_SpaceDisplayByte = 11;
        private const int Label_SpaceProject     = 12;
        private const int Label_SpaceProjectByte = 13;
        private const int Label_SpaceFile     = 14;
        private const int Label_SpaceFileByte = 15;

        /// <summary>
        /// Label_Count sizes LabelArray in the constructor, so every Label_ index above must stay
        /// below it. The same rule holds for the other *_Count constants and their arrays.
        /// </summary>
        private const int Label_Count = 16;

        private const int Checked_MainThumbnail = 0;
        private const int Checked_MainClipboard = 1;

        private const int Checked_Count = 2;

        //////////////////////////////////////////////////////////////////////

        private const int Value_ImageWidth = 0;
        private const int Value_ImageHeight = 1;
        /// <summary>
        /// This slot holds the signed number of pixels that the four edge buttons add to or remove
        /// from one side, not a dimension.
        /// </summary>
        private const int Value_ImageSize = 2;

        private const int Value_MainNewImageWidth = 3;
        private const int Value_MainNewImageHeight = 4;
        private const int Value_MainNewAnimationFrames = 5;
        private const int Value_MainNewAnimationTick = 6;

        private const int Value_MainThumbnailWidth = 7;
        private const int Value_MainThumbnailHeight = 8;

        private const int Value_MainZoomSize = 9;

        private const int Value_Count = 10;

        //////////////////////////////////////////////////////////////////////

        private const int Button_ImageSize = 0;
        private const int Button_ImageSizeFast = 1;
        private const int Button_ImageAspectRatio   = 2;
        private const int Button_ImageApply         = 3;
        private const int Button_ImageSizeLeft      = 4;
        private const int Button_ImageSizeRight     = 5;
        private const int Button_ImageSizeTop       = 6;
        private const int Button_ImageSizeBottom    = 7;
        private const int Button_ImageLeftRotate    = 8;
        private const int Button_ImageRightRotate   = 9;
        private const int Button_ImageHorizontalTurn = 10;
        private const int Button_ImageVerticalTurn  = 11;
        private const int Button_ImageColor         = 12;
        private const int Button_ImageBackColor     = 13;
        private const int Button_ImageRestoreDelete = 14;

        private const int Button_MainNewImageColor  = 15;
        private const int Button_MainGridLines      = 16;
        private const int Button_MainRestoreDelete  = 17;

        private const int Button_Count = 18;

        //////////////////////////////////////////////////////////////////////

        private const int Image_BackColor = 0;
        private const int Image_Restore = 1;

        private const int Image_MainNewImage = 2;
        private const int Image_MainNewAnimation = 3;
        private const int Image_MainAnimationTime = 4;
        private const int Image_MainSaveThumbnail = 5;
        private const int Image_MainZoomSize = 6;
        private const int Image_MainRestore = 7;

        private const int Image_Count = 8;

        //////////////////////////////////////////////////////////////////////

        private const int Silder_MainGridAlpha = 0;

        /// <summary>
        /// The single slider index is spelled Silder_ while its count is spelled Slider_. The
        /// switch statements use the Silder_ spelling.
        /// </summary>
        private const int Slider_Count = 1;

        //////////////////////////////////////////////////////////////////////

        public delegate void RestoreHandler();
        /// <summary>
        /// Backing field for RestoreEvent. It is null while no handler is attached, so
        /// ButtonImageRestoreDelete checks it before invoking.
        /// </summary>
        private RestoreHandler MyRestoreHandler;
        /// <summary>
        /// The accessors update the backing field without a lock. Each one reads the current
        /// delegate, builds a new combined or reduced delegate, and swaps it in only if the field
        /// still holds the value that was read.
        /// </summary>
        public event RestoreHandler RestoreEvent
        {
            add
            {
                RestoreHandler Original;
                RestoreHandler Compared;
                RestoreHandler Exchange;
                do
                {
                    Original = MyRestoreHandler;
                    Exchange = (RestoreHandler)Delegate.Combine(Original, value);
                    // CompareExchange returns the value it found. If another thread changed the
                    // field in the meantime, that value differs from Original and the loop retries
                    // with a fresh read, so no concurrent add or remove is lost.
                    Compared = System.Threading.Interlocked.CompareExchange(ref MyRestoreHandler, Exchange, Original);
                } while (Compared != Original);
            }
            remove
            {
                RestoreHandler Original;
                RestoreHandler Compared;
                RestoreHandler Exchange;
                do
                {
                    Original = MyRestoreHandler;
                    // Delegate.Remove returns the original list unchanged when value was never
                    // added, so removing an unknown handler is harmless.
                    Exchange = (RestoreHandler)Delegate.Remove(Original, value);
                    Compared = System.Threading.Interlocked.CompareExchange(ref MyRestoreHandler, Exchange, Original);
                } while (Compared != Original);
            }
        }

        /// <summary>
        /// The picture control that every handler reads and writes. It is set through the Picture
        /// property, and nearly every method dereferences it directly.
        /// </summary>
        private WelsaTroControl MyPicture;
        /// <summary>
        /// The project is set by InstallProject and may be null. Workspace and restore figures then
        /// show zero, and the main restore delete button disables itself.
        /// </summary>
        private WelsaTroProject MyProject;
        /// <summary>
        /// A work item that is counted toward the main restore total only when it differs from the
        /// picture's current PaintItem.
        /// </summary>
        private WelsaTroItem MyWorkItem;

        /// <summary>
        /// Initialised to MinimumSize.Width at the end of InstallPanel. After that it changes only
        /// through SpliterSize.
        /// </summary>
        private int MySpliterSize;

        private TDDrawUser.TDSetting MySetting;
        /// <summary>
        /// Colour palettes handed to TDColorWindow. MyBackColorArgs serves only the background
        /// colour button, and MyImageColorArgs is shared by the image colour button and the
        /// new-image colour button.
        /// </summary>
        private TDColorArgs MyBackColorArgs;
        private TDColorArgs MyImageColorArgs;

        public int SpliterSize
        { set { MySpliterSize = value; } get { return MySpliterSize; } }
        public WelsaTroControl Picture
        { set { MyPicture = value; } get { return MyPicture; } }

        //*********************************
        // 생성 및 제거

        public WelsaTroSettingPanel()
        {
            // Language supplies the indexed texts used by this panel; for example, AvailableMemory
            // reads entry 43. MySetting is fetched by module name, but nothing in this class reads
            // it afterwards.
            Language = WelsaTroLanguage.PicturePaintSettingPanelText;
            MySetting = TDSetting.GetModuleAlways("WelsaTroSettingPanel");

            // Three resource images are passed with the 20-pixel base size, and
            // TDGlobalSetting.ZoomImage picks or scales one of them for the current zoom. ZoomSize
            // applies the same scaling to the symbol cell size.
            SymbolImage     = TDGlobalSetting.ZoomImage(Properties.Resources.ImageSettingPanelSmall, Properties.Resources.ImageSettingPanelMiddle, Properties.Resources.ImageSettingPanelLarge, Symbol_ImageSizeFast, Symbol_ImageSizeFast);
            SymbolSize      = TDGlobalSetting.ZoomSize(Symbol_ImageSizeFast, Symbol_ImageSizeFast);

            Padding         = TDGlobalSetting.ZoomPadding(5);
            ControlPadding  = TDGlobalSetting.ZoomPadding(10, 5, 10, 5);

            // The background palette starts with two preset colours and the image palette with
            // three. Later picks are appended through AddColor().
            MyBackColorArgs = new TDColorArgs();
            MyBackColorArgs.AddColor(0xffffffff);
            MyBackColorArgs.AddColor(0xff000000);

            MyImageColorArgs = new TDColorArgs();
            MyImageColorArgs.AddColor(0x00000000);
            MyImageColorArgs.AddColor(0xffffffff);
            MyImageColorArgs.AddColor(0xff000000);

            // These arrays must exist before InstallPanel runs, because each Add*Line call stores
            // its control at the given index in one of them.
            LabelArray      = new TDLabelControl[Label_Count];
            CheckedArray    = new TDCheckedControl[Checked_Count];
            ValueArray      = new TDValueControl[Value_Count];
            ButtonArray     = new TDButtonControl[Button_Count];
            ImageArray      = new TDImageControl[Image_Count];
            SliderArray     = new TDSliderBarControl[Slider_Count];

            InstallPanel();

            // Changes the alpha handling of the two colour buttons. It runs after InstallPanel
            // because those buttons do not exist before it.
            SetButtonAlpha(false, Button_MainNewImageColor, true, 255);
            SetButtonAlpha(false, Button_ImageColor, true, 255);
        }

        private void InstallPanel()
        {
            // Spacing values are scaled by the global zoom. External is passed as the spacing
            // argument before the last control in a row, Item as the gap between rows, and Group
            // after each group.
            int External = TDGlobalSetting.ZoomInt32(10);
            int Item = TDGlobalSetting.ZoomInt32(5);
            int Group = TDGlobalSetting.ZoomInt32(10);

            //********************************************************
            // Image

            AddGroup(true, Group_ImageSetting, null, null, 1, 0);
            // Each row follows the same pattern: AddLine with a gap, the controls in left-to-right
            // order, then AddLineEnd. Rows sit between AddGroup and AddGroupEnd.
            AddLine(Item);

            // The 1 and 32000 given here match the limits that ValueImageWidth, ValueImageHeight
            // and the four edge handlers clamp to.
            AddValueInt32Line(true, false, Group_ImageSetting, Value_ImageWidth, 32000, 1, 32000);
            AddValueInt32Line(true, false, Group_ImageSetting, Value_ImageHeight, 32000, 1, 32000);

            // The aspect-ratio, resize and fast buttons act as toggles. Their Selected state is
            // read later by ValueImageWidth, ValueImageHeight and ButtonImageApply.
            AddButtonImageLine(Group_ImageSetting, Button_ImageAspectRatio, Symbol_AspectRatio, null, 4);

            AddButtonImageLine(Group_ImageSetting, Button_ImageSize, Symbol_ImageSize, null, 5);
            AddButtonImageLine(Group_ImageSetting, Button_ImageSizeFast, Symbol_ImageSizeFast, null, 6);
            AddButtonImageLine(External, Button_ImageApply, Symbol_Apply, null, 7);

            AddLineEnd(true, true);
            AddLine(Item);

            AddButtonImageLine(Group_ImageSetting, Button_ImageSizeLeft, Symbol_SizeLeft, null, 8);
            AddButtonImageLine(Group_ImageSetting, Button_ImageSizeRight, Symbol_SizeRight, null, 9);
            AddButtonImageLine(Group_ImageSetting, Button_ImageSizeTop, Symbol_SizeTop, null, 10);
            AddButtonImageLine(Group_ImageSetting, Button_ImageSizeBottom, Symbol_SizeBottom, null, 11);
            // The edge amount is the only signed value, with -32000 as its lower bound. The edge
            // handlers clamp it again against the current image size before using it.
            AddValueInt32Line(true, true, External, Value_ImageSize, -32000, -32000, 32000);

            AddLineEnd(true, true);
            AddLine(Item);

            AddButtonImageLine(Group_ImageSetting, Button_ImageLeftRotate, Symbol_LeftRotate, null, 12);
            AddButtonImageLine(Group_ImageSetting, Button_ImageRightRotate, Symbol_RightRotate, null, 13);
            AddButtonImageLine(Group_ImageSetting, Button_ImageHorizontalTurn, Symbol_HorizontalTurn, null, 14);
            AddButtonImageLine(Group_ImageSetting, Button_ImageVerticalTurn, Symbol_VerticalTurn, null, 15);
            // This label has a blank text and, in the constructor arguments shown, serves only as
            // a spacer between the flip buttons and the image colour button.
            AddLabelLine(true, External, Label_ImageEmpty, " ", "", -1, -1);
            AddButtonColorLine(Group_ImageSetting, Button_ImageColor, 0xffff0000, null, 16);

            AddLineEnd(true, true);
            AddLine(Item);

            AddImageLine(Group_ImageSetting, Image_BackColor, Symbol_ColorRGB, "", -1);
            AddLabelLine(true, Group_ImageSetting, Label_ImageBackColor, null, "", 21, -1);
            AddButtonColorLine(External, Button_ImageBackColor, 0xffff0000, null, 17);

            AddLineEnd(true, true);
            AddLine(Item);

            AddImageLine(Group_ImageSetting, Image_Restore, Symbol_Restore, "", -1);
            // The placeholder byte text is replaced by SetImageSetting and SetImageRestore before
            // the panel is shown.
            AddLabelLine(true, Group_ImageSetting, Label_ImageRestore, "1234.5 Bytes", " ", -1, -1);
            AddButtonImageLine(External, Button_ImageRestoreDelete, Symbol_Remove, null, 18);

            AddLineEnd(true, true);

            AddGroupEnd(Group);

            //********************************************************
            // New
            AddGroup(true, Group_MainSetting, null, null, 2, 0);
            AddLine(Item);

            // Controls in this group pass 0 as their group argument where the image group passes
            // Group_ImageSetting.
            AddImageLine(0, Image_MainNewImage, Symbol_NewSize, null, 34);
            AddValueInt32Line(true, false, 0, Value_MainNewImageWidth, 32000, 1, 32000);
            AddValueInt32Line(true, false, 0, Value_MainNewImageHeight, 32000, 1, 32000);
            AddButtonColorLine(External, Button_MainNewImageColor, 0xffff0000, null, Symbol_AnimationTime);

            AddLineEnd(true, true);
            AddLine(Item);

            AddImageLine(0, Image_MainNewAnimation, Symbol_Animation, null, 35);
            AddValueInt32Line(true, false, 0, Value_MainNewAnimationFrames, 100000, 1, 100000);
            AddImageLine(0, Image_MainAnimationTime, Symbol_AnimationTime, null, 36);
            AddValueInt32Line(true, false, 0, Value_MainNewAnimationTick, 100000, 1, 100000);

            AddLineEnd(true, true);
            AddLine(Item);

            AddImageLine(0, Image_MainSaveThumbnail, Symbol_SaveThumbnail, null, 37);
            // Thumbnail width and height use 10 and 1000 as their limits, and the zoom value below
            // uses 5 and 30.
            AddValueInt32Line(true, false, 0, Value_MainThumbnailWidth, 1000, 10, 1000);
            AddValueInt32Line(true, false, 0, Value_MainThumbnailHeight, 1000, 10, 1000);
            AddImageLine(External, Image_MainZoomSize, Symbol_Zoom, null, 38);
            AddValueInt32Line(true, true, 0, Value_MainZoomSize, 30, 5, 30);

            AddLineEnd(true, true);
            AddLine(Item);

            // The grid alpha slider is enabled and disabled together with the grid lines button
            // (see ButtonMainGridLines and SetMainSetting).
            AddSliderLine(true,     0, Silder_MainGridAlpha, 100, 1, 100, 100, null, 45);
            AddButtonImageLine(External, Button_MainGridLines, Symbol_GridLines, null, 44);

            AddLineEnd(true, true);
            AddLine(Item);

            AddImageLine(0, Image_MainRestore, Symbol_Restore, "", -1);
            AddLabelLine(true, 0, Label_MainRestore, "1234.5 Bytes", " ", -1, -1);
            AddButtonImageLine(External, Button_MainRestoreDelete, Symbol_Remove, null, 20);

            AddLineEnd(true, true);

            // The two check boxes are added after the restore row, outside the AddLine/AddLineEnd
            // pattern. Only the first takes the Item gap.
            AddChecked(true, true, false, 0, Item, Checked_MainThumbnail, null, null, 39, 41);
            AddChecked(true, true, false, 0, 0, Checked_MainClipboard, null, null, 40, 42);

            AddGroupEnd(Group);

            //********************************************************
            // Work Space
            AddGroup(true, Group_Workspace, null, null, 3, 0);
            AddLine(Item);

            // Each workspace row pairs a caption label with a byte label. Only the byte labels
            // (the *Byte indexes) are rewritten, by SetWorkSpace.
            AddLabelLine(true, 0, Label_SpaceTotal, null, null, 22, 28);
            AddLabelLine(false, External, Label_SpaceTotalByte, "123.4 Bytes", "", -1, -1);

            AddLineEnd(true, true);
            AddLine(0);

            AddLabelLine(true, 0, Label_SpaceAvail, null, null, 23, 29);
            AddLabelLine(false, External, Label_SpaceAvailByte, "123.4 Bytes", "", -1, -1);

            AddLineEnd(true, true);
            AddLine(0);

            AddLabelLine(true, 0, Label_SpaceUseable, null, null, 24, 30);
            AddLabelLine(false, External, Label_SpaceUseableByte, "123.4 Bytes", "", -1, -1);

            AddLineEnd(true, true);
            AddLine(Item);

            AddLabelLine(true, 0, Label_SpaceDisplay, null, null, 25, 31);
            AddLabelLine(false, External, Label_SpaceDisplayByte, "123.4 Bytes", "", -1, -1);

            AddLineEnd(true, true);
            AddLine(Item);

            AddLabelLine(true, 0, Label_SpaceProject, null, null, 26, 32);
            AddLabelLine(false, External, Label_SpaceProjectByte, "123.4 Bytes", "", -1, -1);

            AddLineEnd(true, true);
            AddLine(0);

            AddLabelLine(true, 0, Label_SpaceFile, null, null, 27, 33);
            AddLabelLine(false, External, Label_SpaceFileByte, "123.4 Bytes", "", -1, -1);

            AddLineEnd(true, true);

            // The last group closes with the Item gap instead of Group. After this call
            // MinimumSize.Width is read into MySpliterSize, so the layout rows must all be added
            // first.
            AddGroupEnd(Item);
            
            //**********************************************
            MySpliterSize = MinimumSize.Width;
        }

        //*********************************
        // 작업 내용 설정

        private string GetByteString(long ByteSize)
        {
            // Zero and negative sizes both show as "0 Byte". This also covers a negative result
            // from the memory subtraction in AvailableMemory.
            if (ByteSize <= 0) return "0 Byte";

            // Sizes use binary steps. For example, 512 gives "512 Bytes", 1536 gives 1536/1024 =
            // 1.5, shown as "1.5 KB", and 4,000,000 gives 3.81, shown as "3.8 MB".
            if (ByteSize < 1024)
            {
                return ByteSize + " Bytes";
            }
            else if (ByteSize < 1024 * 1024)
            {
                // The "#,#.#" format keeps at most one decimal and drops a trailing zero, so 2048
                // shows as "2 KB". Group and decimal separators follow the current culture.
                double Double;
                Double = (double)ByteSize / 1024;
                return Double.ToString("#,#.#") + " KB";
            }
            else if (ByteSize < 1024 * 1024 * 1024)
            {
                double Double;
                Double = (double)ByteSize / 1024 / 1024;
                return Double.ToString("#,#.#") + " MB";
            }
            else
            {
                // Anything at or above 1024 cubed is shown in GB. There is no larger unit, so very
                // large values just show more GB digits.
                double Double;
                Double = ((double)ByteSize) / 1024 / 1024 / 1024;
                return Double.ToString("#,#.#") + " GB";
            }
        }

        private string GetFullByteString(long ByteSize)
        {
            // Gives the exact count with group separators, for example 1234567 shows as "1,234,567
            // Bytes" under a culture that uses commas. Each label gets this as its second text
            // next to the short form from GetByteString.
            if (ByteSize <= 0) return "0 Byte";

            return ByteSize.ToString("#,#") + " Bytes";
        }

        // Work Space
        private void SetWorkSpace(bool UpdatePaint)
        {
            // IOMemory is read separately for each figure, so the total, available and useable
            // values come from separate reads.
            SetLabelText(UpdatePaint, Label_SpaceTotalByte,   GetByteString(IOMemory.TotalPhyscialMemory), GetFullByteString(IOMemory.TotalPhyscialMemory));
            SetLabelText(UpdatePaint, Label_SpaceAvailByte,   GetByteString(IOMemory.AvailPhyscialMemory), GetFullByteString(IOMemory.AvailPhyscialMemory));

            long Size;
            // The useable figure is available memory minus the unused reserve, clamped at zero, so
            // that a reserve larger than available memory never shows as negative. AvailableMemory
            // uses the same difference.
            Size = IOMemory.AvailPhyscialMemory - IOMemory.UnusedPhyscialMemory;
            if (Size < 0) Size = 0;
            SetLabelText(UpdatePaint, Label_SpaceUseableByte, GetByteString(Size), GetFullByteString(Size));

            // Shows zero for display memory when no item is loaded.
            if (MyPicture.PaintItem == null)
            {
                SetLabelText(UpdatePaint, Label_SpaceDisplayByte, GetByteString(0), GetFullByteString(0));
            }
            else
            {
                Size = MyPicture.PaintItem.DisplaySize;
                SetLabelText(UpdatePaint, Label_SpaceDisplayByte, GetByteString(Size), GetFullByteString(Size));
            }

            // Project memory and file size also fall back to zero when no project is installed.
            Size = MyProject == null ? 0 : MyProject.GetMemorySize();
            SetLabelText(UpdatePaint, Label_SpaceProjectByte, GetByteString(Size), GetFullByteString(Size));

            Size = MyProject == null ? 0 : MyProject.GetFileSize();
            SetLabelText(UpdatePaint, Label_SpaceFileByte, GetByteString(Size), GetFullByteString(Size));
        }

        // Main Setting
        private void SetMainSetting(bool UpdatePaint)
        {
            // Copies the picture's current options into the main-setting controls. UpdatePaint is
            // false during Show and InstallProject, where several Set* calls run in a row.
            SetCheckedState(UpdatePaint, Checked_MainClipboard, MyPicture.ShowClipboard);
            SetCheckedState(UpdatePaint, Checked_MainThumbnail, MyPicture.ShowThumbnail);

            // The slider is given both its value and its enabled state, taken from ShowGridLines,
            // so it matches the grid lines button set below.
            SetSliderValue(UpdatePaint, Silder_MainGridAlpha, MyPicture.ShowGridLines, (int)MyPicture.GridAlpha);
            SetImageEnabled(UpdatePaint, Image_MainRestore, MyProject != null);

            SetButtonSelected(UpdatePaint, Button_MainGridLines, MyPicture.ShowGridLines);
            SetButtonColor(UpdatePaint, Button_MainNewImageColor, MyPicture.ProjectNewImageColor);

            SetValueObject(UpdatePaint, Value_MainNewImageWidth, MyPicture.ProjectNewImageSize.Width);
            SetValueObject(UpdatePaint, Value_MainNewImageHeight, MyPicture.ProjectNewImageSize.Height);
            SetValueObject(UpdatePaint, Value_MainNewAnimationFrames, MyPicture.ProjectNewAnimationFrames);
            SetValueObject(UpdatePaint, Value_MainNewAnimationTick, MyPicture.ProjectNewAnimationTick);

            SetValueObject(UpdatePaint, Value_MainThumbnailWidth, MyPicture.ProjectSaveThumbnailSize.Width);
            SetValueObject(UpdatePaint, Value_MainThumbnailHeight, MyPicture.ProjectSaveThumbnailSize.Height);

            SetValueObject(UpdatePaint, Value_MainZoomSize, MyPicture.ZoomMax);

            long Size;
            // The restore total is the project's restore size for the current item plus the work
            // item's own restore size when that item is a different object. For example, 2048 plus
            // 1024 gives 3072, shown as "3 KB". SetMainRestore repeats this sum.
            Size = MyProject == null ? 0 : MyProject.GetRestoreSize(MyPicture.PaintItem);
            if (MyWorkItem != null)
            {
                if ((MyWorkItem != MyPicture.PaintItem) && (MyWorkItem.Restore != null)) Size += MyWorkItem.Restore.Size;
            }
            // Unlike SetMainRestore, this overload also sets whether the label is enabled, based
            // on whether a project exists. The delete button is enabled only for a non-zero total.
            SetLabelText(UpdatePaint, Label_MainRestore, MyProject != null, GetByteString(Size), GetFullByteString(Size));
            SetButtonEnabled(UpdatePaint, Button_MainRestoreDelete, Size != 0);
        }

        private void SetMainRestore(bool UpdatePaint)
        {
            long Size;
            // Used after a main restore delete, when only the total and its button need
            // refreshing.
            Size = MyProject == null ? 0 : MyProject.GetRestoreSize(MyPicture.PaintItem);
            if (MyWorkItem != null)
            {
                if ((MyWorkItem != MyPicture.PaintItem) && (MyWorkItem.Restore != null)) Size += MyWorkItem.Restore.Size;
            }
            SetLabelText(UpdatePaint, Label_MainRestore, GetByteString(Size), GetFullByteString(Size));
            SetButtonEnabled(UpdatePaint, Button_MainRestoreDelete, Size != 0);
        }

        // Image Setting
        private void SetImageSetting(bool UpdatePaint)
        {
            // IconArray holds the buttons allowed for both images and animations. RotateArray
            // holds those allowed only for still images; it includes the resize and fast toggles
            // as well as rotate and flip.
            int[] IconArray = new int[] { Button_ImageAspectRatio, Button_ImageColor, Button_ImageBackColor, Button_ImageSizeLeft, Button_ImageSizeRight, Button_ImageSizeTop, Button_ImageSizeBottom };
            int[] RotateArray = new int[] { Button_ImageSize, Button_ImageSizeFast, Button_ImageLeftRotate, Button_ImageRightRotate, Button_ImageHorizontalTurn, Button_ImageVerticalTurn };

            // Apply starts disabled for each item. SetApplyEnabled turns it on once the entered
            // size differs from the item's size.
            SetButtonEnabled(UpdatePaint, Button_ImageApply, false);

            WelsaTroItem PaintItem;
            PaintItem = MyPicture.PaintItem;

            // With no item, or an item that is neither an image nor an animation, every image
            // control is disabled and the values are reset to 0.
            if (PaintItem == null || (PaintItem.FileType != WelsaTroItem.File_Image && PaintItem.FileType != WelsaTroItem.File_Animation))
            {
                SetButtonEnabled(UpdatePaint, IconArray, false);
                SetButtonEnabled(UpdatePaint, RotateArray, false);
                SetButtonEnabled(UpdatePaint, Button_ImageRestoreDelete, false);

                SetLabelEnabled(UpdatePaint, Label_ImageBackColor, true);
                SetLabelText(UpdatePaint, Label_ImageRestore, false, GetByteString(0), GetFullByteString(0));

                SetValueEnabled(UpdatePaint, Value_ImageWidth, false, 0);
                SetValueEnabled(UpdatePaint, Value_ImageHeight, false, 0);
                SetValueEnabled(UpdatePaint, Value_ImageSize, false, 0);

                SetImageEnabled(UpdatePaint, Image_Restore, false);
                SetImageEnabled(UpdatePaint, Image_BackColor, false);
            }
            else
            {
                // The colours are set without painting, because the SetButtonEnabled call that
                // follows repaints with the requested UpdatePaint flag.
                SetButtonColor(false, Button_ImageColor, PaintItem.ImageColor);
                SetButtonColor(false, Button_ImageBackColor, PaintItem.BackColor);
                SetButtonEnabled(UpdatePaint, IconArray, true);

                SetLabelEnabled(UpdatePaint, Label_ImageBackColor, true);

                SetValueEnabled(UpdatePaint, Value_ImageWidth, true, PaintItem.ImageSize.Width);
                SetValueEnabled(UpdatePaint, Value_ImageHeight, true, PaintItem.ImageSize.Height);

                // The edge amount is enabled with the value 100 each time the item is loaded.
                SetValueEnabled(UpdatePaint, Value_ImageSize, true, 100);

                SetImageEnabled(UpdatePaint, Image_BackColor, true);

                // Only still images expose rotate, flip, resize and restore data. Animations keep
                // these controls disabled and show a zero restore size.
                if (PaintItem.FileType == WelsaTroItem.File_Image)
                {
                    long Size;
                    Size = PaintItem.Restore.Size;
                    SetButtonEnabled(UpdatePaint, RotateArray, true);
                    SetButtonEnabled(UpdatePaint, Button_ImageRestoreDelete, Size != 0);
                    SetLabelText(UpdatePaint, Label_ImageRestore, true, GetByteString(Size), GetFullByteString(Size));
                    SetImageEnabled(UpdatePaint, Image_Restore, true);
                }
                else
                {
                    SetButtonEnabled(UpdatePaint, RotateArray, false);
                    SetButtonEnabled(UpdatePaint, Button_ImageRestoreDelete, false);
                    SetLabelText(UpdatePaint, Label_ImageRestore, false, GetByteString(0), GetFullByteString(0));
                    SetImageEnabled(UpdatePaint, Image_Restore, false);
                }
            }
        }

        private void SetImageSize(bool UpdatePaint)
        {
            WelsaTroItem PaintItem;
            PaintItem = MyPicture.PaintItem;
            // Called after an item change or edit to show its new size. Apply is disabled again
            // because the entered values now match the item.
            if (PaintItem == null) return;

            SetValueObject(UpdatePaint, Value_ImageWidth, PaintItem.ImageSize.Width);
            SetValueObject(UpdatePaint, Value_ImageHeight, PaintItem.ImageSize.Height);

            SetButtonEnabled(UpdatePaint, Button_ImageApply, false);

            // Restore data is read only for still images, matching SetImageSetting.
            if (PaintItem.FileType == WelsaTroItem.File_Image)
            {
                long Size;
                Size = PaintItem.Restore.Size;
                SetLabelText(UpdatePaint, Label_ImageRestore, GetByteString(Size), GetFullByteString(Size));
                SetButtonEnabled(UpdatePaint, Button_ImageRestoreDelete, Size != 0);
            }
        }

        private void SetImageRestore(bool UpdatePaint)
        {
            WelsaTroItem PaintItem;
            PaintItem = MyPicture.PaintItem;

            // Refreshes only the restore label and its delete button. It returns early for
            // anything but a still image, which the image restore delete button relies on.
            if (PaintItem == null || PaintItem.FileType != WelsaTroItem.File_Image) return;

            long Size;
            Size = PaintItem.Restore.Size;

            SetLabelText(UpdatePaint, Label_ImageRestore, GetByteString(Size), GetFullByteString(Size));
            SetButtonEnabled(UpdatePaint, Button_ImageRestoreDelete, Size != 0);
        }

        private void SetApplyEnabled()
        {
            WelsaTroItem PaintItem;
            PaintItem = MyPicture.PaintItem;
            if (PaintItem == null) return;
            // Example: for an 800x600 item, entering 800 and 600 leaves Apply disabled, while
            // entering 801 for the width enables it.
            SetButtonEnabled(true, Button_ImageApply, PaintItem.ImageSize.Width != GetValueInt32(Value_ImageWidth) || PaintItem.ImageSize.Height != GetValueInt32(Value_ImageHeight));
        }

        private void SetSizeDisable()
        {
            // Used when an edge amount clamps to zero. The four edge buttons stay disabled until
            // ValueImageSize sees a non-zero amount.
            int[] IconArray = new int[] { Button_ImageSizeLeft, Button_ImageSizeRight, Button_ImageSizeTop, Button_ImageSizeBottom };
            SetButtonEnabled(true, IconArray, false);
        }

        //*********************************

        // 메모리가 사용 가능한지 확인
        private bool AvailableMemory(long Width, long Height)
        {
            // 사이즈 계산
            long Size;
            // The size estimate is width times height times four, computed in long. For example,
            // 1000x1000 gives 4,000,000, shown as "3.8 MB".
            Size = Width * Height * 4;

            // Proceeds without asking when useable memory (available minus the reserve) exceeds
            // the estimate. Otherwise the user is asked and may go ahead anyway.
            if (IOMemory.AvailPhyscialMemory - IOMemory.UnusedPhyscialMemory - Size > 0) return true;

            // The question shows the short size in the message and the exact byte count as the
            // second text. Only a Yes answer allows the operation.
            if (TDMessageLineWindow.ShowQuestion(Language[43] + "    (" + GetByteString(Size) + ")", GetFullByteString(Size)) == DialogResult.Yes) return true;
            return false;
        }

        // Main 설정 작업 설정
        private void CheckedMainThumbnail(bool Checked)
        {
            // Changing the thumbnail or clipboard visibility changes layout, so UpdateResize runs
            // before the repaint.
            MyPicture.ShowThumbnail = Checked;
            MyPicture.UpdateResize();
            MyPicture.UpdatePaint(false);
        }

        private void CheckedMainClipboard(bool Checked)
        {
            MyPicture.ShowClipboard = Checked;
            MyPicture.UpdateResize();
            MyPicture.UpdatePaint(false);
        }

        // Image 설정 작업 설정
        private void ValueImageWidth(TDValueControl Sender, int Value)
        {
            // When the aspect-ratio toggle is on, the other dimension follows the source image's
            // proportions. For an 800x600 image, entering width 400 gives height 400*600/800 =
            // 300.
            if (GetButtonSelected(Button_ImageAspectRatio))
            {
                long Height;
                // Uses Image.Width and Image.Height of the paint item, the same values
                // ButtonImageAspectRatio loads, not ImageSize. The product is formed in long
                // before dividing.
                Height = ((long)Value) * ((long)MyPicture.PaintItem.Image.Height) / MyPicture.PaintItem.Image.Width;
                // The derived value is clamped to 1..32000. For example, width 1 on a 4000x10
                // image gives 0, which becomes 1.
                if (Height < 1) Height = 1;
                else if (Height > 32000) Height = 32000;
                SetValueObject(true, Value_ImageHeight, (int)Height);
            }
            SetApplyEnabled();
        }

        private void ValueImageHeight(TDValueControl Sender, int Value)
        {
            if (GetButtonSelected(Button_ImageAspectRatio))
            {
                long Width;
                Width = ((long)Value) * ((long)MyPicture.PaintItem.Image.Width) / MyPicture.PaintItem.Image.Height;
                if (Width < 1) Width = 1;
                else if (Width > 32000) Width = 32000;
                SetValueObject(true, Value_ImageWidth, (int)Width);
            }
            SetApplyEnabled();
        }

        private void ValueImageSize(TDValueControl Sender, int Value)
        {
            int[] IconArray = new int[] { Button_ImageSizeLeft, Button_ImageSizeRight, Button_ImageSizeTop, Button_ImageSizeBottom };

            // IsButtonEnabled is given the state the edge buttons should have, which is enabled
            // only for a non-zero amount. When it returns true the method stops; otherwise all
            // four buttons are set to that state.
            if (IsButtonEnabled(Button_ImageSizeLeft, Value != 0)) return;

            SetButtonEnabled(true, IconArray, Value != 0);
        }

        // Main 결과 설정
        private void ValueMainNewImageWidth(int Value)
        {
            // Each new-size setter rebuilds the Size from the edited value plus the current value
            // of the other control, because Size is replaced as a whole.
            MyPicture.ProjectNewImageSize = new Size(Value, GetValueInt32(Value_MainNewImageHeight));
        }

        private void ValueMainNewImageHeight(int Value)
        {
            MyPicture.ProjectNewImageSize = new Size(GetValueInt32(Value_MainNewImageWidth), Value);
        }

        private void ValueMainNewAnimationFrames(int Value)
        {
            MyPicture.ProjectNewAnimationFrames = Value;
        }

        private void ValueMainNewAnimationTick(int Value)
        {
            MyPicture.ProjectNewAnimationTick = Value;
        }

        private void ValueMainThumbnailWidth(int Value)
        {
            MyPicture.ProjectSaveThumbnailSize = new Size(Value, GetValueInt32(Value_MainThumbnailHeight));
        }

        private void ValueMainThumbnailHeight(int Value)
        {
            MyPicture.ProjectSaveThumbnailSize = new Size(GetValueInt32(Value_MainThumbnailWidth), Value);
        }

        private void ValueMainZoomSize(int Value)
        {
            // The new limit is always stored. When the current zoom is 1 the view is left alone;
            // any other zoom is moved to the new limit and the picture is resized and repainted.
            // For example, at zoom 12 a new limit of 8 sets the zoom to 8.
            MyPicture.ZoomMax = Value;
            if (MyPicture.Zoom == 1) return;
            MyPicture.Zoom = Value;
            MyPicture.UpdateResize();
            MyPicture.UpdatePaint(false);
        }

        // Image 설정 버튼 누름
        private void ButtonImageSize(TDButtonControl Sender)
        {
            // The fast toggle can be used only while the resize toggle is selected. Turning resize
            // off disables it but does not clear its Selected state.
            Sender.Selected = !Sender.Selected;
            SetButtonEnabled(true, Button_ImageSizeFast, Sender.Selected);
        }

        private void ButtonImageSizeFast(TDButtonControl Sender)
        {
            Sender.Selected = !Sender.Selected;
        }

        private void ButtonImageAspectRatio(TDButtonControl Sender)
        {
            Sender.Selected = !Sender.Selected;

            // Turning the ratio lock on resets both entered values to the source image size, so
            // the ratio starts from the image's own proportions.
            if (Sender.Selected)
            {
                SetValueObject(true, Value_ImageWidth, MyPicture.PaintItem.Image.Width);
                SetValueObject(true, Value_ImageHeight, MyPicture.PaintItem.Image.Height);
            }
        }

        private void ButtonImageApply()
        {
            long Width;
            long Height;

            // The entered values are widened to long so that AvailableMemory multiplies without
            // int overflow.
            Width = GetValueInt32(Value_ImageWidth);
            Height = GetValueInt32(Value_ImageHeight);

            // Nothing changes when the user declines the memory question.
            if (!AvailableMemory(Width, Height)) return;

            MyDevice.Cursor = Cursors.WaitCursor;

            bool Fit;
            bool Speed;

            // The Fit and Speed flags are read from the two toggles at the moment of applying.
            Fit = IsButtonSelected(Button_ImageSize);
            Speed = IsButtonSelected(Button_ImageSizeFast);

            MyPicture.UpdateSettingSize(Fit, Speed, (int)Width, (int)Height);
            
            // After the change, the size values, restore figures and memory labels are refreshed,
            // and UpdateMouseMove is called on the device.
            SetImageSize(true);
            SetWorkSpace(true);

            MyDevice.UpdateMouseMove();
        }

        private void ButtonImageSizeLeft()
        {
            int Width;
            int Height;
            int Size;
            long LongWidth;
            long LongHeight;

            Width = MyPicture.PaintItem.ImageSize.Width;
            Height = MyPicture.PaintItem.ImageSize.Height;
            Size = GetValueInt32(Value_ImageSize);

            // The amount is clamped so the resulting width stays in 1..32000. For example, width
            // 100 with amount -150 becomes -99, leaving 1 column, and width 31990 with amount 50
            // becomes 10. The clamped value is written back to the control.
            if (Size <= -Width) Size = 1 - Width;
            if (Size + Width > 32000) Size = 32000 - Width;
            SetValueObject(true, Value_ImageSize, Size);

            // An amount clamped to zero would change nothing, so the edge buttons are disabled
            // instead.
            if (Size == 0)
            {
                SetSizeDisable();
                return;
            }

            // The memory estimate uses the width after the change and the unchanged height.
            LongWidth = (long)Width + Size;
            LongHeight = (long)Height;

            if (!AvailableMemory(LongWidth, LongHeight)) return;

            MyDevice.Cursor = Cursors.WaitCursor;

            // The signed amount goes to the picture control: positive grows the left edge,
            // negative trims it. The other three edge handlers follow the same steps for their own
            // side.
            MyPicture.UpdateSettingSizeLeft(Size);

            SetImageSize(true);
            SetWorkSpace(true);

            MyDevice.UpdateMouseMove();
        }

        private void ButtonImageSizeRight()
        {
            int Width;
            int Height;
            int Size;
            long LongWidth;
            long LongHeight;

            Width = MyPicture.PaintItem.ImageSize.Width;
            Height = MyPicture.PaintItem.ImageSize.Height;
            Size = GetValueInt32(Value_ImageSize);

            // Same clamping as the left edge, applied to the width.
            if (Size <= -Width) Size = 1 - Width;
            if (Size + Width > 32000) Size = 32000 - Width;
            SetValueObject(true, Value_ImageSize, Size);

            if (Size == 0)
            {
                SetSizeDisable();
                return;
            }

            LongWidth = (long)Width + Size;
            LongHeight = (long)Height;

            if (!AvailableMemory(LongWidth, LongHeight)) return;

            MyDevice.Cursor = Cursors.WaitCursor;

            MyPicture.UpdateSettingSizeRight(Size);

            SetImageSize(true);
            SetWorkSpace(true);

            MyDevice.UpdateMouseMove();
        }

        private void ButtonImageSizeTop()
        {
            int Width;
            int Height;
            int Size;
            long LongWidth;
            long LongHeight;

            Width = MyPicture.PaintItem.ImageSize.Width;
            Height = MyPicture.PaintItem.ImageSize.Height;
            Size = GetValueInt32(Value_ImageSize);

            // For the top and bottom edges the clamping uses the height, keeping the new height in
            // 1..32000.
            if (Size <= -Height) Size = 1 - Height;
            if (Size + Height > 32000) Size = 32000 - Height;
            SetValueObject(true, Value_ImageSize, Size);

            if (Size == 0)
            {
                SetSizeDisable();
                return;
            }

            LongWidth = (long)Width;
            // Only the height changes, so the estimate uses the original width and the height
            // after the change.
            LongHeight = (long)Height + Size;

            if (!AvailableMemory(LongWidth, LongHeight)) return;

            MyDevice.Cursor = Cursors.WaitCursor;

            MyPicture.UpdateSettingSizeTop(Size);

            SetImageSize(true);
            SetWorkSpace(true);

            MyDevice.UpdateMouseMove();
        }

        private void ButtonImageSizeBottom()
        {
            int Width;
            int Height;
            int Size;
            long LongWidth;
            long LongHeight;

            Width = MyPicture.PaintItem.ImageSize.Width;
            Height = MyPicture.PaintItem.ImageSize.Height;
            Size = GetValueInt32(Value_ImageSize);

            if (Size <= -Height) Size = 1 - Height;
            if (Size + Height > 32000) Size = 32000 - Height;
            SetValueObject(true, Value_ImageSize, Size);

            if (Size == 0)
            {
                SetSizeDisable();
                return;
            }

            LongWidth = (long)Width;
            LongHeight = (long)Height + Size;

            if (!AvailableMemory(LongWidth, LongHeight)) return;

            MyDevice.Cursor = Cursors.WaitCursor;

            MyPicture.UpdateSettingSizeBottom(Size);

            SetImageSize(true);
            SetWorkSpace(true);

            MyDevice.UpdateMouseMove();
        }

        private void ButtonImageLeftRotate()
        {
            int Width;
            int Height;

            Width = MyPicture.PaintItem.ImageSize.Width;
            Height = MyPicture.PaintItem.ImageSize.Height;

            // Rotating or flipping keeps the pixel count (width times height), so the estimate
            // uses the current size. The memory check runs before each rotate or flip.
            if (!AvailableMemory(Width, Height)) return;

            MyDevice.Cursor = Cursors.WaitCursor;

            MyPicture.UpdateSettingRotate(TDDraw.TDDrawRotation.Left90);

            SetImageSize(true);
            SetWorkSpace(true);

            MyDevice.UpdateMouseMove();
        }

        private void ButtonImageRightRotate()
        {
            int Width;
            int Height;

            Width = MyPicture.PaintItem.ImageSize.Width;
            Height = MyPicture.PaintItem.ImageSize.Height;

            if (!AvailableMemory(Width, Height)) return;

            MyDevice.Cursor = Cursors.WaitCursor;

            MyPicture.UpdateSettingRotate(TDDraw.TDDrawRotation.Right90);

            SetImageSize(true);
            SetWorkSpace(true);

            MyDevice.UpdateMouseMove();
        }

        private void ButtonImageHorizontalTurn()
        {
            int Width;
            int Height;

            Width = MyPicture.PaintItem.ImageSize.Width;
            Height = MyPicture.PaintItem.ImageSize.Height;

            if (!AvailableMemory(Width, Height)) return;

            MyDevice.Cursor = Cursors.WaitCursor;

            MyPicture.UpdateSettingRotate(TDDraw.TDDrawRotation.TurnX);

            SetImageSize(true);
            SetWorkSpace(true);

            MyDevice.UpdateMouseMove();
        }

        private void ButtonImageVerticalTurn()
        {
            int Width;
            int Height;

            Width = MyPicture.PaintItem.ImageSize.Width;
            Height = MyPicture.PaintItem.ImageSize.Height;

            if (!AvailableMemory(Width, Height)) return;

            MyDevice.Cursor = Cursors.WaitCursor;

            MyPicture.UpdateSettingRotate(TDDraw.TDDrawRotation.TurnY);

            SetImageSize(true);
            SetWorkSpace(true);

            MyDevice.UpdateMouseMove();
        }

        private void ButtonImageColor(TDButtonControl Sender)
        {
            // The palette is loaded with the picture's current image colour. A cancelled dialog
            // leaves the colour and the button as they were.
            MyImageColorArgs.Install(true, MyPicture.ImageColor);
            if (TDColorWindow.ShowDialog(MyImageColorArgs) == false) return;
            // After a confirmed pick, AddColor() is called on the shared palette, then the colour
            // is applied to the picture and shown on the button.
            MyImageColorArgs.AddColor();
            MyPicture.UpdateSettingColor(MyImageColorArgs.Color);
            Sender.ButtonColor = MyImageColorArgs.Color;
        }

        private void ButtonImageBackColor(TDButtonControl Sender)
        {
            // The background colour is set directly on the picture and repainted. The image
            // colour, by contrast, goes through UpdateSettingColor.
            MyBackColorArgs.Install(false, MyPicture.BackColor);
            if (TDColorWindow.ShowDialog(MyBackColorArgs) == false) return;
            MyBackColorArgs.AddColor();
            MyPicture.BackColor = MyBackColorArgs.Color;
            MyPicture.UpdatePaint(false);
            Sender.ButtonColor = MyBackColorArgs.Color;
        }

        private void ButtonImageRestoreDelete(TDButtonControl Sender)
        {
            // Clears the current item's restore data. This handler is reachable only while the
            // button is enabled, which SetImageSetting allows only for a still image with non-zero
            // restore size.
            MyPicture.PaintItem.Restore.Clear();

            MyPicture.UpdateProjectInfo();
            MyPicture.UpdatePaint(false);

            // Listeners attached through RestoreEvent are told after the picture has been updated
            // and repainted.
            if (MyRestoreHandler != null) MyRestoreHandler();

            // The collection runs before the labels are refreshed, so the memory figures read by
            // SetWorkSpace can reflect the cleared data.
            GC.Collect();
            SetImageRestore(true);
            SetWorkSpace(true);
        }

        // Main 설정 버튼 누름
        private void ButtonMainNewImageColor(TDButtonControl Sender)
        {
            // Uses the same image palette as ButtonImageColor, but writes only the default colour
            // for new images.
            MyImageColorArgs.Install(true, MyPicture.ProjectNewImageColor);
            if (TDColorWindow.ShowDialog(MyImageColorArgs) == false) return;
            MyImageColorArgs.AddColor();
            MyPicture.ProjectNewImageColor = MyImageColorArgs.Color;
            Sender.ButtonColor = MyImageColorArgs.Color;
        }

        private void ButtonMainGridLines(TDButtonControl Sender)
        {
            // The button's Selected state and the slider's enabled state are both taken from the
            // toggled picture flag, so all three stay in step.
            MyPicture.ShowGridLines = !MyPicture.ShowGridLines;
            Sender.Selected = MyPicture.ShowGridLines;
            SetSliderEnabled(true, Silder_MainGridAlpha, MyPicture.ShowGridLines);
            MyPicture.UpdatePaint(false);
        }

        private void ButtonMainRestoreDelete(TDButtonControl Sender)
        {
            // With no project there is no restore data to remove, so the button disables itself.
            if (MyProject == null)
            {
                Sender.Enabled = false;
                return;
            }

            // Removes restore data through the project for the current item, then collects and
            // refreshes the total and the memory labels.
            MyProject.RemoveRestore(MyPicture.PaintItem);
            GC.Collect();

            SetMainRestore(true);
            SetWorkSpace(true);
        }

        // Main 설정 드래그
        private void SilderMainGridAlpha(int Value)
        {
            // Convert.ToByte throws OverflowException for values outside 0..255. Both slider
            // events call this method, so the grid alpha changes live while dragging and again on
            // release.
            MyPicture.GridAlpha = Convert.ToByte(Value);
            MyPicture.UpdatePaint(false);
        }

        //*********************************
        // 컨트롤

        // TDDrawUser 상속
        protected override void Group_ClickEvent(TDGroupControl Sender)
        {
            // Clicking a group header opens its help topic. Unknown indexes do nothing.
            switch (Sender.Index)
            {
                case Group_ImageSetting:
                    TDHelpReaderWindow.ShowDialog("PicturePaint", "PicturePaint.tdhr", "ImageSettings");
                    break;
                case Group_MainSetting:
                    TDHelpReaderWindow.ShowDialog("PicturePaint", "PicturePaint.tdhr", "GlobalSettings");
                    break;
                case Group_Workspace:
                    TDHelpReaderWindow.ShowDialog("PicturePaint", "PicturePaint.tdhr", "MemorySettings");
                    break;
            }
        }

        protected override void Checked_Changed(TDCheckedControl Sender, bool Checked)
        {
            // Each check box writes straight to the picture. See CheckedMainThumbnail and
            // CheckedMainClipboard.
            switch (Sender.Index)
            {
                case Checked_MainThumbnail:
                    CheckedMainThumbnail(Checked);
                    break;
                case Checked_MainClipboard:
                    CheckedMainClipboard(Checked);
                    break;
            }
        }

        protected override void Value_ValueEvent(TDValueControl Sender, object Value)
        {
            // Routes each value control to its handler by index. The boxed value is cast to int,
            // which matches the Int32 controls created in InstallPanel.
            switch (Sender.Index)
            {
                case Value_ImageWidth:
                    ValueImageWidth(Sender, (int)Value);
                    break;
                case Value_ImageHeight:
                    ValueImageHeight(Sender, (int)Value);
                    break;
                case Value_ImageSize:
                    ValueImageSize(Sender, (int)Value);
                    break;
                case Value_MainNewImageWidth:
                    ValueMainNewImageWidth((int)Value);
                    break;
                case Value_MainNewImageHeight:
                    ValueMainNewImageHeight((int)Value);
                    break;
                case Value_MainNewAnimationFrames:
                    ValueMainNewAnimationFrames((int)Value);
                    break;
                case Value_MainNewAnimationTick:
                    ValueMainNewAnimationTick((int)Value);
                    break;
                case Value_MainThumbnailWidth:
                    ValueMainThumbnailWidth((int)Value);
                    break;
                case Value_MainThumbnailHeight:
                    ValueMainThumbnailHeight((int)Value);
                    break;
                case Value_MainZoomSize:
                    ValueMainZoomSize((int)Value);
                    break;
            }
        }

        protected override void Value_StepEvent(bool Ended, TDValueControl Sender, object Value)
        {
            // When stepping ends, the value goes through the full dispatch so that every control
            // takes its final value.
            if (Ended)
            {
                Value_ValueEvent(Sender, Value);
                return;
            }
            // While stepping, only the edge amount and the zoom limit react on every step. The
            // other values wait for the end.
            switch (Sender.Index)
            {
                case Value_ImageSize:
                    ValueImageSize(Sender, (int)Value);
                    break;
                case Value_MainZoomSize:
                    ValueMainZoomSize((int)Value);
                    break;
            }
        }

        protected override void Button_ClickEvent(TDButtonControl Sender)
        {
            // Every button index created in InstallPanel has a case. Toggle-style handlers get the
            // sender so they can flip its Selected state.
            switch (Sender.Index)
            {
                case Button_ImageSize:
                    ButtonImageSize(Sender);
                    break;
                case Button_ImageAspectRatio:
                    ButtonImageAspectRatio(Sender);
                    break;
                case Button_ImageSizeFast:
                    ButtonImageSizeFast(Sender);
                    break;
                case Button_ImageApply:
                    ButtonImageApply();
                    break;
                case Button_ImageSizeLeft:   
                    ButtonImageSizeLeft();
                    break;
                case Button_ImageSizeRight:
                    ButtonImageSizeRight();
                    break;
                case Button_ImageSizeTop:
                    ButtonImageSizeTop();
                    break;
                case Button_ImageSizeBottom:
                    ButtonImageSizeBottom();
                    break;
                case Button_ImageLeftRotate:
                    ButtonImageLeftRotate();
                    break;
                case Button_ImageRightRotate:
                    ButtonImageRightRotate();
                    break;
                case Button_ImageHorizontalTurn:
                    ButtonImageHorizontalTurn();
                    break;
                case Button_ImageVerticalTurn:
                    ButtonImageVerticalTurn();
                    break;
                case Button_ImageColor:
                    ButtonImageColor(Sender);
                    break;
                case Button_ImageBackColor:
                    ButtonImageBackColor(Sender);
                    break;
                case Button_ImageRestoreDelete:
                    ButtonImageRestoreDelete(Sender);
                    break;
                case Button_MainNewImageColor:
                    ButtonMainNewImageColor(Sender);
                    break;
                case Button_MainGridLines:
                    ButtonMainGridLines(Sender);
                    break;
                case Button_MainRestoreDelete:
                    ButtonMainRestoreDelete(Sender);
                    break;
            }
        }

        protected override void SliderBar_ChangingEvent(TDSliderBarControl Sender, int Value)
        {
            // Same dispatch as SliderBar_ChangedEvent, so the grid alpha changes while dragging
            // and again when dragging stops.
            switch (Sender.Index)
            {
                case Silder_MainGridAlpha:
                    SilderMainGridAlpha(Value);
                    break;
            }
        }

        protected override void SliderBar_ChangedEvent(TDSliderBarControl Sender, int Value)
        {
            switch (Sender.Index)
            {
                case Silder_MainGridAlpha:
                    SilderMainGridAlpha(Value);
                    break;
            }
        }

        public void InstallProject(WelsaTroProject ProjectItem)
        {
            // The project is stored even when no item is loaded, but the groups are refreshed only
            // when the picture has a PaintItem.
            MyProject = ProjectItem;

            if (MyPicture.PaintItem == null) return;

            SetWorkSpace(false);
            SetMainSetting(false);
            SetImageSetting(false);
        }

        public void InstallWork(WelsaTroItem WorkItem)
        {
            // Stores the work item only. Its restore size is counted at the next SetMainSetting or
            // SetMainRestore call.
            MyWorkItem = WorkItem;
        }

        public void UpdateImage()
        {
            // Refreshes size, restore and memory figures after the picture has changed the current
            // item outside this panel.
            SetImageSize(true);
            SetWorkSpace(true);
        }

        public void UpdateMemory()
        {
            // Collects before reading the memory figures, then calls ToDevice on the device after
            // the labels are updated.
            GC.Collect();
            SetWorkSpace(true);
            MyDevice.ToDevice();
        }

        public void Show()
        {
            // Fills all three groups without painting in between, then asks the picture to update
            // its project info.
            SetWorkSpace(false);
            SetMainSetting(false);
            SetImageSetting(false);
            MyPicture.UpdateProjectInfo();
        }

        public void Hide()
        {
        }
    }
}
