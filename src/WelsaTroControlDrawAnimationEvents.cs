/*
 * Draws the animation view of a zoomable pixel-image control and handles its timer, thread and
 * input-box events. DrawAnimation fills the background and draws the zoomed image, with or without
 * grid lines. It then adds overlays for the active animation tool, followed by the clipboard
 * image, buttons, tools and position or info readouts. The size and item overlays walk the frame
 * range in MyAnimationMoveList, starting at MyAnimationFrameBegin and covering
 * MyAnimationFrameCount entries. They join each change of point with a line, box each new point,
 * then outline MySelectRect. The timer ticks move MyAnimationFrameIndex and request a redraw, and
 * OnResize rebuilds the layout for the current display index before calling UpdateSize.
 */
namespace WelsaTro
{
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System;
    using System.Windows.Forms;
    using TDDraw;
    using TDDrawUser;
    using TDMediaPlayer;

    public partial class WelsaTroControl : TDDraw.TDDrawControl
    {

        /// <summary>
        /// 显示动画图像大小
        /// </summary>
        private void DrawAnimationImageSize()
        {
            // Screen origin of image pixel (0,0) is the paint location less the scroll offset.
            // Every marker below sits at this origin plus a pixel coordinate times the zoom; for
            // example location X 40, scroll 10, zoom 4 and pixel X 3 give 30 + 12 = 42.
            int ImageLeft = MyPaintImageLocation.X - MyScroll.PosX;
            int ImageTop = MyPaintImageLocation.Y - MyScroll.PosY;
            int ZoomSize = MyZoomSize;

            // P1 holds the last point drawn and starts at int.MaxValue as a no-previous-point
            // marker. While P1.X still equals 0x7fffffff, which is the same value, no line is
            // drawn, so the first point in the range gets only its marker.
            Point P1 = new Point(int.MaxValue, int.MaxValue);
            // The current zoom sets the marker box size when grid lines are shown; it is widened by
            // one below to cover the shared grid line.
            int GridSize = ZoomSize;
            // Read once so every frame in the loops below compares against the same hover index;
            // only the zoomed branches use it.
            int HoverIndex = MyAnimationHoverIndex;

            // At zoom 1 each image pixel is one screen pixel, so only the connecting path is
            // drawn, with no box per point and no hover highlight.
            if (ZoomSize == 1)
            {
                int Index = MyAnimationFrameBegin;
                // The range runs from Begin to Begin + Count with the end excluded; with Count 0
                // the loop body never runs and nothing is drawn.
                int EndIndex = MyAnimationFrameBegin + MyAnimationFrameCount;
                if (MyGridLineSize == 1)
                {
                    while (Index < EndIndex)
                    {
                        // Post-increment reads the current entry and advances in one step, so the
                        // range must lie inside MyAnimationMoveList.
                        Point P2 = this.MyAnimationMoveList[Index++];
                        // Only a change from the previous point draws anything. A run of equal
                        // consecutive points collapses to one, while a point that returns to an
                        // earlier, non-adjacent position is drawn again.
                        if (P1 != P2)
                        {
                            if (P1.X != 0x7fffffff)
                            {
                                // Points map straight to pixels, so the line runs pixel to pixel
                                // in the select colour pair.
                                base.DrawLineSelectColorAlpha(ImageLeft + P1.X * ZoomSize, ImageTop + P1.Y * ZoomSize, ImageLeft + P2.X * ZoomSize, ImageTop + P2.Y * ZoomSize, MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                            }
                            P1 = P2;
                        }
                    }
                }
                else
                {
                    while (Index < EndIndex)
                    {
                        Point P2 = this.MyAnimationMoveList[Index++];
                        if (P1 != P2)
                        {
                            if (P1.X != 0x7fffffff)
                            {
                                // Same path as the one-pixel case, but drawn with MyGridLineSize
                                // as the line thickness.
                                base.DrawLineSizeSelectColorAlpha(ImageLeft + P1.X * ZoomSize, ImageTop + P1.Y * ZoomSize, ImageLeft + P2.X * ZoomSize, ImageTop + P2.Y * ZoomSize, MyGridLineSize, MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                            }
                            P1 = P2;
                        }
                    }
                }
            }
            else
            {
                int GridLeft;
                int GridTop;
                int CenterLeft;
                int CenterTop;
                int GridZoom;
                int GridBorder;
                // In grid mode a cell and its leading grid line start at ImageLeft + X * zoom - 1.
                // This matches the image border, which DrawAnimation draws one pixel outside the
                // image.
                if (MyShowGridLines)
                {
                    // With grid lines each cell plus one grid line spans GridSize pixels. For
                    // example, zoom 8 gives a 9-pixel box that starts one pixel left of and
                    // above the cell.
                    GridSize++;
                    GridLeft = ImageLeft - 1;
                    GridTop = ImageTop - 1;
                    // Lines join cell centres. With GridSize 9, the half offset is 4, so a line
                    // point sits at ImageLeft - 1 + 4 + X * zoom.
                    CenterLeft = GridLeft + (GridSize / 2);
                    CenterTop = GridTop + (GridSize / 2);
                    // A one-pixel grid uses a single GridSize box per point; thicker grids use the
                    // nested-rectangle branch.
                    if (MyGridLineSize == 1)
                    {
                        int Index = MyAnimationFrameBegin;
                        int EndIndex = MyAnimationFrameBegin + MyAnimationFrameCount;
                        while (Index < EndIndex)
                        {
                            // Index advances at the bottom of the loop instead of inside the
                            // indexer, because it is compared with HoverIndex after the read.
                            Point P2 = this.MyAnimationMoveList[Index];
                            if (P1 != P2)
                            {
                                if (P1.X != 0x7fffffff)
                                {
                                    base.DrawLineSelectColorAlpha(CenterLeft + P1.X * ZoomSize, CenterTop + P1.Y * ZoomSize, CenterLeft + P2.X * ZoomSize, CenterTop + P2.Y * ZoomSize, MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                                }
                                // The hovered frame gets the hover colour pair. If that frame
                                // repeats the previous point, the change test skips it and no
                                // highlight appears for it.
                                if (HoverIndex == Index)
                                {
                                    // The box is GridSize wide from GridLeft, so it covers the
                                    // cell and the grid lines on both sides; zoom 8 at X 2 gives a
                                    // 9-pixel box starting at ImageLeft + 15.
                                    base.DrawRectangleSelectColorAlpha(GridLeft + P2.X * ZoomSize, GridTop + P2.Y * ZoomSize, GridSize, GridSize, MyAnimationHoverLightColor, MyAnimationHoverDarkColor);
                                }
                                else
                                {
                                    base.DrawRectangleSelectColorAlpha(GridLeft + P2.X * ZoomSize, GridTop + P2.Y * ZoomSize, GridSize, GridSize, MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                                }
                                // P1 moves on only when the point changed, so the next line starts
                                // from the last distinct point.
                                P1 = P2;
                            }
                            Index++;
                        }
                    }
                    else
                    {
                        // GridZoom is the inner cell size left after the grid line. For example,
                        // zoom 8 with line size 2 gives 6.
                        GridZoom = ZoomSize - MyGridLineSize;
                        int Index = MyAnimationFrameBegin;
                        int EndIndex = MyAnimationFrameBegin + MyAnimationFrameCount;
                        while (Index < EndIndex)
                        {
                            Point P2 = this.MyAnimationMoveList[Index];
                            if (P1 != P2)
                            {
                                if (P1.X != 0x7fffffff)
                                {
                                    // The path is drawn MyGridLineSize thick between the same cell
                                    // centres as the one-pixel case.
                                    base.DrawLineSizeSelectColorAlpha(CenterLeft + P1.X * ZoomSize, CenterTop + P1.Y * ZoomSize, CenterLeft + P2.X * ZoomSize, CenterTop + P2.Y * ZoomSize, MyGridLineSize, MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                                }
                                // Nested one-pixel rectangles, each one pixel further out, build a
                                // frame MyGridLineSize thick around the inner cell. For zoom 8,
                                // line size 2 and X 0: border 1 gives a box from ImageLeft - 1
                                // that is 8 wide, and border 2 gives one from ImageLeft - 2 that
                                // is 10 wide.
                                GridBorder = 1;
                                while (GridBorder <= MyGridLineSize)
                                {
                                    if (HoverIndex == Index)
                                    {
                                        base.DrawRectangleSelectColorAlpha(ImageLeft + P2.X * ZoomSize - GridBorder, ImageTop + P2.Y * ZoomSize - GridBorder, GridZoom + (GridBorder * 2), GridZoom + (GridBorder * 2), MyAnimationHoverLightColor, MyAnimationHoverDarkColor);
                                    }
                                    else
                                    {
                                        base.DrawRectangleSelectColorAlpha(ImageLeft + P2.X * ZoomSize - GridBorder, ImageTop + P2.Y * ZoomSize - GridBorder, GridZoom + (GridBorder * 2), GridZoom + (GridBorder * 2), MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                                    }
                                    GridBorder++;
                                }
                                P1 = P2;
                            }
                            Index++;
                        }
                    }
                }
                else
                {
                    // Without grid lines, lines join cell centres at half the zoom; zoom 8 puts
                    // the centre of pixel X at ImageLeft + 4 + X * 8.
                    int HalfZoom;
                    HalfZoom = ZoomSize / 2;
                    GridLeft = ImageLeft + HalfZoom;
                    GridTop = ImageTop + HalfZoom;
                    if (MyGridLineSize == 1)
                    {
                        int Index = MyAnimationFrameBegin;
                        int EndIndex = MyAnimationFrameBegin + MyAnimationFrameCount;
                        while (Index < EndIndex)
                        {
                            Point P2 = this.MyAnimationMoveList[Index];
                            if (P1 != P2)
                            {
                                if (P1.X != 0x7fffffff)
                                {
                                    base.DrawLineSelectColorAlpha(GridLeft + P1.X * ZoomSize, GridTop + P1.Y * ZoomSize, GridLeft + P2.X * ZoomSize, GridTop + P2.Y * ZoomSize, MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                                }
                                if (HoverIndex == Index)
                                {
                                    // The box matches the cell exactly, ZoomSize on each side,
                                    // since there is no grid line to include.
                                    base.DrawRectangleSelectColorAlpha(ImageLeft + P2.X * ZoomSize, ImageTop + P2.Y * ZoomSize, ZoomSize, ZoomSize, MyAnimationHoverLightColor, MyAnimationHoverDarkColor);
                                }
                                else
                                {
                                    base.DrawRectangleSelectColorAlpha(ImageLeft + P2.X * ZoomSize, ImageTop + P2.Y * ZoomSize, ZoomSize, ZoomSize, MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                                }
                                P1 = P2;
                            }
                            Index++;
                        }
                    }
                    else
                    {
                        int Index = MyAnimationFrameBegin;
                        int EndIndex = MyAnimationFrameBegin + MyAnimationFrameCount;
                        while (Index < EndIndex)
                        {
                            Point P2 = this.MyAnimationMoveList[Index];
                            if (P1 != P2)
                            {
                                if (P1.X != 0x7fffffff)
                                {
                                    base.DrawLineSizeSelectColorAlpha(GridLeft + P1.X * ZoomSize, GridTop + P1.Y * ZoomSize, GridLeft + P2.X * ZoomSize, GridTop + P2.Y * ZoomSize, MyGridLineSize, MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                                }
                                // Starting at 0 makes the first rectangle the cell outline itself,
                                // and each further one grows a pixel outward; zoom 8 with line
                                // size 3 gives boxes 8, 10 and 12 wide.
                                GridBorder = 0;
                                while (GridBorder < MyGridLineSize)
                                {
                                    if (HoverIndex == Index)
                                    {
                                        base.DrawRectangleSelectColorAlpha(ImageLeft + P2.X * ZoomSize - GridBorder, ImageTop + P2.Y * ZoomSize - GridBorder, ZoomSize + (GridBorder * 2), ZoomSize + (GridBorder * 2), MyAnimationHoverLightColor, MyAnimationHoverDarkColor);
                                    }
                                    else
                                    {
                                        base.DrawRectangleSelectColorAlpha(ImageLeft + P2.X * ZoomSize - GridBorder, ImageTop + P2.Y * ZoomSize - GridBorder, ZoomSize + (GridBorder * 2), ZoomSize + (GridBorder * 2), MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                                    }
                                    GridBorder++;
                                }
                                P1 = P2;
                            }
                            Index++;
                        }
                    }
                }
            }
            // ImageSize starts as the selection's size and may be replaced by the size the active
            // size button refers to. A differing size is drawn as a second outline, centred on the
            // selection.
            Size ImageSize = MySelectRect.Size;
            // Buttons 0 and 1 use the mouse-down image rectangle, but only while the mouse is
            // pressed and the hover index is in 8 to 15. Buttons 2 and 3 need only the hover
            // range, and take the item size at MyAnimationBeginIndex or at MyAnimationEndIndex -
            // 1. Any other value keeps the selection size.
            switch (MyAnimationImageSizeButtonIndex)
            {
                case 0:
                    if (MyMouseDown && (MyHoverIndex >= 8) && (MyHoverIndex <= 15))
                    {
                        ImageSize = MyMouseDownImageRect.Size;
                    }
                    break;
                case 1:
                    if (MyMouseDown && (MyHoverIndex >= 8) && (MyHoverIndex <= 15))
                    {
                        ImageSize = MyMouseDownImageRect.Size;
                    }
                    break;
                case 2:
                    if ((MyHoverIndex >= 8) && (MyHoverIndex <= 15))
                    {
                        ImageSize = GetAnimationItemSize(MyAnimationBeginIndex);
                    }
                    break;
                case 3:
                    if ((MyHoverIndex >= 8) && (MyHoverIndex <= 15))
                    {
                        // MyAnimationEndIndex is used as an exclusive end, so the last item is the
                        // one before it.
                        ImageSize = GetAnimationItemSize(MyAnimationEndIndex - 1);
                    }
                    break;
            }
            // The selection outline takes the hover colours when the hovered frame is the frame
            // being shown. The inner size outline always uses the select colours.
            uint LightColor = MyAnimationHoverIndex == MyAnimationFrameIndex ? MyAnimationHoverLightColor : MyAnimationSelectLightColor;
            uint DarkColor = MyAnimationHoverIndex == MyAnimationFrameIndex ? MyAnimationHoverDarkColor : MyAnimationSelectDarkColor;
            // The selection in screen pixels is the image origin plus its pixel position times the
            // zoom; selection X 3 with width 4 at zoom 5 gives RectX = ImageLeft + 15 and
            // RectWidth 20.
            int RectX = ImageLeft + MySelectRect.X * ZoomSize;
            int RectY = ImageTop + MySelectRect.Y * ZoomSize;
            int RectWidth = MySelectRect.Width * ZoomSize;
            int RectHeight = MySelectRect.Height * ZoomSize;
            // Line size 1 draws single outlines; thicker lines draw nested rectangles, one per
            // pixel of thickness.
            if (MyGridLineSize == 1)
            {
                if (ZoomSize == 1)
                {
                    // At zoom 1 the inner outline is centred in screen pixels: the selection's
                    // centre, less half the image, less one so the outline sits outside it. A
                    // 20x10 selection at RectX 100 with an 8x6 image gives X = 100 + 10 - 4 - 1 =
                    // 105 and width 10.
                    if (ImageSize != MySelectRect.Size)
                    {
                        base.DrawRectangleSelectColorAlpha((RectX + (RectWidth / 2)) - (ImageSize.Width / 2) - 1, (RectY + (RectHeight / 2)) - (ImageSize.Height / 2) - 1, ImageSize.Width + 2, ImageSize.Height + 2, MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                    }
                    // The outline lies one pixel outside all four sides, hence width and height
                    // plus two.
                    base.DrawRectangleSelectColorAlpha(RectX - 1, RectY - 1, RectWidth + 2, RectHeight + 2, LightColor, DarkColor);
                }
                else if (MyShowGridLines)
                {
                    if (ImageSize != MySelectRect.Size)
                    {
                        // Above zoom 1 the centring offset is worked out in image pixels and then
                        // zoomed, so it snaps to whole cells; selection width 9 with image width 4
                        // gives an offset of (4 - 2) * zoom. Width and height grow by one rather
                        // than two, matching the image border in grid mode.
                        base.DrawRectangleSelectColorAlpha(((RectX + (((MySelectRect.Width / 2) - (ImageSize.Width / 2)) * ZoomSize)) - 1), ((RectY + (((MySelectRect.Height / 2) - (ImageSize.Height / 2)) * ZoomSize)) - 1), (ImageSize.Width * ZoomSize) + 1, (ImageSize.Height * ZoomSize) + 1, MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                    }
                    // The selection outline follows the same one-extra-pixel rule as the grid-mode
                    // image border.
                    base.DrawRectangleSelectColorAlpha(RectX - 1, RectY - 1, RectWidth + 1, RectHeight + 1, LightColor, DarkColor);
                }
                else
                {
                    if (ImageSize != MySelectRect.Size)
                    {
                        // Without grid lines, the centred outline surrounds the zoomed image size
                        // by one pixel on every side.
                        base.DrawRectangleSelectColorAlpha(((RectX + (((MySelectRect.Width / 2) - (ImageSize.Width / 2)) * ZoomSize)) - 1), ((RectY + (((MySelectRect.Height / 2) - (ImageSize.Height / 2)) * ZoomSize)) - 1), (ImageSize.Width * ZoomSize) + 2, (ImageSize.Height * ZoomSize) + 2, MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                    }
                    base.DrawRectangleSelectColorAlpha(RectX - 1, RectY - 1, RectWidth + 2, RectHeight + 2, LightColor, DarkColor);
                }
            }
            else
            {
                if (ZoomSize == 1)
                {
                    if (ImageSize != MySelectRect.Size)
                    {
                        // Thicker lines repeat the zoom-1 outline as nested rectangles, 1 to
                        // MyGridLineSize pixels out; line size 3 gives widths of ImageSize.Width +
                        // 2, + 4 and + 6.
                        for (int GridBorder = 1; GridBorder <= MyGridLineSize; GridBorder++)
                        {
                            base.DrawRectangleSelectColorAlpha((RectX + (RectWidth / 2)) - (ImageSize.Width / 2) - GridBorder, (RectY + (RectHeight / 2)) - (ImageSize.Height / 2) - GridBorder, ImageSize.Width + (GridBorder * 2), ImageSize.Height + (GridBorder * 2), MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                        }
                    }
                    for (int GridBorder = 1; GridBorder <= MyGridLineSize; GridBorder++)
                    {
                        base.DrawRectangleSelectColorAlpha(RectX - GridBorder, RectY - GridBorder, RectWidth + (GridBorder * 2), RectHeight + (GridBorder * 2), LightColor, DarkColor);
                    }
                }
                else if (MyShowGridLines)
                {
                    if (ImageSize != MySelectRect.Size)
                    {
                        for (int GridBorder = 1; GridBorder <= MyGridLineSize; GridBorder++)
                        {
                            // In grid mode each nested rectangle has its right and bottom sides
                            // pulled in by MyGridLineSize. With zoom 8, image width 2 and line
                            // size 2, the widths are 16 + 2 - 2 = 16 and 16 + 4 - 2 = 18.
                            base.DrawRectangleSelectColorAlpha(((RectX + (((MySelectRect.Width / 2) - (ImageSize.Width / 2)) * ZoomSize)) - GridBorder), ((RectY + (((MySelectRect.Height / 2) - (ImageSize.Height / 2)) * ZoomSize)) - GridBorder), ((ImageSize.Width * ZoomSize) + (GridBorder * 2)) - MyGridLineSize, ((ImageSize.Height * ZoomSize) + (GridBorder * 2)) - MyGridLineSize, MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                        }
                    }
                    for (int GridBorder = 1; GridBorder <= MyGridLineSize; GridBorder++)
                    {
                        base.DrawRectangleSelectColorAlpha(RectX - GridBorder, RectY - GridBorder, (RectWidth + (GridBorder * 2)) - MyGridLineSize, (RectHeight + (GridBorder * 2)) - MyGridLineSize, LightColor, DarkColor);
                    }
                }
                else
                {
                    if (ImageSize != MySelectRect.Size)
                    {
                        for (int GridBorder = 1; GridBorder <= MyGridLineSize; GridBorder++)
                        {
                            // Without grid lines each nested rectangle simply grows by one pixel
                            // on every side, as at zoom 1.
                            base.DrawRectangleSelectColorAlpha(((RectX + (((MySelectRect.Width / 2) - (ImageSize.Width / 2)) * ZoomSize)) - GridBorder), ((RectY + (((MySelectRect.Height / 2) - (ImageSize.Height / 2)) * ZoomSize)) - GridBorder), (ImageSize.Width * ZoomSize) + (GridBorder * 2), (ImageSize.Height * ZoomSize) + (GridBorder * 2), MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                        }
                    }
                    for (int GridBorder = 1; GridBorder <= MyGridLineSize; GridBorder++)
                    {
                        base.DrawRectangleSelectColorAlpha(RectX - GridBorder, RectY - GridBorder, RectWidth + (GridBorder * 2), RectHeight + (GridBorder * 2), LightColor, DarkColor);
                    }
                }
            }
        }

        /// <summary>
        /// 显示动画图像项目
        /// </summary>
        private void DrawAnimationImageItem()
        {
            int ImageLeft = MyPaintImageLocation.X - MyScroll.PosX;
            int ImageTop = MyPaintImageLocation.Y - MyScroll.PosY;
            int ZoomSize = MyZoomSize;
            Point P1 = new Point(int.MaxValue, int.MaxValue);
            // Per-point markers appear only with grid lines shown and zoom above 1; otherwise this
            // method draws just the selection outline.
            if (MyShowGridLines && (ZoomSize > 1))
            {
                int GridSize = ZoomSize;
                int HoverIndex = MyAnimationHoverIndex;
                int GridLeft;
                int GridTop;
                int CenterLeft;
                int CenterTop;
                int GridZoom;
                int GridBorder;
                int HalfZoom;
                // Index is set once for whichever loop runs; the range runs from Begin to Begin +
                // Count with the end excluded.
                int Index = MyAnimationFrameBegin;
                int EndIndex = MyAnimationFrameBegin + MyAnimationFrameCount;
                if (MyShowGridLines)
                {
                    // GridSize includes one grid line. For example, zoom 8 gives a 9-pixel
                    // marker box.
                    GridSize++;
                    GridLeft = ImageLeft - 1;
                    GridTop = ImageTop - 1;
                    // Lines join points at GridLeft plus half of GridSize; zoom 8 gives GridSize
                    // 9, so a point lands at ImageLeft - 1 + 4 + X * 8.
                    CenterLeft = GridLeft + (GridSize / 2);
                    CenterTop = GridTop + (GridSize / 2);
                    if (MyGridLineSize == 1)
                    {
                        while (Index < EndIndex)
                        {
                            // Same change test as the size overlay: repeated consecutive points
                            // draw nothing, and the first point draws only its box.
                            Point P2 = this.MyAnimationMoveList[Index];
                            if (P1 != P2)
                            {
                                if (P1.X != 0x7fffffff)
                                {
                                    base.DrawLineSelectColorAlpha(((CenterLeft + (P1.X * ZoomSize))), ((CenterTop + (P1.Y * ZoomSize))), ((CenterLeft + (P2.X * ZoomSize))), ((CenterTop + (P2.Y * ZoomSize))), MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                                }
                                if (HoverIndex == Index)
                                {
                                    base.DrawRectangleSelectColorAlpha(((GridLeft + (P2.X * ZoomSize))), ((GridTop + (P2.Y * ZoomSize))), GridSize, GridSize, MyAnimationHoverLightColor, MyAnimationHoverDarkColor);
                                }
                                else
                                {
                                    base.DrawRectangleSelectColorAlpha(((GridLeft + (P2.X * ZoomSize))), ((GridTop + (P2.Y * ZoomSize))), GridSize, GridSize, MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                                }
                                P1 = P2;
                            }
                            Index++;
                        }
                    }
                    else
                    {
                        // This is the inner cell size left after the thick grid line. Zoom 8 with
                        // line size 3 gives 5, and the nested boxes then measure 7, 9 and 11.
                        GridZoom = ZoomSize - MyGridLineSize;
                        while (Index < EndIndex)
                        {
                            Point P2 = this.MyAnimationMoveList[Index];
                            if (P1 != P2)
                            {
                                if (P1.X != 0x7fffffff)
                                {
                                    base.DrawLineSizeSelectColorAlpha(((CenterLeft + (P1.X * ZoomSize))), ((CenterTop + (P1.Y * ZoomSize))), ((CenterLeft + (P2.X * ZoomSize))), ((CenterTop + (P2.Y * ZoomSize))), MyGridLineSize, MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                                }
                                // Nested rectangles from 1 to MyGridLineSize pixels out frame the
                                // inner cell, in the hover pair for the hovered frame and the
                                // select pair otherwise.
                                GridBorder = 1;
                                while (GridBorder <= MyGridLineSize)
                                {
                                    if (HoverIndex == Index)
                                    {
                                        base.DrawRectangleSelectColorAlpha(((ImageLeft + (P2.X * ZoomSize)) - GridBorder), ((ImageTop + (P2.Y * ZoomSize)) - GridBorder), GridZoom + ((GridBorder * 2)), GridZoom + ((GridBorder * 2)), MyAnimationHoverLightColor, MyAnimationHoverDarkColor);
                                    }
                                    else
                                    {
                                        base.DrawRectangleSelectColorAlpha(((ImageLeft + (P2.X * ZoomSize)) - GridBorder), ((ImageTop + (P2.Y * ZoomSize)) - GridBorder), GridZoom + ((GridBorder * 2)), GridZoom + ((GridBorder * 2)), MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                                    }
                                    GridBorder++;
                                }
                                P1 = P2;
                            }
                            Index++;
                        }
                    }
                }
                else
                {
                    HalfZoom = ZoomSize / 2;
                    GridLeft = ImageLeft + HalfZoom;
                    GridTop = ImageTop + HalfZoom;
                    if (MyGridLineSize == 1)
                    {
                        while (Index < EndIndex)
                        {
                            Point P2 = this.MyAnimationMoveList[Index];
                            if (P1 != P2)
                            {
                                if (P1.X != 0x7fffffff)
                                {
                                    base.DrawLineSelectColorAlpha(((GridLeft + (P1.X * ZoomSize))), ((GridTop + (P1.Y * ZoomSize))), ((GridLeft + (P2.X * ZoomSize))), ((GridTop + (P2.Y * ZoomSize))), MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                                }
                                if (HoverIndex == Index)
                                {
                                    base.DrawRectangleSelectColorAlpha(((ImageLeft + (P2.X * ZoomSize))), ((ImageTop + (P2.Y * ZoomSize))), ZoomSize, ZoomSize, MyAnimationHoverLightColor, MyAnimationHoverDarkColor);
                                }
                                else
                                {
                                    base.DrawRectangleSelectColorAlpha(((ImageLeft + (P2.X * ZoomSize))), ((ImageTop + (P2.Y * ZoomSize))), ZoomSize, ZoomSize, MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                                }
                                P1 = P2;
                            }
                            Index++;
                        }
                    }
                    else
                    {
                        while (Index < EndIndex)
                        {
                            Point P2 = this.MyAnimationMoveList[Index];
                            if (P1 != P2)
                            {
                                if (P1.X != 0x7fffffff)
                                {
                                    base.DrawLineSizeSelectColorAlpha(((GridLeft + (P1.X * ZoomSize))), ((GridTop + (P1.Y * ZoomSize))), ((GridLeft + (P2.X * ZoomSize))), ((GridTop + (P2.Y * ZoomSize))), MyGridLineSize, MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                                }
                                GridBorder = 0;
                                while (GridBorder < MyGridLineSize)
                                {
                                    if (HoverIndex == Index)
                                    {
                                        base.DrawRectangleSelectColorAlpha(((ImageLeft + (P2.X * ZoomSize)) - GridBorder), ((ImageTop + (P2.Y * ZoomSize)) - GridBorder), ZoomSize + ((GridBorder * 2)), ZoomSize + ((GridBorder * 2)), MyAnimationHoverLightColor, MyAnimationHoverDarkColor);
                                    }
                                    else
                                    {
                                        base.DrawRectangleSelectColorAlpha(((ImageLeft + (P2.X * ZoomSize)) - GridBorder), ((ImageTop + (P2.Y * ZoomSize)) - GridBorder), ZoomSize + ((GridBorder * 2)), ZoomSize + ((GridBorder * 2)), MyAnimationSelectLightColor, MyAnimationSelectDarkColor);
                                    }
                                    GridBorder++;
                                }
                                P1 = P2;
                            }
                            Index++;
                        }
                    }
                }
            }
            // Hover colours mark the selection only when the hovered frame is the current frame.
            uint LightColor = MyAnimationHoverIndex == MyAnimationFrameIndex ? MyAnimationHoverLightColor : MyAnimationSelectLightColor;
            uint DarkColor = MyAnimationHoverIndex == MyAnimationFrameIndex ? MyAnimationHoverDarkColor : MyAnimationSelectDarkColor;
            int RectX = ImageLeft + MySelectRect.X * ZoomSize;
            int RectY = ImageTop + MySelectRect.Y * ZoomSize;
            int RectWidth = MySelectRect.Width * ZoomSize;
            int RectHeight = MySelectRect.Height * ZoomSize;
            // Outline sizing mirrors the image border: one extra pixel in grid mode, two without
            // grid lines.
            if (MyShowGridLines && (ZoomSize > 1))
            {
                if (MyGridLineSize == 1)
                {
                    base.DrawRectangleSelectColorAlpha(RectX - 1, RectY - 1, RectWidth + 1, RectHeight + 1, LightColor, DarkColor);
                }
                else
                {
                    for (int GridBorder = 1; GridBorder <= MyGridLineSize; GridBorder++)
                    {
                        // With thick grid lines the nested rectangles have their right and bottom
                        // sides pulled in by MyGridLineSize; RectWidth 16 with line size 2 gives
                        // widths 16 and 18.
                        base.DrawRectangleSelectColorAlpha(RectX - GridBorder, RectY - GridBorder, (RectWidth + (GridBorder * 2)) - MyGridLineSize, (RectHeight + (GridBorder * 2)) - MyGridLineSize, LightColor, DarkColor);
                    }
                }
            }
            else if (MyGridLineSize == 1)
            {
                base.DrawRectangleSelectColorAlpha(RectX - 1, RectY - 1, RectWidth + 2, RectHeight + 2, LightColor, DarkColor);
            }
            else
            {
                // Without grid lines each nested rectangle sits one pixel further out on all
                // sides.
                for (int GridBorder = 1; GridBorder <= MyGridLineSize; GridBorder++)
                {
                    base.DrawRectangleSelectColorAlpha(RectX - GridBorder, RectY - GridBorder, RectWidth + (GridBorder * 2), RectHeight + (GridBorder * 2), LightColor, DarkColor);
                }
            }
        }

        /// <summary>
        /// 显示动画图像信息位置
        /// </summary>
        private void DrawAnimationImageInfoLocation()
        {
            // 根据索引显示动画图像信息
            TDField MyField = MyAnimationPositionFieldArray[3];
            // The selection centre is in image pixels, rounded down: X 10 with width 7 gives 10 +
            // 3 = 13. Fields 3 and 4 of the position field array show X and Y.
            int CenterX = MySelectRect.X + (MySelectRect.Width / 2);
            int CenterY = MySelectRect.Y + (MySelectRect.Height / 2);
            DrawAnimationValue(CenterX, MyField.PosX, MyField.PosY, MyField.Width, MyButtonDrawColorHover.Between);
            MyField = MyAnimationPositionFieldArray[4];
            DrawAnimationValue(CenterY, MyField.PosX, MyField.PosY, MyField.Width, MyButtonDrawColorHover.Between);
        }

        /// <summary>
        /// 显示动画图像信息大小
        /// </summary>
        private void DrawAnimationImageInfoSize()
        {
            // 根据索引显示动画图像信息
            TDField MyField = MyAnimationPositionFieldArray[3];
            // Width and height reuse fields 3 and 4, the same fields the location tools fill with
            // centre coordinates.
            DrawAnimationValue(MySelectRect.Width, MyField.PosX, MyField.PosY, MyField.Width, MyButtonDrawColorHover.Between);
            MyField = MyAnimationPositionFieldArray[4];
            DrawAnimationValue(MySelectRect.Height, MyField.PosX, MyField.PosY, MyField.Width, MyButtonDrawColorHover.Between);
        }

        /// <summary>
        /// 显示动画图像信息项目
        /// </summary>
        private void DrawAnimationImageInfoItem()
        {
            // Only field 3 is used here, showing the selected item index.
            TDField MyField = MyAnimationPositionFieldArray[3];
            DrawAnimationValue(MyAnimationSelectItemIndex, MyField.PosX, MyField.PosY, MyField.Width, MyButtonDrawColorHover.Between);
        }

        /// <summary>
        /// 显示动画
        /// </summary>
        private void DrawAnimation()
        {
            // 填充背景
            base.FillBackground(MyBackColor);

            // Scroll is read once, so the image border and any overlays that use these locals
            // share the same offset within this pass.
            int ScrollX = MyScroll.PosX;
            int ScrollY = MyScroll.PosY;
            int ImageLeft = MyPaintImageLocation.X - ScrollX;
            int ImageTop = MyPaintImageLocation.Y - ScrollY;
            int ImageWidth = MyPaintImageRect.Width;
            int ImageHeight = MyPaintImageRect.Height;
            int ZoomSize = MyZoomSize;
            int AnimationToolIndex = MyAnimationToolIndex;
            // MyAnimationToolIndex picks the layout; values outside 0 to 3 leave only the
            // background fill.
            switch (AnimationToolIndex)
            {
                case 0:
                    {
                        // 显示网格或渐隐网格
                        if (MyShowGridLines)
                        {
                            // One-pixel grids use the plain grid draw; thicker grids also pass
                            // MyGridLineSize. Both receive MyGridAlpha and MyBackColor.
                            if (MyGridLineSize == 1)
                            {
                                base.DrawImageZoomGridAlpha(ImageLeft, ImageTop, ZoomSize, MyPaintImage, MyPaintImageRect.X, MyPaintImageRect.Y, ImageWidth, ImageHeight, MyGridAlpha, MyBackColor);
                            }
                            else
                            {
                                base.DrawImageZoomGridAlphaSize(ImageLeft, ImageTop, ZoomSize, MyGridLineSize, MyPaintImage, MyPaintImageRect.X, MyPaintImageRect.Y, ImageWidth, ImageHeight, MyGridAlpha, MyBackColor);
                            }
                            // 显示图像边框
                            base.DrawRectangle(ImageLeft - 1, ImageTop - 1, ((ImageWidth * ZoomSize)) + 1, ((ImageHeight * ZoomSize)) + 1, MyBorderColor);
                        }
                        else
                        {
                            // 显示图像
                            base.DrawImageZoom(ImageLeft, ImageTop, ZoomSize, MyPaintImage, MyPaintImageRect.X, MyPaintImageRect.Y, ImageWidth, ImageHeight, MyBackColor);
                            // 显示图像边框
                            base.DrawRectangle(ImageLeft - 1, ImageTop - 1, ((ImageWidth * ZoomSize)) + 2, ((ImageHeight * ZoomSize)) + 2, MyBorderColor);
                        }
                        // 显示剪贴图像
                        if (MyShowClipboard)
                        {
                            // The clipboard image, buttons, tools and position readout are drawn
                            // after the image, so they paint over it.
                            DrawClipboardImage();
                        }
                        // 显示动画按钮
                        DrawAnimationButton();
                        // 显示动画工具
                        DrawAnimationTool();
                        // 显示动画位置
                        DrawAnimationPosition();
                        break;
                    }
                case 1:
                    {
                        // Without a project image the stop text replaces the image, selection and
                        // cursor. The clipboard, buttons, tools and info panel are still drawn.
                        if (MyAnimationProjectImage == null)
                        {
                            DrawAnimationStopText(MyAnimationStopImageText, MyAnimationStopImageWidth);
                        }
                        else
                        {
                            // 显示网格或渐隐网格
                            if (MyShowGridLines)
                            {
                                if (MyGridLineSize == 1)
                                {
                                    base.DrawImageZoomGridAlpha(ImageLeft, ImageTop, ZoomSize, MyPaintImage, MyPaintImageRect.X, MyPaintImageRect.Y, ImageWidth, ImageHeight, MyGridAlpha, MyBackColor);
                                }
                                else
                                {
                                    base.DrawImageZoomGridAlphaSize(ImageLeft, ImageTop, ZoomSize, MyGridLineSize, MyPaintImage, MyPaintImageRect.X, MyPaintImageRect.Y, ImageWidth, ImageHeight, MyGridAlpha, MyBackColor);
                                }
                                // 显示图像边框
                                base.DrawRectangle(ImageLeft - 1, ImageTop - 1, ((ImageWidth * ZoomSize)) + 1, ((ImageHeight * ZoomSize)) + 1, MyBorderColor);
                            }
                            else
                            {
                                // 显示图像
                                base.DrawImageZoom(ImageLeft, ImageTop, ZoomSize, MyPaintImage, MyPaintImageRect.X, MyPaintImageRect.Y, ImageWidth, ImageHeight, MyBackColor);
                                // 显示图像边框
                                base.DrawRectangle(ImageLeft - 1, ImageTop - 1, ((ImageWidth * ZoomSize)) + 2, ((ImageHeight * ZoomSize)) + 2, MyBorderColor);
                            }
                            // 显示选区
                            if (MyShowSelect)
                            {
                                // The selection and cursor overlay the image only while their show
                                // flags are set.
                                DrawDisplaySelect(true);
                            }
                            // 显示光标
                            if (MyShowCursor)
                            {
                                DrawDisplayCursor(1);
                            }
                        }
                        // 显示剪贴图像
                        if (MyShowClipboard)
                        {
                            DrawClipboardImage();
                        }
                        // 显示动画按钮
                        DrawAnimationButton();
                        // 显示动画工具
                        DrawAnimationTool();
                        // 显示动画信息
                        DrawAnimationInfo();
                        break;
                    }
                case 2:
                    {
                        // 显示网格或渐隐网格
                        if (MyShowGridLines)
                        {
                            if (MyGridLineSize == 1)
                            {
                                base.DrawImageZoomGridAlpha(ImageLeft, ImageTop, ZoomSize, MyPaintImage, MyPaintImageRect.X, MyPaintImageRect.Y, ImageWidth, ImageHeight, MyGridAlpha, MyBackColor);
                            }
                            else
                            {
                                base.DrawImageZoomGridAlphaSize(ImageLeft, ImageTop, ZoomSize, MyGridLineSize, MyPaintImage, MyPaintImageRect.X, MyPaintImageRect.Y, ImageWidth, ImageHeight, MyGridAlpha, MyBackColor);
                            }
                            // 显示图像边框
                            base.DrawRectangle(ImageLeft - 1, ImageTop - 1, ((ImageWidth * ZoomSize)) + 1, ((ImageHeight * ZoomSize)) + 1, MyBorderColor);
                        }
                        else
                        {
                            // 显示图像
                            base.DrawImageZoom(ImageLeft, ImageTop, ZoomSize, MyPaintImage, MyPaintImageRect.X, MyPaintImageRect.Y, ImageWidth, ImageHeight, MyBackColor);
                            // 显示图像边框
                            base.DrawRectangle(ImageLeft - 1, ImageTop - 1, ((ImageWidth * ZoomSize)) + 2, ((ImageHeight * ZoomSize)) + 2, MyBorderColor);
                        }
                        // The image tool picks one overlay, drawn between the image and the
                        // buttons. Tools 2 and 3 share the location readout, tool 4 pairs with the
                        // size readout, and tool 5 with the item index. Values outside 0 to 5 draw
                        // no overlay.
                        switch (MyAnimationImageToolIndex)
                        {
                            case 0:
                                // 显示动画图像选区
                                DrawAnimationImageSelect();
                                // 显示选区
                                if (MyShowSelect)
                                {
                                    DrawDisplaySelect(true);
                                }
                                break;
                            case 1:
                                // 显示动画图像水平
                                DrawAnimationImageLevel();
                                break;
                            case 2:
                                // 显示动画图像移动
                                DrawAnimationImageMove();
                                // 显示动画图像信息位置
                                DrawAnimationImageInfoLocation();
                                break;
                            case 3:
                                // 显示动画图像位置
                                DrawAnimationImagePosition();
                                // 显示动画图像信息位置
                                DrawAnimationImageInfoLocation();
                                break;
                            case 4:
                                // 显示动画图像大小
                                DrawAnimationImageSize();
                                // 显示动画图像信息大小
                                DrawAnimationImageInfoSize();
                                break;
                            case 5:
                                // 显示动画图像项目
                                DrawAnimationImageItem();
                                // 显示动画图像信息项目
                                DrawAnimationImageInfoItem();
                                break;
                        }
                        // 显示剪贴图像
                        if (MyShowClipboard)
                        {
                            DrawClipboardImage();
                        }
                        // 显示动画按钮
                        DrawAnimationButton();
                        // 显示动画工具
                        DrawAnimationTool();
                        // 显示动画位置
                        DrawAnimationPosition();
                        break;
                    }
                case 3:
                    {
                        // 显示网格或渐隐网格
                        if (MyShowGridLines)
                        {
                            if (MyGridLineSize == 1)
                            {
                                base.DrawImageZoomGridAlpha(ImageLeft, ImageTop, ZoomSize, MyPaintImage, MyPaintImageRect.X, MyPaintImageRect.Y, ImageWidth, ImageHeight, MyGridAlpha, MyBackColor);
                            }
                            else
                            {
                                base.DrawImageZoomGridAlphaSize(ImageLeft, ImageTop, ZoomSize, MyGridLineSize, MyPaintImage, MyPaintImageRect.X, MyPaintImageRect.Y, ImageWidth, ImageHeight, MyGridAlpha, MyBackColor);
                            }
                            // 显示图像边框
                            base.DrawRectangle(ImageLeft - 1, ImageTop - 1, ((ImageWidth * ZoomSize)) + 1, ((ImageHeight * ZoomSize)) + 1, MyBorderColor);
                        }
                        else
                        {
                            // 显示图像
                            base.DrawImageZoom(ImageLeft, ImageTop, ZoomSize, MyPaintImage, MyPaintImageRect.X, MyPaintImageRect.Y, ImageWidth, ImageHeight, MyBackColor);
                            // 显示图像边框
                            base.DrawRectangle(ImageLeft - 1, ImageTop - 1, ((ImageWidth * ZoomSize)) + 2, ((ImageHeight * ZoomSize)) + 2, MyBorderColor);
                        }
                        // 显示动画停止文本
                        if (MyAnimationSelectSound == null)
                        {
                            DrawAnimationStopText(MyAnimationStopSoundText, MyAnimationStopSoundWidth);
                        }
                        // 显示剪贴图像
                        if (MyShowClipboard)
                        {
                            DrawClipboardImage();
                        }
                        // 显示动画按钮
                        DrawAnimationButton();
                        // 显示动画工具
                        DrawAnimationTool();
                        // 显示动画位置
                        DrawAnimationPosition();
                        break;
                    }
            }
        }

        /// <summary>
        /// 保存数值事件
        /// </summary>
        /// <param name="Args">参数</param>
        private void SaveArgs_UpdateEvent(TDThumbnailSaveUpdate Args)
        {
            // Fills the save arguments with a size for the chosen format; project indexes other
            // than 0 to 2 leave Args unchanged.
            switch (MyProjectIndex)
            {
                case 0:
                    {
                        // FormatIndex 0 calls Save and any other value calls SaveCollection, both
                        // with true and null. The size is then read from ProjectItem.FileSize and
                        // always marked usable.
                        if (Args.FormatIndex == 0)
                        {
                            ProjectItem.Save(true, null);
                        }
                        else
                        {
                            ProjectItem.SaveCollection(true, null);
                        }
                        Args.UseFileSize = true;
                        Args.FileSize = ProjectItem.FileSize;
                        break;
                    }
                case 1:
                    {
                        // A byte size of 0 counts as unknown, so UseFileSize is cleared instead of
                        // reporting an empty file. Cases 1 and 2 are handled identically.
                        Args.FileSize = GetProjectPaintItemByteSize(Args.FormatIndex);
                        if (Args.FileSize == 0L)
                        {
                            Args.UseFileSize = false;
                        }
                        else
                        {
                            Args.UseFileSize = true;
                        }
                        break;
                    }
                case 2:
                    {
                        Args.FileSize = GetProjectPaintItemByteSize(Args.FormatIndex);
                        if (Args.FileSize == 0L)
                        {
                            Args.UseFileSize = false;
                        }
                        else
                        {
                            Args.UseFileSize = true;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// 设置信息输入框
        /// </summary>
        /// <param name="NewValue">新值</param>
        /// <param name="Value">数值</param>
        private void InfoValue_LostFocus(bool NewValue, object Value)
        {
            // NewValue true means the box closed with a value to apply. Value is unboxed as int,
            // so it must be a boxed int for the cast to succeed.
            if (NewValue)
            {
                // The box is closed and the mouse-move state refreshed before the value goes to
                // the handler for the current display index, 1 to 5; other indexes apply nothing.
                CloseInfoValue();
                MyDevice.UpdateMouseMove();
                switch (MyDisplayIndex)
                {
                    case 1:
                        {
                            UpdateSettingValue((int)Value);
                            break;
                        }
                    case 2:
                        {
                            UpdatePaintPreviewValue((int)Value);
                            break;
                        }
                    case 3:
                        {
                            UpdateImageValue((int)Value);
                            break;
                        }
                    case 4:
                        {
                            UpdateTextValue((int)Value);
                            break;
                        }
                    case 5:
                        {
                            UpdateAnimationValue((int)Value);
                            break;
                        }
                }
            }
            else
            {
                CloseInfoValue();
                MyDevice.UpdateMouseMove();
                // On cancel, a redraw is requested here only when the device's mouse control is
                // some other control.
                if (MyDevice.MouseControl != this)
                {
                    base.DrawControl();
                }
            }
        }

        private void InfoValue_Paint()
        {
            // Passes the input box's paint request on as a repaint with the argument true.
            base.UpdatePaint(true);
        }

        private void ClipboardThread_ResultEvent(TDThread Sender, object Object)
        {
            // Results that arrive after MyClipboardThread has been cleared are ignored.
            if (MyClipboardThread != null)
            {
                // Object must be a WelsaTroImage, or the cast throws.
                WelsaTroImage MyImage = (WelsaTroImage)Object;
                // A removed entry only moves the thread on to its next item and leaves the current
                // clipboard image as it was.
                if (MyImage.Remove)
                {
                    MyClipboardThread.RunNext();
                }
                else
                {
                    MyClipboardImage = MyImage.Image;
                    MyClipboardImageMode = MyImage.Mode;
                    // The image and mode are stored before the thread is told to run its next
                    // item.
                    MyClipboardThread.RunNext();
                    // With hover index 1 active and no button pressed, the hover state is
                    // recomputed after the clipboard image changes.
                    if (MyHoverIndex == 1)
                    {
                        if (!MyMouseDown)
                        {
                            OnMouseMove(false);
                        }
                    }
                    base.DrawControl();
                }
            }
        }

        private void UpdateThread_ResultEvent(TDThread Sender, object Object)
        {
            // Scroll is the mouse-down location minus the current mouse location; down at X 200
            // and now at 150 gives PosX 50.
            MyScroll.PosX = MyMouseDownLocation.X - MyMouseLocation.X;
            MyScroll.PosY = MyMouseDownLocation.Y - MyMouseLocation.Y;
            // 更新绘图图像
            base.UpdatePaint(false);
        }

        private void HighQualityThread_ResultEvent(TDThread Sender, object Object)
        {
            // The handler unsubscribes itself and closes the sender before notifying, so it does
            // not handle a further result from this sender.
            Sender.ResultEvent -= new TDThread.ResultHandle(HighQualityThread_ResultEvent);
            Sender.Close();
            // Listeners, if any, are told the project image changed, and the control then redraws.
            if (UpdateEvent != null)
            {
                UpdateEvent(WelsaTroUpdate.ProjectImage);
            }
            base.DrawControl();
        }

        private void ClipboardTimer_Tick(object Sender, EventArgs Args)
        {
            // Each tick polls the clipboard through UpdateClipboard.
            UpdateClipboard();
        }

        private void AnimationTimer_Tick(object Sender, EventArgs Args)
        {
            // Step mode moves one frame per tick, forward or back, and stops the timer at either
            // end of the range. Play mode advances, and on the last frame stops and rewinds.
            if (MyUseAnimationStep)
            {
                if (MyUseAnimationStepNext)
                {
                    // Frames run from Begin to Begin + Count - 1; with begin 2 and count 5,
                    // stepping forward stops at frame 6, since 7 >= 7.
                    if (MyAnimationFrameIndex + 1 >= MyAnimationFrameBegin + MyAnimationFrameCount)
                    {
                        MyAnimationTimer.Enabled = false;
                        return;
                    }
                    else
                    {
                        MyAnimationFrameIndex++;
                    }
                }
                else
                {
                    // Stepping back stops at MyAnimationFrameBegin and disables the timer without
                    // redrawing.
                    if (MyAnimationFrameIndex - 1 < MyAnimationFrameBegin)
                    {
                        MyAnimationTimer.Enabled = false;
                        return;
                    }
                    else
                    {
                        MyAnimationFrameIndex--;
                    }
                }
                DrawAnimationImage();
                if (MyShowAnimationTime)
                {
                    // Draw time is stored per frame index, so MyAnimationTimeArray must be long
                    // enough for every frame index reached.
                    MyAnimationTimeArray[MyAnimationFrameIndex] = MyAnimationDrawTime;
                    DrawAnimationTime(MyAnimationFrameIndex);
                }
                // Only step mode refreshes the position readout in this handler.
                UpdateAnimationPosition();
                base.DrawControl();
            }
            else
            {
                // At the last frame playback stops, the index returns to the first frame, and that
                // frame is redrawn without playing its sound.
                if (MyAnimationFrameIndex + 1 >= MyAnimationFrameBegin + MyAnimationFrameCount)
                {
                    this.StopAnimation();
                    MyAnimationFrameIndex = MyAnimationFrameBegin;
                    DrawAnimationImage();
                    base.DrawControl();
                }
                else
                {
                    MyAnimationFrameIndex++;
                    // The frame's sound is started before the frame is drawn.
                    PlayAnimationSound();
                    DrawAnimationImage();
                    if (MyShowAnimationTime)
                    {
                        MyAnimationTimeArray[MyAnimationFrameIndex] = MyAnimationDrawTime;
                        DrawAnimationTime(MyAnimationFrameIndex);
                    }
                    base.DrawControl();
                }
            }
        }

        private void WaitTimer_Tick(object Sender, EventArgs Args)
        {
            // An interval of 16 marks the first tick, which shows the wait cursor and restarts the
            // timer at 100 ms. Later ticks advance MyWaitIndex and wrap it to 0 at MyWaitCount.
            if (MyWaitTimer.Interval == 16)
            {
                MyDevice.Cursor = Cursors.WaitCursor;
                MyWaitTimer.Enabled = false;
                // The interval is changed while the timer is disabled, and the timer is then
                // re-enabled.
                MyWaitTimer.Interval = 100;
                MyWaitTimer.Enabled = true;
            }
            else
            {
                MyWaitIndex++;
                // With MyWaitCount of 1 or less, the index is reset to 0 on every tick.
                if (MyWaitIndex >= MyWaitCount)
                {
                    MyWaitIndex = 0;
                }
            }
            // Every tick redraws, so both the cursor change and each step of the wait index are
            // painted.
            base.DrawControl();
        }

        protected override void OnResize()
        {
            // Size is taken from MyDisplayRect before the thumbnail and per-display layouts run.
            MyWidth = MyDisplayRect.Width;
            MyHeight = MyDisplayRect.Height;
            ResizeThumbnail();

            // MyBorderRight is reset to 0 on every resize before the display-specific layout runs;
            // UpdateSize runs last and sees whatever those steps leave.
            MyBorderRight = 0;
            // Display indexes 1 to 5 rebuild their own layout, and selection or preview rectangles
            // are rebuilt only while those are shown. Other indexes go straight to UpdateSize.
            switch (MyDisplayIndex)
            {
                case 1:
                    {
                        if (MyShowSelect)
                        {
                            MakeSettingFieldSelectRect();
                        }
                        break;
                    }
                case 2:
                    {
                        // 变更绘图颜色尺寸
                        ResizePaintColor();
                        // 变更绘图多色尺寸
                        ResizePaintMultiColor();
                        // 显示放大区域
                        if (MyShowPreview)
                        {
                            MakePaintFieldSizeRect();
                        }
                        break;
                    }
                case 3:
                    {
                        // 变更图像列表尺寸
                        ResizeImageList();
                        // 显示放大区域
                        if (MyShowPreview)
                        {
                            MakeImageFieldSizeRect();
                        }
                        // 显示选区
                        if (MyShowSelect)
                        {
                            MakeImageFieldSelectRect();
                        }
                        break;
                    }
                case 4:
                    {
                        // 显示放大区域
                        if (MyShowPreview)
                        {
                            MakeTextFieldSizeRect();
                        }
                        break;
                    }
                case 5:
                    {
                        // 变更动画尺寸
                        ResizeAnimation();
                        break;
                    }
            }
            // 变更控件尺寸
            UpdateSize();
        }
    }
}
