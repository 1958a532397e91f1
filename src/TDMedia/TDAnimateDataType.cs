namespace TDMedia
{
	/// <summary>
	/// How an image group is drawn on one frame (TDAnimateMemoryValue.Type). The values are the
	/// byte codes the editor stores (TDAnimationImageGroup.Type_…): 0 hidden, 1..4 the whole
	/// picture, 5..8 one cell of a picture strip; plain position, scaled fast, scaled quality,
	/// scaled high quality. Constants rather than an enum, because callers switch on the byte
	/// both with these names and with the bare numbers.
	/// </summary>
	public static class TDAnimateDataType
	{
		public const byte None = 0;
		public const byte Normal = 1;
		public const byte Scale = 2;
		public const byte QualityScale = 3;
		public const byte HighQuality = 4;
		public const byte Frame = 5;
		public const byte FrameScale = 6;
		public const byte FrameQualityScale = 7;
		public const byte FrameHighQuality = 8;
	}
}
