/*
 * Shows a modal save form that is filled from TDThumbnailSaveArgs, lets the user edit a path, pick
 * a format and choose a backup, then writes a full path back into the args. Format_Changed
 * rewrites the path's extension and refreshes the size line through UpdateSize, which asks the
 * args' UpdateEvent. Browse_Click hands the path to a SaveFileDialog with one filter per format.
 * The static ShowDialog runs the form or ModalHandler, resolves the path against the start folder,
 * then backs up or asks about an existing file before setting FilePath and FormatIndex.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace TDDrawUser
{
	/// <summary>
	/// Save dialog: file path (with the standard SaveFileDialog behind the browse button), format
	/// list with the file size each format would take, and the backup of an existing file.
	/// </summary>
	public class TDThumbnailSaveWindow : Form
	{
		/// <summary>
		/// Replaces the modal loop when set (tests): gets the prepared window, may set FilePath,
		/// FormatIndex and the backup, returns the user's answer.
		/// </summary>
		public static Func<TDThumbnailSaveWindow, DialogResult> ModalHandler;

		private TDThumbnailSaveArgs MyArgs;
		private TextBox MyPath;
		private ComboBox MyFormat;
		private Label MySize;
		private CheckBox MyBackup;
		private TextBox MyBackupText;

		public TDThumbnailSaveWindow(TDThumbnailSaveArgs Args)
		{
			this.MyArgs = Args;
			this.Text = "Save";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ClientSize = new Size(520, 200);

			this.MyPath = new TextBox();
			this.MyPath.Bounds = new Rectangle(10, 12, 410, 24);
			this.Controls.Add(this.MyPath);
			Button Browse = new Button();
			Browse.Text = "...";
			Browse.Bounds = new Rectangle(430, 10, 80, 26);
			Browse.Click += this.Browse_Click;
			this.Controls.Add(Browse);

			this.MyFormat = new ComboBox();
			this.MyFormat.DropDownStyle = ComboBoxStyle.DropDownList;
			this.MyFormat.Bounds = new Rectangle(10, 48, 500, 24);
			foreach (TDRowItem Row in Args.FormatList)
			{
				this.MyFormat.Items.Add(Row.ItemList[0].Text + " (" + Row.ItemList[1].Text + ")  " + Row.ItemList[2].Text);
			}
			this.Controls.Add(this.MyFormat);

			this.MySize = new Label();
			this.MySize.Bounds = new Rectangle(10, 82, 500, 22);
			this.Controls.Add(this.MySize);

			this.MyBackup = new CheckBox();
			this.MyBackup.Text = "Keep an existing file as:";
			this.MyBackup.Bounds = new Rectangle(10, 112, 220, 24);
			this.Controls.Add(this.MyBackup);
			this.MyBackupText = new TextBox();
			this.MyBackupText.Bounds = new Rectangle(240, 112, 180, 24);
			this.Controls.Add(this.MyBackupText);

			Button Ok = new Button();
			Ok.Text = "OK";
			Ok.DialogResult = DialogResult.OK;
			Ok.Bounds = new Rectangle(340, 162, 80, 28);
			this.Controls.Add(Ok);
			Button Cancel = new Button();
			Cancel.Text = "Cancel";
			Cancel.DialogResult = DialogResult.Cancel;
			Cancel.Bounds = new Rectangle(430, 162, 80, 28);
			this.Controls.Add(Cancel);
			this.AcceptButton = Ok;
			this.CancelButton = Cancel;

			int Index = Args.FormatIndex;
			// An out-of-range index falls back to the first format, or to -1 when the list is
			// empty. For example, FormatIndex 5 with 3 formats gives 0.
			if (Index < 0 || Index >= Args.FormatList.Count) { Index = Args.FormatList.Count > 0 ? 0 : -1; }
			string Name = Args.FileName ?? string.Empty;
			// With no name the box gets the start folder plus a trailing separator, which
			// ShowDialog and Format_Changed treat as "no file yet". Otherwise folder, name and
			// extension are joined, so "shot" with ".png" gives folder\shot.png.
			this.MyPath.Text = Name.Length == 0 ? Args.GetStartDirectory() + Path.DirectorySeparatorChar :
				Args.GetFilePath(Path.Combine(Args.GetStartDirectory(), Name + Args.GetExtension(Index)), Index);
			this.MyBackup.Checked = Args.BackupSelect;
			this.MyBackupText.Text = Args.BackupText;
			// The handler is attached before the index is set, so selecting format 0 already runs
			// UpdateSize through Format_Changed. The explicit call also covers -1, where the
			// selection does not change and no event fires.
			this.MyFormat.SelectedIndexChanged += this.Format_Changed;
			this.FormatIndex = Index;
			this.UpdateSize();
		}

		/// <summary>The path typed or browsed to.</summary>
		public string FilePath
		{
			get { return this.MyPath.Text; }
			set { this.MyPath.Text = value; }
		}

		/// <summary>The selected format (-1: none).</summary>
		public int FormatIndex
		{
			get { return this.MyFormat.SelectedIndex; }
			set { this.MyFormat.SelectedIndex = value; }
		}

		public bool BackupSelect
		{
			get { return this.MyBackup.Checked; }
			set { this.MyBackup.Checked = value; }
		}

		public string BackupText
		{
			get { return this.MyBackupText.Text; }
			set { this.MyBackupText.Text = value; }
		}

		/// <summary>
		/// Shows the window; on OK the args hold the chosen FilePath (with the format's extension),
		/// FormatIndex and backup choice. An existing file is copied to the backup name first when
		/// the backup is chosen; otherwise replacing it is asked when OverwritePrompt is set.
		/// </summary>
		public static bool ShowDialog(TDThumbnailSaveArgs Args)
		{
			using (TDThumbnailSaveWindow Window = new TDThumbnailSaveWindow(Args))
			{
				DialogResult Result = ModalHandler != null ? ModalHandler(Window) : Window.ShowDialog();
				if (Result != DialogResult.OK) { return false; }
				string FilePath = (Window.FilePath ?? string.Empty).Trim();
				// An empty path, or the folder-only start text, counts as cancelled.
				if (FilePath.Length == 0 || FilePath.EndsWith(Path.DirectorySeparatorChar.ToString())) { return false; }
				// Path.Combine keeps a rooted path and puts a relative one under the start folder.
				// GetFilePath first swaps in the format's extension, so "a.jpg" with a ".png"
				// format becomes start\a.png.
				FilePath = Path.GetFullPath(Path.Combine(Args.GetStartDirectory(), Args.GetFilePath(FilePath, Window.FormatIndex)));
				Args.BackupSelect = Window.BackupSelect;
				Args.BackupText = Window.BackupText ?? string.Empty;
				if (File.Exists(FilePath))
				{
					// A backup needs the box checked and non-blank text: folder\a.png with "copy"
					// is copied to folder\a copy.png, replacing an older copy of that name. When a
					// backup is made, no replace question is asked.
					if (Args.BackupSelect && Args.BackupText.Trim().Length > 0)
					{
						try
						{
							File.Copy(FilePath, Args.GetBackupPath(FilePath), true);
						}
						catch (Exception Error)
						{
							TDMessageLineWindow.ShowError("The existing file could not be copied.", Error.Message);
							return false;
						}
					}
					else if (Args.OverwritePrompt &&
						TDMessageLineWindow.ShowQuestion("The file already exists. Replace it?", FilePath) != DialogResult.Yes)
					{
						return false;
					}
				}
				else if (Args.CreatePrompt &&
					TDMessageLineWindow.ShowQuestion("The file does not exist. Create it?", FilePath) != DialogResult.Yes)
				{
					return false;
				}
				// Only this accepted path sets FilePath and FormatIndex. Earlier false returns
				// leave them unchanged, although the backup choice has already been stored.
				Args.FilePath = FilePath;
				Args.FormatIndex = Window.FormatIndex;
				return true;
			}
		}

		private void Format_Changed(object Sender, EventArgs E)
		{
			// The path follows the format's extension.
			string FilePath = this.MyPath.Text.Trim();
			// An empty or folder-only path is left as it is, so the trailing separator survives a
			// format change.
			if (FilePath.Length > 0 && !FilePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				this.MyPath.Text = this.MyArgs.GetFilePath(FilePath, this.FormatIndex);
			}
			this.UpdateSize();
		}

		private void UpdateSize()
		{
			TDThumbnailSaveUpdate Update = this.MyArgs.GetUpdate(this.FormatIndex);
			// N0 groups thousands in the current culture, so 1234567 shows as 1,234,567 in
			// English.
			this.MySize.Text = Update.UseFileSize ? "File size: " + Update.FileSize.ToString("N0") + " bytes" : string.Empty;
		}

		private void Browse_Click(object Sender, EventArgs E)
		{
			using (SaveFileDialog Dialog = new SaveFileDialog())
			{
				StringBuilder Filter = new StringBuilder();
				for (int i = 0; i < this.MyArgs.FormatList.Count; i++)
				{
					string Extension = this.MyArgs.GetExtension(i);
					if (Filter.Length > 0) { Filter.Append('|'); }
					Filter.Append(this.MyArgs.FormatList[i].ItemList[0].Text).Append(" (*").Append(Extension).Append(")|*").Append(Extension);
				}
				if (Filter.Length > 0)
				{
					Dialog.Filter = Filter.ToString();
					// FilterIndex is 1-based while FormatIndex is 0-based, and -1 (no format) maps
					// to the first filter.
					Dialog.FilterIndex = Math.Max(0, this.FormatIndex) + 1;
				}
				// The dialog's own question is off because ShowDialog asks, or makes the backup,
				// after OK.
				Dialog.OverwritePrompt = false;
				string FilePath = this.MyPath.Text.Trim();
				string Folder = FilePath.Length > 0 ? Path.GetDirectoryName(FilePath) : null;
				Dialog.InitialDirectory = !string.IsNullOrEmpty(Folder) && Directory.Exists(Folder) ? Folder : this.MyArgs.GetStartDirectory();
				Dialog.FileName = Path.GetFileName(FilePath);
				if (Dialog.ShowDialog(this) != DialogResult.OK) { return; }
				this.MyPath.Text = Dialog.FileName;
				// When the picked filter differs from the current format, this raises
				// Format_Changed, which reapplies that format's extension to the chosen name.
				if (this.MyArgs.FormatList.Count > 0) { this.FormatIndex = Dialog.FilterIndex - 1; }
			}
		}
	}
}
