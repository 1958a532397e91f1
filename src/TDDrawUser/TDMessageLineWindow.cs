using System;
using System.Windows.Forms;

namespace TDDrawUser
{
	/// <summary>
	/// Short messages to the user: one line of message, optionally a detail line below it.
	/// </summary>
	public static class TDMessageLineWindow
	{
		/// <summary>
		/// Replaces the message box when set (tests): gets the text, caption, buttons and icon and
		/// returns the user's answer.
		/// </summary>
		public static Func<string, string, MessageBoxButtons, MessageBoxIcon, DialogResult> ModalHandler;

		public static void ShowInformation(string Message, string Detail = null)
		{
			Show(Message, Detail, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		public static void ShowError(string Message, string Detail = null)
		{
			Show(Message, Detail, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>Asks a yes/no question; DialogResult.Yes or DialogResult.No.</summary>
		public static DialogResult ShowQuestion(string Message, string Detail = null)
		{
			return Show(Message, Detail, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
		}

		/// <summary>The message, and the detail on its own line below when there is one.</summary>
		private static string GetText(string Message, string Detail)
		{
			if (string.IsNullOrEmpty(Detail)) { return Message ?? string.Empty; }
			return (Message ?? string.Empty) + Environment.NewLine + Environment.NewLine + Detail;
		}

		private static DialogResult Show(string Message, string Detail, MessageBoxButtons Buttons, MessageBoxIcon Icon)
		{
			string Text = GetText(Message, Detail);
			string Caption = Application.ProductName;
			if (ModalHandler != null) { return ModalHandler(Text, Caption, Buttons, Icon); }
			return MessageBox.Show(Text, Caption, Buttons, Icon);
		}
	}
}
