/*
 * Carries one image job for WelsaTroImageThread: the source, either a decoded image or encoded
 * bytes, plus the wanted Size, an optional source Rect and a caller tag. The thread fills in the
 * result fields. A zero-width Rect means the whole image is used. Original asks the thread to keep
 * the unscaled source in ImageOriginal. Remove marks the job as cancelled or failed.
 */
using System.Drawing;
using TDDraw;

namespace WelsaTro
{
    public class WelsaTroImage
    {

  // Variable

        public bool Remove;
        public bool Original;
        /// <summary>
        /// Set by the worker to the result's draw mode; it stays Undefined if the scaled copy ends
        /// up with no memory.
        /// </summary>
        public TDDrawMode Mode;
        public TDDrawImage Image;
        public TDDrawImage ImageOriginal;
        public Rectangle Rect;
        /// <summary>
        /// The wanted output size; the worker may shrink it down to the source size.
        /// </summary>
        public System.Drawing.Size Size;
        public byte[] ByteArray;
        public object Item;

  // Construct

        public WelsaTroImage(TDDrawImage Image, System.Drawing.Size Size)
        {
            this.Image = Image;
            this.Size = Size;
        }

        public WelsaTroImage(TDDrawImage Image, System.Drawing.Size Size, object Item)
        {
            this.Image = Image;
            this.Size = Size;
            this.Item = Item;
        }

        public WelsaTroImage(TDDrawImage Image, System.Drawing.Size Size, Rectangle Rect, object Item)
        {
            this.Image = Image;
            this.Rect = Rect;
            this.Size = Size;
            this.Item = Item;
        }

        public WelsaTroImage(bool Original, byte[] ByteArray, System.Drawing.Size Size)
        {
            this.Original = Original;
            this.ByteArray = ByteArray;
            this.Size = Size;
        }

        public WelsaTroImage(bool Original, byte[] ByteArray, System.Drawing.Size Size, object Item)
        {
            this.Original = Original;
            this.ByteArray = ByteArray;
            this.Size = Size;
            this.Item = Item;
        }

        public WelsaTroImage(bool Original, byte[] ByteArray, System.Drawing.Size Size, Rectangle Rect, object Item)
        {
            this.Original = Original;
            this.ByteArray = ByteArray;
            this.Rect = Rect;
            this.Size = Size;
            this.Item = Item;
        }

    }
}
