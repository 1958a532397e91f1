using System;

namespace TDDraw
{
	/// <summary>
	/// A block of 32-bit pixel memory (0xAARRGGBB values).
	/// </summary>
	public class TDDrawMemory
	{
		protected uint[] MyMemory;

		/// <summary>
		/// Creates a memory block of Length pixels, cleared to 0 when Clear is set.
		/// </summary>
		public TDDrawMemory(long Length, bool Clear)
		{
			this.MyMemory = new uint[Math.Max(0L, Length)];
		}

		/// <summary>
		/// Creates memory from bytes written by ToArray.
		/// </summary>
		public TDDrawMemory(byte[] ByteArray)
		{
			this.MyMemory = new uint[ByteArray.Length / 4];
			Buffer.BlockCopy(ByteArray, 0, this.MyMemory, 0, this.MyMemory.Length * 4);
		}

		protected TDDrawMemory()
		{
		}

		/// <summary>
		/// The pixel array.
		/// </summary>
		public uint[] Memory
		{
			get
			{
				return this.MyMemory;
			}
		}

		/// <summary>
		/// True while the memory is allocated.
		/// </summary>
		public bool HasMemory
		{
			get
			{
				return this.MyMemory != null;
			}
		}

		/// <summary>
		/// Frees the memory.
		/// </summary>
		public virtual void Release()
		{
			this.MyMemory = null;
		}

		/// <summary>
		/// Sets every value to 0.
		/// </summary>
		public void ClearMemory()
		{
			if (this.MyMemory != null)
			{
				Array.Clear(this.MyMemory, 0, this.MyMemory.Length);
			}
		}

		/// <summary>
		/// Returns the memory as bytes, 4 a value (little-endian); readable by the byte[]
		/// constructor.
		/// </summary>
		public byte[] ToArray()
		{
			if (this.MyMemory == null)
			{
				return null;
			}
			byte[] Result = new byte[this.MyMemory.LongLength * 4];
			Buffer.BlockCopy(this.MyMemory, 0, Result, 0, Result.Length);
			return Result;
		}
	}
}
