/*
 * Renders the live preview of the shape being painted into an off-screen preview image. The four
 * shapes are a filled rounded rectangle, a filled ellipse, a rectangle outline and a
 * rounded-rectangle outline. Each method clears MyPreviewImage, then MyUsePaintAlpha,
 * MyUsePaintPreviewClipboard and MyUsePaintOver pick the path: alpha values drawn over a copy of
 * the paint image, colours looked up from MyAlphaColorArray for those alpha values, or plain
 * colours with or without that copy underneath. Within a path, MyUsePaintMultiColor and
 * MyPaintLineSize choose a single solid shape, concentric rings stepping through MyPaintAlphaArray
 * or MyPaintColorArray, or a composite built on the MyPreviewMask buffers. All methods size their
 * drawing from MyPreviewImageRect.
 */
using System.Windows.Forms;
using System.Drawing.Imaging;
using TDDraw;
using IOSystem;
using TDMedia;

namespace WelsaTro {
    /// <summary>
    /// 图片绘制控件的预览绘制部分
    /// </summary>
    public partial class WelsaTroControl : TDDrawControl {

        /// <summary>
        /// 绘制圆角矩形预览图片
        /// </summary>
        private void DrawPaintPreviewFillRoundRect() {
            // The preview buffer is cleared first, so every branch below starts from an empty
            // image on each call rather than drawing over the previous frame.
            MyPreviewImage.ClearMemory();
            // The corner sizes are read once and passed to every rounded call below. In the
            // thin-line gradient they also decide how far the rings shrink before reaching the
            // centre block.
            int sw = this.MyPaintRoundSize.Width;
            int sh = this.MyPaintRoundSize.Height;
            // Alpha mode expresses the shape as alpha values, or as colours looked up from them,
            // instead of using MyPaintColor.
            if (MyUsePaintAlpha == true) {
                // Without the clipboard preview, the paint image is copied in and alpha is drawn
                // over it. With it, nothing is copied and each alpha byte is mapped to a colour
                // through MyAlphaColorArray in the else branch.
                if (MyUsePaintPreviewClipboard == false) {
                    // Copies the paint image onto the preview surface at the negated
                    // preview-rectangle position, clipped to MyPaintImageRect, so the preview
                    // starts from the pixels under the shape.
                    this.MyPreviewSurface.DrawImageClip(MyPaintImage, 0 - MyPreviewImageRect.X, 0 - MyPreviewImageRect.Y, this.MyPaintImageRect.X, MyPaintImageRect.Y, MyPaintImageRect.Width, MyPaintImageRect.Height);
                    if (this.MyUsePaintMultiColor == true) {
                        // Mask path: the shape is turned into a mask and a separate mask image is
                        // composited through it, instead of rings being drawn.
                        if (MyShowPreviewMask == true) {
                            MyPreviewMaskMemory.ClearMemory();
                            MyPreviewMaskImage.ClearMemory();
                            // The mask buffers are rebuilt from scratch. The rounded shape is
                            // filled in opaque white over the whole preview rectangle, and
                            // DrawMaskFromColor derives MyPreviewMaskMemory from that white.
                            MyPreviewMaskSurface.FillRectangleRound(0, 0, MyPreviewImageRect.Width, MyPreviewImageRect.Height, sw, sh, 0xffffffff);
                            this.MyPreviewMaskSurface.DrawMaskFromColor(MyPreviewMaskMemory, 0xffffffff, 2);
                            // This call sits between building the mask memory and compositing, the
                            // order that all three mask branches keep.
                            this.DrawPreviewMaskImageRectRound();
                            // The alpha variant of the composite. The clipboard and colour paths
                            // use DrawImageFromMask on the same two buffers.
                            this.MyPreviewSurface.DrawImageAlphaFromMask(MyPreviewMaskImage, MyPreviewMaskMemory, 2);
                        } else {
                            // A line wider than one pixel draws a band of gradient rings around a
                            // solid centre.
                            if (this.MyPaintLineSize > 1) {
                                // ls is one less than the line width, so the loop draws ls + 1
                                // rings at insets 0 through ls. Because ls is at least 1 here, i *
                                // aa / ls never divides by zero.
                                int ls = this.MyPaintLineSize - 1;
                                int w = MyPreviewImageRect.Width;
                                int h = MyPreviewImageRect.Height;
                                // aa is the last index of the gradient array, so the array must
                                // hold at least one entry. The outermost ring uses entry 0 and the
                                // centre uses entry aa.
                                int aa = this.MyPaintAlphaArray.Length - 1;
                                // The area inside the band is filled with the innermost gradient
                                // value before the rings are stroked over its edge.
                                this.MyPreviewSurface.FillAlphaRectangleRound(ls, ls, w - ls * 2, h - ls * 2, sw, sh, this.MyPaintAlphaArray[aa]);
                                for (int i = 0; i <= ls; i++) {
                                    int x = i;
                                    int y = i;
                                    int ww = w - 2 * i;
                                    int hh = h - 2 * i;
                                    // With line width 5 (ls = 4) and 256 entries (aa = 255), rings
                                    // 0 to 4 read entries 0, 63, 127, 191 and 255, so the
                                    // innermost ring matches the centre fill.
                                    byte alpha = this.MyPaintAlphaArray[i * aa / ls];
                                    // Each ring is stroked twice: by the double-size call at inset
                                    // i, then by a plain outline one pixel further in.
                                    // Neighbouring rings therefore overlap by a pixel.
                                    this.MyPreviewSurface.DrawAlphaRectangleRoundSizeDouble(x, y, ww, hh, sw, sh, alpha);
                                    this.MyPreviewSurface.DrawAlphaRectangleRound(x + 1, y + 1, ww - 2, hh - 2, sw, sh, alpha);
                                }
                            } else {
                                // With a thin line, the gradient runs across the whole shape from
                                // its edge to a central block.
                                int w = MyPreviewImageRect.Width;
                                int h = MyPreviewImageRect.Height;
                                // ww and hh are what remains of the width and height once both
                                // corner sizes are taken off. Clamping at zero covers shapes
                                // smaller than twice the corner size.
                                int ww = MyPreviewImageRect.Width - sw * 2;
                                int hh = MyPreviewImageRect.Height - sh * 2;
                                if (ww < 0) ww = 0;
                                if (hh < 0) hh = 0;
                                int swh = ww / 2;
                                int shh = hh / 2;
                                // all is the larger half-span and sets the number of ring steps.
                                // The longer axis moves one pixel per ring, and the shorter axis
                                // is scaled so that both reach the centre together.
                                int all = (swh > shh) ? swh : shh;
                                int aa = this.MyPaintAlphaArray.Length-1;
                                // For w = 100, h = 60 and corners of 10: ww = 80, hh = 40, swh =
                                // 40 and shh = 20. The fill covers the 20x20 box at (40, 20),
                                // which is where the last ring ends.
                                this.MyPreviewSurface.FillAlphaRectangleRound(swh, shh, w - ww, h - hh, sw, sh, this.MyPaintAlphaArray[aa]);
                                // The guard comes after the fill, which does not use all. When
                                // both spans are zero, the loop runs twice at inset 0, with entry
                                // 0 and then entry aa. The fill then covers the whole rectangle
                                // because w - ww equals w.
                                if (all <= 0) all = 1;
                                for (int i = 0; i <= all; i++) {
                                    // Tracing all = 40, swh = 40 and shh = 20: i = 10 gives inset
                                    // (10, 5) and an 80x50 ring, and i = 40 gives inset (40, 20)
                                    // and a 20x20 ring.
                                    int x = i * swh / all;
                                    int y = i * shh / all;
                                    int www = w - 2 * x;
                                    int hhh = h - 2 * y;
                                    // The gradient index scales i from 0 to all onto entries 0 to
                                    // aa, so the edge takes the first entry and the centre the
                                    // last.
                                    byte alpha = this.MyPaintAlphaArray[i * aa / all];
                                    this.MyPreviewSurface.DrawAlphaRectangleRoundSizeDouble(x, y, www, hhh, sw, sh, alpha);
                                    this.MyPreviewSurface.DrawAlphaRectangleRound(x + 1, y + 1, www - 2, hhh - 2, sw, sh, alpha);
                                }
                            }
                        }
                    } else {
                        // With a single colour, the whole preview rectangle becomes one solid
                        // rounded rectangle at the flat MyPaintAlpha.
                        this.MyPreviewSurface.FillAlphaRectangleRound(0, 0, MyPreviewImageRect.Width, MyPreviewImageRect.Height, sw, sh, MyPaintAlpha);
                    }
                } else {
                    // The clipboard path has the same three cases, but no paint image is copied.
                    // Each alpha byte becomes a colour through MyAlphaColorArray, so that table
                    // needs an entry for every alpha value used.
                    if (this.MyUsePaintMultiColor == true) {
                        if (MyShowPreviewMask == true) {
                            MyPreviewMaskMemory.ClearMemory();
                            MyPreviewMaskImage.ClearMemory();
                            MyPreviewMaskSurface.FillRectangleRound(0, 0, MyPreviewImageRect.Width, MyPreviewImageRect.Height, sw, sh, 0xffffffff);
                            this.MyPreviewMaskSurface.DrawMaskFromColor(MyPreviewMaskMemory, 0xffffffff, 2);
                            this.DrawPreviewMaskImageRectRound();
                            // Plain composite here, unlike the alpha path above, because the
                            // result is colours rather than alpha.
                            this.MyPreviewSurface.DrawImageFromMask(MyPreviewMaskImage, MyPreviewMaskMemory, 2);
                        } else {
                            if (this.MyPaintLineSize > 1) {
                                int ls = this.MyPaintLineSize - 1;
                                int w = MyPreviewImageRect.Width;
                                int h = MyPreviewImageRect.Height;
                                int aa = this.MyPaintAlphaArray.Length - 1;
                                // The centre fill uses the colour for the last alpha entry, looked
                                // up the same way as each ring.
                                this.MyPreviewSurface.FillRectangleRound(ls, ls, w - ls * 2, h - ls * 2, sw, sh, this.MyAlphaColorArray[this.MyPaintAlphaArray[aa]]);
                                for (int i = 0; i <= ls; i++) {
                                    int x = i;
                                    int y = i;
                                    int ww = w - 2 * i;
                                    int hh = h - 2 * i;
                                    uint color = this.MyAlphaColorArray[this.MyPaintAlphaArray[i * aa / ls]];
                                    this.MyPreviewSurface.DrawRectangleRoundSizeDouble(x, y, ww, hh, sw, sh, color);
                                    this.MyPreviewSurface.DrawRectangleRound(x + 1, y + 1, ww - 2, hh - 2, sw, sh, color);
                                }
                            } else {
                                int w = MyPreviewImageRect.Width;
                                int h = MyPreviewImageRect.Height;
                                int ww = MyPreviewImageRect.Width - sw * 2;
                                int hh = MyPreviewImageRect.Height - sh * 2;
                                if (ww < 0) ww = 0;
                                if (hh < 0) hh = 0;
                                int swh = ww / 2;
                                int shh = hh / 2;
                                int all = (swh > shh) ? swh : shh;
                                int aa = this.MyPaintAlphaArray.Length - 1;
                                // The same centre block as the alpha version: swh and shh place
                                // it, and w - ww by h - hh sizes it.
                                this.MyPreviewSurface.FillRectangleRound(swh, shh, w - ww, h - hh, sw, sh, this.MyAlphaColorArray[this.MyPaintAlphaArray[aa]]);
                                if (all <= 0) all = 1;
                                for (int i = 0; i <= all; i++) {
                                    int x = i * swh / all;
                                    int y = i * shh / all;
                                    int www = w - 2 * x;
                                    int hhh = h - 2 * y;
                                    uint color = this.MyAlphaColorArray[this.MyPaintAlphaArray[i * aa / all]];
                                    this.MyPreviewSurface.DrawRectangleRoundSizeDouble(x, y, www, hhh, sw, sh, color);
                                    this.MyPreviewSurface.DrawRectangleRound(x + 1, y + 1, www - 2, hhh - 2, sw, sh, color);
                                }
                            }
                        }
                    } else {
                        // MyPaintAlpha is used directly as the index into MyAlphaColorArray.
                        this.MyPreviewSurface.FillRectangleRound(0, 0, MyPreviewImageRect.Width, MyPreviewImageRect.Height, sw, sh, this.MyAlphaColorArray[this.MyPaintAlpha]);
                    }
                }
            } else {
                // In colour mode, MyUsePaintOver skips the copy, so the shape is drawn onto the
                // cleared preview alone.
                if (this.MyUsePaintOver == false) {
                    this.MyPreviewSurface.DrawImageClip(MyPaintImage, 0 - MyPreviewImageRect.X, 0 - MyPreviewImageRect.Y, this.MyPaintImageRect.X, MyPaintImageRect.Y, MyPaintImageRect.Width, MyPaintImageRect.Height);
                }
                if (this.MyUsePaintMultiColor == true) {
                    if (MyShowPreviewMask == true) {
                        MyPreviewMaskMemory.ClearMemory();
                        MyPreviewMaskImage.ClearMemory();
                        MyPreviewMaskSurface.FillRectangleRound(0, 0, MyPreviewImageRect.Width, MyPreviewImageRect.Height, sw, sh, 0xffffffff);
                        this.MyPreviewMaskSurface.DrawMaskFromColor(MyPreviewMaskMemory, 0xffffffff, 2);
                        this.DrawPreviewMaskImageRectRound();
                        // The mask composite is the same as in the clipboard path. Whether the
                        // paint image lies underneath depends only on the MyUsePaintOver check
                        // above.
                        this.MyPreviewSurface.DrawImageFromMask(MyPreviewMaskImage, MyPreviewMaskMemory, 2);
                    } else {
                        if (this.MyPaintLineSize > 1) {
                            int ls = this.MyPaintLineSize - 1;
                            int w = MyPreviewImageRect.Width;
                            int h = MyPreviewImageRect.Height;
                            // Gradient steps come from MyPaintColorArray here, not the alpha
                            // table, with the same index scheme: entry 0 at the edge and the last
                            // entry at the centre.
                            int aa = this.MyPaintColorArray.Length - 1;
                            this.MyPreviewSurface.FillRectangleRound(ls, ls, w - ls * 2, h - ls * 2, sw, sh, this.MyPaintColorArray[aa]);
                            for (int i = 0; i <= ls; i++) {
                                int x = i;
                                int y = i;
                                int ww = w - 2 * i;
                                int hh = h - 2 * i;
                                uint color = this.MyPaintColorArray[i * aa / ls];
                                this.MyPreviewSurface.DrawRectangleRoundSizeDouble(x, y, ww, hh, sw, sh, color);
                                this.MyPreviewSurface.DrawRectangleRound(x + 1, y + 1, ww - 2, hh - 2, sw, sh, color);
                            }
                        } else {
                            int w = MyPreviewImageRect.Width;
                            int h = MyPreviewImageRect.Height;
                            int ww = MyPreviewImageRect.Width - sw * 2;
                            int hh = MyPreviewImageRect.Height - sh * 2;
                            if (ww < 0) ww = 0;
                            if (hh < 0) hh = 0;
                            int swh = ww / 2;
                            int shh = hh / 2;
                            int all = (swh > shh) ? swh : shh;
                            int aa = this.MyPaintColorArray.Length - 1;
                            // The centre block takes the last colour, matching the final ring of
                            // the loop below.
                            this.MyPreviewSurface.FillRectangleRound(swh, shh, w - ww, h - hh, sw, sh, this.MyPaintColorArray[aa]);
                            if (all <= 0) all = 1;
                            for (int i = 0; i <= all; i++) {
                                int x = i * swh / all;
                                int y = i * shh / all;
                                int www = w - 2 * x;
                                int hhh = h - 2 * y;
                                uint color = this.MyPaintColorArray[i * aa / all];
                                this.MyPreviewSurface.DrawRectangleRoundSizeDouble(x, y, www, hhh, sw, sh, color);
                                this.MyPreviewSurface.DrawRectangleRound(x + 1, y + 1, www - 2, hhh - 2, sw, sh, color);
                            }
                        }
                    }
                } else {
                    // MyPaintColor fills the full preview rectangle as one rounded shape.
                    this.MyPreviewSurface.FillRectangleRound(0, 0, MyPreviewImageRect.Width, MyPreviewImageRect.Height, sw, sh, MyPaintColor);
                }
            }
        }

