using System;
using System.IO;
using System.Windows.Forms;

namespace TDDrawUser
{
	/// <summary>
	/// Opens files through the standard OpenFileDialog: projects, pictures, animations, GIFs,
	/// sounds and videos.
	/// </summary>
	public static class TDFileThumbnailWindow
	{
		/// <summary>
		/// Replaces the modal loop when set (tests): gets the prepared OpenFileDialog, may set its
		/// FileName, returns the user's answer.
		/// </summary>
		public static Func<OpenFileDialog, DialogResult> ModalHandler;

		private const string FilterAddPicture =
			"All supported files|*.ppp;*.ppc;*.tdp;*.tda;*.bmp;*.png;*.jpg;*.jpeg;*.gif;*.tif;*.tiff;*.ico;*.wmf;*.emf;*.wav;*.mp3;*.wma;*.ogg;*.avi;*.mp4;*.wmv;*.mpg;*.mpeg" +
			"|Projects (*.ppp, *.ppc)|*.ppp;*.ppc" +
			"|Pictures|*.tdp;*.bmp;*.png;*.jpg;*.jpeg;*.gif;*.tif;*.tiff;*.ico;*.wmf;*.emf" +
			"|Animations (*.tda, *.gif)|*.tda;*.gif" +
			"|Sounds|*.wav;*.mp3;*.wma;*.ogg" +
			"|Videos|*.avi;*.mp4;*.wmv;*.mpg;*.mpeg" +
			"|All files (*.*)|*.*";

		/// <summary>
		/// Lets the user choose a file, starting at FilePath (a file or a folder, may be null).
		/// Returns the chosen paths, or null on cancel.
		/// </summary>
		public static string[] ShowDialog(TDFileThumbnailAction Action, string FilePath)
		{
			using (OpenFileDialog Dialog = new OpenFileDialog())
			{
				Dialog.Filter = FilterAddPicture;
				Dialog.FilterIndex = 1;
				Dialog.Multiselect = false;
				Dialog.CheckFileExists = true;
				Dialog.RestoreDirectory = true;
				if (!string.IsNullOrEmpty(FilePath))
				{
					if (Directory.Exists(FilePath))
					{
						Dialog.InitialDirectory = FilePath;
					}
					else
					{
						string Folder = Path.GetDirectoryName(FilePath);
						if (!string.IsNullOrEmpty(Folder) && Directory.Exists(Folder)) { Dialog.InitialDirectory = Folder; }
						if (File.Exists(FilePath)) { Dialog.FileName = Path.GetFileName(FilePath); }
					}
				}
				DialogResult Result = ModalHandler != null ? ModalHandler(Dialog) : Dialog.ShowDialog();
				if (Result != DialogResult.OK) { return null; }
				string[] Names = Dialog.FileNames;
				if (Names == null || Names.Length == 0)
				{
					if (string.IsNullOrEmpty(Dialog.FileName)) { return null; }
					Names = new string[] { Dialog.FileName };
				}
				string[] Return = new string[Names.Length];
				for (int i = 0; i < Names.Length; i++)
				{
					Return[i] = Path.GetFullPath(Names[i]);
				}
				return Return;
			}
		}
	}
}
