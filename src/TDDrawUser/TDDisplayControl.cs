/*
 * Lays out a side panel by moving a cursor (MyLineX, MyLineY) through the protected Add… calls,
 * which must come in top-to-bottom order. AddGroup records the group's top, the following calls
 * place controls and advance the cursor, and AddGroupEnd or AddGroupBottom sizes the group from
 * that top. AddLine starts a line object, the …Line calls fill it, and AddLineEnd places it like a
 * single control. Each created control is stored by index in its array and wired to an overridable
 * handler. The Set…/Get… helpers later reach controls through those arrays and repaint on request.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TDDraw;

namespace TDDrawUser
{
	/// <summary>
	/// Side panel built row by row, top to bottom, through the Add… calls: groups (AddGroup …
	/// AddGroupEnd), lines of controls (AddLine … AddLineEnd) and single controls. The controls are
	/// kept in the Button/Value/Slider/Checked/Image/Label arrays by index, and the user's actions
	/// reach the overridable handlers (Button_ClickEvent, Value_ValueEvent, …).
	/// </summary>
	public class TDDisplayControl : TDScrollControl
	{
		/// <summary>
		/// Holds every placed control and the groups. It is resized on each size change to at least
		/// the laid-out height.
		/// </summary>
		private TDPanelControl MyPanel;
		private TDGroupControl MyGroup;
		private TDPanelLineControl MyLine;
		/// <summary>
		/// Top of the open group, so that AddGroupEnd or AddGroupBottom can size the group down to
		/// the current row.
		/// </summary>
		private int MyGroupY;
		/// <summary>
		/// Next control's left edge. MyLineY is the next row's top; after a row ends it is that
		/// row's bottom.
		/// </summary>
		private int MyLineX;
		private int MyLineY;
		/// <summary>
		/// Furthest right edge reached by the cursor. MinimumSize takes its width from it.
		/// </summary>
		private int MyMaxWidth;
		private Padding MyControlPadding;

		/// <summary>Texts of the panel by language index.</summary>
		protected string[] Language;
		/// <summary>Symbol strip of the buttons and images, cells of SymbolSize side by side.</summary>
		protected TDDrawImage SymbolImage;
		protected Size SymbolSize;

		/// <summary>
		/// This class never creates these arrays. A derived panel must size each one for the
		/// indexes it uses before calling the Add… methods that store into it.
		/// </summary>
		protected TDButtonControl[] ButtonArray;
		protected TDValueControl[] ValueArray;
		protected TDSliderBarControl[] SliderArray;
		protected TDCheckedControl[] CheckedArray;
		protected TDImageControl[] ImageArray;
		protected TDLabelControl[] LabelArray;

		public TDDisplayControl()
		{
			this.MyPanel = new TDPanelControl();
			this.Controls.Add(this.MyPanel);
			this.MyChildList.Add(this.MyPanel);
		}

		/// <summary>Space around each row of controls inside a group.</summary>
		public Padding ControlPadding
		{
			get { return this.MyControlPadding; }
			set { this.MyControlPadding = value; }
		}

		/// <summary>Least size showing every control: the widest row and the height of all rows.</summary>
		public new Size MinimumSize
		{
			// E.g. widest row edge 180, padding rights 4 and 6 give width 190. The height is the
			// last row's bottom plus Padding.Bottom.
			get { return new Size(this.MyMaxWidth + this.MyControlPadding.Right + this.Padding.Right, this.MyLineY + this.Padding.Bottom); }
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			// The panel is as wide as the client area but never shorter than the laid-out rows.
			this.MyPanel.SetBounds(0, 0, this.ClientSize.Width, Math.Max(this.ClientSize.Height, this.MinimumSize.Height));
		}

		// Building

		private string GetText(string Text, int LanguageIndex)
		{
			// Without a language table or with a negative index the literal text is used.
			// Otherwise the text comes from Language by index.
			return LanguageIndex < 0 || this.Language == null ? Text : this.Language[LanguageIndex];
		}

		private void UpdateMaxWidth()
		{
			if (this.MyMaxWidth < this.MyLineX)
			{
				this.MyMaxWidth = this.MyLineX;
			}
		}

		private int LineLeft
		{
			// Left edge of a row inside a group, where the cursor returns after each row ends.
			get { return this.Padding.Left + this.MyControlPadding.Left; }
		}

		/// <summary>Places Control at the cursor and moves the cursor right (UseEnd: to the next row).</summary>
		private void Place(bool UseBegin, bool UseEnd, bool UseSize, int DistanceX, int DistanceY, Control Control, Size Size)
		{
			if (UseBegin)
			{
				// Only the first control of a row adds the top padding, so controls later in the
				// same row stay level.
				this.MyLineY += this.MyControlPadding.Top;
			}
			this.MyLineY += DistanceY;
			this.MyLineX += DistanceX;
			if (UseSize)
			{
				// The UseSize path passes a right margin and a height instead of a full size.
				this.MyPanel.AddControl(true, this.Padding.Right + this.MyControlPadding.Right, Control, new Point(this.MyLineX, this.MyLineY), Size.Height);
			}
			else
			{
				this.MyPanel.AddControl(true, Control, new Point(this.MyLineX, this.MyLineY), Size);
			}
			// Advances past the control so the next one in the row sits to its right.
			this.MyLineX += Size.Width;
			this.UpdateMaxWidth();
			if (UseEnd)
			{
				// UseEnd returns to the row's left edge and moves below this control's height.
				this.MyLineX = this.LineLeft;
				this.MyLineY += Size.Height;
			}
		}

		/// <summary>Opens a group; with UseBottom its rows start below the title, otherwise beside it.</summary>
		protected void AddGroup(bool UseBottom, int Index, string Text, string TipText, int LanguageIndex, int TipLanguageIndex)
		{
			// The first group starts at the top padding instead of at 0.
			if (this.MyLineY < this.Padding.Top)
			{
				this.MyLineY = this.Padding.Top;
			}
			this.MyGroup = new TDGroupControl(true, this.MyControlPadding.Left, this.GetText(Text, LanguageIndex), this.GetText(TipText, TipLanguageIndex), TDDrawColorStyle.All, 0xFFC0E0C0);
			this.MyGroup.ClickEvent += this.Group_ClickEvent;
			this.MyGroup.Index = Index;
			this.MyGroup.TextColor = 0xFF004000;
			// Records the group's top now; its height is only known when the group is closed.
			this.MyGroupY = this.MyLineY;
			if (UseBottom)
			{
				this.MyLineX = this.LineLeft;
				// Rows start under the title: the group's starting height minus its bottom border
				// padding.
				this.MyLineY += this.MyGroup.Height - this.MyGroup.BorderPadding.Bottom;
			}
			else
			{
				// Rows start to the right of the group's title, below its top border padding.
				this.MyLineX = this.Padding.Left + this.MyGroup.Width + this.MyControlPadding.Left;
				this.MyLineY += this.MyGroup.BorderPadding.Top;
			}
			this.UpdateMaxWidth();
		}

		/// <summary>Closes the group, sized from its top to the last row; DistanceY is left before the next one.</summary>
		protected void AddGroupEnd(int DistanceY)
		{
			// Adds the bottom padding, then the group spans from its recorded top to here, e.g.
			// top 10, cursor 120 gives height 110.
			this.MyLineY += this.MyControlPadding.Bottom;
			this.MyGroup.Height = this.MyLineY - this.MyGroupY;
			this.MyPanel.AddControl(true, this.Padding.Right, this.MyGroup, new Point(this.Padding.Left, this.MyGroupY), this.MyGroup.Height);
			// DistanceY is added after the group is placed, leaving a gap before the next group.
			this.MyLineY += DistanceY;
		}

		/// <summary>Closes the last group, which grows with the panel down to its bottom.</summary>
		protected void AddGroupBottom()
		{
			// Same height as AddGroupEnd, but the group is anchored to the bottom too, so it
			// stretches with the panel. The cursor is not moved afterwards.
			this.MyLineY += this.MyControlPadding.Bottom;
			this.MyGroup.Height = this.MyLineY - this.MyGroupY;
			this.MyPanel.AddControl(true, TDHorizontalAlignment.Left, TDVerticalAlignment.Top, TDHorizontalAlignment.Right, TDVerticalAlignment.Bottom,
				this.Padding.Left, this.MyGroupY, this.Padding.Right, this.Padding.Bottom, this.MyGroup, this.MyGroup.Size);
		}

		/// <summary>Starts a line; the …Line calls add to it until AddLineEnd.</summary>
		protected void AddLine(int DistanceX = 0)
		{
			// Replaces any earlier line object. The …Line calls add to whichever line AddLine
			// created last.
			this.MyLine = new TDPanelLineControl();
			this.MyLineX += DistanceX;
		}

		/// <summary>Places the line, stretched to the right edge; UseBegin adds the top padding, UseEnd moves to the next row.</summary>
		protected void AddLineEnd(bool UseBegin, bool UseEnd)
		{
			// The line is placed at the cursor with UseSize set and no extra offset.
			this.Place(UseBegin, UseEnd, true, 0, 0, this.MyLine, this.MyLine.Size);
		}

		protected void AddControl(bool UseBegin, bool UseEnd, bool UseSize, int DistanceX, int DistanceY, Control Control, Size Size)
		{
			this.Place(UseBegin, UseEnd, UseSize, DistanceX, DistanceY, Control, Size);
		}

		/// <summary>Like AddControl, but the control grows with the panel down to its bottom.</summary>
		protected void AddControlBottom(bool UseBegin, bool UseEnd, bool UseSize, int DistanceX, int DistanceY, Control Control, Size Size)
		{
			// Follows Place step by step, but anchors the control to the panel's bottom with the
			// bottom paddings as margin.
			if (UseBegin)
			{
				this.MyLineY += this.MyControlPadding.Top;
			}
			this.MyLineY += DistanceY;
			this.MyLineX += DistanceX;
			// The right edge is anchored only when UseSize is set; otherwise the width stays
			// fixed.
			this.MyPanel.AddControl(true, TDHorizontalAlignment.Left, TDVerticalAlignment.Top, UseSize ? TDHorizontalAlignment.Right : TDHorizontalAlignment.None, TDVerticalAlignment.Bottom,
				this.MyLineX, this.MyLineY, this.Padding.Right + this.MyControlPadding.Right, this.Padding.Bottom + this.MyControlPadding.Bottom, Control, Size);
			this.MyLineX += Size.Width;
			this.UpdateMaxWidth();
			if (UseEnd)
			{
				this.MyLineX = this.LineLeft;
				this.MyLineY += Size.Height;
			}
		}

		private TDButtonControl NewButton(TDButtonControl Button, int Index, string TipText, int TipLanguageIndex)
		{
			// Storing at Index replaces any earlier entry. The earlier button stays placed and
			// keeps its handler.
			Button.TipText = this.GetText(TipText, TipLanguageIndex);
			Button.ClickEvent += this.Button_ClickEvent;
			Button.Index = Index;
			this.ButtonArray[Index] = Button;
			return Button;
		}

		private TDButtonControl NewButtonColor(bool UseAlpha, int Index, uint Color, string TipText, int TipLanguageIndex)
		{
			TDButtonControl Button = this.NewButton(new TDButtonControl(true, Color, 0xFFF4F4F4, 0xFF808080), Index, TipText, TipLanguageIndex);
			// Leaves 4 px around the symbol on each side, e.g. a 16×16 symbol gives a 24×24
			// button.
			Button.Size = new Size(this.SymbolSize.Width + 8, this.SymbolSize.Height + 8);
			Button.ShowAlpha = UseAlpha;
			return Button;
		}

		private TDImageControl NewImage(int Index, int SymbolIndex, string TipText, int TipLanguageIndex)
		{
			// The image is as tall as a button, the symbol height plus 8.
			TDImageControl Image = new TDImageControl(true, TDDrawMode.Middle, 1, this.SymbolSize.Height + 8, this.GetText(TipText, TipLanguageIndex));
			Image.ImageStrip = this.SymbolImage;
			Image.ImageSize = this.SymbolSize;
			Image.ImageIndex = SymbolIndex;
			this.ImageArray[Index] = Image;
			return Image;
		}

		private TDValueControl NewValue(int Index, TypeCode Type, object Value, object Min, object Max, object InvalidChars, object Step, bool UseStep)
		{
			TDValueControl NewControl = new TDValueControl();
			NewControl.ValueEvent += this.Value_ValueEvent;
			NewControl.ChangingEvent += this.Value_ChangingEvent;
			NewControl.StepEvent += this.Value_StepEvent;
			NewControl.Index = Index;
			// The step buttons show only when UseStep is set.
			NewControl.SetButtonVisible(UseStep, false, false, false, false);
			NewControl.SetValue(false, false, false, Type, Value, Min, Max, InvalidChars, Step);
			NewControl.UsePressEnter = false;
			this.ValueArray[Index] = NewControl;
			return NewControl;
		}

		protected void AddButtonImage(bool UseBegin, bool UseEnd, int DistanceX, int DistanceY, int Index, int SymbolIndex, string TipText, int TipLanguageIndex)
		{
			TDButtonControl Button = this.NewButton(new TDButtonControl(true, this.SymbolImage, this.SymbolSize, SymbolIndex), Index, TipText, TipLanguageIndex);
			this.Place(UseBegin, UseEnd, false, DistanceX, DistanceY, Button, Button.Size);
		}

		protected void AddButtonImageLine(int DistanceX, int Index, int SymbolIndex, string TipText, int TipLanguageIndex)
		{
			TDButtonControl Button = this.NewButton(new TDButtonControl(true, this.SymbolImage, this.SymbolSize, SymbolIndex), Index, TipText, TipLanguageIndex);
			this.MyLine.AddControl(false, DistanceX, Button, Button.Width);
		}

		protected void AddButtonColorAlpha(bool UseBegin, bool UseEnd, int DistanceX, int DistanceY, int Index, uint Color, string TipText, int TipLanguageIndex)
		{
			TDButtonControl Button = this.NewButtonColor(true, Index, Color, TipText, TipLanguageIndex);
			this.Place(UseBegin, UseEnd, false, DistanceX, DistanceY, Button, Button.Size);
		}

		protected void AddButtonColorAlphaLine(int DistanceX, int Index, uint Color, string TipText, int TipLanguageIndex)
		{
			TDButtonControl Button = this.NewButtonColor(true, Index, Color, TipText, TipLanguageIndex);
			this.MyLine.AddControl(false, DistanceX, Button, Button.Width);
		}

		protected void AddButtonColorLine(int DistanceX, int Index, uint Color, string TipText, int TipLanguageIndex)
		{
			TDButtonControl Button = this.NewButtonColor(false, Index, Color, TipText, TipLanguageIndex);
			this.MyLine.AddControl(false, DistanceX, Button, Button.Width);
		}

		protected void AddImage(bool UseBegin, bool UseEnd, int DistanceX, int DistanceY, int Index, int SymbolIndex, string TipText, int TipLanguageIndex)
		{
			TDImageControl Image = this.NewImage(Index, SymbolIndex, TipText, TipLanguageIndex);
			this.Place(UseBegin, UseEnd, false, DistanceX, DistanceY, Image, Image.Size);
		}

		protected void AddImageLine(int DistanceX, int Index, int SymbolIndex, string TipText, int TipLanguageIndex)
		{
			TDImageControl Image = this.NewImage(Index, SymbolIndex, TipText, TipLanguageIndex);
			this.MyLine.AddControl(false, DistanceX, Image, Image.Width);
		}

		protected void AddValueInt32(bool UseBegin, bool UseEnd, bool UseSize, bool UseStep, int DistanceX, int DistanceY, int Index, int Value, int Min, int Max)
		{
			// Int32 fields step by 1 when stepping is on, otherwise the step is 0.
			TDValueControl Control = this.NewValue(Index, TypeCode.Int32, Value, Min, Max, null, UseStep ? 1 : 0, UseStep);
			this.Place(UseBegin, UseEnd, UseSize, DistanceX, DistanceY, Control, Control.Size);
		}

		protected void AddValueInt32Line(bool UseSize, bool UseStep, int DistanceX, int Index, int Value, int Min, int Max)
		{
			TDValueControl Control = this.NewValue(Index, TypeCode.Int32, Value, Min, Max, null, UseStep ? 1 : 0, UseStep);
			this.MyLine.AddControl(UseSize, DistanceX, Control, Control.Width);
		}

		protected void AddValueDecimalLine(bool UseSize, bool UseStep, int DistanceX, int Index, decimal Value, decimal Min, decimal Max, decimal Step)
		{
			TDValueControl Control = this.NewValue(Index, TypeCode.Decimal, Value, Min, Max, null, Step, UseStep);
			this.MyLine.AddControl(UseSize, DistanceX, Control, Control.Width);
		}

		/// <summary>Text field; Text sets its width, TextLength its maximum length, InvalidChars the characters refused.</summary>
		protected void AddValueTextLine(bool UseSize, bool UseEmpty, int DistanceX, int Index, string Text, int TextLength, string InvalidChars = null)
		{
			// A text field passes no minimum, and TextLength travels in the maximum slot.
			TDValueControl Control = this.NewValue(Index, TypeCode.String, Text, null, TextLength, InvalidChars, null, false);
			Control.UseStringEmpty = UseEmpty;
			this.MyLine.AddControl(UseSize, DistanceX, Control, Control.Width);
		}

		protected void AddSliderLine(bool UseSize, int DistanceX, int Index, int Value, int Min, int Max, int Width, string TipText, int TipLanguageIndex)
		{
			TDSliderBarControl Slider = new TDSliderBarControl(Value, Min, Max, Width);
			Slider.TipText = this.GetText(TipText, TipLanguageIndex);
			Slider.Index = Index;
			Slider.ChangingEvent += this.SliderBar_ChangingEvent;
			Slider.ChangedEvent += this.SliderBar_ChangedEvent;
			this.SliderArray[Index] = Slider;
			this.MyLine.AddControl(UseSize, DistanceX, Slider, Slider.Width);
		}

		protected void AddChecked(bool UseBegin, bool UseEnd, bool Checked, int DistanceX, int DistanceY, int Index, string Text, string TipText, int LanguageIndex, int TipLanguageIndex)
		{
			TDCheckedControl Control = new TDCheckedControl(true, Checked, this.GetText(Text, LanguageIndex), this.GetText(TipText, TipLanguageIndex));
			Control.Index = Index;
			Control.ChangedEvent += this.Checked_Changed;
			this.CheckedArray[Index] = Control;
			this.Place(UseBegin, UseEnd, false, DistanceX, DistanceY, Control, Control.Size);
		}

		protected void AddLabelLine(bool UseSize, int DistanceX, int Index, string Text)
		{
			this.AddLabelLine(UseSize, DistanceX, Index, Text, null, -1, -1);
		}

		protected void AddLabelLine(bool UseSize, int DistanceX, int Index, string Text, string TipText, int LanguageIndex, int TipLanguageIndex)
		{
			TDLabelControl Label = new TDLabelControl(true, TDControlStyle.Back | TDControlStyle.Text, this.GetText(Text, LanguageIndex), this.GetText(TipText, TipLanguageIndex));
			this.LabelArray[Index] = Label;
			this.MyLine.AddControl(UseSize, DistanceX, Label, Label.Width);
		}

		// Buttons

		protected void SetButtonEnabled(bool UpdatePaint, int Index, bool Enabled)
		{
			this.ButtonArray[Index].Enabled = Enabled;
			// Repaints only this control, and only when UpdatePaint is set.
			this.Repaint(UpdatePaint, this.ButtonArray[Index]);
		}

		protected void SetButtonEnabled(bool UpdatePaint, int[] Indexes, bool Enabled)
		{
			foreach (int Index in Indexes)
			{
				this.SetButtonEnabled(UpdatePaint, Index, Enabled);
			}
		}

		protected bool IsButtonEnabled(int Index)
		{
			return this.ButtonArray[Index].Enabled;
		}

		/// <summary>True when the button already has the Enabled state.</summary>
		protected bool IsButtonEnabled(int Index, bool Enabled)
		{
			return this.ButtonArray[Index].Enabled == Enabled;
		}

		protected void SetButtonSelected(bool UpdatePaint, int Index, bool Selected)
		{
			this.ButtonArray[Index].Selected = Selected;
			this.Repaint(UpdatePaint, this.ButtonArray[Index]);
		}

		protected void SetButtonSelected(bool UpdatePaint, int[] Indexes, bool Selected)
		{
			foreach (int Index in Indexes)
			{
				this.SetButtonSelected(UpdatePaint, Index, Selected);
			}
		}

		/// <summary>Sets the button's Enabled and Selected states.</summary>
		protected void SetButtonSelected(bool UpdatePaint, int Index, bool Enabled, bool Selected)
		{
			this.ButtonArray[Index].Enabled = Enabled;
			this.SetButtonSelected(UpdatePaint, Index, Selected);
		}

		/// <summary>Sets the colour button's Enabled state and its colour (alpha included).</summary>
		protected void SetButtonSelected(bool UpdatePaint, int Index, bool Enabled, uint Color)
		{
			this.ButtonArray[Index].Enabled = Enabled;
			// The top byte is the alpha, e.g. 0x80FF0000 gives 0x80. The full colour is then set
			// and repainted.
			this.ButtonArray[Index].Alpha = (byte)(Color >> 24);
			this.SetButtonColor(UpdatePaint, Index, Color);
		}

		protected bool IsButtonSelected(int Index)
		{
			return this.ButtonArray[Index].Selected;
		}

		protected bool GetButtonSelected(int Index)
		{
			return this.ButtonArray[Index].Selected;
		}

		/// <summary>When the button's Selected state is Selected, gives it Color and returns true.</summary>
		protected bool IsButtonSelected(bool UpdatePaint, int Index, bool Selected, uint Color)
		{
			// The colour is changed only when the state matches. The return value tells the caller
			// whether it did.
			if (this.ButtonArray[Index].Selected != Selected)
			{
				return false;
			}
			this.SetButtonColor(UpdatePaint, Index, Color);
			return true;
		}

		protected void SetButtonColor(bool UpdatePaint, int Index, uint Color)
		{
			this.ButtonArray[Index].ButtonColor = Color;
			this.Repaint(UpdatePaint, this.ButtonArray[Index]);
		}

		protected uint GetButtonColor(int Index)
		{
			return this.ButtonArray[Index].ButtonColor;
		}

		protected byte GetButtonAlpha(int Index)
		{
			return this.ButtonArray[Index].Alpha;
		}

		protected void SetButtonAlpha(bool UpdatePaint, int Index, bool ShowAlpha, byte Alpha)
		{
			this.ButtonArray[Index].ShowAlpha = ShowAlpha;
			this.ButtonArray[Index].Alpha = Alpha;
			this.Repaint(UpdatePaint, this.ButtonArray[Index]);
		}

		protected void SetButtonShowAlpha(bool UpdatePaint, int Index, bool ShowAlpha)
		{
			this.ButtonArray[Index].ShowAlpha = ShowAlpha;
			this.Repaint(UpdatePaint, this.ButtonArray[Index]);
		}

		// Values

		protected int GetValueInt32(int Index)
		{
			// Convert.ToInt32 rounds a decimal field's value to the nearest integer, ties to even.
			return Convert.ToInt32(this.ValueArray[Index].Value);
		}

		protected void SetValueObject(bool UpdatePaint, int Index, object Value)
		{
			this.ValueArray[Index].Value = Value;
			this.Repaint(UpdatePaint, this.ValueArray[Index]);
		}

		protected void SetValueEnabled(bool UpdatePaint, int Index, bool Enabled)
		{
			this.ValueArray[Index].Enabled = Enabled;
			this.Repaint(UpdatePaint, this.ValueArray[Index]);
		}

		protected void SetValueEnabled(bool UpdatePaint, int[] Indexes, bool Enabled)
		{
			foreach (int Index in Indexes)
			{
				this.SetValueEnabled(UpdatePaint, Index, Enabled);
			}
		}

		protected void SetValueEnabled(bool UpdatePaint, int Index, bool Enabled, object Value)
		{
			// The value is set before the Enabled update so that the single repaint shows both.
			this.ValueArray[Index].Value = Value;
			this.SetValueEnabled(UpdatePaint, Index, Enabled);
		}

		/// <summary>True when the field already has the Enabled state.</summary>
		protected bool IsValueEnabled(int Index, bool Enabled)
		{
			return this.ValueArray[Index].Enabled == Enabled;
		}

		// Sliders, images, labels, checked boxes

		protected void SetSliderEnabled(bool UpdatePaint, int Index, bool Enabled)
		{
			this.SliderArray[Index].Enabled = Enabled;
			this.Repaint(UpdatePaint, this.SliderArray[Index]);
		}

		protected void SetSliderValue(bool UpdatePaint, int Index, int Value)
		{
			this.SliderArray[Index].Value = Value;
			this.Repaint(UpdatePaint, this.SliderArray[Index]);
		}

		protected void SetSliderValue(bool UpdatePaint, int Index, bool Enabled, int Value)
		{
			this.SliderArray[Index].Enabled = Enabled;
			this.SetSliderValue(UpdatePaint, Index, Value);
		}

		protected int GetSliderValue(int Index)
		{
			return this.SliderArray[Index].Value;
		}

		protected void SetImageEnabled(bool UpdatePaint, int Index, bool Enabled)
		{
			this.ImageArray[Index].Enabled = Enabled;
			this.Repaint(UpdatePaint, this.ImageArray[Index]);
		}

		protected void SetLabelText(bool UpdatePaint, int Index, string Text, string TipText)
		{
			this.LabelArray[Index].Text = Text;
			this.LabelArray[Index].TipText = TipText;
			this.Repaint(UpdatePaint, this.LabelArray[Index]);
		}

		protected void SetLabelText(bool UpdatePaint, int Index, bool Enabled, string Text, string TipText)
		{
			this.LabelArray[Index].Enabled = Enabled;
			this.SetLabelText(UpdatePaint, Index, Text, TipText);
		}

		protected void SetLabelEnabled(bool UpdatePaint, int Index, bool Enabled)
		{
			this.LabelArray[Index].Enabled = Enabled;
			this.Repaint(UpdatePaint, this.LabelArray[Index]);
		}

		protected void SetLabelEnabled(bool UpdatePaint, int Index, bool Enabled, string Text)
		{
			this.LabelArray[Index].Text = Text;
			this.SetLabelEnabled(UpdatePaint, Index, Enabled);
		}

		protected void SetCheckedState(bool UpdatePaint, int Index, bool Checked)
		{
			this.CheckedArray[Index].Checked = Checked;
			this.Repaint(UpdatePaint, this.CheckedArray[Index]);
		}

		private void Repaint(bool UpdatePaint, TDDrawControl Control)
		{
			if (UpdatePaint)
			{
				Control.UpdatePaint();
			}
		}

		// Colours

		protected static uint GetColorUFromARGB(int A, int R, int G, int B)
		{
			return TDDrawSurface.GetColorUFromARGB(A, R, G, B);
		}

		/// <summary>The colour made opaque.</summary>
		protected uint GetColorS(uint Color)
		{
			// Forces the alpha byte to 0xFF, e.g. 0x40112233 becomes 0xFF112233.
			return Color | 0xFF000000;
		}

		/// <summary>Count colours running evenly from Begin to End, both included.</summary>
		protected uint[] CreateLiniearColor(int Count, uint Begin, uint End)
		{
			// A Count of 0 gives an empty array. Each of the four bytes, alpha included, is
			// interpolated on its own.
			uint[] Colors = new uint[Count];
			for (int i = 0; i < Count; i++)
			{
				uint Color = 0;
				for (int Shift = 0; Shift < 32; Shift += 8)
				{
					int From = (int)((Begin >> Shift) & 0xFF);
					int To = (int)((End >> Shift) & 0xFF);
					// E.g. Count 3, a channel going from 0 to 255: middle entry 0 + 255 * 1 / 2 =
					// 127. Count 1 takes Begin, avoiding a division by zero.
					int Value = Count == 1 ? From : From + (To - From) * i / (Count - 1);
					Color |= (uint)Value << Shift;
				}
				Colors[i] = Color;
			}
			return Colors;
		}

		// Handlers the panels override

		protected virtual void Button_ClickEvent(TDButtonControl Sender) { }
		/// <summary>
		/// Empty by default. A derived panel overrides only the ones it needs; the Add… methods
		/// attach them to each new control.
		/// </summary>
		protected virtual void Checked_Changed(TDCheckedControl Sender, bool Checked) { }
		protected virtual void Group_ClickEvent(TDGroupControl Sender) { }
		protected virtual void SliderBar_ChangedEvent(TDSliderBarControl Sender, int Value) { }
		protected virtual void SliderBar_ChangingEvent(TDSliderBarControl Sender, int Value) { }
		protected virtual void Value_ChangingEvent(TDValueControl Sender, object Value, ref bool Error) { }
		protected virtual void Value_StepEvent(bool Ended, TDValueControl Sender, object Value) { }
		protected virtual void Value_ValueEvent(TDValueControl Sender, object Value) { }
	}
}
