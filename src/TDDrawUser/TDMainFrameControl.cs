using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TDDraw;

namespace TDDrawUser
{
	/// <summary>
	/// The frame of a main window: a tool bar across the top (program image, tool buttons, and the
	/// Help and Close fields on the right), below it the splitter control (the current side panel,
	/// scrollable when smaller than its content), a draggable splitter bar, and the main control.
	/// </summary>
	public class TDMainFrameControl : TDDrawControl
	{
		#region Delegate

		public delegate void ClickHandle(bool Down, TDWindowFieldType FieldType);

		public delegate void ToolClickHandle(bool Down, TDMainToolItem Item, int ID);

		public delegate void FrameHandle();

		/// <summary>Help, Close (and Apply) fields, on press (Down) and on release.</summary>
		public event ClickHandle ClickEvent;

		/// <summary>A tool button, on press (Down) and on release.</summary>
		public event ToolClickHandle ToolClickEvent;

		/// <summary>The window has closed.</summary>
		public event FrameHandle CloseEvent;

		/// <summary>The window is shown for the first time.</summary>
		public event FrameHandle OpenEvent;
		#endregion

		#region Variable

		private const int Field_None = -1;

		private const int Field_Help = -2;

		private const int Field_Close = -3;

		private const int Field_Apply = -4;

		private const int Field_Spliter = -5;

		private bool MyUseButtonHelp;

		private bool MyUseButtonClose;

		private bool MyUseSpliter;

		private bool MyUseButtonApply;

		private bool MyUseButtonMinimum;

		private bool MyCancelClose;

		private bool MyClosing;

		private bool MyOpened;

		private Form MyForm;

		private List<TDMainToolItem> MyToolList = new List<TDMainToolItem>();

		private TDDrawImage MyToolImage;

		private Size MyToolImageSize;

		private TDDrawImage MyMainImage;

		private TDDrawMode MyMainImageMode;

		private TDMainInfoArgs MyInfoArgs = new TDMainInfoArgs();

		private TDDrawFont MyFont;

		private bool MyUseToolTip;

		private Control MyMainControl;

		private Control MySpliterControl;

		private Panel MySpliterHost;

		private int MySpliterSize;

		private Size MySpliterMinimumSize;

		private int MyScrollSpliterMaxX;

		private int MyScrollSpliterMaxY;

		private int MyHoverIndex = Field_None;

		private int MyDownIndex = Field_None;

		private int MyDragX;

		private int MyDragSize;

		private Rectangle MyHelpRect;

		private Rectangle MyCloseRect;

		private Rectangle MyApplyRect;

		private Rectangle MySpliterRect;

		private int MyPadding;

		private int MyGap;

		private int MyBarWidth;
		#endregion

		#region Main

		/// <summary>
		/// UseButtonHelp and UseButtonClose show those fields; UseSpliter shows the splitter control
		/// and bar; UseToolTip shows the tool buttons' tip texts; SpliterSize is the unscaled start
		/// width of the splitter control.
		/// </summary>
		public TDMainFrameControl(bool UseButtonHelp, bool UseButtonClose, bool UseSpliter, bool UseToolTip, int SpliterSize)
		{
			this.MyUseButtonHelp = UseButtonHelp;
			this.MyUseButtonClose = UseButtonClose;
			this.MyUseSpliter = UseSpliter;
			this.MySpliterSize = TDGlobalSetting.ZoomInt32(SpliterSize);
			this.MyPadding = TDGlobalSetting.ZoomInt32(4);
			this.MyGap = TDGlobalSetting.ZoomInt32(12);
			this.MyBarWidth = TDGlobalSetting.ZoomInt32(6);
			this.MyToolImageSize = TDGlobalSetting.ZoomSize(20, 20);
			this.MyMainImageMode = TDDrawMode.Image;
			this.MyFont = TDDrawFont.MenuFont;
			this.MyUseToolTip = UseToolTip;
			this.MySpliterHost = new Panel();
			this.MySpliterHost.AutoScroll = true;
			this.MySpliterHost.Visible = UseSpliter;
			this.Controls.Add(this.MySpliterHost);
			this.MinimumSize = TDGlobalSetting.ZoomSize(640, 480);
		}
		#endregion

		#region Property

