namespace IOSystem
{
	/// <summary>
	/// Little-endian binary reader. A failed read sets HasError, returns a default value and leaves
	/// every later read failing too; LastID holds the caller's own error code.
	/// </summary>
	public interface IIOBinaryReader
	{
		bool HasError { get; }
		int LastID { get; set; }
		long Position { get; }
		long Size { get; }
		void SetPosition(long Position);
		byte GetUInt8();
		int GetInt32();
		uint GetUInt32();
		long GetInt64();
		string GetString();
		string GetStringFourChar();
		byte[] GetByteArray();
		int[] GetInt32Array();
		bool GetMemory(byte[] Memory, long Offset, long Length);
	}
}
