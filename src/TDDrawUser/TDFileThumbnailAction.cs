namespace TDDrawUser
{
	/// <summary>
	/// What TDFileThumbnailWindow opens files for.
	/// </summary>
	public enum TDFileThumbnailAction
	{
		/// <summary>Pictures, animations, GIFs, sounds, videos and projects to add or open.</summary>
		AddPicture
	}
}
