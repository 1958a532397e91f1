using System.Collections.Generic;
using TDDraw;

namespace TDDrawUser
{
	/// <summary>
	/// The font TDFontWindow starts with and hands back, and the user's font list it offers.
	/// </summary>
	public class TDFontArgs
	{
		/// <summary>The chosen font; its size is in pixels.</summary>
		public TDDrawFont Font;
		/// <summary>The user's fonts, without duplicates.</summary>
		public List<TDDrawFont> FontList = new List<TDDrawFont>();

		/// <summary>Sets the font the next ShowDialog starts with.</summary>
		public void Install(TDDrawFont Font)
		{
			this.Font = Font;
		}

		/// <summary>Adds a font to the list; one with the same name, size and style is not added again.</summary>
		public void AddFont(TDDrawFont Font)
		{
			foreach (TDDrawFont Item in this.FontList)
			{
				if (Item.Name == Font.Name && Item.Size == Font.Size && Item.Style == Font.Style) { return; }
			}
			this.FontList.Add(Font);
		}
	}
}
