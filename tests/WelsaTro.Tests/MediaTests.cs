/*
 * Builds a small animation entirely in memory and checks three things: a save and load through the
 * memory writer and reader keeps its images, per-frame placements and sound; the picture-animation
 * player draws its first frame; and damaged bytes are refused. MakeWave writes a minimal PCM WAVE
 * file by hand, and MakeAnimation places two images and one sound made from that file over four
 * frames. Every test starts from a fresh MakeAnimation, so no state passes between tests.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using IOSystem;
using TDDraw;
using TDMedia;
using WelsaTro;
using Xunit;

namespace WelsaTro.Tests
{
	public class MediaTests
	{
		/// <summary>
		/// A RIFF/WAVE file of one second of 8 kHz, 8-bit mono silence.
		/// </summary>
		private static byte[] MakeWave()
		{
			MemoryStream Stream = new MemoryStream();
			BinaryWriter Writer = new BinaryWriter(Stream);
			// One second at 8000 samples per second, with one byte per mono 8-bit sample, gives
			// 8000 data bytes.
			int Data = 8000;
			Writer.Write(Encoding.ASCII.GetBytes("RIFF"));
			// The RIFF size counts everything after this field: 4 bytes for WAVE, 8 + 16 for the
			// fmt chunk and 8 for the data header, so 36 plus the data.
			Writer.Write(36 + Data);
			Writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
			Writer.Write(16);
			Writer.Write((short)1);
			Writer.Write((short)1);
			Writer.Write(8000);
			// The byte rate is the sample rate times the block align, 8000 x 1.
			Writer.Write(8000);
			// The block align is channels times bytes per sample, 1 x 1.
			Writer.Write((short)1);
			Writer.Write((short)8);
			Writer.Write(Encoding.ASCII.GetBytes("data"));
			Writer.Write(Data);
			Writer.Write(new byte[Data]);
			return Stream.ToArray();
		}
		/// <summary>
		/// 4 frames of a 20x10 white canvas: a red 4x4 picture moving right one pixel a frame at
		/// y 1, a blue strip of three 2x2 cells (cell 0 at 0,0; frame 2 shows cell 2 scaled to
		/// 4x4 at 10,5), and a one-second sound started on frame 1 and stopped on frame 3.
		/// </summary>
		private static TDAnimationMain MakeAnimation()
		{
			TDAnimationMain Animation = new TDAnimationMain(4, 10, 20, 10, 0xFFFFFFFF);

			TDAnimationImage Red = Animation.AddImage("red", new TDDrawImage(4, 4, 0xFFFF0000), 4, 1);
			// The 6x2 strip holds three 2x2 cells; the load test reads that count back as
			// ItemCount 3.
			TDAnimationImage Strip = Animation.AddImage("strip", new TDDrawImage(6, 2, 0xFF0000FF), 2, 3);

			TDAnimationImageGroup RedGroup = Animation.AddImageGroup(Red);
			RedGroup.Memory.SetItemTypeRange(TDAnimationItemFlags.ByFrames);
			// Frame n puts the red picture at x = n, y = 1, so frame 3 has PosX 3, as the load
			// test checks.
			for (int Frame = 0; Frame < 4; Frame++)
				RedGroup.Memory.SetItemPoint(Frame, Frame, 1);

			TDAnimationImageGroup StripGroup = Animation.AddImageGroup(Strip);
			StripGroup.Memory.SetItemTypeRange(TDAnimationItemFlags.ByIndexByFrames);
			// Only frame 2 gets a scaled rectangle at 10,5 of size 4x4, and cell index 2.
			StripGroup.Memory.SetItemRectangle(2, TDAnimateDataType.FrameScale, 10, 5, 4, 4);
			StripGroup.Memory.SetItemIndex(2, 2);

			TDFileMemory Wave = TDFileMemory.FromByteArray(MakeWave());
			TDSoundPlayer Player = new TDSoundPlayer();
			Assert.True(Player.OpenSource(Wave.Memory));
			// 8000 bytes at 8000 bytes per second make exactly one second, which the player must
			// report in ticks.
			Assert.Equal(TimeSpan.TicksPerSecond, Player.Duration);

			TDAnimationSound Sound = Animation.AddSound("beep", new TDSoundMemory(Wave.Memory), Player.Duration);
			TDAnimationSoundGroup SoundGroup = Animation.AddSoundGroup(Sound);
			// The sound plays from frame 1 and stops on frame 3; the load test expects -1, 0, 1,
			// -1 for frames 0 to 3.
			SoundGroup.Memory.SetPlay(1);
			SoundGroup.Memory.SetStop(3);

			return Animation;
		}

		[Fact]
		public void AnimationSavedAndLoadedKeepsImagesFramesAndSound()
		{
			TDAnimationMain Animation = MakeAnimation();

			// The first Save on an unopened memory writer measures, the second writes.
			IOBinaryWriterMemory Writer = new IOBinaryWriterMemory();
			Assert.True(Animation.Save(Writer));
			byte[] Bytes = new byte[Writer.Size];
			Assert.True(Writer.InstallMemory(Bytes, Bytes.Length));
			Assert.True(Animation.Save(Writer));

			IOBinaryReaderMemory Reader = new IOBinaryReaderMemory(Bytes, Bytes.Length);
			TDAnimationMain Loaded = TDAnimationMain.Load(Reader);

			Assert.NotNull(Loaded);
			Assert.Equal(4, Loaded.Frames);
			Assert.Equal(20, Loaded.Width);
			Assert.Equal(10, Loaded.Height);
			Assert.Equal(2, Loaded.ImageList.Count);
			Assert.True(Loaded.ImageList[0].Image.EqualImage(Animation.ImageList[0].Image));
			Assert.True(Loaded.ImageList[1].Image.EqualImage(Animation.ImageList[1].Image));
			Assert.Equal(3, Loaded.ImageList[1].ItemCount);

			Assert.Equal(2, Loaded.ImageGroupList.Count);
			for (int Group = 0; Group < 2; Group++)
			{
				// Each loaded group must point at the loaded image object at its own index, not at
				// a copy.
				Assert.Same(Loaded.ImageList[Group], Loaded.ImageGroupList[Group].ImageItem);
				for (int Frame = 0; Frame < 4; Frame++)
					Assert.Equal(Animation.ImageGroupList[Group].Memory.GetValue(Frame), Loaded.ImageGroupList[Group].Memory.GetValue(Frame));
			}
			TDAnimateMemoryValue Value = Loaded.ImageGroupList[1].Memory.GetValue(2);
			Assert.Equal(TDAnimateDataType.FrameScale, Value.Type);
			Assert.Equal(2, Value.Index);
			Assert.Equal(10, Value.PosX);
			Assert.Equal(4, Value.Width);
			Assert.Equal(3, Loaded.ImageGroupList[0].Memory.GetValue(3).PosX);

			Assert.Single(Loaded.SoundList);
			Assert.Equal(TimeSpan.TicksPerSecond, Loaded.SoundList[0].Duration);
			// MakeWave is deterministic, so a fresh call gives the bytes that the sound must keep
			// unchanged.
			Assert.Equal(MakeWave(), Loaded.SoundList[0].Memory.Memory);
			// Not playing, starts on frame 1, one frame in, stopped on frame 3.
			TDAnimateSoundMemory SoundMemory = Loaded.SoundGroupList[0].Memory;
			Assert.Equal(new[] { -1, 0, 1, -1 }, new[] { SoundMemory.GetValue(0), SoundMemory.GetValue(1), SoundMemory.GetValue(2), SoundMemory.GetValue(3) });
		}

		[Fact]
		public void PictureAnimationPlayerRendersTheFirstFrame()
		{
			TDFileMemory Memory = MakeAnimation().MakeMemory();
			Assert.NotNull(Memory);

			TDPictureAnimationPlayer Player = new TDPictureAnimationPlayer(false);
			Assert.True(Player.OpenSource(Memory.Memory));
			Assert.Equal(20, Player.Width);
			Assert.Equal(10, Player.Height);
			Assert.False(Player.HasAlpha);

			TDDrawImage Image = new TDDrawImage(20, 10, true);
			RectangleF Rect = new RectangleF(0, 0, 20, 10);
			// The source and target rectangles both cover the whole 20x10 canvas, so pixels map
			// one to one and are indexed as Y * 20 + X.
			Assert.True(Player.MakeFrameImage(Image.Memory, 20, 10, Rect, Rect));
			Player.Release();

			// Blue strip cell at 0,0 (2x2) over the red picture at 0,1 (4x4), white elsewhere.
			Assert.Equal(0xFF0000FFu, Image.Memory[0]);
			Assert.Equal(0xFF0000FFu, Image.Memory[1 * 20 + 1]);
			// Pixel 0,2 lies below the blue cell and inside the red picture, which spans y 1 to 4
			// at frame 0.
			Assert.Equal(0xFFFF0000u, Image.Memory[2 * 20 + 0]);
			Assert.Equal(0xFFFF0000u, Image.Memory[4 * 20 + 3]);
			// Pixel 4,4 is just right of the red picture's last column.
			Assert.Equal(0xFFFFFFFFu, Image.Memory[4 * 20 + 4]);
			Assert.Equal(0xFFFFFFFFu, Image.Memory[9 * 20 + 19]);
		}

		[Fact]
		public void DamagedAnimationIsRefused()
		{
			// The bytes are cloned so that altering them leaves the memory's own buffer untouched.
			byte[] Bytes = (byte[])MakeAnimation().MakeMemory().InternalMemory.Clone();

			byte[] Tag = (byte[])Bytes.Clone();
			Tag[0] = (byte)'X';
			IOBinaryReaderMemory Reader = new IOBinaryReaderMemory(Tag, Tag.Length);
			Assert.Null(TDAnimationMain.Load(Reader));
			// A changed first byte is refused at the header, and the reader's LastID records
			// Error_Header.
			Assert.Equal(TDAnimationMain.Error_Header, Reader.LastID);

			byte[] Short = new byte[Bytes.Length - 5];
			Array.Copy(Bytes, Short, Short.Length);
			Assert.Null(TDAnimationMain.Load(new IOBinaryReaderMemory(Short, Short.Length)));

			// The player refuses it too.
			TDFileMemory Memory = TDFileMemory.FromByteArray(Short);
			Assert.False(new TDPictureAnimationPlayer(false).OpenSource(Memory.Memory));
		}
	}
}
