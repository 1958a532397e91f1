/*
 * Routes the control's paint, mouse, wheel, auto-scroll and clipboard events to per-display
 * handlers chosen by MyDisplayIndex (0 to 5). It also exposes the public update methods the host
 * calls to change project, setting, paint and image state. Most update methods change fields,
 * rebuild derived rectangles or preview images, then call UpdatePaint(false) to redraw, and
 * several raise UpdateEvent so listeners learn what changed. OnMouseDown sets the shared flags
 * MyMouseDown and MyMouseDownRight; OnMouseMoveDown reads them while dragging and OnMouseUp clears
 * them. A right-button drag pans through MyScroll, and the wheel switches between zoom 1 and
 * MyZoomMax while keeping the image point under the cursor fixed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TDDraw;
using TDDrawUser;

namespace WelsaTro
{
    public partial class WelsaTroControl : TDDrawControl
    {
        #region Event Virtual Function
        /// <summary>
        /// Each MyDisplayIndex value from 0 to 5 has its own draw routine; any other value draws
        /// nothing.
        /// </summary>
        protected override void OnPaint()
        {
            switch (MyDisplayIndex)
            {
                case 0:
                    DrawProject();
                    break;
                case 1:
                    DrawSetting();
                    break;
                case 2:
                    DrawPaint();
                    break;
                case 3:
                    DrawImage();
                    break;
                case 4:
                    DrawText();
                    break;
                case 5:
                    DrawAnimation();
                    break;
            }
        }
        /// <summary>
        /// Activated is passed through unchanged to the handler for the current display.
        /// </summary>
        protected override void OnMouseMove(bool Activated)
        {
            switch (MyDisplayIndex)
            {
                case 0:
                    MouseMoveProject(Activated);
                    break;
                case 1:
                    MouseMoveSetting(Activated);
                    break;
                case 2:
                    MouseMovePaint(Activated);
                    break;
                case 3:
                    MouseMoveImage(Activated);
                    break;
                case 4:
                    MouseMoveText(Activated);
                    break;
                case 5:
                    MouseMoveAnimation(Activated);
                    break;
            }
        }
        protected override void OnMouseLeave()
        {
            switch (MyDisplayIndex)
            {
                case 0:
                    MouseLeaveProject();
                    break;
                case 1:
                    MouseLeaveSetting();
                    break;
                case 2:
                    MouseLeavePaint();
                    break;
                case 3:
                    MouseLeaveImage();
                    break;
                case 4:
                    MouseLeaveText();
                    break;
                case 5:
                    MouseLeaveAnimation();
                    break;
            }
        }
        /// <summary>
        /// With no paint image loaded, neither dragging nor panning happens. A left drag goes to
        /// the display handler, and otherwise a right drag pans the view.
        /// </summary>
        protected override void OnMouseMoveDown()
        {
            if (MyPaintImage == null) return;
            if (MyMouseDown)
            {
                switch (MyDisplayIndex)
                {
                    case 0:
                        MouseMoveDownProject();
                        break;
                    case 1:
                        MouseMoveDownSetting();
                        break;
                    case 2:
                        MouseMoveDownPaint();
                        break;
                    case 3:
                        MouseMoveDownImage();
                        break;
                    case 4:
                        MouseMoveDownText();
                        break;
                    case 5:
                        MouseMoveDownAnimation();
                        break;
                }
            }
            else
            {
                if (!MyMouseDownRight) return;
                // MyMouseDownLocation holds the press point plus the scroll offset at press time
                // (see OnMouseDown), so subtracting the current mouse position gives an absolute
                // scroll. Example: pressed at X=100 with PosX=40 stores 140; when the mouse
                // reaches 90, PosX becomes 50, so the content follows the cursor.
                MyScroll.PosX = (MyMouseDownLocation.X - MyMouseLocation.X);
                MyScroll.PosY = (MyMouseDownLocation.Y - MyMouseLocation.Y);
                UpdatePaint(false);
            }
        }
        /// <summary>
        /// A press is handled only when Button equals MyMouseButton. A left press sets MyMouseDown
        /// before dispatching, so the display handlers and OnMouseMoveDown already see a drag in
        /// progress.
        /// </summary>
        protected override void OnMouseDown(MouseButtons Button)
        {
            switch (Button)
            {
                case MouseButtons.Left:
                    if (MyMouseButton != MouseButtons.Left)
                    {
                        return;
                    }
                    MyMouseDown = true;
                    TDTipWindow.HideTip();
                    switch (MyDisplayIndex)
                    {
                        case 0:
                            MouseDownProject();
                            break;
                        case 1:
                            MouseDownSetting();
                            break;
                        case 2:
                            MouseDownPaint();
                            break;
                        case 3:
                            MouseDownImage();
                            break;
                        case 4:
                            MouseDownText();
                            break;
                        case 5:
                            MouseDownAnimation();
                            break;
                    }
                    break;
                // Panning needs a paint image, so a right press without one is ignored and
                // MyMouseDownRight stays false.
                case MouseButtons.Right:
                    if (MyPaintImage == null)
                    {
                        return;
                    }
                    if (MyMouseButton != MouseButtons.Right)
                    {
                        return;
                    }
                    MyMouseDownRight = true;
                    // The anchor is stored in content coordinates by adding the current scroll;
                    // OnMouseMoveDown relies on this to compute PosX and PosY by one subtraction.
                    MyMouseDownLocation = MyMouseLocation;
                    MyMouseDownLocation.X += MyScroll.PosX;
                    MyMouseDownLocation.Y += MyScroll.PosY;
                    // The SizeAll cursor marks the panning mode until the release resets the hover
                    // state.
                    MyDevice.Cursor = Cursors.SizeAll;
                    break;
            }
        }
        /// <summary>
        /// Button is not consulted here, so any release ends an active left drag. MyMouseDown is
        /// cleared before dispatch, so the MouseUp handlers run with no drag flagged.
        /// </summary>
        protected override void OnMouseUp(MouseButtons Button)
        {
            if (MyMouseDown)
            {
                MyMouseDown = false;
                switch (MyDisplayIndex)
                {
                    case 0:
                        MouseUpProject();
                        break;
                    case 1:
                        MouseUpSetting();
                        break;
                    case 2:
                        MouseUpPaint();
                        break;
                    case 3:
                        MouseUpImage();
                        break;
                    case 4:
                        MouseUpText();
                        break;
                    case 5:
                        MouseUpAnimation();
                        break;
                }
            }
            else
            {
                // Ending a right drag only takes effect while panning is active and an image is
                // loaded.
                if (!MyMouseDownRight) return;
                if (MyPaintImage == null) return;
                MyMouseDownRight = false;
                // Clearing MyHoverIndex and re-running OnMouseMove(false) recomputes hover from
                // scratch after the pan.
                MyHoverIndex = 0;
                OnMouseMove(false);
            }
        }
        /// <summary>
        /// Zoom has only two levels, 1 and MyZoomMax. A negative delta zooms in and a positive
        /// delta zooms out; a second wheel step in the same direction returns early. The wheel is
        /// ignored during a left drag.
        /// </summary>
        protected override void OnMouseWheelY()
        {
            if (MyPaintImage == null) return;
            if (MyMouseDown) return;
            if (MyMouseWheelYDelta < 0)
            {
                if (MyZoomSize == MyZoomMax) return;
            }
            else
            {
                if (MyZoomSize == 1) return;
            }
            if (MyZoomSize == 1)
            {
                // Scroll plus mouse minus image location gives the cursor's offset inside the
                // displayed image, and scaling it gives the same point in zoomed pixels. Example:
                // PosX=0, image X=20, mouse X=120, MyZoomMax=4 gives 100 unzoomed, so
                // MyScrollLocation.X=400.
                MyScrollLocation.X = ((MyScroll.PosX - MyPaintImageLocation.X + MyMouseLocation.X) * MyZoomMax);
                MyScrollLocation.Y = ((MyScroll.PosY - MyPaintImageLocation.Y + MyMouseLocation.Y) * MyZoomMax);
                MyZoomSize = MyZoomMax;
            }
            else
            {
                // Zooming out divides by the current zoom, and integer division truncates: an
                // offset of 403 at zoom 4 gives 101 after adding nothing, and 401 gives 100.
                MyScrollLocation.X = ((MyScroll.PosX - MyPaintImageLocation.X + MyMouseLocation.X) / MyZoomSize);
                MyScrollLocation.Y = ((MyScroll.PosY - MyPaintImageLocation.Y + MyMouseLocation.Y) / MyZoomSize);
                MyZoomSize = 1;
            }
            // OnResize is called after MyZoomSize changes and before MyPaintImageLocation is read
            // again on the next two lines.
            OnResize();
            // Subtracting the cursor's distance from the image origin puts the stored image point
            // back under the cursor. Continuing the example with an image X of 0 after resizing,
            // 400 + (0 - 120) = 280, and 280 + 120 - 0 = 400.
            MyScrollLocation.X += (MyPaintImageLocation.X - MyMouseLocation.X);
            MyScrollLocation.Y += (MyPaintImageLocation.Y - MyMouseLocation.Y);
            UpdateScroll();
            if (UpdateEvent != null)
            {
                UpdateEvent(WelsaTroUpdate.ImageZoom);
            }
            // Hover is reset and recomputed because the content under the cursor changed with the
            // zoom.
            MyHoverIndex = 0;
            OnMouseMove(false);
            UpdatePaint(false);
        }
        /// <summary>
        /// Auto-scroll repeats the drag handler of displays 1 to 5, so a drag near the edge keeps
        /// updating. Display 0 has no case here. Unlike OnMouseMoveDown, this method does not check
        /// MyPaintImage or MyMouseDown.
        /// </summary>
        protected override void OnAutoScroll()
        {
            switch (MyDisplayIndex)
            {
                case 1:
                    MouseMoveDownSetting();
                    break;
                case 2:
                    MouseMoveDownPaint();
                    break;
                case 3:
                    MouseMoveDownImage();
                    break;
                case 4:
                    MouseMoveDownText();
                    break;
                case 5:
                    MouseMoveDownAnimation();
                    break;
            }
        }
        protected override void OnClipboardChanged()
        {
            // The order of checks is a priority: the first matching format wins. A clipboard can
            // hold several formats at once, so the custom object formats are checked before the
            // PNG format, then the generic image, then plain text. The value 0 means nothing
            // usable was found.
            MyClipboardIndex = 0;
            if (Clipboard.ContainsData("TDPaintObject")) MyClipboardIndex = 4;
            else if (Clipboard.ContainsData("TDImageObject")) MyClipboardIndex = 5;
            else if (Clipboard.ContainsData("TDTextObject")) MyClipboardIndex = 6;
            else if (Clipboard.ContainsData("TDImagePNG")) MyClipboardIndex = 3;
            else if (Clipboard.ContainsImage()) MyClipboardIndex = 1;
            else if (Clipboard.ContainsText()) MyClipboardIndex = 2;

            // The classification above runs even when the clipboard view is hidden, so
            // MyClipboardIndex stays current. The rendering below runs only while the view is
            // shown.
            if (!MyShowClipboard) return;
            // The timer is stopped and MyClipboardThread cleared before every change. Only
            // image-like or object content (every index except 0 and 2) re-enables the timer.
            MyClipboardTimer.Enabled = false;
            MyClipboardThread.Clear();
            switch (MyClipboardIndex)
            {
                case 0:
                    break;
                // Text needs no timer work: the prepared MyClipboardTextImage is shown with alpha
                // drawing at once. The early return skips the clearing below.
                case 2:
                    MyClipboardImage = MyClipboardTextImage;
                    MyClipboardImageMode = TDDrawMode.Alpha;
                    DrawControl();
                    return;
                default:
                    MyClipboardTimer.Enabled = true;
                    break;
            }
            // For empty content, or while the timer is pending, the previous preview is dropped.
            // If the cursor was over the clipboard preview (hover index 2), an active left drag is
            // cancelled without calling any MouseUp handler.
            if (MyClipboardImage != null)
            {
                MyClipboardImage = null;
                if (MyHoverIndex == 2)
                {
                    MyHoverIndex = 0;
                    if (MyMouseDown)
                    {
                        MyMouseDown = false;
                        MyDevice.Cursor = Cursors.Default;
                    }
                    else
                    {
                        OnMouseMove(false);
                    }
                }
                DrawControl();
            }
        }
        #endregion

        #region Project Update Function
        /// <summary>
        /// Only the reference is stored; nothing is redrawn here.
        /// </summary>
        public void InstallProject(WelsaTroProject Item)
        {
            MyProjectItem = Item;
        }
        public void UpdateProjectInfo()
        {
            // MyProjectIndex chooses which info block is refreshed; values other than 0 to 2 do
            // nothing.
            switch (MyProjectIndex)
            {
                case 0:
                    SetProjectInfoMain();
                    break;
                case 1:
                    SetProjectInfoWork();
                    break;
                case 2:
                    SetProjectInfoPaint();
                    break;
            }
        }
        /// <summary>
        /// true starts the wait display with MyLanguage[100] and returns. false ends it: modal
        /// mode, wait timer and wait flag are all turned off.
        /// </summary>
        public void UpdateProjectModal(bool UseModal)
        {
            if (UseModal)
            {
                StartWait(MyLanguage[100]);
                return;
            }
            MyDevice.UseModal = false;
            MyWaitTimer.Enabled = false;
            MyShowWait = false;
            switch (MyDisplayIndex)
            {
                case 0:
                    break;
                case 1:
                    // Only the setting display (index 1) is told to refresh its memory information
                    // when the wait ends.
                    if (UpdateEvent != null)
                    {
                        UpdateEvent(WelsaTroUpdate.SettingMemory);
                    }
                    break;
                case 2:
                    break;
                case 3:
                    break;
                case 4:
                    break;
                case 5:
                    break;
            }
            // Hover state is recomputed once input is no longer modal.
            MyDevice.UpdateMouseMove();
        }
        #endregion

        #region Setting Update Function
        /// <summary>
        /// Nothing is done if the size is unchanged. An image item resamples or copies the image,
        /// and an animation only resizes its canvas. Other file types just repaint.
        /// </summary>
        public void UpdateSettingSize(bool UseSizing, bool UseFast, int Width, int Height)
        {
            // The comparison uses ImageSize, while the edge methods below read Image.Width and
            // Image.Height.
            if ((MyPaintItem.ImageSize.Width == Width) && (MyPaintItem.ImageSize.Height == Height))
                return;
            switch (MyPaintItem.FileType)
            {
                case WelsaTroItem.File_Image: //Image
                    // The restore point is taken before the item's image is replaced.
                    MakeSettingRestore();
                    var TempImage = new TDDrawImage(Width, Height, MyImageColor);
                    // When the new image cannot be allocated, the method returns without any
                    // change or repaint.
                    if (!TempImage.HasMemory) { return; }
                    // SetClip makes TempImage the target of the draw calls that follow.
                    MyPaintSurface.SetClip(TempImage);
                    if (UseSizing)
                    {
                        // UseSizing scales the old image to the new size; without it the old image
                        // is copied at 0,0, which crops or pads at the right and bottom.
                        if (UseFast)
                            MyPaintSurface.DrawImageFastAlpha(MyPaintItem.Image, 0, 0, TempImage.Width, TempImage.Height);
                        else
                        {
                            // The high-quality path runs WelsaTroHighQualityThread with the target
                            // first and the source second. Its result arrives through
                            // HighQualityThread_ResultEvent, and a wait message is shown
                            // meanwhile. TempImage is installed on the next step before that
                            // result arrives.
                            var Quality = new WelsaTroHighQualityThread();
                            Quality.ResultEvent += HighQualityThread_ResultEvent;
                            Quality.Run(new TDDrawImage[] { TempImage, MyPaintItem.Image });
                            StartWait(MyLanguage[38]);
                        }
                    }
                    else
                        MyPaintSurface.DrawImage(MyPaintItem.Image, 0, 0);
                    SetSettingPaintImage(TempImage);
                    // ProjectImage is raised at this point only for the copy path, not for either
                    // scaling path.
                    if (!UseSizing)
                        if (UpdateEvent != null)
                            UpdateEvent(WelsaTroUpdate.ProjectImage);
                    break;
                case WelsaTroItem.File_Animation: //Animation
                    // An animation keeps its frames: only the canvas and MyAnimationMain's size
                    // change. There is no restore point and no ProjectImage event.
                    var TempMemory = new TDDrawImage(Width, Height, MyImageColor);
                    if (!TempMemory.HasMemory) { return; }
                    MyPaintSurface.SetClip(TempMemory);
                    MyAnimationMain.Width = Width;
                    MyAnimationMain.Height = Height;
                    SetSettingPaintImage(TempMemory);
                    SetProjectInfoPaint();
                    break;
            }
            UpdatePaint(false);
        }
        /// <summary>
        /// Size is the change in width at the left edge: positive adds columns and negative removes
        /// them. The clamp keeps at least one column: with W=50, Size=-80 becomes -49 and the width
        /// becomes 1.
        /// </summary>
        public void UpdateSettingSizeLeft(int Size)
        {
            int W = MyPaintItem.Image.Width, H = MyPaintItem.Image.Height;
            if (Size <= -W) Size = 1 - W;
            if (Size == 0)
                return;
            switch (MyPaintItem.FileType)
            {
                case WelsaTroItem.File_Image: //Image
                    MakeSettingRestore();
                    var TempImage = new TDDrawImage(W + Size, H, MyImageColor);
                    if (!TempImage.HasMemory) { return; }
                    MyPaintSurface.SetClip(TempImage);
                    // Drawing at X=Size shifts the content. Size=10 leaves ten new columns on the
                    // left in the color TempImage was created with; Size=-10 drops the ten
                    // leftmost columns.
                    MyPaintSurface.DrawImage(MyPaintItem.Image, Size, 0);
                    SetSettingPaintImage(TempImage);
                    if (UpdateEvent != null)
                        UpdateEvent(WelsaTroUpdate.ProjectImage);
                    break;
                case WelsaTroItem.File_Animation: //Animation
                    var TempMemory = new TDDrawImage(W + Size, H, MyImageColor);
                    if (!TempMemory.HasMemory) { return; }
                    MyPaintSurface.SetClip(TempMemory);
                    MyAnimationMain.Width = W + Size;
                    MyAnimationMain.Height = H;
                    // Because the origin moved, the animation content is offset by the same
                    // amount.
                    MyAnimationMain.UpdateSize(Size, 0);
                    SetSettingPaintImage(TempMemory);
                    SetProjectInfoPaint();
                    break;
            }
            UpdatePaint(false);
        }
        /// <summary>
        /// Same clamping as UpdateSettingSizeLeft, but the old image stays at 0,0, so columns are
        /// added or cut on the right. No animation offset is needed.
        /// </summary>
        public void UpdateSettingSizeRight(int Size)
        {
            int W = MyPaintItem.Image.Width, H = MyPaintItem.Image.Height;
            if (Size <= -W) Size = 1 - W;
            if (Size == 0)
                return;
            switch (MyPaintItem.FileType)
            {
                case WelsaTroItem.File_Image: //Image
                    MakeSettingRestore();
                    var TempImage = new TDDrawImage(W + Size, H, MyImageColor);
                    if (!TempImage.HasMemory) { return; }
                    MyPaintSurface.SetClip(TempImage);
                    MyPaintSurface.DrawImage(MyPaintItem.Image, 0, 0);
                    SetSettingPaintImage(TempImage);
                    if (UpdateEvent != null)
                        UpdateEvent(WelsaTroUpdate.ProjectImage);
                    break;
                case WelsaTroItem.File_Animation: //Animation
                    var TempMemory = new TDDrawImage(W + Size, H, MyImageColor);
                    if (!TempMemory.HasMemory) { return; }
                    MyPaintSurface.SetClip(TempMemory);
                    MyAnimationMain.Width = W + Size;
                    MyAnimationMain.Height = H;
                    SetSettingPaintImage(TempMemory);
                    SetProjectInfoPaint();
                    break;
            }
            UpdatePaint(false);
        }
        /// <summary>
        /// This is the vertical counterpart of UpdateSettingSizeLeft. The clamp keeps at least one
        /// row, and drawing at Y=Size shifts content down or crops the top.
        /// </summary>
        public void UpdateSettingSizeTop(int Size)
        {
            int W = MyPaintItem.Image.Width, H = MyPaintItem.Image.Height;
            if (Size <= -H) Size = 1 - H;
            if (Size == 0)
                return;
            switch (MyPaintItem.FileType)
            {
                case WelsaTroItem.File_Image: //Image
                    MakeSettingRestore();
                    var TempImage = new TDDrawImage(W, H + Size, MyImageColor);
                    if (!TempImage.HasMemory) { return; }
                    MyPaintSurface.SetClip(TempImage);
                    MyPaintSurface.DrawImage(MyPaintItem.Image, 0, Size);
                    SetSettingPaintImage(TempImage);
                    if (UpdateEvent != null)
                        UpdateEvent(WelsaTroUpdate.ProjectImage);
                    break;
                case WelsaTroItem.File_Animation: //Animation
                    var TempMemory = new TDDrawImage(W, H + Size, MyImageColor);
                    if (!TempMemory.HasMemory) { return; }
                    MyPaintSurface.SetClip(TempMemory);
                    MyAnimationMain.Width = W;
                    MyAnimationMain.Height = H + Size;
                    MyAnimationMain.UpdateSize(0, Size);
                    SetSettingPaintImage(TempMemory);
                    SetProjectInfoPaint();
                    break;
            }
            UpdatePaint(false);
        }
        /// <summary>
        /// Rows are added or cut at the bottom; the content stays at 0,0, so the animation is not
        /// offset.
        /// </summary>
        public void UpdateSettingSizeBottom(int Size)
        {
            int W = MyPaintItem.Image.Width, H = MyPaintItem.Image.Height;
            if (Size <= -H) Size = 1 - H;
            if (Size == 0)
                return;
            switch (MyPaintItem.FileType)
            {
                case WelsaTroItem.File_Image: //Image
                    MakeSettingRestore();
                    var TempImage = new TDDrawImage(W, H + Size, MyImageColor);
                    if (!TempImage.HasMemory) { return; }
                    MyPaintSurface.SetClip(TempImage);
                    MyPaintSurface.DrawImage(MyPaintItem.Image, 0, 0);
                    SetSettingPaintImage(TempImage);
                    if (UpdateEvent != null)
                        UpdateEvent(WelsaTroUpdate.ProjectImage);
                    break;
                case WelsaTroItem.File_Animation: //Animation
                    var TempMemory = new TDDrawImage(W, H + Size, MyImageColor);
                    if (!TempMemory.HasMemory) { return; }
                    MyPaintSurface.SetClip(TempMemory);
                    MyAnimationMain.Width = W;
                    MyAnimationMain.Height = H + Size;
                    SetSettingPaintImage(TempMemory);
                    SetProjectInfoPaint();
                    break;
            }
            UpdatePaint(false);
        }
        public void UpdateSettingRotate(TDDrawRotation Type)
        {
            // The restore point is taken before rotating. Rotation returns a new image, and a
            // failed allocation aborts after that restore point.
            MakeSettingRestore();
            var TempMemory = MyPaintImage.Rotation(Type);
            if (!TempMemory.HasMemory) return;
            MyPaintSurface.SetClip(TempMemory);
            // Image, ImageRect and ImageSize are replaced together so all three describe the
            // rotated image; MyPaintImageRect and MyPaintImage follow.
            MyPaintItem.Image = TempMemory;
            MyPaintItem.ImageRect = new Rectangle(new Point(0, 0), TempMemory.Size);
            MyPaintItem.ImageSize = TempMemory.Size;
            MyPaintImageRect = MyPaintItem.ImageRect;
            MyPaintImage = TempMemory;
            // OnResize runs after MyPaintImage is replaced, so the layout uses the rotated
            // dimensions.
            OnResize();
            // Bumping ImageID, setting Update and clearing ByteArray mark the item as changed and
            // drop its cached encoded bytes.
            MyPaintItem.ImageID++;
            MyPaintItem.Update = true;
            MyPaintItem.ByteArray = null;
            RemoveSetting();
            if (UpdateEvent != null)
            {
                UpdateEvent(WelsaTroUpdate.ProjectImage);
            }
            UpdatePaint(false);
        }
        public void UpdateSettingColor(uint Color)
        {
            // ImageColor is stored even when no item is loaded. Only animation items go further:
            // the color reaches MyAnimationMain, the cached ByteArray and Memory are cleared, and
            // the animation image is redrawn.
            ImageColor = Color;
            if (MyPaintItem == null) return;
            if (MyPaintItem.FileType != WelsaTroItem.File_Animation) return;
            MyAnimationMain.Color = Color;
            MyPaintItem.ImageID++;
            MyPaintItem.Update = true;
            MyPaintItem.ByteArray = null;
            MyPaintItem.Memory = null;
            DrawAnimationImage();
            UpdatePaint(false);
        }
        #endregion

        #region Paint Update Function
        public void UpdatePaintColor()
        {
            // The color field array is dropped so the color UI that is active is rebuilt from
            // scratch.
            MyPaintColorFieldArray = null;
            if (MyUsePaintMultiColor)
            {
                ResizePaintMultiColor();
            }
            else
            {
                ResizePaintColor();
            }
        }
        /// <summary>
        /// The palette is stored on the item and its ColorArray is shared with the control.
        /// Releasing MyPaintColorImage first makes ResizePaintMultiColor build a new one. The
        /// cursor image is rebuilt as well, which UpdatePaintMultiAlpha does not do.
        /// </summary>
        public void UpdatePaintMultiColor(WelsaTroPaletteColorArray Item)
        {
            if (MyPaintItem == null) return;
            MyPaintItem.MultiColorItem = Item;
            MyPaintColorArray = Item.ColorArray;
            if (MyPaintColorImage != null)
            {
                MyPaintColorImage.Release();
                MyPaintColorImage = null;
            }
            ResizePaintMultiColor();
            MakePaintCursorImage();
        }
        public void UpdatePaintMultiAlpha(WelsaTroPaletteAlphaArray Item)
        {
            if (MyPaintItem == null) return;
            MyPaintItem.MultiAlphaItem = Item;
            MyPaintAlphaArray = Item.AlphaArray;
            if (MyPaintColorImage != null)
            {
                MyPaintColorImage.Release();
                MyPaintColorImage = null;
            }
            ResizePaintMultiColor();
        }
        public void UpdatePaintCursor()
        {
            // Only tools 8 and 9 (line and pixel in UpdatePaintPreview) use a sized cursor, and
            // its size follows the line size.
            if (MyPaintToolIndex < 8) return;
            MyPaintCursorSize = MyPaintLineSize;
            MakePaintCursorImage();
        }
        public void UpdatePaintPreviewPosX(int PosX)
        {
            if (!MyShowPreview) return;
            // PosX is kept within [-preview width, paint image width], so the preview can slide
            // fully off either edge but no further. Example: width 30 and image 200 turn -50 into
            // -30 and 250 into 200.
            if (PosX < -MyPreviewImageRect.Width)
            {
                PosX = -MyPreviewImageRect.Width;
            }
            if (PosX > MyPaintImageRect.Width)
            {
                PosX = MyPaintImageRect.Width;
            }
            if (MyPreviewImageRect.X == PosX) return;
            MyPreviewImageRect.X = PosX;
            SetInfoRect(MyPreviewImageRect);
            MakePaintFieldSizeRect();
            // The preview content is redrawn only when over-drawing is off or alpha is on;
            // otherwise only the field rectangles change.
            if (!MyUsePaintOver || MyUsePaintAlpha)
            {
                UpdatePaintPreview();
            }
            UpdatePaint(false);
        }
        public void UpdatePaintPreviewPosY(int PosY)
        {
            if (!MyShowPreview) return;
            if (PosY < -MyPreviewImageRect.Height)
            {
                PosY = -MyPreviewImageRect.Height;
            }
            if (PosY > MyPaintImageRect.Height)
            {
                PosY = MyPaintImageRect.Height;
            }
            if (MyPreviewImageRect.Y == PosY) return;
            MyPreviewImageRect.Y = PosY;
            SetInfoRect(MyPreviewImageRect);
            MakePaintFieldSizeRect();
            if (!MyUsePaintOver || MyUsePaintAlpha)
            {
                UpdatePaintPreview();
            }
            UpdatePaint(false);
        }
        public void UpdatePaintPreviewWidth(int Width)
        {
            if (!MyShowPreview) return;
            // The width has only a lower bound, the cursor size, and no upper bound.
            if (Width < MyPaintCursorSize)
            {
                Width = MyPaintCursorSize;
            }
            if (MyPreviewImageRect.Width == Width) return;
            MyPreviewImageRect.Width = Width;
            SetInfoRect(MyPreviewImageRect);
            MakePaintFieldSizeRect();
            // The preview buffer is resized before it is redrawn because its dimensions changed.
            ResizePaintPreviewImage();
            UpdatePaintPreview();
            UpdatePaint(false);
        }
        public void UpdatePaintPreviewHeight(int Height)
        {
            if (!MyShowPreview) return;
            if (Height < MyPaintCursorSize)
            {
                Height = MyPaintCursorSize;
            }
            if (MyPreviewImageRect.Height == Height) return;
            MyPreviewImageRect.Height = Height;
            SetInfoRect(MyPreviewImageRect);
            MakePaintFieldSizeRect();
            ResizePaintPreviewImage();
            UpdatePaintPreview();
            UpdatePaint(false);
        }
        public void UpdatePaintRotationLever(bool Show)
        {
            // The flag is kept on both the control and the item. The field is rebuilt, or slot 4
            // of MyFieldArray is cleared, only while the preview and its mask are shown.
            MyShowPaintRotationLever = Show;
            if (MyPaintItem != null)
                MyPaintItem.ShowPaintRotationLever = Show;
            if (MyShowPreview == false) return;
            if (MyShowPreviewMask == false) return;
            if (MyShowPaintRotationLever)
            {
                MakePaintFieldRotationLever();
            }
            else
            {
                MyFieldArray[4] = default(TDField);
            }
            UpdatePaint(false);
        }
        public void UpdatePaintRotationLeverLength(int Length)
        {
            if (MyPaintRotationLeverLength == Length) return;
            // The early check reads the field, but the new value is assigned through the property.
            PaintRotationLeverLength = Length;
            if (MyShowPreview == false) return;
            if (MyShowPreviewMask == false) return;
            if (!MyShowPaintRotationLever) return;
            MakePaintFieldRotationLever();
            UpdatePaint(false);
        }
        public void UpdatePaintRotationAngle(double Value)
        {
            if (MyPaintRotationAngle == Value) return;
            // A new angle changes the preview contents, so the preview is redrawn as well. The
            // lever field is rebuilt even when the lever is hidden.
            PaintRotationAngle = Value;
            if (MyShowPreview == false) return;
            if (MyShowPreviewMask == false) return;
            MakePaintFieldRotationLever();
            UpdatePaintPreview();
            UpdatePaint(false);
        }
        public void UpdatePaintPreview()
        {
            if (!MyShowPreview) return;
            // Tools 0 and 4 share the filled-ellipse preview; tool indexes outside 0 to 9 draw
            // nothing.
            switch (MyPaintToolIndex)
            {
                case 0:
                    DrawPaintPreviewFillEllipse();
                    break;
                case 1:
                    DrawPaintPreviewFill();
                    break;
                case 2:
                    DrawPaintPreviewFillRect();
                    break;
                case 3:
                    DrawPaintPreviewFillRoundRect();
                    break;
                case 4:
                    DrawPaintPreviewFillEllipse();
                    break;
                case 5:
                    DrawPaintPreviewRect();
                    break;
                case 6:
                    DrawPaintPreviewRoundRect();
                    break;
                case 7:
                    DrawPaintPreviewEllipse();
                    break;
                case 8:
                    DrawPaintPreviewLine();
                    break;
                case 9:
                    DrawPaintPreviewPixel();
                    break;
            }
        }
        #endregion

        #region Image Update Function
        public void UpdateImagePreview(bool Fast)
        {
            if (!MyShowPreview) return;
            // The buffer is cleared first and then filled in one of several ways, chosen by
            // rotation, over mode, aspect ratio and Fast. Fast selects the quicker routine, and
            // the others use the quality routine.
            MyPreviewImage.ClearMemory();
            if (MyShowImageRotation)
            {
                // In over mode the overlay image is drawn alone onto the cleared buffer.
                if (MyUseImageOver)
                {
                    if (MyUseImageAspectRatio)
                    {
                        if (Fast)
                        {
                            // The aspect-ratio variants offset the drawing by the negated
                            // MyImageRotationRect position.
                            MyPreviewSurface.DrawImageRotationFastOverAR(-MyImageRotationRect.X, -MyImageRotationRect.Y, MyPreviewImageRect.Width, MyPreviewImageRect.Height, MyImage, Convert.ToSingle(MyImageRotationAngle));
                        }
                        else
                        {
                            MyPreviewSurface.DrawImageRotationQualityOverAR(-MyImageRotationRect.X, -MyImageRotationRect.Y, MyPreviewImageRect.Width, MyPreviewImageRect.Height, MyImage, Convert.ToSingle(MyImageRotationAngle));
                        }
                    }
                    else
                    {
                        if (Fast)
                        {
                            MyPreviewSurface.DrawImageRotationFastOver(0, 0, MyPreviewImageRect.Width, MyPreviewImageRect.Height, MyImage, Convert.ToSingle(MyImageRotationAngle));
                        }
                        else
                        {
                            MyPreviewSurface.DrawImageRotationQualityOver(0, 0, MyPreviewImageRect.Width, MyPreviewImageRect.Height, MyImage, Convert.ToSingle(MyImageRotationAngle));
                        }
                    }
                }
                else
                {
                    if (MyUseImageAspectRatio)
                    {
                        // In the transparent modes, the part of the paint image under the preview
                        // is copied first, so the overlay is composited over existing pixels with
                        // MyImageTransparentColor as the key. The source offset here combines the
                        // rotation rectangle and the preview position.
                        MyPreviewSurface.DrawImageClip(MyPaintImage, -(MyImageRotationRect.X + MyPreviewImageRect.X), -(MyImageRotationRect.Y + MyPreviewImageRect.Y),
                        MyPaintImageRect.X, MyPaintImageRect.Y, MyPaintImageRect.Width, MyPaintImageRect.Height);
                        if (Fast)
                        {
                            MyPreviewSurface.DrawImageRotationFastTransparentAR(-MyImageRotationRect.X, -MyImageRotationRect.Y, MyPreviewImageRect.Width, MyPreviewImageRect.Height, MyImage, Convert.ToSingle(MyImageRotationAngle), MyImageTransparentColor);
                        }
                        else
                        {
                            MyPreviewSurface.DrawImageRotationQualityTransparentAR(-MyImageRotationRect.X, -MyImageRotationRect.Y, MyPreviewImageRect.Width, MyPreviewImageRect.Height, MyImage, Convert.ToSingle(MyImageRotationAngle), MyImageTransparentColor);
                        }
                    }
                    else
                    {
                        MyPreviewSurface.DrawImageClip(MyPaintImage, -MyPreviewImageRect.X, -MyPreviewImageRect.Y,
                        MyPaintImageRect.X, MyPaintImageRect.Y, MyPaintImageRect.Width, MyPaintImageRect.Height);
                        if (Fast)
                        {
                            MyPreviewSurface.DrawImageRotationFastTransparent(0, 0, MyPreviewImageRect.Width, MyPreviewImageRect.Height, MyImage, Convert.ToSingle(MyImageRotationAngle), MyImageTransparentColor);
                        }
                        else
                        {
                            MyPreviewSurface.DrawImageRotationQualityTransparent(0, 0, MyPreviewImageRect.Width, MyPreviewImageRect.Height, MyImage, Convert.ToSingle(MyImageRotationAngle), MyImageTransparentColor);
                        }
                    }
                }
            }
            else
            {
                if (MyUseImageOver)
                {
                    if (Fast)
                    {
                        MyPreviewSurface.DrawImageFast(MyImage);
                    }
                    else
                    {
                        MyPreviewSurface.DrawImageHighQuality(MyImage);
                    }
                }
                else
                {
                    // Without rotation, the preview position alone gives the offset of the
                    // underlying pixels.
                    MyPreviewSurface.DrawImageClip(MyPaintImage, -MyPreviewImageRect.X, -MyPreviewImageRect.Y, MyPaintImageRect.X, MyPaintImageRect.Y, MyPaintImageRect.Width, MyPaintImageRect.Height);
                    if (Fast)
                    {
                        MyPreviewSurface.DrawImageFastTransparent(MyImage, MyImageTransparentColor);
                    }
                    else
                    {
                        MyPreviewSurface.DrawImageHighQuality(MyImage, MyImageTransparentColor);
                    }
                }
            }
        }
        public void UpdateImageGroup(WelsaTroImageGroup Group)
        {
            // The item is marked as changed in both cases; null clears both the group and the
            // image list.
            MyPaintItem.Update = true;
            if (Group == null)
            {
                MyPaintItem.ImageGroup = null;
                MyImageList = null;
            }
            else
            {
                MyPaintItem.ImageGroup = Group;
                MyImageList = Group.ItemList;
            }
            // The select buttons are rebuilt only while a selection is shown, and OnResize then
            // redoes the layout.
            if (MyShowSelect)
                SetImageSelectButton();
            OnResize();
            UpdatePaint(false);
        }
        public void UpdateImageTransparentColor(uint Color)
        {
            // The color is stored even when no preview is shown, and the preview is re-rendered
            // with the quality routine.
            ImageTransparentColor = Color;
            if (!MyShowPreview) return;
            UpdateImagePreview(false);
            UpdatePaint(false);
        }
        public void UpdateImageLeverLength(int Length)
        {
            // The early check reads the field and the assignment uses the property; the fields are
            // rebuilt only while both the preview and the lever are shown.
            if (MyImageRotationLeverLength == Length) return;
            ImageLeverLength = Length;
            if (!MyShowPreview) return;
            if (!MyShowImageRotationLever) return;
            MakeImageFieldSizeRect();
            UpdatePaint(false);
        }
        public void UpdateImageLeverVisible(bool Visible)
        {
            // The field rectangles are rebuilt only while a preview is shown.
            ShowImageRotationLever = Visible;
            if (!MyShowPreview) return;
            MakeImageFieldSizeRect();
            UpdatePaint(false);
        }
        public void UpdateImageRotationAngle(bool Fast, double Value)
        {
            // The angle is stored even without a preview. Otherwise the buffer is resized, then
            // redrawn, then the field rectangles are rebuilt, in that order.
            ImageRotationAngle = Value;
            if (!MyShowPreview) return;
            ResizeImagePreview();
            UpdateImagePreview(Fast);
            MakeImageFieldSizeRect();
            UpdatePaint(false);
        }
        /// <summary>
        /// A shown selection takes precedence over a shown preview. The clamped value is returned
        /// so the caller sees the effective position, and 0 is returned when neither is shown.
        /// </summary>
        public int UpdateImagePosX(bool Fast, int PosX)
        {
            if (MyShowSelect)
            {
                if (PosX < -MySelectRect.Width)
                {
                    PosX = -MySelectRect.Width;
                }
                if (PosX > MyPaintImageRect.Width)
                {
                    PosX = MyPaintImageRect.Width;
                }
                // Only Fast calls skip an unchanged position, and they also skip rebuilding the
                // field rectangles. A later call with Fast false rebuilds them even when the
                // position is unchanged.
                if (Fast)
                {
                    if (MySelectRect.X == PosX) return PosX;
                }
                // Example: with a selection 40 wide on an image 300 wide, -60 becomes -40 and 320
                // becomes 300.
                MySelectRect.X = PosX;
                SetInfoRect(MySelectRect);
                if (!Fast)
                {
                    MakeImageFieldSelectRect();
                }
                UpdatePaint(false);
                return PosX;
            }
            if (MyShowPreview)
            {
                if (PosX < -MyPreviewImageRect.Width)
                {
                    PosX = -MyPreviewImageRect.Width;
                }
                if (PosX > MyPaintImageRect.Width)
                {
                    PosX = MyPaintImageRect.Width;
                }
                if (Fast)
                {
                    if (MyPreviewImageRect.X == PosX) return PosX;
                }
                MyPreviewImageRect.X = PosX;
                SetInfoRect(MyPreviewImageRect);
                // Moving the preview resizes and redraws its buffer, because the transparent modes
                // copy the pixels under its new position.
                ResizeImagePreview();
                UpdateImagePreview(Fast);
                if (!Fast)
                {
                    MakeImageFieldSizeRect();
                }
                UpdatePaint(false);
                return PosX;
            }
            return 0;
        }
        /// <summary>
        /// This is the vertical counterpart of UpdateImagePosX, with the same precedence, clamping,
        /// Fast handling and return values, using heights.
        /// </summary>
        public int UpdateImagePosY(bool Fast, int PosY)
        {
            if (MyShowSelect)
            {
                if (PosY < -MySelectRect.Height)
                {
                    PosY = -MySelectRect.Height;
                }
                if (PosY > MyPaintImageRect.Height)
                {
                    PosY = MyPaintImageRect.Height;
                }
                if (Fast)
                {
                    if (MySelectRect.Y == PosY) return PosY;
                }
                MySelectRect.Y = PosY;
                SetInfoRect(MySelectRect);
                if (!Fast)
                {
                    MakeImageFieldSelectRect();
                }
                UpdatePaint(false);
                return PosY;
            }
            if (MyShowPreview)
            {
                if (PosY < -MyPreviewImageRect.Height)
                {
                    PosY = -MyPreviewImageRect.Height;
                }
                if (PosY > MyPaintImageRect.Height)
                {
                    PosY = MyPaintImageRect.Height;
                }
                if (Fast)
                {
                    if (MyPreviewImageRect.Y == PosY) return PosY;
                }
                MyPreviewImageRect.Y = PosY;
                SetInfoRect(MyPreviewImageRect);
                ResizeImagePreview();
                UpdateImagePreview(Fast);
                if (!Fast)
                {
                    MakeImageFieldSizeRect();
                }
                UpdatePaint(false);
                return PosY;
            }
            return 0;
        }
        #endregion
    }
}
