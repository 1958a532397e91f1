namespace TDDrawUser
{
	/// <summary>What a label draws: its back, its text, or a bordered filled back with text.</summary>
	[System.Flags]
	public enum TDControlStyle
	{
		Back = 1,
		Text = 2,
		BorderFillText = 4 | Back | Text
	}
}