        /// <summary>
        /// 绘制椭圆体预览图片
        /// </summary>
        private void DrawPaintPreviewFillEllipse() {
            MyPreviewImage.ClearMemory();
            // The path selection is the same as for the filled rounded rectangle, with ellipses in
            // place of rounded rectangles and no corner sizes.
            if (MyUsePaintAlpha == true) {
                if (MyUsePaintPreviewClipboard == false) {
                    this.MyPreviewSurface.DrawImageClip(MyPaintImage, 0 - MyPreviewImageRect.X, 0 - MyPreviewImageRect.Y, this.MyPaintImageRect.X, MyPaintImageRect.Y, MyPaintImageRect.Width, MyPaintImageRect.Height);
                    if (this.MyUsePaintMultiColor == true) {
                        if (MyShowPreviewMask == true) {
                            MyPreviewMaskMemory.ClearMemory();
                            MyPreviewMaskImage.ClearMemory();
                            // The ellipse mask is built the same way: a white ellipse over the
                            // whole preview rectangle, then DrawMaskFromColor on that white.
                            MyPreviewMaskSurface.FillEllipse(0, 0, MyPreviewImageRect.Width, MyPreviewImageRect.Height, 0xffffffff);
                            this.MyPreviewMaskSurface.DrawMaskFromColor(MyPreviewMaskMemory, 0xffffffff, 2);
                            this.DrawPreviewMaskImageEllipse();
                            this.MyPreviewSurface.DrawImageAlphaFromMask(MyPreviewMaskImage, MyPreviewMaskMemory, 2);
                        } else {
                            if (this.MyPaintLineSize > 1) {
                                // As before, ls is one less than the line width and at least 1,
                                // giving ls + 1 rings and a defined i * aa / ls.
                                int ls = this.MyPaintLineSize - 1;
                                int w = MyPreviewImageRect.Width;
                                int h = MyPreviewImageRect.Height;
                                int aa = this.MyPaintAlphaArray.Length - 1;
                                // The ellipse inside the band is filled with the innermost
                                // gradient value before the rings are drawn.
                                this.MyPreviewSurface.FillAlphaEllipse(ls,ls, w - ls * 2, h - ls * 2, this.MyPaintAlphaArray[aa]);
                                for (int i = 0; i <= ls; i++) {
                                    // Each ring is a single call with size argument 2 at inset i.
                                    // With width 4 (ls = 3) and 256 entries, rings 0 to 3 read
                                    // entries 0, 85, 170 and 255.
                                    this.MyPreviewSurface.DrawAlphaEllipseSize(i, i, w-2*i, h-2*i,2, this.MyPaintAlphaArray[i * aa / ls]);
                                }
                            } else {
                                int w = MyPreviewImageRect.Width;
                                int h = MyPreviewImageRect.Height;
                                // The ellipse gradient has no corner allowance and no centre fill.
                                // The half-spans are half the full width and height, so the last
                                // ring shrinks to zero size, or one pixel on odd dimensions.
                                int swh = MyPreviewImageRect.Width/2;
                                int shh = MyPreviewImageRect.Height/2;
                                int all = (swh > shh) ? swh : shh;
                                int aa = this.MyPaintAlphaArray.Length - 1;
                                if (all <= 0) all = 1;
                                // For w = 100 and h = 60: swh = 50, shh = 30 and all = 50. i = 25
                                // gives inset (25, 15) and a 50x30 ring, and i = 50 gives inset
                                // (50, 30) and a 0x0 ring.
                                for (int i = 0; i <= all; i++) {
                                    int x = i * swh / all;
                                    int y = i * shh / all;
                                    int www = w - 2 * x;
                                    int hhh = h - 2 * y;
                                    byte alpha = this.MyPaintAlphaArray[i * aa / all];
                                    this.MyPreviewSurface.DrawAlphaEllipseSize(x, y, www, hhh, 2, alpha);
                                }
                            }
                        }
                    } else {
                        // A single alpha value fills the whole ellipse.
                        this.MyPreviewSurface.FillAlphaEllipse(0, 0, MyPreviewImageRect.Width, MyPreviewImageRect.Height, MyPaintAlpha);
                    }
                } else {
                    // The clipboard path converts each alpha byte to a colour through
                    // MyAlphaColorArray and draws over the cleared preview, without copying the
                    // paint image.
                    if (this.MyUsePaintMultiColor == true) {
                        if (MyShowPreviewMask == true) {
                            MyPreviewMaskMemory.ClearMemory();
                            MyPreviewMaskImage.ClearMemory();
                            MyPreviewMaskSurface.FillEllipse(0, 0, MyPreviewImageRect.Width, MyPreviewImageRect.Height, 0xffffffff);
                            this.MyPreviewMaskSurface.DrawMaskFromColor(MyPreviewMaskMemory, 0xffffffff, 2);
                            this.DrawPreviewMaskImageEllipse();
                            this.MyPreviewSurface.DrawImageFromMask(MyPreviewMaskImage, MyPreviewMaskMemory, 2);
                        } else {
                            if (this.MyPaintLineSize > 1) {
                                int ls = this.MyPaintLineSize - 1;
                                int w = MyPreviewImageRect.Width;
                                int h = MyPreviewImageRect.Height;
                                int aa = this.MyPaintAlphaArray.Length - 1;
                                // The centre fill uses the colour for the last alpha entry, so it
                                // matches the innermost ring.
                                this.MyPreviewSurface.FillEllipse(ls, ls, w - ls * 2, h - ls * 2, this.MyAlphaColorArray[this.MyPaintAlphaArray[aa]]);
                                for (int i = 0; i <= ls; i++) {
                                    this.MyPreviewSurface.DrawEllipseSize(i, i, w - 2 * i, h - 2 * i, 2, this.MyAlphaColorArray[this.MyPaintAlphaArray[i * aa / ls]]);
                                }
                            } else {
                                int w = MyPreviewImageRect.Width;
                                int h = MyPreviewImageRect.Height;
                                int swh = MyPreviewImageRect.Width/ 2;
                                int shh = MyPreviewImageRect.Height/ 2;
                                int all = (swh > shh) ? swh : shh;
                                int aa = this.MyPaintAlphaArray.Length - 1;
                                if (all <= 0) all = 1;
                                for (int i = 0; i <= all; i++) {
                                    int x = i * swh / all;
                                    int y = i * shh / all;
                                    int www = w - 2 * x;
                                    int hhh = h - 2 * y;
                                    uint color = this.MyAlphaColorArray[this.MyPaintAlphaArray[i * aa / all]];
                                    this.MyPreviewSurface.DrawEllipseSize(x, y, www, hhh, 2, color);
                                }
                            }
                        }
                    } else {
                        // The flat alpha is mapped through MyAlphaColorArray for the single-colour
                        // ellipse.
                        this.MyPreviewSurface.FillEllipse(0, 0, MyPreviewImageRect.Width, MyPreviewImageRect.Height, this.MyAlphaColorArray[this.MyPaintAlpha]);
                    }
                }
            } else {
                // Colour mode copies the paint image first unless MyUsePaintOver is set.
                if (this.MyUsePaintOver == false) {
                    this.MyPreviewSurface.DrawImageClip(MyPaintImage, 0 - MyPreviewImageRect.X, 0 - MyPreviewImageRect.Y, this.MyPaintImageRect.X, MyPaintImageRect.Y, MyPaintImageRect.Width, MyPaintImageRect.Height);
                }
                if (this.MyUsePaintMultiColor == true) {
                    if (MyShowPreviewMask == true) {
                        MyPreviewMaskMemory.ClearMemory();
                        MyPreviewMaskImage.ClearMemory();
                        MyPreviewMaskSurface.FillEllipse(0, 0, MyPreviewImageRect.Width, MyPreviewImageRect.Height, 0xffffffff);
                        this.MyPreviewMaskSurface.DrawMaskFromColor(MyPreviewMaskMemory, 0xffffffff, 2);
                        this.DrawPreviewMaskImageEllipse();
                        this.MyPreviewSurface.DrawImageFromMask(MyPreviewMaskImage, MyPreviewMaskMemory, 2);
                    } else {
                        if (this.MyPaintLineSize > 1) {
                            int ls = this.MyPaintLineSize - 1;
                            int w = MyPreviewImageRect.Width;
                            int h = MyPreviewImageRect.Height;
                            int aa = this.MyPaintColorArray.Length - 1;
                            // Colour mode takes gradient steps from MyPaintColorArray, with the
                            // last entry at the centre.
                            this.MyPreviewSurface.FillEllipse(ls, ls, w - ls * 2, h - ls * 2, this.MyPaintColorArray[aa]);
                            for (int i = 0; i <= ls; i++) {
                                this.MyPreviewSurface.DrawEllipseSize(i, i,w - 2 * i, h - 2 * i, 2, this.MyPaintColorArray[i * aa / ls]);
                            }
                        } else {
                            int w = MyPreviewImageRect.Width;
                            int h = MyPreviewImageRect.Height;
                            // The half-spans cover the whole ellipse because ellipses have no
                            // corner sizes to subtract.
                            int swh = MyPreviewImageRect.Width/ 2;
                            int shh = MyPreviewImageRect.Height/ 2;
                            int all = (swh > shh) ? swh : shh;
                            int aa = this.MyPaintColorArray.Length - 1;
                            if (all <= 0) all = 1;
                            for (int i = 0; i <= all; i++) {
                                int x = i * swh / all;
                                int y = i * shh / all;
                                int www = w - 2 * x;
                                int hhh = h - 2 * y;
                                uint color = this.MyPaintColorArray[i * aa / all];
                                this.MyPreviewSurface.DrawEllipseSize(x, y, www, hhh, 2,color);
                            }
                        }
                    }
                } else {
                    // A single colour fills the whole preview ellipse.
                    this.MyPreviewSurface.FillEllipse(0, 0, MyPreviewImageRect.Width, MyPreviewImageRect.Height, MyPaintColor);
                }
            }
        }

