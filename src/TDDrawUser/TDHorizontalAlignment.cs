namespace TDDrawUser
{
	/// <summary>How a child edge follows the panel horizontally: None leaves the edge free,
	/// Left keeps a distance to the left edge, Right and Stretch keep a distance to the right edge.</summary>
	public enum TDHorizontalAlignment
	{
		None,
		Left,
		Right,
		Stretch
	}
}
