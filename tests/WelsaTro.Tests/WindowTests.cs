/*
 * Tests that run the window's parts the way the program does: language tables written as XML and
 * read back, the settings file, the first start with a file, tool-bar tips, Help on the command
 * line, and command-line parsing. Much of what they touch is static and shared across tests, such
 * as the language file path, global settings, the modal handlers and the pending tip. Each test
 * that changes such state saves it first and restores it, or deletes its temporary files, in a
 * finally block.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using TDDraw;
using TDDrawUser;
using WelsaTro;
using Xunit;

namespace WelsaTro.Tests
{
	public class WindowTests
	{
		[Fact]
		public void LanguageTablesAreSavedAsXmlAndReadBack()
		{
			// The random name keeps parallel or repeated runs from sharing a file.
			string FilePath = Path.Combine(Path.GetTempPath(), "WelsaTroLanguage-" + Guid.NewGuid().ToString("N") + ".xml");
			// The current language is process-wide, so it is saved here and put back in finally.
			string Before = WelsaTroLanguage.TwoLetterISOLanguageName;
			TDMultiLanguage.FilePath = FilePath;
			try
			{
				// The same calls as Run with MultiLanguage=Save.
				TDMultiLanguage.SaveBeginXml("de,en", "en");
				TDMultiLanguage.SaveModule(typeof(TDDrawControlLanguage));
				TDMultiLanguage.SaveModule(typeof(TDFileThumbnailLanguage));
				TDMultiLanguage.SaveModule(typeof(TDMediaPlayer.TDMediaLanguage));
				TDMultiLanguage.SaveModule(typeof(WelsaTroLanguage));
				TDMultiLanguage.SaveEndXml();
				// Saving every module must not switch the current language.
				Assert.Equal(Before, WelsaTroLanguage.TwoLetterISOLanguageName);

				XmlDocument Document = new XmlDocument();
				Document.Load(FilePath);
				// Each SaveModule call writes one Module node, four in all.
				Assert.Equal(4, Document.SelectNodes("/MultiLanguage/Module").Count);
				// The module is found by its full type name, and index 0 of the table holds the
				// window title.
				XmlNode Title = Document.SelectSingleNode("/MultiLanguage/Module[@Name='WelsaTro.WelsaTroLanguage']/Table[@Name='PicturePaintWindowText']/Text[@Index='0']");
				Assert.Equal("Bildbearbeitung", Title.SelectSingleNode("Value[@ISO='de']").InnerText);
				// With the language set to English, the table gives the English text to compare
				// with the file's en value.
				WelsaTroLanguage.TwoLetterISOLanguageName = "en";
				Assert.Equal(WelsaTroLanguage.PicturePaintWindowText[0], Title.SelectSingleNode("Value[@ISO='en']").InnerText);

				// A changed text in the file reaches the table on load.
				Title.SelectSingleNode("Value[@ISO='de']").InnerText = "Bild (aus Datei)";
				Document.Save(FilePath);
				// Loading follows the same begin, module, end order as saving, and loading with de
				// also makes de the current language.
				Assert.True(TDMultiLanguage.LoadBeginXml());
				TDMultiLanguage.LoadModule(typeof(WelsaTroLanguage), "de");
				TDMultiLanguage.LoadEndXml();
				Assert.Equal("de", WelsaTroLanguage.TwoLetterISOLanguageName);
				Assert.Equal("Bild (aus Datei)", WelsaTroLanguage.PicturePaintWindowText[0]);
			}
			finally
			{
				WelsaTroLanguage.TwoLetterISOLanguageName = Before;
				TDMultiLanguage.FilePath = null;
				File.Delete(FilePath);
			}
		}

		[Fact]
		public void SettingsSurviveSaveAndLoad()
		{
			string FilePath = TDGlobalSetting.FilePath;
			// SaveValues writes the real settings file, so its bytes are kept. Null means none
			// existed, and finally then deletes the file.
			byte[] Backup = File.Exists(FilePath) ? File.ReadAllBytes(FilePath) : null;
			try
			{
				TDSetting Setting = TDSetting.GetModuleAlways("WindowTests");
				Setting.SetInt32("WindowWidth", 777);
				// The value holds an equals sign and a line break, so the round trip shows that
				// such characters survive.
				Setting.SetString("FilePath", "a=b\nc");
				TDGlobalSetting.SaveValues();
				// Both values are changed in memory so that, after LoadValues, they can only have
				// come from the file.
				Setting.SetInt32("WindowWidth", 1);
				Setting.SetString("FilePath", null);
				TDGlobalSetting.LoadValues();
				// 777 lies inside 100..16000 and comes back. The next check raises the lower bound
				// to 800, which 777 misses, so the default 500 is returned.
				Assert.Equal(777, Setting.GetInt32("WindowWidth", 100, 16000, 500));
				Assert.Equal("a=b\nc", Setting.GetString("FilePath", null));
				// Out of its range the default comes back.
				Assert.Equal(500, Setting.GetInt32("WindowWidth", 800, 16000, 500));
			}
			finally
			{
				if (Backup != null)
				{
					File.WriteAllBytes(FilePath, Backup);
				}
				else
				{
					File.Delete(FilePath);
				}
			}
		}

		[Fact]
		public void FirstStartWithAFileShowsTheInfoWindowAndThenTakesTheMouse()
		{
			string FilePath = Path.Combine(Path.GetTempPath(), "first-" + Guid.NewGuid().ToString("N") + ".png");
			// A real PNG, so the command line names a file that can be loaded.
			File.WriteAllBytes(FilePath, new TDDrawImage(8, 6, 0xFFFFFFFF).ToArrayImage(System.Drawing.Imaging.ImageFormat.Png));
			bool ShowWindow = TDGlobalSetting.ShowWindow;
			int Shown = 0;
			// The handler stands in for the modal info window. It counts the calls and answers OK,
			// as if the window had been closed.
			TDMainInfoWindow.ModalHandler = Info => { Shown++; return DialogResult.OK; };
			WelsaTroWindow Window = new WelsaTroWindow(false);
			try
			{
				// No Setting.txt yet: the first start with a file runs modally until the info window is closed.
				TDGlobalSetting.ShowWindow = true;
				// Argument index 1 skips the program name, as on a real start.
				TestWindow.Call(Window, "Install", new TDCommandLine(new string[] { "WelsaTro.exe", FilePath }, 1));
				Assert.True(Window.WindowUser.Device.UseModal);
				Window.WindowUser.Show();
				// Pumping messages lets Show run the info window once. Only after that is the
				// window no longer modal.
				Application.DoEvents();
				Assert.Equal(1, Shown);
				Assert.False(Window.WindowUser.Device.UseModal);
			}
			finally
			{
				Window.WindowUser.Dispose();
				TDMainInfoWindow.ModalHandler = null;
				TDGlobalSetting.ShowWindow = ShowWindow;
				File.Delete(FilePath);
			}
		}

		[Fact]
		public void ToolBarButtonShowsItsTipAndLeavingHidesIt()
		{
			// Static is included because the pending tip is a static field of TDTipWindow.
			const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic;
			TestWindow Window = new TestWindow();
			TDMainFrameControl Frame = Window.Get<TDMainFrameControl>("MyMainControl");
			Rectangle Rect = Window.ToolRect(WelsaTroControl.Display_Setting);
			FieldInfo Pending = typeof(TDTipWindow).GetField("MyItem", Any);

			// The point lies inside the button, at its middle and on its bottom row.
			TestWindow.Mouse(Frame, "OnMouseMove", MouseButtons.None, Rect.X + Rect.Width / 2, Rect.Bottom - 1);
			TDTipItem Tip = (TDTipItem)Pending.GetValue(null);
			Assert.Equal(WelsaTroLanguage.PicturePaintWindowText[4], Tip.Text);
			// The tip is placed at the button's top-left corner in screen coordinates, not at the
			// mouse.
			Assert.Equal(Frame.PointToScreen(Rect.Location), Tip.ScreenPoint);
			typeof(Control).GetMethod("OnMouseLeave", Any).Invoke(Frame, new object[] { EventArgs.Empty });
			Assert.Null(Pending.GetValue(null));
		}

		[Fact]
		public void TipLeavesTheFocusWhereItWasAndAPressHidesIt()
		{
			// A real, shown form is needed for Focused to mean anything.
			using (Form Owner = new Form())
			{
				TextBox Box = new TextBox();
				TDButtonControl Button = new TDButtonControl(true, "Play", 2);
				Button.Bounds = new Rectangle(0, 40, 60, 24);
				Button.TipText = "Play the music";
				Owner.Controls.Add(Box);
				Owner.Controls.Add(Button);
				Owner.Show();
				Box.Focus();
				Application.DoEvents();

				// The tip is shown with no delay and then hidden. The text box must keep its focus
				// through both.
				TDTipWindow.ShowTip(new TDTipItem { Text = "Tip" }, 0);
				Application.DoEvents();
				TDTipWindow.HideTip();
				Application.DoEvents();
				Assert.True(Box.Focused);

				// A press on a button cancels its pending tip, as the press may open a modal window.
				FieldInfo Pending = typeof(TDTipWindow).GetField("MyItem", BindingFlags.Static | BindingFlags.NonPublic);
				// Hovering the button queues a tip from its TipText.
				TestWindow.Mouse(Button, "OnMouseMove", MouseButtons.None, 5, 5);
				Assert.NotNull(Pending.GetValue(null));
				TestWindow.Mouse(Button, "OnMouseDown", MouseButtons.Left, 5, 5);
				Assert.Null(Pending.GetValue(null));
			}
		}

		/// <summary>Mono's copy of the process's command line, which Environment.GetCommandLineArgs reads.</summary>
		[DllImport("__Internal")]
		private static extern int mono_runtime_set_main_args(int Count, string[] Arguments);

		[Fact]
		public void HelpOnTheCommandLineShowsTheUsageAndNotTheEditor()
		{
			string[] Before = Environment.GetCommandLineArgs();
			string Usage = null;
			bool EditorRan = false;
			// The handler stands in for the help window and captures the text of its first text
			// box.
			TDHelpMessageWindow.ModalHandler = Window => { Usage = TestWindow.FindText<TextBox>(Window, Text => true); return DialogResult.OK; };
			// Run reads Environment.GetCommandLineArgs, so the runtime's own copy of the arguments
			// is replaced.
			mono_runtime_set_main_args(2, new string[] { "WelsaTro.exe", "Help" });
			// Had the editor started, its message loop would end at the guard's first tick.
			using (Timer Guard = new Timer())
			{
				Guard.Interval = 1;
				Guard.Tick += delegate { EditorRan = true; Application.ExitThread(); };
				Guard.Start();
				try
				{
					// With Help, Run should return after the usage window without starting a
					// message loop, the only place the guard's tick could run.
					WelsaTroWindow.Run();
				}
				finally
				{
					// Restored even if Run throws, so later tests see the real arguments.
					mono_runtime_set_main_args(Before.Length, Before);
					TDHelpMessageWindow.ModalHandler = null;
				}
			}
			Assert.Contains("Help", Usage);
			Assert.False(EditorRan);
		}

		[Fact]
		public void CommandLineReadsValuesSwitchesAndFile()
		{
			// Index 1 makes parsing start after the program name.
			TDCommandLine Command = new TDCommandLine(new string[] { "WelsaTro.exe", "MultiLanguage=Save", "-Help", "Project.ppp" }, 1);
			Assert.Equal("Save", Command.GetValueString("MultiLanguage", null));
			// A dash marks a switch: it is present but carries no value.
			Assert.True(Command.ContainsValue("Help"));
			Assert.Null(Command.GetValueString("Help", null));
			Assert.Equal("de", Command.GetValueString("Language", "de"));
			// A bare file name is resolved against the current directory.
			Assert.Equal(Path.GetFullPath("Project.ppp"), Command.FilePath);
		}
	}
}
