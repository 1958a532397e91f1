using System.Diagnostics;

namespace IOSystem
{
	public static class IOTime
	{
		private static readonly Stopwatch MyWatch = Stopwatch.StartNew();

		/// <summary>
		/// Monotonic milliseconds for measuring durations (differences of two readings).
		/// </summary>
		public static long MilliTicks
		{
			get
			{
				return MyWatch.ElapsedMilliseconds;
			}
		}
	}
}
