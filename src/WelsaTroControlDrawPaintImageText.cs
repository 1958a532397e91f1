/*
 * Renders the control's canvas for several editing modes (painting, image processing, text and
 * texture editing, and animation) on top of the drawing primitives inherited from TDDrawControl.
 * Each top-level method follows the same steps. DrawPaint, DrawImage and DrawText clear the
 * background and turn the image's stored location into screen coordinates by subtracting the
 * scroll position. They then draw the zoomed working image and the optional preview image, with or
 * without a grid, frame the image, and layer overlays, button groups and info text on top. Call
 * order is paint order, so later calls cover earlier ones. Every method only reads the shared
 * fields of the partial class (zoom, scroll, rectangles, flags, field arrays) and assigns none of
 * them; only local values change.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using TDDraw;
using TDDrawUser;

namespace WelsaTro
{
    /// <summary>
    /// Представляет элемент управления рисования картинки.
    /// </summary>
    public partial class WelsaTroControl : TDDrawControl
    {
        // =============================================================
        // Закрытые методы
        // =============================================================
        #region Закрытые методы

        /// <summary>
        /// Рисует картинку для рисования.
        /// </summary>
        private void DrawPaint()
        {
            // Clears the whole surface first; every later call paints over it, so the order of the
            // calls below is the stacking order from back to front.
            FillBackground(MyBackColor);

            // The image's screen position is its stored location minus the scroll offset. For
            // example, a location of 40 with a scroll of 10 puts the image at X = 30, and
            // scrolling further moves it left.
            int PosX = MyScroll.PosX;
            int PosY = MyScroll.PosY;
            int X = MyPaintImageLocation.X - PosX;
            int Y = MyPaintImageLocation.Y - PosY;
            // Width and Height are in image pixels; they are multiplied by ZoomSize wherever a
            // screen size is needed.
            int Width = MyPaintImageRect.Width;
            int Height = MyPaintImageRect.Height;
            int ZoomSize = MyZoomSize;

            // The grid is drawn only when zoomed. At ZoomSize 1 MyShowGridLines is ignored and the
            // plain branch below runs.
            if (MyShowGridLines && ZoomSize > 1)
            {
                // есть сетка и новый масштаб больше 1
                if (MyGridLineSize == 1)
                {
                    // With a one-pixel grid line, the sub-rectangle MyPaintImageRect of
                    // MyPaintImage is scaled by ZoomSize and drawn at (X, Y), with the grid tinted
                    // by MyGridAlpha against MyBackColor.
                    DrawImageZoomGridAlpha(X, Y, ZoomSize,
                        MyPaintImage, MyPaintImageRect.X, MyPaintImageRect.Y,
                        Width, Height, MyGridAlpha, MyBackColor);
                }
                else
                {
                    // Thicker grid lines use the variant that also takes MyGridLineSize; the other
                    // arguments match the one-pixel call.
                    DrawImageZoomGridAlphaSize(X, Y, ZoomSize,
                        MyGridLineSize, MyPaintImage, MyPaintImageRect.X, MyPaintImageRect.Y,
                        Width, Height, MyGridAlpha, MyBackColor);
                }

                // The preview image sits at X + MyPreviewImageRect.X * ZoomSize. For example, X =
                // 30, a preview offset of 3 and zoom 4 place it at 42, which keeps it aligned with
                // the scaled pixels of the image beneath.
                if (MyShowPreview)
                {
                    // The variants without a background color are chosen only when painting over
                    // is on and alpha painting is off. Every other combination uses the variants
                    // that also receive MyBackColor.
                    if (MyUsePaintOver && MyUsePaintAlpha == false)
                    {
                        // новый рисунок рисуется поверх со сеткой
                        if (MyGridLineSize == 1)
                        {
                            // The last four arguments are the paint image's own area in screen
                            // pixels, computed the same way as the preview position, so both are
                            // measured from the same origin X, Y.
                            DrawImageZoomGridAlpha(MyPreviewImage,
                                X + MyPreviewImageRect.X * ZoomSize,
                                Y + MyPreviewImageRect.Y * ZoomSize,
                                ZoomSize,
                                MyGridAlpha,
                                X + MyPaintImageRect.X * ZoomSize,
                                Y + MyPaintImageRect.Y * ZoomSize,
                                MyPaintImageRect.Width * ZoomSize,
                                MyPaintImageRect.Height * ZoomSize);
                        }
                        else
                        {
                            DrawImageZoomGridAlphaSize(MyPreviewImage,
                                X + MyPreviewImageRect.X * ZoomSize,
                                Y + MyPreviewImageRect.Y * ZoomSize,
                                ZoomSize, MyGridLineSize,
                                MyGridAlpha,
                                X + MyPaintImageRect.X * ZoomSize,
                                Y + MyPaintImageRect.Y * ZoomSize,
                                MyPaintImageRect.Width * ZoomSize,
                                MyPaintImageRect.Height * ZoomSize);
                        }
                    }
                    else
                    {
                        if (MyGridLineSize == 1)
                        {
                            DrawImageZoomGridAlpha(MyPreviewImage,
                                X + MyPreviewImageRect.X * ZoomSize,
                                Y + MyPreviewImageRect.Y * ZoomSize,
                                ZoomSize,
                                MyGridAlpha,
                                X + MyPaintImageRect.X * ZoomSize,
                                Y + MyPaintImageRect.Y * ZoomSize,
                                MyPaintImageRect.Width * ZoomSize,
                                MyPaintImageRect.Height * ZoomSize,
                                MyBackColor);
                        }
                        else
                        {
                            DrawImageZoomGridAlphaSize(MyPreviewImage,
                                X + MyPreviewImageRect.X * ZoomSize,
                                Y + MyPreviewImageRect.Y * ZoomSize,
                                ZoomSize, MyGridLineSize, MyGridAlpha,
                                X + MyPaintImageRect.X * ZoomSize,
                                Y + MyPaintImageRect.Y * ZoomSize,
                                MyPaintImageRect.Width * ZoomSize,
                                MyPaintImageRect.Height * ZoomSize,
                                MyBackColor);
                        }
                    }
                }

                // In the grid branch the frame color comes from GetColorGrid applied to the
                // background and grid alpha. The frame adds one MyBorderSize to each scaled
                // dimension, while the plain branch below adds two.
                DrawBorderLine(
                    X - MyBorderSize,
                    Y - MyBorderSize,
                    Width * ZoomSize + MyBorderSize,
                    Height * ZoomSize + MyBorderSize,
                    MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize,
                    GetColorGrid(MyBackColor, MyGridAlpha));
            }
            else
            {
                // Without a grid the image is simply scaled by ZoomSize; at zoom 1 this is a
                // one-to-one copy of MyPaintImageRect.
                DrawImageZoom(X, Y, ZoomSize,
                    MyPaintImage, MyPaintImageRect.X, MyPaintImageRect.Y,
                    Width, Height, MyBackColor);

                if (MyShowPreview)
                {
                    if (MyUsePaintOver && MyUsePaintAlpha == false)
                    {
                        // новый рисунок рисуется поверх
                        DrawImageZoom(MyPreviewImage,
                            X + MyPreviewImageRect.X * ZoomSize,
                            Y + MyPreviewImageRect.Y * ZoomSize, ZoomSize);
                    }
                    else
                    {
                        DrawImageZoom(MyPreviewImage,
                            X + MyPreviewImageRect.X * ZoomSize,
                            Y + MyPreviewImageRect.Y * ZoomSize, ZoomSize, MyBackColor);
                    }
                }

                // The frame surrounds the scaled image with MyBorderSize on every side. For a
                // 100-pixel-wide image at zoom 3 with border 1, it starts at X - 1 and is 302
                // pixels wide.
                if (ZoomSize == 1)
                {
                    DrawBorderLine(
                        X - MyBorderSize,
                        Y - MyBorderSize,
                        Width + MyBorderSize * 2,
                        Height + MyBorderSize * 2,
                        MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderColor);
                }
                else
                {
                    DrawBorderLine(
                        X - MyBorderSize,
                        Y - MyBorderSize,
                        Width * ZoomSize + MyBorderSize * 2,
                        Height * ZoomSize + MyBorderSize * 2,
                        MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderColor);
                }
            }

            // Overlays follow the image and its frame, so the cursor, preview outline and cross
            // are never hidden by the image.
            if (MyShowCursor == true)
            {
                DrawPaintCursor();
            }

            if (MyShowPreview == true)
            {
                // The rotation lever is enabled only when preview painting, the preview mask and
                // the lever flag are all set; its length and angle come from the paint-mode
                // fields.
                DrawDisplayPreview(MyUsePaintPreview && MyShowPreviewMask && MyShowPaintRotationLever, 8, MyPaintRotationLeverLength, MyPaintRotationAngle);
            }

            // The cross is centred on the mouse position in screen coordinates and reaches
            // MyPaintCrossSize pixels to each side.
            if (MyShowPaintCursorCross == true)
            {
                if (MyGridLineSize == 1)
                {
                    // With one-pixel lines each arm is MyPaintCrossSize * 2 + 1 long, so it covers
                    // the centre pixel. A cross size of 5 gives a line that starts at X - 5 and
                    // spans 11 pixels.
                    DrawLineXSelectAlpha(MyMouseLocation.X - MyPaintCrossSize, MyMouseLocation.Y, MyPaintCrossSize * 2 + 1, MySelectAlpha);
                    DrawLineYSelectAlpha(MyMouseLocation.X, MyMouseLocation.Y - MyPaintCrossSize, MyPaintCrossSize * 2 + 1, MySelectAlpha);
                }
                else
                {
                    // For thicker lines the cross is built from MyGridLineSize parallel lines
                    // offset around the mouse. With a size of 3, Index 0 to 2 gives offsets -1, 0
                    // and 1, because 3 / 2 is 1 in integer division.
                    for (int Index = 0; Index < MyGridLineSize; Index++)
                    {
                        DrawLineXSelectAlpha(
                            MyMouseLocation.X - MyPaintCrossSize,
                            MyMouseLocation.Y + Index - MyGridLineSize / 2,
                            MyPaintCrossSize * 2, MySelectAlpha);
                        DrawLineYSelectAlpha(
                            MyMouseLocation.X + Index - MyGridLineSize / 2,
                            MyMouseLocation.Y - MyPaintCrossSize,
                            MyPaintCrossSize * 2, MySelectAlpha);
                    }
                }
            }

            if (MyShowClipboard == true)
            {
                DrawClipboardImage();
            }

            // Paint buttons are always drawn; the tool, colour and thumbnail panels depend on
            // their flags.
            DrawPaintButton();

            if (MyShowPaintTool == true)
            {
                DrawPaintTool();
            }

            if (MyShowPaintColor == true)
            {
                DrawPaintColor();
            }

            if (MyShowThumbnail == true)
            {
                DrawThumbnailImage();
            }

            // Info text comes last so nothing painted in this mode covers it.
            DrawPaintInfo();
        }

        /// <summary>
        /// Рисует кнопки в режиме обработки с изменением.
        /// </summary>
        private void DrawImageButton()
        {
            // Only entries 4 through 10 of MyImageFieldArray are drawn here. Entries 1 through 3
            // belong to DrawImageTool, and entry 0 is drawn by neither.
            for (int Index = 4; Index < 11; Index++)
            {
                TDField Field = MyImageFieldArray[Index];

                if (Field.Visible == true)
                {
                    // Each visible field supplies its selection state, ID, position and symbol;
                    // hidden fields are skipped without affecting the others.
                    DrawButtonImage(
                        Field.Select,
                        Field.ID,
                        Field.PosX,
                        Field.PosY,
                        Field.Symbol);
                }
            }
        }

        /// <summary>
        /// Рисует рабочие кнопки в режиме обработки.
        /// </summary>
        private void DrawImageTool()
        {
            // Covers entries 1 to 3 of MyImageFieldArray, the range just below the one
            // DrawImageButton handles.
            for (int Index = 1; Index < 4; Index++)
            {
                TDField Field = MyImageFieldArray[Index];

                if (Field.Visible)
                {
                    DrawButtonImage(
                        Field.Select, Field.ID,
                        Field.PosX, Field.PosY,
                        Field.Symbol);
                }
            }
        }

        /// <summary>
        /// Рисует кнопку условия в режиме обработки.
        /// </summary>
        /// <param name="Selected">True - если кнопка выбрана.</param>
        private void DrawImageItemButton(
            bool Selected,
            int Index,
            int PosX,
            int PosY)
        {
            // Every list button shares the same size and corner rounding; the state checks below
            // only choose colours and the hover offset.
            int Width = MyImageButtonSize.Width;
            int Height = MyImageButtonSize.Height;
            int RoundX = MyButtonRundLocation.X;
            int RoundY = MyButtonRundLocation.Y;

            // A selected button shows pressed colours, unless the pointer is over it with no mouse
            // button held, in which case it shows the hover look.
            if (Selected == true)
            {
                // рисуем контур кнопки
                if (MyImageIndex == Index && MyMouseDown == false)
                {
                    // отображаем наведенную кнопку
                    FillRectangleRoundAlpha(
                        PosX + MyButtonShadowLocation.X + MyButtonHoverLocation.X,
                        PosY + MyButtonShadowLocation.Y + MyButtonHoverLocation.Y,
                        Width + MyButtonHoverLocation.X, Height + MyButtonHoverLocation.Y,
                        RoundX, RoundY, 0x20000000u);
                    // The hover look draws the shadow shifted and enlarged by
                    // MyButtonHoverLocation, then moves the button the opposite way. With a hover
                    // offset of 2, the shadow starts 2 pixels further right and the button 2
                    // pixels further left. Because PosX and PosY change here, the icon drawn later
                    // is centred on the moved button.
                    PosX -= MyButtonHoverLocation.X;
                    PosY -= MyButtonHoverLocation.Y;
                    FillRectangleRoundXColorArray(
                        PosX, PosY,
                        Width, Height,
                        RoundX, RoundY,
                        MyButtonDrawColorHover.ColorArray);
                    DrawRectangleRoundSize(
                        PosX, PosY,
                        Width, Height,
                        RoundX, RoundY,
                        MyBorderSize, MyButtonDrawColorHover.End);
                }
                else
                {
                    // отображаем обычную кнопку
                    FillRectangleRoundAlpha(
                        PosX + MyButtonShadowLocation.X,
                        PosY + MyButtonShadowLocation.Y,
                        Width, Height,
                        RoundX, RoundY, 0x20000000u);
                    // The face is filled from a colour array and the outline uses the End colour
                    // of the same set, so face and border always come from one colour scheme.
                    FillRectangleRoundXColorArray(
                        PosX, PosY,
                        Width, Height,
                        RoundX, RoundY,
                        MyButtonDrawColorPress.ColorArray);
                    DrawRectangleRoundSize(
                        PosX, PosY,
                        Width, Height,
                        RoundX, RoundY,
                        MyBorderSize, MyButtonDrawColorPress.End);
                }
            }
            else
            {
                // если не выставлена кнопка
                if (MyImageIndex == Index)
                {
                    // For an unselected button under the pointer, a held mouse button shows the
                    // pressed colours, before any change of selection.
                    if (MyMouseDown == true)
                    {
                        FillRectangleRoundAlpha(
                            PosX + MyButtonShadowLocation.X,
                            PosY + MyButtonShadowLocation.Y,
                            Width, Height,
                            RoundX, RoundY, 0x20000000u);
                        FillRectangleRoundXColorArray(
                            PosX, PosY,
                            Width, Height,
                            RoundX, RoundY,
                            MyButtonDrawColorPress.ColorArray);
                        DrawRectangleRoundSize(
                            PosX, PosY,
                            Width, Height,
                            RoundX, RoundY,
                            MyBorderSize, MyButtonDrawColorPress.End);
                    }
                    else
                    {
                        // отображаем наведенную кнопку
                        FillRectangleRoundAlpha(
                            PosX + MyButtonShadowLocation.X + MyButtonHoverLocation.X,
                            PosY + MyButtonShadowLocation.Y + MyButtonHoverLocation.Y,
                            Width + MyButtonHoverLocation.X, Height + MyButtonHoverLocation.Y,
                            RoundX, RoundY, 0x20000000u);
                        // Same shift as in the selected hover case: the button moves against the
                        // hover offset after its shadow is drawn.
                        PosX -= MyButtonHoverLocation.X;
                        PosY -= MyButtonHoverLocation.Y;
                        FillRectangleRoundXColorArray(
                            PosX, PosY,
                            Width, Height,
                            RoundX, RoundY,
                            MyButtonDrawColorHover.ColorArray);
                        DrawRectangleRoundSize(
                            PosX, PosY,
                            Width, Height,
                            RoundX, RoundY,
                            MyBorderSize, MyButtonDrawColorHover.End);
                    }
                }
                else
                {
                    // отображаем обычную кнопку
                    FillRectangleRoundAlpha(
                        PosX + MyButtonShadowLocation.X,
                        PosY + MyButtonShadowLocation.Y,
                        Width, Height,
                        RoundX, RoundY, 0x20000000u);
                    // An unselected button that is not under the pointer uses the normal colour
                    // set MyButtonDrawColor.
                    FillRectangleRoundXColorArray(
                        PosX, PosY,
                        Width, Height,
                        RoundX, RoundY,
                        MyButtonDrawColor.ColorArray);
                    DrawRectangleRoundSize(
                        PosX, PosY,
                        Width, Height,
                        RoundX, RoundY,
                        MyBorderSize, MyButtonDrawColor.End);
                }
            }

            // The icon comes from MyImageList at the same Index used for the hover check, so Index
            // must be valid for that list. A null image leaves the button without an icon.
            WelsaTroImageItem Item = MyImageList[Index];
            TDDrawImage Image = Item.Image;
            if (Image != null)
            {
                // Centres the icon in the button. A 32-pixel button with a 24-pixel icon moves the
                // icon 4 pixels in; an icon larger than the button gets a negative offset.
                PosX += (Width - Image.Width) / 2;
                PosY += (Height - Image.Height) / 2;

                // Item.Mode picks how the icon is drawn: pixel for pixel, with transparency, or
                // with alpha. Any other mode draws no icon.
                switch (Item.Mode)
                {
                    case TDDrawMode.Pixel:
                        // The base call refers to the inherited three-argument DrawImage, distinct
                        // from this class's parameterless DrawImage that renders the processing
                        // screen.
                        base.DrawImage(Image, PosX, PosY);
                        break;
                    case TDDrawMode.Transparent:
                        DrawImageTransparent(Image, PosX, PosY);
                        break;
                    case TDDrawMode.Alpha:
                        DrawImageAlpha(Image, PosX, PosY);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Рисует кнопки с картинками.
        /// </summary>
        private void DrawImageList()
        {
            // No list buttons are drawn until MyImageListFieldArray exists; a null array returns
            // at once.
            if (MyImageListFieldArray == null)
            {
                return;
            }

            foreach (TDField Field in MyImageListFieldArray)
            {
                if (Field.Visible == false)
                {
                    return;
                }

                // List buttons are always passed as unselected. Their hover and pressed looks come
                // from MyImageIndex and MyMouseDown inside DrawImageItemButton.
                DrawImageItemButton(false, Field.ID, Field.PosX, Field.PosY);
            }
        }

        /// <summary>
        /// Рисует текстовую информацию рисунка в режиме обработки.
        /// </summary>
        private void DrawImageInfo()
        {
            // Info fields sit on the bottom row. They start one button width plus the horizontal
            // padding from the left, and one button height plus the bottom padding above the
            // bottom edge.
            int Delta = MyFieldPadding.Horizontal;
            int PosX = MyButtonSize.Width + Delta;
            int PosY = MyHeight - MyButtonSize.Height - MyFieldPadding.Bottom;
            // ResetMode is passed to every DrawInfoText call here and depends only on whether
            // MyFieldArray has been created.
            bool ResetMode = MyFieldArray != null;

            // Fields 0 and 1 appear when either flag is on; fields 2 and 3, for the selected area,
            // appear only with MyShowInfoRect.
            if (MyShowInfoLocation == true || MyShowInfoRect == true)
            {
                // Each DrawInfoText result is added to PosX, so each field starts after the
                // previous one. Fields 0 and 1 are separated by MyFieldDistance and followed by
                // the wider padding gap before field 2.
                PosX += DrawInfoText(ResetMode, PosX, PosY, 0) + MyFieldDistance;
                PosX += DrawInfoText(ResetMode, PosX, PosY, 1) + Delta;
            }

            // информация о выделенной области
            if (MyShowInfoRect == true)
            {
                PosX += DrawInfoText(ResetMode, PosX, PosY, 2) + MyFieldDistance;
                DrawInfoText(ResetMode, PosX, PosY, 3);
            }
        }

        /// <summary>
        /// Рисует картинку для обработки.
        /// </summary>
        private void DrawImage()
        {
            // Same layout as DrawPaint: background, scaled image, preview, frame, then overlays
            // and buttons on top.
            FillBackground(MyBackColor);

            int PosX = MyScroll.PosX;
            int PosY = MyScroll.PosY;
            int X = MyPaintImageLocation.X - PosX;
            int Y = MyPaintImageLocation.Y - PosY;
            int Width = MyPaintImageRect.Width;
            int Height = MyPaintImageRect.Height;
            int ZoomSize = MyZoomSize;

            if (MyShowGridLines && ZoomSize > 1)
            {
                if (MyGridLineSize == 1)
                {
                    DrawImageZoomGridAlpha(X, Y, ZoomSize, MyPaintImage,
                        MyPaintImageRect.X, MyPaintImageRect.Y,
                        Width, Height, MyGridAlpha, MyBackColor);
                }
                else
                {
                    DrawImageZoomGridAlphaSize(X, Y, ZoomSize,
                        MyGridLineSize, MyPaintImage,
                        MyPaintImageRect.X, MyPaintImageRect.Y,
                        Width, Height, MyGridAlpha, MyBackColor);
                }

                if (MyShowPreview == true)
                {
                    // In processing mode MyUseImageOver alone picks the variant without a
                    // background colour; no alpha flag is checked.
                    if (MyUseImageOver == true)
                    {
                        if (MyGridLineSize == 1)
                        {
                            // Here the preview is also shifted by MyImageRotationRect. For
                            // instance, preview X 10, rotation offset -3, zoom 2 and X 30 give 30
                            // + 7 * 2 = 44.
                            DrawImageZoomGridAlpha(MyPreviewImage,
                                X + (MyPreviewImageRect.X + MyImageRotationRect.X) * ZoomSize,
                                Y + (MyPreviewImageRect.Y + MyImageRotationRect.Y) * ZoomSize,
                                ZoomSize,
                                MyGridAlpha,
                                X + MyPaintImageRect.X * ZoomSize,
                                Y + MyPaintImageRect.Y * ZoomSize,
                                MyPaintImageRect.Width * ZoomSize,
                                MyPaintImageRect.Height * ZoomSize);
                        }
                        else
                        {
                            DrawImageZoomGridAlphaSize(MyPreviewImage,
                                X + (MyPreviewImageRect.X + MyImageRotationRect.X) * ZoomSize,
                                Y + (MyPreviewImageRect.Y + MyImageRotationRect.Y) * ZoomSize,
                                ZoomSize, MyGridLineSize,
                                MyGridAlpha,
                                X + MyPaintImageRect.X * ZoomSize,
                                Y + MyPaintImageRect.Y * ZoomSize,
                                MyPaintImageRect.Width * ZoomSize,
                                MyPaintImageRect.Height * ZoomSize);
                        }
                    }
                    else
                    {
                        if (MyGridLineSize == 1)
                        {
                            DrawImageZoomGridAlpha(MyPreviewImage,
                                X + (MyPreviewImageRect.X + MyImageRotationRect.X) * ZoomSize,
                                Y + (MyPreviewImageRect.Y + MyImageRotationRect.Y) * ZoomSize,
                                ZoomSize,
                                MyGridAlpha,
                                X + MyPaintImageRect.X * ZoomSize,
                                Y + MyPaintImageRect.Y * ZoomSize,
                                MyPaintImageRect.Width * ZoomSize,
                                MyPaintImageRect.Height * ZoomSize,
                                MyBackColor);
                        }
                        else
                        {
                            DrawImageZoomGridAlphaSize(MyPreviewImage,
                                X + (MyPreviewImageRect.X + MyImageRotationRect.X) * ZoomSize,
                                Y + (MyPreviewImageRect.Y + MyImageRotationRect.Y) * ZoomSize,
                                ZoomSize, MyGridLineSize, MyGridAlpha,
                                X + MyPaintImageRect.X * ZoomSize,
                                Y + MyPaintImageRect.Y * ZoomSize,
                                MyPaintImageRect.Width * ZoomSize,
                                MyPaintImageRect.Height * ZoomSize,
                                MyBackColor);
                        }
                    }

                    // The rotation lever is shown only when both image rotation flags are set; it
                    // uses the processing-mode lever length and angle.
                    DrawDisplayPreview(MyShowImageRotation && MyShowImageRotationLever, 8, MyImageRotationLeverLength, MyImageRotationAngle);
                }

                DrawBorderLine(
                    X - MyBorderSize,
                    Y - MyBorderSize,
                    Width * ZoomSize + MyBorderSize,
                    Height * ZoomSize + MyBorderSize,
                    MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize,
                    GetColorGrid(MyBackColor, MyGridAlpha));
            }
            else
            {
                DrawImageZoom(X, Y, ZoomSize, MyPaintImage, MyPaintImageRect.X,
                    MyPaintImageRect.Y, Width, Height, MyBackColor);

                if (MyShowPreview == true)
                {
                    if (MyUseImageOver == true)
                    {
                        DrawImageZoom(MyPreviewImage,
                            X + (MyPreviewImageRect.X + MyImageRotationRect.X) * ZoomSize,
                            Y + (MyPreviewImageRect.Y + MyImageRotationRect.Y) * ZoomSize,
                            ZoomSize);
                    }
                    else
                    {
                        DrawImageZoom(MyPreviewImage,
                            X + (MyPreviewImageRect.X + MyImageRotationRect.X) * ZoomSize,
                            Y + (MyPreviewImageRect.Y + MyImageRotationRect.Y) * ZoomSize,
                            ZoomSize, MyBackColor);
                    }

                    DrawDisplayPreview(MyShowImageRotation && MyShowImageRotationLever, 8, MyImageRotationLeverLength, MyImageRotationAngle);
                }

                if (ZoomSize == 1)
                {
                    DrawBorderLine(
                        X - MyBorderSize,
                        Y - MyBorderSize,
                        Width + MyBorderSize * 2,
                        Height + MyBorderSize * 2,
                        MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderColor);
                }
                else
                {
                    DrawBorderLine(
                        X - MyBorderSize,
                        Y - MyBorderSize,
                        Width * ZoomSize + MyBorderSize * 2,
                        Height * ZoomSize + MyBorderSize * 2,
                        MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderColor);
                }
            }

            // Selection and cursor come after the frame, so they stay visible where they reach the
            // image border.
            if (MyShowSelect == true)
            {
                DrawDisplaySelect(true);
            }

            if (MyShowCursor == true)
            {
                DrawDisplayCursor(1);
            }

            if (MyShowClipboard == true)
            {
                DrawClipboardImage();
            }

            // Button groups are drawn in fixed order (change buttons, tool buttons, then the image
            // list), with thumbnail and info text on top.
            DrawImageButton();
            DrawImageTool();
            DrawImageList();

            if (MyShowThumbnail == true)
            {
                DrawThumbnailImage();
            }

            DrawImageInfo();
        }

        /// <summary>
        /// Рисует кнопки в режиме редактирования с текстом и текстуры.
        /// </summary>
        private void DrawTextButton()
        {
            // Text mode uses entries 3 to 6 of MyTextFieldArray for these buttons; entry 0 is not
            // drawn here.
            for (int Index = 3; Index < 7; Index++)
            {
                TDField Field = MyTextFieldArray[Index];

                if (Field.Visible == true)
                {
                    DrawButtonImage(
                        Field.Select,
                        Field.ID, Field.PosX, Field.PosY,
                        Field.Symbol);
                }
            }
        }

        /// <summary>
        /// Рисует кнопки в режиме редактирования с текстом и текстуры.
        /// </summary>
        private void DrawTextTool()
        {
            // Entries 1 and 2 of MyTextFieldArray are the text-mode tool buttons.
            for (int Index = 1; Index < 3; Index++)
            {
                TDField Field = MyTextFieldArray[Index];

                if (Field.Visible == true)
                {
                    DrawButtonImage(
                        Field.Select,
                        Field.ID, Field.PosX, Field.PosY,
                        Field.Symbol);
                }
            }
        }

        /// <summary>
        /// Рисует текстовую информацию рисунка в режиме редактирования с текстом.
        /// </summary>
        private void DrawTextInfo()
        {
            int Delta = MyFieldPadding.Horizontal;
            int PosX = MyButtonSize.Width + Delta;
            int PosY = MyHeight - MyButtonSize.Height - MyFieldPadding.Bottom;
            bool ResetMode = MyFieldArray != null;

            // All four fields are drawn with no flag checks here; DrawText calls this method only
            // when MyShowInfoRect is set. Fields 0 and 1 take ResetMode, while fields 2 and 3 are
            // always passed false.
            PosX += DrawInfoText(ResetMode, PosX, PosY, 0) + MyFieldDistance;
            PosX += DrawInfoText(ResetMode, PosX, PosY, 1) + Delta;
            PosX += DrawInfoText(false, PosX, PosY, 2) + MyFieldDistance;
            DrawInfoText(false, PosX, PosY, 3);
        }

        /// <summary>
        /// Рисует картинку в режиме редактирования с текстом и текстуры.
        /// </summary>
        private void DrawText()
        {
            // Same sequence as DrawImage, with the preview shifted by MyTextRotationRect and the
            // text rotation fields driving the lever.
            FillBackground(MyBackColor);

            int PosX = MyScroll.PosX;
            int PosY = MyScroll.PosY;
            int X = MyPaintImageLocation.X - PosX;
            int Y = MyPaintImageLocation.Y - PosY;
            int Width = MyPaintImageRect.Width;
            int Height = MyPaintImageRect.Height;
            int ZoomSize = MyZoomSize;

            if (MyShowGridLines && ZoomSize > 1)
            {
                if (MyGridLineSize == 1)
                {
                    DrawImageZoomGridAlpha(X, Y, ZoomSize,
                        MyPaintImage, MyPaintImageRect.X, MyPaintImageRect.Y,
                        Width, Height, MyGridAlpha, MyBackColor);
                }
                else
                {
                    DrawImageZoomGridAlphaSize(X, Y, ZoomSize,
                        MyGridLineSize, MyPaintImage,
                        MyPaintImageRect.X, MyPaintImageRect.Y,
                        Width, Height, MyGridAlpha, MyBackColor);
                }

                if (MyShowPreview == true)
                {
                    if (MyUseTextOver == true)
                    {
                        if (MyGridLineSize == 1)
                        {
                            DrawImageZoomGridAlpha(MyPreviewImage,
                                X + (MyPreviewImageRect.X + MyTextRotationRect.X) * ZoomSize,
                                Y + (MyPreviewImageRect.Y + MyTextRotationRect.Y) * ZoomSize,
                                ZoomSize,
                                MyGridAlpha,
                                X + MyPaintImageRect.X * ZoomSize,
                                Y + MyPaintImageRect.Y * ZoomSize,
                                MyPaintImageRect.Width * ZoomSize,
                                MyPaintImageRect.Height * ZoomSize);
                        }
                        else
                        {
                            DrawImageZoomGridAlphaSize(MyPreviewImage,
                                X + (MyPreviewImageRect.X + MyTextRotationRect.X) * ZoomSize,
                                Y + (MyPreviewImageRect.Y + MyTextRotationRect.Y) * ZoomSize,
                                ZoomSize, MyGridLineSize,
                                MyGridAlpha,
                                X + MyPaintImageRect.X * ZoomSize,
                                Y + MyPaintImageRect.Y * ZoomSize,
                                MyPaintImageRect.Width * ZoomSize,
                                MyPaintImageRect.Height * ZoomSize);
                        }
                    }
                    else
                    {
                        if (MyGridLineSize == 1)
                        {
                            DrawImageZoomGridAlpha(MyPreviewImage,
                                X + (MyPreviewImageRect.X + MyTextRotationRect.X) * ZoomSize,
                                Y + (MyPreviewImageRect.Y + MyTextRotationRect.Y) * ZoomSize,
                                ZoomSize,
                                MyGridAlpha,
                                X + MyPaintImageRect.X * ZoomSize,
                                Y + MyPaintImageRect.Y * ZoomSize,
                                MyPaintImageRect.Width * ZoomSize,
                                MyPaintImageRect.Height * ZoomSize,
                                MyBackColor);
                        }
                        else
                        {
                            DrawImageZoomGridAlphaSize(MyPreviewImage,
                                X + (MyPreviewImageRect.X + MyTextRotationRect.X) * ZoomSize,
                                Y + (MyPreviewImageRect.Y + MyTextRotationRect.Y) * ZoomSize,
                                ZoomSize, MyGridLineSize, MyGridAlpha,
                                X + MyPaintImageRect.X * ZoomSize,
                                Y + MyPaintImageRect.Y * ZoomSize,
                                MyPaintImageRect.Width * ZoomSize,
                                MyPaintImageRect.Height * ZoomSize,
                                MyBackColor);
                        }
                    }

                    // The lever appears only when both text rotation flags are set, using the
                    // text-mode length and angle.
                    DrawDisplayPreview(MyShowTextRotation && MyShowTextRotationLever, 5, MyTextRotationLeverLength, MyTextRotationAngle);
                }

                DrawBorderLine(
                    X - MyBorderSize,
                    Y - MyBorderSize,
                    Width * ZoomSize + MyBorderSize,
                    Height * ZoomSize + MyBorderSize,
                    MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize,
                    GetColorGrid(MyBackColor, MyGridAlpha));
            }
            else
            {
                DrawImageZoom(X, Y, ZoomSize, MyPaintImage,
                    MyPaintImageRect.X, MyPaintImageRect.Y, Width, Height, MyBackColor);

                if (MyShowPreview == true)
                {
                    if (MyUseTextOver == true)
                    {
                        DrawImageZoom(MyPreviewImage,
                            X + (MyPreviewImageRect.X + MyTextRotationRect.X) * ZoomSize,
                            Y + (MyPreviewImageRect.Y + MyTextRotationRect.Y) * ZoomSize,
                            ZoomSize);
                    }
                    else
                    {
                        DrawImageZoom(MyPreviewImage,
                            X + (MyPreviewImageRect.X + MyTextRotationRect.X) * ZoomSize,
                            Y + (MyPreviewImageRect.Y + MyTextRotationRect.Y) * ZoomSize,
                            ZoomSize, MyBackColor);
                    }

                    DrawDisplayPreview(MyShowTextRotation && MyShowTextRotationLever, 5, MyTextRotationLeverLength, MyTextRotationAngle);
                }

                if (ZoomSize == 1)
                {
                    DrawBorderLine(
                        X - MyBorderSize, Y - MyBorderSize,
                        Width + MyBorderSize * 2, Height + MyBorderSize * 2,
                        MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderColor);
                }
                else
                {
                    DrawBorderLine(
                        X - MyBorderSize, Y - MyBorderSize,
                        Width * ZoomSize + MyBorderSize * 2, Height * ZoomSize + MyBorderSize * 2,
                        MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderColor);
                }
            }

            // Text mode draws no selection, cursor or cross overlay; only the clipboard image,
            // buttons, thumbnail and info are layered over the image.
            if (MyShowClipboard == true)
            {
                DrawClipboardImage();
            }

            DrawTextButton();
            DrawTextTool();

            if (MyShowThumbnail == true)
            {
                DrawThumbnailImage();
            }

            if (MyShowInfoRect == true)
            {
                DrawTextInfo();
            }
        }

        /// <summary>
        /// Рисует кнопки в режиме анимации.
        /// </summary>
        private void DrawAnimationButton()
        {
            // Animation mode splits MyAnimationFieldArray: entries 11 to 21 here, 1 to 10 in
            // DrawAnimationTool, and entry 0 in neither.
            for (int Index = 11; Index < 22; Index++)
            {
                TDField Field = MyAnimationFieldArray[Index];

                if (Field.Visible == true)
                {
                    DrawButtonImage(
                        Field.Select,
                        Field.ID,
                        Field.PosX, Field.PosY,
                        Field.Symbol);
                }
            }
        }

        /// <summary>
        /// Рисует рабочие кнопки в режиме анимации.
        /// </summary>
        private void DrawAnimationTool()
        {
            for (int Index = 1; Index < 11; Index++)
            {
                TDField Field = MyAnimationFieldArray[Index];

                if (Field.Visible == true)
                {
                    DrawButtonImage(
                        Field.Select, Field.ID,
                        Field.PosX, Field.PosY,
                        Field.Symbol);
                }
            }
        }

        /// <summary>
        /// Рисует информацию об анимации.
        /// </summary>
        private void DrawAnimationInfo()
        {
            // Same bottom-row layout as DrawImageInfo, but with a fixed gap of 5 pixels between
            // paired fields.
            int Delta = MyFieldPadding.Horizontal;
            int PosX = MyButtonSize.Width + Delta;
            int PosY = MyHeight - MyButtonSize.Height - MyFieldPadding.Bottom;
            bool ResetMode = MyFieldArray != null;

            if (MyShowInfoLocation == true || MyShowInfoRect == true)
            {
                PosX += DrawInfoText(ResetMode, PosX, PosY, 0) + 5;
                PosX += DrawInfoText(ResetMode, PosX, PosY, 1) + Delta;
            }

            // информация о выделенной области
            if (MyShowInfoRect == true)
            {
                PosX += DrawInfoText(ResetMode, PosX, PosY, 2) + 5;
                DrawInfoText(ResetMode, PosX, PosY, 3);
            }
        }

        /// <summary>
        /// Рисует надпись после остановки анимации.
        /// </summary>
        private void DrawAnimationStopText(
            string Text,
            int TextWidth)
        {
            // The box size is the text width and the font height plus MyProjectInfoPadding on both
            // sides.
            int Width = TextWidth + MyProjectInfoPadding.Horizontal;
            int Height = MyFont.Height + MyProjectInfoPadding.Vertical;
            // The box is centred after reserving 15 pixels. For a control width of 800 and a box
            // width of 200, this gives (800 - 200 - 15) / 2 = 292.
            int PosX = (MyWidth - Width - 15) / 2;
            int PosY = (MyHeight - Height - 15) / 2;

            // Keeps the box clear of the corner button area. A small control, such as width 300
            // with a 320-pixel box, gives a negative position, which is raised to the clipboard
            // button width plus padding.
            if (PosX < MyClipboardButtonSize.Width + MyFieldPadding.Horizontal)
            {
                PosX = MyClipboardButtonSize.Width + MyFieldPadding.Horizontal;
            }

            if (PosY < MyClipboardButtonSize.Height + MyFieldPadding.Vertical)
            {
                PosY = MyClipboardButtonSize.Height + MyFieldPadding.Vertical;
            }

            // Moves the box down 15 pixels after clamping, so the stop icon, drawn 15 pixels above
            // the box, starts no higher than the clamped limit.
            PosY += 15;

            // Shadows for the box and icon are drawn first, then the box fill, text, outline and
            // finally the icon, so the icon lies over the box corner.
            FillRectangleAlpha(
                PosX + MyButtonShadowLocation.X,
                PosY + MyButtonShadowLocation.Y,
                Width, Height, 0x20000000u);
            // The icon's left edge is 15 pixels left of the box's right edge and its top is 15
            // pixels above the box, which makes it overlap the top-right corner.
            DrawImageShadowAlphaColorAlpha(
                TDSymbolImages.StopLarge,
                PosX - 15 + Width + MyButtonShadowLocation.X,
                PosY - 15 + MyButtonShadowLocation.Y,
                0x20000000u);
            FillRectangle(PosX, PosY, Width, Height, MyButtonDrawColorHover.Middle);
            // Text is drawn in opaque black inside the padding and limited to TextWidth.
            DrawTextLine(
                MyFont, Text,
                PosX + MyProjectInfoPadding.Left,
                PosY + MyProjectInfoPadding.Top, TextWidth, 0xFF000000u);
            DrawRectangle(PosX, PosY, Width, Height, MyButtonDrawColorHover.End);
            DrawImageTransparent(
                TDSymbolImages.StopLarge,
                PosX - 15 + Width,
                PosY - 15);
        }

        /// <summary>
        /// Рисует значение рамки.
        /// </summary>
        /// <param name="Value">Значение рамки.</param>
        /// <param name="PosX">Позиция X начала.</param>
        /// <param name="PosY">Позиция Y начала.</param>
        /// <param name="Width">Ширина к которой прижимать слева.</param>
        /// <param name="BackColor">Цвет заливки фона.</param>
        private void DrawAnimationValue(
            int Value,
            int PosX,
            int PosY,
            int Width,
            uint BackColor)
        {
            // Draws a box of fixed height MyAnimationTextHeight: shadow, fill with BackColor, a
            // frame of MyBorderSize, then the number in black, limited to the width minus the
            // horizontal text padding.
            FillRectangleAlpha(
                PosX + MyButtonShadowLocation.X,
                PosY + MyButtonShadowLocation.Y,
                Width,
                MyAnimationTextHeight, 0x20000000u);
            FillRectangle(PosX, PosY, Width, MyAnimationTextHeight, BackColor);
            DrawBorderLine(
                PosX, PosY, Width,
                MyAnimationTextHeight,
                MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize,
                MyButtonDrawColor.End);
            DrawTextLine(MyFont, Value.ToString(),
                PosX + MyInfoTextPadding.Left, PosY + MyInfoTextPadding.Top,
                Width - MyInfoTextPadding.Horizontal, 0xFF000000u);
        }

        /// <summary>
        /// Рисует анимацию.
        /// </summary>
        private void DrawAnimationPreview()
        {
            // The preview's screen rectangle is the stored location plus the preview offset scaled
            // by zoom, minus scroll; its sizes are the preview size times zoom.
            int PosX = MyScroll.PosX;
            int PosY = MyScroll.PosY;
            int ZoomSize = MyZoomSize;
            int X = MyPaintImageLocation.X + MyPreviewImageRect.X * ZoomSize - PosX;
            int Y = MyPaintImageLocation.Y + MyPreviewImageRect.Y * ZoomSize - PosY;
            int Width = MyPreviewImageRect.Width * ZoomSize;
            int Height = MyPreviewImageRect.Height * ZoomSize;

            // Four guide lines span the whole control just outside the preview. With Y = 50 and
            // Height 64, the horizontal ones sit on rows 49 and 114, leaving the preview pixels
            // uncovered.
            DrawLineXSelectAlpha(0, Y - 1, MyWidth, MySelectAlpha);
            DrawLineXSelectAlpha(0, Y + Height, MyWidth, MySelectAlpha);
            DrawLineYSelectAlpha(X - 1, 0, MyHeight, MySelectAlpha);
            DrawLineYSelectAlpha(X + Width, 0, MyHeight, MySelectAlpha);

            // The lever is drawn only when both text rotation flags are set.
            if (MyShowTextRotation == true && MyShowTextRotationLever == true)
            {
                // The lever starts at the centre of the preview rectangle.
                X += Width / 2;
                Y += Height / 2;

                int lw = MyRotationLeverSize.Width;
                int lh = MyRotationLeverSize.Height;

                // поворот
                if (MyHoverIndex == 5 && MyMouseDown == true)
                {
                    // Rotation and Width hold the horizontal and vertical distance the mouse has
                    // moved since it was pressed; Width is reused for this.
                    int Rotation = MyMouseLocation.X - MyMouseDownLocation.X;
                    Width = MyMouseLocation.Y - MyMouseDownLocation.Y;

                    DrawLineSelectAlpha(X, Y, Rotation, Width, MySelectAlpha);
                    DrawRectangleSelectAlpha(
                        Rotation - lw / 2, Width - lh / 2,
                        lw, lh, MySelectAlpha);
                }
                else
                {
                    // The lever end is found from MyTextRotationLeverLength and
                    // MyTextRotationAngle in degrees, both subtracted from the centre. With length
                    // 40, angle 0 puts the end 40 pixels left of the centre and angle 90 puts it
                    // 40 pixels above, since screen Y grows downward. Convert.ToInt32 rounds to
                    // the nearest integer, with ties to even.
                    int EndX = X - Convert.ToInt32(MyTextRotationLeverLength * Math.Cos((MyTextRotationAngle) * Math.PI / 180));
                    int EndY = Y - Convert.ToInt32(MyTextRotationLeverLength * Math.Sin((MyTextRotationAngle) * Math.PI / 180));
                    DrawLineSelectAlpha(X, Y, EndX, EndY, MySelectAlpha);
                    // The handle square of MyRotationLeverSize is centred on the lever end.
                    DrawRectangleSelectAlpha(EndX - lw / 2, EndY - lh / 2, lw, lh, MySelectAlpha);
                }
            }
        }
        #endregion
    }
}