		public bool UseButtonApply
		{
			get
			{
				return this.MyUseButtonApply;
			}
			set
			{
				this.MyUseButtonApply = value;
			}
		}

		/// <summary>Whether the window offers a minimize button.</summary>
		public bool UseButtonMinimum
		{
			get
			{
				return this.MyUseButtonMinimum;
			}
			set
			{
				this.MyUseButtonMinimum = value;
				if (this.MyForm != null)
				{
					this.MyForm.MinimizeBox = value;
				}
			}
		}

		/// <summary>Set by a Close click or close handler to keep the window open.</summary>
		public bool CancelClose
		{
			get
			{
				return this.MyCancelClose;
			}
			set
			{
				this.MyCancelClose = value;
			}
		}

		/// <summary>Strip of tool symbols, ToolImageSize each, side by side.</summary>
		public TDDrawImage ToolImage
		{
			get
			{
				return this.MyToolImage;
			}
			set
			{
				this.MyToolImage = value;
			}
		}

		public Size ToolImageSize
		{
			get
			{
				return this.MyToolImageSize;
			}
			set
			{
				this.MyToolImageSize = value;
				this.LayoutFrame();
			}
		}

		/// <summary>The program image at the left of the tool bar.</summary>
		public TDDrawImage MainImage
		{
			get
			{
				return this.MyMainImage;
			}
			set
			{
				this.MyMainImage = value;
				this.LayoutFrame();
			}
		}

		public TDDrawMode MainImageMode
		{
			get
			{
				return this.MyMainImageMode;
			}
			set
			{
				this.MyMainImageMode = value;
			}
		}

		/// <summary>Program and file type information for the program info window.</summary>
		public TDMainInfoArgs InfoArgs
		{
			get
			{
				return this.MyInfoArgs;
			}
		}

		/// <summary>The control right of the splitter (the picture).</summary>
		public Control MainControl
		{
			get
			{
				return this.MyMainControl;
			}
			set
			{
				if (this.MyMainControl == value)
				{
					return;
				}
				if (this.MyMainControl != null)
				{
					this.Controls.Remove(this.MyMainControl);
				}
				this.MyMainControl = value;
				if (value != null)
				{
					this.Controls.Add(value);
				}
				this.LayoutFrame();
			}
		}

		/// <summary>The control left of the splitter bar (the current side panel).</summary>
		public Control SpliterControl
		{
			get
			{
				return this.MySpliterControl;
			}
			set
			{
				if (this.MySpliterControl == value)
				{
					return;
				}
				if (this.MySpliterControl != null)
				{
					this.MySpliterHost.Controls.Remove(this.MySpliterControl);
					this.MyChildList.Remove(this.MySpliterControl as TDDrawControl);
				}
				this.MySpliterControl = value;
				if (value != null)
				{
					value.Location = Point.Empty;
					this.MySpliterHost.Controls.Add(value);
					if (value is TDDrawControl) this.MyChildList.Add((TDDrawControl)value);
				}
				this.LayoutFrame();
			}
		}

		/// <summary>The smallest splitter control; its width bounds the splitter size.</summary>
		public Size SpliterMinimumSize
		{
			get
			{
				return this.MySpliterMinimumSize;
			}
			set
			{
				this.MySpliterMinimumSize = value;
				this.LayoutFrame();
			}
		}

		/// <summary>The splitter control's content width; a narrower splitter scrolls.</summary>
		public int ScrollSpliterMaxX
		{
			get
			{
				return this.MyScrollSpliterMaxX;
			}
			set
			{
				this.MyScrollSpliterMaxX = value;
				this.LayoutFrame();
			}
		}

		public int ScrollSpliterMaxY
		{
			get
			{
				return this.MyScrollSpliterMaxY;
			}
			set
			{
				this.MyScrollSpliterMaxY = value;
				this.LayoutFrame();
			}
		}

		private int ToolBarHeight
		{
			get
			{
				int Height;
				Height = this.MyToolImageSize.Height + this.MyPadding * 4;
				if (this.MyMainImage != null)
				{
					Height = Math.Max(Height, this.MyMainImage.Height + this.MyPadding * 2);
				}
				return Height;
			}
		}
		#endregion

		#region Tool

