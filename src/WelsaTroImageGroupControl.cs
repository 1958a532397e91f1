/*
 * Shows named image groups as stacked rows in a scrollable, custom-drawn list, and reports picks
 * and removals through two events. Install, InsertGroupItem and UpdateGroupName sort MyItemList by
 * group name, and the public methods call UpdateList so the scroll extent matches the content.
 * GetHoverIndex maps each mouse move to a row, an image column or the remove button and stores the
 * result in MyHoverIndex and MyImageIndex. Mouse down and up then act on those stored values, and
 * painting reads the same fields to draw hover and pressed effects. Clicks act on single images
 * only in the selected row. In multi-select mode the clicked images collect in MySelectList until
 * the remove button deletes them from the selected group.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using TDDraw;
using TDDrawUser;
namespace WelsaTro
{
    public class WelsaTroImageGroupControl : TDScrollControl
    {
        /// <summary>
        /// Raised in single-select mode, with the selected group and either the clicked image, or
        /// null when a different row was just chosen.
        /// </summary>
        public delegate void SelectHandler(WelsaTroImageGroup Group, WelsaTroImageItem Item);
        /// <summary>
        /// Receives the group whose images were just removed and the live MySelectList, which is
        /// cleared right after the handlers return, so a handler that keeps the items must copy the
        /// list.
        /// </summary>
        public delegate void RemoveHandler(WelsaTroImageGroup Group, List<WelsaTroImageItem> SelectList);

        /// <summary>
        /// Column numbers in MySymbolImage, a horizontal strip where symbol n starts at n times
        /// MySymbolImageSize.Width; 0 is the tick drawn on selected images and 1 is the remove
        /// button icon.
        /// </summary>
        private const int Symbol_Select = 0;
        private const int Symbol_Remove = 1;

        /// <summary>
        /// Hover sentinels are negative so they never clash with row indexes, which start at 0; -1
        /// also marks no image column and no selected row.
        /// </summary>
        private const int Index_Nothing = -1;
        private const int Index_Remove = -2;

        /// <summary>
        /// Backing delegate for SelectEvent; MouseDownGroup invokes it directly after a null check.
        /// </summary>
        private SelectHandler SelectHandlerData;
        public event SelectHandler SelectEvent
        {
            // Lock-free add: builds the combined delegate from a snapshot and publishes it only if
            // the field still holds that snapshot, retrying when another thread changed it in
            // between.
            add
            {
                SelectHandler Handler2;
                SelectHandler Handler1 = SelectHandlerData;
                do
                {
                    Handler2 = Handler1;
                    SelectHandler Handler3 = (SelectHandler)Delegate.Combine(Handler2, value);
                    Handler1 = Interlocked.CompareExchange(ref SelectHandlerData, Handler3, Handler2);
                }while (Handler1 != Handler2);
            }
            // Same compare-and-retry loop as add, using Delegate.Remove, so the field is never
            // replaced from a stale snapshot.
            remove
            {
                SelectHandler Handler2;
                SelectHandler Handler1 = SelectHandlerData;
                do
                {
                    Handler2 = Handler1;
                    SelectHandler Handler3 = (SelectHandler)Delegate.Remove(Handler2, value);
                    Handler1 = Interlocked.CompareExchange(ref SelectHandlerData, Handler3, Handler2);
                }while (Handler1 != Handler2);
            }
        }

        /// <summary>
        /// Backing delegate for RemoveEvent, invoked by MouseUpRemove.
        /// </summary>
        private RemoveHandler RemoveHandlerData;
        public event RemoveHandler RemoveEvent
        {
            // Same compare-exchange retry loop as the SelectEvent accessors.
            add
            {
                RemoveHandler Handler2;
                RemoveHandler Handler1 = RemoveHandlerData;
                do
                {
                    Handler2 = Handler1;
                    RemoveHandler Handler3 =(RemoveHandler)Delegate.Combine(Handler2, value);
                    Handler1 = Interlocked.CompareExchange(ref RemoveHandlerData, Handler3, Handler2);
                }while (Handler1 != Handler2);
            }
            remove
            {
                RemoveHandler Handler2;
                RemoveHandler Handler1 = RemoveHandlerData;
                do
                {
                    Handler2 = Handler1;
                    RemoveHandler Handler3 = (RemoveHandler)Delegate.Remove(Handler2, value);
                    Handler1 = Interlocked.CompareExchange(ref RemoveHandlerData, Handler3, Handler2);
                }while (Handler1 != Handler2);
            }
        }

        /// <summary>
        /// Background fill passed to FillBackground on every paint.
        /// </summary>
        private UInt32 MyBackColor;
        private TDDrawColor MyButtonDrawColor;

        /// <summary>
        /// Set only by a left-button press and cleared on the next mouse up; drawing uses it to
        /// show pressed rather than lifted states.
        /// </summary>
        private bool MyMouseDown;
        private bool MyUseMultiSelect;

        /// <summary>
        /// MyHoverIndex is the row under the pointer or a sentinel. MyImageIndex is the hovered
        /// image column, kept at Index_Nothing unless the hovered row is the selected one.
        /// MySelectIndex is a position in MyItemList, not a group reference, so it is not adjusted
        /// when the list is re-sorted or shrunk.
        /// </summary>
        private Int32 MyHoverIndex;
        private Int32 MyImageIndex;
        private Int32 MySelectIndex;

        private Point MyShadowLocation;
        private Padding MyButtonPadding;
        private Size MyButtonSize;
        private Point MyButtonSelect;
        private Padding MyBorderPadding;
        private Padding MyToolButtonPadding;
        private Size MyToolButtonSize;
        private Point MyToolButtonSymbolLocation;
        private Point MyToolButtonRoundLocation;
        private Point MyToolButtonHoverLocation;
        private Int32 MyBorderSize;
        private TDDrawImage MySymbolImage;
        private Size MySymbolImageSize;
        private TDDrawFont MyFont;
        private Padding MyTextPadding;
        private Point MyTextHoverLocation;

        /// <summary>
        /// Groups in display order; Install, InsertGroupItem and UpdateGroupName sort it by name.
        /// </summary>
        private List<WelsaTroImageGroup> MyItemList;
        /// <summary>
        /// Images ticked in multi-select mode, each with its Select flag set; MouseDownGroup and
        /// ClearMultiSelect change list membership and the flag together.
        /// </summary>
        private List<WelsaTroImageItem> MySelectList;
        /// <summary>
        /// Size of one image cell including padding, and height of one row; MyWidth and MyHeight
        /// hold the visible display size after OnClientResize.
        /// </summary>
        private Int32 MyItemWidth;
        private Int32 MyItemHeight;
        private Int32 MyWidth;
        private Int32 MyHeight;
        /// <summary>
        /// Localised strings for tips; index 0 is shown over the remove button.
        /// </summary>
        private String[] MyLanguage;

        /// <summary>
        /// A reused tip object, plus the hover rectangle in client coordinates that ShowButtonTip
        /// places it over; GetHoverIndex sets the rectangle only when the remove button is hit.
        /// </summary>
        private TDTipItem MyTipItem;
        private Rectangle MyHoverRect;

        public Boolean UseMultiSelect
        {
            get
            {
                return MyUseMultiSelect;
            }
            set
            {
                MyUseMultiSelect = value;
            }
        }
        /// <summary>
        /// Reports the display size recorded by OnClientResize; before the first resize this is
        /// zero width and the initial three-row height.
        /// </summary>
        public Size Size
        {
            get
            {
                return new Size(MyWidth, MyHeight);
            }
        }

        /// <summary>
        /// InstallColor must follow InstallMain because it reads MyToolButtonSize for the gradient
        /// height.
        /// </summary>
        public WelsaTroImageGroupControl()
        {
            MyLanguage = WelsaTroLanguage.PicturePaintImageGroupControlText;
            InstallMain();
            InstallColor();
        }

        /// <summary>
        /// Every pixel metric goes through the TDGlobalSetting zoom helpers, and the derived cell
        /// sizes are computed from these already-zoomed values.
        /// </summary>
        private void InstallMain()
        {
            MyFont = TDDrawFont.MenuFont;
            MyTextPadding = TDGlobalSetting.ZoomPadding(10, 5, 10, 5);
            MyTextHoverLocation = TDGlobalSetting.ZoomPoint(2, 2);
            MyHoverIndex = Index_Nothing;
            MySymbolImage = TDGlobalSetting.ZoomImage(WelsaTro.Properties.Resources.ImageGroupControlSmall, WelsaTro.Properties.Resources.ImageGroupControlMiddle, WelsaTro.Properties.Resources.ImageGroupControlLarge, 20, 20);
            MySymbolImageSize = TDGlobalSetting.ZoomSize(20, 20);
            MyBorderPadding = TDGlobalSetting.ZoomPadding(5, 12, 5, 40);
            MyBorderSize = TDGlobalSetting.ZoomInt32Min(1);
            MyButtonPadding = TDGlobalSetting.ZoomPadding(5, 10, 5, 10);
            MyButtonSize = TDGlobalSetting.ZoomSize(40, 40);
            MyButtonSelect = TDGlobalSetting.ZoomPoint(10, 10);
            MyItemList = new List<WelsaTroImageGroup>();
            // At unzoomed sizes a cell is 40 + 5 + 5 = 50 wide and a row is 40 + 10 + 10 = 60
            // tall; GetHoverIndex, UpdateList and drawing all step by these values.
            MyItemWidth = MyButtonSize.Width + MyButtonPadding.Horizontal;
            MyItemHeight = MyButtonSize.Height + MyButtonPadding.Vertical;
            // Placeholder height of three rows, used until OnClientResize supplies the real
            // display height.
            MyHeight = MyItemHeight * 3;
            MySelectList = new List<WelsaTroImageItem>();
            MyShadowLocation = TDGlobalSetting.ZoomPoint(5, 5);
            MyToolButtonSize = TDGlobalSetting.ZoomSize(31, 29);
            MyToolButtonPadding = TDGlobalSetting.ZoomPadding(5);
            MyToolButtonSymbolLocation = TDGlobalSetting.ZoomPoint(6, 5);
            MyToolButtonRoundLocation = TDGlobalSetting.ZoomPoint(5, 6);
            MyToolButtonHoverLocation = TDGlobalSetting.ZoomPointMin(1, 1);
            // Scroll step sizes for scroll buttons and the mouse wheel, set on the base class.
            ButtonStepX = TDGlobalSetting.ZoomInt32(5);
            ButtonStepY = TDGlobalSetting.ZoomInt32(10);
            WheelStepX = TDGlobalSetting.ZoomInt32(5);
            WheelStepY = TDGlobalSetting.ZoomInt32(10);
        }
        private void InstallColor()
        {
            MyBackColor = UInt32.MaxValue;
            // Vertical gradient spanning the tool button height; DrawToolButtonImage fills with
            // its ColorArray and outlines with its End color.
            MyButtonDrawColor = new TDDrawColor(TDDrawColorStyle.Vertical, MyToolButtonSize.Height, TDDrawColor.GreenLight);
        }

        /// <summary>
        /// Places the tip over MyHoverRect by offsetting it with MyDisplayRect before converting to
        /// screen coordinates, and sets the hand cursor so the button reads as clickable.
        /// </summary>
        private void ShowButtonTip(Int32 LanguageIndex)
        {
            if (MyTipItem == null)
            {
                MyTipItem = new TDTipItem();
            }
            MyTipItem.ScreenPoint = MyDevice.PointToScreen(MyDisplayRect.X + MyHoverRect.X, MyDisplayRect.Y + MyHoverRect.Y);
            MyTipItem.ScreenSize = MyHoverRect.Size;
            MyTipItem.Text = MyLanguage[LanguageIndex];
            MyDevice.Cursor = Cursors.Hand;
            TDTipWindow.ShowTip(MyTipItem, 1000);
        }
        /// <summary>
        /// Fits a source rectangle into the square button: returns the target draw size and,
        /// through ref, trims the source to the part that will be sampled. With 40 x 40 buttons, a
        /// wide 80 x 30 source fits in height, so the target is 40 x 30 and the source width
        /// becomes 40 * 30 / 30 = 40, sampling the left 40 columns. For 100 x 80 the height is too
        /// big, so the target stays 40 x 40 and the source becomes 40 * 80 / 40 = 80 wide, a square
        /// sample.
        /// </summary>
        private Size GetImageSize(ref Size ImageSize)
        {
            Int32 Width = MyButtonSize.Width;
            Int32 Height = MyButtonSize.Height;
            if (ImageSize.Width > ImageSize.Height)
            {
                if (ImageSize.Height <= Height)
                {
                    Height = ImageSize.Height;
                    if (ImageSize.Width >= Width)
                    {
                        ImageSize.Width = (Width * ImageSize.Height) / Height;
                    }
                    else
                    {
                        Width = ImageSize.Width;
                    }
                }
                else
                {
                    ImageSize.Width = (Width * ImageSize.Height) / Height;
                }
            }
            else
            {
                // Tall or square sources follow the same rule with the axes swapped: a 30 x 90
                // source yields a 30 x 40 target that samples its top 30 x 40.
                if (ImageSize.Width <= Width)
                {
                    Width = ImageSize.Width;
                    if (ImageSize.Height >= Height)
                    {
                        ImageSize.Height = (Height * ImageSize.Width) / Width;
                    }
                    else
                    {
                        Height = ImageSize.Height;
                    }
                }
                else
                {
                    ImageSize.Height = (Height * ImageSize.Width) / Width;
                }
            }
            return new Size(Width, Height);
        }
        /// <summary>
        /// Predicate for List.RemoveAll: an image is dropped exactly when its Select flag is set.
        /// </summary>
        private Boolean RemoveSelectItem(WelsaTroImageItem Item)
        {
            return Item.Select;
        }
        /// <summary>
        /// Orders groups by Name with String.CompareTo, a culture-sensitive comparison; a group
        /// with a null Name throws here.
        /// </summary>
        private Int32 SortGroupItem(WelsaTroImageGroup X, WelsaTroImageGroup Y)
        {
            return X.Name.CompareTo(Y.Name);
        }
        /// <summary>
        /// Returns the hovered row, Index_Remove or Index_Nothing, and writes the hovered image
        /// column through ImageIndex; the caller must preset ImageIndex to Index_Nothing because
        /// the early returns leave it untouched.
        /// </summary>
        private Int32 GetHoverIndex(ref Int32 ImageIndex)
        {
            if (MyItemList.Count == 0)
            {
                return Index_Nothing;
            }
            Int32 PosX = MyMouseLocation.X;
            Int32 PosY = MyMouseLocation.Y;
            // The remove button sits in the bottom-left corner and exists only while multi-select
            // has ticked images, matching DrawToolButtonStrip. It is tested first, so it takes
            // precedence over the rows beneath it.
            if (MyUseMultiSelect && MySelectList.Count > 0)
            {
                Int32 Width = MyToolButtonSize.Width + MyToolButtonPadding.Horizontal;
                Int32 Height = MyToolButtonSize.Height + MyToolButtonPadding.Vertical;
                Int32 OffsetX = 0;
                Int32 OffsetY = ClientHeight - Height;
                if (PosX >= OffsetX && PosX < OffsetX + Width && PosY >= OffsetY && PosY < OffsetY + Height)
                {
                    MyHoverRect = new Rectangle(OffsetX, OffsetY, Width, Height);
                    return Index_Remove;
                }
            }
            // Converts to content coordinates by adding the scroll offset and removing the border
            // padding. With scroll 0 and top padding 12, a pointer at Y 100 gives 88 / 60 = row 1
            // at unzoomed sizes.
            PosX = PosX + ScrollPosX - MyBorderPadding.Left;
            PosY = PosY + ScrollPosY - MyBorderPadding.Top;
            if (PosY < 0)
            {
                return Index_Nothing;
            }
            Int32 Index = PosY / MyItemHeight;
            if (Index < 0)
            {
                return Index_Nothing;
            }
            if (Index >= MyItemList.Count)
            {
                return Index_Nothing;
            }
            // Integer division truncates toward zero, so a pointer in the left padding still gives
            // column 0. Positions right of the last image clamp to that image, and an empty group
            // gives -1, which equals Index_Nothing.
            ImageIndex = PosX / (MyButtonSize.Width + MyButtonPadding.Horizontal);
            if (ImageIndex >= MyItemList[Index].ItemList.Count)
            {
                ImageIndex = MyItemList[Index].ItemList.Count - 1;
            }
            if (ImageIndex < 0)
            {
                ImageIndex = Index_Nothing;
            }
            return Index;
        }

        /// <summary>
        /// Handles a press on a row. Within the already-selected row, a press on an image toggles
        /// it in multi-select mode or raises SelectEvent with it otherwise. A press on another row
        /// makes that row selected; in multi-select mode this first clears the ticks gathered so
        /// far, and in single-select mode it raises SelectEvent with a null image.
        /// </summary>
        private void MouseDownGroup()
        {
            if (MySelectIndex == MyHoverIndex)
            {
                if (MyImageIndex != Index_Nothing)
                {
                    WelsaTroImageItem Item = MyItemList[MySelectIndex].ItemList[MyImageIndex];
                    if (MyUseMultiSelect)
                    {
                        if (Item.Select)
                        {
                            Item.Select = false;
                            MySelectList.Remove(Item);
                        }
                        else
                        {
                            Item.Select = true;
                            MySelectList.Add(Item);
                        }
                    }
                    else
                    {
                        if (SelectHandlerData != null)
                        {
                            SelectHandlerData(MyItemList[MySelectIndex], Item);
                        }
                    }
                }
            }
            else
            {
                if (MyUseMultiSelect)
                {
                    ClearMultiSelect();
                    MySelectIndex = MyHoverIndex;
                }
                else
                {
                    MySelectIndex = MyHoverIndex;
                    if (SelectHandlerData != null)
                    {
                        SelectHandlerData(MyItemList[MySelectIndex], null);
                    }
                }
            }
        }
        /// <summary>
        /// Deletes every ticked image from the selected group. It indexes MyItemList with
        /// MySelectIndex, so it relies on a row being selected while the remove button is visible.
        /// Handlers see MySelectList before it is cleared, and UpdateList then shrinks the scroll
        /// extent.
        /// </summary>
        private void MouseUpRemove()
        {
            // Resets the hovered column because the removal shifts image positions.
            MyImageIndex = Index_Nothing;
            WelsaTroImageGroup Group = MyItemList[MySelectIndex];
            Group.ItemList.RemoveAll(RemoveSelectItem);
            if (RemoveHandlerData != null)
            {
                RemoveHandlerData(Group, MySelectList);
            }
            MySelectList.Clear();
            UpdateList();
            OnResize();
        }

        /// <summary>
        /// Draws a rounded tool button with a shadow, gradient, border and one symbol from the
        /// strip. While hovered it shifts up-left and its shadow grows; while pressed it shifts
        /// down-right and its shadow shrinks by the same offset. Index is compared with
        /// MyHoverIndex, so callers pass the sentinel that GetHoverIndex returns for that button.
        /// </summary>
        private void DrawToolButtonImage(Int32 PosX, Int32 PosY,Int32 Index,Int32 Symbol)
        {
            PosX += MyToolButtonPadding.Left;
            PosY += MyToolButtonPadding.Top;
            Int32 Width = MyToolButtonSize.Width;
            Int32 Height = MyToolButtonSize.Height;
            Int32 AddX = 0, AddY = 0;
            if (MyHoverIndex == Index)
            {
                if (MyMouseDown)
                {
                    PosX = PosX + MyToolButtonHoverLocation.X;
                    PosY = PosY + MyToolButtonHoverLocation.Y;
                    AddX = -MyToolButtonHoverLocation.X;
                    AddY = -MyToolButtonHoverLocation.Y;
                }
                else
                {
                    PosX = PosX - MyToolButtonHoverLocation.X;
                    PosY = PosY - MyToolButtonHoverLocation.Y;
                    AddX = MyToolButtonHoverLocation.X;
                    AddY = MyToolButtonHoverLocation.Y;
                }
            }
            FillRectangleRoundAlpha(PosX + MyShadowLocation.X + AddX, PosY + MyShadowLocation.Y + AddY, Width + AddX, Height + AddY, MyToolButtonRoundLocation.X, MyToolButtonRoundLocation.Y, 0x20000000u);
            FillRectangleRoundXColorArray(PosX, PosY, Width, Height, MyToolButtonRoundLocation.X, MyToolButtonRoundLocation.Y, MyButtonDrawColor.ColorArray);
            DrawRectangleRoundSize(PosX, PosY, Width, Height, MyToolButtonRoundLocation.X, MyToolButtonRoundLocation.Y, MyBorderSize, MyButtonDrawColor.End);
            DrawImageAlpha(PosX + MyToolButtonSymbolLocation.X, PosY + MyToolButtonSymbolLocation.Y, MySymbolImageSize.Width, MySymbolImageSize.Height, MySymbolImage, MySymbolImageSize.Width * Symbol, 0);
        }
        /// <summary>
        /// Draws the remove button in the same bottom-left rectangle that GetHoverIndex tests, so
        /// the hit area and the drawing stay aligned; nothing is drawn when no image is ticked.
        /// </summary>
        private void DrawToolButtonStrip()
        {
            if (MySelectList.Count == 0)
            {
                return;
            }
            Int32 Width = MyToolButtonSize.Width;
            Int32 Height = MyToolButtonSize.Height;
            Width = Width + MyToolButtonPadding.Horizontal;
            Height = Height + MyToolButtonPadding.Vertical;
            Int32 PosX = 0;
            Int32 PosY = ClientHeight - Height;
            DrawToolButtonImage(PosX, PosY, Index_Remove, Symbol_Remove);
        }
        /// <summary>
        /// Draws one image cell at PosX, PosY: shadow, background from Item.Item.BackColor, border,
        /// the picture and, for ticked items, the tick. Index is compared with MyImageIndex to pick
        /// the hover look, so a value that can never match turns hover off.
        /// </summary>
        private void DrawImageItem(WelsaTroImageItem Item, Int32 Index, Int32 PosX, Int32 PosY)
        {
            Int32 Width = MyButtonSize.Width;
            Int32 Height = MyButtonSize.Width;
            // Hovered and not pressed: the shadow is enlarged by the hover offset and the cell
            // moves up-left by it.
            if (MyImageIndex == Index && MyMouseDown == false)
            {
                FillRectangleAlpha(PosX - MyBorderSize + MyToolButtonHoverLocation.X + MyShadowLocation.X,
                    PosY - MyBorderSize + MyToolButtonHoverLocation.Y + MyShadowLocation.Y,
                    Width + (MyBorderSize * 2) + MyToolButtonHoverLocation.X,
                    Height + (MyBorderSize * 2) + MyToolButtonHoverLocation.Y, 0x20000000u);
                PosX = PosX - MyToolButtonHoverLocation.X;
                PosY = PosY - MyToolButtonHoverLocation.Y;
            }
            else
            {
                FillRectangleAlpha(PosX - MyBorderSize + MyShadowLocation.X,
                    PosY - MyBorderSize + MyShadowLocation.Y,
                    Width + (MyBorderSize * 2), Height + (MyBorderSize * 2), 0x20000000u);
            }
            FillRectangle(PosX, PosY, Width, Height, Item.Item.BackColor);
            DrawBorderLine(PosX - MyBorderSize, PosY - MyBorderSize,
                Width + (MyBorderSize * 2), Height + (MyBorderSize * 2),
                MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, 0xFFE0E0E0u);
            // A prepared Item.Image is drawn centred at its own size in its draw mode; otherwise
            // the Item.Rect region of Item.Item.Image is scaled into the cell through
            // GetImageSize. A mode outside the three cases draws no picture.
            if (Item.Image != null)
            {
                Int32 ImagePosX = PosX + ((Width - Item.Image.Width) / 2);
                Int32 ImagePosY = PosY + ((Height - Item.Image.Height) / 2);
                switch (Item.Mode)
                {
                    case TDDrawMode.Normal:
                        DrawImage(Item.Image, ImagePosX, ImagePosY);
                        break;
                    case TDDrawMode.Transparent:
                        DrawImageTransparent(Item.Image, ImagePosX, ImagePosY);
                        break;
                    case TDDrawMode.Alpha:
                        DrawImageAlpha(Item.Image, ImagePosX, ImagePosY);
                        break;
                }
            }
            else if (Item.Item.Image != null)
            {
                Size SourceSize = Item.Rect.Size;
                Size TargetSize = GetImageSize(ref SourceSize);
                Int32 ImagePosX = PosX + ((Width - TargetSize.Width) / 2);
                Int32 ImagePosY = PosY + ((Height - TargetSize.Height) / 2);
                DrawImageFastAlpha(ImagePosX, ImagePosY, TargetSize.Width, TargetSize.Height, Item.Item.Image,
                        Item.Rect.X, Item.Rect.Y, SourceSize.Width, SourceSize.Height);
            }
            // The tick sits at the cell's top-right corner, pulled inward by MyButtonSelect so it
            // overlaps the corner; it is column Symbol_Select of the strip.
            if (Item.Select)
            {
                Int32 SelectPosX = PosX + Width - MyButtonSelect.X;
                Int32 SelectPosY = PosY - MySymbolImageSize.Height + MyButtonSelect.Y;
                Int32 SelectWidth = MySymbolImageSize.Width;
                Int32 SelectHeight = MySymbolImageSize.Height;
                Int32 ImagePosX = MySymbolImageSize.Width * Symbol_Select;
                Int32 ImagePosY = 0;
                DrawImageAlpha(SelectPosX, SelectPosY, SelectWidth, SelectHeight, MySymbolImage, ImagePosX, ImagePosY);
            }
        }
        /// <summary>
        /// Draws one row. The selected row gets a full-width highlight band and passes real column
        /// numbers, so the hovered image lifts. Other rows pass -3, which never equals
        /// MyImageIndex, and get a name label drawn over their images.
        /// </summary>
        private void DrawImageGroup(WelsaTroImageGroup Item, Int32 Index,Int32 PosX, Int32 PosY)
        {
            Int32 StepX = PosX + MyButtonPadding.Left;
            Int32 StepY = PosY + MyButtonPadding.Top;
            Int32 StepWidth = MyItemWidth;
            if (MySelectIndex == Index)
            {
                FillRectangle(0, PosY, MyWidth, MyItemHeight, 0xFFE0E8FFu);
            }
            if (MySelectIndex == Index)
            {
                // Cells left of the view are skipped and the loop stops once a cell starts past
                // MyWidth, so only cells up to the right edge are drawn.
                for (int i = 0; i < Item.ItemList.Count; i++)
                {
                    if (StepX + StepWidth > 0)
                    {
                        DrawImageItem(Item.ItemList[i], i, StepX, StepY);
                    }
                    StepX = StepX + StepWidth;
                    if (StepX > MyWidth)
                    {
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < Item.ItemList.Count; i++)
                {
                    if (StepX + StepWidth > 0)
                    {
                        DrawImageItem(Item.ItemList[i], -3, StepX, StepY);
                    }
                    StepX = StepX + StepWidth;
                    if (StepX > MyWidth)
                    {
                        break;
                    }
                }
            }
            // The label is centred on the visible width and clamped to 0, so long names start at
            // the left edge; its X ignores horizontal scrolling. With MyWidth 300, text width 80
            // and horizontal padding 20, it starts at (300 - 80 - 20) / 2 = 100.
            if (MySelectIndex != Index)
            {
                Int32 Width = GetTextWidth(MyFont, Item.Name);
                Int32 Height = MyFont.Height + MyTextPadding.Vertical;
                Int32 TextPosX = (MyWidth - Width - MyTextPadding.Horizontal) / 2;
                Int32 TextPosY = PosY;
                if (TextPosX < 0)
                {
                    TextPosX = 0;
                }
                // The hovered row's label lifts up-left with a larger shadow, in the same way as
                // the images, while the button is up.
                if (MyHoverIndex == Index && MySelectIndex != Index && MyMouseDown == false)
                {
                    FillRectangleAlpha(TextPosX + MyShadowLocation.X + MyTextHoverLocation.X,
                        TextPosY + MyShadowLocation.Y + MyTextHoverLocation.Y,
                        Width + MyTextPadding.Horizontal + MyTextHoverLocation.X,
                        Height + MyTextHoverLocation.Y, 0x20000000u);
                    TextPosX = TextPosX - MyTextHoverLocation.X;
                    TextPosY = TextPosY - MyTextHoverLocation.Y;
                }
                else
                {
                    FillRectangleAlpha(TextPosX + MyShadowLocation.X,TextPosY + MyShadowLocation.Y,
                        Width + MyTextPadding.Horizontal, Height, 0x20000000u);
                }
                FillRectangle(TextPosX, TextPosY, Width + MyTextPadding.Horizontal, Height, 0xFFFFFFE0u);
                DrawBorderLine(TextPosX, TextPosY, Width + MyTextPadding.Horizontal, Height,
                    MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, 0xFFE0E0E0u);
                DrawTextLine(MyFont, Item.Name, TextPosX + MyTextPadding.Left, TextPosY + MyTextPadding.Top, Width, 0xFF000000u);
            }
        }
        /// <summary>
        /// Lays rows from the scrolled origin, one MyItemHeight apart, and stops once the next row
        /// would start below MyHeight. The tool button is drawn last so it sits on top of the rows.
        /// </summary>
        private void DrawList()
        {
            Int32 ScrollX = ScrollPosX;
            Int32 ScrollY = ScrollPosY;
            Int32 PosX = MyBorderPadding.Left - ScrollX;
            Int32 PosY = MyBorderPadding.Top - ScrollY;
            Int32 StepHeight = MyItemHeight;
            for (Int32 i = 0; i < MyItemList.Count; i++)
            {
                DrawImageGroup(MyItemList[i], i, PosX, PosY);
                PosY = PosY + StepHeight;
                if (PosY > MyHeight)
                {
                    break;
                }
            }
            if (MyUseMultiSelect)
            {
                DrawToolButtonStrip();
            }
        }

        /// <summary>
        /// Records the display size used for culling and label centring, then recomputes the scroll
        /// extent.
        /// </summary>
        protected override void OnClientResize()
        {
            MyWidth = MyDisplayRect.Width;
            MyHeight = MyDisplayRect.Height;
            UpdateList();
        }
        /// <summary>
        /// Repaints everything each time: background first, then the rows and the tool button.
        /// </summary>
        protected override void OnClientPaint()
        {
            FillBackground(MyBackColor);
            DrawList();
        }
        /// <summary>
        /// Repaints only when the hovered row or column changes. When nothing changed and Activated
        /// is true, it hides the tip and restores the default cursor instead.
        /// </summary>
        protected override void OnClientMouseMove(Boolean Activated)
        {
            Int32 ImageIndex = Index_Nothing;
            Int32 Index = GetHoverIndex(ref ImageIndex);
            if (MyHoverIndex == Index && MyImageIndex == ImageIndex)
            {
                if (Activated == false)
                {
                    return;
                }
                TDTipWindow.HideTip();
                MyDevice.Cursor = Cursors.Default;
            }
            else
            {
                MyHoverIndex = Index;
                MyImageIndex = ImageIndex;
                TDTipWindow.HideTip();
                // Columns are tracked only in the selected row, since only there do presses act on
                // single images.
                if (Index != MySelectIndex)
                {
                    MyImageIndex = Index_Nothing;
                }
                switch (Index)
                {
                    case Index_Nothing:
                        MyDevice.Cursor = Cursors.Default;
                        break;
                    case Index_Remove:
                        // Hovering the remove button shows its tip, which also sets the hand
                        // cursor.
                        ShowButtonTip(0);
                        break;
                    default:
                        MyDevice.Cursor = Cursors.Hand;
                        break;
                }
                UpdatePaint(false);
            }
        }
        /// <summary>
        /// Clears hover state so no lift effect remains after the pointer leaves; nothing is
        /// repainted if no row was hovered.
        /// </summary>
        protected override void OnClientMouseLeave()
        {
            if (MyHoverIndex == Index_Nothing)
            {
                return;
            }
            MyHoverIndex = Index_Nothing;
            MyImageIndex = Index_Nothing;
            UpdatePaint(false);
        }
        protected override void OnClientMouseMoveDown()
        {
        }
        /// <summary>
        /// Only the left button counts. Row presses act at once through MouseDownGroup, while a
        /// press on the remove button is only recorded here and acts on release.
        /// </summary>
        protected override void OnClientMouseDown(MouseButtons Button)
        {
            if (Button != MouseButtons.Left)
            {
                return;
            }
            MyMouseDown = true;
            TDTipWindow.HideTip();
            switch (MyHoverIndex)
            {
                case Index_Nothing:
                    {
                        return;
                    }
                case Index_Remove:
                    {
                        break;
                    }
                default:
                    {
                        MouseDownGroup();
                        break;
                    }
            }
            UpdatePaint(false);
        }
        /// <summary>
        /// Completes a left-button press. The removal runs only if the pointer is still over the
        /// remove button on release, so sliding off cancels it. Releasing over empty space clears
        /// the pressed state without a repaint.
        /// </summary>
        protected override void OnClientMouseUp(MouseButtons Button)
        {
            if (MyMouseDown == false)
            {
                return;
            }
            MyMouseDown = false;
            switch (MyHoverIndex)
            {
                case Index_Nothing:
                    {
                        return;
                    }
                case Index_Remove:
                    {
                        MouseUpRemove();
                        break;
                    }
            }
            UpdatePaint(false);
        }
        protected override void OnScrollChanged(Boolean AutoScroll)
        {
        }
        protected override void OnScrollPosXChanged(Boolean AutoScroll)
        {
        }
        protected override void OnScrollPosYChanged(Boolean AutoScroll)
        {
        }

        /// <summary>
        /// Replaces all groups with the dictionary values sorted by name, and resets hover,
        /// selection and image column; null or empty input gives an empty list with zero scroll
        /// extent.
        /// </summary>
        public void Install(Dictionary<String, WelsaTroImageGroup> Dictionary)
        {
            MyHoverIndex = Index_Nothing;
            MySelectIndex = Index_Nothing;
            MyImageIndex = Index_Nothing;
            MyItemList.Clear();
            if (Dictionary != null && Dictionary.Count > 0)
            {
                MyItemList.AddRange(Dictionary.Values);
                MyItemList.Sort(SortGroupItem);
            }
            UpdateList();
            OnResize();
        }
        /// <summary>
        /// Deselects the row and unticks all images; it does not request a repaint.
        /// </summary>
        public void ClearSelect()
        {
            MySelectIndex = Index_Nothing;
            ClearMultiSelect();
        }
        /// <summary>
        /// Resets each ticked image's Select flag before emptying the list, so the ticks disappear
        /// on the next paint.
        /// </summary>
        public void ClearMultiSelect()
        {
            if (MySelectList.Count == 0)
            {
                return;
            }
            foreach (var Item in MySelectList)
            {
                Item.Select = false;
            }
            MySelectList.Clear();
        }
        /// <summary>
        /// Adds and re-sorts; because MySelectIndex is a position, the highlight stays on that
        /// position when the inserted name sorts before the selected group.
        /// </summary>
        public void InsertGroupItem(WelsaTroImageGroup GroupItem)
        {
            if (GroupItem == null)
            {
                return;
            }
            MyItemList.Add(GroupItem);
            MyItemList.Sort(SortGroupItem);
            UpdateGroup();
        }
        /// <summary>
        /// Null or absent groups leave the list unchanged; as with insertion, MySelectIndex keeps
        /// its position rather than following the group.
        /// </summary>
        public void RemoveGroupItem(WelsaTroImageGroup GroupItem)
        {
            if (GroupItem == null)
            {
                return;
            }
            MyItemList.Remove(GroupItem);
            UpdateGroup();
        }
        /// <summary>
        /// Selects a group by reference and scrolls so its row is centred vertically; null or an
        /// unknown group deselects. For row 3 with 60-pixel rows, top padding 12 and client height
        /// 300, the scroll becomes 180 + 12 - 120 = 72.
        /// </summary>
        public void SelectGroupItem(WelsaTroImageGroup GroupItem)
        {
            if (GroupItem == null)
            {
                MySelectIndex = Index_Nothing;
                return;
            }
            Int32 Index = MyItemList.IndexOf(GroupItem);
            if (Index == -1)
            {
                MySelectIndex = Index_Nothing;
                return;
            }
            MySelectIndex = Index;
            ScrollPosY = (Index * MyItemHeight) + MyBorderPadding.Top - ((ClientHeight - MyItemHeight) / 2);
        }

        /// <summary>
        /// Sets the scroll range. The width is the widest row, taking whichever is larger of its
        /// image run and its padded label, plus the horizontal border padding. The height is rows
        /// times MyItemHeight plus the vertical border padding, so two rows at unzoomed sizes give
        /// 2 * 60 + 12 + 40 = 172.
        /// </summary>
        public void UpdateList()
        {
            if (MyItemList.Count == 0)
            {
                SetScrollMax(0, 0);
            }
            else
            {
                Int32 ImageWidth = 0;
                foreach (WelsaTroImageGroup Item in MyItemList)
                {
                    Int32 Width = Item.ItemList.Count * MyItemWidth;
                    Int32 Text = GetTextWidth(MyFont, Item.Name) + MyTextPadding.Horizontal;
                    if (Width > Text)
                    {
                        if (ImageWidth < Width)
                        {
                            ImageWidth = Width;
                        }
                    }
                    else
                    {
                        if (ImageWidth < Text)
                        {
                            ImageWidth = Text;
                        }
                    }
                }
                SetScrollMax(ImageWidth + MyBorderPadding.Horizontal, MyItemList.Count * MyItemHeight + MyBorderPadding.Vertical);
            }
        }

        /// <summary>
        /// Recomputes the extent after a group's images change, then runs the base resize handling.
        /// </summary>
        public void UpdateGroup()
        {
            UpdateList();
            OnResize();
        }

        /// <summary>
        /// Re-sorts after a rename, then refreshes in the same way as UpdateGroup.
        /// </summary>
        public void UpdateGroupName()
        {
            MyItemList.Sort(SortGroupItem);
            UpdateList();
            OnResize();
        }
    }
}
