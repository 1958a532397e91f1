/*
 * Tests the undo history: entries go onto a backward list, an undo moves the newest to a forward
 * list for redo, and a new edit clears the forward list. A second test caps the history and checks
 * that one add removes several of the oldest entries.
 */
using System.Drawing;
using WelsaTro;
using Xunit;

namespace WelsaTro.Tests
{
	public class RestoreTests
	{
		[Fact]
		public void UndoAndRedoStepThroughTheHistory()
		{
			WelsaTroRestore Restore = new WelsaTroRestore();
			Restore.AddBackward(false, new Rectangle(-1, 0, 0, 0), new byte[10]);
			Restore.AddBackward(true, new Rectangle(1, 2, 3, 4), new byte[20]);
			// The totals fit 25 per entry plus its array length: 25+10 and 25+20.
			Assert.Equal(35 + 45, Restore.Size);

			// Undo hands back the newest entry, the 20-byte one, and keeps it for redo.
			WelsaTroRestoreItem Undo = Restore.GetBackwardItem();
			Assert.Equal(20, Undo.ByteArray.Length);
			Assert.True(Restore.HasForward);
			// Redo returns the very object the undo gave out, so nothing is copied between the
			// lists.
			Assert.Same(Undo, Restore.GetForwardItem());
			Assert.False(Restore.HasForward);

			// A new edit after an undo drops the redo entry and its size.
			Restore.GetBackwardItem();
			Restore.AddBackward(false, Rectangle.Empty, new byte[5]);
			Assert.False(Restore.HasForward);
			Assert.Equal(35 + 30, Restore.Size);
			Assert.True(Restore.GetBackwardItem().ByteArray.Length == 5);
			Assert.True(Restore.GetBackwardItem().UseFullImage);
			// Once the backward list is empty, undo gives null.
			Assert.Null(Restore.GetBackwardItem());
		}

		[Fact]
		public void FullHistoryDropsTheOldestEntries()
		{
			WelsaTroRestore Restore = new WelsaTroRestore();
			Restore.MaxCount = 3;
			Restore.DeleteCount = 2;
			// Arrays of 1 to 4 bytes make each entry traceable by its length.
			for (int i = 1; i <= 4; i++) Restore.AddBackward(false, Rectangle.Empty, new byte[i]);
			// The fourth add removes the two oldest entries at once.
			Assert.Equal(4, Restore.GetBackwardItem().ByteArray.Length);
			Assert.Equal(3, Restore.GetBackwardItem().ByteArray.Length);
			Assert.Null(Restore.GetBackwardItem());
		}
	}
}
