/*
 * Entry point that hands the whole run to WelsaTroWindow.Run.
 */
using System;

namespace WelsaTro
{
	static class Program
	{
		/// <summary>
		/// The WinForms clipboard calls need a single-threaded apartment.
		/// </summary>
		[STAThread]
		static void Main()
		{
			WelsaTroWindow.Run();
		}
	}
}
