/*
 * Lays child controls out in one row, left to right, each after its own gap and centred
 * vertically. AddControl grows the row by the child's gap and width. LayoutLine runs after every
 * add and every resize, and shares any width beyond the fixed total equally among the controls
 * marked UseSize.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TDDraw;

namespace TDDrawUser
{
	/// <summary>
	/// One row of controls placed left to right. Controls added with UseSize share the width left
	/// over by the others; Width is the least width of the row, Height its tallest control.
	/// </summary>
	public class TDPanelLineControl : TDDrawControl
	{
		private List<Control> MyControlList = new List<Control>();
		private List<int> MyDistanceList = new List<int>();
		private List<int> MyWidthList = new List<int>();
		private List<bool> MySizeList = new List<bool>();

		public TDPanelLineControl()
		{
			this.Size = new System.Drawing.Size(0, 0);
		}

		public void AddControl(bool UseSize, int DistanceX, Control Control, int Width)
		{
			this.MyControlList.Add(Control);
			this.MyDistanceList.Add(DistanceX);
			this.MyWidthList.Add(Width);
			this.MySizeList.Add(UseSize);
			this.Controls.Add(Control);
			if (Control is TDDrawControl) this.MyChildList.Add((TDDrawControl)Control);
			// Width grows by exactly the fixed total, so right after an add the extra width is
			// zero until the row is made wider.
			this.Width = this.Width + DistanceX + Width;
			this.Height = Math.Max(this.Height, Control.Height);
			this.LayoutLine();
		}

		private void LayoutLine()
		{
			int Fixed = 0;
			int Count = 0;
			for (int i = 0; i < this.MyControlList.Count; i++)
			{
				Fixed += this.MyDistanceList[i] + this.MyWidthList[i];
				Count += this.MySizeList[i] ? 1 : 0;
			}
			// With Width 300, a fixed total of 200 and two UseSize controls, each gets 50 more.
			// Pixels lost to the integer division stay empty at the right end.
			int Extra = Count == 0 ? 0 : Math.Max(0, this.Width - Fixed) / Count;
			int X = 0;
			for (int i = 0; i < this.MyControlList.Count; i++)
			{
				Control Item = this.MyControlList[i];
				X += this.MyDistanceList[i];
				int W = this.MyWidthList[i] + (this.MySizeList[i] ? Extra : 0);
				// Centred on the row height, which is the tallest child's height.
				Item.SetBounds(X, (this.Height - Item.Height) / 2, W, Item.Height);
				X += W;
			}
		}

		protected override void OnResize()
		{
			this.LayoutLine();
		}

		protected override void OnPaint()
		{
			this.FillBackground(0xFFFFFFFF);
		}
	}
}
