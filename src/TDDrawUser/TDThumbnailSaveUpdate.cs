namespace TDDrawUser
{
	/// <summary>
	/// Passed with TDThumbnailSaveArgs.UpdateEvent when the save window asks the size of the file
	/// the selected format would write. The handler fills FileSize and UseFileSize.
	/// </summary>
	public class TDThumbnailSaveUpdate
	{
		/// <summary>The format selected in the window.</summary>
		public int FormatIndex;
		/// <summary>Bytes the file would take.</summary>
		public long FileSize;
		/// <summary>False when no size is known; the window then shows none.</summary>
		public bool UseFileSize;

		public TDThumbnailSaveUpdate(int FormatIndex)
		{
			this.FormatIndex = FormatIndex;
		}
	}
}
