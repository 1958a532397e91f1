namespace TDDrawUser
{
	/// <summary>The window buttons of the main frame that report through its ClickEvent.</summary>
	public enum TDWindowFieldType
	{
		Close,
		Help,
		Apply
	}
}
