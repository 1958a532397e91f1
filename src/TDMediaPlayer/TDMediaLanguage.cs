using System.Globalization;

namespace TDMediaPlayer
{
	/// <summary>Language module of the media player; TDMultiLanguage saves and loads it beside WelsaTroLanguage.</summary>
	public static class TDMediaLanguage
	{
		private static string MyTwoLetterISOLanguageName = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

		/// <summary>The language code the module's texts are given in.</summary>
		public static string TwoLetterISOLanguageName
		{
			get
			{
				return MyTwoLetterISOLanguageName;
			}
			set
			{
				MyTwoLetterISOLanguageName = value;
			}
		}
	}
}
