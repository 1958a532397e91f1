/*
 * Encodes the image passed in ThreadObject to PNG bytes on a worker thread and stores the byte
 * array back into ThreadObject.
 */
using System.Drawing;
using System.Drawing.Imaging;
using TDDraw;
using TDDrawUser;

namespace WelsaTro
{
    public class WelsaTroPNGThread : TDThread
    {
        public WelsaTroPNGThread()
        {
        }

  // Event

        protected override void OnThreadWork()
        {
            TDDrawImage Image = (TDDrawImage)ThreadObject;
            ThreadObject = Image.ToArrayImage(ImageFormat.Png);
        }
    }
}
