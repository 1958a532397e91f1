using System.Collections.Generic;
using TDDraw;

namespace TDDrawUser
{
	/// <summary>One row of a TDColumnControl: its cells, in column order, and the object it stands for.</summary>
	public class TDRowItem
	{
		public TDRowItem(object Tag)
		{
			this.Tag = Tag;
			this.ItemList = new List<TDRowSubItem>();
		}

		public object Tag { get; set; }

		public List<TDRowSubItem> ItemList { get; private set; }

		public bool Selected { get; set; }

		public void AddRowSelectableText(string Text)
		{
			this.ItemList.Add(new TDRowSubItem { Text = Text, Selectable = true });
		}

		public void AddRowSelectableFontText(TDDrawFont Font, string Text)
		{
			this.ItemList.Add(new TDRowSubItem { Text = Text, Font = Font, Selectable = true });
		}

		/// <summary>Image cell: Image, or when it is null cell ImageIndex of the column's image strip.</summary>
		public void AddRowSelectableImage(TDDrawImage Image, int ImageIndex = -1)
		{
			this.ItemList.Add(new TDRowSubItem { Image = Image, ImageIndex = ImageIndex, Selectable = true });
		}

		public void AddImageClickableButton(TDDrawImage Image, int ImageIndex)
		{
			this.ItemList.Add(new TDRowSubItem { Image = Image, ImageIndex = ImageIndex, Clickable = true });
		}

		public void AddRowSelectableEmpty()
		{
			this.ItemList.Add(new TDRowSubItem { Selectable = true });
		}

		public void AddRowMultiSelectableEmpty()
		{
			this.ItemList.Add(new TDRowSubItem { Selectable = true, MultiSelectable = true });
		}
	}
}
