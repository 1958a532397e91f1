/*
 * Holds one queued animation render request: the source file memory, the wanted output size, a
 * caller tag, a cancel flag and the rendered image.
 */
using System;
using System.Drawing;
using TDDraw;
using TDMedia;

namespace WelsaTro
{
    public class WelsaTroAnimation
    {
        public bool Remove;
        public TDDrawImage Image;
        public TDFileMemory Memory;
        public Size Size;
        public object Item;

        public WelsaTroAnimation(TDFileMemory Memory, System.Drawing.Size Size, object Item)
        {
            this.Memory = Memory;
            this.Size = Size;
            this.Item = Item;
        }
    }
}
