// STAND-IN for TDMedia.TDSoundPlayer, the sound player of the maker's media library. There is
// no sound device here: it opens the source (file or memory), reads the running time from the
// data (RIFF/WAVE header), keeps the play position by the clock, and plays, stops and repeats
// without any output. Other formats are not decoded and are refused by OpenSource.
using System;
using System.Diagnostics;
using System.IO;

namespace TDMedia
{
	public class TDSoundPlayer
	{
		private long MyDuration;
		private long MyPosition;
		private Stopwatch MyClock = new Stopwatch();

		/// <summary>
		/// Start again from the beginning at the end instead of stopping.
		/// </summary>
		public bool Repeat;

		public bool OpenSource(string FilePath)
		{
			try
			{
				return this.Open(File.ReadAllBytes(FilePath), 0, 0);
			}
			catch (Exception)
			{
				return false;
			}
		}
		public bool OpenSource(TDMemoryPointer Pointer)
		{
			if (Pointer == null || Pointer.HasMemory == false)
			{
				this.Release();
				return false;
			}
			return this.Open(Pointer.Memory, 0, Pointer.ByteSize);
		}
		/// <summary>
		/// Reads the running time of a RIFF/WAVE file: data size / bytes per second.
		/// </summary>
		private bool Open(byte[] Data, int Offset, long Size)
		{
			this.Release();
			if (Size <= 0)
				Size = Data.LongLength;
			if (Size < 12 || ReadTag(Data, 0) != "RIFF" || ReadTag(Data, 8) != "WAVE")
				return false;

			long ByteRate = 0;
			long Position = 12;

			while (Position + 8 <= Size)
			{
				string Tag = ReadTag(Data, Position);
				long ChunkSize = BitConverter.ToUInt32(Data, (int)Position + 4);

				if (Tag == "fmt " && Position + 16 <= Size)
					ByteRate = BitConverter.ToUInt32(Data, (int)Position + 16);
				if (Tag == "data")
				{
					if (ByteRate < 1)
						return false;
					ChunkSize = Math.Min(ChunkSize, Size - Position - 8);
					this.MyDuration = ChunkSize * TimeSpan.TicksPerSecond / ByteRate;
					return this.MyDuration > 0;
				}
				Position += 8 + ChunkSize + (ChunkSize & 1);
			}
			return false;
		}
		internal static string ReadTag(byte[] Data, long Position)
		{
			if (Position + 4 > Data.LongLength)
				return string.Empty;
			return System.Text.Encoding.ASCII.GetString(Data, (int)Position, 4);
		}
		/// <summary>
		/// Running time in 100-ns units; 0 when nothing is open.
		/// </summary>
		public long Duration
		{
			get
			{
				return this.MyDuration;
			}
		}
		/// <summary>
		/// Play position in 100-ns units; it advances with the clock while playing.
		/// </summary>
		public long Position
		{
			get
			{
				long Value = this.MyPosition + this.MyClock.Elapsed.Ticks;

				if (this.MyDuration < 1)
					return 0;
				if (Value < this.MyDuration)
					return Value;
				if (this.Repeat)
					return Value % this.MyDuration;
				return this.MyDuration;
			}
			set
			{
				this.MyPosition = Math.Max(0, Math.Min(value, this.MyDuration));
				if (this.MyClock.IsRunning)
					this.MyClock.Restart();
				else
					this.MyClock.Reset();
			}
		}
		public void Play()
		{
			if (this.MyDuration < 1)
				return;
			// Playing again after the end starts from the beginning.
			if (this.Position >= this.MyDuration)
				this.MyPosition = 0;
			else
				this.MyPosition = this.Position;
			this.MyClock.Restart();
		}
		/// <summary>
		/// Stops and goes back to the beginning.
		/// </summary>
		public void Stop()
		{
			this.MyClock.Reset();
			this.MyPosition = 0;
		}
		public void Release()
		{
			this.Stop();
			this.MyDuration = 0;
		}
	}
}
