/*
 * Renders the control's views onto its own drawing surface. The project view and the setting view
 * each fill the background, draw the zoomed paint image with or without grid lines plus a border,
 * and then layer buttons, info text, the clipboard image, the thumbnail and a wait box in a fixed
 * order, so later calls paint over earlier ones. Rectangles in image pixels are mapped to the
 * screen by multiplying by MyZoomSize, adding MyPaintImageLocation and subtracting the scroll
 * position. Outline helpers mark the selection and the preview rectangle, and the preview can also
 * show a rotation lever. Four mask routines fill MyPreviewMaskSurface with slanted gradient lines
 * whose slant comes from MyPaintRotationAngle.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using TDDrawUser;

/*-----------------------------------------------------------------------------------------------*/

namespace WelsaTro
{
    public partial class WelsaTroControl : TDDraw.TDDrawControl
    {
        /// <summary>
        /// draw select
        /// </summary>
        /// <param name="UseFill"></param>
        private void DrawDisplaySelect(bool UseFill)
        {
            /*---------- variable ----------*/
            int Zoom = MyZoomSize;
            // Outlines the selection and, with UseFill, shades it. Each outline row is drawn in
            // three pieces: one starting at x 0, the span across the rectangle, and one starting
            // at the right edge that reaches MyWidth. Columns are drawn the same way, reaching
            // down to MyHeight. As a result, the selection edges continue as guides across the
            // whole control.
            int LineSize = MyGridLineSize;
            // Screen position comes from image coordinates. For example, with location 10,
            // selection X 2, zoom 4 and scroll 0, X is 10 + 8 - 0 = 18, and a selection width of 3
            // gives W 12.
            int X = MyPaintImageLocation.X + MySelectRect.X * Zoom - MyScroll.PosX;
            int Y = MyPaintImageLocation.Y + MySelectRect.Y * Zoom - MyScroll.PosY;
            int W = MySelectRect.Width * Zoom;
            int H = MySelectRect.Height * Zoom;

            /*---------- Draw start ----------*/
            /*---------- select rect ----------*/
            if (MyShowGridLines && MyZoomSize > 1)
            {
                // When grid lines are shown at zoom above 1, the outline is laid on the grid
                // instead of outside the rectangle. The top row is Y-1, the bottom row Y+H-1 lies
                // inside the last zoomed cell, and the spans are shortened by LineSize. For
                // example, W 12 with LineSize 1 gives a span of 11.
                if (LineSize == 1)
                {
                    DrawLineXSelectAlpha(0, Y - 1, X, MySelectAlpha);
                    DrawLineXSelectAlpha(X + W - 1, Y + H - 1, MyWidth, MySelectAlpha);
                    DrawLineXSelectAlpha(0, Y + H - 1, X - LineSize + 1, MySelectAlpha);
                    DrawLineXSelectAlpha(X + W - LineSize + 1, Y - 1, MyWidth, MySelectAlpha);
                    DrawLineXSelectAlpha(X, Y - 1, W - LineSize, MySelectAlpha);
                    DrawLineXSelectAlpha(X, Y + H - 1, W - LineSize, MySelectAlpha);

                    DrawLineYSelectAlpha(X - 1, 0, Y - 1, MySelectAlpha);
                    DrawLineYSelectAlpha(X + W - 1, Y + H, MyHeight, MySelectAlpha);
                    DrawLineYSelectAlpha(X + W - LineSize, 0, Y, MySelectAlpha);
                    DrawLineYSelectAlpha(X - 1, Y + H - LineSize + 1, MyHeight, MySelectAlpha);
                    DrawLineYSelectAlpha(X - 1, Y, H - LineSize, MySelectAlpha);
                    DrawLineYSelectAlpha(X + W - 1, Y, H - LineSize, MySelectAlpha);
                }
                else
                {
                    // For thicker grid lines, pass i paints one pixel row or column of a band
                    // LineSize thick, and the guide pieces shift by i so they meet the band. With
                    // LineSize 2 the top rows are Y-1 and Y-2, and the bottom rows are Y+H-1 and
                    // Y+H-2.
                    for (int i = 1; i <= LineSize; i++)
                    {
                        DrawLineXSelectAlpha(0, Y - i, X + 1 - i, MySelectAlpha);
                        DrawLineXSelectAlpha(X + W - i, Y + H - i, MyWidth, MySelectAlpha);
                        DrawLineXSelectAlpha(0, Y + H - i, X - LineSize + i, MySelectAlpha);
                        DrawLineXSelectAlpha(X + W - LineSize + i, Y - i, MyWidth, MySelectAlpha);
                        DrawLineXSelectAlpha(X, Y - i, W - LineSize, MySelectAlpha);
                        DrawLineXSelectAlpha(X, Y + H - i, W - LineSize, MySelectAlpha);

                        DrawLineYSelectAlpha(X - i, 0, Y - i, MySelectAlpha);
                        DrawLineYSelectAlpha(X + W - i, Y + H + 1 - i, MyHeight, MySelectAlpha);
                        DrawLineYSelectAlpha(X + W - LineSize - 1 + i, 0, Y + 1 - i, MySelectAlpha);
                        DrawLineYSelectAlpha(X - i, Y + H - LineSize + i, MyHeight, MySelectAlpha);
                        DrawLineYSelectAlpha(X - i, Y, H - LineSize, MySelectAlpha);
                        DrawLineYSelectAlpha(X + W - i, Y, H - LineSize, MySelectAlpha);
                    }
                }

                if (UseFill)
                {
                    // The fill is shrunk by MyGridLineSize so it stops where the bottom and right
                    // outline bands start. The colour is a fixed constant, the same one used in
                    // the gridless branch.
                    FillRectangleAlpha(X, Y, W - MyGridLineSize, H - MyGridLineSize, 0x40A0B0FFu);
                }
            }
            else
            {
                // Without grid lines, or at zoom 1, the outline lies wholly outside the rectangle:
                // rows Y-1 and Y+H, columns X-1 and X+W. The spans here use the full W and H.
                if (LineSize == 1)
                {
                    DrawLineXSelectAlpha(0, Y - 1, X - 1, MySelectAlpha);
                    DrawLineXSelectAlpha(X + W, Y + H, MyWidth, MySelectAlpha);
                    DrawLineXSelectAlpha(0, Y + H, X - 1, MySelectAlpha);
                    DrawLineXSelectAlpha(X + W, Y - 1, MyWidth, MySelectAlpha);
                    DrawLineXSelectAlpha(X, Y - 1, W, MySelectAlpha);
                    DrawLineXSelectAlpha(X, Y + H, W, MySelectAlpha);

                    DrawLineYSelectAlpha(X - 1, 0, Y, MySelectAlpha);
                    DrawLineYSelectAlpha(X + W, Y + H + 1, MyHeight, MySelectAlpha);
                    DrawLineYSelectAlpha(X + W, 0, Y - 1, MySelectAlpha);
                    DrawLineYSelectAlpha(X - 1, Y + H, MyHeight, MySelectAlpha);
                    DrawLineYSelectAlpha(X - 1, Y, H, MySelectAlpha);
                    DrawLineYSelectAlpha(X + W, Y, H, MySelectAlpha);
                }
                else
                {
                    // Here the band grows outward with i: rows Y-i above and Y+H-1+i below. For
                    // LineSize 2 that gives rows Y-1 and Y-2 above, and Y+H and Y+H+1 below.
                    for (int i = 1; i <= LineSize; i++)
                    {
                        DrawLineXSelectAlpha(0, Y - i, X - i, MySelectAlpha);
                        DrawLineXSelectAlpha(X + W - 1 + i, Y + H - 1 + i, MyWidth, MySelectAlpha);
                        DrawLineXSelectAlpha(0, Y + H - 1 + i, X - i, MySelectAlpha);
                        DrawLineXSelectAlpha(X + W - 1 + i, Y - i, MyWidth, MySelectAlpha);
                        DrawLineXSelectAlpha(X, Y - i, W, MySelectAlpha);
                        DrawLineXSelectAlpha(X, Y + H - 1 + i, W, MySelectAlpha);

                        DrawLineYSelectAlpha(X - i, 0, Y + 1 - i, MySelectAlpha);
                        DrawLineYSelectAlpha(X + W - 1 + i, Y + H + i, MyHeight, MySelectAlpha);
                        DrawLineYSelectAlpha(X + W - 1 + i, 0, Y - i, MySelectAlpha);
                        DrawLineYSelectAlpha(X - i, Y + H - 1 + i, MyHeight, MySelectAlpha);
                        DrawLineYSelectAlpha(X - i, Y, H, MySelectAlpha);
                        DrawLineYSelectAlpha(X + W - 1 + i, Y, H, MySelectAlpha);
                    }
                }

                if (UseFill)
                {
                    // The outline sits outside, so the fill covers exactly W by H.
                    FillRectangleAlpha(X, Y, W, H, 0x40A0B0FFu);
                }
            }
        }

