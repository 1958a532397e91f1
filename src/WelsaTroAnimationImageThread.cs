/*
 * Queues animation sources and renders each one into a still image of a wanted size on a
 * background thread. AddItem wraps the memory, Size and tag in a WelsaTroAnimation and appends it
 * to the queue. Each RunNext call, when the thread is idle, takes the oldest entry, records it as
 * the running item and passes it to the inherited Run; OnThreadWork then reads it back as
 * ThreadObject. Clear empties the queue and flags the running item Remove, which OnThreadWork
 * checks between steps so it can stop early. The result goes into the item's Image, and the item's
 * Size may be shrunk to the source size.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using TDDraw;
using TDDrawUser;
using TDMedia;

namespace WelsaTro
{
    public class WelsaTroAnimationImageThread : TDThread
    {

  // Variable

        List<WelsaTroAnimation> MyItemList;
        /// <summary>
        /// The entry last passed to Run; Clear uses it to flag cancellation of the job in progress.
        /// </summary>
        WelsaTroAnimation MyRunItem;
        /// <summary>
        /// One player is created once and reused for every item; each OnThreadWork opens a source
        /// on it and releases that source when done.
        /// </summary>
        TDPictureAnimationPlayer MyPlayer;

  // Construct

        public WelsaTroAnimationImageThread()
        {

            MyItemList = new List<WelsaTroAnimation>();
            MyPlayer = new TDPictureAnimationPlayer(false);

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
            WelsaTroAnimation ImageItem = (WelsaTroAnimation)ThreadObject;
            // Cancelled before the work started, so Image stays null.
            if (ImageItem.Remove)
                return;
            if (!MyPlayer.OpenSource(ImageItem.Memory.Memory))
                return;
            // Clear may have run while the source was opening; the source is already open here, so
            // it must be released before returning.
            if (ImageItem.Remove)
            {
                MyPlayer.Release();
                return;
            }
            RectangleF Rect;
            Rect = new RectangleF();
            // Rect is the source region to sample, anchored at the top-left corner because X and Y
            // stay 0. When the source's short side fits in the target, that side is used at its
            // own size and the target shrinks to match. Otherwise Rect takes the source's full
            // short side and cuts the long side to the target's aspect ratio. Example: source
            // 800x400 with target 100x100 fails 400 <= 100, so Rect becomes 400x400 (100*400/100),
            // the left square, and the target stays 100x100.
            if (MyPlayer.Width > MyPlayer.Height)
            {
                if (MyPlayer.Height <= ImageItem.Size.Height)
                {
                    Rect.Height = MyPlayer.Height;
                    // Size is a field of a mutable struct, so this assignment changes the queued
                    // item itself, and the shrunk size stays on the item.
                    ImageItem.Size.Height = MyPlayer.Height;
                    // The target height now equals the source height, so the else branch gives a
                    // Rect.Width equal to the target width. Example: source 800x300 with target
                    // 500x400 gives a target of 500x300 and a Rect of 500x300.
                    if (MyPlayer.Width < ImageItem.Size.Width)
                    {
                        ImageItem.Size.Width = MyPlayer.Width;
                        Rect.Width = MyPlayer.Width;
                    }
                    else
                        Rect.Width = (ImageItem.Size.Width * MyPlayer.Height) / ImageItem.Size.Height;
                }
                else
                {
                    Rect.Height = MyPlayer.Height;
                    // These ratio formulas require a non-zero target Size.
                    Rect.Width = (ImageItem.Size.Width * MyPlayer.Height) / ImageItem.Size.Height;
                }
            }
            else
            {
                if (MyPlayer.Width <= ImageItem.Size.Width)
                {
                    Rect.Width = MyPlayer.Width;
                    ImageItem.Size.Width = MyPlayer.Width;
                    if (MyPlayer.Height < ImageItem.Size.Height)
                    {
                        ImageItem.Size.Height = MyPlayer.Height;
                        Rect.Height = MyPlayer.Height;
                    }
                    else
                        Rect.Height = (ImageItem.Size.Height * MyPlayer.Width) / ImageItem.Size.Width;
                }
                else
                {
                    Rect.Width = MyPlayer.Width;
                    Rect.Height = (ImageItem.Size.Height * MyPlayer.Width) / ImageItem.Size.Width;
                }
            }
            int BufferWidth = ImageItem.Size.Width;
            int BufferHeight = ImageItem.Size.Height;
            // The buffer is sized from the possibly reduced target, and the chosen Rect is drawn
            // to fill all of it.
            ImageItem.Image = new TDDrawImage(BufferWidth, BufferHeight, 0xFFFFFFFF);
            MyPlayer.BackColor = 0;
            // Sources that report alpha go through the alpha-aware renderer; both calls write into
            // the buffer's memory.
            if (MyPlayer.HasAlpha)
                MyPlayer.MakeFrameImageAlpha(ImageItem.Image.Memory, BufferWidth, BufferHeight, new RectangleF(0, 0, BufferWidth, BufferHeight), Rect);
            else
                MyPlayer.MakeFrameImage(ImageItem.Image.Memory, BufferWidth, BufferHeight, new RectangleF(0, 0, BufferWidth, BufferHeight), Rect);
            // Frees the source so that the shared player can open the next item.
            MyPlayer.Release();
        }

  // Public

        public bool AddItem(TDFileMemory Memory, System.Drawing.Size Size, object Item)
        {
            // Rejects null memory or memory without data. A valid item is only queued; nothing
            // runs until RunNext is called.
            if ((Memory == null) || !Memory.HasMemory)
                return false;
            MyItemList.Add(new WelsaTroAnimation(Memory, Size, Item));
            return true;
        }

        public void Clear()
        {
            MyItemList.Clear();
            // Cancellation is a flag rather than a stop: OnThreadWork checks Remove and abandons
            // its work.
            if (MyRunItem == null)
                return;
            MyRunItem.Remove = true;
            MyRunItem = null;
        }

        /// <summary>
        /// Call this repeatedly to drain the queue in first-in, first-out order. It returns true
        /// while the thread is busy or after starting the oldest entry. It returns false only when
        /// the queue is empty and the thread is idle, and it then drops the running-item reference.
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
