namespace TDDrawUser
{
	/// <summary>Vertical placement: anchoring of a child edge, or where a row is scrolled to
	/// (Center and Middle both put it in the middle).</summary>
	public enum TDVerticalAlignment
	{
		None,
		Top,
		Center,
		Middle,
		Bottom,
		Stretch
	}
}