        /// <summary>
        /// draw display preview
        /// </summary>
        private void DrawDisplayPreview(bool UseLever ,int HoverIndex, int LeverLength, double RotationAngle)
        {
            /*---------- variable ----------*/
            int Zoom = MyZoomSize;
            // Outlines MyPreviewImageRect with the same geometry and guide pieces as
            // DrawDisplaySelect, but without a fill. When UseLever is set, it also draws a
            // rotation handle from the rectangle's centre, using LeverLength and RotationAngle.
            int LineSize = MyGridLineSize;
            int X = MyPaintImageLocation.X + MyPreviewImageRect.X * Zoom - MyScroll.PosX;
            int Y = MyPaintImageLocation.Y + MyPreviewImageRect.Y * Zoom - MyScroll.PosY;
            int W = MyPreviewImageRect.Width * Zoom;
            int H = MyPreviewImageRect.Height * Zoom;

            /*---------- Draw rect ----------*/
            if (MyShowGridLines && MyZoomSize > 1)
            {
                // Rows Y-1 and Y+H-1 and spans shortened by LineSize put the outline on the grid,
                // as in DrawDisplaySelect.
                if (LineSize == 1)
                {
                    DrawLineXSelectAlpha(0, Y - 1, X, MySelectAlpha);
                    DrawLineXSelectAlpha(X + W - 1, Y + H - 1, MyWidth, MySelectAlpha);
                    DrawLineXSelectAlpha(0, Y + H - 1, X - LineSize + 1, MySelectAlpha);
                    DrawLineXSelectAlpha(X + W - LineSize + 1, Y - 1, MyWidth, MySelectAlpha);
                    DrawLineXSelectAlpha(X, Y - 1, W - LineSize, MySelectAlpha);
                    DrawLineXSelectAlpha(X, Y + H - 1, W - LineSize, MySelectAlpha);

                    DrawLineYSelectAlpha(X - 1, 0, Y - 1, MySelectAlpha);
                    DrawLineYSelectAlpha(X + W - 1, Y + H, MyHeight, MySelectAlpha);
                    DrawLineYSelectAlpha(X + W - LineSize, 0, Y, MySelectAlpha);
                    DrawLineYSelectAlpha(X - 1, Y + H - LineSize + 1, MyHeight, MySelectAlpha);
                    DrawLineYSelectAlpha(X - 1, Y, H - LineSize, MySelectAlpha);
                    DrawLineYSelectAlpha(X + W - 1, Y, H - LineSize, MySelectAlpha);
                }
                else
                {
                    for (int i = 1; i <= LineSize; i++)
                    {
                        DrawLineXSelectAlpha(0, Y - i, X + 1 - i, MySelectAlpha);
                        DrawLineXSelectAlpha(X + W - i, Y + H - i, MyWidth, MySelectAlpha);
                        DrawLineXSelectAlpha(0, Y + H - i, X - LineSize + i, MySelectAlpha);
                        DrawLineXSelectAlpha(X + W - LineSize + i, Y - i, MyWidth, MySelectAlpha);
                        DrawLineXSelectAlpha(X, Y - i, W - LineSize, MySelectAlpha);
                        DrawLineXSelectAlpha(X, Y + H - i, W - LineSize, MySelectAlpha);

                        DrawLineYSelectAlpha(X - i, 0, Y - i, MySelectAlpha);
                        DrawLineYSelectAlpha(X + W - i, Y + H + 1 - i, MyHeight, MySelectAlpha);
                        DrawLineYSelectAlpha(X + W - LineSize - 1 + i, 0, Y + 1 - i, MySelectAlpha);
                        DrawLineYSelectAlpha(X - i, Y + H - LineSize + i, MyHeight, MySelectAlpha);
                        DrawLineYSelectAlpha(X - i, Y, H - LineSize, MySelectAlpha);
                        DrawLineYSelectAlpha(X + W - i, Y, H - LineSize, MySelectAlpha);
                    }
                }
            }
            else
            {
                // Gridless outline one pixel outside each edge, with full-length spans.
                if (LineSize == 1)
                {
                    DrawLineXSelectAlpha(0, Y - 1, X - 1, MySelectAlpha);
                    DrawLineXSelectAlpha(X + W, Y + H, MyWidth, MySelectAlpha);
                    DrawLineXSelectAlpha(0, Y + H, X - 1, MySelectAlpha);
                    DrawLineXSelectAlpha(X + W, Y - 1, MyWidth, MySelectAlpha);
                    DrawLineXSelectAlpha(X, Y - 1, W, MySelectAlpha);
                    DrawLineXSelectAlpha(X, Y + H, W, MySelectAlpha);

                    DrawLineYSelectAlpha(X - 1, 0, Y, MySelectAlpha);
                    DrawLineYSelectAlpha(X + W, Y + H + 1, MyHeight, MySelectAlpha);
                    DrawLineYSelectAlpha(X + W, 0, Y - 1, MySelectAlpha);
                    DrawLineYSelectAlpha(X - 1, Y + H, MyHeight, MySelectAlpha);
                    DrawLineYSelectAlpha(X - 1, Y, H, MySelectAlpha);
                    DrawLineYSelectAlpha(X + W, Y, H, MySelectAlpha);
                }
                else
                {
                    for (int i = 1; i <= LineSize; i++)
                    {
                        DrawLineXSelectAlpha(0, Y - i, X - i, MySelectAlpha);
                        DrawLineXSelectAlpha(X + W - 1 + i, Y + H - 1 + i, MyWidth, MySelectAlpha);
                        DrawLineXSelectAlpha(0, Y + H - 1 + i, X - i, MySelectAlpha);
                        DrawLineXSelectAlpha(X + W - 1 + i, Y - i, MyWidth, MySelectAlpha);
                        DrawLineXSelectAlpha(X, Y - i, W, MySelectAlpha);
                        DrawLineXSelectAlpha(X, Y + H - 1 + i, W, MySelectAlpha);

                        DrawLineYSelectAlpha(X - i, 0, Y + 1 - i, MySelectAlpha);
                        DrawLineYSelectAlpha(X + W - 1 + i, Y + H + i, MyHeight, MySelectAlpha);
                        DrawLineYSelectAlpha(X + W - 1 + i, 0, Y - i, MySelectAlpha);
                        DrawLineYSelectAlpha(X - i, Y + H - 1 + i, MyHeight, MySelectAlpha);
                        DrawLineYSelectAlpha(X - i, Y, H, MySelectAlpha);
                        DrawLineYSelectAlpha(X + W - 1 + i, Y, H, MySelectAlpha);
                    }
                }
            }

            // Without UseLever only the outline is drawn.
            if(UseLever == false)
            {
                return;
            }

            /*---------- Draw lever ----------*/
            W = W / 2;
            // Halving W and H makes (X+W, Y+H) the screen centre of the preview, which is where
            // the lever starts. For example, a width of 41 becomes 20 after integer division, so
            // the centre is X+20.
            H = H / 2;
            int PosX;
            int PosY;
            int BoxSize = MyRotationLeverSize.Width;

            // While this lever's HoverIndex matches MyHoverIndex and the mouse is held, its end is
            // taken as MyMouseLocation minus MyMouseDownLocation instead of being computed from
            // the angle.
            if(MyHoverIndex == HoverIndex && MyMouseDown)
            {
                PosX = MyMouseLocation.X - MyMouseDownLocation.X;
                PosY = MyMouseLocation.Y - MyMouseDownLocation.Y; 
            }
            else
            {
                // Otherwise the end is the centre minus LeverLength along RotationAngle, which is
                // given in degrees, and Convert.ToInt32 rounds to the nearest integer. With
                // LeverLength 50 and angle 0, PosX is the centre minus 50 and PosY is the centre.
                // With angle 90, PosY is the centre minus 50, which is above the centre because
                // screen y grows downward.
                PosX = X + W - Convert.ToInt32(LeverLength * Math.Cos(RotationAngle * Math.PI / 180.0));
                PosY = Y + H - Convert.ToInt32(LeverLength * Math.Sin(RotationAngle * Math.PI / 180.0));
            }
            
            // A thin lever is one line plus one square of side BoxSize centred on its end.
            // BoxSize/2 uses integer division, so a side of 9 starts 4 pixels left of and above
            // the end.
            if(LineSize == 1)
            {
                DrawLineSelectAlpha(X + W, Y + H, PosX, PosY, MySelectAlpha);
                DrawRectangleSelectAlpha(PosX - BoxSize / 2, PosY - BoxSize / 2, BoxSize, BoxSize, MySelectAlpha);
            }
            else
            {
                DrawLineSizeSelectAlpha(X + W, Y + H, PosX, PosY, LineSize, MySelectAlpha);
                // For thicker lines, the square's border is built from LineSize nested squares,
                // each inset by 1 pixel and 2 pixels smaller. For example, BoxSize 9 with LineSize
                // 2 draws a 9 by 9 square and a 7 by 7 square offset by 1.
                for (int i = 0; i < LineSize; i++)
                {
                    DrawRectangleSelectAlpha(PosX - BoxSize / 2 + i, PosY - BoxSize / 2 + i, BoxSize - i * 2, BoxSize - i * 2, MySelectAlpha);
                }
            }            
        }

