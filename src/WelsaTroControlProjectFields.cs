/*
 * Loads an item into the paint view, lays out and toggles the project buttons, fills the project
 * information lines and opens media files into WelsaTroItem objects, all as partial members of
 * WelsaTroControl. The Open methods each take a file path and a ref item, fill the item only while
 * it is still null, and return false only when the raw file cannot be read into memory. The
 * SetProjectButton and SetProjectInfo methods read MyProjectItem or MyPaintItem and write
 * visibility flags, text arrays and cached widths, with SetProjectInfoText and GetByteString
 * producing the single lines. The value editor is opened and closed as a pair: opening adds
 * MyInfoValue to MyChildList and hands it the device, and closing removes it and sends a null
 * device.
 */
namespace WelsaTro
{
    #region Using

    using System;
    using System.Drawing;
    using System.Drawing.Imaging;

    using System.Windows.Forms;

    using TDDraw;
    using TDDrawUser;

    using IOSystem;

    #endregion

    /// <summary>Zeichnet ein Bild.</summary>
    public partial class WelsaTroControl : TDDrawControl
    {
        /// <summary>Setzt ein Bild als Projekt.</summary>
        /// <param name="Item">This Item.</param>
        private void SetItemAnimation(WelsaTroItem Item)
        {
            // Animation items bring their own background and image colour, unlike SetItemImage,
            // which uses a fixed value. Setting field 3 is shown for both item kinds, and
            // animation zoom is switched off for a newly loaded animation.
            this.BackColor = Item.BackColor;
            this.ShowSettingToolSelect = true;
            this.MySettingFieldArray[3].Visible = true;
            this.UseAnimationZoom = false;

            this.MyImageColor = Item.ImageColor;

            // The playback window starts at frame 0 and covers every frame. With Frames = 24, the
            // index and the begin are 0, while the count and the end index are both 24, one past
            // the last zero-based frame 23.
            this.MyAnimationFrameIndex = 0;
            this.MyAnimationFrameBegin = 0;
            this.MyAnimationFrameCount = Item.AnimationItem.Frames;

            this.MyAnimationBeginIndex = 0;
            this.MyAnimationEndIndex = Item.AnimationItem.Frames;

            this.MyAnimationMain = Item.AnimationItem;

            // The item's Image becomes the paint target and the clip of MyPaintSurface.
            // MyPaintImageRect covers the whole image from the origin, so 320 x 240 gives (0, 0,
            // 320, 240).
            this.MyPaintImage = Item.Image;
            this.MyPaintSurface.SetClip(Item.Image);
            this.MyPaintImageRect = new Rectangle(0, 0, Item.Image.Width, Item.Image.Height);

            // The sound player is installed on the animation before the first draw and before the
            // layout is recomputed.
            Item.AnimationItem.InstallSoundPlayer();

            this.DrawAnimationImage();

            // OnResize comes after the paint image and its rectangle are set, so the layout is
            // computed for the new image. The item's saved scroll offsets are written after it, so
            // they are the last scroll values assigned here.
            this.OnResize();

            this.MyScroll.PosX = Item.ScrollX;
            this.MyScroll.PosY = Item.ScrollY;

            // The animation tool selection is reset last, to index 0 with false as the first
            // argument.
            this.SetAnimationToolIndex(false, 0);
        }

        /// <summary>Setzt ein Bild als Projekt.</summary>
        /// <param name="Item">This Item.</param>
        private void SetItemImage(WelsaTroItem Item)
        {
            // An item without an image is shown as the empty state instead.
            if (Item.Image == null) this.SetItemEmpty();
            else
            {
                // Both the background and the image colour get the fixed value 0xffffffff rather
                // than values stored in the item, unlike SetItemAnimation.
                this.BackColor = 0xffffffff;
                this.ShowSettingToolSelect = true;
                this.MySettingFieldArray[3].Visible = true;

                this.MyImageColor = 0xffffffff;

                this.MyPaintImage = Item.Image;
                // Here the clip gets an explicit rectangle that covers the full image, while
                // SetItemAnimation uses the single-argument SetClip overload.
                this.MyPaintSurface.SetClip(Item.Image, 0, 0, Item.Image.Width, Item.Image.Height);

                // OnResize runs once before and once after MyPaintImageRect is replaced, and only
                // the second call sees the rectangle of the new image.
                this.OnResize();

                this.MyPaintImageRect = new Rectangle(0, 0, Item.Image.Width, Item.Image.Height);
                this.OnResize();

                // The item's saved scroll position is restored after both layout passes.
                this.MyScroll.PosX = Item.ScrollX;
                this.MyScroll.PosY = Item.ScrollY;
            }
        }



        /// <summary>Startet die Wartenanzeige.</summary>
        /// <param name="Text">This Text.</param>
        private void StartWait(String Text)
        {
            // The text and its measured width are updated on every call, so a wait display that is
            // already showing only changes its message.
            this.MyWaitText = Text;
            this.MyWaitTextWidth = this.GetTextWidth(this.MyFont, Text);

            // When the wait display is already active, the timer keeps running and the device is
            // left as it is.
            if (this.MyShowWait) return;

            // Disabling the timer, setting the interval and enabling it again restarts it with a
            // 16 ms interval, about 62 ticks per second.
            this.MyWaitTimer.Enabled = false;
            this.MyWaitTimer.Interval = 16;
            this.MyWaitTimer.Enabled = true;

            this.MyShowWait = true;

            // The device switches to modal use while the wait display is shown, and this method
            // has no matching step that undoes it.
            this.MyDevice.UseModal = true;
        }



        /// <summary>Gibt die Zwischenspeicher-Version zurück.</summary>
        /// <returns>This Version.</returns>
        private Boolean GetClipboardVersion()
        {
            // Always returns true, without reading any clipboard state.
            return true;
        }

        /// <summary>Gibt den Start-Point im Bild zurück.</summary>
        /// <returns>This Start-Point.</returns>
        private Point GetStartLocation()
        {
            // PosX and PosY are the offsets just past the clipboard button plus the horizontal and
            // vertical padding. They are added to the scroll position, the image location is
            // subtracted, and the result is divided by the zoom size to give image pixels.
            Int32 PosX = this.MyClipboardButtonSize.Width + this.MyFieldPadding.Horizontal;
            Int32 PosY = this.MyClipboardButtonSize.Height + this.MyFieldPadding.Vertical;

            // With button width 32 and horizontal padding 8, PosX is 40. With scroll 100, image
            // location 20 and zoom 2, the point is (100 - 20 + 40) / 2 = 60. Integer division
            // truncates toward zero, and MyZoomSize must not be 0.
            Int32 PointX = (this.MyScroll.PosX - this.MyPaintImageLocation.X + PosX) / this.MyZoomSize;
            Int32 PointY = (this.MyScroll.PosY - this.MyPaintImageLocation.Y + PosY) / this.MyZoomSize;

            // Negative results, which occur when the image starts right of or below the offset
            // point, are clamped to 0. The result is not limited to the image width or height.
            if (PointX < 0) PointX = 0;
            if (PointY < 0) PointY = 0;
            return new Point(PointX, PointY);
        }

