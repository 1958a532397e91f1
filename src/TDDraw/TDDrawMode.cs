namespace TDDraw
{
	/// <summary>
	/// How an image is drawn: opaque (None, Normal, Copy, Pixel and Image are one mode, the
	/// callers name it each way), Transparent skips fully transparent pixels or a colour key,
	/// Alpha blends; or how it is placed (Zoom, Middle, OperatorCenter).
	/// </summary>
	public enum TDDrawMode
	{
		Undefined,
		Normal,
		None = Normal,
		Copy = Normal,
		Pixel = Normal,
		Image = Normal,
		Transparent,
		ColorKey,
		Alpha,
		Zoom,
		Middle,
		OperatorCenter
	}
}