        /*-----------------------------------------------------------------------------------------------*/

        /// <summary>
        /// draw show wait
        /// </summary>
        private void DrawShowWait()
        {
            // The wait box holds one animation frame followed by the text. Its width is text width
            // plus frame width plus horizontal padding, its height is font height plus vertical
            // padding, and it is centred on the control. For example, MyWidth 400 with W 150 gives
            // PosX 125.
            int W = MyWaitTextWidth + MyWaitImageSize.Width + MyWaitTextPadding.Horizontal;
            int H = MyFont.Height + MyWaitTextPadding.Vertical;
            int PosX = (MyWidth - W) / 2;
            int PosY = (MyHeight - H) / 2;
            // The shadow is drawn first, offset by MyWaitShadowLocation, so the filled box and its
            // border paint over it.
            FillRectangleRoundAlpha(PosX + MyWaitShadowLocation.X, PosY + MyWaitShadowLocation.Y, W, H, MyWaitRoundSize.Width, MyWaitRoundSize.Height, 0x30000000u);
            FillRectangleRound(PosX, PosY, W, H, MyWaitRoundSize.Width, MyWaitRoundSize.Height, MyButtonDrawColorHover.Middle);
            DrawRectangleRound(PosX, PosY, W, H, MyWaitRoundSize.Width, MyWaitRoundSize.Height, MyButtonDrawColorHover.End);
            // The frame is cut from MyWaitImage at source x equal to frame width times
            // MyWaitIndex, treating the image as a horizontal strip of equal frames. Index 3 with
            // 16-pixel frames reads from x 48. The frame is centred vertically on the control
            // rather than placed from PosY.
            DrawImageAlpha(PosX + MyWaitImagePosX, (MyHeight - MyWaitImageSize.Height) / 2, MyWaitImageSize.Width, MyWaitImageSize.Height, MyWaitImage, MyWaitImageSize.Width * MyWaitIndex, 0);
            // The text starts after the frame width plus the left padding.
            DrawTextLine(MyFont, MyWaitText, PosX + MyWaitImageSize.Width + MyWaitTextPadding.Left, PosY + MyWaitTextPadding.Top, MyWaitTextWidth, 0xFF000000u);
        }

