namespace IOSystem
{
	public static class IODirectory
	{
		/// <summary>
		/// The part of the path before its last '/' or '\'; an empty string for null, an empty
		/// path or a bare file name.
		/// </summary>
		public static string GetDirectoryName(string FilePath)
		{
			if (FilePath == null || FilePath == string.Empty)
				return string.Empty;
			int Index = FilePath.LastIndexOfAny(new char[] { '/', '\\' });
			if (Index < 0)
				return string.Empty;
			if (Index == 0)
				return FilePath.Substring(0, 1);
			return FilePath.Substring(0, Index);
		}
	}
}
