/*
 * Draws selection overlays on a scrolled, zoomed image. The overlays are outline rectangles around
 * the selected animation items at the current frame, a framed box with a centre cross for the
 * selection, and a polyline of per-frame positions with a marker on each point. Each method turns
 * image cell coordinates into screen pixels the same way: origin MyPaintImageLocation minus
 * MyScroll, plus cell × MyZoomSize. When grid lines are shown and zoom exceeds 1, outlines are one
 * pixel smaller than otherwise, so their edges land on the grid. Thickness comes from drawing
 * nested one-pixel rectangles or lines MyGridLineSize times. The methods read shared control
 * fields and do not call each other.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TDDraw;
using IOSystem;
using TDDrawUser;
using TDMedia;

namespace WelsaTro
{
    /// <summary>
    /// 图片绘制控件
    /// </summary>
    public partial class WelsaTroControl : TDDrawControl
    {
        /// <summary>
        /// 绘制动画级图片
        /// </summary>
        private void DrawAnimationImageLevel()
        {
            // Screen origin of image cell (0,0): the paint location shifted back by the scroll
            // offset, so every later coordinate is relative to what is visible.
            int PosX = MyPaintImageLocation.X - MyScroll.PosX;
            int PosY = MyPaintImageLocation.Y - MyScroll.PosY;
            // Fields are copied into locals once, so every rectangle in this pass uses the same
            // zoom and frame.
            int ZoomSize = MyZoomSize;
            int FrameIndex = MyAnimationFrameIndex;
            // With visible grid lines at zoom > 1, outlines get +1 instead of +2 in width and
            // height, so the outer edge overlaps the grid line after the item rather than sitting
            // one pixel beyond it; at zoom 1 no grid is drawn, so the other branch is used.
            if (MyShowGridLines && ZoomSize > 1)
            {
                // Each selected group gets its own outline; an empty selection list draws nothing.
                foreach (TDAnimationImageGroup Group in MyAnimationSelectList)
                {
                    // The group's stored position and type for the current frame; PosX/PosY here
                    // are image cells, not pixels.
                    TDAnimateMemoryValue v = Group.Memory.GetValue(FrameIndex);
                    TDAnimationImage StyleItem = Group.ImageItem;
                    // The frame type picks which width drives the outline: the style item's
                    // ItemWidth or Width, or the frame value's own Width/Height.
                    switch (v.Type)
                    {
                        // Small frames use ItemWidth when the style item has one, else the full
                        // Width; height is always the style item's Height.
                        case TDAnimationType.Small:
                            if (MyGridLineSize == 1)
                            {
                                if (StyleItem.HasItem)
                                {
                                    // Example: origin 100, v.PosX 3, zoom 4, ItemWidth 10 gives x
                                    // = 100 + 12 − 1 = 111 and width 10×4 + 1 = 41, one pixel
                                    // outside the item on the left and top.
                                    DrawRectangleSelectColorAlpha(PosX + v.PosX * ZoomSize - 1, PosY + v.PosY * ZoomSize - 1,
                                    StyleItem.ItemWidth * ZoomSize + 1, StyleItem.Height * ZoomSize + 1,
                                    MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                                }
                                else
                                {
                                    DrawRectangleSelectColorAlpha(PosX + v.PosX * ZoomSize - 1, PosY + v.PosY * ZoomSize - 1,
                                    StyleItem.Width * ZoomSize + 1, StyleItem.Height * ZoomSize + 1, 
                                    MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                                }
                            }
                            else
                            {
                                // Thick outline as nested rectangles: ring j steps out j pixels
                                // and grows by 2j − MyGridLineSize. With size 3, rings are −1/−1,
                                // −2/+1, −3/+3 (offset/extra width), so the innermost sits one
                                // pixel inside the item's edge. A size of 0 or less draws nothing
                                // here.
                                for (int j = 1; j <= MyGridLineSize; j++)
                                {
                                    if (StyleItem.HasItem)
                                    {
                                        DrawRectangleSelectColorAlpha(PosX + v.PosX * ZoomSize - j, PosY + v.PosY * ZoomSize - j,
                                        StyleItem.ItemWidth * ZoomSize + j * 2 - MyGridLineSize, StyleItem.Height * ZoomSize + j * 2 - MyGridLineSize,
                                        MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                                    }
                                    else
                                    {
                                        DrawRectangleSelectColorAlpha(PosX + v.PosX * ZoomSize - j, PosY + v.PosY * ZoomSize - j,
                                        StyleItem.Width * ZoomSize + j * 2 - MyGridLineSize, StyleItem.Height * ZoomSize + j * 2 - MyGridLineSize,
                                        MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                                    }
                                }
                            }
                            break;
                        // Big frames always use the style item's full Width, whatever HasItem is.
                        case TDAnimationType.Big:
                            if (MyGridLineSize == 1)
                            {
                                DrawRectangleSelectColorAlpha(PosX + v.PosX * ZoomSize - 1, PosY + v.PosY * ZoomSize - 1,
                                    StyleItem.Width * ZoomSize + 1, StyleItem.Height * ZoomSize + 1,
                                    MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                            }
                            else
                            {
                                for (int j = 1; j <= MyGridLineSize; j++)
                                {
                                    DrawRectangleSelectColorAlpha(PosX + v.PosX * ZoomSize - j, PosY + v.PosY * ZoomSize - j,
                                        StyleItem.Width * ZoomSize + j * 2 - MyGridLineSize, StyleItem.Height * ZoomSize + j * 2 - MyGridLineSize,
                                        MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                                }
                            }
                            break;
                        // BigUp frames always use ItemWidth, without checking HasItem.
                        case TDAnimationType.BigUp:
                            if (MyGridLineSize == 1)
                            {
                                DrawRectangleSelectColorAlpha(PosX + v.PosX * ZoomSize - 1, PosY + v.PosY * ZoomSize - 1,
                                    StyleItem.ItemWidth * ZoomSize + 1, StyleItem.Height * ZoomSize + 1,
                                    MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                            }
                            else
                            {
                                for (int j = 1; j <= MyGridLineSize; j++)
                                {
                                    DrawRectangleSelectColorAlpha(PosX + v.PosX * ZoomSize - j, PosY + v.PosY * ZoomSize - j,
                                        StyleItem.ItemWidth * ZoomSize + j * 2 - MyGridLineSize, StyleItem.Height * ZoomSize + j * 2 - MyGridLineSize,
                                        MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                                }
                            }
                            break;
                        // Any other type sizes the outline from the frame value itself (v.Width,
                        // v.Height), not from the style item.
                        default:
                            if (MyGridLineSize == 1)
                            {
                                DrawRectangleSelectColorAlpha(PosX + v.PosX * ZoomSize - 1, PosY + v.PosY * ZoomSize - 1,
                                v.Width * ZoomSize + 1, v.Height * ZoomSize + 1, 
                                MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                            }
                            else
                            {
                                for (int j = 1; j <= MyGridLineSize; j++)
                                {
                                    DrawRectangleSelectColorAlpha(PosX + v.PosX * ZoomSize - j, PosY + v.PosY * ZoomSize - j,
                                    v.Width * ZoomSize + j * 2 - MyGridLineSize, v.Height * ZoomSize + j * 2 - MyGridLineSize, 
                                    MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                                }
                            }
                            break;
                    }
                }
            }
            else
            {
                // No grid, or zoom 1: the same cases as above, but outlines are a full pixel
                // larger on both sides (+2).
                foreach (TDAnimationImageGroup Group in MyAnimationSelectList)
                {
                    TDAnimateMemoryValue v = Group.Memory.GetValue(FrameIndex);
                    TDAnimationImage StyleItem = Group.ImageItem;
                    switch (v.Type)
                    {
                        case TDAnimationType.Small:
                            if (MyGridLineSize == 1)
                            {
                                if (StyleItem.HasItem)
                                {
                                    // Width +2 after the −1 shift leaves a one-pixel gap all
                                    // round: example zoom 4, ItemWidth 10 gives x − 1 and width
                                    // 42.
                                    DrawRectangleSelectColorAlpha(PosX + v.PosX * ZoomSize - 1, PosY + v.PosY * ZoomSize - 1,
                                    StyleItem.ItemWidth * ZoomSize + 2, StyleItem.Height * ZoomSize + 2, 
                                    MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                                }
                                else
                                {
                                    DrawRectangleSelectColorAlpha(PosX + v.PosX * ZoomSize - 1, PosY + v.PosY * ZoomSize - 1,
                                    StyleItem.Width * ZoomSize + 2, StyleItem.Height * ZoomSize + 2,
                                    MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                                }
                            }
                            else
                            {
                                // Without the grid, ring j grows by a plain 2j, so with size 3 the
                                // rings add 2, 4 and 6 pixels and all lie outside the item.
                                for (int j = 1; j <= MyGridLineSize; j++)
                                {
                                    if (StyleItem.HasItem)
                                    {
                                        DrawRectangleSelectColorAlpha(PosX + v.PosX * ZoomSize - j, PosY + v.PosY * ZoomSize - j,
                                        StyleItem.ItemWidth * ZoomSize + j * 2, StyleItem.Height * ZoomSize + j * 2, 
                                        MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                                    }
                                    else
                                    {
                                        DrawRectangleSelectColorAlpha(PosX + v.PosX * ZoomSize - j, PosY + v.PosY * ZoomSize - j,
                                        StyleItem.Width * ZoomSize + j * 2, StyleItem.Height * ZoomSize + j * 2, 
                                        MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                                    }
                                }
                            }
                            break;
                        case TDAnimationType.Big:
                            if (MyGridLineSize == 1)
                            {
                                DrawRectangleSelectColorAlpha(PosX + v.PosX * ZoomSize - 1, PosY + v.PosY * ZoomSize - 1,
                                    StyleItem.Width * ZoomSize + 2, StyleItem.Height * ZoomSize + 2, 
                                    MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                            }
                            else
                            {
                                for (int j = 1; j <= MyGridLineSize; j++)
                                {
                                    DrawRectangleSelectColorAlpha(PosX + v.PosX * ZoomSize - j, PosY + v.PosY * ZoomSize - j,
                                        StyleItem.Width * ZoomSize + j * 2, StyleItem.Height * ZoomSize + j * 2, 
                                        MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                                }
                            }
                            break;
                        case TDAnimationType.BigUp:
                            if (MyGridLineSize == 1)
                            {
                                DrawRectangleSelectColorAlpha(PosX + v.PosX * ZoomSize - 1, PosY + v.PosY * ZoomSize - 1,
                                    StyleItem.ItemWidth * ZoomSize + 2, StyleItem.Height * ZoomSize + 2, 
                                    MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                            }
                            else
                            {
                                for (int j = 1; j <= MyGridLineSize; j++)
                                {
                                    DrawRectangleSelectColorAlpha(PosX + v.PosX * ZoomSize - j, PosY + v.PosY * ZoomSize - j,
                                        StyleItem.ItemWidth * ZoomSize + j * 2, StyleItem.Height * ZoomSize + j * 2, 
                                        MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                                }
                            }
                            break;
                        default:
                            if (MyGridLineSize == 1)
                            {
                                DrawRectangleSelectColorAlpha(PosX + v.PosX * ZoomSize - 1, PosY + v.PosY * ZoomSize - 1,
                                v.Width * ZoomSize + 2, v.Height * ZoomSize + 2, 
                                MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                            }
                            else
                            {
                                for (int j = 1; j <= MyGridLineSize; j++)
                                {
                                    DrawRectangleSelectColorAlpha(PosX + v.PosX * ZoomSize - j, PosY + v.PosY * ZoomSize - j,
                                    v.Width * ZoomSize + j * 2, v.Height * ZoomSize + j * 2, 
                                    MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                                }
                            }
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// 绘制动画移动图片
        /// </summary>
        private void DrawAnimationImageMove()
        {
            // Draws the selection rectangle MySelectRect with a cross through its middle, and at
            // zoom > 1 a square on the middle cell.
            int PosX = MyPaintImageLocation.X - MyScroll.PosX;
            int PosY = MyPaintImageLocation.Y - MyScroll.PosY;
            int ZoomSize = MyZoomSize;
            uint lightColor, darkColor;
            // When MyHoverIndex equals 7, the hover colour pair is used for the whole overlay;
            // otherwise the selection pair is used.
            if (MyHoverIndex == 7)
            {
                lightColor = MyAnimationHoverLightColor;
                darkColor = MyAnimationHoverDarkColor;
            }
            else
            {
                lightColor = MyAnimationSelectLightColor;
                darkColor = MyAnimationSelectDarkColor;
            }
            // At zoom 1 one image pixel is one screen pixel, so MySelectRect is used unscaled.
            if (ZoomSize == 1)
            {
                int PosX1 = PosX + MySelectRect.X;
                int PosY1 = PosY + MySelectRect.Y;
                int Width = MySelectRect.Width;
                int Height = MySelectRect.Height;
                if (MyGridLineSize == 1)
                {
                    DrawRectangleSelectColorAlpha(PosX1 - 1, PosY1 - 1, Width + 2, Height + 2, lightColor, MyAnimationHoverDarkColor);
                    // The centre cross is drawn only when more than one group is selected; a
                    // single selection gets just the frame.
                    if (MyAnimationSelectList.Count > 1)
                    {
                        // Horizontal line at half height, vertical at half width; with Height 7,
                        // Height / 2 = 3 puts the line at row PosY1 + 3.
                        DrawLineXSelectColorAlpha(PosX1, PosY1 + Height / 2, Width, lightColor, darkColor);
                        DrawLineYSelectColorAlpha(PosX1 + Width / 2, PosY1, Height, lightColor, darkColor);
                    }
                }
                else
                {
                    // Nested rings i = 1..MyGridLineSize, each one pixel further out and 2 pixels
                    // larger, all outside the selection.
                    for (int i = 1; i <= MyGridLineSize; i++)
                    {
                        DrawRectangleSelectColorAlpha(PosX1 - i, PosY1 - i, Width + i * 2,Height + i * 2,lightColor,darkColor);
                    }
                    if (MyAnimationSelectList.Count > 1)
                    {
                        // The cross is thickened into a band centred on the midline: with
                        // MyGridLineSize 3 and Height 20, rows are PosY1 + 10 − 1 + i for i =
                        // 0..2, that is rows 9, 10 and 11.
                        for (int i = 0; i < MyGridLineSize; i++)
                        {
                            DrawLineXSelectColorAlpha(PosX1, PosY1 + Height / 2 - MyGridLineSize / 2 + i, Width, lightColor, darkColor);
                            DrawLineYSelectColorAlpha(PosX1 + Width / 2 - MyGridLineSize / 2 + i, PosY1, Height, lightColor, darkColor);
                        }
                    }
                }
            }
            else
            {
                // At zoom > 1 the rectangle is scaled to screen pixels.
                int PosX1 = PosX + MySelectRect.X * ZoomSize;
                int PosY1 = PosY + MySelectRect.Y * ZoomSize;
                int Width = MySelectRect.Width * ZoomSize;
                int Height = MySelectRect.Height * ZoomSize;
                // The centre cell is found by integer-halving in cells before scaling. Example:
                // Width 7 cells at zoom 4 gives Width 28 and Width1 = 3 × 4 = 12, so the centre
                // cell spans pixels 12 to 15 from PosX1.
                int Width1 = (MySelectRect.Width / 2) * ZoomSize;
                int Height1 = (MySelectRect.Height / 2) * ZoomSize;
                if (MyGridLineSize == 1)
                {
                    if (MyShowGridLines)
                    {
                        // With grid lines, +1 width keeps the right and bottom edges on the grid
                        // line after the last cell.
                        DrawRectangleSelectColorAlpha(PosX1 - 1, PosY1 - 1, Width + 1, Height + 1, lightColor, darkColor);
                        if (MyAnimationSelectList.Count > 1)
                        {
                            // The cross is split so it stops at the centre cell. The left piece
                            // runs from PosX1 up to the cell, and the right piece starts after the
                            // cell at Width1 + ZoomSize. In the 28/12/4 example the right piece
                            // starts at +16, length 28 − 12 − 4 = 12. The left piece is one row
                            // above the cell and the right piece on its bottom row.
                            DrawLineXSelectColorAlpha(PosX1, PosY1 + Height1 - 1, Width1 - 1, lightColor, darkColor);
                            DrawLineXSelectColorAlpha(PosX1 + Width1 + ZoomSize, PosY1 + Height1 + ZoomSize - 1,
                                Width - Width1 - ZoomSize, lightColor, darkColor);
                            // Vertical pieces mirror the horizontal ones: the upper piece is one
                            // column left of the centre cell, and the lower piece is on the cell's
                            // last column.
                            DrawLineYSelectColorAlpha(PosX1 + Width1 - 1, PosY1, Height1 - 1, lightColor, darkColor);
                            DrawLineYSelectColorAlpha(PosX1 + Width1 + ZoomSize - 1, PosY1 + Height1 + ZoomSize,
                                Height - Height1 - ZoomSize, lightColor, darkColor);
                        }
                        // The centre cell is outlined last, at −1 and +1 so it overlaps the grid
                        // lines around that cell.
                        DrawRectangleSelectColorAlpha(PosX1 + Width1 - 1, PosY1 + Height1 - 1, ZoomSize + 1, ZoomSize + 1, lightColor, darkColor);
                    }
                    else
                    {
                        // Without grid lines, the frame takes +2 to sit a pixel outside the
                        // selection on all sides.
                        DrawRectangleSelectColorAlpha(PosX1 - 1, PosY1 - 1, Width + 2, Height + 2, lightColor, darkColor);
                        if (MyAnimationSelectList.Count > 1)
                        {
                            // The left piece lies on the top row of the centre cell (PosY1 +
                            // Height1), with length exactly Width1.
                            DrawLineXSelectColorAlpha(PosX1, PosY1 + Height1, Width1, lightColor, darkColor);
                            DrawLineXSelectColorAlpha(PosX1 + Width1 + ZoomSize, PosY1 + Height1 + ZoomSize - 1,
                                Width - Width1 - ZoomSize, lightColor, darkColor);
                            DrawLineYSelectColorAlpha(PosX1 + Width1, PosY1, Height1, lightColor, darkColor);
                            DrawLineYSelectColorAlpha(PosX1 + Width1 + ZoomSize - 1, PosY1 + Height1 + ZoomSize,
                                Height - Height1 - ZoomSize, lightColor, darkColor);
                        }
                        // The centre square covers exactly the centre cell, ZoomSize by ZoomSize
                        // pixels.
                        DrawRectangleSelectColorAlpha(PosX1 + Width1, PosY1 + Height1, ZoomSize, ZoomSize, lightColor, darkColor);
                    }
                }
                else
                {
                    if (MyShowGridLines)
                    {
                        // Grid-line rings use the 2i − MyGridLineSize growth, so the band is
                        // centred on the grid line. The centre square gets the same treatment at
                        // ZoomSize.
                        for (int i = 1; i <= MyGridLineSize; i++)
                        {
                            DrawRectangleSelectColorAlpha(PosX1 - i, PosY1 - i, Width + i * 2 - MyGridLineSize, Height + i * 2 - MyGridLineSize,
                              lightColor, darkColor);
                            DrawRectangleSelectColorAlpha(PosX1 + Width1 - i, PosY1 + Height1 - i, 
                                ZoomSize + i * 2 - MyGridLineSize, ZoomSize + i * 2 - MyGridLineSize,
                                lightColor, darkColor);
                        }
                        if (MyAnimationSelectList.Count > 1)
                        {
                            for (int i = 1; i <= MyGridLineSize; i++)
                            {
                                // Each cross piece is stacked upward or leftward by i for i =
                                // 1..MyGridLineSize, and shortened by MyGridLineSize so it ends
                                // before the thick square around the centre cell.
                                DrawLineXSelectColorAlpha(PosX1, PosY1 + Height1 - i, Width1 - MyGridLineSize, lightColor, darkColor);
                                DrawLineXSelectColorAlpha(PosX1 + Width1 + ZoomSize, PosY1 + Height1 + ZoomSize - i,
                                    Width - Width1 - ZoomSize - MyGridLineSize, lightColor, darkColor);
                                DrawLineYSelectColorAlpha(PosX1 + Width1 - i, PosY1, Height1 - MyGridLineSize, lightColor, darkColor);
                                DrawLineYSelectColorAlpha(PosX1 + Width1 + ZoomSize - i, PosY1 + Height1 + ZoomSize,
                                    Height - Height1 - ZoomSize - MyGridLineSize, lightColor, darkColor);
                            }
                        }
                    }
                    else
                    {
                        // Without grid lines, all rings grow outward by 2i, so both the frame and
                        // the centre square stay outside their cells.
                        for (int i = 1; i <= MyGridLineSize; i++)
                        {
                            DrawRectangleSelectColorAlpha(PosX1 - i, PosY1 - i, Width + i * 2, Height + i * 2,
                                lightColor, darkColor);
                            DrawRectangleSelectColorAlpha(PosX1 + Width1 - i, PosY1 + Height1 - i, ZoomSize + i * 2, ZoomSize + i * 2,
                              lightColor, darkColor);
                        }
                        if (MyAnimationSelectList.Count > 1)
                        {
                            for (int i = 0; i < MyGridLineSize; i++)
                            {
                                // Left and upper pieces stack away from the centre cell (−1 − i).
                                // Right and lower pieces start MyGridLineSize beyond the cell and
                                // stack by +i, leaving room for the thick centre square.
                                DrawLineXSelectColorAlpha(PosX1, PosY1 + Height1 - 1 - i, Width1 - MyGridLineSize, lightColor, darkColor);
                                DrawLineXSelectColorAlpha(PosX1 + Width1 + ZoomSize + MyGridLineSize, PosY1 + Height1 + ZoomSize + i,
                                    Width - Width1 - ZoomSize - MyGridLineSize, lightColor, darkColor);
                                DrawLineYSelectColorAlpha(PosX1 + Width1 - 1 - i, PosY1, Height1 - MyGridLineSize, lightColor, darkColor);
                                DrawLineYSelectColorAlpha(PosX1 + Width1 + ZoomSize + i, PosY1 + Height1 + ZoomSize + MyGridLineSize,
                                    Height - Height1 - ZoomSize - MyGridLineSize, lightColor, darkColor);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 绘制动画坐标点
        /// </summary>
        private void DrawAnimationImagePosition()
        {
            // Draws the per-frame move path for frames MyAnimationFrameBegin up to, but not
            // including, Begin + Count. At zoom > 1 it also marks each visited cell, then outlines
            // the current selection rectangle.
            int PosX = MyPaintImageLocation.X - MyScroll.PosX;
            int PosY = MyPaintImageLocation.Y - MyScroll.PosY;
            int ZoomSize = MyZoomSize;
            // Sentinel meaning no previous point yet; the first point draws no line, only its
            // marker.
            Point OldMove = new Point(int.MaxValue, int.MaxValue);
            int GridSize = ZoomSize;
            // The frame index under the pointer; its point is drawn in hover colours.
            int HoverIndex = MyAnimationHoverIndex;
            if (ZoomSize == 1)
            {
                // Reads MyAnimationMoveList at indices Begin..End − 1; a Count of 0 or less skips
                // the loop entirely.
                int index = MyAnimationFrameBegin;
                int EndIndex = MyAnimationFrameBegin + MyAnimationFrameCount;
                if (MyGridLineSize == 1)
                {
                    while (index < EndIndex)
                    {
                        // At zoom 1, index advances as it is read because no hover test needs it
                        // afterwards.
                        Point Move = MyAnimationMoveList[index++];
                        // Consecutive frames with the same point are skipped, so a run of
                        // identical positions yields one vertex and no zero-length lines.
                        if (OldMove != Move)
                        {
                            if (OldMove.X != int.MaxValue)
                            {
                                // At zoom 1 the path runs pixel to pixel with no cell markers.
                                DrawLineSelectColorAlpha(PosX + OldMove.X * ZoomSize, PosY + OldMove.Y * ZoomSize,
                                PosX + Move.X * ZoomSize, PosY + Move.Y * ZoomSize,
                                MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                            }
                            OldMove = Move;
                        }
                    }
                }
                else
                {
                    while (index < EndIndex)
                    {
                        Point Move = MyAnimationMoveList[index++];
                        if (OldMove != Move)
                        {
                            if (OldMove.X != int.MaxValue)
                            {
                                // Same path drawn with lines MyGridLineSize pixels thick.
                                DrawLineSizeSelectColorAlpha(PosX + OldMove.X * ZoomSize, PosY + OldMove.Y * ZoomSize,
                                PosX + Move.X * ZoomSize, PosY + Move.Y * ZoomSize, MyGridLineSize,
                                MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                            }
                            OldMove = Move;
                        }
                    }
                }
            }
            else
            {
                int index = MyAnimationFrameBegin;
                int EndIndex = MyAnimationFrameBegin + MyAnimationFrameCount;
                if (MyShowGridLines)
                {
                    // With grid lines a cell plus its grid line is ZoomSize + 1 pixels, starting
                    // one pixel before the cell.
                    GridSize += 1;
                    int PosX1 = PosX - 1;
                    int PosY1 = PosY - 1;
                    // Lines join cell centres. Example zoom 4: GridSize 5, and the centre is PosX
                    // − 1 + 2 = PosX + 1 plus Move.X × 4.
                    int Point1X = PosX1 + GridSize / 2;
                    int Point1Y = PosY1 + GridSize / 2;
                    if (MyGridLineSize == 1)
                    {
                        while (index < EndIndex)
                        {
                            Point Move = MyAnimationMoveList[index];
                            if (OldMove != Move)
                            {
                                if (OldMove.X != int.MaxValue)
                                {
                                    DrawLineSelectColorAlpha(Point1X + OldMove.X * ZoomSize, Point1Y + OldMove.Y * ZoomSize, 
                                        Point1X + Move.X * ZoomSize, Point1Y + Move.Y * ZoomSize, 
                                        MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                                }
                                // Hover is tested only on a point that differs from the previous
                                // one, so in a run of equal points only the run's first frame can
                                // show the hover colour.
                                if (HoverIndex == index)
                                {
                                    // The marker spans the cell and both surrounding grid lines
                                    // (GridSize square at −1).
                                    DrawRectangleSelectColorAlpha(PosX1 + Move.X * ZoomSize, PosY1 + Move.Y * ZoomSize, 
                                        GridSize, GridSize, MyAnimationHoverLightColor, MyAnimationHoverDarkColor);
                                }
                                else
                                {
                                    DrawRectangleSelectColorAlpha(PosX1 + Move.X * ZoomSize, PosY1 + Move.Y * ZoomSize, 
                                        GridSize, GridSize, MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                                }
                                OldMove = Move;
                            }
                            // Index advances after use, because the hover test above needs the
                            // current frame index.
                            index++;
                        }
                    }
                    else
                    {
                        int PointWidth = ZoomSize - MyGridLineSize;
                        while (index < EndIndex)
                        {
                            Point Move = MyAnimationMoveList[index];
                            if (OldMove != Move)
                            {
                                if (OldMove.X != int.MaxValue)
                                {
                                    DrawLineSizeSelectColorAlpha(Point1X + OldMove.X * ZoomSize, Point1Y + OldMove.Y * ZoomSize, 
                                        Point1X + Move.X * ZoomSize, Point1Y + Move.Y * ZoomSize, MyGridLineSize,
                                        MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                                }
                                for (int i = 1; i <= MyGridLineSize; i++)
                                {
                                    if (HoverIndex == index)
                                    {
                                        DrawRectangleSelectColorAlpha(PosX + Move.X * ZoomSize - i, PosY + Move.Y * ZoomSize - i,
                                        PointWidth + i * 2, PointWidth + i * 2, MyAnimationHoverLightColor, MyAnimationHoverDarkColor);
                                    }
                                    else
                                    {
                                        DrawRectangleSelectColorAlpha(PosX + Move.X * ZoomSize - i, PosY + Move.Y * ZoomSize - i,
                                        PointWidth + i * 2, PointWidth + i * 2, MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                                    }
                                }
                                OldMove = Move;
                            }
                            index++;
                        }
                    }
                }
                else
                {
                    // Without grid lines the centre is half a cell in: zoom 4 gives PosX + 2 plus
                    // Move.X × 4.
                    int Point1X = PosX + ZoomSize / 2;
                    int Point1Y = PosY + ZoomSize / 2;
                    if (MyGridLineSize == 1)
                    {
                        while (index < EndIndex)
                        {
                            Point Move = MyAnimationMoveList[index];
                            if (OldMove != Move)
                            {
                                if (OldMove.X != int.MaxValue)
                                {
                                    DrawLineSelectColorAlpha(Point1X + OldMove.X * ZoomSize, Point1Y + OldMove.Y * ZoomSize,
                                        Point1X + Move.X * ZoomSize, Point1Y + Move.Y * ZoomSize,
                                        MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                                }
                                if (HoverIndex == index)
                                {
                                    // The marker exactly covers the cell.
                                    DrawRectangleSelectColorAlpha(PosX + Move.X * ZoomSize, PosY + Move.Y * ZoomSize, 
                                    ZoomSize, ZoomSize, MyAnimationHoverLightColor, MyAnimationHoverDarkColor);
                                }
                                else
                                {
                                    DrawRectangleSelectColorAlpha(PosX + Move.X * ZoomSize, PosY + Move.Y * ZoomSize, 
                                    ZoomSize, ZoomSize, MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                                }
                                OldMove = Move;
                            }
                            index++;
                        }
                    }
                    else
                    {
                        while (index < EndIndex)
                        {
                            Point Move = MyAnimationMoveList[index];
                            if (OldMove != Move)
                            {
                                if (OldMove.X != int.MaxValue)
                                {
                                    DrawLineSizeSelectColorAlpha(Point1X + OldMove.X * ZoomSize, Point1Y + OldMove.Y * ZoomSize,
                                    Point1X + Move.X * ZoomSize, Point1Y + Move.Y * ZoomSize, MyGridLineSize,
                                    MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                                }
                                // The loop starts at 0, so the innermost ring is the cell edge
                                // itself and the others grow outward by 2i.
                                for (int i = 0; i < MyGridLineSize; i++)
                                {
                                    if (HoverIndex == index)
                                    {
                                        DrawRectangleSelectColorAlpha(PosX + Move.X * ZoomSize - i, PosY + Move.Y * ZoomSize - i,
                                        ZoomSize + i * 2, ZoomSize + i * 2, MyAnimationHoverLightColor, MyAnimationHoverDarkColor);
                                    }
                                    else
                                    {
                                        DrawRectangleSelectColorAlpha(PosX + Move.X * ZoomSize - i, PosY + Move.Y * ZoomSize - i,
                                        ZoomSize + i * 2, ZoomSize + i * 2, MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                                    }
                                }
                                OldMove = Move;
                            }
                            index++;
                        }
                    }
                }
            }
            // The closing rectangle uses hover colours when the hovered frame is the current
            // frame.
            uint lightColor, darkColor;
            if (HoverIndex == MyAnimationFrameIndex)
            {
                lightColor = MyAnimationHoverLightColor;
                darkColor = MyAnimationHoverDarkColor;
            }
            else
            {
                lightColor = MyAnimationSelectLightColor;
                darkColor = MyAnimationSelectDarkColor;
            }
            // MySelectRect is scaled the same way as in the move overlay, but without the centre
            // cross.
            int PosX2 = PosX + MySelectRect.X * ZoomSize;
            int PosY2 = PosY + MySelectRect.Y * ZoomSize;
            int Width = MySelectRect.Width * ZoomSize;
            int Height = MySelectRect.Height * ZoomSize;
            // Grid lines matter only at zoom > 1, matching the rule used for the item outlines.
            if (MyShowGridLines && ZoomSize > 1)
            {
                if (MyGridLineSize == 1)
                {
                    // −1 offset with +1 size puts the outline on the surrounding grid lines.
                    DrawRectangleSelectColorAlpha(PosX2 - 1, PosY2 - 1, Width + 1, Height + 1, lightColor, darkColor);
                }
                else
                {
                    for (int i = 1; i <= MyGridLineSize; i++)
                    {
                        // Nested rings grow by 2i − MyGridLineSize so they straddle the grid
                        // lines; a line size of 0 or less draws no outline.
                        DrawRectangleSelectColorAlpha(PosX2 - i, PosY2 - i, Width + i * 2 - MyGridLineSize, Height + i * 2 - MyGridLineSize, lightColor, darkColor);
                    }
                }
            }
            else
            {
                if (MyGridLineSize == 1)
                {
                    // Without grid lines the outline sits one pixel outside the selection all
                    // round.
                    DrawRectangleSelectColorAlpha(PosX2 - 1, PosY2 - 1, Width + 2, Height + 2, lightColor, darkColor);
                }
                else
                {
                    for (int i = 1; i <= MyGridLineSize; i++)
                    {
                        // Each ring steps out one more pixel, so with MyGridLineSize 3 the outer
                        // ring is at −3 with +6 width and height.
                        DrawRectangleSelectColorAlpha(PosX2 - i, PosY2 - i, Width + i * 2, Height + i * 2, lightColor, darkColor);
                    }
                }
            }
        }
    }
}
