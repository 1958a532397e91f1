namespace TDDraw
{
	/// <summary>
	/// Turns of a whole image: 90 degrees left or right, mirrored left-right (TurnX) or
	/// top-bottom (TurnY).
	/// </summary>
	public enum TDDrawRotation
	{
		Left90,
		Right90,
		TurnX,
		TurnY
	}
}
