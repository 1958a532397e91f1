/*
 * Writes and reads a named group of image items in the project's binary stream. Save writes the
 * name, the item count, then each item in order; Load reads them back in that order and stops at
 * the first bad value or failed item.
 */
using System;
using System.Collections.Generic;

namespace WelsaTro
{
	public class WelsaTroImageGroup
	{
		public const int MaxItems = 100;
		public string Name;
		public int Index;
		public List <WelsaTroImageItem> ItemList;
		public WelsaTroImageGroup ()
		{
			this.ItemList = new List<WelsaTroImageItem> ();
		}
		/// <summary>
		/// Returns false as soon as a write error or an item save fails, so later items are not
		/// written.
		/// </summary>
		public bool Save (WelsaTroProject Project)
		{
			IOSystem.IOBinaryWriter bw;

			bw = Project.Writer;
			bw.SetString (this.Name);
			bw.SetInt32 (this.ItemList.Count);
			if (bw.HasError) return Project.SaveError (WelsaTroProject.SaveError_Write);
			foreach (WelsaTroImageItem ii in this.ItemList) if (!ii.Save (Project)) return false;
			return true;
		}
		public static WelsaTroImageGroup Load (WelsaTroProject Project)
		{
			int i;
			WelsaTroImageGroup ig;
			WelsaTroImageItem ii;
			IOSystem.IOBinaryReader br;

			ig = new WelsaTroImageGroup ();
			br = Project.Reader;
			ig.Name = br.GetString ();
			// A null or empty name counts as corrupt data, so Save needs a non-empty Name.
			if (ig.Name == null || ig.Name == String.Empty) {
				Project.LoadReadError ();
				return null;
			}
			i = br.GetInt32 ();
			if (i < 0) {
				Project.LoadReadError ();
				return null;
			}
			// Counts down the item count, e.g. 3 gives three Load calls.
			for (; i-- > 0; ) {
				ii = WelsaTroImageItem.Load (Project);
				if (ii == null) return null;
				ig.ItemList.Add (ii);
			}
			// The group is added to the project only after all its items load.
			Project.ImageGroupList.Add (ig);
			return ig;
		}
	}
}
