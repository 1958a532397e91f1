using System.IO;
using System.Windows.Forms;

namespace TDDrawUser
{
	/// <summary>Cursors the drawn controls use.</summary>
	public static class TDSymbolCursors
	{
		private static Cursor MyHide;

		/// <summary>An invisible cursor (a 32 x 32 cursor whose AND mask keeps every screen pixel).</summary>
		public static Cursor Hide
		{
			get
			{
				if (MyHide == null)
				{
					// CUR file: header, one directory entry, a 1-bit 32x32 bitmap (XOR mask 0, AND mask 1).
					MemoryStream Stream = new MemoryStream();
					BinaryWriter Writer = new BinaryWriter(Stream);
					Writer.Write((short)0);
					Writer.Write((short)2);
					Writer.Write((short)1);
					Writer.Write((byte)32);
					Writer.Write((byte)32);
					Writer.Write((short)0);
					Writer.Write((short)0);
					Writer.Write((short)0);
					Writer.Write(40 + 8 + 128 + 128);
					Writer.Write(22);
					Writer.Write(40);
					Writer.Write(32);
					Writer.Write(64);
					Writer.Write((short)1);
					Writer.Write((short)1);
					Writer.Write(0);
					Writer.Write(256);
					Writer.Write(0);
					Writer.Write(0);
					Writer.Write(0);
					Writer.Write(0);
					Writer.Write(0);
					Writer.Write(0x00FFFFFF);
					Writer.Write(new byte[128]);
					for (int i = 0; i < 128; i++) Writer.Write((byte)0xFF);
					Stream.Position = 0;
					MyHide = new Cursor(Stream);
				}
				return MyHide;
			}
		}
	}
}
