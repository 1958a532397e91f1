namespace TDMedia
{
	/// <summary>
	/// The outline kinds of a frame value, by the size they take from the picture: Small (hidden:
	/// one cell of a strip, or the whole picture), Big (the whole picture at its own size), BigUp
	/// (one strip cell at its own size). Same codes as TDAnimateDataType.
	/// </summary>
	public static class TDAnimationType
	{
		public const byte Small = TDAnimateDataType.None;
		public const byte Big = TDAnimateDataType.Normal;
		public const byte BigUp = TDAnimateDataType.Frame;
	}
}