        /// <summary>Gibt die Datengröße als Text zurück.</summary>
        /// <param name="ByteSize">This ByteSize.</param>
        /// <returns>This Text.</returns>
        private String GetByteString(Int64 ByteSize)
        {
            // Zero and negative sizes both print as 0 Byte, and sizes below 1024 show the raw
            // count. Larger sizes use binary steps of 1024 and the format #,#.#, which gives at
            // most one decimal and group separators from the current culture. So 1536 gives 1.5
            // KB, 1048576 gives 1 MB and 5368709120 gives 5 GB.
            if (ByteSize <= 0) return "0 Byte";
            else if (ByteSize < 1024) return ByteSize + " Bytes";
            else if (ByteSize < 1024 * 1024)
            {
                Double KByte = ((Double)ByteSize) / 1024.0;
                return KByte.ToString("#,#.#") + " KB";
            }
            else if (ByteSize < 1024 * 1024 * 1024)
            {
                Double MByte = ((Double)ByteSize) / (1024.0 * 1024.0);
                return MByte.ToString("#,#.#") + " MB";
            }
            else
            {
                Double GByte = ((Double)ByteSize) / (1024.0 * 1024.0 * 1024.0);
                return GByte.ToString("#,#.#") + " GB";
            }
        }

        /// <summary>Gibt die Laufzeit als Text zurück.</summary>
        /// <param name="Ticks">This Ticks.</param>
        /// <returns>This Text.</returns>
        private String GetDurationString(Int64 Ticks)
        {
            // Ticks are 100-nanosecond units, so 15,000,000 ticks is 1.5 seconds and prints as
            // 00:00:01:500. TimeSpan.Hours runs from 0 to 23, and days are a separate component
            // that this text does not use.
            TimeSpan TS = new TimeSpan(Ticks);

            return TS.Hours.ToString("D2") + ":" + TS.Minutes.ToString("D2") + ":" +
                TS.Seconds.ToString("D2") + ":" + TS.Milliseconds.ToString("D3");
        }



        /// <summary>Aktualisiert den Zwischenspeicher.</summary>
        private void UpdateClipboard()
        {
            // Each refresh starts from nothing: the retry timer stops, pending thumbnail work is
            // cleared and the old clipboard image is dropped. A hidden clipboard panel therefore
            // ends with no image.
            this.MyClipboardTimer.Enabled = false;
            this.MyClipboardThread.Clear();
            this.MyClipboardImage = null;

            if (this.MyShowClipboard == false) return;

            // A standard bitmap wins over the custom TDImagePNG format when both are present.
            if (Clipboard.ContainsImage() == true)
            {
                try
                {
                    // If the read throws, returns null or holds something other than a Bitmap, so
                    // that the cast fails, the timer is re-enabled so the refresh can be tried
                    // again, and RunNext is not reached.
                    Bitmap Image = (Bitmap)Clipboard.GetData(DataFormats.Bitmap);
                    if (Image == null)
                    {
                        this.MyClipboardTimer.Enabled = true;
                        return;
                    }

                    // The bitmap is wrapped in a TDDrawImage and queued for the clipboard thread
                    // with the clipboard image size.
                    this.MyClipboardThread.AddItem(new TDDrawImage(Image, true), this.MyClipboardImageSize);
                }
                catch (Exception)
                {
                    this.MyClipboardTimer.Enabled = true;
                    return;
                }
            }
            else if (Clipboard.ContainsData("TDImagePNG") == true)
            {
                try
                {
                    // The custom format is read as a byte array and queued with false as the first
                    // argument and the same size. It gets the same retry through the timer on null
                    // or on an exception.
                    Byte[] Value = (Byte[])Clipboard.GetData("TDImagePNG");
                    if (Value == null)
                    {
                        this.MyClipboardTimer.Enabled = true;
                        return;
                    }

                    this.MyClipboardThread.AddItem(false, Value, this.MyClipboardImageSize);
                }
                catch (Exception)
                {
                    this.MyClipboardTimer.Enabled = true;
                    return;
                }
            }
            // RunNext also runs when neither format is present, on the queue that was cleared
            // above.
            this.MyClipboardThread.RunNext();
        }

        /// <summary>Übernimmt die Daten in das Bild.</summary>
        /// <param name="Rect">This Rect.</param>
        /// <returns>This Rect.</returns>
        private Rectangle MakePaintRestore(Rectangle Rect)
        {
            // The rectangle is first mapped through GetImageRect, and every branch returns that
            // mapped value, even when no restore handler is attached or the width is 0.
            Rect = this.MyPaintSurface.GetImageRect(Rect);
            if (this.RestoreEvent == null) return Rect;
            if (Rect.Width == 0) return Rect;

            // Areas above 1000 pixels are sent PNG-encoded with true as the first event argument,
            // and smaller ones as raw bytes with false. For example, 40 x 30 = 1200 takes the PNG
            // path and 30 x 30 = 900 the raw path.
            if ((Rect.Width * Rect.Height) > 1000)
            {
                this.RestoreEvent.Invoke(true, Rect, this.MyPaintSurface.ToArrayImage(ImageFormat.Png, Rect));
                // After a restore snapshot, the paint item gets a new ImageID, is flagged for
                // update and loses its cached byte array. SetProjectInfoPaint then shows the file
                // size of an image item as ?.
                this.MyPaintItem.ImageID++;
                this.MyPaintItem.Update = true;
                this.MyPaintItem.ByteArray = null;
                return Rect;
            }
            //-----------------------------------------------------------------
            this.RestoreEvent.Invoke(false, Rect, this.MyPaintSurface.ToByteArray(Rect));
            this.MyPaintItem.ImageID++;
            this.MyPaintItem.Update = true;
            this.MyPaintItem.ByteArray = null;
            return Rect;
        }