        /*-----------------------------------------------------------------------------------------------*/

        /// <summary>
        /// draw project button
        /// </summary>
        private void DrawProjectButton()
        {
            // Draws entries 1 through 10 of MyProjectFieldArray in index order and skips hidden
            // ones. Entry 0 is not drawn here, and the array must hold at least 11 entries.
            TDDrawUser.TDField Item;
            for (int i = 1; i < 11; i++)
            {
                Item = MyProjectFieldArray[i];
                if (!Item.Visible)
                {
                    continue;
                }
                DrawButtonImage(Item.Select, Item.ID, Item.PosX, Item.PosY, Item.Symbol);
            }
        }

        /// <summary>
        /// draw project stop text
        /// </summary>
        private void DrawProjectStopText(string Text, int TextWidth)
        {
            /*---------- variable ----------*/
            int W = TextWidth + MyProjectInfoPadding.Horizontal;
            // The box is sized from the text width plus padding. The extra 15 in the centring and
            // the later Y += 15 leave room for the stop icon, which overlaps the box's top-right
            // corner.
            int H = MyFont.Height + MyProjectInfoPadding.Vertical;
            // Horizontal centring includes the icon's 15 pixels. For example, MyWidth 400 and W
            // 200 give (400 - 200 - 15) / 2 = 92.
            int X = (MyWidth - W - 15) / 2;
            int Y = (MyHeight - H - 15) / 2;

            // On a small control these clamps keep the box to the right of, and below, the area of
            // the clipboard button plus field padding.
            if (X < MyClipboardButtonSize.Width + MyFieldPadding.Horizontal)
            {
                X = MyClipboardButtonSize.Width + MyFieldPadding.Horizontal;
            }
            if (Y < MyClipboardButtonSize.Height + MyFieldPadding.Vertical)
            {
                Y = MyClipboardButtonSize.Height + MyFieldPadding.Vertical;
            }
            // The shift is applied after clamping, so even a clamped box leaves 15 pixels above it
            // for the icon drawn at Y-15.
            Y += 15;

            /*---------- draw ----------*/
            FillRectangleAlpha(X + MyButtonShadowLocation.X, Y + MyButtonShadowLocation.Y, W, H, 0x20000000u);
            // Both shadows are drawn first. Then come the fill, text and border, and the icon is
            // drawn last so it sits over the border.
            DrawImageShadowAlphaColorAlpha(TDDrawUser.TDSymbolImages.StopLarge, X - 15 + W + MyButtonShadowLocation.X, Y - 15 + MyButtonShadowLocation.Y, 0x20000000u);
            FillRectangle(X, Y, W, H, MyButtonDrawColorHover.Middle);
            DrawTextLine(MyFont, Text, X + MyProjectInfoPadding.Left, Y + MyProjectInfoPadding.Top, TextWidth, 0xFF000000u);
            DrawRectangle(X, Y, W, H, MyButtonDrawColorHover.End);
            DrawImageTransparent(TDDrawUser.TDSymbolImages.StopLarge, X - 15 + W, Y - 15);
        }

