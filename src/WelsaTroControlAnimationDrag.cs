/*
 * Turns mouse drags on the drawing surface into edits of a rectangle in image coordinates. It
 * covers two cases: a plain selection rectangle that is drawn, moved or resized from its edges and
 * corners, and the per-frame layout of animation image groups, which are box-selected, moved,
 * repositioned or resized on the current frame. Every handler converts the cursor into image units
 * by adding the scroll offset, subtracting the painted image origin and dividing by the zoom
 * factor. It then combines that point with the press state held in MyMouseDownLocation and
 * MyMouseDownImageRect. Handlers return early when the computed rectangle or point equals the
 * stored one, so repaints happen only on real change. The image-sizing handlers write the new
 * rectangle into the first selected group's memory for MyAnimationFrameIndex, refresh
 * MyAnimationMoveList for that frame and call DrawAnimationImage before UpdatePaint(false).
 */
using TDDraw;
using TDDrawUser;
using System;
using System.Windows.Forms;
using TDMedia;

namespace WelsaTro
{
	/// <summary>
	/// 绘图控件
	/// </summary>
	public partial class WelsaTroControl : TDDrawControl
	{
        #region 动画用户控件事件

        /// <summary>
        /// Rubber-band selection while the button is held: builds a normalized rectangle between
        /// the press point (already in image units) and the current cursor, then shows it through
        /// SetInfoRect and a repaint.
        /// </summary>
        private void MouseMoveDownAnimationImageSelect()
        {
            // Without a loaded project image there is nothing to select on, so the drag is ignored
            // and MySelectRect is left as it was.
            if (MyAnimationProjectImage == null)
            {
                return;
            }
            int zoom_size = this.MyZoomSize;
            int select_x, select_y, select_width, select_height;
            int start_x = this.MyPaintImageLocation.X;
            int start_y = this.MyPaintImageLocation.Y;
            int scroll_x = this.MyScroll.PosX;
            int scroll_y = this.MyScroll.PosY;
            // Screen to image units, e.g. cursor X 250, scroll 50, image drawn at X 100, zoom 2
            // gives (250 + 50 - 100) / 2 = 100; integer division drops any partial pixel.
            int mouse_x = (this.MyMouseLocation.X + scroll_x - start_x) / zoom_size;
            int mouse_y = (this.MyMouseLocation.Y + scroll_y - start_y) / zoom_size;
            // Normalizes direction so width and height are never negative, e.g. press X 40 and
            // cursor X 25 give X 25 and width 15, the same as dragging from 25 to 40.
            if (mouse_x > this.MyMouseDownLocation.X)
            {
                select_x = this.MyMouseDownLocation.X;
                select_width = mouse_x - select_x;
            }
            else
            {
                select_x = mouse_x;
                select_width = this.MyMouseDownLocation.X - select_x;
            }
            if (mouse_y > this.MyMouseDownLocation.Y)
            {
                select_y = this.MyMouseDownLocation.Y;
                select_height = mouse_y - select_y;
            }
            else
            {
                select_y = mouse_y;
                select_height = this.MyMouseDownLocation.Y - select_y;
            }
            // A click without movement would give a zero size; clamping to 1 keeps the rectangle
            // visible and non-empty.
            if (select_width < 1)
            {
                select_width = 1;
            }
            if (select_height < 1)
            {
                select_height = 1;
            }

            // Mouse moves that land in the same image pixel produce the same rectangle, so
            // returning here avoids redundant info updates and repaints.
            if (this.MySelectRect.X == select_x && this.MySelectRect.Y == select_y && this.MySelectRect.Width == select_width && this.MySelectRect.Height == select_height)
            {
                return;
            }

            this.MySelectRect.X = select_x;
            this.MySelectRect.Y = select_y;
            this.MySelectRect.Width = select_width;
            this.MySelectRect.Height = select_height;

            // The info display is refreshed before the repaint so both reflect the same rectangle.
            this.SetInfoRect(this.MySelectRect);
            this.UpdatePaint(false);
        }

        /// <summary>
        /// Drags the whole selection rectangle without changing its size; only X and Y are
        /// rewritten.
        /// </summary>
        private void MouseMoveDownAnimationMoveSelect()
        {
            int start_x = this.MyPaintImageLocation.X;
            int start_y = this.MyPaintImageLocation.Y;
            int scroll_x = this.MyScroll.PosX;
            int scroll_y = this.MyScroll.PosY;
            // Here MyMouseDownLocation is subtracted from the image-space cursor, so it acts as
            // the offset between the cursor and the rectangle origin rather than as an absolute
            // point, e.g. cursor at image X 50 with offset 8 places the rectangle at X 42.
            int mouse_x = (this.MyMouseLocation.X - start_x + scroll_x) / this.MyZoomSize - this.MyMouseDownLocation.X;
            int mouse_y = (this.MyMouseLocation.Y - start_y + scroll_y) / this.MyZoomSize - this.MyMouseDownLocation.Y;

            if (this.MySelectRect.X == mouse_x && this.MySelectRect.Y == mouse_y)
            {
                return;
            }

            this.MySelectRect.X = mouse_x;
            this.MySelectRect.Y = mouse_y;

            this.SetInfoRect(this.MySelectRect);
            this.UpdatePaint(false);
        }

        /// <summary>
        /// Resizes from the left edge while the right edge stays fixed at
        /// MyMouseDownImageRect.Right.
        /// </summary>
        private void MouseMoveDownAnimationLeftSelect()
        {
            int start_x = this.MyPaintImageLocation.X;
            int scroll_x = this.MyScroll.PosX;
            int mouse_x = (this.MyMouseLocation.X - start_x + scroll_x) / this.MyZoomSize - this.MyMouseDownLocation.X;
            // Width is measured back from the fixed right edge, e.g. Right 100 and new left 70
            // give width 30.
            int width = this.MyMouseDownImageRect.Right - mouse_x;
            // When the left edge is dragged past the right one, e.g. Right 100 and left 120, the
            // rectangle collapses to X 99 with width 1 instead of flipping.
            if (width < 1)
            {
                mouse_x = this.MyMouseDownImageRect.Right - 1;
                width = 1;
            }

            if (this.MySelectRect.X == mouse_x && this.MySelectRect.Width == width)
            {
                return;
            }

            this.MySelectRect.X = mouse_x;
            this.MySelectRect.Width = width;

            this.SetInfoRect(this.MySelectRect);
            this.UpdatePaint(false);
        }

