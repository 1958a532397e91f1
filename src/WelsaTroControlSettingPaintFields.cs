/*
 * Builds and updates the clickable fields of a drawing control in two modes: a selection mode and
 * a paint mode. Button layouts are written into MySettingFieldArray and MyPaintFieldArray. The
 * handle fields around the selected or previewed rectangle go into MyFieldArray, which
 * MakeSettingFieldSelectRect and MakePaintFieldSizeRect create and RemoveSetting drops. The file
 * also sets cursor shapes and tooltips for those fields, switches paint tools, draws the brush
 * cursor image, and keeps the preview and mask buffers sized to MyPreviewImageRect.
 * MakePaintFieldRotationLever and UpdatePaintPreviewMaskImage write into slot 4 of MyFieldArray,
 * so MakePaintFieldSizeRect must have built that array first. UpdatePaintCursorImage draws into
 * the image that MakePaintCursorImage allocated.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using TDDraw;
using TDDrawUser;

namespace WelsaTro
{
    public partial class WelsaTroControl : TDDrawControl
    {
        /// <summary>
        /// Sets the cursor for the field under the pointer in selection mode. The cases match the
        /// IDs that MakeSettingFieldSelectRect gives its fields. IDs 3 to 6 are the four info
        /// fields and get a text cursor plus a tooltip. ID 7 is the body of the selection and gets
        /// a move cursor. IDs 8 to 11 are the left, top, right and bottom edge strips. IDs 12 to 15
        /// are the top-left, bottom-left, top-right and bottom-right corners. Any other index
        /// leaves the cursor as it is.
        /// </summary>
        private void ShowSettingCursorSize(int Index)
        {
            switch (Index)
            {
                case 3:
                    {
                        MyDevice.Cursor = Cursors.IBeam;
                        this.ShowFieldToolTip(null, 0, 39);
                        break;
                    }
                case 4:
                    {
                        MyDevice.Cursor = Cursors.IBeam;
                        this.ShowFieldToolTip(null, 1, 40);
                        break;
                    }
                case 5:
                    {
                        MyDevice.Cursor = Cursors.IBeam;
                        this.ShowFieldToolTip(null, 2, 41);
                        break;
                    }
                case 6:
                    {
                        MyDevice.Cursor = Cursors.IBeam;
                        this.ShowFieldToolTip(null, 3, 42);
                        break;
                    }
                case 7:
                    {
                        // Body of the selection rectangle, so the cursor shows that the whole
                        // rectangle moves.
                        MyDevice.Cursor = Cursors.SizeAll;
                        break;
                    }
                case 8:
                    {
                        // Left edge strip (ID 8) and right edge strip (ID 10) both resize
                        // horizontally.
                        MyDevice.Cursor = Cursors.SizeWE;
                        break;
                    }
                case 9:
                    {
                        MyDevice.Cursor = Cursors.SizeNS;
                        break;
                    }
                case 10:
                    {
                        MyDevice.Cursor = Cursors.SizeWE;
                        break;
                    }
                case 11:
                    {
                        MyDevice.Cursor = Cursors.SizeNS;
                        break;
                    }
                case 12:
                    {
                        // The top-left (12) and bottom-right (15) corners share the diagonal NWSE
                        // cursor, and the bottom-left (13) and top-right (14) corners share NESW.
                        MyDevice.Cursor = Cursors.SizeNWSE;
                        break;
                    }
                case 13:
                    {
                        MyDevice.Cursor = Cursors.SizeNESW;
                        break;
                    }
                case 14:
                    {
                        MyDevice.Cursor = Cursors.SizeNESW;
                        break;
                    }
                case 15:
                    {
                        MyDevice.Cursor = Cursors.SizeNWSE;
                        break;
                    }
            }
        }
        /// <summary>
        /// Places a tool button in the left column at MyFieldPadding.Left and returns the Y for the
        /// next button, so calls can be chained down the column. With PosY 10, a button height of
        /// 32 and MyFieldDistance 4, it returns 46.
        /// </summary>
        private int SetSettingToolField(bool Visible, int PosY, int Index, int ID, int Symbol, int Language)
        {
            MySettingFieldArray[Index].Visible = Visible;
            MySettingFieldArray[Index].ID = ID;
            MySettingFieldArray[Index].Symbol = Symbol;
            MySettingFieldArray[Index].Language = Language;
            MySettingFieldArray[Index].PosX = MyFieldPadding.Left;
            MySettingFieldArray[Index].PosY = PosY;
            MySettingFieldArray[Index].Size = MyButtonSize;
            return PosY + MyButtonSize.Height + MyFieldDistance;
        }
        /// <summary>
        /// Places a button in the top row at MyFieldPadding.Top, always visible, and returns the X
        /// for the next button. With PosX 10, a button width of 32 and a distance of 4, it returns
        /// 46.
        /// </summary>
        private int SetSettingButtonField(int PosX, int Index, int ID, int Symbol, int Language)
        {
            MySettingFieldArray[Index].Visible = true;
            MySettingFieldArray[Index].ID = ID;
            MySettingFieldArray[Index].Symbol = Symbol;
            MySettingFieldArray[Index].Language = Language;
            MySettingFieldArray[Index].PosX = PosX;
            MySettingFieldArray[Index].PosY = MyFieldPadding.Top;
            MySettingFieldArray[Index].Size = MyButtonSize;
            return PosX + MyButtonSize.Width + MyFieldDistance;
        }
        /// <summary>
        /// Same as the overload above, but the caller chooses visibility. The slot still gets a
        /// position, so showing it later needs no layout pass.
        /// </summary>
        private int SetSettingButtonField(bool Visible, int PosX, int Index, int ID, int Symbol, int Language)
        {
            MySettingFieldArray[Index].Visible = Visible;
            MySettingFieldArray[Index].ID = ID;
            MySettingFieldArray[Index].Symbol = Symbol;
            MySettingFieldArray[Index].Language = Language;
            MySettingFieldArray[Index].PosX = PosX;
            MySettingFieldArray[Index].PosY = MyFieldPadding.Top;
            MySettingFieldArray[Index].Size = MyButtonSize;
            return PosX + MyButtonSize.Width + MyFieldDistance;
        }
        /// <summary>
        /// Sets only the ID, language, position and size of a field. Visible, Symbol and Select
        /// keep whatever the slot already held.
        /// </summary>
        private void SetSettingClipboardField(int PosX, int PosY, int Index, int ID, int Language, Size Size)
        {
            MySettingFieldArray[Index].ID = ID;
            MySettingFieldArray[Index].Language = Language;
            MySettingFieldArray[Index].PosX = PosX;
            MySettingFieldArray[Index].PosY = PosY;
            MySettingFieldArray[Index].Size = Size;
        }
        /// <summary>
        /// Toggles the Select state of a setting field and mirrors it in MySettingToolSelect.
        /// Turning the field off also ends the selection through RemoveSetting.
        /// </summary>
        private void SetSettingToolSelect(int Index)
        {
            MySettingFieldArray[Index].Select = !MySettingFieldArray[Index].Select;
            if (MySettingFieldArray[Index].Select)
            {
                MySettingToolSelect = true;
            }
            else
            {
                MySettingToolSelect = false;
                this.RemoveSetting();
            }
        }
        /// <summary>
        /// Slots 2 and 4 of MySettingFieldArray are the buttons that appear only while a selection
        /// is shown. RemoveSetting hides them through this method.
        /// </summary>
        private void SetSettingButtonVisible(bool Visible)
        {
            MySettingFieldArray[2].Visible = Visible;
            MySettingFieldArray[4].Visible = Visible;
        }
        /// <summary>
        /// Makes a new image the paint target. The source rectangle covers the whole image from the
        /// origin, and both the item and the control-level copies are updated before OnResize runs.
        /// </summary>
        private void SetSettingPaintImage(TDDrawImage Image)
        {
            MyPaintItem.Image = Image;
            MyPaintItem.ImageRect = new Rectangle(new Point(), Image.Size);
            MyPaintItem.ImageSize = Image.Size;
            MyPaintImageRect = MyPaintItem.ImageRect;
            MyPaintImage = Image;
            OnResize();
            // Bumping ImageID and setting Update mark the item as changed. Dropping ByteArray and
            // Memory means nothing held for the previous image stays attached to the new one.
            MyPaintItem.ImageID++;
            MyPaintItem.Update = true;
            MyPaintItem.ByteArray = null;
            MyPaintItem.Memory = null;
            // Animation files also need their frame drawn again from the new image.
            if (MyPaintItem.FileType == WelsaTroItem.File_Animation)
            {
                DrawAnimationImage();
            }
            this.RemoveSetting();
        }
        /// <summary>
        /// Builds the 13 hit fields of selection mode. Slots 0 to 3 are the info fields in the
        /// bottom row, just above the bottom padding. Slot 4 is the selection itself, and slots 5
        /// to 12 are its edge and corner handles.
        /// </summary>
        private void MakeSettingFieldSelectRect()
        {
            MyFieldArray = new TDField[13];
            // The info row starts to the right of one button column plus its horizontal padding.
            int PosX = MyButtonSize.Width + MyFieldPadding.Horizontal;
            int PosY = MyHeight - MyButtonSize.Height - MyFieldPadding.Bottom;
            int Height = MyInfoFieldHeight;
            MyFieldArray[0] = new TDField(true, true, false, 3, PosX, PosY, MyInfoFieldWidths[0], Height);
            PosX += MyInfoFieldWidths[0] + MyFieldDistance;
            MyFieldArray[1] = new TDField(true, true, false, 4, PosX, PosY, MyInfoFieldWidths[1], Height);
            // A full horizontal padding, instead of MyFieldDistance, separates info fields 1 and
            // 2, so the four fields form two pairs.
            PosX += MyInfoFieldWidths[1] + MyFieldPadding.Horizontal;
            MyFieldArray[2] = new TDField(true, true, false, 5, PosX, PosY, MyInfoFieldWidths[2], Height);
            PosX += MyInfoFieldWidths[2] + MyFieldDistance;
            MyFieldArray[3] = new TDField(true, true, false, 6, PosX, PosY, MyInfoFieldWidths[3], Height);
            // Converts the selection from image pixels to control pixels: each coordinate is
            // scaled by the zoom and shifted by the image location. With X = 5, zoom 4 and
            // location X = 100, the result is 120, and a width of 10 becomes 40.
            int X = MySelectRect.X * MyZoomSize + MyPaintImageLocation.X;
            int Y = MySelectRect.Y * MyZoomSize + MyPaintImageLocation.Y;
            int Width = MySelectRect.Width * MyZoomSize;
            int Height2 = MySelectRect.Height * MyZoomSize;
            MyFieldArray[4] = new TDField(true, true, false, 7, X, Y, Width, Height2);
            int FieldSize = MyFieldSize;
            // Edge handles are strips MyFieldSize thick that lie just outside the rectangle. The
            // left strip ends where X starts, and the right strip starts at X + Width.
            MyFieldArray[5] = new TDField(true, true, false, 8, X - FieldSize, Y, FieldSize, Height2);
            MyFieldArray[6] = new TDField(true, true, false, 9, X, Y - FieldSize, Width, FieldSize);
            MyFieldArray[7] = new TDField(true, true, false, 10, X + Width, Y, FieldSize, Height2);
            MyFieldArray[8] = new TDField(true, true, false, 11, X, Y + Height2, Width, FieldSize);
            // Corner handles are FieldSize squares placed diagonally outside each corner, where
            // the edge strips would meet.
            MyFieldArray[9] = new TDField(true, true, false, 12, X - FieldSize, Y - FieldSize, FieldSize, FieldSize);
            MyFieldArray[10] = new TDField(true, true, false, 13, X - FieldSize, Y + Height2, FieldSize, FieldSize);
            MyFieldArray[11] = new TDField(true, true, false, 14, X + Width, Y - FieldSize, FieldSize, FieldSize);
            MyFieldArray[12] = new TDField(true, true, false, 15, X + Width, Y + Height2, FieldSize, FieldSize);
        }
        /// <summary>
        /// Raises RestoreEvent with the image size and its PNG bytes. When ByteArray already holds
        /// PNG data it is passed as it is. In every other case the current image is encoded to PNG
        /// first.
        /// </summary>
        private void MakeSettingRestore()
        {
            if (MyPaintItem.ByteArray != null && MyPaintItem.ImageFormat == TDDrawImageFormat.PNG)
            {
                RestoreEvent?.Invoke(true, new Rectangle(-1, 0, MyPaintItem.ImageSize.Width, MyPaintItem.ImageSize.Height), MyPaintItem.ByteArray);
            }
            else
            {
                RestoreEvent?.Invoke(true, new Rectangle(-1, 0, MyPaintItem.ImageSize.Width, MyPaintItem.ImageSize.Height), MyPaintItem.Image.ToArrayImage(ImageFormat.Png));
            }
            // ByteArray is cleared after the event, so later calls encode from the image again
            // unless new bytes are stored.
            MyPaintItem.ImageID++;
            MyPaintItem.Update = true;
            MyPaintItem.ByteArray = null;
        }
        /// <summary>
        /// Leaves selection mode. If no selection is shown it returns at once, so repeated calls do
        /// nothing. Otherwise it hides the info rectangle, drops the handle fields and hides the
        /// selection buttons.
        /// </summary>
        private void RemoveSetting()
        {
            if (!MyShowSelect)
            {
                return;
            }
            MyShowSelect = false;
            MyShowInfoRect = false;
            MyFieldArray = null;
            this.SetSettingButtonVisible(false);
        }
        /// <summary>
        /// Applies a value typed into the info field chosen by MyInfoValueIndex: 0 is X, 1 is Y, 2
        /// is width and 3 is height. If the value does not change, it returns without redrawing.
        /// Any other index skips the switch but still rebuilds and repaints.
        /// </summary>
        private void UpdateSettingValue(int Value)
        {
            switch (MyInfoValueIndex)
            {
                case 0:
                    {
                        // X is clamped to the range from minus the width to plus the width. With a
                        // width of 50, an input of 80 becomes 50 and an input of -70 becomes -50.
                        if (Value < -MySelectRect.Width)
                        {
                            Value = -MySelectRect.Width;
                        }
                        if (Value > MySelectRect.Width)
                        {
                            Value = MySelectRect.Width;
                        }
                        if (MySelectRect.X == Value)
                        {
                            return;
                        }
                        MySelectRect.X = Value;
                        break;
                    }
                case 1:
                    {
                        // Y is clamped the same way against the height.
                        if (Value < -MySelectRect.Height)
                        {
                            Value = -MySelectRect.Height;
                        }
                        if (Value > MySelectRect.Height)
                        {
                            Value = MySelectRect.Height;
                        }
                        if (MySelectRect.Y == Value)
                        {
                            return;
                        }
                        MySelectRect.Y = Value;
                        break;
                    }
                case 2:
                    {
                        // Width and height are taken without clamping.
                        if (MySelectRect.Width == Value)
                        {
                            return;
                        }
                        MySelectRect.Width = Value;
                        break;
                    }
                case 3:
                    {
                        if (MySelectRect.Height == Value)
                        {
                            return;
                        }
                        MySelectRect.Height = Value;
                        break;
                    }
            }
            // After a change, the info rectangle is refreshed and the handle fields are rebuilt
            // around the new rectangle before the repaint, so the hit areas match what is drawn.
            SetInfoRect(MySelectRect);
            MakeSettingFieldSelectRect();
            base.UpdatePaint(false);
        }
        /// <summary>
        /// Shows the tooltip for a paint-mode button. The tip is anchored at the button's screen
        /// position, found by offsetting the field with MyDisplayRect and mapping through the
        /// device. A field whose Language is -1 shows the given Text. Any other value looks the
        /// text up in MyLanguage.
        /// </summary>
        private void ShowPaintToolTip(string Text, int FieldIndex)
        {
            TDField Field = MyPaintFieldArray[FieldIndex];
            MyTipItem.ScreenPoint = MyDevice.PointToScreen(MyDisplayRect.X + Field.PosX, MyDisplayRect.Y + Field.PosY);
            MyTipItem.ScreenSize = Field.Size;
            if (Field.Language == -1)
            {
                MyTipItem.Text = Text;
            }
            else
            {
                MyTipItem.Text = MyLanguage[Field.Language];
            }
            MyDevice.Cursor = Cursors.Hand;
            TDTipWindow.ShowTip(MyTipItem, 1000);
        }
        /// <summary>
        /// Shows the tooltip for a colour swatch. In alpha mode the text is "A=" followed by the
        /// alpha entry of that swatch, for example "A=128". Otherwise it shows the colour string
        /// from the base class for the matching ColorList entry.
        /// </summary>
        private void ShowPaintColorTip(int FieldIndex)
        {
            TDField Field = MyPaintColorFieldArray[FieldIndex];
            MyTipItem.ScreenPoint = MyDevice.PointToScreen(MyDisplayRect.X + Field.PosX, MyDisplayRect.Y + Field.PosY);
            MyTipItem.ScreenSize = Field.Size;
            if (MyUsePaintAlpha)
            {
                MyTipItem.Text = "A=" + MyPaintItem.AlphaList[FieldIndex];
            }
            else
            {
                MyTipItem.Text = base.GetColorUString(MyPaintItem.ColorList[FieldIndex]);
            }
            MyDevice.Cursor = Cursors.Hand;
            TDTipWindow.ShowTip(MyTipItem, 1000);
        }
        /// <summary>
        /// Paint-mode version of the cursor mapping. The cases match the IDs from
        /// MakePaintFieldSizeRect. IDs 4 to 7 are the info fields, 8 is the rotation lever with a
        /// hand cursor, and 9 is the preview body. IDs 10 to 13 are the edges and 14 to 17 the
        /// corners, in the same order as in selection mode.
        /// </summary>
        private void ShowPaintCursorSize(int Index)
        {
            switch (Index)
            {
                case 4:
                    {
                        MyDevice.Cursor = Cursors.IBeam;
                        this.ShowFieldToolTip(null, 0, 39);
                        break;
                    }
                case 5:
                    {
                        MyDevice.Cursor = Cursors.IBeam;
                        this.ShowFieldToolTip(null, 1, 40);
                        break;
                    }
                case 6:
                    {
                        MyDevice.Cursor = Cursors.IBeam;
                        this.ShowFieldToolTip(null, 2, 41);
                        break;
                    }
                case 7:
                    {
                        MyDevice.Cursor = Cursors.IBeam;
                        this.ShowFieldToolTip(null, 3, 42);
                        break;
                    }
                case 8:
                    {
                        // ID 8 is the rotation lever field, which MakePaintFieldSizeRect builds
                        // only while the mask and the lever are shown.
                        MyDevice.Cursor = Cursors.Hand;
                        break;
                    }
                case 9:
                    {
                        MyDevice.Cursor = Cursors.SizeAll;
                        break;
                    }
                case 10:
                    {
                        MyDevice.Cursor = Cursors.SizeWE;
                        break;
                    }
                case 11:
                    {
                        MyDevice.Cursor = Cursors.SizeNS;
                        break;
                    }
                case 12:
                    {
                        MyDevice.Cursor = Cursors.SizeWE;
                        break;
                    }
                case 13:
                    {
                        MyDevice.Cursor = Cursors.SizeNS;
                        break;
                    }
                case 14:
                    {
                        MyDevice.Cursor = Cursors.SizeNWSE;
                        break;
                    }
                case 15:
                    {
                        MyDevice.Cursor = Cursors.SizeNESW;
                        break;
                    }
                case 16:
                    {
                        MyDevice.Cursor = Cursors.SizeNESW;
                        break;
                    }
                case 17:
                    {
                        MyDevice.Cursor = Cursors.SizeNWSE;
                        break;
                    }
            }
        }
        /// <summary>
        /// Switches the active paint tool. Selecting the tool that is already active does nothing.
        /// Otherwise the old button is deselected and the new index is stored on the control and,
        /// when one exists, on MyPaintItem.
        /// </summary>
        private void SetPaintToolSelect(int Index)
        {
            if (MyPaintFieldArray[Index].Select)
            {
                return;
            }
            MyPaintFieldArray[MyPaintToolIndex].Select = false;
            MyPaintFieldArray[Index].Select = true;
            MyPaintToolIndex = Index;
            if (MyPaintItem != null)
            {
                MyPaintItem.ToolIndex = Index;
            }
            // Every switch first drops the preview, hides field 13 and turns the mask off. The
            // cases below then turn back on only what the new tool needs.
            this.RemovePreview();
            MyPaintFieldArray[13].Visible = false;
            MyShowPreviewMask = false;
            switch (Index)
            {
                // Tool 1 uses a one-pixel cursor, hides fields 15 and 12, and turns multi-colour
                // off if it was on. That refreshes the colours and the layout, because its toggle
                // button is hidden. It returns early, so the common reset below never runs for it.
                case 1:
                    {
                        MyPaintCursorSize = 1;
                        MyPaintCursorImage = null;
                        MyPaintFieldArray[15].Visible = false;
                        MyPaintFieldArray[12].Visible = false;
                        if (MyUsePaintMultiColor)
                        {
                            MyUsePaintMultiColor = false;
                            MyPaintFieldArray[12].Select = false;
                            UpdatePaintColor();
                            this.UpdateSize();
                        }
                        return;
                    }
                case 2:
                    {
                        // Tools 2 to 4 show field 13 only in multi-colour mode. They show the
                        // preview mask only when multi-colour and its rotation are both on. They
                        // then fall through to the common reset.
                        MyPaintFieldArray[13].Visible = MyUsePaintMultiColor;
                        MyShowPreviewMask = MyUsePaintMultiColorRotation & MyUsePaintMultiColor;
                        break;
                    }
                case 3:
                    {
                        MyPaintFieldArray[13].Visible = MyUsePaintMultiColor;
                        MyShowPreviewMask = MyUsePaintMultiColorRotation & MyUsePaintMultiColor;
                        break;
                    }
                case 4:
                    {
                        MyPaintFieldArray[13].Visible = MyUsePaintMultiColor;
                        MyShowPreviewMask = MyUsePaintMultiColorRotation & MyUsePaintMultiColor;
                        break;
                    }
                case 8:
                    {
                        // Tools 8 and 9 draw with a sized brush. The cursor takes the line size
                        // and shape, field 15 is shown, and the cursor image is built. They return
                        // before the reset that would set the cursor back to one pixel.
                        MyPaintCursorSize = MyPaintLineSize;
                        MyUsePaintCursorEllipse = MyUsePaintEllipse;
                        MyPaintFieldArray[15].Visible = true;
                        MakePaintCursorImage();
                        return;
                    }
                case 9:
                    {
                        MyPaintCursorSize = MyPaintLineSize;
                        MyUsePaintCursorEllipse = MyUsePaintEllipse;
                        MyPaintFieldArray[15].Visible = true;
                        MakePaintCursorImage();
                        return;
                    }
            }
            // Common reset for every other tool: a one-pixel cursor with no image, field 15 hidden
            // and field 12 shown.
            MyPaintCursorSize = 1;
            MyPaintCursorImage = null;
            MyPaintFieldArray[15].Visible = false;
            MyPaintFieldArray[12].Visible = true;
        }
        /// <summary>
        /// Paint-mode version of SetSettingToolField. It places the button in the left column and
        /// returns the next Y.
        /// </summary>
        private int SetPaintToolField(int PosY, int Index, int ID, int Symbol, int Language)
        {
            MyPaintFieldArray[Index].Visible = true;
            MyPaintFieldArray[Index].ID = ID;
            MyPaintFieldArray[Index].Symbol = Symbol;
            MyPaintFieldArray[Index].Language = Language;
            MyPaintFieldArray[Index].PosX = MyFieldPadding.Left;
            MyPaintFieldArray[Index].PosY = PosY;
            MyPaintFieldArray[Index].Size = MyButtonSize;
            return PosY + MyButtonSize.Height + MyFieldDistance;
        }
        /// <summary>
        /// Paint-mode top-row button, always visible. It returns the next X.
        /// </summary>
        private int SetPaintButtonField(int PosX, int Index, int ID, int Symbol, int Language)
        {
            MyPaintFieldArray[Index].Visible = true;
            MyPaintFieldArray[Index].ID = ID;
            MyPaintFieldArray[Index].Symbol = Symbol;
            MyPaintFieldArray[Index].Language = Language;
            MyPaintFieldArray[Index].PosX = PosX;
            MyPaintFieldArray[Index].PosY = MyFieldPadding.Top;
            MyPaintFieldArray[Index].Size = MyButtonSize;
            return PosX + MyButtonSize.Width + MyFieldDistance;
        }
        /// <summary>
        /// Paint-mode top-row button with visibility chosen by the caller. It returns the next X.
        /// </summary>
        private int SetPaintButtonField(bool Visible, int PosX, int Index, int ID, int Symbol, int Language)
        {
            MyPaintFieldArray[Index].Visible = Visible;
            MyPaintFieldArray[Index].ID = ID;
            MyPaintFieldArray[Index].Symbol = Symbol;
            MyPaintFieldArray[Index].Language = Language;
            MyPaintFieldArray[Index].PosX = PosX;
            MyPaintFieldArray[Index].PosY = MyFieldPadding.Top;
            MyPaintFieldArray[Index].Size = MyButtonSize;
            return PosX + MyButtonSize.Width + MyFieldDistance;
        }
        /// <summary>
        /// Like SetSettingClipboardField, it leaves Visible, Symbol and Select of the slot
        /// unchanged.
        /// </summary>
        private void SetPaintClipboardField(int PosX, int PosY, int Index, int ID, int Language, Size Size)
        {
            MyPaintFieldArray[Index].ID = ID;
            MyPaintFieldArray[Index].Language = Language;
            MyPaintFieldArray[Index].PosX = PosX;
            MyPaintFieldArray[Index].PosY = PosY;
            MyPaintFieldArray[Index].Size = Size;
        }
        /// <summary>
        /// Fields 16 to 18 of MyPaintFieldArray are shown or hidden together.
        /// </summary>
        private void SetPaintPreviewButtonVisible(bool Visible)
        {
            MyPaintFieldArray[16].Visible = Visible;
            MyPaintFieldArray[17].Visible = Visible;
            MyPaintFieldArray[18].Visible = Visible;
        }
        /// <summary>
        /// Builds the brush cursor image for sizes above 1. A size of 1 needs no image and returns
        /// at once. The image is allocated again only when it is missing or its width differs.
        /// Otherwise it is cleared and reused, and the surface stays bound to it.
        /// </summary>
        private void MakePaintCursorImage()
        {
            if (MyPaintCursorSize == 1)
            {
                return;
            }
            if (MyPaintCursorImage == null || MyPaintCursorImage.Width != MyPaintCursorSize)
            {
                MyPaintCursorImage = new TDDrawImage(MyPaintCursorSize, MyPaintCursorSize, true);
                MyPaintCursorSurface.SetClip(MyPaintCursorImage);
            }
            else
            {
                MyPaintCursorImage.ClearMemory();
            }
            // In alpha mode the image is left empty here. UpdatePaintCursorImage fills it with the
            // picture under the cursor and the alpha shape.
            if (MyUsePaintAlpha)
            {
                return;
            }
            // SizeLimit is the number of nested rings from the outside to the centre. For a size
            // of 7 it is 4, and ring i starts at offset i with size 7 - 2i, giving 7, 5, 3 and 1.
            int SizeLimit = (MyPaintCursorSize + 1) / 2;
            int Size = MyPaintCursorSize;
            if (MyUsePaintCursorEllipse)
            {
                // An ellipse brush is drawn here only in paint-over mode. Without it the image
                // stays empty and UpdatePaintCursorImage draws the ellipse over the picture under
                // the cursor.
                if (MyUsePaintOver)
                {
                    if (MyUsePaintMultiColor && SizeLimit > 1)
                    {
                        // Each ring takes its colour from MyPaintColorArray at ArrayCount * i /
                        // SizeLimit, which spreads the array from the outside in. With 8 colours
                        // and 4 rings the entries used are 0, 2, 4 and 6.
                        int ArrayCount = MyPaintColorArray.Length;
                        for (int Index = 0; Index < SizeLimit; Index++)
                        {
                            // Outer rings are drawn with a 2-pixel outline. The innermost ring is
                            // drawn with a plain outline.
                            if (Index == SizeLimit - 1)
                            {
                                MyPaintCursorSurface.DrawEllipse(Index, Index, Size - Index * 2, Size - Index * 2, MyPaintColorArray[(ArrayCount * Index) / SizeLimit]);
                            }
                            else
                            {
                                MyPaintCursorSurface.DrawEllipseSize(Index, Index, Size - Index * 2, Size - Index * 2, 2, MyPaintColorArray[(ArrayCount * Index) / SizeLimit]);
                            }
                        }
                    }
                    else if (SizeLimit > 1)
                    {
                        for (int Index = 0; Index < SizeLimit; Index++)
                        {
                            if (Index == SizeLimit - 1)
                            {
                                MyPaintCursorSurface.DrawEllipse(Index, Index, Size - Index * 2, Size - Index * 2, MyPaintColor);
                            }
                            else
                            {
                                MyPaintCursorSurface.DrawEllipseSize(Index, Index, Size - Index * 2, Size - Index * 2, 2, MyPaintColor);
                            }
                        }
                    }
                    else
                    {
                        // With SizeLimit 1 (a size of 2) there is only one ring, so a single
                        // ellipse is drawn.
                        MyPaintCursorSurface.DrawEllipse(0, 0, Size, Size, MyPaintColor);
                    }
                }
            }
            else
            {
                // A square brush in multi-colour mode is a set of nested one-colour rectangle
                // outlines. It uses the same colour spread as the ellipse rings. A single-colour
                // square brush is filled solid.
                if (MyUsePaintMultiColor)
                {
                    int ArrayCount = MyPaintColorArray.Length;
                    for (int Index = 0; Index < SizeLimit; Index++)
                    {
                        MyPaintCursorSurface.DrawRectangle(Index, Index, Size - Index * 2, Size - Index * 2, MyPaintColorArray[(ArrayCount * Index) / SizeLimit]);
                    }
                }
                else
                {
                    MyPaintCursorSurface.FillRectangle(0, 0, Size, Size, MyPaintColor);
                }
            }
        }
        /// <summary>
        /// Redraws the cursor image for the current cursor location. It expects
        /// MakePaintCursorImage to have allocated MyPaintCursorImage whenever the size is above 1.
        /// A size of 1 returns at once.
        /// </summary>
        private void UpdatePaintCursorImage()
        {
            if (MyPaintCursorSize == 1)
            {
                return;
            }
            int SizeLimit = (MyPaintCursorSize + 1) / 2;
            int Size = MyPaintCursorSize;
            if (MyUsePaintAlpha)
            {
                // The image is cleared and the part of the paint image under the cursor is copied
                // in. The offset is the negative cursor location, so image pixel
                // (MyCursorLocation.X, MyCursorLocation.Y) lands at the top-left of the cursor
                // image.
                MyPaintCursorImage.ClearMemory();
                MyPaintCursorSurface.DrawImageClip(MyPaintImage, -MyCursorLocation.X, -MyCursorLocation.Y, MyPaintImageRect.X, MyPaintImageRect.Y, MyPaintImageRect.Width, MyPaintImageRect.Height);
                // In alpha mode the shape is drawn with alpha values. Multi-colour uses nested
                // rings or rectangles, with entries of MyPaintAlphaArray picked by the same
                // ArrayCount * i / SizeLimit spread. Otherwise a filled ellipse or square uses
                // MyPaintAlpha.
                if (MyUsePaintMultiColor && SizeLimit > 1)
                {
                    int ArrayCount = MyPaintAlphaArray.Length;
                    if (MyUsePaintCursorEllipse)
                    {
                        for (int Index = 0; Index < SizeLimit; Index++)
                        {
                            if (Index == SizeLimit - 1)
                            {
                                MyPaintCursorSurface.DrawAlphaEllipse(Index, Index, Size - Index * 2, Size - Index * 2, MyPaintAlphaArray[(ArrayCount * Index) / SizeLimit]);
                            }
                            else
                            {
                                MyPaintCursorSurface.DrawAlphaEllipseSize(Index, Index, Size - Index * 2, Size - Index * 2, 2, MyPaintAlphaArray[(ArrayCount * Index) / SizeLimit]);
                            }
                        }
                    }
                    else
                    {
                        for (int Index = 0; Index < SizeLimit; Index++)
                        {
                            MyPaintCursorSurface.DrawAlphaRectangle(Index, Index, Size - Index * 2, Size - Index * 2, MyPaintAlphaArray[(ArrayCount * Index) / SizeLimit]);
                        }
                    }
                }
                else
                {
                    if (MyUsePaintCursorEllipse)
                    {
                        MyPaintCursorSurface.FillAlphaEllipse(0, 0, Size, Size, MyPaintAlpha);
                    }
                    else
                    {
                        MyPaintCursorSurface.FillAlphaRectangle(0, 0, Size, Size, MyPaintAlpha);
                    }
                }
            }
            else
            {
                // Outside alpha mode, only an ellipse brush without paint-over is redrawn here, on
                // top of the picture under the cursor. Square brushes and paint-over ellipses keep
                // the image that MakePaintCursorImage drew.
                if (MyUsePaintCursorEllipse)
                {
                    if (!MyUsePaintOver)
                    {
                        MyPaintCursorImage.ClearMemory();
                        MyPaintCursorSurface.DrawImageClip(MyPaintImage, -MyCursorLocation.X, -MyCursorLocation.Y, MyPaintImageRect.X, MyPaintImageRect.Y, MyPaintImageRect.Width, MyPaintImageRect.Height);
                        if (MyUsePaintMultiColor && SizeLimit > 1)
                        {
                            int ArrayCount = MyPaintColorArray.Length;
                            for (int Index = 0; Index < SizeLimit; Index++)
                            {
                                if (Index == SizeLimit - 1)
                                {
                                    MyPaintCursorSurface.DrawEllipse(Index, Index, Size - Index * 2, Size - Index * 2, MyPaintColorArray[(ArrayCount * Index) / SizeLimit]);
                                }
                                else
                                {
                                    MyPaintCursorSurface.DrawEllipseSize(Index, Index, Size - Index * 2, Size - Index * 2, 2, MyPaintColorArray[(ArrayCount * Index) / SizeLimit]);
                                }
                            }
                        }
                        else if (SizeLimit > 1)
                        {
                            for (int Index = 0; Index < SizeLimit; Index++)
                            {
                                if (Index == SizeLimit - 1)
                                {
                                    MyPaintCursorSurface.DrawEllipse(Index, Index, Size - Index * 2, Size - Index * 2, MyPaintColor);
                                }
                                else
                                {
                                    MyPaintCursorSurface.DrawEllipseSize(Index, Index, Size - Index * 2, Size - Index * 2, 2, MyPaintColor);
                                }
                            }
                        }
                        else
                        {
                            MyPaintCursorSurface.DrawEllipse(0, 0, Size, Size, MyPaintColor);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Builds the 14 hit fields of paint mode. Slots 0 to 3 are the info fields. Slot 4 is the
        /// rotation lever, slot 5 the preview body, and slots 6 to 13 the edge and corner handles
        /// of MyPreviewImageRect.
        /// </summary>
        private void MakePaintFieldSizeRect()
        {
            MyFieldArray = new TDField[14];
            // The info row starts to the right of two button columns, each with its horizontal
            // padding.
            int PosX = (MyButtonSize.Width + MyFieldPadding.Horizontal) * 2;
            int PosY = MyHeight - MyButtonSize.Height - MyFieldPadding.Bottom;
            int Height = MyInfoFieldHeight;
            MyFieldArray[0] = new TDField(true, true, false, 4, PosX, PosY, MyInfoFieldWidths[0], Height);
            PosX += MyInfoFieldWidths[0] + MyFieldDistance;
            MyFieldArray[1] = new TDField(true, true, false, 5, PosX, PosY, MyInfoFieldWidths[1], Height);
            PosX += MyInfoFieldWidths[1] + MyFieldPadding.Horizontal;
            MyFieldArray[2] = new TDField(true, true, false, 6, PosX, PosY, MyInfoFieldWidths[2], Height);
            PosX += MyInfoFieldWidths[2] + MyFieldDistance;
            MyFieldArray[3] = new TDField(true, true, false, 7, PosX, PosY, MyInfoFieldWidths[3], Height);
            // The preview rectangle is converted from image pixels to control pixels the same way
            // as the selection: scaled by the zoom and shifted by the image location.
            int X = MyPreviewImageRect.X * MyZoomSize + MyPaintImageLocation.X;
            int Y = MyPreviewImageRect.Y * MyZoomSize + MyPaintImageLocation.Y;
            int Width = MyPreviewImageRect.Width * MyZoomSize;
            int Height2 = MyPreviewImageRect.Height * MyZoomSize;
            // The lever is built only while the mask and the lever are both shown. Otherwise slot
            // 4 keeps the value the new array gave it.
            if (MyShowPreviewMask && MyShowPaintRotationLever)
            {
                // The lever sits MyPaintRotationLeverLength from the preview centre, in the
                // direction opposite to the angle's cosine and sine. With a length of 40 it is 40
                // pixels left of the centre at 0 degrees and 40 pixels above it at 90 degrees. Its
                // field is centred on that point.
                int LeverX = X + Width / 2 - System.Convert.ToInt32(MyPaintRotationLeverLength * System.Math.Cos(MyPaintRotationAngle * System.Math.PI / 180d));
                int LeverY = Y + Height2 / 2 - System.Convert.ToInt32(MyPaintRotationLeverLength * System.Math.Sin(MyPaintRotationAngle * System.Math.PI / 180d));
                MyFieldArray[4] = new TDField(true, true, false, 8, LeverX - MyRotationLeverSize.Width / 2, LeverY - MyRotationLeverSize.Height / 2, MyRotationLeverSize.Width, MyRotationLeverSize.Height);
            }
            MyFieldArray[5] = new TDField(true, true, false, 9, X, Y, Width, Height2);
            int FieldSize = MyFieldSize;
            MyFieldArray[6] = new TDField(true, true, false, 10, X - FieldSize, Y, FieldSize, Height2);
            MyFieldArray[7] = new TDField(true, true, false, 11, X, Y - FieldSize, Width, FieldSize);
            MyFieldArray[8] = new TDField(true, true, false, 12, X + Width, Y, FieldSize, Height2);
            MyFieldArray[9] = new TDField(true, true, false, 13, X, Y + Height2, Width, FieldSize);
            MyFieldArray[10] = new TDField(true, true, false, 14, X - FieldSize, Y - FieldSize, FieldSize, FieldSize);
            MyFieldArray[11] = new TDField(true, true, false, 15, X - FieldSize, Y + Height2, FieldSize, FieldSize);
            MyFieldArray[12] = new TDField(true, true, false, 16, X + Width, Y - FieldSize, FieldSize, FieldSize);
            MyFieldArray[13] = new TDField(true, true, false, 17, X + Width, Y + Height2, FieldSize, FieldSize);
        }
        /// <summary>
        /// Recomputes only slot 4 of MyFieldArray from the current angle, so the lever can move
        /// without rebuilding the other handles. MyFieldArray must already exist with at least five
        /// slots, as MakePaintFieldSizeRect builds it.
        /// </summary>
        private void MakePaintFieldRotationLever()
        {
            int X = MyPreviewImageRect.X * MyZoomSize + MyPaintImageLocation.X;
            int Y = MyPreviewImageRect.Y * MyZoomSize + MyPaintImageLocation.Y;
            int Width = MyPreviewImageRect.Width * MyZoomSize;
            int Height = MyPreviewImageRect.Height * MyZoomSize;
            int LeverX = X + Width / 2 - System.Convert.ToInt32(MyPaintRotationLeverLength * System.Math.Cos(MyPaintRotationAngle * System.Math.PI / 180d));
            int LeverY = Y + Height / 2 - System.Convert.ToInt32(MyPaintRotationLeverLength * System.Math.Sin(MyPaintRotationAngle * System.Math.PI / 180d));
            MyFieldArray[4] = new TDField(true, true, false, 8, LeverX - MyRotationLeverSize.Width / 2, LeverY - MyRotationLeverSize.Height / 2, MyRotationLeverSize.Width, MyRotationLeverSize.Height);
        }
        /// <summary>
        /// Makes the preview buffer match MyPreviewImageRect. If the existing image already has
        /// that size, it returns at once, which also leaves the mask buffers untouched. Otherwise
        /// the old image is released before a new one is allocated and bound to its surface.
        /// </summary>
        private void ResizePaintPreviewImage()
        {
            if (MyPreviewImage != null)
            {
                if (MyPreviewImage.Width == MyPreviewImageRect.Width && MyPreviewImage.Height == MyPreviewImageRect.Height)
                {
                    return;
                }
                MyPreviewImage.Release();
            }
            MyPreviewImage = new TDDrawImage(MyPreviewImageRect.Width, MyPreviewImageRect.Height, false);
            MyPreviewSurface.SetClip(MyPreviewImage);
            // While the mask is shown, its memory, with one entry per preview pixel (a 20 by 10
            // preview gives 200), and its image are released and allocated again at the new size.
            if (MyShowPreviewMask)
            {
                if (MyPreviewMaskMemory != null)
                {
                    MyPreviewMaskMemory.Release();
                }
                MyPreviewMaskMemory = new TDDrawMemory(MyPreviewImageRect.Width * MyPreviewImageRect.Height, false);
                if (MyPreviewMaskImage != null)
                {
                    MyPreviewMaskImage.Release();
                }
                MyPreviewMaskImage = new TDDrawImage(MyPreviewImageRect.Width, MyPreviewImageRect.Height, false);
                MyPreviewMaskSurface.SetClip(MyPreviewMaskImage);
            }
        }
        /// <summary>
        /// Keeps the mask state in step with MyShowPreview and MyShowPreviewMask. While both are
        /// on, slot 4 holds the lever or an empty field, and the mask buffers are allocated again
        /// only when their size no longer matches the preview.
        /// </summary>
        private void UpdatePaintPreviewMaskImage()
        {
            if (MyShowPreview && MyShowPreviewMask)
            {
                if (MyShowPaintRotationLever)
                {
                    MakePaintFieldRotationLever();
                }
                else
                {
                    MyFieldArray[4] = new TDField();
                }
                if (MyPreviewMaskImage != null)
                {
                    // Only the mask image size is checked. When it already matches, the mask
                    // memory is kept as well.
                    if (MyPreviewMaskImage.Width == MyPreviewImageRect.Width && MyPreviewMaskImage.Height == MyPreviewImageRect.Height)
                    {
                        return;
                    }
                    MyPreviewMaskImage.Release();
                }
                MyPreviewMaskImage = new TDDrawImage(MyPreviewImageRect.Width, MyPreviewImageRect.Height, false);
                MyPreviewMaskSurface.SetClip(MyPreviewMaskImage);
                if (MyPreviewMaskMemory != null)
                {
                    MyPreviewMaskMemory.Release();
                }
                MyPreviewMaskMemory = new TDDrawMemory(MyPreviewImageRect.Width * MyPreviewImageRect.Height, false);
            }
            else
            {
                // With the mask off, slot 4 is cleared only if the handle array exists, and each
                // mask buffer is released and set to null, so later null checks see it as gone.
                if (MyFieldArray != null)
                {
                    MyFieldArray[4] = new TDField();
                }
                if (MyPreviewMaskImage != null)
                {
                    MyPreviewMaskImage.Release();
                    MyPreviewMaskImage = null;
                }
                if (MyPreviewMaskMemory != null)
                {
                    MyPreviewMaskMemory.Release();
                    MyPreviewMaskMemory = null;
                }
            }
        }
        /// <summary>
        /// Clears MyPaintColorImage before calling ResizePaintMultiColor, so that call sees no
        /// image left from earlier.
        /// </summary>
        private void UpdatePaintMultiColor()
        {
            MyPaintColorImage = null;
            ResizePaintMultiColor();
        }
    }
}
