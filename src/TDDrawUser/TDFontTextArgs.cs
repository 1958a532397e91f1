namespace TDDrawUser
{
	/// <summary>
	/// What TDFontTextWindow edits: the text lines, with the font and colour args they are drawn with.
	/// </summary>
	public class TDFontTextArgs
	{
		public TDFontArgs FontArgs = new TDFontArgs();
		public TDColorArgs ColorArgs = new TDColorArgs();
		/// <summary>The text, one entry per line; null when there is none.</summary>
		public string[] TextArray;

		/// <summary>Empties the text and the font and colour lists.</summary>
		public void ClearAll()
		{
			this.TextArray = null;
			if (this.FontArgs != null) { this.FontArgs.FontList.Clear(); }
			if (this.ColorArgs != null) { this.ColorArgs.ColorList.Clear(); }
		}
	}
}