        /// <summary>
        /// Vertical counterpart of the left-edge handler: the bottom edge stays at
        /// MyMouseDownImageRect.Bottom and Y plus height follow the cursor.
        /// </summary>
        private void MouseMoveDownAnimationTopSelect()
        {
            int start_y = this.MyPaintImageLocation.Y;
            int scroll_y = this.MyScroll.PosY;
            int mouse_y = (this.MyMouseLocation.Y - start_y + scroll_y) / this.MyZoomSize - this.MyMouseDownLocation.Y;
            int height = this.MyMouseDownImageRect.Bottom - mouse_y;
            // Crossing the fixed bottom edge collapses the rectangle to one row ending at that
            // edge.
            if (height < 1)
            {
                mouse_y = this.MyMouseDownImageRect.Bottom - 1;
                height = 1;
            }

            if (this.MySelectRect.Y == mouse_y && this.MySelectRect.Height == height)
            {
                return;
            }

            this.MySelectRect.Y = mouse_y;
            this.MySelectRect.Height = height;

            this.SetInfoRect(this.MySelectRect);
            this.UpdatePaint(false);
        }

        /// <summary>
        /// Resizes from the right edge; X is untouched and the width is the image-space cursor
        /// minus MyMouseDownLocation.X, which here serves as the left reference.
        /// </summary>
        private void MouseMoveDownAnimationRightSelect()
        {
            int start_x = this.MyPaintImageLocation.X;
            int scroll_x = this.MyScroll.PosX;
            int width = (this.MyMouseLocation.X - start_x + scroll_x) / this.MyZoomSize - this.MyMouseDownLocation.X;
            // Dragging left of the reference gives a width of 1 rather than a negative width; the
            // rectangle never flips.
            if (width < 1)
            {
                width = 1;
            }

            if (this.MySelectRect.Width == width)
            {
                return;
            }

            this.MySelectRect.Width = width;

            this.SetInfoRect(this.MySelectRect);
            this.UpdatePaint(false);
        }

        /// <summary>
        /// Vertical counterpart of the right-edge handler; Y is kept and only the height changes,
        /// with a floor of 1.
        /// </summary>
        private void MouseMoveDownAnimationBottomSelect()
        {
            int start_y = this.MyPaintImageLocation.Y;
            int scroll_y = this.MyScroll.PosY;
            int height = (this.MyMouseLocation.Y - start_y + scroll_y) / this.MyZoomSize - this.MyMouseDownLocation.Y;
            if (height < 1)
            {
                height = 1;
            }

            if (this.MySelectRect.Height == height)
            {
                return;
            }

            this.MySelectRect.Height = height;

            this.SetInfoRect(this.MySelectRect);
            this.UpdatePaint(false);
        }

        /// <summary>
        /// Top-left corner: combines the left-edge and top-edge rules, keeping the bottom-right
        /// corner of MyMouseDownImageRect fixed.
        /// </summary>
        private void MouseMoveDownAnimationLeftTopSelect()
        {
            int start_x = this.MyPaintImageLocation.X;
            int start_y = this.MyPaintImageLocation.Y;
            int scroll_x = this.MyScroll.PosX;
            int scroll_y = this.MyScroll.PosY;
            int mouse_x = (this.MyMouseLocation.X - start_x + scroll_x) / this.MyZoomSize - this.MyMouseDownLocation.X;
            int mouse_y = (this.MyMouseLocation.Y - start_y + scroll_y) / this.MyZoomSize - this.MyMouseDownLocation.Y;
            int width = this.MyMouseDownImageRect.Right - mouse_x;
            int height = this.MyMouseDownImageRect.Bottom - mouse_y;
            // Each axis is clamped on its own, so crossing only the right edge collapses the width
            // while the height still follows the cursor.
            if (width < 1)
            {
                mouse_x = this.MyMouseDownImageRect.Right - 1;
                width = 1;
            }
            if (height < 1)
            {
                mouse_y = this.MyMouseDownImageRect.Bottom - 1;
                height = 1;
            }

            if (this.MySelectRect.X == mouse_x && this.MySelectRect.Width == width && this.MySelectRect.Y == mouse_y && this.MySelectRect.Height == height)
            {
                return;
            }

            this.MySelectRect.X = mouse_x;
            this.MySelectRect.Y = mouse_y;
            this.MySelectRect.Width = width;
            this.MySelectRect.Height = height;

            this.SetInfoRect(this.MySelectRect);
            this.UpdatePaint(false);
        }

        /// <summary>
        /// Bottom-left corner: the left side follows the left-edge rule against the fixed right
        /// edge, while the top stays put and only the height grows downward.
        /// </summary>
        private void MouseMoveDownAnimationLeftBottomSelect()
        {
            int start_x = this.MyPaintImageLocation.X;
            int start_y = this.MyPaintImageLocation.Y;
            int scroll_x = this.MyScroll.PosX;
            int scroll_y = this.MyScroll.PosY;
            int mouse_x = (this.MyMouseLocation.X - start_x + scroll_x) / this.MyZoomSize - this.MyMouseDownLocation.X;
            int width = this.MyMouseDownImageRect.Right - mouse_x;
            int mouse_y = (this.MyMouseLocation.Y - start_y + scroll_y) / this.MyZoomSize - this.MyMouseDownLocation.Y;
            // mouse_y already has MyMouseDownLocation.Y subtracted, so it is used directly as the
            // new height; Y is not written.
            int height = mouse_y;
            if (width < 1)
            {
                mouse_x = this.MyMouseDownImageRect.Right - 1;
                width = 1;
            }
            if (height < 1)
            {
                height = 1;
            }

            if (this.MySelectRect.X == mouse_x && this.MySelectRect.Width == width && this.MySelectRect.Height == height)
            {
                return;
            }

            this.MySelectRect.X = mouse_x;
            this.MySelectRect.Width = width;
            this.MySelectRect.Height = height;

            this.SetInfoRect(this.MySelectRect);
            this.UpdatePaint(false);
        }