        /// <summary>
        /// draw project info text
        /// </summary>
        private void DrawProjectInfoText(int MinX, int PosY, string Text, int TextWidth)
        {
            /*---------- variable ----------*/
            int W = TextWidth + MyProjectInfoPadding.Horizontal;
            // The box is centred horizontally but never placed left of MinX. The vertical position
            // comes from the caller.
            int H = MyFont.Height + MyProjectInfoPadding.Vertical;
            int X = (MyWidth - W) / 2;

            if (X < MinX)
            {
                X = MinX;
            }

            /*---------- draw ----------*/
            FillRectangleAlpha(X + MyButtonShadowLocation.X, PosY + MyButtonShadowLocation.Y, W, H, 0x20000000u);
            FillRectangle(X, PosY, W, H, MyButtonDrawColorHover.Middle);
            DrawTextLine(MyFont, Text, X + MyProjectInfoPadding.Left, PosY + MyProjectInfoPadding.Top, TextWidth, 0xFF000000u);
            // The border is drawn with DrawBorderLine at MyBorderSize on all four sides.
            DrawBorderLine(X, PosY, W, H, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, MyButtonDrawColorHover.End);
        }

        /// <summary>
        /// draw project info
        /// </summary>
        private void DrawProjectInfo()
        {
            /*---------- Check ----------*/
            if (MyProjectInfoTextArray == null)
            {
                // A null text array means the stop message is shown instead, whether or not field
                // 3 is selected.
                DrawProjectStopText(MyProjectStopText, MyProjectStopWidth);
                return;
            }
            // The Select flag of project field 3 switches the info list on and off.
            if (!MyProjectFieldArray[3].Select)
            {
                return;
            }

            /*---------- Draw ----------*/
            int H = MyFont.Height + MyProjectInfoPadding.Vertical;
            int X = MyClipboardButtonSize.Width + MyFieldPadding.Horizontal;
            // Centres the stack vertically as Y = (MyHeight - n*(H+D) - D) / 2. For example,
            // height 500 with 3 lines, H 20 and D 5 gives (500 - 75 - 5) / 2 = 210.
            int Y = (MyHeight - MyProjectInfoTextArray.Length * (H + MyFieldDistance) - MyFieldDistance) / 2;

            // Keeps the first line below the clipboard button area when the stack does not fit.
            if (Y < MyClipboardButtonSize.Height + MyFieldPadding.Vertical)
            {
                Y = MyClipboardButtonSize.Height + MyFieldPadding.Vertical;
            }
            for (int i = 0; i < MyProjectInfoTextArray.Length; i++)
            {
                // MyProjectInfoWidths is read in parallel with the text array, so it needs at
                // least as many entries. Each line is placed at Y and then stepped down by H +
                // MyFieldDistance.
                DrawProjectInfoText(X, Y, MyProjectInfoTextArray[i], MyProjectInfoWidths[i]);
                Y += H + MyFieldDistance;
            }
        }

        /// <summary>
        /// draw display project
        /// </summary>
        private void DrawProject()
        {
            /*---------- check ----------*/
            FillBackground(MyBackColor);
            // Without a paint image only the info, the project buttons and, if enabled, the
            // clipboard image are drawn.
            if (MyPaintImage == null)
            {
                DrawProjectInfo();
                DrawProjectButton();
                if (MyShowClipboard)
                {
                    DrawClipboardImage();
                }
                return;
            }

            /*---------- variable ----------*/
            int ScrollX = MyScroll.PosX;
            int ScrollY = MyScroll.PosY;
            // The image's screen origin is its location minus the scroll position. W and H stay in
            // image pixels and are multiplied by Zoom only for the border.
            int X = MyPaintImageLocation.X - ScrollX;
            int Y = MyPaintImageLocation.Y - ScrollY;
            int W = MyPaintImageRect.Width;
            int H = MyPaintImageRect.Height;
            int Zoom = MyZoomSize;

            /*---------- draw ----------*/
            /*---------- image ----------*/
            if (MyShowGridLines)
            {
                if (MyGridLineSize == 1)
                {
                    // Grid line size 1 and larger sizes use separate zoom routines. Both receive
                    // MyGridAlpha and the back colour.
                    DrawImageZoomGridAlpha(X, Y, Zoom, MyPaintImage, MyPaintImageRect.X, MyPaintImageRect.Y, W, H, MyGridAlpha, MyBackColor);
                }
                else
                {
                    DrawImageZoomGridAlphaSize(X, Y, Zoom, MyGridLineSize, MyPaintImage, MyPaintImageRect.X, MyPaintImageRect.Y, W, H, MyGridAlpha, MyBackColor);
                }

                if (Zoom == 1)
                {
                    // With grid lines the border colour is GetColorGrid(MyBackColor, MyGridAlpha),
                    // built from the same inputs the grid drawing gets. At zoom 1 the border wraps
                    // the image with MyBorderSize on each side, so 64 pixels with border 1 gives
                    // 66.
                    DrawBorderLine(X - MyBorderSize, Y - MyBorderSize, W + (MyBorderSize * 2), H + (MyBorderSize * 2), MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, GetColorGrid(MyBackColor, MyGridAlpha));
                }
                else
                {
                    DrawBorderLine(X - MyBorderSize, Y - MyBorderSize, (W * Zoom) + MyBorderSize, (H * Zoom) + MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, GetColorGrid(MyBackColor, MyGridAlpha));
                }
            }
            else
            {
                // Without grid lines the border uses MyBorderColor. At zoom above 1 it spans
                // W*Zoom plus twice the border size.
                DrawImageZoom(X, Y, Zoom, MyPaintImage, MyPaintImageRect.X, MyPaintImageRect.Y, W, H, MyBackColor);
                if (Zoom == 1)
                {
                    DrawBorderLine(X - MyBorderSize, Y - MyBorderSize, W + MyBorderSize * 2, H + MyBorderSize * 2, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderColor);
                }
                else
                {
                    DrawBorderLine(X - MyBorderSize, Y - MyBorderSize, (W * Zoom) + MyBorderSize * 2, (H * Zoom) + MyBorderSize * 2, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderColor);
                }
            }

            /*---------- info ----------*/
            if (!MyShowWait)
            {
                // The info list is hidden while the wait box is showing.
                DrawProjectInfo();
            }

            /*---------- project button ----------*/
            DrawProjectButton();

            /*---------- clipboard image ----------*/
            if (MyShowClipboard)
            {
                DrawClipboardImage();
            }

            /*---------- thumbnail image ----------*/
            if (MyShowThumbnail)
            {
                DrawThumbnailImage();
            }

            /*---------- show wait --------------*/
            if (MyShowWait)
            {
                // The wait box is drawn last so it covers every other layer.
                DrawShowWait();
            }
        }