        /// <summary>Öffnet eine Wert-Eingabe.</summary>
        /// <param name="PosX">This PosX.</param>
        /// <param name="Index">This Index.</param>
        /// <param name="Value">This Value.</param>
        /// <param name="ValueMin">This Minimal-Value.</param>
        /// <param name="ValueMax">This Maximal-Value.</param>
        private void OpenInfoValue(Int32 PosX, Int32 Index, Int32 Value, Int32 ValueMin, Int32 ValueMax)
        {
            // This overload places the editor on the bottom row, at the control height minus the
            // button height minus the bottom padding, for example 600 - 32 - 8 = 560. It also
            // clears MyMouseDown, which the other overload does not do.
            Int32 PosY = this.MyHeight - this.MyButtonSize.Height - this.MyFieldPadding.Bottom;
            // The width comes from MyInfoFieldWidths at Index, so Index must be a valid position
            // in that array. The same Index is kept in MyInfoValueIndex.
            Int32 Width = this.MyInfoFieldWidths[Index];

            this.MyMouseDown = false;

            this.MyInfoValueIndex = Index;
            // Adding the editor to MyChildList and sending it the current device attaches it, and
            // CloseInfoValue undoes both steps.
            this.MyChildList.Add(this.MyInfoValue);

            this.MyInfoValue.Message(TDDrawMessage.ChangeDevice, this.MyDevice);

            // The requested rectangle is passed through a TDClipRectangle built from the display
            // rectangle before it goes to the editor.
            TDClipRectangle CR = new TDClipRectangle(this.MyDisplayRect.X, this.MyDisplayRect.Y, this.MyDisplayRect.Width, this.MyDisplayRect.Height);
            this.MyInfoValue.Message(TDDrawMessage.SetRectangle, CR.GetRect(PosX, PosY, Width, this.MyInfoFieldHeight));

            // The editor is set up for an Int32 value limited to the range ValueMin through
            // ValueMax.
            this.MyInfoValue.SetValue(true, false, false,
                TypeCode.Int32, Value, ValueMin, ValueMax, null, null);

            // With no mouse button recorded, the editor takes plain focus. Otherwise focus is set
            // with the stored MyMouseEventArgs. A full repaint follows.
            if (this.MyMouseButton == MouseButtons.None) this.MyInfoValue.SetFocus();
            else this.MyInfoValue.SetFocus(this.MyMouseEventArgs);
            this.UpdatePaint(true);
        }

        /// <summary>Öffnet eine Wert-Eingabe.</summary>
        /// <param name="PosX">This PosX.</param>
        /// <param name="PosY">This PosY.</param>
        /// <param name="Index">This Index.</param>
        /// <param name="Value">This Value.</param>
        /// <param name="ValueMin">This Minimal-Value.</param>
        /// <param name="ValueMax">This Maximal-Value.</param>
        private void OpenInfoValue(Int32 PosX, Int32 PosY, Int32 Index, Int32 Value, Int32 ValueMin, Int32 ValueMax)
        {
            // Works like the overload above, except that the caller supplies PosY and MyMouseDown
            // is left unchanged.
            Int32 Width = this.MyInfoFieldWidths[Index];

            this.MyInfoValueIndex = Index;
            this.MyChildList.Add(this.MyInfoValue);

            this.MyInfoValue.Message(TDDrawMessage.ChangeDevice, this.MyDevice);

            TDClipRectangle CR = new TDClipRectangle(this.MyDisplayRect.X, this.MyDisplayRect.Y, this.MyDisplayRect.Width, this.MyDisplayRect.Height);
            this.MyInfoValue.Message(TDDrawMessage.SetRectangle, CR.GetRect(PosX, PosY, Width, this.MyInfoFieldHeight));

            this.MyInfoValue.SetValue(true, false, false,
                TypeCode.Int32, Value, ValueMin, ValueMax, null, null);

            if (this.MyMouseButton == MouseButtons.None) this.MyInfoValue.SetFocus();
            else this.MyInfoValue.SetFocus(this.MyMouseEventArgs);
            this.UpdatePaint(true);
        }

        /// <summary>Schliest die Wert-Eingabe.</summary>
        private void CloseInfoValue()
        {
            // Removes the editor and resets the recorded mouse button, so the next open uses plain
            // focus. It then detaches the editor by sending a null device.
            this.MyChildList.Remove(this.MyInfoValue);
            this.MyMouseButton = MouseButtons.None;
            this.MyInfoValue.Message(TDDrawMessage.ChangeDevice, null);
        }



        /// <summary>Zeigt ein Tooltip an.</summary>
        /// <param name="Text">This Text.</param>
        /// <param name="FieldIndex">This FieldIndex.</param>
        private void ShowProjectToolTip(String Text, Int32 FieldIndex)
        {
            // FieldIndex must be valid for MyProjectFieldArray. The tip is placed at the field's
            // screen position, which is the display offset plus the field position converted by
            // PointToScreen, and it is sized to the field.
            TDField Field = this.MyProjectFieldArray[FieldIndex];

            this.MyTipItem.ScreenPoint = this.MyDevice.PointToScreen(this.MyDisplayRect.X + Field.PosX,
                this.MyDisplayRect.Y + Field.PosY);
            this.MyTipItem.ScreenSize = Field.Size;
            // A field language of -1 shows the caller's Text. Any other value picks the localized
            // string and ignores Text.
            if (Field.Language == -1) this.MyTipItem.Text = Text;
            else this.MyTipItem.Text = this.MyLanguage[Field.Language];

            // The hand cursor is set together with the tip, and TDTipWindow.ShowTip gets the
            // argument 1000.
            this.MyDevice.Cursor = Cursors.Hand;
            TDTipWindow.ShowTip(this.MyTipItem, 1000);
        }



        /// <summary>Setz ein Schaltfeld Rechts.</summary>
        /// <param name="Visible">This Visible.</param>
        /// <param name="PosY">This PosY.</param>
        /// <param name="Index">This Index.</param>
        /// <param name="ID">This ID.</param>
        /// <param name="Symbol">This Symbol.</param>
        /// <param name="Language">This Language.</param>
        /// <returns>This PosY.</returns>
        private Int32 SetProjectToolField(Boolean Visible, Int32 PosY,
            Int32 Index, Int32 ID, Int32 Symbol, Int32 Language)
        {
            // Fills one entry of the right-hand column. Every entry uses the left padding as X and
            // the button size, and the return value is the Y for the next field. With PosY 10,
            // button height 32 and distance 4 it returns 46, so chained calls move down even for
            // invisible fields and leave a gap where they are.
            this.MyProjectFieldArray[Index].Visible = Visible;
            this.MyProjectFieldArray[Index].ID = ID;
            this.MyProjectFieldArray[Index].Symbol = Symbol;
            this.MyProjectFieldArray[Index].Language = Language;

            this.MyProjectFieldArray[Index].PosX = this.MyFieldPadding.Left;
            this.MyProjectFieldArray[Index].PosY = PosY;
            this.MyProjectFieldArray[Index].Size = this.MyButtonSize;
            return PosY + this.MyButtonSize.Height + this.MyFieldDistance;
        }

