namespace TDDrawUser
{
	/// <summary>A column of a TDColumnControl: header text, tip, style and width (fixed, text measured, or free).</summary>
	public class TDColumnItem
	{
		public TDColumnStyleFlags Style;
		public int Width;
		public string SizeText;
		public string Text;
		public string TipText;

		public TDColumnItem(int Width, string Text, string TipText = null)
		{
			this.Style = TDColumnStyleFlags.Left;
			this.Width = Width;
			this.Text = Text;
			this.TipText = TipText;
		}

		public TDColumnItem(TDColumnStyleFlags Style, string Text, string TipText = null)
		{
			this.Style = Style;
			this.Text = Text;
			this.TipText = TipText;
		}

		/// <summary>SizeText is the least text the column must fit.</summary>
		public TDColumnItem(TDColumnStyleFlags Style, string SizeText, string Text, string TipText)
		{
			this.Style = Style;
			this.SizeText = SizeText;
			this.Text = Text;
			this.TipText = TipText;
		}
	}
}
