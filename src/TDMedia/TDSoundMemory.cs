using System;

namespace TDMedia
{
	/// <summary>
	/// The encoded bytes of a sound (a whole sound file) kept inside an animation.
	/// </summary>
	public class TDSoundMemory
	{
		private byte[] MyMemory;

		/// <summary>
		/// Allocates ByteSize bytes to be filled by a reader.
		/// </summary>
		public TDSoundMemory(int ByteSize)
		{
			if (ByteSize < 1)
				return;
			try
			{
				this.MyMemory = new byte[ByteSize];
			}
			catch (OutOfMemoryException)
			{
				this.MyMemory = null;
			}
		}
		/// <summary>
		/// Copies the bytes a pointer refers to (for example a project sound item's file).
		/// </summary>
		public TDSoundMemory(TDMemoryPointer Pointer)
		{
			if (Pointer == null || Pointer.HasMemory == false)
				return;
			this.MyMemory = new byte[Pointer.ByteSize];
			Array.Copy(Pointer.Memory, this.MyMemory, Pointer.ByteSize);
		}
		public byte[] Memory
		{
			get
			{
				return this.MyMemory;
			}
		}
		public int ByteSize
		{
			get
			{
				return this.MyMemory == null ? 0 : this.MyMemory.Length;
			}
		}
		public bool HasMemory
		{
			get
			{
				return this.MyMemory != null;
			}
		}
		/// <summary>
		/// A pointer to these bytes for a sound player.
		/// </summary>
		public TDMemoryPointer MemoryPointer
		{
			get
			{
				return new TDMemoryPointer(this.MyMemory, this.ByteSize);
			}
		}
	}
}
