/*
 * Draws a scrollable list with a header row of columns and rows of text or image cells. MyWidths
 * is filled by ColumnAutoSize, and painting and mouse hit tests both read it. MyScrollY is kept in
 * range by LimitScroll. Rows live in MyRowList, and MySelectList holds the rows whose Selected
 * flag the selection methods set. Mouse down and up both go through RowAction. RowAction turns the
 * pointer position into a column and a row, then sorts, clicks, selects or clears, and raises the
 * matching event for both the press and the release.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TDDraw;

namespace TDDrawUser
{
	/// <summary>
	/// List with a header of columns and rows of cells (text or images). A click selects a row
	/// (Ctrl on a multi-selectable cell adds to the selection), a click on a clickable cell raises
	/// ClickEvent, a click on the header sorts by that column, the wheel scrolls.
	/// </summary>
	public class TDColumnControl : TDDrawControl, IEnumerable<TDRowItem>
	{
		/// <summary>
		/// Down tells whether the call comes from the press or the release. SubIndex is -1 and
		/// SubItem is null when the click lies right of the last column or past the row's cells.
		/// </summary>
		public delegate void RowHandler(TDColumnControl Control, bool Down, MouseButtons Button, int RowIndex, TDRowItem RowItem, int SubIndex, TDRowSubItem SubItem);
		/// <summary>
		/// Count is the number of selected rows after the toggle.
		/// </summary>
		public delegate void MultiSelectHandler(TDColumnControl Control, bool Down, MouseButtons Button, int Count);
		/// <summary>
		/// Receives the live row list, so a handler can reorder it in place. UserSort starts false
		/// on each call.
		/// </summary>
		public delegate void SortHandler(TDColumnControl Control, ref bool UserSort, int ColumnIndex, List<TDRowItem> RowList);

		public event RowHandler SelectEvent;
		public event RowHandler ClickEvent;
		public event MultiSelectHandler MultiSelectEvent;
		public event SortHandler SortEvent;

		private List<TDColumnItem> MyColumnList = new List<TDColumnItem>();
		private List<TDRowItem> MyRowList = new List<TDRowItem>();
		/// <summary>
		/// Kept in step with each row's Selected flag by the selection methods here. RowSelectItem
		/// and MultiSelectEvent read it.
		/// </summary>
		private List<TDRowItem> MySelectList = new List<TDRowItem>();
		/// <summary>
		/// Pixel width per column, including header padding. While it is still empty, OnPaint draws
		/// no header or cells and clicks find no column.
		/// </summary>
		private int[] MyWidths = new int[0];
		private TDDrawFont MyFont = TDDrawFont.MenuFont;
		private Padding MyTextPadding = new Padding(4, 3, 4, 3);
		private Padding MyColumnTextPadding = new Padding(4, 3, 4, 3);
		/// <summary>
		/// Font height plus the vertical text padding, e.g. 13 + 3 + 3 = 19 with the default
		/// padding.
		/// </summary>
		private int MyRowHeight;
		/// <summary>
		/// Pixels the rows are scrolled up under the header, clamped by LimitScroll to 0 through
		/// the overflow height.
		/// </summary>
		private int MyScrollY;
		/// <summary>
		/// -1 until a header click sorts, so UpdateSort does nothing before then.
		/// </summary>
		private int MySortColumn = -1;
		private bool MySortDown;

		public TDColumnControl()
		{
			this.MyRowHeight = this.MyFont.Height + this.MyTextPadding.Vertical;
		}

		public TDDrawFont Font
		{
			get { return this.MyFont; }
			set { this.MyFont = value; this.MyRowHeight = value.Height + this.MyTextPadding.Vertical; }
		}

		/// <summary>Space around the text of a cell; sets the row height.</summary>
		public Padding TextPadding
		{
			get { return this.MyTextPadding; }
			set { this.MyTextPadding = value; this.MyRowHeight = this.MyFont.Height + value.Vertical; }
		}

		public Padding ColumnTextPadding
		{
			get { return this.MyColumnTextPadding; }
			set { this.MyColumnTextPadding = value; }
		}

		public int RowHeight
		{
			get { return this.MyRowHeight; }
			// Overrides the derived height until the next Font or TextPadding set recomputes it.
			set { this.MyRowHeight = value; }
		}

		public int ColumnHeight
		{
			// The header's height uses ColumnTextPadding, while rows use TextPadding, so the two
			// can differ.
			get { return this.MyFont.Height + this.MyColumnTextPadding.Vertical; }
		}

		/// <summary>Strip of the image cells that give an ImageIndex; drawn in ImageStripRect of the cell.</summary>
		public TDDrawImage ImageStrip { get; set; }
		public Rectangle ImageStripRect { get; set; }
		public TDDrawMode ImageStripMode { get; set; }
		/// <summary>Where the image cells that carry their own image draw it, and how.</summary>
		public Point ImageLocation { get; set; }
		public TDDrawMode ImageMode { get; set; }

		/// <summary>A click on empty space does not clear the selection.</summary>
		public bool UseNoUnselected { get; set; }

		public int RowCount
		{
			get { return this.MyRowList.Count; }
		}

		public List<TDRowItem> RowSelectList
		{
			get { return this.MySelectList; }
		}

		public int RowSelectCount
		{
			get { return this.MySelectList.Count; }
		}

		/// <summary>The selected row when exactly one row is selected, otherwise null.</summary>
		public TDRowItem RowSelectItem
		{
			get { return this.MySelectList.Count == 1 ? this.MySelectList[0] : null; }
		}

		public IEnumerator<TDRowItem> GetEnumerator()
		{
			return this.MyRowList.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.MyRowList.GetEnumerator();
		}

		public void AddColumnItem(TDColumnItem Item)
		{
			this.MyColumnList.Add(Item);
		}

		public void AddRowItem(TDRowItem Item)
		{
			this.MyRowList.Add(Item);
		}

		public void RemoveRowItem(TDRowItem Item)
		{
			this.MyRowList.Remove(Item);
			// Also dropped from the selection, so RowSelectList never keeps a row that is gone
			// from the list.
			this.MySelectList.Remove(Item);
		}

		public void RemoveSelectRowItem()
		{
			foreach (TDRowItem Item in this.MySelectList)
			{
				this.MyRowList.Remove(Item);
			}
			this.MySelectList.Clear();
		}

		/// <summary>Removes the columns and the rows.</summary>
		public void ClearList()
		{
			this.MyColumnList.Clear();
			this.ClearRowList();
		}

		public void ClearRowList()
		{
			this.MyRowList.Clear();
			this.MySelectList.Clear();
			// The scroll is reset because the old offset could exceed an empty or shorter list.
			this.MyScrollY = 0;
		}

		public void ClearSelectList()
		{
			foreach (TDRowItem Item in this.MySelectList)
			{
				Item.Selected = false;
			}
			this.MySelectList.Clear();
		}

		public void InvertSelectAll()
		{
			// Rebuilt from scratch, so afterwards the selection holds exactly the rows now
			// flagged, in row order.
			this.MySelectList.Clear();
			foreach (TDRowItem Item in this.MyRowList)
			{
				Item.Selected = !Item.Selected;
				if (Item.Selected)
				{
					this.MySelectList.Add(Item);
				}
			}
		}

		public TDRowItem GetRowItemByTag(object Tag)
		{
			// object.Equals lets a null Tag find the first row with a null Tag, and boxed value
			// types compare by value. Returns null when nothing matches.
			return this.MyRowList.Find(Item => object.Equals(Item.Tag, Tag));
		}

		public void UpdateSubItemText(TDRowItem Item, int SubIndex, string Text)
		{
			// A null item or an out-of-range SubIndex is ignored. No repaint happens here.
			if (Item != null && SubIndex < Item.ItemList.Count)
			{
				Item.ItemList[SubIndex].Text = Text;
			}
		}

		/// <summary>Selects Item only and scrolls it into view.</summary>
		public void SelectRow(bool UpdatePaint, TDRowItem Item, TDVerticalAlignment Alignment)
		{
			// Flags are cleared first so the previously selected rows lose their highlight.
			this.ClearSelectList();
			if (Item != null)
			{
				Item.Selected = true;
				this.MySelectList.Add(Item);
				this.VisibleRow(Item, Alignment);
			}
			if (UpdatePaint)
			{
				this.UpdatePaint();
			}
		}

		/// <summary>Scrolls so Item shows at the top, middle (Center/Middle) or bottom.</summary>
		public void VisibleRow(TDRowItem Item, TDVerticalAlignment Alignment)
		{
			int Index = this.MyRowList.IndexOf(Item);
			if (Index < 0)
			{
				return;
			}
			// Height left for rows below the header, e.g. 220 - 20 = 200.
			int Area = Math.Max(0, this.Height - this.ColumnHeight);
			int Y = Index * this.MyRowHeight;
			// A row that is already fully visible leaves the scroll unchanged.
			if (Y >= this.MyScrollY && Y + this.MyRowHeight <= this.MyScrollY + Area)
			{
				return;
			}
			switch (Alignment)
			{
				case TDVerticalAlignment.Center:
				case TDVerticalAlignment.Middle:
					// Centres the row, e.g. Y 300, Area 200, row height 20 gives 300 - 90 = 210.
					this.MyScrollY = Y - (Area - this.MyRowHeight) / 2;
					break;
				case TDVerticalAlignment.Bottom:
					this.MyScrollY = Y + this.MyRowHeight - Area;
					break;
				default:
					this.MyScrollY = Y;
					break;
			}
			// Clamped so rows near either end cannot scroll past the content.
			this.LimitScroll();
		}

		/// <summary>Measures the text and Text columns, gives the rest of the width to the Free columns.</summary>
		public void ColumnAutoSize()
		{
			this.MyWidths = new int[this.MyColumnList.Count];
			int Used = 0;
			int FreeCount = 0;
			for (int i = 0; i < this.MyColumnList.Count; i++)
			{
				TDColumnItem Column = this.MyColumnList[i];
				// A positive Width is used as is. Zero or less means the width is measured from
				// the header text, SizeText and, for Text columns, the cells.
				int Width = Column.Width;
				if (Width <= 0)
				{
					Width = this.GetTextWidth(this.MyFont, Column.Text ?? string.Empty);
					Width = Math.Max(Width, this.GetTextWidth(this.MyFont, Column.SizeText ?? string.Empty));
					if ((Column.Style & TDColumnStyleFlags.Text) != 0)
					{
						foreach (TDRowItem Row in this.MyRowList)
						{
							if (i < Row.ItemList.Count && Row.ItemList[i].Text != null)
							{
								Width = Math.Max(Width, this.GetTextWidth(Row.ItemList[i].Font ?? this.MyFont, Row.ItemList[i].Text));
							}
						}
					}
				}
				// Header padding is added to fixed widths too, so a Width of 60 becomes 68 with
				// the default padding.
				this.MyWidths[i] = Width + this.MyColumnTextPadding.Horizontal;
				if ((Column.Style & TDColumnStyleFlags.Free) != 0)
				{
					FreeCount++;
				}
				else
				{
					// Used sums only the non-Free columns; Free columns share what is left.
					Used += this.MyWidths[i];
				}
			}
			for (int i = 0; i < this.MyColumnList.Count; i++)
			{
				if ((this.MyColumnList[i].Style & TDColumnStyleFlags.Free) != 0)
				{
					// FreeCount is at least one here, because only Free columns reach this line.
					// E.g. Width 500, Used 300 and two Free columns give 100 each, unless a column
					// measured wider. A negative remainder keeps the measured width.
					this.MyWidths[i] = Math.Max(this.MyWidths[i], (this.Width - Used) / FreeCount);
				}
			}
		}

		public void UpdateAutoSize()
		{
			this.ColumnAutoSize();
			this.UpdatePaint();
		}

		/// <summary>Takes in the rows added or removed since the last call.</summary>
		public void UpdateList()
		{
			this.ColumnAutoSize();
			this.LimitScroll();
		}

		/// <summary>Sorts again by the last sorted column.</summary>
		public void UpdateSort()
		{
			if (this.MySortColumn >= 0)
			{
				this.Sort(this.MySortColumn, this.MySortDown);
			}
		}

		private void Sort(int ColumnIndex, bool Down)
		{
			this.MySortColumn = ColumnIndex;
			this.MySortDown = Down;
			bool UserSort = false;
			if (this.SortEvent != null)
			{
				// The handler runs before the built-in sort and sees the list in its current
				// order.
				this.SortEvent(this, ref UserSort, ColumnIndex, this.MyRowList);
			}
			if (!UserSort)
			{
				return;
			}
			// Compares cell text case-insensitively in the current culture. A row without that
			// cell compares as null, which sorts before any text. Down reverses the order.
			this.MyRowList.Sort((A, B) =>
			{
				string TextA = ColumnIndex < A.ItemList.Count ? A.ItemList[ColumnIndex].Text : null;
				string TextB = ColumnIndex < B.ItemList.Count ? B.ItemList[ColumnIndex].Text : null;
				int Result = string.Compare(TextA, TextB, StringComparison.CurrentCultureIgnoreCase);
				return Down ? -Result : Result;
			});
		}

		private void LimitScroll()
		{
			// Overflow height, e.g. 30 rows of 20 px with a 200 px area gives 600 - 200 = 400. A
			// list that fits gives 0.
			int Max = Math.Max(0, this.MyRowList.Count * this.MyRowHeight - (this.Height - this.ColumnHeight));
			this.MyScrollY = Math.Max(0, Math.Min(Max, this.MyScrollY));
		}

		protected override void OnResize()
		{
			// Free column widths depend on the control's Width, so they are recomputed on every
			// resize.
			this.ColumnAutoSize();
			this.LimitScroll();
		}

		protected override void OnPaint()
		{
			this.FillBackground(0xFFFFFFFF);
			int HeaderHeight = this.ColumnHeight;
			int X = 0;
			for (int i = 0; i < this.MyColumnList.Count && i < this.MyWidths.Length; i++)
			{
				this.FillRectangle(X, 0, this.MyWidths[i], HeaderHeight, 0xFFE8F0E8);
				this.DrawRectangle(X, 0, this.MyWidths[i] + 1, HeaderHeight, 0xFFB0B0B0);
				this.DrawTextLine(this.MyFont, this.MyColumnList[i].Text ?? string.Empty, X + this.MyColumnTextPadding.Left, this.MyColumnTextPadding.Top, this.MyWidths[i] - this.MyColumnTextPadding.Horizontal, 0xFF000000);
				X += this.MyWidths[i];
			}
			for (int r = 0; r < this.MyRowList.Count; r++)
			{
				// Row top on screen, e.g. header 20, row 3, height 20, scroll 40 gives 20 + 60 -
				// 40 = 40. Rows wholly above the header or below the bottom are skipped.
				int Y = HeaderHeight + r * this.MyRowHeight - this.MyScrollY;
				if (Y + this.MyRowHeight < HeaderHeight || Y > this.Height)
				{
					continue;
				}
				TDRowItem Row = this.MyRowList[r];
				if (Row.Selected)
				{
					this.FillRectangle(0, Y, this.Width, this.MyRowHeight, 0xFFC8E6C8);
				}
				X = 0;
				for (int i = 0; i < Row.ItemList.Count && i < this.MyWidths.Length; i++)
				{
					TDRowSubItem Cell = Row.ItemList[i];
					if (Cell.Image != null)
					{
						// The cell's own image is clipped to the column width and the row height.
						this.DrawImageAlpha(X + this.ImageLocation.X, Y + this.ImageLocation.Y, Math.Min(Cell.Image.Width, this.MyWidths[i]), Math.Min(Cell.Image.Height, this.MyRowHeight), Cell.Image, 0, 0);
					}
					else if (Cell.ImageIndex >= 0 && this.ImageStrip != null)
					{
						Rectangle Rect = this.ImageStripRect;
						// The strip is read sideways by cell: index 2 with a 16 px rect reads from
						// x 32.
						this.DrawImageAlpha(X + Rect.X, Y + Rect.Y, Rect.Width, Rect.Height, this.ImageStrip, Rect.Width * Cell.ImageIndex, 0);
					}
					if (Cell.Text != null)
					{
						int Width = this.MyWidths[i] - this.MyTextPadding.Horizontal;
						int TextX = X + this.MyTextPadding.Left;
						if ((this.MyColumnList[i].Style & TDColumnStyleFlags.Right) != 0)
						{
							// Puts the text's right end at the right padding. Math.Min keeps
							// over-long text from starting left of the left padding.
							TextX = X + this.MyWidths[i] - this.MyTextPadding.Right - Math.Min(Width, this.GetTextWidth(Cell.Font ?? this.MyFont, Cell.Text));
						}
						// Text turns grey while the control is disabled.
						this.DrawTextLine(Cell.Font ?? this.MyFont, Cell.Text, TextX, Y + this.MyTextPadding.Top, Width, this.Enabled ? 0xFF000000 : 0xFF909090);
					}
					X += this.MyWidths[i];
				}
			}
		}

		private void RowAction(bool Down, MouseButtons Button)
		{
			// Reads the current mouse position rather than the event's, so it reflects where the
			// pointer is when the handler runs.
			Point Location = this.PointToClient(Control.MousePosition);
			if (!this.Enabled)
			{
				return;
			}
			int SubIndex = -1;
			// The last column whose span holds X wins. SubIndex stays -1 right of every column.
			for (int i = 0, X = 0; i < this.MyWidths.Length; X += this.MyWidths[i], i++)
			{
				if (Location.X >= X && Location.X < X + this.MyWidths[i])
				{
					SubIndex = i;
				}
			}
			if (Location.Y < this.ColumnHeight)
			{
				if (!Down && SubIndex >= 0)
				{
					// Clicking the same column while it is ascending sorts descending. Any other
					// click sorts ascending.
					this.Sort(SubIndex, SubIndex == this.MySortColumn && !this.MySortDown);
					this.UpdatePaint();
				}
				return;
			}
			// E.g. header 20, scroll 40, row height 20, click at y 65 gives (65 - 20 + 40) / 20 =
			// row 4.
			int RowIndex = (Location.Y - this.ColumnHeight + this.MyScrollY) / this.MyRowHeight;
			if (RowIndex >= this.MyRowList.Count)
			{
				// A press below the last row clears the selection unless UseNoUnselected is set. A
				// release there does nothing.
				if (Down && !this.UseNoUnselected)
				{
					this.ClearSelectList();
					this.UpdatePaint();
				}
				return;
			}
			TDRowItem Row = this.MyRowList[RowIndex];
			TDRowSubItem Cell = SubIndex >= 0 && SubIndex < Row.ItemList.Count ? Row.ItemList[SubIndex] : null;
			// A clickable cell raises ClickEvent on both press and release and never changes the
			// selection.
			if (Cell != null && Cell.Clickable)
			{
				if (this.ClickEvent != null)
				{
					this.ClickEvent(this, Down, Button, RowIndex, Row, SubIndex, Cell);
				}
				this.UpdatePaint();
				return;
			}
			// Toggling needs Ctrl held, a MultiSelectEvent handler, and at least one
			// MultiSelectable cell in the row. Otherwise the click selects only this row.
			bool Multi = (Control.ModifierKeys & Keys.Control) != 0 && this.MultiSelectEvent != null && Row.ItemList.Exists(Item => Item.MultiSelectable);
			if (Down)
			{
				if (Multi)
				{
					Row.Selected = !Row.Selected;
					if (Row.Selected)
					{
						this.MySelectList.Add(Row);
					}
					else
					{
						this.MySelectList.Remove(Row);
					}
				}
				else
				{
					// Alignment None takes VisibleRow's default branch, so a partly hidden row is
					// scrolled to the top.
					this.SelectRow(false, Row, TDVerticalAlignment.None);
				}
				this.UpdatePaint();
			}
			// Selection changes only on the press, but the event fires for both press and release.
			if (Multi)
			{
				this.MultiSelectEvent(this, Down, Button, this.MySelectList.Count);
			}
			else if (this.SelectEvent != null)
			{
				this.SelectEvent(this, Down, Button, RowIndex, Row, SubIndex, Cell);
			}
		}

		protected override void OnMouseDown(MouseButtons Button)
		{
			this.RowAction(true, Button);
		}

		protected override void OnMouseUp(MouseButtons Button)
		{
			this.RowAction(false, Button);
		}

		protected override void OnMouseWheelY()
		{
			// Each 120 units of wheel delta scroll three rows. Integer division drops smaller
			// deltas, so a delta of 60 does not scroll.
			this.MyScrollY -= this.MyMouseWheelYDelta / 120 * this.MyRowHeight * 3;
			this.LimitScroll();
			this.UpdatePaint();
		}
	}
}
