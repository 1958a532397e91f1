using System;
using System.Collections.Generic;
using System.IO;

namespace TDDrawUser
{
	/// <summary>
	/// The process's command line: arguments of the form Name=Value, plain switches (Help, -Help,
	/// /Help) and the first argument that names a file.
	/// </summary>
	public class TDCommandLine
	{
		#region Variable

		private string MyFilePath;

		private Dictionary<string, string> MyValueList = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		#endregion

		#region Main

		public TDCommandLine() : this(Environment.GetCommandLineArgs(), 1)
		{
		}

		/// <summary>Parses Arguments from Start on (the process's own arguments start at 1).</summary>
		public TDCommandLine(string[] Arguments, int Start)
		{
			for (int i = Start; i < Arguments.Length; i++)
			{
				this.AddArgument(Arguments[i]);
			}
		}

		private void AddArgument(string Argument)
		{
			if (string.IsNullOrEmpty(Argument))
			{
				return;
			}
			int Index;
			Index = Argument.IndexOf('=');
			if (Index > 0)
			{
				this.MyValueList[TrimSwitch(Argument.Substring(0, Index))] = Argument.Substring(Index + 1).Trim('"');
				return;
			}
			// A plain word is a switch unless it names a file or looks like a path.
			if (this.MyFilePath == null && (File.Exists(Argument) || Directory.Exists(Argument) || Argument.IndexOf('.') > 0 || Argument.IndexOf(Path.DirectorySeparatorChar) >= 0 || Argument.IndexOf(Path.AltDirectorySeparatorChar) >= 0))
			{
				this.MyFilePath = Path.GetFullPath(Argument);
				return;
			}
			this.MyValueList[TrimSwitch(Argument)] = string.Empty;
		}

		private static string TrimSwitch(string Name)
		{
			return Name.Trim().TrimStart('-', '/');
		}
		#endregion

		#region Value

		/// <summary>The file named on the command line, as a full path, or null.</summary>
		public string FilePath
		{
			get
			{
				return this.MyFilePath;
			}
		}

		/// <summary>True when Name was given as a switch or as Name=Value (any case).</summary>
		public bool ContainsValue(string Name)
		{
			return this.MyValueList.ContainsKey(Name);
		}

		/// <summary>The value given as Name=Value, or Default when Name has no value.</summary>
		public string GetValueString(string Name, string Default)
		{
			string Value;
			if (this.MyValueList.TryGetValue(Name, out Value) && Value.Length > 0)
			{
				return Value;
			}
			return Default;
		}
		#endregion
	}
}
