using System.Collections.Generic;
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

		/// <summary>
		/// The window listens on UpdateEvent; the control raises it there when the modal wait
		/// ends on the setting display.
		/// </summary>
		[Fact]
		public void ControlRaisesUpdateEventWhenTheWaitEnds()
		{
			WelsaTroControl Picture = new WelsaTroControl(null);
			List<WelsaTroUpdate> Updates = new List<WelsaTroUpdate>();
			Picture.UpdateEvent += Update => Updates.Add(Update);
			Assert.Equal(WelsaTroControl.Display_Project, Picture.DisplayIndex);
			Picture.DisplayIndex = WelsaTroControl.Display_Setting;
			Picture.UpdateProjectModal(false);
			Assert.Equal(new[] { WelsaTroUpdate.SettingMemory }, Updates.ToArray());
		}
	}
}
