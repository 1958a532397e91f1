using System.Drawing;

namespace TDDrawUser
{
	/// <summary>
	/// A clickable field of a drawn control: its ID, rectangle (PosX, PosY, Width, Height) and
	/// state. A value type, so a new array of fields holds invisible empty fields.
	/// </summary>
	public struct TDField
	{
		public bool Visible;
		public bool Select;
		public int ID;
		public int PosX;
		public int PosY;
		public int Width;
		public int Height;
		/// <summary>Index of the field's symbol image.</summary>
		public int Symbol;
		/// <summary>Index of the field's text in the language table.</summary>
		public int Language;

		/// <summary>
		/// Enabled is taken for the callers' form of the constructor; a field has no disabled
		/// state of its own.
		/// </summary>
		public TDField(bool Visible, bool Enabled, bool Select, int ID, int PosX, int PosY, int Width, int Height)
		{
			this.Visible = Visible;
			this.Select = Select;
			this.ID = ID;
			this.PosX = PosX;
			this.PosY = PosY;
			this.Width = Width;
			this.Height = Height;
			this.Symbol = 0;
			this.Language = 0;
		}

		public Size Size
		{
			get
			{
				return new Size(this.Width, this.Height);
			}
			set
			{
				this.Width = value.Width;
				this.Height = value.Height;
			}
		}

		/// <summary>The first column right of the field.</summary>
		public int Right
		{
			get
			{
				return this.PosX + this.Width;
			}
		}

		/// <summary>The first row below the field.</summary>
		public int Bottom
		{
			get
			{
				return this.PosY + this.Height;
			}
		}
	}
}
