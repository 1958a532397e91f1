/*
 * Round-trips an image group and whole projects through the binary writer and reader, and checks
 * that short or foreign files end in an error code. MakeProject builds a project holding two
 * items, and SaveGroup writes one group, whose two entries point at those items, into a temporary
 * file through the project's Writer. A test then reads that file back through a second project
 * built the same way, and expects the loaded entries to be that project's very item objects. Each
 * test deletes its temporary file in a finally block.
 */
using System.Drawing;
using System.IO;
using IOSystem;
using WelsaTro;
using Xunit;

namespace WelsaTro.Tests
{
	public class IoTests
	{
		/// <summary>
		/// A project whose image list holds two items, as WelsaTroProject.Load leaves it before
		/// groups are read.
		/// </summary>
		private static WelsaTroProject MakeProject(out WelsaTroItem First, out WelsaTroItem Second)
		{
			WelsaTroProject Project = new WelsaTroProject();
			First = new WelsaTroItem();
			// Indexes 0 and 1 match the items' positions in ImageList; SaveGroup and the tests
			// that load its file both build their projects here, so the two sides agree.
			First.Index = 0;
			Second = new WelsaTroItem();
			Second.Index = 1;
			Project.ImageList.Add(First);
			Project.ImageList.Add(Second);
			return Project;
		}

		private static string SaveGroup()
		{
			WelsaTroItem First, Second;
			WelsaTroProject Project = MakeProject(out First, out Second);
			WelsaTroImageGroup Group = new WelsaTroImageGroup();
			// A name with a non-ASCII letter checks that the string's encoding survives the round
			// trip.
			Group.Name = "Grüne Gruppe";
			// The entries go in reverse item order and one has a negative X, so the load test can
			// see that both the order and the sign are kept.
			Group.ItemList.Add(new WelsaTroImageItem(new Rectangle(-3, 4, 50, 60), Second));
			Group.ItemList.Add(new WelsaTroImageItem(new Rectangle(7, 8, 9, 10), First));

			string FilePath = Path.GetTempFileName();
			// Group.Save takes the project and writes through this Writer, so the Writer must be
			// set and created before that call.
			Project.Writer = new IOBinaryWriter(1000000);
			Assert.True(Project.Writer.Create(FilePath));
			Assert.True(Group.Save(Project));
			Project.Writer.Close();
			Assert.False(Project.Writer.HasError);
			return FilePath;
		}

		[Fact]
		public void ImageGroupRoundTripsThroughItsOwnSaveAndLoad()
		{
			string FilePath = SaveGroup();
			try
			{
				WelsaTroItem First, Second;
				WelsaTroProject Project = MakeProject(out First, out Second);
				Project.Reader = new IOBinaryReader(1000000);
				Assert.True(Project.Reader.Open(FilePath));

				// Load reads through Project.Reader, which is why the reader is assigned and
				// opened first.
				WelsaTroImageGroup Group = WelsaTroImageGroup.Load(Project);

				Assert.NotNull(Group);
				Assert.False(Project.Reader.HasError);
				// Position equal to Size means Load consumed exactly the bytes Save wrote, with
				// nothing left over.
				Assert.Equal(Project.Reader.Size, Project.Reader.Position);
				Project.Reader.Close();
				Assert.Equal("Grüne Gruppe", Group.Name);
				Assert.Equal(2, Group.ItemList.Count);
				Assert.Equal(new Rectangle(-3, 4, 50, 60), Group.ItemList[0].Rect);
				Assert.Same(Second, Group.ItemList[0].Item);
				Assert.Equal(new Rectangle(7, 8, 9, 10), Group.ItemList[1].Rect);
				Assert.Same(First, Group.ItemList[1].Item);
				// One entry of the group points to First, and the test expects its Reference to
				// read 1 after the load.
				Assert.Equal(1, First.Reference);
				// Load also adds the group it returns to the project's ImageGroupList.
				Assert.Same(Group, Project.ImageGroupList[0]);
			}
			finally
			{
				File.Delete(FilePath);
			}
		}

