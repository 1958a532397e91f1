/*
 * Turns mouse presses and drags in the animation editor into edits of the current frame's
 * selection rectangle, frame range and playback position, and also holds clipboard-paste helpers.
 * A press is routed by the hit region in MyHoverIndex and the tool indices. It records an anchor
 * in MyMouseDownLocation, and for the edge and corner handles a snapshot of the rectangle in
 * MyMouseDownImageRect. Each later move while the button is held is routed the same way. The
 * resize handlers rebuild MySelectRect from the current pointer and that anchor, write it into the
 * frame with SetItemRectangle, refresh the frame's move point and redraw. Pointer positions become
 * image pixels by subtracting MyPaintImageLocation, adding the scroll offset and dividing by
 * MyZoomSize, so the move handlers depend on the matching press handler having run first.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using TDDraw;
using TDDrawUser;

namespace WelsaTro
{
    public partial class WelsaTroControl : TDDrawControl
    {
        /// <summary>
        /// Drags the top-right corner handle of the current frame's image. It expects
        /// MouseDownAnimation case 14 to have stored MyMouseDownLocation.X as press X minus the
        /// width and MyMouseDownLocation.Y as press Y minus the top. The grabbed rectangle must
        /// also be saved in MyMouseDownImageRect. The first entry of MyAnimationSelectList is the
        /// group that gets edited.
        /// </summary>
        private void MouseMoveDownAnimationRightTopImageSize()
        {
            int tx, ty, tw, th;
            // New top edge: the pointer's image Y minus the grab offset, so the edge keeps the
            // same distance from the pointer that it had at press time.
            ty = (MyMouseLocation.Y - MyPaintImageLocation.Y + MyScroll.PosY) / MyZoomSize - MyMouseDownLocation.Y;
            // New width: the pointer's image X minus (press X minus old width). This equals the
            // old width plus the horizontal drag distance.
            tw = (MyMouseLocation.X - MyPaintImageLocation.X + MyScroll.PosX) / MyZoomSize - MyMouseDownLocation.X;
            TDAnimationImageGroup item = MyAnimationSelectList[0];
            TDAnimationImage image = item.ImageItem;
            // Width used for the aspect ratio: ItemWidth when the image has items, otherwise the
            // full image width.
            int imagew = image.HasItem ? image.ItemWidth : image.Width;
            // Centre mode resizes around the rectangle's centre, so each edge moves by the drag
            // distance and the size changes twice as fast.
            if (MyUseAnimationCenter)
            {
                // Example: X=10, W=20, dragged 5 right gives tw=25. The left edge then moves 5
                // left to tx=5 and the width becomes 20+5*2=30, so the right edge lands at 35.
                tx = MyMouseDownImageRect.X + (MyMouseDownImageRect.Width - tw);
                tw = MyMouseDownImageRect.Width + (tw - MyMouseDownImageRect.Width) * 2;
                // The top moved up by (Y - ty), so the bottom moves down by the same amount and
                // the height grows by twice it. ty already holds the new top.
                th = MyMouseDownImageRect.Height + (MyMouseDownImageRect.Y - ty) * 2;
                // When the drag crosses the centre, the rectangle collapses to a 1-pixel line at
                // the old centre instead of flipping.
                if (tw < 1)
                {
                    tx = MyMouseDownImageRect.X + MyMouseDownImageRect.Width / 2;
                    tw = 1;
                }
                if (th < 1)
                {
                    ty = MyMouseDownImageRect.Y + MyMouseDownImageRect.Height / 2;
                    th = 1;
                }
                // With aspect ratio on, the larger side drives and the other side is derived from
                // the image proportions. The derived side is then recentred on the old centre.
                if (MyUseAnimationAspectRatio)
                {
                    if (tw >= th)
                    {
                        // Example: image 100 wide and 50 high with tw=40 gives th=50*40/100=20.
                        // Integer division can give 0 for thin results, hence the floor of 1.
                        th = image.Height * tw / imagew;
                        if (th < 1)
                        {
                            th = 1;
                        }
                        ty = MyMouseDownImageRect.Y + MyMouseDownImageRect.Height / 2 - th / 2;
                    }
                    else
                    {
                        tw = imagew * th / image.Height;
                        if (tw < 1)
                        {
                            tw = 1;
                        }
                        tx = MyMouseDownImageRect.X + MyMouseDownImageRect.Width / 2 - tw / 2;
                    }
                }
            }
            else
            {
                // Without centre mode the left edge and the bottom stay fixed, and the right and
                // top edges follow the pointer.
                tx = MyMouseDownImageRect.X;
                th = MyMouseDownImageRect.Bottom - ty;
                if (tw < 1)
                {
                    tw = 1;
                }
                if (th < 1)
                {
                    // A top dragged below the bottom leaves a 1-pixel strip resting on the fixed
                    // bottom edge.
                    ty = MyMouseDownImageRect.Bottom - 1;
                    th = 1;
                }
                if (MyUseAnimationAspectRatio)
                {
                    if (tw >= th)
                    {
                        th = image.Height * tw / imagew;
                        // The derived height is hung from the fixed bottom, so the top moves while
                        // the bottom stays put.
                        ty = MyMouseDownImageRect.Bottom - th;
                        if (th < 1)
                        {
                            ty = MyMouseDownImageRect.Bottom - 1;
                            th = 1;
                        }
                    }
                    else
                    {
                        tw = imagew * th / image.Height;
                        if (tw < 1)
                        {
                            tw = 1;
                        }
                    }
                }
            }
            // Final limits keep both sides between 1 and 32000, the same range the width and
            // height fields accept in MouseDownAnimation.
            if (tw < 1)
            {
                tw = 1;
            }
            if (tw > 32000)
            {
                tw = 32000;
            }
            if (th < 1)
            {
                th = 1;
            }
            if (th > 32000)
            {
                th = 32000;
            }
            // Mouse moves that leave the rectangle unchanged are dropped, so the frame data is not
            // rewritten and the image is not redrawn for them.
            if (MySelectRect.X == tx && MySelectRect.Y == ty && MySelectRect.Width == tw && MySelectRect.Height == th)
            {
                return;
            }
            MySelectRect.X = tx;
            MySelectRect.Y = ty;
            MySelectRect.Width = tw;
            MySelectRect.Height = th;
            int tindex = MyAnimationFrameIndex;
            // The type byte comes from the group and the new size, and it is stored with the
            // rectangle for the current frame.
            byte type = GetAnimationType(item, tw, th);
            item.Memory.SetItemRectangle(tindex, type, tx, ty, tw, th);
            // The frame's entry in MyAnimationMoveList is recomputed from the rectangle just
            // stored, keeping the move list in step with the edit.
            MyAnimationMoveList[tindex] = GetAnimationMovePoint(tindex);
            DrawAnimationImage();
            UpdatePaint(false);
        }

        /// <summary>
        /// Drags the bottom-right corner handle. MouseDownAnimation case 15 stores both anchor
        /// coordinates as press position minus width and height, so tw and th below come out as old
        /// size plus drag distance.
        /// </summary>
        private void MouseMoveDownAnimationRightBottomImageSize()
        {
            int tx, ty, tw, th;
            tw = (MyMouseLocation.X - MyPaintImageLocation.X + MyScroll.PosX) / MyZoomSize - MyMouseDownLocation.X;
            th = (MyMouseLocation.Y - MyPaintImageLocation.Y + MyScroll.PosY) / MyZoomSize - MyMouseDownLocation.Y;
            TDAnimationImageGroup item = MyAnimationSelectList[0];
            TDAnimationImage image = item.ImageItem;
            int imagew = image.HasItem ? image.ItemWidth : image.Width;
            if (MyUseAnimationCenter)
            {
                // Centre mode mirrors the drag on the left and top edges. For example, X=10 and
                // W=20 dragged 5 right gives tx=5 and width 30, and the vertical pair works the
                // same way.
                tx = MyMouseDownImageRect.X + (MyMouseDownImageRect.Width - tw);
                tw = MyMouseDownImageRect.Width + (tw - MyMouseDownImageRect.Width) * 2;
                ty = MyMouseDownImageRect.Y + (MyMouseDownImageRect.Height - th);
                th = MyMouseDownImageRect.Height + (th - MyMouseDownImageRect.Height) * 2;
                if (tw < 1)
                {
                    tx = MyMouseDownImageRect.X + MyMouseDownImageRect.Width / 2;
                    tw = 1;
                }
                if (th < 1)
                {
                    ty = MyMouseDownImageRect.Y + MyMouseDownImageRect.Height / 2;
                    th = 1;
                }
                if (MyUseAnimationAspectRatio)
                {
                    if (tw >= th)
                    {
                        th = image.Height * tw / imagew;
                        if (th < 1)
                        {
                            th = 1;
                        }
                        ty = MyMouseDownImageRect.Y + MyMouseDownImageRect.Height / 2 - th / 2;
                    }
                    else
                    {
                        tw = imagew * th / image.Height;
                        if (tw < 1)
                        {
                            tw = 1;
                        }
                        tx = MyMouseDownImageRect.X + MyMouseDownImageRect.Width / 2 - tw / 2;
                    }
                }
            }
            else
            {
                // Without centre mode the top-left corner stays fixed and only the size changes.
                tx = MyMouseDownImageRect.X;
                ty = MyMouseDownImageRect.Y;
                if (tw < 1)
                {
                    tw = 1;
                }
                if (th < 1)
                {
                    th = 1;
                }
                if (MyUseAnimationAspectRatio)
                {
                    // In this anchored case the derived side simply grows or shrinks away from the
                    // fixed corner, so no position needs adjusting.
                    if (tw >= th)
                    {
                        th = image.Height * tw / imagew;
                        if (th < 1)
                        {
                            th = 1;
                        }
                    }
                    else
                    {
                        tw = imagew * th / image.Height;
                        if (tw < 1)
                        {
                            tw = 1;
                        }
                    }
                }
            }
            if (tw < 1)
            {
                tw = 1;
            }
            if (tw > 32000)
            {
                tw = 32000;
            }
            if (th < 1)
            {
                th = 1;
            }
            if (th > 32000)
            {
                th = 32000;
            }
            // Same early exit as the top-right handler: an unchanged rectangle skips the store and
            // the redraw.
            if (MySelectRect.X == tx && MySelectRect.Y == ty && MySelectRect.Width == tw && MySelectRect.Height == th)
            {
                return;
            }
            MySelectRect.X = tx;
            MySelectRect.Y = ty;
            MySelectRect.Width = tw;
            MySelectRect.Height = th;
            int tindex = MyAnimationFrameIndex;
            byte type = GetAnimationType(item, tw, th);
            item.Memory.SetItemRectangle(tindex, type, tx, ty, tw, th);
            MyAnimationMoveList[tindex] = GetAnimationMovePoint(tindex);
            DrawAnimationImage();
            UpdatePaint(false);
        }

        /// <summary>
        /// Drag inside the image area. The select tool, and the image tool when its sub-tool is 0,
        /// each get a handler. Any other tool returns before the auto-scroll call.
        /// </summary>
        private void MouseMoveDownAnimationImage()
        {
            switch (MyAnimationToolIndex)
            {
                case 1:
                    MouseMoveDownAnimationImageSelect();
                    break;
                case 2:
                    switch (MyAnimationImageToolIndex)
                    {
                        case 0:
                            MouseMoveDownAnimationImageImageSelect();
                            break;
                        default:
                            return;
                    }
                    break;
                default:
                    return;
            }
            // Auto-scroll is given the control's full area, the pointer and the zoom, so a drag
            // near the border can scroll the view.
            MyScroll.AutoRun(0, 0, MyWidth, MyHeight, MyMouseLocation, MyZoomSize, 30);
        }

        /// <summary>
        /// Drag on the move region. The select tool drags the selection, and image sub-tools 2, 3
        /// and 4 go to the move, position and size handlers. Other sub-tools do nothing and skip
        /// the auto-scroll.
        /// </summary>
        private void MouseMoveDownAnimationMove()
        {
            switch (MyAnimationToolIndex)
            {
                case 1:
                    MouseMoveDownAnimationMoveSelect();
                    break;
                case 2:
                    switch (MyAnimationImageToolIndex)
                    {
                        case 2:
                            MouseMoveDownAnimationMoveImageMove();
                            break;
                        case 3:
                            MouseMoveDownAnimationMoveImagePosition();
                            break;
                        case 4:
                            MouseMoveDownAnimationMoveImageSize();
                            break;
                        default:
                            return;
                    }
                    break;
                default:
                    return;
            }
            MyScroll.AutoRun(0, 0, MyWidth, MyHeight, MyMouseLocation, MyZoomSize, 30);
        }

        /// <summary>
        /// The eight edge and corner dispatchers that follow share one pattern. The select tool
        /// gets its matching select handler, and the image tool gets the matching resize handler
        /// only when its sub-tool is 4. Auto-scroll runs only when a handler ran.
        /// </summary>
        private void MouseMoveDownAnimationLeft()
        {
            switch (MyAnimationToolIndex)
            {
                case 1:
                    MouseMoveDownAnimationLeftSelect();
                    break;
                case 2:
                    switch (MyAnimationImageToolIndex)
                    {
                        case 4:
                            MouseMoveDownAnimationLeftImageSize();
                            break;
                        default:
                            return;
                    }
                    break;
                default:
                    return;
            }
            MyScroll.AutoRun(0, 0, MyWidth, MyHeight, MyMouseLocation, MyZoomSize, 30);
        }

        private void MouseMoveDownAnimationTop()
        {
            switch (MyAnimationToolIndex)
            {
                case 1:
                    MouseMoveDownAnimationTopSelect();
                    break;
                case 2:
                    switch (MyAnimationImageToolIndex)
                    {
                        case 4:
                            MouseMoveDownAnimationTopImageSize();
                            break;
                        default:
                            return;
                    }
                    break;
                default:
                    return;
            }
            MyScroll.AutoRun(0, 0, MyWidth, MyHeight, MyMouseLocation, MyZoomSize, 30);
        }

        private void MouseMoveDownAnimationRight()
        {
            switch (MyAnimationToolIndex)
            {
                case 1:
                    MouseMoveDownAnimationRightSelect();
                    break;
                case 2:
                    switch (MyAnimationImageToolIndex)
                    {
                        case 4:
                            MouseMoveDownAnimationRightImageSize();
                            break;
                        default:
                            return;
                    }
                    break;
                default:
                    return;
            }
            MyScroll.AutoRun(0, 0, MyWidth, MyHeight, MyMouseLocation, MyZoomSize, 30);
        }

        private void MouseMoveDownAnimationBottom()
        {
            switch (MyAnimationToolIndex)
            {
                case 1:
                    MouseMoveDownAnimationBottomSelect();
                    break;
                case 2:
                    switch (MyAnimationImageToolIndex)
                    {
                        case 4:
                            MouseMoveDownAnimationBottomImageSize();
                            break;
                        default:
                            return;
                    }
                    break;
                default:
                    return;
            }
            MyScroll.AutoRun(0, 0, MyWidth, MyHeight, MyMouseLocation, MyZoomSize, 30);
        }

        private void MouseMoveDownAnimationLeftTop()
        {
            switch (MyAnimationToolIndex)
            {
                case 1:
                    MouseMoveDownAnimationLeftTopSelect();
                    break;
                case 2:
                    switch (MyAnimationImageToolIndex)
                    {
                        case 4:
                            MouseMoveDownAnimationLeftTopImageSize();
                            break;
                        default:
                            return;
                    }
                    break;
                default:
                    return;
            }
            MyScroll.AutoRun(0, 0, MyWidth, MyHeight, MyMouseLocation, MyZoomSize, 30);
        }

        private void MouseMoveDownAnimationLeftBottom()
        {
            switch (MyAnimationToolIndex)
            {
                case 1:
                    MouseMoveDownAnimationLeftBottomSelect();
                    break;
                case 2:
                    switch (MyAnimationImageToolIndex)
                    {
                        case 4:
                            MouseMoveDownAnimationLeftBottomImageSize();
                            break;
                        default:
                            return;
                    }
                    break;
                default:
                    return;
            }
            MyScroll.AutoRun(0, 0, MyWidth, MyHeight, MyMouseLocation, MyZoomSize, 30);
        }

        private void MouseMoveDownAnimationRightTop()
        {
            switch (MyAnimationToolIndex)
            {
                case 1:
                    MouseMoveDownAnimationRightTopSelect();
                    break;
                case 2:
                    switch (MyAnimationImageToolIndex)
                    {
                        case 4:
                            MouseMoveDownAnimationRightTopImageSize();
                            break;
                        default:
                            return;
                    }
                    break;
                default:
                    return;
            }
            MyScroll.AutoRun(0, 0, MyWidth, MyHeight, MyMouseLocation, MyZoomSize, 30);
        }

        private void MouseMoveDownAnimationRightBottom()
        {
            switch (MyAnimationToolIndex)
            {
                case 1:
                    MouseMoveDownAnimationRightBottomSelect();
                    break;
                case 2:
                    switch (MyAnimationImageToolIndex)
                    {
                        case 4:
                            MouseMoveDownAnimationRightBottomImageSize();
                            break;
                        default:
                            return;
                    }
                    break;
                default:
                    return;
            }
            MyScroll.AutoRun(0, 0, MyWidth, MyHeight, MyMouseLocation, MyZoomSize, 30);
        }

        /// <summary>
        /// Entry point for mouse moves while the button is down, routed by the region hit at press
        /// time. Regions 8 to 15 are the edge and corner handles, and regions not listed here are
        /// ignored.
        /// </summary>
        private void MouseMoveDownAnimation()
        {
            switch (MyHoverIndex)
            {
                case 1:
                    MouseMoveDownAnimationImage();
                    break;
                case 7:
                    MouseMoveDownAnimationMove();
                    break;
                case 8:
                    MouseMoveDownAnimationLeft();
                    break;
                case 9:
                    MouseMoveDownAnimationTop();
                    break;
                case 10:
                    MouseMoveDownAnimationRight();
                    break;
                case 11:
                    MouseMoveDownAnimationBottom();
                    break;
                case 12:
                    MouseMoveDownAnimationLeftTop();
                    break;
                case 13:
                    MouseMoveDownAnimationLeftBottom();
                    break;
                case 14:
                    MouseMoveDownAnimationRightTop();
                    break;
                case 15:
                    MouseMoveDownAnimationRightBottom();
                    break;
                // Regions 34 and 35 set the begin and end of the frame range from the pointer. The
                // bool result means something changed, and only then is a repaint requested.
                case 34:
                    if (SetAnimationBeginIndex())
                    {
                        UpdatePaint(false);
                    }
                    break;
                case 35:
                    if (SetAnimationEndIndex())
                    {
                        UpdatePaint(false);
                    }
                    break;
                // Moving the frame slider redraws the animation image and its position display
                // only when the frame index actually changed.
                case 36:
                    if (SetAnimationFrameIndex())
                    {
                        DrawAnimationImage();
                        UpdateAnimationPosition();
                        UpdatePaint(false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Steps one frame back. Playback is stopped first, and nothing else happens when the
        /// current frame is already the range's first frame.
        /// </summary>
        private void MouseDownAnimationPlayLast()
        {
            StopAnimation();
            if (MyAnimationFrameIndex - 1 < MyAnimationFrameBegin)
            {
                return;
            }
            MyAnimationFrameIndex--;
            DrawAnimationImage();
            if (MyShowAnimationTime)
            {
                // When timing display is on, the time taken to draw the new frame is stored
                // against that frame and shown.
                MyAnimationTimeArray[MyAnimationFrameIndex] = MyAnimationDrawTime;
                DrawAnimationTime(MyAnimationFrameIndex);
            }
            // The step flags and a 500 ms timer are set after the frame change.
            // MyUseAnimationStepNext is false here, marking the step as backward.
            MyUseAnimationStep = true;
            MyUseAnimationStepNext = false;
            MyAnimationTimer.Interval = 500;
            MyAnimationTimer.Enabled = true;
            UpdateAnimationPosition();
        }

        /// <summary>
        /// Steps one frame forward, mirroring MouseDownAnimationPlayLast with
        /// MyUseAnimationStepNext set to true.
        /// </summary>
        private void MouseDownAnimationPlayNext()
        {
            StopAnimation();
            // The last frame in range is index MyAnimationFrameBegin + MyAnimationFrameCount - 1.
            // For example, with begin 0 and count 10 the step is refused at frame 9.
            if (MyAnimationFrameIndex + 1 == MyAnimationFrameBegin + MyAnimationFrameCount)
            {
                return;
            }
            MyAnimationFrameIndex++;
            DrawAnimationImage();
            if (MyShowAnimationTime)
            {
                MyAnimationTimeArray[MyAnimationFrameIndex] = MyAnimationDrawTime;
                DrawAnimationTime(MyAnimationFrameIndex);
            }
            MyUseAnimationStep = true;
            MyUseAnimationStepNext = true;
            MyAnimationTimer.Interval = 500;
            MyAnimationTimer.Enabled = true;
            UpdateAnimationPosition();
        }

        /// <summary>
        /// Opens the editor for the first position field, whose meaning depends on the image
        /// sub-tool. Sub-tools 2 and 3 show the selection's centre X, and sub-tool 4 shows its
        /// width.
        /// </summary>
        private void MouseDownAnimationPositionValueA()
        {
            switch (MyAnimationImageToolIndex)
            {
                case 2:
                    OpenAnimationValue(3, 7, MySelectRect.X + MySelectRect.Width / 2, int.MinValue, int.MaxValue);
                    break;
                case 3:
                    OpenAnimationValue(3, 9, MySelectRect.X + MySelectRect.Width / 2, int.MinValue, int.MaxValue);
                    break;
                case 4:
                    OpenAnimationValue(3, 11, MySelectRect.Width, int.MinValue, int.MaxValue);
                    break;
                case 5:
                    // Sub-tool 5 edits MyAnimationSelectItemIndex instead of a coordinate, limited
                    // to 0 to 32000.
                    OpenAnimationValue(3, 13, MyAnimationSelectItemIndex, 0, 32000);
                    break;
            }
        }

        /// <summary>
        /// Second position field: centre Y for sub-tools 2 and 3 and height for sub-tool 4.
        /// Sub-tool 5 has no second field.
        /// </summary>
        private void MouseDownAnimationPositionValueB()
        {
            switch (MyAnimationImageToolIndex)
            {
                case 2:
                    OpenAnimationValue(4, 8, MySelectRect.Y + MySelectRect.Height / 2, int.MinValue, int.MaxValue);
                    break;
                case 3:
                    OpenAnimationValue(4, 10, MySelectRect.Y + MySelectRect.Height / 2, int.MinValue, int.MaxValue);
                    break;
                case 4:
                    OpenAnimationValue(4, 12, MySelectRect.Height, int.MinValue, int.MaxValue);
                    break;
            }
        }

        /// <summary>
        /// Clicking the slider stops playback, then jumps to the frame under the pointer and
        /// redraws only when the index changed.
        /// </summary>
        private void MouseDownAnimationPositionSlider()
        {
            StopAnimation();
            if (SetAnimationFrameIndex())
            {
                UpdateAnimationPosition();
                DrawAnimationImage();
            }
        }

        /// <summary>
        /// Starts a drag selection on the image with the select tool. It does nothing when no
        /// project image is loaded.
        /// </summary>
        private void MouseDownAnimationImageSelect()
        {
            if (MyAnimationProjectImage == null)
            {
                return;
            }
            int PixelW = MyZoomSize;
            int XX = MyPaintImageLocation.X;
            int YY = MyPaintImageLocation.Y;
            int aa = MyScroll.PosX;
            int bb = MyScroll.PosY;
            // The anchor is the clicked image pixel in absolute coordinates, not an offset. For
            // example, pointer 130 with origin 10, scroll 0 and zoom 4 gives pixel 30.
            MyMouseDownLocation.X = (MyMouseLocation.X + aa - XX) / PixelW;
            MyMouseDownLocation.Y = (MyMouseLocation.Y + bb - YY) / PixelW;
            MySelectRect.X = MyMouseDownLocation.X;
            MySelectRect.Y = MyMouseDownLocation.Y;
            // The selection starts as a 1x1 rectangle on the clicked pixel, and the info box is
            // shown and the cursor hidden while it grows.
            MySelectRect.Width = 1;
            MySelectRect.Height = 1;
            MyShowSelect = true;
            MyShowInfoRect = true;
            MyShowCursor = false;
            SetInfoRect(MySelectRect);
            UpdatePaint(false);
        }

        /// <summary>
        /// Starts an image-tool selection, but only when the image sub-tool is 0. The anchor is
        /// computed as in MouseDownAnimationImageSelect.
        /// </summary>
        private void MouseDownAnimationImageImageSelect()
        {
            switch (MyAnimationImageToolIndex)
            {
                case 0:
                    break;
                default:
                    return;
            }
            int PixelW = MyZoomSize;
            int XX = MyPaintImageLocation.X;
            int YY = MyPaintImageLocation.Y;
            int aa = MyScroll.PosX;
            int bb = MyScroll.PosY;
            MyMouseDownLocation.X = (MyMouseLocation.X + aa - XX) / PixelW;
            MyMouseDownLocation.Y = (MyMouseLocation.Y + bb - YY) / PixelW;
            MySelectRect.X = MyMouseDownLocation.X;
            MySelectRect.Y = MyMouseDownLocation.Y;
            // Unlike the select-tool version this selection starts empty, with zero width and
            // height.
            MySelectRect.Width = 0;
            MySelectRect.Height = 0;
            UpdatePaint(false);
        }

        /// <summary>
        /// Starts dragging the current frame's image. MyAnimationLocation is set to the selection
        /// centre before any frame change below.
        /// </summary>
        private void MouseDownAnimationMoveImageMove()
        {
            MyAnimationLocation.X = MySelectRect.X + MySelectRect.Width / 2;
            MyAnimationLocation.Y = MySelectRect.Y + MySelectRect.Height / 2;
            // The anchor is stored as centre minus pointer, so a later pointer position plus this
            // offset gives the new centre with the grab point preserved.
            MyMouseDownLocation.X = MyAnimationLocation.X - (MyMouseLocation.X - MyPaintImageLocation.X + MyScroll.PosX) / MyZoomSize;
            MyMouseDownLocation.Y = MyAnimationLocation.Y - (MyMouseLocation.Y - MyPaintImageLocation.Y + MyScroll.PosY) / MyZoomSize;
            switch (MyAnimationImageMoveButtonIndex)
            {
                case 0:
                    break;
                case 1:
                    // Button 1 limits the frame to the begin/end range. For example, with begin 2
                    // and end 8 frame 9 becomes 7, and frame 0 becomes 2.
                    int tframe = MyAnimationFrameIndex;
                    if (tframe < MyAnimationBeginIndex)
                    {
                        tframe = MyAnimationBeginIndex;
                    }
                    if (tframe >= MyAnimationEndIndex)
                    {
                        tframe = MyAnimationEndIndex - 1;
                    }
                    if (MyAnimationFrameIndex != tframe)
                    {
                        MyAnimationFrameIndex = tframe;
                        // When the frame changes, its rectangle is reloaded. The range update
                        // still receives the centre taken from the previous frame's rectangle.
                        MySelectRect = GetAnimationSelectRect(MyAnimationFrameIndex);
                        UpdateAnimationImageMoveRange(MyAnimationLocation.X, MyAnimationLocation.Y);
                    }
                    break;
            }
        }

        /// <summary>
        /// Starts a position edit on the frame under the pointer (MyAnimationHoverIndex). The
        /// selection is reloaded from that frame when it differs from the current one, so the
        /// centre below belongs to the hovered frame.
        /// </summary>
        private void MouseDownAnimationMoveImagePosition()
        {
            if (MyAnimationFrameIndex != MyAnimationHoverIndex)
            {
                MySelectRect = GetAnimationSelectRect(MyAnimationHoverIndex);
            }
            MyAnimationLocation.X = MySelectRect.X + MySelectRect.Width / 2;
            MyAnimationLocation.Y = MySelectRect.Y + MySelectRect.Height / 2;
            MyMouseDownLocation.X = MyAnimationLocation.X - (MyMouseLocation.X - MyPaintImageLocation.X + MyScroll.PosX) / MyZoomSize;
            MyMouseDownLocation.Y = MyAnimationLocation.Y - (MyMouseLocation.Y - MyPaintImageLocation.Y + MyScroll.PosY) / MyZoomSize;
            // The position button chooses how the edit spreads. Button 0 only selects the hovered
            // frame and redraws, and the other buttons pass the centre to range, step, begin or
            // end updates.
            switch (MyAnimationImagePositionButtonIndex)
            {
                case 0:
                    if (MyAnimationFrameIndex != MyAnimationHoverIndex)
                    {
                        MyAnimationFrameIndex = MyAnimationHoverIndex;
                        DrawAnimationImage();
                        UpdatePaint(false);
                    }
                    break;
                // Button 1 selects the hovered frame, then pulls it into the begin/end range,
                // where the last usable index is MyAnimationEndIndex - 1.
                case 1:
                    if (MyAnimationFrameIndex != MyAnimationHoverIndex)
                    {
                        MyAnimationFrameIndex = MyAnimationHoverIndex;
                    }
                    if (MyAnimationFrameIndex < MyAnimationBeginIndex)
                    {
                        MyAnimationFrameIndex = MyAnimationBeginIndex;
                    }
                    if (MyAnimationFrameIndex >= MyAnimationEndIndex)
                    {
                        MyAnimationFrameIndex = MyAnimationEndIndex - 1;
                    }
                    UpdateAnimationImagePositionRange(MyAnimationLocation.X, MyAnimationLocation.Y);
                    break;
                case 2:
                    if (MyAnimationFrameIndex != MyAnimationHoverIndex)
                    {
                        MyAnimationFrameIndex = MyAnimationHoverIndex;
                    }
                    // Button 2 moves MyAnimationFrameStep frames from the hovered frame and clamps
                    // only in the step's direction. For example, begin 0, count 10, hover 8 and
                    // step 3 give 11, which becomes 9.
                    MyAnimationFrameIndex += MyAnimationFrameStep;
                    if (MyAnimationFrameStep > 0 && MyAnimationFrameIndex >= MyAnimationFrameBegin + MyAnimationFrameCount)
                    {
                        MyAnimationFrameIndex = MyAnimationFrameBegin + MyAnimationFrameCount - 1;
                    }
                    if (MyAnimationFrameStep < 0 && MyAnimationFrameIndex < MyAnimationFrameBegin)
                    {
                        MyAnimationFrameIndex = MyAnimationFrameBegin;
                    }
                    UpdateAnimationImagePositionStep(MyAnimationLocation.X, MyAnimationLocation.Y);
                    break;
                // Buttons 3 and 4 select the hovered frame and apply the position update from the
                // begin or end side.
                case 3:
                    if (MyAnimationFrameIndex != MyAnimationHoverIndex)
                    {
                        MyAnimationFrameIndex = MyAnimationHoverIndex;
                    }
                    UpdateAnimationImagePositionBegin(MyAnimationLocation.X, MyAnimationLocation.Y);
                    break;
                case 4:
                    if (MyAnimationFrameIndex != MyAnimationHoverIndex)
                    {
                        MyAnimationFrameIndex = MyAnimationHoverIndex;
                    }
                    UpdateAnimationImagePositionEnd(MyAnimationLocation.X, MyAnimationLocation.Y);
                    break;
            }
        }

        /// <summary>
        /// Starts a resize with the size sub-tool. The anchor is the absolute image pixel under the
        /// pointer, and a click on another frame first makes that frame current and loads its
        /// rectangle.
        /// </summary>
        private void MouseDownAnimationMoveImageSize()
        {
            MyMouseDownLocation.X = (MyMouseLocation.X - MyPaintImageLocation.X + MyScroll.PosX) / MyZoomSize;
            MyMouseDownLocation.Y = (MyMouseLocation.Y - MyPaintImageLocation.Y + MyScroll.PosY) / MyZoomSize;
            if (MyAnimationHoverIndex != MyAnimationFrameIndex)
            {
                MyAnimationFrameIndex = MyAnimationHoverIndex;
                MySelectRect = GetAnimationSelectRect(MyAnimationFrameIndex);
                // The size-all cursor is set only when the click switched frames.
                MyDevice.Cursor = Cursors.SizeAll;
                DrawAnimationImage();
                UpdatePaint(false);
            }
        }

        /// <summary>
        /// Same as MouseDownAnimationMoveImageSize for sub-tool 5, but without changing the cursor.
        /// </summary>
        private void MouseDownAnimationMoveImageItem()
        {
            MyMouseDownLocation.X = (MyMouseLocation.X - MyPaintImageLocation.X + MyScroll.PosX) / MyZoomSize;
            MyMouseDownLocation.Y = (MyMouseLocation.Y - MyPaintImageLocation.Y + MyScroll.PosY) / MyZoomSize;
            if (MyAnimationHoverIndex != MyAnimationFrameIndex)
            {
                MyAnimationFrameIndex = MyAnimationHoverIndex;
                MySelectRect = GetAnimationSelectRect(MyAnimationFrameIndex);
                DrawAnimationImage();
                UpdatePaint(false);
            }
        }

        /// <summary>
        /// Press inside the image area. Only the select tool and image sub-tool 0 start anything.
        /// </summary>
        private void MouseDownAnimationImage()
        {
            switch (MyAnimationToolIndex)
            {
                case 1:
                    MouseDownAnimationImageSelect();
                    break;
                case 2:
                    switch (MyAnimationImageToolIndex)
                    {
                        case 0:
                            MouseDownAnimationImageImageSelect();
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Press on the move region. The select tool records the pointer's offset from the
        /// selection's top-left corner so the selection can be dragged without jumping.
        /// </summary>
        private void MouseDownAnimationMove()
        {
            switch (MyAnimationToolIndex)
            {
                case 1:
                    MyMouseDownLocation.X = (MyMouseLocation.X - MyPaintImageLocation.X + MyScroll.PosX) / MyZoomSize - MySelectRect.X;
                    MyMouseDownLocation.Y = (MyMouseLocation.Y - MyPaintImageLocation.Y + MyScroll.PosY) / MyZoomSize - MySelectRect.Y;
                    UpdatePaint(false);
                    break;
                case 2:
                    switch (MyAnimationImageToolIndex)
                    {
                        case 2:
                            MouseDownAnimationMoveImageMove();
                            break;
                        case 3:
                            MouseDownAnimationMoveImagePosition();
                            break;
                        case 4:
                            MouseDownAnimationMoveImageSize();
                            break;
                        case 5:
                            MouseDownAnimationMoveImageItem();
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Entry point for mouse presses, routed by the region under the pointer. Cases that return
        /// skip the closing repaint, and cases that break, or regions not listed, fall through to
        /// it.
        /// </summary>
        private void MouseDownAnimation()
        {
            switch (MyHoverIndex)
            {
                case 0:
                    return;
                case 1:
                    MouseDownAnimationImage();
                    return;
                // Regions 3 to 6 open inline editors for X, Y, width and height at the positions
                // held in MyFieldArray. Width and height are limited to 1 to 32000.
                case 3:
                    OpenInfoValue(MyFieldArray[0].PosX, MyFieldArray[0].PosY, 0, MySelectRect.X, int.MinValue, int.MaxValue);
                    return;
                case 4:
                    OpenInfoValue(MyFieldArray[1].PosX, MyFieldArray[1].PosY, 1, MySelectRect.Y, int.MinValue, int.MaxValue);
                    return;
                case 5:
                    OpenInfoValue(MyFieldArray[2].PosX, MyFieldArray[2].PosY, 2, MySelectRect.Width, 1, 32000);
                    return;
                case 6:
                    OpenInfoValue(MyFieldArray[3].PosX, MyFieldArray[3].PosY, 3, MySelectRect.Height, 1, 32000);
                    return;
                case 7:
                    MouseDownAnimationMove();
                    return;
                // Regions 8 to 15 record the anchor used by the drag handlers. A left or top edge
                // stores the pointer minus X or Y, and a right or bottom edge stores the pointer
                // minus width or height. The grabbed rectangle is also saved so the drag can be
                // measured against it.
                case 8:
                    MyMouseDownLocation.X = (MyMouseLocation.X - MyPaintImageLocation.X + MyScroll.PosX) / MyZoomSize - MySelectRect.X;
                    MyMouseDownImageRect = MySelectRect;
                    break;
                case 9:
                    MyMouseDownLocation.Y = (MyMouseLocation.Y - MyPaintImageLocation.Y + MyScroll.PosY) / MyZoomSize - MySelectRect.Y;
                    MyMouseDownImageRect = MySelectRect;
                    break;
                case 10:
                    MyMouseDownLocation.X = (MyMouseLocation.X - MyPaintImageLocation.X + MyScroll.PosX) / MyZoomSize - MySelectRect.Width;
                    MyMouseDownImageRect = MySelectRect;
                    break;
                case 11:
                    MyMouseDownLocation.Y = (MyMouseLocation.Y - MyPaintImageLocation.Y + MyScroll.PosY) / MyZoomSize - MySelectRect.Height;
                    MyMouseDownImageRect = MySelectRect;
                    break;
                case 12:
                    MyMouseDownLocation.X = (MyMouseLocation.X - MyPaintImageLocation.X + MyScroll.PosX) / MyZoomSize - MySelectRect.X;
                    MyMouseDownLocation.Y = (MyMouseLocation.Y - MyPaintImageLocation.Y + MyScroll.PosY) / MyZoomSize - MySelectRect.Y;
                    MyMouseDownImageRect = MySelectRect;
                    break;
                case 13:
                    MyMouseDownLocation.X = (MyMouseLocation.X - MyPaintImageLocation.X + MyScroll.PosX) / MyZoomSize - MySelectRect.X;
                    MyMouseDownLocation.Y = (MyMouseLocation.Y - MyPaintImageLocation.Y + MyScroll.PosY) / MyZoomSize - MySelectRect.Height;
                    MyMouseDownImageRect = MySelectRect;
                    break;
                case 14:
                    MyMouseDownLocation.X = (MyMouseLocation.X - MyPaintImageLocation.X + MyScroll.PosX) / MyZoomSize - MySelectRect.Width;
                    MyMouseDownLocation.Y = (MyMouseLocation.Y - MyPaintImageLocation.Y + MyScroll.PosY) / MyZoomSize - MySelectRect.Y;
                    MyMouseDownImageRect = MySelectRect;
                    break;
                case 15:
                    MyMouseDownLocation.X = (MyMouseLocation.X - MyPaintImageLocation.X + MyScroll.PosX) / MyZoomSize - MySelectRect.Width;
                    MyMouseDownLocation.Y = (MyMouseLocation.Y - MyPaintImageLocation.Y + MyScroll.PosY) / MyZoomSize - MySelectRect.Height;
                    MyMouseDownImageRect = MySelectRect;
                    break;
                // The previous and next buttons step one frame, and both reach the closing
                // repaint.
                case 23:
                    MouseDownAnimationPlayLast();
                    break;
                case 24:
                    MouseDownAnimationPlayNext();
                    break;
                // Regions 29 to 31 open editors for the frame index, the range begin and the range
                // length (end minus begin), each limited to 0 to 999999.
                case 29:
                    OpenAnimationValue(0, 4, MyAnimationFrameIndex, 0, 999999);
                    return;
                case 30:
                    OpenAnimationValue(1, 5, MyAnimationBeginIndex, 0, 999999);
                    return;
                case 31:
                    OpenAnimationValue(2, 6, MyAnimationEndIndex - MyAnimationBeginIndex, 0, 999999);
                    return;
                case 32:
                    MouseDownAnimationPositionValueA();
                    return;
                case 33:
                    MouseDownAnimationPositionValueB();
                    return;
                // On press the begin and end setters ignore their result, because the closing
                // repaint runs anyway.
                case 34:
                    SetAnimationBeginIndex();
                    break;
                case 35:
                    SetAnimationEndIndex();
                    break;
                case 36:
                    MouseDownAnimationPositionSlider();
                    break;
            }
            UpdatePaint(false);
        }

        /// <summary>
        /// Handles a paste whose clipboard data was written by a paint object. Element 7 of the
        /// stored array is read as a flag. When set, a message is shown and true is returned
        /// without inserting anything.
        /// </summary>
        private bool MouseUpAnimationClipboardPaintObject()
        {
            try
            {
                // Missing data, a short array or a wrong type all throw here, and the exception is
                // swallowed so the PNG check below still runs.
                object[] source = (object[])Clipboard.GetData("TDPaintObject");
                bool image = (bool)source[7];
                if (image)
                {
                    TDMessageLineWindow.ShowInformation(MyLanguage[33], null);
                    return true;
                }
            }
            catch (Exception)
            {
            }
            // Otherwise a PNG copy in the custom format is inserted when present. False means
            // nothing was pasted.
            if (Clipboard.ContainsData("TDImagePNG"))
            {
                return MouseUpAnimationClipboardImagePNG();
            }
            return false;
        }

        /// <summary>
        /// A text object can be pasted only through its PNG copy.
        /// </summary>
        private bool MouseUpAnimationClipboardTextObject()
        {
            if (Clipboard.ContainsData("TDImagePNG"))
            {
                return MouseUpAnimationClipboardImagePNG();
            }
            return false;
        }

        /// <summary>
        /// A standard clipboard image is preferred, and the custom PNG format is the fallback.
        /// </summary>
        private bool MouseUpAnimationClipboardImageObject()
        {
            if (Clipboard.ContainsImage())
            {
                return MouseUpAnimationClipboardImage();
            }
            if (Clipboard.ContainsData("TDImagePNG"))
            {
                return MouseUpAnimationClipboardImagePNG();
            }
            return false;
        }

        /// <summary>
        /// Builds a drawing image from the clipboard bitmap and inserts it into the animation
        /// project. It returns true only when the insert completes without an exception.
        /// </summary>
        private bool MouseUpAnimationClipboardImage()
        {
            try
            {
                Bitmap source = (Bitmap)Clipboard.GetImage();
                if (source == null)
                {
                    return false;
                }
                // An image without memory is rejected before insertion, and any exception during
                // conversion or insertion makes the paste report false.
                TDDrawImage image = new TDDrawImage(source, true);
                if (image == null || !image.HasMemory)
                {
                    return false;
                }
                InsertAnimationProjectImage(image);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
    }
}