        /// <summary>
        /// 绘制矩形预览图片
        /// </summary>
        private void DrawPaintPreviewRect() {
            MyPreviewImage.ClearMemory();
            // Here ls is the full line width, with one ring per pixel. This differs from the
            // filled shapes, which use one less.
            int ls = this.MyPaintLineSize;
            if (MyUsePaintAlpha == true) {
                if (MyUsePaintPreviewClipboard == false) {
                    this.MyPreviewSurface.DrawImageClip(MyPaintImage, 0 - MyPreviewImageRect.X, 0 - MyPreviewImageRect.Y, this.MyPaintImageRect.X, MyPaintImageRect.Y, MyPaintImageRect.Width, MyPaintImageRect.Height);
                    // Gradient rings apply only when the line is wider than one pixel. A
                    // multi-colour setting with width 1 falls through to a single outline at
                    // MyPaintAlpha.
                    if (this.MyUsePaintMultiColor == true && ls > 1) {
                        // aa is the array length, not the last index. aa * i / ls for i below ls
                        // stays under aa: width 4 with 256 entries gives 0, 64, 128 and 192, so
                        // the last entry is never used.
                        int aa = this.MyPaintAlphaArray.Length;
                        for (int i = 0; i < ls; i++) {                            
                            // Ring i is inset by i on every side, so the rings sit one pixel apart
                            // and together form a band ls pixels wide.
                            this.MyPreviewSurface.DrawAlphaRectangle(i, i, MyPreviewImageRect.Width - i * 2, MyPreviewImageRect.Height - i * 2, this.MyPaintAlphaArray[aa * i / ls]);
                        }
                    } else {
                        if (ls > 1) {
                            for (int i = 0; i < ls; i++) {
                                this.MyPreviewSurface.DrawAlphaRectangle(i, i, MyPreviewImageRect.Width - i * 2, MyPreviewImageRect.Height - i * 2, MyPaintAlpha);
                            }
                        } else {
                            // A width of 1 or less, zero and negative included, draws one outline
                            // along the edge of the preview rectangle.
                            this.MyPreviewSurface.DrawAlphaRectangle(0, 0, MyPreviewImageRect.Width, MyPreviewImageRect.Height, this.MyPaintAlpha);
                        }
                    }
                } else {
                    // The clipboard path uses the same ring layout, with each alpha entry turned
                    // into a colour through MyAlphaColorArray and no paint image underneath.
                    if (this.MyUsePaintMultiColor == true && ls > 1) {
                        int aa = this.MyPaintAlphaArray.Length;
                        for (int i = 0; i < ls; i++) {
                            this.MyPreviewSurface.DrawRectangle(i, i, MyPreviewImageRect.Width - i * 2, MyPreviewImageRect.Height - i * 2, this.MyAlphaColorArray[this.MyPaintAlphaArray[aa * i / ls]]);
                        }
                    } else {
                        // The colour is resolved once outside the loop because every ring shares
                        // it.
                        uint color = this.MyAlphaColorArray[this.MyPaintAlpha];
                        if (ls > 1) {
                            for (int i = 0; i < ls; i++) {
                                this.MyPreviewSurface.DrawRectangle(i, i, MyPreviewImageRect.Width - i * 2, MyPreviewImageRect.Height - i * 2, color);
                            }
                        } else {
                            this.MyPreviewSurface.DrawRectangle(0, 0, MyPreviewImageRect.Width, MyPreviewImageRect.Height, color);
                        }
                    }
                }
            } else if (this.MyUsePaintOver == false) {
                // Colour mode with the paint image underneath. The final else branch draws the
                // same rings on the cleared preview only.
                this.MyPreviewSurface.DrawImageClip(MyPaintImage, 0 - MyPreviewImageRect.X, 0 - MyPreviewImageRect.Y, this.MyPaintImageRect.X, MyPaintImageRect.Y, MyPaintImageRect.Width, MyPaintImageRect.Height);
                if (this.MyUsePaintMultiColor == true && ls > 1) {
                    // The length-based index here also yields entries 0 up to just below the array
                    // length, one step per ring.
                    int aa = this.MyPaintColorArray.Length;
                    for (int i = 0; i < ls; i++) {
                        this.MyPreviewSurface.DrawRectangle(i, i, MyPreviewImageRect.Width - i * 2, MyPreviewImageRect.Height - i * 2, this.MyPaintColorArray[aa * i / ls]);
                    }
                } else {
                    if (ls > 1) {
                        for (int i = 0; i < ls; i++) {
                            this.MyPreviewSurface.DrawRectangle(i, i, MyPreviewImageRect.Width - i * 2, MyPreviewImageRect.Height - i * 2, MyPaintColor);
                        }
                    } else {
                        this.MyPreviewSurface.DrawRectangle(0, 0, MyPreviewImageRect.Width, MyPreviewImageRect.Height, MyPaintColor);
                    }
                }
            } else {
                // MyUsePaintOver is set here, so the same rings are drawn without copying the
                // paint image.
                if (this.MyUsePaintMultiColor == true && ls > 1) {
                    int aa = this.MyPaintColorArray.Length;
                    for (int i = 0; i < ls; i++) {
                        this.MyPreviewSurface.DrawRectangle(i, i, MyPreviewImageRect.Width - i * 2, MyPreviewImageRect.Height - i * 2, this.MyPaintColorArray[aa * i / ls]);
                    }
                } else {
                    if (ls > 1) {
                        for (int i = 0; i < ls; i++) {
                            this.MyPreviewSurface.DrawRectangle(i, i, MyPreviewImageRect.Width - i * 2, MyPreviewImageRect.Height - i * 2, MyPaintColor);
                        }
                    } else {
                        this.MyPreviewSurface.DrawRectangle(0, 0, MyPreviewImageRect.Width, MyPreviewImageRect.Height, MyPaintColor);
                    }
                }
            }
        }

