/*
 * Represents one media entry of a project: an editable image with its paint, image and text tool
 * settings, or a video, sound, GIF, animation or other file held as raw memory. It writes itself
 * to and reads itself from the project's binary writer and reader. Save writes a type byte and
 * hands off to the matching per-type writer; the static Load reads that byte into a fresh item and
 * calls the matching reader, returning null on any failure. Each reader must consume fields in
 * exactly the order its writer produced them. For image items, fonts are kept in a dictionary
 * keyed by "name|size|style" strings, and the current font is saved as a position in that key
 * list.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

using IOSystem;

using TDDraw;
using TDMedia;


namespace WelsaTro
{
	/// <summary>
	/// Most state is in public fields. Which fields are filled depends on the constructor used, or
	/// on which Load method ran.
	/// </summary>
	public class WelsaTroItem
	{
		// Flags
		public const ushort Flag_PaintAlpha              = 0x0001; // 1
		/// <summary>
		/// Each flag is one bit of Flags. The Use* and Show* properties below each test and switch
		/// exactly one of these bits.
		/// </summary>
		public const ushort Flag_PaintOver               = 0x0002; // 2
		public const ushort Flag_PaintMultiColor         = 0x0004; // 4
		public const ushort Flag_PaintEllipse            = 0x0008; // 8
		public const ushort Flag_PaintPreview            = 0x0010; // 16
		public const ushort Flag_PaintMultiColorRotation = 0x0020; // 32
		public const ushort Flag_PaintRotationLever      = 0x0040; // 64

		public const ushort Flag_ImageOver               = 0x0080; // 128
		public const ushort Flag_ImageSize               = 0x0100; // 256
		public const ushort Flag_ImageAspectRatio        = 0x0200; // 512
		public const ushort Flag_ImageRotationLever      = 0x0400; // 1024

		public const ushort Flag_TextOver                = 0x0800; // 2048
		public const ushort Flag_TextRotationLever       = 0x1000; // 4096

		/// <summary>
		/// When set on the project's preview item, SaveImage writes a placeholder instead of the
		/// image bytes. LoadImage then takes the bytes from Project.PreviewByteArray.
		/// </summary>
		public const ushort Flag_ProjectPreview          = 0x8000; // 32768

		// ToolIndexz
		public const int ToolIndex_Color       = 0;
		/// <summary>
		/// Values stored in ToolIndex. The image constructor starts with ToolIndex_FillRect (2).
		/// </summary>
		public const int ToolIndex_Fill        = 1;
		public const int ToolIndex_FillRect    = 2;
		public const int ToolIndex_FillRoundRect = 3;
		public const int ToolIndex_FillEllipse = 4;
		public const int ToolIndex_Rect        = 5;
		public const int ToolIndex_RoundRect   = 6;
		public const int ToolIndex_Ellipse     = 7;
		public const int ToolIndex_Line        = 8;
		public const int ToolIndex_Pixel       = 9;

		/// <summary>
		/// Save writes this byte first and Load dispatches on it. Any value outside 0 to 5 makes
		/// Load fail and Save return false.
		/// </summary>
		public const byte File_Image     = 0;
		public const byte File_Video     = 1;
		public const byte File_Sound     = 2;
		public const byte File_Gif       = 3;
		public const byte File_Animation = 4;
		public const byte File_Various   = 5;

		// File infos
		public bool     Update     = false;
		public bool     MustSave   = false;

		// Position
		public int      ScrollX    = 0;
		public int      ScrollY    = 0;

		// Attributes
		public ushort   Flags      = 0;
		/// <summary>
		/// The parameterless constructor leaves this at File_Image until Load overwrites it with
		/// the byte read from the stream.
		/// </summary>
		public byte     FileType   = File_Image;

		// File infos
		public string   Name       = null;      // File name
		/// <summary>
		/// Every Load method rejects an extension that is empty or does not start with '.'.
		/// </summary>
		public string   FileExtention   = null; // File extention with dot
		/// <summary>
		/// Image items need a non-empty array to load. The media loaders turn a zero-length array
		/// into null.
		/// </summary>
		public byte[]   ByteArray  = null;      // File byte array
		/// <summary>
		/// The loaders require at least 100 for video, sound and GIF items and at least 0 for
		/// animations.
		/// </summary>
		public long     Duration   = 0;         // Video, Gif, Animation duration
		/// <summary>
		/// Holds the whole file for non-image items. The media Save methods read Memory.ByteSize
		/// without a null check, so those items need it set.
		/// </summary>
		public TDFileMemory Memory = null;

		// Image infos
		public TDDrawImage ThumbnailImage   = null; // Thumbnail

		public TDDrawImage Image            = null; // Image bitmap
		public TDDrawImageFormat ImageFormat;

		public Rectangle ImageRect          = new Rectangle();
		public Size      ImageSize          = new Size();

		public int      ImageID            = 0;
		public uint     ImageColor;
		public uint     ImageTransparentColor = 0x00000000;
		public int      ImageRotationLeverLength;
		public double   ImageRotationAngle = 0.0;

		/// <summary>
		/// Given a new value during each SaveImage from the project's running ImageIndex counter,
		/// so it follows the order in which images were written.
		/// </summary>
		public int      Index              = 0;      // Index
		/// <summary>
		/// LoadImage only stores the number written in ImageGroup's place. This class never turns
		/// it back into an ImageGroup reference.
		/// </summary>
		public int      IndexGroup;                  // Index Image group
		public int      Reference          = 0;      // Image reference ID

		/// <summary>
		/// A Reference of 0 means no reference.
		/// </summary>
		public bool HasReference {
			get { if (Reference!=0) return true; return false; }
		}

		// Attribute
		public int      ToolIndex;
		public byte     PaintAlpha         = 0;
		public uint     PaintColor;
		public uint     BackColor;
		public int      PaintLineSize;
		public Size     PaintRoundSize;

		public int      PaintRotationLeverLength;
		public double   PaintRotationAngle = 0.0;

		/// <summary>
		/// Each setter returns early if the bit already matches and otherwise XORs it. Assigning
		/// the same value twice is therefore harmless, whereas a plain XOR would flip it back.
		/// Example: Flags 0x0003 with UsePaintAlpha = false gives 0x0002.
		/// </summary>
		public bool UsePaintAlpha {
			get { if ((Flags&Flag_PaintAlpha)!=0) return true; return false; }
			set {
				if (value==UsePaintAlpha) return;
				Flags ^= Flag_PaintAlpha;
			}
		}

		public bool UsePaintOver {
			get { if ((Flags&Flag_PaintOver)!=0) return true; return false; }
			set {
				if (value==UsePaintOver) return;
				Flags ^= Flag_PaintOver;
			}
		}

		public bool UsePaintMultiColor {
			get { if ((Flags&Flag_PaintMultiColor)!=0) return true; return false; }
			set {
				if (value==UsePaintMultiColor) return;
				Flags ^= Flag_PaintMultiColor;
			}
		}

		public bool UsePaintEllipse {
			get { if ((Flags&Flag_PaintEllipse)!=0) return true; return false; }
			set {
				if (value==UsePaintEllipse) return;
				Flags ^= Flag_PaintEllipse;
			}
		}

		public bool UsePaintPreview {
			get { if ((Flags&Flag_PaintPreview)!=0) return true; return false; }
			set {
				if (value==UsePaintPreview) return;
				Flags ^= Flag_PaintPreview;
			}
		}

		public bool UsePaintMultiColorRotation {
			get { if ((Flags&Flag_PaintMultiColorRotation)!=0) return true; return false; }
			set {
				if (value==UsePaintMultiColorRotation) return;
				Flags ^= Flag_PaintMultiColorRotation;
			}
		}

		// Image Flags
		public bool UseImageOver {
			get { if ((Flags&Flag_ImageOver)!=0) return true; return false; }
			set {
				if (value==UseImageOver) return;
				Flags ^= Flag_ImageOver;
			}
		}

		public bool UseImageSize {
			get { if ((Flags&Flag_ImageSize)!=0) return true; return false; }
			set {
				if (value==UseImageSize) return;
				Flags ^= Flag_ImageSize;
			}
		}

		public bool UseImageAspectRatio {
			get { if ((Flags&Flag_ImageAspectRatio)!=0) return true; return false; }
			set {
				if (value==UseImageAspectRatio) return;
				Flags ^= Flag_ImageAspectRatio;
			}
		}

		// Text Flags
		public bool UseTextOver {
			get { if ((Flags&Flag_TextOver)!=0) return true; return false; }
			set {
				if (value==UseTextOver) return;
				Flags ^= Flag_TextOver;
			}
		}

		/// <summary>
		/// LoadImage reads this bit straight from the stored Flags to decide where the image bytes
		/// come from.
		/// </summary>
		public bool UseProjectPreview {
			get { if ((Flags&Flag_ProjectPreview)!=0) return true; return false; }
			set {
				if (value==UseProjectPreview) return;
				Flags ^= Flag_ProjectPreview;
			}
		}

		// Rotation Flags
		public bool ShowPaintRotationLever {
			// The three lever bits are set by the image constructor and otherwise only change
			// through these setters or through Flags loaded from a file.
			get { if ((Flags&Flag_PaintRotationLever)!=0) return true; return false; }
			set {
				if (value==ShowPaintRotationLever) return;
				Flags ^= Flag_PaintRotationLever;
			}
		}

		public bool ShowImageRotationLever {
			get { if ((Flags&Flag_ImageRotationLever)!=0) return true; return false; }
			set {
				if (value==ShowImageRotationLever) return;
				Flags ^= Flag_ImageRotationLever;
			}
		}

		public bool ShowTextRotationLever {
			get { if ((Flags&Flag_TextRotationLever)!=0) return true; return false; }
			set {
				if (value==ShowTextRotationLever) return;
				Flags ^= Flag_TextRotationLever;
			}
		}

		/// <summary>
		/// Four bytes per pixel. Example: 1920 x 1080 gives 8,294,400.
		/// </summary>
		public long DisplaySize {
			get {
				return (ImageSize.Width*ImageSize.Height*4L);
			}
		}

		/// <summary>
		/// Memory takes precedence over ByteArray, so an item with both reports only the Memory
		/// size. With neither it reports 0.
		/// </summary>
		public long FileByteSize {
			get {
				if (Memory!=null) {
					return Memory.ByteSize;
				}
				if (ByteArray!=null) {
					return ByteArray.LongLength;
				}
				return 0;
			}
		}

		/// <summary>
		/// Unlike FileByteSize, this adds up every buffer the item holds, so an item with both
		/// Memory and ByteArray counts both.
		/// </summary>
		public long MemoryByteSize {
			get {
				long size = 0;
				if (Image!=null) {
					size += Image.SLargeByteSize;
				}
				if (Memory!=null) {
					size += Memory.ByteSize;
				}
				if (ByteArray!=null) {
					size += ByteArray.LongLength;
				}
				if (AnimationItem!=null) {
					size += AnimationItem.MemorySize;
				}
				return size;
			}
		}

		public long RestoreByteSize {
			get {
				if (Restore!=null) {
					return Restore.Size;
				}
				return 0;
			}
		}

		// Color lists
		public List<uint>          ColorList    = null;
		public List<byte>          AlphaList    = null;

		/// <summary>
		/// SaveImage writes this item's Index after PaletteArgs.Save. LoadImage uses that number to
		/// pick an entry from PaletteArgs' lists, or builds a default 256-entry array when the
		/// number is out of range.
		/// </summary>
		public WelsaTroPaletteColorArray MultiColorItem  = null;
		public WelsaTroPaletteAlphaArray MultiAlphaItem  = null;
		public WelsaTroPaletteArgs       PaletteArgs     = null;

		// Text infos
		public TDDrawFont TextFont;
		public uint     TextColor;
		public int      TextRotationLeverLength;
		public double   TextRotationAngle  = 0.0;
		public WelsaTroPaletteArgs   TextPaletteArgs = null;


		// Save restore
		public WelsaTroRestore     Restore     = null;
		/// <summary>
		/// Keys are "Name|Size|StyleByte". A value can be null when no font could be created for a
		/// key, so a lookup may succeed and still return null. Enumeration order decides the font
		/// index written by SaveImage.
		/// </summary>
		public Dictionary<string, TDDrawFont> TextFontDictionary = null;

		public WelsaTroImageGroup ImageGroup   = null;

		public TDAnimationMain  AnimationItem = null;

		/// <summary>
		/// Leaves lists, palettes, fonts and Restore null. Load relies on the Load* method for the
		/// type to fill whatever that type needs.
		/// </summary>
		public WelsaTroItem()
		{
		}

		/// <summary>
		/// If ByteArray is null, the image is encoded as PNG and the format is forced to Png.
		/// Otherwise the given bytes and Format are kept as they are.
		/// </summary>
		public WelsaTroItem(TDDrawImage Image, System.Drawing.Size ImageSize, TDDrawImageFormat Format, byte[] ByteArray)
		{
			this.Image = Image;
			this.ImageSize = ImageSize;
			// ImageRect is a field, so setting Size changes the stored rectangle. Its location
			// stays at 0,0.
			ImageRect.Size = ImageSize;

			if (ByteArray==null) {
				this.ByteArray = Image.ToArrayImage(System.Drawing.Imaging.ImageFormat.Png);
				ImageFormat    = TDDrawImageFormat.Png;
			}
			else {
				this.ByteArray = ByteArray;
				ImageFormat    = Format;
			}

			// The extension comes from the chosen format, so a PNG fallback also gets the PNG
			// extension.
			FileExtention  = TDDrawImage.GetFormatExtention(ImageFormat);

			Restore        = new WelsaTroRestore();

			ColorList      = new List<uint>();
			AlphaList      = new List<byte>();
			TextFontDictionary = new Dictionary<string,TDDrawFont>();

			PaletteArgs    = new WelsaTroPaletteArgs();
			TextPaletteArgs = new WelsaTroPaletteArgs();

			ToolIndex      = ToolIndex_FillRect;
			PaintLineSize  = 1;
			PaintRoundSize = new Size(12, 14);
			PaintColor     = 0xFFFF0000;
			PaintAlpha     = 0;
			PaintRotationLeverLength = 100;

			BackColor      = 0xFFFFFFFF;
			ImageColor     = 0xFFFFFFFF;
			ImageRotationLeverLength = 100;

			// Flags starts at 0, so each setter here flips its bit once. Together with the Use*
			// lines below this gives Flags = 0x1FD2.
			ShowPaintRotationLever = true;
			ShowImageRotationLever = true;
			ShowTextRotationLever  = true;

			TextColor      = 0xFF000000;
			TextFont       = WelsaTroFont.Font;
			TextRotationLeverLength = 100;

			UsePaintOver   = true;
			UsePaintPreview = true;

			UseImageOver   = true;
			UseImageSize   = true;
			UseImageAspectRatio = true;

			UseTextOver    = true;

			// Default 256-entry color and alpha ramps. LoadImage builds the same defaults when a
			// stored index does not resolve.
			MultiColorItem = new WelsaTroPaletteColorArray(256, 0x00FF0000, 0xFFFF0000);
			MultiAlphaItem = new WelsaTroPaletteAlphaArray(256, 0, 255);
		}

		/// <summary>
		/// Sets only what the media writers need besides the name. Name and FileExtention stay null
		/// here and are written as they are by the Save methods.
		/// </summary>
		public WelsaTroItem(byte FileType, long Duration, TDFileMemory Memory, Size ImageSize)
		{
			this.FileType  = FileType;
			this.Duration  = Duration;
			this.Memory    = Memory;
			this.ImageSize = ImageSize;

			BackColor      = 0xFFFFFFFF;
		}

		// AnimationItem
		public WelsaTroItem(TDAnimationMain AnimationItem)
		{
			// Fills a blank image of the animation's size with its color. It also takes a memory
			// snapshot through MakeMemory, which SaveAnimation writes out.
			this.FileType     = File_Animation;
			this.Image        = new TDDrawImage(AnimationItem.Width, AnimationItem.Height, AnimationItem.Color);
			this.ImageRect    = new Rectangle(0, 0, AnimationItem.Width, AnimationItem.Height);
			this.ImageColor   = AnimationItem.Color;
			this.Duration     = AnimationItem.Duration;
			this.ImageSize    = ImageRect.Size;

			this.AnimationItem   = AnimationItem;
			this.Memory          = AnimationItem.MakeMemory();

			this.BackColor    = 0xFFFFFFFF;
		}

		/// <summary>
		/// The write order here is the exact read order of LoadImage. Writer.HasError is checked
		/// after each group, and the first error returns Project.SaveError's result.
		/// </summary>
		public bool SaveImage(WelsaTroProject Project)
		{
			IOBinaryWriter Writer = Project.Writer;

			Writer.SetString(Name);
			Writer.SetString(FileExtention);

			Writer.SetUInt8((byte)ImageFormat);

			Writer.SetUInt16(Flags);

			Writer.SetRectangle(ImageRect);

			// A zero Int32 stands where the byte array would be. LoadImage reads and discards one
			// Int32 at this spot when the preview flag is set.
			if (Project.PreviewItem==this&&UseProjectPreview) {
				Writer.SetInt32(0);
			}
			else {
				Writer.SetByteArray(ByteArray);
			}

			// Assigned before the error check, so the counter also advances for an image whose
			// later writes fail.
			Index = Project.ImageIndex;
			Project.ImageIndex++;

			if (Writer.HasError) { return Project.SaveError(WelsaTroProject.SaveError_Write); }

			Writer.SetInt32(ToolIndex);

			Writer.SetUInt8(PaintAlpha);
			Writer.SetUInt32(PaintColor);
			Writer.SetUInt32(BackColor);
			Writer.SetUInt32(ImageColor);
			Writer.SetUInt32(ImageTransparentColor);
			Writer.SetUInt32(TextColor);
			Writer.SetInt32(PaintLineSize);
			Writer.SetSize(PaintRoundSize);
			Writer.SetInt32(PaintRotationLeverLength);
			Writer.SetDouble(PaintRotationAngle);
			Writer.SetInt32(ImageRotationLeverLength);
			Writer.SetDouble(ImageRotationAngle);
			Writer.SetInt32(TextRotationLeverLength);
			Writer.SetDouble(TextRotationAngle);

			if (Writer.HasError) { return Project.SaveError(WelsaTroProject.SaveError_Write); }

			// Each list is written as a count followed by its elements. LoadImage rebuilds both
			// lists in the same order.
			Writer.SetInt32(AlphaList.Count);

			foreach (byte color in AlphaList) {
				Writer.SetUInt8(color);
			}

			Writer.SetInt32(ColorList.Count);

			foreach (uint color in ColorList) {
				Writer.SetUInt32(color);
			}

			if (Writer.HasError) { return Project.SaveError(WelsaTroProject.SaveError_Write); }

			// Both indices are reset to -1 before PaletteArgs.Save, so the values written are -1
			// unless that call assigns them.
			MultiAlphaItem.Index = -1;
			MultiColorItem.Index = -1;

			if (!PaletteArgs.Save(Writer)) { return Project.SaveError(WelsaTroProject.SaveError_Write); }

			Writer.SetInt32(MultiAlphaItem.Index);
			Writer.SetInt32(MultiColorItem.Index);

			if (!TextPaletteArgs.Save(Writer)) { return Project.SaveError(WelsaTroProject.SaveError_Write); }

			// Keys are written in dictionary order, followed by the position of the current font's
			// key, or -1 if it is absent. Example: keys A, B, C with TextFont's key equal to B
			// writes index 1. LoadImage rebuilds its font array in the same order, so the position
			// lines up.
			Writer.SetInt32(TextFontDictionary.Count);
			int i = 0;
			int index = -1;
			string fontkeystring = GetFontKeyString(TextFont);

			foreach (string key in TextFontDictionary.Keys) {
				Writer.SetString(key);
				if (key==fontkeystring) index = i;
				i++;
			}

			Writer.SetInt32(index);

			// -1 marks an image without a group.
			if (ImageGroup==null) Writer.SetInt32(-1);
			else Writer.SetInt32(ImageGroup.Index);

			if (Writer.HasError) { return Project.SaveError(WelsaTroProject.SaveError_Write); }

			return true;
		}

		/// <summary>
		/// Layout: name, extension, size, duration, optional byte array or a zero Int32, then a
		/// byte count and the raw memory. LoadVideo reads it back in this order.
		/// </summary>
		public bool SaveVideo(WelsaTroProject Project)
		{
			IOBinaryWriter Writer = Project.Writer;

			Writer.SetString(Name);
			Writer.SetString(FileExtention);

			Writer.SetSize(ImageSize);
			Writer.SetInt64(Duration);

			if (ByteArray!=null) Writer.SetByteArray(ByteArray);
			else Writer.SetInt32(0);

			// The byte count is written as a 32-bit value and the loaders read it as an Int32.
			Writer.SetInt32((int)Memory.ByteSize);
			Writer.SetMemory(Memory.InternalMemory, 0L, Memory.ByteSize);

			if (Writer.HasError) { return Project.SaveError(WelsaTroProject.SaveError_Write); }

			return true;
		}

		/// <summary>
		/// Same layout as SaveVideo. LoadSound reads it back.
		/// </summary>
		public bool SaveSound(WelsaTroProject Project)
		{
			IOBinaryWriter Writer = Project.Writer;

			Writer.SetString(Name);
			Writer.SetString(FileExtention);

			Writer.SetSize(ImageSize);
			Writer.SetInt64(Duration);

			if (ByteArray!=null) Writer.SetByteArray(ByteArray);
			else Writer.SetInt32(0);

			Writer.SetInt32((int)Memory.ByteSize);
			Writer.SetMemory(Memory.InternalMemory, 0L, Memory.ByteSize);

			if (Writer.HasError) { return Project.SaveError(WelsaTroProject.SaveError_Write); }

			return true;
		}

		/// <summary>
		/// Same layout as SaveVideo. LoadGif reads it back.
		/// </summary>
		public bool SaveGif(WelsaTroProject Project)
		{
			IOBinaryWriter Writer = Project.Writer;

			Writer.SetString(Name);
			Writer.SetString(FileExtention);

			Writer.SetSize(ImageSize);
			Writer.SetInt64(Duration);

			if (ByteArray!=null) Writer.SetByteArray(ByteArray);
			else Writer.SetInt32(0);

			Writer.SetInt32((int)Memory.ByteSize);
			Writer.SetMemory(Memory.InternalMemory, 0L, Memory.ByteSize);

			if (Writer.HasError) { return Project.SaveError(WelsaTroProject.SaveError_Write); }

			return true;
		}

		/// <summary>
		/// Same as SaveVideo except that BackColor follows Duration, matching the extra read in
		/// LoadAnimation.
		/// </summary>
		public bool SaveAnimation(WelsaTroProject Project)
		{
			IOBinaryWriter Writer = Project.Writer;

			Writer.SetString(Name);
			Writer.SetString(FileExtention);

			Writer.SetSize(ImageSize);
			Writer.SetInt64(Duration);
			Writer.SetUInt32(BackColor);

			if (ByteArray!=null) Writer.SetByteArray(ByteArray);
			else Writer.SetInt32(0);

			Writer.SetInt32((int)Memory.ByteSize);
			Writer.SetMemory(Memory.InternalMemory, 0L, Memory.ByteSize);

			if (Writer.HasError) { return Project.SaveError(WelsaTroProject.SaveError_Write); }

			return true;
		}

		/// <summary>
		/// Only the name, extension and raw memory are stored, with no size or duration.
		/// </summary>
		public bool SaveVarious(WelsaTroProject Project)
		{
			IOBinaryWriter Writer = Project.Writer;

			Writer.SetString(Name);
			Writer.SetString(FileExtention);

			Writer.SetInt32((int)Memory.ByteSize);
			Writer.SetMemory(Memory.InternalMemory, 0L, Memory.ByteSize);

			if (Writer.HasError) { return Project.SaveError(WelsaTroProject.SaveError_Write); }

			return true;
		}

		// Load
		public bool LoadImage(WelsaTroProject Project)
		{
			// Reads fields in SaveImage's order. Any read error or failed check returns
			// Project.LoadReadError's result and leaves the item partly filled.
			IOBinaryReader Reader = Project.Reader;

			Name = Reader.GetString();
			FileExtention = Reader.GetString();
			if (Reader.HasError) { return Project.LoadReadError(); }

			// An empty name or an extension without a leading dot counts as a corrupt entry.
			if (Name==null || Name == string.Empty) { return Project.LoadReadError(); }
			if (FileExtention==null || FileExtention == string.Empty || FileExtention[0]!='.') { return Project.LoadReadError(); }

			ImageFormat = (TDDrawImageFormat)Reader.GetUInt8();

			Flags       = Reader.GetUInt16();
			ImageRect   = Reader.GetRectangle();

			// Discards the zero placeholder, shares the project's preview bytes, and records this
			// item as the preview item so the next save writes the placeholder again.
			if (UseProjectPreview) {
				Reader.GetInt32();
				ByteArray = Project.PreviewByteArray;
				Project.PreviewItem = this;
			}
			else {
				ByteArray = Reader.GetByteArray();
			}

			if (Reader.HasError) { return Project.LoadReadError(); }
			// An image entry with no bytes is rejected, whether read from the stream or taken from
			// the preview.
			if (ByteArray == null || ByteArray.Length == 0) { return Project.LoadReadError(); }

			ToolIndex = Reader.GetInt32();

			PaintAlpha = Reader.GetUInt8();

			PaintColor = Reader.GetUInt32();
			BackColor  = Reader.GetUInt32();
			ImageColor = Reader.GetUInt32();
			ImageTransparentColor = Reader.GetUInt32();
			TextColor  = Reader.GetUInt32();

			PaintLineSize  = Reader.GetInt32();
			PaintRoundSize = Reader.GetSize();

			PaintRotationLeverLength = Reader.GetInt32();
			PaintRotationAngle = Reader.GetDouble();

			ImageRotationLeverLength = Reader.GetInt32();
			ImageRotationAngle = Reader.GetDouble();

			TextRotationLeverLength = Reader.GetInt32();
			TextRotationAngle = Reader.GetDouble();

			if (Reader.HasError) { return Project.LoadReadError(); }

			// A zero or negative count leaves the list empty. Each element read is checked so a
			// truncated stream stops early.
			int count = Reader.GetInt32();
			AlphaList = new List<byte>();

			for (int i = 0; i < count; i++) {
				AlphaList.Add(Reader.GetUInt8());
				if (Reader.HasError) { return Project.LoadReadError(); }
			}

			count = Reader.GetInt32();
			ColorList = new List<uint>();

			for (int i = 0; i < count; i++) {
				ColorList.Add(Reader.GetUInt32());
				if (Reader.HasError) { return Project.LoadReadError(); }
			}

			PaletteArgs = WelsaTroPaletteArgs.Load(Reader);

			if (PaletteArgs == null) { return Project.LoadReadError(); }

			int index = Reader.GetInt32();

			// A stored -1 or an out-of-range number falls back to a fresh default array instead of
			// failing.
			if (index >= 0 && index < PaletteArgs.AlphaArrayList.Count)
				MultiAlphaItem = PaletteArgs.AlphaArrayList[index];
			else MultiAlphaItem = new WelsaTroPaletteAlphaArray(256, 0, 255);

			index = Reader.GetInt32();

			if (index >= 0 && index < PaletteArgs.ColorArrayList.Count)
				MultiColorItem = PaletteArgs.ColorArrayList[index];
			else MultiColorItem = new WelsaTroPaletteColorArray(256, 0x00FF0000, 0xFFFF0000);

			TextPaletteArgs = WelsaTroPaletteArgs.Load(Reader);
			if (TextPaletteArgs == null) { return Project.LoadReadError(); }

			TextFontDictionary = new Dictionary<string, TDDrawFont>();
			count = Reader.GetInt32();

			// Each key is parsed and registered through AddFont(string). fonts[i] is null for keys
			// that could not become a font.
			if (count > 0) {
				TDDrawFont[] fonts = new TDDrawFont[count];
				string keystring;

				for (int i = 0; i < count; i++)
				{
					keystring = Reader.GetString();
					if (Reader.HasError) { return Project.LoadReadError(); }

					fonts[i] = AddFont(keystring);
				}

				index = Reader.GetInt32();

				// -1 selects the default font. Any other value outside 0 to count-1 is an error,
				// and an entry whose font could not be built also falls back to the default.
				if (index == -1) TextFont = WelsaTroFont.Font;
				else {
					if (index < 0 || index >= count) return Project.LoadReadError();

					if (fonts[index] == null) {
						TextFont = WelsaTroFont.Font;
					}
					else TextFont = fonts[index];
				}
			}
			else {
				// With no fonts, SaveImage still wrote an index (-1), so it is read and discarded
				// to keep the stream aligned.
				Reader.GetInt32();
				TextFont = WelsaTroFont.Font;
			}

			IndexGroup = Reader.GetInt32();

			if (Reader.HasError) { return Project.LoadReadError(); }

			// Undo history starts empty after loading, and ImageSize is derived from the loaded
			// rectangle.
			Restore  = new WelsaTroRestore();

			ImageSize = ImageRect.Size;

			// Only image items register themselves in the project's image list during loading.
			Project.ImageList.Add(this);

			return true;
		}

		/// <summary>
		/// Reads SaveVideo's layout. It rejects a duration under 100, a size under 1x1, or a stored
		/// memory block of fewer than 20 bytes.
		/// </summary>
		public bool LoadVideo(WelsaTroProject Project)
		{
			IOBinaryReader Reader = Project.Reader;

			Name = Reader.GetString();
			FileExtention = Reader.GetString();
			if (Reader.HasError) { return Project.LoadReadError(); }

			if (Name==null || Name == string.Empty) { return Project.LoadReadError(); }
			if (FileExtention==null || FileExtention == string.Empty || FileExtention[0]!='.') { return Project.LoadReadError(); }

			ImageSize = Reader.GetSize();
			Duration  = Reader.GetInt64();
			if (Duration<100 || ImageSize.Width<1 || ImageSize.Height<1) { return Project.LoadReadError(); }

			ByteArray = Reader.GetByteArray();
			if (Reader.HasError) { return Project.LoadReadError(); }

			// An empty array read back from the zero written by the saver becomes null again, as
			// it was before saving.
			if (ByteArray != null && ByteArray.Length == 0) ByteArray = null;

			int byteCount = Reader.GetInt32();
			if (byteCount < 20) { return Project.LoadReadError(); }

			// The memory is allocated first and then filled directly from the reader for byteCount
			// bytes.
			Memory = new TDFileMemory(byteCount);
			if (Memory == null || !Memory.HasMemory) { return Project.LoadReadError(); }

			Reader.GetMemory(Memory.InternalMemory, 0, byteCount);
			if (Reader.HasError) { return Project.LoadReadError(); }

			return true;
		}

		/// <summary>
		/// Same as LoadVideo except that width and height of 0 are accepted.
		/// </summary>
		public bool LoadSound(WelsaTroProject Project)
		{
			IOBinaryReader Reader = Project.Reader;

			Name = Reader.GetString();
			FileExtention = Reader.GetString();
			if (Reader.HasError) { return Project.LoadReadError(); }

			if (Name==null || Name == string.Empty) { return Project.LoadReadError(); }
			if (FileExtention==null || FileExtention == string.Empty || FileExtention[0]!='.') { return Project.LoadReadError(); }

			ImageSize = Reader.GetSize();
			Duration  = Reader.GetInt64();
			if (Duration<100 || ImageSize.Width<0 || ImageSize.Height<0) { return Project.LoadReadError(); }

			ByteArray = Reader.GetByteArray();
			if (Reader.HasError) { return Project.LoadReadError(); }

			if (ByteArray != null && ByteArray.Length == 0) ByteArray = null;

			int byteCount = Reader.GetInt32();
			if (byteCount < 20) { return Project.LoadReadError(); }

			Memory = new TDFileMemory(byteCount);
			if (Memory == null || !Memory.HasMemory) { return Project.LoadReadError(); }

			Reader.GetMemory(Memory.InternalMemory, 0, byteCount);
			if (Reader.HasError) { return Project.LoadReadError(); }

			return true;
		}

		/// <summary>
		/// Same checks as LoadVideo.
		/// </summary>
		public bool LoadGif(WelsaTroProject Project)
		{
			IOBinaryReader Reader = Project.Reader;

			Name = Reader.GetString();
			FileExtention = Reader.GetString();
			if (Reader.HasError) { return Project.LoadReadError(); }

			if (Name==null || Name == string.Empty) { return Project.LoadReadError(); }
			if (FileExtention==null || FileExtention == string.Empty || FileExtention[0]!='.') { return Project.LoadReadError(); }

			ImageSize = Reader.GetSize();
			Duration  = Reader.GetInt64();
			if (Duration<100 || ImageSize.Width<1 || ImageSize.Height<1) { return Project.LoadReadError(); }

			ByteArray = Reader.GetByteArray();
			if (Reader.HasError) { return Project.LoadReadError(); }

			if (ByteArray != null && ByteArray.Length == 0) ByteArray = null;

			int byteCount = Reader.GetInt32();
			if (byteCount < 20) { return Project.LoadReadError(); }

			Memory = new TDFileMemory(byteCount);
			if (Memory == null || !Memory.HasMemory) { return Project.LoadReadError(); }

			Reader.GetMemory(Memory.InternalMemory, 0, byteCount);
			if (Reader.HasError) { return Project.LoadReadError(); }

			return true;
		}

		/// <summary>
		/// BackColor is read before validation. Any duration of 0 or more passes, but the size must
		/// be at least 1x1.
		/// </summary>
		public bool LoadAnimation(WelsaTroProject Project)
		{
			IOBinaryReader Reader = Project.Reader;

			Name = Reader.GetString();
			FileExtention = Reader.GetString();
			if (Reader.HasError) { return Project.LoadReadError(); }

			if (Name==null || Name == string.Empty) { return Project.LoadReadError(); }
			if (FileExtention==null || FileExtention == string.Empty || FileExtention[0]!='.') { return Project.LoadReadError(); }

			ImageSize = Reader.GetSize();
			Duration  = Reader.GetInt64();
			BackColor = Reader.GetUInt32();

			if (Duration<0 || ImageSize.Width<1 || ImageSize.Height<1) { return Project.LoadReadError(); }

			ByteArray = Reader.GetByteArray();
			if (Reader.HasError) { return Project.LoadReadError(); }

			if (ByteArray != null && ByteArray.Length == 0) ByteArray = null;

			int byteCount = Reader.GetInt32();
			if (byteCount < 20) { return Project.LoadReadError(); }

			Memory = new TDFileMemory(byteCount);
			if (Memory == null || !Memory.HasMemory) { return Project.LoadReadError(); }

			Reader.GetMemory(Memory.InternalMemory, 0, byteCount);
			if (Reader.HasError) { return Project.LoadReadError(); }

			return true;
		}

		/// <summary>
		/// Any block of at least one byte is accepted.
		/// </summary>
		public bool LoadVarious(WelsaTroProject Project)
		{
			IOBinaryReader Reader = Project.Reader;

			Name = Reader.GetString();
			FileExtention = Reader.GetString();
			if (Reader.HasError) { return Project.LoadReadError(); }

			if (Name==null || Name == string.Empty) { return Project.LoadReadError(); }
			if (FileExtention==null || FileExtention == string.Empty || FileExtention[0]!='.') { return Project.LoadReadError(); }

			int byteCount = Reader.GetInt32();
			if (byteCount < 1) { return Project.LoadReadError(); }

			Memory = new TDFileMemory(byteCount);
			if (Memory == null || !Memory.HasMemory) { return Project.LoadReadError(); }

			Reader.GetMemory(Memory.InternalMemory, 0, byteCount);
			if (Reader.HasError) { return Project.LoadReadError(); }

			return true;
		}

		/// <summary>
		/// The type byte is written even when FileType is unknown, in which case nothing else
		/// follows and false is returned.
		/// </summary>
		public bool Save(WelsaTroProject Project)
		{
			Project.Writer.SetUInt8(FileType);

			switch (FileType) {
			case File_Image     : return SaveImage(Project);
			case File_Video     : return SaveVideo(Project);
			case File_Sound     : return SaveSound(Project);
			case File_Gif       : return SaveGif(Project);
			case File_Animation : return SaveAnimation(Project);
			case File_Various   : return SaveVarious(Project);
			}

			return false;
		}



		// Font handling
		public TDDrawFont AddFont(TDDrawFont Font)
		{
			// Returns the instance already stored under the same key, which may be null, so a
			// caller should use the returned font rather than its argument.
			if (Font==null) { return null; }

			string key = Font.Name + "|" + Font.Size + "|" + ((byte)Font.Style);

			if (TextFontDictionary.ContainsKey(key)) {
				return TextFontDictionary[key];
			}

			TextFontDictionary[key] = Font;

			return Font;
		}

		/// <summary>
		/// Never creates a font. An unknown key is reserved with a null value and null is returned.
		/// </summary>
		public TDDrawFont AddFont(string Name, int Size, byte Style)
		{
			if (Name == null || Name == string.Empty) { return null; }

			string key = Name + "|" + Size + "|" + Style;

			if (TextFontDictionary.ContainsKey(key)) {
				return TextFontDictionary[key];
			}

			TextFontDictionary[key] = null;

			return null;
		}

		/// <summary>
		/// Parses "name|size|style", creates the font, and rebuilds the key from it. The font is
		/// kept only if the rebuilt key is identical; otherwise the key is stored with null.
		/// Example: "Arial|12|1" yields size 12 and style 1, which rebuilds to the same string and
		/// is stored.
		/// </summary>
		public TDDrawFont AddFont(string KeyString)
		{
			if (KeyString == null || KeyString == string.Empty) { return null; }

			TDDrawFont Font = null;

			string[] items;
			string last_name;
			float   last_size;
			FontStyle last_style;
			string reverse;

			try
			{
				// Empty pieces are dropped, so "|12|0" gives two items and returns null without
				// registering anything.
				items = KeyString.Split(new char[1] { '|' }, StringSplitOptions.RemoveEmptyEntries);
				if (items==null||items.Length!=3) return null;

				last_name  = items[0];
				// The size is parsed as an integer. A key such as "Arial|12.5|0" throws, is
				// caught, and returns null without touching the dictionary.
				last_size  = int.Parse(items[1]);
				last_style = (FontStyle)byte.Parse(items[2]);

				Font         = new TDDrawFont(last_name, last_size, last_style, GraphicsUnit.Pixel);
				if (Font==null||!Font.HasHandle) return null;
			}
			catch (Exception) { return null; }

			reverse = Font.Name + "|" + Font.Size + "|" + ((byte)Font.Style);

			// A mismatch means the created font reports a different name, size or style. Storing
			// null keeps the key so the font list still round-trips.
			if (KeyString!=reverse) {
				TextFontDictionary[KeyString] = null;
			    return null;
			}

			TextFontDictionary[KeyString] = Font;

			return Font;
		}

		/// <summary>
		/// Builds the key the same way as AddFont(TDDrawFont), so only an entry added under that
		/// exact name, size and style is removed.
		/// </summary>
		public void RemoveFont(TDDrawFont Font)
		{
			if (Font==null) { return; }

			string key = Font.Name + "|" + Font.Size + "|" + ((byte)Font.Style);

			TextFontDictionary.Remove(key);
		}

		public void RemoveFont(string KeyString)
		{
			if (KeyString == null || KeyString == string.Empty) { return; }

			TextFontDictionary.Remove(KeyString);
		}

		public bool ContainsFont(TDDrawFont Font)
		{
			if (Font==null) { return false; }

			string key = Font.Name + "|" + Font.Size + "|" + ((byte)Font.Style);

			return TextFontDictionary.ContainsKey(key);
		}

		public TDDrawFont GetFont(string KeyString)
		{
			if (KeyString == null || KeyString == string.Empty) { return null; }

			// Returns null both for unknown keys and for keys registered without a usable font.
			if (TextFontDictionary.ContainsKey(KeyString)) {
				return TextFontDictionary[KeyString];
			}

			return null;
		}

		/// <summary>
		/// Same key format as the dictionary. SaveImage uses it to locate the current font's
		/// position.
		/// </summary>
		public string GetFontKeyString(TDDrawFont Font)
		{
			if (Font==null) { return null; }

			string key = Font.Name + "|" + Font.Size + "|" + (byte)Font.Style;

			return key;
		}



		/// <summary>
		/// Compares length and then each byte. Returns false if either array is null, including
		/// when both are.
		/// </summary>
		public bool IsEqualByteArray(byte[] ByteArray)
		{
			if (ByteArray == null || this.ByteArray == null) { return false; }
			if (ByteArray.Length != this.ByteArray.Length) { return false; }

			for (int i = 0; i < ByteArray.Length; i++) {
				if (ByteArray[i] != this.ByteArray[i]) { return false; }
			}

			return true;
		}

		/// <summary>
		/// Reads the whole file with a single Read call into an array of the file's length. Any
		/// exception yields null.
		/// </summary>
		public static byte[] LoadFile(string FilePath)
		{
			try {
				FileStream fs = new FileStream(FilePath, FileMode.Open, FileAccess.Read);
				byte[] ByteArray = new byte[fs.Length];
				fs.Read(ByteArray, 0, (int)fs.Length);
				fs.Close();
				return ByteArray;
			}
			catch (Exception) {}

			return null;
		}

		public static TDFileMemory LoadFileMemory(string FilePath)
		{
			TDFileMemory Memory = new TDFileMemory(FilePath);
			return Memory;
		}

		/// <summary>
		/// Reads the type byte into a new item and runs the matching loader. An unknown type
		/// reports a read error and, like any loader failure, yields null.
		/// </summary>
		public static WelsaTroItem Load(WelsaTroProject Project)
		{
			WelsaTroItem Item = new WelsaTroItem();

			Item.FileType = Project.Reader.GetUInt8();

			switch (Item.FileType) {
			case File_Image:
				if (!Item.LoadImage(Project))     return null;
				break;
			case File_Video:
				if (!Item.LoadVideo(Project))     return null;
				break;
			case File_Sound:
				if (!Item.LoadSound(Project))     return null;
				break;
			case File_Gif:
				if (!Item.LoadGif(Project))       return null;
				break;
			case File_Animation:
				if (!Item.LoadAnimation(Project)) return null;
				break;
			case File_Various:
				if (!Item.LoadVarious(Project))   return null;
				break;
			default:
				Project.LoadReadError();
				return null;
			}

			return Item;
		}
	}
}
