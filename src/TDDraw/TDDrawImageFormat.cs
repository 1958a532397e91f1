namespace TDDraw
{
	/// <summary>
	/// File format of a picture. The short and long spellings name the same format.
	/// </summary>
	public enum TDDrawImageFormat
	{
		None,
		Unknown,
		Bmp,
		Bitmap = Bmp,
		Gif,
		Jpeg,
		Jpg = Jpeg,
		Png,
		PNG = Png,
		Tiff,
		Tif = Tiff,
		Icon,
		Ico = Icon,
		Wmf,
		Emf,
		/// <summary>The program's own picture format (.tdp).</summary>
		Pcp
	}
}
