namespace TDDrawUser
{
	/// <summary>
	/// The folder TDThumbnailSaveWindow starts in when the given folder does not exist:
	/// Project the documents folder, Tool the pictures folder.
	/// </summary>
	public enum TDThumbnailSaveDefault
	{
		Project,
		Tool
	}
}
