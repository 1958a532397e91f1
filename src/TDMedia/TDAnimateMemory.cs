using System;

namespace TDMedia
{
	/// <summary>
	/// The per-frame placement of one image group of an animation: for every frame a record of
	/// RecordSize bytes (type, strip cell index, position, size; 16-bit values little-endian).
	/// The same records are the group's file form and its clipboard form.
	/// </summary>
	public class TDAnimateMemory
	{
		/// <summary>
		/// Bytes per frame: Type (1), Index, PosX, PosY, Width, Height (2 each).
		/// </summary>
		public const int RecordSize = 11;

		private byte[] MyMemory;
		private int MyFrames;

		/// <summary>
		/// Frames records, every one hidden (type None) at 0,0.
		/// </summary>
		public TDAnimateMemory(int Frames)
		{
			if (Frames < 1)
				return;
			try
			{
				this.MyMemory = new byte[(long)Frames * RecordSize];
				this.MyFrames = Frames;
			}
			catch (OutOfMemoryException)
			{
				this.MyMemory = null;
			}
		}
		public bool HasMemory
		{
			get
			{
				return this.MyMemory != null;
			}
		}
		public long ByteSize
		{
			get
			{
				return this.MyMemory == null ? 0 : this.MyMemory.LongLength;
			}
		}
		private bool InRange(int Index)
		{
			return this.MyMemory != null && Index >= 0 && Index < this.MyFrames;
		}
		private void SetShort(int Offset, int Value)
		{
			if (Value > short.MaxValue)
				Value = short.MaxValue;
			if (Value < short.MinValue)
				Value = short.MinValue;
			this.MyMemory[Offset] = (byte)(Value & 0xff);
			this.MyMemory[Offset + 1] = (byte)((Value >> 8) & 0xff);
		}
		private int GetShort(int Offset)
		{
			return (short)(this.MyMemory[Offset] | (this.MyMemory[Offset + 1] << 8));
		}
		/// <summary>
		/// The placement on frame Index; a hidden value at 0,0 outside the frames.
		/// </summary>
		public TDAnimateMemoryValue GetValue(int Index)
		{
			TDAnimateMemoryValue Value = new TDAnimateMemoryValue();

			if (this.InRange(Index) == false)
				return Value;

			int Offset = Index * RecordSize;

			Value.Type = this.MyMemory[Offset];
			Value.Index = this.GetShort(Offset + 1);
			Value.PosX = this.GetShort(Offset + 3);
			Value.PosY = this.GetShort(Offset + 5);
			Value.Width = this.GetShort(Offset + 7);
			Value.Height = this.GetShort(Offset + 9);

			return Value;
		}
		public void SetItemType(int Index, byte Type)
		{
			if (this.InRange(Index) == false)
				return;
			this.MyMemory[Index * RecordSize] = Type;
		}
		/// <summary>
		/// Sets the type of every frame: the whole picture (ByFrames) or one strip cell
		/// (ByIndexByFrames), each at the size of the picture or cell.
		/// </summary>
		public void SetItemTypeRange(TDAnimationItemFlags Flags)
		{
			byte Type = Flags == TDAnimationItemFlags.ByIndexByFrames ? TDAnimateDataType.Frame : TDAnimateDataType.Normal;

			for (int I = 0; I < this.MyFrames; I++)
				this.SetItemType(I, Type);
		}
		/// <summary>
		/// Sets the type of Count frames from Begin.
		/// </summary>
		public void SetItemTypeRange(byte Type, int Begin, int Count)
		{
			for (int I = 0; I < Count; I++)
				this.SetItemType(Begin + I, Type);
		}
		public void SetItemIndex(int Index, int Value)
		{
			if (this.InRange(Index) == false)
				return;
			this.SetShort(Index * RecordSize + 1, Value);
		}
		/// <summary>
		/// Sets the strip cell of Count frames from Begin.
		/// </summary>
		public void SetItemIndexRange(int Begin, int Count, int Value)
		{
			for (int I = 0; I < Count; I++)
				this.SetItemIndex(Begin + I, Value);
		}
		/// <summary>
		/// Moves frame Index to X,Y (its top-left corner); type and size stay.
		/// </summary>
		public void SetItemPoint(int Index, int X, int Y)
		{
			if (this.InRange(Index) == false)
				return;
			int Offset = Index * RecordSize;
			this.SetShort(Offset + 3, X);
			this.SetShort(Offset + 5, Y);
		}
		public void SetItemSize(int Index, byte Type, int Width, int Height)
		{
			if (this.InRange(Index) == false)
				return;
			int Offset = Index * RecordSize;
			this.MyMemory[Offset] = Type;
			this.SetShort(Offset + 7, Width);
			this.SetShort(Offset + 9, Height);
		}
		public void SetItemRectangle(int Index, byte Type, int X, int Y, int Width, int Height)
		{
			if (this.InRange(Index) == false)
				return;
			this.SetItemSize(Index, Type, Width, Height);
			this.SetItemPoint(Index, X, Y);
		}
		/// <summary>
		/// Shifts every frame by Left,Top (the canvas grew on its left and top sides).
		/// </summary>
		public void AddItemRange(int Left, int Top)
		{
			for (int I = 0; I < this.MyFrames; I++)
			{
				TDAnimateMemoryValue Value = this.GetValue(I);
				this.SetItemPoint(I, Value.PosX + Left, Value.PosY + Top);
			}
		}
		/// <summary>
		/// Changes the number of frames; kept frames stay as they are, new ones are hidden.
		/// </summary>
		public void Resize(int Frames)
		{
			if (Frames < 1 || this.MyMemory == null)
				return;
			byte[] Memory = new byte[(long)Frames * RecordSize];
			Array.Copy(this.MyMemory, Memory, Math.Min(this.MyMemory.LongLength, Memory.LongLength));
			this.MyMemory = Memory;
			this.MyFrames = Frames;
		}
		/// <summary>
		/// The records of Count frames from Begin (Count * RecordSize bytes), or null when the
		/// range is not inside the frames.
		/// </summary>
		public byte[] GetValueByteArray(int Begin, int Count)
		{
			if (Count < 1 || this.InRange(Begin) == false || this.InRange(Begin + Count - 1) == false)
				return null;
			byte[] Array = new byte[Count * RecordSize];
			System.Array.Copy(this.MyMemory, Begin * RecordSize, Array, 0, Array.Length);
			return Array;
		}
		/// <summary>
		/// Writes records (from GetValueByteArray) from frame Begin on; records past the last
		/// frame are dropped.
		/// </summary>
		public void SetItemByteArray(int Begin, byte[] Array)
		{
			if (Array == null || this.InRange(Begin) == false)
				return;
			int Count = Math.Min(Array.Length / RecordSize, this.MyFrames - Begin);
			System.Array.Copy(Array, 0, this.MyMemory, Begin * RecordSize, Count * RecordSize);
		}
		/// <summary>
		/// Size in bytes of the file form (GetFileMemory).
		/// </summary>
		public long GetFileMemorySize()
		{
			return this.ByteSize;
		}
		/// <summary>
		/// The file form: all records. Size is set to its length; the caller releases it.
		/// </summary>
		public TDMediaMemory GetFileMemory(ref long Size)
		{
			Size = this.ByteSize;
			return new TDMediaMemory(this.MyMemory);
		}
		/// <summary>
		/// Reads the file form back. False when it does not hold exactly one valid record per
		/// frame.
		/// </summary>
		public bool SetMemory(byte[] Memory, int Size)
		{
			if (this.MyMemory == null || Memory == null || Size != this.MyMemory.Length || Memory.Length < Size)
				return false;
			for (int I = 0; I < Size; I += RecordSize)
			{
				if (Memory[I] > TDAnimateDataType.FrameHighQuality)
					return false;
			}
			System.Array.Copy(Memory, this.MyMemory, Size);
			return true;
		}
	}
}
