using System;
using System.Drawing;
using System.IO;
using System.Text;

namespace IOSystem
{
	/// <summary>
	/// Reads the little-endian layout IOBinaryWriter writes, from a file. A read past the end, a
	/// negative or oversized length, or an I/O failure sets HasError; from then on every Get…
	/// returns a default value (null for strings and arrays) without throwing.
	/// </summary>
	public class IOBinaryReader : IIOBinaryReader
	{
		protected Stream MyStream;
		protected long MyPosition;
		protected long MySize;
		protected bool MyError;
		private int MyBufferSize;
		private byte[] MyBuffer;

		/// <summary>
		/// Free for the caller's own error code (TDAnimationMain.Load stores its reason here).
		/// </summary>
		public int LastID { get; set; }

		public IOBinaryReader(int BufferSize)
		{
			this.MyBufferSize = Math.Max(4096, BufferSize);
			this.MyBuffer = new byte[8];
			this.MyError = true;
		}
		public bool Open(string FilePath)
		{
			this.Close();
			try
			{
				this.MyStream = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.Read, this.MyBufferSize);
				this.MySize = this.MyStream.Length;
			}
			catch (Exception)
			{
				this.Close();
				this.MyError = true;
				return false;
			}
			this.MyError = false;
			return true;
		}
		public void Close()
		{
			if (this.MyStream != null)
			{
				try
				{
					this.MyStream.Dispose();
				}
				catch (Exception)
				{
				}
				this.MyStream = null;
			}
			this.MyPosition = 0;
			this.MySize = 0;
		}
		public bool HasError
		{
			get
			{
				return this.MyError;
			}
		}
		public long Position
		{
			get
			{
				return this.MyPosition;
			}
		}
		public long Size
		{
			get
			{
				return this.MySize;
			}
		}
		/// <summary>
		/// Moves within the data; a position outside 0..Size sets HasError.
		/// </summary>
		public void SetPosition(long Position)
		{
			if (this.MyError)
				return;
			if (Position < 0 || Position > this.MySize || this.MyStream == null)
			{
				this.MyError = true;
				return;
			}
			try
			{
				this.MyStream.Seek(Position, SeekOrigin.Begin);
			}
			catch (Exception)
			{
				this.MyError = true;
				return;
			}
			this.MyPosition = Position;
		}
		/// <summary>
		/// Fills Count bytes or sets HasError.
		/// </summary>
		protected bool Read(byte[] Buffer, int Offset, int Count)
		{
			if (this.MyError)
				return false;
			if (this.MyStream == null || Count > this.MySize - this.MyPosition)
			{
				this.MyError = true;
				return false;
			}
			try
			{
				int Done = 0;
				while (Done < Count)
				{
					int Length = this.MyStream.Read(Buffer, Offset + Done, Count - Done);
					if (Length <= 0)
					{
						this.MyError = true;
						return false;
					}
					Done += Length;
				}
			}
			catch (Exception)
			{
				this.MyError = true;
				return false;
			}
			this.MyPosition += Count;
			return true;
		}
		private ulong ReadValue(int Count)
		{
			if (this.Read(this.MyBuffer, 0, Count) == false)
				return 0;
			ulong Value = 0;
			for (int I = 0; I < Count; I++)
				Value |= (ulong)this.MyBuffer[I] << (I * 8);
			return Value;
		}
		/// <summary>
		/// Reads an Int32 count and checks that Count items of ItemSize bytes remain; -1 on error.
		/// </summary>
		private int ReadCount(int ItemSize)
		{
			int Count = this.GetInt32();
			if (this.MyError)
				return -1;
			if (Count < 0 || (long)Count * ItemSize > this.MySize - this.MyPosition)
			{
				this.MyError = true;
				return -1;
			}
			return Count;
		}
		public byte GetUInt8()
		{
			return (byte)this.ReadValue(1);
		}
		public bool GetBoolean()
		{
			return this.ReadValue(1) != 0;
		}
		public ushort GetUInt16()
		{
			return (ushort)this.ReadValue(2);
		}
		public int GetInt32()
		{
			return (int)(uint)this.ReadValue(4);
		}
		public uint GetUInt32()
		{
			return (uint)this.ReadValue(4);
		}
		public long GetInt64()
		{
			return (long)this.ReadValue(8);
		}
		public double GetDouble()
		{
			return BitConverter.Int64BitsToDouble((long)this.ReadValue(8));
		}
		public Size GetSize()
		{
			int Width = this.GetInt32();
			int Height = this.GetInt32();
			return new Size(Width, Height);
		}
		public Rectangle GetRectangle()
		{
			int X = this.GetInt32();
			int Y = this.GetInt32();
			int Width = this.GetInt32();
			int Height = this.GetInt32();
			return new Rectangle(X, Y, Width, Height);
		}
		/// <summary>
		/// Null for a stored null (-1) and on error.
		/// </summary>
		public string GetString()
		{
			int Length = this.GetInt32();
			if (this.MyError)
				return null;
			if (Length == -1)
				return null;
			if (Length < 0 || Length > this.MySize - this.MyPosition)
			{
				this.MyError = true;
				return null;
			}
			byte[] Array = new byte[Length];
			if (this.Read(Array, 0, Length) == false)
				return null;
			try
			{
				return new UTF8Encoding(false, true).GetString(Array);
			}
			catch (Exception)
			{
				this.MyError = true;
				return null;
			}
		}
		/// <summary>
		/// The four-character tag; null on error.
		/// </summary>
		public string GetStringFourChar()
		{
			byte[] Array = new byte[4];
			if (this.Read(Array, 0, 4) == false)
				return null;
			char[] Chars = new char[4];
			for (int I = 0; I < 4; I++)
				Chars[I] = (char)Array[I];
			return new string(Chars);
		}
		/// <summary>
		/// An empty array for a stored length 0, null on error.
		/// </summary>
		public byte[] GetByteArray()
		{
			int Count = this.ReadCount(1);
			if (Count < 0)
				return null;
			byte[] Array = new byte[Count];
			if (this.Read(Array, 0, Count) == false)
				return null;
			return Array;
		}
		private byte[] ReadLittleEndian32(int Count)
		{
			byte[] Bytes = new byte[Count * 4];
			if (this.Read(Bytes, 0, Bytes.Length) == false)
				return null;
			if (BitConverter.IsLittleEndian == false)
			{
				for (int I = 0; I < Bytes.Length; I += 4)
				{
					byte B0 = Bytes[I];
					byte B1 = Bytes[I + 1];
					Bytes[I] = Bytes[I + 3];
					Bytes[I + 1] = Bytes[I + 2];
					Bytes[I + 2] = B1;
					Bytes[I + 3] = B0;
				}
			}
			return Bytes;
		}
		public int[] GetInt32Array()
		{
			return this.GetArray32<int>();
		}
		public uint[] GetUInt32Array()
		{
			return this.GetArray32<uint>();
		}
		/// <summary>
		/// Int32 item count, then the 4-byte items.
		/// </summary>
		private T[] GetArray32<T>() where T : struct
		{
			int Count = this.ReadCount(4);
			if (Count < 0)
				return null;
			byte[] Bytes = this.ReadLittleEndian32(Count);
			if (Bytes == null)
				return null;
			T[] Array = new T[Count];
			System.Buffer.BlockCopy(Bytes, 0, Array, 0, Bytes.Length);
			return Array;
		}
		/// <summary>
		/// Reads Length raw bytes into Memory at Offset; false (and HasError) when they are not there
		/// or do not fit.
		/// </summary>
		public bool GetMemory(byte[] Memory, long Offset, long Length)
		{
			if (this.MyError)
				return false;
			if (Memory == null || Offset < 0 || Length < 0 || Offset + Length > Memory.Length)
			{
				this.MyError = true;
				return false;
			}
			return this.Read(Memory, (int)Offset, (int)Length);
		}
	}
}
