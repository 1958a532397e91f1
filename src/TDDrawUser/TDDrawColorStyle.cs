namespace TDDrawUser
{
	/// <summary>Shading style of a colour ramp (TDDraw.TDDrawColor) and of a group frame.</summary>
	public enum TDDrawColorStyle
	{
		All,
		ColorDown,
		EffectHover,
		EffectLine,
		EffectPress,
		TopBottomLineFill,
		Vertical
	}
}
