using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using TDDraw;

namespace TDDrawUser
{
	/// <summary>
	/// Program-wide settings: loads and saves every TDSetting module in one plain text file under the
	/// user's configuration folder, the display language, and the zoom (screen scaling) helpers.
	/// </summary>
	public static class TDGlobalSetting
	{
		#region Variable

		private const string GlobalModule = "TDGlobalSetting";

		private static float MyZoom;

		private static string MyDisplayISOLanguage;

		private static bool MyShowWindow;

		private static bool MyUseRestart;
		#endregion

		#region Main

		static TDGlobalSetting()
		{
			MyZoom = GetScreenZoom();
			MyDisplayISOLanguage = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
		}

		/// <summary>
		/// The settings file: [ApplicationData]/[program name]/Setting.txt, the program name being the
		/// entry assembly's name.
		/// </summary>
		public static string FilePath
		{
			get
			{
				string Name;
				Assembly Entry;
				Entry = Assembly.GetEntryAssembly();
				Name = (Entry == null) ? "TDDrawUser" : Entry.GetName().Name;
				return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Name), "Setting.txt");
			}
		}

		/// <summary>
		/// Reads every module from the settings file. Lines are "[Module]" or "Key=Value" with \\, \n
		/// and \r escaped. A missing file leaves the modules empty and sets ShowWindow (first run).
		/// </summary>
		public static void LoadValues()
		{
			string Path;
			Path = FilePath;
			MyShowWindow = !File.Exists(Path);
			if (MyShowWindow)
			{
				return;
			}
			TDSetting Module;
			Module = null;
			foreach (string Line in File.ReadAllLines(Path, Encoding.UTF8))
			{
				if (Line.StartsWith("[") && Line.EndsWith("]"))
				{
					Module = TDSetting.GetModuleAlways(Line.Substring(1, Line.Length - 2));
					continue;
				}
				int Index;
				Index = Line.IndexOf('=');
				if (Module == null || Index <= 0)
				{
					continue;
				}
				Module.ValueList[Line.Substring(0, Index)] = Unescape(Line.Substring(Index + 1));
			}
			TDSetting Global;
			Global = TDSetting.GetModuleAlways(GlobalModule);
			MyDisplayISOLanguage = Global.GetString("DisplayISOLanguage", MyDisplayISOLanguage);
		}

		/// <summary>Writes every module to the settings file, creating its folder.</summary>
		public static void SaveValues()
		{
			TDSetting.GetModuleAlways(GlobalModule).SetString("DisplayISOLanguage", MyDisplayISOLanguage);
			StringBuilder Text;
			Text = new StringBuilder();
			foreach (TDSetting Module in TDSetting.ModuleList)
			{
				Text.Append('[').Append(Module.Name).Append(']').Append('\n');
				foreach (KeyValuePair<string, string> Pair in Module.ValueList)
				{
					Text.Append(Pair.Key).Append('=').Append(Escape(Pair.Value)).Append('\n');
				}
			}
			string Path;
			Path = FilePath;
			Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Path));
			File.WriteAllText(Path, Text.ToString(), Encoding.UTF8);
		}

		private static string Escape(string Value)
		{
			return Value.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		private static string Unescape(string Value)
		{
			StringBuilder Text;
			Text = new StringBuilder(Value.Length);
			for (int i = 0; i < Value.Length; i++)
			{
				if (Value[i] == '\\' && i + 1 < Value.Length)
				{
					i++;
					Text.Append(Value[i] == 'n' ? '\n' : Value[i] == 'r' ? '\r' : Value[i]);
				}
				else
				{
					Text.Append(Value[i]);
				}
			}
			return Text.ToString();
		}
		#endregion

		#region Property

		/// <summary>Two-letter code of the language the program shows ("de", "en", ...).</summary>
		public static string DisplayISOLanguage
		{
			get
			{
				return MyDisplayISOLanguage;
			}
			set
			{
				MyDisplayISOLanguage = value;
			}
		}

		/// <summary>True on the first run (no settings file yet): the program info window is shown.</summary>
		public static bool ShowWindow
		{
			get
			{
				return MyShowWindow;
			}
			set
			{
				MyShowWindow = value;
			}
		}

		/// <summary>Set when a changed setting needs the program to start again.</summary>
		public static bool UseRestart
		{
			get
			{
				return MyUseRestart;
			}
			set
			{
				MyUseRestart = value;
			}
		}

		private static float GetScreenZoom()
		{
			try
			{
				using (Graphics Graphics = Graphics.FromHwnd(IntPtr.Zero))
				{
					if (Graphics.DpiX > 0)
					{
						return Math.Max(1f, Graphics.DpiX / 96f);
					}
				}
			}
			catch (Exception)
			{
			}
			return 1f;
		}
		#endregion

		#region Zoom

		public static int ZoomInt32(int Value)
		{
			return (int)Math.Round(Value * MyZoom);
		}

		/// <summary>The scaled value rounded down, never below Value (for lines and borders).</summary>
		public static int ZoomInt32Min(int Value)
		{
			return Math.Max(Value, (int)(Value * MyZoom));
		}

		public static Size ZoomSize(int Width, int Height)
		{
			return new Size(ZoomInt32(Width), ZoomInt32(Height));
		}

		public static Point ZoomPoint(int X, int Y)
		{
			return new Point(ZoomInt32(X), ZoomInt32(Y));
		}

		public static Point ZoomPointMin(int X, int Y)
		{
			return new Point(ZoomInt32Min(X), ZoomInt32Min(Y));
		}

		public static Rectangle ZoomRectangle(int X, int Y, int Width, int Height)
		{
			return new Rectangle(ZoomInt32(X), ZoomInt32(Y), ZoomInt32(Width), ZoomInt32(Height));
		}

		public static Padding ZoomPadding(int All)
		{
			return new Padding(ZoomInt32(All));
		}

		public static Padding ZoomPadding(int Left, int Top, int Right, int Bottom)
		{
			return new Padding(ZoomInt32(Left), ZoomInt32(Top), ZoomInt32(Right), ZoomInt32(Bottom));
		}

		public static Padding ZoomPaddingMin(int All)
		{
			return new Padding(ZoomInt32Min(All));
		}

		/// <summary>
		/// A symbol strip for the current zoom: Small is drawn for 1x, Middle for 1.5x, Large for 2x.
		/// The strip holds cells of Width x Height (unscaled) side by side; the one nearest the zoom is
		/// taken and scaled so each cell is ZoomSize(Width, Height).
		/// </summary>
		public static TDDrawImage ZoomImage(Bitmap Small, Bitmap Middle, Bitmap Large, int Width, int Height)
		{
			Bitmap Source;
			float Scale;
			if (MyZoom >= 1.75f && Large != null)
			{
				Source = Large;
				Scale = 2f;
			}
			else if (MyZoom >= 1.25f && Middle != null)
			{
				Source = Middle;
				Scale = 1.5f;
			}
			else
			{
				Source = Small;
				Scale = 1f;
			}
			if (Source == null)
			{
				return null;
			}
			// The strip holds Columns x Rows cells at the source's scale; each becomes a ZoomSize cell.
			int Columns;
			int Rows;
			Columns = Math.Max(1, (int)Math.Round(Source.Width / (Width * Scale)));
			Rows = Math.Max(1, (int)Math.Round(Source.Height / (Height * Scale)));
			int NewWidth;
			int NewHeight;
			NewWidth = Columns * ZoomInt32(Width);
			NewHeight = Rows * ZoomInt32(Height);
			if (NewWidth == Source.Width && NewHeight == Source.Height)
			{
				return new TDDrawImage(Source);
			}
			using (Bitmap Scaled = new Bitmap(NewWidth, NewHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
			{
				using (Graphics Graphics = Graphics.FromImage(Scaled))
				{
					Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
					Graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
					Graphics.DrawImage(Source, new Rectangle(0, 0, NewWidth, NewHeight));
				}
				return new TDDrawImage(Scaled);
			}
		}
		#endregion
	}
}
