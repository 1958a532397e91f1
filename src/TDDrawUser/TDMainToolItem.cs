using System;
using System.Drawing;

namespace TDDrawUser
{
	/// <summary>One field of the main frame's tool bar: a group button, a (toggle) image button,
	/// an image button with text, or an empty gap.</summary>
	public class TDMainToolItem
	{
		#region Variable

		private TDMainFrameControl MyFrame;

		private bool MyEnabled;

		private bool MySelect;

		private bool MyUseToggle;

		private bool MyIsEmpty;

		private int MyID;

		private int MySymbol;

		private int MyGroup;

		private string MyText;

		private uint MyTextColor;

		private string MyTipText;

		private Rectangle MyRect;
		#endregion

		#region Main

		internal TDMainToolItem(TDMainFrameControl Frame, bool IsEmpty, bool Enabled, bool UseToggle, int ID, int Symbol, int Group, string Text, uint TextColor, string TipText)
		{
			this.MyFrame = Frame;
			this.MyIsEmpty = IsEmpty;
			this.MyEnabled = Enabled;
			this.MyUseToggle = UseToggle;
			this.MyID = ID;
			this.MySymbol = Symbol;
			this.MyGroup = Group;
			this.MyText = Text;
			this.MyTextColor = TextColor;
			this.MyTipText = TipText;
		}
		#endregion

		#region Property

		/// <summary>A disabled item shows dimmed and ignores clicks. The caller repaints.</summary>
		public bool Enabled
		{
			get
			{
				return this.MyEnabled;
			}
			set
			{
				this.MyEnabled = value;
			}
		}

		/// <summary>
		/// The pressed state of a group or toggle button. Selecting a group button unselects the
		/// others of its group. The caller repaints.
		/// </summary>
		public bool Select
		{
			get
			{
				return this.MySelect;
			}
			set
			{
				this.MySelect = value;
				if (value && this.MyGroup > 0)
				{
					this.MyFrame.UnselectGroup(this);
				}
			}
		}

		public int ID
		{
			get
			{
				return this.MyID;
			}
		}

		internal int Symbol
		{
			get
			{
				return this.MySymbol;
			}
		}

		/// <summary>0 for buttons outside any group.</summary>
		internal int Group
		{
			get
			{
				return this.MyGroup;
			}
		}

		internal bool UseToggle
		{
			get
			{
				return this.MyUseToggle;
			}
		}

		internal bool IsEmpty
		{
			get
			{
				return this.MyIsEmpty;
			}
		}

		internal string Text
		{
			get
			{
				return this.MyText;
			}
		}

		internal uint TextColor
		{
			get
			{
				return this.MyTextColor;
			}
		}

		internal string TipText
		{
			get
			{
				return this.MyTipText;
			}
		}

		/// <summary>Where the frame placed the item, in frame coordinates.</summary>
		internal Rectangle Rect
		{
			get
			{
				return this.MyRect;
			}
			set
			{
				this.MyRect = value;
			}
		}
		#endregion
	}
}
