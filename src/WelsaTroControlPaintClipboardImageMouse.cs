/*
 * Handles mouse-up, mouse-move, drag and mouse-down events for a zoomed pixel-canvas editing
 * control, turning screen positions into canvas cells and updating the control's shared fields.
 * Mouse moves hit-test the pointer with GetImageHoverIndex and store the result in MyHoverIndex;
 * that stored index then decides which handler the mouse-up dispatcher (MouseUpPaint) and the drag
 * dispatcher (MouseMoveDownImage) run. Cell coordinates are computed throughout as (mouse −
 * MyPaintImageLocation + scroll offset) / MyZoomSize. Drags reshape either MySelectRect or
 * MyPreviewImageRect, depending on MyShowSelect, relative to MyMouseDownLocation and
 * MyMouseDownImageRect. Pasting a paint object from the clipboard restores brush settings, raises
 * UpdateEvent for each setting it changes and switches the display into preview mode.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using TDDraw;
using TDDrawUser;
using TDMedia;

namespace WelsaTro
{
  /// <summary>
  /// 图片画笔编辑控件
  /// </summary>
  public partial class WelsaTroControl : TDDraw.TDDrawControl
  {
    #region "方法-鼠标抬起"
    #region "方法-鼠标抬起-剪贴内容"

    /// <summary>
    /// 鼠标释放-绘画剪贴画笔对象
    /// </summary>
    private bool MouseUpPaintClipboardPaintObject()
    {
      // All unpacking sits inside the try, so a missing clipboard format, a short array or a wrong
      // cast makes the method return false instead of throwing, and the caller then shows an
      // information message.
      try
      {
        // The clipboard payload is an object array read by fixed slot positions, so these indices
        // must match whatever writes the "TDPaintObject" format. Slots 12, 13, 15, 16 and 18 are
        // read only by the tool or mode that needs them. If GetData yields null, indexing Item
        // throws and the catch returns false.
        object[] Item = (object[])Clipboard.GetData("TDPaintObject");

        int PaintToolIndex = (int)Item[0];  // 画笔工具序号
        uint PaintColor = (uint)Item[1];    // 画笔颜色
        byte PaintAlpha = (byte)Item[2];    // 画笔透明值
        WelsaTroPaletteColorArray PaletteColorArray = (WelsaTroPaletteColorArray)Item[3];  // 调色板颜色
        WelsaTroPaletteAlphaArray PaletteAlphaArray = (WelsaTroPaletteAlphaArray)Item[4];  // 调色板透明
        int PaintLineSize = (int)Item[5];   // 画笔线条大小
        Size RoundSize = (Size)Item[6];     // 椭圆大小
        bool UsePaintAlpha = (bool)Item[7];  // 使用画笔透明模式
        bool UsePaintEllipse = (bool)Item[8];  // 使用画笔椭圆模式
        bool UsePaintLineLeft = (bool)Item[9];  // 使用画笔左手线
        bool UsePaintMultiColor = (bool)Item[10];  // 使用多颜色模式
        bool UsePaintOver = (bool)Item[11];  // 叠加模式
        Size PaletteColorSize = (Size)Item[14];  // 调色板颜色尺寸
        // Slot 18 is unboxed directly as a double, so it must hold exactly a double or the cast
        // throws and the whole paste fails.
        bool IsUsePaintRotation = (bool)Item[17];  // 使用画笔旋转
        if (IsUsePaintRotation)
        {
          // The preview mask is shown only for a rotated brush. This and the rotation angle are
          // applied before the tool checks below, so they stay set even when a fill or pixel
          // payload later makes the method return false.
          MyShowPreviewMask = true;
          PaintRotationAngle = (double)Item[18];
          if (UpdateEvent != null)
            UpdateEvent(WelsaTroUpdate.PaintRotationAngle);
        }
        else
          MyShowPreviewMask = false;

        // Each tool restores only the settings it uses. Tools 1 and 9 return false on an empty
        // payload before the tool is selected. Tools 5 and 7 fall to the default branch, while 6
        // also restores the round size. Any other index restores nothing tool-specific.
        switch (PaintToolIndex)
        {
          case 1:  // 油漆桶工具
            // The fill payload is a byte array rebuilt into a TDDrawMemory, together with the fill
            // location from slot 16. A null or empty array aborts the paste.
            byte[] FillArray = (byte[])Item[15];
            if (FillArray == null || FillArray.Length == 0)
              return false;
            MyPaintFillMemory = new TDDrawMemory(FillArray);
            MyPaintFillLocation = (Point)Item[16];
            break;
          case 3:  // 矩形工具
            PaintRoundSize = RoundSize;
            if (UpdateEvent != null)
              UpdateEvent(WelsaTroUpdate.PaintRoundSize);
            break;
          case 6:  // 椭圆工具
            PaintRoundSize = RoundSize;
            this.PaintLineSize = PaintLineSize;
            if (UpdateEvent != null)
              UpdateEvent(WelsaTroUpdate.PaintRoundSize);
            if (UpdateEvent != null)
              UpdateEvent(WelsaTroUpdate.PaintLineSize);
            break;
          case 8:  // 画笔工具
            this.PaintLineSize = PaintLineSize;
            MyUsePaintLineLeft = UsePaintLineLeft;
            this.UsePaintEllipse = UsePaintEllipse;
            if (UpdateEvent != null)
              UpdateEvent(WelsaTroUpdate.PaintLineSize);
            break;
          case 9:  // 油漆像素
            // The pixel list and its anchor location (slots 12 and 13) are used only by this tool.
            // An empty list aborts in the same way as an empty fill payload.
            List<Point> PixelList = (List<Point>)Item[12];
            if (PixelList == null || PixelList.Count == 0)
              return false;
            MyPaintPixelList = PixelList;
            MyPaintPixelLocation = (Point)Item[13];
            this.PaintLineSize = PaintLineSize;
            this.UsePaintEllipse = UsePaintEllipse;
            if (UpdateEvent != null)
              UpdateEvent(WelsaTroUpdate.PaintLineSize);
            break;
          default:
            // Only tools 5 and 7 can satisfy this range here, because 6 has its own case. They
            // take just the line size.
            if (PaintToolIndex >= 5 && PaintToolIndex <= 7)
            {
              this.PaintLineSize = PaintLineSize;
              if (UpdateEvent != null)
                UpdateEvent(WelsaTroUpdate.PaintLineSize);
            }
            break;
        }
        // The tool is selected only after the per-tool payload has passed its checks, so a failed
        // fill or pixel paste leaves the current tool in place.
        SetPaintToolSelect(PaintToolIndex);
        if (UpdateEvent != null)
          UpdateEvent(WelsaTroUpdate.PaintToolIndex);

        // The preview is placed in canvas cells, just past the clipboard button and padding,
        // measured from the scroll position. Example: scroll X 200, image location X 40, button
        // width 32, horizontal padding 8, zoom 4 gives (200 − 40 + 32 + 8) / 4 = 50. Integer
        // division drops any remainder.
        MyPreviewImageRect.X = (MyScroll.PosX - MyPaintImageLocation.X + MyClipboardButtonSize.Width + MyFieldPadding.Horizontal) / MyZoomSize;
        MyPreviewImageRect.Y = (MyScroll.PosY - MyPaintImageLocation.Y + MyClipboardButtonSize.Height + MyFieldPadding.Vertical) / MyZoomSize;
        // The preview size comes from the palette color size in slot 14, so the preview rectangle
        // matches the pasted palette grid.
        MyPreviewImageRect.Size = PaletteColorSize;
        ResizePaintPreviewImage();

        // The alpha and multi-color flags are applied before any colors. Overlay mode is copied
        // only when alpha mode is off, so a pasted alpha brush keeps the current overlay setting.
        this.UsePaintAlpha = UsePaintAlpha;  // 使用画笔透明模式
        this.UsePaintMultiColor = UsePaintMultiColor;  // 使用多颜色模式
        if (!UsePaintAlpha)
          this.UsePaintOver = UsePaintOver;   // 叠加模式

        // Exactly one color source is restored from the two flags. Multi plus alpha uses the alpha
        // palette, multi alone uses the color palette, alpha alone uses slot 2 and neither uses
        // slot 1. Example: multi-color true and alpha false sets MultiColorItem and the color
        // array, and ignores PaintAlpha and PaletteAlphaArray.
        if (UsePaintMultiColor)
        {
          if (UsePaintAlpha)
          {
            MyPaintItem.MultiAlphaItem = PaletteAlphaArray;
            MyPaintAlphaArray = PaletteAlphaArray.AlphaArray;
            if (UpdateEvent != null)
              UpdateEvent(WelsaTroUpdate.PaintAlphaArray);
          }
          else
          {
            MyPaintItem.MultiColorItem = PaletteColorArray;
            MyPaintColorArray = PaletteColorArray.ColorArray;
            if (UpdateEvent != null)
              UpdateEvent(WelsaTroUpdate.PaintColorArray);
          }
        }
        else
        {
          if (UsePaintAlpha)
          {
            this.PaintAlpha = PaintAlpha;
            if (UpdateEvent != null)
              UpdateEvent(WelsaTroUpdate.PaintAlpha);
          }
          else
          {
            this.PaintColor = PaintColor;
            if (UpdateEvent != null)
              UpdateEvent(WelsaTroUpdate.PaintColor);
          }
        }
      }
      catch (Exception)
      {
        return false;
      }
      // This point is reached only on success. The display enters preview mode with the drawn
      // cursor hidden, the info rectangle tracking the preview and the preview buttons visible.
      // Field rectangles, colors, size, cursor image and preview are then rebuilt in that order.
      MyShowPreview = true;
      MyShowCursor = false;
      MyShowInfoColor = false;
      MyShowInfoRect = true;
      SetInfoRect(MyPreviewImageRect);
      SetPaintPreviewButtonVisible(true);
      MakePaintFieldSizeRect();
      UpdatePaintColor();
      UpdatePaintMultiColor();
      UpdateSize();
      MakePaintCursorImage();
      UpdatePaintPreview();
      return true;
    }

    /// <summary>
    /// 鼠标释放-绘画剪贴图像对象
    /// </summary>
    private bool MouseUpPaintClipboardImageObject()
    {
      return false;
    }

    /// <summary>
    /// 鼠标释放-绘画剪贴文本对象
    /// </summary>
    private bool MouseUpPaintClipboardTextObject()
    {
      return false;
    }

    /// <summary>
    /// 鼠标释放-绘画剪贴图像
    /// </summary>
    private bool MouseUpPaintClipboardImage()
    {
      return false;
    }

    /// <summary>
    /// 鼠标释放-绘画剪贴PNG图像
    /// </summary>
    private bool MouseUpPaintClipboardImagePNG()
    {
      return false;
    }

    /// <summary>
    /// 鼠标释放-绘画剪贴文本
    /// </summary>
    private bool MouseUpPaintClipboardText()
    {
      return false;
    }

    /// <summary>
    /// 鼠标释放-绘画剪贴
    /// </summary>
    private void MouseUpPaintClipboard()
    {
      int Language = -1;
      // MyClipboardIndex selects the paste handler for the current clipboard kind. A true result
      // means the paste was handled and no message is shown. A false result shows an information
      // message from MyLanguage at the index chosen for that kind. An unknown kind returns
      // silently.
      switch (MyClipboardIndex)
      {
        case 1:
          if (MouseUpPaintClipboardImage())
            return;
          Language = 21;
          break;
        case 2:
          if (MouseUpPaintClipboardText())
            return;
          Language = 22;
          break;
        case 3:
          if (MouseUpPaintClipboardImagePNG())
            return;
          Language = 21;
          break;
        case 4:
          if (MouseUpPaintClipboardPaintObject())
            return;
          Language = 20;
          break;
        case 5:
          if (MouseUpPaintClipboardImageObject())
            return;
          Language = 21;
          break;
        case 6:
          if (MouseUpPaintClipboardTextObject())
            return;
          Language = 22;
          break;
        default:
          return;
      }
      if (Language == -1)
        return;
      TDMessageLineWindow.ShowInformation(MyLanguage[Language]);
    }
    #endregion

    /// <summary>
    /// The action is chosen by MyHoverIndex, which was recorded on the last mouse move rather than
    /// at the release point. The canvas case returns before the shared repaint at the end, and
    /// every other path repaints without the true flag.
    /// </summary>
    private void MouseUpPaint()
    {
      switch (MyHoverIndex)
      {
        case 1:  // 画布
          MouseUpPaintImage();
          return;
        case 2:  // 按钮-剪贴
          MouseUpPaintClipboard();
          break;
        case 29:  // 按钮-透明
          MouseUpPaintButtonAlpha();
          break;
        case 30:  // 按钮-叠加
          MouseUpPaintButtonOver();
          break;
        case 31:  // 多颜色模式
          MouseUpPaintButtonMultiColor();
          break;
        case 32:  // 多颜色旋转
          MouseUpPaintButtonMultiColorRotation();
          break;
        case 33:  // 替换画笔
          MouseUpPaintButtonPreview();
          break;
        case 34:  // 椭圆模式
          MouseUpPaintButtonEllipse();
          break;
        case 35:  // 插入效果
          MouseUpPaintButtonInsert();
          break;
        case 36: // 复制画笔
          MouseUpPaintButtonCopy();
          break;
        case 37:  // 移除画笔
          MouseUpPaintButtonRemove();
          break;
        default:
          // Hover indices 8–17 are the rotate, move and edge/corner handles dragged in
          // MouseMoveDownImage. Releasing one rebuilds the field rectangles and stops the scroll
          // AutoRun started during the drag.
          if (MyHoverIndex >= 8 && MyHoverIndex <= 17)
          {
            MakePaintFieldSizeRect();
            MyScroll.AutoStop();
          }
          break;
      }
      base.UpdatePaint(false);
    }
    #endregion
    #region "方法-鼠标移动"

    /// <summary>
    /// 获得图像区域索引
    /// </summary>
    /// <param name="Index">索引</param>
    private int GetImageHoverIndex(ref int Index)
    {
      // With no paint item, 0 is returned, which MouseMoveImage treats as plain control area. The
      // test order sets priority: image buttons, option areas, the clipboard image (2), list
      // entries (3), fixed main fields, scrolled main fields, and finally the canvas (1). Every
      // bounds test is half-open, so a point equal to Right or Bottom is outside the field.
      if (MyPaintItem == null)
        return 0;

      int PosX = MyMouseLocation.X;
      int PosY = MyMouseLocation.Y;
      // 检测按钮
      for (int A = 1; A < 4; A++)
      {
        // Image-field slots 1–3 are checked first and hidden fields are skipped, so a visible
        // button wins over anything beneath it.
        TDField Field = MyImageFieldArray[A];
        if (!Field.Visible)
          continue;
        if (PosX >= Field.PosX && PosX < Field.Right && PosY >= Field.PosY && PosY < Field.Bottom)
          return (int)Field.ID;
      }

      // 检测选项区域
      for (int A = 4; A < 11; A++)
      {
        TDField Field = MyImageFieldArray[A];
        if (!Field.Visible)
          continue;
        if (PosX >= Field.PosX && PosX < Field.Right && PosY >= Field.PosY && PosY < Field.Bottom)
          return (int)Field.ID;
      }

      // 检测剪贴图像
      if (MyClipboardImage != null && MyShowClipboard)
      {
        // Slot 0 of the image fields is the clipboard area. It has no Visible check and is tested
        // only while a clipboard image exists and MyShowClipboard is set.
        TDField Field = MyImageFieldArray[0];
        if (PosX >= Field.PosX && PosX < Field.Right && PosY >= Field.PosY && PosY < Field.Bottom)
          return 2;
      }

      // 检测滚动条列表
      if (MyImageListFieldArray != null)
      {
        foreach (TDField Field in MyImageListFieldArray)
        {
          if (PosX >= Field.PosX && PosX < Field.Right && PosY >= Field.PosY && PosY < Field.Bottom)
          {
            // Index is written only on this path, so callers must preset it (MouseMoveImage uses
            // −1) to tell list hits from everything else.
            Index = Field.ID;
            return 3;
          }
        }
      }

      // 检测主要字段
      if (MyFieldArray != null)
      {
        // The first four main fields are fixed on screen and are compared with the raw pointer.
        // MyFieldArray therefore needs at least four entries.
        for (int A = 0; A < 4; A++)
        {
          TDField Field = MyFieldArray[A];
          if (PosX >= Field.PosX && PosX < Field.Right && PosY >= Field.PosY && PosY < Field.Bottom)
            return (int)Field.ID;
        }
        // The remaining main fields are positioned in scrolled content space, so the pointer is
        // shifted by the scroll offset before they are compared.
        PosX += MyScroll.PosX;
        PosY += MyScroll.PosY;
        for (int A = 4; A < MyFieldArray.Length; A++)
        {
          TDField Field = MyFieldArray[A];
          if (PosX >= Field.PosX && PosX < Field.Right && PosY >= Field.PosY && PosY < Field.Bottom)
            return (int)Field.ID;
        }
      }
      // Anything not claimed by a field counts as the canvas.
      return 1;
    }

    /// <summary>
    /// 鼠标移动-画布区域
    /// </summary>
    private bool MouseMoveImageCursorLocation()
    {
      // The zoom size is the on-screen width of one canvas cell. Example: mouse X 130, image
      // location X 10, scroll X 40, zoom 8 gives cell (130 − 10 + 40) / 8 = 20 and display X 160.
      // The method returns true only when the cell changes, so callers repaint once per cell
      // rather than once per pixel. Division truncates toward zero, so offsets from −1 to −7 also
      // land in cell 0.
      int Width = MyZoomSize;
      int X = (MyMouseLocation.X - MyPaintImageLocation.X + MyScroll.PosX) / Width;
      int Y = (MyMouseLocation.Y - MyPaintImageLocation.Y + MyScroll.PosY) / Width;
      if (MyCursorLocation.X == X && MyCursorLocation.Y == Y)
        return false;
      MyCursorLocation.X = X;
      MyCursorLocation.Y = Y;
      MyCursorDisplayLocation.X = X * Width;
      MyCursorDisplayLocation.Y = Y * Width;
      return true;
    }

    /// <summary>
    /// 鼠标移动-画布区域
    /// </summary>
    private void MouseMoveImage(bool Activated)
    {
      // Index starts at −1 because GetImageHoverIndex sets it only for list entries.
      int Index = -1;
      int HoverIndex = GetImageHoverIndex(ref Index);
      // While the pointer stays on the same region and list entry, the non-Activated path only
      // tracks the canvas cell. It does nothing while a preview or selection is showing. With
      // Activated set, the tip is hidden and the default cursor restored instead.
      if (MyHoverIndex == HoverIndex && MyImageIndex == Index)
      {
        if (!Activated)
        {
          if (MyShowPreview)
            return;
          if (MyShowSelect)
            return;
          if (HoverIndex == 1)
          {
            if (MouseMoveImageCursorLocation())
            {
              // 必须在此设置光标位置，否则多一次画面刷新
              SetInfoLocation(MyCursorLocation.X, MyCursorLocation.Y);
              base.UpdatePaint(false);
            }
          }
          return;
        }
        TDTipWindow.HideTip();
        MyDevice.Cursor = Cursors.Default;
        return;
      }
      else
      {
        // 隐藏提示消息
        TDTipWindow.HideTip();
        // 重置值
        MyShowCursor = false;
        MyShowInfoLocation = false;
        MyHoverIndex = HoverIndex;
        MyImageIndex = Index;
        switch (HoverIndex)
        {
          case 0:  // 控件区域
            MyDevice.Cursor = Cursors.Default;
            break;
          case 1:  // 画布区域
            if (MyShowPreview || MyShowSelect)
            {
              MyDevice.Cursor = Cursors.Default;
            }
            else
            {
              MyDevice.Cursor = TDSymbolCursors.Hide;
              MyShowCursor = true;
              MyShowInfoLocation = true;
              // Setting X to int.MinValue makes the next call always see a different cell. This
              // forces the display location to be recomputed even when the pointer re-enters on
              // the cell it left.
              MyCursorLocation.X = int.MinValue;
              MouseMoveImageCursorLocation();
              // 必须在此设置光标位置，否则多一次画面刷新
              SetInfoLocation(MyCursorLocation.X, MyCursorLocation.Y);
            }
            break;
          case 2:  // 剪贴图像
            ShowImageToolTip(null, 0);
            break;
          case 3:  // 图像列表
            ShowImageListToolTip();
            break;
          default:
            // MyHoverIndex already holds the new value here. Indices 18–27 show tool tips numbered
            // 1–10 (18 → 1, 27 → 10), and indices 4–17 show the cursor-size hint. The two ranges
            // do not overlap.
            if (MyHoverIndex >= 18 && MyHoverIndex <= 27)
              ShowImageToolTip("Tool", MyHoverIndex - 18 + 1);
            if (MyHoverIndex >= 4 && MyHoverIndex <= 17)
              ShowImageCursorSize(MyHoverIndex);
            break;
        }
      }
      // A repaint with true happens only when the region changed; same-region moves return
      // earlier.
      base.UpdatePaint(true);
    }

    /// <summary>
    /// 鼠标离开-画布区域
    /// </summary>
    private void MouseLeaveImage()
    {
      // 隐藏提示消息
      MyShowCursor = false;
      MyShowInfoLocation = false;
      TDTipWindow.HideTip();
      // Resetting the hover to 0 and the index to −1 makes the next move over the control compare
      // unequal, which re-runs the region setup.
      MyHoverIndex = 0;
      MyImageIndex = -1;
      base.UpdatePaint(true);
    }
    #endregion
    #region "方法-鼠标移动按下"

    /// <summary>
    /// 鼠标移动-画布选择
    /// </summary>
    private void MouseMoveDownImageField()
    {
      // The selection spans from the pressed cell to the current cell in either direction.
      // Example: pressed (10,5) and current (7,9) give X 7, width 3, Y 5, height 4. Width and
      // height are clamped to at least 1, so a drag that stays in the pressed cell keeps a 1×1
      // selection.
      int Width = MyZoomSize;
      int LocationX = MyPaintImageLocation.X;
      int LocationY = MyPaintImageLocation.Y;
      int ScrollWidthX = MyScroll.PosX;
      int ScrollWidthY = MyScroll.PosY;
      int NewX = (MyMouseLocation.X + ScrollWidthX - LocationX) / Width;
      int NewY = (MyMouseLocation.Y + ScrollWidthY - LocationY) / Width;
      int X, Y, SizeWidth, SizeHeight;
      if (NewX > MyMouseDownLocation.X)
      {
        X = MyMouseDownLocation.X;
        SizeWidth = NewX - X;
      }
      else
      {
        X = NewX;
        SizeWidth = MyMouseDownLocation.X - X;
      }
      if (NewY > MyMouseDownLocation.Y)
      {
        Y = MyMouseDownLocation.Y;
        SizeHeight = NewY - Y;
      }
      else
      {
        Y = NewY;
        SizeHeight = MyMouseDownLocation.Y - Y;
      }
      if (SizeWidth < 1)
        SizeWidth = 1;
      if (SizeHeight < 1)
        SizeHeight = 1;
      // 返回未改变的区域
      if (MySelectRect.X == X && MySelectRect.Y == Y && MySelectRect.Width == SizeWidth && MySelectRect.Height == SizeHeight)
        return;
      MySelectRect.X = X;
      MySelectRect.Y = Y;
      MySelectRect.Width = SizeWidth;
      MySelectRect.Height = SizeHeight;
      SetInfoRect(MySelectRect);
      base.UpdatePaint(false);
    }

    /// <summary>
    /// 鼠标移动-图像旋转
    /// </summary>
    private void MouseMoveDownImageRotation()
    {
      int X = MyScroll.PosX;
      int Y = MyScroll.PosY;
      // The center of the preview rectangle is computed in screen pixels: the cell position is
      // scaled by zoom, the scroll offset is removed, and half the scaled size is added.
      int PosX = MyPaintImageLocation.X - X + MyPreviewImageRect.X * MyZoomSize;
      int PosY = MyPaintImageLocation.Y - Y + MyPreviewImageRect.Y * MyZoomSize;
      int Width = MyPreviewImageRect.Width * MyZoomSize;
      int Height = MyPreviewImageRect.Height * MyZoomSize;
      PosX += Width / 2;
      PosY += Height / 2;
      // The drag delta from MyMouseDownLocation is subtracted from the center to get the two legs
      // of the angle triangle.
      int NewY = (MyMouseLocation.Y - MyMouseDownLocation.Y);
      int NewX = (MyMouseLocation.X - MyMouseDownLocation.X);
      int YHeight = PosY - NewY;
      int XHeight = PosX - NewX;
      // Because AC² = X² + Y², the law-of-cosines ratio below reduces to XHeight / AC, so the Acos
      // result lies in 0–180 and a negative YHeight mirrors it to 360 − θ. Example: XHeight 30,
      // YHeight 40 gives AC 50 and ≈53.13°, and YHeight −40 gives ≈306.87°. A zero XHeight is set
      // straight to 90 or 270, which avoids dividing by zero, and zero on both legs gives 90.
      double AC = Math.Pow(YHeight * YHeight + XHeight * XHeight, 0.5);
      if (YHeight < 0)
      {
        if (XHeight == 0)
          ImageRotationAngle = 270;
        else
          ImageRotationAngle = 360.0 - Math.Acos((AC * AC + XHeight * XHeight - YHeight * YHeight) / (2 * AC * XHeight)) * 180 / Math.PI;
      }
      else
      {
        if (XHeight == 0)
          ImageRotationAngle = 90;
        else
          ImageRotationAngle = Math.Acos((AC * AC + XHeight * XHeight - YHeight * YHeight) / (2 * AC * XHeight)) * 180 / Math.PI;
      }
      // A new angle is followed by resizing and re-rendering the preview, raising the rotation
      // event and repainting.
      ResizeImagePreview();
      UpdateImagePreview(true);
      if (UpdateEvent != null)
        UpdateEvent(WelsaTroUpdate.ImageRotationAngle);
      base.UpdatePaint(false);
    }

    /// <summary>
    /// 鼠标移动-图像移动
    /// </summary>
    private void MouseMoveDownImageMove()
    {
      // MyMouseDownLocation is subtracted as the grab offset, so the rectangle's corner follows
      // the pointer while keeping that offset. Example: pointer cell 25 with offset 3 puts X at
      // 22.
      int X = (MyMouseLocation.X - MyPaintImageLocation.X + MyScroll.PosX) / MyZoomSize - MyMouseDownLocation.X;
      int Y = (MyMouseLocation.Y - MyPaintImageLocation.Y + MyScroll.PosY) / MyZoomSize - MyMouseDownLocation.Y;
      if (MyShowSelect)
      {
        if (MySelectRect.X == X && MySelectRect.Y == Y)
          return;
        MySelectRect.X = X;
        MySelectRect.Y = Y;
        SetInfoRect(MySelectRect);
      }
      else
      {
        if (MyPreviewImageRect.X == X && MyPreviewImageRect.Y == Y)
          return;
        MyPreviewImageRect.X = X;
        MyPreviewImageRect.Y = Y;
        SetInfoRect(MyPreviewImageRect);
        // When MyUseImageOver is set, only the rectangle moves and the preview image is not
        // re-rendered.
        if (!MyUseImageOver)
          UpdateImagePreview(true);
      }
      base.UpdatePaint(false);
    }

    /// <summary>
    /// 鼠标移动-图像左边
    /// </summary>
    private void MouseMoveDownImageLeft()
    {
      // The right edge stays anchored at MyMouseDownImageRect.Right while the left edge follows
      // the pointer. Example: Right 50 and X 45 give width 5. X 52 would give −2, which is clamped
      // to X 49 and width 1.
      int X = (MyMouseLocation.X - MyPaintImageLocation.X + MyScroll.PosX) / MyZoomSize - MyMouseDownLocation.X;
      int SizeWidth = MyMouseDownImageRect.Right - X;
      if (SizeWidth < 1)
      {
        X = MyMouseDownImageRect.Right - 1;
        SizeWidth = 1;
      }
      if (MyShowSelect)
      {
        if (MySelectRect.X == X && MySelectRect.Width == SizeWidth)
          return;
        MySelectRect.X = X;
        MySelectRect.Width = SizeWidth;
        SetInfoRect(MySelectRect);
      }
      else
      {
        if (MyUseImageAspectRatio)
        {
          // With aspect ratio locked, the height follows the image's proportions using integer
          // math. Example: a 200×100 image at width 30 gives height 15. MyImage must have a
          // nonzero width here.
          int SizeHeight = SizeWidth * MyImage.Height / MyImage.Width;
          if (SizeHeight < 1)
            SizeHeight = 1;
          if (MyPreviewImageRect.X == X && MyPreviewImageRect.Width == SizeWidth && MyPreviewImageRect.Height == SizeHeight)
            return;
          MyPreviewImageRect.X = X;
          MyPreviewImageRect.Width = SizeWidth;
          MyPreviewImageRect.Height = SizeHeight;
        }
        else
        {
          if (MyPreviewImageRect.X == X && MyPreviewImageRect.Width == SizeWidth)
            return;
          MyPreviewImageRect.X = X;
          MyPreviewImageRect.Width = SizeWidth;
        }
        SetInfoRect(MyPreviewImageRect);
        ResizeImagePreview();
        UpdateImagePreview(true);
      }
      base.UpdatePaint(false);
    }

    /// <summary>
    /// 鼠标移动-图像上边
    /// </summary>
    private void MouseMoveDownImageTop()
    {
      // This mirrors the left-edge drag vertically, with the bottom edge anchored at
      // MyMouseDownImageRect.Bottom. With aspect ratio locked, the width is derived from the
      // height, so MyImage needs a nonzero height.
      int Y = (MyMouseLocation.Y - MyPaintImageLocation.Y + MyScroll.PosY) / MyZoomSize - MyMouseDownLocation.Y;
      int SizeHeight = MyMouseDownImageRect.Bottom - Y;
      if (SizeHeight < 1)
      {
        Y = MyMouseDownImageRect.Bottom - 1;
        SizeHeight = 1;
      }
      if (MyShowSelect)
      {
        if (MySelectRect.Y == Y && MySelectRect.Height == SizeHeight)
          return;
        MySelectRect.Y = Y;
        MySelectRect.Height = SizeHeight;
        SetInfoRect(MySelectRect);
      }
      else
      {
        if (MyUseImageAspectRatio)
        {
          int SizeWidth = SizeHeight * MyImage.Width / MyImage.Height;
          if (SizeWidth < 1)
            SizeWidth = 1;
          if (MyPreviewImageRect.Y == Y && MyPreviewImageRect.Width == SizeWidth && MyPreviewImageRect.Height == SizeHeight)
            return;
          MyPreviewImageRect.Y = Y;
          MyPreviewImageRect.Width = SizeWidth;
          MyPreviewImageRect.Height = SizeHeight;
        }
        else
        {
          if (MyPreviewImageRect.Y == Y && MyPreviewImageRect.Height == SizeHeight)
            return;
          MyPreviewImageRect.Y = Y;
          MyPreviewImageRect.Height = SizeHeight;
        }
        SetInfoRect(MyPreviewImageRect);
        ResizeImagePreview();
        UpdateImagePreview(true);
      }
      base.UpdatePaint(false);
    }

    /// <summary>
    /// 鼠标移动-图像右边
    /// </summary>
    private void MouseMoveDownImageRight()
    {
      // The cell distance past MyMouseDownLocation.X becomes the width directly, while X stays
      // fixed. Example: pointer cell 40 with stored X 32 gives width 8, and any pointer at or left
      // of the stored X gives width 1.
      int SizeWidth = (MyMouseLocation.X - MyPaintImageLocation.X + MyScroll.PosX) / MyZoomSize - MyMouseDownLocation.X;
      if (SizeWidth < 1)
        SizeWidth = 1;
      if (MyShowSelect)
      {
        if (MySelectRect.Width == SizeWidth)
          return;
        MySelectRect.Width = SizeWidth;
        SetInfoRect(MySelectRect);
      }
      else
      {
        if (MyUseImageAspectRatio)
        {
          int SizeHeight = SizeWidth * MyImage.Height / MyImage.Width;
          if (SizeHeight < 1)
            SizeHeight = 1;
          if (MyPreviewImageRect.Width == SizeWidth && MyPreviewImageRect.Height == SizeHeight)
            return;
          MyPreviewImageRect.Width = SizeWidth;
          MyPreviewImageRect.Height = SizeHeight;
        }
        else
        {
          if (MyPreviewImageRect.Width == SizeWidth)
            return;
          MyPreviewImageRect.Width = SizeWidth;
        }
        SetInfoRect(MyPreviewImageRect);
        ResizeImagePreview();
        UpdateImagePreview(true);
      }
      base.UpdatePaint(false);
    }

    /// <summary>
    /// 鼠标移动-图像下边
    /// </summary>
    private void MouseMoveDownImageBottom()
    {
      // Height is taken from the vertical cell distance in the same way as the right edge, and Y
      // stays fixed.
      int SizeHeight = (MyMouseLocation.Y - MyPaintImageLocation.Y + MyScroll.PosY) / MyZoomSize - MyMouseDownLocation.Y;
      if (SizeHeight < 1)
        SizeHeight = 1;
      if (MyShowSelect)
      {
        if (MySelectRect.Height == SizeHeight)
          return;
        MySelectRect.Height = SizeHeight;
        SetInfoRect(MySelectRect);
      }
      else
      {
        if (MyUseImageAspectRatio)
        {
          int SizeWidth = SizeHeight * MyImage.Width / MyImage.Height;
          if (SizeWidth < 1)
            SizeWidth = 1;
          if (MyPreviewImageRect.Width == SizeWidth && MyPreviewImageRect.Height == SizeHeight)
            return;
          MyPreviewImageRect.Width = SizeWidth;
          MyPreviewImageRect.Height = SizeHeight;
        }
        else
        {
          if (MyPreviewImageRect.Height == SizeHeight)
            return;
          MyPreviewImageRect.Height = SizeHeight;
        }
        SetInfoRect(MyPreviewImageRect);
        ResizeImagePreview();
        UpdateImagePreview(true);
      }
      base.UpdatePaint(false);
    }

    /// <summary>
    /// 鼠标移动-图像左上
    /// </summary>
    private void MouseMoveDownImageLeftTop()
    {
      // Both the right and bottom edges are anchored to MyMouseDownImageRect and each axis is
      // clamped independently. The corner drags do not apply MyUseImageAspectRatio, so width and
      // height change freely.
      int X = (MyMouseLocation.X - MyPaintImageLocation.X + MyScroll.PosX) / MyZoomSize - MyMouseDownLocation.X;
      int Y = (MyMouseLocation.Y - MyPaintImageLocation.Y + MyScroll.PosY) / MyZoomSize - MyMouseDownLocation.Y;
      int SizeWidth = MyMouseDownImageRect.Right - X;
      int SizeHeight = MyMouseDownImageRect.Bottom - Y;
      if (SizeWidth < 1)
      {
        X = MyMouseDownImageRect.Right - 1;
        SizeWidth = 1;
      }
      if (SizeHeight < 1)
      {
        Y = MyMouseDownImageRect.Bottom - 1;
        SizeHeight = 1;
      }
      if (MyShowSelect)
      {
        if (MySelectRect.X == X && MySelectRect.Width == SizeWidth && MySelectRect.Y == Y && MySelectRect.Height == SizeHeight)
          return;
        MySelectRect.X = X;
        MySelectRect.Y = Y;
        MySelectRect.Width = SizeWidth;
        MySelectRect.Height = SizeHeight;
        SetInfoRect(MySelectRect);
      }
      else
      {
        if (MyPreviewImageRect.X == X && MyPreviewImageRect.Width == SizeWidth && MyPreviewImageRect.Y == Y && MyPreviewImageRect.Height == SizeHeight)
          return;
        MyPreviewImageRect.X = X;
        MyPreviewImageRect.Y = Y;
        MyPreviewImageRect.Width = SizeWidth;
        MyPreviewImageRect.Height = SizeHeight;
        SetInfoRect(MyPreviewImageRect);
        ResizeImagePreview();
        UpdateImagePreview(true);
      }
      base.UpdatePaint(false);
    }

    /// <summary>
    /// 鼠标移动-图像左下
    /// </summary>
    private void MouseMoveDownImageLeftBottom()
    {
      // X and width are anchored to the pressed rectangle's right edge. The height comes straight
      // from the pointer's cell distance, with the top edge fixed.
      int X = (MyMouseLocation.X - MyPaintImageLocation.X + MyScroll.PosX) / MyZoomSize - MyMouseDownLocation.X;
      int SizeWidth = MyMouseDownImageRect.Right - X;
      int SizeHeight = (MyMouseLocation.Y - MyPaintImageLocation.Y + MyScroll.PosY) / MyZoomSize - MyMouseDownLocation.Y;
      if (SizeWidth < 1)
      {
        X = MyMouseDownImageRect.Right - 1;
        SizeWidth = 1;
      }
      if (SizeHeight < 1)
        SizeHeight = 1;
      if (MyShowSelect)
      {
        if (MySelectRect.X == X && MySelectRect.Width == SizeWidth && MySelectRect.Height == SizeHeight)
          return;
        MySelectRect.X = X;
        MySelectRect.Width = SizeWidth;
        MySelectRect.Height = SizeHeight;
        SetInfoRect(MySelectRect);
      }
      else
      {
        if (MyPreviewImageRect.X == X && MyPreviewImageRect.Width == SizeWidth && MyPreviewImageRect.Height == SizeHeight)
          return;
        MyPreviewImageRect.X = X;
        MyPreviewImageRect.Width = SizeWidth;
        MyPreviewImageRect.Height = SizeHeight;
        SetInfoRect(MyPreviewImageRect);
        ResizeImagePreview();
        UpdateImagePreview(true);
      }
      base.UpdatePaint(false);
    }

    /// <summary>
    /// 鼠标移动-图像右上
    /// </summary>
    private void MouseMoveDownImageRightTop()
    {
      // Y and height are anchored to the pressed rectangle's bottom edge. The width comes straight
      // from the pointer's cell distance, with the left edge fixed.
      int Y = (MyMouseLocation.Y - MyPaintImageLocation.Y + MyScroll.PosY) / MyZoomSize - MyMouseDownLocation.Y;
      int SizeWidth = (MyMouseLocation.X - MyPaintImageLocation.X + MyScroll.PosX) / MyZoomSize - MyMouseDownLocation.X;
      int SizeHeight = MyMouseDownImageRect.Bottom - Y;
      if (SizeWidth < 1)
        SizeWidth = 1;
      if (SizeHeight < 1)
      {
        Y = MyMouseDownImageRect.Bottom - 1;
        SizeHeight = 1;
      }
      if (MyShowSelect)
      {
        if (MySelectRect.Y == Y && MySelectRect.Width == SizeWidth && MySelectRect.Height == SizeHeight)
          return;
        MySelectRect.Y = Y;
        MySelectRect.Width = SizeWidth;
        MySelectRect.Height = SizeHeight;
        SetInfoRect(MySelectRect);
      }
      else
      {
        if (MyPreviewImageRect.Y == Y && MyPreviewImageRect.Width == SizeWidth && MyPreviewImageRect.Height == SizeHeight)
          return;
        MyPreviewImageRect.Y = Y;
        MyPreviewImageRect.Width = SizeWidth;
        MyPreviewImageRect.Height = SizeHeight;
        SetInfoRect(MyPreviewImageRect);
        ResizeImagePreview();
        UpdateImagePreview(true);
      }
      base.UpdatePaint(false);
    }

    /// <summary>
    /// 鼠标移动-图像右下
    /// </summary>
    private void MouseMoveDownImageRightBottom()
    {
      // Only the size changes here, with the top-left fixed. Each axis comes from the pointer's
      // cell distance and is clamped to at least 1.
      int SizeWidth = (MyMouseLocation.X - MyPaintImageLocation.X + MyScroll.PosX) / MyZoomSize - MyMouseDownLocation.X;
      int SizeHeight = (MyMouseLocation.Y - MyPaintImageLocation.Y + MyScroll.PosY) / MyZoomSize - MyMouseDownLocation.Y;
      if (SizeWidth < 1)
        SizeWidth = 1;
      if (SizeHeight < 1)
        SizeHeight = 1;
      if (MyShowSelect)
      {
        if (MySelectRect.Width == SizeWidth && MySelectRect.Height == SizeHeight)
          return;
        MySelectRect.Width = SizeWidth;
        MySelectRect.Height = SizeHeight;
        SetInfoRect(MySelectRect);
      }
      else
      {
        if (MyPreviewImageRect.Width == SizeWidth && MyPreviewImageRect.Height == SizeHeight)
          return;
        MyPreviewImageRect.Width = SizeWidth;
        MyPreviewImageRect.Height = SizeHeight;
        SetInfoRect(MyPreviewImageRect);
        ResizeImagePreview();
        UpdateImagePreview(true);
      }
      base.UpdatePaint(false);
    }

    /// <summary>
    /// 鼠标移动-图像滚动
    /// </summary>
    private void MouseMoveDownImage()
    {
      // Only the canvas (1) and the handles (8–17) have drag behavior. The clipboard image, the
      // list, the other indices and unknown indices return before the scroll AutoRun call.
      switch (MyHoverIndex)
      {
        case 1:  // 画布区域
          MouseMoveDownImageField();
          break;
        case 8:  // 图像旋转
          MouseMoveDownImageRotation();
          break;
        case 9:  // 图像移动
          MouseMoveDownImageMove();
          break;
        case 10:  // 图像左边
          MouseMoveDownImageLeft();
          break;
        case 11:  // 图像上边
          MouseMoveDownImageTop();
          break;
        case 12:  // 图像右边
          MouseMoveDownImageRight();
          break;
        case 13:  // 图像下边
          MouseMoveDownImageBottom();
          break;
        case 14:  // 图像左上
          MouseMoveDownImageLeftTop();
          break;
        case 15:  // 图像左下
          MouseMoveDownImageLeftBottom();
          break;
        case 16:  // 图像右上
          MouseMoveDownImageRightTop();
          break;
        case 17:  // 图像右下
          MouseMoveDownImageRightBottom();
          break;
        case 2:  // 剪贴图片
        case 3:  // 图片列表
        case 4:
        case 5:
        case 6:
        case 7:
          return;
        default:
          return;
      }
      // AutoRun receives the control bounds, the pointer, the zoom size and 30 after every handled
      // drag step. MouseUpPaint calls AutoStop for hover indices 8–17.
      MyScroll.AutoRun(0, 0, MyWidth, MyHeight, MyMouseLocation, MyZoomSize, 30);
    }
    #endregion
    #region "方法-鼠标按下"

    /// <summary>
    /// 鼠标按下-画布区域
    /// </summary>
    private void MouseDownImageField()
    {
      // Unless image tool 1 is active, any pending clipboard paste and preview are discarded
      // before a new selection starts.
      if (MyImageToolIndex != 1)
      {
        RemoveClipboard();
        RemovePreview();
      }
      int Width = MyZoomSize;
      int LocationX = MyPaintImageLocation.X;
      int LocationY = MyPaintImageLocation.Y;
      int ScrollWidthX = MyScroll.PosX;
      int ScrollWidthY = MyScroll.PosY;
      // The pressed cell is stored for MouseMoveDownImageField, which measures the selection from
      // it.
      MyMouseDownLocation.X = (MyMouseLocation.X + ScrollWidthX - LocationX) / Width;
      MyMouseDownLocation.Y = (MyMouseLocation.Y + ScrollWidthY - LocationY) / Width;
      MySelectRect.X = MyMouseDownLocation.X;
      MySelectRect.Y = MyMouseDownLocation.Y;
      MySelectRect.Width = 1;
      MySelectRect.Height = 1;
      // The selection starts as a 1×1 box on the pressed cell. Setting MyShowSelect also makes
      // MouseMoveImage stop tracking the drawn cursor while the selection exists.
      MyShowSelect = true;
      MyShowInfoRect = true;
      MyShowCursor = false;
      SetInfoRect(MySelectRect);
      base.UpdatePaint(false);
    }
    #endregion
  }
}
