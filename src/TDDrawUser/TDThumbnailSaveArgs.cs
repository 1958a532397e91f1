using System;
using System.Collections.Generic;
using System.IO;

namespace TDDrawUser
{
	/// <summary>
	/// What TDThumbnailSaveWindow offers and hands back: the formats (one row each: name, extension,
	/// description), the start folder and name, the backup of an existing file, and the chosen path
	/// and format.
	/// </summary>
	public class TDThumbnailSaveArgs
	{
		public delegate void UpdateHandle(TDThumbnailSaveUpdate Args);

		/// <summary>Raised when the window needs the file size of a format.</summary>
		public event UpdateHandle UpdateEvent;

		/// <summary>The formats; ItemList[0] name, [1] extension (".png"), [2] description.</summary>
		public List<TDRowItem> FormatList = new List<TDRowItem>();
		/// <summary>Ask before a file is created that does not exist yet.</summary>
		public bool CreatePrompt;
		/// <summary>Ask before an existing file is replaced (when no backup is made).</summary>
		public bool OverwritePrompt = true;
		/// <summary>Keep a copy of an existing file before it is replaced.</summary>
		public bool BackupSelect;
		/// <summary>Added to the file name of that copy ("name copy.ext").</summary>
		public string BackupText = string.Empty;
		public TDThumbnailSaveDefault Default;
		/// <summary>The name (without extension) the window starts with.</summary>
		public string FileName;
		/// <summary>The folder the window starts in.</summary>
		public string Directory;
		/// <summary>The format selected at start, and the chosen one after ShowDialog.</summary>
		public int FormatIndex;
		/// <summary>The chosen full path, with the chosen format's extension.</summary>
		public string FilePath;

		/// <summary>Adds a format row.</summary>
		public void AddFormat(string Name, string Extension, string Info)
		{
			TDRowItem Row = new TDRowItem(Extension);
			Row.AddRowSelectableText(Name);
			Row.AddRowSelectableText(Extension);
			Row.AddRowSelectableText(Info);
			this.FormatList.Add(Row);
		}

		/// <summary>Sets what the next ShowDialog starts with.</summary>
		public void Install(bool CreatePrompt, bool OverwritePrompt, bool BackupSelect, string BackupText,
			TDThumbnailSaveDefault Default, string FileName, int FormatIndex, string Directory)
		{
			this.CreatePrompt = CreatePrompt;
			this.OverwritePrompt = OverwritePrompt;
			this.BackupSelect = BackupSelect;
			this.BackupText = BackupText ?? string.Empty;
			this.Default = Default;
			this.FileName = FileName;
			this.FormatIndex = FormatIndex;
			this.Directory = Directory;
			this.FilePath = null;
		}

		/// <summary>The extension of a format ("" when there is none).</summary>
		public string GetExtension(int FormatIndex)
		{
			if (FormatIndex < 0 || FormatIndex >= this.FormatList.Count) { return string.Empty; }
			string Extension = this.FormatList[FormatIndex].ItemList[1].Text;
			if (string.IsNullOrEmpty(Extension)) { return string.Empty; }
			return Extension.StartsWith(".") ? Extension : "." + Extension;
		}

		/// <summary>The folder to start in: Directory when it exists, else the default folder.</summary>
		public string GetStartDirectory()
		{
			if (!string.IsNullOrEmpty(this.Directory) && System.IO.Directory.Exists(this.Directory)) { return this.Directory; }
			if (this.Default == TDThumbnailSaveDefault.Tool) { return Environment.GetFolderPath(Environment.SpecialFolder.MyPictures); }
			return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
		}

		/// <summary>Path with the format's extension in place of a different or missing one.</summary>
		public string GetFilePath(string Path, int FormatIndex)
		{
			string Extension = this.GetExtension(FormatIndex);
			if (string.IsNullOrEmpty(Path) || Extension.Length == 0) { return Path; }
			if (string.Equals(System.IO.Path.GetExtension(Path), Extension, StringComparison.OrdinalIgnoreCase)) { return Path; }
			return System.IO.Path.ChangeExtension(Path, Extension);
		}

		/// <summary>The path the backup copy of FilePath goes to.</summary>
		public string GetBackupPath(string FilePath)
		{
			string Name = System.IO.Path.GetFileNameWithoutExtension(FilePath) + " " + this.BackupText.Trim();
			return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(FilePath), Name + System.IO.Path.GetExtension(FilePath));
		}

		/// <summary>Asks the UpdateEvent handler for the file size of a format.</summary>
		public TDThumbnailSaveUpdate GetUpdate(int FormatIndex)
		{
			TDThumbnailSaveUpdate Update = new TDThumbnailSaveUpdate(FormatIndex);
			if (this.UpdateEvent != null && FormatIndex >= 0 && FormatIndex < this.FormatList.Count) { this.UpdateEvent(Update); }
			return Update;
		}
	}
}