        /// <summary>
        /// Top-right corner: the top follows the top-edge rule against the fixed bottom edge, while
        /// X stays put and the width is the offset-adjusted cursor X.
        /// </summary>
        private void MouseMoveDownAnimationRightTopSelect()
        {
            int start_x = this.MyPaintImageLocation.X;
            int start_y = this.MyPaintImageLocation.Y;
            int scroll_x = this.MyScroll.PosX;
            int scroll_y = this.MyScroll.PosY;
            int mouse_y = (this.MyMouseLocation.Y - start_y + scroll_y) / this.MyZoomSize - this.MyMouseDownLocation.Y;
            int mouse_x = (this.MyMouseLocation.X - start_x + scroll_x) / this.MyZoomSize - this.MyMouseDownLocation.X;
            int height = this.MyMouseDownImageRect.Bottom - mouse_y;
            // As with the right-edge handler, the offset-adjusted cursor X is the width itself,
            // floored at 1.
            int width = mouse_x;
            if (width < 1)
            {
                width = 1;
            }
            if (height < 1)
            {
                mouse_y = this.MyMouseDownImageRect.Bottom - 1;
                height = 1;
            }

            if (this.MySelectRect.Y == mouse_y && this.MySelectRect.Width == width && this.MySelectRect.Height == height)
            {
                return;
            }

            this.MySelectRect.Y = mouse_y;
            this.MySelectRect.Width = width;
            this.MySelectRect.Height = height;

            this.SetInfoRect(this.MySelectRect);
            this.UpdatePaint(false);
        }

        /// <summary>
        /// Bottom-right corner: X and Y stay fixed and both width and height come straight from the
        /// offset-adjusted cursor, each floored at 1.
        /// </summary>
        private void MouseMoveDownAnimationRightBottomSelect()
        {
            int start_x = this.MyPaintImageLocation.X;
            int start_y = this.MyPaintImageLocation.Y;
            int scroll_x = this.MyScroll.PosX;
            int scroll_y = this.MyScroll.PosY;
            int mouse_x = (this.MyMouseLocation.X - start_x + scroll_x) / this.MyZoomSize - this.MyMouseDownLocation.X;
            int mouse_y = (this.MyMouseLocation.Y - start_y + scroll_y) / this.MyZoomSize - this.MyMouseDownLocation.Y;
            int width = mouse_x;
            int height = mouse_y;
            if (width < 1)
            {
                width = 1;
            }
            if (height < 1)
            {
                height = 1;
            }

            if (this.MySelectRect.Width == width && this.MySelectRect.Height == height)
            {
                return;
            }

            this.MySelectRect.Width = width;
            this.MySelectRect.Height = height;

            this.SetInfoRect(this.MySelectRect);
            this.UpdatePaint(false);
        }

        #region 图片管理工具

        /// <summary>
        /// Box-selects animation image groups on the current frame: draws the selection rectangle,
        /// then rebuilds MyAnimationSelectList with every visible group whose frame bounds overlap
        /// it.
        /// </summary>
        private void MouseMoveDownAnimationImageImageSelect()
        {
            // Only tool index 0 performs box selection; any other tool leaves the selection
            // untouched.
            if (this.MyAnimationImageToolIndex != 0)
            {
                return;
            }

            int zoom_size = this.MyZoomSize;
            int select_x, select_y, select_width, select_height;
            int start_x = this.MyPaintImageLocation.X;
            int start_y = this.MyPaintImageLocation.Y;
            int scroll_x = this.MyScroll.PosX;
            int scroll_y = this.MyScroll.PosY;
            int mouse_x = (this.MyMouseLocation.X + scroll_x - start_x) / zoom_size;
            int mouse_y = (this.MyMouseLocation.Y + scroll_y - start_y) / zoom_size;
            // Until a box is showing, small jitter near the press point is ignored: the cursor
            // must move at least 5 image units on some axis, e.g. press X 10 and cursor X 14 is
            // still inside the dead zone, 15 starts the box.
            if (!this.MyShowSelect && mouse_x > this.MyMouseDownLocation.X - 5 && mouse_x < this.MyMouseDownLocation.X + 5 && mouse_y > this.MyMouseDownLocation.Y - 5 && mouse_y < this.MyMouseDownLocation.Y + 5)
            {
                return;
            }

            if (mouse_x > this.MyMouseDownLocation.X)
            {
                select_x = this.MyMouseDownLocation.X;
                select_width = mouse_x - select_x;
            }
            else
            {
                select_x = mouse_x;
                select_width = this.MyMouseDownLocation.X - select_x;
            }
            if (mouse_y > this.MyMouseDownLocation.Y)
            {
                select_y = this.MyMouseDownLocation.Y;
                select_height = mouse_y - select_y;
            }
            else
            {
                select_y = mouse_y;
                select_height = this.MyMouseDownLocation.Y - select_y;
            }
            if (select_width < 1)
            {
                select_width = 1;
            }
            if (select_height < 1)
            {
                select_height = 1;
            }

            if (this.MySelectRect.X == select_x && this.MySelectRect.Y == select_y && this.MySelectRect.Width == select_width && this.MySelectRect.Height == select_height)
            {
                return;
            }

            this.MySelectRect.X = select_x;
            this.MySelectRect.Y = select_y;
            this.MySelectRect.Width = select_width;
            this.MySelectRect.Height = select_height;
            // Once set, the dead zone no longer applies, so shrinking the box back near the press
            // point still updates it.
            this.MyShowSelect = true;

            // The previous selection is cleared, both the Select flags and the list, so the result
            // reflects only the current rectangle and not an accumulation.
            foreach (TDAnimationImageGroup select_item in this.MyAnimationSelectList)
            {
                select_item.Select = false;
            }
            this.MyAnimationSelectList.Clear();

            int index = this.MyAnimationFrameIndex;
            // Groups are walked from the last in ImageGroupList to the first, so
            // MyAnimationSelectList is filled in that reverse order; index 0 is the last matching
            // group.
            for (int i = this.MyAnimationMain.ImageGroupList.Count - 1; i >= 0; i--)
            {
                TDAnimationImageGroup item = this.MyAnimationMain.ImageGroupList[i];
                if (!item.Visible)
                {
                    continue;
                }
                // Bounds are read from the group's memory for the frame being shown, so selection
                // follows each group's position on that frame.
                TDAnimateMemoryValue value = item.Memory.GetValue(index);
                TDAnimationImage image_item = item.ImageItem;
                int x, y, width, height;
                // Types 0 and 1 use the image's full size, type 5 uses ItemWidth with the full
                // height, and every other type uses the width and height stored in the frame
                // value.
                switch (value.Type)
                {
                    case 0:
                        x = value.PosX;
                        y = value.PosY;
                        width = image_item.Width;
                        height = image_item.Height;
                        break;
                    case 1:
                        x = value.PosX;
                        y = value.PosY;
                        width = image_item.Width;
                        height = image_item.Height;
                        break;
                    case 5:
                        x = value.PosX;
                        y = value.PosY;
                        width = image_item.ItemWidth;
                        height = image_item.Height;
                        break;
                    default:
                        x = value.PosX;
                        y = value.PosY;
                        width = value.Width;
                        height = value.Height;
                        break;
                }
                // Overlap test; the >= on the selection's right and bottom means a box that only
                // touches a group's left or top edge still selects it, e.g. box X 0 width 10
                // against a group at X 10.
                if (select_x + select_width >= x &&
                    select_x < x + width &&
                    select_y + select_height >= y &&
                    select_y < y + height)
                {
                    item.Select = true;
                    this.MyAnimationSelectList.Add(item);
                }
            }

            // Clearing the hover index keeps a hover highlight from being drawn over the fresh
            // selection.
            this.MyAnimationHoverIndex = -1;
            this.UpdatePaint(false);
        }