        /// <summary>Setz ein Schaltfeld unten.</summary>
        /// <param name="PosX">This PosX.</param>
        /// <param name="Index">This Index.</param>
        /// <param name="ID">This ID.</param>
        /// <param name="Symbol">This Symbol.</param>
        /// <param name="Language">This Language.</param>
        /// <returns>This PosY.</returns>
        private Int32 SetProjectButtonField(Int32 PosX, Int32 Index,
            Int32 ID, Int32 Symbol, Int32 Language)
        {
            // Fills one entry of the top row, which is always visible and always at the top
            // padding. It returns the next X, which is PosX plus the button width plus the
            // distance, for example 100 + 32 + 4 = 136.
            this.MyProjectFieldArray[Index].Visible = true;
            this.MyProjectFieldArray[Index].ID = ID;
            this.MyProjectFieldArray[Index].Symbol = Symbol;
            this.MyProjectFieldArray[Index].Language = Language;
            this.MyProjectFieldArray[Index].PosX = PosX;
            this.MyProjectFieldArray[Index].PosY = this.MyFieldPadding.Top;
            this.MyProjectFieldArray[Index].Size = this.MyButtonSize;
            return PosX + this.MyButtonSize.Width + this.MyFieldDistance;
        }

        /// <summary>Setz ein Schaltfeld oben Rechts.</summary>
        /// <param name="PosX">This PosX.</param>
        /// <param name="PosY">This PosY.</param>
        /// <param name="Index">This Index.</param>
        /// <param name="ID">This ID.</param>
        /// <param name="Language">This Language.</param>
        /// <param name="Size">This Size.</param>
        private void SetProjectClipboardField(Int32 PosX, Int32 PosY,
            Int32 Index, Int32 ID, Int32 Language, Size Size)
        {
            // Unlike the other two setters, this one leaves Visible and Symbol unchanged and takes
            // its own Size instead of the button size.
            this.MyProjectFieldArray[Index].ID = ID;
            this.MyProjectFieldArray[Index].Language = Language;
            this.MyProjectFieldArray[Index].PosX = PosX;
            this.MyProjectFieldArray[Index].PosY = PosY;
            this.MyProjectFieldArray[Index].Size = Size;
        }



        /// <summary>Setzt den Stoptext-Project.</summary>
        /// <param name="Info">This String-Info.</param>
        /// <param name="InfoLanguage">This Language.</param>
        private void SetProjectStopText(String Info, Int32 InfoLanguage)
        {
            // A language index other than -1 replaces Info, and each call in this file passes null
            // text with an index. The width is measured with MyFont and stored beside the text.
            if (InfoLanguage != -1) Info = this.MyLanguage[InfoLanguage];

            this.MyProjectStopText = Info;
            this.MyProjectStopWidth = this.GetTextWidth(this.MyFont, this.MyProjectStopText);
        }

        /// <summary>Setzt den Infotext-Project.</summary>
        /// <param name="Index">This Index.</param>
        /// <param name="Titel">This String-Titel.</param>
        /// <param name="Info">This String-Info.</param>
        /// <param name="TitelLanguage">This Language.</param>
        private void SetProjectInfoText(Int32 Index, String Titel, String Info, Int32 TitelLanguage)
        {
            // Titel is taken from the language table unless TitelLanguage is -1, which is how the
            // Gif line keeps its literal title. Both arrays must already exist with room for
            // Index, and the SetProjectInfo methods allocate them before filling.
            if (TitelLanguage != -1) Titel = this.MyLanguage[TitelLanguage];

            // Each line is the title, two spaces, a hyphen, two spaces and then the value, and its
            // pixel width is cached at the same index.
            this.MyProjectInfoTextArray[Index] = Titel + "  -  " + Info;
            this.MyProjectInfoWidths[Index] = this.GetTextWidth(this.MyFont, this.MyProjectInfoTextArray[Index]);
        }



        /// <summary>Setz die Projekt-Schaltflächen der Hauptanzeige.</summary>
        private void SetProjectButtonMain()
        {
            // In the main view, fields 4 and 7 are always shown, while 5, 6, 8 and 10 are shown
            // only when a project is loaded. Fields 9, 1 and 2 are always hidden here.
            this.MyProjectFieldArray[4].Visible = true;
            this.MyProjectFieldArray[7].Visible = true;

            if (this.MyProjectItem == null)
            {
                this.MyProjectFieldArray[5].Visible = false;
                this.MyProjectFieldArray[6].Visible = false;
                this.MyProjectFieldArray[8].Visible = false;
                this.MyProjectFieldArray[10].Visible = false;
            }
            else
            {
                this.MyProjectFieldArray[5].Visible = true;
                this.MyProjectFieldArray[6].Visible = true;
                this.MyProjectFieldArray[8].Visible = true;
                this.MyProjectFieldArray[10].Visible = true;
            }
            this.MyProjectFieldArray[9].Visible = false;

            this.MyProjectFieldArray[1].Visible = false;
            this.MyProjectFieldArray[2].Visible = false;
        }

