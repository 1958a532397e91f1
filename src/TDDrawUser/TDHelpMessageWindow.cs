using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace TDDrawUser
{
	/// <summary>
	/// The command-line usage window (the program started with "Help"). Set the properties, call
	/// Install to build the text, then Show, which returns when the window is closed.
	/// </summary>
	public class TDHelpMessageWindow
	{
		/// <summary>
		/// Replaces the modal loop when set (tests): gets the prepared window, returns the user's answer.
		/// </summary>
		public static Func<Form, DialogResult> ModalHandler;

		/// <summary>The program takes a file path as its first argument.</summary>
		public bool UseFilePath;
		/// <summary>The file types the program opens, for example ".ppp .tdp".</summary>
		public string FileExtension;
		/// <summary>An example file name.</summary>
		public string FileName;
		/// <summary>The usage text, built by Install.</summary>
		public string Text;

		/// <summary>Builds the usage text from the properties.</summary>
		public void Install()
		{
			string Program = Path.GetFileName(Application.ExecutablePath);
			StringBuilder Builder = new StringBuilder();
			string NewLine = Environment.NewLine;
			Builder.Append("Usage:").Append(NewLine).Append(NewLine);
			Builder.Append("  ").Append(Program);
			if (this.UseFilePath) { Builder.Append(" [file]"); }
			Builder.Append(" [Help] [MultiLanguage=Save|<language>]").Append(NewLine).Append(NewLine);
			if (this.UseFilePath)
			{
				Builder.Append("  file").Append(NewLine);
				Builder.Append("      Opens the file at start.");
				if (!string.IsNullOrEmpty(this.FileExtension)) { Builder.Append(" File types: ").Append(this.FileExtension); }
				Builder.Append(NewLine);
				if (!string.IsNullOrEmpty(this.FileName))
				{
					Builder.Append("      Example: ").Append(Program).Append(" \"").Append(this.FileName).Append('"').Append(NewLine);
				}
			}
			Builder.Append("  Help").Append(NewLine);
			Builder.Append("      Shows this window.").Append(NewLine);
			Builder.Append("  MultiLanguage=Save").Append(NewLine);
			Builder.Append("      Writes the language tables as XML and exits.").Append(NewLine);
			Builder.Append("  MultiLanguage=de, MultiLanguage=en").Append(NewLine);
			Builder.Append("      Starts with that language.").Append(NewLine);
			this.Text = Builder.ToString();
		}

		/// <summary>Shows the usage text and returns when the window is closed.</summary>
		public void Show()
		{
			if (this.Text == null) { this.Install(); }
			using (Form Window = new Form())
			{
				Window.Text = Application.ProductName;
				Window.FormBorderStyle = FormBorderStyle.FixedDialog;
				Window.MaximizeBox = false;
				Window.MinimizeBox = false;
				Window.StartPosition = FormStartPosition.CenterScreen;
				Window.ClientSize = new Size(560, 300);
				TextBox Box = new TextBox();
				Box.Multiline = true;
				Box.ReadOnly = true;
				Box.ScrollBars = ScrollBars.Vertical;
				Box.Font = new Font(FontFamily.GenericMonospace, 9f);
				Box.Bounds = new Rectangle(10, 10, 540, 242);
				Box.Text = this.Text;
				Window.Controls.Add(Box);
				Button Close = new Button();
				Close.Text = "OK";
				Close.DialogResult = DialogResult.OK;
				Close.Bounds = new Rectangle(470, 262, 80, 28);
				Window.Controls.Add(Close);
				Window.AcceptButton = Close;
				Window.CancelButton = Close;
				if (ModalHandler != null) { ModalHandler(Window); }
				else { Window.ShowDialog(); }
			}
		}
	}
}
