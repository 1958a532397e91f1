namespace TDDrawUser
{
	/// <summary>
	/// What TDMediaPlayerWindow plays. Animation is the default and also takes GIF memory.
	/// </summary>
	public enum TDPlayerType
	{
		Animation,
		Movie,
		Sound
	}
}
