/*
 * Shows a list of colours as a grid of cells, a fixed number of columns wide, filled row by row in
 * list order. Painting and hit-testing both take the cell size from the control's current size
 * through CellSize, so they stay in step after a resize. Press and release both go through Select.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TDDraw;

namespace TDDrawUser
{
	/// <summary>Grid of colour cells, one row per added range; clicking a cell raises ItemSelect.</summary>
	public class TDPaletteControl : TDDrawControl
	{
		public delegate void ItemSelectHandler(bool Down, bool Right, int Index, uint Color);
		public event ItemSelectHandler ItemSelect;

		private List<uint> MyColorList = new List<uint>();
		private int MyColumns = 1;
		private int MySelectIndex = -1;

		public TDPaletteControl()
		{
			this.UseSelectable = true;
		}

		/// <summary>The clicked cell stays marked.</summary>
		public bool UseSelectable { get; set; }

		public void AddColorRange(uint[] Colors)
		{
			this.MyColorList.AddRange(Colors);
		}

		/// <summary>Lays the cells out Columns wide and sizes the control to them.</summary>
		public void SetDefaultSize(bool UpdatePaint, int Columns)
		{
			this.MyColumns = Math.Max(1, Columns);
			int Cell = TDGlobalSetting.ZoomInt32(14);
			// Ceiling division: 10 colours in 4 columns gives (10 + 3) / 4 = 3 rows. The extra
			// pixel in each dimension leaves room for the last grid line.
			int Rows = (this.MyColorList.Count + this.MyColumns - 1) / this.MyColumns;
			this.Size = new Size(Cell * this.MyColumns + 1, Cell * Rows + 1);
			if (UpdatePaint)
			{
				this.UpdatePaint();
			}
		}

		private Size CellSize
		{
			get
			{
				// At least one row and one-pixel cells, so an empty list or a tiny control never
				// divides by zero in painting or hit-testing.
				int Rows = Math.Max(1, (this.MyColorList.Count + this.MyColumns - 1) / this.MyColumns);
				return new Size(Math.Max(1, (this.Width - 1) / this.MyColumns), Math.Max(1, (this.Height - 1) / Rows));
			}
		}

		protected override void OnPaint()
		{
			this.FillBackground(0xFFFFFFFF);
			Size Cell = this.CellSize;
			for (int i = 0; i < this.MyColorList.Count; i++)
			{
				int X = (i % this.MyColumns) * Cell.Width;
				int Y = (i / this.MyColumns) * Cell.Height;
				// Inset by one pixel so the white background shows as grid lines. OR-ing
				// 0xFF000000 makes each colour opaque, whatever alpha it was added with.
				this.FillRectangle(X + 1, Y + 1, Cell.Width - 1, Cell.Height - 1, this.MyColorList[i] | 0xFF000000);
				if (i == this.MySelectIndex)
				{
					this.DrawRectangle(X, Y, Cell.Width + 1, Cell.Height + 1, 0xFF000000);
				}
			}
			if (!this.Enabled)
			{
				this.FillRectangleAlpha(0, 0, this.Width, this.Height, 0xA0FFFFFF);
			}
		}

		private void Select(bool Down, MouseButtons Button)
		{
			Size Cell = this.CellSize;
			Point Location = this.PointToClient(Control.MousePosition);
			int Column = Location.X / Cell.Width;
			int Index = (Location.Y / Cell.Height) * this.MyColumns + Column;
			// Rejects clicks past the last column, or on the empty cells after the last colour in
			// the final row.
			if (!this.Enabled || Column >= this.MyColumns || Index < 0 || Index >= this.MyColorList.Count)
			{
				return;
			}
			// The selection moves only on release, while ItemSelect is raised on both press and
			// release.
			if (this.UseSelectable && !Down)
			{
				this.MySelectIndex = Index;
				this.UpdatePaint();
			}
			if (this.ItemSelect != null)
			{
				this.ItemSelect(Down, Button == MouseButtons.Right, Index, this.MyColorList[Index]);
			}
		}

		protected override void OnMouseDown(MouseButtons Button)
		{
			this.Select(true, Button);
		}

		protected override void OnMouseUp(MouseButtons Button)
		{
			this.Select(false, Button);
		}
	}
}
