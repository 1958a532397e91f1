/*
 * Builds and drives a side panel that edits the animation held by the Picture control. It has
 * three groups: settings for frames, tick, step and item range; sounds; and images. The sound and
 * image groups each have a list that switches between project files, stored animation items and
 * the animation's groups. The constructor lays out every control through the Install helpers,
 * which share a moving cursor, and records the widest right edge to derive MinimumSize. Each
 * button and value field stores an Index that one switch per event routes to a handler.
 * MySoundIndex and MyImageIndex pick the list mode, Make methods rebuild a list, Set methods
 * refresh button states, and a background thread builds thumbnails one at a time.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.IO.Compression;
using TDDraw;
using TDDrawUser;

using TDMedia;
using TDMediaPlayer;

using IOSystem;


namespace WelsaTro
{
    public class WelsaTroAnimationPanel : TDPanelControl
    {
        /// <summary>
        /// Cell indices into the symbol strip MySymbolImage. InstallPanel passes most of them as
        /// raw numbers, for example 4 for remove, 3 for insert and 14 for apply.
        /// </summary>
        private const int Symbol_Project = 0;
        private const int Symbol_Item = 1;
        private const int Symbol_Group = 2;
        private const int Symbol_Insert = 3;
        private const int Symbol_Remove = 4;
        private const int Symbol_SoundFindPlay = 5;
        private const int Symbol_SoundFindStop = 6;
        private const int Symbol_Play = 7;
        private const int Symbol_FindLast = 8;
        private const int Symbol_FindNext = 9;
        private const int Symbol_SoundLess = 10;
        private const int Symbol_ImageHide = 11;
        private const int Symbol_ImageWidth = 12;
        private const int Symbol_ImageCount = 13;
        private const int Symbol_ImageApply = 14;
        private const int Symbol_ImageSelect = 15;
        private const int Symbol_SettingStep = 16;
        private const int Symbol_SettingFrames = 17;
        private const int Symbol_SettingTick = 18;
        private const int Symbol_SettingItem = 19;
        private const int Symbol_SettingItemPos = 20;
        private const int Symbol_SettingItemNeg = 21;

        /// <summary>
        /// Cell indices into the column image strip that the sound and image lists share. The click
        /// handlers write the same numbers directly: 0 and 2 for sound rows, 1 and 3 for image
        /// rows.
        /// </summary>
        private const int SymbolColumn_SoundLess = 0;
        private const int SymbolColumn_ImageHide = 1;
        private const int SymbolColumn_Sound = 2;
        private const int SymbolColumn_ImageShow = 3;

        /// <summary>
        /// Group indices passed to InstallGroup as Index; Group_ClickEvent uses them to choose a
        /// help topic.
        /// </summary>
        private const int Group_Setting = 0;
        private const int Group_Sound = 1;
        private const int Group_Images = 2;

        /// <summary>
        /// Slots in MyValueArray. Each value control stores its slot in Index so Value_ValueEvent
        /// can route by it, and Value_Count sizes the array in the constructor.
        /// </summary>
        private const int Value_SettingFrames = 0;
        private const int Value_SettingTick = 1;
        private const int Value_SettingStep = 2;
        private const int Value_SettingItemIndex = 3;
        private const int Value_SettingItemCount = 4;
        private const int Value_SettingItemFrames = 5;
        private const int Value_SoundName = 6;
        private const int Value_ImageName = 7;
        private const int Value_ImageWidth = 8;
        private const int Value_ImageCount = 9;
        private const int Value_Count = 10;

        /// <summary>
        /// Slots in MyButtonArray, routed by Button_ClickEvent. InstallPanel passes the raw numbers
        /// 0 to 14 in this same order, so the two must stay in step.
        /// </summary>
        private const int Button_SettingItemNeg = 0;
        private const int Button_SettingItemPos = 1;

        private const int Button_SoundProject = 2;
        private const int Button_SoundItem = 3;
        private const int Button_SoundGroup = 4;
        private const int Button_SoundPlay = 5;
        private const int Button_SoundRemove = 6;
        private const int Button_SoundInsert = 7;

        private const int Button_ImageProject = 8;
        private const int Button_ImageItem = 9;
        private const int Button_ImageGroup = 10;
        private const int Button_ImageApply = 11;
        private const int Button_ImageRemove = 12;
        private const int Button_ImageInsert = 13;
        private const int Button_ImageSelect = 14;
        private const int Button_Count = 15;

        /// <summary>
        /// Slots in MyImageArray for the icons placed in front of value fields. They are enabled
        /// and disabled together with their fields.
        /// </summary>
        private const int Image_SettingFrames = 0;
        private const int Image_SettingTick = 1;
        private const int Image_SettingStep = 2;
        private const int Image_SettingItem = 3;
        private const int Image_ImageWidth = 4;
        private const int Image_ImageCount = 5;
        private const int Image_Count = 6;

        /// <summary>
        /// Slot of the single label, which shows the animation duration.
        /// </summary>
        private const int Label_SettingTime = 0;
        private const int Label_Count = 1;

        /// <summary>
        /// Sound list modes: nothing shown, sound files of the project, sounds stored in the
        /// animation, and the animation's sound groups.
        /// </summary>
        private const int SoundIndex_Nothing = 0;
        private const int SoundIndex_Project = 1;
        private const int SoundIndex_Item = 2;
        private const int SoundIndex_Group = 3;
        
        /// <summary>
        /// Image list modes, with the same meanings as the sound modes but for image files, stored
        /// images and image groups.
        /// </summary>
        private const int ImageIndex_Nothing = 0;
        private const int ImageIndex_Project = 1;
        private const int ImageIndex_Item = 2;
        private const int ImageIndex_Group = 3;

        /// <summary>
        /// Group under construction. InstallGroup replaces it, and InstallGroupEnd or
        /// InstallGroupBottom sizes it and adds it to the panel.
        /// </summary>
        private TDGroupControl MyGroup;
        /// <summary>
        /// Horizontal line being filled by the Install...Line helpers until InstallLineEnd places
        /// it at the cursor.
        /// </summary>
        private TDPanelLineControl MyPanelLine;
        /// <summary>
        /// Control tables indexed by the Value_, Button_, Image_ and Label_ constants. Each slot is
        /// filled once during InstallPanel.
        /// </summary>
        private TDValueControl[] MyValueArray;
        private TDButtonControl[] MyButtonArray;
        private TDImageControl[] MyImageArray;
        private TDLabelControl[] MyLabelArray;

        /// <summary>
        /// Sound and image lists; their rows carry the listed object in Tag, and the object's type
        /// depends on the current mode.
        /// </summary>
        private TDColumnControl MyColumnSound;
        private TDColumnControl MyColumnImage;

        /// <summary>
        /// Background worker that makes thumbnails. Its ResultEvent handles one result and then
        /// asks for the next.
        /// </summary>
        private WelsaTroImageThread MyImageThread;

        /// <summary>
        /// Thumbnail size, set to 40 by 40 zoomed units in InstallColumnImage. Thread results of
        /// any other size are centred on a canvas of this size.
        /// </summary>
        private Size MyImageSize;
        /// <summary>
        /// Must be assigned through Picture before InstallItem, Show or any event handler runs,
        /// because all of them read animation state from it.
        /// </summary>
        private WelsaTroControl MyPicture;
        /// <summary>
        /// May stay null. Show then starts both lists in item mode, and the Make...Project methods
        /// list no rows.
        /// </summary>
        private WelsaTroProject MyProject;

        /// <summary>
        /// Layout cursor: MyGroupY is the top of the current group, MyLineX and MyLineY give the
        /// next control position, and MyMaxWidth is the widest right edge reached so far.
        /// </summary>
        private int MyGroupY;
        private int MyLineX;
        private int MyLineY;
        private int MyMaxWidth;
        /// <summary>
        /// Outer panel padding and inner padding around controls inside a group; both are zoomed in
        /// the constructor.
        /// </summary>
        private Padding MyPadding;
        private Padding MyControlPadding;
        /// <summary>
        /// Computed once at the end of InstallPanel from the final cursor and MyMaxWidth.
        /// </summary>
        private Size MyMinimumSize;
        /// <summary>
        /// Starts equal to the minimum width; the panel stores it for its host and does not read it
        /// itself.
        /// </summary>
        private int MySpliterSize;

        /// <summary>
        /// Symbol strip used by image buttons and icons; MySymbolSize is the size of one cell.
        /// </summary>
        private TDDrawImage MySymbolImage;
        private Size MySymbolSize;

        /// <summary>
        /// Localized text table; every LanguageIndex and TipLanguageIndex other than -1 indexes
        /// into it.
        /// </summary>
        private string[] MyLanguage;
        /// <summary>
        /// Current list modes, using the ImageIndex_ and SoundIndex_ constants. Callers change them
        /// only between clearing the old mode button and selecting the new one.
        /// </summary>
        private int MyImageIndex;
        private int MySoundIndex;

        /// <summary>
        /// Sets of names in use among the animation's images and sounds; every value is true. They
        /// make inserted names unique and let Value_ChangingEvent reject a rename to a name already
        /// taken. InstallItem refills them from the animation.
        /// </summary>
        private Dictionary<string, bool> MyImageDictionary;
        private Dictionary<string, bool> MySoundDictionary;

        /// <summary>
        /// Minimum size that fits the whole layout; valid only after the constructor has run.
        /// </summary>
        public Size MinimumSize
        {
            get { return MyMinimumSize; }
        }

        /// <summary>
        /// Width value kept for the host; it is initialized from MinimumSize.Width.
        /// </summary>
        public int SpliterSize
        {
            get { return MySpliterSize; }
            set { MySpliterSize = value; }
        }

        /// <summary>
        /// Canvas control whose animation state this panel reads and edits.
        /// </summary>
        public WelsaTroControl Picture
        {
            get { return MyPicture; }
            set { MyPicture = value; }
        }

        /// <summary>
        /// The order matters. The language table, symbol strip, paddings, arrays and dictionaries
        /// must exist before InstallPanel, because every Install helper reads them or stores into
        /// the arrays by index.
        /// </summary>
        public WelsaTroAnimationPanel()
        {
            // Loaded before InstallPanel, which resolves every language index through it.
            MyLanguage = WelsaTroLanguage.PicturePaintAnimationPanelText;

            // The constant Symbol_SettingItemPos (20) is reused as the cell width and height
            // passed to the zoom helper. MySymbolSize below gets the same zoomed 20 by 20 cell.
            MySymbolImage = TDGlobalSetting.ZoomImage(Properties.Resources.ImageAnimationPanelSmall,
                Properties.Resources.ImageAnimationPanelMiddle, Properties.Resources.ImageAnimationPanelLarge,
                Symbol_SettingItemPos, Symbol_SettingItemPos);
            // Size of one symbol cell, passed to every image button and icon together with
            // MySymbolImage.
            MySymbolSize = TDGlobalSetting.ZoomSize(Symbol_SettingItemPos, Symbol_SettingItemPos);

            // A uniform outer padding of 5 units, and inner padding of 10 horizontally and 5
            // vertically, all zoomed.
            MyPadding = TDGlobalSetting.ZoomPadding(5);
            MyControlPadding = TDGlobalSetting.ZoomPadding(10, 5, 10, 5);

            // The layout starts at the top padding; every Install helper moves MyLineY down from
            // here.
            MyLineY = MyPadding.Top;

            // Sized by the Count constants, so adding a slot means raising its Count as well.
            MyValueArray = new TDValueControl[Value_Count];
            MyButtonArray = new TDButtonControl[Button_Count];
            MyImageArray = new TDImageControl[Image_Count];
            MyLabelArray = new TDLabelControl[Label_Count];

            // Start empty; InstallItem fills them from the current animation.
            MyImageDictionary = new Dictionary<string, bool>();
            MySoundDictionary = new Dictionary<string, bool>();

            // The layout must be built before the thread exists, and the thread's results update
            // rows in MyColumnImage.
            InstallPanel();
            InstallThread();
        }

        /// <summary>
        /// Starts a group at the current MyLineY. A LanguageIndex or TipLanguageIndex of -1 uses
        /// the literal Text or TipText instead. With UseBottom, contents start below the group
        /// header at the left margin. Otherwise they start to the right of the group's own width,
        /// just inside its top border.
        /// </summary>
        private void InstallGroup(bool UseBottom, int Index,
            string Text, string TipText, int LanguageIndex, int TipLanguageIndex)
        {
            // The group's ClickEvent opens help; its Index selects the topic in Group_ClickEvent.
            MyGroup = new TDGroupControl(true, MyControlPadding.Left,
                LanguageIndex == -1 ? Text : MyLanguage[LanguageIndex],
                TipLanguageIndex == -1 ? TipText : MyLanguage[TipLanguageIndex],
                TDDrawColorStyle.TopBottomLineFill, TDDrawColor.GreenLight);
            MyGroup.ClickEvent += Group_ClickEvent;
            MyGroup.Index = Index;
            MyGroup.TextColor = 0xFF004000;
            // Saved so that InstallGroupEnd can size the group from this top edge down to the
            // final cursor.
            MyGroupY = MyLineY;
            // Either layout sets MyLineX back to a fixed start and moves MyLineY by part of the
            // group header.
            if (UseBottom == true)
            {
                MyLineX = MyPadding.Left + MyControlPadding.Left;
                MyLineY += MyGroup.Height - MyGroup.BorderPadding.Bottom;
            }
            else
            {
                MyLineX = MyPadding.Left + MyGroup.Width
                    + MyControlPadding.Left;
                MyLineY += MyGroup.BorderPadding.Top;
            }
            // A group header can set the widest edge before any content exists.
            if (MyMaxWidth < MyLineX) { MyMaxWidth = MyLineX; }
        }

        /// <summary>
        /// Closes the current group. It adds bottom padding, makes the group tall enough to cover
        /// everything laid out since InstallGroup, and places it anchored to the right padding. It
        /// then leaves DistanceY of space before the next group. For example, with MyGroupY 5 and
        /// MyLineY 110, the cursor becomes 115 and the height 110.
        /// </summary>
        private void InstallGroupEnd(int DistanceY)
        {
            MyLineY += MyControlPadding.Bottom;
            // The height is only known now, so the group is added after its contents.
            MyGroup.Height = MyLineY - MyGroupY;
            AddControl(true, MyPadding.Right, MyGroup, new Point(
                MyPadding.Left, MyGroupY), MyGroup.Height);
            // The gap is added after the group is placed, so it is not part of the group's height.
            MyLineY += DistanceY;
        }

        /// <summary>
        /// Closes the last group with right, bottom and stretch anchoring on both axes, so the
        /// group grows with the panel. It adds no trailing gap, and MyLineY then gives the content
        /// height used for MinimumSize.
        /// </summary>
        private void InstallGroupBottom()
        {
            MyLineY += MyControlPadding.Bottom;
            MyGroup.Height = MyLineY - MyGroupY;
            // Besides the right margin, the bottom padding is passed so the stretched group keeps
            // that distance from the panel's bottom edge.
            AddControl(true, TDHorizontalAlignment.Right,
                TDVerticalAlignment.Bottom, TDHorizontalAlignment.Stretch,
                TDVerticalAlignment.Stretch, MyPadding.Left, MyGroupY,
                MyPadding.Right, MyPadding.Bottom, MyGroup, MyGroup.Size);
        }

        /// <summary>
        /// Begins a new horizontal line; the Install...Line helpers add to it until InstallLineEnd
        /// places it.
        /// </summary>
        private void InstallLine()
        {
            MyPanelLine = new TDPanelLineControl();
        }

        /// <summary>
        /// Places the filled line at the cursor, stretched to the right padding. UseBegin adds top
        /// padding first. UseEnd returns the cursor to the left margin, one line height lower.
        /// </summary>
        private void InstallLineEnd(bool UseBegin, bool UseEnd)
        {
            // Top padding is added before placing, so it separates this line from the control
            // above.
            if (UseBegin == true)
            {
                MyLineY += MyControlPadding.Top;
            }

            // Only the line's height is passed; its width follows the right anchor at the outer
            // plus inner right padding.
            AddControl(true, MyPadding.Right + MyControlPadding.Right,
                MyPanelLine, new Point(MyLineX, MyLineY), MyPanelLine.Height);

            MyLineX += MyPanelLine.Width;
            if (MyMaxWidth < MyLineX) { MyMaxWidth = MyLineX; }

            // Without UseEnd, the next control continues on the same row to the right of the line.
            if (UseEnd == true)
            {
                MyLineX = MyPadding.Left + MyControlPadding.Left;
                MyLineY += MyPanelLine.Height;
            }
        }

        /// <summary>
        /// Every single-control Install helper follows this cursor protocol. UseBegin adds top
        /// padding before placing the control, and DistanceX is a gap to its left. UseSize anchors
        /// the control so it stretches to the right padding instead of keeping its own width.
        /// UseEnd wraps the cursor to the left margin and moves down by the control's height. The
        /// label is stored in MyLabelArray at Index.
        /// </summary>
        private void InstallLabel(bool UseBegin, bool UseEnd, bool UseSize,
            int DistanceX, int Index,
            string Text, string TipText, int LanguageIndex, int TipLanguageIndex)
        {
            TDLabelControl Control = new TDLabelControl(true,
                TDControlStyle.BorderFillText,
                LanguageIndex == -1 ? Text : MyLanguage[LanguageIndex],
                TipLanguageIndex == -1 ? TipText : MyLanguage[TipLanguageIndex]);
            MyLabelArray[Index] = Control;

            // The top padding is applied before the control is placed, so it separates this
            // control from the one above.
            if (UseBegin == true)
            {
                MyLineY += MyControlPadding.Top;
            }

            // The gap is added before placing, so it sits to the left of the control.
            MyLineX += DistanceX;
            // With UseSize only the height is fixed and the width follows the right anchor;
            // otherwise the control keeps its own Size.
            if (UseSize == true)
            {
                AddControl(true, MyPadding.Right + MyControlPadding.Right,
                    Control, new Point(MyLineX, MyLineY), Control.Height);
            }
            else
            {
                AddControl(true, Control,
                    new Point(MyLineX, MyLineY), Control.Size);
            }

            // The control's own width still advances the cursor, even when stretched, so
            // MyMaxWidth reflects its natural width.
            MyLineX += Control.Width;
            if (MyMaxWidth < MyLineX) { MyMaxWidth = MyLineX; }

            // Wraps to the next row; without this the next helper continues on the same row.
            if (UseEnd == true)
            {
                MyLineX = MyPadding.Left + MyControlPadding.Left;
                MyLineY += Control.Height;
            }
        }

        /// <summary>
        /// Text field that holds at most TextLength characters. Edits first pass
        /// Value_ChangingEvent, which can reject them, then reach Value_ValueEvent. UseEmpty is
        /// passed to UseStringEmpty, and pressing Enter is switched off.
        /// </summary>
        private void InstallValueText(bool UseBegin, bool UseEnd, bool UseSize,
            bool UseEmpty, int DistanceX, int Index, string Text, int TextLength)
        {
            TDValueControl Control = new TDValueControl();
            Control.ValueEvent += Value_ValueEvent;
            Control.ChangingEvent += Value_ChangingEvent;
            Control.Index = Index;
            // The String type code makes the field text-valued; the fourth argument is the initial
            // text.
            Control.SetValue(true, false, false, TypeCode.String,
                Text, null, TextLength, null, null);
            // All five side buttons are hidden for text fields.
            Control.SetButtonVisible(false, false, false, false, false);
            Control.UseStringEmpty = UseEmpty;
            Control.UsePressEnter = false;
            MyValueArray[Index] = Control;

            if (UseBegin == true)
            {
                MyLineY += MyControlPadding.Top;
            }

            MyLineX += DistanceX;
            if (UseSize == true)
            {
                AddControl(true, MyPadding.Right + MyControlPadding.Right,
                    Control, new Point(MyLineX, MyLineY), Control.Height);
            }
            else
            {
                AddControl(true, Control,
                    new Point(MyLineX, MyLineY), Control.Size);
            }

            MyLineX += Control.Width;
            if (MyMaxWidth < MyLineX) { MyMaxWidth = MyLineX; }

            if (UseEnd == true)
            {
                MyLineX = MyPadding.Left + MyControlPadding.Left;
                MyLineY += Control.Height;
            }
        }

        /// <summary>
        /// Integer field limited to Min..Max. UseStep shows the first side button and sets the step
        /// to 1; otherwise the step is 0. Stepping reports through Value_StepEvent, which forwards
        /// only the final value.
        /// </summary>
        private void InstallValueInt32(bool UseBegin, bool UseEnd, bool UseSize,
            bool UseStep, int DistanceX, int Index, int Value, int Min, int Max)
        {
            TDValueControl Control = new TDValueControl();
            Control.ValueEvent += Value_ValueEvent;
            Control.StepEvent += Value_StepEvent;
            Control.Index = Index;
            // The arguments after the type code are the initial value, Min, Max and the step.
            Control.SetValue(true, false, false, TypeCode.Int32,
                Value, Min, Max, null, UseStep == true ? 1 : 0);
            // Only the first side button follows UseStep; the other four stay hidden.
            Control.SetButtonVisible(UseStep, false, false, false, false);
            Control.UsePressEnter = false;
            MyValueArray[Index] = Control;

            if (UseBegin == true)
            {
                MyLineY += MyControlPadding.Top;
            }

            MyLineX += DistanceX;
            if (UseSize == true)
            {
                AddControl(true, MyPadding.Right + MyControlPadding.Right,
                    Control, new Point(MyLineX, MyLineY), Control.Height);
            }
            else
            {
                AddControl(true, Control,
                    new Point(MyLineX, MyLineY), Control.Size);
            }

            MyLineX += Control.Width;
            if (MyMaxWidth < MyLineX) { MyMaxWidth = MyLineX; }

            if (UseEnd == true)
            {
                MyLineX = MyPadding.Left + MyControlPadding.Left;
                MyLineY += Control.Height;
            }
        }

        /// <summary>
        /// Button that shows one cell of the symbol strip. SymbolIndex picks the cell, and Index
        /// routes clicks in Button_ClickEvent.
        /// </summary>
        private void InstallButtonImage(bool UseBegin, bool UseEnd, int DistanceX,
            int Index, int SymbolIndex, string TipText, int TipLanguageIndex)
        {
            TDButtonControl Control = new TDButtonControl(true, MySymbolImage,
                MySymbolSize, SymbolIndex);
            Control.TipText = TipLanguageIndex == -1 ? TipText : MyLanguage[TipLanguageIndex];
            Control.ClickEvent += Button_ClickEvent;
            Control.Index = Index;
            MyButtonArray[Index] = Control;

            if (UseBegin == true)
            {
                MyLineY += MyControlPadding.Top;
            }

            MyLineX += DistanceX;
            AddControl(true, Control,
                new Point(MyLineX, MyLineY), Control.Size);

            MyLineX += Control.Width;
            if (MyMaxWidth < MyLineX) { MyMaxWidth = MyLineX; }

            if (UseEnd == true)
            {
                MyLineX = MyPadding.Left + MyControlPadding.Left;
                MyLineY += Control.Height;
            }
        }

        /// <summary>
        /// Button that shows a colour swatch with alpha, on fixed frame colours. It follows the
        /// same cursor protocol as InstallButtonImage.
        /// </summary>
        private void InstallButtonAlphaColor(bool UseBegin, bool UseEnd, int DistanceX,
            int Index, uint Color, string TipText, int TipLanguageIndex)
        {
            TDButtonControl Control = new TDButtonControl(true, Color,
                0xFFE1D9D8, TDDrawColor.GrayLight);
            // ShowAlpha is set before the colour is applied, so the swatch draws the colour's
            // alpha part.
            Control.ShowAlpha = true;
            Control.ButtonColor = Color;
            Control.TipText = TipLanguageIndex == -1 ? TipText : MyLanguage[TipLanguageIndex];
            Control.ClickEvent += Button_ClickEvent;
            Control.Index = Index;
            MyButtonArray[Index] = Control;

            if (UseBegin == true)
            {
                MyLineY += MyControlPadding.Top;
            }

            MyLineX += DistanceX;
            AddControl(true, Control,
                new Point(MyLineX, MyLineY), Control.Size);

            MyLineX += Control.Width;
            if (MyMaxWidth < MyLineX) { MyMaxWidth = MyLineX; }

            if (UseEnd == true)
            {
                MyLineX = MyPadding.Left + MyControlPadding.Left;
                MyLineY += Control.Height;
            }
        }

        /// <summary>
        /// Text button; the text comes from the language table unless LanguageIndex is -1.
        /// </summary>
        private void InstallButtonText(bool UseBegin, bool UseEnd, int DistanceX,
            int Index, 
            string Text, string TipText, int LanguageIndex, int TipLanguageIndex)
        {
            TDButtonControl Control = new TDButtonControl(true,
                LanguageIndex == -1 ? Text : MyLanguage[LanguageIndex], 15);
            Control.Index = Index;
            Control.TipText = TipLanguageIndex == -1 ? TipText : MyLanguage[TipLanguageIndex];
            Control.ClickEvent += Button_ClickEvent;
            Control.Index = Index;
            MyButtonArray[Index] = Control;

            if (UseBegin == true)
            {
                MyLineY += MyControlPadding.Top;
            }

            MyLineX += DistanceX;
            AddControl(true, Control,
                new Point(MyLineX, MyLineY), Control.Size);

            MyLineX += Control.Width;
            if (MyMaxWidth < MyLineX) { MyMaxWidth = MyLineX; }

            if (UseEnd == true)
            {
                MyLineX = MyPadding.Left + MyControlPadding.Left;
                MyLineY += Control.Height;
            }
        }

        /// <summary>
        /// Places a control that already exists with an explicit Size. With UseSize, only
        /// Size.Height is used and the width follows the right anchor, so a width of 0 is allowed.
        /// The cursor still advances by Size.Width.
        /// </summary>
        private void InstallControl(bool UseBegin, bool UseEnd,
            bool UseSize, int DistanceX,
            TDDrawControl Control, Size Size)
        {
            if (UseBegin == true)
            {
                MyLineY += MyControlPadding.Top;
            }

            MyLineX += DistanceX;
            // The anchor offsets match InstallLineEnd, so stretched controls and lines end at the
            // same right edge.
            if (UseSize == true)
            {
                AddControl(true, MyPadding.Right + MyControlPadding.Right,
                    Control, new Point(MyLineX, MyLineY), Size.Height);
            }
            else
            {
                AddControl(true, Control,
                    new Point(MyLineX, MyLineY), Size);
            }

            MyLineX += Size.Width;
            if (MyMaxWidth < MyLineX) { MyMaxWidth = MyLineX; }

            if (UseEnd == true)
            {
                MyLineX = MyPadding.Left + MyControlPadding.Left;
                MyLineY += Size.Height;
            }
        }

        /// <summary>
        /// Like InstallControl, but the control is also anchored to the bottom padding, so its
        /// height grows with the panel. With UseSize it stretches on both axes. Without UseSize it
        /// keeps its width at the left, and only its height stretches.
        /// </summary>
        private void InstallControlBottom(bool UseBegin, bool UseEnd,
            bool UseSize, int DistanceX,
            TDDrawControl Control, Size Size)
        {
            if (UseBegin == true)
            {
                MyLineY += MyControlPadding.Top;
            }

            MyLineX += DistanceX;
            // The right and bottom distances combine the outer and inner paddings, matching the
            // group closed by InstallGroupBottom.
            if (UseSize == true)
            {
                AddControl(true, TDHorizontalAlignment.Right,
                    TDVerticalAlignment.Bottom, TDHorizontalAlignment.Stretch,
                    TDVerticalAlignment.Stretch, MyLineX, MyLineY,
                    MyPadding.Right + MyControlPadding.Right,
                    MyPadding.Bottom + MyControlPadding.Bottom, Control, Size);
            }
            else
            {
                // A right distance of 0 goes with left alignment, so only the bottom distance
                // constrains this control.
                AddControl(true, TDHorizontalAlignment.Right,
                    TDVerticalAlignment.Bottom, TDHorizontalAlignment.Left,
                    TDVerticalAlignment.Stretch, MyLineX, MyLineY,
                    0, MyPadding.Bottom + MyControlPadding.Bottom,
                    Control, Size);
            }

            MyLineX += Size.Width;
            if (MyMaxWidth < MyLineX) { MyMaxWidth = MyLineX; }

            if (UseEnd == true)
            {
                MyLineX = MyPadding.Left + MyControlPadding.Left;
                MyLineY += Size.Height;
            }
        }

        /// <summary>
        /// Adds a symbol button to MyPanelLine instead of the panel. The line places its children
        /// one after another, with DistanceX as the gap before each.
        /// </summary>
        private void InstallButtonImageLine(int DistanceX,
            int Index, int SymbolIndex, string TipText, int TipLanguageIndex)
        {
            TDButtonControl Control = new TDButtonControl(true, MySymbolImage,
                MySymbolSize, SymbolIndex);
            Control.TipText = TipLanguageIndex == -1 ? TipText : MyLanguage[TipLanguageIndex];
            Control.ClickEvent += Button_ClickEvent;
            Control.Index = Index;
            MyButtonArray[Index] = Control;

            // The false flag means this button is never stretched, unlike value fields that pass
            // UseSize.
            MyPanelLine.AddControl(false, DistanceX,
                Control, Control.Width);
        }

        /// <summary>
        /// Integer field inside a line; it uses the same event wiring and Min/Max/step rules as
        /// InstallValueInt32.
        /// </summary>
        private void InstallValueInt32Line(bool UseSize, bool UseStep, int DistanceX,
            int Index, int Value, int Min, int Max)
        {
            TDValueControl Control = new TDValueControl();
            Control.ValueEvent += Value_ValueEvent;
            Control.StepEvent += Value_StepEvent;
            Control.Index = Index;
            Control.SetValue(true, false, false, TypeCode.Int32,
                Value, Min, Max, null, UseStep == true ? 1 : 0);
            Control.SetButtonVisible(UseStep, false, false, false, false);
            Control.UsePressEnter = false;
            MyValueArray[Index] = Control;

            MyPanelLine.AddControl(UseSize, DistanceX,
                Control, Control.Width);
        }

        /// <summary>
        /// Text field inside a line, vetted by Value_ChangingEvent like InstallValueText.
        /// </summary>
        private void InstallValueTextLine(bool UseSize, bool UseEmpty,
            int DistanceX, int Index, string Text, int TextLength)
        {
            TDValueControl Control = new TDValueControl();
            Control.ValueEvent += Value_ValueEvent;
            Control.ChangingEvent += Value_ChangingEvent;
            Control.Index = Index;
            Control.SetValue(true, false, false, TypeCode.String,
                Text, null, TextLength, null, null);
            Control.SetButtonVisible(false, false, false, false, false);
            Control.UseStringEmpty = UseEmpty;
            Control.UsePressEnter = false;
            MyValueArray[Index] = Control;
            MyValueArray[Index] = Control;

            MyPanelLine.AddControl(UseSize, DistanceX,
                Control, Control.Width);
        }

        /// <summary>
        /// Decimal field inside a line; the caller gives the step value directly, and UseStep only
        /// controls whether the step button shows.
        /// </summary>
        private void InstallValueDecimalLine(bool UseSize, bool UseStep, int DistanceX,
            int Index, decimal Value, decimal Min, decimal Max, decimal Step)
        {
            TDValueControl Control = new TDValueControl();
            Control.ValueEvent += Value_ValueEvent;
            Control.StepEvent += Value_StepEvent;
            Control.Index = Index;
            // Unlike the integer variants, the step passed here is Step itself rather than 1 or 0.
            Control.SetValue(true, false, false, TypeCode.Decimal,
                Value, Min, Max, null, Step);
            Control.SetButtonVisible(UseStep, false, false, false, false);
            Control.UsePressEnter = false;
            MyValueArray[Index] = Control;

            MyPanelLine.AddControl(UseSize, DistanceX,
                Control, Control.Width);
        }

        /// <summary>
        /// Icon showing one symbol cell in front of a value field. It is stored in MyImageArray so
        /// it can be greyed out together with the field.
        /// </summary>
        private void InstallImageLine(int DistanceX,
            int Index, int SymbolIndex, string TipText, int TipLanguageIndex)
        {
            // Drawn centred, with a zoomed width of 28 units and a minimum zoomed value of 1 for
            // the second argument.
            TDImageControl Control = new TDImageControl(true, TDDrawMode.OperatorCenter,
                TDGlobalSetting.ZoomInt32Min(1), TDGlobalSetting.ZoomInt32(28),
                TipLanguageIndex == -1 ? TipText : MyLanguage[TipLanguageIndex]);
            Control.ImageStrip = MySymbolImage;
            Control.ImageSize = MySymbolSize;
            Control.ImageIndex = SymbolIndex;
            MyImageArray[Index] = Control;

            MyPanelLine.AddControl(false, DistanceX,
                Control, Control.Width);
        }

        /// <summary>
        /// Label inside a line; UseSize is passed through to the line.
        /// </summary>
        private void InstallLabelLine(bool UseSize, int DistanceX, int Index,
            string Text, string TipText, int LanguageIndex, int TipLanguageIndex)
        {
            TDLabelControl Control = new TDLabelControl(true,
                TDControlStyle.BorderFillText,
                LanguageIndex == -1 ? Text : MyLanguage[LanguageIndex],
                TipLanguageIndex == -1 ? TipText : MyLanguage[TipLanguageIndex]);
            MyLabelArray[Index] = Control;

            MyPanelLine.AddControl(UseSize, DistanceX,
                Control, Control.Width);
        }

        /// <summary>
        /// Builds the sound list and wires its events. Each row's toggle cell draws from a column
        /// strip cut into 20-unit cells, like the symbol strip.
        /// </summary>
        private void InstallColumnSound()
        {
            int tSize;

            MyColumnSound = new TDColumnControl();
            MyColumnSound.UseNoUnselected = true;

            MyColumnSound.SelectEvent += ColumnSound_SelectEvent;
            MyColumnSound.SortEvent += ColumnSound_SortEvent;
            MyColumnSound.ClickEvent += ColumnSound_ClickEvent;

            // tSize is the zoomed cell size used both to cut the strip and to size its drawing
            // rectangle.
            tSize = TDGlobalSetting.ZoomInt32(Symbol_SettingItemPos);
            MyColumnSound.ImageStrip = TDGlobalSetting.ZoomImage(
                Properties.Resources.ImageAnimationColumnSmall,
                Properties.Resources.ImageAnimationColumnMiddle,
                Properties.Resources.ImageAnimationColumnLarge, 
                Symbol_SettingItemPos, Symbol_SettingItemPos);
            MyColumnSound.ImageStripMode = TDDrawMode.OperatorCenter;
            // The symbol sits 4 zoomed units from the left and is centred vertically in a row.
            // With RowHeight 24 and tSize 20, the top is at 2.
            MyColumnSound.ImageStripRect =
                new Rectangle(TDGlobalSetting.ZoomInt32(4),
                (MyColumnSound.RowHeight - tSize) / 2, tSize, tSize);
        }

        /// <summary>
        /// Builds the image list. Rows show a 40 by 40 zoomed thumbnail at offset 5, and the text
        /// padding centres one font line against it. With tSize 40, font height 14 and offset 5,
        /// the top padding is 13 + 5 = 18 and the bottom 19. The strip is shared with the sound
        /// list, so InstallColumnSound must run first.
        /// </summary>
        private void InstallColumnImage()
        {
            int tSize;
            int tOffset;

            MyColumnImage = new TDColumnControl();
            MyColumnImage.UseNoUnselected = true;

            MyColumnImage.SelectEvent += ColumnImage_SelectEvent;
            MyColumnImage.SortEvent += ColumnImage_SortEvent;
            MyColumnImage.ClickEvent += ColumnImage_ClickEvent;
            MyColumnImage.MultiSelectEvent += ColumnImage_MultiSelectEvent;

            // Also the target size for thumbnails from the thread and the canvas size in
            // ImageThread_ResultEvent.
            MyImageSize = TDGlobalSetting.ZoomSize(40, 40);

            tSize = TDGlobalSetting.ZoomInt32(40);
            tOffset = TDGlobalSetting.ZoomInt32(5);

            Int32 tDrawHeight = MyColumnImage.Font.Height;
            // Half the space left when one font line is placed against the thumbnail height;
            // integer division rounds down.
            Int32 tDrawOffset = (tSize - tDrawHeight) / 2;
            // Left and right text padding are 10 zoomed units; top and bottom add the thumbnail
            // offset so text lines up with the image.
            MyColumnImage.TextPadding = new Padding(
                TDGlobalSetting.ZoomInt32(10),
                tDrawOffset + tOffset,
                TDGlobalSetting.ZoomInt32(10),
                tDrawOffset + tOffset + 1);
            // The thumbnail is drawn inset by the same offset on both axes.
            MyColumnImage.ImageLocation = new Point(tOffset, tOffset);

            tSize = TDGlobalSetting.ZoomInt32(Symbol_SettingItemPos);
            // The strip is taken from MyColumnSound, which must already exist at this point.
            MyColumnImage.ImageStrip = MyColumnSound.ImageStrip;
            MyColumnImage.ImageStripMode = TDDrawMode.OperatorCenter;
            MyColumnImage.ImageStripRect =
                new Rectangle(TDGlobalSetting.ZoomInt32(4),
                (MyColumnImage.RowHeight - tSize) / 2, tSize, tSize);
        }

        /// <summary>
        /// Creates the thumbnail worker; nothing is queued until Show, AddImage, AddImageItem,
        /// ChangedImage or ButtonImageInsert.
        /// </summary>
        private void InstallThread()
        {
            MyImageThread = new WelsaTroImageThread();
            // Results arrive in ImageThread_ResultEvent, which applies one thumbnail and starts
            // the next.
            MyImageThread.ResultEvent += ImageThread_ResultEvent;
        }

        /// <summary>
        /// Lays out the three groups top to bottom: settings, then sound, then images. The image
        /// group is closed with InstallGroupBottom so it absorbs extra height. Every slot index
        /// passed here must match the Value_, Button_, Image_ and Label_ constants.
        /// </summary>
        private void InstallPanel()
        {
            int tDistance;
            int tSpacing;

            // tDistance separates groups vertically; tSpacing separates clusters of buttons inside
            // a row.
            tDistance = TDGlobalSetting.ZoomInt32(5);
            tSpacing = TDGlobalSetting.ZoomInt32(10);

            // Settings group: its title and tip come from language entries 1 and 0, and its
            // contents sit to the right of the group's own width.
            InstallGroup(false, 0, "", "", 1, 0);
            // Duration label at slot 0; SettingLabelTime later fills it in the same
            // hours:minutes:seconds:milliseconds form as this initial text.
            InstallLabel(false, true, false, 0, 0, "99:59:59:999", "", -1, 4);

            // Frames row (value 0, range 0 to 100000) and tick row (value 1, range 1 to 100000),
            // each with its icon.
            InstallLine();
            InstallImageLine(0, 0, Symbol_SettingFrames, "", 5);
            InstallValueInt32Line(true, false, 0, 0, 100000, 0, 100000);
            InstallImageLine(0, 1, Symbol_SettingTick, "", 6);
            InstallValueInt32Line(true, false, 0, 1, 100000, 1, 100000);
            InstallLineEnd(true, true);

            // Item range row: item index (value 3) and item count (value 4), both 0 to 32000,
            // behind the item icon.
            InstallLine();
            InstallImageLine(0, 3, Symbol_SettingItem, "", 8);
            InstallValueInt32Line(true, false, 0, 3, 100, 0, 32000);
            InstallValueInt32Line(true, false, 0, 4, 100, 0, 32000);
            InstallLineEnd(true, true);

            // Step row: a signed step (value 2, -32000 to 32000) with step buttons, then the
            // negative and positive direction buttons, then the item frames field (value 5).
            InstallLine();
            InstallImageLine(0, 2, Symbol_SettingStep, "", 7);
            InstallValueInt32Line(true, true, 0, 2, 1, -32000, 32000);
            // Buttons 0 and 1 form the exclusive pair handled by ButtonSettingItemNeg and
            // ButtonSettingItemPos.
            InstallButtonImageLine(tSpacing, 0, Symbol_SettingItemNeg, "", 11);
            InstallButtonImageLine(0, 1, Symbol_SettingItemPos, "", 12);
            InstallValueInt32Line(true, false, 0, 5, 10, 0, 32000);
            InstallLineEnd(true, true);
            // Closes the settings group and leaves tDistance before the sound group.
            InstallGroupEnd(tDistance);

            // Sound group: project, item and group mode buttons (symbols 0, 1 and 2), then play
            // after a gap.
            InstallGroup(false, 1, "", "", 2, 0);
            InstallButtonImage(false, false, 0, 2, 0, "", 13);
            InstallButtonImage(false, false, 0, 3, 1, "", 14);
            InstallButtonImage(false, false, 0, 4, 2, "", 15);
            // UseEnd on the play button wraps the cursor, so the remove, name and insert line
            // starts on the next row.
            InstallButtonImage(false, true, tSpacing, 5, 7, "", 16);
            // Remove button 6, the sound name field (value 6, up to 300 characters, empty allowed)
            // and insert button 7.
            InstallLine();
            InstallButtonImageLine(0, 6, 4, "", 17);
            InstallValueTextLine(true, true, 0, 6, "123456789012345", 300);
            InstallButtonImageLine(0, 7, 3, "", 18);
            InstallLineEnd(true, true);
            // The list must exist before it is placed; it is also the source of the image list's
            // strip.
            InstallColumnSound();
            // Five rows plus the header; a width of 0 is allowed because UseSize stretches it to
            // the right edge.
            InstallControl(true, true, true, 0, MyColumnSound,
                new Size(0, MyColumnSound.ColumnHeight +
                    MyColumnSound.RowHeight * 5));
            InstallGroupEnd(tDistance);

            // Image group: mode buttons 8 to 10, then apply button 11 with the apply symbol after
            // a gap.
            InstallGroup(false, 2, "", "", 3, 0);
            InstallButtonImage(false, false, 0, 8, 0, "", 19);
            InstallButtonImage(false, false, 0, 9, 1, "", 20);
            InstallButtonImage(false, false, 0, 10, 2, "", 21);
            // Apply wraps the row; the line below holds remove 12, the image name field (value 7)
            // and insert 13.
            InstallButtonImage(false, true, tSpacing, 11, 14, "", 22);
            InstallLine();
            InstallButtonImageLine(0, 12, 4, "", 23);
            InstallValueTextLine(true, true, 0, 7, "123456789012345", 300);
            InstallButtonImageLine(0, 13, 3, "", 24);
            InstallLineEnd(true, true);
            // Strip settings: item width (value 8) and item count (value 9), both 1 to 32000, then
            // the select button 14 after a gap.
            InstallLine();
            InstallImageLine(0, 4, 12, "", 9);
            InstallValueInt32Line(true, false, 0, 8, 32000, 1, 32000);
            InstallImageLine(0, 5, 13, "", 10);
            InstallValueInt32Line(true, false, 0, 9, 32000, 1, 32000);
            // Select uses symbol 15 and is enabled only in group mode when the list has more than
            // one row.
            InstallButtonImageLine(tSpacing, 14, 15, "", 25);
            InstallLineEnd(true, true);
            // Built here, after the sound list, because it copies the sound list's strip.
            InstallColumnImage();
            // Bottom-anchored and stretched, so the image list takes any extra height of the
            // panel.
            InstallControlBottom(true, true, true, 0, MyColumnImage,
                new Size(0, MyColumnImage.ColumnHeight +
                    MyColumnImage.RowHeight * 5));

            // Last group; it stretches with the panel instead of leaving a trailing gap.
            InstallGroupBottom();

            // The widest right edge plus the right paddings, and the final cursor plus the bottom
            // padding.
            MyMinimumSize = new Size(
                MyMaxWidth + MyPadding.Right + MyControlPadding.Right,
                MyLineY + MyPadding.Bottom);
            // The splitter starts at the minimum width.
            MySpliterSize = MyMinimumSize.Width;
        }

        /// <summary>
        /// Formats TimeSpan ticks (100-nanosecond units) as hh:mm:ss:fff. Days are dropped, so 25
        /// hours show as 01. Example: 37 235 000 000 ticks is 1 h 2 min 3.5 s, which gives
        /// 01:02:03:500.
        /// </summary>
        private string GetDurationString(Int64 Ticks)
        {
            // Hours, minutes, seconds and milliseconds are the TimeSpan components, not totals,
            // which is why days are lost.
            TimeSpan tDuration = new TimeSpan(Ticks);

            return tDuration.Hours.ToString("D2") + ":" +
                tDuration.Minutes.ToString("D2") + ":" +
                tDuration.Seconds.ToString("D2") + ":" +
                tDuration.Milliseconds.ToString("D3");

        }

        /// <summary>
        /// Formats a byte count in binary units. Zero or less gives "0 Byte" and under 1024 gives
        /// plain bytes. Larger values use "#,#.#", which keeps at most one decimal and drops a zero
        /// one: 1536 gives "1.5 KB", and 2048 gives "2 KB".
        /// </summary>
        private string GetByteString(Int64 ByteSize)
        {
            double tValue;

            // Negative sizes are treated like zero.
            if (ByteSize <= 0) { return "0 Byte"; }
            if (ByteSize < 1024) { return ByteSize + " Bytes"; }
            // Each threshold is the next power of 1024; values at or above 1024^3 fall through to
            // GB.
            if (ByteSize < 1024 * 1024)
            {
                tValue = ByteSize / 1024.0;
                return tValue.ToString("#,#.#") + " KB";
            }
            if (ByteSize < 1024 * 1024 * 1024)
            {
                tValue = ByteSize / (1024.0 * 1024.0);
                return tValue.ToString("#,#.#") + " MB";
            }
            tValue = ByteSize / (1024.0 * 1024.0 * 1024.0);
            return tValue.ToString("#,#.#") + " GB";
        }

        /// <summary>
        /// Checks whether a Width by Height image at 4 bytes per pixel fits in memory. For 1920 x
        /// 1080 that is 8 294 400 bytes. If it fits, the method returns true silently. Otherwise it
        /// forces a garbage collection and asks the user, returning true only when they answer Yes.
        /// </summary>
        private bool AvailableMemory(Int64 Width, Int64 Height)
        {
            Int64 tSize;
            DialogResult tResult;

            // The sizes are Int64 and the literal is 4L, so large dimensions do not overflow
            // 32-bit arithmetic.
            tSize = Width * Height * 4L;
            // The request fits only if available physical memory, minus the UnusedPhyscialMemory
            // amount, minus the request stays above zero.
            if (IOMemory.AvailPhyscialMemory - IOMemory.UnusedPhyscialMemory - tSize > 0) { return true; }
            // Runs before the question, so memory is collected whatever the user answers.
            GC.Collect();
            tResult = TDMessageLineWindow.ShowQuestion(
                MyLanguage[44] + "    (" + GetByteString(tSize) + ")", "");
            if (tResult == DialogResult.Yes) { return true; }
            return false;
        }

        /// <summary>
        /// Writes Duration in the same hh:mm:ss:fff form as GetDurationString. UpdatePaint false
        /// lets InstallItem set values without repainting.
        /// </summary>
        private void SettingLabelTime(bool UpdatePaint, long Duration)
        {
            TimeSpan tTimeSpan = new TimeSpan(Duration);

            MyLabelArray[Label_SettingTime].Text =
                tTimeSpan.Hours.ToString("D2") + ":" + tTimeSpan.Minutes.ToString("D2") + ":" +
                tTimeSpan.Seconds.ToString("D2") + ":" + tTimeSpan.Milliseconds.ToString("D3");
            // Repainting is skipped when the caller batches several updates.
            if (UpdatePaint == false) { return; }
            MyLabelArray[Label_SettingTime].UpdatePaint(false);
        }

        /// <summary>
        /// The Setting setters share one pattern: assign the value, then repaint only when
        /// UpdatePaint is true.
        /// </summary>
        private void SettingValueFrames(bool UpdatePaint, int Frames)
        {
            MyValueArray[Value_SettingFrames].Value = Frames;
            if (UpdatePaint == false) { return; }
            MyValueArray[Value_SettingFrames].UpdatePaint(false);
        }

        private void SettingValueTick(bool UpdatePaint, int Tick)
        {
            MyValueArray[Value_SettingTick].Value = Tick;
            if (UpdatePaint == false) { return; }
            MyValueArray[Value_SettingTick].UpdatePaint(false);
        }

        private void SettingValueStep(bool UpdatePaint, int Step)
        {
            MyValueArray[Value_SettingStep].Value = Step;
            if (UpdatePaint == false) { return; }
            MyValueArray[Value_SettingStep].UpdatePaint(false);
        }

        /// <summary>
        /// Enables or disables the step icon and field together. The icon's state stands for both,
        /// so when it already matches, nothing is set or repainted.
        /// </summary>
        private void SettingStepEnabled(bool UpdatePaint, bool Enabled)
        {
            // The early return also skips the repaint, so calling with an unchanged state costs
            // nothing.
            if (MyImageArray[Image_SettingStep].Enabled == Enabled) { return; }
            MyImageArray[Image_SettingStep].Enabled = Enabled;
            MyValueArray[Value_SettingStep].Enabled = Enabled;
            if (UpdatePaint == false) { return; }
            MyImageArray[Image_SettingStep].UpdatePaint(false);
            MyValueArray[Value_SettingStep].UpdatePaint(false);
        }

        /// <summary>
        /// Enables or disables the item range controls. Unlike SettingStepEnabled, it always
        /// reloads index, count and frames from MyPicture and mirrors UseAnimationItemPos into the
        /// two exclusive direction buttons, even when disabling.
        /// </summary>
        private void SettingItemEnabled(bool UpdatePaint, bool Enabled)
        {
            MyImageArray[Image_SettingItem].Enabled = Enabled;
            MyValueArray[Value_SettingItemIndex].Enabled = Enabled;
            MyValueArray[Value_SettingItemCount].Enabled = Enabled;
            MyValueArray[Value_SettingItemFrames].Enabled = Enabled;
            // Values are refreshed whether or not the controls are enabled, so they show the
            // picture's current range.
            MyValueArray[Value_SettingItemIndex].Value = MyPicture.AnimationItemIndex;
            MyValueArray[Value_SettingItemCount].Value = MyPicture.AnimationItemCount;
            MyValueArray[Value_SettingItemFrames].Value = MyPicture.AnimationItemFrames;
            MyButtonArray[Button_SettingItemNeg].Enabled = Enabled;
            // Exactly one of the pair is selected: negative when UseAnimationItemPos is false,
            // positive when it is true.
            MyButtonArray[Button_SettingItemNeg].Selected = MyPicture.UseAnimationItemPos == false;
            MyButtonArray[Button_SettingItemPos].Enabled = Enabled;
            MyButtonArray[Button_SettingItemPos].Selected = MyPicture.UseAnimationItemPos == true;
            if (UpdatePaint == false) { return; }
            MyImageArray[Image_SettingItem].UpdatePaint(false);
            MyValueArray[Value_SettingItemIndex].UpdatePaint(false);
            MyValueArray[Value_SettingItemCount].UpdatePaint(false);
            MyValueArray[Value_SettingItemFrames].UpdatePaint(false);
            MyButtonArray[Button_SettingItemNeg].UpdatePaint(false);
            MyButtonArray[Button_SettingItemPos].UpdatePaint(false);
        }

        /// <summary>
        /// Adds a row tagged with the project item, showing its name and duration. SetSound and
        /// ButtonSoundPlay cast the tag back to WelsaTroItem in project mode.
        /// </summary>
        private TDRowItem AddRowSoundProject(WelsaTroItem Item)
        {
            TDRowItem tRow;

            tRow = new TDRowItem(Item);
            tRow.AddRowSelectableText(Item.Name);
            tRow.AddRowSelectableText(GetDurationString(Item.Duration));
            MyColumnSound.AddRowItem(tRow);

            return tRow;
        }

        /// <summary>
        /// Adds a row tagged with the animation sound, showing name, duration and its Reference
        /// value. SetSound enables removal only when Reference is 0.
        /// </summary>
        private TDRowItem AddRowSoundItem(TDAnimationSound Item)
        {
            TDRowItem tRow;

            tRow = new TDRowItem(Item);
            tRow.AddRowSelectableText(Item.Name);
            tRow.AddRowSelectableText(GetDurationString(Item.Duration));
            // The third column matches the extra column that MakeSoundItem adds.
            tRow.AddRowSelectableText(Item.Reference.ToString());
            MyColumnSound.AddRowItem(tRow);

            return tRow;
        }

        /// <summary>
        /// Adds a row tagged with the sound group. Its first cell is a clickable toggle that
        /// ColumnSound_ClickEvent flips between cells 0 and 2.
        /// </summary>
        private TDRowItem AddRowSoundGroup(TDAnimationSoundGroup Item)
        {
            TDRowItem tRow;

            tRow = new TDRowItem(Item);
            // A visible group shows the SoundLess symbol (0) and a hidden one shows the Sound
            // symbol (2), matching the click handler's mapping.
            if (Item.Visible == true)
            {
                tRow.AddImageClickableButton(null, SymbolColumn_SoundLess);
            }
            else
            {
                tRow.AddImageClickableButton(null, SymbolColumn_Sound);
            }
            tRow.AddRowSelectableText(Item.SoundItem.Name);
            tRow.AddRowSelectableText(GetDurationString(Item.SoundItem.Duration));
            MyColumnSound.AddRowItem(tRow);

            return tRow;
        }

        /// <summary>
        /// Rebuilds the sound list in project mode. Only project items whose FileType is sound are
        /// listed, and no rows are added when no project is installed.
        /// </summary>
        private void MakeSoundProject()
        {
            MyColumnSound.ClearList();
            MyColumnSound.AddColumnItem(new TDColumnItem(
                TDColumnStyleFlags.WidthTextCenter, MyLanguage[26]));
            MyColumnSound.AddColumnItem(new TDColumnItem(
                TDColumnStyleFlags.WidthTextCenter, MyLanguage[27], MyLanguage[28]));

            // With no project, only the two column headers remain.
            if (MyProject != null)
            {
                foreach (WelsaTroItem tItem in MyProject.ItemDictionary.Values)
                {
                    if (tItem.FileType == WelsaTroItem.File_Sound)
                    {
                        AddRowSoundProject(tItem);
                    }
                }
            }

            // Size the columns to content, then refresh the layout and the row list before
            // painting.
            MyColumnSound.ColumnAutoSize();
            MyColumnSound.UpdateAutoSize();
            MyColumnSound.UpdateList();
            MyColumnSound.UpdatePaint(false);
        }

        /// <summary>
        /// Rebuilds the sound list from the animation's stored sounds and selects SelectItem's row,
        /// scrolled to the centre. It returns whether that row was found, so a null or absent
        /// SelectItem gives false.
        /// </summary>
        private bool MakeSoundItem(TDAnimationSound SelectItem)
        {
            TDRowItem tSelectRow;

            MyColumnSound.ClearList();
            MyColumnSound.AddColumnItem(new TDColumnItem(
                TDColumnStyleFlags.WidthTextCenter, MyLanguage[26]));
            MyColumnSound.AddColumnItem(new TDColumnItem(
                TDColumnStyleFlags.WidthTextCenter, MyLanguage[27], MyLanguage[28]));
            MyColumnSound.AddColumnItem(new TDColumnItem(
                TDColumnStyleFlags.WidthTextCenter, MyLanguage[29], MyLanguage[30]));
            tSelectRow = null;

            // The rows follow the order of SoundList.
            foreach (TDAnimationSound tItem in MyPicture.PaintItem.AnimationItem.SoundList)
            {
                if (SelectItem == tItem)
                {
                    tSelectRow = AddRowSoundItem(tItem);
                }
                else
                {
                    AddRowSoundItem(tItem);
                }
            }

            MyColumnSound.ColumnAutoSize();
            MyColumnSound.UpdateAutoSize();
            MyColumnSound.UpdateList();
            // Selecting comes after UpdateList so the row exists in the laid-out list when it is
            // scrolled into view.
            MyColumnSound.SelectRow(true, tSelectRow, TDVerticalAlignment.Center);
            MyColumnSound.UpdatePaint(false);

            if (tSelectRow != null) { return true; }
            return false;
        }

        /// <summary>
        /// Rebuilds the sound list from the animation's sound groups. The row to select comes from
        /// the picture's AnimationSelectSound rather than from a parameter. It returns whether that
        /// group's row was found.
        /// </summary>
        private bool MakeSoundGroup()
        {
            TDAnimationSoundGroup tHold;

            TDRowItem tSelectRow;

            // Read before ClearList, so the picture's current choice is restored in the rebuilt
            // list.
            tHold = MyPicture.AnimationSelectSound;

            MyColumnSound.ClearList();
            // The toggle column has a fixed width: 28 zoomed units minus the header text padding
            // minus 1.
            MyColumnSound.AddColumnItem(new TDColumnItem(
                TDGlobalSetting.ZoomInt32(28) - MyColumnSound.ColumnTextPadding.Horizontal - 1,
                MyLanguage[31]));
            MyColumnSound.AddColumnItem(new TDColumnItem(
                TDColumnStyleFlags.WidthTextCenter, MyLanguage[26]));
            MyColumnSound.AddColumnItem(new TDColumnItem(
                TDColumnStyleFlags.WidthTextCenter, MyLanguage[27], MyLanguage[28]));
            tSelectRow = null;

            foreach (TDAnimationSoundGroup tItem in MyPicture.PaintItem.AnimationItem.SoundGroupList)
            {
                if (tHold == tItem)
                {
                    tSelectRow = AddRowSoundGroup(tItem);
                }
                else
                {
                    AddRowSoundGroup(tItem);
                }
            }

            MyColumnSound.ColumnAutoSize();
            MyColumnSound.UpdateAutoSize();
            MyColumnSound.UpdateList();
            MyColumnSound.SelectRow(true, tSelectRow, TDVerticalAlignment.Center);
            MyColumnSound.UpdatePaint(false);

            if (tSelectRow != null) { return true; }
            return false;
        }

        /// <summary>
        /// Reserves and returns a unique sound name: Name itself if free, otherwise the first free
        /// "Name (n)" counting from n = 1. With "Beat" and "Beat (1)" taken, it returns "Beat (2)".
        /// The name is recorded at once, before any sound uses it.
        /// </summary>
        private string MakeSoundName(string Name)
        {
            int tIndex;
            string tName;

            if (MySoundDictionary.ContainsKey(Name) == false)
            {
                MySoundDictionary[Name] = true;
                return Name;
            }

            // The loop has no upper bound; it stops at the first number whose name is not in the
            // set.
            for (tIndex = 1; true; tIndex++)
            {
                tName = Name + " (" + tIndex + ")";
                if (MySoundDictionary.ContainsKey(tName) == false) { break; }
            }
            MySoundDictionary[tName] = true;
            return tName;
        }

        /// <summary>
        /// Sets the selected state of the mode button that matches MySoundIndex; in nothing mode no
        /// button changes. Callers clear the old mode's button, change MySoundIndex, then select
        /// the new one.
        /// </summary>
        private void SoundButtonSelected(bool UpdatePaint, bool Selected)
        {
            switch (MySoundIndex)
            {
                case SoundIndex_Nothing: break;
                case SoundIndex_Project:
                    MyButtonArray[Button_SoundProject].Selected = Selected;
                    if (UpdatePaint == false) { break; }
                    MyButtonArray[Button_SoundProject].UpdatePaint(false);
                    break;
                case SoundIndex_Item:
                    MyButtonArray[Button_SoundItem].Selected = Selected;
                    if (UpdatePaint == false) { break; }
                    MyButtonArray[Button_SoundItem].UpdatePaint(false);
                    break;
                case SoundIndex_Group:
                    MyButtonArray[Button_SoundGroup].Selected = Selected;
                    if (UpdatePaint == false) { break; }
                    MyButtonArray[Button_SoundGroup].UpdatePaint(false);
                    break;
            }
        }

        /// <summary>
        /// Resets play, remove and insert to disabled and clears the name field, then enables
        /// actions for the selected row by mode. Project rows allow play and insert. Item rows also
        /// allow renaming, and removal only when Reference is 0. Group rows allow play and remove
        /// but no renaming.
        /// </summary>
        private void SetSound(bool UpdatePaint)
        {
            // Everything starts disabled, so a mode with no selected row leaves all actions off.
            MyButtonArray[Button_SoundPlay].Enabled = false;
            MyButtonArray[Button_SoundRemove].Enabled = false;
            MyButtonArray[Button_SoundInsert].Enabled = false;
            MyValueArray[Value_SoundName].Enabled = false;
            MyValueArray[Value_SoundName].Value = "";

            // Each case casts the row Tag to the type that the matching Make method stored.
            switch (MySoundIndex)
            {
                case SoundIndex_Nothing:
                    break;
                case SoundIndex_Project:
                    {
                        TDRowItem tRowItem = MyColumnSound.RowSelectItem;
                        if (tRowItem != null)
                        {
                            WelsaTroItem tPaintItem = (WelsaTroItem)tRowItem.Tag;
                            MyButtonArray[Button_SoundPlay].Enabled = true;
                            MyButtonArray[Button_SoundInsert].Enabled = true;
                            MyValueArray[Value_SoundName].Value = tPaintItem.Name;
                        }
                    }
                    break;
                case SoundIndex_Item:
                    {
                        TDRowItem tRowItem = MyColumnSound.RowSelectItem;
                        if (tRowItem != null)
                        {
                            TDAnimationSound tAnimationSound = (TDAnimationSound)tRowItem.Tag;
                            MyButtonArray[Button_SoundPlay].Enabled = true;
                            MyButtonArray[Button_SoundInsert].Enabled = true;
                            MyValueArray[Value_SoundName].Enabled = true;
                            MyValueArray[Value_SoundName].Value = tAnimationSound.Name;
                            // Removal is enabled only when Reference is 0.
                            if (tAnimationSound.Reference == 0)
                            {
                                MyButtonArray[Button_SoundRemove].Enabled = true;
                            }
                        }
                    }
                    break;
                // Group rows show the name of the group's sound but keep the field disabled.
                case SoundIndex_Group:
                    {
                        TDRowItem tRowItem = MyColumnSound.RowSelectItem;
                        if (tRowItem != null)
                        {
                            TDAnimationSoundGroup tAnimationSoundGroup = 
                                (TDAnimationSoundGroup)tRowItem.Tag;
                            MyButtonArray[Button_SoundPlay].Enabled = true;
                            MyButtonArray[Button_SoundRemove].Enabled = true;
                            MyValueArray[Value_SoundName].Value =
                                tAnimationSoundGroup.SoundItem.Name;
                        }
                    }
                    break;
            }

            if (UpdatePaint == false) { return; }
            MyButtonArray[Button_SoundPlay].UpdatePaint(false);
            MyButtonArray[Button_SoundRemove].UpdatePaint(false);
            MyButtonArray[Button_SoundInsert].UpdatePaint(false);
            MyValueArray[Value_SoundName].UpdatePaint(false);
        }

        /// <summary>
        /// Adds a project image row: thumbnail, name and pixel size. UpdateImage later replaces
        /// cell 0 when the item's thumbnail is ready.
        /// </summary>
        private TDRowItem AddRowImageProject(WelsaTroItem Item)
        {
            TDRowItem tRow;

            tRow = new TDRowItem(Item);
            // Cell 0 holds the thumbnail; later updates write ItemList[0].Image.
            tRow.AddRowSelectableImage(Item.ThumbnailImage);
            tRow.AddRowSelectableText(Item.Name);
            // Shown as, for example, "640 x 480".
            tRow.AddRowSelectableText(Item.ImageSize.Width + " x " + Item.ImageSize.Height);
            MyColumnImage.AddRowItem(tRow);

            return tRow;
        }

        /// <summary>
        /// Adds a stored animation image row: thumbnail, name, size, strip layout and Reference
        /// value. ImageThread_ResultEvent replaces cell 0 once its thumbnail is built.
        /// </summary>
        private TDRowItem AddRowImageItem(TDAnimationImage Item)
        {
            TDRowItem tRow;

            tRow = new TDRowItem(Item);
            tRow.AddRowSelectableImage(Item.ThumbnailImage);
            tRow.AddRowSelectableText(Item.Name);
            tRow.AddRowSelectableText(Item.Image.Width + " x " + Item.Image.Height);
            // An ItemCount of 0 leaves the strip cell empty. Otherwise it shows "width / count",
            // for example "32 / 8" for a 256-pixel-wide strip.
            if (Item.ItemCount == 0)
            {
                tRow.AddRowSelectableEmpty();
            }
            else
            {
                tRow.AddRowSelectableText(Item.ItemWidth + " / " + Item.ItemCount);
            }
            tRow.AddRowSelectableText(Item.Reference.ToString());
            MyColumnImage.AddRowItem(tRow);

            return tRow;
        }

        /// <summary>
        /// Adds an image group row. Its second cell is the visibility toggle used by
        /// ColumnImage_ClickEvent through ItemList[1]: ImageHide (1) when visible, ImageShow (3)
        /// when hidden.
        /// </summary>
        private TDRowItem AddRowImageGroup(TDAnimationImageGroup Item)
        {
            TDRowItem tRow;

            tRow = new TDRowItem(Item);
            // The first cell is empty but takes part in multi-selection.
            tRow.AddRowMultiSelectableEmpty();
            // The symbol offers the opposite action: a visible group shows the hide symbol.
            if (Item.Visible == true)
            {
                tRow.AddImageClickableButton(null, SymbolColumn_ImageHide);
            }
            else
            {
                tRow.AddImageClickableButton(null, SymbolColumn_ImageShow);
            }
            tRow.AddRowSelectableImage(Item.ImageItem.ThumbnailImage);
            tRow.AddRowSelectableText(Item.ImageItem.Name);
            if (Item.ImageItem.ItemCount == 0)
            {
                tRow.AddRowSelectableEmpty();
            }
            else
            {
                tRow.AddRowSelectableText(
                    Item.ImageItem.ItemWidth + " / " + Item.ImageItem.ItemCount);
            }
            MyColumnImage.AddRowItem(tRow);
            // Groups flagged Select are marked selected and added straight to RowSelectList, so a
            // multi-selection survives a rebuild.
            if (Item.Select == true)
            {
                tRow.Selected = true;
                MyColumnImage.RowSelectList.Add(tRow);
            }

            return tRow;
        }

        /// <summary>
        /// Rebuilds the image list in project mode from the project's image files; with no project
        /// only the headers remain.
        /// </summary>
        private void MakeImageProject()
        {
            MyColumnImage.ClearList();
            MyColumnImage.AddColumnItem(new TDColumnItem(
                TDGlobalSetting.ZoomInt32(50) - MyColumnImage.ColumnTextPadding.Horizontal - 1,
                MyLanguage[32]));
            MyColumnImage.AddColumnItem(new TDColumnItem(
                TDColumnStyleFlags.WidthTextCenter, MyLanguage[33]));
            MyColumnImage.AddColumnItem(new TDColumnItem(
                TDColumnStyleFlags.WidthTextCenter, MyLanguage[34], MyLanguage[35]));

            if (MyProject != null)
            {
                foreach (WelsaTroItem tItem in MyProject.ItemDictionary.Values)
                {
                    if (tItem.FileType == WelsaTroItem.File_Image)
                    {
                        AddRowImageProject(tItem);
                    }
                }
            }
            MyColumnImage.ColumnAutoSize();
            MyColumnImage.UpdateAutoSize();
            MyColumnImage.UpdateList();
            MyColumnImage.UpdatePaint(false);
        }

        /// <summary>
        /// Rebuilds the image list from the animation's stored images and selects SelectItem's row.
        /// The five columns match the cells added by AddRowImageItem. It returns whether the row
        /// was found.
        /// </summary>
        private bool MakeImageItem(TDAnimationImage SelectItem)
        {
            TDRowItem tSelectRow;

            MyColumnImage.ClearList();
            MyColumnImage.AddColumnItem(new TDColumnItem(
                TDGlobalSetting.ZoomInt32(50) - MyColumnImage.ColumnTextPadding.Horizontal - 1,
                MyLanguage[32]));
            MyColumnImage.AddColumnItem(new TDColumnItem(
                TDColumnStyleFlags.WidthTextCenter, MyLanguage[33]));
            MyColumnImage.AddColumnItem(new TDColumnItem(
                TDColumnStyleFlags.WidthTextCenter, MyLanguage[34], MyLanguage[35]));
            MyColumnImage.AddColumnItem(new TDColumnItem(
                TDColumnStyleFlags.WidthTextCenter, MyLanguage[36], MyLanguage[37]));
            MyColumnImage.AddColumnItem(new TDColumnItem(
                TDColumnStyleFlags.WidthTextCenter, MyLanguage[38], MyLanguage[39]));
            tSelectRow = null;

            foreach (TDAnimationImage tItem in MyPicture.PaintItem.AnimationItem.ImageList)
            {
                if (SelectItem == tItem)
                {
                    tSelectRow = AddRowImageItem(tItem);
                }
                else
                {
                    AddRowImageItem(tItem);
                }
            }

            MyColumnImage.ColumnAutoSize();
            MyColumnImage.UpdateAutoSize();
            MyColumnImage.UpdateList();
            MyColumnImage.SelectRow(true, tSelectRow, TDVerticalAlignment.Center);
            MyColumnImage.UpdatePaint(false);

            if (tSelectRow != null) { return true; }
            return false;
        }

        /// <summary>
        /// Rebuilds the image list from the animation's image groups and selects SelectItem's row
        /// if present. Rows whose group has Select set are also restored as selected by
        /// AddRowImageGroup. It returns whether SelectItem's row was found.
        /// </summary>
        private bool MakeImageGroup(TDAnimationImageGroup SelectItem)
        {
            TDRowItem tSelectRow;

            MyColumnImage.ClearList();
            // Two narrow fixed columns for the multi-select cell and the toggle, then a fixed
            // thumbnail column of 50 zoomed units.
            MyColumnImage.AddColumnItem(new TDColumnItem(
                TDGlobalSetting.ZoomInt32(28) - MyColumnImage.ColumnTextPadding.Horizontal - 1,
                MyLanguage[40]));
            MyColumnImage.AddColumnItem(new TDColumnItem(
                TDGlobalSetting.ZoomInt32(28) - MyColumnImage.ColumnTextPadding.Horizontal - 1,
                MyLanguage[41]));
            MyColumnImage.AddColumnItem(new TDColumnItem(
                TDGlobalSetting.ZoomInt32(50) - MyColumnImage.ColumnTextPadding.Horizontal - 1,
                MyLanguage[32]));
            MyColumnImage.AddColumnItem(new TDColumnItem(
                TDColumnStyleFlags.WidthTextCenter, MyLanguage[33]));
            MyColumnImage.AddColumnItem(new TDColumnItem(
                TDColumnStyleFlags.WidthTextCenter, MyLanguage[36], MyLanguage[37]));
            tSelectRow = null;

            foreach (TDAnimationImageGroup tItem in MyPicture.PaintItem.AnimationItem.ImageGroupList)
            {
                if (SelectItem == tItem)
                {
                    tSelectRow = AddRowImageGroup(tItem);
                }
                else
                {
                    AddRowImageGroup(tItem);
                }
            }

            MyColumnImage.ColumnAutoSize();
            MyColumnImage.UpdateAutoSize();
            MyColumnImage.UpdateList();
            MyColumnImage.SelectRow(true, tSelectRow, TDVerticalAlignment.Center);
            MyColumnImage.UpdatePaint(false);

            if (tSelectRow != null) { return true; }
            return false;
        }

        /// <summary>
        /// Reserves and returns a unique image name by the same rule as MakeSoundName, against the
        /// image name set.
        /// </summary>
        string MakeImageName(string Name)
        {
            int tIndex;
            string tName;

            if (MyImageDictionary.ContainsKey(Name) == false)
            {
                MyImageDictionary[Name] = true;
                return Name;
            }

            for (tIndex = 1; true; tIndex++)
            {
                tName = Name + " (" + tIndex + ")";
                if (MyImageDictionary.ContainsKey(tName) == false) { break; }
            }
            MyImageDictionary[tName] = true;
            return tName;
        }

        /// <summary>
        /// Sets the selected state of the image mode button that matches MyImageIndex; nothing
        /// changes in nothing mode.
        /// </summary>
        private void ImageButtonSelected(bool UpdatePaint, bool Selected)
        {
            switch (MyImageIndex)
            {
                case ImageIndex_Nothing: break;
                case ImageIndex_Project:
                    MyButtonArray[Button_ImageProject].Selected = Selected;
                    if (UpdatePaint == false) { break; }
                    MyButtonArray[Button_ImageProject].UpdatePaint(false);
                    break;
                case ImageIndex_Item:
                    MyButtonArray[Button_ImageItem].Selected = Selected;
                    if (UpdatePaint == false) { break; }
                    MyButtonArray[Button_ImageItem].UpdatePaint(false);
                    break;
                case ImageIndex_Group:
                    MyButtonArray[Button_ImageGroup].Selected = Selected;
                    if (UpdatePaint == false) { break; }
                    MyButtonArray[Button_ImageGroup].UpdatePaint(false);
                    break;
            }
        }

        /// <summary>
        /// Resets every image action and field to disabled, with an empty name and a width and
        /// count of 1, then enables by mode. Project rows allow insert only. Item rows allow apply,
        /// insert and renaming, but width, count and removal only when Reference is 0. Group mode
        /// allows select when there is more than one row, and remove for any selection.
        /// </summary>
        private void SetImage(bool UpdatePaint)
        {
            MyButtonArray[Button_ImageApply].Enabled = false;
            MyButtonArray[Button_ImageRemove].Enabled = false;
            MyButtonArray[Button_ImageInsert].Enabled = false;
            MyButtonArray[Button_ImageSelect].Enabled = false;
            MyValueArray[Value_ImageName].Enabled = false;
            MyValueArray[Value_ImageWidth].Enabled = false;
            MyValueArray[Value_ImageCount].Enabled = false;

            // Width and count reset to 1, the lowest value their fields accept.
            MyValueArray[Value_ImageName].Value = "";
            MyValueArray[Value_ImageWidth].Value = 1;
            MyValueArray[Value_ImageCount].Value = 1;
            MyImageArray[Image_ImageWidth].Enabled = false;
            MyImageArray[Image_ImageCount].Enabled = false;

            switch (MyImageIndex)
            {
                case ImageIndex_Nothing:
                    break;
                case ImageIndex_Project:
                    {
                        TDRowItem tRowItem = MyColumnImage.RowSelectItem;
                        if (tRowItem != null)
                        {
                            WelsaTroItem tPaintItem = (WelsaTroItem)tRowItem.Tag;

                            MyButtonArray[Button_ImageInsert].Enabled = true;
                            MyValueArray[Value_ImageName].Value = tPaintItem.Name;
                        }
                    }
                    break;
                // The width and count icons light up for any stored image, while the fields
                // themselves stay read-only unless Reference is 0.
                case ImageIndex_Item:
                    {
                        TDRowItem tRowItem = MyColumnImage.RowSelectItem;
                        if (tRowItem != null)
                        {
                            TDAnimationImage tAnimationImage = (TDAnimationImage)tRowItem.Tag;

                            MyButtonArray[Button_ImageApply].Enabled = true;
                            MyButtonArray[Button_ImageInsert].Enabled = true;

                            MyValueArray[Value_ImageName].Enabled = true;
                            MyValueArray[Value_ImageName].Value = tAnimationImage.Name;
                            MyValueArray[Value_ImageWidth].Value = tAnimationImage.ItemWidth;
                            MyValueArray[Value_ImageCount].Value = tAnimationImage.ItemCount;
                            MyImageArray[Image_ImageWidth].Enabled = true;
                            MyImageArray[Image_ImageCount].Enabled = true;
                            // Only an image with Reference 0 can be removed or have its strip
                            // layout edited.
                            if (tAnimationImage.Reference == 0)
                            {
                                MyButtonArray[Button_ImageRemove].Enabled = true;
                                MyValueArray[Value_ImageWidth].Enabled = true;
                                MyValueArray[Value_ImageCount].Enabled = true;
                            }
                        }
                    }
                    break;
                // Group mode does not depend on a single selected row: select and remove follow
                // the row and selection counts.
                case ImageIndex_Group:
                    if (MyColumnImage.RowCount > 1)
                    {
                        MyButtonArray[Button_ImageSelect].Enabled = true;
                    }
                    else
                    {
                        MyButtonArray[Button_ImageSelect].Enabled = false;
                    }
                    // With several rows selected, the name field shows the count followed by
                    // language entry 46, for example "3 " plus that text.
                    if (MyColumnImage.RowSelectCount > 1)
                    {
                        MyButtonArray[Button_ImageRemove].Enabled = true;
                        MyValueArray[Value_ImageName].Value = 
                            MyColumnImage.RowSelectCount.ToString() + " " + MyLanguage[46];
                    }
                    else
                    {
                        TDRowItem tRowItem = MyColumnImage.RowSelectItem;
                        if (tRowItem != null)
                        {
                            TDAnimationImageGroup tAnimationImageGroup =
                                (TDAnimationImageGroup)tRowItem.Tag;
                            MyButtonArray[Button_ImageRemove].Enabled = true;
                            MyValueArray[Value_ImageName].Value = tAnimationImageGroup.ImageItem.Name;
                            MyValueArray[Value_ImageWidth].Value = tAnimationImageGroup.ImageItem.ItemWidth;
                            MyValueArray[Value_ImageCount].Value = tAnimationImageGroup.ImageItem.ItemCount;
                        }
                    }

                    break;
            }

            if (UpdatePaint == false) { return; }
            MyButtonArray[Button_ImageApply].UpdatePaint(false);
            MyButtonArray[Button_ImageRemove].UpdatePaint(false);
            MyButtonArray[Button_ImageInsert].UpdatePaint(false);
            MyButtonArray[Button_ImageSelect].UpdatePaint(false);
            MyValueArray[Value_ImageName].UpdatePaint(false);
            MyValueArray[Value_ImageWidth].UpdatePaint(false);
            MyValueArray[Value_ImageCount].UpdatePaint(false);
            MyImageArray[Image_ImageWidth].UpdatePaint(false);
            MyImageArray[Image_ImageCount].UpdatePaint(false);
        }

        /// <summary>
        /// Applies a new frame count to the picture and refreshes the duration label from the
        /// animation.
        /// </summary>
        private void ValueSettingFrames(int Value)
        {
            MyPicture.UpdateAnimationFrames(Value);
            SettingLabelTime(true, MyPicture.AnimationMain.Duration);
        }

        /// <summary>
        /// Applies a new tick value, which changes the duration shown in the label.
        /// </summary>
        private void ValueSettingTick(int Value)
        {
            MyPicture.UpdateAnimationTick(Value);
            SettingLabelTime(true, MyPicture.AnimationMain.Duration);
        }

        /// <summary>
        /// Clamps the step to plus or minus the frame count and writes the clamped value back to
        /// the field. With 50 frames, 80 becomes 50 and -80 becomes -50.
        /// </summary>
        private void ValueSettingStep(TDValueControl Sender, int Value)
        {
            // The limits are read from the animation on each change, so lowering the frame count
            // narrows the allowed step next time.
            if (Value > MyPicture.AnimationMain.Frames) { Value = MyPicture.AnimationMain.Frames; }
            if (Value < -MyPicture.AnimationMain.Frames) { Value = -MyPicture.AnimationMain.Frames; }
            Sender.Value = Value;
            MyPicture.AnimationFrameStep = Value;
            MyPicture.UpdatePaint(false);
        }

        /// <summary>
        /// Sets the first item of the range used by the first selected image group's strip. The
        /// index is clamped to count - 1, then the count field is shrunk so that index + count
        /// fits. With 10 items, index 12 becomes 9 and a count of 4 becomes 1.
        /// </summary>
        private void ValueSettingItemIndex(TDValueControl Sender, int Value)
        {
            Int32 tItemCount;
            Int32 tItemIndex;

            // Reads AnimationSelectList[0]; the item controls are enabled only through
            // UpdateImageButtonIndex.
            tItemCount = MyPicture.AnimationSelectList[0].ImageItem.ItemCount;
            if (Value >= tItemCount)
            {
                Value = tItemCount - 1;
                Sender.Value = Value;
            }

            // tItemIndex holds the current count field value here, and it is trimmed to the room
            // left after Value.
            tItemIndex = (Int32)MyValueArray[Value_SettingItemCount].Value;
            if (Value + tItemIndex > tItemCount)
            {
                tItemIndex = tItemCount - Value;
                MyValueArray[Value_SettingItemCount].Value = tItemIndex;
                MyValueArray[Value_SettingItemCount].UpdatePaint(false);
            }

            MyPicture.AnimationItemIndex = Value;
            MyPicture.AnimationItemCount = tItemIndex;
        }

        /// <summary>
        /// Sets how many items the range covers. The count is clamped to the total, then to the
        /// room left after the index. With 10 items and index 7, a count of 5 becomes 3.
        /// </summary>
        private void ValueSettingItemCount(TDValueControl Sender, int Value)
        {
            Int32 tItemCount;
            Int32 tItemIndex;

            tItemCount = MyPicture.AnimationSelectList[0].ImageItem.ItemCount;
            if (Value > tItemCount)
            {
                Value = tItemCount;
                Sender.Value = Value;
            }

            // The index field is read as it stands; this method changes only the count.
            tItemIndex = (Int32)MyValueArray[Value_SettingItemIndex].Value;
            if (tItemIndex + Value > tItemCount)
            {
                Value = tItemCount - tItemIndex;
                Sender.Value = Value;
            }

            MyPicture.AnimationItemIndex = tItemIndex;
            MyPicture.AnimationItemCount = Value;
        }

        /// <summary>
        /// Caps the item frames at the animation's frame count and writes the capped value back to
        /// the field.
        /// </summary>
        private void ValueSettingItemFrames(TDValueControl Sender, int Value)
        {
            Int32 tFrames;

            tFrames = MyPicture.AnimationMain.Frames;
            if (Value > tFrames)
            {
                Value = tFrames;
                Sender.Value = tFrames;
            }

            MyPicture.AnimationItemFrames = Value;
        }

        /// <summary>
        /// Renames the selected stored sound. Duplicates were already rejected in
        /// Value_ChangingEvent. The old name is released from the set and the new one reserved.
        /// Cell 0 of the row shows the name.
        /// </summary>
        private void ValueSoundName(string Name)
        {
            TDRowItem tRow;
            TDAnimationSound tSound;

            tRow = MyColumnSound.RowSelectItem;
            if (tRow == null) { return; }
            tSound = (TDAnimationSound)tRow.Tag;
            // The old name is released first, so it becomes free for later inserts.
            MySoundDictionary.Remove(tSound.Name);

            tSound.Name = Name;
            MySoundDictionary[Name] = true;
            MyColumnSound.UpdateSubItemText(tRow, 0, Name);

            MyColumnSound.UpdateAutoSize();
            MyColumnSound.UpdateList();
            MyColumnSound.UpdatePaint(false);

            // This pair of assignments follows every edit to the animation in this class.
            MyPicture.PaintItem.Update = true;
            MyPicture.PaintItem.Memory = null;
        }

        /// <summary>
        /// Renames the selected stored image with the same bookkeeping as ValueSoundName; the name
        /// is in cell 1 because cell 0 holds the thumbnail.
        /// </summary>
        private void ValueImageName(string Name)
        {
            TDRowItem tRow;
            TDAnimationImage tImage;

            tRow = MyColumnImage.RowSelectItem;
            if (tRow == null) { return; }
            tImage = (TDAnimationImage)tRow.Tag;
            MyImageDictionary.Remove(tImage.Name);

            tImage.Name = Name;
            MyImageDictionary[Name] = true;
            // The column index matches AddRowImageItem's layout: thumbnail 0, name 1, size 2,
            // strip 3.
            MyColumnImage.UpdateSubItemText(tRow, 1, Name);

            MyColumnImage.UpdateAutoSize();
            MyColumnImage.UpdateList();
            MyColumnImage.UpdatePaint(false);

            MyPicture.PaintItem.Update = true;
            MyPicture.PaintItem.Memory = null;
        }

        /// <summary>
        /// Sets the width of one strip item and derives the count by integer division, capping the
        /// width at the image width. A 256-wide image with width 30 gives count 8, and the
        /// remaining 16 pixels are not used.
        /// </summary>
        private void ValueImageWidth(TDValueControl Sender, int Value)
        {
            TDRowItem tRow;
            TDAnimationImage tImage;

            tRow = MyColumnImage.RowSelectItem;
            if (tRow == null) { return; }
            tImage = (TDAnimationImage)tRow.Tag;

            // The width is capped first, so the derived count is at least 1.
            if (Value > tImage.Image.Width)
            {
                Value = tImage.Image.Width;
                Sender.Value = Value;
            }

            tImage.ItemWidth = Value;
            // The field minimum is 1, so the divisor is not zero here.
            tImage.ItemCount = tImage.Image.Width / Value;
            MyValueArray[Value_ImageCount].Value = tImage.ItemCount;
            MyValueArray[Value_ImageCount].UpdatePaint(false);

            // Cell 3 is the strip column, shown as "width / count".
            MyColumnImage.UpdateSubItemText(tRow, 3, tImage.ItemWidth  + " / " + tImage.ItemCount);

            MyColumnImage.UpdateAutoSize();
            MyColumnImage.UpdateList();
            MyColumnImage.UpdatePaint(false);

            MyPicture.PaintItem.Update = true;
            MyPicture.PaintItem.Memory = null;
        }

        /// <summary>
        /// Sets the item count and derives the width by integer division. A count larger than the
        /// image width is replaced by the width itself, giving items 1 pixel wide. For a 100-wide
        /// image, count 150 becomes 100 with width 1, and count 3 gives width 33.
        /// </summary>
        private void ValueImageCount(TDValueControl Sender, int Value)
        {
            TDRowItem tRow;
            TDAnimationImage tImage;

            tRow = MyColumnImage.RowSelectItem;
            if (tRow == null) { return; }
            tImage = (TDAnimationImage)tRow.Tag;

            // The quotient drops below 1 only when Value exceeds the image width.
            if (tImage.Image.Width / Value < 1)
            {
                Value = tImage.Image.Width;
                Sender.Value = Value;
            }

            // Integer division: the width times count can fall short of the image width, leaving a
            // remainder unused.
            tImage.ItemWidth = tImage.Image.Width / Value;
            tImage.ItemCount = Value;
            MyValueArray[Value_ImageWidth].Value = tImage.ItemWidth;
            MyValueArray[Value_ImageWidth].UpdatePaint(false);

            MyColumnImage.UpdateSubItemText(tRow, 3, tImage.ItemWidth + " / " + tImage.ItemCount);

            MyColumnImage.UpdateAutoSize();
            MyColumnImage.UpdateList();
            MyColumnImage.UpdatePaint(false);

            MyPicture.PaintItem.Update = true;
            MyPicture.PaintItem.Memory = null;
        }

        /// <summary>
        /// The negative and positive buttons form an exclusive pair: this one is selected, the
        /// other cleared and repainted, and the picture told to run items in the negative
        /// direction.
        /// </summary>
        private void ButtonSettingItemNeg(TDButtonControl Sender)
        {
            Sender.Selected = true;
            MyButtonArray[Button_SettingItemPos].Selected = false;
            MyButtonArray[Button_SettingItemPos].UpdatePaint(false);
            MyPicture.UseAnimationItemPos = false;
        }

        /// <summary>
        /// Mirror of ButtonSettingItemNeg for the positive direction.
        /// </summary>
        private void ButtonSettingItemPos(TDButtonControl Sender)
        {
            Sender.Selected = true;
            MyButtonArray[Button_SettingItemNeg].Selected = false;
            MyButtonArray[Button_SettingItemNeg].UpdatePaint(false);
            MyPicture.UseAnimationItemPos = true;
        }

        /// <summary>
        /// Switches the sound list to project mode unless it is already there. It then rebuilds the
        /// list and refreshes the action buttons.
        /// </summary>
        private void ButtonSoundProject(TDButtonControl Sender)
        {
            // A click on the already selected mode changes nothing.
            if (Sender.Selected == true) { return; }
            // The old mode's button is cleared before MySoundIndex changes, because
            // SoundButtonSelected acts on the current mode.
            SoundButtonSelected(true, false);
            MySoundIndex = SoundIndex_Project;
            SoundButtonSelected(false, true);

            MakeSoundProject();
            SetSound(true);
        }

        private void ButtonSoundItem(TDButtonControl Sender)
        {
            if (Sender.Selected == true) { return; }
            SoundButtonSelected(true, false);
            MySoundIndex = SoundIndex_Item;
            SoundButtonSelected(false, true);

            MakeSoundItem(null);
            SetSound(true);
        }

        private void ButtonSoundGroup(TDButtonControl Sender)
        {
            if (Sender.Selected == true) { return; }
            SoundButtonSelected(true, false);
            MySoundIndex = SoundIndex_Group;
            SoundButtonSelected(false, true);

            MakeSoundGroup();
            SetSound(true);
        }

        /// <summary>
        /// Opens a modal sound player on the selected row's sound. The memory source depends on the
        /// mode: a project item's Memory.Memory, or the MemoryPointer of a stored sound or a
        /// group's sound. Nothing opens when no row is selected or the pointer has no memory.
        /// </summary>
        private void ButtonSoundPlay(TDButtonControl Sender)
        {
            TDMemoryPointer tMemory = new TDMemoryPointer();

            switch (MySoundIndex)
            {
                case SoundIndex_Nothing:
                    break;
                case SoundIndex_Project:
                    {
                        TDRowItem tRowItem = MyColumnSound.RowSelectItem;
                        if (tRowItem != null)
                        {
                            WelsaTroItem tPaintItem = (WelsaTroItem)tRowItem.Tag;
                            // Each case replaces the empty pointer created above only when a row
                            // is selected.
                            tMemory = tPaintItem.Memory.Memory;
                        }
                    }
                    break;
                case SoundIndex_Item:
                    {
                        TDRowItem tRowItem = MyColumnSound.RowSelectItem;
                        if (tRowItem != null)
                        {
                            TDAnimationSound tAnimationSound = (TDAnimationSound)tRowItem.Tag;
                            // Group rows play their underlying sound item, the same memory a
                            // stored sound row would use.
                            tMemory = tAnimationSound.Memory.MemoryPointer;
                        }
                    }
                    break;
                case SoundIndex_Group:
                    {
                        TDRowItem tRowItem = MyColumnSound.RowSelectItem;
                        if (tRowItem != null)
                        {
                            TDAnimationSoundGroup tGroup = (TDAnimationSoundGroup)tRowItem.Tag;
                            tMemory = tGroup.SoundItem.Memory.MemoryPointer;
                        }
                    }
                    break;
            }
            // A pointer left empty, from nothing mode or no selection, stops here.
            if (tMemory.HasMemory == false) { return; }
            TDMediaPlayerMemoryArgs tArgs = new TDMediaPlayerMemoryArgs();
            tArgs.PlayerType = TDPlayerType.Sound;
            tArgs.Pointer = tMemory;
            TDMediaPlayerWindow.ShowDialog(tArgs);
        }

        /// <summary>
        /// Removes the selected stored sound, or the selected sound group, from the animation. Then
        /// a shared tail marks the item changed and removes the selected row from the list.
        /// Removing a stored sound also releases its name.
        /// </summary>
        private void ButtonSoundRemove(TDButtonControl Sender)
        {
            switch (MySoundIndex)
            {
                case SoundIndex_Nothing:
                    break;
                case SoundIndex_Project: break;
                case SoundIndex_Item:
                    {
                        TDRowItem tRowItem = MyColumnSound.RowSelectItem;
                        if (tRowItem == null) { return; }

                        TDAnimationMain tMain = MyPicture.AnimationMain;
                        TDAnimationSound tSound = (TDAnimationSound)tRowItem.Tag;
                        MySoundDictionary.Remove(tSound.Name);
                        tMain.RemoveSound(tSound);
                    }
                    break;
                case SoundIndex_Group:
                    {
                        MyPicture.RemoveAnimationSoundGroup();
                        TDRowItem tRowItem = MyColumnSound.RowSelectItem;
                        if (tRowItem == null) { return; }

                        TDAnimationMain tMain = MyPicture.AnimationMain;
                        TDAnimationSoundGroup tGroup = (TDAnimationSoundGroup)tRowItem.Tag;
                        tMain.RemoveSoundGroup(tGroup);
                    }
                    break;
            }

            // The shared tail runs for every mode that does not return early.
            MyPicture.PaintItem.Update = true;
            MyPicture.PaintItem.Memory = null;

            // The row is removed and the button disabled before SetSound recomputes states for the
            // now-empty selection.
            MyColumnSound.RemoveSelectRowItem();
            Sender.Enabled = false;
            MyColumnSound.ClearSelectList();

            MyColumnSound.UpdateAutoSize();
            MyColumnSound.UpdateList();
            MyColumnSound.UpdatePaint(false);
            SetSound(true);
        }

        /// <summary>
        /// Inserts in two stages. A project file becomes a stored animation sound with a unique
        /// name, and the list switches to item mode with it selected. A stored sound becomes a new
        /// sound group with its own non-repeating player, made the picture's selected sound, and
        /// the list switches to group mode.
        /// </summary>
        private void ButtonSoundInsert()
        {
            switch (MySoundIndex)
            {
                case SoundIndex_Nothing:
                    break;
                case SoundIndex_Project:
                    {
                        TDRowItem tRow = MyColumnSound.RowSelectItem;
                        TDAnimationSound tAnimationSound;

                        if (tRow == null) { return; }
                        WelsaTroItem tPaintItem = (WelsaTroItem)tRow.Tag;
                        // Reserved before AddSound, so the set already holds the name when the new
                        // row is listed.
                        string tName = MakeSoundName(tPaintItem.Name);

                        TDAnimationMain tMain = MyPicture.AnimationMain;
                        // The sound memory is built from the project item's memory, with the
                        // project item's duration.
                        tAnimationSound = tMain.AddSound(tName,
                            new TDSoundMemory(tPaintItem.Memory.Memory),
                            tPaintItem.Duration);

                        MyPicture.PaintItem.Update = true;
                        MyPicture.PaintItem.Memory = null;

                        // Both buttons are repainted here, unlike the mode buttons' own handlers,
                        // because the change does not come from a click on the mode button.
                        SoundButtonSelected(true, false);
                        MySoundIndex = SoundIndex_Item;
                        SoundButtonSelected(true, true);

                        MakeSoundItem(tAnimationSound);
                        SetSound(true);
                    }
                    break;
                case SoundIndex_Item:
                    {
                        TDRowItem tRow = MyColumnSound.RowSelectItem;
                        if (tRow == null) { return; }
                        TDAnimationSound tAnimationSound = (TDAnimationSound)tRow.Tag;
                        
                        TDAnimationMain tMain = MyPicture.AnimationMain;
                        // The group wraps the selected stored sound; its player is opened on that
                        // sound's memory.
                        TDAnimationSoundGroup tAnimationSoundGroup = tMain.AddSoundGroup(tAnimationSound);
                        tAnimationSoundGroup.Memory.SetPlay(0);
                        // Each group gets its own player, with repeat switched off.
                        tAnimationSoundGroup.Player = new TDSoundPlayer();
                        tAnimationSoundGroup.Player.Repeat = false;
                        tAnimationSoundGroup.Player.OpenSource(tAnimationSoundGroup.SoundItem.Memory.MemoryPointer);

                        MyPicture.PaintItem.Update = true;
                        MyPicture.PaintItem.Memory = null;

                        // Made the picture's selected sound before MakeSoundGroup, which selects
                        // its row by reading AnimationSelectSound.
                        MyPicture.UpdateAnimationSelectSound(tAnimationSoundGroup);

                        SoundButtonSelected(true, false);
                        MySoundIndex = SoundIndex_Group;
                        SoundButtonSelected(true, true);

                        MakeSoundGroup();
                        SetSound(true);
                    }
                    break;
                case SoundIndex_Group: break;
            }
        }

        /// <summary>
        /// The image mode buttons follow the same pattern as the sound ones: ignore a click on the
        /// current mode, switch the selected button, rebuild the list and refresh the actions.
        /// </summary>
        private void ButtonImageProject(TDButtonControl Sender)
        {
            if (Sender.Selected == true) { return; }
            ImageButtonSelected(true, false);
            MyImageIndex = ImageIndex_Project;
            ImageButtonSelected(false, true);

            MakeImageProject();
            SetImage(true);
        }

        private void ButtonImageItem(TDButtonControl Sender)
        {
            if (Sender.Selected == true) { return; }
            ImageButtonSelected(true, false);
            MyImageIndex = ImageIndex_Item;
            ImageButtonSelected(false, true);

            MakeImageItem(null);
            SetImage(true);
        }

        private void ButtonImageGroup(TDButtonControl Sender)
        {
            if (Sender.Selected == true) { return; }
            ImageButtonSelected(true, false);
            MyImageIndex = ImageIndex_Group;
            ImageButtonSelected(false, true);

            MakeImageGroup(null);
            SetImage(true);
        }

        /// <summary>
        /// Hands the selected stored image's bitmap to the picture as its project image; no row
        /// selected means no change.
        /// </summary>
        private void ButtonImageApply()
        {
            TDRowItem tRowItem = MyColumnImage.RowSelectItem;
            if (tRowItem == null) { return; }
            TDAnimationImage tAnimationImage = (TDAnimationImage)tRowItem.Tag;

            MyPicture.InsertAnimationProjectImage(tAnimationImage.Image);
        }

        /// <summary>
        /// Removes the selected stored image and releases its name, or removes every selected image
        /// group from the animation and from the picture's selection. The shared tail then marks
        /// the item changed and drops the selected rows from the list.
        /// </summary>
        private void ButtonImageRemove(TDButtonControl Sender)
        {
            TDAnimationMain tMain;

            switch (MyImageIndex)
            {
                case ImageIndex_Nothing:
                    break;
                case ImageIndex_Project:
                    break;
                case ImageIndex_Item:
                    {
                        TDRowItem tRowItem = MyColumnImage.RowSelectItem;
                        if (tRowItem == null) { return; }

                        tMain = MyPicture.AnimationMain;
                        TDAnimationImage tAnimationImage = (TDAnimationImage)tRowItem.Tag;
                        MyImageDictionary.Remove(tAnimationImage.Name);
                        tMain.RemoveImage(tAnimationImage);
                    }
                    break;
                case ImageIndex_Group:
                    {
                        tMain = MyPicture.AnimationMain;
                        // Every row in RowSelectList is removed, not only the one under the
                        // cursor.
                        foreach (TDRowItem tRowItem in MyColumnImage.RowSelectList)
                        {
                            TDAnimationImageGroup tAnimationImageGroup = (TDAnimationImageGroup)tRowItem.Tag;
                            tMain.RemoveImageGroup(tAnimationImageGroup);
                        }
                        // Runs after the animation-side removal, so the picture drops its
                        // selection of the same groups.
                        MyPicture.RemoveAnimationImageGroup();
                    }
                    break;
            }

            MyPicture.PaintItem.Update = true;
            MyPicture.PaintItem.Memory = null;

            MyColumnImage.RemoveSelectRowItem();
            Sender.Enabled = false;
            MyColumnImage.ClearSelectList();

            MyColumnImage.UpdateAutoSize();
            MyColumnImage.UpdateList();
            MyColumnImage.UpdatePaint(false);
            SetImage(true);
        }

        /// <summary>
        /// Inserts in two stages. In project mode, the image the picture holds as
        /// AnimationProjectImage becomes a stored single-item image named after the selected
        /// project item. The list switches to item mode and a thumbnail is queued. In item mode,
        /// the selected stored image becomes a new image group, and the list switches to group mode
        /// with it selected.
        /// </summary>
        private void ButtonImageInsert()
        {
            switch (MyImageIndex)
            {
                case ImageIndex_Nothing:
                    break;
                case ImageIndex_Project:
                    {
                        TDRowItem tRow = MyColumnImage.RowSelectItem;
                        TDAnimationImage tAnimationImage;

                        if (tRow == null) { return; }
                        WelsaTroItem tPaintItem = (WelsaTroItem)tRow.Tag;

                        // The bitmap comes from the picture, loaded when the project row was
                        // selected in ColumnImage_SelectEvent; without it nothing is inserted.
                        TDDrawImage tImage = MyPicture.AnimationProjectImage;
                        if (tImage == null || tImage.HasMemory == false) { return; }
                        TDAnimationMain tMain = MyPicture.AnimationMain;
                        string tName = MakeImageName(tPaintItem.Name);
                        // Added as a strip with one item as wide as the whole image.
                        tAnimationImage = tMain.AddImage(tName, tImage, tImage.Width, 1);

                        MyPicture.PaintItem.Update = true;
                        MyPicture.PaintItem.Memory = null;

                        ImageButtonSelected(true, false);
                        MyImageIndex = ImageIndex_Item;
                        ImageButtonSelected(true, true);

                        MakeImageItem(tAnimationImage);
                        SetImage(true);

                        // The row shows no thumbnail until the thread's result reaches
                        // ImageThread_ResultEvent.
                        MyImageThread.AddItem(tImage, MyImageSize, tAnimationImage);
                        MyImageThread.RunNext();
                    }
                    break;
                case ImageIndex_Item:
                    {
                        TDRowItem tRow = MyColumnImage.RowSelectItem;
                        if (tRow == null) { return; }
                        TDAnimationImage tAnimationImage = (TDAnimationImage)tRow.Tag;

                        TDAnimationMain tMain = MyPicture.AnimationMain;
                        TDAnimationImageGroup tAnimationImageGroup = tMain.AddImageGroup(tAnimationImage);
                        // An image with items gets a range by index and frames; a plain image gets
                        // a range by frames only.
                        if (tAnimationImage.HasItem == true)
                        {
                            tAnimationImageGroup.Memory.SetItemTypeRange(
                                TDAnimationItemFlags.ByIndexByFrames);
                        }
                        else
                        {
                            tAnimationImageGroup.Memory.SetItemTypeRange(
                                TDAnimationItemFlags.ByFrames);
                        }

                        MyPicture.PaintItem.Update = true;
                        MyPicture.PaintItem.Memory = null;

                        // The picture receives the group before the list is rebuilt around it.
                        MyPicture.InsertAnimationImageGroup(tAnimationImageGroup);

                        ImageButtonSelected(true, false);
                        MyImageIndex = ImageIndex_Group;
                        ImageButtonSelected(true, true);

                        MakeImageGroup(tAnimationImageGroup);
                        SetImage(true);
                    }
                    break;
                case ImageIndex_Group: break;
            }
        }

        /// <summary>
        /// Inverts the list selection, refreshes the actions, then rebuilds the picture's
        /// selection. The picture's selection is cleared and each group in RowSelectList gets
        /// Select set, so the picture matches the list.
        /// </summary>
        private void ButtonImageSelect()
        {
            MyColumnImage.InvertSelectAll();
            MyColumnImage.UpdatePaint(false);

            SetImage(true);

            // Cleared first so groups that were just deselected do not stay selected in the
            // picture.
            MyPicture.ClearAnimationSelectList();
            foreach (TDRowItem tRowItem in MyColumnImage.RowSelectList)
            {
                ((TDAnimationImageGroup)tRowItem.Tag).Select = true;
            }
            MyPicture.UpdateAnimationSelectList();
        }

        /// <summary>
        /// Opens the help page for the clicked group, chosen by Index through the Group_ constants.
        /// </summary>
        private void Group_ClickEvent(TDGroupControl Sender)
        {
            switch (Sender.Index)
            {
                case Group_Setting:
                    TDHelpReaderWindow.ShowDialog("PicturePaint",
                        "PicturePaint.tdhr", "AnimationSetting");
                    break;
                case Group_Sound:
                    TDHelpReaderWindow.ShowDialog("PicturePaint",
                        "PicturePaint.tdhr", "AnimationSound");
                    break;
                case Group_Images:
                    TDHelpReaderWindow.ShowDialog("PicturePaint",
                        "PicturePaint.tdhr", "AnimationImage");
                    break;
            }
        }

        /// <summary>
        /// Validates a text edit before it is applied: a sound or image name already in its set is
        /// rejected by setting Error.
        /// </summary>
        private void Value_ChangingEvent(TDValueControl Sender,
            Object Value, ref bool Error)
        {
            switch (Sender.Index)
            {
                case Value_SoundName:
                    // The check includes the item's own current name, so entering that name again
                    // is rejected as well.
                    if (MySoundDictionary.ContainsKey((string)Value) == true) { Error = true; }
                    break;
                case Value_ImageName:
                    if (MyImageDictionary.ContainsKey((string)Value) == true) { Error = true; }
                    break;
            }
        }

        /// <summary>
        /// Routes a committed value by the field's Index; integer fields arrive boxed as int and
        /// text fields as string.
        /// </summary>
        private void Value_ValueEvent(TDValueControl Sender, Object Value)
        {
            switch (Sender.Index)
            {
                case Value_SettingFrames:
                    ValueSettingFrames((int)Value);
                    break;
                case Value_SettingTick:
                    ValueSettingTick((int)Value);
                    break;
                case Value_SettingStep:
                    ValueSettingStep(Sender, (int)Value);
                    break;
                case Value_SettingItemIndex:
                    ValueSettingItemIndex(Sender, (int)Value);
                    break;
                case Value_SettingItemCount:
                    ValueSettingItemCount(Sender, (int)Value);
                    break;
                case Value_SettingItemFrames:
                    ValueSettingItemFrames(Sender, (int)Value);
                    break;
                case Value_SoundName:
                    ValueSoundName((String)Value);
                    break;
                case Value_ImageName:
                    ValueImageName((String)Value);
                    break;
                case Value_ImageWidth:
                    ValueImageWidth(Sender, (int)Value);
                    break;
                case Value_ImageCount:
                    ValueImageCount(Sender, (int)Value);
                    break;
            }
        }

        /// <summary>
        /// Ignores intermediate step values and forwards only the final one, so steps apply once
        /// when stepping ends.
        /// </summary>
        private void Value_StepEvent(Boolean Ended, TDValueControl Sender, Object Value)
        {
            if (Ended == true) { Value_ValueEvent(Sender, Value); }
        }

        /// <summary>
        /// Routes a click by the button's Index; the insert, apply and select handlers need no
        /// sender.
        /// </summary>
        private void Button_ClickEvent(TDButtonControl Sender)
        {
            switch (Sender.Index)
            {
                case Button_SettingItemNeg:
                    ButtonSettingItemNeg(Sender);
                    break;
                case Button_SettingItemPos:
                    ButtonSettingItemPos(Sender);
                    break;
                case Button_SoundProject:
                    ButtonSoundProject(Sender);
                    break;
                case Button_SoundItem:
                    ButtonSoundItem(Sender);
                    break;
                case Button_SoundGroup:
                    ButtonSoundGroup(Sender);
                    break;
                case Button_SoundPlay:
                    ButtonSoundPlay(Sender);
                    break;
                case Button_SoundRemove:
                    ButtonSoundRemove(Sender);
                    break;
                case Button_SoundInsert:
                    ButtonSoundInsert();
                    break;
                case Button_ImageProject:
                    ButtonImageProject(Sender);
                    break;
                case Button_ImageItem:
                    ButtonImageItem(Sender);
                    break;
                case Button_ImageGroup:
                    ButtonImageGroup(Sender);
                    break;
                case Button_ImageApply:
                    ButtonImageApply();
                    break;
                case Button_ImageRemove:
                    ButtonImageRemove(Sender);
                    break;
                case Button_ImageInsert:
                    ButtonImageInsert();
                    break;
                case Button_ImageSelect:
                    ButtonImageSelect();
                    break;
            }
        }

        /// <summary>
        /// Acts on mouse release only. In group mode, the released row's sound group becomes the
        /// picture's selected sound. Every mode then refreshes the action buttons.
        /// </summary>
        private void ColumnSound_SelectEvent(TDColumnControl Control, bool Down,
            System.Windows.Forms.MouseButtons Button, int RowIndex, TDRowItem RowItem, 
            int SubIndex, TDRowSubItem SubItem)
        {
            // Press events are ignored so each click is handled once.
            if (Down == true) { return; }
            switch (MySoundIndex)
            {
                case SoundIndex_Group:
                    MyPicture.UpdateAnimationSelectSound((TDAnimationSoundGroup)RowItem.Tag);
                    break;
            }
            SetSound(true);
        }

        /// <summary>
        /// Sets UserSort to true for every column.
        /// </summary>
        private void ColumnSound_SortEvent(TDColumnControl Control, ref bool UserSort,
            Int32 ColumnIndex, List<TDRowItem> RowList)
        {
            UserSort = true;
        }

        /// <summary>
        /// Toggles a sound group's visibility from its toggle cell on mouse release, in group mode
        /// only. Cell 0 becomes 2 with Visible false, and any other cell becomes 0 with Visible
        /// true.
        /// </summary>
        private void ColumnSound_ClickEvent(TDColumnControl Control, bool Down,
            System.Windows.Forms.MouseButtons Button, int RowIndex, TDRowItem RowItem,
            int SubIndex, TDRowSubItem SubItem)
        {
            if (Down == true) { return; }
            // Only group rows carry a toggle, so other modes return here.
            if (MySoundIndex != SoundIndex_Group) { return; }

            // Cell 0 is the SoundLess symbol that AddRowSoundGroup gives visible groups.
            if (SubItem.ImageIndex == 0)
            {
                SubItem.ImageIndex = 2;
                ((TDAnimationSoundGroup)RowItem.Tag).Visible = false;
            }
            else
            {
                SubItem.ImageIndex = 0;
                ((TDAnimationSoundGroup)RowItem.Tag).Visible = true;
            }
        }

        /// <summary>
        /// Acts on mouse release. In project mode it loads the selected file's image into the
        /// picture, decoding it from ByteArray when no decoded Image exists and memory allows. In
        /// group mode it makes the released row's group the picture's only selected group. Every
        /// mode then refreshes the action buttons.
        /// </summary>
        private void ColumnImage_SelectEvent(TDColumnControl Control, bool Down,
            System.Windows.Forms.MouseButtons Button, int RowIndex, TDRowItem RowItem,
            int SubIndex, TDRowSubItem SubItem)
        {
            if (Down == true) { return; }
            switch (MyImageIndex)
            {
                case ImageIndex_Project:
                    {
                        WelsaTroItem tPicturePaintItem = (WelsaTroItem)RowItem.Tag;
                        // A project item without a decoded image is decoded only now, so its
                        // memory cost is paid on first selection.
                        if (tPicturePaintItem.Image == null)
                        {
                            // The check uses width times height times 4 bytes; if the user
                            // declines, nothing is loaded.
                            if (AvailableMemory(tPicturePaintItem.ImageSize.Width,
                                tPicturePaintItem.ImageSize.Height) == true)
                            {
                                // The stream is created read-only over the item's bytes; a failed
                                // decode leaves the picture unchanged.
                                TDDrawImage tImage = TDDrawImage.FromStream(new MemoryStream(
                                    tPicturePaintItem.ByteArray, false));
                                if (tImage != null && tImage.HasMemory == true)
                                {
                                    MyPicture.InsertAnimationProjectImage(tImage);
                                }
                            }
                        }
                        else
                        {
                            MyPicture.InsertAnimationProjectImage(tPicturePaintItem.Image);
                        }
                    }
                    break;
                // A single click replaces any earlier selection in the picture with just this
                // group.
                case ImageIndex_Group:
                    MyPicture.ClearAnimationSelectList();
                    ((TDAnimationImageGroup)RowItem.Tag).Select = true;
                    MyPicture.UpdateAnimationSelectList();
                    break;
            }
            // Runs after the picture has been updated, so the actions reflect the new selection.
            SetImage(true);
        }

        /// <summary>
        /// Handles a selection of several rows in group mode. It refreshes the actions, then
        /// rebuilds the picture's selection from RowSelectList.
        /// </summary>
        private void ColumnImage_MultiSelectEvent(TDColumnControl Control, bool Down,
            System.Windows.Forms.MouseButtons Button, int Count)
        {
            if (Down == true) { return; }
            switch (MyImageIndex)
            {
                case ImageIndex_Group:
                    // In this handler the actions are refreshed before the picture is updated.
                    SetImage(true);
                    MyPicture.ClearAnimationSelectList();
                    foreach (TDRowItem tRowItem in MyColumnImage.RowSelectList)
                    {
                        ((TDAnimationImageGroup)tRowItem.Tag).Select = true;
                    }
                    MyPicture.UpdateAnimationSelectList();
                    break;
            }
        }

        private void ColumnImage_SortEvent(TDColumnControl Control, ref bool UserSort,
            Int32 ColumnIndex, List<TDRowItem> RowList)
        {
            UserSort = true;
        }

        /// <summary>
        /// Toggles image group visibility on mouse release. The new state is the opposite of the
        /// clicked row's group. If the clicked row is selected, every selected row gets that same
        /// state, so a mixed selection ends uniform. Cell 1 shows ImageHide (1) for visible and
        /// ImageShow (3) for hidden.
        /// </summary>
        private void ColumnImage_ClickEvent(TDColumnControl Control, bool Down,
            System.Windows.Forms.MouseButtons Button, int RowIndex, TDRowItem RowItem,
            int SubIndex, TDRowSubItem SubItem)
        {
            TDAnimationImageGroup tGroup;
            bool tVisible;

            if (Down == true) { return; }

            tGroup = (TDAnimationImageGroup)RowItem.Tag;
            if (tGroup == null) { return; }
            // One target state is computed once from the clicked row and then applied to all
            // affected rows.
            tVisible = !tGroup.Visible;

            // Clicking a selected row applies to the whole selection; clicking an unselected row
            // changes only that row.
            if (RowItem.Selected == true)
            {
                foreach (TDRowItem tRow in MyColumnImage.RowSelectList)
                {
                    ((TDAnimationImageGroup)tRow.Tag).Visible = tVisible;
                    if (tVisible == true)
                    {
                        // Selected rows are updated through ItemList[1], while the single-row path
                        // uses the clicked SubItem.
                        tRow.ItemList[1].ImageIndex = 1;
                    }
                    else
                    {
                        tRow.ItemList[1].ImageIndex = 3;
                    }
                }
                MyPicture.UpdateAnimation();
                return;
            }
            tGroup.Visible = tVisible;
            if (tVisible == true)
            {
                SubItem.ImageIndex = 1;
            }
            else
            {
                SubItem.ImageIndex = 3;
            }
            MyPicture.UpdateAnimation();
        }

        /// <summary>
        /// Applies one finished thumbnail and then always asks the thread for the next item, so the
        /// queue drains one result at a time. Results flagged Remove are skipped. Results of
        /// another size are centred on a new MyImageSize canvas. The row is updated only while the
        /// list is in item mode.
        /// </summary>
        private void ImageThread_ResultEvent(TDThread Sender, object Object)
        {
            TDDrawImage tThumbnailImage;

            // A result may arrive after the thread reference is gone; then nothing is done.
            if (MyImageThread == null) { return; }

            WelsaTroImage tResult = (WelsaTroImage)Object;
            // A removed result still starts the next item, so the queue keeps moving.
            if (tResult.Remove == true)
            {
                MyImageThread.RunNext();
                return;
            }

            TDAnimationImage tAnimationImage = (TDAnimationImage)tResult.Item;
            // A result that already has the thumbnail size is used as it is, without copying.
            if (tResult.Image.Size == MyImageSize)
            {
                tAnimationImage.ThumbnailImage = tResult.Image;
            }
            else
            {
                tThumbnailImage = new TDDrawImage(MyImageSize.Width,
                    MyImageSize.Height, true);
                // Centring offsets: a 40 by 30 result on a 40 by 40 canvas is drawn at (0, 5).
                Int32 tWidth = (MyImageSize.Width - tResult.Image.Width) / 2;
                Int32 tHeight = (MyImageSize.Height - tResult.Image.Height) / 2;
                tThumbnailImage.DrawImage(tResult.Image, tWidth, tHeight);
                tAnimationImage.ThumbnailImage = tThumbnailImage;
            }

            // In other modes the row is not listed, and the stored thumbnail is shown the next
            // time MakeImageItem runs.
            if (MyImageIndex == ImageIndex_Item)
            {
                TDRowItem tRow = MyColumnImage.GetRowItemByTag(tAnimationImage);
                if (tRow != null)
                {
                    tRow.ItemList[0].Image = tAnimationImage.ThumbnailImage;
                    MyColumnImage.DrawControl();
                }
            }

            // Chains to the next queued item, whether or not a row was updated.
            MyImageThread.RunNext();
        }


        /// <summary>
        /// Stores the project whose files the project modes list; it takes effect when the lists
        /// are next rebuilt.
        /// </summary>
        public void InstallProject(WelsaTroProject Project)
        {
            MyProject = Project;
        }

        /// <summary>
        /// Switches the panel to another canvas item. Without an animation it clears both lists and
        /// modes, unless the sound mode is already nothing. With an animation it reloads the name
        /// sets, resets both modes to nothing so the next Show rebuilds the lists, and fills the
        /// settings without repainting.
        /// </summary>
        public void InstallItem(WelsaTroItem Item)
        {
            TDAnimationMain tMain;
            // A null item and an item without an animation are handled the same way.
            if (Item == null || Item.AnimationItem == null)
            {
                // A sound mode of nothing means the lists were never shown, so there is nothing to
                // clear.
                if (MySoundIndex == SoundIndex_Nothing) { return; }
                MyColumnSound.ClearList();
                MyColumnImage.ClearList();
                SoundButtonSelected(false, false);
                ImageButtonSelected(false, false);
                MySoundIndex = SoundIndex_Nothing;
                MyImageIndex = ImageIndex_Nothing;

                return;
            }
            tMain = Item.AnimationItem;

            // The name sets are rebuilt from the new animation, so uniqueness is checked against
            // its names only.
            MyImageDictionary.Clear();
            foreach (TDAnimationImage tItem in tMain.ImageList)
            {
                MyImageDictionary[tItem.Name] = true;
            }
            MySoundDictionary.Clear();
            foreach (TDAnimationSound tItem in tMain.SoundList)
            {
                MySoundDictionary[tItem.Name] = true;
            }

            // Buttons are cleared before the modes become nothing, because the selection helpers
            // act on the current mode.
            SoundButtonSelected(false, false);
            ImageButtonSelected(false, false);
            MySoundIndex = SoundIndex_Nothing;
            MyImageIndex = ImageIndex_Nothing;

            // With both modes at nothing, SetImage and SetSound only disable and clear the
            // actions.
            SetImage(false);
            SetSound(false);

            // Step and item controls start disabled; UpdateImageButtonIndex enables them for the
            // matching tools.
            SettingLabelTime(false, tMain.Duration);
            SettingValueFrames(false, tMain.Frames);
            SettingValueTick(false, tMain.Tick);
            SettingValueStep(false, MyPicture.AnimationFrameStep);
            SettingStepEnabled(false, false);
            SettingItemEnabled(false, false);
        }

        /// <summary>
        /// Puts a finished project thumbnail into its row, only in project mode and only when the
        /// item's row is listed.
        /// </summary>
        public void UpdateImage(WelsaTroItem Item)
        {
            TDRowItem tRowItem;

            if (Item == null || Item.ThumbnailImage == null) { return; }
            // Other modes list no project items, so there is no row to update.
            if (MyImageIndex != ImageIndex_Project) { return; }

            tRowItem = MyColumnImage.GetRowItemByTag(Item);
            if (tRowItem == null) { return; }

            tRowItem.ItemList[0].Image = Item.ThumbnailImage;
            MyColumnImage.DrawControl();
        }

        /// <summary>
        /// Follows the picture's tool choice. Tool 1 switches the image list to project mode and
        /// tool 2 to group mode. Tools 0, 1 and 3 disable the step and item controls, while tool 2
        /// leaves them as they are.
        /// </summary>
        public void UpdateToolIndex()
        {
            // Tool indices not listed change nothing.
            switch (MyPicture.AnimationToolIndex)
            {
                case 0:
                    SettingStepEnabled(true, false);
                    SettingItemEnabled(true, false);
                    break;
                case 1:
                    ImageButtonSelected(true, false);
                    MyImageIndex = ImageIndex_Project;
                    ImageButtonSelected(true, true);

                    MakeImageProject();
                    SetImage(true);
                    SettingStepEnabled(true, false);
                    SettingItemEnabled(true, false);
                    break;
                case 2:
                    ImageButtonSelected(true, false);
                    MyImageIndex = ImageIndex_Group;
                    ImageButtonSelected(true, true);

                    MakeImageGroup(null);
                    SetImage(true);
                    break;
                case 3:
                    SettingStepEnabled(true, false);
                    SettingItemEnabled(true, false);
                    break;
            }
        }

        /// <summary>
        /// Enables the step field only for tool 2 with image tool 3 and position button 2. It
        /// enables the item range only for tool 2 with image tool 5, item button 2 or 3, and
        /// UseAnimationItemSetting on. Every other combination disables both.
        /// </summary>
        public void UpdateImageButtonIndex()
        {
            if (MyPicture.AnimationToolIndex != 2)
            {
                SettingStepEnabled(true, false);
                SettingItemEnabled(true, false);
                return;
            }
            // Only image tools 3 and 5 can enable anything; the default case disables both.
            switch (MyPicture.AnimationImageToolIndex)
            {
                case 3:
                    if (MyPicture.AnimationImagePositionButtonIndex == 2)
                    {
                        SettingStepEnabled(true, true);
                        SettingItemEnabled(true, false);
                    }
                    else
                    {
                        SettingStepEnabled(true, false);
                        SettingItemEnabled(true, false);
                    }
                    break;
                case 5:
                    if ((MyPicture.AnimationImageItemButtonIndex == 2 ||
                        MyPicture.AnimationImageItemButtonIndex == 3) &&
                        MyPicture.UseAnimationItemSetting)
                    {
                        SettingStepEnabled(true, false);
                        SettingItemEnabled(true, true);
                    }
                    else
                    {
                        SettingStepEnabled(true, false);
                        SettingItemEnabled(true, false);
                    }
                    break;
                default:
                    SettingStepEnabled(true, false);
                    SettingItemEnabled(true, false);
                    break;
            }
        }

        /// <summary>
        /// Stores Image as a new single-item animation image named from language entry 45, made
        /// unique. It then shows it selected in item mode and queues its thumbnail.
        /// </summary>
        public void AddImage(TDDrawImage Image)
        {
            TDAnimationMain tMain;
            TDAnimationImage tAnimationImage;
            string tName;

            tMain = MyPicture.AnimationMain;
            MyPicture.PaintItem.Update = true;
            MyPicture.PaintItem.Memory = null;
            // A second image gets a numbered name, for example the base text followed by " (1)".
            tName = MakeImageName(MyLanguage[45]);
            tAnimationImage = tMain.AddImage(tName, Image, Image.Width, 1);

            ImageButtonSelected(true, false);
            MyImageIndex = ImageIndex_Item;
            ImageButtonSelected(true, true);

            MakeImageItem(tAnimationImage);
            SetImage(true);

            MyImageThread.AddItem(Image, MyImageSize, tAnimationImage);
            MyImageThread.RunNext();
        }

        /// <summary>
        /// Names an image that the caller has already created after language entry 45, made unique,
        /// and queues its thumbnail. It neither adds the image to the animation nor rebuilds the
        /// list.
        /// </summary>
        public void AddImageItem(TDAnimationImage ImageItem)
        {
            string tName;

            tName = MakeImageName(MyLanguage[45]);
            ImageItem.Name = tName;

            MyImageThread.AddItem(ImageItem.Image, MyImageSize, ImageItem);
            MyImageThread.RunNext();
        }

        /// <summary>
        /// Replaces the bitmap of the selected stored image with Image, which must have the same
        /// size. Outside item mode it shows message 42 and switches to item mode without replacing.
        /// With no selection it shows the same message, and a size mismatch shows message 43 with
        /// both sizes. On success it stores the image, its draw mode and PNG bytes, then rebuilds
        /// the thumbnail.
        /// </summary>
        public void ChangedImage(TDDrawImage Image)
        {
            TDAnimationImage tImage;

            // The switch to item mode lets the user pick a target; the call must then be repeated.
            if (MyImageIndex != ImageIndex_Item)
            {
                TDMessageLineWindow.ShowInformation(MyLanguage[42], null);

                ImageButtonSelected(true, false);
                MyImageIndex = ImageIndex_Item;
                ImageButtonSelected(true, true);

                MakeImageItem(null);
                SetImage(true);
                return;
            }
            if (MyColumnImage.RowSelectItem == null)
            {
                TDMessageLineWindow.ShowInformation(MyLanguage[42], null);
                return;
            }

            tImage = (TDAnimationImage)MyColumnImage.RowSelectItem.Tag;
            // Only an identical size is accepted, so the strip's item width and count stay valid.
            if (tImage.Image.Size != Image.Size)
            {
                TDMessageLineWindow.ShowInformation(MyLanguage[43] + "  (" +
                    tImage.Image.Width + " x " + tImage.Image.Height + ")",
                    "(" + Image.Width + " x " + Image.Height + ")");
                return;
            }

            // The image, its draw mode and its PNG bytes are updated together so they stay
            // consistent.
            MyPicture.PaintItem.Update = true;
            MyPicture.PaintItem.Memory = null;
            tImage.Image = Image;
            tImage.ImageMode = Image.GetDrawMode();
            tImage.ByteArray = Image.ToArrayImage(System.Drawing.Imaging.ImageFormat.Png);
            MyImageThread.AddItem(Image, MyImageSize, tImage);
            MyImageThread.RunNext();
        }

        /// <summary>
        /// Called when the panel appears. On the first show after InstallItem, each list starts in
        /// project mode when a project exists, otherwise in item mode. When the image mode is
        /// chosen, stored images without a thumbnail are queued. The thread is asked to run on
        /// every call.
        /// </summary>
        public void Show()
        {
            // Only the nothing mode is handled; a mode already set is kept across Hide and Show.
            switch (MySoundIndex)
            {
                case SoundIndex_Nothing:
                    if (MyProject == null)
                    {
                        MySoundIndex = SoundIndex_Item;
                        SoundButtonSelected(true, true);
                        MakeSoundItem(null);
                    }
                    else
                    {
                        MySoundIndex = SoundIndex_Project;
                        SoundButtonSelected(true, true);
                        MakeSoundProject();
                    }
                    break;
            }
            switch (MyImageIndex)
            {
                case ImageIndex_Nothing:
                    if (MyProject == null)
                    {
                        MyImageIndex = ImageIndex_Item;
                        ImageButtonSelected(true, true);
                        MakeImageItem(null);
                    }
                    else
                    {
                        MyImageIndex = ImageIndex_Project;
                        ImageButtonSelected(true, true);
                        MakeImageProject();
                    }
                    // Thumbnails are queued only for images that lack one, so repeated shows do
                    // not rebuild them.
                    foreach (TDAnimationImage tImage in MyPicture.PaintItem.AnimationItem.ImageList)
                    {
                        if (tImage.ThumbnailImage == null)
                        {
                            MyImageThread.AddItem(tImage.Image, MyImageSize, tImage);
                        }
                    }
                    break;
            }
            // Starts work on any queue, including items left from before.
            MyImageThread.RunNext();
        }

        /// <summary>
        /// Drops queued thumbnail work while the panel is hidden; Show queues missing thumbnails
        /// again.
        /// </summary>
        public void Hide()
        {
            MyImageThread.Clear();
        }

        /// <summary>
        /// Clears pending thumbnails before waiting for the thread to close, so the wait covers at
        /// most the item in progress.
        /// </summary>
        public void Close()
        {
            MyImageThread.Clear();
            MyImageThread.CloseWait();
        }
    }
}
