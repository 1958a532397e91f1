/*
 * Shows a scrollable grid of palette entries of one of four kinds: plain colors, color arrays,
 * alpha values or alpha arrays. The ShowAlpha and ShowArray flags pick the kind, and every paint,
 * mouse and layout entry point sends the work to the helper for that kind. The entries are lists
 * and dictionaries taken by reference in InstallArgs: a list gives the display order, and a
 * dictionary lets paste skip entries that already exist. UpdateList works out the column and row
 * counts that hit-testing, drawing and SetSelect* all read, so it must run again after the mode,
 * the data or the size changes. A click selects an entry, a press-drag-release reorders it, and an
 * optional strip of insert, copy and remove buttons at the bottom right moves entries through the
 * clipboard and raises SelectEvent, RemoveEvent or MoveEvent.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using TDDraw;
using TDDrawUser;
using WelsaTro.Properties;

namespace WelsaTro{
    /// <summary>
    /// Builds on TDScrollControl, which supplies the scroll position, the client size, the mouse
    /// location and the drawing primitives used below. The class overrides that base's paint,
    /// mouse, scroll and clipboard hooks.
    /// </summary>
    public class WelsaTroPaletteControl:TDScrollControl{
        /// <summary>
        /// The Symbol_* values are frame numbers in MySymbolImage. DrawImageAlpha takes its source
        /// x as MySymbolImageSize.Width times the value, so the select mark is the first frame and
        /// the insert symbol is the fourth.
        /// </summary>
        private const int Symbol_Select=0;
        private const int Symbol_Remove=1;
        private const int Symbol_Copy=2;
        private const int Symbol_Insert=3;
        /// <summary>
        /// The Index_* values are negative so they can never clash with grid positions, which start
        /// at 0. Index_Nothing means nothing was hit, and the other three name the three tool
        /// buttons. Code that tests "&lt;= Index_Nothing" therefore rejects the tool buttons as
        /// well as a miss.
        /// </summary>
        private const int Index_Nothing=-1;
        private const int Index_Remove=-2;
        private const int Index_Copy=-3;
        private const int Index_Insert=-4;
        /// <summary>
        /// Select carries the item's selection state after the click. MoveEvent uses the same shape
        /// and passes either UserSelect or Select, depending on MyUseUserSelect.
        /// </summary>
        public delegate void SelectHandler(bool Select,WelsaTroPaletteItem Item);
        /// <summary>
        /// A single-select remove passes the removed item and a null list. A multi-select remove
        /// passes null and the whole selection list, which is cleared right after the handlers
        /// return.
        /// </summary>
        public delegate void RemoveHandler(WelsaTroPaletteItem Item,List<WelsaTroPaletteItem> ItemList);
        public event SelectHandler SelectEvent;
        public event RemoveHandler RemoveEvent;
        public event SelectHandler MoveEvent;
        /// <summary>
        /// Background fill for the whole client area, set in InstallColor and used by OnClientPaint
        /// before any button is drawn.
        /// </summary>
        private uint MyBackColor;
        private uint MyShadowColor;
        private TDDrawColor MyButtonDrawColor;
        /// <summary>
        /// Set only by a left-button press and cleared on the next release. Drag handling and the
        /// auto-scroll hooks do nothing while it is false.
        /// </summary>
        private bool MyMouseDown;
        private bool MyUseMultiSelect;
        /// <summary>
        /// In multi-select mode, makes a click toggle the item's UserSelect flag instead of Select,
        /// and leaves MySelectList unchanged.
        /// </summary>
        private bool MyUseUserSelect;
        private bool MyUseMove;
        /// <summary>
        /// True from the moment a drag passes the 5-pixel threshold until the release in the
        /// matching MouseUp* method.
        /// </summary>
        private bool MyMoveBegin;
        /// <summary>
        /// Keeps the ShowToolButton value while a drag hides the strip. The MouseUp* methods write
        /// it back when the move ends.
        /// </summary>
        private bool MyMoveToolButton;
        private bool MyShowAlpha;
        private bool MyShowArray;
        private bool MyShowToolButton;
        /// <summary>
        /// OnClipboardChanged keeps these four flags in step with the clipboard formats. Each flag
        /// enables the insert button only in the display mode that uses that format.
        /// </summary>
        private bool MyInsertColor;
        private bool MyInsertColorArray;
        private bool MyInsertAlpha;
        private bool MyInsertAlphaArray;
        /// <summary>
        /// Result of the last hit-test: a grid index of 0 or more, or one of the Index_* values.
        /// The down and up handlers, the hover nudge in drawing, and the tip logic all read it.
        /// </summary>
        private int MyHoverIndex;
        /// <summary>
        /// Position of the single selection in the current list, or Index_Nothing. It is used when
        /// MyUseMultiSelect is false.
        /// </summary>
        private int MySelectIndex;
        /// <summary>
        /// Grid slot under the cursor during a drag. That slot is drawn as an empty highlighted
        /// cell so the user can see where the item will land. It is Index_Nothing outside a drag.
        /// </summary>
        private int MyMoveIndex;
        /// <summary>
        /// Offset of each button's shadow from the button itself.
        /// </summary>
        private Point MyShadowLocation;
        /// <summary>
        /// Small offset that moves a hovered button one way and its shadow the other, so the button
        /// looks raised, or pressed while the mouse is down.
        /// </summary>
        private Point MyHoverLocation;
        /// <summary>
        /// Stored in content coordinates (mouse plus scroll position), so the drag threshold still
        /// compares correctly if the view scrolls between press and move.
        /// </summary>
        private Point MyMouseDownLocation;
        /// <summary>
        /// Space around each button. A grid cell is the button size plus this padding in each
        /// direction.
        /// </summary>
        private Padding MyButtonPadding;
        private Size MyButtonSize;
        private Size MyButtonArraySize;
        /// <summary>
        /// Small square inside a plain color button, relative to the button's top-left corner. The
        /// color's second rendering is drawn there.
        /// </summary>
        private Rectangle MyButtonAlphaRect;
        /// <summary>
        /// Offset of the select mark inside a plain or alpha button. The next field gives the
        /// offset for the wider array buttons.
        /// </summary>
        private Point MyButtonSelectLocation;
        private Point MyButtonArraySelectLocation;
        /// <summary>
        /// Margin between the grid and the edges of the scrolled content. Layout, hit-testing and
        /// drawing all subtract it the same way.
        /// </summary>
        private Padding MyBorderPadding;
        private int MyBorderSize;
        /// <summary>
        /// Height of the top band in an array button whose array has alpha. The rest of the button
        /// shows the colors drawn opaque.
        /// </summary>
        private int MyAlphaHeight;
        private Padding MyToolButtonPadding;
        private Size MyToolButtonSize;
        private Point MyToolButtonSymbolLocation;
        private Point MyToolButtonRoundLocation;
        private TDDrawImage MySymbolImage;
        private Size MySymbolImageSize;
        /// <summary>
        /// Set by the UpdateList* methods and read by hit-testing, drawing and the SetSelect*
        /// scroll math. Both are 0 when the current list is null or empty.
        /// </summary>
        private int MyColumnCount;
        private int MyRowCount;
        /// <summary>
        /// Display size recorded in OnClientResize and returned by the Size property.
        /// </summary>
        private int MyWidth;
        private int MyHeight;
        /// <summary>
        /// Items selected in multi-select mode when UserSelect is not in use. It is also the source
        /// for the Copy button and for multi-select Remove.
        /// </summary>
        private List<WelsaTroPaletteItem> MySelectList;
        /// <summary>
        /// Lookup maps used to skip duplicates on paste. Plain colors and alphas map a value to its
        /// single item. The array maps group every array under its first value, because several
        /// arrays can start with the same value.
        /// </summary>
        private Dictionary<uint,WelsaTroPaletteColor> MyColorDictionary;
        private Dictionary<uint,List<WelsaTroPaletteColorArray>> MyColorArrayDictionary;
        private Dictionary<byte,WelsaTroPaletteAlpha> MyAlphaDictionary;
        private Dictionary<byte,List<WelsaTroPaletteAlphaArray>> MyAlphaArrayDictionary;
        /// <summary>
        /// Display order of each kind. An item's index in its list is its grid position, so
        /// reordering a list moves the button.
        /// </summary>
        private List<WelsaTroPaletteColor> MyColorList;
        private List<WelsaTroPaletteColorArray> MyColorArrayList;
        private List<WelsaTroPaletteAlpha> MyAlphaList;
        private List<WelsaTroPaletteAlphaArray> MyAlphaArrayList;
        /// <summary>
        /// Tooltip texts: element 0 is used for insert, 1 for copy and 2 for remove, as chosen in
        /// OnClientMouseMove.
        /// </summary>
        private String[] MyLanguage;
        /// <summary>
        /// Created the first time a tip is shown, then reused for every later tip.
        /// </summary>
        private TDTipItem MyTipItem;
        /// <summary>
        /// Client-relative rectangle of the tool button under the cursor. The hit-test methods fill
        /// it in and ShowButtonTip reads it.
        /// </summary>
        private Rectangle MyHoverRect;
        //****************************
        public WelsaTroPaletteControl():base(){
            MyLanguage=WelsaTroLanguage.PicturePaintPaletteControlText;
            // InstallMain must run first, because InstallColor reads MyToolButtonSize, which
            // InstallMain sets.
            InstallMain();
            InstallColor();
        }
        /// <summary>
        /// Resets the three index fields to Index_Nothing and scales every size, padding and offset
        /// through TDGlobalSetting, so the geometry follows the zoom setting.
        /// </summary>
        private void InstallMain(){
            MyHoverIndex=Index_Nothing;
            MySelectIndex=Index_Nothing;
            MyMoveIndex=Index_Nothing;
            // MySymbolImage is a horizontal strip of frames, each MySymbolImageSize wide. The
            // drawing code picks a frame by multiplying that width by a Symbol_* value.
            MySymbolImage=TDGlobalSetting.ZoomImage(Resources.ImagePaletteControlSmall,Resources.ImagePaletteControlMiddle,
                Resources.ImagePaletteControlLarge,20,20);
            MySymbolImageSize=TDGlobalSetting.ZoomSize(20,20);
            MyBorderPadding=TDGlobalSetting.ZoomPadding(5,12,10,40);
            MyBorderSize=TDGlobalSetting.ZoomInt32Min(1);
            MyAlphaHeight=TDGlobalSetting.ZoomInt32(5);
            MyButtonPadding=TDGlobalSetting.ZoomPadding(5);
            MyButtonSize=TDGlobalSetting.ZoomSize(20,20);
            MyButtonArraySize=TDGlobalSetting.ZoomSize(50,24);
            MyButtonAlphaRect=TDGlobalSetting.ZoomRectangle(12,12,10,10);
            MyButtonSelectLocation=TDGlobalSetting.ZoomPoint(11,-12);
            MyButtonArraySelectLocation=TDGlobalSetting.ZoomPoint(43,-12);
            MyShadowLocation=TDGlobalSetting.ZoomPoint(5,5);
            MyHoverLocation=TDGlobalSetting.ZoomPointMin(1,1);
            MyToolButtonSize=TDGlobalSetting.ZoomSize(31,29);
            MyToolButtonPadding=TDGlobalSetting.ZoomPadding(5);
            MyToolButtonSymbolLocation=TDGlobalSetting.ZoomPoint(6,5);
            MyToolButtonRoundLocation=TDGlobalSetting.ZoomPoint(5,6);
            // The vertical arrow-button and wheel steps move by exactly one row of plain cells.
            // Rows of array cells are taller but use the same step.
            ButtonStepX=5;
            ButtonStepY=MyButtonSize.Height+MyButtonPadding.Vertical;
            WheelStepX=5;
            WheelStepY=MyButtonSize.Height+MyButtonPadding.Vertical;
            // MySelectList is created once here and never replaced, unlike the item collections
            // that InstallArgs swaps in.
            MySelectList=new List<WelsaTroPaletteItem>();
        }
        private void InstallColor(){
            // The background and the solid shadow are fixed values. The tool button gradient is
            // built for the tool button height.
            MyBackColor=0xffffffff;
            MyShadowColor=0xffe0e0e0;
            MyButtonDrawColor=new TDDrawColor(TDDrawColorStyle.ColorDown,MyToolButtonSize.Height,
                TDDrawColor.GreenLight);
        }
        //****************************
        private void ShowButtonTip(int LanguageIndex){
            // Places the tip over the hovered tool button. MyHoverRect is client-relative, so
            // MyDisplayRect's origin is added before converting the point to screen space. It
            // relies on a hit-test having filled MyHoverRect beforehand.
            if(MyTipItem==null){
                MyTipItem=new TDTipItem();
            }
            MyTipItem.ScreenPoint=MyDevice.PointToScreen(MyDisplayRect.X+MyHoverRect.X,MyDisplayRect.Y+MyHoverRect.Y);
            MyTipItem.ScreenSize=MyHoverRect.Size;
            // LanguageIndex picks the text: 0 for insert, 1 for copy, 2 for remove.
            MyTipItem.Text=MyLanguage[LanguageIndex];
            TDTipWindow.ShowTip(MyTipItem,1000);
        }
        /// <summary>
        /// Lays out plain colors and sets the scroll extents to match. The hit-test and draw
        /// methods for colors depend on the counts it leaves behind.
        /// </summary>
        private void UpdateListColor(){
            // With no colors, both counts become 0. The scroll extent is reset, followed by
            // OnResize, unless one of the maximums is already 0, in which case the method returns
            // at once.
            if(MyColorList==null||MyColorList.Count==0){
                MyColumnCount=0;
                MyRowCount=0;
                if(ScrollMaxX==0||ScrollMaxY==0){
                    return;
                }
                SetScrollMax(0,0);
                OnResize();
                return;
            }
            // Fits as many whole cells as the width allows. For example, with a 300-pixel display,
            // 15 pixels of horizontal border and 30-pixel cells, (300-15)/30 gives 9 columns. A
            // width too narrow for even one cell still gets one column.
            MyColumnCount=(MyDisplayRect.Width-MyBorderPadding.Horizontal)/(MyButtonSize.Width+MyButtonPadding.Horizontal);
            if(MyColumnCount<=0){
                MyColumnCount=1;
            }
            // Ceiling division: 20 colors in 9 columns gives (20+8)/9 = 3 rows, and the last row
            // holds 2 items.
            MyRowCount=(MyColorList.Count+MyColumnCount-1)/MyColumnCount;
            // The extents cover every full row and column plus the border, so the last row can be
            // scrolled fully into view.
            int scrollmax_width=MyColumnCount*(MyButtonSize.Width+MyButtonPadding.Horizontal)+
                MyBorderPadding.Horizontal;
            int scrollmax_height=MyRowCount*(MyButtonSize.Height+MyButtonPadding.Vertical)+
                MyBorderPadding.Vertical;
            // OnResize is called only when the extents actually change. Repeated layout passes
            // with the same data leave the control alone.
            if(ScrollMaxX==scrollmax_width&&ScrollMaxY==scrollmax_height){
                return;
            }
            SetScrollMax(scrollmax_width,scrollmax_height);
            OnResize();
        }
        /// <summary>
        /// Same layout as UpdateListColor, but with the wider array cells. Fewer columns fit, and
        /// the rows are taller.
        /// </summary>
        private void UpdateListColorArray(){
            if(MyColorArrayList==null||MyColorArrayList.Count==0){
                MyColumnCount=0;
                MyRowCount=0;
                if(ScrollMaxX==0||ScrollMaxY==0){
                    return;
                }
                SetScrollMax(0,0);
                OnResize();
                return;
            }
            // With array cells of 50 plus 10 padding, the 300-pixel example gives (300-15)/60 = 4
            // columns.
            MyColumnCount=(MyDisplayRect.Width-MyBorderPadding.Horizontal)/(MyButtonArraySize.Width+MyButtonPadding.Horizontal);
            if(MyColumnCount<=0){
                MyColumnCount=1;
            }
            MyRowCount=(MyColorArrayList.Count+MyColumnCount-1)/MyColumnCount;
            int scrollmax_width=MyColumnCount*(MyButtonArraySize.Width+MyButtonPadding.Horizontal)+
                MyBorderPadding.Horizontal;
            int scrollmax_height=MyRowCount*(MyButtonArraySize.Height+MyButtonPadding.Vertical)+
                MyBorderPadding.Vertical;
            if(ScrollMaxX==scrollmax_width&&ScrollMaxY==scrollmax_height){
                return;
            }
            SetScrollMax(scrollmax_width,scrollmax_height);
            OnResize();
        }
        /// <summary>
        /// Same steps as UpdateListColor, using the plain cell size and the alpha list's count.
        /// </summary>
        private void UpdateListAlpha(){
            if(MyAlphaList==null||MyAlphaList.Count==0){
                MyColumnCount=0;
                MyRowCount=0;
                if(ScrollMaxX==0||ScrollMaxY==0){
                    return;
                }
                SetScrollMax(0,0);
                OnResize();
                return;
            }
            // Alpha cells are the same size as color cells, so the column count matches the plain
            // color layout for the same width.
            MyColumnCount=(MyDisplayRect.Width-MyBorderPadding.Horizontal)/(MyButtonSize.Width+MyButtonPadding.Horizontal);
            if(MyColumnCount<=0){
                MyColumnCount=1;
            }
            MyRowCount=(MyAlphaList.Count+MyColumnCount-1)/MyColumnCount;
            int scrollmax_width=MyColumnCount*(MyButtonSize.Width+MyButtonPadding.Horizontal)+
                MyBorderPadding.Horizontal;
            int scrollmax_height=MyRowCount*(MyButtonSize.Height+MyButtonPadding.Vertical)+
                MyBorderPadding.Vertical;
            if(ScrollMaxX==scrollmax_width&&ScrollMaxY==scrollmax_height){
                return;
            }
            SetScrollMax(scrollmax_width,scrollmax_height);
            OnResize();
        }
        /// <summary>
        /// Same steps as UpdateListColorArray, using the alpha array list's count.
        /// </summary>
        private void UpdateListAlphaArray(){
            if(MyAlphaArrayList==null||MyAlphaArrayList.Count==0){
                MyColumnCount=0;
                MyRowCount=0;
                if(ScrollMaxX==0||ScrollMaxY==0){
                    return;
                }
                SetScrollMax(0,0);
                OnResize();
                return;
            }
            MyColumnCount=(MyDisplayRect.Width-MyBorderPadding.Horizontal)/(MyButtonArraySize.Width+MyButtonPadding.Horizontal);
            if(MyColumnCount<=0){
                MyColumnCount=1;
            }
            MyRowCount=(MyAlphaArrayList.Count+MyColumnCount-1)/MyColumnCount;
            int scrollmax_width=MyColumnCount*(MyButtonArraySize.Width+MyButtonPadding.Horizontal)+
                MyBorderPadding.Horizontal;
            int scrollmax_height=MyRowCount*(MyButtonArraySize.Height+MyButtonPadding.Vertical)+
                MyBorderPadding.Vertical;
            if(ScrollMaxX==scrollmax_width&&ScrollMaxY==scrollmax_height){
                return;
            }
            SetScrollMax(scrollmax_width,scrollmax_height);
            OnResize();
        }
        //****************************
        private int GetHoverIndexColor(){
            // Maps the mouse position to a tool button sentinel, a color index or Index_Nothing.
            // The tool strip is checked first because it is drawn over the grid.
            if(MyColorList==null){
                return Index_Nothing;
            }
            int px=MyMouseLocation.X;
            int py=MyMouseLocation.Y;
            // The strip is one button high along the bottom edge. It has three fixed slots taken
            // from the right edge: insert, then copy, then remove.
            if(MyShowToolButton){
                int button_single_width=MyToolButtonSize.Width+MyToolButtonPadding.Horizontal;
                int button_single_height=MyToolButtonSize.Height+MyToolButtonPadding.Vertical;
                int button_posx=ClientWidth-button_single_width*3;
                int button_posy=ClientHeight-button_single_height;
                // The row and size of MyHoverRect are filled in before any test. X is set only
                // when a button is actually hit.
                MyHoverRect.Y=button_posy;
                MyHoverRect.Width=button_single_width;
                MyHoverRect.Height=button_single_height;
                // A point in the strip's band that misses every shown button falls through to the
                // grid test below. Grid cells under an empty slot stay clickable.
                if(py>=button_posy){
                    if(MyInsertColor&&px>=button_posx&&px<button_posx+button_single_width){
                        MyHoverRect.X=button_posx;
                        return Index_Insert;
                    }
                    // The insert slot's width is always skipped, so copy and remove keep fixed
                    // positions whether or not insert is shown.
                    button_posx+=button_single_width;
                    // Copy and remove respond only while something is selected: MySelectList must
                    // be non-empty in multi-select mode, and MySelectIndex must be set otherwise.
                    // DrawToolButtonStrip uses the same test.
                    if(MyUseMultiSelect){
                        if(MySelectList.Count>0){
                            if(px>=button_posx&&px<button_posx+button_single_width){
                                MyHoverRect.X=button_posx;
                                return Index_Copy;
                            }
                            button_posx+=button_single_width;
                            if(px>=button_posx&&px<button_posx+button_single_width){
                                MyHoverRect.X=button_posx;
                                return Index_Remove;
                            }
                        }
                    }else{
                        if(MySelectIndex>Index_Nothing){
                            if(px>=button_posx&&px<button_posx+button_single_width){
                                MyHoverRect.X=button_posx;
                                return Index_Copy;
                            }
                            button_posx+=button_single_width;
                            if(px>=button_posx&&px<button_posx+button_single_width){
                                MyHoverRect.X=button_posx;
                                return Index_Remove;
                            }
                        }
                    }
                }
            }
            if(MyColorList.Count==0){
                return Index_Nothing;
            }
            // Converts to content coordinates measured from the grid's top-left corner, inside the
            // border.
            py+=(ScrollPosY-MyBorderPadding.Top);
            px+=(ScrollPosX-MyBorderPadding.Left);
            // Scales the x position over the usable width instead of dividing by the cell width,
            // to match the even spread used when drawing. With 9 columns over 285 pixels, x = 140
            // gives 140*9/285 = 4.
            int px1=px*MyColumnCount/(ClientWidth-MyBorderPadding.Horizontal);
            // C# integer division truncates toward zero, so a point up to one row height above the
            // first row, in the top border, still gives row 0.
            int py1=py/(MyButtonSize.Height+MyButtonPadding.Vertical);
            if(px1<0){
                px1=0;
            }
            // Clamping keeps points in the side borders on the first or last column instead of
            // leaving the grid.
            if(px1>=MyColumnCount){
                px1=MyColumnCount-1;
            }
            if(py1<0){
                py1=0;
            }
            int sdata=px1+py1*MyColumnCount;
            // Rows are not clamped at the bottom. A point below the last item gives an index at or
            // past the count and reports no hit.
            if(sdata>=MyColorList.Count){
                return Index_Nothing;
            }
            return sdata;
        }
        /// <summary>
        /// Same hit-test as GetHoverIndexColor, except that the insert button depends on
        /// MyInsertColorArray and the rows use the taller array cell height.
        /// </summary>
        private int GetHoverIndexColorArray(){
            if(MyColorArrayList==null){
                return Index_Nothing;
            }
            int px=MyMouseLocation.X;
            int py=MyMouseLocation.Y;
            if(MyShowToolButton){
                int button_single_width=MyToolButtonSize.Width+MyToolButtonPadding.Horizontal;
                int button_single_height=MyToolButtonSize.Height+MyToolButtonPadding.Vertical;
                int button_posx=ClientWidth-button_single_width*3;
                int button_posy=ClientHeight-button_single_height;
                MyHoverRect.Y=button_posy;
                MyHoverRect.Width=button_single_width;
                MyHoverRect.Height=button_single_height;
                if(py>=button_posy){
                    if(MyInsertColorArray&&px>=button_posx&&px<button_posx+button_single_width){
                        MyHoverRect.X=button_posx;
                        return Index_Insert;
                    }
                    button_posx+=button_single_width;
                    if(MyUseMultiSelect){
                        if(MySelectList.Count>0){
                            if(px>=button_posx&&px<button_posx+button_single_width){
                                MyHoverRect.X=button_posx;
                                return Index_Copy;
                            }
                            button_posx+=button_single_width;
                            if(px>=button_posx&&px<button_posx+button_single_width){
                                MyHoverRect.X=button_posx;
                                return Index_Remove;
                            }
                        }
                    }else{
                        if(MySelectIndex>Index_Nothing){
                            if(px>=button_posx&&px<button_posx+button_single_width){
                                MyHoverRect.X=button_posx;
                                return Index_Copy;
                            }
                            button_posx+=button_single_width;
                            if(px>=button_posx&&px<button_posx+button_single_width){
                                MyHoverRect.X=button_posx;
                                return Index_Remove;
                            }
                        }
                    }
                }
            }
            if(MyColorArrayList.Count==0){
                return Index_Nothing;
            }
            py+=(ScrollPosY-MyBorderPadding.Top);
            px+=(ScrollPosX-MyBorderPadding.Left);
            // The column is again scaled over the usable width. The fewer, wider array columns are
            // spread across that width when drawn.
            int px1=px*MyColumnCount/(ClientWidth-MyBorderPadding.Horizontal);
            int py1=py/(MyButtonArraySize.Height+MyButtonPadding.Vertical);
            if(px1<0){
                px1=0;
            }
            if(px1>=MyColumnCount){
                px1=MyColumnCount-1;
            }
            if(py1<0){
                py1=0;
            }
            int sdata=px1+py1*MyColumnCount;
            // A point in an empty slot of the last row, or below it, gives no hit.
            if(sdata>=MyColorArrayList.Count){
                return Index_Nothing;
            }
            return sdata;
        }
        /// <summary>
        /// Same hit-test for single alpha values. The insert button depends on MyInsertAlpha, and
        /// the cells are plain size.
        /// </summary>
        private int GetHoverIndexAlpha(){
            if(MyAlphaList==null){
                return Index_Nothing;
            }
            int px=MyMouseLocation.X;
            int py=MyMouseLocation.Y;
            if(MyShowToolButton){
                int button_single_width=MyToolButtonSize.Width+MyToolButtonPadding.Horizontal;
                int button_single_height=MyToolButtonSize.Height+MyToolButtonPadding.Vertical;
                int button_posx=ClientWidth-button_single_width*3;
                int button_posy=ClientHeight-button_single_height;
                MyHoverRect.Y=button_posy;
                MyHoverRect.Width=button_single_width;
                MyHoverRect.Height=button_single_height;
                if(py>=button_posy){
                    // Insert is offered only when the clipboard holds alpha data, as tracked by
                    // OnClipboardChanged.
                    if(MyInsertAlpha&&px>=button_posx&&px<button_posx+button_single_width){
                        MyHoverRect.X=button_posx;
                        return Index_Insert;
                    }
                    button_posx+=button_single_width;
                    if(MyUseMultiSelect){
                        if(MySelectList.Count>0){
                            if(px>=button_posx&&px<button_posx+button_single_width){
                                MyHoverRect.X=button_posx;
                                return Index_Copy;
                            }
                            button_posx+=button_single_width;
                            if(px>=button_posx&&px<button_posx+button_single_width){
                                MyHoverRect.X=button_posx;
                                return Index_Remove;
                            }
                        }
                    }else{
                        if(MySelectIndex>Index_Nothing){
                            if(px>=button_posx&&px<button_posx+button_single_width){
                                MyHoverRect.X=button_posx;
                                return Index_Copy;
                            }
                            button_posx+=button_single_width;
                            if(px>=button_posx&&px<button_posx+button_single_width){
                                MyHoverRect.X=button_posx;
                                return Index_Remove;
                            }
                        }
                    }
                }
            }
            if(MyAlphaList.Count==0){
                return Index_Nothing;
            }
            py+=(ScrollPosY-MyBorderPadding.Top);
            px+=(ScrollPosX-MyBorderPadding.Left);
            int px1=px*MyColumnCount/(ClientWidth-MyBorderPadding.Horizontal);
            int py1=py/(MyButtonSize.Height+MyButtonPadding.Vertical);
            if(px1<0){
                px1=0;
            }
            if(px1>=MyColumnCount){
                px1=MyColumnCount-1;
            }
            if(py1<0){
                py1=0;
            }
            int sdata=px1+py1*MyColumnCount;
            if(sdata>=MyAlphaList.Count){
                return Index_Nothing;
            }
            return sdata;
        }
        /// <summary>
        /// Same hit-test for alpha arrays, using MyInsertAlphaArray and the array cell height.
        /// </summary>
        private int GetHoverIndexAlphaArray(){
            if(MyAlphaArrayList==null){
                return Index_Nothing;
            }
            int px=MyMouseLocation.X;
            int py=MyMouseLocation.Y;
            if(MyShowToolButton){
                int button_single_width=MyToolButtonSize.Width+MyToolButtonPadding.Horizontal;
                int button_single_height=MyToolButtonSize.Height+MyToolButtonPadding.Vertical;
                int button_posx=ClientWidth-button_single_width*3;
                int button_posy=ClientHeight-button_single_height;
                MyHoverRect.Y=button_posy;
                MyHoverRect.Width=button_single_width;
                MyHoverRect.Height=button_single_height;
                if(py>=button_posy){
                    if(MyInsertAlphaArray&&px>=button_posx&&px<button_posx+button_single_width){
                        MyHoverRect.X=button_posx;
                        return Index_Insert;
                    }
                    button_posx+=button_single_width;
                    if(MyUseMultiSelect){
                        if(MySelectList.Count>0){
                            if(px>=button_posx&&px<button_posx+button_single_width){
                                MyHoverRect.X=button_posx;
                                return Index_Copy;
                            }
                            button_posx+=button_single_width;
                            if(px>=button_posx&&px<button_posx+button_single_width){
                                MyHoverRect.X=button_posx;
                                return Index_Remove;
                            }
                        }
                    }else{
                        if(MySelectIndex>Index_Nothing){
                            if(px>=button_posx&&px<button_posx+button_single_width){
                                MyHoverRect.X=button_posx;
                                return Index_Copy;
                            }
                            button_posx+=button_single_width;
                            if(px>=button_posx&&px<button_posx+button_single_width){
                                MyHoverRect.X=button_posx;
                                return Index_Remove;
                            }
                        }
                    }
                }
            }
            if(MyAlphaArrayList.Count==0){
                return Index_Nothing;
            }
            py+=(ScrollPosY-MyBorderPadding.Top);
            px+=(ScrollPosX-MyBorderPadding.Left);
            int px1=px*MyColumnCount/(ClientWidth-MyBorderPadding.Horizontal);
            // Row height here is the array cell height. Using the plain height would map the
            // cursor to the wrong row.
            int py1=py/(MyButtonArraySize.Height+MyButtonPadding.Vertical);
            if(px1<0){
                px1=0;
            }
            if(px1>=MyColumnCount){
                px1=MyColumnCount-1;
            }
            if(py1<0){
                py1=0;
            }
            int sdata=px1+py1*MyColumnCount;
            if(sdata>=MyAlphaArrayList.Count){
                return Index_Nothing;
            }
            return sdata;
        }
        private int GetHoverIndex(){
            // The ShowAlpha/ShowArray pair selects the branch here, in painting, in the mouse
            // handlers and in layout. All of them must pick the same variant, or the indices would
            // point into a different list.
            if(MyShowAlpha){
                if(MyShowArray){
                    return GetHoverIndexAlphaArray();
                }else{
                    return GetHoverIndexAlpha();
                }
            }else{
                if(MyShowArray){
                    return GetHoverIndexColorArray();
                }else{
                    return GetHoverIndexColor();
                }
            }
        }
        private void MouseMoveDownColor(){
            // Tool button sentinels are below Index_Nothing too, so a drag can start only from a
            // grid item.
            if(MyHoverIndex<=Index_Nothing){
                return;
            }
            if(!MyMoveBegin){
                // The drag starts only once the pointer leaves a 10-by-10 box centered on the
                // press. For example, pressing at content (100,50) and moving to (104,53) does
                // nothing, while moving to (105,50) starts the move.
                int px=MyMouseLocation.X+ScrollPosX;
                int py=MyMouseLocation.Y+ScrollPosY;
                if(px>=MyMouseDownLocation.X-5&&px<MyMouseDownLocation.X+5&&py>=MyMouseDownLocation.Y-5&&
                    py<MyMouseDownLocation.Y+5){
                    return;
                }
                // Starting a drag saves and hides the tool strip, so the hit-test can return only
                // grid slots or Index_Nothing. It also starts the base class auto-scroll timer.
                MyMoveBegin=true;
                MyMoveToolButton=MyShowToolButton;
                MyShowToolButton=false;
                AutoScrollTimer(true);
            }
            // The drop slot is recomputed on every move and on every auto-scroll step.
            // MyHoverIndex keeps the index of the item being dragged.
            MyMoveIndex=GetHoverIndexColor();
            UpdatePaint(false);
            // Draws a floating copy of the dragged item at the cursor. UseMove true selects the
            // translucent shadow and skips the placeholder branch.
            DrawButtonColor(true,MyMouseLocation.X,MyMouseLocation.Y,MyHoverIndex);
        }
        /// <summary>
        /// Drag tracking for color arrays. It has the same threshold and start-up steps as
        /// MouseMoveDownColor, with array hit-testing and drawing.
        /// </summary>
        private void MouseMoveDownColorArray(){
            if(MyHoverIndex<=Index_Nothing){
                return;
            }
            if(!MyMoveBegin){
                int px=MyMouseLocation.X+ScrollPosX;
                int py=MyMouseLocation.Y+ScrollPosY;
                if(px>=MyMouseDownLocation.X-5&&px<MyMouseDownLocation.X+5&&py>=MyMouseDownLocation.Y-5&&
                    py<MyMouseDownLocation.Y+5){
                    return;
                }
                MyMoveBegin=true;
                MyMoveToolButton=MyShowToolButton;
                MyShowToolButton=false;
                AutoScrollTimer(true);
            }
            MyMoveIndex=GetHoverIndexColorArray();
            UpdatePaint(false);
            DrawButtonColorArray(true,MyMouseLocation.X,MyMouseLocation.Y,MyHoverIndex);
        }
        /// <summary>
        /// Drag tracking for alpha values. It has the same threshold and start-up steps as
        /// MouseMoveDownColor.
        /// </summary>
        private void MouseMoveDownAlpha(){
            if(MyHoverIndex<=Index_Nothing){
                return;
            }
            if(!MyMoveBegin){
                int px=MyMouseLocation.X+ScrollPosX;
                int py=MyMouseLocation.Y+ScrollPosY;
                if(px>=MyMouseDownLocation.X-5&&px<MyMouseDownLocation.X+5&&py>=MyMouseDownLocation.Y-5&&
                    py<MyMouseDownLocation.Y+5){
                    return;
                }
                MyMoveBegin=true;
                MyMoveToolButton=MyShowToolButton;
                MyShowToolButton=false;
                AutoScrollTimer(true);
            }
            MyMoveIndex=GetHoverIndexAlpha();
            UpdatePaint(false);
            DrawButtonAlpha(true,MyMouseLocation.X,MyMouseLocation.Y,MyHoverIndex);
        }
        /// <summary>
        /// Drag tracking for alpha arrays. It has the same threshold and start-up steps as
        /// MouseMoveDownColor.
        /// </summary>
        private void MouseMoveDownAlphaArray(){
            if(MyHoverIndex<=Index_Nothing){
                return;
            }
            if(!MyMoveBegin){
                int px=MyMouseLocation.X+ScrollPosX;
                int py=MyMouseLocation.Y+ScrollPosY;
                if(px>=MyMouseDownLocation.X-5&&px<MyMouseDownLocation.X+5&&py>=MyMouseDownLocation.Y-5&&
                    py<MyMouseDownLocation.Y+5){
                    return;
                }
                MyMoveBegin=true;
                MyMoveToolButton=MyShowToolButton;
                MyShowToolButton=false;
                AutoScrollTimer(true);
            }
            MyMoveIndex=GetHoverIndexAlphaArray();
            UpdatePaint(false);
            DrawButtonAlphaArray(true,MyMouseLocation.X,MyMouseLocation.Y,MyHoverIndex);
        }
        private void MouseDownColor(){
            // A press on a tool button records nothing, because the action happens on release. A
            // press on an item stores the content position that the drag threshold compares
            // against.
            switch(MyHoverIndex){
                case Index_Nothing:
                    return;
                case Index_Insert:
                case Index_Copy:
                case Index_Remove:
                    break;
                default:
                    MyMouseDownLocation.X=MyMouseLocation.X+ScrollPosX;
                    MyMouseDownLocation.Y=MyMouseLocation.Y+ScrollPosY;
                    break;
            }
            // Repaints so the pressed button is drawn with its pressed offset.
            UpdatePaint(false);
        }
        private void MouseDownColorArray(){
            // Press handling for color arrays, the same as MouseDownColor.
            switch(MyHoverIndex){
                case Index_Nothing:
                    return;
                case Index_Insert:
                case Index_Copy:
                case Index_Remove:
                    break;
                default:
                    MyMouseDownLocation.X=MyMouseLocation.X+ScrollPosX;
                    MyMouseDownLocation.Y=MyMouseLocation.Y+ScrollPosY;
                    break;
            }
            UpdatePaint(false);
        }
        private void MouseDownAlpha(){
            // Press handling for alpha values, the same as MouseDownColor.
            switch(MyHoverIndex){
                case Index_Nothing:
                    return;
                case Index_Insert:
                case Index_Copy:
                case Index_Remove:
                    break;
                default:
                    MyMouseDownLocation.X=MyMouseLocation.X+ScrollPosX;
                    MyMouseDownLocation.Y=MyMouseLocation.Y+ScrollPosY;
                    break;
            }
            UpdatePaint(false);
        }
        private void MouseDownAlphaArray(){
            // Press handling for alpha arrays, the same as MouseDownColor.
            switch(MyHoverIndex){
                case Index_Nothing:
                    return;
                case Index_Insert:
                case Index_Copy:
                case Index_Remove:
                    break;
                default:
                    MyMouseDownLocation.X=MyMouseLocation.X+ScrollPosX;
                    MyMouseDownLocation.Y=MyMouseLocation.Y+ScrollPosY;
                    break;
            }
            UpdatePaint(false);
        }
        private void MouseUpColor(){
            // Completes the action chosen by the press: paste, copy, remove, end a move, or change
            // the selection. The hover index from the last mouse move decides which.
            switch(MyHoverIndex){
                case Index_Nothing:
                    return;
                case Index_Insert://insert
                    uint[] colors;
                    uint color;
                    WelsaTroPaletteColor newItem;
                    try{
                        // Expects a uint array under "TDPaletteColor". A missing format or a
                        // mismatched type throws inside the try, and the catch's break skips the
                        // relayout and scroll.
                        colors=(uint[])Clipboard.GetData("TDPaletteColor");
                        foreach(uint data in colors){
                            color=data;
                            // Colors already present are skipped. New entries start unselected and
                            // go to the end of the display order.
                            if(MyColorDictionary.ContainsKey(color)){
                                continue;
                            }
                            newItem=new WelsaTroPaletteColor(false,color);
                            MyColorDictionary[color]=newItem;
                            MyColorList.Add(newItem);
                        }
                    }catch(Exception){
                        break;
                    }
                    // Relayout and scrolling happen even if every pasted color was a duplicate.
                    // Scrolling to the maximum brings the appended entries into view.
                    UpdateListColor();
                    ScrollPosY=ScrollMaxY;
                    break;
                case Index_Copy://copy
                    WelsaTroPaletteColor copyItem;
                    uint[] copyColors;
                    int i;
                    try{
                        copyColors=new uint[MySelectList.Count];
                        for(i=0;i<MySelectList.Count;i++){
                            // Each entry in MySelectList is cast to WelsaTroPaletteColor, so the
                            // list must hold only color items while colors are shown. Only the raw
                            // values reach the clipboard.
                            copyItem=(WelsaTroPaletteColor)MySelectList[i];
                            copyColors[i]=copyItem.Color;
                        }
                        Clipboard.SetData("TDPaletteColor",copyColors);
                    }catch(Exception){
                    }
                    break;
                case Index_Remove://remove
                    if(MyUseMultiSelect){
                        uint key;
                        WelsaTroPaletteColor removeItem;
                        foreach(WelsaTroPaletteItem selItem in MySelectList){
                            // The dictionary entry and the list entry are both dropped, so a later
                            // paste of the same color is accepted again.
                            removeItem=(WelsaTroPaletteColor)selItem;
                            key=removeItem.Color;
                            MyColorDictionary.Remove(key);
                            MyColorList.Remove(removeItem);
                        }
                        UpdateListColor();
                        if(RemoveEvent!=null){
                            // The handler receives the same list object that is cleared on the
                            // next line.
                            RemoveEvent(null,MySelectList);
                        }
                        MySelectList.Clear();
                    }else{
                        WelsaTroPaletteColor removeItem;
                        // The hit-test offers Remove only when MySelectIndex is set, so the index
                        // is expected to be valid here.
                        removeItem=MyColorList[MySelectIndex];
                        MyColorDictionary.Remove(removeItem.Color);
                        MyColorList.Remove(removeItem);
                        // The selection is reset before relayout and before the event, so handlers
                        // see a control with no selection.
                        MySelectIndex=Index_Nothing;
                        UpdateListColor();
                        if(RemoveEvent!=null){
                            RemoveEvent(removeItem,null);
                        }
                    }
                    break;
                default:
                    WelsaTroPaletteColor hoverItem;
                    hoverItem=MyColorList[MyHoverIndex];
                    // Ending a move reorders by removing the item and inserting it at the slot
                    // under the cursor. For example, list A B C D, dragged from 0 to slot 2:
                    // removing gives B C D, and inserting at 2 gives B C A D.
                    if(MyMoveBegin){
                        // A drop on no slot, such as below the last item, moves the item to the
                        // end.
                        if(MyMoveIndex==Index_Nothing){
                            MyColorList.RemoveAt(MyHoverIndex);
                            MyColorList.Add(hoverItem);
                        }else{
                            if(MyMoveIndex!=MyHoverIndex){
                                MyColorList.RemoveAt(MyHoverIndex);
                                MyColorList.Insert(MyMoveIndex,hoverItem);
                            }
                        }
                        //*****
                        MyMoveBegin=false;
                        // Clears the drag state, brings back the tool strip as it was before the
                        // drag, and stops auto-scroll before notifying.
                        MyMoveIndex=Index_Nothing;
                        MyShowToolButton=MyMoveToolButton;
                        AutoScrollTimer(false);
                        if(MoveEvent!=null){
                            MoveEvent(MyUseUserSelect?hoverItem.UserSelect:hoverItem.Select,hoverItem);
                        }
                    }else{
                        // Multi-select toggles the item. Only the Select path keeps MySelectList
                        // in step; UserSelect is left for the event handler to act on.
                        if(MyUseMultiSelect){
                            if(MyUseUserSelect){
                                hoverItem.UserSelect=!hoverItem.UserSelect;
                                if(SelectEvent!=null){
                                    SelectEvent(hoverItem.UserSelect,hoverItem);
                                }
                            }else{
                                hoverItem.Select=!hoverItem.Select;
                                if(hoverItem.Select){
                                    MySelectList.Add(hoverItem);
                                }else{
                                    MySelectList.Remove(hoverItem);
                                }
                                if(SelectEvent!=null){
                                    SelectEvent(hoverItem.Select,hoverItem);
                                }
                            }
                        }else{
                            // Single-select always reports true. Clicking the selected item again
                            // keeps it selected and raises the event again.
                            MySelectIndex=MyHoverIndex;
                            if(SelectEvent!=null){
                                SelectEvent(true,hoverItem);
                            }
                        }
                    }
                    break;
            }
            UpdatePaint(false);
        }
        private void MouseUpColorArray(){
            // Release handling for color arrays. The array objects themselves are pasted, copied
            // and removed, instead of raw values.
            switch(MyHoverIndex){
                case Index_Nothing:
                    return;
                case Index_Insert://insert
                    bool added=false;
                    WelsaTroPaletteColorArray[] arrays;
                    WelsaTroPaletteColorArray pasted;
                    bool isNew;
                    List<WelsaTroPaletteColorArray> list;
                    try{
                        // A missing format or a wrong type throws here, and the catch's break
                        // leaves the lists and the layout unchanged.
                        arrays=(WelsaTroPaletteColorArray[])Clipboard.GetData("TDPaletteColorArray");
                        foreach(WelsaTroPaletteColorArray data in arrays){
                            pasted=data;
                            isNew=true;
                            // Arrays are grouped by their ColorBegin value. A pasted array counts
                            // as a duplicate only if IsEqual matches an existing array in that
                            // group.
                            if(!MyColorArrayDictionary.TryGetValue(pasted.ColorBegin,out list)){
                                list=new List<WelsaTroPaletteColorArray>();
                                MyColorArrayDictionary[pasted.ColorBegin]=list;
                            }else{
                                foreach(WelsaTroPaletteColorArray existing in list){
                                    if(existing.IsEqual(pasted.ColorArray)){
                                        isNew=false;
                                        break;
                                    }
                                }
                            }
                            if(!isNew){
                                continue;
                            }
                            // A new array goes into both the display list and its group, so later
                            // lookups and removals find it.
                            MyColorArrayList.Add(pasted);
                            list.Add(pasted);
                            added=true;
                        }
                    }catch(Exception){
                        break;
                    }
                    // Unlike plain colors, relayout and scrolling to the bottom happen only when
                    // something was actually added.
                    if(added){
                        UpdateListColorArray();
                        ScrollPosY=ScrollMaxY;
                    }
                    break;
                case Index_Copy://copy
                    WelsaTroPaletteColorArray[] copyArrays;
                    int i;
                    try{
                        copyArrays=new WelsaTroPaletteColorArray[MySelectList.Count];
                        for(i=0;i<MySelectList.Count;i++){
                            // Each selected item must be a WelsaTroPaletteColorArray, and the item
                            // objects themselves go on the clipboard.
                            copyArrays[i]=(WelsaTroPaletteColorArray)MySelectList[i];
                        }
                        Clipboard.SetData("TDPaletteColorArray",copyArrays);
                    }catch(Exception){
                    }
                    break;
                case Index_Remove://remove
                    if(MyUseMultiSelect){
                        WelsaTroPaletteColorArray removeItem;
                        List<WelsaTroPaletteColorArray> ownerList;
                        foreach(WelsaTroPaletteItem selItem in MySelectList){
                            removeItem=(WelsaTroPaletteColorArray)selItem;
                            // The indexer requires that every selected array be present in its
                            // ColorBegin group.
                            ownerList=MyColorArrayDictionary[removeItem.ColorBegin];
                            ownerList.Remove(removeItem);
                            // A group left empty is removed, so the dictionary holds only
                            // non-empty groups.
                            if(ownerList.Count==0){
                                MyColorArrayDictionary.Remove(removeItem.ColorBegin);
                            }
                            MyColorArrayList.Remove(removeItem);
                        }
                        UpdateListColorArray();
                        if(RemoveEvent!=null){
                            RemoveEvent(null,MySelectList);
                        }
                        MySelectList.Clear();
                    }else{
                        WelsaTroPaletteColorArray removeItem;
                        List<WelsaTroPaletteColorArray> ownerList;
                        // Single-select removal takes the item at MySelectIndex and removes it
                        // from its group and the list the same way.
                        removeItem=MyColorArrayList[MySelectIndex];
                        ownerList=MyColorArrayDictionary[removeItem.ColorBegin];
                        ownerList.Remove(removeItem);
                        if(ownerList.Count==0){
                            MyColorArrayDictionary.Remove(removeItem.ColorBegin);
                        }
                        MyColorArrayList.Remove(removeItem);
                        MySelectIndex=Index_Nothing;
                        UpdateListColorArray();
                        if(RemoveEvent!=null){
                            RemoveEvent(removeItem,null);
                        }
                    }
                    break;
                default:
                    WelsaTroPaletteColorArray hoverItem;
                    hoverItem=MyColorArrayList[MyHoverIndex];
                    // The reorder logic is the same as for plain colors: remove the item, then
                    // insert it at MyMoveIndex, or append when no slot was hit.
                    if(MyMoveBegin){
                        if(MyMoveIndex==Index_Nothing){
                            MyColorArrayList.RemoveAt(MyHoverIndex);
                            MyColorArrayList.Add(hoverItem);
                        }else{
                            if(MyMoveIndex!=MyHoverIndex){
                                MyColorArrayList.RemoveAt(MyHoverIndex);
                                MyColorArrayList.Insert(MyMoveIndex,hoverItem);
                            }
                        }
                        //*****
                        MyMoveBegin=false;
                        MyMoveIndex=Index_Nothing;
                        MyShowToolButton=MyMoveToolButton;
                        AutoScrollTimer(false);
                        if(MoveEvent!=null){
                            MoveEvent(MyUseUserSelect?hoverItem.UserSelect:hoverItem.Select,hoverItem);
                        }
                    }else{
                        // Selection rules are the same as for plain colors: toggle UserSelect or
                        // Select in multi-select mode, or set MySelectIndex otherwise.
                        if(MyUseMultiSelect){
                            if(MyUseUserSelect){
                                hoverItem.UserSelect=!hoverItem.UserSelect;
                                if(SelectEvent!=null){
                                    SelectEvent(hoverItem.UserSelect,hoverItem);
                                }
                            }else{
                                hoverItem.Select=!hoverItem.Select;
                                if(hoverItem.Select){
                                    MySelectList.Add(hoverItem);
                                }else{
                                    MySelectList.Remove(hoverItem);
                                }
                                if(SelectEvent!=null){
                                    SelectEvent(hoverItem.Select,hoverItem);
                                }
                            }
                        }else{
                            MySelectIndex=MyHoverIndex;
                            if(SelectEvent!=null){
                                SelectEvent(true,hoverItem);
                            }
                        }
                    }
                    break;
            }
            UpdatePaint(false);
        }
        private void MouseUpAlpha(){
            // Release handling for alpha values. It mirrors MouseUpColor, with byte keys and the
            // "TDPaletteAlpha" format.
            switch(MyHoverIndex){
                case Index_Nothing:
                    return;
                case Index_Insert://insert
                    byte[] alphas;
                    byte alpha;
                    WelsaTroPaletteAlpha newItem;
                    try{
                        // A missing format or a wrong type throws inside the try, and the catch's
                        // break skips the relayout.
                        alphas=(byte[])Clipboard.GetData("TDPaletteAlpha");
                        foreach(byte data in alphas){
                            alpha=data;
                            // Alpha values already present are skipped, so each byte appears at
                            // most once in the palette.
                            if(MyAlphaDictionary.ContainsKey(alpha)){
                                continue;
                            }
                            newItem=new WelsaTroPaletteAlpha(false,alpha);
                            MyAlphaDictionary[alpha]=newItem;
                            MyAlphaList.Add(newItem);
                        }
                    }catch(Exception){
                        break;
                    }
                    UpdateListAlpha();
                    ScrollPosY=ScrollMaxY;
                    break;
                case Index_Copy://copy
                    byte[] copyAlphas;
                    int i;
                    try{
                        copyAlphas=new byte[MySelectList.Count];
                        for(i=0;i<MySelectList.Count;i++){
                            // Only the byte values go to the clipboard, cast from the items in
                            // MySelectList.
                            copyAlphas[i]=((WelsaTroPaletteAlpha)MySelectList[i]).Alpha;
                        }
                        Clipboard.SetData("TDPaletteAlpha",copyAlphas);
                    }catch(Exception){
                    }
                    break;
                case Index_Remove://remove
                    if(MyUseMultiSelect){
                        byte key;
                        WelsaTroPaletteAlpha removeItem;
                        foreach(WelsaTroPaletteItem selItem in MySelectList){
                            removeItem=(WelsaTroPaletteAlpha)selItem;
                            key=removeItem.Alpha;
                            // Both the key and the list entry are dropped, so the same alpha can
                            // be pasted back later.
                            MyAlphaDictionary.Remove(key);
                            MyAlphaList.Remove(removeItem);
                        }
                        UpdateListAlpha();
                        if(RemoveEvent!=null){
                            RemoveEvent(null,MySelectList);
                        }
                        MySelectList.Clear();
                    }else{
                        WelsaTroPaletteAlpha removeItem;
                        removeItem=MyAlphaList[MySelectIndex];
                        MyAlphaDictionary.Remove(removeItem.Alpha);
                        MyAlphaList.Remove(removeItem);
                        MySelectIndex=Index_Nothing;
                        UpdateListAlpha();
                        if(RemoveEvent!=null){
                            RemoveEvent(removeItem,null);
                        }
                    }
                    break;
                default:
                    WelsaTroPaletteAlpha hoverItem;
                    hoverItem=MyAlphaList[MyHoverIndex];
                    // Reordering works as in MouseUpColor: append on a miss, otherwise remove and
                    // then insert at the drop slot.
                    if(MyMoveBegin){
                        if(MyMoveIndex==Index_Nothing){
                            MyAlphaList.RemoveAt(MyHoverIndex);
                            MyAlphaList.Add(hoverItem);
                        }else{
                            if(MyMoveIndex!=MyHoverIndex){
                                MyAlphaList.RemoveAt(MyHoverIndex);
                                MyAlphaList.Insert(MyMoveIndex,hoverItem);
                            }
                        }
                        //*****
                        MyMoveBegin=false;
                        MyMoveIndex=Index_Nothing;
                        MyShowToolButton=MyMoveToolButton;
                        AutoScrollTimer(false);
                        if(MoveEvent!=null){
                            MoveEvent(MyUseUserSelect?hoverItem.UserSelect:hoverItem.Select,hoverItem);
                        }
                    }else{
                        // Selection toggling works as in MouseUpColor.
                        if(MyUseMultiSelect){
                            if(MyUseUserSelect){
                                hoverItem.UserSelect=!hoverItem.UserSelect;
                                if(SelectEvent!=null){
                                    SelectEvent(hoverItem.UserSelect,hoverItem);
                                }
                            }else{
                                hoverItem.Select=!hoverItem.Select;
                                if(hoverItem.Select){
                                    MySelectList.Add(hoverItem);
                                }else{
                                    MySelectList.Remove(hoverItem);
                                }
                                if(SelectEvent!=null){
                                    SelectEvent(hoverItem.Select,hoverItem);
                                }
                            }
                        }else{
                            MySelectIndex=MyHoverIndex;
                            if(SelectEvent!=null){
                                SelectEvent(true,hoverItem);
                            }
                        }
                    }
                    break;
            }
            UpdatePaint(false);
        }
        private void MouseUpAlphaArray(){
            // Release handling for alpha arrays. It mirrors MouseUpColorArray, grouping by
            // AlphaBegin.
            switch(MyHoverIndex){
                case Index_Nothing:
                    return;
                case Index_Insert://insert
                    bool added=false;
                    WelsaTroPaletteAlphaArray[] arrays;
                    WelsaTroPaletteAlphaArray pasted;
                    bool isNew;
                    List<WelsaTroPaletteAlphaArray> list;
                    try{
                        arrays=(WelsaTroPaletteAlphaArray[])Clipboard.GetData("TDPaletteAlphaArray");
                        foreach(WelsaTroPaletteAlphaArray data in arrays){
                            pasted=data;
                            isNew=true;
                            // A pasted array is new unless its AlphaBegin group already holds an
                            // array that IsEqual matches.
                            if(!MyAlphaArrayDictionary.TryGetValue(pasted.AlphaBegin,out list)){
                                list=new List<WelsaTroPaletteAlphaArray>();
                                MyAlphaArrayDictionary[pasted.AlphaBegin]=list;
                            }else{
                                foreach(WelsaTroPaletteAlphaArray existing in list){
                                    if(existing.IsEqual(pasted.AlphaArray)){
                                        isNew=false;
                                        break;
                                    }
                                }
                            }
                            if(!isNew){
                                continue;
                            }
                            MyAlphaArrayList.Add(pasted);
                            list.Add(pasted);
                            added=true;
                        }
                    }catch(Exception){
                        break;
                    }
                    // Relayout and scrolling happen only when at least one array was added.
                    if(added){
                        UpdateListAlphaArray();
                        ScrollPosY=ScrollMaxY;
                    }
                    break;
                case Index_Copy://copy
                    WelsaTroPaletteAlphaArray[] copyArrays;
                    int i;
                    try{
                        copyArrays=new WelsaTroPaletteAlphaArray[MySelectList.Count];
                        for(i=0;i<MySelectList.Count;i++){
                            // Each selected item must be a WelsaTroPaletteAlphaArray, and the
                            // items themselves are placed on the clipboard.
                            copyArrays[i]=(WelsaTroPaletteAlphaArray)MySelectList[i];
                        }
                        Clipboard.SetData("TDPaletteAlphaArray",copyArrays);
                    }catch(Exception){
                    }
                    break;
                case Index_Remove://remove
                    if(MyUseMultiSelect){
                        WelsaTroPaletteAlphaArray removeItem;
                        List<WelsaTroPaletteAlphaArray> ownerList;
                        foreach(WelsaTroPaletteItem selItem in MySelectList){
                            removeItem=(WelsaTroPaletteAlphaArray)selItem;
                            // Each removed array must still be in its AlphaBegin group, and
                            // emptied groups are deleted.
                            ownerList=MyAlphaArrayDictionary[removeItem.AlphaBegin];
                            ownerList.Remove(removeItem);
                            if(ownerList.Count==0){
                                MyAlphaArrayDictionary.Remove(removeItem.AlphaBegin);
                            }
                            MyAlphaArrayList.Remove(removeItem);
                        }
                        UpdateListAlphaArray();
                        if(RemoveEvent!=null){
                            RemoveEvent(null,MySelectList);
                        }
                        MySelectList.Clear();
                    }else{
                        WelsaTroPaletteAlphaArray removeItem;
                        List<WelsaTroPaletteAlphaArray> ownerList;
                        removeItem=MyAlphaArrayList[MySelectIndex];
                        ownerList=MyAlphaArrayDictionary[removeItem.AlphaBegin];
                        ownerList.Remove(removeItem);
                        if(ownerList.Count==0){
                            MyAlphaArrayDictionary.Remove(removeItem.AlphaBegin);
                        }
                        MyAlphaArrayList.Remove(removeItem);
                        MySelectIndex=Index_Nothing;
                        UpdateListAlphaArray();
                        if(RemoveEvent!=null){
                            RemoveEvent(removeItem,null);
                        }
                    }
                    break;
                default:
                    WelsaTroPaletteAlphaArray hoverItem;
                    hoverItem=MyAlphaArrayList[MyHoverIndex];
                    // Reordering works as in the other MouseUp methods.
                    if(MyMoveBegin){
                        if(MyMoveIndex==Index_Nothing){
                            MyAlphaArrayList.RemoveAt(MyHoverIndex);
                            MyAlphaArrayList.Add(hoverItem);
                        }else{
                            if(MyMoveIndex!=MyHoverIndex){
                                MyAlphaArrayList.RemoveAt(MyHoverIndex);
                                MyAlphaArrayList.Insert(MyMoveIndex,hoverItem);
                            }
                        }
                        //*****
                        MyMoveBegin=false;
                        MyMoveIndex=Index_Nothing;
                        MyShowToolButton=MyMoveToolButton;
                        AutoScrollTimer(false);
                        if(MoveEvent!=null){
                            MoveEvent(MyUseUserSelect?hoverItem.UserSelect:hoverItem.Select,hoverItem);
                        }
                    }else{
                        // Selection toggling works as in the other MouseUp methods.
                        if(MyUseMultiSelect){
                            if(MyUseUserSelect){
                                hoverItem.UserSelect=!hoverItem.UserSelect;
                                if(SelectEvent!=null){
                                    SelectEvent(hoverItem.UserSelect,hoverItem);
                                }
                            }else{
                                hoverItem.Select=!hoverItem.Select;
                                if(hoverItem.Select){
                                    MySelectList.Add(hoverItem);
                                }else{
                                    MySelectList.Remove(hoverItem);
                                }
                                if(SelectEvent!=null){
                                    SelectEvent(hoverItem.Select,hoverItem);
                                }
                            }
                        }else{
                            MySelectIndex=MyHoverIndex;
                            if(SelectEvent!=null){
                                SelectEvent(true,hoverItem);
                            }
                        }
                    }
                    break;
            }
            UpdatePaint(false);
        }
        //****************************
        private void DrawToolButtonImage(int PosX,int PosY,int Index,int Symbol){
            // Draws one tool button inside its padded slot, in this order: the shadow, the
            // gradient body, the border, then the symbol frame.
            PosX+=MyToolButtonPadding.Left;
            PosY+=MyToolButtonPadding.Top;
            int sizex=MyToolButtonSize.Width;
            int sizey=MyToolButtonSize.Height;
            int shadowx=PosX+MyShadowLocation.X;
            int shadowy=PosY+MyShadowLocation.Y;
            // A hovered button is raised away from its shadow. While the mouse is down, the button
            // moves toward the shadow, so the gap closes and the button looks pressed.
            if(MyHoverIndex==Index){
                if(MyMouseDown){
                    PosX+=MyHoverLocation.X;
                    PosY+=MyHoverLocation.Y;
                    shadowx-=MyHoverLocation.X;
                    shadowy-=MyHoverLocation.Y;
                }else{
                    PosX-=MyHoverLocation.X;
                    PosY-=MyHoverLocation.Y;
                    shadowx+=MyHoverLocation.X;
                    shadowy+=MyHoverLocation.Y;
                }
            }
            FillRectangleRoundAlpha(shadowx,shadowy,sizex,sizey,
                MyToolButtonRoundLocation.X,MyToolButtonRoundLocation.Y,0x20000000);
            FillRectangleRoundXColorArray(PosX,PosY,sizex,sizey,
                MyToolButtonRoundLocation.X,MyToolButtonRoundLocation.Y,MyButtonDrawColor.ColorArray);
            DrawRectangleRoundSize(PosX,PosY,sizex,sizey,
                MyToolButtonRoundLocation.X,MyToolButtonRoundLocation.Y,MyBorderSize,MyButtonDrawColor.End);
            // The source x picks the frame: Symbol times MySymbolImageSize.Width. For example,
            // Symbol_Copy 2 reads the third frame.
            DrawImageAlpha(PosX+MyToolButtonSymbolLocation.X,PosY+MyToolButtonSymbolLocation.Y,
                MySymbolImageSize.Width,MySymbolImageSize.Height,
                MySymbolImage,MySymbolImageSize.Width*Symbol,0);
        }
        private void DrawToolButtonStrip(){
            // Uses the same slot geometry as the hit-test methods, so what is drawn and what is
            // clickable line up.
            int button_single_width=MyToolButtonSize.Width+MyToolButtonPadding.Horizontal;
            int button_posx=ClientWidth-button_single_width*3;
            int button_posy=ClientHeight-(MyToolButtonSize.Height+MyToolButtonPadding.Vertical);
            //insert
            bool b=false;
            // The insert button appears only if the clipboard holds the format for the current
            // display mode.
            if(MyShowAlpha){
                if(MyShowArray){
                    b=MyInsertAlphaArray;
                }else{
                    b=MyInsertAlpha;
                }
            }else{
                if(MyShowArray){
                    b=MyInsertColorArray;
                }else{
                    b=MyInsertColor;
                }
            }
            if(b){
                DrawToolButtonImage(button_posx,button_posy,Index_Insert,Symbol_Insert);
            }
            // The insert slot is skipped even when it is not drawn, which keeps copy and remove in
            // fixed places.
            button_posx+=button_single_width;
            // Copy and remove are drawn only while a selection exists. The early returns match the
            // conditions in the hit-test.
            if(MyUseMultiSelect){
                //copy & remove
                if(MySelectList.Count==0){
                    return;
                }
                DrawToolButtonImage(button_posx,button_posy,Index_Copy,Symbol_Copy);
                button_posx+=button_single_width;
                DrawToolButtonImage(button_posx,button_posy,Index_Remove,Symbol_Remove);
            }else{
                //copy & remove
                if(MySelectIndex==Index_Nothing){
                    return;
                }
                DrawToolButtonImage(button_posx,button_posy,Index_Copy,Symbol_Copy);
                button_posx+=button_single_width;
                DrawToolButtonImage(button_posx,button_posy,Index_Remove,Symbol_Remove);
            }
        }
        private void DrawButtonColor(bool UseMove,int PosX,int PosY,int Index){
            // During a drag, the grid slot under the cursor is drawn as an empty highlighted cell
            // instead of its item. This applies only to grid painting (UseMove false), never to
            // the floating copy.
            if(!UseMove&&MyMoveIndex==Index){
                FillRectangle(PosX+2,PosY+2,MyButtonSize.Width+MyButtonPadding.Horizontal-4,
                    MyButtonSize.Height+MyButtonPadding.Vertical-4,0xffe8f0ff);
                DrawBorderLine(PosX+2,PosY+2,MyButtonSize.Width+MyButtonPadding.Horizontal-4,
                    MyButtonSize.Height+MyButtonPadding.Vertical-4,
                    MyBorderSize,MyBorderSize,MyBorderSize,MyBorderSize,0xffc0d0ff);
                return;
            }
            WelsaTroPaletteColor item=MyColorList[Index];
            // PosX/PosY move from the cell origin to the button. posx/posy start in the same place
            // and carry the shadow's position.
            PosX+=MyButtonPadding.Left;
            PosY+=MyButtonPadding.Top;
            int sizex=MyButtonSize.Width;
            int sizey=MyButtonSize.Height;
            int posx=PosX;
            int posy=PosY;
            // The hover nudge moves the button and its shadow in opposite directions, as on the
            // tool buttons.
            if(MyHoverIndex==Index){
                if(MyMouseDown){
                    PosX+=MyHoverLocation.X;
                    PosY+=MyHoverLocation.Y;
                    posx-=MyHoverLocation.X;
                    posy-=MyHoverLocation.Y;
                }else{
                    PosX-=MyHoverLocation.X;
                    PosY-=MyHoverLocation.Y;
                    posx+=MyHoverLocation.X;
                    posy+=MyHoverLocation.Y;
                }
            }
            // The inset square and its shadow are drawn only when GetColorUAlpha(255, color)
            // differs from 0xffffffff. Otherwise the button is a single solid swatch.
            uint data_uint=GetColorUAlpha(255,item.Color);
            int data_posx=PosX+MyButtonAlphaRect.X;
            int data_posy=PosY+MyButtonAlphaRect.Y;
            int data_width=MyButtonAlphaRect.Width;
            int data_height=MyButtonAlphaRect.Height;
            // The floating drag copy uses a translucent shadow through FillRectangleAlpha. Grid
            // buttons use the solid MyShadowColor.
            if(UseMove){
                FillRectangleAlpha(posx+MyShadowLocation.X,posy+MyShadowLocation.Y,sizex,sizey,0x20000000);
                if(data_uint!=0xffffffff){
                    FillRectangleAlpha(posx+MyButtonAlphaRect.X+MyShadowLocation.X,
                        posy+MyButtonAlphaRect.Y+MyShadowLocation.Y,data_width,data_height,0x20000000);
                }
            }else{
                FillRectangle(posx+MyShadowLocation.X,posy+MyShadowLocation.Y,sizex,sizey,MyShadowColor);
                if(data_uint!=0xffffffff){
                    FillRectangle(posx+MyButtonAlphaRect.X+MyShadowLocation.X,
                        posy+MyButtonAlphaRect.Y+MyShadowLocation.Y,data_width,data_height,MyShadowColor);
                }
            }
            // The main swatch shows the color after GetColorChangedAlpha with 255. Its border
            // comes from GetColorReferenceAlways with -16 applied to that value.
            uint data_uint2=GetColorChangedAlpha(item.Color,255);
            FillRectangle(PosX,PosY,sizex,sizey,data_uint2);
            DrawBorderLine(PosX,PosY,sizex,sizey,MyBorderSize,MyBorderSize,MyBorderSize,MyBorderSize,
                GetColorReferenceAlways(data_uint2,-16));
            if(data_uint!=0xffffffff){
                FillRectangle(data_posx,data_posy,data_width,data_height,data_uint);
                DrawBorderLine(data_posx,data_posy,data_width,data_height,MyBorderSize,MyBorderSize,MyBorderSize,MyBorderSize,GetColorReferenceAlways(data_uint,-16));
            }
            // In multi-select mode the mark follows UserSelect or Select, depending on
            // MyUseUserSelect. In single-select mode it marks only MySelectIndex.
            if(MyUseMultiSelect){
                if(MyUseUserSelect){
                    if(item.UserSelect){
                        DrawImageAlpha(PosX+MyButtonSelectLocation.X,PosY+MyButtonSelectLocation.Y,
                            MySymbolImageSize.Width,MySymbolImageSize.Height,MySymbolImage,0,0);
                    }
                }else{
                    if(item.Select){
                        DrawImageAlpha(PosX+MyButtonSelectLocation.X,PosY+MyButtonSelectLocation.Y,
                            MySymbolImageSize.Width,MySymbolImageSize.Height,MySymbolImage,0,0);
                    }
                }
            }else{
                if(MySelectIndex==Index){
                    DrawImageAlpha(PosX+MyButtonSelectLocation.X,PosY+MyButtonSelectLocation.Y,
                        MySymbolImageSize.Width,MySymbolImageSize.Height,MySymbolImage,0,0);
                }
            }
        }
        private void DrawButtonColorArray(bool UseMove,int PosX,int PosY,int Index){
            // Same placeholder rule as DrawButtonColor, sized to the array cell.
            if(!UseMove&&MyMoveIndex==Index){
                FillRectangle(PosX+2,PosY+2,MyButtonArraySize.Width+MyButtonPadding.Horizontal-4,
                    MyButtonArraySize.Height+MyButtonPadding.Vertical-4,0xffe8f0ff);
                DrawBorderLine(PosX+2,PosY+2,MyButtonArraySize.Width+MyButtonPadding.Horizontal-4,
                    MyButtonArraySize.Height+MyButtonPadding.Vertical-4,
                    MyBorderSize,MyBorderSize,MyBorderSize,MyBorderSize,0xffc0d0ff);
                return;
            }
            WelsaTroPaletteColorArray item=MyColorArrayList[Index];
            PosX+=MyButtonPadding.Left;
            PosY+=MyButtonPadding.Top;
            int sizex=MyButtonArraySize.Width;
            int sizey=MyButtonArraySize.Height;
            int posx=PosX;
            int posy=PosY;
            if(MyHoverIndex==Index){
                if(MyMouseDown){
                    PosX+=MyHoverLocation.X;
                    PosY+=MyHoverLocation.Y;
                    posx-=MyHoverLocation.X;
                    posy-=MyHoverLocation.Y;
                }else{
                    PosX-=MyHoverLocation.X;
                    PosY-=MyHoverLocation.Y;
                    posx+=MyHoverLocation.X;
                    posy+=MyHoverLocation.Y;
                }
            }
            if(UseMove){
                FillRectangleAlpha(posx+MyShadowLocation.X,posy+MyShadowLocation.Y,sizex,sizey,0x20000000);
            }else{
                FillRectangle(posx+MyShadowLocation.X,posy+MyShadowLocation.Y,sizex,sizey,MyShadowColor);
            }
            // Each pixel column samples the array proportionally. With a 50-pixel strip, lastX is
            // 49; for a 256-entry array, lastIndex is 255. Column 0 reads entry 0, column 24 reads
            // 24*255/49 = 124, and column 49 reads entry 255. A one-entry array fills every column
            // with entry 0.
            int lastIndex=item.ColorArray.Length-1;
            int lastX=sizex-1;
            // Arrays with alpha get a band MyAlphaHeight high on top showing the GetColorUAlpha
            // value. The rest of the height shows the color from GetColorChangedAlpha with 255.
            if(item.HasAlpha){
                for(int i=0;i<=lastX;i++){
                    uint data_uint=item.ColorArray[i*lastIndex/lastX];
                    uint data_uint2=GetColorUAlpha(255,data_uint);
                    DrawLineY(PosX+i,PosY,MyAlphaHeight,data_uint2);
                    data_uint=GetColorChangedAlpha(data_uint,255);
                    DrawLineY(PosX+i,PosY+MyAlphaHeight,sizey-MyAlphaHeight,data_uint);
                }
            }else{
                for(int i=0;i<=lastX;i++){
                    DrawLineY(PosX+i,PosY,sizey,item.ColorArray[i*lastIndex/lastX]);
                }
            }
            // The frame is drawn one border width outside the strip on every side, so it does not
            // cover the first and last columns.
            DrawBorderLine(PosX-MyBorderSize,PosY-MyBorderSize,sizex+MyBorderSize*2,sizey+MyBorderSize*2,
                MyBorderSize,MyBorderSize,MyBorderSize,MyBorderSize,0xff808080);
            //*****
            if(MyUseMultiSelect){
                // The mark sits at the array offset; the same select rules apply as for plain
                // colors.
                if(MyUseUserSelect?item.UserSelect:item.Select){
                    DrawImageAlpha(PosX+MyButtonArraySelectLocation.X,PosY+MyButtonArraySelectLocation.Y,
                        MySymbolImageSize.Width,MySymbolImageSize.Height,MySymbolImage,0,0);
                }
            }else{
                if(MySelectIndex==Index){
                    DrawImageAlpha(PosX+MyButtonArraySelectLocation.X,PosY+MyButtonArraySelectLocation.Y,
                        MySymbolImageSize.Width,MySymbolImageSize.Height,MySymbolImage,0,0);
                }
            }
        }
        private void DrawButtonAlpha(bool UseMove,int PosX,int PosY,int Index){
            // Same placeholder rule as DrawButtonColor, sized to the plain cell.
            if(!UseMove&&MyMoveIndex==Index){
                FillRectangle(PosX+2,PosY+2,MyButtonSize.Width+MyButtonPadding.Horizontal-4,
                    MyButtonSize.Height+MyButtonPadding.Vertical-4,0xffe8f0ff);
                DrawBorderLine(PosX+2,PosY+2,MyButtonSize.Width+MyButtonPadding.Horizontal-4,
                    MyButtonSize.Height+MyButtonPadding.Vertical-4,
                    MyBorderSize,MyBorderSize,MyBorderSize,MyBorderSize,0xffc0d0ff);
                return;
            }
            WelsaTroPaletteAlpha item=MyAlphaList[Index];
            PosX+=MyButtonPadding.Left;
            PosY+=MyButtonPadding.Top;
            int sizex=MyButtonSize.Width;
            int sizey=MyButtonSize.Height;
            int posx=PosX;
            int posy=PosY;
            if(MyHoverIndex==Index){
                if(MyMouseDown){
                    PosX+=MyHoverLocation.X;
                    PosY+=MyHoverLocation.Y;
                    posx-=MyHoverLocation.X;
                    posy-=MyHoverLocation.Y;
                }else{
                    PosX-=MyHoverLocation.X;
                    PosY-=MyHoverLocation.Y;
                    posx+=MyHoverLocation.X;
                    posy+=MyHoverLocation.Y;
                }
            }
            if(UseMove){
                FillRectangleAlpha(posx+MyShadowLocation.X,posy+MyShadowLocation.Y,sizex,sizey,0x20000000);
            }else{
                FillRectangle(posx+MyShadowLocation.X,posy+MyShadowLocation.Y,sizex,sizey,MyShadowColor);
            }
            // The swatch color comes from GetColorUFromAlpha with the item's alpha, and its border
            // from GetColorReferenceAlways with -16.
            uint data_uint=GetColorUFromAlpha(255,item.Alpha);
            FillRectangle(PosX,PosY,sizex,sizey,data_uint);
            DrawBorderLine(PosX,PosY,sizex,sizey,MyBorderSize,MyBorderSize,MyBorderSize,MyBorderSize,GetColorReferenceAlways(data_uint,-16));
            //*****
            if(MyUseMultiSelect){
                if(MyUseUserSelect){
                    if(item.UserSelect){
                        DrawImageAlpha(PosX+MyButtonSelectLocation.X,PosY+MyButtonSelectLocation.Y,
                            MySymbolImageSize.Width,MySymbolImageSize.Height,MySymbolImage,0,0);
                    }
                }else{
                    if(item.Select){
                        DrawImageAlpha(PosX+MyButtonSelectLocation.X,PosY+MyButtonSelectLocation.Y,
                            MySymbolImageSize.Width,MySymbolImageSize.Height,MySymbolImage,0,0);
                    }
                }
            }else{
                if(MySelectIndex==Index){
                    DrawImageAlpha(PosX+MyButtonSelectLocation.X,PosY+MyButtonSelectLocation.Y,
                        MySymbolImageSize.Width,MySymbolImageSize.Height,MySymbolImage,0,0);
                }
            }
        }
        private void DrawButtonAlphaArray(bool UseMove,int PosX,int PosY,int Index){
            // Same placeholder rule as the other draw methods, sized to the array cell.
            if(!UseMove&&MyMoveIndex==Index){
                FillRectangle(PosX+2,PosY+2,MyButtonArraySize.Width+MyButtonPadding.Horizontal-4,
                    MyButtonArraySize.Height+MyButtonPadding.Vertical-4,0xffe8f0ff);
                DrawBorderLine(PosX+2,PosY+2,MyButtonArraySize.Width+MyButtonPadding.Horizontal-4,
                    MyButtonArraySize.Height+MyButtonPadding.Vertical-4,
                    MyBorderSize,MyBorderSize,MyBorderSize,MyBorderSize,0xffc0d0ff);
                return;
            }
            WelsaTroPaletteAlphaArray item=MyAlphaArrayList[Index];
            PosX+=MyButtonPadding.Left;
            PosY+=MyButtonPadding.Top;
            int sizex=MyButtonArraySize.Width;
            int sizey=MyButtonArraySize.Height;
            int posx=PosX;
            int posy=PosY;
            if(MyHoverIndex==Index){
                if(MyMouseDown){
                    PosX+=MyHoverLocation.X;
                    PosY+=MyHoverLocation.Y;
                    posx-=MyHoverLocation.X;
                    posy-=MyHoverLocation.Y;
                }else{
                    PosX-=MyHoverLocation.X;
                    PosY-=MyHoverLocation.Y;
                    posx+=MyHoverLocation.X;
                    posy+=MyHoverLocation.Y;
                }
            }
            if(UseMove){
                FillRectangleAlpha(posx+MyShadowLocation.X,posy+MyShadowLocation.Y,sizex,sizey,0x20000000);
            }else{
                FillRectangle(posx+MyShadowLocation.X,posy+MyShadowLocation.Y,sizex,sizey,MyShadowColor);
            }
            // Each column maps to an entry by i*lastIndex/lastX, the same proportional sampling as
            // color arrays, turned into a color by GetColorUFromAlpha.
            int lastIndex=item.AlphaArray.Length-1;
            int lastX=sizex-1;
            for(int i=0;i<=lastX;i++){
                uint data_uint=GetColorUFromAlpha(255,item.AlphaArray[i*lastIndex/lastX]);
                DrawLineY(PosX+i,PosY,sizey,data_uint);
            }
            // Frame and select mark are drawn as in DrawButtonColorArray.
            DrawBorderLine(PosX-MyBorderSize,PosY-MyBorderSize,sizex+MyBorderSize*2,sizey+MyBorderSize*2,
                MyBorderSize,MyBorderSize,MyBorderSize,MyBorderSize,0xff808080);
            //*****
            if(MyUseMultiSelect){
                if(MyUseUserSelect?item.UserSelect:item.Select){
                    DrawImageAlpha(PosX+MyButtonArraySelectLocation.X,PosY+MyButtonArraySelectLocation.Y,
                        MySymbolImageSize.Width,MySymbolImageSize.Height,MySymbolImage,0,0);
                }
            }else{
                if(MySelectIndex==Index){
                    DrawImageAlpha(PosX+MyButtonArraySelectLocation.X,PosY+MyButtonArraySelectLocation.Y,
                        MySymbolImageSize.Width,MySymbolImageSize.Height,MySymbolImage,0,0);
                }
            }
        }
        //********
        private void DrawListColor(){
            // Paints only the visible rows of plain colors, then the tool strip on top. The drawn
            // positions must match the scaled column mapping in GetHoverIndexColor.
            if(MyColorList==null){
                return;
            }
            int scroll_posx=ScrollPosX;
            int scroll_posy=ScrollPosY;
            int scroll_width=ClientWidth;
            int scroll_height=ClientHeight;
            int button_single_width=MyButtonSize.Width+MyButtonPadding.Horizontal;
            int button_single_height=MyButtonSize.Height+MyButtonPadding.Vertical;
            int button_step_x=-scroll_posx+MyBorderPadding.Left;
            // Columns are spread evenly so the first touches the left border and the last ends at
            // the right border. Width 300, border 15 and cell 30 give 255 pixels of travel. Over 9
            // columns (8 gaps), column 8 starts at 255 and ends at 285.
            int count_value=scroll_width-MyBorderPadding.Horizontal-button_single_width;
            // First row that can be visible. A scroll of 100, a top border of 12 and 30-pixel rows
            // give 88/30 = row 2, which starts at 12-100+60 = -28, partly above the top edge.
            int value_sdata=(scroll_posy-MyBorderPadding.Top)/button_single_height;
            if(value_sdata<0){
                value_sdata=0;
            }
            //*****
            int button_posx;
            int button_posy=MyBorderPadding.Top-scroll_posy+value_sdata*button_single_height;
            int index;
            int value1=MyColorList.Count;
            // With one column the divisor becomes 1. Since column is always 0, that button simply
            // sits at the left edge and nothing is divided by zero.
            int value2=MyColumnCount>1?MyColumnCount-1:1;
            for(int row=value_sdata;row<MyRowCount;row++){
                for(int column=0;column<MyColumnCount;column++){
                    index=row*MyColumnCount+column;
                    // The last row may be short, so drawing stops at the list's count.
                    if(index>=value1){
                        break;
                    }
                    button_posx=button_step_x+column*count_value/value2;
                    DrawButtonColor(false,button_posx,button_posy,index);
                }
                button_posy+=button_single_height;
                // Stops once the next row would start below the client area.
                if(button_posy>=scroll_height){
                    break;
                }
            }
            //tool button
            if(MyShowToolButton){
                // Drawn after the grid so the strip covers any buttons under it, matching the
                // strip-first order of the hit-test.
                DrawToolButtonStrip();
            }
        }
        private void DrawListColorArray(){
            // Paints visible color array rows in the same way as DrawListColor, with the array
            // cell size.
            if(MyColorArrayList==null){
                return;
            }
            int scroll_posx=ScrollPosX;
            int scroll_posy=ScrollPosY;
            int scroll_width=ClientWidth;
            int scroll_height=ClientHeight;
            int button_single_width=MyButtonArraySize.Width+MyButtonPadding.Horizontal;
            int button_single_height=MyButtonArraySize.Height+MyButtonPadding.Vertical;
            int button_step_x=-scroll_posx+MyBorderPadding.Left;
            // The even spread of columns uses the array cell width, matching the array hit-test.
            int count_value=scroll_width-MyBorderPadding.Horizontal-button_single_width;
            int value_sdata=(scroll_posy-MyBorderPadding.Top)/button_single_height;
            if(value_sdata<0){
                value_sdata=0;
            }
            //*****
            int button_posx;
            int button_posy=MyBorderPadding.Top-scroll_posy+value_sdata*button_single_height;
            int index;
            int value1=MyColorArrayList.Count;
            int value2=MyColumnCount>1?MyColumnCount-1:1;
            for(int row=value_sdata;row<MyRowCount;row++){
                for(int column=0;column<MyColumnCount;column++){
                    index=row*MyColumnCount+column;
                    if(index>=value1){
                        break;
                    }
                    button_posx=button_step_x+column*count_value/value2;
                    DrawButtonColorArray(false,button_posx,button_posy,index);
                }
                button_posy+=button_single_height;
                if(button_posy>=scroll_height){
                    break;
                }
            }
            //tool button
            if(MyShowToolButton){
                DrawToolButtonStrip();
            }
        }
        private void DrawListAlpha(){
            // Paints visible alpha rows in the same way as DrawListColor.
            if(MyAlphaList==null){
                return;
            }
            int scroll_posx=ScrollPosX;
            int scroll_posy=ScrollPosY;
            int scroll_width=ClientWidth;
            int scroll_height=ClientHeight;
            int button_single_width=MyButtonSize.Width+MyButtonPadding.Horizontal;
            int button_single_height=MyButtonSize.Height+MyButtonPadding.Vertical;
            int button_step_x=-scroll_posx+MyBorderPadding.Left;
            int count_value=scroll_width-MyBorderPadding.Horizontal-button_single_width;
            int value_sdata=(scroll_posy-MyBorderPadding.Top)/button_single_height;
            if(value_sdata<0){
                value_sdata=0;
            }
            //*****
            int button_posx;
            int button_posy=MyBorderPadding.Top-scroll_posy+value_sdata*button_single_height;
            int index;
            int value1=MyAlphaList.Count;
            int value2=MyColumnCount>1?MyColumnCount-1:1;
            for(int row=value_sdata;row<MyRowCount;row++){
                for(int column=0;column<MyColumnCount;column++){
                    index=row*MyColumnCount+column;
                    if(index>=value1){
                        break;
                    }
                    button_posx=button_step_x+column*count_value/value2;
                    DrawButtonAlpha(false,button_posx,button_posy,index);
                }
                button_posy+=button_single_height;
                if(button_posy>=scroll_height){
                    break;
                }
            }
            //tool button
            if(MyShowToolButton){
                DrawToolButtonStrip();
            }
        }
        private void DrawListAlphaArray(){
            // Paints visible alpha array rows in the same way as DrawListColorArray.
            if(MyAlphaArrayList==null){
                return;
            }
            int scroll_posx=ScrollPosX;
            int scroll_posy=ScrollPosY;
            int scroll_width=ClientWidth;
            int scroll_height=ClientHeight;
            int button_single_width=MyButtonArraySize.Width+MyButtonPadding.Horizontal;
            int button_single_height=MyButtonArraySize.Height+MyButtonPadding.Vertical;
            int button_step_x=-scroll_posx+MyBorderPadding.Left;
            int count_value=scroll_width-MyBorderPadding.Horizontal-button_single_width;
            int value_sdata=(scroll_posy-MyBorderPadding.Top)/button_single_height;
            if(value_sdata<0){
                value_sdata=0;
            }
            //*****
            int button_posx;
            int button_posy=MyBorderPadding.Top-scroll_posy+value_sdata*button_single_height;
            int index;
            int value1=MyAlphaArrayList.Count;
            int value2=MyColumnCount>1?MyColumnCount-1:1;
            for(int row=value_sdata;row<MyRowCount;row++){
                for(int column=0;column<MyColumnCount;column++){
                    index=row*MyColumnCount+column;
                    if(index>=value1){
                        break;
                    }
                    button_posx=button_step_x+column*count_value/value2;
                    DrawButtonAlphaArray(false,button_posx,button_posy,index);
                }
                button_posy+=button_single_height;
                if(button_posy>=scroll_height){
                    break;
                }
            }
            //tool button
            if(MyShowToolButton){
                DrawToolButtonStrip();
            }
        }
        //****************************
        protected override void OnClientResize(){
            // Records the new display size and lays out again, so the column count follows the
            // width.
            MyWidth=MyDisplayRect.Width;
            MyHeight=MyDisplayRect.Height;
            UpdateList();
        }
        protected override void OnClientPaint(){
            // Clears to the background, then draws the list for the current mode. The
            // mode-specific draw method adds the tool strip if enabled.
            FillBackground(MyBackColor);
            if(MyShowAlpha){
                if(MyShowArray){
                    DrawListAlphaArray();
                }else{
                    DrawListAlpha();
                }
            }else{
                if(MyShowArray){
                    DrawListColorArray();
                }else{
                    DrawListColor();
                }
            }
        }
        protected override void OnClientMouseMove(bool Activated){
            // Runs a hit-test on every move. Tips, the cursor and the repaint change only when the
            // hovered target changes.
            int index=GetHoverIndex();
            // For an unchanged target, nothing happens unless Activated is set. In that case the
            // tip is hidden and the default cursor is restored.
            if(MyHoverIndex==index){
                if(!Activated){
                    return;
                }
                TDTipWindow.HideTip();
                MyDevice.Cursor=Cursors.Default;
                return;
            }
            // The new target is stored before the tip is shown, because ShowButtonTip reads
            // MyHoverRect from this hit-test.
            MyHoverIndex=index;
            if(Activated){
                TDTipWindow.HideTip();
            }
            if(index==Index_Nothing){
                MyDevice.Cursor=Cursors.Default;
            }else{
                // Each tool button shows its own tip text. A grid item shows no tip, and any tip
                // still open is hidden when Activated is false.
                switch(index){
                    case Index_Insert:
                        ShowButtonTip(0);
                        break;
                    case Index_Copy:
                        ShowButtonTip(1);
                        break;
                    case Index_Remove:
                        ShowButtonTip(2);
                        break;
                    default:
                        if(!Activated){
                            TDTipWindow.HideTip();
                        }
                        break;
                }
                // Any hit, item or tool button, shows the hand cursor.
                MyDevice.Cursor=Cursors.Hand;
            }
            UpdatePaint(false);
        }
        protected override void OnClientMouseLeave(){
            // Leaving clears the hover so no button stays raised. A repaint happens only if
            // something was hovered.
            if(MyHoverIndex==Index_Nothing){
                return;
            }
            MyHoverIndex=Index_Nothing;
            UpdatePaint(false);
        }
        protected override void OnClientMouseMoveDown(){
            // Drag tracking needs a left press in progress and reordering enabled by UseMove.
            if(!MyMouseDown||!MyUseMove){
                return;
            }
            if(MyShowAlpha){
                if(MyShowArray){
                    MouseMoveDownAlphaArray();
                }else{
                    MouseMoveDownAlpha();
                }
            }else{
                if(MyShowArray){
                    MouseMoveDownColorArray();
                }else{
                    MouseMoveDownColor();
                }
            }
        }
        protected override void OnClientMouseDown(MouseButtons Button){
            // Only the left button starts a press. Other buttons leave MyMouseDown false, and the
            // release handler then ignores them.
            if(Button!=MouseButtons.Left){
                return;
            }
            MyMouseDown=true;
            // Any open tip is hidden as soon as the press begins.
            TDTipWindow.HideTip();
            if(MyShowAlpha){
                if(MyShowArray){
                    MouseDownAlphaArray();
                }else{
                    MouseDownAlpha();
                }
            }else{
                if(MyShowArray){
                    MouseDownColorArray();
                }else{
                    MouseDownColor();
                }
            }
        }
        protected override void OnClientMouseUp(MouseButtons Button){
            // Acts only if a left press was registered. It then clears the flag before
            // dispatching, so the release is handled once.
            if(!MyMouseDown){
                return;
            }
            MyMouseDown=false;
            if(MyShowAlpha){
                if(MyShowArray){
                    MouseUpAlphaArray();
                }else{
                    MouseUpAlpha();
                }
            }else{
                if(MyShowArray){
                    MouseUpColorArray();
                }else{
                    MouseUpColor();
                }
            }
        }
        protected override void OnScrollChanged(bool AutoScroll){
            // While a button is held and the base class scrolls on its own, the drag is
            // re-evaluated. The drop slot then follows the content moving under a still cursor.
            if(!MyMouseDown||!AutoScroll){
                return;
            }
            if(MyShowAlpha){
                if(MyShowArray){
                    MouseMoveDownAlphaArray();
                }else{
                    MouseMoveDownAlpha();
                }
            }else{
                if(MyShowArray){
                    MouseMoveDownColorArray();
                }else{
                    MouseMoveDownColor();
                }
            }
        }
        protected override void OnScrollPosXChanged(bool AutoScroll){
            // Same re-evaluation for automatic horizontal scrolling during a press.
            if(!MyMouseDown||!AutoScroll){
                 return;
            }
            if(MyShowAlpha){
                if(MyShowArray){
                    MouseMoveDownAlphaArray();
                }else{
                    MouseMoveDownAlpha();
                }
            }else{
                if(MyShowArray){
                    MouseMoveDownColorArray();
                }else{
                    MouseMoveDownColor();
                }
            }
        }
        protected override void OnScrollPosYChanged(bool AutoScroll){
            // Same re-evaluation for automatic vertical scrolling during a press.
            if(!MyMouseDown||!AutoScroll){
                 return;
            }
            if(MyShowAlpha){
                if(MyShowArray){
                    MouseMoveDownAlphaArray();
                }else{
                    MouseMoveDownAlpha();
                }
            }else{
                if(MyShowArray){
                    MouseMoveDownColorArray();
                }else{
                    MouseMoveDownColor();
                }
            }
        }
        protected override void OnClipboardChanged(){
            // Each of the four formats is checked separately. The control is redrawn only when a
            // flag actually flips, so the insert button appears or disappears in the mode that
            // uses it.
            if(Clipboard.ContainsData("TDPaletteColor")){
                if(!MyInsertColor){
                    MyInsertColor=true;
                    DrawControl();
                }
            }else{
                if(MyInsertColor){
                    MyInsertColor=false;
                    DrawControl();
                }
            }
            if(Clipboard.ContainsData("TDPaletteColorArray")){
                if(!MyInsertColorArray){
                    MyInsertColorArray=true;
                    DrawControl();
                }
            }else{
                if(MyInsertColorArray){
                    MyInsertColorArray=false;
                    DrawControl();
                }
            }
            if(Clipboard.ContainsData("TDPaletteAlpha")){
                if(!MyInsertAlpha){
                    MyInsertAlpha=true;
                    DrawControl();
                }
            }else{
                if(MyInsertAlpha){
                    MyInsertAlpha=false;
                    DrawControl();
                }
            }
            if(Clipboard.ContainsData("TDPaletteAlphaArray")){
                if(!MyInsertAlphaArray){
                    MyInsertAlphaArray=true;
                    DrawControl();
                }
            }else{
                if(MyInsertAlphaArray){
                    MyInsertAlphaArray=false;
                    DrawControl();
                }
            }
        }
        //****************************
        public bool UseMultiSelect{
            // The setter only stores the flag. Switching modes does not clear MySelectIndex,
            // MySelectList or the items' selection flags.
            get{
                return MyUseMultiSelect;
            }
            set{
                MyUseMultiSelect=value;
            }
        }
        public bool UseUserSelect{
            // Only affects the multi-select click path and which flag is drawn as the mark.
            get{
                return MyUseUserSelect;
            }
            set{
                MyUseUserSelect=value;
            }
        }
        public bool UseMove{
            // Off disables drag tracking in OnClientMouseMoveDown. Clicks still select.
            get{
                return MyUseMove;
            }
            set{
                MyUseMove=value;
            }
        }
        public bool ShowAlpha{
            // Changes which list is shown, but the setter does no layout or repaint. The column
            // count stays stale until UpdateList or a resize runs.
            get{
                return MyShowAlpha;
            }
            set{
                MyShowAlpha=value;
            }
        }
        public bool ShowArray{
            // The same applies as for ShowAlpha: the array mode changes the cell size, so
            // UpdateList is needed before the counts match.
            get{
                return MyShowArray;
            }
            set{
                MyShowArray=value;
            }
        }
        public bool ShowToolButton{
            // A drag saves and restores this flag, so setting it during a drag may be overwritten
            // on release.
            get{
                return MyShowToolButton;
            }
            set{
                MyShowToolButton=value;
            }
        }
        public Size Size{
            // The display size recorded at the last OnClientResize.
            get{
                return new Size(MyWidth,MyHeight);
            }
        }
        //****************************
        public void InstallArgs(WelsaTroPaletteArgs Args){
            // A null Args drops every collection, and the draw and hit-test methods then treat the
            // control as empty. The collections are kept by reference, so changes made here are
            // visible to the owner of Args. No layout or repaint happens here.
            if(Args==null){
                MyColorDictionary=null;
                MyColorArrayDictionary=null;
                MyAlphaDictionary=null;
                MyAlphaArrayDictionary=null;
                MyColorList=null;
                MyColorArrayList=null;
                MyAlphaList=null;
                MyAlphaArrayList=null;
                return;
            }
            MyColorDictionary=Args.ColorDictionary;
            MyColorArrayDictionary=Args.ColorArrayDictionary;
            MyAlphaDictionary=Args.AlphaDictionary;
            MyAlphaArrayDictionary=Args.AlphaArrayDictionary;
            MyColorList=Args.ColorList;
            MyColorArrayList=Args.ColorArrayList;
            MyAlphaList=Args.AlphaList;
            MyAlphaArrayList=Args.AlphaArrayList;
        }
        public void ClearSelectIndex(bool Paint){
            // Affects only the single-select index. Multi-select flags and MySelectList are left
            // as they are.
            if(MySelectIndex==Index_Nothing){
                return;
            }
            MySelectIndex=Index_Nothing;
            if(Paint){
                UpdatePaint(false);
            }
        }
        public void SetSelectColor(bool Visible,bool Paint,uint Color){
            // Works only in plain color mode. A color not in the palette clears the selection, and
            // a color already selected changes nothing.
            if(MyShowAlpha||MyShowArray){
                return;
            }
            WelsaTroPaletteColor item;
            if(!MyColorDictionary.TryGetValue(Color,out item)){
                if(MySelectIndex==Index_Nothing){
                    return;
                }
                MySelectIndex=Index_Nothing;
                if(Paint){
                    UpdatePaint(false);
                }
                return;
            }
            int index=MyColorList.IndexOf(item);
            if(MySelectIndex==index){
                return;
            }
            MySelectIndex=index;
            if(Visible){
                // Centers the row vertically. With client height 200, 30-pixel rows and a top
                // border of 12, the offset is (200-30)/2-12 = 73. Row 5 then scrolls to 150-73 =
                // 77, which puts its top at 12+150-77 = 85 = (200-30)/2.
                int row=MySelectIndex/MyColumnCount;
                int offset=(ClientHeight-MyButtonSize.Height-MyButtonPadding.Vertical)/2-MyBorderPadding.Top;
                ScrollPosY=row*(MyButtonSize.Height+MyButtonPadding.Vertical)-offset;
            }
            if(Paint){
                UpdatePaint(false);
            }
        }
        public void SetSelectAlpha(bool Visible,bool Paint,byte Alpha){
            // Works only in single-alpha mode. Lookup, clearing and centering follow
            // SetSelectColor.
            if(!MyShowAlpha||MyShowArray){
                return;
            }
            WelsaTroPaletteAlpha item;
            if(!MyAlphaDictionary.TryGetValue(Alpha,out item)){
                if(MySelectIndex==Index_Nothing){
                    return;
                }
                MySelectIndex=Index_Nothing;
                if(Paint){
                    UpdatePaint(false);
                }
                return;
            }
            int index=MyAlphaList.IndexOf(item);
            if(MySelectIndex==index){
                return;
            }
            MySelectIndex=index;
            if(Visible){
                int row=MySelectIndex/MyColumnCount;
                // The offset uses the plain cell height, the same as color rows.
                int offset=(ClientHeight-MyButtonSize.Height-MyButtonPadding.Vertical)/2-MyBorderPadding.Top;
                ScrollPosY=row*(MyButtonSize.Height+MyButtonPadding.Vertical)-offset;
            }
            if(Paint){
                UpdatePaint(false);
            }
        }
        public void SetSelectColorArray(bool Visible,bool Paint,uint[] ColorArray){
            // Works only in color array mode. The group is found by the first element of the given
            // array, then an exact IsEqual match is searched for within it.
            if(MyShowAlpha||!MyShowArray){
                return;
            }
            List<WelsaTroPaletteColorArray> list;
            if(!MyColorArrayDictionary.TryGetValue(ColorArray[0],out list)){
                if(MySelectIndex==Index_Nothing){
                    return;
                }
                MySelectIndex=Index_Nothing;
                if(Paint){
                    UpdatePaint(false);
                }
                return;
            }
            WelsaTroPaletteColorArray item=null;
            foreach(WelsaTroPaletteColorArray data in list){
                if(data.IsEqual(ColorArray)){
                    item=data;
                    break;
                }
            }
            // A group that exists but holds no matching array is treated like a missing color: the
            // selection is cleared.
            if(item==null){
                if(MySelectIndex==Index_Nothing){
                    return;
                }
                MySelectIndex=Index_Nothing;
                if(Paint){
                    UpdatePaint(false);
                }
                return;
            }
            int index=MyColorArrayList.IndexOf(item);
            if(MySelectIndex==index){
                return;
            }
            MySelectIndex=index;
            if(Visible){
                int row=MySelectIndex/MyColumnCount;
                // Centering uses the array cell height, so array rows center correctly.
                int offset=(ClientHeight-MyButtonArraySize.Height-MyButtonPadding.Vertical)/2-MyBorderPadding.Top;
                ScrollPosY=row*(MyButtonArraySize.Height+MyButtonPadding.Vertical)-offset;
            }
            if(Paint){
                UpdatePaint(false);
            }
        }
        public void SetSelectAlphaArray(bool Visible,bool Paint,byte[] AlphaArray){
            // Works only in alpha array mode. The group is found by element 0, then IsEqual
            // searches within it, as in SetSelectColorArray.
            if(!MyShowAlpha||!MyShowArray){
                return;
            }
            List<WelsaTroPaletteAlphaArray> list;
            if(!MyAlphaArrayDictionary.TryGetValue(AlphaArray[0],out list)){
                if(MySelectIndex==Index_Nothing){
                    return;
                }
                MySelectIndex=Index_Nothing;
                if(Paint){
                    UpdatePaint(false);
                }
                return;
            }
            WelsaTroPaletteAlphaArray item=null;
            foreach(WelsaTroPaletteAlphaArray data in list){
                if(data.IsEqual(AlphaArray)){
                    item=data;
                    break;
                }
            }
            if(item==null){
                if(MySelectIndex==Index_Nothing){
                    return;
                }
                MySelectIndex=Index_Nothing;
                if(Paint){
                    UpdatePaint(false);
                }
                return;
            }
            int index=MyAlphaArrayList.IndexOf(item);
            if(MySelectIndex==index){
                return;
            }
            MySelectIndex=index;
            if(Visible){
                int row=MySelectIndex/MyColumnCount;
                int offset=(ClientHeight-MyButtonArraySize.Height-MyButtonPadding.Vertical)/2-MyBorderPadding.Top;
                ScrollPosY=row*(MyButtonArraySize.Height+MyButtonPadding.Vertical)-offset;
            }
            if(Paint){
                UpdatePaint(false);
            }
        }
        public void ClearSelectList(bool Paint){
            // Clears the Select flag on every listed item and empties the list. UserSelect flags
            // are left untouched.
            if(MySelectList.Count==0){
                return;
            }
            foreach(WelsaTroPaletteItem item in MySelectList){
                item.Select=false;
            }
            MySelectList.Clear();
            if(Paint){
                UpdatePaint(false);
            }
        }
        //*****
        public void UpdateList(){
            // Recomputes the layout for the current mode. Call it after InstallArgs, after
            // changing ShowAlpha or ShowArray, or after changing a list from outside.
            if(MyShowAlpha){
                if(MyShowArray){
                    UpdateListAlphaArray();
                }else{
                    UpdateListAlpha();
                }
            }else{
                if(MyShowArray){
                    UpdateListColorArray();
                }else{
                    UpdateListColor();
                }
            }
        }
    }
}
