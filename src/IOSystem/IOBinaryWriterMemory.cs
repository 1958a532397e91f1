using System;
using System.IO;

namespace IOSystem
{
	/// <summary>
	/// A writer into a caller's byte buffer. Until InstallMemory it only counts, so a first save
	/// measures Size; writing past the installed buffer sets HasError.
	/// </summary>
	public class IOBinaryWriterMemory : IOBinaryWriter
	{
		public IOBinaryWriterMemory() : base(0)
		{
		}
		/// <summary>
		/// Writes from now on into the first ByteSize bytes of Memory, starting again at position 0.
		/// </summary>
		public bool InstallMemory(byte[] Memory, long ByteSize)
		{
			if (Memory == null || ByteSize < 0 || ByteSize > Memory.Length)
				return false;
			this.Release();
			this.MyError = false;
			this.MyStream = new MemoryStream(Memory, 0, (int)ByteSize, true);
			return true;
		}
	}
}
