using System;
using System.Drawing;
using System.IO;
using System.Text;

namespace IOSystem
{
	/// <summary>
	/// Writes little-endian values to a file. Before Create (or after Release) nothing is written:
	/// every Set… only advances Position, so Size gives the byte count a real write would need.
	/// Strings are an Int32 byte count (-1 for null) followed by UTF-8 bytes; arrays are an Int32
	/// item count followed by the items.
	/// </summary>
	public class IOBinaryWriter : IIOBinaryWriter
	{
		protected Stream MyStream;
		protected long MyPosition;
		protected long MySize;
		protected bool MyError;
		private int MyBufferSize;
		private byte[] MyBuffer;

		public IOBinaryWriter(int BufferSize)
		{
			this.MyBufferSize = Math.Max(4096, BufferSize);
			this.MyBuffer = new byte[8];
		}
		/// <summary>
		/// Creates (or overwrites) the file and starts writing at position 0.
		/// </summary>
		public bool Create(string FilePath)
		{
			this.Release();
			this.MyError = false;
			try
			{
				this.MyStream = new FileStream(FilePath, FileMode.Create, FileAccess.Write, FileShare.None, this.MyBufferSize);
			}
			catch (Exception)
			{
				this.MyStream = null;
				this.MyError = true;
				return false;
			}
			return true;
		}
		/// <summary>
		/// Flushes and closes the file; a failed flush sets HasError.
		/// </summary>
		public void Close()
		{
			if (this.MyStream == null)
				return;
			try
			{
				this.MyStream.Flush();
			}
			catch (Exception)
			{
				this.MyError = true;
			}
			this.Release();
		}
		/// <summary>
		/// Drops the file or buffer without flushing errors; the writer counts only afterwards.
		/// </summary>
		public void Release()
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
		/// <summary>
		/// True when a file or buffer receives the bytes; false while only counting.
		/// </summary>
		public bool HasOpen
		{
			get
			{
				return this.MyStream != null;
			}
		}
		public long Position
		{
			get
			{
				return this.MyPosition;
			}
		}
		/// <summary>
		/// The end of the data: the furthest position written or moved to.
		/// </summary>
		public long Size
		{
			get
			{
				return this.MySize;
			}
		}
		public void SetPosition(long Position)
		{
			if (this.MyError)
				return;
			if (Position < 0)
			{
				this.MyError = true;
				return;
			}
			if (this.MyStream != null)
			{
				try
				{
					this.MyStream.Seek(Position, SeekOrigin.Begin);
				}
				catch (Exception)
				{
					this.MyError = true;
					return;
				}
			}
			this.MyPosition = Position;
			if (Position > this.MySize)
				this.MySize = Position;
		}
		protected void Write(byte[] Buffer, int Offset, int Count)
		{
			if (this.MyError)
				return;
			if (this.MyStream != null)
			{
				try
				{
					this.MyStream.Write(Buffer, Offset, Count);
				}
				catch (Exception)
				{
					this.MyError = true;
					return;
				}
			}
			this.MyPosition += Count;
			if (this.MyPosition > this.MySize)
				this.MySize = this.MyPosition;
		}
		private void WriteValue(ulong Value, int Count)
		{
			for (int I = 0; I < Count; I++)
				this.MyBuffer[I] = (byte)(Value >> (I * 8));
			this.Write(this.MyBuffer, 0, Count);
		}
		public void SetUInt8(byte Value)
		{
			this.WriteValue(Value, 1);
		}
		public void SetBoolean(bool Value)
		{
			this.WriteValue(Value ? 1UL : 0UL, 1);
		}
		public void SetUInt16(ushort Value)
		{
			this.WriteValue(Value, 2);
		}
		public void SetInt32(int Value)
		{
			this.WriteValue((uint)Value, 4);
		}
		public void SetUInt32(uint Value)
		{
			this.WriteValue(Value, 4);
		}
		public void SetInt64(long Value)
		{
			this.WriteValue((ulong)Value, 8);
		}
		public void SetDouble(double Value)
		{
			this.WriteValue((ulong)BitConverter.DoubleToInt64Bits(Value), 8);
		}
		/// <summary>
		/// Width and Height as two Int32.
		/// </summary>
		public void SetSize(Size Value)
		{
			this.SetInt32(Value.Width);
			this.SetInt32(Value.Height);
		}
		/// <summary>
		/// X, Y, Width and Height as four Int32.
		/// </summary>
		public void SetRectangle(Rectangle Value)
		{
			this.SetInt32(Value.X);
			this.SetInt32(Value.Y);
			this.SetInt32(Value.Width);
			this.SetInt32(Value.Height);
		}
		/// <summary>
		/// Int32 UTF-8 byte count, -1 for null, then the bytes.
		/// </summary>
		public void SetString(string Value)
		{
			if (Value == null)
			{
				this.SetInt32(-1);
				return;
			}
			byte[] Array = Encoding.UTF8.GetBytes(Value);
			this.SetInt32(Array.Length);
			this.Write(Array, 0, Array.Length);
		}
		/// <summary>
		/// Exactly four one-byte characters (a file tag), padded with spaces.
		/// </summary>
		public void SetStringFourChar(string Value)
		{
			byte[] Array = new byte[4];
			for (int I = 0; I < 4; I++)
				Array[I] = (Value != null && I < Value.Length) ? (byte)Value[I] : (byte)' ';
			this.Write(Array, 0, 4);
		}
		/// <summary>
		/// Int32 length, then the bytes; null is written as length 0.
		/// </summary>
		public void SetByteArray(byte[] Array)
		{
			if (Array == null)
			{
				this.SetInt32(0);
				return;
			}
			this.SetInt32(Array.Length);
			this.Write(Array, 0, Array.Length);
		}
		public void SetInt32Array(int[] Array)
		{
			this.SetArray32(Array);
		}
		public void SetUInt32Array(uint[] Array)
		{
			this.SetArray32(Array);
		}
		/// <summary>
		/// Int32 item count, then the 4-byte items; null is written as count 0.
		/// </summary>
		private void SetArray32(System.Array Array)
		{
			if (Array == null)
			{
				this.SetInt32(0);
				return;
			}
			this.SetInt32(Array.Length);
			byte[] Bytes = new byte[Array.Length * 4];
			System.Buffer.BlockCopy(Array, 0, Bytes, 0, Bytes.Length);
			this.WriteLittleEndian32(Bytes);
		}
		private void WriteLittleEndian32(byte[] Bytes)
		{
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
			this.Write(Bytes, 0, Bytes.Length);
		}
		/// <summary>
		/// Raw bytes with no length prefix. While only counting, the memory is not touched.
		/// </summary>
		public void SetMemory(byte[] Memory, long Offset, long Length)
		{
			if (this.MyError)
				return;
			if (Length < 0 || Offset < 0 || Length > int.MaxValue)
			{
				this.MyError = true;
				return;
			}
			if (this.MyStream == null)
			{
				this.SetPosition(this.MyPosition + Length);
				return;
			}
			if (Memory == null || Offset + Length > Memory.Length)
			{
				this.MyError = true;
				return;
			}
			this.Write(Memory, (int)Offset, (int)Length);
		}
	}
}
