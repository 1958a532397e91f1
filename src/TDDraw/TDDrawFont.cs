using System;
using System.Drawing;

namespace TDDraw
{
	/// <summary>
	/// A font for drawing text into pictures (a System.Drawing font, normally in pixel units).
	/// </summary>
	public class TDDrawFont
	{
		private static TDDrawFont MyMenuFont;
		private Font MyFont;

		/// <summary>
		/// Creates a font by family name.
		/// </summary>
		public TDDrawFont(string Name, float Size, FontStyle Style, GraphicsUnit Unit)
		{
			try
			{
				this.MyFont = new Font(Name, Size, Style, Unit);
			}
			catch (ArgumentException)
			{
				this.MyFont = null;
			}
		}

		/// <summary>
		/// Creates a font of a family.
		/// </summary>
		public TDDrawFont(FontFamily Family, float Size, FontStyle Style, GraphicsUnit Unit)
		{
			try
			{
				this.MyFont = new Font(Family, Size, Style, Unit);
			}
			catch (ArgumentException)
			{
				// The family lacks this style, so the regular face is used.
				this.MyFont = new Font(Family, Size, FontStyle.Regular, Unit);
			}
		}

		/// <summary>
		/// Creates a regular font of a family.
		/// </summary>
		public TDDrawFont(FontFamily Family, float Size, GraphicsUnit Unit) : this(Family, Size, FontStyle.Regular, Unit)
		{
		}

		/// <summary>
		/// The menu font of the system, in pixel units.
		/// </summary>
		public static TDDrawFont MenuFont
		{
			get
			{
				if (MyMenuFont == null)
				{
					Font System = SystemFonts.MenuFont ?? SystemFonts.DefaultFont;
					float Pixels = System.Unit == GraphicsUnit.Pixel ? System.Size : System.SizeInPoints * 96f / 72f;
					MyMenuFont = new TDDrawFont(System.FontFamily, (float)Math.Round(Pixels), System.Style, GraphicsUnit.Pixel);
				}
				return MyMenuFont;
			}
		}

		/// <summary>
		/// The System.Drawing font; null when it could not be created.
		/// </summary>
		public Font Font
		{
			get
			{
				return this.MyFont;
			}
		}

		/// <summary>
		/// True when the font was created.
		/// </summary>
		public bool HasHandle
		{
			get
			{
				return this.MyFont != null;
			}
		}

		/// <summary>
		/// Family name of the font actually used.
		/// </summary>
		public string Name
		{
			get
			{
				return this.MyFont == null ? string.Empty : this.MyFont.Name;
			}
		}

		/// <summary>
		/// The font family.
		/// </summary>
		public FontFamily Family
		{
			get
			{
				return this.MyFont == null ? FontFamily.GenericSansSerif : this.MyFont.FontFamily;
			}
		}

		/// <summary>
		/// Em size in the font's unit.
		/// </summary>
		public float Size
		{
			get
			{
				return this.MyFont == null ? 0f : this.MyFont.Size;
			}
		}

		/// <summary>
		/// Style (bold, italic, ...).
		/// </summary>
		public FontStyle Style
		{
			get
			{
				return this.MyFont == null ? FontStyle.Regular : this.MyFont.Style;
			}
		}

		/// <summary>
		/// Line height in pixels.
		/// </summary>
		public int Height
		{
			get
			{
				return this.MyFont == null ? 0 : (int)Math.Ceiling(this.MyFont.GetHeight(96f));
			}
		}
	}
}