        /// <summary>
        /// Moves images during a drag; the resulting image-space point is cached in
        /// MyAnimationLocation and handed to the routine chosen by MyAnimationImageMoveButtonIndex.
        /// </summary>
        private void MouseMoveDownAnimationMoveImageMove()
        {
            int start_x = this.MyPaintImageLocation.X;
            int start_y = this.MyPaintImageLocation.Y;
            int scroll_x = this.MyScroll.PosX;
            int scroll_y = this.MyScroll.PosY;
            // Unlike the selection handlers, MyMouseDownLocation is added here, so it acts as an
            // offset that relates the cursor to the point being moved.
            int mouse_x = this.MyMouseDownLocation.X + (this.MyMouseLocation.X - start_x + scroll_x) / this.MyZoomSize;
            int mouse_y = this.MyMouseDownLocation.Y + (this.MyMouseLocation.Y - start_y + scroll_y) / this.MyZoomSize;

            // Pixel-level de-duplication: the update routines run only when the image-space point
            // actually changes.
            if (this.MyAnimationLocation.X == mouse_x && this.MyAnimationLocation.Y == mouse_y)
            {
                return;
            }

            this.MyAnimationLocation.X = mouse_x;
            this.MyAnimationLocation.Y = mouse_y;

            // Only values 0 (single) and 1 (range) dispatch; for any other value the location is
            // still cached but nothing moves.
            switch (this.MyAnimationImageMoveButtonIndex)
            {
                case 0:
                    UpdateAnimationImageMoveSingle(mouse_x, mouse_y);
                    break;
                case 1:
                    UpdateAnimationImageMoveRange(mouse_x, mouse_y);
                    break;
            }
        }

        /// <summary>
        /// Same drag-to-point flow as the move handler, but the point goes to one of five position
        /// routines selected by MyAnimationImagePositionButtonIndex: single, range, step, begin or
        /// end.
        /// </summary>
        private void MouseMoveDownAnimationMoveImagePosition()
        {
            int start_x = this.MyPaintImageLocation.X;
            int start_y = this.MyPaintImageLocation.Y;
            int scroll_x = this.MyScroll.PosX;
            int scroll_y = this.MyScroll.PosY;
            int mouse_x = this.MyMouseDownLocation.X + (this.MyMouseLocation.X - start_x + scroll_x) / this.MyZoomSize;
            int mouse_y = this.MyMouseDownLocation.Y + (this.MyMouseLocation.Y - start_y + scroll_y) / this.MyZoomSize;

            if (this.MyAnimationLocation.X == mouse_x && this.MyAnimationLocation.Y == mouse_y)
            {
                return;
            }

            this.MyAnimationLocation.X = mouse_x;
            this.MyAnimationLocation.Y = mouse_y;

            // Values outside 0 to 4 update MyAnimationLocation and do nothing else.
            switch (this.MyAnimationImagePositionButtonIndex)
            {
                case 0:
                    UpdateAnimationImagePositionSingle(mouse_x, mouse_y);
                    break;
                case 1:
                    UpdateAnimationImagePositionRange(mouse_x, mouse_y);
                    break;
                case 2:
                    UpdateAnimationImagePositionStep(mouse_x, mouse_y);
                    break;
                case 3:
                    UpdateAnimationImagePositionBegin(mouse_x, mouse_y);
                    break;
                case 4:
                    UpdateAnimationImagePositionEnd(mouse_x, mouse_y);
                    break;
            }
        }