		/// <summary>A button of Group: selecting it unselects the others of the group.</summary>
		public TDMainToolItem AddToolImageGroupButton(int ID, int Symbol, int Group, string TipText)
		{
			return this.AddTool(new TDMainToolItem(this, false, true, false, ID, Symbol, Math.Max(1, Group), null, 0, TipText));
		}

		/// <summary>An image button; with UseToggle each click flips its Select.</summary>
		public TDMainToolItem AddToolImageButton(bool Enabled, bool UseToggle, int ID, int Symbol, string TipText)
		{
			return this.AddTool(new TDMainToolItem(this, false, Enabled, UseToggle, ID, Symbol, 0, null, 0, TipText));
		}

		/// <summary>An image button with Text in TextColor beside the symbol.</summary>
		public TDMainToolItem AddToolImageTextButton(bool Enabled, bool UseToggle, int ID, int Symbol, string Text, uint TextColor, string TipText)
		{
			return this.AddTool(new TDMainToolItem(this, false, Enabled, UseToggle, ID, Symbol, 0, Text, TextColor, TipText));
		}

		/// <summary>A gap between tool buttons.</summary>
		public TDMainToolItem AddToolEmpty()
		{
			return this.AddTool(new TDMainToolItem(this, true, false, false, -1, 0, 0, null, 0, null));
		}

		private TDMainToolItem AddTool(TDMainToolItem Item)
		{
			this.MyToolList.Add(Item);
			this.LayoutFrame();
			return Item;
		}

		/// <summary>Selects the button ID of Group and unselects the rest of the group.</summary>
		public void SelectGroupButton(int ID, int Group)
		{
			foreach (TDMainToolItem Item in this.MyToolList)
			{
				if (Item.Group == Group && Item.ID == ID)
				{
					Item.Select = true;
				}
			}
			this.UpdateToolClip();
		}

		internal void UnselectGroup(TDMainToolItem Selected)
		{
			foreach (TDMainToolItem Item in this.MyToolList)
			{
				if (Item != Selected && Item.Group == Selected.Group)
				{
					Item.Select = false;
				}
			}
		}

		/// <summary>Shows the tool bar as it is now.</summary>
		public void UpdateToolClip()
		{
			this.UpdatePaint();
		}
		#endregion

		#region Spliter

		/// <summary>The splitter control's width.</summary>
		public int GetSpliterSize()
		{
			return this.MySpliterSize;
		}

		/// <summary>Sets the splitter control's width (kept between its minimum and the main control's room); with UsePaint redraws now.</summary>
		public void SetSpliterSize(bool UsePaint, int Size)
		{
			this.MySpliterSize = Size;
			this.LayoutFrame();
			if (UsePaint)
			{
				this.UpdatePaint();
			}
		}

		private void LayoutFrame()
		{
			int Top;
			int Width;
			int Height;
			Top = this.ToolBarHeight;
			Width = this.ClientSize.Width;
			Height = Math.Max(0, this.ClientSize.Height - Top);
			int SpliterWidth;
			SpliterWidth = 0;
			if (this.MyUseSpliter && this.MySpliterControl != null)
			{
				int Maximum;
				Maximum = Math.Max(this.MySpliterMinimumSize.Width, Width - this.MyBarWidth - TDGlobalSetting.ZoomInt32(100));
				SpliterWidth = Math.Max(this.MySpliterMinimumSize.Width, Math.Min(this.MySpliterSize, Maximum));
				this.MySpliterSize = SpliterWidth;
				this.MySpliterHost.Bounds = new Rectangle(0, Top, SpliterWidth, Height);
				// The panel fills the host and keeps its content size; the host scrolls the rest.
				int RoomWidth;
				int RoomHeight;
				RoomWidth = SpliterWidth - ((Height < this.MyScrollSpliterMaxY) ? SystemInformation.VerticalScrollBarWidth : 0);
				RoomHeight = Height - ((RoomWidth < this.MyScrollSpliterMaxX) ? SystemInformation.HorizontalScrollBarHeight : 0);
				this.MySpliterControl.Size = new Size(Math.Max(RoomWidth, this.MyScrollSpliterMaxX), Math.Max(RoomHeight, this.MyScrollSpliterMaxY));
				this.MySpliterRect = new Rectangle(SpliterWidth, Top, this.MyBarWidth, Height);
				SpliterWidth += this.MyBarWidth;
			}
			else
			{
				this.MySpliterRect = Rectangle.Empty;
			}
			this.MySpliterHost.Visible = this.MyUseSpliter && this.MySpliterControl != null;
			if (this.MyMainControl != null)
			{
				this.MyMainControl.Bounds = new Rectangle(SpliterWidth, Top, Math.Max(0, Width - SpliterWidth), Height);
			}
			this.LayoutToolBar();
		}