        /// <summary>Setz die Projekt-Schaltflächen der Einstellungen-Anzeige.</summary>
        private void SetProjectButtonPaint()
        {
            // Fields 5, 6 and 7 are always shown and field 4 is hidden. Without a paint item,
            // fields 8, 10, 9, 2 and 1 are all hidden and the method returns.
            this.MyProjectFieldArray[4].Visible = false;
            this.MyProjectFieldArray[5].Visible = true;
            this.MyProjectFieldArray[6].Visible = true;
            this.MyProjectFieldArray[7].Visible = true;

            if (this.MyPaintItem == null)
            {
                this.MyProjectFieldArray[8].Visible = false;
                this.MyProjectFieldArray[10].Visible = false;

                this.MyProjectFieldArray[9].Visible = false;
                this.MyProjectFieldArray[2].Visible = false;
                this.MyProjectFieldArray[1].Visible = false;
                return;
            }
            else
            {
                this.MyProjectFieldArray[8].Visible = true;
                this.MyProjectFieldArray[10].Visible = true;

                // Field 9 is shown for video, sound, gif and animation items and hidden for image
                // and various items. A FileType that matches none of the cases leaves field 9 as
                // it was.
                switch (this.MyPaintItem.FileType)
                {
                    case WelsaTroItem.File_Image:
                        this.MyProjectFieldArray[9].Visible = false;
                        break;

                    case WelsaTroItem.File_Video:
                        this.MyProjectFieldArray[9].Visible = true;
                        break;

                    case WelsaTroItem.File_Sound:
                        this.MyProjectFieldArray[9].Visible = true;
                        break;

                    case WelsaTroItem.File_Gif:
                        this.MyProjectFieldArray[9].Visible = true;
                        break;

                    case WelsaTroItem.File_Animation:
                        this.MyProjectFieldArray[9].Visible = true;
                        break;

                    case WelsaTroItem.File_Various:
                        this.MyProjectFieldArray[9].Visible = false;
                        break;
                }

                // An image shows fields 2 and 1 and selects field 1 according to
                // UseProjectPreview. An animation shows only field 2, and every other type hides
                // both fields.
                if (this.MyPaintItem.FileType == WelsaTroItem.File_Image)
                {
                    this.MyProjectFieldArray[2].Visible = true;
                    this.MyProjectFieldArray[1].Visible = true;

                    this.MyProjectFieldArray[1].Select = this.MyPaintItem.UseProjectPreview;
                    return;
                }
                else if (this.MyPaintItem.FileType == WelsaTroItem.File_Animation)
                {
                    this.MyProjectFieldArray[2].Visible = true;
                }
                else this.MyProjectFieldArray[2].Visible = false;

                this.MyProjectFieldArray[1].Visible = false;
            }
        }

        /// <summary>Setz die Projekt-Schaltflächen der Arbeitsanzeige.</summary>
        private void SetProjectButtonWork()
        {
            // Uses the same base set as the paint view, but field 2 is shown only for image items,
            // never for animations, and field 1 is always hidden.
            this.MyProjectFieldArray[4].Visible = false;
            this.MyProjectFieldArray[5].Visible = true;
            this.MyProjectFieldArray[6].Visible = true;
            this.MyProjectFieldArray[7].Visible = true;

            if (this.MyPaintItem == null)
            {
                this.MyProjectFieldArray[8].Visible = false;
                this.MyProjectFieldArray[10].Visible = false;
                this.MyProjectFieldArray[2].Visible = false;
                this.MyProjectFieldArray[9].Visible = false;
            }
            else
            {
                this.MyProjectFieldArray[8].Visible = true;
                this.MyProjectFieldArray[10].Visible = true;

                // Each case sets fields 2 and 9 together, and a FileType outside the cases leaves
                // both unchanged.
                switch (this.MyPaintItem.FileType)
                {
                    case WelsaTroItem.File_Image:
                        this.MyProjectFieldArray[2].Visible = true;
                        this.MyProjectFieldArray[9].Visible = false;
                        break;

                    case WelsaTroItem.File_Video:
                        this.MyProjectFieldArray[2].Visible = false;
                        this.MyProjectFieldArray[9].Visible = true;
                        break;

                    case WelsaTroItem.File_Sound:
                        this.MyProjectFieldArray[2].Visible = false;
                        this.MyProjectFieldArray[9].Visible = true;
                        break;

                    case WelsaTroItem.File_Gif:
                        this.MyProjectFieldArray[2].Visible = false;
                        this.MyProjectFieldArray[9].Visible = true;
                        break;

                    case WelsaTroItem.File_Animation:
                        this.MyProjectFieldArray[2].Visible = false;
                        this.MyProjectFieldArray[9].Visible = true;
                        break;

                    case WelsaTroItem.File_Various:
                        this.MyProjectFieldArray[2].Visible = false;
                        this.MyProjectFieldArray[9].Visible = false;
                        break;
                }
            }
            this.MyProjectFieldArray[1].Visible = false;
        }



        /// <summary>Setz die Projektinformationen der Hauptanzeige.</summary>
        private void SetProjectInfoMain()
        {
            // Without a project, both arrays are set to null and language entry 44 is not used.
            // The stop text comes from entry 43 instead.
            if (this.MyProjectItem == null)
            {
                this.MyProjectInfoTextArray = null;
                this.MyProjectInfoWidths = null;
                this.SetProjectStopText(null, 43);
                return;
            }
            //-----------------------------------------------------------------

            this.MyProjectInfoTextArray = new String[8];
            this.MyProjectInfoWidths = new Int32[8];

            // With a project, eight lines are built in a fixed order: the name, then the counts of
            // image, video, sound, animation and various items, then the memory and restore sizes
            // through GetByteString. No count line is built for gif items.
            this.SetProjectInfoText(0, null, this.MyProjectItem.Name, 46);
            this.SetProjectInfoText(1, null, this.MyProjectItem.GetItemCount(WelsaTroItem.File_Image).ToString(), 47);
            this.SetProjectInfoText(2, null, this.MyProjectItem.GetItemCount(WelsaTroItem.File_Video).ToString(), 48);
            this.SetProjectInfoText(3, null, this.MyProjectItem.GetItemCount(WelsaTroItem.File_Sound).ToString(), 49);
            this.SetProjectInfoText(4, null, this.MyProjectItem.GetItemCount(WelsaTroItem.File_Animation).ToString(), 50);
            this.SetProjectInfoText(5, null, this.MyProjectItem.GetItemCount(WelsaTroItem.File_Various).ToString(), 51);
            this.SetProjectInfoText(6, null, this.GetByteString(this.MyProjectItem.GetMemorySize()), 52);
            this.SetProjectInfoText(7, null, this.GetByteString(this.MyProjectItem.GetRestoreSize()), 53);
        }