        /// <summary>
        /// Moves the first selected group on the current frame by the cursor's motion since the
        /// previous event, rather than to an absolute spot.
        /// </summary>
        private void MouseMoveDownAnimationMoveImageSize()
        {
            int start_x = this.MyPaintImageLocation.X;
            int start_y = this.MyPaintImageLocation.Y;
            int scroll_x = this.MyScroll.PosX;
            int scroll_y = this.MyScroll.PosY;
            int mouse_x = (this.MyMouseLocation.X - start_x + scroll_x) / this.MyZoomSize;
            int mouse_y = (this.MyMouseLocation.Y - start_y + scroll_y) / this.MyZoomSize;

            if (mouse_x == this.MyMouseDownLocation.X && mouse_y == MyMouseDownLocation.Y)
            {
                return;
            }
            // The delta is taken against the last seen point and that point is then replaced, so
            // each event applies only new motion, e.g. last (10,10) and cursor (13,9) shift the
            // group by (3,-1) and make (13,9) the next reference.
            int width_r = mouse_x - this.MyMouseDownLocation.X;
            int height_r = mouse_y - this.MyMouseDownLocation.Y;
            this.MyMouseDownLocation.X = mouse_x;
            this.MyMouseDownLocation.Y = mouse_y;

            int index = this.MyAnimationFrameIndex;
            // Needs at least one selected group; only the first entry of MyAnimationSelectList is
            // moved.
            TDAnimationImageGroup item = this.MyAnimationSelectList[0];
            TDAnimateMemoryValue value = item.Memory.GetValue(index);
            // Only the current frame's stored position changes; other frames keep their values.
            item.Memory.SetItemPoint(index, value.PosX + width_r, value.PosY + height_r);

            // The frame's move point and the selection rectangle are recomputed from the updated
            // memory so the handles and path follow the image.
            this.MyAnimationMoveList[index] = GetAnimationMovePoint(index);
            this.MySelectRect = GetAnimationSelectRect(index);
            DrawAnimationImage();
            this.UpdatePaint(false);
        }

        /// <summary>
        /// Resizes the first selected group from its left edge on the current frame, optionally
        /// mirroring around the centre (MyUseAnimationCenter) and keeping the image's proportions
        /// (MyUseAnimationAspectRatio).
        /// </summary>
        private void MouseMoveDownAnimationLeftImageSize()
        {
            int start_x = this.MyPaintImageLocation.X;
            int scroll_x = this.MyScroll.PosX;
            int mouse_x = (this.MyMouseLocation.X - start_x + scroll_x) / this.MyZoomSize - this.MyMouseDownLocation.X;
            int select_y = this.MyMouseDownImageRect.Y;
            int width;
            int height = this.MyMouseDownImageRect.Height;

            TDAnimationImageGroup item = this.MyAnimationSelectList[0];
            TDAnimationImage image_item = item.ImageItem;
            // Proportions use the item width when the image has items, otherwise the full image
            // width.
            int part_width = image_item.HasItem ? image_item.ItemWidth : image_item.Width;
            if (this.MyUseAnimationCenter)
            {
                // Centred resizing grows both sides equally, so the width changes by twice the
                // left edge's movement, e.g. X 20 width 40 dragged to X 15 gives width 50 spanning
                // 15 to 65, keeping centre 40.
                width = this.MyMouseDownImageRect.Width + (this.MyMouseDownImageRect.X - mouse_x) * 2;
                if (width < 1)
                {
                    // If the edges cross, the rectangle collapses to width 1 at the original
                    // centre.
                    mouse_x = this.MyMouseDownImageRect.X + this.MyMouseDownImageRect.Width / 2;
                    width = 1;
                }
                if (this.MyUseAnimationAspectRatio)
                {
                    // Height follows the image ratio, e.g. image height 30, part width 60 and new
                    // width 50 give height 30 * 50 / 60 = 25.
                    height = image_item.Height * width / part_width;
                    if (height < 1)
                    {
                        height = 1;
                    }
                    // In centred mode the new height is placed so the vertical centre stays where
                    // it was at press time.
                    select_y = this.MyMouseDownImageRect.Y + this.MyMouseDownImageRect.Height / 2 - height / 2;
                }
            }
            else
            {
                // Without centring the right edge is the anchor, as in the plain left-edge
                // selection handler; with aspect ratio the top stays fixed and the bottom moves.
                width = this.MyMouseDownImageRect.Right - mouse_x;
                if (width < 1)
                {
                    mouse_x = this.MyMouseDownImageRect.Right - 1;
                    width = 1;
                }
                if (this.MyUseAnimationAspectRatio)
                {
                    height = image_item.Height * width / part_width;
                    if (height < 1)
                    {
                        height = 1;
                    }
                }
            }
            // Final bounds keep both sides between 1 and 32000 whichever branch produced them.
            if (width < 1)
            {
                width = 1;
            }
            if (width > 32000)
            {
                width = 32000;
            }
            if (height < 1)
            {
                height = 1;
            }
            if (height > 32000)
            {
                height = 32000;
            }

            // Unchanged geometry skips the memory write, move-point refresh and redraw.
            if (this.MySelectRect.X == mouse_x && this.MySelectRect.Y == select_y && this.MySelectRect.Width == width && this.MySelectRect.Height == height)
            {
                return;
            }

            this.MySelectRect.X = mouse_x;
            this.MySelectRect.Y = select_y;
            this.MySelectRect.Width = width;
            this.MySelectRect.Height = height;

            int index = this.MyAnimationFrameIndex;
            // The stored type is derived from the group and the new size, and written together
            // with the rectangle for the current frame only.
            byte type = GetAnimationType(item, width, height);
            item.Memory.SetItemRectangle(index, type, mouse_x, select_y, width, height);
            // The move point for this frame is rebuilt so the path display matches the resized
            // image.
            this.MyAnimationMoveList[index] = GetAnimationMovePoint(index);

            DrawAnimationImage();
            this.UpdatePaint(false);
        }

