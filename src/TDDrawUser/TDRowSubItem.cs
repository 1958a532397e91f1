using TDDraw;

namespace TDDrawUser
{
	/// <summary>One cell of a row: a text (with its own font if set), an image or a cell of the column's image strip.</summary>
	public class TDRowSubItem
	{
		public string Text;
		public TDDrawImage Image;
		public int ImageIndex = -1;
		public TDDrawFont Font;
		/// <summary>Caller's value kept with the cell.</summary>
		public object Tag;
		/// <summary>Clicking the cell raises the column's ClickEvent instead of selecting the row.</summary>
		public bool Clickable;
		/// <summary>Clicking the cell selects the row.</summary>
		public bool Selectable;
		/// <summary>Ctrl-clicking the cell adds the row to the selection.</summary>
		public bool MultiSelectable;
	}
}
