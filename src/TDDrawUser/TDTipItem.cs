using System.Drawing;

namespace TDDrawUser
{
	/// <summary>A tool tip: its text and the screen rectangle it belongs to (shown below it).</summary>
	public class TDTipItem
	{
		public Point ScreenPoint { get; set; }
		public Size ScreenSize { get; set; }
		public string Text { get; set; }
	}
}
