/*
 * Handles mouse release in the control's animation mode and paints the button, info-field,
 * clipboard, thumbnail and cursor-guide parts of its surface. MouseUpAnimation routes the value of
 * MyHoverIndex to an action or to a tool or button index setter, and then usually requests a
 * repaint. The Draw methods share one visual model: a shadow rectangle, a rounded body filled from
 * the normal, hover or press color set, and a border. A hovered body is shifted up and left by
 * MyButtonHoverLocation so it looks raised. Image buttons and the clipboard button take their
 * hover state from MyHoverIndex, color and alpha buttons take it from MyColorIndex, and
 * MyMouseDown separates the pressed look from the hover look.
 */
using System;
using System.Windows.Forms;
using TDDrawUser;
using TDDraw;
using System.Drawing;
using TDMedia;

namespace WelsaTro
{
    public partial class WelsaTroControl : TDDrawControl
    {
        /// <summary>
        /// Runs the action for the element under the pointer when the button is released. Cases
        /// that end in break fall through to UpdatePaint(false) at the bottom. Cases that end in
        /// return skip it, so any repaint for those actions has to come from the handler they call.
        /// An index with no case, such as 3 to 6, 29 to 37 or anything above 77, does nothing but
        /// still repaints.
        /// </summary>
        private void MouseUpAnimation()
        {
            switch (MyHoverIndex)
            {
                // Index 0 has no action and returns before the repaint.
                case 0:
                    return;
                case 1:
                    MouseUpAnimationImage();
                    return;
                // The clipboard button is index 2, the same index DrawClipboardImage checks to
                // choose its hover and press look.
                case 2:
                    MouseUpAnimationClipboard();
                    break;
                // Indexes 7 to 15 handle moving and resizing by edge or corner; they return, so
                // the shared repaint does not run for them.
                case 7:
                    MouseUpAnimationMove();
                    return;
                case 8:
                    MouseUpAnimationLeft();
                    return;
                case 9:
                    MouseUpAnimationTop();
                    return;
                case 10:
                    MouseUpAnimationRight();
                    return;
                case 11:
                    MouseUpAnimationBottom();
                    return;
                case 12:
                    MouseUpAnimationLeftTop();
                    return;
                case 13:
                    MouseUpAnimationLeftBottom();
                    return;
                case 14:
                    MouseUpAnimationRightTop();
                    return;
                case 15:
                    MouseUpAnimationRightBottom();
                    return;
                // Indexes 16 to 19 map in order onto tool indexes 0 to 3, each passing true as the
                // first argument.
                case 16:
                    SetAnimationToolIndex(true, 0);
                    break;
                case 17:
                    SetAnimationToolIndex(true, 1);
                    break;
                case 18:
                    SetAnimationToolIndex(true, 2);
                    break;
                case 19:
                    SetAnimationToolIndex(true, 3);
                    break;
                case 20:
                    MouseUpAnimationPlayTime();
                    break;
                case 21:
                    MouseUpAnimationPlayStart();
                    break;
                case 22:
                    MouseUpAnimationPlayStop();
                    break;
                case 23:
                    MouseUpAnimationPlayLast();
                    break;
                case 24:
                    MouseUpAnimationPlayNext();
                    break;
                case 25:
                    MouseUpAnimationSelectChanged();
                    break;
                case 26:
                    MouseUpAnimationSelectInsert();
                    break;
                case 27:
                    MouseUpAnimationSelectCopy();
                    break;
                case 28:
                    MouseUpAnimationSelectRemove();
                    break;
                case 38:
                    MouseUpAnimationPositionZoom();
                    break;
                // Indexes 39 to 44 map in order onto image tool indexes 0 to 5, so index 41
                // selects tool 2.
                case 39:
                    SetAnimationImageToolIndex(0);
                    break;
                case 40:
                    SetAnimationImageToolIndex(1);
                    break;
                case 41:
                    SetAnimationImageToolIndex(2);
                    break;
                case 42:
                    SetAnimationImageToolIndex(3);
                    break;
                case 43:
                    SetAnimationImageToolIndex(4);
                    break;
                case 44:
                    SetAnimationImageToolIndex(5);
                    break;
                case 45:
                    MouseUpAnimationImageLevelForeground();
                    break;
                case 46:
                    MouseUpAnimationImageLevelForegroundStep();
                    break;
                case 47:
                    MouseUpAnimationImageLevelBackgroundStep();
                    break;
                case 48:
                    MouseUpAnimationImageLevelBackground();
                    break;
                case 49:
                    SetAnimationImageMoveButtonIndex(0);
                    break;
                case 50:
                    SetAnimationImageMoveButtonIndex(1);
                    break;
                case 51:
                    MouseUpAnimationImageMoveHide();
                    break;
                case 52:
                    MouseUpAnimationImageMoveVisible();
                    break;
                case 53:
                    SetAnimationImagePositionButtonIndex(0);
                    break;
                case 54:
                    SetAnimationImagePositionButtonIndex(1);
                    break;
                case 55:
                    SetAnimationImagePositionButtonIndex(2);
                    break;
                case 56:
                    SetAnimationImagePositionButtonIndex(3);
                    break;
                case 57:
                    SetAnimationImagePositionButtonIndex(4);
                    break;
                case 58:
                    MouseUpAnimationImageSizeAspectRatio();
                    break;
                case 59:
                    // Toggles centering and copies the new state into field 14's Select flag. Both
                    // lines must change together, or the drawn selection and the setting disagree.
                    MyUseAnimationCenter = !MyUseAnimationCenter;
                    MyAnimationFieldArray[14].Select = MyUseAnimationCenter;
                    break;
                case 60:
                    MouseUpAnimationImageSizeFast();
                    break;
                case 61:
                    MouseUpAnimationImageSizeQuality();
                    break;
                case 62:
                    MouseUpAnimationImageSizeHighQuality();
                    break;
                case 63:
                    SetAnimationImageSizeButtonIndex(0);
                    break;
                case 64:
                    SetAnimationImageSizeButtonIndex(1);
                    break;
                case 65:
                    SetAnimationImageSizeButtonIndex(2);
                    break;
                case 66:
                    SetAnimationImageSizeButtonIndex(3);
                    break;
                case 67:
                    // Toggles through the UseAnimationItemSetting property rather than the field,
                    // then notifies any UpdateEvent subscriber that the animation image button
                    // state changed. The null check keeps the call from failing when no handler is
                    // attached.
                    UseAnimationItemSetting = !MyUseAnimationItemSetting;
                    if (UpdateEvent != null) UpdateEvent(WelsaTroUpdate.AnimationImageButtonIndex);
                    break;
                case 68:
                    SetAnimationImageItemButtonIndex(0);
                    break;
                case 69:
                    SetAnimationImageItemButtonIndex(1);
                    break;
                case 70:
                    SetAnimationImageItemButtonIndex(2);
                    break;
                case 71:
                    SetAnimationImageItemButtonIndex(3);
                    break;
                // Indexes 72 to 74 return like the move and resize cases, so the shared repaint
                // below does not run for them.
                case 72:
                    MouseUpAnimationImageItemApply();
                    return;
                case 73:
                    MouseUpAnimationImageItemNeg();
                    return;
                case 74:
                    MouseUpAnimationImageItemPos();
                    return;
                case 75:
                    MouseUpAnimationImageSelectCopy();
                    break;
                case 76:
                    MouseUpAnimationSoundApply();
                    break;
                case 77:
                    MouseUpAnimationSoundRemove();
                    break;
            }
            // Reached only by cases that end in break and by indexes with no case; each of these
            // repaints passes false.
            UpdatePaint(false);
        }
        /// <summary>
        /// Draws an image button at PosX, PosY using cell Symbol from the sprite strip, and decides
        /// the hover look by comparing Index with MyHoverIndex. A selected button that is hovered
        /// with the mouse up is drawn raised with normal colors; any other selected button uses
        /// press colors with the hover border. An unselected hovered button uses press colors while
        /// the mouse is down and is drawn raised with hover colors otherwise. Every other button
        /// uses normal colors.
        /// </summary>
        private void DrawButtonImage
            (bool Select, int Index, int PosX, int PosY, int Symbol)
        {
            int Width = MyButtonSize.Width;
            int Height = MyButtonSize.Height;

            if (Select == true)
            {
                if (MyHoverIndex == Index && MyMouseDown == false)
                {
                    // Draws the raised look. The shadow moves by the shadow offset plus the hover
                    // offset and grows by the hover offset, and the body is drawn after PosX and
                    // PosY move up and left by the hover offset. With shadow offset 3, hover
                    // offset 2 and PosX 10, the shadow starts at 15 and the body at 8, so the gap
                    // widens from 3 to 7.
                    FillRectangleRoundAlpha(PosX + MyButtonShadowLocation.X + MyButtonHoverLocation.X, PosY + MyButtonShadowLocation.Y + MyButtonHoverLocation.Y, Width + MyButtonHoverLocation.X, Height + MyButtonHoverLocation.Y
                        , MyButtonRundLocation.X, MyButtonRundLocation.Y, 0x20000000);
                    // Shifting the local coordinates here, not just inside the fill calls, makes
                    // the symbol and the selection marker drawn later follow the raised body.
                    PosX -= MyButtonHoverLocation.X;
                    PosY -= MyButtonHoverLocation.Y;
                    FillRectangleRoundXColorArray(PosX, PosY, Width, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyButtonDrawColor.ColorArray);
                    DrawRectangleRoundSize(PosX, PosY, Width, Height, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyBorderSize, MyButtonDrawColorHover.End);
                }
                else
                {
                    FillRectangleRoundAlpha(PosX + MyButtonShadowLocation.X, PosY + MyButtonShadowLocation.Y, Width, Height, MyButtonRundLocation.X, MyButtonRundLocation.Y, 0x20000000);
                    FillRectangleRoundXColorArray(PosX, PosY, Width, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyButtonDrawColorPress.ColorArray);
                    DrawRectangleRoundSize(PosX, PosY, Width, Height, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyBorderSize, MyButtonDrawColorHover.End);
                }
            }
            else if (MyHoverIndex == Index)
            {
                if (MyMouseDown == true)
                {
                    FillRectangleRoundAlpha(PosX + MyButtonShadowLocation.X, PosY + MyButtonShadowLocation.Y, Width, Height, MyButtonRundLocation.X, MyButtonRundLocation.Y, 0x20000000);
                    FillRectangleRoundXColorArray(PosX, PosY, Width, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyButtonDrawColorPress.ColorArray);
                    DrawRectangleRoundSize(PosX, PosY, Width, Height, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyBorderSize, MyButtonDrawColorPress.End);
                }
                else
                {
                    FillRectangleRoundAlpha(PosX + MyButtonShadowLocation.X + MyButtonHoverLocation.X, PosY + MyButtonShadowLocation.Y + MyButtonHoverLocation.Y, Width + MyButtonHoverLocation.X, Height + MyButtonHoverLocation.Y
                        , MyButtonRundLocation.X, MyButtonRundLocation.Y, 0x20000000);
                    PosX -= MyButtonHoverLocation.X;
                    PosY -= MyButtonHoverLocation.Y;
                    FillRectangleRoundXColorArray(PosX, PosY, Width, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyButtonDrawColorHover.ColorArray);
                    DrawRectangleRoundSize(PosX, PosY, Width, Height, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyBorderSize, MyButtonDrawColorHover.End);
                }
            }
            else
            {
                FillRectangleRoundAlpha(PosX + MyButtonShadowLocation.X, PosY + MyButtonShadowLocation.Y, Width, Height, MyButtonRundLocation.X, MyButtonRundLocation.Y, 0x20000000);
                FillRectangleRoundXColorArray(PosX, PosY, Width, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyButtonDrawColor.ColorArray);
                DrawRectangleRoundSize(PosX, PosY, Width, Height, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyBorderSize, MyButtonDrawColor.End);
            }

            // The source X of the symbol is its cell number times the cell width, so a 16-pixel
            // cell with Symbol 3 is cut from X 48. The source Y is 0, so every cell comes from the
            // strip's top row.
            DrawImageAlpha(PosX + MyButtonSymbolLocation.X, PosY + MyButtonSymbolLocation.Y, MySymbolSize.Width, MySymbolSize.Height, MySymbolImage, MySymbolSize.Width * Symbol, 0);

            if (Select == true)
            {
                // A selected image button gets marker cell 12, placed relative to the right edge:
                // X is the right edge minus MyButtonSelectRightLocation.X, and Y sits above the
                // top by MyButtonSelectRightLocation.Y.
                DrawImageAlpha(PosX + Width - MyButtonSelectRightLocation.X, PosY - MyButtonSelectRightLocation.Y, MySymbolSize.Width, MySymbolSize.Height, MySymbolImage, MySymbolSize.Width * 12, 0);
            }
        }
        /// <summary>
        /// Draws a color swatch button with the same shadow, raised and pressed logic as
        /// DrawButtonImage, but its hover test uses MyColorIndex instead of MyHoverIndex. Inside
        /// the body it paints the color itself and a second swatch made from the color by
        /// GetColorUAlpha, each with a border.
        /// </summary>
        private void DrawButtonColor
            (bool Select, int Index, int PosX, int PosY, uint Color)
        {
            int Width = MyButtonSize.Width;
            int Height = MyButtonSize.Height;

            if (Select == true)
            {
                if (MyColorIndex == Index && MyMouseDown == false)
                {
                    FillRectangleRoundAlpha(PosX + MyButtonShadowLocation.X + MyButtonHoverLocation.X, PosY + MyButtonShadowLocation.Y + MyButtonHoverLocation.Y, Width + MyButtonHoverLocation.X, Height + MyButtonHoverLocation.Y
                        , MyButtonRundLocation.X, MyButtonRundLocation.Y, 0x20000000);
                    PosX -= MyButtonHoverLocation.X;
                    PosY -= MyButtonHoverLocation.Y;
                    FillRectangleRoundXColorArray(PosX, PosY, Width, Height, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyButtonDrawColor.ColorArray);
                    DrawRectangleRoundSize(PosX, PosY, Width, Height, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyBorderSize, MyButtonDrawColorHover.End);
                }
                else
                {
                    FillRectangleRoundAlpha(PosX + MyButtonShadowLocation.X, PosY + MyButtonShadowLocation.Y, Width, Height, MyButtonRundLocation.X, MyButtonRundLocation.Y, 0x20000000);
                    FillRectangleRoundXColorArray(PosX, PosY, Width, Height, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyButtonDrawColorPress.ColorArray);
                    DrawRectangleRoundSize(PosX, PosY, Width, Height, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyBorderSize, MyButtonDrawColorHover.End);
                }
            }
            else if (MyColorIndex == Index)
            {
                if (MyMouseDown == true)
                {
                    FillRectangleRoundAlpha(PosX + MyButtonShadowLocation.X, PosY + MyButtonShadowLocation.Y, Width, Height, MyButtonRundLocation.X, MyButtonRundLocation.Y, 0x20000000);
                    FillRectangleRoundXColorArray(PosX, PosY, Width, Height, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyButtonDrawColorPress.ColorArray);
                    DrawRectangleRoundSize(PosX, PosY, Width, Height, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyBorderSize, MyButtonDrawColorPress.End);
                }
                else
                {
                    FillRectangleRoundAlpha(PosX + MyButtonShadowLocation.X + MyButtonHoverLocation.X, PosY + MyButtonShadowLocation.Y + MyButtonHoverLocation.Y, Width + MyButtonHoverLocation.X, Height + MyButtonHoverLocation.Y
                        , MyButtonRundLocation.X, MyButtonRundLocation.Y, 0x20000000);
                    PosX -= MyButtonHoverLocation.X;
                    PosY -= MyButtonHoverLocation.Y;
                    FillRectangleRoundXColorArray(PosX, PosY, Width, Height, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyButtonDrawColorHover.ColorArray);
                    DrawRectangleRoundSize(PosX, PosY, Width, Height, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyBorderSize, MyButtonDrawColorHover.End);
                }
            }
            else
            {
                FillRectangleRoundAlpha(PosX + MyButtonShadowLocation.X, PosY + MyButtonShadowLocation.Y, Width, Height, MyButtonRundLocation.X, MyButtonRundLocation.Y, 0x20000000);
                FillRectangleRoundXColorArray(PosX, PosY, Width, Height, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyButtonDrawColor.ColorArray);
                DrawRectangleRoundSize(PosX, PosY, Width, Height, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyBorderSize, MyButtonDrawColor.End);
            }

            // Both swatches are placed from PosX and PosY after any hover shift, so they move with
            // a raised button.
            FillRectangle(PosX + MyButtonColorRect.X, PosY + MyButtonColorRect.Y, MyButtonColorRect.Width, MyButtonColorRect.Height, Color);
            DrawBorderLine(PosX + MyButtonColorRect.X, PosY + MyButtonColorRect.Y, MyButtonColorRect.Width, MyButtonColorRect.Height, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, MyButtonDrawColorHover.End);
            FillRectangle(PosX + MyButtonColorAlphaRect.X, PosY + MyButtonColorAlphaRect.Y, MyButtonColorAlphaRect.Width, MyButtonColorAlphaRect.Height, GetColorUAlpha(Color));
            DrawBorderLine(PosX + MyButtonColorAlphaRect.X, PosY + MyButtonColorAlphaRect.Y, MyButtonColorAlphaRect.Width, MyButtonColorAlphaRect.Height, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, MyButtonDrawColorHover.End);

            if (Select == true)
            {
                // A selected color button gets marker cell 11 on its left side, offset up and left
                // by MyButtonSelectLeftLocation.
                DrawImageAlpha(PosX - MyButtonSelectLeftLocation.X, PosY - MyButtonSelectLeftLocation.Y, MySymbolSize.Width, MySymbolSize.Height, MySymbolImage, MySymbolSize.Width * 11, 0); //Select Left
            }
        }
        /// <summary>
        /// Draws an alpha button whose body states follow DrawButtonColor exactly, keyed on
        /// MyColorIndex. Its single swatch comes from GetColorUFromAlpha with the fixed first
        /// argument 0xFF and the Alpha byte. A selected alpha button uses the same left marker cell
        /// 11.
        /// </summary>
        private void DrawButtonAlpha(bool Select, int Index, int PosX, int PosY, byte Alpha)
        {
            int Width = MyButtonSize.Width;
            int Height = MyButtonSize.Height;

            if (Select == true)
            {
                if (MyColorIndex == Index && MyMouseDown == false)
                {
                    FillRectangleRoundAlpha(PosX + MyButtonShadowLocation.X + MyButtonHoverLocation.X, PosY + MyButtonShadowLocation.Y + MyButtonHoverLocation.Y, Width + MyButtonHoverLocation.X, Height + MyButtonHoverLocation.Y
                        , MyButtonRundLocation.X, MyButtonRundLocation.Y, 0x20000000);
                    PosX -= MyButtonHoverLocation.X;
                    PosY -= MyButtonHoverLocation.Y;
                    FillRectangleRoundXColorArray(PosX, PosY, Width, Height, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyButtonDrawColor.ColorArray);
                    DrawRectangleRoundSize(PosX, PosY, Width, Height, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyBorderSize, MyButtonDrawColorHover.End);
                }
                else
                {
                    FillRectangleRoundAlpha(PosX + MyButtonShadowLocation.X, PosY + MyButtonShadowLocation.Y, Width, Height, MyButtonRundLocation.X, MyButtonRundLocation.Y, 0x20000000);
                    FillRectangleRoundXColorArray(PosX, PosY, Width, Height, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyButtonDrawColorPress.ColorArray);
                    DrawRectangleRoundSize(PosX, PosY, Width, Height, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyBorderSize, MyButtonDrawColorHover.End);
                }
            }
            else if (MyColorIndex == Index)
            {
                if (MyMouseDown == true)
                {
                    FillRectangleRoundAlpha(PosX + MyButtonShadowLocation.X, PosY + MyButtonShadowLocation.Y, Width, Height, MyButtonRundLocation.X, MyButtonRundLocation.Y, 0x20000000);
                    FillRectangleRoundXColorArray(PosX, PosY, Width, Height, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyButtonDrawColorPress.ColorArray);
                    DrawRectangleRoundSize(PosX, PosY, Width, Height, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyBorderSize, MyButtonDrawColorPress.End);
                }
                else
                {
                    FillRectangleRoundAlpha(PosX + MyButtonShadowLocation.X + MyButtonHoverLocation.X, PosY + MyButtonShadowLocation.Y + MyButtonHoverLocation.Y, Width + MyButtonHoverLocation.X, Height + MyButtonHoverLocation.Y
                        , MyButtonRundLocation.X, MyButtonRundLocation.Y, 0x20000000);
                    PosX -= MyButtonHoverLocation.X;
                    PosY -= MyButtonHoverLocation.Y;
                    FillRectangleRoundXColorArray(PosX, PosY, Width, Height, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyButtonDrawColorHover.ColorArray);
                    DrawRectangleRoundSize(PosX, PosY, Width, Height, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyBorderSize, MyButtonDrawColorHover.End);
                }
            }
            else
            {
                FillRectangleRoundAlpha(PosX + MyButtonShadowLocation.X, PosY + MyButtonShadowLocation.Y, Width, Height, MyButtonRundLocation.X, MyButtonRundLocation.Y, 0x20000000);
                FillRectangleRoundXColorArray(PosX, PosY, Width, Height, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyButtonDrawColor.ColorArray);
                DrawRectangleRoundSize(PosX, PosY, Width, Height, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyBorderSize, MyButtonDrawColor.End);
            }

            FillRectangle(PosX + MyButtonColorRect.X, PosY + MyButtonColorRect.Y, MyButtonColorRect.Width, MyButtonColorRect.Height, GetColorUFromAlpha((byte)0xFF, Alpha));
            DrawBorderLine(PosX + MyButtonColorRect.X, PosY + MyButtonColorRect.Y, MyButtonColorRect.Width, MyButtonColorRect.Height, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, MyButtonDrawColorHover.End);

            if (Select == true)
            {
                DrawImageAlpha(PosX - MyButtonSelectLeftLocation.X, PosY - MyButtonSelectLeftLocation.Y, MySymbolSize.Width, MySymbolSize.Height, MySymbolImage, MySymbolSize.Width * 11, 0);
            }
        }
        /// <summary>
        /// Draws one info field and returns its width, so a caller can add the result to PosX to
        /// place the next field directly after it. Index selects the width, the text and the text
        /// clip width from three parallel arrays, so each of them must hold an entry for that
        /// index.
        /// </summary>
        private int DrawInfoText(bool Enabled, int PosX, int PosY, int Index)
        {
            int Width = MyInfoFieldWidths[Index];

            // An enabled field uses the Between shade of the hover colors; a disabled field uses
            // the Middle shade.
            if (Enabled == true)
            {
                FillRectangle(PosX, PosY, Width, MyInfoFieldHeight, MyButtonDrawColorHover.Between);
            }
            else
            {
                FillRectangle(PosX, PosY, Width, MyInfoFieldHeight, MyButtonDrawColorHover.Middle);
            }
            // The text is offset by the left and top padding and clipped to
            // MyInfoTextWidths[Index], which can differ from the field width.
            DrawTextLine(MyFont, MyInfoTextArray[Index], PosX + MyInfoTextPadding.Left, PosY + MyInfoTextPadding.Top, MyInfoTextWidths[Index], 0xFF000000);
            DrawBorderLine(PosX, PosY, Width, MyInfoFieldHeight, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, MyButtonDrawColorHover.End);
            return Width;
        }
        /// <summary>
        /// Works like DrawInfoText but first paints a plain rectangular shadow at the button shadow
        /// offset. The shadow is drawn first so the field covers the part where they overlap.
        /// </summary>
        private int DrawInfoTextShadow(bool Enabled, int PosX, int PosY, int Index)
        {
            int Width = MyInfoFieldWidths[Index];

            FillRectangleAlpha(PosX + MyButtonShadowLocation.X, PosY + MyButtonShadowLocation.Y, Width, MyInfoFieldHeight, 0x20000000);
            if (Enabled == true)
            {
                FillRectangle(PosX, PosY, Width, MyInfoFieldHeight, MyButtonDrawColorHover.Between);
            }
            else
            {
                FillRectangle(PosX, PosY, Width, MyInfoFieldHeight, MyButtonDrawColorHover.Middle);
            }
            DrawTextLine(MyFont, MyInfoTextArray[Index], PosX + MyInfoTextPadding.Left, PosY + MyInfoTextPadding.Top, MyInfoTextWidths[Index], 0xFF000000);
            DrawBorderLine(PosX, PosY, Width, MyInfoFieldHeight, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, MyButtonDrawColorHover.End);
            return Width;
        }
        /// <summary>
        /// Draws the clipboard preview as a button at the top-left field padding, and draws nothing
        /// when there is no clipboard image. Hover and press are keyed on MyHoverIndex being 2, and
        /// there is no selected state.
        /// </summary>
        private void DrawClipboardImage()
        {
            if (MyClipboardImage == null) return;

            int Width = MyClipboardButtonSize.Width;
            int Height = MyClipboardButtonSize.Height;
            int PosX = MyFieldPadding.Left;
            int PosY = MyFieldPadding.Top;

            if (MyHoverIndex == 2)
            {
                if (MyMouseDown == true)
                {
                    FillRectangleRoundAlpha(PosX + MyButtonShadowLocation.X, PosY + MyButtonShadowLocation.Y, Width, Height, MyButtonRundLocation.X, MyButtonRundLocation.Y, 0x20000000);
                    FillRectangleRoundXColorArray(PosX, PosY, Width, Height, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyButtonDrawColorPress.ColorArray);
                    DrawRectangleRoundSize(PosX, PosY, Width, Height, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyBorderSize, MyButtonDrawColorPress.End);
                }
                else
                {
                    FillRectangleRoundAlpha(PosX + MyButtonShadowLocation.X + MyButtonHoverLocation.X, PosY + MyButtonShadowLocation.Y + MyButtonHoverLocation.Y, Width + MyButtonHoverLocation.X, Height + MyButtonHoverLocation.Y
                        , MyButtonRundLocation.X, MyButtonRundLocation.Y, 0x20000000);
                    PosX -= MyButtonHoverLocation.X;
                    PosY -= MyButtonHoverLocation.Y;
                    FillRectangleRoundXColorArray(PosX, PosY, Width, Height, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyButtonDrawColorHover.ColorArray);
                    DrawRectangleRoundSize(PosX, PosY, Width, Height, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyBorderSize, MyButtonDrawColorHover.End);
                }
            }
            else
            {
                FillRectangleRoundAlpha(PosX + MyButtonShadowLocation.X, PosY + MyButtonShadowLocation.Y, Width, Height, MyButtonRundLocation.X, MyButtonRundLocation.Y, 0x20000000);
                FillRectangleRoundXColorArray(PosX, PosY, Width, Height, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyButtonDrawColor.ColorArray);
                DrawRectangleRoundSize(PosX, PosY, Width, Height, MyButtonRundLocation.X, MyButtonRundLocation.Y, MyBorderSize, MyButtonDrawColor.End);
            }

            // Centres the image in its slot by taking half the difference between slot size and
            // image size and adding the symbol offset. With a 32-pixel slot, a 20-pixel image and
            // symbol offset 4, the gap is 4 + 6 = 10. Integer division drops an odd pixel, and an
            // image larger than the slot gives a smaller or negative gap.
            int GapClipX = MyButtonSymbolLocation.X + ((MyClipboardImageSize.Width - MyClipboardImage.Width) / 2);
            int GapClipY = MyButtonSymbolLocation.Y + ((MyClipboardImageSize.Height - MyClipboardImage.Height) / 2);

            // Only the None mode gets an outline, drawn one pixel outside the image on each side,
            // hence the -1 and +2. A mode with no case draws the button without an image.
            switch (MyClipboardImageMode)
            {
                case TDDrawMode.None:
                    base.DrawImage(MyClipboardImage, PosX + GapClipX, PosY + GapClipY);
                    DrawRectangle(PosX + GapClipX - 1, PosY + GapClipY - 1, MyClipboardImage.Width + 2, MyClipboardImage.Height + 2, MyButtonDrawColorHover.End);
                    break;
                case TDDrawMode.Transparent:
                    DrawImageTransparent(MyClipboardImage, PosX + GapClipX, PosY + GapClipY);
                    break;
                case TDDrawMode.Alpha:
                    DrawImageAlpha(MyClipboardImage, PosX + GapClipX, PosY + GapClipY);
                    break;
            }
        }
        /// <summary>
        /// Draws a thumbnail of the paint image inside MyThumbnailRect, but only while zoomed; at
        /// zoom 1 it returns at once.
        /// </summary>
        private void DrawThumbnailImage()
        { 
            if (MyZoomSize == 1) return;

            int Zoom = MyZoomSize;
            int PosX = MyThumbnailRect.X;
            int PosY = MyThumbnailRect.Y;
            int Width = MyThumbnailRect.Width;
            int Height = MyThumbnailRect.Height;

            FillRectangleAlpha(PosX + MyButtonShadowLocation.X, PosY + MyButtonShadowLocation.Y, Width, Height, 0x20000000);
            FillRectangle(PosX, PosY, Width, Height, MyBackColor);

            // The source origin turns the scrolled view position into image pixels by removing the
            // image offset and dividing by the zoom. With scroll 400, image location 40 and zoom
            // 4, the clip starts at image pixel 90. MyBackColor fills the rectangle first and is
            // also passed as the background for uncovered areas.
            DrawImageClipAlpha(PosX, PosY, Width, Height, MyPaintImage, (MyScroll.PosX - MyPaintImageLocation.X) / Zoom, (MyScroll.PosY - MyPaintImageLocation.Y) / Zoom
                , MyPaintImageRect.X, MyPaintImageRect.Y, MyPaintImageRect.Width, MyPaintImageRect.Height, MyBackColor);
            // The outline sits one pixel outside the thumbnail on every side.
            DrawRectangle(PosX - 1, PosY - 1, Width + 2, Height + 2, MyButtonDrawColorHover.End);
        }
        /// <summary>
        /// Draws guide lines from the control edges to the cursor cell. The cell's screen position
        /// is the image location plus the cursor location minus the scroll offset, and CursorSize
        /// is multiplied by the zoom, so a size 3 cursor at zoom 4 spans 12 pixels. The lines run
        /// from 0 to the cursor's near side and from its far side out to MyWidth or MyHeight.
        /// </summary>
        private void DrawDisplayCursor(int CursorSize)
        {
            int PosX = MyPaintImageLocation.X + MyCursorDisplayLocation.X - MyScroll.PosX;
            int PosY = MyPaintImageLocation.Y + MyCursorDisplayLocation.Y - MyScroll.PosY;
            
            CursorSize *= MyZoomSize;

            // With grid lines shown at a zoom above 1, the far lines start one pixel inside the
            // cell, at PosX + CursorSize - 1, instead of at PosX + CursorSize.
            if (MyShowGridLines == true && MyZoomSize > 1) 
            {
                if(MyGridLineSize == 1)
                {
                    DrawLineXSelectAlpha(0, PosY - 1, PosX, MySelectAlpha);
                    DrawLineXSelectAlpha(PosX + CursorSize -1, PosY + CursorSize -1, MyWidth, MySelectAlpha);

                    DrawLineYSelectAlpha(PosX - 1, 0, PosY - 1, MySelectAlpha);
                    DrawLineYSelectAlpha(PosX + CursorSize -1, PosY + CursorSize, MyHeight, MySelectAlpha);
                }
                else
                {
                    // A thicker line is built by repeating the draw once per pixel of
                    // MyGridLineSize. The near lines step outward, to PosX - 1, then PosX - 2. In
                    // this branch the far lines step inward: with CursorSize 12, PosX 100 and size
                    // 2 they fall at 111 and 110.
                    for (int i = 1; i <= MyGridLineSize; i++)
                    {
                        DrawLineXSelectAlpha(0, PosY - i, PosX - i, MySelectAlpha);
                        DrawLineXSelectAlpha(PosX + CursorSize - i, PosY + CursorSize - i, MyWidth, MySelectAlpha);

                        DrawLineYSelectAlpha(PosX - i, 0, PosY + 1 - i, MySelectAlpha);
                        DrawLineYSelectAlpha(PosX + CursorSize - i, PosY + CursorSize + 1 - i, MyHeight, MySelectAlpha);
                    }
                }
            }
            else
            {
                if(MyGridLineSize == 1)
                {
                    DrawLineXSelectAlpha(0, PosY - 1, PosX, MySelectAlpha);
                    DrawLineXSelectAlpha(PosX + CursorSize, PosY + CursorSize, MyWidth, MySelectAlpha);

                    DrawLineYSelectAlpha(PosX - 1, 0, PosY - 1, MySelectAlpha);
                    DrawLineYSelectAlpha(PosX + CursorSize, PosY + CursorSize + 1, MyHeight, MySelectAlpha);
                }
                else
                {
                    // Here the far lines step outward instead: with CursorSize 12, PosX 100 and
                    // size 2 they fall at 112 and 113, so the lines on both sides thicken away
                    // from the cell.
                    for (int i = 1; i <= MyGridLineSize; i++)
                    {
                        DrawLineXSelectAlpha(0, PosY - i, PosX - i, MySelectAlpha);
                        DrawLineXSelectAlpha(PosX + CursorSize - 1 + i, PosY + CursorSize - 1 + i, MyWidth, MySelectAlpha);

                        DrawLineYSelectAlpha(PosX - i, 0, PosY + 1 - i, MySelectAlpha);
                        DrawLineYSelectAlpha(PosX + CursorSize - 1 + i, PosY + CursorSize + i, MyHeight, MySelectAlpha);
                    }
                }
            }
        }
    }
}