        /// <summary>
        /// Top-edge counterpart of the left-edge sizing handler: height is driven by the cursor
        /// and, with aspect ratio, width is derived from it.
        /// </summary>
        private void MouseMoveDownAnimationTopImageSize()
        {
            int start_x = this.MyPaintImageLocation.X;
            int start_y = this.MyPaintImageLocation.Y;
            int scroll_x = this.MyScroll.PosX;
            int scroll_y = this.MyScroll.PosY;
            int select_x = this.MyMouseDownImageRect.X;
            int mouse_y = (this.MyMouseLocation.Y - start_y + scroll_y) / this.MyZoomSize - this.MyMouseDownLocation.Y;
            int width = this.MyMouseDownImageRect.Width;
            int height;

            TDAnimationImageGroup item = this.MyAnimationSelectList[0];
            TDAnimationImage image_item = item.ImageItem;
            int part_width = image_item.HasItem ? image_item.ItemWidth : image_item.Width;
            if (this.MyUseAnimationCenter)
            {
                height = this.MyMouseDownImageRect.Height + (this.MyMouseDownImageRect.Y - mouse_y) * 2;
                if (height < 1)
                {
                    mouse_y = this.MyMouseDownImageRect.Y + this.MyMouseDownImageRect.Height / 2;
                    height = 1;
                }
                if (this.MyUseAnimationAspectRatio)
                {
                    // Width from height, e.g. part width 60, image height 30 and new height 20
                    // give width 60 * 20 / 30 = 40; in centred mode it is then re-centred
                    // horizontally.
                    width = part_width * height / image_item.Height;
                    if (width < 1)
                    {
                        width = 1;
                    }
                    select_x = this.MyMouseDownImageRect.X + this.MyMouseDownImageRect.Width / 2 - width / 2;
                }
            }
            else
            {
                height = this.MyMouseDownImageRect.Bottom - mouse_y;
                if (height < 1)
                {
                    mouse_y = this.MyMouseDownImageRect.Bottom - 1;
                    height = 1;
                }
                if (this.MyUseAnimationAspectRatio)
                {
                    width = part_width * height / image_item.Height;
                    if (width < 1)
                    {
                        width = 1;
                    }
                }
            }
            if (width < 1)
            {
                width = 1;
            }
            if (width > 32000)
            {
                width = 32000;
            }
            if (height < 1)
            {
                height = 1;
            }
            if (height > 32000)
            {
                height = 32000;
            }

            if (this.MySelectRect.X == select_x && this.MySelectRect.Y == mouse_y && this.MySelectRect.Width == width && this.MySelectRect.Height == height)
            {
                return;
            }

            this.MySelectRect.X = select_x;
            this.MySelectRect.Y = mouse_y;
            this.MySelectRect.Width = width;
            this.MySelectRect.Height = height;

            int index = this.MyAnimationFrameIndex;
            byte type = GetAnimationType(item, width, height);
            item.Memory.SetItemRectangle(index, type, select_x, mouse_y, width, height);
            this.MyAnimationMoveList[index] = GetAnimationMovePoint(index);

            DrawAnimationImage();
            this.UpdatePaint(false);
        }

        /// <summary>
        /// Right-edge sizing; the width starts as the offset-adjusted cursor X, with
        /// MyMouseDownLocation.X acting as the reference for the right edge.
        /// </summary>
        private void MouseMoveDownAnimationRightImageSize()
        {
            int start_x = this.MyPaintImageLocation.X;
            int scroll_x = this.MyScroll.PosX;
            int select_x;
            int select_y = this.MyMouseDownImageRect.Y;
            int width = (this.MyMouseLocation.X - start_x + scroll_x) / this.MyZoomSize - this.MyMouseDownLocation.X;
            int height = this.MyMouseDownImageRect.Height;

            TDAnimationImageGroup item = this.MyAnimationSelectList[0];
            TDAnimationImage image_item = item.ImageItem;
            int part_width = image_item.HasItem ? image_item.ItemWidth : image_item.Width;
            if (this.MyUseAnimationCenter)
            {
                // Centred mode moves the left edge opposite to the right edge, e.g. X 20 width 40
                // and a new right-side width of 45 give X 15 and width 40 + 5 * 2 = 50.
                select_x = this.MyMouseDownImageRect.X + (this.MyMouseDownImageRect.Width - width);
                width = this.MyMouseDownImageRect.Width + (width - this.MyMouseDownImageRect.Width) * 2;
                if (width < 1)
                {
                    select_x = this.MyMouseDownImageRect.X + this.MyMouseDownImageRect.Width / 2;
                    width = 1;
                }
                if (this.MyUseAnimationAspectRatio)
                {
                    height = image_item.Height * width / part_width;
                    if (height < 1)
                    {
                        height = 1;
                    }
                    select_y = this.MyMouseDownImageRect.Y + this.MyMouseDownImageRect.Height / 2 - height / 2;
                }
            }
            else
            {
                // Without centring the left edge stays at the press-time X and only the width and,
                // with aspect ratio, the height change.
                select_x = this.MyMouseDownImageRect.X;
                if (width < 1)
                {
                    width = 1;
                }
                if (this.MyUseAnimationAspectRatio)
                {
                    height = image_item.Height * width / part_width;
                    if (height < 1)
                    {
                        height = 1;
                    }
                }
            }
            if (width < 1)
            {
                width = 1;
            }
            if (width > 32000)
            {
                width = 32000;
            }
            if (height < 1)
            {
                height = 1;
            }
            if (height > 32000)
            {
                height = 32000;
            }

            if (this.MySelectRect.X == select_x && this.MySelectRect.Y == select_y && this.MySelectRect.Width == width && this.MySelectRect.Height == height)
            {
                return;
            }

            this.MySelectRect.X = select_x;
            this.MySelectRect.Y = select_y;
            this.MySelectRect.Width = width;
            this.MySelectRect.Height = height;

            int index = this.MyAnimationFrameIndex;
            byte type = GetAnimationType(item, width, height);
            item.Memory.SetItemRectangle(index, type, select_x, select_y, width, height);
            this.MyAnimationMoveList[index] = GetAnimationMovePoint(index);

            DrawAnimationImage();
            this.UpdatePaint(false);
        }