		private void LayoutToolBar()
		{
			int X;
			int Size;
			int Top;
			Top = this.MyPadding;
			Size = this.MyToolImageSize.Height + this.MyPadding * 2;
			X = this.MyPadding;
			if (this.MyMainImage != null)
			{
				X += this.MyMainImage.Width + this.MyGap;
			}
			foreach (TDMainToolItem Item in this.MyToolList)
			{
				if (Item.IsEmpty)
				{
					Item.Rect = new Rectangle(X, Top, this.MyGap, Size);
					X += this.MyGap;
					continue;
				}
				int Width;
				Width = Size;
				if (Item.Text != null)
				{
					Width += this.GetTextWidth(this.MyFont, Item.Text) + this.MyPadding;
				}
				Item.Rect = new Rectangle(X, Top, Width, Size);
				X += Width + this.MyPadding;
			}
			int Right;
			Right = this.ClientSize.Width - this.MyPadding;
			this.MyCloseRect = this.MyUseButtonClose ? new Rectangle(Right - Size, Top, Size, Size) : Rectangle.Empty;
			if (this.MyUseButtonClose)
			{
				Right -= Size + this.MyPadding;
			}
			this.MyHelpRect = this.MyUseButtonHelp ? new Rectangle(Right - Size, Top, Size, Size) : Rectangle.Empty;
			if (this.MyUseButtonHelp)
			{
				Right -= Size + this.MyPadding;
			}
			this.MyApplyRect = this.MyUseButtonApply ? new Rectangle(Right - Size, Top, Size, Size) : Rectangle.Empty;
		}
		#endregion

		#region Window

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			Form NewForm;
			NewForm = this.FindForm();
			if (NewForm == this.MyForm)
			{
				return;
			}
			if (this.MyForm != null)
			{
				this.MyForm.Shown -= this.Form_Shown;
				this.MyForm.FormClosing -= this.Form_FormClosing;
				this.MyForm.FormClosed -= this.Form_FormClosed;
			}
			this.MyForm = NewForm;
			if (NewForm != null)
			{
				NewForm.MinimizeBox = this.MyUseButtonMinimum;
				NewForm.Shown += this.Form_Shown;
				NewForm.FormClosing += this.Form_FormClosing;
				NewForm.FormClosed += this.Form_FormClosed;
			}
		}

		private void Form_Shown(object Sender, EventArgs e)
		{
			if (this.MyOpened)
			{
				return;
			}
			this.MyOpened = true;
			if (this.OpenEvent != null)
			{
				this.OpenEvent();
				// A window held modal until its open event ran (the info window) takes the mouse again.
				this.MyDevice.UseModal = false;
			}
		}

		/// <summary>
		/// A close asked by the user (the window's own close box) goes through the same Close click
		/// as the Close field, so the handler can set CancelClose. A modal window ended with OK
		/// (Apply) is not asked again.
		/// </summary>
		private void Form_FormClosing(object Sender, FormClosingEventArgs e)
		{
			if (this.MyClosing)
			{
				return;
			}
			if (this.MyForm.Modal && this.MyForm.DialogResult == DialogResult.OK)
			{
				return;
			}
			if (e.CloseReason != CloseReason.UserClosing && e.CloseReason != CloseReason.None)
			{
				return;
			}
			this.MyCancelClose = false;
			this.RaiseClick(false, TDWindowFieldType.Close);
			e.Cancel = this.MyCancelClose;
		}

		private void Form_FormClosed(object Sender, FormClosedEventArgs e)
		{
			if (this.CloseEvent != null)
			{
				this.CloseEvent();
			}
		}

		private void RaiseClick(bool Down, TDWindowFieldType FieldType)
		{
			if (this.ClickEvent != null)
			{
				this.ClickEvent(Down, FieldType);
			}
		}

