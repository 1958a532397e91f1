using TDMedia;

namespace TDDrawUser
{
	/// <summary>
	/// What TDMediaPlayerWindow plays: the kind of player and the memory holding the file.
	/// </summary>
	public class TDMediaPlayerMemoryArgs
	{
		public TDPlayerType PlayerType;
		public TDMemoryPointer Pointer;
	}
}