        /// <summary>
        /// Bottom-edge counterpart of the right-edge sizing handler: height comes from the
        /// offset-adjusted cursor Y and width may be derived from it.
        /// </summary>
        private void MouseMoveDownAnimationBottomImageSize()
        {
            int start_x = this.MyPaintImageLocation.X;
            int start_y = this.MyPaintImageLocation.Y;
            int scroll_x = this.MyScroll.PosX;
            int scroll_y = this.MyScroll.PosY;
            int select_x = this.MyMouseDownImageRect.X;
            int select_y;
            int width = this.MyMouseDownImageRect.Width;
            int height = (this.MyMouseLocation.Y - start_y + scroll_y) / this.MyZoomSize - this.MyMouseDownLocation.Y;

            TDAnimationImageGroup item = this.MyAnimationSelectList[0];
            TDAnimationImage image_item = item.ImageItem;
            int part_width = image_item.HasItem ? image_item.ItemWidth : image_item.Width;
            if (this.MyUseAnimationCenter)
            {
                // Centred mode moves the top edge by the same amount the bottom edge moved, in the
                // opposite direction, keeping the vertical centre.
                select_y = this.MyMouseDownImageRect.Y + (this.MyMouseDownImageRect.Height - height);
                height = this.MyMouseDownImageRect.Height + (height - this.MyMouseDownImageRect.Height) * 2;
                if (height < 1)
                {
                    select_y = this.MyMouseDownImageRect.Y + this.MyMouseDownImageRect.Height / 2;
                    height = 1;
                }
                if (this.MyUseAnimationAspectRatio)
                {
                    width = part_width * height / image_item.Height;
                    if (width < 1)
                    {
                        width = 1;
                    }
                    select_x = this.MyMouseDownImageRect.X + this.MyMouseDownImageRect.Width / 2 - width / 2;
                }
            }
            else
            {
                select_y = this.MyMouseDownImageRect.Y;
                if (height < 1)
                {
                    height = 1;
                }
                if (this.MyUseAnimationAspectRatio)
                {
                    width = part_width * height / image_item.Height;
                    if (width < 1)
                    {
                        width = 1;
                    }
                }
            }
            if (width < 1)
            {
                width = 1;
            }
            if (width > 32000)
            {
                width = 32000;
            }
            if (height < 1)
            {
                height = 1;
            }
            if (height > 32000)
            {
                height = 32000;
            }

            if (this.MySelectRect.X == select_x && this.MySelectRect.Y == select_y && this.MySelectRect.Width == width && this.MySelectRect.Height == height)
            {
                return;
            }

            this.MySelectRect.X = select_x;
            this.MySelectRect.Y = select_y;
            this.MySelectRect.Width = width;
            this.MySelectRect.Height = height;

            int index = this.MyAnimationFrameIndex;
            byte type = GetAnimationType(item, width, height);
            item.Memory.SetItemRectangle(index, type, select_x, select_y, width, height);
            this.MyAnimationMoveList[index] = GetAnimationMovePoint(index);

            DrawAnimationImage();
            this.UpdatePaint(false);
        }

        /// <summary>
        /// Top-left corner sizing of the first selected group: both edges follow the cursor,
        /// against the fixed bottom-right corner, or mirrored around the centre.
        /// </summary>
        private void MouseMoveDownAnimationLeftTopImageSize()
        {
            int start_x = this.MyPaintImageLocation.X;
            int start_y = this.MyPaintImageLocation.Y;
            int scroll_x = this.MyScroll.PosX;
            int scroll_y = this.MyScroll.PosY;
            int select_x = (this.MyMouseLocation.X - start_x + scroll_x) / this.MyZoomSize - this.MyMouseDownLocation.X;
            int select_y = (this.MyMouseLocation.Y - start_y + scroll_y) / this.MyZoomSize - this.MyMouseDownLocation.Y;
            int width, height;

            TDAnimationImageGroup item = this.MyAnimationSelectList[0];
            TDAnimationImage image_item = item.ImageItem;
            int part_width = image_item.HasItem ? image_item.ItemWidth : image_item.Width;
            if (this.MyUseAnimationCenter)
            {
                width = this.MyMouseDownImageRect.Width + (this.MyMouseDownImageRect.X - select_x) * 2;
                height = this.MyMouseDownImageRect.Height + (this.MyMouseDownImageRect.Y - select_y) * 2;
                if (width < 1)
                {
                    select_x = this.MyMouseDownImageRect.X + this.MyMouseDownImageRect.Width / 2;
                    width = 1;
                }
                if (height < 1)
                {
                    select_y = this.MyMouseDownImageRect.Y + this.MyMouseDownImageRect.Height / 2;
                    height = 1;
                }
                if (this.MyUseAnimationAspectRatio)
                {
                    // With aspect ratio the larger of the new width and height drives the other,
                    // so a mostly horizontal drag sets the width and a mostly vertical one sets
                    // the height.
                    if (width >= height)
                    {
                        height = image_item.Height * width / part_width;
                        if (height < 1)
                        {
                            height = 1;
                        }
                        select_y = this.MyMouseDownImageRect.Y + this.MyMouseDownImageRect.Height / 2 - height / 2;
                    }
                    else
                    {
                        width = part_width * height / image_item.Height;
                        if (width < 1)
                        {
                            width = 1;
                        }
                        select_x = this.MyMouseDownImageRect.X + this.MyMouseDownImageRect.Width / 2 - width / 2;
                    }
                }
            }
            else
            {
                // Without centring the bottom-right corner of MyMouseDownImageRect is the anchor;
                // each axis is collapsed on its own if the cursor crosses it.
                width = this.MyMouseDownImageRect.Right - select_x;
                height = this.MyMouseDownImageRect.Bottom - select_y;
                if (width < 1)
                {
                    select_x = this.MyMouseDownImageRect.Right - 1;
                    width = 1;
                }
                if (height < 1)
                {
                    select_y = this.MyMouseDownImageRect.Bottom - 1;
                    height = 1;
                }
                if (this.MyUseAnimationAspectRatio)
                {
                    if (width >= height)
                    {
                        height = image_item.Height * width / part_width;
                        // After the height is derived, the top is moved so the bottom stays
                        // anchored, e.g. Bottom 100 and derived height 30 give Y 70.
                        select_y = this.MyMouseDownImageRect.Bottom - height;
                        if (height < 1)
                        {
                            select_y = this.MyMouseDownImageRect.Bottom - 1;
                            height = 1;
                        }
                    }
                    else
                    {
                        width = part_width * height / image_item.Height;
                        select_x = this.MyMouseDownImageRect.Right - width;
                        if (width < 1)
                        {
                            select_x = this.MyMouseDownImageRect.Right - 1;
                            width = 1;
                        }
                    }
                }
            }
            if (width < 1)
            {
                width = 1;
            }
            if (width > 32000)
            {
                width = 32000;
            }
            if (height < 1)
            {
                height = 1;
            }
            if (height > 32000)
            {
                height = 32000;
            }

            if (this.MySelectRect.X == select_x && this.MySelectRect.Y == select_y && this.MySelectRect.Width == width && this.MySelectRect.Height == height)
            {
                return;
            }

            this.MySelectRect.X = select_x;
            this.MySelectRect.Y = select_y;
            this.MySelectRect.Width = width;
            this.MySelectRect.Height = height;

            int index = this.MyAnimationFrameIndex;
            byte type = GetAnimationType(item, width, height);
            item.Memory.SetItemRectangle(index, type, select_x, select_y, width, height);
            this.MyAnimationMoveList[index] = GetAnimationMovePoint(index);

            DrawAnimationImage();
            this.UpdatePaint(false);
        }