		/// <summary>Runs the Close field: asks the handler, then closes the window unless cancelled.</summary>
		private void CloseField()
		{
			this.MyCancelClose = false;
			this.RaiseClick(false, TDWindowFieldType.Close);
			if (this.MyCancelClose || this.MyForm == null)
			{
				return;
			}
			this.MyClosing = true;
			try
			{
				this.MyForm.Close();
			}
			finally
			{
				this.MyClosing = false;
			}
		}

		#endregion

		#region Mouse

		private int GetIndex(Point Location)
		{
			if (this.MySpliterRect.Contains(Location))
			{
				return Field_Spliter;
			}
			if (this.MyHelpRect.Contains(Location))
			{
				return Field_Help;
			}
			if (this.MyCloseRect.Contains(Location))
			{
				return Field_Close;
			}
			if (this.MyApplyRect.Contains(Location))
			{
				return Field_Apply;
			}
			for (int i = 0; i < this.MyToolList.Count; i++)
			{
				TDMainToolItem Item;
				Item = this.MyToolList[i];
				if (!Item.IsEmpty && Item.Enabled && Item.Rect.Contains(Location))
				{
					return i;
				}
			}
			return Field_None;
		}

		protected override void OnMouseMove(bool Activated)
		{
			int Index;
			Index = this.GetIndex(this.MyMouseLocation);
			this.MyDevice.Cursor = (Index == Field_Spliter) ? Cursors.VSplit : Cursors.Default;
			if (Index == this.MyHoverIndex)
			{
				return;
			}
			this.MyHoverIndex = Index;
			TDTipWindow.HideTip();
			if (this.MyUseToolTip && Index >= 0)
			{
				// The tip shows below the tool button, as the panels show theirs.
				TDTipItem Tip = new TDTipItem();
				Tip.ScreenPoint = this.PointToScreen(this.MyToolList[Index].Rect.Location);
				Tip.ScreenSize = this.MyToolList[Index].Rect.Size;
				Tip.Text = this.MyToolList[Index].TipText;
				TDTipWindow.ShowTip(Tip, 1000);
			}
			this.UpdatePaint();
		}

		protected override void OnMouseLeave()
		{
			if (this.MyHoverIndex == Field_None)
			{
				return;
			}
			this.MyHoverIndex = Field_None;
			TDTipWindow.HideTip();
			this.MyDevice.Cursor = Cursors.Default;
			this.UpdatePaint();
		}

		protected override void OnMouseDown(MouseButtons Button)
		{
			if (Button != MouseButtons.Left)
			{
				return;
			}
			this.MyDownIndex = this.GetIndex(this.MyMouseLocation);
			switch (this.MyDownIndex)
			{
				case Field_None:
					return;
				case Field_Spliter:
					this.MyDragX = this.MyMouseLocation.X;
					this.MyDragSize = this.MySpliterSize;
					return;
				case Field_Help:
					this.RaiseClick(true, TDWindowFieldType.Help);
					break;
				case Field_Close:
					this.RaiseClick(true, TDWindowFieldType.Close);
					break;
				case Field_Apply:
					this.RaiseClick(true, TDWindowFieldType.Apply);
					break;
				default:
					TDMainToolItem Item;
					Item = this.MyToolList[this.MyDownIndex];
					if (this.ToolClickEvent != null)
					{
						this.ToolClickEvent(true, Item, Item.ID);
					}
					break;
			}
			this.UpdatePaint();
		}

		protected override void OnMouseMoveDown()
		{
			if (this.MyDownIndex == Field_Spliter)
			{
				this.SetSpliterSize(true, this.MyDragSize + this.MyMouseLocation.X - this.MyDragX);
			}
		}

		protected override void OnMouseUp(MouseButtons Button)
		{
			int Index;
			Index = this.MyDownIndex;
			this.MyDownIndex = Field_None;
			// A click counts only when released over the field it was pressed on.
			if (Index == Field_None || Index == Field_Spliter || Index != this.GetIndex(this.MyMouseLocation))
			{
				this.UpdatePaint();
				return;
			}
			switch (Index)
			{
				case Field_Help:
					this.RaiseClick(false, TDWindowFieldType.Help);
					break;
				case Field_Close:
					this.CloseField();
					break;
				case Field_Apply:
					this.RaiseClick(false, TDWindowFieldType.Apply);
					break;
				default:
					TDMainToolItem Item;
					Item = this.MyToolList[Index];
					if (Item.Group > 0)
					{
						Item.Select = true;
					}
					else if (Item.UseToggle)
					{
						Item.Select = !Item.Select;
					}
					if (this.ToolClickEvent != null)
					{
						this.ToolClickEvent(false, Item, Item.ID);
					}
					break;
			}
			if (!this.IsDisposed)
			{
				this.UpdatePaint();
			}
		}
		#endregion