        /*-----------------------------------------------------------------------------------------------*/

        /// <summary>
        /// draw setting button
        /// </summary>
        private void DrawSettingButton()
        {
            TDDrawUser.TDField Item;

            // Draws MySettingFieldArray entries 2 to 4. Entry 1 is drawn by DrawSettingTool, and
            // entry 0 by neither method.
            for (int i = 2; i < 5; i++)
            {
                Item = MySettingFieldArray[i];
                if (!Item.Visible)
                {
                    continue;
                }
                DrawButtonImage(Item.Select, Item.ID, Item.PosX, Item.PosY, Item.Symbol);
            }
        }

        /// <summary>
        /// draw setting tool
        /// </summary>
        private void DrawSettingTool()
        {
            TDDrawUser.TDField Item;
            // This loop covers index 1 only.
            for (int i = 1; i < 2; i++)
            {
                Item = MySettingFieldArray[i];
                if (!Item.Visible)
                {
                    continue;
                }
                DrawButtonImage(Item.Select, Item.ID, Item.PosX, Item.PosY, Item.Symbol);
            }
        }

        /// <summary>
        /// draw setting info
        /// </summary>
        private void DrawSettingInfo()
        {
            /*---------- variable ----------*/
            int Padding = MyFieldPadding.Horizontal;
            // The info row starts one button width plus horizontal padding from the left. Y places
            // it a button height plus the bottom padding above the bottom edge.
            int X = MyButtonSize.Width + Padding;
            int Y = MyHeight - MyButtonSize.Height - MyFieldPadding.Bottom;
            // Status reports whether MyFieldArray exists and is passed to every DrawInfoText call.
            bool Status = MyFieldArray != null;

            /*---------- draw ----------*/
            /*---------- Location ----------*/
            if (MyShowInfoLocation || MyShowInfoRect)
            {
                // The int each DrawInfoText call returns is added to X, so the fields sit side by
                // side. Fields 0 and 1 are separated by MyFieldDistance, followed by Padding. For
                // example, X 40, a return of 60 and distance 4 give 104. The location fields also
                // appear when only MyShowInfoRect is on.
                X += DrawInfoText(Status, X, Y, 0) + MyFieldDistance;
                X += DrawInfoText(Status, X, Y, 1) + Padding;
            }

            /*---------- Rect ----------*/
            if (MyShowInfoRect)
            {
                // Fields 2 and 3 appear only with MyShowInfoRect. The width returned by the last
                // call is not used.
                X += DrawInfoText(Status, X, Y, 2) + MyFieldDistance;
                DrawInfoText(Status, X, Y, 3);
            }
        }

        /*-----------------------------------------------------------------------------------------------*/

        /// <summary>
        /// draw setting
        /// </summary>
        private void DrawSetting()
        {
            /*---------- Check ----------*/
            FillBackground(MyBackColor);
            // This view checks MyPaintItem, not MyPaintImage, before drawing. Without a paint item
            // only the info is drawn.
            if (MyPaintItem == null)
            {
                DrawProjectInfo();
                return;
            }

            /*---------- variable ----------*/
            int ScrollX = MyScroll.PosX;
            int ScrollY = MyScroll.PosY;
            int X = MyPaintImageLocation.X - ScrollX;
            // Image placement and the two border cases match DrawProject.
            int Y = MyPaintImageLocation.Y - ScrollY;
            int W = MyPaintImageRect.Width;
            int H = MyPaintImageRect.Height;
            int Zoom = MyZoomSize;

            /*---------- Draw Image ----------*/
            if (MyShowGridLines)
            {
                if (MyGridLineSize == 1)
                {
                    DrawImageZoomGridAlpha(X, Y, Zoom, MyPaintImage, MyPaintImageRect.X, MyPaintImageRect.Y, W, H, MyGridAlpha, MyBackColor);
                }
                else
                {
                    DrawImageZoomGridAlphaSize(X, Y, Zoom, MyGridLineSize, MyPaintImage, MyPaintImageRect.X, MyPaintImageRect.Y, W, H, MyGridAlpha, MyBackColor);
                }

                if (Zoom == 1)
                {
                    DrawBorderLine(X - MyBorderSize, Y - MyBorderSize, W + (MyBorderSize * 2), H + (MyBorderSize * 2), MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, GetColorGrid(MyBackColor, MyGridAlpha));
                }
                else
                {
                    DrawBorderLine(X - MyBorderSize, Y - MyBorderSize, (W * Zoom) + MyBorderSize, (H * Zoom) + MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, GetColorGrid(MyBackColor, MyGridAlpha));
                }
            }
            else
            {
                DrawImageZoom(X, Y, Zoom, MyPaintImage, MyPaintImageRect.X, MyPaintImageRect.Y, W, H, MyBackColor);
                if (Zoom == 1)
                {
                    DrawBorderLine(X - MyBorderSize, Y - MyBorderSize, W + MyBorderSize * 2, H + MyBorderSize * 2, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderColor);
                }
                else
                {
                    DrawBorderLine(X - MyBorderSize, Y - MyBorderSize, (W * Zoom) + MyBorderSize * 2, (H * Zoom) + MyBorderSize * 2, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderColor);
                }
            }

            /*---------- Select ----------*/
            if (MyShowSelect)
            {
                // The selection is outlined and filled over the image, before the cursor and the
                // overlays.
                DrawDisplaySelect(true);
            }

            /*---------- Cursor ----------*/
            if (MyShowCursor)
            {
                DrawDisplayCursor(1);
            }

            /*---------- Information ----------*/
            if (!MyShowWait && !MySettingToolSelect)
            {
                // Info is also hidden while MySettingToolSelect is set, besides during the wait
                // box.
                DrawProjectInfo();
            }

            /*---------- clipboard image ----------*/
            if (MyShowClipboard)
            {
                // The overlays are drawn in order: clipboard, setting buttons, tool, thumbnail,
                // info row, and finally the wait box on top.
                DrawClipboardImage();
            }

            /*---------- Setting button ----------*/
            DrawSettingButton();

            /*---------- Setting tool ----------*/
            DrawSettingTool();

            /*---------- thumnail image ----------*/
            if (MyShowThumbnail)
            {
                DrawThumbnailImage();
            }

            /*---------- setting info ----------*/
            DrawSettingInfo();

            /*---------- show wait ----------*/
            if (MyShowWait)
            {
                DrawShowWait();
            }
        }

