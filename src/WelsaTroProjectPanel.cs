/*
 * Shows and edits a project's items in a side panel with three groups: a work group for the item
 * being edited, a paint group for the item picked in the list, and a project group with a sortable
 * column list holding a row for every item in the project. AddColumnRow builds each row and queues
 * a thumbnail job on one of two background converter threads; their result handlers put the
 * finished thumbnail into its row and call RunNext for the next job. The display buttons switch
 * the shared WelsaTroControl between its project, work and file views, decoding stored bytes into
 * images when needed. UpdatePaintItem, UpdateItem and Show encode edited items back to PNG bytes
 * or serialized memory and drop decoded data that can be rebuilt. Picture must be assigned before
 * InstallProject, InstallWork or any button runs, because those paths read MyPicture.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using IOSystem;
using TDMedia;
using TDDraw;
using TDDrawUser;

namespace WelsaTro
{
    // クラス
    public class WelsaTroProjectPanel : TDDisplayControl
    {
        // デリゲート
        public delegate void UpdateHandler();
        /// <summary>
        /// UpdateHandler events carry no data; ItemHandler passes the item whose thumbnail has just
        /// been set.
        /// </summary>
        public delegate void ItemHandler(WelsaTroItem PaintItem);

        // イベント
        public event UpdateHandler UpdateEvent;
        /// <summary>
        /// UpdateEvent is raised after the picture control is given a different item or view.
        /// ImageEvent and AnimationEvent are raised from ImageThread_ResultEvent with the item
        /// whose thumbnail just finished, only while the picture's DisplayIndex is Display_Paint or
        /// Display_Animation respectively.
        /// </summary>
        public event ItemHandler ImageEvent;
        public event ItemHandler AnimationEvent;

        // 定数
        private const int Symbol_Display = 0;
        /// <summary>
        /// Symbol indexes passed to the button builders: all three display buttons use
        /// Symbol_Display, and the two transfer buttons use Symbol_ToPoject and Symbol_ToWork.
        /// </summary>
        private const int Symbol_ToPoject = 1;
        private const int Symbol_ToWork = 2;

        /// <summary>
        /// Indexes into the column's ImageStrip for row cells. ColumnImage_Nothing (-1) sets no
        /// strip icon. Thumbnail cells start at Nothing or Question and are reset to Nothing once a
        /// real thumbnail arrives; the reference cell uses Select for images whose Reference count
        /// is nonzero.
        /// </summary>
        private const int ColumnImage_Nothing = -1;
        private const int ColumnImage_Select = 0;
        private const int ColumnImage_Question = 1;

        /// <summary>
        /// Sub-item positions in a row. They must follow the order of the nine AddColumnItem calls
        /// in InstallColumn and the nine cells each case adds in AddColumnRow, because
        /// UpdateSubItemText and Row.ItemList are indexed by them.
        /// </summary>
        private const int ColumnIndex_Thumbnail = 0;
        private const int ColumnIndex_Name = 1;
        private const int ColumnIndex_Extention = 2;
        private const int ColumnIndex_Size = 3;
        private const int ColumnIndex_Duration = 4;
        private const int ColumnIndex_FileSize = 5;
        private const int ColumnIndex_MemorySize = 6;
        private const int ColumnIndex_RestoreSize = 7;
        private const int ColumnIndex_Reference = 8;

        /// <summary>
        /// Indexes of the three groups built in InstallPanel; Group_ClickEvent switches on them to
        /// open a help topic.
        /// </summary>
        private const int Group_Work = 0;
        private const int Group_Paint = 1;
        private const int Group_Project = 2;
        /// <summary>
        /// Label, value and button indexes address LabelArray, ValueArray and ButtonArray. The
        /// Count constants equal the array sizes (2, 2 and 5) that the constructor allocates.
        /// </summary>
        private const int Label_WorkInfo = 0;
        private const int Label_WorkTime = 1;
        private const int Label_Count = 2;
        private const int Value_WorkName = 0;
        private const int Value_PaintName = 1;
        private const int Value_Count = 2;
        private const int Button_WorkToProject = 0;
        private const int Button_WorkDisplay = 1;
        private const int Button_ProjectDisplay = 2;
        private const int Button_PaintToWork = 3;
        private const int Button_PaintDisplay = 4;
        private const int Button_Count = 5;

        // メンバ変数
        private TDColumnControl MyColumn = null;
        /// <summary>
        /// Null while no project is open. SetPaintItem and SetWorkItem use this to disable the
        /// buttons that need a project.
        /// </summary>
        private WelsaTroProject MyProjectItem = null;
        /// <summary>
        /// The item selected in the list. It may be the same object as MyWorkItem, and several
        /// methods compare the two so they can keep both name fields in step or keep the work
        /// item's image.
        /// </summary>
        private WelsaTroItem MyPaintItem = null;
        /// <summary>
        /// The item being edited. It need not be in the project; in that case it has no row, and
        /// the work-to-project button is enabled.
        /// </summary>
        private WelsaTroItem MyWorkItem = null;
        /// <summary>
        /// Shared picture control, reached through the Picture property. It has no default value.
        /// </summary>
        private WelsaTroControl MyPicture = null;
        private WelsaTroImageThread MyImageThread = null;                 // イメージ変換スレッド
        private WelsaTroAnimationImageThread MyAnimationImageThread = null; // アニメーションイメージ変換スレッド
        /// <summary>
        /// Thumbnail size (a zoomed 40 x 40), set in InstallColumn. A thumbnail result of any other
        /// size is centered on a new canvas of this size.
        /// </summary>
        private Size MyImageSize;
        /// <summary>
        /// Starts as MinimumSize.Width at the end of InstallPanel. In this class it is only read or
        /// written through SpliterSize.
        /// </summary>
        private int MySpliterSize;
        private TDSetting MySetting = null;
        /// <summary>
        /// Maps each PNG encoder thread that Show starts to the item it encodes, so the result
        /// lands on that item even if the selection has changed since. TakePngItem removes the
        /// entry when the result arrives.
        /// </summary>
        private Dictionary<TDThread, WelsaTroItem> MyPngItems = new Dictionary<TDThread, WelsaTroItem>(); // PNG変換スレッドの対象

        // プロパティ
        public int SpliterSize
        {
            get { return MySpliterSize; }
            set { MySpliterSize = value; }
        }
        /// <summary>
        /// Must be set by the owner before InstallProject or InstallWork, because SetDisplaySelect
        /// reads MyPicture.ProjectIndex.
        /// </summary>
        public WelsaTroControl Picture
        {
            set { MyPicture = value; }
            get { return MyPicture; }
        }
        public WelsaTroItem WorkItem
        {
            get { return MyWorkItem; }
        }
        public WelsaTroItem PaintItem
        {
            get { return MyPaintItem; }
        }
        public WelsaTroProject ProjectItem
        {
            get { return MyProjectItem; }
        }

        // コンストラクタ
        public WelsaTroProjectPanel()
        {
            // Language is assigned first because InstallColumn reads Language entries for the
            // column headers.
            Language = WelsaTroLanguage.PicturePaintProjectPanelText;
            MySetting = TDSetting.GetModuleAlways("WelsaTroProjectPanel");

            SymbolImage = TDGlobalSetting.ZoomImage(
                Properties.Resources.ImageProjectPanelSmall,
                Properties.Resources.ImageProjectPanelMiddle,
                Properties.Resources.ImageProjectPanelLarge, 20, 20);
            SymbolSize = TDGlobalSetting.ZoomSize(20, 20);
            Padding = TDGlobalSetting.ZoomPadding(5);
            ControlPadding = TDGlobalSetting.ZoomPadding(10, 5, 10, 5);
            // The sizes cover the highest indexes used in InstallPanel: Label_WorkTime,
            // Value_PaintName and Button_PaintDisplay.
            LabelArray = new TDLabelControl[2];
            ValueArray = new TDValueControl[2];
            ButtonArray = new TDButtonControl[5];

            // InstallPanel builds the groups and, through InstallColumn, the list. InstallThread
            // then creates the two converter threads that AddColumnRow queues work on, so no row
            // can be added until both calls have run.
            InstallPanel();
            InstallThread();
        }

        // 初期化
        void InstallColumn()
        {
            // Column_SelectEvent reacts to row selection, and Column_SortEvent supplies the row
            // comparisons when a header is sorted.
            MyColumn = new TDColumnControl();
            MyColumn.UseNoUnselected = true;
            MyColumn.SelectEvent += Column_SelectEvent;
            MyColumn.SortEvent += Column_SortEvent;

            MyImageSize = TDGlobalSetting.ZoomSize(40, 40);
            int SizeImage = TDGlobalSetting.ZoomInt32(40);
            int Padding = TDGlobalSetting.ZoomInt32(5);
            int Height = MyColumn.Font.Height;
            int Horizontal = TDGlobalSetting.ZoomInt32(10);
            // Vertical centers one text line in a row as tall as a thumbnail. With a 40-pixel
            // image and a 12-pixel font it is 14, so the top text padding is 14 + 5 = 19 and the
            // bottom padding is 14 + 5 + 1 = 20.
            int Vertical = (SizeImage - MyColumn.Font.Height) / 2;
            MyColumn.TextPadding = new Padding(Horizontal, Vertical + Padding, Horizontal, Vertical + Padding + 1);
            // Strip icons are drawn zoomed into a SizeImage square at (Padding, Padding), the same
            // offset ImageLocation gives row images.
            MyColumn.ImageLocation = new Point(Padding, Padding);
            MyColumn.ImageStrip = TDGlobalSetting.ZoomImage(
                Properties.Resources.ImageProjectColumnSmall,
                Properties.Resources.ImageProjectColumnMiddle,
                Properties.Resources.ImageProjectColumnLarge, 40, 40);
            MyColumn.ImageStripMode = TDDrawMode.Zoom;
            MyColumn.ImageStripRect = new Rectangle(Padding, Padding, SizeImage, SizeImage);

            // Thumbnail column. Its width is the image plus padding on both sides (40 + 2 x 5 = 50
            // at the base size), less the header's horizontal text padding and one pixel. The
            // order of these nine calls fixes ColumnIndex_Thumbnail through ColumnIndex_Reference.
            MyColumn.AddColumnItem(new TDColumnItem(SizeImage + Padding * 2 - MyColumn.ColumnTextPadding.Horizontal - 1, Language[2]));
            MyColumn.AddColumnItem(new TDColumnItem(TDColumnStyleFlags.Free, Language[0]));
            MyColumn.AddColumnItem(new TDColumnItem(TDColumnStyleFlags.Left, "     ", Language[3]));
            MyColumn.AddColumnItem(new TDColumnItem(TDColumnStyleFlags.Left, "              ", Language[4]));
            MyColumn.AddColumnItem(new TDColumnItem(TDColumnStyleFlags.Left, Language[9], Language[10]));
            MyColumn.AddColumnItem(new TDColumnItem(TDColumnStyleFlags.Right | TDColumnStyleFlags.Free, Language[5]));
            MyColumn.AddColumnItem(new TDColumnItem(TDColumnStyleFlags.Right | TDColumnStyleFlags.Free, Language[6]));
            MyColumn.AddColumnItem(new TDColumnItem(TDColumnStyleFlags.Right | TDColumnStyleFlags.Free, Language[7]));
            // The reference column has the same fixed width as the thumbnail column because it
            // also shows a strip image.
            MyColumn.AddColumnItem(new TDColumnItem(SizeImage + Padding * 2 - MyColumn.ColumnTextPadding.Horizontal - 1, Language[8]));
            // Sizing and relisting run once after all columns exist. The same ColumnAutoSize and
            // UpdateList pair follows every bulk row change below.
            MyColumn.ColumnAutoSize();
            MyColumn.UpdateList();
        }
        void InstallThread()
        {
            // Each converter raises ResultEvent once per queued job. Every handler, including the
            // one for removed jobs, calls RunNext to move the queue on.
            MyImageThread = new WelsaTroImageThread();
            MyImageThread.ResultEvent += ImageThread_ResultEvent;

            MyAnimationImageThread = new WelsaTroAnimationImageThread();
            MyAnimationImageThread.ResultEvent += AnimationImageThread_ResultEvent;
        }
        void InstallPanel()
        {
            int Padding = TDGlobalSetting.ZoomInt32(5);

            AddGroup(false, Group_Work, null, null, 12, 11);
            AddButtonImage(false, true, 0, 0, Button_WorkDisplay, Symbol_Display, null, 15);
            AddLine();
            AddButtonImageLine(0, Button_WorkToProject, Symbol_ToPoject, null, 18);
            // Only the work name field gets IOFile.InvalidFileName. The paint name field is
            // instead checked by Value_ChangingEvent against the project's keys.
            AddValueTextLine(true, false, 0, Value_WorkName, "1234567890123456789012345678", 250, IOFile.InvalidFileName);
            AddLineEnd(true, true);
            AddLine();
            AddLabelLine(true, 0, Label_WorkInfo, "1000 x 1000");
            AddLabelLine(true, 0, Label_WorkTime, "00:00:00:000");
            AddLineEnd(true, true);
            AddGroupEnd(Padding);

            AddGroup(false, Group_Paint, null, null, 13, 11);
            AddButtonImage(false, true, 0, 0, Button_PaintDisplay, Symbol_Display, null, 16);
            AddLine();
            AddButtonImageLine(0, Button_PaintToWork, Symbol_ToWork, null, 19);
            AddValueTextLine(true, false, 0, Value_PaintName, "1234567890123456789012345678", 250);
            AddLineEnd(true, true);
            AddGroupEnd(Padding);

            AddGroup(false, Group_Project, null, null, 14, 11);
            AddButtonImage(false, true, 0, 0, Button_ProjectDisplay, Symbol_Display, null, 17);
            InstallColumn();
            // The list sits at the bottom of the project group with a minimum height of one header
            // plus one row.
            AddControlBottom(true, true, true, 0, 0, MyColumn, new Size(0, MyColumn.ColumnHeight + MyColumn.RowHeight));
            AddGroupBottom();

            // MySpliterSize starts at MinimumSize.Width as it stands after all three groups are
            // added.
            MySpliterSize = MinimumSize.Width;
        }

        // 時間変換
        string GetDurationFullString(Int64 Ticks)
        {
            // Formats ticks as hours:minutes:seconds:milliseconds, so 15,000,000 ticks (1.5 s)
            // gives 00:00:01:500. TimeSpan.Hours excludes whole days, so 25 hours shows as 01.
            TimeSpan Time = new TimeSpan(Ticks);
            return Time.Hours.ToString("D2") + ":" +
                Time.Minutes.ToString("D2") + ":" +
                Time.Seconds.ToString("D2") + ":" +
                Time.Milliseconds.ToString("D3");
        }

        // 編集
        TDDrawImage MakeThumbnailImage(TDDrawImage Image)
        {
            // Picks a source rectangle anchored at the top-left (X and Y stay 0) and a target size
            // OffsetWidth x OffsetHeight. If the image's shorter side is larger than the
            // thumbnail's, Source is a crop with the thumbnail's aspect ratio spanning that whole
            // shorter side, and the target stays MyImageSize. For example, 200 x 100 with a 40 x
            // 40 thumbnail gives Source 100 x 100.
            Rectangle Source = new Rectangle();
            int OffsetWidth = MyImageSize.Width;
            int OffsetHeight = MyImageSize.Height;
            if (Image.Width > Image.Height)
            {
                // The shorter side fits, so the image height becomes the target height. A width
                // under the thumbnail's also becomes the target width: 30 x 20 gives a 30 x 20
                // target.
                if (Image.Height <= OffsetHeight)
                {
                    Source.Height = Image.Height;
                    OffsetHeight = Image.Height;
                    if (Image.Width < OffsetWidth)
                    {
                        OffsetWidth = Image.Width;
                        Source.Width = Image.Width;
                    }
                    else
                    {
                        // OffsetHeight already equals Image.Height here, so this reduces to
                        // OffsetWidth. For 60 x 30, Source.Width is 40 and the target is 40 x 30.
                        Source.Width = OffsetWidth * Image.Height / OffsetHeight;
                    }
                }
                else
                {
                    Source.Height = Image.Height;
                    Source.Width = OffsetWidth * Image.Height / OffsetHeight;
                }
            }
            else
            {
                // Tall and square images take this branch, which mirrors the one above with width
                // and height swapped.
                if (Image.Width <= OffsetWidth)
                {
                    Source.Width = Image.Width;
                    OffsetWidth = Image.Width;
                    if (Image.Height < OffsetHeight)
                    {
                        OffsetHeight = Image.Height;
                        Source.Height = Image.Height;
                    }
                    else
                    {
                        Source.Height = OffsetHeight * Image.Width / OffsetWidth;
                    }
                }
                else
                {
                    Source.Width = Image.Width;
                    Source.Height = OffsetHeight * Image.Width / OffsetWidth;
                }
            }
            TDDrawImage Destination = new TDDrawImage(MyImageSize.Width, MyImageSize.Height, uint.MaxValue);
            // Only a target equal to MyImageSize is drawn scaled with DrawImageQuality. A 200 x
            // 100 image has its 100 x 100 crop zoomed to 40 x 40.
            if (MyImageSize.Width == OffsetWidth && MyImageSize.Height == OffsetHeight)
            {
                TDDrawSurface DestinationSurface = new TDDrawSurface(Destination);
                DestinationSurface.DrawImageQuality(TDDrawMode.Zoom, 0, 0, MyImageSize.Width, MyImageSize.Height, Image, Source.X, Source.Y, Source.Width, Source.Height);
            }
            else
            {
                // Any other target draws the whole image unscaled, offset by half the free space:
                // 30 x 20 lands at (5, 10) and 60 x 30 at (0, 5). Source is not used on this path.
                int DrawOffsetX = (MyImageSize.Width - OffsetWidth) / 2;
                int DrawOffsetY = (MyImageSize.Height - OffsetHeight) / 2;
                Destination.DrawImage(Image, DrawOffsetX, DrawOffsetY);
            }
            return Destination;
        }

        // コントロール
        void SetWorkItem(bool UpdatePaint)
        {
            // UpdatePaint is passed on to every Set call. The Install methods pass false, and
            // interactive paths pass true.
            if (MyWorkItem != null)
            {
                TDDrawUser.TDRowItem RowItem = MyColumn.GetRowItemByTag(MyWorkItem);
                // Work-to-project is enabled only when the work item has no row yet and a project
                // is open.
                SetButtonEnabled(UpdatePaint, Button_WorkToProject, (RowItem == null && MyProjectItem != null) ? true : false);
                SetValueEnabled(UpdatePaint, Value_WorkName, true, MyWorkItem.Name);
                // The size label needs decoded or encoded picture data; without either it is
                // disabled and blank.
                if (MyWorkItem.Image == null && MyWorkItem.ByteArray == null)
                {
                    SetLabelEnabled(UpdatePaint, Label_WorkInfo, false, "");
                }
                else
                {
                    SetLabelEnabled(UpdatePaint, Label_WorkInfo, true, MyWorkItem.ImageSize.Width + " x " + MyWorkItem.ImageSize.Height);
                }
                // Items with zero Duration, such as still images, get a disabled, empty time
                // label.
                if (MyWorkItem.Duration == 0)
                {
                    SetLabelEnabled(UpdatePaint, Label_WorkTime, false, "");
                }
                else
                {
                    SetLabelEnabled(UpdatePaint, Label_WorkTime, true, GetDurationFullString(MyWorkItem.Duration));
                }
            }
            else
            {
                // With no work item, every control in the work group is disabled and cleared.
                SetButtonEnabled(UpdatePaint, Button_WorkToProject, false);
                SetValueEnabled(UpdatePaint, Value_WorkName, false, "");
                SetLabelEnabled(UpdatePaint, Label_WorkInfo, false, "");
                SetLabelEnabled(UpdatePaint, Label_WorkTime, false, "");
            }
        }
        void SetPaintItem(bool UpdatePaint)
        {
            // The paint display button depends only on an open project, not on a selected item.
            SetButtonEnabled(UpdatePaint, Button_PaintDisplay, MyProjectItem == null ? false : true);
            // Paint-to-work is enabled for any selected item except File_Various, and only when
            // that item is not already the work item. ButtonPaintToWork disables the button as
            // soon as the two become equal.
            if (MyPaintItem != null && MyPaintItem.FileType != WelsaTroItem.File_Various)
            {
                SetButtonEnabled(UpdatePaint, Button_PaintToWork, MyPaintItem == MyWorkItem ? false : true);
            }
            else
            {
                SetButtonEnabled(UpdatePaint, Button_PaintToWork, false);
            }
            if (MyPaintItem != null)
            {
                SetValueEnabled(UpdatePaint, Value_PaintName, true, MyPaintItem.Name);
            }
            else
            {
                SetValueEnabled(UpdatePaint, Value_PaintName, false, "");
            }
        }
        void SetColumnEmpty(bool UpdatePaint, bool Enabled)
        {
            // Removes every row, resizes and relists, and repaints only if asked. Callers pass
            // Enabled false when no project remains.
            MyColumn.Enabled = Enabled;
            MyColumn.ClearRowList();
            MyColumn.ColumnAutoSize();
            MyColumn.UpdateList();
            if (UpdatePaint)
            {
                MyColumn.UpdatePaint();
            }
        }
        void SetDisplaySelect(bool UpdatePaint)
        {
            // Exactly one display button ends up selected when ProjectIndex is one of the three
            // project constants; any other value leaves all three unselected.
            SetButtonSelected(UpdatePaint, Button_ProjectDisplay, ((MyPicture.ProjectIndex == WelsaTroControl.Project_Main) ? true : false));
            SetButtonSelected(UpdatePaint, Button_WorkDisplay, ((MyPicture.ProjectIndex == WelsaTroControl.Project_Work) ? true : false));
            SetButtonSelected(UpdatePaint, Button_PaintDisplay, ((MyPicture.ProjectIndex == WelsaTroControl.Project_File) ? true : false));
        }

        // バイト変換
        string GetByteString(Int64 ByteSize)
        {
            // Sizes of zero or less give 0 KB, and sizes from 1 to 1023 give > 1 KB. Larger sizes
            // are divided by 1024 and formatted with #,#, which rounds to a whole number with
            // culture group separators: 1536 gives 2 KB and 1,048,576 gives 1,024 KB.
            if (ByteSize <= 0)
            {
                return "0 KB";
            }
            if (ByteSize < 1024)
            {
                return "> 1 KB";
            }
            return (((double)ByteSize / 1024.0d).ToString("#,#") + " KB");
        }

        // 時間変換
        string GetDurationString(Int64 Ticks)
        {
            // Same as GetDurationFullString without milliseconds, for the list's duration column;
            // 90 minutes gives 01:30:00.
            TimeSpan Time = new TimeSpan(Ticks);
            return Time.Hours.ToString("D2") + ":" +
                Time.Minutes.ToString("D2") + ":" +
                Time.Seconds.ToString("D2");
        }

        // 行追加
        void AddColumnRow(bool UseUpdate, WelsaTroItem PaintItem)
        {
            // The row's Tag is the item itself. GetRowItemByTag, the sort comparisons and every
            // result handler recover the item from it.
            TDRowItem RowItem = new TDRowItem(PaintItem);
            // Every case adds exactly nine cells in ColumnIndex order: thumbnail, name, extension,
            // pixel size, duration, file size, memory size, restore size and reference. Columns
            // with nothing to show still get an empty text, so the later indexes stay aligned.
            switch (PaintItem.FileType)
            {
                case WelsaTroItem.File_Image:
                    // Image rows start with no strip icon, and their extension comes from
                    // ImageFormat rather than FileExtention.
                    RowItem.AddRowSelectableImage(null, ColumnImage_Nothing);
                    RowItem.AddRowSelectableText(PaintItem.Name);
                    RowItem.AddRowSelectableText(TDDrawImage.GetFormatExtention(PaintItem.ImageFormat));
                    RowItem.AddRowSelectableText(PaintItem.ImageSize.Width + " x " + PaintItem.ImageSize.Height);
                    RowItem.AddRowSelectableText("");
                    RowItem.AddRowSelectableText(GetByteString(PaintItem.FileByteSize));
                    RowItem.AddRowSelectableText(GetByteString(PaintItem.MemoryByteSize));
                    RowItem.AddRowSelectableText(GetByteString(PaintItem.Restore.Size));
                    // The reference cell marks images with a nonzero Reference count; Show
                    // refreshes this mark later.
                    if (PaintItem.Reference == 0)
                    {
                        RowItem.AddRowSelectableImage(null, ColumnImage_Nothing);
                    }
                    else
                    {
                        RowItem.AddRowSelectableImage(null, ColumnImage_Select);
                    }
                    // An image not yet decoded is queued from its bytes with HasReference.
                    // ImageThread_ResultEvent keeps a returned decoded original only for
                    // referenced items whose Image is still null.
                    if (PaintItem.Image == null)
                    {
                        MyImageThread.AddItem(PaintItem.HasReference, PaintItem.ByteArray, MyImageSize, RowItem);
                    }
                    else
                    {
                        MyImageThread.AddItem(PaintItem.Image, MyImageSize, RowItem);
                    }
                    break;

                case WelsaTroItem.File_Video:
                    // Other media start with the Question icon. A thumbnail is queued only when
                    // there is an Image or bytes to make it from; otherwise the icon stays.
                    RowItem.AddRowSelectableImage(null, ColumnImage_Question);
                    RowItem.AddRowSelectableText(PaintItem.Name);
                    // .bin is shown when no extension is known. Animations fall back to .tda
                    // instead.
                    RowItem.AddRowSelectableText(PaintItem.FileExtention == null ? ".bin" : PaintItem.FileExtention);
                    RowItem.AddRowSelectableText(PaintItem.ImageSize.Width + " x " + PaintItem.ImageSize.Height);
                    RowItem.AddRowSelectableText(GetDurationString(PaintItem.Duration));
                    RowItem.AddRowSelectableText(GetByteString(PaintItem.FileByteSize));
                    RowItem.AddRowSelectableText(GetByteString(PaintItem.MemoryByteSize));
                    RowItem.AddRowSelectableText("");
                    RowItem.AddRowSelectableImage(null, ColumnImage_Nothing);
                    if (PaintItem.Image != null)
                    {
                        MyImageThread.AddItem(PaintItem.Image, MyImageSize, RowItem);
                    }
                    else if (PaintItem.ByteArray != null)
                    {
                        MyImageThread.AddItem(false, PaintItem.ByteArray, MyImageSize, RowItem);
                    }
                    break;

                case WelsaTroItem.File_Sound:
                    RowItem.AddRowSelectableImage(null, ColumnImage_Question);
                    RowItem.AddRowSelectableText(PaintItem.Name);
                    RowItem.AddRowSelectableText(PaintItem.FileExtention == null ? ".bin" : PaintItem.FileExtention);
                    // Sound rows show a pixel size only when they carry picture data.
                    if (PaintItem.Image == null && PaintItem.ByteArray == null)
                    {
                        RowItem.AddRowSelectableText("");
                    }
                    else
                    {
                        RowItem.AddRowSelectableText(PaintItem.ImageSize.Width + " x " + PaintItem.ImageSize.Height);
                    }
                    RowItem.AddRowSelectableText(GetDurationString(PaintItem.Duration));
                    RowItem.AddRowSelectableText(GetByteString(PaintItem.FileByteSize));
                    RowItem.AddRowSelectableText(GetByteString(PaintItem.MemoryByteSize));
                    RowItem.AddRowSelectableText("");
                    RowItem.AddRowSelectableImage(null, ColumnImage_Nothing);
                    if (PaintItem.Image != null)
                    {
                        MyImageThread.AddItem(PaintItem.Image, MyImageSize, RowItem);
                    }
                    else if (PaintItem.ByteArray != null)
                    {
                        MyImageThread.AddItem(false, PaintItem.ByteArray, MyImageSize, RowItem);
                    }
                    break;

                case WelsaTroItem.File_Gif:
                    RowItem.AddRowSelectableImage(null, ColumnImage_Question);
                    RowItem.AddRowSelectableText(PaintItem.Name);
                    RowItem.AddRowSelectableText(PaintItem.FileExtention == null ? ".bin" : PaintItem.FileExtention);
                    RowItem.AddRowSelectableText(PaintItem.ImageSize.Width + " x " + PaintItem.ImageSize.Height);
                    RowItem.AddRowSelectableText(GetDurationString(PaintItem.Duration));
                    RowItem.AddRowSelectableText(GetByteString(PaintItem.FileByteSize));
                    RowItem.AddRowSelectableText(GetByteString(PaintItem.MemoryByteSize));
                    RowItem.AddRowSelectableText("");
                    RowItem.AddRowSelectableImage(null, ColumnImage_Nothing);
                    if (PaintItem.Image != null)
                    {
                        MyImageThread.AddItem(PaintItem.Image, MyImageSize, RowItem);
                    }
                    else if (PaintItem.ByteArray != null)
                    {
                        MyImageThread.AddItem(false, PaintItem.ByteArray, MyImageSize, RowItem);
                    }
                    break;

                case WelsaTroItem.File_Animation:
                    RowItem.AddRowSelectableImage(null, ColumnImage_Nothing);
                    RowItem.AddRowSelectableText(PaintItem.Name);
                    RowItem.AddRowSelectableText(PaintItem.FileExtention == null ? ".tda" : PaintItem.FileExtention);
                    RowItem.AddRowSelectableText(PaintItem.ImageSize.Width + " x " + PaintItem.ImageSize.Height);
                    RowItem.AddRowSelectableText(GetDurationString(PaintItem.Duration));
                    RowItem.AddRowSelectableText(GetByteString(PaintItem.FileByteSize));
                    RowItem.AddRowSelectableText(GetByteString(PaintItem.MemoryByteSize));
                    RowItem.AddRowSelectableText("");
                    RowItem.AddRowSelectableImage(null, ColumnImage_Nothing);
                    // An animation without a preview Image goes to the animation thread, which is
                    // given the serialized Memory. One with an Image goes to the plain image
                    // thread like any other picture.
                    if (PaintItem.Image == null)
                    {
                        MyAnimationImageThread.AddItem(PaintItem.Memory, MyImageSize, RowItem);
                    }
                    else
                    {
                        MyImageThread.AddItem(PaintItem.Image, MyImageSize, RowItem);
                    }
                    break;

                case WelsaTroItem.File_Various:
                    RowItem.AddRowSelectableImage(null, ColumnImage_Question);
                    RowItem.AddRowSelectableText(PaintItem.Name);
                    RowItem.AddRowSelectableText(PaintItem.FileExtention == null ? ".bin" : PaintItem.FileExtention);
                    RowItem.AddRowSelectableText("");
                    RowItem.AddRowSelectableText("");
                    RowItem.AddRowSelectableText(GetByteString(PaintItem.FileByteSize));
                    RowItem.AddRowSelectableText(GetByteString(PaintItem.MemoryByteSize));
                    RowItem.AddRowSelectableText("");
                    RowItem.AddRowSelectableImage(null, ColumnImage_Nothing);
                    if (PaintItem.Image != null)
                    {
                        MyImageThread.AddItem(PaintItem.Image, MyImageSize, RowItem);
                    }
                    else if (PaintItem.ByteArray != null)
                    {
                        MyImageThread.AddItem(false, PaintItem.ByteArray, MyImageSize, RowItem);
                    }
                    break;
            }
            // Jobs are only queued here. Nothing converts until a caller invokes RunNext, as
            // InstallProject, AddProject, AddPaint and ButtonWorkToProject do after adding rows.
            MyColumn.AddRowItem(RowItem);
            // UseUpdate is false during bulk loads, so layout runs once after the loop. When true,
            // it also selects the new row, scrolls it to the middle and repaints.
            if (UseUpdate)
            {
                MyColumn.UpdateAutoSize();
                MyColumn.ColumnAutoSize();
                MyColumn.UpdateList();
                MyColumn.SelectRow(true, RowItem, TDVerticalAlignment.Middle);
                MyColumn.UpdatePaint();
            }
        }

        // ソート
        int ColumnSortName(TDRowItem X, TDRowItem Y)
        {
            // Rows compare by their items' Name using string.CompareTo, which is
            // culture-sensitive.
            WelsaTroItem XItem = (WelsaTroItem)X.Tag;
            WelsaTroItem YItem = (WelsaTroItem)Y.Tag;

            return XItem.Name.CompareTo((YItem.Name));
        }
        int ColumnSortFile(TDRowItem X, TDRowItem Y)
        {
            WelsaTroItem XItem = (WelsaTroItem)X.Tag;
            WelsaTroItem YItem = (WelsaTroItem)Y.Tag;

            // Rows with equal byte sizes fall back to name order, so they still come out sorted by
            // name.
            if (XItem.FileByteSize == YItem.FileByteSize)
            {
                return XItem.Name.CompareTo(YItem.Name);
            }
            return XItem.FileByteSize.CompareTo(YItem.FileByteSize);
        }
        int ColumnSortMemory(TDRowItem X, TDRowItem Y)
        {
            WelsaTroItem XItem = (WelsaTroItem)X.Tag;
            WelsaTroItem YItem = (WelsaTroItem)Y.Tag;

            // Same scheme as ColumnSortFile, applied to MemoryByteSize.
            if (XItem.MemoryByteSize == YItem.MemoryByteSize)
            {
                return XItem.Name.CompareTo(YItem.Name);
            }
            return XItem.MemoryByteSize.CompareTo(YItem.MemoryByteSize);
        }
        int ColumnSortRestore(TDRowItem X, TDRowItem Y)
        {
            WelsaTroItem XItem = (WelsaTroItem)X.Tag;
            WelsaTroItem YItem = (WelsaTroItem)Y.Tag;

            // Same scheme as ColumnSortFile, applied to RestoreByteSize.
            if (XItem.RestoreByteSize == YItem.RestoreByteSize)
            {
                return XItem.Name.CompareTo(YItem.Name);
            }
            return XItem.RestoreByteSize.CompareTo(YItem.RestoreByteSize);
        }

        // 更新
        void UpdateColumnImage(TDRowItem RowItem, WelsaTroItem PaintItem)
        {
            // Rewrites only the cells that encoding can change: extension, pixel size and the
            // three byte sizes. Name, duration and reference stay as they are.
            MyColumn.UpdateSubItemText(RowItem, ColumnIndex_Extention, TDDrawImage.GetFormatExtention(PaintItem.ImageFormat));
            MyColumn.UpdateSubItemText(RowItem, ColumnIndex_Size, PaintItem.ImageSize.Width + " x " + PaintItem.ImageSize.Height);
            MyColumn.UpdateSubItemText(RowItem, ColumnIndex_FileSize, GetByteString(PaintItem.FileByteSize));
            MyColumn.UpdateSubItemText(RowItem, ColumnIndex_MemorySize, GetByteString(PaintItem.MemoryByteSize));
            MyColumn.UpdateSubItemText(RowItem, ColumnIndex_RestoreSize, GetByteString(PaintItem.Restore.Size));
        }
        void UpdateColumnAnimation(TDRowItem RowItem, WelsaTroItem PaintItem)
        {
            // Animation rows keep their extension and restore cells; only the pixel size and two
            // byte sizes are rewritten.
            MyColumn.UpdateSubItemText(RowItem, ColumnIndex_Size, PaintItem.ImageSize.Width + " x " + PaintItem.ImageSize.Height);
            MyColumn.UpdateSubItemText(RowItem, ColumnIndex_FileSize, GetByteString(PaintItem.FileByteSize));
            MyColumn.UpdateSubItemText(RowItem, ColumnIndex_MemorySize, GetByteString(PaintItem.MemoryByteSize));
        }
        /// <summary>
        /// Runs while the selection is about to leave MyPaintItem (list clicks, AddPaint,
        /// SelectItem). It stores that item's edits as bytes and drops data that can be rebuilt
        /// from them.
        /// </summary>
        void UpdatePaintItem()
        {
            if (MyPaintItem != null)
            {
                switch (MyPaintItem.FileType)
                {
                    case WelsaTroItem.File_Image:
                        // An image never encoded gets PNG bytes now, on the calling thread, and
                        // its row shows the new extension and sizes. Image must be set on this
                        // path, because it is the encoding source.
                        if (MyPaintItem.ByteArray == null)
                        {
                            MyPaintItem.ByteArray = MyPaintItem.Image.ToArrayImage(System.Drawing.Imaging.ImageFormat.Png);
                            MyPaintItem.FileExtention = ".png";
                            MyPaintItem.ImageFormat = TDDrawImageFormat.Png;

                            TDRowItem RowItem = MyColumn.GetRowItemByTag(MyPaintItem);
                            UpdateColumnImage(RowItem, MyPaintItem);
                            MyColumn.UpdateAutoSize();
                        }
                        // The decoded image is kept while the item has references or is also the
                        // work item; otherwise it is dropped, and the display paths decode it
                        // again from ByteArray.
                        if (!MyPaintItem.HasReference && MyPaintItem != MyWorkItem)
                        {
                            MyPaintItem.Image = null;
                        }
                        break;
                    case WelsaTroItem.File_Animation:
                        // An animation with no Memory is serialized from AnimationItem, and its
                        // Image is encoded as PNG preview bytes. Both objects must exist on this
                        // path.
                        if (MyPaintItem.Memory == null)
                        {
                            MyPaintItem.Memory = MyPaintItem.AnimationItem.MakeMemory();
                            MyPaintItem.ByteArray = MyPaintItem.Image.ToArrayImage(System.Drawing.Imaging.ImageFormat.Png);
                            TDRowItem RowItem = MyColumn.GetRowItemByTag(MyPaintItem);
                            UpdateColumnAnimation(RowItem, MyPaintItem);
                            MyColumn.UpdateAutoSize();
                        }
                        // AnimationItem is released and Image dropped even for the work item. The
                        // display and transfer paths reload both from Memory when AnimationItem is
                        // null.
                        if (MyPaintItem.AnimationItem != null)
                        {
                            MyPaintItem.AnimationItem.Release();
                            MyPaintItem.AnimationItem = null;
                        }
                        MyPaintItem.Image = null;
                        break;
                    default:
                        // Other types only lose their decoded image; the display paths decode it
                        // again from ByteArray.
                        MyPaintItem.Image = null;
                        break;
                }
            }
        }
        void ValueWorkName(string Name)
        {
            // A work item with no row is simply renamed. When the work view is showing,
            // ProjectIndex is reassigned to the same value before repainting.
            if (MyWorkItem != null)
            {
                TDRowItem RowItem = MyColumn.GetRowItemByTag(MyWorkItem);
                if (RowItem == null)
                {
                    MyWorkItem.Name = Name;
                    if (MyPicture.ProjectIndex == WelsaTroControl.Project_Work)
                    {
                        MyPicture.ProjectIndex = WelsaTroControl.Project_Work;
                        MyPicture.UpdatePaint();
                    }
                }
                else
                {
                    // A project item is re-keyed: the old key is removed first, then AddItem is
                    // called with the requested Name. If the item's Name differs from Name
                    // afterwards, that name is used from then on and written back to the work
                    // field.
                    MyProjectItem.ItemDictionary.Remove(MyWorkItem.Name);
                    MyProjectItem.AddItem(Name, MyWorkItem);
                    if (MyWorkItem.Name != Name)
                    {
                        Name = MyWorkItem.Name;
                        SetValueObject(true, Value_WorkName, Name);
                    }
                    // When the item is both work and paint item, both name fields show the same
                    // name.
                    if (MyPaintItem == MyWorkItem)
                    {
                        SetValueObject(true, Value_PaintName, Name);
                    }
                    // The list cell is updated, then the list is re-sorted and the row scrolled
                    // into view.
                    MyColumn.UpdateSubItemText(RowItem, ColumnIndex_Name, Name);
                    MyColumn.UpdateAutoSize();
                    MyColumn.UpdateList();
                    MyColumn.UpdateSort();
                    MyColumn.VisibleRow(RowItem, TDVerticalAlignment.Middle);
                    MyColumn.UpdatePaint();
                    // The picture is refreshed only when it shows this item: always in the work
                    // view, and in the file view only if the item is also the paint item.
                    switch (MyPicture.ProjectIndex)
                    {
                        case WelsaTroControl.Project_Work:
                            MyPicture.ProjectIndex = WelsaTroControl.Project_Work;
                            MyPicture.UpdatePaint();
                            break;
                        case WelsaTroControl.Project_File:
                            if (MyPaintItem != MyWorkItem)
                            {
                                break;
                            }
                            MyPicture.ProjectIndex = WelsaTroControl.Project_File;
                            MyPicture.UpdatePaint();
                            break;
                    }
                }
            }
        }
        void ValuePaintName(string Name)
        {
            // MyProjectItem and MyPaintItem are used without null checks. The paint name field is
            // enabled only while MyPaintItem is set (SetPaintItem), and Value_ChangingEvent has
            // already refused names that are existing keys.
            if (MyPaintItem == MyWorkItem)
            {
                SetValueObject(true, Value_WorkName, Name);
            }
            // The old key is removed before the new one is written, so the item ends up under one
            // key only.
            MyProjectItem.ItemDictionary.Remove(MyPaintItem.Name);
            MyProjectItem.ItemDictionary[Name] = MyPaintItem;
            MyPaintItem.Name = Name;
            TDRowItem RowItem = MyColumn.GetRowItemByTag(MyPaintItem);
            MyColumn.UpdateSubItemText(RowItem, ColumnIndex_Name, Name);
            MyColumn.UpdateAutoSize();
            MyColumn.UpdateList();
            MyColumn.UpdateSort();
            MyColumn.VisibleRow(RowItem, TDVerticalAlignment.Middle);
            MyColumn.UpdatePaint();
            // Mirrors ValueWorkName: the file view always repaints, and the work view only if it
            // shows this item.
            switch (MyPicture.ProjectIndex)
            {
                case WelsaTroControl.Project_Work:
                    if (MyPaintItem != MyWorkItem)
                    {
                        break;
                    }
                    MyPicture.ProjectIndex = WelsaTroControl.Project_Work;
                    MyPicture.UpdatePaint();
                    break;
                case WelsaTroControl.Project_File:
                    MyPicture.ProjectIndex = WelsaTroControl.Project_File;
                    MyPicture.UpdatePaint();
                    break;
            }
        }
        /// <summary>
        /// The three display buttons act as a radio set. Clicking the one already selected does
        /// nothing; any other click deselects the other two.
        /// </summary>
        void ButtonWorkDisplay(TDButtonControl Sender)
        {
            if (!Sender.Selected)
            {
                Sender.Selected = true;
                SetButtonSelected(true, Button_PaintDisplay, false);
                SetButtonSelected(true, Button_ProjectDisplay, false);
                if (MyWorkItem != null)
                {
                    // Decodes when needed. Images come from ByteArray. Animations load
                    // AnimationItem from Memory and get a blank Image of its width, height and
                    // color. The wait cursor shows during the load and is then set to Hand.
                    switch (MyWorkItem.FileType)
                    {
                        case WelsaTroItem.File_Image:
                            // File_Image assumes ByteArray is set whenever Image is null; the
                            // default case checks for that first.
                            if (MyWorkItem.Image == null)
                            {
                                MyDevice.Cursor = Cursors.WaitCursor;
                                MyWorkItem.Image = TDDrawImage.FromStream(false, new MemoryStream(MyWorkItem.ByteArray, false));
                                MyDevice.Cursor = Cursors.Hand;
                            }
                            break;
                        case WelsaTroItem.File_Animation:
                            if (MyWorkItem.AnimationItem == null)
                            {
                                MyDevice.Cursor = Cursors.WaitCursor;
                                MyWorkItem.AnimationItem = TDAnimationMain.Load(new IOBinaryReaderMemory(MyWorkItem.Memory.InternalMemory, MyWorkItem.Memory.ByteSize));
                                MyWorkItem.Image = new TDDrawImage(MyWorkItem.AnimationItem.Width, MyWorkItem.AnimationItem.Height, MyWorkItem.AnimationItem.Color);
                                MyWorkItem.ImageColor = MyWorkItem.AnimationItem.Color;
                                MyDevice.Cursor = Cursors.Hand;
                            }
                            break;
                        default:
                            if (MyWorkItem.ByteArray != null && MyWorkItem.Image == null)
                            {
                                MyDevice.Cursor = Cursors.WaitCursor;
                                MyWorkItem.Image = TDDrawImage.FromStream(false, new MemoryStream(MyWorkItem.ByteArray, false));
                                MyDevice.Cursor = Cursors.Hand;
                            }
                            break;
                    }
                }
                // InstallItem receives the work item even when it is null. Then the view switches
                // and UpdateEvent notifies the owner.
                MyPicture.InstallItem(MyWorkItem);
                MyPicture.ProjectIndex = WelsaTroControl.Project_Work;
                MyPicture.UpdatePaint();
                if (UpdateEvent != null)
                {
                    UpdateEvent();
                }
            }
        }
        /// <summary>
        /// The project view shows no single item, so InstallItem is given null.
        /// </summary>
        void ButtonProjectDisplay(TDButtonControl Sender)
        {
            if (!Sender.Selected)
            {
                Sender.Selected = true;
                SetButtonSelected(true, Button_WorkDisplay, false);
                SetButtonSelected(true, Button_PaintDisplay, false);
                MyPicture.InstallItem(null);
                MyPicture.ProjectIndex = WelsaTroControl.Project_Main;
                MyPicture.UpdatePaint();
                if (UpdateEvent != null)
                {
                    UpdateEvent();
                }
            }
        }
        /// <summary>
        /// Same flow as ButtonWorkDisplay for MyPaintItem. Images fall under the default case, so
        /// one with neither Image nor ByteArray stays undecoded.
        /// </summary>
        void ButtonPaintDisplay(TDButtonControl Sender)
        {
            if (!Sender.Selected)
            {
                Sender.Selected = true;
                SetButtonSelected(true, Button_WorkDisplay, false);
                SetButtonSelected(true, Button_ProjectDisplay, false);
                if (MyPaintItem != null)
                {
                    switch (MyPaintItem.FileType)
                    {
                        case WelsaTroItem.File_Animation:
                            if (MyPaintItem.AnimationItem == null)
                            {
                                MyDevice.Cursor = Cursors.WaitCursor;
                                MyPaintItem.AnimationItem = TDAnimationMain.Load(new IOBinaryReaderMemory(MyPaintItem.Memory.InternalMemory, MyPaintItem.Memory.ByteSize));
                                MyPaintItem.Image = new TDDrawImage(MyPaintItem.AnimationItem.Width, MyPaintItem.AnimationItem.Height, MyPaintItem.AnimationItem.Color);
                                MyPaintItem.ImageColor = MyPaintItem.AnimationItem.Color;
                                MyDevice.Cursor = Cursors.Hand;
                            }
                            break;
                        default:
                            if (MyPaintItem.ByteArray != null && MyPaintItem.Image == null)
                            {
                                MyDevice.Cursor = Cursors.WaitCursor;
                                MyPaintItem.Image = TDDrawImage.FromStream(false, new MemoryStream(MyPaintItem.ByteArray, false));
                                MyDevice.Cursor = Cursors.Hand;
                            }
                            break;
                    }
                }
                MyPicture.InstallItem(MyPaintItem);
                MyPicture.ProjectIndex = WelsaTroControl.Project_File;
                MyPicture.UpdatePaint();
                if (UpdateEvent != null)
                {
                    UpdateEvent();
                }
            }
        }
        /// <summary>
        /// The button is enabled only with a work item and an open project (SetWorkItem). A row
        /// that already exists is just selected and not added again.
        /// </summary>
        void ButtonWorkToProject()
        {
            TDRowItem RowItem = MyColumn.GetRowItemByTag(MyWorkItem);
            if (RowItem == null)
            {
                // A work item with a null or empty name is added under the text Language[22].
                if (MyWorkItem.Name == null || MyWorkItem.Name == string.Empty)
                {
                    MyProjectItem.AddItem(Language[22], MyWorkItem);
                }
                else
                {
                    MyProjectItem.AddItem(MyWorkItem.Name, MyWorkItem);
                }
                // AddColumnRow with UseUpdate true also selects the new row, and RunNext starts
                // its thumbnail.
                AddColumnRow(true, MyWorkItem);
                MyImageThread.RunNext();
            }
            else
            {
                MyColumn.SelectRow(true, RowItem, TDVerticalAlignment.Middle);
                MyColumn.UpdatePaint();
            }
            // In both branches the work item becomes the paint item, which also disables
            // paint-to-work in SetPaintItem.
            MyPaintItem = MyWorkItem;
            SetPaintItem(true);
            SetWorkItem(true);
            // Only the file view is re-pointed to the work item, since the work view already shows
            // it. Project info and the picture refresh in every case.
            if (MyPicture.ProjectIndex == WelsaTroControl.Project_File)
            {
                MyPicture.InstallItem(MyWorkItem);
                if (UpdateEvent != null)
                {
                    UpdateEvent();
                }
            }
            MyPicture.UpdateProjectInfo();
            MyPicture.UpdatePaint();
        }
        void ButtonPaintToWork(TDButtonControl Sender)
        {
            MyWorkItem = MyPaintItem;
            SetWorkItem(true);
            // Sender is disabled directly, because paint and work are now the same item, the same
            // case SetPaintItem disables.
            Sender.Enabled = false;
            // The item is decoded and installed only when the work view is showing. Otherwise
            // ButtonWorkDisplay loads it when that view is chosen.
            if (MyPicture.ProjectIndex == WelsaTroControl.Project_Work)
            {
                switch (MyPaintItem.FileType)
                {
                    case WelsaTroItem.File_Image:
                        if (MyPaintItem.Image == null)
                        {
                            MyDevice.Cursor = Cursors.WaitCursor;
                            MyPaintItem.Image = TDDrawImage.FromStream(false, new MemoryStream(MyPaintItem.ByteArray, false));
                            MyDevice.Cursor = Cursors.Hand;
                        }
                        break;
                    case WelsaTroItem.File_Animation:
                        if (MyPaintItem.AnimationItem == null)
                        {
                            MyDevice.Cursor = Cursors.WaitCursor;
                            MyPaintItem.AnimationItem = TDAnimationMain.Load(new IOBinaryReaderMemory(MyPaintItem.Memory.InternalMemory, MyPaintItem.Memory.ByteSize));
                            MyPaintItem.Image = new TDDrawImage(MyPaintItem.AnimationItem.Width, MyPaintItem.AnimationItem.Height, MyPaintItem.AnimationItem.Color);
                            MyPaintItem.ImageColor = MyPaintItem.AnimationItem.Color;
                            MyDevice.Cursor = Cursors.Hand;
                        }
                        break;
                    default:
                        if (MyPaintItem.ByteArray != null && MyPaintItem.Image == null)
                        {
                            MyDevice.Cursor = Cursors.WaitCursor;
                            MyPaintItem.Image = TDDrawImage.FromStream(false, new MemoryStream(MyPaintItem.ByteArray, false));
                            MyDevice.Cursor = Cursors.Hand;
                        }
                        break;
                }
                MyPicture.InstallItem(MyPaintItem);
                MyPicture.ProjectIndex = WelsaTroControl.Project_Work;
                MyPicture.UpdatePaint();
                if (UpdateEvent != null)
                {
                    UpdateEvent();
                }
            }
            // GC.Collect forces a full collection after the work item has been switched.
            GC.Collect();
        }

        // イベント
        protected override void Group_ClickEvent(TDGroupControl Sender)
        {
            // A click on a group header opens the help topic that matches the group's index.
            switch (Sender.Index)
            {
                case Group_Work:
                    TDHelpReaderWindow.ShowDialog("PicturePaint", "PicturePaint.tdhr", "ProjectWorkFile");
                    break;
                case Group_Paint:
                    TDHelpReaderWindow.ShowDialog("PicturePaint", "PicturePaint.tdhr", "ProjectFile");
                    break;
                case Group_Project:
                    TDHelpReaderWindow.ShowDialog("PicturePaint", "PicturePaint.tdhr", "ProjectFolder");
                    break;
            }
        }
        /// <summary>
        /// Sets Error when the entered paint name is already a key of ItemDictionary, which
        /// includes the item's own current name. Work names pass unchecked here; ValueWorkName
        /// relies on AddItem for them.
        /// </summary>
        protected override void Value_ChangingEvent(TDValueControl Sender, object Value, ref bool Error)
        {
            switch (Sender.Index)
            {
                case Value_WorkName:
                    break;
                case Value_PaintName:
                    string Name = (string)Value;
                    if (MyProjectItem.ItemDictionary.ContainsKey(Name))
                    {
                        Error = true;
                    }
                    break;
            }
        }
        /// <summary>
        /// Sends committed names to ValueWorkName or ValuePaintName by field index.
        /// </summary>
        protected override void Value_ValueEvent(TDValueControl Sender, object Value)
        {
            switch (Sender.Index)
            {
                case Value_WorkName:
                    ValueWorkName((string)Value);
                    break;
                case Value_PaintName:
                    ValuePaintName((string)Value);
                    break;
            }
        }
        /// <summary>
        /// The display handlers and paint-to-work take the sender because they change its Selected
        /// or Enabled state.
        /// </summary>
        protected override void Button_ClickEvent(TDButtonControl Sender)
        {
            switch (Sender.Index)
            {
                case Button_WorkDisplay:
                    ButtonWorkDisplay(Sender);
                    break;
                case Button_WorkToProject:
                    ButtonWorkToProject();
                    break;
                case Button_PaintDisplay:
                    ButtonPaintDisplay(Sender);
                    break;
                case Button_PaintToWork:
                    ButtonPaintToWork(Sender);
                    break;
                case Button_ProjectDisplay:
                    ButtonProjectDisplay(Sender);
                    break;
            }
        }
        void Column_SelectEvent(TDColumnControl Control, bool Down, MouseButtons Button, int RowIndex, TDDrawUser.TDRowItem RowItem, int SubIndex, TDDrawUser.TDRowSubItem SubItem)
        {
            // Acts on release (Down false), not on press.
            if (!Down)
            {
                // UpdatePaintItem runs while MyPaintItem is still the old item, so the outgoing
                // item is encoded and its decoded data dropped before the new item is read from
                // RowItem.Tag. Reselecting the current row runs both steps on the same item.
                UpdatePaintItem();
                WelsaTroItem PaintItem = (WelsaTroItem)RowItem.Tag;
                // The new item is decoded and shown only when the file view button is selected;
                // otherwise only the paint group changes.
                if (GetButtonSelected(Button_PaintDisplay))
                {
                    switch (PaintItem.FileType)
                    {
                        case WelsaTroItem.File_Animation:
                            if (PaintItem.AnimationItem == null)
                            {
                                MyDevice.Cursor = Cursors.WaitCursor;
                                PaintItem.AnimationItem = TDAnimationMain.Load(new IOBinaryReaderMemory(PaintItem.Memory.InternalMemory, PaintItem.Memory.ByteSize));
                                PaintItem.Image = new TDDrawImage(PaintItem.AnimationItem.Width, PaintItem.AnimationItem.Height, PaintItem.AnimationItem.Color);
                                PaintItem.ImageColor = PaintItem.AnimationItem.Color;
                                MyDevice.Cursor = Cursors.Hand;
                            }
                            break;
                        default:
                            if (PaintItem.ByteArray != null && PaintItem.Image == null)
                            {
                                MyDevice.Cursor = Cursors.WaitCursor;
                                PaintItem.Image = TDDrawImage.FromStream(false, new MemoryStream(PaintItem.ByteArray, false));
                                MyDevice.Cursor = Cursors.Hand;
                            }
                            break;
                    }
                    MyPicture.InstallItem(PaintItem);
                    MyPicture.ProjectIndex = WelsaTroControl.Project_File;
                    MyPicture.UpdatePaint();
                    if (UpdateEvent != null)
                    {
                        UpdateEvent();
                    }
                    GC.Collect();
                }
                // MyPaintItem is switched after the picture is updated; the work group is
                // refreshed too when a work item exists.
                MyPaintItem = PaintItem;
                SetPaintItem(true);
                if (MyWorkItem != null)
                {
                    SetWorkItem(true);
                }
            }
        }
        void Column_SortEvent(TDColumnControl Control, ref bool UserSort, int ColumnIndex, List<TDDrawUser.TDRowItem> RowList)
        {
            // UserSort is set for every column. This handler reorders RowList only for the name
            // column and the three byte-size columns.
            UserSort = true;
            switch (ColumnIndex)
            {
                case ColumnIndex_Name:
                    RowList.Sort(ColumnSortName);
                    break;
                case ColumnIndex_FileSize:
                    RowList.Sort(ColumnSortFile);
                    break;
                case ColumnIndex_MemorySize:
                    RowList.Sort(ColumnSortMemory);
                    break;
                case ColumnIndex_RestoreSize:
                    RowList.Sort(ColumnSortRestore);
                    break;
            }
        }

        void ImageThread_ResultEvent(TDThread Sender, object Object)
        {
            if (MyImageThread != null)
            {
                WelsaTroImage Image = (WelsaTroImage)Object;
                // A result flagged Remove carries no thumbnail; the queue simply moves on.
                if (Image.Remove)
                {
                    MyImageThread.RunNext();
                    return;
                }
                TDRowItem Row = (TDRowItem)Image.Item;
                WelsaTroItem Item = (WelsaTroItem)Row.Tag;
                // When the thread returns a decoded original, a referenced item that still has no
                // Image keeps it.
                if (Image.Original)
                {
                    if (Item.HasReference && Item.Image == null)
                    {
                        Item.Image = Image.ImageOriginal;
                    }
                }
                // A thumbnail exactly MyImageSize is used as it is. Any other size is centered on
                // a new MyImageSize canvas, so 40 x 30 on 40 x 40 is drawn at (0, 5). ImageIndex
                // is reset to ColumnImage_Nothing in both cases.
                if (Image.Image.Size == MyImageSize)
                {
                    Row.ItemList[ColumnIndex_Thumbnail].Image = Image.Image;
                    Row.ItemList[ColumnIndex_Thumbnail].ImageIndex = ColumnImage_Nothing;
                    Item.ThumbnailImage = Image.Image;
                }
                else
                {
                    TDDrawImage ThumbnailImage = new TDDrawImage(MyImageSize.Width, MyImageSize.Height, true);
                    int DrawOffsetX = (MyImageSize.Width - Image.Image.Width) / 2;
                    int DrawOffsetY = (MyImageSize.Height - Image.Image.Height) / 2;
                    ThumbnailImage.DrawImage(Image.Image, DrawOffsetX, DrawOffsetY);
                    Row.ItemList[ColumnIndex_Thumbnail].Image = ThumbnailImage;
                    Row.ItemList[ColumnIndex_Thumbnail].ImageIndex = ColumnImage_Nothing;
                    Item.ThumbnailImage = ThumbnailImage;
                }
                // RunNext is called before any redraw. The item then shows wherever the picture
                // currently is: the list redraws in the project view, and ImageEvent or
                // AnimationEvent fires in the paint or animation views.
                MyImageThread.RunNext();
                switch (MyPicture.DisplayIndex)
                {
                    case WelsaTroControl.Display_Project:
                        MyColumn.DrawControl();
                        break;
                    case WelsaTroControl.Display_Paint:
                        if (ImageEvent != null)
                        {
                            ImageEvent(Item);
                        }
                        break;
                    case WelsaTroControl.Display_Animation:
                        if (AnimationEvent != null)
                        {
                            AnimationEvent(Item);
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// The item a PNG-encode worker was started for, or MyPicture.PaintItem as it is now when
        /// no item was recorded.
        /// </summary>
        WelsaTroItem TakePngItem(TDThread Sender)
        {
            WelsaTroItem Item;
            // The entry is removed as it is taken, so each recorded thread is looked up once and
            // finished threads are not kept.
            if (MyPngItems.TryGetValue(Sender, out Item))
            {
                MyPngItems.Remove(Sender);
                return Item;
            }
            // Threads started by UpdateImage record no entry, so their result goes to whatever
            // item the picture holds when it arrives.
            return MyPicture.PaintItem;
        }
        /// <summary>
        /// This is the PNG-encode worker callback. It acts on the item TakePngItem gives.
        /// </summary>
        void ImagePngThread_ResultEvent(TDThread Sender, object Object)
        {
            WelsaTroItem Item = TakePngItem(Sender);
            // Object is taken as the PNG byte array. Extension and format switch to PNG, Update is
            // cleared and MustSave is set.
            Item.ByteArray = (byte[])Object;
            Item.FileExtention = ".png";
            Item.ImageFormat = TDDrawImageFormat.Png;
            Item.Update = false;
            Item.MustSave = true;
            // The one-shot thread is unsubscribed and closed before any control is updated.
            Sender.ResultEvent -= ImagePngThread_ResultEvent;
            Sender.Close();
            MyPicture.UpdateProjectInfo();
            // UpdateProjectModal(false) pairs with the true passed when Show or UpdateImage
            // started the thread.
            MyPicture.UpdateProjectModal(false);
            MyPicture.DrawControl();
            // The work size label is written directly rather than through SetWorkItem.
            if (MyWorkItem == Item)
            {
                LabelArray[Label_WorkInfo].Text = Item.ImageSize.Width + " x " + Item.ImageSize.Height;
            }
            TDRowItem RowItem = MyColumn.GetRowItemByTag(Item);
            // Only items with a row mark the project as needing save and get their cells and
            // thumbnail refreshed; the thumbnail is queued from Item.Image.
            if (RowItem != null)
            {
                MyProjectItem.MustSave = true;
                UpdateColumnImage(RowItem, Item);
                MyColumn.UpdateAutoSize();
                MyColumn.UpdateList();
                MyImageThread.AddItem(Item.Image, MyImageSize, RowItem);
                MyImageThread.RunNext();
            }
        }
        void AnimationThread_ResultEvent(TDThread Sender, object Object)
        {
            // Uses MyPicture.PaintItem as it stands when the result arrives; Object is the
            // serialized animation memory.
            WelsaTroItem Item = MyPicture.PaintItem;
            Item.Memory = ((TDFileMemory)Object);
            Item.Update = false;
            Item.MustSave = true;
            Sender.ResultEvent -= AnimationThread_ResultEvent;
            Sender.Close();
            MyPicture.UpdateProjectInfo();
            MyPicture.UpdateProjectModal(false);
            MyPicture.DrawControl();
            TDRowItem RowItem = MyColumn.GetRowItemByTag(Item);
            if (RowItem != null)
            {
                MyProjectItem.MustSave = true;
                UpdateColumnAnimation(RowItem, Item);
                MyColumn.UpdateAutoSize();
                MyColumn.UpdateList();
                MyColumn.DrawControl();
            }
        }
        /// <summary>
        /// Handles animation thumbnails like ImageThread_ResultEvent does, except ImageIndex is
        /// left unchanged and only the project view redraws.
        /// </summary>
        void AnimationImageThread_ResultEvent(TDThread Sender, object Object)
        {
            if (MyAnimationImageThread != null)
            {
                WelsaTroAnimation Animation = (WelsaTroAnimation)Object;
                if (Animation.Remove)
                {
                    MyAnimationImageThread.RunNext();
                    return;
                }
                TDRowItem Row = (TDRowItem)Animation.Item;
                WelsaTroItem Item = (WelsaTroItem)Row.Tag;
                if (Animation.Image.Size == MyImageSize)
                {
                    Row.ItemList[ColumnIndex_Thumbnail].Image = Animation.Image;
                    Item.ThumbnailImage = Animation.Image;
                }
                else
                {
                    TDDrawImage ThumbnailImage = new TDDrawImage(MyImageSize.Width, MyImageSize.Height, true);
                    int DrawOffsetX = (MyImageSize.Width - Animation.Image.Width) / 2;
                    int DrawOffsetY = (MyImageSize.Height - Animation.Image.Height) / 2;
                    ThumbnailImage.DrawImage(Animation.Image, DrawOffsetX, DrawOffsetY);
                    Row.ItemList[ColumnIndex_Thumbnail].Image = ThumbnailImage;
                    Item.ThumbnailImage = ThumbnailImage;
                }
                MyAnimationImageThread.RunNext();
                if (MyPicture.DisplayIndex == WelsaTroControl.Display_Project)
                {
                    MyColumn.DrawControl();
                }
            }
        }
        void AnimationPngThread_ResultEvent(TDThread Sender, object Object)
        {
            // Handles results for animation rows that Show found flagged Update. The PNG preview
            // bytes go to the recorded item; unlike ImagePngThread_ResultEvent, extension and
            // format are left unchanged. A row, if present, gets new cells and a thumbnail queued
            // from Image.
            WelsaTroItem Item = TakePngItem(Sender);
            Item.ByteArray = (byte[])Object;
            Item.Update = false;
            Item.MustSave = true;
            Sender.ResultEvent -= AnimationPngThread_ResultEvent;
            Sender.Close();
            TDRowItem RowItem = MyColumn.GetRowItemByTag(Item);
            if (RowItem != null)
            {
                MyProjectItem.MustSave = true;
                UpdateColumnAnimation(RowItem, Item);
                MyColumn.UpdateAutoSize();
                MyColumn.UpdateList();
                MyImageThread.AddItem(Item.Image, MyImageSize, RowItem);
                MyImageThread.RunNext();
            }
        }

        // 追加削除
        public void InstallProject(WelsaTroProject ProjectItem, WelsaTroItem PaintItem)
        {
            // Setup that does not repaint, for loading the panel. With a null project the list is
            // emptied and disabled. Otherwise every item gets a row, layout runs once, and the
            // given paint item's row is selected.
            MyProjectItem = ProjectItem;
            if (ProjectItem == null)
            {
                MyPaintItem = null;
                SetColumnEmpty(false, false);
                SetPaintItem(false);
            }
            else
            {
                MyPaintItem = PaintItem;
                MyColumn.Enabled = true;
                MyColumn.ClearRowList();
                foreach (WelsaTroItem Item in ProjectItem.ItemDictionary.Values)
                {
                    AddColumnRow(false, Item);
                }
                MyColumn.ColumnAutoSize();
                MyColumn.UpdateList();
                if (PaintItem != null)
                {
                    MyColumn.SelectRow(true, MyColumn.GetRowItemByTag(PaintItem), TDVerticalAlignment.Middle);
                }
                SetPaintItem(false);
            }
            SetDisplaySelect(false);
            // Both queues start here, since AddColumnRow only queued their jobs.
            MyImageThread.RunNext();
            MyAnimationImageThread.RunNext();
        }
        /// <summary>
        /// Sets the work item without repainting. SetDisplaySelect needs Picture to be assigned
        /// already.
        /// </summary>
        public void InstallWork(WelsaTroItem WorkItem)
        {
            MyWorkItem = WorkItem;
            SetWorkItem(false);
            SetPaintItem(false);
            SetDisplaySelect(false);
        }

        /// <summary>
        /// Repainting counterpart of InstallProject. It always starts with no paint item and sets
        /// the work item's ImageGroup to null.
        /// </summary>
        public void AddProject(WelsaTroProject ProjectItem)
        {
            MyProjectItem = ProjectItem;
            MyPaintItem = null;
            MyColumn.Enabled = true;
            MyColumn.ClearRowList();
            foreach (WelsaTroItem Item in ProjectItem.ItemDictionary.Values)
            {
                AddColumnRow(false, Item);
            }
            MyColumn.ColumnAutoSize();
            MyColumn.UpdateList();
            MyColumn.UpdatePaint();
            SetPaintItem(true);
            if (MyWorkItem != null)
            {
                MyWorkItem.ImageGroup = null;
                SetWorkItem(true);
            }
            MyImageThread.RunNext();
            MyAnimationImageThread.RunNext();
        }
        public void RemoveProject()
        {
            // The work item stays, but its ImageGroup is set to null as in AddProject.
            MyProjectItem = null;
            MyPaintItem = null;
            SetColumnEmpty(true, false);
            SetPaintItem(true);
            if (MyWorkItem != null)
            {
                MyWorkItem.ImageGroup = null;
                SetWorkItem(true);
            }
        }
        public void AddWork(WelsaTroItem WorkItem)
        {
            // SetPaintItem runs again because paint-to-work depends on which item is the work
            // item.
            MyWorkItem = WorkItem;
            SetPaintItem(true);
            SetWorkItem(true);
        }
        public void RemoveWork()
        {
            MyWorkItem = null;
            SetWorkItem(true);
            SetPaintItem(true);
        }
        public void AddPaint(WelsaTroItem PaintItem)
        {
            // The outgoing paint item is stored through UpdatePaintItem before the new one is
            // taken. The new row is added, selected and repainted, and the image queue is started.
            UpdatePaintItem();
            MyPaintItem = PaintItem;
            SetPaintItem(true);
            SetWorkItem(true);
            AddColumnRow(true, PaintItem);
            SetDisplaySelect(true);
            MyImageThread.RunNext();
        }
        public void RemovePaint()
        {
            // Removes only the row; the project dictionary is not changed here. The selection is
            // cleared first when it is the row being removed. If the paint item has no row,
            // nothing changes.
            TDDrawUser.TDRowItem Row = MyColumn.GetRowItemByTag(MyPaintItem);
            if (Row != null)
            {
                if (MyColumn.RowSelectItem == Row)
                {
                    MyColumn.ClearSelectList();
                }
                MyColumn.RemoveRowItem(Row);
                MyColumn.ColumnAutoSize();
                MyColumn.UpdateList();
                MyColumn.UpdatePaint();
                MyPaintItem = null;
                SetPaintItem(true);
                if (MyWorkItem != null)
                {
                    SetWorkItem(true);
                }
            }
        }

        public void UpdateWork(WelsaTroItem WorkItem)
        {
            // Only the field changes; no control is refreshed.
            MyWorkItem = WorkItem;
        }
        public void UpdateImage()
        {
            // Brings the picture's item up to date after an edit. Without bytes, a PNG thread
            // starts with no MyPngItems entry and the picture stays in modal state until the
            // result handler clears it. With bytes present, the item is only marked PNG and
            // needing save, and its row refreshed.
            WelsaTroItem PaintItem = MyPicture.PaintItem;
            if (PaintItem != null)
            {
                if (PaintItem.Image != null)
                {
                    TDRowItem RowItem = null;
                    if (PaintItem.ByteArray == null)
                    {
                        WelsaTroPNGThread thread = new WelsaTroPNGThread();
                        thread.ResultEvent += ImagePngThread_ResultEvent;
                        thread.Run(PaintItem.Image);
                        MyPicture.UpdateProjectModal(true);
                        MyPicture.UpdatePaint();
                    }
                    else
                    {
                        PaintItem.FileExtention = ".png";
                        PaintItem.ImageFormat = TDDrawImageFormat.Png;
                        PaintItem.Update = false;
                        PaintItem.MustSave = true;
                        RowItem = MyColumn.GetRowItemByTag(PaintItem);
                        if (RowItem != null)
                        {
                            MyProjectItem.MustSave = true;
                            UpdateColumnImage(RowItem, PaintItem);
                            MyColumn.UpdateAutoSize();
                            MyColumn.UpdateList();
                            MyImageThread.AddItem(PaintItem.Image, MyImageSize, RowItem);
                            MyImageThread.RunNext();
                        }
                    }
                }
            }
        }
        public void UpdateItem()
        {
            // Synchronous counterpart to Show for the picture's item. It encodes on the calling
            // thread and builds the thumbnail with MakeThumbnailImage instead of the image thread.
            WelsaTroItem PaintItem = MyPicture.PaintItem;
            if (PaintItem != null && PaintItem.Image != null)
            {
                switch (PaintItem.FileType)
                {
                    case WelsaTroItem.File_Image:
                        if (PaintItem.ByteArray == null)
                        {
                            PaintItem.Update = false;
                            PaintItem.MustSave = true;
                            PaintItem.ByteArray = PaintItem.Image.ToArrayImage(System.Drawing.Imaging.ImageFormat.Png);
                            PaintItem.ImageFormat = TDDrawImageFormat.Png;
                            TDDrawUser.TDRowItem RowItem = MyColumn.GetRowItemByTag(PaintItem);
                            if (RowItem != null)
                            {
                                MyProjectItem.MustSave = true;
                                PaintItem.ThumbnailImage = MakeThumbnailImage(PaintItem.Image);
                                RowItem.ItemList[ColumnIndex_Thumbnail].Image = PaintItem.ThumbnailImage;
                                UpdateColumnImage(RowItem, PaintItem);
                                MyColumn.UpdateAutoSize();
                                MyColumn.UpdateList();
                            }
                            // Image is dropped unless the item is referenced, both after encoding
                            // and when bytes already existed.
                            if (!PaintItem.HasReference)
                            {
                                PaintItem.Image = null;
                            }
                        }
                        else if (!PaintItem.HasReference)
                        {
                            PaintItem.Image = null;
                        }
                        break;
                    case WelsaTroItem.File_Animation:
                        // Animations are serialized and given a PNG preview only when Memory is
                        // missing. AnimationItem is released in both branches, while Image is
                        // kept.
                        if (PaintItem.Memory == null)
                        {
                            PaintItem.Update = false;
                            PaintItem.MustSave = true;
                            PaintItem.Memory = PaintItem.AnimationItem.MakeMemory();
                            PaintItem.ByteArray = PaintItem.Image.ToArrayImage(System.Drawing.Imaging.ImageFormat.Png);
                            PaintItem.ImageFormat = TDDrawImageFormat.Png;
                            TDDrawUser.TDRowItem RowItem = MyColumn.GetRowItemByTag(PaintItem);
                            if (RowItem != null)
                            {
                                MyProjectItem.MustSave = true;
                                PaintItem.ThumbnailImage = MakeThumbnailImage(PaintItem.Image);
                                RowItem.ItemList[ColumnIndex_Thumbnail].Image = PaintItem.ThumbnailImage;
                                UpdateColumnAnimation(RowItem, PaintItem);
                                MyColumn.UpdateAutoSize();
                                MyColumn.UpdateList();
                            }
                            if (PaintItem.AnimationItem != null)
                            {
                                PaintItem.AnimationItem.Release();
                                PaintItem.AnimationItem = null;
                            }
                        }
                        else
                        {
                            if (PaintItem.AnimationItem != null)
                            {
                                PaintItem.AnimationItem.Release();
                                PaintItem.AnimationItem = null;
                            }
                        }
                        break;
                }
            }
        }

        public void Show()
        {
            // Runs when the panel is shown. The work item is handled only when it is not also the
            // paint item, so this method never starts two encoder threads for one item.
            if (MyWorkItem != null)
            {
                if (MyWorkItem != MyPaintItem)
                {
                    switch (MyWorkItem.FileType)
                    {
                        case WelsaTroItem.File_Image:
                            if (MyWorkItem.ByteArray == null)
                            {
                                SetWorkItem(true);
                                MyWorkItem.MustSave = true;
                                WelsaTroPNGThread thread = new WelsaTroPNGThread();
                                thread.ResultEvent += ImagePngThread_ResultEvent;
                                // The thread is recorded so ImagePngThread_ResultEvent writes to
                                // this work item even if the picture shows another item by then.
                                MyPngItems[thread] = MyWorkItem;
                                thread.Run(MyWorkItem.Image);
                                MyPicture.UpdateProjectModal(true);
                            }
                            break;
                        case WelsaTroItem.File_Animation:
                            if (MyWorkItem.Memory == null)
                            {
                                SetWorkItem(true);
                                MyWorkItem.MustSave = true;
                                // This thread is not recorded; AnimationThread_ResultEvent writes
                                // its result to MyPicture.PaintItem instead.
                                WelsaTroAnimationThread thread = new WelsaTroAnimationThread();
                                thread.ResultEvent += AnimationThread_ResultEvent;
                                thread.Run(MyWorkItem.AnimationItem);
                                MyPicture.UpdateProjectModal(true);
                            }
                            break;
                    }
                }
            }
            if (MyPaintItem != null)
            {
                switch (MyPaintItem.FileType)
                {
                    case WelsaTroItem.File_Image:
                        if (MyPaintItem.ByteArray == null)
                        {
                            // When the two items coincide, the work labels are refreshed here
                            // instead of in the block above.
                            if (MyWorkItem == MyPaintItem)
                            {
                                SetWorkItem(true);
                            }
                            WelsaTroPNGThread thread = new WelsaTroPNGThread();
                            thread.ResultEvent += ImagePngThread_ResultEvent;
                            MyPngItems[thread] = MyPaintItem;
                            thread.Run(MyPaintItem.Image);
                            MyPicture.UpdateProjectModal(true);
                        }
                        break;
                    case WelsaTroItem.File_Animation:
                        if (MyPaintItem.Memory == null)
                        {
                            if (MyWorkItem == MyPaintItem)
                            {
                                SetWorkItem(true);
                            }
                            WelsaTroAnimationThread thread = new WelsaTroAnimationThread();
                            thread.ResultEvent += AnimationThread_ResultEvent;
                            thread.Run(MyPaintItem.AnimationItem);
                            MyPicture.UpdateProjectModal(true);
                        }
                        break;
                }
            }
            // Every row is then refreshed: images get their restore size and reference mark, and
            // animations flagged Update get a new PNG preview encoded from their own Image.
            foreach (TDRowItem Row in MyColumn)
            {
                WelsaTroItem PaintItem = (WelsaTroItem)Row.Tag;
                switch (PaintItem.FileType)
                {
                    case WelsaTroItem.File_Image:
                        MyColumn.UpdateSubItemText(Row, ColumnIndex_RestoreSize, GetByteString(PaintItem.Restore.Size));
                        if (PaintItem.Reference == 0)
                        {
                            Row.ItemList[ColumnIndex_Reference].ImageIndex = ColumnImage_Nothing;
                        }
                        else
                        {
                            Row.ItemList[ColumnIndex_Reference].ImageIndex = ColumnImage_Select;
                        }
                        break;
                    case WelsaTroItem.File_Animation:
                        if (PaintItem.Update)
                        {
                            // An updated animation gets a new PNG preview, encoded from the row's
                            // own item.
                            WelsaTroPNGThread thread = new WelsaTroPNGThread();
                            thread.ResultEvent += AnimationPngThread_ResultEvent;
                            MyPngItems[thread] = PaintItem;
                            thread.Run(PaintItem.Image);
                        }
                        break;
                }
                // Update is cleared only after the switch above, because the animation case reads
                // it first. Any updated row marks its item and the project as needing save.
                if (PaintItem.Update)
                {
                    PaintItem.Update = false;
                    PaintItem.MustSave = true;
                    MyProjectItem.MustSave = true;
                }
            }
            // Layout and project info refresh once after the loop, and then the image queue moves
            // on.
            MyColumn.UpdateAutoSize();
            MyColumn.UpdateList();
            MyPicture.UpdateProjectInfo();
            MyImageThread.RunNext();
        }
        public void Hide()
        {
        }

        public void Close()
        {
            // Pending jobs are cleared before each CloseWait; the image thread is closed before
            // the animation thread.
            MyImageThread.Clear();
            MyImageThread.CloseWait();
            MyAnimationImageThread.Clear();
            MyAnimationImageThread.CloseWait();
        }

        public void SelectItem(WelsaTroItem PaintItem)
        {
            // Finds the row whose Tag is the item. It does nothing for null, for the current paint
            // item, or for an item with no row. Unlike a list click, it never changes what the
            // picture shows.
            if (PaintItem != null && MyPaintItem != PaintItem)
            {
                foreach (TDRowItem Row in MyColumn)
                {
                    if (Row.Tag == PaintItem)
                    {
                        MyColumn.SelectRow(true, Row, TDVerticalAlignment.Middle);
                        UpdatePaintItem();
                        MyPaintItem = PaintItem;
                        SetPaintItem(false);
                        if (MyWorkItem != null)
                        {
                            SetWorkItem(false);
                        }
                        break;
                    }
                }
            }
        }
    }
}
