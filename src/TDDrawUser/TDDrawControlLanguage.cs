using System.Globalization;

namespace TDDrawUser
{
	/// <summary>Language module of the drawn controls; TDMultiLanguage saves and loads it beside WelsaTroLanguage.</summary>
	public static class TDDrawControlLanguage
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
