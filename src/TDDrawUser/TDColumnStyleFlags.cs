namespace TDDrawUser
{
	/// <summary>Column behaviour: text alignment, free (fills the rest) width, text auto size and sorting.</summary>
	[System.Flags]
	public enum TDColumnStyleFlags
	{
		None = 0,
		Left = 1,
		Right = 2,
		Free = 4,
		Text = 8,
		WidthTextCenter = 16,
		Sorted = 32,
		SortUp = 64,
		SortDown = 128,
		UseUp = 256
	}
}
