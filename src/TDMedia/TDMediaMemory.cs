using System;

namespace TDMedia
{
	/// <summary>
	/// A plain byte buffer used to move raw data between memories and readers or writers.
	/// </summary>
	public class TDMediaMemory
	{
		private byte[] MyMemory;

		/// <summary>
		/// Allocates Size bytes (always zeroed in managed memory, so Clear changes nothing);
		/// HasMemory is false when the size is negative or the allocation fails.
		/// </summary>
		public TDMediaMemory(int Size, bool Clear)
		{
			if (Size < 0)
				return;
			try
			{
				this.MyMemory = new byte[Size];
			}
			catch (OutOfMemoryException)
			{
				this.MyMemory = null;
			}
		}
		/// <summary>
		/// Wraps an existing array.
		/// </summary>
		public TDMediaMemory(byte[] Memory)
		{
			this.MyMemory = Memory;
		}
		public byte[] Memory
		{
			get
			{
				return this.MyMemory;
			}
		}
		public bool HasMemory
		{
			get
			{
				return this.MyMemory != null;
			}
		}
		public void Release()
		{
			this.MyMemory = null;
		}
	}
}
