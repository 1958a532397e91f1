/*
 * Drives the paint-settings side panel for a WelsaTroControl picture: line size, round corner
 * size, rotation angle and lever, and the paint color. The paint color has four modes: single
 * color, single alpha, color gradient and alpha gradient. The current mode is held in the
 * ShowAlpha and ShowArray flags of the user palette control; the Set...Enabled methods write those
 * flags and most handlers branch on them. Edits from value boxes, buttons, sliders and palettes go
 * through SetPaintColor/SetPaintAlpha or SetMultiColor/SetMultiAlpha into the editors, then into
 * MyPicture, and on a final change also into the user palette. InstallItem and the public Update
 * methods load outside state into the panel, and Picture must be assigned before either is used.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace WelsaTro
{
    /// <summary>
    /// The base class owns ValueArray, ButtonArray, SliderArray and ImageArray, and its Add, Set,
    /// Get and Is helpers address controls by the int index constants declared below. Sender.Index
    /// in the event overrides carries the same index, which is how each override picks its handler.
    /// </summary>
    public class WelsaTroPanel : TDDrawUser.TDDisplayControl
    {
        /// <summary>
        /// Symbol indexes passed to the Add calls to pick each control's image. Symbol_ColorChoose
        /// equals 0, the same literal InstallPanel passes for the user color choose button.
        /// </summary>
        private const int Symbol_ColorChoose = 0;
        private const int Symbol_ColorInsert = 1;
        private const int Symbol_ColorLinear = 2;
        private const int Symbol_ColorSinus = 3;
        private const int Symbol_ColorRound = 4;
        private const int Symbol_ColorRoundLight = 5;
        private const int Symbol_ColorMix = 6;
        private const int Symbol_Size = 7;
        private const int Symbol_MultiSelect = 8;
        private const int Symbol_RoundWidth = 9;
        private const int Symbol_RoundHeight = 10;
        private const int Symbol_RotationAngle = 11;
        private const int Symbol_LeverLength = 12;
        private const int Symbol_Alpha = 13;
        private const int Symbol_Color = 14;
        private const int Symbol_ColorHide = 15;

        /// <summary>
        /// Group indexes, matched against Sender.Index in Group_ClickEvent to choose the help topic
        /// that opens.
        /// </summary>
        private const int Group_Setting = 0;
        private const int Group_Color = 1;
        private const int Group_UserColor = 2;

        /// <summary>
        /// Value box indexes. Value_Count sizes ValueArray in the constructor, so a new value box
        /// needs an index below a raised count.
        /// </summary>
        private const int Value_SettingSize = 0;
        private const int Value_RoundWidth = 1;
        private const int Value_RoundHeight = 2;
        private const int Value_RotationAngle = 3;
        private const int Value_RotationLever = 4;
        private const int Value_ColorAlpha = 5;
        private const int Value_ColorRed = 6;
        private const int Value_ColorGreen = 7;
        private const int Value_ColorBlue = 8;
        private const int Value_ColorSize = 9;
        private const int Value_Count = 10;

        /// <summary>
        /// Button indexes. Button_Count sizes ButtonArray; the stop buttons Begin, Between, Middle
        /// and End act as one radio group through their click handlers.
        /// </summary>
        private const int Button_RotationLever = 0;
        private const int Button_ColorInsert = 1;
        private const int Button_ColorLinear = 2;
        private const int Button_ColorSinus = 3;
        private const int Button_ColorRound = 4;
        private const int Button_ColorRoundExtra = 5;
        private const int Button_ColorMixer = 6;
        private const int Button_ColorBegin = 7;
        private const int Button_ColorBetween = 8;
        private const int Button_ColorMiddle = 9;
        private const int Button_ColorEnd = 10;
        private const int Button_UserColorCopy = 11;
        private const int Button_UserColorChoose = 12;
        private const int Button_UserColorHide = 13;
        private const int Button_Count = 14;

        /// <summary>
        /// Slider indexes. Both sliders feed gradient rebuilding: Slider_ColorFactor is read as
        /// Factor, and Slider_ColorFactorBetween is read as Angle in MakeMultiColor and
        /// MakeMultiAlpha.
        /// </summary>
        private const int Slider_ColorFactorBetween = 0;
        private const int Slider_ColorFactor = 1;
        private const int Slider_Count = 2;

        /// <summary>
        /// Image indexes for the symbol images placed beside value boxes; their enabled state is
        /// switched together with the matching values.
        /// </summary>
        private const int Image_SettingSize = 0;
        private const int Image_RoundWidth = 1;
        private const int Image_RoundHeight = 2;
        private const int Image_RotationAngle = 3;
        private const int Image_Alpha = 4;
        private const int Image_Color = 5;
        private const int Image_Count = 6;

        // Private Memeber

        private WelsaTroPaletteControl MyUserPalette;
        private TDDrawUser.TDPaletteControl MyDefaultPalette;
        private WelsaTroColorControl MyColorPalette;
        private WelsaTroColorControl MyAlphaPalette;

        /// <summary>
        /// The picture this panel edits. The panel never creates it; it must be assigned through
        /// Picture before InstallItem with a non-null item, the Update methods or any control event
        /// runs, since those paths dereference it.
        /// </summary>
        private WelsaTroControl MyPicture;

        /// <summary>
        /// Set at the end of InstallPanel from MinimumSize.Width; the SpliterSize property only
        /// stores and returns it.
        /// </summary>
        private int MySpliterSize;

        private TDDrawUser.TDSetting MySetting;

        /// <summary>
        /// The item passed to InstallItem, possibly null. Its PaletteArgs supply the user palette's
        /// entries and take new ones, and its ColorList/AlphaList are refilled from the entries the
        /// user checks in the palette.
        /// </summary>
        private WelsaTroItem MyItem;

        /// <summary>
        /// Gradient type last set by SetMultiColorType or SetMultiAlphaType. MakeMultiColor and
        /// MakeMultiAlpha switch on it, so the type has to be set before a rebuild.
        /// </summary>
        private WelsaTroArrayType MyMultiType;

        public int SpliterSize
        {
            get { return MySpliterSize; }
            set { MySpliterSize = value; }
        }

        public WelsaTroControl Picture
        {
            get { return MyPicture; }
            set { MyPicture = value; }
        }

        // Constructor

        public WelsaTroPanel()
        {
            // The constructor sets language text, zoomed symbols and padding, then allocates the
            // control arrays and builds the layout.
            Language = WelsaTroLanguage.PicturePaintPanelText;

            MySetting = TDDrawUser.TDSetting.GetModuleAlways("WelsaTroPanel");

            // Symbol image and symbol size both go through the global zoom helpers, so the panel
            // follows the current zoom setting.
            SymbolImage = TDDrawUser.TDGlobalSetting.ZoomImage(Properties.Resources.ImagePaintPanelSmall,
                Properties.Resources.ImagePaintPanelMiddle, Properties.Resources.ImagePaintPanelLarge, 20, 20);
            SymbolSize = TDDrawUser.TDGlobalSetting.ZoomSize(20, 20);

            Padding = TDDrawUser.TDGlobalSetting.ZoomPadding(5);

            ControlPadding = TDDrawUser.TDGlobalSetting.ZoomPadding(10, 5, 10, 5);

            // The arrays are sized from the Count constants and allocated before InstallPanel
            // registers controls by their indexes.
            ValueArray = new TDDrawUser.TDValueControl[Value_Count];
            ButtonArray = new TDDrawUser.TDButtonControl[Button_Count];
            SliderArray = new TDDrawUser.TDSliderBarControl[Slider_Count];
            ImageArray = new TDDrawUser.TDImageControl[Image_Count];
            InstallPanel();
            // Insert starts selected, so UpdateUserPalette adds the current paint color or array
            // to the user palette from the first call on.
            SetButtonSelected(false, Button_ColorInsert, true);
        }

        // Private Method

        private void InstallColorPalette()
        {
            // Main color picker. Its color and alpha events are both handled; click events also
            // update the user palette, press events do not.
            MyColorPalette = new WelsaTroColorControl(true);
            MyColorPalette.ColorClickEvent += ColorPalette_ColorClickEvent;
            MyColorPalette.ColorPressEvent += ColorPalette_ColorPressEvent;
            MyColorPalette.AlphaClickEvent += ColorPalette_AlphaClickEvent;
            MyColorPalette.AlphaPressEvent += ColorPalette_AlphaPressEvent;
        }

        private void InstallAlphaPalette()
        {
            // A second color control with ShowAlpha set, used as the alpha strip. Only its alpha
            // events are wired, and they mirror the alpha handlers of the main color picker.
            MyAlphaPalette = new WelsaTroColorControl(true);
            MyAlphaPalette.ShowAlpha = true;
            MyAlphaPalette.AlphaClickEvent += AlphaPalette_AlphaClickEvent;
            MyAlphaPalette.AlphaPressEvent += AlphaPalette_AlphaPressEvent;
        }

        private void InstallDefaultPalette()
        {
            // The default palette has selection marking turned off; DefaultPalette_ItemSelect
            // ignores the press and acts on release.
            MyDefaultPalette = new TDDrawUser.TDPaletteControl();
            MyDefaultPalette.ItemSelect += DefaultPalette_ItemSelect;
            MyDefaultPalette.UseSelectable = false;
            // Twelve rows of nine colors each, every row built by CreateLiniearColor between the
            // two given endpoint colors; SetDefaultSize gets the same count of 9.
            MyDefaultPalette.AddColorRange(CreateLiniearColor(9, GetColorS(0xFF000000), GetColorS(0xFFFFFFFF)));
            MyDefaultPalette.AddColorRange(CreateLiniearColor(9, GetColorS(0xFF600000), GetColorS(0xFFFF0000)));
            MyDefaultPalette.AddColorRange(CreateLiniearColor(9, GetColorS(0xFF804030), GetColorS(0xFFFFC0B0)));
            MyDefaultPalette.AddColorRange(CreateLiniearColor(9, GetColorS(0xFF400040), GetColorS(0xFFFF00FF)));
            MyDefaultPalette.AddColorRange(CreateLiniearColor(9, GetColorS(0xFF404000), GetColorS(0xFFFFFF00)));
            MyDefaultPalette.AddColorRange(CreateLiniearColor(9, GetColorS(0xFF004000), GetColorS(0xFF00FF00)));
            MyDefaultPalette.AddColorRange(CreateLiniearColor(9, GetColorS(0xFF408010), GetColorS(0xFFC0FF90)));
            MyDefaultPalette.AddColorRange(CreateLiniearColor(9, GetColorS(0xFF000040), GetColorS(0xFF0000FF)));
            MyDefaultPalette.AddColorRange(CreateLiniearColor(9, GetColorS(0xFF002080), GetColorS(0xFF8090FF)));
            MyDefaultPalette.AddColorRange(CreateLiniearColor(9, GetColorS(0xFF004040), GetColorS(0xFF00FFFF)));
            MyDefaultPalette.AddColorRange(CreateLiniearColor(9, GetColorS(0xFF7F0C00), GetColorS(0xFFFF8C00)));
            MyDefaultPalette.AddColorRange(CreateLiniearColor(9, GetColorS(0xFF7B3503), GetColorS(0xFFFBD583)));
            MyDefaultPalette.SetDefaultSize(false, 9);
        }

        private void InstallUserPalette()
        {
            // The user palette reports single selection, checked entries being moved, and entries
            // being removed; each event handler below reads the palette's mode flags to decide
            // what the item means.
            MyUserPalette = new WelsaTroPaletteControl();
            MyUserPalette.SelectEvent += UserPalette_SelectEvent;
            MyUserPalette.MoveEvent += UserPalette_MoveEvent;
            MyUserPalette.RemoveEvent += UserPalette_RemoveEvent;
        }

        private void InstallPanel()
        {
            // Gaps between controls, scaled by the global zoom so spacing matches the zoomed
            // symbols.
            int InsertSize = TDDrawUser.TDGlobalSetting.ZoomInt32(5);
            int ButtonSmallSize = TDDrawUser.TDGlobalSetting.ZoomInt32(10);


            // Setting group: line size on the first row, then a row with round width and height,
            // then a row with rotation angle and the lever toggle with its length.
            AddGroup(false, Group_Setting, null, null, 1, 0);
            AddImage(false, false, InsertSize, 0, Image_SettingSize, Symbol_Size, null, 5);
            AddValueInt32(false, true, true, true, 0, 0, Value_SettingSize, 999, 1, 999);

            AddLine(0);
            AddImageLine(0, Image_RoundWidth, Symbol_RoundWidth, null, 6);
            AddValueInt32Line(true, true, 0, Value_RoundWidth, 999, 1, 1000000);

            AddImageLine(InsertSize, Image_RoundHeight, Symbol_RoundHeight, null, 7);
            AddValueInt32Line(true, true, 0, Value_RoundHeight, 999, 1, 1000000);
            AddLineEnd(true, true);

            AddLine(0);
            AddImageLine(0, Image_RotationAngle, Symbol_RotationAngle, null, 8);
            // The rotation angle is the only decimal value box, which is why the value event
            // overrides cast its value to decimal and all the others to int.
            AddValueDecimalLine(true, true, 0, Value_RotationAngle, 359, 0, 360.0M, 1.0M);
            AddButtonImageLine(InsertSize, Button_RotationLever, Symbol_LeverLength, null, 9);
            AddValueInt32Line(true, true, 0, Value_RotationLever, 999, 5, 2000);
            AddLineEnd(true, true);

            AddGroupEnd(InsertSize);

            // Color group: the insert toggle and alpha box, a row of red, green and blue boxes,
            // the alpha strip and color picker, gradient type buttons with the gradient size, the
            // four stop buttons with the two sliders between them, and the default palette.
            AddGroup(false, Group_Color, null, null, 3, 0);
            AddButtonImage(false, false, 0, 0, Button_ColorInsert, Symbol_ColorInsert, null, 10);
            AddImage(false, false, ButtonSmallSize, 0, Image_Alpha, Symbol_Alpha, null, 11);
            AddValueInt32(false, true, true, true, 0, 0, Value_ColorAlpha, 255, 0, 255);
            AddLine(0);
            AddImageLine(0, Image_Color, Symbol_Color, null, 12);
            AddValueInt32Line(true, true, 0, Value_ColorRed, 255, 0, 255);
            AddValueInt32Line(true, true, 0, Value_ColorGreen, 255, 0, 255);
            AddValueInt32Line(true, true, 0, Value_ColorBlue, 255, 0, 255);
            AddLineEnd(true, true);
            // Both palettes are created here because the AddControl calls right after read their
            // Size, which would fail on a null field.
            InstallAlphaPalette();
            InstallColorPalette();
            AddControl(true, true, true, 0, 0, MyAlphaPalette, MyAlphaPalette.Size);
            AddControl(true, true, true, 0, 0, MyColorPalette, MyColorPalette.Size);
            AddButtonImage(true, false, 0, InsertSize, Button_ColorLinear, Symbol_ColorLinear, null, 13);
            AddButtonImage(false, false, 0, 0, Button_ColorSinus, Symbol_ColorSinus, null, 14);
            AddButtonImage(false, false, 0, 0, Button_ColorRound, Symbol_ColorRound, null, 15);
            AddButtonImage(false, false, 0, 0, Button_ColorRoundExtra, Symbol_ColorRoundLight, null, 16);
            AddButtonImage(false, false, 0, 0, Button_ColorMixer, Symbol_ColorMix, null, 17);
            // Gradient size box; its value becomes the length of the color or alpha array built by
            // MakeMultiColor and MakeMultiAlpha.
            AddValueInt32(false, true, true, true, ButtonSmallSize, 0, Value_ColorSize, 256, 2, 256);
            AddLine(0);
            // Stop buttons carry a color together with a separately stored alpha. GetColorBegin
            // and the other getters combine the two, and the alpha getters read the button color's
            // red channel.
            AddButtonColorAlphaLine(0, Button_ColorBegin, 0x00000000, null, 18);
            AddSliderLine(true, 0, Slider_ColorFactorBetween, 25, 1, 100, 30, null, 22);
            AddButtonColorAlphaLine(0, Button_ColorBetween, 0xFFFFFFFF, null, 19);
            AddSliderLine(true, 0, Slider_ColorFactor, 25, 1, 100, 30, null, 23);
            AddButtonColorAlphaLine(0, Button_ColorMiddle, 0xFFFF0000, null, 20);
            AddButtonColorAlphaLine(0, Button_ColorEnd, 0x8000FF00, null, 21);
            AddLineEnd(true, true);
            // The default palette is created just before it is added for the same reason as the
            // palettes above.
            InstallDefaultPalette();
            AddControl(true, true, true, 0, InsertSize, MyDefaultPalette, MyDefaultPalette.Size);
            AddGroupEnd(InsertSize);

            // User color group: copy, choose and hide toggles, with the user palette docked at the
            // bottom at a zoomed minimum size.
            AddGroup(false, Group_UserColor, null, null, 4, 0);
            AddButtonImage(false, false, 0, 0, Button_UserColorCopy, Symbol_MultiSelect, null, 24);
            AddButtonImage(false, false, 0, 0, Button_UserColorChoose, 0, null, 25);
            AddButtonImage(false, true, 0, 0, Button_UserColorHide, Symbol_ColorHide, null, 26);
            InstallUserPalette();
            AddControlBottom(true, true, true, 0, 0, MyUserPalette, TDDrawUser.TDGlobalSetting.ZoomSize(50, 150));
            AddGroupBottom();

            // Read last, after every group has been added, so the value reflects the finished
            // layout.
            MySpliterSize = MinimumSize.Width;
        }

        private uint GetColorBegin()
        {
            // Full ARGB value of the Begin stop: the button's color with the button's own alpha
            // put back in. MakeMultiColor and SetMultiColorType need it in this form; the next
            // three getters do the same for their stops.
            return GetColorChangedAlpha(GetButtonColor(Button_ColorBegin), GetButtonAlpha(Button_ColorBegin));
        }

        private uint GetColorBetween()
        {
            return GetColorChangedAlpha(GetButtonColor(Button_ColorBetween), GetButtonAlpha(Button_ColorBetween));
        }

        private uint GetColorMiddle()
        {
            return GetColorChangedAlpha(GetButtonColor(Button_ColorMiddle), GetButtonAlpha(Button_ColorMiddle));
        }

        private uint GetColorEnd()
        {
            return GetColorChangedAlpha(GetButtonColor(Button_ColorEnd), GetButtonAlpha(Button_ColorEnd));
        }

        private uint GetColorRGB()
        {
            // RGB from the three value boxes, leaving out the alpha box. The alpha handlers pair
            // it with the new alpha through GetColorChangedAlpha.
            return GetColorU(GetValueInt32(Value_ColorRed), GetValueInt32(Value_ColorGreen), GetValueInt32(Value_ColorBlue));
        }

        private byte GetAlphaBegin()
        {
            // In alpha gradient mode the stop buttons hold alpha values as colors made by
            // GetColorUFromAlpha. This getter and the three after it read the stop back from the
            // red channel of the button color.
            return GetColorRed(GetButtonColor(Button_ColorBegin));
        }

        private byte GetAlphaBetween()
        {
            return GetColorRed(GetButtonColor(Button_ColorBetween));
        }

        private byte GetAlphaMiddle()
        {
            return GetColorRed(GetButtonColor(Button_ColorMiddle));
        }

        private byte GetAlphaEnd()
        {
            return GetColorRed(GetButtonColor(Button_ColorEnd));
        }

        private void SetPaintColorEnabled()
        {
            // Switches the panel to single color mode. Gradient type and stop buttons, the
            // gradient size and both sliders are disabled; alpha and the three color boxes stay
            // usable, and all three palettes are enabled.
            int[] ButtonArray = new int[] 
            { 
                Button_ColorLinear, Button_ColorSinus, Button_ColorRound, Button_ColorRoundExtra, Button_ColorMixer,
                Button_ColorBegin, Button_ColorBetween, Button_ColorMiddle, Button_ColorEnd
            };

            int[] ValueArray = new int[]
            { 
                Value_ColorAlpha, Value_ColorRed, Value_ColorGreen, Value_ColorBlue
            };

            SetImageEnabled(false, Image_Alpha, true);
            SetImageEnabled(false, Image_Color, true);
            SetButtonEnabled(false, ButtonArray, false);
            SetValueEnabled(false, ValueArray, true);
            SetValueEnabled(false, Value_ColorSize, false);
            SetSliderEnabled(false, Slider_ColorFactorBetween, false);
            SetSliderEnabled(false, Slider_ColorFactor, false);

            MyAlphaPalette.Enabled = true;
            MyColorPalette.Enabled = true;
            MyDefaultPalette.Enabled = true;

            // ShowAlpha false with ShowArray false is the flag pair that the event handlers read
            // as single color mode.
            MyUserPalette.UseUserSelect = false;
            MyUserPalette.UseMultiSelect = false;
            MyUserPalette.UseMove = false;
            MyUserPalette.ShowAlpha = false;
            MyUserPalette.ShowArray = false;
            MyUserPalette.ShowToolButton = false;
            // Earlier selections are cleared because they may belong to another mode's list of
            // entries.
            MyUserPalette.ClearSelectIndex(false);
            MyUserPalette.ClearSelectList(false);

            SetButtonSelected(false, Button_UserColorCopy, false);
            // Choose is left selected while Copy is cleared, so the two user palette toggles never
            // start on together.
            SetButtonSelected(false, Button_UserColorChoose, true, false);

            // UpdateList runs after the flags change, so the list is rebuilt for the new mode.
            MyUserPalette.UpdateList();
        }

        private void SetPaintAlphaEnabled()
        {
            // Switches to single alpha mode: ShowAlpha true and ShowArray false. Color boxes, the
            // gradient size, the color picker and the default palette are disabled; only the alpha
            // box and the alpha strip stay active.
            int[] ButtonArray = new int[] 
            { 
                Button_ColorLinear, Button_ColorSinus, Button_ColorRound, Button_ColorRoundExtra, Button_ColorMixer,
                Button_ColorBegin, Button_ColorBetween, Button_ColorMiddle, Button_ColorEnd
            };

            int[] ValueArray = new int[]
            { 
                Value_ColorRed, Value_ColorGreen, Value_ColorBlue, Value_ColorSize
            };

            SetImageEnabled(false, Image_Alpha, true);
            SetImageEnabled(false, Image_Color, false);
            SetButtonEnabled(false, ButtonArray, false);
            SetValueEnabled(false, ValueArray, false);
            SetValueEnabled(false, Value_ColorAlpha, true);
            SetSliderEnabled(false, Slider_ColorFactorBetween, false);
            SetSliderEnabled(false, Slider_ColorFactor, false);

            MyAlphaPalette.Enabled = true;
            MyColorPalette.Enabled = false;
            MyDefaultPalette.Enabled = false;

            MyUserPalette.UseUserSelect = false;
            MyUserPalette.UseMultiSelect = false;
            MyUserPalette.UseMove = false;
            MyUserPalette.ShowAlpha = true;
            MyUserPalette.ShowArray = false;
            MyUserPalette.ShowToolButton = false;
            MyUserPalette.ClearSelectIndex(false);
            MyUserPalette.ClearSelectList(false);
            MyUserPalette.UpdateList();

            SetButtonSelected(false, Button_UserColorCopy, false);
            SetButtonSelected(false, Button_UserColorChoose, true, false);
        }

        private void SetPaintColor(bool UpdatePaint, bool UpdatePreview, bool UpdatePalette, bool UpdateUserPalette, bool UpdateAlpha, bool UpdateRed, bool UpdateGreen, bool UpdateBlue, uint Color)
        {
            // The channel helpers split the uint; the channels are written to the boxes one flag
            // at a time, so a caller can skip the box the user is typing in.
            int Alpha = GetColorAlpha(Color);
            int Red = GetColorRed(Color);
            int Green = GetColorGreen(Color);
            int Blue = GetColorBlue(Color);

            if (UpdateAlpha) SetValueObject(UpdatePaint, Value_ColorAlpha, Alpha);
            if (UpdateRed) SetValueObject(UpdatePaint, Value_ColorRed, Red);
            if (UpdateGreen) SetValueObject(UpdatePaint, Value_ColorGreen, Green);
            if (UpdateBlue) SetValueObject(UpdatePaint, Value_ColorBlue, Blue);

            if (UpdatePalette)
            {
                // The alpha strip only takes the alpha byte; the color picker takes the whole
                // color.
                MyAlphaPalette.Alpha = (byte)Alpha;
                MyColorPalette.UpdateColor(Color);
            }

            if (UpdateUserPalette)
            {
                MyUserPalette.SetSelectColor(true, UpdatePaint, Color);
            }

            if (UpdatePreview)
            {
                // The picture's paint color, preview and cursor are updated whenever UpdatePreview
                // is set; only the final picture repaint below also waits for UpdatePaint.
                MyPicture.PaintColor = Color;
                MyPicture.UpdatePaintPreview();
                MyPicture.UpdatePaintCursor();
            }

            // Everything after this point only repaints, so with UpdatePaint false the caller is
            // responsible for repainting.
            if (!UpdatePaint)
                return;

            if (UpdatePalette)
            {
                MyAlphaPalette.UpdatePaint(false);
                MyColorPalette.UpdatePaint(false);
            }

            if (UpdatePreview)
            {
                MyPicture.UpdatePaint(false);
            }
        }

        private void SetPaintAlpha(bool UpdatePaint, bool UpdatePreview, bool UpdateAlphaPalette, bool UpdateUserPalette, bool UpdateAlpha, int Alpha)
        {
            if (UpdateAlphaPalette)
            {
                MyAlphaPalette.Alpha = (byte)Alpha;
            }

            if (UpdateAlpha) SetValueObject(UpdatePaint, Value_ColorAlpha, Alpha);

            if (UpdateUserPalette)
            {
                MyUserPalette.SetSelectAlpha(true, UpdatePaint, (byte)Alpha);
            }

            if (UpdatePreview)
            {
                MyPicture.PaintAlpha = (byte)Alpha;
                MyPicture.UpdatePaintPreview();
                MyPicture.UpdatePaintCursor();
            }

            if (!UpdatePaint)
                return;

            if (UpdateAlphaPalette)
            {
                MyAlphaPalette.UpdatePaint(false);
            }

            if (UpdatePreview)
            {
                MyPicture.UpdatePaint(false);
            }
        }

        private void SetSettingRoundEnabled(bool UpdatePaint, int ToolIndex)
        {
            // Round width and height are enabled for tool indexes 3 and 6 only. Any other index,
            // for example 0, disables both boxes and their images.
            bool Enabled = false;
            switch (ToolIndex)
            {
                case 3:
                case 6:
                    Enabled = true;
                    break;
            }

            SetValueEnabled(UpdatePaint, Value_RoundWidth, Enabled);
            SetValueEnabled(UpdatePaint, Value_RoundHeight, Enabled);
            SetImageEnabled(UpdatePaint, Image_RoundWidth, Enabled);
            SetImageEnabled(UpdatePaint, Image_RoundHeight, Enabled);
        }

        private void SetSettingRound(Size Size)
        {
            // Stores the round size without repainting; InstallItem calls this while loading and
            // repaints later.
            SetValueObject(false, Value_RoundWidth, Size.Width);
            SetValueObject(false, Value_RoundHeight, Size.Height);
        }

        private void SetSettingSizeEnabled(bool UpdatePaint, int ToolIndex)
        {
            // Enabled for tool index 5 and above, or for any tool while multi-color paint is on.
            // Example: tool 4 without multi-color gives false; tool 4 with multi-color gives true.
            bool Enabled = ToolIndex >= 5 || MyPicture.UsePaintMultiColor;

            // When IsValueEnabled reports true for the wanted state, the size box and its image
            // are left as they are.
            if (IsValueEnabled(Value_SettingSize, Enabled))
                return;

            SetValueEnabled(UpdatePaint, Value_SettingSize, Enabled);
            SetImageEnabled(UpdatePaint, Image_SettingSize, Enabled);
        }

        private void SetSettingSize(int Size)
        {
            SetValueObject(false, Value_SettingSize, Size);
        }

        // Rotation Control

        private void SetRotationEnabled(bool UpdatePaint, int ToolIndex)
        {
            // All three conditions must hold: multi-color paint, multi-color rotation, and a tool
            // index from 2 to 4. UpdatePaintColor and UpdatePaintAlpha pass tool 0, which disables
            // rotation every time.
            bool Enabled = MyPicture.UsePaintMultiColor &&
                MyPicture.UsePaintMultiColorRotation &&
                (ToolIndex >= 2 && ToolIndex <= 4);

            // When IsValueEnabled reports true for the wanted state, the angle, lever box, lever
            // button and image are not touched.
            if (IsValueEnabled(Value_RotationAngle, Enabled))
                return;

            SetValueEnabled(UpdatePaint, Value_RotationAngle, Enabled);
            SetImageEnabled(UpdatePaint, Image_RotationAngle, Enabled);
            SetValueEnabled(UpdatePaint, Value_RotationLever, Enabled);
            SetButtonEnabled(UpdatePaint, Button_RotationLever, Enabled);
        }

        private void SetRotationAngle(bool UpdatePaint, double Value)
        {
            // Rounds to hundredths through an int. Convert.ToInt32 rounds to nearest with ties to
            // even; for example 45.678 becomes 4567.8, then 4568, then 45.68 as a decimal, the
            // type the angle box uses.
            int IValue = Convert.ToInt32(Value * 100);
            decimal DValue = IValue / 100.0M;
            SetValueObject(UpdatePaint, Value_RotationAngle, DValue);
        }

        // MultiColor Control

        // MultiColor
        private void SetMultiColorEnabled()
        {
            // Switches to color gradient mode: ShowArray true and ShowAlpha false. All type and
            // stop buttons are enabled and the stop buttons show their alpha. Neither user palette
            // toggle is left selected, unlike the single modes.
            int[] ButtonArray = new int[] 
            { 
                Button_ColorLinear, Button_ColorSinus, Button_ColorRound, Button_ColorRoundExtra, Button_ColorMixer,
                Button_ColorBegin, Button_ColorBetween, Button_ColorMiddle, Button_ColorEnd
            };


            SetImageEnabled(false, Image_Alpha, true);
            SetImageEnabled(false, Image_Color, true);
            SetButtonEnabled(false, ButtonArray, true);
            SetButtonShowAlpha(false, Button_ColorBegin, true);
            SetButtonShowAlpha(false, Button_ColorBetween, true);
            SetButtonShowAlpha(false, Button_ColorMiddle, true);
            SetButtonShowAlpha(false, Button_ColorEnd, true);

            MyAlphaPalette.Enabled = true;
            MyColorPalette.Enabled = true;
            MyDefaultPalette.Enabled = true;

            MyUserPalette.UseUserSelect = false;
            MyUserPalette.UseMultiSelect = false;
            MyUserPalette.UseMove = false;
            MyUserPalette.ShowAlpha = false;
            MyUserPalette.ShowArray = true;
            MyUserPalette.ShowToolButton = false;
            MyUserPalette.ClearSelectIndex(false);
            MyUserPalette.ClearSelectList(false);

            SetButtonSelected(false, Button_UserColorCopy, false);
            SetButtonSelected(false, Button_UserColorChoose, false, false);

            MyUserPalette.UpdateList();
        }

        private void SetMultiColorType(bool UpdatePaint, WelsaTroArrayType Type)
        {
            // Applies one gradient type to the color controls. Every type and stop button is
            // cleared first, then Begin is made the selected stop, and the switch enables only the
            // stops and sliders that the type uses.
            int[] ButtonArray = new int[]
            {
                Button_ColorLinear, Button_ColorSinus, Button_ColorRound, Button_ColorRoundExtra, Button_ColorMixer,
                Button_ColorBetween, Button_ColorMiddle, Button_ColorEnd
            };

            SetButtonSelected(false, ButtonArray, false);

            SetButtonSelected(false, Button_ColorBegin, true);
            SetValueEnabled(false, Value_ColorSize, true);

            bool Enabled = true;
            // Linear: Begin and End, no sliders. Sinus: Begin and End with Factor. Round: adds
            // Middle. RoundExtra: all four stops and both sliders. Mixer: no stops, no sliders, no
            // size.
            switch (Type)
            {
                case WelsaTroArrayType.Linear:
                    SetButtonSelected(false, Button_ColorLinear, true);
                    SetButtonEnabled(false, Button_ColorBegin, true);
                    SetButtonEnabled(false, Button_ColorBetween, false);
                    SetButtonEnabled(false, Button_ColorMiddle, false);
                    SetButtonEnabled(false, Button_ColorEnd, true);

                    SetSliderEnabled(false, Slider_ColorFactorBetween, false);
                    SetSliderEnabled(false, Slider_ColorFactor, false);
                    break;

                case WelsaTroArrayType.Sinus:
                    SetButtonSelected(false, Button_ColorSinus, true);
                    SetButtonEnabled(false, Button_ColorBegin, true);
                    SetButtonEnabled(false, Button_ColorBetween, false);
                    SetButtonEnabled(false, Button_ColorMiddle, false);
                    SetButtonEnabled(false, Button_ColorEnd, true);

                    SetSliderEnabled(false, Slider_ColorFactorBetween, false);
                    SetSliderEnabled(false, Slider_ColorFactor, true);
                    break;

                case WelsaTroArrayType.Round:
                    SetButtonSelected(false, Button_ColorRound, true);
                    SetButtonEnabled(false, Button_ColorBegin, true);
                    SetButtonEnabled(false, Button_ColorBetween, false);
                    SetButtonEnabled(false, Button_ColorMiddle, true);
                    SetButtonEnabled(false, Button_ColorEnd, true);

                    SetSliderEnabled(false, Slider_ColorFactorBetween, false);
                    SetSliderEnabled(false, Slider_ColorFactor, true);
                    break;

                case WelsaTroArrayType.RoundExtra:
                    SetButtonSelected(false, Button_ColorRoundExtra, true);
                    SetButtonEnabled(false, Button_ColorBegin, true);
                    SetButtonEnabled(false, Button_ColorBetween, true);
                    SetButtonEnabled(false, Button_ColorMiddle, true);
                    SetButtonEnabled(false, Button_ColorEnd, true);

                    SetSliderEnabled(false, Slider_ColorFactorBetween, true);
                    SetSliderEnabled(false, Slider_ColorFactor, true);
                    break;

                // Mixer also deselects Begin and sets Enabled false, which below disables the
                // color boxes, their images and all three palettes.
                case WelsaTroArrayType.Mixer:
                    SetButtonSelected(false, Button_ColorMixer, true);
                    SetButtonSelected(false, Button_ColorBegin, false);
                    SetButtonEnabled(false, Button_ColorBegin, false);
                    SetButtonEnabled(false, Button_ColorBetween, false);
                    SetButtonEnabled(false, Button_ColorMiddle, false);
                    SetButtonEnabled(false, Button_ColorEnd, false);

                    SetSliderEnabled(false, Slider_ColorFactorBetween, false);
                    SetSliderEnabled(false, Slider_ColorFactor, false);
                    SetValueEnabled(false, Value_ColorSize, false);

                    Enabled = false;
                    break;
            }

            // Stored before any rebuild so MakeMultiColor uses the new type.
            MyMultiType = Type;

            SetImageEnabled(false, Image_Alpha, Enabled);
            SetImageEnabled(false, Image_Color, Enabled);
            int[] ValueArray = new int[]
            { 
                Value_ColorAlpha, Value_ColorRed, Value_ColorGreen, Value_ColorBlue
            };

            SetValueEnabled(false, ValueArray, Enabled);

            // Begin is now the selected stop, so its color is loaded into the boxes and palettes,
            // without repaint and without writing back to a button.
            if (Enabled)
            {
                SetMultiColor(false, false, true, true, true, true, true, GetColorBegin());
            }

            MyAlphaPalette.Enabled = Enabled;
            MyColorPalette.Enabled = Enabled;
            MyDefaultPalette.Enabled = Enabled;

            // base.UpdatePaint is called explicitly to repaint the panel itself.
            if (!UpdatePaint)
                return;
            base.UpdatePaint(true);
        }

        private void SetMultiColorItem(bool UpdatePreview, bool UpdateUserPalette, WelsaTroPaletteColorArray Item)
        {
            // Loads a stored color gradient into the panel. The stops go into the buttons first,
            // because SetMultiColorType then reads GetColorBegin to fill the boxes. The gradient
            // size comes from the array length; a 16-entry ColorArray sets it to 16.
            SetButtonSelected(false, Button_ColorBegin, true, Item.ColorBegin);
            SetButtonSelected(false, Button_ColorBetween, false, Item.ColorBetween);
            SetButtonSelected(false, Button_ColorMiddle, false, Item.ColorMiddle);
            SetButtonSelected(false, Button_ColorEnd, false, Item.ColorEnd);
            SetSliderValue(false, Slider_ColorFactorBetween, Item.FactorBetween);
            SetSliderValue(false, Slider_ColorFactor, Item.Factor);
            SetValueObject(false, Value_ColorSize, Item.ColorArray.Length);

            if (UpdateUserPalette)
            {
                // UpdateUserPalette is false when the item came from the user palette itself, so
                // the palette selection is not set again.
                MyUserPalette.SetSelectColorArray(true, false, Item.ColorArray);
            }

            // Always repaints the panel here, whatever UpdatePreview says.
            SetMultiColorType(true, Item.Type);

            if (UpdatePreview)
            {
                // The picture gets the whole item, not just its colors, then redraws its preview
                // and repaints.
                MyPicture.UpdatePaintMultiColor(Item);
                MyPicture.UpdatePaintPreview();
                MyPicture.UpdatePaint(false);
            }
        }

        private void SetMultiColor(bool UpdatePaint, bool UpdateButton, bool UpdatePalette, bool UpdateAlpha, bool UpdateRed, bool UpdateGreen, bool UpdateBlue, uint Color)
        {
            int Alpha = GetColorAlpha(Color);
            int Red = GetColorRed(Color);
            int Green = GetColorGreen(Color);
            int Blue = GetColorBlue(Color);

            if (UpdateAlpha) SetValueObject(UpdatePaint, Value_ColorAlpha, Alpha);
            if (UpdateRed) SetValueObject(UpdatePaint, Value_ColorRed, Red);
            if (UpdateGreen) SetValueObject(UpdatePaint, Value_ColorGreen, Green);
            if (UpdateBlue) SetValueObject(UpdatePaint, Value_ColorBlue, Blue);

            if (UpdatePalette)
            {
                MyAlphaPalette.Alpha = (byte)Alpha;
                MyColorPalette.UpdateColor(Color);
            }

            // The calls run in order Begin, Between, Middle and stop at the first that returns
            // true; End is tried only when the other three return false. Each call gets the new
            // Color.
            if (UpdateButton && !IsButtonSelected(UpdatePaint, Button_ColorBegin, true, Color) &&
                !IsButtonSelected(UpdatePaint, Button_ColorBetween, true, Color) &&
                !IsButtonSelected(UpdatePaint, Button_ColorMiddle, true, Color))
            {
                IsButtonSelected(UpdatePaint, Button_ColorEnd, true, Color);
            }

            // Only the palette repaint below depends on UpdatePaint.
            if (!UpdatePaint)
                return;

            if (UpdatePalette)
            {
                MyColorPalette.UpdatePaint(false);
                MyAlphaPalette.UpdatePaint(false);
            }
        }

        private void MakeMultiColor(bool UpdateUserPalette)
        {
            // Builds a new color array from the current stops, sliders and size, shaped by
            // MyMultiType. Linear uses Begin and End; Sinus adds Factor; Round adds Middle;
            // RoundExtra also uses Between and the FactorBetween slider, read here as Angle. Mixer
            // returns before anything changes.
            WelsaTroPaletteColorArray Item = null;

            int Angle = GetSliderValue(Slider_ColorFactorBetween);
            int Factor = GetSliderValue(Slider_ColorFactor);
            int Size = GetValueInt32(Value_ColorSize);

            switch (MyMultiType)
            {
                case WelsaTroArrayType.Linear:
                    Item = new WelsaTroPaletteColorArray(Size, GetColorBegin(), GetColorEnd());
                    break;

                case WelsaTroArrayType.Sinus:
                    Item = new WelsaTroPaletteColorArray(Size, Factor, GetColorBegin(), GetColorEnd());
                    break;

                case WelsaTroArrayType.Round:
                    Item = new WelsaTroPaletteColorArray(Size, Factor, GetColorBegin(), GetColorMiddle(), GetColorEnd());
                    break;

                case WelsaTroArrayType.RoundExtra:
                    Item = new WelsaTroPaletteColorArray(Size, Factor, Angle, GetColorBegin(), GetColorBetween(), GetColorMiddle(), GetColorEnd());
                    break;

                case WelsaTroArrayType.Mixer:
                    return; // Not Install
            }

            // The user palette selection is set before the picture receives the new array; callers
            // pass false during drags so the palette only follows the final value.
            if (UpdateUserPalette)
            {
                MyUserPalette.SetSelectColorArray(true, true, Item.ColorArray);
            }

            if (Item == null)
                return;

            // The picture takes the new gradient, then redraws its preview and repaints.
            MyPicture.UpdatePaintMultiColor(Item);
            MyPicture.UpdatePaintPreview();
            MyPicture.UpdatePaint(false);
        }

        // MultiAlpha
        private void SetMultiAlphaEnabled()
        {
            // Switches to alpha gradient mode: ShowAlpha and ShowArray both true. Stop buttons
            // hide their alpha part because their value is read from the red channel. The color
            // boxes, the color picker and the default palette are disabled.
            int[] ButtonArray = new int[] 
            { 
                Button_ColorLinear, Button_ColorSinus, Button_ColorRound, Button_ColorRoundExtra, Button_ColorMixer
            };

            int[] ValueArray = new int[]
            { 
                Value_ColorRed, Value_ColorGreen, Value_ColorBlue
            };

            SetImageEnabled(false, Image_Alpha, true);
            SetImageEnabled(false, Image_Color, false);
            SetButtonEnabled(false, ButtonArray, true);
            SetButtonShowAlpha(false, Button_ColorBegin, false);
            SetButtonShowAlpha(false, Button_ColorBetween, false);
            SetButtonShowAlpha(false, Button_ColorMiddle, false);
            SetButtonShowAlpha(false, Button_ColorEnd, false);
            SetValueEnabled(false, ValueArray, false);

            MyAlphaPalette.Enabled = true;
            MyColorPalette.Enabled = false;
            MyDefaultPalette.Enabled = false;

            MyUserPalette.UseUserSelect = false;
            MyUserPalette.UseMultiSelect = false;
            MyUserPalette.UseMove = false;
            MyUserPalette.ShowAlpha = true;
            MyUserPalette.ShowArray = true;
            MyUserPalette.ShowToolButton = false;
            MyUserPalette.ClearSelectIndex(false);
            MyUserPalette.ClearSelectList(false);

            SetButtonSelected(false, Button_UserColorCopy, false);
            SetButtonSelected(false, Button_UserColorChoose, false, false);

            MyUserPalette.UpdateList();
        }

        private void SetMultiAlphaType(bool UpdatePaint, WelsaTroArrayType Type)
        {
            // Same type table as SetMultiColorType. The differences are that the color image, the
            // color picker and the default palette stay disabled for every type, and only the
            // alpha box follows Enabled.
            int[] ButtonArray = new int[]
            {
                Button_ColorLinear, Button_ColorSinus, Button_ColorRound, Button_ColorRoundExtra, Button_ColorMixer,
                Button_ColorBetween, Button_ColorMiddle, Button_ColorEnd
            };

            SetButtonSelected(false, ButtonArray, false);

            SetButtonSelected(false, Button_ColorBegin, true);
            SetValueEnabled(false, Value_ColorSize, true);

            bool Enabled = true;
            switch (Type)
            {
                case WelsaTroArrayType.Linear:
                    SetButtonSelected(false, Button_ColorLinear, true);
                    SetButtonEnabled(false, Button_ColorBegin, true);
                    SetButtonEnabled(false, Button_ColorBetween, false);
                    SetButtonEnabled(false, Button_ColorMiddle, false);
                    SetButtonEnabled(false, Button_ColorEnd, true);

                    SetSliderEnabled(false, Slider_ColorFactorBetween, false);
                    SetSliderEnabled(false, Slider_ColorFactor, false);
                    break;

                case WelsaTroArrayType.Sinus:
                    SetButtonSelected(false, Button_ColorSinus, true);
                    SetButtonEnabled(false, Button_ColorBegin, true);
                    SetButtonEnabled(false, Button_ColorBetween, false);
                    SetButtonEnabled(false, Button_ColorMiddle, false);
                    SetButtonEnabled(false, Button_ColorEnd, true);

                    SetSliderEnabled(false, Slider_ColorFactorBetween, false);
                    SetSliderEnabled(false, Slider_ColorFactor, true);
                    break;

                case WelsaTroArrayType.Round:
                    SetButtonSelected(false, Button_ColorRound, true);
                    SetButtonEnabled(false, Button_ColorBegin, true);
                    SetButtonEnabled(false, Button_ColorBetween, false);
                    SetButtonEnabled(false, Button_ColorMiddle, true);
                    SetButtonEnabled(false, Button_ColorEnd, true);

                    SetSliderEnabled(false, Slider_ColorFactorBetween, false);
                    SetSliderEnabled(false, Slider_ColorFactor, true);
                    break;

                case WelsaTroArrayType.RoundExtra:
                    SetButtonSelected(false, Button_ColorRoundExtra, true);
                    SetButtonEnabled(false, Button_ColorBegin, true);
                    SetButtonEnabled(false, Button_ColorBetween, true);
                    SetButtonEnabled(false, Button_ColorMiddle, true);
                    SetButtonEnabled(false, Button_ColorEnd, true);

                    SetSliderEnabled(false, Slider_ColorFactorBetween, true);
                    SetSliderEnabled(false, Slider_ColorFactor, true);
                    break;

                case WelsaTroArrayType.Mixer:
                    SetButtonSelected(false, Button_ColorMixer, true);
                    SetButtonSelected(false, Button_ColorBegin, false);
                    SetButtonEnabled(false, Button_ColorBegin, false);
                    SetButtonEnabled(false, Button_ColorBetween, false);
                    SetButtonEnabled(false, Button_ColorMiddle, false);
                    SetButtonEnabled(false, Button_ColorEnd, false);

                    SetSliderEnabled(false, Slider_ColorFactorBetween, false);
                    SetSliderEnabled(false, Slider_ColorFactor, false);
                    SetValueEnabled(false, Value_ColorSize, false);

                    Enabled = false;
                    break;
            }

            MyMultiType = Type;

            SetImageEnabled(false, Image_Alpha, Enabled);
            SetImageEnabled(false, Image_Color, false);
            SetValueEnabled(false, Value_ColorAlpha, Enabled);

            if (Enabled)
            {
                // Loads the Begin stop's alpha into the alpha box and strip, without repaint and
                // without writing back to a button.
                SetMultiAlpha(false, false, true, true, GetAlphaBegin());
            }

            MyAlphaPalette.Enabled = Enabled;
            MyColorPalette.Enabled = false;
            MyDefaultPalette.Enabled = false;

            if (!UpdatePaint)
                return;
            base.UpdatePaint(true);
        }

        private void SetMultiAlphaItem(bool UpdatePreview, bool UpdateUserPalette, WelsaTroPaletteAlphaArray Item)
        {
            // Loads a stored alpha gradient. Each alpha is turned into a button color with
            // GetColorUFromAlpha before it is stored, which is the form GetAlphaBegin and the
            // other alpha getters read back. The stops must be set before SetMultiAlphaType reads
            // GetAlphaBegin.
            SetButtonSelected(false, Button_ColorBegin, true, GetColorUFromAlpha(255, Item.AlphaBegin));
            SetButtonSelected(false, Button_ColorBetween, false, GetColorUFromAlpha(255, Item.AlphaBetween));
            SetButtonSelected(false, Button_ColorMiddle, false, GetColorUFromAlpha(255, Item.AlphaMiddle));
            SetButtonSelected(false, Button_ColorEnd, false, GetColorUFromAlpha(255, Item.AlphaEnd));
            SetSliderValue(false, Slider_ColorFactorBetween, Item.FactorBetween);
            SetSliderValue(false, Slider_ColorFactor, Item.Factor);
            SetValueObject(false, Value_ColorSize, Item.AlphaArray.Length);

            if (UpdateUserPalette)
            {
                MyUserPalette.SetSelectAlphaArray(true, false, Item.AlphaArray);
            }

            SetMultiAlphaType(true, Item.Type);

            if (UpdatePreview)
            {
                MyPicture.UpdatePaintMultiAlpha(Item);
                MyPicture.UpdatePaintPreview();
                MyPicture.UpdatePaint(false);
            }
        }

        private void SetMultiAlpha(bool UpdatePaint, bool UpdateButton, bool UpdatePalette, bool UpdateAlpha, int Alpha)
        {
            // The alpha is turned into the button color form used by the stops, so the selected
            // stop can take it through the same IsButtonSelected chain as in SetMultiColor.
            uint Color = GetColorUFromAlpha(255, (byte)Alpha);

            if (UpdateAlpha) SetValueObject(UpdatePaint, Value_ColorAlpha, Alpha);

            if (UpdatePalette)
            {
                MyAlphaPalette.Alpha = (byte)Alpha;
            }


            // The chain stops at the first stop button that returns true; End is tried only when
            // Begin, Between and Middle all return false.
            if (UpdateButton && !IsButtonSelected(UpdatePaint, Button_ColorBegin, true, Color) &&
                !IsButtonSelected(UpdatePaint, Button_ColorBetween, true, Color) &&
                !IsButtonSelected(UpdatePaint, Button_ColorMiddle, true, Color))
            {
                IsButtonSelected(UpdatePaint, Button_ColorEnd, true, Color);
            }

            if (!UpdatePaint)
                return;

            if (UpdatePalette)
            {
                MyAlphaPalette.UpdatePaint(false);
            }
        }

        private void MakeMultiAlpha(bool UpdateUserPalette)
        {
            // Alpha counterpart of MakeMultiColor: it builds the alpha array from the alpha stops,
            // the sliders and the size, and returns at once for Mixer.
            WelsaTroPaletteAlphaArray Item = null;

            int Angle = GetSliderValue(Slider_ColorFactorBetween);
            int Factor = GetSliderValue(Slider_ColorFactor);
            int Size = GetValueInt32(Value_ColorSize);

            switch (MyMultiType)
            {
                case WelsaTroArrayType.Linear:
                    Item = new WelsaTroPaletteAlphaArray(Size, GetAlphaBegin(), GetAlphaEnd());
                    break;

                case WelsaTroArrayType.Sinus:
                    Item = new WelsaTroPaletteAlphaArray(Size, Factor, GetAlphaBegin(), GetAlphaEnd());
                    break;

                case WelsaTroArrayType.Round:
                    Item = new WelsaTroPaletteAlphaArray(Size, Factor, GetAlphaBegin(), GetAlphaMiddle(), GetAlphaEnd());
                    break;

                case WelsaTroArrayType.RoundExtra:
                    Item = new WelsaTroPaletteAlphaArray(Size, Factor, Angle, GetAlphaBegin(), GetAlphaBetween(), GetAlphaMiddle(), GetAlphaEnd());
                    break;

                case WelsaTroArrayType.Mixer:
                    return; // Not Install
            }

            if (UpdateUserPalette)
            {
                MyUserPalette.SetSelectAlphaArray(true, true, Item.AlphaArray);
            }

            if (Item == null)
                return;

            MyPicture.UpdatePaintMultiAlpha(Item);
            MyPicture.UpdatePaintPreview();
            MyPicture.UpdatePaint(false);
        }

        // Event Method

        private void ValueSettingSize(int Value)
        {
            // Pushes the line size to the picture and its cursor; the preview is redrawn and
            // repainted only while the picture shows it.
            MyPicture.PaintLineSize = Value;
            MyPicture.UpdatePaintCursor();
            if (MyPicture.ShowPreview)
            {
                MyPicture.UpdatePaintPreview();
                MyPicture.UpdatePaint(false);
            }
        }

        private void ValueRoundWidth(TDDrawUser.TDValueControl Sender, int Value)
        {
            // While a preview is shown, the width is limited to half the preview width, using
            // integer division. Example: preview width 101 gives a limit of 50, so 80 becomes 50
            // and is written back into the box.
            if (MyPicture.ShowPreview)
            {
                if (Value > MyPicture.PreviewRect.Width / 2)
                {
                    Value = MyPicture.PreviewRect.Width / 2;
                    Sender.Value = Value;
                }

                // When the clamped value equals the current one, the redraw is skipped; this also
                // stops the write-back above from drawing twice.
                if (MyPicture.PaintRoundWidth == Value)
                    return;
                MyPicture.PaintRoundWidth = Value;
                MyPicture.UpdatePaintPreview();
                MyPicture.UpdatePaint(false);
            }
            else
            {
                // Without a preview there is no limit, and the value is only stored.
                MyPicture.PaintRoundWidth = Value;
            }
        }

        private void ValueRoundHeight(TDDrawUser.TDValueControl Sender, int Value)
        {
            // Same rule as the width: with a preview shown, the height is capped at half the
            // preview height and the box is corrected.
            if (MyPicture.ShowPreview)
            {
                if (Value > MyPicture.PreviewRect.Height / 2)
                {
                    Value = MyPicture.PreviewRect.Height / 2;
                    Sender.Value = Value;
                }

                if (MyPicture.PaintRoundHeight == Value)
                    return;
                MyPicture.PaintRoundHeight = Value;
                MyPicture.UpdatePaintPreview();
                MyPicture.UpdatePaint(false);
            }
            else
            {
                MyPicture.PaintRoundHeight = Value;
            }
        }

        private void ValueRotationAngle(TDDrawUser.TDValueControl Sender, decimal Value)
        {
            // decimal.ToInt32 truncates toward zero, so 12.349 becomes 1234.9, then 1234, then
            // 12.34. The rounded value is written back so the box matches what the picture
            // receives.
            int IValue = decimal.ToInt32(Value * 100);
            Value = IValue / 100.0M;
            Sender.Value = Value;

            MyPicture.UpdatePaintRotationAngle(decimal.ToDouble(Value));
        }

        private void ValueRotationLever(TDDrawUser.TDValueControl Sender, int Value)
        {
            // The lever length goes straight to the picture without any range handling here.
            MyPicture.UpdatePaintRotationLeverLength(Value);
        }

        private void ValueColorAlpha(bool UseStep, int Value)
        {
            // UseStep is true while a value is being stepped. Both the user palette update and the
            // gradient's user palette update use !UseStep, so the palette only follows the value
            // once the step ends.
            int Red = GetValueInt32(Value_ColorRed);
            int Green = GetValueInt32(Value_ColorGreen);
            int Blue = GetValueInt32(Value_ColorBlue);

            if (MyUserPalette.ShowAlpha)
            {
                if (MyUserPalette.ShowArray)
                {
                    // UpdateAlpha is false because the alpha box already holds Value.
                    SetMultiAlpha(true, true, true, false, Value);
                    MakeMultiAlpha(!UseStep);
                }
                else
                {
                    SetPaintAlpha(true, true, true, !UseStep, false, Value);
                }
            }
            else
            {
                if (MyUserPalette.ShowArray)
                {
                    // The new alpha is combined with the three color boxes into one ARGB value
                    // before it reaches the stop button, the palettes and the gradient.
                    SetMultiColor(true, true, true, false, false, false, false, GetColorUFromARGB(Value, Red, Green, Blue));
                    MakeMultiColor(!UseStep);
                }
                else
                {
                    SetPaintColor(true, true, true, !UseStep, false, false, false, false, GetColorUFromARGB(Value, Red, Green, Blue));
                }
            }
        }

        private void ValueColorRed(bool UseStep, int Value)
        {
            // Only ShowArray is checked: the red value goes either to the selected gradient stop
            // with a rebuild, or to the single paint color. The green and blue handlers follow the
            // same pattern.
            int Alpha = GetValueInt32(Value_ColorAlpha);
            int Green = GetValueInt32(Value_ColorGreen);
            int Blue = GetValueInt32(Value_ColorBlue);

            if (MyUserPalette.ShowArray)
            {
                SetMultiColor(true, true, true, false, false, false, false, GetColorUFromARGB(Alpha, Value, Green, Blue));
                MakeMultiColor(!UseStep);
            }
            else
            {
                SetPaintColor(true, true, true, !UseStep, false, false, false, false, GetColorUFromARGB(Alpha, Value, Green, Blue));
            }
        }

        private void ValueColorGreen(bool UseStep, int Value)
        {
            int Alpha = GetValueInt32(Value_ColorAlpha);
            int Red = GetValueInt32(Value_ColorRed);
            int Blue = GetValueInt32(Value_ColorBlue);

            if (MyUserPalette.ShowArray)
            {
                SetMultiColor(true, true, true, false, false, false, false, GetColorUFromARGB(Alpha, Red, Value, Blue));
                MakeMultiColor(!UseStep);
            }
            else
            {
                SetPaintColor(true, true, true, !UseStep, false, false, false, false, GetColorUFromARGB(Alpha, Red, Value, Blue));
            }
        }

        private void ValueColorBlue(bool UseStep, int Value)
        {
            int Alpha = GetValueInt32(Value_ColorAlpha);
            int Red = GetValueInt32(Value_ColorRed);
            int Green = GetValueInt32(Value_ColorGreen);

            if (MyUserPalette.ShowArray)
            {
                SetMultiColor(true, true, true, false, false, false, false, GetColorUFromARGB(Alpha, Red, Green, Value));
                MakeMultiColor(!UseStep);
            }
            else
            {
                SetPaintColor(true, true, true, !UseStep, false, false, false, false, GetColorUFromARGB(Alpha, Red, Green, Value));
            }
        }

        private void ValueColorSize(bool UseStep, int Value)
        {
            // UseStep and Value are not used; the rebuild reads the size from the box and updates
            // the user palette on every step.
            if (MyUserPalette.ShowAlpha)
            {
                MakeMultiAlpha(true);
            }
            else
            {
                MakeMultiColor(true);
            }
        }

        private void ButtonRotationLever(TDDrawUser.TDButtonControl Sender)
        {
            // The lever button works as a toggle, and the picture is told the new state.
            Sender.Selected = !Sender.Selected;
            MyPicture.UpdatePaintRotationLever(Sender.Selected);
        }

        private void ButtonColorInsert(TDDrawUser.TDButtonControl Sender)
        {
            // Insert is a toggle. Turning it on also adds the current paint value at once; turning
            // it off adds nothing, and UpdateUserPalette then stops adding entries.
            Sender.Selected = !Sender.Selected;
            if (!Sender.Selected)
                return;
            if (MyUserPalette.ShowAlpha)
            {
                if (MyUserPalette.ShowArray)
                {
                    // When the Add call reports false, the list and selection are left unchanged.
                    if (!MyItem.PaletteArgs.AddAlphaArray(MyPicture.PaintMultiAlphaItem))
                        return;
                    // The list is rebuilt before the new entry is selected, so the selection can
                    // find it; the palette is repainted last.
                    MyUserPalette.UpdateList();
                    MyUserPalette.SetSelectAlphaArray(true, false, MyPicture.PaintMultiAlphaItem.AlphaArray);
                    ((TDDraw.TDDrawControl)MyUserPalette).UpdatePaint(false);
                }
                else
                {
                    if (!MyItem.PaletteArgs.AddAlpha(MyPicture.PaintAlpha))
                        return;
                    MyUserPalette.UpdateList();
                    MyUserPalette.SetSelectAlpha(true, false, MyPicture.PaintAlpha);
                    ((TDDraw.TDDrawControl)MyUserPalette).UpdatePaint(false);
                }
            }
            else
            {
                if (MyUserPalette.ShowArray)
                {
                    if (!MyItem.PaletteArgs.AddColorArray(MyPicture.PaintMultiColorItem))
                        return;
                    MyUserPalette.UpdateList();
                    MyUserPalette.SetSelectColorArray(true, false, MyPicture.PaintMultiColorItem.ColorArray);
                    ((TDDraw.TDDrawControl)MyUserPalette).UpdatePaint(false);
                }
                else
                {
                    if (!MyItem.PaletteArgs.AddColor(MyPicture.PaintColor))
                        return;
                    MyUserPalette.UpdateList();
                    MyUserPalette.SetSelectColor(true, false, MyPicture.PaintColor);
                    ((TDDraw.TDDrawControl)MyUserPalette).UpdatePaint(false);
                }
            }
        }

        private void ButtonColorLinear(TDDrawUser.TDButtonControl Sender)
        {
            // A click on the type that is already selected is ignored. The type method then clears
            // the other type buttons and selects this one again, and the gradient is rebuilt with
            // the new shape.
            if (Sender.Selected)
                return;
            Sender.Selected = true;
            if (MyUserPalette.ShowAlpha)
            {
                SetMultiAlphaType(true, WelsaTroArrayType.Linear);
                MakeMultiAlpha(true);
            }
            else
            {
                SetMultiColorType(true, WelsaTroArrayType.Linear);
                MakeMultiColor(true);
            }
        }

        private void ButtonColorSinus(TDDrawUser.TDButtonControl Sender)
        {
            if (Sender.Selected)
                return;
            Sender.Selected = true;
            if (MyUserPalette.ShowAlpha)
            {
                SetMultiAlphaType(true, WelsaTroArrayType.Sinus);
                MakeMultiAlpha(true);
            }
            else
            {
                SetMultiColorType(true, WelsaTroArrayType.Sinus);
                MakeMultiColor(true);
            }
        }

        private void ButtonColorRound(TDDrawUser.TDButtonControl Sender)
        {
            if (Sender.Selected)
                return;
            Sender.Selected = true;
            if (MyUserPalette.ShowAlpha)
            {
                SetMultiAlphaType(true, WelsaTroArrayType.Round);
                MakeMultiAlpha(true);
            }
            else
            {
                SetMultiColorType(true, WelsaTroArrayType.Round);
                MakeMultiColor(true);
            }
        }

        private void ButtonColorRoundExtra(TDDrawUser.TDButtonControl Sender)
        {
            if (Sender.Selected)
                return;
            Sender.Selected = true;
            if (MyUserPalette.ShowAlpha)
            {
                SetMultiAlphaType(true, WelsaTroArrayType.RoundExtra);
                MakeMultiAlpha(true);
            }
            else
            {
                SetMultiColorType(true, WelsaTroArrayType.RoundExtra);
                MakeMultiColor(true);
            }
        }

        private void ButtonColorMixer(TDDrawUser.TDButtonControl Sender)
        {
            // In color mode Mixer only changes the controls. In alpha mode MakeMultiAlpha is
            // called but returns at once for Mixer, so the picture keeps its gradient.
            if (Sender.Selected)
                return;
            Sender.Selected = true;
            if (MyUserPalette.ShowAlpha)
            {
                SetMultiAlphaType(true, WelsaTroArrayType.Mixer);
                MakeMultiAlpha(true);
            }
            else
            {
                SetMultiColorType(true, WelsaTroArrayType.Mixer);
            }
        }

        private void ButtonColorBegin(TDDrawUser.TDButtonControl Sender)
        {
            // The stop buttons act as a radio group: selecting Begin clears the other three, then
            // Begin's value is loaded into the boxes and palettes. UpdateButton is false because
            // the value comes from that button. The other three stop handlers work the same way.
            if (Sender.Selected)
                return;
            Sender.Selected = true;

            int[] ButtonArray = new int[] { Button_ColorBetween, Button_ColorMiddle, Button_ColorEnd };
            SetButtonSelected(true, ButtonArray, false);
            if (MyUserPalette.ShowAlpha)
            {
                SetMultiAlpha(true, false, true, true, GetAlphaBegin());
            }
            else
            {
                SetMultiColor(true, false, true, true, true, true, true, GetColorBegin());
            }
        }

        private void ButtonColorBetween(TDDrawUser.TDButtonControl Sender)
        {
            if (Sender.Selected)
                return;
            Sender.Selected = true;

            int[] ButtonArray = new int[] { Button_ColorBegin, Button_ColorMiddle, Button_ColorEnd };
            SetButtonSelected(true, ButtonArray, false);
            if (MyUserPalette.ShowAlpha)
            {
                SetMultiAlpha(true, false, true, true, GetAlphaBetween());
            }
            else
            {
                SetMultiColor(true, false, true, true, true, true, true, GetColorBetween());
            }
        }

        private void ButtonColorMiddle(TDDrawUser.TDButtonControl Sender)
        {
            if (Sender.Selected)
                return;
            Sender.Selected = true;

            int[] ButtonArray = new int[] { Button_ColorBegin, Button_ColorBetween, Button_ColorEnd };
            SetButtonSelected(true, ButtonArray, false);
            if (MyUserPalette.ShowAlpha)
            {
                SetMultiAlpha(true, false, true, true, GetAlphaMiddle());
            }
            else
            {
                SetMultiColor(true, false, true, true, true, true, true, GetColorMiddle());
            }
        }

        private void ButtonColorEnd(TDDrawUser.TDButtonControl Sender)
        {
            if (Sender.Selected)
                return;
            Sender.Selected = true;

            int[] ButtonArray = new int[] { Button_ColorBegin, Button_ColorBetween, Button_ColorMiddle };
            SetButtonSelected(true, ButtonArray, false);
            if (MyUserPalette.ShowAlpha)
            {
                SetMultiAlpha(true, false, true, true, GetAlphaEnd());
            }
            else
            {
                SetMultiColor(true, false, true, true, true, true, true, GetColorEnd());
            }
        }

        private void ButtonUserColorCopy(TDDrawUser.TDButtonControl Sender)
        {
            // Copy and Choose exclude each other: toggling Copy clears Choose and any selection.
            // While Copy is on, the palette allows multi-select with its tool buttons, and moving
            // only in gradient modes.
            Sender.Selected = !Sender.Selected;
            SetButtonSelected(true, Button_UserColorChoose, false);
            MyUserPalette.ClearSelectIndex(false);
            MyUserPalette.ClearSelectList(false);
            if (Sender.Selected)
            {
                MyUserPalette.UseUserSelect = false;
                MyUserPalette.UseMultiSelect = true;
                MyUserPalette.UseMove = MyUserPalette.ShowArray;
                MyUserPalette.ShowToolButton = true;
            }
            else
            {
                MyUserPalette.UseUserSelect = false;
                MyUserPalette.UseMultiSelect = false;
                MyUserPalette.UseMove = false;
                MyUserPalette.ShowToolButton = false;
                // When Copy is turned off, the palette selection goes back to the picture's
                // current paint value for the active mode.
                if (MyUserPalette.ShowAlpha)
                {
                    if (MyUserPalette.ShowArray)
                    {
                        MyUserPalette.SetSelectAlphaArray(true, false, MyPicture.PaintMultiAlphaItem.AlphaArray);
                    }
                    else
                    {
                        MyUserPalette.SetSelectAlpha(true, false, MyPicture.PaintAlpha);
                    }
                }
                else
                {
                    if (MyUserPalette.ShowArray)
                    {
                        MyUserPalette.SetSelectColorArray(true, false, MyPicture.PaintMultiColorItem.ColorArray);
                    }
                    else
                    {
                        MyUserPalette.SetSelectColor(true, false, MyPicture.PaintColor);
                    }
                }
            }
            ((TDDraw.TDDrawControl)MyUserPalette).UpdatePaint(false);
        }

        private void ButtonUserColorChoose(TDDrawUser.TDButtonControl Sender)
        {
            // Choose turns on user selection, multi-select and moving, with no tool buttons.
            // Checked entries then fill MyItem's ColorList or AlphaList through
            // UserPalette_SelectEvent.
            Sender.Selected = !Sender.Selected;
            SetButtonSelected(true, Button_UserColorCopy, false);
            MyUserPalette.ClearSelectIndex(false);
            MyUserPalette.ClearSelectList(false);
            if (Sender.Selected)
            {
                MyUserPalette.UseUserSelect = true;
                MyUserPalette.UseMultiSelect = true;
                MyUserPalette.UseMove = true;
                MyUserPalette.ShowToolButton = false;
            }
            else
            {
                MyUserPalette.UseUserSelect = false;
                MyUserPalette.UseMultiSelect = false;
                MyUserPalette.UseMove = false;
                MyUserPalette.ShowToolButton = false;
                // Turning Choose off also puts the palette selection back on the picture's current
                // paint value.
                if (MyUserPalette.ShowAlpha)
                {
                    if (MyUserPalette.ShowArray)
                    {
                        MyUserPalette.SetSelectAlphaArray(true, false, MyPicture.PaintMultiAlphaItem.AlphaArray);
                    }
                    else
                    {
                        MyUserPalette.SetSelectAlpha(true, false, MyPicture.PaintAlpha);
                    }
                }
                else
                {
                    if (MyUserPalette.ShowArray)
                    {
                        MyUserPalette.SetSelectColorArray(true, false, MyPicture.PaintMultiColorItem.ColorArray);
                    }
                    else
                    {
                        MyUserPalette.SetSelectColor(true, false, MyPicture.PaintColor);
                    }
                }
            }
            ((TDDraw.TDDrawControl)MyUserPalette).UpdatePaint(false);
        }

        private void ButtonUserColorHide(TDDrawUser.TDButtonControl Sender)
        {
            // The selected state means hidden, so ShowPaintColor takes the opposite value; the
            // picture then redraws its paint colors.
            Sender.Selected = !Sender.Selected;
            MyPicture.ShowPaintColor = !Sender.Selected;
            MyPicture.UpdatePaintColor();
            MyPicture.UpdatePaint(false);
        }

        private void SliderColorFactorBetween(int Value)
        {
            // The slider value is not used directly; the rebuild reads both sliders, so the same
            // path serves either one.
            if (MyUserPalette.ShowAlpha)
            {
                MakeMultiAlpha(true);
            }
            else
            {
                MakeMultiColor(true);
            }
        }

        private void SliderColorFactor(int Value)
        {
            if (MyUserPalette.ShowAlpha)
            {
                MakeMultiAlpha(true);
            }
            else
            {
                MakeMultiColor(true);
            }
        }

        private void ColorPalette_ColorClickEvent(int Red, int Green, int Blue, uint Color)
        {
            // A click on the color picker keeps the alpha box's alpha and changes only RGB.
            // UpdatePalette is false because the picker already shows the color, and the single
            // color path also updates the user palette.
            int Alpha = GetValueInt32(Value_ColorAlpha);

            if (MyUserPalette.ShowArray)
            {
                SetMultiColor(true, true, false, false, true, true, true, GetColorChangedAlpha(Color, (byte)Alpha));
                MakeMultiColor(true);
            }
            else
            {
                SetPaintColor(true, true, false, true, false, true, true, true, GetColorChangedAlpha(Color, (byte)Alpha));
            }
        }

        private void ColorPalette_ColorPressEvent(int Red, int Green, int Blue, uint Color)
        {
            // Same as the click, except the user palette is not updated, both in the single path
            // and in the gradient rebuild, so a press or drag only previews.
            int Alpha = GetValueInt32(Value_ColorAlpha);

            if (MyUserPalette.ShowArray)
            {
                SetMultiColor(true, true, false, false, true, true, true, GetColorChangedAlpha(Color, (byte)Alpha));
                MakeMultiColor(false);
            }
            else
            {
                SetPaintColor(true, true, false, false, false, true, true, true, GetColorChangedAlpha(Color, (byte)Alpha));
            }
        }

        private void ColorPalette_AlphaClickEvent(int Alpha, uint Color)
        {
            // Alpha changes from the color picker follow the mode: an alpha gradient stop, a
            // single alpha, or the current RGB boxes joined with the new alpha in color modes. A
            // click also updates the user palette.
            if (MyUserPalette.ShowAlpha)
            {
                if (MyUserPalette.ShowArray)
                {
                    SetMultiAlpha(true, true, false, true, Alpha);
                    MakeMultiAlpha(true);
                }
                else
                {
                    SetPaintAlpha(true, true, false, true, true, Alpha);
                }
            }
            else
            {
                if (MyUserPalette.ShowArray)
                {
                    SetMultiColor(true, true, false, true, false, false, false, GetColorChangedAlpha(GetColorRGB(), (byte)Alpha));
                    MakeMultiColor(true);
                }
                else
                {
                    SetPaintColor(true, true, false, true, true, false, false, false, GetColorChangedAlpha(GetColorRGB(), (byte)Alpha));
                }
            }
        }

        private void ColorPalette_AlphaPressEvent(int Alpha, uint Color)
        {
            // Press variant of the handler above: the same four branches, but the user palette is
            // left unchanged.
            if (MyUserPalette.ShowAlpha)
            {
                if (MyUserPalette.ShowArray)
                {
                    SetMultiAlpha(true, true, false, true, Alpha);
                    MakeMultiAlpha(false);
                }
                else
                {
                    SetPaintAlpha(true, true, false, false, true, Alpha);
                }
            }
            else
            {
                if (MyUserPalette.ShowArray)
                {
                    SetMultiColor(true, true, false, true, false, false, false, GetColorChangedAlpha(GetColorRGB(), (byte)Alpha));
                    MakeMultiColor(false);
                }
                else
                {
                    SetPaintColor(true, true, false, false, true, false, false, false, GetColorChangedAlpha(GetColorRGB(), (byte)Alpha));
                }
            }
        }

        private void AlphaPalette_AlphaClickEvent(int Alpha, uint Color)
        {
            // Same four-way branch as the color picker's alpha click; the strip itself is not
            // updated because it raised the event.
            if (MyUserPalette.ShowAlpha)
            {
                if (MyUserPalette.ShowArray)
                {
                    SetMultiAlpha(true, true, false, true, Alpha);
                    MakeMultiAlpha(true);
                }
                else
                {
                    SetPaintAlpha(true, true, false, true, true, Alpha);
                }
            }
            else
            {
                if (MyUserPalette.ShowArray)
                {
                    SetMultiColor(true, true, false, true, false, false, false, GetColorChangedAlpha(GetColorRGB(), (byte)Alpha));
                    MakeMultiColor(true);
                }
                else
                {
                    SetPaintColor(true, true, false, true, true, false, false, false, GetColorChangedAlpha(GetColorRGB(), (byte)Alpha));
                }
            }
        }

        private void AlphaPalette_AlphaPressEvent(int Alpha, uint Color)
        {
            // Same as the color picker's alpha press: it previews without updating the user
            // palette.
            if (MyUserPalette.ShowAlpha)
            {
                if (MyUserPalette.ShowArray)
                {
                    SetMultiAlpha(true, true, false, true, Alpha);
                    MakeMultiAlpha(false);
                }
                else
                {
                    SetPaintAlpha(true, true, false, false, true, Alpha);
                }
            }
            else
            {
                if (MyUserPalette.ShowArray)
                {
                    SetMultiColor(true, true, false, true, false, false, false, GetColorChangedAlpha(GetColorRGB(), (byte)Alpha));
                    MakeMultiColor(false);
                }
                else
                {
                    SetPaintColor(true, true, false, false, true, false, false, false, GetColorChangedAlpha(GetColorRGB(), (byte)Alpha));
                }
            }
        }

        private void DefaultPalette_ItemSelect(bool Down, bool Right, int Index, uint Color)
        {
            // Only the release is handled; the press reports Down true and is ignored.
            if (Down)
                return;

            int Alpha = GetValueInt32(Value_ColorAlpha);

            // The alpha box's alpha is kept and the palette color gives RGB. UpdatePalette is true
            // here because the picker and alpha strip do not yet show this color.
            if (MyUserPalette.ShowArray)
            {
                SetMultiColor(true, true, true, false, true, true, true, GetColorChangedAlpha(Color, (byte)Alpha));
                MakeMultiColor(true);
            }
            else
            {
                SetPaintColor(true, true, true, true, false, true, true, true, GetColorChangedAlpha(Color, (byte)Alpha));
            }
        }

        private void UserPalette_SelectEvent(bool Select, WelsaTroPaletteItem PaletteItem)
        {
            // In multi-select mode the selection means checking entries, not choosing a paint
            // value. In Copy mode, where user selection is off, nothing happens.
            if (MyUserPalette.UseMultiSelect)
            {
                if (!MyUserPalette.UseUserSelect)
                    return;

                if (MyUserPalette.ShowAlpha)
                {
                    // The item's AlphaList is rebuilt from scratch with every entry whose
                    // UserSelect flag is set, in palette order, so repeated events do not add
                    // duplicates.
                    MyItem.AlphaList.Clear();
                    foreach (WelsaTroPaletteAlpha Item in MyItem.PaletteArgs.AlphaList)
                    {
                        if (Item.UserSelect)
                        {
                            MyItem.AlphaList.Add(Item.Alpha);
                        }
                    }
                }
                else
                {
                    MyItem.ColorList.Clear();
                    foreach (WelsaTroPaletteColor Item in MyItem.PaletteArgs.ColorList)
                    {
                        if (Item.UserSelect)
                        {
                            MyItem.ColorList.Add(Item.Color);
                        }
                    }
                }

                // When the picture hides its paint colors, the rebuilt list is kept but nothing is
                // redrawn.
                if (!MyPicture.ShowPaintColor)
                    return;

                MyPicture.UpdatePaintColor();
                MyPicture.UpdatePaint(false);
            }
            else
            {
                // In single selection the entry becomes the paint value. The casts assume the
                // entry's type matches the current mode, and UpdateUserPalette is false because
                // the selection came from the palette.
                if (MyUserPalette.ShowAlpha)
                {
                    if (MyUserPalette.ShowArray)
                    {
                        WelsaTroPaletteAlphaArray Data = (WelsaTroPaletteAlphaArray)PaletteItem;
                        SetMultiAlphaItem(true, false, Data);
                    }
                    else
                    {
                        WelsaTroPaletteAlpha Item = (WelsaTroPaletteAlpha)PaletteItem;
                        SetPaintAlpha(true, true, true, false, true, Item.Alpha);
                    }
                }
                else
                {
                    if (MyUserPalette.ShowArray)
                    {
                        WelsaTroPaletteColorArray Data = (WelsaTroPaletteColorArray)PaletteItem;
                        SetMultiColorItem(true, false, Data);
                    }
                    else
                    {
                        WelsaTroPaletteColor Item = (WelsaTroPaletteColor)PaletteItem;
                        SetPaintColor(true, true, true, false, true, true, true, true, Item.Color);
                    }
                }
            }
        }

        private void UserPalette_MoveEvent(bool Select, WelsaTroPaletteItem PaletteItem)
        {
            // After checked entries are moved, the item's list is rebuilt in the new palette order
            // so the picture uses that order.
            if (MyUserPalette.ShowAlpha)
            {
                MyItem.AlphaList.Clear();
                foreach (WelsaTroPaletteAlpha Item in MyItem.PaletteArgs.AlphaList)
                {
                    if (Item.UserSelect)
                    {
                        MyItem.AlphaList.Add(Item.Alpha);
                    }
                }
            }
            else
            {
                MyItem.ColorList.Clear();
                foreach (WelsaTroPaletteColor Item in MyItem.PaletteArgs.ColorList)
                {
                    if (Item.UserSelect)
                    {
                        MyItem.ColorList.Add(Item.Color);
                    }
                }
            }

            if (!MyPicture.ShowPaintColor)
                return;

            MyPicture.UpdatePaintColor();
            MyPicture.UpdatePaint(false);
        }

        private void UserPalette_RemoveEvent(WelsaTroPaletteItem Item, List<WelsaTroPaletteItem> ItemList)
        {
            // Removal is ignored in gradient modes. Otherwise the first checked entry found in the
            // list triggers one rebuild of the item's list and one redraw, then the loop ends.
            if (MyUserPalette.ShowArray)
                return;

            foreach (WelsaTroPaletteItem PaletteItem in ItemList)
            {
                if (PaletteItem.UserSelect)
                {
                    if (MyUserPalette.ShowAlpha)
                    {
                        MyItem.AlphaList.Clear();
                        foreach (WelsaTroPaletteAlpha Aitem in MyItem.PaletteArgs.AlphaList)
                        {
                            if (Aitem.UserSelect)
                            {
                                MyItem.AlphaList.Add(Aitem.Alpha);
                            }
                        }
                    }
                    else
                    {
                        MyItem.ColorList.Clear();
                        foreach (WelsaTroPaletteColor Citem in MyItem.PaletteArgs.ColorList)
                        {
                            if (Citem.UserSelect)
                            {
                                MyItem.ColorList.Add(Citem.Color);
                            }
                        }
                    }

                    MyPicture.UpdatePaintColor();
                    MyPicture.UpdatePaint(false);
                    return;
                }
            }
        }

        protected override void Group_ClickEvent(TDDrawUser.TDGroupControl Sender)
        {
            // Each group header opens the help reader at the topic for that group; other indexes
            // do nothing.
            switch (Sender.Index)
            {
                case Group_Setting:
                    TDDrawUser.TDHelpReaderWindow.ShowDialog("PicturePaint", "PicturePaint.tdhr", "DrawSetting");
                    break;

                case Group_Color:
                    TDDrawUser.TDHelpReaderWindow.ShowDialog("PicturePaint", "PicturePaint.tdhr", "DrawColor");
                    break;

                case Group_UserColor:
                    TDDrawUser.TDHelpReaderWindow.ShowDialog("PicturePaint", "PicturePaint.tdhr", "DrawUserColor");
                    break;
            }
        }

        /// <summary>
        /// The body is empty, so Error keeps whatever value it was passed.
        /// </summary>
        protected override void Value_ChangingEvent(TDDrawUser.TDValueControl Sender, object Value, ref bool Error)
        {
        }

        /// <summary>
        /// Final value changes are routed by box index, with UseStep false so the user palette
        /// follows. The casts assume int boxes, except the rotation angle box, which is decimal.
        /// </summary>
        protected override void Value_ValueEvent(TDDrawUser.TDValueControl Sender, object Value)
        {
            switch (Sender.Index)
            {
                case Value_SettingSize:
                    ValueSettingSize((int)Value);
                    break;

                case Value_RoundWidth:
                    ValueRoundWidth(Sender, (int)Value);
                    break;

                case Value_RoundHeight:
                    ValueRoundHeight(Sender, (int)Value);
                    break;


                case Value_RotationAngle:
                    ValueRotationAngle(Sender, (decimal)Value);
                    break;

                case Value_RotationLever:
                    ValueRotationLever(Sender, (int)Value);
                    break;




                case Value_ColorAlpha:
                    ValueColorAlpha(false, (int)Value);
                    break;

                case Value_ColorRed:
                    ValueColorRed(false, (int)Value);
                    break;

                case Value_ColorGreen:
                    ValueColorGreen(false, (int)Value);
                    break;

                case Value_ColorBlue:
                    ValueColorBlue(false, (int)Value);
                    break;

                case Value_ColorSize:
                    ValueColorSize(false, (int)Value);
                    break;
            }
        }

        protected override void Value_StepEvent(bool Ended, TDDrawUser.TDValueControl Sender, object Value)
        {
            // When a step ends, the value goes through Value_ValueEvent, so the final value takes
            // the non-step path and reaches the user palette. Steps in progress pass UseStep true
            // below.
            if (Ended)
            {
                Value_ValueEvent(Sender, Value);
                return;
            }
            switch (Sender.Index)
            {
                case Value_SettingSize:
                    ValueSettingSize((int)Value);
                    break;

                case Value_RoundWidth:
                    ValueRoundWidth(Sender, (int)Value);
                    break;

                case Value_RoundHeight:
                    ValueRoundHeight(Sender, (int)Value);
                    break;


                case Value_RotationAngle:
                    ValueRotationAngle(Sender, (decimal)Value);
                    break;

                case Value_RotationLever:
                    ValueRotationLever(Sender, (int)Value);
                    break;




                case Value_ColorAlpha:
                    ValueColorAlpha(true, (int)Value);
                    break;

                case Value_ColorRed:
                    ValueColorRed(true, (int)Value);
                    break;

                case Value_ColorGreen:
                    ValueColorGreen(true, (int)Value);
                    break;

                case Value_ColorBlue:
                    ValueColorBlue(true, (int)Value);
                    break;

                case Value_ColorSize:
                    ValueColorSize(true, (int)Value);
                    break;
            }
        }

        protected override void Button_ClickEvent(TDDrawUser.TDButtonControl Sender)
        {
            // Routes each button click by index. Each handler manages its own Selected state, as
            // toggle, radio button or type choice.
            switch (Sender.Index)
            {
                case Button_RotationLever:
                    ButtonRotationLever(Sender);
                    break;

                case Button_ColorInsert:
                    ButtonColorInsert(Sender);
                    break;

                case Button_ColorLinear:
                    ButtonColorLinear(Sender);
                    break;

                case Button_ColorSinus:
                    ButtonColorSinus(Sender);
                    break;

                case Button_ColorRound:
                    ButtonColorRound(Sender);
                    break;

                case Button_ColorRoundExtra:
                    ButtonColorRoundExtra(Sender);
                    break;

                case Button_ColorMixer:
                    ButtonColorMixer(Sender);
                    break;


                case Button_ColorBegin:
                    ButtonColorBegin(Sender);
                    break;

                case Button_ColorBetween:
                    ButtonColorBetween(Sender);
                    break;

                case Button_ColorMiddle:
                    ButtonColorMiddle(Sender);
                    break;

                case Button_ColorEnd:
                    ButtonColorEnd(Sender);
                    break;


                case Button_UserColorCopy:
                    ButtonUserColorCopy(Sender);
                    break;

                case Button_UserColorChoose:
                    ButtonUserColorChoose(Sender);
                    break;

                case Button_UserColorHide:
                    ButtonUserColorHide(Sender);
                    break;
            }
        }

        protected override void SliderBar_ChangingEvent(TDDrawUser.TDSliderBarControl Sender, int Value)
        {
            // Slider changes during a drag and at its end both trigger a full rebuild, so the
            // gradient follows the slider live.
            switch (Sender.Index)
            {
                case Slider_ColorFactorBetween:
                    SliderColorFactorBetween(Value);
                    break;

                case Slider_ColorFactor:
                    SliderColorFactor(Value);
                    break;
            }
        }

        protected override void SliderBar_ChangedEvent(TDDrawUser.TDSliderBarControl Sender, int Value)
        {
            switch (Sender.Index)
            {
                case Slider_ColorFactorBetween:
                    SliderColorFactorBetween(Value);
                    break;

                case Slider_ColorFactor:
                    SliderColorFactor(Value);
                    break;
            }
        }

        // Public Method

        public void InstallItem(WelsaTroItem Item)
        {
            // Loads a panel item: the user palette gets its PaletteArgs, then the rotation, round
            // and size settings, then one of the four color modes. A null item only clears the
            // user palette args and leaves the other controls as they were.
            MyItem = Item;
            if (Item == null)
            {
                MyUserPalette.InstallArgs(null);
                return;
            }
            MyUserPalette.InstallArgs(Item.PaletteArgs);

            SetButtonSelected(false, Button_RotationLever, Item.ShowPaintRotationLever);
            // The lever length is read from MyPicture, not from the item, so the picture must
            // already hold the matching state.
            SetValueObject(false, Value_RotationLever, MyPicture.PaintRotationLeverLength);

            // The enabled state of each setting is set before its value, and none of these calls
            // repaints; the mode update below finishes the work.
            SetRotationEnabled(false, Item.ToolIndex);
            SetRotationAngle(false, Item.PaintRotationAngle);
            SetSettingRoundEnabled(false, Item.ToolIndex);
            SetSettingRound(Item.PaintRoundSize);
            SetSettingSizeEnabled(false, Item.ToolIndex);
            SetSettingSize(Item.PaintLineSize);

            // UsePaintAlpha and UsePaintMultiColor together pick the mode. The same two flags end
            // up in ShowAlpha and ShowArray of the user palette through the Update method that is
            // called.
            if (Item.UsePaintAlpha)
            {
                if (Item.UsePaintMultiColor)
                {
                    UpdatePaintAlphaArray(Item.MultiAlphaItem);
                }
                else
                {
                    UpdatePaintAlpha(Item.PaintAlpha);
                }
            }
            else
            {
                if (Item.UsePaintMultiColor)
                {
                    UpdatePaintColorArray(Item.MultiColorItem);
                }
                else
                {
                    UpdatePaintColor(Item.PaintColor);
                }
            }
        }

        public void UpdateToolIndex(int ToolIndex)
        {
            // Enables the settings for the new tool and repaints each change. For tool index 1 the
            // current single paint color or alpha is loaded again, which also switches the panel
            // to single mode.
            SetSettingRoundEnabled(true, ToolIndex);
            SetSettingSizeEnabled(true, ToolIndex);
            SetRotationEnabled(true, ToolIndex);
            if (ToolIndex == 1)
            {
                if (MyPicture.UsePaintAlpha)
                {
                    UpdatePaintAlpha(MyPicture.PaintAlpha);
                }
                else
                {
                    UpdatePaintColor(MyPicture.PaintColor);
                }
            }
        }

        public void UpdateLineSize(int Value)
        {
            // Writes the box with repaint; the setting size handler is not called directly here.
            SetValueObject(true, Value_SettingSize, Value);
        }

        public void UpdateRoundSize(Size Size)
        {
            // Writes both round boxes with repaint, without the preview clamp that the value
            // handlers apply.
            SetValueObject(true, Value_RoundWidth, Size.Width);
            SetValueObject(true, Value_RoundHeight, Size.Height);
        }

        public void UpdateRotationAngle(double Value)
        {
            // Goes through the same rounding to hundredths as InstallItem.
            SetRotationAngle(true, Value);
        }

        public void UpdatePaintColor(uint Color)
        {
            // Single color mode: rotation is disabled by passing tool 0 and the size box follows
            // the picture's tool. The color is written to boxes, palettes and user palette without
            // touching the picture, then the panel is repainted once.
            SetRotationEnabled(true, 0);
            SetSettingSizeEnabled(true, MyPicture.PaintToolIndex);
            SetPaintColorEnabled();
            SetPaintColor(false, false, true, true, true, true, true, true, Color);

            UpdatePaint(true);
        }

        public void UpdatePaintAlpha(byte Alpha)
        {
            // Single alpha counterpart of UpdatePaintColor: rotation is disabled, and the alpha is
            // written to box, strip and user palette before one repaint.
            SetRotationEnabled(true, 0);
            SetSettingSizeEnabled(true, MyPicture.PaintToolIndex);
            SetPaintAlphaEnabled();
            SetPaintAlpha(false, false, true, true, true, Alpha);

            UpdatePaint(true);
        }

        public void UpdatePaintColorArray(WelsaTroPaletteColorArray Item)
        {
            // Color gradient mode: rotation and size use the picture's current tool. The item is
            // loaded with the user palette selection updated but without sending it back to the
            // picture.
            int ToolIndex = MyPicture.PaintToolIndex;
            SetRotationEnabled(true, ToolIndex);
            SetSettingSizeEnabled(true, ToolIndex);
            SetMultiColorEnabled();
            SetMultiColorItem(false, true, Item);
        }

        public void UpdatePaintAlphaArray(WelsaTroPaletteAlphaArray Item)
        {
            // Alpha gradient counterpart of UpdatePaintColorArray, with the same tool-based
            // enabling and the same loading flags.
            int ToolIndex = MyPicture.PaintToolIndex;
            SetRotationEnabled(true, ToolIndex);
            SetSettingSizeEnabled(true, ToolIndex);
            SetMultiAlphaEnabled();
            SetMultiAlphaItem(false, true, Item);
        }

        public void UpdateUserPalette()
        {
            // Works only while Insert is selected. It adds the picture's current value for the
            // active mode to the item's palette args, then selects and repaints it; when the Add
            // call reports false, nothing changes.
            if (!IsButtonSelected(Button_ColorInsert))
                return;
            if (MyUserPalette.ShowAlpha)
            {
                if (MyUserPalette.ShowArray)
                {
                    if (!MyItem.PaletteArgs.AddAlphaArray(MyPicture.PaintMultiAlphaItem))
                        return;
                    MyUserPalette.UpdateList();
                    MyUserPalette.SetSelectAlphaArray(true, false, MyPicture.PaintMultiAlphaItem.AlphaArray);
                    ((TDDraw.TDDrawControl)MyUserPalette).UpdatePaint(false);
                }
                else
                {
                    if (!MyItem.PaletteArgs.AddAlpha(MyPicture.PaintAlpha))
                        return;
                    MyUserPalette.UpdateList();
                    MyUserPalette.SetSelectAlpha(true, false, MyPicture.PaintAlpha);
                    ((TDDraw.TDDrawControl)MyUserPalette).UpdatePaint(false);
                }
            }
            else
            {
                if (MyUserPalette.ShowArray)
                {
                    if (!MyItem.PaletteArgs.AddColorArray(MyPicture.PaintMultiColorItem))
                        return;
                    MyUserPalette.UpdateList();
                    MyUserPalette.SetSelectColorArray(true, false, MyPicture.PaintMultiColorItem.ColorArray);
                    ((TDDraw.TDDrawControl)MyUserPalette).UpdatePaint(false);
                }
                else
                {
                    if (!MyItem.PaletteArgs.AddColor(MyPicture.PaintColor))
                        return;
                    MyUserPalette.UpdateList();
                    MyUserPalette.SetSelectColor(true, false, MyPicture.PaintColor);
                    ((TDDraw.TDDrawControl)MyUserPalette).UpdatePaint(false);
                }
            }
        }

        /// <summary>
        /// This hides the inherited Show with an empty body, so calling Show through a
        /// WelsaTroPanel reference does nothing.
        /// </summary>
        public new void Show()
        {
        }

        /// <summary>
        /// Likewise, Hide through a WelsaTroPanel reference does nothing; the inherited Hide is
        /// reached only through a base type reference.
        /// </summary>
        public new void Hide()
        {
        }
    }
}