        /// <summary>Setz die Projektinformationen der Einstellungen-Anzeige.</summary>
        private void SetProjectInfoPaint()
        {
            // Without a paint item, the arrays are set to null and language entry 44 becomes the
            // stop text.
            if (this.MyPaintItem == null)
            {
                this.MyProjectInfoTextArray = null;
                this.MyProjectInfoWidths = null;
                this.SetProjectStopText(null, 44);
                return;
            }
            //-----------------------------------------------------------------

            String Name = this.MyPaintItem.Name == null ? "?" : this.MyPaintItem.Name;
            // A null Name shows as ?. The number of lines depends on the type: image 6, video 4,
            // sound 3 or 4, gif 4, animation 5 and various 2. Each case allocates both arrays at
            // that length before filling them, and a FileType outside these cases leaves the
            // arrays from the previous call in place.
            switch (this.MyPaintItem.FileType)
            {
                case WelsaTroItem.File_Image:
                    this.MyProjectInfoTextArray = new String[6];
                    this.MyProjectInfoWidths = new Int32[6];

                    this.SetProjectInfoText(0, null, Name, 54);
                    this.SetProjectInfoText(1, null, TDDrawImage.GetFormatExtentionName(this.MyPaintItem.ImageFormat), 170);
                    this.SetProjectInfoText(2, null, this.MyPaintItem.ImageSize.Width + " x " + this.MyPaintItem.ImageSize.Height, 59);

                    // The file size shows as ? while the cached ByteArray is null, which
                    // MakePaintRestore causes after each change to the image.
                    if (this.MyPaintItem.ByteArray == null) this.SetProjectInfoText(3, null, "?", 61);
                    else this.SetProjectInfoText(3, null, this.GetByteString(this.MyPaintItem.FileByteSize), 61);

                    this.SetProjectInfoText(4, null, this.GetByteString(this.MyPaintItem.MemoryByteSize), 62);
                    this.SetProjectInfoText(5, null, this.GetByteString(this.MyPaintItem.RestoreByteSize), 63);
                    break;

                case WelsaTroItem.File_Video:
                    this.MyProjectInfoTextArray = new String[4];
                    this.MyProjectInfoWidths = new Int32[4];

                    this.SetProjectInfoText(0, null, Name, 55);
                    this.SetProjectInfoText(1, null, this.MyPaintItem.ImageSize.Width + " x " + this.MyPaintItem.ImageSize.Height, 59);
                    this.SetProjectInfoText(2, null, this.GetDurationString(this.MyPaintItem.Duration), 60);
                    this.SetProjectInfoText(3, null, this.GetByteString(this.MyPaintItem.FileByteSize), 61);
                    break;

                case WelsaTroItem.File_Sound:
                    // A sound item gets the extra size line only when both a thumbnail image and
                    // its PNG bytes exist. This matches OpenProjectSound, which sets ImageSize
                    // only together with those two.
                    if (this.MyPaintItem.Image == null || this.MyPaintItem.ByteArray == null)
                    {
                        this.MyProjectInfoTextArray = new String[3];
                        this.MyProjectInfoWidths = new Int32[3];

                        this.SetProjectInfoText(0, null, Name, 56);
                        this.SetProjectInfoText(1, null, this.GetDurationString(this.MyPaintItem.Duration), 60);
                        this.SetProjectInfoText(2, null, this.GetByteString(this.MyPaintItem.FileByteSize), 61);
                    }
                    else
                    {
                        this.MyProjectInfoTextArray = new String[4];
                        this.MyProjectInfoWidths = new Int32[4];

                        this.SetProjectInfoText(0, null, Name, 56);
                        this.SetProjectInfoText(1, null, this.MyPaintItem.ImageSize.Width + " x " + this.MyPaintItem.ImageSize.Height, 59);
                        this.SetProjectInfoText(2, null, this.GetDurationString(this.MyPaintItem.Duration), 60);
                        this.SetProjectInfoText(3, null, this.GetByteString(this.MyPaintItem.FileByteSize), 61);
                    }
                    break;

                case WelsaTroItem.File_Gif:
                    this.MyProjectInfoTextArray = new String[4];
                    this.MyProjectInfoWidths = new Int32[4];

                    // The gif title has no language entry, so the literal Gif is passed with -1.
                    this.SetProjectInfoText(0, "Gif", Name, -1);
                    this.SetProjectInfoText(1, null, this.MyPaintItem.ImageSize.Width + " x " + this.MyPaintItem.ImageSize.Height, 59);
                    this.SetProjectInfoText(2, null, this.GetDurationString(this.MyPaintItem.Duration), 60);
                    this.SetProjectInfoText(3, null, this.GetByteString(this.MyPaintItem.FileByteSize), 61);
                    break;

                case WelsaTroItem.File_Animation:
                    this.MyProjectInfoTextArray = new String[5];
                    this.MyProjectInfoWidths = new Int32[5];

                    this.SetProjectInfoText(0, null, Name, 57);
                    this.SetProjectInfoText(1, null, this.MyPaintItem.ImageSize.Width + " x " + this.MyPaintItem.ImageSize.Height, 59);
                    this.SetProjectInfoText(2, null, this.GetDurationString(this.MyPaintItem.Duration), 60);
                    this.SetProjectInfoText(3, null, this.GetByteString(this.MyPaintItem.FileByteSize), 61);
                    this.SetProjectInfoText(4, null, this.GetByteString(this.MyPaintItem.MemoryByteSize), 62);
                    break;

                case WelsaTroItem.File_Various:
                    this.MyProjectInfoTextArray = new String[2];
                    this.MyProjectInfoWidths = new Int32[2];

                    this.SetProjectInfoText(0, null, Name, 58);
                    this.SetProjectInfoText(1, null, this.GetByteString(this.MyPaintItem.FileByteSize), 61);
                    break;
            }
        }

        /// <summary>Setz die Projektinformationen der Arbeitsanzeige.</summary>
        private void SetProjectInfoWork()
        {
            // The work view differs from the paint view only in its empty-state text, language
            // entry 45. With an item, it delegates to SetProjectInfoPaint, whose own null check is
            // then never true.
            if (this.MyPaintItem == null)
            {
                this.MyProjectInfoTextArray = null;
                this.MyProjectInfoWidths = null;
                this.SetProjectStopText(null, 45);
                return;
            }
            //-----------------------------------------------------------------
            this.SetProjectInfoPaint();
        }



        /// <summary>Gibt die Größe im Dateispeicher zurück.</summary>
        /// <param name="FormatIndex">This FormatIndex.</param>
        /// <returns>This ByteSize</returns>
        private Int64 GetProjectPaintItemByteSize(Int32 FormatIndex)
        {
            // MyPaintItem must not be null. Items that are not images report the stored file size,
            // and animations add MyProjectThumbnailSize to it.
            if (this.MyPaintItem.FileType != WelsaTroItem.File_Image)
            {
                if (this.MyPaintItem.FileType != WelsaTroItem.File_Animation)
                    return this.MyPaintItem.FileByteSize;
                else return this.MyProjectThumbnailSize + this.MyPaintItem.FileByteSize;
            }

            // When the requested format is the current save format, the stored file size is used
            // without encoding.
            if (this.MyProjectSaveFormat == FormatIndex)
                return this.MyPaintItem.FileByteSize;

            Byte[] ValueArray = null;
            // The format list is indexed before the switch, so FormatIndex must be a valid entry
            // of FormatList with at least two items in ItemList, even for indexes that fall
            // through to default.
            String ValueText = this.MyProjectSaveArgs.FormatList[FormatIndex].ItemList[1].Text;
            // Indexes 0 to 4 encode the whole image in memory and measure the result, so the cost
            // grows with the image size. Indexes 5 and 6 get a size from helper methods, and any
            // other index returns the stored file size.
            switch (FormatIndex)
            {
                case 0:
                    ValueArray = this.MyPaintItem.Image.ToArrayImage(ImageFormat.Bmp);
                    break;
                case 1:
                    ValueArray = this.MyPaintItem.Image.ToArrayImage(ImageFormat.Gif);
                    break;
                case 2:
                    ValueArray = this.MyPaintItem.Image.ToArrayImage(ImageFormat.Jpeg);
                    break;
                case 3:
                    ValueArray = this.MyPaintItem.Image.ToArrayImage(ImageFormat.Png);
                    break;
                case 4:
                    ValueArray = this.MyPaintItem.Image.ToArrayImage(ImageFormat.Tiff);
                    break;

                case 5:
                    return this.MyPaintItem.Image.GetPicturePaintSize(this.MyProjectThumbnailSize);
                case 6:
                    return TDDrawIcon.GetImageToFileIconSize(this.MyPaintItem.Image);
                default:
                    return this.MyPaintItem.FileByteSize;
            }

            // An encoder result of null counts as 0 bytes.
            if (ValueArray == null) return 0;
            return ValueArray.LongLength;
        }