		[Fact]
		public void WriterThatIsNotOpenOnlyMeasures()
		{
			// A project save with UseSize measures through an unopened file writer; the real save
			// must produce exactly that many bytes, and Load must accept it.
			WelsaTroProject Project = new WelsaTroProject();
			WelsaTroImageGroup Group = new WelsaTroImageGroup();
			Group.Name = "Leer";
			Project.ImageGroupDictionary[Group.Name] = Group;
			string FilePath = Path.GetTempFileName();
			try
			{
				// This call passes true and no path; it is the measuring pass that sets FileSize.
				Assert.True(Project.Save(true, null));
				Assert.True(Project.FileSize > 0);
				Assert.True(Project.Save(false, FilePath));
				Assert.Equal(Project.FileSize, new FileInfo(FilePath).Length);

				WelsaTroProject Loaded = WelsaTroProject.Load(FilePath);
				Assert.Equal(0, Loaded.Error);
				Assert.True(Loaded.ImageGroupDictionary.ContainsKey("Leer"));
			}
			finally
			{
				File.Delete(FilePath);
			}

			// The memory writer measures first, then writes into a buffer of exactly that size.
			WelsaTroPaletteAlphaArray Alpha = new WelsaTroPaletteAlphaArray(new byte[] { 10, 20, 30, 255 });
			Alpha.AlphaMath = "x*2";
			IOBinaryWriterMemory Writer = new IOBinaryWriterMemory();
			// The first Save on an unopened memory writer only counts bytes into Size, so HasOpen
			// stays false.
			Assert.True(Alpha.Save(Writer));
			Assert.False(Writer.HasOpen);
			byte[] Buffer = new byte[Writer.Size];
			// The buffer is exactly the measured size, so Size matching its length after the
			// second Save shows that both passes agree.
			Assert.True(Writer.InstallMemory(Buffer, Buffer.Length));
			Assert.True(Alpha.Save(Writer));
			Assert.Equal(Buffer.Length, Writer.Size);

			IOBinaryReaderMemory Reader = new IOBinaryReaderMemory(Buffer, Buffer.Length);
			WelsaTroPaletteAlphaArray Read = WelsaTroPaletteAlphaArray.Load(Reader);
			Assert.NotNull(Read);
			Assert.True(Read.IsEqual(new byte[] { 10, 20, 30, 255 }));
			Assert.Equal("x*2", Read.AlphaMath);
			Assert.False(Reader.HasError);
		}

		[Fact]
		public void TruncatedFileIsRefused()
		{
			string FilePath = SaveGroup();
			try
			{
				byte[] Bytes = File.ReadAllBytes(FilePath);
				// Cut inside the group's name: its length prefix promises more bytes than remain.
				File.WriteAllBytes(FilePath, new byte[] { Bytes[0], Bytes[1], Bytes[2], Bytes[3], Bytes[4], Bytes[5] });

				WelsaTroItem First, Second;
				WelsaTroProject Project = MakeProject(out First, out Second);
				IOBinaryReader Reader = new IOBinaryReader(1000000);
				Project.Reader = Reader;
				Assert.True(Reader.Open(FilePath));

				// Reading the name runs past the six bytes that remain, so Load returns null,
				// flags the reader, sets the project's Error to LoadError_Read and adds no group.
				Assert.Null(WelsaTroImageGroup.Load(Project));
				Assert.True(Reader.HasError);
				Assert.Equal(WelsaTroProject.LoadError_Read, Project.Error);
				Assert.Empty(Project.ImageGroupList);

				// A whole project file cut short is refused by its stored size.
				WelsaTroProject Whole = new WelsaTroProject();
				WelsaTroImageGroup Group = new WelsaTroImageGroup();
				Group.Name = "Leer";
				Whole.ImageGroupDictionary[Group.Name] = Group;
				Assert.True(Whole.Save(false, FilePath));
				Bytes = File.ReadAllBytes(FilePath);
				// The last three bytes are dropped, and the expected error is LoadError_Header
				// rather than LoadError_Read.
				File.WriteAllBytes(FilePath, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Take(Bytes, Bytes.Length - 3)));
				Assert.Equal(WelsaTroProject.LoadError_Header, WelsaTroProject.Load(FilePath).Error);

				// A foreign file under a project name is refused by its header, not by an exception.
				File.WriteAllBytes(FilePath, new byte[] { (byte)'T', (byte)'D', (byte)'P', (byte)'P', 1, 2 });
				WelsaTroProject Foreign = WelsaTroProject.Load(FilePath);
				// Only a nonzero Error is expected here, not a particular code.
				Assert.NotEqual(0, Foreign.Error);
			}
			finally
			{
				File.Delete(FilePath);
			}
		}
	}
}
