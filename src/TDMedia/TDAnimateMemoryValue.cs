namespace TDMedia
{
	/// <summary>
	/// One frame of an image group: how it is drawn (Type, a TDAnimateDataType code), which strip
	/// cell (Index), where (PosX, PosY) and at which size when scaled (Width, Height).
	/// </summary>
	public struct TDAnimateMemoryValue
	{
		public byte Type;
		public int Index;
		public int PosX;
		public int PosY;
		public int Width;
		public int Height;
	}
}
