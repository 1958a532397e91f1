/*
 * Keeps one boxed value of a given TypeCode (Int32, another numeric type, or String) and mirrors
 * it in an embedded borderless TextBox drawn inside a TDDrawControl frame. Typed text is checked
 * on each change by TryParse and ChangingEvent, which only turns the text red. The value itself
 * changes through Commit, the step buttons or arrow keys, or the Value and SetValue setters, which
 * clamp with Limit and rewrite the text through UpdateText. The step strip on the right is Height
 * / 2 + 2 wide, and LayoutTextBox keeps the TextBox left of it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TDDraw;

namespace TDDrawUser
{
	/// <summary>
	/// Typed input field (Int32, Decimal or String) hosting a real TextBox, with optional step
	/// buttons on the right. Typing raises ChangingEvent, Enter or leaving the field commits the
	/// value (ValueEvent), the step buttons raise StepEvent while pressed and once more when released.
	/// </summary>
	public class TDValueControl : TDDrawControl
	{
		public delegate void ValueHandler(TDValueControl Sender, object Value);
		public delegate void ChangingHandler(TDValueControl Sender, object Value, ref bool Error);
		public delegate void StepHandler(bool Ended, TDValueControl Sender, object Value);
		public delegate void LostFocusHandler(bool NewValue, object Value);
		public delegate void PaintHandler();

		public event ValueHandler ValueEvent;
		public event ChangingHandler ChangingEvent;
		public event StepHandler StepEvent;
		public event LostFocusHandler LostFocusEvent;
		public event PaintHandler PaintEvent;

		private TextBox MyTextBox;
		private TypeCode MyType = TypeCode.Int32;
		/// <summary>
		/// Starts as boxed int 0 to match the default Int32 type. Values are kept boxed as the
		/// field's type so the object.Equals checks in Commit and DoStep compare like with like.
		/// </summary>
		private object MyValue = 0;
		private object MyMin;
		/// <summary>
		/// For String fields this holds the maximum length as an int, and Limit skips strings.
		/// </summary>
		private object MyMax;
		private object MyStep;
		private char[] MyInvalidChars;
		private bool MyStepVisible;
		private bool MyError;
		/// <summary>
		/// Set while UpdateText writes the TextBox, so TextBox_TextChanged ignores that
		/// programmatic change.
		/// </summary>
		private bool MyUpdating;
		/// <summary>
		/// 1 while the upper step button is held, -1 for the lower one and 0 for none. It selects
		/// the pressed fill colour and tells OnMouseUp to send the closing StepEvent.
		/// </summary>
		private int MyStepDirection;
		private uint MyBackColor = 0xFFFFFFFF;
		private uint MyBorderColor = 0xFF808080;
		private Padding MyBorderPadding = new Padding(1);
		private Padding MyTextPadding = new Padding(2);
		private TDDrawFont MyFont;

		public TDValueControl()
		{
			this.MyTextBox = new TextBox();
			this.MyTextBox.BorderStyle = BorderStyle.None;
			this.MyTextBox.TextChanged += this.TextBox_TextChanged;
			this.MyTextBox.KeyDown += this.TextBox_KeyDown;
			this.MyTextBox.Leave += this.TextBox_Leave;
			this.Controls.Add(this.MyTextBox);
			// Leaves 3 pixels above and below the TextBox's preferred height, and LayoutTextBox
			// centres it.
			this.Size = new Size(60, this.MyTextBox.PreferredHeight + 6);
			this.UpdateText();
		}

		/// <summary>Index of the field in its panel's ValueArray.</summary>
		public int Index { get; set; }

		/// <summary>With UsePressEnter only Enter commits; otherwise leaving the field commits too.</summary>
		public bool UsePressEnter { get; set; }

		/// <summary>A String value may be empty.</summary>
		public bool UseStringEmpty { get; set; }

		/// <summary>The current value, boxed as the field's type (int, decimal or string).</summary>
		public object Value
		{
			get { return this.MyValue; }
			set
			{
				this.MyValue = this.Limit(this.ToType(value));
				this.UpdateText();
			}
		}

		public new uint BackColor
		{
			get { return this.MyBackColor; }
			// Alpha is forced to 255 because a TextBox rejects transparent back colours, so
			// 0x00FFFFFF becomes opaque white.
			set { this.MyBackColor = value; this.MyTextBox.BackColor = Color.FromArgb((int)(value | 0xFF000000)); }
		}

		public uint BorderColor
		{
			get { return this.MyBorderColor; }
			set { this.MyBorderColor = value; }
		}

		public Padding BorderPadding
		{
			get { return this.MyBorderPadding; }
			set { this.MyBorderPadding = value; this.LayoutTextBox(); }
		}

		public Padding TextPadding
		{
			get { return this.MyTextPadding; }
			set { this.MyTextPadding = value; this.LayoutTextBox(); }
		}

		public new TDDrawFont Font
		{
			get { return this.MyFont; }
			set
			{
				this.MyFont = value;
				if (value != null)
				{
					this.MyTextBox.Font = new Font(value.Name, value.Size, value.Style, GraphicsUnit.Pixel);
				}
				this.LayoutTextBox();
			}
		}

		/// <summary>
		/// Sets type, value and limits. For String, Max is the maximum length and InvalidChars the
		/// characters refused; Step is the step of the step buttons (0 or null: none).
		/// </summary>
		public void SetValue(bool UpdatePaint, bool ReadOnly, bool SelectAll, TypeCode Type, object Value, object Min, object Max, object InvalidChars, object Step)
		{
			// MyType is set first because ToType converts Min, Step and Value to it.
			this.MyType = Type;
			this.MyMin = Min == null ? null : this.ToType(Min);
			this.MyMax = Max == null ? null : (Type == TypeCode.String ? Convert.ToInt32(Max) : this.ToType(Max));
			this.MyStep = Step == null ? null : this.ToType(Step);
			this.MyInvalidChars = InvalidChars is string ? ((string)InvalidChars).ToCharArray() : InvalidChars as char[];
			this.MyTextBox.ReadOnly = ReadOnly;
			// 32767 is the TextBox default, so only String fields with a Max get a shorter limit.
			this.MyTextBox.MaxLength = Type == TypeCode.String && this.MyMax != null ? (int)this.MyMax : 32767;
			if (Type == TypeCode.String)
			{
				// The first text also sets the width of the field.
				this.Width = TextRenderer.MeasureText((string)Value ?? string.Empty, this.MyTextBox.Font).Width + 12;
			}
			else if (this.MyMax != null)
			{
				// Width fits the longer of the Max and Min texts plus one digit and 12 pixels. For
				// example, Min -1000 with Max 99 measures "-10000", and the step strip is added
				// when it is visible.
				string Longest = Convert.ToString(this.MyMax);
				if (this.MyMin != null && Convert.ToString(this.MyMin).Length > Longest.Length)
				{
					Longest = Convert.ToString(this.MyMin);
				}
				this.Width = TextRenderer.MeasureText(Longest + "0", this.MyTextBox.Font).Width + 12 + (this.MyStepVisible ? this.Height / 2 + 2 : 0);
			}
			// A value outside Min..Max is stored as the nearer bound.
			this.MyValue = this.Limit(this.ToType(Value));
			if (SelectAll)
			{
				this.MyTextBox.SelectAll();
			}
			this.UpdateText();
			if (UpdatePaint)
			{
				this.UpdatePaint();
			}
		}

		/// <summary>Shows or hides the step buttons (the other buttons are not used by this field).</summary>
		public void SetButtonVisible(bool Step, bool Button2, bool Button3, bool Button4, bool Button5)
		{
			if (this.MyStepVisible != Step)
			{
				this.MyStepVisible = Step;
				// Toggling the strip grows or shrinks the field by Height / 2 + 2 (14 pixels at
				// height 24), so the text area keeps its width.
				this.Width = this.Width + (Step ? 1 : -1) * (this.Height / 2 + 2);
			}
			this.LayoutTextBox();
		}

		public void SetFocus()
		{
			this.MyTextBox.Focus();
			this.MyTextBox.SelectAll();
		}

		/// <summary>Focuses the field and puts the caret where the mouse was pressed.</summary>
		public void SetFocus(MouseEventArgs Args)
		{
			this.MyTextBox.Focus();
			if (Args != null)
			{
				// Y is fixed at 1 so only the horizontal position picks the character. Args.X is
				// shifted from this control's coordinates into the TextBox's.
				int CharIndex = this.MyTextBox.GetCharIndexFromPosition(new Point(Args.X - this.MyTextBox.Left, 1));
				this.MyTextBox.Select(CharIndex, 0);
			}
		}

		/// <summary>Messages from a hosting control: ChangeDevice (a device, or null to detach) and SetRectangle (a Rectangle).</summary>
		public void Message(TDDrawMessage Message, object Value)
		{
			switch (Message)
			{
				case TDDrawMessage.ChangeDevice:
					this.Visible = Value != null;
					break;
				case TDDrawMessage.SetRectangle:
					this.Bounds = (Rectangle)Value;
					break;
			}
		}

		/// <summary>Takes the typed text as the new value, as Enter does.</summary>
		public bool Commit()
		{
			object NewValue;
			if (!this.TryParse(this.MyTextBox.Text, out NewValue))
			{
				this.UpdateText();
				return false;
			}
			// ValueEvent fires only when the parsed value differs, so Enter on unchanged text
			// reports nothing.
			bool Changed = !object.Equals(NewValue, this.MyValue);
			this.MyValue = NewValue;
			this.UpdateText();
			if (Changed && this.ValueEvent != null)
			{
				this.ValueEvent(this, this.MyValue);
			}
			return Changed;
		}

		private object ToType(object Value)
		{
			if (Value == null)
			{
				// A null String value becomes an empty string, while a numeric null stays null and
				// passes through Limit.
				return this.MyType == TypeCode.String ? (object)string.Empty : null;
			}
			return Convert.ChangeType(Value, this.MyType);
		}

		private object Limit(object Value)
		{
			if (Value == null || this.MyType == TypeCode.String)
			{
				return Value;
			}
			IComparable Compare = (IComparable)Value;
			if (this.MyMin != null && Compare.CompareTo(this.MyMin) < 0)
			{
				return this.MyMin;
			}
			if (this.MyMax != null && Compare.CompareTo(this.MyMax) > 0)
			{
				return this.MyMax;
			}
			return Value;
		}

		private bool TryParse(string Text, out object Value)
		{
			Value = null;
			switch (this.MyType)
			{
				case TypeCode.String:
					if ((Text.Length == 0 && !this.UseStringEmpty) || (this.MyInvalidChars != null && Text.IndexOfAny(this.MyInvalidChars) >= 0))
					{
						return false;
					}
					Value = Text;
					return true;
				case TypeCode.Int32:
					int IntValue;
					if (!int.TryParse(Text, out IntValue))
					{
						return false;
					}
					Value = IntValue;
					break;
				default:
					decimal DecValue;
					if (!decimal.TryParse(Text, out DecValue))
					{
						return false;
					}
					// Other types are parsed as decimal and converted, so "2.7" gives 2.7 for
					// Double and is rounded for integer types such as Int64.
					Value = Convert.ChangeType(DecValue, this.MyType);
					break;
			}
			// Text is accepted only when it is already inside Min..Max. For example, 150 with Max
			// 100 is rejected rather than clamped.
			return object.Equals(this.Limit(Value), Value);
		}

		private void UpdateText()
		{
			this.MyUpdating = true;
			this.MyTextBox.Text = Convert.ToString(this.MyValue);
			this.MyUpdating = false;
			this.MyError = false;
			this.MyTextBox.ForeColor = Color.Black;
		}

		private void LayoutTextBox()
		{
			int Right = this.MyStepVisible ? this.Height / 2 + 2 : 0;
			int X = this.MyBorderPadding.Left + this.MyTextPadding.Left;
			// Centred vertically at its preferred height and narrowed by both paddings and the
			// step strip, with at least 1 pixel of width.
			int Y = Math.Max(0, (this.Height - this.MyTextBox.PreferredHeight) / 2);
			this.MyTextBox.SetBounds(X, Y, Math.Max(1, this.Width - X - this.MyBorderPadding.Right - this.MyTextPadding.Right - Right), this.MyTextBox.PreferredHeight);
		}

		private void DoStep(int Direction)
		{
			if (this.MyStep == null || this.MyType == TypeCode.String)
			{
				return;
			}
			// Steps in decimal, converts back and clamps. At a bound Limit returns the same value,
			// so nothing is raised.
			decimal Next = Convert.ToDecimal(this.MyValue) + Direction * Convert.ToDecimal(this.MyStep);
			object NewValue = this.Limit(Convert.ChangeType(Next, this.MyType));
			if (!object.Equals(NewValue, this.MyValue))
			{
				this.MyValue = NewValue;
				this.UpdateText();
				if (this.StepEvent != null)
				{
					this.StepEvent(false, this, this.MyValue);
				}
			}
		}

		private void TextBox_TextChanged(object Sender, EventArgs Args)
		{
			if (this.MyUpdating)
			{
				return;
			}
			object NewValue;
			bool Error = !this.TryParse(this.MyTextBox.Text, out NewValue);
			if (!Error && this.ChangingEvent != null)
			{
				// A handler can set Error to reject text that parsed; it is not called for text
				// TryParse already refused.
				this.ChangingEvent(this, NewValue, ref Error);
			}
			if (this.MyError != Error)
			{
				this.MyError = Error;
				this.MyTextBox.ForeColor = Error ? Color.Red : Color.Black;
			}
		}

		private void TextBox_KeyDown(object Sender, KeyEventArgs Args)
		{
			if (Args.KeyCode == Keys.Enter)
			{
				Args.Handled = true;
				Args.SuppressKeyPress = true;
				this.Commit();
			}
			else if (Args.KeyCode == Keys.Escape)
			{
				this.UpdateText();
			}
			else if (this.MyStepVisible && (Args.KeyCode == Keys.Up || Args.KeyCode == Keys.Down))
			{
				// An arrow key acts as press and release together: DoStep sends StepEvent(false)
				// if the value moved, then StepEvent(true) follows even at a bound.
				this.DoStep(Args.KeyCode == Keys.Up ? 1 : -1);
				if (this.StepEvent != null)
				{
					this.StepEvent(true, this, this.MyValue);
				}
			}
		}

		private void TextBox_Leave(object Sender, EventArgs Args)
		{
			bool NewValue = false;
			if (!this.UsePressEnter)
			{
				object Parsed;
				// Text that parses but was marked red by ChangingEvent does not count as a new
				// value.
				NewValue = this.TryParse(this.MyTextBox.Text, out Parsed) && this.MyError == false;
				if (NewValue && this.LostFocusEvent == null)
				{
					this.Commit();
				}
				else if (NewValue)
				{
					// With a LostFocusEvent handler the value is stored without Commit, so
					// ValueEvent is skipped. With UsePressEnter the handler gets false and the old
					// value.
					this.MyValue = Parsed;
				}
			}
			if (this.LostFocusEvent != null)
			{
				this.LostFocusEvent(NewValue, this.MyValue);
			}
		}

		protected override void OnResize()
		{
			this.LayoutTextBox();
		}

		protected override void OnPaint()
		{
			int W = this.Width;
			int H = this.Height;
			this.FillBackground(this.Enabled ? this.MyBackColor : 0xFFF0F0F0);
			this.DrawRectangle(0, 0, W, H, this.MyError ? 0xFFFF0000 : this.MyBorderColor);
			if (this.MyStepVisible)
			{
				// S is the strip width; the upper half steps up and the lower half steps down,
				// matching OnMouseDown.
				int S = H / 2 + 2;
				int X = W - S;
				this.FillRectangle(X, 1, S - 1, H - 2, this.MyStepDirection == 0 ? 0xFFE8E8E8 : 0xFFC8E6C8);
				this.DrawRectangle(X, 0, S, H / 2, 0xFFB0B0B0);
				this.DrawRectangle(X, H / 2, S, H - H / 2, 0xFFB0B0B0);
				int CX = X + S / 2;
				// Each arrow is rows of 1, 3 and 5 pixels centred on CX, pointing up in the top
				// half and down in the bottom half.
				for (int i = 0; i < 3; i++)
				{
					this.FillRectangle(CX - i, H / 4 - 1 + i, i * 2 + 1, 1, 0xFF404040);
					this.FillRectangle(CX - i, H * 3 / 4 + 1 - i, i * 2 + 1, 1, 0xFF404040);
				}
			}
			if (this.PaintEvent != null)
			{
				this.PaintEvent();
			}
		}

		protected override void OnMouseDown(MouseButtons Button)
		{
			if (Button != MouseButtons.Left || !this.MyStepVisible || !this.Enabled)
			{
				return;
			}
			Point Location = this.PointToClient(Control.MousePosition);
			// Only presses inside the right-hand strip count, and Y < Height / 2 steps up.
			if (Location.X >= this.Width - (this.Height / 2 + 2))
			{
				this.MyStepDirection = Location.Y < this.Height / 2 ? 1 : -1;
				this.DoStep(this.MyStepDirection);
				this.UpdatePaint();
			}
		}

		protected override void OnMouseUp(MouseButtons Button)
		{
			// Sends the closing StepEvent only after a press that hit the strip.
			if (this.MyStepDirection != 0)
			{
				this.MyStepDirection = 0;
				this.UpdatePaint();
				if (this.StepEvent != null)
				{
					this.StepEvent(true, this, this.MyValue);
				}
			}
		}

		protected override void OnEnabledChanged(EventArgs Args)
		{
			base.OnEnabledChanged(Args);
			this.MyTextBox.Enabled = this.Enabled;
		}
	}
}
