/*
 * Shows a horizontal 256-step strip and lets the user pick a step with the mouse. The strip is
 * either a brightness ramp of one colour or an alpha ramp. UpdateColor fills the colour ramp and
 * the constructor fills the alpha ramp. ShowAlpha decides which ramp OnPaint draws and which
 * events the mouse handlers raise. Each mouse handler turns the pointer X into a step index
 * through GetHoverIndex, moves the slider and raises a hover, press, leave or click event.
 * MyHoverIndex holds the last hovered step, MyPressIndex the pressed or committed step, and
 * MySliderIndex the step where the slider is drawn; only the mouse-up handler writes MyColor or
 * MyAlpha.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace WelsaTro
{
    public class WelsaTroColorControl : TDDraw.TDDrawControl
    {
        /// <summary>
        /// Colour events pass the three channels of the chosen strip entry together with the packed
        /// entry itself.
        /// </summary>
        public delegate void ColorHandler(int Red, int Green, int Blue, uint Color);
        /// <summary>
        /// Alpha events pass the alpha value together with the packed alpha-ramp entry it was taken
        /// from.
        /// </summary>
        public delegate void AlphaHandler(int Alpha, uint Color);

        // Event ColorClickEvent
        public event ColorHandler ColorClickEvent;

        // Event ColorHoverEvent
        public event ColorHandler ColorHoverEvent;

        // Event ColorPressEvent
        public event ColorHandler ColorPressEvent;

        // Event ColorLeaveEvent
        public event ColorHandler ColorLeaveEvent;

        // Event AlphaClickEvent
        public event AlphaHandler AlphaClickEvent;

        // Event AlphaHoverEvent
        public event AlphaHandler AlphaHoverEvent;

        // Event AlphaPressEvent
        public event AlphaHandler AlphaPressEvent;

        // Event AlphaLeaveEvent
        public event AlphaHandler AlphaLeaveEvent;

        /// <summary>
        /// Set by a left-button press and cleared by the next mouse up; drag and release handling
        /// only run while it is set.
        /// </summary>
        bool MyMouseDown;
        bool MyShowAlpha;
        Size MySize;
        uint MyBackColor;
        uint MyBorderColor;
        byte MyAlpha;
        uint MyColor;
        /// <summary>
        /// 256-entry brightness ramp filled by UpdateColor; the selected colour sits at the index
        /// equal to its channel average.
        /// </summary>
        uint[] MyColorArray;
        /// <summary>
        /// 256-entry alpha ramp built once in the constructor and indexed directly by alpha value.
        /// </summary>
        uint[] MyAlphaArray;
        /// <summary>
        /// -1 means the pointer is not over the strip; OnMouseLeave relies on it to act only once
        /// per leave.
        /// </summary>
        int MyHoverIndex;
        int MyPressIndex;
        /// <summary>
        /// Step the slider is drawn at; hovering moves it temporarily and leaving puts it back to
        /// MyPressIndex.
        /// </summary>
        int MySliderIndex;
        int MyBorderSize;
        Padding MyColorPadding;
        Point MyColorShadowLocation;

        public bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
            }
        }

        public bool ShowAlpha
        {
            get
            {
                return MyShowAlpha;
            }
            set
            {
                MyShowAlpha = value;
            }
        }

        public byte Alpha
        {
            get
            {
                return MyAlpha;
            }
            set
            {
                MyAlpha = value;
                // The alpha value doubles as the strip index, so the pressed step and the slider
                // move to it as well.
                MyPressIndex = value;
                MySliderIndex = value;
            }
        }

        public uint Color
        {
            get
            {
                return MyColor;
            }
            set
            {
                // Only stores the value; the colour ramp is rebuilt by UpdateColor, not here.
                MyColor = value;
            }
        }

        public Size Size
        {
            get
            {
                return MySize;
            }
        }

        public WelsaTroColorControl(bool UseGroupBackColor)
        {
            // Starting size from the zoom settings; OnResize replaces it with the real display
            // size.
            MySize = new Size(TDDrawUser.TDGlobalSetting.ZoomInt32(10), TDDraw.TDDrawFont.MenuFont.Height + TDDrawUser.TDGlobalSetting.ZoomInt32(10));
            MyColorArray = new uint[256];
            MyAlphaArray = new uint[256];
            MyBorderColor = 0xFFE8E8E8;
            MyBorderSize = TDDrawUser.TDGlobalSetting.ZoomInt32Min(1);
            MyColorPadding = TDDrawUser.TDGlobalSetting.ZoomPadding(11, 2, 11, 4);
            MyColorShadowLocation = TDDrawUser.TDGlobalSetting.ZoomPoint(4, 4);
            if (UseGroupBackColor == true)
                MyBackColor = 0xFFF6F6F6;
            else
                MyBackColor = 0xFFF8F8F8;

            for (int i = 0; i < 256; i++)
                MyAlphaArray[i] = base.GetColorUFromAlpha(255, (byte)i);

            MyHoverIndex = -1;
        }

        int GetHoverIndex()
        {
            // Maps pointer X onto 0..255 across the strip, then clamps. With width 300, padding 11
            // on both sides and border 1, the divisor is 278. X = 150 gives 140*255/278 = 128, X =
            // 11 gives 0, and points past the right edge clamp to 255.
            int NewIndex = (MyMouseLocation.X + 1 - MyColorPadding.Left) * 255 / (MySize.Width - MyColorPadding.Horizontal - MyBorderSize + 1);
            if (NewIndex < 0) NewIndex = 0;
            if (NewIndex > 255) NewIndex = 255;
            return NewIndex;
        }

        protected override void OnResize()
        {
            MySize.Width = MyDisplayRect.Width;
            MySize.Height = MyDisplayRect.Height;
        }

        protected override void OnPaint()
        {
            base.FillBackground(MyBackColor);
            
            int w = MySize.Width;
            int h = MySize.Height;
            int x = MyColorPadding.Left;
            int areaw = w - MyColorPadding.Horizontal;
            int areah = h - MyColorPadding.Vertical;
            // The translucent shadow goes down first, offset by MyColorShadowLocation, so the
            // strip drawn afterwards covers most of it.
            base.FillRectangleAlpha(x + MyColorShadowLocation.X, MyColorPadding.Top + MyColorShadowLocation.Y, areaw, areah, 0x20000000);

            // When disabled, a plain border-coloured box replaces the ramp and no slider is drawn.
            if (base.Enabled == false)
            {
                base.FillRectangle(x - 1, MyColorPadding.Top - 1, areaw + 2, areah + 2, MyBorderColor);
                return;
            }

            int i;
            uint color;
            if (MyShowAlpha == true)
            {
                // One vertical line per pixel column; i runs to areaw inclusive, so the last
                // column reads entry 255.
                for (i = 0; i <= areaw; i++)
                {
                    color = MyAlphaArray[i * 255 / areaw];
                    base.DrawLineY(x + i, MyColorPadding.Top, areah, color);
                }
            }
            else
            {
                for (i = 0; i <= areaw; i++)
                {
                    color = MyColorArray[i * 255 / areaw];
                    base.DrawLineY(x + i, MyColorPadding.Top, areah, color);
                }
            }

            // Uses the same divisor as GetHoverIndex (areaw - border + 1), so the slider lands
            // under the pointer that chose the step.
            int pressx = x + MySliderIndex * (areaw - MyBorderSize + 1) / 255;
            // A black frame five borders wide with a white frame three borders wide inside it,
            // both centred on pressx, form the slider marker.
            base.DrawBorderLine(pressx - MyBorderSize * 2, 0, MyBorderSize * 5, areah + MyBorderSize * 4, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, 0xFF000000);
            base.DrawBorderLine(pressx - MyBorderSize, MyBorderSize, MyBorderSize * 3, areah + MyBorderSize * 2, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, 0xFFFFFFFF);
        }

        protected override void OnMouseMove(bool Activated)
        {
            if (Activated == true)
            {
                TDDrawUser.TDTipWindow.HideTip();
                MyDevice.Cursor = Cursors.Hand;
            }

            int Index = GetHoverIndex();
            // Nothing happens until the pointer reaches a different step.
            if (MyHoverIndex == Index) return;

            MyHoverIndex = Index;
            if (MyShowAlpha == true)
            {
                // The slider follows the hover and the strip repaints only when a hover listener
                // is attached.
                if (AlphaHoverEvent != null)
                {
                    uint Color = MyAlphaArray[Index];
                    MySliderIndex = Index;
                    // The red channel of the alpha-ramp entry is reported as the alpha value, the
                    // same way OnMouseUp derives MyAlpha.
                    AlphaHoverEvent(base.GetColorRed(Color), Color);
                    base.UpdatePaint(false);
                }
            }
            else
            {
                if (ColorHoverEvent != null)
                {
                    uint Color = MyColorArray[Index];
                    MySliderIndex = Index;
                    ColorHoverEvent(base.GetColorRed(Color), base.GetColorGreen(Color), base.GetColorBlue(Color), Color);
                    base.UpdatePaint(false);
                }
            }
        }

        protected override void OnMouseLeave()
        {
            if (MyHoverIndex == -1) return;

            MyHoverIndex = -1;

            // The slider returns to the pressed step, and listeners get the committed alpha or
            // colour rather than the last hovered one.
            MySliderIndex = MyPressIndex;
            if (MyShowAlpha == true)
            {
                if (AlphaLeaveEvent != null)
                    AlphaLeaveEvent(MyAlpha, MyAlphaArray[MyAlpha]);
            }
            else
            {
                if (ColorLeaveEvent != null)
                    ColorLeaveEvent(base.GetColorRed(MyColor), base.GetColorGreen(MyColor), base.GetColorBlue(MyColor), MyColor);
            }
            base.UpdatePaint(false);
        }

        protected override void OnMouseMoveDown()
        {
            // Dragging counts only after a left press on this control.
            if (MyMouseDown == false) return;

            int Index = GetHoverIndex();
            if (MyPressIndex == Index) return;

            MyPressIndex = Index;
            MySliderIndex = Index;
            if (MyShowAlpha == true)
            {
                if (AlphaPressEvent != null)
                {
                    uint Color = MyAlphaArray[Index];
                    AlphaPressEvent(base.GetColorRed(Color), Color);
                }
            }
            else
            {
                if (ColorPressEvent != null)
                {
                    uint Color = MyColorArray[Index];
                    ColorPressEvent(base.GetColorRed(Color), base.GetColorGreen(Color), base.GetColorBlue(Color), Color);
                }
            }
            // Unlike hovering, a drag repaints whether or not a press listener is attached.
            base.UpdatePaint(false);
        }

        protected override void OnMouseDown(MouseButtons Button)
        {
            if (Button != MouseButtons.Left) return;
            // The flag is set before the same-step check, so pressing on the current step still
            // enables dragging and the later release.
            MyMouseDown = true;

            int Index = GetHoverIndex();

            if (MyPressIndex == Index) return;

            MyPressIndex = Index;
            MySliderIndex = Index;
            if (MyShowAlpha == true)
            {
                if (AlphaPressEvent != null)
                {
                    uint Color = MyAlphaArray[MySliderIndex];
                    AlphaPressEvent(base.GetColorRed(Color), Color);
                }
            }
            else
            {
                if (ColorPressEvent != null)
                {
                    uint Color = MyColorArray[MySliderIndex];
                    ColorPressEvent(base.GetColorRed(Color), base.GetColorGreen(Color), base.GetColorBlue(Color), Color);
                }
            }
            base.UpdatePaint(false);
        }

        protected override void OnMouseUp(MouseButtons Button)
        {
            // A release without a matching left press on this control is ignored.
            if (MyMouseDown == false)return;
            MyMouseDown = false;

            int Index = GetHoverIndex();

            // The released step becomes the committed value and the click event fires even if the
            // step did not change.
            MyPressIndex = Index;
            MySliderIndex = Index;
            if (MyShowAlpha == true)
            {
                uint Color = MyAlphaArray[Index];
                MyAlpha = base.GetColorRed(Color);
                if (AlphaClickEvent != null) AlphaClickEvent(MyAlpha, Color);
            }
            else
            {
                uint Color = MyColorArray[Index];
                MyColor = Color;
                if (ColorClickEvent != null) ColorClickEvent(base.GetColorRed(Color), base.GetColorGreen(Color), base.GetColorBlue(Color), Color);
            }
            base.UpdatePaint(false);
        }

        /// <summary>
        /// Rebuilds the colour ramp as 256 equal grey-step shifts of the given colour and puts the
        /// slider on the colour itself.
        /// </summary>
        public void UpdateColor(uint UColor)
        {
            Color TColor = System.Drawing.Color.FromArgb((int)UColor);
            int Red = TColor.R;
            int Green = TColor.G;
            int Blue = TColor.B;
            int HalfCount = MyColorArray.Length / 2;
            int AVG = 0;

            AVG = (Red + Green + Blue) / 3;

            // Repacked with the same GetColorU the ramp uses, so the comparison in the loop can
            // match a ramp entry.
            UColor = base.GetColorU(Red, Green, Blue);

            // Exactly one branch below fires, and either leaves AddColor at -AVG. For AVG = 200 it
            // becomes -128 - 72 = -200, and for AVG = 50 it becomes -128 + 78 = -50. Step i
            // therefore adds i - AVG to each channel, and the original colour falls at index AVG.
            int AddColor = -HalfCount;

            if (AVG + HalfCount > 255)
                AddColor -= AVG + HalfCount - 256;
            if (AVG - HalfCount < 0)
                AddColor -= AVG - HalfCount;

            Red += AddColor;
            Green += AddColor;
            Blue += AddColor;

            // If no entry matches, the slider stays at 0; if several match, the last one wins.
            MyPressIndex = 0;
            MySliderIndex = 0;
            for (int i = 0; i < MyColorArray.Length; i++)
            {
                MyColorArray[i] = base.GetColorU(Red, Green, Blue);
                if (MyColorArray[i] == UColor)
                {
                    MyPressIndex = i;
                    MySliderIndex = i;
                }
                Red++;
                Green++;
                Blue++;
            }

            MyColor = UColor;
        }
    }
}
