namespace IOSystem
{
	/// <summary>
	/// Little-endian binary writer. A writer that is not open only advances its position, so a
	/// save can be run once to measure Size and once to write.
	/// </summary>
	public interface IIOBinaryWriter
	{
		bool HasError { get; }
		bool HasOpen { get; }
		long Position { get; }
		long Size { get; }
		void SetPosition(long Position);
		void SetUInt8(byte Value);
		void SetInt32(int Value);
		void SetUInt32(uint Value);
		void SetInt64(long Value);
		void SetString(string Value);
		void SetStringFourChar(string Value);
		void SetByteArray(byte[] Array);
		void SetInt32Array(int[] Array);
		void SetMemory(byte[] Memory, long Offset, long Length);
	}
}