        /// <summary>Öffnet eine Grafikdatei.</summary>
        /// <param name="FilePath">This FilePath.</param>
        /// <param name="Item">This PictureItem</param>
        /// <returns>Wenn true Timer, aber bei Fehler stoppen.</returns>
        private Boolean OpenProjectImage(String FilePath, ref WelsaTroItem Item)
        {
            // Each opener returns true at once if Item is already set, leaving it untouched. This
            // one also returns true when FromFile yields nothing, so it never returns false.
            if (Item != null) return true;

            // FromFile fills ByteArray and ImageFormat through ref, and a null image leaves Item
            // null.
            Byte[] ByteArray = new Byte[0];
            TDDrawImageFormat ImageFormat = TDDrawImageFormat.None;

            TDDrawImage Image = TDDrawImage.FromFile(FilePath, ref ByteArray, ref ImageFormat);

            if (Image == null) return true;
            Item = new WelsaTroItem(Image, Image.Size, ImageFormat, ByteArray);
            return true;
        }

        /// <summary>Öffnet ein Video.</summary>
        /// <param name="FilePath">This FilePath.</param>
        /// <param name="Item">This PictureItem.</param>
        /// <returns>Wenn true Timer, aber bei Fehler stoppen.</returns>
        private Boolean OpenProjectVideo(String FilePath, ref WelsaTroItem Item)
        {
            // If the media itself is rejected, this returns true with Item still null. Only a
            // failure to read the file into TDFileMemory returns false.
            if (Item != null) return true;

            TDMedia.TDVideoThumbnail VideoObject = new TDMedia.TDVideoThumbnail();
            if (VideoObject.OpenSource(FilePath) == false) return true;

            // Only sources with a video stream, a duration of at least 1 and a frame of at least 1
            // x 1 are accepted.
            if (VideoObject.HasVideo == false || VideoObject.Duration < 1 ||
                VideoObject.Width < 1 || VideoObject.Height < 1)
            {
                VideoObject.Release();
                return true;
            }

            // Media graphics are started before the sample is taken from the middle of the clip,
            // so a Duration of 10,000,000 is sampled at 5,000,000.
            TDMedia.TDMediaGraphics.StartUp();
            if (VideoObject.MakeSample(VideoObject.Duration / 2) == false)
            {
                VideoObject.Release();
                return true;
            }
            //-----------------------------------------------------------------
            TDDrawImage Image = new TDDrawImage(VideoObject.Width, VideoObject.Height, true);
            Int64 Duration = VideoObject.Duration;

            // One frame is rendered over its full size into the memory of a new image. The
            // thumbnail object is released on every path after a successful OpenSource.
            RectangleF SourceRect = new RectangleF(0, 0, VideoObject.Width, VideoObject.Height);
            if (Image == null || Image.HasMemory == false ||
                VideoObject.MakeFrameImage(Image.Memory, Image.Width, Image.Height, SourceRect, SourceRect) == false)
            {
                VideoObject.Release();
                return true;
            }
            VideoObject.Release();
            //-----------------------------------------------------------------
            TDMedia.TDFileMemory Memory = new TDMedia.TDFileMemory();
            // The file is read into TDFileMemory. A failure here is the one case that returns
            // false, and the rendered image is then discarded.
            if (Memory.OpenSource(FilePath) == false) return false;

            Item = new WelsaTroItem(WelsaTroItem.File_Video, Duration, Memory, Image.Size);
            // The extension is lowercased and becomes .avi when it is empty or a bare dot.
            Item.FileExtention = IOSystem.IOFile.GetExtension(FilePath).ToLower();
            if (Item.FileExtention == String.Empty || Item.FileExtention == ".")
                Item.FileExtention = ".avi";

            // The sampled frame becomes the item's image, and its PNG encoding is cached in
            // ByteArray.
            Item.Image = Image;
            Item.ByteArray = Item.Image.ToArrayImage(ImageFormat.Png);
            return true;
        }

        /// <summary>Öffnet eine Sounddatei.</summary>
        /// <param name="FilePath">This FilePath.</param>
        /// <param name="Item">This PictureItem.</param>
        /// <returns>Wenn true Timer, aber bei Fehler stoppen.</returns>
        private Boolean OpenProjectSound(String FilePath, ref WelsaTroItem Item)
        {
            if (Item != null) return true;

            TDMedia.TDSoundPlayer SoundObject = new TDMedia.TDSoundPlayer();
            // The player is used only to read the duration and is released straight away, and a
            // duration below 1 rejects the file.
            if (SoundObject.OpenSource(FilePath) == false) return true;

            Int64 Duration = SoundObject.Duration;
            SoundObject.Release();
            if (Duration < 1) return true;
            //-----------------------------------------------------------------
            TDMedia.TDFileMemory Memory = new TDMedia.TDFileMemory();
            if (Memory.OpenSource(FilePath) == false) return false;

            // The item is created before the thumbnail is tried, so a file whose thumbnail fails
            // still comes back as a sound item with no Image, ImageSize or ByteArray.
            Item = new WelsaTroItem(WelsaTroItem.File_Sound, Duration, Memory, new Size());
            Item.FileExtention = IOSystem.IOFile.GetExtension(FilePath).ToLower();
            if (Item.FileExtention == String.Empty || Item.FileExtention == ".")
                Item.FileExtention = ".wav";

            // The thumbnail is built from the file bytes in memory, not from the path.
            TDMedia.TDAudioThumbnail ImageObject = new TDMedia.TDAudioThumbnail();
            if (ImageObject.OpenSource(Memory.Memory) == false) return true;

            if (ImageObject.Image == null)
            {
                ImageObject.Release();
                return true;
            }

            TDDrawImage Image = new TDDrawImage(ImageObject.Image);
            ImageObject.Release();
            //-----------------------------------------------------------------           
            if (Image == null || Image.HasMemory == false) return true;

            // ImageSize is set only here, together with the image and its PNG bytes.
            Item.Image = Image;
            Item.ImageSize = Image.Size;
            Item.ByteArray = Item.Image.ToArrayImage(ImageFormat.Png);
            return true;
        }

