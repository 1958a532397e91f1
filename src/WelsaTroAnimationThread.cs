/*
 * Runs TDAnimationMain.MakeMemory on a worker thread and replaces the animation in ThreadObject
 * with its result.
 */
using TDDraw;
using TDDrawUser;

namespace WelsaTro
{
    public class WelsaTroAnimationThread : TDThread
    {
        public WelsaTroAnimationThread()
        {
        }

  // Event

        protected override void OnThreadWork()
        {
            TDAnimationMain Animation = (TDAnimationMain)ThreadObject;
            ThreadObject = Animation.MakeMemory();
        }

    }
}
