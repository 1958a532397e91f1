using System;

namespace TDMedia
{
	/// <summary>
	/// What TDAnimateMemory.SetItemTypeRange sets: ByFrames shows the picture on every frame;
	/// ByIndexByFrames shows one strip cell (by its index) on every frame.
	/// </summary>
	[Flags]
	public enum TDAnimationItemFlags
	{
		ByFrames = 1,
		ByIndexByFrames = 3
	}
}