        /// <summary>
        /// 绘制圆角矩形预览图片
        /// </summary>
        private void DrawPaintPreviewRoundRect() {
            MyPreviewImage.ClearMemory();
            // As with the plain rectangle, ls is the full line width and each ring is one pixel
            // further in.
            int ls = this.MyPaintLineSize;
            // The corner sizes are shared by every ring, so inner rings keep the same corner size
            // as the outer edge.
            int sw = this.MyPaintRoundSize.Width;
            int sh = this.MyPaintRoundSize.Height;
            if (MyUsePaintAlpha == true) {
                if (MyUsePaintPreviewClipboard == false) {
                    this.MyPreviewSurface.DrawImageClip(MyPaintImage, 0 - MyPreviewImageRect.X, 0 - MyPreviewImageRect.Y, this.MyPaintImageRect.X, MyPaintImageRect.Y, MyPaintImageRect.Width, MyPaintImageRect.Height);
                    // With width 4 and 256 entries, the rings read entries 0, 64, 128 and 192.
                    if (this.MyUsePaintMultiColor == true && ls > 1) {
                        int aa = this.MyPaintAlphaArray.Length;
                        for (int i = 0; i < ls; i++) {
                            // The innermost ring is drawn with the single outline and every outer
                            // ring with the double-size one.
                            if (i == ls - 1) {
                                this.MyPreviewSurface.DrawAlphaRectangleRound(i, i, MyPreviewImageRect.Width - i * 2, MyPreviewImageRect.Height - i * 2, sw, sh, this.MyPaintAlphaArray[aa * i / ls]);
                            } else {
                                this.MyPreviewSurface.DrawAlphaRectangleRoundSizeDouble(i, i, MyPreviewImageRect.Width - i * 2, MyPreviewImageRect.Height - i * 2, sw, sh, this.MyPaintAlphaArray[aa * i / ls]);
                            }
                        }
                    } else {
                        if (ls > 1) {
                            for (int i = 0; i < ls; i++) {
                                if (i == ls - 1) {
                                    this.MyPreviewSurface.DrawAlphaRectangleRound(i, i, MyPreviewImageRect.Width - i * 2, MyPreviewImageRect.Height - i * 2, sw, sh, MyPaintAlpha);
                                } else {
                                    this.MyPreviewSurface.DrawAlphaRectangleRoundSizeDouble(i, i, MyPreviewImageRect.Width - i * 2, MyPreviewImageRect.Height - i * 2, sw, sh, MyPaintAlpha);
                                }
                            }
                        } else {
                            // A width of 1 or less draws one rounded outline along the preview
                            // edge.
                            this.MyPreviewSurface.DrawAlphaRectangleRound(0, 0, MyPreviewImageRect.Width, MyPreviewImageRect.Height, sw, sh, this.MyPaintAlpha);
                        }
                    }
                } else {
                    if (this.MyUsePaintMultiColor == true && ls > 1) {
                        // Only this branch reduces the width by one before looping. Width 5 draws
                        // 4 rings at insets 0 to 3 with entries 0, 64, 128 and 192 of 256, and
                        // width 2 draws one single outline at inset 0 with entry 0. The ls > 1
                        // test ran before the decrement, so ls stays at least 1.
                        ls--;
                        int aa = this.MyPaintAlphaArray.Length;
                        for (int i = 0; i < ls; i++) {
                            if (i == ls - 1) {
                                this.MyPreviewSurface.DrawRectangleRound(i, i, MyPreviewImageRect.Width - i * 2, MyPreviewImageRect.Height - i * 2, sw, sh, this.MyAlphaColorArray[this.MyPaintAlphaArray[aa * i / ls]]);
                            } else {
                                this.MyPreviewSurface.DrawRectangleRoundSizeDouble(i, i, MyPreviewImageRect.Width - i * 2, MyPreviewImageRect.Height - i * 2, sw, sh, this.MyAlphaColorArray[this.MyPaintAlphaArray[aa * i / ls]]);
                            }
                        }
                    } else {
                        // The flat alpha is mapped to a colour once, and every ring in this branch
                        // uses it.
                        uint color = this.MyAlphaColorArray[this.MyPaintAlpha];
                        if (ls > 1) {
                            for (int i = 0; i < ls; i++) {
                                if (i == ls - 1) {
                                    this.MyPreviewSurface.DrawRectangleRound(i, i, MyPreviewImageRect.Width - i * 2, MyPreviewImageRect.Height - i * 2, sw, sh, color);
                                } else {
                                    this.MyPreviewSurface.DrawRectangleRoundSizeDouble(i, i, MyPreviewImageRect.Width - i * 2, MyPreviewImageRect.Height - i * 2, sw, sh, color);
                                }
                            }
                        } else {
                            this.MyPreviewSurface.DrawRectangleRound(0, 0, MyPreviewImageRect.Width, MyPreviewImageRect.Height, sw, sh, color);
                        }
                    }
                }
            } else if (this.MyUsePaintOver == false) {
                // Colour mode copies the paint image first, then draws the rounded rings over it.
                this.MyPreviewSurface.DrawImageClip(MyPaintImage, 0 - MyPreviewImageRect.X, 0 - MyPreviewImageRect.Y, this.MyPaintImageRect.X, MyPaintImageRect.Y, MyPaintImageRect.Width, MyPaintImageRect.Height);
                if (this.MyUsePaintMultiColor == true && ls > 1) {
                    // The ring count is the full width and the index is length-based, so the
                    // colours stop one step short of the last entry.
                    int aa = this.MyPaintColorArray.Length;
                    for (int i = 0; i < ls; i++) {
                        if (i == ls - 1) {
                            this.MyPreviewSurface.DrawRectangleRound(i, i, MyPreviewImageRect.Width - i * 2, MyPreviewImageRect.Height - i * 2, sw, sh, this.MyPaintColorArray[aa * i / ls]);
                        } else {
                            this.MyPreviewSurface.DrawRectangleRoundSizeDouble(i, i, MyPreviewImageRect.Width - i * 2, MyPreviewImageRect.Height - i * 2, sw, sh, this.MyPaintColorArray[aa * i / ls]);
                        }
                    }
                } else {
                    if (ls > 1) {
                        for (int i = 0; i < ls; i++) {
                            if (i == ls - 1) {
                                this.MyPreviewSurface.DrawRectangleRound(i, i, MyPreviewImageRect.Width - i * 2, MyPreviewImageRect.Height - i * 2, sw, sh, MyPaintColor);
                            } else {
                                this.MyPreviewSurface.DrawRectangleRoundSizeDouble(i, i, MyPreviewImageRect.Width - i * 2, MyPreviewImageRect.Height - i * 2, sw, sh, MyPaintColor);
                            }
                        }
                    } else {
                        this.MyPreviewSurface.DrawRectangleRound(0, 0, MyPreviewImageRect.Width, MyPreviewImageRect.Height, sw, sh, MyPaintColor);
                    }
                }
            } else {
                // MyUsePaintOver is set here, so the rounded rings are drawn on the cleared
                // preview without the paint image.
                if (this.MyUsePaintMultiColor == true && ls > 1) {
                    int aa = this.MyPaintColorArray.Length;
                    for (int i = 0; i < ls; i++) {
                        if (i == ls - 1) {
                            this.MyPreviewSurface.DrawRectangleRound(i, i, MyPreviewImageRect.Width - i * 2, MyPreviewImageRect.Height - i * 2, sw, sh, this.MyPaintColorArray[aa * i / ls]);
                        } else {
                            this.MyPreviewSurface.DrawRectangleRoundSizeDouble(i, i, MyPreviewImageRect.Width - i * 2, MyPreviewImageRect.Height - i * 2, sw, sh, this.MyPaintColorArray[aa * i / ls]);
                        }
                    }
                } else {
                    if (ls > 1) {
                        for (int i = 0; i < ls; i++) {
                            if (i == ls - 1) {
                                this.MyPreviewSurface.DrawRectangleRound(i, i, MyPreviewImageRect.Width - i * 2, MyPreviewImageRect.Height - i * 2, sw, sh, MyPaintColor);
                            } else {
                                this.MyPreviewSurface.DrawRectangleRoundSizeDouble(i, i, MyPreviewImageRect.Width - i * 2, MyPreviewImageRect.Height - i * 2, sw, sh, MyPaintColor);
                            }
                        }
                    } else {
                        // A width of 1 or less draws a single rounded outline in MyPaintColor
                        // around the whole preview rectangle.
                        this.MyPreviewSurface.DrawRectangleRound(0, 0, MyPreviewImageRect.Width, MyPreviewImageRect.Height, sw, sh, MyPaintColor);
                    }
                }
            }
        }
    }
}
