/*
 * Renders the live preview for flood fills and rectangle fills into the preview surfaces. The fill
 * is either a single color or alpha value, or a gradient sampled from the paint color or alpha
 * arrays. Angled gradients are drawn as many parallel lines that slant with MyPaintRotationAngle.
 * A dispatcher picks one of four variants by 90-degree sector, centered on 0, 90, 180 and 270, and
 * each variant measures the angle from its own center. In alpha mode with
 * MyUsePaintPreviewClipboard set, alpha bytes become colors through MyAlphaColorArray; otherwise
 * they are drawn as alpha over a copy of the paint image.
 */
using System;
using System.Windows.Forms;
using TDDraw;
using TDMedia;
using IOSystem;

namespace WelsaTro
{
	public partial class WelsaTroControl : TDDrawControl
	{
		/// <summary>
		/// Routes by sector: below 45 goes to A, 45 up to 135 to B, 135 up to 225 to C, 225 up to
		/// 315 to D, and 315 or more wraps back to A. Any negative angle also lands in A.
		/// </summary>
		private void DrawPreviewMaskImageRect()
		{
			if(MyPaintRotationAngle < 45.0)
			{
				DrawPreviewMaskImageRectA();
				return;
			}
			if(MyPaintRotationAngle < 135.0)
			{
				DrawPreviewMaskImageRectB();
				return;
			}
			if(MyPaintRotationAngle < 225.0)
			{
				DrawPreviewMaskImageRectC();
				return;
			}
			if(MyPaintRotationAngle < 315.0)
			{
				DrawPreviewMaskImageRectD();
				return;
			}
			DrawPreviewMaskImageRectA();
		}
		/// <summary>
		/// Sector 225–315, measured from 270. Lines run from the right edge (x = width) to the left
		/// edge (x = 0) and step up one row each. Example with a 100x50 preview, round size 20x10
		/// and angle 250: offset 20, fill 3, start y 47, end y 50+44-3 = 91, and paint height
		/// 50+44-6 = 88. So line i runs from (100, 46-i) to (0, 90-i).
		/// </summary>
		private void DrawPreviewMaskImageRectRoundD()
		{
			int tPreviewImageWidth, tPreviewImageHeight;
			int tPaintRoundWidth, tPaintRoundHeight;
			int tPaintHeight,tPaintRoundFill;
			int tStartX, tStartY, tEndX, tEndY;

			tPreviewImageWidth = MyPreviewImageRect.Width;
			tPreviewImageHeight = MyPreviewImageRect.Height;
			tPaintRoundWidth = MyPaintRoundSize.Width;
			tPaintRoundHeight = MyPaintRoundSize.Height;
			// Caps each round dimension at half the preview size. For example, a 30-pixel-wide
			// preview with round width 20 uses 15.
			if(tPreviewImageWidth < tPaintRoundWidth * 2)
			{
				tPaintRoundWidth = tPreviewImageWidth / 2;
			}
			if(tPreviewImageHeight < tPaintRoundHeight * 2)
			{
				tPaintRoundHeight = tPreviewImageHeight / 2;
			}
			// Scales the smaller round dimension by 0.6/1.05 (about 0.57) and by the angle's
			// distance from 270 divided by 45. The inset is therefore 0 at the sector center and
			// about 0.57 of that dimension at ±45.
			if(tPaintRoundWidth > tPaintRoundHeight)
			{
				tPaintRoundFill = System.Convert.ToInt32(((double)tPaintRoundHeight / 1.05) * 0.6 * (270.0 - MyPaintRotationAngle) / 45.0);
			}
			else
			{
				tPaintRoundFill = System.Convert.ToInt32(((double)tPaintRoundWidth / 1.05) * 0.6 * (270.0 - MyPaintRotationAngle) / 45.0);
			}
			// The sign only says which side of 270 the angle is on; the inset itself is used as a
			// positive count.
			if(tPaintRoundFill < 0)
			{
				tPaintRoundFill = -tPaintRoundFill;
			}
			tStartX = tPreviewImageWidth;
			tStartY = (tPreviewImageHeight - tPaintRoundFill);
			tEndX = 0;
			// The left end is shifted down by the preview width times offset/45, so at ±45 one
			// line spans the full width vertically.
			tEndY = (tPreviewImageHeight + System.Convert.ToInt32((double)tPreviewImageWidth * (270.0 - MyPaintRotationAngle) / 45.0) - tPaintRoundFill);
			// Angles above 270 make the left end higher than the right. The shift then moves to
			// the right end, and the left end resets to the inset row. Example at 290: start 47
			// and end 3 become start 91 and end 47, the mirror image of 250.
			if(tStartY > tEndY)
			{
				tStartY = tStartY + (tStartY - tEndY);
				tEndY = tPreviewImageHeight - tPaintRoundFill;
			}
			// Line count is the preview height plus the vertical span of one line, minus the inset
			// at both ends. A zero or negative count draws nothing, so the index division below
			// never divides by zero.
			tPaintHeight = tPreviewImageHeight;
			if(tStartY > tEndY)
			{
				tPaintHeight = tPaintHeight + (tStartY - tEndY);
			}
            else
			{
				tPaintHeight = tPaintHeight + (tEndY - tStartY);
			}
			tPaintHeight = tPaintHeight - (tPaintRoundFill * 2);
			int i, tLength;
			if(MyUsePaintAlpha)
			{
				// (i * tLength) / tPaintHeight spreads lines evenly over indices 0 to tLength-1.
				// For example, 88 lines over 256 entries give index 0 for the first line and 253
				// for the last.
				tLength = MyPaintAlphaArray.Length;
				// In clipboard mode the alpha byte indexes MyAlphaColorArray and a plain colored
				// line is drawn; otherwise DrawAlphaLine takes the byte itself.
				if(MyUsePaintPreviewClipboard)
				{
					for(i = 0; i < tPaintHeight; ++i)
					{
						MyPreviewMaskSurface.DrawLine(tStartX, tStartY - i - 1, tEndX, tEndY - i - 1, MyAlphaColorArray[(int)MyPaintAlphaArray[(i * tLength) / tPaintHeight]]);
					}
				}
				else
				{
					for(i = 0; i < tPaintHeight; ++i)
					{
						MyPreviewMaskSurface.DrawAlphaLine(tStartX, tStartY - i - 1, tEndX, tEndY - i - 1, MyPaintAlphaArray[(i * tLength) / tPaintHeight]);
					}
				}
			}
			else
			{
				// Color mode samples MyPaintColorArray directly with the same index scaling.
				tLength = MyPaintColorArray.Length;
				for(i = 0; i < tPaintHeight; ++i)
				{
					MyPreviewMaskSurface.DrawLine(tStartX, tStartY - i - 1, tEndX, tEndY - i - 1, MyPaintColorArray[(i * tLength) / tPaintHeight]);
				}
			}
		}
		/// <summary>
		/// Sector 135–225, measured from 180. Lines run from y = 0 to y = height and step left one
		/// column each, starting one column left of tStartX. Example with a 100x50 preview, round
		/// 20x10 and angle 200: offset -20 and fill 3. End x is 100-22-3 = 75, which lies left of
		/// start 97, so start becomes 119 and end 97. Paint width is 100+22-6 = 116, and line i
		/// runs from (118-i, 0) to (96-i, 50).
		/// </summary>
		private void DrawPreviewMaskImageRectRoundC()
		{
			int tPreviewImageWidth, tPreviewImageHeight;
			int tPaintRoundWidth, tPaintRoundHeight;
			int tPaintWidth, tPaintRoundFill;
			int tStartX, tStartY, tEndX, tEndY;

			tPreviewImageWidth = MyPreviewImageRect.Width;
			tPreviewImageHeight = MyPreviewImageRect.Height;
			tPaintRoundWidth = MyPaintRoundSize.Width;
			tPaintRoundHeight = MyPaintRoundSize.Height;
			if(tPreviewImageWidth < tPaintRoundWidth * 2)
			{
				tPaintRoundWidth = tPreviewImageWidth / 2;
			}
			if(tPreviewImageHeight < tPaintRoundHeight * 2)
			{
				tPaintRoundHeight = tPreviewImageHeight / 2;
			}
			if(tPaintRoundWidth > tPaintRoundHeight)
			{
				tPaintRoundFill = System.Convert.ToInt32(((double)tPaintRoundHeight / 1.05) * 0.6 * (180.0 - MyPaintRotationAngle) / 45.0);
			}
			else
			{
				tPaintRoundFill = System.Convert.ToInt32(((double)tPaintRoundWidth / 1.05) * 0.6 * (180.0 - MyPaintRotationAngle) / 45.0);
			}
			if(tPaintRoundFill < 0)
			{
				tPaintRoundFill = -tPaintRoundFill;
			}
			tStartX = (tPreviewImageWidth - tPaintRoundFill);
			tStartY = 0;
			// The bottom end is shifted sideways by the preview height times offset/45.
			tEndX = tPreviewImageWidth + System.Convert.ToInt32((double)tPreviewImageHeight * (180.0 - MyPaintRotationAngle) / 45.0) - tPaintRoundFill;
			tEndY = tPreviewImageHeight;
			// When the bottom end lands left of the top, the shift moves to the top end and the
			// bottom end resets to the inset column.
			if(tStartX > tEndX)
			{
				tStartX = tStartX + (tStartX - tEndX);
				tEndX = tPreviewImageWidth - tPaintRoundFill;
			}
			// Line count is the preview width plus the horizontal span of one line, minus the
			// inset on both sides.
			tPaintWidth = tPreviewImageWidth;
			if(tStartX > tEndX)
			{
				tPaintWidth = tPaintWidth + (tStartX - tEndX);
			}
            else
			{
				tPaintWidth = tPaintWidth + (tEndX - tStartX);
			}
			tPaintWidth = tPaintWidth - (tPaintRoundFill * 2);
			int i, tLength;
			if(MyUsePaintAlpha)
			{
				tLength = MyPaintAlphaArray.Length;
				if(MyUsePaintPreviewClipboard)
				{
					for(i = 0; i < tPaintWidth; ++i)
					{
						MyPreviewMaskSurface.DrawLine(tStartX - i - 1, tStartY, tEndX - i - 1, tEndY, MyAlphaColorArray[(int)MyPaintAlphaArray[(i * tLength) / tPaintWidth]]);
					}
				}
				else
				{
					for(i = 0; i < tPaintWidth; ++i)
					{
						MyPreviewMaskSurface.DrawAlphaLine(tStartX - i - 1, tStartY, tEndX - i - 1, tEndY, MyPaintAlphaArray[(i * tLength) / tPaintWidth]);
					}
				}
			}
			else
			{
				tLength = MyPaintColorArray.Length;
				for(i = 0; i < tPaintWidth; ++i)
				{
					MyPreviewMaskSurface.DrawLine(tStartX - i - 1, tStartY, tEndX - i - 1, tEndY, MyPaintColorArray[(i * tLength) / tPaintWidth]);
				}
			}
		}
		/// <summary>
		/// Sector 45–135, measured from 90. Lines run from the right edge to the left edge and step
		/// down one row each from tStartY. Example with a 100x50 preview, round 20x10 and angle 60:
		/// offset 30 and fill 4. Start y is -67+4 = -63, end y is 4, and paint height is 50+67-8 =
		/// 109. So line i runs from (100, -63+i) to (0, 4+i), beginning above row 0.
		/// </summary>
		private void DrawPreviewMaskImageRectRoundB()
		{
			int tPreviewImageWidth, tPreviewImageHeight;
			int tPaintRoundWidth, tPaintRoundHeight;
			int tPaintHeight, tPaintRoundFill;
			int tStartX, tStartY, tEndX, tEndY;

			tPreviewImageWidth = MyPreviewImageRect.Width;
			tPreviewImageHeight = MyPreviewImageRect.Height;
			tPaintRoundWidth = MyPaintRoundSize.Width;
			tPaintRoundHeight = MyPaintRoundSize.Height;
			if(tPreviewImageWidth < tPaintRoundWidth * 2)
			{
				tPaintRoundWidth = tPreviewImageWidth / 2;
			}
			if(tPreviewImageHeight < tPaintRoundHeight * 2)
			{
				tPaintRoundHeight = tPreviewImageHeight / 2;
			}
			if(tPaintRoundWidth > tPaintRoundHeight)
			{
				tPaintRoundFill = System.Convert.ToInt32(((double)tPaintRoundHeight / 1.05) * 0.6 * (90.0 - MyPaintRotationAngle) / 45.0);
			}
			else
			{
				tPaintRoundFill = System.Convert.ToInt32(((double)tPaintRoundWidth / 1.05) * 0.6 * (90.0 - MyPaintRotationAngle) / 45.0);
			}
			if(tPaintRoundFill < 0)
			{
				tPaintRoundFill = -tPaintRoundFill;
			}
			tStartX = tPreviewImageWidth;
			// The right end is raised by the preview width times offset/45; angles below 90 give a
			// negative start.
			tStartY = -System.Convert.ToInt32((double)tPreviewImageWidth * (90.0 - MyPaintRotationAngle) / 45.0) + tPaintRoundFill;
			tEndX = 0;
			tEndY = tPaintRoundFill;
			// Angles above 90 would put the right end lower. The shift then goes to the left end,
			// which moves above row 0 by the same amount, and the right end resets to the inset
			// row. Example at 100: start 23 and end 1 become start 1 and end -21.
			if(tStartY > tEndY)
			{
				tEndY = tEndY + (tEndY - tStartY);
				tStartY = tPaintRoundFill;
			}
			// Same count rule as the other variants: preview height plus the span of one line,
			// minus twice the inset.
			tPaintHeight = tPreviewImageHeight;
			if(tStartY > tEndY)
			{
				tPaintHeight = tPaintHeight + (tStartY - tEndY);
			}
            else
			{
				tPaintHeight = tPaintHeight + (tEndY - tStartY);
			}
			tPaintHeight = tPaintHeight - (tPaintRoundFill * 2);
			int i, tLength;
			if(MyUsePaintAlpha)
			{
				tLength = MyPaintAlphaArray.Length;
				if(MyUsePaintPreviewClipboard)
				{
					for(i = 0; i < tPaintHeight; ++i)
					{
						MyPreviewMaskSurface.DrawLine(tStartX, tStartY + i, tEndX, tEndY + i, MyAlphaColorArray[(int)MyPaintAlphaArray[(i * tLength) / tPaintHeight]]);
					}
				}
				else
				{
					for(i = 0; i < tPaintHeight; ++i)
					{
						MyPreviewMaskSurface.DrawAlphaLine(tStartX, tStartY + i, tEndX, tEndY + i, MyPaintAlphaArray[(i * tLength) / tPaintHeight]);
					}
				}
			}
			else
			{
				tLength = MyPaintColorArray.Length;
				for(i = 0; i < tPaintHeight; ++i)
				{
					MyPreviewMaskSurface.DrawLine(tStartX, tStartY + i, tEndX, tEndY + i, MyPaintColorArray[(i * tLength) / tPaintHeight]);
				}
			}
		}
		/// <summary>
		/// Sector below 45 or from 315 up, measured from 0. Lines run from y = 0 to y = height and
		/// step right one column each. Example with a 100x50 preview, round 20x10 and angle 30:
		/// fill 4 and end x -33+4 = -29. Paint width is 100+33-8 = 125, so line i runs from (4+i,
		/// 0) to (-29+i, 50).
		/// </summary>
		private void DrawPreviewMaskImageRectRoundA()
		{
			int tPreviewImageWidth, tPreviewImageHeight;
			int tPaintRoundWidth, tPaintRoundHeight;
			int tPaintWidth, tPaintRoundFill;
			int tStartX, tStartY, tEndX, tEndY;

			tPreviewImageWidth = MyPreviewImageRect.Width;
			tPreviewImageHeight = MyPreviewImageRect.Height;
			tPaintRoundWidth = MyPaintRoundSize.Width;
			tPaintRoundHeight = MyPaintRoundSize.Height;
			if(tPreviewImageWidth < tPaintRoundWidth * 2)
			{
				tPaintRoundWidth = tPreviewImageWidth / 2;
			}
			if(tPreviewImageHeight < tPaintRoundHeight * 2)
			{
				tPaintRoundHeight = tPreviewImageHeight / 2;
			}
			// Angles from 315 up become negative offsets (330 becomes -30), so one formula covers
			// both sides of 0.
			double tRotationAngle = MyPaintRotationAngle;
			if(tRotationAngle >= 315.0)
			{
				tRotationAngle = tRotationAngle - 360.0;
			}
			if(tPaintRoundWidth > tPaintRoundHeight)
			{
				tPaintRoundFill = System.Convert.ToInt32(((double)tPaintRoundHeight / 1.05) * 0.6 * tRotationAngle / 45.0);
			}
			else
			{
				tPaintRoundFill = System.Convert.ToInt32(((double)tPaintRoundWidth / 1.05) * 0.6 * tRotationAngle / 45.0);
			}
			if(tPaintRoundFill < 0)
			{
				tPaintRoundFill = -tPaintRoundFill;
			}
			tStartX = tPaintRoundFill;
			tStartY = 0;
			tEndX = -System.Convert.ToInt32((double)tPreviewImageHeight * tRotationAngle / 45.0) + tPaintRoundFill;
			tEndY = tPreviewImageHeight;
			// Negative offsets put the bottom end right of the top, so the shift moves to the top
			// end. At 330, end x 37 exceeds start 4, giving start -29 and end 4: the mirror of 30
			// degrees, with the same 125 lines.
			if(tEndX > tStartX)
			{
				tStartX = tStartX + (tStartX - tEndX);
				tEndX = tPaintRoundFill;
			}
			tPaintWidth = tPreviewImageWidth;
			if(tStartX > tEndX)
			{
				tPaintWidth = tPaintWidth + (tStartX - tEndX);
			}
            else
			{
				tPaintWidth = tPaintWidth + (tEndX - tStartX);
			}
			tPaintWidth = tPaintWidth - (tPaintRoundFill * 2);
			int i, tLength;
			if(MyUsePaintAlpha)
			{
				tLength = MyPaintAlphaArray.Length;
				if(MyUsePaintPreviewClipboard)
				{
					for(i = 0; i < tPaintWidth; ++i)
					{
						MyPreviewMaskSurface.DrawLine(tStartX + i, tStartY, tEndX + i, tEndY, MyAlphaColorArray[(int)MyPaintAlphaArray[(i * tLength) / tPaintWidth]]);
					}
				}
				else
				{
					for(i = 0; i < tPaintWidth; ++i)
					{
						MyPreviewMaskSurface.DrawAlphaLine(tStartX + i, tStartY, tEndX + i, tEndY, MyPaintAlphaArray[(i * tLength) / tPaintWidth]);
					}
				}
			}
			else
			{
				tLength = MyPaintColorArray.Length;
				for(i = 0; i < tPaintWidth; ++i)
				{
					MyPreviewMaskSurface.DrawLine(tStartX + i, tStartY, tEndX + i, tEndY, MyPaintColorArray[(i * tLength) / tPaintWidth]);
				}
			}
		}
		/// <summary>
		/// Same sector split as DrawPreviewMaskImageRect, routed to the Round variants.
		/// </summary>
		private void DrawPreviewMaskImageRectRound()
		{
			if(MyPaintRotationAngle < 45.0)
			{
				DrawPreviewMaskImageRectRoundA();
				return;
			}
			if(MyPaintRotationAngle < 135.0)
			{
				DrawPreviewMaskImageRectRoundB();
				return;
			}
			if(MyPaintRotationAngle < 225.0)
			{
				DrawPreviewMaskImageRectRoundC();
				return;
			}
			if(MyPaintRotationAngle < 315.0)
			{
				DrawPreviewMaskImageRectRoundD();
				return;
			}
			DrawPreviewMaskImageRectRoundA();
		}
		/// <summary>
		/// Same sweep as DrawPreviewMaskImageRectRoundD, but the inset comes from the smaller
		/// preview dimension divided by 2.1, not from MyPaintRoundSize. For a 100x50 preview at 250
		/// degrees that is 50/2.1*0.6*20/45 ≈ 6.3, rounded to 6.
		/// </summary>
		private void DrawPreviewMaskImageEllipseD()
		{
			int tPreviewImageWidth, tPreviewImageHeight;
			int tPaintHeight, tPaintRoundFill;
			int tStartX, tStartY, tEndX, tEndY;

			tPreviewImageWidth = MyPreviewImageRect.Width;
			tPreviewImageHeight = MyPreviewImageRect.Height;
			if(tPreviewImageWidth > tPreviewImageHeight)
			{
				tPaintRoundFill = System.Convert.ToInt32(((double)tPreviewImageHeight / 2.1) * 0.6 * (270.0 - MyPaintRotationAngle) / 45.0);
			}
			else
			{
				tPaintRoundFill = System.Convert.ToInt32(((double)tPreviewImageWidth / 2.1) * 0.6 * (270.0 - MyPaintRotationAngle) / 45.0);
			}
			if(tPaintRoundFill < 0)
			{
				tPaintRoundFill = -tPaintRoundFill;
			}
			tStartX = tPreviewImageWidth;
			tStartY = (tPreviewImageHeight - tPaintRoundFill);
			tEndX = 0;
			tEndY = (tPreviewImageHeight + System.Convert.ToInt32((double)tPreviewImageWidth * (270.0 - MyPaintRotationAngle) / 45.0) - tPaintRoundFill);
			if(tStartY > tEndY)
			{
				tStartY = tStartY + (tStartY - tEndY);
				tEndY = tPreviewImageHeight - tPaintRoundFill;
			}
			tPaintHeight = tPreviewImageHeight;
			if(tStartY > tEndY)
			{
				tPaintHeight = tPaintHeight + (tStartY - tEndY);
			}
            else
			{
				tPaintHeight = tPaintHeight + (tEndY - tStartY);
			}
			tPaintHeight = tPaintHeight - (tPaintRoundFill * 2);
			int i, tLength;
			if(MyUsePaintAlpha)
			{
				tLength = MyPaintAlphaArray.Length;
				if(MyUsePaintPreviewClipboard)
				{
					for(i = 0; i < tPaintHeight; ++i)
					{
						MyPreviewMaskSurface.DrawLine(tStartX, tStartY - i - 1, tEndX, tEndY - i - 1, MyAlphaColorArray[(int)MyPaintAlphaArray[(i * tLength) / tPaintHeight]]);
					}
				}
				else
				{
					for(i = 0; i < tPaintHeight; ++i)
					{
						MyPreviewMaskSurface.DrawAlphaLine(tStartX, tStartY - i - 1, tEndX, tEndY - i - 1, MyPaintAlphaArray[(i * tLength) / tPaintHeight]);
					}
				}
			}
			else
			{
				tLength = MyPaintColorArray.Length;
				for(i = 0; i < tPaintHeight; ++i)
				{
					MyPreviewMaskSurface.DrawLine(tStartX, tStartY - i - 1, tEndX, tEndY - i - 1, MyPaintColorArray[(i * tLength) / tPaintHeight]);
				}
			}
		}
		/// <summary>
		/// Same sweep as DrawPreviewMaskImageRectRoundC, with the inset taken from the smaller
		/// preview dimension over 2.1. Lines step left one column each from one column left of
		/// tStartX.
		/// </summary>
		private void DrawPreviewMaskImageEllipseC()
		{
			int tPreviewImageWidth, tPreviewImageHeight;
			int tPaintWidth, tPaintRoundFill;
			int tStartX, tStartY, tEndX, tEndY;

			tPreviewImageWidth = MyPreviewImageRect.Width;
			tPreviewImageHeight = MyPreviewImageRect.Height;
			if(tPreviewImageWidth > tPreviewImageHeight)
			{
				tPaintRoundFill = System.Convert.ToInt32(((double)tPreviewImageHeight / 2.1) * 0.6 * (180.0 - MyPaintRotationAngle) / 45.0);
			}
			else
			{
				tPaintRoundFill = System.Convert.ToInt32(((double)tPreviewImageWidth / 2.1) * 0.6 * (180.0 - MyPaintRotationAngle) / 45.0);
			}
			if(tPaintRoundFill < 0)
			{
				tPaintRoundFill = -tPaintRoundFill;
			}
			tStartX = (tPreviewImageWidth - tPaintRoundFill);
			tStartY = 0;
			tEndX = tPreviewImageWidth + System.Convert.ToInt32((double)tPreviewImageHeight * (180.0 - MyPaintRotationAngle) / 45.0) - tPaintRoundFill;
			tEndY = tPreviewImageHeight;
			if(tStartX > tEndX)
			{
				tStartX = tStartX + (tStartX - tEndX);
				tEndX = tPreviewImageWidth - tPaintRoundFill;
			}
			tPaintWidth = tPreviewImageWidth;
			if(tStartX > tEndX)
			{
				tPaintWidth = tPaintWidth + (tStartX - tEndX);
			}
            else
			{
				tPaintWidth = tPaintWidth + (tEndX - tStartX);
			}
			tPaintWidth = tPaintWidth - (tPaintRoundFill * 2);
			int i, tLength;
			if(MyUsePaintAlpha)
			{
				tLength = MyPaintAlphaArray.Length;
				if(MyUsePaintPreviewClipboard)
				{
					for(i = 0; i < tPaintWidth; ++i)
					{
						MyPreviewMaskSurface.DrawLine(tStartX - i - 1, tStartY, tEndX - i - 1, tEndY, MyAlphaColorArray[(int)MyPaintAlphaArray[(i * tLength) / tPaintWidth]]);
					}
				}
				else
				{
					for(i = 0; i < tPaintWidth; ++i)
					{
						MyPreviewMaskSurface.DrawAlphaLine(tStartX - i - 1, tStartY, tEndX - i - 1, tEndY, MyPaintAlphaArray[(i * tLength) / tPaintWidth]);
					}
				}
			}
			else
			{
				tLength = MyPaintColorArray.Length;
				for(i = 0; i < tPaintWidth; ++i)
				{
					MyPreviewMaskSurface.DrawLine(tStartX - i - 1, tStartY, tEndX - i - 1, tEndY, MyPaintColorArray[(i * tLength) / tPaintWidth]);
				}
			}
		}
		/// <summary>
		/// Same sweep as DrawPreviewMaskImageRectRoundB, with the inset taken from the smaller
		/// preview dimension over 2.1. Lines step down one row each from tStartY.
		/// </summary>
		private void DrawPreviewMaskImageEllipseB()
		{
			int tPreviewImageWidth, tPreviewImageHeight;
			int tPaintHeight, tPaintRoundFill;
			int tStartX, tStartY, tEndX, tEndY;

			tPreviewImageWidth = MyPreviewImageRect.Width;
			tPreviewImageHeight = MyPreviewImageRect.Height;
			if(tPreviewImageWidth > tPreviewImageHeight)
			{
				tPaintRoundFill = System.Convert.ToInt32(((double)tPreviewImageHeight / 2.1) * 0.6 * (90.0 - MyPaintRotationAngle) / 45.0);
			}
			else
			{
				tPaintRoundFill = System.Convert.ToInt32(((double)tPreviewImageWidth / 2.1) * 0.6 * (90.0 - MyPaintRotationAngle) / 45.0);
			}
			if(tPaintRoundFill < 0)
			{
				tPaintRoundFill = -tPaintRoundFill;
			}
			tStartX = tPreviewImageWidth;
			tStartY = -System.Convert.ToInt32((double)tPreviewImageWidth * (90.0 - MyPaintRotationAngle) / 45.0) + tPaintRoundFill;
			tEndX = 0;
			tEndY = tPaintRoundFill;
			if(tStartY > tEndY)
			{
				tEndY = tEndY + (tEndY - tStartY);
				tStartY = tPaintRoundFill;
			}
			tPaintHeight = tPreviewImageHeight;
			if(tStartY > tEndY)
			{
				tPaintHeight = tPaintHeight + (tStartY - tEndY);
			}
            else
			{
				tPaintHeight = tPaintHeight + (tEndY - tStartY);
			}
			tPaintHeight = tPaintHeight - (tPaintRoundFill * 2);
			int i, tLength;
			if(MyUsePaintAlpha)
			{
				tLength = MyPaintAlphaArray.Length;
				if(MyUsePaintPreviewClipboard)
				{
					for(i = 0; i < tPaintHeight; ++i)
					{
						MyPreviewMaskSurface.DrawLine(tStartX, tStartY + i, tEndX, tEndY + i, MyAlphaColorArray[(int)MyPaintAlphaArray[(i * tLength) / tPaintHeight]]);
					}
				}
				else
				{
					for(i = 0; i < tPaintHeight; ++i)
					{
						MyPreviewMaskSurface.DrawAlphaLine(tStartX, tStartY + i, tEndX, tEndY + i, MyPaintAlphaArray[(i * tLength) / tPaintHeight]);
					}
				}
			}
			else
			{
				tLength = MyPaintColorArray.Length;
				for(i = 0; i < tPaintHeight; ++i)
				{
					MyPreviewMaskSurface.DrawLine(tStartX, tStartY + i, tEndX, tEndY + i, MyPaintColorArray[(i * tLength) / tPaintHeight]);
				}
			}
		}
		/// <summary>
		/// Same sweep as DrawPreviewMaskImageRectRoundA, with the inset taken from the smaller
		/// preview dimension over 2.1. Example with a 100x50 preview at 30 degrees: fill 9.52
		/// rounds to 10 and end x is -33+10 = -23. Paint width is 100+33-20 = 113.
		/// </summary>
		private void DrawPreviewMaskImageEllipseA()
		{
			int tPreviewImageWidth, tPreviewImageHeight;
			int tPaintWidth, tPaintRoundFill;
			int tStartX, tStartY, tEndX, tEndY;

			tPreviewImageWidth = MyPreviewImageRect.Width;
			tPreviewImageHeight = MyPreviewImageRect.Height;
			// As in the Round A variant, angles of 315 or more are turned into negative offsets
			// before scaling.
			double tRotationAngle = MyPaintRotationAngle;
			if(tRotationAngle >= 315.0)
			{
				tRotationAngle = tRotationAngle - 360.0;
			}
			if(tPreviewImageWidth > tPreviewImageHeight)
			{
				tPaintRoundFill = System.Convert.ToInt32(((double)tPreviewImageHeight / 2.1) * 0.6 * tRotationAngle / 45.0);
			}
			else
			{
				tPaintRoundFill = System.Convert.ToInt32(((double)tPreviewImageWidth / 2.1) * 0.6 * tRotationAngle / 45.0);
			}
			if(tPaintRoundFill < 0)
			{
				tPaintRoundFill = -tPaintRoundFill;
			}
			tStartX = tPaintRoundFill;
			tStartY = 0;
			tEndX = -System.Convert.ToInt32((double)tPreviewImageHeight * tRotationAngle / 45.0) + tPaintRoundFill;
			tEndY = tPreviewImageHeight;
			if(tEndX > tStartX)
			{
				tStartX = tStartX + (tStartX - tEndX);
				tEndX = tPaintRoundFill;
			}
			tPaintWidth = tPreviewImageWidth;
			if(tStartX > tEndX)
			{
				tPaintWidth = tPaintWidth + (tStartX - tEndX);
			}
            else
			{
				tPaintWidth = tPaintWidth + (tEndX - tStartX);
			}
			tPaintWidth = tPaintWidth - (tPaintRoundFill * 2);
			int i, tLength;
			if(MyUsePaintAlpha)
			{
				tLength = MyPaintAlphaArray.Length;
				if(MyUsePaintPreviewClipboard)
				{
					for(i = 0; i < tPaintWidth; ++i)
					{
						MyPreviewMaskSurface.DrawLine(tStartX + i, tStartY, tEndX + i, tEndY, MyAlphaColorArray[(int)MyPaintAlphaArray[(i * tLength) / tPaintWidth]]);
					}
				}
				else
				{
					for(i = 0; i < tPaintWidth; ++i)
					{
						MyPreviewMaskSurface.DrawAlphaLine(tStartX + i, tStartY, tEndX + i, tEndY, MyPaintAlphaArray[(i * tLength) / tPaintWidth]);
					}
				}
			}
			else
			{
				tLength = MyPaintColorArray.Length;
				for(i = 0; i < tPaintWidth; ++i)
				{
					MyPreviewMaskSurface.DrawLine(tStartX + i, tStartY, tEndX + i, tEndY, MyPaintColorArray[(i * tLength) / tPaintWidth]);
				}
			}
		}
		/// <summary>
		/// Same sector split as the other dispatchers, routed to the Ellipse variants.
		/// </summary>
		private void DrawPreviewMaskImageEllipse()
		{
			if(MyPaintRotationAngle < 45.0)
			{
				DrawPreviewMaskImageEllipseA();
				return;
			}
			if(MyPaintRotationAngle < 135.0)
			{
				DrawPreviewMaskImageEllipseB();
				return;
			}
			if(MyPaintRotationAngle < 225.0)
			{
				DrawPreviewMaskImageEllipseC();
				return;
			}
			if(MyPaintRotationAngle < 315.0)
			{
				DrawPreviewMaskImageEllipseD();
				return;
			}
			DrawPreviewMaskImageEllipseA();
		}
		/// <summary>
		/// Previews a flood fill. The fill-mask calls receive MyPaintFillMemory, given as paint
		/// width + 2 by paint height + 2, plus the seed MyPaintFillLocation and the preview
		/// rectangle size.
		/// </summary>
		private void DrawPaintPreviewFill()
		{
			// Clearing first makes each redraw start from empty memory instead of stacking on the
			// last preview.
			MyPreviewImage.ClearMemory();
			if(MyUsePaintAlpha)
			{
				if(MyUsePaintPreviewClipboard)
				{
					// Clipboard mode copies in no paint image; the single alpha is turned into a
					// color through MyAlphaColorArray.
					MyPreviewSurface.FillColorMaskEnd(0, 0, MyPreviewImageRect.Width, MyPreviewImageRect.Height, MyPaintFillMemory, MyPaintImageRect.Width + 2, MyPaintImageRect.Height + 2, MyPaintFillLocation.X, MyPaintFillLocation.Y, MyAlphaColorArray[(int)MyPaintAlpha]);
				}
				else
				{
					// The paint image is copied in first, offset by the negated preview position.
					// The alpha fill is then applied over those pixels.
					MyPreviewSurface.DrawImageClip(MyPaintImage, -MyPreviewImageRect.X, -MyPreviewImageRect.Y, MyPaintImageRect.X, MyPaintImageRect.Y, MyPaintImageRect.Width, MyPaintImageRect.Height);
					MyPreviewSurface.FillAlphaMaskEnd(0, 0, MyPreviewImageRect.Width, MyPreviewImageRect.Height, MyPaintFillMemory, MyPaintImageRect.Width + 2, MyPaintImageRect.Height + 2, MyPaintFillLocation.X, MyPaintFillLocation.Y, MyPaintAlpha);
				}
			}
			else
			{
				// With MyUsePaintOver set, the paint image is not copied underneath and the fill
				// goes onto the cleared preview.
				if(!MyUsePaintOver)
				{
					MyPreviewSurface.DrawImageClip(MyPaintImage, -MyPreviewImageRect.X, -MyPreviewImageRect.Y, MyPaintImageRect.X, MyPaintImageRect.Y, MyPaintImageRect.Width, MyPaintImageRect.Height);
				}
				MyPreviewSurface.FillColorMaskEnd(0, 0, MyPreviewImageRect.Width, MyPreviewImageRect.Height, MyPaintFillMemory, MyPaintImageRect.Width + 2, MyPaintImageRect.Height + 2, MyPaintFillLocation.X, MyPaintFillLocation.Y, MyPaintColor);
			}
		}
		/// <summary>
		/// Previews a rectangle fill covering the whole preview rectangle. With
		/// MyUsePaintMultiColor off, it is one flat fill. With it on, MyShowPreviewMask picks the
		/// angled line gradient built through the mask surface. Otherwise, a line size above 1
		/// draws a border gradient of line size minus one rings around a solid interior, and a
		/// smaller line size draws concentric rectangles shrinking to the center.
		/// </summary>
		private void DrawPaintPreviewFillRect()
		{
			MyPreviewImage.ClearMemory();
			if(MyUsePaintAlpha)
			{
				if(MyUsePaintPreviewClipboard)
				{
					if(MyUsePaintMultiColor)
					{
						if(MyShowPreviewMask)
						{
							// The order matters. Both mask buffers are cleared, the mask surface
							// is filled white, and MyPreviewMaskMemory is taken from it while it
							// holds only that white fill. Only then are the gradient lines drawn
							// over the surface, and the result is copied to the preview through
							// that mask. The value 2 is passed unchanged to both mask calls.
							MyPreviewMaskMemory.ClearMemory();
							MyPreviewMaskImage.ClearMemory();
							MyPreviewMaskSurface.FillRectangle(0, 0, MyPreviewImageRect.Width, MyPreviewImageRect.Height, 0xFFFFFFFF);
							MyPreviewMaskSurface.DrawMaskFromColor(MyPreviewMaskMemory, 0xFFFFFFFF, 2);
							this.DrawPreviewMaskImageRect();
							MyPreviewSurface.DrawImageFromMask(MyPreviewMaskImage, MyPreviewMaskMemory, 2);
						}
						else if(MyPaintLineSize > 1)
						{
							// Ring i uses entry (i * tLength) / tPaintLineSize, where tLength is
							// the last index, so the last entry is kept for the interior. Example:
							// line size 5 and a 9-entry array color rings 0–3 from entries 0, 2, 4
							// and 6, and the interior from entry 8.
							int i;
							int tWidth, tHeight;
							int tPaintLineSize = MyPaintLineSize - 1;
							int tLength;
							tWidth = MyPreviewImageRect.Width;
							tHeight = MyPreviewImageRect.Height;
							tLength = MyPaintAlphaArray.Length - 1;
							// The interior is inset by the ring count on every side. Rings are
							// then drawn from the outer edge inward, ring i at (i, i).
							MyPreviewSurface.FillRectangle(tPaintLineSize, tPaintLineSize, tWidth - (tPaintLineSize * 2), tHeight - (tPaintLineSize * 2), MyAlphaColorArray[(int)MyPaintAlphaArray[tLength]]);
							for(i = 0; i < tPaintLineSize; ++i)
							{
								MyPreviewSurface.DrawRectangle(i, i, tWidth - (2 * i), tHeight - (2 * i), MyAlphaColorArray[(int)MyPaintAlphaArray[(i * tLength) / tPaintLineSize]]);
							}
						}
						else
						{
							// The larger rounded-up half size is the step count, so the rectangles
							// reach the center on both axes. Step i insets x by i*halfWidth/steps
							// and y by i*halfHeight/steps. Example at 100x50: halves 50 and 25
							// give 50 steps, and step 10 draws an 80x40 rectangle at (10, 5) with
							// entry (10 * length) / 50.
							int i, tWidth, tHeight, tWidthHalf, tHeightHalf;
							int tPaintWidth;
							int tLength;
							int tStartX, tStartY;
							uint tColor;
							tWidth = MyPreviewImageRect.Width;
							tHeight = MyPreviewImageRect.Height;
							tWidthHalf = (tWidth + 1) / 2;
							tHeightHalf = (tHeight + 1) / 2;
							if(tWidthHalf > tHeightHalf)
							{
								tPaintWidth = tWidthHalf;
							}
							else
							{
								tPaintWidth = tHeightHalf;
							}
							tLength = MyPaintAlphaArray.Length;
							// A zero-size preview gives halves of 0, so forcing one step keeps the
							// loop's division from dividing by zero.
							if(tPaintWidth <= 0)
							{
								tPaintWidth = 1;
							}
							for(i = 0; i < tPaintWidth; ++i)
							{
								tStartX = (i * tWidthHalf) / tPaintWidth;
								tStartY = (i * tHeightHalf) / tPaintWidth;
								tWidth = MyPreviewImageRect.Width - (2 * tStartX);
								tHeight = MyPreviewImageRect.Height - (2 * tStartY);
								tColor = MyAlphaColorArray[(int)MyPaintAlphaArray[(i * tLength) / tPaintWidth]];
								MyPreviewSurface.DrawRectangle(tStartX, tStartY, tWidth, tHeight, tColor);
							}
						}
					}
					else
					{
						// Single-color variant: the whole preview gets the color that
						// MyAlphaColorArray holds for MyPaintAlpha.
						MyPreviewSurface.FillRectangle(0, 0, MyPreviewImageRect.Width, MyPreviewImageRect.Height, MyAlphaColorArray[(int)MyPaintAlpha]);
					}
				}
				else
				{
					// Without clipboard mode the paint image is copied under the preview first, so
					// every alpha branch below draws over it.
					MyPreviewSurface.DrawImageClip(MyPaintImage, -MyPreviewImageRect.X, -MyPreviewImageRect.Y, MyPaintImageRect.X, MyPaintImageRect.Y, MyPaintImageRect.Width, MyPaintImageRect.Height);
					if(MyUsePaintMultiColor)
					{
						if(MyShowPreviewMask)
						{
							MyPreviewMaskMemory.ClearMemory();
							MyPreviewMaskImage.ClearMemory();
							MyPreviewMaskSurface.FillRectangle(0, 0, MyPreviewImageRect.Width, MyPreviewImageRect.Height, 0xFFFFFFFF);
							MyPreviewMaskSurface.DrawMaskFromColor(MyPreviewMaskMemory, 0xFFFFFFFF, 2);
							this.DrawPreviewMaskImageRect();
							// Same mask build as the clipboard path, but the masked result is
							// applied as alpha.
							MyPreviewSurface.DrawImageAlphaFromMask(MyPreviewMaskImage, MyPreviewMaskMemory, 2);
						}
						else if(MyPaintLineSize > 1)
						{
							int i;
							int tWidth, tHeight;
							int tPaintLineSize = MyPaintLineSize - 1;
							int tLength;
							tWidth = MyPreviewImageRect.Width;
							tHeight = MyPreviewImageRect.Height;
							tLength = MyPaintAlphaArray.Length - 1;
							// Interior and rings mirror the clipboard ring branch, drawing the
							// alpha bytes directly instead of mapped colors.
							MyPreviewSurface.FillAlphaRectangle(tPaintLineSize, tPaintLineSize, tWidth - (tPaintLineSize * 2), tHeight - (tPaintLineSize * 2), MyPaintAlphaArray[tLength]);
							for(i = 0; i < tPaintLineSize; ++i)
							{
								MyPreviewSurface.DrawAlphaRectangle(i, i, tWidth - (2 * i), tHeight - (2 * i), MyPaintAlphaArray[(i * tLength) / tPaintLineSize]);
							}
						}
						else
						{
							int i, tWidth, tHeight, tWidthHalf, tHeightHalf;
							int tPaintWidth;
							int tLength;
							int tStartX, tStartY;
							Byte tAlpha;
							tWidth = MyPreviewImageRect.Width;
							tHeight = MyPreviewImageRect.Height;
							tWidthHalf = (tWidth + 1) / 2;
							tHeightHalf = (tHeight + 1) / 2;
							if(tWidthHalf > tHeightHalf)
							{
								tPaintWidth = tWidthHalf;
							}
							else
							{
								tPaintWidth = tHeightHalf;
							}
							tLength = MyPaintAlphaArray.Length;
							if(tPaintWidth <= 0)
							{
								tPaintWidth = 1;
							}
							for(i = 0; i < tPaintWidth; ++i)
							{
								tStartX = (i * tWidthHalf) / tPaintWidth;
								tStartY = (i * tHeightHalf) / tPaintWidth;
								tWidth = MyPreviewImageRect.Width - (2 * tStartX);
								tHeight = MyPreviewImageRect.Height - (2 * tStartY);
								// Same concentric step and index scaling as the clipboard branch,
								// with the alpha byte drawn directly.
								tAlpha = MyPaintAlphaArray[(i * tLength) / tPaintWidth];
								MyPreviewSurface.DrawAlphaRectangle(tStartX, tStartY, tWidth, tHeight, tAlpha);
							}
						}
					}
					else
					{
						// Single-alpha variant over the copied paint image.
						MyPreviewSurface.FillAlphaRectangle(0, 0, MyPreviewImageRect.Width, MyPreviewImageRect.Height, MyPaintAlpha);
					}
				}
			}
			else
			{
				// Color mode: the paint image goes underneath unless MyUsePaintOver is set.
				if(!MyUsePaintOver)
				{
					MyPreviewSurface.DrawImageClip(MyPaintImage, -MyPreviewImageRect.X, -MyPreviewImageRect.Y, MyPaintImageRect.X, MyPaintImageRect.Y, MyPaintImageRect.Width, MyPaintImageRect.Height);
				}
				if(MyUsePaintMultiColor)
				{
					if(MyShowPreviewMask)
					{
						MyPreviewMaskMemory.ClearMemory();
						MyPreviewMaskImage.ClearMemory();
						MyPreviewMaskSurface.FillRectangle(0, 0, MyPreviewImageRect.Width, MyPreviewImageRect.Height, 0xFFFFFFFF);
						MyPreviewMaskSurface.DrawMaskFromColor(MyPreviewMaskMemory, 0xFFFFFFFF, 2);
						this.DrawPreviewMaskImageRect();
						MyPreviewSurface.DrawImageFromMask(MyPreviewMaskImage, MyPreviewMaskMemory, 2);
					}
					else if(MyPaintLineSize > 1)
					{
						int i;
						int tWidth, tHeight;
						int tPaintLineSize = MyPaintLineSize - 1;
						int tLength;
						tWidth = MyPreviewImageRect.Width;
						tHeight = MyPreviewImageRect.Height;
						// Same ring layout as the alpha branches, sampling MyPaintColorArray with
						// its last entry kept for the interior.
						tLength = MyPaintColorArray.Length - 1;
						MyPreviewSurface.FillRectangle(tPaintLineSize, tPaintLineSize, tWidth - (tPaintLineSize * 2), tHeight - (tPaintLineSize * 2), MyPaintColorArray[tLength]);
						for(i = 0; i < tPaintLineSize; ++i)
						{
							MyPreviewSurface.DrawRectangle(i, i, tWidth - (2 * i), tHeight - (2 * i), MyPaintColorArray[(i * tLength) / tPaintLineSize]);
						}
					}
					else
					{
						int i, tWidth, tHeight, tWidthHalf, tHeightHalf;
						int tPaintWidth;
						int tLength;
						int tStartX, tStartY;
						uint tColor;
						tWidth = MyPreviewImageRect.Width;
						tHeight = MyPreviewImageRect.Height;
						tWidthHalf = (tWidth + 1) / 2;
						tHeightHalf = (tHeight + 1) / 2;
						if(tWidthHalf > tHeightHalf)
						{
							tPaintWidth = tWidthHalf;
						}
						else
						{
							tPaintWidth = tHeightHalf;
						}
						tLength = MyPaintColorArray.Length;
						if(tPaintWidth <= 0)
						{
							tPaintWidth = 1;
						}
						// Same concentric inset steps as the alpha branches, taking each
						// rectangle's color from MyPaintColorArray.
						for(i = 0; i < tPaintWidth; ++i)
						{
							tStartX = (i * tWidthHalf) / tPaintWidth;
							tStartY = (i * tHeightHalf) / tPaintWidth;
							tWidth = MyPreviewImageRect.Width - (2 * tStartX);
							tHeight = MyPreviewImageRect.Height - (2 * tStartY);
							tColor = MyPaintColorArray[(i * tLength) / tPaintWidth];
							MyPreviewSurface.DrawRectangle(tStartX, tStartY, tWidth, tHeight, tColor);
						}
					}
				}
				else
				{
					// Flat fill of the whole preview with MyPaintColor.
					MyPreviewSurface.FillRectangle(0, 0, MyPreviewImageRect.Width, MyPreviewImageRect.Height, MyPaintColor);
				}
			}
		}
	}
}
