/*
 * Renders the paint mode of the control: previews of ellipse, line and pixel strokes, the tool and
 * action buttons, the palette, the zoomed cursor and the info bar along the bottom. Each preview
 * method clears MyPreviewImage and then draws onto MyPreviewSurface, choosing a branch from
 * MyUsePaintAlpha, MyUsePaintPreviewClipboard, MyUsePaintOver, MyUsePaintMultiColor,
 * MyUsePaintEllipse and MyPaintLineSize. Alpha mode either draws colours looked up through
 * MyAlphaColorArray or raw alpha bytes through the DrawAlpha* calls. Multi-colour modes build a
 * thick stroke from nested passes, each taking its entry from MyPaintAlphaArray or
 * MyPaintColorArray by scaling the pass index.
 */
using System.Windows.Forms;
using System.Drawing;
using TDDraw;
using TDDrawUser;
using TDMedia;

namespace WelsaTro
{
	public partial class WelsaTroControl : TDDrawControl
	{
		#region ścúŚáĹśēį

		/// <summary>
		/// Draws an ellipse outline that fills MyPreviewImageRect. When the thickness is above 1,
		/// it draws tSize nested ellipses, and ring i is inset by i on every side. Example: tSize 3
		/// with a rect 20 wide gives rings at inset 0, 1 and 2, with widths 20, 18 and 16. Every
		/// ring except the innermost uses the Size call with 2, and the innermost uses the plain
		/// call.
		/// </summary>
		private void DrawPaintPreviewEllipse()
		{
			// The preview is rebuilt from empty on each call, so strokes from earlier calls do not
			// build up.
			MyPreviewImage.ClearMemory();
			
			// Here the full line size is the ring count. DrawPaintPreviewLine uses half of it
			// instead.
			int tSize = MyPaintLineSize;//ÁéįŚú®ÁöĄÁ≤óÁĽÜÁļŅśĚ°Á≤óŚļ¶
			//ťÄŹśėéÁúüŚĹĘÁĽėŚą∂
			if(MyUsePaintAlpha)
			{
				//ÁéįŚú®Śú®Ś§öśĚŅÁö?
				if(MyUsePaintPreviewClipboard)
				{
					//Ś§öŤČ≤ÁĽėŚą∂
					if(MyUsePaintMultiColor && tSize>1)
					{
						// Ring i reads entry tMax*i/tSize, which spreads the rings across the
						// whole array. Example: 8 entries and tSize 4 pick entries 0, 2, 4 and 6.
						// Because i < tSize, the index stays below tMax, but the array must hold
						// at least one entry.
						int tMax = MyPaintAlphaArray.Length;
						for(int i=0;i<tSize;i++)
						{
							//śúÄŚźéšłÄšł™ÁĽėŚą∂
							if(i == tSize - 1)
							{
								// The innermost ring is drawn with the plain ellipse call and gets
								// no size argument.
								MyPreviewSurface.DrawEllipse(i,i,MyPreviewImageRect.Width - i*2,MyPreviewImageRect.Height - i*2,MyAlphaColorArray[MyPaintAlphaArray[tMax*i/tSize]]);
							}
							else
							{
								MyPreviewSurface.DrawEllipseSize(i,i,MyPreviewImageRect.Width - i*2,MyPreviewImageRect.Height - i*2,2,MyAlphaColorArray[MyPaintAlphaArray[tMax*i/tSize]]);
							}
						}
					}
					else
					{
						// Single-colour path. Every ring uses the same
						// MyAlphaColorArray[MyPaintAlpha] colour, so only the ring count depends
						// on the thickness.
						if(tSize>1)
						{
							for(int i=0;i<tSize;i++)
							{
								//śúÄŚźéšłÄšł™ÁĽėŚą∂
								if(i == tSize - 1)
								{
									MyPreviewSurface.DrawEllipse(i,i,MyPreviewImageRect.Width - i*2,MyPreviewImageRect.Height - i*2,MyAlphaColorArray[MyPaintAlpha]);
								}
								else
								{
									MyPreviewSurface.DrawEllipseSize(i,i,MyPreviewImageRect.Width - i*2,MyPreviewImageRect.Height - i*2,2,MyAlphaColorArray[MyPaintAlpha]);
								}
							}
						}
						else
						{
							// A thickness of 1 or less draws one ellipse over the whole preview
							// rectangle.
							MyPreviewSurface.DrawEllipse(0,0,MyPreviewImageRect.Width,MyPreviewImageRect.Height,MyAlphaColorArray[MyPaintAlpha]);
						}
					}
				}
				//ÁéįŚú®Śú®Ť¢ęÁ≤ėŤīīśĚŅÁö?
				else
				{
					// Draws MyPaintImage shifted by the negated preview origin, with
					// MyPaintImageRect passed as the clip, so the image pixels under the preview
					// area come first. The alpha-only ellipses that follow are then drawn over
					// those pixels.
					MyPreviewSurface.DrawImageClip(MyPaintImage,- MyPreviewImageRect.X,- MyPreviewImageRect.Y,MyPaintImageRect.X,MyPaintImageRect.Y,MyPaintImageRect.Width,MyPaintImageRect.Height);
					//Ś§öŤČ≤ÁĽėŚą∂
					if(MyUsePaintMultiColor && tSize>1)
					{
						int tMax = MyPaintAlphaArray.Length;
						for(int i=0;i<tSize;i++)
						{
							//śúÄŚźéšłÄšł™ÁĽėŚą∂
							if(i == tSize - 1)
							{
								// The DrawAlpha* calls take the alpha byte itself rather than a
								// colour from MyAlphaColorArray.
								MyPreviewSurface.DrawAlphaEllipse(i,i,MyPreviewImageRect.Width- i*2,MyPreviewImageRect.Height - i*2,MyPaintAlphaArray[tMax*i/tSize]);
							}
							else
							{
								MyPreviewSurface.DrawAlphaEllipseSize(i,i,MyPreviewImageRect.Width- i*2,MyPreviewImageRect.Height - i*2,2,MyPaintAlphaArray[tMax*i/tSize]);
							}
						}
					}
					else
					{
						if(tSize>1)
						{
							for(int i=0;i<tSize;i++)
							{
								//śúÄŚźéšłÄšł™ÁĽėŚą∂
								if(i == tSize - 1)
								{
									MyPreviewSurface.DrawAlphaEllipse(i,i,MyPreviewImageRect.Width - i*2,MyPreviewImageRect.Height - i*2,MyPaintAlpha);
								}
								else
								{
									MyPreviewSurface.DrawAlphaEllipseSize(i,i,MyPreviewImageRect.Width- i*2,MyPreviewImageRect.Height - i*2,2,MyPaintAlpha);
								}
							}
						}
						else
						{
							MyPreviewSurface.DrawAlphaEllipse(0,0,MyPreviewImageRect.Width,MyPreviewImageRect.Height,MyPaintAlpha);
						}
					}
				}
			}
			//šłćťÄŹśėéÁúüŚĹĘÁĽėŚą∂
			else
			{
				// When MyUsePaintOver is false, the existing image is copied in under the stroke.
				// When it is true, the stroke is drawn alone on the cleared preview.
				if(!MyUsePaintOver)
				{
					MyPreviewSurface.DrawImageClip(MyPaintImage,- MyPreviewImageRect.X,- MyPreviewImageRect.Y,MyPaintImageRect.X,MyPaintImageRect.Y,MyPaintImageRect.Width,MyPaintImageRect.Height);
				}
				
				//Ś§öŤČ≤ÁĽėŚą∂
				if(MyUsePaintMultiColor && tSize>1)
				{
					// The colour array plays the same part here that MyPaintAlphaArray plays in
					// alpha mode. Ring i uses entry tMax*i/tSize.
					int tMax = MyPaintColorArray.Length;
					for(int i=0;i<tSize;i++)
					{
						//śúÄŚźéšłÄšł™ÁĽėŚą∂
						if(i == tSize - 1)
						{
							MyPreviewSurface.DrawEllipse(i,i,MyPreviewImageRect.Width- i*2,MyPreviewImageRect.Height - i*2,MyPaintColorArray[tMax*i/tSize]);
						}
						else
						{
							MyPreviewSurface.DrawEllipseSize(i,i,MyPreviewImageRect.Width - i*2,MyPreviewImageRect.Height - i*2,2,MyPaintColorArray[tMax*i/tSize]);
						}
					}
				}
				else
				{
					if(tSize>1)
					{
						for(int i=0;i<tSize;i++)
						{
							//śúÄŚźéšłÄšł™ÁĽėŚą∂
							if(i == tSize - 1)
							{
								MyPreviewSurface.DrawEllipse(i,i,MyPreviewImageRect.Width- i*2,MyPreviewImageRect.Height- i*2,MyPaintColor);
							}
							else
							{
								MyPreviewSurface.DrawEllipseSize(i,i,MyPreviewImageRect.Width - i*2,MyPreviewImageRect.Height - i*2,2,MyPaintColor);
							}
						}
					}
					else
					{
						// Thickness 1 or less: one ellipse in MyPaintColor over the full
						// rectangle.
						MyPreviewSurface.DrawEllipse(0,0,MyPreviewImageRect.Width,MyPreviewImageRect.Height,MyPaintColor);
					}
				}
				
			}
		}
		/// <summary>
		/// Draws a diagonal line across MyPreviewImageRect. The endpoints are pulled in by the
		/// stroke size so a thick stroke stays inside the rectangle. The start is (tSize,tSize) and
		/// the far end is Width-(MyPaintLineSize-tSize). Example: size 5 and width 40 give tSize 2
		/// and an x range from 2 to 37. MyUsePaintLineLeft selects the top-left to bottom-right
		/// diagonal; otherwise the line runs from the top-right corner to the bottom-left.
		/// </summary>
		private void DrawPaintPreviewLine()
		{
			MyPreviewImage.ClearMemory();
			
			// Half the stroke size, rounded down. It is the inset of the start point, and the end
			// point is inset by the remainder.
			int tSize = MyPaintLineSize/2;//ÁéįŚú®ÁöĄÁ≤óÁĽÜÁļŅśĚ°Á≤óŚļ¶
			//ťÄŹśėéÁúüŚĹĘÁĽėŚą∂
			if(MyUsePaintAlpha)
			{
				//ÁéįŚú®Śú®Ś§öśĚŅÁö?
				if(MyUsePaintPreviewClipboard)
				{
					//Ś§öŤČ≤ÁĽėŚą∂
					if(MyUsePaintMultiColor && MyPaintLineSize>1)
					{
						// The number of passes, rounded up. Pass i draws at width
						// MyPaintLineSize-2i, so the stroke narrows toward its centre line.
						// Example: size 5 gives 3 passes of width 5, 3 and 1, with colours from
						// entries 0, tMax/3 and 2*tMax/3.
						int tSize2 = (MyPaintLineSize+1)/2;
						int tMax = MyPaintAlphaArray.Length;
						if(tSize2 <= 0)
						{
							tSize2 = 1;
						}
						//ÁąąŚżÉÁļ? Á≤óŚļ¶ÔľöŚ§ß‰∫é2
						if(MyUsePaintEllipse && MyPaintLineSize>2)
						{
							//ÁĽėŚą∂ŤŅěÁļŅŚúąśú?
							if(MyUsePaintLineLeft)
							{
								for(int i=0;i<tSize2;i++)
								{
									// The same two endpoints are drawn on each pass. Only the
									// width and the colour entry change.
									MyPreviewSurface.DrawLineEllipseSize(tSize,tSize,MyPreviewImageRect.Width - (MyPaintLineSize - tSize),MyPreviewImageRect.Height - (MyPaintLineSize - tSize),MyPaintLineSize - i*2,MyAlphaColorArray[MyPaintAlphaArray[i*tMax/tSize2]]);
								}
							}
							//ÁĽėŚą∂ŚŹ≥ŤŅěÁļŅŚúąśú?
							else
							{
								for(int i=0;i<tSize2;i++)
								{
									// Mirror of the left case: x starts at the right inset and
									// ends at tSize, while y still runs top to bottom.
									MyPreviewSurface.DrawLineEllipseSize(MyPreviewImageRect.Width - (MyPaintLineSize - tSize),tSize,tSize,MyPreviewImageRect.Height - (MyPaintLineSize - tSize),MyPaintLineSize - i*2,MyAlphaColorArray[MyPaintAlphaArray[i*tMax/tSize2]]);
								}
							}
						}
						else
						{
							//ÁĽėŚą∂ŤŅěÁļŅŚúąśú?
							if(MyUsePaintLineLeft)
							{
								for(int i=0;i<tSize2;i++)
								{
									// The non-ellipse variant is used when the ellipse flag is off
									// or the size is 2 or less.
									MyPreviewSurface.DrawLineSize(tSize,tSize,MyPreviewImageRect.Width - (MyPaintLineSize - tSize),MyPreviewImageRect.Height - (MyPaintLineSize - tSize),MyPaintLineSize - i*2,MyAlphaColorArray[MyPaintAlphaArray[i*tMax/tSize2]]);
								}
							}
							else
							{
								for(int i=0;i<tSize2;i++)
								{
									MyPreviewSurface.DrawLineSize(MyPreviewImageRect.Width - (MyPaintLineSize - tSize),tSize,tSize,MyPreviewImageRect.Height - (MyPaintLineSize - tSize),MyPaintLineSize - i*2,MyAlphaColorArray[MyPaintAlphaArray[i*tMax/tSize2]]);
								}
							}
						}
					}
					else
					{
						//ÁĽėŚą∂ŤŅěÁļŅŚúąśú?
						if(MyUsePaintEllipse && MyPaintLineSize>2)
						{
							if(MyUsePaintLineLeft)
							{
								// Single colour: one call at the full stroke size replaces the
								// narrowing passes.
								MyPreviewSurface.DrawLineEllipseSize(tSize,tSize,MyPreviewImageRect.Width - (MyPaintLineSize - tSize),MyPreviewImageRect.Height - (MyPaintLineSize - tSize),MyPaintLineSize,MyAlphaColorArray[MyPaintAlpha]);
							}
							else
							{
								MyPreviewSurface.DrawLineEllipseSize(MyPreviewImageRect.Width - (MyPaintLineSize - tSize),tSize,tSize,MyPreviewImageRect.Height - (MyPaintLineSize - tSize),MyPaintLineSize,MyAlphaColorArray[MyPaintAlpha]);
							}
						}
						else
						{
							if(MyUsePaintLineLeft)
							{
								MyPreviewSurface.DrawLineSize(tSize,tSize,MyPreviewImageRect.Width - (MyPaintLineSize - tSize),MyPreviewImageRect.Height - (MyPaintLineSize - tSize),MyPaintLineSize,MyAlphaColorArray[MyPaintAlpha]);
							}
							else
							{
								MyPreviewSurface.DrawLineSize(MyPreviewImageRect.Width - (MyPaintLineSize - tSize),tSize,tSize,MyPreviewImageRect.Height - (MyPaintLineSize - tSize),MyPaintLineSize,MyAlphaColorArray[MyPaintAlpha]);
							}
						}
					}
				}
				//ÁéįŚú®Śú®Ť¢ęÁ≤ėŤīīśĚŅÁö?
				else
				{
					// The existing image pixels are copied under the preview first, as in the
					// ellipse preview, before the alpha-only strokes are drawn.
					MyPreviewSurface.DrawImageClip(MyPaintImage,- MyPreviewImageRect.X,- MyPreviewImageRect.Y,MyPaintImageRect.X,MyPaintImageRect.Y,MyPaintImageRect.Width,MyPaintImageRect.Height);
					//Ś§öŤČ≤ÁĽėŚą∂
					if(MyUsePaintMultiColor && MyPaintLineSize>1)
					{
						int tSize2 = (MyPaintLineSize+1)/2;
						int tMax = MyPaintAlphaArray.Length;
						if(tSize2 <= 0)
						{
							tSize2 = 1;
						}
						//ÁąąŚżÉÁļ? Á≤óŚļ¶ÔľöŚ§ß‰∫é2
						if(MyUsePaintEllipse && MyPaintLineSize>2)
						{
							//ÁĽėŚą∂ŤŅěÁļŅŚúąśú?
							if(MyUsePaintLineLeft)
							{
								for(int i=0;i<tSize2;i++)
								{
									// Alpha-only passes: each pass writes the alpha byte
									// MyPaintAlphaArray[i*tMax/tSize2] rather than a colour.
									MyPreviewSurface.DrawAlphaLineEllipseSize(tSize,tSize,MyPreviewImageRect.Width - (MyPaintLineSize - tSize),MyPreviewImageRect.Height - (MyPaintLineSize - tSize),MyPaintLineSize - i*2,MyPaintAlphaArray[i*tMax/tSize2]);
								}
							}
							//ÁĽėŚą∂ŚŹ≥ŤŅěÁļŅŚúąśú?
							else
							{
								for(int i=0;i<tSize2;i++)
								{
									MyPreviewSurface.DrawAlphaLineEllipseSize(MyPreviewImageRect.Width - (MyPaintLineSize - tSize),tSize,tSize,MyPreviewImageRect.Height - (MyPaintLineSize - tSize),MyPaintLineSize - i*2,MyPaintAlphaArray[i*tMax/tSize2]);
								}
							}
						}
						else
						{
							//ÁĽėŚą∂ŤŅěÁļŅŚúąśú?
							if(MyUsePaintLineLeft)
							{
								for(int i=0;i<tSize2;i++)
								{
								MyPreviewSurface.DrawAlphaLineSize(tSize,tSize,MyPreviewImageRect.Width - (MyPaintLineSize - tSize),MyPreviewImageRect.Height - (MyPaintLineSize - tSize),MyPaintLineSize - i*2,MyPaintAlphaArray[i*tMax/tSize2]);
								}
							}
							else
							{
								for(int i=0;i<tSize2;i++)
								{
									MyPreviewSurface.DrawAlphaLineSize(MyPreviewImageRect.Width - (MyPaintLineSize - tSize),tSize,tSize,MyPreviewImageRect.Height - (MyPaintLineSize - tSize),MyPaintLineSize - i*2,MyPaintAlphaArray[i*tMax/tSize2]);
								}
							}
						}
					}
					else
					{
						//ÁĽėŚą∂ŤŅěÁļŅŚúąśú?
						if(MyUsePaintEllipse && MyPaintLineSize>2)
						{
							if(MyUsePaintLineLeft)
							{
								MyPreviewSurface.DrawAlphaLineEllipseSize(tSize,tSize,MyPreviewImageRect.Width - (MyPaintLineSize - tSize),MyPreviewImageRect.Height - (MyPaintLineSize - tSize),MyPaintLineSize,MyPaintAlpha);
							}
							else
							{
								MyPreviewSurface.DrawAlphaLineEllipseSize(MyPreviewImageRect.Width - (MyPaintLineSize - tSize),tSize,tSize,MyPreviewImageRect.Height - (MyPaintLineSize - tSize),MyPaintLineSize,MyPaintAlpha);
							}
						}
						else
						{
							if(MyUsePaintLineLeft)
							{
								MyPreviewSurface.DrawAlphaLineSize(tSize,tSize,MyPreviewImageRect.Width - (MyPaintLineSize - tSize),MyPreviewImageRect.Height - (MyPaintLineSize - tSize),MyPaintLineSize,MyPaintAlpha);
							}
							else
							{
								MyPreviewSurface.DrawAlphaLineSize(MyPreviewImageRect.Width - (MyPaintLineSize - tSize),tSize,tSize,MyPreviewImageRect.Height - (MyPaintLineSize - tSize),MyPaintLineSize,MyPaintAlpha);
							}
						}
					}
				}
			}
			//šłćťÄŹśėéÁúüŚĹĘÁĽėŚą∂
			else
			{
				// When MyUsePaintOver is set, the stroke appears without the image behind it.
				if(!MyUsePaintOver)
				{
					MyPreviewSurface.DrawImageClip(MyPaintImage,- MyPreviewImageRect.X,- MyPreviewImageRect.Y,MyPaintImageRect.X,MyPaintImageRect.Y,MyPaintImageRect.Width,MyPaintImageRect.Height);
				}
				
				//Ś§öŤČ≤ÁĽėŚą∂
				if(MyUsePaintMultiColor && MyPaintLineSize>1)
				{
					// Same pass count as in the alpha paths, with colours scaled over
					// MyPaintColorArray.
					int tSize2 = (MyPaintLineSize+1)/2;
					int tMax = MyPaintColorArray.Length;
					if(tSize2 <= 0)
					{
						tSize2 = 1;
					}
					//ÁąąŚżÉÁļ? Á≤óŚļ¶ÔľöŚ§ß‰∫é2
					if(MyUsePaintEllipse && MyPaintLineSize>2)
					{
						//ÁĽėŚą∂ŚĘěťēŅÁöĄŤŅěÁļŅŚúą
						if(MyUsePaintLineLeft)
						{
							for(int i=0;i<tSize2;i++)
							{
								MyPreviewSurface.DrawLineEllipseSize(tSize,tSize,MyPreviewImageRect.Width - (MyPaintLineSize - tSize),MyPreviewImageRect.Height - (MyPaintLineSize - tSize),MyPaintLineSize - i*2,MyPaintColorArray[i*tMax/tSize2]);
							}
						}
						//ÁĽėŚą∂ŚĘěťēŅÁöĄŤŅěÁļŅŚúą
						else
						{
							for(int i=0;i<tSize2;i++)
							{
								MyPreviewSurface.DrawLineEllipseSize(MyPreviewImageRect.Width - (MyPaintLineSize - tSize),tSize,tSize,MyPreviewImageRect.Height - (MyPaintLineSize - tSize),MyPaintLineSize - i*2,MyPaintColorArray[i*tMax/tSize2]);
							}
						}
					}
					else
					{
						//ÁĽėŚą∂ŚĘěťēŅÁöĄŤŅěÁļŅŚúą
						if(MyUsePaintLineLeft)
						{
							for(int i=0;i<tSize2;i++)
							{
								MyPreviewSurface.DrawLineSize(tSize,tSize,MyPreviewImageRect.Width - (MyPaintLineSize - tSize),MyPreviewImageRect.Height - (MyPaintLineSize - tSize),MyPaintLineSize - i*2,MyPaintColorArray[i*tMax/tSize2]);
							}
						}
						else
						{
							for(int i=0;i<tSize2;i++)
							{
								MyPreviewSurface.DrawLineSize(MyPreviewImageRect.Width - (MyPaintLineSize - tSize),tSize,tSize,MyPreviewImageRect.Height - (MyPaintLineSize - tSize),MyPaintLineSize - i*2,MyPaintColorArray[i*tMax/tSize2]);
							}
						}
					}
				}
				else
				{
					//ÁĽėŚą∂ŤŅěÁļŅŚúąśú?
					if(MyUsePaintEllipse && MyPaintLineSize>2)
					{
						if(MyUsePaintLineLeft)
						{
							// Single-colour path: one stroke at the full size in MyPaintColor.
							MyPreviewSurface.DrawLineEllipseSize(tSize,tSize,MyPreviewImageRect.Width - (MyPaintLineSize - tSize),MyPreviewImageRect.Height - (MyPaintLineSize - tSize),MyPaintLineSize,MyPaintColor);
						}
						else
						{
							MyPreviewSurface.DrawLineEllipseSize(MyPreviewImageRect.Width - (MyPaintLineSize - tSize),tSize,tSize,MyPreviewImageRect.Height - (MyPaintLineSize - tSize),MyPaintLineSize,MyPaintColor);
						}
					}
					else
					{
						////ÁĽėŚą∂ŚĘěťēŅÁöĄŤŅěÁļŅŚúą
						if(MyUsePaintLineLeft)
						{
							MyPreviewSurface.DrawLineSize(tSize,tSize,MyPreviewImageRect.Width - (MyPaintLineSize - tSize),MyPreviewImageRect.Height - (MyPaintLineSize - tSize),MyPaintLineSize,MyPaintColor);
						}
						else
						{
							MyPreviewSurface.DrawLineSize(MyPreviewImageRect.Width - (MyPaintLineSize - tSize),tSize,tSize,MyPreviewImageRect.Height - (MyPaintLineSize - tSize),MyPaintLineSize,MyPaintColor);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Draws the brush shape at each offset in MyPaintPixelList, relative to
		/// MyPaintPixelLocation. Size 1 draws single pixels. Larger sizes draw filled squares, or
		/// filled circles when the ellipse flag is set and the size is above 2. Multi-colour mode
		/// draws concentric outlines instead: pass i is inset by i and is tSize-2i across. Example:
		/// size 4 gives 2 passes, a 4-wide outline at offset 0 and a 2-wide outline at offset 1.
		/// </summary>
		private void DrawPaintPreviewPixel()
		{
			MyPreviewImage.ClearMemory();
			
			int tCenterX = MyPaintPixelLocation.X;
			int tCenterY = MyPaintPixelLocation.Y;
			//ťÄŹśėéÁúüŚĹĘÁĽėŚą∂
			if(MyUsePaintAlpha)
			{
				//ÁéįŚú®Śú®Ś§öśĚŅÁö?
				if(MyUsePaintPreviewClipboard)
				{
					//Ś§öŤČ≤ÁĽėŚą∂
					if(MyUsePaintMultiColor && MyPaintLineSize>1)
					{
						// The pass count is the size rounded up and halved, as in the line
						// preview.
						int tSize = MyPaintLineSize;//Áúüś≠£ÁĽėŚą∂ŚĆļŚüüÁöĄŚ§ßŚįŹ
						int tSize2 = (MyPaintLineSize+1)/2;//Á≤óÁĽÜśúÄŚ§ßŚÄ?
						int tMax = MyPaintAlphaArray.Length;
						//ÁąąŚżÉÁļ? Á≤óŚļ¶ÔľöŚ§ß‰∫é2
						if(MyUsePaintEllipse && MyPaintLineSize>2)
						{
							for(int i=0;i<tSize2;i++)
							{
								// The pass loop is outside the point loop, so each ring is stamped
								// at every point before the next smaller ring.
								foreach(Point tItem in MyPaintPixelList)
								{
									MyPreviewSurface.DrawEllipseSize(tCenterX + tItem.X + i,tCenterY + tItem.Y + i,tSize - i*2,tSize - i*2,2,MyAlphaColorArray[MyPaintAlphaArray[i*tMax/tSize2]]);
								}
							}
						}
						else
						{
							for(int i=0;i<tSize2;i++)
							{
								foreach(Point tItem in MyPaintPixelList)
								{
									MyPreviewSurface.DrawRectangle(tCenterX + tItem.X + i,tCenterY + tItem.Y + i,tSize - i*2,tSize - i*2,MyAlphaColorArray[MyPaintAlphaArray[i*tMax/tSize2]]);
								}
							}
						}
					}
					else
					{
						// Size exactly 1 draws pixels. A size of 2 reaches the square branch even
						// with the ellipse flag set, because the circle needs a size above 2.
						if(MyPaintLineSize == 1)
						{
							//ŚÉŹÁī†ÁĽėŚą∂
							foreach(Point tItem in MyPaintPixelList)
							{
								MyPreviewSurface.DrawPixel(tCenterX + tItem.X,tCenterY + tItem.Y,MyAlphaColorArray[MyPaintAlpha]);
							}
						}
						else
						{
							//ÁĽėŚą∂śúČŚĘěťēŅÁöĄÁĆÆŚúą
							if(MyUsePaintEllipse && MyPaintLineSize>2)
							{
								foreach(Point tItem in MyPaintPixelList)
								{
									MyPreviewSurface.FillEllipse(tCenterX + tItem.X,tCenterY + tItem.Y,MyPaintLineSize,MyPaintLineSize,MyAlphaColorArray[MyPaintAlpha]);
								}
							}
							else
							{
								foreach(Point tItem in MyPaintPixelList)
								{
									MyPreviewSurface.FillRectangle(tCenterX + tItem.X,tCenterY + tItem.Y,MyPaintLineSize,MyPaintLineSize,MyAlphaColorArray[MyPaintAlpha]);
								}
							}
						}
					}
				}
				//ÁéįŚú®Śú®Ť¢ęÁ≤ėŤīīśĚŅÁö?
				else
				{
					// The image is copied in first, so the alpha-only stamps land over the
					// existing pixels.
					MyPreviewSurface.DrawImageClip(MyPaintImage,- MyPreviewImageRect.X,- MyPreviewImageRect.Y,MyPaintImageRect.X,MyPaintImageRect.Y,MyPaintImageRect.Width,MyPaintImageRect.Height);
					//Ś§öŤČ≤ÁĽėŚą∂
					if(MyUsePaintMultiColor && MyPaintLineSize>1)
					{
						int tSize = MyPaintLineSize;//Áúüś≠£ÁĽėŚą∂ŚĆļŚüüÁöĄŚ§ßŚįŹ
						int tSize2 = (MyPaintLineSize+1)/2;//Á≤óÁĽÜśúÄŚ§ßŚÄ?
						int tMax = MyPaintAlphaArray.Length;
						//ÁąąŚżÉÁļ? Á≤óŚļ¶ÔľöŚ§ß‰∫é2
						if(MyUsePaintEllipse && MyPaintLineSize>2)
						{
							for(int i=0;i<tSize2;i++)
							{
								foreach(Point tItem in MyPaintPixelList)
								{
									MyPreviewSurface.DrawAlphaEllipseSize(tCenterX + tItem.X + i,tCenterY + tItem.Y + i,tSize - i*2,tSize - i*2,2,MyPaintAlphaArray[i*tMax/tSize2]);
								}
							}
						}
						else
						{
							for(int i=0;i<tSize2;i++)
							{
								foreach(Point tItem in MyPaintPixelList)
								{
									MyPreviewSurface.DrawAlphaRectangle(tCenterX + tItem.X + i,tCenterY + tItem.Y + i,tSize - i*2,tSize - i*2,MyPaintAlphaArray[i*tMax/tSize2]);
								}
							}
						}
					}
					else
					{
						if(MyPaintLineSize == 1)
						{
							//ÁĽėŚą∂śŹŹÁĽėŚúąśú?
							foreach(Point tItem in MyPaintPixelList)
							{
								MyPreviewSurface.DrawAlphaPixel(tCenterX + tItem.X,tCenterY + tItem.Y,MyPaintAlpha);
							}
						}
						else
						{
							//ÁĽėŚą∂śúČŚĘěťēŅÁöĄÁĆÆŚúą
							if(MyUsePaintEllipse && MyPaintLineSize>2)
							{
								foreach(Point tItem in MyPaintPixelList)
								{
									MyPreviewSurface.FillAlphaEllipse(tCenterX + tItem.X,tCenterY + tItem.Y,MyPaintLineSize,MyPaintLineSize,MyPaintAlpha);
								}
							}
							else
							{
								foreach(Point tItem in MyPaintPixelList)
								{
									MyPreviewSurface.FillAlphaRectangle(tCenterX + tItem.X,tCenterY + tItem.Y,MyPaintLineSize,MyPaintLineSize,MyPaintAlpha);
								}
							}
						}
					}
				}
			}
			//šłćťÄŹśėéÁúüŚĹĘÁĽėŚą∂
			else
			{
				// In non-alpha mode, the image is copied under the stamps only when MyUsePaintOver
				// is off.
				if(!MyUsePaintOver)
				{
					MyPreviewSurface.DrawImageClip(MyPaintImage,- MyPreviewImageRect.X,- MyPreviewImageRect.Y,MyPaintImageRect.X,MyPaintImageRect.Y,MyPaintImageRect.Width,MyPaintImageRect.Height);
				}
				//Ś§öŤČ≤ÁĽėŚą∂
				if(MyUsePaintMultiColor && MyPaintLineSize>1)
				{
					int tSize = MyPaintLineSize;//Áúüś≠£ÁĽėŚą∂ŚĆļŚüüÁöĄŚ§ßŚįŹ
					int tSize2 = (MyPaintLineSize+1)/2;//Á≤óÁĽÜśúÄŚ§ßŚÄ?
					int tMax = MyPaintColorArray.Length;
					//ÁąąŚżÉÁļ? Á≤óŚļ¶ÔľöŚ§ß‰∫é2
					if(MyUsePaintEllipse && MyPaintLineSize>2)
					{
						for(int i=0;i<tSize2;i++)
						{
							foreach(Point tItem in MyPaintPixelList)
							{
								MyPreviewSurface.DrawEllipseSize(tCenterX + tItem.X + i,tCenterY + tItem.Y + i,tSize - i*2,tSize - i*2,2,MyPaintColorArray[i*tMax/tSize2]);
							}
						}
					}
					else
					{
						for(int i=0;i<tSize2;i++)
						{
							foreach(Point tItem in MyPaintPixelList)
							{
								MyPreviewSurface.DrawRectangle(tCenterX + tItem.X + i,tCenterY + tItem.Y + i,tSize - i*2,tSize - i*2,MyPaintColorArray[i*tMax/tSize2]);
							}
						}
					}
				}
				else
				{
					if(MyPaintLineSize == 1)
					{
						//ÁĽėŚą∂śŹŹÁĽėŚúąśú?
						foreach(Point tItem in MyPaintPixelList)
						{
							MyPreviewSurface.DrawPixel(tCenterX + tItem.X,tCenterY + tItem.Y,MyPaintColor);
						}
					}
					else
					{
						//ÁĽėŚą∂śúČŚĘěťēŅÁöĄÁĆÆŚúą
						if(MyUsePaintEllipse && MyPaintLineSize>2)
						{
							foreach(Point tItem in MyPaintPixelList)
							{
								MyPreviewSurface.FillEllipse(tCenterX + tItem.X,tCenterY + tItem.Y,MyPaintLineSize,MyPaintLineSize,MyPaintColor);
							}
						}
						else
						{
							foreach(Point tItem in MyPaintPixelList)
							{
								MyPreviewSurface.FillRectangle(tCenterX + tItem.X,tCenterY + tItem.Y,MyPaintLineSize,MyPaintLineSize,MyPaintColor);
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Draws the visible entries 10 through 18 of MyPaintFieldArray, so that array must hold at
		/// least 19 fields. DrawPaintTool covers entries 0 through 9.
		/// </summary>
		private void DrawPaintButton()
		{
			for(int i=10;i<19;i++)
			{
				TDField tItem = MyPaintFieldArray[i];
				if(tItem.Visible)
				{
					DrawButtonImage(tItem.Select,tItem.ID,tItem.PosX,tItem.PosY,tItem.Symbol);
				}
			}
		}
		
		/// <summary>
		/// Draws the visible entries 0 through 9 of MyPaintFieldArray, the part that
		/// DrawPaintButton does not cover.
		/// </summary>
		private void DrawPaintTool()
		{
			for(int i=0;i<10;i++)
			{
				TDField tItem = MyPaintFieldArray[i];
				if(tItem.Visible)
				{
					DrawButtonImage(tItem.Select,tItem.ID,tItem.PosX,tItem.PosY,tItem.Symbol);
				}
			}
		}
		
		/// <summary>
		/// In multi-colour mode, draws the palette image over a shadow rectangle. Otherwise, draws
		/// one swatch button per field of MyPaintColorFieldArray: alpha swatches in alpha mode,
		/// colour swatches outside it. A swatch is shown selected when its value equals the current
		/// MyPaintAlpha or MyPaintColor.
		/// </summary>
		private void DrawPaintColor()
		{
			//Ś§öŤČ≤ÁĽėŚą∂
			if(MyUsePaintMultiColor)
			{
				//ŚłłÁĽ§Ś§ÉŚú®ŤįÉŤČ≤ŤįÉŤČ≤ÁĽėŚą∂
				if(MyPaintColorImage == null)
				{
					return;
				}
				// The shadow is filled first, offset by MyButtonShadowLocation, so the image drawn
				// next covers all of it except the offset edge.
				FillRectangleAlpha(MyPaintColorImageLocation.X + MyButtonShadowLocation.X,MyPaintColorImageLocation.Y + MyButtonShadowLocation.Y,MyPaintColorImage.Width,MyPaintColorImage.Height,0x20000000u);
				base.DrawImage(MyPaintColorImage,MyPaintColorImageLocation.X,MyPaintColorImageLocation.Y);
			}
			//šłćśėĮŤįÉŤČ≤ÁĽĄÁěßŚ≠ź
			else
			{
				//šłćśėĮŤįÉŤČ≤ÁĽĄŤĹģÁĽėŚą∂
				if(MyPaintColorFieldArray == null)
				{
					return;
				}
				//ÁĽėŚą∂ÁéįŚú®ÁöĄťÄŹśėéŚļ¶ťõÜŚźą
				if(MyUsePaintAlpha)
				{
					//šłćśėĮŤįÉŤČ≤ÁĽĄŚĺ™ÁéĮśü•śČĺŤĹģÁĽėŚą∂
					foreach(TDField tField in MyPaintColorFieldArray)
					{
						//ŚĹďŚČćŚćēŚÖÉś†ľšłćŚŹĮśėĺÁ§?
						if(!tField.Visible)
						{
							// The first invisible field ends the whole method, not just that
							// field. Visible swatches must therefore come before any hidden one in
							// the array.
							return;
						}
						// The field's ID indexes MyPaintItem.AlphaList, so each visible ID must be
						// within that list.
						byte tAlpha = MyPaintItem.AlphaList[tField.ID];
						DrawButtonAlpha(MyPaintAlpha == tAlpha,tField.ID,tField.PosX,tField.PosY,tAlpha);
					}
				}
				//ÁĽėŚą∂ÁéįŚú®ÁöĄťĘúŤČ≤ťõÜŚźą
				else
				{
					//šłćśėĮŤįÉŤČ≤ÁĽĄŚĺ™ÁéĮśü•śČĺŤĹģÁĽėŚą∂
					foreach(TDField tField in MyPaintColorFieldArray)
					{
						//ŚĹďŚČćŚćēŚÖÉś†ľšłćŚŹĮśėĺÁ§?
						if(!tField.Visible)
						{
							return;
						}
						// The field's ID indexes MyPaintItem.ColorList in the same way.
						uint tColor = MyPaintItem.ColorList[tField.ID];
						DrawButtonColor(MyPaintColor == tColor,tField.ID,tField.PosX,tField.PosY,tColor);
					}
				}
			}
		}
		/// <summary>
		/// Draws the paint cursor in screen space: the image location minus the scroll position
		/// plus MyCursorDisplayLocation. MyZoomSize gives the side of a cursor cell. A cursor size
		/// of 1 fills a single cell, and only when MyPaintToolIndex is above 1. Larger cursors draw
		/// MyPaintCursorImage zoomed. DrawDisplayCursor runs on every call after that.
		/// </summary>
		private void DrawPaintCursor()
		{
			int tScrollX = MyScroll.PosX;
			int tScrollY = MyScroll.PosY;
			int tPosX = MyPaintImageLocation.X - tScrollX;
			int tPosY = MyPaintImageLocation.Y - tScrollY;
			int tZoomWidth = MyZoomSize;
			int tCursorOffsetX = MyCursorDisplayLocation.X;
			int tCursorOffsetY = MyCursorDisplayLocation.Y;
			//ŚģěŤī®ÁĽėŚą∂
			if(MyPaintCursorSize == 1)
			{
				//ťúÄŤ¶ĀŚľÄŚ¶ęÁöĄŤĮõśėĮÁĒĽŚĆ?
				if(MyPaintToolIndex> 1)
				{
					//ŚĆļŚąÜťÄŹśėéŚļ¶ÁĽėŚą?
					if(MyUsePaintAlpha)
					{
						// Alpha mode previews the real result: it reads the pixel under the
						// cursor, gives it MyPaintAlpha, and blends it over MyBackColor to get an
						// opaque fill.
						uint tColor = MyPaintSurface.GetPixelColor(MyCursorLocation.X,MyCursorLocation.Y);
						FillRectangle(tPosX + tCursorOffsetX,tPosY + tCursorOffsetY,tZoomWidth,tZoomWidth,GetAlphaColor(GetColorChangedAlpha(tColor,MyPaintAlpha),MyBackColor));
					}
					else
					{
						//ŚúĪŚĹĘÁĽėŚą∂
						if(MyUsePaintOver)
						{
							// In over mode, the paint colour is filled with its own alpha.
							// Otherwise it is blended against MyBackColor first.
							FillRectangleAlpha(tPosX + tCursorOffsetX,tPosY + tCursorOffsetY,tZoomWidth,tZoomWidth,MyPaintColor);
						}
						else
						{
							FillRectangle(tPosX + tCursorOffsetX,tPosY + tCursorOffsetY,tZoomWidth,tZoomWidth,GetAlphaColor(MyPaintColor,MyBackColor));
						}
					}
				}
			}
			else
			{
				//šłćťÄŹśėéŤ¶ÜÁõĖÁĽėŚą?
				if(MyUsePaintOver && !MyUsePaintAlpha)
				{
					// Only opaque over mode draws the cursor image without a background colour.
					// Alpha mode and the plain opaque mode both pass MyBackColor.
					DrawImageZoom(MyPaintCursorImage,MyPaintImageLocation.X + tCursorOffsetX - tScrollX,MyPaintImageLocation.Y + tCursorOffsetY - tScrollY,tZoomWidth);
				}
				else
				{
					DrawImageZoom(MyPaintCursorImage,MyPaintImageLocation.X + tCursorOffsetX - tScrollX,MyPaintImageLocation.Y + tCursorOffsetY - tScrollY,tZoomWidth,MyBackColor);
				}
			}
			//ÁĽėŚą∂ŤįÉŤČ≤ÁõėŚÖČś†áŚúąśú?
			DrawDisplayCursor(MyPaintCursorSize);
		}
		
		/// <summary>
		/// Lays out the info bar left to right on the bottom row, starting one button width plus
		/// padding from the left. It draws the current paint swatch, then the optional swatch from
		/// MyInfoColor, then the info texts. Each item advances tX by its width plus a gap.
		/// </summary>
		private void DrawPaintInfo()
		{
			int tPaddingSize = MyFieldPadding.Horizontal;//Ś≠óśģĶŚ°ęŚÖÖŚ§ßŚįŹ
			int tX = MyButtonSize.Width + tPaddingSize;
			// The row is placed one button height plus the bottom padding above the control's
			// bottom edge.
			int tY = MyHeight - MyButtonSize.Height - MyFieldPadding.Bottom;
			int tWidth = MyButtonSize.Width;
			int tInfoHeight = MyInfoFieldHeight;
			int tAlphaDrawSize = MyButtonAlphaSize;
			//ÁĽėŚą∂ŚģěŤī®ť¢úŤČ≤ťÄŹśėéŚļ¶
			if(MyUsePaintAlpha)
			{
				// In alpha mode the swatch shows only the current alpha, turned into a colour by
				// GetColorUFromAlpha.
				FillRectangle(tX,tY,tWidth,tInfoHeight, GetColorUFromAlpha((byte)255,MyPaintAlpha));
				DrawBorderLine(tX,tY,tWidth,tInfoHeight,MyBorderSize,MyBorderSize,MyBorderSize,MyBorderSize,MyButtonDrawColorHover.End);
			}
			else
			{
				FillRectangle(tX,tY,tWidth,tInfoHeight,MyPaintColor);
				DrawBorderLine(tX,tY,tWidth,tInfoHeight,MyBorderSize,MyBorderSize,MyBorderSize,MyBorderSize,MyButtonDrawColorHover.End);
				//ÁĽėŚą∂ŤÉĆśôĮťÄŹśėéŚļ?
				FillRectangle(tX + tWidth - tAlphaDrawSize + 2,tY + tInfoHeight - tAlphaDrawSize + 2,tAlphaDrawSize,tAlphaDrawSize, GetColorUAlpha((byte)255,MyPaintColor));
				DrawBorderLine(tX + tWidth - tAlphaDrawSize + 2,tY + tInfoHeight - tAlphaDrawSize + 2,tAlphaDrawSize,tAlphaDrawSize,MyBorderSize,MyBorderSize,MyBorderSize,MyBorderSize,MyButtonDrawColorHover.End);
			}
			// Move past the first swatch and one padding gap.
			tX += tWidth + tPaddingSize;
			//ÁĽėŚą∂ťÄŹśėéŚļ?
			if(MyShowInfoColor)
			{
				//ÁĽėŚą∂ť¢úŤČ≤šł?
				FillRectangle(tX,tY,tWidth,tInfoHeight,MyInfoColor);
				DrawBorderLine(tX,tY,tWidth,tInfoHeight,MyBorderSize,MyBorderSize,MyBorderSize,MyBorderSize,MyButtonDrawColorHover.End);
				//ÁĽėŚą∂ŤÉĆśôĮťÄŹśėéŚļ?
				FillRectangle(tX + tWidth - tAlphaDrawSize + 2,tY + tInfoHeight - tAlphaDrawSize + 2,tAlphaDrawSize,tAlphaDrawSize,MyInfoAlpha);
				DrawBorderLine(tX + tWidth - tAlphaDrawSize + 2,tY + tInfoHeight - tAlphaDrawSize + 2,tAlphaDrawSize,tAlphaDrawSize,MyBorderSize,MyBorderSize,MyBorderSize,MyBorderSize,MyButtonDrawColorHover.End);
				tX += tWidth + tPaddingSize;
			}
			
			//ÁĽėŚą∂šŅ°śĀĮśĖáśú¨
			bool tHave = MyFieldArray != null;
			// Texts 0 and 1 hold X and Y, of the cursor beside the colour readout or of the
			// selection, and texts 2 and 3 hold the selection's size.
			// Each DrawInfoText returns the width it used, and that width moves tX on.
			if(MyShowInfoColor || MyShowInfoRect)
			{
				// Texts 0 and 1 are drawn when either flag is set. They are separated by
				// MyFieldDistance, with padding after the pair.
				tX += DrawInfoText(tHave,tX,tY,0) + MyFieldDistance;
				tX += DrawInfoText(tHave,tX,tY,1) + tPaddingSize;
			}
			if(MyShowInfoRect)
			{
				tX += DrawInfoText(tHave,tX,tY,2) + MyFieldDistance;
				// This is the last item, so the width it returns is not added to tX.
				DrawInfoText(tHave,tX,tY,3);
			}
		}
#endregion
	}
}
