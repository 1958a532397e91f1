/*
 * Keeps the numeric readout of the info area. SetInfoValue turns a value into text, measures it,
 * raises the width to MyInfoTextMinWidth and adds text padding to get the field width. Slots 0 and
 * 1 hold X and Y, and slots 2 and 3 hold width and height. SetInfoIndex reuses slot 0.
 */
using System;
using WelsaTro;
using TDDraw;
using TDDrawUser;
using System.Drawing;


namespace WelsaTro
{
	public partial class WelsaTroControl : TDDrawControl
	{
		private void SetInfoColor(uint Color)
		{
			MyInfoColor = Color;
			// The alpha is derived from the color, so the two fields always change together.
			MyInfoAlpha = GetColorUAlpha(0xFF, Color);
		}

		private void SetInfoValue(int Index, int Value)
		{
			MyInfoTextArray[Index] = Value.ToString();
			MyInfoTextWidths[Index] = GetTextWidth(MyFont, MyInfoTextArray[Index]);
			// Short numbers are widened to the minimum, so the field does not shrink to fit a
			// single digit.
			if (MyInfoTextWidths[Index] < MyInfoTextMinWidth)
			{
				MyInfoTextWidths[Index] = MyInfoTextMinWidth;
			}
			MyInfoFieldWidths[Index] = MyInfoTextWidths[Index] + MyInfoTextPadding.Horizontal;
		}

		private void SetInfoLocation(int PosX, int PosY)
		{
			SetInfoValue(0, PosX);
			SetInfoValue(1, PosY);
		}

		private void SetInfoLocation(Point Location)
		{
			SetInfoValue(0, Location.X);
			SetInfoValue(1, Location.Y);
		}

		private void SetInfoSize(int Width, int Height)
		{
			SetInfoValue(2, Width);
			SetInfoValue(3, Height);
		}

		private void SetInfoSize(Size Size)
		{
			SetInfoValue(2, Size.Width);
			SetInfoValue(3, Size.Height);
		}

		private void SetInfoRect(int PosX, int PosY, int Width, int Height)
		{
			SetInfoValue(0, PosX);
			SetInfoValue(1, PosY);
			SetInfoValue(2, Width);
			SetInfoValue(3, Height);
		}

		private void SetInfoRect(Rectangle Rect)
		{
			SetInfoValue(0, Rect.X);
			SetInfoValue(1, Rect.Y);
			SetInfoValue(2, Rect.Width);
			SetInfoValue(3, Rect.Height);
		}

		private void SetInfoIndex(int Index)
		{
			SetInfoValue(0, Index);
		}
	}
}
