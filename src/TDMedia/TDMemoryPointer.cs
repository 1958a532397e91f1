namespace TDMedia
{
	/// <summary>
	/// A reference to a block of media bytes (a file's or a sound's memory) that players open.
	/// It shares the array of the memory it points into; it never copies.
	/// </summary>
	public class TDMemoryPointer
	{
		private byte[] MyMemory;
		private long MyByteSize;

		/// <summary>
		/// An empty pointer (HasMemory is false).
		/// </summary>
		public TDMemoryPointer()
		{
		}
		public TDMemoryPointer(byte[] Memory, long ByteSize)
		{
			this.MyMemory = Memory;
			this.MyByteSize = Memory == null ? 0 : System.Math.Min(ByteSize, Memory.LongLength);
		}
		/// <summary>
		/// The bytes pointed to (valid from 0 to ByteSize).
		/// </summary>
		public byte[] Memory
		{
			get
			{
				return this.MyMemory;
			}
		}
		public long ByteSize
		{
			get
			{
				return this.MyByteSize;
			}
		}
		public bool HasMemory
		{
			get
			{
				return this.MyMemory != null && this.MyByteSize > 0;
			}
		}
		/// <summary>
		/// A read-only stream over the bytes pointed to.
		/// </summary>
		public System.IO.MemoryStream ToStream()
		{
			return new System.IO.MemoryStream(this.MyMemory, 0, (int)this.MyByteSize, false);
		}
	}
}
