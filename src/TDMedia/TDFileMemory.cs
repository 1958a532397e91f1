using System;
using System.IO;

namespace TDMedia
{
	/// <summary>
	/// The bytes of a whole file (a sound, video, GIF, animation or any other file a project
	/// holds), loaded from disk or a byte array and written back unchanged.
	/// </summary>
	public class TDFileMemory
	{
		private byte[] MyMemory;

		/// <summary>
		/// An empty memory; fill it with OpenSource.
		/// </summary>
		public TDFileMemory()
		{
		}
		/// <summary>
		/// Allocates ByteSize zeroed bytes, to be filled through InternalMemory.
		/// </summary>
		public TDFileMemory(long ByteSize)
		{
			if (ByteSize < 1 || ByteSize > int.MaxValue)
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
		/// Loads a file; HasMemory is false when it cannot be read.
		/// </summary>
		public TDFileMemory(string FilePath)
		{
			this.OpenSource(FilePath);
		}
		/// <summary>
		/// Takes a copy of the bytes; null for a null or empty array.
		/// </summary>
		public static TDFileMemory FromByteArray(byte[] ByteArray)
		{
			if (ByteArray == null || ByteArray.Length == 0)
				return null;

			TDFileMemory Item = new TDFileMemory();

			Item.MyMemory = (byte[])ByteArray.Clone();

			return Item;
		}
		/// <summary>
		/// Reads the whole file; false (and no memory) for a missing, unreadable or empty file.
		/// </summary>
		public bool OpenSource(string FilePath)
		{
			this.MyMemory = null;
			try
			{
				byte[] Bytes = File.ReadAllBytes(FilePath);

				if (Bytes.Length == 0)
					return false;

				this.MyMemory = Bytes;
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
		/// <summary>
		/// Writes the bytes to a file, replacing it.
		/// </summary>
		public bool SaveSource(string FilePath)
		{
			if (this.MyMemory == null)
				return false;
			try
			{
				File.WriteAllBytes(FilePath, this.MyMemory);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
		/// <summary>
		/// True when Memory holds the same bytes (or is this same object).
		/// </summary>
		public bool IsEquals(TDFileMemory Memory)
		{
			if (Memory == null)
				return false;
			if (Memory == this)
				return true;
			if (this.MyMemory == null || Memory.MyMemory == null)
				return false;
			if (this.MyMemory.Length != Memory.MyMemory.Length)
				return false;
			for (int I = 0; I < this.MyMemory.Length; I++)
			{
				if (this.MyMemory[I] != Memory.MyMemory[I])
					return false;
			}
			return true;
		}
		/// <summary>
		/// A pointer to the bytes, for players and thumbnails.
		/// </summary>
		public TDMemoryPointer Memory
		{
			get
			{
				return new TDMemoryPointer(this.MyMemory, this.ByteSize);
			}
		}
		/// <summary>
		/// The byte array itself, for readers and writers.
		/// </summary>
		public byte[] InternalMemory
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
				return this.MyMemory == null ? 0 : this.MyMemory.LongLength;
			}
		}
		public bool HasMemory
		{
			get
			{
				return this.MyMemory != null;
			}
		}
	}
}
