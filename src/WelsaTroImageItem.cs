/*
 * Links a rectangle to a project item by reference and stores it as a rectangle plus an index.
 */
using System;
using System.Drawing;
using TDDraw;
using TDMedia;

namespace WelsaTro
{
	public class WelsaTroImageItem
	{
		public bool Select;
		public TDDrawMode Mode;
		public Rectangle Rect;
		public TDDrawImage Image;
		public int ImageID;
		public WelsaTroItem Item;
		public WelsaTroImageItem ()
		{
		}
		/// <summary>
		/// Increments the item's Reference, just as Load does, so both ways of creating an item
		/// count it.
		/// </summary>
		public WelsaTroImageItem (Rectangle Rect, WelsaTroItem Item)
		{
			Item.Reference++;
			this.Rect = Rect;
			this.ImageID = Item.ImageID;
			this.Item = Item;
		}
		public bool Save (WelsaTroProject Project)
		{
			int i;
			IOSystem.IOBinaryWriter bw;

			bw = Project.Writer;
			bw.SetRectangle (this.Rect);
			// Only the item's Index is written, and Load reads it back as a position in
			// Project.ImageList.
			i = this.Item.Index;
			bw.SetInt32 (i);
			if (!bw.HasError) return true;
			return Project.SaveError (WelsaTroProject.SaveError_Write);
		}
		public static WelsaTroImageItem Load (WelsaTroProject Project)
		{
			int i;
			WelsaTroImageItem ii;
			IOSystem.IOBinaryReader br;

			ii = new WelsaTroImageItem ();
			br = Project.Reader;
			ii.Rect = br.GetRectangle ();
			i = br.GetInt32 ();
			// An index outside the list, e.g. 5 when ImageList holds 5 entries, is a read error.
			if (i < 0 || i >= Project.ImageList.Count) {
				Project.LoadReadError ();
				return null;
			}
			ii.Item = Project.ImageList [i];
			ii.ImageID = ii.Item.ImageID;
			ii.Item.Reference++;
			return ii;
		}
	}
}
