using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using TDDrawUser;
using WelsaTro;

namespace WelsaTro.Tests
{
	/// <summary>
	/// The standalone main window as Run builds it, with its private parts and jobs reached by
	/// reflection, so tests join the classes the way the program does.
	/// </summary>
	internal sealed class TestWindow
	{
		private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
		public readonly WelsaTroWindow Window = new WelsaTroWindow(false);

		/// <summary>The window as Run leaves it when the command line names no file.</summary>
		public TestWindow()
		{
			Call(this.Window, "SetEmpty");
		}

		public T Get<T>(string Field)
		{
			return (T)typeof(WelsaTroWindow).GetField(Field, Any).GetValue(this.Window);
		}

		public WelsaTroControl Picture
		{
			get { return this.Get<WelsaTroControl>("MyPicture"); }
		}

		/// <summary>Opens a file the way a path on the command line does.</summary>
		public bool Load(string FilePath)
		{
			return (bool)Call(this.Window, "LoadPaintItem", FilePath);
		}

		/// <summary>Where the tool-bar button with the given ID stands in the main frame.</summary>
		public Rectangle ToolRect(int ID)
		{
			TDMainFrameControl Frame = this.Get<TDMainFrameControl>("MyMainControl");
			TDMainToolItem Item = ((List<TDMainToolItem>)typeof(TDMainFrameControl).GetField("MyToolList", Any).GetValue(Frame)).Find(Tool => Tool.ID == ID);
			return (Rectangle)typeof(TDMainToolItem).GetProperty("Rect", Any).GetValue(Item);
		}

		/// <summary>Clicks the tool-bar button with the given ID, as the mouse does.</summary>
		public void ClickTool(int ID)
		{
			TDMainFrameControl Frame = this.Get<TDMainFrameControl>("MyMainControl");
			Rectangle Rect = this.ToolRect(ID);
			Mouse(Frame, "OnMouseMove", MouseButtons.None, Rect.X + 2, Rect.Y + 2);
			Mouse(Frame, "OnMouseDown", MouseButtons.Left, Rect.X + 2, Rect.Y + 2);
			Mouse(Frame, "OnMouseUp", MouseButtons.Left, Rect.X + 2, Rect.Y + 2);
		}

		/// <summary>Sends a real WinForms mouse event through the protected OnMouseXxx(MouseEventArgs).</summary>
		public static void Mouse(Control Control, string Name, MouseButtons Button, int X, int Y)
		{
			MethodInfo Method = typeof(Control).GetMethod(Name, BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(MouseEventArgs) }, null);
			Method.Invoke(Control, new object[] { new MouseEventArgs(Button, Button == MouseButtons.None ? 0 : 1, X, Y, 0) });
		}

		/// <summary>The text of the first control of type T inside Parent whose text passes Match.</summary>
		public static string FindText<T>(Control Parent, Predicate<string> Match) where T : Control
		{
			foreach (Control Child in Parent.Controls)
			{
				if (Child is T && Match(Child.Text)) return Child.Text;
				string Text = FindText<T>(Child, Match);
				if (Text != null) return Text;
			}
			return null;
		}

		public static List<T> FindAll<T>(Control Parent) where T : Control
		{
			List<T> List = new List<T>();
			foreach (Control Child in Parent.Controls)
			{
				if (Child is T)
				{
					List.Add((T)Child);
				}
				List.AddRange(FindAll<T>(Child));
			}
			return List;
		}

		/// <summary>What the control shows on screen: its buffer as the WinForms Paint draws it.</summary>
		public static Bitmap Shown(Control Control)
		{
			Bitmap Bitmap = new Bitmap(Math.Max(1, Control.Width), Math.Max(1, Control.Height));
			using (Graphics Graphics = Graphics.FromImage(Bitmap))
			{
				typeof(Control).GetMethod("OnPaint", BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(PaintEventArgs) }, null)
					.Invoke(Control, new object[] { new PaintEventArgs(Graphics, new Rectangle(Point.Empty, Bitmap.Size)) });
			}
			return Bitmap;
		}

		public static object Call(object Target, string Method, params object[] Args)
		{
			// Overloads are told apart by the argument types; a null argument needs a single method.
			MethodInfo Info = Array.IndexOf(Args, null) >= 0 ? Target.GetType().GetMethod(Method, Any)
				: Target.GetType().GetMethod(Method, Any, null, Array.ConvertAll(Args, Arg => Arg.GetType()), null);
			return Info.Invoke(Target, Args);
		}
	}
}
