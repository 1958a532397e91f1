using System.IO;

namespace IOSystem
{
	/// <summary>
	/// Reads the first ByteSize bytes of a byte buffer like IOBinaryReader reads a file.
	/// </summary>
	public class IOBinaryReaderMemory : IOBinaryReader
	{
		public IOBinaryReaderMemory(byte[] Memory, long ByteSize) : base(0)
		{
			if (Memory == null || ByteSize < 0 || ByteSize > Memory.Length)
				return;
			this.MyStream = new MemoryStream(Memory, 0, (int)ByteSize, false);
			this.MySize = ByteSize;
			this.MyError = false;
		}
	}
}