        /// <summary>Öffnet eine Animationdatei.</summary>
        /// <param name="FilePath">This FilePath.</param>
        /// <param name="Item">This PictureItem.</param>
        /// <returns>Wenn true Timer, aber bei Fehler stoppen.</returns>
        private Boolean OpenProjectAnimation(String FilePath, ref WelsaTroItem Item)
        {
            if (Item != null) return true;

            // The animation is parsed from the path, and the raw file is then read separately into
            // TDFileMemory.
            TDAnimationMain Animation = TDAnimationMain.FromFile(FilePath);
            if (Animation == null) return true;
            //-----------------------------------------------------------------                       
            TDMedia.TDFileMemory Memory = new TDMedia.TDFileMemory();
            if (Memory.OpenSource(FilePath) == false) return false;

            Item = new WelsaTroItem(WelsaTroItem.File_Animation, Animation.Duration, Memory,
                new Size(Animation.Width, Animation.Height));
            Item.AnimationItem = Animation;
            // The item's Image is a new TDDrawImage made from the animation's width, height and
            // colour rather than a decoded frame. SetItemAnimation later uses it as the paint
            // image, and ImageColor keeps the same colour.
            Item.Image = new TDDrawImage(Item.AnimationItem.Width, Item.AnimationItem.Height, Item.AnimationItem.Color);
            Item.FileExtention = IOSystem.IOFile.GetExtension(FilePath).ToLower();
            if (Item.FileExtention == String.Empty || Item.FileExtention == ".")
                Item.FileExtention = ".tda";
            Item.ImageColor = Item.AnimationItem.Color;
            return true;
        }

        /// <summary>Öffnet eine Gifdatei.</summary>
        /// <param name="FilePath">This FilePath.</param>
        /// <param name="Item">This PictureItem.</param>
        /// <returns>Wenn true Timer, aber bei Fehler stoppen.</returns>
        private Boolean OpenProjectGif(String FilePath, ref WelsaTroItem Item)
        {
            if (Item != null) return true;

            TDMedia.TDGifPlayer Gif = new TDMedia.TDGifPlayer();
            // The background value is set before the file is opened.
            Gif.BackColor = 0xffffffff;
            if (Gif.OpenSource(FilePath) == false) return true;

            // A GIF with exactly one frame is rejected with Item left null. The next check also
            // rejects zero frames and empty sizes.
            if (Gif.FrameCount == 1)
            {
                Gif.Release();
                return true;
            }

            if (Gif.Width < 1 || Gif.Height < 1 || Gif.FrameCount <= 1)
            {
                Gif.Release();
                return true;
            }
            //-----------------------------------------------------------------
            TDDrawImage Image = new TDDrawImage(Gif.Width, Gif.Height, true);
            Int64 Duration = Gif.Duration;

            // As with video, one frame is rendered into a new image of the GIF's size, and the
            // player is released on every path after OpenSource. The PNG of that frame is cached
            // in ByteArray.
            RectangleF SourceRect = new RectangleF(0, 0, Gif.Width, Gif.Height);
            if (Image == null || Image.HasMemory == false ||
                Gif.MakeFrameImage(Image.Memory, Image.Width, Image.Height, SourceRect, SourceRect) == false)
            {
                Gif.Release();
                return true;
            }
            Gif.Release();
            //-----------------------------------------------------------------
            TDMedia.TDFileMemory Memory = new TDMedia.TDFileMemory();
            // The raw file bytes are read here, and a failure returns false. The default extension
            // is .gif.
            if (Memory.OpenSource(FilePath) == false) return false;

            Item = new WelsaTroItem(WelsaTroItem.File_Gif, Duration, Memory, Image.Size);
            Item.FileExtention = IOSystem.IOFile.GetExtension(FilePath).ToLower();
            if (Item.FileExtention == String.Empty || Item.FileExtention == ".")
                Item.FileExtention = ".gif";

            Item.Image = Image;
            Item.ByteArray = Item.Image.ToArrayImage(ImageFormat.Png);
            return true;
        }

        /// <summary>Öffnet eine beliebige Datei.</summary>
        /// <param name="FilePath">This FilePath.</param>
        /// <param name="Item">This PictureItem.</param>
        /// <returns>Wenn true Timer, aber bei Fehler stoppen.</returns>
        private Boolean OpenProjectVarious(String FilePath, ref WelsaTroItem Item)
        {
            if (Item != null) return true;

            // Accepts any file that can be read into memory. The item has no duration, an empty
            // size and no image, and its extension is .bin when the path has none.
            TDMedia.TDFileMemory Memory = new TDMedia.TDFileMemory();
            if (Memory.OpenSource(FilePath) == false) return false;

            Item = new WelsaTroItem(WelsaTroItem.File_Various, 0, Memory, new Size());
            Item.FileExtention = IOSystem.IOFile.GetExtension(FilePath).ToLower();
            if (Item.FileExtention == String.Empty || Item.FileExtention == ".")
                Item.FileExtention = ".bin";
            return true;
        }



        /// <summary>Zeigt ein Tooltip an.</summary>
        /// <param name="Text">This Text.</param>
        /// <param name="FieldIndex">This FieldIndex.</param>
        private void ShowSettingToolTip(String Text, Int32 FieldIndex)
        {
            // Works like ShowProjectToolTip but reads MySettingFieldArray, so FieldIndex must be
            // valid for that array.
            TDField Field = this.MySettingFieldArray[FieldIndex];

            this.MyTipItem.ScreenPoint = this.MyDevice.PointToScreen(this.MyDisplayRect.X + Field.PosX,
                this.MyDisplayRect.Y + Field.PosY);
            this.MyTipItem.ScreenSize = Field.Size;
            if (Field.Language == -1) this.MyTipItem.Text = Text;
            else this.MyTipItem.Text = this.MyLanguage[Field.Language];

            this.MyDevice.Cursor = Cursors.Hand;
            TDTipWindow.ShowTip(this.MyTipItem, 1000);
        }
    }
}
