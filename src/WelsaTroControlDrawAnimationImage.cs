/*
 * Renders the animation editor's timeline bar and canvas. DrawAnimationPositionImage paints the
 * bar background onto MyAnimationSurface with per-frame time marks or sound spans, and
 * DrawAnimationTime repaints one frame's mark there. DrawAnimationPosition draws
 * MyAnimationPositionImage to the control and overlays shadows, readouts, the step band, the
 * current-frame cursor, sliders and a button. DrawAnimationImage composites every visible image
 * group at the current frame onto MyPaintSurface and times itself, and DrawAnimationImageSelect
 * outlines the selected and hovered groups on the zoomed, scrolled canvas. The bar methods share
 * one mapping from frame index to pixel, built from MyAnimationFrameBegin and
 * MyAnimationFrameCount.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using TDDraw;
using TDDrawUser;
using TDMedia;
using TDMediaPlayer;

namespace WelsaTro
{
    // 动画绘制的画面
    public partial class WelsaTroControl : TDDrawControl
    {
        // 动画画面
        private void DrawAnimationPosition()
        {
            // Draws the timeline bar onto the control from the slots of
            // MyAnimationPositionFieldArray. Slots 0, 1 and 2 are numeric readouts, 8 is the bar
            // itself, 5 and 6 are slider images and 9 is a button. Every slot except 8 is drawn
            // only when Visible; the bar is drawn unconditionally.
            TDField TempField;

            // 绘制当前时间
            TempField = this.MyAnimationPositionFieldArray[0];
            if (TempField.Visible == true)
            {
                // The current frame's readout uses the Between tone of the hover color. The begin
                // and length readouts use MyAnimationBackColor instead.
                this.DrawAnimationValue(this.MyAnimationFrameIndex, TempField.PosX, TempField.PosY, TempField.Width, this.MyButtonDrawColorHover.Between);
            }

            // 绘制起始时间
            TempField = this.MyAnimationPositionFieldArray[1];
            if (TempField.Visible == true)
            {
                this.DrawAnimationValue(this.MyAnimationBeginIndex, TempField.PosX, TempField.PosY, TempField.Width, this.MyAnimationBackColor);
            }

            // 绘制结束时间
            TempField = this.MyAnimationPositionFieldArray[2];
            if (TempField.Visible == true)
            {
                // This slot shows the span from the begin index to the end index, not the end
                // index itself. For example, begin 10 and end 70 show 60.
                this.DrawAnimationValue(this.MyAnimationEndIndex - this.MyAnimationBeginIndex, TempField.PosX, TempField.PosY, TempField.Width, this.MyAnimationBackColor);
            }

            // 绘制底部
            TempField = this.MyAnimationPositionFieldArray[8];
            // Two strips are drawn in one fixed color before the bar image. One runs down the
            // right edge, shifted down by the shadow's Y and MyButtonShadowLocation.X wide. The
            // other runs along the bottom edge, shifted right by the shadow's X and
            // MyButtonShadowLocation.Y tall. Together they form an L offset from the bar by
            // MyButtonShadowLocation.
            this.FillRectangleAlpha(TempField.Right, TempField.PosY + this.MyButtonShadowLocation.Y, this.MyButtonShadowLocation.X, TempField.Height, 0x20000000);
            this.FillRectangleAlpha(TempField.PosX + this.MyButtonShadowLocation.X, TempField.Bottom, TempField.Width - this.MyButtonShadowLocation.X, this.MyButtonShadowLocation.Y, 0x20000000);
            // Blits the stored bar image at the field's top-left corner. Everything after this
            // line in the method is drawn over it.
            this.DrawImage(this.MyAnimationPositionImage, TempField.PosX, TempField.PosY);

            // Left pixel of the current frame on the bar. The inner width (field width minus one
            // border on each side) is split evenly over MyAnimationFrameCount frames, so that
            // count must be nonzero. Example: width 420, border 10, count 100, begin 0 and index
            // 25 give 25 * 400 / 100 = 100, plus PosX + 10. Integer division truncates, so
            // neighbouring frames can share a pixel when frames outnumber pixels.
            int TempPositinX = (this.MyAnimationFrameIndex - this.MyAnimationFrameBegin) * (TempField.Width - this.MyAnimationBarBorder * 2) / this.MyAnimationFrameCount + TempField.PosX + this.MyAnimationBarBorder;

            // 显示分步进度
            if (this.MyShowAnimationStep == true)
            {
                // A non-negative MyAnimationFrameStep shades the frames behind the cursor; a
                // negative one shades frames ahead of it. Vertically the band runs from below the
                // slider strip and border down to just above the bottom border.
                if (this.MyAnimationFrameStep >= 0)
                {
                    // The band starts at index minus step; for example, step 5 at index 25 starts
                    // at frame 20. The start is clamped to the bar's inner left edge, so a step
                    // reaching before MyAnimationFrameBegin does not spill left.
                    int StepPositinX = (this.MyAnimationFrameIndex - this.MyAnimationFrameStep - this.MyAnimationFrameBegin) * (TempField.Width - this.MyAnimationBarBorder * 2) / this.MyAnimationFrameCount + TempField.PosX + this.MyAnimationBarBorder;
                    if (StepPositinX < TempField.PosX + this.MyAnimationBarBorder) StepPositinX = TempField.PosX + this.MyAnimationBarBorder;
                    // The width is the cursor's left edge minus the clamped start. At the first
                    // frame both are equal, so the band has zero width.
                    this.FillRectangle(StepPositinX, TempField.PosY + this.MyAnimationSliderHeight + this.MyBorderSize, TempPositinX - StepPositinX, TempField.Height - this.MyAnimationSliderHeight - this.MyBorderSize * 2, 0xFFD8E8FF);
                }
                else
                {
                    // With a negative step, index minus step lies ahead of the cursor; for
                    // example, step -5 at index 25 maps frame 30. The position is clamped so that
                    // it plus MyAnimationFrameWidth stays inside the inner right edge.
                    int StepPositinX = (this.MyAnimationFrameIndex - this.MyAnimationFrameStep - this.MyAnimationFrameBegin) * (TempField.Width - this.MyAnimationBarBorder * 2) / this.MyAnimationFrameCount + TempField.PosX + this.MyAnimationBarBorder;
                    if (StepPositinX + this.MyAnimationFrameWidth > TempField.Right - this.MyAnimationBarBorder) StepPositinX = TempField.Right - this.MyAnimationBarBorder - this.MyAnimationFrameWidth;
                    // The band begins just past the cursor (its left edge plus
                    // MyAnimationFrameWidth). Its width is the mapped step position minus the
                    // cursor's left edge.
                    this.FillRectangle(TempPositinX + this.MyAnimationFrameWidth, TempField.PosY + this.MyAnimationSliderHeight + this.MyBorderSize, StepPositinX - TempPositinX, TempField.Height - this.MyAnimationSliderHeight - this.MyBorderSize * 2, 0xFFD8E8FF);
                }
            }

            // Left pixel of the next frame, so the cursor box spans exactly one frame's share of
            // the bar. With the earlier example, frame 26 maps to 104, giving a box 4 pixels wide.
            int TempPositinX2 = (this.MyAnimationFrameIndex + 1 - this.MyAnimationFrameBegin) * (TempField.Width - this.MyAnimationBarBorder * 2) / this.MyAnimationFrameCount + TempField.PosX + this.MyAnimationBarBorder;
            // When MyAnimationFrameWidth is 1, a single filled bar MyBorderSize wide marks the
            // frame. Otherwise an outlined box from this frame to the next is drawn with
            // MyBorderSize edges. Both start below the slider strip.
            if (this.MyAnimationFrameWidth == 1)
            {
                this.FillRectangle(TempPositinX, TempField.PosY + this.MyAnimationSliderHeight, this.MyBorderSize, TempField.Height - this.MyAnimationSliderHeight, this.MyAnimationPositionColor);
            }
            else
            {
                this.DrawBorderLine(TempPositinX, TempField.PosY + this.MyAnimationSliderHeight, TempPositinX2 - TempPositinX, TempField.Height - this.MyAnimationSliderHeight, this.MyBorderSize, this.MyBorderSize, this.MyBorderSize, this.MyBorderSize, this.MyAnimationPositionColor);
            }

            // 绘制拉杆
            TempField = this.MyAnimationPositionFieldArray[5];
            if (TempField.Visible == true)
            {
                // The slider images at slots 5 and 6 are drawn with transparency and moved down by
                // MyBorderSize. The slot 6 image is also moved left by MyBorderSize.
                this.DrawImageTransparent(this.MyAnimationSliderImage, TempField.PosX, TempField.PosY + this.MyBorderSize);
            }
            TempField = this.MyAnimationPositionFieldArray[6];
            if (TempField.Visible == true)
            {
                this.DrawImageTransparent(this.MyAnimationSliderImage, TempField.PosX - this.MyBorderSize, TempField.PosY + this.MyBorderSize);
            }

            TempField = this.MyAnimationPositionFieldArray[9];
            if (TempField.Visible == true)
            {
                // The button at slot 9 passes its selection state and ID to DrawButtonImage, along
                // with a fixed value of 44.
                this.DrawButtonImage(TempField.Select, TempField.ID, TempField.PosX, TempField.PosY, 44);
            }
        }
        // 绘制模式图片
        private void DrawAnimationPositionImage()
        {
            // Paints the bar background onto MyAnimationSurface in coordinates local to the bar,
            // with the origin at its top-left corner. It returns without drawing anything when
            // MyAnimationPositionImage is null.
            if (this.MyAnimationPositionImage == null) return;

            // Top is the first row inside the inner border, below the slider strip.
            int Top = this.MyAnimationSliderHeight + this.MyBorderSize;
            // Width is the same inner width the frame-to-pixel mapping divides; Height covers the
            // bar below the slider strip.
            int Width = this.MyAnimationPositionFieldArray[8].Width - this.MyAnimationBarBorder * 2;
            int Height = this.MyAnimationBarHeight - this.MyAnimationSliderHeight;
            // The fill goes first, then the inner outline, then an outline round the whole bar, so
            // both outlines stay visible over the fill.
            this.MyAnimationSurface.FillRectangle(this.MyAnimationBarBorder, this.MyAnimationSliderHeight, Width, Height, this.MyButtonDrawColorHover.Between);
            this.MyAnimationSurface.DrawBorderLine(this.MyAnimationBarBorder, this.MyAnimationSliderHeight, Width, Height, this.MyBorderSize, this.MyBorderSize, this.MyBorderSize, this.MyBorderSize, this.MyButtonDrawColor.End);
            this.MyAnimationSurface.DrawBorderLine(0, 0, Width + this.MyAnimationBarBorder * 2, this.MyAnimationBarHeight, this.MyBorderSize, this.MyBorderSize, this.MyBorderSize, this.MyBorderSize, this.MyButtonDrawColor.End);

            // Only tool index 0 (time marks) and tool index 3 (sound spans) add marks. Any other
            // index keeps just the filled, outlined background.
            switch (this.MyAnimationToolIndex)
            {
                case 0:
                    {
                        // The background is already painted, so returning here when
                        // MyShowAnimationTime is false leaves a plain bar.
                        if (this.MyShowAnimationTime == false) return;
                        // Height shrinks by two borders so that the marks, which start at Top,
                        // stop above the inner bottom border.
                        Height -= this.MyBorderSize * 2;
                        int TempFrameWidth = this.MyAnimationFrameWidth;
                        // Each of the MyAnimationFrameCount visible frames reads
                        // MyAnimationTimeArray at MyAnimationFrameBegin + i. The array must
                        // therefore reach index MyAnimationFrameBegin + MyAnimationFrameCount - 1.
                        for (int i = 0; i < this.MyAnimationFrameCount; i++)
                        {
                            // Same mapping as the cursor, but local to the bar. For example, Width
                            // 400, count 100, border 10 and i = 25 give x = 25 * 400 / 100 + 10 =
                            // 110.
                            int LineX = i * Width / this.MyAnimationFrameCount + this.MyAnimationBarBorder;
                            int Time = MyAnimationTimeArray[this.MyAnimationFrameBegin + i];
                            // Values above 32 get one color, values above 16 up to 32 get another,
                            // and values of 16 or less get no mark. A frame width of 1 draws a
                            // one-pixel vertical line; any other width draws a rectangle
                            // MyAnimationFrameWidth wide.
                            if (Time > 32)
                            {
                                if (TempFrameWidth == 1)
                                {
                                    this.MyAnimationSurface.DrawLineY(LineX, Top, Height, 0xFFFFE0E0);
                                }
                                else
                                {
                                    this.MyAnimationSurface.FillRectangle(LineX, Top, TempFrameWidth, Height, 0xFFFFE0E0);
                                }
                            }
                            else if (Time > 16)
                            {
                                if (TempFrameWidth == 1)
                                {
                                    this.MyAnimationSurface.DrawLineY(LineX, Top, Height, 0xFFE0F0FF);
                                }
                                else
                                {
                                    this.MyAnimationSurface.FillRectangle(LineX, Top, TempFrameWidth, Height, 0xFFE0F0FF);
                                }
                            }
                        }
                    }
                    return;
                case 3:
                    // Sound spans are drawn only when a sound is selected and MyShowAnimationSound
                    // is true. Otherwise only the background remains.
                    if (this.MyAnimationSelectSound != null)
                    {
                        if (this.MyShowAnimationSound == false) return;
                        Height -= this.MyBorderSize * 2;
                        TDAnimateSoundMemory TempMemory = MyAnimationSelectSound.Memory;
                        // LastLineX holds the x where the open span began, or -1 when no span is
                        // open.
                        int LastLineX = -1;
                        for (int i = 0; i < this.MyAnimationFrameCount; i++)
                        {
                            // One sound-memory value is read per visible frame. A value of 0 or
                            // more with no span open opens one at this frame's x. A value of 0 or
                            // less with a span open closes and draws it, then -1 leaves no span
                            // open while any other non-positive value opens a new span at the same
                            // x. Positive values while a span is open just extend it.
                            int TempValue = TempMemory.GetValue(this.MyAnimationFrameBegin + i);
                            if (TempValue >= 0 && LastLineX == -1)
                            {
                                LastLineX = i * Width / this.MyAnimationFrameCount + this.MyAnimationBarBorder;
                            }
                            else if (TempValue <= 0 && LastLineX != -1)
                            {
                                // Example with Width 400, border 10, 8 frames (50 pixels each) and
                                // values 0,1,1,0,1,-1. Frame 0 opens a span at 10. Frame 3 closes
                                // it at 160, draws 150 pixels, and reopens at 160. Frame 5 closes
                                // at 260, draws 100 pixels, and leaves no span open.
                                int NewLineX = i * Width / this.MyAnimationFrameCount + this.MyAnimationBarBorder;
                                int SoundWidth = NewLineX - LastLineX;
                                // A span whose ends map to the same x is still drawn 1 pixel wide.
                                if (SoundWidth < 1) SoundWidth = 1;
                                this.MyAnimationSurface.FillRectangle(LastLineX, Top, SoundWidth, Height, 0xFFE0F0FF);
                                this.MyAnimationSurface.DrawBorderLine(LastLineX, Top, SoundWidth, Height, this.MyBorderSize, this.MyBorderSize, this.MyBorderSize, this.MyBorderSize, 0xFF8090FF);
                                if (TempValue == -1)
                                {
                                    LastLineX = -1;
                                }
                                else
                                {
                                    LastLineX = i * Width / this.MyAnimationFrameCount + this.MyAnimationBarBorder;
                                }
                            }
                        }
                        // A span still open after the last frame runs to the inner right edge,
                        // Width + MyAnimationBarBorder, and is again at least 1 pixel wide.
                        if (LastLineX != -1)
                        {
                            int NewLineX = Width + this.MyAnimationBarBorder - LastLineX;
                            if (NewLineX < 1) NewLineX = 1;
                            this.MyAnimationSurface.FillRectangle(LastLineX, Top, NewLineX, Height, 0xFFE0F0FF);
                            this.MyAnimationSurface.DrawBorderLine(LastLineX, Top, NewLineX, Height, this.MyBorderSize, this.MyBorderSize, this.MyBorderSize, this.MyBorderSize, 0xFF8090FF);
                            LastLineX = -1;
                        }
                    }
                    return;
            }
        }
        // 绘制画面播放时间
        private void DrawAnimationTime(int FrameIndex)
        {
            // Repaints a single frame's time mark onto MyAnimationSurface with the same geometry
            // and thresholds as tool 0 in DrawAnimationPositionImage, without a full redraw.
            // Height here already excludes both borders, matching the reduced Height used there.
            int Width = this.MyAnimationPositionFieldArray[8].Width - this.MyAnimationBarBorder * 2;
            int Height = this.MyAnimationBarHeight - this.MyAnimationSliderHeight - this.MyBorderSize * 2;
            int Top = this.MyAnimationSliderHeight + this.MyBorderSize;

            // FrameIndex is absolute. It is offset by MyAnimationFrameBegin to find x, but
            // MyAnimationTimeArray is read directly at FrameIndex. Neither MyShowAnimationTime nor
            // the tool index is checked here.
            int LineX = (FrameIndex - this.MyAnimationFrameBegin) * Width / this.MyAnimationFrameCount + this.MyAnimationBarBorder;
            int TempFrameWidth = this.MyAnimationFrameWidth;
            int Time = MyAnimationTimeArray[FrameIndex];
            // As in the full redraw, values of 16 or less draw nothing, and a frame width of 1
            // draws a line instead of a rectangle.
            if (Time > 32)
            {
                if (TempFrameWidth == 1)
                {
                    this.MyAnimationSurface.DrawLineY(LineX, Top, Height, 0xFFFFE0E0);
                }
                else
                {
                    this.MyAnimationSurface.FillRectangle(LineX, Top, TempFrameWidth, Height, 0xFFFFE0E0);
                }
            }
            else if (Time > 16)
            {
                if (TempFrameWidth == 1)
                {
                    this.MyAnimationSurface.DrawLineY(LineX, Top, Height, 0xFFE0F0FF);
                }
                else
                {
                    this.MyAnimationSurface.FillRectangle(LineX, Top, TempFrameWidth, Height, 0xFFE0F0FF);
                }
            }
        }
        
        // 绘制动画画面
        private void DrawAnimationImage()
        {
            // Composites the current frame onto MyPaintSurface and stores the elapsed
            // IOSystem.IOTime.MilliTicks in MyAnimationDrawTime.
            long BeginTime = IOSystem.IOTime.MilliTicks;
            // The frame index is read once, so every group is drawn at the same frame.
            int TempIndex = this.MyAnimationFrameIndex;
            // A MyImageColor of 0 clears MyPaintImage's memory; any other value fills it with that
            // color before the groups are drawn.
            if (MyImageColor == 0)
            {
                this.MyPaintImage.ClearMemory();
            }
            else
            {
                this.MyPaintImage.FillColor(MyImageColor);
            }
            // Groups are drawn in ImageGroupList order, so later groups are drawn over earlier
            // ones. Hidden groups are skipped.
            foreach (TDAnimationImageGroup Group in MyAnimationMain.ImageGroupList)
            {
                if (Group.Visible == false) continue;
                // The group's memory supplies this frame's value. Its Type picks how the image is
                // placed and sized, and ImageMode picks plain, transparent or alpha drawing. An
                // ImageMode other than those three draws nothing.
                TDAnimateMemoryValue Value = Group.Memory.GetValue(TempIndex);
                TDAnimationImage Image = Group.ImageItem;
                switch (Value.Type)
                {
                    case TDAnimateDataType.None:
                        break;
                    // Normal draws the whole image at its own size at the value's position, cast
                    // to int.
                    case TDAnimateDataType.Normal:
                        switch (Image.ImageMode)
                        {
                            case TDDrawMode.Normal:
                                this.MyPaintSurface.DrawImage(Image.Image, (int)Value.PosX, (int)Value.PosY);
                                break;
                            case TDDrawMode.Transparent:
                                this.MyPaintSurface.DrawImageTransparent(Image.Image, (int)Value.PosX, (int)Value.PosY);
                                break;
                            case TDDrawMode.Alpha:
                                this.MyPaintSurface.DrawImageAlpha(Image.Image, (int)Value.PosX, (int)Value.PosY);
                                break;
                        }
                        break;
                    // Scale, QualityScale and HighQuality stretch the whole image to Value.Width
                    // by Value.Height. They use the Fast, Quality and HighQuality draw families
                    // respectively, and HighQuality passes the full source rectangle explicitly.
                    case TDAnimateDataType.Scale:
                        switch (Image.ImageMode)
                        {
                            case TDDrawMode.Normal:
                                this.MyPaintSurface.DrawImageFast(Image.Image, (int)Value.PosX, (int)Value.PosY, (int)Value.Width, (int)Value.Height);
                                break;
                            case TDDrawMode.Transparent:
                                this.MyPaintSurface.DrawImageFastTransparent(Image.Image, (int)Value.PosX, (int)Value.PosY, (int)Value.Width, (int)Value.Height);
                                break;
                            case TDDrawMode.Alpha:
                                this.MyPaintSurface.DrawImageFastAlpha(Image.Image, (int)Value.PosX, (int)Value.PosY, (int)Value.Width, (int)Value.Height);
                                break;
                        }
                        break;
                    case TDAnimateDataType.QualityScale:
                        switch (Image.ImageMode)
                        {
                            case TDDrawMode.Normal:
                                this.MyPaintSurface.DrawImageQuality(TDDrawMode.Normal, (int)Value.PosX, (int)Value.PosY, (int)Value.Width, (int)Value.Height, Image.Image);
                                break;
                            case TDDrawMode.Transparent:
                                this.MyPaintSurface.DrawImageQualityTransparent((int)Value.PosX, (int)Value.PosY, (int)Value.Width, (int)Value.Height, Image.Image, 0);
                                break;
                            case TDDrawMode.Alpha:
                                this.MyPaintSurface.DrawImageQualityAlpha((int)Value.PosX, (int)Value.PosY, (int)Value.Width, (int)Value.Height, Image.Image);
                                break;
                        }
                        break;
                    case TDAnimateDataType.HighQuality:
                        switch (Image.ImageMode)
                        {
                            case TDDrawMode.Normal:
                                this.MyPaintSurface.DrawImageHighQuality((int)Value.PosX, (int)Value.PosY, (int)Value.Width, (int)Value.Height, Image.Image, 0, 0, Image.Image.Width, Image.Image.Height);
                                break;
                            case TDDrawMode.Transparent:
                                this.MyPaintSurface.DrawImageHighQualityTransparent((int)Value.PosX, (int)Value.PosY, (int)Value.Width, (int)Value.Height, Image.Image, 0, 0, Image.Image.Width, Image.Image.Height);
                                break;
                            case TDDrawMode.Alpha:
                                this.MyPaintSurface.DrawImageHighQualityAlpha((int)Value.PosX, (int)Value.PosY, (int)Value.Width, (int)Value.Height, Image.Image, 0, 0, Image.Image.Width, Image.Image.Height);
                                break;
                        }
                        break;
                    // The Frame kinds treat the image as a horizontal strip of cells, each
                    // ItemWidth wide and full image height, and Value.Index picks the cell. For
                    // example, ItemWidth 32 and Index 3 read from source x 96. Frame draws the
                    // cell unscaled.
                    case TDAnimateDataType.Frame:
                        switch (Image.ImageMode)
                        {
                            case TDDrawMode.Normal:
                                this.MyPaintSurface.DrawImage((int)Value.PosX, (int)Value.PosY, Image.ItemWidth, Image.Image.Height, Image.Image, Image.ItemWidth * Value.Index, 0);
                                break;
                            case TDDrawMode.Transparent:
                                this.MyPaintSurface.DrawImageTransparent((int)Value.PosX, (int)Value.PosY, Image.ItemWidth, Image.Image.Height, Image.Image, Image.ItemWidth * Value.Index, 0);
                                break;
                            case TDDrawMode.Alpha:
                                this.MyPaintSurface.DrawImageAlpha((int)Value.PosX, (int)Value.PosY, Image.ItemWidth, Image.Image.Height, Image.Image, Image.ItemWidth * Value.Index, 0);
                                break;
                        }
                        break;
                    // FrameScale, FrameQualityScale and FrameHighQuality stretch the chosen cell
                    // to Value.Width by Value.Height.
                    case TDAnimateDataType.FrameScale:
                        switch (Image.ImageMode)
                        {
                            case TDDrawMode.Normal:
                                this.MyPaintSurface.DrawImageFast((int)Value.PosX, (int)Value.PosY, (int)Value.Width, (int)Value.Height, Image.Image, Image.ItemWidth * Value.Index, 0, Image.ItemWidth, Image.Image.Height);
                                break;
                            case TDDrawMode.Transparent:
                                this.MyPaintSurface.DrawImageFastTransparent((int)Value.PosX, (int)Value.PosY, (int)Value.Width, (int)Value.Height, Image.Image, Image.ItemWidth * Value.Index, 0, Image.ItemWidth, Image.Image.Height);
                                break;
                            case TDDrawMode.Alpha:
                                this.MyPaintSurface.DrawImageFastAlpha((int)Value.PosX, (int)Value.PosY, (int)Value.Width, (int)Value.Height, Image.Image, Image.ItemWidth * Value.Index, 0, Image.ItemWidth, Image.Image.Height);
                                break;
                        }
                        break;
                    case TDAnimateDataType.FrameQualityScale:
                        switch (Image.ImageMode)
                        {
                            case TDDrawMode.Normal:
                                // For Normal and Transparent the quality draw takes the mode as an
                                // argument; only Alpha calls a separate method.
                                this.MyPaintSurface.DrawImageQuality(TDDrawMode.Normal, (int)Value.PosX, (int)Value.PosY, (int)Value.Width, (int)Value.Height, Image.Image, Image.ItemWidth * Value.Index, 0, Image.ItemWidth, Image.Image.Height);
                                break;
                            case TDDrawMode.Transparent:
                                this.MyPaintSurface.DrawImageQuality(TDDrawMode.Transparent, (int)Value.PosX, (int)Value.PosY, (int)Value.Width, (int)Value.Height, Image.Image, Image.ItemWidth * Value.Index, 0, Image.ItemWidth, Image.Image.Height);
                                break;
                            case TDDrawMode.Alpha:
                                this.MyPaintSurface.DrawImageQualityAlpha((int)Value.PosX, (int)Value.PosY, (int)Value.Width, (int)Value.Height, Image.Image, Image.ItemWidth * Value.Index, 0, Image.ItemWidth, Image.Image.Height);
                                break;
                        }
                        break;
                    case TDAnimateDataType.FrameHighQuality:
                        switch (Image.ImageMode)
                        {
                            case TDDrawMode.Normal:
                                this.MyPaintSurface.DrawImageHighQuality((int)Value.PosX, (int)Value.PosY, (int)Value.Width, (int)Value.Height, Image.Image, Image.ItemWidth * Value.Index, 0, Image.ItemWidth, Image.Image.Height);
                                break;
                            case TDDrawMode.Transparent:
                                this.MyPaintSurface.DrawImageHighQualityTransparent((int)Value.PosX, (int)Value.PosY, (int)Value.Width, (int)Value.Height, Image.Image, Image.ItemWidth * Value.Index, 0, Image.ItemWidth, Image.Image.Height);
                                break;
                            case TDDrawMode.Alpha:
                                this.MyPaintSurface.DrawImageHighQualityAlpha((int)Value.PosX, (int)Value.PosY, (int)Value.Width, (int)Value.Height, Image.Image, Image.ItemWidth * Value.Index, 0, Image.ItemWidth, Image.Image.Height);
                                break;
                        }
                        break;
                }
            }
            // Timing is taken after all groups, so it covers the clear and every group's draw.
            MyAnimationDrawTime = (int)(IOSystem.IOTime.MilliTicks - BeginTime);
        }
        // 绘制画面选择的组
        private void DrawAnimationImageSelect()
        {
            // Outlines the selected groups on the canvas, then the hovered group. A
            // MyAnimationHoverIndex of -1 means nothing is hovered; any other value must be a
            // valid index into ImageGroupList.
            TDAnimationImageGroup HoverItem = this.MyAnimationHoverIndex == -1 ? null : this.MyAnimationMain.ImageGroupList[this.MyAnimationHoverIndex];
            int Zoom = this.MyZoomSize;

            // 绘制选择的组
            if (this.MyAnimationSelectList.Count > 0)
            {
                // A group's canvas pixel is the image location minus the scroll, plus its position
                // times Zoom. For example, location 20, scroll 100, PosX 60 and Zoom 4 give 20 -
                // 100 + 240 = 160.
                int OffsetX = this.MyPaintImageLocation.X - this.MyScroll.PosX;
                int OffsetY = this.MyPaintImageLocation.Y - this.MyScroll.PosY;
                int TempIndex = this.MyAnimationFrameIndex;
                // There are two outline sizings. With grid lines shown and zoom above 1, each
                // outline's right and bottom edges sit MyGridLineSize pixels further in than
                // without grid lines.
                if (this.MyShowGridLines == true && Zoom > 1)
                {
                    foreach (TDAnimationImageGroup Group in MyAnimationSelectList)
                    {
                        // The hovered group is skipped here, so its outline comes only from the
                        // hover block below, drawn last.
                        if (Group == HoverItem) continue;
                        TDAnimateMemoryValue Value = Group.Memory.GetValue(TempIndex);
                        TDAnimationImage Image = Group.ImageItem;

                        // The outlined size depends on Type. None uses ItemWidth when the image
                        // has cells and Width otherwise; Normal uses the image's Width; Frame uses
                        // ItemWidth; every scaled kind uses the value's own Width and Height. The
                        // three unscaled cases use the image's Height.
                        switch (Value.Type)
                        {
                            case TDAnimateDataType.None:
                                if (this.MyGridLineSize == 1)
                                {
                                    if (Image.HasItem == true)
                                    {
                                        // With one grid line, the rectangle starts 1 pixel out and
                                        // is 1 pixel larger, so its far edge lands at position
                                        // plus size.
                                        this.DrawRectangleSelectColorAlpha(OffsetX + Value.PosX * Zoom - 1, OffsetY + Value.PosY * Zoom - 1, Image.ItemWidth * Zoom + 1, Image.Height * Zoom + 1, this.MyAnimationSelectLightColor, this.MyAnimationSelectDarkColor);
                                    }
                                    else
                                    {
                                        this.DrawRectangleSelectColorAlpha(OffsetX + Value.PosX * Zoom - 1, OffsetY + Value.PosY * Zoom - 1, Image.Width * Zoom + 1, Image.Height * Zoom + 1, this.MyAnimationSelectLightColor, this.MyAnimationSelectDarkColor);
                                    }
                                }
                                else
                                {
                                    // Each ring i moves one pixel further out on the left and top,
                                    // and its far edge lies at position plus size plus i minus
                                    // MyGridLineSize. With MyGridLineSize 3, the near edges run
                                    // from 1 to 3 pixels outside, and the far edges run from 2
                                    // pixels inside to exactly position plus size.
                                    for (int i = 1; i <= this.MyGridLineSize; i++)
                                    {
                                        if (Image.HasItem == true)
                                        {
                                            this.DrawRectangleSelectColorAlpha(OffsetX + Value.PosX * Zoom - i, OffsetY + Value.PosY * Zoom - i, Image.ItemWidth * Zoom + i * 2 - MyGridLineSize, Image.Height * Zoom + i * 2 - MyGridLineSize, this.MyAnimationSelectLightColor, this.MyAnimationSelectDarkColor);
                                        }
                                        else
                                        {
                                            this.DrawRectangleSelectColorAlpha(OffsetX + Value.PosX * Zoom - i, OffsetY + Value.PosY * Zoom - i, Image.Width * Zoom + i * 2 - MyGridLineSize, Image.Height * Zoom + i * 2 - MyGridLineSize, this.MyAnimationSelectLightColor, this.MyAnimationSelectDarkColor);
                                        }
                                    }
                                }
                                break;
                            case TDAnimateDataType.Normal:
                                if (this.MyGridLineSize == 1)
                                {
                                    this.DrawRectangleSelectColorAlpha(OffsetX + Value.PosX * Zoom - 1, OffsetY + Value.PosY * Zoom - 1, Image.Width * Zoom + 1, Image.Height * Zoom + 1, this.MyAnimationSelectLightColor, this.MyAnimationSelectDarkColor);
                                }
                                else
                                {
                                    for (int i = 1; i <= this.MyGridLineSize; i++)
                                    {
                                        this.DrawRectangleSelectColorAlpha(OffsetX + Value.PosX * Zoom - i, OffsetY + Value.PosY * Zoom - i, Image.Width * Zoom + i * 2 - MyGridLineSize, Image.Height * Zoom + i * 2 - MyGridLineSize, this.MyAnimationSelectLightColor, this.MyAnimationSelectDarkColor);
                                    }
                                }
                                break;
                            case TDAnimateDataType.Frame:
                                if (this.MyGridLineSize == 1)
                                {
                                    this.DrawRectangleSelectColorAlpha(OffsetX + Value.PosX * Zoom - 1, OffsetY + Value.PosY * Zoom - 1, Image.ItemWidth * Zoom + 1, Image.Height * Zoom + 1, this.MyAnimationSelectLightColor, this.MyAnimationSelectDarkColor);
                                }
                                else
                                {
                                    for (int i = 1; i <= this.MyGridLineSize; i++)
                                    {
                                        this.DrawRectangleSelectColorAlpha(OffsetX + Value.PosX * Zoom - i, OffsetY + Value.PosY * Zoom - i, Image.ItemWidth * Zoom + i * 2 - MyGridLineSize, Image.Height * Zoom + i * 2 - MyGridLineSize, this.MyAnimationSelectLightColor, this.MyAnimationSelectDarkColor);
                                    }
                                }
                                break;
                            default:
                                if (this.MyGridLineSize == 1)
                                {
                                    this.DrawRectangleSelectColorAlpha(OffsetX + Value.PosX * Zoom - 1, OffsetY + Value.PosY * Zoom - 1, Value.Width * Zoom + 1, Value.Height * Zoom + 1, this.MyAnimationSelectLightColor, this.MyAnimationSelectDarkColor);
                                }
                                else
                                {
                                    for (int i = 1; i <= this.MyGridLineSize; i++)
                                    {
                                        this.DrawRectangleSelectColorAlpha(OffsetX + Value.PosX * Zoom - i, OffsetY + Value.PosY * Zoom - i, Value.Width * Zoom + i * 2 - MyGridLineSize, Value.Height * Zoom + i * 2 - MyGridLineSize, this.MyAnimationSelectLightColor, this.MyAnimationSelectDarkColor);
                                    }
                                }
                                break;
                        }
                    }
                }
                else
                {
                    // Without grid lines, or at zoom 1, each ring i lies a full i pixels outside
                    // on every side, so the size grows by 2i.
                    foreach (TDAnimationImageGroup Group in MyAnimationSelectList)
                    {
                        // 不显示当前的高亮组件
                        if (Group == HoverItem) continue;
                        TDAnimateMemoryValue Value = Group.Memory.GetValue(TempIndex);
                        TDAnimationImage Image = Group.ImageItem;

                        switch (Value.Type)
                        {
                            case TDAnimateDataType.None:
                                if (this.MyGridLineSize == 1)
                                {
                                    if (Image.HasItem == true)
                                    {
                                        // With a single line, the rectangle starts 1 pixel out and
                                        // is 2 pixels wider and taller, giving a one-pixel border
                                        // all round.
                                        this.DrawRectangleSelectColorAlpha(OffsetX + Value.PosX * Zoom - 1, OffsetY + Value.PosY * Zoom - 1, Image.ItemWidth * Zoom + 2, Image.Height * Zoom + 2, this.MyAnimationSelectLightColor, this.MyAnimationSelectDarkColor);
                                    }
                                    else
                                    {
                                        this.DrawRectangleSelectColorAlpha(OffsetX + Value.PosX * Zoom - 1, OffsetY + Value.PosY * Zoom - 1, Image.Width * Zoom + 2, Image.Height * Zoom + 2, this.MyAnimationSelectLightColor, this.MyAnimationSelectDarkColor);
                                    }
                                }
                                else
                                {
                                    // For example, MyGridLineSize 2 draws rings 1 and 2 pixels
                                    // outside the group on all four sides.
                                    for (int i = 1; i <= this.MyGridLineSize; i++)
                                    {
                                        if (Image.HasItem == true)
                                        {
                                            this.DrawRectangleSelectColorAlpha(OffsetX + Value.PosX * Zoom - i, OffsetY + Value.PosY * Zoom - i, Image.ItemWidth * Zoom + i * 2, Image.Height * Zoom + i * 2, this.MyAnimationSelectLightColor, this.MyAnimationSelectDarkColor);
                                        }
                                        else
                                        {
                                            this.DrawRectangleSelectColorAlpha(OffsetX + Value.PosX * Zoom - i, OffsetY + Value.PosY * Zoom - i, Image.Width * Zoom + i * 2, Image.Height * Zoom + i * 2, this.MyAnimationSelectLightColor, this.MyAnimationSelectDarkColor);
                                        }
                                    }
                                }
                                break;
                            case TDAnimateDataType.Normal:
                                if (this.MyGridLineSize == 1)
                                {
                                    this.DrawRectangleSelectColorAlpha(OffsetX + Value.PosX * Zoom - 1, OffsetY + Value.PosY * Zoom - 1, Image.Width * Zoom + 2, Image.Height * Zoom + 2, this.MyAnimationSelectLightColor, this.MyAnimationSelectDarkColor);
                                }
                                else
                                {
                                    for (int i = 1; i <= this.MyGridLineSize; i++)
                                    {
                                        this.DrawRectangleSelectColorAlpha(OffsetX + Value.PosX * Zoom - i, OffsetY + Value.PosY * Zoom - i, Image.Width * Zoom + i * 2, Image.Height * Zoom + i * 2, this.MyAnimationSelectLightColor, this.MyAnimationSelectDarkColor);
                                    }
                                }
                                break;
                            case TDAnimateDataType.Frame:
                                if (this.MyGridLineSize == 1)
                                {
                                    this.DrawRectangleSelectColorAlpha(OffsetX + Value.PosX * Zoom - 1, OffsetY + Value.PosY * Zoom - 1, Image.ItemWidth * Zoom + 2, Image.Height * Zoom + 2, this.MyAnimationSelectLightColor, this.MyAnimationSelectDarkColor);
                                }
                                else
                                {
                                    for (int i = 1; i <= this.MyGridLineSize; i++)
                                    {
                                        this.DrawRectangleSelectColorAlpha(OffsetX + Value.PosX * Zoom - i, OffsetY + Value.PosY * Zoom - i, Image.ItemWidth * Zoom + i * 2, Image.Height * Zoom + i * 2, this.MyAnimationSelectLightColor, this.MyAnimationSelectDarkColor);
                                    }
                                }
                                break;
                            default:
                                if (this.MyGridLineSize == 1)
                                {
                                    this.DrawRectangleSelectColorAlpha(OffsetX + Value.PosX * Zoom - 1, OffsetY + Value.PosY * Zoom - 1, Value.Width * Zoom + 2, Value.Height * Zoom + 2, this.MyAnimationSelectLightColor, this.MyAnimationSelectDarkColor);
                                }
                                else
                                {
                                    for (int i = 1; i <= this.MyGridLineSize; i++)
                                    {
                                        this.DrawRectangleSelectColorAlpha(OffsetX + Value.PosX * Zoom - i, OffsetY + Value.PosY * Zoom - i, Value.Width * Zoom + i * 2, Value.Height * Zoom + i * 2, this.MyAnimationSelectLightColor, this.MyAnimationSelectDarkColor);
                                    }
                                }
                                break;
                        }
                    }
                }
            }

            //绘制画面的高亮组
            if (HoverItem == null) return;
            // The hovered group uses MyAnimationHoverRect, which is already in canvas pixels, so
            // no offset or zoom is applied. The ring sizing follows the same grid and non-grid
            // rules as the selection.
            if (this.MyShowGridLines == true && Zoom > 1)
            {
                // A hovered group that is also selected is outlined in the hover colors. A hovered
                // group that is not selected uses the select colors.
                if (HoverItem.Select == true)
                {
                    if (this.MyGridLineSize == 1)
                    {
                        this.DrawRectangleSelectColorAlpha(this.MyAnimationHoverRect.X - 1, this.MyAnimationHoverRect.Y - 1, this.MyAnimationHoverRect.Width + 1, this.MyAnimationHoverRect.Height + 1, this.MyAnimationHoverLightColor, this.MyAnimationHoverDarkColor);
                    }
                    else
                    {
                        for (int i = 1; i <= this.MyGridLineSize; i++)
                        {
                            this.DrawRectangleSelectColorAlpha(this.MyAnimationHoverRect.X - i, this.MyAnimationHoverRect.Y - i, this.MyAnimationHoverRect.Width + i * 2 - MyGridLineSize, this.MyAnimationHoverRect.Height + i * 2 - MyGridLineSize, this.MyAnimationHoverLightColor, this.MyAnimationHoverDarkColor);
                        }
                    }
                }
                else
                {
                    if (this.MyGridLineSize == 1)
                    {
                        this.DrawRectangleSelectColorAlpha(this.MyAnimationHoverRect.X - 1, this.MyAnimationHoverRect.Y - 1, this.MyAnimationHoverRect.Width + 1, this.MyAnimationHoverRect.Height + 1, this.MyAnimationSelectLightColor, this.MyAnimationSelectDarkColor);
                    }
                    else
                    {
                        for (int i = 1; i <= this.MyGridLineSize; i++)
                        {
                            this.DrawRectangleSelectColorAlpha(this.MyAnimationHoverRect.X - i, this.MyAnimationHoverRect.Y - i, this.MyAnimationHoverRect.Width + i * 2 - MyGridLineSize, this.MyAnimationHoverRect.Height + i * 2 - MyGridLineSize, this.MyAnimationSelectLightColor, this.MyAnimationSelectDarkColor);
                        }
                    }
                }
            }
            else
            {
                // Non-grid sizing again: a one-line outline grows by 2 pixels, and ring i grows by
                // 2i, centred on MyAnimationHoverRect.
                if (HoverItem.Select == true)
                {
                    if (this.MyGridLineSize == 1)
                    {
                        this.DrawRectangleSelectColorAlpha(this.MyAnimationHoverRect.X - 1, this.MyAnimationHoverRect.Y - 1, this.MyAnimationHoverRect.Width + 2, this.MyAnimationHoverRect.Height + 2, this.MyAnimationHoverLightColor, this.MyAnimationHoverDarkColor);
                    }
                    else
                    {
                        for (int i = 1; i <= this.MyGridLineSize; i++)
                        {
                            this.DrawRectangleSelectColorAlpha(this.MyAnimationHoverRect.X - i, this.MyAnimationHoverRect.Y - i, this.MyAnimationHoverRect.Width + i * 2, this.MyAnimationHoverRect.Height + i * 2, this.MyAnimationHoverLightColor, this.MyAnimationHoverDarkColor);
                        }
                    }
                }
                else
                {
                    if (this.MyGridLineSize == 1)
                    {
                        this.DrawRectangleSelectColorAlpha(this.MyAnimationHoverRect.X - 1, this.MyAnimationHoverRect.Y - 1, this.MyAnimationHoverRect.Width + 2, this.MyAnimationHoverRect.Height + 2, this.MyAnimationSelectLightColor, this.MyAnimationSelectDarkColor);
                    }
                    else
                    {
                        for (int i = 1; i <= this.MyGridLineSize; i++)
                        {
                            this.DrawRectangleSelectColorAlpha(this.MyAnimationHoverRect.X - i, this.MyAnimationHoverRect.Y - i, this.MyAnimationHoverRect.Width + i * 2, this.MyAnimationHoverRect.Height + i * 2, this.MyAnimationSelectLightColor, this.MyAnimationSelectDarkColor);
                        }
                    }
                }
            }
        }
    }
}
