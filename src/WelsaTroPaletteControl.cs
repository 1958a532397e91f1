using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using TDDraw;
using TDDrawUser;
using WelsaTro.Properties;

namespace WelsaTro{
    public class WelsaTroPaletteControl:TDScrollControl{
        private const int Symbol_Select=0;
        private const int Symbol_Remove=1;
        private const int Symbol_Copy=2;
        private const int Symbol_Insert=3;
        private const int Index_Nothing=-1;
        private const int Index_Remove=-2;
        private const int Index_Copy=-3;
        private const int Index_Insert=-4;
        public delegate void SelectHandler(bool Select,WelsaTroPaletteItem Item);
        public delegate void RemoveHandler(WelsaTroPaletteItem Item,List<WelsaTroPaletteItem> ItemList);
        public event SelectHandler SelectEvent;
        public event RemoveHandler RemoveEvent;
        public event SelectHandler MoveEvent;
        private uint MyBackColor;
        private uint MyShadowColor;
        private TDDrawColor MyButtonDrawColor;
        private bool MyMouseDown;
        private bool MyUseMultiSelect;
        private bool MyUseUserSelect;
        private bool MyUseMove;
        private bool MyMoveBegin;
        private bool MyMoveToolButton;
        private bool MyShowAlpha;
        private bool MyShowArray;
        private bool MyShowToolButton;
        private bool MyInsertColor;
        private bool MyInsertColorArray;
        private bool MyInsertAlpha;
        private bool MyInsertAlphaArray;
        private int MyHoverIndex;
        private int MySelectIndex;
        private int MyMoveIndex;
        private Point MyShadowLocation;
        private Point MyHoverLocation;
        private Point MyMouseDownLocation;
        private Padding MyButtonPadding;
        private Size MyButtonSize;
        private Size MyButtonArraySize;
        private Rectangle MyButtonAlphaRect;
        private Point MyButtonSelectLocation;
        private Point MyButtonArraySelectLocation;
        private Padding MyBorderPadding;
        private int MyBorderSize;
        private int MyAlphaHeight;
        private Padding MyToolButtonPadding;
        private Size MyToolButtonSize;
        private Point MyToolButtonSymbolLocation;
        private Point MyToolButtonRoundLocation;
        private TDDrawImage MySymbolImage;
        private Size MySymbolImageSize;
        private int MyColumnCount;
        private int MyRowCount;
        private int MyWidth;
        private int MyHeight;
        private List<WelsaTroPaletteItem> MySelectList;
        private Dictionary<uint,WelsaTroPaletteColor> MyColorDictionary;
        private Dictionary<uint,List<WelsaTroPaletteColorArray>> MyColorArrayDictionary;
        private Dictionary<byte,WelsaTroPaletteAlpha> MyAlphaDictionary;
        private Dictionary<byte,List<WelsaTroPaletteAlphaArray>> MyAlphaArrayDictionary;
        private List<WelsaTroPaletteColor> MyColorList;
        private List<WelsaTroPaletteColorArray> MyColorArrayList;
        private List<WelsaTroPaletteAlpha> MyAlphaList;
        private List<WelsaTroPaletteAlphaArray> MyAlphaArrayList;
        private String[] MyLanguage;
        private TDTipItem MyTipItem;
        private Rectangle MyHoverRect;
        //****************************
        public WelsaTroPaletteControl():base(){
            MyLanguage=WelsaTroLanguage.PicturePaintPaletteControlText;
            InstallMain();
            InstallColor();
        }
        private void InstallMain(){
            MyHoverIndex=Index_Nothing;
            MySelectIndex=Index_Nothing;
            MyMoveIndex=Index_Nothing;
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
            ButtonStepX=5;
            ButtonStepY=MyButtonSize.Height+MyButtonPadding.Vertical;
            WheelStepX=5;
            WheelStepY=MyButtonSize.Height+MyButtonPadding.Vertical;
            MySelectList=new List<WelsaTroPaletteItem>();
        }
        private void InstallColor(){
            MyBackColor=0xffffffff;
            MyShadowColor=0xffe0e0e0;
            MyButtonDrawColor=new TDDrawColor(TDDrawColorStyle.ColorDown,MyToolButtonSize.Height,
                TDDrawColor.GreenLight);
        }
        //****************************
        private void ShowButtonTip(int LanguageIndex){
            if(MyTipItem==null){
                MyTipItem=new TDTipItem();
            }
            MyTipItem.ScreenPoint=MyDevice.PointToScreen(MyDisplayRect.X+MyHoverRect.X,MyDisplayRect.Y+MyHoverRect.Y);
            MyTipItem.ScreenSize=MyHoverRect.Size;
            MyTipItem.Text=MyLanguage[LanguageIndex];
            TDTipWindow.ShowTip(MyTipItem,1000);
        }
        private void UpdateListColor(){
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
            MyColumnCount=(MyDisplayRect.Width-MyBorderPadding.Horizontal)/(MyButtonSize.Width+MyButtonPadding.Horizontal);
            if(MyColumnCount<=0){
                MyColumnCount=1;
            }
            MyRowCount=(MyColorList.Count+MyColumnCount-1)/MyColumnCount;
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
            if(MyColorList==null){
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
                    if(MyInsertColor&&px>=button_posx&&px<button_posx+button_single_width){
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
            if(MyColorList.Count==0){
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
            if(sdata>=MyColorList.Count){
                return Index_Nothing;
            }
            return sdata;
        }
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
            if(sdata>=MyColorArrayList.Count){
                return Index_Nothing;
            }
            return sdata;
        }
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
            MyMoveIndex=GetHoverIndexColor();
            UpdatePaint(false);
            DrawButtonColor(true,MyMouseLocation.X,MyMouseLocation.Y,MyHoverIndex);
        }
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
        private void MouseDownColorArray(){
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
            switch(MyHoverIndex){
                case Index_Nothing:
                    return;
                case Index_Insert://insert
                    uint[] temp_uint4;
                    uint temp_uint5;
                    WelsaTroPaletteColor temp_data5;
                    try{
                        temp_uint4=(uint[])Clipboard.GetData("TDPaletteColor");
                        foreach(uint data in temp_uint4){
                            temp_uint5=data;
                            if(MyColorDictionary.ContainsKey(temp_uint5)){
                                continue;
                            }
                            temp_data5=new WelsaTroPaletteColor(false,temp_uint5);
                            MyColorDictionary[temp_uint5]=temp_data5;
                            MyColorList.Add(temp_data5);
                        }
                    }catch(Exception){
                        break;
                    }
                    UpdateListColor();
                    ScrollPosY=ScrollMaxY;
                    break;
                case Index_Copy://copy
                    WelsaTroPaletteColor temp_data4;
                    uint[] temp_uint2;
                    int temp_int1;
                    try{
                        temp_uint2=new uint[MySelectList.Count];
                        for(temp_int1=0;temp_int1<MySelectList.Count;temp_int1++){
                            temp_data4=(WelsaTroPaletteColor)MySelectList[temp_int1];
                            temp_uint2[temp_int1]=temp_data4.Color;
                        }
                        Clipboard.SetData("TDPaletteColor",temp_uint2);
                    }catch(Exception){
                    }
                    break;
                case Index_Remove://remove
                    if(MyUseMultiSelect){
                        uint temp_uint3;
                        WelsaTroPaletteColor temp_data0;
                        foreach(WelsaTroPaletteItem temp_data1 in MySelectList){
                            temp_data0=(WelsaTroPaletteColor)temp_data1;
                            temp_uint3=temp_data0.Color;
                            MyColorDictionary.Remove(temp_uint3);
                            MyColorList.Remove(temp_data0);
                        }
                        UpdateListColor();
                        if(RemoveEvent!=null){
                            RemoveEvent(null,MySelectList);
                        }
                        MySelectList.Clear();
                    }else{
                        WelsaTroPaletteColor temp_data2;
                        temp_data2=MyColorList[MySelectIndex];
                        MyColorDictionary.Remove(temp_data2.Color);
                        MyColorList.Remove(temp_data2);
                        MySelectIndex=Index_Nothing;
                        UpdateListColor();
                        if(RemoveEvent!=null){
                            RemoveEvent(temp_data2,null);
                        }
                    }
                    break;
                default:
                    WelsaTroPaletteColor temp_data3;
                    temp_data3=MyColorList[MyHoverIndex];
                    if(MyMoveBegin){
                        if(MyMoveIndex==Index_Nothing){
                            MyColorList.RemoveAt(MyHoverIndex);
                            MyColorList.Add(temp_data3);
                        }else{
                            if(MyMoveIndex!=MyHoverIndex){
                                MyColorList.RemoveAt(MyHoverIndex);
                                MyColorList.Insert(MyMoveIndex,temp_data3);
                            }
                        }
                        //*****
                        MyMoveBegin=false;
                        MyMoveIndex=Index_Nothing;
                        MyShowToolButton=MyMoveToolButton;
                        AutoScrollTimer(false);
                        if(MoveEvent!=null){
                            MoveEvent(MyUseUserSelect?temp_data3.UserSelect:temp_data3.Select,temp_data3);
                        }
                    }else{
                        if(MyUseMultiSelect){
                            if(MyUseUserSelect){
                                temp_data3.UserSelect=!temp_data3.UserSelect;
                                if(SelectEvent!=null){
                                    SelectEvent(temp_data3.UserSelect,temp_data3);
                                }
                            }else{
                                temp_data3.Select=!temp_data3.Select;
                                if(temp_data3.Select){
                                    MySelectList.Add(temp_data3);
                                }else{
                                    MySelectList.Remove(temp_data3);
                                }
                                if(SelectEvent!=null){
                                    SelectEvent(temp_data3.Select,temp_data3);
                                }
                            }
                        }else{
                            MySelectIndex=MyHoverIndex;
                            if(SelectEvent!=null){
                                SelectEvent(true,temp_data3);
                            }
                        }
                    }
                    break;
            }
            UpdatePaint(false);
        }
        private void MouseUpColorArray(){
            switch(MyHoverIndex){
                case Index_Nothing:
                    return;
                case Index_Insert://insert
                    bool temp_bool1=false;
                    WelsaTroPaletteColorArray[] temp_array0;
                    WelsaTroPaletteColorArray temp_data8;
                    bool temp_bool2;
                    List<WelsaTroPaletteColorArray> temp_list0;
                    try{
                        temp_array0=(WelsaTroPaletteColorArray[])Clipboard.GetData("TDPaletteColorArray");
                        foreach(WelsaTroPaletteColorArray data in temp_array0){
                            temp_data8=data;
                            temp_bool2=true;
                            if(!MyColorArrayDictionary.TryGetValue(temp_data8.ColorBegin,out temp_list0)){
                                temp_list0=new List<WelsaTroPaletteColorArray>();
                                MyColorArrayDictionary[temp_data8.ColorBegin]=temp_list0;
                            }else{
                                foreach(WelsaTroPaletteColorArray temp_data9 in temp_list0){
                                    if(temp_data9.IsEqual(temp_data8.ColorArray)){
                                        temp_bool2=false;
                                        break;
                                    }
                                }
                            }
                            if(!temp_bool2){
                                continue;
                            }
                            MyColorArrayList.Add(temp_data8);
                            temp_list0.Add(temp_data8);
                            temp_bool1=true;
                        }
                    }catch(Exception){
                        break;
                    }
                    if(temp_bool1){
                        UpdateListColorArray();
                        ScrollPosY=ScrollMaxY;
                    }
                    break;
                case Index_Copy://copy
                    WelsaTroPaletteColorArray[] temp_array1;
                    int temp_int2;
                    try{
                        temp_array1=new WelsaTroPaletteColorArray[MySelectList.Count];
                        for(temp_int2=0;temp_int2<MySelectList.Count;temp_int2++){
                            temp_array1[temp_int2]=(WelsaTroPaletteColorArray)MySelectList[temp_int2];
                        }
                        Clipboard.SetData("TDPaletteColorArray",temp_array1);
                    }catch(Exception){
                    }
                    break;
                case Index_Remove://remove
                    if(MyUseMultiSelect){
                        WelsaTroPaletteColorArray temp_data4;
                        List<WelsaTroPaletteColorArray> temp_list4;
                        foreach(WelsaTroPaletteItem temp_data3 in MySelectList){
                            temp_data4=(WelsaTroPaletteColorArray)temp_data3;
                            temp_list4=MyColorArrayDictionary[temp_data4.ColorBegin];
                            temp_list4.Remove(temp_data4);
                            if(temp_list4.Count==0){
                                MyColorArrayDictionary.Remove(temp_data4.ColorBegin);
                            }
                            MyColorArrayList.Remove(temp_data4);
                        }
                        UpdateListColorArray();
                        if(RemoveEvent!=null){
                            RemoveEvent(null,MySelectList);
                        }
                        MySelectList.Clear();
                    }else{
                        WelsaTroPaletteColorArray temp_data5;
                        List<WelsaTroPaletteColorArray> temp_list5;
                        temp_data5=MyColorArrayList[MySelectIndex];
                        temp_list5=MyColorArrayDictionary[temp_data5.ColorBegin];
                        temp_list5.Remove(temp_data5);
                        if(temp_list5.Count==0){
                            MyColorArrayDictionary.Remove(temp_data5.ColorBegin);
                        }
                        MyColorArrayList.Remove(temp_data5);
                        MySelectIndex=Index_Nothing;
                        UpdateListColorArray();
                        if(RemoveEvent!=null){
                            RemoveEvent(temp_data5,null);
                        }
                    }
                    break;
                default:
                    WelsaTroPaletteColorArray temp_data6;
                    temp_data6=MyColorArrayList[MyHoverIndex];
                    if(MyMoveBegin){
                        if(MyMoveIndex==Index_Nothing){
                            MyColorArrayList.RemoveAt(MyHoverIndex);
                            MyColorArrayList.Add(temp_data6);
                        }else{
                            if(MyMoveIndex!=MyHoverIndex){
                                MyColorArrayList.RemoveAt(MyHoverIndex);
                                MyColorArrayList.Insert(MyMoveIndex,temp_data6);
                            }
                        }
                        //*****
                        MyMoveBegin=false;
                        MyMoveIndex=Index_Nothing;
                        MyShowToolButton=MyMoveToolButton;
                        AutoScrollTimer(false);
                        if(MoveEvent!=null){
                            MoveEvent(MyUseUserSelect?temp_data6.UserSelect:temp_data6.Select,temp_data6);
                        }
                    }else{
                        if(MyUseMultiSelect){
                            if(MyUseUserSelect){
                                temp_data6.UserSelect=!temp_data6.UserSelect;
                                if(SelectEvent!=null){
                                    SelectEvent(temp_data6.UserSelect,temp_data6);
                                }
                            }else{
                                temp_data6.Select=!temp_data6.Select;
                                if(temp_data6.Select){
                                    MySelectList.Add(temp_data6);
                                }else{
                                    MySelectList.Remove(temp_data6);
                                }
                                if(SelectEvent!=null){
                                    SelectEvent(temp_data6.Select,temp_data6);
                                }
                            }
                        }else{
                            MySelectIndex=MyHoverIndex;
                            if(SelectEvent!=null){
                                SelectEvent(true,temp_data6);
                            }
                        }
                    }
                    break;
            }
            UpdatePaint(false);
        }
        private void MouseUpAlpha(){
            switch(MyHoverIndex){
                case Index_Nothing:
                    return;
                case Index_Insert://insert
                    byte[] temp_array2;
                    byte temp_byte1;
                    WelsaTroPaletteAlpha temp_data13;
                    try{
                        temp_array2=(byte[])Clipboard.GetData("TDPaletteAlpha");
                        foreach(byte data in temp_array2){
                            temp_byte1=data;
                            if(MyAlphaDictionary.ContainsKey(temp_byte1)){
                                continue;
                            }
                            temp_data13=new WelsaTroPaletteAlpha(false,temp_byte1);
                            MyAlphaDictionary[temp_byte1]=temp_data13;
                            MyAlphaList.Add(temp_data13);
                        }
                    }catch(Exception){
                        break;
                    }
                    UpdateListAlpha();
                    ScrollPosY=ScrollMaxY;
                    break;
                case Index_Copy://copy
                    byte[] temp_array3;
                    int temp_int3;
                    try{
                        temp_array3=new byte[MySelectList.Count];
                        for(temp_int3=0;temp_int3<MySelectList.Count;temp_int3++){
                            temp_array3[temp_int3]=((WelsaTroPaletteAlpha)MySelectList[temp_int3]).Alpha;
                        }
                        Clipboard.SetData("TDPaletteAlpha",temp_array3);
                    }catch(Exception){
                    }
                    break;
                case Index_Remove://remove
                    if(MyUseMultiSelect){
                        byte temp_byte2;
                        WelsaTroPaletteAlpha temp_data12;
                        foreach(WelsaTroPaletteItem temp_data10 in MySelectList){
                            temp_data12=(WelsaTroPaletteAlpha)temp_data10;
                            temp_byte2=temp_data12.Alpha;
                            MyAlphaDictionary.Remove(temp_byte2);
                            MyAlphaList.Remove(temp_data12);
                        }
                        UpdateListAlpha();
                        if(RemoveEvent!=null){
                            RemoveEvent(null,MySelectList);
                        }
                        MySelectList.Clear();
                    }else{
                        WelsaTroPaletteAlpha temp_data11;
                        temp_data11=MyAlphaList[MySelectIndex];
                        MyAlphaDictionary.Remove(temp_data11.Alpha);
                        MyAlphaList.Remove(temp_data11);
                        MySelectIndex=Index_Nothing;
                        UpdateListAlpha();
                        if(RemoveEvent!=null){
                            RemoveEvent(temp_data11,null);
                        }
                    }
                    break;
                default:
                    WelsaTroPaletteAlpha temp_data14;
                    temp_data14=MyAlphaList[MyHoverIndex];
                    if(MyMoveBegin){
                        if(MyMoveIndex==Index_Nothing){
                            MyAlphaList.RemoveAt(MyHoverIndex);
                            MyAlphaList.Add(temp_data14);
                        }else{
                            if(MyMoveIndex!=MyHoverIndex){
                                MyAlphaList.RemoveAt(MyHoverIndex);
                                MyAlphaList.Insert(MyMoveIndex,temp_data14);
                            }
                        }
                        //*****
                        MyMoveBegin=false;
                        MyMoveIndex=Index_Nothing;
                        MyShowToolButton=MyMoveToolButton;
                        AutoScrollTimer(false);
                        if(MoveEvent!=null){
                            MoveEvent(MyUseUserSelect?temp_data14.UserSelect:temp_data14.Select,temp_data14);
                        }
                    }else{
                        if(MyUseMultiSelect){
                            if(MyUseUserSelect){
                                temp_data14.UserSelect=!temp_data14.UserSelect;
                                if(SelectEvent!=null){
                                    SelectEvent(temp_data14.UserSelect,temp_data14);
                                }
                            }else{
                                temp_data14.Select=!temp_data14.Select;
                                if(temp_data14.Select){
                                    MySelectList.Add(temp_data14);
                                }else{
                                    MySelectList.Remove(temp_data14);
                                }
                                if(SelectEvent!=null){
                                    SelectEvent(temp_data14.Select,temp_data14);
                                }
                            }
                        }else{
                            MySelectIndex=MyHoverIndex;
                            if(SelectEvent!=null){
                                SelectEvent(true,temp_data14);
                            }
                        }
                    }
                    break;
            }
            UpdatePaint(false);
        }
        private void MouseUpAlphaArray(){
            switch(MyHoverIndex){
                case Index_Nothing:
                    return;
                case Index_Insert://insert
                    bool temp_bool3=false;
                    WelsaTroPaletteAlphaArray[] temp_array4;
                    WelsaTroPaletteAlphaArray temp_data17;
                    bool temp_bool4;
                    List<WelsaTroPaletteAlphaArray> temp_list1;
                    try{
                        temp_array4=(WelsaTroPaletteAlphaArray[])Clipboard.GetData("TDPaletteAlphaArray");
                        foreach(WelsaTroPaletteAlphaArray data in temp_array4){
                            temp_data17=data;
                            temp_bool4=true;
                            if(!MyAlphaArrayDictionary.TryGetValue(temp_data17.AlphaBegin,out temp_list1)){
                                temp_list1=new List<WelsaTroPaletteAlphaArray>();
                                MyAlphaArrayDictionary[temp_data17.AlphaBegin]=temp_list1;
                            }else{
                                foreach(WelsaTroPaletteAlphaArray temp_data18 in temp_list1){
                                    if(temp_data18.IsEqual(temp_data17.AlphaArray)){
                                        temp_bool4=false;
                                        break;
                                    }
                                }
                            }
                            if(!temp_bool4){
                                continue;
                            }
                            MyAlphaArrayList.Add(temp_data17);
                            temp_list1.Add(temp_data17);
                            temp_bool3=true;
                        }
                    }catch(Exception){
                        break;
                    }
                    if(temp_bool3){
                        UpdateListAlphaArray();
                        ScrollPosY=ScrollMaxY;
                    }
                    break;
                case Index_Copy://copy
                    WelsaTroPaletteAlphaArray[] temp_array5;
                    int temp_int4;
                    try{
                        temp_array5=new WelsaTroPaletteAlphaArray[MySelectList.Count];
                        for(temp_int4=0;temp_int4<MySelectList.Count;temp_int4++){
                            temp_array5[temp_int4]=(WelsaTroPaletteAlphaArray)MySelectList[temp_int4];
                        }
                        Clipboard.SetData("TDPaletteAlphaArray",temp_array5);
                    }catch(Exception){
                    }
                    break;
                case Index_Remove://remove
                    if(MyUseMultiSelect){
                        WelsaTroPaletteAlphaArray temp_data16;
                        List<WelsaTroPaletteAlphaArray> temp_list3;
                        foreach(WelsaTroPaletteItem temp_data15 in MySelectList){
                            temp_data16=(WelsaTroPaletteAlphaArray)temp_data15;
                            temp_list3=MyAlphaArrayDictionary[temp_data16.AlphaBegin];
                            temp_list3.Remove(temp_data16);
                            if(temp_list3.Count==0){
                                MyAlphaArrayDictionary.Remove(temp_data16.AlphaBegin);
                            }
                            MyAlphaArrayList.Remove(temp_data16);
                        }
                        UpdateListAlphaArray();
                        if(RemoveEvent!=null){
                            RemoveEvent(null,MySelectList);
                        }
                        MySelectList.Clear();
                    }else{
                        WelsaTroPaletteAlphaArray temp_data19;
                        List<WelsaTroPaletteAlphaArray> temp_list2;
                        temp_data19=MyAlphaArrayList[MySelectIndex];
                        temp_list2=MyAlphaArrayDictionary[temp_data19.AlphaBegin];
                        temp_list2.Remove(temp_data19);
                        if(temp_list2.Count==0){
                            MyAlphaArrayDictionary.Remove(temp_data19.AlphaBegin);
                        }
                        MyAlphaArrayList.Remove(temp_data19);
                        MySelectIndex=Index_Nothing;
                        UpdateListAlphaArray();
                        if(RemoveEvent!=null){
                            RemoveEvent(temp_data19,null);
                        }
                    }
                    break;
                default:
                    WelsaTroPaletteAlphaArray temp_data20;
                    temp_data20=MyAlphaArrayList[MyHoverIndex];
                    if(MyMoveBegin){
                        if(MyMoveIndex==Index_Nothing){
                            MyAlphaArrayList.RemoveAt(MyHoverIndex);
                            MyAlphaArrayList.Add(temp_data20);
                        }else{
                            if(MyMoveIndex!=MyHoverIndex){
                                MyAlphaArrayList.RemoveAt(MyHoverIndex);
                                MyAlphaArrayList.Insert(MyMoveIndex,temp_data20);
                            }
                        }
                        //*****
                        MyMoveBegin=false;
                        MyMoveIndex=Index_Nothing;
                        MyShowToolButton=MyMoveToolButton;
                        AutoScrollTimer(false);
                        if(MoveEvent!=null){
                            MoveEvent(MyUseUserSelect?temp_data20.UserSelect:temp_data20.Select,temp_data20);
                        }
                    }else{
                        if(MyUseMultiSelect){
                            if(MyUseUserSelect){
                                temp_data20.UserSelect=!temp_data20.UserSelect;
                                if(SelectEvent!=null){
                                    SelectEvent(temp_data20.UserSelect,temp_data20);
                                }
                            }else{
                                temp_data20.Select=!temp_data20.Select;
                                if(temp_data20.Select){
                                    MySelectList.Add(temp_data20);
                                }else{
                                    MySelectList.Remove(temp_data20);
                                }
                                if(SelectEvent!=null){
                                    SelectEvent(temp_data20.Select,temp_data20);
                                }
                            }
                        }else{
                            MySelectIndex=MyHoverIndex;
                            if(SelectEvent!=null){
                                SelectEvent(true,temp_data20);
                            }
                        }
                    }
                    break;
            }
            UpdatePaint(false);
        }
        //****************************
        private void DrawToolButtonImage(int PosX,int PosY,int Index,int Symbol){
            PosX+=MyToolButtonPadding.Left;
            PosY+=MyToolButtonPadding.Top;
            int sizex=MyToolButtonSize.Width;
            int sizey=MyToolButtonSize.Height;
            int shadowx=PosX+MyShadowLocation.X;
            int shadowy=PosY+MyShadowLocation.Y;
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
            DrawImageAlpha(PosX+MyToolButtonSymbolLocation.X,PosY+MyToolButtonSymbolLocation.Y,
                MySymbolImageSize.Width,MySymbolImageSize.Height,
                MySymbolImage,MySymbolImageSize.Width*Symbol,0);
        }
        private void DrawToolButtonStrip(){
            int button_single_width=MyToolButtonSize.Width+MyToolButtonPadding.Horizontal;
            int button_posx=ClientWidth-button_single_width*3;
            int button_posy=ClientHeight-(MyToolButtonSize.Height+MyToolButtonPadding.Vertical);
            //insert
            bool b=false;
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
            button_posx+=button_single_width;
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
            if(!UseMove&&MyMoveIndex==Index){
                FillRectangle(PosX+2,PosY+2,MyButtonSize.Width+MyButtonPadding.Horizontal-4,
                    MyButtonSize.Height+MyButtonPadding.Vertical-4,0xffe8f0ff);
                DrawBorderLine(PosX+2,PosY+2,MyButtonSize.Width+MyButtonPadding.Horizontal-4,
                    MyButtonSize.Height+MyButtonPadding.Vertical-4,
                    MyBorderSize,MyBorderSize,MyBorderSize,MyBorderSize,0xffc0d0ff);
                return;
            }
            WelsaTroPaletteColor temp_data=MyColorList[Index];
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
            uint data_uint=GetColorUAlpha(255,temp_data.Color);
            int data_posx=PosX+MyButtonAlphaRect.X;
            int data_posy=PosY+MyButtonAlphaRect.Y;
            int data_width=MyButtonAlphaRect.Width;
            int data_height=MyButtonAlphaRect.Height;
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
            uint data_uint2=GetColorChangedAlpha(temp_data.Color,255);
            FillRectangle(PosX,PosY,sizex,sizey,data_uint2);
            DrawBorderLine(PosX,PosY,sizex,sizey,MyBorderSize,MyBorderSize,MyBorderSize,MyBorderSize,
                GetColorReferenceAlways(data_uint2,-16));
            if(data_uint!=0xffffffff){
                FillRectangle(data_posx,data_posy,data_width,data_height,data_uint);
                DrawBorderLine(data_posx,data_posy,data_width,data_height,MyBorderSize,MyBorderSize,MyBorderSize,MyBorderSize,GetColorReferenceAlways(data_uint,-16));
            }
            if(MyUseMultiSelect){
                if(MyUseUserSelect){
                    if(temp_data.UserSelect){
                        DrawImageAlpha(PosX+MyButtonSelectLocation.X,PosY+MyButtonSelectLocation.Y,
                            MySymbolImageSize.Width,MySymbolImageSize.Height,MySymbolImage,0,0);
                    }
                }else{
                    if(temp_data.Select){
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
            if(!UseMove&&MyMoveIndex==Index){
                FillRectangle(PosX+2,PosY+2,MyButtonArraySize.Width+MyButtonPadding.Horizontal-4,
                    MyButtonArraySize.Height+MyButtonPadding.Vertical-4,0xffe8f0ff);
                DrawBorderLine(PosX+2,PosY+2,MyButtonArraySize.Width+MyButtonPadding.Horizontal-4,
                    MyButtonArraySize.Height+MyButtonPadding.Vertical-4,
                    MyBorderSize,MyBorderSize,MyBorderSize,MyBorderSize,0xffc0d0ff);
                return;
            }
            WelsaTroPaletteColorArray temp_data=MyColorArrayList[Index];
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
            int temp_int1=temp_data.ColorArray.Length-1;
            int temp_int2=sizex-1;
            if(temp_data.HasAlpha){
                for(int i=0;i<=temp_int2;i++){
                    uint data_uint=temp_data.ColorArray[i*temp_int1/temp_int2];
                    uint data_uint2=GetColorUAlpha(255,data_uint);
                    DrawLineY(PosX+i,PosY,MyAlphaHeight,data_uint2);
                    data_uint=GetColorChangedAlpha(data_uint,255);
                    DrawLineY(PosX+i,PosY+MyAlphaHeight,sizey-MyAlphaHeight,data_uint);
                }
            }else{
                for(int i=0;i<=temp_int2;i++){
                    DrawLineY(PosX+i,PosY,sizey,temp_data.ColorArray[i*temp_int1/temp_int2]);
                }
            }
            DrawBorderLine(PosX-MyBorderSize,PosY-MyBorderSize,sizex+MyBorderSize*2,sizey+MyBorderSize*2,
                MyBorderSize,MyBorderSize,MyBorderSize,MyBorderSize,0xff808080);
            //*****
            if(MyUseMultiSelect){
                if(MyUseUserSelect?temp_data.UserSelect:temp_data.Select){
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
            if(!UseMove&&MyMoveIndex==Index){
                FillRectangle(PosX+2,PosY+2,MyButtonSize.Width+MyButtonPadding.Horizontal-4,
                    MyButtonSize.Height+MyButtonPadding.Vertical-4,0xffe8f0ff);
                DrawBorderLine(PosX+2,PosY+2,MyButtonSize.Width+MyButtonPadding.Horizontal-4,
                    MyButtonSize.Height+MyButtonPadding.Vertical-4,
                    MyBorderSize,MyBorderSize,MyBorderSize,MyBorderSize,0xffc0d0ff);
                return;
            }
            WelsaTroPaletteAlpha temp_data=MyAlphaList[Index];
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
            uint data_uint=GetColorUFromAlpha(255,temp_data.Alpha);
            FillRectangle(PosX,PosY,sizex,sizey,data_uint);
            DrawBorderLine(PosX,PosY,sizex,sizey,MyBorderSize,MyBorderSize,MyBorderSize,MyBorderSize,GetColorReferenceAlways(data_uint,-16));
            //*****
            if(MyUseMultiSelect){
                if(MyUseUserSelect){
                    if(temp_data.UserSelect){
                        DrawImageAlpha(PosX+MyButtonSelectLocation.X,PosY+MyButtonSelectLocation.Y,
                            MySymbolImageSize.Width,MySymbolImageSize.Height,MySymbolImage,0,0);
                    }
                }else{
                    if(temp_data.Select){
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
            if(!UseMove&&MyMoveIndex==Index){
                FillRectangle(PosX+2,PosY+2,MyButtonArraySize.Width+MyButtonPadding.Horizontal-4,
                    MyButtonArraySize.Height+MyButtonPadding.Vertical-4,0xffe8f0ff);
                DrawBorderLine(PosX+2,PosY+2,MyButtonArraySize.Width+MyButtonPadding.Horizontal-4,
                    MyButtonArraySize.Height+MyButtonPadding.Vertical-4,
                    MyBorderSize,MyBorderSize,MyBorderSize,MyBorderSize,0xffc0d0ff);
                return;
            }
            WelsaTroPaletteAlphaArray temp_data=MyAlphaArrayList[Index];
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
            int temp_int1=temp_data.AlphaArray.Length-1;
            int temp_int2=sizex-1;
            for(int i=0;i<=temp_int2;i++){
                uint data_uint=GetColorUFromAlpha(255,temp_data.AlphaArray[i*temp_int1/temp_int2]);
                DrawLineY(PosX+i,PosY,sizey,data_uint);
            }
            DrawBorderLine(PosX-MyBorderSize,PosY-MyBorderSize,sizex+MyBorderSize*2,sizey+MyBorderSize*2,
                MyBorderSize,MyBorderSize,MyBorderSize,MyBorderSize,0xff808080);
            //*****
            if(MyUseMultiSelect){
                if(MyUseUserSelect?temp_data.UserSelect:temp_data.Select){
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
            int count_value=scroll_width-MyBorderPadding.Horizontal-button_single_width;
            int value_sdata=(scroll_posy-MyBorderPadding.Top)/button_single_height;
            if(value_sdata<0){
                value_sdata=0;
            }
            //*****
            int button_posx;
            int button_posy=MyBorderPadding.Top-scroll_posy+value_sdata*button_single_height;
            int index;
            int value1=MyColorList.Count;
            int value2=MyColumnCount>1?MyColumnCount-1:1;
            for(int row=value_sdata;row<MyRowCount;row++){
                for(int column=0;column<MyColumnCount;column++){
                    index=row*MyColumnCount+column;
                    if(index>=value1){
                        break;
                    }
                    button_posx=button_step_x+column*count_value/value2;
                    DrawButtonColor(false,button_posx,button_posy,index);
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
        private void DrawListColorArray(){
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
            MyWidth=MyDisplayRect.Width;
            MyHeight=MyDisplayRect.Height;
            UpdateList();
        }
        protected override void OnClientPaint(){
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
            int temp_int=GetHoverIndex();
            if(MyHoverIndex==temp_int){
                if(!Activated){
                    return;
                }
                TDTipWindow.HideTip();
                MyDevice.Cursor=Cursors.Default;
                return;
            }
            MyHoverIndex=temp_int;
            if(Activated){
                TDTipWindow.HideTip();
            }
            if(temp_int==Index_Nothing){
                MyDevice.Cursor=Cursors.Default;
            }else{
                switch(temp_int){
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
                MyDevice.Cursor=Cursors.Hand;
            }
            UpdatePaint(false);
        }
        protected override void OnClientMouseLeave(){
            if(MyHoverIndex==Index_Nothing){
                return;
            }
            MyHoverIndex=Index_Nothing;
            UpdatePaint(false);
        }
        protected override void OnClientMouseMoveDown(){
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
            if(Button!=MouseButtons.Left){
                return;
            }
            MyMouseDown=true;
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
            get{
                return MyUseMultiSelect;
            }
            set{
                MyUseMultiSelect=value;
            }
        }
        public bool UseUserSelect{
            get{
                return MyUseUserSelect;
            }
            set{
                MyUseUserSelect=value;
            }
        }
        public bool UseMove{
            get{
                return MyUseMove;
            }
            set{
                MyUseMove=value;
            }
        }
        public bool ShowAlpha{
            get{
                return MyShowAlpha;
            }
            set{
                MyShowAlpha=value;
            }
        }
        public bool ShowArray{
            get{
                return MyShowArray;
            }
            set{
                MyShowArray=value;
            }
        }
        public bool ShowToolButton{
            get{
                return MyShowToolButton;
            }
            set{
                MyShowToolButton=value;
            }
        }
        public Size Size{
            get{
                return new Size(MyWidth,MyHeight);
            }
        }
        //****************************
        public void InstallArgs(WelsaTroPaletteArgs Args){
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
            if(MySelectIndex==Index_Nothing){
                return;
            }
            MySelectIndex=Index_Nothing;
            if(Paint){
                UpdatePaint(false);
            }
        }
        public void SetSelectColor(bool Visible,bool Paint,uint Color){
            if(MyShowAlpha||MyShowArray){
                return;
            }
            WelsaTroPaletteColor temp_data;
            if(!MyColorDictionary.TryGetValue(Color,out temp_data)){
                if(MySelectIndex==Index_Nothing){
                    return;
                }
                MySelectIndex=Index_Nothing;
                if(Paint){
                    UpdatePaint(false);
                }
                return;
            }
            int temp_data2=MyColorList.IndexOf(temp_data);
            if(MySelectIndex==temp_data2){
                return;
            }
            MySelectIndex=temp_data2;
            if(Visible){
                int temp_int1=MySelectIndex/MyColumnCount;
                int temp_int2=(ClientHeight-MyButtonSize.Height-MyButtonPadding.Vertical)/2-MyBorderPadding.Top;
                ScrollPosY=temp_int1*(MyButtonSize.Height+MyButtonPadding.Vertical)-temp_int2;
            }
            if(Paint){
                UpdatePaint(false);
            }
        }
        public void SetSelectAlpha(bool Visible,bool Paint,byte Alpha){
            if(!MyShowAlpha||MyShowArray){
                return;
            }
            WelsaTroPaletteAlpha temp_data;
            if(!MyAlphaDictionary.TryGetValue(Alpha,out temp_data)){
                if(MySelectIndex==Index_Nothing){
                    return;
                }
                MySelectIndex=Index_Nothing;
                if(Paint){
                    UpdatePaint(false);
                }
                return;
            }
            int temp_data2=MyAlphaList.IndexOf(temp_data);
            if(MySelectIndex==temp_data2){
                return;
            }
            MySelectIndex=temp_data2;
            if(Visible){
                int temp_int1=MySelectIndex/MyColumnCount;
                int temp_int2=(ClientHeight-MyButtonSize.Height-MyButtonPadding.Vertical)/2-MyBorderPadding.Top;
                ScrollPosY=temp_int1*(MyButtonSize.Height+MyButtonPadding.Vertical)-temp_int2;
            }
            if(Paint){
                UpdatePaint(false);
            }
        }
        public void SetSelectColorArray(bool Visible,bool Paint,uint[] ColorArray){
            if(MyShowAlpha||!MyShowArray){
                return;
            }
            List<WelsaTroPaletteColorArray> temp_list;
            if(!MyColorArrayDictionary.TryGetValue(ColorArray[0],out temp_list)){
                if(MySelectIndex==Index_Nothing){
                    return;
                }
                MySelectIndex=Index_Nothing;
                if(Paint){
                    UpdatePaint(false);
                }
                return;
            }
            WelsaTroPaletteColorArray temp_data=null;
            foreach(WelsaTroPaletteColorArray data in temp_list){
                if(data.IsEqual(ColorArray)){
                    temp_data=data;
                    break;
                }
            }
            if(temp_data==null){
                if(MySelectIndex==Index_Nothing){
                    return;
                }
                MySelectIndex=Index_Nothing;
                if(Paint){
                    UpdatePaint(false);
                }
                return;
            }
            int temp_data2=MyColorArrayList.IndexOf(temp_data);
            if(MySelectIndex==temp_data2){
                return;
            }
            MySelectIndex=temp_data2;
            if(Visible){
                int temp_int1=MySelectIndex/MyColumnCount;
                int temp_int2=(ClientHeight-MyButtonArraySize.Height-MyButtonPadding.Vertical)/2-MyBorderPadding.Top;
                ScrollPosY=temp_int1*(MyButtonArraySize.Height+MyButtonPadding.Vertical)-temp_int2;
            }
            if(Paint){
                UpdatePaint(false);
            }
        }
        public void SetSelectAlphaArray(bool Visible,bool Paint,byte[] AlphaArray){
            if(!MyShowAlpha||!MyShowArray){
                return;
            }
            List<WelsaTroPaletteAlphaArray> temp_list;
            if(!MyAlphaArrayDictionary.TryGetValue(AlphaArray[0],out temp_list)){
                if(MySelectIndex==Index_Nothing){
                    return;
                }
                MySelectIndex=Index_Nothing;
                if(Paint){
                    UpdatePaint(false);
                }
                return;
            }
            WelsaTroPaletteAlphaArray temp_data=null;
            foreach(WelsaTroPaletteAlphaArray data in temp_list){
                if(data.IsEqual(AlphaArray)){
                    temp_data=data;
                    break;
                }
            }
            if(temp_data==null){
                if(MySelectIndex==Index_Nothing){
                    return;
                }
                MySelectIndex=Index_Nothing;
                if(Paint){
                    UpdatePaint(false);
                }
                return;
            }
            int temp_data2=MyAlphaArrayList.IndexOf(temp_data);
            if(MySelectIndex==temp_data2){
                return;
            }
            MySelectIndex=temp_data2;
            if(Visible){
                int temp_int1=MySelectIndex/MyColumnCount;
                int temp_int2=(ClientHeight-MyButtonArraySize.Height-MyButtonPadding.Vertical)/2-MyBorderPadding.Top;
                ScrollPosY=temp_int1*(MyButtonArraySize.Height+MyButtonPadding.Vertical)-temp_int2;
            }
            if(Paint){
                UpdatePaint(false);
            }
        }
        public void ClearSelectList(bool Paint){
            if(MySelectList.Count==0){
                return;
            }
            foreach(WelsaTroPaletteItem temp_data in MySelectList){
                temp_data.Select=false;
            }
            MySelectList.Clear();
            if(Paint){
                UpdatePaint(false);
            }
        }
        //*****
        public void UpdateList(){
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
