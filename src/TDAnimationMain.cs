/*
 * Holds an animation as shared images and sounds, plus image and sound groups that carry per-frame
 * data, and serializes it to a binary stream that begins with the four characters TDPA. Saving
 * runs twice. A first pass on an unopened writer only advances the position, which lets each image
 * group record its FileSize; the real pass then writes the data and patches the total size at
 * offset 4. Items are written before the groups that refer to them, and each item's Index is
 * assigned during saving so groups can store it. Load rebuilds the lists in the same order and
 * resolves those indexes.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections.Generic;
using System.Drawing.Imaging;
using IOSystem;
using TDMedia;
using TDDraw;
using TDDrawUser;
namespace WelsaTro
{
	public class TDAnimationMain
	{
		/// <summary>
		/// Highest format version Load accepts; version bytes from 1 up to this value are read.
		/// </summary>
		public const byte Version_Default = 1;
		/// <summary>
		/// Codes that Load and the item loaders leave in Reader.LastID: Error_Read when the reader
		/// itself reports an error, Error_Header for a wrong signature or size field, Error_Version
		/// for an unsupported version byte, and Error_System for out-of-range values or failed
		/// allocations.
		/// </summary>
		public const int Error_Nothing = 0;
		public const int Error_Header = 1;
		public const int Error_Version = 2;
		public const int Error_Read = 3;
		public const int Error_System = 4;

		public uint Color;

		/// <summary>
		/// Length of one frame in steps of 150000 TimeSpan ticks, which is 15 ms per step; Load
		/// rejects values below 1 because sound groups divide by it.
		/// </summary>
		public int Tick;
		public int Frames;

		public int Width;
		public int Height;

		/// <summary>
		/// Preview bytes written after the version byte; SaveToFile sets them only for its real
		/// pass, and Load skips them without reading.
		/// </summary>
		public byte[] PreviewArray;

		/// <summary>
		/// Images come first in the stream, and image groups store the list position of their
		/// image, so the order of this list defines those indexes.
		/// </summary>
		public List<TDAnimationImage> ImageList;
		public List<TDAnimationImageGroup> ImageGroupList;

		public List<TDAnimationSound> SoundList;
		public List<TDAnimationSoundGroup> SoundGroupList;

		/// <summary>
		/// Tick and Frames start at 1 so the sound span formula has a nonzero divisor; Width,
		/// Height and Color stay 0.
		/// </summary>
		public TDAnimationMain()
		{
			SoundList = new List<TDAnimationSound>();
			SoundGroupList = new List<TDAnimationSoundGroup>();

			ImageList = new List<TDAnimationImage>();
			ImageGroupList = new List<TDAnimationImageGroup>();

			Tick = 1;
			Frames = 1;
		}
		public TDAnimationMain(int Frames, int Tick, int Width, int Height, uint Color)
		{
			SoundList = new List<TDAnimationSound>();
			SoundGroupList = new List<TDAnimationSoundGroup>();

			ImageList = new List<TDAnimationImage>();
			ImageGroupList = new List<TDAnimationImageGroup>();

			this.Frames = Frames;
			this.Tick = Tick;
			this.Width = Width;
			this.Height = Height;
			this.Color = Color;
		}
		/// <summary>
		/// Writes the header, the four counted lists and, on an open writer, back-patches the total
		/// size. Returns false on a null writer, on any item failing, or if the writer reports an
		/// error. On an unopened writer the same calls only move the position, so that call
		/// measures the stream and fills each image group's FileSize.
		/// </summary>
		public bool Save(IIOBinaryWriter Writer)
		{
			if (Writer == null)
				return false;

			Writer.SetStringFourChar("TDPA");
			// Placeholder for the total stream size, overwritten once everything is written; Load
			// requires it to equal the reader's size.
			Writer.SetInt64(0);

			Writer.SetUInt8(Version_Default);

			// Without a preview a zero Int32 is written, which Load reads as a length of 0 and
			// skips nothing.
			if (PreviewArray != null)
				Writer.SetByteArray(PreviewArray);
			else
				Writer.SetInt32(0);

			Writer.SetUInt32(Color);

			Writer.SetInt32(Width);
			Writer.SetInt32(Height);

			Writer.SetInt32(Tick);
			Writer.SetInt32(Frames);

			// Indexes are reassigned on every save to match the current list order, and this
			// happens before any group is written, so each image group saves its image's present
			// position.
			int I = 0;

			Writer.SetInt32(ImageList.Count);
			foreach (TDAnimationImage Item in ImageList)
			{
				Item.Index = I++;

				if (Item.Save(Writer) == false)
					return false;
			}

			Writer.SetInt32(ImageGroupList.Count);
			foreach (TDAnimationImageGroup Item in ImageGroupList)
			{
				if (Item.Save(Writer) == false)
					return false;
			}

			// Sounds get their own index sequence starting at 0, which sound groups save.
			I = 0;

			Writer.SetInt32(SoundList.Count);
			foreach (TDAnimationSound Item in SoundList)
			{
				Item.Index = I++;

				if (Item.Save(Writer) == false)
					return false;
			}

			Writer.SetInt32(SoundGroupList.Count);
			foreach (TDAnimationSoundGroup Item in SoundGroupList)
			{
				if (Item.Save(Writer) == false)
					return false;
			}

			// Only a real write patches the size; offset 4 is the position just past the
			// four-character signature.
			if (Writer.HasOpen)
			{
				Writer.SetPosition(4);
				Writer.SetInt64(Writer.Size);
			}
			return Writer.HasError == false;
		}
		/// <summary>
		/// Writes the animation with the given preview to FilePath. Returns false if the file
		/// cannot be created or the real pass fails. The preview is attached only around the real
		/// pass and reset to null on both outcomes.
		/// </summary>
		public bool SaveToFile(string FilePath, byte[] PreviewArray)
		{
			IOBinaryWriter Writer = new IOBinaryWriter(1000000);

			// Before Create the writer only counts: this first pass measures the image groups
			// whose sizes the real pass writes, as MakeMemory does.
			Save(Writer);

			if (Writer.Create(FilePath) == false)
				return false;

			this.PreviewArray = PreviewArray;

			if (Save(Writer) == false)
			{
				this.PreviewArray = null;
				return false;
			}
			this.PreviewArray = null;

			// The writer is closed only on the success path.
			Writer.Close();

			return true;
		}
		/// <summary>
		/// Serializes into a memory block. The first Save on an empty memory writer measures
		/// Writer.Size and records the group sizes. A TDFileMemory of that size is allocated and
		/// installed, and a second Save fills it. Returns null if either pass, the allocation or
		/// the install fails.
		/// </summary>
		public TDFileMemory MakeMemory()
		{
			IOBinaryWriterMemory Writer = new IOBinaryWriterMemory();

			if (Save(Writer) == false)
				return null;

			TDFileMemory Memory = new TDFileMemory(Writer.Size);

			if (Memory.HasMemory == false)
				return null;

			if (Writer.InstallMemory(Memory.InternalMemory, Memory.ByteSize) == false)
				return null;

			if (Save(Writer) == false)
				return null;

			return Memory;
		}
		/// <summary>
		/// Appends a new image without checking for duplicates; FindImage locates an existing
		/// identical entry. The image's constructor encodes it to PNG immediately.
		/// </summary>
		public TDAnimationImage AddImage(string Name, TDDrawImage Image, int ItemWidth, int ItemCount)
		{
			TDAnimationImage Item = new TDAnimationImage(Name, Image, ItemWidth, ItemCount);

			ImageList.Add(Item);

			return Item;
		}
		/// <summary>
		/// Duration is later divided by Tick*150000 to size sound groups, so it is in the same
		/// TimeSpan-tick units as the animation's Duration.
		/// </summary>
		public TDAnimationSound AddSound(string Name, TDSoundMemory Sound, long Duration)
		{
			TDAnimationSound Item = new TDAnimationSound(Name, Sound, Duration);

			SoundList.Add(Item);

			return Item;
		}
		/// <summary>
		/// Returns the first image with the same size, item width and item count whose pixels also
		/// match, or null. The cheap field checks run before the full EqualImage comparison.
		/// </summary>
		public TDAnimationImage FindImage(TDDrawImage Image, int ItemWidth, int ItemCount)
		{
			foreach (TDAnimationImage Item in ImageList)
			{
				if (Item.Image.Size == Image.Size && Item.ItemWidth == ItemWidth && Item.ItemCount == ItemCount)
				{
					if (Item.Image.EqualImage(Image) == true)
						return Item;
				}
			}
			return null;
		}
		/// <summary>
		/// Creates a group bound to Image, raises the image's Reference count, and allocates frame
		/// memory for the current Frames; RemoveImageGroup lowers the count again.
		/// </summary>
		public TDAnimationImageGroup AddImageGroup(TDAnimationImage Image)
		{
			TDAnimationImageGroup Item = new TDAnimationImageGroup();

			Image.Reference++;

			Item.ImageItem = Image;
			Item.Memory = new TDAnimateMemory(Frames);

			ImageGroupList.Add(Item);

			return Item;
		}
		/// <summary>
		/// The frame span is Duration / (Tick*150000), rounded down, plus one. For example, a sound
		/// of 30000000 ticks with Tick 10 gives 30000000 / 1500000 + 1 = 21.
		/// </summary>
		public TDAnimationSoundGroup AddSoundGroup(TDAnimationSound Sound)
		{
			TDAnimationSoundGroup Item = new TDAnimationSoundGroup();

			Sound.Reference++;

			Item.SoundItem = Sound;
			Item.Memory = new TDAnimateSoundMemory(Frames, (int)((Sound.Duration / (Tick * 150000L)) + 1));

			SoundGroupList.Add(Item);

			return Item;
		}
		public void RemoveImage(TDAnimationImage ImageItem)
		{
			if (ImageItem == null)
				return;

			ImageList.Remove(ImageItem);
		}
		/// <summary>
		/// Decrements the image's Reference before removing the group, mirroring AddImageGroup; a
		/// null group is ignored.
		/// </summary>
		public void RemoveImageGroup(TDAnimationImageGroup GroupItem)
		{
			if (GroupItem == null)
				return;

			GroupItem.ImageItem.Reference--;

			ImageGroupList.Remove(GroupItem);
		}
		public void RemoveSound(TDAnimationSound SoundItem)
		{
			if (SoundItem == null)
				return;

			SoundList.Remove(SoundItem);
		}
		/// <summary>
		/// Same as RemoveImageGroup, but for sounds: it lowers the sound's Reference and drops the
		/// group.
		/// </summary>
		public void RemoveSoundGroup(TDAnimationSoundGroup GroupItem)
		{
			if (GroupItem == null)
				return;

			GroupItem.SoundItem.Reference--;

			SoundGroupList.Remove(GroupItem);
		}
		/// <summary>
		/// Passes the same Left and Top to every image group's frame memory.
		/// </summary>
		public void UpdateSize(int Left, int Top)
		{
			foreach (TDAnimationImageGroup Item in ImageGroupList)
			{
				Item.Memory.AddItemRange(Left, Top);
			}
		}
		/// <summary>
		/// Gives every sound group a player, reusing an existing one. Each player is set not to
		/// repeat and is opened on the shared sound's memory pointer.
		/// </summary>
		public void InstallSoundPlayer()
		{
			foreach (TDAnimationSoundGroup Item in SoundGroupList)
			{
				if (Item.Player == null)
					Item.Player = new TDSoundPlayer();

				Item.Player.Repeat = false;
				Item.Player.OpenSource(Item.SoundItem.Memory.MemoryPointer);
			}
		}
		public void StopSoundPlayer()
		{
			foreach (TDAnimationSoundGroup Item in SoundGroupList)
			{
				if (Item.Player != null)
					Item.Player.Stop();
			}
		}
		/// <summary>
		/// Releases each group's player and clears the field, so a later InstallSoundPlayer creates
		/// fresh players.
		/// </summary>
		public void Release()
		{
			foreach (TDAnimationSoundGroup Item in SoundGroupList)
			{
				if (Item.Player != null)
				{
					Item.Player.Release();
					Item.Player = null;
				}
			}
		}
		/// <summary>
		/// Resizes every group's frame memory first and stores Frames last; groups created
		/// afterwards read this field for their size.
		/// </summary>
		public void UpdateFrames(int Frames)
		{
			foreach (TDAnimationImageGroup Item in ImageGroupList)
			{
				Item.Memory.Resize(Frames);
			}
			foreach (TDAnimationSoundGroup Item in SoundGroupList)
			{
				Item.Memory.Resize(Frames);
			}
			this.Frames = Frames;
		}
		/// <summary>
		/// Recomputes each sound group's frame span with the new Tick, using the formula from
		/// AddSoundGroup, before storing it; Tick must be at least 1 because it is a divisor.
		/// </summary>
		public void UpdateTick(int Tick)
		{
			foreach (TDAnimationSoundGroup Item in SoundGroupList)
			{
				Item.Memory.SetFrameCount((int)((Item.SoundItem.Duration / (Tick * 150000L)) + 1));
			}
			this.Tick = Tick;
		}
		/// <summary>
		/// Sums the byte sizes of image pixels, image group frame memory, sound data and sound
		/// group memory, skipping entries whose image or memory is null.
		/// </summary>
		public long MemorySize
		{
			get
			{
				long Size = 0;

				foreach (TDAnimationImage Item in ImageList)
				{
					if (Item.Image != null)
						Size += Item.Image.SLargeByteSize;
				}
				foreach (TDAnimationImageGroup Item in ImageGroupList)
				{
					if (Item.Memory != null)
						Size += Item.Memory.ByteSize;
				}
				foreach (TDAnimationSound Item in SoundList)
				{
					if (Item.Memory != null)
						Size += Item.Memory.ByteSize;
				}
				foreach (TDAnimationSoundGroup Item in SoundGroupList)
				{
					if (Item.Memory != null)
						Size += Item.Memory.ByteSize;
				}
				return Size;
			}
		}
		/// <summary>
		/// Reads in the order Save writes and returns null on any failure, with an error code left
		/// in Reader.LastID; the item loaders set their own code before returning null.
		/// </summary>
		public static TDAnimationMain Load(IIOBinaryReader Reader)
		{
			if (Reader == null)
				return null;

			Reader.LastID = Error_Nothing;

			// A bad signature is a header error unless the reader itself failed, in which case it
			// is Error_Read.
			if (Reader.GetStringFourChar() != "TDPA")
			{
				Reader.LastID = Reader.HasError ? Error_Read : Error_Header;

				return null;
			}
			// The stored size must equal the whole reader size, so truncated or padded data is
			// rejected.
			if (Reader.GetInt64() != Reader.Size)
			{
				Reader.LastID = Reader.HasError ? Error_Read : Error_Header;

				return null;
			}

			byte Ver = Reader.GetUInt8();

			// Version 0, which equals Error_Nothing, and versions newer than Version_Default are
			// refused.
			if (Ver == Error_Nothing || Ver > Version_Default)
			{
				Reader.LastID = Reader.HasError ? Error_Read : Error_Version;

				return null;
			}

			// The preview is skipped by its Int32 length; a zero or negative length skips nothing.
			int Size = Reader.GetInt32();

			if (Size > 0)
				Reader.SetPosition(Reader.Position + Size);

			TDAnimationMain Animation = new TDAnimationMain();

			Animation.Color = Reader.GetUInt32();

			Animation.Width = Reader.GetInt32();
			Animation.Height = Reader.GetInt32();

			Animation.Tick = Reader.GetInt32();
			Animation.Frames = Reader.GetInt32();

			int Size_ImageList = Reader.GetInt32();

			if (Reader.HasError)
			{
				Reader.LastID = Error_Read;
				return null;
			}
			// Checked before any group loads, because groups allocate Frames-sized memory and
			// sound groups divide by Tick.
			if (Animation.Tick < 1 || Animation.Frames < 1)
			{
				Reader.LastID = Error_System;
				return null;
			}

			// Images load before groups so that group indexes can be resolved against ImageList; a
			// negative count loads nothing.
			for (int I = 0; I < Size_ImageList; I++)
			{
				TDAnimationImage ImageItem = TDAnimationImage.Load(Reader);

				if (ImageItem == null)
					return null;

				Animation.ImageList.Add(ImageItem);
			}

			int Size_GroupList = Reader.GetInt32();

			if (Reader.HasError)
			{
				Reader.LastID = Error_Read;
				return null;
			}

			for (int I = 0; I < Size_GroupList; I++)
			{
				TDAnimationImageGroup GroupItem = TDAnimationImageGroup.Load(Reader, Animation);

				if (GroupItem == null)
					return null;

				Animation.ImageGroupList.Add(GroupItem);
			}

			int Size_SoundList = Reader.GetInt32();

			if (Reader.HasError)
			{
				Reader.LastID = Error_Read;
				return null;
			}

			// Sounds likewise precede sound groups, which look them up by index.
			for (int I = 0; I < Size_SoundList; I++)
			{
				TDAnimationSound SoundItem = TDAnimationSound.Load(Reader);

				if (SoundItem == null)
					return null;

				Animation.SoundList.Add(SoundItem);
			}

			int Size_SoundGroupList = Reader.GetInt32();

			if (Reader.HasError)
			{
				Reader.LastID = Error_Read;
				return null;
			}

			for (int I = 0; I < Size_SoundGroupList; I++)
			{
				TDAnimationSoundGroup SoundGroupItem = TDAnimationSoundGroup.Load(Reader, Animation);

				if (SoundGroupItem == null)
					return null;

				Animation.SoundGroupList.Add(SoundGroupItem);
			}

			return Animation;
		}
		/// <summary>
		/// Falls back to a default animation instead of returning null when Load fails: 100 frames
		/// at Tick 10 (15 seconds) and a size of 100 by 100. The error code stays in the local
		/// reader and is not returned.
		/// </summary>
		public static TDAnimationMain FromFileMemory(TDFileMemory Memory)
		{
			IOBinaryReaderMemory Reader = new IOBinaryReaderMemory(Memory.InternalMemory, Memory.ByteSize);

			TDAnimationMain Animation = Load(Reader);

			if (Animation == null)
				Animation = new TDAnimationMain(100, 10, 100, 100, 0xffffffff);

			return Animation;
		}
		/// <summary>
		/// Returns null if the file cannot be opened, the reader reports an error, or Load fails.
		/// </summary>
		public static TDAnimationMain FromFile(string FilePath)
		{
			IOBinaryReader Reader = new IOBinaryReader(1000000);

			if (Reader.Open(FilePath) == false)
				return null;

			TDAnimationMain Animation = Load(Reader);

			if (Reader.HasError || Animation == null)
				return null;

			Reader.Close();

			return Animation;
		}
		/// <summary>
		/// Duration as a TimeSpan; Tick 10 with 100 frames gives 150000000 ticks, which is 15
		/// seconds.
		/// </summary>
		public TimeSpan Time
		{
			get
			{
				return new TimeSpan(Duration);
			}
		}
		public long Duration
		{
			get
			{
				// The arithmetic is done in long, so products of large Tick and Frames values do
				// not wrap in int.
				return (150000L * Tick) * Frames;
			}
		}
	}
	/// <summary>
	/// One shared image, stored as PNG bytes in the stream and decoded again on load; groups refer
	/// to it by Index and are counted in Reference.
	/// </summary>
	public class TDAnimationImage
	{
		public TDDrawImage Image;
		public TDDrawMode ImageMode;
		public TDDrawImage ThumbnailImage;
		public string Name;
		/// <summary>
		/// List position set by TDAnimationMain.Save just before writing this image; image groups
		/// save this value.
		/// </summary>
		public int Index;
		/// <summary>
		/// PNG encoding produced once in the constructor and written unchanged by Save.
		/// </summary>
		public byte[] ByteArray;
		public int ItemWidth;
		public int ItemCount;
		/// <summary>
		/// Number of image groups bound to this image; it is raised when a group is added or loaded
		/// and lowered when one is removed.
		/// </summary>
		public int Reference;

		public TDAnimationImage()
		{
		}
		public TDAnimationImage(string Name, TDDrawImage Image, int ItemWidth, int ItemCount)
		{
			this.Name = Name;
			this.Image = Image;

			ImageMode = Image.GetDrawMode();
			ByteArray = Image.ToArrayImage(ImageFormat.Png);

			this.ItemWidth = ItemWidth;
			this.ItemCount = ItemCount;
		}
		public bool Save(IIOBinaryWriter Writer)
		{
			Writer.SetString(Name);

			Writer.SetUInt8((byte)ImageMode);

			Writer.SetInt32(Image.Width);
			Writer.SetInt32(Image.Height);

			Writer.SetInt32(ItemWidth);
			Writer.SetInt32(ItemCount);

			Writer.SetByteArray(ByteArray);

			return Writer.HasError == false;
		}
		/// <summary>
		/// Validates the fixed fields before reading the PNG bytes, then decodes them. The stored
		/// width and height only have to be at least 1, since the decoded image supplies the real
		/// size. Every failure returns null with LastID set.
		/// </summary>
		public static TDAnimationImage Load(IIOBinaryReader Reader)
		{
			TDAnimationImage Item = new TDAnimationImage();

			Item.Name = Reader.GetString();

			Item.ImageMode = (TDDrawMode)Reader.GetUInt8();

			int ImageWidth = Reader.GetInt32();
			int ImageHeight = Reader.GetInt32();

			Item.ItemWidth = Reader.GetInt32();
			Item.ItemCount = Reader.GetInt32();

			if (Reader.HasError)
			{
				Reader.LastID = TDAnimationMain.Error_Read;
				return null;
			}
			if (Item.ItemWidth < 1 || Item.ItemCount < 1 || ImageWidth < 1 || ImageHeight < 1 || Item.Name == null || Item.Name == string.Empty)
			{
				Reader.LastID = TDAnimationMain.Error_System;
				return null;
			}

			Item.ByteArray = Reader.GetByteArray();

			if (Reader.HasError)
			{
				Reader.LastID = TDAnimationMain.Error_Read;
				return null;
			}
			if (Item.ByteArray == null || Item.ByteArray.Length == 0)
			{
				Reader.LastID = TDAnimationMain.Error_System;
				return null;
			}

			Item.Image = TDDrawImage.FromStream(new MemoryStream(Item.ByteArray, false));

			if (Item.Image == null || Item.Image.HasMemory == false)
			{
				Reader.LastID = TDAnimationMain.Error_System;
				return null;
			}
			return Item;
		}
		/// <summary>
		/// True when ItemWidth differs from the image width; for example, an image 400 wide with
		/// ItemWidth 100 gives true.
		/// </summary>
		public bool HasItem
		{
			get
			{
				if (Image.Width != ItemWidth)
					return true;
				else
					return false;
			}
		}
		public int Width
		{
			get
			{
				return Image.Width;
			}
		}
		public int Height
		{
			get
			{
				return Image.Height;
			}
		}
	}
	public class TDAnimationSound
	{
		public TDSoundMemory Memory;

		public string Name;
		public int Index;

		public long Duration;

		public int Reference;

		public TDAnimationSound()
		{
		}
		public TDAnimationSound(string Name, TDSoundMemory Memory, long Duration)
		{
			this.Name = Name;
			this.Memory = Memory;
			this.Duration = Duration;
		}
		/// <summary>
		/// Writes the name, Duration, the Int32 byte count, and then that many raw bytes of the
		/// sound memory.
		/// </summary>
		public bool Save(IIOBinaryWriter Writer)
		{
			Writer.SetString(Name);

			Writer.SetInt64(Duration);

			Writer.SetInt32(Memory.ByteSize);
			Writer.SetMemory(Memory.Memory, 0, Memory.ByteSize);

			return Writer.HasError == false;
		}
		public static TDAnimationSound Load(IIOBinaryReader Reader)
		{
			TDAnimationSound Item = new TDAnimationSound();

			Item.Name = Reader.GetString();

			Item.Duration = Reader.GetInt64();

			int ByteSize = Reader.GetInt32();

			if (Reader.HasError)
			{
				Reader.LastID = TDAnimationMain.Error_Read;
				return null;
			}
			// Rejects data under 10 bytes, durations shorter than one 150000-tick step, and
			// missing or empty names.
			if (ByteSize < 10 || Item.Duration < 150000 || Item.Name == null || Item.Name == string.Empty)
			{
				Reader.LastID = TDAnimationMain.Error_System;
				return null;
			}
			// The count must fit in the bytes still unread, so a corrupt count fails as a read
			// error before any allocation.
			if (ByteSize > Reader.Size - Reader.Position)
			{
				Reader.LastID = TDAnimationMain.Error_Read;
				return null;
			}

			Item.Memory = new TDSoundMemory(ByteSize);

			if (Item.Memory.HasMemory == false)
			{
				Reader.LastID = TDAnimationMain.Error_System;
				return null;
			}

			if (Reader.GetMemory(Item.Memory.Memory, 0, ByteSize) == false)
			{
				Reader.LastID = TDAnimationMain.Error_Read;
				return null;
			}
			return Item;
		}
	}
	/// <summary>
	/// Binds one image to per-frame animation data held in TDAnimateMemory; in the stream it
	/// appears as image index, byte size and the serialized frame memory.
	/// </summary>
	public class TDAnimationImageGroup
	{
		public const byte Type_Hide = 0;
		public const byte Type_Position = 1;
		public const byte Type_Fast = 2;
		public const byte Type_Quality = 3;
		public const byte Type_HighQuality = 4;
		public const byte Type_ItemPosition = 5;
		public const byte Type_ItemFast = 6;
		public const byte Type_ItemQuality = 7;
		public const byte Type_ItemHighQuality = 8;

		public bool Visible;
		public bool Select;
		public TDAnimationImage ImageItem;
		public TDAnimateMemory Memory;
		/// <summary>
		/// Byte size of the serialized frame memory; the measuring Save pass computes it and the
		/// real pass writes it.
		/// </summary>
		public int FileSize;

		public TDAnimationImageGroup()
		{
			Visible = true;
		}
		/// <summary>
		/// On an open writer, it fetches the serialized memory starting from the recorded FileSize,
		/// writes the index, FileSize and the bytes, then releases the temporary memory. On an
		/// unopened writer it only records FileSize and advances past it plus 8 bytes, matching the
		/// two Int32 fields of the real pass.
		/// </summary>
		public bool Save(IIOBinaryWriter Writer)
		{
			if (Writer.HasOpen)
			{
				long Size = FileSize;
				TDMediaMemory Memory = this.Memory.GetFileMemory(ref Size);

				Writer.SetInt32(ImageItem.Index);
				Writer.SetInt32(FileSize);

				Writer.SetMemory(Memory.Memory, 0, Size);

				Memory.Release();
			}
			else
			{
				FileSize = (int)Memory.GetFileMemorySize();
				Writer.SetPosition((Writer.Position + FileSize) + sizeof(long));
			}
			return Writer.HasError == false;
		}
		/// <summary>
		/// Resolves the image index against images already loaded and takes a reference on that
		/// image. It then allocates frame memory for Main.Frames and copies FileSize bytes into it
		/// through a temporary TDMediaMemory, which is released after a failed read and after
		/// SetMemory.
		/// </summary>
		public static TDAnimationImageGroup Load(IIOBinaryReader Reader, TDAnimationMain Main)
		{
			TDAnimationImageGroup Item = new TDAnimationImageGroup();

			int ImageIndex = Reader.GetInt32();

			if (Reader.HasError)
			{
				Reader.LastID = TDAnimationMain.Error_Read;
				return null;
			}
			if (ImageIndex < 0 || ImageIndex >= Main.ImageList.Count)
			{
				Reader.LastID = TDAnimationMain.Error_System;
				return null;
			}

			Item.ImageItem = Main.ImageList[ImageIndex];
			Item.ImageItem.Reference++;

			Item.Memory = new TDAnimateMemory(Main.Frames);

			if (Item.Memory.HasMemory == false)
			{
				Reader.LastID = TDAnimationMain.Error_System;
				return null;
			}

			Item.FileSize = Reader.GetInt32();

			if (Reader.HasError)
			{
				Reader.LastID = TDAnimationMain.Error_Read;
				return null;
			}
			if (Item.FileSize < 0)
			{
				Reader.LastID = TDAnimationMain.Error_System;
				return null;
			}
			// FileSize must fit in the remaining bytes, checked before the temporary block is
			// allocated.
			if (Item.FileSize > Reader.Size - Reader.Position)
			{
				Reader.LastID = TDAnimationMain.Error_Read;
				return null;
			}

			TDMediaMemory MediaMemory = new TDMediaMemory(Item.FileSize, false);

			if (MediaMemory.HasMemory == false)
			{
				Reader.LastID = TDAnimationMain.Error_System;
				return null;
			}

			if (Reader.GetMemory(MediaMemory.Memory, 0, Item.FileSize) == false)
			{
				MediaMemory.Release();
				Reader.LastID = TDAnimationMain.Error_Read;
				return null;
			}

			bool SetResult = Item.Memory.SetMemory(MediaMemory.Memory, Item.FileSize);

			MediaMemory.Release();

			if (SetResult == false)
			{
				Reader.LastID = TDAnimationMain.Error_System;
				return null;
			}
			return Item;
		}
	}
	/// <summary>
	/// Binds one sound to frame positions kept in TDAnimateSoundMemory, sized by the animation's
	/// Frames and by the sound's span in frames.
	/// </summary>
	public class TDAnimationSoundGroup
	{
		public const byte Type_Nothing = 0;
		public const byte Type_Play = 1;
		public const byte Type_Run = 2;
		public const byte Type_Stop = 3;

		public bool Visible;
		public bool Select;
		public TDAnimationSound SoundItem;
		public TDAnimateSoundMemory Memory;
		public TDSoundPlayer Player;

		public TDAnimationSoundGroup()
		{
			Visible = true;
		}
		/// <summary>
		/// Writes the sound index and the position array, or a single zero Int32 when there are no
		/// positions. The measuring pass advances by 4 bytes per position plus 8, so an empty group
		/// takes 8 bytes in both passes.
		/// </summary>
		public bool Save(IIOBinaryWriter Writer)
		{
			if (Writer.HasOpen)
			{
				Writer.SetInt32(SoundItem.Index);

				int[] Array = Memory.GetPositionArray();

				if (Array == null || Array.Length == 0)
					Writer.SetInt32(0);
				else
					Writer.SetInt32Array(Array);
			}
			else
			{
				int Count = Memory.GetPositionCount();

				Writer.SetPosition((Writer.Position + (Count * sizeof(int))) + sizeof(long));
			}
			return Writer.HasError == false;
		}
		public static TDAnimationSoundGroup Load(IIOBinaryReader Reader, TDAnimationMain Main)
		{
			TDAnimationSoundGroup Item = new TDAnimationSoundGroup();

			int SoundIndex = Reader.GetInt32();

			if (Reader.HasError)
			{
				Reader.LastID = TDAnimationMain.Error_Read;
				return null;
			}
			if (SoundIndex < 0 || SoundIndex >= Main.SoundList.Count)
			{
				Reader.LastID = TDAnimationMain.Error_System;
				return null;
			}

			Item.SoundItem = Main.SoundList[SoundIndex];
			Item.SoundItem.Reference++;

			Item.Memory = new TDAnimateSoundMemory(Main.Frames, (int)((Item.SoundItem.Duration / (Main.Tick * 150000L)) + 1));

			if (Item.Memory.HasMemory == false)
			{
				Reader.LastID = TDAnimationMain.Error_System;
				return null;
			}

			int[] Array = Reader.GetInt32Array();

			if (Reader.HasError)
			{
				Reader.LastID = TDAnimationMain.Error_Read;
				return null;
			}
			// An empty array is valid and leaves the group with no positions.
			if (Array == null || Array.Length == 0)
				return Item;

			// More positions than frames are refused.
			if (Array.Length > Main.Frames)
			{
				Reader.LastID = TDAnimationMain.Error_System;
				return null;
			}

			if (Item.Memory.SetPositionArray(Array) == false)
			{
				Reader.LastID = TDAnimationMain.Error_System;
				return null;
			}
			return Item;
		}
	}
	public class TDAnimationSoundThread : TDThread
	{
		TDSoundPlayer MyPlayer;

		/// <summary>
		/// Opens a player on the given sound memory at construction; the message handler and the
		/// thread work are empty.
		/// </summary>
		public TDAnimationSoundThread(TDSoundMemory Memory)
		{
			MyPlayer = new TDSoundPlayer();

			MyPlayer.OpenSource(Memory.MemoryPointer);

			MyMessageHandle = Thread_MessageEvent;
		}
		private void Thread_MessageEvent(object Object)
		{
		}
		protected override void OnThreadWork()
		{
		}
	}
}