        /*-----------------------------------------------------------------------------------------------*/

        /// <summary>
        /// draw preview mask image rect d
        /// </summary>
        private void DrawPreviewMaskImageRectD()
        {
            /*---------- variable ----------*/
            int W = MyPreviewImageRect.Width;
            // Sweeps MyPreviewMaskSurface from bottom to top with lines from the right edge (x W)
            // to the left edge (x 0), each one row higher than the last. The left end is offset by
            // W*(270 - angle)/45 converted to int, which is zero at 270 and gives horizontal
            // lines. With W 100 and angle 250 the offset is 44, so EY is 144.
            int H = MyPreviewImageRect.Height;
            int SX = W;
            int SY = H;
            int EX = 0;
            int EY = H + Convert.ToInt32(W * (270 - MyPaintRotationAngle) / 45);
            // Past 270 the offset turns negative. The swap then moves the right-hand start down by
            // the same amount and puts the left end at H, so the first line begins at or below the
            // bottom. For example, W=H=100 at angle 290 gives EY 56, which becomes SY 144 and EY
            // 100.
            if(SY > EY)
            {
                SY = SY + (SY - EY);
                EY = H;
            }

            /*---------- mask ----------*/
            int Max = H;
            // Max = H + |SY - EY| lines, enough for slanted lines to sweep the whole rectangle. At
            // angle 250 that is 100 + 44 = 144.
            if (SY > EY)
            {
                Max += SY - EY;
            }
            else
            {
                Max += EY - SY;
            }

            /*---------- well ----------*/
            int Len;
            int H2;
            // There are three sources. With alpha and the preview-clipboard flag, each line gets
            // the MyAlphaColorArray colour chosen by the alpha value. With alpha alone,
            // DrawAlphaLine is given the alpha value itself. Otherwise the line takes a colour
            // from MyPaintColorArray.
            if (MyUsePaintAlpha)
            {
                Len = MyPaintAlphaArray.Length;
                if (MyUsePaintPreviewClipboard)
                {
                    for (H2 = 0; H2 < Max; H2++)
                    {
                        MyPreviewMaskSurface.DrawLine(SX, SY - H2 - 1, EX, EY - H2 - 1, MyAlphaColorArray[MyPaintAlphaArray[H2 * Len / Max]]);
                    }
                }
                else
                {
                    for (H2 = 0; H2 < Max; H2++)
                    {
                        MyPreviewMaskSurface.DrawAlphaLine(SX, SY - H2 - 1, EX, EY - H2 - 1, MyPaintAlphaArray[H2 * Len / Max]);
                    }
                }
            }
            else
            {
                Len = MyPaintColorArray.Length;
                for (H2 = 0; H2 < Max; H2++)
                {
                    MyPreviewMaskSurface.DrawLine(SX, SY - H2 - 1, EX, EY - H2 - 1, MyPaintColorArray[H2 * Len / Max]);
                }
            }
        }

        /// <summary>
        /// draw preview mask image rect c
        /// </summary>
        private void DrawPreviewMaskImageRectC()
        {
            /*---------- variable ----------*/
            int W = MyPreviewImageRect.Width;
            // Sweeps from right to left with lines from the top (y 0) to the bottom (y H), each
            // one column further left. The bottom end is offset by H*(180 - angle)/45, which is
            // zero at 180 and gives vertical lines.
            int H = MyPreviewImageRect.Height;
            int SX = W;
            int SY = 0;
            int EX = W + Convert.ToInt32(H * (180 - MyPaintRotationAngle) / 45);
            int EY = H;
            // Past 180 the bottom end falls left of W. The start is then pushed right by the same
            // amount and the bottom end set to W. For example, W=H=100 at angle 200 gives EX 56,
            // which becomes SX 144 and EX 100.
            if (SX > EX)
            {
                SX = SX + (SX - EX);
                EX = W;
            }
            
            /*---------- mask ----------*/
            int Max = W;
            // Max = W + |SX - EX| columns keep the slanted sweep over the full width. 100 plus 44
            // gives 144 in the example.
            if (SX > EX)
            {
                Max += SX - EX;
            }
            else
            {
                Max += EX - SX;
            }

            /*---------- well ----------*/
            int Len;
            int W2;
            if (MyUsePaintAlpha)
            {
                Len = MyPaintAlphaArray.Length;
                if (MyUsePaintPreviewClipboard)
                {
                    for (W2 = 0; W2 < Max; W2++)
                    {
                        MyPreviewMaskSurface.DrawLine(SX - W2 - 1, SY, EX - W2 - 1, EY, MyAlphaColorArray[MyPaintAlphaArray[W2 * Len / Max]]);
                    }
                }
                else
                {
                    for (W2 = 0; W2 < Max; W2++)
                    {
                        MyPreviewMaskSurface.DrawAlphaLine(SX - W2 - 1, SY, EX - W2 - 1, EY, MyPaintAlphaArray[W2 * Len / Max]);
                    }
                }
            }
            else
            {
                Len = MyPaintColorArray.Length;
                for (W2 = 0; W2 < Max; W2++)
                {
                    MyPreviewMaskSurface.DrawLine(SX - W2 - 1, SY, EX - W2 - 1, EY, MyPaintColorArray[W2 * Len / Max]);
                }
            }
        }