		#region Paint

		protected override void OnResize()
		{
			this.LayoutFrame();
		}

		protected override void OnPaint()
		{
			this.FillBackground(0xFFF0F0F0);
			int Height;
			Height = this.ToolBarHeight;
			this.FillRectangle(0, 0, this.ClientSize.Width, Height, 0xFFFFFFFF);
			this.FillRectangle(0, Height - 1, this.ClientSize.Width, 1, 0xFFC8C8C8);
			if (this.MyMainImage != null)
			{
				this.DrawImageAlpha(this.MyPadding, (Height - this.MyMainImage.Height) / 2, this.MyMainImage.Width, this.MyMainImage.Height, this.MyMainImage, 0, 0);
			}
			for (int i = 0; i < this.MyToolList.Count; i++)
			{
				TDMainToolItem Item;
				Item = this.MyToolList[i];
				if (Item.IsEmpty)
				{
					continue;
				}
				Rectangle Rect;
				Rect = Item.Rect;
				this.DrawField(Rect, i, Item.Select);
				if (this.MyToolImage != null)
				{
					this.DrawImageAlpha(Rect.X + this.MyPadding, Rect.Y + this.MyPadding, this.MyToolImageSize.Width, this.MyToolImageSize.Height, this.MyToolImage, this.MyToolImageSize.Width * Item.Symbol, 0);
				}
				if (Item.Text != null)
				{
					int TextX;
					TextX = Rect.X + this.MyToolImageSize.Width + this.MyPadding * 2;
					this.DrawTextLine(this.MyFont, Item.Text, TextX, Rect.Y + (Rect.Height - this.MyFont.Height) / 2, Rect.Right - TextX, Item.Enabled ? Item.TextColor : 0xFFA0A0A0);
				}
				if (!Item.Enabled)
				{
					// Disabled buttons are washed out.
					this.FillRectangleAlpha(Rect.X, Rect.Y, Rect.Width, Rect.Height, 0xB0FFFFFF);
				}
			}
			this.DrawWindowField(this.MyApplyRect, Field_Apply, "\u2713");
			this.DrawWindowField(this.MyHelpRect, Field_Help, "?");
			this.DrawWindowField(this.MyCloseRect, Field_Close, "\u00D7");
			if (!this.MySpliterRect.IsEmpty)
			{
				this.FillRectangle(this.MySpliterRect.X, this.MySpliterRect.Y, this.MySpliterRect.Width, this.MySpliterRect.Height, this.MyHoverIndex == Field_Spliter ? 0xFFC8D8F0 : 0xFFE0E0E0);
			}
		}

		private void DrawField(Rectangle Rect, int Index, bool Select)
		{
			if (Select || this.MyDownIndex == Index)
			{
				this.FillRectangle(Rect.X, Rect.Y, Rect.Width, Rect.Height, 0xFFC8D8F0);
				this.DrawRectangle(Rect.X, Rect.Y, Rect.Width, Rect.Height, 0xFF7090C0);
			}
			else if (this.MyHoverIndex == Index)
			{
				this.FillRectangle(Rect.X, Rect.Y, Rect.Width, Rect.Height, 0xFFE4ECF8);
				this.DrawRectangle(Rect.X, Rect.Y, Rect.Width, Rect.Height, 0xFFA0B8E0);
			}
		}

		private void DrawWindowField(Rectangle Rect, int Index, string Symbol)
		{
			if (Rect.IsEmpty)
			{
				return;
			}
			this.DrawField(Rect, Index, false);
			int Width;
			Width = this.GetTextWidth(this.MyFont, Symbol);
			this.DrawTextLine(this.MyFont, Symbol, Rect.X + (Rect.Width - Width) / 2, Rect.Y + (Rect.Height - this.MyFont.Height) / 2, Width + 1, 0xFF404040);
		}
		#endregion
	}
}
