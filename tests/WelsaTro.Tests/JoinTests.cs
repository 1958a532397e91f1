using WelsaTro;
using Xunit;

namespace WelsaTro.Tests
{
	public class JoinTests
	{
		/// <summary>
		/// The window switches on Args.FileType with WelsaTroItem's File_ kinds; an installed
		/// image must be of the image kind and match only where its flag is set.
		/// </summary>
		[Fact]
		public void ArgsUseTheItemFileKinds()
		{
			WelsaTroArgs Args = new WelsaTroArgs();
			Args.InstallImage(new byte[] { 1, 2, 3 });
			Assert.Equal(WelsaTroItem.File_Image, Args.FileType);
			Assert.True(Args.EqualsFileType(WelsaTroItem.File_Image));
			Assert.False(Args.EqualsFileType(WelsaTroItem.File_Sound));
			Args.InstallAnimation();
			Assert.Equal(WelsaTroItem.File_Animation, Args.FileType);
			Args.UseSound = true;
			Assert.True(Args.EqualsFileType(WelsaTroItem.File_Sound));
			Assert.False(Args.EqualsFileType(WelsaTroItem.File_Animation));
		}
	}
}
