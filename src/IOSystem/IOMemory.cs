using System;
using System.IO;
using System.Runtime.InteropServices;

namespace IOSystem
{
	/// <summary>
	/// Physical memory figures in bytes, read fresh on each call: GlobalMemoryStatusEx on Windows,
	/// /proc/meminfo elsewhere (Mono on Linux). When neither answers, the figures are 0, so the
	/// callers' memory checks fall back to asking the user.
	/// </summary>
	public static class IOMemory
	{
		[StructLayout(LayoutKind.Sequential)]
		private struct MEMORYSTATUSEX
		{
			public uint dwLength;
			public uint dwMemoryLoad;
			public ulong ullTotalPhys;
			public ulong ullAvailPhys;
			public ulong ullTotalPageFile;
			public ulong ullAvailPageFile;
			public ulong ullTotalVirtual;
			public ulong ullAvailVirtual;
			public ulong ullAvailExtendedVirtual;
		}

		[DllImport("kernel32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		private static extern bool GlobalMemoryStatusEx(ref MEMORYSTATUSEX Buffer);

		/// <summary>
		/// Reads total and available physical memory; false when the system gives neither.
		/// </summary>
		private static bool GetMemory(out long Total, out long Avail)
		{
			Total = 0;
			Avail = 0;
			try
			{
				if (Environment.OSVersion.Platform == PlatformID.Win32NT)
				{
					MEMORYSTATUSEX Status = new MEMORYSTATUSEX();
					Status.dwLength = (uint)Marshal.SizeOf(typeof(MEMORYSTATUSEX));
					if (GlobalMemoryStatusEx(ref Status) == false)
						return false;
					Total = (long)Status.ullTotalPhys;
					Avail = (long)Status.ullAvailPhys;
					return true;
				}
				return ReadMemInfo(out Total, out Avail);
			}
			catch (Exception)
			{
				return false;
			}
		}
		/// <summary>
		/// MemTotal and MemAvailable from /proc/meminfo (kB); kernels without MemAvailable give
		/// MemFree + Buffers + Cached.
		/// </summary>
		private static bool ReadMemInfo(out long Total, out long Avail)
		{
			Total = 0;
			Avail = 0;
			if (File.Exists("/proc/meminfo") == false)
				return false;
			long Available = -1;
			long Free = 0;
			long Buffers = 0;
			long Cached = 0;
			foreach (string Line in File.ReadAllLines("/proc/meminfo"))
			{
				int Index = Line.IndexOf(':');
				if (Index < 0)
					continue;
				string Name = Line.Substring(0, Index);
				string[] Parts = Line.Substring(Index + 1).Trim().Split(' ');
				long Value;
				if (long.TryParse(Parts[0], out Value) == false)
					continue;
				Value *= 1024;
				switch (Name)
				{
					case "MemTotal":
						Total = Value;
						break;
					case "MemAvailable":
						Available = Value;
						break;
					case "MemFree":
						Free = Value;
						break;
					case "Buffers":
						Buffers = Value;
						break;
					case "Cached":
						Cached = Value;
						break;
				}
			}
			Avail = Available >= 0 ? Available : Free + Buffers + Cached;
			return Total > 0;
		}
		public static long TotalPhyscialMemory
		{
			get
			{
				long Total;
				long Avail;
				GetMemory(out Total, out Avail);
				return Total;
			}
		}
		public static long AvailPhyscialMemory
		{
			get
			{
				long Total;
				long Avail;
				GetMemory(out Total, out Avail);
				return Avail;
			}
		}
		/// <summary>
		/// The reserve left unused for the system and other programs: a tenth of the physical
		/// memory. Usable memory is AvailPhyscialMemory minus this.
		/// </summary>
		public static long UnusedPhyscialMemory
		{
			get
			{
				return TotalPhyscialMemory / 10;
			}
		}
	}
}
