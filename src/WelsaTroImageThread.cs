/*
 * Queues still-image jobs and scales each one to a wanted size on a background thread. The AddItem
 * and AddItemList overloads wrap images or encoded bytes in WelsaTroImage entries. RunNext, when
 * the thread is idle, takes the oldest entry, records it as the running item and passes it to the
 * inherited Run, and OnThreadWork reads it back as ThreadObject. OnThreadWork decodes the source
 * and picks a source rectangle that matches the target's aspect ratio. It then either reuses the
 * source or draws a scaled copy into the item's Image. Clear empties the queue and flags the
 * running item Remove, so the worker stops at its next check.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using TDDraw;
using TDDrawUser;

namespace WelsaTro
{
    public class WelsaTroImageThread : TDThread
    {

  // Variable

        List<WelsaTroImage> MyItemList;
        /// <summary>
        /// The entry last passed to Run; Clear flags it when cancelling.
        /// </summary>
        WelsaTroImage MyRunItem;

  // Construct

        public WelsaTroImageThread()
        {

            MyItemList = new List<WelsaTroImage>();

        }

  // Private

        private Size GetImageSize(int Width, int Height, int NewWidth, int NewHeight)
        {
            if ((Width <= NewWidth) && (Height <= NewHeight))
                return new Size(Width, Height);
            long ImageWidthValue;
            if (Width < Height)
            {
                ImageWidthValue = ((long)Width * NewHeight) / Height;
                if (ImageWidthValue == 0)
                    ImageWidthValue = 1;
                if (ImageWidthValue <= NewWidth)
                    return new Size((int)ImageWidthValue, NewHeight);
            }
            long ImageHeightValue = ((long)Height * NewWidth) / Width;
            if (ImageHeightValue == 0)
                ImageHeightValue = 1;
            if (ImageHeightValue <= NewHeight)
                return new Size(NewWidth, (int)ImageHeightValue);
            ImageWidthValue = ((long)Width * NewHeight) / Height;
            if (ImageWidthValue == 0)
                ImageWidthValue = 1;
            return new Size((int)ImageWidthValue, NewHeight);
        }

  // Event

        protected override void OnThreadWork()
        {
            WelsaTroImage ImageItem = (WelsaTroImage)ThreadObject;
            if (ImageItem.Remove)
                return;
            TDDrawMode SaveMode = TDDrawMode.Undefined;
            TDDrawImage Image = null;
            // When both sources are set, the decoded bytes win, because the byte-array branch runs
            // second and overwrites Image.
            if (ImageItem.Image != null)
                Image = ImageItem.Image;
            if (ImageItem.ByteArray != null)
                Image = TDDrawImage.FromStream(false, new MemoryStream(ImageItem.ByteArray, false));
            // A null or empty decode marks the job Remove, so Remove means failed as well as
            // cancelled.
            if ((Image == null) || !Image.HasMemory)
            {
                ImageItem.Remove = true;
                return;
            }
            if (ImageItem.Remove)
                return;
            // With no Rect given, the crop is taken from the whole image. Rect starts at the
            // top-left, takes the full short side, and cuts the long side to the target's aspect
            // ratio. A source whose short side fits the target shrinks the target instead.
            // Example: image 1000x500 with target 200x200 gives Rect 500x500 (200*500/200) and
            // keeps the target at 200x200.
            if (ImageItem.Rect.Width == 0)
            {
                if (Image.Width > Image.Height)
                {
                    if (Image.Height <= ImageItem.Size.Height)
                    {
                        ImageItem.Rect.Height = Image.Height;
                        // Size is a field of a mutable struct, so this writes into the item
                        // itself, and the reduced size stays with the job.
                        ImageItem.Size.Height = Image.Height;
                        // The target height now equals the image height, so the else branch sets
                        // Rect.Width to the target width.
                        if (Image.Width < ImageItem.Size.Width)
                        {
                            ImageItem.Size.Width = Image.Width;
                            ImageItem.Rect.Width = Image.Width;
                        }
                        else
                            ImageItem.Rect.Width = (ImageItem.Size.Width * Image.Height) / ImageItem.Size.Height;
                    }
                    else
                    {
                        ImageItem.Rect.Height = Image.Height;
                        // All operands are int, so the ratio truncates, and a zero target
                        // dimension throws DivideByZeroException.
                        ImageItem.Rect.Width = (ImageItem.Size.Width * Image.Height) / ImageItem.Size.Height;
                    }
                }
                else
                {
                    if (Image.Width <= ImageItem.Size.Width)
                    {
                        ImageItem.Rect.Width = Image.Width;
                        ImageItem.Size.Width = Image.Width;
                        if (Image.Height < ImageItem.Size.Height)
                        {
                            ImageItem.Size.Height = Image.Height;
                            ImageItem.Rect.Height = Image.Height;
                        }
                        else
                            ImageItem.Rect.Height = (ImageItem.Size.Height * Image.Width) / ImageItem.Size.Width;
                    }
                    else
                    {
                        ImageItem.Rect.Width = Image.Width;
                        ImageItem.Rect.Height = (ImageItem.Size.Height * Image.Width) / ImageItem.Size.Width;
                    }
                }
            }
            else
                if (ImageItem.Rect.Width > ImageItem.Rect.Height)
                {
                    // A caller-supplied Rect is fitted by the same rules and keeps its X and Y. If
                    // the Rect's short side fits the target, the target shrinks; otherwise the
                    // Rect's long side is cut to the target ratio. Example: Rect 300x100 with
                    // target 150x150: the height 100 fits, so the target becomes 150x100, and
                    // Rect.Width becomes 150*100/100 = 150.
                    if (ImageItem.Rect.Height <= ImageItem.Size.Height)
                    {
                        ImageItem.Size.Height = ImageItem.Rect.Height;
                        if (ImageItem.Rect.Width < ImageItem.Size.Width)
                            ImageItem.Size.Width = ImageItem.Rect.Width;
                        else
                            ImageItem.Rect.Width = (ImageItem.Size.Width * ImageItem.Rect.Height) / ImageItem.Size.Height;
                    }
                    else
                        ImageItem.Rect.Width = (ImageItem.Size.Width * ImageItem.Rect.Height) / ImageItem.Size.Height;
                }
                else
                {
                    // A portrait or square Rect uses the same rules with width and height swapped.
                    if (ImageItem.Rect.Width <= ImageItem.Size.Width)
                    {
                        ImageItem.Size.Width = ImageItem.Rect.Width;
                        if (ImageItem.Rect.Height < ImageItem.Size.Height)
                            ImageItem.Size.Height = ImageItem.Rect.Height;
                        else
                            ImageItem.Rect.Height = (ImageItem.Size.Height * ImageItem.Rect.Width) / ImageItem.Size.Width;
                    }
                    else
                        ImageItem.Rect.Height = (ImageItem.Size.Height * ImageItem.Rect.Width) / ImageItem.Size.Width;
                }
            // The last cancellation check before the costly draw.
            if (ImageItem.Remove)
                return;
            ImageItem.Mode = SaveMode;
            // No scaling is needed here, so the decoded image itself becomes the result, and also
            // the original when asked, without any copy.
            if (ImageItem.Size == Image.Size)
            {
                ImageItem.Mode = Image.GetDrawMode();
                ImageItem.Image = Image;
                if (ImageItem.Original)
                    ImageItem.ImageOriginal = Image;
                return;
            }
            // Otherwise a target-size image is allocated, and the Rect region of the source is
            // drawn with the quality scaler in Copy mode so that it fills the whole image.
            ImageItem.Image = new TDDrawImage(ImageItem.Size.Width, ImageItem.Size.Height, false);
            TDDrawSurface Surface = new TDDrawSurface(ImageItem.Image);
            Surface.DrawImageQuality(TDDrawMode.Copy,
                0,
                0,
                ImageItem.Size.Width,
                ImageItem.Size.Height,
                Image,
                ImageItem.Rect.X,
                ImageItem.Rect.Y,
                ImageItem.Rect.Width,
                ImageItem.Rect.Height);
            // An allocation that produced no memory marks the job Remove and leaves Mode
            // Undefined.
            if ((ImageItem.Image == null) || !ImageItem.Image.HasMemory)
            {
                ImageItem.Remove = true;
                return;
            }
            ImageItem.Mode = ImageItem.Image.GetDrawMode();
            // ImageOriginal keeps the unscaled decode, so the item holds both images.
            if (ImageItem.Original)
                ImageItem.ImageOriginal = Image;
        }

  // Public

        public bool AddItem(TDDrawImage Image, System.Drawing.Size Size)
        {
            // Only the null check is done here; decoding and fitting happen on the worker.
            if (Image == null)
                return false;
            MyItemList.Add(new WelsaTroImage(Image, Size));
            return true;
        }
        public bool AddItem(TDDrawImage Image, System.Drawing.Size Size, object Item)
        {
            if (Image == null)
                return false;
            MyItemList.Add(new WelsaTroImage(Image, Size, Item));
            return true;
        }
        public bool AddItem(TDDrawImage Image, System.Drawing.Size Size, Rectangle Rect, object Item)
        {
            if (Image == null)
                return false;
            MyItemList.Add(new WelsaTroImage(Image, Size, Rect, Item));
            return true;
        }
        public bool AddItem(bool Original, byte[] ByteArray, System.Drawing.Size Size)
        {
            // Null or empty arrays are refused; any other bytes are only checked when the worker
            // tries to decode them.
            if ((ByteArray == null) || (ByteArray.Length == 0))
                return false;
            MyItemList.Add(new WelsaTroImage(Original, ByteArray, Size));
            return true;
        }
        public bool AddItem(bool Original, byte[] ByteArray, System.Drawing.Size Size, object Item)
        {
            if ((ByteArray == null) || (ByteArray.Length == 0))
                return false;
            MyItemList.Add(new WelsaTroImage(Original, ByteArray, Size, Item));
            return true;
        }
        public bool AddItem(bool Original, byte[] ByteArray, System.Drawing.Size Size, Rectangle Rect, object Item)
        {
            if ((ByteArray == null) || (ByteArray.Length == 0))
                return false;
            MyItemList.Add(new WelsaTroImage(Original, ByteArray, Size, Rect, Item));
            return true;
        }

        /// <summary>
        /// Every entry gets the same Size. The list entries are not checked one by one, so a null
        /// image is queued and later marked Remove by OnThreadWork.
        /// </summary>
        public bool AddItemList(List<TDDrawImage> ImageList, System.Drawing.Size Size)
        {
            if ((ImageList == null) || (ImageList.Count == 0))
                return false;
            foreach (TDDrawImage Image in ImageList)
                MyItemList.Add(new WelsaTroImage(Image, Size));
            return true;
        }

        public bool AddItemList(bool Original, List<byte[]> ByteList, System.Drawing.Size Size)
        {
            if ((ByteList == null) || (ByteList.Count == 0))
                return false;
            // A null array in the list is queued as well and ends up marked Remove when the worker
            // finds nothing to decode.
            foreach (byte[] ByteArray in ByteList)
                MyItemList.Add(new WelsaTroImage(Original, ByteArray, Size));
            return true;
        }

        public void Clear()
        {
            MyItemList.Clear();
            // A running job is flagged, not stopped; the worker checks Remove before its next
            // step.
            if (MyRunItem == null)
                return;
            MyRunItem.Remove = true;
            MyRunItem = null;
        }

        /// <summary>
        /// Poll this repeatedly. It returns true while the thread is busy or after starting the
        /// oldest entry. It returns false once the queue is empty and the thread is idle, and it
        /// then drops the running-item reference.
        /// </summary>
        public bool RunNext()
        {
            if (MyItemList.Count == 0)
            {
                if (StateRun)
                    return true;
                MyRunItem = null;
                return false;
            }
            if (StateRun)
                return true;
            MyRunItem = MyItemList[0];
            MyItemList.RemoveAt(0);
            Run(MyRunItem);
            return true;
        }

    }
}
