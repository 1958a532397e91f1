using System.Collections.Generic;

namespace TDDrawUser
{
	/// <summary>
	/// The colour TDColorWindow starts with and hands back, and the user's colour list it offers.
	/// </summary>
	public class TDColorArgs
	{
		/// <summary>The chosen colour, 0xAARRGGBB.</summary>
		public uint Color;
		/// <summary>False: the window offers opaque colours only.</summary>
		public bool UseAlpha = true;
		/// <summary>The user's colours, oldest first, without duplicates.</summary>
		public List<uint> ColorList = new List<uint>();

		/// <summary>Sets what the next ShowDialog starts with.</summary>
		public void Install(bool UseAlpha, uint Color)
		{
			this.UseAlpha = UseAlpha;
			this.Color = Color;
		}

		/// <summary>Adds a colour to the list; a colour already there is not added again.</summary>
		public void AddColor(uint Color)
		{
			if (this.ColorList.Contains(Color)) { return; }
			this.ColorList.Add(Color);
		}

		/// <summary>Adds the chosen colour to the list.</summary>
		public void AddColor()
		{
			this.AddColor(this.Color);
		}
	}
}
