using System;
using TDDrawUser;

namespace TDDraw
{
	/// <summary>
	/// The shades of one base colour for drawing a control face: a gradient ColorArray one
	/// entry per pixel row, the border colour End and two light shades Between and Middle.
	/// </summary>
	public class TDDrawColor
	{
		/// <summary>Light green base colour of the program's buttons.</summary>
		public const uint GreenLight = 0xFFB4DCA0;
		/// <summary>Light grey base colour.</summary>
		public const uint GrayLight = 0xFFD2D2D2;

		private uint[] MyColorArray;
		private uint MyEnd;
		private uint MyBetween;
		private uint MyMiddle;

		/// <summary>
		/// Makes the shades of Color for a face Height pixels high in the given Style.
		/// </summary>
		public TDDrawColor(TDDrawColorStyle Style, int Height, uint Color)
		{
			Height = Math.Max(1, Height);
			this.MyEnd = Mix(Color, 0xFF000000, 0.35);
			this.MyBetween = Mix(Color, 0xFFFFFFFF, 0.5);
			this.MyMiddle = Mix(Color, 0xFFFFFFFF, 0.75);
			uint Top;
			uint Bottom;
			switch (Style)
			{
				case TDDrawColorStyle.EffectHover:
					Top = Mix(Color, 0xFFFFFFFF, 0.7);
					Bottom = Mix(Color, 0xFFFFFFFF, 0.2);
					break;
				case TDDrawColorStyle.EffectPress:
					Top = Mix(Color, 0xFF000000, 0.15);
					Bottom = Mix(Color, 0xFFFFFFFF, 0.3);
					break;
				case TDDrawColorStyle.ColorDown:
					Top = Color;
					Bottom = Mix(Color, 0xFF000000, 0.2);
					break;
				case TDDrawColorStyle.Vertical:
				case TDDrawColorStyle.All:
				case TDDrawColorStyle.TopBottomLineFill:
					Top = Mix(Color, 0xFFFFFFFF, 0.5);
					Bottom = Color;
					break;
				default:
					Top = Mix(Color, 0xFFFFFFFF, 0.85);
					Bottom = Mix(Color, 0xFFFFFFFF, 0.4);
					break;
			}
			this.MyColorArray = TDDrawSurface.CreateLiniearColor(Height, Top, Bottom);
		}

		/// <summary>One colour for each pixel row, top to bottom.</summary>
		public uint[] ColorArray
		{
			get
			{
				return this.MyColorArray;
			}
		}

		/// <summary>Border colour (the base colour darkened).</summary>
		public uint End
		{
			get
			{
				return this.MyEnd;
			}
		}

		/// <summary>Half-way between the base colour and white.</summary>
		public uint Between
		{
			get
			{
				return this.MyBetween;
			}
		}

		/// <summary>Three quarters of the way to white.</summary>
		public uint Middle
		{
			get
			{
				return this.MyMiddle;
			}
		}

		private static uint Mix(uint A, uint B, double Factor)
		{
			return TDDrawSurface.MixColor(A, B, Factor);
		}
	}
}