        /// <summary>
        /// Bottom-left corner sizing: the left edge follows the left-edge rules while the height
        /// comes from the offset-adjusted cursor Y, as in the bottom-edge handler.
        /// </summary>
        private void MouseMoveDownAnimationLeftBottomImageSize()
        {
            int start_x = this.MyPaintImageLocation.X;
            int start_y = this.MyPaintImageLocation.Y;
            int scroll_x = this.MyScroll.PosX;
            int scroll_y = this.MyScroll.PosY;
            int select_x = (this.MyMouseLocation.X - start_x + scroll_x) / this.MyZoomSize - this.MyMouseDownLocation.X;
            int select_y;
            int width, height = (this.MyMouseLocation.Y - start_y + scroll_y) / this.MyZoomSize - this.MyMouseDownLocation.Y;

            TDAnimationImageGroup item = this.MyAnimationSelectList[0];
            TDAnimationImage image_item = item.ImageItem;
            int part_width = image_item.HasItem ? image_item.ItemWidth : image_item.Width;
            if (this.MyUseAnimationCenter)
            {
                width = this.MyMouseDownImageRect.Width + (this.MyMouseDownImageRect.X - select_x) * 2;
                // In centred mode the top moves up by what the bottom gained and the height
                // doubles that gain, so the vertical centre is kept.
                select_y = this.MyMouseDownImageRect.Y + (this.MyMouseDownImageRect.Height - height);
                height = this.MyMouseDownImageRect.Height + (height - this.MyMouseDownImageRect.Height) * 2;
                if (width < 1)
                {
                    select_x = this.MyMouseDownImageRect.X + this.MyMouseDownImageRect.Width / 2;
                    width = 1;
                }
                if (height < 1)
                {
                    select_y = this.MyMouseDownImageRect.Y + this.MyMouseDownImageRect.Height / 2;
                    height = 1;
                }
                if (this.MyUseAnimationAspectRatio)
                {
                    if (width >= height)
                    {
                        height = image_item.Height * width / part_width;
                        if (height < 1)
                        {
                            height = 1;
                        }
                        select_y = this.MyMouseDownImageRect.Y + this.MyMouseDownImageRect.Height / 2 - height / 2;
                    }
                    else
                    {
                        width = part_width * height / image_item.Height;
                        if (width < 1)
                        {
                            width = 1;
                        }
                        select_x = this.MyMouseDownImageRect.X + this.MyMouseDownImageRect.Width / 2 - width / 2;
                    }
                }
            }
            else
            {
                // Without centring the top stays at the press-time Y and the right edge is the
                // horizontal anchor.
                select_y = this.MyMouseDownImageRect.Y;
                width = this.MyMouseDownImageRect.Right - select_x;
                if (width < 1)
                {
                    select_x = this.MyMouseDownImageRect.Right - 1;
                    width = 1;
                }
                if (height < 1)
                {
                    height = 1;
                }
                if (this.MyUseAnimationAspectRatio)
                {
                    // When width drives, the derived height grows downward from the fixed top;
                    // when height drives, the derived width is placed against the fixed right
                    // edge.
                    if (width >= height)
                    {
                        height = image_item.Height * width / part_width;
                        if (height < 1)
                        {
                            height = 1;
                        }
                    }
                    else
                    {
                        width = part_width * height / image_item.Height;
                        select_x = this.MyMouseDownImageRect.Right - width;
                        if (width < 1)
                        {
                            select_x = this.MyMouseDownImageRect.Right - 1;
                            width = 1;
                        }
                    }
                }
            }
            if (width < 1)
            {
                width = 1;
            }
            if (width > 32000)
            {
                width = 32000;
            }
            if (height < 1)
            {
                height = 1;
            }
            if (height > 32000)
            {
                height = 32000;
            }

            if (this.MySelectRect.X == select_x && this.MySelectRect.Y == select_y && this.MySelectRect.Width == width && this.MySelectRect.Height == height)
            {
                return;
            }

            this.MySelectRect.X = select_x;
            this.MySelectRect.Y = select_y;
            this.MySelectRect.Width = width;
            this.MySelectRect.Height = height;

            // As in the other sizing handlers, the geometry is stored for the current frame only,
            // and the move point and drawing are refreshed from it.
            int index = this.MyAnimationFrameIndex;
            byte type = this.GetAnimationType(item, width, height);
            item.Memory.SetItemRectangle(index, type, select_x, select_y, width, height);
            this.MyAnimationMoveList[index] = this.GetAnimationMovePoint(index);

            this.DrawAnimationImage();
            this.UpdatePaint(false);
        }

        #endregion

        #endregion
    }
}
