using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace TDDrawUser
{
	/// <summary>
	/// Shows one section of a help file. A help file is plain text: a line "[Name]" starts the
	/// section Name, lines starting with "#" are comments. The file is looked up beside the
	/// program, in its module folder first.
	/// </summary>
	public class TDHelpReaderWindow : Form
	{
		/// <summary>
		/// Replaces the modal loop when set (tests): gets the prepared window, returns the user's answer.
		/// </summary>
		public static Func<TDHelpReaderWindow, DialogResult> ModalHandler;

		private TextBox MyText;

		public TDHelpReaderWindow(string Title, string Text)
		{
			this.Text = Title;
			this.ShowInTaskbar = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ClientSize = new Size(520, 400);

			this.MyText = new TextBox();
			this.MyText.Multiline = true;
			this.MyText.ReadOnly = true;
			this.MyText.ScrollBars = ScrollBars.Vertical;
			this.MyText.Bounds = new Rectangle(10, 10, 500, 342);
			this.MyText.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.MyText.Text = Text;
			this.Controls.Add(this.MyText);

			Button Close = new Button();
			Close.Text = "OK";
			Close.DialogResult = DialogResult.OK;
			Close.Bounds = new Rectangle(430, 362, 80, 28);
			Close.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.Controls.Add(Close);
			this.AcceptButton = Close;
			this.CancelButton = Close;
		}

		/// <summary>
		/// Shows the section of the module's help file; a null or unknown section shows the whole file.
		/// </summary>
		public static void ShowDialog(string Module, string FileName, string Section)
		{
			string Text;
			string FilePath = GetFilePath(Module, FileName);
			if (FilePath == null)
			{
				Text = "The help file " + FileName + " was not found.";
			}
			else
			{
				Text = GetSectionText(File.ReadAllLines(FilePath), Section);
			}
			using (TDHelpReaderWindow Window = new TDHelpReaderWindow(Module + " - " + (Section ?? FileName), Text))
			{
				if (ModalHandler != null) { ModalHandler(Window); }
				else { Window.ShowDialog(); }
			}
		}

		private static string GetFilePath(string Module, string FileName)
		{
			List<string> Folders = new List<string>();
			Folders.Add(AppDomain.CurrentDomain.BaseDirectory);
			string Folder = Path.GetDirectoryName(typeof(TDHelpReaderWindow).Assembly.Location);
			if (!string.IsNullOrEmpty(Folder)) { Folders.Add(Folder); }
			foreach (string Item in Folders)
			{
				string[] PathArray = new string[]
				{
					Path.Combine(Path.Combine(Item, Module ?? string.Empty), FileName),
					Path.Combine(Item, FileName),
					Path.Combine(Path.Combine(Item, "TDDrawUser"), FileName)
				};
				foreach (string FilePath in PathArray)
				{
					if (File.Exists(FilePath)) { return FilePath; }
				}
			}
			return null;
		}

		/// <summary>The lines of the section (without its header), or of the whole file.</summary>
		private static string GetSectionText(string[] Lines, string Section)
		{
			List<string> All = new List<string>();
			List<string> Found = null;
			bool Inside = false;
			foreach (string Line in Lines)
			{
				if (Line.StartsWith("#")) { continue; }
				string Trim = Line.Trim();
				if (Trim.StartsWith("[") && Trim.EndsWith("]"))
				{
					Inside = Section != null && string.Equals(Trim.Substring(1, Trim.Length - 2), Section, StringComparison.OrdinalIgnoreCase);
					if (Inside) { Found = new List<string>(); }
					continue;
				}
				All.Add(Line);
				if (Inside) { Found.Add(Line); }
			}
			List<string> Result = Found ?? All;
			return string.Join(Environment.NewLine, Result.ToArray()).Trim();
		}
	}
}