        /// <summary>
        /// draw preview mask image rect b
        /// </summary>
        private void DrawPreviewMaskImageRectB()
        {
            /*---------- variable ----------*/
            int W = MyPreviewImageRect.Width;
            // Sweeps from top to bottom with lines from the right edge to the left edge. The
            // right-hand start is raised by W*(90 - angle)/45, which is zero at 90 and gives
            // horizontal lines. For example, W 90 at angle 60 gives SY -60.
            int H = MyPreviewImageRect.Height;
            int SX = W;
            int SY = -Convert.ToInt32(W * (90 - MyPaintRotationAngle) / 45);
            int EX = 0;
            int EY = 0;
            // Past 90 SY turns positive. The offset then moves to the left end (EY = -SY) and SY
            // is set to 0.
            if (SY > EY)
            {
                EY = EY + (EY - SY);
                SY = 0;
            }
            
            /*---------- mask ----------*/
            int Max = H;
            // Max = H + |SY - EY|. In the angle 60 example that is H + 60 rows, so the first line
            // runs from (90, -60) to (0, 0).
            if (SY > EY)
            {
                Max += SY - EY;
            }
            else
            {
                Max += EY - SY;
            }

            /*---------- well ----------*/
            int Len;
            int H2;
            if (MyUsePaintAlpha)
            {
                Len = MyPaintAlphaArray.Length;
                if (MyUsePaintPreviewClipboard)
                {
                    for (H2 = 0; H2 < Max; H2++)
                    {
                        MyPreviewMaskSurface.DrawLine(SX, SY + H2, EX, EY + H2, MyAlphaColorArray[MyPaintAlphaArray[H2 * Len / Max]]);
                    }
                }
                else
                {
                    for (H2 = 0; H2 < Max; H2++)
                    {
                        MyPreviewMaskSurface.DrawAlphaLine(SX, SY + H2, EX, EY + H2, MyPaintAlphaArray[H2 * Len / Max]);
                    }
                }
            }
            else
            {
                Len = MyPaintColorArray.Length;
                for (H2 = 0; H2 < Max; H2++)
                {
                    MyPreviewMaskSurface.DrawLine(SX, SY + H2, EX, EY + H2, MyPaintColorArray[H2 * Len / Max]);
                }
            }
        }

        /// <summary>
        /// draw preview mask image rect a
        /// </summary>
        private void DrawPreviewMaskImageRectA()
        {
            /*---------- variable ----------*/
            int W = MyPreviewImageRect.Width;
            // Sweeps from left to right with lines from the top (y 0) to the bottom (y H). The
            // bottom end is offset by -(H*angle/45), which is zero at 0 and gives vertical lines.
            int H = MyPreviewImageRect.Height;
            int SX = 0;
            int SY = 0;
            double MaxAngle = MyPaintRotationAngle;
            // Angles of 315 and above are mapped to negative values, so the range around 0 is
            // continuous. For example, 330 becomes -30.
            if (MaxAngle >= 315)
            {
                MaxAngle -= 360;
            }
            int EX = -Convert.ToInt32(H * MaxAngle / 45);
            int EY = H;
            // A negative MaxAngle gives a positive EX. The offset then moves to the top start (SX
            // = -EX) and EX becomes 0. For example, H 90 at 330 gives EX 60, which becomes SX -60
            // and EX 0.
            if (EX > SX)
            {
                SX = SX + (SX - EX);
                EX = 0;
            }

            /*---------- mask ----------*/
            int Max = W;
            // Max = W + |SX - EX|. In that example it is W + 60 columns.
            if (SX > EX)
            {
                Max += SX - EX;
            }
            else
            {
                Max += EX - SX;
            }

            /*---------- well ----------*/
            int Len;
            int W2;
            if (MyUsePaintAlpha)
            {
                // The three line sources and the proportional index work as in
                // DrawPreviewMaskImageRectD.
                Len = MyPaintAlphaArray.Length;
                if (MyUsePaintPreviewClipboard)
                {
                    for (W2 = 0; W2 < Max; W2++)
                    {
                        MyPreviewMaskSurface.DrawLine(SX + W2, SY, EX + W2, EY, MyAlphaColorArray[MyPaintAlphaArray[W2 * Len / Max]]);
                    }
                }
                else
                {
                    for (W2 = 0; W2 < Max; W2++)
                    {
                        MyPreviewMaskSurface.DrawAlphaLine(SX + W2, SY, EX + W2, EY, MyPaintAlphaArray[W2 * Len / Max]);
                    }
                }
            }
            else
            {
                Len = MyPaintColorArray.Length;
                for (W2 = 0; W2 < Max; W2++)
                {
                    MyPreviewMaskSurface.DrawLine(SX + W2, SY, EX + W2, EY, MyPaintColorArray[W2 * Len / Max]);
                }
            }
        }
    }
}
