namespace IOSystem
{
	/// <summary>
	/// File name helpers that accept both '/' and '\' as separators and never throw.
	/// </summary>
	public static class IOFile
	{
		/// <summary>
		/// Characters a file name must not contain on any system the files travel to.
		/// </summary>
		public const string InvalidFileName = "\\/:*?\"<>|";

		private static string GetFileName(string FilePath)
		{
			if (FilePath == null)
				return null;
			int Index = FilePath.LastIndexOfAny(new char[] { '/', '\\' });
			return FilePath.Substring(Index + 1);
		}
		/// <summary>
		/// The name after the last separator, without the part from its last '.'.
		/// </summary>
		public static string GetFileNameWithoutExtension(string FilePath)
		{
			string Name = GetFileName(FilePath);
			if (Name == null)
				return null;
			int Index = Name.LastIndexOf('.');
			if (Index < 0)
				return Name;
			return Name.Substring(0, Index);
		}
		/// <summary>
		/// The extension with its '.', or an empty string when the name has none.
		/// </summary>
		public static string GetExtension(string FilePath)
		{
			string Name = GetFileName(FilePath);
			if (Name == null)
				return null;
			int Index = Name.LastIndexOf('.');
			if (Index < 0)
				return string.Empty;
			return Name.Substring(Index);
		}
	}
}
