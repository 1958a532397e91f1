/*
 * Shows a fixed-size modal dialog whose only content is a read-only multiline text, built once in
 * the constructor by GetInfoText from the program name, the entry assembly's version, the optional
 * id and the registered file types. The static ShowDialog creates the window, hands it to
 * ModalHandler when one is set or else runs the real modal loop, and disposes it afterwards.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace TDDrawUser
{
	/// <summary>
	/// The program info window: name, version, id and the file types the program opens.
	/// </summary>
	public class TDMainInfoWindow : Form
	{
		/// <summary>
		/// Replaces the modal loop when set (tests): gets the prepared window, returns the user's answer.
		/// </summary>
		public static Func<TDMainInfoWindow, DialogResult> ModalHandler;

		private TextBox MyText;

		public TDMainInfoWindow(TDMainInfoArgs Args)
		{
			this.Text = "Info";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ClientSize = new Size(480, 300);

			this.MyText = new TextBox();
			this.MyText.Multiline = true;
			this.MyText.ReadOnly = true;
			this.MyText.ScrollBars = ScrollBars.Vertical;
			this.MyText.Bounds = new Rectangle(10, 10, 460, 242);
			this.MyText.Text = GetInfoText(Args);
			this.Controls.Add(this.MyText);

			Button Close = new Button();
			Close.Text = "OK";
			Close.DialogResult = DialogResult.OK;
			Close.Bounds = new Rectangle(390, 262, 80, 28);
			this.Controls.Add(Close);
			this.AcceptButton = Close;
			// The single OK button is both accept and cancel button, so Enter and Escape both
			// close the dialog with DialogResult.OK.
			this.CancelButton = Close;
		}

		public static void ShowDialog(TDMainInfoArgs Args)
		{
			using (TDMainInfoWindow Window = new TDMainInfoWindow(Args))
			{
				if (ModalHandler != null) { ModalHandler(Window); }
				else { Window.ShowDialog(); }
			}
		}

		private static string GetInfoText(TDMainInfoArgs Args)
		{
			string NewLine = Environment.NewLine;
			StringBuilder Builder = new StringBuilder();
			// GetEntryAssembly can return null, for example when the process was started from
			// unmanaged code, so the library's own assembly supplies name and version instead.
			Assembly Program = Assembly.GetEntryAssembly() ?? typeof(TDMainInfoWindow).Assembly;
			// A missing or empty program name falls back to the assembly name, so the first line
			// is never just the version.
			string Name = Args != null && !string.IsNullOrEmpty(Args.ProgramName) ? Args.ProgramName : Program.GetName().Name;
			Builder.Append(Name).Append("  ").Append(Program.GetName().Version).Append(NewLine);
			if (Args != null && !string.IsNullOrEmpty(Args.ProgramID)) { Builder.Append("ID: ").Append(Args.ProgramID).Append(NewLine); }
			if (Args != null && Args.Extensions.Count > 0)
			{
				Builder.Append(NewLine).Append("File types:").Append(NewLine);
				// The three lists are read by the same index; AddFileExtension keeps them the same
				// length. Example: ".ppp", name "Picture", empty description gives the line "
				// .ppp  Picture" with no " - " part.
				for (int i = 0; i < Args.Extensions.Count; i++)
				{
					Builder.Append("  ").Append(Args.Extensions[i]).Append("  ").Append(Args.ExtensionNames[i]);
					if (!string.IsNullOrEmpty(Args.ExtensionDescriptions[i])) { Builder.Append(" - ").Append(Args.ExtensionDescriptions[i]); }
					Builder.Append(NewLine);
				}
			}
			return Builder.ToString();
		}
	}
}
