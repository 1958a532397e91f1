/*
 * Builds and drives a side panel of text-tool settings for a WelsaTroControl picture: rotation
 * angle and lever, single- and multi-line text entry, font and color pickers, a list of user fonts
 * and a user color palette. The constructor lays the controls out once through the Install*
 * helpers, which advance a shared cursor (MyLineX, MyLineY) and track MyMaxWidth so that
 * MinimumSize can be computed at the end. Each button and value box carries an index constant, and
 * the shared Button_ClickEvent, Value_ValueEvent, Value_ChangingEvent and Value_StepEvent handlers
 * dispatch on it to small methods that push changes into the picture and the current WelsaTroItem.
 * The reverse direction runs through the Set* methods, which copy the picture's state back into
 * the controls and optionally repaint them. Picture must be assigned before InstallItem, which
 * binds an item and fills the font list and palette, and before the Update* and Show calls that
 * resynchronize the panel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TDDraw;
using TDDrawUser;

namespace WelsaTro
{
    public class WelsaTroTextPanel : TDPanelControl
    {
        /// <summary>
        /// Positions of symbols in the panel's image strip, passed as SymbolIndex when image
        /// buttons and images are created; Symbol_Insert serves both the font and the color insert
        /// buttons.
        /// </summary>
        const int Symbol_RotationAngle = 0;
        const int Symbol_LeverLength = 1;
        const int Symbol_MultiSelect = 2;
        const int Symbol_Remove = 3;
        const int Symbol_Insert = 4;
        const int Symbol_Font = 5;
        const int Symbol_MultiText = 6;
        const int Symbol_Apply = 7;

        /// <summary>
        /// Indexes stored in each group's Index and matched in Group_ClickEvent to pick the help
        /// topic that opens.
        /// </summary>
        const int Group_Setting = 0;
        const int Group_Text = 1;
        const int Group_Font = 2;
        const int Group_Color = 3;
        const int Group_UserFont = 4;
        const int Group_UserColor = 5;

        /// <summary>
        /// Slots in MyLabelArray; Label_Count sizes the array, so a new label needs a constant
        /// below it and Label_Count raised.
        /// </summary>
        const int Label_FontName = 0;
        const int Label_Count = 1;

        /// <summary>
        /// Slots in MyValueArray and the Index of each value box; the shared value handlers switch
        /// on this Index and cast the value to the type each box was set up with: decimal for the
        /// angle, int for lever length and font size, string for the text line.
        /// </summary>
        const int Value_SettingRotateAngle = 0;
        const int Value_SettingRotateLever = 1;
        const int Value_TextLine = 2;
        const int Value_FontSize = 3;
        const int Value_Count = 4;

        /// <summary>
        /// Slots in MyButtonArray and each button's Index, dispatched by Button_ClickEvent;
        /// Button_Count must stay one past the highest index, or the Install helpers would write
        /// outside the array.
        /// </summary>
        const int Button_SettingRotateLever = 0;
        const int Button_TextMulti = 1;
        const int Button_TextApply = 2;
        const int Button_FontInsert = 3;
        const int Button_FontChoose = 4;
        const int Button_ColorInsert = 5;
        const int Button_ColorChoose = 6;
        const int Button_UserFontRemove = 7;
        const int Button_UserColorCopy = 8;
        const int Button_Count = 9;

        /// <summary>
        /// Slot for the rotation image next to the angle box, which SetSettingRotationAngle enables
        /// and disables together with the box.
        /// </summary>
        const int Image_SettingRotateAngle = 0;
        const int Image_Count = 1;

        /// <summary>
        /// Group and panel line under construction; the Install helpers add to whichever ones were
        /// created last, so InstallGroup and InstallLine must precede the controls meant for them.
        /// </summary>
        TDGroupControl MyGroup;
        TDPanelLineControl MyPanelLine;

        TDColumnControl MyColumn;

        WelsaTroPaletteControl MyUserPalette;
        WelsaTroColorControl MyColorPalette;
        WelsaTroColorControl MyAlphaPalette;

        WelsaTroControl MyPicture;
        WelsaTroItem MyPaintItem;

        TDLabelControl[] MyLabelArray;
        TDValueControl[] MyValueArray;
        TDButtonControl[] MyButtonArray;
        TDImageControl[] MyImageArray;

        /// <summary>
        /// Layout state used while InstallPanel runs: MyGroupY is the top of the current group,
        /// MyLineX and MyLineY the cursor where the next control goes, and MyMaxWidth the furthest
        /// right edge reached, which sets the minimum width.
        /// </summary>
        int MyGroupY;
        int MyLineX;
        int MyLineY;
        int MyMaxWidth;

        /// <summary>
        /// MyPadding is the gap between the panel edge and the groups, MyControlPadding the gap
        /// between a group's border and its controls; both are zoomed in the constructor.
        /// </summary>
        Padding MyPadding;
        Padding MyControlPadding;

        Size MyMinimumSize;
        int MySpliterSize;

        TDDrawImage MySymbolImage;
        Size MySymbolSize;

        TDSetting MySetting;
        string[] MyLanguage;

        /// <summary>
        /// Dialog arguments reused by ButtonTextMulti, ButtonFontChoose and ButtonColorChoose;
        /// InstallItem seeds them with the item's font and color lists.
        /// </summary>
        TDColorArgs MyColorArgs;
        TDFontArgs MyFontArgs;
        TDFontTextArgs MyFontTextArgs;

        public Size MinimumSize
        {
            get { return MyMinimumSize; }
        }
        /// <summary>
        /// Starts equal to MinimumSize.Width once InstallPanel has run; the panel itself only
        /// stores it.
        /// </summary>
        public int SpliterSize
        {
            get { return MySpliterSize; }
            set { MySpliterSize = value; }
        }
        /// <summary>
        /// Picture is read by the Set* methods and the handlers, so it must be assigned before
        /// InstallItem, Show or any Update* call.
        /// </summary>
        public WelsaTroControl Picture
        {
            get { return MyPicture; }
            set { MyPicture = value; }
        }

        public WelsaTroTextPanel()
        {
            MyLanguage = WelsaTroLanguage.PicturePaintTextPanelText;
            MySetting = TDSetting.GetModuleAlways("WelsaTroTextPanel");

            MySymbolImage = TDGlobalSetting.ZoomImage(Properties.Resources.ImageTextPanelSmall, Properties.Resources.ImageTextPanelMiddle, Properties.Resources.ImageTextPanelLarge, 20, 20);
            MySymbolSize = TDGlobalSetting.ZoomSize(20, 20);

            MyPadding = TDGlobalSetting.ZoomPadding(5);
            MyControlPadding = TDGlobalSetting.ZoomPadding(10, 5, 10, 5);
            // The layout cursor starts at the top padding; InstallPanel then moves it down group
            // by group.
            MyLineY = MyPadding.Top;

            MyFontArgs = new TDFontArgs();
            MyColorArgs = new TDColorArgs();
            MyFontTextArgs = new TDFontTextArgs();
            // The multi-line text arguments share the same font and color argument objects, so a
            // font or color set for one dialog is the starting value of the others.
            MyFontTextArgs.FontArgs = MyFontArgs;
            MyFontTextArgs.ColorArgs = MyColorArgs;

            // The arrays must exist before InstallPanel, because each Install helper stores its
            // new control at its index.
            MyLabelArray = new TDLabelControl[Label_Count];
            MyValueArray = new TDValueControl[Value_Count];
            MyButtonArray = new TDButtonControl[Button_Count];
            MyImageArray = new TDImageControl[Image_Count];

            InstallPanel();

            // Both insert toggles start on, which makes UpdateFontColumn and UpdateUserPalette
            // record the picture's current font and color until the user turns them off.
            MyButtonArray[Button_FontInsert].Selected = true;
            MyButtonArray[Button_ColorInsert].Selected = true;
        }

        /// <summary>
        /// Creates the group box for the next block and moves the cursor to its first control. A
        /// language index of -1 means the literal Text or TipText is used instead of a MyLanguage
        /// entry. With UseBottom the first row starts at the group's initial height less its bottom
        /// border padding, at the left inner edge; otherwise it starts at the top border padding,
        /// right of the group's initial width: padding Left 5, control padding Left 10 and a group
        /// 60 wide give x = 75, while rows after the first UseEnd return to x = 15.
        /// </summary>
        void InstallGroup(bool UseBottom, int Index, string Text, string TipText, int LanguageIndex, int TipLanguageIndex)
        {
            MyGroup = new TDGroupControl(true, MyControlPadding.Left, (LanguageIndex == -1 ? Text : MyLanguage[LanguageIndex]), (TipLanguageIndex == -1 ? TipText : MyLanguage[TipLanguageIndex]), TDDrawColorStyle.All, TDDrawColor.GreenLight);
            MyGroup.ClickEvent += Group_ClickEvent;
            MyGroup.Index = Index;
            MyGroup.TextColor = 0xFF004000u;
            MyGroupY = MyLineY;
            if (UseBottom)
            {
                MyLineX = MyPadding.Left + MyControlPadding.Left;
                MyLineY = MyLineY + MyGroup.Height - MyGroup.BorderPadding.Bottom;
            }
            else
            {
                MyLineX = MyPadding.Left + MyGroup.Width + MyControlPadding.Left;
                MyLineY = MyLineY + MyGroup.BorderPadding.Top;
            }
            // The group's own right edge counts toward the minimum width, even before any control
            // is placed.
            if (MyMaxWidth < MyLineX)
            {
                MyMaxWidth = MyLineX;
            }
        }
        /// <summary>
        /// Closes the current group: its height becomes the distance from MyGroupY to the cursor
        /// plus the bottom control padding, and only then is it added, since the height is unknown
        /// until all its controls are placed. With MyGroupY 5 and the cursor at 80, a bottom
        /// padding of 5 gives a height of 80, and a DistanceY of 10 puts the next group at 95.
        /// </summary>
        void InstallGroupEnd(int DistanceY)
        {
            MyLineY = MyLineY + MyControlPadding.Bottom;
            MyGroup.Height = MyLineY - MyGroupY;
            AddControl(true, MyPadding.Right, MyGroup, new Point(MyPadding.Left, MyGroupY), MyGroup.Height);
            MyLineY = MyLineY + DistanceY;
        }
        /// <summary>
        /// Closes the last group like InstallGroupEnd, but adds it with bottom alignment and the
        /// panel's bottom padding besides the right alignment, and adds no gap after it.
        /// </summary>
        void InstallGroupBottom()
        {
            MyLineY = MyLineY + MyControlPadding.Bottom;
            MyGroup.Height = MyLineY - MyGroupY;
            AddControl(true, TDHorizontalAlignment.Left, TDVerticalAlignment.Top, TDHorizontalAlignment.Right, TDVerticalAlignment.Bottom,
                MyPadding.Left, MyGroupY, MyPadding.Right, MyPadding.Bottom, MyGroup, MyGroup.Size);
        }

        /// <summary>
        /// Starts a new panel line; the *Line helpers add their controls to it until InstallLineEnd
        /// places it on the panel.
        /// </summary>
        void InstallLine()
        {
            MyPanelLine = new TDPanelLineControl();
        }
        /// <summary>
        /// Places the finished line at the cursor with a right margin instead of a fixed width,
        /// then advances the cursor past it. UseBegin adds the top control padding first; UseEnd
        /// moves the cursor to the start of the next row below the line, and without it the next
        /// control would sit to the right of the line.
        /// </summary>
        void InstallLineEnd(bool UseBegin, bool UseEnd)
        {
            if (UseBegin)
            {
                MyLineY = MyLineY + MyControlPadding.Top;
            }
            AddControl(true, MyPadding.Right + MyControlPadding.Right, MyPanelLine, new Point(MyLineX, MyLineY), MyPanelLine.Height);
            MyLineX = MyLineX + MyPanelLine.Width;
            if (MyMaxWidth < MyLineX)
            {
                MyMaxWidth = MyLineX;
            }
            if (UseEnd)
            {
                MyLineX = MyPadding.Left + MyControlPadding.Left;
                MyLineY = MyLineY + MyPanelLine.Height;
            }
        }

        /// <summary>
        /// Same placement pattern as the other single-control helpers: optional top padding, a
        /// horizontal gap of DistanceX, then either the right-margin overload of AddControl
        /// (UseSize) or the control's own size, then the cursor and MyMaxWidth update and, with
        /// UseEnd, a move to the next row. Used for the font information label, whose initial text
        /// SetFontNameSize replaces.
        /// </summary>
        void InstallLable(bool UseBegin, bool UseEnd, bool UseSize, int DistanceX, int Index, string Text, string TipText, int LanguageIndex, int TipLanguageIndex)
        {
            TDLabelControl NewControl = new TDLabelControl(true, (TDControlStyle.Back | TDControlStyle.Text), (LanguageIndex == -1 ? Text : MyLanguage[LanguageIndex]), (TipLanguageIndex == -1 ? TipText : MyLanguage[TipLanguageIndex]));
            MyLabelArray[Index] = NewControl;
            if (UseBegin)
            {
                MyLineY = MyLineY + MyControlPadding.Top;
            }
            MyLineX = MyLineX + DistanceX;
            if (UseSize)
            {
                AddControl(true, MyPadding.Right + MyControlPadding.Right, NewControl, new Point(MyLineX, MyLineY), NewControl.Height);
            }
            else
            {
                AddControl(true, NewControl, new Point(MyLineX, MyLineY), NewControl.Size);
            }
            MyLineX = MyLineX + NewControl.Width;
            if (MyMaxWidth < MyLineX)
            {
                MyMaxWidth = MyLineX;
            }
            if (UseEnd)
            {
                MyLineX = MyPadding.Left + MyControlPadding.Left;
                MyLineY = MyLineY + NewControl.Height;
            }
        }
        void InstallValueText(bool UseBegin, bool UseEnd, bool UseSize, bool UseEmpty, int DistanceX, int Index, string Text, int TextLength)
        {
            TDValueControl NewControl = new TDValueControl();
            NewControl.ValueEvent += Value_ValueEvent;
            NewControl.ChangingEvent += Value_ChangingEvent;
            NewControl.Index = Index;
            NewControl.SetValue(true, false, false, TypeCode.String, Text, null, TextLength, null, null);
            NewControl.SetButtonVisible(false, false, false, false, false);
            NewControl.UseStringEmpty = UseEmpty;
            NewControl.UsePressEnter = false;
            MyValueArray[Index] = NewControl;
            if (UseBegin)
            {
                MyLineY = MyLineY + MyControlPadding.Top;
            }
            MyLineX = MyLineX + DistanceX;
            if (UseSize)
            {
                AddControl(true, MyPadding.Right + MyControlPadding.Right, NewControl, new Point(MyLineX, MyLineY), NewControl.Height);
            }
            else
            {
                AddControl(true, NewControl, new Point(MyLineX, MyLineY), NewControl.Size);
            }
            MyLineX = MyLineX + NewControl.Width;
            if (MyMaxWidth < MyLineX)
            {
                MyMaxWidth = MyLineX;
            }
            if (UseEnd)
            {
                MyLineX = MyPadding.Left + MyControlPadding.Left;
                MyLineY = MyLineY + NewControl.Height;
            }
        }
        void InstallValueInt32(bool UseBegin, bool UseEnd, bool UseSize, bool UseStep, int DistanceX, int Index, int Value, int Min, int Max)
        {
            TDValueControl NewControl = new TDValueControl();
            NewControl.ValueEvent += Value_ValueEvent;
            NewControl.StepEvent += Value_StepEvent;
            NewControl.Index = Index;
            NewControl.SetValue(true, false, false, TypeCode.Int32, Value, Min, Max, null, UseStep ? 1 : 0);
            NewControl.SetButtonVisible(UseStep, false, false, false, false);
            NewControl.UsePressEnter = false;
            MyValueArray[Index] = NewControl;
            if (UseBegin)
            {
                MyLineY = MyLineY + MyControlPadding.Top;
            }
            MyLineX = MyLineX + DistanceX;
            if (UseSize)
            {
                AddControl(true, MyPadding.Right + MyControlPadding.Right, NewControl, new Point(MyLineX, MyLineY), NewControl.Height);
            }
            else
            {
                AddControl(true, NewControl, new Point(MyLineX, MyLineY), NewControl.Size);
            }
            MyLineX = MyLineX + NewControl.Width;
            if (MyMaxWidth < MyLineX)
            {
                MyMaxWidth = MyLineX;
            }
            if (UseEnd)
            {
                MyLineX = MyPadding.Left + MyControlPadding.Left;
                MyLineY = MyLineY + NewControl.Height;
            }
        }
        /// <summary>
        /// Image button from the symbol strip, placed by the same cursor rules as InstallLable; it
        /// always takes its own size, so there is no UseSize.
        /// </summary>
        void InstallButtonImage(bool UseBegin, bool UseEnd, int DistanceX, int Index, int SymbolIndex, string TipText, int TipLanguageIndex)
        {
            TDButtonControl NewControl = new TDButtonControl(true, MySymbolImage, MySymbolSize, SymbolIndex);
            NewControl.TipText = (TipLanguageIndex == -1 ? TipText : MyLanguage[TipLanguageIndex]);
            NewControl.ClickEvent += Button_ClickEvent;
            NewControl.Index = Index;
            MyButtonArray[Index] = NewControl;
            if (UseBegin)
            {
                MyLineY = MyLineY + MyControlPadding.Top;
            }
            MyLineX = MyLineX + DistanceX;
            AddControl(true, NewControl, new Point(MyLineX, MyLineY), NewControl.Size);
            MyLineX = MyLineX + NewControl.Width;
            if (MyMaxWidth < MyLineX)
            {
                MyMaxWidth = MyLineX;
            }
            if (UseEnd)
            {
                MyLineX = MyPadding.Left + MyControlPadding.Left;
                MyLineY = MyLineY + NewControl.Height;
            }
        }
        void InstallButtonColor(bool UseBegin, bool UseEnd, int DistanceX, int Index, uint Color, string TipText, int TipLanguageIndex)
        {
            TDButtonControl NewControl = new TDButtonControl(true, Color, 0xFFF4F4F4u, TDDrawColor.GrayLight);
            NewControl.TipText = (TipLanguageIndex == -1 ? TipText : MyLanguage[TipLanguageIndex]);
            NewControl.ClickEvent += Button_ClickEvent;
            NewControl.Index = Index;
            MyButtonArray[Index] = NewControl;
            if (UseBegin)
            {
                MyLineY = MyLineY + MyControlPadding.Top;
            }
            MyLineX = MyLineX + DistanceX;
            AddControl(true, NewControl, new Point(MyLineX, MyLineY), NewControl.Size);
            MyLineX = MyLineX + NewControl.Width;
            if (MyMaxWidth < MyLineX)
            {
                MyMaxWidth = MyLineX;
            }
            if (UseEnd)
            {
                MyLineX = MyPadding.Left + MyControlPadding.Left;
                MyLineY = MyLineY + NewControl.Height;
            }
        }
        void InstallButtonText(bool UseBegin, bool UseEnd, int DistanceX, int Index, string Text, string TipText, int LanguageIndex, int TipLanguageIndex)
        {
            TDButtonControl NewControl = new TDButtonControl(true, (LanguageIndex == -1 ? Text : MyLanguage[LanguageIndex]), 15);
            NewControl.Index = Index;
            NewControl.TipText = (TipLanguageIndex == -1 ? TipText : MyLanguage[TipLanguageIndex]);
            NewControl.ClickEvent += Button_ClickEvent;
            NewControl.Index = Index;
            MyButtonArray[Index] = NewControl;
            if (UseBegin)
            {
                MyLineY = MyLineY + MyControlPadding.Top;
            }
            MyLineX = MyLineX + DistanceX;
            AddControl(true, NewControl, new Point(MyLineX, MyLineY), NewControl.Size);
            MyLineX = MyLineX + NewControl.Width;
            if (MyMaxWidth < MyLineX)
            {
                MyMaxWidth = MyLineX;
            }
            if (UseEnd)
            {
                MyLineX = MyPadding.Left + MyControlPadding.Left;
                MyLineY = MyLineY + NewControl.Height;
            }
        }
        /// <summary>
        /// Places a control built elsewhere with an explicit size. With UseSize only Size.Height
        /// goes to AddControl and the width is left to the right margin, so a width of 0, as for
        /// the font list, advances MyLineX by 0.
        /// </summary>
        void InstallControl(bool UseBegin, bool UseEnd, bool UseSize, int DistanceX, TDDrawControl Control, Size Size)
        {
            if (UseBegin)
            {
                MyLineY = MyLineY + MyControlPadding.Top;
            }
            MyLineX = MyLineX + DistanceX;
            if (UseSize)
            {
                AddControl(true, MyPadding.Right + MyControlPadding.Right, Control, new Point(MyLineX, MyLineY), Size.Height);
            }
            else
            {
                AddControl(true, Control, new Point(MyLineX, MyLineY), Size);
            }
            MyLineX = MyLineX + Size.Width;
            if (MyMaxWidth < MyLineX)
            {
                MyMaxWidth = MyLineX;
            }
            if (UseEnd)
            {
                MyLineX = MyPadding.Left + MyControlPadding.Left;
                MyLineY = MyLineY + Size.Height;
            }
        }
        /// <summary>
        /// Like InstallControl, but the control is added with bottom alignment and a bottom margin
        /// of the panel plus control padding; with UseSize it also takes right alignment and a
        /// right margin, otherwise no right alignment and a right margin of 0. Used for the user
        /// palette, the last control placed.
        /// </summary>
        void InstallControlBottom(bool UseBegin, bool UseEnd, bool UseSize, int DistanceX, TDDrawControl Control, Size Size)
        {
            if (UseBegin)
            {
                MyLineY = MyLineY + MyControlPadding.Top;
            }
            MyLineX = MyLineX + DistanceX;
            if (UseSize)
            {
                AddControl(true,
                    TDHorizontalAlignment.Left, TDVerticalAlignment.Top, TDHorizontalAlignment.Right, TDVerticalAlignment.Bottom,
                    MyLineX, MyLineY, MyPadding.Right + MyControlPadding.Right, MyPadding.Bottom + MyControlPadding.Bottom, Control, Size);
            }
            else
            {
                AddControl(true, TDHorizontalAlignment.Left, TDVerticalAlignment.Top, TDHorizontalAlignment.None, TDVerticalAlignment.Bottom,
                    MyLineX, MyLineY, 0, MyPadding.Bottom + MyControlPadding.Bottom, Control, Size);
            }
            MyLineX = MyLineX + Size.Width;
            if (MyMaxWidth < MyLineX)
            {
                MyMaxWidth = MyLineX;
            }
            if (UseEnd)
            {
                MyLineX = MyPadding.Left + MyControlPadding.Left;
                MyLineY = MyLineY + Size.Height;
            }
        }

        void InstallImage(bool UseBegin, bool UseEnd, int DistanceX, int Index, int SymbolIndex, string TipText, int TipLanguageIndex)
        {
            int ZoomWidth = TDGlobalSetting.ZoomInt32Min(1);
            TDImageControl NewControl = new TDImageControl(true, TDDrawMode.Middle, ZoomWidth, TDGlobalSetting.ZoomInt32(28), (TipLanguageIndex == -1 ? TipText : MyLanguage[TipLanguageIndex]));
            NewControl.ImageStrip = MySymbolImage;
            NewControl.ImageSize = MySymbolSize;
            NewControl.ImageIndex = SymbolIndex;
            MyImageArray[Index] = NewControl;
            if (UseBegin)
            {
                MyLineY = MyLineY + MyControlPadding.Top;
            }
            MyLineX = MyLineX + DistanceX;
            AddControl(true, NewControl, new Point(MyLineX, MyLineY), NewControl.Size);
            MyLineX = MyLineX + NewControl.Width;
            if (MyMaxWidth < MyLineX)
            {
                MyMaxWidth = MyLineX;
            }
            if (UseEnd)
            {
                MyLineX = MyPadding.Left + MyControlPadding.Left;
                MyLineY = MyLineY + NewControl.Height;
            }
        }

        /// <summary>
        /// The *Line helpers only create the control, register it in its array with its Index and
        /// hand it to the current panel line, which spaces it by DistanceX; InstallLineEnd
        /// positions the whole line, so they must be called between InstallLine and InstallLineEnd.
        /// </summary>
        void InstallButtonImageLine(int DistanceX, int Index, int SymbolIndex, string TipText, int TipLanguageIndex)
        {
            TDButtonControl NewControl = new TDButtonControl(true, MySymbolImage, MySymbolSize, SymbolIndex);
            NewControl.TipText = (TipLanguageIndex == -1 ? TipText : MyLanguage[TipLanguageIndex]);
            NewControl.ClickEvent += Button_ClickEvent;
            NewControl.Index = Index;
            MyButtonArray[Index] = NewControl;
            MyPanelLine.AddControl(false, DistanceX, NewControl, NewControl.Width);
        }
        void InstallButtonColorLine(int DistanceX, int Index, uint Color, string TipText, int TipLanguageIndex)
        {
            TDButtonControl NewControl = new TDButtonControl(true, Color, 0xFFD8D8D8u, TDDrawColor.GrayLight);
            NewControl.TipText = (TipLanguageIndex == -1 ? TipText : MyLanguage[TipLanguageIndex]);
            NewControl.ClickEvent += Button_ClickEvent;
            NewControl.Index = Index;
            MyButtonArray[Index] = NewControl;
            MyPanelLine.AddControl(false, DistanceX, NewControl, NewControl.Width);
        }
        /// <summary>
        /// Color button that also shows alpha; SetTextColor later replaces its initial color with
        /// the picture's text color.
        /// </summary>
        void InstallButtonColorAlphaLine(int DistanceX, int Index, uint Color, string TipText, int TipLanguageIndex)
        {
            TDButtonControl NewControl = new TDButtonControl(true, Color, 0xFFD8D8D8u, TDDrawColor.GrayLight);
            NewControl.ShowAlpha = true;
            NewControl.ButtonColor = Color;
            NewControl.TipText = (TipLanguageIndex == -1 ? TipText : MyLanguage[TipLanguageIndex]);
            NewControl.ClickEvent += Button_ClickEvent;
            NewControl.Index = Index;
            MyButtonArray[Index] = NewControl;
            MyPanelLine.AddControl(false, DistanceX, NewControl, NewControl.Width);
        }

        /// <summary>
        /// Text box for the single-line text: the Index routes both ValueEvent and ChangingEvent,
        /// and ChangingEvent is what keeps the apply button's enabled state in step with typing.
        /// </summary>
        void InstallValueTextLine(bool UseSize, bool UseEmpty, int DistanceX, int Index, string Text, int TextLength)
        {
            TDValueControl NewControl = new TDValueControl();
            NewControl.ValueEvent += Value_ValueEvent;
            NewControl.ChangingEvent += Value_ChangingEvent;
            NewControl.Index = Index;
            NewControl.SetValue(true, false, false, TypeCode.String, Text, null, TextLength, null, null);
            NewControl.SetButtonVisible(false, false, false, false, false);
            NewControl.UseStringEmpty = UseEmpty;
            NewControl.UsePressEnter = false;
            MyValueArray[Index] = NewControl;
            MyPanelLine.AddControl(UseSize, DistanceX, NewControl, NewControl.Width);
        }
        /// <summary>
        /// Integer box whose step is 1 with UseStep and 0 otherwise; its StepEvent reports steps
        /// and their end, which Value_StepEvent tells apart by Ended.
        /// </summary>
        void InstallValueInt32Line(bool UseSize, bool UseStep, int DistanceX, int Index, int Value, int Min, int Max)
        {
            TDValueControl NewControl = new TDValueControl();
            NewControl.ValueEvent += Value_ValueEvent;
            NewControl.StepEvent += Value_StepEvent;
            NewControl.Index = Index;
            NewControl.SetValue(true, false, false, TypeCode.Int32, Value, Min, Max, null, UseStep ? 1 : 0);
            NewControl.SetButtonVisible(UseStep, false, false, false, false);
            NewControl.UsePressEnter = false;
            MyValueArray[Index] = NewControl;
            MyPanelLine.AddControl(UseSize, DistanceX, NewControl, NewControl.Width);
        }
        /// <summary>
        /// Decimal variant with an explicit step, used for the rotation angle with a step of 0.1.
        /// </summary>
        void InstallValueDecimalLine(bool UseSize, bool UseStep, int DistanceX, int Index, decimal Value, decimal Min, decimal Max, decimal Step)
        {
            TDValueControl NewControl = new TDValueControl();
            NewControl.ValueEvent += Value_ValueEvent;
            NewControl.StepEvent += Value_StepEvent;
            NewControl.Index = Index;
            NewControl.SetValue(true, false, false, TypeCode.Decimal, Value, Min, Max, null, Step);
            NewControl.SetButtonVisible(UseStep, false, false, false, false);
            NewControl.UsePressEnter = false;
            MyValueArray[Index] = NewControl;
            MyPanelLine.AddControl(UseSize, DistanceX, NewControl, NewControl.Width);
        }

        /// <summary>
        /// Symbol image on a line; its array slot lets SetSettingRotationAngle enable and disable
        /// it.
        /// </summary>
        void InstallImageLine(int DistanceX, int Index, int SymbolIndex, string TipText, int TipLanguageIndex)
        {
            int ZoomWidth = TDGlobalSetting.ZoomInt32Min(1);
            TDImageControl NewControl = new TDImageControl(true, TDDrawMode.Middle, ZoomWidth, TDGlobalSetting.ZoomInt32(28), (TipLanguageIndex == -1 ? TipText : MyLanguage[TipLanguageIndex]));
            NewControl.ImageStrip = MySymbolImage;
            NewControl.ImageSize = MySymbolSize;
            NewControl.ImageIndex = SymbolIndex;
            MyImageArray[Index] = NewControl;
            MyPanelLine.AddControl(false, DistanceX, NewControl, NewControl.Width);
        }

        void InstallLableLine(bool UseSize, int DistanceX, int Index, string Text, string TipText, int LanguageIndex, int TipLanguageIndex)
        {
            TDLabelControl NewControl = new TDLabelControl(true, (TDControlStyle.Back | TDControlStyle.Text), (LanguageIndex == -1 ? Text : MyLanguage[LanguageIndex]), (TipLanguageIndex == -1 ? TipText : MyLanguage[TipLanguageIndex]));
            MyLabelArray[Index] = NewControl;
            MyPanelLine.AddControl(UseSize, DistanceX, NewControl, NewControl.Width);
        }

        /// <summary>
        /// The color palette reports RGB choices by click and press, the alpha palette alpha
        /// choices; the handlers combine each with the other palette's current value.
        /// </summary>
        void InstallColorPalette()
        {
            MyColorPalette = new WelsaTroColorControl(true);
            MyColorPalette.ColorClickEvent += ColorPalette_ColorClickEvent;
            MyColorPalette.ColorPressEvent += ColorPalette_ColorPressEvent;
        }
        void InstallAlphaPalette()
        {
            MyAlphaPalette = new WelsaTroColorControl(true);
            MyAlphaPalette.ShowAlpha = true;
            MyAlphaPalette.AlphaClickEvent += AlphaPalette_AlphaClickEvent;
            MyAlphaPalette.AlphaPressEvent += AlphaPalette_AlphaPressEvent;
        }
        void InstallUserPalette()
        {
            MyUserPalette = new WelsaTroPaletteControl();
            MyUserPalette.SelectEvent += UserPalette_SelectEvent;
        }

        /// <summary>
        /// Builds the user font list with five columns: a narrow image column, the sortable name,
        /// then size, preview and style columns whose headers are blank text with tip texts.
        /// Sorting is handed to Column_SortEvent. AddFontRow fills sub-items in the same order, so
        /// ItemList[1] is the name and ItemList[2] the size, which ColumnSortName depends on.
        /// </summary>
        void InstallColumn()
        {
            MyColumn = new TDColumnControl();
            MyColumn.UseNoUnselected = true;
            MyColumn.SelectEvent += Column_SelectEvent;
            MyColumn.SortEvent += Column_SortEvent;
            int ZoomSize = TDGlobalSetting.ZoomInt32(20);
            MyColumn.ImageStrip = TDGlobalSetting.ZoomImage(Properties.Resources.ImageTextColumnSmall, Properties.Resources.ImageTextColumnMiddle, Properties.Resources.ImageTextColumnLarge, 20, 20);
            MyColumn.ImageMode = TDDrawMode.Middle;
            // The row image is centred vertically: with a row height of 26 and a zoomed size of 20
            // it starts at y = (26 - 20) / 2 = 3.
            MyColumn.ImageStripRect = new Rectangle(TDGlobalSetting.ZoomInt32(3), (MyColumn.RowHeight - ZoomSize) / 2, ZoomSize, ZoomSize);

            MyColumn.AddColumnItem(new TDColumnItem(TDGlobalSetting.ZoomInt32(24) - MyColumn.ColumnTextPadding.Horizontal + 1, MyLanguage[WelsaTroLanguage.PicturePaintTextPanelColumnTipOK], null));
            MyColumn.AddColumnItem(new TDColumnItem(TDColumnStyleFlags.Text | TDColumnStyleFlags.Sorted, MyLanguage[WelsaTroLanguage.PicturePaintTextPanelColumnName], null));
            MyColumn.AddColumnItem(new TDColumnItem(TDColumnStyleFlags.Text, "  ", MyLanguage[WelsaTroLanguage.PicturePaintTextPanelColumnTipSize], null));
            MyColumn.AddColumnItem(new TDColumnItem(TDColumnStyleFlags.Text, "       ", MyLanguage[WelsaTroLanguage.PicturePaintTextPanelColumnTipPreview], null));
            MyColumn.AddColumnItem(new TDColumnItem(TDColumnStyleFlags.Text, "  ", MyLanguage[WelsaTroLanguage.PicturePaintTextPanelColumnTipStyles], null));
            MyColumn.ColumnAutoSize();
            MyColumn.UpdateList();
        }

        /// <summary>
        /// Lays out six groups from top to bottom: rotation settings, text, font, color, user fonts
        /// and user colors. Only the first uses UseBottom; the last is closed with
        /// InstallGroupBottom. Initial values given here, such as 359, 999 and the sample text, are
        /// overwritten from the picture when InstallItem runs.
        /// </summary>
        void InstallPanel()
        {
            int PreSpace = TDGlobalSetting.ZoomInt32(5);
            int ZoomSpace = TDGlobalSetting.ZoomInt32(10);

            InstallGroup(true, Group_Setting, null, null, WelsaTroLanguage.PicturePaintTextPanelGroupSetting, 0);

            InstallLine();
            InstallImageLine(0, Image_SettingRotateAngle, Symbol_RotationAngle, null, WelsaTroLanguage.PicturePaintTextPanelImageTipRotation);
            // Angle box from 0 to 360 in steps of 0.1, then the lever toggle and a lever length
            // box from 5 to 2000 in steps of 1.
            InstallValueDecimalLine(true, true, 0, Value_SettingRotateAngle, 359m, 0m, 360.0m, 0.1m);
            InstallButtonImageLine(PreSpace, Button_SettingRotateLever, Symbol_LeverLength, null, WelsaTroLanguage.PicturePaintTextPanelButtonTipRotateLever);
            InstallValueInt32Line(true, true, 0, Value_SettingRotateLever, 999, 5, 2000);
            InstallLineEnd(true, true);

            InstallGroupEnd(ZoomSpace);

            InstallGroup(false, Group_Text, null, null, WelsaTroLanguage.PicturePaintTextPanelGroupText, 0);

            InstallButtonImage(false, true, 0, Button_TextMulti, Symbol_MultiText, null, WelsaTroLanguage.PicturePaintTextPanelButtonTipTextEdit);

            InstallLine();
            // Single-line text box with a TextLength of 1000, followed on the same line by the
            // apply button.
            InstallValueTextLine(true, true, 0, Value_TextLine, "12345678901234567890", 1000);
            InstallButtonImageLine(0, Button_TextApply, Symbol_Apply, null, WelsaTroLanguage.PicturePaintTextPanelButtonTipTextApply);
            InstallLineEnd(true, true);

            InstallGroupEnd(PreSpace);

            InstallGroup(false, Group_Font, null, null, WelsaTroLanguage.PicturePaintTextPanelGroupFont, 0);

            InstallLine();
            InstallButtonImageLine(0, Button_FontInsert, Symbol_Insert, null, WelsaTroLanguage.PicturePaintTextPanelButtonTipFontInsert);
            InstallButtonImageLine(ZoomSpace, Button_FontChoose, Symbol_Font, null, WelsaTroLanguage.PicturePaintTextPanelButtonTipFontChoose);
            // Font size box from 1 to 999; the font name label goes on its own row below this
            // line.
            InstallValueInt32Line(true, true, 0, Value_FontSize, 999, 1, 999);
            InstallLineEnd(false, true);
            InstallLable(true, true, true, 0, Label_FontName, "12345678901234567890", null, -1, WelsaTroLanguage.PicturePaintTextPanelLabelTipFontInfo);

            InstallGroupEnd(PreSpace);
            
            InstallGroup(false, Group_Color, null, null, WelsaTroLanguage.PicturePaintTextPanelGroupColor, 0);

            InstallLine();
            InstallButtonImageLine(0, Button_ColorInsert, Symbol_Insert, null, WelsaTroLanguage.PicturePaintTextPanelButtonTipColorInsert);
            InstallButtonColorAlphaLine(ZoomSpace, Button_ColorChoose, uint.MaxValue, null, WelsaTroLanguage.PicturePaintTextPanelButtonTipColorChoose);
            InstallLineEnd(false, true);

            // Both palettes are created before placement because InstallControl needs their sizes;
            // the alpha palette is placed above the color palette.
            InstallAlphaPalette();
            InstallColorPalette();
            InstallControl(true, true, true, 0, MyAlphaPalette, MyAlphaPalette.Size);
            InstallControl(true, true, true, 0, MyColorPalette, MyColorPalette.Size);

            InstallGroupEnd(ZoomSpace);

            InstallGroup(false, Group_UserFont, null, null, WelsaTroLanguage.PicturePaintTextPanelGroupUserFont, 0);

            InstallButtonImage(false, true, 0, Button_UserFontRemove, Symbol_Remove, null, WelsaTroLanguage.PicturePaintTextPanelButtonTipUserFontRemove);
            InstallColumn();
            // The font list gets a width of 0, its width being left to the right margin, and a
            // height for its header plus seven rows: a header of 24 and rows of 22 give 24 + 22 *
            // 7 = 178.
            InstallControl(true, true, true, 0, MyColumn, new Size(0, MyColumn.ColumnHeight + MyColumn.RowHeight * 7));

            InstallGroupEnd(PreSpace);

            InstallGroup(false, Group_UserColor, null, null, WelsaTroLanguage.PicturePaintTextPanelGroupUserColor, 0);

            InstallButtonImage(false, true, 0, Button_UserColorCopy, Symbol_MultiSelect, null, WelsaTroLanguage.PicturePaintTextPanelButtonTipUserColorSelection);
            InstallUserPalette();
            InstallControlBottom(true, true, true, 0, MyUserPalette, TDGlobalSetting.ZoomSize(50, 100));

            InstallGroupBottom();

            // The minimum size adds the right paddings to the widest right edge and the bottom
            // padding to the final cursor, which InstallGroupBottom has already moved past the
            // last group's bottom control padding.
            MyMinimumSize = new Size(MyMaxWidth + MyPadding.Right + MyControlPadding.Right, MyLineY + MyPadding.Bottom);
            MySpliterSize = MyMinimumSize.Width;
        }

        /// <summary>
        /// Finds by a linear scan the first font list row whose Tag equals the item's key string
        /// for the font, or returns null for a null font or no match. Needs MyPaintItem set, since
        /// the key comes from it.
        /// </summary>
        TDRowItem GetRowItem(TDDrawFont Font)
        {
            if (Font == null)
            {
                return null;
            }
            string KeyString = MyPaintItem.GetFontKeyString(Font);
            foreach (TDRowItem RowItem in MyColumn)
            {
                if ((string)RowItem.Tag == KeyString)
                {
                    return RowItem;
                }
            }

            return null;
        }
        /// <summary>
        /// Builds the display text for a style: bold or normal text first, then italic, underline
        /// and strikeout appended with ", " in that order, so Italic | Underline gives the normal
        /// text, the italic text and the underline text.
        /// </summary>
        string GetStyleString(FontStyle Style)
        {
            string Text;

            if ((Style & FontStyle.Bold) == FontStyle.Bold)
            {
                Text = MyLanguage[WelsaTroLanguage.PicturePaintTextPanelStyleBold];
            }
            else
            {
                Text = MyLanguage[WelsaTroLanguage.PicturePaintTextPanelStyleNormal];
            }
            if ((Style & FontStyle.Italic) == FontStyle.Italic)
            {
                Text += ", " + MyLanguage[WelsaTroLanguage.PicturePaintTextPanelStyleItalic];
            }
            if ((Style & FontStyle.Underline) == FontStyle.Underline)
            {
                Text += ", " + MyLanguage[WelsaTroLanguage.PicturePaintTextPanelStyleUnderline];
            }
            if ((Style & FontStyle.Strikeout) == FontStyle.Strikeout)
            {
                Text += ", " + MyLanguage[WelsaTroLanguage.PicturePaintTextPanelStyleStrikeout];
            }
            return Text;
        }
        /// <summary>
        /// Adds one row for a font key and returns it. With a font, the row shows its name, size, a
        /// preview and its style, with image index 0. Without one, the key itself is parsed as
        /// name|size|style, the preview cell stays empty and the image index is 1. Both branches
        /// store an int size in the size cell's Tag for ColumnSortName.
        /// </summary>
        TDRowItem AddFontRow(string KeyString, TDDrawFont Font)
        {
            TDRowItem RowItem = new TDRowItem(KeyString);
            if (Font == null)
            {
                try
                {
                    // A key such as "Name|12|3" gives the name "Name", size text "12" and style 3,
                    // which is Bold | Italic. Fewer than three parts, a size that is not a whole
                    // number ("12.5") or a style outside a byte throws, and the catch returns null
                    // before the row is added to the list.
                    string[] KeyArray = KeyString.Split('|');
                    RowItem.AddRowSelectableImage(null, 1);
                    RowItem.AddRowSelectableText(KeyArray[0]);
                    RowItem.AddRowSelectableText(KeyArray[1]);
                    RowItem.AddRowSelectableEmpty();
                    RowItem.AddRowSelectableText(GetStyleString((FontStyle)byte.Parse(KeyArray[2])));
                    RowItem.ItemList[2].Tag = int.Parse(KeyArray[1]);
                }
                catch (Exception)
                {
                    return null;
                }
            }
            else
            {
                RowItem.AddRowSelectableImage(null, 0);
                RowItem.AddRowSelectableText(Font.Name);
                RowItem.AddRowSelectableText(Font.Size.ToString());
                // The preview uses the font's family and style at the menu font's size in pixels,
                // not at the font's own size.
                RowItem.AddRowSelectableFontText(new TDDrawFont(Font.Family, TDDrawFont.MenuFont.Size, Font.Style, GraphicsUnit.Pixel), "abcdefg ABCDEFG 12345");
                RowItem.AddRowSelectableText(GetStyleString(Font.Style));
                // Convert.ToInt32 rounds to the nearest integer with ties to even, so a size of
                // 10.5 is tagged 10 and 11.5 is tagged 12, while the size text keeps the exact
                // value.
                RowItem.ItemList[2].Tag = Convert.ToInt32(Font.Size);
            }
            MyColumn.AddRowItem(RowItem);
            return RowItem;
        }

        /// <summary>
        /// Shows the picture's rotation angle rounded to two decimals: 45.678 becomes 4567.8, then
        /// 4568, then 45.68. The box and its image are enabled only while the preview is shown and
        /// the rotation tool is active, but the value is written either way.
        /// </summary>
        void SetSettingRotationAngle(bool UpdatePaint)
        {
            int AngleValue = Convert.ToInt32(MyPicture.TextRotationAngle * 100);
            decimal AngleDecimal = (decimal)AngleValue / 100;
            if (MyPicture.ShowPreview && MyPicture.TextToolIndex == WelsaTroControl.TextToolIndex_Rotation)
            {
                MyImageArray[Image_SettingRotateAngle].Enabled = true;
                MyValueArray[Value_SettingRotateAngle].Enabled = true;
            }
            else
            {
                MyImageArray[Image_SettingRotateAngle].Enabled = false;
                MyValueArray[Value_SettingRotateAngle].Enabled = false;
            }
            MyValueArray[Value_SettingRotateAngle].Value = AngleDecimal;
            if (UpdatePaint)
            {
                MyImageArray[Image_SettingRotateAngle].UpdatePaint();
                MyValueArray[Value_SettingRotateAngle].UpdatePaint();
            }
        }
        /// <summary>
        /// Mirrors the lever visibility into the toggle and the lever length into its box, enabling
        /// both under the same preview and rotation-tool condition as the angle.
        /// </summary>
        void SetSettingRotateLever(bool UpdatePaint)
        {
            if (MyPicture.ShowPreview && MyPicture.TextToolIndex == WelsaTroControl.TextToolIndex_Rotation)
            {
                MyButtonArray[Button_SettingRotateLever].Enabled = true;
                MyValueArray[Value_SettingRotateLever].Enabled = true;
            }
            else
            {
                MyButtonArray[Button_SettingRotateLever].Enabled = false;
                MyValueArray[Value_SettingRotateLever].Enabled = false;
            }
            MyButtonArray[Button_SettingRotateLever].Selected = MyPicture.ShowTextRotationLever;
            MyValueArray[Value_SettingRotateLever].Value = MyPicture.TextLeverLength;
            if (UpdatePaint)
            {
                MyButtonArray[Button_SettingRotateLever].UpdatePaint();
                MyValueArray[Value_SettingRotateLever].UpdatePaint();
            }
        }
        /// <summary>
        /// Clears the single-line text and disables apply, since there is nothing to insert.
        /// </summary>
        void SetTextLineEmpty(bool UpdatePaint)
        {
            MyValueArray[Value_TextLine].Value = string.Empty;
            MyButtonArray[Button_TextApply].Enabled = false;
            if (UpdatePaint)
            {
                MyValueArray[Value_TextLine].UpdatePaint();
                MyButtonArray[Button_TextApply].UpdatePaint();
            }
        }
        /// <summary>
        /// Shows text taken from the picture; apply is enabled only for non-empty text.
        /// </summary>
        void SetTextLine(bool UpdatePaint, string Text)
        {
            MyValueArray[Value_TextLine].Value = Text;
            MyButtonArray[Button_TextApply].Enabled = Text == string.Empty ? false : true;
            if (UpdatePaint)
            {
                MyValueArray[Value_TextLine].UpdatePaint();
                MyButtonArray[Button_TextApply].UpdatePaint();
            }
        }
        /// <summary>
        /// Shows the picture's font as a size and as "name, size, style" in the label. With no font
        /// the size box shows 1 and is disabled and the label is emptied; ValueFontSize
        /// dereferences the font, so the box has to stay disabled then. The size box gets the
        /// rounded integer size, as in AddFontRow.
        /// </summary>
        void SetFontNameSize(bool UpdatePaint)
        {
            if (MyPicture.TextFont == null)
            {
                MyValueArray[Value_FontSize].Value = 1;
                MyValueArray[Value_FontSize].Enabled = false;
                MyLabelArray[Label_FontName].Text = string.Empty;
            }
            else
            {
                TDDrawFont Font = MyPicture.TextFont;
                MyValueArray[Value_FontSize].Value = Convert.ToInt32(Font.Size);
                MyValueArray[Value_FontSize].Enabled = true;
                MyLabelArray[Label_FontName].Text = Font.Name + ", " + Font.Size + ", " + GetStyleString(Font.Style);
            }
            if (UpdatePaint)
            {
                MyValueArray[Value_FontSize].UpdatePaint();
                MyLabelArray[Label_FontName].UpdatePaint();
            }
        }
        /// <summary>
        /// Selects and centres the list row for the picture's font and enables removal, or clears
        /// the selection and disables removal when the font is null or has no row.
        /// </summary>
        void SetFontSelectRow(bool UpdatePaint)
        {
            TDRowItem RowItem = GetRowItem(MyPicture.TextFont);
            if (RowItem == null)
            {
                MyColumn.ClearSelectList();
                SetUserFontRemoveEnabled(UpdatePaint, false);
            }
            else
            {
                MyColumn.SelectRow(true, RowItem, TDVerticalAlignment.Center);
                SetUserFontRemoveEnabled(UpdatePaint, true);
            }
            if (UpdatePaint)
            {
                MyColumn.UpdatePaint();
            }
        }
        void SetUserFontRemoveEnabled(bool UpdatePaint, bool Enabled)
        {
            MyButtonArray[Button_UserFontRemove].Enabled = Enabled;
            if (UpdatePaint)
            {
                MyButtonArray[Button_UserFontRemove].UpdatePaint();
            }
        }
        void SetUserColorCopySelected(bool UpdatePaint, bool Selected)
        {
            MyButtonArray[Button_UserColorCopy].Selected = Selected;
            if (UpdatePaint)
            {
                MyButtonArray[Button_UserColorCopy].UpdatePaint();
            }
        }
        /// <summary>
        /// UpdateButton and UpdatePalette choose which views take the color, and UpdatePaint
        /// repaints only those chosen. The palette handlers pass UpdatePalette false because the
        /// palette already shows the color the user picked.
        /// </summary>
        void SetTextColor(bool UpdatePaint, bool UpdateButton, bool UpdatePalette, uint Color)
        {
            if (UpdateButton)
            {
                MyButtonArray[Button_ColorChoose].ButtonColor = Color;
            }
            if (UpdatePalette)
            {
                MyAlphaPalette.Alpha = GetColorAlpha(Color);
                MyColorPalette.UpdateColor(Color);
            }
            if (UpdatePaint)
            {
                if (UpdateButton)
                {
                    MyButtonArray[Button_ColorChoose].UpdatePaint();
                }
                if (UpdatePalette)
                {
                    MyAlphaPalette.UpdatePaint();
                    MyColorPalette.UpdatePaint();
                }
            }
        }
        /// <summary>
        /// Leaves the user palette's multi-select copy mode if it is on, clearing its selection,
        /// hiding its tool button and unselecting the copy toggle, and then selects the given color
        /// as the single selection.
        /// </summary>
        void SetUserPaletteColor(bool UpdatePaint, uint Color)
        {
            if (MyUserPalette.UseMultiSelect)
            {
                MyUserPalette.ClearSelectList(false);
                MyUserPalette.UseMultiSelect = false;
                MyUserPalette.ShowToolButton = false;
                SetUserColorCopySelected(UpdatePaint, false);
            }
            MyUserPalette.SetSelectColor(true, false, Color);
            if (UpdatePaint)
            {
                MyUserPalette.UpdatePaint();
            }
        }

        /// <summary>
        /// Orders rows by name with string.CompareTo, which is culture-sensitive, and equal names
        /// by the int size in the size cell's Tag, so 9 sorts before 12 although the text "12"
        /// would compare first. Each row needs an int Tag there, which AddFontRow sets in both
        /// branches; the cast throws otherwise.
        /// </summary>
        int ColumnSortName(TDRowItem X, TDRowItem Y)
        {
            string Text1 = X.ItemList[1].Text;
            string Text2 = Y.ItemList[1].Text;
            if (Text1 == Text2)
            {
                int Size1 = (int)X.ItemList[2].Tag;
                int Size2 = (int)Y.ItemList[2].Tag;
                return Size1.CompareTo(Size2);
            }
            return (Text1.CompareTo(Text2));
        }

        /// <summary>
        /// Truncates the angle to two decimals, since decimal.ToInt32 drops the fraction: 12.345
        /// gives 1234.5, then 1234, then 12.34. The trimmed value is written back to the box so it
        /// shows what the picture receives, and UseStep tells the picture whether this is a step or
        /// a final value.
        /// </summary>
        void ValueSettingRotateAngle(bool UseStep, TDValueControl Sender, decimal Value)
        {
            int ValueInt = decimal.ToInt32(Value * 100);
            Value = (decimal)ValueInt / 100;
            Sender.Value = Value;
            MyPicture.UpdateTextRotationAngle(UseStep, decimal.ToDouble(Value));
        }
        void ValueSettingRotateLever(int Value)
        {
            MyPicture.UpdateTextLeverLength(Value);
        }
        /// <summary>
        /// Only the changing notifications act: an empty text disables apply and repaints, a
        /// non-empty text enables it and repaints only if it was disabled, so typing does not
        /// repaint the button on every key. A final value (UseChanging false) changes nothing.
        /// </summary>
        void ValueTextLine(bool UseChanging, string Value)
        {
            if (UseChanging)
            {
                if (Value == string.Empty)
                {
                    MyButtonArray[Button_TextApply].Enabled = false;
                    MyButtonArray[Button_TextApply].UpdatePaint();
                }
                else
                {
                    if (MyButtonArray[Button_TextApply].Enabled == false)
                    {
                        MyButtonArray[Button_TextApply].Enabled = true;
                        MyButtonArray[Button_TextApply].UpdatePaint();
                    }
                }
            }
        }
        /// <summary>
        /// Replaces the picture's font with one of the same family and style at the new pixel size.
        /// During stepping only the picture is updated; the label and the list selection follow
        /// when the final value arrives, since a font of the new size may match a different row or
        /// none.
        /// </summary>
        void ValueFontSize(bool UseStep, int Value)
        {
            TDDrawFont OldFont = MyPicture.TextFont;
            MyPicture.UpdateTextFont(UseStep, new TDDrawFont(OldFont.Family, Value, OldFont.Style, GraphicsUnit.Pixel));
            if (!UseStep)
            {
                SetFontNameSize(true);
                SetFontSelectRow(true);
            }
        }

        /// <summary>
        /// Flips the lever toggle and passes its new state to the picture.
        /// </summary>
        void ButtonSettingRotateLever(TDButtonControl Sender)
        {
            Sender.Selected = !Sender.Selected;
            MyPicture.UpdateTextLeverVisible(Sender.Selected);
        }
        /// <summary>
        /// Opens the multi-line text dialog with the picture's font and color, which reach
        /// MyFontTextArgs through the shared argument objects. On confirmation with at least one
        /// line the text is inserted, the panel reads font and color back from the picture rather
        /// than from the dialog, and the single-line text is cleared. Cancelling or an empty array
        /// leaves everything unchanged.
        /// </summary>
        void ButtonTextMulti(TDButtonControl Sender)
        {
            MyFontArgs.Font = MyPicture.TextFont;
            MyColorArgs.Color = MyPicture.TextColor;
            if (TDFontTextWindow.ShowDialog(MyFontTextArgs))
            {
                if (MyFontTextArgs.TextArray == null || MyFontTextArgs.TextArray.Length == 0)
                {
                    return;
                }
                MyPicture.InsertText(MyFontTextArgs.FontArgs.Font, MyFontTextArgs.TextArray, MyFontTextArgs.ColorArgs.Color);
                SetFontNameSize(true);
                SetFontSelectRow(true);
                SetTextColor(true, true, true, MyPicture.TextColor);
                SetUserPaletteColor(true, MyPicture.TextColor);
                SetTextLineEmpty(true);
            }
        }
        /// <summary>
        /// Inserts the single-line text; the button is disabled while that text is empty.
        /// </summary>
        void ButtonTextApply()
        {
            string Text = (string)MyValueArray[Value_TextLine].Value;
            MyPicture.InsertText(Text);
        }
        /// <summary>
        /// Toggles automatic font recording. Turning it on also records the current font at once:
        /// if the list has no row for it, the font is added to the item, a row is built and the
        /// list is resized and refreshed, and the row is then selected. Turning it off does nothing
        /// more; UpdateFontColumn checks the toggle.
        /// </summary>
        void ButtonFontInsert(TDButtonControl Sender)
        {
            Sender.Selected = !Sender.Selected;
            if (Sender.Selected == false)
            {
                return;
            }
            if (MyPicture.TextFont != null)
            {
                TDRowItem RowItem = GetRowItem(MyPicture.TextFont);
                if (RowItem == null)
                {
                    // When AddFont returns null, AddFontRow falls back to parsing the key string.
                    RowItem = AddFontRow(MyPaintItem.GetFontKeyString(MyPicture.TextFont), MyPaintItem.AddFont(MyPicture.TextFont));
                    MyColumn.ColumnAutoSize();
                    MyColumn.UpdateAutoSize();
                    MyColumn.UpdateList();
                }
                MyColumn.SelectRow(true, RowItem, TDVerticalAlignment.Center);
                MyColumn.UpdatePaint();
                SetUserFontRemoveEnabled(true, true);
            }
        }
        /// <summary>
        /// Opens the font dialog with the picture's font; on confirmation the font is applied as a
        /// final change and the label and list selection follow.
        /// </summary>
        void ButtonFontChoose()
        {
            MyFontArgs.Font = MyPicture.TextFont;
            if (TDFontWindow.ShowDialog(MyFontArgs))
            {
                MyPicture.UpdateTextFont(false, MyFontArgs.Font);
                SetFontNameSize(true);
                SetFontSelectRow(true);
            }
        }
        /// <summary>
        /// Toggles automatic color recording; turning it on adds the current text color to the
        /// item's palette at once, refreshes the user palette and selects that color there.
        /// UpdateUserPalette checks the same toggle.
        /// </summary>
        void ButtonColorInsert(TDButtonControl Sender)
        {
            Sender.Selected = !Sender.Selected;
            if (Sender.Selected == false)
            {
                return;
            }
            MyPaintItem.TextPaletteArgs.AddColor(MyPicture.TextColor);
            MyUserPalette.UpdateList();
            SetUserPaletteColor(true, MyPicture.TextColor);
        }
        /// <summary>
        /// Opens the color dialog with the picture's color and, on confirmation, applies it and
        /// updates the color button, both palettes and the user palette selection.
        /// </summary>
        void ButtonColorChoose()
        {
            MyColorArgs.Color = MyPicture.TextColor;
            if (TDColorWindow.ShowDialog(MyColorArgs))
            {
                MyPicture.UpdateTextColor(false, MyColorArgs.Color);
                SetTextColor(true, true, true, MyColorArgs.Color);
                SetUserPaletteColor(true, MyColorArgs.Color);
            }
        }
        /// <summary>
        /// Removes the selected row's font from the item by its key and drops the row;
        /// RowSelectItem is dereferenced, so a row must be selected. The button disables itself
        /// because its row is gone, and a later selection in Column_SelectEvent enables it again.
        /// </summary>
        void ButtonUserFontRemove(TDButtonControl Sender)
        {
            Sender.Enabled = false;
            MyPaintItem.RemoveFont((string)MyColumn.RowSelectItem.Tag);
            MyColumn.RemoveSelectRowItem();
            MyColumn.UpdateAutoSize();
            MyColumn.UpdateList();
            MyColumn.UpdatePaint();
        }
        /// <summary>
        /// Toggles the user palette's multi-select mode and its tool button together. Turning it
        /// off clears the multiple selection and reselects the picture's text color, so the palette
        /// again shows a single current color.
        /// </summary>
        void ButtonUserColorCopy(TDButtonControl Sender)
        {
            Sender.Selected = !Sender.Selected;
            MyUserPalette.UseMultiSelect = Sender.Selected;
            MyUserPalette.ShowToolButton = Sender.Selected;
            if (Sender.Selected == false)
            {
                MyUserPalette.ClearSelectList(false);
                MyUserPalette.SetSelectColor(true, false, MyPicture.TextColor);
            }
            MyUserPalette.UpdatePaint();
        }

        /// <summary>
        /// Acts on release only. The row's key is looked up in the item; a key with no loaded font
        /// leaves the picture's font unchanged but still enables removal, so such entries can be
        /// deleted. Otherwise the font is applied as a final change and the label follows.
        /// </summary>
        void Column_SelectEvent(TDColumnControl Control, bool Down, MouseButtons Button, int RowIndex, TDRowItem RowItem, int SubIndex, TDRowSubItem SubItem)
        {
            if (Down)
            {
                return;
            }
            string KeyString = (string)RowItem.Tag;
            TDDrawFont Font = MyPaintItem.GetFont(KeyString);
            if (Font == null)
            {
                SetUserFontRemoveEnabled(true, true);
                return;
            }
            MyPicture.UpdateTextFont(false, Font);
            SetFontNameSize(true);
            SetUserFontRemoveEnabled(true, true);
        }
        /// <summary>
        /// Takes over sorting for every column, ordering by name and then size via ColumnSortName;
        /// ColumnIndex is not consulted.
        /// </summary>
        void Column_SortEvent(TDColumnControl Control, ref bool UserSort, int ColumnIndex, List<TDRowItem> RowList)
        {
            UserSort = true;
            RowList.Sort(ColumnSortName);
        }

        /// <summary>
        /// The incoming Color is replaced by the clicked RGB combined with the alpha palette's
        /// current alpha. A click is final, so the picture gets UseStep false and the matching user
        /// palette color is selected; the color palette is not updated because it is the source.
        /// </summary>
        void ColorPalette_ColorClickEvent(int Red, int Green, int Blue, uint Color)
        {
            Color = GetColorUFromARGB(MyAlphaPalette.Alpha, Red, Green, Blue);
            MyPicture.UpdateTextColor(false, Color);
            MyUserPalette.SetSelectColor(true, true, Color);
            SetTextColor(true, true, false, Color);
        }
        /// <summary>
        /// A press is a step, so the picture gets UseStep true; unlike the click it goes through
        /// SetUserPaletteColor, which first leaves multi-select mode.
        /// </summary>
        void ColorPalette_ColorPressEvent(int Red, int Green, int Blue, uint Color)
        {
            Color = GetColorUFromARGB(MyAlphaPalette.Alpha, Red, Green, Blue);
            MyPicture.UpdateTextColor(true, Color);
            SetTextColor(true, true, false, Color);
            SetUserPaletteColor(true, Color);
        }
        /// <summary>
        /// Like the color click, but the alpha picked here is applied to the color palette's
        /// current color.
        /// </summary>
        void AlphaPalette_AlphaClickEvent(int Alpha, uint Color)
        {
            Color = GetColorChangedAlpha(MyColorPalette.Color, (byte)Alpha);
            MyPicture.UpdateTextColor(false, Color);
            MyUserPalette.SetSelectColor(true, true, Color);
            SetTextColor(true, true, false, Color);
        }
        /// <summary>
        /// Step form of the alpha change, handled like the color press.
        /// </summary>
        void AlphaPalette_AlphaPressEvent(int Alpha, uint Color)
        {
            Color = GetColorChangedAlpha(MyColorPalette.Color, (byte)Alpha);
            MyPicture.UpdateTextColor(true, Color);
            SetTextColor(true, true, false, Color);
            SetUserPaletteColor(true, Color);
        }
        /// <summary>
        /// While multi-select mode is on, selections only build the copy set and do not change the
        /// text color. Otherwise the selected item's color is applied and shown on the button and
        /// both palettes; the user palette itself is not updated since it made the selection.
        /// </summary>
        void UserPalette_SelectEvent(bool Select, WelsaTroPaletteItem PaletteItem)
        {
            if (MyUserPalette.UseMultiSelect)
            {
                return;
            }
            uint Color = ((WelsaTroPaletteColor)PaletteItem).Color;
            MyPicture.UpdateTextColor(false, Color);
            SetTextColor(true, true, true, Color);
        }

        /// <summary>
        /// Opens the help topic for the clicked group, chosen by the group's Index.
        /// </summary>
        void Group_ClickEvent(TDGroupControl Sender)
        {
            switch (Sender.Index)
            {
                case Group_Setting:
                    TDHelpReaderWindow.ShowDialog("PicturePaint", "PicturePaint.tdhr", "TextSetting");
                    break;
                case Group_Text:
                    TDHelpReaderWindow.ShowDialog("PicturePaint", "PicturePaint.tdhr", "TextEdit");
                    break;
                case Group_Font:
                    TDHelpReaderWindow.ShowDialog("PicturePaint", "PicturePaint.tdhr", "TextFont");
                    break;
                case Group_Color:
                    TDHelpReaderWindow.ShowDialog("PicturePaint", "PicturePaint.tdhr", "TextColor");
                    break;
                case Group_UserFont:
                    TDHelpReaderWindow.ShowDialog("PicturePaint", "PicturePaint.tdhr", "TextUserFonts");
                    break;
                case Group_UserColor:
                    TDHelpReaderWindow.ShowDialog("PicturePaint", "PicturePaint.tdhr", "TextUserColors");
                    break;
            }
        }
        /// <summary>
        /// While typing only the text line reacts, keeping the apply button in step; Error is not
        /// set here, so no input is rejected.
        /// </summary>
        void Value_ChangingEvent(TDValueControl Sender, object Value, ref bool Error)
        {
            switch (Sender.Index)
            {
                case Value_SettingRotateAngle:
                    break;
                case Value_SettingRotateLever:
                    break;
                case Value_TextLine:
                    ValueTextLine(true, (string)Value);
                    break;
                case Value_FontSize:
                    break;
            }
        }
        /// <summary>
        /// Final values from the boxes; each case casts Value to the type its box was set up with
        /// in InstallPanel, so changing a box's TypeCode means changing the cast here.
        /// </summary>
        void Value_ValueEvent(TDValueControl Sender, object Value)
        {
            switch (Sender.Index)
            {
                case Value_SettingRotateAngle:
                    ValueSettingRotateAngle(false, Sender, (decimal)Value);
                    break;
                case Value_SettingRotateLever:
                    ValueSettingRotateLever((int)Value);
                    break;
                case Value_TextLine:
                    ValueTextLine(false, (string)Value);
                    break;
                case Value_FontSize:
                    ValueFontSize(false, (int)Value);
                    break;
            }
        }
        /// <summary>
        /// When stepping ends the value is handled as a final value through Value_ValueEvent;
        /// before that, each step goes to the same methods with UseStep true. The lever length has
        /// no step form and is sent the same way in both cases.
        /// </summary>
        void Value_StepEvent(bool Ended, TDValueControl Sender, object Value)
        {
            if (Ended == true)
            {
                Value_ValueEvent(Sender, Value);
                return;
            }
            switch (Sender.Index)
            {
                case Value_SettingRotateAngle:
                    ValueSettingRotateAngle(true, Sender, (decimal)Value);
                    break;
                case Value_SettingRotateLever:
                    ValueSettingRotateLever((int)Value);
                    break;
                case Value_TextLine:
                    break;
                case Value_FontSize:
                    ValueFontSize(true, (int)Value);
                    break;
            }
        }

        /// <summary>
        /// Routes each button click by the button's Index to its handler; the toggles receive
        /// Sender so they can flip their own Selected state.
        /// </summary>
        void Button_ClickEvent(TDButtonControl Sender)
        {
            switch (Sender.Index)
            {
                case Button_SettingRotateLever:
                    ButtonSettingRotateLever(Sender);
                    break;
                case Button_TextMulti:
                    ButtonTextMulti(Sender);
                    break;
                case Button_TextApply:
                    ButtonTextApply();
                    break;
                case Button_FontInsert:
                    ButtonFontInsert(Sender);
                    break;
                case Button_FontChoose:
                    ButtonFontChoose();
                    break;
                case Button_ColorInsert:
                    ButtonColorInsert(Sender);
                    break;
                case Button_ColorChoose:
                    ButtonColorChoose();
                    break;
                case Button_UserFontRemove:
                    ButtonUserFontRemove(Sender);
                    break;
                case Button_UserColorCopy:
                    ButtonUserColorCopy(Sender);
                    break;
            }
        }

        /// <summary>
        /// Binds the panel to an item and rebuilds its state from it. A null item only empties the
        /// user palette and font list and returns with MyPaintItem null, which later calls such as
        /// UpdateFontColumn dereference. Otherwise the dialog arguments get the item's color and
        /// palette colors and its font and recorded fonts, multi-select mode is reset, the font
        /// rows are rebuilt and the controls are synced from the picture without repainting.
        /// </summary>
        public void InstallItem(WelsaTroItem Item)
        {
            MyPaintItem = Item;
            // Clearing the shared text arguments first keeps a previous item's text out of the
            // multi-line dialog.
            MyFontTextArgs.ClearAll();
            if (Item == null)
            {
                MyUserPalette.InstallArgs(null);
                MyColumn.ClearRowList();
                MyColumn.UpdateList();
                return;
            }
            MyColorArgs.Install(true, Item.TextColor);
            foreach (WelsaTroPaletteColor Color in Item.TextPaletteArgs.ColorList)
            {
                MyColorArgs.AddColor(Color.Color);
            }
            MyFontArgs.Install(Item.TextFont);
            foreach (var FontItem in Item.TextFontDictionary.Values)
            {
                // Null entries are keys without a loaded font; they get no dialog entry but still
                // get a list row below, built from the key.
                if (FontItem != null)
                {
                    MyFontArgs.AddFont(FontItem);
                }
            }
            MyUserPalette.UseMultiSelect = false;
            MyUserPalette.ShowToolButton = false;
            MyUserPalette.InstallArgs(Item.TextPaletteArgs);
            MyUserPalette.UpdateList();
            MyUserPalette.SetSelectColor(true, false, Item.TextColor);
            // Rows must be rebuilt before SetFontSelectRow below, which searches them for the
            // picture's font.
            MyColumn.ClearRowList();
            foreach (var Pair in Item.TextFontDictionary)
            {
                AddFontRow(Pair.Key, Pair.Value);
            }
            MyColumn.ColumnAutoSize();
            MyColumn.UpdateAutoSize();
            MyColumn.UpdateList();
            // These read MyPicture, so Picture must already be set.
            SetSettingRotationAngle(false);
            SetSettingRotateLever(false);
            SetFontNameSize(false);
            SetFontSelectRow(false);
            SetTextColor(false, true, true, Item.TextColor);
            SetTextLineEmpty(false);
        }
        /// <summary>
        /// Refreshes both rotation rows, whose enabled state depends on the picture's tool index.
        /// </summary>
        public void UpdateToolIndex()
        {
            SetSettingRotationAngle(true);
            SetSettingRotateLever(true);
        }
        public void UpdateRotationAngle()
        {
            SetSettingRotationAngle(true);
        }
        /// <summary>
        /// Resyncs each part of the panel from the picture, including the single-line text, and
        /// copies the picture's text array into the multi-line text arguments so the dialog opens
        /// with it.
        /// </summary>
        public void UpdateClipboard()
        {
            SetSettingRotationAngle(true);
            SetSettingRotateLever(true);
            SetFontNameSize(true);
            SetFontSelectRow(true);
            SetTextColor(true, true, true, MyPicture.TextColor);
            SetUserPaletteColor(true, MyPicture.TextColor);
            SetTextLine(true, MyPicture.TextLine);
            MyFontTextArgs.TextArray = MyPicture.TextArray;
        }
        /// <summary>
        /// Records the picture's current font in the item and the list when the font insert toggle
        /// is on. It stops if the item already holds the font or AddFont returns null; otherwise it
        /// adds and selects a new row and enables removal only if a row ended up selected.
        /// </summary>
        public void UpdateFontColumn()
        {
            if (MyButtonArray[Button_FontInsert].Selected == false)
            {
                return;
            }
            if (MyPaintItem.ContainsFont(MyPicture.TextFont))
            {
                return;
            }
            TDDrawFont Font = MyPaintItem.AddFont(MyPicture.TextFont);
            if (Font == null)
            {
                return;
            }
            TDRowItem RowItem = AddFontRow(MyPaintItem.GetFontKeyString(Font), Font);
            MyColumn.ColumnAutoSize();
            MyColumn.UpdateAutoSize();
            MyColumn.UpdateList();
            MyColumn.SelectRow(true, RowItem, TDVerticalAlignment.Center);
            MyColumn.UpdatePaint();
            if (MyColumn.RowSelectItem != null)
            {
                SetUserFontRemoveEnabled(true, true);
            }
        }
        /// <summary>
        /// Records the picture's current color in the item's palette when the color insert toggle
        /// is on; when AddColor returns false, the palette and its selection are left as they are.
        /// </summary>
        public void UpdateUserPalette()
        {
            if (MyButtonArray[Button_ColorInsert].Selected == false)
            {
                return;
            }
            if (!MyPaintItem.TextPaletteArgs.AddColor(MyPicture.TextColor))
            {
                return;
            }
            MyUserPalette.UpdateList();
            SetUserPaletteColor(true, MyPicture.TextColor);
        }
        /// <summary>
        /// If multi-select mode was left on, it is switched off and the text color reselected
        /// without repainting; then the rotation rows are resynced with the picture.
        /// </summary>
        public void Show()
        {
            if (MyUserPalette.UseMultiSelect)
            {
                SetUserPaletteColor(false, MyPicture.TextColor);
            }
            SetSettingRotationAngle(false);
            SetSettingRotateLever(false);
        }
        public void Hide()
        {

        }
    }
}
