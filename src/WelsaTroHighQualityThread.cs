/*
 * Runs on a worker thread: reads two images from ThreadObject, wraps the first in a surface and
 * high-quality draws the second onto it.
 */
using TDDraw;

namespace WelsaTro
{
	public class WelsaTroHighQualityThread:TDDrawUser.TDThread
	{
		public WelsaTroHighQualityThread()
		{
		}

		protected override void OnThreadWork()
		{
			TDDrawImage[]Images=(TDDrawImage[])this.ThreadObject;
			TDDrawSurface Surface=new TDDrawSurface(Images[0]);
			Surface.DrawImageHighQuality(Images[1]);
		}
	}
}
