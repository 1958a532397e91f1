namespace TDDraw
{
	/// <summary>
	/// How an image is drawn: blending (Normal/Copy/Pixel/None/Image opaque, Transparent
	/// skips fully transparent pixels or a colour key, Alpha blends) or placed (Zoom,
	/// Middle, OperatorCenter).
	/// </summary>
	public enum TDDrawMode
	{
		Undefined,
		None,
		Normal,
		Copy,
		Pixel,
		Image,
		Transparent,
		ColorKey,
		Alpha,
		Zoom,
		Middle,
		OperatorCenter
	}
}
