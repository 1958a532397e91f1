/*
 * Holds one shared 20-pixel font in the menu font's family, built once by the static constructor.
 */
using System.Drawing;
using TDDraw;

namespace WelsaTro
{
	public class WelsaTroFont
	{
		private static TDDrawFont MyFont;
		public static TDDrawFont Font {
			get {
				return WelsaTroFont.MyFont;
			}
		}
		static WelsaTroFont()
		{
			WelsaTroFont.MyFont = new TDDrawFont (TDDrawFont.MenuFont.Family, 20f, GraphicsUnit.Pixel);
		}
	}
}
